/*
 * Opens an account's transaction list, drives its jobs through queued answers to the Transaction
 * dialog and its message boxes, and checks the displayed list, the closing balance and the stored
 * rows. Opened rebuilds the database from Rows with void transactions hidden and shows the list
 * form non-modally; Bound, AccountOf and Amounts read its binding sources by field name. The
 * closing balance is the opening balance plus every transaction that is not void, so with Rows it
 * is 10 - 3 - 4 = 3. Later tests call Transaction, Transactions and Account directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using MobileWallet.Business;
using MobileWallet.Data;
using MobileWallet.Gui;
using Xunit;

namespace MobileWallet.Tests
{
    /// <summary>
    /// An account's transaction list and its jobs, through the Transaction dialog, and the rules
    /// they rest on.
    /// </summary>
    public class TransactionTests
    {
        // Cash opens at 10; Shop took 3 (reconciled) on 2 January, 100 (void) on 3 January and
        // 4 on 5 January. The second account has no transactions.
        private static readonly string[] Rows =
        {
            "INSERT INTO Account (Name, OpeningBalance) VALUES ('Cash', 10), ('Empty', 0)",
            "INSERT INTO Payee (Name) VALUES ('Shop')",
            "INSERT INTO [Transaction] (DateAdded, AccountId, PayeeId, Amount, MarkedAs) VALUES ('2026-01-02', 1, 1, -3, 1), ('2026-01-05', 1, 1, -4, 0), ('2026-01-03', 1, 1, -100, 2)"
        };

        /// <summary>
        /// The transaction list of the given account, shown (as OpenAccount shows it, but not
        /// modally, so the test can go on).
        /// </summary>
        private static TransactionsForm Opened(int account)
        {
            // Reset because the setting is kept between runs and a test may leave void
            // transactions showing.
            Settings.ShowVoidTransactions = false;
            Workspace.NewDatabase(Rows);
            // Index 0 is Cash and 1 is Empty, the order GetList returns them in.
            TransactionsForm form = new TransactionsForm(new Accounts().GetList()[account], new Payees().GetList());
            form.Show();
            // Lets the form handle its pending window messages before the test acts on it.
            Application.DoEvents();
            return form;
        }

        private static BindingSource Bound(Form form)
        {
            return (BindingSource)Workspace.Field(form, "transactionBindingSource");
        }

        private static Account AccountOf(Form form)
        {
            return (Account)((BindingSource)Workspace.Field(form, "accountBindingSource")).Current;
        }

        private static List<float> Amounts(Form form)
        {
            // The DataSource is the filtered list in display order, so hidden void rows are not in
            // it.
            return ((List<Transaction>)Bound(form).DataSource).ConvertAll(t => t.Amount);
        }

        [Fact]
        public void OpenAccountShowsTransactionsByDateAndTheClosingBalance()
        {
            Settings.ShowVoidTransactions = false;
            Workspace.NewDatabase(Rows);
            string name = null;
            List<float> amounts = null;
            float closingBalance = 0;
            using (MainForm form = new MainForm())
            using (Dialogs dialogs = new Dialogs().Form("TransactionsForm", delegate(Form shown)
                {
                    // Read inside the answer, while OpenAccount's modal list is open; closing it
                    // returns control to the test.
                    name = shown.Controls.Find("lblAccountName", true)[0].Text;
                    amounts = Amounts(shown);
                    closingBalance = AccountOf(shown).ClosingBalance;
                    shown.Close();
                }))
            {
                Workspace.Activate(form);
                Workspace.Call(form, "OpenAccount");
            }
            Assert.Equal("Cash", name);
            // The void -100 is hidden and the other two come in date order; 10 - 3 - 4 gives 3.
            Assert.Equal(new[] { -3f, -4f }, amounts);
            Assert.Equal(3f, closingBalance);

            // With an empty database there is no account to open, so only a message appears.
            Workspace.NewDatabase();
            using (MainForm form = new MainForm())
            using (Dialogs dialogs = new Dialogs().Message(DialogResult.OK))
            {
                Workspace.Activate(form);
                Workspace.Call(form, "OpenAccount");
                Assert.Equal(new[] { "Please select an account." }, dialogs.Messages);
            }
        }

        [Fact]
        public void NewTransactionCompletesKnownPayeesAndAsksBeforeAddingOthers()
        {
            // The answers span two NewTransaction calls. An empty payee is refused with the dialog
            // kept open; "shop" then matches the stored Shop without a prompt, and its earlier
            // date sorts it first. In the second call No to adding Bakery keeps the dialog open
            // with its entries, and a plain OK asks again, where Yes adds both the payee and the
            // transaction.
            using (TransactionsForm form = Opened(0))
            using (Dialogs dialogs = new Dialogs()
                .Form("TransactionForm", Dialogs.Press(DialogResult.OK))
                .Message(DialogResult.OK)
                .Form("TransactionForm", delegate(Form dialog)
                {
                    Dialogs.Enter(dialog, "txtPayee", "shop");
                    // Typed as a person types it: the text does not parse while it is a lone "-".
                    Dialogs.Enter(dialog, "txtAmount", "-");
                    Dialogs.Enter(dialog, "txtAmount", "-2");
                    Dialogs.Enter(dialog, "dtpDateAdded", new DateTime(2026, 1, 1));
                    dialog.DialogResult = DialogResult.OK;
                })
                .Form("TransactionForm", delegate(Form dialog)
                {
                    Dialogs.Enter(dialog, "txtPayee", "Bakery");
                    Dialogs.Enter(dialog, "txtAmount", "-1");
                    dialog.DialogResult = DialogResult.OK;
                })
                .Message(DialogResult.No)
                .Form("TransactionForm", Dialogs.Press(DialogResult.OK))
                .Message(DialogResult.Yes))
            {
                Workspace.Call(form, "NewTransaction");
                Workspace.Call(form, "NewTransaction");

                Assert.Equal(new[] { "You must specify a payee for this transaction",
                    "Payee Bakery not found. Would you like to add it?", "Payee Bakery not found. Would you like to add it?" },
                    dialogs.Messages);
                // The -2 is first by date and the -1 is expected last; 10 - 2 - 3 - 4 - 1 gives 0.
                Assert.Equal(new[] { -2f, -3f, -4f, -1f }, Amounts(form));
                Assert.Equal(0f, AccountOf(form).ClosingBalance);
                // Payees are not sorted by name here: Bakery follows Shop.
                Assert.Equal(new[] { "Shop", "Bakery" }, new Payees().GetList().ConvertAll(p => p.Name));
                // The first transaction listed, the -2, points to payee 1, so the lower-case
                // "shop" reused the stored Shop.
                Assert.Equal(1, new Transactions().GetList(1, "Cash")[0].PayeeId);
            }
        }

        [Fact]
        public void EditTransactionStoresTheEditClearsTheMarkAndCancelShowsTheOldValues()
        {
            using (TransactionsForm form = Opened(0))
            using (Dialogs dialogs = new Dialogs()
                .Message(DialogResult.Yes)
                .Form("TransactionForm", delegate(Form dialog)
                {
                    Dialogs.Enter(dialog, "txtAmount", "-6");
                    Dialogs.Enter(dialog, "dtpDateAdded", new DateTime(2026, 1, 9));
                    dialog.DialogResult = DialogResult.OK;
                })
                .Form("TransactionForm", delegate(Form dialog)
                {
                    Dialogs.Enter(dialog, "txtAmount", "-50");
                    dialog.DialogResult = DialogResult.Cancel;
                })
                .Message(DialogResult.No))
            {
                // Position 0 is the reconciled -3, so the first edit asks before clearing the
                // mark; Yes lets it go on.
                Bound(form).Position = 0;
                Workspace.Call(form, "EditTransaction");

                Assert.Equal(new[] { "Editing a reconciled transaction causes it to become unreconciled. Would you like to continue?" }, dialogs.Messages);
                // The later date moves the -6 after the -4 and the selection follows it; 10 - 4 -
                // 6 gives 0.
                Assert.Equal(new[] { -4f, -6f }, Amounts(form));
                Assert.Equal(-6f, ((Transaction)Bound(form).Current).Amount);
                Assert.Equal(0f, AccountOf(form).ClosingBalance);
                // SQLite hands back the stored real amount as -6.0, and MarkedAs 0 shows the
                // reconciled mark was cleared.
                Assert.Equal("-6.0|0", Workspace.Scalar("SELECT Amount || '|' || MarkedAs FROM [Transaction] WHERE Id = 1"));

                // Position 0 is now the unmarked -4, so no prompt; the cancelled -50 must leave
                // both the list and the account's own transactions unchanged.
                Bound(form).Position = 0;
                Workspace.Call(form, "EditTransaction");

                Assert.Equal(new[] { -4f, -6f }, Amounts(form));
                Assert.Equal(new[] { -4f, -6f }, AccountOf(form).Transactions.FindAll(t => !t.IsVoid).ConvertAll(t => t.Amount));

                // With voids shown, the list in date order starts with the void -100, so this edit
                // asks first; No is queued, and the prompt is the second message.
                Workspace.Call(form, "ClickShowVoidTransactions");
                Bound(form).Position = 0;
                Workspace.Call(form, "EditTransaction");
                Assert.Equal("Editing a void transaction causes it to no longer be void. Would you like to continue?", dialogs.Messages[1]);
                Assert.Equal(0, dialogs.Unanswered);
            }
        }

        [Fact]
        public void MarksToggleExcludeEachOtherAndVoidLeavesTheBalance()
        {
            using (TransactionsForm form = Opened(0))
            {
                // Position 1 is the unmarked -4.
                Bound(form).Position = 1;
                Transaction transaction = (Transaction)Bound(form).Current;

                // The reconciled mark is turned on, off and on again before voiding, which must
                // replace it.
                Workspace.Call(form, "ToggleReconciled");
                Assert.True(transaction.IsReconciled);
                Workspace.Call(form, "ToggleReconciled");
                Assert.Equal(Transaction.MarkedAsOptions.Unmarked, transaction.MarkedAs);
                Workspace.Call(form, "ToggleReconciled");
                Workspace.Call(form, "ToggleVoid");

                Assert.True(transaction.IsVoid);
                Assert.False(transaction.IsReconciled);
                // 2 is the void mark in the stored row; Convert.ToByte copes with the integer type
                // SQLite hands back.
                Assert.Equal((byte)2, Convert.ToByte(Workspace.Scalar("SELECT MarkedAs FROM [Transaction] WHERE Id = 2")));
                // Voided, the -4 leaves the balance: 10 - 3 gives 7, in the account and in its
                // label.
                Assert.Equal(7f, AccountOf(form).ClosingBalance);
                Assert.Equal(7f, float.Parse(form.Controls.Find("lblClosingBalanceValue", true)[0].Text, NumberStyles.Any));
                Assert.Equal(new[] { -3f }, Amounts(form));

                // Reconciling the void transaction brings it back into the balance.
                Workspace.Call(form, "ClickShowVoidTransactions");
                // The list was rebuilt with voids shown, so the transaction's position is looked
                // up again before toggling.
                Bound(form).Position = Bound(form).IndexOf(transaction);
                Workspace.Call(form, "ToggleReconciled");
                Assert.True(transaction.IsReconciled);
                // Reconciling clears the void mark, so the -4 counts again: 10 - 3 - 4 gives 3.
                Assert.Equal(3f, float.Parse(form.Controls.Find("lblClosingBalanceValue", true)[0].Text, NumberStyles.Any));
            }
        }

        [Fact]
        public void WithNoTransactionSelectedTheJobsAskForOne()
        {
            // Empty has no transactions, so nothing is current and each of the three jobs only
            // shows a message.
            using (TransactionsForm form = Opened(1))
            using (Dialogs dialogs = new Dialogs().Message(DialogResult.OK).Message(DialogResult.OK).Message(DialogResult.OK))
            {
                Workspace.Call(form, "EditTransaction");
                Workspace.Call(form, "ToggleReconciled");
                Workspace.Call(form, "ToggleVoid");
                Assert.Equal(new[] { "Please select a transaction.", "Please select a transaction.", "Please select a transaction." }, dialogs.Messages);
            }
        }

        [Fact]
        public void ShowVoidTransactionsIsKeptInTheSettings()
        {
            using (TransactionsForm form = Opened(0))
            {
                Workspace.Call(form, "ClickShowVoidTransactions");
                // In date order the void -100 sits between the others and displays as V.
                Assert.Equal(new[] { -3f, -100f, -4f }, Amounts(form));
                Assert.Equal('V', ((List<Transaction>)Bound(form).DataSource)[1].MarkedAsDisplay);
            }
            Assert.True(Settings.ShowVoidTransactions);

            // A form built without Opened keeps the stored setting, so the void row is listed at
            // once, yet the balance still leaves it out; an empty payee list is enough here.
            using (TransactionsForm form = new TransactionsForm(new Accounts().GetList()[0], new List<Payee>()))
            {
                Assert.Equal(new[] { -3f, -100f, -4f }, Amounts(form));
                Assert.Equal(3f, AccountOf(form).ClosingBalance);
            }
            Settings.ShowVoidTransactions = false;
        }

        [Fact]
        public void ColumnWidthsAreRememberedForTheNextOpen()
        {
            // The widths are saved by calling the closing handler directly, and Opened rebuilds
            // the database in between, so the widths must live in the settings, not the database.
            int[] widths = { 60, 90, 25, 70 };
            using (TransactionsForm form = Opened(0))
            {
                GridColumnStylesCollection columns = ((DataGridTableStyle)Workspace.Field(form, "dataGridTableStyleTransaction")).GridColumnStyles;
                for (int i = 0; i < widths.Length; i++)
                    columns[i].Width = widths[i];
                Workspace.Call(form, "TransactionsForm_Closing", form, new CancelEventArgs());
            }
            using (TransactionsForm form = Opened(0))
            {
                GridColumnStylesCollection columns = ((DataGridTableStyle)Workspace.Field(form, "dataGridTableStyleTransaction")).GridColumnStyles;
                for (int i = 0; i < widths.Length; i++)
                    Assert.Equal(widths[i], columns[i].Width);
            }

            // The main window's name column width is kept the same way, through SaveColumnWidth.
            using (MainForm form = new MainForm())
            {
                ((DataGridColumnStyle)Workspace.Field(form, "dataGridTextBoxColumnName")).Width = 120;
                Workspace.Call(form, "SaveColumnWidth");
            }
            using (MainForm form = new MainForm())
            {
                Assert.Equal(120, ((DataGridColumnStyle)Workspace.Field(form, "dataGridTextBoxColumnName")).Width);
            }
        }

        [Fact]
        public void SavingAnEditClearsAVoidMark()
        {
            // Add gives the account the Id the transaction then uses.
            Workspace.NewDatabase();
            Account account = new Account();
            account.Name = "Cash";
            new Accounts().Add(account);
            Transactions transactions = new Transactions();
            Transaction transaction = new Transaction(account.Id, account.Name);
            transaction.PayeeName = "Shop";
            transaction.Amount = -5;
            transactions.Add(transaction);
            // UpdateMarkedAs stores only the void mark; the later Update of the amount must clear
            // it in the object and the database, while payee and date come back unchanged.
            transaction.IsVoid = true;
            transactions.UpdateMarkedAs(transaction);

            transaction.Amount = -6;
            transactions.Update(transaction);

            Assert.False(transaction.IsVoid);
            Transaction stored = transactions.GetList(account.Id, account.Name)[0];
            Assert.Equal(Transaction.MarkedAsOptions.Unmarked, stored.MarkedAs);
            Assert.Equal("Shop", stored.PayeeName);
            Assert.Equal(transaction.DateAdded, stored.DateAdded);
        }

        [Fact]
        public void ValidateNamesEveryMissingPart()
        {
            // With no account id, no account name and no payee, all three messages come back
            // joined with no separator, in this order.
            Assert.Equal("There is no account for this transaction!The account for this transaction has no name!"
                + "You must specify a payee for this transaction", new Transaction(0, null).Validate());
            // An account id, its name and a payee are enough for Validate to pass.
            Transaction complete = new Transaction(1, "Cash");
            complete.PayeeName = "Shop";
            Assert.Equal("", complete.Validate());
        }

        [Fact]
        public void VoidTransactionsAreHiddenUnlessAskedAndLeftOutOfTheBalance()
        {
            List<Transaction> transactions = new List<Transaction>();
            transactions.Add(new Transaction(1, DateTime.Today, 1, "Cash", 1, "Shop", -3, Transaction.MarkedAsOptions.IsVoid));
            transactions.Add(new Transaction(2, DateTime.Today, 1, "Cash", 1, "Shop", -4, Transaction.MarkedAsOptions.IsReconciled));

            // Showing voids returns the same list instance; hiding them gives a new list with only
            // the reconciled one.
            Assert.Same(transactions, Transaction.FilterListForBinding(transactions, true));
            Assert.Equal(new[] { 2 }, Transaction.FilterListForBinding(transactions, false).ConvertAll(t => t.Id));

            Account account = new Account(1, "Cash", null, 10, false);
            // The void -3 is left out while the reconciled -4 counts: 10 - 4 gives 6.
            account.CalculateClosingBalance(transactions);
            Assert.Equal(6f, account.ClosingBalance);
        }
    }
}
