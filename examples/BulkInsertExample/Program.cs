using System;
using System.IO;
using Mono.Data.Sqlite;
using SqlBulkInsertLib;

namespace BulkInsertExample
{
    // Makes a database with tables Group0 and Group1, bulk-inserts a byte buffer into each and
    // prints the rows. The database is an SQLite file (see the SQL Server Compact stand-in).
    internal static class Program
    {
        private static unsafe void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : "BulkInsertExample.db";
            File.Delete(path);
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + path))
            {
                conn.Open();
                Execute(conn, "CREATE TABLE Group0 (RCP INTEGER, data INTEGER)");
                Execute(conn, "CREATE TABLE Group1 (RCP INTEGER, data INTEGER)");
            }

            // Group 0 takes 2-byte values, group 1 4-byte values, both little-endian.
            byte[] buffer = { 0x34, 0x12, 0xFF, 0xFF, 0x01, 0x00, 0x00, 0x80 };
            CSqlCeClass lib = new CSqlCeClass();
            fixed (byte* p = buffer)
            {
                lib.BulkInsert(path, 0, buffer.Length, p);
                lib.BulkInsert(path, 1, buffer.Length, p);
            }

            using (SqliteConnection conn = new SqliteConnection("Data Source=" + path))
            {
                conn.Open();
                foreach (string table in new[] { "Group0", "Group1" })
                {
                    using (SqliteCommand cmd = new SqliteCommand("SELECT RCP, data FROM " + table + " ORDER BY RCP", conn))
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                        while (reader.Read())
                            Console.WriteLine("{0} RCP {1} data {2}", table, reader.GetInt32(0), reader.GetInt32(1));
                }
            }
        }

        private static void Execute(SqliteConnection conn, string sql)
        {
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
                cmd.ExecuteNonQuery();
        }
    }
}
