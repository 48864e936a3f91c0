// Stand-in for the maker's password library ToolLib, which cannot be had. It encodes and
// decodes a password buffer in place with a reversible scheme of its own; files it writes do
// not match those of the maker's library.
namespace WindowsApplication1
{
    public static class ToolLib
    {
        // The first 4 bytes are CommonUtil's reserved header and are left as they are.
        private const int Header = 4;
        private const byte Seed = 0x5A;

        /// <summary>
        /// Each byte is mixed with its position and with the encoded byte before it.
        /// </summary>
        public static void EncodePassword(byte[] buf, int len)
        {
            byte prev = Seed;
            for (int i = Header; i < len; i++)
            {
                buf[i] = (byte)(buf[i] ^ prev ^ (i * 31));
                prev = buf[i];
            }
        }

        public static void DecodePassword(byte[] buf, int len)
        {
            byte prev = Seed;
            for (int i = Header; i < len; i++)
            {
                byte encoded = buf[i];
                buf[i] = (byte)(encoded ^ prev ^ (i * 31));
                prev = encoded;
            }
        }
    }
}
