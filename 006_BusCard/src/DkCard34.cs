/*
 * Converts a CardEntity to and from the layout used by the native DkCard34.dll and calls that
 * library's WriteCard and ReadCard directly through P/Invoke. A user card carries a user number
 * and eight meter slots. A write fills only the slot named by m_iOperateBlock and leaves the other
 * seven zero, while a read copies all eight slots back into m_clsMeterPara1 through
 * m_clsMeterPara8. A special card carries system parameters, an encoded level value, query
 * readings and a timeout time. Both public methods take the serial port from the registry, treat a
 * native return of 0 as success, and turn any exception into false.
 */
using System;
using Bus.Public;
using Bus.Entity;
using Brametia.Communications;
using Brametia.Files;


namespace Bus.Card
{
	/// <summary>
	/// Dk3.4卡,目前只适用于液晶表收费
	/// </summary>
	public class DkCard34 : Card_Base
	{
		//卡数据结构
		protected struct CardDataStruct
		{
			/// <summary>
			/// These structs are marshalled to the DLL, and C# structs default to sequential
			/// layout, so field order and int width must stay as the library expects; inserting or
			/// reordering a field shifts every later one.
			/// </summary>
			public int iPort;        //串口号
			public int iEncrypFlag;  //加密标志
			public int iCardKind;         //卡片类型	
			/// <summary>
			/// On write it equals m_iOperateBlock and names the meter slot being filled; on read it
			/// is copied back only for special cards.
			/// </summary>
			public int iBlock;        //块号
		
			public SysParaStruct srtSysPara;      //专用卡参数
			public UserParaStruct srtUserPara;    //用户参数
			public OtherParaStruct srtOtherPara;  //其他参数
		}

		//专用卡参数结构
		protected struct SysParaStruct
		{
			public int iSysCode;		//系统密码
			public int iMeterKind;		//水表类型
			public int iLimitAmount;		//透支金额
			public int iStoredAmount;	//储金金额
			public int iWeakPrompt;		//弱检金额
			public int iStrongPrompt;	//强检金额
			/// <summary>
			/// Meter count; it is also a divisor in the iEleLevel formula in WriteCardData.
			/// </summary>
			public int iEleNum;          //电表数量
            /// <summary>
            /// Holds the 0–255 result of the formula in WriteCardData, not the level entered on the
            /// entity.
            /// </summary>
            public int iEleLevel; //校正值
		}
	
		//用户卡数据结构
		protected struct UserParaStruct
		{
			public int iUserNo;		//用户号		
			/// <summary>
			/// Slots one to eight map to m_clsMeterPara1 to m_clsMeterPara8 in that order.
			/// </summary>
			public MeterParaStruct srtFirstMeter;		
			public MeterParaStruct srtSecondMeter;		
			public MeterParaStruct srtThirdMeter;
			public MeterParaStruct srtFourthMeter;
			public MeterParaStruct srtFifthMeter;
			public MeterParaStruct srtSixthMeter;
			public MeterParaStruct srtSeventhMeter;
			public MeterParaStruct srtEighthMeter;
		}

		//表参数结构
		protected struct MeterParaStruct
		{
			/// <summary>
			/// Whole units: the entity's double is rounded on write and converted back unscaled on
			/// read.
			/// </summary>
			public int iAmount;         //购电量	
			public int iSavingNo;	    //购电序列号		
			public ReturnValueStruct srtReturnValue;//相应的回传值
		}

		//其他参数结构
		protected struct OtherParaStruct
		{
            /// <summary>
            /// WriteCardData sets only the timeout fields of this struct, so these query fields go
            /// out as zero and are meaningful only after ReadCard.
            /// </summary>
            public int iMotStatus;      //电机状态
            public int iSetFlag;        //设置标志
            public int iUserFlag;       //合表标志
            public int iSavingNo;       //购电序列号     
            public int iTotalAmount;    //总购电量 
            public int iLeaveAmount;    //剩余电量 
            public int iChargeAmount;   //基表读数
            public int iOverFlatAmount; //过零累计量 
            public int iQueryFlag;      //是否查询
            /// <summary>
            /// Not copied into the entity by ReadCardData.
            /// </summary>
            public int iMeterCode;      //电表附加码
			public int iYear;			//超时年
			public int iMonth;			//超时月
			public int iDay;			//超时日
			public int iHour;			//超时时
			public int iMin;			//超时分
			public int iSec;			//超时秒
		}

		//相应回传值结构
		protected struct ReturnValueStruct
		{
			public int iMotStatus;      //电机状态
            /// <summary>
            /// Not copied into the entity for any meter slot.
            /// </summary>
            public int iSetFlag;        //设置标志
            public int iUserFlag;       //合表标志
            public int iTotalAmount;    //总购电量 
            public int iLeaveAmount;    //剩余电量 
            public int iChargeAmount;   //基表读数
            public int iOverFlatAmount; //过零累计量 
            public int iFlag;           //标志
		}
	
		//写卡
		[System.Runtime.InteropServices.DllImport("DkCard34.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		static extern int WriteCard(CardDataStruct srtCardData);
		//读卡
		[System.Runtime.InteropServices.DllImport("DkCard34.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		static extern int ReadCard(ref CardDataStruct srtCardData);

		//写卡接口
		public override bool WriteCardData(CardEntity clsCardEntity)
		{
			// Starts all zero, so every field not assigned below reaches the DLL as 0, including
			// the seven unused meter slots.
			CardDataStruct stCardData = new CardDataStruct();

			try
			{																				
				//卡片种类
				stCardData.iCardKind = clsCardEntity.m_iCardKind;
				//写卡块号
				stCardData.iBlock = clsCardEntity.m_iOperateBlock;
				//参数
				stCardData.iPort = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
				// Copied as a plain int, with no hex reinterpretation of its digits.
				stCardData.srtSysPara.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
				// Convert.ToInt32 rounds to the nearest integer, and halves go to the even
				// neighbour: 2.5 becomes 2 and 3.5 becomes 4. A value outside the int range throws
				// and ends up as false.
				stCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
				stCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
				stCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
				stCardData.srtSysPara.iStrongPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt);
                // The cast truncates before % 256, which keeps the result within 0–255 for a
                // positive quotient. Example: 2 meters and level 5 give 166666720 / 2 / 5 / 220 +
                // 1 = 75758.6, truncated to 75758, and 75758 % 256 = 238. The division is in
                // double arithmetic, so a zero count or level raises no DivideByZeroException.
                stCardData.srtSysPara.iEleLevel = (int)(1.6666672e+08 / clsCardEntity.m_clsSystemPara.m_iMeterNum / clsCardEntity.m_clsSystemPara.m_dEleLevel / 220.0 + 1.0) % 256;
				stCardData.srtSysPara.iEleNum = clsCardEntity.m_clsSystemPara.m_iMeterNum;	
				// Sent to the card but not read back by ReadCardData.
				stCardData.srtSysPara.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;		
                // Two-digit year, as in Card30; ReadCardData copies it back unchanged.
                stCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
                stCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                stCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                stCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                stCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                stCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;                
				// Passed through without the bit 31 marker that Card30 adds.
				stCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
				// Exactly one slot gets data, chosen by block number 1–8. Any other number fills
				// no slot but still calls WriteCard with the system and time fields.
				if(clsCardEntity.m_iOperateBlock == 1)
				{
                    // Amounts are rounded to whole units with no scaling, unlike Card30's
                    // hundredths.
                    stCardData.srtUserPara.srtFirstMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);
                    stCardData.srtUserPara.srtFirstMeter.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;                    
				}
				else if(clsCardEntity.m_iOperateBlock == 2)
				{
                    // Each later block repeats the same two assignments from its own entity
                    // object, m_clsMeterParaN for block N.
                    stCardData.srtUserPara.srtSecondMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount);
                    stCardData.srtUserPara.srtSecondMeter.iSavingNo = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo;                   
				}
				else if(clsCardEntity.m_iOperateBlock == 3)
				{
                    stCardData.srtUserPara.srtThirdMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount);
                    stCardData.srtUserPara.srtThirdMeter.iSavingNo = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo;
				}
				else if(clsCardEntity.m_iOperateBlock == 4)
				{
                    stCardData.srtUserPara.srtFourthMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount);
                    stCardData.srtUserPara.srtFourthMeter.iSavingNo = clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_iSavingNo;
				}
				else if(clsCardEntity.m_iOperateBlock == 5)
				{
                    stCardData.srtUserPara.srtFifthMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount);
                    stCardData.srtUserPara.srtFifthMeter.iSavingNo = clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_iSavingNo;
				}
				else if(clsCardEntity.m_iOperateBlock == 6)
				{
                    stCardData.srtUserPara.srtSixthMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount);
                    stCardData.srtUserPara.srtSixthMeter.iSavingNo = clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_iSavingNo;
				}
				else if(clsCardEntity.m_iOperateBlock == 7)
				{
                    stCardData.srtUserPara.srtSeventhMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount);
                    stCardData.srtUserPara.srtSeventhMeter.iSavingNo = clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_iSavingNo;
				}
				else if(clsCardEntity.m_iOperateBlock == 8)
				{
                    // Block 8 is the last slot; UserParaStruct has no room for more meters.
                    stCardData.srtUserPara.srtEighthMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount);
                    stCardData.srtUserPara.srtEighthMeter.iSavingNo = clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_iSavingNo;          
				}

				//写卡
				if(WriteCard(stCardData) == 0)
					return true;
				else
					return false;

			}
			catch
			{
				// Parse failures of the registry port, conversion overflows and exceptions from
				// the native call all end here and are reported as false.
				return false;
			}
		}

		//读卡接口
        public override bool ReadCardData(ref CardEntity clsCardEntity)
		{
			// Zeroed before the call; the ref parameter lets ReadCard fill it in place, and this
			// code supplies only iPort.
			CardDataStruct stCardData = new CardDataStruct();

			try
			{	
				stCardData.iPort = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
				//读卡
				if(ReadCard(ref stCardData)  == 0)
				{
					// Card kind is stored for every card; 1 selects the user branch and any other
					// value the special branch.
					clsCardEntity.m_iCardKind = stCardData.iCardKind;
					//用户卡
					if(stCardData.iCardKind == 1)
					{
						//表号
						clsCardEntity.m_iMeterNo = (int)stCardData.srtUserPara.iUserNo;		                
						//表 1 
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = stCardData.srtUserPara.srtFirstMeter.srtReturnValue.iFlag;
                        // Returned readings are copied as whole numbers with no scaling, unlike
                        // Card30's tenths.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = stCardData.srtUserPara.srtFirstMeter.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = stCardData.srtUserPara.srtFirstMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = stCardData.srtUserPara.srtFirstMeter.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount = stCardData.srtUserPara.srtFirstMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = stCardData.srtUserPara.srtFirstMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag = stCardData.srtUserPara.srtFirstMeter.srtReturnValue.iUserFlag;
                        // Dividing by 1.0 only converts the int to double; the amount keeps the
                        // unit it was written in.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = stCardData.srtUserPara.srtFirstMeter.iAmount / 1.0;	
						//表 2
                        clsCardEntity.m_clsMeterPara2.m_iReturnFlag = stCardData.srtUserPara.srtSecondMeter.srtReturnValue.iFlag;
                        // All eight slots are copied on every read, whichever block was last
                        // written, so each meter object in the entity is overwritten.
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount = stCardData.srtUserPara.srtSecondMeter.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount = stCardData.srtUserPara.srtSecondMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount = stCardData.srtUserPara.srtSecondMeter.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount = stCardData.srtUserPara.srtSecondMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus = stCardData.srtUserPara.srtSecondMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iUserFlag = stCardData.srtUserPara.srtSecondMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = stCardData.srtUserPara.srtSecondMeter.iAmount / 1.0;
						//表 3
                        clsCardEntity.m_clsMeterPara3.m_iReturnFlag = stCardData.srtUserPara.srtThirdMeter.srtReturnValue.iFlag;
                        // Slot three fills m_clsMeterPara3 with the same field set as slot one.
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount = stCardData.srtUserPara.srtThirdMeter.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount = stCardData.srtUserPara.srtThirdMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount = stCardData.srtUserPara.srtThirdMeter.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount = stCardData.srtUserPara.srtThirdMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus = stCardData.srtUserPara.srtThirdMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iUserFlag = stCardData.srtUserPara.srtThirdMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = stCardData.srtUserPara.srtThirdMeter.iAmount / 1.0;
						//表 4
                        clsCardEntity.m_clsMeterPara4.m_iReturnFlag = stCardData.srtUserPara.srtFourthMeter.srtReturnValue.iFlag;
                        // Slot four follows the same mapping into m_clsMeterPara4.
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dChargeAmount = stCardData.srtUserPara.srtFourthMeter.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dLeaveAmount = stCardData.srtUserPara.srtFourthMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dTotalAmount = stCardData.srtUserPara.srtFourthMeter.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_dOverflatAmount = stCardData.srtUserPara.srtFourthMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iMotStatus = stCardData.srtUserPara.srtFourthMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara4.m_clsReadPara.m_iUserFlag = stCardData.srtUserPara.srtFourthMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara4.m_clsWritePara.m_dAmount = stCardData.srtUserPara.srtFourthMeter.iAmount / 1.0;
						//表 5 
                        clsCardEntity.m_clsMeterPara5.m_iReturnFlag = stCardData.srtUserPara.srtFifthMeter.srtReturnValue.iFlag;
                        // Slot five goes into m_clsMeterPara5 with the same fields and no scaling.
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dChargeAmount = stCardData.srtUserPara.srtFifthMeter.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dLeaveAmount = stCardData.srtUserPara.srtFifthMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dTotalAmount = stCardData.srtUserPara.srtFifthMeter.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_dOverflatAmount = stCardData.srtUserPara.srtFifthMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_iMotStatus = stCardData.srtUserPara.srtFifthMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara5.m_clsReadPara.m_iUserFlag = stCardData.srtUserPara.srtFifthMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara5.m_clsWritePara.m_dAmount = stCardData.srtUserPara.srtFifthMeter.iAmount / 1.0;	
						//表 6
                        clsCardEntity.m_clsMeterPara6.m_iReturnFlag = stCardData.srtUserPara.srtSixthMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dChargeAmount = stCardData.srtUserPara.srtSixthMeter.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dLeaveAmount = stCardData.srtUserPara.srtSixthMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dTotalAmount = stCardData.srtUserPara.srtSixthMeter.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_dOverflatAmount = stCardData.srtUserPara.srtSixthMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_iMotStatus = stCardData.srtUserPara.srtSixthMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara6.m_clsReadPara.m_iUserFlag = stCardData.srtUserPara.srtSixthMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara6.m_clsWritePara.m_dAmount = stCardData.srtUserPara.srtSixthMeter.iAmount / 1.0;
						//表 7
                        clsCardEntity.m_clsMeterPara7.m_iReturnFlag = stCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dChargeAmount = stCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dLeaveAmount = stCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dTotalAmount = stCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_dOverflatAmount = stCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_iMotStatus = stCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara7.m_clsReadPara.m_iUserFlag = stCardData.srtUserPara.srtSeventhMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara7.m_clsWritePara.m_dAmount = stCardData.srtUserPara.srtSeventhMeter.iAmount / 1.0;
						//表 8
                        clsCardEntity.m_clsMeterPara8.m_iReturnFlag = stCardData.srtUserPara.srtEighthMeter.srtReturnValue.iFlag;
                        // Slot eight is the last; any reading that ReadCard leaves untouched stays
                        // 0 from the fresh struct.
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dChargeAmount = stCardData.srtUserPara.srtEighthMeter.srtReturnValue.iChargeAmount;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dLeaveAmount = stCardData.srtUserPara.srtEighthMeter.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dTotalAmount = stCardData.srtUserPara.srtEighthMeter.srtReturnValue.iTotalAmount;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_dOverflatAmount = stCardData.srtUserPara.srtEighthMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_iMotStatus = stCardData.srtUserPara.srtEighthMeter.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara8.m_clsReadPara.m_iUserFlag = stCardData.srtUserPara.srtEighthMeter.srtReturnValue.iUserFlag;
                        clsCardEntity.m_clsMeterPara8.m_clsWritePara.m_dAmount = stCardData.srtUserPara.srtEighthMeter.iAmount / 1.0;			
					}
					//专用卡
					else
					{
						//表号
						clsCardEntity.m_iMeterNo = stCardData.srtUserPara.iUserNo;		
						//专用卡参数
						clsCardEntity.m_clsSystemPara.m_iSysCode = stCardData.srtSysPara.iSysCode;	 
						// Special-card amounts become doubles with no scaling, in the same units
						// WriteCardData sent after rounding.
						clsCardEntity.m_clsSystemPara.m_dStoredAmount = stCardData.srtSysPara.iStoredAmount;	
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt = stCardData.srtSysPara.iWeakPrompt;
						clsCardEntity.m_clsSystemPara.m_dStrongPrompt = stCardData.srtSysPara.iStrongPrompt;
						clsCardEntity.m_clsSystemPara.m_dLimitAmount = stCardData.srtSysPara.iLimitAmount;	
						// The block number reported by the card replaces the entity's
						// m_iOperateBlock, which a following WriteCardData would then use to pick
						// the meter slot.
						clsCardEntity.m_iOperateBlock = stCardData.iBlock;
						clsCardEntity.m_clsSystemPara.m_iMeterNum = stCardData.srtSysPara.iEleNum;
                        // Receives the encoded 0–255 value from the card, not the level that
                        // WriteCardData took as input; writing it back would run it through the
                        // formula again.
                        clsCardEntity.m_clsSystemPara.m_dEleLevel = stCardData.srtSysPara.iEleLevel;
						//查询值
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount = stCardData.srtOtherPara.iTotalAmount;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount = stCardData.srtOtherPara.iLeaveAmount;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount = stCardData.srtOtherPara.iChargeAmount;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount = stCardData.srtOtherPara.iOverFlatAmount;
                        // This sequence number comes from srtOtherPara and is separate from the
                        // per-slot sequence numbers of a user card.
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo = stCardData.srtOtherPara.iSavingNo;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus = stCardData.srtOtherPara.iMotStatus;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag = stCardData.srtOtherPara.iSetFlag;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag = stCardData.srtOtherPara.iUserFlag;
                        clsCardEntity.m_clsOtherPara.m_iQueryFlag = stCardData.srtOtherPara.iQueryFlag;
						// The year is the two-digit value stored on the card; no century is added
						// back.
						clsCardEntity.m_clsTimePara.m_iYear = stCardData.srtOtherPara.iYear;
						clsCardEntity.m_clsTimePara.m_iMonth = stCardData.srtOtherPara.iMonth;
						clsCardEntity.m_clsTimePara.m_iDay = stCardData.srtOtherPara.iDay;
						clsCardEntity.m_clsTimePara.m_iHour = stCardData.srtOtherPara.iHour;
						clsCardEntity.m_clsTimePara.m_iMinute = stCardData.srtOtherPara.iMin;
						clsCardEntity.m_clsTimePara.m_iSecond = stCardData.srtOtherPara.iSec;
					}

					// Reached for both card kinds once ReadCard returns 0.
					return true;
				}
				else
				{
					// A nonzero native result returns false before any entity field is changed.
					return false;
				}
			}
			catch
			{
				return false;
			}

		}
	}	
}
