using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// Writes a value into a device of the PLC.
    /// </summary>
    public class SetValDlg : Form
    {
        public TextBox CurValText = new TextBox();
        public ComboBox DevNameCombox = new ComboBox();
        public NumericUpDown DevNumCombox = new NumericUpDown();
        public RadioButton raBnDec = new RadioButton();
        public RadioButton raBnHex = new RadioButton();
        public RadioButton raBnBin = new RadioButton();
        public RadioButton raBn16 = new RadioButton();
        public RadioButton raBn32 = new RadioButton();

        public SetValDlg(MainForm owner)
        {
        }

        public void CurValText_Leave(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        public void BOK_Click(object sender, EventArgs e)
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
