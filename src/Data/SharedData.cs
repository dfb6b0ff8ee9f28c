/*
 * Reads the last identity value generated on a connection with SELECT @@IDENTITY. It must run on
 * the same connection right after the insert whose new key is wanted, passing that insert's
 * transaction when there is one.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;

namespace MobileWallet.Data
{
    public class SharedData
    {
        public int GetLastIdentity(SqlCeConnection connection)
        {
            return GetLastIdentity(connection, null);
        }

        /// <summary>
        /// The command is disposed in finally whether ExecuteScalar succeeds or throws. The
        /// one-argument overload passes null, which leaves the command without a transaction.
        /// </summary>
        public int GetLastIdentity(SqlCeConnection connection, SqlCeTransaction transaction)
        {
            SqlCeCommand command = null;

            try
            {
                command = new SqlCeCommand("SELECT @@IDENTITY", connection);
                command.CommandType = CommandType.Text;

                if (transaction != null)
                {
                    command.Transaction = transaction;
                }

                return Convert.ToInt32(command.ExecuteScalar());
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }
    }
}
