using System;
using System.Runtime.InteropServices;

namespace WindowsApplication1
{
    /// <summary>
    /// The rows of the block being converted and where a conversion failed.
    /// </summary>
    public class ConvertParam
    {
        public pILInf ErrInfo;
        public int convert_start;
        public int convert_end;
    }

    /// <summary>
    /// One instruction-list line that CodeTree made from a ladder block, with the row and the
    /// (one-based) column of the cell it came from.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct pILInf
    {
        public int row;
        public int col;
        public int inst_length;
        [MarshalAs(UnmanagedType.LPStr)]
        public string inst_code;
    }

    /// <summary>
    /// A node of the list CodeTree returns.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CTRetStruct
    {
        public IntPtr node;
        public IntPtr next;
    }

    /// <summary>
    /// Where in the ladder each converted instruction came from.
    /// </summary>
    public class INST_TABLE
    {
        public int Row;
        public int Col;
        public ushort Offset;
    }
}
