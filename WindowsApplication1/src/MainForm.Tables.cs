using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The main window's commands for register and bit tables.
    /// </summary>
    public partial class MainForm
    {
        private void MmRegView_Click(object sender, EventArgs e)
        {
            if (RegView == null)
                RegView = ShowTable(new ViewDevForm(this), delegate { RegView = null; });
            RegView.Activate();
        }

        private void MmBitView_Click(object sender, EventArgs e)
        {
            if (BitView == null)
                BitView = ShowTable(new ViewBitDevForm(this), delegate { BitView = null; });
            BitView.Activate();
        }

        /// <summary>
        /// A table opens inside the main window at the place its settings keep.
        /// </summary>
        private T ShowTable<T>(T table, Action closed) where T : Form
        {
            table.MdiParent = this;
            table.StartPosition = FormStartPosition.Manual;
            table.FormClosed += delegate { closed(); };
            table.Show();
            return table;
        }

        /// <summary>
        /// The File commands while the register or bit table is the active window: Open (0) loads
        /// a table file as the table's Import does, Save (1) writes the table to its file, Save As
        /// (2) asks for the name first. False when neither table is active.
        /// </summary>
        private bool TableFileCommand(int command)
        {
            Action[] commands = null;
            if (RegView != null && ActiveMdiChild == RegView)
                commands = new Action[] { RegView.ImportBtn.PerformClick, RegView.SaveFile, RegView.SaveAs };
            else if (BitView != null && ActiveMdiChild == BitView)
                commands = new Action[] { BitView.ImportBtn.PerformClick, BitView.SaveFile, BitView.SaveAs };
            if (commands == null)
                return false;
            commands[command]();
            return true;
        }
    }
}
