using System;
using System.Collections.Generic;
using System.Globalization;

namespace WindowsApplication1
{
    /// <summary>
    /// The text of an instruction of the code, in the syntax the compiler's line assembler reads
    /// (CodeTransfer.InputCodeTest): the mnemonic and its operands separated by single spaces.
    /// </summary>
    public partial class InstructForm
    {
        /// <summary>
        /// Words an operand keeps after the type/value pairs where the layout differs from the
        /// usual two (VZ, K): 1 = VZ only, 0 = none.
        /// </summary>
        private static readonly Dictionary<TCmdSet, string> OperandSlots = new Dictionary<TCmdSet, string>
        {
            { TCmdSet.ZRST, "11" }, { TCmdSet.DECO, "110" }, { TCmdSet.ENCO, "110" },
            { TCmdSet.BON, "210" }, { TCmdSet.DBON, "210" }, { TCmdSet.BMOV, "220" },
            { TCmdSet.FMOV, "220" }, { TCmdSet.DFMOV, "220" }, { TCmdSet.CKFZ, "00" },
            { TCmdSet.PID, "0000" }, { TCmdSet.HOME, "100" },
        };

        /// <summary>
        /// Writes the text of the instruction at pt into MainData.prncode and returns its byte
        /// length. An unknown opcode gives an empty text and 2, so a walk still moves on.
        /// </summary>
        public uint OPCodeDecode(byte[] code, uint pt)
        {
            int opCode = BitConverter.ToUInt16(code, (int)pt);
            int cmdIndex = CodeTransfer.Dll_CmdIndexCatchFromCode((ushort)opCode);
            int len = CodeTransfer.Dll_GetCmdLenFromCode(opCode);
            MainData.prncode = "";
            if (cmdIndex < 0 || len <= 0)
                return 2;
            byte[] c = new byte[len];
            Array.Copy(code, pt, c, 0, Math.Min(len, code.Length - (int)pt));
            string text = CodeTransfer.Dll_GetCmdNameFromCode(opCode);
            int device = CodeTransfer.Dll_GetOPDeviceFromCode(opCode);
            bool bits32 = (CodeTransfer.Dll_GetCmdWideFromCmdIndex(cmdIndex) & 0x10) != 0;
            switch ((TCmdSet)cmdIndex)
            {
                case TCmdSet.BP:
                    text += Word(c, 2);
                    break;
                case TCmdSet.MC:
                case TCmdSet.MCR:
                    text += " N" + Word(c, 2);
                    break;
                case TCmdSet.CJ:
                    text += " P" + Word(c, 6);
                    break;
                case TCmdSet.CALL:
                    text += " " + Word(c, 6);
                    break;
                case TCmdSet.LAUNCH:
                    text += " " + Word(c, 6) + " " + CodeTransfer.Dll_IntDevice2Str(Word(c, 8)) + Word(c, 10);
                    break;
                case TCmdSet.TMR:
                case TCmdSet.CNT:
                case TCmdSet.DCNT:
                    text += (cmdIndex == (int)TCmdSet.TMR ? " T" : " C") + Word(c, 2) + " ";
                    if (device == (int)OP_DEVICE_TYPE.OPD_D)
                        text += "D" + Word(c, 4);
                    else
                        text += "K" + (bits32 ? BitConverter.ToInt32(c, 4) : (short)Word(c, 4));
                    break;
                case TCmdSet.ROR:
                case TCmdSet.ROL:
                case TCmdSet.DROR:
                case TCmdSet.DROL:
                case TCmdSet.REF:
                    // The count is a bare word at 6; the operand's VZ and K follow at 8.
                    text += " " + Operand(c, 2, 8, 2, bits32) + " K" + (short)Word(c, 6);
                    break;
                default:
                    if (device != -1)
                    {
                        text += " " + CodeTransfer.Dll_GetDeviceNameFromCode(opCode) + Word(c, 2);
                        break;
                    }
                    string slots;
                    if (!OperandSlots.TryGetValue((TCmdSet)cmdIndex, out slots))
                        slots = new string('2', (len - 2) / 8);
                    int s = 2 + 4 * slots.Length;
                    for (int i = 0; i < slots.Length; i++)
                    {
                        text += " " + Operand(c, 2 + 4 * i, s, slots[i] - '0', bits32);
                        s += 2 * (slots[i] - '0');
                    }
                    break;
            }
            MainData.prncode = text;
            return (uint)len;
        }

        private static int Word(byte[] c, int offset)
        {
            return BitConverter.ToUInt16(c, offset);
        }

        /// <summary>
        /// One operand: its type at t, its value at t + 2, and the index, the Kn digits or the
        /// halves of a 32-bit constant in the slot at s, which keeps `words` words.
        /// </summary>
        private static string Operand(byte[] c, int t, int s, int words, bool bits32)
        {
            int type = Word(c, t), value = Word(c, t + 2);
            if (type == (int)OP_DEVICE_TYPE.OPD_K)
            {
                if (!bits32 || words < 2)
                    return "K" + (short)value;
                if (value == (int)OP_DEVICE_TYPE.OPD_F)
                    return "F" + BitConverter.ToSingle(c, s).ToString("R", CultureInfo.InvariantCulture);
                return "K" + BitConverter.ToInt32(c, s);
            }
            string text = CodeTransfer.Dll_IntDevice2Str(type) + value;
            if (words == 2 && (Word(c, s + 2) & 0x8000) != 0)
                text = "K" + (Word(c, s + 2) & 0x0F) + text;
            if (words >= 1 && (Word(c, s) & 0x8000) != 0)
                text += ((Word(c, s) & 0xC000) == 0xC000 ? "Z" : "V") + (Word(c, s) & 0xFF);
            return text;
        }
    }
}
