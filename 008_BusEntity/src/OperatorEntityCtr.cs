/*
 * Writes operator records and operator log rows, maps operator names to Ids and back, and holds
 * one current operator object in a static property. Every method shares a single static DbOperate.
 * Inserts and updates send parallel field and value arrays whose entries must line up by position.
 * Timestamps come from the local clock and are formatted as text before ToDbDateTime converts
 * them, so creation, update and log times all follow the clock of the machine running this code.
 */
using Bus.Public;
using System;
using Brametia.DBServer;

namespace Bus.Entity
{
    /// <summary>
    /// 摘要:完成‘Operator’相关操作
    /// </summary>
    public class OperatorEntityCtr
    {
        static DbOperate m_clsDbOperate = ServerFactory.CreateB(Bus.Public.DBOper.Server);

        /// <summary>
        /// Starts as a default OperatorEntity instead of null, so reading CurOperator before any
        /// assignment gives an empty operator rather than a null reference.
        /// </summary>
        static OperatorEntity m_clsCurOperator = new OperatorEntity();

        /// <summary>
        /// 属性：CurOperator    当前操作员信息
        /// </summary>
        public static OperatorEntity CurOperator
        {
            get
            { return m_clsCurOperator; }
            // Assignment replaces the one static value that every caller in the process reads
            // through CurOperator.
            set
            { m_clsCurOperator = value; }
        }

        /// <summary>
        /// 摘要：插入操作员记录
        /// 参数：[clsOperator] Operator对象
        /// </summary>
        public static void Insert(OperatorEntity clsOperator)
        {
            string sDateTime;
            // One timestamp is taken and written to both O_CreateDate and O_UpdateDate, so a new
            // record starts with the two dates equal.
            sDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // There are 23 columns. The value array below must list the same 23 in the same order,
            // ending with the two date entries.
            string[] asField ={ "O_Id","O_Name","O_Password","O_MeterRank","O_AccountRank",
                "O_SetCard","O_ClearCard","O_PriceRank","O_AreaRank","O_UserRank",
                "O_ModifyCharge","O_ChangeCard","O_ChangeMeter","O_Destroyed","O_PriceType",
                "O_FreeCharge","O_OperatorRank","O_UserCtr","O_ChangeUser","O_LoginKind",
                "O_Random","O_CreateDate","O_UpdateDate"
                };
            // Name and Password are trimmed, so a null in either one throws NullReferenceException
            // before anything is inserted.
            string[] asValue ={m_clsDbOperate.ToDbString((object)clsOperator.Id),m_clsDbOperate.ToDbString((object)((string)clsOperator.Name).Trim()),m_clsDbOperate.ToDbString((object)((string)clsOperator.Password).Trim()),m_clsDbOperate.ToDbString((object)clsOperator.MeterRank),m_clsDbOperate.ToDbString((object)clsOperator.AccountRank),
                 m_clsDbOperate.ToDbString((object)clsOperator.SetCard),m_clsDbOperate.ToDbString((object)clsOperator.ClearCard),m_clsDbOperate.ToDbString((object)clsOperator.PriceRank),m_clsDbOperate.ToDbString((object)clsOperator.AreaRank),m_clsDbOperate.ToDbString((object)clsOperator.UserRank),
                 m_clsDbOperate.ToDbString((object)clsOperator.ModifyCharge),m_clsDbOperate.ToDbString((object)clsOperator.ChangeCard),m_clsDbOperate.ToDbString((object)clsOperator.ChangeMeter),m_clsDbOperate.ToDbString((object)clsOperator.Destroyed),m_clsDbOperate.ToDbString((object)clsOperator.PriceType),
                 m_clsDbOperate.ToDbString((object)clsOperator.FreeCharge),m_clsDbOperate.ToDbString((object)clsOperator.OperatorRank),m_clsDbOperate.ToDbString((object)clsOperator.UserCtr),m_clsDbOperate.ToDbString((object)clsOperator.ChangeUser),m_clsDbOperate.ToDbString((object)clsOperator.LoginKind),
                 m_clsDbOperate.ToDbString((object)clsOperator.Random),
                 m_clsDbOperate.ToDbDateTime((object)sDateTime),  m_clsDbOperate.ToDbDateTime((object)sDateTime)
                };
            m_clsDbOperate.InsertRecord("Operator", asField, asValue);
        }

        /// <summary>
        /// 摘要：插入操作员日志记录
        /// 参数：[iOperatorId] 操作员Id  [iDetailKind] 日志类别
        /// </summary>
        public static void Insert(int iOperatorId, int iDetailKind)
        {
            // This two-int overload writes an OperatorLog row instead of an operator record, and
            // the argument types select it. For example, Insert(5, 2) logs detail kind 2 for
            // operator 5 at the current time.
            string sDateTime;
            sDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The parameter order (operator, kind) is the reverse of the column order (kind,
            // operator). Values are placed by column position, so keep the two arrays aligned when
            // editing.
            string[] asField ={"OL_DetailKind","OL_Operator","OL_HappenDate" };
            string[] asValue ={m_clsDbOperate.ToDbString((object)iDetailKind),
                m_clsDbOperate.ToDbString((object)iOperatorId),
                 m_clsDbOperate.ToDbDateTime((object)sDateTime)
                };
            m_clsDbOperate.InsertRecord("OperatorLog", asField, asValue);
        }

        /// <summary>
        /// 摘要：更新操作员记录
        /// 参数：[clsOperator] Operator对象
        /// </summary>
        public static void Update(OperatorEntity clsOperator)
        {
            string sDateTime;
            sDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // O_Id and O_CreateDate are left out. The Id serves as the match key and the creation
            // time keeps its first value, while O_UpdateDate gets the new timestamp.
            string[] asField ={ "O_Name","O_Password","O_MeterRank","O_AccountRank",
                "O_SetCard","O_ClearCard","O_PriceRank","O_AreaRank","O_UserRank",
                "O_ModifyCharge","O_ChangeCard","O_ChangeMeter","O_Destroyed","O_PriceType",
                "O_FreeCharge","O_OperatorRank","O_UserCtr","O_ChangeUser","O_LoginKind",
                "O_Random","O_UpdateDate"
                };
            string[] asValue ={m_clsDbOperate.ToDbString((object)((string)clsOperator.Name).Trim()),m_clsDbOperate.ToDbString((object)((string)clsOperator.Password).Trim()),m_clsDbOperate.ToDbString((object)clsOperator.MeterRank),m_clsDbOperate.ToDbString((object)clsOperator.AccountRank),
                 m_clsDbOperate.ToDbString((object)clsOperator.SetCard),m_clsDbOperate.ToDbString((object)clsOperator.ClearCard),m_clsDbOperate.ToDbString((object)clsOperator.PriceRank),m_clsDbOperate.ToDbString((object)clsOperator.AreaRank),m_clsDbOperate.ToDbString((object)clsOperator.UserRank),
                 m_clsDbOperate.ToDbString((object)clsOperator.ModifyCharge),m_clsDbOperate.ToDbString((object)clsOperator.ChangeCard),m_clsDbOperate.ToDbString((object)clsOperator.ChangeMeter),m_clsDbOperate.ToDbString((object)clsOperator.Destroyed),m_clsDbOperate.ToDbString((object)clsOperator.PriceType),
                 m_clsDbOperate.ToDbString((object)clsOperator.FreeCharge),m_clsDbOperate.ToDbString((object)clsOperator.OperatorRank),m_clsDbOperate.ToDbString((object)clsOperator.UserCtr),m_clsDbOperate.ToDbString((object)clsOperator.ChangeUser),m_clsDbOperate.ToDbString((object)clsOperator.LoginKind),
                 m_clsDbOperate.ToDbString((object)clsOperator.Random),
                 m_clsDbOperate.ToDbDateTime((object)sDateTime)
                };
            string[] asKeyName ={ "O_Id" };
            string[] asOperator ={ "=" };
            // The key is the Id as plain text, while the field values above go through ToDbString.
            string[] asValues ={ (clsOperator.Id.ToString()) };
            string[] asOrder ={ "" };
            m_clsDbOperate.UpdateRecord("Operator", asField, asValue, asKeyName, asOperator, asValues, asOrder);
        }

        /// <summary>
        /// 摘要：根据Id值返回名称
        /// 参数：[iId] operator Id
        /// </summary>
        public static string IdToName(int iId)
        {
            // The Id is compared as plain text, and "" is passed as the last argument of the
            // lookup, where NameToId passes "-1".
            return m_clsDbOperate.GetFieldValue("Operator", "O_Name", "O_Id", "=", iId.ToString(), "");
        }

        /// <summary>
        /// 摘要：根据名称返回Id
        /// 参数：[sName] operator Name
        /// </summary>
        public static int NameToId(string sName)
        {
            // The name is trimmed and converted before the lookup. If the call returns the
            // supplied "-1", the result is -1. Any non-integer text makes int.Parse throw, and a
            // null sName throws at Trim.
            return int.Parse(m_clsDbOperate.GetFieldValue("Operator", "O_Id", "O_Name", "=",
                m_clsDbOperate.ToDbString((object)sName.Trim()), "-1"));
        }

    }
}
