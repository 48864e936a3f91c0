using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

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

        /// <summary>
        /// The program step of each rung by the ladder row where the rung starts; code_to_ladder
        /// fills it and the view shows the step at the left of the row.
        /// </summary>
        public SortedList<ushort, ushort> LadAddrList = new SortedList<ushort, ushort>();

        // Device prefixes and their relay names (cell byte 2). Longer prefixes come first, so
        // that "DX1" is not read as D. K and F name constants, not devices.
        private static readonly string[] RelayNames =
            { "DAI", "DAO", "DX", "DY", "X", "Y", "M", "T", "C", "D", "V", "Z", "P", "N", "R", "W", "K", "F" };
        private static readonly byte[] RelayCodes =
            { 36, 37, 34, 35, 9, 10, 5, 7, 1, 2, 8, 11, 12, 13, 32, 33, 4, 3 };

        // The instructions of the search dialog's Set page, in the order of its list.
        private static readonly string[] SetCmdNames = { "SET", "RST", "PLS", "PLF" };

        /// <summary>
        /// The highest number of a device; -1 for the constants K and F. Beside the ranges of
        /// DefineSymbol.DevMaxBound: 8 index registers V and Z, 8 MC nests N, 48 analog
        /// channels (12 stations of 4), 256 of the others.
        /// </summary>
        private static int DeviceMax(string name)
        {
            int[,] bound = DefineSymbol.DevMaxBound;
            int mt = MainData.MachineType;
            switch (name)
            {
                case "X": return bound[mt, 0];
                case "Y": return bound[mt, 1];
                case "M": return bound[mt, 2];
                case "T": return bound[mt, 4];
                case "C": return bound[mt, 5];
                case "D": return bound[mt, 6];
                case "V": case "Z": case "N": return 7;
                case "DAI": case "DAO": return 47;
                case "K": case "F": return -1;
                default: return 255;
            }
        }

        /// <summary>
        /// Reads a decimal number at pos and moves pos past it.
        /// </summary>
        private static bool ReadNumber(string s, ref int pos, out int num)
        {
            int start = pos;
            while (pos < s.Length && s[pos] >= '0' && s[pos] <= '9')
                pos++;
            num = 0;
            return pos > start && pos - start <= 9 && int.TryParse(s.Substring(start, pos - start), out num);
        }

        /// <summary>
        /// Parses a device token: "D100", "K4M10" (Kn digits of a bit device), "D10V1" or "D10Z2"
        /// (index register). Constants, unknown devices and numbers out of range are refused.
        /// </summary>
        public static bool GetTokenInfo(string token, out TOKEN_IFNO info)
        {
            info = new TOKEN_IFNO();
            if (token == null)
                return false;
            string s = token.Trim().ToUpperInvariant();
            int pos = 0;
            if (s.Length > 2 && s[0] == 'K' && char.IsDigit(s[1]) && !char.IsDigit(s[2]))
            {
                if (s[1] == '0' || s[1] == '9')
                    return false;
                info.nKn = (byte)(s[1] - '0');
                pos = 2;
            }
            int dev = 0;
            while (dev < RelayNames.Length && string.CompareOrdinal(s, pos, RelayNames[dev], 0, RelayNames[dev].Length) != 0)
                dev++;
            if (dev == RelayNames.Length)
                return false;
            pos += RelayNames[dev].Length;
            int num, max = DeviceMax(RelayNames[dev]);
            if (!ReadNumber(s, ref pos, out num) || num > max)
                return false;
            info.nDevName = RelayCodes[dev];
            info.nDevNo = num;
            // Kn takes 4·n consecutive bits of X, Y or M.
            if (info.nKn != 0 && (RelayCodes[dev] != 9 && RelayCodes[dev] != 10 && RelayCodes[dev] != 5
                                  || num + 4 * info.nKn - 1 > max))
                return false;
            if (pos < s.Length && (s[pos] == 'V' || s[pos] == 'Z'))
            {
                info.bEnableV = s[pos] == 'V';
                info.bEnableZ = s[pos] == 'Z';
                pos++;
                int vz;
                if (RelayNames[dev] == "V" || RelayNames[dev] == "Z" || !ReadNumber(s, ref pos, out vz) || vz > DeviceMax("V"))
                    return false;
                info.nVZ = (byte)vz;
            }
            return pos == s.Length;
        }

        /// <summary>
        /// The device letters of a relay name, "" for none.
        /// </summary>
        public static string GetDeviceName(byte devName)
        {
            int i = Array.IndexOf(RelayCodes, devName);
            return i < 0 ? "" : RelayNames[i];
        }

        /// <summary>
        /// Whether the constants of an op-command are shown signed: DMUL, DDIV and the arc
        /// functions; the other commands take unsigned constants.
        /// </summary>
        public static bool Lad_IsSignedCmd(int opCmd)
        {
            int index = CodeTransfer.Dll_CmdIndexCatchFromCode((ushort)CodeTransfer.Dll_GetOPCode(opCmd, -1));
            return Array.IndexOf(new[] { TCmdSet.DMUL, TCmdSet.DDIV, TCmdSet.FASIN, TCmdSet.FACOS, TCmdSet.FATAN }, (TCmdSet)index) >= 0;
        }

        public static bool IsRelayNP_PN(byte[] mem, int cellPos)
        {
            return (mem[cellPos + 1] & 0xF0) == 0xF0 && (mem[cellPos + 3] == 1 || mem[cellPos + 3] == 2);
        }

        /// <summary>
        /// Whether len bytes from cell (x, y) of rows maxlength wide are all zero.
        /// </summary>
        public bool IsSegEmpty(byte[] mem, int maxlength, int x, int y, int len)
        {
            for (int i = x * maxlength + y; i < x * maxlength + y + len; i++)
                if (mem[i] != 0)
                    return false;
            return true;
        }

        public void LadAddrListClear()
        {
            LadAddrList.Clear();
        }

        public void LadAddrListAdd(ushort line, ushort steps)
        {
            LadAddrList[line] = steps;
        }

        /// <summary>
        /// The number of the join cell (kind 0x70) at pos, -1 when the cell is no join.
        /// </summary>
        private static int JoinNumber(byte[] mem, int pos)
        {
            return (mem[pos + 1] & 0xF0) == 0x70 ? BitConverter.ToUInt16(mem, pos + 3) : -1;
        }

        /// <summary>
        /// Joins the bands of a wide rung that savetoladder cut into 105-byte rows: the maxline
        /// rows of the work buffer become rows as wide as all bands, a row ending in a join cell
        /// being continued by the row of the next band that starts with the join of the same
        /// number. The join cells become lines. Returns the new row width; stack_x is the last
        /// row. A join without its partner sets err.
        /// </summary>
        public int ladmemorganization(ref int[] code2ladder, int maxline, ref bool err, ref int stack_x)
        {
            byte[] ladmem = plcTask.EncodeData.ladmem;
            ArrayList segs = new ArrayList();
            List<List<TLDLink>> bands = new List<List<TLDLink>>();
            bands.Add(new List<TLDLink>());
            stack_x = Math.Max(maxline - 1, 0);
            for (int r = 0; r < maxline; r++)
            {
                if (Memoper.memzero(ladmem, r * 105))
                    continue;
                TLDLink seg = new TLDLink();
                seg.ox = r;
                seg.ConNumber = JoinNumber(ladmem, r * 105 + 98);
                seg.PreNumber = JoinNumber(ladmem, r * 105);
                // A row continuing a row of the current band starts the next band.
                if (seg.PreNumber >= 0 && bands[bands.Count - 1].Exists(s => s.ConNumber == seg.PreNumber))
                    bands.Add(new List<TLDLink>());
                bands[bands.Count - 1].Add(seg);
                segs.Add(seg);
            }
            // Each row hangs from the row it continues, else from the row above it in its band
            // (a band starts with a continuing row). Every join must pair.
            int links = 0;
            for (int i = 1; i < bands[0].Count; i++)
                bands[0][i - 1].VertLineSeg = bands[0][i];
            for (int b = 1; b < bands.Count; b++)
                for (int i = 0; i < bands[b].Count; i++)
                {
                    TLDLink seg = bands[b][i];
                    TLDLink from = bands[b - 1].Find(s => s.ConNumber >= 0 && s.ConNumber == seg.PreNumber);
                    if (from != null)
                    {
                        from.ConnectSeg = seg;
                        links++;
                    }
                    else
                        bands[b][i - 1].VertLineSeg = seg;
                }
            foreach (TLDLink seg in segs)
            {
                if (seg.ConNumber >= 0 && seg.ConnectSeg == null)
                    links--;
                if (seg.PreNumber >= 0)
                    links--;
            }
            err = links != 0;
            if (err || bands.Count < 2)
                return 105;

            int width = bands.Count * 105;
            byte[] conmem = new byte[Math.Max(MainData.ladmemline * 105, (segs.Count + 1) * width)];
            LadExtendPostSet(0, 0, width, segs, bands[0][0], ref code2ladder);
            LadExtendPostOrg(segs, bands[0][0], ref code2ladder, conmem, ladmem, width);
            int rows = 0;
            foreach (TLDLink seg in segs)
                rows = Math.Max(rows, seg.nx + 1);
            for (int p = 0; p < rows * width; p += 7)
            {
                if ((conmem[p + 1] & 0xF0) == 0x70)
                {
                    Array.Clear(conmem, p, 7);
                    conmem[p + 1] = 0x52;
                }
            }
            plcTask.EncodeData.ladmem = conmem;
            stack_x = rows - 1;
            return width;
        }

        /// <summary>
        /// Whether the cell at pos conducts to its right neighbour.
        /// </summary>
        private static bool FeedsRight(byte[] mem, int pos)
        {
            switch (mem[pos + 1] & 0xF0)
            {
                case 0x10: case 0x20: case 0x50: case 0x70: case 0x80: case 0x90: case 0xB0: case 0xC0: case 0xD0:
                    return true;
            }
            return IsRelayNP_PN(mem, pos);
        }

        /// <summary>
        /// Whether column c of any of the rows 0..maxitem is an operand cell, so that the
        /// columns c-1 and c belong to one box.
        /// </summary>
        private static bool InBox(byte[] mem, int maxlength, int maxitem, int c)
        {
            for (int r = 0; r <= maxitem; r++)
                if ((mem[r * maxlength + c * 7 + 1] & 0xF0) == 0x80 || (mem[r * maxlength + c * 7 + 1] & 0xF0) == 0x90)
                    return true;
            return false;
        }

        /// <summary>
        /// Lays a rung wider than 105 bytes (rows 0..maxitem of the work buffer) out in 105-byte
        /// bands: no element may sit in the last cell of a band or the first cell of the next,
        /// where savetoladder puts the join cells, and no box is cut in two. The columns keep
        /// their order in all rows; the outputs stay at the right end. Cells put between two
        /// joined cells become lines. Returns the new width, a multiple of 105.
        /// </summary>
        public int LadAndOrg(int maxlength, int maxitem, ref int format_flag)
        {
            if (maxlength <= 105)
                return maxlength;
            byte[] mem = plcTask.EncodeData.ladmem;
            int cells = maxlength / 7;
            // The tail (the outputs) goes to the end of the last band as a whole.
            int tail = cells;
            for (int r = 0; r <= maxitem; r++)
                tail = Math.Min(tail, OutPutPosition(r, maxlength, mem) / 7);
            while (tail > 0 && tail < cells && InBox(mem, maxlength, maxitem, tail))
                tail--;
            if (cells - tail > 14)
            {
                MainData.ladderErrorfg = true;
                return maxlength;
            }
            int[] map = new int[cells];
            int n = 0;
            for (int c = 0; c < tail; )
            {
                int end = c + 1;
                while (end < tail && InBox(mem, maxlength, maxitem, end))
                    end++;
                // Band positions 0..13 (1..13 after the first band) take elements.
                if (n % 15 + end - c > 14)
                    n = (n / 15 + 1) * 15 + 1;
                for (; c < end; c++)
                    map[c] = n++;
            }
            int bandCells = (n + cells - tail + 14) / 15 * 15;
            for (int c = tail; c < cells; c++)
                map[c] = bandCells - cells + c;

            int width = bandCells * 7;
            byte[] newmem = new byte[Math.Max(MainData.ladmemline * 105, (maxitem + 1) * width)];
            for (int r = 0; r <= maxitem; r++)
            {
                for (int c = 0; c < cells; c++)
                {
                    int from = r * maxlength + c * 7, to = r * width + map[c] * 7;
                    Array.Copy(mem, from, newmem, to, 7);
                    if (c > 0 && FeedsRight(mem, from - 7) && mem[from + 1] != 0)
                        for (int p = r * width + map[c - 1] * 7 + 7; p < to; p += 7)
                            newmem[p + 1] = 0x52;
                }
            }
            plcTask.EncodeData.ladmem = newmem;
            return width;
        }

        /// <summary>
        /// The text of cell (x, y) of rows 105 bytes wide, y a cell index: the device of a
        /// contact, coil or operand ("X0", "K4M10", "D10V1", "K-5", "F1.5", "P3"), the name of a
        /// function head, the sign of a compare head; "" for lines and empty cells. A relayType
        /// other than 0 gives only cells of that kind; a selIndex of 0 or more only operands of
        /// the Set page instruction it names.
        /// </summary>
        public string LadToStr(byte[] mem, int x, int y, byte relayType, int selIndex)
        {
            int pos = x * 105 + y * 7;
            int kind = mem[pos + 1] & 0xF0;
            if (relayType != 0 && kind != relayType)
                return "";
            if (selIndex >= 0)
            {
                int head = x * 105 + LadCmdFirstPost(mem, x, y * 7);
                if (kind != 0x80 || selIndex >= SetCmdNames.Length
                    || CodeTransfer.Dll_GetCmdNameFromCode(BitConverter.ToUInt16(mem, head + 3)) != SetCmdNames[selIndex])
                    return "";
            }
            switch (kind)
            {
                case 0x40:
                    return CodeTransfer.Dll_GetCmdNameFromCode(BitConverter.ToUInt16(mem, pos + 3));
                case 0xE0:
                    int op = BitConverter.ToUInt16(mem, pos + 3);
                    return CodeTransfer.GetCmpName(CodeTransfer.Dll_GetOPCmdFromCode(op)) ?? CodeTransfer.Dll_GetCmdNameFromCode(op);
                case 0x10: case 0x20: case 0x30: case 0x80: case 0xB0: case 0xC0:
                    return DeviceText(mem, pos, y == 14);
            }
            return "";
        }

        /// <summary>
        /// The device or constant of a cell. A 32-bit constant keeps its low half here and its
        /// high half in the next cell (kind 0x90, same relay name); byte 6 bit 0 marks it signed.
        /// </summary>
        private static string DeviceText(byte[] mem, int pos, bool lastCell)
        {
            int relay = mem[pos + 2] & 0xEF;
            uint value = BitConverter.ToUInt16(mem, pos + 3);
            bool signed = (mem[pos + 6] & 1) == 1;
            if ((relay == 3 || relay == 4) && !lastCell && (mem[pos + 8] & 0xF0) == 0x90 && (mem[pos + 9] & 0xEF) == relay)
            {
                value |= (uint)BitConverter.ToUInt16(mem, pos + 10) << 16;
                if (relay == 3)
                    return "F" + BitConverter.ToSingle(BitConverter.GetBytes(value), 0).ToString(CultureInfo.InvariantCulture);
                return "K" + (signed ? ((int)value).ToString() : value.ToString());
            }
            if (relay == 4)
                return "K" + (signed ? ((short)value).ToString() : value.ToString());
            string text = GetDeviceName((byte)relay) + value;
            if ((mem[pos + 1] & 0xF0) == 0x80 && (mem[pos + 1] & 0x0F) != 0)
                text = "K" + (mem[pos + 1] & 0x0F) + text;
            if ((mem[pos] & 0x40) != 0)
                text += "V" + mem[pos + 5];
            else if ((mem[pos] & 0x80) != 0)
                text += "Z" + mem[pos + 5];
            return text;
        }

        /// <summary>
        /// The column (byte offset) of the head of the box that covers cell (x, y), y a byte
        /// offset in a 105-byte row; y itself when the cell is no operand.
        /// </summary>
        public int LadCmdFirstPost(byte[] mem, int x, int y)
        {
            while (y >= 7 && ((mem[x * 105 + y + 1] & 0xF0) == 0x80 || (mem[x * 105 + y + 1] & 0xF0) == 0x90))
                y -= 7;
            return y;
        }
    }
}
