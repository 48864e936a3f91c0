using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The main window's commands for device monitor, ladder monitor, force and set.
    /// </summary>
    public partial class MainForm
    {
        private void InitMonitor()
        {
        }

        private void MmDevMonitor_Click(object sender, EventArgs e)
        {
        }

        private void MmPaste_Click(object sender, EventArgs e)
        {
        }

        private void BnMonitorDev_Click(object sender, EventArgs e)
        {
        }

        private void BnMonitorLad_Click(object sender, EventArgs e)
        {
        }

        private void BnForceX_Click(object sender, EventArgs e)
        {
        }

        public void PLCMenuInit(bool b)
        {
        }

        public void WindowReOpenState(Form f)
        {
        }

        public void WindowSizeRecord(Form f)
        {
        }
    }
}
