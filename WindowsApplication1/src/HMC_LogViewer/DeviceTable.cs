/*
 * Holds a per-axis log of sent and received records (12 axes, 50 entries each way) plus a 16-word
 * data header, and fills them from binary files in three layouts. Each Read method opens the file,
 * checks a 16-bit ID and a 16-bit version, and finds a tagged block whose ushort tag must equal
 * ID_DEV_SYS and whose uint length must match. It reads that block whole, and only then calls
 * Clear and decodes it. Inside the block, the first 32 bytes go to Data16, 32-byte send records
 * start at offset 32, and 24-byte receive records, when present, start at offset 19232. The
 * constructor runs Init, which must come before Clear and any read.
 */
namespace HMC_LogViewer
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// The lists are public and filled in place. A read that returns a negative code leaves them as
    /// they were, because Clear only runs after the block has been read in full.
    /// </summary>
    public class DeviceTable
    {
        /// <summary>
        /// Indexed [axis][entry]. The array exists from construction, but its lists are created by
        /// Init.
        /// </summary>
        public List<SysSend>[] SendList = new List<SysSend>[MAX_AXIS_COUNT];
        /// <summary>
        /// Same shape as SendList and filled by the same Init loop; only Read_dep and Read_des2
        /// decode into it.
        /// </summary>
        public List<SysRecv>[] RecvList = new List<SysRecv>[MAX_AXIS_COUNT];

        /// <summary>
        /// Filled from bytes 0–31 of the decoded block on every successful read, one BitConverter
        /// word per element.
        /// </summary>
        public ushort[] Data16 = new ushort[16];  // 32字节

        /// <summary>
        /// Number 50
        /// </summary>
        public const int MAX_RECV_COUNT = 50;

        /// <summary>
        /// Number 50
        /// </summary>
        public const int MAX_SEND_COUNT = 50;

        /// <summary>
        /// Number 12
        /// </summary>
        public const int MAX_AXIS_COUNT = 12;

        /// <summary>
        /// Number 512
        /// </summary>
        public const int SPI_X_MAX = 512;

        /// <summary>
        /// Number 512
        /// </summary>
        public const int SPI_Y_MAX = 512;

        /// <summary>
        /// Number 8192
        /// </summary>
        public const int SPI_M_MAX = 8192;

        /// <summary>
        /// Number 256
        /// </summary>
        public const int SPI_T_MAX = 256;

        /// <summary>
        /// Number 256
        /// </summary>
        public const int SPI_C_MAX = 256;

        /// <summary>
        /// Number 1536
        /// </summary>
        public const int SPI_R_MAX = 1536;

        /// <summary>
        /// Number 768
        /// </summary>
        public const int SPI_DX_MAX = 768;

        /// <summary>
        /// Number 768
        /// </summary>
        public const int SPI_DY_MAX = 768;

        /// <summary>
        /// Number 65536
        /// </summary>
        public const int SPI_D_MAX = 65536;

        /// <summary>
        /// Number 128
        /// </summary>
        public const int SPI_V_MAX = 128;

        /// <summary>
        /// Number 128
        /// </summary>
        public const int SPI_Z_MAX = 128;

        /// <summary>
        /// Number 4096
        /// </summary>
        public const int SPI_W_MAX = 4096;

        /// <summary>
        /// Number 16816
        /// </summary>
        public const int SPI_SYS_MAX = 16816;

        /// <summary>
        /// 标准SPI_SYS2大小
        /// </summary>
        public const int SPI_SYS2_MAX = 9616;

        /// <summary>
        /// SPI_SYS2 发送数据大小
        /// </summary>
        public const int SPI_SYS2_MAX_SEND = 9600;

        /// <summary>
        /// SPI_SYS2 接收数据大小
        /// </summary>
        public const int SPI_SYS2_MAX_RECV = 7200;

        /// <summary>
        /// Number 1024
        /// </summary>
        public const int HMI_HM_MAX = 1024;

        /// <summary>
        /// Device HM
        /// </summary>
        public const int ID_DEV_HM = 1;

        /// <summary>
        /// Device D
        /// </summary>
        public const int ID_DEV_D = 2;

        /// <summary>
        /// Device W
        /// </summary>
        public const int ID_DEV_W = 3;

        /// <summary>
        /// Device M
        /// </summary>
        public const int ID_DEV_M = 4;

        /// <summary>
        /// Device R
        /// </summary>
        public const int ID_DEV_R = 5;

        /// <summary>
        /// Device SYS
        /// </summary>
        public const int ID_DEV_SYS = 6;

        /// <summary>
        /// Device
        /// </summary>
        public const int DEV_TABLE_ID = 0x91;

        /// <summary>
        /// Device
        /// </summary>
        public const int DEV_SYS_LOG_ID = 0x92;

        /// <summary>
        /// Device
        /// </summary>
        public const int DEV_SYS2_LOG_ID = 0x93;

        /// <summary>
        /// Device
        /// </summary>
        public const int DEV_TABLE_VERSION = 3;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DeviceTable()
        {
            // Init builds every list, so Clear and the Read methods can index them directly.
            Init();
        }

        /// <summary>
        /// 设备初始化
        /// </summary>
        public void Init()
        {
            // Calling Init again replaces every list with new ones. Entries obtained earlier are
            // then no longer the ones that Clear and the Read methods update.
            int i;

            for (int nMt = 0; nMt < MAX_AXIS_COUNT; nMt++)
            {
                RecvList[nMt] = new List<SysRecv>();
                // Exactly MAX_RECV_COUNT (50) default entries. The decode loops write entries 0–49
                // by index and would go out of range on a shorter list.
                for (i = 0; i < MAX_RECV_COUNT; i++)
                {
                    RecvList[nMt].Add(new SysRecv());
                }

                SendList[nMt] = new List<SysSend>();
                // Exactly MAX_SEND_COUNT (50) entries, for the same reason as the receive list.
                for (i = 0; i < MAX_SEND_COUNT; i++)
                {
                    SendList[nMt].Add(new SysSend());
                }
            }
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void Clear()
        {
            // One default-constructed SysRecv and one SysSend are passed to every entry's Clone.
            // No list is replaced or resized, so the entry objects stay the same.
            SysRecv recvVal = new SysRecv();
            SysSend sendVal = new SysSend();


            // Walks all 12 × 50 entries in both directions. Read_des decodes only the send side,
            // so its receive entries keep whatever this leaves in them.
            for (int nMt = 0; nMt < MAX_AXIS_COUNT; nMt++)
            {
                for (int i = 0; i < MAX_RECV_COUNT; i++)
                    RecvList[nMt][i].Clone(ref recvVal);

                for (int i = 0; i < MAX_SEND_COUNT; i++)
                    SendList[nMt][i].Clone(ref sendVal);
            }
        }

        /// <summary>
        /// Returns the absolute offset of the SYS section in a dep file. It sums the 4-byte file
        /// header and five sections, each a ushort tag, a uint length and a payload: 4 + (6 + 2048)
        /// + (6 + 131072) + (6 + 8192) + (6 + 1024) + (6 + 192) = 142562.
        /// </summary>
        public int GetOffsetSys()
        {
            int nSize = 0;

            // ID and version words of the file header.
            nSize += sizeof(ushort);
            nSize += sizeof(ushort);
            // Tag and length of the first section, whose payload is SPI_X_MAX uints.
            nSize += sizeof(ushort);
            nSize += sizeof(uint);

            nSize += SPI_X_MAX * sizeof(uint);

            // Each following section repeats the pattern: ushort tag, uint length, payload.
            nSize += sizeof(ushort);
            nSize += sizeof(uint);
            nSize += SPI_D_MAX * sizeof(ushort);

            nSize += sizeof(ushort);
            nSize += sizeof(uint);
            // sizeof(bool) is 1 in C#, so bool sections count one byte per element, 8192 here.
            nSize += SPI_M_MAX * sizeof(bool);

            nSize += sizeof(ushort);
            nSize += sizeof(uint);
            nSize += HMI_HM_MAX * sizeof(bool);

            nSize += sizeof(ushort);
            nSize += sizeof(uint);
            // The last section before SYS has a fixed 192-byte payload.
            nSize += 192;

            // 142562 with the current constants. Changing any SPI_* or HMI_HM_MAX value used above
            // moves where Read_dep looks.
            return nSize;
        }

        /// <summary>
        /// Returns 4, the length of the ID and version words. Read_des2 reaches the same position
        /// by reading those two words instead of seeking.
        /// </summary>
        public int GetOffsetSys2()
        {
            int nSize = 0;
            
            nSize += sizeof(ushort);
            nSize += sizeof(ushort);
            
            return nSize;
        }

        #region 读写
        /// <summary>
        /// 从dep文件中读取HMC_SIMULATOR发送的数据信息
        /// </summary>
        /// <param name="strFilePath">文件名称</param>
        /// <returns></returns>
        public int Read_dep(string strFilePath)
        {
            FileStream fs = null;
            BinaryReader binReader = null;
            byte[] fileData = null;
            ushort uId = DEV_TABLE_ID;
            ushort ucVersion = DEV_TABLE_VERSION;
            ushort uSpiPlcNoRead = 0;
            uint uSpiUIStump = 0;

            try
            {
                // FileShare.Read still lets other readers open the file. Any failure to open,
                // including a missing file, maps to -1.
                fs = File.Open(strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (Exception)
            {
                return -1;
            }

            binReader = new BinaryReader(fs);

            try
            {
                // The file must start with DEV_TABLE_ID (0x91), read by BinaryReader as a
                // little-endian ushort; otherwise the result is -2.
                uId = binReader.ReadUInt16();
                if (DEV_TABLE_ID != uId)
                {
                    binReader.Close();
                    fs.Close();
                    return -2;
                }

                // Any version from DEV_TABLE_VERSION (3) upward is accepted and read with the same
                // offsets; older ones return -3.
                ucVersion = binReader.ReadUInt16();
                if (ucVersion < DEV_TABLE_VERSION)
                {
                    binReader.Close();
                    fs.Close();
                    return -3;
                }

                // Jumps straight to the SYS section; the sections before it are skipped, not
                // decoded.
                fs.Seek(GetOffsetSys(), SeekOrigin.Begin);
                uSpiPlcNoRead = binReader.ReadUInt16();
                uSpiUIStump = binReader.ReadUInt32();
                // The section is taken only if its tag is ID_DEV_SYS (6) and its stated length is
                // 33632 bytes, which is 2 × SPI_SYS_MAX. Otherwise fileData stays null and the
                // method returns -4.
                if (uSpiPlcNoRead == ID_DEV_SYS && uSpiUIStump == 33632)
                    fileData = binReader.ReadBytes(33632);
            }
            catch
            {
                // A read past the end of the file lands here. fileData is then still null, so the
                // check below turns it into -4.
                binReader.Close();
                fs.Close();
            }

            binReader.Close();
            fs.Close();

            // ReadBytes returns fewer bytes when the file ends early, so the length is checked as
            // well as null.
            if (fileData == null || fileData.Length != 33632)
            {
                return -4;
            }

            // Clear runs only once the whole block is in memory, so every failure above leaves the
            // previous contents untouched.
            Clear();

            // 传入数据
            // SEND
            int j, k;
            // Send records start after the 32 bytes that Data16 takes at the front of the block.
            int nLast = 32;

            for (k = 0; k < MAX_AXIS_COUNT; k++)
            {
                for (j = 0; j < MAX_SEND_COUNT; j++)
                {
                    // Each send record is 32 bytes: No(2), PrIndex(1), TaskID(1), PrCmd, PrData,
                    // Pos, PLCCode, Speed (4 each), Alarm(2), PdoStatus(2), TimeStamp(4). Record j
                    // of axis k starts at 32 + (k × 50 + j) × 32; for example, axis 1 entry 0
                    // starts at 1632.
                    SendList[k][j].No = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;

                    SendList[k][j].PrIndex = fileData[nLast];
                    nLast += 1;
                    SendList[k][j].TaskID = fileData[nLast];
                    nLast += 1;

                    SendList[k][j].PrCmd = BitConverter.ToUInt32(fileData, nLast);
                    nLast += 4;
                    SendList[k][j].PrData = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;

                    SendList[k][j].Pos = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;

                    SendList[k][j].PLCCode = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    SendList[k][j].Speed = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    SendList[k][j].Alarm = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    SendList[k][j].PdoStatus = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    SendList[k][j].TimeStamp = BitConverter.ToUInt32(fileData, nLast);
                    nLast += 4;
                }
            }



            // The send area ends at 32 + 12 × 50 × 32 = 19232, which is also where the loop above
            // leaves nLast, so receive records start here.
            nLast = 19232;
            for (k = 0; k < MAX_AXIS_COUNT; k++)
            {
                for (j = 0; j < MAX_RECV_COUNT; j++)
                {
                    // Each receive record is 24 bytes: No, PdoStatus, PdoRunSt, Alarm (2 each),
                    // Pos, TimeStamp, Speed (4 each), HmcTrigger, HmcStatus (2 each). 12 × 50 × 24
                    // = 14400 bytes, ending exactly at 33632.
                    RecvList[k][j].No = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    RecvList[k][j].PdoStatus = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    RecvList[k][j].PdoRunSt = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    RecvList[k][j].Alarm = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    RecvList[k][j].Pos = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    RecvList[k][j].TimeStamp = BitConverter.ToUInt32(fileData, nLast);
                    nLast += 4;
                    RecvList[k][j].Speed = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    RecvList[k][j].HmcTrigger = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    RecvList[k][j].HmcStatus = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                }
            }


            //DATA
            nLast = 0;
            // The offset is back at 0, so the 16 words come from the bytes the send loop skipped.
            for (k = 0; k < Data16.Length; k++)
            {
                Data16[k] = BitConverter.ToUInt16(fileData, nLast);
                nLast += 2;
            }
            // 1 means success. Failures are -1 for open, -2 for a wrong ID, -3 for an old version
            // and -4 for a missing or short SYS block.
            return 1;
        }

        /// <summary>
        /// Reads a SYS log (ID 0x92) whose block follows the header directly, with no seek: tag at
        /// byte 4, length at byte 6, data from byte 10. The block holds only Data16 and the send
        /// records, 19232 bytes (2 × SPI_SYS2_MAX), so RecvList is left as Clear leaves it.
        /// </summary>
        public int Read_des(string strFilePath)
        {
            FileStream fs = null;
            BinaryReader binReader = null;
            byte[] fileData = null;

            ushort uId = DEV_SYS_LOG_ID;
            ushort ucVersion = 1;

            ushort uSpiPlcNoWt = 0;
            uint uSpiUIStump2 = 0;

            try
            {
                fs = File.Open(strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (Exception)
            {
                return -1;
            }

            binReader = new BinaryReader(fs);

            try
            {
                uId = binReader.ReadUInt16();
                if (DEV_SYS_LOG_ID != uId)
                {
                    binReader.Close();
                    fs.Close();
                    return -2;
                }

                ucVersion = binReader.ReadUInt16();
                // ucVersion is unsigned, so only version 0 is rejected.
                if (ucVersion < 1)
                {
                    binReader.Close();
                    fs.Close();
                    return -3;
                }

                uSpiPlcNoWt = binReader.ReadUInt16();
                uSpiUIStump2 = binReader.ReadUInt32();
                // The length must be exactly 19232 = 32 + 12 × 50 × 32, the Data16 area plus the
                // send records.
                if (uSpiPlcNoWt == ID_DEV_SYS && uSpiUIStump2 == 19232)
                    fileData = binReader.ReadBytes(19232);
            }
            catch
            {
                binReader.Close();
                fs.Close();
            }

            binReader.Close();
            fs.Close();

            if (fileData == null || fileData.Length != 19232)
            {
                return -4;
            }

            // Clears the receive entries too, even though this file carries none.
            Clear();

            // 传入数据
            // SEND
            int j, k;    // Mt
            int nLast = 32;

            for (k = 0; k < MAX_AXIS_COUNT; k++)
            {
                for (j = 0; j < MAX_SEND_COUNT; j++)
                {
                    // Same 32-byte record layout and offsets as in Read_dep.
                    SendList[k][j].No = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    SendList[k][j].PrIndex = fileData[nLast];
                    nLast += 1;
                    SendList[k][j].TaskID = fileData[nLast];
                    nLast += 1;
                    SendList[k][j].PrCmd = BitConverter.ToUInt32(fileData, nLast);
                    nLast += 4;
                    SendList[k][j].PrData = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    SendList[k][j].Pos = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    SendList[k][j].PLCCode = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    SendList[k][j].Speed = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    SendList[k][j].Alarm = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    SendList[k][j].PdoStatus = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    SendList[k][j].TimeStamp = BitConverter.ToUInt32(fileData, nLast);
                    nLast += 4;
                }
            }

            //DATA
            nLast = 0;
            // Data16 again comes from the first 32 bytes of the block.
            for (k = 0; k < Data16.Length; k++)
            {
                Data16[k] = BitConverter.ToUInt16(fileData, nLast);
                nLast += 2;
            }
            // Uses the same return codes as Read_dep.
            return 1;
        }
        /// <summary>
        /// Reads a SYS2 log (ID 0x93). It has the same sequential header as Read_des but a
        /// 33632-byte block holding Data16, send records and receive records, laid out like the
        /// block in Read_dep.
        /// </summary>
        public int Read_des2(string strFilePath)
        {
            FileStream fs = null;
            BinaryReader binReader = null;
            byte[] fileData = null;
            ushort uId = DEV_SYS2_LOG_ID;
            ushort ucVersion = 1;
            ushort uSpiPlcNoRd = 0;
            uint uSpiUIStump = 0;

            try
            {
                fs = File.Open(strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (Exception)
            {
                return -1;
            }

            binReader = new BinaryReader(fs);

            try
            {
                uId = binReader.ReadUInt16();
                if (DEV_SYS2_LOG_ID != uId)
                {
                    binReader.Close();
                    fs.Close();
                    return -2;
                }

                ucVersion = binReader.ReadUInt16();
                if (ucVersion < 1)
                {
                    binReader.Close();
                    fs.Close();
                    return -3;
                }

                uSpiPlcNoRd = binReader.ReadUInt16();
                uSpiUIStump = binReader.ReadUInt32();
                // Tag 6 and length 33632 again. A file with the SYS2 ID but a 19232-byte block
                // returns -4.
                if (uSpiPlcNoRd == ID_DEV_SYS && uSpiUIStump == 33632)
                    fileData = binReader.ReadBytes(33632);
            }
            catch
            {
                binReader.Close();
                fs.Close();
            }

            binReader.Close();
            fs.Close();

            if (fileData == null || fileData.Length != 33632)
            {
                return -4;
            }

            Clear();

            // 传入数据
            // SEND
            int j, k;
            int nLast = 32;

            for (k = 0; k < MAX_AXIS_COUNT; k++)
            {
                for (j = 0; j < MAX_SEND_COUNT; j++)
                {
                    SendList[k][j].No = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    SendList[k][j].PrIndex = fileData[nLast];
                    nLast += 1;
                    SendList[k][j].TaskID = fileData[nLast];
                    nLast += 1;
                    SendList[k][j].PrCmd = BitConverter.ToUInt32(fileData, nLast);
                    nLast += 4;
                    SendList[k][j].PrData = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    SendList[k][j].Pos = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    SendList[k][j].PLCCode = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    SendList[k][j].Speed = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    SendList[k][j].Alarm = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    SendList[k][j].PdoStatus = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    SendList[k][j].TimeStamp = BitConverter.ToUInt32(fileData, nLast);
                    nLast += 4;
                }
            }

            // nLast is not reset here: the send loop leaves it at 19232, where receive records
            // begin.
            for (k = 0; k < MAX_AXIS_COUNT; k++)
            {
                for (j = 0; j < MAX_RECV_COUNT; j++)
                {
                    RecvList[k][j].No = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    RecvList[k][j].PdoStatus = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    RecvList[k][j].PdoRunSt = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    RecvList[k][j].Alarm = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    RecvList[k][j].Pos = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    RecvList[k][j].TimeStamp = BitConverter.ToUInt32(fileData, nLast);
                    nLast += 4;
                    RecvList[k][j].Speed = BitConverter.ToInt32(fileData, nLast);
                    nLast += 4;
                    RecvList[k][j].HmcTrigger = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                    RecvList[k][j].HmcStatus = BitConverter.ToUInt16(fileData, nLast);
                    nLast += 2;
                }
            }

            //DATA
            nLast = 0;
            // The offset restarts at 0 for the 16 header words.
            for (k = 0; k < Data16.Length; k++)
            {
                Data16[k] = BitConverter.ToUInt16(fileData, nLast);
                nLast += 2;
            }
            return 1;
        }
        #endregion
    }
}
