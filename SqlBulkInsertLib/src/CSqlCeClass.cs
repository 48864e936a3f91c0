/*
 * Decodes a raw unmanaged byte buffer as little-endian integers and pairs each value with its
 * position in an in-memory table. It then bulk-copies that table into the SQL Server Compact table
 * named Group plus the group number. The connection is opened first, with the file's format
 * upgraded when needed, and is closed once the copy ends.
 */
using System;
using System.Globalization;
using System.Data;
using System.Data.SqlServerCe;
using ErikEJ.SqlCe;


namespace SqlBulkInsertLib
{
    public class CSqlCeClass
    {
        /// <summary>
        /// byte2 is the high byte, so bytes 0x34, 0x12 give 0x1234, which is 4660.
        /// </summary>
        private ushort ToUShort(byte byte1, byte byte2)
        {
            ushort word = byte2;
            word <<= 8;
            word += byte1;
            return word;
        }

        /// <summary>
        /// byte4 is the high byte; a byte4 of 0x80 or more makes the result negative.
        /// </summary>
        private int ToInt(byte byte1, byte byte2, byte byte3, byte byte4)
        {
            int integer = byte4;
            integer <<= 24;
            integer += byte3 << 16;
            integer += byte2 << 8;
            integer += byte1;
            return integer;
        }


        private SqlCeConnection InitConnect(string connectionString)
        {
            SqlCeEngine sqlce = new SqlCeEngine(connectionString);
            SqlCeConnection conn = new SqlCeConnection(connectionString);
            // The first three characters are read as major.minor and parsed with the invariant
            // culture, so the dot parses under any locale.
            string strSqlCeVersion = conn.ServerVersion.Substring(0, 3);
            double sqlVer = Convert.ToDouble(strSqlCeVersion, CultureInfo.InvariantCulture);


            //Sql Ce Upgrade : 3.0 -> 3.5
            if (sqlVer < 3.5)
            {
                sqlce.Upgrade(connectionString);

            }

            try
            {
                conn.Open();
            }
            catch (SqlCeInvalidDatabaseFormatException)
            {
                // The engine's version above is never below 3.5; a file older than the engine
                // fails to open as an older format, so it is upgraded here and opened again.
                sqlce.Upgrade(connectionString);
                conn.Open();
            }

            // The connection is returned open, and the caller must close and dispose it.
            return conn;

        }

        public unsafe void BulkInsert(string FilePath, int nGroupNum, int nSize, Byte* Buff)
        {
            string connectionString = "Data Source=" + FilePath;
            SqlCeConnection conn = InitConnect(connectionString);

            SqlCeBulkCopyOptions options = SqlCeBulkCopyOptions.FireTriggers;


            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("RCP", typeof(int)));

            dt.Columns.Add(new DataColumn("data", typeof(int)));

            // Group 0 holds 2-byte unsigned values and higher groups hold 4-byte signed ones; a
            // negative group leaves the table empty. Buff is read without bounds checks.
            if (nGroupNum == 0)
            {
                for (int i = 0; i < nSize; i += 2)
                {

                    DataRow row = dt.NewRow();
                    // RCP is the value's index, so bytes 4 and 5 become row 2.
                    row["RCP"] = i / 2;

                    row["data"] = ToUShort(Buff[i], Buff[i + 1]).ToString();

                    dt.Rows.Add(row);
                }
            }
            else if (nGroupNum > 0)
            {
                for (int i = 0; i < nSize; i += 4)
                {

                    DataRow row = dt.NewRow();
                    row["RCP"] = i / 4;

                    row["data"] = ToInt(Buff[i], Buff[i + 1], Buff[i + 2], Buff[i + 3]).ToString();

                    dt.Rows.Add(row);
                }
            }

            try
            {
                using (SqlCeBulkCopy copy = new SqlCeBulkCopy(conn, options))
                {
                    copy.DestinationTableName = "Group" + nGroupNum.ToString();
                    copy.WriteToServer(dt, DataRowState.Added);
                }
            }
            finally
            {
                // This runs even when the copy throws, so the connection is released.
                conn.Close();

                conn.Dispose();
            }

        }
    }
}
