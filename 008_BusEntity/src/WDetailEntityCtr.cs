/*
 * Writes WDetailEntity objects to the WDetail table through a DbOperate handle, created once by
 * the static constructor and shared by both methods. Each method pairs a column list with a
 * same-order list of values converted by ToDbString or ToDbDateTime. Insert passes them to
 * InsertRecord, while Update also builds a match on WD_Id and calls UpdateRecord. WD_HappenDate is
 * set to the current local time on every insert and every update.
 */
using Brametia.DBServer;
using Bus.Public;

namespace Bus.Entity
{
	//账目明细
	public class WDetailEntityCtr
	{
		static DbOperate	m_clsDbOperate;

		static WDetailEntityCtr()
		{
			m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
		}

		public static void Insert(WDetailEntity clsWDetail) 
		{//新增基础数据
			string			sDbToday;
			
			string			[]sField;
			string			[]sValue;

			sDbToday = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

			// Paired by position with sValue. KindId is stored in WD_Kind, and WD_Id is not
			// written, so the entity's Id matters only to Update.
			sField = new string[]{"WD_wAccountId" 
								 ,"WD_Amount" 
								 ,"WD_Money" 
								 ,"WD_Name" 
								 ,"WD_Other"

								 ,"WD_Kind"
								 ,"WD_OperatorId"
								 ,"WD_BeginDate"
								 ,"WD_EndDate"
								 ,"WD_HappenDate"
								 };
			sValue = new string[]{m_clsDbOperate.ToDbString(clsWDetail.WAccountId)
								 ,m_clsDbOperate.ToDbString(clsWDetail.Amount)	
								 ,m_clsDbOperate.ToDbString(clsWDetail.Money)
								 ,m_clsDbOperate.ToDbString(clsWDetail.Name)
								 ,m_clsDbOperate.ToDbString(clsWDetail.Other)

								 ,m_clsDbOperate.ToDbString(clsWDetail.KindId)			
								 ,m_clsDbOperate.ToDbString(clsWDetail.OperatorId)			
								 ,m_clsDbOperate.ToDbDateTime(clsWDetail.BeginDate)			
								 ,m_clsDbOperate.ToDbDateTime(clsWDetail.EndDate)			
								 ,m_clsDbOperate.ToDbDateTime(sDbToday)			
								 };

			m_clsDbOperate.InsertRecord("WDetail",sField,sValue);
		}

		public static void Update(WDetailEntity clsWDetail) 
		{//编辑基础数据
			
			string			sDbToday;
			
			string			[]sField;
			string			[]sValue;
			string			[]sFieldW;
			string			[]sOperate;
			string			[]sDataW;
			string			[]sLink;

			sDbToday = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

			// Identical to Insert's list, so an update rewrites every column. This includes
			// BeginDate and EndDate, which hold the construction time if the caller never set
			// them.
			sField = new string[]{"WD_wAccountId" 
								 ,"WD_Amount" 
								 ,"WD_Money" 
								 ,"WD_Name" 
								 ,"WD_Other"

								 ,"WD_Kind"
								 ,"WD_OperatorId"
								 ,"WD_BeginDate"
								 ,"WD_EndDate"
								 ,"WD_HappenDate"
								 };
			sValue = new string[]{m_clsDbOperate.ToDbString(clsWDetail.WAccountId)
								 ,m_clsDbOperate.ToDbString(clsWDetail.Amount)	
								 ,m_clsDbOperate.ToDbString(clsWDetail.Money)
								 ,m_clsDbOperate.ToDbString(clsWDetail.Name)
								 ,m_clsDbOperate.ToDbString(clsWDetail.Other)

								 ,m_clsDbOperate.ToDbString(clsWDetail.KindId)			
								 ,m_clsDbOperate.ToDbString(clsWDetail.OperatorId)			
								 ,m_clsDbOperate.ToDbDateTime(clsWDetail.BeginDate)			
								 ,m_clsDbOperate.ToDbDateTime(clsWDetail.EndDate)			
								 ,m_clsDbOperate.ToDbDateTime(sDbToday)			
								 };

			// A single condition, WD_Id = Id, picks the row; the one link entry is empty.
			sFieldW   = new string[]{"WD_Id"};
			sOperate  = new string[]{"="};
			sDataW    = new string[]{clsWDetail.Id.ToString()};
			sLink     = new string[]{""};

			m_clsDbOperate.UpdateRecord("WDetail",sField,sValue,sFieldW,sOperate,sDataW,sLink);
		}
	}
}
