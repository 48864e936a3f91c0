/*
 * Maps integer memory codes to display names through a static table filled by the static
 * constructor, with GetName looking up a name by code and GetIDByName a code by name.
 */
namespace WindowsApplication1
{
    using System.Collections;

    public class LadderDevice
    {
        /// <summary>
        /// Codes 1 to 3 and 0x10 to 0x50 (80) are all distinct, which the static constructor needs
        /// because Hashtable.Add throws on a duplicate key.
        /// </summary>
        public const int MEM_BCD = 80;
        public const string MEM_BCD_NAME = "BCD";
        public const int MEM_BIT = 1;
        public const string MEM_BIT_NAME = "BIT";
        public const int MEM_DWORD = 3;
        public const string MEM_DWORD_NAME = "DWORD";
        public const int MEM_FLOAT = 0x40;
        public const string MEM_FLOAT_NAME = "Float";
        public const int MEM_HEX = 0x30;
        public const string MEM_HEX_NAME = "Heximal";
        public const int MEM_SIGNED = 0x10;
        public const string MEM_SIGNED_NAME = "Signed decimal";
        public const int MEM_UNSIGNED = 0x20;
        public const string MEM_UNSIGNED_NAME = "Unsigned decimal";
        public const int MEM_WORD = 2;
        public const string MEM_WORD_NAME = "WORD";
        public static Hashtable htDataMem = new Hashtable();

        /// <summary>
        /// The static table is filled once, before its first use.
        /// </summary>
        static LadderDevice()
        {
            htDataMem.Add(MEM_BIT, MEM_BIT_NAME);
            htDataMem.Add(MEM_WORD, MEM_WORD_NAME);
            htDataMem.Add(MEM_DWORD, MEM_DWORD_NAME);
            htDataMem.Add(MEM_SIGNED, MEM_SIGNED_NAME);
            htDataMem.Add(MEM_UNSIGNED, MEM_UNSIGNED_NAME);
            htDataMem.Add(MEM_HEX, MEM_HEX_NAME);
            htDataMem.Add(MEM_FLOAT, MEM_FLOAT_NAME);
            htDataMem.Add(MEM_BCD, MEM_BCD_NAME);
        }

        public static string GetName(int mem)
        {
            // A missing key yields null rather than an exception, so GetName(4) returns null while
            // GetName(0x20) returns "Unsigned decimal".
            return htDataMem[mem] as string;
        }

        public static int GetIDByName(string strDevName)
        {
            // Linear scan with case-sensitive equality, so "bit" matches nothing and reaches -1;
            // as every name is unique, iteration order cannot change the result.
            foreach (DictionaryEntry entry in htDataMem)
            {
                if (((string) entry.Value) == strDevName)
                {
                    return (int) entry.Key;
                }
            }
            return -1;
        }
    }
}
