using System;
using System.IO;
using System.Windows.Forms;
using App.Controller;
using Brametia.DBServer;
using Brametia.Files;
using Bus.Entity;
using Bus.Public;
using Microsoft.Win32;
using Xunit;

namespace CCMS.Tests
{
    /// <summary>
    /// A fresh database for the tests of the "Database" collection: made as the program makes it, by
    /// DBOper.CreateDatabase on SQL Server (the OleDb stand-in), with its catalog in a temporary folder
    /// (CCMS_SQL_DIR). DBOper keeps one static connection, so the tests that use it run one at a time.
    /// </summary>
    public sealed class DatabaseFixture : IDisposable
    {
        public const string DatabaseName = "CCMS_DB";

        public DatabaseFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "ccms-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("CCMS_SQL_DIR", Folder);
            CopyAppFiles();

            DBOper.Server = ServerFactory.CreateA(DbServerType.SqlType);
            if (!DBOper.CreateDatabase("(local)", "1433", DatabaseName, "sa", "", true, false, Folder + Path.DirectorySeparatorChar))
                throw new InvalidOperationException("DBOper.CreateDatabase failed");
            if (LogIn("admin", "admin") != DialogResult.OK)
                throw new InvalidOperationException("the first operator could not log in");
        }

        /// <summary>
        /// Logs an operator in as the programs do after the registration check: LoginCtr's form,
        /// name and password typed, OK clicked.
        /// </summary>
        public static DialogResult LogIn(string sName, string sPassword)
        {
            LoginCtr clsLogin = new LoginCtr();
            clsLogin.LoginForm.Show();
            clsLogin.LoginForm.cboName.Text = sName;
            clsLogin.LoginForm.txtPassword.Text = sPassword;
            clsLogin.LoginForm.btnOk.PerformClick();
            clsLogin.LoginForm.Close();
            return clsLogin.Result;
        }

        /// <summary>A text of the resource file, as the screens read it</summary>
        public static string Res(string sSection, string sKey)
        {
            return new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName).ReadFile(sSection, sKey);
        }

        public static string Unique(string sPrefix)
        {
            return sPrefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>A registered user (status 1, not yet opened), in the root area unless one is given; returns its id</summary>
        public static int NewUser(string sName, int iAreaId = 1)
        {
            int iId = (int)ServerFactory.CreateB(DBOper.Server).GetMaxValue("UserInfo", "U_Id", 0) + 1;
            UserInfoEntityCtr.Insert(new UserInfoEntity { Id = iId, Name = sName, Address = sName + " St", Phone = "", Paperwork = "",
                Remark = "", AreaId = iAreaId, Status = 1 });
            return iId;
        }

        /// <summary>
        /// A user (in a new area under the root area unless one is given) whose account has a new account kind (meter kind
        /// iMeterId) and price; returns the area, user, kind, price and account ids.
        /// </summary>
        public static int[] NewUserAccount(string sName, int iMeterId, int iAreaId = 0)
        {
            DbOperate o = ServerFactory.CreateB(DBOper.Server);
            if (iAreaId == 0)
            {
                iAreaId = (int)o.GetMaxValue("Area", "A_Id", 0) + 1;
                o.InsertRecord("Area", new[] { "A_Id", "A_Name", "A_Parent" }, new[] { o.ToDbString(iAreaId), o.ToDbString("Area " + sName), o.ToDbString(1) });
            }
            int iUserId = (int)o.GetMaxValue("UserInfo", "U_Id", 0) + 1;
            int iKindId = (int)o.GetMaxValue("AccountKind", "AK_Id", 0) + 1;
            int iPriceId = (int)o.GetMaxValue("Price", "P_Id", 0) + 1;
            int iAccountId = (int)o.GetMaxValue("Account", "AC_Id", 0) + 1;
            o.InsertRecord("UserInfo", new[] { "U_Id", "U_Name", "U_Address", "U_AreaId" },
                new[] { o.ToDbString(iUserId), o.ToDbString(sName), o.ToDbString("Road " + iUserId), o.ToDbString(iAreaId) });
            o.InsertRecord("AccountKind", new[] { "AK_Id", "AK_Name", "AK_MeterId" },
                new[] { o.ToDbString(iKindId), o.ToDbString("Kind " + sName), o.ToDbString(iMeterId) });
            o.InsertRecord("Price", new[] { "P_Id", "P_Name", "P_Price1", "P_AccKindId", "P_Enabled" },
                new[] { o.ToDbString(iPriceId), o.ToDbString("Price " + sName), o.ToDbString(2.5), o.ToDbString(iKindId), o.ToDbString(1) });
            o.InsertRecord("Account", new[] { "AC_Id", "AC_UserId", "AC_PriceId", "AC_MeterNo", "AC_Enabled" },
                new[] { o.ToDbString(iAccountId), o.ToDbString(iUserId), o.ToDbString(iPriceId), o.ToDbString(7000 + iAccountId), o.ToDbString(1) });
            return new[] { iAreaId, iUserId, iKindId, iPriceId, iAccountId };
        }

        private static readonly string[] s_aReaderNames = { "ReaderKind", "SerialPort" };

        /// <summary>The card reader's settings in the registry (kind and port), to be put back by RestoreReader</summary>
        public static object[] SaveReader()
        {
            using (RegistryKey clsKey = Registry.LocalMachine.CreateSubKey(FileOper.RegKeyName))
                return Array.ConvertAll(s_aReaderNames, s => clsKey.GetValue(s));
        }

        public static void RestoreReader(object[] aSaved)
        {
            using (RegistryKey clsKey = Registry.LocalMachine.CreateSubKey(FileOper.RegKeyName))
                for (int i = 0; i < s_aReaderNames.Length; i++)
                    if (aSaved[i] == null) clsKey.DeleteValue(s_aReaderNames[i], false); else clsKey.SetValue(s_aReaderNames[i], aSaved[i]);
        }

        /// <summary>The temporary folder that holds the catalogs and backups</summary>
        public string Folder { get; private set; }

        public DbOperate Operate
        {
            get { return ServerFactory.CreateB(DBOper.Server); }
        }

        /// <summary>
        /// The code finds its data files in FileOperate.GetApplicationDir(), the folder of the process's
        /// executable. Under dotnet test that is the test host's folder, not this assembly's, so the data
        /// folders copied beside this assembly are copied there too.
        /// </summary>
        private static void CopyAppFiles()
        {
            string sAppDir = Application.StartupPath;
            foreach (string sFolder in new[] { "Database", "Ini", "Invoice", "Report" })
            {
                string sFrom = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sFolder);
                string sTo = Path.Combine(sAppDir, sFolder);
                if (!Directory.Exists(sFrom) || Path.GetFullPath(sFrom) == Path.GetFullPath(sTo)) continue;
                Directory.CreateDirectory(sTo);
                foreach (string sFile in Directory.GetFiles(sFrom))
                    File.Copy(sFile, Path.Combine(sTo, Path.GetFileName(sFile)), true);
            }
        }

        public void Dispose()
        {
            DBOper.Server.DisconnectDataBase();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Database")]
    public sealed class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
