using System;

namespace WindowsApplication1
{
    /// <summary>
    /// The ladder window's device tokens, cell texts and the relayout of wide rungs that the
    /// converter uses.
    /// </summary>
    public partial class LadderForm
    {
        public struct TOKEN_IFNO
        {
            public byte nDevName;
            public int nDevNo;
            public bool bEnableV;
            public bool bEnableZ;
            public byte nVZ;
            public byte nKn;
        }

        public static bool GetTokenInfo(string token, out TOKEN_IFNO info)
        {
            info = new TOKEN_IFNO();
            throw new NotImplementedException();
        }

        public static string GetDeviceName(byte devName)
        {
            throw new NotImplementedException();
        }

        public static bool Lad_IsSignedCmd(int opCmd)
        {
            throw new NotImplementedException();
        }

        public static bool IsRelayNP_PN(byte[] mem, int cellPos)
        {
            throw new NotImplementedException();
        }

        public bool IsSegEmpty(byte[] mem, int maxlength, int x, int y, int len)
        {
            throw new NotImplementedException();
        }

        public void LadAddrListClear()
        {
            throw new NotImplementedException();
        }

        public void LadAddrListAdd(ushort line, ushort steps)
        {
            throw new NotImplementedException();
        }

        public int ladmemorganization(ref int[] code2ladder, int maxline, ref bool err, ref int stack_x)
        {
            throw new NotImplementedException();
        }

        public int LadAndOrg(int maxlength, int maxitem, ref int format_flag)
        {
            throw new NotImplementedException();
        }

        public string LadToStr(byte[] mem, int x, int y, byte relayType, int selIndex)
        {
            throw new NotImplementedException();
        }

        public int LadCmdFirstPost(byte[] mem, int x, int y)
        {
            throw new NotImplementedException();
        }
    }
}
