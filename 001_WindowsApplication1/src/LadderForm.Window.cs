using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The ladder window of a task (the grid helpers are in LadderForm.cs).
    /// </summary>
    public partial class LadderForm
    {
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

        public void UndoAdd()
        {
            throw new NotImplementedException();
        }
    }
}
