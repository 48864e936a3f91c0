using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// Sets a bit device on or off in the PLC.
    /// </summary>
    public class SetBitDlg : Form
    {
        public TextBox DevNameTBox = new TextBox();
        public RadioButton SetOnRadio = new RadioButton();
        public RadioButton SetOffRadio = new RadioButton();

        public SetBitDlg(MainForm owner)
        {
        }

        public void SetOK_Click(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        public void SendData()
        {
            throw new NotImplementedException();
        }

        public void ReceiveData()
        {
            throw new NotImplementedException();
        }
    }
}
