using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The ladder window of a task (the grid helpers are in LadderForm.cs).
    /// </summary>
    public partial class LadderForm
    {
        public struct TOKEN_IFNO
        {
            public byte nDevName;
            public int nDevNo;
            public bool bEnableV;
            public bool bEnableZ;
            public byte nVZ;
            public byte nKn;
        }

        public byte[] LdbMem = new byte[10000 * 105];
        public CPlcTask plcTask;
        public int AppfunLen;
        public int[] LABEL_P = new int[256];
        public int mem_x, mem_y, cu_x, cu_y;
        public int LadLineEnd;
        public int wvertlen = 40, whorzlen = 60, linecmtarea;
        public VScrollBar VerticalScrollBar = new VScrollBar();
        public HScrollBar HorizontalScrollBar = new HScrollBar();
        public int TransferType;

        public LadderForm()
        {
            for (int i = 0; i < LABEL_P.Length; i++)
                LABEL_P[i] = -1;
        }

        public static bool GetTokenInfo(string token, out TOKEN_IFNO info)
        {
            info = new TOKEN_IFNO();
            throw new NotImplementedException();
        }

        public static string GetDeviceName(byte devName)
        {
            throw new NotImplementedException();
        }

        public static bool Lad_IsSignedCmd(int opCmd)
        {
            throw new NotImplementedException();
        }

        public static bool IsRelayNP_PN(byte[] mem, int cellPos)
        {
            throw new NotImplementedException();
        }

        public bool IsSegEmpty(byte[] mem, int maxlength, int x, int y, int len)
        {
            throw new NotImplementedException();
        }

        public void LadAddrListClear()
        {
            throw new NotImplementedException();
        }

        public void LadAddrListAdd(ushort line, ushort steps)
        {
            throw new NotImplementedException();
        }

        public int ladmemorganization(ref int[] code2ladder, int maxline, ref bool err, ref int stack_x)
        {
            throw new NotImplementedException();
        }

        public int LadAndOrg(int maxlength, int maxitem, ref int format_flag)
        {
            throw new NotImplementedException();
        }

        public void MaxRangeSet()
        {
            throw new NotImplementedException();
        }

        public void MonitorDeviceAdd()
        {
            throw new NotImplementedException();
        }

        public void CursorReOrg()
        {
            throw new NotImplementedException();
        }

        public string LadToStr(byte[] mem, int x, int y, byte relayType, int selIndex)
        {
            throw new NotImplementedException();
        }

        public int LadCmdFirstPost(byte[] mem, int x, int y)
        {
            throw new NotImplementedException();
        }

        public void UndoAdd()
        {
            throw new NotImplementedException();
        }
    }
}
