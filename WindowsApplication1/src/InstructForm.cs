using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The instruction-list window of a task: the task's code up to CodeTail, one instruction a
    /// line with the step it starts at.
    /// </summary>
    public partial class InstructForm : LangForm
    {
        public CPlcTask plcTask;
        /// <summary>The current line and the byte position of its instruction.</summary>
        public uint CurLine;
        public uint CurPt;
        /// <summary>Line height in pixels; the scroll bar counts pixels.</summary>
        public int VInterval = 16;
        public VScrollBar VerticalScrollBar = new VScrollBar();

        /// <summary>Byte position and step of each line.</summary>
        private List<uint> LinePt = new List<uint>();
        private List<int> LineStep = new List<int>();
        private byte[] UndoCode;
        private uint UndoTail, UndoTailCmd;

        public InstructForm()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            Font = new Font(FontFamily.GenericMonospace, 9f);
            VerticalScrollBar.Dock = DockStyle.Right;
            VerticalScrollBar.ValueChanged += new EventHandler(Scroll_Changed);
            Controls.Add(VerticalScrollBar);
        }

        public InstructForm(CPlcTask task) : this()
        {
            plcTask = task;
            Text = task.TaskName + " - Instruction List";
        }

        public int LineCount
        {
            get { return LinePt.Count; }
        }

        /// <summary>
        /// Walks the code from 0 to CodeTail into lines and sizes the scroll bar to them.
        /// </summary>
        public void LinesMake()
        {
            LinePt.Clear();
            LineStep.Clear();
            byte[] code = plcTask.EncodeData.PLCCode;
            uint tail = Math.Min(plcTask.EncodeData.CodeTail, (uint)code.Length - 1);
            int step = 0;
            for (uint pt = 0; pt < tail; )
            {
                int op = BitConverter.ToUInt16(code, (int)pt);
                int len = CodeTransfer.Dll_GetCmdLenFromCode(op);
                LinePt.Add(pt);
                LineStep.Add(step);
                // An unknown word is shown as a line of its own two bytes.
                if (len <= 0)
                {
                    len = 2;
                }
                else if (CodeTransfer.Dll_GetCmdStepFromCode(op) > 0)
                {
                    step += CodeTransfer.Dll_GetCmdStepFromCode(op);
                }
                pt += (uint)len;
            }
            VerticalScrollBar.SmallChange = VInterval;
            VerticalScrollBar.LargeChange = Math.Max(VInterval, ClientSize.Height);
            VerticalScrollBar.Maximum = LinePt.Count * VInterval + VerticalScrollBar.LargeChange - 1;
            if (CurLine >= LinePt.Count)
                CurLine = (uint)Math.Max(0, LinePt.Count - 1);
        }

        /// <summary>
        /// A line as shown: its step and the decoded instruction.
        /// </summary>
        public string LineText(int line)
        {
            OPCodeDecode(plcTask.EncodeData.PLCCode, LinePt[line]);
            return string.Format("{0,6}  {1}", LineStep[line], MainData.prncode);
        }

        /// <summary>
        /// Keeps the code so that Undo can bring it back.
        /// </summary>
        public void UndoAdd()
        {
            UndoCode = (byte[])plcTask.EncodeData.PLCCode.Clone();
            UndoTail = plcTask.EncodeData.CodeTail;
            UndoTailCmd = plcTask.EncodeData.TailCmd;
        }

        /// <summary>
        /// Puts back the code kept by the last UndoAdd.
        /// </summary>
        public void Undo()
        {
            if (UndoCode == null)
                return;
            Array.Copy(UndoCode, plcTask.EncodeData.PLCCode, UndoCode.Length);
            plcTask.EncodeData.CodeTail = UndoTail;
            plcTask.EncodeData.TailCmd = UndoTailCmd;
            UndoCode = null;
            Invalidate();
        }

        private void Scroll_Changed(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            MainData.EdDlgFlag = 1;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            int value = VerticalScrollBar.Value - e.Delta / 120 * 3 * VInterval;
            VerticalScrollBar.Value = Math.Max(0, Math.Min(VerticalScrollBar.Maximum - VerticalScrollBar.LargeChange + 1, value));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            LineSelect((e.Y + VerticalScrollBar.Value) / VInterval);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Up)
                LineSelect((int)CurLine - 1);
            else if (keyData == Keys.Down)
                LineSelect((int)CurLine + 1);
            else
                return base.ProcessCmdKey(ref msg, keyData);
            return true;
        }

        /// <summary>
        /// Makes a line current and scrolls it into view.
        /// </summary>
        private void LineSelect(int line)
        {
            if (line < 0 || line >= LinePt.Count)
                return;
            CurLine = (uint)line;
            CurPt = LinePt[line];
            int top = VerticalScrollBar.Value / VInterval;
            int rows = Math.Max(1, ClientSize.Height / VInterval);
            if (line < top)
                VerticalScrollBar.Value = line * VInterval;
            else if (line >= top + rows)
                VerticalScrollBar.Value = (line - rows + 1) * VInterval;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (plcTask == null)
                return;
            LinesMake();
            int first = VerticalScrollBar.Value / VInterval;
            int last = Math.Min(LinePt.Count, first + ClientSize.Height / VInterval + 2);
            for (int line = first; line < last; line++)
            {
                int y = line * VInterval - VerticalScrollBar.Value;
                if (line == CurLine)
                    e.Graphics.FillRectangle(Brushes.LightSteelBlue, 0, y, ClientSize.Width, VInterval);
                e.Graphics.DrawString(LineText(line), Font, Brushes.Black, 4, y);
            }
        }
    }
}
