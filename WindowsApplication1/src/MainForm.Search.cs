using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The main window's commands for find and replace devices.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>
        /// Finds or replaces a device in the active task's ladder or instruction list, whichever
        /// is shown (MainData.EdDlgFlag).
        /// </summary>
        private void MmFind_Click(object sender, EventArgs e)
        {
            CPlcTask task = GetActiveTask();
            if (task == null)
                return;
            using (SearchDlg dlg = new SearchDlg(this))
            {
                dlg.PlcTask = task;
                dlg.ShowDialog(this);
            }
        }
    }
}
