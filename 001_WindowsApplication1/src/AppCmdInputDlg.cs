using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    public class AppCmdInputDlg : Form
    {
        public static bool GetVZNum(string token, ref string vzStr)
        {
            throw new NotImplementedException();
        }
    }
}
