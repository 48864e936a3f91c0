/*
 * Dialog that edits the project password: the masked box starts with the stored value, OK writes
 * it back and closes with DialogResult.OK, and Cancel closes leaving the stored value untouched.
 */
using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// Sets the project password (MainData.ProjectSetting.PasswordString); it is kept only on OK.
    /// </summary>
    public class LockForm : Form
    {
        /// <summary>Password groups; groups 1 .. MAX_ENCYPTED_GROUP-1 have a password each.</summary>
        public const int MAX_ENCYPTED_GROUP = 8;

        private Label label1;
        private TextBox Password_Txt;
        private Button Lock_Ok;
        private Button Lock_Cancel;

        public LockForm()
        {
            this.InitializeComponent();
            this.Password_Txt.Text = MainData.ProjectSetting.PasswordString;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.Password_Txt = new TextBox();
            this.Lock_Ok = new Button();
            this.Lock_Cancel = new Button();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 18);
            this.label1.Text = "Password";
            this.Password_Txt.Name = "Password_Txt";
            this.Password_Txt.Location = new System.Drawing.Point(87, 15);
            this.Password_Txt.Size = new System.Drawing.Size(180, 22);
            this.Password_Txt.PasswordChar = '*';
            this.Password_Txt.TabIndex = 0;
            this.Lock_Ok.Name = "Lock_Ok";
            this.Lock_Ok.Location = new System.Drawing.Point(125, 52);
            this.Lock_Ok.Size = new System.Drawing.Size(68, 22);
            this.Lock_Ok.TabIndex = 1;
            this.Lock_Ok.Text = "OK";
            this.Lock_Ok.Click += new EventHandler(this.Lock_Ok_Click);
            this.Lock_Cancel.DialogResult = DialogResult.Cancel;
            this.Lock_Cancel.Location = new System.Drawing.Point(199, 52);
            this.Lock_Cancel.Size = new System.Drawing.Size(68, 22);
            this.Lock_Cancel.TabIndex = 2;
            this.Lock_Cancel.Text = "Cancel";
            base.AcceptButton = this.Lock_Ok;
            base.CancelButton = this.Lock_Cancel;
            base.ClientSize = new System.Drawing.Size(285, 88);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.Password_Txt);
            base.Controls.Add(this.Lock_Ok);
            base.Controls.Add(this.Lock_Cancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Password";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void Lock_Ok_Click(object sender, EventArgs e)
        {
            // The value is stored before DialogResult is set, so a caller that sees OK already
            // finds it saved.
            MainData.ProjectSetting.PasswordString = this.Password_Txt.Text;
            base.DialogResult = DialogResult.OK;
        }
    }
}
