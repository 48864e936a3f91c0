// Stand-in for the bulk copy of ErikEJ.SqlCe, which cannot be had here. It has only the members
// SqlBulkInsertLib calls and writes the rows through the SQLite connection of the SQL Server
// Compact stand-in (SqlServerCe.cs), one parameterised INSERT per row in one transaction.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using Mono.Data.Sqlite;

namespace ErikEJ.SqlCe
{
    [Flags]
    internal enum SqlCeBulkCopyOptions
    {
        FireTriggers = 1
    }

    internal class SqlCeBulkCopy : IDisposable
    {
        private readonly SqlCeConnection connection;

        public string DestinationTableName { get; set; }

        // Every row goes in through an INSERT, so the table's triggers fire whatever the options.
        public SqlCeBulkCopy(SqlCeConnection connection, SqlCeBulkCopyOptions options)
        {
            this.connection = connection;
        }

        // Writes the rows in the given state, matching the table's columns by name.
        public void WriteToServer(DataTable table, DataRowState rowState)
        {
            SqliteConnection conn = connection.Sqlite;
            if (conn.State != ConnectionState.Open)
                throw new InvalidOperationException("The connection is not open.");

            List<string> names = new List<string>();
            List<string> marks = new List<string>();
            using (SqliteTransaction tx = conn.BeginTransaction())
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                foreach (DataColumn col in table.Columns)
                {
                    names.Add(Quote(col.ColumnName));
                    marks.Add("@p" + col.Ordinal);
                    cmd.Parameters.Add(new SqliteParameter("@p" + col.Ordinal));
                }
                cmd.CommandText = "INSERT INTO " + Quote(DestinationTableName) + " ("
                    + string.Join(", ", names) + ") VALUES (" + string.Join(", ", marks) + ")";
                cmd.Transaction = tx;

                foreach (DataRow row in table.Rows)
                {
                    if ((row.RowState & rowState) == 0)
                        continue;
                    for (int i = 0; i < table.Columns.Count; i++)
                        cmd.Parameters[i].Value = row[i];
                    cmd.ExecuteNonQuery();
                }
                tx.Commit();
            }
        }

        // Holds nothing of its own; the connection belongs to the caller.
        public void Dispose()
        {
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
