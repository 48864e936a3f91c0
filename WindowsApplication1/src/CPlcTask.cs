using System;
using System.Collections;
using System.Collections.Specialized;

namespace WindowsApplication1
{
    /// <summary>
    /// The code of a task and the buffers the converter builds from it.
    /// </summary>
    public class TEncodeData
    {
        /// <summary>Program memory of a task, in bytes.</summary>
        public const uint CodeSize = 0x8000;

        public byte[] PLCCode = new byte[CodeSize];
        public uint PLCSize = CodeSize;
        /// <summary>The byte after the last instruction (Memoper.MaxUsedPost).</summary>
        public uint CodeTail;
        /// <summary>The start of the last instruction.</summary>
        public uint TailCmd;
        /// <summary>Code offset of each P label.</summary>
        public int[] PTable = new int[256];
        /// <summary>Rows of LadderMemory in use.</summary>
        public int LineEnd;
        /// <summary>Work buffer of the converter; null between conversions.</summary>
        public byte[] ladmem;
        /// <summary>The ladder made from the code: 10,000 rows of 105 bytes.</summary>
        public byte[] LadderMemory = new byte[10000 * 105];
        /// <summary>Line comments by row.</summary>
        public HybridDictionary LineCmtList = new HybridDictionary();
        /// <summary>Row, column and code offset of each converted instruction.</summary>
        public ArrayList InstTableList = new ArrayList();
        /// <summary>The ladder row of each P label; -1 where unused.</summary>
        public int[] Ladder_LABEL_P = new int[256];
    }

    /// <summary>
    /// One task of the program: its code, its ladder and instruction-list windows, and the
    /// information the project file keeps.
    /// </summary>
    public class CPlcTask
    {
        public TEncodeData EncodeData = new TEncodeData();
        public string TaskName = "";
        public TASK_TYPE TaskType;
        public int ID;
        /// <summary>Ids of the routines this task calls; the value is unused.</summary>
        public Hashtable CallList = new Hashtable();
        public byte EncyptedGroup;
        public bool HasCmdRSVP;
        public bool IsDirty;
        public LadderForm LadderWnd;
        public InstructForm InstructWnd;

        public CPlcTask()
        {
            LadderPLabel_Clear();
        }

        /// <summary>
        /// Checks the task's settings; a task without settings is always valid.
        /// </summary>
        public virtual bool Check(out string msg)
        {
            msg = "";
            return true;
        }

        public void LadderPLabel_Clear()
        {
            for (int i = 0; i < EncodeData.Ladder_LABEL_P.Length; i++)
                EncodeData.Ladder_LABEL_P[i] = -1;
        }

        /// <summary>
        /// Ends the code with END when its last instruction is not END, so that the code read
        /// or converted always closes the program.
        /// </summary>
        public void AddFinalCode()
        {
            byte[] code = EncodeData.PLCCode;
            if (EncodeData.CodeTail > 0)
            {
                int lastOp = BitConverter.ToUInt16(code, (int)EncodeData.TailCmd);
                if (CodeTransfer.Dll_GetOPCmdFromCode(lastOp) == 28)
                    return;
            }
            int endCode = CodeTransfer.Dll_GetOPCode(28, -1);
            int len = CodeTransfer.Dll_GetCmdLenFromCode(endCode);
            if (len <= 0 || EncodeData.CodeTail + len > EncodeData.PLCSize)
                return;
            Array.Copy(BitConverter.GetBytes((ushort)endCode), 0, code, EncodeData.CodeTail, 2);
            EncodeData.TailCmd = EncodeData.CodeTail;
            EncodeData.CodeTail += (uint)len;
        }

        /// <summary>
        /// Notes what an instruction placed at codePos asks of the project: the routines a CALL
        /// names and whether RSVP/WSVP are used.
        /// </summary>
        public void InfoCollect(TCmdSet cmd, int codePos, ref byte[] code)
        {
            switch (cmd)
            {
                case TCmdSet.CALL:
                    int id = BitConverter.ToUInt16(code, codePos + 6);
                    if (!CallList.ContainsKey(id))
                        CallList.Add(id, 0);
                    break;
                case TCmdSet.RSVP:
                case TCmdSet.WSVP:
                    HasCmdRSVP = true;
                    break;
            }
        }
    }
}
