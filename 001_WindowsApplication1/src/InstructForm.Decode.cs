using System;

namespace WindowsApplication1
{
    /// <summary>
    /// The text of an instruction of the code.
    /// </summary>
    public partial class InstructForm
    {
        public uint OPCodeDecode(byte[] code, uint pt)
        {
            throw new NotImplementedException();
        }
    }
}
