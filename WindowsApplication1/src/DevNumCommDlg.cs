/*
 * Lets the user choose between reading from and writing to a PLC device, then starts that transfer
 * through the owning view's MainF.TransData. One of two constructors stores either a register view
 * or a bit view. On OK the dialog builds a fresh SerialPort from the static MainData port settings
 * and runs ComPortTest. If the test passes, it writes a communication type and a transfer type
 * into TransData, copies the transfer type onto the view, and enables ComTmr. The dialog then
 * closes whatever the outcome.
 */
namespace WindowsApplication1
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO.Ports;
    using System.Windows.Forms;

    /// <summary>
    /// Opened from either a register view or a bit view. The constructor that runs decides which of
    /// RegView and BitView is set, and OK acts only on that one.
    /// </summary>
    public class DevNumCommDlg : Form
    {
        private IContainer components;
        private CheckBox checkBox1;
        private GroupBox RegPal;
        private RadioButton WritePlcReg_Rdo;
        private RadioButton ReadPlcReg_Rdo;
        private Button Ok_Btn;
        private Button Cancel_Btn;
        /// <summary>
        /// At most one of these two is non-null, chosen by the constructor; if both are null, OK
        /// only closes the dialog.
        /// </summary>
        private ViewDevForm RegView;
        private ViewBitDevForm BitView;

        /// <summary>
        /// The view is stored before the controls are built, and BitView stays null on this path.
        /// </summary>
        public DevNumCommDlg(ViewDevForm DView)
        {
            this.RegView = DView;
            this.InitializeComponent();
        }

        public DevNumCommDlg(ViewBitDevForm DView)
        {
            this.BitView = DView;
            this.InitializeComponent();
        }

        private void Cancel_Btn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.RegPal = new System.Windows.Forms.GroupBox();
            this.WritePlcReg_Rdo = new System.Windows.Forms.RadioButton();
            this.ReadPlcReg_Rdo = new System.Windows.Forms.RadioButton();
            this.Ok_Btn = new System.Windows.Forms.Button();
            this.Cancel_Btn = new System.Windows.Forms.Button();
            this.RegPal.SuspendLayout();
            base.SuspendLayout();
            this.checkBox1.AutoSize = true;
            this.checkBox1.Font = new Font("Times New Roman", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.checkBox1.Location = new System.Drawing.Point(3, 0x4a);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(0xcd, 0x17);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.Text = "Memory card communication";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.Visible = false;
            this.RegPal.Controls.Add(this.WritePlcReg_Rdo);
            this.RegPal.Controls.Add(this.ReadPlcReg_Rdo);
            this.RegPal.Location = new System.Drawing.Point(3, 2);
            this.RegPal.Name = "RegPal";
            this.RegPal.Size = new System.Drawing.Size(0xa1, 0x42);
            this.RegPal.TabIndex = 1;
            this.RegPal.TabStop = false;
            this.WritePlcReg_Rdo.AutoSize = true;
            this.WritePlcReg_Rdo.Font = new Font("Times New Roman", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.WritePlcReg_Rdo.Location = new System.Drawing.Point(9, 0x29);
            this.WritePlcReg_Rdo.Name = "WritePlcReg_Rdo";
            this.WritePlcReg_Rdo.Size = new System.Drawing.Size(0x89, 0x13);
            this.WritePlcReg_Rdo.TabIndex = 1;
            this.WritePlcReg_Rdo.TabStop = true;
            this.WritePlcReg_Rdo.Text = "Write to PLC Device ";
            this.WritePlcReg_Rdo.UseVisualStyleBackColor = true;
            this.ReadPlcReg_Rdo.AutoSize = true;
            this.ReadPlcReg_Rdo.Checked = true;
            this.ReadPlcReg_Rdo.Font = new Font("Times New Roman", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ReadPlcReg_Rdo.Location = new System.Drawing.Point(9, 0x10);
            this.ReadPlcReg_Rdo.Name = "ReadPlcReg_Rdo";
            this.ReadPlcReg_Rdo.Size = new System.Drawing.Size(0x93, 0x13);
            this.ReadPlcReg_Rdo.TabIndex = 0;
            this.ReadPlcReg_Rdo.TabStop = true;
            this.ReadPlcReg_Rdo.Text = "Read from PLC Device ";
            this.ReadPlcReg_Rdo.UseVisualStyleBackColor = true;
            this.Ok_Btn.Font = new Font("Times New Roman", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Ok_Btn.Location = new System.Drawing.Point(0xd7, 12);
            this.Ok_Btn.Name = "Ok_Btn";
            this.Ok_Btn.Size = new System.Drawing.Size(0x3f, 0x1d);
            this.Ok_Btn.TabIndex = 2;
            this.Ok_Btn.Text = "OK";
            this.Ok_Btn.UseVisualStyleBackColor = true;
            this.Ok_Btn.Click += new System.EventHandler(this.Ok_Btn_Click);
            this.Cancel_Btn.Font = new Font("Times New Roman", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Cancel_Btn.Location = new System.Drawing.Point(0xd7, 0x39);
            this.Cancel_Btn.Name = "Cancel_Btn";
            this.Cancel_Btn.Size = new System.Drawing.Size(0x3f, 0x1d);
            this.Cancel_Btn.TabIndex = 3;
            this.Cancel_Btn.Text = "Cancel";
            this.Cancel_Btn.UseVisualStyleBackColor = true;
            this.Cancel_Btn.Click += new System.EventHandler(this.Cancel_Btn_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(0x11c, 0x62);
            base.Controls.Add(this.Cancel_Btn);
            base.Controls.Add(this.Ok_Btn);
            base.Controls.Add(this.RegPal);
            base.Controls.Add(this.checkBox1);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DevNumCommDlg";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.Text = "Transfer";
            this.RegPal.ResumeLayout(false);
            this.RegPal.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Each OK builds a new serial port from the current MainData settings, so changed port
        /// settings apply to the next transfer.
        /// </summary>
        private void Ok_Btn_Click(object sender, EventArgs e)
        {
            if (this.RegView != null)
            {
                this.RegView.MainF.TransData.SeriPort = new SerialPort(MainData.ComNumber, MainData.Baud, MainData.ParityValue, MainData.DataLenValue, MainData.StopBitsValue);
                // If the port test fails, no types are set and the timer is not enabled, but the
                // dialog still closes.
                if (this.RegView.MainF.TransData.ComPortTest())
                {
                    // Read is checked at design time, so pressing OK without touching the radios
                    // reads (type 12), while Write gives 11; CommunicationType is 9 either way.
                    if (this.ReadPlcReg_Rdo.Checked)
                    {
                        this.RegView.MainF.TransData.CommunicationType = 9;
                        this.RegView.MainF.TransData.TransferType = 12;
                        // The view keeps its own copy of the transfer type, always set to the same
                        // value as TransData's.
                        this.RegView.TransferType = 12;
                    }
                    else
                    {
                        this.RegView.MainF.TransData.CommunicationType = 9;
                        this.RegView.MainF.TransData.TransferType = 11;
                        this.RegView.TransferType = 11;
                    }
                    // Nothing here waits for the transfer: enabling ComTmr is the last step before
                    // the dialog closes.
                    this.RegView.MainF.TransData.ComTmr.Enabled = true;
                }
            }
            else if (this.BitView != null)
            {
                this.BitView.MainF.TransData.SeriPort = new SerialPort(MainData.ComNumber, MainData.Baud, MainData.ParityValue, MainData.DataLenValue, MainData.StopBitsValue);
                if (this.BitView.MainF.TransData.ComPortTest())
                {
                    if (this.ReadPlcReg_Rdo.Checked)
                    {
                        // The bit path uses CommunicationType 0x17 (23) instead of 9, and takes
                        // its transfer types from MainData.TransReadData and TransWriteData rather
                        // than from literals.
                        this.BitView.MainF.TransData.CommunicationType = 0x17;
                        this.BitView.MainF.TransData.TransferType = MainData.TransReadData;
                        this.BitView.TransferType = MainData.TransReadData;
                    }
                    else
                    {
                        this.BitView.MainF.TransData.CommunicationType = 0x17;
                        this.BitView.MainF.TransData.TransferType = MainData.TransWriteData;
                        this.BitView.TransferType = MainData.TransWriteData;
                    }
                    this.BitView.MainF.TransData.ComTmr.Enabled = true;
                }
            }
            // Runs on every path, and no DialogResult is set here, so the caller cannot tell from
            // the result whether a transfer was started.
            this.Close();
        }
    }
}
