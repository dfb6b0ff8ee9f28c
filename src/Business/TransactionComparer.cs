/*
 * Orders Transactions by DateAdded, earliest first; equal dates compare as 0, so a sort such as
 * List.Sort may leave those in any order.
 */
using System.Collections.Generic;

namespace MobileWallet.Business
{
    public class TransactionComparer : IComparer<Transaction>
    {
        #region IComparer<Transaction> Members

        public int Compare(Transaction x, Transaction y)
        {
            if (x.DateAdded < y.DateAdded)
            {
                return -1;
            }
            else if (x.DateAdded == y.DateAdded)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        #endregion
    }
}
