/*
 * A modal box that asks whether to replace one hit. RepDlg shows it, and a button's click stores
 * that button's Tag as the answer and closes it.
 */
using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// Asks whether to replace one hit: 2 Cancel, 5 Ignore, 6 Yes, 8 All. RetFlag is the last
    /// answer as the caller keeps it; 0 = not asked yet.
    /// </summary>
    public class TRepBox : Form
    {
        public int RetFlag;
        private int Answer;
        private Label label1;
        private Button Yes_Btn;
        private Button All_Btn;
        private Button Ignore_Btn;
        private Button Cancel_Btn;

        public TRepBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the box with repText as its caption and returns the answer; closing the box is
        /// Cancel.
        /// </summary>
        public int RepDlg(string repText)
        {
            Text = repText;
            // Presetting Cancel makes closing the box with its title bar or Esc return Cancel.
            Answer = SearchDlg.mrCancel;
            ShowDialog();
            return Answer;
        }

        private void Answer_Click(object sender, EventArgs e)
        {
            // Tag holds a boxed int set in InitializeComponent, so it can be unboxed directly.
            Answer = (int)((Button)sender).Tag;
            // Closing ends ShowDialog, and RepDlg then returns Answer.
            Close();
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            Yes_Btn = new Button();
            All_Btn = new Button();
            Ignore_Btn = new Button();
            Cancel_Btn = new Button();
            SuspendLayout();
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 14);
            label1.Name = "label1";
            label1.Text = "Replace this device?";
            Button[] buttons = { Yes_Btn, All_Btn, Ignore_Btn, Cancel_Btn };
            string[] names = { "Yes_Btn", "All_Btn", "Ignore_Btn", "Cancel_Btn" };
            string[] texts = { "Yes", "All", "Ignore", "Cancel" };
            int[] answers = { SearchDlg.mrYes, SearchDlg.mrAll, SearchDlg.mrIgnore, SearchDlg.mrCancel };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new System.Drawing.Point(12 + i * 74, 40);
                buttons[i].Name = names[i];
                buttons[i].Size = new System.Drawing.Size(68, 22);
                buttons[i].TabIndex = i;
                buttons[i].Text = texts[i];
                buttons[i].Tag = answers[i];
                buttons[i].UseVisualStyleBackColor = true;
                buttons[i].Click += Answer_Click;
                Controls.Add(buttons[i]);
            }
            Controls.Add(label1);
            AcceptButton = Yes_Btn;
            CancelButton = Cancel_Btn;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(310, 74);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TRepBox";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
