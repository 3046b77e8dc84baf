/*
 * Holds one MeterKind row (id, name, system id, an enabled value and a description) and copies it
 * to and from the MeterKind table. MeterKindEntityCtr works like the other controllers in this
 * namespace. A static DbOperate is built once, Insert and Update pass it parallel column and value
 * arrays, and the two lookup methods convert between MK_Id and MK_Name.
 */
namespace Bus.Entity
{            
    using System;
    using System.Data;
    using Brametia.DBServer;
    
    /// <summary>
    /// Entity class mapped to MeterKind;
    /// </summary>
    public class MeterKindEntity
    {
        private int    m_iId;
        private string m_sName;
        private int    m_iSysId;
        /// <summary>
        /// Stored as an int, not a bool. Any value is accepted and written unchanged to MK_Enabled.
        /// </summary>
        private int    m_iEnabled;
        private string m_sDescription;

        public  int Id
        {
            get { return m_iId; }
            set { m_iId = value; }

        }

        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }

        }

        public int SysId
        {
            get { return m_iSysId ; }
            set { m_iSysId = value; }

        }

        public int Enabled
        {
            get { return m_iEnabled; }
            set { m_iEnabled = value; }

        }

        public string Description
        {
            get { return m_sDescription; }
            set { m_sDescription = value; }

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MeterKindEntity()
        {
            // Both strings start as "" because Insert and Update call Trim() on Name and
            // Description, and Trim() would throw on null.
            m_iId = 0;
            m_sName = "";
            m_iSysId = 0;
            m_iEnabled = 0;
            m_sDescription = "";
        }
    }

    /// <summary>
    /// Entity control class.use this class to process 
    /// some data in entity;
    /// </summary>
    public class MeterKindEntityCtr
    {
        /// <summary>
        /// Shared by every static method below and assigned once, by the static constructor.
        /// </summary>
        private static DbOperate m_clsDbOperate;

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static MeterKindEntityCtr()
        {
            // Runs once, before first use of the class. If CreateB throws, the class fails with
            // TypeInitializationException on this and every later call.
            m_clsDbOperate = ServerFactory.CreateB(Bus.Public.DBOper.Server);
        }

        /// <summary>
        ///  插入信息
        /// </summary>
        public static void Insert(MeterKindEntity clsMeterKind)
        {
            // Five column names pair with five values by index. MK_Id comes from the entity, so
            // the caller chooses the id.
            string[] aFieldName;
            string[] aFieldValue;

            //设置更新字段
            aFieldName = new string[]
				{ 
					"MK_Id",
					"MK_Name",
					"MK_SysId",
					"MK_Enabled", 
					"MK_Description"
				}; 

            //设置更新字段值
            aFieldValue = new string[]
				{ 
                    m_clsDbOperate.ToDbString(clsMeterKind.Id),
                    m_clsDbOperate.ToDbString(clsMeterKind.Name.Trim()),
                    m_clsDbOperate .ToDbString(clsMeterKind.SysId),
                    m_clsDbOperate.ToDbString(clsMeterKind.Enabled ),
                    m_clsDbOperate.ToDbString(clsMeterKind.Description.Trim())
				}; 

            m_clsDbOperate.InsertRecord
				("MeterKind",
                 aFieldName, 
                 aFieldValue
                );
        }

        /// <summary>
        ///  修改信息
        /// </summary>
        public static void Update(MeterKindEntity clsMeterKind)
        {
            // Update rewrites the four non-key columns. MK_Id stays unchanged and picks the row
            // through the WHERE arrays.
            string[] aFieldName;
            string[] aFieldValue;

            string[] aWhereFieldName;
            string[] aWhereCompare;
            string[] aWhereFieldValue;
            string[] aWhereLogic;

            //设置更新字段
            aFieldName = new string[]
				{ 
					"MK_Name",
					"MK_SysId",
					"MK_Enabled", 
					"MK_Description"
				}; 

            //设置更新字段值
            aFieldValue = new string[]
				{ 
                    m_clsDbOperate.ToDbString(clsMeterKind.Name.Trim()),
                    m_clsDbOperate .ToDbString(clsMeterKind.SysId),
                    m_clsDbOperate.ToDbString(clsMeterKind.Enabled ),
                    m_clsDbOperate.ToDbString(clsMeterKind.Description.Trim())
				}; 

            //设置条件字段
            aWhereFieldName = new string[]{ "MK_Id" };
            aWhereCompare = new string[]{ "=" };
            // The key skips ToDbString, unlike the SET values. For example, Id 5 is sent as the
            // text "5".
            aWhereFieldValue = new string[]{ clsMeterKind.Id.ToString() };
            aWhereLogic = new string[]{ "" };

            m_clsDbOperate.UpdateRecord("MeterKind",
                                        aFieldName,
                                        aFieldValue,
                                        aWhereFieldName,
                                        aWhereCompare,
                                        aWhereFieldValue,
                                        aWhereLogic
                                       );
        }

        /// <summary>
        /// 根据名返回ID
        /// </summary>
        public static int NameToId(string sName)
        {
            // The name is trimmed and passed through ToDbString before the lookup. The returned
            // MK_Id text is parsed by int.Parse, which throws FormatException if it is not an
            // integer.
            return int.Parse(m_clsDbOperate.GetFieldValue("MeterKind",
                                                      "MK_Id",
                                                      "MK_Name",
                                                      "=",
                                                      m_clsDbOperate.ToDbString(sName.Trim()),
                                                      "-1"));
        }

        /// <summary>
        /// 根据ID返回名
        /// </summary>
        public static string IdToName(int iId)
        {
            // Reverse lookup of MK_Name by MK_Id. The last argument is the empty string, and the
            // text is returned unparsed.
            return m_clsDbOperate.GetFieldValue("MeterKind",
                                                "MK_Name",
                                                "MK_Id",
                                                "=",
                                                iId.ToString(),
                                                "");
        }
    }
}
