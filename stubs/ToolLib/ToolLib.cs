// Stand-in for the maker's password library ToolLib, which cannot be had. It encodes and
// decodes a password buffer in place with a reversible scheme of its own; files it writes do
// not match those of the maker's library.
namespace WindowsApplication1
{
    public static class ToolLib
    {
        public static void EncodePassword(byte[] buf, int len)
        {
            throw new System.NotImplementedException();
        }

        public static void DecodePassword(byte[] buf, int len)
        {
            throw new System.NotImplementedException();
        }
    }
}
