/*
 * Stores MachineEntity objects in the Machine table and maps machine names to Ids and back, with
 * every method going through one static DbOperate. Each write builds two parallel arrays, field
 * names and converted values, whose entries must match by position, and passes them to
 * InsertRecord or UpdateRecord.
 */
using System;
using Brametia.DBServer;
using Bus.Public;

namespace Bus.Entity
{
    /// <summary>
    /// 摘要：完成’Machine’相关操作
    /// </summary>
    public class MachineEntityCtr
    {
        /// <summary>
        /// Created once, when the class is first used, and then reused by every static call; the
        /// server setting is read from DBOper.Server at that moment.
        /// </summary>
        static DbOperate m_clsDbOperate = ServerFactory.CreateB(Bus.Public.DBOper.Server);

        /// <summary>
        /// 摘要：插入机型记录
        /// 参数：[clsMachine] Machine对象
        /// </summary>
        public static void Insert(MachineEntity clsMachine)
        {
            // Only these seven columns are written; Kind, Units, D0D1, SetupAddress and Remark on
            // the entity are not part of the insert.
            string[] asField ={"M_Id","M_Address","M_Name","M_CommKind","M_SerialPort","M_BaudRate","M_Parity"};
            // Name is trimmed before it is converted, so a null Name throws NullReferenceException
            // before any record is written.
            string[] asValue ={m_clsDbOperate.ToDbString((object)clsMachine.Id),m_clsDbOperate.ToDbString((object)clsMachine.Address),
                m_clsDbOperate.ToDbString((object)((string)clsMachine.Name).Trim()),m_clsDbOperate.ToDbString((object)clsMachine.CommKind),
                 m_clsDbOperate.ToDbString((object)clsMachine.SerialPort),  m_clsDbOperate.ToDbString((object)clsMachine.BaudRate),
                 m_clsDbOperate.ToDbString((object)clsMachine.Parity)
                };
            m_clsDbOperate.InsertRecord("Machine", asField, asValue);
        }

        /// <summary>
        /// 摘要：更新记录
        /// 参数：[clsMachine] Machine对象
        /// </summary>
        public static void Update(MachineEntity clsMachine)
        {
            // Same columns as Insert except M_Id, which becomes the match key below, so Update
            // never changes a machine's Id.
            string[] asField ={ "M_Address","M_Name","M_CommKind","M_SerialPort","M_BaudRate","M_Parity" };
            string[] asValue ={
                 m_clsDbOperate.ToDbString((object)clsMachine.Address),m_clsDbOperate.ToDbString((object)((string)clsMachine.Name).Trim()),
                 m_clsDbOperate.ToDbString((object)clsMachine.CommKind),m_clsDbOperate.ToDbString((object)clsMachine.SerialPort),
                 m_clsDbOperate.ToDbString((object)clsMachine.BaudRate),m_clsDbOperate.ToDbString((object)clsMachine.Parity)
                };
            string[] asKeyName ={ "M_Id" };
            string[] asOperator ={ "=" };
            // The key is the bare Id text, for example Id 7 gives "7"; it is not passed through
            // ToDbString like the field values.
            string[] asValues ={ (clsMachine.Id.ToString()) };
            string[] asOrder ={ "" };
            m_clsDbOperate.UpdateRecord("Machine", asField, asValue, asKeyName, asOperator, asValues, asOrder);
        }

        /// <summary>
        /// 摘要：根据名称返回Id
        /// 参数：[sName] machine Name
        /// </summary>
        public static int NameToId(string sName)
        {
            // int.Parse turns the returned text into the Id. If the call gives back the "-1"
            // supplied as its last argument, the result is -1; any non-integer text makes
            // int.Parse throw, and a null sName throws at Trim.
            return int.Parse(m_clsDbOperate.GetFieldValue("Machine", "M_Id", "M_Name", "=",
                m_clsDbOperate.ToDbString((object)sName.Trim()), "-1"));
        }

        /// <summary>
        /// 摘要：根据Id值返回名称
        /// 参数：[iId] machine Id
        /// </summary>
        public static string IdToName(int iId)
        {
            return m_clsDbOperate.GetFieldValue("Machine", "M_Name", "M_Id", "=", iId.ToString(), "");
        }

    }
}
