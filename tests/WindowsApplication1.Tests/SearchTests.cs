/*
 * Tests the Find/Replace dialog on both the ladder view and the instruction list. Each test gets a
 * new shown form whose active task holds a two-rung program drawn by ShowProject. Search opens the
 * dialog through MmFind_Click and uses a 20 ms UI timer to run the test's steps on the dialog
 * once. The same timer answers replace prompts from a list and presses the first button of message
 * boxes, recording their text. Results are read from the ladder cursor, from cell text through
 * LadToStr, or by decoding the code back into instruction lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WindowsApplication1;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class SearchTests : IDisposable
    {
        // Two rungs and END: X0 X1 -> MOV D10 D1; X1 X10 -> ADD D10 D10 D20.
        private static readonly string[] Program = { "LD X0", "AND X1", "MOV D10 D1", "LD X1", "AND X10", "ADD D10 D10 D20", "END" };

        /// <summary>
        /// Built by the field initializer, so each test has its own form; Dispose disposes it.
        /// </summary>
        private readonly MainForm form = new MainForm();
        private readonly CPlcTask task;
        /// <summary>
        /// messages holds message-box texts in the order shown, and asked counts the replace
        /// prompts answered.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        private int asked;

        public SearchTests()
        {
            task = form.GetActiveTask();
            TestUtil.PutCode(task, Program);
            form.Show();
            Call(form, "ShowProject");
        }

        public void Dispose()
        {
            form.Dispose();
            // The comment table is static, and one test moves a comment onto D12, so it is cleared
            // for later tests.
            MainData.DeviceCommentTable.SetDeviceComment("D", 12, "");
        }

        /// <summary>
        /// Runs a non-public instance method by name; methods with parameters get (null,
        /// EventArgs.Empty) as event handlers do, and a missing name throws on the null MethodInfo.
        /// </summary>
        private static void Call(object target, string method)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
            m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { null, EventArgs.Empty });
        }

        private static T Get<T>(Form dlg, string name) where T : Control
        {
            return (T)dlg.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Opens Edit > Find / Replace and runs drive on the dialog; a timer answers the boxes
        /// that come up: the replace box with the answers in order (then Cancel), a message box
        /// with its first button, whose text goes to messages.
        /// </summary>
        private void Search(Action<Form> drive, params int[] answers)
        {
            // The dialog stays open across many ticks, so this flag keeps drive to a single run.
            bool driven = false;
            // An exception thrown inside the posted action would otherwise be lost in the message
            // loop; it is kept and asserted null once the dialog has closed.
            Exception error = null;
            int n = 0;
            using (Timer timer = new Timer())
            {
                timer.Interval = 20;
                timer.Tick += delegate
                {
                    // Snapshotted with ToArray because pressing buttons can close forms and change
                    // OpenForms during the loop.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray())
                    {
                        if (open is SearchDlg && !driven)
                        {
                            driven = true;
                            // Posted rather than run in the tick, so drive runs from the dialog's
                            // own loop and the timer stays free to answer the boxes drive opens;
                            // closing afterwards ends the dialog so MmFind_Click returns.
                            open.BeginInvoke(new Action(() =>
                            {
                                try { drive(open); }
                                catch (Exception ex) { error = ex; }
                                open.Close();
                            }));
                        }
                        else if (open is TRepBox)
                        {
                            asked++;
                            // Once the listed answers run out, 2 is used, which presses Cancel.
                            int answer = n < answers.Length ? answers[n++] : 2;
                            // The answer indexes this array: 2 is Cancel, 5 Ignore, 6 Yes and 8
                            // All.
                            Get<Button>(open, new[] { "", "", "Cancel_Btn", "", "", "Ignore_Btn", "Yes_Btn", "", "All_Btn" }[answer]).PerformClick();
                        }
                        else if (open.GetType().Name == "MessageBoxForm")
                        {
                            // The message box type is matched by name and its text is read from
                            // the private msgbox_text field by reflection.
                            messages.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
                            open.Controls.OfType<Button>().First().PerformClick();
                        }
                    }
                };
                timer.Start();
                // Returns only after the dialog is closed, so the timer is disposed after every
                // box has been answered.
                Call(form, "MmFind_Click");
            }
            Assert.Null(error);
        }

        private static void Replace(Form dlg, string search, string replace)
        {
            // Page 1 is the Replace page.
            Get<TabControl>(dlg, "SearchPage").SelectedIndex = 1;
            Get<TextBox>(dlg, "SearchDev").Text = search;
            Get<TextBox>(dlg, "RepDev").Text = replace;
            Get<Button>(dlg, "Rep").PerformClick();
        }

        private string Cell(int row, int col)
        {
            return task.LadderWnd.LadToStr(task.LadderWnd.LdbMem, row, col, 0, -1);
        }

        private List<string> Lines()
        {
            List<string> lines = new List<string>();
            // OPCodeDecode returns the byte length of the instruction at pt and leaves its text in
            // MainData.prncode; the bound includes TailCmd, so END is read too, and the test
            // program gives 7 lines.
            for (uint pt = 0; pt <= task.EncodeData.TailCmd; )
            {
                pt += task.InstructWnd.OPCodeDecode(task.EncodeData.PLCCode, pt);
                lines.Add(MainData.prncode);
            }
            return lines;
        }

        [Fact]
        public void FindMovesTheLadderCursorToEachHitThenEnds()
        {
            // Row, byte column and messages so far after each Find.
            List<string> hits = new List<string>();
            Search(dlg =>
            {
                foreach (string text in new[] { "X1", "X1", "X1", "X5", "X1*", "X1*", "X1*" })
                {
                    Get<TextBox>(dlg, "SearchDevName").Text = text;
                    Get<Button>(dlg, "Find").PerformClick();
                    hits.Add(task.LadderWnd.mem_x + "," + task.LadderWnd.mem_y + "," + messages.Count);
                }
            });

            // X1 is found at row 0 column 7 and then at row 1 column 0. A third X1 finds nothing
            // more and reports finished, and X5 reports not found with the cursor left alone. The
            // new text X1* then restarts from the top and also matches X10 at row 1 column 7.
            Assert.Equal(new[] { "0,7,0", "1,0,0", "1,0,1", "1,0,2", "0,7,2", "1,0,2", "1,7,2" }, hits);
            Assert.Equal(new[] { "The search is finished.", "The device is not found." }, messages);
        }

        [Fact]
        public void FindWorksOnTheLadderOnceATableIsClosed()
        {
            TestUtil.Click(form, "MmRegView_Click");
            // DoEvents lets the table window open and then close before the search starts, so the
            // search must target the ladder again.
            Application.DoEvents();
            form.RegView.Close();
            Application.DoEvents();
            Search(dlg =>
            {
                Get<TextBox>(dlg, "SearchDevName").Text = "X10";
                Get<Button>(dlg, "Find").PerformClick();
            });

            Assert.Equal("1,7", task.LadderWnd.mem_x + "," + task.LadderWnd.mem_y);
        }

        [Fact]
        public void FindBackwardInTheInstructionListStopsAtEachOperandsLine()
        {
            Call(form, "MmInstruct_Click");
            List<uint> lines = new List<uint>();
            Search(dlg =>
            {
                Get<RadioButton>(dlg, "SearchUDradio2").Checked = true;
                Get<TextBox>(dlg, "SearchDevName").Text = "D10";
                for (int i = 0; i < 3; i++)
                {
                    Get<Button>(dlg, "Find").PerformClick();
                    lines.Add(task.InstructWnd.CurLine);
                }
            });

            Assert.Equal(new uint[] { 5, 2, 2 }, lines);
            Assert.Equal(new[] { "The search is finished." }, messages);
        }

        [Fact]
        public void ReplaceAllInTheLadderChangesThoseOperands()
        {
            // With both boxes checked, the comment follows the device: it moves to D12 and D10's
            // comment is removed.
            MainData.DeviceCommentTable.SetDeviceComment("D", 10, "speed");
            Search(dlg =>
            {
                Get<CheckBox>(dlg, "CmtChg_Chk").Checked = true;
                Get<CheckBox>(dlg, "RepDelCmt_Chk").Checked = true;
                Replace(dlg, "D10", "D12");
            }, 8);

            // The answer 8 (All) replaces every hit after the first prompt, so only one prompt
            // comes up.
            Assert.Equal(1, asked);
            Assert.Equal(new[] { "The replacement is finished." }, messages);
            // Row 0 columns 13 and 14 hold MOV's operands, and row 1 column 11 holds ADD with its
            // operands after it; only the D10 operands change.
            Assert.Equal(new[] { "D12", "D1", "ADD", "D12", "D12", "D20" },
                new[] { Cell(0, 13), Cell(0, 14), Cell(1, 11), Cell(1, 12), Cell(1, 13), Cell(1, 14) });
            Assert.Equal("speed", MainData.DeviceCommentTable.GetDeviceComment("D", 12));
            Assert.Equal("", MainData.DeviceCommentTable.GetDeviceComment("D", 10));

            // The changed ladder converts to the changed code.
            using (new ModalAnswer(DialogResult.OK))
                TestUtil.Click(form, "MmConvert_Click");
            Assert.Equal(new[] { "LD X0", "AND X1", "MOV D12 D1", "LD X1", "AND X10", "ADD D12 D12 D20", "END" }, Lines());
        }

        [Fact]
        public void ReplaceInTheLadderStartsWhereItsOwnPageSays()
        {
            // Backward on the Find page, forward from the top on the Replace page.
            Search(dlg =>
            {
                // The backward choice belongs to the Find page; the Replace page still runs
                // forward from the top, so all three D10 operands change.
                Get<RadioButton>(dlg, "SearchUDradio2").Checked = true;
                Replace(dlg, "D10", "D12");
            }, 8);

            Assert.Equal(new[] { "The replacement is finished." }, messages);
            Assert.Equal(new[] { "D12", "D12", "D12" }, new[] { Cell(0, 13), Cell(1, 12), Cell(1, 13) });
        }

        [Fact]
        public void ReplaceInTheLadderTakesOneDigitAndNegativeConstants()
        {
            TestUtil.PutCode(task, "LD X0", "MOV K10 D1", "LD X1", "MOV K20 D2", "END");
            // Redraws the ladder from the new code before searching.
            Call(form, "ShowProject");
            // The replacements are a shorter one-digit constant and then a negative one.
            Search(dlg => Replace(dlg, "K10", "K5"), 8);
            Search(dlg => Replace(dlg, "K20", "K-5"), 8);

            using (new ModalAnswer(DialogResult.OK))
                TestUtil.Click(form, "MmConvert_Click");
            Assert.Equal(new[] { "LD X0", "MOV K5 D1", "LD X1", "MOV K-5 D2", "END" }, Lines());
        }

        [Fact]
        public void ReplaceAllInTheInstructionListEditsEachOperand()
        {
            Call(form, "MmInstruct_Click");
            Search(dlg => Replace(dlg, "D10", "D12"), 8);
            // D1 first occurs inside D12.
            Search(dlg => Replace(dlg, "D1", "D2"), 8);

            // Each of the two runs asks once, and All answers the rest.
            Assert.Equal(2, asked);
            Assert.Equal(new[] { "The replacement is finished.", "The replacement is finished." }, messages);
            // D12 is left alone by the D1 run; only operands equal to D1 as a whole change.
            Assert.Equal(new[] { "LD X0", "AND X1", "MOV D12 D2", "LD X1", "AND X10", "ADD D12 D12 D20", "END" }, Lines());
        }

        [Fact]
        public void IgnoreSkipsOnlyTheHitAnswered()
        {
            Call(form, "MmInstruct_Click");
            // Yes changes MOV's D10, Ignore skips ADD's first D10, and Yes changes its second, so
            // three prompts come up.
            Search(dlg => Replace(dlg, "D10", "D11"), 6, 5, 6);

            Assert.Equal(3, asked);
            Assert.Equal(new[] { "LD X0", "AND X1", "MOV D11 D1", "LD X1", "AND X10", "ADD D10 D11 D20", "END" }, Lines());
        }

        [Fact]
        public void RefusedDeviceShowsTheMessageAndChangesNothing()
        {
            byte[] ladder = (byte[])task.LadderWnd.LdbMem.Clone();
            // No answers are given: the device is refused with a message before any replace prompt
            // comes up.
            Search(dlg => Replace(dlg, "D10", "D99999"));

            Assert.Equal(new[] { "Replace Device The input is not valid." }, messages);
            // The ladder bytes match the copy taken before the search.
            Assert.Equal(ladder, task.LadderWnd.LdbMem);
        }
    }
}
