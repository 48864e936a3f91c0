using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The main window's commands for register and bit tables.
    /// </summary>
    public partial class MainForm
    {
        private void InitTables()
        {
        }

        private void MmRegView_Click(object sender, EventArgs e)
        {
        }

        private void MmBitView_Click(object sender, EventArgs e)
        {
        }
    }
}
