using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// Adds devices to the device monitor list: DevNumber devices from the name in DevInput on,
    /// each with the chosen format and width. The first device goes into the row the dialog was
    /// opened on, the others are inserted after it.
    /// </summary>
    public class DevMoniInput : Form
    {
        public TextBox DevInput;
        public NumericUpDown DevNumber;
        public RadioButton raBnDec;
        public RadioButton raBnHex;
        public RadioButton raBnBin;
        public RadioButton raBn16;
        public RadioButton raBn32;
        private Label label1;
        private Label label2;
        private Button BOK;
        private Button BCancel;
        private DevMoniDlg MoniDlg;

        public DevMoniInput(DevMoniDlg owner)
        {
            this.MoniDlg = owner;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.DevInput = new TextBox();
            this.DevNumber = new NumericUpDown();
            this.raBnDec = new RadioButton();
            this.raBnHex = new RadioButton();
            this.raBnBin = new RadioButton();
            this.raBn16 = new RadioButton();
            this.raBn32 = new RadioButton();
            this.BOK = new Button();
            this.BCancel = new Button();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Device";
            this.DevInput.Location = new Point(70, 12);
            this.DevInput.Size = new Size(90, 22);
            this.DevInput.CharacterCasing = CharacterCasing.Upper;
            this.DevInput.TabIndex = 0;
            this.DevInput.Enter += new EventHandler(this.DevInput_Enter);
            base.VisibleChanged += new EventHandler(this.DevInput_Enter);
            base.FormClosed += new FormClosedEventHandler(this.DevMoniInput_FormClosed);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 45);
            this.label2.Text = "Count";
            this.DevNumber.Location = new Point(70, 42);
            this.DevNumber.Size = new Size(90, 22);
            this.DevNumber.Minimum = 1;
            this.DevNumber.Maximum = 256;
            this.DevNumber.TabIndex = 1;
            this.BOK.Location = new Point(180, 10);
            this.BOK.Size = new Size(70, 24);
            this.BOK.TabIndex = 2;
            this.BOK.Text = "OK";
            this.BOK.Click += new EventHandler(this.BOK_Click);
            this.BCancel.DialogResult = DialogResult.Cancel;
            this.BCancel.Location = new Point(180, 40);
            this.BCancel.Size = new Size(70, 24);
            this.BCancel.TabIndex = 3;
            this.BCancel.Text = "Cancel";
            base.AcceptButton = this.BOK;
            base.CancelButton = this.BCancel;
            base.ClientSize = new Size(265, 182);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.DevInput);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.DevNumber);
            FormatBoxes(this, this.raBnDec, this.raBnHex, this.raBnBin, this.raBn16, this.raBn32);
            base.Controls.Add(this.BOK);
            base.Controls.Add(this.BCancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Device";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Puts the format (decimal, hexadecimal, binary) and width (16, 32 bit) choices at the foot
        /// of a dialog, decimal and 16 bit chosen.
        /// </summary>
        internal static void FormatBoxes(Form dlg, RadioButton dec, RadioButton hex, RadioButton bin, RadioButton b16, RadioButton b32)
        {
            GroupBox format = new GroupBox();
            GroupBox width = new GroupBox();
            format.Location = new Point(12, 75);
            format.Size = new Size(130, 95);
            format.Text = "Format";
            format.Controls.AddRange(new Control[] { dec, hex, bin });
            dec.Location = new Point(10, 20);
            dec.Text = "Decimal";
            dec.Checked = true;
            hex.Location = new Point(10, 45);
            hex.Text = "Hexadecimal";
            bin.Location = new Point(10, 70);
            bin.Text = "Binary";
            width.Location = new Point(150, 75);
            width.Size = new Size(100, 95);
            width.Text = "Width";
            width.Controls.AddRange(new Control[] { b16, b32 });
            b16.Location = new Point(10, 20);
            b16.Text = "16 Bit";
            b16.Checked = true;
            b32.Location = new Point(10, 45);
            b32.Text = "32 Bit";
            dlg.Controls.Add(format);
            dlg.Controls.Add(width);
        }

        private void DevInput_Enter(object sender, EventArgs e)
        {
            // A dialog opened by a key press carries that key; typing goes on after it in the name,
            // whichever field had the focus when the dialog was last closed.
            this.BeginInvoke(new Action(() =>
            {
                this.DevInput.Focus();
                this.DevInput.Select(this.DevInput.Text.Length, 0);
            }));
        }

        private void DevMoniInput_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The list takes the keys again once the dialog is gone.
            this.MoniDlg.BeginInvoke(new Action(() =>
            {
                this.MoniDlg.Activate();
                this.MoniDlg.DevGrid.Focus();
            }));
        }

        /// <summary>
        /// Devices follow each other by number; a 32-bit device also takes the next number, so the
        /// next device is two on (not for counters from C64, which are 32-bit each). Every name
        /// must pass the device checks of the compiler.
        /// </summary>
        private string[] DeviceNames()
        {
            string name = this.DevInput.Text.Trim().ToUpper();
            string[] names = new string[(int)this.DevNumber.Value];
            int num;
            if (name.Length < 2 || !int.TryParse(name.Substring(1), out num) || num < 0)
            {
                return null;
            }
            int step = (this.raBn32.Checked && !(name[0] == 'C' && num >= 64)) ? 2 : 1;
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = name.Substring(0, 1) + (num + i * step);
                MainData.inputline = names[i];
                MainData.inputlinefg = 0;
                CodeTransfer.spaceskip();
                string devtoken = "";
                CodeTransfer.regtransfer(ref devtoken);
                char[] devtype = devtoken.ToCharArray();
                if (names[i].Length > 6 || !(CodeTransfer.para4_X(devtype) || CodeTransfer.para4_Y(devtype) || CodeTransfer.para4_M(devtype)
                    || CodeTransfer.Para5_VZ(devtype) || CodeTransfer.para4_T(devtype) || CodeTransfer.para4_C(devtype) || CodeTransfer.para4_D(devtype)))
                {
                    return null;
                }
            }
            return names;
        }

        private void BOK_Click(object sender, EventArgs e)
        {
            string[] names = this.DeviceNames();
            if (names == null)
            {
                MessageBox.Show(MessageText.GetNormalMessage(18));
                return;
            }
            DataGridViewCell cell = this.MoniDlg.DevGrid.CurrentCell;
            int row = (int)Math.Min(cell == null ? MainData.DevMonipt : (uint)cell.RowIndex, MainData.DevMonipt);
            int added = (row < MainData.DevMonipt) ? names.Length - 1 : names.Length;
            if (MainData.DevMonipt + added > 256)
            {
                MessageBox.Show(MessageText.GetNormalMessage(17));
                return;
            }
            this.MoniDlg.DeviceLen = this.raBn32.Checked ? this.MoniDlg.Bit_32 : this.MoniDlg.Bit_16;
            this.MoniDlg.DeviceFormat = this.raBnHex.Checked ? this.MoniDlg.Dig_Hex : (this.raBnBin.Checked ? this.MoniDlg.Dig_Bin : this.MoniDlg.Dig_Deci);

            // The entries after the row move down to make room, the last first.
            for (int i = (int)MainData.DevMonipt - 1; i > row; i--)
            {
                Array.Copy(MainData.DevMoniDisp[i], MainData.DevMoniDisp[i + added], 8);
            }
            for (int i = 0; i < names.Length; i++)
            {
                char[] disp = MainData.DevMoniDisp[row + i];
                Array.Clear(disp, 0, 8);
                names[i].CopyTo(0, disp, 0, names[i].Length);
                // Counters from C64 are 32-bit whatever the box.
                disp[6] = (names[i][0] == 'C' && Convert.ToInt32(names[i].Substring(1)) >= 64) ? this.MoniDlg.Bit_32 : this.MoniDlg.DeviceLen;
                disp[7] = this.MoniDlg.DeviceFormat;
            }
            MainData.DevMonipt += (uint)added;
            this.RowsShow(row);
            if (MainData.DeviceMonitorFlag)
            {
                this.MoniDlg.MainF.MonitorRestart();
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Shows the monitor list (MainData.DevMoniDisp) in the grid again from the given row on;
        /// the grid keeps one blank row after the entries, up to 256 rows.
        /// </summary>
        public void RowsShow(int from)
        {
            this.MoniDlg.DevGrid.RowCount = (int)Math.Min(MainData.DevMonipt + 1, 256);
            for (int i = from; i < MainData.DevMonipt && i < this.MoniDlg.DevGrid.RowCount; i++)
            {
                this.RowShow(i);
            }
        }

        /// <summary>
        /// Name, comment, format and width of an entry. Only T, C, D, V and Z take a value, format
        /// and width (counters from C64 are 32-bit whatever the box); the state is shown for the
        /// bit devices X, Y, M, T and C.
        /// </summary>
        private void RowShow(int row)
        {
            DataGridView grid = this.MoniDlg.DevGrid;
            char[] disp = MainData.DevMoniDisp[row];
            string name = new string(disp, 0, 6).TrimEnd('\0');
            int num = Convert.ToInt32(name.Substring(1));
            bool hasValue = "TCDVZ".IndexOf(name[0]) >= 0;
            grid[0, row].Value = name;
            grid[1, row].Value = MainData.DeviceCommentTable.GetDeviceComment(name.Substring(0, 1), num);
            grid[2, row].Value = "";
            grid[3, row].Value = "";
            grid[4, row].Value = "";
            grid[5, row].Value = hasValue ? (object)(disp[7] - this.MoniDlg.Dig_Deci) : null;
            grid[6, row].Value = hasValue ? (object)(disp[6] == this.MoniDlg.Bit_32) : null;
            CellLock(grid[2, row], true, "XYMTC".IndexOf(name[0]) < 0);
            CellLock(grid[4, row], !hasValue, !hasValue);
            CellLock(grid[5, row], !hasValue, !hasValue);
            bool fixedLen = !hasValue || (name[0] == 'C' && num >= 64);
            CellLock(grid[6, row], fixedLen, fixedLen);
        }

        private static void CellLock(DataGridViewCell cell, bool readOnly, bool grey)
        {
            cell.ReadOnly = readOnly;
            cell.Style.BackColor = grey ? Color.FromKnownColor(KnownColor.Control) : Color.White;
        }
    }
}
