/*
 * Shows a new MainForm and checks that it becomes visible, that the task manager has an initial
 * task, and that the active task is the first in MainTaskOrderID.
 */
using System.Windows.Forms;
using WindowsApplication1;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensAndCloses()
        {
            MainForm form = new MainForm();
            form.Show();
            Application.DoEvents();
            Assert.True(form.Visible);
            Assert.NotNull(MainForm.TaskMgr.InitialTask);
            Assert.Same(MainForm.TaskMgr.MainTaskOrderID[0], form.GetActiveTask());
            form.Close();
            form.Dispose();
        }
    }
}
