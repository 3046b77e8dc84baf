/*
 * Holds one account detail row as plain fields behind get/set properties, with no logic of its
 * own. DetailEntityCtr reads the properties and writes each one to the D_ column with the same
 * stem in the Detail table.
 */
namespace Bus.Entity
{
	public class DetailEntity
	{//账目明细
		/// <summary>
		/// Row key. DetailEntityCtr.Insert does not send it, while Update uses it to pick the row
		/// it rewrites.
		/// </summary>
		private long		m_iId;

		/// <summary>
		/// From here to m_iBrushFlag, and the three fields after the blank line, each field backs
		/// the property of the same stem and is written to the matching D_ column.
		/// </summary>
		private int			m_iAccountId;
		private int			m_iSavingNo;
		private int			m_iTotalSavingNo;
		private double		m_dChargeMoney;
		private double		m_dChargeAmount;
		private double		m_dBaseMoney;
		/// <summary>
		/// Backs OtherMoney1 and is written to D_OtherMoney1.
		/// </summary>
		private double		m_dOherMoney1;
		private double		m_dOtherMoney2;
		private double		m_dPriceRateMoney;
		private double		m_dLastBalance;
		private double		m_dBalance;
		private int			m_iCardUpdateNo;
		private int			m_iPriceUpdateNo;
		private string		m_sOldMeterSn;
		private double		m_dOldCode;
		private string		m_sNewMeterSn;
		private double		m_dNewCode;
		private int			m_iBrushFlag;
		/// <summary>
		/// NewFlag is not among the columns DetailEntityCtr writes, so for those calls its value
		/// stays in memory only.
		/// </summary>
		private bool		m_bNewFlag;

		private int			m_iKindId;
		private int			m_iOperatorId;	//操作员Id
		private string		m_sRemark;		//备注

		public long Id
		{
			get {return m_iId;}
			set {m_iId = value;}
		}

		public int AccountId
		{
			get {return m_iAccountId;}
			set {m_iAccountId = value;}
		}

		public int SavingNo
		{
			get {return m_iSavingNo;}
			set {m_iSavingNo = value;}
		}

		public int TotalSavingNo
		{
			get {return m_iTotalSavingNo;}
			set {m_iTotalSavingNo = value;}
		}

		public double ChargeMoney
		{
			get {return m_dChargeMoney;}
			set {m_dChargeMoney = value;}
		}

		public double ChargeAmount
		{
			get {return m_dChargeAmount;}
			set {m_dChargeAmount = value;}
		}

		public double BaseMoney
		{
			get {return m_dBaseMoney;}
			set {m_dBaseMoney = value;}
		}

		public double OtherMoney1
		{
			get {return m_dOherMoney1;}
			set {m_dOherMoney1 = value;}
		}

		public double OtherMoney2
		{
			get {return m_dOtherMoney2;}
			set {m_dOtherMoney2 = value;}
		}

		public double PriceRateMoney
		{
			get {return m_dPriceRateMoney;}
			set {m_dPriceRateMoney = value;}
		}

		public double LastBalance
		{
			get {return m_dLastBalance;}
			set {m_dLastBalance = value;}
		}

		public double Balance
		{
			get {return m_dBalance;}
			set {m_dBalance = value;}
		}

		public int CardUpdateNo
		{
			get {return m_iCardUpdateNo;}
			set {m_iCardUpdateNo = value;}
		}

		public int PriceUpdateNo
		{
			get {return m_iPriceUpdateNo;}
			set {m_iPriceUpdateNo = value;}
		}

		public string OldMeterSn
		{
			get {return m_sOldMeterSn;}
			set {m_sOldMeterSn = value;}
		}

		public double OldCode
		{
			get {return m_dOldCode;}
			set {m_dOldCode = value;}
		}

		public string NewMeterSn
		{
			get {return m_sNewMeterSn;}
			set {m_sNewMeterSn = value;}
		}

		public double NewCode
		{
			get {return m_dNewCode;}
			set {m_dNewCode = value;}
		}

		public int BrushFlag
		{
			get {return m_iBrushFlag;}
			set {m_iBrushFlag = value;}
		}

		public bool NewFlag
		{
			get {return m_bNewFlag;}
			set {m_bNewFlag = value;}
		}

		public int KindId
		{
			get {return m_iKindId;}
			set {m_iKindId = value;}
		}

		public int OperatorId
		{
			get {return m_iOperatorId;}
			set {m_iOperatorId = value;}
		}

		public string Remark
		{
			get {return m_sRemark;}
			set {m_sRemark = value;}
		}

		/// <summary>
		/// Sets every field explicitly. The two meter serial strings and the remark start as ""
		/// rather than null, so readers of those properties get an empty string.
		/// </summary>
		public DetailEntity()
		{
			m_iId				=	0;

			m_iAccountId		=	0;				
			m_iSavingNo			=	0;			
			m_iTotalSavingNo	=	0;		
			m_dChargeMoney		=	0;		
			m_dChargeAmount		=	0;		
			m_dBaseMoney		=	0;		
			m_dOherMoney1		=	0;		
			m_dOtherMoney2		=	0;		
			m_dPriceRateMoney	=	0;
			m_dLastBalance		=	0;		
			m_dBalance			=	0;			
			m_iCardUpdateNo		=	0;		
			m_iPriceUpdateNo	=	0;		
			m_bNewFlag			=	false;			
			m_iBrushFlag		=	0;				
			m_dOldCode			=	0;			
			m_dNewCode			=	0;			
			m_sOldMeterSn		=	"";		
			m_sNewMeterSn		=	"";		

			m_iKindId			=	0;				
			m_iOperatorId		=	0;		
			m_sRemark			=	"";		
		}
	}
}
