// Stand-in for System.Data.OleDb and its Jet provider (Windows only): hands the work on to SQLite.
// The connection string passes through as it is (Data Source= names the file); ? binds by position.
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;

namespace System.Data.OleDb
{
    // OLE DB's DBTYPE numbers, as the host passes them.
    public enum OleDbType
    {
        SmallInt = 2, Integer = 3, Single = 4, Double = 5, Currency = 6, Date = 7, BSTR = 8, Boolean = 11,
        Decimal = 14, BigInt = 20, Guid = 72, Binary = 128, Char = 129, WChar = 130, Numeric = 131, DBDate = 133, DBTimeStamp = 135,
        VarChar = 200, LongVarChar = 201, VarWChar = 202, LongVarWChar = 203, VarBinary = 204, LongVarBinary = 205
    }

    /// <summary>
    /// Unlike System.Data.OleDb, these stub classes do not implement IDisposable, so they cannot
    /// stand in a using statement.
    /// </summary>
    public class OleDbConnection
    {
        private static readonly Dictionary<Guid, string> s_Schemas = new Dictionary<Guid, string>
        {
            { new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d"), "Tables" },
            { new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d"), "Columns" },
        };
        internal SQLiteConnection m_Self;
        public OleDbConnection() { m_Self = new SQLiteConnection(); }
        public OleDbConnection(string connectionString) { m_Self = new SQLiteConnection(connectionString); }
        public void Open() { m_Self.Open(); }
        public void Close() { m_Self.Close(); }
        public void Dispose() { m_Self.Dispose(); }
        public ConnectionState State { get { return m_Self.State; } }
        public OleDbCommand CreateCommand() { return new OleDbCommand(m_Self.CreateCommand()); }
        public OleDbTransaction BeginTransaction() { return new OleDbTransaction(m_Self.BeginTransaction()); }
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            // In this stub, a schema Guid missing from s_Schemas throws KeyNotFoundException,
            // unlike System.Data.OleDb, which passes any schema Guid on to the provider.
            // Restrictions that are not strings become null.
            return m_Self.GetSchema(s_Schemas[schema], restrictions == null ? null : Array.ConvertAll(restrictions, r => r as string));
        }
    }

    public class OleDbCommand
    {
        internal SQLiteCommand m_Self;
        private OleDbTransaction m_Transaction;
        internal OleDbCommand(SQLiteCommand Self) { m_Self = Self; }
        public OleDbCommand() : this(new SQLiteCommand()) { }
        public OleDbCommand(string commandText) : this(new SQLiteCommand(commandText)) { }
        public OleDbCommand(string commandText, OleDbConnection connection) : this(new SQLiteCommand(commandText, connection.m_Self)) { }
        public string CommandText { get { return m_Self.CommandText; } set { m_Self.CommandText = value; } }
        public CommandType CommandType { get { return m_Self.CommandType; } set { m_Self.CommandType = value; } }
        public OleDbParameterCollection Parameters { get { return new OleDbParameterCollection(m_Self.Parameters); } }
        public OleDbTransaction Transaction
        {
            get { return m_Transaction; }
            set { m_Transaction = value; m_Self.Transaction = value?.m_Self; }
        }
        public int ExecuteNonQuery() { return m_Self.ExecuteNonQuery(); }
        public object ExecuteScalar() { return m_Self.ExecuteScalar(); }
        public OleDbDataReader ExecuteReader() { return new OleDbDataReader(m_Self.ExecuteReader()); }
        public OleDbDataReader ExecuteReader(CommandBehavior behavior) { return new OleDbDataReader(m_Self.ExecuteReader(behavior)); }
        public void Dispose() { m_Self.Dispose(); }
    }

    public class OleDbParameter
    {
        // Unnamed in SQLite, so that it binds to ? by position.
        internal SQLiteParameter m_Self = new SQLiteParameter();
        /// <summary>
        /// name is dropped in this stub, while System.Data.OleDb stores it as ParameterName; only
        /// the order of addition binds a value to a ?.
        /// </summary>
        public OleDbParameter(string name, OleDbType dataType)
        {
            m_Self.DbType = dataType switch
            {
                OleDbType.SmallInt => DbType.Int16, OleDbType.Integer => DbType.Int32, OleDbType.BigInt => DbType.Int64,
                OleDbType.Single => DbType.Single, OleDbType.Double => DbType.Double, OleDbType.Currency => DbType.Currency,
                OleDbType.Decimal or OleDbType.Numeric => DbType.Decimal, OleDbType.Boolean => DbType.Boolean, OleDbType.Guid => DbType.Guid,
                OleDbType.Date or OleDbType.DBDate or OleDbType.DBTimeStamp => DbType.DateTime,
                OleDbType.Binary or OleDbType.VarBinary or OleDbType.LongVarBinary => DbType.Binary,
                _ => DbType.String
            };
        }
        public OleDbParameter(string name, object value) { m_Self.Value = value; }
        public object Value { get { return m_Self.Value; } set { m_Self.Value = value; } }
        public ParameterDirection Direction { get { return m_Self.Direction; } set { m_Self.Direction = value; } }
    }

    public class OleDbParameterCollection
    {
        private SQLiteParameterCollection m_Self;
        internal OleDbParameterCollection(SQLiteParameterCollection Self) { m_Self = Self; }
        public OleDbParameter Add(OleDbParameter value) { m_Self.Add(value.m_Self); return value; }
        public OleDbParameter Add(string parameterName, OleDbType oleDbType) { return Add(new OleDbParameter(parameterName, oleDbType)); }
        public OleDbParameter AddWithValue(string parameterName, object value) { return Add(new OleDbParameter(parameterName, value)); }
        public void Clear() { m_Self.Clear(); }
    }

    public class OleDbDataReader
    {
        private SQLiteDataReader m_Self;
        internal OleDbDataReader(SQLiteDataReader Self) { m_Self = Self; }
        public bool Read() { return m_Self.Read(); }
        public object this[string name] { get { return m_Self[name]; } }
        public void Close() { m_Self.Close(); }
        public object GetValue(int ordinal) { return m_Self.GetValue(ordinal); }
        public int GetValues(object[] values) { return m_Self.GetValues(values); }
        public string GetName(int index) { return m_Self.GetName(index); }
        public string GetDataTypeName(int index) { return m_Self.GetDataTypeName(index); }
        public int GetInt32(int ordinal) { return m_Self.GetInt32(ordinal); }
        public string GetString(int ordinal) { return m_Self.GetString(ordinal); }
        public bool GetBoolean(int ordinal) { return m_Self.GetBoolean(ordinal); }
        public double GetDouble(int ordinal) { return m_Self.GetDouble(ordinal); }
        public bool IsDBNull(int ordinal) { return m_Self.IsDBNull(ordinal); }
        public int FieldCount { get { return m_Self.FieldCount; } }
    }

    public sealed class OleDbTransaction
    {
        internal SQLiteTransaction m_Self;
        internal OleDbTransaction(SQLiteTransaction Self) { m_Self = Self; }
        public void Dispose() { m_Self.Dispose(); }
        public void Commit() { m_Self.Commit(); }
        public void Rollback() { m_Self.Rollback(); }
    }

    public sealed class OleDbDataAdapter
    {
        internal SQLiteDataAdapter m_Self;
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            m_Self = new SQLiteDataAdapter(selectCommandText, selectConnection.m_Self);
            m_Self.RowUpdating += (sender, e) => RowUpdating?.Invoke(this, new OleDbRowUpdatingEventArgs(e));
        }
        public event OleDbRowUpdatingEventHandler RowUpdating;
        public int Fill(DataSet dataSet, string srcTable) { return m_Self.Fill(dataSet, srcTable); }
        public int Update(DataSet dataSet, string srcTable) { return m_Self.Update(dataSet, srcTable); }
    }

    public delegate void OleDbRowUpdatingEventHandler(object sender, OleDbRowUpdatingEventArgs e);

    public sealed class OleDbRowUpdatingEventArgs
    {
        private RowUpdatingEventArgs m_Self;
        internal OleDbRowUpdatingEventArgs(RowUpdatingEventArgs Self) { m_Self = Self; }
        public DataRow Row { get { return m_Self.Row; } }
        public StatementType StatementType { get { return m_Self.StatementType; } }
        public UpdateStatus Status { get { return m_Self.Status; } set { m_Self.Status = value; } }
    }

    public sealed class OleDbCommandBuilder
    {
        private SQLiteCommandBuilder m_Self;
        public OleDbCommandBuilder(OleDbDataAdapter adapter) { m_Self = new SQLiteCommandBuilder(adapter.m_Self); }
        public OleDbCommand GetUpdateCommand() { return new OleDbCommand(m_Self.GetUpdateCommand()); }
        public OleDbCommand GetInsertCommand() { return new OleDbCommand(m_Self.GetInsertCommand()); }
        public OleDbCommand GetDeleteCommand() { return new OleDbCommand(m_Self.GetDeleteCommand()); }
        public string QuotePrefix { get { return m_Self.QuotePrefix; } set { m_Self.QuotePrefix = value; } }
        public string QuoteSuffix { get { return m_Self.QuoteSuffix; } set { m_Self.QuoteSuffix = value; } }
    }
}
