using System;
using System.IO;

namespace WindowsApplication1
{
    /// <summary>
    /// Fixed paths, the language and the device ranges of each machine type.
    /// </summary>
    public static class DefineSymbol
    {
        public static string AppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        public static string SysLang = "ENG";
        public static string SystemTempDir = Path.GetTempPath().TrimEnd('\\', '/');
        public static int SizeStyle = 0;

        /// <summary>
        /// The highest device number of each kind, by machine type: column 0 X, 1 Y, 2 M, 3 A,
        /// 4 T, 5 C, 6 D. They follow the PLC's device memory: 512 X and Y, 3072 M, 512 A,
        /// 256 T, 64 16-bit and 14 32-bit C, 1536 D.
        /// </summary>
        public static int[,] DevMaxBound =
        {
            { 511, 511, 3071, 511, 255, 77, 1535 },
        };

        /// <summary>
        /// The program memory size of each machine type, kept in the header of .dvl/.dvb files.
        /// </summary>
        public static int[] MachineMem = { (int)TEncodeData.CodeSize };
    }
}
