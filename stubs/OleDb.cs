// Stand-in for the OLE DB provider (System.Data.OleDb over the Jet 4.0 engine), which neither Mono
// nor this machine has. It holds only the members that MDBUtils calls and hands the work on to
// SQLite through Mono.Data.Sqlite: the Data Source of the connection string is opened as a SQLite
// database holding the personal geodatabase's tables. It is compiled into the program only off
// Windows; on Windows the real provider serves.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
    }

    /// <summary>
    /// Jet's ucase(), which the SQL of MDBUtils calls.
    /// </summary>
    [SqliteFunction(Name = "ucase", Arguments = 1, FuncType = FunctionType.Scalar)]
    class UCaseFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return args[0] is string ? ((string)args[0]).ToUpperInvariant() : args[0];
        }
    }

    public class OleDbConnection
    {
        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(UCaseFunction));
        }

        internal SqliteConnection Sqlite;

        public string ConnectionString { get; set; }

        public ConnectionState State
        {
            get { return Sqlite == null ? ConnectionState.Closed : Sqlite.State; }
        }

        /// <summary>
        /// Opens the Data Source as a SQLite database; a missing file throws.
        /// </summary>
        public void Open()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = ConnectionString;
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
            sqlite.DataSource = (string)builder["Data Source"];
            sqlite.FailIfMissing = true;
            Sqlite = new SqliteConnection(sqlite.ConnectionString);
            Sqlite.Open();
        }

        public void Close()
        {
            if (Sqlite != null)
            {
                Sqlite.Close();
                Sqlite = null;
            }
        }

        /// <summary>
        /// The Columns schema of the table named by restrictions[2]: COLUMN_NAME, DATA_TYPE (the
        /// OLE DB type code of the declared type), CHARACTER_MAXIMUM_LENGTH and NUMERIC_PRECISION.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable columns = new DataTable("Columns");
            columns.Columns.Add("COLUMN_NAME", typeof(string));
            columns.Columns.Add("DATA_TYPE", typeof(int));
            columns.Columns.Add("CHARACTER_MAXIMUM_LENGTH", typeof(long));
            columns.Columns.Add("NUMERIC_PRECISION", typeof(int));
            using (SqliteCommand command = new SqliteCommand("select name, type from pragma_table_info(@table)", Sqlite))
            {
                command.Parameters.AddWithValue("@table", restrictions[2]);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // A declared type such as VARCHAR(50) gives its name and its length.
                        Match declared = Regex.Match(reader.GetString(1).ToUpperInvariant(), @"^\s*(\w+)\s*(?:\(\s*(\d+))?");
                        string typeName = declared.Groups[1].Value;
                        int dataType = (int)OleDbType.WChar;
                        object precision = DBNull.Value;
                        switch (typeName)
                        {
                            case "INT": case "INTEGER": case "LONG": dataType = (int)OleDbType.Integer; precision = 10; break;
                            case "SMALLINT": dataType = (int)OleDbType.SmallInt; precision = 5; break;
                            case "REAL": case "SINGLE": dataType = (int)OleDbType.Single; precision = 7; break;
                            case "DOUBLE": case "FLOAT": dataType = (int)OleDbType.Double; precision = 15; break;
                            case "DATETIME": case "DATE": dataType = (int)OleDbType.Date; break;
                            case "BIT": dataType = (int)OleDbType.Boolean; break;
                            case "BLOB": dataType = (int)OleDbType.Binary; break;
                        }
                        object length = DBNull.Value;
                        if (dataType == (int)OleDbType.WChar && declared.Groups[2].Success)
                        {
                            length = long.Parse(declared.Groups[2].Value);
                        }
                        columns.Rows.Add(reader.GetString(0), dataType, length, precision);
                    }
                }
            }
            return columns;
        }
    }

    public class OleDbCommand
    {
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public OleDbConnection Connection { get; set; }
    }

    public class OleDbDataAdapter
    {
        public OleDbCommand SelectCommand { get; set; }

        /// <summary>
        /// Runs the select command unchanged and fills one table with its rows; the column types
        /// follow the declared types (INT gives Int32, BLOB gives byte[]).
        /// </summary>
        public int Fill(DataSet dataSet)
        {
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(SelectCommand.CommandText, SelectCommand.Connection.Sqlite))
            {
                return adapter.Fill(dataSet);
            }
        }
    }
}
