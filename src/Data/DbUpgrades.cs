/*
 * Reads the schema version of a SQL Server Compact database and applies upgrade SQL inside one
 * transaction. Each method opens and disposes its own connection from the resource connection
 * string, so the two share no state beyond the Progress event.
 */
namespace MobileWallet.Data
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlServerCe;

    public class DbUpgrades
    {
        /// <summary>
        /// Raised once after each upgrade statement runs without error, with empty EventArgs.
        /// Subscribers can count events against the statement list's length.
        /// </summary>
        public event EventHandler Progress;

        /// <summary>
        /// Get the current database version from the DB.
        /// </summary>
        /// <returns>Database version number</returns>
        public int GetDbBuildNumber()
        {
            string sql;
            SqlCeConnection connection = null;
            SqlCeCommand command = null;

            try
            {
                // This checks that the DbVersion table exists before reading it, so a database
                // without that table reports version 0 instead of failing on a missing table.
                sql = "SELECT " +
                      " COUNT(TABLE_NAME) " +
                      "FROM " +
                      " INFORMATION_SCHEMA.TABLES " +
                      "WHERE " +
                      " TABLE_NAME = 'DbVersion'";

                connection = new SqlCeConnection(Properties.Resources.ConnectionString);
                connection.Open();

                command = new SqlCeCommand(sql, connection);
                command.CommandType = CommandType.Text;

                int tableCount = Convert.ToInt32(command.ExecuteScalar());

                // Returning here still runs the finally block, which disposes the command and
                // connection.
                if (tableCount == 0) return 0;

                // ExecuteScalar takes the first column of the first row, so only one row's Version
                // is used. An empty table gives null, which Convert.ToInt32 turns into 0.
                sql = "SELECT " +
                      " Version " +
                      "FROM " +
                      " DbVersion ";

                // The first command is disposed before it is replaced; the second is disposed in
                // finally.
                command.Dispose();
                command = new SqlCeCommand(sql, connection);
                command.CommandType = CommandType.Text;

                return Convert.ToInt32(command.ExecuteScalar());
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }

                if (connection != null)
                {
                    // The connection is closed before being disposed. It may already be closed if
                    // Open threw.
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }

                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Upgrade the database by executing the given list of SQL statements.
        /// </summary>
        /// <param name="upgradeStatements">List of SQL statements</param>
        public void UpgradeDatabase(List<string> upgradeStatements)
        {
            SqlCeTransaction transaction = null;
            SqlCeConnection connection = null;
            SqlCeCommand command = null;

            try
            {
                connection = new SqlCeConnection(Properties.Resources.ConnectionString);
                connection.Open();

                // Every statement runs in this transaction, so either all of them commit or none
                // do.
                transaction = connection.BeginTransaction();

                // The lambda captures the outer command variable, so the finally block disposes
                // whichever command ran last. An empty list commits without raising Progress.
                upgradeStatements.ForEach(sql =>
                    {
                        // The previous statement's command is disposed before it is replaced; the
                        // last one is disposed in finally.
                        if (command != null)
                        {
                            command.Dispose();
                        }
                        command = new SqlCeCommand(sql, connection);
                        command.Transaction = transaction;
                        command.CommandType = CommandType.Text;
                        command.ExecuteNonQuery();

                        if (Progress != null)
                        {
                            // With three statements, three events fire, and the third comes before
                            // Commit. An event does not mean the change is committed yet.
                            Progress(this, new EventArgs());
                        }
                    });

                transaction.Commit();
            }
            catch (Exception)
            {
                // Rollback the transaction
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                // A bare throw rethrows the original exception after rollback and keeps its stack
                // trace.
                throw;
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }

                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }

                    connection.Dispose();
                }

                // The transaction is disposed last, after its connection is closed.
                if (transaction != null)
                {
                    transaction.Dispose();
                }
            }
        }
    }
}
