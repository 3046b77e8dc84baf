/*
 * Converts between a card entity and the native card data structure, and chooses which reader
 * library handles the card. Create picks a subclass from the configured reader kind. WriteCardData
 * and ReadCardData read the serial port from the registry, fill or unpack a CardDataStruct, and
 * call the abstract WriteCard or ReadCard, which subclasses bind to a native library. A native
 * status of 0 means success; any other status or any exception yields false.
 */
using System;

using Brametia.Files;

using Bus.Public;
using Bus.Entity;


namespace Bus.Card
{
	/// <summary>
	/// 创建日期:2006年8月14日
	/// 内容摘要:智能卡2.0操作类
	/// </summary>
    public abstract class Card20 : Card_Base
    {		
        /// <summary>
        /// 创建时间：2006年9月9日
        /// 功能描述：写卡接口
        /// </summary>
        /// <param name="srtCardData">卡的数据信息</param>
        /// <returns>状态值</returns>
        protected abstract int WriteCard(CardDataStruct srtCardData);

        /// <summary>
        /// 创建时间：2006年9月9日
        /// 功能描述：读卡接口
        /// </summary>
        /// <param name="srtCardData">卡的数据信息</param>
        /// <returns>状态值</returns>
        protected abstract int ReadCard(ref CardDataStruct srtCardData);

        /// <summary>
        /// 编写时间：2006年3月30日
        /// 内容摘要：写卡操作。
        /// </summary>
        /// <returns></returns>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // Starts from a zeroed struct, so every field not set below, including the whole
            // return-value block, reaches the native writer as 0.
            CardDataStruct srtCardData = new CardDataStruct();
            
            // Any exception below, such as a non-numeric port value, a missing native library or
            // an overflowing conversion, is caught and turned into false.
            try
            {
                //获取串口
                srtCardData.iPort = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));

                //获取写卡卡数据信息
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                srtCardData.srtUserPara.iUserNo = (int)clsCardEntity.m_iDeviceNo;
                srtCardData.srtUserPara.iAddress = (int)clsCardEntity.m_iDeviceAddress;
                // The amount is scaled to hundredths and rounded by Convert.ToInt32, so 12.34
                // becomes 1234; a result beyond int range throws and the write returns false.
                srtCardData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount * 100);
                // The card holds the saving count one lower than the entity does: 5 is written as
                // 4.
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo - 1;
                srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 100);
                // Limit and weak-prompt values are rounded to whole numbers without the times-100
                // scaling used for money fields.
                srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
                srtCardData.srtSysPara.iWeakAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);

                srtCardData.srtOtherPara.iLeaveAmount = Convert.ToInt32(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount * 100);
                srtCardData.srtOtherPara.iTotalAmount = Convert.ToInt32(clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount * 100);
                srtCardData.srtOtherPara.iCheckCount = clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo;

                //写卡。
                if (WriteCard(srtCardData) == 0)
                {
                    // Only a native status of exactly 0 counts as success.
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
        /// 编写时间：2006年3月30日
        /// 内容摘要：读卡操作。
        /// </summary>
        /// <returns></returns>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            // A zeroed struct with only the port set goes to the native reader, which fills the
            // rest through the ref parameter.
            CardDataStruct srtCardData = new CardDataStruct();

            // Registry, parse, native and database failures all return false, but entity fields
            // copied before the failure stay changed.
            try
            {
                //获取串口
                srtCardData.iPort = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
                //读取卡数据信息

                if (ReadCard(ref srtCardData) == 0)
                {
                    // The card kind is copied on every successful read; kind 1 takes the branch
                    // below and every other kind takes the else branch.
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;

                    //用户卡
                    if (srtCardData.iCardKind == 1)
                    {
                        clsCardEntity.m_iDeviceNo = srtCardData.srtUserPara.iUserNo;
                        clsCardEntity.m_iDeviceAddress = srtCardData.srtUserPara.iAddress;
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus = srtCardData.srtUserPara.srtReturnValue.iMagneticStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = srtCardData.srtUserPara.srtReturnValue.iMotStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtCardData.srtUserPara.srtReturnValue.iElectric;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = srtCardData.srtUserPara.srtReturnValue.iOverFlat;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus = srtCardData.srtUserPara.srtReturnValue.iStallStatus;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtReturnValue.iLeaveAmount;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtReturnValue.iTotalAmount;
                        // Undoes the write scaling: 1234 becomes 12.34.
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.iAmount / 100.0;

                        //获取电表编号
                        string[] cols = {"AC_MeterNo"};
                        // The condition arrays below are index-aligned, pairing each field with
                        // the operator, value and joiner at the same position; the last joiner is
                        // empty because no condition follows it.
                        string[] tabs = {"Account", "Price","AccountKind"};
                        string[] fileds = { "AC_PriceId", "P_AccKindId","AK_MeterId","AC_DeviceNo","AC_Enabled" };
                        string[] opers = new string[]{"=", " = ","=","=","="};
                        // The values for AC_PriceId and P_AccKindId are the names P_Id and AK_Id;
                        // the other three are literals, and the device number comes from the card
                        // just read.
                        string[] values = { "P_Id", "AK_Id","30",clsCardEntity.m_iDeviceNo.ToString(),"1" };
                        string[] rela = new string[] { "and", "and","and","and",""};
                        // The using block disposes the reader whether or not a row is found; rows
                        // come ordered by AC_Id.
                        using (System.Data.Common.DbDataReader reader = Brametia.DBServer.ServerFactory.CreateB(DBOper.Server).GetRecord(tabs, cols, fileds, opers, values, rela, "order by AC_Id"))
                        {
                            if (reader.Read())
                            {
                                // Only the first row is used, and a DBNull meter number makes
                                // Convert.ToInt32 throw, which becomes false.
                                clsCardEntity.m_iMeterNo = Convert.ToInt32(reader["AC_MeterNo"]);
                            }
                            else
                            {
                                // No matching account leaves the meter number at 0 rather than
                                // failing the read.
                                clsCardEntity.m_iMeterNo = 0;
                            }
                        }

                    }
                    else
                    {
                        // For non-user kinds the device number still comes from the user block;
                        // the address, amount and return values are not copied.
                        clsCardEntity.m_iDeviceNo = srtCardData.srtUserPara.iUserNo;
                        // The stored amount and the two other-parameter amounts divide by 100.0
                        // back to currency units, while weak prompt and limit stay whole, matching
                        // how the write rounds them.
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount / 100.0;
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWeakAmount;
                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount;

                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount = srtCardData.srtOtherPara.iTotalAmount / 100.0;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount = srtCardData.srtOtherPara.iLeaveAmount / 100.0;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo = srtCardData.srtOtherPara.iCheckCount;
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
        /// 编写时间：2006年3月30日
        /// 内容摘要：创建相应读卡器类型的卡对象
        /// </summary>
        public static Card20 Create()
        {
            // The file is read from the application directory, and its trimmed DefaultReader
            // value, or "0", is passed as the third argument of the ReaderKind registry read.
            IniFile obFile = new IniFile( FileOperate .GetApplicationDir () + FileOper.ResFileName );
            // There is no try block here, so a non-numeric value makes int.Parse throw out of
            // Create to its caller.
            int iKind = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "ReaderKind", obFile.ReadFile("CustomerInfo", "DefaultReader", "0").Trim()));

            // Kind 8 selects QsCard20; any other number, including 0, selects T5557Card20.
            if (iKind == 8)
            {
                return new QsCard20();
            }
            else
            {
                return new T5557Card20();
            }
        }

        #region 卡类型结构

        /// <summary>
        /// These structs are marshalled to native code with the default sequential layout, so field
        /// order and types must match the native side; reordering or adding a field shifts what the
        /// library reads.
        /// </summary>
        protected struct ReturnValueStruct
        {
            public int iTotalAmount;     //冲正值---累计金额
            public int iLeaveAmount;     //冲负的值---剩余金额
            public int iMotStatus;       //电机状态
            public int iElectric;        //电池电压
            public int iStallStatus;     //堵转状态
            public int iMagneticStatus;  //强磁状态
            public int iOverFlat;        //过流状态
            public int iFlag;            //标志位
        }

        protected struct UserParaStruct
        {
            public int iUserNo;                 //用户具体的号码
            public int iAddress;                //地址
            public int iAmount;                 //冲值金额
            public int iSavingNo;               //节气门已冲次数
            public ReturnValueStruct srtReturnValue;  //返回值参数
        };

        protected struct SysParaStruct
        {
            public int iWeakAmount;     //弱电提示金额
            public int iLimitAmount;    //限量用气气量定额值
            public int iStoredAmount;   //底量金额
        };

        protected struct OtherParaStruct
        {
            public int iLeaveAmount;   //剩余金额
            public int iTotalAmount;   //累计金额
            public int iCheckCount;    //检查次数
        };

        /// <summary>
        /// This single block goes whole to WriteCard by value and to ReadCard by ref; iPort is set
        /// before either call.
        /// </summary>
        protected struct CardDataStruct
        {
            public int iPort;                  //串口
            public int iCardKind;              //卡类型
            public SysParaStruct srtSysPara;   //系统参数卡参数
            public UserParaStruct srtUserPara;  //用户参数卡参数
            public OtherParaStruct srtOtherPara;//其它参数
        }

        #endregion
    }
}
