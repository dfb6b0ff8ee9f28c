/*
 * Presents a modal dialog for creating or editing one Account, bound to the form's fields through
 * accountBindingSource. Edit or Add sets the data source and shows the dialog. The OK and Cancel
 * menu items set DialogResult, which closes it. On an OK close, the Closing handler validates
 * against the list given to the constructor, then saves through Accounts, inserting when Id is 0
 * and updating otherwise. If validation fails, the close is cancelled. The main panel is resized
 * whenever the input panel changes state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MobileWallet.Business;
using MobileWallet.Data;

namespace MobileWallet.Gui
{
    public partial class AccountForm : Form
    {
        /// <summary>
        /// Supplied by the caller and only passed to Validate. The form never changes it.
        /// </summary>
        private List<Account> _accountsList;

        public AccountForm(List<Account> accountsList)
        {
            this.InitializeComponent();
            _accountsList = accountsList;
        }

        private void mnuOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, which raises Closing, where the save
            // happens.
            this.DialogResult = DialogResult.OK;
        }

        private void mnuCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Edits the Account specified, returning a cloned (unedited) copy if cancelled.
        /// </summary>
        public Account Edit(Account accountItem)
        {
            this.accountBindingSource.DataSource = accountItem;
            // The clone is taken before the dialog is shown, so it holds the values from before
            // any edits. The bindings update accountItem as the user types, so the caller must use
            // the returned object.
            Account clonedCopy = (Account)accountItem.Clone();

            Cursor.Current = Cursors.Default;
            ShowDialog();

            if (this.DialogResult == DialogResult.OK)
            {
                // On OK this is the same instance, already saved by the Closing handler.
                return accountItem;
            }

            return clonedCopy;
        }

        /// <summary>
        /// Adds an Account, returning null if cancelled.
        /// </summary>
        public Account Add()
        {
            Account accountItem = new Account();
            // Closing inserts this object when its Id is 0 and updates it otherwise.
            this.accountBindingSource.DataSource = accountItem;

            Cursor.Current = Cursors.Default;
            ShowDialog();

            if (this.DialogResult == DialogResult.OK)
            {
                return accountItem;
            }
            else
            {
                // cancelled
                return null;
            }
        }

        #region Handle keyboard coming up
        private void sip_EnabledChanged(object sender, EventArgs e)
        {
            this.CheckSipEnabled();
        }

        private void CheckSipEnabled()
        {
            if (sip.Enabled)
            {
                // dock form to available desktop area (minus the input panel)
                this.pnlMain.Dock = DockStyle.Top;
                // VisibleDesktop excludes the area covered by the input panel, so the fields are
                // not hidden behind the keyboard. The form's AutoScroll lets the user reach
                // anything below.
                this.pnlMain.Height = this.sip.VisibleDesktop.Height;
            }
            else
            {
                // dock it to the entire form area because the input panel is hidden
                this.pnlMain.Dock = DockStyle.Fill;
                this.pnlMain.Height = this.Height;
            }
        }
        #endregion

        #region Determine if the record needs to be inserted or updated
        private void AccountForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // DoEvents lets the wait cursor appear before validation and the database write begin.
            Application.DoEvents();
            
            // A cancelled close skips both validation and saving.
            if (this.DialogResult == DialogResult.OK)
            {
                string validationResult = ((Account)this.accountBindingSource.Current).Validate(_accountsList);
                if (!string.IsNullOrEmpty(validationResult))
                {
                    Cursor.Current = Cursors.Default;

                    MessageBox.Show(validationResult, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                    // Cancelling keeps the dialog open with its bindings intact, so the user can
                    // correct the input and press OK again.
                    e.Cancel = true;
                    return;
                }

                // A nonzero Id means the account already exists in the database.
                if (((Account)this.accountBindingSource.Current).Id != 0)
                {
                    this.UpdateAccount();
                }
                else
                {
                    this.InsertAccount();
                }
            }
        }

        private void UpdateAccount()
        {
            Accounts accounts = new Accounts();
            
            // Saves whatever object is currently bound, which is the same instance Edit returns on
            // OK.
            accounts.Update((Account)this.accountBindingSource.Current);
        }

        private void InsertAccount()
        {
            Accounts accounts = new Accounts();
            
            accounts.Add((Account)this.accountBindingSource.Current);
        }
        #endregion

        private void AccountForm_Activated(object sender, System.EventArgs e)
        {
            // The layout is checked again when the form is activated or resized, so it matches the
            // keyboard's current state.
            this.CheckSipEnabled();
        }

        private void AccountForm_Resize(object sender, System.EventArgs e)
        {
            this.CheckSipEnabled();
        }
    }
}
