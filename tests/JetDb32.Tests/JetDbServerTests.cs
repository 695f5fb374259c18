/*
 * Tests CCSharpJetDbServer through the IJetDbMgr interfaces against a temporary database file.
 * xUnit builds a new instance for each test, so each one starts from a fresh file holding Door
 * 120.5 and Window 80 with Ids 1 and 2, and Dispose removes it. Statements run on the shared
 * m_Connection, while Rows reads the result back on a second connection to show what reached the
 * file.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using Autodesk.Aec.JetDb32;
using Autodesk.Aec.OleDb32;
using Xunit;

public class JetDbServerTests : IDisposable
{
    private readonly string m_File = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".mdb");
    private readonly IJetDbMgr m_Server = new CCSharpJetDbServer();
    private readonly IOleDbConnection m_Connection;

    public JetDbServerTests()
    {
        m_Connection = Open();
        Command("CREATE TABLE Parts (Id INTEGER PRIMARY KEY, Name TEXT, Price DOUBLE)").ExecuteNonQuery();
        Command("INSERT INTO Parts (Name, Price) VALUES ('Door', 120.5), ('Window', 80)").ExecuteNonQuery();
    }
    /// <summary>
    /// Disposes the connection before deleting the file it has open.
    /// </summary>
    public void Dispose() { m_Connection.Dispose(); File.Delete(m_File); }
    private IOleDbConnection Open()
    {
        IOleDbConnection connection = m_Server.CreateOleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + m_File);
        connection.Open();
        return connection;
    }
    private IOleDbCommand Command(string text) { return m_Server.CreateOleDbCommand(text, m_Connection); }
    // The rows as they stand in the file, read on a connection of their own.
    private string Rows()
    {
        IOleDbConnection connection = Open();
        IOleDbDataReader reader = m_Server.CreateOleDbCommand("SELECT Name, Price FROM Parts ORDER BY Id", connection).ExecuteReader();
        string rows = "";
        while (reader.Read())
        {
            // The double is appended with its ToString under the current culture, so 80.0 prints
            // as 80 and 120.5 as 120.5.
            rows += reader.GetString(0) + " " + reader.GetDouble(1) + ";";
        }
        // Closes only this second connection; m_Connection stays open.
        connection.Close();
        return rows;
    }

    [Fact]
    public void OpensAndClosesAConnection()
    {
        Assert.Equal((int)ConnectionState.Open, m_Connection.State);
        m_Connection.Close();
        Assert.Equal((int)ConnectionState.Closed, m_Connection.State);
    }

    [Fact]
    public void RunsStatements()
    {
        // Both rows change; the prices become 241 and 160, so the sum checked next is 401.
        Assert.Equal(2, Command("UPDATE Parts SET Price = Price * 2").ExecuteNonQuery());
        Assert.Equal(401.0, Command("SELECT SUM(Price) FROM Parts").ExecuteScalar());
        IOleDbCommand delete = m_Connection.CreateCommand();
        delete.CommandText = "DELETE FROM Parts WHERE Name = 'Door'";
        Assert.Equal(1, delete.ExecuteNonQuery());
        Assert.Equal("Window 160;", Rows());
        // Shows that a command created with empty text can take its text later.
        IOleDbCommand count = Command("");
        count.CommandText = "SELECT COUNT(*) FROM Parts";
        // COUNT comes back as a long, so the expected value is 1L, not 1.
        Assert.Equal(1L, count.ExecuteScalar());
    }

    [Fact]
    public void ReadsRows()
    {
        Command("INSERT INTO Parts (Name) VALUES ('Shelf')").ExecuteNonQuery();
        // CloseConnection ties m_Connection to the reader, and the check after Close confirms the
        // connection is closed.
        IOleDbDataReader reader = Command("SELECT Id, Name, Price FROM Parts ORDER BY Id").ExecuteReader2(CommandBehavior.CloseConnection);
        Assert.Equal(new[] { "Id", "Name", "Price" }, new[] { reader.GetName(0), reader.GetName(1), reader.GetName(2) });
        Assert.True(reader.Read());
        Assert.Equal(3, reader.GetValuesEx(out object[] values));
        // Id comes back as a long, 1L, yet GetInt32 still reads 2 from the same column below.
        Assert.Equal(new object[] { 1L, "Door", 120.5 }, values);
        Assert.True(reader.Read());
        Assert.Equal(2, reader.GetInt32(0));
        Assert.Equal("Window", reader.GetObject("Name"));
        Assert.True(reader.Read());
        // Shelf was inserted without a Price, so its third column is null.
        Assert.True(reader.IsDBNull(2));
        Assert.False(reader.Read());
        reader.Close();
        Assert.Equal((int)ConnectionState.Closed, m_Connection.State);
    }

    [Fact]
    public void BindsParametersByPositionAndType()
    {
        // The ? markers take values in the order the parameters are added; the names given below
        // do not match anything in the text.
        IOleDbCommand insert = Command("INSERT INTO Parts (Name, Price) VALUES (?, ?)");
        insert.Parameters.AddParam(m_Server.CreateOleDbParameter2("Name", "Shelf"));
        IOleDbParameter price = m_Server.CreateOleDbParameter("Price", (int)OleDbType.Double);
        price.value = 12.5;
        insert.Parameters.AddParam(price);
        Assert.Equal(1, insert.ExecuteNonQuery());
        insert.Parameters.Clear();
        insert.Parameters.AddWithValue("Name", "Bench");
        // Add returns the new parameter, so its value is set in the same statement.
        insert.Parameters.Add("Price", (int)OleDbType.Integer).value = 7;
        Assert.Equal(1, insert.ExecuteNonQuery());
        Assert.Equal("Door 120.5;Window 80;Shelf 12.5;Bench 7;", Rows());
        // The OleDbType decides how a value is bound.
        IOleDbCommand types = Command("SELECT typeof(?) || typeof(?) || typeof(?) || ?");
        // Integer turns the string "7" into an integer and VarWChar turns the number 7 into text;
        // the unnamed Integer parameter gives integer again, and "!" is appended as it stands,
        // giving "integertextinteger!".
        types.Parameters.Add("Count", (int)OleDbType.Integer).value = "7";
        types.Parameters.Add("Text", (int)OleDbType.VarWChar).value = 7;
        IOleDbParameter unnamed = m_Server.CreateOleDbParameter("", (int)OleDbType.Integer);
        unnamed.value = "7";
        types.Parameters.AddParam(unnamed);
        types.Parameters.AddParam(m_Server.CreateOleDbParameter2("", "!"));
        Assert.Equal("integertextinteger!", types.ExecuteScalar());
    }

    [Fact]
    public void RollsBackAndCommitsATransaction()
    {
        IOleDbCommand delete = Command("DELETE FROM Parts WHERE Name = 'Door'");
        IOleDbTransaction transaction = m_Connection.BeginTransaction();
        // Each new transaction has to be assigned to the command again before the command runs
        // inside it.
        delete.Transaction = transaction;
        delete.ExecuteNonQuery();
        transaction.Rollback();
        // After the rollback, Door is still in the file.
        Assert.Equal("Door 120.5;Window 80;", Rows());
        transaction = m_Connection.BeginTransaction();
        delete.Transaction = transaction;
        delete.ExecuteNonQuery();
        transaction.Commit();
        Assert.Equal("Window 80;", Rows());
    }

    [Fact]
    public void UpdatesTheFileFromAFilledDataSet()
    {
        IOleDbDataAdapter adapter = m_Server.CreateOleDbDataAdapter("SELECT * FROM Parts", m_Connection);
        // The builder is not kept; creating it on the adapter supplies the update, insert and
        // delete commands that UpdateEx uses.
        m_Server.CreateOleDbCommandBuilder(adapter);
        object dataSet = new DataSet();
        Assert.Equal(2, adapter.FillEx(ref dataSet, "Parts"));
        DataTable parts = ((DataSet)dataSet).Tables["Parts"];
        parts.Rows[0]["Price"] = 99.0;
        parts.Rows[1].Delete();
        // A null Id lets the database assign it, so Shelf sorts after Door in Rows.
        parts.Rows.Add(null, "Shelf", 12.5);
        // One update, one delete and one insert make 3.
        Assert.Equal(3, adapter.UpdateEx(ref dataSet, "Parts"));
        Assert.Equal("Door 99;Shelf 12.5;", Rows());
    }

    [Fact]
    public void SkipsTheRowsThatARowUpdatingHandlerSkips()
    {
        IOleDbDataAdapter adapter = m_Server.CreateOleDbDataAdapter("SELECT * FROM Parts", m_Connection);
        m_Server.CreateOleDbCommandBuilder(adapter);
        adapter.RowUpdating += (sender, e) =>
        {
            if ((string)((DataRow)e.Row)["Name"] == "Door" && e.StatementType == (int)StatementType.Update)
            {
                // Door's update is skipped, so UpdateEx counts only Window's: 1, and Door keeps
                // 120.5.
                e.Status = (int)UpdateStatus.SkipCurrentRow;
            }
        };
        object dataSet = new DataSet();
        adapter.FillEx(ref dataSet, "Parts");
        foreach (DataRow part in ((DataSet)dataSet).Tables["Parts"].Rows)
        {
            part["Price"] = 1.0;
        }
        Assert.Equal(1, adapter.UpdateEx(ref dataSet, "Parts"));
        Assert.Equal("Door 120.5;Window 1;", Rows());
    }

    [Fact]
    public void ListsTheTablesInTheSchemaTable()
    {
        Guid tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
        // The restrictions are positional, and the fourth one, TABLE, limits the result to tables
        // of that type, so Parts is the only row.
        DataTable schema = (DataTable)m_Connection.GetOleDbSchemaTable(tables, new object[] { null, null, null, "TABLE" });
        Assert.Equal("Parts", Assert.Single(schema.Select()).Field<string>("TABLE_NAME"));
    }
}
