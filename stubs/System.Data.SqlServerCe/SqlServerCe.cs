// Stand-in for the SQL Server Compact data provider (System.Data.SqlServerCe), which does not exist
// on this machine. It offers only the members that the program's Data classes call and hands the
// work on to SQLite through Mono.Data.Sqlite. The program's SQL runs as written, but for the two
// SQL Server Compact forms that SQLite lacks: SELECT @@IDENTITY and INFORMATION_SCHEMA.TABLES.
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        public SqlCeConnection(string connectionString)
        {
            Inner = new SqliteConnection(connectionString);
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(Inner.BeginTransaction());
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public sealed class SqlCeTransaction : IDisposable
    {
        internal readonly SqliteTransaction Inner;

        internal SqlCeTransaction(SqliteTransaction inner)
        {
            Inner = inner;
        }

        public void Commit()
        {
            Inner.Commit();
        }

        public void Rollback()
        {
            Inner.Rollback();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public sealed class SqlCeCommand : IDisposable
    {
        private readonly SqliteCommand _inner;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            _inner = new SqliteCommand(ToSqlite(commandText), connection.Inner);
            Parameters = new SqlCeParameterCollection(_inner.Parameters);
        }

        public CommandType CommandType
        {
            get { return _inner.CommandType; }
            set { _inner.CommandType = value; }
        }

        public SqlCeTransaction Transaction
        {
            set { _inner.Transaction = value == null ? null : value.Inner; }
        }

        public SqlCeParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            return _inner.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return _inner.ExecuteScalar();
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(_inner.ExecuteReader());
        }

        public SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            return new SqlCeDataReader(_inner.ExecuteReader(behavior));
        }

        public void Dispose()
        {
            _inner.Dispose();
        }

        /// <summary>
        /// The identity of the last insert on this connection is SQLite's last_insert_rowid(), and
        /// the list of tables is SQLite's own sqlite_master.
        /// </summary>
        private static string ToSqlite(string sql)
        {
            return sql.Replace("@@IDENTITY", "last_insert_rowid()")
                .Replace("INFORMATION_SCHEMA.TABLES",
                    "(SELECT name AS TABLE_NAME FROM sqlite_master WHERE type = 'table')");
        }
    }

    /// <summary>
    /// Parameters bind in the order they are added, one to each ? mark.
    /// </summary>
    public sealed class SqlCeParameterCollection
    {
        private readonly SqliteParameterCollection _inner;

        internal SqlCeParameterCollection(SqliteParameterCollection inner)
        {
            _inner = inner;
        }

        public void Add(SqlCeParameter parameter)
        {
            _inner.Add(parameter.Inner);
        }
    }

    public sealed class SqlCeParameter
    {
        internal readonly SqliteParameter Inner = new SqliteParameter();

        public DbType DbType
        {
            get { return Inner.DbType; }
            set { Inner.DbType = value; }
        }

        public int Size
        {
            get { return Inner.Size; }
            set { Inner.Size = value; }
        }

        public object Value
        {
            get { return Inner.Value; }
            set { Inner.Value = value; }
        }
    }

    public sealed class SqlCeDataReader : IDisposable
    {
        private readonly SqliteDataReader _inner;

        internal SqlCeDataReader(SqliteDataReader inner)
        {
            _inner = inner;
        }

        public object this[string name]
        {
            get { return _inner[name]; }
        }

        public bool IsClosed
        {
            get { return _inner.IsClosed; }
        }

        public bool Read()
        {
            return _inner.Read();
        }

        public void Close()
        {
            _inner.Close();
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }
}
