namespace WindowsApplication1
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.MainMenu = new System.Windows.Forms.MenuStrip();
            this.MmNew = new System.Windows.Forms.ToolStripMenuItem();
            this.MmOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.MmSave = new System.Windows.Forms.ToolStripMenuItem();
            this.MmSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.MmTitle = new System.Windows.Forms.ToolStripMenuItem();
            this.MmFind = new System.Windows.Forms.ToolStripMenuItem();
            this.MmView = new System.Windows.Forms.ToolStripMenuItem();
            this.MmLadder = new System.Windows.Forms.ToolStripMenuItem();
            this.MmInstruct = new System.Windows.Forms.ToolStripMenuItem();
            this.MmConvert = new System.Windows.Forms.ToolStripMenuItem();
            this.MmDevMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.MmRegView = new System.Windows.Forms.ToolStripMenuItem();
            this.MmBitView = new System.Windows.Forms.ToolStripMenuItem();
            this.MmFileSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.MmFileSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.MmEditSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.MmPLCSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.MmPLCSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.MmFile = new System.Windows.Forms.ToolStripMenuItem();
            this.MmExit = new System.Windows.Forms.ToolStripMenuItem();
            this.MmEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.MmUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.MmPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.MmPLC = new System.Windows.Forms.ToolStripMenuItem();
            this.MmTrans = new System.Windows.Forms.ToolStripMenuItem();
            this.MmPassWd = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolBar = new System.Windows.Forms.ToolStrip();
            this.BnPaste = new System.Windows.Forms.ToolStripButton();
            this.BnMonitorDev = new System.Windows.Forms.ToolStripButton();
            this.BnMonitorLad = new System.Windows.Forms.ToolStripButton();
            this.BnForceX = new System.Windows.Forms.ToolStripButton();
            this.StaBar = new System.Windows.Forms.StatusStrip();
            this.StatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabel5 = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabel6 = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabel7 = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabel8 = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabel9 = new System.Windows.Forms.ToolStripProgressBar();
            this.OpenDlg = new System.Windows.Forms.OpenFileDialog();
            this.MainMenu.SuspendLayout();
            this.ToolBar.SuspendLayout();
            this.StaBar.SuspendLayout();
            this.SuspendLayout();
            //
            // MainMenu
            //
            this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MmFile,
            this.MmEdit,
            this.MmView,
            this.MmPLC});
            this.MainMenu.Location = new System.Drawing.Point(0, 0);
            this.MainMenu.Name = "MainMenu";
            this.MainMenu.Size = new System.Drawing.Size(800, 24);
            this.MainMenu.TabIndex = 0;
            //
            // MmFile
            //
            this.MmFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MmNew,
            this.MmOpen,
            this.MmSave,
            this.MmSaveAs,
            this.MmFileSep1,
            this.MmTitle,
            this.MmFileSep2,
            this.MmExit});
            this.MmFile.Name = "MmFile";
            this.MmFile.Text = "&File";
            //
            // MmExit
            //
            this.MmExit.Name = "MmExit";
            this.MmExit.Text = "E&xit";
            this.MmExit.Click += new System.EventHandler(this.MmExit_Click);
            //
            // MmEdit
            //
            this.MmEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MmUndo,
            this.MmPaste,
            this.MmEditSep1,
            this.MmFind});
            this.MmEdit.Name = "MmEdit";
            this.MmEdit.Text = "&Edit";
            //
            // MmUndo
            //
            this.MmUndo.Name = "MmUndo";
            this.MmUndo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.MmUndo.Text = "&Undo";
            this.MmUndo.Click += new System.EventHandler(this.MmUndo_Click);
            //
            // MmPaste
            //
            this.MmPaste.Enabled = false;
            this.MmPaste.Name = "MmPaste";
            this.MmPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.MmPaste.Text = "&Paste";
            this.MmPaste.Click += new System.EventHandler(this.MmPaste_Click);
            //
            // MmNew
            //
            this.MmNew.Name = "MmNew";
            this.MmNew.Text = "&New";
            this.MmNew.Click += new System.EventHandler(this.MmNew_Click);
            //
            // MmOpen
            //
            this.MmOpen.Name = "MmOpen";
            this.MmOpen.Text = "&Open...";
            this.MmOpen.Click += new System.EventHandler(this.MmOpen_Click);
            //
            // MmSave
            //
            this.MmSave.Name = "MmSave";
            this.MmSave.Text = "&Save";
            this.MmSave.Click += new System.EventHandler(this.MmSave_Click);
            //
            // MmSaveAs
            //
            this.MmSaveAs.Name = "MmSaveAs";
            this.MmSaveAs.Text = "Save &As...";
            this.MmSaveAs.Click += new System.EventHandler(this.MmSaveAs_Click);
            //
            // MmTitle
            //
            this.MmTitle.Name = "MmTitle";
            this.MmTitle.Text = "Program &Title...";
            this.MmTitle.Click += new System.EventHandler(this.MmTitle_Click);
            //
            // MmFind
            //
            this.MmFind.Name = "MmFind";
            this.MmFind.Text = "&Find / Replace...";
            this.MmFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.MmFind.Click += new System.EventHandler(this.MmFind_Click);
            //
            // MmView
            //
            this.MmView.Name = "MmView";
            this.MmView.Text = "&View";
            //
            // MmLadder
            //
            this.MmLadder.Name = "MmLadder";
            this.MmLadder.Text = "&Ladder";
            this.MmLadder.Click += new System.EventHandler(this.MmLadder_Click);
            //
            // MmInstruct
            //
            this.MmInstruct.Name = "MmInstruct";
            this.MmInstruct.Text = "&Instruction List";
            this.MmInstruct.Click += new System.EventHandler(this.MmInstruct_Click);
            //
            // MmConvert
            //
            this.MmConvert.Name = "MmConvert";
            this.MmConvert.Text = "&Convert Ladder to Code";
            this.MmConvert.Click += new System.EventHandler(this.MmConvert_Click);
            //
            // MmDevMonitor
            //
            this.MmDevMonitor.Name = "MmDevMonitor";
            this.MmDevMonitor.Text = "&Device Monitor";
            this.MmDevMonitor.Click += new System.EventHandler(this.MmDevMonitor_Click);
            //
            // MmRegView
            //
            this.MmRegView.Name = "MmRegView";
            this.MmRegView.Text = "&Register Table";
            this.MmRegView.Click += new System.EventHandler(this.MmRegView_Click);
            //
            // MmBitView
            //
            this.MmBitView.Name = "MmBitView";
            this.MmBitView.Text = "&Bit Table";
            this.MmBitView.Click += new System.EventHandler(this.MmBitView_Click);
            this.MmView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MmLadder,
            this.MmInstruct});
            //
            // MmPLC
            //
            this.MmPLC.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MmTrans,
            this.MmConvert,
            this.MmPLCSep1,
            this.MmDevMonitor,
            this.MmRegView,
            this.MmBitView,
            this.MmPLCSep2,
            this.MmPassWd});
            this.MmPLC.Name = "MmPLC";
            this.MmPLC.Text = "&PLC";
            //
            // MmTrans
            //
            this.MmTrans.Name = "MmTrans";
            this.MmTrans.Text = "&Transfer...";
            this.MmTrans.Click += new System.EventHandler(this.MmTrans_Click);
            //
            // MmPassWd
            //
            this.MmPassWd.Name = "MmPassWd";
            this.MmPassWd.Text = "Pass&word...";
            this.MmPassWd.Click += new System.EventHandler(this.MmPassWd_Click);
            //
            // ToolBar
            //
            this.ToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BnPaste,
            this.BnMonitorDev,
            this.BnMonitorLad,
            this.BnForceX});
            this.ToolBar.Location = new System.Drawing.Point(0, 24);
            this.ToolBar.Name = "ToolBar";
            this.ToolBar.Size = new System.Drawing.Size(800, 25);
            this.ToolBar.TabIndex = 1;
            //
            // BnPaste
            //
            this.BnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.BnPaste.Enabled = false;
            this.BnPaste.Name = "BnPaste";
            this.BnPaste.Click += new System.EventHandler(this.MmPaste_Click);
            this.BnPaste.Text = "Paste";
            //
            // BnMonitorDev
            //
            this.BnMonitorDev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.BnMonitorDev.Name = "BnMonitorDev";
            this.BnMonitorDev.Click += new System.EventHandler(this.BnMonitorDev_Click);
            this.BnMonitorDev.Text = "Monitor devices";
            //
            // BnMonitorLad
            //
            this.BnMonitorLad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.BnMonitorLad.Name = "BnMonitorLad";
            this.BnMonitorLad.Click += new System.EventHandler(this.BnMonitorLad_Click);
            this.BnMonitorLad.Text = "Monitor ladder";
            //
            // BnForceX
            //
            this.BnForceX.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.BnForceX.Enabled = false;
            this.BnForceX.Name = "BnForceX";
            this.BnForceX.Click += new System.EventHandler(this.BnForceX_Click);
            this.BnForceX.Text = "Force X";
            //
            // StaBar
            //
            this.StaBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusLabel1,
            this.StatusLabel2,
            this.StatusLabel3,
            this.StatusLabel4,
            this.StatusLabel5,
            this.StatusLabel6,
            this.StatusLabel7,
            this.StatusLabel8,
            this.StatusLabel9});
            this.StaBar.Location = new System.Drawing.Point(0, 578);
            this.StaBar.Name = "StaBar";
            this.StaBar.Size = new System.Drawing.Size(800, 22);
            this.StaBar.TabIndex = 2;
            //
            // StatusLabel1 .. StatusLabel8
            //
            this.StatusLabel1.Name = "StatusLabel1";
            this.StatusLabel1.Spring = true;
            this.StatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.StatusLabel2.Name = "StatusLabel2";
            this.StatusLabel3.Name = "StatusLabel3";
            this.StatusLabel4.Name = "StatusLabel4";
            this.StatusLabel5.Name = "StatusLabel5";
            this.StatusLabel6.Name = "StatusLabel6";
            this.StatusLabel7.Name = "StatusLabel7";
            this.StatusLabel8.Name = "StatusLabel8";
            //
            // StatusLabel9
            //
            this.StatusLabel9.Name = "StatusLabel9";
            this.StatusLabel9.Size = new System.Drawing.Size(150, 16);
            this.StatusLabel9.Visible = false;
            //
            // OpenDlg
            //
            this.OpenDlg.DefaultExt = "cwp";
            this.OpenDlg.Filter = "Project files (*.cwp)|*.cwp";
            //
            // MainForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.StaBar);
            this.Controls.Add(this.ToolBar);
            this.Controls.Add(this.MainMenu);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.MainMenu;
            this.Name = "MainForm";
            this.MainMenu.ResumeLayout(false);
            this.MainMenu.PerformLayout();
            this.ToolBar.ResumeLayout(false);
            this.ToolBar.PerformLayout();
            this.StaBar.ResumeLayout(false);
            this.StaBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip MainMenu;
        private System.Windows.Forms.ToolStripMenuItem MmNew;
        private System.Windows.Forms.ToolStripMenuItem MmOpen;
        private System.Windows.Forms.ToolStripMenuItem MmSave;
        private System.Windows.Forms.ToolStripMenuItem MmSaveAs;
        private System.Windows.Forms.ToolStripMenuItem MmTitle;
        private System.Windows.Forms.ToolStripMenuItem MmFind;
        private System.Windows.Forms.ToolStripMenuItem MmView;
        private System.Windows.Forms.ToolStripMenuItem MmLadder;
        private System.Windows.Forms.ToolStripMenuItem MmInstruct;
        private System.Windows.Forms.ToolStripMenuItem MmConvert;
        private System.Windows.Forms.ToolStripMenuItem MmDevMonitor;
        private System.Windows.Forms.ToolStripMenuItem MmRegView;
        private System.Windows.Forms.ToolStripMenuItem MmBitView;
        private System.Windows.Forms.ToolStripSeparator MmFileSep1;
        private System.Windows.Forms.ToolStripSeparator MmFileSep2;
        private System.Windows.Forms.ToolStripSeparator MmEditSep1;
        private System.Windows.Forms.ToolStripSeparator MmPLCSep1;
        private System.Windows.Forms.ToolStripSeparator MmPLCSep2;
        private System.Windows.Forms.ToolStripMenuItem MmFile;
        private System.Windows.Forms.ToolStripMenuItem MmExit;
        private System.Windows.Forms.ToolStripMenuItem MmEdit;
        private System.Windows.Forms.ToolStripMenuItem MmUndo;
        public System.Windows.Forms.ToolStripMenuItem MmPaste;
        private System.Windows.Forms.ToolStripMenuItem MmPLC;
        public System.Windows.Forms.ToolStripMenuItem MmTrans;
        public System.Windows.Forms.ToolStripMenuItem MmPassWd;
        private System.Windows.Forms.ToolStrip ToolBar;
        public System.Windows.Forms.ToolStripButton BnPaste;
        public System.Windows.Forms.ToolStripButton BnMonitorDev;
        public System.Windows.Forms.ToolStripButton BnMonitorLad;
        public System.Windows.Forms.ToolStripButton BnForceX;
        public System.Windows.Forms.StatusStrip StaBar;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel3;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel4;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel5;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel6;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel7;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel8;
        public System.Windows.Forms.ToolStripProgressBar StatusLabel9;
        public System.Windows.Forms.OpenFileDialog OpenDlg;
    }
}
