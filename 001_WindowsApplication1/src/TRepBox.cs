using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// Asks whether to replace one hit: 2 Cancel, 5 Ignore, 6 Yes, 8 All.
    /// </summary>
    public class TRepBox : Form
    {
        public int RetFlag;

        public int RepDlg(string repText)
        {
            throw new NotImplementedException();
        }
    }
}
