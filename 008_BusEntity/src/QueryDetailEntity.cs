/*
 * Holds one QueryDetail row: amounts for an account type and meter number on a given year, month
 * and day. It writes that row to the QueryDetail table. QueryDetailEntityCtr builds parallel
 * column and value arrays from the entity and passes them to a static DbOperate created once in
 * its static constructor. Insert and Update both stamp QD_HappenDate with the current local time,
 * so each Update replaces the time written at Insert. This controller has no lookup methods; rows
 * are addressed only by QD_Id.
 */
namespace Bus.Entity
{            
    using System;
    
    /// <summary>
    /// Entity class mapped to QueryDetail;
    /// </summary>
    public class QueryDetailEntity
    {

        /// <summary>
        /// A long, while the other ids here are int. Insert does not read it; only Update uses it,
        /// to match QD_Id.
        /// </summary>
        private long   m_iId;              //记录号
        private int    m_iAccountId;       //账户类型ID
        private int    m_iMeterNo;         //表号
        private double m_dLeaveAmount;     //剩余金额
        private double m_dTotalAmount;     //累计金额
        private double m_dStartAmount;     //期初金额
        /// <summary>
        /// Year, month and day are separate ints with no range checks. They can differ from
        /// QD_HappenDate, which always comes from the clock at write time.
        /// </summary>
        private int    m_iYear;            //记录年份
        private int    m_iMonth;           //记录月份
        private int    m_iDay;             //记录日期

        /// <summary>
        /// 记录号（主键）
        /// </summary>
        public long Id
        {
            get { return m_iId; }
            set { m_iId = value; }
        }
        /// <summary>
        ///账户类型ID
        /// </summary>
        public int AccountId
        {
            get { return m_iAccountId; }
            set { m_iAccountId = value; }
        }

        /// <summary>
        /// 表号
        /// </summary>
        public int MeterNo
        {
            get { return m_iMeterNo; }
            set { m_iMeterNo = value; }
        }

        /// <summary>
        /// 剩余金额
        /// </summary>
        public double LeaveAmount
        {
            get { return m_dLeaveAmount; }
            set { m_dLeaveAmount = value; }
        }

        /// <summary>
        ///累计金额
        /// </summary>
        public double TotalAmount
        {
            get { return m_dTotalAmount; }
            set { m_dTotalAmount = value; }
        }

        /// <summary>
        ///期初金额
        /// </summary>
        public double StartAmount
        {
            get { return m_dStartAmount; }
            set { m_dStartAmount = value; }
        }

        /// <summary>
        /// 记录年份
        /// </summary>
        public int Year
        {
            get { return m_iYear; }
            set { m_iYear = value; }
        }

        /// <summary>
        /// 记录月份
        /// </summary>
        public int Month
        {
            get { return m_iMonth; }
            set { m_iMonth = value; }
        }

        /// <summary>
        /// 记录日期
        /// </summary>
        public int Day
        {
            get { return m_iDay; }
            set { m_iDay = value; }
        }

        /// <summary>
        /// 构造函数;
        /// </summary>
        public QueryDetailEntity()
        {
            // Year, Month and Day start at zero like the amounts, so writing a fresh entity
            // unchanged stores 0 for each of them.
            m_iId = 0;
            m_iAccountId = 0;
            m_iMeterNo = 0;
            m_dLeaveAmount = 0.0;
            m_dTotalAmount = 0.0;
            m_dStartAmount = 0.0;
            m_iYear = 0;
            m_iMonth = 0;
            m_iDay = 0;

        }
    }

    /// <summary>
    /// Entity control class.use this class to process 
    /// some data in entity;
    /// </summary>
    public class QueryDetailEntityCtr
    {
        /// <summary>
        /// Shared by Insert and Update and assigned once, when the class is first used.
        /// </summary>
        private static Brametia.DBServer.DbOperate m_clsDbOperate;
        //static constructor;
        static QueryDetailEntityCtr()
        {
            m_clsDbOperate = Brametia.DBServer.ServerFactory.CreateB(Bus.Public.DBOper.Server);
        }

        /// <summary>
        /// Insert writes nine columns. QD_Id is not among them, so the entity's Id plays no part in
        /// the insert.
        /// </summary>
        public static void Insert(QueryDetailEntity clsQueryDetail)
        {
            string[] aFieldName;
            string[] aFieldValue;
            string   sToday;

            // DateTime.Now is local time, and "HH" gives a 24-hour hour, so a quarter past two in
            // the afternoon appears as 14:15:00. In a custom format, ':' stands for the current
            // culture's time separator.
            DateTime dtNow = DateTime.Now;
            sToday = dtNow.ToString("yyyy-MM-dd HH:mm:ss");

            //Set Update Field;
            aFieldName = new string[]
				{ 
					"QD_AccountId",
					"QD_MeterNo",
					"QD_LeaveAmount", 
					"QD_TotalAmount",
					"QD_StartAmount",
					"QD_Year",
					"QD_Month",
					"QD_Day",
					"QD_HappenDate"
				}; 

            //Set Respective Field Value;
            aFieldValue = new string[]
				{ 
                    m_clsDbOperate.ToDbString(clsQueryDetail.AccountId),
                    m_clsDbOperate.ToDbString(clsQueryDetail.MeterNo),
                    m_clsDbOperate.ToDbString(clsQueryDetail.LeaveAmount ),
                    m_clsDbOperate.ToDbString(clsQueryDetail.TotalAmount),
                    m_clsDbOperate.ToDbString(clsQueryDetail.StartAmount),
                    m_clsDbOperate .ToDbString(clsQueryDetail.Year),
                    m_clsDbOperate.ToDbString(clsQueryDetail.Month),
                    m_clsDbOperate.ToDbString(clsQueryDetail.Day ),
                    m_clsDbOperate.ToDbDateTime(sToday),
				}; 

            // The nine names pair with the nine values by index. The trailing comma after the last
            // value is legal C# and adds no element.
            m_clsDbOperate.InsertRecord
				("QueryDetail",
                 aFieldName, 
                 aFieldValue
                );
        }

        //Update method;
        public static void Update(QueryDetailEntity clsQueryDetail)
        {
            // Sends the same nine columns as Insert, including a fresh QD_HappenDate, and matches
            // the row on QD_Id. This is the only method here that reads the entity's Id.
            string[] aFieldName;
            string[] aFieldValue;
            string   sToday;

            string[] aWhereFieldName;
            string[] aWhereCompare;
            string[] aWhereFieldValue;
            string[] aWhereLogic;

            DateTime dtNow = DateTime.Now;
            sToday = dtNow.ToString("yyyy-MM-dd HH:mm:ss");

            //Set Update Field;
            aFieldName = new string[]
				{ 
					"QD_AccountId",
					"QD_MeterNo",
					"QD_LeaveAmount", 
					"QD_TotalAmount",
					"QD_StartAmount",
					"QD_Year",
					"QD_Month",
					"QD_Day",
					"QD_HappenDate"
				}; 

            aFieldValue = new string[]
				{ 
                    m_clsDbOperate.ToDbString(clsQueryDetail.AccountId),
                    m_clsDbOperate.ToDbString(clsQueryDetail.MeterNo),
                    m_clsDbOperate.ToDbString(clsQueryDetail.LeaveAmount ),
                    m_clsDbOperate.ToDbString(clsQueryDetail.TotalAmount),
                    m_clsDbOperate.ToDbString(clsQueryDetail.StartAmount),
                    m_clsDbOperate .ToDbString(clsQueryDetail.Year),
                    m_clsDbOperate.ToDbString(clsQueryDetail.Month),
                    m_clsDbOperate.ToDbString(clsQueryDetail.Day ),
                    m_clsDbOperate.ToDbDateTime(sToday),
				}; 

            //Set where Express;
            aWhereFieldName = new string[]{ "QD_Id" };
            aWhereCompare = new string[]{ "=" };
            // The long Id goes out as plain decimal text; for example, 1024 becomes "1024",
            // without ToDbString.
            aWhereFieldValue = new string[]{ clsQueryDetail.Id.ToString() };
            aWhereLogic = new string[]{ "" };

            m_clsDbOperate.UpdateRecord("QueryDetail",
                                        aFieldName,
                                        aFieldValue,
                                        aWhereFieldName,
                                        aWhereCompare,
                                        aWhereFieldValue,
                                        aWhereLogic
                                       );
        }
    }
}
