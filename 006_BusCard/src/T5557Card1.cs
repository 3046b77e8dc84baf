/*
 * Moves a card entity to and from the fixed struct layout used by the native T5557Card1 library,
 * and reports success as a bool. WriteCardData starts from a zeroed CardDataStruct. It copies in
 * system, time and user values, fills only the meter block chosen by the operate block, and passes
 * the struct to WriteCard. ReadCardData lets ReadCard fill a struct and copies it back: meter data
 * for card kind 1, system and time data for any other kind. Both methods count a native return of
 * 0 as success and turn any exception into false.
 */
using System;
using Bus.Entity;

namespace Bus.Card
{
	public class T5557Card1 : Bus.Card.Card_Base
	{
		//写卡参数
		struct UserParaStruct
		{
			/// <summary>
			/// On write, operate block 1 to 4 picks which of the four meter blocks is filled; the
			/// card number is always sent as 0.
			/// </summary>
			public int			iCardNo;						//卡号
			public int			iUserNo;						//户表号
			public MeterParaStruct		srtFirstMeter;			//第一行电表参数
			public MeterParaStruct		srtSecondMeter;			//第二行电表参数
			public MeterParaStruct		srtThirdMeter;			//第三行电表参数
			public MeterParaStruct		srtFourthMeter;			//第四行电表参数
		}

		/// <summary>
		/// One meter's recharge values plus a return block that only the native read fills.
		/// WriteCardData sets amount, saving number and close date and leaves srtReturnValue zero.
		/// </summary>
		struct MeterParaStruct
		{
			public int			iAmount;					//充值金额
			public int			iSavingNo;					//账户号
			public int			iCloseDate;					//结算日
			public ReturnParaStruct    srtReturnValue;			//电表返回参数
		}

		/// <summary>
		/// iLevel and iMaxAmount hold tenths: the write multiplies by 10 and the read divides by
		/// 10.0. The other amounts are whole units rounded by Convert.ToInt32.
		/// </summary>
		struct SysParaStruct
		{
			public int			iSysCode;				//系统编码
			public int			iOverFlat;				//拉闸标志
			public int			iLevel;					//计费等级
			public int			iMeterKind;				//电表类型
			public int			iLimitAmount;			//报警金额
			public int			iStoredAmount;			//起始金额
			public int			iWeakPrompt;			//欠费提示金额
			public int			iStrongPrompt;			//透支关阀金额
			public int			iMaxAmount;				//透支金额		
		}

		/// <summary>
		/// The top-level block handed to the native library. C# structs are laid out sequentially
		/// by default, so the field order and nesting here set the memory layout the library reads
		/// and writes. Reordering or adding a field changes what it receives.
		/// </summary>
		struct CardDataStruct
		{
			public int iSysPsw;					//系统密码
			public int iCardKind;				//卡类
			public int iBlock;					//操作块
			public SysParaStruct srtSysPara;	//系统参数
			public UserParaStruct srtUserPara;	//用户参数
			public OtherParaStruct srtOtherPara;//其它参数
		}

		/// <summary>
		/// Only ReadCard fills this. For card kind 1, ReadCardData copies it into each meter's read
		/// parameters; iErrorFlag is not copied.
		/// </summary>
		struct ReturnParaStruct
		{
			public int			iMotStatus;				//电机状态
			public int			iOverFlat;				//拉闸标志
			public int			iElectric;				//电量
			public int			iErrorFlag;				//出错标志
			public int			iErrorCode;				//出错代码
			public int			iLeaveAmount;			//剩余金额
			public int			iFlag;					//返回标志
		}

		/// <summary>
		/// The write sets only the six time fields, so iTotalAmount and iDemoAmount go out as zero.
		/// The read copies the time fields back only for cards that are not kind 1.
		/// </summary>
		struct OtherParaStruct
		{
			public int			iYear;					//年
			public int			iMonth;					//月
			public int			iDay;					//日
			public int			iHour;					//小时
			public int			iMin;					//分
			public int			iSec;					//秒
			public int			iTotalAmount;			//累计金额
			public int			iDemoAmount;			//演示电量
		}

		/// <summary>
		/// The struct is passed by value, so nothing the native side changes comes back to the
		/// caller.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("T5557Card1.dll")]
		extern static private int WriteCard(CardDataStruct srtCardData);

		/// <summary>
		/// Passed by ref so the native code can fill the caller's struct; on a nonzero return the
		/// entity is not touched.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("T5557Card1.dll")]
		extern static private int ReadCard(ref CardDataStruct srtCardData);

		/// <summary>
		/// Returns false when the native write returns nonzero or when a conversion throws, such as
		/// a parse failure or a Convert.ToInt32 overflow.
		/// </summary>
		public override bool WriteCardData(CardEntity clsCardEntity)
		{
			// new gives an all-zero struct, so every field not assigned below is written to the
			// card as 0.
			CardDataStruct	cardData = new CardDataStruct();
			bool					rtnValue;

			try
			{
				cardData.iCardKind			= clsCardEntity.m_iCardKind;//卡类
				cardData.iBlock				= clsCardEntity.m_iOperateBlock;//操作行

				// The password's decimal digits are reread as hex, so 12345678 is written as
				// 0x12345678. A negative value has a minus sign, which the hex parse rejects with
				// a FormatException, and the method then returns false.
				cardData.iSysPsw			= int.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(),System.Globalization.NumberStyles.AllowHexSpecifier);//系统密码
				// The system code's digits are reread as hex the same way, so 1234 becomes 0x1234.
				// ReadCardData turns it back with X4 formatting.
				cardData.srtSysPara.iSysCode = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString(),System.Globalization.NumberStyles.AllowHexSpecifier);//系统编码
				// Convert.ToInt32 rounds to the nearest integer and sends halves to the even one,
				// so 10.5 becomes 10 and 11.5 becomes 12.
				cardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);//报警金额
				cardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);//起始金额
				cardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);//欠费提示金额
				cardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);//拉闸透支金额
				cardData.srtSysPara.iStrongPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt);//关阀金额
				// Stored in tenths: a level of 1.5 becomes 15, and ReadCardData divides by 10.0 to
				// get 1.5 back.
				cardData.srtSysPara.iLevel = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dEleLevel*10);//计费等级
				cardData.srtSysPara.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;//电表类型
				// Also tenths, so 12.3 is written as 123.
				cardData.srtSysPara.iMaxAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dMaxAmount*10);//透支报警金额

				// Only the last two digits of the year are kept. ReadCardData copies this
				// two-digit value back without adding a century.
				cardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear%100;//年
				cardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;//月
				cardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;//日
				cardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;//时
				cardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;//分
				cardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;//秒

				// The meter number's decimal digits are parsed as hex and the top two bits are
				// set: 2345678 becomes 0x02345678, and ORing 0xC0000000 gives 0xC2345678. More
				// than eight digits overflow uint.Parse, so the write returns false. The read's
				// 0x3FFFFFFF mask returns the number only when it is below 40000000, because a
				// higher first digit shares bits with the tag.
				cardData.srtUserPara.iUserNo   = unchecked((int)0xC0000000)|(int)uint.Parse(clsCardEntity.m_iMeterNo.ToString(),System.Globalization.NumberStyles.AllowHexSpecifier);//户表号
				cardData.srtUserPara.iCardNo	= 0; //卡号

				// Exactly one meter block is filled and the other three stay zero. A value outside
				// 1 to 4 sends no meter data, but still writes the system fields, time fields and
				// user number.
				if (clsCardEntity.m_iOperateBlock == 1)//只对某块电表操作
				{
					cardData.srtUserPara.srtFirstMeter.iAmount		= Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);//充值金额
					cardData.srtUserPara.srtFirstMeter.iSavingNo	= clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;//账户号
					cardData.srtUserPara.srtFirstMeter.iCloseDate	= clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCloseDate;//结算日
				}
				else if (clsCardEntity.m_iOperateBlock == 2)
				{
					cardData.srtUserPara.srtSecondMeter.iAmount		= Convert.ToInt32(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount);//充值金额
					cardData.srtUserPara.srtSecondMeter.iSavingNo	= clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo;//账户号
					cardData.srtUserPara.srtSecondMeter.iCloseDate	= clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCloseDate;//结算日
				}
				else if (clsCardEntity.m_iOperateBlock == 3)
				{
					cardData.srtUserPara.srtThirdMeter.iAmount		= Convert.ToInt32(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount);//充值金额
					cardData.srtUserPara.srtThirdMeter.iSavingNo	= clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo;//账户号
					cardData.srtUserPara.srtThirdMeter.iCloseDate	= clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCloseDate;//结算日
				}
				else if (clsCardEntity.m_iOperateBlock == 4)
				{
					cardData.srtUserPara.srtFourthMeter.iAmount		= Convert.ToInt32(clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount);//充值金额
					cardData.srtUserPara.srtFourthMeter.iSavingNo	= clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo;//账户号
					cardData.srtUserPara.srtFourthMeter.iCloseDate	= clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iCloseDate;//结算日
				}

				// Only a return of exactly 0 counts as success.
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
		/// The entity is updated one field at a time. If an exception comes partway through,
		/// earlier fields stay changed while the method returns false.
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

					// For kind 1, the meter number and all four meter blocks are copied, whichever
					// block was last written. Any other kind is read as a system parameter card.
					if (cardData.iCardKind== 1)//买售电卡
					{
						// This reverses the write-side encoding. The top two bits are masked off
						// and the hex digits are read back as decimal, so 0xC2345678 gives
						// 2345678. Hex digits A to F make int.Parse throw, and the read returns
						// false.
						clsCardEntity.m_iMeterNo = int.Parse((0x3FFFFFFF&cardData.srtUserPara.iUserNo).ToString("X8"));//户表号

						clsCardEntity.m_clsMeterPara1.m_iReturnFlag = cardData.srtUserPara.srtFirstMeter.srtReturnValue.iFlag;	//返回值
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = cardData.srtUserPara.srtFirstMeter.srtReturnValue.iLeaveAmount;//剩余金额
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = cardData.srtUserPara.srtFirstMeter.srtReturnValue.iMotStatus;//电机状态
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = cardData.srtUserPara.srtFirstMeter.srtReturnValue.iOverFlat;//拉闸标志
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = cardData.srtUserPara.srtFirstMeter.srtReturnValue.iElectric;//电量
						// The other flag is 0 only when the error code is exactly 1; any other
						// code, including 0, gives 1.
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag = (cardData.srtUserPara.srtFirstMeter.srtReturnValue.iErrorCode==1)?0:1;

						clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = cardData.srtUserPara.srtFirstMeter.iAmount;//充值金额
						clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCloseDate =cardData.srtUserPara.srtFirstMeter.iCloseDate;//结算日



						clsCardEntity.m_clsMeterPara2.m_iReturnFlag = cardData.srtUserPara.srtSecondMeter.srtReturnValue.iFlag;	//返回值
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount = cardData.srtUserPara.srtSecondMeter.srtReturnValue.iLeaveAmount;//剩余金额
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus = cardData.srtUserPara.srtSecondMeter.srtReturnValue.iMotStatus;//电机状态
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat = cardData.srtUserPara.srtSecondMeter.srtReturnValue.iOverFlat;//拉闸标志
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric = cardData.srtUserPara.srtSecondMeter.srtReturnValue.iElectric;//电量
						// Same error-code mapping as the first meter block.
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOtherFlag = (cardData.srtUserPara.srtSecondMeter.srtReturnValue.iErrorCode==1)?0:1;

						clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = cardData.srtUserPara.srtSecondMeter.iAmount;//充值金额
						clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iCloseDate =cardData.srtUserPara.srtSecondMeter.iCloseDate;//结算日
	

						clsCardEntity.m_clsMeterPara3.m_iReturnFlag = cardData.srtUserPara.srtThirdMeter.srtReturnValue.iFlag;	//返回值
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount = cardData.srtUserPara.srtThirdMeter.srtReturnValue.iLeaveAmount;//剩余金额
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus = cardData.srtUserPara.srtThirdMeter.srtReturnValue.iMotStatus;//电机状态
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat = cardData.srtUserPara.srtThirdMeter.srtReturnValue.iOverFlat;//拉闸标志
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric = cardData.srtUserPara.srtThirdMeter.srtReturnValue.iElectric;//电量
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOtherFlag = (cardData.srtUserPara.srtThirdMeter.srtReturnValue.iErrorCode==1)?0:1;

						clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = cardData.srtUserPara.srtThirdMeter.iAmount;//充值金额
						clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iCloseDate =cardData.srtUserPara.srtThirdMeter.iCloseDate;//结算日
	
						
						clsCardEntity.m_clsMeterPara4.m_iReturnFlag = cardData.srtUserPara.srtFourthMeter.srtReturnValue.iFlag;	//返回值
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount = cardData.srtUserPara.srtFourthMeter.srtReturnValue.iLeaveAmount;//剩余金额
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus = cardData.srtUserPara.srtFourthMeter.srtReturnValue.iMotStatus;//电机状态
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat = cardData.srtUserPara.srtFourthMeter.srtReturnValue.iOverFlat;//拉闸标志
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric = cardData.srtUserPara.srtFourthMeter.srtReturnValue.iElectric;//电量
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOtherFlag = (cardData.srtUserPara.srtFourthMeter.srtReturnValue.iErrorCode==1)?0:1;
						clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = cardData.srtUserPara.srtFourthMeter.iAmount;//充值金额
						clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iCloseDate =cardData.srtUserPara.srtFourthMeter.iCloseDate;//结算日
					}
					else//系统参数卡
					{
						try
						{
							// Reverses the write-side hex rereading: 0x12345678 formatted as X8
							// gives "12345678", which is parsed as decimal. A hex digit A to F
							// throws; the catch below sets both values to 0, and the read still
							// returns true.
							clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(cardData.iSysPsw.ToString("X8"));//系统密码
							clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(cardData.srtSysPara.iSysCode.ToString("X4"));//系统编码
						}
						catch
						{
							// Both are set to 0 even when only the system code failed, because the
							// password was assigned first.
							clsCardEntity.m_clsSystemPara.m_iSysPsw = 0;//系统密码
							clsCardEntity.m_clsSystemPara.m_iSysCode = 0;//系统编码
						}
						clsCardEntity.m_clsSystemPara.m_dStoredAmount = cardData.srtSysPara.iStoredAmount;//起始金额
						clsCardEntity.m_clsSystemPara.m_dOverFlat = cardData.srtSysPara.iOverFlat;//拉闸金额
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt = cardData.srtSysPara.iWeakPrompt;//欠费提示金额
						clsCardEntity.m_clsSystemPara.m_dStrongPrompt = cardData.srtSysPara.iStrongPrompt;//欠费关阀金额
						clsCardEntity.m_clsSystemPara.m_dLimitAmount = cardData.srtSysPara.iLimitAmount;//报警金额
						// Dividing by 10.0 brings tenths back as a fraction: 123 gives 12.3.
						clsCardEntity.m_clsSystemPara.m_dMaxAmount= cardData.srtSysPara.iMaxAmount/10.0;//透支报警金额
						clsCardEntity.m_clsSystemPara.m_dEleLevel = cardData.srtSysPara.iLevel/10.0;//计费等级
						
						// Time fields are read back only for system parameter cards.
						clsCardEntity.m_clsTimePara.m_iYear = cardData.srtOtherPara.iYear;//年
						clsCardEntity.m_clsTimePara.m_iMonth = cardData.srtOtherPara.iMonth;//月
						clsCardEntity.m_clsTimePara.m_iDay = cardData.srtOtherPara.iDay;//日
						clsCardEntity.m_clsTimePara.m_iHour = cardData.srtOtherPara.iHour;//时
						clsCardEntity.m_clsTimePara.m_iMinute = cardData.srtOtherPara.iMin;//分
						clsCardEntity.m_clsTimePara.m_iSecond = cardData.srtOtherPara.iSec;//秒
	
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
