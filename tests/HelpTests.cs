/*
 * Opens the About dialog from the main window and checks its two tabs, version, logo and text,
 * then checks that the license and changelog files sit in the installed folder.
 */
using System.IO;
using System.Windows.Forms;
using MobileWallet.Gui;
using MobileWallet.Properties;
using Xunit;

namespace MobileWallet.Tests
{
    public class HelpTests
    {
        [Fact]
        public void AboutShowsTwoTabsWithNameVersionLogoAndTextAndOkCloses()
        {
            // The dialog's values are read inside the answer, while the dialog is still open, and
            // checked after it closes.
            string[] tabs = null;
            string version = null;
            bool logo = false;
            string text = null;
            using (MainForm form = new MainForm())
            using (Dialogs dialogs = new Dialogs().Form("AboutForm", delegate(Form about)
                {
                    tabs = new[] { about.Controls.Find("tbgAbout", true)[0].Text, about.Controls.Find("tbgMoreAbout", true)[0].Text };
                    version = about.Controls.Find("lblVersion", true)[0].Text;
                    logo = ((PictureBox)about.Controls.Find("picLogo", true)[0]).Image != null;
                    text = about.Controls.Find("lblDescription", true)[0].Text;
                    // The OK menu handler is what must close the dialog; Unanswered at zero shows
                    // the answer ran.
                    Workspace.Call(about, "mnuOk_Click", about, System.EventArgs.Empty);
                }))
            {
                Workspace.Call(form, "mnuHelpAbout_Click", form, System.EventArgs.Empty);
                Assert.Equal(0, dialogs.Unanswered);
            }
            Assert.Equal(new[] { "About", "More About" }, tabs);
            // The version label shows the assembly version followed by a release tag.
            Assert.Equal("Version: 0.3.2.0 (Beta3)", version);
            Assert.True(logo);
            Assert.NotEmpty(text);
        }

        [Fact]
        public void LicenseAndChangelogAreInTheInstalledFolder()
        {
            // InstalledPath ends with a path separator, so file names are appended directly.
            Assert.Contains("GNU General Public License", File.ReadAllText(Resources.InstalledPath + "License.html"));
            Assert.Contains("0.3.2", File.ReadAllText(Resources.InstalledPath + "Changelog.html"));
        }
    }
}
