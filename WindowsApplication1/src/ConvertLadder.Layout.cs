/*
 * Lays out ladder diagrams in the shared byte grid plcTask.EncodeData.ladmem. Each grid row is
 * maxlength bytes wide and each cell takes 7 bytes; the code tests the upper nibble of a cell's
 * byte 1 against kind codes such as 0x30 to 0x90, and treats its low nibble and bit 0x10 of byte 2
 * as link flags. ladderrange scans instruction code to size one rung. LD_comd, MulOutPro,
 * MPP_position, OR_vline and endfunpro move the current block kept in ladptr[0] and draw into the
 * grid, while the Fillinladmem and ModifyLadMem writers set single cell fields. savetoladder runs
 * the realignment passes, copies non-empty 105-byte row slices into LadderMemory, pops the block
 * and clears the grid. MainData.ladderErrorfg is shared state: once it is set, ladderrange stops
 * and both Fillin writers do nothing.
 */
using System;
using System.Collections.Specialized;

namespace WindowsApplication1
{
    partial class ConvertLadder
    {
        /// <summary>
        /// Measures one rung starting at codept and returns its grid width in ladmem bytes, never
        /// less than 105. It also sets ladstartpt and ladendpt to the code span of the rung. Each
        /// cell is 7 bytes wide, so 105 bytes hold 15 cells.
        /// </summary>
        int ladderrange(byte[] regcode, uint maxsize)
        {
            // curordno counts blocks opened before the first output, and ornameno counts blocks
            // opened after it. outputFound switches the scan into its second phase.
            byte curordno, outputFound, ornameno;
            int[] ldlength;
            int[] outlength;
            // ldlength and outlength are indexed by block depth (count). mpsld is the BMPS stack,
            // indexed by counter. Only the second phase grows the first two arrays, by 64 at a
            // time; the first phase stops with an error at depth 63 instead.
            int LengthBound = 64, mpsbound = 11;
            curordno = 0;
            outputFound = 0;
            ornameno = 0;

            ldlength = new int[LengthBound];
            outlength = new int[LengthBound];
            int[] mpsld = new int[mpsbound];
            int count = 0;
            for (; count < LengthBound; count++)
            {
                ldlength[count] = 0;
                outlength[count] = 0;
            }
            int length;
            count = 0;
            for (; count < mpsbound; count++)
            {
                mpsld[count] = 0;
            }
            // Both stack pointers start at -1 for an empty stack, so the first push writes index
            // 0.
            count = -1;
            int counter = -1;
            int cmdindex;
            uint cmd_len;
            int func_ref = 0;
            // Both span ends start at the first non-NOP instruction. The span stays empty until an
            // output, an end instruction or the end of the buffer moves ladendpt.
            codept = (uint)CodeTransfer.GetNextNotNOPCodePos(regcode, (int)maxsize, codept);
            ladstartpt = codept;
            ladendpt = codept;
            // The loop ends on a break, on the error flag or at the end of the buffer.
            while (codept < maxsize && !MainData.ladderErrorfg) // QTVer1.89h 20170324 防止多余的Length从非梯形图单元中跨出
            {
                // func_ref is the instruction's first 16 bits. cmd_len, taken from the same code,
                // is how far codept advances when no branch breaks.
                func_ref = BitConverter.ToUInt16(regcode, (int)codept);
                cmdindex = CodeTransfer.Dll_CmdIndexCatchFromCode((ushort)func_ref);
                cmd_len = (uint)CodeTransfer.Dll_GetCmdLenFromCode(func_ref);
                // An index of 162 or more sets the error flag without advancing codept, so the
                // while condition ends the loop on the next test.
                if (cmdindex < 162)
                {
                    // outputFound stays 0 until the first output of the rung has been measured.
                    // After that the else branch decides how far the rung extends.
                    if (outputFound == 0)                 //计算本列最左边方框的长度，放在其中
                    {
                        // These indexes open a new block one cell (7 bytes) wide and raise both
                        // the depth and curordno.
                        if (cmdindex == 0 || cmdindex == 1 || cmdindex == 78 || cmdindex == 79 || cmdindex == 131 || cmdindex == 132)
                        {
                            // Capping the depth at 63 keeps count inside the 64 initial slots,
                            // because the first phase never reallocates.
                            if (count < 63)
                            {
                                curordno++;
                                count++;
                                ldlength[count] += 7;
                            }
                            else
                            {
                                MainData.ladderErrorfg = true;
                                break;
                            }
                        }
                        else if (cmdindex >= (int)TCmdSet.LDe && cmdindex <= (int)TCmdSet.DLDge)
                        {
                            if (count < 63)
                            {
                                curordno++;
                                count++;
                                if (cmdindex % 2 == 1)
                                    ldlength[count] += 35;
                                else
                                    ldlength[count] += 21;
                            }
                            else
                            {
                                MainData.ladderErrorfg = true;
                                break;
                            }
                        }
                        else if (cmdindex >= (int)TCmdSet.ORe && cmdindex <= (int)TCmdSet.DORge)
                        {
                            if (cmdindex % 2 == 1)
                            {
                                if (ldlength[count] < 35)
                                    ldlength[count] = 35;
                            }
                            else
                            {
                                if (ldlength[count] < 21)
                                    ldlength[count] += 21;
                            }
                        }
                        else if (cmdindex == 2 || cmdindex == 3 || cmdindex == 80 || cmdindex == 81 || cmdindex == 133 || cmdindex == 134)
                        {
                            if (count >= 0)
                                ldlength[count] += 7;
                            else
                            {
                                MainData.ladderErrorfg = true;
                                break;
                            }
                        }
                        else if (cmdindex >= (int)TCmdSet.ANDe && cmdindex <= (int)TCmdSet.DANDge)
                        {
                            if (cmdindex % 2 == 1)
                                ldlength[count] += 35;
                            else
                                ldlength[count] += 21;
                        }
                        else if (cmdindex == (int)TCmdSet.INV)
                        {
                            ldlength[count] += 7;
                        }
                        else if (cmdindex == (int)TCmdSet.NP)
                        {
                            ldlength[count] += 7;
                        }
                        else if (cmdindex == (int)TCmdSet.PN)
                        {
                            ldlength[count] += 7;
                        }
                        else if (cmdindex == (int)TCmdSet.BMPS)
                        {
                            if (counter == mpsbound - 1)
                            {
                                mpsld = MpsLengthMemRealloc(mpsld, mpsbound);
                                mpsbound += 11;
                            }
                            counter = counter + 1;
                            mpsld[counter] = ldlength[count];
                            if (curordno != 1)
                            {
                                MainData.ladderErrorfg = true;
                                break;
                            }
                        }
                        else if (cmdindex == (int)TCmdSet.BMRD)
                        {
                            if (count != -1 && counter != -1)
                            {
                                ldlength[count] = mpsld[counter];
                            }
                        }
                        else if (cmdindex == (int)TCmdSet.BMPP)
                        {
                            if (count != -1 && counter != -1)
                            {
                                ldlength[count] = mpsld[counter];
                                counter--;
                            }
                        }
                        else if (cmdindex == 18 || cmdindex == 19 || (cmdindex >= 26 && cmdindex <= 32) ||
                                 cmdindex == 143 || cmdindex == 8 || cmdindex == 9)
                        {
                            // These instructions end the rung. They are only valid when no block
                            // is open, and ladendpt then includes the instruction itself.
                            if (curordno >= 1)
                            {
                                MainData.ladderErrorfg = true;
                                break;
                            }
                            ladendpt = codept + cmd_len;
                            break;
                        }
                        else if (cmdindex == 6 || cmdindex == 7 ||
                                 (cmdindex >= 137 && cmdindex <= 141) ||
                                 (cmdindex >= 17 && cmdindex <= 77) ||
                                 (cmdindex >= 122 && cmdindex <= 130) ||
                                 (cmdindex >= 142 && cmdindex <= 146) ||
                                 (cmdindex >= 149 && cmdindex <= 160))
                        {
                            int sourcecellwide;
                            // outlength at the current depth becomes the larger of itself and
                            // ldlength plus the output's width: 1 cell for 6/137, 2 cells for
                            // 7/138, otherwise GetCellWideByCmdIndex cells. For example, with
                            // ldlength[0]=28 and a width of 3, outlength[0] is at least 49.
                            if (cmdindex == 6 || cmdindex == 137)
                            {
                                if (count >= 0)
                                    if (outlength[count] < ldlength[count] + 7)
                                        outlength[count] = ldlength[count] + 7;
                            }
                            else if (cmdindex == 7 || cmdindex == 138)
                            {
                                if (count >= 0)
                                    if (outlength[count] < ldlength[count] + 14)
                                        outlength[count] = ldlength[count] + 14;
                            }
                            else
                            {
                                sourcecellwide = CodeTransfer.GetCellWideByCmdIndex(cmdindex);
                                if (count >= 0)
                                    if (outlength[count] < ldlength[count] + sourcecellwide * 7)
                                        outlength[count] = ldlength[count] + sourcecellwide * 7;
                            }
                            // An output is accepted only at depth one. ladendpt then moves past it
                            // and outputFound switches to the second phase.
                            if (curordno != 1)
                            {
                                MainData.ladderErrorfg = true;
                                break;
                            }
                            ladendpt = codept + cmd_len;
                            outputFound = 1;
                        }
                        else if (cmdindex == (int)TCmdSet.ANB || cmdindex == (int)TCmdSet.ORB)
                        {
                            if (count > 0)
                            {
                                if (cmdindex == (int)TCmdSet.ANB)
                                {
                                    ldlength[count - 1] = ldlength[count - 1] + ldlength[count];
                                }
                                else
                                {
                                    if (ldlength[count - 1] < ldlength[count])
                                        ldlength[count - 1] = ldlength[count];
                                }
                                ldlength[count] = 0;
                                outlength[count] = 0;
                                count--;
                            }
                            if (curordno >= 2)
                                curordno--;
                            else
                            {
                                MainData.ladderErrorfg = true;
                                break;
                            }
                        }
                    }
                    else                                        //下面逻辑分析是需要的，到这才发现进过程序
                    {
                        // These indexes stop the scan without moving ladendpt, which leaves the
                        // instruction for the next rung. The pushed 105 entries sit at the next
                        // depth.
                        if (cmdindex == 18 || cmdindex == 19 || (cmdindex >= 26 && cmdindex <= 32))
                        {
                            if (count == LengthBound - 1)
                            {
                                ldlength = LengthMemRealloc(ldlength, LengthBound);
                                outlength = OutLengthMemRealloc(outlength, LengthBound);
                                LengthBound += 64;
                            }
                            count = count + 1;
                            ldlength[count] = 105;
                            outlength[count] = 105;
                            break;
                        }
                        else if (cmdindex == 6 || cmdindex == 7 ||
                                 (cmdindex >= 137 && cmdindex <= 141) ||
                                 (cmdindex >= 17 && cmdindex <= 77) ||
                                 (cmdindex >= 122 && cmdindex <= 130) ||
                                 (cmdindex >= 142 && cmdindex <= 146) ||
                                 (cmdindex >= 149 && cmdindex <= 160))
                        {
                            int sourcecellwide;
                            // A further output widens outlength the same way.
                            if (cmdindex == 6 || cmdindex == 137)
                            {
                                if (outlength[count] < ldlength[count] + 7)
                                    outlength[count] = ldlength[count] + 7;
                            }
                            else if (cmdindex == 7 || cmdindex == 138)
                            {
                                if (outlength[count] < ldlength[count] + 14)
                                    outlength[count] = ldlength[count] + 14;
                            }
                            else
                            {
                                sourcecellwide = CodeTransfer.GetCellWideByCmdIndex(cmdindex);
                                if (outlength[count] < ldlength[count] + sourcecellwide * 7)
                                    outlength[count] = ldlength[count] + sourcecellwide * 7;
                            }
                            // A further output is kept in the same rung only while no new block is
                            // open (curordno 1, ornameno 0); otherwise the scan stops before it.
                            if (curordno == 1 && ornameno == 0)
                            {
                                ladendpt = codept + cmd_len;
                            }
                            else
                                break;
                        }
                        else if (cmdindex == 9 || cmdindex == 8)
                        {
                            break;
                        }
                        else if (cmdindex == (int)TCmdSet.BMPS)
                        {
                            if (counter == mpsbound - 1)
                            {
                                mpsld = MpsLengthMemRealloc(mpsld, mpsbound);
                                mpsbound += 11;
                            }
                            counter = counter + 1;
                            mpsld[counter] = ldlength[count];
                        }
                        else if (cmdindex == (int)TCmdSet.BMRD)
                        {
                            ldlength[count] = mpsld[counter];
                        }
                        else if (cmdindex == (int)TCmdSet.BMPP)
                        {
                            ldlength[count] = mpsld[counter];
                            counter--;
                        }
                        else if (cmdindex == 0 || cmdindex == 1 || cmdindex == 78 || cmdindex == 79 || cmdindex == 131 || cmdindex == 132)
                        {
                            if (count == LengthBound - 1)
                            {
                                ldlength = LengthMemRealloc(ldlength, LengthBound);
                                outlength = OutLengthMemRealloc(outlength, LengthBound);
                                LengthBound += 64;
                            }
                            count = count + 1;
                            ldlength[count] = 7;
                            ornameno++;
                        }
                        else if (cmdindex >= (int)TCmdSet.LDe && cmdindex <= (int)TCmdSet.DLDge)
                        {
                            if (count == LengthBound - 1)
                            {
                                ldlength = LengthMemRealloc(ldlength, LengthBound);
                                outlength = OutLengthMemRealloc(outlength, LengthBound);
                                LengthBound += 64;
                            }
                            // The assignment inside the index raises the depth and writes the new
                            // slot in one step.
                            if (cmdindex % 2 == 1)
                                ldlength[count = count + 1] = 35;
                            else
                                ldlength[count = count + 1] = 21;
                            ornameno++;
                        }
                        else if (cmdindex >= (int)TCmdSet.ORe && cmdindex <= (int)TCmdSet.DORge)
                        {
                            if (cmdindex % 2 == 1)
                            {
                                if (ldlength[count] < 35)
                                    ldlength[count] = 35;
                            }
                            else
                            {
                                if (ldlength[count] < 21)
                                    ldlength[count] += 21;
                            }
                        }
                        else if (cmdindex == 2 || cmdindex == 3 || cmdindex == 80 || cmdindex == 81 || cmdindex == 133 || cmdindex == 134)
                        {
                            ldlength[count] += 7;
                        }
                        else if (cmdindex >= (int)TCmdSet.ANDe && cmdindex <= (int)TCmdSet.DANDge)
                        {
                            if (cmdindex % 2 == 1)
                                ldlength[count] += 35;
                            else
                                ldlength[count] += 21;
                        }
                        else if (cmdindex == (int)TCmdSet.INV)
                        {
                            ldlength[count] += 7;
                        }
                        else if (cmdindex == (int)TCmdSet.NP)
                        {
                            ldlength[count] += 7;
                        }
                        else if (cmdindex == (int)TCmdSet.PN)
                        {
                            ldlength[count] += 7;
                        }
                        else if (cmdindex == (int)TCmdSet.ANB || cmdindex == (int)TCmdSet.ORB)
                        {
                            if (count > 0)
                            {
                                if (cmdindex == (int)TCmdSet.ANB)
                                {
                                    ldlength[count - 1] = ldlength[count - 1] + ldlength[count];
                                }
                                else
                                {
                                    if (ldlength[count - 1] < ldlength[count])
                                        ldlength[count - 1] = ldlength[count];
                                }
                                ldlength[count] = 0;
                                count--;
                            }
                            if (ornameno >= 1)
                                ornameno--;
                            else
                            {
                                MainData.ladderErrorfg = true;
                                break;
                            }
                        }
                    }//else
                    // This advance runs only when no branch has broken out of the loop.
                    codept = codept + cmd_len;
                }
                else
                    MainData.ladderErrorfg = true;
            }//while
            // At the end of the buffer the span covers everything scanned.
            if (codept >= maxsize)
                ladendpt = codept;
            // The returned width is outlength[0], the widest output at depth zero, with a floor of
            // 105. For example, 140 returns 140 and 49 returns 105.
            ldlength[0] = outlength[0];
            if (ldlength[0] > 105)
                length = ldlength[0];
            else
                length = 105;
            return length;
        }//ladderrange()
        /// <summary>
        /// Returns a copy of ldlength with 64 extra zeroed slots. The caller must then raise its
        /// own bound by 64 to match.
        /// </summary>
        int[] LengthMemRealloc(int[] ldlength, int LengthBound)
        {
            int count;
            int[] newld = new int[LengthBound + 64];
            count = 0;
            for (; count < (LengthBound + 64); count++)
                newld[count] = 0;
            count = 0;
            for (; count < LengthBound; count++)
                newld[count] = ldlength[count];
            return newld;
        }
        /// <summary>
        /// This is the same 64-slot growth for outlength; ladderrange grows both arrays together so
        /// they share one bound.
        /// </summary>
        int[] OutLengthMemRealloc(int[] outlength, int LengthBound)
        {
            int count;
            int[] newld = new int[LengthBound + 64];
            count = 0;

            for (; count < (LengthBound + 64); count++)
                newld[count] = 0;
            count = 0;

            for (; count < LengthBound; count++)
                newld[count] = outlength[count];

            return newld;
        }
        /// <summary>
        /// Grows the BMPS stack by 11 slots, matching the caller's mpsbound += 11.
        /// </summary>
        int[] MpsLengthMemRealloc(int[] mpsld, int LengthBound)
        {
            int count;
            int[] newld = new int[LengthBound + 11];
            count = 0;
            for (; count < (LengthBound + 11); count++)
                newld[count] = 0;
            count = 0;
            for (; count < LengthBound; count++)
                newld[count] = mpsld[count];
            return newld;
        }
        /// <summary>
        /// Returns false when ladderline already appears among the first 256 entries of
        /// Ladder_LABEL_P, and true when it does not.
        /// </summary>
        bool Lab_P_repeat(int ladderline)
        {
            for (int i = 0; i < 256; i++)
                if (plcTask.EncodeData.Ladder_LABEL_P[i] == ladderline) return false;
            return true;
        }//Lab_P_repeat()
        /// <summary>
        /// Maps BLD/BAND/BOR to 0x10 and BLDI/BANI/BORI to 0x20, which are values in the upper
        /// nibble. Any other index gives 255.
        /// </summary>
        byte GetRelaySign(int CmdIndex)
        {
            switch (CmdIndex)
            {
                case (int)TCmdSet.BLD:
                case (int)TCmdSet.BAND:
                case (int)TCmdSet.BOR:
                    return 16;
                case (int)TCmdSet.BLDI:
                case (int)TCmdSet.BANI:
                case (int)TCmdSet.BORI:
                    return 32;
                default:
                    return 255;
            }
        }//GetRelaySign()
        /// <summary>
        /// Converts the cell width of MainData.CmdIndex into a data length: width 3 gives (3-1)*4+2
        /// = 10. endfunpro reverses this with (10-2)/4+1 = 3 cells.
        /// </summary>
        int Spectokenlength()
        {
            byte cellWide;
            cellWide = (byte)CodeTransfer.GetCellWideByCmdIndex(MainData.CmdIndex);
            return (cellWide - 1) * 4 + 2;
        }//Spectokenlength()
        /// <summary>
        /// Pushes a new block one grid row below the previous block's DL_x, at column 0, with a
        /// depth one greater. It is rejected when no block exists, the depth is already 9 or more,
        /// or DL_x has reached 26880/maxlength rows (256 when maxlength is 105).
        /// </summary>
        void LD_comd()
        {
            if (ladptr.Count == 0 || ladptr[0].ladbknum >= 9 || ladptr[0].DL_x >= 26880 / maxlength)
            {
                MainData.ladderErrorfg = true;
            } // if
            else
            {
                makeladbk();
                // After makeladbk, the code reads the previous block from ladptr[1] and sets both
                // corners of the new ladptr[0].
                ladptr[0].UR_x = ladptr[1].DL_x + 1;
                ladptr[0].UR_y = 0;
                ladptr[0].DL_x = ladptr[1].DL_x + 1;
                ladptr[0].DL_y = 0;
                ladptr[0].ladbknum = ladptr[1].ladbknum + 1;
            }

        }//LD_comd()
        /// <summary>
        /// Writes into the cell at byte offset regy of row regx. Byte 1 keeps its low nibble and
        /// takes RelaySign in its upper nibble. Byte 2 keeps only bit 0x10 and ORs in RelayName.
        /// Bytes 3 and 4 take two bytes of Devnumber from start. For row 2, width 105 and regy 14,
        /// the writes hit 225 to 228.
        /// </summary>
        public void Fillinladmem(int regx, int regy, int max_width, byte RelaySign,
            byte RelayName, byte[] Devnumber, int start)
        {
            if (!MainData.ladderErrorfg)
            {
                plcTask.EncodeData.ladmem[regx * max_width + regy + 1] &= (byte)0xf;//11110000
                plcTask.EncodeData.ladmem[regx * max_width + regy + 1] |= RelaySign;
                plcTask.EncodeData.ladmem[regx * max_width + regy + 2] &= (byte)0x10;//11101111
                plcTask.EncodeData.ladmem[regx * max_width + regy + 2] |= RelayName;
                Array.Copy(Devnumber, start, plcTask.EncodeData.ladmem, regx * max_width + regy + 3, 2);
            }//if
        } //Fillinladmem()

        /// <summary>
        /// The same with the device number taken from the first two bytes of Devnumber.
        /// </summary>
        public void Fillinladmem(int regx, int regy, int max_width, byte RelaySign,
            byte RelayName, byte[] Devnumber)
        {
            Fillinladmem(regx, regy, max_width, RelaySign, RelayName, Devnumber, 0);
        }
        /// <summary>
        /// This is like Fillinladmem, but the upper nibble is always 0xf and RelaySignExt replaces
        /// byte 3 whole, with no device bytes written.
        /// </summary>
        public void FillinladmemExt(int regx, int regy, int max_width, byte RelaySignExt, byte RelayName)
        {
            if (!MainData.ladderErrorfg)
            {
                plcTask.EncodeData.ladmem[regx * max_width + regy + 1] &= (byte)0xf;//11110000
                plcTask.EncodeData.ladmem[regx * max_width + regy + 1] |= 0xf0;
                plcTask.EncodeData.ladmem[regx * max_width + regy + 2] &= (byte)0x10;//11101111
                plcTask.EncodeData.ladmem[regx * max_width + regy + 2] |= RelayName;
                plcTask.EncodeData.ladmem[regx * max_width + regy + 3] = RelaySignExt;
            }//if
        } //FillinladmemExt()
        /// <summary>
        /// Clears the low nibble of byte 1 and keeps the kind nibble. Only when bit 15 of k is set
        /// does the nibble take k's low 4 bits: 0x8005 stores 5, and 0x0005 leaves 0.
        /// </summary>
        public void ModifyLadMemK(int regx, int regy, int max_width, ushort k)
        {
            int pos = regx * max_width + regy + 1;
            plcTask.EncodeData.ladmem[pos] &= (byte)0xF0;
            if (k >> 15 == 1)
            {
                plcTask.EncodeData.ladmem[pos] |= (byte)(k & 0x0F);
            }

        }//ModifyLadMem() QTVer1.89h 20170124 修改梯形图增长时B类型序列指令的冲突
        /// <summary>
        /// Byte 6 of the cell becomes 1 when signed and 0 otherwise. Like the other Modify writers,
        /// it ignores the error flag.
        /// </summary>
        public void ModifyLadMemSigned(int regx, int regy, int max_width, bool bSigned)
        {
            int pos = regx * max_width + regy + 6;
            plcTask.EncodeData.ladmem[pos] = 0;
            if (bSigned)
            {
                plcTask.EncodeData.ladmem[pos] |= 1;
            }
        }//ModifyLadMemSigned() QTVer1.89h 20170124 修改梯形图增长时B类型序列指令的冲突
        /// <summary>
        /// Sets the kind nibble of byte 1 to 0x9 and keeps the link nibble.
        /// </summary>
        public void ModifyLadMem32bs(int regx, int regy, int max_width)
        {
            int pos = regx * max_width + regy + 1;
            plcTask.EncodeData.ladmem[pos] &= (byte)0xf;//11110000
            plcTask.EncodeData.ladmem[pos] |= 0x90;
        }//ModifyLadMem() QTVer1.89h 20170124 修改梯形图增长时B类型序列指令的冲突

        /// <summary>
        /// This works on byte 0, not byte 1: the upper nibble becomes 0x2 and the low nibble is
        /// kept.
        /// </summary>
        public void ModifyLadMemConst(int regx, int regy, int max_width)
        {
            int pos = regx * max_width + regy;
            plcTask.EncodeData.ladmem[pos] &= (byte)0xf;//11110000
            plcTask.EncodeData.ladmem[pos] |= 0x20;
        }//ModifyLadMemConst() QTVer1.89h 20170124 修改梯形图增长时B类型序列指令的冲突
        /// <summary>
        /// Clears the upper nibble of byte 0 and sets bit 3.
        /// </summary>
        public void ModifyLadMemLaunchCmd(int regx, int regy, int max_width)
        {
            int pos = regx * max_width + regy;
            plcTask.EncodeData.ladmem[pos] &= (byte)0xf;//11110000
            plcTask.EncodeData.ladmem[pos] |= 8;
        }//ModifyLadMemLaunchCmd() QTVer1.89h 20170124 修改梯形图增长时B类型序列指令的冲突
        /// <summary>
        /// Sets bit 0x10 of byte 0 without clearing anything. ModifyLadMemConst and
        /// ModifyLadMemLaunchCmd clear that nibble, so calling either of them afterwards drops this
        /// bit.
        /// </summary>
        public void ModifyLadMemD_Hex(int regx, int regy, int max_width)
        {
            plcTask.EncodeData.ladmem[regx * max_width + regy] |= (byte)0x10;
        }//ModifyLadMemD_Hex()
        /// <summary>
        /// Both top bits set put 0x80 into byte 0, and bit 15 alone puts 0x40. Either way the low
        /// byte goes to byte 5, and otherwise nothing is written. The 0xc000 test must come first,
        /// since such values also pass the 0x8000 test: 0xC003 gives 0x80 and 3, while 0x8003 gives
        /// 0x40 and 3.
        /// </summary>
        public void ModifyLadMemVZ(int regx, int regy, int max_width, ushort vz)
        {
            int flagPos = regx * max_width + regy;
            int indexPos = regx * max_width + regy + 5;
            if ((vz & 0xc000) == 0xc000)
            {
                plcTask.EncodeData.ladmem[flagPos] |= (byte)0x80;
                plcTask.EncodeData.ladmem[indexPos] = (byte)(vz & 0x00ff);
            }
            else if ((vz & 0x8000) == 0x8000)
            {
                plcTask.EncodeData.ladmem[flagPos] |= (byte)0x40;
                plcTask.EncodeData.ladmem[indexPos] = (byte)(vz & 0x00ff);
            }
        }//ModifyLadMemVZ()
        /// <summary>
        /// When the cell at the block's upper right already has a kind and the rest of that row is
        /// not free, the cell is linked downward and UR_x moves one row down, with DL_x following
        /// so it never sits above UR_x.
        /// </summary>
        void MulOutPro()
        {
            CPlcTask pr_plcTask = plcTask;
            if ((plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + ladptr[0].UR_y + 1] & 0xf0) != 0 &&
                !testspace(ladptr[0].UR_x, ladptr[0].UR_y))
            {
                plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + ladptr[0].UR_y + 2] |= (byte)0x10;
                pr_plcTask.LadderWnd.ladmemcorstate(ladptr[0].UR_x, ladptr[0].UR_y, maxlength, ref plcTask.EncodeData.ladmem, MainData.ladmemline - 1);
                ladptr[0].UR_x = ladptr[0].UR_x + 1;
                if (ladptr[0].DL_x < ladptr[0].UR_x)
                    ladptr[0].DL_x = ladptr[0].UR_x;
            }//if
            // Capacity in rows is ladmemline*105/maxlength; for example, 256 lines at width 210
            // give 128 rows. When DL_x+8 passes it, the grid grows by 256 lines of 105 bytes, and
            // the old contents are copied and the new area zeroed.
            if (ladptr[0].DL_x + 8 > MainData.ladmemline * 105 / maxlength)
            {
                byte[] newmem = new byte[(MainData.ladmemline + 256) * 105];
                Array.Copy(plcTask.EncodeData.ladmem, newmem, MainData.ladmemline * 105);
                plcTask.EncodeData.ladmem = newmem;

                MainData.ladmemline += 256;
            }//if
        }//MulOutPro()
        /// <summary>
        /// Starting at the saved branch point mpx/mpy[mppt], scans each row rightward. When a row
        /// holds an occupied cell, its start cell gets link bits (and kind 0x60 if empty), and the
        /// scan moves to the next row. The first row with nothing from the start column on ends the
        /// scan. The outer loop returns after one pass.
        /// </summary>
        void MPP_position()
        {
            int MPP_x, MPP_y;
            MPP_x = mpx[mppt];
            MPP_y = mpy[mppt];
            while (true)
            {
                while (MPP_y <= maxlength - 7)
                {
                    if ((plcTask.EncodeData.ladmem[MPP_x * maxlength + MPP_y + 1] & 0xf0) != 0)
                    {
                        // A 0x60 cell exactly at the start column is only a link line, so it is
                        // stepped over rather than treated as content.
                        if (MPP_y == mpy[mppt] &&
                            (plcTask.EncodeData.ladmem[MPP_x * maxlength + MPP_y + 1] & 0xf0) == 0x60) //DallaLix QTVer1.85z 20170119 MPS修改为MPP后宽度问题
                        {
                            MPP_y += 7;
                        }
                        else
                        {
                            plcTask.EncodeData.ladmem[MPP_x * maxlength + mpy[mppt] + 1] &= (byte)0xf0;//11110000
                            plcTask.EncodeData.ladmem[MPP_x * maxlength + mpy[mppt] + 1] |= 1;
                            plcTask.EncodeData.ladmem[MPP_x * maxlength + mpy[mppt] + 2] |= (byte)0x10;//11101111
                            if ((plcTask.EncodeData.ladmem[MPP_x * maxlength + mpy[mppt] + 1] & 0xf0) == 0)
                            {
                                plcTask.EncodeData.ladmem[MPP_x * maxlength + mpy[mppt] + 1] &= (byte)0xf;//11110000
                                plcTask.EncodeData.ladmem[MPP_x * maxlength + mpy[mppt] + 1] |= 0x60;
                            }//if
                            MPP_x = MPP_x + 1;
                            MPP_y = mpy[mppt];
                        }//if
                    }
                    else
                        MPP_y += 7;
                }//DallaLix(),防止梯形图单元从MPP即记忆控制位开始而越界//while
                // MRD_x is the last row that was linked, and DL_x is raised to it if lower.
                MPP_y = mpy[mppt];
                MRD_x = MPP_x - 1;
                if (ladptr[0].DL_x <= MRD_x)
                    ladptr[0].DL_x = MRD_x;
                return;
            }//while
        }//MPP_position()

        /// <summary>
        /// Returns true when row memx is all zero bytes from memy onward. A first cell carrying bit
        /// 0x10 or kind 0x60 is skipped. When that skip reaches the row end, the skipped cell
        /// decides: any kind other than 0 or 0x60 gives false.
        /// </summary>
        bool testspace(int memx, int memy)
        {
            int i;
            bool occupied = false;
            i = memy;
            if ((plcTask.EncodeData.ladmem[memx * maxlength + i + 2] & 0x10) == 0x10 ||
                (plcTask.EncodeData.ladmem[memx * maxlength + i + 1] & 0xf0) == 0x60) i += 7;
            if (i == maxlength)
            {
                if ((plcTask.EncodeData.ladmem[memx * maxlength + i - 7 + 1] & 0xf0) != 0 &&
                    (plcTask.EncodeData.ladmem[memx * maxlength + i - 7 + 1] & 0xf0) != 0x60)
                    return false;
            }//if
            for (; i < maxlength; i++)
            {
                if (plcTask.EncodeData.ladmem[memx * maxlength + i] != 0)
                {
                    occupied = true;
                    break;
                }
            }//for
            if (occupied) return false;
            else return true;
        }
        /// <summary>
        /// Draws two vertical link runs upward from row current_x-1, one in column DL_y and one in
        /// UR_y. Each marked cell gets bit 0x10 and, if it has no kind, kind 0x60, and
        /// ladmemcorstate is called for each row and once more at the stopping row. With no block
        /// open, it only sets the error flag.
        /// </summary>
        void OR_vline()
        {
            CPlcTask pr_plcTask = plcTask;
            if (ladptr[0].ladbknum == 0)
            {
                MainData.ladderErrorfg = true;
            }
            else
            {
                int current_x, rangex;
                if (ladptr[0].ladbknum > 0)
                {
                    // For ORB the runs start at UR_x and stop above the previous block's UR_x;
                    // otherwise they start at DL_x and stop above this block's UR_x.
                    if (MainData.CmdIndex == (int)TCmdSet.ORB) rangex = ladptr[1].UR_x;
                    else rangex = ladptr[0].UR_x;
                }
                else rangex = 0;
                if (MainData.CmdIndex == (int)TCmdSet.ORB)
                {
                    current_x = ladptr[0].UR_x;
                }
                else
                {
                    current_x = ladptr[0].DL_x;
                }
                do
                {
                    plcTask.EncodeData.ladmem[((current_x - 1)) * maxlength + ladptr[0].DL_y + 2] |= (byte)0x10;
                    if ((plcTask.EncodeData.ladmem[((current_x - 1)) * maxlength + ladptr[0].DL_y + 1] & 0xf0) == 0)
                        plcTask.EncodeData.ladmem[((current_x - 1)) * maxlength + ladptr[0].DL_y + 1] |= 0x60;
                    pr_plcTask.LadderWnd.ladmemcorstate(current_x, ladptr[0].DL_y, maxlength, ref plcTask.EncodeData.ladmem, MainData.ladmemline - 1);
                } while (--current_x > rangex &&
                          ((plcTask.EncodeData.ladmem[current_x * maxlength + ladptr[0].DL_y + 1] & 0xf0) == 0 ||
                          (plcTask.EncodeData.ladmem[current_x * maxlength + ladptr[0].DL_y + 1] & 0xf0) == 0x60));//for
                pr_plcTask.LadderWnd.ladmemcorstate(current_x, ladptr[0].DL_y, maxlength, ref plcTask.EncodeData.ladmem, MainData.ladmemline - 1);
                if (MainData.CmdIndex == (int)TCmdSet.ORB)
                {
                    current_x = ladptr[0].UR_x;
                }
                else
                {
                    current_x = ladptr[0].DL_x;
                }
                // The UR_y run decides whether to continue by testing the cell one position left
                // (UR_y-7) in the row above, not the UR_y cell itself.
                do
                {
                    plcTask.EncodeData.ladmem[maxlength * ((current_x - 1)) + ladptr[0].UR_y + 2] |= (byte)0x10;
                    if ((plcTask.EncodeData.ladmem[maxlength * ((current_x - 1)) + ladptr[0].UR_y + 1] & 0xf0) == 0)
                        plcTask.EncodeData.ladmem[maxlength * ((current_x - 1)) + ladptr[0].UR_y + 1] |= 0x60;    //Ring图形调下线框
                    pr_plcTask.LadderWnd.ladmemcorstate(current_x, ladptr[0].UR_y, maxlength, ref plcTask.EncodeData.ladmem, MainData.ladmemline - 1);
                } while (--current_x > rangex &&
                          ((plcTask.EncodeData.ladmem[current_x * maxlength + (ladptr[0].UR_y - 7) + 1] & 0xf0) == 0 ||
                          (plcTask.EncodeData.ladmem[current_x * maxlength + (ladptr[0].UR_y - 7) + 1] & 0xf0) == 0x60));//for
                pr_plcTask.LadderWnd.ladmemcorstate(current_x, ladptr[0].UR_y, maxlength, ref plcTask.EncodeData.ladmem, MainData.ladmemline - 1);
            }//if

        }
        /// <summary>
        /// Returns the column where a right-aligned box of (datalen-2)/4+1 cells starts, or 0 after
        /// an error. For width 105 and datalen 10 the box takes 3 cells at 84, so starting from
        /// UR_y 14 the cells 14 to 77 are filled and 84 is returned.
        /// </summary>
        int endfunpro(int datalen)
        {
            int count = 0;
            // When the current row already holds kind 0x30 in its last two cells or 0x40 in its
            // last six, the fill moves to column 0 of a new row below.
            if ((plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + maxlength - 14 + 1] & 0xf0) == 0x30 ||
                (plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + maxlength - 7 + 1] & 0xf0) == 0x30 ||
                (plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + maxlength - 42 + 1] & 0xf0) == 0x40 ||
                (plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + maxlength - 35 + 1] & 0xf0) == 0x40 ||
                (plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + maxlength - 28 + 1] & 0xf0) == 0x40 ||
                (plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + maxlength - 21 + 1] & 0xf0) == 0x40 ||
                (plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + maxlength - 14 + 1] & 0xf0) == 0x40 ||
                (plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + maxlength - 7 + 1] & 0xf0) == 0x40)
            {
                ladptr[0].DL_x = ladptr[0].DL_x + 1;
                ladptr[0].DL_y = 0;
                ladptr[0].UR_x = ladptr[0].DL_x;
                ladptr[0].UR_y = ladptr[0].DL_y;
            }//if

            // The error is raised when the fill start lies past the box column, since the box
            // would not fit to its right.
            if (ladptr[0].UR_y > maxlength - ((datalen - 2) / 4 + 1) * 7)
            {
                MainData.ladderErrorfg = true;
            }//if
            else
            {
                count = ladptr[0].UR_y;
                for (; count < maxlength - ((datalen - 2) / 4 + 1) * 7; count += 7)
                {
                    // Each filler cell gets kind 0x5 with low nibble 2, and byte 2 keeps only bit
                    // 0x10.
                    plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + count + 1] &= (byte)0xf;//11110000
                    plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + count + 1] |= 0x50;
                    plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + count + 2] &= (byte)0x10;//11101111
                    plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + count + 1] &= (byte)0xf0;//11110000
                    plcTask.EncodeData.ladmem[ladptr[0].UR_x * maxlength + count + 1] |= 2;
                }//for
            }//else
            return count;
        }
        /// <summary>
        /// Consumes one line from Outsr on each call, even when nothing is stored. The text after
        /// the first "::" is the comment.
        /// </summary>
        void LineCmtFillin()
        {
            CPlcTask pr_plcTask = plcTask;
            HybridDictionary Line_Cmt_List = pr_plcTask.EncodeData.LineCmtList;
            string line = "";
            string comment = "";
            if (Outsr != null && !Outsr.EndOfStream)
            {
                line = Outsr.ReadLine();
                // A line with no "::" holds no comment.
                if (line.IndexOf("::") >= 0)
                    comment = line.Substring(line.IndexOf("::") + 2);
                if (comment != "")
                {
                    // The comment is stored only when the last cell of row UR_x has kind 0x40,
                    // 0x30, 0x80 or 0x90. That cell is read with a fixed stride of 105 rather than
                    // maxlength. HybridDictionary.Add throws if the key labline+UR_x+1 is already
                    // present.
                    if ((plcTask.EncodeData.ladmem[ladptr[0].UR_x * 105 + 98 + 1] & 0xf0) == 0x40 ||
                        (plcTask.EncodeData.ladmem[ladptr[0].UR_x * 105 + 98 + 1] & 0xf0) == 0x30 ||
                        (plcTask.EncodeData.ladmem[ladptr[0].UR_x * 105 + 98 + 1] & 0xf0) == 0x80 ||
                        (plcTask.EncodeData.ladmem[ladptr[0].UR_x * 105 + 98 + 1] & 0xf0) == 0x90)
                    {
                        if (!string.IsNullOrEmpty(comment))
                            Line_Cmt_List.Add(labline + ladptr[0].UR_x + 1, comment);
                    }
                }
            }
        }//LineCmtFillin()

        void savetoladder(ref int nFileLen)
        {
            CPlcTask pr_plcTask = plcTask;
            byte[] ladderMemory = pr_plcTask.EncodeData.LadderMemory;
            int maxitem, count;
            int totalline = 0;   //storing the total line of saved ladder;
            int format_flag = 0;
            // maxitem is the lowest grid row in use: the larger of UR_x and DL_x, or 0 when no
            // block exists.
            if (ladptr[0].ladbknum >= 1)
            {
                if (ladptr[0].UR_x > ladptr[0].DL_x)
                    maxitem = ladptr[0].UR_x;
                else maxitem = ladptr[0].DL_x;
            }
            else
                maxitem = 0;
            // cornormodify runs after each pass. LadAndOrg may return a new maxlength, which the
            // later passes and the copy below use.
            pr_plcTask.LadderWnd.cornormodify(maxlength, maxitem, ref plcTask.EncodeData.ladmem);
            maxlength = pr_plcTask.LadderWnd.LadAndOrg(maxlength, maxitem, ref format_flag);
            pr_plcTask.LadderWnd.cornormodify(maxlength, maxitem, ref plcTask.EncodeData.ladmem);

            OutPosOrg(maxlength, maxitem, ref plcTask.EncodeData.ladmem);
            pr_plcTask.LadderWnd.cornormodify(maxlength, maxitem, ref plcTask.EncodeData.ladmem);

            RelineFillin(maxlength, maxitem);
            pr_plcTask.LadderWnd.cornormodify(maxlength, maxitem, ref plcTask.EncodeData.ladmem);

            // Rows are emitted one 105-byte column band at a time, with every row of a band before
            // the next band, and slices that memzero reports as empty are skipped. At width 210
            // with maxitem 2, up to 6 lines are written.
            for (int ilinestart = 0; ilinestart < maxlength; ilinestart += 105)
            {
                count = 0;
                for (; count <= maxitem; count++)
                {
                    if (!Memoper.memzero(plcTask.EncodeData.ladmem, count * maxlength + ilinestart))//QTVer1.89h 20170414 消除不必要的行
                    {
                        Array.Copy(plcTask.EncodeData.ladmem, count * maxlength + ilinestart, ladderMemory, nFileLen, 105);
                        nFileLen = nFileLen + 105;
                        pr_plcTask.EncodeData.LineEnd++;
                        totalline++;
                    }
                }//for
            }//for
            // labline advances by the lines actually written, which matches the key base that
            // LineCmtFillin uses.
            labline += totalline;
            // The block is popped and the whole grid cleared, so the next rung starts empty.
            Erase_ldcmd();
            Array.Clear(plcTask.EncodeData.ladmem, 0, MainData.ladmemline * 105);
        }

        /// <summary>
        /// For each row, OutPutPosition gives the output's column, and a result equal to max_width
        /// skips the row. When this column has moved right, the output tail (max_width-columncorr
        /// bytes) is shifted left.
        /// </summary>
        void OutPosOrg(int max_width, int max_height, ref byte[] regmem)//放线圈/功能指令的行
        {
            CPlcTask pr_plcTask = plcTask;
            int count, j, columncorr, newpos;
            byte memmiddle;
            bool is_Far = true;
            for (count = 0; count <= max_height; count++)
            {
                columncorr = pr_plcTask.LadderWnd.OutPutPosition(count, max_width, regmem);
                if (columncorr != max_width)
                {
                    newpos = columncorr;
                    // is_Far is set once for the whole call, so this search runs only until the
                    // first row that reaches its else branch.
                    if (newpos > 105 && is_Far == true)
                    {
                        if ((regmem[max_width * count + columncorr + 1] & 0x0f) == 0x02)
                        {
                            // Walking left over filler cells (kind 0x5, nibble 2) until a
                            // different cell is found, the tail is placed so that it ends on a 105
                            // boundary. For width 315, output at 280 and a non-filler cell at 112:
                            // j=119, 119+35=154 rounds up to 210, so newpos=175.
                            for (j = newpos - 7; j >= 105; j = j - 7)
                            {
                                if ((regmem[max_width * count + j + 1] & 0xf0) == 0x50 && (regmem[max_width * count + j + 1] & 0x0f) == 0x02)
                                {
                                    continue;
                                }
                                else
                                {
                                    is_Far = false;
                                    j = j + 7;
                                    if ((j + max_width - columncorr) % 105 != 0)
                                        j = ((j + max_width - columncorr) / 105 + 1) * 105;
                                    else 
                                        j = ((j + max_width - columncorr) / 105) * 105;
                                    newpos = j - (max_width - columncorr);
                                    break;
                                }
                            }
                        }
                    }//外部if
                    // The destination cell's link bits are saved and restored around the copy, and
                    // the bytes vacated at the row end are cleared. Array.Copy handles the
                    // overlapping source and destination.
                    if (newpos < columncorr)
                    {
                        memmiddle = (byte)(regmem[max_width * count + newpos + 1] & 0x0f);
                        memmiddle |= (byte)(regmem[max_width * count + newpos + 2] & 0x10);
                        Array.Copy(regmem, max_width * count + columncorr, regmem, max_width * count + newpos, max_width - columncorr);
                        regmem[max_width * count + newpos + 1] &= (byte)0xf0;
                        regmem[max_width * count + newpos + 1] |= (byte)(memmiddle & 0x0f);
                        regmem[max_width * count + newpos + 2] &= (byte)0xef;
                        regmem[max_width * count + newpos + 2] |= (byte)(memmiddle & 0x10);
                        Array.Clear(regmem, max_width * count + newpos + max_width - columncorr, columncorr - newpos);
                    }//if
                }
            }
        }//OutPosOrg()
        /// <summary>
        /// At each 105-band boundary except the last, the cell at 98 of every row is checked (for
        /// width 210, only 98). If its kind is not 0x30/0x40 and its low nibble is 2, 4, 7, 8, 0xa
        /// or 0xb, it and the next cell are cleared and rewritten with kind 0x7.
        /// </summary>
        void RelineFillin(int max_width, int max_height)//实线
        {
            int regcount, corpos;
            Uunion2 uuconvert;
            uuconvert = new Uunion2();
            uuconvert.chnum = new byte[2];
            uuconvert.intnum[0] = 0;
            for (corpos = 98; corpos + 98 < max_width; corpos += 105)
            {
                for (regcount = 0; regcount <= max_height; regcount++)
                {
                    if ((plcTask.EncodeData.ladmem[regcount * max_width + corpos + 1] & 0xf0) != 0x30 &&
                        (plcTask.EncodeData.ladmem[regcount * max_width + corpos + 1] & 0xf0) != 0x40)
                    {
                        if ((plcTask.EncodeData.ladmem[regcount * max_width + corpos + 1] & 0x0f) == 0x02 ||
                            (plcTask.EncodeData.ladmem[regcount * max_width + corpos + 1] & 0x0f) == 0x07 ||
                            (plcTask.EncodeData.ladmem[regcount * max_width + corpos + 1] & 0x0f) == 0x0a ||
                            (plcTask.EncodeData.ladmem[regcount * max_width + corpos + 1] & 0x0f) == 0x04 ||
                            (plcTask.EncodeData.ladmem[regcount * max_width + corpos + 1] & 0x0f) == 0x08 ||
                            (plcTask.EncodeData.ladmem[regcount * max_width + corpos + 1] & 0x0f) == 0x0b)
                        {
                            //擦除对应内存区域，防止边框搅乱
                            Array.Clear(plcTask.EncodeData.ladmem, regcount * max_width + corpos, 7);
                            // While the error flag is set, Fillinladmem writes nothing, so both
                            // cells are left cleared.
                            Fillinladmem(regcount, corpos, max_width, 0x70, 0x00, uuconvert.chnum, 0);
                            Array.Clear(plcTask.EncodeData.ladmem, regcount * max_width + corpos + 7, 7);
                            Fillinladmem(regcount, corpos + 7, max_width, 0x70, 0x00, uuconvert.chnum, 0);                     //现在解释14的时候，这个7被耦合了
                            uuconvert.intnum[0]++;
                        }
                    }
                }//for
            }//for
        }//RelineFillin()
        /// <summary>
        /// Drops the current block only when another block remains, so this never empties ladptr.
        /// </summary>
        void Erase_ldcmd()
        {
            if (ladptr.Count > 1)
                ladptr.RemoveAt(0);
        }
    }//class ConvertLadder
}//namespace WindowsApplication1
