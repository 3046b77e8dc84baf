/*
 * Translates a card entity into the fixed-layout CARDDATASTRUCT that a native card library writes
 * to a CPU card, and translates a read structure back into the entity. WriteCardData scales
 * decimal amounts to integers, sets the card kind and fills the data that belongs to it, then
 * hands the structure to the abstract WriteCard. ReadCardData calls ReadCard and copies results
 * back only for user cards. Create reads the configured reader kind and returns DkCard22 or
 * MhCard22, each of which forwards both calls to its own DLL. Both paths take the serial port
 * number from the SerialPort registry value on every call.
 */
using System;
using System.Runtime.InteropServices;
using Brametia.Files;
using Bus.Entity;
using Brametia.Communications;
using Bus.Public;

namespace Bus.Card
{
	/// <summary>
	/// CPU卡读取操作类
	/// </summary>
    public abstract class Card22:Card_Base
	{

         

        /// <summary>
        /// Date and time held as separate integers; the year fields that WriteCardData fills carry
        /// only the last two digits of the year.
        /// </summary>
        public struct DATEPARASTRUCT            //日期时间结构体
        {
	        public	int iYear;
	        public	int iMonth;
	        public	int iDay;
	        public	int iHour;
	        public	int iMin;
	        public	int iSec;
        }  

        /// <summary>
        /// System-wide settings; WriteCardData fills the amount points, iFootDay, and srtTimeDate
        /// (only for a system card), and ReadCardData copies none of them back.
        /// </summary>
        public  struct SYSPARASTRUCT//系统参数结构体
        {
	        public	int iStoredAmount;//保存金额点
	        public	int iLimitAmount;//囤购金额点
	        public	int iWeakPrompt;//提示金额点
	        public	int iOverFlat;//门限
	        public	int iFootDay;//购气最大间隔天数
	        public	int iMeterState;//表内所存的最后一条命令的表状态0x00-屏蔽 0x01-部分放开 0x30-全部放开
	        public	int iAreaID;//小区代码1-4字节
	        public	DATEPARASTRUCT srtTimeDate;//系统日期时间
        }


        /// <summary>
        /// Values the meter reports back through a user card; ReadCardData copies only
        /// iTotalUserTon, iStallStatus, iMagneticCount, iMotFlag and iFlag into the entity.
        /// </summary>
        public  struct RETURNVALUESTRUCT//返回值结构体
        {
	        public	DATEPARASTRUCT srtReturnDate;//返回值命令的日期时间
	        public	int iTotalUserTon;//表内总用气量4字节
	        public	DATEPARASTRUCT srtPressureDate;//低压日期时间
	        public	int iFlag;//返回类型标志
	        public	DATEPARASTRUCT srtFlagDate;//返回类型标志写入的日期时间
	        public	int iStallStatus;//0=不流动 1=流动
	        public	DATEPARASTRUCT srtMagneticTime;//最近一次饱和磁场出现的日期时间
	        public	int iMotFlag;//表状态标志 0x00-屏蔽 0x01-部分放开 0xFF-全部放开
	        public	int iMagneticCount;//磁场计数
	        public	int iUserAmount1;//用户开户前第一次到期金额
	        public	int iUserAmount2;//用户开户前第二次到期金额
	        public	int iUserAmount3;//用户开户前第三次到期金额
	        public	int iUserAmount4;//用户开户前第四次到期金额
	        public	int iUserAmount5;//用户开户前第五次到期金额
	        public	int iUserAmount6;//用户开户前第六次到期金额
	        public	int iUserAmount7;//用户开户前第七次到期金额
	        public	int iUserAmount8;//用户开户前第八次到期金额
	        public	int iUserAmount9;//用户开户前第九次到期金额
	        public	int iUserAmount10;//用户开户前第十次到期金额
	        public	int iUserAmount11;//用户开户前第十一次到期金额
	        public	int iUserAmount12;//用户开户前第十二次到期金额
	        public	int iOddMoney;//余额比较大时显示的零头金额
	        public	int ioverdraftAmount;//表内实际透支金额
	        public	int iUserAmount;//表内剩余气量
	        public	int iUserPrice;//表内阶梯价格
	        public	int iMeterStatus;//判断表是否已经使用卡1使用过0未使用过

        }

        /// <summary>
        /// User block of the card; iNewFlag uses 0 for an account-opening record and 1 for a normal
        /// user, the reverse of Card23's mapping.
        /// </summary>
        public  struct USERPARASTRUCT//用户参数结构体
        {
	        public	DATEPARASTRUCT srtNewDate;//用户开户日期
	        public	int iMeterMode;//表类型 1-射频表  2-标准报文表 
	        public	int iUserNo;//用户编号
	        public	int iNewFlag;//是否开户 0-开户 1-正常用户
	        public	int iNowMoney;//当前金额4字节
	        public	int iAllMoney;//到期金额包括补加气的气量
	        public	int iSavingNo;//充值编号
	        public	int iFlag;//欠费标志
	        public	int iUserCount;//开户次数
            public RETURNVALUESTRUCT srtReturnValue;//返回值结构体

        } 


        /// <summary>
        /// Five tier volumes and six price points; WriteCardData scales volumes by 10 and prices by
        /// 100, and ReadCardData does not read them back.
        /// </summary>
        public  struct PRICEPARASTRUCT//价格参数结构体
        {
	        public int iTon1;//阶梯1气量
	        public	int iTon2;//阶梯2气量
	        public	int iTon3;//阶梯3气量
	        public	int iTon4;//阶梯4气量
	        public	int iTon5;//阶梯5气量
	        public	int iPrice1;//价格点1
	        public	int iPrice2;//价格点2
	        public	int iPrice3;//价格点3
	        public	int iPrice4;//价格点4
	        public	int iPrice5;//价格点5
	        public	int iPrice6;//价格点6
        }  


		/// <summary>
		/// 卡数据结构体
		/// </summary>
        public struct CARDDATASTRUCT
		{
			/// <summary>
			/// This structure and its nested structs are passed to the native ReadCard and
			/// WriteCard, so field order and int types define the layout the DLL sees; reordering
			/// or retyping a field changes what the library reads.
			/// </summary>
			public int     iSerialPort;     //串口号				        
			public int     iSysPsw;         //系统密钥
			public int	   iCardKind;		//卡类型
			public SYSPARASTRUCT    srtSysPara; //系统参数
			public USERPARASTRUCT   srtUserPara;//用户参数
            public PRICEPARASTRUCT  srtPricePara;//价格参数
			
		}

        /// <summary>
        /// Implemented by DkCard22 and MhCard22 as direct calls into their DLLs; 0 means success
        /// and any other value makes WriteCardData return false.
        /// </summary>
        protected abstract int WriteCard(CARDDATASTRUCT srtCardData); //写卡
        /// <summary>
        /// Takes the structure by ref so the library can fill it; only iSerialPort is set by the
        /// caller beforehand, and 0 again means success.
        /// </summary>
        protected abstract int ReadCard(ref CARDDATASTRUCT srtCardData); //读卡
      
		/// <summary>
		/// 向CPU卡中写数据
		/// </summary>
		/// <param name="clsCardEntity">卡实体类</param>
		/// <returns></returns>
        public override bool WriteCardData(CardEntity clsCardEntity)//写卡
        {
            // Starts zeroed, so every field the chosen card kind does not set reaches the library
            // as 0.
            CARDDATASTRUCT srtCardData = new CARDDATASTRUCT();       //写数据结构体
            try
            {

                // All writes run inside one try: a conversion overflow, a non-numeric SerialPort
                // registry value or a null sub-object on the entity ends in the catch and returns
                // false rather than throwing.
                srtCardData.iSysPsw = clsCardEntity.m_clsSystemPara.m_iSysCode;//系统卡密钥
                // Amount points and tier volumes are multiplied by 10 and prices by 100, then
                // Convert.ToInt32 rounds to the nearest integer with ties to even: a limit of 12.5
                // becomes 125, while 0.25 gives 2.5 and rounds to 2.
                srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount * 10);//囤购金额 
                srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 10);//提示金额
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat * 10);//透支门限
                srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 10);//保存金额
                srtCardData.srtSysPara.iFootDay = 32;//购气间隔时间固定写32
				
                //阶梯价格等级
                srtCardData.srtPricePara.iTon1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1*10);
                srtCardData.srtPricePara.iTon2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2*10);
                srtCardData.srtPricePara.iTon3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon3*10);
                srtCardData.srtPricePara.iTon4 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon4*10);
                srtCardData.srtPricePara.iTon5 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon5*10);
                //价格
                srtCardData.srtPricePara.iPrice1 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1*100);
                // Prices keep two decimals: a price of 2.35 is stored as 235 after rounding.
                srtCardData.srtPricePara.iPrice2 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2*100);
                srtCardData.srtPricePara.iPrice3 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice3*100);
                srtCardData.srtPricePara.iPrice4 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice4*100);
                srtCardData.srtPricePara.iPrice5 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice5*100);
                srtCardData.srtPricePara.iPrice6 = Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice6*100);

				//串口号
				srtCardData.iSerialPort=int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName,"SerialPort","0"));

                // The serial port read above comes from the SerialPort registry value, default 0.
                // The switch then sets iCardKind, and only user and system cards receive
                // kind-specific data.
                switch (clsCardEntity.m_iCardKind)//卡类型
                {
                    case (int)ParaDefineEntity.CardKind.TestingCard:
                       //测试卡
                        srtCardData.iCardKind = (int)ParaDefineEntity.CardKind.TestingCard;
                        break;
                    // A user card carries the meter number as iUserNo, today's date as the opening
                    // date, and the money fields.
                    case (int)ParaDefineEntity.CardKind.UserCard:
                        //用户卡
                        srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
                        // The year string is cut to its characters at positions 2 and 3, so a
                        // four-digit year is stored as its last two digits.
                        srtCardData.srtUserPara.srtNewDate.iYear = int.Parse(DateTime.Now.Year.ToString().Substring(2, 2));//开户时间
                        srtCardData.srtUserPara.srtNewDate.iMonth = DateTime.Now.Month;
                        srtCardData.srtUserPara.srtNewDate.iDay = DateTime.Now.Day;
                        // iMeterMode is written as 1 whatever the entity holds.
                        srtCardData.srtUserPara.iMeterMode = 1;//射频表
                        // Money is scaled by 10: 50.0 becomes 500.
                        srtCardData.srtUserPara.iNowMoney = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney*10);//当前金额
                        srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;//最近一次充值编号

						// This changes the caller's entity, not just the structure: with saving
						// number 1 the charge amount is cleared before it is added below, and it
						// stays 0 for the caller afterwards.
						if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo==1)
						{
							//充值编号是1则没有加气，零头应写为0
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount=0;

						}
						// iAllMoney is the scaled current money plus the scaled charge amount:
						// money 50.0 and charge 3.2 give 500 + 32 = 532.
						srtCardData.srtUserPara.iAllMoney=srtCardData.srtUserPara.iNowMoney+Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount*10);

                        srtCardData.iCardKind = (int)ParaDefineEntity.CardKind.UserCard;
                      
                        // m_bNewFlag true becomes 0 and false becomes 1.
                        if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag)
                        {
                            srtCardData.srtUserPara.iNewFlag=0;//0开户记录
                        }
                        else
                        {
                            srtCardData.srtUserPara.iNewFlag=1;//1正常用户
                        }


                        break;
                    case (int)ParaDefineEntity.CardKind.PriceCard:
                        //价格卡
                        srtCardData.iCardKind = (int)ParaDefineEntity.CardKind.PriceCard;

                        break;

                    case (int)ParaDefineEntity.CardKind.ResetSafeCard:
                        //清密钥卡
                        srtCardData.iCardKind = (int)ParaDefineEntity.CardKind.ResetSafeCard;

                        break;

                    case (int)ParaDefineEntity.CardKind.MasterCard:
                        //主卡
                        srtCardData.iCardKind = (int)ParaDefineEntity.CardKind.MasterCard;

                        break;

                    case (int)ParaDefineEntity.CardKind.TimerCard:
                        //时钟卡
                        srtCardData.iCardKind = (int)ParaDefineEntity.CardKind.TimerCard;

                        break;

                    // A system card takes its issue time from m_clsTimePara rather than the clock;
                    // the year uses the same two-digit cut, so a year with fewer than four digits
                    // makes Substring throw and the write return false.
                    case (int)ParaDefineEntity.CardKind.SystemCard:
                        //系统卡

                        srtCardData.srtSysPara.srtTimeDate.iYear = int.Parse(clsCardEntity.m_clsTimePara.m_iYear.ToString().Substring(2, 2));//发卡时间
                        srtCardData.srtSysPara.srtTimeDate.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
                        srtCardData.srtSysPara.srtTimeDate.iDay = clsCardEntity.m_clsTimePara.m_iDay;
                        srtCardData.srtSysPara.srtTimeDate.iHour = clsCardEntity.m_clsTimePara.m_iHour;
                        srtCardData.srtSysPara.srtTimeDate.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
                        srtCardData.srtSysPara.srtTimeDate.iSec = clsCardEntity.m_clsTimePara.m_iSecond;
						srtCardData.iCardKind=(int)ParaDefineEntity.CardKind.SystemCard;
							
                        break;



                    case (int)ParaDefineEntity.CardKind.VoucherCard:
                        //清零卡
                        srtCardData.iCardKind = (int)ParaDefineEntity.CardKind.VoucherCard;

                        break;

                    case (int)ParaDefineEntity.CardKind.CancelCard:
                        //撤销卡
                        srtCardData.iCardKind = (int)ParaDefineEntity.CardKind.CancelCard;

                        break;

                    case (int)ParaDefineEntity.CardKind.UpDateMeter:
                        //升级卡
                        srtCardData.iCardKind = (int)ParaDefineEntity.CardKind.UpDateMeter;

                        break;


                    case (int)ParaDefineEntity.CardKind.LeakCard:
                        //气漏检测卡
                        srtCardData.iCardKind = (int)ParaDefineEntity.CardKind.LeakCard;

                        break;

                    // Unlisted kinds from 0 to 12 are passed through as given; a kind outside that
                    // range leaves iCardKind at 0 from the zeroed structure and the write still
                    // goes ahead.
                    default:
                        //其他卡类型原样写入
                        if (clsCardEntity.m_iCardKind >= 0 && clsCardEntity.m_iCardKind <= 12)
                        {
                            srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                        }
                        break;
                }
                // Only the library's return code decides the result; nothing is read back to
                // confirm the write.
                if (WriteCard(srtCardData) != 0)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                // Every exception, including one from the native call, becomes false with no
                // detail kept.
                return false;
            }

        }
		/// <summary>
		/// 从CPU卡中读取数据
		/// </summary>
		/// <param name="clsCardEntity">卡实体类</param>
		/// <returns></returns>
        public override bool ReadCardData(ref CardEntity clsCardEntity)//读卡
        {
            CARDDATASTRUCT srtCardData = new CARDDATASTRUCT();       //读数据结构体
            //串口号
			srtCardData.iSerialPort=int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName,"SerialPort","0"));

            // The serial port above is parsed outside this try, so a non-numeric SerialPort
            // registry value throws out of this method instead of returning false.
            try
            {
                // On a non-zero code the entity is left untouched and false is returned.
                if (ReadCard(ref srtCardData) == 0)
                {
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;//卡类型
                    // Only a user card maps data back; for any other kind the entity gets just the
                    // card kind.
                    if (srtCardData.iCardKind == (int)ParaDefineEntity.CardKind.UserCard) //用户卡
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;//读出的表编号

                        // Read values are divided by 10, matching the write scaling: a total of
                        // 1234 becomes 123.4.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = double.Parse(srtCardData.srtUserPara.srtReturnValue.iTotalUserTon.ToString()) / 10.0;		//总气量
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus = srtCardData.srtUserPara.srtReturnValue.iStallStatus;							//阀门状态
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticCount = srtCardData.srtUserPara.srtReturnValue.iMagneticCount;							//磁场计数
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus = srtCardData.srtUserPara.srtReturnValue.iMotFlag;						//磁场状态

                        // m_dChargeAmount receives iAllMoney / 10; on a card written by
                        // WriteCardData that is current money plus charge, so 532 reads back as
                        // 53.2.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = double.Parse(srtCardData.srtUserPara.iAllMoney.ToString()) / 10.0;						//充值量
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo = srtCardData.srtUserPara.iSavingNo;								//充值编号
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;								//返回值--标识
                        // The money last written is shown again as iNowMoney / 10.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney = double.Parse(srtCardData.srtUserPara.iNowMoney.ToString()) / 10.0;				//显示写卡金额
                    }

                    // True means the library call succeeded, whatever the card kind.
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
        /// Picks the reader implementation from the ReaderKind registry value, passing the
        /// DefaultReader entry of the CustomerInfo section in the application's INI file (default
        /// 0, trimmed) as the fallback value.
        /// </summary>
        public static Card22 Create()
        {

            IniFile objConfigFile=new IniFile(FileOperate.GetApplicationDir()+FileOper.ResFileName);
            int iType=int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName,"ReaderKind",objConfigFile.ReadFile("CustomerInfo","DefaultReader","0").Trim()));

            // Only value 5 selects MhCard22; every other number, including 0, selects DkCard22,
            // and a non-numeric value makes int.Parse throw to the caller.
            if (iType==5)   //明华读卡器
            {
                return new MhCard22();
            }
            else
            {
                return new DkCard22();
            }

        }

	}

    /// <summary>
    /// Binds the abstract calls to DkCard22.dll; each override is a direct pass-through with no
    /// translation of the return code.
    /// </summary>
    public class DkCard22 : Card22
    {
        /// <summary>
        /// The write passes the structure by value, so the library gets a copy; the read passes it
        /// by ref so filled values come back.
        /// </summary>
        [DllImport("DkCard22.dll", EntryPoint = "WriteCard", CharSet = CharSet.Auto)]
        private static extern int _WriteCard(CARDDATASTRUCT srtCardData);
        [DllImport("DkCard22.dll", EntryPoint = "ReadCard", CharSet = CharSet.Auto)]
        private static extern int _ReadCard(ref CARDDATASTRUCT srtCardData); //读卡

        protected override  int WriteCard(CARDDATASTRUCT srtCardData)
        {
            return  _WriteCard( srtCardData);
        }
        protected  override int ReadCard(ref CARDDATASTRUCT srtCardData)
        {
            return  _ReadCard(ref srtCardData);
        }
    }

    /// <summary>
    /// Same contract as DkCard22 but bound to MhCard22.dll, chosen by Create when the reader kind
    /// is 5.
    /// </summary>
    public class MhCard22 : Card22
    {

        [DllImport("MhCard22.dll", EntryPoint = "WriteCard", CharSet = CharSet.Auto)]
        private static extern int _WriteCard(CARDDATASTRUCT srtCardData);
        [DllImport("MhCard22.dll", EntryPoint = "ReadCard", CharSet = CharSet.Auto)]
        private static extern int _ReadCard(ref CARDDATASTRUCT srtCardData); //读卡

        protected override int WriteCard(CARDDATASTRUCT srtCardData)
        {
            return _WriteCard(srtCardData);
        }
        protected override int ReadCard(ref CARDDATASTRUCT srtCardData)
        {
            return _ReadCard(ref srtCardData);
        }
    }
}
