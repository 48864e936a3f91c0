using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WindowsApplication1;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class TransferTests : IDisposable
    {
        private readonly MainForm form;

        public TransferTests()
        {
            // Until the start fills the messages, each message is its number.
            if (MainData.MsgList.Count == 0)
                for (int i = 0; i < 600; i++)
                    MainData.MsgList.Add("Msg " + i);
            form = new MainForm();
            form.Show();
        }

        public void Dispose()
        {
            form.Close();
            form.Dispose();
        }

        private static string Msg(int id)
        {
            return MainData.MsgList[id].ToString();
        }

        /// <summary>
        /// PLC > Transfer, the job chosen (0 read, 1 write) and Execute; message boxes get
        /// boxAnswer, and the dialog is closed when the job has ended. Returns the texts shown.
        /// </summary>
        private List<string> RunJob(int job, DialogResult boxAnswer)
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

        [Fact]
        public void WrittenProgramReadsBack()
        {
            using (new PlcStandIn())
            {
                CPlcTask task = form.GetActiveTask();
                // Any code up to the END word 00 EA, where the write stops.
                byte[] code = { 0x12, 0x34, 0x56, 0x78, 0x00, 0xEA };
                code.CopyTo(task.EncodeData.PLCCode, 0);
                task.EncodeData.PTable[2] = 0x123456;
                MainData.ProgramTitle = "Title";
                MainData.CompanyName = "Company";
                MainData.DesignerName = "Designer";
                Assert.Equal(new[] { Msg(0x57), form.TransData.Text }, RunJob(1, DialogResult.OK));
                Assert.False(form.TransData.SeriPort.IsOpen);

                Array.Clear(task.EncodeData.PLCCode, 0, code.Length);
                task.EncodeData.PTable[2] = 0;
                MainData.ProgramTitle = MainData.CompanyName = MainData.DesignerName = "";
                Assert.Equal(new[] { Msg(0x57), form.TransData.Text }, RunJob(0, DialogResult.OK));
                Assert.Equal(code, task.EncodeData.PLCCode.Take(code.Length));
                Assert.Equal(0x123456, task.EncodeData.PTable[2]);
                Assert.Equal("Title", MainData.ProgramTitle);
                Assert.Equal("Company", MainData.CompanyName);
                Assert.Equal("Designer", MainData.DesignerName);
                Assert.False(form.TransData.SeriPort.IsOpen);
                Assert.Equal(0, form.TransData.CommunicationType);
            }
        }

        [Fact]
        public void TransferWithoutPlcFails()
        {
            using (PlcStandIn plc = new PlcStandIn())
            {
                // No port at that path: the open fails with its reason and no job starts.
                MainData.ComNumber = plc.Port + "x";
                List<string> seen = RunJob(0, DialogResult.OK);
                Assert.Equal(2, seen.Count);
                Assert.Equal(0, form.TransData.CommunicationType);

                // Nothing answers: five tries, the message, then No to "try again?" closes the port.
                MainData.ComNumber = plc.Port;
                plc.Pause();
                Assert.Equal(new[] { Msg(0xc7), Msg(0x11d), form.TransData.Text }, RunJob(0, DialogResult.No));
                Assert.False(form.TransData.SeriPort.IsOpen);
                Assert.Equal(0, form.TransData.CommunicationType);
            }
        }
    }
}
