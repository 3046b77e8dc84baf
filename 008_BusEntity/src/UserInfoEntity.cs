/*
 * Holds one customer row of the UserInfo table and writes it there. It also maps customer status
 * ids to names through the separate UserKind table. UserInfoEntityCtr keeps one DbOperate from its
 * static constructor. Insert and Update turn the entity into parallel column and value arrays,
 * trimming each string first and taking timestamps from DateTime.Now. Insert sets U_CreateDate and
 * U_UpdateDate to the same moment, while Update refreshes U_UpdateDate and selects the row by
 * U_Id. NameToStatus and StatusToName read UK_Id and UK_Name from UserKind.
 */
namespace Bus.Entity
{            
    using System;
    using System.Data;
    
    /// <summary>
    /// Entity class mapped to UserInfo;
    /// </summary>
    public class UserInfoEntity
    {
        /// <summary>
        /// TABLE_NAME and KEY_FIELD repeat the literals used by the methods below. Changing one
        /// without the other makes them disagree.
        /// </summary>
        public const string TABLE_NAME = "UserInfo", KEY_FIELD = "U_Id";
        private int        m_iId;                            //客户编号;
        private string     m_sName;                          //客户姓名;
        private string     m_sAddress;                       //地址;
        /// <summary>
        /// A double that Insert and Update convert with double.ToString() before ToDbString. That
        /// conversion follows the current culture's number format, unlike the ints, which are
        /// passed to ToDbString directly.
        /// </summary>
        private double     m_dSquare;                        //面积;
        private string     m_sPhone;                         //电话;
        private string     m_sPaperwork;                     //客户档案;
        private int        m_iAreaId;                        //地区编号Area;
        /// <summary>
        /// Holds a UserKind id, which NameToStatus and StatusToName translate to and from a
        /// UK_Name.
        /// </summary>
        private int        m_iStatus;                        //客户类型Status
        private int        m_iWStatus;                       //预约的客户类型
        private string     m_sRemark;                        //备注;



        public int Id
        {
            get
            {
                return m_iId;
            }
            set
            {
                m_iId = value;
            }
        }

        public string Name
        {
            get
            {
                return m_sName;
            }
            set
            {
                m_sName = value;
            }
        }

        public string Address
        {
            get
            {
                return m_sAddress;
            }
            set
            {
                m_sAddress = value;
            }
        }

        public double Square
        {
            get
            {
                return m_dSquare;
            }
            set
            {
                m_dSquare = value;
            }
        }

        public string Phone
        {
            get
            {
                return m_sPhone;
            }
            set
            {
                m_sPhone = value;
            }
        }
        public string Paperwork
        {
            get
            {
                return m_sPaperwork;
            }
            set
            {
                m_sPaperwork = value;
            }
        }
        public int AreaId
        {
            get
            {
                return m_iAreaId;
            }
            set
            {
                m_iAreaId = value;
            }
        }
        public int Status
        {
            get
            {
                return m_iStatus;
            }
            set
            {
                m_iStatus = value;
            }
        }
        public int WStatus
        {
            get
            {
                return m_iWStatus;
            }
            set
            {
                m_iWStatus = value;
            }
        }
        public string Remark
        {
            get
            {
                return m_sRemark;
            }
            set
            {
                m_sRemark = value;
            }
        }
        /// <summary>
        /// 构造函数;
        /// </summary>
        public UserInfoEntity()
        {
            // The strings start as "" because Insert and Update call Trim() on Name, Address,
            // Phone, Paperwork and Remark, each of which would throw on null.
            m_iId = 0;							            //客户编号;
            m_sName = "";       						    //客户姓名;
            m_sAddress = "";	                            //地址;
            m_dSquare = 0;					                //面积;
            m_sPhone = "";							        //电话;
            m_sPaperwork = "";			                    //客户档案;
            m_iAreaId = 0;					                //地区编号Area;
            m_iStatus = 0;					                //客户类型Status
            m_iWStatus = 0;			                        //预约的客户类型
            m_sRemark = "";                                //备注;
        }

    }

    /// <summary>
    /// Entity control class.use this class to process 
    /// some data in entity;
    /// </summary>
    public class UserInfoEntityCtr
    {
        /// <summary>
        /// Shared by all four static methods and set once, by the static constructor.
        /// </summary>
        private static Brametia.DBServer.DbOperate m_clsDbOperate;
        //static constructor;
        static UserInfoEntityCtr()
        {
            // Runs once, before first use. If CreateB throws, the class fails with
            // TypeInitializationException and cannot be used afterwards.
            m_clsDbOperate = Brametia.DBServer.ServerFactory.CreateB(Bus.Public.DBOper.Server);
        }

        /// <summary>
        /// Insert Method;
        /// </summary>
        public static void Insert(UserInfoEntity clsUser)
        {
            // Insert writes twelve columns, including U_Id from the entity, so the caller chooses
            // the customer number.
            string[] aFieldName;
            string[] aFieldValue;
            string   sToday;

            DateTime dtNow = DateTime.Now;
            // The same timestamp string fills both date columns, so a new row has U_CreateDate
            // equal to U_UpdateDate.
            sToday = dtNow.ToString("yyyy-MM-dd HH:mm:ss");

            //Set Update Field;
            aFieldName = new string[]
				{ 
					"U_Id",
					"U_Name",
					"U_Address", 
					"U_Square",
					"U_Phone",
					"U_Paperwork",
					"U_AreaId",
					"U_Status",
					"U_WStatus",
					"U_CreateDate",
					"U_UpdateDate",
					"U_Remark"
				}; 

            //Set Respective Field Value;
            aFieldValue = new string[]
				{ 
                    m_clsDbOperate.ToDbString(clsUser.Id),
                    m_clsDbOperate.ToDbString(clsUser.Name.Trim()),
                    m_clsDbOperate.ToDbString(clsUser.Address.Trim()),
                    m_clsDbOperate.ToDbString(clsUser.Square .ToString()),
                    m_clsDbOperate .ToDbString(clsUser.Phone.Trim()),
                    m_clsDbOperate.ToDbString(clsUser.Paperwork.Trim()),
                    m_clsDbOperate.ToDbString(clsUser.AreaId),
                    m_clsDbOperate.ToDbString(clsUser.Status),
                    m_clsDbOperate.ToDbString(clsUser.WStatus),
                    m_clsDbOperate.ToDbDateTime(sToday),
                    m_clsDbOperate.ToDbDateTime(sToday),
                    m_clsDbOperate.ToDbString(clsUser.Remark.Trim())
				}; 

            // Position is the only link between a column and its value, so the twelve names and
            // twelve values above must stay in the same order.
            m_clsDbOperate.InsertRecord
				("UserInfo",
                 aFieldName, 
                 aFieldValue
                );
        }

        //Update method;
        public static void Update(UserInfoEntity clsUser)
        {
            // Rewrites nine columns of the row whose U_Id equals the entity's Id. U_Id itself is
            // not among them.
            string[] aFieldName;
            string[] aFieldValue;
            string   sToday;

            string[] aWhereFieldName;
            string[] aWhereCompare;
            string[] aWhereFieldValue;
            string[] aWhereLogic;

            DateTime dtNow = DateTime.Now;
            // Only U_UpdateDate is refreshed here. U_CreateDate and U_WStatus are left out of the
            // field list, so they keep the values set at insert and by the property-fee screens.
            sToday = dtNow.ToString("yyyy-MM-dd HH:mm:ss");

            //Set Update Field;
            aFieldName = new string[]
				{ 
					"U_Name",
					"U_Address", 
					"U_Square",
					"U_Phone",
					"U_Paperwork",
					"U_AreaId",
					"U_Status",
					"U_UpdateDate",
					"U_Remark"
				}; 

            // Values in the same order as the nine names above. Square again goes through
            // ToString() before ToDbString.
            aFieldValue = new string[]
				{ 
                    m_clsDbOperate.ToDbString(clsUser.Name.Trim()),
                    m_clsDbOperate.ToDbString(clsUser.Address.Trim()),
                    m_clsDbOperate.ToDbString(clsUser.Square .ToString()),
                    m_clsDbOperate.ToDbString(clsUser.Phone.Trim()),
                    m_clsDbOperate.ToDbString(clsUser.Paperwork.Trim()),
                    m_clsDbOperate.ToDbString(clsUser.AreaId),
                    m_clsDbOperate.ToDbString(clsUser.Status),
                    m_clsDbOperate.ToDbDateTime(sToday),
                    m_clsDbOperate.ToDbString(clsUser.Remark.Trim())
				}; 

            //Set where Express;
            aWhereFieldName = new string[]{ "U_Id" };
            aWhereCompare = new string[]{ "=" };
            // The key goes out as plain text without ToDbString; for example, Id 42 becomes "42".
            aWhereFieldValue = new string[]{ clsUser.Id.ToString() };
            aWhereLogic = new string[]{ "" };

            m_clsDbOperate.UpdateRecord("UserInfo",
                                        aFieldName,
                                        aFieldValue,
                                        aWhereFieldName,
                                        aWhereCompare,
                                        aWhereFieldValue,
                                        aWhereLogic
                                       );
        }

        /// <summary>
        /// Finds the UserKind id whose UK_Name equals the trimmed name and parses it. int.Parse
        /// throws FormatException if the returned text is not an integer, so callers get either an
        /// int or an exception.
        /// </summary>
        public static int NameToStatus(string sName)
        {
            return int.Parse(m_clsDbOperate.GetFieldValue("UserKind",
                                        "UK_Id",
                                        "UK_Name",
                                        "=",
                                        m_clsDbOperate.ToDbString(sName.Trim()),
                                        "-1")
                            );
        }

        /// <summary>
        /// Returns UK_Name for the status id as unparsed text. The last lookup argument is the
        /// empty string, where NameToStatus passes "-1".
        /// </summary>
        public static string StatusToName(int iStatus)
        {
            return m_clsDbOperate.GetFieldValue("UserKind",
                                                "UK_Name",
                                                "UK_Id",
                                                "=",
                                                iStatus.ToString(),
                                                "");
        }

    }
}
