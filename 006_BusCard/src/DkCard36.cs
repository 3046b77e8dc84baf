/*
 * Moves data between a CardEntity and a card handled through the native DkCard36.dll.
 * WriteCardData copies the entity into one nested CardDataStruct, rounding amounts to int and
 * filling only the meter slot chosen by m_iOperateBlock, then passes the struct by value to
 * WriteCard. ReadCardData sends a zeroed struct by reference to ReadCard and copies either the
 * three meter slots or the system, other and time fields back, depending on the card kind
 * returned. Both read the serial port number from the registry first. Both treat a native return
 * of 0 as success, and any other code or any exception as false.
 */
using System;
using System.Data.OleDb;
using Brametia.DBServer;

namespace Bus.Card
{
	/// <summary>
	/// 这个类是通用36卡工具一个专门卡类，提供所有服务。
	/// </summary>
	public class DkCard36:Bus.Card.Card_Base
	{
		/// <summary>
		/// Native entry points. Writing passes the struct by value, and reading passes it by
		/// reference so the library can fill it in. Callers treat a return of 0 as success.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("DkCard36.dll",CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern int WriteCard(CardDataStruct srtCardData);
		[System.Runtime.InteropServices.DllImport("DkCard36.dll",CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern int ReadCard(ref CardDataStruct srtCardData);
		
		/// <summary>
		/// The marshaler lays the fields out in declaration order, with the nested structs placed
		/// inline. Reordering, adding or removing a field here or in any nested struct changes the
		/// memory the native library reads and writes.
		/// </summary>
		protected struct CardDataStruct
		{
			public int iPort;
			public int iEncrypFlag;
			public int iCardKind;
			public int iBlock;

			public SysParaStruct srtSysPara;
			public UserParaStruct srtUserPara;
			public OtherParaStruct srtOtherPara;
		}
		/// <summary>
		/// System parameters. Every amount travels as a whole int after rounding on write.
		/// </summary>
		protected struct SysParaStruct
		{
			public int iSysCode;
			public int iMeterKind;
			public int iLimitAmount;
			public int iStoredAmount;
			public int iWeakPrompt;
			public int iStrongPrompt;
			public int iEleNum;
			public int iEleLevel;
		}
		/// <summary>
		/// One user number plus three meter slots. They match operate blocks 1, 2 and 3 in
		/// WriteCardData, and all three are copied back by ReadCardData for kind 1 cards.
		/// </summary>
		protected struct UserParaStruct
		{
			public int iUserNo;
			public MeterParaStruct srtFirstMeter;
			public MeterParaStruct srtSecondMeter;
			public MeterParaStruct srtThirdMeter;
		}
		/// <summary>
		/// On write, only the slot selected by the operate block gets an amount and saving number.
		/// srtReturnValue is filled only by the native read.
		/// </summary>
		protected struct MeterParaStruct
		{
			//write para
			public int iAmount;
			public int iSavingNo;

			//read para
			public ReturnValueStruct srtReturnValue;
		}
		protected struct ReturnValueStruct
		{	//read para
			public int iMotStatus;
			public int iSetFlag;
			public int iUserFlag;
			public int iTotalAmount;
			public int iLeaveAmount;
			public int iChargeAmount;
			public int iOverFlatAmount;
			public int iFlag;
		}
		/// <summary>
		/// Read-back status fields plus a time stamp. On write, only the six time fields are set,
		/// with a two-digit year.
		/// </summary>
		protected struct OtherParaStruct
		{
			//read
			public int iMotStatus;
			public int iSetFlag;
			public int iUserFlag;
			public int iSavingNo;
			public int iTotalAmount;
			public int iLeaveAmount;
			public int iChargeAmount;
			public int iOverFlatAmount;
			public int iQueryFlag;
			public int iMeterCode;

			public int iYear;
			public int iMonth;
			public int iDay;
			public int iHour;
			public int iMin;
			public int iSec;
		}

		#region 覆盖基类的方法
				
		/// <summary>
		/// Returns true only when WriteCard returns 0. Several inputs throw before any write and
		/// end in false: a null entity member, a non-numeric SerialPort registry value, or an
		/// amount outside the int range.
		/// </summary>
		public override bool WriteCardData(Bus.Entity.CardEntity clsCardEntity)
		{		
			try
			{
			    CardDataStruct srtWriteData = new CardDataStruct();				
				srtWriteData.iCardKind = clsCardEntity.m_iCardKind;
				srtWriteData.iBlock = clsCardEntity.m_iOperateBlock;

                // A missing SerialPort value falls back to "0", giving port 0. A non-numeric value
                // makes int.Parse throw, so the method returns false.
                srtWriteData.iPort = int.Parse(Brametia.Files.RegEdit.ReadLocalMachine(Bus.Public.FileOper.RegKeyName, "SerialPort", "0"));

				srtWriteData.srtSysPara.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;

				// Convert.ToInt32 rounds to the nearest integer, with halves going to the even
				// neighbour: 12.5 becomes 12 and 13.5 becomes 14.
				srtWriteData.srtSysPara.iLimitAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dLimitAmount);
				srtWriteData.srtSysPara.iStoredAmount = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount);
				srtWriteData.srtSysPara.iWeakPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
				srtWriteData.srtSysPara.iStrongPrompt = Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt);
				// Arithmetic is done in double and the cast truncates. With m_iMeterNum 1 and
				// m_dEleLevel 10, 166666720 / 1 / 10 / 220 = 75757.6, plus 1 gives 75758.6, which
				// truncates to 75758, and 75758 % 256 = 238. For positive inputs, the stored value
				// therefore lies between 0 and 255.
				srtWriteData.srtSysPara.iEleLevel = (int)(1.6666672e+08/clsCardEntity.m_clsSystemPara.m_iMeterNum/clsCardEntity.m_clsSystemPara.m_dEleLevel/220+1)%256;
                srtWriteData.srtSysPara.iEleNum = clsCardEntity.m_clsSystemPara.m_iMeterNum;

				srtWriteData.srtSysPara.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;
				// Only the last two digits of the year go to the card, so 2024 becomes 24.
				srtWriteData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear%100;
				srtWriteData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
				srtWriteData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
				srtWriteData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
				srtWriteData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
				srtWriteData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;

				// The user number is written whichever block is selected.
				srtWriteData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
				// Only the block named by m_iOperateBlock gets an amount and saving number, and
				// the other two slots stay zero from the initializer. A value outside 1 to 3 still
				// writes the card, with all three slots zero.
				if (clsCardEntity.m_iOperateBlock == 1)
				{
					srtWriteData.srtUserPara.srtFirstMeter.iAmount =  Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount);
					srtWriteData.srtUserPara.srtFirstMeter.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;
				}
				else if (clsCardEntity.m_iOperateBlock == 2)
				{
					srtWriteData.srtUserPara.srtSecondMeter.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount);
					srtWriteData.srtUserPara.srtSecondMeter.iSavingNo = clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_iSavingNo;
				}
				else if (clsCardEntity.m_iOperateBlock == 3)
				{
					srtWriteData.srtUserPara.srtThirdMeter.iAmount =  Convert.ToInt32(clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount);
					srtWriteData.srtUserPara.srtThirdMeter.iSavingNo = clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_iSavingNo;
				}

				// The struct is passed by value, so the native call works on a copy and nothing is
				// read back here.
				if (WriteCard(srtWriteData) == 0) 
					return true;
				else
					return false;
			
			}
			catch
			{
				return false;
			}		
		}
		
		/// <summary>
		/// Returns true when ReadCard returns 0 and the entity has been updated in place. A nonzero
		/// code returns false and leaves the entity untouched. An exception also returns false.
		/// </summary>
		public override bool ReadCardData(ref Bus.Entity.CardEntity clsCardEntity)
		{
			CardDataStruct srtReadData = new CardDataStruct();

			try
			{

                // Only the port is set before reading. Kind, block and every data field start at
                // zero.
                srtReadData.iPort = int.Parse(Brametia.Files.RegEdit.ReadLocalMachine(Bus.Public.FileOper.RegKeyName, "SerialPort", "0"));
			
				if (ReadCard(ref srtReadData) == 0) 
				{
			
					// The card kind is copied first so callers can tell which branch filled the
					// entity.
					clsCardEntity.m_iCardKind = srtReadData.iCardKind;
					// Kind 1 fills the user number and all three meter slots. Any other kind fills
					// the system, other and time fields. Entity fields outside the chosen branch
					// keep whatever values they held before.
					if (srtReadData.iCardKind == 1)
					{
            
						clsCardEntity.m_iMeterNo = srtReadData.srtUserPara.iUserNo;
		
						//块一
						//读出参数
						clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtReadData.srtUserPara.srtFirstMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount = srtReadData.srtUserPara.srtFirstMeter.srtReturnValue.iChargeAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount = srtReadData.srtUserPara.srtFirstMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = srtReadData.srtUserPara.srtFirstMeter.srtReturnValue.iTotalAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount = srtReadData.srtUserPara.srtFirstMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus = srtReadData.srtUserPara.srtFirstMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag = srtReadData.srtUserPara.srtFirstMeter.srtReturnValue.iUserFlag;
						clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = (double)(srtReadData.srtUserPara.srtFirstMeter.iAmount/1.0);//除1为了convert
						//块二
						//读出参数
						clsCardEntity.m_clsMeterPara2.m_iReturnFlag = srtReadData.srtUserPara.srtSecondMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dChargeAmount = srtReadData.srtUserPara.srtSecondMeter.srtReturnValue.iChargeAmount;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dLeaveAmount = srtReadData.srtUserPara.srtSecondMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dTotalAmount = srtReadData.srtUserPara.srtSecondMeter.srtReturnValue.iTotalAmount;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_dOverflatAmount = srtReadData.srtUserPara.srtSecondMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iMotStatus = srtReadData.srtUserPara.srtSecondMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara2.m_clsReadPara.m_iUserFlag = srtReadData.srtUserPara.srtSecondMeter.srtReturnValue.iUserFlag;
						clsCardEntity.m_clsMeterPara2.m_clsWritePara.m_dAmount = (double)(srtReadData.srtUserPara.srtSecondMeter.iAmount/1.0);//除1为了convert
						//块三
						//读出参数
						clsCardEntity.m_clsMeterPara3.m_iReturnFlag = srtReadData.srtUserPara.srtThirdMeter.srtReturnValue.iFlag;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dChargeAmount = srtReadData.srtUserPara.srtThirdMeter.srtReturnValue.iChargeAmount;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dLeaveAmount = srtReadData.srtUserPara.srtThirdMeter.srtReturnValue.iLeaveAmount;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dTotalAmount = srtReadData.srtUserPara.srtThirdMeter.srtReturnValue.iTotalAmount;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_dOverflatAmount = srtReadData.srtUserPara.srtThirdMeter.srtReturnValue.iOverFlatAmount;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iMotStatus = srtReadData.srtUserPara.srtThirdMeter.srtReturnValue.iMotStatus;
						clsCardEntity.m_clsMeterPara3.m_clsReadPara.m_iUserFlag = srtReadData.srtUserPara.srtThirdMeter.srtReturnValue.iUserFlag;
						clsCardEntity.m_clsMeterPara3.m_clsWritePara.m_dAmount = (double)(srtReadData.srtUserPara.srtThirdMeter.iAmount/1.0);//除1为了convert
						

					}
					else
					{
                        // In this branch, m_dEleLevel receives the stored iEleLevel value
                        // directly. It is not run back through the formula used in WriteCardData.
                        clsCardEntity.m_iMeterNo = srtReadData.srtUserPara.iUserNo;

						clsCardEntity.m_clsSystemPara.m_iSysCode = srtReadData.srtSysPara.iSysCode;
						clsCardEntity.m_clsSystemPara.m_dStoredAmount = srtReadData.srtSysPara.iStoredAmount;
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt = srtReadData.srtSysPara.iWeakPrompt;
						clsCardEntity.m_clsSystemPara.m_dStrongPrompt = srtReadData.srtSysPara.iStrongPrompt;
						clsCardEntity.m_clsSystemPara.m_dLimitAmount = srtReadData.srtSysPara.iLimitAmount;

						// The block number comes back only for cards other than kind 1.
						clsCardEntity.m_iOperateBlock = srtReadData.iBlock;

						clsCardEntity.m_clsSystemPara.m_iMeterNum = srtReadData.srtSysPara.iEleNum;
						clsCardEntity.m_clsSystemPara.m_dEleLevel = srtReadData.srtSysPara.iEleLevel;
					
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount = srtReadData.srtOtherPara.iTotalAmount;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount = srtReadData.srtOtherPara.iLeaveAmount;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount = srtReadData.srtOtherPara.iChargeAmount;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dOverflatAmount = srtReadData.srtOtherPara.iOverFlatAmount;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo = srtReadData.srtOtherPara.iSavingNo;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iMotStatus = srtReadData.srtOtherPara.iMotStatus;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSetFlag = srtReadData.srtOtherPara.iSetFlag;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iUserFlag = srtReadData.srtOtherPara.iUserFlag;
						clsCardEntity.m_clsOtherPara.m_iQueryFlag = srtReadData.srtOtherPara.iQueryFlag;

						// The year stays as the two digits read from the card, for example 24
						// rather than 2024.
						clsCardEntity.m_clsTimePara.m_iYear = srtReadData.srtOtherPara.iYear;
						clsCardEntity.m_clsTimePara.m_iMonth = srtReadData.srtOtherPara.iMonth;
						clsCardEntity.m_clsTimePara.m_iDay = srtReadData.srtOtherPara.iDay;
						clsCardEntity.m_clsTimePara.m_iHour = srtReadData.srtOtherPara.iHour;
						clsCardEntity.m_clsTimePara.m_iMinute = srtReadData.srtOtherPara.iMin;
						clsCardEntity.m_clsTimePara.m_iSecond = srtReadData.srtOtherPara.iSec;
					}
					return true;
				}
				else 
					return false;
			}
			catch
			{
				return false;
			}
		}
		#endregion
	}//Class End
}//Namespace End
