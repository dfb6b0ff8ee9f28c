/*
 * Shows product, version and licence details on two tabs. Menu items close the form or open the
 * licence page, and link labels open their own text as a target. The tab control is laid out again
 * whenever the soft input panel changes state, the form is activated or it is resized, so the tabs
 * stay above the panel while it is up.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MobileWallet.Properties;
using System.Diagnostics;

namespace MobileWallet.Gui
{
    public class AboutForm : Form
    {
        private IContainer components = null;
        private MainMenu mnuMain;
        private PictureBox picLogo;
        private Label lblProductName;
        private Label lblGnu;
        private MenuItem mnuOk;
        private MenuItem mnuLicense;
        private Label lblVersion;
        private Microsoft.WindowsCE.Forms.InputPanel sip;
        private TabControl tbcMain;
        private TabPage tbgAbout;
        private TabPage tbgMoreAbout;
        private LinkLabel lblMobileWalletDotSourceForgeDotNet;
        private Label lblVisitTheWebsite;
        private LinkLabel lblWpClipartDotCom;
        private Label lblMobileWalletLogoIsFrom;
        private LinkLabel lblMobileWalletDotSourceForgeDotNet2;
        private Label lblDescription;

        public AboutForm()
        {
            InitializeComponent();
        }

        private void mnuOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void mnuLicense_Click(object sender, EventArgs e)
        {
            // The file name is appended directly to the installed folder, so InstalledPath must
            // end in a directory separator.
            Process.Start(string.Concat("file:", Resources.InstalledPath, "License.html"),
                null);
        }

        private void sip_EnabledChanged(object sender, EventArgs e)
        {
            CheckSipEnabled();
        }

        /// <summary>
        /// With the panel up, docking to the top at the VisibleDesktop height keeps the tabs clear
        /// of it. With it down, Fill restores the full form area.
        /// </summary>
        private void CheckSipEnabled()
        {
            if (this.sip.Enabled)
            {
                this.tbcMain.Dock = DockStyle.Top;
                this.tbcMain.Height = this.sip.VisibleDesktop.Height;
            }
            else
            {
                this.tbcMain.Dock = DockStyle.Fill;
                this.tbcMain.Height = this.Height;
            }
        }

        private void AboutForm_Activated(object sender, EventArgs e)
        {
            CheckSipEnabled();
        }

        private void AboutForm_Resize(object sender, EventArgs e)
        {
            CheckSipEnabled();
        }

        private void LinkLabels_Click(object sender, EventArgs e)
        {
            // The label's own text is what gets started, so changing a label's text changes where
            // it leads.
            Process.Start(((LinkLabel)sender).Text, null);
        }

        protected override void Dispose(bool disposing)
        {
            // Detaches the input panel handler so the panel no longer calls back into a disposed
            // form.
            this.sip.EnabledChanged -= new EventHandler(this.sip_EnabledChanged);
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays the form out for a 240-pixel-wide screen with DPI scaling. The description text is
        /// loaded from the form's resources rather than set inline.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutForm));
            this.mnuMain = new MainMenu();
            this.mnuOk = new MenuItem();
            this.mnuLicense = new MenuItem();
            this.picLogo = new PictureBox();
            this.lblProductName = new Label();
            this.lblGnu = new Label();
            this.lblVersion = new Label();
            this.sip = new Microsoft.WindowsCE.Forms.InputPanel();
            this.tbcMain = new TabControl();
            this.tbgAbout = new TabPage();
            this.lblMobileWalletDotSourceForgeDotNet = new LinkLabel();
            this.tbgMoreAbout = new TabPage();
            this.lblMobileWalletLogoIsFrom = new Label();
            this.lblWpClipartDotCom = new LinkLabel();
            this.lblVisitTheWebsite = new Label();
            this.lblMobileWalletDotSourceForgeDotNet2 = new LinkLabel();
            this.lblDescription = new Label();
            this.tbcMain.SuspendLayout();
            this.tbgAbout.SuspendLayout();
            this.tbgMoreAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.Add(this.mnuOk);
            this.mnuMain.MenuItems.Add(this.mnuLicense);
            // 
            // mnuOk
            // 
            this.mnuOk.Text = "OK";
            this.mnuOk.Click += new EventHandler(this.mnuOk_Click);
            // 
            // mnuLicense
            // 
            this.mnuLicense.Text = "License";
            this.mnuLicense.Click += new EventHandler(this.mnuLicense_Click);
            // 
            // picLogo
            // 
            this.picLogo.Anchor = AnchorStyles.Top;
            this.picLogo.Image = (Image)resources.GetObject("picLogo.Image");
            this.picLogo.Location = new Point(37, 57);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new Size(167, 132);
            this.picLogo.SizeMode = PictureBoxSizeMode.CenterImage;
            // 
            // lblProductName
            // 
            this.lblProductName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblProductName.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.lblProductName.Location = new Point(0, 4);
            this.lblProductName.Name = "lblProductName";
            this.lblProductName.Size = new Size(240, 25);
            this.lblProductName.Text = "Beldatra's Mobile Wallet";
            this.lblProductName.TextAlign = ContentAlignment.TopCenter;
            // 
            // lblGnu
            // 
            this.lblGnu.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblGnu.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            this.lblGnu.Location = new Point(0, 212);
            this.lblGnu.Name = "lblGnu";
            this.lblGnu.Size = new Size(240, 34);
            this.lblGnu.Text = "This product is licensed under the GNU General Public License. Tap \"License\" below.";
            this.lblGnu.TextAlign = ContentAlignment.TopCenter;
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblVersion.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            this.lblVersion.Location = new Point(0, 29);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new Size(240, 25);
            this.lblVersion.Text = "Version: 0.3.2.0 (Beta3)";
            this.lblVersion.TextAlign = ContentAlignment.TopCenter;
            // 
            // sip
            // 
            this.sip.EnabledChanged += new EventHandler(this.sip_EnabledChanged);
            // 
            // tbcMain
            // 
            this.tbcMain.Controls.Add(this.tbgAbout);
            this.tbcMain.Controls.Add(this.tbgMoreAbout);
            this.tbcMain.Dock = DockStyle.Fill;
            this.tbcMain.Location = new Point(0, 0);
            this.tbcMain.Name = "tbcMain";
            this.tbcMain.SelectedIndex = 0;
            this.tbcMain.Size = new Size(240, 268);
            this.tbcMain.TabIndex = 1;
            // 
            // tbgAbout
            // 
            this.tbgAbout.Controls.Add(this.lblMobileWalletDotSourceForgeDotNet);
            this.tbgAbout.Controls.Add(this.lblGnu);
            this.tbgAbout.Controls.Add(this.lblProductName);
            this.tbgAbout.Controls.Add(this.lblVersion);
            this.tbgAbout.Controls.Add(this.picLogo);
            this.tbgAbout.Location = new Point(0, 0);
            this.tbgAbout.Name = "tbgAbout";
            this.tbgAbout.Size = new Size(240, 245);
            this.tbgAbout.Text = "About";
            // 
            // lblMobileWalletDotSourceForgeDotNet
            // 
            this.lblMobileWalletDotSourceForgeDotNet.Location = new Point(0, 192);
            this.lblMobileWalletDotSourceForgeDotNet.Name = "lblMobileWalletDotSourceForgeDotNet";
            this.lblMobileWalletDotSourceForgeDotNet.Size = new Size(240, 20);
            this.lblMobileWalletDotSourceForgeDotNet.TabIndex = 5;
            this.lblMobileWalletDotSourceForgeDotNet.Text = "http://mobilewallet.example/";
            this.lblMobileWalletDotSourceForgeDotNet.TextAlign = ContentAlignment.TopCenter;
            this.lblMobileWalletDotSourceForgeDotNet.Click += new EventHandler(this.LinkLabels_Click);
            // 
            // tbgMoreAbout
            // 
            this.tbgMoreAbout.Controls.Add(this.lblDescription);
            this.tbgMoreAbout.Controls.Add(this.lblMobileWalletDotSourceForgeDotNet2);
            this.tbgMoreAbout.Controls.Add(this.lblVisitTheWebsite);
            this.tbgMoreAbout.Controls.Add(this.lblWpClipartDotCom);
            this.tbgMoreAbout.Controls.Add(this.lblMobileWalletLogoIsFrom);
            this.tbgMoreAbout.Location = new Point(0, 0);
            this.tbgMoreAbout.Name = "tbgMoreAbout";
            this.tbgMoreAbout.Size = new Size(240, 245);
            this.tbgMoreAbout.Text = "More About";
            // 
            // lblMobileWalletLogoIsFrom
            // 
            this.lblMobileWalletLogoIsFrom.Location = new Point(7, 4);
            this.lblMobileWalletLogoIsFrom.Name = "lblMobileWalletLogoIsFrom";
            this.lblMobileWalletLogoIsFrom.Size = new Size(226, 20);
            this.lblMobileWalletLogoIsFrom.Text = "Beldatra's Mobile Wallet logo from:";
            // 
            // lblWpClipartDotCom
            // 
            this.lblWpClipartDotCom.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblWpClipartDotCom.Location = new Point(7, 24);
            this.lblWpClipartDotCom.Name = "lblWpClipartDotCom";
            this.lblWpClipartDotCom.Size = new Size(226, 20);
            this.lblWpClipartDotCom.TabIndex = 1;
            this.lblWpClipartDotCom.Text = "http://www.wpclipart.com/";
            this.lblWpClipartDotCom.TextAlign = ContentAlignment.TopCenter;
            this.lblWpClipartDotCom.Click += new EventHandler(this.LinkLabels_Click);
            // 
            // lblVisitTheWebsite
            // 
            this.lblVisitTheWebsite.Location = new Point(7, 44);
            this.lblVisitTheWebsite.Name = "lblVisitTheWebsite";
            this.lblVisitTheWebsite.Size = new Size(226, 20);
            this.lblVisitTheWebsite.Text = "Visit the Website at:";
            // 
            // lblMobileWalletDotSourceForgeDotNet2
            // 
            this.lblMobileWalletDotSourceForgeDotNet2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblMobileWalletDotSourceForgeDotNet2.Location = new Point(7, 64);
            this.lblMobileWalletDotSourceForgeDotNet2.Name = "lblMobileWalletDotSourceForgeDotNet2";
            this.lblMobileWalletDotSourceForgeDotNet2.Size = new Size(226, 20);
            this.lblMobileWalletDotSourceForgeDotNet2.TabIndex = 3;
            this.lblMobileWalletDotSourceForgeDotNet2.Text = "http://mobilewallet.example/";
            this.lblMobileWalletDotSourceForgeDotNet2.TextAlign = ContentAlignment.TopCenter;
            this.lblMobileWalletDotSourceForgeDotNet2.Click += new EventHandler(this.LinkLabels_Click);
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblDescription.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            this.lblDescription.Location = new Point(7, 84);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(226, 161);
            this.lblDescription.Text = resources.GetString("lblDescription.Text");
            // 
            // AboutForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(240, 268);
            this.Controls.Add(this.tbcMain);
            this.Menu = this.mnuMain;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.Text = "Beldatra's Mobile Wallet";
            this.Activated += new EventHandler(this.AboutForm_Activated);
            this.Resize += new EventHandler(this.AboutForm_Resize);
            this.tbcMain.ResumeLayout(false);
            this.tbgAbout.ResumeLayout(false);
            this.tbgMoreAbout.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
