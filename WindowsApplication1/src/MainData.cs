/*
 * Static fields hold the program's shared state: serial settings, transfer flags, project
 * settings, compiler scratch, window sizes and the device monitor table. Windows, transfer code
 * and compiler read and write them directly. The only accessor, SysLang, forwards to
 * DefineSymbol.SysLang. DevMoniDisp is filled once, when the class is initialized.
 */
using System;
using System.Collections;
using System.IO.Ports;

namespace WindowsApplication1
{
    /// <summary>
    /// The program's shared state: serial settings, the project's fields, the transfer and
    /// monitor flags, and the scratch fields that the converter and the compiler share.
    /// </summary>
    public static class MainData
    {
        /// <summary>
        /// Window ids kept in EdDlgFlag; 1 = instruction list, 2 = ladder, 7 = device monitor and
        /// 21 = bit table are used as plain numbers.
        /// </summary>
        public enum FormID
        {
            ViewReg = 20
        }

        // Serial link
        public static string ComNumber = "COM1";
        public static int Baud = 38400;
        public static Parity ParityValue = Parity.None;
        public static int DataLenValue = 8;
        public static StopBits StopBitsValue = StopBits.One;

        // Transfer state
        public const int TransNone = 0;
        public const int TransWriteData = 0x48;
        public const int TransReadData = 0x49;
        public static int TransferType;
        public static int MTransferType;
        public static int TransferTypeBackup;
        public static int PLCStatus = -1;
        public static int PLCStatusFg = -1;
        public static uint PLCVersion = 1;
        public static bool OnlineModeFg;
        /// <summary>
        /// The ladder window reads this on every paint and scroll. When it is set, contacts and
        /// coils whose bit reads on get a green fill, and a scroll restarts the monitor through
        /// MainForm.MonitorRestart if a transfer object exists.
        /// </summary>
        public static bool MonitorFlag;
        public static bool DeviceMonitorFlag;
        public static bool ForceX_Flag;
        public static bool InsertMode = true;

        // Project
        public static string FilePath = "";
        public static string ProgramTitle = "";
        public static string ProjectVersion = "";
        public static string ProjectDescription = "";
        public static string CompanyName = "";
        public static string DesignerName = "";
        public static bool HideLockedLadder;
        public static bool DataChangeFg;
        public static bool OldPrjFg;
        public static bool ShowDevComFlag;
        public static bool UserDevSetFg;
        public static int CodeFileVer = 4;
        public static int MachineType = 0;
        public static TProjectSetting ProjectSetting = new TProjectSetting();
        public static TGroupSetting GroupSetting = new TGroupSetting();
        public static TDAISetting DAISetting = new TDAISetting();
        public static ArrayList AliasDevList = new ArrayList();
        public static ArrayList UserDevList = new ArrayList();
        public static ArrayList MsgList = new ArrayList();
        public static DeviceUsedList DeviceUsedTable = new DeviceUsedList();
        public static TDeviceCommentTable DeviceCommentTable = new TDeviceCommentTable();

        /// <summary>
        /// The language of the message database; the one setting is DefineSymbol.SysLang.
        /// </summary>
        public static string SysLang
        {
            // No copy is stored here, so a change made through either name is seen at once through
            // the other.
            get { return DefineSymbol.SysLang; }
            set { DefineSymbol.SysLang = value; }
        }

        // Compiler scratch, shared with CYLAVELCompile
        public static string inputline = "";
        public static int inputlinefg;
        public static byte[] CodeData = new byte[300];
        public static int CodeLen;
        public static int CmdIndex;
        public static bool EFfg;
        public static byte bits32;
        public static uint ErrorCode;
        public static bool ladderErrorfg;
        public static int ladmemline = 256;
        public static int ItemType;
        public static string prncode = "";

        // Windows
        public static int EdDlgFlag = 2;
        /// <summary>
        /// Index 0 of these two tables, 40 high and 60 wide, equals the LadderForm defaults for
        /// wvertlen and whorzlen. Each step up adds 8 to the height and 12 to the width, so 40/60,
        /// 48/72 and 56/84 all keep a 2:3 ratio.
        /// </summary>
        public static int[] LadTokenHeight = { 40, 48, 56 };
        public static int[] LadTokenWidth = { 60, 72, 84 };

        // Device monitor list: [0..5] name, [6] '0'/'1' = 16/32 bit, [7] '0'/'1'/'2' = dec/hex/bin
        public static char[][] DevMoniDisp = NewDevMoniDisp();
        public static uint DevMonipt;
        public static int[] DeviceColLength = { 80, 120, 80, 80, 100, 100, 80 };
        public static int ColShowType = 0x7F;

        private static char[][] NewDevMoniDisp()
        {
            // Every one of the 256 rows is allocated up front, so no entry is null. A new char
            // array holds only '\0', so an unused row has no name characters, and its slots 6 and
            // 7 hold none of the listed '0', '1' or '2' codes.
            char[][] rows = new char[256][];
            for (int i = 0; i < rows.Length; i++)
                rows[i] = new char[8];
            return rows;
        }
    }
}
