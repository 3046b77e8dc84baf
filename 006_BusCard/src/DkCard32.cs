/*
 * Issues and reads prepaid meter cards through the native DkCard32 library, and queries a meter
 * directly over a serial line. WriteCardData and ReadCardData each fill one CardDataStruct, pass
 * it to the native WriteCard or ReadCard call with a port number taken from the registry, and
 * convert between the entity's decimal values and the library's scaled integers. OperateMeter
 * builds a request frame with GroupFrame and sends it through ExcuteComm, which retries and hands
 * each reply to CheckComm for framing, checksum and command checks. It then decodes BCD digits
 * from the checked reply. The shared serial port object is opened and closed inside every
 * ExcuteComm call.
 */
using System;
using Bus.Entity;
using Bus.Public;
using Brametia.DBServer;
using Brametia.Files;

namespace Bus.Card 
{
    public class DkCard32:Card_Base
    {
        /// <summary>
        /// Date and time as separate integers, nested by value inside the structs below; field
        /// order is part of the layout shared with the native library.
        /// </summary>
        protected struct DateParaStruct
        {
            public int iYear;
            public int iMonth;
            public int iDay;
            public int iHour;
            public int iMin;
            public int iSec;
        }

        /// <summary>
        /// Values a meter writes back onto a user card, as ReadCardData decodes them; the scaling
        /// differs per field (see ReadCardData).
        /// </summary>
        protected struct ReturnValueStruct
        {
            public int iChargeAmount;
            public int iLeaveAmount;
            public int iTotalAmount;
            public int iUserAmount1;
            public int iUserAmount2;
            public int iUserAmount3;
            public int iUserAmount4;
            public int iUserAmount5;
            public int iUserAmount6;
            public int iUserAmount7;
            public int iUserAmount8;
            public int iUserAmount9;
            public int iUserAmount10;
            public int iUserAmount11;
            public int iUserAmount12;
            public DateParaStruct srtReturnDate;
            public int iFlag;
        }

        /// <summary>
        /// System settings block; amounts are held as integers with implied decimals, set by
        /// WriteCardData per card kind.
        /// </summary>
        protected struct SysParaStruct
        {
            public int iSysCode;
            public int iSavingNo;
            public int iUpdateFlag;
            public int iStoredAmount;
            public int iLimitAmount;
            public int iStrongPrompt;
            public int iEleLevel;
        }

        /// <summary>
        /// User card block; srtReturnValue is nested inline, so its size is part of this struct's
        /// layout.
        /// </summary>
        protected struct UserParaStruct
        {
            public int iUserNo;
            public int iMoney;
            public int iSavingNo;
            public int iUpdateNo;
            public ReturnValueStruct srtReturnValue;
        }

        /// <summary>
        /// Extra block read from non-user cards; WriteCardData fills only its six time fields.
        /// </summary>
        protected struct OtherParaStruct
        {
            public int iSavingNo;
            public int iLastAmount;
            public int iTotalAmount;
            public int iLeaveAmount;
            public int iChargeAmount;
            public int iUserAmount;
            public int iUserMoney;
            public int iQueryFlag;
            public int iChangeFlag;
            public int iUserAmount1;
            public int iUserAmount2;
            public int iUserAmount3;
            public int iUserAmount4;
            public int iUserAmount5;
            public int iUserAmount6;
            public int iUserAmount7;
            public int iUserAmount8;
            public int iUserAmount9;
            public int iUserAmount10;
            public int iUserAmount11;
            public int iUserAmount12;
            public int iYear;
            public int iMonth;
            public int iDay;
            public int iHour;
            public int iMin;
            public int iSec;
        }

        /// <summary>
        /// Tariff block: ton thresholds are whole numbers and prices carry two implied decimals.
        /// </summary>
        protected struct PriceParaStruct
        {
            public int iTon1;
            public int iTon2;
            public int iTon3;
            public int iTon4;
            public int iPrice1;
            public int iPrice2;
            public int iPrice3;
            public int iPrice4;
            public int iPrice5;
            public int iUpdateFlag;
            public DateParaStruct srtBeginTime;
        }

        /// <summary>
        /// The single block exchanged with the native library. Because it is a struct of ints and
        /// nested structs with default sequential layout, adding, removing or reordering any field
        /// here or in a nested struct changes the memory the native calls see.
        /// </summary>
        protected struct CardDataStruct
        {
            public int iPort;
            public int iCardKind;
            public int iSysPsw;
            public SysParaStruct srtSysPara;
            public PriceParaStruct srtPricePara;
            public UserParaStruct srtUserPara;
            public OtherParaStruct srtOtherPara;
        }

        /// <summary>
        /// Created once in the constructor and reused by every ExcuteComm call, which opens it at
        /// the start and closes it on each exit path.
        /// </summary>
        public Brametia.Communications.SerialComm m_clsSerialComm;

        /// <summary>
        /// Receives a copy of the struct; WriteCardData treats a return of 0 as success and any
        /// other value as failure.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("DkCard32.dll")]
        private static extern int WriteCard(CardDataStruct srtCardData);

        /// <summary>
        /// Passed by ref so the library can fill the struct in place; iPort must be set before the
        /// call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("DkCard32.dll")]
        private static extern int ReadCard(ref CardDataStruct srtCardData);

        public DkCard32()
        {
            m_clsSerialComm=new Brametia.Communications.SerialComm();
        }
        /// <summary>
        /// 发卡
        /// </summary>
        /// <param name="clsCardEntity">卡参数</param>
        /// <returns>true:成功,false:失败</returns>
        public override bool WriteCardData(Bus.Entity.CardEntity clsCardEntity)
        {
            // Starts from an all-default struct, so any field not assigned below reaches the
            // library as zero.
            CardDataStruct srtCardData=new CardDataStruct();

            // The port comes from the "SerialPort" registry value, defaulting to "0"; int.Parse
            // throws on non-numeric text and nothing here catches it.
            srtCardData.iPort=int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName,"SerialPort","0"));
            srtCardData.iCardKind=clsCardEntity.m_iCardKind;
            srtCardData.iSysPsw=clsCardEntity.m_clsSystemPara.m_iSysPsw;
            
            //参数卡
            srtCardData.srtSysPara.iSysCode=clsCardEntity.m_clsSystemPara.m_iSysCode;
            // Kind-specific system values: kind 2 and any unlisted kind get saving number 0 and
            // update flag 0, kind 8 gets 9999 and 1, kind 10 gets 9.
            if(srtCardData.iCardKind==2)
            {
                srtCardData.srtSysPara.iSavingNo=0;
                srtCardData.srtSysPara.iUpdateFlag=0;
            }
            else if(srtCardData.iCardKind==8)
            {
                srtCardData.srtSysPara.iSavingNo=9999;
                srtCardData.srtSysPara.iUpdateFlag=1;
            }
            else if(srtCardData.iCardKind==10)
            {
                // Only the saving number is set for kind 10, so its update flag keeps the struct
                // default of zero.
                srtCardData.srtSysPara.iSavingNo=9;
            }
            else
            {
                srtCardData.srtSysPara.iSavingNo=0;
                srtCardData.srtSysPara.iUpdateFlag=0;
            }
            // Amounts are scaled to four implied decimals, e.g. 12.5 becomes 125000.
            // Convert.ToInt32 rounds halves to even and throws OverflowException once the scaled
            // value leaves the int range, i.e. above about 214748.3647.
            srtCardData.srtSysPara.iLimitAmount=Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount*10000);
            srtCardData.srtSysPara.iStoredAmount=Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount*10000);
            srtCardData.srtSysPara.iStrongPrompt=Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt*10000);
            // This level keeps two implied decimals, e.g. 0.75 becomes 75.
            srtCardData.srtSysPara.iEleLevel=Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dEleLevel*100);

            // Only the last two digits of the year are stored, e.g. 2024 becomes 24.
            srtCardData.srtOtherPara.iYear=clsCardEntity.m_clsTimePara.m_iYear%100;
            srtCardData.srtOtherPara.iMonth=clsCardEntity.m_clsTimePara.m_iMonth;
            srtCardData.srtOtherPara.iDay=clsCardEntity.m_clsTimePara.m_iDay;
            srtCardData.srtOtherPara.iHour=clsCardEntity.m_clsTimePara.m_iHour;
            srtCardData.srtOtherPara.iMin=clsCardEntity.m_clsTimePara.m_iMinute;
            srtCardData.srtOtherPara.iSec=clsCardEntity.m_clsTimePara.m_iSecond;

            // Ton thresholds are rounded to whole numbers, so any fraction is lost.
            srtCardData.srtPricePara.iTon1=Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon1);
            srtCardData.srtPricePara.iTon2=Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon2);
            srtCardData.srtPricePara.iTon3=Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon3);
            srtCardData.srtPricePara.iTon4=Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dTon4);
            // Prices carry two implied decimals, e.g. 3.45 becomes 345.
            srtCardData.srtPricePara.iPrice1=Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice1*100);
            srtCardData.srtPricePara.iPrice2=Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice2*100);
            srtCardData.srtPricePara.iPrice3=Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice3*100);
            srtCardData.srtPricePara.iPrice4=Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice4*100);
            srtCardData.srtPricePara.iPrice5=Convert.ToInt32(clsCardEntity.m_clsPricePara.m_dPrice5*100);
            // The tariff start takes year and month from the local clock; day and time stay zero.
            srtCardData.srtPricePara.srtBeginTime.iYear=DateTime.Now.Year%100;
            srtCardData.srtPricePara.srtBeginTime.iMonth=DateTime.Now.Month;

            //用户卡
            srtCardData.srtUserPara.iUserNo=clsCardEntity.m_iMeterNo;
            // Money uses the same four-decimal scaling as the system amounts; ReadCardData divides
            // by 10000.0 to reverse it.
            srtCardData.srtUserPara.iMoney=Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney*10000);
            // The card stores the entity's saving number minus one; ReadCardData does not read
            // this field back.
            srtCardData.srtUserPara.iSavingNo=clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo-1;
            srtCardData.srtUserPara.iUpdateNo=clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iCardUpdateNo;
            // The price update flag is always 1, whatever the card kind.
            srtCardData.srtPricePara.iUpdateFlag=1;
            
            // The full struct is written for every kind; the library's return code decides the
            // result.
            if(DkCard32.WriteCard(srtCardData)==0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="clsCardEntity">卡参数</param>
        /// <returns>true:成功,false:失败</returns>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            // Only the port is set before reading; all other fields start at zero and are filled
            // by the library.
            DkCard32.CardDataStruct srtCardData=new DkCard32.CardDataStruct();
            
            srtCardData.iPort=int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName,"SerialPort","0"));
            // A non-zero return gives false and leaves the entity unchanged.
            if(DkCard32.ReadCard(ref srtCardData)==0)
            {
                clsCardEntity.m_iCardKind=srtCardData.iCardKind;
                // Kind 1 is decoded as a user card with meter return values; every other kind is
                // decoded as a parameter card from the system, other, price and time blocks.
                if(srtCardData.iCardKind==1)
                {
                    clsCardEntity.m_iMeterNo=srtCardData.srtUserPara.iUserNo;
                    // Dividing by 10000.0 reverses the write scaling, e.g. 125000 becomes 12.5.
                    clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dMoney=Convert.ToDouble(srtCardData.srtUserPara.iMoney/10000.0);
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUpdateNo = srtCardData.srtUserPara.iUpdateNo;
                    clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount=Convert.ToDouble(srtCardData.srtUserPara.srtReturnValue.iChargeAmount/10000.0);
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount=Convert.ToDouble(srtCardData.srtUserPara.srtReturnValue.iLeaveAmount/10000.0);
                    // The total amount has two implied decimals, not four, e.g. 12345 becomes
                    // 123.45.
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=Convert.ToDouble(srtCardData.srtUserPara.srtReturnValue.iTotalAmount/100.0);
                    // The twelve user amounts are copied as raw integers without scaling.
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1=srtCardData.srtUserPara.srtReturnValue.iUserAmount1;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2=srtCardData.srtUserPara.srtReturnValue.iUserAmount2;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3=srtCardData.srtUserPara.srtReturnValue.iUserAmount3;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4=srtCardData.srtUserPara.srtReturnValue.iUserAmount4;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5=srtCardData.srtUserPara.srtReturnValue.iUserAmount5;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount6=srtCardData.srtUserPara.srtReturnValue.iUserAmount6;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount7=srtCardData.srtUserPara.srtReturnValue.iUserAmount7;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount8=srtCardData.srtUserPara.srtReturnValue.iUserAmount8;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount9=srtCardData.srtUserPara.srtReturnValue.iUserAmount9;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount10=srtCardData.srtUserPara.srtReturnValue.iUserAmount10;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount11=srtCardData.srtUserPara.srtReturnValue.iUserAmount11;
                    clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount12=srtCardData.srtUserPara.srtReturnValue.iUserAmount12;
                    try
                    {
                        // Builds "20yy-MM-dd HH:mm:ss" from the returned date, e.g. 24,3,5,14,7,9
                        // gives "2024-03-05 14:07:09"; the century is assumed to be 2000.
                        string s="20"+srtCardData.srtUserPara.srtReturnValue.srtReturnDate.iYear.ToString("D2")+"-"
                            +srtCardData.srtUserPara.srtReturnValue.srtReturnDate.iMonth.ToString("D2")+"-"
                            +srtCardData.srtUserPara.srtReturnValue.srtReturnDate.iDay.ToString("D2")+" "
                            +srtCardData.srtUserPara.srtReturnValue.srtReturnDate.iHour.ToString("D2")+":"
                            +srtCardData.srtUserPara.srtReturnValue.srtReturnDate.iMin.ToString("D2")+":"
                            +srtCardData.srtUserPara.srtReturnValue.srtReturnDate.iSec.ToString("D2");
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate=DateTime.Parse(s);
                    }
                    catch(Exception)
                    {
                        // Invalid fields, such as a month of 0, make DateTime.Parse throw, so the
                        // entity gets this fixed fallback date instead of an exception.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dtBurshDate=DateTime.Parse("1900-01-01 01:00:00");
                    }
                }
                else
                {
                    // System amounts are divided by the same factors WriteCardData multiplied by,
                    // so a write followed by a read gives back the rounded values.
                    clsCardEntity.m_iMeterNo=srtCardData.srtUserPara.iUserNo;
                    clsCardEntity.m_clsSystemPara.m_iSysCode=srtCardData.srtSysPara.iSysCode;
                    clsCardEntity.m_clsSystemPara.m_iSysPsw=srtCardData.iSysPsw;
                    clsCardEntity.m_clsSystemPara.m_dStoredAmount=srtCardData.srtSysPara.iStoredAmount/10000.0;
                    clsCardEntity.m_clsSystemPara.m_dStrongPrompt=srtCardData.srtSysPara.iStrongPrompt/10000.0;
                    clsCardEntity.m_clsSystemPara.m_dLimitAmount=srtCardData.srtSysPara.iLimitAmount/10000.0;
                    clsCardEntity.m_clsSystemPara.m_dEleLevel=srtCardData.srtSysPara.iEleLevel/100.0;

                    clsCardEntity.m_clsOtherPara.m_iQueryFlag=srtCardData.srtOtherPara.iQueryFlag;
                    clsCardEntity.m_clsOtherPara.m_iChangeFlag=srtCardData.srtOtherPara.iChangeFlag;
                    // Total and user amounts here have two implied decimals, while leave, charge
                    // and last amounts have four.
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount=srtCardData.srtOtherPara.iTotalAmount/100.0;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount=srtCardData.srtOtherPara.iLeaveAmount/10000.0;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount=srtCardData.srtOtherPara.iChargeAmount/10000.0;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLastAmount=srtCardData.srtOtherPara.iLastAmount/10000.0;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount=srtCardData.srtOtherPara.iUserAmount/100.0;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount1=srtCardData.srtOtherPara.iUserAmount1;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount2=srtCardData.srtOtherPara.iUserAmount2;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount3=srtCardData.srtOtherPara.iUserAmount3;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount4=srtCardData.srtOtherPara.iUserAmount4;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount5=srtCardData.srtOtherPara.iUserAmount5;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount6=srtCardData.srtOtherPara.iUserAmount6;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount7=srtCardData.srtOtherPara.iUserAmount7;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount8=srtCardData.srtOtherPara.iUserAmount8;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount9=srtCardData.srtOtherPara.iUserAmount9;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount10=srtCardData.srtOtherPara.iUserAmount10;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount11=srtCardData.srtOtherPara.iUserAmount11;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dUserAmount12=srtCardData.srtOtherPara.iUserAmount12;
                    clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo=srtCardData.srtOtherPara.iSavingNo;

                    // Tons come back as whole numbers and prices are divided by 100.0, e.g. 345
                    // becomes 3.45.
                    clsCardEntity.m_clsPricePara.m_dTon1=srtCardData.srtPricePara.iTon1;
                    clsCardEntity.m_clsPricePara.m_dTon2=srtCardData.srtPricePara.iTon2;
                    clsCardEntity.m_clsPricePara.m_dTon3=srtCardData.srtPricePara.iTon3;
                    clsCardEntity.m_clsPricePara.m_dTon4=srtCardData.srtPricePara.iTon4;
                    clsCardEntity.m_clsPricePara.m_dPrice1=srtCardData.srtPricePara.iPrice1/100.0;
                    clsCardEntity.m_clsPricePara.m_dPrice2=srtCardData.srtPricePara.iPrice2/100.0;
                    clsCardEntity.m_clsPricePara.m_dPrice3=srtCardData.srtPricePara.iPrice3/100.0;
                    clsCardEntity.m_clsPricePara.m_dPrice4=srtCardData.srtPricePara.iPrice4/100.0;
                    clsCardEntity.m_clsPricePara.m_dPrice5=srtCardData.srtPricePara.iPrice5/100.0;
                    
                    // The query count takes the system saving number, which WriteCardData sets per
                    // kind (for example 9999 for kind 8).
                    clsCardEntity.m_clsOtherPara.m_iQueryCount=srtCardData.srtSysPara.iSavingNo;

                    // The year stays as the two-digit value stored on the card, e.g. 24, and is
                    // not widened back to four digits.
                    clsCardEntity.m_clsTimePara.m_iYear=srtCardData.srtOtherPara.iYear;
                    clsCardEntity.m_clsTimePara.m_iMonth=srtCardData.srtOtherPara.iMonth;
                    clsCardEntity.m_clsTimePara.m_iDay=srtCardData.srtOtherPara.iDay;
                    clsCardEntity.m_clsTimePara.m_iHour=srtCardData.srtOtherPara.iHour;
                    clsCardEntity.m_clsTimePara.m_iMinute=srtCardData.srtOtherPara.iMin;
                    clsCardEntity.m_clsTimePara.m_iSecond=srtCardData.srtOtherPara.iSec;
                }
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// 打表
        /// </summary>
        /// <param name="clsCardEntity">卡参数</param>
        /// <returns>true:成功,false:失败</returns>
        public override bool OperateMeter(ref Bus.Entity.CardEntity clsCardEntity)
        {
            // All buffers are 256 bytes; CheckComm copies and scans exactly 256 bytes of
            // btReadData, so the receive buffer cannot be smaller.
            byte []btReadData=new byte[256];
            byte []btSendData=new byte[256];
            int iReadLen=0;
            int iSendLen=0;
            byte []btData=new byte[256];

            try
            {
                // Here m_iCardKind picks the query, not a card type: 0 reads the remaining amount
                // and 1 reads the purchased total. Any other value returns false without touching
                // the port.
                switch(clsCardEntity.m_iCardKind)
                {
                    case 0://剩余量
                    {
                        int iDataLen=4;
                        // The four request data bytes are sent exactly as listed.
                        btData[0]=0x33;
                        btData[1]=0x35;
                        btData[2]=0xc3;
                        btData[3]=0x33;
                        // Request command 0x11; ExcuteComm accepts only a reply whose function
                        // code byte is 0x91 and whose address matches m_iDeviceNo.
                        GroupFrame(clsCardEntity.m_iDeviceNo,0x11,btData,iDataLen,btSendData,ref iSendLen);
                        if(ExcuteComm(clsCardEntity.m_iDeviceNo,btSendData,iSendLen,0x91,btReadData,ref iReadLen))
                        {
                            // After CheckComm the reply frame starts at index 0, and bytes 14 to
                            // 17 hold the value with the most significant byte at 17. Each byte
                            // has 0x33 subtracted before BCD decoding, and every step multiplies
                            // by 100 to add two digits. Example: decoded bytes 17..14 of
                            // 00,01,23,45 give 0, 1, 123, 12345.
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount=Brametia.Communications.Algorithm.BCDToInt((byte)(btReadData[17]-0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount*100+Brametia.Communications.Algorithm.BCDToInt((byte)(btReadData[16]-0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount*100+Brametia.Communications.Algorithm.BCDToInt((byte)(btReadData[15]-0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount*100+Brametia.Communications.Algorithm.BCDToInt((byte)(btReadData[14]-0x33));
                            // Four implied decimals, so 12345 becomes 1.2345.
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount/10000;
                            return true;
                        }
                        else
                            return false;
                    }
                    // Same frame and decoding as case 0, with different request data bytes.
                    case 1://购电量
                    {
                        int iDataLen=4;
                        btData[0]=0x33;
                        btData[1]=0x33;
                        btData[2]=0x34;
                        btData[3]=0x33;
                        GroupFrame(clsCardEntity.m_iDeviceNo,0x11,btData,iDataLen,btSendData,ref iSendLen);
                        if(ExcuteComm(clsCardEntity.m_iDeviceNo,btSendData,iSendLen,0x91,btReadData,ref iReadLen))
                        {
                            // The purchased total is built from bytes 17 down to 14 with the same
                            // 0x33 offset and BCD steps.
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=Brametia.Communications.Algorithm.BCDToInt((byte)(btReadData[17]-0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount*100+Brametia.Communications.Algorithm.BCDToInt((byte)(btReadData[16]-0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount*100+Brametia.Communications.Algorithm.BCDToInt((byte)(btReadData[15]-0x33));
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount*100+Brametia.Communications.Algorithm.BCDToInt((byte)(btReadData[14]-0x33));
                            // Only two implied decimals here, so 12345 becomes 123.45.
                            clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount/100;
                            return true;
                        }
                        else
                            return false;
                    }
                    default:
                        return false;
                }
            }
            catch
            {
                // Any exception from framing, the database lookup or the serial port ends here as
                // false, so callers cannot tell failure causes apart.
                return false;
            }
        }
           
        /// <summary>
        /// 组帧
        /// </summary>
        /// <param name="iDeviceNo">表号</param>
        /// <param name="btCMD">命令</param>
        /// <param name="btData">数据</param>
        /// <param name="iDataLen">数据长度</param>
        /// <param name="btGroupData">组彻后的数据</param>
        /// <param name="iGroupLen">组帧后的数据长度</param>
        private void GroupFrame(long iDeviceNo,byte btCMD,byte []btData,int iDataLen,byte []btGroupData,ref int iGroupLen)
        {
            // A scratch copy of the frame header and data is handed to Cal_Sum for the checksum.
            byte []btCheckData=new byte[256];

            btGroupData[0]=(byte)0x68;  //字符'h'
			// The device number goes through IntToBCD and is split into six bytes, low byte first;
			// only the low six bytes of that result are masked out and sent.
			btGroupData[1]=(byte)((Brametia.Communications.Algorithm.IntToBCD(iDeviceNo)&0x000000FF));  //表号低8位
			btGroupData[2]=(byte)((Brametia.Communications.Algorithm.IntToBCD(iDeviceNo)&0x0000FF00)>>8);
			btGroupData[3]=(byte)((Brametia.Communications.Algorithm.IntToBCD(iDeviceNo)&0x00FF0000)>>16);
			btGroupData[4]=(byte)((Brametia.Communications.Algorithm.IntToBCD(iDeviceNo)&0xFF000000)>>24);
			btGroupData[5]=(byte)((Brametia.Communications.Algorithm.IntToBCD(iDeviceNo)&0xFF00000000)>>32);
			btGroupData[6]=(byte)((Brametia.Communications.Algorithm.IntToBCD(iDeviceNo)&0xFF0000000000)>>40);  //表号高8位
			btGroupData[7]=(byte)0x68;  //字符'h'
            btGroupData[8]=btCMD;       //命令
            // The length is cast to a byte, so iDataLen must stay below 256, and btGroupData must
            // hold iDataLen+12 bytes.
            btGroupData[9]=(byte)iDataLen;     //数据长度
            for(int i=0;i<iDataLen;i++)
            {
                btGroupData[10+i]=btData[i];    //数据域
            }
            // The checksum covers every byte from the first 0x68 through the end of the data
            // field.
            for(int i=0;i<iDataLen+10;i++)
            {
                btCheckData[i]=btGroupData[i];
            }
            // Example with 4 data bytes: the checksum covers indexes 0 to 13, is stored at 14, the
            // end marker goes at 15, and the frame is 16 bytes long.
            btGroupData[iDataLen+10]=Brametia.Communications.Algorithm.Cal_Sum(btCheckData,iDataLen+10);          //校验码
            btGroupData[iDataLen+11]=(byte)0x16; //字符END
            iGroupLen=iDataLen+12;      //组成的数据报长度为数据域长度+12
        }

        /// <summary>
        /// 执行通讯
        /// </summary>
        /// <param name="btSendData">发送数据</param>
        /// <param name="iSendLen">发送长度</param>
        /// <param name="btReadData">返回数据</param>
        /// <param name="iReadLen">返回长度</param>
        /// <returns>true:成功，false:失败</returns>
        private bool ExcuteComm(long iDeviceNo,byte []btSendData,int iSendLen,byte btReturnOrder,byte []btReadData,ref int iReadLen)
        {
            // Works with CheckComm: CheckComm validates the frame and moves it to index 0, and
            // then this method checks that the reply's address matches iDeviceNo.
            int iSendNum;
            int iRecNum;
            int iWaitingLen=0;
            byte []btTmpData=new byte[256];
            int iMeterPort;

            DbOperate db=ServerFactory.CreateB(DBOper.Server);
            // The meter port is read from a database field on every call and then incremented by
            // one, so a missing value (default "0") gives port 1; int.Parse throws on non-numeric
            // text.
            iMeterPort=int.Parse(db.GetFieldValue("AccountKind","AK_SerialPort","AK_MeterId","=","48","0"))+1;

            // Opened at 1200 baud on each call; the two remaining arguments are passed to
            // SerialComm as given.
            m_clsSerialComm.Open(iMeterPort,1200,0x01,0x01);
            //两次发送命令
            for(iSendNum=0;iSendNum<2;iSendNum++)
            {
                // Each of the two attempts waits 300 ms, sends the whole frame, then polls up to
                // ten times at 300 ms intervals, so a silent meter costs about 6.6 s before false
                // is returned.
                System.Threading.Thread.Sleep(300);
                // The counters reset per attempt, so a resent request overwrites btReadData from
                // index 0.
                int iReceiveTotal=0;
                int iReceiveTemp=0;
                m_clsSerialComm.WriteData(btSendData,iSendLen);
                for(iRecNum=0;iRecNum<10;iRecNum++)
                {
                    System.Threading.Thread.Sleep(300);
                    // Nothing is read until the port reports waiting bytes; otherwise the poll
                    // loop just sleeps again.
                    if((iWaitingLen=m_clsSerialComm.WaitingForData())>0)
                    {
                        do
                        {
                            // Each chunk is limited by the waiting count, the temporary buffer and
                            // the space left in btReadData, so bytes past the 256-byte buffer are
                            // never copied.
                            int iCopyLen=Math.Min(iWaitingLen,Math.Min(btTmpData.Length,btReadData.Length-iReceiveTotal));
                            if(iCopyLen<=0)
                            {
                                // A full receive buffer stops reading, and the bytes gathered so
                                // far still go to CheckComm.
                                break;
                            }
                            m_clsSerialComm.ReadData(btTmpData,iCopyLen);
                            for(int j=0;j<iCopyLen;j++)
                            {
                                btReadData[iReceiveTotal++]=btTmpData[j];
                            }
                            // Reading continues in up to five chunks, 300 ms apart, while the port
                            // still reports waiting data, so a reply arriving in pieces can be
                            // collected.
                            System.Threading.Thread.Sleep(300);
                            iReceiveTemp++;
                        }while((iWaitingLen=m_clsSerialComm.WaitingForData())>0 && iReceiveTemp<5);

                        // An invalid frame ends polling for this attempt, and the outer loop
                        // resends the request if an attempt remains.
                        if(!CheckComm(btReadData,btReturnOrder,ref iReadLen))
                        {
                            break;
                        }
                        else
                        {
                            // The address is rebuilt from bytes 6 down to 1, two decimal digits
                            // per byte; e.g. bytes 00,00,00,01,23,45 give 12345.
                            long lTmpDeviceNo=0;
                            //表号
                            lTmpDeviceNo=Brametia.Communications.Algorithm.BCDToInt(btReadData[6]);
                            lTmpDeviceNo=lTmpDeviceNo*100+Brametia.Communications.Algorithm.BCDToInt(btReadData[5]);
                            lTmpDeviceNo=lTmpDeviceNo*100+Brametia.Communications.Algorithm.BCDToInt(btReadData[4]);
                            lTmpDeviceNo=lTmpDeviceNo*100+Brametia.Communications.Algorithm.BCDToInt(btReadData[3]);
                            lTmpDeviceNo=lTmpDeviceNo*100+Brametia.Communications.Algorithm.BCDToInt(btReadData[2]);
                            lTmpDeviceNo=lTmpDeviceNo*100+Brametia.Communications.Algorithm.BCDToInt(btReadData[1]);

                            // A valid reply from a different address counts as a failed attempt,
                            // the same as a bad frame.
                            if(lTmpDeviceNo!=iDeviceNo)
                            {
                                break;
                            }
                            else
                            {
                                // The port is closed before returning so the next call can open it
                                // again.
                                m_clsSerialComm.Close();
                                return true;
                            }
                        }
                    }
                }
            }
            // Reached after both attempts fail; iReadLen keeps whatever CheckComm last set, if
            // anything.
            m_clsSerialComm.Close();
            return false;
        }

        /// <summary>
        /// 校验返回命令
        /// </summary>
        /// <param name="btReadData">数据</param>
        /// <param name="btReturnOrder">命令</param>
        /// <param name="iReadLen">信息长度</param>
        /// <returns>true:正确，false:不正确</returns>
        private bool CheckComm(byte []btReadData,byte btReturnOrder,ref int iReadLen)
        {
            // Validates a reply in btReadData and returns the frame length; on success the frame
            // is moved to the start of btReadData so callers can use fixed offsets.
            int iPos=0;
            int iDataLen=0;
            byte []btCheckData=new byte[256];
            byte []btTmpData=new byte[256];

            //复制数据
            for(int i=0;i<256;i++)
            {
                // Exactly 256 bytes are copied, which requires btReadData to be at least that
                // long.
                btTmpData[i]=btReadData[i];
            }

            //找到起始序符'h'
            iPos=0;
            // Finds the first 0x68; if there is none, iPos ends at 256.
            for(;iPos<256;iPos++)
            {
                //找到起始标识0x68
                if(btTmpData[iPos]==0x68)
                {
                    break;
                }
            }

            // A start after index 128 is rejected, which also covers the no-marker case (256) and
            // keeps iPos+9 inside the buffer.
            if(iPos>128)
            {
                return false;
            }

            //找到结束标志0x16
            iDataLen=btTmpData[iPos+9];
            // Rejects frames whose end marker would fall outside the buffer; e.g. start 0 with
            // length 4 puts the marker at index 15.
            if(iPos+iDataLen+11>=btTmpData.Length)
            {
                return false;
            }
            // The byte right after the checksum must be the end marker 0x16.
            if(btTmpData[iPos+iDataLen+11]!=0x16)
            {
                return false;
            }

            //复制用于校验的数据
            for(int i=0;i<iDataLen+10;i++)
            {
                // The same span GroupFrame sums: from the start marker through the end of the data
                // field, iDataLen+10 bytes.
                btCheckData[i]=btTmpData[iPos+i];
            }

            //判断校验码
            if(btTmpData[iPos+iDataLen+10]!=Brametia.Communications.Algorithm.Cal_Sum(btCheckData,(iDataLen+10)))
            {
                // A mismatch between the stored checksum and Cal_Sum over that span rejects the
                // frame.
                return false;
            }

            //判断功能码
            if(btTmpData[iPos+8]!=btReturnOrder)
            {
                // The function code byte, 8 bytes after the start, must equal the reply command
                // the caller expects, e.g. 0x91.
                return false;
            }

            //组帧通讯长度
            iReadLen=iDataLen+12;

            //复制返回的数据
            for(int i=0;i<iReadLen;i++)
            {
                // The frame is shifted so its start marker sits at index 0; bytes past iReadLen
                // keep whatever was received earlier.
                btReadData[i]=btTmpData[iPos+i];
            }
            return true;
        }
    }
}
