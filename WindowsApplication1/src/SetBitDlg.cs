using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// Sets a bit device on or off in the PLC. The word that holds the bit is read, changed and
    /// written back with the bit table frames (TransferDlg CommunicationType 10: TransferType 13
    /// reads, 14 writes). A bit asked for while another is being set waits for it, so an Off and
    /// an On right after each other give a pulse.
    /// </summary>
    public class SetBitDlg : Form
    {
        public TextBox DevNameTBox;
        public RadioButton SetOnRadio;
        public RadioButton SetOffRadio;
        private Label label1;
        private Button SetOK;
        private Button SetCancel;
        private MainForm MainF;
        // Bits waiting to be set: device code, word, bit, 1 = on.
        private Queue<int[]> Pending = new Queue<int[]>();
        // The word of the first waiting bit as read from the PLC.
        private ushort BitWord;

        public SetBitDlg(MainForm owner)
        {
            this.MainF = owner;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.DevNameTBox = new TextBox();
            this.SetOnRadio = new RadioButton();
            this.SetOffRadio = new RadioButton();
            this.SetOK = new Button();
            this.SetCancel = new Button();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Device";
            this.DevNameTBox.Location = new Point(70, 12);
            this.DevNameTBox.Size = new Size(90, 22);
            this.DevNameTBox.CharacterCasing = CharacterCasing.Upper;
            this.DevNameTBox.TabIndex = 0;
            this.SetOnRadio.Location = new Point(70, 42);
            this.SetOnRadio.Size = new Size(50, 20);
            this.SetOnRadio.Text = "On";
            this.SetOnRadio.Checked = true;
            this.SetOffRadio.Location = new Point(125, 42);
            this.SetOffRadio.Size = new Size(50, 20);
            this.SetOffRadio.Text = "Off";
            this.SetOK.Location = new Point(180, 10);
            this.SetOK.Size = new Size(70, 24);
            this.SetOK.TabIndex = 1;
            this.SetOK.Text = "OK";
            this.SetOK.Click += new EventHandler(this.SetOK_Click);
            this.SetCancel.DialogResult = DialogResult.Cancel;
            this.SetCancel.Location = new Point(180, 40);
            this.SetCancel.Size = new Size(70, 24);
            this.SetCancel.TabIndex = 2;
            this.SetCancel.Text = "Cancel";
            base.AcceptButton = this.SetOK;
            base.CancelButton = this.SetCancel;
            base.ClientSize = new Size(265, 75);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.DevNameTBox);
            base.Controls.Add(this.SetOnRadio);
            base.Controls.Add(this.SetOffRadio);
            base.Controls.Add(this.SetOK);
            base.Controls.Add(this.SetCancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Set Bit";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Bit table codes of the frames (those of ViewBitDevForm): X 0, Y 1, M 2, A 3, T 4, C 6;
        /// -1 for any other device.
        /// </summary>
        private static int DeviceCode(char dev)
        {
            switch (dev)
            {
                case 'X': return 0;
                case 'Y': return 1;
                case 'M': return 2;
                case 'A': return 3;
                case 'T': return 4;
                case 'C': return 6;
            }
            return -1;
        }

        public void SetOK_Click(object sender, EventArgs e)
        {
            string name = this.DevNameTBox.Text.Trim().ToUpper();
            int num;
            // The inputs X are set only while Force X is on.
            if (name.StartsWith("X") && !MainData.ForceX_Flag)
            {
                return;
            }
            if (name.Length < 2 || DeviceCode(name[0]) < 0 || !int.TryParse(name.Substring(1), out num) || num < 0)
            {
                MessageBox.Show(MessageText.GetNormalMessage(18));
                return;
            }
            if (this.MainF.TransData.CommunicationType != 10)
            {
                this.Pending.Clear();
            }
            if (!this.MainF.DeviceJobStart(10, 13))
            {
                return;
            }
            this.Pending.Enqueue(new int[] { DeviceCode(name[0]), num / 16, num % 16, this.SetOnRadio.Checked ? 1 : 0 });
            this.DialogResult = DialogResult.OK;
        }

        public void SendData()
        {
            int[] job = this.Pending.Peek();
            if (this.MainF.TransData.TransferType == 14)
            {
                this.MainF.DeviceFrameSend(job[0], job[1], this.BitWord);
            }
            else
            {
                this.MainF.DeviceFrameSend(job[0], job[1]);
            }
        }

        public void ReceiveData()
        {
            TransferDlg trans = this.MainF.TransData;
            int[] job = this.Pending.Peek();
            if (trans.TransferType == 13)
            {
                this.BitWord = (ushort)((trans.RecvBuffer[4] << 8) | trans.RecvBuffer[5]);
                if (job[3] == 1)
                {
                    this.BitWord |= (ushort)(1 << job[2]);
                }
                else
                {
                    this.BitWord &= (ushort)~(1 << job[2]);
                }
                trans.TransferType = 14;
                return;
            }
            this.Pending.Dequeue();
            if (this.Pending.Count > 0)
            {
                trans.TransferType = 13;
            }
            else
            {
                this.MainF.DeviceJobEnd();
            }
        }
    }
}
