/*
 * Moves data between a CardEntity and a card handled through the native T5557Card40.dll, using a
 * single meter slot and the price fields iPrice1 to iPrice3 with iTon1 and iTon2. WriteCardData
 * fills one CardDataStruct from the entity, storing prices in hundredths and rounding other
 * amounts to int, and hands it to WriteCard by value. ReadCardData passes a zeroed struct by
 * reference to ReadCard and copies the result back, dividing prices by 100. No serial port is set
 * in either direction. A native return of 0 gives true, and any other code or exception gives
 * false.
 */
using System;
using System.Data.OleDb;
using Brametia.DBServer;

namespace Bus.Card
{
	internal class T5557Card40:Bus.Card.Card_Base
	{
		#region Struct

		/// <summary>
		/// Field order, including the inline nested structs, sets the memory layout the native
		/// library sees. Any reordering or change of fields alters what it reads.
		/// </summary>
		public struct CardDataStruct
		{
			public int iCardKind;
			public int iMeterKind;
			public int iSysCode;
			public int iSupper;
		
			public SysParaStruct srtSysPara;
			public UserParaStruct srtUserPara;
			public PriceParaStruct srtPricePara;
			public OtherParaStruct srtOtherPara;
		}
		public struct SysParaStruct
		{
			public int iOverFlat;
			public int iLimitAmount;
			public int iStoredAmount;
			public int iWeakPrompt;
		}
		public struct UserParaStruct
		{
			public int iUserNo;
			public int iAmount;
			public int iSavingNo;

			public ReturnValueStruct srtReturnValue;
		}
		public struct PriceParaStruct
		{
			public int iTon1;   
			public int iTon2;
			public int iPrice1; 
			public int iPrice2;
			public int iPrice3;
		}
		public struct OtherParaStruct
		{
			public int iYear;
			public int iMonth;
			public int iDay;
			public int iHour;
			public int iMin;
			public int iSec;
			public int iTotalAmount;
			public int iDemoAmount;
		}
		/// <summary>
		/// Filled by the native read. ReadCardData copies the amounts, flags and statuses into
		/// m_clsMeterPara1, but does not copy iOpenStatus, iCloseStatus or the date fields.
		/// </summary>
		public struct ReturnValueStruct
		{
			//用户已用总电量
			public int iTotalAmount;  
			//超限次数
			public int iOverFlat;   
			//磁信状态
			public int iMagneticStatus;
			//电表剩余电量
			public int iElectric;   
			//开户号
			public int iOpenStatus;
			//销户号
			public int iCloseStatus;
			//用户标志
			public int iUserFlag;
			//参数设置标志
			public int iSetFlag;
			//表示成功
			public int iFlag;      
			//账户余额金额
			public int iUserAmount; 
			//第一阶梯剩余金额
			public int iUserAmount1; 
			//第二阶梯剩余金额
			public int iUserAmount2; 
			//第三阶梯剩余金额
			public int iUserAmount3;
			public int iUserAmount4;
			public int iUserAmount5;
			public int iYear;
			public int iMonth;
			public int iDay;
		}

		#endregion

		/// <summary>
		/// No CharSet is given. The structs hold only ints, so there are no strings to convert.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("T5557Card40.dll")]
		private static extern int WriteCard(CardDataStruct srtCardData);
		[System.Runtime.InteropServices.DllImport("T5557Card40.dll")]
		private static extern int ReadCard(ref CardDataStruct srtCardData);

		#region 覆盖基类的方法
	
		/// <summary>
		/// Fills the system, price, time and single user slot, then returns true only when
		/// WriteCard returns 0. A null entity member or an amount that overflows int throws and
		/// returns false.
		/// </summary>
		public override bool WriteCardData(Bus.Entity.CardEntity clsCardEntity)
		{		
			try
			{
				CardDataStruct srtWriteData = new CardDataStruct();
				
				srtWriteData.iCardKind = clsCardEntity.m_iCardKind;
				srtWriteData.iMeterKind = clsCardEntity.m_clsSystemPara.m_iMeterKind;
				srtWriteData.iSysCode = clsCardEntity.m_clsSystemPara.m_iSysCode;
				// iSupper is always written as 0.
				srtWriteData.iSupper = 0;


				// Multiplying by 1 leaves the value unchanged. Convert.ToInt32 then rounds halves
				// to even, so 99.5 becomes 100 and 98.5 becomes 98.
				srtWriteData.srtSysPara.iLimitAmount = Convert.ToInt32( clsCardEntity.m_clsSystemPara.m_dLimitAmount * 1 );
				srtWriteData.srtSysPara.iWeakPrompt = Convert.ToInt32( clsCardEntity.m_clsSystemPara.m_dWeakPrompt * 1 );
				srtWriteData.srtSysPara.iOverFlat = Convert.ToInt32( clsCardEntity.m_clsSystemPara.m_dOverFlat * 1 );
				srtWriteData.srtSysPara.iStoredAmount = Convert.ToInt32( clsCardEntity.m_clsSystemPara.m_dStoredAmount * 1);

				// Prices are stored in hundredths: 2.35 becomes 235. A price above about 21474836
				// overflows int, makes Convert throw, and the write returns false.
				srtWriteData.srtPricePara.iPrice1 = Convert.ToInt32( clsCardEntity.m_clsPricePara.m_dPrice1 * 100 );
				srtWriteData.srtPricePara.iPrice2 = Convert.ToInt32( clsCardEntity.m_clsPricePara.m_dPrice2 * 100 );
				srtWriteData.srtPricePara.iPrice3 = Convert.ToInt32( clsCardEntity.m_clsPricePara.m_dPrice3 * 100 );
				srtWriteData.srtPricePara.iTon1 = Convert.ToInt32( clsCardEntity.m_clsPricePara.m_dTon1 * 1 );
				srtWriteData.srtPricePara.iTon2 = Convert.ToInt32( clsCardEntity.m_clsPricePara.m_dTon2 * 1 );
				
				srtWriteData.srtOtherPara.iYear = clsCardEntity.m_clsTimePara.m_iYear%100;
				srtWriteData.srtOtherPara.iMonth = clsCardEntity.m_clsTimePara.m_iMonth;
				srtWriteData.srtOtherPara.iDay = clsCardEntity.m_clsTimePara.m_iDay;
				srtWriteData.srtOtherPara.iHour = clsCardEntity.m_clsTimePara.m_iHour;
				srtWriteData.srtOtherPara.iMin = clsCardEntity.m_clsTimePara.m_iMinute;
				srtWriteData.srtOtherPara.iSec = clsCardEntity.m_clsTimePara.m_iSecond;
                
			
				// Always uses meter block 1. m_iOperateBlock is not consulted.
				srtWriteData.srtUserPara.iUserNo = clsCardEntity.m_iMeterNo;
				srtWriteData.srtUserPara.iAmount = Convert.ToInt32(clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount * 1);
				srtWriteData.srtUserPara.iSavingNo = clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_iSavingNo;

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
		/// Returns true when ReadCard returns 0 and the entity is updated in place. A nonzero code
		/// returns false with the entity untouched.
		/// </summary>
		public override bool ReadCardData(ref Bus.Entity.CardEntity clsCardEntity)
		{
			CardDataStruct srtReadData = new CardDataStruct();

			try
			{
				if (ReadCard(ref srtReadData) == 0) 
				{
			
					clsCardEntity.m_iCardKind = srtReadData.iCardKind;
					// The system code is copied for both card kinds, before the branch.
					clsCardEntity.m_clsSystemPara.m_iSysCode = srtReadData.iSysCode;
					if (srtReadData.iCardKind == 1)
					{
            
						clsCardEntity.m_iMeterNo = srtReadData.srtUserPara.iUserNo;
						
						clsCardEntity.m_clsMeterPara1.m_iReturnFlag = srtReadData.srtUserPara.srtReturnValue.iFlag;
						// Integer division by 1 leaves the value unchanged, and the cast then
						// widens it to double, so the result is always a whole number.
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dTotalAmount = (double)(srtReadData.srtUserPara.srtReturnValue.iTotalAmount / 1);
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount = (double)(srtReadData.srtUserPara.srtReturnValue.iUserAmount / 1);
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount1 = (double)(srtReadData.srtUserPara.srtReturnValue.iUserAmount1 / 1);
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount2 = (double)(srtReadData.srtUserPara.srtReturnValue.iUserAmount2 / 1);
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount3 = (double)(srtReadData.srtUserPara.srtReturnValue.iUserAmount3 / 1);
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount4 = (double)(srtReadData.srtUserPara.srtReturnValue.iUserAmount4 / 1);
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_dUserAmount5 = (double)(srtReadData.srtUserPara.srtReturnValue.iUserAmount5 / 1);
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iOverFlat = srtReadData.srtUserPara.srtReturnValue.iOverFlat;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iElectric = srtReadData.srtUserPara.srtReturnValue.iElectric;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iMagneticStatus = srtReadData.srtUserPara.srtReturnValue.iMagneticStatus;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iUserFlag = srtReadData.srtUserPara.srtReturnValue.iUserFlag;
						clsCardEntity.m_clsMeterPara1.m_clsReadPara.m_iSetFlag = srtReadData.srtUserPara.srtReturnValue.iSetFlag;
						clsCardEntity.m_clsMeterPara1.m_clsWritePara.m_dAmount = (double)(srtReadData.srtUserPara.iAmount / 1);
						
					}
					else
					{
						// Cards other than kind 1 fill the system, time and price fields and leave
						// the meter slot as it was.
						clsCardEntity.m_clsSystemPara.m_dStoredAmount = (double)(srtReadData.srtSysPara.iStoredAmount / 1);
						clsCardEntity.m_clsSystemPara.m_dOverFlat = (double)(srtReadData.srtSysPara.iOverFlat / 1);
						clsCardEntity.m_clsSystemPara.m_dWeakPrompt = (double)(srtReadData.srtSysPara.iWeakPrompt / 1);
						clsCardEntity.m_clsSystemPara.m_dLimitAmount = (double)(srtReadData.srtSysPara.iLimitAmount / 1);
						
						// The year comes back as stored, in two digits, such as 24.
						clsCardEntity.m_clsTimePara.m_iYear = srtReadData.srtOtherPara.iYear;
						clsCardEntity.m_clsTimePara.m_iMonth = srtReadData.srtOtherPara.iMonth;
						clsCardEntity.m_clsTimePara.m_iDay = srtReadData.srtOtherPara.iDay;
						clsCardEntity.m_clsTimePara.m_iHour = srtReadData.srtOtherPara.iHour;
						clsCardEntity.m_clsTimePara.m_iMinute = srtReadData.srtOtherPara.iMin;
						clsCardEntity.m_clsTimePara.m_iSecond = srtReadData.srtOtherPara.iSec;
						
						clsCardEntity.m_clsPricePara.m_dTon1 = (double)(srtReadData.srtPricePara.iTon1 / 1);
						clsCardEntity.m_clsPricePara.m_dTon2 = (double)(srtReadData.srtPricePara.iTon2 / 1 );
						// Dividing by 100.0 is done in double, so 235 becomes 2.35 instead of
						// being truncated to 2.
						clsCardEntity.m_clsPricePara.m_dPrice1 = (double)(srtReadData.srtPricePara.iPrice1 / 100.0 );
						clsCardEntity.m_clsPricePara.m_dPrice2 = (double)(srtReadData.srtPricePara.iPrice2 / 100.0 );
						clsCardEntity.m_clsPricePara.m_dPrice3 = (double)(srtReadData.srtPricePara.iPrice3 / 100.0 );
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
