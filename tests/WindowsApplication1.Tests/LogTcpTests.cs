/*
 * Tests two HMC_LogViewer pieces: DeviceTable's log readers, which refuse a file shorter than the
 * size its SYS block declares, and TcpClient2.Read, which must gather a reply that arrives in two
 * writes. Read builds a minimal log with BinaryWriter, little-endian: id and version words,
 * padding up to GetOffsetSys for the table file, then the SYS block id, its declared size and the
 * payload.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using HMC_LogViewer;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class DeviceTableTests
    {
        // A truncated log is refused (-4) and the log loaded before stays.
        [Theory]
        [InlineData(DeviceTable.DEV_TABLE_ID, 33632)]
        [InlineData(DeviceTable.DEV_SYS_LOG_ID, 19232)]
        [InlineData(DeviceTable.DEV_SYS2_LOG_ID, 33632)]
        public void TruncatedLogKeepsLoadedData(int id, int size)
        {
            DeviceTable table = new DeviceTable();
            // The full file is read first (1); the same table then reads a file 100 bytes short of
            // its declared size, gets -4, and must still hold the first read's records.
            Assert.Equal(1, Read(table, id, size, size));
            Assert.Equal(-4, Read(table, id, size, size - 100));
            Assert.Equal(7, table.SendList[0][0].No);
        }

        // Writes a log whose SYS block declares size bytes and holds length; the first send
        // record's number is 7.
        private static int Read(DeviceTable table, int id, int size, int length)
        {
            string path = Path.GetTempFileName();
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write((ushort)id);
                w.Write((ushort)DeviceTable.DEV_TABLE_VERSION);
                if (id == DeviceTable.DEV_TABLE_ID)
                    w.Write(new byte[table.GetOffsetSys() - 4]);
                w.Write((ushort)DeviceTable.ID_DEV_SYS);
                w.Write((uint)size);
                byte[] payload = new byte[length];
                payload[32] = 7;
                w.Write(payload);
            }
            try
            {
                return id == DeviceTable.DEV_TABLE_ID ? table.Read_dep(path)
                    : id == DeviceTable.DEV_SYS_LOG_ID ? table.Read_des(path)
                    : table.Read_des2(path);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }

    public class TcpClient2Tests
    {
        [Fact]
        public void ReadTakesReplyInTwoSegments()
        {
            // Port 0 lets the system pick a free port, read back from LocalEndpoint below.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task peer = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    client.GetStream().Write(new byte[] { 1, 2 }, 0, 2);
                    // The pause sends the reply as two separate writes, so Read must wait for the
                    // second before its 4 bytes are complete.
                    Thread.Sleep(200);
                    client.GetStream().Write(new byte[] { 3, 4 }, 0, 2);
                }
            });
            TcpClient2 tcp = new TcpClient2();
            Assert.True(tcp.Open("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, 3000));
            byte[] reply = new byte[4];
            Assert.True(tcp.Read(reply, reply.Length));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, reply);
            tcp.Close();
            // Waiting after Close lets the peer task finish and surfaces any exception it threw.
            peer.Wait();
            listener.Stop();
        }
    }
}
