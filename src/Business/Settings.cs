/*
 * Stores form layout and display preferences as named values under one registry key, reading with
 * Registry.GetValue and writing with Registry.SetValue, which creates the key on first write.
 * Getters pass the result through Convert, so a value never written reads as 0 or false: a missing
 * name returns the supplied default, and a missing key returns null, which Convert maps to 0 or
 * false.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using MobileWallet.Properties;

namespace MobileWallet.Business
{
    public static class Settings
    {
        /// <summary>
        /// The hive is part of the path itself, which is the form the static Registry.GetValue and
        /// SetValue calls expect.
        /// </summary>
        private const string KEY_NAME = "HKEY_LOCAL_MACHINE\\Software\\Beldatra Downs\\Beldatra's Mobile Wallet";

        #region Main Form

        public static int MainFormColumnWidth0
        {
            get
            {
                return Convert.ToInt32(Registry.GetValue(KEY_NAME, "MainFormColumnWidth0", 0));
            }
            set
            {
                Registry.SetValue(KEY_NAME, "MainFormColumnWidth0", value);
            }
        }
        public static bool ShowClosedAccounts
        {
            get
            {
                return Convert.ToBoolean(Registry.GetValue(KEY_NAME, "ShowClosedAccounts", false));
            }
            set
            {
                Registry.SetValue(KEY_NAME, "ShowClosedAccounts", value);
            }
        }

        #endregion

        #region Transaction Form

        /// <summary>
        /// Each column has its own value name, made by appending the index, so index 2 reads
        /// TransactionFormColumnWidth2. The class holds no state, but callers still need an
        /// instance of it to use the indexer.
        /// </summary>
        public class TransactionFormColumnWidth
        {
            public int this[int index]
            {
                get
                {
                    return Convert.ToInt32(Registry.GetValue(KEY_NAME,
                        string.Concat("TransactionFormColumnWidth", index), 0));
                }
                set
                {
                    Registry.SetValue(KEY_NAME, string.Concat("TransactionFormColumnWidth", index), value);
                }
            }
        }
        public static bool ShowVoidTransactions
        {
            get
            {
                return Convert.ToBoolean(Registry.GetValue(KEY_NAME, "ShowVoidTransactions", false));
            }
            set
            {
                Registry.SetValue(KEY_NAME, "ShowVoidTransactions", value);
            }
        }

        #endregion
    }
}
