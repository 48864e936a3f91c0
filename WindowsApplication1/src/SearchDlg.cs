/*
 * Finds and replaces PLC devices and instructions, either in the ladder editor's row memory
 * (MainData.EdDlgFlag 2, plcTask.LadderWnd) or in the encoded instruction list (flag 1,
 * plcTask.InstructWnd and EncodeData). The button handlers validate the page's texts, turning
 * aliases into device names and building the consecutive source and replacement device lists. They
 * then run a walk: ladder walks step through 105-byte rows of 7-byte cells, and instruction walks
 * decode each instruction into MainData.prncode. Each candidate goes to SearchDevByToken, and
 * replacements rewrite cell bytes or re-encoded code in place. Between presses, ofindx/ofindy hold
 * where the next walk resumes, Search_Rep_Fg records whether anything matched, and RepBox.RetFlag
 * keeps the last prompt answer. PlcTask must be set before the dialog is shown.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsApplication1
{
	/// <summary>
	/// Load removes the command-search and set-replace pages from the tab control, so as loaded the
	/// user sees only Find and Replace. The handlers of the removed pages stay wired to their
	/// controls.
	/// </summary>
	public class SearchDlg : Form
	{
		/// <summary>
		/// Result codes of KindOfLadRepType, which CanRepDev uses to decide which first letters may
		/// replace each other for a given relay-type pair.
		/// </summary>
		public const int LDTYPE = 0;
		public const int OUTTYPE = 2;
		public const int FUNTYPE = 3;
		public const int NONETYPE = 4;
		public const int NOTYPE = 5;
		/// <summary>
		/// Tab indices in the order InitializeComponent adds the pages. They are compared with
		/// SearchPage.SelectedIndex to choose how a walk compares, stops and reports.
		/// </summary>
		public const int Search_Find = 0;
		public const int Search_Replace = 1;
		public const int Search_FindCmd = 2;
		public const int Search_SetRep = 3;
		/// <summary>
		/// Answer codes shared by RepBox.RepDlg, SearchDevByToken and the walk loops. mrYes means a
		/// match was taken, mrNo go on, mrCancel stop now, mrIgnore skip this match, and mrAll
		/// replace this and every later match without asking.
		/// </summary>
		public const short mrNone = 0;
		public const short mrOk = 1;
		public const short mrCancel = 2;
		public const short mrIgnore = 5;
		public const short mrYes = 6;
		public const short mrNo = 7;
		public const short mrAll = 8;
		/// <summary>
		/// Set through PlcTask before the dialog is shown. Almost every walk reads its LadderWnd,
		/// InstructWnd or EncodeData without a null check.
		/// </summary>
		protected CPlcTask plcTask;
		private Memoper memoper;
		private CodeTransfer CTrans;
		private MainForm MainF;
		private DigTest digtest;
		/// <summary>
		/// The replacement prompt. Its RetFlag persists between matches and between presses, and
		/// InstCmdRepMatch reads it to decide whether to ask again.
		/// </summary>
		private TRepBox RepBox;
		/// <summary>
		/// Set when a walk matched or replaced something. The end-of-walk message depends on it,
		/// and it is cleared after that message, so hits from earlier Find presses still count when
		/// a later press runs out.
		/// </summary>
		private bool Search_Rep_Fg;
		/// <summary>
		/// Only button2_Click reads it, clearing that many SearchData entries before resetting it
		/// to 0.
		/// </summary>
		private int pSearch;
		/// <summary>
		/// Resume point for the next press. In ladder mode ofindx is the row and ofindy the cell
		/// byte offset (0 to 98). In instruction mode ofindx is a byte offset into PLCCode. A hit
		/// stores the position past it, and a walk that runs out resets both to
		/// StartSchX/StartSchY.
		/// </summary>
		private int ofindx;
		private int ofindy;
		/// <summary>
		/// Start point chosen by the scope and direction radios: row and cell offset in ladder
		/// mode, code offset in instruction mode, where StartSchY is not changed.
		/// </summary>
		private int StartSchX;
		private int StartSchY;
		/// <summary>
		/// Device names kept by InputDeviceTest. LadRepDevOK also clears SourceDevice and sets it
		/// again when a pair is allowed.
		/// </summary>
		private string SourceDevice;
		private string ReplaceDevice;
		/// <summary>
		/// Parallel lists filled by InputDeviceTest. SourceDevList[i] and RepDevList[i] are the
		/// i-th consecutive source and replacement devices. RepDevCmtList[i] is the comment
		/// CmtListBackup saved from source i.
		/// </summary>
		private ArrayList SourceDevList;
		private ArrayList RepDevList;
		private ArrayList RepDevCmtList;
		/// <summary>
		/// Eleven text slots that button2_Click clears up to pSearch.
		/// </summary>
		private string[] SearchData = new string[11];
		/// <summary>
		/// Returned by TMR_DCNT_CNT_RST when the box head's command is none of the four indices it
		/// checks. StrToLad then decides the width from the cell's own bytes.
		/// </summary>
		private const int NotTmrCntCode = 0;
		private System.ComponentModel.IContainer components;
		private TabControl SearchPage;
		private TabPage ReplaceSheet;
		private TabPage FindCmdSheet;
		private Label label1;
		private TabPage SetSheet;
		private GroupBox SearchStp;
		private TextBox SearchDevName;
		private Button Cancel;
		private Button Find;
		private Label label7;
		private Label label6;
		private Label label5;
		private Label label4;
		private Label label3;
		private GroupBox SearchDirect;
		private GroupBox SearchStart;
		private ComboBox RepType;
		private ComboBox SearchType;
		private TextBox DevNumber;
		private TextBox RepDev;
		private TextBox SearchDev;
		private Button RCancel;
		private Button Rep;
		private CheckBox RepDelCmt_Chk;
		private CheckBox CmtChg_Chk;
		private GroupBox Direct;
		private GroupBox Startpt;
		private ComboBox Target;
		private Label label8;
		private Button button2;
		private Button button1;
		private Label Cmd_Lab;
		private GroupBox SetDirect;
		private RadioButton SetDirectradio2;
		private RadioButton SetDirectradio1;
		private GroupBox SetStartPt;
		private RadioButton SetStartPtradio2;
		private RadioButton SetStartPtradio1;
		private TextBox SetDevCount;
		private TextBox SetRepDev;
		private TextBox SetSearchDev;
		private Label label11;
		private Label label10;
		private Label label9;
		private ComboBox SetBox;
		private RadioButton radioButton15;
		private RadioButton radioButton16;
		private Button SetCalBtn;
		private Button SetRepBtn;
		private CheckBox DelCmtChk;
		private CheckBox SetCmtChgChk;
		public RadioButton SearchUDradio2;
		public RadioButton SearchUDradio1;
		public RadioButton SearchStpradio2;
		public RadioButton SearchStpradio1;
		public TabPage FindSheet;
		public GroupBox SearchUD;
		public RadioButton SearchDirectradio2;
		public RadioButton SearchDirectradio1;
		public RadioButton SearchStartradio2;
		public RadioButton SearchStartradio1;
		public RadioButton Directradio2;
		public RadioButton Directradio1;
		public RadioButton Startptradio2;
		public RadioButton Startptradio1;
		public ComboBox FindType;
		public Label label2;

		public CPlcTask PlcTask
		{
			// Must be assigned before Shown fires, because TSearchDlg_Shown reads
			// plcTask.LadderWnd when the search starts from the cursor or runs backward.
			set
			{
				plcTask = value;
			}
		}

		/// <summary>
		/// mainform is kept for GetActiveTask, DeviceTypeGet and the comment and symbol views
		/// refreshed after a walk. The three device lists start empty and are only refilled by
		/// InputDeviceTest and CmtListBackup.
		/// </summary>
		public SearchDlg(MainForm mainform)
		{
			this.MainF = mainform;
			memoper = new Memoper();
			digtest = new DigTest();
			RepBox = new TRepBox();
			CTrans = new CodeTransfer();
			RepDevCmtList = new ArrayList();
			SourceDevList = new ArrayList();
			RepDevList = new ArrayList();
			InitializeComponent();
		}

		~SearchDlg()
		{
			// Dispose(bool) releases RepBox with the dialog, and a disposed dialog is not
			// finalized, so this finalizer releases it only for a dialog never disposed.
			if (RepBox != null && !RepBox.IsDisposed)
			{
				RepBox.Dispose();
			}
		}

		/// <summary>
		/// Resets each combo to its first item and the radios to their defaults, including Forward
		/// on the Replace page, before the pages are pruned.
		/// </summary>
		private void SearchDlg_Load(object sender, EventArgs e)
		{
			FindType.SelectedIndex = 0;
			SearchType.SelectedIndex = 0;
			RepType.SelectedIndex = 0;
			SearchStpradio2.Checked = true;
			SearchUDradio1.Checked = true;
			SearchStartradio2.Checked = true;
			SearchDirectradio1.Checked = true;
			Startptradio2.Checked = true;
			Directradio1.Checked = true;
			SetBox.SelectedIndex = 0;
			// After the two removals SearchPage holds only Find and Replace, at indices 0 and 1.
			SearchPage.TabPages.Remove(SetSheet);
			SearchPage.TabPages.Remove(FindCmdSheet);
		}

		/// <summary>
		/// Runs each time the dialog is shown. It derives the start from the Find page's radios,
		/// always in ladder coordinates, resets the match flag, applies the page layout and clears
		/// the prompt's last answer so the first replacement asks again.
		/// </summary>
		private void TSearchDlg_Shown(object sender, EventArgs e)
		{
			// From the cursor uses the ladder cursor. Forward from the top starts at row 0, offset
			// 0. Backward starts at the last row's last cell, offset 98, which is cell 14 times 7.
			if (SearchStpradio1.Checked)
			{
				StartSchX = plcTask.LadderWnd.mem_x;
				StartSchY = plcTask.LadderWnd.mem_y;
			}
			else if (SearchUDradio1.Checked)
			{
				StartSchX = 0;
				StartSchY = 0;
			}
			else
			{
				StartSchX = plcTask.LadderWnd.LadLineEnd;
				StartSchY = 98;
			}
			ofindx = StartSchX;
			ofindy = StartSchY;
			Search_Rep_Fg = false;
			SearchPageChange();
			RepBox.RetFlag = mrNone;
		}

		/// <summary>
		/// Jumps the ladder view to row nMemX, cell offset nMemY, and realigns the cursor. Both
		/// steps do nothing outside ladder mode.
		/// </summary>
		private void LadCurPosition(int nMemX, int nMemY)
		{
			// 指定命令回跳 : 显示效果
			LadPostOrg(nMemX, nMemY);
			if (MainData.EdDlgFlag == 2)
			{
				// 指定命令回跳 : 显示效果
				plcTask.LadderWnd.CursorReOrg();
			}
		}

		/// <summary>
		/// Scrolls so that row memx is at the top, with no horizontal scroll, and places the cursor
		/// on the cell at byte offset memy. It also stores the position in mem_x/mem_y, from which
		/// a search from the cursor later starts.
		/// </summary>
		private void LadPostOrg(int memx, int memy)
		{
			// 指定命令回跳 : 显示效果
			if (MainData.EdDlgFlag == 2)
			{
				plcTask.LadderWnd.VerticalScrollBar.Value = memx * plcTask.LadderWnd.wvertlen;
				plcTask.LadderWnd.HorizontalScrollBar.Value = 0;
				plcTask.LadderWnd.cu_y = 0;
				// cu_x is a pixel column: the cell index memy/7 times the cell width, plus one
				// more width. With memy 21 and whorzlen 40 that is 3*40+40 = 160. The label jump
				// passes memy -7, which gives -40+40 = 0.
				plcTask.LadderWnd.cu_x = memy / 7 * plcTask.LadderWnd.whorzlen + plcTask.LadderWnd.whorzlen;
				plcTask.LadderWnd.mem_x = memx;
				plcTask.LadderWnd.mem_y = memy;
				plcTask.LadderWnd.Invalidate();
			}
		}

		/// <summary>
		/// Selects line curline at code offset curpt and scrolls that line to the top, VInterval
		/// pixels per line. Outside instruction mode it does nothing.
		/// </summary>
		private void InstPostOrg(int curline, uint curpt)
		{
			if (MainData.EdDlgFlag == 1)
			{
				plcTask.InstructWnd.CurLine = (uint)curline;
				plcTask.InstructWnd.CurPt = curpt;
				plcTask.InstructWnd.VerticalScrollBar.Value = plcTask.InstructWnd.VInterval * curline;
				plcTask.InstructWnd.Invalidate();
			}
		}

		/// <summary>
		/// Makes Escape press the visible page's cancel button and adjusts that page's controls. On
		/// any other index both stay as they were.
		/// </summary>
		private void SearchPageChange()
		{
			if (SearchPage.SelectedIndex == Search_Find)
			{
				CancelButton = Cancel;
				// 查找一个指定的装置
				SearchStyle_Find();
			}
			else if (SearchPage.SelectedIndex == Search_Replace)
			{
				CancelButton = RCancel;
				// 取代一个指定的装置
				SearchStyle_Replace();
			}
		}

		/// <summary>
		/// Only DoLadSearchDev reads FindType, so the relay-type filter and its label are disabled
		/// in instruction mode.
		/// </summary>
		private void SearchStyle_Find()
		{
			SearchPage.SelectedIndex = Search_Find;
			if (MainData.EdDlgFlag == 1)
			{
				label2.Enabled = false;
				FindType.Enabled = false;
			}
			else
			{
				label2.Enabled = true;
				FindType.Enabled = true;
			}
		}

		/// <summary>
		/// Replacing is blocked while MainData.MonitorFlag is set. The type combos are hidden in
		/// instruction mode, because InstReplaceDevice does not read them.
		/// </summary>
		private void SearchStyle_Replace()
		{
			SearchPage.SelectedIndex = Search_Replace;
			if (MainData.MonitorFlag)
			{
				Rep.Enabled = false;
			}
			else
			{
				Rep.Enabled = true;
			}
			if (MainData.EdDlgFlag == 1)
			{
				RepType.Visible = false;
				SearchType.Visible = false;
				label6.Visible = false;
				label7.Visible = false;
			}
			else
			{
				RepType.Visible = true;
				SearchType.Visible = true;
				label6.Visible = true;
				label7.Visible = true;
			}
		}

		/// <summary>
		/// Maps an alias to a device by position: the alias at index i of UserSetList pairs with
		/// DevSetList[i]. The comparison is exact and case-sensitive, and the first duplicate wins.
		/// With aliases ["START"] and devices ["X0"], "START" gives "X0" and "STOP" comes back as
		/// "STOP". Callers detect a miss by comparing the result with the input.
		/// </summary>
		private string UserNametoDev(string UserString, ArrayList UserSetList, ArrayList DevSetList)
		{
			int index;
			for (index = 0; index < UserSetList.Count; index++)
			{
				if (UserSetList[index].ToString() == UserString)
				{
					break;
				}
			}
			// index equals Count only when the loop found nothing.
			if (index != UserSetList.Count)
			{
				return DevSetList[index].ToString();
			}
			return UserString;
		}

		/// <summary>
		/// Normalises the text to upper case without surrounding blanks. It returns the text only
		/// when one of the CodeTransfer operand checks accepts it, and an empty string otherwise.
		/// Empty texts and texts over 16 characters give empty.
		/// </summary>
		private string SearchDevString(string ansiTextStr)
		{
			ansiTextStr = ansiTextStr.ToUpper();
			ansiTextStr = ansiTextStr.Trim();
			int length = ansiTextStr.Length;
			string devStr = ansiTextStr;
			if (!string.IsNullOrEmpty(devStr) && length <= 16)
			{
				// On the Find page a text with '*' is a wildcard pattern and skips the operand
				// checks. On other pages it must pass them like any other text.
				if (devStr.Contains("*"))
				{
					if (SearchPage.SelectedIndex == Search_Find)
					{
						return ansiTextStr;
					}
				}
				if (CodeTransfer.para1_K(devStr.ToCharArray()) || CodeTransfer.para1_DK(devStr.ToCharArray()) || CodeTransfer.para1_F(devStr.ToCharArray())
					|| CodeTransfer.para3_KnX(devStr.ToCharArray()) || CodeTransfer.para3_KnY(devStr.ToCharArray()) || CodeTransfer.para3_KnM(devStr.ToCharArray())
					|| CodeTransfer.para4_X(devStr.ToCharArray()) || CodeTransfer.para4_Y(devStr.ToCharArray()) || CodeTransfer.para4_M(devStr.ToCharArray()) || CodeTransfer.para4_T(devStr.ToCharArray())
					|| CodeTransfer.para4_C(devStr.ToCharArray()) || CodeTransfer.para4_D(devStr.ToCharArray()) || CodeTransfer.Para5_VZ(devStr.ToCharArray()) || CodeTransfer.para4_Single_P(devStr.ToCharArray()))
				{
					return ansiTextStr;
				}
				else
				{
					return "";
				}
			}
			return "";
		}

		private void DoCmpDevNum(ref string ansiSearchStr, ref string ansiCurPtStr)
		{
			// A wildcard search matches every cell whose text starts with the text before '*':
			// the cell text is then given as the search text itself.
			int starPos = ansiSearchStr.IndexOf("*");
			// An empty cell never matches. With search "X1*" and cell "X12", the prefix "X1"
			// matches, so the cell text becomes "X1*" and the exact comparison later succeeds.
			if (starPos != -1 && ansiCurPtStr != "" && ansiCurPtStr.StartsWith(ansiSearchStr.Substring(0, starPos)))
			{
				ansiCurPtStr = ansiSearchStr;
			}
		}

		/// <summary>
		/// Maps the type names listed in FindType, SearchType and RepType to the relay-type codes
		/// kept in the high nibble of a cell's byte 1. "None" and any other text give 0.
		/// </summary>
		private byte LadRelayTypeFromAnsiStrToUCh(string ansiRelayType)
		{
			byte result;
			if (ansiRelayType == "LD")
			{
				result = 16;
			}
			else if (ansiRelayType == "LDI")
			{
				result = 32;
			}
			else if (ansiRelayType == "LDP")
			{
				result = 176;
			}
			else if (ansiRelayType == "LDF")
			{
				result = 192;
			}
			else if (ansiRelayType == "Out")
			{
				result = 48;
			}
			else if (ansiRelayType == "STL")
			{
				result = 160;
			}
			else if (ansiRelayType == "Fun.")
			{
				result = 128;
			}
			else
			{
				result = 0;
			}
			return result;
		}

		/// <summary>
		/// Inverse of LadRelayTypeFromAnsiStrToUCh for the seven codes. Any other code, 0 included,
		/// gives "", which LadRepDevOK treats as a cell it cannot replace.
		/// </summary>
		private string LadRelayTypeFromUChToAnsiStr(byte uchRelayType)
		{
			string result;
			if (uchRelayType == 16)
			{
				result = "LD";
			}
			else if (uchRelayType == 32)
			{
				result = "LDI";
			}
			else if (uchRelayType == 176)
			{
				result = "LDP";
			}
			else if (uchRelayType == 192)
			{
				result = "LDF";
			}
			else if (uchRelayType == 48)
			{
				result = "Out";
			}
			else if (uchRelayType == 160)
			{
				result = "STL";
			}
			else if (uchRelayType == 128)
			{
				result = "Fun.";
			}
			else
			{
				result = "";
			}
			return result;
		}

		/// <summary>
		/// Returns the device num−1 places after DevStr by adding to everything after the first
		/// character. ("D10", 5) gives "D10" + 4 = "D14", and ("D10", 2) gives "D11", which is how
		/// NextDevAnsiStr steps. One-character or empty input gives "".
		/// </summary>
		private string MaxDevAfterDevNum(string DevStr, int num)
		{
			string result = "";
			string prefix = "";
			string numberPart = "";
			if (DevStr.Contains("*"))
			{
				if (SearchPage.SelectedIndex == Search_Find)
				{
					return DevStr;
				}
			}
			if (DevStr.Length > 0)
			{
				prefix = DevStr.Substring(0, 1);
			}
			if (DevStr.Length > 1)
			{
				numberPart = DevStr.Substring(1, DevStr.Length - 1);
			}
			if (!string.IsNullOrEmpty(numberPart))
			{
				// Convert.ToInt32 throws FormatException when the tail is not a plain decimal
				// number.
				int maxNum = Convert.ToInt32(numberPart) + num - 1;
				result = prefix + maxNum.ToString();
			}
			return result;
		}

		private void DoLadSearchDev()
		{
			int nMemX;
			int nMemY;
			string searchDev = "";
			string searchType = "";
			string repDev = "";
			string repType = "";
			string maxSearchDev = "";
			string maxRepDev = "";
			string setCmd;
			int nDevNum = 1;
			if (SearchPage.SelectedIndex == Search_Find)
			{
				searchDev = SearchDevString(SearchDevName.Text);
				// The alias lookup runs only when the text is not a device name itself. An unknown
				// alias comes back unchanged and is then searched as typed.
				if (MainData.UserDevSetFg && string.IsNullOrEmpty(searchDev))
				{
					searchDev = UserNametoDev(SearchDevName.Text, MainData.AliasDevList, MainData.UserDevList);
				}
				searchType = FindType.Text;
				if (string.IsNullOrEmpty(searchDev))
				{
					MessageBox.Show(MessageText.GetNormalMessage(18));
					SearchDevName.Focus();
					return;
				}
			}
			if (SearchPage.SelectedIndex == Search_Replace)
			{
				searchDev = SearchDevString(SearchDev.Text);
				repDev = SearchDevString(RepDev.Text);
				if (MainData.UserDevSetFg)
				{
					if (string.IsNullOrEmpty(searchDev))
					{
						searchDev = UserNametoDev(SearchDev.Text, MainData.AliasDevList, MainData.UserDevList);
					}
					if (string.IsNullOrEmpty(repDev))
					{
						repDev = UserNametoDev(RepDev.Text, MainData.AliasDevList, MainData.UserDevList);
					}
				}
				searchType = SearchType.Text;
				repType = RepType.Text;
				// The type pair passes when both indices are 0, both 6, both 7, or both within 1
				// to 5; any other pair shows message 350. For example LD (1) with Out (5) passes,
				// and None (0) with LD (1) fails.
				if (SearchType.SelectedIndex != 0 || RepType.SelectedIndex != 0)
				{
					if (SearchType.SelectedIndex != 6 || RepType.SelectedIndex != 6)
					{
						if (SearchType.SelectedIndex != 7 || RepType.SelectedIndex != 7)
						{
							if (SearchType.SelectedIndex <= 0 || SearchType.SelectedIndex >= 6 || RepType.SelectedIndex <= 0 || RepType.SelectedIndex >= 6)
							{
								MessageBox.Show(MainData.MsgList[350].ToString());
								return;
							}
						}
					}
				}
				// For the equal-index pairs the first letters must also agree, so with both types
				// None, X1 cannot be replaced by Y1.
				if ((SearchType.SelectedIndex == 0 && RepType.SelectedIndex == 0) || (SearchType.SelectedIndex == 6 && RepType.SelectedIndex == 6) || (SearchType.SelectedIndex == 7 && RepType.SelectedIndex == 7))
				{
					if (searchDev[0] != repDev[0])
					{
						MessageBox.Show(MainData.MsgList[351].ToString());
						return;
					}
				}
				// DevNumber is hidden and preset to "1" in the designer, so normally one device is
				// replaced. The range's last device must still pass SearchDevString.
				nDevNum = Convert.ToInt32(DevNumber.Text);
				maxSearchDev = MaxDevAfterDevNum(searchDev, nDevNum);
				maxRepDev = MaxDevAfterDevNum(repDev, nDevNum);
				maxSearchDev = SearchDevString(maxSearchDev);
				maxRepDev = SearchDevString(maxRepDev);
				if (string.IsNullOrEmpty(maxSearchDev) || string.IsNullOrEmpty(maxRepDev))
				{
					MessageBox.Show(MessageText.GetNormalMessage(18));
					DevNumber.Focus();
					return;
				}
				// The walk reads only the Find page's direction radio, SearchUDradio1, so the
				// Replace page's choices are copied onto the Find page's radios before it starts.
				SearchStpradio1.Checked = SearchStartradio1.Checked;
				SearchStpradio2.Checked = SearchStartradio2.Checked;
				SearchUDradio1.Checked = SearchDirectradio1.Checked;
				SearchUDradio2.Checked = SearchDirectradio2.Checked;
			}
			if (SearchPage.SelectedIndex == Search_SetRep)
			{
				// setCmd limits the first letters of both texts: Y or M for SET, PLS and PLF, and
				// a longer list for RST. Anything else shows message 352.
				setCmd = SetBox.Items[SetBox.SelectedIndex].ToString();
				searchDev = SearchDevString(SetSearchDev.Text);
				repDev = SearchDevString(SetRepDev.Text);
				if (MainData.UserDevSetFg)
				{
					if (searchDev == "")
					{
						searchDev = UserNametoDev(SetSearchDev.Text, MainData.AliasDevList, MainData.UserDevList);
					}
					if (repDev == "")
					{
						repDev = UserNametoDev(SetRepDev.Text, MainData.AliasDevList, MainData.UserDevList);
					}
				}
				if (setCmd == "SET")
				{
					if ((searchDev.IndexOf("Y") != 0 && searchDev.IndexOf("M") != 0) || (repDev.IndexOf("Y") != 0 && repDev.IndexOf("M") != 0))
					{
						MessageBox.Show(MainData.MsgList[352].ToString());
						return;
					}
				}
				if (setCmd == "RST")
				{
					if ((searchDev.IndexOf("Y") != 0 && searchDev.IndexOf("M") != 0 && searchDev.IndexOf("T") != 0 && searchDev.IndexOf("C") != 0 && searchDev.IndexOf("D") != 1 && searchDev.IndexOf("V") != 0 && searchDev.IndexOf("Z") != 0) || (repDev.IndexOf("Y") != 0 && repDev.IndexOf("M") != 0 && repDev.IndexOf("T") != 0 && repDev.IndexOf("C") != 0 && repDev.IndexOf("D") != 1 && repDev.IndexOf("V") != 0 && repDev.IndexOf("Z") != 0))
					{
						MessageBox.Show(MainData.MsgList[352].ToString());
						return;
					}
				}
				if (setCmd == "PLS" || setCmd == "PLF")
				{
					if ((searchDev.IndexOf("Y") != 0 && searchDev.IndexOf("M") != 0) || (repDev.IndexOf("Y") != 0 && repDev.IndexOf("M") != 0))
					{
						MessageBox.Show(MainData.MsgList[352].ToString());
						return;
					}
				}
				if (searchDev == "")
				{
					MessageBox.Show(MessageText.GetNormalMessage(18));
					SearchDev.Focus();
					return;
				}
				if (repDev == "")
				{
					MessageBox.Show(MessageText.GetNormalMessage(18));
					RepDev.Focus();
					return;
				}
				// A count of 0 is refused before any range is built.
				nDevNum = Convert.ToInt32(SetDevCount.Text);
				if (nDevNum == 0)
				{
					MessageBox.Show(MainData.MsgList[65].ToString());
					return;
				}
				maxSearchDev = MaxDevAfterDevNum(searchDev, nDevNum);
				maxRepDev = MaxDevAfterDevNum(repDev, nDevNum);
				maxSearchDev = SearchDevString(maxSearchDev);
				maxRepDev = SearchDevString(maxRepDev);
				if (maxSearchDev == "" || maxRepDev == "")
				{
					MessageBox.Show(MainData.MsgList[353].ToString());
					DevNumber.Focus();
					return;
				}
				Close();
				SearchStpradio1.Checked = SearchStartradio1.Checked;
				SearchStpradio2.Checked = SearchStartradio2.Checked;
				SearchUDradio1.Checked = SearchDirectradio1.Checked;
				SearchUDradio2.Checked = SearchDirectradio2.Checked;
			}
			// The start is read once the page's own start and direction have been copied, whose
			// handlers set ofindx/ofindy.
			nMemX = ofindx;
			nMemY = ofindy;
			// The walk never starts before the row's first cell.
			if (nMemY < 0)
			{
				nMemY = 0;
			}
			ToDoLadSearchDev(nMemX, nMemY, nDevNum, searchDev, searchType, repDev, repType);
		}

		/// <summary>
		/// Searches the instruction list for the Find page's device. Each instruction from ofindx
		/// is decoded and split at spaces, and every token goes to SearchDevByToken. A hit selects
		/// the line, stores in ofindx the offset after the instruction (forward) or before it
		/// (backward), and returns, so the next Find continues from there.
		/// </summary>
		private void InstSearchDevice()
		{
			string searchDev = SearchDevString(SearchDevName.Text);
			// The text must be a device name or a known alias. With aliases enabled, an unchanged
			// lookup result means no alias matched.
			if (searchDev == "")
			{
				if (MainData.UserDevSetFg)
				{
					searchDev = UserNametoDev(SearchDevName.Text, MainData.AliasDevList, MainData.UserDevList);
					if (searchDev == SearchDevName.Text)
					{
						MessageBox.Show(MessageText.GetNormalMessage(18));
						return;
					}
				}
				else
				{
					MessageBox.Show(MessageText.GetNormalMessage(18));
					return;
				}
			}
			string token;
			uint curPt = (uint)ofindx;
			uint endPt;
			// Both scope choices end at TailCmd going forward and at 0 going backward. The scope
			// only changes where the radio handlers placed ofindx.
			if (SearchStpradio1.Checked)
			{
				if (SearchUDradio1.Checked)
				{
					endPt = plcTask.EncodeData.TailCmd;
				}
				else
				{
					endPt = 0u;
				}
			}
			else if (SearchUDradio1.Checked)
			{
				endPt = plcTask.EncodeData.TailCmd;
			}
			else
			{
				endPt = 0u;
			}
			uint cmdLen;
			uint curLine;
			int ret;
			if (SearchUDradio1.Checked)
			{
				// MemoryLineFind turns the byte offset into a line number, so InstPostOrg can
				// select and scroll to the matching line.
				curLine = Memoper.MemoryLineFind(curPt, plcTask.EncodeData.PLCCode, plcTask.EncodeData.PLCSize, 0u, 0u);
				while (curPt <= endPt)
				{
					cmdLen = plcTask.InstructWnd.OPCodeDecode(plcTask.EncodeData.PLCCode, curPt);
					// OPCodeDecode writes the instruction's text into the shared MainData.prncode
					// and returns its length in bytes. The inner loop consumes prncode one token
					// at a time, so "LD X10" is tried as "LD" and then "X10".
					MainData.prncode = MainData.prncode.Trim();
					while (!string.IsNullOrEmpty(MainData.prncode))
					{
						int spacePos = MainData.prncode.IndexOf(" ");
						if (spacePos != -1)
						{
							token = MainData.prncode.Substring(0, spacePos);
							MainData.prncode = MainData.prncode.Remove(0, spacePos + 1);
						}
						else
						{
							token = MainData.prncode;
							MainData.prncode = "";
						}
						ret = SearchDevByToken(searchDev, token, (int)curLine, curPt);
						if (ret == mrYes)
						{
							Search_Rep_Fg = true;
							// Resuming after the instruction keeps the next Find from matching the
							// same line again.
							curPt += cmdLen;
							ofindx = (int)curPt;
							return;
						}
						if (ret == mrCancel)
						{
							return;
						}
					}
					curPt += cmdLen;
					curLine += 1u;
				}
			}
			else
			{
				curLine = Memoper.MemoryLineFind(curPt, plcTask.EncodeData.PLCCode, plcTask.EncodeData.PLCSize, 0u, 0u);
				// With endPt 0 the unsigned condition never fails, so reaching curLine 0 is what
				// ends the backward search. Each token of the decoded line is tested, as forward.
				while (curPt >= endPt)
				{
					plcTask.InstructWnd.OPCodeDecode(plcTask.EncodeData.PLCCode, curPt);
					token = MainData.prncode;
					ret = mrNo;
					foreach (string part in token.Trim().Split(' '))
						if (ret == mrNo)
							ret = SearchDevByToken(searchDev, part, (int)curLine, curPt);
					if (ret == mrYes)
					{
						Search_Rep_Fg = true;
						curPt = Memoper.PreCmdPostFind(curPt, plcTask.EncodeData.PLCCode);
						ofindx = (int)curPt;
						return;
					}
					if (ret == mrCancel)
					{
						return;
					}
					curPt = Memoper.PreCmdPostFind(curPt, plcTask.EncodeData.PLCCode);
					if (curLine == 0u)
					{
						break;
					}
					curLine -= 1u;
				}
			}
			// Running out after hits on earlier presses shows message 64, and otherwise message
			// 470. Either way the next press starts over from StartSchX.
			if (Search_Rep_Fg)
			{
				MessageBox.Show(MainData.MsgList[64].ToString());
				Search_Rep_Fg = false;
			}
			else
			{
				MessageBox.Show(MainData.MsgList[470].ToString());
			}
			ofindx = StartSchX;
		}

		/// <summary>
		/// Looks up the command's index with Dll_CmdIndexCatchFromData and refuses indices of 143
		/// or more. It then walks from the resume point, to CodeTail going forward or to 0 going
		/// backward, and adds the typed text to Target's drop-down history when it is new.
		/// </summary>
		private bool InstTypeCmdFind(int Startpt, int Dir, string SearchCmd)
		{
			int cmdIndex;
			SearchCmd = SearchCmd.ToUpper();
			cmdIndex = CodeTransfer.Dll_CmdIndexCatchFromData(SearchCmd);
			if (cmdIndex >= 143)
			{
				MessageBox.Show(MessageText.GetNormalMessage(18));
				Target.Focus();
				return false;
			}
			// CurPt is taken from the resume point, so the walk continues where the previous match
			// left off.
			plcTask.InstructWnd.CurPt = (uint)ofindx;
			if (Startpt == 0)
			{
				if (Dir == 0)
				{
					DoInstTypeCmdFind(SearchCmd, Dir, plcTask.InstructWnd.CurPt, plcTask.EncodeData.CodeTail);
				}
				else
				{
					DoInstTypeCmdFind(SearchCmd, Dir, plcTask.InstructWnd.CurPt, 0u);
				}
			}
			else if (Dir == 0)
			{
				DoInstTypeCmdFind(SearchCmd, Dir, plcTask.InstructWnd.CurPt, plcTask.EncodeData.CodeTail);
			}
			else
			{
				DoInstTypeCmdFind(SearchCmd, Dir, plcTask.InstructWnd.CurPt, 0u);
			}
			// History entries are compared by exact text, and this list has no size limit.
			bool isNew = true;
			for (int i = 0; i < Target.Items.Count; i++)
			{
				if (Target.Items[i].ToString() == Target.Text)
				{
					isNew = false;
				}
			}
			if (isNew)
			{
				Target.Items.Add(Target.Text);
			}
			return true;
		}

		/// <summary>
		/// The same walk as InstSearchDevice, but the whole decoded line is compared at once. While
		/// SearchPage reports the command-search page, SearchDevByToken matches CmdStr anywhere in
		/// the line, so "LD" also matches "LDI X0".
		/// </summary>
		private void DoInstTypeCmdFind(string CmdStr, int DirFg, uint StartPt, uint EndPt)
		{
			string cmdText;
			uint cmdLen;
			uint curLine;
			int ret;
			if (DirFg == 0)
			{
				curLine = Memoper.MemoryLineFind(StartPt, plcTask.EncodeData.PLCCode, plcTask.EncodeData.PLCSize, 0u, 0u);
				while (StartPt <= EndPt)
				{
					cmdLen = plcTask.InstructWnd.OPCodeDecode(plcTask.EncodeData.PLCCode, StartPt);
					cmdText = MainData.prncode;
					ret = SearchDevByToken(CmdStr, cmdText, (int)curLine, StartPt);
					if (ret == mrYes)
					{
						Search_Rep_Fg = true;
						StartPt += cmdLen;
						ofindx = (int)StartPt;
						return;
					}
					if (ret == mrCancel)
					{
						return;
					}
					StartPt += cmdLen;
					curLine += 1u;
				}
			}
			else
			{
				curLine = Memoper.MemoryLineFind(StartPt, plcTask.EncodeData.PLCCode, plcTask.EncodeData.PLCSize, 0u, 0u);
				while (StartPt >= EndPt)
				{
					plcTask.InstructWnd.OPCodeDecode(plcTask.EncodeData.PLCCode, StartPt);
					cmdText = MainData.prncode;
					ret = SearchDevByToken(CmdStr, cmdText, (int)curLine, StartPt);
					if (ret == mrYes)
					{
						Search_Rep_Fg = true;
						StartPt = Memoper.PreCmdPostFind(StartPt, plcTask.EncodeData.PLCCode);
						ofindx = (int)StartPt;
						return;
					}
					if (ret == mrCancel)
					{
						return;
					}
					StartPt = Memoper.PreCmdPostFind(StartPt, plcTask.EncodeData.PLCCode);
					if (curLine == 0u)
					{
						break;
					}
					curLine -= 1u;
				}
			}
			if (Search_Rep_Fg)
			{
				MessageBox.Show(MainData.MsgList[64].ToString());
				Search_Rep_Fg = false;
			}
			else
			{
				MessageBox.Show(MainData.MsgList[470].ToString());
			}
			ofindx = StartSchX;
		}

		private void InstCmdElementCompare(uint StartPt, string InstCmd, string CompareEle)
		{
			int i = 0;
			int pos;
			while ((pos = StringCompare(i, CompareEle, InstCmd, "")) != -1)
			{
				i += pos;
				string text = "(Step: " + Convert.ToString(StartPt / 2u);
				text = text + "): " + InstCmd;
			}
		}

		/// <summary>
		/// Returns the index in CmdStr of the first standalone occurrence of SearchStr at or after
		/// CompareStart, or -1 if there is none. A non-empty SetString must also occur in CmdStr,
		/// which limits set-replace to lines holding that command text.
		/// </summary>
		private int StringCompare(int CompareStart, string SearchStr, string CmdStr, string SetString)
		{
			int pos = 0;
			if (!string.IsNullOrEmpty(SetString) && CmdStr.IndexOf(SetString) == -1)
			{
				return -1;
			}
			// The first occurrence from CompareStart that is a token of its own is taken. The token
			// runs to the next space and must equal SearchStr, either as is or with GetVZNum's
			// suffix removed; one that follows a letter is part of another name ("X1" in "DX1").
			// For example, "LD X10" searched for "X10" returns 3.
			pos = CmdStr.IndexOf(SearchStr, CompareStart);
			if (pos >= 0)
			{
				string token = CmdStr.Remove(0, pos);
				int spacePos = token.IndexOf(" ");
				if (spacePos >= 0)
				{
					token = token.Substring(0, spacePos);
				}
				// Recursing from pos + 1 skips this occurrence. Each call moves on by at least one
				// character, so the recursion ends at the end of CmdStr.
				if (pos > 0 && char.IsLetter(CmdStr[pos - 1]))
				{
					return StringCompare(pos + 1, SearchStr, CmdStr, SetString);
				}
				if (token == SearchStr)
				{
					return pos;
				}
				string vzStr = "";
				if (AppCmdInputDlg.GetVZNum(token, ref vzStr))
				{
					// The token is cut at the last occurrence of the suffix GetVZNum reported
					// before it is compared again.
					int vzPos = token.LastIndexOf(vzStr);
					if (SearchStr == token.Substring(0, vzPos))
					{
						return pos;
					}
				}
				return StringCompare(pos + 1, SearchStr, CmdStr, SetString);
			}
			return -1;
		}

		/// <summary>
		/// Walks ladder rows from nMemX in the direction of SearchUDradio1 and tests each element
		/// cell against the search text. Find and set-replace return at the first hit, and Replace
		/// continues, replacing as it goes. A walk that runs out moves device comments on replace
		/// pages, shows the summary, resets the resume point and repaints the ladder, comment and
		/// symbol views.
		/// </summary>
		private void ToDoLadSearchDev(int nMemX, int nMemY, int nDevNum, string ansiSearchStr, string ansiSearchType, string ansiRepStr, string ansiRepType)
		{
			byte[] puchLadMem = plcTask.LadderWnd.LdbMem;
			int nEndLine = plcTask.LadderWnd.LadLineEnd;
			string curPtStr = "";
			byte uchRelayType = LadRelayTypeFromAnsiStrToUCh(ansiSearchType);
			// A start row past LadLineEnd still gets searched, because the end line is raised to
			// it.
			if (nMemX > nEndLine)
			{
				nEndLine = nMemX;
			}
			int ret = mrYes;
			int repAllFg = mrNo;
			int nPreMemY = -7;
			while (nMemX <= nEndLine && nMemX >= 0)
			{
				// A pointer label such as "P3" is also checked against the label table. If
				// LABEL_P[3] holds this row, the view jumps there with the cursor at column 0 and
				// asks whether to go on. No ends the search with message 64.
				if (SearchPage.SelectedIndex == Search_Find)
				{
					string labelStr = ansiSearchStr;
					if (labelStr[0] == 'P' && !labelStr.Contains("*"))
					{
						int labelNo = Convert.ToInt32(labelStr.Substring(1, labelStr.Length - 1));
						if (plcTask.LadderWnd.LABEL_P[labelNo] == nMemX)
						{
							LadCurPosition(nMemX, -7);
							if (MessageBox.Show(MainData.MsgList[63].ToString(), MessageText.GetNormalMessage(34), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
							{
								MessageBox.Show(MainData.MsgList[64].ToString());
								return;
							}
						}
					}
				}
				if (nMemY < 0)
				{
					nMemY = 0;
				}
				// nMemY steps through cell offsets 0, 7, …, 98, and posY is the cell index from 0
				// to 14.
				while (nMemY < 105 && nMemY >= 0)
				{
					int posY = nMemY / 7;
					if (SearchPage.SelectedIndex == Search_SetRep)
					{
						// LadToStr renders the cell at index posY as text for the relay-type
						// filter. The set-replace page also passes its SET/RST/PLS/PLF index, and
						// other pages pass -1.
						curPtStr = plcTask.LadderWnd.LadToStr(puchLadMem, nMemX, posY, uchRelayType, SetBox.SelectedIndex);
					}
					else
					{
						curPtStr = plcTask.LadderWnd.LadToStr(puchLadMem, nMemX, posY, uchRelayType, -1);
					}
					// A cell that fits a wildcard search text compares as that text.
					DoCmpDevNum(ref ansiSearchStr, ref curPtStr);
					// For a cell inside a function box LadCmdPost returns the box head's offset,
					// and for other cells -7, which is replaced by the cell's own offset. A match
					// is therefore shown at its box head.
					nPreMemY = LadCmdPost(puchLadMem, nMemX, nMemY);
					if (nPreMemY < 0)
					{
						nPreMemY = nMemY;
					}
					if (SearchPage.SelectedIndex == Search_Find)
					{
						ret = LadSearchFind(ansiSearchStr, curPtStr, nMemX, nMemY, nPreMemY);
					}
					else if (SearchPage.SelectedIndex == Search_Replace || SearchPage.SelectedIndex == Search_SetRep)
					{
						ret = LadSearchReplace(repAllFg, nDevNum, ansiSearchStr, ansiSearchType, curPtStr, ansiRepStr, ansiRepType, puchLadMem, nMemX, nMemY, nPreMemY);
					}
					if (ret == mrCancel)
					{
						return;
					}
					if (ret == mrYes)
					{
						// After a hit the walk steps past the matched cell, so the next press or
						// the next turn of the loop starts at the following element.
						Search_Rep_Fg = true;
						if (SearchUDradio1.Checked)
						{
							nMemY = DoLadCmdNextPost(puchLadMem, nMemX, nMemY);
						}
						else
						{
							nMemY = DoLadCmdPrePost(puchLadMem, nMemX, nMemY);
						}
						// Stepping before the first cell moves to the previous row at offset 98.
						if (nMemY < 0)
						{
							nMemX--;
							nMemY = 98;
						}
						ofindx = nMemX;
						ofindy = nMemY;
						if (SearchPage.SelectedIndex != Search_Replace)
						{
							return;
						}
					}
					else
					{
						if (SearchUDradio1.Checked)
						{
							nMemY = DoLadCmdNextPost(puchLadMem, nMemX, nMemY);
						}
						else
						{
							nMemY = DoLadCmdPrePost(puchLadMem, nMemX, nMemY);
						}
						// mrAll from the prompt switches repAllFg, so DoLadRepDev replaces every
						// later match in this walk without asking.
						if (ret == mrAll)
						{
							Search_Rep_Fg = true;
							repAllFg = mrAll;
						}
					}
				}
				// A finished row moves to the next row's first cell or the previous row's last
				// cell. The outer condition ends the walk past the end line or below row 0.
				if (SearchUDradio1.Checked)
				{
					nMemY = 0;
					nMemX++;
				}
				else
				{
					nMemY = 98;
					nMemX--;
				}
			}
			// Comments are moved once, after the whole walk, using the lists that InputDeviceTest
			// built.
			if (SearchPage.SelectedIndex == Search_Replace)
			{
				ReplaceDeviceComment();
			}
			else if (SearchPage.SelectedIndex == Search_SetRep)
			{
				SpReplaceDeviceComment();
			}
			if (SearchPage.SelectedIndex == Search_SetRep || SearchPage.SelectedIndex == Search_Replace)
			{
				if (Search_Rep_Fg)
				{
					MessageBox.Show(MainData.MsgList[65].ToString());
					Search_Rep_Fg = false;
				}
				else
				{
					MessageBox.Show(MainData.MsgList[470].ToString());
				}
			}
			else if (Search_Rep_Fg)
			{
				MessageBox.Show(MainData.MsgList[64].ToString());
				Search_Rep_Fg = false;
			}
			else
			{
				MessageBox.Show(MainData.MsgList[470].ToString());
			}
			// The resume point returns to the chosen start, so the next press covers the whole
			// range again.
			ofindx = StartSchX;
			ofindy = StartSchY;
			if (plcTask.LadderWnd != null && !plcTask.LadderWnd.IsDisposed)
			{
				plcTask.LadderWnd.Invalidate();
			}
			if (MainF.DevCom != null && !MainF.DevCom.IsDisposed)
			{
				MainF.DevCom.DevComShow();
			}
			if (MainF.SymTab != null && !MainF.SymTab.IsDisposed)
			{
				MainF.SymTab.Invalidate();
			}
		}

		/// <summary>
		/// Replace page version: the copy and delete choices come from CmtChg_Chk and
		/// RepDelCmt_Chk.
		/// </summary>
		private void ReplaceDeviceComment()
		{
			DeviceCommentMove(CmtChg_Chk.Checked, RepDelCmt_Chk.Checked);
		}

		/// <summary>
		/// Set-replace page version, reading SetCmtChgChk and DelCmtChk.
		/// </summary>
		private void SpReplaceDeviceComment()
		{
			DeviceCommentMove(SetCmtChgChk.Checked, DelCmtChk.Checked);
		}

		private void DeviceCommentMove(bool copy, bool delete)
		{
			// After a replace, the replacement devices take the comments CmtListBackup kept of the
			// source devices, and with delete the source devices lose theirs.
			if (!copy || !Search_Rep_Fg)
			{
				return;
			}
			// Pairs are taken by index up to the shorter of the comment and replacement lists, so
			// copying for X0 to X2 onto Y0 to Y2 writes three comments. An empty saved comment is
			// not written, so the replacement device keeps the comment it had.
			for (int i = 0; i < RepDevCmtList.Count && i < RepDevList.Count; i++)
			{
				string repDev = RepDevList[i].ToString();
				string sourceDev = SourceDevList[i].ToString();
				if (RepDevCmtList[i].ToString() != "")
				{
					// The name is split into its first letter and the number after it, so "Y12" is
					// written as ("Y", 12).
					MainData.DeviceCommentTable.SetDeviceComment(repDev.Substring(0, 1), Convert.ToInt32(repDev.Substring(1)), RepDevCmtList[i].ToString());
				}
				// A device replaced by itself keeps its comment even when delete is set.
				if (delete && sourceDev != repDev)
				{
					MainData.DeviceCommentTable.SetDeviceComment(sourceDev.Substring(0, 1), Convert.ToInt32(sourceDev.Substring(1)), "");
				}
			}
		}

		/// <summary>
		/// Returns the offset of the next element cell after memy in row memx, or 105 when none is
		/// left. From 14, with cells 21 and 28 empty and cell 35 typed 16, it returns 35.
		/// </summary>
		private int DoLadCmdNextPost(byte[] regmem, int memx, int memy)
		{
			memy += 7;
			// A row whose first byte has high nibble 16 is passed over whole. Returning 105 ends
			// the caller's cell loop for that row.
			if ((regmem[memx * 105] & 240) == 16)
			{
				memy = 105;
			}
			else
			{
				// Skips empty cells and cells typed 80, 96, 112, 64, 208 or 224, so each step
				// lands on the next cell that starts an element. It stops at 105, one past the last
				// cell offset of 98.
				while (memy < 105 && ((regmem[memx * 105 + memy + 1] & 240) == 80 || (regmem[memx * 105 + memy + 1] & 240) == 96 || (regmem[memx * 105 + memy + 1] & 240) == 112 || (regmem[memx * 105 + memy + 1] & 240) == 64 || (regmem[memx * 105 + memy + 1] & 240) == 208 || (regmem[memx * 105 + memy + 1] & 240) == 224 || regmem[memx * 105 + memy + 1] == 0))
				{
					memy += 7;
				}
			}
			return memy;
		}

		/// <summary>
		/// Returns the offset of the previous element cell, or a negative value when none is left.
		/// From 35, with 28 and 21 empty and 14 typed 16, it returns 14, and from 0 it returns -7.
		/// </summary>
		private int DoLadCmdPrePost(byte[] regmem, int memx, int memy)
		{
			if (memy < 0)
			{
				return memy;
			}
			// Mirror of DoLadCmdNextPost. Any negative result tells the caller the row is
			// exhausted, and it moves to the previous row at offset 98.
			memy -= 7;
			if (memy < 0)
			{
				return memy;
			}
			if ((regmem[memx * 105] & 240) == 16)
			{
				memy = -7;
			}
			else
			{
				while (memy >= 0 && ((regmem[memx * 105 + memy + 1] & 240) == 80 || (regmem[memx * 105 + memy + 1] & 240) == 96 || (regmem[memx * 105 + memy + 1] & 240) == 112 || (regmem[memx * 105 + memy + 1] & 240) == 64 || (regmem[memx * 105 + memy + 1] & 240) == 208 || (regmem[memx * 105 + memy + 1] & 240) == 224 || regmem[memx * 105 + memy + 1] == 0))
				{
					memy -= 7;
				}
			}
			return memy;
		}

		/// <summary>
		/// Walks back over cells typed 128 and returns the offset where it stops if that cell is
		/// typed 64, 208 or 224, otherwise -7. With cell 14 typed 64 and cells 21 and 28 typed 128,
		/// a call from 28 returns 14. A cell typed 64, 208 or 224 returns its own offset.
		/// </summary>
		private int LadCmdPost(byte[] regmem, int memx, int memy)
		{
			while ((regmem[memx * 105 + memy + 1] & 240) == 128)
			{
				memy -= 7;
			}
			if ((regmem[memx * 105 + memy + 1] & 240) == 64 || (regmem[memx * 105 + memy + 1] & 240) == 208 || ((regmem[memx * 105 + memy + 1] & 240) == 224 && memy < 105))
			{
				return memy;
			}
			memy = -7;
			return memy;
		}

		/// <summary>
		/// Passes the row as the line and the box-head offset as the point, which SearchDevByToken
		/// hands to LadPostOrg in ladder mode.
		/// </summary>
		private int LadSearchFind(string ansiSearchStr, string ansiCurPtStr, int nMemX, int nMemY, int nPreMemY)
		{
			return SearchDevByToken(ansiSearchStr, ansiCurPtStr, nMemX, (uint)nPreMemY);
		}

		/// <summary>
		/// Tests the cell against each device of the range in turn. On a miss both texts advance by
		/// one (X0 to X1, Y10 to Y11) and the count drops, so with nDevNum 3 a cell is tried as X0,
		/// X1 and X2. The first hit goes to DoLadRepDev, whose answer is returned. The strings are
		/// copies, so the next cell starts again from the first device.
		/// </summary>
		private int LadSearchReplace(int nRepAllFg, int nDevNum, string ansiSearchStr, string ansiSearchType, string ansiCurPtStr, string ansiRepStr, string ansiRepType, byte[] puchLadMem, int nMemX, int nMemY, int nPreMemY)
		{
			int ret = mrYes;
			while (nDevNum > 0)
			{
				ret = SearchDevByToken(ansiSearchStr, ansiCurPtStr, nMemX, (uint)nPreMemY);
				if (ret == mrCancel)
				{
					return ret;
				}
				if (ret == mrYes)
				{
					ret = DoLadRepDev(nRepAllFg, ansiSearchStr, ansiSearchType, ansiRepStr, ansiRepType, puchLadMem, nMemX, nMemY, nPreMemY);
					if (ret != mrCancel)
					{
						break;
					}
					return ret;
				}
				else
				{
					ansiSearchStr = NextDevAnsiStr(ansiSearchStr);
					ansiRepStr = NextDevAnsiStr(ansiRepStr);
					nDevNum--;
				}
			}
			if (MainData.EdDlgFlag == 2)
			{
				plcTask.LadderWnd.CursorReOrg();
			}
			return ret;
		}

		/// <summary>
		/// Compares one text from the program with the search text. On a match it moves the active
		/// editor there and returns mrYes, and otherwise it returns mrNo. While SearchPage reports
		/// the command-search page, any substring counts.
		/// </summary>
		private int SearchDevByToken(string ansiArgSearchStr, string ansiArgCurPtStr, int nArgCurLine, uint unArgCurPt)
		{
			if (SearchPage.SelectedIndex == Search_FindCmd)
			{
				if (ansiArgCurPtStr.IndexOf(ansiArgSearchStr) != -1)
				{
					InstPostOrg(nArgCurLine, unArgCurPt);
					return mrYes;
				}
				return mrNo;
			}
			else
			{
				string curStr = ansiArgCurPtStr;
				// When a Kn check accepts the text, its first two characters are dropped, so
				// "K4M100" compares as "M100". A GetVZNum suffix is also cut off before the exact
				// comparison.
				if (CodeTransfer.para3_KnM(ansiArgCurPtStr.ToCharArray()) || CodeTransfer.para3_KnX(ansiArgCurPtStr.ToCharArray()) || CodeTransfer.para3_KnY(ansiArgCurPtStr.ToCharArray()))
				{
					curStr = curStr.Substring(2, curStr.Length - 2);
				}
				string vzStr = "";
				if (AppCmdInputDlg.GetVZNum(curStr, ref vzStr))
				{
					int vzPos = curStr.LastIndexOf(vzStr);
					curStr = curStr.Substring(0, vzPos);
				}
				if (curStr == ansiArgSearchStr)
				{
					if (MainData.EdDlgFlag == 1)
					{
						InstPostOrg(nArgCurLine, unArgCurPt);
					}
					if (MainData.EdDlgFlag == 2)
					{
						// In ladder mode the line is a row and the point a cell offset, so the
						// same parameters serve both editors.
						LadPostOrg(nArgCurLine, (int)unArgCurPt);
						plcTask.LadderWnd.CursorReOrg();
					}
					return mrYes;
				}
				return mrNo;
			}
		}

		/// <summary>
		/// Adds 1 to the number: MaxDevAfterDevNum with 2 gives n+2−1, so "D7" becomes "D8".
		/// </summary>
		private string NextDevAnsiStr(string ansiStr)
		{
			return MaxDevAfterDevNum(ansiStr, 2);
		}

		/// <summary>
		/// Decides and performs one replacement. While nRepFg is mrYes or mrNo it asks through
		/// RepBox: Cancel stops, Ignore skips the cell, Yes replaces it, and All replaces it and
		/// tells the caller to stop asking. A replacement the editor refuses asks whether to go on
		/// (message 68), and No cancels. Once the caller passes mrAll it replaces without asking.
		/// </summary>
		private int DoLadRepDev(int nRepFg, string ansiSearchStr, string ansiSearchType, string ansiRepStr, string ansiRepType, byte[] puchRegMem, int nMemX, int nMemY, int nPreMemY)
		{
			bool repOk = false;
			if (nRepFg == mrYes || nRepFg == mrNo)
			{
				if ((nRepFg = RepBox.RepDlg(Rep.Text)) == mrCancel)
				{
					return mrCancel;
				}
				if (nRepFg == mrIgnore)
				{
					return mrIgnore;
				}
				if (nRepFg == mrAll)
				{
					if (SearchPage.SelectedIndex == Search_Replace)
					{
						repOk = LadRepDevOK(ansiSearchStr, ansiSearchType, ansiRepStr, ansiRepType, puchRegMem, nMemX, nMemY);
					}
					else
					{
						repOk = LadSetRepDevOK(ansiRepStr, ansiRepType, puchRegMem, nMemX, nMemY);
					}
					if (repOk)
					{
						// The view follows each replaced cell and is placed at its box head.
						LadPostOrg(nMemX, nPreMemY);
					}
					return mrAll;
				}
				if (SearchPage.SelectedIndex == Search_Replace)
				{
					repOk = LadRepDevOK(ansiSearchStr, ansiSearchType, ansiRepStr, ansiRepType, puchRegMem, nMemX, nMemY);
				}
				else
				{
					repOk = LadSetRepDevOK(ansiRepStr, ansiRepType, puchRegMem, nMemX, nMemY);
				}
				if (repOk)
				{
					LadPostOrg(nMemX, nPreMemY);
					return mrYes;
				}
				if (MessageBox.Show(MainData.MsgList[68].ToString(), MessageText.GetNormalMessage(34), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return mrCancel;
				}
				// 继续
				return mrNo;
			}
			else
			{
				//全部替换时
				if (SearchPage.SelectedIndex == Search_Replace)
				{
					//替换装置
					repOk = LadRepDevOK(ansiSearchStr, ansiSearchType, ansiRepStr, ansiRepType, puchRegMem, nMemX, nMemY);
				}
				else
				{
					//替换装置(新规)
					repOk = LadSetRepDevOK(ansiRepStr, ansiRepType, puchRegMem, nMemX, nMemY);
				}
				if (repOk)
				{
					//有效
					LadPostOrg(nMemX, nPreMemY);
				}
				return mrAll;
			}
		}

		/// <summary>
		/// Replaces the device in a cell when KindOfLadRepType and CanRepDev allow the pair,
		/// writing it through StrToLad under the replacement type. With both types None, the cell's
		/// own type from byte 1 is used on both sides, so the cell keeps its type. A cell whose
		/// type has no name is left alone.
		/// </summary>
		private bool LadRepDevOK(string ansiSearchStr, string ansiSearchType, string ansiRepStr, string ansiRepType, byte[] puchRegMem, int nMemX, int nMemY)
		{
			bool result = false;
			int posY = nMemY / 7;
			if (ansiSearchType == "None" && ansiRepType == "None")
			{
				byte cellType = (byte)(puchRegMem[nMemX * 105 + nMemY + 1] & 240);
				ansiSearchType = LadRelayTypeFromUChToAnsiStr(cellType);
				if (ansiSearchType == "")
				{
					return false;
				}
			}
			int repKind = KindOfLadRepType(ref ansiSearchType, ref ansiRepType);
			bool canRep = CanRepDev(repKind, ansiSearchStr, ansiRepStr);
			SourceDevice = "";
			if (canRep)
			{
				SourceDevice = ansiSearchStr;
				byte repRelayType = LadRelayTypeFromAnsiStrToUCh(ansiRepType);
				result = StrToLad(ansiRepStr, puchRegMem, nMemX, posY, repRelayType);
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Writes the device-name code into the low nibble of cell byte 2 and the first two number
		/// bytes into bytes 3 and 4, leaving the relay type in byte 1. It checks no type pair and
		/// always reports success.
		/// </summary>
		private bool LadSetRepDevOK(string ansiRepStr, string ansiRepType, byte[] puchRegMem, int nMemX, int nMemY)
		{
			byte[] repBytes = new byte[10];
			DevAnsiStrToLad(ansiRepStr, ref repBytes);
			puchRegMem[nMemX * 105 + nMemY + 2] &= 240;
			puchRegMem[nMemX * 105 + nMemY + 2] += repBytes[0];
			Array.Copy(repBytes, 1, puchRegMem, nMemX * 105 + nMemY + 3, 2);
			return true;
		}

		/// <summary>
		/// Classifies a search/replace type pair. A None on one side takes the other side's type,
		/// and both None give NONETYPE. Any LD variant pairs with any LD variant (LDTYPE), Out only
		/// with Out, and Fun. only with Fun.; STL and mixed pairs give NOTYPE. (None, LDI) becomes
		/// (LDI, LDI), gives LDTYPE, and the filled-in name flows back to LadRepDevOK through ref.
		/// </summary>
		private int KindOfLadRepType(ref string ansiSearchType, ref string ansiRepType)
		{
			int result = NOTYPE;
			if (ansiSearchType == "None" && ansiRepType != "None")
			{
				ansiSearchType = ansiRepType;
			}
			else if (ansiSearchType != "None" && ansiRepType == "None")
			{
				ansiRepType = ansiSearchType;
			}
			else if (ansiSearchType == "None" && ansiRepType == "None")
			{
				return NONETYPE;
			}
			if (ansiSearchType == "LD" || ansiSearchType == "LDI" || ansiSearchType == "LDP" || ansiSearchType == "LDF")
			{
				if (ansiRepType == "LD" || ansiRepType == "LDI" || ansiRepType == "LDP" || ansiRepType == "LDF")
				{
					result = LDTYPE;
				}
				else
				{
					result = NOTYPE;
				}
			}
			else if (ansiSearchType == "Out" && ansiRepType == "Out")
			{
				result = OUTTYPE;
			}
			else if (ansiSearchType == "Fun." && ansiRepType == "Fun.")
			{
				result = FUNTYPE;
			}
			else
			{
				result = NOTYPE;
			}
			return result;
		}

		/// <summary>
		/// Checks both texts again and compares their first letters by kind. The LD kind needs both
		/// among X, Y, C, T, S and M, Out needs both to be Y or M, and Fun. and None need the same
		/// letter. NOTYPE always refuses. So (LDTYPE, X0, M5) passes and (OUTTYPE, X0, Y0) fails.
		/// </summary>
		private bool CanRepDev(int nRepType, string ansiSearchDev, string ansiRepDev)
		{
			bool result = false;
			ansiSearchDev = SearchDevString(ansiSearchDev);
			ansiRepDev = SearchDevString(ansiRepDev);
			if (ansiRepDev == "" || ansiSearchDev == "")
			{
				return false;
			}
			string repDev = ansiRepDev.ToUpper().Trim();
			string searchDev = ansiSearchDev.ToUpper().Trim();
			if (nRepType == LDTYPE)
			{
				if (IsRelay_C_S_T_M_X_Y(searchDev[0]) && IsRelay_C_S_T_M_X_Y(repDev[0]))
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			else if (nRepType == OUTTYPE)
			{
				if (IsRelay_Y_M_S(searchDev[0]) && IsRelay_Y_M_S(repDev[0]))
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			else if (nRepType == FUNTYPE)
			{
				if (searchDev[0] == repDev[0])
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			else if (nRepType == NONETYPE)
			{
				if (searchDev[0] == repDev[0])
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// True for the six letters X, Y, C, T, S and M.
		/// </summary>
		private bool IsRelay_C_S_T_M_X_Y(char uchRelayName)
		{
			if (uchRelayName == 'X' || uchRelayName == 'Y' || uchRelayName == 'C' || uchRelayName == 'T' || uchRelayName == 'S' || uchRelayName == 'M')
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True only for Y and M.
		/// </summary>
		private bool IsRelay_Y_M_S(char uchRelayName)
		{
			if (uchRelayName == 'Y' || uchRelayName == 'M')
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Saves the comments of RepNum consecutive devices starting at SourStr into RepDevCmtList,
		/// replacing its contents. DeviceCommentMove later writes them to the replacement devices.
		/// A name whose number cannot be read, or that has a GetVZNum suffix, returns false and
		/// leaves the list as it was.
		/// </summary>
		private bool CmtListBackup(string SourStr, int RepNum)
		{
			string devName;
			if (SourStr.Length < 16)
			{
				devName = SourStr;
			}
			else
			{
				devName = SourStr.Substring(0, 16);
			}
			MainF.DeviceTypeGet(devName[0]);
			int startNum;
			if ((startNum = GetDeviceDecimalNum(SourStr)) == -1)
			{
				return false;
			}
			RepDevCmtList.Clear();
			for (int i = startNum; i < startNum + RepNum; i++)
			{
				// Only the first letter and the number are used, so "D100" with RepNum 3 saves the
				// comments of D100, D101 and D102.
				RepDevCmtList.Add(MainData.DeviceCommentTable.GetDeviceComment(devName[0].ToString(), (ushort)i));
			}
			return true;
		}

		/// <summary>
		/// Encodes a device text into puchRepDev. Byte 0 is LadRelayName's code for the first
		/// letter, and bytes 1 to 4 are the chnum bytes of the number from GetStrNumber. "D200"
		/// gives code 2 and the number 200. K constants are copied through the signed union.
		/// </summary>
		private void DevAnsiStrToLad(string ansiRepStr, ref byte[] puchRepDev)
		{
			Uunion4 unsignedNum = default(Uunion4);
			union4 signedNum = default(union4);
			unsignedNum.chnum = new byte[4];
			signedNum.chnum = new byte[4];
			string devStr = ansiRepStr.ToUpper().Trim();
			puchRepDev[0] = LadRelayName(devStr[0]);
			unsignedNum.intnum[0] = GetStrNumber(devStr);
			if (devStr[0] == 'K')
			{
				signedNum.intnum[0] = (int)unsignedNum.intnum[0];
				Array.Copy(signedNum.chnum, 0, puchRepDev, 1, 4);
				return;
			}
			Array.Copy(unsignedNum.chnum, 0, puchRepDev, 1, 4);
		}

		private uint GetStrNumber(string puchArgStr)
		{
			uint result = 0u;
			// For a Kn operand the number starts after the third character, so "K4M100" gives 100.
			// Otherwise everything after the first letter is parsed, so "D200" gives 200.
			// A negative K constant gives its two's complement. Convert throws on non-digit text.
			if (puchArgStr[0] == 'K' && puchArgStr.Length > 2 && char.IsLetter(puchArgStr[2]))
			{
				string numStr = puchArgStr.Substring(3, puchArgStr.Length - 3);
				result = Convert.ToUInt32(numStr);
			}
			else if (char.IsLetter(puchArgStr[0]))
			{
				string numStr = puchArgStr.Substring(1, puchArgStr.Length - 1);
				result = (uint)Convert.ToInt32(numStr);
			}
			else
			{
				result = 0u;
			}
			return result;
		}

		/// <summary>
		/// Writes the replacement device into the cell at row nPosX, cell nPosY in the way the new
		/// relay type needs. It returns false when the type is not handled or the number cannot be
		/// stored.
		/// </summary>
		private bool StrToLad(string ansiRepStr, byte[] puchRegMem, int nPosX, int nPosY, byte uchRelayType)
		{
			bool result = false;
			// A ladder row is 105 bytes holding fifteen 7-byte cells, so row 3, cell 2 starts at
			// 3*105+2*7 = 329. Within a cell, the high nibble of byte 1 is the relay type, the low
			// nibble of byte 2 is the device-name code, and bytes 3–4 hold the number.
			int pos = nPosX * 105 + nPosY * 7;
			byte[] cellBytes = new byte[7];
			Array.Copy(puchRegMem, pos, cellBytes, 0, 7);
			byte cellType = (byte)(cellBytes[0] & 240);
			byte[] repBytes = new byte[16];
			bool must32 = false;
			Uunion4 devNumber = default(Uunion4);
			devNumber.chnum = new byte[4];
			DevAnsiStrToLad(ansiRepStr, ref repBytes);
			byte devName = repBytes[0];
			Array.Copy(repBytes, 1, devNumber.chnum, 0, 4);
			// must32 marks a number that needs two 16-bit fields (see BeRepMust32bs). Only the
			// function-box branch takes it into account.
			must32 = BeRepMust32bs(devName, devNumber.intnum[0]);
			// Contact types rewrite the type nibble of byte 1, the name nibble of byte 2 and the
			// 16-bit number.
			if (IsRelay_LD_LDI_LDP_LDF(uchRelayType))
			{
				puchRegMem[pos + 1] &= 15;
				puchRegMem[pos + 1] |= uchRelayType;
				puchRegMem[pos + 2] &= 240;
				puchRegMem[pos + 2] |= devName;
				ReplaceRegNumber(puchRegMem, pos, devNumber.intnum[0]);
				result = true;
			}
			else if (uchRelayType == 160)
			{
				ReplaceRegNumber(puchRegMem, pos, devNumber.intnum[0]);
				result = true;
			}
			else if (uchRelayType == 48)
			{
				puchRegMem[pos + 2] &= 240;
				puchRegMem[pos + 2] |= devName;
				ReplaceRegNumber(puchRegMem, pos, devNumber.intnum[0]);
				result = true;
			}
			else if (uchRelayType == 128)
			{
				// In a function box the head's command decides the width. Index 23 refuses C
				// numbers below 200 and stores 32 bits, index 22 refuses C numbers from 200 and
				// uses 16 bits, index 20 lets C numbers use 16 bits, and index 21 uses 16 bits.
				// Otherwise a byte-0 nibble of 16, 48 or 80 stores 32 bits. With index 22 and
				// D5000, must32 is false, so 16 bits are written.
				int cmdIndex = TMR_DCNT_CNT_RST(puchRegMem, pos);
				if (cmdIndex == 23)
				{
					if (devName == 1 && devNumber.intnum[0] < 200u)
					{
						return false;
					}
					cellType = 16;
				}
				else if (cmdIndex == 22)
				{
					if (devName == 1 && devNumber.intnum[0] >= 200u)
					{
						return false;
					}
					cellType = 0;
				}
				else if (cmdIndex == 20)
				{
					if (devName == 1)
					{
						must32 = false;
					}
				}
				else if (cmdIndex == 21)
				{
					cellType = 0;
				}
				if (cellType == 16 || cellType == 48 || cellType == 80)
				{
					ReplaceReg32bsNumber(puchRegMem, pos, devNumber.intnum[0]);
					result = true;
				}
				else if (!must32)
				{
					ReplaceRegNumber(puchRegMem, pos, devNumber.intnum[0]);
					result = true;
				}
				else
				{
					result = false;
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Ladder version of the command search. It accepts only indices that
		/// IsSearchIndexOfCommand allows, and DoLadTypeCmdFind starts from the resume point in
		/// place of memx/memy and reads the direction from Directradio1 itself. Target's history
		/// stays unique and keeps at most 20 entries by dropping the oldest.
		/// </summary>
		private bool LadTypeCmdFind(byte[] regmem, int memx, int memy, int endline, int Startpt, int Dir, string SearchCmd)
		{
			SearchCmd = SearchCmd.ToUpper();
			int cmdIndex = CodeTransfer.Dll_CmdIndexCatchFromData(SearchCmd);
			if (!IsSearchIndexOfCommand(cmdIndex))
			{
				MessageBox.Show(MessageText.GetNormalMessage(18));
				Target.Focus();
				return false;
			}
			memx = ofindx;
			memy = ofindy;
			if (Startpt == 0)
			{
				if (Dir == 0)
				{
					DoLadTypeCmdFind(cmdIndex, regmem, memx, memy, plcTask.LadderWnd.LadLineEnd);
				}
				else
				{
					DoLadTypeCmdFind(cmdIndex, regmem, memx, memy, plcTask.LadderWnd.LadLineEnd);
				}
			}
			else if (Dir == 0)
			{
				DoLadTypeCmdFind(cmdIndex, regmem, memx, memy, plcTask.LadderWnd.LadLineEnd);
			}
			else
			{
				DoLadTypeCmdFind(cmdIndex, regmem, memx, memy, plcTask.LadderWnd.LadLineEnd);
			}
			bool isNew = true;
			for (int i = 0; i < Target.Items.Count; i++)
			{
				if (Target.Items[i].ToString() == Target.Text)
				{
					isNew = false;
				}
			}
			if (isNew)
			{
				if (Target.Items.Count == 20)
				{
					Target.Items.RemoveAt(0);
				}
				Target.Items.Add(Target.Text);
			}
			return true;
		}

		/// <summary>
		/// Accepts indices 6, 7, 17 to 77 and 120 to 130. Index 6 is also what DoLadTypeCmdFind
		/// assigns to a row ending in a cell typed 48.
		/// </summary>
		private bool IsSearchIndexOfCommand(int nCmdIndex)
		{
			if ((nCmdIndex >= 17 && nCmdIndex <= 77) || nCmdIndex == 7 || nCmdIndex == 6 || (nCmdIndex >= 120 && nCmdIndex <= 130))
			{
				return true;
			}
			return false;
		}

		private bool IsSearchRelayStateOfCommand(byte[] puchRegMem, int nMemX, int nMemY)
		{
			if ((puchRegMem[nMemX * 105 + nMemY + 1] & 240) == 128 || (puchRegMem[nMemX * 105 + nMemY + 1] & 240) == 144 || (puchRegMem[nMemX * 105 + nMemY + 1] & 240) == 48)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Walks rows one at a time from nMemX and compares the command of each row's final element
		/// with nSearchIndex. It stops at the first hit, stores the next row as the resume point,
		/// and otherwise shows the summary and resets to the start.
		/// </summary>
		private void DoLadTypeCmdFind(int nSearchIndex, byte[] puchLadRegMem, int nMemX, int nMemY, int nEndLine)
		{
			int cmdIndex;
			Uunion2 cmdCode = default(Uunion2);
			cmdCode.chnum = new byte[4];
			while (nMemX >= 0 && nMemX <= nEndLine)
			{
				nMemY = 98;
				// Offset 98 is a row's last cell. Only rows whose last cell is typed 128, 144 or
				// 48 are examined, and rows whose first byte has type 16 are skipped.
				if ((puchLadRegMem[nMemX * 105] & 240) != 16 && IsSearchRelayStateOfCommand(puchLadRegMem, nMemX, nMemY))
				{
					// LadCmdFirstPost gives the offset whose bytes 3 and 4 are read as the command
					// code.
					nMemY = plcTask.LadderWnd.LadCmdFirstPost(puchLadRegMem, nMemX, nMemY);
					Array.Copy(puchLadRegMem, nMemX * 105 + nMemY + 3, cmdCode.chnum, 0, 2);
					cmdIndex = CodeTransfer.Dll_CmdIndexCatchFromCode(cmdCode.intnum[0]);
					// A cell typed 48 counts as index 6, whatever its bytes hold.
					if ((puchLadRegMem[nMemX * 105 + nMemY + 1] & 240) == 48)
					{
						cmdIndex = 6;
					}
					if (cmdIndex == nSearchIndex)
					{
						LadCurPosition(nMemX, nMemY);
						Search_Rep_Fg = true;
						// The resume point is the next row in the search direction, at its last
						// cell.
						if (Directradio1.Checked)
						{
							nMemX++;
						}
						else
						{
							nMemX--;
						}
						ofindx = nMemX;
						ofindy = 98;
						return;
					}
				}
				if (Directradio1.Checked)
				{
					nMemX++;
				}
				else
				{
					nMemX--;
				}
			}
			if (Search_Rep_Fg)
			{
				MessageBox.Show(MainData.MsgList[64].ToString());
				Search_Rep_Fg = false;
			}
			else
			{
				MessageBox.Show(MainData.MsgList[470].ToString());
			}
			ofindx = StartSchX;
			ofindy = StartSchY;
		}

		/// <summary>
		/// Stores a 16-bit number in bytes 3 and 4 of the cell at puchMempt. It goes through the
		/// signed union when byte 2 is exactly 4, the K code from LadRelayName, and through the
		/// unsigned one otherwise. The casts keep only the low 16 bits of larger values.
		/// </summary>
		private void ReplaceRegNumber(byte[] puchArgMem, int puchMempt, uint unArgNum)
		{
			union2 signedNum = default(union2);
			Uunion2 unsignedNum = default(Uunion2);
			signedNum.chnum = new byte[2];
			unsignedNum.chnum = new byte[2];
			signedNum.intnum[0] = 0;
			puchArgMem[puchMempt + 3] = 0;
			puchArgMem[puchMempt + 4] = 0;
			if (puchArgMem[puchMempt + 2] == 4)
			{
				signedNum.intnum[0] = (short)unArgNum;
				Array.Copy(signedNum.chnum, 0, puchArgMem, puchMempt + 3, 2);
				return;
			}
			unsignedNum.intnum[0] = (ushort)unArgNum;
			Array.Copy(unsignedNum.chnum, 0, puchArgMem, puchMempt + 3, 2);
		}

		/// <summary>
		/// Stores a 32-bit number across two cells: the first two chnum bytes go to bytes 3 and 4
		/// of this cell, and the last two to bytes 3 and 4 of the next cell, 7 bytes on.
		/// </summary>
		private void ReplaceReg32bsNumber(byte[] puchArgMem, int puchMempt, uint unArgNum)
		{
			union4 number = default(union4);
			number.chnum = new byte[4];
			if (puchArgMem[puchMempt + 2] == 4)
			{
				number.intnum[0] = (int)unArgNum;
			}
			else
			{
				number.uintnum[0] = unArgNum;
			}
			puchArgMem[puchMempt + 3] = 0;
			puchArgMem[puchMempt + 4] = 0;
			puchArgMem[puchMempt + 7 + 3] = 0;
			puchArgMem[puchMempt + 7 + 4] = 0;
			Array.Copy(number.chnum, 0, puchArgMem, puchMempt + 3, 2);
			Array.Copy(number.chnum, 2, puchArgMem, puchMempt + 7 + 3, 2);
		}

		/// <summary>
		/// Builds a name from the first letter and a number, so ("D100", 102) gives "D102".
		/// </summary>
		private string GetDeviceWholeName(string DevName, int RealNum)
		{
			return DevName[0] + RealNum.ToString();
		}

		/// <summary>
		/// The four codes that LadRelayTypeFromAnsiStrToUCh gives for LD, LDI, LDP and LDF.
		/// </summary>
		private bool IsRelay_LD_LDI_LDP_LDF(byte uchRelayType)
		{
			switch (uchRelayType)
			{
			case 16:
			case 32:
			case 176:
			case 192:
				return true;
			}
			return false;
		}

		private int TMR_DCNT_CNT_RST(byte[] puchMemPos, int puchMempt)
		{
			Uunion2 cmdCode = default(Uunion2);
			cmdCode.chnum = new byte[2];
			int offset = 0;
			byte[] cmdBytes = new byte[7];
			// Steps back a cell at a time until it finds the head of the box, typed 64 or (a
			// compare) 224, and assumes one exists at or before puchMempt.
			while ((puchMemPos[puchMempt - offset + 1] & 240) != 64 && (puchMemPos[puchMempt - offset + 1] & 240) != 224)
			{
				offset += 7;
			}
			Array.Copy(puchMemPos, puchMempt - offset, cmdBytes, 0, 7);
			Array.Copy(cmdBytes, 3, cmdCode.chnum, 0, 2);
			// The box's command index is returned only when it is 20, 21, 22 or 23.
			int cmdIndex = CodeTransfer.Dll_CmdIndexCatchFromCode(cmdCode.intnum[0]);
			if (cmdIndex == 22 || cmdIndex == 23 || cmdIndex == 21 || cmdIndex == 20)
			{
				return cmdIndex;
			}
			return NotTmrCntCode;
		}

		/// <summary>
		/// True when the number needs 32 bits: a K value above 32767 read as signed, any value that
		/// reads as below −32768, or a C number from 64 to 77. K40000 and C70 give true, and K-100
		/// and D5000 give false.
		/// </summary>
		private bool BeRepMust32bs(byte uchRepDevName, uint unRepDevNumber)
		{
			bool result = false;
			int signedNum = (int)unRepDevNumber;
			if ((uchRepDevName == 4 && signedNum > 32767) || signedNum < -32768)
			{
				result = true;
			}
			else if (uchRepDevName == 1 && unRepDevNumber >= 64u && unRepDevNumber <= 77u)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Maps a first letter to the device-name code stored in the low nibble of cell byte 2.
		/// Letters not listed, such as S, give 0.
		/// </summary>
		private byte LadRelayName(char ArgRelayName)
		{
			byte result;
			switch (ArgRelayName)
			{
			case 'C':
				result = 1;
				break;
			case 'D':
				result = 2;
				break;
			case 'M':
				result = 5;
				break;
			case 'T':
				result = 7;
				break;
			case 'X':
				result = 9;
				break;
			case 'Y':
				result = 10;
				break;
			case 'K':
				result = 4;
				break;
			case 'P':
				result = 12;
				break;
			case 'N':
				result = 13;
				break;
			case 'V':
				result = 8;
				break;
			case 'Z':
				result = 11;
				break;
			case 'I':
				result = 14;
				break;
			default:
				result = 0;
				break;
			}
			return result;
		}

		/// <summary>
		/// Returns the decimal number after the first letter of a plain device name, so "X10" gives
		/// 10. It returns -1 when no operand check accepts the text, when GetVZNum finds a suffix,
		/// or when parsing throws. Text over 20 characters is cut to 19.
		/// </summary>
		private int GetDeviceDecimalNum(string RegStr)
		{
			RegStr = RegStr.Trim();
			RegStr = RegStr.ToUpper();
			if (RegStr.Length > 20)
			{
				RegStr = RegStr.Substring(0, 19);
			}
			char[] chars = RegStr.ToCharArray();
			try
			{
				if (CodeTransfer.para1_K(chars) || CodeTransfer.para1_DK(chars) || CodeTransfer.para4_X(chars) || CodeTransfer.para4_Y(chars) || CodeTransfer.para4_M(chars) || CodeTransfer.para4_T(chars) || CodeTransfer.para4_C(chars) || CodeTransfer.para4_D(chars) || CodeTransfer.para4_Single_P(chars) || CodeTransfer.para1_F(chars) || CodeTransfer.Para5_VZ(chars))
				{
					string vzStr = "";
					if (AppCmdInputDlg.GetVZNum(RegStr, ref vzStr))
					{
						return -1;
					}
					return Convert.ToInt32(RegStr.Substring(1, RegStr.Length - 1));
				}
				else
				{
					return -1;
				}
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// Routes by editor: flag 2 searches the ladder, flag 1 the instruction list, and any other
		/// value does nothing.
		/// </summary>
		private void Find_Click(object sender, EventArgs e)
		{
			if (MainData.EdDlgFlag == 2)
			{
				DoLadSearchDev();
			}
			else if (MainData.EdDlgFlag == 1)
			{
				InstSearchDevice();
			}
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Validates the page's texts and builds the device lists, then saves an undo step in the
		/// active editor before the walk changes any cell or code.
		/// </summary>
		private void Rep_Click(object sender, EventArgs e)
		{
			if (SearchPage.SelectedIndex == Search_Replace)
			{
				if (!InputDeviceTest(SearchDev.Text, RepDev.Text, DevNumber.Text, CmtChg_Chk.Checked))
				{
					return;
				}
			}
			else if (SearchPage.SelectedIndex == Search_SetRep && !InputDeviceTest(SetSearchDev.Text, SetRepDev.Text, SetDevCount.Text, SetCmtChgChk.Checked))
			{
				return;
			}
			if (MainData.EdDlgFlag == 2)
			{
				plcTask.LadderWnd.UndoAdd();
				DoLadSearchDev();
			}
			else if (MainData.EdDlgFlag == 1)
			{
				plcTask.InstructWnd.UndoAdd();
				InstReplaceDevice();
			}
		}

		/// <summary>
		/// Checks the search text, the replacement text and the count. Each failure shows that
		/// field's label with message 18, separated by a space in English. It then fills the lists
		/// with count consecutive devices, so X0, Y10 and 3 give X0, X1, X2 and Y10, Y11, Y12, and
		/// saves the source comments when copying is on.
		/// </summary>
		private bool InputDeviceTest(string SearchDevStr, string RepDevStr, string DevNumStr, bool CmtCopyChk)
		{
			string devStr = SearchDevString(SearchDevStr);
			if (string.IsNullOrEmpty(devStr) && MainData.UserDevSetFg)
			{
				devStr = UserNametoDev(SearchDevStr, MainData.AliasDevList, MainData.UserDevList);
				if (devStr == SearchDevStr)
				{
					if (MainData.SysLang == "ENG")
					{
						MessageBox.Show(label3.Text + " " + MessageText.GetNormalMessage(18));
					}
					else
					{
						MessageBox.Show(label3.Text + MessageText.GetNormalMessage(18));
					}
					return false;
				}
			}
			SourceDevice = devStr;
			devStr = SearchDevString(RepDevStr);
			if (string.IsNullOrEmpty(devStr) && MainData.UserDevSetFg)
			{
				devStr = UserNametoDev(RepDev.Text, MainData.AliasDevList, MainData.UserDevList);
				if (devStr == RepDevStr)
				{
					if (MainData.SysLang == "ENG")
					{
						MessageBox.Show(label4.Text + " " + MessageText.GetNormalMessage(18));
					}
					else
					{
						MessageBox.Show(label4.Text + MessageText.GetNormalMessage(18));
					}
					return false;
				}
			}
			ReplaceDevice = devStr;
			int count = 1;
			// A count that DigTest.isdigit rejects is refused.
			if (DigTest.isdigit(DevNumStr))
			{
				count = Convert.ToInt32(DevNumStr);
			}
			else if (MainData.SysLang == "ENG")
			{
				MessageBox.Show(label5.Text + " " + MessageText.GetNormalMessage(18));
				return false;
			}
			else
			{
				MessageBox.Show(label5.Text + MessageText.GetNormalMessage(18));
				return false;
			}
			SourceDevList.Clear();
			RepDevList.Clear();
			int sourceNum;
			if ((sourceNum = GetDeviceDecimalNum(SourceDevice)) == -1)
			{
				if (MainData.SysLang == "ENG")
				{
					MessageBox.Show(label3.Text + " " + MessageText.GetNormalMessage(18));
				}
				else
				{
					MessageBox.Show(label3.Text + MessageText.GetNormalMessage(18));
				}
				return false;
			}
			int repNum;
			if ((repNum = GetDeviceDecimalNum(ReplaceDevice)) == -1)
			{
				if (MainData.SysLang == "ENG")
				{
					MessageBox.Show(label4.Text + " " + MessageText.GetNormalMessage(18));
				}
				else
				{
					MessageBox.Show(label4.Text + MessageText.GetNormalMessage(18));
				}
				return false;
			}
			for (int i = 0; i < count; i++)
			{
				devStr = GetDeviceWholeName(SourceDevice, sourceNum + i);
				SourceDevList.Add(devStr);
				devStr = GetDeviceWholeName(ReplaceDevice, repNum + i);
				RepDevList.Add(devStr);
			}
			if (CmtCopyChk)
			{
				CmtListBackup(SourceDevList[0].ToString(), count);
			}
			return true;
		}

		private void RCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The delete option is offered only while copying is on. Unchecking copy disables it and
		/// clears it.
		/// </summary>
		private void CmtChg_Chk_Click(object sender, EventArgs e)
		{
			if (CmtChg_Chk.Checked)
			{
				RepDelCmt_Chk.Enabled = true;
			}
			else
			{
				RepDelCmt_Chk.Enabled = false;
				RepDelCmt_Chk.Checked = false;
			}
		}

		/// <summary>
		/// Enter in the command box runs the same search as the Find button.
		/// </summary>
		private void Target_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Return)
			{
				FindCmdClick();
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			FindCmdClick();
		}

		/// <summary>
		/// Turns the radios into 0/1 flags (0 for from the cursor and for forward) and dispatches
		/// to the ladder or instruction command search.
		/// </summary>
		private void FindCmdClick()
		{
			int startPt;
			if (Startptradio1.Checked)
			{
				startPt = 0;
			}
			else
			{
				startPt = 1;
			}
			int dir;
			if (Directradio1.Checked)
			{
				dir = 0;
			}
			else
			{
				dir = 1;
			}
			if (MainData.EdDlgFlag == 2)
			{
				LadTypeCmdFind(plcTask.LadderWnd.LdbMem, plcTask.LadderWnd.mem_x, plcTask.LadderWnd.mem_y, plcTask.LadderWnd.LadLineEnd, startPt, dir, Target.Text);
			}
			else if (MainData.EdDlgFlag == 1)
			{
				InstTypeCmdFind(startPt, dir, Target.Text);
			}
		}

		/// <summary>
		/// Clears the stored texts, moves the resume point to the top and closes the dialog.
		/// </summary>
		private void button2_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < pSearch; i++)
			{
				SearchData[i] = "";
			}
			pSearch = 0;
			ofindx = 0;
			ofindy = 0;
			Close();
		}

		/// <summary>
		/// Same rule as CmtChg_Chk_Click, for the set-replace page's boxes.
		/// </summary>
		private void SetCmtChgChk_CheckedChanged(object sender, EventArgs e)
		{
			if (SetCmtChgChk.Checked)
			{
				DelCmtChk.Enabled = true;
			}
			else
			{
				DelCmtChk.Enabled = false;
				DelCmtChk.Checked = false;
			}
		}

		private void SetCalBtn_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Same steps as Rep_Click, for the set-replace page's button.
		/// </summary>
		private void SetRepBtn_Click(object sender, EventArgs e)
		{
			if (SearchPage.SelectedIndex == Search_Replace)
			{
				if (!InputDeviceTest(SearchDev.Text, RepDev.Text, DevNumber.Text, CmtChg_Chk.Checked))
				{
					return;
				}
			}
			else if (SearchPage.SelectedIndex == Search_SetRep && !InputDeviceTest(SetSearchDev.Text, SetRepDev.Text, SetDevCount.Text, SetCmtChgChk.Checked))
			{
				return;
			}
			if (MainData.EdDlgFlag == 2)
			{
				plcTask.LadderWnd.UndoAdd();
				DoLadSearchDev();
			}
			else if (MainData.EdDlgFlag == 1)
			{
				plcTask.InstructWnd.UndoAdd();
				InstReplaceDevice();
			}
		}

		/// <summary>
		/// Replaces devices in the instruction list. It chooses start, end and direction from the
		/// page's radios, then for every instruction tries each device of SourceDevList through
		/// InstCmdRepMatch. Cancel from the prompt returns at once, which skips the comment move,
		/// the repaints and the summary.
		/// </summary>
		private void InstReplaceDevice()
		{
			uint curPt = 0u;
			uint endPt = 0u;
			bool forward = false;
			string setCmd = "";
			Search_Rep_Fg = false;
			RepBox.RetFlag = mrNone;
			if (SearchPage.SelectedTab == ReplaceSheet)
			{
				setCmd = "";
				if (SearchStartradio1.Checked)
				{
					if (SearchDirectradio1.Checked)
					{
						forward = true;
						curPt = plcTask.InstructWnd.CurPt;
						endPt = plcTask.EncodeData.TailCmd;
					}
					else
					{
						forward = false;
						curPt = plcTask.InstructWnd.CurPt;
						endPt = 0u;
					}
				}
				else if (SearchDirectradio1.Checked)
				{
					forward = true;
					// Forward from the top resets the editor's current line, and the walk advances
					// it one line per instruction so the prompt can scroll to it.
					plcTask.InstructWnd.CurLine = 0u;
					curPt = 0u;
					endPt = plcTask.EncodeData.TailCmd;
				}
				else
				{
					forward = false;
					curPt = plcTask.EncodeData.TailCmd;
					endPt = 0u;
					// Backward from the end sets CurLine to the line of the last instruction, so
					// the walk can count down from there.
					plcTask.InstructWnd.CurLine = Memoper.MemoryLineFind(curPt, plcTask.EncodeData.PLCCode, plcTask.EncodeData.PLCSize, plcTask.InstructWnd.CurLine, plcTask.InstructWnd.CurPt);
				}
			}
			else if (SearchPage.SelectedTab == SetSheet)
			{
				setCmd = SetBox.Items[SetBox.SelectedIndex].ToString();
				if (SetStartPtradio1.Checked)
				{
					if (SetDirectradio1.Checked)
					{
						forward = true;
						curPt = plcTask.InstructWnd.CurPt;
						endPt = plcTask.EncodeData.TailCmd;
					}
					else
					{
						forward = false;
						curPt = plcTask.InstructWnd.CurPt;
						endPt = 0u;
					}
				}
				else if (SetDirectradio1.Checked)
				{
					forward = true;
					plcTask.InstructWnd.CurLine = 0u;
					curPt = 0u;
					endPt = plcTask.EncodeData.TailCmd;
				}
				else
				{
					forward = false;
					curPt = plcTask.EncodeData.TailCmd;
					endPt = 0u;
					plcTask.InstructWnd.CurLine = Memoper.MemoryLineFind(curPt, plcTask.EncodeData.PLCCode, plcTask.EncodeData.PLCSize, plcTask.InstructWnd.CurLine, plcTask.InstructWnd.CurPt);
				}
			}
			if (forward)
			{
				while (curPt <= endPt)
				{
					uint cmdLen = 0u;
					for (int i = 0; i < SourceDevList.Count; i++)
					{
						// Each source device decodes the instruction again, because an earlier
						// device may have just rewritten its code. cmdLen comes from the last
						// decode.
						cmdLen = plcTask.InstructWnd.OPCodeDecode(plcTask.EncodeData.PLCCode, curPt);
						string instCmdStr = MainData.prncode;
						// 指令替换 : 装置替换
						InstCmdRepMatch(curPt, instCmdStr, SourceDevList[i].ToString(), i, setCmd);
						if (RepBox.RetFlag == mrCancel)
						{
							return;
						}
					}
					curPt += cmdLen;
					plcTask.InstructWnd.CurLine += 1u;
				}
			}
			else
			{
				while (curPt >= endPt)
				{
					for (int i = 0; i < SourceDevList.Count; i++)
					{
						plcTask.InstructWnd.OPCodeDecode(plcTask.EncodeData.PLCCode, curPt);
						string instCmdStr = MainData.prncode;
						// 指令替换 : 装置替换
						InstCmdRepMatch(curPt, instCmdStr, SourceDevList[i].ToString(), i, setCmd);
						if (RepBox.RetFlag == mrCancel)
						{
							return;
						}
					}
					// PreCmdPostFind stays at 0, so the first instruction ends the walk.
					if (curPt == 0u)
					{
						break;
					}
					curPt = Memoper.PreCmdPostFind(curPt, plcTask.EncodeData.PLCCode);
					plcTask.InstructWnd.CurLine -= 1u;
				}
			}
			if (SearchPage.SelectedIndex == Search_Replace)
			{
				ReplaceDeviceComment();
			}
			else if (SearchPage.SelectedIndex == Search_SetRep)
			{
				SpReplaceDeviceComment();
			}
			if (plcTask.LadderWnd != null && !plcTask.LadderWnd.IsDisposed)
			{
				// 指令替换 : 显示效果
				plcTask.LadderWnd.Invalidate();
			}
			if (MainF.DevCom != null && !MainF.DevCom.IsDisposed)
			{
				// 指令替换 : 显示效果
				MainF.DevCom.DevComShow();
			}
			if (MainF.SymTab != null && !MainF.SymTab.IsDisposed)
			{
				// 指令替换 : 显示效果
				MainF.SymTab.Invalidate();
			}
			if (Search_Rep_Fg)
			{
				MessageBox.Show(MainData.MsgList[65].ToString());
			}
			else
			{
				MessageBox.Show(MainData.MsgList[470].ToString());
			}
		}

		/// <summary>
		/// Finds each standalone CompareEle in one instruction's text and asks through RepBox. On
		/// Yes or All it puts RepDevList[DevSeq] in its place, re-encodes the line through
		/// MainData.inputline and InputCodeTest, and copies MainData.CodeData over the instruction
		/// at StartPt.
		/// </summary>
		private void InstCmdRepMatch(uint StartPt, string InstCmdStr, string CompareEle, int DevSeq, string SetString)
		{
			CPlcTask activeTask = MainF.GetActiveTask();
			int pos = 0;
			string cmdText = InstCmdStr;
			int found;
			// StringCompare returns the match index, so only a match above index 0 keeps the loop
			// going. Both -1 and 0 end it. Each match is answered once: the next search starts
			// after it, in the text as edited so far.
			while ((found = StringCompare(pos, CompareEle, cmdText, SetString)) > 0)
			{
				Search_Rep_Fg = true;
				pos = found + 1;
				if (found != 0)
				{
					// The prompt is shown again only after Ignore, Yes or no answer yet. After All
					// it is skipped, so every later match is replaced.
					if (RepBox.RetFlag == mrIgnore || RepBox.RetFlag == mrYes || RepBox.RetFlag == mrNone)
					{
						plcTask.InstructWnd.VerticalScrollBar.Value = (int)plcTask.InstructWnd.CurLine * plcTask.InstructWnd.VInterval;
						plcTask.InstructWnd.Invalidate();
						RepBox.RetFlag = RepBox.RepDlg(Rep.Text);
					}
					if (RepBox.RetFlag == mrCancel)
					{
						return;
					}
					if (RepBox.RetFlag != mrIgnore)
					{
						if (RepBox.RetFlag == mrYes || RepBox.RetFlag == mrAll)
						{
							cmdText = ReplacePara(cmdText, found, CompareEle.Length, RepDevList, DevSeq);
							MainData.inputline = cmdText;
							// A line that fails InputCodeTest is not written back, but cmdText
							// keeps the edit for the next match in this line.
							if (CodeTransfer.InputCodeTest(activeTask))
							{
								Array.Copy(MainData.CodeData, 0L, plcTask.EncodeData.PLCCode, StartPt, MainData.CodeLen);
								plcTask.InstructWnd.Invalidate();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Splices RepStr[DevSeq] over SourLen characters at SourPt, so ("LD X10", 3, 3) with "Y20"
		/// at DevSeq gives "LD Y20".
		/// </summary>
		private string ReplacePara(string SourceCmd, int SourPt, int SourLen, ArrayList RepStr, int DevSeq)
		{
			SourceCmd = SourceCmd.Remove(SourPt, SourLen);
			SourceCmd = SourceCmd.Insert(SourPt, RepStr[DevSeq].ToString());
			return SourceCmd;
		}

		/// <summary>
		/// Applies the page layout and CancelButton whenever the tab changes.
		/// </summary>
		private void SearchPage_SelectedIndexChanged(object sender, EventArgs e)
		{
			SearchPageChange();
		}

		/// <summary>
		/// Recomputes the Find page's start when its scope radio changes. From the cursor takes the
		/// ladder cursor or InstructWnd.CurPt. Otherwise forward means the top (0, 0) and backward
		/// the end (LadLineEnd with 98, or TailCmd). CheckedChanged also fires when radio1 is
		/// cleared, so this handler covers both choices.
		/// </summary>
		private void SearchStpradio1_CheckedChanged(object sender, EventArgs e)
		{
			if (SearchStpradio1.Checked)
			{
				if (MainData.EdDlgFlag == 2)
				{
					StartSchX = plcTask.LadderWnd.mem_x;
					StartSchY = plcTask.LadderWnd.mem_y;
				}
				else if (MainData.EdDlgFlag == 1)
				{
					StartSchX = (int)plcTask.InstructWnd.CurPt;
				}
			}
			else if (SearchUDradio1.Checked)
			{
				StartSchX = 0;
				StartSchY = 0;
			}
			else if (MainData.EdDlgFlag == 2)
			{
				StartSchX = plcTask.LadderWnd.LadLineEnd;
				StartSchY = 98;
			}
			else if (MainData.EdDlgFlag == 1)
			{
				StartSchX = (int)plcTask.EncodeData.TailCmd;
			}
			ofindx = StartSchX;
			ofindy = StartSchY;
		}

		/// <summary>
		/// Same computation for the Find page's direction radio, so changing either group keeps the
		/// start in step with both.
		/// </summary>
		private void SearchUDradio1_CheckedChanged(object sender, EventArgs e)
		{
			if (SearchStpradio1.Checked)
			{
				if (MainData.EdDlgFlag == 2)
				{
					StartSchX = plcTask.LadderWnd.mem_x;
					StartSchY = plcTask.LadderWnd.mem_y;
				}
				else if (MainData.EdDlgFlag == 1)
				{
					StartSchX = (int)plcTask.InstructWnd.CurPt;
				}
			}
			else if (SearchUDradio1.Checked)
			{
				StartSchX = 0;
				StartSchY = 0;
			}
			else if (MainData.EdDlgFlag == 2)
			{
				StartSchX = plcTask.LadderWnd.LadLineEnd;
				StartSchY = 98;
			}
			else if (MainData.EdDlgFlag == 1)
			{
				StartSchX = (int)plcTask.EncodeData.TailCmd;
			}
			ofindx = StartSchX;
			ofindy = StartSchY;
		}

		/// <summary>
		/// The Replace page's version, reading SearchStartradio1 and SearchDirectradio1.
		/// </summary>
		private void SearchStartradio1_CheckedChanged(object sender, EventArgs e)
		{
			if (SearchStartradio1.Checked)
			{
				if (MainData.EdDlgFlag == 2)
				{
					StartSchX = plcTask.LadderWnd.mem_x;
					StartSchY = plcTask.LadderWnd.mem_y;
				}
				else if (MainData.EdDlgFlag == 1)
				{
					StartSchX = (int)plcTask.InstructWnd.CurPt;
				}
			}
			else if (SearchDirectradio1.Checked)
			{
				StartSchX = 0;
				StartSchY = 0;
			}
			else if (MainData.EdDlgFlag == 2)
			{
				StartSchX = plcTask.LadderWnd.LadLineEnd;
				StartSchY = 98;
			}
			else if (MainData.EdDlgFlag == 1)
			{
				StartSchX = (int)plcTask.EncodeData.TailCmd;
			}
			ofindx = StartSchX;
			ofindy = StartSchY;
		}

		/// <summary>
		/// Direction counterpart on the Replace page, with the same rules.
		/// </summary>
		private void SearchDirectradio1_CheckedChanged(object sender, EventArgs e)
		{
			if (SearchStartradio1.Checked)
			{
				if (MainData.EdDlgFlag == 2)
				{
					StartSchX = plcTask.LadderWnd.mem_x;
					StartSchY = plcTask.LadderWnd.mem_y;
				}
				else if (MainData.EdDlgFlag == 1)
				{
					StartSchX = (int)plcTask.InstructWnd.CurPt;
				}
			}
			else if (SearchDirectradio1.Checked)
			{
				StartSchX = 0;
				StartSchY = 0;
			}
			else if (MainData.EdDlgFlag == 2)
			{
				StartSchX = plcTask.LadderWnd.LadLineEnd;
				StartSchY = 98;
			}
			else if (MainData.EdDlgFlag == 1)
			{
				StartSchX = (int)plcTask.EncodeData.TailCmd;
			}
			ofindx = StartSchX;
			ofindy = StartSchY;
		}

		/// <summary>
		/// The command-search page's version, reading Startptradio1 and Directradio1.
		/// </summary>
		private void Startptradio1_CheckedChanged(object sender, EventArgs e)
		{
			if (Startptradio1.Checked)
			{
				if (MainData.EdDlgFlag == 2)
				{
					StartSchX = plcTask.LadderWnd.mem_x;
					StartSchY = plcTask.LadderWnd.mem_y;
				}
				else if (MainData.EdDlgFlag == 1)
				{
					StartSchX = (int)plcTask.InstructWnd.CurPt;
				}
			}
			else if (Directradio1.Checked)
			{
				StartSchX = 0;
				StartSchY = 0;
			}
			else if (MainData.EdDlgFlag == 2)
			{
				StartSchX = plcTask.LadderWnd.LadLineEnd;
				StartSchY = 98;
			}
			else if (MainData.EdDlgFlag == 1)
			{
				StartSchX = (int)plcTask.EncodeData.TailCmd;
			}
			ofindx = StartSchX;
			ofindy = StartSchY;
		}

		/// <summary>
		/// Direction counterpart on the command-search page.
		/// </summary>
		private void Directradio1_CheckedChanged(object sender, EventArgs e)
		{
			if (Startptradio1.Checked)
			{
				if (MainData.EdDlgFlag == 2)
				{
					StartSchX = plcTask.LadderWnd.mem_x;
					StartSchY = plcTask.LadderWnd.mem_y;
				}
				else if (MainData.EdDlgFlag == 1)
				{
					StartSchX = (int)plcTask.InstructWnd.CurPt;
				}
			}
			else if (Directradio1.Checked)
			{
				StartSchX = 0;
				StartSchY = 0;
			}
			else if (MainData.EdDlgFlag == 2)
			{
				StartSchX = plcTask.LadderWnd.LadLineEnd;
				StartSchY = 98;
			}
			else if (MainData.EdDlgFlag == 1)
			{
				StartSchX = (int)plcTask.EncodeData.TailCmd;
			}
			ofindx = StartSchX;
			ofindy = StartSchY;
		}

		/// <summary>
		/// The set-replace page's version, reading SetStartPtradio1 and SetDirectradio1.
		/// </summary>
		private void SetStartPtradio1_CheckedChanged(object sender, EventArgs e)
		{
			if (SetStartPtradio1.Checked)
			{
				if (MainData.EdDlgFlag == 2)
				{
					StartSchX = plcTask.LadderWnd.mem_x;
					StartSchY = plcTask.LadderWnd.mem_y;
				}
				else if (MainData.EdDlgFlag == 1)
				{
					StartSchX = (int)plcTask.InstructWnd.CurPt;
				}
			}
			else if (SetDirectradio1.Checked)
			{
				StartSchX = 0;
				StartSchY = 0;
			}
			else if (MainData.EdDlgFlag == 2)
			{
				StartSchX = plcTask.LadderWnd.LadLineEnd;
				StartSchY = 98;
			}
			else if (MainData.EdDlgFlag == 1)
			{
				StartSchX = (int)plcTask.EncodeData.TailCmd;
			}
			ofindx = StartSchX;
			ofindy = StartSchY;
		}

		/// <summary>
		/// Direction counterpart on the set-replace page.
		/// </summary>
		private void SetDirectradio1_CheckedChanged(object sender, EventArgs e)
		{
			if (SetStartPtradio1.Checked)
			{
				if (MainData.EdDlgFlag == 2)
				{
					StartSchX = plcTask.LadderWnd.mem_x;
					StartSchY = plcTask.LadderWnd.mem_y;
				}
				else if (MainData.EdDlgFlag == 1)
				{
					StartSchX = (int)plcTask.InstructWnd.CurPt;
				}
			}
			else if (SetDirectradio1.Checked)
			{
				StartSchX = 0;
				StartSchY = 0;
			}
			else if (MainData.EdDlgFlag == 2)
			{
				StartSchX = plcTask.LadderWnd.LadLineEnd;
				StartSchY = 98;
			}
			else if (MainData.EdDlgFlag == 1)
			{
				StartSchX = (int)plcTask.EncodeData.TailCmd;
			}
			ofindx = StartSchX;
			ofindy = StartSchY;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// RepBox is not in components, so it is released here with the dialog.
			if (disposing && RepBox != null && !RepBox.IsDisposed)
			{
				RepBox.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. It builds the four tab pages and wires the button, radio, combo-key and
		/// tab handlers. Its defaults are Current or Entire Scope everywhere, Forward on the Find
		/// and command pages, Backward on the Replace and set pages (Load later sets Replace to
		/// Forward), and a hidden DevNumber of "1".
		/// </summary>
		private void InitializeComponent()
		{
			SearchPage = new TabControl();
			FindSheet = new TabPage();
			Cancel = new Button();
			Find = new Button();
			SearchUD = new GroupBox();
			SearchUDradio2 = new RadioButton();
			SearchUDradio1 = new RadioButton();
			SearchStp = new GroupBox();
			SearchStpradio2 = new RadioButton();
			SearchStpradio1 = new RadioButton();
			FindType = new ComboBox();
			SearchDevName = new TextBox();
			label2 = new Label();
			label1 = new Label();
			ReplaceSheet = new TabPage();
			RCancel = new Button();
			Rep = new Button();
			RepDelCmt_Chk = new CheckBox();
			CmtChg_Chk = new CheckBox();
			SearchDirect = new GroupBox();
			SearchDirectradio2 = new RadioButton();
			SearchDirectradio1 = new RadioButton();
			SearchStart = new GroupBox();
			SearchStartradio2 = new RadioButton();
			SearchStartradio1 = new RadioButton();
			RepType = new ComboBox();
			SearchType = new ComboBox();
			DevNumber = new TextBox();
			RepDev = new TextBox();
			SearchDev = new TextBox();
			label7 = new Label();
			label6 = new Label();
			label5 = new Label();
			label4 = new Label();
			label3 = new Label();
			FindCmdSheet = new TabPage();
			button2 = new Button();
			button1 = new Button();
			Direct = new GroupBox();
			Directradio2 = new RadioButton();
			Directradio1 = new RadioButton();
			Startpt = new GroupBox();
			Startptradio2 = new RadioButton();
			Startptradio1 = new RadioButton();
			Target = new ComboBox();
			label8 = new Label();
			SetSheet = new TabPage();
			SetCalBtn = new Button();
			SetRepBtn = new Button();
			DelCmtChk = new CheckBox();
			SetCmtChgChk = new CheckBox();
			SetDirect = new GroupBox();
			SetDirectradio2 = new RadioButton();
			SetDirectradio1 = new RadioButton();
			SetStartPt = new GroupBox();
			SetStartPtradio2 = new RadioButton();
			SetStartPtradio1 = new RadioButton();
			SetDevCount = new TextBox();
			SetRepDev = new TextBox();
			SetSearchDev = new TextBox();
			label11 = new Label();
			label10 = new Label();
			label9 = new Label();
			SetBox = new ComboBox();
			Cmd_Lab = new Label();
			radioButton15 = new RadioButton();
			radioButton16 = new RadioButton();
			SearchPage.SuspendLayout();
			FindSheet.SuspendLayout();
			SearchUD.SuspendLayout();
			SearchStp.SuspendLayout();
			ReplaceSheet.SuspendLayout();
			SearchDirect.SuspendLayout();
			SearchStart.SuspendLayout();
			FindCmdSheet.SuspendLayout();
			Direct.SuspendLayout();
			Startpt.SuspendLayout();
			SetSheet.SuspendLayout();
			SetDirect.SuspendLayout();
			SetStartPt.SuspendLayout();
			SuspendLayout();
			SearchPage.Controls.Add(FindSheet);
			SearchPage.Controls.Add(ReplaceSheet);
			SearchPage.Controls.Add(FindCmdSheet);
			SearchPage.Controls.Add(SetSheet);
			SearchPage.Font = new System.Drawing.Font("PMingLiU", 9f, FontStyle.Regular, GraphicsUnit.Point, 136);
			SearchPage.Location = new System.Drawing.Point(1, 0);
			SearchPage.Name = "SearchPage";
			SearchPage.SelectedIndex = 0;
			SearchPage.Size = new System.Drawing.Size(380, 211);
			SearchPage.TabIndex = 0;
			SearchPage.SelectedIndexChanged += SearchPage_SelectedIndexChanged;
			FindSheet.Controls.Add(Cancel);
			FindSheet.Controls.Add(Find);
			FindSheet.Controls.Add(SearchUD);
			FindSheet.Controls.Add(SearchStp);
			FindSheet.Controls.Add(FindType);
			FindSheet.Controls.Add(SearchDevName);
			FindSheet.Controls.Add(label2);
			FindSheet.Controls.Add(label1);
			FindSheet.Location = new System.Drawing.Point(4, 21);
			FindSheet.Name = "FindSheet";
			FindSheet.Padding = new Padding(3);
			FindSheet.Size = new System.Drawing.Size(372, 186);
			FindSheet.TabIndex = 2;
			FindSheet.Text = "Search Device";
			FindSheet.UseVisualStyleBackColor = true;
			Cancel.Location = new System.Drawing.Point(267, 53);
			Cancel.Name = "Cancel";
			Cancel.Size = new System.Drawing.Size(85, 25);
			Cancel.TabIndex = 7;
			Cancel.Text = "Cancel";
			Cancel.UseVisualStyleBackColor = true;
			Cancel.Click += Cancel_Click;
			Find.Location = new System.Drawing.Point(267, 15);
			Find.Name = "Find";
			Find.Size = new System.Drawing.Size(85, 26);
			Find.TabIndex = 6;
			Find.Text = "Find";
			Find.UseVisualStyleBackColor = true;
			Find.Click += Find_Click;
			SearchUD.Controls.Add(SearchUDradio2);
			SearchUD.Controls.Add(SearchUDradio1);
			SearchUD.Location = new System.Drawing.Point(149, 91);
			SearchUD.Name = "SearchUD";
			SearchUD.Size = new System.Drawing.Size(104, 84);
			SearchUD.TabIndex = 5;
			SearchUD.TabStop = false;
			SearchUD.Text = "Direction";
			SearchUDradio2.AutoSize = true;
			SearchUDradio2.Location = new System.Drawing.Point(6, 48);
			SearchUDradio2.Name = "SearchUDradio2";
			SearchUDradio2.Size = new System.Drawing.Size(70, 16);
			SearchUDradio2.TabIndex = 1;
			SearchUDradio2.Text = "Backward";
			SearchUDradio2.UseVisualStyleBackColor = true;
			SearchUDradio1.AutoSize = true;
			SearchUDradio1.Checked = true;
			SearchUDradio1.Location = new System.Drawing.Point(6, 26);
			SearchUDradio1.Name = "SearchUDradio1";
			SearchUDradio1.Size = new System.Drawing.Size(62, 16);
			SearchUDradio1.TabIndex = 0;
			SearchUDradio1.TabStop = true;
			SearchUDradio1.Text = "Forward";
			SearchUDradio1.UseVisualStyleBackColor = true;
			SearchUDradio1.CheckedChanged += SearchUDradio1_CheckedChanged;
			SearchStp.Controls.Add(SearchStpradio2);
			SearchStp.Controls.Add(SearchStpradio1);
			SearchStp.Location = new System.Drawing.Point(12, 91);
			SearchStp.Name = "SearchStp";
			SearchStp.Size = new System.Drawing.Size(116, 84);
			SearchStp.TabIndex = 4;
			SearchStp.TabStop = false;
			SearchStp.Text = "Scope";
			SearchStpradio2.AutoSize = true;
			SearchStpradio2.Checked = true;
			SearchStpradio2.Location = new System.Drawing.Point(7, 48);
			SearchStpradio2.Name = "SearchStpradio2";
			SearchStpradio2.Size = new System.Drawing.Size(90, 16);
			SearchStpradio2.TabIndex = 1;
			SearchStpradio2.TabStop = true;
			SearchStpradio2.Text = "Current Scope";
			SearchStpradio2.UseVisualStyleBackColor = true;
			SearchStpradio1.AutoSize = true;
			SearchStpradio1.Location = new System.Drawing.Point(6, 26);
			SearchStpradio1.Name = "SearchStpradio1";
			SearchStpradio1.Size = new System.Drawing.Size(83, 16);
			SearchStpradio1.TabIndex = 0;
			SearchStpradio1.Text = "From Cursor";
			SearchStpradio1.UseVisualStyleBackColor = true;
			SearchStpradio1.CheckedChanged += SearchStpradio1_CheckedChanged;
			FindType.DropDownStyle = ComboBoxStyle.DropDownList;
			FindType.Items.AddRange(new object[]{
				"None",
				"LD",
				"LDI",
				"LDP",
				"LDF",
				"Out",
				"Fun."
			});
			FindType.Location = new System.Drawing.Point(100, 53);
			FindType.Name = "FindType";
			FindType.Size = new System.Drawing.Size(95, 20);
			FindType.TabIndex = 3;
			SearchDevName.CharacterCasing = CharacterCasing.Upper;
			SearchDevName.Location = new System.Drawing.Point(100, 19);
			SearchDevName.MaxLength = 20;
			SearchDevName.Name = "SearchDevName";
			SearchDevName.Size = new System.Drawing.Size(95, 22);
			SearchDevName.TabIndex = 2;
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(10, 56);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(29, 12);
			label2.TabIndex = 1;
			label2.Text = "Type";
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(10, 22);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(71, 12);
			label1.TabIndex = 0;
			label1.Text = "Search Device";
			ReplaceSheet.Controls.Add(RCancel);
			ReplaceSheet.Controls.Add(Rep);
			ReplaceSheet.Controls.Add(RepDelCmt_Chk);
			ReplaceSheet.Controls.Add(CmtChg_Chk);
			ReplaceSheet.Controls.Add(SearchDirect);
			ReplaceSheet.Controls.Add(SearchStart);
			ReplaceSheet.Controls.Add(RepType);
			ReplaceSheet.Controls.Add(SearchType);
			ReplaceSheet.Controls.Add(DevNumber);
			ReplaceSheet.Controls.Add(RepDev);
			ReplaceSheet.Controls.Add(SearchDev);
			ReplaceSheet.Controls.Add(label7);
			ReplaceSheet.Controls.Add(label6);
			ReplaceSheet.Controls.Add(label5);
			ReplaceSheet.Controls.Add(label4);
			ReplaceSheet.Controls.Add(label3);
			ReplaceSheet.Location = new System.Drawing.Point(4, 21);
			ReplaceSheet.Name = "ReplaceSheet";
			ReplaceSheet.Padding = new Padding(3);
			ReplaceSheet.Size = new System.Drawing.Size(372, 186);
			ReplaceSheet.TabIndex = 0;
			ReplaceSheet.Text = "Replace Device";
			ReplaceSheet.UseVisualStyleBackColor = true;
			RCancel.Location = new System.Drawing.Point(290, 50);
			RCancel.Name = "RCancel";
			RCancel.Size = new System.Drawing.Size(72, 27);
			RCancel.TabIndex = 15;
			RCancel.Text = "Cancel";
			RCancel.UseVisualStyleBackColor = true;
			RCancel.Click += RCancel_Click;
			Rep.Location = new System.Drawing.Point(290, 6);
			Rep.Name = "Rep";
			Rep.Size = new System.Drawing.Size(72, 27);
			Rep.TabIndex = 14;
			Rep.Text = "Replace";
			Rep.UseVisualStyleBackColor = true;
			Rep.Click += Rep_Click;
			RepDelCmt_Chk.AutoSize = true;
			RepDelCmt_Chk.Enabled = false;
			RepDelCmt_Chk.Location = new System.Drawing.Point(14, 164);
			RepDelCmt_Chk.Name = "RepDelCmt_Chk";
			RepDelCmt_Chk.Size = new System.Drawing.Size(187, 16);
			RepDelCmt_Chk.TabIndex = 13;
			RepDelCmt_Chk.Text = "Delete Replaced Device Comments";
			RepDelCmt_Chk.UseVisualStyleBackColor = true;
			CmtChg_Chk.AutoSize = true;
			CmtChg_Chk.Location = new System.Drawing.Point(14, 142);
			CmtChg_Chk.Name = "CmtChg_Chk";
			CmtChg_Chk.Size = new System.Drawing.Size(194, 16);
			CmtChg_Chk.TabIndex = 12;
			CmtChg_Chk.Text = "Copy Comments to Replace Devices";
			CmtChg_Chk.UseVisualStyleBackColor = true;
			CmtChg_Chk.Click += CmtChg_Chk_Click;
			SearchDirect.Controls.Add(SearchDirectradio2);
			SearchDirect.Controls.Add(SearchDirectradio1);
			SearchDirect.Location = new System.Drawing.Point(211, 92);
			SearchDirect.Name = "SearchDirect";
			SearchDirect.Size = new System.Drawing.Size(165, 42);
			SearchDirect.TabIndex = 11;
			SearchDirect.TabStop = false;
			SearchDirect.Text = "Direction";
			SearchDirectradio2.AutoSize = true;
			SearchDirectradio2.Checked = true;
			SearchDirectradio2.Location = new System.Drawing.Point(81, 20);
			SearchDirectradio2.Name = "SearchDirectradio2";
			SearchDirectradio2.Size = new System.Drawing.Size(70, 16);
			SearchDirectradio2.TabIndex = 2;
			SearchDirectradio2.TabStop = true;
			SearchDirectradio2.Text = "Backward";
			SearchDirectradio2.UseVisualStyleBackColor = true;
			SearchDirectradio1.AutoSize = true;
			SearchDirectradio1.Location = new System.Drawing.Point(6, 20);
			SearchDirectradio1.Name = "SearchDirectradio1";
			SearchDirectradio1.Size = new System.Drawing.Size(62, 16);
			SearchDirectradio1.TabIndex = 1;
			SearchDirectradio1.Text = "Forward";
			SearchDirectradio1.UseVisualStyleBackColor = true;
			SearchDirectradio1.CheckedChanged += SearchDirectradio1_CheckedChanged;
			SearchStart.Controls.Add(SearchStartradio2);
			SearchStart.Controls.Add(SearchStartradio1);
			SearchStart.Location = new System.Drawing.Point(8, 92);
			SearchStart.Name = "SearchStart";
			SearchStart.Size = new System.Drawing.Size(186, 42);
			SearchStart.TabIndex = 10;
			SearchStart.TabStop = false;
			SearchStart.Text = "Scope";
			SearchStartradio2.AutoSize = true;
			SearchStartradio2.Checked = true;
			SearchStartradio2.Location = new System.Drawing.Point(95, 21);
			SearchStartradio2.Name = "SearchStartradio2";
			SearchStartradio2.Size = new System.Drawing.Size(90, 16);
			SearchStartradio2.TabIndex = 1;
			SearchStartradio2.TabStop = true;
			SearchStartradio2.Text = "Current Scope";
			SearchStartradio2.UseVisualStyleBackColor = true;
			SearchStartradio1.AutoSize = true;
			SearchStartradio1.Location = new System.Drawing.Point(6, 20);
			SearchStartradio1.Name = "SearchStartradio1";
			SearchStartradio1.Size = new System.Drawing.Size(83, 16);
			SearchStartradio1.TabIndex = 0;
			SearchStartradio1.Text = "From Cursor";
			SearchStartradio1.UseVisualStyleBackColor = true;
			SearchStartradio1.CheckedChanged += SearchStartradio1_CheckedChanged;
			RepType.DropDownStyle = ComboBoxStyle.DropDownList;
			RepType.FormattingEnabled = true;
			RepType.Items.AddRange(new object[]{
				"None",
				"LD",
				"LDI",
				"LDP",
				"LDF",
				"Out",
				"Fun."
			});
			RepType.Location = new System.Drawing.Point(202, 41);
			RepType.Name = "RepType";
			RepType.Size = new System.Drawing.Size(76, 20);
			RepType.TabIndex = 9;
			SearchType.DisplayMember = "1";
			SearchType.DropDownStyle = ComboBoxStyle.DropDownList;
			SearchType.FormattingEnabled = true;
			SearchType.Items.AddRange(new object[]{
				"None",
				"LD",
				"LDI",
				"LDP",
				"LDF",
				"Out",
				"Fun."
			});
			SearchType.Location = new System.Drawing.Point(202, 11);
			SearchType.Name = "SearchType";
			SearchType.Size = new System.Drawing.Size(76, 20);
			SearchType.TabIndex = 8;
			SearchType.ValueMember = "0";
			DevNumber.Location = new System.Drawing.Point(85, 67);
			DevNumber.Name = "DevNumber";
			DevNumber.Size = new System.Drawing.Size(78, 22);
			DevNumber.TabIndex = 7;
			DevNumber.Text = "1";
			DevNumber.Visible = false;
			RepDev.CharacterCasing = CharacterCasing.Upper;
			RepDev.Location = new System.Drawing.Point(85, 39);
			RepDev.Name = "RepDev";
			RepDev.Size = new System.Drawing.Size(78, 22);
			RepDev.TabIndex = 6;
			SearchDev.CharacterCasing = CharacterCasing.Upper;
			SearchDev.Location = new System.Drawing.Point(85, 11);
			SearchDev.Name = "SearchDev";
			SearchDev.Size = new System.Drawing.Size(78, 22);
			SearchDev.TabIndex = 5;
			label7.AutoSize = true;
			label7.Location = new System.Drawing.Point(172, 42);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(29, 12);
			label7.TabIndex = 4;
			label7.Text = "Type";
			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(172, 14);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(29, 12);
			label6.TabIndex = 3;
			label6.Text = "Type";
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(3, 67);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(78, 12);
			label5.TabIndex = 2;
			label5.Text = "Device Number";
			label5.Visible = false;
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(6, 42);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(77, 12);
			label4.TabIndex = 1;
			label4.Text = "Replace Device";
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(6, 14);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(71, 12);
			label3.TabIndex = 0;
			label3.Text = "Search Device";
			FindCmdSheet.Controls.Add(button2);
			FindCmdSheet.Controls.Add(button1);
			FindCmdSheet.Controls.Add(Direct);
			FindCmdSheet.Controls.Add(Startpt);
			FindCmdSheet.Controls.Add(Target);
			FindCmdSheet.Controls.Add(label8);
			FindCmdSheet.Location = new System.Drawing.Point(4, 21);
			FindCmdSheet.Name = "FindCmdSheet";
			FindCmdSheet.Padding = new Padding(3);
			FindCmdSheet.Size = new System.Drawing.Size(372, 186);
			FindCmdSheet.TabIndex = 1;
			FindCmdSheet.Text = "Search Instruction";
			FindCmdSheet.UseVisualStyleBackColor = true;
			button2.Location = new System.Drawing.Point(268, 55);
			button2.Name = "button2";
			button2.Size = new System.Drawing.Size(88, 24);
			button2.TabIndex = 5;
			button2.Text = "Cancel";
			button2.UseVisualStyleBackColor = true;
			button2.Click += button2_Click;
			button1.Location = new System.Drawing.Point(268, 17);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(88, 24);
			button1.TabIndex = 4;
			button1.Text = "Find";
			button1.UseVisualStyleBackColor = true;
			button1.Click += button1_Click;
			Direct.Controls.Add(Directradio2);
			Direct.Controls.Add(Directradio1);
			Direct.Location = new System.Drawing.Point(145, 73);
			Direct.Name = "Direct";
			Direct.Size = new System.Drawing.Size(104, 84);
			Direct.TabIndex = 3;
			Direct.TabStop = false;
			Direct.Text = "Direction";
			Directradio2.AutoSize = true;
			Directradio2.Location = new System.Drawing.Point(18, 53);
			Directradio2.Name = "Directradio2";
			Directradio2.Size = new System.Drawing.Size(70, 16);
			Directradio2.TabIndex = 2;
			Directradio2.Text = "Backward";
			Directradio2.UseVisualStyleBackColor = true;
			Directradio1.AutoSize = true;
			Directradio1.Checked = true;
			Directradio1.Location = new System.Drawing.Point(18, 27);
			Directradio1.Name = "Directradio1";
			Directradio1.Size = new System.Drawing.Size(62, 16);
			Directradio1.TabIndex = 1;
			Directradio1.TabStop = true;
			Directradio1.Text = "Forward";
			Directradio1.UseVisualStyleBackColor = true;
			Directradio1.CheckedChanged += Directradio1_CheckedChanged;
			Startpt.Controls.Add(Startptradio2);
			Startpt.Controls.Add(Startptradio1);
			Startpt.Location = new System.Drawing.Point(10, 73);
			Startpt.Name = "Startpt";
			Startpt.Size = new System.Drawing.Size(120, 84);
			Startpt.TabIndex = 2;
			Startpt.TabStop = false;
			Startpt.Text = "Scope";
			Startptradio2.AutoSize = true;
			Startptradio2.Checked = true;
			Startptradio2.Location = new System.Drawing.Point(15, 53);
			Startptradio2.Name = "Startptradio2";
			Startptradio2.Size = new System.Drawing.Size(82, 16);
			Startptradio2.TabIndex = 1;
			Startptradio2.TabStop = true;
			Startptradio2.Text = "Entire Scope";
			Startptradio2.UseVisualStyleBackColor = true;
			Startptradio1.AutoSize = true;
			Startptradio1.Location = new System.Drawing.Point(15, 27);
			Startptradio1.Name = "Startptradio1";
			Startptradio1.Size = new System.Drawing.Size(83, 16);
			Startptradio1.TabIndex = 0;
			Startptradio1.Text = "From Cursor";
			Startptradio1.UseVisualStyleBackColor = true;
			Startptradio1.CheckedChanged += Startptradio1_CheckedChanged;
			Target.FormattingEnabled = true;
			Target.Location = new System.Drawing.Point(120, 24);
			Target.Name = "Target";
			Target.Size = new System.Drawing.Size(115, 20);
			Target.TabIndex = 1;
			Target.KeyDown += new KeyEventHandler(Target_KeyDown);
			label8.AutoSize = true;
			label8.Location = new System.Drawing.Point(8, 27);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(89, 12);
			label8.TabIndex = 0;
			label8.Text = "Search Instruction";
			SetSheet.Controls.Add(SetCalBtn);
			SetSheet.Controls.Add(SetRepBtn);
			SetSheet.Controls.Add(DelCmtChk);
			SetSheet.Controls.Add(SetCmtChgChk);
			SetSheet.Controls.Add(SetDirect);
			SetSheet.Controls.Add(SetStartPt);
			SetSheet.Controls.Add(SetDevCount);
			SetSheet.Controls.Add(SetRepDev);
			SetSheet.Controls.Add(SetSearchDev);
			SetSheet.Controls.Add(label11);
			SetSheet.Controls.Add(label10);
			SetSheet.Controls.Add(label9);
			SetSheet.Controls.Add(SetBox);
			SetSheet.Controls.Add(Cmd_Lab);
			SetSheet.Location = new System.Drawing.Point(4, 21);
			SetSheet.Name = "SetSheet";
			SetSheet.Padding = new Padding(3);
			SetSheet.Size = new System.Drawing.Size(372, 186);
			SetSheet.TabIndex = 3;
			SetSheet.Text = "Replace other";
			SetSheet.UseVisualStyleBackColor = true;
			SetCalBtn.Location = new System.Drawing.Point(288, 45);
			SetCalBtn.Name = "SetCalBtn";
			SetCalBtn.Size = new System.Drawing.Size(65, 24);
			SetCalBtn.TabIndex = 16;
			SetCalBtn.Text = "Cancel";
			SetCalBtn.UseVisualStyleBackColor = true;
			SetCalBtn.Click += SetCalBtn_Click;
			SetRepBtn.Location = new System.Drawing.Point(288, 7);
			SetRepBtn.Name = "SetRepBtn";
			SetRepBtn.Size = new System.Drawing.Size(65, 27);
			SetRepBtn.TabIndex = 15;
			SetRepBtn.Text = "Replace";
			SetRepBtn.UseVisualStyleBackColor = true;
			SetRepBtn.Click += SetRepBtn_Click;
			DelCmtChk.AccessibleRole = AccessibleRole.None;
			DelCmtChk.AutoSize = true;
			DelCmtChk.Enabled = false;
			DelCmtChk.Location = new System.Drawing.Point(10, 169);
			DelCmtChk.Name = "DelCmtChk";
			DelCmtChk.Size = new System.Drawing.Size(176, 16);
			DelCmtChk.TabIndex = 14;
			DelCmtChk.Text = "Delete Source Device Comments";
			DelCmtChk.UseVisualStyleBackColor = true;
			SetCmtChgChk.AutoSize = true;
			SetCmtChgChk.Location = new System.Drawing.Point(10, 148);
			SetCmtChgChk.Name = "SetCmtChgChk";
			SetCmtChgChk.Size = new System.Drawing.Size(194, 16);
			SetCmtChgChk.TabIndex = 13;
			SetCmtChgChk.Text = "Copy Comments to Replace Devices";
			SetCmtChgChk.UseVisualStyleBackColor = true;
			SetCmtChgChk.CheckedChanged += SetCmtChgChk_CheckedChanged;
			SetDirect.Controls.Add(SetDirectradio2);
			SetDirect.Controls.Add(SetDirectradio1);
			SetDirect.Location = new System.Drawing.Point(191, 98);
			SetDirect.Name = "SetDirect";
			SetDirect.Size = new System.Drawing.Size(175, 44);
			SetDirect.TabIndex = 12;
			SetDirect.TabStop = false;
			SetDirect.Text = "Direction";
			SetDirectradio2.AutoSize = true;
			SetDirectradio2.Checked = true;
			SetDirectradio2.Location = new System.Drawing.Point(92, 21);
			SetDirectradio2.Name = "SetDirectradio2";
			SetDirectradio2.Size = new System.Drawing.Size(70, 16);
			SetDirectradio2.TabIndex = 2;
			SetDirectradio2.TabStop = true;
			SetDirectradio2.Text = "Backward";
			SetDirectradio2.UseVisualStyleBackColor = true;
			SetDirectradio1.AutoSize = true;
			SetDirectradio1.Location = new System.Drawing.Point(19, 21);
			SetDirectradio1.Name = "SetDirectradio1";
			SetDirectradio1.Size = new System.Drawing.Size(62, 16);
			SetDirectradio1.TabIndex = 1;
			SetDirectradio1.Text = "Forward";
			SetDirectradio1.UseVisualStyleBackColor = true;
			SetDirectradio1.CheckedChanged += SetDirectradio1_CheckedChanged;
			SetStartPt.Controls.Add(SetStartPtradio2);
			SetStartPt.Controls.Add(SetStartPtradio1);
			SetStartPt.Location = new System.Drawing.Point(10, 98);
			SetStartPt.Name = "SetStartPt";
			SetStartPt.Size = new System.Drawing.Size(172, 44);
			SetStartPt.TabIndex = 11;
			SetStartPt.TabStop = false;
			SetStartPt.Text = "Scope";
			SetStartPtradio2.AutoSize = true;
			SetStartPtradio2.Checked = true;
			SetStartPtradio2.Location = new System.Drawing.Point(90, 21);
			SetStartPtradio2.Name = "SetStartPtradio2";
			SetStartPtradio2.Size = new System.Drawing.Size(82, 16);
			SetStartPtradio2.TabIndex = 1;
			SetStartPtradio2.TabStop = true;
			SetStartPtradio2.Text = "Entire Scope";
			SetStartPtradio2.UseVisualStyleBackColor = true;
			SetStartPtradio1.AutoSize = true;
			SetStartPtradio1.Location = new System.Drawing.Point(6, 21);
			SetStartPtradio1.Name = "SetStartPtradio1";
			SetStartPtradio1.Size = new System.Drawing.Size(83, 16);
			SetStartPtradio1.TabIndex = 0;
			SetStartPtradio1.Text = "From Cursor";
			SetStartPtradio1.UseVisualStyleBackColor = true;
			SetStartPtradio1.CheckedChanged += SetStartPtradio1_CheckedChanged;
			SetDevCount.Location = new System.Drawing.Point(188, 70);
			SetDevCount.Name = "SetDevCount";
			SetDevCount.Size = new System.Drawing.Size(84, 22);
			SetDevCount.TabIndex = 7;
			SetDevCount.Text = "1";
			SetRepDev.Location = new System.Drawing.Point(188, 42);
			SetRepDev.Name = "SetRepDev";
			SetRepDev.Size = new System.Drawing.Size(84, 22);
			SetRepDev.TabIndex = 6;
			SetSearchDev.Location = new System.Drawing.Point(188, 11);
			SetSearchDev.Name = "SetSearchDev";
			SetSearchDev.Size = new System.Drawing.Size(84, 22);
			SetSearchDev.TabIndex = 5;
			label11.AutoSize = true;
			label11.Location = new System.Drawing.Point(104, 73);
			label11.Name = "label11";
			label11.Size = new System.Drawing.Size(78, 12);
			label11.TabIndex = 4;
			label11.Text = "Device Number";
			label10.AutoSize = true;
			label10.Location = new System.Drawing.Point(105, 45);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(77, 12);
			label10.TabIndex = 3;
			label10.Text = "Replace Device";
			label9.AutoSize = true;
			label9.Location = new System.Drawing.Point(104, 14);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(71, 12);
			label9.TabIndex = 2;
			label9.Text = "Search Device";
			SetBox.FormattingEnabled = true;
			SetBox.Items.AddRange(new object[]{
				"SET",
				"RST",
				"PLS",
				"PLF"
			});
			SetBox.Location = new System.Drawing.Point(10, 29);
			SetBox.Name = "SetBox";
			SetBox.Size = new System.Drawing.Size(89, 20);
			SetBox.TabIndex = 1;
			Cmd_Lab.AutoSize = true;
			Cmd_Lab.Location = new System.Drawing.Point(8, 14);
			Cmd_Lab.Name = "Cmd_Lab";
			Cmd_Lab.Size = new System.Drawing.Size(55, 12);
			Cmd_Lab.TabIndex = 0;
			Cmd_Lab.Text = "Instruction";
			radioButton15.AutoSize = true;
			radioButton15.Location = new System.Drawing.Point(11, 54);
			radioButton15.Name = "radioButton15";
			radioButton15.Size = new System.Drawing.Size(70, 16);
			radioButton15.TabIndex = 2;
			radioButton15.Text = "Backward";
			radioButton15.UseVisualStyleBackColor = true;
			radioButton16.AutoSize = true;
			radioButton16.Checked = true;
			radioButton16.Location = new System.Drawing.Point(11, 28);
			radioButton16.Name = "radioButton16";
			radioButton16.Size = new System.Drawing.Size(62, 16);
			radioButton16.TabIndex = 1;
			radioButton16.TabStop = true;
			radioButton16.Text = "Forward";
			radioButton16.UseVisualStyleBackColor = true;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(378, 206);
			Controls.Add(SearchPage);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SearchDlg";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Search/Replace";
			base.Load += SearchDlg_Load;
			Shown += TSearchDlg_Shown;
			SearchPage.ResumeLayout(false);
			FindSheet.ResumeLayout(false);
			FindSheet.PerformLayout();
			SearchUD.ResumeLayout(false);
			SearchUD.PerformLayout();
			SearchStp.ResumeLayout(false);
			SearchStp.PerformLayout();
			ReplaceSheet.ResumeLayout(false);
			ReplaceSheet.PerformLayout();
			SearchDirect.ResumeLayout(false);
			SearchDirect.PerformLayout();
			SearchStart.ResumeLayout(false);
			SearchStart.PerformLayout();
			FindCmdSheet.ResumeLayout(false);
			FindCmdSheet.PerformLayout();
			Direct.ResumeLayout(false);
			Direct.PerformLayout();
			Startpt.ResumeLayout(false);
			Startpt.PerformLayout();
			SetSheet.ResumeLayout(false);
			SetSheet.PerformLayout();
			SetDirect.ResumeLayout(false);
			SetDirect.PerformLayout();
			SetStartPt.ResumeLayout(false);
			SetStartPt.PerformLayout();
			ResumeLayout(false);
		}
	}
}
