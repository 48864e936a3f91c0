using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The ladder window of a task (the grid helpers are in LadderForm.cs). It draws the task's
    /// ladder memory: rows of 105 bytes, 15 cells of 7 bytes, a step column on the left and the
    /// line comments on the right.
    /// </summary>
    public partial class LadderForm
    {
        public byte[] LdbMem = new byte[10000 * 105];
        public CPlcTask plcTask;
        public int AppfunLen;
        public int[] LABEL_P = new int[256];
        /// <summary>The cursor: mem_x the row, mem_y the byte column; cu_x, cu_y its place on screen.</summary>
        public int mem_x, mem_y, cu_x, cu_y;
        /// <summary>Rows in use.</summary>
        public int LadLineEnd;
        public int wvertlen = 40, whorzlen = 60, linecmtarea = 120;
        public VScrollBar VerticalScrollBar = new VScrollBar();
        public HScrollBar HorizontalScrollBar = new HScrollBar();
        public int TransferType;

        private byte[] UndoMem;
        private int UndoLineEnd;

        public LadderForm()
        {
            for (int i = 0; i < LABEL_P.Length; i++)
                LABEL_P[i] = -1;
            DoubleBuffered = true;
            BackColor = Color.White;
            VerticalScrollBar.Dock = DockStyle.Right;
            HorizontalScrollBar.Dock = DockStyle.Bottom;
            VerticalScrollBar.ValueChanged += new EventHandler(Scroll_Changed);
            HorizontalScrollBar.ValueChanged += new EventHandler(Scroll_Changed);
            Controls.Add(VerticalScrollBar);
            Controls.Add(HorizontalScrollBar);
        }

        /// <summary>
        /// The window of a task: it shows the task's ladder memory and labels, not copies.
        /// </summary>
        public LadderForm(CPlcTask task) : this()
        {
            plcTask = task;
            LdbMem = task.EncodeData.LadderMemory;
            LABEL_P = task.EncodeData.Ladder_LABEL_P;
            Text = task.TaskName + " - Ladder";
        }

        /// <summary>
        /// Takes the rows in use from the task and sizes the scroll bars to them.
        /// </summary>
        public void MaxRangeSet()
        {
            LadLineEnd = plcTask.EncodeData.LineEnd;
            CommonUtil.CheckSize(plcTask);
            if (mem_x > LadLineEnd)
            {
                mem_x = LadLineEnd;
            }
            CursorReOrg();
        }

        /// <summary>
        /// Adds the devices of the contacts and coils on screen to the transfer's monitor list.
        /// </summary>
        public void MonitorDeviceAdd()
        {
            MainForm mainF = MdiParent as MainForm;
            if (mainF == null || mainF.TransData == null)
                return;
            int first = VerticalScrollBar.Value / wvertlen;
            int last = Math.Min(LadLineEnd, first + ClientSize.Height / wvertlen + 1);
            for (int row = first; row < last; row++)
            {
                for (int col = 0; col < 15; col++)
                {
                    string name = BitDeviceName(row, col);
                    if (name != null && !mainF.TransData.MonitorDeviceList.Contains(name))
                        mainF.TransData.MonitorDeviceList.Add(name);
                }
            }
        }

        /// <summary>
        /// Scrolls the cursor cell (mem_x, mem_y) into view and sets cu_x, cu_y.
        /// </summary>
        public void CursorReOrg()
        {
            int rows = Math.Max(1, (ClientSize.Height - HorizontalScrollBar.Height) / wvertlen);
            int cols = Math.Max(1, (ClientSize.Width - VerticalScrollBar.Width) / whorzlen);
            int top = VerticalScrollBar.Value / wvertlen;
            int left = HorizontalScrollBar.Value / whorzlen;
            int cell = mem_y / 7 + 1;
            if (mem_x < top)
                ScrollSet(VerticalScrollBar, mem_x * wvertlen);
            else if (mem_x >= top + rows)
                ScrollSet(VerticalScrollBar, (mem_x - rows + 1) * wvertlen);
            if (cell < left)
                ScrollSet(HorizontalScrollBar, cell * whorzlen);
            else if (cell >= left + cols)
                ScrollSet(HorizontalScrollBar, (cell - cols + 1) * whorzlen);
            cu_x = cell * whorzlen - HorizontalScrollBar.Value;
            cu_y = mem_x * wvertlen - VerticalScrollBar.Value;
            Invalidate();
        }

        /// <summary>
        /// Keeps the rows in use so that Undo can bring them back.
        /// </summary>
        public void UndoAdd()
        {
            UndoLineEnd = LadLineEnd;
            UndoMem = new byte[LadLineEnd * 105];
            Array.Copy(LdbMem, UndoMem, UndoMem.Length);
        }

        /// <summary>
        /// Puts back the rows kept by the last UndoAdd.
        /// </summary>
        public void Undo()
        {
            if (UndoMem == null)
                return;
            Array.Clear(LdbMem, 0, Math.Max(LadLineEnd, UndoLineEnd) * 105);
            Array.Copy(UndoMem, LdbMem, UndoMem.Length);
            plcTask.EncodeData.LineEnd = UndoLineEnd;
            UndoMem = null;
            MaxRangeSet();
        }

        private static void ScrollSet(ScrollBar bar, int value)
        {
            bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, value));
        }

        private void Scroll_Changed(object sender, EventArgs e)
        {
            cu_x = (mem_y / 7 + 1) * whorzlen - HorizontalScrollBar.Value;
            cu_y = mem_x * wvertlen - VerticalScrollBar.Value;
            // The rows on screen changed, so the monitor restarts with their devices.
            if (MainData.MonitorFlag && MdiParent is MainForm && ((MainForm)MdiParent).TransData != null)
                ((MainForm)MdiParent).MonitorRestart();
            Invalidate();
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            MainData.EdDlgFlag = 2;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (plcTask != null)
                CommonUtil.CheckSize(plcTask);
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollSet(VerticalScrollBar, VerticalScrollBar.Value - e.Delta / 120 * 3 * wvertlen);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int row = (e.Y + VerticalScrollBar.Value) / wvertlen;
            int cell = (e.X + HorizontalScrollBar.Value) / whorzlen - 1;
            if (cell < 0 || cell > 14 || row > LadLineEnd)
                return;
            mem_x = row;
            mem_y = cell * 7;
            CursorReOrg();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up: if (mem_x > 0) mem_x--; break;
                case Keys.Down: if (mem_x < LadLineEnd) mem_x++; break;
                case Keys.Left: if (mem_y > 0) mem_y -= 7; break;
                case Keys.Right: if (mem_y < 98) mem_y += 7; break;
                default: return base.ProcessCmdKey(ref msg, keyData);
            }
            CursorReOrg();
            return true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (plcTask == null)
                return;
            Graphics g = e.Graphics;
            int first = VerticalScrollBar.Value / wvertlen;
            int last = Math.Min(LadLineEnd, first + ClientSize.Height / wvertlen + 1);
            for (int row = first; row < last; row++)
                RowDraw(g, row, row * wvertlen - VerticalScrollBar.Value);
            g.DrawRectangle(Pens.Blue, (mem_y / 7 + 1) * whorzlen - HorizontalScrollBar.Value,
                mem_x * wvertlen - VerticalScrollBar.Value, whorzlen - 1, wvertlen - 1);
        }

        /// <summary>
        /// Draws a row: its step number when a rung starts there, the left rail (not for rows that
        /// hold no ladder), its cells and its line comment.
        /// </summary>
        private void RowDraw(Graphics g, int row, int y)
        {
            int x0 = whorzlen - HorizontalScrollBar.Value;
            int step = RungStep(row);
            if (step >= 0)
                g.DrawString(step.ToString(), Font, Brushes.Black, x0 - whorzlen + 2, y + 2);
            if ((LdbMem[row * 105] & 0xF0) != 0x10)
                g.DrawLine(Pens.Black, x0, y, x0, y + wvertlen);
            for (int col = 0; col < 15; col++)
                CellDraw(g, row, col, x0 + col * whorzlen, y);
            object cmt = plcTask.EncodeData.LineCmtList[row];
            if (cmt != null)
                g.DrawString(cmt.ToString(), Font, Brushes.DarkGreen,
                    new RectangleF(x0 + 15 * whorzlen + 4, y + 2, linecmtarea - 4, wvertlen - 2));
        }

        /// <summary>
        /// Draws a cell by its kind (byte 1 high nibble) with the cell's text above the symbol,
        /// and the vertical link down from its left edge (byte 2 bit 0x10, or a 0x60 filler).
        /// </summary>
        private void CellDraw(Graphics g, int row, int col, int x, int y)
        {
            int pos = row * 105 + col * 7;
            int kind = LdbMem[pos + 1] & 0xF0;
            int mid = y + wvertlen / 2, cx = x + whorzlen / 2, right = x + whorzlen;
            RectangleF textArea = new RectangleF(x, y + 1, whorzlen, mid - 7 - y);
            bool on = MainData.MonitorFlag && BitDeviceOn(row, col);
            Pen pen = Pens.Black;
            switch (kind)
            {
                case 0x10:
                case 0x20:
                case 0xB0:
                case 0xC0:
                    g.DrawLine(pen, x, mid, cx - 6, mid);
                    g.DrawLine(pen, cx + 6, mid, right, mid);
                    if (on)
                        g.FillRectangle(Brushes.LimeGreen, cx - 5, mid - 6, 11, 13);
                    g.DrawLine(pen, cx - 6, mid - 6, cx - 6, mid + 6);
                    g.DrawLine(pen, cx + 6, mid - 6, cx + 6, mid + 6);
                    if (kind == 0x20)
                        g.DrawLine(pen, cx - 8, mid + 6, cx + 8, mid - 6);
                    else if (kind == 0xB0)
                        g.DrawLines(pen, new Point[] { new Point(cx - 3, mid - 1), new Point(cx, mid - 5), new Point(cx + 3, mid - 1), new Point(cx, mid - 5), new Point(cx, mid + 5) });
                    else if (kind == 0xC0)
                        g.DrawLines(pen, new Point[] { new Point(cx - 3, mid + 1), new Point(cx, mid + 5), new Point(cx + 3, mid + 1), new Point(cx, mid + 5), new Point(cx, mid - 5) });
                    CellText(g, row, col, textArea);
                    break;
                case 0x30:
                    g.DrawLine(pen, x, mid, cx - 7, mid);
                    if (on)
                        g.FillEllipse(Brushes.LimeGreen, cx - 7, mid - 7, 14, 14);
                    g.DrawEllipse(pen, cx - 7, mid - 7, 14, 14);
                    CellText(g, row, col, textArea);
                    break;
                case 0x40:
                case 0xE0:
                    // A function box: the head and the operand cells after it.
                    int end = col + 1;
                    while (end < 15 && ((LdbMem[row * 105 + end * 7 + 1] & 0xF0) == 0x80 || (LdbMem[row * 105 + end * 7 + 1] & 0xF0) == 0x90))
                        end++;
                    g.DrawLine(pen, x, mid, x + 3, mid);
                    g.DrawRectangle(pen, x + 3, y + 4, (end - col) * whorzlen - 6, wvertlen - 8);
                    if (kind == 0xE0 && end < 15)
                        g.DrawLine(pen, x + (end - col) * whorzlen - 3, mid, x + (end - col) * whorzlen, mid);
                    CellText(g, row, col, new RectangleF(x + 3, y + 4, whorzlen - 3, wvertlen - 8));
                    break;
                case 0x80:
                case 0x90:
                    CellText(g, row, col, new RectangleF(x, y + 4, whorzlen, wvertlen - 8));
                    break;
                case 0x50:
                    g.DrawLine(pen, x, mid, right, mid);
                    break;
                case 0x70:
                    // A join to the next band of a wide rung, with its number.
                    g.DrawLine(pen, x, mid, right, mid);
                    g.DrawLines(pen, new Point[] { new Point(cx - 4, mid - 4), new Point(cx, mid), new Point(cx - 4, mid + 4) });
                    g.DrawString(BitConverter.ToUInt16(LdbMem, pos + 3).ToString(), Font, Brushes.Black, textArea, CenterFormat);
                    break;
                case 0xD0:
                case 0xF0:
                    g.DrawLine(pen, x, mid, right, mid);
                    if (kind == 0xD0)
                        g.DrawLine(pen, cx - 6, mid + 6, cx + 6, mid - 6);
                    else
                        g.DrawString(LdbMem[pos + 3] == 1 ? "NP" : "PN", Font, Brushes.Black, textArea);
                    break;
            }
            if ((LdbMem[pos + 2] & 0x10) == 0x10 || kind == 0x60)
                g.DrawLine(pen, x, mid, x, mid + wvertlen);
        }

        private static readonly StringFormat CenterFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

        private void CellText(Graphics g, int row, int col, RectangleF area)
        {
            g.DrawString(LadToStr(LdbMem, row, col, 0, -1), Font, Brushes.Black, area, CenterFormat);
        }

        /// <summary>
        /// The device of a contact or coil as the monitor names it ("X0", "T5"), or null.
        /// </summary>
        private string BitDeviceName(int row, int col)
        {
            switch (LdbMem[row * 105 + col * 7 + 1] & 0xF0)
            {
                case 0x10:
                case 0x20:
                case 0xB0:
                case 0xC0:
                case 0x30:
                    string name = LadToStr(LdbMem, row, col, 0, -1);
                    if (name.Length < 2 || "XYMTC".IndexOf(name[0]) < 0)
                        return null;
                    for (int i = 1; i < name.Length; i++)
                    {
                        if (!char.IsDigit(name[i]))
                            return null;
                    }
                    return name;
            }
            return null;
        }

        /// <summary>
        /// The step of the rung that starts at a row (LadAddrList), -1 for the other rows.
        /// </summary>
        private int RungStep(int row)
        {
            ushort step;
            return LadAddrList.TryGetValue((ushort)row, out step) ? step : -1;
        }

        private bool BitDeviceOn(int row, int col)
        {
            MainForm mainF = MdiParent as MainForm;
            string name = BitDeviceName(row, col);
            return name != null && mainF != null && mainF.TransData != null && mainF.TransData.BitStateReturn(name);
        }
    }
}
