using System;
using System.IO;
using System.Windows.Forms;

using FileReturnCode;

namespace WindowsApplication1
{
    /// <summary>
    /// The main window's commands for project files, program title and password. The project file
    /// (FilePRJ) keeps the settings; its sibling .lcm file keeps the main task's code bytes.
    /// </summary>
    public partial class MainForm
    {
        public SaveFileDialog SaveDlg;

        private void InitProject()
        {
            SaveDlg = new SaveFileDialog();
            SaveDlg.DefaultExt = OpenDlg.DefaultExt;
            SaveDlg.Filter = OpenDlg.Filter;
        }

        private void MmNew_Click(object sender, EventArgs e)
        {
            ClearProject();
            MainData.FilePath = "";
            ShowProject();
        }

        private void MmOpen_Click(object sender, EventArgs e)
        {
            if (TableFileCommand(0))
                return;
            if (OpenDlg.ShowDialog(this) != DialogResult.OK)
                return;
            MainData.FilePath = OpenDlg.FileName;
            OpenProject();
        }

        private void MmSave_Click(object sender, EventArgs e)
        {
            if (TableFileCommand(1))
                return;
            if (string.IsNullOrEmpty(MainData.FilePath))
                MmSaveAs_Click(sender, e);
            else
                SaveProject(MainData.FilePath);
        }

        private void MmSaveAs_Click(object sender, EventArgs e)
        {
            if (TableFileCommand(2))
                return;
            SaveDlg.FileName = CommonUtil.GetFileNameWithExt(MainData.FilePath);
            if (SaveDlg.ShowDialog(this) != DialogResult.OK)
                return;
            MainData.FilePath = SaveDlg.FileName;
            SaveProject(MainData.FilePath);
            CaptionSet();
        }

        private void MmTitle_Click(object sender, EventArgs e)
        {
            using (ProgTitleDlg dlg = new ProgTitleDlg(this))
            {
                dlg.Title = MainData.ProgramTitle;
                dlg.Version = MainData.ProjectVersion;
                dlg.Description = MainData.ProjectDescription;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    MainData.ProgramTitle = dlg.Title;
                    MainData.ProjectVersion = dlg.Version;
                    MainData.ProjectDescription = dlg.Description;
                }
            }
        }

        private void MmPassWd_Click(object sender, EventArgs e)
        {
            using (LockForm dlg = new LockForm())
            {
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Loads the project MainData.FilePath names and shows it. A file that does not exist yet
        /// (a program just read from the PLC) leaves the tasks as they are.
        /// </summary>
        public void OpenProject()
        {
            if (File.Exists(MainData.FilePath))
            {
                RETURN_READ_FILE result = LoadProject(MainData.FilePath);
                if (result != RETURN_READ_FILE.ERR_SUCCESS)
                {
                    MessageBox.Show(string.Format("Cannot read the project file {0} ({1}).", MainData.FilePath, result));
                    // A later Save must not overwrite the file that could not be read.
                    MainData.FilePath = "";
                }
            }
            ShowProject();
        }

        /// <summary>
        /// A new project: the tasks of TaskMgr.NewProject and empty project fields.
        /// </summary>
        public static void ClearProject()
        {
            TaskMgr.NewProject();
            MainData.ProgramTitle = "";
            MainData.ProjectVersion = "";
            MainData.ProjectDescription = "";
            MainData.CompanyName = "";
            MainData.DesignerName = "";
            MainData.HideLockedLadder = false;
            MainData.ProjectSetting = new TProjectSetting();
            MainData.GroupSetting = new TGroupSetting();
            MainData.DAISetting = new TDAISetting();
            MainData.UserDevList.Clear();
            MainData.AliasDevList.Clear();
        }

        /// <summary>
        /// Starts a new project and reads the code file and then the project file into it.
        /// </summary>
        public static RETURN_READ_FILE LoadProject(string path)
        {
            ClearProject();
            string codePath = CommonUtil.GetName_lcm(path);
            if (File.Exists(codePath))
            {
                byte[] code = File.ReadAllBytes(codePath);
                TEncodeData data = ((CPlcTask)TaskMgr.MainTaskOrderID[0]).EncodeData;
                Array.Copy(code, data.PLCCode, Math.Min(code.Length, data.PLCCode.Length));
            }
            return new FilePRJ().Open(path);
        }

        /// <summary>
        /// Writes the project file and the main task's code up to its last non-zero byte.
        /// </summary>
        public static bool SaveProject(string path)
        {
            TEncodeData data = ((CPlcTask)TaskMgr.MainTaskOrderID[0]).EncodeData;
            int len = data.PLCCode.Length;
            while (len > 0 && data.PLCCode[len - 1] == 0)
                len--;
            using (FileStream fs = new FileStream(CommonUtil.GetName_lcm(path), FileMode.Create, FileAccess.Write))
            {
                fs.Write(data.PLCCode, 0, len);
            }
            return new FilePRJ().Save(path);
        }

        /// <summary>
        /// Shows the project: the task windows, the active task's code as ladder and instruction
        /// list, and the caption.
        /// </summary>
        private void ShowProject()
        {
            TaskWindowsMake();
            CPlcTask task = GetActiveTask();
            if (task != null && task.LadderWnd != null)
            {
                ConvertLadder convert = new ConvertLadder(this);
                convert.PlcTask = task;
                convert.code_to_ladder();
                GetActiveLDB().MaxRangeSet();
                task.LadderWnd.Invalidate();
                if (task.InstructWnd != null)
                    task.InstructWnd.Invalidate();
            }
            CaptionSet();
        }
    }
}
