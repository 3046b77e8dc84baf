/*
 * Moves a card entity to and from the single-meter struct layout used by the native T5557Card12
 * library. WriteCardData puts card kind, meter number, the first meter's write values and the
 * system parameters into a zeroed struct and passes it to WriteCard. ReadCardData lets ReadCard
 * fill a struct and, by card kind, copies back either meter 1's return values or the system, price
 * and other read parameters. A native return of 0 is success, and any exception gives false.
 */
using System;
using Bus.Entity;

namespace Bus.Card
{
	internal class T5557Card12 : Bus.Card.Card_Base
	{
		//写卡参数
		struct UserParaStruct
		{
			/// <summary>
			/// Unlike T5557Card1, the meter number is stored as it is, with no hex rereading and no
			/// tag bits.
			/// </summary>
			public int				iUserNo;						//户表号
			public int				iNewFlag;						//新表标志
			public int				iMoney;						//充值金额
			public int				iSavingNo;						//充值卡号
			public ReturnValueStruct srtReturnValue;					//返回参数
		}

		struct SysParaStruct
		{
			public int				iSysCode;						//系统编码
			public int				iWeakAmount;					//欠费提示金额
			public int				iStrongAmount;					//透支关闭金额
			public int				iStoredAmount;					//电表起始金额
			public int				iLevel;							//计费等级
			public int				iPrice;							//电价
		}

		/// <summary>
		/// Field order sets the layout the native library sees, since structs are sequential by
		/// default.
		/// </summary>
		struct CardDataStruct
		{
			public int	iCardKind;		//卡类
			public SysParaStruct srtSysPara;	//系统参数
			public UserParaStruct srtUserPara;	//用户参数
			public OtherParaStruct srtOtherPara;//其它参数
		}

		struct ReturnValueStruct
		{
			public int				iMotStatus;					//电机状态
			public int				iSetFlag;					//设置标志
			public int				iUserFlag;					//使用标志
			public int				iOverFlat;					//拉闸标志
			public int				iTotalAmount;				//累计金额
			public int				iLeaveAmount;				//剩余金额
			public int				iSavingNo;					//总卡号
			public int				iFlag;						//返回标志
		}

		/// <summary>
		/// Only ReadCard fills this; WriteCardData leaves every field zero.
		/// </summary>
		struct OtherParaStruct
		{
			public int				iLeaveAmount;				//剩余金额
			public int				iTotalAmount;				//总购电量
			public int				iSavingNo;					//总卡号
			public int				iMotStatus;					//电机状态
			public int				iSetFlag;					//设定标志
			public int				iUserFlag;					//启用标志
			public int				iOverFlat;					//拉闸标志
			public int				iQueryFlag;					//查询标志
			public int				iReturnFlag;				//卡的返回标志
		}

		/// <summary>
		/// Passed by value, so native changes do not come back to the caller.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("T5557Card12.dll")]
		extern static private int WriteCard(CardDataStruct srtCardData);

		/// <summary>
		/// Passed by ref so the native read can fill the caller's struct.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("T5557Card12.dll")]
		extern static private int ReadCard(ref CardDataStruct srtCardData);

		public override bool WriteCardData(CardEntity clsCardEntity)
		{
			CardDataStruct	cardData = new CardDataStruct();
			bool					rtnValue;
			try
			{
				cardData.iCardKind			= clsCardEntity.m_iCardKind;//卡类

				cardData.srtUserPara.iUserNo   = clsCardEntity.m_iMeterNo;//户号

				// The bool is stored as 1 or 0 in the native int field.
				if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag == true)//新表标志
				{
					cardData.srtUserPara.iNewFlag = 1;
				}
				else
				{
					cardData.srtUserPara.iNewFlag = 0;
				}

				//充值金额
				cardData.srtUserPara.iMoney		= Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney);
				//总卡卡号
				cardData.srtUserPara.iSavingNo		= clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
				//系统编码
				cardData.srtSysPara.iSysCode		= clsCardEntity.m_clsSystemPara.m_iSysCode;
				//电表起始金额
				cardData.srtSysPara.iStoredAmount	= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
				//透支关闭金额
				cardData.srtSysPara.iStrongAmount	= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt);
				//欠费提示金额
				cardData.srtSysPara.iWeakAmount		= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
				//计费等级
				cardData.srtSysPara.iLevel			= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dEleLevel*10);
				//电价
				cardData.srtSysPara.iPrice			= Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1*100);

				// Only a return of exactly 0 counts as success; meter 1 is the only meter whose
				// data is sent.
				if(WriteCard(cardData) == 0)
				{
					rtnValue = true;
				}
				else
				{
					rtnValue = false;
				}
			}
			catch
			{
				rtnValue = false;
			}
			return (rtnValue);
		}

		/// <summary>
		/// Fields are assigned one at a time, so an exception partway through leaves earlier entity
		/// fields changed while the method returns false.
		/// </summary>
		public override bool ReadCardData(ref CardEntity clsCardEntity)
		{
			CardDataStruct	cardData = new CardDataStruct();
			bool					rtnValue;

			try
			{
				if (ReadCard(ref cardData) == 0)
				{
					clsCardEntity.m_iCardKind = cardData.iCardKind;//卡类

					// Kind 1 copies only meter 1's return values and money. Any other kind is
					// taken as a system parameter card.
					if (cardData.iCardKind== 1)//买售电卡
					{
						clsCardEntity.m_iMeterNo = cardData.srtUserPara.iUserNo;//户表号

						clsCardEntity.m_clsMeterPara1.m_iReturnFlag = cardData.srtUserPara.srtReturnValue.iFlag;	//返回值
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = cardData.srtUserPara.srtReturnValue.iLeaveAmount;//剩余金额
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount= cardData.srtUserPara.srtReturnValue.iTotalAmount;//累计金额
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = cardData.srtUserPara.srtReturnValue.iMotStatus;//电机状态
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag= cardData.srtUserPara.srtReturnValue.iUserFlag;//启用标志
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat= cardData.srtUserPara.srtReturnValue.iOverFlat;//拉闸标志

						// Recharge money is copied back into the write parameters as a whole
						// number.
						clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney= cardData.srtUserPara.iMoney;//充值金额
					}
					else//系统参数卡
					{
						// The meter number is copied in both branches.
						clsCardEntity.m_iMeterNo = cardData.srtUserPara.iUserNo;//户表号

						clsCardEntity.m_clsSystemPara.m_iSysCode = cardData.srtSysPara.iSysCode;//系统编码
						clsCardEntity.m_clsSystemPara.m_dStoredAmount = cardData.srtSysPara.iStoredAmount;//电表起始金额
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt = cardData.srtSysPara.iWeakAmount;//欠费提示金额
						clsCardEntity.m_clsSystemPara.m_dStrongPrompt = cardData.srtSysPara.iStrongAmount;//欠费关阀金额
						// Tenths: 15 on the card gives a level of 1.5.
						clsCardEntity.m_clsSystemPara.m_dEleLevel = cardData.srtSysPara.iLevel/10.0;//计费等级
						// The price is stored in hundredths: the write multiplies by 100 and
						// rounds, so 0.52 becomes 52 and reads back as 0.52.
						clsCardEntity.m_clsPricePara.m_dPrice1 = cardData.srtSysPara.iPrice/100.0;//电价

						// These come from srtOtherPara, which only the native read sets.
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount = cardData.srtOtherPara.iTotalAmount;//总购电量
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount = cardData.srtOtherPara.iLeaveAmount;//剩余金额
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo =cardData.srtOtherPara.iSavingNo;//总卡卡号
						clsCardEntity.m_clsOtherPara.m_iQueryFlag = cardData.srtOtherPara.iQueryFlag;//查询标志
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat = cardData.srtOtherPara.iOverFlat;//拉闸标志
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus = cardData.srtOtherPara.iMotStatus;//电机状态
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag = cardData.srtOtherPara.iSetFlag;//设置标志
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag = cardData.srtOtherPara.iUserFlag;//启用标志
					}
					rtnValue = true;
				}
				else
				{
					rtnValue = false;
				}
			}
			catch
			{
				rtnValue = false;
			}
			return (rtnValue);
		}
	}
}
