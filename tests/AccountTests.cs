/*
 * Drives the main window's account jobs through queued answers to the Account dialog and its
 * message boxes, then checks what the window lists and what the database holds. Started sets the
 * closed-accounts setting off, builds a new database from the given SQL and activates a fresh main
 * window, so no window test sees another's accounts or toggle. The last three tests call Account
 * and Accounts directly for the validation, filtering and storage rules the dialogs rely on.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MobileWallet.Business;
using MobileWallet.Data;
using MobileWallet.Gui;
using Xunit;

namespace MobileWallet.Tests
{
    /// <summary>
    /// The main window's account jobs, through the Account dialog, and the rules they rest on.
    /// </summary>
    public class AccountTests
    {
        private static MainForm Started(params string[] sql)
        {
            // The setting is kept between runs, so it is forced off first; a test that left closed
            // accounts showing would otherwise change what Listed returns.
            Settings.ShowClosedAccounts = false;
            Workspace.NewDatabase(sql);
            MainForm form = new MainForm();
            Workspace.Activate(form);
            return form;
        }

        [Fact]
        public void NewAccountKeepsTheDialogOpenUntilTheAccountIsValid()
        {
            // The answers are used in queue order across both NewAccount calls: an empty name, a
            // name that differs from Cash only in case, then the taken number 123. The dialog
            // stays open each time, so the name Bank typed in the third answer is still there when
            // the fourth changes only the number and balance. Typing "-" before "-25" follows
            // keystrokes, where a lone minus does not parse. The second call's dialog is
            // cancelled, so Other is never stored.
            using (MainForm form = Started("INSERT INTO Account (Name, AccountNumber, OpeningBalance) VALUES ('Cash', '123', 0)"))
            using (Dialogs dialogs = new Dialogs()
                .Form("AccountForm", Dialogs.Press(DialogResult.OK))
                .Message(DialogResult.OK)
                .Form("AccountForm", delegate(Form dialog) { Dialogs.Enter(dialog, "txtName", "cash"); dialog.DialogResult = DialogResult.OK; })
                .Message(DialogResult.OK)
                .Form("AccountForm", delegate(Form dialog) { Dialogs.Enter(dialog, "txtName", "Bank"); Dialogs.Enter(dialog, "txtAccountNumber", "123"); dialog.DialogResult = DialogResult.OK; })
                .Message(DialogResult.OK)
                .Form("AccountForm", delegate(Form dialog) { Dialogs.Enter(dialog, "txtAccountNumber", "456"); Dialogs.Enter(dialog, "txtOpeningBalance", "-"); Dialogs.Enter(dialog, "txtOpeningBalance", "-25"); dialog.DialogResult = DialogResult.OK; })
                .Form("AccountForm", delegate(Form dialog) { Dialogs.Enter(dialog, "txtName", "Other"); dialog.DialogResult = DialogResult.Cancel; }))
            {
                Workspace.Call(form, "NewAccount");
                Workspace.Call(form, "NewAccount");

                Assert.Equal(new[] { "You must specify a name for the account", "The name you specified already exists",
                    "The account number you specified already exists" }, dialogs.Messages);
                // Zero means every queued answer was used, so the second call's dialog really
                // opened.
                Assert.Equal(0, dialogs.Unanswered);
                Assert.Equal(new[] { "Bank", "Cash" }, Workspace.Listed(form));
                // GetList returns the accounts sorted by name here, so index 0 is Bank.
                Account stored = new Accounts().GetList()[0];
                Assert.Equal("456", stored.AccountNumber);
                Assert.Equal(-25f, stored.OpeningBalance);

                Workspace.Call(form, "ClickShowClosedAccounts");
                Assert.Equal(new[] { "Bank", "Cash" }, Workspace.Listed(form));
            }
            // Toggled on above and kept in the settings, so it is turned back off for later tests.
            Settings.ShowClosedAccounts = false;
        }

        [Fact]
        public void ChangeAccountStoresEditsResortsHidesClosedAndCancelKeepsTheOldValues()
        {
            // The test expects Bank, listed first, to be selected: renaming it to Wallet re-sorts
            // the list, and the next ChangeAccount acts on Cash, now first, which closing then
            // hides.
            using (MainForm form = Started("INSERT INTO Account (Name, OpeningBalance) VALUES ('Bank', 0), ('Cash', 0)"))
            using (Dialogs dialogs = new Dialogs()
                .Form("AccountForm", delegate(Form dialog) { Dialogs.Enter(dialog, "txtName", "Wallet"); dialog.DialogResult = DialogResult.OK; })
                .Form("AccountForm", delegate(Form dialog) { Dialogs.Enter(dialog, "chkIsClosed", true); dialog.DialogResult = DialogResult.OK; })
                .Form("AccountForm", delegate(Form dialog) { Dialogs.Enter(dialog, "txtName", "Purse"); dialog.DialogResult = DialogResult.Cancel; }))
            {
                Workspace.Call(form, "ChangeAccount");
                Assert.Equal(new[] { "Cash", "Wallet" }, Workspace.Listed(form));

                Workspace.Call(form, "ChangeAccount");
                Assert.Equal(new[] { "Wallet" }, Workspace.Listed(form));

                // Cancelling keeps the stored name Wallet; GetList also returns closed accounts,
                // whose display name gets a (Closed) suffix.
                Workspace.Call(form, "ChangeAccount");
                Assert.Equal(new[] { "Wallet" }, Workspace.Listed(form));
                Assert.Equal(new[] { "Cash (Closed)", "Wallet" }, new Accounts().GetList().ConvertAll(a => a.DisplayName));
            }

            // With an empty database there is no row to select, so ChangeAccount only shows a
            // message.
            using (MainForm form = Started())
            using (Dialogs dialogs = new Dialogs().Message(DialogResult.OK))
            {
                Workspace.Call(form, "ChangeAccount");
                Assert.Equal(new[] { "Please select an account." }, dialogs.Messages);
            }
        }

        [Fact]
        public void ShowClosedAccountsIsKeptInTheSettings()
        {
            // Bank is stored closed, so at first only Cash is listed.
            using (MainForm form = Started("INSERT INTO Account (Name, OpeningBalance, IsClosed) VALUES ('Bank', 0, 1), ('Cash', 0, 0)"))
            {
                Assert.Equal(new[] { "Cash" }, Workspace.Listed(form));
                Workspace.Call(form, "ClickShowClosedAccounts");
                Assert.Equal(new[] { "Bank (Closed)", "Cash" }, Workspace.Listed(form));
            }
            Assert.True(Settings.ShowClosedAccounts);

            // No new database here: a new window shows the same data and picks up the setting the
            // first window stored.
            using (MainForm form = new MainForm())
            {
                Workspace.Activate(form);
                Assert.Equal(new[] { "Bank (Closed)", "Cash" }, Workspace.Listed(form));
            }
            Settings.ShowClosedAccounts = false;
        }

        [Fact]
        public void ValidateLetsAnAccountKeepItsOwnNameAndLeaveItsNumberEmpty()
        {
            // Cash has a null number and Bank an empty one, so a blank number must not clash with
            // either.
            List<Account> accounts = new List<Account>();
            accounts.Add(new Account(1, "Cash", null, 0, false));
            accounts.Add(new Account(2, "Bank", "", 0, false));

            // Id 1 is Cash itself, so its trimmed name matches only its own entry and passes, and
            // a number of only spaces counts as none.
            Assert.Equal("", new Account(1, " Cash", "  ", 0, false).Validate(accounts));
            // A new id whose name, trimmed and compared without case, is Cash still clashes.
            Assert.Equal("The name you specified already exists", new Account(3, " CASH", "", 0, false).Validate(accounts));
        }

        [Fact]
        public void FilterListForBindingHidesClosedAccountsOnlyWhenAsked()
        {
            List<Account> accounts = new List<Account>();
            accounts.Add(new Account(1, "Cash", null, 0, true));
            accounts.Add(new Account(2, "Bank", null, 0, false));

            // With closed accounts shown the very same list instance comes back; otherwise a new
            // list without them.
            Assert.Same(accounts, Account.FilterListForBinding(accounts, true));
            Assert.Equal(new[] { "Bank" }, Account.FilterListForBinding(accounts, false).ConvertAll(a => a.Name));
        }

        [Fact]
        public void AccountsRoundTripTrimmedValuesAndEmptyNumbersAsNull()
        {
            Workspace.NewDatabase();
            Accounts data = new Accounts();
            Account account = new Account();
            account.Name = " Cash ";
            account.AccountNumber = " 77 ";
            account.OpeningBalance = 12.5f;
            // Add gives the account its Id, which the read-back entry must carry; the update then
            // blanks the number and closes the account.
            data.Add(account);

            account.AccountNumber = "";
            account.IsClosed = true;
            data.Update(account);

            Account stored = data.GetList()[0];
            Assert.Equal(account.Id, stored.Id);
            Assert.Equal("Cash", stored.Name);
            // An empty number is stored as NULL, not as an empty string; SQLite's COUNT comes back
            // as a long, hence 1L.
            Assert.Equal(1L, Workspace.Scalar("SELECT COUNT(*) FROM Account WHERE AccountNumber IS NULL"));
            Assert.Equal(12.5f, stored.OpeningBalance);
            Assert.True(stored.IsClosed);
            // Update leaves the in-memory account marked as saved.
            Assert.False(account.IsDirty);
        }
    }
}
