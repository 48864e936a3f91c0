using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WindowsApplication1;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class TableTests : IDisposable
    {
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
            foreach (Form table in new Form[] { form.RegView, form.BitView })
                if (table != null)
                {
                    Set(table, "ChangeFg", false);
                    table.Close();
                }
            form.Dispose();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RegisterTableSaveThenOpenGivesTheSameValues()
        {
            ViewDevForm view = OpenTable<ViewDevForm>("MmRegView_Click");
            Get<short[]>(view, "D_Reg")[1535] = -2;
            Get<ushort[]>(view, "C_Reg")[63] = 65535;
            Get<int[]>(view, "HC_Reg")[13] = unchecked((int)0xFEDCBA98);
            Get<ushort[]>(view, "T_Reg")[255] = 300;
            view.ChangeFg = true;
            string path = Path.Combine(dir, "r");

            // No name yet: Save asks for one, then saves once.
            using (new Answers(path, "OK"))
                Click("MmSave_Click");
            Assert.False(view.ChangeFg);
            Invoke(view, "DevRegInit");
            using (new Answers(path + ".dvl"))
                Click("MmOpen_Click");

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

            using (new Answers(path, "OK"))
                Click("MmSaveAs_Click");
            Invoke(view, "DevStateInit");
            using (new Answers(path))
                Click("MmOpen_Click");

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
                Get<SaveFileDialog>(table, "SaveDlg").FileName = path;
                Get<OpenFileDialog>(table, "OpenDlg").FileName = path;
                Invoke(table, "SaveData");
                byte[] file = File.ReadAllBytes(path);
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

            using (Answers box = new Answers("OK"))
            {
                Assert.False(Edit(grid, 3, 0, "32768"));
                Assert.Equal(1, box.Shown);
            }
            grid.CancelEdit();
            Assert.Equal(0, Get<short[]>(view, "D_Reg")[3]);

            // A 32-bit C cell takes values up to 4294967295.
            Get<TabControl>(view, "PgContrl").SelectedIndex = 1;
            Get<RadioButton>(view, "DigLenGp2").Checked = true;
            Assert.True(Edit(grid, 2, 1, "4294967295"));
            Assert.Equal(new ushort[] { 65535, 65535 }, Get<ushort[]>(view, "C_Reg").Skip(12).Take(2));
        }

        [Fact]
        public void CancelOnCloseKeepsTheChangedTable()
        {
            ViewDevForm view = OpenTable<ViewDevForm>("MmRegView_Click");
            view.ChangeFg = true;

            using (new Answers("Cancel"))
                view.Close();

            Assert.Same(view, form.RegView);
            Assert.True(view.Visible);
        }

        private static bool Edit(DataGridView grid, int column, int row, string text)
        {
            grid.CurrentCell = grid[column, row];
            grid.BeginEdit(false);
            grid.EditingControl.Text = text;
            return grid.EndEdit();
        }

        private T OpenTable<T>(string handler) where T : Form
        {
            Click(handler);
            Application.DoEvents();
            return Application.OpenForms.OfType<T>().Single();
        }

        private void Click(string handler)
        {
            typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { null, EventArgs.Empty });
        }

        private static T Get<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(obj);
        }

        private static void Set(object obj, string name, object value)
        {
            obj.GetType().GetField(name).SetValue(obj, value);
        }

        private static void Invoke(object obj, string name)
        {
            obj.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(obj, null);
        }
    }

    /// <summary>
    /// Answers the modal windows the code opens, in order: a rooted path is typed into a file
    /// dialog and confirmed, any other answer is the text or name of the control to press. A
    /// window left without an answer is closed, so no test hangs.
    /// </summary>
    public sealed class Answers : IDisposable
    {
        private readonly Timer timer = new Timer();
        private readonly Queue<string> answers;
        private Form last;
        public int Shown;
        public int Unanswered;

        public Answers(params string[] answers)
        {
            this.answers = new Queue<string>(answers);
            timer.Interval = 50;
            timer.Tick += Tick;
            timer.Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            Form box = Application.OpenForms.OfType<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (box == last)
                return;
            last = box;
            if (box == null)
                return;
            if (answers.Count == 0)
            {
                Unanswered++;
                box.Close();
                return;
            }
            // Pressed after the tick, so that a window the press opens gets its answer too.
            box.BeginInvoke((Action)(() => Press(box)));
        }

        private void Press(Form box)
        {
            string[] steps = answers.Peek().Split(',');
            Control[] controls = new Control[steps.Length];
            for (int i = 0; i < steps.Length; i++)
            {
                string name = steps[i];
                if (Path.IsPathRooted(name))
                    name = All(box).OfType<Button>().Any(b => b.Text == "Save") ? "Save" : "Open";
                controls[i] = All(box).FirstOrDefault(c => c.Text == name || c.Name == name);
                // Not ready yet: the next tick tries again.
                if (controls[i] == null || !controls[i].CanSelect)
                {
                    last = null;
                    return;
                }
            }
            answers.Dequeue();
            Shown++;
            for (int i = 0; i < steps.Length; i++)
            {
                if (Path.IsPathRooted(steps[i]))
                    All(box).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList).Text = steps[i];
                if (controls[i] is RadioButton)
                    ((RadioButton)controls[i]).Checked = true;
                else
                    ((Button)controls[i]).PerformClick();
            }
        }

        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control k in All(c))
                    yield return k;
            }
        }

        public void Dispose()
        {
            timer.Dispose();
            Assert.Equal(0, Unanswered);
            Assert.Empty(answers);
        }
    }
}
