/*
 * Holds one AccountKind row in memory and copies it to and from the AccountKind table.
 * AccountKindEntity is a plain holder of fifteen fields, each with a get/set property.
 * AccountKindEntityCtr is static. It takes such an entity, turns each property into database text
 * with ToDbString, and passes parallel name and value arrays to one DbOperate created in its
 * static constructor. Insert writes all fifteen columns including AK_Id. Update writes the other
 * fourteen and picks the row by AK_Id. IdToName and NameToId look up one of AK_Id and AK_Name from
 * the other.
 */
namespace Bus.Entity
{            
    
    /// <summary>
    /// AccountKind实体
    /// </summary>
    public class AccountKindEntity
    {
        /// <summary>
        /// These constants hold the table name and ten of the column names. The methods below spell
        /// the same names again as literals, so renaming a column means changing both places. The
        /// other five columns that Insert writes have no constant here.
        /// </summary>
        public const string TABLE_NAME = "AccountKind", KEY_FIELD = "AK_Id", NAME = "AK_Name", BLOCK = "AK_Block",
            METER_ID = "AK_MeterId", SYS_PSW = "AK_SysPsw", SYS_CODE = "AK_SysCode", LIMIT_AMOUNT = "AK_LimitAmount",
            STORED_AMOUNT = "AK_StoredAmount", WEAK_PROMPT = "AK_WeakPrompt", OVER_FLAT = "AK_OverFlat";
        //欠费账户类型;
        private int    m_iId;                      //账户类型ID
        private string m_sName;                    //账户类别名称
        private int    m_iBlock;                   //区
        private int    m_iMeterId;                 //插值表号
        private int    m_iSysPsw;                  //系统密码
        private int    m_iSysCode;                 //系统代码
        private double m_dLimitAmount;             //透支金额
        private double m_dStoredAmount;            //库存金额
        private double m_dWeakPrompt;              //低度电量
        private double m_dStrongPrompt;            //强报警电量
        /// <summary>
        /// This field has no inline comment. Like the other doubles, it is written to AK_OverFlat
        /// by both Insert and Update.
        /// </summary>
        private double m_dOverFlat;
        private double m_dEleLevel;                //电量级数
        private double m_dMaxAmount;               //最大金额
        private int    m_iMeterNum;                //气表数量
        private int    m_iSerialPort;              //串口号

        /// <summary>
        /// 账户ID
        /// </summary>
        public int Id
        {
            get { return m_iId; }
            set { m_iId = value; }
        }

        /// <summary>
        /// 账户名称
        /// </summary>
        public string  Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }

        /// <summary>
        /// 区
        /// </summary>
        public int Block
        {
            get { return m_iBlock; }
            set { m_iBlock = value; }
        }

        /// <summary>
        /// 表类型
        /// </summary>
        public int MeterId
        {
            get { return m_iMeterId; }
            set { m_iMeterId = value; }
        }

        /// <summary>
        /// 系统密码
        /// </summary>
        public int SysPsw
        {
            get { return m_iSysPsw; }
            set { m_iSysPsw = value; }
        }

        /// <summary>
        /// 系统代码
        /// </summary>
        public int SysCode
        {
            get { return m_iSysCode; }
            set { m_iSysCode = value; }
        }

        /// <summary>
        /// 透支金额
        /// </summary>
        public double LimitAmount
        {
            get { return m_dLimitAmount; }
            set { m_dLimitAmount = value; }
        }

        /// <summary>
        /// 库存金额
        /// </summary>
        public double StoredAmount
        {
            get { return m_dStoredAmount; }	
            set { m_dStoredAmount = value; }
        }

        /// <summary>
        /// 低度电量
        /// </summary>
        public double WeakPrompt
        {
            get { return m_dWeakPrompt; }
            set { m_dWeakPrompt = value; }
        }

        /// <summary>
        /// 强报警
        /// </summary>
        public double StrongPrompt
        {
            get{ return m_dStrongPrompt; }
            set { m_dStrongPrompt = value; }
        }

        public double OverFlat
        {
            get { return m_dOverFlat; }
            set { m_dOverFlat = value; }
        }
    
        public double EleLevel
        {
            get { return m_dEleLevel; }
            set { m_dEleLevel = value; }
        }
        /// <summary>
        /// 最大金额
        /// </summary>
        public double MaxAmount
        {
            get	{ return m_dMaxAmount; }
            set { m_dMaxAmount = value; }
        }

        /// <summary>
        /// 表数量
        /// </summary>
        public  int MeterNum
        {
            get{ return m_iMeterNum; }
            set{ m_iMeterNum = value; }
        }

        /// <summary>
        /// 串口号
        /// </summary>
        public int SerialPort
        {
            get { return m_iSerialPort; }
            set { m_iSerialPort = value; }
        }



        /// <summary>
        /// Name starts as the empty string, not null. A fresh entity can therefore go straight to
        /// Insert or Update, whose Name.Trim() call would throw NullReferenceException on null.
        /// Every number starts at zero.
        /// </summary>
        public AccountKindEntity()                             //构造函数;
        {
            m_iId = 0;
            m_sName = "";    //欠费账户类型;
            m_iBlock = 0;
            m_iMeterId = 0;
            m_iSysPsw = 0;
            m_iSysCode = 0;
            m_dLimitAmount = 0;
            m_dStoredAmount = 0;
            m_dWeakPrompt = 0;
            m_dStrongPrompt = 0;
            m_dOverFlat = 0;
            m_dEleLevel = 0;
            m_dMaxAmount = 0;
            m_iMeterNum = 0;
            m_iSerialPort = 0;
        }
    }

    /// <summary>
    /// AccountKindEntityCtr处理类
    /// </summary>
    public class AccountKindEntityCtr
    {
        /// <summary>
        /// One DbOperate is shared by every static method of this class. It is assigned once by the
        /// static constructor and reused for all later calls.
        /// </summary>
        private static Brametia.DBServer.DbOperate m_clsDbOperate;

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static AccountKindEntityCtr()
        {
            // The runtime runs this once, before the first static member is used. If CreateB
            // throws, the class fails with TypeInitializationException, and every later call into
            // it throws as well.
            m_clsDbOperate = Brametia.DBServer.ServerFactory.CreateB(Bus.Public.DBOper.Server);
        }

        /// <summary>
        /// The name array and the value array are parallel: entry i of one belongs to entry i of
        /// the other. A column added to one list must go in at the same index in the other. AK_Id
        /// is taken from the entity, so the caller supplies the key.
        /// </summary>
        public static void Insert(AccountKindEntity clsAccountKind)
        {
            string[] aFieldName;
            string[] aFieldValue;

            //设置更新字段
            aFieldName = new string[]
				{
					"AK_Id",
                    "AK_Name",
                    "AK_Block",
                    "AK_MeterId",
                    "AK_SysPsw",
                    "AK_SysCode",
                    "AK_LimitAmount",
                    "AK_StoredAmount",
                    "AK_WeakPrompt",
                    "AK_StrongPrompt",
                    "AK_OverFlat",
                    "AK_EleLevel",
                    "AK_MaxAmount",
                    "AK_MeterNum",
                    "AK_SerialPort"

				}; 

            //获取字段值
            aFieldValue = new string[]
				{ 
                    m_clsDbOperate.ToDbString(clsAccountKind.Id),
                    m_clsDbOperate.ToDbString(clsAccountKind.Name.Trim()),
                    m_clsDbOperate.ToDbString(clsAccountKind.Block),
                    m_clsDbOperate.ToDbString(clsAccountKind.MeterId),
                    m_clsDbOperate.ToDbString(clsAccountKind.SysPsw),
                    m_clsDbOperate.ToDbString(clsAccountKind.SysCode),
                    m_clsDbOperate.ToDbString(clsAccountKind.LimitAmount),
                    m_clsDbOperate.ToDbString(clsAccountKind.StoredAmount),
                    m_clsDbOperate.ToDbString(clsAccountKind.WeakPrompt),
                    m_clsDbOperate.ToDbString(clsAccountKind.StrongPrompt),
                    m_clsDbOperate.ToDbString(clsAccountKind.OverFlat),
                    m_clsDbOperate.ToDbString(clsAccountKind.EleLevel),
                    m_clsDbOperate.ToDbString(clsAccountKind.MaxAmount),
                    m_clsDbOperate.ToDbString(clsAccountKind.MeterNum),
                    m_clsDbOperate.ToDbString(clsAccountKind.SerialPort)							
				}; 

            // The table name is the literal "AccountKind", the same text TABLE_NAME holds.
            m_clsDbOperate.InsertRecord("AccountKind",
                                        aFieldName, 
                                        aFieldValue);
        }

        //Update method;
        public static void Update(AccountKindEntity clsAccountKind)
        {
            // Update sends the same columns as Insert except AK_Id. AK_Id becomes the single WHERE
            // condition instead, so the entity's Id must already be set to pick the row.
            string[] aFieldName;
            string[] aFieldValue;

            // The four WHERE arrays are parallel as well. Each has one entry, so there is one
            // condition (AK_Id = Id), and its logic entry is the empty string.
            string[] aWhereFieldName;
            string[] aWhereCompare;
            string[] aWhereFieldValue;
            string[] aWhereLogic;

            //设置更新字段
            aFieldName = new string[]
				{
                    "AK_Name",
                    "AK_Block",
                    "AK_MeterId",
                    "AK_SysPsw",
                    "AK_SysCode",
                    "AK_LimitAmount",
                    "AK_StoredAmount",
                    "AK_WeakPrompt",
                    "AK_StrongPrompt",
                    "AK_OverFlat",
                    "AK_EleLevel",
                    "AK_MaxAmount",
                    "AK_MeterNum",
                    "AK_SerialPort"

				}; 

            //获取更新字段值
            aFieldValue = new string[]
				{ 
                    m_clsDbOperate.ToDbString(clsAccountKind.Name.Trim()),
                    m_clsDbOperate.ToDbString(clsAccountKind.Block),
                    m_clsDbOperate.ToDbString(clsAccountKind.MeterId),
                    m_clsDbOperate.ToDbString(clsAccountKind.SysPsw),
                    m_clsDbOperate.ToDbString(clsAccountKind.SysCode),
                    m_clsDbOperate.ToDbString(clsAccountKind.LimitAmount),
                    m_clsDbOperate.ToDbString(clsAccountKind.StoredAmount),
                    m_clsDbOperate.ToDbString(clsAccountKind.WeakPrompt),
                    m_clsDbOperate.ToDbString(clsAccountKind.StrongPrompt),
                    m_clsDbOperate.ToDbString(clsAccountKind.OverFlat),
                    m_clsDbOperate.ToDbString(clsAccountKind.EleLevel),
                    m_clsDbOperate.ToDbString(clsAccountKind.MaxAmount),
                    m_clsDbOperate.ToDbString(clsAccountKind.MeterNum),
                    m_clsDbOperate.ToDbString(clsAccountKind.SerialPort)							
				}; 

            //设置条件字段
            aWhereFieldName = new string[]{ "AK_Id" };
            aWhereCompare = new string[]{ "=" };
            // The key goes out as Id.ToString() and not through ToDbString. For example, Id 12
            // becomes the text "12".
            aWhereFieldValue = new string[]{ clsAccountKind.Id.ToString() };
            aWhereLogic = new string[]{ "" };

            m_clsDbOperate.UpdateRecord("AccountKind",
                                        aFieldName,
                                        aFieldValue,
                                        aWhereFieldName,
                                        aWhereCompare,
                                        aWhereFieldValue,
                                        aWhereLogic);
        }

        /// <summary>
        /// Reads AK_Name of the row whose AK_Id equals iId and returns the text as given. The last
        /// argument here is the empty string, where NameToId passes "-1".
        /// </summary>
        public static string IdToName(int iId)
        {
            return m_clsDbOperate.GetFieldValue("AccountKind",
                                                "AK_Name",
                                                "AK_Id",
                                                "=",
                                                iId.ToString(),
                                                "");
        }

        /// <summary>
        /// The name is trimmed before the lookup, so " Main " is searched as "Main". A null sName
        /// throws at Trim. The returned text goes through int.Parse, which throws FormatException
        /// if it is not an integer and ArgumentNullException if it is null.
        /// </summary>
        public static int NameToId(string sName)
        {
            return int.Parse(m_clsDbOperate.GetFieldValue("AccountKind",
                                         "AK_Id",
                                         "AK_Name",
                                         "=",
                                         m_clsDbOperate.ToDbString(sName.Trim()),
                                         "-1"));

        }
    }
}
