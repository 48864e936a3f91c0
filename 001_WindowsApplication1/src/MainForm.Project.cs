using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The main window's commands for project files, program title and password.
    /// </summary>
    public partial class MainForm
    {
        private void InitProject()
        {
        }

        private void MmNew_Click(object sender, EventArgs e)
        {
        }

        private void MmOpen_Click(object sender, EventArgs e)
        {
        }

        private void MmSave_Click(object sender, EventArgs e)
        {
        }

        private void MmSaveAs_Click(object sender, EventArgs e)
        {
        }

        private void MmTitle_Click(object sender, EventArgs e)
        {
        }

        private void MmPassWd_Click(object sender, EventArgs e)
        {
        }

        public void OpenProject()
        {
        }
    }
}
