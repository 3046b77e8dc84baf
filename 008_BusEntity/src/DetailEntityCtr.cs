/*
 * Writes DetailEntity objects to the Detail table through one DbOperate handle shared by the whole
 * class. Insert and Update each build two parallel arrays: column names, and values converted by
 * ToDbString or ToDbDateTime. They pass these to InsertRecord or UpdateRecord, and Update adds a
 * one-condition match on D_Id. Both set D_HappenDate to the current local time, so an update
 * replaces the time stamped at insert. The entity's Id is read only by Update, and NewFlag is
 * never written.
 */
using Brametia.DBServer;
using Bus.Public;

namespace Bus.Entity
{
	//账目明细
	public class DetailEntityCtr
	{
		/// <summary>
		/// Created once by the static constructor and used by every call in this class. The other
		/// controller classes create their own handle the same way.
		/// </summary>
		static DbOperate	m_clsDbOperate;

		/// <summary>
		/// Runs once before the first use of Insert or Update, so callers need no setup call before
		/// writing.
		/// </summary>
		static  DetailEntityCtr()
		{
			m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
		}

		public static void Insert(DetailEntity clsDetail) 
		{//新增基础数据
			string			sDbToday;
			
			string			[]sField;
			string			[]sValue;

			// Local clock time as text, converted by ToDbDateTime for D_HappenDate.
			sDbToday = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

			// Names and values are paired by position: the n-th entry of sValue goes into the n-th
			// column here. Any added column must therefore go into both arrays at the same index.
			// D_Id is absent, so Insert never writes the entity's Id.
			sField = new string[]{"D_AccountId" 
								 ,"D_SavingNo" 
								 ,"D_TotalSavingNo" 
								 ,"D_ChargeMoney" 
								 ,"D_ChargeAmount"
								 ,"D_BaseMoney"
								 ,"D_OtherMoney1"
								 ,"D_OtherMoney2"
								 ,"D_PriceRateMoney"
								 ,"D_LastBalance"
								 ,"D_Balance"
								 ,"D_CardUpdateNo"
								 ,"D_PriceUpdateNo"
								 ,"D_OldMeterSn"
								 ,"D_OldCode"
								 ,"D_NewMeterSn" 
								 ,"D_NewCode" 
								 ,"D_BrushFlag" 

								 ,"D_KindId"
								 ,"D_OperatorId"
								 ,"D_HappenDate"
								 ,"D_Remark"
								 };
			// Same order as sField. Only the timestamp goes through ToDbDateTime; every entity
			// property goes through ToDbString, whatever its type.
			sValue = new string[]{m_clsDbOperate.ToDbString(clsDetail.AccountId)
								 ,m_clsDbOperate.ToDbString(clsDetail.SavingNo)	
								 ,m_clsDbOperate.ToDbString(clsDetail.TotalSavingNo)
								 ,m_clsDbOperate.ToDbString(clsDetail.ChargeMoney)
								 ,m_clsDbOperate.ToDbString(clsDetail.ChargeAmount)
								 ,m_clsDbOperate.ToDbString(clsDetail.BaseMoney)
								 ,m_clsDbOperate.ToDbString(clsDetail.OtherMoney1)
								 ,m_clsDbOperate.ToDbString(clsDetail.OtherMoney2)
								 ,m_clsDbOperate.ToDbString(clsDetail.PriceRateMoney)
								 ,m_clsDbOperate.ToDbString(clsDetail.LastBalance)
								 ,m_clsDbOperate.ToDbString(clsDetail.Balance)
								 ,m_clsDbOperate.ToDbString(clsDetail.CardUpdateNo)
								 ,m_clsDbOperate.ToDbString(clsDetail.PriceUpdateNo)
								 ,m_clsDbOperate.ToDbString(clsDetail.OldMeterSn)
								 ,m_clsDbOperate.ToDbString(clsDetail.OldCode)
								 ,m_clsDbOperate.ToDbString(clsDetail.NewMeterSn)
								 ,m_clsDbOperate.ToDbString(clsDetail.NewCode)
								 ,m_clsDbOperate.ToDbString(clsDetail.BrushFlag)

								 ,m_clsDbOperate.ToDbString(clsDetail.KindId)			
								 ,m_clsDbOperate.ToDbString(clsDetail.OperatorId)			
								 ,m_clsDbOperate.ToDbDateTime(sDbToday)			
								 ,m_clsDbOperate.ToDbString(clsDetail.Remark)			
								 };

			m_clsDbOperate.InsertRecord("Detail",sField,sValue);
		}

		public static void Update(DetailEntity clsDetail) 
		{//编辑基础数据
			
			string			sDbToday;
			
			string			[]sField;
			string			[]sValue;
			string			[]sFieldW;
			string			[]sOperate;
			string			[]sDataW;
			string			[]sLink;

			// Taken anew on each call, so after an update D_HappenDate holds the time of the last
			// edit, not of the insert.
			sDbToday = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

			// The same column list as Insert, so an update rewrites every column, including any
			// the caller left at the constructor's defaults.
			sField = new string[]{"D_AccountId" 
								 ,"D_SavingNo" 
								 ,"D_TotalSavingNo" 
								 ,"D_ChargeMoney" 
								 ,"D_ChargeAmount"
								 ,"D_BaseMoney"
								 ,"D_OtherMoney1"
								 ,"D_OtherMoney2"
								 ,"D_PriceRateMoney"
								 ,"D_LastBalance"
								 ,"D_Balance"
								 ,"D_CardUpdateNo"
								 ,"D_PriceUpdateNo"
								 ,"D_OldMeterSn"
								 ,"D_OldCode"
								 ,"D_NewMeterSn" 
								 ,"D_NewCode" 
								 ,"D_BrushFlag" 

								 ,"D_KindId"
								 ,"D_OperatorId"
								 ,"D_HappenDate"
								 ,"D_Remark"
								 };
			sValue = new string[]{m_clsDbOperate.ToDbString(clsDetail.AccountId)
								 ,m_clsDbOperate.ToDbString(clsDetail.SavingNo)	
								 ,m_clsDbOperate.ToDbString(clsDetail.TotalSavingNo)
								 ,m_clsDbOperate.ToDbString(clsDetail.ChargeMoney)
								 ,m_clsDbOperate.ToDbString(clsDetail.ChargeAmount)
								 ,m_clsDbOperate.ToDbString(clsDetail.BaseMoney)
								 ,m_clsDbOperate.ToDbString(clsDetail.OtherMoney1)
								 ,m_clsDbOperate.ToDbString(clsDetail.OtherMoney2)
								 ,m_clsDbOperate.ToDbString(clsDetail.PriceRateMoney)
								 ,m_clsDbOperate.ToDbString(clsDetail.LastBalance)
								 ,m_clsDbOperate.ToDbString(clsDetail.Balance)
								 ,m_clsDbOperate.ToDbString(clsDetail.CardUpdateNo)
								 ,m_clsDbOperate.ToDbString(clsDetail.PriceUpdateNo)
								 ,m_clsDbOperate.ToDbString(clsDetail.OldMeterSn)
								 ,m_clsDbOperate.ToDbString(clsDetail.OldCode)
								 ,m_clsDbOperate.ToDbString(clsDetail.NewMeterSn)
								 ,m_clsDbOperate.ToDbString(clsDetail.NewCode)
								 ,m_clsDbOperate.ToDbString(clsDetail.BrushFlag)

								 ,m_clsDbOperate.ToDbString(clsDetail.KindId)			
								 ,m_clsDbOperate.ToDbString(clsDetail.OperatorId)			
								 ,m_clsDbOperate.ToDbDateTime(sDbToday)			
								 ,m_clsDbOperate.ToDbString(clsDetail.Remark)			
								 };

			// The match is built from four parallel arrays (column, operator, value, link) holding
			// one condition, D_Id = Id. Its single link entry is empty.
			sFieldW   = new string[]{"D_Id"};
			sOperate  = new string[]{"="};
			sDataW    = new string[]{clsDetail.Id.ToString()};
			sLink     = new string[]{""};

			m_clsDbOperate.UpdateRecord("Detail",sField,sValue,sFieldW,sOperate,sDataW,sLink);
		}
	}
}
