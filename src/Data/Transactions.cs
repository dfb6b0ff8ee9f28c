/*
 * Reads, inserts and updates rows of the Transaction table in a SQL Server Compact database,
 * opening a new connection from the connection string resource on every call and closing it in a
 * finally block. GetList joins each row to its payee's name and builds Transaction objects for one
 * account in date order. Add and Update can first create a payee through AddPayee when PayeeId is
 * 0. In that case the payee insert and the transaction write share one connection and one database
 * transaction, which is committed at the end or rolled back on any exception. Add reads the new
 * row's identity back through SharedData on that same connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using MobileWallet.Business;
using MobileWallet.Properties;

namespace MobileWallet.Data
{
    public class Transactions
    {
        /// <summary>
        /// Reads only the transaction columns plus the payee name. accountId and accountName are
        /// copied into every object as given, not read from the row. When the account has no rows,
        /// the result is an empty list rather than null.
        /// </summary>
        public List<Transaction> GetList(int accountId, string accountName)
        {
            // The parameters are positional "?" markers, bound in the order they are added.
            // [Transaction] is bracketed because TRANSACTION is a reserved word in SQL. The inner
            // join leaves out any row whose PayeeId has no matching Payee.
            const string SELECT_SQL =
                @"SELECT
                    [Transaction].Id, 
	                DateAdded, 
	                PayeeId,
	                Name AS PayeeName,
	                Amount,
                    MarkedAs
                FROM
	                [Transaction]
                    INNER JOIN Payee ON [Transaction].PayeeId = Payee.Id
                WHERE
	                AccountId = ?
                ORDER BY
	                DateAdded";

            // These are declared as null outside the try so that the finally block can tell which
            // objects were created before a failure and dispose only those.
            SqlCeConnection connection = null;
            SqlCeCommand selectCommand = null;
            SqlCeParameter parameter;
            SqlCeDataReader dataReader = null;

            try
            {
                connection = new SqlCeConnection(Resources.ConnectionString);
                connection.Open();

                selectCommand = new SqlCeCommand(SELECT_SQL, connection);
                selectCommand.CommandType = CommandType.Text;

                parameter = new SqlCeParameter();
                parameter.DbType = DbType.Int32;
                parameter.Value = accountId;
                selectCommand.Parameters.Add(parameter);

                dataReader = selectCommand.ExecuteReader();

                Transaction transactionObject;
                List<Transaction> results = new List<Transaction>();

                while (dataReader.Read())
                {
                    // Amount is read as a double and narrowed to float. MarkedAs is read as a byte
                    // and cast directly to the enum, so a stored number with no named member still
                    // comes through as an unnamed enum value.
                    transactionObject = new Transaction(Convert.ToInt32(dataReader["Id"]), Convert.ToDateTime(dataReader["DateAdded"]), accountId, accountName, Convert.ToInt32(dataReader["PayeeId"]), dataReader["PayeeName"].ToString(), (float)Convert.ToDouble(dataReader["Amount"]), (Transaction.MarkedAsOptions)Convert.ToByte(dataReader["MarkedAs"]));
                    results.Add(transactionObject);
                }

                // The list is fully filled before the return, so the reader and connection that
                // the finally block disposes are no longer needed by the caller.
                return results;
            }
            finally
            {
                // Disposal runs from the inside out: first the reader, then the command, then the
                // connection.
                if (dataReader != null)
                {
                    if (!dataReader.IsClosed)
                    {
                        dataReader.Close();
                    }

                    dataReader.Dispose();
                }
                if (selectCommand != null)
                {
                    selectCommand.Dispose();
                }
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }

                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes only the mark, whether or not the object is dirty, and without a database
        /// transaction. The count of affected rows is ignored, so an Id with no row changes nothing
        /// and raises no error.
        /// </summary>
        public void UpdateMarkedAs(Transaction recordToUpdate)
        {
            const string UPDATE_SQL =
                @"UPDATE
	                [Transaction]
                SET
                    MarkedAs = ?
                WHERE
	                Id = ?";

            SqlCeConnection connection = null;
            SqlCeCommand updateCommand = null;

            try
            {
                connection = new SqlCeConnection(Resources.ConnectionString);
                connection.Open();

                updateCommand = new SqlCeCommand(UPDATE_SQL, connection);
                updateCommand.CommandType = CommandType.Text;

                // Parameters must be added in the order of the markers: MarkedAs first, then Id.
                SqlCeParameter parameter = new SqlCeParameter();
                parameter.DbType = DbType.Byte;
                // The enum is stored as its numeric value in a byte column, matching the
                // Convert.ToByte read in GetList.
                parameter.Value = Convert.ToByte(recordToUpdate.MarkedAs);
                updateCommand.Parameters.Add(parameter);

                parameter = new SqlCeParameter();
                parameter.DbType = DbType.Int32;
                parameter.Value = recordToUpdate.Id;
                updateCommand.Parameters.Add(parameter);

                updateCommand.ExecuteNonQuery();
            }
            finally
            {
                if (updateCommand != null)
                {
                    updateCommand.Dispose();
                }
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }

                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds the specified transaction
        /// </summary>
        public void Add(Transaction transactionToAdd)
        {
            // Neither Id nor MarkedAs is written. The Id is read back after the insert, and the
            // in-memory mark is not stored by this method.
            const string INSERT_SQL =
                @"INSERT INTO [Transaction] (
	                DateAdded,
	                AccountId,
	                PayeeId,
	                Amount
                ) VALUES (
	                ?,
	                ?,
	                ?,
	                ?
                )";

            SqlCeConnection connection = null;
            // This stays null unless a payee has to be created, which is why the commit, rollback
            // and dispose steps all check it.
            SqlCeTransaction dbTransaction = null;
            SqlCeCommand insertCommand = null;

            try
            {
                connection = new SqlCeConnection(Resources.ConnectionString);
                connection.Open();

                insertCommand = new SqlCeCommand(INSERT_SQL, connection);
                insertCommand.CommandType = CommandType.Text;

                // add payee first, if we need to
                if (transactionToAdd.PayeeId == 0)
                {
                    //start a transaction within the code for nested code statements
                    dbTransaction = connection.BeginTransaction();
                    insertCommand.Transaction = dbTransaction;

                    // AddPayee sets transactionToAdd.PayeeId, so it must run before the PayeeId
                    // parameter below reads that value.
                    this.AddPayee(transactionToAdd, connection, dbTransaction);
                }

                SqlCeParameter parameter = new SqlCeParameter();
                parameter.DbType = DbType.DateTime;
                parameter.Value = transactionToAdd.DateAdded;
                insertCommand.Parameters.Add(parameter);

                parameter = new SqlCeParameter();
                parameter.DbType = DbType.Int32;
                parameter.Value = transactionToAdd.AccountId;
                insertCommand.Parameters.Add(parameter);

                parameter = new SqlCeParameter();
                parameter.DbType = DbType.Int32;
                // Holds either the caller's payee or the one just created by AddPayee.
                parameter.Value = transactionToAdd.PayeeId;
                insertCommand.Parameters.Add(parameter);

                parameter = new SqlCeParameter();
                // DbType.Single matches the float Amount.
                parameter.DbType = DbType.Single;
                parameter.Value = transactionToAdd.Amount;
                insertCommand.Parameters.Add(parameter);

                insertCommand.ExecuteNonQuery();

                SharedData sharedData = new SharedData();
                // Called right after the insert, on the same connection and with the same
                // transaction (null when no payee was added). Its result becomes the object's Id.
                transactionToAdd.Id = sharedData.GetLastIdentity(connection, dbTransaction);

                // The commit happens only when a payee was added; otherwise the single insert ran
                // on its own without a transaction.
                if (dbTransaction != null)
                {
                    dbTransaction.Commit();
                }
            }
            catch
            {
                // Rolling back also undoes the payee insert. The object keeps any PayeeId that
                // AddPayee already assigned, and throw rethrows the original exception unchanged.
                if (dbTransaction != null)
                {
                    dbTransaction.Rollback();
                }

                throw;
            }
            finally
            {
                if (insertCommand != null)
                {
                    insertCommand.Dispose();
                }
                // The transaction is disposed before its connection is closed.
                if (dbTransaction != null)
                {
                    dbTransaction.Dispose();
                }
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }

                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Rewrites the date, payee and amount of an existing row and clears its stored mark to 0.
        /// AccountId is left untouched. Objects that are not dirty return early without touching
        /// the database.
        /// </summary>
        public void Update(Transaction transactionToUpdate)
        {
            const string UPDATE_SQL =
                @"UPDATE
	                [Transaction]
                SET
	                DateAdded = ?,
	                PayeeId = ?,
	                Amount = ?,
                    MarkedAs = 0
                WHERE
	                Id = ?";

            SqlCeConnection connection = null;
            SqlCeTransaction dbTransaction = null;
            SqlCeCommand updateCommand = null;

            try
            {
                // This return is inside the try, so the finally block still runs, but every
                // resource is still null and nothing is disposed.
                if (!transactionToUpdate.IsDirty)
                {
                    return;
                }

                connection = new SqlCeConnection(Resources.ConnectionString);
                connection.Open();

                updateCommand = new SqlCeCommand(UPDATE_SQL, connection);
                updateCommand.CommandType = CommandType.Text;

                // add payee first, if we need to
                if (transactionToUpdate.PayeeId == 0)
                {
                    //start a transaction within the code for nested code statements
                    dbTransaction = connection.BeginTransaction();
                    updateCommand.Transaction = dbTransaction;

                    // As in Add, this must come before the PayeeId parameter is built, because it
                    // replaces a PayeeId of 0 with the new payee's Id.
                    this.AddPayee(transactionToUpdate, connection, dbTransaction);
                }

                SqlCeParameter parameter = new SqlCeParameter();
                parameter.DbType = DbType.DateTime;
                parameter.Value = transactionToUpdate.DateAdded;
                updateCommand.Parameters.Add(parameter);

                parameter = new SqlCeParameter();
                parameter.DbType = DbType.Int32;
                parameter.Value = transactionToUpdate.PayeeId;
                updateCommand.Parameters.Add(parameter);

                parameter = new SqlCeParameter();
                parameter.DbType = DbType.Single;
                parameter.Value = transactionToUpdate.Amount;
                updateCommand.Parameters.Add(parameter);

                parameter = new SqlCeParameter();
                parameter.DbType = DbType.Int32;
                // Id is added last because it binds to the WHERE marker.
                parameter.Value = transactionToUpdate.Id;
                updateCommand.Parameters.Add(parameter);

                updateCommand.ExecuteNonQuery();

                // The commit happens only when a payee was created. Otherwise the update ran
                // without a transaction.
                if (dbTransaction != null)
                {
                    dbTransaction.Commit();
                }

                // The in-memory mark, reconciled or void, is cleared as the row's is, and only after
                // the write and commit succeed.
                transactionToUpdate.MarkedAs = Transaction.MarkedAsOptions.Unmarked;
            }
            catch
            {
                if (dbTransaction != null)
                {
                    dbTransaction.Rollback();
                }

                throw;
            }
            finally
            {
                if (updateCommand != null)
                {
                    updateCommand.Dispose();
                }
                if (dbTransaction != null)
                {
                    dbTransaction.Dispose();
                }
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }

                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds a Payee from the transaction's PayeeName and adds it on the caller's connection
        /// and transaction so it joins their commit or rollback. It then copies the new payee's Id
        /// back into the transaction object.
        /// </summary>
        private void AddPayee(Transaction transactionObject, SqlCeConnection connection, SqlCeTransaction dbTransaction)
        {
            Payees payees = new Payees();
            Payee newPayee = new Payee(transactionObject.PayeeName);
            payees.Add(newPayee, connection, dbTransaction);

            transactionObject.PayeeId = newPayee.Id;
        }
    }
}
