/*
 * Shows five tables of bit devices (Y, M, A, T and C) in a ten-column grid, lets the user toggle
 * or set their bits, saves and loads them as a .dvb file, and moves them to or from the device in
 * chunks through MainF.TransData. Each tab maps to one byte array sized from
 * DefineSymbol.DevMaxBound for the current machine type, and device n lives at bit n%8 of byte
 * n/8. Edits change only these arrays, set ChangeFg and call Invalidate. The Paint handler then
 * refills the grid from the selected array, so the grid holds no bit state of its own. A transfer
 * starts in CommBtn_Click, which zeroes the chunk counters. After that, SendData builds each
 * chunk's frame with CoilTrans, and ReceiveData advances the counters with CoilReceive until the
 * whole array is covered and TransEnd runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace WindowsApplication1
{
    public partial class ViewBitDevForm : Form
    {
        /// <summary>
        /// Device-kind codes passed as the last argument of BuildFrameHeader to say which table a
        /// frame addresses. CoilTrans uses Ycoil, Mcoil, Acoil, Tcoil and Ccoil, one per tab.
        /// </summary>
        public short Ycoil = 1;

        public short Mcoil = 2;

        public short Acoil = 3;

        public short Tcoil = 4;

        public short Ccoil = 6;

        private Memoper memoper = new Memoper();

        public short Xcoil = 0;

        /// <summary>
        /// Owning main window. It is used for status bar item 2 and for TransData, which holds the
        /// frame buffers, pointers and communication state shared with the rest of the program.
        /// </summary>
        public MainForm MainF;
        /// <summary>
        /// Created on demand in CommBtn_Click, then disposed and set back to null as soon as its
        /// modal dialog closes, so each transfer gets a fresh dialog.
        /// </summary>
        private DevNumCommDlg DevNumComm;

        /// <summary>
        /// Packed bit state for M devices: device n is bit n%8, least significant first, of byte
        /// n/8. It is sized once in DevStateInit, and ReadData only fills it when the file's
        /// section length matches, so its length does not change after construction.
        /// </summary>
        private byte[] StateM;

        /// <summary>
        /// Same packing as StateM, for Y devices. A transfer moves its first 10 bytes as their own
        /// chunk and then resumes at byte 32.
        /// </summary>
        private byte[] StateY;

        private byte[] StateA;

        private byte[] StateT;

        private byte[] StateC;

        /// <summary>
        /// Selects what SendData and ReceiveData do. Only MainData.TransWriteData and
        /// MainData.TransReadData lead to any work; other values are ignored by both.
        /// </summary>
        public int TransferType;
        //为通讯读写设置的变量

        private ushort DataByteCounts;

        /// <summary>
        /// Byte offset in the selected state array where the current chunk starts. It moves in step
        /// with SendPt: both advance by DataByteCounts after each answered frame, or both jump to
        /// 32 on the Y tab. The frame header receives it halved, as a 16-bit word address.
        /// </summary>
        private ushort OffsetPt;

        /// <summary>
        /// Number of bytes already covered in the current transfer. It is compared with the array
        /// length to choose the next chunk size and to decide when TransEnd runs. DataByteCounts,
        /// declared above, holds the chunk size CoilTrans picked for the frame in flight;
        /// CoilReceive copies and adds exactly that many bytes.
        /// </summary>
        private uint SendPt;
        /// <summary>
        /// This flag is set when a cell is toggled or set on or off from the menu, and cleared by
        /// loading and saving. It is checked before closing and before importing.
        /// </summary>
        public Boolean ChangeFg;

        /// <summary>
        /// Command codes passed as the first argument of BuildFrameHeader. The write code is sent
        /// with data copied into DataBuf; CmdReadDevice is sent with none.
        /// </summary>
        private const ushort CmdWriteDevice = 8201;

        private const ushort CmdReadDevice = 4101;

        /// <summary>
        /// The state arrays are sized from MainData.MachineType as it is at construction.
        /// DevStateInit runs only here, so a later change of machine type is not reflected in their
        /// lengths.
        /// </summary>
        public ViewBitDevForm(MainForm mainform)
        {
            this.MainF = mainform;
            InitializeComponent();
            // Starts with zeroed arrays, so the grid shows all OFF until a file is read or a
            // transfer fills them.
            DevStateInit();
            
        }

        private void ViewBitDev_Load(object sender, System.EventArgs e)
        {
            // A newly opened form has nothing to save, so closing or importing asks no question
            // until an edit is made.
            ChangeFg = false;
        }

        /// <summary>
        /// Each array gets ceil((max+1)/8) bytes, where max is the highest device number of that
        /// kind for the current machine. For max 1023 that is 1024/8 = 128 bytes. For max 99 there
        /// are 100 devices, 100%8 = 4, so 100/8+1 = 13 bytes. Column 1 of DevMaxBound is Y, 2 is M,
        /// 3 is A, 4 is T and 5 is C, the same columns GetTabPageDeviceMaxBound reads.
        /// </summary>
        private void DevStateInit()
        {
            int len;

            len = DefineSymbol.DevMaxBound[MainData.MachineType, 2] + 1;
            if (len % 8 == 0)
                len /= 8;
            else
                len = (len / 8) + 1;
            StateM = new byte[len];
            Array.Clear(StateM, 0, len);

            len = DefineSymbol.DevMaxBound[MainData.MachineType, 1] + 1;
            if (len % 8 == 0)
                len /= 8;
            else
                len = (len / 8) + 1;
            StateY = new byte[len];
            Array.Clear(StateY, 0, len);

            len = DefineSymbol.DevMaxBound[MainData.MachineType, 3] + 1;
            if (len % 8 == 0)
                len /= 8;
            else
                len = (len / 8) + 1;
            StateA = new byte[len];
            Array.Clear(StateA, 0, len);

            len = DefineSymbol.DevMaxBound[MainData.MachineType, 4] + 1;
            if (len % 8 == 0)
                len /= 8;
            else
                len = (len / 8) + 1;
            StateT = new byte[len];
            Array.Clear(StateT, 0, len);

            len = DefineSymbol.DevMaxBound[MainData.MachineType, 5] + 1;
            if (len % 8 == 0)
                len /= 8;
            else
                len = (len / 8) + 1;
            StateC = new byte[len];
            Array.Clear(StateC, 0, len);
        }

        /// <summary>
        /// Loads the file named in OpenDlg; Invalidate then makes Paint redraw the grid from the
        /// new bits.
        /// </summary>
        public void ReadFile()
        {
            ReadData();
            this.Invalidate();
        }

        /// <summary>
        /// Reads the layout SaveData writes. The machine type is a 32-bit int at byte 4. From byte
        /// 128 come five sections, each a 32-bit length followed by that many bytes, in the order
        /// Y, M, A, T, C. A file for another machine type is closed without loading anything, and
        /// ChangeFg is left as it was.
        /// </summary>
        private void ReadData()
        {
            FileStream fp = null;
            int datalen;
            int offset;
            byte[] mem = new byte[4];

            // A missing file loads nothing but still clears ChangeFg at the end.
            if (File.Exists(OpenDlg.FileName))
            {
                if ((fp = File.Open(OpenDlg.FileName, FileMode.Open,
                                    FileAccess.Read, FileShare.Read)) != null)
                {
                    offset = 4;
                    fp.Seek(offset, SeekOrigin.Begin);
                    fp.Read(mem, 0, 4);
                    datalen = BitConverter.ToInt32(mem, 0);
                    // The arrays are sized per machine type, so sections from a file of another
                    // type would not line up with them.
                    if (datalen == MainData.MachineType)
                    {
                        offset = 128;
                        fp.Seek(offset, SeekOrigin.Begin);
                        fp.Read(mem, 0, 4);
                        datalen = BitConverter.ToInt32(mem, 0);
                        // A section whose length differs from the array is not read and the array
                        // keeps its bits. The offset below still steps over the stored length, so
                        // later sections are found.
                        if (StateY.Length == datalen)
                            fp.Read(StateY, 0, datalen);
                        // The next section starts after this one's 4-byte length and its data.
                        // With a 40-byte Y section, the M length is read at 128 + 40 + 4 = 172.
                        offset += datalen + 4;
                        fp.Seek(offset, SeekOrigin.Begin);
                        fp.Read(mem, 0, 4);
                        datalen = BitConverter.ToInt32(mem, 0);
                        if (StateM.Length == datalen)
                            fp.Read(StateM, 0, datalen);

                        offset += datalen + 4;
                        fp.Seek(offset, SeekOrigin.Begin);
                        fp.Read(mem, 0, 4);
                        datalen = BitConverter.ToInt32(mem, 0);
                        if (StateA.Length == datalen)
                            fp.Read(StateA, 0, datalen);

                        offset += datalen + 4;
                        fp.Seek(offset, SeekOrigin.Begin);
                        fp.Read(mem, 0, 4);
                        datalen = BitConverter.ToInt32(mem, 0);
                        if (StateT.Length == datalen)
                            fp.Read(StateT, 0, datalen);

                        offset += datalen + 4;
                        fp.Seek(offset, SeekOrigin.Begin);
                        fp.Read(mem, 0, 4);
                        datalen = BitConverter.ToInt32(mem, 0);
                        if (StateC.Length == datalen)
                            fp.Read(StateC, 0, datalen);
                        fp.Close();
                        // The loaded bits now match the file, so nothing is unsaved.
                        ChangeFg = false;
                    }
                    else
                       fp.Close();
                    return;
                }
            }
            ChangeFg = false;
        }

        /// <summary>
        /// Switching tabs rebuilds the rows, because each device kind has its own count.
        /// </summary>
        private void BitPgCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            BitPgCtrlChange();
        }

        /// <summary>
        /// Rebuilds the grid for the selected tab with ceil((max+1)/10) rows, each headed by the
        /// letter and its first device number. For a max of 263 there are 264 devices; 264%10 = 4,
        /// so there are 27 rows, headed Y0 to Y260. Cell values are filled later by ShowBitDisplay
        /// on Paint.
        /// </summary>
        private void BitPgCtrlChange()
        {
            string labelname = "";
            int devnums;

            // Device numbers start at 0, so the count is the bound plus one.
            devnums = GetTabPageDeviceMaxBound(BitPgCtrl.SelectedTab) + 1;
            this.BitGrid.Rows.Clear();
            if (devnums % 10 == 0)
                this.BitGrid.RowCount = devnums / 10;
            else
                this.BitGrid.RowCount = (devnums / 10) + 1;

            // The indexes follow the order in which the tabs were added to BitPgCtrl: Y, M, A, T,
            // C.
            switch (this.BitPgCtrl.SelectedIndex)
            {
                case 0:
                    labelname = "Y";
                    break;
                case 1:
                    labelname = "M";
                    break;
                case 2:
                    labelname = "A";
                    break;
                case 3:
                    labelname = "T";
                    break;
                case 4:
                    labelname = "C";
                    break;
            }
            foreach (DataGridViewRow row in BitGrid.Rows)
            {
                // Row i covers devices i*10 to i*10+9, so row 3 of the M tab is headed "M30". The
                // column headers "+0" to "+9" supply the last digit.
                row.HeaderCell.Value = labelname + Convert.ToString(row.Index * 10);

            }
            // UpdateMainStaBar reads CurrentCell, so a current cell is ensured before it is
            // called.
            if (this.BitGrid.CurrentCell == null)
            {
                this.BitGrid.CurrentCell = this.BitGrid[0, 0];
            }
            UpdateMainStaBar();
            this.Invalidate();

        }

        /// <summary>
        /// Fills every cell from the selected tab's array. Device (row*10)+column maps to byte n/8,
        /// bit n%8. For example, device 13 is row 1, column 3, byte 1, mask 1&lt;&lt;5 = 0x20. This
        /// runs from the Paint handler, so every Invalidate in this form ends here.
        /// </summary>
        private void ShowBitDisplay()
        {
            int i, j;
            int DeviceNumber;
            int byteIndex;
            byte BitStateOfTheByte = 0;
            byte bitMask;
            byte[] BitState;
            int DeviceMaxBound;


            // The same tab-to-array mapping appears in BitGrid_CellDoubleClick and BitStateSet.
            // Any tab not matched earlier falls through to StateC.
            if (this.BitPgCtrl.SelectedTab == M_Sheet)
                BitState = this.StateM;
            else if (this.BitPgCtrl.SelectedTab == Y_Sheet)
                BitState = this.StateY;
            else if (this.BitPgCtrl.SelectedTab == A_Sheet)
                BitState = this.StateA;
            else if (this.BitPgCtrl.SelectedTab == T_Sheet)
                BitState = this.StateT;
            else
                BitState = this.StateC;

            DeviceMaxBound = GetTabPageDeviceMaxBound(this.BitPgCtrl.SelectedTab);
            for (i = 0; i < this.BitGrid.RowCount; i++)
            {
                for (j = 0; j < this.BitGrid.Columns.Count; j++)
                {
                    DeviceNumber = (i * 10) + j;
                    byteIndex = DeviceNumber / 8;
                    int bitIndex = DeviceNumber % 8;

                    // Devices past the bound can lie beyond the array's last byte, so the byte is
                    // read only when in range. The variable keeps the previous byte, but such
                    // cells show N/A regardless.
                    if (DeviceNumber <= DeviceMaxBound)
                        BitStateOfTheByte = BitState[byteIndex];
                    bitMask = (byte)(0x1 << bitIndex);
                    // Apart from the bound, on machine type 0 the Y tab also shows devices 24 to
                    // 255 as N/A with the control background.
                    if ((DeviceNumber > DeviceMaxBound) ||
                        ((this.BitPgCtrl.SelectedTab == Y_Sheet) &&
                         (MainData.MachineType == 0) &&
                         (DeviceNumber >= 24) &&
                         (DeviceNumber <= 255)))
                    {
                        this.BitGrid[j, i].Value = "N/A";
                        this.BitGrid[j, i].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
                    }
                    else if ((BitStateOfTheByte & bitMask) != 0)
                    {
                        this.BitGrid[j, i].Value = "ON";
                        this.BitGrid[j, i].Style.BackColor = Color.Lime;
                    }
                    else
                    {
                        this.BitGrid[j, i].Value = "OFF";
                        this.BitGrid[j, i].Style.BackColor = Color.White;
                    }
                }
            }


        }

        /// <summary>
        /// The rows are built only once the form is shown. Any Paint before that finds a grid with
        /// no rows and fills nothing.
        /// </summary>
        private void ViewBitDev_Shown(object sender, EventArgs e)
        {
            MainData.EdDlgFlag = 21;
            BitPgCtrlChange();
        }

        /// <summary>
        /// Shows the current cell's device in status bar item 2. Row header "M30" and column header
        /// "+4" give "M" + (30 + 4) = "M34".
        /// </summary>
        private void UpdateMainStaBar()
        {
            string colStr;
            string rowStr;

            colStr = this.BitGrid.Columns[this.BitGrid.CurrentCell.ColumnIndex].HeaderCell.Value.ToString();
            rowStr = this.BitGrid.Rows[this.BitGrid.CurrentCell.RowIndex].HeaderCell.Value.ToString();
            // Substring(1) drops the letter from the row header and the "+" from the column header
            // before the two numbers are added.
            this.MainF.StaBar.Items[2].Text = rowStr.Substring(0, 1) + Convert.ToString(Convert.ToInt32(rowStr.Substring(1)) + Convert.ToInt32(colStr.Substring(1)));

        }

        private void ViewBitDev_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Yes saves to the name currently in SaveDlg, or asks for one, No discards the
            // changes, and Cancel or unsaved changes keep the form open.
            if (this.ChangeFg == true)
            {
                // The prompt names SaveDlg.FileName, which stays empty until a name has been
                // chosen in SaveDlg.
                string message = MessageText.GetNormalMessage(42) + " " + this.SaveDlg.FileName + "?";
                switch (MessageBox.Show(message, MessageText.GetNormalMessage(34),
                                   MessageBoxButtons.YesNoCancel,
                                   MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        this.SaveFile();
                        // SaveData clears ChangeFg only after a successful write. If the save
                        // dialog is cancelled or the file cannot be opened, the flag is still set
                        // and the close is cancelled.
                        e.Cancel = this.ChangeFg;
                        break;
                    case DialogResult.No:
                        // Clearing the flag here lets the form close without asking again.
                        this.ChangeFg = false;
                        break;
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
            //  設定視窗大小及位置            
            AppSettings.Settings.Default.ViewBitLastPosition = new Point(this.Location.X, this.Location.Y);
            // The window's place and size are stored even when closing is cancelled. The designer
            // reads them back through ViewBitLastPosition and ViewBitLastSize.
            AppSettings.Settings.Default.ViewBitLastSize = new Size(this.ClientSize.Width, this.ClientSize.Height);
            AppSettings.Settings.Default.Save();

        }

        /// <summary>
        /// An empty SaveDlg name routes to SaveAs, whose FileOk handler calls back here once a name
        /// is set. Otherwise SaveData writes the file and success is reported.
        /// </summary>
        public void SaveFile()
        {         
                if (String.IsNullOrEmpty(this.SaveDlg.FileName))
                {
                    SaveAs();
                    return;
                }
                if (SaveData())
                    MessageBox.Show("Save file is compiled");
                                             
        }

        // SaveDlg_FileOk saves to the chosen name.
        public void SaveAs()
        {           
                // The dialog's result is not checked: a cancel writes nothing and leaves ChangeFg
                // set.
                this.SaveDlg.ShowDialog();
        }

        /// <summary>
        /// FileMode.Create replaces any existing file at SaveDlg.FileName. A file that cannot be
        /// opened (locked, read-only) gets the failure message and false.
        /// </summary>
        public bool SaveData()
        {
            FileStream fp = null;
            int i;

            try
            {
                fp = File.Open(SaveDlg.FileName, FileMode.Create,
                               FileAccess.ReadWrite, FileShare.Read);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            if (fp != null)
            {
                // The header is 128 bytes. It holds the PLC version, the machine type and the
                // machine memory value as 32-bit ints in the platform byte order, then zero ints
                // up to byte 127. ReadData checks only the machine type at byte 4.
                fp.Write(BitConverter.GetBytes((int)MainData.PLCVersion), 0, 4);
                fp.Write(BitConverter.GetBytes(MainData.MachineType), 0, 4);
                fp.Write(BitConverter.GetBytes(DefineSymbol.MachineMem[MainData.MachineType]), 0, 4);
                // i counts header bytes, so this writes (128-12)/4 = 29 zero ints.
                for (i = 12; i < 128; i += 4)
                    fp.Write(BitConverter.GetBytes(0), 0, 4);

                // Sections follow in the order ReadData expects (Y, M, A, T, C), each written as
                // its byte length and then its bytes.
                fp.Write(BitConverter.GetBytes(StateY.Length), 0, 4);
                fp.Write(StateY, 0, StateY.Length);

                fp.Write(BitConverter.GetBytes(StateM.Length), 0, 4);
                fp.Write(StateM, 0, StateM.Length);

                fp.Write(BitConverter.GetBytes(StateA.Length), 0, 4);
                fp.Write(StateA, 0, StateA.Length);

                fp.Write(BitConverter.GetBytes(StateT.Length), 0, 4);
                fp.Write(StateT, 0, StateT.Length);

                fp.Write(BitConverter.GetBytes(StateC.Length), 0, 4);
                fp.Write(StateC, 0, StateC.Length);
                this.ChangeFg = false;
                fp.Close();

                return true;
            }
            MessageBox.Show(String.Format("{0}: {1}", 
                this.SaveDlg.FileName, MessageText.GetNormalMessage(35)));                
            return false;
        }

        /// <summary>
        /// Repainting refills every cell, so a change to a state array becomes visible once
        /// Invalidate is called.
        /// </summary>
        private void ViewBitDev_Paint(object sender, PaintEventArgs e)
        {
            ShowBitDisplay();
        }

        /// <summary>
        /// Returns the highest device number for the tab's kind on the current machine, from the
        /// same DevMaxBound columns DevStateInit uses. An unknown tab gives -1, which puts every
        /// device out of range.
        /// </summary>
        private int GetTabPageDeviceMaxBound(TabPage Tab)
        {
            if (Tab == M_Sheet)
                return DefineSymbol.DevMaxBound[MainData.MachineType, 2];
            else if (Tab == Y_Sheet)
                return DefineSymbol.DevMaxBound[MainData.MachineType, 1];
            else if (Tab == A_Sheet)
                return DefineSymbol.DevMaxBound[MainData.MachineType, 3];
            else if (Tab == T_Sheet)
                return DefineSymbol.DevMaxBound[MainData.MachineType, 4];
            else if (Tab == C_Sheet)
                return DefineSymbol.DevMaxBound[MainData.MachineType, 5];
            else
                return -1;
        }
        

        /// <summary>
        /// Toggles the current cell's bit. Nothing happens when more than one cell is selected or
        /// when the device is past the tab's bound. Because the bit is tested first, subtracting or
        /// adding the mask flips only that bit: byte 0x25 with mask 0x04 becomes 0x21, and 0x21
        /// becomes 0x25 again.
        /// </summary>
        private void BitGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            int byteIndex, bitIndex;
            int DeviceNumber;
            byte bitMask = 0x1;
            int DeviceMaxBound;

            if (this.BitGrid.SelectedCells.Count > 1)
                return;

            // The device number comes from CurrentCell, not from the event's indexes. Row 2,
            // column 7 is device 27, which is byte 3, bit 3.
            DeviceNumber = this.BitGrid.CurrentCell.ColumnIndex + (this.BitGrid.CurrentCell.RowIndex * 10);
            byteIndex = DeviceNumber / 8;
            bitIndex = DeviceNumber % 8;
            byte bitState;
            byte[] DevBitMem;
            DeviceMaxBound = GetTabPageDeviceMaxBound(this.BitPgCtrl.SelectedTab);
            if (DeviceNumber > DeviceMaxBound)
                return;

            if (this.BitPgCtrl.SelectedTab == M_Sheet)
                DevBitMem = this.StateM;
            else if (this.BitPgCtrl.SelectedTab == Y_Sheet)
                DevBitMem = this.StateY;
            else if (this.BitPgCtrl.SelectedTab == T_Sheet)
                DevBitMem = this.StateT;
            else if (this.BitPgCtrl.SelectedTab == A_Sheet)
                DevBitMem = this.StateA;
            else
                DevBitMem = this.StateC;

            bitState = DevBitMem[byteIndex];
            bitMask <<= bitIndex;

            if ((bitState & bitMask) == bitMask)
                bitState -= bitMask;
            else
                bitState += bitMask;
            DevBitMem[byteIndex] = bitState;

            this.ChangeFg = true;
            this.Invalidate();

        }

        /// <summary>
        /// Writes the same status bar text as UpdateMainStaBar, but from the clicked cell's
        /// indexes. Header clicks carry an index of -1 and are skipped.
        /// </summary>
        private void BitGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.RowIndex >= 0) && (e.ColumnIndex >= 0))
            {
                string colStr = (string)this.BitGrid.Columns[e.ColumnIndex].HeaderCell.Value;
                string rowStr = (string)this.BitGrid.Rows[e.RowIndex].HeaderCell.Value;
                this.MainF.StaBar.Items[2].Text = rowStr.Substring(0, 1) + Convert.ToString(Convert.ToInt32(rowStr.Substring(1)) + Convert.ToInt32(colStr.Substring(1)));
            }
        }

        /// <summary>
        /// Forces every selected cell's bit on with OR or off with AND-NOT, so repeating it gives
        /// the same result, unlike the double-click toggle. Cells past the bound are skipped.
        /// ChangeFg is set even when no selected cell was in range, and the menu handlers call
        /// Invalidate to show the result.
        /// </summary>
        private void BitStateSet(bool BitState)
        {
            int byteIndex, bitIndex;
            byte[] DevBitMem = null;
            byte bitMask;
            int DeviceMaxBound;
            DeviceMaxBound = GetTabPageDeviceMaxBound(this.BitPgCtrl.SelectedTab);
            if (this.BitPgCtrl.SelectedTab == M_Sheet)
                DevBitMem = this.StateM;
            else if (this.BitPgCtrl.SelectedTab == Y_Sheet)
                DevBitMem = this.StateY;
            else if (this.BitPgCtrl.SelectedTab == A_Sheet)
                DevBitMem = this.StateA;
            else if (this.BitPgCtrl.SelectedTab == T_Sheet)
                DevBitMem = this.StateT;
            else if (this.BitPgCtrl.SelectedTab == C_Sheet)
                DevBitMem = this.StateC;

            foreach (DataGridViewCell cell in this.BitGrid.SelectedCells)
            {
                byteIndex = ((cell.RowIndex * 10) + cell.ColumnIndex) / 8;
                bitIndex = ((cell.RowIndex * 10) + cell.ColumnIndex) % 8;
                bitMask = (byte)(0x1 << bitIndex);
                if ((cell.RowIndex * 10) + cell.ColumnIndex <= DeviceMaxBound)
                {
                    if (BitState == true)
                        DevBitMem[byteIndex] |= bitMask;
                    else
                        DevBitMem[byteIndex] &= (byte)~bitMask;
                }
            }
            this.ChangeFg = true;


        }



        /// <summary>
        /// Context menu Set on turns all selected cells on, then repaints.
        /// </summary>
        private void PopSetOn_Click(object sender, EventArgs e)
        {
            BitStateSet(true);
            this.Invalidate();

        }

        private void PopSetOff_Click(object sender, EventArgs e)
        {
            BitStateSet(false);
            this.Invalidate();

        }

        /// <summary>
        /// Refuses to start while another communication is running or the monitor list has entries.
        /// Otherwise it zeroes this form's counters and the shared TransData pointers, then opens
        /// DevNumCommDlg modally with this form. The zeroing matters because CoilTrans and
        /// CoilReceive pick each chunk from SendPt and OffsetPt.
        /// </summary>
        private void CommBtn_Click(object sender, System.EventArgs e)
        {
            if ((MainF.TransData.CommunicationType != MainData.TransNone) ||
                ((MainF.TransData.MonitorList != null) && (MainF.TransData.MonitorList.Count > 0)))
            {
                MessageBox.Show(MainData.MsgList[439].ToString(), MainData.MsgList[315].ToString(),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            SendPt = 0;
            OffsetPt = 0;
            MainF.TransData.DataBufPt = 0;
            MainF.TransData.SendPt = 0;
            MainF.TransData.ReadOffsetPt = 0;
            DataByteCounts = 0;

            if (DevNumComm == null)
                DevNumComm = new DevNumCommDlg(this);
            // ShowDialog blocks until the dialog closes. The dialog is then disposed, so the next
            // click builds a new one.
            DevNumComm.ShowDialog();
            DevNumComm.Dispose();
            DevNumComm = null;

        }

        //Send Data
        public void SendData()
        {
            // Only write and read transfers build a frame; other TransferType values send nothing.
            switch (TransferType)
            {
                case MainData.TransWriteData:
                case MainData.TransReadData:
                    CoilTrans();
                    break;
            }          
        }

        /// <summary>
        /// Builds one frame for the next chunk of the selected tab's array. While more than 64
        /// bytes remain after SendPt, the chunk is 64 bytes; otherwise it is the rest. For a
        /// 100-byte array, the first frame covers bytes 0-63; after CoilReceive moves SendPt to 64,
        /// the second covers the remaining 36. A write copies the bytes into DataBuf and sets
        /// DataBufPt to the count; a read sends only the header. The start is passed to
        /// BuildFrameHeader as OffsetPt/2, in 16-bit words.
        /// </summary>
        private void CoilTrans()
        {
            int i;
            union4 MyData;
            MyData = new union4();
            // Scratch space for swapping one byte pair; only its first two bytes are used.
            MyData.chnum = new byte[4];
            // Reset so that a read frame, which adds no data, leaves DataBuf empty.
            MainF.TransData.DataBufPt = 0;

            if (this.BitPgCtrl.SelectedTab == M_Sheet)
            {
                // The test is strictly less than, so with exactly 64 bytes left the next branch
                // runs and still sends 64.
                if (SendPt + 64 < this.StateM.Length)
                {
                    DataByteCounts = 64;
                    if (TransferType == MainData.TransWriteData)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (i = 0; i < DataByteCounts; i += 2)
                        {
                            // Each 16-bit word goes out with its two bytes swapped; CoilReceive
                            // swaps them back on the way in.
                            Array.Copy(this.StateM, i + OffsetPt, MyData.chnum, 0, 2);
                            Array.Reverse(MyData.chnum, 0, 2);
                            Array.Copy(MyData.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(CmdWriteDevice, DataByteCounts, (ushort)(OffsetPt / 2), Mcoil);
                    }
                    else
                        MainF.TransData.BuildFrameHeader(CmdReadDevice, DataByteCounts, (ushort)(OffsetPt / 2), Mcoil);
                }
                else if (SendPt < this.StateM.Length)
                {
                    DataByteCounts = (ushort)(this.StateM.Length - SendPt);
                    if (TransferType == MainData.TransWriteData)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (i = 0; i < DataByteCounts; i += 2)
                        {
                            Array.Copy(this.StateM, i + OffsetPt, MyData.chnum, 0, 2);
                            Array.Reverse(MyData.chnum, 0, 2);
                            Array.Copy(MyData.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(CmdWriteDevice, DataByteCounts, (ushort)(OffsetPt / 2), Mcoil);
                    }
                    else
                        MainF.TransData.BuildFrameHeader(CmdReadDevice, DataByteCounts, (ushort)(OffsetPt / 2), Mcoil);
                }
            }
            if (this.BitPgCtrl.SelectedTab == A_Sheet)
            {
                if (SendPt + 64 < this.StateA.Length)
                {
                    DataByteCounts = 64;
                    if (TransferType == MainData.TransWriteData)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (i = 0; i < DataByteCounts; i += 2)
                        {
                            Array.Copy(this.StateA, i + OffsetPt, MyData.chnum, 0, 2);
                            Array.Reverse(MyData.chnum, 0, 2);
                            Array.Copy(MyData.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(CmdWriteDevice, DataByteCounts, (ushort)(OffsetPt / 2), Acoil);
                    }
                    else
                        MainF.TransData.BuildFrameHeader(CmdReadDevice, DataByteCounts, (ushort)(OffsetPt / 2), Acoil);
                }
                else if (SendPt < this.StateA.Length)
                {
                    DataByteCounts = (ushort)(this.StateA.Length - SendPt);
                    if (TransferType == MainData.TransWriteData)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (i = 0; i < DataByteCounts; i += 2)
                        {
                            Array.Copy(this.StateA, i + OffsetPt, MyData.chnum, 0, 2);
                            Array.Reverse(MyData.chnum, 0, 2);
                            Array.Copy(MyData.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(CmdWriteDevice, DataByteCounts, (ushort)(OffsetPt / 2), Acoil);
                    }
                    else
                        MainF.TransData.BuildFrameHeader(CmdReadDevice, DataByteCounts, (ushort)(OffsetPt / 2), Acoil);
                }
            }
            if (this.BitPgCtrl.SelectedTab == T_Sheet)
            {
                if (SendPt + 64 < this.StateT.Length)
                {
                    DataByteCounts = 64;
                    if (TransferType == MainData.TransWriteData)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (i = 0; i < DataByteCounts; i += 2)
                        {
                            Array.Copy(this.StateT, i + OffsetPt, MyData.chnum, 0, 2);
                            Array.Reverse(MyData.chnum, 0, 2);
                            Array.Copy(MyData.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(CmdWriteDevice, DataByteCounts, (ushort)(OffsetPt / 2), Tcoil);
                    }
                    else
                        MainF.TransData.BuildFrameHeader(CmdReadDevice, DataByteCounts, (ushort)(OffsetPt / 2), Tcoil);
                }
                else if (SendPt < this.StateT.Length)
                {
                    DataByteCounts = (ushort)(this.StateT.Length - SendPt);
                    if (TransferType == MainData.TransWriteData)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (i = 0; i < DataByteCounts; i += 2)
                        {
                            Array.Copy(this.StateT, i + OffsetPt, MyData.chnum, 0, 2);
                            Array.Reverse(MyData.chnum, 0, 2);
                            Array.Copy(MyData.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(CmdWriteDevice, DataByteCounts, (ushort)(OffsetPt / 2), Tcoil);
                    }
                    else
                        MainF.TransData.BuildFrameHeader(CmdReadDevice, DataByteCounts, (ushort)(OffsetPt / 2), Tcoil);
                }
            }
            if (this.BitPgCtrl.SelectedTab == C_Sheet)
            {
                if (SendPt + 64 < this.StateC.Length)
                {
                    DataByteCounts = 64;
                    if (TransferType == MainData.TransWriteData)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (i = 0; i < DataByteCounts; i += 2)
                        {
                            Array.Copy(this.StateC, i + OffsetPt, MyData.chnum, 0, 2);
                            Array.Reverse(MyData.chnum, 0, 2);
                            Array.Copy(MyData.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(CmdWriteDevice, DataByteCounts, (ushort)(OffsetPt / 2), Ccoil);
                    }
                    else
                        MainF.TransData.BuildFrameHeader(CmdReadDevice, DataByteCounts, (ushort)(OffsetPt / 2), Ccoil);
                }
                else if (SendPt < this.StateC.Length)
                {
                    DataByteCounts = (ushort)(this.StateC.Length - SendPt);
                    if (TransferType == MainData.TransWriteData)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (i = 0; i < DataByteCounts; i += 2)
                        {
                            Array.Copy(this.StateC, i + OffsetPt, MyData.chnum, 0, 2);
                            Array.Reverse(MyData.chnum, 0, 2);
                            Array.Copy(MyData.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(CmdWriteDevice, DataByteCounts, (ushort)(OffsetPt / 2), Ccoil);
                    }
                    else
                        MainF.TransData.BuildFrameHeader(CmdReadDevice, DataByteCounts, (ushort)(OffsetPt / 2), Ccoil);
                }
            }
            // The Y table is moved in two spans. First, bytes 0-9 go as a 10-byte chunk. Then,
            // after CoilReceive moves both counters to 32, 64-byte chunks and a remainder run from
            // byte 32 to the end. Bytes 10 to 31 are not transferred.
            if (this.BitPgCtrl.SelectedTab == Y_Sheet)
            {
                // On the Y tab, SendPt is below 10 only for the first frame, because CoilReceive
                // then sets it to 32.
                if (SendPt < 10)
                {
                    DataByteCounts = 10;
                    if (TransferType == MainData.TransWriteData)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (i = 0; i < DataByteCounts; i += 2)
                        {
                            Array.Copy(this.StateY, i + OffsetPt, MyData.chnum, 0, 2);
                            Array.Reverse(MyData.chnum, 0, 2);
                            Array.Copy(MyData.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(CmdWriteDevice, DataByteCounts, (ushort)(OffsetPt / 2), Ycoil);
                    }
                    else
                        MainF.TransData.BuildFrameHeader(CmdReadDevice, DataByteCounts, (ushort)(OffsetPt / 2), Ycoil);
                }
                else if (SendPt + 64 < this.StateY.Length)
                {
                    DataByteCounts = 64;
                    if (TransferType == MainData.TransWriteData)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (i = 0; i < DataByteCounts; i += 2)
                        {
                            Array.Copy(this.StateY, i + OffsetPt, MyData.chnum, 0, 2);
                            Array.Reverse(MyData.chnum, 0, 2);
                            Array.Copy(MyData.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(CmdWriteDevice, DataByteCounts, (ushort)(OffsetPt / 2), Ycoil);
                    }
                    else
                        MainF.TransData.BuildFrameHeader(CmdReadDevice, DataByteCounts, (ushort)(OffsetPt / 2), Ycoil);
                }
                else if (SendPt < this.StateY.Length)
                {
                    DataByteCounts = (ushort)(this.StateY.Length - SendPt);
                    if (TransferType == MainData.TransWriteData)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (i = 0; i < DataByteCounts; i += 2)
                        {
                            Array.Copy(this.StateY, i + OffsetPt, MyData.chnum, 0, 2);
                            Array.Reverse(MyData.chnum, 0, 2);
                            Array.Copy(MyData.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(CmdWriteDevice, DataByteCounts, (ushort)(OffsetPt / 2), Ycoil);
                    }
                    else
                        MainF.TransData.BuildFrameHeader(CmdReadDevice, DataByteCounts, (ushort)(OffsetPt / 2), Ycoil);
                }
            }

        }

        //Receive Data
        public void ReceiveData()
        {
            // Only write and read transfers are tracked; any other TransferType leaves the
            // counters alone.
            switch (TransferType)
            {
                case MainData.TransWriteData:
                case MainData.TransReadData:
                    CoilReceive();
                    break;
            }
        }
              
        /// <summary>
        /// Handles the answer to the frame CoilTrans built. For a read, the data starts at byte 4
        /// of RecvBuffer and is copied in swapped byte pairs to OffsetPt in the selected array; a
        /// write copies nothing. In both cases SendPt and OffsetPt then advance by DataByteCounts,
        /// or jump to 32 after the first Y frame. Once SendPt reaches the array length, TransEnd
        /// ends the transfer.
        /// </summary>
        private void CoilReceive()
        {
            int i;
            union4 MyData;
            MyData = new union4();
            MyData.chnum = new byte[4];
            switch (TransferType)
            {
                case MainData.TransReadData:
                    if (this.BitPgCtrl.SelectedTab == M_Sheet)
                    {
                        if (SendPt < this.StateM.Length)
                        {
                            for (i = 0; i < DataByteCounts; i += 2)
                            {
                                // i + 4 skips the first four bytes of the answer before the data.
                                Array.Copy(MainF.TransData.RecvBuffer, i + 4, MyData.chnum, 0, 2);
                                Array.Reverse(MyData.chnum, 0, 2);
                                Array.Copy(MyData.chnum, 0, this.StateM, OffsetPt + i, 2);
                            }
                            // Both counters move together, so the next CoilTrans call starts where
                            // this chunk ended.
                            SendPt += DataByteCounts;
                            OffsetPt += DataByteCounts;
                        }
                        // Reaching the length ends the transfer and repaints the grid with the new
                        // bits.
                        if (SendPt >= this.StateM.Length)
                        {
                            TransEnd();
                            this.Invalidate();
                        }
                    }
                    else if (this.BitPgCtrl.SelectedTab == T_Sheet)
                    {
                        if (SendPt < this.StateT.Length)
                        {
                            for (i = 0; i < DataByteCounts; i += 2)
                            {
                                Array.Copy(MainF.TransData.RecvBuffer, i + 4, MyData.chnum, 0, 2);
                                Array.Reverse(MyData.chnum, 0, 2);
                                Array.Copy(MyData.chnum, 0, this.StateT, OffsetPt + i, 2);
                            }
                            SendPt += DataByteCounts;
                            OffsetPt += DataByteCounts;
                        }
                        if (SendPt >= this.StateT.Length)
                        {
                            TransEnd();
                            this.Invalidate();
                        }
                    }
                    // This is a plain if, so the M and T tabs also reach this check; it fails for
                    // them and nothing more happens.
                    if (this.BitPgCtrl.SelectedTab == A_Sheet)
                    {
                        if (SendPt < this.StateA.Length)
                        {
                            for (i = 0; i < DataByteCounts; i += 2)
                            {
                                Array.Copy(MainF.TransData.RecvBuffer, i + 4, MyData.chnum, 0, 2);
                                Array.Reverse(MyData.chnum, 0, 2);
                                Array.Copy(MyData.chnum, 0, this.StateA, OffsetPt + i, 2);
                            }
                            SendPt += DataByteCounts;
                            OffsetPt += DataByteCounts;
                        }
                        if (SendPt >= this.StateA.Length)
                        {
                            TransEnd();
                            this.Invalidate();
                            // break leaves the switch at once. When the transfer is not finished,
                            // the case's own break below does the same.
                            break;
                        }
                    }
                    else if (this.BitPgCtrl.SelectedTab == C_Sheet)
                    {
                        if (SendPt < this.StateC.Length)
                        {
                            for (i = 0; i < DataByteCounts; i += 2)
                            {
                                Array.Copy(MainF.TransData.RecvBuffer, i + 4, MyData.chnum, 0, 2);
                                Array.Reverse(MyData.chnum, 0, 2);
                                Array.Copy(MyData.chnum, 0, this.StateC, OffsetPt + i, 2);
                            }
                            SendPt += DataByteCounts;
                            OffsetPt += DataByteCounts;
                        }
                        if (SendPt >= this.StateC.Length)
                        {
                            TransEnd();
                            this.Invalidate();
                            break;
                        }
                    }
                    else if (this.BitPgCtrl.SelectedTab == Y_Sheet)
                    {
                        // The first Y answer holds bytes 0-9. Both counters then jump to byte 32
                        // for the next frame.
                        if (SendPt < 10)
                        {
                            for (i = 0; i < DataByteCounts; i += 2)
                            {
                                Array.Copy(MainF.TransData.RecvBuffer, i + 4, MyData.chnum, 0, 2);
                                Array.Reverse(MyData.chnum, 0, 2);
                                Array.Copy(MyData.chnum, 0, this.StateY, OffsetPt + i, 2);
                            }
                            SendPt = 32;
                            OffsetPt = 32;
                        }
                        else if (SendPt < this.StateY.Length)
                        {
                            for (i = 0; i < DataByteCounts; i += 2)
                            {
                                Array.Copy(MainF.TransData.RecvBuffer, i + 4, MyData.chnum, 0, 2);
                                Array.Reverse(MyData.chnum, 0, 2);
                                Array.Copy(MyData.chnum, 0, this.StateY, OffsetPt + i, 2);
                            }
                            SendPt += DataByteCounts;
                            OffsetPt += DataByteCounts;
                        }
                        if (SendPt >= this.StateY.Length)
                        {
                            TransEnd();
                            this.Invalidate();
                            break;
                        }
                    }
                    break;
                case MainData.TransWriteData:
                    // A write answer carries no data to keep, so only the counters move, in the
                    // same steps as for a read.
                    if (((this.BitPgCtrl.SelectedTab == M_Sheet) && (SendPt < this.StateM.Length)) ||
                            ((this.BitPgCtrl.SelectedTab == T_Sheet) && (SendPt < this.StateT.Length)) ||
                            ((this.BitPgCtrl.SelectedTab == A_Sheet) && (SendPt < this.StateA.Length)) ||
                            ((this.BitPgCtrl.SelectedTab == C_Sheet) && (SendPt < this.StateC.Length)) ||
                            ((this.BitPgCtrl.SelectedTab == Y_Sheet) && (SendPt < this.StateY.Length)))
                    {
                        if (this.BitPgCtrl.SelectedTab == Y_Sheet && SendPt < 10)
                        {
                            SendPt = 32;
                            OffsetPt = 32;
                        }

                        else
                        {
                            SendPt += DataByteCounts;
                            OffsetPt += DataByteCounts;
                        }
                                                       
                    }
                    // Once the counter reaches the selected array's length, the write is complete.
                    if (((this.BitPgCtrl.SelectedTab == M_Sheet) && (SendPt >= this.StateM.Length)) ||
                            ((this.BitPgCtrl.SelectedTab == T_Sheet) && (SendPt >= this.StateT.Length)) ||
                            ((this.BitPgCtrl.SelectedTab == A_Sheet) && (SendPt >= this.StateA.Length)) ||
                            ((this.BitPgCtrl.SelectedTab == C_Sheet) && (SendPt >= this.StateC.Length)) ||                            
                           ((this.BitPgCtrl.SelectedTab == Y_Sheet) && (SendPt >= this.StateY.Length)))
                        TransEnd();
                    break;
            }
        }

        /// <summary>
        /// Clears SendPt, shows the completion message and closes the link through ComForceClose.
        /// OffsetPt is left as it is; the next CommBtn_Click zeroes it.
        /// </summary>
        private void TransEnd()
        {
            SendPt = 0;
            MessageBox.Show(MainData.MsgList[87].ToString());
            MainF.TransData.ComForceClose();
        }

        /// <summary>
        /// Runs when the user confirms a name in SaveDlg. SaveDlg.FileName is then set, so SaveFile
        /// writes instead of opening the dialog again.
        /// </summary>
        private void SaveDlg_FileOk(object sender, CancelEventArgs e)
        {
            SaveFile();
        }

        /// <summary>
        /// Loads the file chosen in OpenDlg and repaints.
        /// </summary>
        private void OpenDlg_FileOk(object sender, CancelEventArgs e)
        {
            
            ReadFile();

           
        }

        /// <summary>
        /// Always asks for a name, even if one is already set; the write happens in SaveDlg_FileOk.
        /// </summary>
        private void ExportBtn_Click(object sender, EventArgs e)
        {
            SaveDlg.ShowDialog();
        }

        /// <summary>
        /// With unsaved changes, Yes shows the save dialog and No carries on without saving. Either
        /// way the open dialog follows; only Cancel stops the import. ChangeFg is cleared once a
        /// file of the right machine type is read.
        /// </summary>
        private void ImportBtn_Click(object sender, EventArgs e)
        {
            if (ChangeFg)
            {
                string message = MessageText.GetNormalMessage(42) + " " + this.SaveDlg.FileName + "?";
                DialogResult result = MessageBox.Show(message, MessageText.GetNormalMessage(34),
                                   MessageBoxButtons.YesNoCancel,
                                   MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    SaveDlg.ShowDialog();
                }
                else if (result == DialogResult.Cancel)
                {
                    return;
                }
            }
           
            // OpenDlg_FileOk does the reading once a file is chosen.
            this.OpenDlg.ShowDialog();
        }

    

        

    }
}
