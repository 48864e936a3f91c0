using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WindowsApplication1.Tests
{
    /// <summary>
    /// What several tests do the same way: code put into a task, a converter on it, a main-window
    /// command run, a transfer with the PLC.
    /// </summary>
    internal static class TestUtil
    {
        /// <summary>
        /// Assembles the lines one after the other into the task's code from its start; returns
        /// the code's length.
        /// </summary>
        public static int PutCode(CPlcTask task, params string[] lines)
        {
            int pt = 0;
            foreach (string line in lines)
            {
                MainData.inputline = line;
                Assert.True(CodeTransfer.InputCodeTest(task), line);
                Array.Copy(MainData.CodeData, 0, task.EncodeData.PLCCode, pt, MainData.CodeLen);
                pt += MainData.CodeLen;
            }
            return pt;
        }

        /// <summary>
        /// Assembles the lines into the task's code, gives the task a ladder window and returns
        /// a converter on it, as converse_lad and code_to_ladder find them in the program.
        /// </summary>
        public static ConvertLadder Converter(CPlcTask task, params string[] lines)
        {
            task.LadderWnd = new LadderForm();
            task.LadderWnd.plcTask = task;
            PutCode(task, lines);
            MainData.EdDlgFlag = 2;
            MainData.FilePath = Path.Combine(Path.GetTempPath(), "WindowsApplication1.Tests.cwp");
            ConvertLadder converter = new ConvertLadder(null);
            converter.PlcTask = task;
            return converter;
        }

        /// <summary>
        /// Runs the main window's handler of a menu command or toolbar button.
        /// </summary>
        public static void Click(MainForm form, string handler)
        {
            typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// PLC > Transfer, the job chosen (0 read, 1 write) and Execute; message boxes get
        /// boxAnswer, and the dialog is closed when the job has ended. Returns the texts shown.
        /// </summary>
        public static List<string> RunJob(MainForm form, int job, DialogResult boxAnswer)
        {
            TransferDlg dlg = form.TransData;
            bool started = false;
            ModalAnswer modal = new ModalAnswer((window, text) =>
            {
                if (window != dlg)
                    return boxAnswer;
                if (started)
                    return dlg.CommunicationType == 0 ? DialogResult.Cancel : DialogResult.None;
                started = true;
                dlg.WorkType.SelectedIndex = job;
                ((IButtonControl)dlg.AcceptButton).PerformClick();
                return DialogResult.None;
            }, 30);
            using (modal)
                form.MmTrans.PerformClick();
            return modal.Seen;
        }
    }
}
