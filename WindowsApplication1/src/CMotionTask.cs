using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace WindowsApplication1
{	///////////////////////////////////////////////////////////////////
	/// Motion Task : Process motion control instructions
	public class CMotionTask : CPlcTask 
	{
        public CMotionTask()
		{
            // A new motion task starts with an interval of 3; the other fields start at zero.
            Setting.Interval = 3;
            Setting.TaskID = 0;
            Setting.Reserved3 = 0;
            Setting.Reserved4 = 0;
            Setting.Reserved5 = 0;
		}
		
		// load 할 때 Byte 배열의 데이타를 그대로 받는다.
		public MOTION_TASK Setting ;

	}
}
