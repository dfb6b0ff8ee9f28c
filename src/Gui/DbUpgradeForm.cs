using System;
using System.Windows.Forms;
using MobileWallet.Business;
using MobileWallet.Data;

namespace MobileWallet.Gui
{
    public partial class DbUpgradeForm : Form
    {
		public DbUpgradeForm()
		{
			InitializeComponent();
		}

        public void DoUpgrade(int dbBuildNumber)
        {
            Application.DoEvents();

            DbUpgrade dbUpgrade = new DbUpgrade();
            System.Collections.Generic.List<string> upgradeStatements = dbUpgrade.GetUpgradeStatements(dbBuildNumber);

            this.pb.Maximum = upgradeStatements.Count;

            DbUpgrades dbUpgrades = new DbUpgrades();
            // Subscribed before the work is queued so no Progress event is missed.
            dbUpgrades.Progress += new EventHandler(this.doUpgrade_Progress);
            // Invoke needs the window handle, and the worker can get there before ShowDialog
            // below would create it.
            this.CreateHandle();
            // The statements run on a thread-pool thread, while ShowDialog below blocks this
            // caller until the form closes. The form closes on the last statement's progress,
            // before the worker commits, so the caller then waits for the commit too.
            System.Threading.ManualResetEvent upgraded = new System.Threading.ManualResetEvent(false);
            System.Threading.ThreadPool.QueueUserWorkItem(
                delegate
                {
                    dbUpgrades.UpgradeDatabase(upgradeStatements);
                    upgraded.Set();
                }
                );

            this.ShowDialog();
            upgraded.WaitOne();
        }

        private void doUpgrade_Progress(object sender, EventArgs e)
        {
            // Progress is raised on the worker thread; Invoke moves the update onto the UI thread.
            this.Invoke(new ProgressDelegate(
                delegate
                {
                    this.pb.Value += 1;
                    Application.DoEvents();

                    // One step is counted per statement; the dialog closes after the last one.
                    if (this.pb.Value == this.pb.Maximum)
                    {
                        MessageBox.Show("Database upgrade successful!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        this.Close();
                    }
                }
                ));
        }

        private delegate void ProgressDelegate();
    }
}
