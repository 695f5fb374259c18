// The host's part: creates CCSharpJetDbServer, opens the database file named by the first
// argument and runs each further argument as one statement.
using System;
using Autodesk.Aec.JetDb32;
using Autodesk.Aec.OleDb32;

IJetDbMgr server = new CCSharpJetDbServer();
IOleDbConnection connection = server.CreateOleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + args[0]);
connection.Open();
for (int i = 1; i < args.Length; i++)
{
    IOleDbCommand command = server.CreateOleDbCommand(args[i], connection);
    // Only text whose first word is SELECT is read back as rows; anything else, a WITH query
    // included, goes through ExecuteNonQuery and prints its affected-row count.
    if (args[i].TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
    {
        IOleDbDataReader reader = command.ExecuteReader();
        string[] names = new string[reader.FieldCount];
        for (int j = 0; j < names.Length; j++)
        {
            names[j] = reader.GetName(j);
        }
        Console.WriteLine(string.Join("\t", names));
        while (reader.Read())
        {
            reader.GetValuesEx(out object[] values);
            Console.WriteLine(string.Join("\t", values));
        }
        reader.Close();
    }
    else
    {
        Console.WriteLine(command.ExecuteNonQuery());
    }
    command.Dispose();
}
connection.Close();
