using System.IO;
using MobileWallet.Business;
using MobileWallet.Data;
using MobileWallet.Gui;
using Xunit;

namespace MobileWallet.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartCopiesTheEmptyDatabase()
        {
            File.Delete(Workspace.DatabaseFile);

            using (MainForm form = new MainForm())
            {
                Assert.Equal("NewDbCreated", Workspace.Call(form, "CheckAndCreateDatabase").ToString());
            }

            Assert.True(File.Exists(Workspace.DatabaseFile));
            Assert.Empty(new Accounts().GetList());
            Assert.False(new DbUpgrade().NeedsUpgrade(new DbUpgrades().GetDbBuildNumber()));
        }
    }
}
