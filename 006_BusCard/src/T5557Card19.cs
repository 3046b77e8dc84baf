using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Brametia.Communications;
using Bus.Public;
using Bus.Entity;
using Brametia.DBServer;
using Brametia.Files;

namespace Bus.Card
{
	internal class T5557Card19 : Bus.Card.Card_Base
	{	
		/// <summary>
		/// One SerialComm serves every command. ExcuteComm opens it and closes it again on each
		/// call.
		/// </summary>
		public SerialComm m_clsSerialComm = null;	

		[DllImport("T5557Card19.dll")]
		private static extern Int32 WriteCard(CardDataStruct srtCardData);
		[DllImport("T5557Card19.dll")]
		private static extern Int32 ReadCard(ref CardDataStruct srtCardData);

		/// <summary>
		/// These structs are passed to the card library, so the field order and Int32 sizes set the
		/// memory layout it reads. Reordering fields changes what the library sees.
		/// </summary>
		private struct  SysParaStruct
		{
			public Int32 iSysCode;
			public Int32 iWeakAmount;
			public Int32 iStrongAmount;
			public Int32 iStoredAmount;
			public Int32 iLevel;
		};

		private struct  ReturnValueStruct
		{
			public Int32 iLeaveAmount;
			public Int32 iOverFlat;
			public Int32 iFlag;
		};

		private struct  UserParaStruct
		{
			public Int32 iUserNo;
			public Int32 iAmount;
			public Int32 iSavingNo;
			public ReturnValueStruct srtReturnValue;
		};

		private struct  OtherParaStruct
		{
			public Int32 iTotalAmount;
			public Int32 iLeaveAmount;
			public Int32 iChargeAmount;
			public Int32 iOverFlat;
			public Int32 iQueryFlag;
			public Int32 iChangeFlag;
			public Int32 iSavingNo;
		}; 
		private struct  CardDataStruct
		{
			public Int32 iCardKind;
			public SysParaStruct srtSysPara;
			public UserParaStruct srtUserPara;
			public OtherParaStruct srtOtherPara;
		}; 

		public T5557Card19()
		{
			
			m_clsSerialComm = new SerialComm();
		}

		/// <summary>
		/// Copies the entity into the card layout and writes it through the card library. Only a
		/// library result of 0 counts as success. Exceptions, including Convert overflow, return
		/// false.
		/// </summary>
		public override bool WriteCardData(Bus.Entity.CardEntity clsCardEntity)
		{
			T5557Card19.CardDataStruct srtCardData = new CardDataStruct();
	
			try
			{
				srtCardData.iCardKind=clsCardEntity.m_iCardKind;

				srtCardData.srtUserPara.iUserNo=clsCardEntity.m_iMeterNo;
				// Amounts go on the card in tenths. For example, 12.3 becomes 123. Convert.ToInt32
				// rounds halves to even.
				srtCardData.srtUserPara.iAmount=System.Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount * 10);
				// The card stores the saving number zero-based, while the entity uses one-based
				// numbers. ReadCardData adds the 1 back.
				srtCardData.srtUserPara.iSavingNo=clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo-1;

				srtCardData.srtSysPara.iSysCode=clsCardEntity.m_clsSystemPara.m_iSysCode;
				// The prompt amounts and the level are written as whole numbers, not in tenths, so
				// any fraction is rounded away.
				srtCardData.srtSysPara.iStrongAmount =System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStrongPrompt);
				srtCardData.srtSysPara.iWeakAmount  =System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dWeakPrompt);
				srtCardData.srtSysPara.iStoredAmount =System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dStoredAmount * 10);
				srtCardData.srtSysPara.iLevel=System.Convert.ToInt32(clsCardEntity.m_clsSystemPara.m_dEleLevel);
				

				if(WriteCard(srtCardData)==0)
					return true;
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Fills the entity from a card. Card kind 1 fills user and return values. Any other kind
		/// fills system and other values. Fields of the branch not taken are left unchanged.
		/// </summary>
		public override bool ReadCardData(ref Bus.Entity.CardEntity clsCardEntity)
		{
			T5557Card19.CardDataStruct srtCardData = new CardDataStruct();
	
			try
			{
				if(ReadCard(ref srtCardData)==0)
				{
					clsCardEntity.m_iCardKind=srtCardData.iCardKind;
					if(srtCardData.iCardKind==1)
					{
						clsCardEntity.m_iMeterNo=srtCardData.srtUserPara.iUserNo;
						clsCardEntity.m_clsMeterPara1.m_iReturnFlag=srtCardData.srtUserPara.srtReturnValue.iFlag;
						// Dividing by 10.0 turns the stored tenths back into amounts. For example,
						// 123 becomes 12.3.
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount=(double)(srtCardData.srtUserPara.srtReturnValue.iLeaveAmount/10.0);
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat=srtCardData.srtUserPara.srtReturnValue.iOverFlat;
						clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount=(double)(srtCardData.srtUserPara.iAmount/10.0);
					}
					else
					{
						clsCardEntity.m_iMeterNo=srtCardData.srtUserPara.iUserNo;
						clsCardEntity.m_clsSystemPara.m_iSysCode=srtCardData.srtSysPara.iSysCode;
						clsCardEntity.m_clsSystemPara.m_dStoredAmount =(double)(srtCardData.srtSysPara.iStoredAmount / 10.0);

						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dTotalAmount =(double)(srtCardData.srtOtherPara.iTotalAmount /10.0);
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dLeaveAmount =(double)(srtCardData.srtOtherPara.iLeaveAmount/10.0);
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_dChargeAmount =(double)(srtCardData.srtOtherPara.iChargeAmount/10.0);
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iSavingNo=srtCardData.srtOtherPara.iSavingNo+1;
						clsCardEntity.m_clsOtherPara.m_iQueryFlag=srtCardData.srtOtherPara.iQueryFlag;
						clsCardEntity.m_clsOtherPara.m_clsReadPara.m_iOverFlat=srtCardData.srtOtherPara.iOverFlat;
						clsCardEntity.m_clsOtherPara.m_iChangeFlag=srtCardData.srtOtherPara.iChangeFlag;
					}
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Runs one meter command chosen by m_iCardKind and fills the entity from the reply.
		/// Unknown kinds and any exception return false. Reply offsets below assume CheckComm has
		/// moved the frame to index 0, so the data bytes begin at index 3.
		/// </summary>
		public override bool OperateMeter(ref Bus.Entity.CardEntity clsCardEntity)
		{
			Byte []btSendData = new Byte[256];
			Byte []btGroupData = new Byte[256];
			Int32 iGroupLen=0;
			Int32 iReadLen=0;
			Byte []btReadData = new Byte[256];

			try
			{
				switch(clsCardEntity.m_iCardKind)
				{	
					case 0:			//集中表读种大电量
						btSendData[0]=0x81; //控制码
						// Bytes 1 to 6 are the BCD device number, highest byte first. The same
						// six-byte pattern is used by every case that addresses a meter by
						// m_iDeviceNo.
						btSendData[1]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[2]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[3]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[6]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);
						btSendData[7]=0x01;
						btSendData[8]=0x0E;	//读上期数据
						btSendData[9]=0xE5; //数据标识
				
						GroupFrame(0x40,11,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x81,0x81,0x0E,0xE5,ref iReadLen,btReadData))
						{
							// Amounts arrive as three big-endian bytes in tenths. For example, 01
							// 02 03 gives 66051, which becomes 6605.1. The (Int32) cast does not
							// lose anything, because the value is still a whole number until the
							// final division by 10.
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=btReadData[7];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount)*256+btReadData[8];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount)*256+btReadData[9];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount/10;
									
							// Status bits of byte 13: bit 4 overdraft, bit 3 MotStatus, bit 2
							// OtherFlag, bit 0 UserFlag. StallStatus is 1 if any of bits 5 to 7 is
							// set.
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat=(btReadData[13] & 0x10)>>4;
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus=(btReadData[13] & 0x08)>>3;
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag=(btReadData[13] & 0x04)>>2;
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag=(btReadData[13] & 0x01);
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus=(btReadData[13] >> 5)==0 ? 0 : 1;//表位状态
							// Bytes 10 to 12 hold either the remaining amount or the overdraft,
							// depending on the overdraft bit. Whichever one is not sent is set to
							// 0.
							if(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat==0)
							{
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount =btReadData[10];
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount)*256+btReadData[11];
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount)*256+btReadData[12];
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount =clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount/10;
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount=0;
							}
							else
							{
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount =btReadData[10];
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount)*256+btReadData[11];
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount)*256+btReadData[12];
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount/10;
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount=0;
							}
					
							// The tariff is two big-endian bytes in tenths. For example, 00 0x4B
							// gives 75, which becomes 7.5.
							clsCardEntity.m_clsSystemPara.m_dEleLevel =btReadData[15];
							clsCardEntity.m_clsSystemPara.m_dEleLevel =(Int32)(clsCardEntity.m_clsSystemPara.m_dEleLevel)*256+btReadData[16];
							clsCardEntity.m_clsSystemPara.m_dEleLevel =clsCardEntity.m_clsSystemPara.m_dEleLevel/10;
					
							return true;
						}
						return false;
					case 1:			//集中表读上一大电量
						btSendData[0]=0x81; //控制码
						btSendData[1]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[2]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[3]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[6]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);
						btSendData[7]=0x01;
						btSendData[8]=0x01;	//读上期数据
						btSendData[9]=0xE5; //数据标识
				
						GroupFrame(0x40,11,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x81,0x81,0x01,0xE5,ref iReadLen,btReadData))
						{
							// Here the value is only two bytes, unlike the three-byte totals.
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLastAmount =btReadData[7];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLastAmount=(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLastAmount)*256+btReadData[8];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLastAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLastAmount/10;
							return true;
						}
						return false;

					case 2:		//读累计充值电量
						btSendData[0]=0x81; //控制码
						btSendData[1]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[2]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[3]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[6]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);
						btSendData[7]=0x01;
						btSendData[8]=0x06;	//读上期数据
						btSendData[9]=0xE5; //数据标识
				
						GroupFrame(0x40,11,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x81,0x81,0x06,0xE5,ref iReadLen,btReadData))
						{
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount =btReadData[7];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount=(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount)*256+btReadData[8];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount=(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount)*256+btReadData[9];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dChargeAmount/10;
							return true;
						}
						return false;

					case 3:		//读当时表计电量
						btSendData[0]=0x81; //控制码
						btSendData[1]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[2]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[3]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[6]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);
						btSendData[7]=0x01;
						btSendData[8]=0x10;	//读上期数据
						btSendData[9]=0x90; //数据标识
				
						GroupFrame(0x40,11,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x81,0x81,0x10,0x90,ref iReadLen,btReadData))
						{
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount =btReadData[7];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount)*256+btReadData[8];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount)*256+btReadData[9];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount =clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount/10;
							return true;
						}
						return false;

					case 4:		//读当时剩余电量
						btSendData[0]=0x81; //控制码
						btSendData[1]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[2]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[3]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[6]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);
						btSendData[7]=0x01;
						btSendData[8]=0x02;	//读上期数据
						btSendData[9]=0xE5; //数据标识
				
						GroupFrame(0x40,11,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x81,0x81,0x02,0xE5,ref iReadLen,btReadData))
						{
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount =btReadData[7];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount)*256+btReadData[8];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount)*256+btReadData[9];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount =clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount/10;
							return true;
						}
						return false;

					case 5:				//读当时透支电量
						btSendData[0]=0x81; //控制码
						btSendData[1]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[2]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[3]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[6]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);
						btSendData[7]=0x01;
						btSendData[8]=0x03;	//读透支数据
						btSendData[9]=0xE5; //数据标识
				
						GroupFrame(0x40,11,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x81,0x81,0x03,0xE5,ref iReadLen,btReadData))
						{
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount =btReadData[7];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount)*256+btReadData[8];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount)*256+btReadData[9];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount =clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount/10;
							return true;
						}
						return false;

					case 6:							//读当时电价
						btSendData[0]=0x81; //控制码
						btSendData[1]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[2]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[3]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[6]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);
						btSendData[7]=0x01;
						btSendData[8]=0x07;	//读上期数据
						btSendData[9]=0xE5; //数据标识
				
						GroupFrame(0x40,11,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x81,0x81,0x07,0xE5,ref iReadLen,btReadData))
						{
							clsCardEntity.m_clsSystemPara.m_dEleLevel =btReadData[7];
							clsCardEntity.m_clsSystemPara.m_dEleLevel =(Int32)(clsCardEntity.m_clsSystemPara.m_dEleLevel)*256+btReadData[8];
							clsCardEntity.m_clsSystemPara.m_dEleLevel =clsCardEntity.m_clsSystemPara.m_dEleLevel/10;
							return true;
						}
						return false;

					case 7:						//集中表读表继电器状况
						btSendData[0]=0x81; //控制码
						btSendData[1]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[2]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[3]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[6]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);
						btSendData[7]=0x01;
						btSendData[8]=0x20;	//读表状态
						btSendData[9]=0xC0; //数据标识
				
						GroupFrame(0x40,11,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x81,0x81,0x20,0xC0,ref iReadLen,btReadData))
						{
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat=(btReadData[7] & 0x10)>>4;
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus=(btReadData[7] & 0x08)>>3;
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag=(btReadData[7] & 0x04)>>2;
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag=(btReadData[7] & 0x01);
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus=(btReadData[7] >> 5)==0 ? 0 : 1;
							return true;
						}
						return false;
					// Cases 8, 9 and 10 send the same relay command and differ only in the last
					// two bytes. The reply must carry order 0x84 instead of 0x81.
					case 8:						//集中表送继电器开合闸
						btSendData[0]=0x81; //控制码
						btSendData[1]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[2]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[3]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[6]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);
						btSendData[7]=0x04;
						btSendData[8]=0x28;	
						btSendData[9]=0xC0;
						btSendData[10]=0x01;	
						btSendData[11]=0x11;
						btSendData[12]=0x11;
						btSendData[13]=0x11;
						btSendData[14]=0x55;
						btSendData[15]=0x33;
				
						// 17 counts the type byte plus the 16 data bytes, indexes 0 to 15.
						GroupFrame(0x40,17,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x81,0x84,0x28,0xC0,ref iReadLen,btReadData))
						{
							return true;
						}
						return false;
					case 9:						//集中表送继电器开合闸
						btSendData[0]=0x81; //控制码
						btSendData[1]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[2]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[3]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[6]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);
						btSendData[7]=0x04;
						btSendData[8]=0x28;	
						btSendData[9]=0xC0;
						btSendData[10]=0x01;	
						btSendData[11]=0x11;
						btSendData[12]=0x11;
						btSendData[13]=0x11;
						btSendData[14]=0x66;
						btSendData[15]=0x99;
				
						GroupFrame(0x40,17,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x81,0x84,0x28,0xC0,ref iReadLen,btReadData))
						{
							return true;
						}
						return false;
					case 10:						//集中表送继电器调闸
						btSendData[0]=0x81; //控制码
						btSendData[1]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[2]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[3]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[6]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);
						btSendData[7]=0x04;
						btSendData[8]=0x28;	
						btSendData[9]=0xC0;
						btSendData[10]=0x01;	
						btSendData[11]=0x11;
						btSendData[12]=0x11;
						btSendData[13]=0x11;
						btSendData[14]=0x77;
						btSendData[15]=0x22;
				
						GroupFrame(0x40,17,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x81,0x84,0x28,0xC0,ref iReadLen,btReadData))
						{
							return true;
						}
						return false;
					case 20:
						btSendData[0]=0x42; //控制码
						btSendData[1]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[2]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[3]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[6]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);

						GroupFrame(0x40,8,btSendData,btGroupData,ref iGroupLen);

						// Zero return order and DI values are passed because ExcuteComm checks
						// type 0x42 and 0x43 replies only by their status bytes.
						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x42,0x00,0x00,0x00,ref iReadLen,btReadData))
						{
							return true;
						}
						return false;
					case 21:
						btSendData[0]=0x43; //控制码
						btSendData[1]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[2]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[3]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[6]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);

						GroupFrame(0x40,8,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x43,0x00,0x00,0x00,ref iReadLen,btReadData))
						{
							return true;
						}
						return false;
					case 30:
						btSendData[0]=0x88; //控制码
						// The machine address is sent as two BCD bytes, high byte first.
						btSendData[1]=(byte)((Algorithm.IntToBCD((long)clsCardEntity.m_iMachineAddress)&0xFF00)>>8);
						btSendData[2]=(byte)(Algorithm.IntToBCD((long)clsCardEntity.m_iMachineAddress)&0x00FF);

						GroupFrame(0x66,4,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x88,0x88,0x00,0x00,ref iReadLen,btReadData))
						{
							return true;
						}
						return false;
					case 40:					//H485表读种大电量
						btSendData[0]=0xBB;				//控制码
						// The bus address is (m_iDeviceAddress+1)*16, sent high byte first. For
						// example, address 2 gives 48, sent as 00 30.
						btSendData[1]=(byte)(((clsCardEntity.m_iDeviceAddress+1)*16 & 0xFF00)>>8);
						btSendData[2]=(byte)((clsCardEntity.m_iDeviceAddress+1)*16 & 0x00FF);
						btSendData[3]=0x06;				//长度
						btSendData[4]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0xFF0000000000)>>40);
						btSendData[5]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00FF00000000)>>32);
						btSendData[6]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x0000FF000000)>>24);
						btSendData[7]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x000000FF0000)>>16);
						btSendData[8]=(byte)((Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF00)>>8);
						btSendData[9]=(byte)(Algorithm.IntToBCD(clsCardEntity.m_iDeviceNo)&0x00000000FF);
				
						GroupFrame(0x88,11,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0xBB,0xBB,0x00,0x00,ref iReadLen,btReadData))
						{
							return true;
						}
						return false;
					case 41:
						btSendData[0]=0xBB;				//控制码
						btSendData[1]=(byte)(((clsCardEntity.m_iDeviceAddress+1)*16 & 0xFF00)>>8);
						btSendData[2]=(byte)((clsCardEntity.m_iDeviceAddress+1)*16 & 0x00FF);
						btSendData[3]=0x06;				//长度
						// Six 0xFF bytes take the place of the device number in the otherwise
						// identical case 40 frame.
						btSendData[4]=0xFF;
						btSendData[5]=0xFF;
						btSendData[6]=0xFF;
						btSendData[7]=0xFF;
						btSendData[8]=0xFF;
						btSendData[9]=0xFF;
				
						GroupFrame(0x88,11,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0xBB,0xBB,0x00,0x00,ref iReadLen,btReadData))
						{
							return true;
						}
						return false;
					case 42:							//H485读总无功方向
						btSendData[0]=0xCC; //控制码
						btSendData[1]=(byte)(((clsCardEntity.m_iDeviceAddress+1)*16 & 0xFF00)>>8);
						btSendData[2]=(byte)((clsCardEntity.m_iDeviceAddress+1)*16 & 0x00FF);
						btSendData[3]=0x01;				//长度
						
						GroupFrame(0xAA,5,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0xCC,0x00,0x00,0x00,ref iReadLen,btReadData))
						{
							// In this reply every field sits one byte later than in case 0: total
							// at 8 to 10, amount at 11 to 13, status at 14 and tariff at 16 and
							// 17.
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=btReadData[8];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount)*256+btReadData[9];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount)*256+btReadData[10];
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount/10;
									
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat=(btReadData[14] & 0x10)>>4;
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMotStatus=(btReadData[14] & 0x08)>>3;
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOtherFlag=(btReadData[14] & 0x04)>>2;
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag=(btReadData[14] & 0x01);
							clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iStallStatus=(btReadData[14] >> 5)==0 ? 0 : 1;//表位状态
							if(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat==0)//正常
							{
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount =btReadData[11];
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount)*256+btReadData[12];
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount)*256+btReadData[13];
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount =clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount/10;
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount=0;
							}
							else
							{
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount =btReadData[11];
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount)*256+btReadData[12];
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount =(Int32)(clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount)*256+btReadData[13];
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount=clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dOverflatAmount/10;
								clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dLeaveAmount=0;
							}
					
							clsCardEntity.m_clsSystemPara.m_dEleLevel =btReadData[16];
							clsCardEntity.m_clsSystemPara.m_dEleLevel =(Int32)(clsCardEntity.m_clsSystemPara.m_dEleLevel)*256+btReadData[17];
							clsCardEntity.m_clsSystemPara.m_dEleLevel =clsCardEntity.m_clsSystemPara.m_dEleLevel/10;
							return true;
						}
						return false;
					case 43:						//H485对表广播校时
						btSendData[0]=0x11; //控制码
						
						// Fields go seconds first, each as a BCD byte. Weekday is 0 for Sunday
						// through 6 for Saturday.
						btSendData[1]=(byte)Algorithm.IntToBCD(System.DateTime.Now.Second);//秒
						btSendData[2]=(byte)Algorithm.IntToBCD(System.DateTime.Now.Minute);//分
						btSendData[3]=(byte)Algorithm.IntToBCD(System.DateTime.Now.Hour);	//时
						switch(System.DateTime.Now.DayOfWeek)
						{
							case System.DayOfWeek.Sunday:
								btSendData[4]=0x00;//周
								break;
							case System.DayOfWeek.Monday:
								btSendData[4]=0x01;
								break;
							case System.DayOfWeek.Tuesday:
								btSendData[4]=0x02;
								break;
							case System.DayOfWeek.Wednesday:
								btSendData[4]=0x03;
								break;
							case System.DayOfWeek.Thursday:
								btSendData[4]=0x04;
								break;
							case System.DayOfWeek.Friday:
								btSendData[4]=0x05;
								break;
							case System.DayOfWeek.Saturday:
								btSendData[4]=0x06;
								break;
						}
						btSendData[5]=(byte)Algorithm.IntToBCD(System.DateTime.Now.Day);	//日
						btSendData[6]=(byte)Algorithm.IntToBCD(System.DateTime.Now.Month);	//月
						// The cast keeps only the low byte of the BCD year.
						btSendData[7]=(byte)Algorithm.IntToBCD(System.DateTime.Now.Year);	//年
					
						GroupFrame(0xCC,9,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x11,0x11,0x00,0x00,ref iReadLen,btReadData))
						{
							return true;
						}
						return false;
					case 44:								//读H485时钟表
						btSendData[0]=0x22; //控制码
						
						GroupFrame(0xCC,2,btSendData,btGroupData,ref iGroupLen);

						if(ExcuteComm(clsCardEntity.m_iDeviceNo,btGroupData, iGroupLen,0x22,0x22,0x00,0x00,ref iReadLen,btReadData))
						{
							// The clock reply has byte 7 (weekday) between hour and day, and the
							// code skips it.
							clsCardEntity.m_clsTimePara.m_iSecond=Algorithm.BCDToInt(btReadData[4]);
							clsCardEntity.m_clsTimePara.m_iMinute=Algorithm.BCDToInt(btReadData[5]);
							clsCardEntity.m_clsTimePara.m_iHour=Algorithm.BCDToInt(btReadData[6]);
							clsCardEntity.m_clsTimePara.m_iDay=Algorithm.BCDToInt(btReadData[8]);
							clsCardEntity.m_clsTimePara.m_iMonth=Algorithm.BCDToInt(btReadData[9]);
							clsCardEntity.m_clsTimePara.m_iYear=Algorithm.BCDToInt(btReadData[10]);
							return true;
						}
						return false;
					default:
						return false;
				}

			}
			catch
			{
				return false;
			}

		}

		/// <summary>
		/// Builds an outgoing frame as 0x7E, length byte, frame type, data, then a sum byte and an
		/// XOR byte. iFrameLen counts the type byte plus iFrameLen-1 data bytes, so the whole frame
		/// is iFrameLen+4 bytes. For example, iFrameLen 11 sends 10 data bytes and 15 bytes in all.
		/// </summary>
		private void GroupFrame(System.Byte btFrameType,Int32 iFrameLen,Byte []btFrameData,Byte []btGroupData,ref Int32 iGroupLen)
		{
			Byte []btTmp = new Byte[256];
			
			
			btGroupData[0]=0x7E;
			btGroupData[1]=(System.Byte)iFrameLen;
			btGroupData[2]=btFrameType;
			// Only iFrameLen-1 bytes are copied from btFrameData because the type byte already
			// fills one of the iFrameLen counted bytes.
			for(Int32 i=0;i<iFrameLen-1;i++)
			{
				btGroupData[3+i]=btFrameData[i];
			}
			// Both checks cover the type byte and the data, starting at index 2, but not the 0x7E
			// marker or the length byte. CheckComm checks replies over the same span.
			for(Int32 i=0;i<iFrameLen;i++)
			{
				btTmp[i]=btGroupData[i+2];
			}
			btGroupData[2+iFrameLen]=Algorithm.Cal_Sum(btTmp,iFrameLen);
			btGroupData[3+iFrameLen]=Algorithm.Cal_Xor(btTmp,iFrameLen);
			// Callers must pass iGroupLen to ExcuteComm unchanged, because it is the exact number
			// of bytes written to the port.
			iGroupLen=4+iFrameLen;
		}

		// 集抄模块测试
		private bool ExcuteComm(Int64 iDeviceNo,Byte []btSendData,Int32 iSendLen,Byte btSendType,Byte btReturnOrder,Byte btDI0,Byte btDI1,ref Int32 iReadLen,Byte []btReadData)			
		{
			int i=0,j=0;
			Byte []btReadTmp = new Byte[256];
			Int32 iAccountKind;
			
			DbOperate clsDbOperate = ServerFactory.CreateB(Bus.Public.DBOper.Server);
			// The port number is the AccountKind value stored for meter id 29, plus one. If that
			// field is not a number, Parse throws and the exception reaches the caller.
			iAccountKind = System.Int32.Parse(clsDbOperate.GetFieldValue("AccountKind","AK_SerialPort", "AK_MeterId","=","29","0"))+1;

			m_clsSerialComm.Open(iAccountKind,19200,0,1);

			System.Threading.Thread.Sleep(100);
			for(int k=0;k<3;k++)
			{
				System.Threading.Thread.Sleep(1000);
				j=0;
				
				m_clsSerialComm.WriteData(btSendData,iSendLen);
				int m=0;
				for(int n=0;n<200;n++)
				{
					System.Threading.Thread.Sleep(300);
					// For every send type except 0x81, the attempt ends once more than 10 polls
					// (about 3.3 s) have passed with no data. 0x81 replies may take the full 200
					// polls.
					if(btSendType!=0x81 && m==0 && n>10)
						break;
					if((i = m_clsSerialComm.WaitingForData())>0)
					{
						m++;
						// Keeps draining while bytes arrive, with 100 ms between reads, so a reply
						// that comes in pieces is put back together into one buffer. Bytes past
						// the end of btReadData are dropped.
						do 
						{
							if(i>btReadTmp.Length)
								i=btReadTmp.Length;
							m_clsSerialComm.ReadData(btReadTmp,i);
							for(int ii=0;ii<i && j<btReadData.Length;ii++)	
								btReadData[j++] = btReadTmp[ii];
							System.Threading.Thread.Sleep(100);
						}while((i = m_clsSerialComm.WaitingForData())>0);

						// j is reset so the next burst overwrites the buffer from index 0 rather
						// than appending.
						j=0;
						if(CheckComm(btReadData,ref iReadLen))
						{
							if(btSendType==0x81)
							{
								// A reply with type 0x08 and order 0x02 is skipped without a
								// break. Polling then goes on within the same attempt for a later
								// frame.
								if(btReadData[2]==0x08 && btReadData[3]==0x02)
								{
									//电压暂时性掉电不处理
								}
								else if(btReadData[2]==0x20 && btReadData[3]==btReturnOrder && btReadData[5]==btDI0 && btReadData[6]==btDI1)
								{
									// Decodes the six BCD bytes after the frame, two decimal
									// digits per byte, high byte first. For example, 00 00 12 34
									// 56 78 gives 12345678. A reply from a different device ends
									// this attempt, and a new one is sent.
									long lDevNo = 0;
									for(int ii=0;ii<6;ii++)
									{
										lDevNo*=100;
										lDevNo+=Algorithm.BCDToInt(btReadData[iReadLen+ii]);
									}
									// A mismatch only breaks out of the polling loop, so the outer
									// loop sends the frame again.
									if(lDevNo!=iDeviceNo)
										break;
									m_clsSerialComm.Close();
									
									System.Threading.Thread.Sleep(100);
									return true;
								}
								else
									break;
							}
							else if(btSendType==0x42)
							{
								if(btReadData[2]==0x20)
								{
									m_clsSerialComm.Close();
									
									System.Threading.Thread.Sleep(100);
									return true;
								}
								else if(btReadData[2]==0x80 && btReadData[3]==0x0D)
								{
									m_clsSerialComm.Close();
									
									System.Threading.Thread.Sleep(100);
									return true;
								}
								else
									break;
							}
							else if(btSendType==0x43)
							{
								if(btReadData[2]==0x20)
								{
									m_clsSerialComm.Close();
									
									System.Threading.Thread.Sleep(100);
									return true;
								}
								else if(btReadData[2]==0x80 && btReadData[3]==0x0E)
								{
									m_clsSerialComm.Close();
									
									System.Threading.Thread.Sleep(100);
									return true;
								}
								else
									break;
							}
							else if(btSendType==0x88)	//集抄系统下发广播命令要求电表返回成功命令
							{
								// Checks that the reply echoes bytes 4 and 5 of the sent frame.
								// For case 30 these are the two BCD address bytes.
								if(btReadData[2]==0x66 && btReadData[3]==btReturnOrder && btReadData[4]==btSendData[4] && btReadData[5]==btSendData[5])
								{
									m_clsSerialComm.Close();

									System.Threading.Thread.Sleep(100);
									return true;
								}
								else
									break;
							}
							else if(btSendType==0xBB)	//A3系统下发广播命令要求电表返回成功命令
							{
								if(btReadData[2]==0x88 && btReadData[3]==btReturnOrder)
								{
									m_clsSerialComm.Close();

									System.Threading.Thread.Sleep(100);
									return true;
								}
								else
									break;
							}
							else if(btSendType==0xCC)
							{
								// Type 0xCC replies are recognised by a 0x10 length byte and by
								// 0xAA, 0xCC at fixed positions 22 and 23, not by the type byte at
								// index 2.
								if(btReadData[1]==0x10 && btReadData[22]==0xAA && btReadData[23]==0xCC)
								{
									long lDevNo = 0;
									for(int ii=0;ii<6;ii++)
									{
										lDevNo*=100;
										lDevNo+=Algorithm.BCDToInt(btReadData[2+ii]);
									}
									if(lDevNo!=iDeviceNo)
										break;

									// A 0xFF status byte at index 14 fails the call at once, with
									// no retry. OperateMeter case 42 reads its status bits from
									// this same byte.
									if(btReadData[14]!=0xFF)
									{
										m_clsSerialComm.Close();
										System.Threading.Thread.Sleep(100);
										return true;		
									}			
									else
									{
										m_clsSerialComm.Close();
										System.Threading.Thread.Sleep(100);
										return false;
								
									}
								}
								else
									break;
							}
							else if(btSendType==0x11)
							{
								if(btReadData[2]==0xCC && btReadData[3]==btReturnOrder)
								{
									m_clsSerialComm.Close();

									System.Threading.Thread.Sleep(100);
									return true;
								}
								else
									break;
							}
							else if(btSendType==0x22)
							{
								if(btReadData[2]==0xCC && btReadData[3]==btReturnOrder)
								{
									m_clsSerialComm.Close();

									System.Threading.Thread.Sleep(100);
									return true;
								}
								else
									break;
							}
						}
					}
				}
				// For 0x81, an attempt that received nothing at all ends the whole call instead of
				// trying again. The three attempts only help when some reply came back.
				if(m==0 && btSendType==0x81)
				{
					m_clsSerialComm.Close();
					
					System.Threading.Thread.Sleep(100);
					return false;
				}
			}
			m_clsSerialComm.Close();
			System.Threading.Thread.Sleep(100);
			return false;
		}


		/// <summary>
		/// Finds a frame in the raw reply and moves it to index 0 of btReadData, so callers can use
		/// fixed offsets. btReadData must hold at least 256 bytes, because all 256 are copied
		/// first.
		/// </summary>
		private bool CheckComm(Byte []btReadData,ref Int32 iReadLen)
		{
			int  i=0,j=0;			
			Byte[] btBuf= new Byte[256];
			Byte[] btTmp= new Byte[256];
			for(i=0;i<256;i++)
				btTmp[i]=btReadData[i];
			i=0;
			// The 0x7E marker must sit within the first 129 bytes. If no marker is found at all, i
			// reaches 256 and the method returns false.
			for(;i<256;i++)
				if(btTmp[i]==0x7E)
					break;
			if(i>128)
				return false;
			// j is the length byte. It counts the same span GroupFrame checks: the type byte plus
			// the data.
			j=btTmp[i+1];
			if(i+4+j+7>btTmp.Length || 4+j+7>btReadData.Length)
				return false;
			for(int k=0;k<j;k++)
				btBuf[k]=btTmp[i+k+2];
			if(btTmp[2+j+i]!=Algorithm.Cal_Sum(btBuf,j))
				return false;
			if(btTmp[3+j+i]!=Algorithm.Cal_Xor(btBuf,j))
				return false;

			// iReadLen is the frame length, marker to XOR byte inclusive. ExcuteComm reads the six
			// BCD device-number bytes that follow the frame at iReadLen.
			iReadLen = 4+j;
			// Seven bytes past the frame end are copied as well, so those trailing device-number
			// bytes move to index 0 along with the frame.
			for(int k=0;k<4+j+7;k++)
				btReadData[k]=btTmp[i+k];
			return true;
		}
	}
}
