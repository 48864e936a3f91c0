/*
 * Two plain records, SysRecv and SysSend, made of numeric fields; each starts with every field at
 * zero and can take all its field values from another instance of its own type.
 */
using System;

namespace HMC_LogViewer
{
    public class SysRecv
    {
        public ushort No;
        public ushort PdoStatus;
        public ushort PdoRunSt;
        public ushort Alarm;
        public int Pos;
        public uint TimeStamp;
        public int Speed;

        public ushort HmcTrigger;
        public ushort HmcStatus;

        public SysRecv()
        {
            No = 0;
            PdoStatus = 0;
            PdoRunSt = 0;
            Alarm = 0;
            Pos = 0;
            TimeStamp = 0;
            Speed = 0;
            HmcTrigger = 0;
            HmcStatus = 0;
        }

        /// <summary>
        /// 内容のコピー
        /// </summary>
        public void Clone(ref SysRecv src)
        {
            // Overwrites this instance's fields with those of src and creates no new object; src
            // is passed by ref but only read.
            this.No = src.No;
            this.PdoStatus = src.PdoStatus;
            this.PdoRunSt = src.PdoRunSt;
            this.Alarm = src.Alarm;
            this.Pos = src.Pos;
            this.TimeStamp = src.TimeStamp;
            this.Speed = src.Speed;
            this.HmcTrigger = src.HmcTrigger;
            this.HmcStatus = src.HmcStatus;
        }

    };

    public class SysSend
    {
        public ushort No;
        public byte PrIndex;
        public byte TaskID;
        public uint PrCmd;
        public int PrData;
        public int Pos;
        public int PLCCode;
        public Int32 Speed;
        public ushort Alarm;
        public ushort PdoStatus;
        public UInt32 TimeStamp;


        public SysSend()
        {
            No = 0;
            PrIndex = 0;
            TaskID = 0;
            PrCmd = 0;
            PrData = 0;
            Pos = 0;
            PLCCode = 0;
            Speed = 0;
            Alarm = 0;
            PdoStatus = 0;
            TimeStamp = 0;
        }
        /// <summary>
        /// 内容のコピー
        /// </summary>
        public void Clone(ref SysSend src)
        {
            // The same field-by-field copy as SysRecv.Clone, covering every field of SysSend.
            this.No = src.No;
            this.PrIndex = src.PrIndex;
            this.TaskID = src.TaskID;
            this.PrCmd = src.PrCmd;
            this.PrData = src.PrData;
            this.Pos = src.Pos;
            this.PLCCode = src.PLCCode;
            this.Speed = src.Speed;
            this.Alarm = src.Alarm;
            this.PdoStatus = src.PdoStatus;
            this.TimeStamp = src.TimeStamp;
        }

    };
}
