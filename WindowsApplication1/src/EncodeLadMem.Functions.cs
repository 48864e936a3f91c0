/*
 * Turns one encoded instruction into a function box on the current ladder row kept by the outer
 * converter. Each handler runs MulOutPro (ParseAppSingle and ParseFOR call LD_comd first) and
 * requires an open block. It takes the command column from endfunpro, checks
 * MainData.ladderErrorfg, writes the command cell from offset 0, then operand cells 7 columns
 * apart with their modifiers, and calls LineCmtFillin last. Operand n has its type word at 4n-2
 * and its value at 4n. False is returned only with ladderErrorfg set. CodeLen is never checked, so
 * a CodeData too short for a word it reads makes BitConverter throw.
 */
using System;
using System.Windows.Forms;


namespace WindowsApplication1
{   
    partial class ConvertLadder
    {
        partial class EncodeLadMem
        {

            //单指针指令
            protected bool ParseAppSingle(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // LD_comd has to come before MulOutPro and the block-count check, so that both see
                // the state it leaves behind.
                Outer.LD_comd();

                Outer.MulOutPro();
                // No open block after multi-coil handling means there is no rung to attach the box
                // to. The global error flag is set so the caller stops; the grid is left
                // untouched.
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;

                    return false;
                }
                // endfunpro returns the column of the command cell. Every operand cell is then
                // placed at a multiple of 7 after it, so one cell spans 7 columns. For example,
                // with RelayPos 30 the operands sit at 37, 44, 51 and 58.
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                // endfunpro reports failure only through the global flag, so the flag must be
                // checked before writing any cell.
                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                // 0x40 marks the command cell and 0x80 marks an operand cell. The command cell
                // carries no device mark.
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）                 
                // Row comment filling runs last, after all cells of the box are in place.
                Outer.LineCmtFillin();
                // Only the command cell is written. CodeData past offset 0 and CodeLen are never
                // read, so the box shows no operands.
                return true;
            }

            //32bit,3指针指令
            protected bool ParseSKVZ1_SKVZ2_KVZ3(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Three operand cells at +7, +14 and +21, each with a VZ and a K word. For operand
                // n these sit at 14+4(n-1) and 16+4(n-1), giving 14/16, 18/20 and 22/24.
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                // pnamark is reused across operands and recomputed from each operand's own type
                // word before its fill.
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）             
                // The device-type word sits two bytes before the operand value it describes: the
                // type at 2 goes with the value at 4.
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, pnamark,
                    CodeData, 4);     //第一操作数（1步长）
                // VZ and K are applied after Fillinladmem, so they modify a cell that has already
                // been written.
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 14));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 16));
                // The signed mark is applied only to the first two operands; the third keeps the
                // default.
                if (LadderForm.Lad_IsSignedCmd(CodeTransfer.Dll_GetOPCmdFromCode(OpCode)))
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, true);
                }
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 6));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, 0x80, pnamark,
                    CodeData, 8);    //第2操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, BitConverter.ToUInt16(CodeData, 18));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, BitConverter.ToUInt16(CodeData, 20));
                if (LadderForm.Lad_IsSignedCmd(CodeTransfer.Dll_GetOPCmdFromCode(OpCode)))
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, true);
                }

                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 10));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, 0x80, pnamark,
                    CodeData, 12);    //第3操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, BitConverter.ToUInt16(CodeData, 22));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, BitConverter.ToUInt16(CodeData, 24));
                // Row comments are filled only on success; every early return above skips this
                // call.
                Outer.LineCmtFillin();
                return true;
            }
            //BMOV
            protected bool ParseBMOV(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Three plain operand cells at +7, +14 and +21. Only the first two get a VZ word,
                // from 14 and 18. No K, signed, hex or 32-bit mark is written, and words 16, 20,
                // 22 and 24 are not read.
                Outer.MulOutPro(); //多线圈处理

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）                                    
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, pnamark,
                    CodeData, 4);     //第一操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 14));
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 6));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, 0x80, pnamark,
                    CodeData, 8);    //第2操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, BitConverter.ToUInt16(CodeData, 18));

                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 10));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, 0x80, pnamark,
                    CodeData, 12);    //第3操作数（1步长）
                Outer.LineCmtFillin();
                return true;
            }

            //DFMOV
            protected bool ParseDFMOV(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Each operand is followed by a second cell: either the 32-bit mark or, for an F
                // first operand, its second value cell. With the command at column 30 and a non-F
                // first operand, the operands land at 37, 51 and 65 and the 32-bit marks at 44, 58
                // and 72, so the box reaches 42 columns past the command.
                Outer.MulOutPro(); //多线圈处理

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）   
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                // From here on, RelayPos names the cell being written, and each step adds 7 after
                // the write.
                RelayPos += 7;
                // The hex display mark is set on the cell before Fillinladmem writes the operand
                // into it. Keep this order.
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength);
                // Mark 4 is the F device, which fills two cells with two separate values (offsets
                // 14 and 16). The second cell uses flag 0x90 instead of 0x80, and this branch
                // reads no VZ or K.
                if (pnamark == 4)   //F有两个操作数
                {
                    // Only the raw value 0x201 in the first operand word switches the mark to the
                    // name of OPD_F. Any other value keeps the mark derived from the type word.
                    if (BitConverter.ToUInt16(CodeData, 4) == (int)OP_DEVICE_TYPE.OPD_F)
                    {
                        pnamark = (byte)DeviceType2RelayName(OP_DEVICE_TYPE.OPD_F);
                    }
                    // In this handler the signed mark is checked only for an F first operand. It
                    // is applied before the fill, not after it as in ParseSKVZ1_SKVZ2_KVZ3.
                    if (LadderForm.Lad_IsSignedCmd(CodeTransfer.Dll_GetOPCmdFromCode(OpCode)))
                    {
                        Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, true);
                    }
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x80, pnamark,
                        CodeData, 14);     //第一操作数（1步长）
                    // Both branches advance RelayPos by 14 in total, so the second operand always
                    // lands at command cell + 21.
                    RelayPos += 7;
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x90, pnamark,
                        CodeData, 16);     //第一操作数（1步长）
                    RelayPos += 7;
                }
                else
                {
                    // Words 14 and 16 are read as VZ and K here, while the F branch reads the same
                    // words as its two operand values.
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x80, pnamark,
                        CodeData, 4);     //第一操作数（1步长）
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, BitConverter.ToUInt16(CodeData, 14));
                    Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, BitConverter.ToUInt16(CodeData, 16));
                    RelayPos += 7;
                    // The cell after a 32-bit operand gets only the 32-bit mark and no operand
                    // data.
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength);
                    RelayPos += 7;
                }
                // Second operand: the hex mark first, then the fill, VZ from 18 and K from 20,
                // then the 32-bit mark on the next cell.
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 6));
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x80, pnamark,
                    CodeData, 8);    //第2操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, BitConverter.ToUInt16(CodeData, 18));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, BitConverter.ToUInt16(CodeData, 20));
                RelayPos += 7;
                Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength);
                RelayPos += 7;

                // The third operand gets hex and 32-bit marks but no VZ or K; words 22 and 24 are
                // not read.
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 10));
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x80, pnamark,
                    CodeData, 12);    //第3操作数（1步长）
                RelayPos += 7;
                Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength);
                Outer.LineCmtFillin();

                return true;
            }

            //32bit,2指针指令
            protected bool ParseDKVZ1_K2(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Two 32-bit operands. With the command at P, the first operand is at P+7 with its
                // 32-bit mark at P+14, and the second is at P+21 with its mark at P+28. Both
                // operands get the hex mark before they are filled.
                Outer.MulOutPro(); //多线圈处理

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）   
                // RelayPos is moved to the first operand cell here, so the following calls use it
                // directly without a +7.
                RelayPos += 7;
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x80, pnamark,
                    CodeData, 4);     //第一操作数（1步长）
                // VZ and K come from 8 and 10, right after the second operand's value at 6, not
                // from 14 and 16 as in the three-operand handlers.
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, BitConverter.ToUInt16(CodeData, 8));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, BitConverter.ToUInt16(CodeData, 10));
                RelayPos += 7;
                Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength);
                RelayPos += 7;

                // No type word is read for the second operand, so offset 6 serves as its value
                // rather than as a device type.
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength);
                // Mark 4 is passed as a literal, so the second operand is always shown as F
                // whatever device type the code holds.
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x80, 4,
                    CodeData, 6);    //第2操作数（1步长）
                RelayPos += 7;
                Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength);
                Outer.LineCmtFillin();

                return true;
            }

            //32bit,3指针指令
            protected bool ParseDKVZ1_VZ2_K3(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Same column layout as ParseDFMOV, reached differently: RelayPos is not moved
                // past the command cell, and every call adds 7 to it. With the command at 30, the
                // operands fill 37, 51 and 65 and the 32-bit marks 44, 58 and 72. An F first
                // operand puts its second value cell at 44 instead of a mark.
                Outer.MulOutPro(); //多线圈处理

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）   

                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                // The hex mark is set on the first operand cell in both branches.
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength);
                // F branch: two cells from offsets 14 and 16, the second flagged 0x90. No VZ or K
                // is read and no 32-bit mark is set. The non-F branch instead uses the second cell
                // for the 32-bit mark.
                if (pnamark == 4)   //F有两个操作数
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, pnamark,
                        CodeData, 14);     //第一操作数（1步长）
                    RelayPos += 7;
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x90, pnamark,
                        CodeData, 16);     //第一操作数（1步长）
                    RelayPos += 7;
                }
                else
                {
                    // No signed mark is applied anywhere in this handler, whatever the command.
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, pnamark,
                        CodeData, 4);     //第一操作数（1步长）
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 14));
                    Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 16));
                    RelayPos += 7;
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength);
                    RelayPos += 7;
                }               
                // Second operand: index register at 18 but no constant word.
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 6));
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, pnamark,
                    CodeData, 8);    //第2操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 18));
                RelayPos += 7;
                Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength);//以+7为基数的话和上面一样
                RelayPos += 7;

                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength);
                // The third operand is written with a literal mark 4, and its type word at 10 is
                // not read.
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, 4,
                    CodeData, 12);    //第3操作数（1步长）
                RelayPos += 7;
                // The last 32-bit mark lands at command column + 42, the same extent as in
                // ParseDFMOV.
                Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength);
                Outer.LineCmtFillin();
                
                return true;
            }
            //BCD
            protected bool ParseBCD(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Two 16-bit operands at +7 and +14. Their VZ words are at 10 and 14, where the
                // three-operand handlers use 14 and 18. No K, hex or 32-bit mark is written.
                Outer.MulOutPro(); //多线圈处理

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）                                    
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, pnamark,
                    CodeData, 4);     //第一操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 10));

                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 6));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, 0x80, pnamark,
                    CodeData, 8);    //第2操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, BitConverter.ToUInt16(CodeData, 14));
                Outer.LineCmtFillin();

               
                return true;
            }
            //DBCD
            protected bool ParseDBCD(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // 32-bit counterpart of ParseBCD, with the same type, value and VZ offsets (2/4/10
                // and 6/8/14). Each operand is followed by a 32-bit mark cell, so the operands sit
                // at +7 and +21 and the marks at +14 and +28.
                Outer.MulOutPro(); //多线圈处理

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）     

                RelayPos += 7;
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                // Sets bit 16 directly in ladmem before Fillinladmem. The index is the row times
                // the row length plus the column, so row 2 with maxlength 100 and column 7 gives
                // index 207. This bit must survive the fill that follows.
                Outer.plcTask.EncodeData.ladmem[(Outer.ladptr[0].UR_x * Outer.maxlength) + RelayPos] |= 16;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x80, pnamark,
                    CodeData, 4);     //第一操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, BitConverter.ToUInt16(CodeData, 10));
                RelayPos += 7;
                // The 32-bit mark cell gets neither bit 16 nor any operand data.
                Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength);
            
                RelayPos += 7;
                //第二行32位
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 6));               
                // Same direct write for the second operand cell. With the command at 30, row 2 and
                // maxlength 100, RelayPos is 51 and the index is 251.
                Outer.plcTask.EncodeData.ladmem[(Outer.ladptr[0].UR_x * Outer.maxlength) + RelayPos] |= 16;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x80, pnamark,
                    CodeData, 8);    //第2操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, BitConverter.ToUInt16(CodeData, 14));
                RelayPos += 7;
                Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength);
                Outer.LineCmtFillin();
                
                return true;
            }
            /// <summary>
            /// FOR: one operand with its index-register word at offset 6, right after the value,
            /// not at offset 14.
            /// </summary>
            protected bool ParseFOR(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {  //for会检测线圈所以要先检查
                // LD_comd runs before the multi-coil step and the block check, because the coil
                // check depends on it.
                Outer.LD_comd();
                Outer.MulOutPro(); //多线圈处理

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长） 
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                // A single operand at +7. No K word is read and no 32-bit mark is set.
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, pnamark,
                    CodeData, 4);     //第一操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 6));
                Outer.LineCmtFillin();
             
                return true;

            }
            //很简单，只是放进指针，
            protected bool ParseCKFZ(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Two operand cells at +7 and +14 from the type/value pairs 2/4 and 6/8, with no
                // VZ, K or mark modifiers.
                Outer.MulOutPro(); //多线圈处理

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）                 
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, pnamark,
                    CodeData, 4);     //第一操作数（1步长）
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 6));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, 0x80, pnamark,
                    CodeData, 8);    //第2操作数（1步长）
                Outer.LineCmtFillin();
                return true;

            }

            //很简单，只是放进指针，
            protected bool ParsePID(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Four operand cells at +7, +14, +21 and +28. The fourth pair is the type at 14
                // and the value at 16, which other handlers read as the first operand's VZ and K,
                // so no modifier words are read.
                Outer.MulOutPro(); //多线圈处理

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）                 
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, pnamark,
                    CodeData, 4);     //第一操作数（1步长）
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 6));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, 0x80, pnamark,
                    CodeData, 8);    //第2操作数（1步长）

                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 10));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, 0x80, pnamark,
                    CodeData, 12);    //第3操作数（1步长）
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 14));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 28, Outer.maxlength, 0x80, pnamark,
                    CodeData, 16);    //第4操作数（1步长）
                Outer.LineCmtFillin();
                return true;

            }
            //这个命令是16bit的，无论如何先弄成16bit的，16是立即数
            protected bool ParseHOME(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Three operand cells at +7, +14 and +21. Only the first gets a VZ word, from 14,
                // and no K or 32-bit mark is written.
                Outer.MulOutPro(); //多线圈处理

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）                 
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, pnamark,
                    CodeData, 4);     //第一操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 14));

                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 6));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, 0x80, pnamark,
                    CodeData, 8);    //第2操作数（1步长）

                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 10));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, 0x80, pnamark,
                    CodeData, 12);    //第3操作数（1步长）
                Outer.LineCmtFillin();
                return true;
            }
            //RSVP
            protected bool ParseRSVP(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Three operand cells at +7, +14 and +21, with VZ words from 14, 18 and 22; no K
                // words are read.
                Outer.MulOutPro(); //多线圈处理

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）                 
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, pnamark,
                    CodeData, 4);     //第一操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 14));

                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 6));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, 0x80, pnamark,
                    CodeData, 8);    //第2操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, BitConverter.ToUInt16(CodeData, 18));
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 10));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, 0x80, pnamark,
                    CodeData, 12);    //第3操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, BitConverter.ToUInt16(CodeData, 22));
                // The 32-bit mark is placed after the third operand cell.
                Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, RelayPos + 28, Outer.maxlength);
                Outer.LineCmtFillin();
                return true;
            }
            /// <summary>
            /// Same layout as RSVP, except when the third operand is F. In that case it fills + 21
            /// and + 28 from offsets 22 and 24, which are the words that otherwise hold the third
            /// VZ, and no 32-bit mark is set.
            /// </summary>
            protected bool ParseWSVP(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Up to the third operand this matches ParseRSVP: cells +7 and +14 with VZ from 14
                // and 18.
                Outer.MulOutPro(); //多线圈处理

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）                 
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, pnamark,
                    CodeData, 4);     //第一操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 14));

                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 6));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, 0x80, pnamark,
                    CodeData, 8);    //第2操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, BitConverter.ToUInt16(CodeData, 18));
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 10));
                // In the F case, offset 22 is read as an operand value, not as an index register.
                if (pnamark == 4)   //F有两个操作数
                {
                    // In this branch the third operand's value word at 12 is not read, and no VZ
                    // is applied to either cell.
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, 0x80, pnamark,
                        CodeData, 22);     //第3操作数（1步长）

                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 28, Outer.maxlength, 0x90, pnamark,
                        CodeData, 24);     //第3操作数（1步长）

                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, 0x80, pnamark,
                        CodeData, 12);    //第3操作数（1步长）
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, BitConverter.ToUInt16(CodeData, 22));
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, RelayPos + 28, Outer.maxlength);
                }
                Outer.LineCmtFillin();
                return true;
            }

            //32bit,3xplus
            protected bool ParseKVZ1_KVZ2_KVZ3(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Same offsets as ParseSKVZ1_SKVZ2_KVZ3, with VZ and K on all three operands but
                // no signed marks. The third operand, for example, takes its type from 10, its
                // value from 12, VZ from 22 and K from 24.
                Outer.MulOutPro(); //多线圈处理
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int RelayPos = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                byte pnamark;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos, Outer.maxlength, 0x40, 0x00,
                    CodeData, 0);     //CMD行（1步长）                 
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, 0x80, pnamark,
                    CodeData, 4);     //第一操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 14));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, RelayPos + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 16));
                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 6));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, 0x80, pnamark,
                    CodeData, 8);    //第2操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, BitConverter.ToUInt16(CodeData, 18));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, RelayPos + 14, Outer.maxlength, BitConverter.ToUInt16(CodeData, 20));

                pnamark = (byte)DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 10));
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, 0x80, pnamark,
                    CodeData, 12);    //第3操作数（1步长）
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, BitConverter.ToUInt16(CodeData, 22));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, RelayPos + 21, Outer.maxlength, BitConverter.ToUInt16(CodeData, 24));
                Outer.LineCmtFillin();
                return true;
            }
        }
    }
}
