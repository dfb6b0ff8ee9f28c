using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MobileWallet.Business;
using MobileWallet.Gui;
using MobileWallet.Properties;

namespace MobileWallet.Tests
{
    /// <summary>
    /// The database file the program keeps in its installed folder, and a way into the forms'
    /// private steps, as their menus and events run them.
    /// </summary>
    static class Workspace
    {
        public static readonly string DatabaseFile = Resources.InstalledPath + "Beldatra's Mobile Wallet.sdf";

        /// <summary>
        /// Starts from a copy of the shipped empty database, as the first start does, holding the
        /// given SQL's rows.
        /// </summary>
        public static void NewDatabase(params string[] sql)
        {
            File.Copy(Resources.InstalledPath + "Empty.gmw", DatabaseFile, true);
            Execute(sql);
        }

        /// <summary>
        /// A database as release 0.3.2 left it: no DbVersion table, no IsClosed column, and
        /// IsReconciled where MarkedAs is now.
        /// </summary>
        public static void OldDatabase()
        {
            File.Delete(DatabaseFile);
            Execute("CREATE TABLE Account (Id integer PRIMARY KEY AUTOINCREMENT, Name nvarchar(50) NOT NULL, AccountNumber nvarchar(50), OpeningBalance real NOT NULL)",
                "CREATE TABLE Payee (Id integer PRIMARY KEY AUTOINCREMENT, Name nvarchar(50) NOT NULL)",
                "CREATE TABLE [Transaction] (Id integer PRIMARY KEY AUTOINCREMENT, DateAdded datetime NOT NULL, AccountId int NOT NULL, PayeeId int NOT NULL, Amount real NOT NULL, IsReconciled bit NOT NULL DEFAULT 0)",
                "INSERT INTO Account (Name, OpeningBalance) VALUES ('Cash', 10)",
                "INSERT INTO Payee (Name) VALUES ('Shop')",
                "INSERT INTO [Transaction] (DateAdded, AccountId, PayeeId, Amount, IsReconciled) VALUES ('2009-01-21', 1, 1, -3, 1), ('2009-01-22', 1, 1, -4, 0)");
        }

        public static object Scalar(string sql)
        {
            using (SqlCeConnection connection = new SqlCeConnection(Resources.ConnectionString))
            {
                connection.Open();
                using (SqlCeCommand command = new SqlCeCommand(sql, connection))
                {
                    return command.ExecuteScalar();
                }
            }
        }

        private static void Execute(params string[] sql)
        {
            using (SqlCeConnection connection = new SqlCeConnection(Resources.ConnectionString))
            {
                connection.Open();
                foreach (string statement in sql)
                {
                    using (SqlCeCommand command = new SqlCeCommand(statement, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// What the main window does when it is first activated, waiting for the payees it loads
        /// in the background.
        /// </summary>
        public static void Activate(MainForm form)
        {
            Call(form, "MainForm_Activated", form, EventArgs.Empty);
            ManualResetEvent payeesLoaded = (ManualResetEvent)Field(form, "_waitForPayeeLoad");
            if (payeesLoaded != null)
                payeesLoaded.WaitOne();
        }

        /// <summary>
        /// The accounts the main window lists, as it shows their names.
        /// </summary>
        public static List<string> Listed(MainForm form)
        {
            return ((List<Account>)((BindingSource)Field(form, "accountBindingSource")).DataSource)
                .ConvertAll(a => a.DisplayName);
        }

        public static object Call(object target, string method, params object[] arguments)
        {
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static object Field(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(target);
        }
    }
}
