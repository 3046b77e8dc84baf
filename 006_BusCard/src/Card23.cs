/*
 * Moves data between a card entity and CardDataStruct, the layout a native card library reads and
 * writes for a card that holds two meter blocks. WriteCardData fills the system settings, the
 * issue time, the user number and the meter block selected by m_iOperateBlock, then passes the
 * structure to the abstract WriteCard. ReadCardData sends the block number, calls ReadCard, and
 * maps back either both meter blocks for a user card or the system and other settings for every
 * other kind. Create picks DkCard23 or MhCard23 from the configured reader kind, and each forwards
 * both calls to its own DLL.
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
    /// As in Card22, WriteCard and ReadCard return 0 on success, and both public methods turn any
    /// other code into false.
    /// </summary>
    public abstract class Card23:Card_Base
    {
        /// <summary>
        /// Passed to the native library in field order, so the order and int types of this struct
        /// and its nested structs fix the layout the DLL sees.
        /// </summary>
        protected struct CardDataStruct         //卡数据结构体
        {
            public int iPort;
            public int iCardKind;
            /// <summary>
            /// Selects which meter block the library works on; WriteCardData and ReadCardData both
            /// copy it from m_iOperateBlock.
            /// </summary>
            public int iBlock;
            public SysParaStruct srtSysPara;
            public UserParaStruct srtUserPara;
            public OtherParaStruct srtOtherPara;
        }

        /// <summary>
        /// Written with limit, prompt and overdraft values only rounded, stored amount scaled by 10
        /// and price by 100; the system-card read reverses exactly those factors.
        /// </summary>
        protected struct SysParaStruct      //系统参数结构体
        {
            public int iLimitAmount;
            public int iStoredAmount;
            public int iWeakPrompt;
            public int iOverFlat;
            public int iPrice;
        }

        /// <summary>
        /// iNewFlag uses 1 for account opening and 0 for a normal user; each write fills only one
        /// of the two meter structs.
        /// </summary>
        protected struct UserParaStruct      //用户参数结构体
        {
            public  int iUserNo;
	        public	int iNewFlag;
	        public	MeterParaStruct srtMeter1;
	        public  MeterParaStruct srtMeter2;
        }

        /// <summary>
        /// Per-meter write data plus the values the meter returned for that block.
        /// </summary>
        protected struct MeterParaStruct    //写入表参数结构体
        {
	        public int iAmount ;
	        public int iSavingNo ;
            public ReturnValueStruct srtReturnValue;
        }

        /// <summary>
        /// Leave and total amounts come back in hundredths, and the date as two-digit year, month
        /// and day.
        /// </summary>
        protected struct ReturnValueStruct  //返回结构体
        {
            public int iOverFlat;
            public int iElectric;
            public int iMagicStatus;
            public int iUserFlag;
            public int iLeaveAmount;
            public int iTotalAmount;
            public int iMagicCount;
	        public	int iSavingNo;
	        public	int iYear;
	        public	int iMonth;
	        public	int iDay;
            public int iFlag;
        }

        /// <summary>
        /// Issue time and status values for system cards; the write side sets only the time fields
        /// here.
        /// </summary>
        protected struct OtherParaStruct    //系统参数卡中的其他参数结构体
        {
	        public int iYear;
	        public int iMonth;
	        public int iDay;
	        public int iHour;
	        public int iMin;
	        public int iSec;
	        public int iAmount;
	        public int iOverFlat;
	        public int iElectric;
            public int iMagicStatus;
	        public int iUserFlag;
	        public int iLeaveAmount;
	        public int iSavingNo;
	        public int iQueryFlag;
	        public int iChangeFlag;
        }

        /// <summary>
        /// Any non-zero result makes WriteCardData return false.
        /// </summary>
        protected abstract int WriteCard(CardDataStruct srtCardData); //写卡
        /// <summary>
        /// The library fills the structure passed by ref; only iPort and iBlock are set beforehand.
        /// </summary>
        protected abstract int ReadCard(ref CardDataStruct srtCardData); //读卡

        /// <summary>
        /// The whole structure is built inside one try, so any exception, including a non-numeric
        /// SerialPort registry value or a null sub-object, returns false.
        /// </summary>
        public override bool WriteCardData(CardEntity clsCardEntity)     //写卡
        {
            try
            {
                CardDataStruct srtCardData;       //写数据结构体
                srtCardData= new CardDataStruct();

                // The card kind is copied unchecked, unlike Card22, which maps known kinds and
                // passes others only within 0 to 12.
                srtCardData.iCardKind=clsCardEntity.m_iCardKind;   //卡类型
                srtCardData.iBlock=clsCardEntity.m_iOperateBlock; //操作的电表块
                // Serial port from the SerialPort registry value, default 0.
                srtCardData.iPort=int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName,"SerialPort","0"));


              //用户的值不论是否修改过系统参数都需要写入，因为必须有系统参数才知道哪儿有用户参数
                srtCardData.srtUserPara.iUserNo=clsCardEntity.m_iMeterNo;

                /*系统参数*/
                srtCardData.srtSysPara.iLimitAmount=Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);//囤积购电额
                // The limit above, the prompt and the overdraft threshold are only rounded to
                // integers, while the stored amount is scaled by 10: a stored amount of 12.5
                // becomes 125, a limit of 12.5 rounds with ties to even to 12.
                srtCardData.srtSysPara.iStoredAmount=Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount*10);//保存金额点
                srtCardData.srtSysPara.iWeakPrompt=Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);//提示金额点
                srtCardData.srtSysPara.iOverFlat=Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);//透支门限
                // Only the first price is written, scaled by 100: 2.35 becomes 235.
                srtCardData.srtSysPara.iPrice=Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1*100);//价格
                              
               //其他参数
                srtCardData.srtOtherPara.iYear=clsCardEntity.m_clsTimePara.m_iYear%100;//发卡时间
                // The year keeps its last two digits through % 100, so it works for any year
                // length; month to second are copied unchanged.
                srtCardData.srtOtherPara.iMonth=clsCardEntity.m_clsTimePara.m_iMonth;
                srtCardData.srtOtherPara.iDay=clsCardEntity.m_clsTimePara.m_iDay;
                srtCardData.srtOtherPara.iHour=clsCardEntity.m_clsTimePara.m_iHour;
                srtCardData.srtOtherPara.iMin=clsCardEntity.m_clsTimePara.m_iMinute;
                srtCardData.srtOtherPara.iSec=clsCardEntity.m_clsTimePara.m_iSecond;

               //告诉表是写入哪个表的参数
                if(clsCardEntity.m_iOperateBlock==1)   //第一个表
                {
                    // Block 1 fills only srtMeter1, and srtMeter2 stays zero. A block other than 1
                    // or 2 leaves both meters zero and iNewFlag at 0.
                    if (clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_bNewFlag)//是新户（开户）
                    {
                        srtCardData.srtUserPara.iNewFlag=1;//开户
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag=0;//正常用户
                    }
                    // Amount scaled by 10 and rounded: 30.0 becomes 300.
                    srtCardData.srtUserPara.srtMeter1.iAmount=Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount*10);//当前金额
                    srtCardData.srtUserPara.srtMeter1.iSavingNo=clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;//最近一次充值编号

                }
                else  if(clsCardEntity.m_iOperateBlock==2)//第二个表
                {
                    // Block 2 mirrors block 1 but reads m_clsMeterPara2 and fills srtMeter2.
                    if (clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_bNewFlag)//是新户（开户）
                    {
                        srtCardData.srtUserPara.iNewFlag=1;//开户
                    }
                    else
                    {
                        srtCardData.srtUserPara.iNewFlag=0;//正常用户
                    }
                    srtCardData.srtUserPara.srtMeter2.iAmount=Convert.ToInt32(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount*10);//当前金额
                    srtCardData.srtUserPara.srtMeter2.iSavingNo=clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo;//最近一次充值编号

                }

                // System parameters and time are sent on every write, whatever the card kind.
                if (WriteCard(srtCardData)!=0)
                {
                    return false;
                }

                return true;
            }
            catch 
            {
                // Exceptions give false; no detail reaches the caller.
                return false;                          
            }

        }

        /// <summary>
        /// The result is collected in readcard and returned once at the end.
        /// </summary>
        public override bool ReadCardData(ref CardEntity clsCardEntity)//读卡
        {
            bool readcard;
            try
            {
                CardDataStruct srtCardData;       //读数据结构体
                srtCardData=new CardDataStruct();
                srtCardData.iPort=int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName,"SerialPort","0"));
                // Only the port and block are set before the call; the card kind is whatever the
                // library reports.
                srtCardData.iBlock=clsCardEntity.m_iOperateBlock; //操作的电表块

                // On a non-zero code the entity is left unchanged.
                if (ReadCard(ref srtCardData)==0)
                {
                    clsCardEntity.m_iCardKind=srtCardData.iCardKind;//卡类型
                    // A user card fills both meter blocks of the entity regardless of which block
                    // was requested.
                    if (srtCardData.iCardKind==(int)ParaDefineEntity.CardKind.UserCard) //用户卡
                    {
                        clsCardEntity.m_iMeterNo=srtCardData.srtUserPara.iUserNo;//读出的表编号
                        
                        /*表1*/
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag=srtCardData.srtUserPara.srtMeter1.srtReturnValue.iFlag; //返回值--标识
						// Returned leave and total amounts are in hundredths: 1234 becomes 12.34.
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount=(double)(srtCardData.srtUserPara.srtMeter1.srtReturnValue.iLeaveAmount)/100.0;  //剩余金额
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=(double)(srtCardData.srtUserPara.srtMeter1.srtReturnValue.iTotalAmount)/100.0;   //总用气量 
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo=srtCardData.srtUserPara.srtMeter1.srtReturnValue.iSavingNo;         //充值编号
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat=srtCardData.srtUserPara.srtMeter1.srtReturnValue.iOverFlat;          //透支状态
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric=srtCardData.srtUserPara.srtMeter1.srtReturnValue.iElectric;            //掉电状态
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus=srtCardData.srtUserPara.srtMeter1.srtReturnValue.iMagicStatus;     //磁场状态
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag=srtCardData.srtUserPara.srtMeter1.srtReturnValue.iUserFlag;             //用户标志
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticCount=srtCardData.srtUserPara.srtMeter1.srtReturnValue.iMagicCount;      //磁场计数
                        // Formats the two-digit year, month and day with D2 and prefixes 20, so
                        // years fall in 2000–2099; an all-zero date gives 2000-00-00, which does
                        // not parse and lands in the catch.
                        try
                        {
                            string strDate = "20"+srtCardData.srtUserPara.srtMeter1.srtReturnValue.iYear.ToString("D2")
                                +"-"+srtCardData.srtUserPara.srtMeter1.srtReturnValue.iMonth.ToString("D2")+"-"+
                                srtCardData.srtUserPara.srtMeter1.srtReturnValue.iDay.ToString("D2");

                            
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate = System.DateTime.Parse(strDate);    //上次插卡日期
                        }
                        catch
                        {
                            // A date that cannot be parsed is replaced by this fixed fallback
                            // value, which marks a missing last card insertion.
                            string strDate = "1900-01-01 01:00:00";
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate = System.DateTime.Parse(strDate);	  //无上次插卡日期
                        }

                        // The amount last written to this block, divided by 10 to undo the write
                        // scaling.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount=(double)(srtCardData.srtUserPara.srtMeter1.iAmount)/10.0;					                    //显示写卡金额

                         /*表2*/
		                clsCardEntity.m_clsMeterPara2.m_iReturnFlag=srtCardData.srtUserPara.srtMeter2.srtReturnValue.iFlag; //返回值--标识
						// Meter 2 is mapped exactly like meter 1, from srtMeter2.
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount=(double)(srtCardData.srtUserPara.srtMeter2.srtReturnValue.iLeaveAmount)/100.0;  //剩余金额
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount=(double)(srtCardData.srtUserPara.srtMeter2.srtReturnValue.iTotalAmount)/100.0;   //总用气量 
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iSavingNo=srtCardData.srtUserPara.srtMeter2.srtReturnValue.iSavingNo;         //充值编号
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iOverFlat=srtCardData.srtUserPara.srtMeter2.srtReturnValue.iOverFlat;          //透支状态
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iElectric=srtCardData.srtUserPara.srtMeter2.srtReturnValue.iElectric;            //掉电状态
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMagneticStatus=srtCardData.srtUserPara.srtMeter2.srtReturnValue.iMagicStatus;     //磁场状态
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iUserFlag=srtCardData.srtUserPara.srtMeter2.srtReturnValue.iUserFlag;             //用户标志
                        clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMagneticCount=srtCardData.srtUserPara.srtMeter2.srtReturnValue.iMagicCount;      //磁场计数
                        try
                        {
                            string strDate = "20"+srtCardData.srtUserPara.srtMeter2.srtReturnValue.iYear.ToString("D2")
                                +"-"+srtCardData.srtUserPara.srtMeter2.srtReturnValue.iMonth.ToString("D2")+"-"+
                                srtCardData.srtUserPara.srtMeter2.srtReturnValue.iDay.ToString("D2");
                            
                            clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dtBurshDate = System.DateTime.Parse(strDate);    //上次插卡日期
                        }
                        catch
                        {
                            string strDate = "1900-01-01 01:00:00";
                            clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dtBurshDate = System.DateTime.Parse(strDate);	  //无上次插卡日期
                        }

                        clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount=(double)(srtCardData.srtUserPara.srtMeter2.iAmount)/10.0;	  //显示写卡金额

                    }
                    else        //系统卡
                    {
                        // Every kind other than user card is handled as a system card: the user
                        // number, system settings, first price, status values and issue time are
                        // copied.
                        clsCardEntity.m_iMeterNo=srtCardData.srtUserPara.iUserNo;
                        // Reverses the write scaling: stored amount / 10, price / 100, and limit,
                        // prompt and threshold as they are; a stored value of 125 gives 12.5.
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount=Convert.ToDouble(srtCardData.srtSysPara.iStoredAmount)/10.0;//保存金额点
                        clsCardEntity.m_clsSystemPara.m_dOverFlat=Convert.ToDouble(srtCardData.srtSysPara.iOverFlat);//透支门限
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt=Convert.ToDouble(srtCardData.srtSysPara.iWeakPrompt);//提示金额点
                        clsCardEntity.m_clsSystemPara.m_dLimitAmount=Convert.ToDouble(srtCardData.srtSysPara.iLimitAmount);//囤积购电额
                        clsCardEntity.m_clsPricePara.m_dPrice1=Convert.ToDouble(srtCardData.srtSysPara.iPrice)/100.0;//价格

                        //其他参数
                        clsCardEntity.m_clsOtherPara.m_iQueryFlag=srtCardData.srtOtherPara.iQueryFlag;
                        clsCardEntity.m_clsOtherPara.m_iChangeFlag=srtCardData.srtOtherPara.iChangeFlag;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat=srtCardData.srtOtherPara.iOverFlat;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iElectric=srtCardData.srtOtherPara.iElectric;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMagneticStatus=srtCardData.srtOtherPara.iMagicStatus;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag=srtCardData.srtOtherPara.iUserFlag;
                        // iLeaveAmount / 100.0 is already a double division, so 1234 gives 12.34.
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount=Convert.ToDouble(srtCardData.srtOtherPara.iLeaveAmount/100.0);
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo=srtCardData.srtOtherPara.iSavingNo;
                        // Time fields come back as stored, so the year is the two-digit value
                        // written with % 100, not a full year.
                        clsCardEntity.m_clsTimePara.m_iYear=srtCardData.srtOtherPara.iYear;
                        clsCardEntity.m_clsTimePara.m_iMonth=srtCardData.srtOtherPara.iMonth;
                        clsCardEntity.m_clsTimePara.m_iDay=srtCardData.srtOtherPara.iDay;
                        clsCardEntity.m_clsTimePara.m_iHour=srtCardData.srtOtherPara.iHour;
                        clsCardEntity.m_clsTimePara.m_iMinute=srtCardData.srtOtherPara.iMin;
                        clsCardEntity.m_clsTimePara.m_iSecond=srtCardData.srtOtherPara.iSec;


                           
                    }
                    readcard=true;
                }
				else
                {
                    readcard=false;
                } 
            
            }
            catch
            {
                // Any exception, including one from the native call, results in false.
                readcard=false;
            }
            
            return readcard;
        }  
        /// <summary>
        /// Same selection as Card22.Create: value 5 from ReaderKind, with the INI DefaultReader
        /// entry as the fallback value, gives MhCard23, anything else DkCard23; a non-numeric value
        /// throws to the caller.
        /// </summary>
        public static Card23 Create()
        {

            IniFile objConfigFile=new IniFile(FileOperate.GetApplicationDir()+FileOper.ResFileName);
			int iType=int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName,"ReaderKind",objConfigFile.ReadFile("CustomerInfo","DefaultReader","0").Trim()));


            if (iType==5)   //明华读卡器
            {
                return new MhCard23();
            }
            else
            {
                return new DkCard23();
            }

        }
    }



    /// <summary>
    /// Binds the calls to DkCard23.dll with no change to arguments or return codes; the write
    /// passes the structure by value and the read by ref.
    /// </summary>
    public class DkCard23 : Card23
    {
        [DllImport("DkCard23.dll", EntryPoint = "WriteCard", CharSet = CharSet.Auto)]
        private static extern int _WriteCard(CardDataStruct srtCardData);
        [DllImport("DkCard23.dll", EntryPoint = "ReadCard", CharSet = CharSet.Auto)]
        private static extern int _ReadCard(ref CardDataStruct srtCardData);

        protected override  int WriteCard(CardDataStruct srtCardData)
        {
            return  _WriteCard( srtCardData);
        }
        protected  override int ReadCard(ref CardDataStruct srtCardData)
        {
            return  _ReadCard(ref srtCardData);
        }
    }

    /// <summary>
    /// Same as DkCard23 but bound to MhCard23.dll.
    /// </summary>
    public class MhCard23 : Card23
    {

        [DllImport("MhCard23.dll", EntryPoint = "WriteCard", CharSet = CharSet.Auto)]
        private static extern int _WriteCard(CardDataStruct srtCardData);
        [DllImport("MhCard23.dll", EntryPoint = "ReadCard", CharSet = CharSet.Auto)]
        private static extern int _ReadCard(ref CardDataStruct srtCardData);

        protected override int WriteCard(CardDataStruct srtCardData)
        {
            return _WriteCard(srtCardData);
        }
        protected override int ReadCard(ref CardDataStruct srtCardData)
        {
            return _ReadCard(ref srtCardData);
        }
    }
}
