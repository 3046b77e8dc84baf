/*
 * Carries one Area row (an id, a name and a parent area id) and copies it to and from the Area
 * table. AreaEntityCtr is static, and one DbOperate made in its static constructor serves all its
 * methods. Insert writes all three columns, and Update rewrites name and parent for the row with
 * the entity's A_Id. NameToId and IdToName look up one of A_Id and A_Name from the other.
 */
namespace Bus.Entity
{            
    using System;
    using System.Data;
    using Brametia.DBServer;

    /// <summary>
    /// Entity class mapped to Area;
    /// </summary>
    public class AreaEntity
    {
        private int m_iId;                     //地区ID
        private string m_sName;                 //地区名称
        /// <summary>
        /// Holds the id of another Area row, so areas can nest. The constructor sets it to 0, and
        /// nothing in this file checks that the parent row exists.
        /// </summary>
        private int    m_iParent;              //上级地区ID



        public int Id
        {
            get { return m_iId; }
            set { m_iId	= value; }
        }

        public string Name
        {
            get	{ return m_sName; }
            set { m_sName = value; }
        }

        public int Parent
        {
            get { return m_iParent; }
            set { m_iParent	= value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public AreaEntity()
        {
            // Name starts as "" so that Insert and Update, which both call Name.Trim(), do not
            // fail on a freshly built entity.
            m_iId = 0;
            m_sName = "";
            m_iParent =0;
        }

    }

    /// <summary>
    /// Entity control class.use this class to process 
    /// some data in entity;
    /// </summary>
    public class AreaEntityCtr
    {
        /// <summary>
        /// Shared by the four static methods and assigned once, when the class is first used.
        /// </summary>
        private static Brametia.DBServer.DbOperate m_clsDbOperate;
        //static constructor;
        static AreaEntityCtr()
        {
            m_clsDbOperate = Brametia.DBServer.ServerFactory.CreateB(Bus.Public.DBOper.Server);
        }

        /// <summary>
        /// 插入地区信息
        /// </summary>
        public static void Insert(AreaEntity clsArea)
        {
            // Names and values are matched by position: A_Id, A_Name and A_Parent pair with Id,
            // trimmed Name and Parent.
            string[] aFieldName;
            string[] aFieldValue;

            //设置更新字段
            aFieldName = new string[]
				{ 
					"A_Id",
					"A_Name",
					"A_Parent"
				}; 

            //设置更新字段值
            aFieldValue = new string[]
				{ 
                    m_clsDbOperate.ToDbString(clsArea.Id),
                    m_clsDbOperate.ToDbString(clsArea.Name.Trim()),
                    m_clsDbOperate .ToDbString(clsArea.Parent)
				}; 

            m_clsDbOperate.InsertRecord
				("Area",
                 aFieldName, 
                 aFieldValue
                );
        }

        /// <summary>
        /// 修改地区信息
        /// </summary>
        public static void Update(AreaEntity clsArea)
        {
            // A_Id is not rewritten here. It only selects the row, through the one-entry WHERE
            // arrays below.
            string[] aFieldName;
            string[] aFieldValue;

            string[] aWhereFieldName;
            string[] aWhereCompare;
            string[] aWhereFieldValue;
            string[] aWhereLogic;

            //设置更新字段
            aFieldName = new string[]
				{ 
					"A_Name",
					"A_Parent"
				}; 

            //设置更新字段值
            aFieldValue = new string[]
				{ 
                    m_clsDbOperate.ToDbString(clsArea.Name.Trim()),
                    m_clsDbOperate .ToDbString(clsArea.Parent)
				}; 

            //Set where Express;
            aWhereFieldName = new string[]{ "A_Id" };
            aWhereCompare = new string[]{ "=" };
            // The key is passed as plain decimal text; for example, 3 becomes "3".
            aWhereFieldValue = new string[]{ clsArea.Id.ToString () };
            aWhereLogic = new string[]{ "" };

            m_clsDbOperate.UpdateRecord("Area",
                                        aFieldName,
                                        aFieldValue,
                                        aWhereFieldName,
                                        aWhereCompare,
                                        aWhereFieldValue,
                                        aWhereLogic
                                       );
        }

        // 根据名称返回地区编号

        public static int NameToId(string sName)
        {
            // int.Parse turns the looked-up A_Id text into an int and throws FormatException on
            // text that is not an integer. A null sName throws NullReferenceException at Trim,
            // before any query runs.
            return int.Parse(m_clsDbOperate.GetFieldValue
                                                (
                                                    "Area",
                                                    "A_Id",
                                                    "A_Name",
                                                    "=",
                                                    m_clsDbOperate .ToDbString(sName.Trim()),
                                                    "-1"
                                                 )
                             );
        }

        // 根据编号返回地区名称
        public static string IdToName(int iId)
        {
            // Returns A_Name for the given id without parsing. The final argument is the empty
            // string, where NameToId passes "-1".
            return m_clsDbOperate.GetFieldValue("Area",
                                                "A_Name",
                                                "A_Id",
                                                "=",
                                                iId.ToString(),
                                                "");
        }
    }
}
