using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The main window's commands for reading and writing the program (TransferDlg).
    /// </summary>
    public partial class MainForm
    {
        private void InitTransfer()
        {
            TransData = new TransferDlg(this);
        }

        private void MmTrans_Click(object sender, EventArgs e)
        {
            TransData.ShowDialog(this);
        }
    }
}
