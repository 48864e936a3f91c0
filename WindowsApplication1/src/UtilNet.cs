/*
 * Holds a four-byte IPv4 value in B0 to B3, with B3 as the most significant byte, and turns it
 * into dotted text or a single 32-bit number.
 */
namespace WindowsApplication1
{
    using System.Net.NetworkInformation;

    public static class UtilNet
    {

        //----------------------------------------------------
        //	IP4アドレス処理用
        //----------------------------------------------------
        public class IPAddr
        {
            public byte B0;
            public byte B1;
            public byte B2;
            public byte B3;
            public IPAddr()
            {
                B0 = 2;
                B1 = 0;
                B2 = 168;
                B3 = 192;
            }

	        //----------------------------------------------------
	        //	IP4アドレスを文字列変換
	        //----------------------------------------------------
            public string ToIPv4String()
            {
                // B3 is written first and B0 last.
                return string.Format("{0}.{1}.{2}.{3}", B3, B2, B1, B0);
            }

	        //----------------------------------------------------
	        //	IP4アドレスを数値（uint32）に変換
	        //----------------------------------------------------
            public uint ToIPv4UInt32()
            {
                // B3 fills the top eight bits and B0 the bottom eight; B3=1, B2=2, B1=3, B0=4
                // gives 0x01020304, that is 16909060.
                return (((uint)B3) << 24) | (((uint)B2) << 16) | (((uint)B1) << 8) | ((uint)B0);
            }
        }

    }
}
