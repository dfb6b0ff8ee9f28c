namespace MobileWallet.Gui
{
    partial class AccountForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            sip.EnabledChanged -= new System.EventHandler(sip_EnabledChanged);
            if (disposing && components != null)
            {
                components.Dispose();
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
            this.lblName = new System.Windows.Forms.Label();
            this.accountBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblAccountNumber = new System.Windows.Forms.Label();
            this.txtAccountNumber = new System.Windows.Forms.TextBox();
            this.lblOpeningBalance = new System.Windows.Forms.Label();
            this.txtOpeningBalance = new System.Windows.Forms.TextBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.chkIsClosed = new System.Windows.Forms.CheckBox();
            this.lblAmountDescription = new System.Windows.Forms.Label();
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
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(3, 4);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(51, 20);
            this.lblName.Text = "Name:";
            // 
            // accountBindingSource
            // 
            this.accountBindingSource.DataSource = typeof(MobileWallet.Business.Account);
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.accountBindingSource, "Name", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtName.Location = new System.Drawing.Point(60, 3);
            this.txtName.MaxLength = 50;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(177, 21);
            this.txtName.TabIndex = 1;
            // 
            // lblAccountNumber
            // 
            this.lblAccountNumber.Location = new System.Drawing.Point(3, 31);
            this.lblAccountNumber.Name = "lblAccountNumber";
            this.lblAccountNumber.Size = new System.Drawing.Size(70, 20);
            this.lblAccountNumber.Text = "Account #:";
            // 
            // txtAccountNumber
            // 
            this.txtAccountNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAccountNumber.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.accountBindingSource, "AccountNumber", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtAccountNumber.Location = new System.Drawing.Point(79, 30);
            this.txtAccountNumber.MaxLength = 50;
            this.txtAccountNumber.Name = "txtAccountNumber";
            this.txtAccountNumber.Size = new System.Drawing.Size(158, 21);
            this.txtAccountNumber.TabIndex = 3;
            // 
            // lblOpeningBalance
            // 
            this.lblOpeningBalance.Location = new System.Drawing.Point(3, 58);
            this.lblOpeningBalance.Name = "lblOpeningBalance";
            this.lblOpeningBalance.Size = new System.Drawing.Size(108, 20);
            this.lblOpeningBalance.Text = "Opening Balance:";
            // 
            // txtOpeningBalance
            // 
            this.txtOpeningBalance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOpeningBalance.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.accountBindingSource, "OpeningBalance", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "C2"));
            this.txtOpeningBalance.DataBindings[0].Parse += new System.Windows.Forms.ConvertEventHandler(UiUtils.ParseAmount);
            this.txtOpeningBalance.Location = new System.Drawing.Point(117, 57);
            this.txtOpeningBalance.MaxLength = 50;
            this.txtOpeningBalance.Name = "txtOpeningBalance";
            this.txtOpeningBalance.Size = new System.Drawing.Size(120, 21);
            this.txtOpeningBalance.TabIndex = 6;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.chkIsClosed);
            this.pnlMain.Controls.Add(this.lblAmountDescription);
            this.pnlMain.Controls.Add(this.txtName);
            this.pnlMain.Controls.Add(this.lblOpeningBalance);
            this.pnlMain.Controls.Add(this.txtOpeningBalance);
            this.pnlMain.Controls.Add(this.lblName);
            this.pnlMain.Controls.Add(this.txtAccountNumber);
            this.pnlMain.Controls.Add(this.lblAccountNumber);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(240, 268);
            // 
            // chkIsClosed
            // 
            this.chkIsClosed.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.accountBindingSource, "IsClosed", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.chkIsClosed.Location = new System.Drawing.Point(3, 149);
            this.chkIsClosed.Name = "chkIsClosed";
            this.chkIsClosed.Size = new System.Drawing.Size(152, 20);
            this.chkIsClosed.TabIndex = 9;
            this.chkIsClosed.Text = "This account is closed";
            // 
            // lblAmountDescription
            // 
            this.lblAmountDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAmountDescription.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Italic);
            this.lblAmountDescription.Location = new System.Drawing.Point(12, 81);
            this.lblAmountDescription.Name = "lblAmountDescription";
            this.lblAmountDescription.Size = new System.Drawing.Size(225, 147);
            this.lblAmountDescription.Text = "* Note: If you owe money on this account (e.g. it is a credit card account, or yo" +
                "u are in overdraft), enter a negative number above.";
            // 
            // sip
            // 
            this.sip.EnabledChanged += new System.EventHandler(this.sip_EnabledChanged);
            // 
            // AccountForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.pnlMain);
            this.Menu = this.mnu;
            this.MinimizeBox = false;
            this.Name = "AccountForm";
            this.Text = "Beldatra\'s Mobile Wallet";
            this.Activated += new System.EventHandler(this.AccountForm_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AccountForm_Closing);
            this.Resize += new System.EventHandler(this.AccountForm_Resize);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.MainMenu mnu;
        private System.Windows.Forms.MenuItem mnuOk;
        private System.Windows.Forms.MenuItem mnuCancel;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.BindingSource accountBindingSource;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblAccountNumber;
        private System.Windows.Forms.TextBox txtAccountNumber;
        private System.Windows.Forms.Label lblOpeningBalance;
        private System.Windows.Forms.TextBox txtOpeningBalance;
        private System.Windows.Forms.Panel pnlMain;
        private Microsoft.WindowsCE.Forms.InputPanel sip;
        private System.Windows.Forms.Label lblAmountDescription;
        private System.Windows.Forms.CheckBox chkIsClosed;
    }
}
