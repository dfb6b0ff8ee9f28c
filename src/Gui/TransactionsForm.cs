/*
 * Shows one account's transactions in a read-only grid, with labels bound to the account's name,
 * opening balance and closing balance, and lets the user add, edit and mark transactions as
 * reconciled or void. accountBindingSource holds the Account, whose Transactions list is the
 * master list. RefilterList passes that list and the show-void check to
 * Transaction.FilterListForBinding and swaps the result into transactionBindingSource and the
 * grid. Each change updates the account's list, then recomputes the closing balance over the bound
 * list and refreshes the account bindings. PositionChanged mirrors the current transaction's marks
 * onto both menus. Column widths and the show-void flag are read from Settings in the constructor,
 * and the widths are written back when the form closes.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using MobileWallet.Data;
using MobileWallet.Business;

namespace MobileWallet.Gui
{
    public class TransactionsForm  : Form 
    {
        private System.ComponentModel.IContainer components;
        private MainMenu mnuMain;
        private System.Windows.Forms.MenuItem mnuClose;
        private Panel pnlMain;
        private Microsoft.WindowsCE.Forms.InputPanel sip;
        private Panel pnlTop;
        private Label lblAccountName;
        private Label lblOpeningBalance;
        /// <summary>
        /// Holds the single Account shown. Its Current is cast to Account throughout, and the three
        /// balance and name labels bind to its Name, OpeningBalance and ClosingBalance properties.
        /// </summary>
        private BindingSource accountBindingSource;
        private Label lblOpeningBalanceValue;
        private Panel pnlBottom;
        private Label lblClosingBalanceValue;
        private Label lblClosingBalance;
        /// <summary>
        /// RefilterList replaces its DataSource with the filtered list. The constructor and
        /// RecalculateClosingBalance cast DataSource to List&lt;Transaction&gt;, so it must always
        /// hold that type.
        /// </summary>
        private BindingSource transactionBindingSource;
        private DataGrid gridTransactions;
        private DataGridTableStyle dataGridTableStyleTransaction;
        private DataGridTextBoxColumn dataGridTextBoxColumnDate;
        private DataGridTextBoxColumn dataGridTextBoxColumnPayee;
        private DataGridTextBoxColumn dataGridTextBoxColumnMarkedAs;
        private DataGridTextBoxColumn dataGridTextBoxColumnAmount;
        private MenuItem mnu;
        private MenuItem mnuEditTransaction;
        private MenuItem mnuNewTransaction;
        private MenuItem mnuSeperator;
        private MenuItem mnuMarkAsReconciled;
        private DataGridTableStyle dataGridTableStyle1;
        private DataGridTextBoxColumn dataGridTextBoxColumn1;
        private DataGridTextBoxColumn dataGridTextBoxColumn2;
        private DataGridTextBoxColumn dataGridTextBoxColumn3;
        private DataGridTextBoxColumn dataGridTextBoxColumn4;
        private DataGridTableStyle dataGridTableStyle2;
        private DataGridTextBoxColumn dataGridTextBoxColumn5;
        private DataGridTextBoxColumn dataGridTextBoxColumn6;
        private DataGridTextBoxColumn dataGridTextBoxColumn7;
        private DataGridTextBoxColumn dataGridTextBoxColumn8;
        private ContextMenu ctxMenu;
        private MenuItem ctxEditTransaction;
        private MenuItem ctxNewTransaction;
        private MenuItem ctxSeperator;
        private MenuItem ctxMarkAsReconciled;
        private MenuItem mnuMarkAs;
        private MenuItem mnuMarkAsVoid;
        private MenuItem ctxMarkAs;
        private MenuItem ctxMarkAsVoid;
        private DataGridTableStyle dataGridTableStyle3;
        private DataGridTextBoxColumn dataGridTextBoxColumn9;
        private DataGridTextBoxColumn dataGridTextBoxColumn10;
        private DataGridTextBoxColumn dataGridTextBoxColumn11;
        private DataGridTextBoxColumn dataGridTextBoxColumn12;
        /// <summary>
        /// Its Checked state is the filter flag that RefilterList reads. ctxShowVoidTransactions is
        /// kept in step with it for display.
        /// </summary>
        private MenuItem mnuShowVoidTransactions;
        private MenuItem ctxShowVoidTransactions;

        /// <summary>
        /// The input panel is not registered with components, so it is unhooked and disposed here
        /// whatever the value of disposing. This stops its EnabledChanged handler from touching the
        /// form's panels after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            sip.EnabledChanged -= new EventHandler(sip_EnabledChanged);
            sip.Dispose();

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mnuMain = new MainMenu();
            this.mnuClose = new MenuItem();
            this.mnu = new MenuItem();
            this.mnuEditTransaction = new MenuItem();
            this.mnuNewTransaction = new MenuItem();
            this.mnuSeperator = new MenuItem();
            this.mnuMarkAs = new MenuItem();
            this.mnuMarkAsReconciled = new MenuItem();
            this.mnuMarkAsVoid = new MenuItem();
            this.pnlMain = new Panel();
            this.transactionBindingSource = new BindingSource(this.components);
            this.gridTransactions = new DataGrid();
            this.ctxMenu = new ContextMenu();
            this.ctxEditTransaction = new MenuItem();
            this.ctxNewTransaction = new MenuItem();
            this.ctxSeperator = new MenuItem();
            this.ctxMarkAs = new MenuItem();
            this.ctxMarkAsReconciled = new MenuItem();
            this.ctxMarkAsVoid = new MenuItem();
            this.dataGridTableStyleTransaction = new DataGridTableStyle();
            this.dataGridTextBoxColumnDate = new DataGridTextBoxColumn();
            this.dataGridTextBoxColumnPayee = new DataGridTextBoxColumn();
            this.dataGridTextBoxColumnMarkedAs = new DataGridTextBoxColumn();
            this.dataGridTextBoxColumnAmount = new DataGridTextBoxColumn();
            this.pnlBottom = new Panel();
            this.accountBindingSource = new BindingSource(this.components);
            this.lblClosingBalanceValue = new Label();
            this.lblClosingBalance = new Label();
            this.pnlTop = new Panel();
            this.lblOpeningBalance = new Label();
            this.lblOpeningBalanceValue = new Label();
            this.lblAccountName = new Label();
            this.sip = new Microsoft.WindowsCE.Forms.InputPanel();
            this.dataGridTableStyle1 = new DataGridTableStyle();
            this.dataGridTextBoxColumn1 = new DataGridTextBoxColumn();
            this.dataGridTextBoxColumn2 = new DataGridTextBoxColumn();
            this.dataGridTextBoxColumn3 = new DataGridTextBoxColumn();
            this.dataGridTextBoxColumn4 = new DataGridTextBoxColumn();
            this.dataGridTableStyle2 = new DataGridTableStyle();
            this.dataGridTextBoxColumn5 = new DataGridTextBoxColumn();
            this.dataGridTextBoxColumn6 = new DataGridTextBoxColumn();
            this.dataGridTextBoxColumn7 = new DataGridTextBoxColumn();
            this.dataGridTextBoxColumn8 = new DataGridTextBoxColumn();
            this.dataGridTableStyle3 = new DataGridTableStyle();
            this.dataGridTextBoxColumn9 = new DataGridTextBoxColumn();
            this.dataGridTextBoxColumn10 = new DataGridTextBoxColumn();
            this.dataGridTextBoxColumn11 = new DataGridTextBoxColumn();
            this.dataGridTextBoxColumn12 = new DataGridTextBoxColumn();
            this.mnuShowVoidTransactions = new MenuItem();
            this.ctxShowVoidTransactions = new MenuItem();
            this.pnlMain.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.Add(this.mnuClose);
            this.mnuMain.MenuItems.Add(this.mnu);
            // 
            // mnuClose
            // 
            this.mnuClose.Text = "Close";
            this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
            // 
            // mnu
            // 
            this.mnu.MenuItems.Add(this.mnuEditTransaction);
            this.mnu.MenuItems.Add(this.mnuNewTransaction);
            this.mnu.MenuItems.Add(this.mnuSeperator);
            this.mnu.MenuItems.Add(this.mnuMarkAs);
            this.mnu.MenuItems.Add(this.mnuShowVoidTransactions);
            this.mnu.Text = "Menu";
            // 
            // mnuEditTransaction
            // 
            this.mnuEditTransaction.Text = "Edit...";
            this.mnuEditTransaction.Click += new System.EventHandler(this.mnuEditTransaction_Click);
            // 
            // mnuNewTransaction
            // 
            this.mnuNewTransaction.Text = "New Transaction...";
            this.mnuNewTransaction.Click += new System.EventHandler(this.mnuNewTransaction_Click);
            // 
            // mnuSeperator
            // 
            this.mnuSeperator.Text = "-";
            // 
            // mnuMarkAs
            // 
            this.mnuMarkAs.MenuItems.Add(this.mnuMarkAsReconciled);
            this.mnuMarkAs.MenuItems.Add(this.mnuMarkAsVoid);
            this.mnuMarkAs.Text = "Mark as";
            // 
            // mnuMarkAsReconciled
            // 
            this.mnuMarkAsReconciled.Text = "Reconciled";
            this.mnuMarkAsReconciled.Click += new System.EventHandler(this.mnuMarkAsReconciled_Click);
            // 
            // mnuMarkAsVoid
            // 
            this.mnuMarkAsVoid.Text = "Void";
            this.mnuMarkAsVoid.Click += new System.EventHandler(this.mnuMarkAsVoid_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.gridTransactions);
            this.pnlMain.Controls.Add(this.pnlBottom);
            this.pnlMain.Controls.Add(this.pnlTop);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(240, 268);
            // 
            // transactionBindingSource
            // 
            this.transactionBindingSource.DataSource = typeof(MobileWallet.Business.Transaction);
            this.transactionBindingSource.PositionChanged += new System.EventHandler(this.transactionBindingSource_PositionChanged);
            // 
            // gridTransactions
            // 
            this.gridTransactions.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridTransactions.ContextMenu = this.ctxMenu;
            this.gridTransactions.DataSource = this.transactionBindingSource;
            this.gridTransactions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridTransactions.Location = new System.Drawing.Point(0, 41);
            this.gridTransactions.Name = "gridTransactions";
            this.gridTransactions.RowHeadersVisible = false;
            this.gridTransactions.ReadOnly = true;
            this.gridTransactions.Size = new System.Drawing.Size(240, 208);
            this.gridTransactions.TabIndex = 2;
            this.gridTransactions.TableStyles.Add(this.dataGridTableStyleTransaction);
            this.gridTransactions.CurrentCellChanged += new System.EventHandler(this.gridTransactions_CurrentCellChanged);
            // 
            // ctxMenu
            // 
            this.ctxMenu.MenuItems.Add(this.ctxEditTransaction);
            this.ctxMenu.MenuItems.Add(this.ctxNewTransaction);
            this.ctxMenu.MenuItems.Add(this.ctxSeperator);
            this.ctxMenu.MenuItems.Add(this.ctxMarkAs);
            this.ctxMenu.MenuItems.Add(this.ctxShowVoidTransactions);
            this.ctxMenu.Popup += new System.EventHandler(this.ctxMenu_Popup);
            // 
            // ctxEditTransaction
            // 
            this.ctxEditTransaction.Text = "Edit...";
            this.ctxEditTransaction.Click += new System.EventHandler(this.ctxEditTransaction_Click);
            // 
            // ctxNewTransaction
            // 
            this.ctxNewTransaction.Text = "New Transaction...";
            this.ctxNewTransaction.Click += new System.EventHandler(this.ctxNewTransaction_Click);
            // 
            // ctxSeperator
            // 
            this.ctxSeperator.Text = "-";
            // 
            // ctxMarkAs
            // 
            this.ctxMarkAs.MenuItems.Add(this.ctxMarkAsReconciled);
            this.ctxMarkAs.MenuItems.Add(this.ctxMarkAsVoid);
            this.ctxMarkAs.Text = "Mark As";
            // 
            // ctxMarkAsReconciled
            // 
            this.ctxMarkAsReconciled.Text = "Reconciled";
            this.ctxMarkAsReconciled.Click += new System.EventHandler(this.ctxMarkAsReconciled_Click);
            // 
            // ctxMarkAsVoid
            // 
            this.ctxMarkAsVoid.Text = "Void";
            this.ctxMarkAsVoid.Click += new System.EventHandler(this.ctxMarkAsVoid_Click);
            // 
            // dataGridTableStyleTransaction
            // 
            this.dataGridTableStyleTransaction.GridColumnStyles.Add(this.dataGridTextBoxColumnDate);
            this.dataGridTableStyleTransaction.GridColumnStyles.Add(this.dataGridTextBoxColumnPayee);
            this.dataGridTableStyleTransaction.GridColumnStyles.Add(this.dataGridTextBoxColumnMarkedAs);
            this.dataGridTableStyleTransaction.GridColumnStyles.Add(this.dataGridTextBoxColumnAmount);
            this.dataGridTableStyleTransaction.MappingName = "Transaction";
            // 
            // dataGridTextBoxColumnDate
            // 
            this.dataGridTextBoxColumnDate.Format = "d";
            this.dataGridTextBoxColumnDate.FormatInfo = null;
            this.dataGridTextBoxColumnDate.HeaderText = "Date";
            this.dataGridTextBoxColumnDate.MappingName = "DateAdded";
            this.dataGridTextBoxColumnDate.Width = 54;
            // 
            // dataGridTextBoxColumnPayee
            // 
            this.dataGridTextBoxColumnPayee.Format = "";
            this.dataGridTextBoxColumnPayee.FormatInfo = null;
            this.dataGridTextBoxColumnPayee.HeaderText = "Payee";
            this.dataGridTextBoxColumnPayee.MappingName = "PayeeName";
            this.dataGridTextBoxColumnPayee.Width = 82;
            // 
            // dataGridTextBoxColumnMarkedAs
            // 
            this.dataGridTextBoxColumnMarkedAs.Format = "";
            this.dataGridTextBoxColumnMarkedAs.FormatInfo = null;
            this.dataGridTextBoxColumnMarkedAs.HeaderText = "  ";
            this.dataGridTextBoxColumnMarkedAs.MappingName = "MarkedAsDisplay";
            this.dataGridTextBoxColumnMarkedAs.Width = 22;
            // 
            // dataGridTextBoxColumnAmount
            // 
            this.dataGridTextBoxColumnAmount.Format = "c";
            this.dataGridTextBoxColumnAmount.FormatInfo = null;
            this.dataGridTextBoxColumnAmount.HeaderText = "Amount";
            this.dataGridTextBoxColumnAmount.MappingName = "Amount";
            this.dataGridTextBoxColumnAmount.Width = 65;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.lblClosingBalanceValue);
            this.pnlBottom.Controls.Add(this.lblClosingBalance);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 249);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(240, 19);
            // 
            // accountBindingSource
            // 
            this.accountBindingSource.DataSource = typeof(MobileWallet.Business.Account);
            // 
            // lblClosingBalanceValue
            // 
            this.lblClosingBalanceValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblClosingBalanceValue.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.accountBindingSource, "ClosingBalance", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "C2"));
            this.lblClosingBalanceValue.Location = new System.Drawing.Point(110, 0);
            this.lblClosingBalanceValue.Name = "lblClosingBalanceValue";
            this.lblClosingBalanceValue.Size = new System.Drawing.Size(127, 20);
            this.lblClosingBalanceValue.Text = "R 1234.56";
            this.lblClosingBalanceValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblClosingBalance
            // 
            this.lblClosingBalance.Location = new System.Drawing.Point(3, 0);
            this.lblClosingBalance.Name = "lblClosingBalance";
            this.lblClosingBalance.Size = new System.Drawing.Size(101, 20);
            this.lblClosingBalance.Text = "Closing Balance";
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblOpeningBalance);
            this.pnlTop.Controls.Add(this.lblOpeningBalanceValue);
            this.pnlTop.Controls.Add(this.lblAccountName);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(240, 41);
            // 
            // lblOpeningBalance
            // 
            this.lblOpeningBalance.Location = new System.Drawing.Point(3, 20);
            this.lblOpeningBalance.Name = "lblOpeningBalance";
            this.lblOpeningBalance.Size = new System.Drawing.Size(101, 20);
            this.lblOpeningBalance.Text = "Opening Balance";
            // 
            // lblOpeningBalanceValue
            // 
            this.lblOpeningBalanceValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOpeningBalanceValue.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.accountBindingSource, "OpeningBalance", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "C2"));
            this.lblOpeningBalanceValue.Location = new System.Drawing.Point(110, 20);
            this.lblOpeningBalanceValue.Name = "lblOpeningBalanceValue";
            this.lblOpeningBalanceValue.Size = new System.Drawing.Size(127, 20);
            this.lblOpeningBalanceValue.Text = "R 1234.56";
            this.lblOpeningBalanceValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblAccountName
            // 
            this.lblAccountName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAccountName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.accountBindingSource, "Name", true));
            this.lblAccountName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblAccountName.Location = new System.Drawing.Point(3, 0);
            this.lblAccountName.Name = "lblAccountName";
            this.lblAccountName.Size = new System.Drawing.Size(237, 20);
            this.lblAccountName.Text = "lblAccountName";
            this.lblAccountName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // sip
            // 
            this.sip.EnabledChanged += new System.EventHandler(this.sip_EnabledChanged);
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn1);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn2);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn3);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn4);
            this.dataGridTableStyle1.MappingName = "Transaction";
            // 
            // dataGridTextBoxColumn1
            // 
            this.dataGridTextBoxColumn1.Format = "d";
            this.dataGridTextBoxColumn1.FormatInfo = null;
            this.dataGridTextBoxColumn1.HeaderText = "Date";
            this.dataGridTextBoxColumn1.MappingName = "DateAdded";
            this.dataGridTextBoxColumn1.Width = 54;
            // 
            // dataGridTextBoxColumn2
            // 
            this.dataGridTextBoxColumn2.Format = "";
            this.dataGridTextBoxColumn2.FormatInfo = null;
            this.dataGridTextBoxColumn2.HeaderText = "Payee";
            this.dataGridTextBoxColumn2.MappingName = "PayeeName";
            this.dataGridTextBoxColumn2.Width = 82;
            // 
            // dataGridTextBoxColumn3
            // 
            this.dataGridTextBoxColumn3.Format = "";
            this.dataGridTextBoxColumn3.FormatInfo = null;
            this.dataGridTextBoxColumn3.HeaderText = "R?";
            this.dataGridTextBoxColumn3.MappingName = "IsReconciledDisplay";
            this.dataGridTextBoxColumn3.Width = 22;
            // 
            // dataGridTextBoxColumn4
            // 
            this.dataGridTextBoxColumn4.Format = "c";
            this.dataGridTextBoxColumn4.FormatInfo = null;
            this.dataGridTextBoxColumn4.HeaderText = "Amount";
            this.dataGridTextBoxColumn4.MappingName = "Amount";
            this.dataGridTextBoxColumn4.Width = 65;
            // 
            // dataGridTableStyle2
            // 
            this.dataGridTableStyle2.GridColumnStyles.Add(this.dataGridTextBoxColumn5);
            this.dataGridTableStyle2.GridColumnStyles.Add(this.dataGridTextBoxColumn6);
            this.dataGridTableStyle2.GridColumnStyles.Add(this.dataGridTextBoxColumn7);
            this.dataGridTableStyle2.GridColumnStyles.Add(this.dataGridTextBoxColumn8);
            this.dataGridTableStyle2.MappingName = "Transaction";
            // 
            // dataGridTextBoxColumn5
            // 
            this.dataGridTextBoxColumn5.Format = "d";
            this.dataGridTextBoxColumn5.FormatInfo = null;
            this.dataGridTextBoxColumn5.HeaderText = "Date";
            this.dataGridTextBoxColumn5.MappingName = "DateAdded";
            this.dataGridTextBoxColumn5.Width = 54;
            // 
            // dataGridTextBoxColumn6
            // 
            this.dataGridTextBoxColumn6.Format = "";
            this.dataGridTextBoxColumn6.FormatInfo = null;
            this.dataGridTextBoxColumn6.HeaderText = "Payee";
            this.dataGridTextBoxColumn6.MappingName = "PayeeName";
            this.dataGridTextBoxColumn6.Width = 82;
            // 
            // dataGridTextBoxColumn7
            // 
            this.dataGridTextBoxColumn7.Format = "";
            this.dataGridTextBoxColumn7.FormatInfo = null;
            this.dataGridTextBoxColumn7.HeaderText = "R?";
            this.dataGridTextBoxColumn7.MappingName = "IsReconciledDisplay";
            this.dataGridTextBoxColumn7.Width = 22;
            // 
            // dataGridTextBoxColumn8
            // 
            this.dataGridTextBoxColumn8.Format = "c";
            this.dataGridTextBoxColumn8.FormatInfo = null;
            this.dataGridTextBoxColumn8.HeaderText = "Amount";
            this.dataGridTextBoxColumn8.MappingName = "Amount";
            this.dataGridTextBoxColumn8.Width = 65;
            // 
            // dataGridTableStyle3
            // 
            this.dataGridTableStyle3.GridColumnStyles.Add(this.dataGridTextBoxColumn9);
            this.dataGridTableStyle3.GridColumnStyles.Add(this.dataGridTextBoxColumn10);
            this.dataGridTableStyle3.GridColumnStyles.Add(this.dataGridTextBoxColumn11);
            this.dataGridTableStyle3.GridColumnStyles.Add(this.dataGridTextBoxColumn12);
            this.dataGridTableStyle3.MappingName = "Transaction";
            // 
            // dataGridTextBoxColumn9
            // 
            this.dataGridTextBoxColumn9.Format = "d";
            this.dataGridTextBoxColumn9.FormatInfo = null;
            this.dataGridTextBoxColumn9.HeaderText = "Date";
            this.dataGridTextBoxColumn9.MappingName = "DateAdded";
            this.dataGridTextBoxColumn9.Width = 54;
            // 
            // dataGridTextBoxColumn10
            // 
            this.dataGridTextBoxColumn10.Format = "";
            this.dataGridTextBoxColumn10.FormatInfo = null;
            this.dataGridTextBoxColumn10.HeaderText = "Payee";
            this.dataGridTextBoxColumn10.MappingName = "PayeeName";
            this.dataGridTextBoxColumn10.Width = 82;
            // 
            // dataGridTextBoxColumn11
            // 
            this.dataGridTextBoxColumn11.Format = "";
            this.dataGridTextBoxColumn11.FormatInfo = null;
            this.dataGridTextBoxColumn11.HeaderText = "  ";
            this.dataGridTextBoxColumn11.MappingName = "MarkedAsDisplay";
            this.dataGridTextBoxColumn11.Width = 22;
            // 
            // dataGridTextBoxColumn12
            // 
            this.dataGridTextBoxColumn12.Format = "c";
            this.dataGridTextBoxColumn12.FormatInfo = null;
            this.dataGridTextBoxColumn12.HeaderText = "Amount";
            this.dataGridTextBoxColumn12.MappingName = "Amount";
            this.dataGridTextBoxColumn12.Width = 65;
            // 
            // mnuShowVoidTransactions
            // 
            this.mnuShowVoidTransactions.Text = "Show Void Transactions";
            this.mnuShowVoidTransactions.Click += new System.EventHandler(this.mnuShowVoidTransactions_Click);
            // 
            // ctxShowVoidTransactions
            // 
            this.ctxShowVoidTransactions.Text = "Show Void Transactions";
            this.ctxShowVoidTransactions.Click += new System.EventHandler(this.ctxShowVoidTransactions_Click);
            // 
            // TransactionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.pnlMain);
            this.Menu = this.mnuMain;
            this.Name = "TransactionsForm";
            this.Text = "Beldatra's Mobile Wallet";
            this.Activated += new System.EventHandler(this.TransactionsForm_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TransactionsForm_Closing);
            this.Resize += new System.EventHandler(this.TransactionsForm_Resize);
            this.pnlMain.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Private member variables
        List<Payee> _payeesList;
        /// <summary>
        /// Set only for the brief span in which ToggleReconciled and ToggleVoid clear the other
        /// mark's menu checks. The two main-menu Click handlers test it and skip their toggle while
        /// it is true.
        /// </summary>
        bool _dontUpdateMarkedAs;
        #endregion

        #region Constructors
        /// <summary>
        /// The order of steps matters. Settings must be restored before filtering, the list must be
        /// loaded before filtering, and the bound list must exist before the balance is computed
        /// from it.
        /// </summary>
        public TransactionsForm(Account accountObject, List<Payee> payeesList)
        {
            InitializeComponent();

            //Hookup the binding source with the account
            this.accountBindingSource.DataSource = accountObject;

            // Must precede RefilterList, because the filter reads mnuShowVoidTransactions.Checked,
            // which this sets from Settings.
            RestoreSettings();

            //Load the transactions
            if (accountObject.Transactions == null)
                LoadTransactions(accountObject);

            // Builds the bound list from the account's transactions. The next line casts that list
            // as the input for the closing balance.
            RefilterList(false);

            //Calculate the closing balance
            accountObject.CalculateClosingBalance((List<Transaction>)this.transactionBindingSource.DataSource);

            //Keep a reference to the list of payees so we can add new ones
            _payeesList = payeesList;

            // With a single transaction, its row is selected. With more, the grid's highlight is
            // cleared and the position moves to the last row. For example, with 5 transactions the
            // position becomes 4, and PositionChanged then selects row 4 and sets the menu checks.
            if (this.transactionBindingSource.Count > 0)
            {
                try
                {
                    if (this.transactionBindingSource.Count == 1)
                        this.gridTransactions.Select(0);
                    else
                        this.gridTransactions.UnSelect(this.gridTransactions.CurrentRowIndex);
                }
                catch (IndexOutOfRangeException)
                {
                    // Mono's DataGrid takes its rows only when it is shown, so none can be
                    // selected yet.
                }
                if (this.transactionBindingSource.Count > 1)
                    this.transactionBindingSource.Position = this.transactionBindingSource.Count - 1;
            }

            // Returns the cursor to normal once the form is built, in case a wait cursor was
            // showing.
            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Records the grid's current row, swaps in the freshly filtered list, and then puts the
        /// position back on that row index, clamped to the new count. For example, if row 7 was
        /// current and the list now has 7 items, the position becomes 6. If no row was current (-1)
        /// or dontSelect is true, the position is left wherever the swap put it. The row index is
        /// restored, not the same transaction.
        /// </summary>
        private void RefilterList(bool dontSelect)
        {
            int currentRow = this.gridTransactions.CurrentRowIndex;

            UiUtils.SwapGridList(this.gridTransactions, this.transactionBindingSource, Transaction.FilterListForBinding(((Account)this.accountBindingSource.Current).Transactions, this.mnuShowVoidTransactions.Checked));

            if (!dontSelect && this.transactionBindingSource.Count > 0 && currentRow > -1)
            {
                if (currentRow > (this.transactionBindingSource.Count - 1))
                    this.transactionBindingSource.Position = this.transactionBindingSource.Count - 1;  //If in the ctx event the last transaction is marked as reconciled the current row will be invalid
                else
                    this.transactionBindingSource.Position = currentRow;
            }
        }

        /// <summary>
        /// Sets both show-void checks from the same setting, so they start out equal. It then
        /// applies any stored width for each grid column by its index. A stored width of 0 or less
        /// leaves the designer width (54, 82, 22 or 65) in place.
        /// </summary>
        private void RestoreSettings()
        {
            this.mnuShowVoidTransactions.Checked = Settings.ShowVoidTransactions;
            this.ctxShowVoidTransactions.Checked = Settings.ShowVoidTransactions;

            //Restore the column widths
            Settings.TransactionFormColumnWidth colWidth;
            foreach (DataGridTextBoxColumn tbCol in this.dataGridTableStyleTransaction.GridColumnStyles)
            {
                int colIndex = this.dataGridTableStyleTransaction.GridColumnStyles.IndexOf(tbCol);
                colWidth = new Settings.TransactionFormColumnWidth();
                if (colWidth[colIndex] > 0)
                    tbCol.Width = colWidth[colIndex];
            }
        }

        /// <summary>
        /// Fetches the account's transactions by Id and Name and stores them on the account. The
        /// constructor loads only while Transactions is null, so a later opening of the same
        /// account object reuses this list.
        /// </summary>
        private void LoadTransactions(Account accountObject)
        {
            Transactions t = new Transactions();
            accountObject.Transactions = t.GetList(accountObject.Id, accountObject.Name);
        }
        #endregion

        #region UI event handlers
        private void mnuClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Reposition the main panel if the sip is opened or closed
        /// </summary>
        private void sip_EnabledChanged(object sender, EventArgs e)
        {
            CheckSipEnabled();
        }

        /// <summary>
        /// When the soft input panel is up, the main panel docks to the top with the visible
        /// desktop's height, so the grid and the closing balance sit above the panel. Otherwise the
        /// main panel fills the form again. It runs on Activated, Resize and the panel's
        /// EnabledChanged.
        /// </summary>
        private void CheckSipEnabled()
        {
            if (sip.Enabled)
            {
                this.pnlMain.Dock = DockStyle.Top;
                this.pnlMain.Height = sip.VisibleDesktop.Height;
            }
            else
            {
                this.pnlMain.Dock = DockStyle.Fill;
                this.pnlMain.Height = this.Height;
            }
        }

        private void TransactionsForm_Activated(object sender, EventArgs e)
        {
            CheckSipEnabled();
            // Mono's grid takes its list only when shown, and then starts on the first row; it is
            // moved to the transaction the list is on, as the constructor meant.
            if (this.transactionBindingSource.Position > -1)
                this.gridTransactions.CurrentRowIndex = this.transactionBindingSource.Position;
        }

        private void TransactionsForm_Resize(object sender, EventArgs e)
        {
            CheckSipEnabled();
        }

        /// <summary>
        /// Displays the current reconciled status to the menu
        /// </summary>
        private void transactionBindingSource_PositionChanged(object sender, EventArgs e)
        {
            // On an empty list Current is null, so the menu checks are left as they are. Mono
            // also raises this event with no position while it swaps in a new list.
            if (this.transactionBindingSource.Position > -1)
            {
                try
                {
                    this.gridTransactions.Select(this.transactionBindingSource.Position);
                }
                catch (IndexOutOfRangeException)
                {
                    // As above: the grid has no rows to select before the form is shown, nor
                    // while its list is swapped.
                }
                // Current is non-null here because the position is at least 0. Both menus get the
                // same reconciled and void checks, so the main menu and the context menu always
                // agree.
                this.mnuMarkAsReconciled.Checked = ((Transaction)transactionBindingSource.Current).IsReconciled;
                this.ctxMarkAsReconciled.Checked = this.mnuMarkAsReconciled.Checked;
                this.mnuMarkAsVoid.Checked = ((Transaction)transactionBindingSource.Current).IsVoid;
                this.ctxMarkAsVoid.Checked = this.mnuMarkAsVoid.Checked;
            }
        }

        /// <summary>
        /// Tapping any cell of the read-only grid turns into a whole-row selection at the binding
        /// position. Nothing happens on an empty list.
        /// </summary>
        private void gridTransactions_CurrentCellChanged(object sender, EventArgs e)
        {
            if (this.transactionBindingSource.Count > 0)
                this.gridTransactions.Select(this.transactionBindingSource.Position);
        }

        /// <summary>
        /// Stores each column's width under its index, the same indexing that RestoreSettings
        /// reads. A width changed by the user is therefore back on the next opening.
        /// </summary>
        private void TransactionsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //Save the column widths
            Settings.TransactionFormColumnWidth colWidth;
            foreach (DataGridTextBoxColumn tbCol in this.dataGridTableStyleTransaction.GridColumnStyles)
            {
                colWidth = new Settings.TransactionFormColumnWidth();
                colWidth[this.dataGridTableStyleTransaction.GridColumnStyles.IndexOf(tbCol)] = tbCol.Width;
            }
        }

        private void mnuEditTransaction_Click(object sender, EventArgs e)
        {
            EditTransaction();
        }

        private void mnuNewTransaction_Click(object sender, EventArgs e)
        {
            NewTransaction();
        }
        #endregion

        /// <summary>
        /// Validates the selection, asks for confirmation when editing will clear a reconciled or
        /// void mark, and shows the edit dialog. On OK it recomputes the balance and re-sorts as
        /// the changed fields require. Any "No" answer returns before the dialog is created.
        /// </summary>
        private void EditTransaction()
        {
            TransactionForm editForm = null;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Lets the wait cursor paint before the blocking work and message boxes that
                // follow.
                Application.DoEvents();

                if (this.transactionBindingSource.Current == null)
                {
                    MessageBox.Show("Please select a transaction.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }

                if (((Transaction)transactionBindingSource.Current).IsReconciled)
                {
                    if (MessageBox.Show("Editing a reconciled transaction causes it to become unreconciled. Would you like to continue?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    {
                        return;
                    }
                }

                // Recorded before the dialog, because the dialog's edit clears the void mark and
                // the balance decision on OK needs the earlier state.
                bool wasVoid = ((Transaction)transactionBindingSource.Current).IsVoid;
                if (wasVoid)
                {
                    if (MessageBox.Show("Editing a void transaction causes it to no longer be void. Would you like to continue?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    {
                        return;
                    }
                }

                editForm = new TransactionForm(_payeesList);

                //Make copy of transaction in case the changes are cancelled
                Transaction originalTransaction = editForm.Edit((Transaction)transactionBindingSource.Current, ((Account)accountBindingSource.Current).Name);

                //Restore the original
                transactionBindingSource[transactionBindingSource.Position] = originalTransaction;
                ((Account)accountBindingSource.DataSource).Transactions[((Account)accountBindingSource.DataSource).Transactions.IndexOf((Transaction)transactionBindingSource.Current)] = (Transaction)transactionBindingSource[transactionBindingSource.Position];

                // On Cancel, nothing besides the write-back above happens. Neither the balance nor
                // the order is touched.
                if (editForm.DialogResult == DialogResult.OK)
                {
                    // The closing balance is recalculated only when the amount changed or the
                    // edit cleared a void mark.
                    if (((Transaction)transactionBindingSource.Current).AmountIsDirty || wasVoid)
                        RecalculateClosingBalance((Account)accountBindingSource.Current);

                    // The list is ordered by TransactionComparer, so a new date can move the row.
                    // The position is then found again by object with IndexOf, rather than by the
                    // old row index, which ResortList's refilter would restore.
                    if (((Transaction)transactionBindingSource.Current).DateAddedIsDirty)
                    {
                        //Update the list - possibly out-of-order now
                        ResortList();

                        //Unselect
                        this.gridTransactions.UnSelect(this.gridTransactions.CurrentRowIndex);

                        //Reposition after resorting the list
                        transactionBindingSource.Position = transactionBindingSource.IndexOf(originalTransaction);
                    }
                }
            }
            finally
            {
                // editForm is still null when an early return happens before the dialog is
                // created. That is why disposal is guarded.
                if (editForm != null)
                    editForm.Dispose();

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Skipped while the flag is set, so the other mark's check can be cleared without starting
        /// a second toggle.
        /// </summary>
        private void mnuMarkAsReconciled_Click(object sender, EventArgs e)
        {
            if (!_dontUpdateMarkedAs)
                ToggleReconciled();
        }

        /// <summary>
        /// TransactionForm.Add returns null when the user cancels, and then nothing changes.
        /// Otherwise the transaction is appended to the account's list, the list is re-sorted and
        /// refiltered, the balance is recomputed, and the new item is selected.
        /// </summary>
        private void NewTransaction()
        {
            TransactionForm newForm = null;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();

                newForm = new TransactionForm(_payeesList);

                Account account = (Account)accountBindingSource.Current;

                Transaction newTransaction = newForm.Add(account.Id, account.Name);
                if (newTransaction != null)
                {
                    // The bound list may be the account's own list and grow from empty here;
                    // ResortList gives the grid its list back (see RefilterList).
                    this.gridTransactions.DataSource = null;
                    // The transaction goes into the account's master list. The bound list is then
                    // rebuilt from it by ResortList.
                    account.Transactions.Add(newTransaction);
                    transactionBindingSource.ResetBindings(false);

                    //Update the list
                    ResortList();

                    //Calculate the new closing balance
                    RecalculateClosingBalance(account);

                    //The binding source already points to the new transaction
                    if (transactionBindingSource.Count == 1)
                        this.gridTransactions.Select(0);
                    else
                    {
                        // Sorting again and then looking the object up puts the position on the
                        // new item wherever it sorted. For example, if it lands third of six, the
                        // position becomes 2.
                        ResortList();

                        //Reposition after resorting the list
                        transactionBindingSource.Position = transactionBindingSource.IndexOf(newTransaction);
                    }
                }
            }
            finally
            {
                if (newForm != null)
                    newForm.Dispose();

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The balance is computed over the bound, filtered list. ResetBindings refreshes the
        /// balance labels bound to the account (Mono ignores ResetCurrentItem for an Account).
        /// </summary>
        private void RecalculateClosingBalance(Account accountObject)
        {
            // The input is the bound list, so it depends on whether void transactions are
            // currently shown. ResetBindings makes the labels re-read OpeningBalance and
            // ClosingBalance.
            accountObject.CalculateClosingBalance((List<Transaction>)this.transactionBindingSource.DataSource);
            this.accountBindingSource.ResetBindings(false);
        }

        /// <summary>
        /// Acts on the instance in the account's master list at the index of the current bound
        /// item, so the change lands in the list that filtering and sorting start from.
        /// </summary>
        private void ToggleReconciled()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();

                Transaction transaction = this.transactionBindingSource.Current == null ? null : ((Account)accountBindingSource.Current).Transactions[((Account)accountBindingSource.Current).Transactions.IndexOf((Transaction)transactionBindingSource.Current)];
                if (transaction == null)
                {
                    MessageBox.Show("Please select a transaction.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }

                //Transaction can now be reconciled and void
                this._dontUpdateMarkedAs = true;
                this.mnuMarkAsVoid.Checked = false;
                this.ctxMarkAsVoid.Checked = false;
                this._dontUpdateMarkedAs = false;

                // The new reconciled state is saved to the database before the menu checks are
                // updated. Reconciling a void transaction clears its void mark.
                bool wasVoid = transaction.IsVoid;
                transaction.IsReconciled = !transaction.IsReconciled;

                Transactions t = new Transactions();

                // The new marks are written to the database by the data layer before the menu
                // checks are updated.
                t.UpdateMarkedAs(transaction);

                this.mnuMarkAsReconciled.Checked = transaction.IsReconciled;
                this.ctxMarkAsReconciled.Checked = this.mnuMarkAsReconciled.Checked;

                // Writing the item back to its position makes the grid redraw the row's marker
                // column; Mono's grid needs to be told to repaint as well.
                transactionBindingSource[transactionBindingSource.Position] = transaction;
                // Writing the item back to its position and then invalidating makes the grid
                // redraw its marker column.
                this.gridTransactions.Invalidate();

                //The closing balance is affected when a void mark was cleared
                if (wasVoid)
                    RecalculateClosingBalance((Account)accountBindingSource.Current);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void ctxEditTransaction_Click(object sender, EventArgs e)
        {
            EditTransaction();
        }

        private void ctxNewTransaction_Click(object sender, EventArgs e)
        {
            NewTransaction();
        }

        private void ctxMarkAsReconciled_Click(object sender, EventArgs e)
        {
            ToggleReconciled();
        }

        /// <summary>
        /// Moves the current row to the row under the stylus before the menu opens, so every
        /// context item acts on the tapped row.
        /// </summary>
        private void ctxMenu_Popup(object sender, EventArgs e)
        {
            UiUtils.SelectGridRowUnderStylus(gridTransactions);
        }

        /// <summary>
        /// The account's list is sorted in place with TransactionComparer first, so that the bound
        /// list rebuilt from it comes in the new order.
        /// </summary>
        private void ResortList()
        {
            TransactionComparer comparer = new TransactionComparer();

            ((Account)this.accountBindingSource.DataSource).Transactions.Sort(comparer.Compare);

            // This refilter keeps the grid's old row index, not the same transaction. Callers that
            // care which item stays current set Position themselves afterwards.
            RefilterList(false);
        }

        private void mnuMarkAsVoid_Click(object sender, EventArgs e)
        {
            if (!_dontUpdateMarkedAs)
                ToggleVoid();
        }

        /// <summary>
        /// Flips the void mark of the master-list instance, clears the reconciled checks under the
        /// guard flag, saves the change, and refreshes the row. It always recomputes the balance,
        /// because the void state changed.
        /// </summary>
        private void ToggleVoid()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();

                Transaction transaction = this.transactionBindingSource.Current == null ? null : ((Account)accountBindingSource.Current).Transactions[((Account)accountBindingSource.Current).Transactions.IndexOf((Transaction)transactionBindingSource.Current)];
                if (transaction == null)
                {
                    MessageBox.Show("Please select a transaction.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }

                //Transaction can now be reconciled and void
                this._dontUpdateMarkedAs = true;
                this.mnuMarkAsReconciled.Checked = false;
                this.ctxMarkAsReconciled.Checked = false;
                this._dontUpdateMarkedAs = false;

                transaction.IsVoid = !transaction.IsVoid;

                Transactions t = new Transactions();

                t.UpdateMarkedAs(transaction);

                this.mnuMarkAsVoid.Checked = transaction.IsVoid;
                this.ctxMarkAsVoid.Checked = this.mnuMarkAsVoid.Checked;

                transactionBindingSource[transactionBindingSource.Position] = transaction;
                this.gridTransactions.Invalidate();

                //The closing balance is affected
                RecalculateClosingBalance((Account)accountBindingSource.Current);

                // With void transactions hidden, the newly voided item drops out of the bound
                // list. Passing true stops the old row index from being forced back onto a
                // different transaction.
                RefilterList(true);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void ctxMarkAsVoid_Click(object sender, EventArgs e)
        {
            ToggleVoid();
        }

        private void ctxShowVoidTransactions_Click(object sender, EventArgs e)
        {
            ClickShowVoidTransactions();
        }

        /// <summary>
        /// Each check is flipped on its own. They stay equal only because RestoreSettings set them
        /// to the same value. The main menu's check is what is saved and what RefilterList filters
        /// by.
        /// </summary>
        private void ClickShowVoidTransactions()
        {
            this.mnuShowVoidTransactions.Checked = !this.mnuShowVoidTransactions.Checked;
            this.ctxShowVoidTransactions.Checked = !this.ctxShowVoidTransactions.Checked;

            Settings.ShowVoidTransactions = this.mnuShowVoidTransactions.Checked;

            // Rebuilds the bound list with the new flag. The current row index is kept, clamped to
            // the new count.
            RefilterList(false);
        }

        private void mnuShowVoidTransactions_Click(object sender, EventArgs e)
        {
            ClickShowVoidTransactions();
        }
    }
}
