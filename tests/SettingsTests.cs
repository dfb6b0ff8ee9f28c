/*
 * Checks that transaction column widths are stored per column index, carry over into a new
 * settings object, and read as zero when never set.
 */
using MobileWallet.Business;
using Xunit;

namespace MobileWallet.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void EachTransactionColumnWidthHasItsOwnSettingAndAMissingOneIsZero()
        {
            Settings.TransactionFormColumnWidth widths = new Settings.TransactionFormColumnWidth();
            widths[6] = 40;
            widths[7] = 41;
            Assert.Equal(40, new Settings.TransactionFormColumnWidth()[6]);
            Assert.Equal(0, new Settings.TransactionFormColumnWidth()[8]);
        }
    }
}
