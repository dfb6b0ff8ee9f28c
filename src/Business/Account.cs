using System;
using System.Collections.Generic;
using System.Text;

namespace MobileWallet.Business
{
    /// <summary>
    /// An account plus change flags that tell the data layer whether, and what, to write back.
    /// </summary>
    public class Account : BaseBusinessWithName, ICloneable, IEquatable<Account>
    {
        private bool _isDirty;
        private bool _nameIsDirty;
        private string _accountNumber = null;
        private float _openingBalance = 0;
        private bool _isClosed = false;
        private bool _isClosedDirty;
        private float _closingBalance;
        private List<Transaction> _transactions;

        // Track whether there are unsaved changes to this Account
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                _isDirty = value;
            }
        }

        // Track whether there are unsaved changes to just the Name.
        public bool NameIsDirty
        {
            get { return _nameIsDirty; }
            set { _nameIsDirty = value; }
        }

        public override string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Assigning the same name leaves both dirty flags untouched, so re-binding an
                // unchanged grid causes no write.
                if (_name != value)
                {
                    _name = value;
                    _isDirty = true;
                    _nameIsDirty = true;
                }
            }
        }

        // The Name that will be bound to the binding list used
        // for the Grid. Here, if this Account is closed then 
        // return a string containing the Closed indication.
        // This way, when the user sees the grid after making an
        // Account as closed Name will show up as "Chequing (Closed)".
        public string DisplayName
        {
            get
            {
                if (_isClosed)
                {
                    return _name + " (Closed)";
                }
                else
                {
                    return _name;
                }
            }
        }

        public string AccountNumber
        {
            get { return _accountNumber; }
            set 
            {
                if (_accountNumber != value)
                {
                    _accountNumber = value;
                    _isDirty = true;
                }
            }
        }

        public float OpeningBalance
        {
            get
            {
                return _openingBalance;
            }
            set
            {
                if (_openingBalance != value)
                {
                    _openingBalance = value;
                    _isDirty = true;
                }
            }
        }

        /// <summary>
        /// Unlike the other setters this marks dirty even when the value is unchanged.
        /// </summary>
        public bool IsClosed
        {
            get { return _isClosed; }
            set
            {
                _isClosed = value;
                _isDirty = true;
                _isClosedDirty = true;
            }
        }

        public bool IsClosedDirty
        {
            get { return _isClosedDirty; }
            set { _isClosedDirty = value; }
        }

        // This method filters a List<Account> that holds all Accounts
        // and returns a List<Account> containing only the Accounts we
        // wish to show in the binding list for the Grid. 
        public static List<Account> FilterListForBinding(List<Account> fullList, 
            bool showClosedAccounts)
        {
            // If we want to show closed accounts, jsut return
            // the full List<Account>
            if (showClosedAccounts)
            {
                return fullList;
            }
            // Otherwise, filter out closed accounts from the List<Account>
            else
            {
                // FindAll returns a new list, but the showClosedAccounts path returns the caller's
                // own list, so edits to the result may affect fullList.
                return fullList.FindAll(
                    delegate(Account a)
                    {
                        return (!a.IsClosed);
                    }
                );
            }
        }

        /// <summary>
        /// Zero until CalculateClosingBalance runs; it is not refreshed when OpeningBalance
        /// changes.
        /// </summary>
        public float ClosingBalance
        {
            get { return _closingBalance; }
        }

        // This method calculates the Closing Balance for this Account.
        // Closing Balance is not stored on the Account table - instead it is
        // calculated from the Transactions for this Account.
        //
        // It also checks if each Transaction IsVoid. If a Transaction does
        // not IsVoid then ClosingBalance is updated by adding this
        // Transaction's Amount.
        public void CalculateClosingBalance(List<Transaction> transactions)
        {
            // Closing Balance starts off as whatever the Opening Balance is
            _closingBalance = _openingBalance;

            // Add on this Account's Transactions. If a Transaction for this account
            // is void, just ignore it because it didn't happen
            transactions.ForEach(
                delegate(Transaction t)
                {
                    if (!t.IsVoid)
                    {
                        _closingBalance += t.Amount;
                    }
                }
            );
        }

        public List<Transaction> Transactions
        {
            get
            {
                return _transactions;
            }
            set
            {
                _transactions = value;
            }
        }

        /// <summary>
        /// Builds from stored values without setting dirty flags, so a freshly loaded account is
        /// not written back.
        /// </summary>
        public Account(int id, string name, string accountNumber,
            float openingBalance, bool isClosed)
        {
            _id = id;
            _name = name;
            _accountNumber = accountNumber;
            _openingBalance = openingBalance;
            _isClosed = isClosed;
        }

        public Account()
        {
            _id = 0;
        }

        // Creates a string containing the error message if this 
        // Account isn't valid and ready for saving to the database
        // or empty if everything is OK.
        public string Validate(List<Account> listToSearch)
        {
            StringBuilder returnValue = new StringBuilder();

            if (String.IsNullOrEmpty(_name))
            {
                returnValue.Append("You must specify a name for the account");
            }
            else if (ExistsByName(listToSearch))
            {
                returnValue.Append("The name you specified already exists");
            }

            // Make sure the Account Number isn't used by another account
            if (ExistsByAccountNumber(listToSearch) &&
                (!String.IsNullOrEmpty(_accountNumber.Trim())))
            {
                returnValue.Append("The account number you specified already " +
                    "exists");
            }

            return returnValue.ToString();
        }

        private bool ExistsByName(List<Account> listToSearch)
        {
            return (listToSearch.Exists(
                    delegate(Account a)
                    {
                        // Case-insensitive and ignores this account's own row by Id. Only this
                        // name is trimmed, so " Cash" still matches a stored "Cash".
                        return (a.Name.ToUpper() == _name.Trim().ToUpper()) &&
                            (a.Id != _id);
                    }
                )
            );
        }

        private bool ExistsByAccountNumber(List<Account> listToSearch)
        {
            return (listToSearch.Exists(
                    delegate(Account a)
                    {
                        // AccountNumber is a nullable field in the database.
                        // Only compare when both _accountNumber and
                        // a.AccountNumber are set, so neither can cause a
                        // null reference exception
                        if ((!String.IsNullOrEmpty(_accountNumber)) &&
                            (!String.IsNullOrEmpty(a.AccountNumber)))
                        {
                            // Uses the same rule as names: case-insensitive, only this side
                            // trimmed, and this account's own Id excluded.
                            return (a.AccountNumber.ToUpper() ==
                                                    _accountNumber.Trim().ToUpper()) &&
                                (a.Id != _id);
                        }
                        else
                        {
                            // If either is not set they can't match
                            return false;
                        }
                    }
                )
            );
        }

        public object Clone()
        {
            // A shallow copy: the clone shares the same Transactions list, and its dirty flags
            // start false.
            return new Account(Id, Name, AccountNumber, OpeningBalance,
                IsClosed)
                {
                    Transactions = this.Transactions
                };
        }

        #region IEquatable<Account> Members

        public bool Equals(Account other)
        {
            // Identity is by Id alone, so two unsaved accounts (Id 0) are equal; a null other
            // throws.
            return this._id == other.Id;
        }

        #endregion
    }
}
