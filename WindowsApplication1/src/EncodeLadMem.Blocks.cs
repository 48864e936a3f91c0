/*
 * Converts decoded PLC instructions into ladder-diagram cells in the shared byte grid
 * Outer.plcTask.EncodeData.ladmem. In that grid the cell at row x and column y starts at byte x *
 * Outer.maxlength + y, and each cell is 7 bytes wide. The Parse methods read and update the block
 * descriptors ladptr[0] and ladptr[1], and the stack formed by mpx and mpy with mppt as its top
 * index. ANB and ORB move or pad the cells of those two blocks and then call Erase_ldcmd. INV, NP
 * and PN write one cell at ladptr[0] and advance it one cell, while END, MC, TMR, CNT and the
 * operand-heavy parsers take their start column from endfunpro and finish with LineCmtFillin.
 * Every false return comes with MainData.ladderErrorfg set to true.
 */
using System;
using System.Windows.Forms;
namespace WindowsApplication1
{
    internal partial class ConvertLadder
    {
        private partial class EncodeLadMem
        {
            /// <summary>
            /// Appends the block in ladptr[0] to the right of the block in ladptr[1], row by row.
            /// It then widens and lengthens ladptr[1] to cover the result and calls Erase_ldcmd.
            /// OpCode, CmdIndex, CodeData and CodeLen are not read.
            /// </summary>
            protected bool ParseANB(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                int i, j, newRight = 0;
                int mem_loc0 = -1, mem_loc1 = -1;
                // Two blocks are required, so a ladbknum of 0 or 1 sets the error flag before
                // anything in the grid is touched.
                if (Outer.ladptr[0].ladbknum <= 1)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                // Looks at byte 1 of the cell that starts at ladptr[1]'s UR_y on row UR_x. If that
                // byte's high nibble is neither 0 nor 0x60, or testspace rejects the spot, the
                // join target moves down one row. Otherwise the target stays at ladptr[1]'s UR_x
                // and UR_y.
                if ((((Outer.plcTask.EncodeData.ladmem[Outer.ladptr[1].UR_x
                    * Outer.maxlength + Outer.ladptr[1].UR_y + 1] & 0xf0) != 0)
                    && ((Outer.plcTask.EncodeData.ladmem[Outer.ladptr[1].UR_x
                    * Outer.maxlength + Outer.ladptr[1].UR_y + 1] & 0xf0) != 0x60))
                    || !Outer.testspace(Outer.ladptr[1].UR_x, Outer.ladptr[1].UR_y))
                {
                    mem_loc1 = Outer.ladptr[1].UR_x + 1;
                    // mem_loc1 - 1 is ladptr[1]'s original UR_x, so this clears the 0x10 bit in
                    // byte 2 of column 0 on that row.
                    Outer.plcTask.EncodeData.ladmem[(mem_loc1 - 1) * Outer.maxlength + 2] &= 0xef;
                    // When block 0 starts at or above the new target row, its rows are shifted
                    // down so that it begins at mem_loc1 + 1, and exactly the vacated rows are
                    // cleared. For example, UR_x 2, DL_x 3 and mem_loc1 3 copy rows 2 and 3 to
                    // rows 4 and 5, clear rows 2 and 3, and set UR_x to 4 and DL_x to 5.
                    // Array.Copy treats overlapping ranges as if the source were buffered first.
                    if (Outer.ladptr[0].UR_x <= mem_loc1)
                    {
                        Array.Copy(Outer.plcTask.EncodeData.ladmem, Outer.ladptr[0].UR_x * Outer.maxlength
                            , Outer.plcTask.EncodeData.ladmem, (mem_loc1 + 1) * Outer.maxlength
                            , (Outer.ladptr[0].DL_x - Outer.ladptr[0].UR_x + 1) * Outer.maxlength);
                        Array.Clear(Outer.plcTask.EncodeData.ladmem, Outer.ladptr[0].UR_x * Outer.maxlength, (mem_loc1 + 1 - Outer.ladptr[0].UR_x) * Outer.maxlength);
                        Outer.ladptr[0].DL_x += mem_loc1 + 1 - Outer.ladptr[0].UR_x;
                        Outer.ladptr[0].UR_x = mem_loc1 + 1;
                    }
                    // Sets the 0x10 bit on ladptr[1]'s old first row at its end column. This has
                    // to happen before UR_x is moved to the new row on the next line.
                    Outer.plcTask.EncodeData.ladmem[Outer.ladptr[1].UR_x * Outer.maxlength + Outer.ladptr[1].UR_y + 2] |= 0x10;
                    Outer.ladptr[1].UR_x = mem_loc1;
                    // DL_x only grows here, so a block already reaching below mem_loc1 keeps its
                    // extent.
                    if (Outer.ladptr[1].DL_x <= mem_loc1)
                        Outer.ladptr[1].DL_x = mem_loc1;
                    mem_loc0 = Outer.ladptr[1].UR_y;
                }
                else
                {
                    mem_loc1 = Outer.ladptr[1].UR_x;
                    mem_loc0 = Outer.ladptr[1].UR_y;
                }
                // The merged width is computed up front because ladptr[1].UR_y must keep its old
                // value throughout the copy loop; it is stored only after the loop. For example,
                // widths of 14 and 7 give 21.
                newRight = Outer.ladptr[1].UR_y + Outer.ladptr[0].UR_y;
                // Scans upward for the lowest row of block 0 whose column-0 cell has a nonzero
                // high nibble in byte 1. If no row has one, the loop leaves i, and so mem_endx, at
                // UR_x - 1, and no row gets the join marks below.
                for (i = Outer.ladptr[0].DL_x; i >= Outer.ladptr[0].UR_x; i--)
                {
                    if ((Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + 1] & 0xf0) != 0)
                        break;
                }
                int mem_endx = i;
                // Each row of block 0, bytes 0 through UR_y + 2, is written to the target row
                // starting at ladptr[1].UR_y. Every source byte is zeroed after it is read, so
                // block 0's old rows end up empty. Each source row moves the target down one row.
                for (i = Outer.ladptr[0].UR_x; i <= Outer.ladptr[0].DL_x; i++)
                {
                    for (j = 0; j <= Outer.ladptr[0].UR_y + 2; j++)
                    {
                        // Byte 2 of the first copied cell is ORed into the target instead of
                        // replacing it, so bits already set there stay.
                        if (j == 2)
                        {
                            Outer.plcTask.EncodeData.ladmem[mem_loc1 * Outer.maxlength + mem_loc0 + 2] &= 0xef;
                            Outer.plcTask.EncodeData.ladmem[mem_loc1 * Outer.maxlength + mem_loc0]
                                |= Outer.plcTask.EncodeData.ladmem[Outer.maxlength * i + j];
                            // On rows below the first target row, that merged byte 2 loses its
                            // high nibble when it is exactly 0x10 and the same byte on the row
                            // above has an empty high nibble.
                            if (mem_loc1 > Outer.ladptr[1].UR_x)
                            {
                                if ((Outer.plcTask.EncodeData.ladmem[mem_loc1 * Outer.maxlength + mem_loc0] & 0xf0) == 0x10
                                    && (Outer.plcTask.EncodeData.ladmem[(mem_loc1 - 1) * Outer.maxlength + mem_loc0] & 0xf0) == 0)
                                    Outer.plcTask.EncodeData.ladmem[mem_loc1 * Outer.maxlength + mem_loc0] &= 0x0f;
                            }
                        }
                        else
                            Outer.plcTask.EncodeData.ladmem[mem_loc1 * Outer.maxlength + mem_loc0]
                                = Outer.plcTask.EncodeData.ladmem[Outer.maxlength * i + j];
                        Outer.plcTask.EncodeData.ladmem[Outer.maxlength * i + j] = 0;
                        mem_loc0++;
                    }
                    // Rows above mem_endx get marks at the join column: a 0x60 kind in byte 1 if
                    // that nibble was empty, plus the 0x10 bit set in byte 2. The last occupied
                    // row and any empty rows after it get neither.
                    if (i < mem_endx)
                    {
                        if ((Outer.plcTask.EncodeData.ladmem[mem_loc1 * Outer.maxlength + Outer.ladptr[1].UR_y + 1]
                            & 0xf0) == 0)
                            Outer.plcTask.EncodeData.ladmem[mem_loc1 * Outer.maxlength + Outer.ladptr[1].UR_y + 1] |= 0x60;
                        Outer.plcTask.EncodeData.ladmem[mem_loc1 * Outer.maxlength + Outer.ladptr[1].UR_y + 2] &= 0xef;
                        Outer.plcTask.EncodeData.ladmem[mem_loc1 * Outer.maxlength + Outer.ladptr[1].UR_y + 2] |= 0x10;
                    }
                    // After the inner loop, mem_loc0 equals ladptr[1].UR_y + ladptr[0].UR_y + 3,
                    // so the column passed here is the join column. For example, 14 + 7 + 3 = 24,
                    // and 24 - 7 - 3 = 14.
                    Outer.plcTask.LadderWnd.ladmemcorstate(mem_loc1, mem_loc0 - Outer.ladptr[0].UR_y - 3, Outer.maxlength
                        , ref Outer.plcTask.EncodeData.ladmem, MainData.ladmemline - 1);
                    mem_loc1++;
                    mem_loc0 = Outer.ladptr[1].UR_y;
                }
                Outer.ladptr[1].UR_y = newRight;
                // Clears the 0x10 bit in column-0 byte 2 from ladptr[1].DL_x up to, but not
                // including, ladptr[0].DL_x. ladptr[0].DL_x still holds block 0's last row,
                // shifted if the rows were moved.
                for (i = Outer.ladptr[1].DL_x; i < Outer.ladptr[0].DL_x; i++)
                {
                    Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + 2] &= 0xef;
                }
                // mem_loc1 ends one past the last row written, so DL_x is extended to cover every
                // copied row.
                if (Outer.ladptr[1].DL_x < (mem_loc1 - 1))
                {
                    Outer.ladptr[1].DL_x = mem_loc1 - 1;
                }
                Outer.Erase_ldcmd();
                return true;
            }
            /// <summary>
            /// Combines the two blocks by padding the rows of the narrower one out to the wider
            /// one's UR_y. It then calls OR_vline and has ladptr[1] take the shared width together
            /// with ladptr[0]'s DL_x and DL_y. The code arguments are not read.
            /// </summary>
            protected bool ParseORB(int OpCode, int CmdIndex
                , byte[] CodeData	, int CodeLen)
            {
                int i, j, k;
                int LorR = 0;
                bool isNpPn, fill;
                if (Outer.ladptr[0].ladbknum <= 1)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                // LorR first records which block is wider: it is 1 when ladptr[0].UR_y is larger.
                // It is then reused to hold the wider UR_y, which becomes the shared width. With
                // equal widths the second branch runs, and its column loop has nothing to do.
                LorR = Outer.ladptr[0].UR_y > Outer.ladptr[1].UR_y ? 1 : 0;
                if (LorR == 1)
                {
                    LorR = Outer.ladptr[0].UR_y;
                    for (i = Outer.ladptr[1].UR_x; i <= Outer.ladptr[1].DL_x; i++)
                    {
                        // On each padded row, carries the 0x10 bit from byte 2 at the narrow
                        // block's end column to byte 2 at the wide block's end column.
                        if ((Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + Outer.ladptr[1].UR_y + 2] & 0x10) == 0x10)
                            Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + Outer.ladptr[0].UR_y + 2] |= 0x10;
                        // Walks the gap one 7-byte cell at a time and decides whether to fill or
                        // clear each cell from the kind of the cell to its left, at j - 7.
                        for (j = Outer.ladptr[1].UR_y; j < Outer.ladptr[0].UR_y; j += 7)
                        {
                            k = Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + (j - 7) + 1];
                            isNpPn = LadderForm.IsRelayNP_PN(Outer.plcTask.EncodeData.ladmem, i * Outer.maxlength + (j - 7));
                            // A left neighbour of any listed kind, or one that IsRelayNP_PN
                            // accepts, turns this cell into a filler. A filled cell gets kind
                            // 0x50, which is itself listed, so once one cell in a row's gap is
                            // filled, every later cell in that gap is filled too.
                            switch ((byte)(k & 0xf0))
                            {
                                case 0x10:
                                case 0x20:
                                case 0xb0:
                                case 0xc0:
                                case 0xd0:
                                case 0x50:
                                case 0x80:
                                case 0x90:
                                    fill = true;
                                    break;
                                default:
                                    fill = isNpPn;
                                    break;
                            }
                            if (fill)
                            {
                                // These four steps leave byte 1 as 0x52 whatever it held before:
                                // low nibble 2 and high nibble 0x50. The 0x10 bit in byte 2 is
                                // then cleared.
                                Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + j + 1] &= 0xf0;
                                Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + j + 1] |= 2;
                                Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + j + 1] &= 0x0f;
                                Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + j + 1] |= 0x50;
                                Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + j + 2] &= 0xef;
                            }
                            else
                                Array.Clear(Outer.plcTask.EncodeData.ladmem, i * Outer.maxlength + j, 5);
                        }
                    }
                }
                else if (LorR == 0)
                {
                    // Mirror of the branch above: block 0's rows are padded out to ladptr[1].UR_y,
                    // using the same fill rule.
                    LorR = Outer.ladptr[1].UR_y;
                    for (i = Outer.ladptr[0].UR_x; i <= Outer.ladptr[0].DL_x; i++)
                    {
                        if ((Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + Outer.ladptr[0].UR_y + 2] & 0x10) == 0x10)
                            Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + Outer.ladptr[1].UR_y + 2] |= 0x10;
                        for (j = Outer.ladptr[0].UR_y; j < Outer.ladptr[1].UR_y; j += 7)
                        {
                            k = Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + (j - 7) + 1];
                            isNpPn = LadderForm.IsRelayNP_PN(Outer.plcTask.EncodeData.ladmem, i * Outer.maxlength + (j - 7));
                            switch ((byte)(k & 0xf0))
                            {
                                case 0x10:
                                case 0x20:
                                case 0xc0:
                                case 0xb0:
                                case 0xd0:
                                case 0x80:
                                case 0x90:
                                case 0x50:
                                    fill = true;
                                    break;
                                default:
                                    fill = isNpPn;
                                    break;
                            }
                            if (fill)
                            {
                                Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + j + 1] &= 0xf0;
                                Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + j + 1] |= 2;
                                Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + j + 1] &= 0x0f;
                                Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + j + 1] |= 0x50;
                                Outer.plcTask.EncodeData.ladmem[i * Outer.maxlength + j + 2] &= 0xef;
                            }
                            else
                                Array.Clear(Outer.plcTask.EncodeData.ladmem, i * Outer.maxlength + j, 5);
                        }
                    }
                    // Only this branch has to widen ladptr[0]; in the other branch its UR_y
                    // already equals LorR.
                    Outer.ladptr[0].UR_y = LorR;
                }
                // OR_vline runs while ladptr[1] still holds its own extent. Only afterwards does
                // ladptr[1] take block 0's DL_x and DL_y and the shared width.
                Outer.OR_vline();
                Outer.ladptr[1].DL_x = Outer.ladptr[0].DL_x;
                Outer.ladptr[1].DL_y = Outer.ladptr[0].DL_y;
                Outer.ladptr[1].UR_y = LorR;
                Outer.Erase_ldcmd();
                return true;
            }
            /// <summary>
            /// Pushes a position onto the stack formed by mpx and mpy. Because mppt must be below
            /// 10 beforehand, the top index after a push is at most 10. The code arguments are not
            /// read.
            /// </summary>
            protected bool ParseMPS(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                if (Outer.ladptr[0].ladbknum == 0
                    || Outer.mppt >= 10)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                // When UR_y has reached maxlength, the pushed entry is one row below the previous
                // top, in the same column, and block 0 is moved there with DL_x extended to
                // include it. The left-hand ++mppt is evaluated first, so mppt - 1 on the right
                // names the previous top.
                if (Outer.ladptr[0].UR_y != Outer.maxlength)
                {
                    Outer.mpy[++Outer.mppt] = Outer.ladptr[0].UR_y;
                    Outer.mpx[Outer.mppt] = Outer.ladptr[0].UR_x;
                }
                else
                {
                    Outer.mpy[++Outer.mppt] = Outer.mpy[Outer.mppt - 1];
                    Outer.mpx[Outer.mppt] = Outer.mpx[Outer.mppt - 1] + 1;
                    Outer.ladptr[0].UR_x = Outer.mpx[Outer.mppt];
                    Outer.ladptr[0].UR_y = Outer.mpy[Outer.mppt];
                    if (Outer.ladptr[0].DL_x < Outer.ladptr[0].UR_x)
                        Outer.ladptr[0].DL_x = Outer.ladptr[0].UR_x;
                }
                return true;
            }
            /// <summary>
            /// Moves ladptr[0] to the row that MPP_position leaves in MRD_x and to the column saved
            /// on top of the stack. It does not pop, so a later MRD or MPP reads the same entry.
            /// </summary>
            protected bool ParseMRD(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                Outer.MPP_position();
                Outer.ladptr[0].UR_x = Outer.MRD_x;
                Outer.ladptr[0].UR_y = Outer.mpy[Outer.mppt];
                return true;
            }
            /// <summary>
            /// Works like ParseMRD, but pops the entry by decrementing mppt. The decrement has to
            /// come after the read, or the position would come from the entry below.
            /// </summary>
            protected bool ParseMPP(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                Outer.MPP_position();
                Outer.ladptr[0].UR_x = Outer.MRD_x;
                Outer.ladptr[0].UR_y = Outer.mpy[Outer.mppt];
                Outer.mppt--;
                return true;
            }
            /// <summary>
            /// MulOutPro runs first; then a 0xd0 cell is written at ladptr[0]'s current spot and
            /// the block advances one cell. token is a new zero-filled array, so no operand bytes
            /// come from CodeData.
            /// </summary>
            protected bool ParseINV(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                byte[] token = new byte[6];
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                Outer.MulOutPro();
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, Outer.ladptr[0].UR_y
                , Outer.maxlength, 0xd0, token[0], token, 1);
                Outer.plcTask.LadderWnd.ladmemcorstate(Outer.ladptr[0].UR_x, Outer.ladptr[0].UR_y, Outer.maxlength
                    , ref Outer.plcTask.EncodeData.ladmem, MainData.ladmemline - 1);
                Outer.ladptr[0].UR_y += 7;
                return true;
            }
            /// <summary>
            /// Same steps as ParseINV, except the cell is written through FillinladmemExt with 1.
            /// ParsePN is identical apart from passing 2.
            /// </summary>
            protected bool ParseNP(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                byte[] token = new byte[6];
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                Outer.MulOutPro();
                Outer.FillinladmemExt(Outer.ladptr[0].UR_x, Outer.ladptr[0].UR_y
                , Outer.maxlength, 1, token[0]);	// Bit command,sets the opcode.
                Outer.plcTask.LadderWnd.ladmemcorstate(Outer.ladptr[0].UR_x, Outer.ladptr[0].UR_y, Outer.maxlength
                    , ref Outer.plcTask.EncodeData.ladmem, MainData.ladmemline - 1);
                Outer.ladptr[0].UR_y += 7;
                return true;
            }
            protected bool ParsePN(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                byte[] token = new byte[6];
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                Outer.MulOutPro();
                Outer.FillinladmemExt(Outer.ladptr[0].UR_x, Outer.ladptr[0].UR_y
                , Outer.maxlength, 2, token[0]);	// Bit command,sets the opcode.
                Outer.plcTask.LadderWnd.ladmemcorstate(Outer.ladptr[0].UR_x, Outer.ladptr[0].UR_y, Outer.maxlength
                    , ref Outer.plcTask.EncodeData.ladmem, MainData.ladmemline - 1);
                Outer.ladptr[0].UR_y += 7;
                return true;
            }
            /// <summary>
            /// UR_y is advanced one cell before LD_comd and endfunpro(1), and endfunpro returns the
            /// column for the 0x40 cell. There is no ladbknum check here. If the error flag is set
            /// after those calls, the method returns false before writing anything.
            /// </summary>
            protected bool ParseEND(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                int mem_ypnt;
                Outer.ladptr[0].UR_y += 7;
                Outer.LD_comd();
                mem_ypnt = Outer.endfunpro(1);
                if (MainData.ladderErrorfg == true)
                {
                    return false;
                }
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt
                    , Outer.maxlength, 0x40, 0, CodeData);
                Outer.LineCmtFillin();
                return true;
            }
            /// <summary>
            /// Writes a 0x40 cell at the column endfunpro returns, then one cell to the right an
            /// 0x80 cell of type 0xD filled from CodeData at offset 2. MulOutPro runs before the
            /// ladbknum check.
            /// </summary>
            protected bool ParseMC(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                int mem_ypnt;
                // For MCR, a new rung is opened with LD_comd before the output is
                // placed.
                if (CmdIndex == (int)TCmdSet.MCR)
                {
                    Outer.LD_comd();
                }
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                mem_ypnt = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg == true)
                {
                    return false;
                }
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt
                    , Outer.maxlength, 0x40, 0, CodeData);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt + 7, Outer.maxlength
                    , 0x80, 0xD, CodeData, 2);
                Outer.LineCmtFillin();
                return true;
            }
            /// <summary>
            /// Writes three cells starting at the column endfunpro returns: a 0x40 cell, an operand
            /// of type 7 filled from CodeData offset 2 at +7, and an operand filled from offset 4
            /// at +14. For example, a returned column of 35 puts them at 35, 42 and 49. MulOutPro
            /// runs before the ladbknum check.
            /// </summary>
            protected bool ParseTMR(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                int mem_ypnt;
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                mem_ypnt = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg == true)
                {
                    return false;
                }
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt
                    , Outer.maxlength, 0x40, 0, CodeData);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt + 7, Outer.maxlength
                    , 0x80, 7, CodeData, 2);
                // The third cell's operand kind depends on the opcode. It is 2 when it matches the
                // opcode from Dll_GetOPCode(20, OPD_D), and 4 otherwise. ParseCNT and ParseDCNT use
                // the same rule with 21 and 22.
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt + 14, Outer.maxlength,
                    0x80, (OpCode == CodeTransfer.Dll_GetOPCode(20, (int)OP_DEVICE_TYPE.OPD_D)) ? (byte)2 : (byte)4
                    , CodeData, 4);
                Outer.LineCmtFillin();
                return true;
            }
            /// <summary>
            /// Same layout as ParseTMR, except that the second cell has type 1.
            /// </summary>
            protected bool ParseCNT(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                int mem_ypnt;
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                mem_ypnt = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg == true)
                {
                    return false;
                }
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt
                    , Outer.maxlength, 0x40, 0, CodeData);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt + 7, Outer.maxlength
                    , 0x80, 1, CodeData, 2);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt + 14, Outer.maxlength
                    , 0x80, (OpCode == CodeTransfer.Dll_GetOPCode(21, (int)OP_DEVICE_TYPE.OPD_D)) ? (byte)2 : (byte)4
                    , CodeData, 4);
                Outer.LineCmtFillin();
                return true;
            }
            /// <summary>
            /// Writes four cells from the endfunpro column: a 0x40 cell, operand cells from offsets
            /// 2 and 4 at +7 and +14, and a fourth cell at +21 whose form depends on the opcode. A
            /// column of 28 gives 28, 35, 42 and 49.
            /// </summary>
            protected bool ParseDCNT(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                int mem_ypnt;
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                mem_ypnt = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg == true)
                {
                    return false;
                }
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt
                    , Outer.maxlength, 0x40, 0, CodeData);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt + 7, Outer.maxlength
                    , 0x80, 1, CodeData, 2);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt + 14, Outer.maxlength,
                    0x80, (OpCode == CodeTransfer.Dll_GetOPCode(22, (int)OP_DEVICE_TYPE.OPD_D)) ? (byte)2 : (byte)4
                    , CodeData, 4);
                // For the opcode matched against OPD_K, the fourth cell is filled as a 0x90 cell
                // from CodeData offset 6. For signed commands the signed mark goes on the third
                // cell at +14, not on this one.
                if (OpCode == CodeTransfer.Dll_GetOPCode(22, (int)OP_DEVICE_TYPE.OPD_K))
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt + 21, Outer.maxlength
                        , 0x90, 0x4, CodeData, 6);
                    if (LadderForm.Lad_IsSignedCmd(CodeTransfer.Dll_GetOPCmdFromCode(OpCode)))
                    {
                        Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, mem_ypnt + 14, Outer.maxlength, true);
                    }
                }
                else
                {
                    // For any other opcode, no operand bytes are copied into the fourth cell: only
                    // 0x90 is ORed into its byte 1 and 0x10 into its byte 0.
                    Outer.plcTask.EncodeData.ladmem[Outer.ladptr[0].UR_x * Outer.maxlength + mem_ypnt + 21 + 1] |= 0x90;
                    Outer.plcTask.EncodeData.ladmem[Outer.ladptr[0].UR_x * Outer.maxlength
                        + mem_ypnt + 21] |= 0x10;
                }
                Outer.LineCmtFillin();
                return true;
            }
            /// <summary>
            /// Writes a 0x40 cell and two operand cells. CodeData is read as 16-bit words: device
            /// types at offsets 2 and 6, and operand bytes from 4 and 8. The words for
            /// ModifyLadMemVZ and ModifyLadMemK come from offsets 10 and 12 for the first operand
            /// and from 14 and 16 for the second.
            /// </summary>
            protected bool ParseKVZ1_KVZ2(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                int mem_ypnt, Device;
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                mem_ypnt = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg == true)
                {
                    return false;
                }
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt
                    , Outer.maxlength, 0x40, 0, CodeData);
                // DeviceType2RelayName maps the device word to the byte stored as the cell's type.
                // Fillinladmem, ModifyLadMemVZ and ModifyLadMemK then all work on the same cell at
                // +7.
                Device = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt + 7, Outer.maxlength
                    , 0x80, (byte)Device, CodeData, 4);
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, mem_ypnt + 7, Outer.maxlength
                    , System.BitConverter.ToUInt16(CodeData, 10));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, mem_ypnt + 7, Outer.maxlength
                    , System.BitConverter.ToUInt16(CodeData, 12));
                // Only the first operand can get the signed mark, and only when its mapped type is
                // 4 and the command counts as signed.
                if (Device == 4)
                {
                    if (LadderForm.Lad_IsSignedCmd(CodeTransfer.Dll_GetOPCmdFromCode(OpCode)))
                    {
                        Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, mem_ypnt + 7, Outer.maxlength, true);
                    }
                }    
                Device = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt + 14, Outer.maxlength
                    , 0x80, (byte)Device, CodeData, 8);
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, mem_ypnt + 14, Outer.maxlength
                    , System.BitConverter.ToUInt16(CodeData, 14));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, mem_ypnt + 14, Outer.maxlength
                    , System.BitConverter.ToUInt16(CodeData, 16));
                Outer.LineCmtFillin();
                return true;
            }
            /// <summary>
            /// Variant in which each operand spans two cells. From the endfunpro column m, the 0x40
            /// cell sits at m, the first operand at m+7 and m+14, and the second at m+21 and m+28.
            /// Both branches below advance mem_ypnt by 14 so that this spacing holds.
            /// </summary>
            protected bool ParseDKVZ1_KVZ2(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                int mem_ypnt, Device;
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                mem_ypnt = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg == true)
                {
                    return false;
                }
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt
                    , Outer.maxlength, 0x40, 0, CodeData);
                mem_ypnt += 7;
                Device = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength);
                // When the first operand maps to type 4, its two cells take their bytes from
                // offsets 10 and 12, as an 0x80 cell and then an 0x90 cell, with no VZ or K words
                // applied. Otherwise the first cell is filled from offset 4 with the VZ and K
                // words, and the second cell is marked with ModifyLadMem32bs.
                if (Device == 4)
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                        , 0x80, (byte)Device, CodeData, 10);
                    mem_ypnt += 7;
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                        , 0x90, (byte)Device, CodeData, 12);
                    mem_ypnt += 7;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                        , 0x80, (byte)Device, CodeData, 4);
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                        , System.BitConverter.ToUInt16(CodeData, 10));
                    Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                        , System.BitConverter.ToUInt16(CodeData, 12));
                    mem_ypnt += 7;
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength);
                    mem_ypnt += 7;
                }
                // The second operand always uses the non-4 layout: D_Hex mark, fill from offset 8,
                // VZ and K words from 14 and 16, then a 32bs mark on its second cell.
                Device = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                    , 0x80, (byte)Device, CodeData, 8);
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                    , System.BitConverter.ToUInt16(CodeData, 14));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                    , System.BitConverter.ToUInt16(CodeData, 16));
                mem_ypnt += 7;
                Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength);
                Outer.LineCmtFillin();
                return true;
            }
            /// <summary>
            /// Uses the same cell layout as ParseDKVZ1_KVZ2. The type-4 branch differs: a word at
            /// offset 4 equal to OPD_F switches the stored type to OPD_F's mapped value, and a
            /// signed command marks the first cell before it is filled.
            /// </summary>
            protected bool ParseDKFVZ1_KVZ2(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                int mem_ypnt, Device;
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                mem_ypnt = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg == true)
                {
                    return false;
                }
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt
                    , Outer.maxlength, 0x40, 0, CodeData);
                mem_ypnt += 7;
                Device = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength);
                if (Device == 4)
                {
                    if (System.BitConverter.ToUInt16(CodeData, 4) == (int)OP_DEVICE_TYPE.OPD_F)
                        Device = ConvertLadder.DeviceType2RelayName(OP_DEVICE_TYPE.OPD_F);
                    if (LadderForm.Lad_IsSignedCmd(CodeTransfer.Dll_GetOPCmdFromCode(OpCode)))
                    {
                        Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength, true);
                    }
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                        , 0x80, (byte)Device, CodeData, 10);
                    mem_ypnt += 7;
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                        , 0x90, (byte)Device, CodeData, 12);
                    mem_ypnt += 7;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                        , 0x80, (byte)Device, CodeData, 4);
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                        , System.BitConverter.ToUInt16(CodeData, 10));
                    Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                        , System.BitConverter.ToUInt16(CodeData, 12));
                    mem_ypnt += 7;
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength);
                    mem_ypnt += 7;
                }
                Device = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                    , 0x80, (byte)Device, CodeData, 8);
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                    , System.BitConverter.ToUInt16(CodeData, 14));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                    , System.BitConverter.ToUInt16(CodeData, 16));
                mem_ypnt += 7;
                Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength);
                Outer.LineCmtFillin();
                return true;
            }
            /// <summary>
            /// Opens a new rung with LD_comd and writes at ladptr[0]'s current column instead of a
            /// column from endfunpro. It writes an 0xE0 cell followed by two operand cells, using
            /// the same CodeData offsets as ParseKVZ1_KVZ2.
            /// </summary>
            protected bool ParseLDe(int OpCode, int CmdIndex
                , byte[] CodeData, int CodeLen)
            {
                int mem_ypnt, Device;
                Outer.LD_comd();
                mem_ypnt = Outer.ladptr[0].UR_y;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                    , 0xE0, 0, CodeData);
                mem_ypnt += 7;
                Device = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                // Here each operand is marked signed whenever its mapped type is 4, without the
                // signed-command test that the other parsers apply, and the mark is set before the
                // fill.
                if (Device == 4)
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength, true);
                }
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                    , 0x80, (byte)Device, CodeData, 4);
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                    , System.BitConverter.ToUInt16(CodeData, 10));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                    , System.BitConverter.ToUInt16(CodeData, 12));
                mem_ypnt += 7;
                Device = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                if (Device == 4)
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength, true);
                }
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                    , 0x80, (byte)Device, CodeData, 8);
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                    , System.BitConverter.ToUInt16(CodeData, 14));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, mem_ypnt, Outer.maxlength
                    , System.BitConverter.ToUInt16(CodeData, 16));
                // Advances past all three cells, 3 × 7 = 21 columns, so the next instruction lands
                // after the second operand.
                Outer.ladptr[0].UR_y += 21;
                return true;
            }
        }
    }
}
