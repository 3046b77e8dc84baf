/*
 * Converts between the program's CardEntity and a flat CardDataStruct, and leaves it to a subclass
 * to exchange that struct with a card reader. WriteCardData scales and encodes the entity's values
 * into a fresh struct, takes the serial port from the registry, and calls the subclass's
 * WriteCard. ReadCardData sets only the port, calls ReadCard, and on a return of 0 decodes the
 * struct back into the entity. It uses the user-card fields or the special-card fields depending
 * on iCardKind. Both return false on a nonzero result or on any exception. Create picks the
 * concrete reader class from an INI default that a registry value can override.
 */
using System;
using Bus.Public;
using Bus.Entity;
using Brametia.Communications;
using Brametia.Files;


namespace Bus.Card
{
	/// <summary>
    /// Card30 的摘要说明。
	/// 该类作为读写卡器的抽象类，实现了ReadCardData()和WriteCardData()方法。
	/// 子类需要实现WriteCard()和ReadCard()方法。
    /// 写具体某个读写器类时，需要从本类派生新的类
	/// </summary>
	public abstract class Card30 : Card_Base
	{
		/// <summary>
		/// 卡数据结构
		/// </summary>
		protected struct CardDataStruct
		{
			/// <summary>
			/// Read from the registry SerialPort value before every read and write, defaulting to
			/// 0; a non-numeric value makes Int32.Parse throw and the call return false.
			/// </summary>
			public int iPort;			//串口号
			/// <summary>
			/// Holds the password's decimal digits reread as hex (see WriteCardData); ReadCardData
			/// reverses this with ToString("X8").
			/// </summary>
			public int iSysPsw;		    //系统密码
			public int iCardKind;		//卡类型
			public SysParaStruct srtSysPara;//专用卡参数
			public UserParaStruct srtUserPara;//用户卡参数
			public PriceParaStruct srtPricePara;//价格参数
			public OtherParaStruct srtOtherPara;//时间。演示量等参数			
		}

		//专用卡参数结构
		protected struct SysParaStruct
		{			
			public int iOverFlat;		//过零标志
		}

		//用户卡参数结构
		protected struct UserParaStruct
		{
			/// <summary>
			/// Carries the meter number's digits as hex with bit 31 forced on during a write; the
			/// read masks that bit off again.
			/// </summary>
			public int iUserNo;		    //用户号		
			public int iMoney;			//总购水量
            public int iSavingNo;       //购水序列号
            public int iTotalSavingNo;  //累计购水序列号
			//回传值
			public ReturnParaStruct srtReturnValue;
		}

		//其他参数结构
		protected struct OtherParaStruct
		{		
			public int iYear;			//超时年
			public int iMonth;			//超时月
			public int iDay;			//超时日
			public int iHour;			//超时时
			public int iMin;			//超时分
			public int iSec;			//超时秒
			//演示量
			public int iTotalAmount;
			public int iDemoAmount;
		}

		//价格参数
		protected struct PriceParaStruct
		{
			public int iTon;           //档量
			/// <summary>
			/// In thousandths: 2.5 on the entity becomes 2500 on write, and 2500 / 1000.0 gives 2.5
			/// again on read.
			/// </summary>
			public int iPrice1;		   //一档价
			public int iPrice2;		   //二档价	
		}
	
		//读回来的参数
		protected struct ReturnParaStruct
		{
			public int iMotStatus;		//电机状态
			public int iOverFlat;		//过零累计量		
			public int iElectric;		//表残留脉冲
			public int iErrorFlag;		//电机异常标志
            public int iErrorCode;      //电机异常码
			public int iTotalAmount;	//总购水量
			public int iFlag;			//标志
		}

		//写卡
        protected abstract int WriteCard(CardDataStruct srtCardData);
		//读卡
        protected abstract int ReadCard(ref CardDataStruct srtCardData);

		//写卡
		public override bool WriteCardData(CardEntity clsCardEntity)
		{
			CardDataStruct stCardData = new CardDataStruct();

			try
			{																				
				//得到卡片种类
				stCardData.iCardKind = clsCardEntity.m_iCardKind;
				// Reinterprets the stored number's decimal text as hex, so 1234 becomes 0x1234,
				// which is 4660. A negative value carries a minus sign that AllowHexSpecifier
				// rejects, so the catch returns false.
				stCardData.iSysPsw = Int32.Parse(clsCardEntity.m_clsSystemPara.m_iSysPsw.ToString(),System.Globalization.NumberStyles.AllowHexSpecifier);
				//专用卡参数	
				stCardData.iPort = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
				stCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);
			
				// Only the last two digits of the year are sent; the read side copies them back
				// without restoring the century.
				stCardData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear % 100;
				stCardData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
				stCardData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
				stCardData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
				stCardData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
				stCardData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;				
				stCardData.srtOtherPara.iDemoAmount = clsCardEntity.m_clsOtherPara.m_iQueryCount;
				//用户卡参数
                stCardData.srtUserPara.iUserNo = Int32.MinValue | (int)UInt32.Parse(clsCardEntity.m_iMeterNo.ToString(),System.Globalization.NumberStyles.AllowHexSpecifier);

                // Stored in hundredths: 12.34 becomes 1234, and ReadCardData divides by 100.0 to
                // undo it.
                stCardData.srtUserPara.iMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney * 100);
                stCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
                stCardData.srtUserPara.iTotalSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iTotalSavingNo;  

				stCardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1 * 1000);
				stCardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2 * 1000);
				stCardData.srtPricePara.iTon = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1);

				//写卡
				if(WriteCard(stCardData) == 0)
					return true;
				else
					return false;

			}
			catch
			{
				return false;
			}
		}

		//读卡
        public override bool ReadCardData(ref CardEntity clsCardEntity)
		{
			// A fresh struct is all zeros; only iPort is set before ReadCard, which must fill the
			// rest through the ref parameter.
			CardDataStruct stCardData = new CardDataStruct();
			try
			{												
				stCardData.iPort = Int32.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));

				if(ReadCard(ref stCardData) == 0)
				{
					clsCardEntity.m_iCardKind = stCardData.iCardKind;

					//用户卡
					if(stCardData.iCardKind == 1)
					{					
						// Clears the bit 31 set on write and turns the hex digits back into the
						// decimal meter number: 0x92345678 gives 0x12345678, then "12345678", then
						// 12345678. Hex letters in the masked value make int.Parse throw, so the
						// read returns false.
						clsCardEntity.m_iMeterNo = int.Parse((stCardData.srtUserPara.iUserNo & 0x7FFFFFFF).ToString("X8"));
						clsCardEntity.m_clsMeterPara1.m_iReturnFlag = stCardData.srtUserPara.srtReturnValue.iFlag;
                        // Read back in tenths: 1234 becomes 123.4.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = stCardData.srtUserPara.srtReturnValue.iTotalAmount / 10.0;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = stCardData.srtUserPara.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = stCardData.srtUserPara.srtReturnValue.iOverFlat;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = stCardData.srtUserPara.srtReturnValue.iElectric;
                        // m_iOtherFlag is 0 only when the error code equals 1; every other code,
                        // including 0, gives 1.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag = stCardData.srtUserPara.srtReturnValue.iErrorCode == 1 ? 0 : 1;  
						clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = stCardData.srtUserPara.iMoney / 100.0;
					}
					//专用卡
					else
					{		
						//系统密码
	    				try
						{
                            // Inverse of the hex step in WriteCardData: 0x1234 prints as
                            // "00001234" and parses as 1234. Hex digits A–F make Int32.Parse
                            // throw, and the catch then zeroes both the password and the system
                            // code.
                            clsCardEntity.m_clsSystemPara.m_iSysPsw = Int32.Parse(stCardData.iSysPsw.ToString("X8"));
						}
						catch
						{
							clsCardEntity.m_clsSystemPara.m_iSysPsw = 0;
							clsCardEntity.m_clsSystemPara.m_iSysCode = 0;
						}
						
						//专用卡参数
						clsCardEntity.m_clsSystemPara.m_dOverFlat = stCardData.srtSysPara.iOverFlat;
						// Fixed at 10 for every special card read; the card struct carries no such
						// field.
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt = 10;
			
						//时间参数
						clsCardEntity.m_clsTimePara.m_iYear = stCardData.srtOtherPara.iYear;
						clsCardEntity.m_clsTimePara.m_iMonth = stCardData.srtOtherPara.iMonth;
						clsCardEntity.m_clsTimePara.m_iDay = stCardData.srtOtherPara.iDay;
						clsCardEntity.m_clsTimePara.m_iHour = stCardData.srtOtherPara.iHour;
						clsCardEntity.m_clsTimePara.m_iMinute = stCardData.srtOtherPara.iMin;
						clsCardEntity.m_clsTimePara.m_iSecond = stCardData.srtOtherPara.iSec;

						//演示量
						clsCardEntity.m_clsOtherPara.m_iQueryCount = stCardData.srtOtherPara.iDemoAmount;					
				
						//价格参数
						clsCardEntity.m_clsPricePara.m_dTon1 = stCardData.srtPricePara.iTon;
						clsCardEntity.m_clsPricePara.m_dPrice1 = stCardData.srtPricePara.iPrice1 / 1000.0;
						clsCardEntity.m_clsPricePara.m_dPrice2 = stCardData.srtPricePara.iPrice2 / 1000.0;
					}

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
		/// 创建读写器对象.
		/// 根据"水控器常用参数设置"保存的值判断使用那个值.
		/// 目前支持"清泉"读卡器和"T5557"读卡器.
		/// </summary>
		public static Card30 Create()
		{
            IniFile clsIni = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);

            int iKind = 0;
			string sKind = clsIni.ReadFile("CustomerInfo", "DefaultReader", "0").Trim();
			
            // The registry ReaderKind value wins, and the INI DefaultReader value is only its
            // fallback. There is no catch here, so a non-numeric value throws to the caller.
            iKind = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", sKind));
           	 			
            switch (iKind)
            {
                // Kind 8 selects QsCard30; every other kind, including the default 0, selects
                // T5557Card30.
                case 8:
                    return new QsCard30();
                default:
                    return new T5557Card30();
            }
		}
        
	}
}
