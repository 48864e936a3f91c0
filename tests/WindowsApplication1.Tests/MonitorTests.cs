using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WindowsApplication1;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class MonitorTests
    {
        private static void Click(MainForm form, string item)
        {
            ToolStripItem found = form.MainMenuStrip.Items.Cast<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).First(i => i.Name == item);
            found.PerformClick();
            Application.DoEvents();
        }

        // A private menu handler of the device monitor, as its menu calls it.
        private static void Pop(DevMoniDlg dlg, string handler)
        {
            typeof(DevMoniDlg).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(dlg, new object[] { null, EventArgs.Empty });
            Application.DoEvents();
        }

        private static void Select(DevMoniDlg dlg, params int[] rows)
        {
            dlg.DevGrid.CurrentCell = dlg.DevGrid[0, rows[0]];
            foreach (int row in rows)
                dlg.DevGrid[0, row].Selected = true;
        }

        private static void SetList(params string[] names)
        {
            for (int i = 0; i < 256; i++)
                MainData.DevMoniDisp[i] = new char[8];
            for (int i = 0; i < names.Length; i++)
            {
                names[i].CopyTo(0, MainData.DevMoniDisp[i], 0, names[i].Length);
                MainData.DevMoniDisp[i][6] = '0';
                MainData.DevMoniDisp[i][7] = '0';
            }
            MainData.DevMonipt = (uint)names.Length;
        }

        // The list as kept (DevMoniDisp up to DevMonipt) must be the list the grid shows.
        private static string[] Check(DevMoniDlg dlg)
        {
            string[] kept = Enumerable.Range(0, (int)MainData.DevMonipt)
                .Select(i => new string(MainData.DevMoniDisp[i], 0, 6).TrimEnd('\0')).ToArray();
            string[] shown = Enumerable.Range(0, dlg.DevGrid.RowCount)
                .Select(i => (string)dlg.DevGrid[0, i].Value).Where(s => !string.IsNullOrEmpty(s)).ToArray();
            Assert.Equal(kept, shown);
            return shown;
        }

        [Fact]
        public void DeleteAndPasteKeepTheCountOfTheListShown()
        {
            SetList("D0", "D1", "M5", "T3");
            MainForm form = new MainForm();
            form.Show();
            Click(form, "MmDevMonitor");
            DevMoniDlg dlg = form.DevMont;
            Assert.False(form.MmTrans.Enabled);
            Assert.Equal(new[] { "D0", "D1", "M5", "T3" }, Check(dlg));

            // The blank row selected with T3 is not counted.
            Select(dlg, 3, 4);
            Pop(dlg, "PopDel_Click");
            Assert.Equal(new[] { "D0", "D1", "M5" }, Check(dlg));

            Select(dlg, 0);
            Pop(dlg, "PopCopy_Click");
            MainData.InsertMode = true;
            MainData.EdDlgFlag = 7;
            Select(dlg, 1);
            Click(form, "MmPaste");
            Assert.Equal(new[] { "D0", "D0", "D1", "M5" }, Check(dlg));

            MainData.InsertMode = false;
            Select(dlg, 3);
            Pop(dlg, "PopPaste_Click");
            Assert.Equal(new[] { "D0", "D0", "D1", "D0" }, Check(dlg));
            Select(dlg, 4);
            Pop(dlg, "PopPaste_Click");
            Assert.Equal(new[] { "D0", "D0", "D1", "D0", "D0" }, Check(dlg));
            MainData.InsertMode = true;
            form.Dispose();
        }
    }
}
