using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Entity;
using Bus.Public;
using Xunit;

namespace CCMS.Tests
{
    [Collection("Database")]
    public sealed class DatabaseTests
    {
        private readonly DatabaseFixture m_clsFixture;

        public DatabaseTests(DatabaseFixture clsFixture)
        {
            m_clsFixture = clsFixture;
        }

        /// <summary>
        /// The (int) unboxing cast needs the value boxed as Int32. A boxed Int64 from count(*)
        /// would throw InvalidCastException.
        /// </summary>
        private static int Count(DbOperate clsOperate, string sTable)
        {
            using (DbDataReader clsReader = clsOperate.GetRecord("select count(*) As RecordCount from " + sTable))
            {
                // count(*) always yields exactly one row, so the result of Read is not checked.
                clsReader.Read();
                return (int)clsReader["RecordCount"];
            }
        }

        [Fact]
        public void CreateDatabase_MakesFixedRowsAndFirstOperator()
        {
            DbOperate clsOperate = m_clsFixture.Operate;
            // These are the fixed rows CreateDatabase writes. SysKind row 9000 carries the
            // database version.
            Assert.Equal(33, Count(clsOperate, "DetailKind"));
            Assert.Equal(74, Count(clsOperate, "MeterKind"));
            Assert.Equal(5, Count(clsOperate, "UserKind"));
            Assert.Equal("V3.43", clsOperate.GetFieldValue("SysKind", "SK_Name", "SK_Id", "=", "9000", ""));
            Assert.Equal("19", clsOperate.GetFieldValue("MeterKind", "MK_SysId", "MK_Id", "=", "29", "-1"));

            // The password check and the rights read of LoginCtr
            Assert.True(clsOperate.CheckRecord(new string[] { "Operator" }, new string[] { "O_Name", "O_Password" },
                new string[] { "=", "=" }, new string[] { clsOperate.ToDbString("admin"), clsOperate.ToDbString("admin") },
                new string[] { "and", "" }));
            using (DbDataReader clsReader = clsOperate.GetRecord("Operator", "*", "O_Name", "=", clsOperate.ToDbString("admin"), ""))
            {
                Assert.True(clsReader.Read());
                Assert.Equal(1, (int)clsReader["O_AccountRank"]);
                Assert.Equal(1, (int)clsReader["O_OperatorRank"]);
                // O_LoginKind goes through its string form, so the assert holds whatever numeric
                // type the column comes back as.
                Assert.Equal(0, int.Parse(clsReader["O_LoginKind"].ToString()));
            }
        }

        [Fact]
        public void UpdateDatabase_NamesLookupRowsFromResFile()
        {
            IniFile clsRes = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            DbOperate clsOperate = m_clsFixture.Operate;
            // '' is already an SQL literal. Blanking the three names makes UpdateDatabase refill
            // them from the res file.
            clsOperate.UpdateRecord("DetailKind", "DK_Name", "''", "DK_Id", "=", "13");
            clsOperate.UpdateRecord("MeterKind", "MK_Name", "''", "MK_Id", "=", "29");
            clsOperate.UpdateRecord("UserKind", "UK_Name", "''", "UK_Id", "=", "2");

            Assert.True(DBOper.UpdateDatabase());

            // Without this check, a res file lacking the key would read as "" and still match the
            // blanked name.
            Assert.NotEqual("", clsRes.ReadFile("DetailKind", "Kind13"));
            Assert.Equal(clsRes.ReadFile("DetailKind", "Kind13"), clsOperate.GetFieldValue("DetailKind", "DK_Name", "DK_Id", "=", "13", "?"));
            Assert.Equal(clsRes.ReadFile("MeterKind", "Kind29"), clsOperate.GetFieldValue("MeterKind", "MK_Name", "MK_Id", "=", "29", "?"));
            Assert.Equal(clsRes.ReadFile("UserKind", "Status2"), clsOperate.GetFieldValue("UserKind", "UK_Name", "UK_Id", "=", "2", "?"));
        }

        [Fact]
        public void UpgradeDatabase_Sql_RunsScriptAndRecordsVersion()
        {
            IniFile clsSys = new IniFile(FileOperate.GetApplicationDir() + FileOper.SysFileName);
            // Both version marks, the ini value and SysKind row 9000, start at V1.00, so the
            // upgrade runs from the first script.
            clsSys.WirteFile("SystemInfo", "VerInfo", "V1.00");
            m_clsFixture.Operate.UpdateRecord("SysKind", "SK_Name", "'V1.00'", "SK_Id", "=", "9000");
            m_clsFixture.Operate.DeleteRecord("Machine", "M_Id", "=", "0");	// a database made before the schema had row 0

            Assert.True(DBOper.UpgradeDatabase(DbServerType.SqlType));

            // The ini records V1.01 while the database row reaches V3.43. The test holds to both
            // values as they are.
            Assert.Equal("V1.01", clsSys.ReadFile("SystemInfo", "VerInfo"));
            Assert.Equal("V3.43", m_clsFixture.Operate.GetFieldValue("SysKind", "SK_Name", "SK_Id", "=", "9000", ""));
            Assert.True(m_clsFixture.Operate.CheckRecord("Machine", "M_Id", "=", "0"));
            // A second run with row 0 present must also succeed, so the script has to tolerate a
            // row it would insert.
            Assert.True(DBOper.UpgradeDatabase(DbServerType.SqlType));	// again, with row 0 there
        }

        [Fact]
        public void UpgradeDatabase_Access_WritesMissingVersionRow()
        {
            string sMdb = Path.Combine(m_clsFixture.Folder, "CCMS_DB.mdb");
            // The Access run works on a copy, so the shared database keeps its SysKind row 9000.
            File.Copy(Path.Combine(m_clsFixture.Folder, DatabaseFixture.DatabaseName + ".db"), sMdb, true);
            // DBOper.Server is static and shared by every test in the collection. It is put back
            // in finally even when an assert fails.
            DbServer clsSqlServer = DBOper.Server;
            try
            {
                DBOper.Server = ServerFactory.CreateA(DbServerType.AccessType);
                DBOper.Server.ConnectDataBase("", "", sMdb, "", "", true, true);
                DbOperate clsOperate = ServerFactory.CreateB(DBOper.Server);
                // With row 9000 gone, the upgrade has to write the version row itself.
                clsOperate.DeleteRecord("SysKind", "SK_Id", "=", "9000");

                Assert.True(DBOper.UpgradeDatabase(DbServerType.AccessType));

                Assert.Equal("V3.43", clsOperate.GetFieldValue("SysKind", "SK_Name", "SK_Id", "=", "9000", ""));
                // Jet's #date# literal
                Assert.True(clsOperate.CheckRecord("Operator", "O_CreateDate", "<", clsOperate.ToDbDateTime(DateTime.Now)));
                DBOper.Server.DisconnectDataBase();
            }
            finally
            {
                DBOper.Server = clsSqlServer;
            }
        }

        [Fact]
        public void DbOperate_InsertsUpdatesReadsAndDeletesRows()
        {
            DbOperate clsOperate = m_clsFixture.Operate;
            // The ids 9001, 9002 and 9004 leave 9003 as the only gap above 9000.
            foreach (int iId in new[] { 9001, 9002, 9004 })
                clsOperate.InsertRecord("Area", new[] { "A_Id", "A_Name", "A_Parent" },
                    new[] { clsOperate.ToDbString(iId), clsOperate.ToDbString("Area " + iId), clsOperate.ToDbString(0) });

            Assert.Equal(9004, clsOperate.GetMaxValue("Area", "A_Id", 0));
            // Starting at 9001, the search passes 9001 and 9002, which are used, and stops at
            // 9003.
            Assert.Equal(9003, clsOperate.GetMidValue(new[] { "Area" }, "A_Id", new[] { "A_Id" }, new[] { ">" },
                new[] { "9000" }, new[] { "" }, "order by A_Id", 9001));
            // A used number (9001) below the start does not end the search at the start (9002, used)
            Assert.Equal(9003, clsOperate.GetMidValue("Area", "A_Id", 9002));
            Assert.Equal(9003, clsOperate.GetMidValue(new[] { "Area" }, "A_Id", new[] { "A_Id" }, new[] { ">" },
                new[] { "9000" }, new[] { "" }, "order by A_Id", 9002));

            clsOperate.UpdateRecord("Area", "A_Name", clsOperate.ToDbString("North's"), "A_Id", "=", clsOperate.ToDbString(9002));
            DataSet dstAreas = clsOperate.GetRecords("Area", "*", "A_Id", ">", "9000", "order by A_Id");
            Assert.Equal(3, dstAreas.Tables[0].Rows.Count);
            // The apostrophe checks that ToDbString quotes the value so that it survives as an SQL
            // literal. Row 1 is 9002 in A_Id order.
            Assert.Equal("North's", dstAreas.Tables[0].Rows[1]["A_Name"]);
            Assert.Equal(9004, (int)dstAreas.Tables[0].Rows[2]["A_Id"]);

            // This removes every row above 9000, so later GetMaxValue calls in other tests are not
            // raised by these ids.
            clsOperate.DeleteRecord("Area", "A_Id", ">", "9000");
            Assert.True(clsOperate.GetMaxValue("Area", "A_Id", 0) < 9000);
        }

        [Fact]
        public void DetailInsert_TakesTheIdGetMaxValuePredicts()
        {
            DbOperate clsOperate = m_clsFixture.Operate;
            // 0L picks the long overload, since D_Id is compared as long.
            long iPredicted = clsOperate.GetMaxValue("Detail", "D_Id", 0L) + 1;

            DetailEntityCtr.Insert(new DetailEntity { AccountId = 7, ChargeMoney = 12.5, KindId = 13, OperatorId = 1, OldMeterSn = "", NewMeterSn = "", Remark = "" });

            // Other tests may add Detail rows for account 7 too. "desc" puts the newest first.
            using (DbDataReader clsReader = clsOperate.GetRecord("Detail", "*", "D_AccountId", "=", "7", "order by D_Id desc"))
            {
                Assert.True(clsReader.Read());
                Assert.Equal(iPredicted, long.Parse(clsReader["D_Id"].ToString()));
                Assert.Equal(12.5, double.Parse(clsReader["D_ChargeMoney"].ToString()));
                // Only the date is compared, since D_HappenDate also holds the time of the insert.
                Assert.Equal(DateTime.Today, DateTime.Parse(clsReader["D_HappenDate"].ToString()).Date);
            }
        }

        [Fact]
        public void Backups_LeaveFullAndDifferentialFiles()
        {
            DbOperate clsOperate = m_clsFixture.Operate;
            // File.Delete does not throw for a missing file. Clearing both files first means the
            // asserts only see files these backups made.
            File.Delete(DBOper.FullBackupName);
            File.Delete(DBOper.DiffBackupName);

            clsOperate.BackupByFull(DBOper.DatabaseName, DBOper.FullBackupName);
            clsOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);

            Assert.True(File.Exists(DBOper.DiffBackupName));
            // The full backup is a database of its own
            DbServer clsBackup = ServerFactory.CreateA(DbServerType.AccessType);
            // The full backup is opened through the Access server type, as the main database is in
            // the Access test.
            clsBackup.ConnectDataBase("", "", DBOper.FullBackupName, "", "", true, true);
            DbOperate clsBackupOperate = ServerFactory.CreateB(clsBackup);
            Assert.True(clsBackupOperate.CheckRecord("Operator", "O_Name", "=", clsBackupOperate.ToDbString("admin")));
            clsBackup.DisconnectDataBase();
        }
    }
}
