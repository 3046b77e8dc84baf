/*
 * Converts between the application's CardEntity and a flat tree of 32-bit integer structs that
 * native card-reader libraries read and fill. WriteCardData copies the system parameters, a clock
 * snapshot and the one meter slot chosen by the operate block into a fresh CardDataStruct, then
 * passes it to the abstract WriteCard. ReadCardData sets only the port and meter kind, calls the
 * abstract ReadCard, and on a zero return copies either all eight meter slots or the system fields
 * back. Create picks DkCard16 or MhCard16 from a reader-kind setting, and each subclass forwards
 * both calls to its own DLL export. The serial port is read from the registry on every call and is
 * not kept in any field.
 */
using System;
using Brametia.Files;
using Bus.Public;
using Bus.Entity;

namespace Bus.Card
{
	/// <summary>
	/// Card16 类定义了写卡与读卡实现方法
	/// </summary>
	public abstract class Card16:Card_Base
	{
		/// <summary>
		/// WriteCard receives this struct by value and ReadCard by reference, so the marshaller
		/// lays out its fields in declaration order, which is the default sequential layout for C#
		/// structs. Reordering, adding or retyping any field here or in the nested structs changes
		/// what the DLL sees. A fresh instance starts with every integer at zero, and those zeros
		/// reach the card for anything the caller does not set.
		/// </summary>
		protected struct CardDataStruct
		{
			//卡接口参数
			public Int32 iPort;

			//卡类型	0-系统卡1-电费卡
			public Int32 iCardKind;

			///操作区
			public Int32 iBlock;

			//加密方式:  0-正常；1-加强加密
			public Int32 iEncrypKind;

			/// 系统参数信息
			public SysParaStruct srtSysPara;

			/// 用户参数信息
			public UserParaStruct srtUserPara;

			/// 其他信息
			public OtherParaStruct srtOtherPara;
		}

		//系统参数
		protected struct SysParaStruct
		{
			/// <summary>
			/// Amounts and thresholds are whole numbers here. WriteCardData gets them with
			/// Convert.ToInt32, which rounds half to even (12.5 becomes 12, 13.5 becomes 14) and
			/// throws on values beyond Int32, which ends the write as false. ReadCardData widens
			/// them back to double without any scaling.
			/// </summary>
			public Int32 iSysCode;
			/// <summary>
			/// This is the only system field ReadCardData sets before the native read, copied from
			/// the entity, so the caller must fill the meter kind before reading.
			/// </summary>
			public Int32 iMeterKind;
			public Int32 iLimitAmount;
			public Int32 iStoredAmount;
			public Int32 iWeakPrompt;
			public Int32 iStrongPrompt;
			/// <summary>
			/// Holds m_iMeterNum unchanged; the same number is also a divisor in the iEleLevel
			/// formula.
			/// </summary>
			public Int32 iEleNum;
			/// <summary>
			/// WriteCardData derives this as (1.6666672e8 / m_iMeterNum / m_dEleLevel / 220.0 + 1),
			/// truncated to Int32 and then taken modulo 256, so finite positive inputs give 0 to
			/// 255. For example, meter number 1 and level 100 give 7575.76 + 1 = 7576.76, which
			/// truncates to 7576, and 7576 % 256 = 152. The division is done in double, so a zero
			/// divisor raises no exception.
			/// </summary>
			public Int32 iEleLevel;
		}

		//用户参数
		protected struct UserParaStruct
		{
			/// <summary>
			/// The eight meter slots map to operate blocks 1 to 8. A write fills only the slot for
			/// the current block, while a read of a user card copies all eight back.
			/// </summary>
			public Int32 iUserNo;
			public Int32 iNewFlag;
			public MeterParaStruct srtFirstMeter;
			public MeterParaStruct srtSecondMeter;
			public MeterParaStruct srtThirdMeter;
			public MeterParaStruct srtFourthMeter;
			public MeterParaStruct srtFifthMeter;
			public MeterParaStruct srtSixthMeter;
			public MeterParaStruct srtSeventhMeter;
			public MeterParaStruct srtEighthMeter;
		}

		//表参数信息
		protected struct MeterParaStruct
		{
			/// <summary>
			/// On write only iAmount and iSavingNo are set; srtReturnValue stays zero and is only
			/// read after the native ReadCard fills it.
			/// </summary>
			public Int32 iAmount;
			public Int32 iSavingNo;
			public ReturnValueStruct srtReturnValue;
		}

		//返回值
		protected struct ReturnValueStruct
		{
			/// <summary>
			/// Filled by the native read. iFlag goes to m_iReturnFlag, while iSetFlag is not copied
			/// to the entity for meter slots.
			/// </summary>
			public Int32 iMotStatus;
			public Int32 iSetFlag;
			public Int32 iUserFlag;
			public Int32 iTotalAmount;
			public Int32 iLeaveAmount;
			public Int32 iChargeAmount;
			public Int32 iOverFlatAmount;
			public Int32 iFlag;
		}

		//其他信息
		protected struct OtherParaStruct
		{
			/// <summary>
			/// Used in both directions. A write sets only the six time fields, and a system-card
			/// read copies the counters, flags and time back into the entity.
			/// </summary>
			public Int32 iMotStatus;
			public Int32 iSetFlag;
			public Int32 iUserFlag;
			public Int32 iSavingNo;
			public Int32 iTotalAmount;
			public Int32 iLeaveAmount;
			public Int32 iChargeAmount;
			public Int32 iOverFlatAmount;
			public Int32 iQueryFlag;
			public Int32 iMeterCode;
			public Int32 iYear;
			public Int32 iMonth;
			public Int32 iDay;
			public Int32 iHour;
			public Int32 iMin;
			public Int32 iSec;
		}
		//写卡接口，虚函数
		protected abstract Int32 WriteCard(CardDataStruct srtCardData);
		//读卡接口，虚函数
		protected abstract Int32 ReadCard(ref CardDataStruct srtCardData);
		/// <summary>
		/// 写卡数据区
		/// </summary>
		/// <param name="clsCardEntity">写入卡数据信息</param>
		public override bool WriteCardData(CardEntity clsCardEntity)
		{
			// A new struct is built on each call, so unset fields, including the seven meter slots
			// not being written, stay zero.
			CardDataStruct srtCardData = new CardDataStruct();
			// Any exception in this block is swallowed and reported as false. Examples are a
			// non-numeric registry or INI value, an overflowing conversion, a null sub-object on
			// the entity, or a native DLL that cannot be loaded.
			try
			{
				/// 卡类型
				srtCardData.iCardKind = clsCardEntity.m_iCardKind; 
				/// 操作区
				srtCardData.iBlock = clsCardEntity.m_iOperateBlock; 
				/// 串口号
				srtCardData.iPort = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName,"SerialPort" ,"0"));

				IniFile objIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
				// Parsed as UInt64, so a negative or non-numeric code throws and the write returns
				// false; "0" is passed as the fallback argument to ReadFile.
				UInt64 uCustomerCode = UInt64.Parse(objIniFile.ReadFile("CustomerInfo", "Code", "0").Trim());

				// Only a customer code of exactly 9999 selects encryption kind 1; any other value,
				// including 0, selects kind 0.
				if (uCustomerCode == 9999)
				{
					/// 加密方式
					srtCardData.iEncrypKind = 1;
				}
				else
				{
					/// 加密方式
					srtCardData.iEncrypKind = 0;
				}

				//**********系统参数信息*****************
				/// 厂家代码	
				srtCardData.srtSysPara.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode; 
				/// 报警金额	
				srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount); 
				/// 透支金额
				srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
				/// 弱提醒阈值
				srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
				/// 强提醒阈值
				srtCardData.srtSysPara.iStrongPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt);

				/// 电价等级
				srtCardData.srtSysPara.iEleLevel = (Int32)((1.6666672e8 / clsCardEntity.m_clsSystemPara.m_iMeterNum / clsCardEntity.m_clsSystemPara.m_dEleLevel / 220.0) + 1) % 256;
				///电表互感器倍率
				srtCardData.srtSysPara.iEleNum = clsCardEntity.m_clsSystemPara.m_iMeterNum; 
				///表类型
				srtCardData.srtSysPara.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind; 
				//***************时间参数信息**********************
				srtCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear%100;
				// The year above is stored modulo 100, keeping only its last two digits. Month
				// through second are passed unchanged and unchecked.
				srtCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
				srtCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
				srtCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
				srtCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
				srtCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;


				//***************用户参数信息***********************
				/// 用户序列号
				srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo; 

				//*******************第一表位**********************
				if(clsCardEntity.m_iOperateBlock == 1)
				{
					// Only the branch matching m_iOperateBlock runs. A block outside 1 to 8
					// matches no branch, so every meter slot and iNewFlag stay zero and the card
					// is still written. The boolean new flag becomes 1 or 0 because the struct
					// carries only integers.
					if(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag)
					{
						srtCardData.srtUserPara.iNewFlag = 1;
					}
					else
					{
						srtCardData.srtUserPara.iNewFlag = 0;
					}
					/// 充值总量
					srtCardData.srtUserPara.srtFirstMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);

					/// 存储号
					srtCardData.srtUserPara.srtFirstMeter.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
				}
				//*******************第二表位**********************
				else if(clsCardEntity.m_iOperateBlock == 2)
				{
					// Block 2 mirrors block 1 but reads m_clsMeterPara2 and writes srtSecondMeter.
					// Each block touches only its own entity object, so the other seven may be
					// null without failing the write.
					if(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_bNewFlag)
					{
						srtCardData.srtUserPara.iNewFlag = 1;
					}
					else
					{
						srtCardData.srtUserPara.iNewFlag = 0;
					}
					/// 充值总量
					srtCardData.srtUserPara.srtSecondMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount);

					/// 存储号
					srtCardData.srtUserPara.srtSecondMeter.iSavingNo = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo;
				}
				//*******************第三表位**********************
				else if(clsCardEntity.m_iOperateBlock == 3)
				{
					if(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_bNewFlag)
					{
						srtCardData.srtUserPara.iNewFlag = 1;
					}
					else
					{
						srtCardData.srtUserPara.iNewFlag = 0;
					}
					/// 充值总量
					srtCardData.srtUserPara.srtThirdMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount);

					/// 存储号
					srtCardData.srtUserPara.srtThirdMeter.iSavingNo = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo;
				}
				//*******************第四表位**********************
				else if(clsCardEntity.m_iOperateBlock == 4)
				{
					if(clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_bNewFlag)
					{
						srtCardData.srtUserPara.iNewFlag = 1;
					}
					else
					{
						srtCardData.srtUserPara.iNewFlag = 0;
					}
					/// 充值总量
					srtCardData.srtUserPara.srtFourthMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount);

					/// 存储号
					srtCardData.srtUserPara.srtFourthMeter.iSavingNo = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo;
				}
				//*******************第五表位**********************
				else if(clsCardEntity.m_iOperateBlock == 5)
				{
					// Blocks 3 to 8 follow the same pattern. The slot number and the
					// m_clsMeterParaN suffix must stay in step, or a block's data lands in another
					// meter's slot.
					if(clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_bNewFlag)
					{
						srtCardData.srtUserPara.iNewFlag = 1;
					}
					else
					{
						srtCardData.srtUserPara.iNewFlag = 0;
					}
					/// 充值总量
					srtCardData.srtUserPara.srtFifthMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount);

					/// 存储号
					srtCardData.srtUserPara.srtFifthMeter.iSavingNo = clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_iSavingNo;
				}
				//*******************第六表位**********************
				else if(clsCardEntity.m_iOperateBlock == 6)
				{
					if(clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_bNewFlag)
					{
						srtCardData.srtUserPara.iNewFlag = 1;
					}
					else
					{
						srtCardData.srtUserPara.iNewFlag = 0;
					}
					/// 充值总量
					srtCardData.srtUserPara.srtSixthMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount);

					/// 存储号
					srtCardData.srtUserPara.srtSixthMeter.iSavingNo = clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_iSavingNo;
				}
				//*******************第七表位**********************
				else if(clsCardEntity.m_iOperateBlock == 7)
				{
					if(clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_bNewFlag)
					{
						srtCardData.srtUserPara.iNewFlag = 1;
					}
					else
					{
						srtCardData.srtUserPara.iNewFlag = 0;
					}
					/// 充值总量
					srtCardData.srtUserPara.srtSeventhMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount);

					/// 存储号
					srtCardData.srtUserPara.srtSeventhMeter.iSavingNo = clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_iSavingNo;
				}
				//*******************第八表位**********************
				else if(clsCardEntity.m_iOperateBlock == 8)
				{
					if(clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_bNewFlag)
					{
						srtCardData.srtUserPara.iNewFlag = 1;
					}
					else
					{
						srtCardData.srtUserPara.iNewFlag = 0;
					}
					/// 充值总量
					srtCardData.srtUserPara.srtEighthMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount); 

					/// 存储号
					srtCardData.srtUserPara.srtEighthMeter.iSavingNo = clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_iSavingNo;
				}

				// The native result becomes a boolean: zero means success, and any other code is
				// returned only as false, so callers cannot tell error kinds apart.
				if(WriteCard(srtCardData) == 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// 读卡数据区
		/// </summary>
		/// <param name="clsCardEntity">返回卡数据信息</param>
		public override bool ReadCardData(ref CardEntity clsCardEntity)
		{
			// Only iPort and iMeterKind are set before the call; the native ReadCard fills the
			// rest through the reference.
			CardDataStruct srtCardData = new CardDataStruct();
			try
			{
				/// 串口号
				srtCardData.iPort = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
				srtCardData.srtSysPara.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;
				// Entity fields change only when the native call returns 0. On a non-zero code the
				// entity is left as it was.
				if(ReadCard(ref srtCardData) == 0)
				{
					/// 卡类型
					clsCardEntity.m_iCardKind = srtCardData.iCardKind;
					//**************用户卡***********************
					if(srtCardData.iCardKind == 1)
					{
						// This branch runs for card kind 1; any other kind takes the system-card
						// branch. All eight slots are copied whether or not they hold data, so
						// unused slots overwrite the entity with zeros. If any m_clsMeterParaN
						// object is null, the exception is caught and false is returned, but the
						// assignments already made stay in the entity.
						clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;

						///**********************第一表位****************
						clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iFlag;
						// Integer counters are widened to double with no scaling; for example, a
						// stored 1500 becomes 1500.0.
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iChargeAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iTotalAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag = srtCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserFlag;
						// The amount read back goes into the write parameters, so a later
						// WriteCardData on the same entity sends the card's stored amount unless
						// the caller replaces it. Dividing by 1.0 only converts the integer to
						// double.
						clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtFirstMeter.iAmount/1.0;   

						///**************************第二表位****************
						clsCardEntity.m_clsMeterPara2.m_iReturnFlag = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iChargeAmount;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iTotalAmount;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iUserFlag = srtCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserFlag;
						clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtSecondMeter.iAmount/1.0; 

						///******************************第三表位************
						clsCardEntity.m_clsMeterPara3.m_iReturnFlag = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iChargeAmount;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iTotalAmount;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iUserFlag = srtCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserFlag;
						clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtThirdMeter.iAmount/1.0; 

						///******************************第四表位************
						clsCardEntity.m_clsMeterPara4.m_iReturnFlag = srtCardData.srtUserPara.srtFourthMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtFourthMeter.srtReturnValue.iChargeAmount;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtFourthMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtFourthMeter.srtReturnValue.iTotalAmount;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtFourthMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtFourthMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iUserFlag = srtCardData.srtUserPara.srtFourthMeter.srtReturnValue.iUserFlag;
						clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtFourthMeter.iAmount/1.0; 

						///*************************第五表位*****************
						clsCardEntity.m_clsMeterPara5.m_iReturnFlag = srtCardData.srtUserPara.srtFifthMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtFifthMeter.srtReturnValue.iChargeAmount;
						clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtFifthMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtFifthMeter.srtReturnValue.iTotalAmount;
						clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtFifthMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtFifthMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_iUserFlag = srtCardData.srtUserPara.srtFifthMeter.srtReturnValue.iUserFlag;
						clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtFifthMeter.iAmount/1.0;

						///************************第六表位******************
						clsCardEntity.m_clsMeterPara6.m_iReturnFlag = srtCardData.srtUserPara.srtSixthMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtSixthMeter.srtReturnValue.iChargeAmount;
						clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtSixthMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtSixthMeter.srtReturnValue.iTotalAmount;
						clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtSixthMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtSixthMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_iUserFlag = srtCardData.srtUserPara.srtSixthMeter.srtReturnValue.iUserFlag;
						clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtSixthMeter.iAmount/1.0; 
	
						///*********************************第七表位********
						clsCardEntity.m_clsMeterPara7.m_iReturnFlag = srtCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iChargeAmount;
						clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iTotalAmount;
						clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_iUserFlag = srtCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iUserFlag;
						// Slots five to eight repeat the same field mapping as slot one; a field
						// added to one slot has to be added to all eight.
						clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtSeventhMeter.iAmount/1.0;

						///************************第八表位********
						clsCardEntity.m_clsMeterPara8.m_iReturnFlag = srtCardData.srtUserPara.srtEighthMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtEighthMeter.srtReturnValue.iChargeAmount;
						clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtEighthMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtEighthMeter.srtReturnValue.iTotalAmount;
						clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dOverflatAmount = srtCardData.srtUserPara.srtEighthMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtEighthMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_iUserFlag = srtCardData.srtUserPara.srtEighthMeter.srtReturnValue.iUserFlag;
						clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.srtEighthMeter.iAmount/1.0;
					}
					//***************系统卡********************
					else
					{
						// In the system-card branch, the system parameters are restored along with
						// the operate block, the counters in m_clsOtherPara and the clock.
						clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
						clsCardEntity.m_clsSystemPara.m_iSysCode = srtCardData.srtSysPara.iSysCode;
						clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount;
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWeakPrompt;
						clsCardEntity.m_clsSystemPara.m_dStrongPrompt = srtCardData.srtSysPara.iStrongPrompt;
						clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount;
						// Here the operate block comes from the card, whereas on write it is the
						// caller's choice.
						clsCardEntity.m_iOperateBlock = srtCardData.iBlock;
						clsCardEntity.m_clsSystemPara.m_iMeterNum = srtCardData.srtSysPara.iEleNum;
						// The stored byte from the iEleLevel formula is copied back as is, so
						// m_dEleLevel after a read is not the value that was written; for example,
						// a written level of 100 comes back as 152.
						clsCardEntity.m_clsSystemPara.m_dEleLevel = srtCardData.srtSysPara.iEleLevel;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount = srtCardData.srtOtherPara.iTotalAmount;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount = srtCardData.srtOtherPara.iLeaveAmount;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount = srtCardData.srtOtherPara.iChargeAmount;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount = srtCardData.srtOtherPara.iOverFlatAmount;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo = srtCardData.srtOtherPara.iSavingNo;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus = srtCardData.srtOtherPara.iMotStatus;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag = srtCardData.srtOtherPara.iSetFlag;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag = srtCardData.srtOtherPara.iUserFlag;
						clsCardEntity.m_clsOtherPara.m_iQueryFlag = srtCardData.srtOtherPara.iQueryFlag;
						// The year comes back as the two digits that were written, not the full
						// year.
						clsCardEntity.m_clsTimePara.m_iYear = srtCardData.srtOtherPara.iYear;
						clsCardEntity.m_clsTimePara.m_iMonth = srtCardData.srtOtherPara.iMonth;
						clsCardEntity.m_clsTimePara.m_iDay = srtCardData.srtOtherPara.iDay;
						clsCardEntity.m_clsTimePara.m_iHour = srtCardData.srtOtherPara.iHour;
						clsCardEntity.m_clsTimePara.m_iMinute = srtCardData.srtOtherPara.iMin;
						clsCardEntity.m_clsTimePara.m_iSecond = srtCardData.srtOtherPara.iSec;
					}
					// True means only that the native call succeeded; it does not mean the card
					// kind was recognised, because unknown kinds take the system branch.
					return true;
				}
				else
				{
					return false;
				}
			}
			catch
			{
				// Exceptions, including a non-numeric SerialPort registry value, map to false just
				// like a native failure.
				return false;
			}
		}
		///工厂方法创建实现类实例
		public static Card16 Create()
		{
			// Unlike the read and write methods, Create has no try block, so a non-numeric reader
			// kind throws FormatException to the caller.
			IniFile objIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
			// The registry ReaderKind value is read first, and the INI DefaultReader entry is
			// passed as its fallback argument.
			Int32 iReaderKind = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", objIniFile.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));

			// Reader kind 5 selects MhCard16; every other value, including 0, selects DkCard16.
			if (iReaderKind == 5)
			{
				Card16 clsMhCard16 = new MhCard16();
				return clsMhCard16;
			}
			else
			{
				Card16 clsDkCard16 = new DkCard16();
				return clsDkCard16;
			}
		}
	}
	/// <summary>
	/// 东科Card16的实现类
	/// </summary>
	public class DkCard16:Card16
	{
		/// <summary>
		/// Binds the private extern to the WriteCard export of DkCard16.dll. The DLL is resolved on
		/// the first call, so if it is missing the error surfaces inside WriteCardData or
		/// ReadCardData and is reported as false.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("DkCard16.dll", EntryPoint = "WriteCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern Int32 _WriteCard(CardDataStruct srtCardData);
		[System.Runtime.InteropServices.DllImport("DkCard16.dll", EntryPoint = "ReadCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern Int32 _ReadCard(ref CardDataStruct srtCardData);
		/// <summary>
		/// Forwards to the DLL export and returns its status code unchanged.
		/// </summary>
		protected override Int32 WriteCard(CardDataStruct srtCardData)
		{
			return _WriteCard(srtCardData);
		}
		/// <summary>
		/// Because of the ref parameter, the native code fills the caller's struct in place.
		/// </summary>
		protected override Int32 ReadCard(ref CardDataStruct srtCardData)
		{
			return _ReadCard(ref srtCardData);
		}
	}

	/// <summary>
	/// 明华Card16的实现类
	/// </summary>
	public class MhCard16:Card16
	{
		/// <summary>
		/// Uses the same export names as DkCard16 but loads them from MhCard16.dll, so both
		/// libraries must accept the identical struct layout.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("MhCard16.dll", EntryPoint = "WriteCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern Int32 _WriteCard(CardDataStruct srtCardData);
		[System.Runtime.InteropServices.DllImport("MhCard16.dll", EntryPoint = "ReadCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern Int32 _ReadCard(ref CardDataStruct srtCardData);
		/// <summary>
		/// Returns the native status unchanged; WriteCardData treats 0 as success.
		/// </summary>
		protected override Int32 WriteCard(CardDataStruct srtCardData)
		{
			return _WriteCard(srtCardData);  
		}
		/// <summary>
		/// Fills the struct by reference, as in DkCard16.
		/// </summary>
		protected override Int32 ReadCard(ref CardDataStruct srtCardData)
		{
			return _ReadCard(ref  srtCardData);
		}
	}
}
