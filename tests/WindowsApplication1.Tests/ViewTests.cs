using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WindowsApplication1;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class ViewTests : IDisposable
    {
        private readonly MainForm form = new MainForm();

        public ViewTests()
        {
            form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Dispose();
            MainForm.ClearProject();
        }

        // Writes a cell: kind and corner (byte 1), relay name (byte 2) and number (bytes 3-4).
        private static void Cell(byte[] mem, int row, int col, int kind, int relay, int num)
        {
            int p = row * 105 + col * 7;
            mem[p + 1] = (byte)kind;
            mem[p + 2] = (byte)relay;
            mem[p + 3] = (byte)num;
            mem[p + 4] = (byte)(num >> 8);
        }

        // A series rung X0, X1 (NC), OUT Y0, with a gap in the cells given.
        private LadderForm SeriesRung(params int[] gaps)
        {
            LadderForm ldb = form.GetActiveLDB();
            Cell(ldb.LdbMem, 0, 0, 0x12, 9, 0);
            Cell(ldb.LdbMem, 0, 1, 0x22, 9, 1);
            for (int c = 2; c < 14; c++)
                Cell(ldb.LdbMem, 0, c, gaps.Contains(c) ? 0 : 0x52, 0, 0);
            Cell(ldb.LdbMem, 0, 14, 0x32, 10, 0);
            ldb.plcTask.EncodeData.LineEnd = 1;
            ldb.MaxRangeSet();
            return ldb;
        }

        // Runs a menu handler; returns how many message boxes it showed (each is closed).
        private int Click(string handler)
        {
            int boxes = 0;
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box != null)
                    {
                        boxes++;
                        box.Close();
                    }
                };
                timer.Start();
                typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, EventArgs.Empty });
            }
            Application.DoEvents();
            return boxes;
        }

        // Puts the code of the lines into the active task and shows it as TransferDlg does
        // after a read.
        private LadderForm CodeShown(params string[] lines)
        {
            CPlcTask task = form.GetActiveTask();
            uint pt = 0;
            foreach (string line in lines)
            {
                MainData.inputline = line;
                Assert.True(CodeTransfer.InputCodeTest(task));
                Array.Copy(MainData.CodeData, 0, task.EncodeData.PLCCode, pt, MainData.CodeLen);
                pt += (uint)MainData.CodeLen;
            }
            ConvertLadder convert = new ConvertLadder(form);
            convert.PlcTask = task;
            convert.code_to_ladder();
            form.GetActiveLDB().MaxRangeSet();
            return form.GetActiveLDB();
        }

        private static string[] Lines(InstructForm il)
        {
            il.Refresh();
            return Enumerable.Range(0, il.LineCount).Select(i => il.LineText(i)).ToArray();
        }

        [Fact]
        public void ConvertShowsTheCodeAsInstructionList()
        {
            CPlcTask task = SeriesRung().plcTask;

            Assert.Equal(0, Click("MmConvert_Click"));

            Assert.Equal(1, MainData.EdDlgFlag);
            Assert.True(task.InstructWnd.Visible);
            Assert.False(task.LadderWnd.Visible);
            Assert.Equal(new[] { "     0  LD X0", "     2  ANI X1", "     4  OUT Y0" }, Lines(task.InstructWnd));

            Click("MmLadder_Click");
            Assert.Equal(2, MainData.EdDlgFlag);
            Assert.True(task.LadderWnd.Visible);
        }

        [Fact]
        public void FailedConvertKeepsTheCodeAndPointsAtTheCell()
        {
            LadderForm ldb = SeriesRung(5);
            byte[] code = (byte[])ldb.plcTask.EncodeData.PLCCode.Clone();

            Assert.Equal(1, Click("MmConvert_Click"));

            Assert.Equal(code, ldb.plcTask.EncodeData.PLCCode);
            Assert.Equal(2, MainData.EdDlgFlag);
            Assert.Equal(0, ldb.mem_x);
            Assert.Equal(5 * 7, ldb.mem_y);
        }

        [Fact]
        public void CodeOfATaskIsShownAsLadderAndList()
        {
            string[] lines = { "LD X0", "OUT Y0", "LDP M1", "MPS", "AND X6", "MOV K10 D100", "MPP", "OUT Y1" };
            LadderForm ldb = CodeShown(lines);
            CPlcTask task = ldb.plcTask;

            // The MPP branch hangs below X6; END gets a rung of its own.
            Assert.Equal(4, ldb.LadLineEnd);
            Assert.True(ldb.VerticalScrollBar.Maximum >= 3 * ldb.wvertlen);
            int[,] cells = { { 0, 0 }, { 0, 14 }, { 1, 0 }, { 1, 1 }, { 1, 12 }, { 1, 14 }, { 2, 14 }, { 3, 14 } };
            Assert.Equal(new[] { "X0", "Y0", "M1", "X6", "MOV", "D100", "Y1", "END" },
                Enumerable.Range(0, 8).Select(i => ldb.LadToStr(ldb.LdbMem, cells[i, 0], cells[i, 1], 0, -1)));
            Assert.Equal(0x10, ldb.LdbMem[1 * 105 + 7 + 2] & 0x10);
            Assert.Equal(new ushort[] { 0, 1, 3 }, ldb.LadAddrList.Keys);

            Assert.Equal(0, Click("MmInstruct_Click"));
            Assert.Equal(lines.Concat(new[] { "END" }), Lines(task.InstructWnd).Select(l => l.Substring(8)));
        }
    
        [Fact]
        public void LadderMonitorPollsTheBitDevicesOnScreen()
        {
            LadderForm ldb = CodeShown("LD X0", "ANI T1", "MOV K10 D100", "LD M2", "OUT Y0");
            form.TransData = form.TransData ?? new TransferDlg(form);
            form.TransData.MonitorDeviceList.Clear();

            ldb.MonitorDeviceAdd();

            Assert.Equal(new[] { "X0", "T1", "M2", "Y0" }, form.TransData.MonitorDeviceList.Cast<string>());
        }

        [Fact]
        public void UndoBringsBackWhatTheWindowKept()
        {
            LadderForm ldb = CodeShown("LD X0", "OUT Y0");
            ldb.UndoAdd();
            ldb.LdbMem[1] = 0x22;
            ldb.plcTask.InstructWnd.UndoAdd();
            byte[] code = (byte[])ldb.plcTask.EncodeData.PLCCode.Clone();
            ldb.plcTask.EncodeData.PLCCode[4] = 5;

            Click("MmUndo_Click");
            Assert.Equal(0x12, ldb.LdbMem[1]);
            Assert.Equal(5, ldb.plcTask.EncodeData.PLCCode[4]);

            Click("MmInstruct_Click");
            Click("MmUndo_Click");
            Assert.Equal(code, ldb.plcTask.EncodeData.PLCCode);
        }
    }
}
