// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which cannot be had here. It has
// only the members SqlBulkInsertLib calls and hands the work on to SQLite through
// Mono.Data.Sqlite: the file named by "Data Source" is an SQLite database, not an .sdf file.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    internal class SqlCeEngine
    {
        private readonly string file;

        public SqlCeEngine(string connectionString)
        {
            file = SqlCeConnection.DataSource(connectionString);
        }

        // The tables need no conversion, so an upgrade only stamps the file with this engine's
        // version: in place, or on a copy when the destination names another file.
        public void Upgrade(string destConnectionString)
        {
            string dest = SqlCeConnection.DataSource(destConnectionString);
            if (Path.GetFullPath(dest) != Path.GetFullPath(file))
                File.Copy(file, dest);
            using (SqlCeConnection conn = new SqlCeConnection(destConnectionString))
            using (SqliteCommand cmd = conn.Sqlite.CreateCommand())
            {
                conn.Sqlite.Open();
                cmd.CommandText = "PRAGMA user_version = " + SqlCeConnection.FileVersion;
                cmd.ExecuteNonQuery();
            }
        }
    }

    internal class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;

        // A file's version is kept in SQLite's user_version as major * 10 + minor (30 for 3.0);
        // 0, as SQLite leaves it, is this engine's version, which opens no older file.
        internal const int FileVersion = 35;

        public SqlCeConnection(string connectionString)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = DataSource(connectionString);
            builder.FailIfMissing = true;
            Sqlite = new SqliteConnection(builder.ToString());
        }

        // The version of SQL Server Compact whose calls this stand-in serves.
        public string ServerVersion
        {
            get { return "3.5.0.0"; }
        }

        public void Open()
        {
            Sqlite.Open();
            try
            {
                using (SqliteCommand cmd = Sqlite.CreateCommand())
                {
                    cmd.CommandText = "SELECT COUNT(*) FROM sqlite_master";
                    cmd.ExecuteScalar();
                    cmd.CommandText = "PRAGMA user_version";
                    long version = (long)cmd.ExecuteScalar();
                    if (version > 0 && version < FileVersion)
                    {
                        Sqlite.Close();
                        throw new SqlCeInvalidDatabaseFormatException(
                            "The database file was made by an earlier version; upgrade it first.", null);
                    }
                }
            }
            catch (SqliteException e) when (e.ErrorCode == SQLiteErrorCode.NotADatabase)
            {
                Sqlite.Close();
                throw new SqlCeInvalidDatabaseFormatException(e.Message, e);
            }
        }

        public void Close()
        {
            Sqlite.Close();
        }

        public void Dispose()
        {
            Sqlite.Dispose();
        }

        internal static string DataSource(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            return (string)builder["Data Source"];
        }
    }

    internal class SqlCeInvalidDatabaseFormatException : Exception
    {
        public SqlCeInvalidDatabaseFormatException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
