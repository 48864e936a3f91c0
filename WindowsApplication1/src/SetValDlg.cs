using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// Writes a value into a device of the PLC with the register table frame (TransferDlg
    /// CommunicationType 11, TransferType 11). A 32-bit value goes as two words, the low word
    /// first, which is how the monitor reads it; counters from C64 are 32-bit always. A value
    /// asked for while another is being written waits for it.
    /// </summary>
    public class SetValDlg : Form
    {
        public TextBox CurValText;
        public ComboBox DevNameCombox;
        public NumericUpDown DevNumCombox;
        public RadioButton raBnDec;
        public RadioButton raBnHex;
        public RadioButton raBnBin;
        public RadioButton raBn16;
        public RadioButton raBn32;
        private Label label1;
        private Label label2;
        private Button BOK;
        private Button BCancel;
        private MainForm MainF;
        // Writes waiting: device code, word, then the words to write.
        private Queue<int[]> Pending = new Queue<int[]>();

        public SetValDlg(MainForm owner)
        {
            this.MainF = owner;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.DevNameCombox = new ComboBox();
            this.DevNumCombox = new NumericUpDown();
            this.CurValText = new TextBox();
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
            this.DevNameCombox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DevNameCombox.Items.AddRange(new object[] { "T", "C", "D", "V", "Z" });
            this.DevNameCombox.Location = new Point(70, 12);
            this.DevNameCombox.Size = new Size(40, 22);
            this.DevNameCombox.TabIndex = 0;
            this.DevNumCombox.Location = new Point(115, 12);
            this.DevNumCombox.Size = new Size(60, 22);
            this.DevNumCombox.Maximum = 65535;
            this.DevNumCombox.TabIndex = 1;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 45);
            this.label2.Text = "Value";
            this.CurValText.Location = new Point(70, 42);
            this.CurValText.Size = new Size(105, 22);
            this.CurValText.TabIndex = 2;
            this.CurValText.Leave += new EventHandler(this.CurValText_Leave);
            this.BOK.Location = new Point(190, 10);
            this.BOK.Size = new Size(70, 24);
            this.BOK.TabIndex = 3;
            this.BOK.Text = "OK";
            this.BOK.Click += new EventHandler(this.BOK_Click);
            this.BCancel.DialogResult = DialogResult.Cancel;
            this.BCancel.Location = new Point(190, 40);
            this.BCancel.Size = new Size(70, 24);
            this.BCancel.TabIndex = 4;
            this.BCancel.Text = "Cancel";
            base.AcceptButton = this.BOK;
            base.CancelButton = this.BCancel;
            base.ClientSize = new Size(275, 182);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.DevNameCombox);
            base.Controls.Add(this.DevNumCombox);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.CurValText);
            DevMoniInput.FormatBoxes(this, this.raBnDec, this.raBnHex, this.raBnBin, this.raBn16, this.raBn32);
            base.Controls.Add(this.BOK);
            base.Controls.Add(this.BCancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Set Value";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// The value in CurValText, read in the chosen format; a decimal value may be negative.
        /// It must fit 16 bits (-32768 to 65535) unless the write is 32-bit.
        /// </summary>
        private bool ValueRead(bool bits32, out uint value)
        {
            string text = this.CurValText.Text.Trim();
            long num;
            value = 0;
            try
            {
                num = this.raBnHex.Checked ? Convert.ToInt64(text, 16) : (this.raBnBin.Checked ? Convert.ToInt64(text, 2) : long.Parse(text));
            }
            catch (Exception)
            {
                return false;
            }
            if (num < (bits32 ? int.MinValue : short.MinValue) || num > (bits32 ? uint.MaxValue : ushort.MaxValue))
            {
                return false;
            }
            value = (uint)num;
            return true;
        }

        /// <summary>
        /// A value that is no number in the chosen format is refused and cleared.
        /// </summary>
        public void CurValText_Leave(object sender, EventArgs e)
        {
            uint value;
            if (this.CurValText.Text.Trim() != "" && !this.ValueRead(true, out value))
            {
                MessageBox.Show(MessageText.GetNormalMessage(18));
                this.CurValText.Clear();
            }
        }

        /// <summary>
        /// Register table codes and word offsets of the frames (those of ViewDevForm): T 5, C 7
        /// (C64 and up at word 64 + 2(n - 64)), D 8; V and Z, code 9, lie in turn: V n at word 2n,
        /// Z n at 2n + 1.
        /// </summary>
        public void BOK_Click(object sender, EventArgs e)
        {
            string dev = this.DevNameCombox.Text;
            int num = (int)this.DevNumCombox.Value;
            bool bits32 = this.raBn32.Checked || (dev == "C" && num >= 64);
            uint value;
            int code = -1;
            int word = num;
            switch (dev)
            {
                case "T": code = 5; break;
                case "C": code = 7; word = (num >= 64) ? 64 + 2 * (num - 64) : num; break;
                case "D": code = 8; break;
                case "V": code = 9; word = 2 * num; break;
                case "Z": code = 9; word = 2 * num + 1; break;
            }
            if (code < 0 || !this.ValueRead(bits32, out value))
            {
                MessageBox.Show(MessageText.GetNormalMessage(18));
                return;
            }
            if (this.MainF.TransData.CommunicationType != 11)
            {
                this.Pending.Clear();
            }
            if (!this.MainF.DeviceJobStart(11, 11))
            {
                return;
            }
            if (!bits32)
            {
                this.Pending.Enqueue(new int[] { code, word, (int)(value & 0xffff) });
            }
            else if (code == 9)
            {
                // The high word is the next V or Z, two words on.
                this.Pending.Enqueue(new int[] { code, word, (int)(value & 0xffff) });
                this.Pending.Enqueue(new int[] { code, word + 2, (int)(value >> 16) });
            }
            else
            {
                this.Pending.Enqueue(new int[] { code, word, (int)(value & 0xffff), (int)(value >> 16) });
            }
            this.DialogResult = DialogResult.OK;
        }

        public void SendData()
        {
            int[] job = this.Pending.Peek();
            ushort[] words = new ushort[job.Length - 2];
            for (int i = 0; i < words.Length; i++)
            {
                words[i] = (ushort)job[i + 2];
            }
            this.MainF.DeviceFrameSend(job[0], job[1], words);
        }

        public void ReceiveData()
        {
            this.Pending.Dequeue();
            if (this.Pending.Count == 0)
            {
                this.MainF.DeviceJobEnd();
            }
        }
    }
}
