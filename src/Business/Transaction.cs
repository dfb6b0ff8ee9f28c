/*
 * Models one account transaction: its date, account, payee and amount, plus a single mark that is
 * reconciled, void or neither. The DateAdded, PayeeId and Amount setters raise IsDirty, and the
 * date or amount flag, only when the value actually changes. Constructors and Clone fill the
 * fields directly, so every flag starts false. Nothing here clears the flags; callers reset them
 * through their setters. Validate reports missing data as text, and FilterListForBinding drops
 * void entries from a list on request.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MobileWallet.Business
{
    public class Transaction : BaseBusiness, ICloneable, IEquatable<Transaction>
    {
        /// <summary>
        /// Set by any tracked change. AccountId, AccountName, PayeeName and the mark are not
        /// tracked and never set it.
        /// </summary>
        private bool _isDirty;
        private bool _dateAddedIsDirty;
        private bool _amountIsDirty;
        private DateTime _dateAdded;
        private int _accountId;
        private string _accountName;
        private int _payeeId;
        private string _payeeName;
        private float _amount;
        private MarkedAsOptions _markedAs;

        #region Properties

        public bool IsDirty
        {
            get
            {
                return this._isDirty;
            }
            set
            {
                this._isDirty = value;
            }
        }
        public bool DateAddedIsDirty
        {
            get
            {
                return this._dateAddedIsDirty;
            }
            set
            {
                this._dateAddedIsDirty = value;
            }
        }
        public bool AmountIsDirty
        {
            get
            {
                return this._amountIsDirty;
            }
            set
            {
                this._amountIsDirty = value;
            }
        }
        public DateTime DateAdded
        {
            get
            {
                return this._dateAdded;
            }
            set
            {
                // Only a real change marks the object, so assigning the same date leaves it clean.
                if (this._dateAdded != value)
                {
                    this._dateAdded = value;
                    this._isDirty = true;
                    this._dateAddedIsDirty = true;
                }
            }
        }
        public int AccountId
        {
            get
            {
                return this._accountId;
            }
            set
            {
                this._accountId = value;
            }
        }
        public string AccountName
        {
            get
            {
                return this._accountName;
            }
            set
            {
                this._accountName = value;
            }
        }
        public int PayeeId
        {
            get
            {
                return this._payeeId;
            }
            set
            {
                if (this._payeeId != value)
                {
                    this._payeeId = value;
                    this._isDirty = true;
                }
            }
        }
        public string PayeeName
        {
            get
            {
                return this._payeeName;
            }
            set
            {
                this._payeeName = value;
            }
        }
        public float Amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                // Exact float comparison: any difference, however small, marks the amount as
                // changed.
                if (this._amount != value)
                {
                    this._amount = value;
                    this._isDirty = true;
                    this._amountIsDirty = true;
                }
            }
        }
        public bool IsReconciled
        {
            get
            {
                return (this._markedAs == MarkedAsOptions.IsReconciled);
            }
            // Setting false clears whatever mark exists, so IsReconciled = false also removes a
            // void mark.
            set
            {
                if (value)
                {
                    this._markedAs = MarkedAsOptions.IsReconciled;
                }
                else
                {
                    this._markedAs = MarkedAsOptions.Unmarked;
                }
            }
        }
        public bool IsVoid
        {
            get
            {
                return (this._markedAs == MarkedAsOptions.IsVoid);
            }
            set
            {
                if (value)
                {
                    this._markedAs = MarkedAsOptions.IsVoid;
                }
                else
                {
                    this._markedAs = MarkedAsOptions.Unmarked;
                }
            }
        }
        /// <summary>
        /// One-character display value: 'R' when reconciled, 'V' when void, and a space when
        /// unmarked or for any other value cast into the enum.
        /// </summary>
        public char MarkedAsDisplay
        {
            get
            {
                switch (this._markedAs)
                {
                    case MarkedAsOptions.IsReconciled:
                        return 'R';

                    case MarkedAsOptions.IsVoid:
                        return 'V';

                    default:
                        return ' ';
                }
            }
        }
        public MarkedAsOptions MarkedAs
        {
            get
            {
                return this._markedAs;
            }
            set
            {
                this._markedAs = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// With voids included, the caller gets the same list instance back, so changes to it
        /// affect fullList. Otherwise FindAll builds a new list of only the non-void entries.
        /// </summary>
        public static List<Transaction> FilterListForBinding(List<Transaction> fullList, bool includeVoidTransactions)
        {
            if (includeVoidTransactions)
            {
                return fullList;
            }
            else
            {
                return fullList.FindAll(delegate(Transaction t) { return (!t.IsVoid); });
            }
        }

        #endregion

        #region Constructors

        public Transaction(int id, DateTime dateAdded,
            int accountId, string accountName,
            int payeeId, string payeeName,
            float amount, MarkedAsOptions markedAs)
        {
            this._id = id;
            this._dateAdded = dateAdded;
            this._accountId = accountId;
            this._accountName = accountName;
            this._payeeId = payeeId;
            this._payeeName = payeeName;
            this._amount = amount;
            this._markedAs = markedAs;
        }

        /// <summary>
        /// Starts a new entry dated now, with id 0, payee 0 and null name, amount 0 and Unmarked.
        /// Validate reports a missing payee until a payee name is set.
        /// </summary>
        public Transaction(int accountId, string accountName)
        {
            this._dateAdded = DateTime.Now;
            this._accountId = accountId;
            this._accountName = accountName;
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// Returns an empty string when valid. Otherwise the messages are joined with no separator;
        /// for example, a zero account id and no payee give both sentences run together.
        /// </summary>
        public string Validate()
        {
            // Note that this validation does not include some checks that can be
            // done in the gui, like negativity/positivity of amount

            StringBuilder message = new StringBuilder();

            if (this._accountId == 0)
            {
                message.Append("There is no account for this transaction!");
            }
            if (string.IsNullOrEmpty(this._accountName))
            {
                message.Append("The account for this transaction has no name!");
            }
            if (string.IsNullOrEmpty(this._payeeName))
            {
                message.Append("You must specify a payee for this transaction");
            }

            return message.ToString();
        }

        #endregion

        #region Clone & Equals

        /// <summary>
        /// The copy goes through the full constructor, so its dirty flags start false even if this
        /// instance is dirty.
        /// </summary>
        public object Clone()
        {
            return new Transaction(this.Id, this.DateAdded,
                this.AccountId, this.AccountName, this.PayeeId, this.PayeeName,
                this.Amount, this.MarkedAs);
        }

        /// <summary>
        /// Identity is the id alone, so two new entries that both have id 0 compare equal. A null
        /// argument throws NullReferenceException.
        /// </summary>
        public bool Equals(Transaction other)
        {
            return (this._id == other.Id);
        }

        #endregion

        /// <summary>
        /// A transaction carries exactly one of these values, so reconciled and void exclude each
        /// other.
        /// </summary>
        public enum MarkedAsOptions
        {
            Unmarked = 0,
            IsReconciled = 1,
            IsVoid = 2
        }
    }
}
