using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The device-comment window.
    /// </summary>
    public class DevComForm : Form
    {
        public void DevComShow()
        {
            Invalidate();
        }
    }
}
