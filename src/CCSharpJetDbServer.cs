/*
 * Exposes System.Data.OleDb connections, commands, readers, parameters, adapters, transactions and
 * command builders through the IOleDb* interfaces, with CCSharpJetDbServer as the factory that
 * starts the chain. A caller typically creates a connection and then builds commands, adapters and
 * command builders over it, and each of those objects wraps the OleDb instance it was built from.
 * Every wrapper holds one OleDb object in m_Self and forwards calls to it, so several wrappers can
 * share the same underlying object. Enums cross the interfaces as int and DataSet and DataTable
 * values as object, and are cast back inside. Interface arguments are downcast to the concrete
 * wrapper classes, so only objects created here can be passed back in.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Autodesk.Aec.OleDb32;

namespace Autodesk.Aec.JetDb32
{
    /// <summary>
    /// The fixed Guid attribute gives this class a stable identity for COM interop, and each
    /// wrapper below carries its own.
    /// </summary>
    [Guid("E8540F22-D20E-483F-9FD5-A5A3553A7556")]
    public class CCSharpJetDbServer : IJetDbMgr
    {
        public IOleDbConnection CreateOleDbConnection(string initString)
        {
            return new COleDbConnection(initString);
        }
        public IOleDbCommand CreateOleDbCommand(string commandString, IOleDbConnection pOleDbConn)
        {
            return new COleDbCommand(commandString, pOleDbConn);
        }
        /// <summary>
        /// The int is cast straight to OleDbType without range checks, so any value the caller
        /// sends is accepted as an enum value.
        /// </summary>
        public IOleDbParameter CreateOleDbParameter(string paramString, int lOleDbType)
        {
            return new COleDbParameter(paramString, (OleDbType)lOleDbType);
        }
        public IOleDbParameter CreateOleDbParameter2(string paramString, object value)
        {
            return new COleDbParameter(paramString, value);
        }
        public IOleDbDataAdapter CreateOleDbDataAdapter(string selectCommandText, IOleDbConnection pOleDbConn)
        {
            return new COleDbDataAdapter(selectCommandText, pOleDbConn);
        }
        public IOleDbCommandBuilder CreateOleDbCommandBuilder(IOleDbDataAdapter adapter)
        {
            return new COleDbCommandBuilder(adapter);
        }
    }
    [Guid("E8540F24-D20E-483F-9FD5-A5A3553A7556")]
    public class COleDbDataReader : IOleDbDataReader
    {
        /// <summary>
        /// The wrapped reader owns the open result set; Close must be called on it before another
        /// reader can run on the same connection.
        /// </summary>
        private OleDbDataReader m_Self;
        internal COleDbDataReader(OleDbDataReader Self)
        {
            m_Self = Self;
        }
        public bool Read() { return m_Self.Read(); }
        public object GetObject(string name) { return m_Self[name]; }
        public void Close() { m_Self.Close(); }
        public object GetValue(int ordinal) { return m_Self.GetValue(ordinal); }
        /// <summary>
        /// The array is sized to FieldCount, so GetValues can copy every column of the current row;
        /// the return value is the number of columns copied. For example, a five-column row gives a
        /// five-element array and a result of 5.
        /// </summary>
        public int GetValuesEx(out object[] values)
        {
            values = new object[m_Self.FieldCount];
            return m_Self.GetValues(values);
        }
        public string GetName(int index) { return m_Self.GetName(index); }
        public string GetDataTypeName(int index) { return m_Self.GetDataTypeName(index); }
        public int GetInt32(int ordinal) { return m_Self.GetInt32(ordinal); }
        public string GetString(int ordinal) { return m_Self.GetString(ordinal); }
        public bool GetBoolean(int ordinal) { return m_Self.GetBoolean(ordinal); }
        public double GetDouble(int ordinal) { return m_Self.GetDouble(ordinal); }
        public bool IsDBNull(int ordinal) { return m_Self.IsDBNull(ordinal); }
        public int FieldCount { get { return m_Self.FieldCount; } }
    }
    [Guid("E8540F26-D20E-483F-9FD5-A5A3553A7556")]
    public class COleDbParameter : IOleDbParameter
    {
        private OleDbParameter m_Self;
        /// <summary>
        /// Lets COleDbParameterCollection.AddParam attach the same OleDbParameter object to a
        /// command's collection.
        /// </summary>
        internal OleDbParameter GetOleDbParameter() { return m_Self; }
        internal COleDbParameter(OleDbParameter Self)
        {
            m_Self = Self;
        }
        public COleDbParameter(string paramString, OleDbType oleDbType)
        {
            m_Self = new OleDbParameter(paramString, oleDbType);
        }
        public COleDbParameter(string paramString, object value)
        {
            m_Self = new OleDbParameter(paramString, value);
        }
        public object value { get { return m_Self.Value; } set { m_Self.Value = value; } }
        /// <summary>
        /// Values follow ParameterDirection, for example 1 for Input and 2 for Output.
        /// </summary>
        public int Direction { get { return (int)m_Self.Direction; } set { m_Self.Direction = (ParameterDirection)value; } }
    }
    [Guid("E8540F28-D20E-483F-9FD5-A5A3553A7556")]
    public class COleDbParameterCollection : IOleDbParameterCollection
    {
        private OleDbParameterCollection m_Self;
        internal COleDbParameterCollection(OleDbParameterCollection Self) { m_Self = Self; }
        /// <summary>
        /// The OleDbParameter that the collection creates is returned in a new wrapper, so setting
        /// value on the result changes the parameter stored in the command.
        /// </summary>
        public IOleDbParameter Add(string parameterName, int oleDbType)
        {
            return new COleDbParameter(m_Self.Add(parameterName, (OleDbType)oleDbType));
        }
        public IOleDbParameter AddParam(IOleDbParameter oleDbParameter)
        {
            // The argument must be a COleDbParameter; any other IOleDbParameter implementation
            // makes the cast throw InvalidCastException.
            return new COleDbParameter(m_Self.Add(((COleDbParameter)oleDbParameter).GetOleDbParameter()));
        }
        public IOleDbParameter AddWithValue(string parameterName, object value)
        {
            return new COleDbParameter(m_Self.AddWithValue(parameterName, value));
        }
        public void Clear() { m_Self.Clear(); }
    }
    [Guid("E8540F2A-D20E-483F-9FD5-A5A3553A7556")]
    public class COleDbCommand : IOleDbCommand
    {
        private OleDbCommand m_Self;
        public COleDbCommand(string commandString, IOleDbConnection pOleDbConn)
        {
            // A null commandString throws NullReferenceException here. With a null connection the
            // command is built without one, so it can only run after it is tied to a connection by
            // other means.
            if (commandString.Length == 0)
            {
                // With an empty string and a connection, the empty text is still passed along with
                // the unwrapped connection, so the command is bound to that connection.
                m_Self = pOleDbConn == null ? new OleDbCommand() : new OleDbCommand(commandString, ((COleDbConnection)pOleDbConn).GetOleDbConnection());
            }
            else
            {
                if (pOleDbConn == null)
                {
                    m_Self = new OleDbCommand(commandString);
                }
                else
                {
                    m_Self = new OleDbCommand(commandString, ((COleDbConnection)pOleDbConn).GetOleDbConnection());
                }
            }
        }
        internal COleDbCommand(OleDbCommand Self)
        {
            m_Self = Self;
        }
        public string CommandText
        {
            get { return m_Self.CommandText; }
            set { m_Self.CommandText = value; }
        }
        /// <summary>
        /// Values follow System.Data.CommandType, for example 1 for Text and 4 for StoredProcedure.
        /// </summary>
        public int CommandType
        {
            get { return (int)m_Self.CommandType; }
            set { m_Self.CommandType = (CommandType)value; }
        }
        public int ExecuteNonQuery()
        {
            return m_Self.ExecuteNonQuery();
        }
        public void Dispose()
        {
            m_Self.Dispose();
        }
        /// <summary>
        /// Each read returns a new wrapper, but all of them share the command's single
        /// OleDbParameterCollection.
        /// </summary>
        public IOleDbParameterCollection Parameters
        {
            get { return new COleDbParameterCollection(m_Self.Parameters); }
        }
        public IOleDbDataReader ExecuteReader()
        {
            return new COleDbDataReader(m_Self.ExecuteReader());
        }
        /// <summary>
        /// The boxed value must be a CommandBehavior or an int; for example 32 gives
        /// CloseConnection, so closing the reader also closes the connection.
        /// </summary>
        public IOleDbDataReader ExecuteReader2(object behavior)
        {
            return new COleDbDataReader(m_Self.ExecuteReader((CommandBehavior)behavior));
        }
        public IOleDbTransaction Transaction
        {
            // If no transaction is set, the returned wrapper holds null and its Commit, Rollback
            // and Dispose calls throw NullReferenceException.
            get { return new COleDbTransaction(m_Self.Transaction); }
            // The value must be a non-null COleDbTransaction, because its OleDbTransaction is read
            // straight away.
            set { m_Self.Transaction = ((COleDbTransaction)value).GetOleDbTransaction(); }
        }
        public object ExecuteScalar()
        {
            return m_Self.ExecuteScalar();
        }
    }
    [Guid("E8540F2C-D20E-483F-9FD5-A5A3553A7556")]
    public class COleDbConnection : IOleDbConnection
    {
        private OleDbConnection m_Self;
        internal OleDbConnection GetOleDbConnection() { return m_Self; }
        internal COleDbConnection(string connectionString)
        {
            // An empty string gives a connection with no connection string; a null string throws
            // NullReferenceException.
            if (connectionString.Length == 0)
            {
                m_Self = new OleDbConnection();
            }
            else
            {
                m_Self = new OleDbConnection(connectionString);
            }
        }
        public void Open()
        {
            m_Self.Open();
        }
        public void Close()
        {
            m_Self.Close();
        }
        public void Dispose()
        {
            m_Self.Dispose();
        }
        /// <summary>
        /// The result is the provider's schema DataTable, boxed as object for the interface.
        /// </summary>
        public object GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            return m_Self.GetOleDbSchemaTable(schema, restrictions);
        }
        public IOleDbCommand CreateCommand()
        {
            return new COleDbCommand(m_Self.CreateCommand());
        }
        public IOleDbTransaction BeginTransaction()
        {
            return new COleDbTransaction(m_Self.BeginTransaction());
        }
        /// <summary>
        /// Follows ConnectionState, so 0 means Closed and 1 means Open.
        /// </summary>
        public int State
        {
            get { return (int)m_Self.State; }
        }
    }
    [Guid("E8540F2E-D20E-483F-9FD5-A5A3553A7556")]
    public sealed class COleDbRowUpdatingEventArgs : IOleDbRowUpdatingEventArgs
    {
        private OleDbRowUpdatingEventArgs m_Self;
        internal OleDbRowUpdatingEventArgs GetOleDbRowUpdatingEventArgs() { return m_Self; }
        internal COleDbRowUpdatingEventArgs(OleDbRowUpdatingEventArgs Self)
        {
            m_Self = Self;
        }
        public object Row
        {
            get { return m_Self.Row; }
        }

        public int StatementType
        {
            get { return (int)m_Self.StatementType; }
        }

        /// <summary>
        /// Because the setter writes into the same OleDbRowUpdatingEventArgs that the adapter reads
        /// after the event, a handler can set UpdateStatus values such as SkipCurrentRow to change
        /// how the current row is processed.
        /// </summary>
        public int Status
        {
            get { return (int)m_Self.Status; }
            set { m_Self.Status = (UpdateStatus)value; }
        }
    }
    [Guid("E8540F30-D20E-483F-9FD5-A5A3553A7556")]
    public sealed class COleDbDataAdapter : IOleDbDataAdapter
    {
        private OleDbDataAdapter m_Self;
        internal OleDbDataAdapter GetOleDbDataAdapter() { return m_Self; }
        internal COleDbDataAdapter(OleDbDataAdapter Self)
        {
            m_Self = Self;
            // Both constructors subscribe here so that RowUpdating handlers attached to the
            // wrapper see every row update raised by the inner adapter.
            m_Self.RowUpdating += OnRowUpdating;
        }
        public COleDbDataAdapter(string selectCommandText, IOleDbConnection selectConnection)
        {
            m_Self = new OleDbDataAdapter(selectCommandText, ((COleDbConnection)selectConnection).GetOleDbConnection());
            m_Self.RowUpdating += OnRowUpdating;
        }
        public event RowUpdatingEventHandler RowUpdating;
        private void OnRowUpdating(object sender, OleDbRowUpdatingEventArgs e)
        {
            // The sender is this wrapper rather than the OleDbDataAdapter, and the args are
            // wrapped as well. With no subscribers nothing is raised and the update goes on
            // unchanged.
            RowUpdating?.Invoke(this, new COleDbRowUpdatingEventArgs(e));
        }
        /// <summary>
        /// The object must be a DataSet, or the cast throws InvalidCastException. The ref slot is
        /// never reassigned, and the result is the number of rows added or refreshed in
        /// bstrTableName.
        /// </summary>
        public int FillEx(ref object dataSet, string bstrTableName)
        {
            return m_Self.Fill((DataSet)dataSet, bstrTableName);
        }
        public int UpdateEx(ref object dataSet, string bstrTableName)
        {
            // The result is the number of rows updated. Inserts, updates and deletes use the
            // adapter's commands, for example those generated by a COleDbCommandBuilder attached
            // to it.
            return m_Self.Update((DataSet)dataSet, bstrTableName);
        }
    }
    [Guid("E8540F32-D20E-483F-9FD5-A5A3553A7556")]
    public sealed class COleDbTransaction : IOleDbTransaction 
    {
        private OleDbTransaction m_Self;
        internal OleDbTransaction GetOleDbTransaction() { return m_Self; }
        internal COleDbTransaction(OleDbTransaction Self)
        {
            m_Self = Self;
        }
        public void Dispose()
        {
            m_Self.Dispose();
        }
        public void Commit()
        {
            m_Self.Commit();
        }
        public void Rollback()
        {
            m_Self.Rollback();
        }
    }

    [Guid("E8540F34-D20E-483F-9FD5-A5A3553A7556")]
    public sealed class COleDbCommandBuilder : IOleDbCommandBuilder
    {
        private OleDbCommandBuilder m_Self;
        internal COleDbCommandBuilder(OleDbCommandBuilder Self)
        {
            m_Self = Self;
        }
        public COleDbCommandBuilder(IOleDbDataAdapter adapter)
        {
            // Attaching the builder to the unwrapped adapter lets it generate insert, update and
            // delete SQL from that adapter's select command.
            m_Self = new OleDbCommandBuilder(((COleDbDataAdapter)adapter).GetOleDbDataAdapter());
        }
        /// <summary>
        /// Each call returns a new wrapper around the command the builder produced for its adapter.
        /// </summary>
        public IOleDbCommand GetUpdateCommand()
        {
            return new COleDbCommand(m_Self.GetUpdateCommand());
        }
        public IOleDbCommand GetInsertCommand()
        {
            return new COleDbCommand(m_Self.GetInsertCommand());
        }
        public IOleDbCommand GetDeleteCommand()
        {
            return new COleDbCommand(m_Self.GetDeleteCommand());
        }
        /// <summary>
        /// Prefix and suffix are placed around table and column names in the SQL the builder
        /// generates, so set them before asking for any command.
        /// </summary>
        public string QuotePrefix
        {
            get
            {
                return m_Self.QuotePrefix;
            }
            set
            {
                m_Self.QuotePrefix = value;
            }
        }
        public string QuoteSuffix
        {
            get
            {
                return m_Self.QuoteSuffix;
            }
            set
            {
                m_Self.QuoteSuffix = value;
            }
        }
    }
}
