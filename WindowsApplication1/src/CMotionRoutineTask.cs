namespace WindowsApplication1
{	///////////////////////////////////////////////////////////////////
	/// Motion Task : Process motion control instructions
	public class CMotionRoutineTask : CPlcTask 
	{
        /// <summary>
        /// A byte offset into the LCM file, which starts at 0.
        /// </summary>
        public uint CodeOffset = 0;				// LCM file에 대한 offset
        public CMotionRoutineTask()
		{
		
		}
	}
}
