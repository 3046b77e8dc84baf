/*
 * Converts between a card entity and a flat, all-integer struct layout that subclasses exchange
 * with the card. WriteCardData scales the entity's decimal amounts to integers by meter kind,
 * fills a CardDataStruct and passes it to the abstract WriteCard. ReadCardData sets port, block
 * and meter kind, calls the abstract ReadCard, then scales the returned integers back into the
 * entity and rebuilds dates from two-digit parts. Both report success only when the subclass call
 * returns 0, and turn any uncaught exception into false. Create picks the concrete subclass from a
 * reader-kind setting.
 */
using System;

namespace Bus.Card
{
	/// <summary>
	/// Abstract base for card readers: it holds the struct layout and the conversion to and from
	/// the entity, while subclasses supply WriteCard and ReadCard.
	/// </summary>
	public  abstract class Card21:Card_Base
	{
		public Brametia.Communications.SerialComm m_clsSerialComm;
		
		/// <summary>
		/// 实现该类的对象是63或四五卡的阅读器
		/// 所以在程序中没有写出219的任何操作
		/// </summary>
		/// 
		protected struct UserParaStruct //用户参数
		{
			public Int32 iUserNo;
			/// <summary>
			/// One new-flag serves all four meter slots, so a write can mark only the meter being
			/// written as new; WriteCardData stores 1 for true and 0 for false.
			/// </summary>
			public Int32 iNewFlag;
			/// <summary>
			/// Four meter slots; which one WriteCardData fills depends on the meter kind and, for
			/// kind 1, on the operate block (1 to 4).
			/// </summary>
			public MeterParaStruct srtMeter1;
			public MeterParaStruct srtMeter2;
			public MeterParaStruct srtMeter3;
			public MeterParaStruct srtMeter4;

		}

		protected struct DateParaStruct //日期地区参数
		{
			/// <summary>
			/// Years hold only the last two digits (written as Year % 100); ReadCardData puts "20"
			/// in front to rebuild a full year.
			/// </summary>
			public Int32 iOpenYear;
			public Int32 iOpenMonth;
			public Int32 iOpenDay;
			public Int32 iBeginYear;
			public Int32 iBeginMonth;
			public Int32 iBeginDay;
			public Int32 iEndYear;
			public Int32 iEndMonth;
			public Int32 iEndDay;
		}

		protected struct SysParaStruct //系统参数
		{
			/// <summary>
			/// Every field is an integer, and the scale of each depends on iMeterKind: kind 0 sends
			/// whole units, kind 1 sends iStoredAmount as tenths and iPrice as hundredths, and
			/// kinds 2 and 4 send amounts as hundredths.
			/// </summary>
			public Int32 iLimitAmount;
			public Int32 iStoredAmount;
			public Int32 iWeakPrompt;
			public Int32 iStrongPrompt;
			public Int32 iOverFlat;
			public Int32 iPrice;
			public Int32 iOrder;
			public Int32 iLevel;
			public Int32 iEleNum;
			/// <summary>
			/// Set on both paths: WriteCardData copies it from the entity, and ReadCardData sets it
			/// before calling ReadCard and branches on it afterwards.
			/// </summary>
			public Int32 iMeterKind;
		}

		protected struct OtherParaStruct
		{
			/// <summary>
			/// The clock fields iYear to iSec are written from the entity's time parameters for
			/// kinds 0, 1, 3 and 4 but not kind 2; the status fields are only read back, for kinds
			/// 1 to 4.
			/// </summary>
			public Int32 iYear;
			public Int32 iMonth;
			public Int32 iDay;
			public Int32 iHour;
			public Int32 iMin;
			public Int32 iSec;
			public Int32 iAmount;
			public Int32 iOverFlat;
			public Int32 iElectric;
			public Int32 iMagicStatus;
			public Int32 iUserFlag;
			public Int32 iLeaveAmount;
			public Int32 iSavingNo;
			public Int32 iQueryFlag;
			public Int32 iChangeFlag;
			public Int32 iChargeAmount;
			public Int32 iTotalAmount;
			public Int32 iStallStatus;
			public Int32 iSetFlag;
			public Int32 iMotStatus;
		}

		protected struct ReturnValueStruct
		{
			/// <summary>
			/// Values read back per meter; ReadCardData copies them into the entity only when the
			/// card kind is 1, and iYear, iMonth and iDay become that meter's m_dtBurshDate.
			/// </summary>
			public Int32 iSavingNo;
			public Int32 iMotStatus;
			public Int32 iOverFlat;
			public Int32 iElectric;
			public Int32 iMagicStatus;
			public Int32 iStallStatus;
			public Int32 iUserFlag;
			public Int32 iSetFlag;
			public Int32 iOverflatAmount;
			public Int32 iLeaveAmount;
			public Int32 iTotalAmount;
			public Int32 iChargeAmount;
			public Int32 iMagicCount;
			public Int32 iYear;
			public Int32 iMonth;
			public Int32 iDay; 
			public Int32 iFlag; 
		}

		protected struct MeterParaStruct
		{
			/// <summary>
			/// iAmount and iSavingNo are written; srtReturnValue is only ever filled by ReadCard.
			/// </summary>
			public Int32 iAmount;
			public Int32 iSavingNo;
			public ReturnValueStruct srtReturnValue;
		}

		protected struct CardDataStruct //卡数据全参数
		{
			/// <summary>
			/// iPort and iBlock are filled on both paths; iSysPsw and iCardKind are set only on
			/// write, and on read iCardKind is taken from what ReadCard returns.
			/// </summary>
			public Int32 iPort;
			public Int32 iSysPsw;
			public Int32 iCardKind;
			public Int32 iBlock;
			public SysParaStruct srtSysPara;
			public UserParaStruct srtUserPara;
			public DateParaStruct srtDatePara;
			public OtherParaStruct srtOtherPara;
		}


		/// <summary>
		/// Subclass hook for writing; it receives a copy of the struct, and a return of 0 is
		/// treated as success and any other value as failure.
		/// </summary>
		protected abstract int WriteCard(CardDataStruct srtCardData);
		/// <summary>
		/// Subclass hook for reading; it fills the struct passed by reference, and only a return of
		/// 0 makes ReadCardData copy the contents into the entity.
		/// </summary>
		protected abstract int ReadCard(ref CardDataStruct srtCardData);

		/// <summary>
		/// 按照IC卡的结构将数据写入区域内
		/// </summary>
		public override bool WriteCardData(Bus.Entity.CardEntity clsCardEntity)
		{
			// Starts zeroed, so every field that the chosen meter kind does not set reaches the
			// writer as 0.
			CardDataStruct		srtCardData = new CardDataStruct();

			// Any exception below, such as a parse failure, a Convert result beyond Int32 range or
			// a null sub-object in the entity, returns false without calling WriteCard.
			try
			{
				srtCardData.iCardKind	= clsCardEntity.m_iCardKind;
				srtCardData.iBlock		= clsCardEntity.m_iOperateBlock;
				// The password's decimal text is read back as hexadecimal digits, so a value of
				// 1234 is sent as 0x1234, which is 4660; a negative value has a minus sign, fails
				// this parse and ends in false.
				srtCardData.iSysPsw		= int.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(),System.Globalization.NumberStyles.AllowHexSpecifier);
				// The port number comes from the SerialPort registry value; text that is not a
				// decimal integer throws and the method returns false.
				srtCardData.iPort		= int.Parse(Brametia.Files.RegEdit.ReadLocalMachine(Bus.Public.FileOper.RegKeyName,"SerialPort","0"));

				srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
				// The five meter-kind blocks all test the same value, so at most one runs; a kind
				// outside 0 to 4 sends only the header fields above and the user number.
				if(clsCardEntity.m_clsSystemPara.m_iMeterKind == 0)
				{
					srtCardData.srtSysPara.iOrder			= clsCardEntity.m_clsSystemPara.m_iOrder;
					// Kind 0 converts amounts unscaled. Convert.ToInt32 rounds to the nearest
					// integer, with ties going to the even one, so 2.5 becomes 2 and 3.5 becomes
					// 4.
					srtCardData.srtSysPara.iLimitAmount		= System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
					srtCardData.srtSysPara.iWeakPrompt		= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
					srtCardData.srtSysPara.iOverFlat		= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
					srtCardData.srtSysPara.iStoredAmount	= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
					srtCardData.srtSysPara.iMeterKind		= clsCardEntity.m_clsSystemPara.m_iMeterKind;

					// Only the last two digits of the year are written; ReadCardData later puts
					// "20" in front of them.
					srtCardData.srtOtherPara.iYear		= clsCardEntity.m_clsTimePara.m_iYear % 100;
					srtCardData.srtOtherPara.iMonth		= clsCardEntity.m_clsTimePara.m_iMonth;
					srtCardData.srtOtherPara.iDay		= clsCardEntity.m_clsTimePara.m_iDay;
					srtCardData.srtOtherPara.iHour		= clsCardEntity.m_clsTimePara.m_iHour;
					srtCardData.srtOtherPara.iMin		= clsCardEntity.m_clsTimePara.m_iMinute;
					srtCardData.srtOtherPara.iSec		= clsCardEntity.m_clsTimePara.m_iSecond;

					// Kind 0 takes the new-flag from the first meter's parameters.
					if(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag)
					{
						srtCardData.srtUserPara.iNewFlag	= 1;
					}
					else
					{
						srtCardData.srtUserPara.iNewFlag	= 0;
					}

					// Kind 0 always writes the first meter slot, whatever the operate block.
					srtCardData.srtUserPara.srtMeter1.iAmount		= Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);
					srtCardData.srtUserPara.srtMeter1.iSavingNo		= clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

					srtCardData.srtDatePara.iOpenYear		= clsCardEntity.m_clsDatePara.m_dtOpenDate.Year % 100;
					srtCardData.srtDatePara.iOpenMonth		= clsCardEntity.m_clsDatePara.m_dtOpenDate.Month;
					srtCardData.srtDatePara.iOpenDay		= clsCardEntity.m_clsDatePara.m_dtOpenDate.Day;
					srtCardData.srtDatePara.iBeginYear		= clsCardEntity.m_clsDatePara.m_dtBeginDate.Year % 100;
					srtCardData.srtDatePara.iBeginMonth		= clsCardEntity.m_clsDatePara.m_dtBeginDate.Month;
					srtCardData.srtDatePara.iBeginDay		= clsCardEntity.m_clsDatePara.m_dtBeginDate.Day;
					srtCardData.srtDatePara.iEndYear		= clsCardEntity.m_clsDatePara.m_dtEndDate.Year % 100;
					srtCardData.srtDatePara.iEndMonth		= clsCardEntity.m_clsDatePara.m_dtEndDate.Month;
					srtCardData.srtDatePara.iEndDay			= clsCardEntity.m_clsDatePara.m_dtEndDate.Day;
				}
				if(clsCardEntity.m_clsSystemPara.m_iMeterKind == 1)
				{
					srtCardData.srtSysPara.iLimitAmount		= System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
					// Kind 1 sends the stored amount as tenths and the price as hundredths, so
					// 12.3 becomes 123 and a price of 0.52 becomes 52; the limit, weak prompt and
					// overflat stay whole units.
					srtCardData.srtSysPara.iStoredAmount	= System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 10);
					srtCardData.srtSysPara.iWeakPrompt		= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
					srtCardData.srtSysPara.iMeterKind		= clsCardEntity.m_clsSystemPara.m_iMeterKind;
					srtCardData.srtSysPara.iOverFlat		= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
					srtCardData.srtSysPara.iPrice			= Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 100);

					srtCardData.srtOtherPara.iYear		= clsCardEntity.m_clsTimePara.m_iYear % 100;
					srtCardData.srtOtherPara.iMonth		= clsCardEntity.m_clsTimePara.m_iMonth;
					srtCardData.srtOtherPara.iDay		= clsCardEntity.m_clsTimePara.m_iDay;
					srtCardData.srtOtherPara.iHour		= clsCardEntity.m_clsTimePara.m_iHour;
					srtCardData.srtOtherPara.iMin		= clsCardEntity.m_clsTimePara.m_iMinute;
					srtCardData.srtOtherPara.iSec		= clsCardEntity.m_clsTimePara.m_iSecond;

					// The operate block (1 to 4) selects which meter slot and which meter's
					// parameters are written; any other block leaves every slot zero and iNewFlag
					// 0.
					if(clsCardEntity.m_iOperateBlock == 1)
					{
						if(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag)
						{
							srtCardData.srtUserPara.iNewFlag	= 1;
						}
						else
						{
							srtCardData.srtUserPara.iNewFlag	= 0;
						}

						// Kind 1 meter amounts go as tenths, so 50.5 becomes 505.
						srtCardData.srtUserPara.srtMeter1.iAmount		= Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount * 10);
						srtCardData.srtUserPara.srtMeter1.iSavingNo		= clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
					}
					else if(clsCardEntity.m_iOperateBlock == 2)
					{
						if(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_bNewFlag)
						{
							srtCardData.srtUserPara.iNewFlag	= 1;
						}
						else
						{
							srtCardData.srtUserPara.iNewFlag	= 0;
						}

						srtCardData.srtUserPara.srtMeter2.iAmount		= Convert.ToInt32(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount * 10);
						srtCardData.srtUserPara.srtMeter2.iSavingNo		= clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo;
					}
					else if(clsCardEntity.m_iOperateBlock == 3)
					{
						if(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_bNewFlag)
						{
							srtCardData.srtUserPara.iNewFlag	= 1;
						}
						else
						{
							srtCardData.srtUserPara.iNewFlag	= 0;
						}

						srtCardData.srtUserPara.srtMeter3.iAmount		= Convert.ToInt32(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount * 10);
						srtCardData.srtUserPara.srtMeter3.iSavingNo		= clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo;
					}
					else if(clsCardEntity.m_iOperateBlock == 4)
					{
						if(clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_bNewFlag)
						{
							srtCardData.srtUserPara.iNewFlag	= 1;
						}
						else
						{
							srtCardData.srtUserPara.iNewFlag	= 0;
						}

						srtCardData.srtUserPara.srtMeter4.iAmount		= Convert.ToInt32(clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount * 10);
						srtCardData.srtUserPara.srtMeter4.iSavingNo		= clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo;
					}
				}
				if(clsCardEntity.m_clsSystemPara.m_iMeterKind == 2)
				{
					// Kind 2 sends amounts and prompts as hundredths and the level as tenths, so a
					// limit of 10.25 becomes 1025 and a level of 1.5 becomes 15; it sets no clock
					// fields, overflat or price.
					srtCardData.srtSysPara.iLimitAmount		= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount * 100);
					srtCardData.srtSysPara.iStoredAmount	= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 100);
					srtCardData.srtSysPara.iWeakPrompt		= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 100);
					srtCardData.srtSysPara.iStrongPrompt	= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt * 100);
					srtCardData.srtSysPara.iLevel			= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dEleLevel * 10);
					srtCardData.srtSysPara.iEleNum			= clsCardEntity.m_clsSystemPara.m_iMeterNum;
					srtCardData.srtSysPara.iMeterKind		= clsCardEntity.m_clsSystemPara.m_iMeterKind;

					// Kind 2 always uses the second meter's parameters and the second slot.
					if(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_bNewFlag)
					{
						srtCardData.srtUserPara.iNewFlag	= 1;
					}
					else
					{
						srtCardData.srtUserPara.iNewFlag	= 0;
					}

					srtCardData.srtUserPara.srtMeter2.iAmount		= Convert.ToInt32(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount * 100);
					srtCardData.srtUserPara.srtMeter2.iSavingNo		= clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo;
				}

				if(clsCardEntity.m_clsSystemPara.m_iMeterKind == 3)
				{
					// Kind 3 uses the same scaling as kind 1 but always writes the third meter
					// slot from the third meter's parameters.
					srtCardData.srtSysPara.iLimitAmount		= System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
					srtCardData.srtSysPara.iStoredAmount	= System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 10);
					srtCardData.srtSysPara.iWeakPrompt		= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
					srtCardData.srtSysPara.iMeterKind		= clsCardEntity.m_clsSystemPara.m_iMeterKind;
					srtCardData.srtSysPara.iOverFlat		= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
					srtCardData.srtSysPara.iPrice			= Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 100);

					srtCardData.srtOtherPara.iYear		= clsCardEntity.m_clsTimePara.m_iYear % 100;
					srtCardData.srtOtherPara.iMonth		= clsCardEntity.m_clsTimePara.m_iMonth;
					srtCardData.srtOtherPara.iDay		= clsCardEntity.m_clsTimePara.m_iDay;
					srtCardData.srtOtherPara.iHour		= clsCardEntity.m_clsTimePara.m_iHour;
					srtCardData.srtOtherPara.iMin		= clsCardEntity.m_clsTimePara.m_iMinute;
					srtCardData.srtOtherPara.iSec		= clsCardEntity.m_clsTimePara.m_iSecond;

					if(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_bNewFlag)
					{
						srtCardData.srtUserPara.iNewFlag	= 1;
					}
					else
					{
						srtCardData.srtUserPara.iNewFlag	= 0;
					}

					srtCardData.srtUserPara.srtMeter3.iAmount		= Convert.ToInt32(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount * 10);
					srtCardData.srtUserPara.srtMeter3.iSavingNo		= clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo;
				}

				if(clsCardEntity.m_clsSystemPara.m_iMeterKind == 4)
				{
					// Kind 4 sends the limit, stored amount, weak prompt, overflat and meter
					// amount as hundredths, and always uses the fourth meter slot.
					srtCardData.srtSysPara.iLimitAmount		= System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount * 100);
					srtCardData.srtSysPara.iStoredAmount	= System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 100);
					srtCardData.srtSysPara.iWeakPrompt		= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 100);
					srtCardData.srtSysPara.iOverFlat		= Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat * 100);
					srtCardData.srtSysPara.iMeterKind		= clsCardEntity.m_clsSystemPara.m_iMeterKind;

					srtCardData.srtOtherPara.iYear		= clsCardEntity.m_clsTimePara.m_iYear % 100;
					srtCardData.srtOtherPara.iMonth		= clsCardEntity.m_clsTimePara.m_iMonth;
					srtCardData.srtOtherPara.iDay		= clsCardEntity.m_clsTimePara.m_iDay;
					srtCardData.srtOtherPara.iHour		= clsCardEntity.m_clsTimePara.m_iHour;
					srtCardData.srtOtherPara.iMin		= clsCardEntity.m_clsTimePara.m_iMinute;
					srtCardData.srtOtherPara.iSec		= clsCardEntity.m_clsTimePara.m_iSecond;

					if(clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_bNewFlag)
					{
						srtCardData.srtUserPara.iNewFlag	= 1;
					}
					else
					{
						srtCardData.srtUserPara.iNewFlag	= 0;
					}

					srtCardData.srtUserPara.srtMeter4.iAmount		= Convert.ToInt32(clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount * 100);
					srtCardData.srtUserPara.srtMeter4.iSavingNo		= clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo;
				}

				// Success is reported only when the subclass returns 0.
				if(this.WriteCard(srtCardData) == 0) return true;
			
				return false;
			}
			catch
			{
				return false;
			}
		}

		
		/// <summary>
		/// 按照IC卡的结构从IC卡中读出数据
		/// </summary>
		public override bool ReadCardData(ref Bus.Entity.CardEntity clsCardEntity)
		{
			// Starts zeroed; only the port, block and meter kind are filled before ReadCard, and
			// everything else comes back from that call.
			CardDataStruct		srtCardData = new CardDataStruct();
			string				s;
			bool				b;

			try
			{
				srtCardData.iPort	= int.Parse(Brametia.Files.RegEdit.ReadLocalMachine(Bus.Public.FileOper.RegKeyName,"SerialPort","0"));
				srtCardData.iBlock	= clsCardEntity.m_iOperateBlock;
				// The struct goes to ReadCard by reference, so ReadCard can change this meter
				// kind; the branches below test the value as it stands after the call.
				srtCardData.srtSysPara.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;

				if(this.ReadCard(ref srtCardData) == 0)
				{
					clsCardEntity.m_iCardKind			= srtCardData.iCardKind;
				
					// Card kind 1 takes precedence: all four meter slots and the dates are copied
					// and the meter-kind branches are skipped.
					if(srtCardData.iCardKind == 1)			//63阅读器
					{
						// Meter 1 values are copied without scaling. For meters 2 to 4 the written
						// amount is divided by the factor WriteCardData multiplies by for kinds 2,
						// 3 and 4 (100, 10 and 100), and money read back is divided by 100.
						clsCardEntity.m_iMeterNo					= srtCardData.srtUserPara.iUserNo;
						clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtMeter1.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo			= srtCardData.srtUserPara.srtMeter1.srtReturnValue.iSavingNo;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat			= srtCardData.srtUserPara.srtMeter1.srtReturnValue.iOverFlat;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric			= srtCardData.srtUserPara.srtMeter1.srtReturnValue.iElectric;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus	= srtCardData.srtUserPara.srtMeter1.srtReturnValue.iMagicStatus;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag			= srtCardData.srtUserPara.srtMeter1.srtReturnValue.iUserFlag;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticCount	= srtCardData.srtUserPara.srtMeter1.srtReturnValue.iMagicCount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus		= srtCardData.srtUserPara.srtMeter1.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount	= srtCardData.srtUserPara.srtMeter1.srtReturnValue.iOverflatAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount		= srtCardData.srtUserPara.srtMeter1.srtReturnValue.iTotalAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount		= srtCardData.srtUserPara.srtMeter1.srtReturnValue.iChargeAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount		= srtCardData.srtUserPara.srtMeter1.srtReturnValue.iLeaveAmount;

						//初始化日期
						try
						{
							// Each date is rebuilt as "20" plus the two-digit year, month and day
							// joined by dashes, where D2 pads 7 to 07; a month of 0 or a day past
							// the month's end makes Parse throw.
							s = "20";
							s += srtCardData.srtDatePara.iOpenYear.ToString("D2") + "-";
							s += srtCardData.srtDatePara.iOpenMonth.ToString("D2") + "-";
							s += srtCardData.srtDatePara.iOpenDay.ToString("D2");
							clsCardEntity.m_clsDatePara.m_dtOpenDate	= System.DateTime.Parse(s);
							

							s = "20";
							s += srtCardData.srtDatePara.iBeginYear.ToString("D2") + "-";
							s += srtCardData.srtDatePara.iBeginMonth.ToString("D2") + "-";
							s += srtCardData.srtDatePara.iBeginDay.ToString("D2");
							clsCardEntity.m_clsDatePara.m_dtBeginDate	= System.DateTime.Parse(s);
							

							s = "20";
							s += srtCardData.srtDatePara.iEndYear.ToString("D2") + "-";
							s += srtCardData.srtDatePara.iEndMonth.ToString("D2") + "-";
							s += srtCardData.srtDatePara.iEndDay.ToString("D2");
							clsCardEntity.m_clsDatePara.m_dtEndDate	= System.DateTime.Parse(s);
						}
						catch(System.Exception e)
						{
							e.ToString();
							// One bad date resets all three dates to the same fallback, including
							// any that parsed before the failure.
							clsCardEntity.m_clsDatePara.m_dtOpenDate	= System.DateTime.Parse("1900-01-01 01:00:00");
							clsCardEntity.m_clsDatePara.m_dtBeginDate	= System.DateTime.Parse("1900-01-01 01:00:00");
							clsCardEntity.m_clsDatePara.m_dtEndDate	= System.DateTime.Parse("1900-01-01 01:00:00");
						}
						


						//初始化冲正日期
						try
						{
							// Each meter's return date is parsed in its own try, so a bad date
							// falls back for that meter alone and the remaining meters are still
							// copied.
							s = "20";
							s += srtCardData.srtUserPara.srtMeter1.srtReturnValue.iYear.ToString("D2") + "-";
							s += srtCardData.srtUserPara.srtMeter1.srtReturnValue.iMonth.ToString("D2") + "-";
							s += srtCardData.srtUserPara.srtMeter1.srtReturnValue.iDay.ToString("D2");
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate	= System.DateTime.Parse(s);
						}
						catch(System.Exception e)
						{
							e.ToString();
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate	= System.DateTime.Parse("1900-01-01 01:00:00");
						}

						clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount				= srtCardData.srtUserPara.srtMeter1.iAmount;

						clsCardEntity.m_clsMeterPara2.m_iReturnFlag							= srtCardData.srtUserPara.srtMeter2.srtReturnValue.iFlag;
						// Meter 2 amounts come back as hundredths, so 1234 becomes 12.34.
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount      	= srtCardData.srtUserPara.srtMeter2.srtReturnValue.iLeaveAmount/100.0;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount     		= srtCardData.srtUserPara.srtMeter2.srtReturnValue.iTotalAmount/100.0;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount     	= srtCardData.srtUserPara.srtMeter2.srtReturnValue.iChargeAmount/100.0;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iSavingNo      		= srtCardData.srtUserPara.srtMeter2.srtReturnValue.iSavingNo;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat      		= srtCardData.srtUserPara.srtMeter2.srtReturnValue.iOverFlat;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric        		= srtCardData.srtUserPara.srtMeter2.srtReturnValue.iElectric;  
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMagneticStatus  		= srtCardData.srtUserPara.srtMeter2.srtReturnValue.iMagicStatus;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iUserFlag        		= srtCardData.srtUserPara.srtMeter2.srtReturnValue.iUserFlag;	
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus       		= srtCardData.srtUserPara.srtMeter2.srtReturnValue.iMotStatus;    
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMagneticCount   		= srtCardData.srtUserPara.srtMeter2.srtReturnValue.iMagicCount;
						
						//初始化冲正日期
						try
						{
							s = "20";
							s += srtCardData.srtUserPara.srtMeter2.srtReturnValue.iYear.ToString("D2") + "-";
							s += srtCardData.srtUserPara.srtMeter2.srtReturnValue.iMonth.ToString("D2") + "-";
							s += srtCardData.srtUserPara.srtMeter2.srtReturnValue.iDay.ToString("D2");
							clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dtBurshDate	= System.DateTime.Parse(s);
						}
						catch(System.Exception e)
						{
							e.ToString();
							clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dtBurshDate	= System.DateTime.Parse("1900-01-01 01:00:00");
						}

						clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount				= srtCardData.srtUserPara.srtMeter2.iAmount/100.0;

						clsCardEntity.m_clsMeterPara3.m_iReturnFlag							= srtCardData.srtUserPara.srtMeter3.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount      	= srtCardData.srtUserPara.srtMeter3.srtReturnValue.iLeaveAmount/100.0;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount     		= srtCardData.srtUserPara.srtMeter3.srtReturnValue.iTotalAmount/100.0;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iSavingNo      		= srtCardData.srtUserPara.srtMeter3.srtReturnValue.iSavingNo;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iOverFlat      		= srtCardData.srtUserPara.srtMeter3.srtReturnValue.iOverFlat;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iElectric        		= srtCardData.srtUserPara.srtMeter3.srtReturnValue.iElectric;  
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMagneticStatus  		= srtCardData.srtUserPara.srtMeter3.srtReturnValue.iMagicStatus;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iUserFlag        		= srtCardData.srtUserPara.srtMeter3.srtReturnValue.iUserFlag;	
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMagneticCount   		= srtCardData.srtUserPara.srtMeter3.srtReturnValue.iMagicCount;
						
						//初始化冲正日期
						try
						{
							s = "20";
							s += srtCardData.srtUserPara.srtMeter3.srtReturnValue.iYear.ToString("D2") + "-";
							s += srtCardData.srtUserPara.srtMeter3.srtReturnValue.iMonth.ToString("D2") + "-";
							s += srtCardData.srtUserPara.srtMeter3.srtReturnValue.iDay.ToString("D2");
							clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dtBurshDate	= System.DateTime.Parse(s);
						}
						catch(System.Exception e)
						{
							e.ToString();
							clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dtBurshDate	= System.DateTime.Parse("1900-01-01 01:00:00");
						}

						// Meter 3's written amount comes back as tenths, so 505 becomes 50.5,
						// while its read-back amounts above use hundredths.
						clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount				= srtCardData.srtUserPara.srtMeter3.iAmount/10.0;

						clsCardEntity.m_clsMeterPara4.m_iReturnFlag							= srtCardData.srtUserPara.srtMeter4.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount      	= srtCardData.srtUserPara.srtMeter4.srtReturnValue.iLeaveAmount/100.0;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount     		= srtCardData.srtUserPara.srtMeter4.srtReturnValue.iTotalAmount/100.0;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount     	= srtCardData.srtUserPara.srtMeter4.srtReturnValue.iChargeAmount/100.0;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iSavingNo      		= srtCardData.srtUserPara.srtMeter4.srtReturnValue.iSavingNo;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iOverFlat      		= srtCardData.srtUserPara.srtMeter4.srtReturnValue.iOverFlat;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iElectric        		= srtCardData.srtUserPara.srtMeter4.srtReturnValue.iElectric;  
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMagneticStatus  		= srtCardData.srtUserPara.srtMeter4.srtReturnValue.iMagicStatus;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iUserFlag        		= srtCardData.srtUserPara.srtMeter4.srtReturnValue.iUserFlag;	
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus       		= srtCardData.srtUserPara.srtMeter4.srtReturnValue.iMotStatus;    
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMagneticCount   		= srtCardData.srtUserPara.srtMeter4.srtReturnValue.iMagicCount;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iStallStatus     		= srtCardData.srtUserPara.srtMeter4.srtReturnValue.iStallStatus;

						//初始化冲正日期
						try
						{
							s = "20";
							s += srtCardData.srtUserPara.srtMeter4.srtReturnValue.iYear.ToString("D2") + "-";
							s += srtCardData.srtUserPara.srtMeter4.srtReturnValue.iMonth.ToString("D2") + "-";
							s += srtCardData.srtUserPara.srtMeter4.srtReturnValue.iDay.ToString("D2");
							clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dtBurshDate	= System.DateTime.Parse(s);
						}
						catch(System.Exception e)
						{
							e.ToString();
							clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dtBurshDate	= System.DateTime.Parse("1900-01-01 01:00:00");
						}

						clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount				= srtCardData.srtUserPara.srtMeter4.iAmount/100.0;
					}
					else if(srtCardData.srtSysPara.iMeterKind == 0)
					{
						// Kind 0 copies the user number, the three dates, the unscaled system
						// values and the clock, and reads no meter slot.
						clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;

						//初始化日期
						try
						{
							s = "20";
							s += srtCardData.srtDatePara.iOpenYear.ToString("D2") + "-";
							s += srtCardData.srtDatePara.iOpenMonth.ToString("D2") + "-";
							s += srtCardData.srtDatePara.iOpenDay.ToString("D2");
							clsCardEntity.m_clsDatePara.m_dtOpenDate	= System.DateTime.Parse(s);
							

							s = "20";
							s += srtCardData.srtDatePara.iBeginYear.ToString("D2") + "-";
							s += srtCardData.srtDatePara.iBeginMonth.ToString("D2") + "-";
							s += srtCardData.srtDatePara.iBeginDay.ToString("D2");
							clsCardEntity.m_clsDatePara.m_dtBeginDate	= System.DateTime.Parse(s);
							

							s = "20";
							s += srtCardData.srtDatePara.iEndYear.ToString("D2") + "-";
							s += srtCardData.srtDatePara.iEndMonth.ToString("D2") + "-";
							s += srtCardData.srtDatePara.iEndDay.ToString("D2");
							clsCardEntity.m_clsDatePara.m_dtEndDate	= System.DateTime.Parse(s);
						}
						catch(System.Exception e)
						{
							e.ToString();
							clsCardEntity.m_clsDatePara.m_dtOpenDate	= System.DateTime.Parse("1900-01-01 01:00:00");
							clsCardEntity.m_clsDatePara.m_dtBeginDate	= System.DateTime.Parse("1900-01-01 01:00:00");
							clsCardEntity.m_clsDatePara.m_dtEndDate		= System.DateTime.Parse("1900-01-01 01:00:00");
						}

						// Kind 0 reads the stored amount in whole units, as its write path sends
						// it unscaled.
						clsCardEntity.m_clsSystemPara.m_dStoredAmount	= srtCardData.srtSysPara.iStoredAmount;
						clsCardEntity.m_clsSystemPara.m_dOverFlat		= srtCardData.srtSysPara.iOverFlat;
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt		= srtCardData.srtSysPara.iWeakPrompt;
						clsCardEntity.m_clsSystemPara.m_dLimitAmount	= srtCardData.srtSysPara.iLimitAmount;
						// The year is copied as the card holds it, the two-digit value, with no
						// century added.
						clsCardEntity.m_clsTimePara.m_iYear				= srtCardData.srtOtherPara.iYear;
						clsCardEntity.m_clsTimePara.m_iMonth			= srtCardData.srtOtherPara.iMonth;
						clsCardEntity.m_clsTimePara.m_iDay				= srtCardData.srtOtherPara.iDay;
						clsCardEntity.m_clsTimePara.m_iHour				= srtCardData.srtOtherPara.iHour;
						clsCardEntity.m_clsTimePara.m_iMinute			= srtCardData.srtOtherPara.iMin;
						clsCardEntity.m_clsTimePara.m_iSecond			= srtCardData.srtOtherPara.iSec;
					}
					else if(srtCardData.srtSysPara.iMeterKind == 1)
					{
						clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;

						// Kinds 1 and 3 reverse the write scaling: the stored amount comes from
						// tenths and the price from hundredths, so 52 becomes 0.52.
						clsCardEntity.m_clsSystemPara.m_dStoredAmount	= srtCardData.srtSysPara.iStoredAmount / 10.0;
						clsCardEntity.m_clsSystemPara.m_dOverFlat		= srtCardData.srtSysPara.iOverFlat;
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt		= srtCardData.srtSysPara.iWeakPrompt;
						clsCardEntity.m_clsSystemPara.m_dLimitAmount	= srtCardData.srtSysPara.iLimitAmount;
						clsCardEntity.m_clsPricePara.m_dPrice1			= srtCardData.srtSysPara.iPrice / 100.0;
						// For kinds 1 to 4, status values come from the shared other-parameter
						// block, not from a meter slot.
						clsCardEntity.m_clsOtherPara.m_iQueryFlag		= srtCardData.srtOtherPara.iQueryFlag;
						clsCardEntity.m_clsOtherPara.m_iChangeFlag		= srtCardData.srtOtherPara.iChangeFlag;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat			= srtCardData.srtOtherPara.iOverFlat;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric			= srtCardData.srtOtherPara.iElectric;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus	= srtCardData.srtOtherPara.iMagicStatus;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag			= srtCardData.srtOtherPara.iUserFlag;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount		= srtCardData.srtOtherPara.iLeaveAmount / 100.0;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo			= srtCardData.srtOtherPara.iSavingNo;
						clsCardEntity.m_clsTimePara.m_iYear				= srtCardData.srtOtherPara.iYear;
						clsCardEntity.m_clsTimePara.m_iMonth			= srtCardData.srtOtherPara.iMonth;
						clsCardEntity.m_clsTimePara.m_iDay				= srtCardData.srtOtherPara.iDay;
						clsCardEntity.m_clsTimePara.m_iHour				= srtCardData.srtOtherPara.iHour;
						clsCardEntity.m_clsTimePara.m_iMinute			= srtCardData.srtOtherPara.iMin;
						clsCardEntity.m_clsTimePara.m_iSecond			= srtCardData.srtOtherPara.iSec;
					}
					else if(srtCardData.srtSysPara.iMeterKind == 2)
					{
						clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;

						// Kind 2 divides amounts and prompts by 100 and the level by 10, and reads
						// no clock fields.
						clsCardEntity.m_clsSystemPara.m_dStoredAmount   = srtCardData.srtSysPara.iStoredAmount / 100.0;
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt		= srtCardData.srtSysPara.iWeakPrompt / 100.0 ;
						clsCardEntity.m_clsSystemPara.m_dStrongPrompt	= srtCardData.srtSysPara.iStrongPrompt / 100.0;
						clsCardEntity.m_clsSystemPara.m_dLimitAmount	= srtCardData.srtSysPara.iLimitAmount/ 100.0;
						clsCardEntity.m_clsSystemPara.m_dEleLevel       = srtCardData.srtSysPara.iLevel/10.0;
						clsCardEntity.m_clsOtherPara.m_iQueryFlag       = srtCardData.srtOtherPara.iQueryFlag;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag      = srtCardData.srtOtherPara.iSetFlag;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag     = srtCardData.srtOtherPara.iUserFlag;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus    = srtCardData.srtOtherPara.iMotStatus;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount = srtCardData.srtOtherPara.iChargeAmount/100.0;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount  = srtCardData.srtOtherPara.iTotalAmount/100.0;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount  = srtCardData.srtOtherPara.iLeaveAmount/100.0;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo     = srtCardData.srtOtherPara.iSavingNo;
					}
					else if(srtCardData.srtSysPara.iMeterKind == 3)
					{
						clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;

						clsCardEntity.m_clsSystemPara.m_dStoredAmount   = srtCardData.srtSysPara.iStoredAmount / 10.0;
						clsCardEntity.m_clsSystemPara.m_dOverFlat		= srtCardData.srtSysPara.iOverFlat;
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt		= srtCardData.srtSysPara.iWeakPrompt;
						clsCardEntity.m_clsSystemPara.m_dLimitAmount	= srtCardData.srtSysPara.iLimitAmount;
						clsCardEntity.m_clsPricePara.m_dPrice1			= srtCardData.srtSysPara.iPrice / 100.0;
						clsCardEntity.m_clsOtherPara.m_iQueryFlag		= srtCardData.srtOtherPara.iQueryFlag;
						clsCardEntity.m_clsOtherPara.m_iChangeFlag		= srtCardData.srtOtherPara.iChangeFlag;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat			= srtCardData.srtOtherPara.iOverFlat;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric			= srtCardData.srtOtherPara.iElectric;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus	= srtCardData.srtOtherPara.iMagicStatus;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag			= srtCardData.srtOtherPara.iUserFlag;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount		= srtCardData.srtOtherPara.iLeaveAmount / 100.0;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo			= srtCardData.srtOtherPara.iSavingNo;
						clsCardEntity.m_clsTimePara.m_iYear				= srtCardData.srtOtherPara.iYear;
						clsCardEntity.m_clsTimePara.m_iMonth			= srtCardData.srtOtherPara.iMonth;
						clsCardEntity.m_clsTimePara.m_iDay				= srtCardData.srtOtherPara.iDay;
						clsCardEntity.m_clsTimePara.m_iHour				= srtCardData.srtOtherPara.iHour;
						clsCardEntity.m_clsTimePara.m_iMinute			= srtCardData.srtOtherPara.iMin;
						clsCardEntity.m_clsTimePara.m_iSecond			= srtCardData.srtOtherPara.iSec;
					}
					else if(srtCardData.srtSysPara.iMeterKind == 4)
					{
						clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;

						// Kind 4 divides the stored amount, weak prompt, limit and money amounts
						// by 100, and also copies the stall and motor status.
						clsCardEntity.m_clsSystemPara.m_dStoredAmount   = srtCardData.srtSysPara.iStoredAmount / 100.0;
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt		= srtCardData.srtSysPara.iWeakPrompt / 100.0 ;
						clsCardEntity.m_clsSystemPara.m_dLimitAmount	= srtCardData.srtSysPara.iLimitAmount/ 100.0;
						clsCardEntity.m_clsOtherPara.m_iQueryFlag		= srtCardData.srtOtherPara.iQueryFlag;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag			= srtCardData.srtOtherPara.iSetFlag;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat			= srtCardData.srtOtherPara.iOverFlat;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric			= srtCardData.srtOtherPara.iElectric;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus	= srtCardData.srtOtherPara.iMagicStatus;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag			= srtCardData.srtOtherPara.iUserFlag;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus    = srtCardData.srtOtherPara.iMotStatus;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iStallStatus  = srtCardData.srtOtherPara.iStallStatus;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount = srtCardData.srtOtherPara.iChargeAmount/100.0;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount  = srtCardData.srtOtherPara.iTotalAmount/100.0;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount  = srtCardData.srtOtherPara.iLeaveAmount/100.0;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo			= srtCardData.srtOtherPara.iSavingNo;
						clsCardEntity.m_clsTimePara.m_iYear				= srtCardData.srtOtherPara.iYear;
						clsCardEntity.m_clsTimePara.m_iMonth			= srtCardData.srtOtherPara.iMonth;
						clsCardEntity.m_clsTimePara.m_iDay				= srtCardData.srtOtherPara.iDay;
						clsCardEntity.m_clsTimePara.m_iHour				= srtCardData.srtOtherPara.iHour;
						clsCardEntity.m_clsTimePara.m_iMinute			= srtCardData.srtOtherPara.iMin;
						clsCardEntity.m_clsTimePara.m_iSecond			= srtCardData.srtOtherPara.iSec;
					}
				
					// True whenever ReadCard returned 0, even when no branch matched the card kind
					// or meter kind and nothing was copied.
					b = true;
				}
				else
				{
					b = false;
				}
			}
			catch
			{
				// An exception outside the inner date blocks, such as a bad SerialPort value,
				// gives false; entity fields assigned before it keep their new values, since the
				// entity is passed by reference.
				b = false;
			}
		
			return b;
		}

		public static Card21 Create()
		{
			// The DefaultReader entry of the CustomerInfo section in the resource INI file in the
			// application directory is trimmed and passed along with the ReaderKind registry
			// lookup.
			Brametia.Files.IniFile	cs	= new Brametia.Files.IniFile(Brametia.Files.FileOperate.GetApplicationDir()+Bus.Public.FileOper.ResFileName);

			// A reader kind of 5 builds MhCard21 and any other number builds DkCard21; text that
			// is not an integer throws FormatException out of Create, because nothing here catches
			// it.
			int readerKind = int.Parse(Brametia.Files.RegEdit.ReadLocalMachine(Bus.Public.FileOper.RegKeyName,"ReaderKind",cs.ReadFile("CustomerInfo","DefaultReader","0").Trim()));
			if(readerKind == 5)
  				return new MhCard21();
			else
  				return new DkCard21();
		}

		/// <summary>
		/// Protected, so instances come only from subclasses, such as those Create returns.
		/// </summary>
		protected Card21() 
		{
		}
	}
}
