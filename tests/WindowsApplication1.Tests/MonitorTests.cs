/*
 * Drives the device monitor of a shown MainForm as a user would: menu items are clicked, list keys
 * and popup handlers are invoked by reflection, and grid cells are edited. ModalAnswer answers the
 * modal windows that open and records their messages in Seen, and device values come from a
 * PlcStandIn given "name=value" settings. The list lives in MainData.DevMoniDisp, 256 char[8]
 * entries with the name in the first six, counted by MainData.DevMonipt. Monitoring starts and
 * stops with BnMonitorDev, and Until pumps window events until the grid shows the awaited values.
 * Grid columns, as used here: 0 name, 2 On/Off, 3 set value, 4 current value, 5 format, 6 the
 * 32-bit flag.
 */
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
            // All top-level menus' drop-down items are searched by name; First throws when none
            // matches.
            ToolStripItem found = form.MainMenuStrip.Items.Cast<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).First(i => i.Name == item);
            found.PerformClick();
            // DoEvents lets the window handle what the click started before the test goes on.
            Application.DoEvents();
        }

        // A private menu handler of the device monitor, as its menu calls it.
        private static void Pop(DevMoniDlg dlg, string handler)
        {
            // Public is included as well, so the handler is found whatever its access; it gets a
            // null sender and empty event args.
            typeof(DevMoniDlg).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(dlg, new object[] { null, EventArgs.Empty });
            Application.DoEvents();
        }

        private static void Select(DevMoniDlg dlg, params int[] rows)
        {
            // The current cell goes to the first row before the others are marked selected.
            dlg.DevGrid.CurrentCell = dlg.DevGrid[0, rows[0]];
            foreach (int row in rows)
                dlg.DevGrid[0, row].Selected = true;
        }

        // Pumps the window events until the condition holds (or 20 s have gone).
        private static void Until(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            // Asserting again makes a timeout fail the test instead of letting it continue.
            Assert.True(done());
        }

        // Adds a device to the monitor list on its blank row: its first letter typed into the
        // list opens the input dialog, where the rest is typed: the name has the keys, also when
        // the dialog was left from the count.
        private static void Add(DevMoniDlg dlg, string name, bool bits32)
        {
            // The blank row is at index DevMonipt, right after the listed devices.
            dlg.DevGrid.CurrentCell = dlg.DevGrid[0, (int)MainData.DevMonipt];
            bool typed = false;
            using (new ModalAnswer((window, text) =>
            {
                DevMoniInput input = (DevMoniInput)window;
                // Whether the name box has focus shows that the first letter typed into the list
                // landed in it.
                typed = input.DevInput.Focused;
                input.DevInput.Text += name.Substring(1);
                input.raBn32.Checked = bits32;
                // Focus is left on the count before OK, so the name must still be taken from the
                // keys.
                input.DevNumber.Focus();
                OK(input);
                return DialogResult.None;
            }))
            {
                KeyDown(dlg, (Keys)name[0]);
            }
            Assert.True(typed);
        }

        // OK pressed after the answer, so that a message it shows is answered too.
        private static void OK(Form dialog)
        {
            // BeginInvoke queues the click, so it runs only after the callback has returned and
            // the dialog's message loop goes on.
            dialog.BeginInvoke(new Action(((IButtonControl)dialog.AcceptButton).PerformClick));
        }

        private static void KeyDown(DevMoniDlg dlg, Keys key)
        {
            // DevGrid_KeyDown is private, so it is found by reflection and called with a null
            // sender.
            typeof(DevMoniDlg).GetMethod("DevGrid_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(dlg, new object[] { null, new KeyEventArgs(key) });
        }

        // The device monitor opened from the main window's menu on the list of these devices.
        private static MainForm Opened(params string[] names)
        {
            // The list is set before the MainForm is created, so the monitor opens on it.
            SetList(names);
            MainForm form = new MainForm();
            form.Show();
            Click(form, "MmDevMonitor");
            return form;
        }

        // The device monitor opened with M5, D100, D200 (32 bits), M7, T3, C5 and C70.
        private static MainForm Listed()
        {
            // The tests address these devices by row: M5 0, D100 1, D200 2, M7 3, T3 4, C5 5, C70
            // 6; row 7 is the blank row.
            MainForm form = Opened();
            Add(form.DevMont, "M5", false);
            Add(form.DevMont, "D100", false);
            Add(form.DevMont, "D200", true);
            Add(form.DevMont, "M7", false);
            Add(form.DevMont, "T3", false);
            Add(form.DevMont, "C5", false);
            Add(form.DevMont, "C70", false);
            return form;
        }

        // A current value typed into the list.
        private static void Edit(DevMoniDlg dlg, int row, string value)
        {
            // Column 4 holds the current value; the end-edit handler is called directly after the
            // value is set.
            dlg.DevGrid[4, row].Value = value;
            typeof(DevMoniDlg).GetMethod("DevGrid_CellEndEdit", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(dlg, new object[] { null, new DataGridViewCellEventArgs(4, row) });
        }

        private static string Cell(MainForm form, int col, int row)
        {
            return (string)form.DevMont.DevGrid[col, row].Value;
        }

        private static void SetList(params string[] names)
        {
            // All 256 entries are cleared, so names from an earlier test do not remain.
            for (int i = 0; i < 256; i++)
                MainData.DevMoniDisp[i] = new char[8];
            for (int i = 0; i < names.Length; i++)
            {
                names[i].CopyTo(0, MainData.DevMoniDisp[i], 0, names[i].Length);
                // Characters 6 and 7, after the six-character name, are set to '0' for each listed
                // device.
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
        public void MonitorShowsThePlcValues()
        {
            MainForm form = Listed();
            // The set values of T3, C5 and C70 come from the program.
            TestUtil.PutCode(form.GetActiveTask(), "TMR T3 K100", "CNT C5 D10", "DCNT C70 K100000");
            using (new PlcStandIn("M5=1", "D100=1234", "D200=0x5678", "D201=0x1234", "D10=7"))
            using (ModalAnswer modal = new ModalAnswer(DialogResult.No))
            {
                form.BnMonitorDev.PerformClick();
                // D200 is 32 bits: D200 = 0x5678 low and D201 = 0x1234 high make 0x12345678, shown
                // as 305419896. C5's set value names D10 and shows its value 7.
                Until(() => Cell(form, 4, 2) == "305419896" && Cell(form, 3, 5) == "D10 (K7)");
                Assert.Equal("On", Cell(form, 2, 0));
                Assert.Equal("1234", Cell(form, 4, 1));
                Assert.Equal(MainData.MsgList[4].ToString(), form.DevMont.DevGrid[5, 1].FormattedValue);
                Assert.Equal("Off", Cell(form, 2, 3));
                // T3's set value is K100 from TMR, and C70's is 100000 from the 32-bit DCNT.
                Assert.Equal("100", Cell(form, 3, 4));
                Assert.Equal("100000", Cell(form, 3, 6));
                form.BnMonitorDev.PerformClick();
                // Stopping the monitor closes the serial port.
                Assert.False(form.TransData.SeriPort.IsOpen);
                Assert.Empty(modal.Seen);
            }
            form.Dispose();
        }

        [Fact]
        public void ValuesAndBitsSetShowInTheMonitor()
        {
            MainForm form = Listed();
            DevMoniDlg dlg = form.DevMont;
            using (new PlcStandIn("M5=1"))
            using (ModalAnswer modal = new ModalAnswer(DialogResult.No))
            {
                form.BnMonitorDev.PerformClick();
                Until(() => Cell(form, 2, 0) == "On");

                // Current values edited in the list; D200 as 32 bits, the low word in D200.
                Edit(dlg, 1, "-2");
                Edit(dlg, 2, "305419896");
                // The 16-bit D100 typed as -2 reads back as 65534, that is 65536 - 2, while D200
                // keeps the 32-bit value whole.
                Until(() => Cell(form, 4, 1) == "65534" && Cell(form, 4, 2) == "305419896");
                // M5 off; a rising pulse on M7 is Off then On, one after the other.
                Select(dlg, 0);
                Pop(dlg, "PopOFF_Click");
                Select(dlg, 3);
                Pop(dlg, "PopPulseUp_Click");
                // The pulse ends with M7 On, so the wait sees both M5 off and M7 on.
                Until(() => Cell(form, 2, 0) == "Off" && Cell(form, 2, 3) == "On");
                form.BnMonitorDev.PerformClick();
                Assert.Empty(modal.Seen);
            }
            form.Dispose();
        }

        [Fact]
        public void SetOnWithTheBlankRowSelectedSetsTheDevices()
        {
            MainForm form = Listed();
            DevMoniDlg dlg = form.DevMont;
            using (new PlcStandIn())
            using (ModalAnswer modal = new ModalAnswer(DialogResult.No))
            {
                form.BnMonitorDev.PerformClick();
                Until(() => Cell(form, 2, 3) == "Off");
                // Row 7 is the blank row below C70; having it selected too must not stop M7 from
                // being set.
                Select(dlg, 3, 7);
                Pop(dlg, "PopON_Click");
                Until(() => Cell(form, 2, 3) == "On");
                form.BnMonitorDev.PerformClick();
                Assert.Empty(modal.Seen);
            }
            form.Dispose();
        }

        [Fact]
        public void TimerNotInTheProgramReadShowsItsMessage()
        {
            SetList();
            MainForm form = new MainForm();
            form.Show();
            using (new PlcStandIn())
            {
                // The program (22 bytes, NOP words after it) written to the PLC and read back.
                TestUtil.PutCode(form.GetActiveTask(), "LD X2", "TMR T5 K50", "LD X3", "CNT C3 K10", "END");
                // RunJob with 1 writes the program to the PLC and with 0 reads it back, each
                // answered OK.
                TestUtil.RunJob(form, 1, DialogResult.OK);
                TestUtil.RunJob(form, 0, DialogResult.OK);
                Click(form, "MmDevMonitor");
                Add(form.DevMont, "T5", false);
                Add(form.DevMont, "T6", false);
                using (ModalAnswer modal = new ModalAnswer(DialogResult.No))
                {
                    form.BnMonitorDev.PerformClick();
                    // T6 is not in the program, so its set value column shows message 329, while
                    // T5 shows K50 from TMR.
                    Until(() => Cell(form, 3, 1) == MainData.MsgList[329].ToString());
                    Assert.Equal("50", Cell(form, 3, 0));
                    form.BnMonitorDev.PerformClick();
                    Assert.Empty(modal.Seen);
                }
            }
            form.Dispose();
            // The project and file path are reset, so the program read back does not carry into
            // later tests.
            MainForm.ClearProject();
            MainData.FilePath = "";
        }

        [Fact]
        public void CounterFrom64AddedAt16BitShowsItsValue()
        {
            MainForm form = Opened();
            Add(form.DevMont, "C64", false);
            // Column 6, the 32-bit flag, is set although C64 was added with bits32 false, and
            // 123456, above the 16-bit range, is shown whole.
            Assert.True((bool)form.DevMont.DevGrid[6, 0].Value);
            using (new PlcStandIn("C64=123456"))
            using (ModalAnswer modal = new ModalAnswer(DialogResult.No))
            {
                form.BnMonitorDev.PerformClick();
                Until(() => Cell(form, 4, 0) == "123456");
                form.BnMonitorDev.PerformClick();
                Assert.Empty(modal.Seen);
            }
            form.Dispose();
        }

        [Fact]
        public void ListCellsAreEditedInPlace()
        {
            MainForm form = Opened();
            DataGridView grid = form.DevMont.DevGrid;
            Add(form.DevMont, "D100", false);
            using (new PlcStandIn("D100=1234"))
            using (ModalAnswer modal = new ModalAnswer(DialogResult.No))
            {
                form.BnMonitorDev.PerformClick();
                Until(() => Cell(form, 4, 0) == "1234");
                // A value typed into the cell's own editor, as the user does, reaches the PLC.
                grid.CurrentCell = grid[4, 0];
                // BeginEdit with true selects the cell's text, and EndEdit commits the editor's
                // text as typing would.
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = "4321";
                Assert.True(grid.EndEdit());
                // The written value is checked through ValStateReturn rather than in the grid.
                Until(() => form.TransData.ValStateReturn("D100").usintnum[0] == 4321);
                // Hexadecimal chosen in the format cell's list.
                grid.CurrentCell = grid[5, 0];
                Assert.True(grid.BeginEdit(true));
                ((ComboBox)grid.EditingControl).SelectedIndex = 1;
                Until(() => Cell(form, 4, 0) == "H10E1");
                Assert.Equal(1, grid[5, 0].Value);
                form.BnMonitorDev.PerformClick();
                Assert.Empty(modal.Seen);
            }
            form.Dispose();
        }

        [Fact]
        public void LadderMonitorReadsTheLadderDevices()
        {
            MainForm form = new MainForm();
            form.Show();
            TestUtil.PutCode(form.GetActiveTask(), "LD M5", "OUT Y0", "END");
            MainData.FilePath = "";
            form.OpenProject();
            using (new PlcStandIn("M5=1"))
            using (ModalAnswer modal = new ModalAnswer(DialogResult.No))
            {
                form.BnMonitorLad.PerformClick();
                // M5 was set to 1 for the PLC and Y0 was not, so the two ladder devices read back
                // On and Off.
                Until(() => form.TransData.BitStateReturn("M5"));
                Assert.False(form.TransData.BitStateReturn("Y0"));
                form.BnMonitorLad.PerformClick();
                // Stopping clears MonitorFlag and closes the serial port.
                Assert.False(MainData.MonitorFlag);
                Assert.False(form.TransData.SeriPort.IsOpen);
                Assert.Empty(modal.Seen);
            }
            form.Dispose();
        }

        [Fact]
        public void RejectedDeviceNameShowsTheMessage()
        {
            MainForm form = Opened();
            bool typed = false;
            using (ModalAnswer modal = new ModalAnswer((window, text) =>
            {
                DevMoniInput input = window as DevMoniInput;
                // Only the first input dialog is filled in; any other window, such as a repeated
                // input dialog, is cancelled.
                if (input == null || typed)
                    return DialogResult.Cancel;
                typed = true;
                // D99999 is refused, which shows message 18 and adds nothing to the list.
                input.DevInput.Text = "D99999";
                OK(input);
                return DialogResult.None;
            }))
            {
                KeyDown(form.DevMont, Keys.D);
                Assert.Contains(MessageText.GetNormalMessage(18), modal.Seen);
            }
            Assert.Equal(0u, MainData.DevMonipt);
            form.Dispose();
        }

        // A message box of the Set Value dialog, finalized at exit, lays the dialog out again:
        // File > Exit disposes the dialog, which the main window keeps.
        [Fact]
        public void ValueRefusedThenExitLeavesNoSetValueDialog()
        {
            MainForm form = new MainForm();
            form.Show();
            using (ModalAnswer modal = new ModalAnswer(DialogResult.OK))
            {
                form.ValSet.DevNameCombox.Text = "D";
                // 70000 is above the 16-bit range of D, so message 18 is shown and answered OK.
                form.ValSet.CurValText.Text = "70000";
                form.ValSet.BOK_Click(null, EventArgs.Empty);
                Assert.Equal(new[] { MessageText.GetNormalMessage(18) }, modal.Seen);
            }
            Click(form, "MmExit");
            // Exiting must dispose ValSet, which the main window holds.
            Assert.True(form.ValSet.IsDisposed);
        }

        [Fact]
        public void DeleteAndPasteKeepTheCountOfTheListShown()
        {
            MainForm form = Opened("D0", "D1", "M5", "T3");
            DevMoniDlg dlg = form.DevMont;
            // While the monitor is open, MmTrans is disabled.
            Assert.False(form.MmTrans.Enabled);
            Assert.Equal(new[] { "D0", "D1", "M5", "T3" }, Check(dlg));

            // The blank row selected with T3 is not counted.
            Select(dlg, 3, 4);
            // Rows 3 and 4 are selected, but only T3 is removed; the blank row is not counted.
            KeyDown(dlg, Keys.Delete);
            Assert.Equal(new[] { "D0", "D1", "M5" }, Check(dlg));

            Select(dlg, 0);
            KeyDown(dlg, Keys.Control | Keys.C);
            // Insert mode with EdDlgFlag 7 makes the menu paste insert the copied D0 before row 1.
            MainData.InsertMode = true;
            MainData.EdDlgFlag = 7;
            Select(dlg, 1);
            Click(form, "MmPaste");
            Assert.Equal(new[] { "D0", "D0", "D1", "M5" }, Check(dlg));

            MainData.InsertMode = false;
            // With insert mode off, paste on row 3 replaces M5, and paste on the blank row 4
            // appends another entry.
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
