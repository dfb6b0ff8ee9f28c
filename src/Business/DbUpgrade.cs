using System;
using System.Collections.Generic;
using System.Reflection;

namespace MobileWallet.Business
{
    /// <summary>
    /// This class updates the structure of the Database.
    /// </summary>
    public class DbUpgrade
    {
        /// <summary>
        /// Check whether the database is older than the current version of the Mobile Wallet application.
        /// </summary>
        /// <param name="dbBuildNumber">Current DB version (according to DbVersion table)</param>
        /// <returns>True if the database needs to be upgraded</returns>
        public bool NeedsUpgrade(int dbBuildNumber)
        {
            return (dbBuildNumber < Assembly.GetExecutingAssembly().GetName().Version.Build);
        }

        /// <summary>
        /// Get SQL Statement(s) that need to be executed to upgrade the database to the current version
        /// of the Mobile Wallet application.
        /// </summary>
        /// <param name="dbBuildNumber">Current DB version (according to DbVersion table)</param>
        /// <returns>SQL Statement(s) that need to be executed to upgrade the database</returns>
        /// <remarks>
        /// Revisions under v0.3.2 aren't supported. Please manually upgrade old databases to at least 0.3.2 before
        /// using with newer versions.
        /// </remarks>
        public List<string> GetUpgradeStatements (int dbBuildNumber)
        {
            List<string> sql;

            bool dbVersionExistedBefore = false;

            sql = new List<string>();

            // version 0.3.2 didn't have DbVersion or the IsClosed column.
            if (dbBuildNumber == 0)
            {
                // only 0.3.2 (and older revisions) reach here.
                sql.Add("CREATE TABLE DbVersion (Version int NOT NULL)");
                
                // True means the table is created in this same batch, so the version row must be
                // inserted rather than updated.
                dbVersionExistedBefore = true;
                
                // For the Account table...
                sql.Add("ALTER TABLE Account ADD COLUMN IsClosed bit NOT NULL DEFAULT 0");

                // For the Transaction table...
                sql.Add("ALTER TABLE [Transaction] ADD COLUMN MarkedAs tinyint NOT NULL DEFAULT 0");
                // This must run before the drop, or the reconciled flags are lost. They are copied
                // as MarkedAs 1.
                sql.Add("UPDATE [Transaction] SET MarkedAs = 1 WHERE IsReconciled = 1");
                sql.Add("ALTER TABLE [Transaction] DROP COLUMN IsReconciled");
            }

            if (dbVersionExistedBefore) // we DON'T have the DbVersion table.
            {
                // The statements must run in list order. This final row records the current build,
                // so NeedsUpgrade returns false on the next launch.
                sql.Add("INSERT INTO DbVersion VALUES(" + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + ")");
            }
            else // We already have a DbVersion.
            {
                sql.Add("UPDATE DbVersion SET Version = " + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString());
            }

            return sql;
        }
    }    
}
