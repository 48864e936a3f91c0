/*
 * Shows a list of monitored devices in a grid, each named by a letter (X, Y, M, T, C, D, V or Z)
 * and a number. Its rows mirror the 8-char entries of MainData.DevMoniDisp: chars 0-5 hold the
 * name padded with '\0', char 6 the width code and char 7 the format code, and MainData.DevMonipt
 * counts the entries in use. DevMoniDlg_Shown builds the rows from those entries, and each Paint
 * calls DevMonitorDisplay to refill only the visible rows from MainF.TransData. Edits, menu
 * commands and keys write back to DevMoniDisp; while monitoring, width changes, deletes and pastes
 * rebuild the transfer's device list and restart its timer. Bit commands go through MainF.BitSet
 * and value edits through MainF.ValSet, by filling their fields and calling their OK handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsApplication1
{
	public partial class DevMoniDlg : Form
	{
		/// <summary>
		/// Format codes kept in char 7 of a DevMoniDisp entry. The format cell (column 5) holds the
		/// matching int, so '0' pairs with 0, '1' with 1 and '2' with 2, the same order as the rows
		/// of dt.
		/// </summary>
		public char Dig_Deci = '0';
		public char Dig_Hex = '1';
		public char Dig_Bin = '2';
		/// <summary>
		/// Width codes kept in char 6 of a DevMoniDisp entry, mirrored by the check box in column
		/// 6: '1' is checked (32 bits), '0' unchecked (16 bits).
		/// </summary>
		public char Bit_32 = '1';
		public char Bit_16 = '0';

		CodeTransfer CTrans = new CodeTransfer();
		Memoper memoper = new Memoper();
		DigTest digtest = new DigTest();

		public MainForm MainF;
		/// <summary>
		/// Created on first need by the key, double-click and paste handlers, then reused; the
		/// designer's Dispose disposes it with the form.
		/// </summary>
		DevMoniInput MoniInput;

		/// <summary>
		/// Holds 8-char copies of DevMoniDisp entries, one per distinct selected row, filled by
		/// PopCopy_Click and written back by PopPaste_Click.
		/// </summary>
		ArrayList CopyBlkList = new ArrayList();
		DataTable dt;
		private ComboBox combo;
		/// <summary>
		/// Last vertical scroll value seen by DevMoniDlg_Paint, so a change can be detected between
		/// paints.
		/// </summary>
		int OldVertPos;
		public char DeviceLen;
		public char DeviceFormat;
		/// <summary>
		/// A cell's value as it was when its edit began; DevGrid_CellEndEdit puts it back when a
		/// new name is rejected or a value is left empty.
		/// </summary>
		object BackupStr;

		public DevMoniDlg(MainForm mainform)
		{
			// The style flags are set after InitializeComponent, so they apply to the built form;
			// the menu font then replaces the designer's font.
			this.InitializeComponent();
			this.MainF = mainform;

			//Setting of the screen
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.UpdateStyles();
			this.SetStyle(ControlStyles.ResizeRedraw, true);

			Font = SystemInformation.MenuFont;
		}

		/// <summary>
		/// Two main-form menu items are disabled while this form is loaded.
		/// </summary>
		private void DevMoniDlg_Load(object sender, EventArgs e)
		{
			MainF.MmTrans.Enabled = false;
			MainF.MmPassWd.Enabled = false;

			MainF.WindowReOpenState(this);
		}

		/// <summary>
		/// Each time the form gains focus it sets the shared dialog state, refreshes the main menus
		/// and puts the insert/overwrite message and the force-X button back in step with MainData.
		/// </summary>
		private void DevMoniDlg_Activated(object sender, EventArgs e)
		{
			//Dialog state
			MainData.EdDlgFlag = 7;
			MainF.PLCMenuInit(true);

			//Showing the input state in and status bar
			MainF.StaBar.Items[1].Text = "";

			// Status item 1 shows MsgList[28] in insert mode and MsgList[29] otherwise; the Insert
			// key in DevGrid_KeyDown switches between the same two.
			if (MainData.InsertMode == true)
			{
				MainF.StaBar.Items[1].Text = MainData.MsgList[28].ToString();
			}
			else
			{
				MainF.StaBar.Items[1].Text = MainData.MsgList[29].ToString();
			}
			//Force Setting state
			if (MainData.ForceX_Flag == true)
			{
				MainF.BnForceX.Checked = true;
			}
			else
			{
				MainF.BnForceX.Checked = false;
			}
		}


		private void DevMoniDlg_Shown(object sender, EventArgs e)
		{
			#region Grid Column Name Setting
			DevGrid.Columns[0].HeaderText = MainData.MsgList[7].ToString();
			DevGrid.Columns[1].HeaderText = MainData.MsgList[3].ToString();
			DevGrid.Columns[2].HeaderText = MainData.MsgList[8].ToString();
			DevGrid.Columns[3].HeaderText = MainData.MsgList[9].ToString();
			DevGrid.Columns[4].HeaderText = MainData.MsgList[10].ToString();
			DevGrid.Columns[5].HeaderText = MainData.MsgList[12].ToString();
			DevGrid.Columns[6].HeaderText = MainData.MsgList[523].ToString();
			#endregion

			// Starts on the first cell so CurrentRow is set for the row count shown at the end.
			DevGrid.CurrentCell = DevGrid[0, 0];
			// The value, format and width columns are not read-only, as Mono edits no cell of a
			// read-only column: each row's cells are locked by its device, the blank row's here.
			DevGrid[4, DevGrid.NewRowIndex].ReadOnly = true;
			DevGrid[5, DevGrid.NewRowIndex].ReadOnly = true;
			DevGrid[6, DevGrid.NewRowIndex].ReadOnly = true;
			
			// The format column's items come from this table, so its cells hold the ints 0-2,
			// which other handlers cast with (int).
			dt = new DataTable();
			dt.Columns.Add("Value", typeof(int));
			dt.Columns.Add("Display", typeof(string));
			dt.Rows.Add(0, MainData.MsgList[4].ToString());
			dt.Rows.Add(1, MainData.MsgList[5].ToString());
			dt.Rows.Add(2, MainData.MsgList[6].ToString());
			DataGridViewComboBoxColumn col = DevGrid.Columns[5] as DataGridViewComboBoxColumn;
			col.DisplayMember = "Display";
			col.ValueMember = "Value";
			col.DataSource = dt;
			// Mono shows a combo cell's value, not the text of it; the text is given here.
			DevGrid.CellFormatting += (s, cell) =>
			{
				if (cell.ColumnIndex == 5 && cell.Value is int)
				{
					cell.Value = dt.Rows[(int)cell.Value][1];
					cell.FormattingApplied = true;
				}
			};

			int i;
			int devnum;
			string devstr;
			char[] getdev = new char[6];
			// Bit i of ColShowType shows column i. For example 0x5B (bits 0, 1, 3, 4 and 6) sizes
			// columns 0, 1, 3, 4 and 6 from DeviceColLength and hides columns 2 and 5.
			int colflag = 0x01;

			#region Initialize of grid

			for (i = 0; i < 7; i++)
			{
				if ((MainData.ColShowType & colflag) == colflag)
				{
					DevGrid.Columns[i].Width = MainData.DeviceColLength[i];
				}
				else
				{
					DevGrid.Columns[i].Visible = false;
				}
				colflag <<= 1;
			}
			#endregion

			#region Devices Display
			// DevMonipt 3 gives RowCount 4, the fourth being the blank row for a new device; at
			// 256 entries no extra row is added.
			if (MainData.DevMonipt > 0)
			{
				if (MainData.DevMonipt == 256)
				{
					DevGrid.RowCount = (int)MainData.DevMonipt;
				}
				else
				{
					DevGrid.RowCount = (int)MainData.DevMonipt + 1;
				}


				for (i = 0; i < (int)MainData.DevMonipt; i++)
				{
					// The name is the first six chars with the '\0' padding trimmed, and the
					// number is what follows the letter, e.g. "D100" gives 100.
					Array.Copy(MainData.DevMoniDisp[i],getdev,6);
					devstr = new string(getdev).TrimEnd('\0');
					devnum = Convert.ToInt32(devstr.Remove(0,1));

					DevGrid[0, i].Value = devstr;

					#region set boxes in grid
					// X, Y and M rows have a state but no value, so value, format and width are
					// locked and greyed, and the state cell stays white.
					if (devstr[0] == 'X' || devstr[0] == 'Y' || devstr[0] == 'M')
					{
						DevGrid[2, i].ReadOnly = true;
						DevGrid[4, i].ReadOnly = true;
						DevGrid[5, i].ReadOnly = true;
						DevGrid[6, i].ReadOnly = true;
						DevGrid[2, i].Style.BackColor = Color.White;
						DevGrid[4, i].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
						DevGrid[5, i].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
						DevGrid[6, i].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
					}
					else if (getdev[0] == 'T' || getdev[0] == 'C' || getdev[0] == 'D' || getdev[0] == 'V' ||getdev[0] == 'Z')
					{
						// D, V and Z rows have a value but no bit state, so the state cell is
						// locked and grey while value, format and width are editable.
						if (devstr[0] == 'D' || devstr[0] == 'V' || devstr[0] == 'Z')
						{
							DevGrid[2, i].ReadOnly = true;
							DevGrid[4, i].ReadOnly = false;
							DevGrid[5, i].ReadOnly = false;
							DevGrid[6, i].ReadOnly = false;
							DevGrid[2, i].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
							DevGrid[4, i].Style.BackColor = Color.White;
							DevGrid[5, i].Style.BackColor = Color.White;
							DevGrid[6, i].Style.BackColor = Color.White;
						}
						else if (devstr[0] == 'T' || devstr[0] == 'C')
						{
							// T and C rows show both state and value; the state cell is white but
							// read-only.
							DevGrid[2, i].ReadOnly = true;
							DevGrid[4, i].ReadOnly = false;
							DevGrid[5, i].ReadOnly = false;
							DevGrid[2, i].Style.BackColor = Color.White;
							DevGrid[4, i].Style.BackColor = Color.White;
							DevGrid[5, i].Style.BackColor = Color.White;

							// Counters numbered 64 and up get a locked width box, and later code
							// reads them as one device even when marked 32-bit.
							if ((devstr[0] == 'C') && (Convert.ToInt32(devstr.Remove(0, 1)) >= 64))
							{

								DevGrid[6, i].ReadOnly = true;
								DevGrid[6, i].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
							}
							else
							{
								DevGrid[6, i].ReadOnly = false;
								DevGrid[6, i].Style.BackColor = Color.White;
							}
						}
						// A row whose format char is none of the three codes keeps an empty format
						// cell.
						if (MainData.DevMoniDisp[i][7] == Dig_Hex)
						{
							DevGrid[5, i].Value = 1;
						}
						else if (MainData.DevMoniDisp[i][7] == Dig_Deci)
						{
							DevGrid[5, i].Value = 0;
						}
						else if (MainData.DevMoniDisp[i][7] == Dig_Bin)
						{
							DevGrid[5, i].Value = 2;
						}
						if (MainData.DevMoniDisp[i][6] == Bit_32)
						{
							DevGrid[6, i].Value = true;
						}
						else
						{
							DevGrid[6, i].Value = false;
						}
					}
					#endregion


					// The comment is looked up by the device letter and the number parsed above.
					DevGrid[1, i].Value = MainData.DeviceCommentTable.GetDeviceComment(getdev[0].ToString(), devnum);
					
				}
			}
			#endregion

			MainF.StaBar.Items[2].Text = "Row: " + DevGrid.CurrentRow.Index.ToString();
		}

		private void DevMoniDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			//Return Transfer mode
			MainF.TransData.TransferType = 0;
			// Closing puts both transfer settings back to 0 and clears DeviceMonitorFlag, ending
			// monitoring for this list.
			MainF.TransData.CommunicationType = 0;

			MainData.DeviceMonitorFlag = false;
			MainF.StaBar.Items[3].Text = "";
			MainF.StaBar.Items[5].Text = "";

			MainF.WindowSizeRecord(this);

			MainF.BnMonitorDev.Checked = false;

			int i;
			int colflag = 0x01;

			// Only visible columns store their widths; a hidden column keeps the width saved when
			// PopDevName_Click hid it.
			for (i = 0; i < 7; i++)
			{
				if ((MainData.ColShowType & colflag) == colflag)
				{
					MainData.DeviceColLength[i] = DevGrid.Columns[i].Width;
				}
				colflag <<= 1;
			}
			// Position and size are also bound to these settings in the designer; setting them
			// here and saving writes them to disk.
			AppSettings.Settings.Default.DevMntLastPosition = new Point(this.Location.X, this.Location.Y);
			AppSettings.Settings.Default.DevMntLastSize = new Size(this.ClientSize.Width, this.ClientSize.Height);

			//Save Setting
			AppSettings.Settings.Default.Save();
		}

		/// <summary>
		/// Every paint refills the visible rows, so Invalidate elsewhere (scroll, format change,
		/// clear) is how a refresh is asked for. A change in the form's own vertical scroll asks
		/// for one more paint.
		/// </summary>
		private void DevMoniDlg_Paint(object sender, PaintEventArgs e)
		{
			if (OldVertPos != this.VerticalScroll.Value)
			{
				OldVertPos = this.VerticalScroll.Value;
				this.Invalidate();
			}
			DevMonitorDisplay();
		}

		#region DevMonitor_Display
		/// <summary>
		/// Reads each visible row's live state and value from MainF.TransData and writes them as
		/// text into columns 2, 3 and 4; rows outside the visible range are left as they are.
		/// </summary>
		private void DevMonitorDisplay()
		{
			int i;
			union4 getdata;
			union4 getud;
			getdata = new union4();
			getud = new union4();
			getdata.chnum = new byte[4];
			getud.chnum = new byte[4];

			// A negative index means no row is displayed, so there is nothing to fill.
			if (DevGrid.FirstDisplayedScrollingRowIndex < 0)
			{
				return;
			}
			//New display archive
			int dispendpt = DevGrid.FirstDisplayedScrollingRowIndex + DevGrid.DisplayedRowCount(true) + 1;

			if (dispendpt > DevGrid.RowCount)
			{
				dispendpt = DevGrid.RowCount;
			}
			if (dispendpt > 256)
			{
				dispendpt = 256;
			}

			for (i = DevGrid.FirstDisplayedScrollingRowIndex; i < dispendpt; i++)
			{
				if ((DevGrid[0, i].Value != null) && (!(((string)DevGrid[0, i].Value) == "")))
				{
					string getstr = (string)DevGrid[0, i].Value;

					#region T/C's value indication
					if (getstr[0] == 'T' || getstr[0] == 'C')
					{
						// Column 3 may hold text already written here, such as "D5 (K100)"; the
						// part before " (" is the register name, the -1 dropping the space.
						string setvalstr = (string)DevGrid[3, i].Value ?? "";
						if (setvalstr.IndexOf("(") != -1)
						{
							setvalstr = setvalstr.Substring(0, setvalstr.IndexOf("(") - 1);
						}
						if (setvalstr.Length > 0 && setvalstr[0] == 'D')
						{
							getdata = MainF.TransData.ValStateReturn(setvalstr);
							// For a 32-bit row the next register's first two bytes go into bytes
							// 2-3 of getdata, so intnum[0] reads the register pair as one value,
							// e.g. D5 with D6.
							if (MainData.DevMoniDisp[i][6] == Bit_32)
							{
								int nextnum = Convert.ToInt32(setvalstr.Remove(0, 1)) + 1;
								string nustr = setvalstr[0].ToString() + nextnum.ToString();

								getud = MainF.TransData.ValStateReturn(nustr);

								Array.Copy(getud.chnum, 0, getdata.chnum, 2, 2);

								// The live value goes in brackets after the register name: K
								// before decimal, H before hexadecimal, B before binary.
								if (MainData.DevMoniDisp[i][7] == Dig_Deci)
								{
									nustr = getdata.intnum[0].ToString();
									nustr = "K" + nustr.ToUpper();
									DevGrid[3, i].Value = setvalstr + " (" + nustr + ")";
								}
								else if (MainData.DevMoniDisp[i][7] == Dig_Hex)
								{
									nustr = "";
									DigTest.NToString(ref nustr, 8, getdata.intnum[0], 0x10);
									nustr = "H" + nustr.ToUpper();
									DevGrid[3, i].Value = setvalstr + " (" + nustr + ")";
								}
								else if (MainData.DevMoniDisp[i][7] == Dig_Bin)
								{
									nustr = "";
									DigTest.NToString(ref nustr, 32, getdata.intnum[0], 0x02);
									nustr = "B" + nustr.ToUpper();
									DevGrid[3, i].Value = setvalstr + " (" + nustr + ")";
								}

							}
							else if (MainData.DevMoniDisp[i][6] == Bit_16)
							{
								if (MainData.DevMoniDisp[i][7] == Dig_Deci)
								{
									string nustr = getdata.sintnum[0].ToString();
									nustr = "K" + nustr.ToUpper();
									DevGrid[3, i].Value = setvalstr + " (" + nustr + ")";
								}
								else if (MainData.DevMoniDisp[i][7] == Dig_Hex)
								{
									string nustr = "";
									DigTest.NToString(ref nustr, 4, getdata.usintnum[0], 0x10);
									nustr = "H" + nustr.ToUpper();
									DevGrid[3, i].Value = setvalstr + " (" + nustr + ")";
								}
								else if (MainData.DevMoniDisp[i][7] == Dig_Bin)
								{
									string nustr = "";
									DigTest.NToString(ref nustr, 16, getdata.usintnum[0], 0x02);
									nustr = "B" + nustr.ToUpper();
									DevGrid[3, i].Value = setvalstr + " (" + nustr + ")";
								}
							}
						}
					}
					#endregion

					#region Current Value (longint)
					// Current values are shown only while monitoring; otherwise column 4 is
					// emptied on each refresh.
					if (MainData.DeviceMonitorFlag == true)
					{
						if (getstr[0] == 'T' || getstr[0] == 'C' || getstr[0] == 'D' || getstr[0] == 'V' || getstr[0] == 'Z')
						{
							if (MainData.DevMoniDisp[i][6] == Bit_32)
							{
								getdata = MainF.TransData.ValStateReturn((string)DevGrid[0, i].Value);
								DevGrid[4, i].Value = "";
								if (MainData.DevMoniDisp[i][6] == Bit_32)
								{
									// Every 32-bit device but a counter numbered 64 or more takes
									// its high word from the next-numbered device, matching the
									// extra name MonitorDeviceAdd puts on the list.
									if (!((Convert.ToInt32(getstr.Remove(0, 1)) >= 64) && (getstr[0] == 'C')))
									{
										string nstr = (string)DevGrid[0, i].Value;
										int nextnum = Convert.ToInt32(nstr.Remove(0, 1)) + 1;
										nstr = nstr[0].ToString() + nextnum.ToString();
										getud = MainF.TransData.ValStateReturn(nstr);

										Array.Copy(getud.chnum, 0, getdata.chnum, 2, 2);
									}
								}
								// In column 4 decimal has no prefix, unlike the K used in the
								// set-value column.
								if (MainData.DevMoniDisp[i][7] == Dig_Deci)
								{
									string nustr = getdata.intnum[0].ToString();
									nustr = nustr.ToUpper();
									DevGrid[4, i].Value = nustr;
								}
								else if (MainData.DevMoniDisp[i][7] == Dig_Hex)
								{
									string nustr = "";
									DigTest.NToString(ref nustr, 8, getdata.intnum[0], 0x10);
									nustr = "H" + nustr.ToUpper();
									DevGrid[4, i].Value = nustr;
								}
								else if (MainData.DevMoniDisp[i][7] == Dig_Bin)
								{
									string nustr = "";
									DigTest.NToString(ref nustr, 32, getdata.intnum[0], 0x02);
									DevGrid[4, i].Value = "B" + nustr.ToUpper();
								}
							}
							else if (MainData.DevMoniDisp[i][6] == Bit_16)
							{
								getdata = MainF.TransData.ValStateReturn((string)DevGrid[0, i].Value);
								if (MainData.DevMoniDisp[i][7] == Dig_Deci)
								{
									string nustr = getdata.usintnum[0].ToString();
									nustr = nustr.ToUpper();
									DevGrid[4, i].Value = nustr;
								}
								else if (MainData.DevMoniDisp[i][7] == Dig_Hex)
								{
									string nustr = "";
									DigTest.NToString(ref nustr, 4, getdata.usintnum[0], 0x10);
									nustr = "H" + nustr.ToUpper();
									DevGrid[4, i].Value = nustr;
								}
								else if (MainData.DevMoniDisp[i][7] == Dig_Bin)
								{
									string nustr = "";
									DigTest.NToString(ref nustr, 16, getdata.usintnum[0], 0x02);
									DevGrid[4, i].Value = "B" + nustr.ToUpper();
								}
							}
						}
					}
					else
					{
						DevGrid[4, i].Value = "";
					}
					#endregion

					#region Device Monitor
					if (MainData.DeviceMonitorFlag == true)
					{
						// The state column is refilled only while it is wider than its 40-pixel
						// minimum, so narrowing it to the minimum leaves old states in place.
						if (DevGrid.Columns[2].Width > DevGrid.Columns[2].MinimumWidth)
						{
							if (getstr != "")
							{
								if (getstr[0] == 'X' || getstr[0] == 'Y' || getstr[0] == 'M' ||
																getstr[0] == 'C' || getstr[0] == 'T')
								{
									// On is shown in lime, Off in white.
									if (MainF.TransData.BitStateReturn(getstr))
									{
										DevGrid[2, i].Value = "On";
										DevGrid[2, i].Style.BackColor = Color.Lime;
									}
									else
									{
										DevGrid[2, i].Value = "Off";
										DevGrid[2, i].Style.BackColor = Color.White;
									}
								}
								else
								{
									DevGrid[2, i].Value = "";
								}
							}
						}
					}
					else
					{
						// With monitoring off, state and set-value text are cleared and a lime
						// state cell turns white again.
						DevGrid[2, i].Value = "";
						if (DevGrid[2, i].Style.BackColor == Color.Lime)
						{
							DevGrid[2, i].Style.BackColor = Color.White;
						}
						DevGrid[3, i].Value = "";
					}
					#endregion
				}
			}
		}

		#endregion

		/// <summary>
		/// Finds the set value of the timer or counter in row i by walking the active task's
		/// program code one instruction at a time, and writes it into column 3.
		/// </summary>
		private void Setting_Value(int i)
		{
			CPlcTask ActiveTask;
			ActiveTask = MainF.GetActiveTask();

			uint progsize;
			progsize = ActiveTask.EncodeData.PLCSize;
			byte[] procode;
			procode = ActiveTask.EncodeData.PLCCode;
			union4 unionsame = new union4();
			unionsame.chnum = new byte[4];
			string defvalstr = "";
			uint codept;
			int cmdnm;
			string getstr = (string)DevGrid[0, i].Value;
			int devnum = Convert.ToInt32(getstr.Remove(0, 1));
			for (codept = 0; codept < progsize; )
			{
				// The first two bytes give the command word; the next two are copied when present
				// and zeroed past the end, so the last instruction can be read.
				Array.Copy(procode, codept, unionsame.chnum, 0, 2);
				if (codept + 2 < progsize)
				{
					Array.Copy(procode, codept + 2, unionsame.chnum, 2, 2);
				}
				else
				{
					Array.Clear(unionsame.chnum, 2, 2);
				}
				// The command index gives the instruction's length, which drives the step below,
				// and its width flags, whose 0x10 bit is kept in MainData.bits32.
				cmdnm = CodeTransfer.Dll_CmdIndexCatchFromCode(unionsame.usintnum[0]);
				MainData.CodeLen = CodeTransfer.Dll_GetCommandCodeLen(cmdnm);
				byte wide = CodeTransfer.Dll_GetCmdWideFromCmdIndex(cmdnm);
				MainData.bits32 = (byte)(wide & 0x10);
				Array.Copy(procode, codept, MainData.CodeData, 0, MainData.CodeLen);

				// Scans for the first instruction whose byte 1 is 217-218 for a timer or 219-222
				// for a counter, and whose word at byte 2 equals this device's number. Only that
				// first match sets the value shown.
				if (((MainData.CodeData[1] >= 217 && MainData.CodeData[1] <= 218) && (getstr[0] == 'T') && (devnum == BitConverter.ToUInt16(MainData.CodeData, 2)))
					|| ((MainData.CodeData[1] >= 219 && MainData.CodeData[1] <= 222) && (getstr[0] == 'C') && (devnum == BitConverter.ToUInt16(MainData.CodeData, 2))))
				{
					#region Word
					// Odd offsets from 217 (218, 220 and 222) take a register operand, even ones a
					// constant. For example 220 is offset 3 and takes the register path; 221 is
					// offset 4 and takes the 32-bit constant path.
					if ((MainData.CodeData[1] - 217) % 2 == 1)
					{
						// The register number is the word at byte 4. The register is also added to
						// the monitor list so its live value can be shown beside it.
						defvalstr = "D" + Convert.ToString(BitConverter.ToUInt16(MainData.CodeData, 4));

						DevGrid[3, i].Value = defvalstr;
						MainF.TransData.MonitorDeviceList.Add(defvalstr);

					}
					#endregion
					#region DWord or Setval
					else
					{
						// A 32-bit counter's constant is taken from bytes 4-7 in order, low word
						// first. Any other constant is the word at byte 4.
						if (MainData.CodeData[1] == 221)
						{
							unionsame.chnum[0] = MainData.CodeData[4];
							unionsame.chnum[1] = MainData.CodeData[5];
							unionsame.chnum[2] = MainData.CodeData[6];
							unionsame.chnum[3] = MainData.CodeData[7];
							if (MainData.DevMoniDisp[i][7] == Dig_Deci)
							{
								DevGrid[3, i].Value = unionsame.intnum[0].ToString();
							}
							else if (MainData.DevMoniDisp[i][7] == Dig_Hex)
							{
								defvalstr = "";
								DigTest.NToString(ref defvalstr, 8, unionsame.intnum[0], 0x10);
								defvalstr = "H" + defvalstr.ToUpper();

								DevGrid[3, i].Value = defvalstr;
							}
							else if (MainData.DevMoniDisp[i][7] == Dig_Bin)
							{
								defvalstr = "";
								DigTest.NToString(ref defvalstr, 32, unionsame.intnum[0], 0x02);
								DevGrid[3, i].Value = "B" + defvalstr;
							}
						}
						else
						{
							unionsame.chnum[0] = MainData.CodeData[4];
							unionsame.chnum[1] = MainData.CodeData[5];
							if (MainData.DevMoniDisp[i][7] == Dig_Deci)
							{
								defvalstr = unionsame.sintnum[0].ToString();
								defvalstr = defvalstr.ToUpper();
								DevGrid[3, i].Value = defvalstr;
							}
							else if (MainData.DevMoniDisp[i][7] == Dig_Hex)
							{
								defvalstr = "";
								DigTest.NToString(ref defvalstr, 4, unionsame.usintnum[0], 0x10);
								defvalstr = "H" + defvalstr.ToUpper();
								DevGrid[3, i].Value = defvalstr;
							}
							else if (MainData.DevMoniDisp[i][7] == Dig_Bin)
							{
								defvalstr = "";
								DigTest.NToString(ref defvalstr, 16, unionsame.usintnum[0], 0x02);
								DevGrid[3, i].Value = "B" + defvalstr;
							}
						}

					}
					#endregion
					break;
				}
				// Advances by the length of the decoded instruction. A match breaks out first,
				// which leaves codept below progsize.
				codept += (uint)MainData.CodeLen;
			}
			// Running off the end without a match writes MsgList[329] in place of a set value.
			if (codept >= progsize)
			{
				DevGrid[3, i].Value = MainData.MsgList[329].ToString();
			}
		}
		private void DevGrid_KeyDown(object sender, KeyEventArgs e)
		{
			// Only the name column opens the entry dialog from the keyboard.
			if (DevGrid.CurrentCell.ColumnIndex == 0)
			{
                // KeyValue of a letter key is its uppercase code, so 'A'-'Z' and the top-row
                // digits open the dialog; keypad digits have other codes and do not.
                if ((e.KeyValue >= 'A') && (e.KeyValue <= 'Z') || (e.KeyValue >= '0') && (e.KeyValue <= '9'))
                {
                    if (MoniInput == null)
                    {
                        MoniInput = new DevMoniInput(this);
                    }
                    // The dialog is reset for each use: typed char or current name as text, and
                    // count 1.
                    MoniInput.DevInput.Clear();
                    MoniInput.DevNumber.Value = 1;
                    MoniInput.DevInput.Text = ((char)e.KeyValue).ToString();
                    MoniInput.ShowDialog();
                    
                }
				else if(e.KeyData == Keys.Enter)
				{
					if (MoniInput == null)
					{
						MoniInput = new DevMoniInput(this);
					}
					MoniInput.DevInput.Clear();
					MoniInput.DevNumber.Value = 1;
					MoniInput.DevInput.Text = (string)DevGrid[0, DevGrid.CurrentCell.RowIndex].Value;
					MoniInput.ShowDialog();
				}
			}

			// Insert switches between insert and overwrite mode, which decides how PopPaste_Click
			// places entries.
			if (e.KeyData == Keys.Insert)
			{
				MainData.InsertMode = !MainData.InsertMode;
				if (MainData.InsertMode == true)
				{
					MainF.StaBar.Items[1].Text = MainData.MsgList[28].ToString();
				}
				else
				{
					MainF.StaBar.Items[1].Text = MainData.MsgList[29].ToString();
				}
			}
			// Mono does not take the shortcut keys of the list's menu (given after its items were
			// added), so Delete and Copy come here.
			else if (e.KeyData == Keys.Delete)
			{
				PopDel_Click(sender, e);
			}
			else if (e.KeyData == (Keys.Control | Keys.C))
			{
				PopCopy_Click(sender, e);
			}
		}

		private void DevGrid_KeyUp(object sender, KeyEventArgs e)
		{
			MainF.StaBar.Items[2].Text = MainData.MsgList[14] + ": " + DevGrid.CurrentCell.RowIndex;
		}

		/// <summary>
		/// A right double-click does nothing; a left one on the name column opens the entry dialog,
		/// and on the state column switches the bit.
		/// </summary>
		private void DevGrid_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				return;
			}
			MainF.StaBar.Items[2].Text = MainData.MsgList[14] + ": " + DevGrid.CurrentCell.RowIndex;

			if (DevGrid.CurrentCell.ColumnIndex == 0)	//Start monitoring adress after inputting
			{
				string getstr = (string)DevGrid[0, DevGrid.CurrentCell.RowIndex].Value;
				if (MoniInput == null)
				{
					MoniInput = new DevMoniInput(this);
				}
				// A name of one char or less is treated as empty and the text box is cleared.
				if (getstr != null && getstr.Length > 1)
				{
					MoniInput.DevInput.Text = (string)DevGrid[0, DevGrid.CurrentCell.RowIndex].Value;
				}
				else
				{
					MoniInput.DevInput.Clear();
				}
				MoniInput.DevNumber.Value = 1;

				// The dialog's format and width buttons are set from the row's cells; a row with
				// no format or width value leaves them as they were.
				if (DevGrid[5, DevGrid.CurrentCell.RowIndex].Value != null)
				{
					if ((int)DevGrid[5, DevGrid.CurrentCell.RowIndex].Value == 0)
					{
						MoniInput.raBnDec.Checked = true;
					}
					else if ((int)DevGrid[5, DevGrid.CurrentCell.RowIndex].Value == 1)
					{
						MoniInput.raBnHex.Checked = true;
					}
					else if ((int)DevGrid[5, DevGrid.CurrentCell.RowIndex].Value == 2)
					{
						MoniInput.raBnBin.Checked = true;
					}

				}
				if (DevGrid[6, DevGrid.CurrentCell.RowIndex].Value != null)
				{
					if ((bool)DevGrid[6, DevGrid.CurrentCell.RowIndex].Value == false)
					{
						MoniInput.raBn16.Checked = true;
					}
					else
					{
						MoniInput.raBn32.Checked = true;
					}

				}

				MoniInput.ShowDialog();
			}

			if (DevGrid.CurrentCell.ColumnIndex == 2)
			{
				// On is switched Off and Off is switched On through the menu handlers, so the same
				// communication check applies.
				if ((string)DevGrid.CurrentCell.Value == "On")//change High \ Low
				{
					this.PopOFF_Click(sender, e);
				}
				else if ((string)DevGrid.CurrentCell.Value == "Off")
				{
					this.PopON_Click(sender, e);
				}
			}
		}

		/// <summary>
		/// Builds MainF.TransData.MonitorDeviceList from the grid: each named device, plus the
		/// next-numbered one for 32-bit rows (e.g. "D10" and "D11"), except counters numbered 64 or
		/// more. Timers and counters then have their set value found, which may add a register too.
		/// </summary>
		public void MonitorDeviceAdd()
		{
			for (int i = 0; i < DevGrid.RowCount; i++)
			{
				if (((string)DevGrid[0, i].Value != "") && (DevGrid[0, i].Value != null))
				{
					string getstr = (string)DevGrid[0, i].Value;
					int devnum = Convert.ToInt32(getstr.Remove(0, 1));
					MainF.TransData.MonitorDeviceList.Add(DevGrid[0, i].Value);

					if (MainData.DevMoniDisp[i][6] == Bit_32)
					{
						if (!((getstr[0] == 'C') && (devnum >= 64)))
						{
							devnum += 1;
							// getstr now names the next device but keeps the letter, so the T/C
							// test below still works.
							getstr = getstr.Substring(0, 1);
							getstr += devnum.ToString();
							MainF.TransData.MonitorDeviceList.Add(getstr);
						}
					}
					if (getstr[0] == 'T' || getstr[0] == 'C')
					{
						Setting_Value(i);
					}
				}
			}
		}

		private void DevGrid_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			MainF.StaBar.Items[2].Text = "Row: " + DevGrid.CurrentCell.RowIndex;
		}

		/// <summary>
		/// Sets each selected device On by filling SetBitDlg's fields and calling its OK handler.
		/// Data registers D, V and Z have no bit and are skipped, as is the blank row. Nothing is
		/// sent until communication has succeeded.
		/// </summary>
		private void PopON_Click(object sender, EventArgs e)
		{
			// Nothing is sent unless communication has succeeded.
			if (!MainF.TransData.CommSucess)
			{
				return;
			}

			if (MainF.BitSet == null || MainF.BitSet.IsDisposed)
			{
				MainF.BitSet = new SetBitDlg(MainF);
			}
			string getstr;
			int row;
			int selitem = 0;
			// DevGrid_SelectionChanged keeps only name cells selected, so a click on another
			// column leaves no selection and the current row is used instead.
			if (DevGrid.SelectedCells.Count == 0)
			{
				row = DevGrid.CurrentCell.RowIndex;
				getstr = (string)DevGrid[0, row].Value;
				if (string.IsNullOrEmpty(getstr) || getstr[0] == 'D' || getstr[0] == 'V' || getstr[0] == 'Z')
				{
					return;
				}
				MainF.BitSet.DevNameTBox.Text = getstr;
				MainF.BitSet.SetOnRadio.Checked = true;
				MainF.BitSet.SetOK_Click(sender, e);
			}
			else
			{
				// Each selected cell is a name cell, so each row is sent at most once.
				while (selitem < DevGrid.SelectedCells.Count)
				{
					row = DevGrid.SelectedCells[selitem].RowIndex;
					getstr = (string)DevGrid[0, row].Value;
					selitem++;
					if (!string.IsNullOrEmpty(getstr) && getstr[0] != 'D' && getstr[0] != 'V' && getstr[0] != 'Z')
					{
						MainF.BitSet.DevNameTBox.Text = getstr;
						MainF.BitSet.SetOnRadio.Checked = true;
						MainF.BitSet.SetOK_Click(sender, e);
					}
				}
			}
		}

		private void PopOFF_Click(object sender, EventArgs e)
		{

			// Same as PopON_Click with the Off button chosen.
			if (!MainF.TransData.CommSucess)
			{
				return;
			}
			if (MainF.BitSet == null || MainF.BitSet.IsDisposed == true)
			{
				MainF.BitSet = new SetBitDlg(MainF);
			}

			string getstr;
			int row;
			int selitem = 0;
			if (DevGrid.SelectedCells.Count == 0)
			{
				row = DevGrid.CurrentCell.RowIndex;	//single cell select
				getstr = (string)DevGrid[0, row].Value;
				if (string.IsNullOrEmpty(getstr) || getstr[0] == 'D' || getstr[0] == 'V' || getstr[0] == 'Z')
				{
					return;
				}
				MainF.BitSet.DevNameTBox.Text = getstr;
				MainF.BitSet.SetOffRadio.Checked = true;
				MainF.BitSet.SetOK_Click(sender, e);
			}
			else
			{
				while (selitem < DevGrid.SelectedCells.Count)	//multi cells select
				{

					row = DevGrid.SelectedCells[selitem].RowIndex;
					getstr = (string)DevGrid[0, row].Value;
					selitem++;
					if (!string.IsNullOrEmpty(getstr) && getstr[0] != 'D' && getstr[0] != 'V' && getstr[0] != 'Z')
					{
						MainF.BitSet.DevNameTBox.Text = getstr;
						MainF.BitSet.SetOffRadio.Checked = true;
						MainF.BitSet.SetOK_Click(sender, e);
					}
				}
			}
		}

		/// <summary>
		/// A rising pulse sends Off, then On, for each chosen device.
		/// </summary>
		private void PopPulseUp_Click(object sender, EventArgs e)
		{
			if (!MainF.TransData.CommSucess)
			{
				return;
			}
			if (MainF.BitSet == null || MainF.BitSet.IsDisposed == true)
			{
				MainF.BitSet = new SetBitDlg(MainF);
			}

			string getstr;
			int row;
			int selitem = 0;
			if (DevGrid.SelectedCells.Count == 0)
			{
				row = DevGrid.CurrentCell.RowIndex;
				getstr = (string)DevGrid[0, row].Value;
				if (string.IsNullOrEmpty(getstr) || getstr[0] == 'D' || getstr[0] == 'V' || getstr[0] == 'Z')
				{
					return;
				}
				MainF.BitSet.DevNameTBox.Text = getstr;
				MainF.BitSet.SetOffRadio.Checked = true;
				MainF.BitSet.SetOK_Click(sender, e);
				MainF.BitSet.SetOnRadio.Checked = true;
				MainF.BitSet.SetOK_Click(sender, e);
			}
			else
			{
				while (selitem < DevGrid.SelectedCells.Count)
				{
					row = DevGrid.SelectedCells[selitem].RowIndex;
					getstr = (string)DevGrid[0, row].Value;
					// The name is set before the filter; a skipped row does not reach SetOK_Click.
					MainF.BitSet.DevNameTBox.Text = getstr;
					selitem++;
					if (!string.IsNullOrEmpty(getstr) && getstr[0] != 'D' && getstr[0] != 'V' && getstr[0] != 'Z')
					{
						MainF.BitSet.SetOffRadio.Checked = true;
						MainF.BitSet.SetOK_Click(sender, e);
						MainF.BitSet.SetOnRadio.Checked = true;
						MainF.BitSet.SetOK_Click(sender, e);
					}
				}
			}
		}

		/// <summary>
		/// A falling pulse sends On, then Off, for each chosen device.
		/// </summary>
		private void PopPulseDn_Click(object sender, EventArgs e)
		{
			if (!MainF.TransData.CommSucess)
			{
				return;
			}
			if (MainF.BitSet == null || MainF.BitSet.IsDisposed == true)
			{
				MainF.BitSet = new SetBitDlg(MainF);
			}

			string getstr;
			int row;
			int selitem = 0;
			if (DevGrid.SelectedCells.Count == 0)
			{
				row = DevGrid.CurrentCell.RowIndex;
				getstr = (string)DevGrid[0, row].Value;
				if (string.IsNullOrEmpty(getstr) || getstr[0] == 'D' || getstr[0] == 'V' || getstr[0] == 'Z')
				{
					return;
				}
				MainF.BitSet.DevNameTBox.Text = getstr;
				MainF.BitSet.SetOnRadio.Checked = true;
				MainF.BitSet.SetOK_Click(sender, e);
				MainF.BitSet.SetOffRadio.Checked = true;
				MainF.BitSet.SetOK_Click(sender, e);
			}
			else
			{
				while (selitem < DevGrid.SelectedCells.Count)
				{
					row = DevGrid.SelectedCells[selitem].RowIndex;
					getstr = (string)DevGrid[0, row].Value;
					MainF.BitSet.DevNameTBox.Text = getstr;

					selitem++;
					if (!string.IsNullOrEmpty(getstr) && getstr[0] != 'D' && getstr[0] != 'V' && getstr[0] != 'Z')
					{
						MainF.BitSet.SetOnRadio.Checked = true;
						MainF.BitSet.SetOK_Click(sender, e);
						MainF.BitSet.SetOffRadio.Checked = true;
						MainF.BitSet.SetOK_Click(sender, e);
					}
				}
			}
		}

		/// <summary>
		/// Opens the main form's value dialog, but only after communication has succeeded.
		/// </summary>
		private void PopChgVal_Click(object sender, EventArgs e)
		{
			if (!MainF.TransData.CommSucess)
			{
				return;
			}
			MainF.ValSet.ShowDialog();
		}

		/// <summary>
		/// Only rows whose format cell has a value change; X, Y and M rows have none and keep
		/// theirs. The Invalidate repaints the values in the new format.
		/// </summary>
		private void PopDeci_Click(object sender, EventArgs e)
		{
			int row;
			int selitem;
			for (selitem = 0; selitem < DevGrid.SelectedCells.Count; selitem++)
			{
				row = DevGrid.SelectedCells[selitem].RowIndex;
				if (DevGrid[5, row].Value != null)
				{
					MainData.DevMoniDisp[row][7] = Dig_Deci;
					DevGrid[5, row].Value = 0;
				}
			}
			this.Invalidate();
		}

		private void PopHexi_Click(object sender, EventArgs e)
		{
			int row;
			int selitem;
			for (selitem = 0; selitem < DevGrid.SelectedCells.Count; selitem++)
			{
				row = DevGrid.SelectedCells[selitem].RowIndex;
				if (DevGrid[5, row].Value != null)
				{
					MainData.DevMoniDisp[row][7] = Dig_Hex;
					DevGrid[5, row].Value = 1;
				}
			}
			this.Invalidate();
		}

		private void PopBin_Click(object sender, EventArgs e)
		{
			int row;
			int selitem;
			for (selitem = 0; selitem < DevGrid.SelectedCells.Count; selitem++)
			{
				row = DevGrid.SelectedCells[selitem].RowIndex;
				if (DevGrid[5, row].Value != null)
				{
					MainData.DevMoniDisp[row][7] = Dig_Bin;
					DevGrid[5, row].Value = 2;
				}
			}
			this.Invalidate();
		}

		/// <summary>
		/// Shared by the seven View items; each Tag is a column index 0-6. Checked is still the
		/// state before the click, so a checked item hides its column. For example Tag "4" gives
		/// flag 16, and ColShowType 127 becomes 111.
		/// </summary>
		private void PopDevName_Click(object sender, EventArgs e)
		{
			int colflag = 1;
			int columnofs;

			ToolStripMenuItem curitem = (ToolStripMenuItem)sender;
			columnofs = Convert.ToInt32(curitem.Tag);
			colflag <<= columnofs;
			#region  Change the name display


			// The width is stored before hiding, so showing the column again gets it back.
			if (curitem.Checked == true)
			{
				MainData.DeviceColLength[columnofs] = DevGrid.Columns[columnofs].Width;
				DevGrid.Columns[columnofs].Visible = false;
				MainData.ColShowType -= colflag;
			}
			else
			{
				DevGrid.Columns[columnofs].Width = MainData.DeviceColLength[columnofs];
				DevGrid.Columns[columnofs].Visible = true;
				MainData.ColShowType += colflag;
			}
			#endregion
		}

		/// <summary>
		/// Sets each View check mark from its column's visibility, so PopDevName_Click sees the
		/// true state. The items must stay in column order.
		/// </summary>
		private void PopItemShow_DropDownOpening(object sender, EventArgs e)
		{
			for (int i = 0; i < 7; i++)
			{
				if (DevGrid.Columns[i].Visible)
				{
					((ToolStripMenuItem)PopItemShow.DropDownItems[i]).Checked = true;
				}
				else
				{
					((ToolStripMenuItem)PopItemShow.DropDownItems[i]).Checked = false;
				}
			}
		}

		private void DevGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{

			char[] devtype;
			// Header cells (index -1) and cells left empty need no processing.
			if ((e.ColumnIndex < 0) || (e.RowIndex < 0))
			{
				return;
			}
			if (DevGrid[e.ColumnIndex, e.RowIndex].Value == null)
			{
				return;
			}

			if (e.ColumnIndex == 0) //Device Name
			{
				string getstr = (string)DevGrid[0, e.RowIndex].Value;
				if (getstr == null)
				{
					return;
				}
				getstr = getstr.Trim();
				getstr = getstr.ToUpper();
				// The parser reads MainData.inputline from the position in inputlinefg, so the
				// text is set and the position reset to 0 before the token is taken.
				MainData.inputline = getstr;

				MainData.inputlinefg = 0;
				CodeTransfer.spaceskip();
				string devtoken = "";
				CodeTransfer.regtransfer(ref devtoken);
				devtype = devtoken.ToCharArray();
				// The name is accepted if any of the seven device checks passes; otherwise a
				// message is shown and the old text is put back.
				if (!(CodeTransfer.para4_X(devtype) || CodeTransfer.para4_Y(devtype) || CodeTransfer.para4_M(devtype) || CodeTransfer.Para5_VZ(devtype) ||
							CodeTransfer.para4_T(devtype) || CodeTransfer.para4_C(devtype) || CodeTransfer.para4_D(devtype)))
				{
					MessageBox.Show(MessageText.GetNormalMessage(18));
					DevGrid[0, e.RowIndex].Value = BackupStr;
					return;
				}
				else
				{
					ushort devnum = Convert.ToUInt16(getstr.Remove(0, 1));
					// The trimmed, uppercase name is written back; a row with no format yet gets
					// decimal (0).
					DevGrid[0, e.RowIndex].Value = getstr;
					DevGrid[1, e.RowIndex].Value = MainData.DeviceCommentTable.GetDeviceComment(devtype[0].ToString(), devnum);
					if (DevGrid[5, e.RowIndex].Value == null)
					{
						DevGrid[5, e.RowIndex].Value = 0;
					}
				}
			}
			if (e.ColumnIndex == 4)	//Device Value
			{
				string getstr = (string)DevGrid[0, e.RowIndex].Value;
				// An emptied value cell gets its old value back and nothing is sent.
				if ((string)DevGrid[4, e.RowIndex].Value == "" || DevGrid[4, e.RowIndex].Value == null)
				{
					DevGrid[4, e.RowIndex].Value = BackupStr;
					return;
				}
				// While monitoring, the typed value is sent by filling the value dialog and
				// calling its OK handler. Without monitoring nothing is sent, and the next refresh
				// empties the cell.
				if (MainData.DeviceMonitorFlag == true)
				{
					if (MainF.ValSet == null)
					{
						MainF.ValSet = new SetValDlg(MainF);
					}
					//Device name and number
					MainF.ValSet.CurValText.Clear();
					getstr = getstr.Trim();
					MainF.ValSet.DevNameCombox.Text = getstr[0].ToString();
					MainF.ValSet.DevNumCombox.Value = Convert.ToInt32(getstr.Substring(1, getstr.Length - 1));

					if ((int)DevGrid[5, e.RowIndex].Value == 0)
					{
						MainF.ValSet.raBnDec.Checked = true;
						MainF.ValSet.CurValText.Text = ((string)DevGrid[4, e.RowIndex].Value);

					}
					else if ((int)DevGrid[5, e.RowIndex].Value == 1)
					{
						MainF.ValSet.raBnHex.Checked = true;
						// Hex and binary text starts with its H or B prefix, which is dropped,
						// e.g. "H00FF" becomes "00FF".
						MainF.ValSet.CurValText.Text = ((string)DevGrid[4, e.RowIndex].Value).Remove(0, 1);

					}
					else if ((int)DevGrid[5, e.RowIndex].Value == 2)
					{
						MainF.ValSet.raBnBin.Checked = true;
						MainF.ValSet.CurValText.Text = ((string)DevGrid[4, e.RowIndex].Value).Remove(0, 1);
					}
					MainF.ValSet.CurValText_Leave(sender,e);

					if ((bool)DevGrid[6, e.RowIndex].Value == false)
					{
						MainF.ValSet.raBn16.Checked = true;
					}
					else
					{
						MainF.ValSet.raBn32.Checked = true;
					}

					//OK Button
					MainF.ValSet.BOK_Click(sender, e);
					return;
				}
			}
			else if (e.ColumnIndex == 6)
			{
				if ((bool)DevGrid.CurrentCell.Value)
				{
					// The width code is stored in the entry of the current row, which is the
					// edited cell's row.
					MainData.DevMoniDisp[DevGrid.CurrentCell.RowIndex][6] = Bit_32;
				}
				else
				{
					MainData.DevMoniDisp[DevGrid.CurrentCell.RowIndex][6] = Bit_16;

				}
				if (MainData.DeviceMonitorFlag == true)
				{
					// Clears the old states, rebuilds the device list and restarts the monitor
					// timer with communication type 1 and transfer type 15; delete and paste use
					// the same steps.
					MainF.TransData.DevStateList.Clear();
					MainF.TransData.MonitorDeviceAdd();

					MainF.TransData.CommunicationType = 1;
					MainF.TransData.TransferType = 15;
					MainF.TransData.MonitorTmr.Enabled = true;
				}
			}

		}

		private void DevGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			BackupStr = DevGrid[e.ColumnIndex, e.RowIndex].Value;
		}

		private void DevGrid_SelectionChanged(object sender, EventArgs e)
		{
			// Keeps only name cells selected, so multi-row commands see at most one cell per row.
			for (int i = 0; i < DevGrid.SelectedCells.Count; i++)
			{
				if (DevGrid.SelectedCells[i].ColumnIndex != 0)
				{
					DevGrid.SelectedCells[i].Selected = false;
				}
			}
		}
		private void PopDel_Click(object sender, EventArgs e)
		{
			ArrayList selarray = new ArrayList();
			#region Check if the full, if so, add a record at the end
			bool full = false;
			// A grid of 256 rows has no blank row; one is added back after the delete.
			if (DevGrid.RowCount == 256)
			{
				full = true;
			}
			#endregion

			// A blank current row with at most one selected cell has nothing to delete.
			if (string.IsNullOrEmpty((string)DevGrid[0, DevGrid.CurrentCell.RowIndex].Value) && (DevGrid.SelectedCells.Count <= 1))
			{
				return;
			}


			// Rows are collected first, once each, since removing rows changes SelectedCells.
			for (int i = 0; i < DevGrid.SelectedCells.Count; i++)
			{
				if (!selarray.Contains(DevGrid.Rows[DevGrid.SelectedCells[i].RowIndex]))
				{
					selarray.Add(DevGrid.Rows[DevGrid.SelectedCells[i].RowIndex]);
				}
			}

			int removed = 0;
			for(int i=0;i<selarray.Count;i++)
			{
				DataGridViewRow row = selarray[i] as DataGridViewRow;

				if((string)DevGrid[0,row.Index].Value != "" && DevGrid[0,row.Index].Value != null 
						&& !row.IsNewRow)	//Not empty records, not new row
				{
					// Each removal shifts later entries up one in DevMoniDisp along with the grid,
					// so row.Index stays in step with the array. The last slot gets a new array
					// because after the shift it shares its array with the slot before it.
					if (row.Index != MainData.DevMoniDisp.Length - 1)
					{
						Array.Copy(MainData.DevMoniDisp, row.Index + 1, MainData.DevMoniDisp, row.Index, MainData.DevMoniDisp.Length - row.Index - 1);
						MainData.DevMoniDisp[MainData.DevMoniDisp.Length - 1] = new char[8];
					}
					else
					{
						Array.Clear(MainData.DevMoniDisp[MainData.DevMoniDisp.Length - 1], 0, 8);
					}
					DevGrid.Rows.Remove(row);
					removed++;
				}
			}

			if(full == true)//grid 256th row added a blank line
			{
				DevGrid.Rows.Add();
			}
			
			// DevMonipt drops by the rows actually removed; blank and new rows do not count.
			MainData.DevMonipt -= (uint)removed;	//Number of Pointer - 1
			if (MainData.DeviceMonitorFlag == true)
			{
				MainF.TransData.DevStateList.Clear();
				MainF.TransData.MonitorDeviceAdd();
				MainF.TransData.CommunicationType = 1;
				MainF.TransData.TransferType = 15;
				MainF.TransData.MonitorTmr.Enabled = true;
			}

		}

		private void PopAllClr_Click(object sender, EventArgs e)
		{
			// Nothing is cleared unless the user answers Yes.
			if (MessageBox.Show(MainData.MsgList[344].ToString(), MessageText.GetNormalMessage(34),
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			// Clears an entry for every row, the blank one included, then empties the grid and the
			// count.
			for (int i = 0; i < DevGrid.RowCount; i++)
			{
				Array.Clear(MainData.DevMoniDisp[i], 0, 8);
			}
			DevGrid.Rows.Clear();

			MainData.DevMonipt = 0;
			this.Invalidate();
		}

		private void PopCopy_Click(object sender, EventArgs e)
		{
			#region Copy in the array Copyblklist
			ArrayList selarray = new ArrayList();
			CopyBlkList.Clear();
			// Entries are copied in the order the cells are selected, once per row; the copies are
			// separate arrays, so later edits do not change them.
			for (int i = 0; i < DevGrid.SelectedCells.Count; i++)
			{
				if (!selarray.Contains(DevGrid.Rows[DevGrid.SelectedCells[i].RowIndex]))
				{
					selarray.Add(DevGrid.Rows[DevGrid.SelectedCells[i].RowIndex]);

					char[] devtemp = new char[8];
					Array.Copy(MainData.DevMoniDisp[DevGrid.SelectedCells[i].RowIndex], devtemp, 8);

					CopyBlkList.Add(devtemp);

				}
			}
			#endregion

			#region Copy to Clipboard
			DevGrid.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			// The grid's selected text goes to the clipboard; with no content the paste items stay
			// as they are, though CopyBlkList is already filled.
			Clipboard.Clear();
			if (DevGrid.GetClipboardContent() != null)
			{
				Clipboard.SetDataObject(DevGrid.GetClipboardContent());
			}
			else
			{
				return;
			}
			MainF.BnPaste.Enabled = true;
			MainF.MmPaste.Enabled = true;
			PopPaste.Enabled = true;
			#endregion
		}

		public void PopPaste_Click(object sender, EventArgs e)
		{
            int i;
            if (CopyBlkList.Count == 0)
            {
                return;
            }
            // In insert mode a paste past 256 entries shows a message but still goes on; the
            // entries past the end are dropped.
            if (MainData.InsertMode == true)
            {
                if (MainData.DevMonipt + CopyBlkList.Count > 256)
                {
                    MessageBox.Show(MessageText.GetNormalMessage(17));
                }
                int endptr = 0;

                // Insert mode moves existing entries down by CopyBlkList.Count. It starts from
                // the last entry and steps back, so each entry is read before the paste target
                // overwrites it. Entries moved past the 256th are dropped.
                for (int rowm = DevGrid.RowCount - DevGrid.CurrentCell.RowIndex; rowm > 0; rowm--)
                {
                    // For example DevMonipt 5, RowCount 6, current row 2 and two copied entries:
                    // entries 5, 4, 3 and 2 move to 7, 6, 5 and 4, in that order, freeing rows 2
                    // and 3.
                    if ((CopyBlkList.Count + endptr + MainData.DevMonipt) < 256)
                    {
                        Array.Copy(MainData.DevMoniDisp[MainData.DevMonipt + endptr],
                                        MainData.DevMoniDisp[CopyBlkList.Count + MainData.DevMonipt + endptr], 8);
                    }

                    endptr--;
                }
            }
            else
            {
                // Overwrite mode refuses any paste that would reach row 256.
                if ((DevGrid.CurrentCell.RowIndex + CopyBlkList.Count) >= 256)
                {
                    MessageBox.Show(MainData.MsgList[20].ToString());
                    return;
                }
            }


            // The copied entries are written from the current row down, skipping any past the
            // 256th.
            for (i = 0; i < CopyBlkList.Count; i++)
            {
                if ((i + DevGrid.CurrentCell.RowIndex) < 256)
                {
                    Array.Copy((char[])CopyBlkList[i], MainData.DevMoniDisp[i + DevGrid.CurrentCell.RowIndex], 8);
                }

            }

            if (MainData.InsertMode == false)
            {
                // Overwrite mode adds only the entries pasted past the last one.
                MainData.DevMonipt = (uint)Math.Max(MainData.DevMonipt, DevGrid.CurrentCell.RowIndex + CopyBlkList.Count);
            }
            else if ((MainData.DevMonipt + CopyBlkList.Count) > 256)
            {
                // In insert mode the count is capped at 256.
                MainData.DevMonipt = 256;
            }
            else
            {
                MainData.DevMonipt += (uint)CopyBlkList.Count;      //Number of Pointer + the number of Copyblklist
            }
            // The grid shows the list again from the paste target on.
            if (MoniInput == null)
            {
                MoniInput = new DevMoniInput(this);
            }
            MoniInput.RowsShow(DevGrid.CurrentCell.RowIndex);

            if (MainData.DeviceMonitorFlag == true)
            {
                MainF.TransData.DevStateList.Clear();
                MainF.TransData.MonitorDeviceAdd();

                MainF.TransData.CommunicationType = 1;
                MainF.TransData.TransferType = 15;
                MainF.TransData.MonitorTmr.Enabled = true;
            }
        }

        /// <summary>
        /// Scrolling asks for a paint, which refills the rows that came into view.
        /// </summary>
        private void DevGrid_Scroll(object sender, ScrollEventArgs e)
        {
            this.Invalidate(); //Re-display
        }

        private void DevGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The handler is attached only to the first combo editing control seen, which is kept
            // in combo.
            if (DevGrid.CurrentCell.ColumnIndex == 5)
            {
                if (combo == null)
                {
                    combo = (ComboBox)e.Control;
                    combo.SelectedIndexChanged += new EventHandler(combo_SelectedIndexChanged);
                }
            }
        }

        /// <summary>
        /// Stores the chosen format for the current row in char 7 of its DevMoniDisp entry and in its
        /// format cell.
        /// </summary>
        void combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index matches the order of dt's rows: 0 decimal, 1 hexadecimal, 2 binary.
            if (combo.SelectedIndex == 0)
            {
                MainData.DevMoniDisp[DevGrid.CurrentCell.RowIndex][7] = Dig_Deci;
            }
            else if (combo.SelectedIndex == 1)
            {
                MainData.DevMoniDisp[DevGrid.CurrentCell.RowIndex][7] = Dig_Hex;
            }
            else if (combo.SelectedIndex == 2)
            {
                MainData.DevMoniDisp[DevGrid.CurrentCell.RowIndex][7] = Dig_Bin;
            }
            // Mono would parse the chosen text as the cell's number and keep the cell in edit:
            // the choice's number goes into the cell and the edit ends here.
            DevGrid.CurrentCell.Value = combo.SelectedIndex;
            DevGrid.CancelEdit();
        }
	}
}
