/*
 * Writes WAccountEntity objects to the WAccount table. Insert writes a full row, and Update
 * rewrites every field except the Id in the row whose WA_Id matches. Both methods use the class's
 * single static DbOperate and parallel field and value arrays matched by position. The two dates
 * go through ToDbDateTime as DateTime values, and every other property goes through ToDbString.
 */
using Brametia.DBServer;
using Brametia.Files;
using Bus.Public;

namespace Bus.Entity
{
    /// <summary>
    /// 摘要：完成’WAccount’相关操作
    /// </summary>
    public class WAccountEntityCtr
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by both methods.
        /// </summary>
        static DbOperate m_clsDbOperate = ServerFactory.CreateB(Bus.Public.DBOper.Server);
        private static IniFile m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);

        /// <summary>
        /// 摘要：插入帐户记录
        /// 参数：[clsWAccount] WAccount对象
        /// </summary>
        public static void Insert(WAccountEntity clsWAccount)
        {
            // WA_Id is taken from the entity, so the caller supplies the Id. The eight columns
            // match the eight values below by position.
            string[] asField ={"WA_Id","WA_UserId","WA_Square","WA_Price","WA_BeginDate","WA_EndDate","WA_Balance",
                              "WA_Enabled"};
            string[] asValue ={m_clsDbOperate.ToDbString((object)clsWAccount.Id),
                 m_clsDbOperate.ToDbString((object)clsWAccount.UserId),
                 m_clsDbOperate.ToDbString((object)clsWAccount.Square),
                 m_clsDbOperate.ToDbString((object)clsWAccount.Price),
                 m_clsDbOperate.ToDbDateTime((object)clsWAccount.BeginDate),
                 m_clsDbOperate.ToDbDateTime((object)clsWAccount.EndDate),
                 m_clsDbOperate.ToDbString((object)clsWAccount.Balance),
                 m_clsDbOperate.ToDbString((object)clsWAccount.Enabled)
                };
            m_clsDbOperate.InsertRecord("WAccount", asField, asValue);
        }

        /// <summary>
        /// 摘要：更新帐户记录
        /// 参数：[clsWAccount] WAccount对象
        /// </summary>
        public static void Update(WAccountEntity clsWAccount)
        {
            // Same columns as Insert minus WA_Id, which serves as the key below, so Update leaves
            // an account's Id unchanged.
            string[] asField ={ "WA_UserId","WA_Square","WA_Price","WA_BeginDate","WA_EndDate",
                              "WA_Balance","WA_Enabled" };
            string[] asValue ={
                 m_clsDbOperate.ToDbString((object)clsWAccount.UserId),
                 m_clsDbOperate.ToDbString((object)clsWAccount.Square),
                 m_clsDbOperate.ToDbString((object)clsWAccount.Price),
                 m_clsDbOperate.ToDbDateTime((object)clsWAccount.BeginDate),
                 m_clsDbOperate.ToDbDateTime((object)clsWAccount.EndDate),
                 m_clsDbOperate.ToDbString((object)clsWAccount.Balance),
                 m_clsDbOperate.ToDbString((object)clsWAccount.Enabled)
                };
            string[] asKeyName ={ "WA_Id" };
            string[] asOperator ={ "=" };
            // The key is the Id as plain text, for example Id 12 gives "12", and it is matched
            // with "=" against WA_Id.
            string[] asValues ={ (clsWAccount.Id.ToString()) };
            string[] asOrder ={ "" };
            m_clsDbOperate.UpdateRecord("WAccount", asField, asValue, asKeyName, asOperator, asValues, asOrder);
        }
    }
}
