using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    public class AppCmdInputDlg : Form
    {
        /// <summary>
        /// Whether a device token ends in a V/Z index; vzStr is then that suffix ("D10V1" gives
        /// "V1").
        /// </summary>
        public static bool GetVZNum(string token, ref string vzStr)
        {
            LadderForm.TOKEN_IFNO info;
            if (!LadderForm.GetTokenInfo(token, out info) || !(info.bEnableV || info.bEnableZ))
                return false;
            vzStr = (info.bEnableV ? "V" : "Z") + info.nVZ;
            return true;
        }
    }
}
