using MobileWallet.Business;
using MobileWallet.Data;
using Xunit;

namespace MobileWallet.Tests
{
    public class TransactionTests
    {
        [Fact]
        public void SavingAnEditClearsAVoidMark()
        {
            Workspace.NewDatabase();
            Account account = new Account();
            account.Name = "Cash";
            new Accounts().Add(account);
            Transactions transactions = new Transactions();
            Transaction transaction = new Transaction(account.Id, account.Name);
            transaction.PayeeName = "Shop";
            transaction.Amount = -5;
            transactions.Add(transaction);
            transaction.IsVoid = true;
            transactions.UpdateMarkedAs(transaction);

            transaction.Amount = -6;
            transactions.Update(transaction);

            Assert.False(transaction.IsVoid);
            Assert.Equal(Transaction.MarkedAsOptions.Unmarked,
                transactions.GetList(account.Id, account.Name)[0].MarkedAs);
        }
    }
}
