using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The main window's commands for the task windows: ladder and instruction list, and ladder to code.
    /// </summary>
    public partial class MainForm
    {
        private void InitView()
        {
        }

        private void MmLadder_Click(object sender, EventArgs e)
        {
        }

        private void MmInstruct_Click(object sender, EventArgs e)
        {
        }

        private void MmConvert_Click(object sender, EventArgs e)
        {
        }
    }
}
