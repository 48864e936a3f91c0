using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// Adds devices to the device monitor list.
    /// </summary>
    public class DevMoniInput : Form
    {
        public TextBox DevInput = new TextBox();
        public NumericUpDown DevNumber = new NumericUpDown();
        public RadioButton raBnDec = new RadioButton();
        public RadioButton raBnHex = new RadioButton();
        public RadioButton raBnBin = new RadioButton();
        public RadioButton raBn16 = new RadioButton();
        public RadioButton raBn32 = new RadioButton();

        public DevMoniInput(DevMoniDlg owner)
        {
        }
    }
}
