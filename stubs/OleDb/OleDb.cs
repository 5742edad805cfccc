// Stand-in for the Jet/ACE OLE DB provider (System.Data.OleDb), which Linux lacks and whose Mono
// types throw NotImplementedException. It hands the SQL to SQLite through Mono.Data.Sqlite: the
// connection string's Data Source names an SQLite file holding the same tables and columns as
// the Access file; Provider and password keys are ignored. Compiled into the converter's own
// assembly, so these types win over the framework's (warning CS0436).
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbException : Exception
    {
        public OleDbException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public static class OleDbSchemaGuid
    {
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
    }

    public class OleDbConnection
    {
        private readonly string dataSource;

        internal SqliteConnection SqliteConnection { get; private set; }

        public OleDbConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object source;
            dataSource = builder.TryGetValue("Data Source", out source) ? source.ToString() : string.Empty;
        }

        public void Open()
        {
            SqliteConnection = new SqliteConnection("Data Source=" + dataSource + ";FailIfMissing=True");
            try
            {
                SqliteConnection.Open();
                // SQLite reads the file only at the first statement: a file that isn't a
                // database fails here, as Jet fails at Open.
                using (var check = new SqliteCommand("SELECT count(*) FROM sqlite_master", SqliteConnection))
                {
                    check.ExecuteScalar();
                }
            }
            catch (SqliteException e)
            {
                SqliteConnection.Close();
                throw new OleDbException(e.Message, e);
            }
        }

        public void Close()
        {
            SqliteConnection.Close();
        }

        /// <summary>
        /// The Columns rowset (TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME) of the table
        /// that restrictions[2] names.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            var columns = new DataTable("Columns");
            columns.Columns.Add("TABLE_CATALOG");
            columns.Columns.Add("TABLE_SCHEMA");
            columns.Columns.Add("TABLE_NAME");
            columns.Columns.Add("COLUMN_NAME");
            using (var command = new SqliteCommand("SELECT name FROM pragma_table_info(?) ORDER BY cid", SqliteConnection))
            {
                command.Parameters.Add(new SqliteParameter { Value = restrictions[2] });
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        columns.Rows.Add(null, null, restrictions[2], reader.GetString(0));
                    }
                }
            }
            return columns;
        }
    }

    public class OleDbParameterCollection
    {
        private readonly SqliteParameterCollection parameters;

        internal OleDbParameterCollection(SqliteParameterCollection parameters)
        {
            this.parameters = parameters;
        }

        /// <summary>
        /// OLE DB binds "?" markers by position, so the name is not passed on.
        /// </summary>
        public void AddWithValue(string parameterName, object value)
        {
            parameters.Add(new SqliteParameter { Value = value });
        }
    }

    public class OleDbCommand
    {
        internal SqliteCommand SqliteCommand { get; private set; }

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            SqliteCommand = new SqliteCommand(commandText, connection.SqliteConnection);
            Parameters = new OleDbParameterCollection(SqliteCommand.Parameters);
        }

        public OleDbParameterCollection Parameters { get; private set; }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(SqliteCommand.ExecuteReader());
        }
    }

    public class OleDbDataReader
    {
        private readonly SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public int FieldCount { get { return reader.FieldCount; } }

        public bool Read()
        {
            return reader.Read();
        }

        public string GetString(int ordinal)
        {
            return reader.GetString(ordinal);
        }

        public object GetValue(int ordinal)
        {
            return reader.GetValue(ordinal);
        }

        public void Close()
        {
            reader.Close();
        }
    }

    public class OleDbDataAdapter
    {
        private readonly OleDbCommand selectCommand;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            using (var adapter = new SqliteDataAdapter(selectCommand.SqliteCommand))
            {
                return adapter.Fill(dataSet, srcTable);
            }
        }
    }
}
