/*
 * Orders accounts by name without regard to letter case, comparing upper-cased copies of each
 * name.
 */
using System.Collections.Generic;

namespace MobileWallet.Business
{
    public class AccountComparer : IComparer<Account>
    {
        public int Compare(Account x, Account y)
        {
            return x.Name.ToUpper().CompareTo(y.Name.ToUpper());
        }
    }
}
