/*
 * Reads, inserts and updates rows of the Account table in a SQL Server Compact database,
 * converting between rows and Account objects. Each method opens its own connection from
 * Resources.ConnectionString and closes it through using blocks, so no connection or transaction
 * is shared between calls. GetList builds Account objects from every row. Update writes an
 * existing row back only when IsDirty is set. Add inserts a new row and then copies the value from
 * GetLastIdentity into the object's Id. Both writes clear IsDirty only after the statement has run
 * without throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using MobileWallet.Properties;
using MobileWallet.Business;

namespace MobileWallet.Data
{
    /// <summary>
    /// Holds no state, so a new instance can be created for each call.
    /// </summary>
    public class Accounts
    {
        /// <summary>
        /// Returns a new list on each call, sorted by Name by the query; Transactions stays null on
        /// every returned Account because the constructor used here does not set it.
        /// </summary>
        public List<Account> GetList()
        {
            // Selects all records from [Account] to be bound
            // to the DataGrid, but DOES NOT GET ACCOUNT HISTORY
            string query = "SELECT " +
                                  " Id, " +
                                  " Name, " +
                                  " AccountNumber, " +
                                  " OpeningBalance, " +
                                  " IsClosed " +
                                  "FROM " +
                                  " Account " +
                                  "ORDER BY " +
                                  " Name";

            using (SqlCeConnection connection = new SqlCeConnection(Resources.ConnectionString))
            {
                connection.Open();
                using (SqlCeCommand command = new SqlCeCommand(query, connection))
                {
                    command.CommandType = CommandType.Text;
                    // SingleResult tells the provider that only one result set is expected from
                    // this single SELECT.
                    using (SqlCeDataReader values =
                        command.ExecuteReader(CommandBehavior.SingleResult))
                    {
                        Account fromDataReader;
                        List<Account> returnValue = new List<Account>();
                        while (values.Read())
                        {
                            // A NULL AccountNumber becomes null, which Convert.ToString(object)
                            // turns into an empty string; Update and Add write an empty number
                            // back as NULL, so the column round-trips. OpeningBalance is read as a
                            // double and narrowed to float, so digits beyond float precision are
                            // lost.
                            fromDataReader = new Account
                                (Convert.ToInt32(values["Id"]),
                                    values["Name"].ToString(),
                                    Convert.ToString(Convert.IsDBNull(values["AccountNumber"]) ? 
                                        null :
                                        values["AccountNumber"]),
                                    (float)Convert.ToDouble(values["OpeningBalance"]),
                                    Convert.ToBoolean(values["IsClosed"]));

                            returnValue.Add(fromDataReader);
                        }
                        // Returning inside the using blocks still disposes the reader, the command
                        // and the connection, in that order.
                        return returnValue;
                    }
                }
            }
        }

        /// <summary>
        /// Writes all four columns for the row whose Id matches, not only the changed ones; an
        /// Account whose IsDirty is false causes no database access at all.
        /// </summary>
        public void Update(Account accountToUpdate)
        {
            // Only update the database if the account's data has been changed.
            if (accountToUpdate.IsDirty)
            {
                // The ? placeholders are positional, so the parameters below must be added in
                // exactly this order: Name, AccountNumber, OpeningBalance, IsClosed, then Id.
                // Otherwise the values land in the wrong columns.
                string updateQuery = "UPDATE " +
                                        "Account " +
                                        "SET " +
                                        " Name = ?, " +
                                        "AccountNumber = ?," +
                                        " OpeningBalance = ?, " +
                                        " IsClosed = ? " +
                                        "WHERE " +
                                        " Id = ?";

                using (SqlCeConnection connection = new SqlCeConnection(Resources.ConnectionString))
                {
                    connection.Open();
                    using (SqlCeCommand command = new SqlCeCommand(updateQuery, connection))
                    {
                        command.CommandType = CommandType.Text;
                        SqlCeParameter newParam;

                        // add [Name]
                        newParam = new SqlCeParameter();
                        newParam.DbType = DbType.String;
                        newParam.Size = 50;
                        // Name is stored trimmed; a null Name throws here, before the command
                        // runs.
                        newParam.Value = accountToUpdate.Name.Trim();
                        command.Parameters.Add(newParam);

                        // add [AccountNumber]
                        newParam = new SqlCeParameter();
                        newParam.DbType = DbType.String;
                        newParam.Size = 50;
                        // A null or empty number is stored as NULL. A whitespace-only number such
                        // as "   " passes this test, so it is trimmed and stored as an empty
                        // string rather than NULL.
                        if (String.IsNullOrEmpty(accountToUpdate.AccountNumber))
                        {
                            newParam.Value = DBNull.Value;
                        }
                        else
                        {
                            newParam.Value = accountToUpdate.AccountNumber.Trim();
                        }
                        command.Parameters.Add(newParam);

                        // add [OpeningBalance]
                        newParam = new SqlCeParameter();
                        newParam.DbType = DbType.Single;
                        newParam.Value = accountToUpdate.OpeningBalance;
                        command.Parameters.Add(newParam);

                        // add [IsClosed]
                        newParam = new SqlCeParameter();
                        newParam.DbType = DbType.Boolean;
                        newParam.Value = accountToUpdate.IsClosed;
                        command.Parameters.Add(newParam);

                        // add [Id]
                        newParam = new SqlCeParameter();
                        newParam.DbType = DbType.Int32;
                        newParam.Value = accountToUpdate.Id;
                        command.Parameters.Add(newParam);

                        // If this throws, the IsDirty reset below is skipped and the change can be
                        // saved again later. On success only IsDirty is cleared; NameIsDirty and
                        // IsClosedDirty keep their values.
                        command.ExecuteNonQuery();

                        // If we got this far at this point the Account is no
                        // different from what it is in the database
                        accountToUpdate.IsDirty = false;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts whatever IsDirty holds. Id is left out of the column list and is filled in
        /// afterwards from GetLastIdentity.
        /// </summary>
        public void Add(Account accountToAdd)
        {
            // Sets up and executes the INSERT command used to
            // add a new Account to the database.

            string insertQuery = "INSERT INTO " +
                                    "Account " +
                                    "( " +
                                        "Name, " +
                                        " AccountNumber, " +
                                        " OpeningBalance, " +
                                        " IsClosed " +
                                    ") " +
                                    "VALUES " +
                                    "( " +
                                        "?, " +
                                        " ?, " +
                                        " ?, " +
                                        " ? " +
                                    ") ";

            using (SqlCeConnection connection = new SqlCeConnection(Resources.ConnectionString))
            {
                connection.Open();
                using (SqlCeCommand command = new SqlCeCommand(insertQuery, connection))
                {
                    command.CommandType = CommandType.Text;
                    SqlCeParameter newParam;

                    // add [Name]
                    newParam = new SqlCeParameter();
                    newParam.DbType = DbType.String;
                    newParam.Size = 50;
                    // The same trimming and NULL rules as in Update apply. For example, "  Savings
                    // " is saved as "Savings", and a null or empty AccountNumber is saved as NULL.
                    newParam.Value = accountToAdd.Name.Trim();
                    command.Parameters.Add(newParam);

                    // add [AccountNumber]
                    newParam = new SqlCeParameter();
                    newParam.DbType = DbType.String;
                    newParam.Size = 50;
                    if (String.IsNullOrEmpty(accountToAdd.AccountNumber))
                    {
                        newParam.Value = DBNull.Value;
                    }
                    else
                    {
                        newParam.Value = accountToAdd.AccountNumber.Trim();
                    }
                    command.Parameters.Add(newParam);

                    // add [OpeningBalance]
                    newParam = new SqlCeParameter();
                    newParam.DbType = DbType.Single;
                    newParam.Value = accountToAdd.OpeningBalance;
                    command.Parameters.Add(newParam);

                    // add [IsClosed]
                    newParam = new SqlCeParameter();
                    newParam.DbType = DbType.Boolean;
                    newParam.Value = accountToAdd.IsClosed;
                    command.Parameters.Add(newParam);

                    // If the insert throws, Id and IsDirty are left unchanged on accountToAdd.
                    command.ExecuteNonQuery();

                    // Update Account's ID from the recently-added database record.
                    SharedData shared = new SharedData();
                    // GetLastIdentity is called on the same connection after the insert and before
                    // the using block disposes that connection; the int it returns becomes
                    // accountToAdd.Id.
                    int identityValue = shared.GetLastIdentity(connection);
                    accountToAdd.Id = identityValue;
                    // Update IsDirty on this Account to reflect that it's been updated
                    // to the database.
                    accountToAdd.IsDirty = false;
                }
            }
        }
    }
}
