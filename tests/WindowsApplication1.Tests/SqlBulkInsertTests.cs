/*
 * Tests CSqlCeClass.BulkInsert against a SQLite file in a temp path. Each test starts with a file
 * holding empty Group0 and Group1 tables. It pins a byte buffer and passes its length, its pointer
 * and a group number, then reads the rows back as "RCP:data" strings in RCP order. The tests
 * expect group 0 to be read as unsigned 16-bit little-endian words and group 1 as signed 32-bit
 * ints, with RCP counting from 0. They also expect a negative group to add nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using SqlBulkInsertLib;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class SqlBulkInsertTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file, which SQLite takes as a new database; xUnit
        /// builds a new instance per test, so each test gets its own file.
        /// </summary>
        private readonly string path = Path.GetTempFileName();

        public SqlBulkInsertTests()
        {
            Run("CREATE TABLE Group0 (RCP INTEGER, data INTEGER)");
            Run("CREATE TABLE Group1 (RCP INTEGER, data INTEGER)");
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        [Fact]
        public void Group0ReadsLittleEndianWords()
        {
            // Worked bytes: 0x34,0x12 gives 0x1234 = 4660; 0xFF,0xFF gives 65535, not -1, so the
            // word is unsigned; 0x07,0x00 gives 7.
            Insert(0, 0x34, 0x12, 0xFF, 0xFF, 0x07, 0x00);
            Assert.Equal(new[] { "0:4660", "1:65535", "2:7" }, Rows("Group0"));
        }

        [Fact]
        public void Group1ReadsSignedInts()
        {
            // 0x78,0x56,0x34,0x12 gives 0x12345678 = 305419896; 0xFE,0xFF,0xFF,0xFF gives
            // 0xFFFFFFFE, which read as signed is -2.
            Insert(1, 0x78, 0x56, 0x34, 0x12, 0xFE, 0xFF, 0xFF, 0xFF);
            Assert.Equal(new[] { "0:305419896", "1:-2" }, Rows("Group1"));
        }

        [Fact]
        public void NegativeGroupAddsNoRows()
        {
            Insert(-1, 0x01, 0x00, 0x00, 0x00);
            Assert.Empty(Rows("Group0"));
            Assert.Empty(Rows("Group1"));
        }

        [Fact]
        public void FileOfVersion30IsUpgraded()
        {
            // The file is marked with user_version 30 before the insert, and the row must still
            // arrive.
            Run("PRAGMA user_version = 30");
            Insert(0, 0x07, 0x00);
            Assert.Equal(new[] { "0:7" }, Rows("Group0"));
        }

        private unsafe void Insert(int group, params byte[] buffer)
        {
            // fixed pins the array so the pointer stays valid for the whole BulkInsert call.
            fixed (byte* p = buffer)
                new CSqlCeClass().BulkInsert(path, group, buffer.Length, p);
        }

        private List<string> Rows(string table)
        {
            List<string> rows = new List<string>();
            Run("SELECT RCP, data FROM " + table + " ORDER BY RCP", cmd =>
            {
                using (SqliteDataReader reader = cmd.ExecuteReader())
                    while (reader.Read())
                        rows.Add(reader.GetInt32(0) + ":" + reader.GetInt32(1));
            });
            return rows;
        }

        private void Run(string sql, Action<SqliteCommand> use = null)
        {
            // Every Run opens and disposes its own connection, so nothing holds the file between
            // steps or when Dispose deletes it.
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + path))
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                conn.Open();
                if (use == null)
                    cmd.ExecuteNonQuery();
                else
                    use(cmd);
            }
        }
    }
}
