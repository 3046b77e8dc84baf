/*
 * Moves card data between a CardEntity and a card reader through two native libraries.
 * WriteCardData flattens the entity into the nested CardDataStruct, turning decimal amounts into
 * integers, some of them scaled by 100, and passes it to DkCard25.dll. ReadCardData passes the
 * same struct by reference and maps the filled fields back, with the card kind deciding which
 * entity fields are set. ReadQueryCard skips the structs and reads raw bytes through dcic32.dll by
 * opening, checking, typing, reading and closing the device in that order. All three take the port
 * from the registry value "SerialPort", defaulting to "0", and report failure by returning false.
 */
using System;
using System.Runtime.InteropServices;
using Brametia.Files;
using Bus.Entity;
using Bus.Public;

namespace Bus.Card
{
    /// <summary>
    /// DK卡
    /// </summary>
    public class DkCard25:Card_Base 
    {
        #region 结构定义
        /// <summary>
        /// The one block exchanged with DkCard25.dll. C# structs use sequential layout by default,
        /// so field order and types here set the native memory layout: reordering, adding or
        /// retyping a field, including inside the nested structs, changes what the library reads
        /// and writes.
        /// </summary>
        protected struct CardDataStruct
        {
            /// <summary>
            /// 串口
            /// </summary>
            public int iPort;
            /// <summary>
            /// 卡类型
            /// </summary>
            public int iCardKind;
            /// <summary>
            /// 系统参数
            /// </summary>
            public SysParaStruct srtSysPara;
            /// <summary>
            /// 用户参数
            /// </summary>
            public UserParaStruct srtUserPara ;
            /// <summary>
            /// 参数
            /// </summary>
            public OtherParaStruct srtOtherPara ;
        }
        /// <summary>
        /// Amount fields travel as integers holding hundredths, as WriteCardData and ReadCardData
        /// scale them. iCount, iQueryFlag and iChangeFlag are only read back. WriteCardData leaves
        /// them at zero.
        /// </summary>
        protected struct OtherParaStruct
        {
            /// <summary>
            /// 节能标志
            /// </summary>
            public int iSavingNo;  
            /// <summary>
            /// 累计购电量
            /// </summary>
            public int iTotalAmount; 
            /// <summary>
            /// 剩余量
            /// </summary>
            public int iLeaveAmount; 
            /// <summary>
            /// 透支
            /// </summary>
            public int iOverFlatAmount; 
            /// <summary>
            /// 查询次数
            /// </summary>
            public int iCount; 
            /// <summary>
            /// 查询标志
            /// </summary>
            public int iQueryFlag;    
            /// <summary>
            /// 更改变量
            /// </summary>
            public int iChangeFlag; 
        
        } 
        /// <summary>
        /// Nested inside UserParaStruct. Only ReadCardData reads it, and only for card kind 0x01.
        /// The amounts are hundredths, like the other amount fields.
        /// </summary>
        protected struct ReturnValueStruct
        {
            /// <summary>
	        /// 累计购电
	        /// </summary>
	        public int iTotalAmount;
        	
	        /// <summary>
            /// 剩余量
	        /// </summary>
	        public int iLeaveAmount;
        	
	        /// <summary>
	        /// 透支
	        /// </summary>
	        public int iOverFlatAmount;
        	
	        /// <summary>
            /// 标志
	        /// </summary>
	        public int  iFlag;
        }

        /// <summary>
        /// iStoredAmount and iLevel carry hundredths. iLimitAmount, iWeakPrompt, iStrongPrompt and
        /// iOverFlat carry whole values with no scaling in either direction.
        /// </summary>
        protected struct SysParaStruct
        {
	        /// <summary>
	        /// 系统代码
	        /// </summary>
	        public int iSysCode;
        	
	        /// <summary>
	        /// 购电上限
	        /// </summary>
	        public int iLimitAmount;
        	
	        /// <summary>
	        /// 电控能存储的电量
	        /// </summary>
	        public int iStoredAmount;
        	
	        /// <summary>
	        /// 弱告警值
	        /// </summary>
	        public int iWeakPrompt;	
        	
	        /// <summary>
	        /// 强告警值
	        /// </summary>
	        public int iStrongPrompt;	
        	
	        /// <summary>
	        /// 透支上限
	        /// </summary>
	        public int iOverFlat;
        	
	        /// <summary>
	        /// 电控电量缩小级
	        /// </summary>
	        public int iLevel;
        }
     
        /// <summary>
        /// iAmount is in hundredths. srtReturnValue is left zeroed on write and filled by the
        /// library on read.
        /// </summary>
        protected struct UserParaStruct
        {
        	
            /// <summary>
	        /// 表号
	        /// </summary>
	        public int iUserNo;
        	
	        /// <summary>
            /// 购电量
	        /// </summary>
	        public int iAmount;
        	
	        /// <summary>
	        /// 节能段号
	        /// </summary>
	        public int iSavingNo;
        	
	        /// <summary>
            /// 返回值
	        /// </summary>
	        public ReturnValueStruct srtReturnValue;
        }
        #endregion


        #region DLL导入声明

        /// <summary>
        /// Taken by value, so no changes the library makes reach the caller. A return of 0 means
        /// success to WriteCardData.
        /// </summary>
        [DllImport("DkCard25.dll", CharSet = CharSet.Auto)]
        static extern int WriteCard(CardDataStruct srtCardData);

        // 读卡数据
        [DllImport("DkCard25.dll", CharSet = CharSet.Auto)]
        static extern int ReadCard(ref CardDataStruct srtCardData);


        // 初始化端口
        [DllImport("dcic32.dll", CharSet = CharSet.Auto)]
        static extern int IC_InitComm(System.Int16 Port);

        // 关闭端口
        [DllImport("dcic32.dll", CharSet = CharSet.Auto)]
        static extern System.Int16 IC_ExitComm(int iDevice);
        //  显示状态
        [DllImport("dcic32.dll", CharSet = CharSet.Auto)]
        static extern System.Int16 IC_Status(int iDevice);
        // 检卡
        [DllImport("dcic32.dll", CharSet = CharSet.Auto)]
        static extern int IC_CheckCard(int iDevice);
        //  初始化型号
        [DllImport("dcic32.dll", CharSet = CharSet.Auto)]
        static extern System.Int16 IC_InitType(int iDevice, System.Int16 TypeNo);
        // 读卡数据
        [DllImport("dcic32.dll", CharSet = CharSet.Auto)]
        static extern System.Int16 IC_Read(int iDevice, System.Int16 Offset,System.Int16 len,byte[] DataBuffer);

        
        #endregion
        
        /// <summary>
        /// 读查看卡
        /// </summary>
        /// <param name="btCardData"></param>
        public bool ReadQueryCard(byte[] btCardData)
        {
            // Starts at 0 so the catch block has a value to pass to IC_ExitComm even if the
            // exception comes before IC_InitComm.
            int iDevice=0;
            try
            {
                // int.Parse throws on a non-numeric registry value. The catch below turns that
                // into false.
                int port = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));
                // A stored 0 takes its own branch and passes the fixed value 100 instead of a port
                // index.
                if (port == 0)
                {
                    iDevice = IC_InitComm(100);
                    // A handle of zero or less means the device did not open. Nothing needs
                    // closing yet, so this returns directly.
                    if (iDevice <= 0)
                    {
                        return false;
                    }
                }
                else
                {
                    // Other stored values are decremented before use, so a stored 3 opens index 2.
                    iDevice = IC_InitComm((short)(port - 1));
                    if (iDevice <= 0)
                    {
                        return false;
                    }
                }

                // From here on, each step that returns nonzero closes the device before returning
                // false, so an open handle is not left behind.
                if (IC_Status(iDevice) != 0)
                {
                    IC_ExitComm(iDevice);
                    return false;
                }
                if (IC_InitType(iDevice, 0x40) != 0)
                {
                    IC_ExitComm(iDevice);
                    return false;
                }
                // Reads 2048 bytes from offset 0 into the caller's buffer, which is not allocated
                // here and must be sized for that length.
                if (IC_Read(iDevice, 0, 2048, btCardData) != 0)
                {
                    IC_ExitComm(iDevice);
                    return false;
                }
                // On success the device is also closed before returning true.
                IC_ExitComm(iDevice);
                
                return true;

            }
            catch
            {
                // Any exception after the port is opened still closes that handle. An exception
                // before it passes 0.
                IC_ExitComm(iDevice);
                return false;
            }


        }


        /// <summary>
        /// 写卡信息
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        public override bool WriteCardData(CardEntity clsCardEntity)
        {
            // Every field not set below stays zero, including the whole srtUserPara.srtReturnValue
            // and srtOtherPara's iOverFlatAmount, iCount, iQueryFlag and iChangeFlag.
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                srtCardData.iCardKind = clsCardEntity.m_iCardKind;
                // Only the raw registry number is passed here. Unlike ReadQueryCard, it is not
                // decremented and 0 gets no special case.
                srtCardData.iPort = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));

                srtCardData.srtSysPara.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
                // Limit, both prompt values and the overflow limit are rounded to whole numbers
                // without scaling, so 99.6 becomes 100.
                srtCardData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
                // Scaled to hundredths. Convert.ToInt32 rounds half to even, so 0.125 becomes 12.5
                // and then 12, while 12.5 becomes 1250. A value outside the int range throws
                // OverflowException, which makes the method return false.
                srtCardData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 100);
                srtCardData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
                srtCardData.srtSysPara.iStrongPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt);
                srtCardData.srtSysPara.iLevel = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dEleLevel * 100);
                srtCardData.srtSysPara.iOverFlat = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dOverFlat);

                srtCardData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;

                // The amount to write, in hundredths. For example, 30.25 is sent as 3025.
                srtCardData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount * 100);
                srtCardData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

                // The values already read from the meter are written back into the
                // other-parameters block, so a caller is expected to fill m_clsReadPara before
                // writing.
                srtCardData.srtOtherPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSavingNo;
                srtCardData.srtOtherPara.iLeaveAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount * 100);
                srtCardData.srtOtherPara.iTotalAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount * 100);

                // 写卡
                if (WriteCard(srtCardData) == 0)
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
        /// 读卡信息
        /// </summary>
        /// <param name="clsCardEntity"></param>
        /// <returns></returns>
        public override bool ReadCardData(ref CardEntity clsCardEntity)
        {
            // Only iPort is set before the call. The library fills the rest through the ref
            // parameter.
            CardDataStruct srtCardData = new CardDataStruct();
            try
            {
                srtCardData.iPort = int.Parse(RegEdit.ReadLocalMachine(FileOper.RegKeyName, "SerialPort", "0"));

                // 读卡
                if (ReadCard(ref srtCardData) == 0)
                {
                    clsCardEntity.m_iCardKind = srtCardData.iCardKind;
                    // Card kind 0x01 fills the meter number and the user-side return values. Every
                    // other kind fills the system and other-parameter blocks instead, so the
                    // entity fields of the branch not taken keep whatever they held before.
                    if (srtCardData.iCardKind == 0x01)
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;
                        clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtCardData.srtUserPara.srtReturnValue.iFlag;
                        // Divides by 100.0 to undo the scaling from the write, so 3025 becomes
                        // 30.25.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtCardData.srtUserPara.srtReturnValue.iLeaveAmount / 100.0;
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtCardData.srtUserPara.srtReturnValue.iTotalAmount / 100.0;
                        // The overflow amount from the return block is stored in m_dChargeAmount.
                        clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = srtCardData.srtUserPara.srtReturnValue.iOverFlatAmount / 100.0;
                        clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = srtCardData.srtUserPara.iAmount / 100.0;
                    }

                    else
                    {
                        clsCardEntity.m_iMeterNo = srtCardData.srtUserPara.iUserNo;

                        clsCardEntity.m_clsSystemPara.m_iSysCode = srtCardData.srtSysPara.iSysCode;
                        clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtCardData.srtSysPara.iStoredAmount / 100.0;
                        // Prompt, limit and overflow values come back unscaled, matching the
                        // whole-number rounding in WriteCardData.
                        clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtCardData.srtSysPara.iWeakPrompt;
                        clsCardEntity.m_clsSystemPara.m_dStrongPrompt = srtCardData.srtSysPara.iStrongPrompt;
                        clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtCardData.srtSysPara.iLimitAmount;
                        clsCardEntity.m_clsSystemPara.m_dOverFlat = srtCardData.srtSysPara.iOverFlat;
                        // Level and stored amount are divided by 100, the inverse of the scaling
                        // in WriteCardData.
                        clsCardEntity.m_clsSystemPara.m_dEleLevel = srtCardData.srtSysPara.iLevel / 100.0;

                        clsCardEntity.m_clsOtherPara.m_iQueryFlag = srtCardData.srtOtherPara.iQueryFlag;
                        clsCardEntity.m_clsOtherPara.m_iChangeFlag = srtCardData.srtOtherPara.iChangeFlag;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount = srtCardData.srtOtherPara.iOverFlatAmount / 100.0;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount = srtCardData.srtOtherPara.iTotalAmount / 100.0;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount = srtCardData.srtOtherPara.iLeaveAmount / 100.0;
                        clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo = srtCardData.srtOtherPara.iSavingNo;
                        // The query count is copied as is. Only this read path sets it.
                        clsCardEntity.m_clsOtherPara.m_iQueryCount = srtCardData.srtOtherPara.iCount;
                    }

                    return true;
                }
                else
                {
                    // A nonzero result from ReadCard returns false without changing the entity.
                    return false;
                }
            }
            catch
            {
                // Exceptions such as a non-numeric registry value end here. Entity fields set
                // before the exception keep their new values.
                return false;

            }
        }


    }
}
