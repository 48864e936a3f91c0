using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The main window's commands for find and replace devices.
    /// </summary>
    public partial class MainForm
    {
        private void InitSearch()
        {
        }

        private void MmFind_Click(object sender, EventArgs e)
        {
        }
    }
}
