/*
 * Dialog that edits one Transaction through a BindingSource: Add or Edit points the binding at a
 * transaction and shows the form modally, and the bound controls write typed values straight into
 * that object. The Closing handler runs only when OK was chosen. It validates, asks whether to
 * accept a payee not in the list, saves through Data.Transactions (Update or Add, chosen by Id),
 * and then appends any new payee to the list passed to the constructor. Typing in the payee box
 * looks up that list to set PayeeId. The panel is resized whenever the input panel (SIP) changes,
 * the form activates or it resizes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MobileWallet.Business;

namespace MobileWallet.Gui
{
    /// <summary>
    /// Form to create or edit a transaction.
    /// </summary>
    public class TransactionForm : Form
    {
        /// <summary>
        /// Dynamic list of payees for auto-complete
        /// </summary>
        List<Payee> _payeesList;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mnu;
        private System.Windows.Forms.MenuItem mnuOk;
        private System.Windows.Forms.MenuItem mnuCancel;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Label lblDateAdded;
        private System.Windows.Forms.DateTimePicker dtpDateAdded;
        private System.Windows.Forms.Label lblAccount;
        private System.Windows.Forms.TextBox txtAccount;
        private System.Windows.Forms.Label lblPayeeName;
        private System.Windows.Forms.TextBox txtPayee;
        private System.Windows.Forms.Label lblAmount;
        private System.Windows.Forms.TextBox txtAmount;
        private System.Windows.Forms.Label lblAmountDescription;
        private System.Windows.Forms.BindingSource transactionBindingSource;
        private Microsoft.WindowsCE.Forms.InputPanel sip;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Detaching the handler attached in InitializeComponent means the input panel no
            // longer calls CheckSipEnabled on this form; this runs whether disposing is true or
            // false.
            sip.EnabledChanged -= new EventHandler(sip_EnabledChanged);

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mnu = new System.Windows.Forms.MainMenu();
            this.mnuOk = new System.Windows.Forms.MenuItem();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblAmountDescription = new System.Windows.Forms.Label();
            this.transactionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.txtAmount = new System.Windows.Forms.TextBox();
            this.lblAmount = new System.Windows.Forms.Label();
            this.txtPayee = new System.Windows.Forms.TextBox();
            this.lblPayeeName = new System.Windows.Forms.Label();
            this.txtAccount = new System.Windows.Forms.TextBox();
            this.lblAccount = new System.Windows.Forms.Label();
            this.lblDateAdded = new System.Windows.Forms.Label();
            this.dtpDateAdded = new System.Windows.Forms.DateTimePicker();
            this.sip = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnu
            // 
            this.mnu.MenuItems.Add(this.mnuOk);
            this.mnu.MenuItems.Add(this.mnuCancel);
            // 
            // mnuOk
            // 
            this.mnuOk.Text = "OK";
            this.mnuOk.Click += new System.EventHandler(this.mnuOk_Click);
            // 
            // mnuCancel
            // 
            this.mnuCancel.Text = "Cancel";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.lblAmountDescription);
            this.pnlMain.Controls.Add(this.txtAmount);
            this.pnlMain.Controls.Add(this.lblAmount);
            this.pnlMain.Controls.Add(this.txtPayee);
            this.pnlMain.Controls.Add(this.lblPayeeName);
            this.pnlMain.Controls.Add(this.txtAccount);
            this.pnlMain.Controls.Add(this.lblAccount);
            this.pnlMain.Controls.Add(this.lblDateAdded);
            this.pnlMain.Controls.Add(this.dtpDateAdded);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(240, 268);
            // 
            // lblAmountDescription
            // 
            this.lblAmountDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAmountDescription.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Italic);
            this.lblAmountDescription.Location = new System.Drawing.Point(12, 109);
            this.lblAmountDescription.Name = "lblAmountDescription";
            this.lblAmountDescription.Size = new System.Drawing.Size(225, 147);
            this.lblAmountDescription.Text = "* Note: If you are receiving money (credit), enter a positive number above. If you " +
                "are spending money (debit), enter a negative number above.";
            // 
            // transactionBindingSource
            // 
            this.transactionBindingSource.DataSource = typeof(MobileWallet.Business.Transaction);
            // 
            // txtAmount
            // 
            this.txtAmount.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.transactionBindingSource, "Amount", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "C2"));
            this.txtAmount.DataBindings[0].Parse += new System.Windows.Forms.ConvertEventHandler(UiUtils.ParseAmount);
            this.txtAmount.Location = new System.Drawing.Point(68, 85);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(169, 21);
            this.txtAmount.TabIndex = 7;
            // 
            // lblAmount
            // 
            this.lblAmount.Location = new System.Drawing.Point(3, 86);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(59, 20);
            this.lblAmount.Text = "Amount:";
            // 
            // txtPayee
            // 
            this.txtPayee.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPayee.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.transactionBindingSource, "PayeeName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtPayee.Location = new System.Drawing.Point(62, 58);
            this.txtPayee.Name = "txtPayee";
            this.txtPayee.Size = new System.Drawing.Size(175, 21);
            this.txtPayee.TabIndex = 5;
            this.txtPayee.TextChanged += new System.EventHandler(this.txtPayee_TextChanged);
            // 
            // lblPayeeName
            // 
            this.lblPayeeName.Location = new System.Drawing.Point(3, 59);
            this.lblPayeeName.Name = "lblPayeeName";
            this.lblPayeeName.Size = new System.Drawing.Size(53, 20);
            this.lblPayeeName.Text = "Payee:";
            // 
            // txtAccount
            // 
            this.txtAccount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAccount.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAccount.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.transactionBindingSource, "AccountName", true));
            this.txtAccount.Location = new System.Drawing.Point(71, 31);
            this.txtAccount.Name = "txtAccount";
            this.txtAccount.Size = new System.Drawing.Size(166, 21);
            this.txtAccount.TabIndex = 3;
            this.txtAccount.Text = "txtAccount";
            this.txtAccount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAccount_KeyPress);
            // 
            // lblAccount
            // 
            this.lblAccount.Location = new System.Drawing.Point(3, 32);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new System.Drawing.Size(62, 20);
            this.lblAccount.Text = "Account:";
            // 
            // lblDateAdded
            // 
            this.lblDateAdded.Location = new System.Drawing.Point(3, 5);
            this.lblDateAdded.Name = "lblDateAdded";
            this.lblDateAdded.Size = new System.Drawing.Size(42, 20);
            this.lblDateAdded.Text = "Date:";
            // 
            // dtpDateAdded
            // 
            this.dtpDateAdded.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpDateAdded.CustomFormat = "yyyy/MM/dd";
            this.dtpDateAdded.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.transactionBindingSource, "DateAdded", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.dtpDateAdded.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDateAdded.Location = new System.Drawing.Point(51, 3);
            this.dtpDateAdded.Name = "dtpDateAdded";
            this.dtpDateAdded.Size = new System.Drawing.Size(82, 22);
            this.dtpDateAdded.TabIndex = 0;
            this.dtpDateAdded.Value = new System.DateTime(2009, 1, 21, 0, 0, 0, 0);
            // 
            // sip
            // 
            this.sip.EnabledChanged += new System.EventHandler(this.sip_EnabledChanged);
            // 
            // TransactionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.pnlMain);
            this.Menu = this.mnu;
            this.Name = "TransactionForm";
            this.Text = "Beldatra\'s Mobile Wallet";
            this.Activated += new System.EventHandler(this.TransactionForm_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TransactionForm_Closing);
            this.Resize += new System.EventHandler(this.TransactionForm_Resize);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Initialization.
        /// </summary>
        /// <param name="payeesList">List of payees for forms auto-complete</param>
        public TransactionForm(List<Payee> payeesList)
        {
            InitializeComponent();

            // The caller's list reference is kept, not copied, so payees added in AddPayeeToList
            // also appear in the caller's list for later forms.
            _payeesList = payeesList;
        }

        /// <summary>
        /// Add a new transaction to the database.
        /// </summary>
        /// <param name="accountId">Account id to add transaction to</param>
        /// <returns>Transaction with id populated</returns>
        public Transaction Add(int accountId, string accountName)
        {
            Transaction transactionItem = new Transaction(accountId, accountName);

            // Binding to the new object means every edit in the dialog lands on transactionItem,
            // which the Closing handler saves before the dialog returns OK.
            this.transactionBindingSource.DataSource = transactionItem;

            Cursor.Current = Cursors.Default;

            if (this.ShowDialog() == DialogResult.OK)
            {
                return transactionItem;
            }
            else
            {
                // Cancel yields null, so callers must check before using the result.
                return null;
            }
        }

        /// <summary>
        /// Edit an existing transaction.
        /// </summary>
        /// <param name="transactionItem">Transaction to edit</param>
        /// <returns>Edited transaction, or a copy of the original one if cancelled</returns>
        public Transaction Edit(Transaction transactionItem, string accountName)
        {
            transactionItem.AccountName = accountName;

            // Without this, the AccountName assignment above would count as a user change.
            transactionItem.IsDirty = false; // tell DataBinding that AccountName is not changed.

            transactionBindingSource.DataSource = transactionItem;

            // The clone is taken before the dialog opens because bound controls update
            // transactionItem on every keystroke (OnPropertyChanged). Cancelling still leaves
            // those edits in the argument, so callers must use the returned object rather than the
            // one they passed in.
            Transaction originalTransaction = (Transaction)transactionItem.Clone();

            Cursor.Current = Cursors.Default;

            this.ShowDialog();

            // Reading the DialogResult property is equivalent to using ShowDialog's return value,
            // which is discarded here.
            if (this.DialogResult == DialogResult.OK)
            {
                return transactionItem;
            }
            else // Cancel
            {
                return originalTransaction;
            }
        }

        /// <summary>
        /// Adjust SIP and menu if SIP is being touched.
        /// </summary>
        private void sip_EnabledChanged(object sender, EventArgs e)
        {
            CheckSipEnabled();
        }

        /// <summary>
        /// Adjust the panel to the space left by the SIP.
        /// </summary>
        private void CheckSipEnabled()
        {
            if (sip.Enabled)
            {
                pnlMain.Dock = DockStyle.Top;
                // With the SIP up, the panel is docked to the top and shrunk to the visible
                // desktop height, so the fields above the keyboard stay reachable; the form's
                // AutoScroll handles any overflow.
                this.pnlMain.Height = this.sip.VisibleDesktop.Height;
            }
            else
            {
                pnlMain.Dock = DockStyle.Fill;
                // With the SIP hidden, the panel fills the form again.
                this.pnlMain.Height = this.Height;
            }
        }

        #region Form Event Handlers

        /// <summary>
        /// Form is active, adjust the layout to the SIP.
        /// </summary>
        private void TransactionForm_Activated(object sender, EventArgs e)
        {
            CheckSipEnabled();
        }

        private void TransactionForm_Resize(object sender, EventArgs e)
        {
            // Resizing can change the space the SIP leaves, so the layout is recomputed.
            CheckSipEnabled();
        }

        #endregion
        
        #region Control Event Handlers

        private void txtAccount_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallowing every key press makes the account box read-only from the keyboard; its
            // text comes only from the AccountName binding.
            e.Handled = true;
        }

        private void mnuOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form starts closing it, which raises
            // TransactionForm_Closing; that handler may cancel the close.
            this.DialogResult = DialogResult.OK;
        }

        private void mnuCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The steps run in a fixed order: validate, confirm an unknown payee, save, then add the
        /// payee to the list. Setting e.Cancel at any step keeps the dialog open with the user's
        /// input intact. When Cancel was chosen, nothing is checked or saved.
        /// </summary>
        private void TransactionForm_Closing(object sender, CancelEventArgs e)
        {
            string validationMessage;

            bool addPayeeToList = false;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Pumping messages lets the wait cursor appear before the slower work starts.
                Application.DoEvents();

                if (this.DialogResult == DialogResult.OK)
                {
                    validationMessage = ((Transaction)transactionBindingSource.Current).Validate();
                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(validationMessage, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        e.Cancel = true;
                        return;
                    }

                    // A PayeeId of 0 means txtPayee_TextChanged found no matching name. Answering
                    // No keeps the form open so the payee can be corrected.
                    if (((Transaction)transactionBindingSource.Current).PayeeId == 0)
                    {
                        if (MessageBox.Show("Payee " + txtPayee.Text.Trim() + " not found. Would you like to add it?", 
                            this.Text, 
                            MessageBoxButtons.YesNo, 
                            MessageBoxIcon.Exclamation, 
                            MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            Cursor.Current = Cursors.Default;
                            e.Cancel = true;
                            return;
                        }

                        addPayeeToList = true;

                        Application.DoEvents();
                    }

                    // A nonzero Id means the transaction came from Edit. Add starts with an Id of
                    // 0.
                    if (((Transaction)transactionBindingSource.Current).Id != 0) // currently in edit mode
                    {
                        UpdateTransaction();
                    }
                    else // is new
                    {
                        InsertTransaction();
                    }

                    if (addPayeeToList)
                    {
                        // PayeeId is read after the save, so the list receives whatever id the
                        // save left on the transaction.
                        AddPayeeToList(((Transaction)transactionBindingSource.Current).PayeeId, ((Transaction)transactionBindingSource.Current).PayeeName);
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text is shown, and the close is cancelled so nothing typed is
                // lost.
                MessageBox.Show(ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);

                e.Cancel = true;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void AddPayeeToList(int payeeId, string payeeName)
        {
            // Trimming matters because txtPayee_TextChanged compares trimmed input against stored
            // names and appends a trailing space to matched ones.
            Payee p = new Payee(payeeId, payeeName.Trim());
            _payeesList.Add(p);
        }

        private void UpdateTransaction()
        {
            // A new data-access object is created for each save; no instance is kept on the form.
            Data.Transactions transactions = new MobileWallet.Data.Transactions();

            transactions.Update((Transaction)transactionBindingSource.Current);
        }

        private void InsertTransaction()
        {
            Data.Transactions transactions = new MobileWallet.Data.Transactions();

            transactions.Add((Transaction)transactionBindingSource.Current);
        }

        #endregion

        private void txtPayee_TextChanged(object sender, EventArgs e)
        {
            // The match is exact and case-insensitive on the trimmed text. For example, "acme "
            // matches a payee named "Acme", and "acm" matches nothing and resets PayeeId to 0.
            Payee p = _payeesList.Find(delegate(Payee payee) { return payee.Name.ToUpper() == txtPayee.Text.ToUpper().Trim(); });
            if (p != null)
            {
                txtPayee.Text = p.Name + " ";
                // The caret is moved to the end because replacing Text would otherwise reset it,
                // and the next keystroke would land before the name.
                txtPayee.SelectionStart = txtPayee.Text.Length;
                ((Transaction)transactionBindingSource.DataSource).PayeeId = p.Id;
            }
            else
            {
                ((Transaction)transactionBindingSource.DataSource).PayeeId = 0;
            }
        }
    }
}
