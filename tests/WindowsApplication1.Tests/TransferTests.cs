/*
 * Runs program transfers of MainForm.TransData against a PlcStandIn serial peer. The tests cover a
 * write then a read that restores code, parameters and title data, failure when the port is
 * missing or the PLC does not answer, and ComClient refusing a second Open. TestUtil.RunJob starts
 * a job by number and returns the texts of the boxes it saw. Job 1 writes and job 0 reads. Dispose
 * clears the project and MainData.FilePath, because that state is static and would carry into the
 * next test.
 */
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
            form = new MainForm();
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            MainForm.ClearProject();
            MainData.FilePath = "";
        }

        private static string Msg(int id)
        {
            // Texts are compared with the message list so the assertions follow its wording.
            return MainData.MsgList[id].ToString();
        }

        [Fact]
        public void WrittenProgramReadsBack()
        {
            using (new PlcStandIn())
            {
                CPlcTask task = form.GetActiveTask();
                // PutCode returns the encoded length; code keeps just that prefix to compare after
                // the read.
                int len = TestUtil.PutCode(task, "LD X0", "OUT Y0", "END");
                byte[] code = task.EncodeData.PLCCode.Take(len).ToArray();
                // A parameter word and the three title strings go into the write, so the read must
                // bring them back.
                task.EncodeData.PTable[2] = 0x123456;
                MainData.ProgramTitle = "Title";
                MainData.CompanyName = "Company";
                MainData.DesignerName = "Designer";
                // A good write shows message 0x57, then the transfer window's text.
                Assert.Equal(new[] { Msg(0x57), form.TransData.Text }, TestUtil.RunJob(form, 1, DialogResult.OK));
                Assert.False(form.TransData.SeriPort.IsOpen);

                // The project's longer code gives way to the program read, on a second read too.
                TestUtil.PutCode(task, "LD X1", "OUT Y1", "LD X2", "OUT Y2", "END");
                task.EncodeData.PTable[2] = 0;
                MainData.ProgramTitle = MainData.CompanyName = MainData.DesignerName = MainData.FilePath = "";
                Assert.Equal(new[] { Msg(0x57), form.TransData.Text }, TestUtil.RunJob(form, 0, DialogResult.OK));
                Assert.Equal(new[] { Msg(0x57), form.TransData.Text }, TestUtil.RunJob(form, 0, DialogResult.OK));
                Assert.Equal(code, task.EncodeData.PLCCode.Take(code.Length));
                // CodeTail must equal the length of the code read, not of the longer project code.
                Assert.Equal((uint)code.Length, task.EncodeData.CodeTail);
                Assert.Equal(0x123456, task.EncodeData.PTable[2]);
                Assert.Equal("Title", MainData.ProgramTitle);
                Assert.Equal("Company", MainData.CompanyName);
                Assert.Equal("Designer", MainData.DesignerName);
                LadderForm ldb = form.GetActiveLDB();
                // The read rebuilds the ladder: X0 in column 0 and the OUT Y0 coil in column 14.
                Assert.Equal("X0", ldb.LadToStr(ldb.LdbMem, 0, 0, 0, -1));
                Assert.Equal("Y0", ldb.LadToStr(ldb.LdbMem, 0, 14, 0, -1));
                Assert.StartsWith("PLC Editor - CWP0 - ", form.Text);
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
                List<string> seen = TestUtil.RunJob(form, 0, DialogResult.OK);
                // The failed open shows two boxes, and no communication starts.
                Assert.Equal(2, seen.Count);
                Assert.Equal(0, form.TransData.CommunicationType);

                // Nothing answers: five tries, the message, then No to "try again?" closes the port.
                MainData.ComNumber = plc.Port;
                plc.Pause();
                // After message 0xc7 comes message 0x11d. The No answer ends the retries, and the
                // transfer window's text is the last box.
                Assert.Equal(new[] { Msg(0xc7), Msg(0x11d), form.TransData.Text }, TestUtil.RunJob(form, 0, DialogResult.No));
                Assert.False(form.TransData.SeriPort.IsOpen);
                Assert.Equal(0, form.TransData.CommunicationType);
            }
        }

        // The serial client opened again before Close refuses, and its port stays open.
        [Fact]
        public void SerialClientOpenedTwiceKeepsItsPort()
        {
            using (PlcStandIn plc = new PlcStandIn())
            {
                ComClient client = new ComClient();
                Assert.True(client.Open(plc.Port, 3000));
                Assert.False(client.Open(plc.Port, 3000));
                client.Close();
                Assert.True(client.Open(plc.Port, 3000));
                client.Close();
            }
        }
    }
}
