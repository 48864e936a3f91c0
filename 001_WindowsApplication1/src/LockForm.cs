using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// Sets the project password.
    /// </summary>
    public class LockForm : Form
    {
        /// <summary>Password groups; groups 1 .. MAX_ENCYPTED_GROUP-1 have a password each.</summary>
        public const int MAX_ENCYPTED_GROUP = 8;
    }
}
