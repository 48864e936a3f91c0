/*
 * Tests that project files are read back into MainData and the task manager. The files are either
 * written by hand here or saved by MainForm.SaveProject, and are read by FilePRJ.Open or
 * MainForm.LoadProject. Other tests check that the form's New, Open, Save and dialog handlers
 * change the project as expected. Project state is static and shared, so the constructor and
 * Dispose both clear it, and each test works in its own temp folder. Hand-written files are UTF-16
 * lines of Key=Value with Section=…/EndSection blocks. Form handlers are private, so they are run
 * through TestUtil.Click, and their modal dialogs are answered by timers.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using FileReturnCode;
using WindowsApplication1;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class ProjectTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder; the "N"
        /// format gives 32 hex digits without dashes.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "prj" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so Dispose can restore it after a test that points the working directory at the
        /// temp folder.
        /// </summary>
        private readonly string cwd = Environment.CurrentDirectory;

        public ProjectTests()
        {
            Directory.CreateDirectory(dir);
            // MainForm and MainData hold the project statically, so each test starts from an empty
            // project whatever the previous test left.
            MainForm.ClearProject();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = cwd;
            // Recursive, so files saved during the test, such as a.cwp and a.lcm, go with the
            // folder.
            Directory.Delete(dir, true);
            MainForm.ClearProject();
            // Some tests set FilePath directly; it is reset here so the next test does not start
            // with a path in a deleted folder.
            MainData.FilePath = "";
        }

        /// <summary>
        /// Every call writes the same hand.cwp, so a test uses one hand-written file; the joined
        /// lines get a trailing CRLF so the last line ends like the others.
        /// </summary>
        private string WriteFile(params string[] lines)
        {
            string path = Path.Combine(dir, "hand.cwp");
            File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n", Encoding.Unicode);
            return path;
        }

        /// <summary>
        /// Returns the main task's own code buffer, not a copy, so writes through it change the
        /// project that gets saved.
        /// </summary>
        private static byte[] MainCode()
        {
            return ((CPlcTask)MainForm.TaskMgr.MainTaskOrderID[0]).EncodeData.PLCCode;
        }

        [Fact]
        public void RoutineIdsAndTaskNamesReachTheirTasks()
        {
            CSubRoutineTask sub = new CSubRoutineTask();
            CMotionRoutineTask motion = new CMotionRoutineTask();
            // The routine ID lines are matched against tasks already registered, so both tasks are
            // added before the file is opened.
            Assert.True(MainForm.TaskMgr.AddTask(sub, TASK_TYPE.SUBROUTINE_TASK, "Sub"));
            Assert.True(MainForm.TaskMgr.AddTask(motion, TASK_TYPE.MOTIONROUTINE_TASK, "Motion"));
            // The file has no ID= line and still opens, and the EncyptedGroup and C_ID lines
            // inside the TaskInfo block land on the sub-routine named by its TaskTypeName line.
            string path = WriteFile("SubRoutineID=" + sub.ID + ",Filling", "MotionRoutineID=" + motion.ID + ",Homing",
                "Section=TaskInfo", "TaskTypeName=" + (int)TASK_TYPE.SUBROUTINE_TASK + ",Filling", "EncyptedGroup=3", "C_ID=2", "EndSection");

            Assert.Equal(RETURN_READ_FILE.ERR_SUCCESS, new FilePRJ().Open(path));
            Assert.Equal("Filling", sub.TaskName);
            Assert.Equal("Homing", motion.TaskName);
            Assert.Equal(3, sub.EncyptedGroup);
            Assert.True(sub.CallList.ContainsKey(2));
        }

        [Fact]
        public void SaveThenOpenGivesTheSameProject()
        {
            // Values are picked to be round-tripped: a description with a comma, an equals sign
            // and a newline, and non-first entries of the password, station and DAI arrays.
            MainData.ProgramTitle = "Line 2";
            MainData.ProjectVersion = "1.3";
            MainData.ProjectDescription = "Press, a=b\nsecond line";
            MainData.HideLockedLadder = true;
            MainData.ProjectSetting.TimerTask_MaxSwitchTime = 250;
            MainData.ProjectSetting.PasswordString = "s3cret";
            MainData.ProjectSetting.PasswordGroupString[2] = "grp3";
            MainData.GroupSetting.StationType[1] = "M";
            MainData.GroupSetting.StationNo[1] = 2;
            MainData.DAISetting.Setting[11].DAI_CH3_AvgTimes = 9;
            // Marks two bytes of the code and clones the buffer before saving, because
            // ClearProject below resets the live buffer.
            MainCode()[0] = 0x12;
            MainCode()[101] = 0x34;
            byte[] code = (byte[])MainCode().Clone();
            string path = Path.Combine(dir, "a.cwp");

            Assert.True(MainForm.SaveProject(path));
            // Clearing between save and load makes the asserts prove that each value came from the
            // file.
            MainForm.ClearProject();
            Assert.Equal(RETURN_READ_FILE.ERR_SUCCESS, MainForm.LoadProject(path));

            Assert.Equal("Line 2", MainData.ProgramTitle);
            Assert.Equal("1.3", MainData.ProjectVersion);
            Assert.Equal("Press, a=b\nsecond line", MainData.ProjectDescription);
            Assert.True(MainData.HideLockedLadder);
            Assert.Equal(250u, MainData.ProjectSetting.TimerTask_MaxSwitchTime);
            Assert.Equal("s3cret", MainData.ProjectSetting.PasswordString);
            Assert.Equal("grp3", MainData.ProjectSetting.PasswordGroupString[2]);
            Assert.Equal("M", MainData.GroupSetting.StationType[1]);
            Assert.Equal(2, MainData.GroupSetting.StationNo[1]);
            Assert.Equal(9, MainData.DAISetting.Setting[11].DAI_CH3_AvgTimes);
            Assert.Equal(code, MainCode());
            // SaveProject also writes a .lcm file with the same base name beside the .cwp.
            Assert.True(File.Exists(Path.Combine(dir, "a.lcm")));
        }

        [Theory]
        [InlineData("ID=PRJ3", RETURN_READ_FILE.ERR_GET_ID)]
        [InlineData("Version=2", RETURN_READ_FILE.ERR_GET_VERSION)]
        public void WrongIdOrVersionStopsTheLoad(string line, RETURN_READ_FILE expected)
        {
            // The title is set first, and the bad line is the file's first line; the title and
            // timer lines after it must not be applied, so the timer stays at its cleared 0.
            MainData.ProgramTitle = "Kept";
            string path = WriteFile(line, "ProjectTitle=Other", "Timer_MaxSwitchTime=7");

            Assert.Equal(expected, new FilePRJ().Open(path));
            Assert.Equal("Kept", MainData.ProgramTitle);
            Assert.Equal(0u, MainData.ProjectSetting.TimerTask_MaxSwitchTime);
        }

        [Fact]
        public void SubRoutineIdOfNoRoutineFails()
        {
            // PRJ2 is an accepted ID; after ClearProject no task has ID 5, so the routine line
            // fails the load.
            string path = WriteFile("ID=PRJ2", "SubRoutineID=5,Sub5");

            Assert.Equal(RETURN_READ_FILE.ERR_GET_SUBROUTINE, new FilePRJ().Open(path));
        }

        [Fact]
        public void UnknownKeysAndSectionsAreSkipped()
        {
            // An unknown key, a line without '=', a blank line and the whole Other block,
            // including its bad ID, are all ignored; the title after EndSection still applies, so
            // reading resumes after a skipped block.
            string path = WriteFile("ID=PROJ", "CompileOK=0", "no key", "",
                "Section=Other", "ID=bad", "EndSection", "ProjectTitle=After");

            Assert.Equal(RETURN_READ_FILE.ERR_SUCCESS, new FilePRJ().Open(path));
            Assert.Equal("After", MainData.ProgramTitle);
        }

        [Fact]
        public void OldFileWithModuleAtLastStationsLoads()
        {
            string path = WriteFile("Section=GroupSetting", "11=M+1", "EndSection");
            // CodeFileVer is static and selects the old reading rules; the finally restores 4 even
            // when the assert throws.
            MainData.CodeFileVer = 3;
            try
            {
                Assert.Equal(RETURN_READ_FILE.ERR_SUCCESS, new FilePRJ().Open(path));
            }
            finally
            {
                MainData.CodeFileVer = 4;
            }
            // The array has 12 entries, so Skip(10) leaves the last two: the module at station 11
            // with M+1 numbers 11 and 12.
            Assert.Equal(new[] { 11, 12 }, MainData.GroupSetting.StationNo.Skip(10));
        }

        [Fact]
        public void OldFileModuleOverThreeStationsNumbersOnlyThose()
        {
            // Three M stations followed by an empty fourth: only 1 to 3 are numbered, and 4 and 5
            // stay 0.
            string path = WriteFile("Section=GroupSetting", "1=M", "2=M", "3=M", "4=", "EndSection");
            MainData.CodeFileVer = 3;
            try
            {
                Assert.Equal(RETURN_READ_FILE.ERR_SUCCESS, new FilePRJ().Open(path));
            }
            finally
            {
                MainData.CodeFileVer = 4;
            }
            Assert.Equal(new[] { 1, 2, 3, 0, 0 }, MainData.GroupSetting.StationNo.Take(5));
        }

        [Fact]
        public void OpenProjectOfAProgramJustReadKeepsItsTasks()
        {
            using (MainForm form = new MainForm())
            {
                CPlcTask task = form.GetActiveTask();
                MainData.ProgramTitle = "FromPlc";
                string name = "";
                // Points FilePath at a project name in the temp folder, built with the open
                // dialog's extension; no file is written there, and name is not used afterwards.
                CommonUtil.GetProjectFileName(dir + "/", form.OpenDlg.DefaultExt, ref name, ref MainData.FilePath);

                form.OpenProject();

                Assert.Same(task, form.GetActiveTask());
                Assert.Equal("FromPlc", MainData.ProgramTitle);
                Assert.EndsWith(" CWP0", form.Text);
            }
        }

        [Fact]
        public void NewClearsTheProject()
        {
            using (MainForm form = new MainForm())
            {
                CPlcTask task = form.GetActiveTask();
                MainData.ProgramTitle = "Old";
                MainData.FilePath = Path.Combine(dir, "old.cwp");

                // New must replace the active task and clear both the title and the path.
                TestUtil.Click(form, "MmNew_Click");

                Assert.NotSame(task, form.GetActiveTask());
                Assert.Equal("", MainData.ProgramTitle);
                Assert.Equal("", MainData.FilePath);
            }
        }

        [Fact]
        public void ProgramReadThenSavedOpensWithItsCode()
        {
            // PutCode encodes the instructions into the main task and returns their byte length,
            // so only that prefix is compared below.
            int len = TestUtil.PutCode((CPlcTask)MainForm.TaskMgr.MainTaskOrderID[0], "LD X0", "OUT Y0", "END");
            byte[] code = MainCode().Take(len).ToArray();
            string image = Path.Combine(dir, "plc.img");
            // The image is 1536 zero bytes followed by the code, and it is passed to PlcStandIn
            // with -p.
            File.WriteAllBytes(image, new byte[1536].Concat(code).ToArray());
            // Set before the form is built, so the relative CWP0.cwp used later resolves inside
            // the temp folder and is removed with it.
            Environment.CurrentDirectory = dir;
            using (MainForm form = new MainForm())
            using (new PlcStandIn("-p", image))
            {
                form.Show();
                TestUtil.Click(form, "MmNew_Click");

                // The read names the project CWP0.cwp in the working folder; Save writes CWP0.lcm beside it.
                TestUtil.RunJob(form, 0, DialogResult.OK);
                TestUtil.Click(form, "MmSave_Click");
                TestUtil.Click(form, "MmNew_Click");
                // A relative path, resolved against the working directory set above.
                MainData.FilePath = "CWP0.cwp";
                form.OpenProject();

                Assert.Equal(code, MainCode().Take(len));
                Assert.True(File.Exists(Path.Combine(dir, "CWP0.lcm")));
            }
        }

        [Fact]
        public void NewProjectIsWrittenWithoutTheCompanyAndDesignerOfAnEarlierOne()
        {
            string image = Path.Combine(dir, "plc.img");
            using (MainForm form = new MainForm())
            using (new PlcStandIn("-p", image))
            {
                form.Show();
                MainData.CompanyName = "ACME Corp";
                MainData.DesignerName = "J. Smith";
                // New comes after setting the company and designer, and job 1 then writes the
                // image, whose header fields must come out zero.
                TestUtil.Click(form, "MmNew_Click");
                TestUtil.RunJob(form, 1, DialogResult.OK);
            }

            // The header's company and designer fields, 20 bytes each from 0x22.
            Assert.Equal(new byte[40], File.ReadAllBytes(image).Skip(0x22).Take(40));
        }

        [Fact]
        public void ProgramTitleDialogEditsTheTitle()
        {
            MainData.ProgramTitle = "Old";
            string shown = RunDialog<ProgTitleDlg>("MmTitle_Click", "Title_Txt", "Title_Ok", "New");

            // The first text shown is the current title, so the dialog opens prefilled.
            Assert.Equal("Old", shown);
            Assert.Equal("New", MainData.ProgramTitle);
        }

        [Fact]
        public void PasswordDialogSetsThePassword()
        {
            RunDialog<LockForm>("MmPassWd_Click", "Password_Txt", "Lock_Ok", "pw1");

            Assert.Equal("pw1", MainData.ProjectSetting.PasswordString);
        }

        /// <summary>
        /// Runs a menu handler whose modal dialog a timer fills in and confirms; returns what the
        /// box showed first.
        /// </summary>
        private static string RunDialog<T>(string handler, string box, string ok, string text) where T : Form
        {
            // Stays null if the timer never finds a visible dialog.
            string shown = null;
            using (MainForm form = new MainForm())
            using (Timer timer = new Timer())
            {
                // A WinForms timer ticks on the UI thread, so it still runs inside the dialog's
                // modal loop while the handler waits in it.
                timer.Interval = 50;
                timer.Tick += (s, e) =>
                {
                    T dlg = Application.OpenForms.OfType<T>().FirstOrDefault();
                    // The handler may not have shown the dialog yet; keep ticking until it is
                    // visible.
                    if (dlg == null || !dlg.Visible)
                        return;
                    // Stopped first so a later tick cannot fill in and press the dialog twice.
                    timer.Stop();
                    // The search includes nested controls; indexing [0] throws if no control has
                    // that name.
                    TextBox txt = (TextBox)dlg.Controls.Find(box, true)[0];
                    shown = txt.Text;
                    txt.Text = text;
                    ((Button)dlg.Controls.Find(ok, true)[0]).PerformClick();
                };
                form.Show();
                timer.Start();
                // Returns only after OK has closed the dialog, by which time shown is set.
                TestUtil.Click(form, handler);
            }
            return shown;
        }
    }
}
