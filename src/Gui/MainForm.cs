/*
 * Shows the account list at startup and routes the user to the transaction, account and help
 * dialogs. On the first activation it makes sure the database file exists, copying Empty.gmw when
 * it doesn't, and offers any needed upgrade. It then loads accounts on the UI thread and queues
 * payees on a thread-pool thread that signals _waitForPayeeLoad when done. _fullAccountsList holds
 * every account, and the grid is bound to a filtered list that ReFilterList rebuilds whenever the
 * Show Closed Accounts choice, a name or a closed flag changes. Opening an account and closing the
 * form both block on the payee event first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using MobileWallet.Business;
using MobileWallet.Data;
using MobileWallet.Properties;

namespace MobileWallet.Gui
{
	public class MainForm : Form
	{
		private IContainer components;
		private MainMenu mnuMain;
		private Label lblSelectAccount;
		private BindingSource accountBindingSource;
		private System.Windows.Forms.DataGrid gridAccounts;
		private DataGridTableStyle dataGridTableStyleAccount;
		private DataGridTextBoxColumn dataGridTextBoxColumnName;
		private MenuItem mnuOpen;
		private MenuItem mnu;
		private MenuItem mnuChangeAccount;
		private MenuItem mnuNewAccount;
		private MenuItem mnuSep1;
		private MenuItem mnuHelp;
		private MenuItem mnuHelpLicense;
		private MenuItem mnuHelpReleaseNotes;
		private MenuItem mnuHelpSep;
		private MenuItem mnuHelpAbout;
		private ContextMenu ctxMenu;
		private MenuItem ctxOpen;
		private MenuItem ctxChangeAccount;
		private MenuItem ctxSep1;
		private MenuItem ctxNewAccount;
		private DataGridTableStyle dataGridTableStyle1;
		private DataGridTextBoxColumn dataGridTextBoxColumn1;
		private DataGridTableStyle dataGridTableStyle2;
		private DataGridTextBoxColumn dataGridTextBoxColumn2;
		private DataGridTableStyle dataGridTableStyle3;
		private DataGridTextBoxColumn dataGridTextBoxColumn3;
		private DataGridTableStyle dataGridTableStyle4;
		private DataGridTextBoxColumn dataGridTextBoxColumn4;
		private DataGridTableStyle dataGridTableStyle5;
		private DataGridTextBoxColumn dataGridTextBoxColumn5;
		private DataGridTableStyle dataGridTableStyle6;
		private DataGridTextBoxColumn dataGridTextBoxColumn6;
		private Panel pnlMain;
		private DataGridTableStyle dataGridTableStyle7;
		private DataGridTextBoxColumn dataGridTextBoxColumn7;
		private DataGridTableStyle dataGridTableStyle8;
		private DataGridTextBoxColumn dataGridTextBoxColumn8;
		private DataGridTableStyle dataGridTableStyle9;
		private DataGridTextBoxColumn dataGridTextBoxColumn9;
		private InputPanel sip;
		private MenuItem mnuShowClosedAccounts;
		private MenuItem mnuSep2;
		private MenuItem ctxShowClosedAccounts;
		private MenuItem ctxSep2;
		/// <summary>
		/// Every loaded account, closed ones included, kept in name order by ResortList; the grid
		/// binds a filtered list built from it, so edits are written to both.
		/// </summary>
		private List<Account> _fullAccountsList;
		/// <summary>
		/// Outcome of CheckAndCreateDatabase: an existing file, a fresh copy of Empty.gmw, or a
		/// missing template that makes the form close.
		/// </summary>
		private enum CreateDatabaseResult
		{
			DbFound = 0,
			NewDbCreated = 1,
			FormClosed = 2
		}

		/// <summary>
		/// Created unsignaled only on the existing-database path and set by LoadPayeesOnThread in
		/// its finally block, so the waits in OpenAccount and MainForm_Closing are released even if
		/// the load throws; while it is null those waits are skipped.
		/// </summary>
		private ManualResetEvent _waitForPayeeLoad;
		private List<Payee> _payeesList;
		/// <summary>
		/// Makes the startup work in MainForm_Activated run once; message boxes and dialogs
		/// re-activate the form, so each path that prompts sets this before its prompt.
		/// </summary>
		private bool _gridLoaded = false;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// sip is created outside the components container, so its handler is detached here by
			// hand whether or not disposing is true.
			sip.EnabledChanged -= new EventHandler(this.sip_EnabledChanged);
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.mnuOpen = new System.Windows.Forms.MenuItem();
			this.mnu = new System.Windows.Forms.MenuItem();
			this.mnuChangeAccount = new System.Windows.Forms.MenuItem();
			this.mnuNewAccount = new System.Windows.Forms.MenuItem();
			this.mnuSep1 = new System.Windows.Forms.MenuItem();
			this.mnuShowClosedAccounts = new System.Windows.Forms.MenuItem();
			this.mnuSep2 = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuHelpLicense = new System.Windows.Forms.MenuItem();
			this.mnuHelpReleaseNotes = new System.Windows.Forms.MenuItem();
			this.mnuHelpSep = new System.Windows.Forms.MenuItem();
			this.mnuHelpAbout = new System.Windows.Forms.MenuItem();
			this.lblSelectAccount = new System.Windows.Forms.Label();
			this.accountBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.gridAccounts = new System.Windows.Forms.DataGrid();
			this.ctxMenu = new System.Windows.Forms.ContextMenu();
			this.ctxOpen = new System.Windows.Forms.MenuItem();
			this.ctxChangeAccount = new System.Windows.Forms.MenuItem();
			this.ctxSep1 = new System.Windows.Forms.MenuItem();
			this.ctxShowClosedAccounts = new System.Windows.Forms.MenuItem();
			this.ctxSep2 = new System.Windows.Forms.MenuItem();
			this.ctxNewAccount = new System.Windows.Forms.MenuItem();
			this.dataGridTableStyleAccount = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumnName = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTableStyle2 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTableStyle3 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTableStyle4 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn4 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTableStyle5 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn5 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTableStyle6 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn6 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.dataGridTableStyle7 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn7 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTableStyle8 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn8 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTableStyle9 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn9 = new System.Windows.Forms.DataGridTextBoxColumn();
			sip = new InputPanel();
			pnlMain.SuspendLayout();
			this.SuspendLayout();
			this.mnuMain.MenuItems.Add(this.mnuOpen);
			this.mnuMain.MenuItems.Add(this.mnu);


			this.mnuOpen.Text = "Open";
			mnuOpen.Click += new System.EventHandler(mnuOpen_Click);
			this.mnu.MenuItems.Add(this.mnuChangeAccount);
			this.mnu.MenuItems.Add(this.mnuNewAccount);
			this.mnu.MenuItems.Add(this.mnuSep1);
			this.mnu.MenuItems.Add(this.mnuShowClosedAccounts);
			this.mnu.MenuItems.Add(this.mnuSep2);
			this.mnu.MenuItems.Add(this.mnuHelp);
			this.mnu.Text = "Menu";


			this.mnuChangeAccount.Text = "Change...";
			mnuChangeAccount.Click += new System.EventHandler(mnuChangeAccount_Click);


			this.mnuNewAccount.Text = "New Account...";
			mnuNewAccount.Click += new System.EventHandler(mnuNewAccount_Click);
			this.mnuSep1.Text = "-";

			this.mnuShowClosedAccounts.Text = "Show Closed Accounts";
			mnuShowClosedAccounts.Click += new System.EventHandler(mnuShowClosedAccounts_Click);
			this.mnuSep2.Text = "-";
			this.mnuHelp.MenuItems.Add(this.mnuHelpLicense);
			this.mnuHelp.MenuItems.Add(this.mnuHelpReleaseNotes);
			this.mnuHelp.MenuItems.Add(this.mnuHelpSep);
			this.mnuHelp.MenuItems.Add(this.mnuHelpAbout);
			this.mnuHelp.Text = "Help";


			this.mnuHelpLicense.Text = "License";
			mnuHelpLicense.Click += new System.EventHandler(mnuHelpLicense_Click);

			this.mnuHelpReleaseNotes.Text = "Changelog";
			mnuHelpReleaseNotes.Click += new System.EventHandler(mnuHelpChangelog_Click);
			this.mnuHelpSep.Text = "-";

			this.mnuHelpAbout.Text = "About";
			mnuHelpAbout.Click += new System.EventHandler(mnuHelpAbout_Click);
			this.lblSelectAccount.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblSelectAccount.Location = new System.Drawing.Point(0, 0);
			this.lblSelectAccount.Name = "lblSelectAccount";
			this.lblSelectAccount.Size = new System.Drawing.Size(240, 20);
			this.lblSelectAccount.Text = "Select an account to begin:";


			this.accountBindingSource.DataSource = typeof(Account);
			this.accountBindingSource.AllowNew = false;
			this.gridAccounts.BackgroundColor = System.Drawing.SystemColors.Window;
			this.gridAccounts.ContextMenu = ctxMenu;
			this.gridAccounts.DataSource = this.accountBindingSource;
			this.gridAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridAccounts.Location = new System.Drawing.Point(0, 20);
			this.gridAccounts.Name = "gridAccounts";
			this.gridAccounts.RowHeadersVisible = false;
			this.gridAccounts.ReadOnly = true;
			this.gridAccounts.Size = new System.Drawing.Size(240, 248);
			this.gridAccounts.TabIndex = 1;
			this.gridAccounts.TableStyles.Add(this.dataGridTableStyleAccount);
			this.gridAccounts.GotFocus += new System.EventHandler(this.gridAccounts_GotFocus);
			this.ctxMenu.MenuItems.Add(this.ctxOpen);
			this.ctxMenu.MenuItems.Add(this.ctxChangeAccount);
			this.ctxMenu.MenuItems.Add(this.ctxSep1);
			this.ctxMenu.MenuItems.Add(this.ctxShowClosedAccounts);
			this.ctxMenu.MenuItems.Add(this.ctxSep2);
			this.ctxMenu.MenuItems.Add(this.ctxNewAccount);


			this.ctxMenu.Popup += new System.EventHandler(ctxMenu_Popup);
			this.ctxOpen.Text = "Open";
			this.ctxOpen.Click += new System.EventHandler(this.ctxOpen_Click);
			this.ctxChangeAccount.Text = "Change...";
			this.ctxChangeAccount.Click += new System.EventHandler(this.ctxChangeAccount_Click);
			this.ctxSep1.Text = "-";

			this.ctxShowClosedAccounts.Text = "Show Closed Accounts";
			this.ctxShowClosedAccounts.Click += new System.EventHandler(this.ctxShowClosedAccounts_Click);
			this.ctxSep2.Text = "-";
			this.ctxNewAccount.Text = "New Account...";
			this.ctxNewAccount.Click += new System.EventHandler(this.ctxNewAccount_Click);


			this.dataGridTableStyleAccount.GridColumnStyles.Add(this.dataGridTextBoxColumnName);
			this.dataGridTableStyleAccount.MappingName = "Account";


			this.dataGridTextBoxColumnName.Format = "";
			this.dataGridTextBoxColumnName.FormatInfo = null;
			this.dataGridTextBoxColumnName.HeaderText = "Name";
			this.dataGridTextBoxColumnName.MappingName = "DisplayName";


			this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn1);
			this.dataGridTableStyle1.MappingName = "Account";


			this.dataGridTextBoxColumn1.Format = "";
			this.dataGridTextBoxColumn1.FormatInfo = null;
			this.dataGridTextBoxColumn1.HeaderText = "Name";
			this.dataGridTextBoxColumn1.MappingName = "Name";


			this.dataGridTableStyle2.GridColumnStyles.Add(this.dataGridTextBoxColumn2);
			this.dataGridTableStyle2.MappingName = "Account";


			this.dataGridTextBoxColumn2.Format = "";
			this.dataGridTextBoxColumn2.FormatInfo = null;
			this.dataGridTextBoxColumn2.HeaderText = "Name";
			this.dataGridTextBoxColumn2.MappingName = "Name";


			this.dataGridTableStyle3.GridColumnStyles.Add(this.dataGridTextBoxColumn3);
			this.dataGridTableStyle3.MappingName = "Account";


			this.dataGridTextBoxColumn3.Format = "";
			this.dataGridTextBoxColumn3.FormatInfo = null;
			this.dataGridTextBoxColumn3.HeaderText = "Name";
			this.dataGridTextBoxColumn3.MappingName = "Name";


			this.dataGridTableStyle4.GridColumnStyles.Add(this.dataGridTextBoxColumn4);
			this.dataGridTableStyle4.MappingName = "Account";


			this.dataGridTextBoxColumn4.Format = "";
			this.dataGridTextBoxColumn4.FormatInfo = null;
			this.dataGridTextBoxColumn4.HeaderText = "Name";
			this.dataGridTextBoxColumn4.MappingName = "Name";


			this.dataGridTableStyle5.GridColumnStyles.Add(this.dataGridTextBoxColumn5);
			this.dataGridTableStyle5.MappingName = "Account";


			this.dataGridTextBoxColumn5.Format = "";
			this.dataGridTextBoxColumn5.FormatInfo = null;
			this.dataGridTextBoxColumn5.HeaderText = "Name";
			this.dataGridTextBoxColumn5.MappingName = "Name";


			this.dataGridTableStyle6.GridColumnStyles.Add(this.dataGridTextBoxColumn6);
			this.dataGridTableStyle6.MappingName = "Account";


			this.dataGridTextBoxColumn6.Format = "";
			this.dataGridTextBoxColumn6.FormatInfo = null;
			this.dataGridTextBoxColumn6.HeaderText = "Name";
			this.dataGridTextBoxColumn6.MappingName = "Name";


			this.pnlMain.Controls.Add(this.gridAccounts);
			this.pnlMain.Controls.Add(this.lblSelectAccount);
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(0, 0);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(240, 268);
			this.dataGridTableStyle7.GridColumnStyles.Add(this.dataGridTextBoxColumn7);
			this.dataGridTableStyle7.MappingName = "Account";


			this.dataGridTextBoxColumn7.Format = "";
			this.dataGridTextBoxColumn7.FormatInfo = null;
			this.dataGridTextBoxColumn7.HeaderText = "Name";
			this.dataGridTextBoxColumn7.MappingName = "Name";


			this.dataGridTableStyle8.GridColumnStyles.Add(this.dataGridTextBoxColumn8);
			this.dataGridTableStyle8.MappingName = "Account";


			this.dataGridTextBoxColumn8.Format = "";
			this.dataGridTextBoxColumn8.FormatInfo = null;
			this.dataGridTextBoxColumn8.HeaderText = "Name";
			this.dataGridTextBoxColumn8.MappingName = "Name";


			this.dataGridTableStyle9.GridColumnStyles.Add(this.dataGridTextBoxColumn9);
			this.dataGridTableStyle9.MappingName = "Account";


			this.dataGridTextBoxColumn9.Format = "";
			this.dataGridTextBoxColumn9.FormatInfo = null;
			this.dataGridTextBoxColumn9.HeaderText = "Name";
			this.dataGridTextBoxColumn9.MappingName = "Name";




			sip.EnabledChanged += new System.EventHandler(this.sip_EnabledChanged);

			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.pnlMain);
			this.Menu = this.mnuMain;
			this.Name = "MainForm";
			this.Text = "Beldatra's Mobile Wallet";

			this.Activated += new System.EventHandler(this.MainForm_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
			pnlMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public MainForm()
		{
			InitializeComponent();
            // Runs after InitializeComponent because it writes to the column style and menu items
            // created there.
            RestoreSettings();
		}

		private void MainForm_Activated(object sender, EventArgs e)
		{
			// Resizes the panel against the input panel each time the form comes to the front, not
			// only on the first activation.
			CheckSipEnabled();
			if (!_gridLoaded)
			{
				try
				{
					Cursor.Current = Cursors.WaitCursor;
					// Lets the wait cursor paint before the blocking file and database work below.
					Application.DoEvents();

					// For example, on a first run with only Empty.gmw installed this returns
					// NewDbCreated; if neither file is there it returns FormClosed after showing
					// its own error.
					CreateDatabaseResult createDatabaseResult = CheckAndCreateDatabase();
					if (createDatabaseResult == CreateDatabaseResult.DbFound)
					{
						//do database upgrade here
						if (!CheckAndUpgradeDatabase())
						{
							// The old database cannot be read, so nothing is loaded from it.
							this.Close();
							return;
						}

						// Accounts load on this thread because the grid needs them before the form
						// is usable; payees are needed only once an account is opened.
						LoadAccounts();
						//These things happen on a separate thread so the form appears ready to use
						WaitCallback loadPayees = new WaitCallback(LoadPayeesOnThread);
						// The event exists before the work item is queued, so the worker's Set
						// call always finds it.
						_waitForPayeeLoad = new ManualResetEvent(false);
						ThreadPool.QueueUserWorkItem(loadPayees);
					}
					else if (createDatabaseResult == CreateDatabaseResult.NewDbCreated)
					{
						// A newly created database has no rows, so the lists are set to empty
						// rather than loaded, whatever the answer below. This gives NewAccount a
						// List<Account> DataSource to cast and a list to add to. _payeesList is set
						// directly because no payee thread is started on this path.
						_fullAccountsList = new List<Account>();
						accountBindingSource.DataSource = new List<Account>();
						_payeesList = new List<Payee>();
						// As on the other paths, the flag is set before the prompt, so that the
						// prompt and the account dialog re-activating the form do not restart startup.
						_gridLoaded = true;
						if (MessageBox.Show("Welcome to Beldatra's Mobile Wallet!\r\nWould you like to add your first account now?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
						{
							NewAccount();
						}
					}
					else
					{
						this.Close();
					}
					// Also covers the existing-database path, where nothing was prompted before
					// loading.
					_gridLoaded = true;
				}
				finally
				{
					// Restored on every path, including the early return after a declined upgrade.
					Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Returns false only when an upgrade is needed and the user declines, and the caller then
		/// closes the form. If NeedsUpgrade is true and the user answers Yes, DoUpgrade runs on a
		/// DbUpgradeForm that is disposed in the finally block, and true is returned.
		/// </summary>
		private bool CheckAndUpgradeDatabase()
		{
			DbUpgrades dbUpgrades = new DbUpgrades();
			int currentVersion = dbUpgrades.GetDbBuildNumber();

			DbUpgrade dbUpgrade = new DbUpgrade();
			bool upgradeNeeded = dbUpgrade.NeedsUpgrade(currentVersion);
			if (upgradeNeeded)
			{
				_gridLoaded = true; // this is a one-time form (unless we set this to false!)
				if (MessageBox.Show("Your database requires an upgrade. Would you like to proceed?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					DbUpgradeForm upgradeForm = null;
					try
					{
						upgradeForm = new DbUpgradeForm();
						upgradeForm.DoUpgrade(currentVersion);
						return true; // upgraded
					}
					finally
					{
						if (upgradeForm != null) upgradeForm.Dispose();
					}
				}
				else
				{
					MessageBox.Show("You will not be able to run this application until your database has been upgraded.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					return false;
				}
			}
			return true; // didn't need to upgrade
		}

		/// <summary>
		/// Looks for the database file in Resources.InstalledPath and, when it is absent, creates
		/// it by copying the Empty.gmw template beside it; an existing file is left untouched.
		/// </summary>
		private CreateDatabaseResult CheckAndCreateDatabase()
		{
			//if no db
			if (!File.Exists(Resources.InstalledPath + "Beldatra's Mobile Wallet.sdf"))
			{
				//can't find empty db either...
				if (!File.Exists(Resources.InstalledPath + "Empty.gmw"))
				{
					_gridLoaded = true;
					MessageBox.Show("File not found: Empty.gmw! The application will terminate now.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					return CreateDatabaseResult.FormClosed;
				}
				else
				{
					//copy "Empty.gmw" to a new db
					File.Copy(Resources.InstalledPath + "Empty.gmw", Resources.InstalledPath + "Beldatra's Mobile Wallet.sdf");
					return CreateDatabaseResult.NewDbCreated;
				}
			}
			else //db already exists
			{
				return CreateDatabaseResult.DbFound;
			}
		}

		/// <summary>
		/// Saves the column width, then blocks until the payee thread has finished, so the form
		/// does not close while that thread still writes _payeesList.
		/// </summary>
		private void MainForm_Closing(object sender, CancelEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			Application.DoEvents();
			//save the size of the columns...
			SaveColumnWidth();


			//wait until the payees are done loading... for some reasan we seem to get
			//here before load is done and throw exceptions.
			if (_waitForPayeeLoad != null)
			{
				_waitForPayeeLoad.WaitOne();
			}
			Cursor.Current = Cursors.Default;
		}
        private void SaveColumnWidth()
		{
            // Only the Name column's width is stored; RestoreSettings reads it back at the next
            // start.
            Settings.MainFormColumnWidth0 = dataGridTextBoxColumnName.Width;
        }
        private void MainForm_Resize(object sender, EventArgs e)
		{
			CheckSipEnabled();
		}

		#region --- Data handling ---

		/// <summary>
		/// Replaces the full list from the database and rebuilds the bound, filtered list from it.
		/// </summary>
		private void LoadAccounts()
		{
			Accounts accounts = new Accounts();
			_fullAccountsList = accounts.GetList();
			ReFilterList();
		}
		private void RestoreSettings()
        {
            int columnWidth0 = Settings.MainFormColumnWidth0;
            // A stored width of zero or less leaves the designer's default width in place.
            if (columnWidth0 > 0)
            {
                dataGridTextBoxColumnName.Width = columnWidth0;
            }
			mnuShowClosedAccounts.Checked = Settings.ShowClosedAccounts;
			// The context-menu check copies the main menu's, so both items start in the same
			// state.
			ctxShowClosedAccounts.Checked = mnuShowClosedAccounts.Checked;
        }

		#endregion

		#region --- Button and menu events ---

		private void mnuOpen_Click(object sender, EventArgs e)
		{
			OpenAccount();
		}

		private void mnuChangeAccount_Click(object sender, EventArgs e)
		{
			ChangeAccount();
		}
		private void mnuNewAccount_Click(object sender, EventArgs e)
		{
			NewAccount();
		}

		private void ctxOpen_Click(object sender, EventArgs e)
		{
			OpenAccount();
		}

		private void ctxChangeAccount_Click(object sender, EventArgs e)
		{
			ChangeAccount();
		}

		private void ctxNewAccount_Click(object sender, EventArgs e)
		{
			NewAccount();
		}
		#endregion

		#region --- Action methods ---

		private void OpenAccount()
		{
			TransactionsForm transactionsForm = null;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				Application.DoEvents();

				//handle case of no rows first
				if (accountBindingSource.Current == null)
				{
					MessageBox.Show("Please select an account.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					return;
				}

				if (_waitForPayeeLoad != null)
				{
					_waitForPayeeLoad.WaitOne(); //wait for the payees to load
				}

				// The dialog is modal, so the finally block disposes it only after the user closes
				// it.
				transactionsForm = new TransactionsForm((Account)accountBindingSource.Current, _payeesList);
				transactionsForm.ShowDialog();
			}
			finally
			{
				if (transactionsForm != null) transactionsForm.Dispose();
				Cursor.Current = Cursors.Default;
			}
		}
		/// <summary>
		/// Edits the selected account in a modal AccountForm given the bound list, then stores the
		/// result in both lists. A rename resorts and refilters; a changed closed flag only
		/// refilters, since the name order is unchanged.
		/// </summary>
		private void ChangeAccount()
		{
			AccountForm accountForm = null;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				Application.DoEvents();

				//handle case of no rows first
				if (accountBindingSource.Current == null)
				{
					MessageBox.Show("Please select an account.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					return;
				}

				// The cast requires DataSource to be a List<Account>, which is why the
				// new-database path assigns one.
				accountForm = new AccountForm((List<Account>)accountBindingSource.DataSource);
				this.accountBindingSource[this.accountBindingSource.Position]
					= accountForm.Edit((Account)this.accountBindingSource.Current);
				// The full list is updated at the index of the edited account, so later filtering
				// sees the new values.
				_fullAccountsList[_fullAccountsList.IndexOf((Account)this.accountBindingSource.Current)]
					= (Account)this.accountBindingSource[this.accountBindingSource.Position];
				if (((Account)this.accountBindingSource.Current).NameIsDirty)
				{ //account was renamed, resort the list
					ResortList();
				}
				else if (((Account)this.accountBindingSource.Current).IsClosedDirty)
				{
					ReFilterList();
				}
			}
			finally
			{
				if (accountForm != null) accountForm.Dispose();
				Cursor.Current = Cursors.Default;
			}
		}
		/// <summary>
		/// Opens AccountForm to add an account; a null result adds nothing. A returned account goes
		/// into the full list, and ResortList puts it in name order and rebuilds the grid.
		/// </summary>
		private void NewAccount()
		{
			AccountForm accountForm = null;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				Application.DoEvents();

				accountForm = new AccountForm((List<Account>)accountBindingSource.DataSource);
				Account newAccount = accountForm.Add();
				if (newAccount != null)
				{
					_fullAccountsList.Add(newAccount);
					ResortList();
				}
			}
			finally
			{
				if (accountForm != null) accountForm.Dispose();
				Cursor.Current = Cursors.Default;
			}
		}

		private void ResortList()
		{
			//ReSort the full list, so that every list filtered from it comes in name order
			AccountComparer comparer = new AccountComparer();
			_fullAccountsList.Sort(comparer.Compare);
			//Filter
			ReFilterList();
		}
		#endregion

		#region --- Secondary thread methods ---

		/// <summary>
		/// Runs on a thread-pool thread queued from MainForm_Activated; OpenAccount reads
		/// _payeesList only after _waitForPayeeLoad is signaled.
		/// </summary>
		private void LoadPayeesOnThread(object parm)
		{
			try
			{
				Payees payees = new Payees();
				_payeesList = payees.GetList();
			}
			finally
			{
				//let them know we are done...
				_waitForPayeeLoad.Set();
			}
		}
		#endregion

		private void sip_EnabledChanged(object sender, EventArgs e)
		{
			CheckSipEnabled();
		}
		private void CheckSipEnabled()
		{
			//We're no longer docked to the bottom since it doesn't play well with the sip
			//In addition, when the sip is shown, my docked panel would not always shrink to fit the
			//space not covered by the sip. Instead of pondering it too long, I just used this code.
			//The downside is that it won't expand to fill the free space if you toggle the sip.
			//I think this is better than the sip covering my rows in the grid, though.
			if (sip.Enabled)
			{
				pnlMain.Dock = DockStyle.Top;
				// For example, if the desktop left visible above the input panel is 180 pixels
				// high, the panel is docked to the top at height 180, so grid rows are not hidden
				// behind the input panel.
				pnlMain.Height = sip.VisibleDesktop.Height;
			}
			else
			{
				pnlMain.Dock = DockStyle.Fill;
				// With the input panel down, Fill docking sizes the panel to the client area.
				pnlMain.Height = Height;
			}
		}

		#region --- Help system ---
		private void mnuHelpAbout_Click(object sender, EventArgs e)
		{
			AboutForm aboutForm = null;
			try
			{
				aboutForm = new AboutForm();
				aboutForm.ShowDialog();
			}
			finally
			{
				if (aboutForm != null) aboutForm.Dispose();
			}
		}

		private void mnuHelpLicense_Click(object sender, EventArgs e)
		{
			// Opens the bundled HTML file through the shell by its file: path.
			Process.Start("file:" + Resources.InstalledPath + "License.html", null);
		}
		#endregion

		/// <summary>
		/// Open and Change act on accountBindingSource.Current, so selecting the row under the
		/// stylus makes the context menu apply to the tapped row.
		/// </summary>
		private void ctxMenu_Popup(object sender, EventArgs e)
		{
			//Allows a right click to select the row as if it had been left clicked first
			UiUtils.SelectGridRowUnderStylus(gridAccounts);
		}

		private void mnuHelpChangelog_Click(object sender, EventArgs e)
		{
			Process.Start("file:" + Resources.InstalledPath + "Changelog.html", null);
		}

		/// <summary>
		/// Saving on focus as well as on closing keeps the stored width current after the user
		/// resizes the column.
		/// </summary>
		private void gridAccounts_GotFocus(object sender, System.EventArgs e)
		{
			SaveColumnWidth();
		}

		private void mnuShowClosedAccounts_Click(object sender, EventArgs e)
		{
			ClickShowClosedAccounts();

		}
		/// <summary>
		/// Both menu checks are flipped together, and the main menu's state is the one saved and
		/// used for filtering.
		/// </summary>
		private void ClickShowClosedAccounts()
		{
			mnuShowClosedAccounts.Checked = !mnuShowClosedAccounts.Checked;
			ctxShowClosedAccounts.Checked = !ctxShowClosedAccounts.Checked;
			Settings.ShowClosedAccounts = mnuShowClosedAccounts.Checked;
			ReFilterList();
		}
		private void ReFilterList()
		{
			// Builds the filtered list from _fullAccountsList using the main menu's check, then
			// hands it to UiUtils.SwapGridList with the grid and the binding source.
			UiUtils.SwapGridList(gridAccounts, accountBindingSource, Account.FilterListForBinding(_fullAccountsList, mnuShowClosedAccounts.Checked));
		}

		private void ctxShowClosedAccounts_Click(object sender, EventArgs e)
		{
			ClickShowClosedAccounts();
		}
	}
}
