// Stand-in for the Jet 4.0 OLE DB provider (System.Data.OleDb with Microsoft.Jet.OLEDB.4.0),
// which Mono lacks. Compiled into the host and the plug-in only off Windows (Jet.targets); the
// source types take the place of the framework's inside those assemblies (warning CS0436).
// The database named by "Data Source" is a DataSet XML file with inline schema (the product's
// Access databases stand in as PIETFW.xml and C3MGRPLUGIN.xml beside this file). It answers the
// queries the code sends, "select * from T" and "select * from T where C = N", from its tables.
// Like Jet it throws OleDbException for a missing file or table, and matches table and column
// names without regard to case.

using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    /// <summary>
    /// A connection to a DataSet XML file; Open reads the file.
    /// </summary>
    internal sealed class OleDbConnection : IDisposable
    {
        private readonly string connectionString;
        private DataSet database;

        public OleDbConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        internal bool IsOpen
        {
            get { return database != null; }
        }

        public void Open()
        {
            if (database != null)
                throw new InvalidOperationException("The connection is already open.");
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object source;
            if (!builder.TryGetValue("Data Source", out source) || !File.Exists((string)source))
                throw new OleDbException("Could not find file '" + source + "'.");
            DataSet dataSet = new DataSet();
            try {
                dataSet.ReadXml((string)source, XmlReadMode.ReadSchema);
            } catch (Exception e) {
                throw new OleDbException("Unrecognized database format '" + source + "': " + e.Message);
            }
            database = dataSet;
        }

        public void Close()
        {
            database = null;
        }

        public void Dispose()
        {
            Close();
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand(this);
        }

        /// <summary>
        /// The table of that name, the case of the name not counting.
        /// </summary>
        internal DataTable GetTable(string name)
        {
            if (database == null)
                throw new InvalidOperationException("The connection is not open.");
            foreach (DataTable table in database.Tables) {
                if (string.Equals(table.TableName, name, StringComparison.OrdinalIgnoreCase))
                    return table;
            }
            throw new OleDbException("The Microsoft Jet database engine cannot find the input table or query '" + name + "'.");
        }
    }

    /// <summary>
    /// A query on a connection: select * from T [where C = N].
    /// </summary>
    internal sealed class OleDbCommand : IDisposable
    {
        private static readonly Regex SelectQuery = new Regex(
            @"^\s*select\s+\*\s+from\s+\[?(?<table>\w+)\]?(\s+where\s+\[?(?<column>\w+)\]?\s*=\s*(?<value>-?\d+))?\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private readonly OleDbConnection connection;

        internal OleDbCommand(OleDbConnection connection)
        {
            this.connection = connection;
        }

        public string CommandText { get; set; }

        internal OleDbConnection Connection
        {
            get { return connection; }
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(Execute());
        }

        /// <summary>
        /// The code sends no statement that changes data, so none is understood.
        /// </summary>
        public int ExecuteNonQuery()
        {
            throw new OleDbException("Statement not supported by the Jet stand-in: " + CommandText);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The rows the query selects, in a table with the source table's columns.
        /// </summary>
        internal DataTable Execute()
        {
            Match match = SelectQuery.Match(CommandText ?? "");
            if (!match.Success)
                throw new OleDbException("Syntax error in SQL statement: " + CommandText);
            DataTable table = connection.GetTable(match.Groups["table"].Value);
            DataTable result = table.Clone();
            if (!match.Groups["column"].Success) {
                foreach (DataRow row in table.Rows)
                    result.ImportRow(row);
                return result;
            }
            int ordinal = OleDbDataReader.IndexOf(table, match.Groups["column"].Value);
            if (ordinal < 0)
                throw new OleDbException("No value given for one or more required parameters.");
            Type type = table.Columns[ordinal].DataType;
            if (type == typeof(string) || type == typeof(bool) || type == typeof(DateTime))
                throw new OleDbException("Data type mismatch in criteria expression.");
            decimal value = decimal.Parse(match.Groups["value"].Value, System.Globalization.CultureInfo.InvariantCulture);
            foreach (DataRow row in table.Rows) {
                if (!row.IsNull(ordinal) && Convert.ToDecimal(row[ordinal]) == value)
                    result.ImportRow(row);
            }
            return result;
        }
    }

    /// <summary>
    /// Reads the rows of a query result forward.
    /// </summary>
    internal sealed class OleDbDataReader
    {
        private readonly DataTable table;
        private int position = -1;
        private bool closed;

        internal OleDbDataReader(DataTable table)
        {
            this.table = table;
        }

        public object this[string name]
        {
            get { return Current[GetOrdinal(name)]; }
        }

        public bool Read()
        {
            if (closed)
                throw new InvalidOperationException("Invalid attempt to call Read when reader is closed.");
            if (position < table.Rows.Count)
                position++;
            return position < table.Rows.Count;
        }

        public int GetOrdinal(string name)
        {
            int ordinal = IndexOf(table, name);
            if (ordinal < 0)
                throw new IndexOutOfRangeException(name);
            return ordinal;
        }

        public string GetString(int ordinal)
        {
            return (string)Current[ordinal];
        }

        public void Close()
        {
            closed = true;
        }

        private DataRow Current
        {
            get {
                if (closed || position < 0 || position >= table.Rows.Count)
                    throw new InvalidOperationException("No data exists for the row/column.");
                return table.Rows[position];
            }
        }

        /// <summary>
        /// The column's index, the case of the name not counting; -1 when absent.
        /// </summary>
        internal static int IndexOf(DataTable table, string name)
        {
            for (int i = 0; i < table.Columns.Count; i++) {
                if (string.Equals(table.Columns[i].ColumnName, name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }

    /// <summary>
    /// Fills a DataTable from a select command, opening the connection for the time if closed.
    /// </summary>
    internal sealed class OleDbDataAdapter
    {
        private readonly OleDbCommand selectCommand;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        public int Fill(DataTable dataTable)
        {
            OleDbConnection connection = selectCommand.Connection;
            bool wasClosed = !connection.IsOpen;
            if (wasClosed)
                connection.Open();
            try {
                DataTable source = selectCommand.Execute();
                foreach (DataColumn column in source.Columns) {
                    if (!dataTable.Columns.Contains(column.ColumnName))
                        dataTable.Columns.Add(column.ColumnName, column.DataType);
                }
                foreach (DataRow row in source.Rows) {
                    DataRow newRow = dataTable.NewRow();
                    foreach (DataColumn column in source.Columns)
                        newRow[column.ColumnName] = row[column];
                    dataTable.Rows.Add(newRow);
                }
                return source.Rows.Count;
            } finally {
                if (wasClosed)
                    connection.Close();
            }
        }
    }

    /// <summary>
    /// The error the provider reports.
    /// </summary>
    internal sealed class OleDbException : DbException
    {
        internal OleDbException(string message) : base(message)
        {
        }
    }
}
