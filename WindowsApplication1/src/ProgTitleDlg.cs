/*
 * Edits three strings that describe a program (title, version and description), which are
 * exchanged with the caller through public fields. Shown copies the fields into the boxes, OK
 * copies the boxes back and returns DialogResult.OK, and Cancel returns DialogResult.Cancel.
 * AcceptButton and CancelButton let Enter confirm from the single-line boxes and Escape cancel.
 */
namespace WindowsApplication1
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Caller sets Title, Version and Description before showing; they fill the boxes when the form
    /// is shown and are copied back only on OK.
    /// </summary>
    public class ProgTitleDlg : Form
    {
        private IContainer components;
        public string Description;
        public string Title;
        private TextBox txtVersion;
        private TextBox Title_Txt;
        private Label label4;
        private Label label3;
        private Label label1;
        private Button Title_Cancel;
        private Button Title_Ok;
        public Panel Title_Pal;
        private RichTextBox txtDescription;
        public string Version;

        public ProgTitleDlg(MainForm mainform)
        {
            this.InitializeComponent();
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
            this.Title_Pal = new System.Windows.Forms.Panel();
            this.txtDescription = new System.Windows.Forms.RichTextBox();
            this.txtVersion = new System.Windows.Forms.TextBox();
            this.Title_Txt = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Title_Cancel = new System.Windows.Forms.Button();
            this.Title_Ok = new System.Windows.Forms.Button();
            this.Title_Pal.SuspendLayout();
            base.SuspendLayout();
            this.Title_Pal.Controls.Add(this.txtDescription);
            this.Title_Pal.Controls.Add(this.txtVersion);
            this.Title_Pal.Controls.Add(this.Title_Txt);
            this.Title_Pal.Controls.Add(this.label4);
            this.Title_Pal.Controls.Add(this.label3);
            this.Title_Pal.Controls.Add(this.label1);
            this.Title_Pal.Location = new System.Drawing.Point(0, -1);
            this.Title_Pal.Name = "Title_Pal";
            this.Title_Pal.Size = new System.Drawing.Size(0x131, 0xd4);
            this.Title_Pal.TabIndex = 0;
            this.txtDescription.Location = new System.Drawing.Point(0x56, 0x4e);
            this.txtDescription.MaxLength = 0x400;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(0xcd, 0x79);
            this.txtDescription.TabIndex = 3;
            this.txtDescription.Text = "";
            this.txtVersion.Font = new Font("PMingLiU", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            this.txtVersion.Location = new System.Drawing.Point(0x56, 50);
            this.txtVersion.MaxLength = 0x40;
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.Size = new System.Drawing.Size(0xcd, 0x16);
            this.txtVersion.TabIndex = 2;
            this.Title_Txt.Font = new Font("PMingLiU", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            this.Title_Txt.Location = new System.Drawing.Point(0x57, 0x12);
            this.Title_Txt.MaxLength = 0x40;
            this.Title_Txt.Name = "Title_Txt";
            this.Title_Txt.Size = new System.Drawing.Size(0xcd, 0x16);
            this.Title_Txt.TabIndex = 1;
            this.label4.AutoSize = true;
            this.label4.Font = new Font("PMingLiU", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            this.label4.Location = new System.Drawing.Point(12, 0x4e);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(0x3a, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "Description";
            this.label3.AutoSize = true;
            this.label3.Font = new Font("PMingLiU", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            this.label3.Location = new System.Drawing.Point(13, 50);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(0x29, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "Version";
            this.label1.AutoSize = true;
            this.label1.Font = new Font("PMingLiU", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            this.label1.Location = new System.Drawing.Point(13, 0x12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0x38, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Title Name";
            this.Title_Cancel.Location = new System.Drawing.Point(0xdf, 0xd9);
            this.Title_Cancel.Name = "Title_Cancel";
            this.Title_Cancel.Size = new System.Drawing.Size(0x44, 0x16);
            this.Title_Cancel.TabIndex = 5;
            this.Title_Cancel.Text = "Cancel";
            this.Title_Cancel.UseVisualStyleBackColor = true;
            this.Title_Cancel.Click += new System.EventHandler(this.Title_Cancel_Click);
            this.Title_Ok.Location = new System.Drawing.Point(0x95, 0xd9);
            this.Title_Ok.Name = "Title_Ok";
            this.Title_Ok.Size = new System.Drawing.Size(0x44, 0x16);
            this.Title_Ok.TabIndex = 4;
            this.Title_Ok.Text = "OK";
            this.Title_Ok.UseVisualStyleBackColor = true;
            this.Title_Ok.Click += new System.EventHandler(this.Title_Ok_Click);
            base.AcceptButton = this.Title_Ok;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.Title_Cancel;
            base.ClientSize = new System.Drawing.Size(0x132, 0xf8);
            base.Controls.Add(this.Title_Pal);
            base.Controls.Add(this.Title_Cancel);
            base.Controls.Add(this.Title_Ok);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ProgTitleDlg";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Program Title";
            base.Shown += new System.EventHandler(this.ProgTitleFrm_Shown);
            this.Title_Pal.ResumeLayout(false);
            this.Title_Pal.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Filling the boxes at Shown rather than in the constructor lets the caller set the public
        /// fields after construction. A null field shows as an empty box.
        /// </summary>
        private void ProgTitleFrm_Shown(object sender, EventArgs e)
        {
            this.Title_Txt.Text = this.Title;
            this.txtVersion.Text = this.Version;
            this.txtDescription.Text = this.Description;
        }

        private void Title_Cancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult ends ShowDialog with Cancel; closing the window from the title
            // bar also yields Cancel without running this handler.
            base.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Cancel leaves the public fields untouched, so read them only after an OK result.
        /// </summary>
        private void Title_Ok_Click(object sender, EventArgs e)
        {
            // Typed text is capped by MaxLength at 64 characters (0x40) for the title and version
            // and 1024 (0x400) for the description, but text assigned in Shown is not cut to those
            // limits.
            this.Title = this.Title_Txt.Text;
            this.Version = this.txtVersion.Text;
            this.Description = this.txtDescription.Text;
            base.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
