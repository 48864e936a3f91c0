using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsApplication1
{
    /// <summary>
    /// The program's main window: the menu, the toolbar, the status bar and the windows of the
    /// project's tasks, the transfer engine and the monitor and table windows.
    /// </summary>
    public partial class MainForm : Form
    {
        public static CTaskManager TaskMgr = new CTaskManager();
        public static TLogger Logger = new TLogger();

        public TransferDlg TransData;
        public ViewDevForm RegView;
        public ViewBitDevForm BitView;
        public DevMoniDlg DevMont;
        public SetBitDlg BitSet;
        public SetValDlg ValSet;
        public DevComForm DevCom;
        public Form SymTab;

        public MainForm()
        {
            InitMessages();
            InitializeComponent();
            TaskMgr.NewProject();
            InitView();
            InitTransfer();
            InitProject();
            InitMonitor();
            CaptionSet();
        }

        /// <summary>
        /// The task whose window was activated last; the first main task when none was.
        /// </summary>
        public CPlcTask GetActiveTask()
        {
            if (ActiveTask != null)
                return ActiveTask;
            if (TaskMgr.MainTaskOrderID.Count > 0)
                return (CPlcTask)TaskMgr.MainTaskOrderID[0];
            return null;
        }

        /// <summary>
        /// The ladder window of the active task, or null.
        /// </summary>
        public LadderForm GetActiveLDB()
        {
            CPlcTask task = GetActiveTask();
            return task == null ? null : task.LadderWnd;
        }

        /// <summary>
        /// Puts the project's name into the caption.
        /// </summary>
        public void CaptionSet()
        {
            string name = CommonUtil.GetFileName(MainData.FilePath);
            Text = string.IsNullOrEmpty(name) ? "PLC Editor" : "PLC Editor - " + name;
        }

        /// <summary>
        /// Shows the device kind of a device name's first letter in the status bar.
        /// </summary>
        public void DeviceTypeGet(char c)
        {
            StaBar.Items[2].Text = char.ToUpper(c).ToString();
        }

        private void MmExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
