namespace WindowsApplication1
{
	partial class DevMoniDlg
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing && MoniInput != null && !MoniInput.IsDisposed)
			{
				MoniInput.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			this.DevGrid = new System.Windows.Forms.DataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column6 = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.CheckBoxes = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.DevPopup = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.PopON = new System.Windows.Forms.ToolStripMenuItem();
			this.PopOFF = new System.Windows.Forms.ToolStripMenuItem();
			this.PopPulseUp = new System.Windows.Forms.ToolStripMenuItem();
			this.PopPulseDn = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.PopChgVal = new System.Windows.Forms.ToolStripMenuItem();
			this.PopDigType = new System.Windows.Forms.ToolStripMenuItem();
			this.PopDeci = new System.Windows.Forms.ToolStripMenuItem();
			this.PopHexi = new System.Windows.Forms.ToolStripMenuItem();
			this.PopBin = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.PopDel = new System.Windows.Forms.ToolStripMenuItem();
			this.PopCut = new System.Windows.Forms.ToolStripMenuItem();
			this.PopCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.PopPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.PopAllClr = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.PopDevCmt = new System.Windows.Forms.ToolStripMenuItem();
			this.PopItemShow = new System.Windows.Forms.ToolStripMenuItem();
			this.PopDevName = new System.Windows.Forms.ToolStripMenuItem();
			this.PopHint = new System.Windows.Forms.ToolStripMenuItem();
			this.PopDevState = new System.Windows.Forms.ToolStripMenuItem();
			this.PopSetVal = new System.Windows.Forms.ToolStripMenuItem();
			this.PopVal = new System.Windows.Forms.ToolStripMenuItem();
			this.PopType = new System.Windows.Forms.ToolStripMenuItem();
			this.bitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.PopXForceSet = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.DevGrid)).BeginInit();
			this.DevPopup.SuspendLayout();
			this.SuspendLayout();
			// 
			// DevGrid
			// 
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			this.DevGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.DevGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.DevGrid.BackgroundColor = System.Drawing.Color.White;
			this.DevGrid.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			this.DevGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.Column1,
			this.Column2,
			this.Column3,
			this.Column4,
			this.Column5,
			this.Column6,
			this.CheckBoxes});
			this.DevGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DevGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
			this.DevGrid.Location = new System.Drawing.Point(0, 0);
			this.DevGrid.Name = "DevGrid";
			this.DevGrid.RowHeadersVisible = false;
			this.DevGrid.RowTemplate.ContextMenuStrip = this.DevPopup;
			this.DevGrid.RowTemplate.Height = 24;
			this.DevGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.DevGrid.Size = new System.Drawing.Size(787, 363);
			this.DevGrid.TabIndex = 0;
			this.DevGrid.Scroll += new System.Windows.Forms.ScrollEventHandler(this.DevGrid_Scroll);
			this.DevGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DevGrid_CellBeginEdit);
			this.DevGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DevGrid_MouseDoubleClick);
			this.DevGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.DevGrid_CellEndEdit);
			this.DevGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DevGrid_CellClick);
			this.DevGrid.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.DevGrid_EditingControlShowing);
			this.DevGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DevGrid_KeyDown);
			this.DevGrid.SelectionChanged += new System.EventHandler(this.DevGrid_SelectionChanged);
			this.DevGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DevGrid_KeyUp);
			// 
			// Column1
			// 
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			this.Column1.DefaultCellStyle = dataGridViewCellStyle2;
			this.Column1.HeaderText = "Column1";
			this.Column1.MinimumWidth = 50;
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			// 
			// Column2
			// 
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			this.Column2.DefaultCellStyle = dataGridViewCellStyle3;
			this.Column2.HeaderText = "Column2";
			this.Column2.MinimumWidth = 70;
			this.Column2.Name = "Column2";
			this.Column2.ReadOnly = true;
			this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// Column3
			// 
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
			this.Column3.DefaultCellStyle = dataGridViewCellStyle4;
			this.Column3.HeaderText = "Column3";
			this.Column3.MinimumWidth = 40;
			this.Column3.Name = "Column3";
			this.Column3.ReadOnly = true;
			// 
			// Column4
			// 
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
			this.Column4.DefaultCellStyle = dataGridViewCellStyle5;
			this.Column4.HeaderText = "Column4";
			this.Column4.MinimumWidth = 70;
			this.Column4.Name = "Column4";
			this.Column4.ReadOnly = true;
			// 
			// Column5
			// 
			dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
			this.Column5.DefaultCellStyle = dataGridViewCellStyle6;
			this.Column5.HeaderText = "Column5";
			this.Column5.MinimumWidth = 70;
			this.Column5.Name = "Column5";
			this.Column5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// Column6
			// 
			dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
			this.Column6.DefaultCellStyle = dataGridViewCellStyle7;
			this.Column6.HeaderText = "Column6";
			this.Column6.Items.AddRange(new object[] {
			"Signed Decimal (16 bits)",
			"Hexadecimal (16 bits)",
			"Binary (16 bits)",
			"Signed Decimal (32 bits)",
			"Hexadecimal (32 bits)",
			"Binary (32 bits)"});
			this.Column6.MinimumWidth = 50;
			this.Column6.Name = "Column6";
			this.Column6.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.Column6.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// CheckBoxes
			// 
			dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle8.NullValue = false;
			this.CheckBoxes.DefaultCellStyle = dataGridViewCellStyle8;
			this.CheckBoxes.HeaderText = "CheckBoxes";
			this.CheckBoxes.MinimumWidth = 40;
			this.CheckBoxes.Name = "CheckBoxes";
			this.CheckBoxes.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.CheckBoxes.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// DevPopup
			// 
			this.DevPopup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.PopON,
			this.PopOFF,
			this.PopPulseUp,
			this.PopPulseDn,
			this.toolStripMenuItem1,
			this.PopChgVal,
			this.PopDigType,
			this.toolStripMenuItem2,
			this.PopDel,
			this.PopCut,
			this.PopCopy,
			this.PopPaste,
			this.PopAllClr,
			this.toolStripMenuItem3,
			this.PopDevCmt,
			this.PopItemShow,
			this.PopXForceSet});
			this.DevPopup.Name = "DevPopup";
			this.DevPopup.Size = new System.Drawing.Size(180, 330);
			// 
			// PopON
			// 
			this.PopON.Name = "PopON";
			this.PopON.Size = new System.Drawing.Size(179, 22);
			this.PopON.Text = "Set On";
			this.PopON.Click += new System.EventHandler(this.PopON_Click);
			// 
			// PopOFF
			// 
			this.PopOFF.Name = "PopOFF";
			this.PopOFF.Size = new System.Drawing.Size(179, 22);
			this.PopOFF.Text = "Set Off";
			this.PopOFF.Click += new System.EventHandler(this.PopOFF_Click);
			// 
			// PopPulseUp
			// 
			this.PopPulseUp.Name = "PopPulseUp";
			this.PopPulseUp.Size = new System.Drawing.Size(179, 22);
			this.PopPulseUp.Text = "Rising Pulse";
			this.PopPulseUp.Click += new System.EventHandler(this.PopPulseUp_Click);
			// 
			// PopPulseDn
			// 
			this.PopPulseDn.Name = "PopPulseDn";
			this.PopPulseDn.Size = new System.Drawing.Size(179, 22);
			this.PopPulseDn.Text = "Falling Pulse";
			this.PopPulseDn.Click += new System.EventHandler(this.PopPulseDn_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(176, 6);
			// 
			// PopChgVal
			// 
			this.PopChgVal.Name = "PopChgVal";
			this.PopChgVal.Size = new System.Drawing.Size(179, 22);
			this.PopChgVal.Text = "Enter Value";
			this.PopChgVal.Click += new System.EventHandler(this.PopChgVal_Click);
			// 
			// PopDigType
			// 
			this.PopDigType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.PopDeci,
			this.PopHexi,
			this.PopBin});
			this.PopDigType.Name = "PopDigType";
			this.PopDigType.Size = new System.Drawing.Size(179, 22);
			this.PopDigType.Text = "Data Format";
			// 
			// PopDeci
			// 
			this.PopDeci.Name = "PopDeci";
			this.PopDeci.Size = new System.Drawing.Size(145, 22);
			this.PopDeci.Text = "Signed Decimal";
			this.PopDeci.Click += new System.EventHandler(this.PopDeci_Click);
			// 
			// PopHexi
			// 
			this.PopHexi.Name = "PopHexi";
			this.PopHexi.Size = new System.Drawing.Size(145, 22);
			this.PopHexi.Text = "Hexadecimal";
			this.PopHexi.Click += new System.EventHandler(this.PopHexi_Click);
			// 
			// PopBin
			// 
			this.PopBin.Name = "PopBin";
			this.PopBin.Size = new System.Drawing.Size(145, 22);
			this.PopBin.Text = "Binary";
			this.PopBin.Click += new System.EventHandler(this.PopBin_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(176, 6);
			// 
			// PopDel
			// 
			this.PopDel.Name = "PopDel";
			this.PopDel.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.PopDel.Size = new System.Drawing.Size(179, 22);
			this.PopDel.Text = "Delete";
			this.PopDel.Click += new System.EventHandler(this.PopDel_Click);
			// 
			// PopCut
			// 
			this.PopCut.Name = "PopCut";
			this.PopCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
			this.PopCut.Size = new System.Drawing.Size(179, 22);
			this.PopCut.Text = "Cut";
			this.PopCut.Visible = false;
			// 
			// PopCopy
			// 
			this.PopCopy.Name = "PopCopy";
			this.PopCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.PopCopy.Size = new System.Drawing.Size(179, 22);
			this.PopCopy.Text = "Copy";
			this.PopCopy.Visible = false;
			this.PopCopy.Click += new System.EventHandler(this.PopCopy_Click);
			// 
			// PopPaste
			// 
			this.PopPaste.Name = "PopPaste";
			this.PopPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
			this.PopPaste.Size = new System.Drawing.Size(179, 22);
			this.PopPaste.Text = "Paste";
			this.PopPaste.Visible = false;
			this.PopPaste.Click += new System.EventHandler(this.PopPaste_Click);
			// 
			// PopAllClr
			// 
			this.PopAllClr.Name = "PopAllClr";
			this.PopAllClr.Size = new System.Drawing.Size(179, 22);
			this.PopAllClr.Text = "Clear All";
			this.PopAllClr.Click += new System.EventHandler(this.PopAllClr_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(176, 6);
			// 
			// PopDevCmt
			// 
			this.PopDevCmt.Name = "PopDevCmt";
			this.PopDevCmt.Size = new System.Drawing.Size(179, 22);
			this.PopDevCmt.Text = "Device Comment";
			this.PopDevCmt.Visible = false;
			// 
			// PopItemShow
			// 
			this.PopItemShow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.PopDevName,
			this.PopHint,
			this.PopDevState,
			this.PopSetVal,
			this.PopVal,
			this.PopType,
			this.bitsToolStripMenuItem});
			this.PopItemShow.Name = "PopItemShow";
			this.PopItemShow.Size = new System.Drawing.Size(179, 22);
			this.PopItemShow.Text = "View";
			this.PopItemShow.DropDownOpening += new System.EventHandler(this.PopItemShow_DropDownOpening);
			// 
			// PopDevName
			// 
			this.PopDevName.Checked = true;
			this.PopDevName.CheckState = System.Windows.Forms.CheckState.Checked;
			this.PopDevName.Name = "PopDevName";
			this.PopDevName.Size = new System.Drawing.Size(140, 22);
			this.PopDevName.Tag = "0";
			this.PopDevName.Text = "Device Name";
			this.PopDevName.Click += new System.EventHandler(this.PopDevName_Click);
			// 
			// PopHint
			// 
			this.PopHint.Checked = true;
			this.PopHint.CheckState = System.Windows.Forms.CheckState.Checked;
			this.PopHint.Name = "PopHint";
			this.PopHint.Size = new System.Drawing.Size(140, 22);
			this.PopHint.Tag = "1";
			this.PopHint.Text = "Comment";
			this.PopHint.Click += new System.EventHandler(this.PopDevName_Click);
			// 
			// PopDevState
			// 
			this.PopDevState.Checked = true;
			this.PopDevState.CheckState = System.Windows.Forms.CheckState.Checked;
			this.PopDevState.Name = "PopDevState";
			this.PopDevState.Size = new System.Drawing.Size(140, 22);
			this.PopDevState.Tag = "2";
			this.PopDevState.Text = "Device State";
			this.PopDevState.Click += new System.EventHandler(this.PopDevName_Click);
			// 
			// PopSetVal
			// 
			this.PopSetVal.Checked = true;
			this.PopSetVal.CheckState = System.Windows.Forms.CheckState.Checked;
			this.PopSetVal.Name = "PopSetVal";
			this.PopSetVal.Size = new System.Drawing.Size(140, 22);
			this.PopSetVal.Tag = "3";
			this.PopSetVal.Text = "T/C Set Value";
			this.PopSetVal.Click += new System.EventHandler(this.PopDevName_Click);
			// 
			// PopVal
			// 
			this.PopVal.Checked = true;
			this.PopVal.CheckState = System.Windows.Forms.CheckState.Checked;
			this.PopVal.Name = "PopVal";
			this.PopVal.Size = new System.Drawing.Size(140, 22);
			this.PopVal.Tag = "4";
			this.PopVal.Text = "Current Value";
			this.PopVal.Click += new System.EventHandler(this.PopDevName_Click);
			// 
			// PopType
			// 
			this.PopType.Checked = true;
			this.PopType.CheckState = System.Windows.Forms.CheckState.Checked;
			this.PopType.Name = "PopType";
			this.PopType.Size = new System.Drawing.Size(140, 22);
			this.PopType.Tag = "5";
			this.PopType.Text = "Format";
			this.PopType.Click += new System.EventHandler(this.PopDevName_Click);
			// 
			// bitsToolStripMenuItem
			// 
			this.bitsToolStripMenuItem.Checked = true;
			this.bitsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.bitsToolStripMenuItem.Name = "bitsToolStripMenuItem";
			this.bitsToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
			this.bitsToolStripMenuItem.Tag = "6";
			this.bitsToolStripMenuItem.Text = "32bits";
			this.bitsToolStripMenuItem.Click += new System.EventHandler(this.PopDevName_Click);
			// 
			// PopXForceSet
			// 
			this.PopXForceSet.Name = "PopXForceSet";
			this.PopXForceSet.Size = new System.Drawing.Size(179, 22);
			this.PopXForceSet.Text = "Force X inputs On/Off";
			// 
			// DevMoniDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = AppSettings.Settings.Default.DevMntLastSize;
			this.ContextMenuStrip = this.DevPopup;
			this.Controls.Add(this.DevGrid);
			this.DataBindings.Add(new System.Windows.Forms.Binding("Location", AppSettings.Settings.Default, "DevMntLastPosition", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.DataBindings.Add(new System.Windows.Forms.Binding("ClientSize", AppSettings.Settings.Default, "DevMntLastSize", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.DoubleBuffered = true;
			this.Location = AppSettings.Settings.Default.DevMntLastPosition;
			this.MinimumSize = new System.Drawing.Size(180, 50);
			this.Name = "DevMoniDlg";
			this.ShowInTaskbar = false;
			this.Text = "DevMoniDlg";
			this.Load += new System.EventHandler(this.DevMoniDlg_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DevMoniDlg_Paint);
			this.Shown += new System.EventHandler(this.DevMoniDlg_Shown);
			this.Activated += new System.EventHandler(this.DevMoniDlg_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DevMoniDlg_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.DevGrid)).EndInit();
			this.DevPopup.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		public System.Windows.Forms.DataGridView DevGrid;
		private System.Windows.Forms.ContextMenuStrip DevPopup;
		private System.Windows.Forms.ToolStripMenuItem PopON;
		private System.Windows.Forms.ToolStripMenuItem PopOFF;
		private System.Windows.Forms.ToolStripMenuItem PopPulseUp;
		private System.Windows.Forms.ToolStripMenuItem PopPulseDn;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem PopChgVal;
		private System.Windows.Forms.ToolStripMenuItem PopDigType;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem PopDel;
		private System.Windows.Forms.ToolStripMenuItem PopCut;
		private System.Windows.Forms.ToolStripMenuItem PopCopy;
		private System.Windows.Forms.ToolStripMenuItem PopPaste;
		private System.Windows.Forms.ToolStripMenuItem PopAllClr;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem PopDevCmt;
		private System.Windows.Forms.ToolStripMenuItem PopItemShow;
		private System.Windows.Forms.ToolStripMenuItem PopXForceSet;
		private System.Windows.Forms.ToolStripMenuItem PopDeci;
		private System.Windows.Forms.ToolStripMenuItem PopHexi;
		private System.Windows.Forms.ToolStripMenuItem PopBin;
		private System.Windows.Forms.ToolStripMenuItem PopDevName;
		private System.Windows.Forms.ToolStripMenuItem PopHint;
		private System.Windows.Forms.ToolStripMenuItem PopDevState;
		private System.Windows.Forms.ToolStripMenuItem PopSetVal;
		private System.Windows.Forms.ToolStripMenuItem PopVal;
		private System.Windows.Forms.ToolStripMenuItem PopType;
		private System.Windows.Forms.ToolStripMenuItem bitsToolStripMenuItem;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
		private System.Windows.Forms.DataGridViewComboBoxColumn Column6;
		private System.Windows.Forms.DataGridViewCheckBoxColumn CheckBoxes;
	}
}
