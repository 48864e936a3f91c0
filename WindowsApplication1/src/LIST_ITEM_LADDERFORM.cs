/*
 * Wraps a ladder form as a PLC program list entry. It can also record an error flag and a row and
 * scaled column position.
 */
using System.Windows.Forms;

namespace WindowsApplication1
{
	/// <summary>
	/// PLCのプログラム内容のリストのRLAマトリックスの内容を保持するクラス
	/// </summary>
	public class LIST_ITEM_LADDERFORM : LIST_ITEM
	{
		public int mem_x = -1;
		public int mem_y = -7;

		public LadderForm LadderForm = null;

		public LIST_ITEM_LADDERFORM(string str, LadderForm form) : base(str)
		{
			LadderForm = form;
		}

		public LIST_ITEM_LADDERFORM(string str, LadderForm form, bool bError) : base(str)
		{
			LadderForm = form;
			ErrFlag = bError;
		}

		public LIST_ITEM_LADDERFORM(string str, LadderForm form, bool bError, int row, int col) : base(str)
		{
			LadderForm = form;
			ErrFlag = bError;
			mem_x = row;
			// The column is stored multiplied by seven, so column 3 gives mem_y 21. The defaults
			// -1 and -7 equal row -1 and column -1 under the same scaling.
			mem_y = col * 7;
		}

	}
}
