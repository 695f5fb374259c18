/*
 * Declares the interfaces through which callers reach the database. IJetDbMgr is the factory: it
 * creates connections, commands, parameters, data adapters and command builders, and every other
 * interface here wraps an object that one of those factory methods returns. The example and tests
 * create a connection, Open it, then create commands against it. Values that are enums in ADO.NET
 * cross these interfaces as plain int or object, so callers cast, for example
 * (int)ConnectionState.Open or (int)OleDbType.Double.
 */
using System;

namespace Autodesk.Aec.OleDb32
{
    public interface IJetDbMgr
    {
        IOleDbConnection CreateOleDbConnection(string initString);
        IOleDbCommand CreateOleDbCommand(string commandString, IOleDbConnection pOleDbConn);
        /// <summary>
        /// lOleDbType is an OleDbType number; the tests pass (int)OleDbType.Double or
        /// (int)OleDbType.Integer, and the type decides how the value is bound.
        /// </summary>
        IOleDbParameter CreateOleDbParameter(string paramString, int lOleDbType);
        /// <summary>
        /// Takes the value directly and no type, unlike CreateOleDbParameter, which takes a type
        /// and leaves the value to be set later through value.
        /// </summary>
        IOleDbParameter CreateOleDbParameter2(string paramString, object value);
        IOleDbDataAdapter CreateOleDbDataAdapter(string selectCommandText, IOleDbConnection pOleDbConn);
        IOleDbCommandBuilder CreateOleDbCommandBuilder(IOleDbDataAdapter adapter);
    }
    public interface IOleDbDataReader
    {
        bool Read();
        object GetObject(string name);
        void Close();
        object GetValue(int ordinal);
        /// <summary>
        /// Returns the column count and hands back a new array of the current row's values; the
        /// tests get 3 for a three-column row.
        /// </summary>
        int GetValuesEx(out object[] values);
        string GetName(int index);
        string GetDataTypeName(int index);
        int GetInt32(int ordinal);
        string GetString(int ordinal);
        bool GetBoolean(int ordinal);
        double GetDouble(int ordinal);
        bool IsDBNull(int ordinal);
        /// <summary>
        /// Is read before the first Read in the example, to print the column names.
        /// </summary>
        int FieldCount { get; }
    }
    public interface IOleDbParameter
    {
        object value { get; set; }
        int Direction { get; set; }
    }
    public interface IOleDbParameterCollection
    {
        IOleDbParameter Add(string parameterName, int oleDbType);
        IOleDbParameter AddParam(IOleDbParameter oleDbParameter);
        IOleDbParameter AddWithValue(string parameterName, object value);
        void Clear();
    }
    public interface IOleDbCommand
    {
        string CommandText { get; set; }
        int CommandType { get; set; }
        int ExecuteNonQuery();
        void Dispose();
        IOleDbParameterCollection Parameters { get; }
        IOleDbDataReader ExecuteReader();
        /// <summary>
        /// behavior is a CommandBehavior passed as object; with CloseConnection, closing the reader
        /// also closes the command's connection.
        /// </summary>
        IOleDbDataReader ExecuteReader2(object behavior);
        IOleDbTransaction Transaction { get; set; }
        object ExecuteScalar();
    }
    public interface IOleDbConnection
    {
        void Open();
        void Close();
        void Dispose();
        /// <summary>
        /// The result is a DataTable typed as object, and callers cast it.
        /// </summary>
        object GetOleDbSchemaTable(Guid schema, object[] restrictions);
        IOleDbCommand CreateCommand();
        IOleDbTransaction BeginTransaction();
        /// <summary>
        /// Compare against (int)ConnectionState values.
        /// </summary>
        int State { get; }
    }
    public interface IOleDbRowUpdatingEventArgs
    {
        object Row { get; }
        int StatementType { get; }
        int Status { get; set; }
    }
    public delegate void RowUpdatingEventHandler(object sender, IOleDbRowUpdatingEventArgs e);
    public interface IOleDbDataAdapter
    {
        /// <summary>
        /// dataSet is a DataSet boxed as object; the return value is the number of rows filled.
        /// </summary>
        int FillEx(ref object dataSet, string bstrTableName);
        /// <summary>
        /// Returns the number of rows written, counting updates, deletes and inserts together.
        /// </summary>
        int UpdateEx(ref object dataSet, string bstrTableName);
        event RowUpdatingEventHandler RowUpdating;
    }
    public interface IOleDbTransaction
    {
        void Dispose();
        void Commit();
        void Rollback();
    }
    public interface IOleDbCommandBuilder
    {
        IOleDbCommand GetUpdateCommand();
        IOleDbCommand GetInsertCommand();
        IOleDbCommand GetDeleteCommand();
        string QuotePrefix { get; set; }
        string QuoteSuffix { get; set; }
    }
}
