/*
 * Reads all Payee rows and inserts new ones in a SQL Server Compact database. GetList opens and
 * closes its own connection and returns payees in no set order, since the query has no ORDER BY.
 * Add instead works on a connection and transaction owned by the caller, so several inserts can
 * share one transaction. The caller must have the connection open and must commit or roll back
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using MobileWallet.Properties;
using MobileWallet.Business;

namespace MobileWallet.Data
{
    public class Payees
    {
        public List<Payee> GetList()
        {
            string query = "SELECT " +
                                  " Id, " +
                                  " Name " +
                                  "FROM " +
                                  " Payee";

            using (SqlCeConnection connection = new SqlCeConnection(Resources.ConnectionString))
            {
                connection.Open();
                using (SqlCeCommand command = new SqlCeCommand(query, connection))
                {
                    command.CommandType = CommandType.Text;
                    using (SqlCeDataReader values = command.ExecuteReader())
                    {
                        Payee fromDataReader;
                        List<Payee> returnValue = new List<Payee>();
                        while (values.Read())
                        {
                            // Convert.ToString turns a NULL Name into an empty string rather than
                            // null.
                            fromDataReader = new Payee
                                (Convert.ToInt32(values["Id"]),
                                    Convert.ToString(values["Name"]));
                            returnValue.Add(fromDataReader);
                        }
                        return returnValue;
                    }
                }
            }
        }

        /// <summary>
        /// The connection must be open and the transaction must belong to it. recordToAdd.Id is set
        /// from GetLastIdentity right after the insert, and a later rollback by the caller does not
        /// reset that Id.
        /// </summary>
        public void Add(Payee recordToAdd, SqlCeConnection connection, SqlCeTransaction transaction)
        {
            // Since this method uses an externaly provided connection
            // and transaction, it neither opens nor closes the 
            // connection, nor does it commit or roll back the 
            // transaction.

            string insertQuery = "INSERT INTO " +
                                    "Payee " +
                                    "( " +
                                        "Name " +
                                    ") " +
                                    "VALUES " +
                                    "( " +
                                        "?" +
                                    ")";

            using (SqlCeCommand command = new SqlCeCommand(insertQuery, connection))
            {
                command.CommandType = CommandType.Text;
                // Enlisting the command in the caller's transaction makes the insert commit or
                // roll back along with it.
                command.Transaction = transaction;
                SqlCeParameter newParam;

                // add [Name]
                newParam = new SqlCeParameter();
                newParam.DbType = DbType.String;
                newParam.Size = 50;
                // A null Name throws here, before anything is inserted.
                newParam.Value = recordToAdd.Name.Trim();
                command.Parameters.Add(newParam);

                command.ExecuteNonQuery();

                SharedData shared = new SharedData();
                recordToAdd.Id = shared.GetLastIdentity(connection, transaction);
            }
        }
    }
}
