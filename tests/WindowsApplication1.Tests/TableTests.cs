using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WindowsApplication1;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class TableTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder, so tests never see each other's files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "tbl" + Guid.NewGuid().ToString("N"));
        private readonly MainForm form;

        public TableTests()
        {
            Directory.CreateDirectory(dir);
            form = new MainForm();
            form.Show();
        }

        public void Dispose()
        {
            // RegView and BitView stay null for a table the test never opened.
            if (form.RegView != null)
                Close(form.RegView);
            if (form.BitView != null)
                Close(form.BitView);
            form.Dispose();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RegisterTableSaveThenOpenGivesTheSameValues()
        {
            ViewDevForm view = OpenTable<ViewDevForm>("MmRegView_Click");
            // The values cover a negative short, a full unsigned word and an int with its top bit
            // set, so a round trip that lost sign or width would fail.
            Get<short[]>(view, "D_Reg")[1535] = -2;
            Get<ushort[]>(view, "C_Reg")[63] = 65535;
            Get<int[]>(view, "HC_Reg")[13] = unchecked((int)0xFEDCBA98);
            Get<ushort[]>(view, "T_Reg")[255] = 300;
            view.ChangeFg = true;
            string path = Path.Combine(dir, "r");

            // No name yet: Save asks for one, then saves once.
            using (ModalAnswer modal = FileAnswer(path))
            {
                TestUtil.Click(form, "MmSave_Click");
                Assert.Equal(new[] { "Save file is compiled" }, modal.Seen);
            }
            // A successful save must clear the change flag.
            Assert.False(view.ChangeFg);
            // DevRegInit resets the registers, so the values checked below can only have come from
            // the file.
            Invoke(view, "DevRegInit");
            // Save added the ".dvl" extension to the name typed, so Open is given that name.
            using (FileAnswer(path + ".dvl"))
                TestUtil.Click(form, "MmOpen_Click");

            Assert.Equal(-2, Get<short[]>(view, "D_Reg")[1535]);
            Assert.Equal(65535, Get<ushort[]>(view, "C_Reg")[63]);
            Assert.Equal(unchecked((int)0xFEDCBA98), Get<int[]>(view, "HC_Reg")[13]);
            Assert.Equal(300, Get<ushort[]>(view, "T_Reg")[255]);
        }

        [Fact]
        public void BitTableSaveAsThenOpenGivesTheSameStates()
        {
            ViewBitDevForm view = OpenTable<ViewBitDevForm>("MmBitView_Click");
            string[] names = { "StateY", "StateM", "StateA", "StateT", "StateC" };
            for (int k = 0; k < names.Length; k++)
                Get<byte[]>(view, names[k])[k] = (byte)(0x81 + k);
            string path = Path.Combine(dir, "b.dvb");

            using (ModalAnswer modal = FileAnswer(path))
            {
                TestUtil.Click(form, "MmSaveAs_Click");
                // Save As here must show exactly one box.
                Assert.Single(modal.Seen);
            }
            // DevStateInit clears the states before the file is reopened.
            Invoke(view, "DevStateInit");
            using (FileAnswer(path))
                TestUtil.Click(form, "MmOpen_Click");

            for (int k = 0; k < names.Length; k++)
                Assert.Equal(0x81 + k, Get<byte[]>(view, names[k])[k]);
        }

        [Fact]
        public void FileOfAnotherMachineTypeIsRefused()
        {
            ViewDevForm reg = OpenTable<ViewDevForm>("MmRegView_Click");
            ViewBitDevForm bit = OpenTable<ViewBitDevForm>("MmBitView_Click");
            foreach (Form table in new Form[] { reg, bit })
            {
                string path = Path.Combine(dir, table.Name);
                // Setting the dialogs' FileName and calling SaveData and ReadFile directly skips
                // the file dialogs.
                Get<SaveFileDialog>(table, "SaveDlg").FileName = path;
                Get<OpenFileDialog>(table, "OpenDlg").FileName = path;
                Invoke(table, "SaveData");
                byte[] file = File.ReadAllBytes(path);
                // The file is changed at byte 4 and at its last byte. If it were still loaded, the
                // 0xFF would land in the last cell checked below, T_Reg[255] or StateC[9], so
                // their staying 0 shows the read was refused.
                file[4] = 1;
                file[file.Length - 1] = 0xFF;
                File.WriteAllBytes(path, file);

                Invoke(table, "ReadFile");
            }

            Assert.Equal(0, Get<ushort[]>(reg, "T_Reg")[255]);
            Assert.Equal(0, Get<byte[]>(bit, "StateC")[9]);
        }

        [Fact]
        public void OutOfRangeCellValueIsRejected()
        {
            ViewDevForm view = OpenTable<ViewDevForm>("MmRegView_Click");
            DataGridView grid = Get<DataGridView>(view, "RegGrid");

            // Each rejection shows a box; OK closes it so the next edit can run.
            using (ModalAnswer modal = new ModalAnswer(DialogResult.OK))
            {
                // 32768 is one past the short maximum, "1.5" is not whole, and "-+5" and "+-5"
                // carry two signs. All four are refused with message 18 and leave D_Reg[3] at 0.
                Assert.False(Edit(grid, 3, 0, "32768"));
                grid.CancelEdit();
                Assert.False(Edit(grid, 3, 0, "1.5"));
                grid.CancelEdit();
                Assert.False(Edit(grid, 3, 0, "-+5"));
                grid.CancelEdit();
                Assert.False(Edit(grid, 3, 0, "+-5"));
                Assert.Equal(Enumerable.Repeat(MessageText.GetNormalMessage(18), 4), modal.Seen);
            }
            grid.CancelEdit();
            Assert.Equal(0, Get<short[]>(view, "D_Reg")[3]);
            // A single leading plus is accepted, so cell (4,0) writes 5 into D_Reg[4].
            Assert.True(Edit(grid, 4, 0, "+5"));
            Assert.Equal(5, Get<short[]>(view, "D_Reg")[4]);

            // A 32-bit C cell takes values up to 4294967295.
            Get<TabControl>(view, "PgContrl").SelectedIndex = 1;
            Get<RadioButton>(view, "DigLenGp2").Checked = true;
            // 4294967295 is 0xFFFFFFFF; with 32-bit length, cell (2,1) spans C_Reg[12] and
            // C_Reg[13], so both words become 65535.
            Assert.True(Edit(grid, 2, 1, "4294967295"));
            Assert.Equal(new ushort[] { 65535, 65535 }, Get<ushort[]>(view, "C_Reg").Skip(12).Take(2));

            // The 32-bit counters keep their length locked whatever the format; one hex digit is a value.
            Get<TabControl>(view, "PgContrl").SelectedIndex = 2;
            Get<RadioButton>(view, "DigTypeGp2").Checked = true;
            Assert.False(Get<GroupBox>(view, "DigLenGp").Enabled);
            bool taken;
            // Any box shown during this edit gets OK; the result is asserted only after the edit
            // is cancelled.
            using (new ModalAnswer(DialogResult.OK))
                taken = Edit(grid, 4, 0, "B");
            grid.CancelEdit();
            Assert.True(taken);
            // In hex format "B" is 11, stored in HC_Reg[0].
            Assert.Equal(11, Get<int[]>(view, "HC_Reg")[0]);
        }

        [Fact]
        public void CancelOnCloseKeepsTheChangedTable()
        {
            ViewDevForm view = OpenTable<ViewDevForm>("MmRegView_Click");
            view.ChangeFg = true;

            // Cancel on the save prompt must stop the close: the window stays shown and still
            // registered as form.RegView.
            using (new ModalAnswer(DialogResult.Cancel))
                view.Close();

            Assert.Same(view, form.RegView);
            Assert.True(view.Visible);
        }

        [Fact]
        public void SetOnFromTheMenuAsksToSaveOnClose()
        {
            ViewBitDevForm view = OpenTable<ViewBitDevForm>("MmBitView_Click");
            DataGridView grid = Get<DataGridView>(view, "BitGrid");
            // Cell (1,0) is StateY[0]; PopSetOn puts 2 there and marks the table changed, so
            // closing asks once.
            grid.CurrentCell = grid[1, 0];
            Get<ToolStripMenuItem>(view, "PopSetOn").PerformClick();

            using (ModalAnswer modal = new ModalAnswer(DialogResult.Cancel))
            {
                view.Close();
                Assert.Single(modal.Seen);
            }
            Assert.True(view.Visible);
            Assert.Equal(2, Get<byte[]>(view, "StateY")[0]);
        }

        [Fact]
        public void SaveToALockedFileShowsTheFailure()
        {
            ViewDevForm reg = OpenTable<ViewDevForm>("MmRegView_Click");
            ViewBitDevForm bit = OpenTable<ViewBitDevForm>("MmBitView_Click");
            string path = Path.Combine(dir, "locked");
            // The file stays open with FileShare.None through both saves, so neither table can
            // write it.
            using (File.Open(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                foreach (Form table in new Form[] { reg, bit })
                {
                    // Activate makes the menu's Save act on this table.
                    table.Activate();
                    Get<SaveFileDialog>(table, "SaveDlg").FileName = path;
                    using (ModalAnswer modal = new ModalAnswer(DialogResult.OK))
                    {
                        TestUtil.Click(form, "MmSave_Click");
                        // The failure box names the path, then message 35.
                        Assert.Equal(new[] { path + ": " + MessageText.GetNormalMessage(35) }, modal.Seen);
                    }
                }
        }

        [Theory]
        [InlineData(3, "T_Reg", "T255=4660", 255, 4660)]
        [InlineData(2, "HC_Reg", "C77=4275878552", 13, 0xFEDCBA98L)]
        public void RegisterTableReadsAndWritesThePlc(int tab, string regs, string device, int index, long value)
        {
            using (new PlcStandIn(device))
            {
                ViewDevForm view = OpenTable<ViewDevForm>("MmRegView_Click");
                Get<TabControl>(view, "PgContrl").SelectedIndex = tab;
                Assert.Equal(new[] { MainData.MsgList[87].ToString() }, Transfer(view, false));
                // Masking with 0xFFFFFFFF makes a negative HC int comparable to the unsigned
                // value: (int)0xFEDCBA98 is negative and masks back to 4275878552.
                Assert.Equal(value, Convert.ToInt64(Get<Array>(view, regs).GetValue(index)) & 0xFFFFFFFF);

                byte[] written = WriteRandom(view, regs, tab);
                Close(view);
                view = OpenTable<ViewDevForm>("MmRegView_Click");
                Get<TabControl>(view, "PgContrl").SelectedIndex = tab;
                Transfer(view, false);

                Assert.Equal(written, Bytes(Get<Array>(view, regs)));
            }
        }

        [Fact]
        public void BitTableReadsAndWritesThePlc()
        {
            using (new PlcStandIn("Y257=1"))
            {
                ViewBitDevForm view = OpenTable<ViewBitDevForm>("MmBitView_Click");
                Assert.Equal(new[] { MainData.MsgList[87].ToString() }, Transfer(view, false));
                Assert.Equal(2, Get<byte[]>(view, "StateY")[32]);

                byte[] written = WriteRandom(view, "StateY", 0);
                Close(view);
                view = OpenTable<ViewBitDevForm>("MmBitView_Click");
                Transfer(view, false);

                Assert.Equal(written, Get<byte[]>(view, "StateY"));
            }
        }

        /// <summary>
        /// Fills a table's array with random bytes, apart from Y bytes 10-31 (Y80-Y255), which no
        /// transfer carries, and writes it to the PLC; returns its bytes.
        /// </summary>
        private byte[] WriteRandom(Form table, string name, int seed)
        {
            Array values = Get<Array>(table, name);
            byte[] bytes = Bytes(values);
            byte[] random = new byte[bytes.Length];
            // A fixed seed gives the same bytes on every run.
            new Random(seed).NextBytes(random);
            for (int i = 0; i < bytes.Length; i++)
                if (name != "StateY" || i < 10 || i >= 32)
                    bytes[i] = random[i];
            // BlockCopy moves the raw bytes into the array whatever its element type.
            Buffer.BlockCopy(bytes, 0, values, 0, bytes.Length);
            Assert.Equal(new[] { MainData.MsgList[87].ToString() }, Transfer(table, true));
            return bytes;
        }

        private static byte[] Bytes(Array values)
        {
            // ByteLength counts bytes, not elements; for example, 256 ushorts give 512.
            byte[] bytes = new byte[Buffer.ByteLength(values)];
            Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// The table's Transfer button, Read or Write chosen, and the exchange run to its end;
        /// returns the texts of the boxes shown.
        /// </summary>
        private List<string> Transfer(Form table, bool write)
        {
            // Boxes other than DevNumCommDlg get OK. In DevNumCommDlg the callback picks Write
            // when asked, presses OK itself and returns None.
            ModalAnswer modal = new ModalAnswer((window, text) =>
            {
                if (!(window is DevNumCommDlg))
                    return DialogResult.OK;
                if (write)
                    ((RadioButton)window.Controls.Find("WritePlcReg_Rdo", true)[0]).Checked = true;
                ((Button)window.Controls.Find("Ok_Btn", true)[0]).PerformClick();
                return DialogResult.None;
            }, 30);
            using (modal)
            {
                Get<Button>(table, "CommBtn").PerformClick();
                DateTime end = DateTime.Now.AddSeconds(30);
                // The exchange runs through the UI message loop, so events are pumped until
                // CommunicationType drops back to 0 or 30 seconds pass.
                while (form.TransData.CommunicationType != 0 && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(5);
                }
            }
            // Every exchange, read or write, must leave the serial port closed.
            Assert.False(form.TransData.SeriPort.IsOpen);
            return modal.Seen;
        }

        /// <summary>
        /// Types the name into a file dialog and confirms it; message boxes get OK.
        /// </summary>
        private static ModalAnswer FileAnswer(string path)
        {
            return new ModalAnswer((window, text) =>
            {
                // The file-name box is taken to be a plain ComboBox (no subclass) with DropDown
                // style. A window without one is treated as a message box and gets OK.
                ComboBox name = All(window).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                if (name == null)
                    return DialogResult.OK;
                name.Text = path;
                // The dialog is confirmed by its button caption, either Save or Open; First throws
                // if neither is found.
                All(window).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
                return DialogResult.None;
            });
        }

        /// <summary>
        /// Yields each control before its children, depth first, so nested dialog controls are
        /// found.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control k in All(c))
                    yield return k;
            }
        }

        private static bool Edit(DataGridView grid, int column, int row, string text)
        {
            grid.CurrentCell = grid[column, row];
            grid.BeginEdit(false);
            grid.EditingControl.Text = text;
            // EndEdit returns false when the table's validation rejects the text.
            return grid.EndEdit();
        }

        private T OpenTable<T>(string handler) where T : Form
        {
            TestUtil.Click(form, handler);
            Application.DoEvents();
            // Single throws unless exactly one form of that type is open.
            T table = Application.OpenForms.OfType<T>().Single();
            // Mono's file dialogs start in the folder of the last one run, which may be gone.
            Get<SaveFileDialog>(table, "SaveDlg").InitialDirectory = dir;
            Get<OpenFileDialog>(table, "OpenDlg").InitialDirectory = dir;
            return table;
        }

        private static void Close(Form table)
        {
            // ChangeFg is cleared first so that Close shows no save prompt.
            table.GetType().GetField("ChangeFg").SetValue(table, false);
            table.Close();
        }

        private static T Get<T>(object obj, string name)
        {
            // Only non-public instance fields are looked up; GetField returns null for any other
            // name, and the call then throws.
            return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        private static void Invoke(object obj, string name)
        {
            // Takes public or non-public instance methods and calls them with no arguments.
            obj.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(obj, null);
        }
    }
}
