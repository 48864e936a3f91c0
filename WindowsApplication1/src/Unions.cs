using System.Runtime.InteropServices;

namespace WindowsApplication1
{
    // Views of one byte array: every array field lies at offset 0, so the bytes written through
    // chnum are read back through the word views (little-endian), and the other way round.

    [StructLayout(LayoutKind.Explicit)]
    public struct Uunion2
    {
        [FieldOffset(0)] public byte[] chnum;
        [FieldOffset(0)] public ushort[] intnum;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct union2
    {
        [FieldOffset(0)] public byte[] chnum;
        [FieldOffset(0)] public short[] intnum;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct Uunion4
    {
        [FieldOffset(0)] public byte[] chnum;
        [FieldOffset(0)] public ushort[] sintnum;
        [FieldOffset(0)] public uint[] intnum;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct union4
    {
        [FieldOffset(0)] public byte[] chnum;
        [FieldOffset(0)] public short[] sintnum;
        [FieldOffset(0)] public ushort[] usintnum;
        [FieldOffset(0)] public int[] intnum;
        [FieldOffset(0)] public uint[] uintnum;
        [FieldOffset(0)] public float[] fintnum;
    }

    /// <summary>
    /// The monitored state of one device: DeviceMode 1 = bit, 2 = value, 3 = both.
    /// </summary>
    public class TDEVSTATE
    {
        public string DevName;
        public int DeviceMode;
        public bool BitState;
        public union4 ValState;

        public TDEVSTATE()
        {
            ValState.chnum = new byte[4];
        }
    }
}
