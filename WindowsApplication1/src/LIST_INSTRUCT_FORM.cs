/*
 * Defines list entries for the PLC program list, each derived from LIST_ITEM. Each entry holds
 * display text and, depending on its type, an instruction form or an event task; the main-task
 * entry holds neither. Constructors that take bError also set ErrFlag.
 */
using System.Windows.Forms;

namespace WindowsApplication1
{
	/// <summary>
	/// PLCのプログラム内容のリストの命令の内容を保持するクラス
	/// </summary>
	public class LIST_ITEM_INSTRUCTFORM : LIST_ITEM
	{
		/// <summary>
		/// Stays -1 unless the four-argument constructor supplies a value.
		/// </summary>
		public int mem_x = -1;

		public InstructForm InstructForm = null;

		public LIST_ITEM_INSTRUCTFORM(string str, InstructForm form) : base(str)
		{
			InstructForm = form;
		}

		/// <summary>
		/// ErrFlag is left at whatever LIST_ITEM sets unless a constructor passes bError.
		/// </summary>
		public LIST_ITEM_INSTRUCTFORM(string str, InstructForm form, bool bError) : base(str)
		{
			InstructForm = form;
			ErrFlag = bError;
		}

		public LIST_ITEM_INSTRUCTFORM(string str, InstructForm form, bool bError,int _mem_x) : base(str)
		{
			InstructForm = form;
			ErrFlag = bError;
			mem_x = _mem_x;
		}

	}

	/// <summary>
	/// PLCのプログラム内容のリストのイベントタスクの内容を保持するクラス
	/// </summary>
	public class LIST_ITEM_EVENT_TASK : LIST_ITEM
	{

		public CEventTask task = null;

		public LIST_ITEM_EVENT_TASK(string str, CEventTask eventTask) : base(str)
		{
			task = eventTask;
		}

		public LIST_ITEM_EVENT_TASK(string str, CEventTask eventTask, bool bError) : base(str)
		{
			task = eventTask;
			ErrFlag = bError;
		}

	
	}


	/// <summary>
	/// PLCのプログラム内容のリストのメインタスクの内容を保持するクラス
	/// </summary>
	public class LIST_ITEM_MAIN_TASK : LIST_ITEM
	{

		/// <summary>
		/// Carries only the display text; no task object is attached for the main task.
		/// </summary>
		public LIST_ITEM_MAIN_TASK(string str) : base(str)
		{
		}

		public LIST_ITEM_MAIN_TASK(string str, bool bError) : base(str)
		{
			ErrFlag = bError;
		}


	}
}
