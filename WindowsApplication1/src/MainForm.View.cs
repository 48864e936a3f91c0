using System;
using System.Collections;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The main window's commands for the task windows: ladder and instruction list, and ladder to code.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>The task whose window was activated last.</summary>
        private CPlcTask ActiveTask;

        private void InitView()
        {
            MdiChildActivate += new EventHandler(MainForm_MdiChildActivate);
            TaskWindowsMake();
        }

        /// <summary>
        /// Gives every task of the project its ladder and instruction-list windows, closes the
        /// windows of tasks no longer in the project and shows the main task's ladder. Called
        /// whenever the project's tasks are made anew.
        /// </summary>
        public void TaskWindowsMake()
        {
            ArrayList tasks = new ArrayList();
            tasks.Add(TaskMgr.InitialTask);
            foreach (ArrayList list in new ArrayList[] { TaskMgr.MainTaskOrderID, TaskMgr.TimerTaskOrderID, TaskMgr.EventTaskOrderID, TaskMgr.SubRoutineTaskOrderID, TaskMgr.MotionRoutineTaskOrderID })
                tasks.AddRange(list);
            foreach (Form child in MdiChildren)
            {
                if ((child is LadderForm && !tasks.Contains(((LadderForm)child).plcTask))
                    || (child is InstructForm && !tasks.Contains(((InstructForm)child).plcTask)))
                    child.Close();
            }
            foreach (CPlcTask task in tasks)
            {
                if (task == null)
                    continue;
                if (task.LadderWnd == null || task.LadderWnd.IsDisposed)
                {
                    task.LadderWnd = new LadderForm(task);
                    task.LadderWnd.MdiParent = this;
                }
                if (task.InstructWnd == null || task.InstructWnd.IsDisposed)
                {
                    task.InstructWnd = new InstructForm(task);
                    task.InstructWnd.MdiParent = this;
                }
            }
            ActiveTask = null;
            if (GetActiveTask() != null)
                TaskWindowShow(GetActiveTask(), 2);
        }

        /// <summary>
        /// Shows the ladder (flag 2) or the instruction list (flag 1) of a task in place of the other.
        /// </summary>
        private void TaskWindowShow(CPlcTask task, int flag)
        {
            Form show = flag == 2 ? (Form)task.LadderWnd : task.InstructWnd;
            Form hide = flag == 2 ? (Form)task.InstructWnd : task.LadderWnd;
            ActiveTask = task;
            MainData.EdDlgFlag = flag;
            show.WindowState = FormWindowState.Maximized;
            show.Show();
            show.Activate();
            hide.Hide();
        }

        private void MainForm_MdiChildActivate(object sender, EventArgs e)
        {
            // The window's id is set here too: Mono does not run the child's OnActivated when a
            // closed table gives way to it.
            if (ActiveMdiChild is LadderForm)
            {
                ActiveTask = ((LadderForm)ActiveMdiChild).plcTask;
                MainData.EdDlgFlag = 2;
            }
            else if (ActiveMdiChild is InstructForm)
            {
                ActiveTask = ((InstructForm)ActiveMdiChild).plcTask;
                MainData.EdDlgFlag = 1;
            }
        }

        private void MmLadder_Click(object sender, EventArgs e)
        {
            TaskWindowShow(GetActiveTask(), 2);
        }

        private void MmInstruct_Click(object sender, EventArgs e)
        {
            TaskWindowShow(GetActiveTask(), 1);
        }

        /// <summary>
        /// Converts the active task's ladder to code, keeps the code in the task and shows it as
        /// an instruction list; on a failure shows the error and puts the cursor on its cell.
        /// </summary>
        private void MmConvert_Click(object sender, EventArgs e)
        {
            CPlcTask task = GetActiveTask();
            LadderForm ldb = task.LadderWnd;
            ConvertLadder convert = new ConvertLadder(this);
            convert.PlcTask = task;
            ConvertParam param = new ConvertParam();
            byte[] code = new byte[task.EncodeData.PLCSize];
            int err = convert.ladder_to_code(ref ldb, ldb.LadLineEnd, ref code, ref param);
            if (err != 0)
            {
                string place = param.ErrInfo.col >= 0
                    ? string.Format("row {0}, column {1}", param.ErrInfo.row + 1, param.ErrInfo.col + 1)
                    : string.Format("row {0}", param.ErrInfo.row + 1);
                string msg = MessageText.GetErrMessage(err);
                MessageBox.Show(string.Format("{0}\r\n{1} {2}", msg != "" ? msg : err.ToString("X4"), place, param.ErrInfo.inst_code),
                    Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ldb.mem_x = Math.Max(0, param.ErrInfo.row);
                ldb.mem_y = Math.Max(0, param.ErrInfo.col) * 7;
                TaskWindowShow(task, 2);
                ldb.CursorReOrg();
                return;
            }
            Array.Copy(code, task.EncodeData.PLCCode, code.Length);
            Memoper.MaxUsedPost(task.EncodeData.PLCSize, ref task.EncodeData.PLCCode, ref task.EncodeData.CodeTail, ref task.EncodeData.TailCmd);
            task.InstructWnd.CurLine = 0;
            task.InstructWnd.CurPt = 0;
            TaskWindowShow(task, 1);
            task.InstructWnd.Invalidate();
        }

        private void MmUndo_Click(object sender, EventArgs e)
        {
            CPlcTask task = GetActiveTask();
            if (MainData.EdDlgFlag == 2)
                task.LadderWnd.Undo();
            else if (MainData.EdDlgFlag == 1)
                task.InstructWnd.Undo();
        }
    }
}
