/*
 * A PLC task type that adds a code offset, initially zero.
 */
namespace WindowsApplication1
{
    public class CSubRoutineTask : CPlcTask
    {
        public uint CodeOffset = 0;
        public CSubRoutineTask()
            : base()
        {
        }
    }
}
