/*
 * Holds one WDetail row as plain fields behind get/set properties. WDetailEntityCtr writes each
 * property to a WD_ column: KindId goes to WD_Kind and Other to WD_Other.
 */
using System;

namespace Bus.Entity
{
	public class WDetailEntity
	{//账目明细
		private long		m_iId;
		
		private int			m_iWAccountId;
		private double		m_dAmount;
		private double		m_dMoney;
		private string		m_sName;
		/// <summary>
		/// Backs Other and is written to WD_Other.
		/// </summary>
		private int			m_iOher;

		private int			m_iKindId;
		private int			m_iOperatorId;	//操作员Id
		
		private DateTime	m_dtBeginDate;
		private DateTime	m_dtEndDate;

		public long Id
		{
			get {return m_iId;}
			set {m_iId = value;}
		}

		public int WAccountId
		{
			get {return m_iWAccountId;}
			set {m_iWAccountId = value;}
		}

		public double Amount
		{
			get {return m_dAmount;}
			set {m_dAmount = value;}
		}

		public double Money
		{
			get {return m_dMoney;}
			set {m_dMoney = value;}
		}

		public string Name
		{
			get {return m_sName;}
			set {m_sName = value;}
		}

		public int Other
		{
			get {return m_iOher;}
			set {m_iOher = value;}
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

		public DateTime BeginDate
		{
			get {return m_dtBeginDate;}
			set {m_dtBeginDate = value;}
		}

		public DateTime EndDate
		{
			get {return m_dtEndDate;}
			set {m_dtEndDate = value;}
		}

		/// <summary>
		/// Numbers start at zero and Name at "" rather than null. The two dates read the clock
		/// separately, so EndDate can come out slightly later than BeginDate.
		/// </summary>
		public WDetailEntity()
		{
			m_iId			=	0;				
			m_iWAccountId	=	0;				
			m_dAmount		=	0;				
			m_dMoney		=	0;				
			m_iOher			=	0;				
			m_iKindId		=	0;				
			m_iOperatorId	=	0;				

			m_sName			=	"";				

			m_dtBeginDate	=	DateTime.Now;				
			m_dtEndDate		=	DateTime.Now;				
		}
	}
}
