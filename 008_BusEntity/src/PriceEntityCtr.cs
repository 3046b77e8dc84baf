/*
 * Maintains the Price table. Insert and Update map a PriceEntity into parallel arrays of column
 * names and converted values, and IdToName and NameToId translate between a price's P_Id and its
 * P_Name. All calls share the DbOperate handle the static constructor creates. Unlike the detail
 * controllers, Insert writes the caller's Id into P_Id and stamps both P_CreateDate and
 * P_UpdateDate with the current time. Update leaves P_Id and P_CreateDate untouched and refreshes
 * only P_UpdateDate. Names are trimmed both when stored and when looked up, so the two sides
 * compare alike.
 */
using Brametia.DBServer;
using Bus.Public;

namespace Bus.Entity
{
	//价格表
	public class PriceEntityCtr
	{
		/// <summary>
		/// Set once by the static constructor and shared by all static methods here.
		/// </summary>
		static DbOperate	m_clsDbOperate;

		static PriceEntityCtr()
		{
			m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
		}

		public static void Insert(PriceEntity clsPrice) 
		{//新增基础数据
			string			sDbToday;
			
			string			[]sField;
			string			[]sValue;

			// One timestamp serves both P_CreateDate and P_UpdateDate, so a new row starts with
			// the two equal.
			sDbToday = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

			// Paired by position with sValue. P_Id is included because the key comes from the
			// caller rather than being left out.
			sField = new string[]{"P_Id" 
								 ,"P_Name" 
								 ,"P_Base1" 
								 ,"P_Ton1" 
								 ,"P_Base2"
								 ,"P_Ton2" 
								 ,"P_Base3" 
								 ,"P_Ton3" 
								 ,"P_Base4"
								 ,"P_Ton4" 
								 ,"P_Base5" 
								 ,"P_Ton5" 
								 ,"P_Base6"
								 ,"P_Other1"
								 ,"P_Other2"
								 ,"P_Price1"
								 ,"P_Price2"
								 ,"P_Price3"
								 ,"P_Price4"
								 ,"P_Price5"
								 ,"P_Price6"
								 
								 ,"P_PriceDate"
								 ,"P_LimitMoney"
								 ,"P_OpenDate"
								 ,"P_BeginDate"
								 ,"P_EndDate"
								 ,"P_CloseDate"
								 ,"P_EleLevel"
								 ,"P_OpenRate"
								 ,"P_Order"
								 ,"P_PriceRate"
								 
								 ,"P_PriceLen"
								 ,"P_EleRate"
								 ,"P_AccKindId"
								 ,"P_LowMoney"
								 ,"P_LowAmount"
								 ,"P_Enabled"
								 ,"P_CreateDate"
								 ,"P_UpdateDate"
								 };
			// Name.Trim() throws NullReferenceException if Name is null, so callers must set it.
			// The four period dates go through ToDbDateTime, as does the creation timestamp;
			// everything else goes through ToDbString.
			sValue = new string[]{m_clsDbOperate.ToDbString(clsPrice.Id)	
								 ,m_clsDbOperate.ToDbString(clsPrice.Name.Trim())
								 ,m_clsDbOperate.ToDbString(clsPrice.Base1)
								 ,m_clsDbOperate.ToDbString(clsPrice.Ton1)
								 ,m_clsDbOperate.ToDbString(clsPrice.Base2)
								 ,m_clsDbOperate.ToDbString(clsPrice.Ton2)
								 ,m_clsDbOperate.ToDbString(clsPrice.Base3)
								 ,m_clsDbOperate.ToDbString(clsPrice.Ton3)
								 ,m_clsDbOperate.ToDbString(clsPrice.Base4)
								 ,m_clsDbOperate.ToDbString(clsPrice.Ton4)
								 ,m_clsDbOperate.ToDbString(clsPrice.Base5)
								 ,m_clsDbOperate.ToDbString(clsPrice.Ton5)
								 ,m_clsDbOperate.ToDbString(clsPrice.Base6)
								 ,m_clsDbOperate.ToDbString(clsPrice.Other1)
								 ,m_clsDbOperate.ToDbString(clsPrice.Other2)
								 ,m_clsDbOperate.ToDbString(clsPrice.Price1)
								 ,m_clsDbOperate.ToDbString(clsPrice.Price2)
								 ,m_clsDbOperate.ToDbString(clsPrice.Price3)
								 ,m_clsDbOperate.ToDbString(clsPrice.Price4)
								 ,m_clsDbOperate.ToDbString(clsPrice.Price5)
								 ,m_clsDbOperate.ToDbString(clsPrice.Price6)
								 
								 ,m_clsDbOperate.ToDbDateTime(clsPrice.PriceDate)
								 ,m_clsDbOperate.ToDbString(clsPrice.LimitMoney)
								 ,m_clsDbOperate.ToDbDateTime(clsPrice.OpenDate)			
								 ,m_clsDbOperate.ToDbDateTime(clsPrice.BeginDate)
								 ,m_clsDbOperate.ToDbDateTime(clsPrice.EndDate)			
								 ,m_clsDbOperate.ToDbDateTime(clsPrice.CloseDate)			
								 ,m_clsDbOperate.ToDbString(clsPrice.EleLevel)
								 ,m_clsDbOperate.ToDbString(clsPrice.OpenRate)				
								 ,m_clsDbOperate.ToDbString(clsPrice.Order)			
								 ,m_clsDbOperate.ToDbString(clsPrice.PriceRate)
								 
								 ,m_clsDbOperate.ToDbString(clsPrice.PriceLen)
								 ,m_clsDbOperate.ToDbString(clsPrice.EleRate)
								 ,m_clsDbOperate.ToDbString(clsPrice.AccKindId)
								 ,m_clsDbOperate.ToDbString(clsPrice.LowMoney)
								 ,m_clsDbOperate.ToDbString(clsPrice.LowAmount)	
								 ,m_clsDbOperate.ToDbString(clsPrice.Enabled)	
								 ,m_clsDbOperate.ToDbDateTime(sDbToday)
								 ,m_clsDbOperate.ToDbDateTime(sDbToday)
								 };

			m_clsDbOperate.InsertRecord("Price",sField,sValue);
		}

		public static void Update(PriceEntity clsPrice) 
		{//编辑基础数据
			
			string			sDbToday;
			
			string			[]sField;
			string			[]sValue;
			string			[]sFieldW;
			string			[]sOperate;
			string			[]sDataW;
			string			[]sLink;

			sDbToday = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

			// Insert's columns minus P_Id, which becomes the match key, and P_CreateDate, which
			// keeps its first value.
			sField = new string[]{"P_Name" 
								 ,"P_Base1" 
								 ,"P_Ton1" 
								 ,"P_Base2"
								 ,"P_Ton2" 
								 ,"P_Base3" 
								 ,"P_Ton3" 
								 ,"P_Base4"
								 ,"P_Ton4" 
								 ,"P_Base5" 
								 ,"P_Ton5" 
								 ,"P_Base6"
								 ,"P_Other1"
								 ,"P_Other2"
								 ,"P_Price1"
								 ,"P_Price2"
								 ,"P_Price3"
								 ,"P_Price4"
								 ,"P_Price5"
								 ,"P_Price6"
								 ,"P_PriceDate"
								 ,"P_LimitMoney"
								 ,"P_OpenDate"
								 ,"P_BeginDate"
								 ,"P_EndDate"
								 ,"P_CloseDate"
								 ,"P_EleLevel"
								 ,"P_OpenRate"
								 ,"P_Order"
								 ,"P_PriceRate"
								 ,"P_PriceLen"
								 ,"P_EleRate"
								 ,"P_AccKindId"
								 ,"P_LowMoney"
								 ,"P_LowAmount"
								 ,"P_Enabled"
								 ,"P_UpdateDate"
								 };
			// Must keep the same order as the column list above; a shift by one would write each
			// value into its neighbour's column. Name is trimmed here too, so an edit cannot add
			// spaces that NameToId would then fail to match.
			sValue = new string[]{m_clsDbOperate.ToDbString(clsPrice.Name.Trim())
								 ,m_clsDbOperate.ToDbString(clsPrice.Base1)
								 ,m_clsDbOperate.ToDbString(clsPrice.Ton1)
								 ,m_clsDbOperate.ToDbString(clsPrice.Base2)
								 ,m_clsDbOperate.ToDbString(clsPrice.Ton2)
								 ,m_clsDbOperate.ToDbString(clsPrice.Base3)
								 ,m_clsDbOperate.ToDbString(clsPrice.Ton3)
								 ,m_clsDbOperate.ToDbString(clsPrice.Base4)
								 ,m_clsDbOperate.ToDbString(clsPrice.Ton4)
								 ,m_clsDbOperate.ToDbString(clsPrice.Base5)
								 ,m_clsDbOperate.ToDbString(clsPrice.Ton5)
								 ,m_clsDbOperate.ToDbString(clsPrice.Base6)
								 ,m_clsDbOperate.ToDbString(clsPrice.Other1)
								 ,m_clsDbOperate.ToDbString(clsPrice.Other2)
								 ,m_clsDbOperate.ToDbString(clsPrice.Price1)
								 ,m_clsDbOperate.ToDbString(clsPrice.Price2)
								 ,m_clsDbOperate.ToDbString(clsPrice.Price3)
								 ,m_clsDbOperate.ToDbString(clsPrice.Price4)
								 ,m_clsDbOperate.ToDbString(clsPrice.Price5)	
								 ,m_clsDbOperate.ToDbString(clsPrice.Price6)
								 ,m_clsDbOperate.ToDbDateTime(clsPrice.PriceDate)
								 ,m_clsDbOperate.ToDbString(clsPrice.LimitMoney)
								 ,m_clsDbOperate.ToDbDateTime(clsPrice.OpenDate)
								 ,m_clsDbOperate.ToDbDateTime(clsPrice.BeginDate)			
								 ,m_clsDbOperate.ToDbDateTime(clsPrice.EndDate)			
								 ,m_clsDbOperate.ToDbDateTime(clsPrice.CloseDate)			
								 ,m_clsDbOperate.ToDbString(clsPrice.EleLevel)
								 ,m_clsDbOperate.ToDbString(clsPrice.OpenRate)				
								 ,m_clsDbOperate.ToDbString(clsPrice.Order)			
								 ,m_clsDbOperate.ToDbString(clsPrice.PriceRate)
								 ,m_clsDbOperate.ToDbString(clsPrice.PriceLen)
								 ,m_clsDbOperate.ToDbString(clsPrice.EleRate)
								 ,m_clsDbOperate.ToDbString(clsPrice.AccKindId)
								 ,m_clsDbOperate.ToDbString(clsPrice.LowMoney)
								 ,m_clsDbOperate.ToDbString(clsPrice.LowAmount)	
								 ,m_clsDbOperate.ToDbString(clsPrice.Enabled)	
								 ,m_clsDbOperate.ToDbDateTime(sDbToday)
								 };

			// One condition, P_Id = Id, selects the row; the link array holds a single empty
			// entry.
			sFieldW   = new string[]{"P_Id"};
			sOperate  = new string[]{"="};
			sDataW    = new string[]{clsPrice.Id.ToString()};
			sLink     = new string[]{""};

			m_clsDbOperate.UpdateRecord("Price",sField,sValue,sFieldW,sOperate,sDataW,sLink);
		}

		/// <summary>
		/// Reads P_Name from the row whose P_Id equals iId, passing the id as plain text. The last
		/// argument here is "", whereas NameToId passes "-1".
		/// </summary>
		public static string IdToName(int iId)
		{//通过Id得到名称
			return m_clsDbOperate.GetFieldValue("Price","P_Name","P_Id","=",iId.ToString(),"");
		}

		/// <summary>
		/// Trims the name and converts it with ToDbString, as Insert and Update do when storing
		/// P_Name, so a name entered with stray spaces still matches. A null sName throws
		/// NullReferenceException. The returned text goes through int.Parse, which throws
		/// FormatException for anything that is not an integer.
		/// </summary>
		public static int NameToId(string sName)
		{//通过名称得到Id
			return int.Parse(m_clsDbOperate.GetFieldValue("Price","P_Id","P_Name","=",m_clsDbOperate.ToDbString(sName.Trim()),"-1"));
		}
	}
}
