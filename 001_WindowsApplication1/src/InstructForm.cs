using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The instruction-list window of a task.
    /// </summary>
    public partial class InstructForm : LangForm
    {
        public uint CurLine;
        public uint CurPt;
        public int VInterval = 16;
        public VScrollBar VerticalScrollBar = new VScrollBar();

        public void UndoAdd()
        {
            throw new NotImplementedException();
        }
    }
}
