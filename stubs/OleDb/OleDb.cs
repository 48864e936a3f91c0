// Stand-in for the Jet OLE DB provider (System.Data.OleDb), which Mono does not have: the
// classes MessageText uses, compiled into the program in place of the framework's. The Jet
// connection string's Data Source names the message database, here an SQLite file, and the
// queries go to SQLite through Mono.Data.Sqlite.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal readonly SqliteConnection Connection;

        // Only Data Source is read; its backslashes become the system's separator, since the
        // SQLite library opens the path itself.
        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder jet = new DbConnectionStringBuilder();
            jet.ConnectionString = connectionString;
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
            sqlite.DataSource = ((string)jet["Data Source"]).Replace('\\', Path.DirectorySeparatorChar);
            sqlite.FailIfMissing = true;
            Connection = new SqliteConnection(sqlite.ToString());
        }

        public void Open()
        {
            Connection.Open();
        }

        public void Close()
        {
            Connection.Close();
        }
    }

    public class OleDbDataAdapter : IDisposable
    {
        private readonly SqliteDataAdapter Adapter;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            Adapter = new SqliteDataAdapter(selectCommandText, selectConnection.Connection);
        }

        public SqliteCommand SelectCommand
        {
            get { return Adapter.SelectCommand; }
        }

        // Like OLE DB's, opens and closes the connection when it is not already open.
        public int Fill(DataSet dataSet, string srcTable)
        {
            return Adapter.Fill(dataSet, srcTable);
        }

        public void Dispose()
        {
            Adapter.Dispose();
        }
    }
}
