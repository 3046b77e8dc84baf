/*
 * Two card adapters derived from Card_Base copy a CardEntity to and from the flat int structs that
 * two native libraries exchange. Each WriteCardData fills a fresh struct from the entity, rounding
 * doubles to ints and cutting years to two digits, then passes it to WriteCard, where a zero
 * return means success. Each ReadCardData lets ReadCard fill a struct by reference and, on a zero
 * return, copies values back. Card kind 1 yields meter-reading fields, and any other kind yields
 * system and time fields. Every exception is caught and reported as false, so callers only ever
 * see a bool.
 */
using System;
using System.Runtime.InteropServices;
using Bus.Entity; 

namespace Bus.Card
{
	/// <summary>
	/// T5557Card 的摘要说明。
	/// </summary>
	public class T5557Card33:Card_Base
	{
		#region 结构体
		/// <summary>
		/// Root record for the T5557Card33 library. The nested structs are embedded inline and
		/// marshaled in declared order, so reordering any field changes what the native code reads.
		/// </summary>
		private struct CardDataStruct
		{
			public int iSysPsw;
			public int iCardKind;
			public SysParaStruct srtSysPara;
			public UserParaStruct srtUserPara;
			public OtherParaStruct srtOtherPara;
		}
		/// <summary>
		/// System parameters as whole ints. WriteCardData rounds the entity's double amounts into
		/// them.
		/// </summary>
		private struct SysParaStruct
		{
			public int iSysCode;
			public int iOverFlat;
			public int iLimitAmount;
			public int iStoredAmount;
			public int iWeakPrompt;
			public int iStrongPrompt;
		}
		private struct UserParaStruct
		{
			public int iUserNo;
			public int iAmount;
			public int iSavingNo;
			/// <summary>
			/// Never set by WriteCardData, so it is zeroed on write. ReadCardData copies it back
			/// only for card kind 1.
			/// </summary>
			public ReturnParaStruct srtReturnValue;
		}
		/// <summary>
		/// Values read back from the card. Only iTotalAmount is scaled when copied to the entity;
		/// the rest are copied as they are.
		/// </summary>
		private struct ReturnParaStruct
		{
			public int iMotStatus;
			public int iOverFlat;
			public int iElectric;
			public int iErrorFlag;
			public int iErrorCode;
			public int iLeaveAmount;
			public int iTotalAmount;
			public int iAmount;
			public int iAmount1;
			public int iAmount2;
			public int iAmount3;
			public int iAmount4;
			public int iAmount5;
			public int iLastYear;
			public int iLastMonth;
			public int iLastDay;
			public int iFlag;
		}
		/// <summary>
		/// Time-of-write block. iYear holds only the last two digits of the year.
		/// </summary>
		private struct OtherParaStruct
		{
			public int iYear;
			public int iMonth;
			public int iDay;
			public int iHour;
			public int iMin;
			public int iSec;
			public int iTotalAmount;
			public int iDemoAmount;
		}
		#endregion

		#region 动态库函数声明
		/// <summary>
		/// The struct is passed by value, so any changes the native code makes to it are not seen
		/// here.
		/// </summary>
		[DllImport("T5557Card33.dll",EntryPoint="WriteCard")]
		private static extern int WriteCard(CardDataStruct srtCardData);
		
		/// <summary>
		/// Passed by ref so the native call fills the struct that ReadCardData then copies from.
		/// </summary>
		[DllImport("T5557Card33.dll",EntryPoint="ReadCard")]
		private static extern int ReadCard(ref CardDataStruct srtCardData);
		#endregion

		#region 成员方法
		/// <summary>
		/// Builds the native struct from the entity and writes it. Returns true only when WriteCard
		/// returns 0.
		/// </summary>
		public override bool WriteCardData(CardEntity clsCardEntity)
		{
			CardDataStruct srtCardData = new CardDataStruct(); 
			
			try
			{
				srtCardData.iCardKind = clsCardEntity.m_iCardKind; 
				// The decimal digits of the password are reparsed as hex: 1234 becomes 0x1234
				// (4660). Nine or more digits overflow and a negative value fails to parse, and
				// both end in the catch below.
				srtCardData.iSysPsw = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(),System.Globalization.NumberStyles.AllowHexSpecifier);
				srtCardData.srtSysPara.iSysCode = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString(),System.Globalization.NumberStyles.AllowHexSpecifier);
				// Convert.ToInt32 rounds to the nearest int, with ties going to even: 2.5 gives 2
				// and 3.5 gives 4.
				srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
				srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
				srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
				srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
				srtCardData.srtSysPara.iStrongPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt);
				// Keeps two digits of the year. The time block read back below is not given its
				// century again.
				srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
				srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
				srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
				srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
				srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
				srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;
				// Meter number digits are reparsed as hex, then the top two bits are set: 1234567
				// becomes 0x01234567, then 0xC1234567. A number survives the round trip only if it
				// has at most 8 digits and its first digit is below 4, because the read masks
				// those bits off.
				srtCardData.srtUserPara.iUserNo = (int)(Int32.Parse(clsCardEntity.m_iMeterNo.ToString(),System.Globalization.NumberStyles.AllowHexSpecifier) | 0xC0000000);
				srtCardData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);
				srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

				// Any nonzero result is treated as failure. Nothing else from the call is checked.
				if (WriteCard(srtCardData) == 0) return true;
				else return false;
			}
			catch
			{
				// Covers parse and overflow errors and any failure from the native call, including
				// the library failing to load.
				return false;
			}
		}
		/// <summary>
		/// Reads the card into the entity. The entity is left unchanged when ReadCard returns
		/// nonzero.
		/// </summary>
		public override bool ReadCardData(ref CardEntity clsCardEntity)
		{
			CardDataStruct srtCardData = new CardDataStruct();
			DateTime dt;
			string strdt;
			try
			{
				if(ReadCard(ref srtCardData) == 0)
				{ 
					// The kind is copied before branching so the caller can tell which group of
					// entity fields was refreshed.
					clsCardEntity.m_iCardKind =srtCardData.iCardKind;
					// Kind 1 fills the meter-reading fields. Every other kind fills the system and
					// time fields.
					if (srtCardData.iCardKind == 1)
					{
						// The mask clears the top two bits that were set on write, then the hex
						// digits are read back as a decimal number. For example, 0xC1234567
						// becomes 0x01234567, then "01234567", then 1234567.
						clsCardEntity.m_iMeterNo =  Int32.Parse((srtCardData.srtUserPara.iUserNo & 0x3FFFFFFF).ToString("X8")); //开户用表初始编号	
						clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtReturnValue.iLeaveAmount;
						// The total is stored in tenths: 1234 on the card gives 123.4.
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = ((double)srtCardData.srtUserPara.srtReturnValue.iTotalAmount)/10;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount= srtCardData.srtUserPara.srtReturnValue.iAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1 = srtCardData.srtUserPara.srtReturnValue.iAmount1;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2 = srtCardData.srtUserPara.srtReturnValue.iAmount2;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3 = srtCardData.srtUserPara.srtReturnValue.iAmount3;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4 = srtCardData.srtUserPara.srtReturnValue.iAmount4;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5 = srtCardData.srtUserPara.srtReturnValue.iAmount5;
						try
						{
							// Rebuilds a four-digit year by prefixing "20" and zero-padding each
							// part. A zero month or an out-of-range day makes Parse throw, and the
							// catch then applies a fallback value.
							strdt = "20"+srtCardData.srtUserPara.srtReturnValue.iLastYear.ToString("D2")+"-"+srtCardData.srtUserPara.srtReturnValue.iLastMonth.ToString("D2")+"-"+srtCardData.srtUserPara.srtReturnValue.iLastDay.ToString("D2");
							dt= DateTime.Parse(strdt);
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate=dt;
						}
						catch
						{
							// A fixed fallback date is used so a bad date does not fail the whole
							// read.
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate=DateTime.Parse("1900-01-01 01:00:00");
						}
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus=srtCardData.srtUserPara.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat=srtCardData.srtUserPara.srtReturnValue.iOverFlat;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric=srtCardData.srtUserPara.srtReturnValue.iElectric;
						// Error code 1 maps to 0, and any other code maps to 1.
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag =(srtCardData.srtUserPara.srtReturnValue.iErrorCode==1) ? 0 : 1;
						// Dividing by 1 only converts to double. No scaling is applied, unlike the
						// total above.
						clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = ((double)srtCardData.srtUserPara.iAmount)/1;
				}
					else
					{
						try
						{
							// Reverses the hex reparse done on write: 0x1234 prints as "00001234"
							// and parses as 1234. Hex letters A–F or a negative value make Parse
							// throw, so both fields fall back to 0 together.
							clsCardEntity.m_clsSystemPara.m_iSysPsw = Int32.Parse(srtCardData.iSysPsw.ToString("X8"));
							// X4 pads to at least four digits. Wider values print more digits and
							// still parse if they contain no hex letters.
							clsCardEntity.m_clsSystemPara.m_iSysCode = Int32.Parse(srtCardData.srtSysPara.iSysCode.ToString("X4"));
						}
						catch
						{
							clsCardEntity.m_clsSystemPara.m_iSysPsw = 0;
							clsCardEntity.m_clsSystemPara.m_iSysCode = 0;
						}
						// Whole-number amounts are copied into the entity's doubles unchanged.
						clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount;
						clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat;
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWeakPrompt;
						clsCardEntity.m_clsSystemPara.m_dStrongPrompt = srtCardData.srtSysPara.iStrongPrompt;
						clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount;

						// Stays a two-digit year. It is not widened back to four digits.
						clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
						clsCardEntity.m_clsTimePara.m_iMonth=srtCardData.srtOtherPara.iMonth;
						clsCardEntity.m_clsTimePara.m_iDay=srtCardData.srtOtherPara.iDay;
						clsCardEntity.m_clsTimePara.m_iHour=srtCardData.srtOtherPara.iHour;
						clsCardEntity.m_clsTimePara.m_iMinute=srtCardData.srtOtherPara.iMin;
						clsCardEntity.m_clsTimePara.m_iSecond=srtCardData.srtOtherPara.iSec;
					}
					return true;
				}
				else return false;
			}
			catch
			{
				return false;
			}
		}
		#endregion
	}

	/// <summary>
	/// T5557Card 的摘要说明。
	/// </summary>
	public sealed class T5557Card11:Card_Base
	{
		#region 结构体
		/// <summary>
		/// Layout for the T5557Card11 library. The field order differs from the card-33 struct and
		/// must be kept, because marshaling follows declaration order.
		/// </summary>
		private struct CardDataStruct
		{
			public int iCardKind;
			public UserParaStruct srtUserPara;
			public SysParaStruct srtSysPara;
			public DateParaStruct srtDatePara;
			public OtherParaStruct srtOtherPara;
		}
		private struct SysParaStruct
		{
			public int iOverFlat;
			public int iLimitAmount;
			public int iStoredAmount;
			public int iWeakPrompt;
			/// <summary>
			/// Copied straight from m_iOrder on write. ReadCardData never reads it back.
			/// </summary>
			public int iOrder;
		}
		private struct UserParaStruct
		{
			/// <summary>
			/// Set to 1 when the entity's new flag is set, otherwise 0.
			/// </summary>
			public int iNewFlag;
			public int iUserNo;
			public int iAmount;
			public int iSavingNo;
			public ReturnValueStruct srtReturnValue;
		}
		private struct ReturnValueStruct
		{
			public int iLeaveAmount;
			public int iTotalAmount;
			public int iChargeAmount;
			public int iOverflatAmount;
			public int iMotStatus;
			public int iElectric;
			public int iOpenValue;
			public int iCloseValue;
			public int iFlag;
		}
		/// <summary>
		/// Only the time fields of this block are written or read by this class.
		/// </summary>
		private struct OtherParaStruct
		{
			public int iYear;
			public int iMonth;
			public int iDay;
			public int iHour;
			public int iMin;
			public int iSec;
			public int iOverHour;
			public int iMotStatus;
			public int iElectric;
			public int iOpenValue;
			public int iCloseValue;
			public int iWeakPrompt;
			public int iOverFlat;
			public int iLimitAmount;
			public int iLeaveAmount;
			public int iTotalAmount;
			public int iChargeAmount;
			public int iSavingNo;
			public int iChangeFlag;
		}
		/// <summary>
		/// Years hold two digits. The demo fields carry only a month and a day.
		/// </summary>
		private struct DateParaStruct
		{
			public int iOpenYear;
			public int iOpenMonth;
			public int iOpenDay;
			public int iDemoOpenMonth;
			public int iDemoCloseMonth;
			public int iDemoOpenDay;
			public int iDemoCloseDay;
			public int iEndYear;
			public int iEndMonth;
			public int iEndDay;
		}
		#endregion

		#region 动态库函数声明
		[DllImport("T5557Card11.dll",EntryPoint="WriteCard")]
		private static extern int WriteCard(CardDataStruct srtCardData);
		
		[DllImport("T5557Card11.dll",EntryPoint="ReadCard")]
		private static extern int ReadCard(ref CardDataStruct srtCardData);
		#endregion


		#region 成员方法
		/// <summary>
		/// Unlike the card-33 write, this sends no password or system code, and the meter number is
		/// not hex-reparsed.
		/// </summary>
		public override bool WriteCardData(CardEntity clsCardEntity)
		{
			CardDataStruct srtCardData = new CardDataStruct(); 
			
			try
			{
				srtCardData.iCardKind = clsCardEntity.m_iCardKind; 
				srtCardData.srtSysPara.iOrder = clsCardEntity.m_clsSystemPara.m_iOrder;
				srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
				srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
				srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
				srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
				if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag) srtCardData.srtUserPara.iNewFlag = 0x01;
				else srtCardData.srtUserPara.iNewFlag=0;
				// Sent as it is, with no marker bits, and read back as it is in ReadCardData.
				srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
				srtCardData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);
				srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
				srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
				srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
				srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
				srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
				srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
				srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;
				// Open and end years are cut to two digits. Reading prefixes "20", so a year
				// outside the 2000s comes back in them.
				srtCardData.srtDatePara.iOpenYear = clsCardEntity.m_clsDatePara.m_dtOpenDate.Year % 100;
				srtCardData.srtDatePara.iOpenMonth = clsCardEntity.m_clsDatePara.m_dtOpenDate.Month;
				srtCardData.srtDatePara.iOpenDay = clsCardEntity.m_clsDatePara.m_dtOpenDate.Day;
				// The demo begin and close dates keep only month and day. Their years are dropped.
				srtCardData.srtDatePara.iDemoOpenMonth = clsCardEntity.m_clsDatePara.m_dtBeginDate.Month;
				srtCardData.srtDatePara.iDemoCloseMonth = clsCardEntity.m_clsDatePara.m_dtCloseDate.Month;
				srtCardData.srtDatePara.iDemoOpenDay = clsCardEntity.m_clsDatePara.m_dtBeginDate.Day;
				srtCardData.srtDatePara.iDemoCloseDay = clsCardEntity.m_clsDatePara.m_dtCloseDate.Day;
				srtCardData.srtDatePara.iEndYear = clsCardEntity.m_clsDatePara.m_dtEndDate.Year % 100;
				srtCardData.srtDatePara.iEndMonth = clsCardEntity.m_clsDatePara.m_dtEndDate.Month;
				srtCardData.srtDatePara.iEndDay = clsCardEntity.m_clsDatePara.m_dtEndDate.Day;

				// Success only on a zero return from the native write.
				if (WriteCard(srtCardData) == 0) return true;
				else return false;
			}
			catch
			{
				// Any conversion error, such as a double too large for an int, returns false
				// without writing.
				return false;
			}
		}
		/// <summary>
		/// Same flow as the card-33 read. Both branches also rebuild the open and end dates.
		/// </summary>
		public override bool ReadCardData(ref CardEntity clsCardEntity)
		{
			CardDataStruct srtCardData = new CardDataStruct();
			string strdt;
			try
			{
				if(ReadCard(ref srtCardData) == 0)
				{
					clsCardEntity.m_iCardKind = srtCardData.iCardKind;
					if (srtCardData.iCardKind == 1)
					{
						clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
						clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtReturnValue.iElectric;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtReturnValue.iMotStatus;
						// Amounts are copied without the tenths scaling used for card 33.
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtReturnValue.iTotalAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtReturnValue.iChargeAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtReturnValue.iOverflatAmount;
						clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.iAmount;
						// Both dates share one try. If the open date fails, the end date is never
						// tried. If only the end date fails, the already set open date is
						// overwritten by the fallback too.
						try
						{
							strdt = "20"+srtCardData.srtDatePara.iOpenYear.ToString("D2")+"-"+srtCardData.srtDatePara.iOpenMonth.ToString("D2")+"-"+srtCardData.srtDatePara.iOpenDay.ToString("D2");
							clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse(strdt);
							strdt = "20"+srtCardData.srtDatePara.iEndYear.ToString("D2")+"-"+srtCardData.srtDatePara.iEndMonth.ToString("D2")+"-"+srtCardData.srtDatePara.iEndDay.ToString("D2");
							clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse(strdt);
						}
						catch
						{
							clsCardEntity.m_clsDatePara.m_dtOpenDate=DateTime.Parse("1900-01-01");
							clsCardEntity.m_clsDatePara.m_dtEndDate=DateTime.Parse("1900-01-01");
						}
					}
					else
					{
						try
						{
							// Same two-date rebuild and shared fallback as the kind-1 branch.
							strdt = "20"+srtCardData.srtDatePara.iOpenYear.ToString("D2")+"-"+srtCardData.srtDatePara.iOpenMonth.ToString("D2")+"-"+srtCardData.srtDatePara.iOpenDay.ToString("D2");
							clsCardEntity.m_clsDatePara.m_dtOpenDate = DateTime.Parse(strdt);
							strdt = "20"+srtCardData.srtDatePara.iEndYear.ToString("D2")+"-"+srtCardData.srtDatePara.iEndMonth.ToString("D2")+"-"+srtCardData.srtDatePara.iEndDay.ToString("D2");
							clsCardEntity.m_clsDatePara.m_dtEndDate = DateTime.Parse(strdt);
						}
						catch
						{
							clsCardEntity.m_clsDatePara.m_dtOpenDate=DateTime.Parse("1900-01-01");
							clsCardEntity.m_clsDatePara.m_dtEndDate=DateTime.Parse("1900-01-01");
						}
						// System amounts are copied back, but iOrder is not.
						clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount;
						clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat;
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWeakPrompt;
						clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount;

						// The year stays two digits, as written.
						clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
						clsCardEntity.m_clsTimePara.m_iMonth=srtCardData.srtOtherPara.iMonth;
						clsCardEntity.m_clsTimePara.m_iDay=srtCardData.srtOtherPara.iDay;
						clsCardEntity.m_clsTimePara.m_iHour=srtCardData.srtOtherPara.iHour;
						clsCardEntity.m_clsTimePara.m_iMinute=srtCardData.srtOtherPara.iMin;
						clsCardEntity.m_clsTimePara.m_iSecond=srtCardData.srtOtherPara.iSec;
					}
					// True means the native read succeeded, even if a date fell back to the fixed
					// value.
					return true;
				}
				else return false;
			}
			catch
			{
				return false;
			}
		}
		#endregion
	}
}
