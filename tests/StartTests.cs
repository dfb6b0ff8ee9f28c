/*
 * Starts the main window against a missing, current or outdated database and checks the dialogs it
 * opens, what it loads and what it leaves on disk. Workspace supplies the database file, and
 * Dialogs answers the welcome, error and upgrade prompts in order while Activate runs. Two tests
 * call the upgrade rules and the unexpected-error handler directly, the handler being found by
 * name through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MobileWallet.Business;
using MobileWallet.Data;
using MobileWallet.Gui;
using MobileWallet.Properties;
using Xunit;

namespace MobileWallet.Tests
{
    /// <summary>
    /// Starting the program: the database check, creation and upgrade, loading, and the handler
    /// for unexpected errors.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void FirstStartCopiesTheEmptyDatabaseAndWelcomes()
        {
            // With no database file, Activate creates one and shows the welcome question; Yes
            // opens the Account dialog, which is cancelled here.
            File.Delete(Workspace.DatabaseFile);
            using (MainForm form = new MainForm())
            using (Dialogs dialogs = new Dialogs().Message(DialogResult.Yes).Form("AccountForm", Dialogs.Press(DialogResult.Cancel)))
            {
                Workspace.Activate(form);
                Assert.Equal(new[] { "MessageBoxForm", "AccountForm" }, dialogs.Opened);
                Assert.Equal("Welcome to Beldatra's Mobile Wallet!\r\nWould you like to add your first account now?", dialogs.Messages[0]);
            }
            Assert.Empty(new Accounts().GetList());
            // The new database is already at the current version, so no upgrade would be offered
            // on the next start.
            Assert.False(new DbUpgrade().NeedsUpgrade(new DbUpgrades().GetDbBuildNumber()));

            // Answering No leaves a main window that works on the new, empty database.
            File.Delete(Workspace.DatabaseFile);
            using (MainForm form = new MainForm())
            using (Dialogs dialogs = new Dialogs().Message(DialogResult.No).Form("AccountForm", Dialogs.Press(DialogResult.Cancel)))
            {
                Workspace.Activate(form);
                Workspace.Call(form, "NewAccount");
                // The AccountForm answer must be used by NewAccount, since No skips that dialog at
                // start; none left over proves it.
                Assert.Equal(0, dialogs.Unanswered);
                Assert.Empty(Workspace.Listed(form));
            }
        }

        [Fact]
        public void StartWithoutEmptyDatabaseSaysSoAndCreatesNothing()
        {
            File.Delete(Workspace.DatabaseFile);
            // The empty database template is moved aside to reach the missing-file path; the
            // finally block puts it back so later tests can create databases.
            File.Move(Resources.InstalledPath + "Empty.gmw", "Empty.gmw.away");
            try
            {
                using (MainForm form = new MainForm())
                using (Dialogs dialogs = new Dialogs().Message(DialogResult.OK))
                {
                    // CheckAndCreateDatabase's result reads FormClosed when the template is
                    // missing, and no database file is left behind.
                    Assert.Equal("FormClosed", Workspace.Call(form, "CheckAndCreateDatabase").ToString());
                    Assert.Equal("File not found: Empty.gmw! The application will terminate now.", dialogs.Messages[0]);
                }
                Assert.False(File.Exists(Workspace.DatabaseFile));
            }
            finally
            {
                File.Move("Empty.gmw.away", Resources.InstalledPath + "Empty.gmw");
            }
        }

        [Fact]
        public void StartWithACurrentDatabaseListsOpenAccountsByNameAndLoadsPayees()
        {
            Settings.ShowClosedAccounts = false;
            // Old is closed and hidden while the setting is off; Cash sorts before savings.
            Workspace.NewDatabase("INSERT INTO Account (Name, OpeningBalance, IsClosed) VALUES ('savings', 0, 0), ('Cash', 5, 0), ('Old', 0, 1)",
                "INSERT INTO Payee (Name) VALUES ('Shop')");
            using (MainForm form = new MainForm())
            using (Dialogs dialogs = new Dialogs())
            {
                Workspace.Activate(form);
                Assert.Equal(new[] { "Cash", "savings" }, Workspace.Listed(form));
                // A tap below the last account, where Mono's grid would start a new, unstored one.
                form.Show();
                ((DataGrid)Workspace.Field(form, "gridAccounts")).CurrentRowIndex = 2;
                // Setting the current row past the last account must not add a row to the list.
                Assert.Equal(new[] { "Cash", "savings" }, Workspace.Listed(form));
                Assert.Equal("Shop", ((List<Payee>)Workspace.Field(form, "_payeesList"))[0].Name);
                // A current database opens without any prompt.
                Assert.Empty(dialogs.Opened);
            }
        }

        [Fact]
        public void UpgradeOfAnOldDatabase()
        {
            // Declined: a warning, and the old database is left as it was.
            Workspace.OldDatabase();
            // No to the upgrade question is followed by a warning, answered with OK, which is the
            // second message.
            using (MainForm form = new MainForm())
            using (Dialogs dialogs = new Dialogs().Message(DialogResult.No).Message(DialogResult.OK))
            {
                Workspace.Activate(form);
                Assert.Equal("You will not be able to run this application until your database has been upgraded.", dialogs.Messages[1]);
                // The accounts are not loaded when the upgrade is declined.
                Assert.Null(Workspace.Field(form, "_fullAccountsList"));
            }
            // The declined start leaves the stored version at 0.
            Assert.Equal(0, new DbUpgrades().GetDbBuildNumber());

            // Accepted: the upgrade runs behind its progress form, then the accounts load.
            using (MainForm form = new MainForm())
            using (Dialogs dialogs = new Dialogs().Message(DialogResult.Yes).Message(DialogResult.OK))
            {
                // The same old database is upgraded this time; the second message confirms it and
                // the accounts load.
                Workspace.Activate(form);
                Assert.Equal(new[] { "Your database requires an upgrade. Would you like to proceed?", "Database upgrade successful!" }, dialogs.Messages);
                Assert.Equal(new[] { "Cash" }, Workspace.Listed(form));
            }
            // 2 is the Build part of the assembly version, the value DbUpgrade compares against.
            Assert.Equal(2, new DbUpgrades().GetDbBuildNumber());
            // MarkedAs is taken from the old reconciled flag: the reconciled row becomes 1 and the
            // other 0.
            Assert.Equal("1,0", Workspace.Scalar("SELECT group_concat(MarkedAs) FROM [Transaction]"));
            // The account gets the new closed flag as false.
            Assert.False(new Accounts().GetList()[0].IsClosed);
        }

        [Fact]
        public void UpgradeStatementsFollowTheStoredVersion()
        {
            DbUpgrade upgrade = new DbUpgrade();
            // 0 is below the Build number 2 and needs an upgrade; 2 equals it and does not.
            Assert.True(upgrade.NeedsUpgrade(0));
            Assert.False(upgrade.NeedsUpgrade(2));

            // Version 0 (release 0.3.2): the new table and columns, the reconciled flags carried
            // over before their column goes, and the version row inserted last.
            List<string> fromOld = upgrade.GetUpgradeStatements(0);
            Assert.Equal("CREATE TABLE DbVersion (Version int NOT NULL)", fromOld[0]);
            // The marks must be copied before IsReconciled is dropped, or the reconciled state
            // would be lost.
            Assert.True(fromOld.IndexOf("UPDATE [Transaction] SET MarkedAs = 1 WHERE IsReconciled = 1")
                < fromOld.IndexOf("ALTER TABLE [Transaction] DROP COLUMN IsReconciled"));
            Assert.Equal("INSERT INTO DbVersion VALUES(2)", fromOld[fromOld.Count - 1]);

            // A database that has a version only has it updated.
            Assert.Equal(new[] { "UPDATE DbVersion SET Version = 2" }, upgrade.GetUpgradeStatements(1));
        }

        [Fact]
        public void UnexpectedErrorsAreShownWithOutOfMemoryInWords()
        {
            MethodInfo handler = typeof(MainForm).Assembly.GetType("MobileWallet.Program")
                .GetMethod("CurrentDomain_UnhandledException", BindingFlags.Static | BindingFlags.NonPublic);
            using (Dialogs dialogs = new Dialogs().Message(DialogResult.OK).Message(DialogResult.OK))
            {
                // Each call shows one message box: an ordinary exception's own message, and for
                // out of memory a fixed text asking to close other applications.
                handler.Invoke(null, new object[] { null, new UnhandledExceptionEventArgs(new InvalidOperationException("Disk full"), true) });
                handler.Invoke(null, new object[] { null, new UnhandledExceptionEventArgs(new OutOfMemoryException(), true) });
                Assert.Equal(new[] { "Disk full", "Out of memory.\r\nPlease close some open applications and try again." }, dialogs.Messages);
            }
        }
    }
}
