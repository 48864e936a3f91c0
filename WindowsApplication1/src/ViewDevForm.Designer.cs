using System;
using System.Collections.Generic;

namespace WindowsApplication1
{
    partial class ViewDevForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.PgContrl = new System.Windows.Forms.TabControl();
            this.DDev = new System.Windows.Forms.TabPage();
            this.CDev = new System.Windows.Forms.TabPage();
            this.C32Dev = new System.Windows.Forms.TabPage();
            this.TDev = new System.Windows.Forms.TabPage();
            this.DigLenGp = new System.Windows.Forms.GroupBox();
            this.DigLenGp2 = new System.Windows.Forms.RadioButton();
            this.DigLenGp1 = new System.Windows.Forms.RadioButton();
            this.DigTypeGp = new System.Windows.Forms.GroupBox();
            this.DigTypeGp4 = new System.Windows.Forms.RadioButton();
            this.DigTypeGp3 = new System.Windows.Forms.RadioButton();
            this.DigTypeGp2 = new System.Windows.Forms.RadioButton();
            this.DigTypeGp1 = new System.Windows.Forms.RadioButton();
            this.CommBtn = new System.Windows.Forms.Button();
            this.ClearAllBtn = new System.Windows.Forms.Button();
            this.RegGrid = new System.Windows.Forms.DataGridView();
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
            this.OpenDlg = new System.Windows.Forms.OpenFileDialog();
            this.SaveDlg = new System.Windows.Forms.SaveFileDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ExportBtn = new System.Windows.Forms.Button();
            this.ImportBtn = new System.Windows.Forms.Button();
            this.PopMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.PopSelAll = new System.Windows.Forms.ToolStripMenuItem();
            this.PopSetToZero = new System.Windows.Forms.ToolStripMenuItem();
            this.PopExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.PgContrl.SuspendLayout();
            this.DigLenGp.SuspendLayout();
            this.DigTypeGp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RegGrid)).BeginInit();
            this.panel1.SuspendLayout();
            this.PopMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // PgContrl
            // 
            this.PgContrl.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.PgContrl.Controls.Add(this.DDev);
            this.PgContrl.Controls.Add(this.CDev);
            this.PgContrl.Controls.Add(this.C32Dev);
            this.PgContrl.Controls.Add(this.TDev);
            this.PgContrl.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.PgContrl.HotTrack = true;
            this.PgContrl.ItemSize = new System.Drawing.Size(100, 30);
            this.PgContrl.Location = new System.Drawing.Point(3, 3);
            this.PgContrl.Name = "PgContrl";
            this.PgContrl.SelectedIndex = 0;
            this.PgContrl.Size = new System.Drawing.Size(329, 34);
            this.PgContrl.TabIndex = 0;
            this.PgContrl.SelectedIndexChanged += new System.EventHandler(this.PgContrl_SelectedIndexChanged);
            // 
            // DDev
            // 
            this.DDev.Location = new System.Drawing.Point(4, 34);
            this.DDev.Name = "DDev";
            this.DDev.Padding = new System.Windows.Forms.Padding(3);
            this.DDev.Size = new System.Drawing.Size(321, 0);
            this.DDev.TabIndex = 0;
            this.DDev.Text = "D Register";
            this.DDev.UseVisualStyleBackColor = true;
            // 
            // CDev
            // 
            this.CDev.Location = new System.Drawing.Point(4, 34);
            this.CDev.Name = "CDev";
            this.CDev.Padding = new System.Windows.Forms.Padding(3);
            this.CDev.Size = new System.Drawing.Size(321, 0);
            this.CDev.TabIndex = 1;
            this.CDev.Text = "C Register";
            this.CDev.UseVisualStyleBackColor = true;
            // 
            // C32Dev
            // 
            this.C32Dev.Location = new System.Drawing.Point(4, 34);
            this.C32Dev.Name = "C32Dev";
            this.C32Dev.Size = new System.Drawing.Size(321, 0);
            this.C32Dev.TabIndex = 2;
            this.C32Dev.Text = "C Register(32bits)";
            this.C32Dev.UseVisualStyleBackColor = true;
            // 
            // TDev
            // 
            this.TDev.Location = new System.Drawing.Point(4, 34);
            this.TDev.Name = "TDev";
            this.TDev.Size = new System.Drawing.Size(321, 0);
            this.TDev.TabIndex = 3;
            this.TDev.Text = "T Register";
            this.TDev.UseVisualStyleBackColor = true;
            // 
            // DigLenGp
            // 
            this.DigLenGp.Controls.Add(this.DigLenGp2);
            this.DigLenGp.Controls.Add(this.DigLenGp1);
            this.DigLenGp.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DigLenGp.Location = new System.Drawing.Point(3, 39);
            this.DigLenGp.Name = "DigLenGp";
            this.DigLenGp.Size = new System.Drawing.Size(129, 41);
            this.DigLenGp.TabIndex = 1;
            this.DigLenGp.TabStop = false;
            this.DigLenGp.Text = "Data Length";
            // 
            // DigLenGp2
            // 
            this.DigLenGp2.AutoSize = true;
            this.DigLenGp2.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.DigLenGp2.Location = new System.Drawing.Point(65, 20);
            this.DigLenGp2.Name = "DigLenGp2";
            this.DigLenGp2.Size = new System.Drawing.Size(53, 16);
            this.DigLenGp2.TabIndex = 1;
            this.DigLenGp2.Text = "32Bits";
            this.DigLenGp2.UseVisualStyleBackColor = true;
            this.DigLenGp2.CheckedChanged += new System.EventHandler(this.DigLenGp1_CheckChanged);
            // 
            // DigLenGp1
            // 
            this.DigLenGp1.AutoSize = true;
            this.DigLenGp1.Checked = true;
            this.DigLenGp1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.DigLenGp1.Location = new System.Drawing.Point(6, 20);
            this.DigLenGp1.Name = "DigLenGp1";
            this.DigLenGp1.Size = new System.Drawing.Size(53, 16);
            this.DigLenGp1.TabIndex = 0;
            this.DigLenGp1.TabStop = true;
            this.DigLenGp1.Text = "16Bits";
            this.DigLenGp1.UseVisualStyleBackColor = true;
            this.DigLenGp1.CheckedChanged += new System.EventHandler(this.DigLenGp1_CheckChanged);
            // 
            // DigTypeGp
            // 
            this.DigTypeGp.Controls.Add(this.DigTypeGp4);
            this.DigTypeGp.Controls.Add(this.DigTypeGp3);
            this.DigTypeGp.Controls.Add(this.DigTypeGp2);
            this.DigTypeGp.Controls.Add(this.DigTypeGp1);
            this.DigTypeGp.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.DigTypeGp.Location = new System.Drawing.Point(138, 39);
            this.DigTypeGp.Name = "DigTypeGp";
            this.DigTypeGp.Size = new System.Drawing.Size(280, 41);
            this.DigTypeGp.TabIndex = 2;
            this.DigTypeGp.TabStop = false;
            this.DigTypeGp.Text = "Data Format";
            // 
            // DigTypeGp4
            // 
            this.DigTypeGp4.AutoSize = true;
            this.DigTypeGp4.Location = new System.Drawing.Point(224, 18);
            this.DigTypeGp4.Name = "DigTypeGp4";
            this.DigTypeGp4.Size = new System.Drawing.Size(46, 16);
            this.DigTypeGp4.TabIndex = 4;
            this.DigTypeGp4.TabStop = true;
            this.DigTypeGp4.Text = "Float";
            this.DigTypeGp4.UseVisualStyleBackColor = true;
            this.DigTypeGp4.CheckedChanged += new System.EventHandler(this.DigLenGp1_CheckChanged);
            // 
            // DigTypeGp3
            // 
            this.DigTypeGp3.AutoSize = true;
            this.DigTypeGp3.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.DigTypeGp3.Location = new System.Drawing.Point(162, 19);
            this.DigTypeGp3.Name = "DigTypeGp3";
            this.DigTypeGp3.Size = new System.Drawing.Size(55, 16);
            this.DigTypeGp3.TabIndex = 3;
            this.DigTypeGp3.Tag = "2";
            this.DigTypeGp3.Text = "Binary";
            this.DigTypeGp3.UseVisualStyleBackColor = true;
            this.DigTypeGp3.CheckedChanged += new System.EventHandler(this.DigLenGp1_CheckChanged);
            // 
            // DigTypeGp2
            // 
            this.DigTypeGp2.AutoSize = true;
            this.DigTypeGp2.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.DigTypeGp2.Location = new System.Drawing.Point(73, 19);
            this.DigTypeGp2.Name = "DigTypeGp2";
            this.DigTypeGp2.Size = new System.Drawing.Size(83, 16);
            this.DigTypeGp2.TabIndex = 2;
            this.DigTypeGp2.Tag = "1";
            this.DigTypeGp2.Text = "Hexadecimal";
            this.DigTypeGp2.UseVisualStyleBackColor = true;
            this.DigTypeGp2.CheckedChanged += new System.EventHandler(this.DigLenGp1_CheckChanged);
            // 
            // DigTypeGp1
            // 
            this.DigTypeGp1.AutoSize = true;
            this.DigTypeGp1.Checked = true;
            this.DigTypeGp1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.DigTypeGp1.Location = new System.Drawing.Point(6, 20);
            this.DigTypeGp1.Name = "DigTypeGp1";
            this.DigTypeGp1.Size = new System.Drawing.Size(61, 16);
            this.DigTypeGp1.TabIndex = 1;
            this.DigTypeGp1.TabStop = true;
            this.DigTypeGp1.Tag = "0";
            this.DigTypeGp1.Text = "Decimal";
            this.DigTypeGp1.UseVisualStyleBackColor = true;
            this.DigTypeGp1.CheckedChanged += new System.EventHandler(this.DigLenGp1_CheckChanged);
            // 
            // CommBtn
            // 
            this.CommBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CommBtn.Location = new System.Drawing.Point(338, 3);
            this.CommBtn.Name = "CommBtn";
            this.CommBtn.Size = new System.Drawing.Size(58, 31);
            this.CommBtn.TabIndex = 3;
            this.CommBtn.Text = "Transfer";
            this.CommBtn.UseVisualStyleBackColor = true;
            this.CommBtn.Click += new System.EventHandler(this.CommBtn_Click);
            // 
            // ClearAllBtn
            // 
            this.ClearAllBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ClearAllBtn.Location = new System.Drawing.Point(402, 3);
            this.ClearAllBtn.Name = "ClearAllBtn";
            this.ClearAllBtn.Size = new System.Drawing.Size(57, 31);
            this.ClearAllBtn.TabIndex = 4;
            this.ClearAllBtn.Text = "Reset All";
            this.ClearAllBtn.UseVisualStyleBackColor = true;
            this.ClearAllBtn.Click += new System.EventHandler(this.ClearAllBtn_Click);
            // 
            // RegGrid
            // 
            this.RegGrid.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.RegGrid.AllowUserToAddRows = false;
            this.RegGrid.AllowUserToDeleteRows = false;
            this.RegGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.AppWorkspace;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.RegGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.RegGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.RegGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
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
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.RegGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.RegGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RegGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.RegGrid.Location = new System.Drawing.Point(0, 82);
            this.RegGrid.Name = "RegGrid";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.RegGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.RegGrid.RowHeadersWidth = 60;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.White;
            this.RegGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.RegGrid.RowTemplate.Height = 24;
            this.RegGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.RegGrid.Size = new System.Drawing.Size(552, 438);
            this.RegGrid.TabIndex = 6;
            this.RegGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.RegGrid_CellValidating);
            this.RegGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.RegGrid_CellEndEdit);
            this.RegGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.RegGrid_CellClick);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.HeaderText = "+0";
            this.Column1.Name = "Column1";
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "+1";
            this.Column2.Name = "Column2";
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column3.HeaderText = "+2";
            this.Column3.Name = "Column3";
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column4
            // 
            this.Column4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column4.HeaderText = "+3";
            this.Column4.Name = "Column4";
            this.Column4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column5.HeaderText = "+4";
            this.Column5.Name = "Column5";
            this.Column5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column6
            // 
            this.Column6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column6.HeaderText = "+5";
            this.Column6.Name = "Column6";
            this.Column6.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column7
            // 
            this.Column7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column7.HeaderText = "+6";
            this.Column7.Name = "Column7";
            this.Column7.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column8
            // 
            this.Column8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column8.HeaderText = "+7";
            this.Column8.Name = "Column8";
            this.Column8.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column9
            // 
            this.Column9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column9.HeaderText = "+8";
            this.Column9.Name = "Column9";
            this.Column9.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column10
            // 
            this.Column10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column10.DefaultCellStyle = dataGridViewCellStyle5;
            this.Column10.HeaderText = "+9";
            this.Column10.Name = "Column10";
            this.Column10.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // OpenDlg
            // 
            this.OpenDlg.DefaultExt = "dvl";
            this.OpenDlg.FileName = "openFileDialog1";
            this.OpenDlg.Filter = "Register data file (*.dvl)|*.dvl|Register data file (*.dvl)|*.dvl";
            this.OpenDlg.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenDlg_FileOk);
            // 
            // SaveDlg
            // 
            this.SaveDlg.DefaultExt = "dvl";
            this.SaveDlg.Filter = "Register data file (*.dvl)|*.dvl";
            this.SaveDlg.FileOk += new System.ComponentModel.CancelEventHandler(this.SaveDlg_FileOk);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.ExportBtn);
            this.panel1.Controls.Add(this.ImportBtn);
            this.panel1.Controls.Add(this.CommBtn);
            this.panel1.Controls.Add(this.PgContrl);
            this.panel1.Controls.Add(this.DigLenGp);
            this.panel1.Controls.Add(this.DigTypeGp);
            this.panel1.Controls.Add(this.ClearAllBtn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(552, 82);
            this.panel1.TabIndex = 7;
            // 
            // ExportBtn
            // 
            this.ExportBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ExportBtn.Location = new System.Drawing.Point(482, 37);
            this.ExportBtn.Name = "ExportBtn";
            this.ExportBtn.Size = new System.Drawing.Size(57, 31);
            this.ExportBtn.TabIndex = 6;
            this.ExportBtn.Text = "Export";
            this.ExportBtn.UseVisualStyleBackColor = true;
            this.ExportBtn.Click += new System.EventHandler(this.ExportBtn_Click);
            // 
            // ImportBtn
            // 
            this.ImportBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ImportBtn.Location = new System.Drawing.Point(482, 3);
            this.ImportBtn.Name = "ImportBtn";
            this.ImportBtn.Size = new System.Drawing.Size(57, 31);
            this.ImportBtn.TabIndex = 5;
            this.ImportBtn.Text = "Import";
            this.ImportBtn.UseVisualStyleBackColor = true;
            this.ImportBtn.Click += new System.EventHandler(this.ImportBtn_Click);
            // 
            // PopMenu
            // 
            this.PopMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PopSelAll,
            this.PopSetToZero,
            this.PopExcel});
            this.PopMenu.Name = "PopMenu";
            this.PopMenu.Size = new System.Drawing.Size(153, 92);
            this.PopMenu.Text = "Select All";
            // 
            // PopSelAll
            // 
            this.PopSelAll.Name = "PopSelAll";
            this.PopSelAll.Size = new System.Drawing.Size(152, 22);
            this.PopSelAll.Text = "Select All";
            this.PopSelAll.Click += new System.EventHandler(this.PopSelAll_Click);
            // 
            // PopSetToZero
            // 
            this.PopSetToZero.Name = "PopSetToZero";
            this.PopSetToZero.Size = new System.Drawing.Size(152, 22);
            this.PopSetToZero.Text = "Reset to 0";
            this.PopSetToZero.Click += new System.EventHandler(this.PopSetToZero_Click);
            // 
            // PopExcel
            // 
            this.PopExcel.Name = "PopExcel";
            this.PopExcel.Size = new System.Drawing.Size(152, 22);
            this.PopExcel.Text = "Export to Excel";
            this.PopExcel.Visible = false;
            // 
            // ViewDevForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = global::WindowsApplication1.AppSettings.Settings.Default.ViewRegLastSize;
            this.ContextMenuStrip = this.PopMenu;
            this.Controls.Add(this.RegGrid);
            this.Controls.Add(this.panel1);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::WindowsApplication1.AppSettings.Settings.Default, "ViewRegLastPosition", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.DataBindings.Add(new System.Windows.Forms.Binding("ClientSize", global::WindowsApplication1.AppSettings.Settings.Default, "ViewRegLastSize", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.Location = global::WindowsApplication1.AppSettings.Settings.Default.ViewRegLastPosition;
            this.Name = "ViewDevForm";
            this.Text = "Device Values";
            this.Load += new System.EventHandler(this.ViewDev_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ViewDevForm_Paint);
            this.Shown += new System.EventHandler(this.ViewDev_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ViewDev_FormClosing);
            this.PgContrl.ResumeLayout(false);
            this.DigLenGp.ResumeLayout(false);
            this.DigLenGp.PerformLayout();
            this.DigTypeGp.ResumeLayout(false);
            this.DigTypeGp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RegGrid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.PopMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl PgContrl;
        private System.Windows.Forms.TabPage DDev;
        private System.Windows.Forms.TabPage CDev;
        private System.Windows.Forms.GroupBox DigLenGp;
        private System.Windows.Forms.GroupBox DigTypeGp;
        private System.Windows.Forms.RadioButton DigLenGp2;
        private System.Windows.Forms.RadioButton DigLenGp1;
        private System.Windows.Forms.RadioButton DigTypeGp3;
        private System.Windows.Forms.RadioButton DigTypeGp2;
        private System.Windows.Forms.RadioButton DigTypeGp1;
        private System.Windows.Forms.TabPage C32Dev;
        private System.Windows.Forms.TabPage TDev;
        private System.Windows.Forms.Button CommBtn;
        private System.Windows.Forms.Button ClearAllBtn;
        private System.Windows.Forms.DataGridView RegGrid;
        private System.Windows.Forms.OpenFileDialog OpenDlg;
        private System.Windows.Forms.SaveFileDialog SaveDlg;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ContextMenuStrip PopMenu;
        private System.Windows.Forms.ToolStripMenuItem PopSelAll;
        private System.Windows.Forms.ToolStripMenuItem PopSetToZero;
        private System.Windows.Forms.ToolStripMenuItem PopExcel;
        private System.Windows.Forms.RadioButton DigTypeGp4;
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
        private System.Windows.Forms.Button ExportBtn;
        internal System.Windows.Forms.Button ImportBtn;
    }
}
