/*
 * Moves card data between the program's CardEntity and a T5557 card through two native calls in
 * T5557Card2.dll. WriteCardData fills one CardDataStruct from the entity and passes it to
 * WriteCard. ReadCardData gets the same struct back from ReadCard and copies its fields into the
 * entity. On read, the card kind decides which part is copied: for kind 1 the four meters'
 * returned values, for any other kind the system and time parameters. Both methods report failure
 * by returning false and never let an exception escape.
 */
using System;
using System.Windows.Forms;
using Bus.Entity;
using Brametia.Files;
using System.Runtime.InteropServices;
using Bus.Public;

namespace Bus.Card
{
	/// <summary>
	/// Overrides the read and write members of Card_Base for this card kind and keeps no state
	/// between calls; each call builds its own struct.
	/// </summary>
	public class T5557Card2 : Card_Base
	{
		#region T5557卡结构描述
		/// <summary>
		/// These structs are marshaled field by field in their declared order, so the order and int
		/// types here must match the layout the native DLL expects; reordering or adding a field
		/// shifts every value after it.
		/// </summary>
		private	struct SysParaStruct  		//系统参数
		{
			public  int iSysCode;           //系统代码
			public  int iOverFlat;          //过零参数
			public  int iLevel;             //电价等级  
			public  int iMeterKind;         //表类型
			public  int iLimitAmount;       //限额
			public  int iStoredAmount;      //存数值
			public  int iWeakPrompt;        //提前报警值
			public  int iStrongPrompt;      //强电提示值
			public  int iIntervenor;        //干预码
			public  int iSetupKind;         //卡具用途
		}
		private	struct OtherParaStruct 		//系统其它参数
		{
			public int iYear;           //年
			public int iMonth;          //月
			public int iDay;            //日
			public int iHour;           //时
			public int iMin;            //分
			public int iSec;            //秒
			public int iTotalAmount;    //卡具总代售数值
			public int iDemoAmount;     //卡具代售次数
		}
		private	struct ReturnValueStruct  	//表具返回信息
		{
			public  int       iMotStatus;   //表具阀门状态
			public  int       iOverFlat;    //表具过零参数
			public  int       iElectric;    //表具电量
			public  int       iErrorFlag;   //错误信息(只有错误情况才送)
			public  int       iErrorCode;   //错误编码
			public  int       iLeaveAmount;  //表具剩余量
			public  int       iFlag;		  //回读数值是否有效:0-无未 1-有
		}
		private	struct MeterParaStruct
		{
			public	int iSavingLevel;		//存档等级
			public	int iTempFlag;			//表内存数值修改标志
			public	int iNewCardFlag;		//开户状态字
			public	int iSavingNo;			//存数次序号: -1-无效,0-初始化, 1--第一次存数值
			public  ReturnValueStruct srtReturnValue;  //表具返回信息
		}		
		private	struct UserParaStruct 		//用户参数
		{
			public	int iCardNo;			//卡序号: -1-无效, >0-卡序号
			public  int iUserNo;			//编号
			public  MeterParaStruct srtFirstMeter;    //第一块表具参数       
			public  MeterParaStruct srtSecondMeter;   //第二块表具参数  
			public  MeterParaStruct srtThirdMeter;    //第三块表具参数       
			public  MeterParaStruct srtFourthMeter;   //第四块表具参数                  
		}
		/// <summary>
		/// The single buffer exchanged with the DLL in both directions; the nested structs are laid
		/// out inline inside it.
		/// </summary>
		private	struct CardDataStruct 		//表具总数据结构
		{
			public  int iSysPsw;            //系统密码
			public  int iCardKind;		    //卡类型: 1--用户卡 0--清零卡 2--开户卡 3--补气卡 4--表检卡      
			public  int iBlock;				//要操作的表位
			public  SysParaStruct srtSysPara;			//系统参数
			public  UserParaStruct srtUserPara;         //用户参数
			public  OtherParaStruct srtOtherPara;	    //系统其它参数
		}
		#endregion		

		#region 读写卡操作
		/// <summary>
		/// Passed by value, so the DLL only reads the struct; a return of 0 is treated as success
		/// below.
		/// </summary>
		[DllImport("T5557Card2.dll")]
		private static extern int WriteCard(CardDataStruct srtCardData);
		/// <summary>
		/// Passed by ref so the DLL can fill the caller's struct; 0 again means success.
		/// </summary>
		[DllImport("T5557Card2.dll")]
		private static extern int ReadCard(ref CardDataStruct srtCardData);
		#endregion

		#region 写卡(T5557)
		/// <summary>
		/// 写卡
		/// </summary>
		/// <param name="clsCardEntity">实体类</param>
		public override bool WriteCardData(CardEntity clsCardEntity)
		{			
			// Starts with every field zero, so any meter slot the switch below does not fill is
			// written as zeros.
			CardDataStruct srt_CardData = new CardDataStruct();
			// Used only to look up the warning text when a meter's saving level is -1.
			IniFile resFile = new IniFile(FileOperate.GetApplicationDir() +FileOper.ResFileName);

			try
			{
				srt_CardData.iCardKind = clsCardEntity.m_iCardKind;
				srt_CardData.iBlock = clsCardEntity.m_iOperateBlock;						
				
				//系统参数
				srt_CardData.iSysPsw  = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(),System.Globalization.NumberStyles.AllowHexSpecifier);
				// The password and system code are held as decimal ints whose digits are reread as
				// hex. For example, 1234 becomes the string "1234" and then 0x1234, which is 4660.
				// A value too large for int throws, and the catch returns false.
				srt_CardData.srtSysPara.iSysCode = int.Parse(clsCardEntity.m_clsSystemPara.m_iSysCode.ToString(),System.Globalization.NumberStyles.AllowHexSpecifier);
				// Each amount goes through Convert.ToInt32, so a fraction is rounded rather than
				// truncated, and a value outside int range throws into the catch.
				srt_CardData.srtSysPara.iLimitAmount  = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
				srt_CardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
				srt_CardData.srtSysPara.iWeakPrompt   = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
				srt_CardData.srtSysPara.iOverFlat     = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
				srt_CardData.srtSysPara.iStrongPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt);
				// Level, setup kind and intervenor are always written as 0, whatever the entity
				// holds.
				srt_CardData.srtSysPara.iLevel		  = 0;
				srt_CardData.srtSysPara.iMeterKind	  = clsCardEntity.m_clsSystemPara.m_iMeterKind;
				srt_CardData.srtSysPara.iSetupKind	  = 0;
				srt_CardData.srtSysPara.iIntervenor   = 0;
				
				//时间参数
				srt_CardData.srtOtherPara.iYear	= clsCardEntity.m_clsTimePara.m_iYear%100;
				// The year was reduced to two digits just above, so 2024 is written as 24.
				srt_CardData.srtOtherPara.iMonth= clsCardEntity.m_clsTimePara.m_iMonth;
				srt_CardData.srtOtherPara.iDay	= clsCardEntity.m_clsTimePara.m_iDay;
				srt_CardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
				srt_CardData.srtOtherPara.iMin	= clsCardEntity.m_clsTimePara.m_iMinute;
				srt_CardData.srtOtherPara.iSec	= clsCardEntity.m_clsTimePara.m_iSecond;
				
				//卡参数
				srt_CardData.srtUserPara.iUserNo = -1879048192|(int)uint.Parse(clsCardEntity.m_iMeterNo.ToString(),System.Globalization.NumberStyles.AllowHexSpecifier);
				// The card number is always written as 0.
				srt_CardData.srtUserPara.iCardNo = 0;

				// Only the meter slot chosen by m_iOperateBlock is filled. A value outside 1 to 4
				// fills no slot, but the card is still written.
				switch(clsCardEntity.m_iOperateBlock)
				{
					case 1:				//第一块表	
						// A saving level of -1 stops the write before the DLL is called. The
						// message is looked up under section "frmSellDef", key "Message66", and
						// the method returns false.
						if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingLevel == -1)
						{
							MessageBox.Show(resFile.ReadFile("frmSellDef","Message66").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
							return false;
						}
						srt_CardData.srtUserPara.srtFirstMeter.iSavingLevel = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingLevel);
						srt_CardData.srtUserPara.srtFirstMeter.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

						// When the saving number is 1, the slot also gets the new-card flag set to
						// 1 and the temp flag set to 0. Other saving numbers leave both flags at
						// their zero default.
						if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo == 1)
						{
							srt_CardData.srtUserPara.srtFirstMeter.iNewCardFlag = 1;
							srt_CardData.srtUserPara.srtFirstMeter.iTempFlag    = 0;
						}
						break;
					// Same steps as case 1, applied to the second meter's parameters and slot.
					case 2:				//第二块表
						if (clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingLevel == -1)
						{
							MessageBox.Show(resFile.ReadFile("frmSellDef","Message66").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
							return false;
						}
						srt_CardData.srtUserPara.srtSecondMeter.iSavingLevel = Convert.ToInt32(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingLevel);
						srt_CardData.srtUserPara.srtSecondMeter.iSavingNo = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo;

						if (clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo == 1)
						{
							srt_CardData.srtUserPara.srtSecondMeter.iNewCardFlag = 1;
							srt_CardData.srtUserPara.srtSecondMeter.iTempFlag    = 0;						
						}
						break;
					// Same steps as case 1, for the third meter.
					case 3:				//第三块表
						if (clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingLevel == -1)
						{
							MessageBox.Show(resFile.ReadFile("frmSellDef","Message66").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Information);						
							return false;
						}
						srt_CardData.srtUserPara.srtThirdMeter.iSavingLevel = Convert.ToInt32(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingLevel);
						srt_CardData.srtUserPara.srtThirdMeter.iSavingNo = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo;
						
						if (clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo == 1)
						{
							srt_CardData.srtUserPara.srtThirdMeter.iNewCardFlag = 1;
							srt_CardData.srtUserPara.srtThirdMeter.iTempFlag    = 0;
						}
						break;
					// Same steps as case 1, for the fourth meter.
					case 4:				//第四块表
						if (clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingLevel == -1)
						{
							MessageBox.Show(resFile.ReadFile("frmSellDef","Message66").Trim(),"",MessageBoxButtons.OK,MessageBoxIcon.Information);
							return false;
						}
						srt_CardData.srtUserPara.srtFourthMeter.iSavingLevel = Convert.ToInt32(clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingLevel);
						srt_CardData.srtUserPara.srtFourthMeter.iSavingNo = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo;

						if (clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo == 1)
						{
							srt_CardData.srtUserPara.srtFourthMeter.iNewCardFlag = 1;
							srt_CardData.srtUserPara.srtFourthMeter.iTempFlag    = 0;
						}
						break;
				}					
	
				// The DLL's result is reduced to a bool; any nonzero code means failure, and the
				// code itself is not kept.
				if(WriteCard(srt_CardData) == 0)
					return(true);	
				else
					return(false);
			}
			catch
			{
				// Any exception reaches here, including a failed parse, an overflow, or an error
				// from the native call; the caller only sees false.
				return(false);
			}
		}
		#endregion
		
		#region 读卡(T5557)
		/// <summary>
		/// 读卡
		/// </summary>
		/// <param name="clsCardEntity">实体类</param>
		public override bool ReadCardData(ref CardEntity clsCardEntity)
		{
			// Starts zeroed; ReadCard overwrites it through the ref parameter.
			CardDataStruct srt_ReadCardData = new CardDataStruct();

			try
			{
				// Nothing in the entity is changed unless the DLL returns 0.
				if (ReadCard(ref srt_ReadCardData) == 0)
				{
					// The card kind is stored before the branch, so it stays set even if a later
					// parse throws and the method returns false.
					clsCardEntity.m_iCardKind = srt_ReadCardData.iCardKind;

					if (srt_ReadCardData.iCardKind == 1)			//只有用户卡--读卡情况
					{										
						// The mask 0x0FFFFFFF clears the top four bits that the write path set.
						// The rest is printed as eight hex digits and parsed as decimal, so
						// 0x92345678 gives 12345678. A hex letter in the digits makes int.Parse
						// throw, and the method returns false.
						clsCardEntity.m_iMeterNo                             = int.Parse((268435455 & srt_ReadCardData.srtUserPara.iUserNo).ToString("X8"));
						clsCardEntity.m_clsMeterPara1.m_iReturnFlag          = srt_ReadCardData.srtUserPara.srtFirstMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srt_ReadCardData.srtUserPara.srtFirstMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus   = srt_ReadCardData.srtUserPara.srtFirstMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat    = srt_ReadCardData.srtUserPara.srtFirstMeter.srtReturnValue.iOverFlat;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric    = srt_ReadCardData.srtUserPara.srtFirstMeter.srtReturnValue.iElectric;
						// Inverts the error code into a flag: a code of 1 gives 0, and any other
						// code, including 0, gives 1.
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag   = (srt_ReadCardData.srtUserPara.srtFirstMeter.srtReturnValue.iErrorCode==1)?0:1;
					    // The saving level is copied back into the write parameters, so a later
					    // WriteCardData for this meter reuses the level read from the card.
					    clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingLevel = srt_ReadCardData.srtUserPara.srtFirstMeter.iSavingLevel;

						// Meters two to four are copied with the same fields and mappings as the
						// first meter, each from its own slot.
						clsCardEntity.m_clsMeterPara2.m_iReturnFlag          = srt_ReadCardData.srtUserPara.srtSecondMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount = srt_ReadCardData.srtUserPara.srtSecondMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus   = srt_ReadCardData.srtUserPara.srtSecondMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat    = srt_ReadCardData.srtUserPara.srtSecondMeter.srtReturnValue.iOverFlat;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric    = srt_ReadCardData.srtUserPara.srtSecondMeter.srtReturnValue.iElectric;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOtherFlag   = (srt_ReadCardData.srtUserPara.srtSecondMeter.srtReturnValue.iErrorCode==1)?0:1;
				        clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingLevel = srt_ReadCardData.srtUserPara.srtSecondMeter.iSavingLevel;

						clsCardEntity.m_clsMeterPara3.m_iReturnFlag          = srt_ReadCardData.srtUserPara.srtThirdMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount = srt_ReadCardData.srtUserPara.srtThirdMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus   = srt_ReadCardData.srtUserPara.srtThirdMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat    = srt_ReadCardData.srtUserPara.srtThirdMeter.srtReturnValue.iOverFlat;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric    = srt_ReadCardData.srtUserPara.srtThirdMeter.srtReturnValue.iElectric;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOtherFlag   = (srt_ReadCardData.srtUserPara.srtThirdMeter.srtReturnValue.iErrorCode==1)?0:1;
						clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingLevel = srt_ReadCardData.srtUserPara.srtThirdMeter.iSavingLevel;

						clsCardEntity.m_clsMeterPara4.m_iReturnFlag          = srt_ReadCardData.srtUserPara.srtFourthMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount = srt_ReadCardData.srtUserPara.srtFourthMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus   = srt_ReadCardData.srtUserPara.srtFourthMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat    = srt_ReadCardData.srtUserPara.srtFourthMeter.srtReturnValue.iOverFlat;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric    = srt_ReadCardData.srtUserPara.srtFourthMeter.srtReturnValue.iElectric;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOtherFlag   = (srt_ReadCardData.srtUserPara.srtFourthMeter.srtReturnValue.iErrorCode==1)?0:1;
						clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingLevel = srt_ReadCardData.srtUserPara.srtFourthMeter.iSavingLevel;						
					}
					else										//其他情况
					{										
						// Parse failures here are caught locally, so the rest of the system and
						// time parameters are still copied.
						try
						{
							// The reverse of the write step. 0x1234 prints as "00001234" and
							// parses as 1234; the code uses four hex digits, so 0x0012 gives 12.
							clsCardEntity.m_clsSystemPara.m_iSysPsw = int.Parse(srt_ReadCardData.iSysPsw.ToString("X8"));
							clsCardEntity.m_clsSystemPara.m_iSysCode = int.Parse(srt_ReadCardData.srtSysPara.iSysCode.ToString("X4"));
						}
						catch
						{
							// If either value has a hex letter, both fields are set to 0, even
							// when one of them parsed.
							clsCardEntity.m_clsSystemPara.m_iSysPsw = 0;
							clsCardEntity.m_clsSystemPara.m_iSysCode = 0;
						}
						// The amounts come back from the card as whole numbers; any fraction was
						// rounded away when the card was written.
						clsCardEntity.m_clsSystemPara.m_dStoredAmount   = srt_ReadCardData.srtSysPara.iStoredAmount;
						clsCardEntity.m_clsSystemPara.m_dOverFlat       = srt_ReadCardData.srtSysPara.iOverFlat;
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt     = srt_ReadCardData.srtSysPara.iWeakPrompt;
                        clsCardEntity.m_clsSystemPara.m_dStrongPrompt   = srt_ReadCardData.srtSysPara.iStrongPrompt;
						clsCardEntity.m_clsSystemPara.m_dLimitAmount    = srt_ReadCardData.srtSysPara.iLimitAmount;
			
						// The year is copied as stored on the card, which is the two-digit value
						// written earlier, e.g. 24.
						clsCardEntity.m_clsTimePara.m_iYear	  = srt_ReadCardData.srtOtherPara.iYear;
						clsCardEntity.m_clsTimePara.m_iMonth  = srt_ReadCardData.srtOtherPara.iMonth;
						clsCardEntity.m_clsTimePara.m_iDay		    = srt_ReadCardData.srtOtherPara.iDay;
						clsCardEntity.m_clsTimePara.m_iHour		    = srt_ReadCardData.srtOtherPara.iHour;
						clsCardEntity.m_clsTimePara.m_iMinute		= srt_ReadCardData.srtOtherPara.iMin;
						clsCardEntity.m_clsTimePara.m_iSecond		= srt_ReadCardData.srtOtherPara.iSec;
					}
					// A successful DLL read returns true for every card kind, whichever branch
					// ran.
					return(true);
				}
				else
					return false;
			}
			catch
			{
				// Any exception from the native call or from the parse at the meter number ends
				// here. Fields already copied into the entity stay as they are.
				return(false);
			}
		}
		#endregion
	}
}
