using System;
using System.IO;
using System.Windows.Forms;
using App.Controller;
using Brametia.DBServer;
using Bus.Public;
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
