using System.Runtime.InteropServices;

namespace WindowsApplication1
{
    /// <summary>
    /// Task kinds, as the project file's TaskTypeName keeps them.
    /// </summary>
    public enum TASK_TYPE
    {
        INITIAL_TASK = 0,
        EVENT_TASK = 1,
        TIMER_TASK = 3,
        SUBROUTINE_TASK = 4,
        MOTIONROUTINE_TASK = 5,
        MAIN_TASK = 100
    }

    /// <summary>Settings of a motion task, kept as raw bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MOTION_TASK
    {
        public ushort Interval;
        public ushort TaskID;
        public ushort Reserved3;
        public ushort Reserved4;
        public ushort Reserved5;
    }

    /// <summary>Settings of a main task, kept as raw bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct NORMAL_TASK
    {
        public ushort TimeSlotRatio;
        public ushort TaskID;
        public ushort Reserved2;
        public ushort Reserved3;
    }

    /// <summary>The condition of an event task, kept as raw bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ENCODED_EVENT_TASK
    {
        public ushort OperatorType;
        /// <summary>Low nibble OPERATOR_LENGTH, high nibble OPERATOR_SIGN.</summary>
        public ushort DataType;
        public ushort LeftDeviceType;
        public uint LeftDeviceAddress;
        public ushort RightDeviceType;
        public uint RightDeviceAddress;
    }

    /// <summary>The comparison or edge that starts an event task.</summary>
    public enum OPERATOR_TYPE
    {
        RISING = 6,
        FALLING = 7
    }

    /// <summary>Operand width: a bit, a 16-bit word or a 32-bit double word.</summary>
    public enum OPERATOR_LENGTH
    {
        BIT = 0,
        WORD = 1,
        DWORD = 2
    }

    public enum OPERATOR_SIGN
    {
        UNSIGNED = 0,
        SIGNED = 1
    }
}
