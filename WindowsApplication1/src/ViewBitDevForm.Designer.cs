namespace WindowsApplication1
{
    partial class ViewBitDevForm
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.OpenDlg = new System.Windows.Forms.OpenFileDialog();
            this.SaveDlg = new System.Windows.Forms.SaveFileDialog();
            this.PopupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.PopSetOn = new System.Windows.Forms.ToolStripMenuItem();
            this.PopSetOff = new System.Windows.Forms.ToolStripMenuItem();
            this.PopExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.BitGrid = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CommBtn = new System.Windows.Forms.Button();
            this.BitPgCtrl = new System.Windows.Forms.TabControl();
            this.Y_Sheet = new System.Windows.Forms.TabPage();
            this.M_Sheet = new System.Windows.Forms.TabPage();
            this.A_Sheet = new System.Windows.Forms.TabPage();
            this.T_Sheet = new System.Windows.Forms.TabPage();
            this.C_Sheet = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ImportBtn = new System.Windows.Forms.Button();
            this.ExportBtn = new System.Windows.Forms.Button();
            this.PopupMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BitGrid)).BeginInit();
            this.BitPgCtrl.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // OpenDlg
            // 
            this.OpenDlg.DefaultExt = "dvb";
            this.OpenDlg.FileName = "openFileDialog1";
            this.OpenDlg.Filter = "Bit data file (*.dvb)|*.dvb";
            this.OpenDlg.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenDlg_FileOk);
            // 
            // SaveDlg
            // 
            this.SaveDlg.DefaultExt = "dvb";
            this.SaveDlg.Filter = "Bit data file (*.dvb)|*.dvb";
            this.SaveDlg.FileOk += new System.ComponentModel.CancelEventHandler(this.SaveDlg_FileOk);
            // 
            // PopupMenu
            // 
            this.PopupMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PopSetOn,
            this.PopSetOff,
            this.PopExcel});
            this.PopupMenu.Name = "PopupMenu";
            this.PopupMenu.Size = new System.Drawing.Size(153, 92);
            // 
            // PopSetOn
            // 
            this.PopSetOn.Name = "PopSetOn";
            this.PopSetOn.Size = new System.Drawing.Size(152, 22);
            this.PopSetOn.Text = "Set on";
            this.PopSetOn.Click += new System.EventHandler(this.PopSetOn_Click);
            // 
            // PopSetOff
            // 
            this.PopSetOff.Name = "PopSetOff";
            this.PopSetOff.Size = new System.Drawing.Size(152, 22);
            this.PopSetOff.Text = "Set off";
            this.PopSetOff.Click += new System.EventHandler(this.PopSetOff_Click);
            // 
            // PopExcel
            // 
            this.PopExcel.Name = "PopExcel";
            this.PopExcel.Size = new System.Drawing.Size(152, 22);
            this.PopExcel.Text = "Export to Excel";
            this.PopExcel.Visible = false;
            // 
            // BitGrid
            // 
            this.BitGrid.AllowUserToAddRows = false;
            this.BitGrid.AllowUserToDeleteRows = false;
            this.BitGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.BitGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            columnHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            columnHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeaderStyle.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            columnHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.BitGrid.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            this.BitGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.BitGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5,
            this.Column6,
            this.Column7,
            this.Column8,
            this.Column9,
            this.Column10});
            this.BitGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BitGrid.Location = new System.Drawing.Point(0, 40);
            this.BitGrid.Name = "BitGrid";
            this.BitGrid.ReadOnly = true;
            rowHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            rowHeaderStyle.BackColor = System.Drawing.SystemColors.ControlDark;
            rowHeaderStyle.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            rowHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.BitGrid.RowHeadersDefaultCellStyle = rowHeaderStyle;
            this.BitGrid.RowHeadersWidth = 60;
            rowsStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.BitGrid.RowsDefaultCellStyle = rowsStyle;
            this.BitGrid.RowTemplate.Height = 24;
            this.BitGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.BitGrid.Size = new System.Drawing.Size(392, 237);
            this.BitGrid.TabIndex = 3;
            this.BitGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.BitGrid_CellDoubleClick);
            this.BitGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.BitGrid_CellClick);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.HeaderText = "+0";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "+1";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column3.HeaderText = "+2";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column4
            // 
            this.Column4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column4.HeaderText = "+3";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column5.HeaderText = "+4";
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            this.Column5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column6
            // 
            this.Column6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column6.HeaderText = "+5";
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            this.Column6.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column7
            // 
            this.Column7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column7.HeaderText = "+6";
            this.Column7.Name = "Column7";
            this.Column7.ReadOnly = true;
            this.Column7.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column8
            // 
            this.Column8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column8.HeaderText = "+7";
            this.Column8.Name = "Column8";
            this.Column8.ReadOnly = true;
            this.Column8.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column9
            // 
            this.Column9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column9.HeaderText = "+8";
            this.Column9.Name = "Column9";
            this.Column9.ReadOnly = true;
            this.Column9.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column10
            // 
            this.Column10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column10.HeaderText = "+9";
            this.Column10.Name = "Column10";
            this.Column10.ReadOnly = true;
            this.Column10.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CommBtn
            // 
            this.CommBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CommBtn.Location = new System.Drawing.Point(351, 3);
            this.CommBtn.Name = "CommBtn";
            this.CommBtn.Size = new System.Drawing.Size(70, 32);
            this.CommBtn.TabIndex = 1;
            this.CommBtn.Text = "Transfer";
            this.CommBtn.UseVisualStyleBackColor = true;
            this.CommBtn.Click += new System.EventHandler(this.CommBtn_Click);
            // 
            // BitPgCtrl
            // 
            this.BitPgCtrl.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.BitPgCtrl.Controls.Add(this.Y_Sheet);
            this.BitPgCtrl.Controls.Add(this.M_Sheet);
            this.BitPgCtrl.Controls.Add(this.A_Sheet);
            this.BitPgCtrl.Controls.Add(this.T_Sheet);
            this.BitPgCtrl.Controls.Add(this.C_Sheet);
            this.BitPgCtrl.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BitPgCtrl.HotTrack = true;
            this.BitPgCtrl.Location = new System.Drawing.Point(3, 7);
            this.BitPgCtrl.Name = "BitPgCtrl";
            this.BitPgCtrl.SelectedIndex = 0;
            this.BitPgCtrl.Size = new System.Drawing.Size(329, 26);
            this.BitPgCtrl.TabIndex = 0;
            this.BitPgCtrl.SelectedIndexChanged += new System.EventHandler(this.BitPgCtrl_SelectedIndexChanged);
            // 
            // Y_Sheet
            // 
            this.Y_Sheet.Location = new System.Drawing.Point(4, 27);
            this.Y_Sheet.Name = "Y_Sheet";
            this.Y_Sheet.Size = new System.Drawing.Size(321, 0);
            this.Y_Sheet.TabIndex = 1;
            this.Y_Sheet.Text = "Y Status";
            this.Y_Sheet.UseVisualStyleBackColor = true;
            // 
            // M_Sheet
            // 
            this.M_Sheet.Location = new System.Drawing.Point(4, 27);
            this.M_Sheet.Name = "M_Sheet";
            this.M_Sheet.Padding = new System.Windows.Forms.Padding(3);
            this.M_Sheet.Size = new System.Drawing.Size(321, 0);
            this.M_Sheet.TabIndex = 0;
            this.M_Sheet.Text = "M Status";
            this.M_Sheet.UseVisualStyleBackColor = true;
            // 
            // A_Sheet
            // 
            this.A_Sheet.Location = new System.Drawing.Point(4, 27);
            this.A_Sheet.Name = "A_Sheet";
            this.A_Sheet.Size = new System.Drawing.Size(321, 0);
            this.A_Sheet.TabIndex = 4;
            this.A_Sheet.Text = "A Status";
            this.A_Sheet.UseVisualStyleBackColor = true;
            // 
            // T_Sheet
            // 
            this.T_Sheet.Location = new System.Drawing.Point(4, 27);
            this.T_Sheet.Name = "T_Sheet";
            this.T_Sheet.Size = new System.Drawing.Size(321, 0);
            this.T_Sheet.TabIndex = 2;
            this.T_Sheet.Text = "T Status";
            this.T_Sheet.UseVisualStyleBackColor = true;
            // 
            // C_Sheet
            // 
            this.C_Sheet.Location = new System.Drawing.Point(4, 27);
            this.C_Sheet.Name = "C_Sheet";
            this.C_Sheet.Size = new System.Drawing.Size(321, 0);
            this.C_Sheet.TabIndex = 3;
            this.C_Sheet.Text = "C Status";
            this.C_Sheet.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.ImportBtn);
            this.panel1.Controls.Add(this.ExportBtn);
            this.panel1.Controls.Add(this.BitPgCtrl);
            this.panel1.Controls.Add(this.CommBtn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(392, 40);
            this.panel1.TabIndex = 4;
            // 
            // ImportBtn
            // 
            this.ImportBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ImportBtn.Location = new System.Drawing.Point(462, 4);
            this.ImportBtn.Name = "ImportBtn";
            this.ImportBtn.Size = new System.Drawing.Size(67, 32);
            this.ImportBtn.TabIndex = 4;
            this.ImportBtn.Text = "Import";
            this.ImportBtn.UseVisualStyleBackColor = true;
            this.ImportBtn.Click += new System.EventHandler(this.ImportBtn_Click);
            // 
            // ExportBtn
            // 
            this.ExportBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ExportBtn.Location = new System.Drawing.Point(535, 4);
            this.ExportBtn.Name = "ExportBtn";
            this.ExportBtn.Size = new System.Drawing.Size(67, 33);
            this.ExportBtn.TabIndex = 3;
            this.ExportBtn.Text = "Export";
            this.ExportBtn.UseVisualStyleBackColor = true;
            this.ExportBtn.Click += new System.EventHandler(this.ExportBtn_Click);
            // 
            // ViewBitDevForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = AppSettings.Settings.Default.ViewBitLastSize;
            this.ContextMenuStrip = this.PopupMenu;
            this.Controls.Add(this.BitGrid);
            this.Controls.Add(this.panel1);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", AppSettings.Settings.Default, "ViewBitLastPosition", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.DataBindings.Add(new System.Windows.Forms.Binding("ClientSize", AppSettings.Settings.Default, "ViewBitLastSize", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.Location = AppSettings.Settings.Default.ViewBitLastPosition;
            this.Name = "ViewBitDevForm";
            this.Text = "Device Status";
            this.Load += new System.EventHandler(this.ViewBitDev_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ViewBitDev_Paint);
            this.Shown += new System.EventHandler(this.ViewBitDev_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ViewBitDev_FormClosing);
            this.PopupMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BitGrid)).EndInit();
            this.BitPgCtrl.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.OpenFileDialog OpenDlg;
        private System.Windows.Forms.SaveFileDialog SaveDlg;
        private System.Windows.Forms.ContextMenuStrip PopupMenu;
        private System.Windows.Forms.ToolStripMenuItem PopSetOn;
        private System.Windows.Forms.ToolStripMenuItem PopSetOff;
        private System.Windows.Forms.ToolStripMenuItem PopExcel;
        private System.Windows.Forms.DataGridView BitGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column7;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column8;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column9;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column10;
        private System.Windows.Forms.Button CommBtn;
        private System.Windows.Forms.TabControl BitPgCtrl;
        private System.Windows.Forms.TabPage Y_Sheet;
        private System.Windows.Forms.TabPage M_Sheet;
        private System.Windows.Forms.TabPage A_Sheet;
        private System.Windows.Forms.TabPage T_Sheet;
        private System.Windows.Forms.TabPage C_Sheet;
        private System.Windows.Forms.Panel panel1;
        internal System.Windows.Forms.Button ImportBtn;
        private System.Windows.Forms.Button ExportBtn;
    }
}
