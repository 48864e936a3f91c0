/*
 * Translates encoded PLC instruction bytes into cells of the ladder grid
 * Outer.plcTask.EncodeData.ladmem. Handlers are stored in EncodeLadTable under a TCmdSet key by
 * Add, and Exec dispatches to them by command index. Each handler reads device types, data words
 * and V/Z/K modifiers from fixed offsets in CodeData. It then writes 7-byte cells through Outer's
 * Fillinladmem and ModifyLadMem helpers. Handlers share the cursor Outer.ladptr[0] and the error
 * flag MainData.ladderErrorfg, which they set or test before writing. Block handlers call
 * MulOutPro, check ladbknum, then take their start column from endfunpro; the LDP, ANDP and ORP
 * handlers write at the cursor instead.
 */
using System;

namespace WindowsApplication1
{
    partial class ConvertLadder
    {
	    partial class EncodeLadMem  //用于编译梯形图
	    {
            /// <summary>
            /// Handler signature: OpCode is the encoded instruction, CmdIndex its TCmdSet value and
            /// CodeData the instruction bytes read at fixed offsets. The handlers here never read
            /// CodeLen, and they return false on failure.
            /// </summary>
            public delegate bool EncodeLadFunc(int OpCode, int CmdIndex, Byte[] CodeData, int CodeLen);

            /// <summary>
            /// Empties the handler table and drops the reference when the instance is finalized.
            /// </summary>
            ~EncodeLadMem()
            {
                EncodeLadTable.Clear();
                EncodeLadTable = null;
            }
            /// <summary>
            /// Casts CmdIndex to TCmdSet for the lookup. A null entry returns false; otherwise the
            /// handler's own result is returned, with pos passed in as its CodeLen argument.
            /// </summary>
            public bool Exec(int OPCode, int CmdIndex, Byte[] PlcCode, int pos)
            {
                EncodeLadFunc func = (EncodeLadFunc)EncodeLadTable[(TCmdSet)CmdIndex];
                if (func == null) return false;
                else return func(OPCode, CmdIndex, PlcCode, pos);
            }
            /// <summary>
            /// Registers at most one handler per command: a second Add for the same TCmdSet returns
            /// false and keeps the first handler.
            /// </summary>
            public bool Add(TCmdSet cmd, EncodeLadFunc func)
            {
                if (EncodeLadTable.Contains(cmd)) return false;
                else
                {
                    EncodeLadTable.Add(cmd, func);
                    return true;
                }
            }

            /// <summary>
            /// Encodes a four-operand block: the instruction cell first, then operands whose device
            /// types are at offsets 2, 6 and 10 and whose data are at 4, 8 and 12. Operands two and
            /// three take two cells each. If endfunpro returned 21, the instruction fills column
            /// 21, operand two takes 28 and 35, operand three 42 and 49, operand four fills 56, and
            /// 63 gets the 32bs mark.
            /// </summary>
            protected bool ParseDKVZ1_KVZ2_KVZ3(int OpCode, int CmdIndex, Byte[] CodeData, int CodeLen)
            {
                Outer.MulOutPro();
                // A zero ladbknum is treated as an error: the shared flag is set and no cell is
                // written.
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                // The flag is checked again after endfunpro so that nothing is written once it is
                // set.
                int j = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg) return false;

                Outer.Fillinladmem(Outer.ladptr[0].UR_x, j, Outer.maxlength, 0x40, 0, CodeData, 0);  //插入第一点
                // Every cell spans 7 bytes of ladmem, so j moves 7 per cell.
                j += 7;
                int fromDeviceType = DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));  //第二个指定操作数的设备类型
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, j, Outer.maxlength);    //修改前一个数的最前面为点数
                // For a 32-bit device (type 4), offsets 14 and 16 are read as two data words in
                // cells of kind 0x80 and 0x90. Otherwise the same offsets are read as the V/Z and
                // K modifiers, and the second cell only gets the 32bs mark. Either way the operand
                // spans two cells.
                if (fromDeviceType == 4)
                {     //如果为32bit元件，则变为444GX444
                    //只有DMUL/DDIV指令为有符号数，其它都是无符号数
                    if (LadderForm.Lad_IsSignedCmd(CodeTransfer.Dll_GetOPCmdFromCode(OpCode)))
                    {
                        // The signed mark goes on the first of the operand's two cells.
                        Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, j, Outer.maxlength, true);
                    }
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, j, Outer.maxlength, 0x80, (byte)fromDeviceType, CodeData, 14);
                    j += 7;
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, j, Outer.maxlength, 0x90, (byte)fromDeviceType, CodeData, 16);
                    j += 7;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, j, Outer.maxlength, 0x80, (byte)fromDeviceType, CodeData, 4);
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, j, Outer.maxlength, BitConverter.ToUInt16(CodeData, 14));
                    Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, j, Outer.maxlength, BitConverter.ToUInt16(CodeData, 16));
                    j += 7;
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, j, Outer.maxlength);
                    j += 7;
                }
                // The third operand repeats the same two-cell pattern, with offsets 18 and 20 in
                // place of 14 and 16.
                fromDeviceType = DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 6));  //第三个指定操作数的设备类型
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, j, Outer.maxlength);    //修改前一个数的最前面为点数
                if (fromDeviceType == 4)
                {     //如果为32bit元件，则变为444GX444
                    //只有DMUL/DDIV指令为有符号数，其它都是无符号数
                    if (LadderForm.Lad_IsSignedCmd(CodeTransfer.Dll_GetOPCmdFromCode(OpCode)))
                    {
                        Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, j, Outer.maxlength, true);
                    }
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, j, Outer.maxlength, 0x80, (byte)fromDeviceType, CodeData, 18);
                    j += 7;
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, j, Outer.maxlength, 0x90, (byte)fromDeviceType, CodeData, 20);
                    j += 7;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, j, Outer.maxlength, 0x80, (byte)fromDeviceType, CodeData, 8);
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, j, Outer.maxlength, BitConverter.ToUInt16(CodeData, 18));
                    Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, j, Outer.maxlength, BitConverter.ToUInt16(CodeData, 20));
                    j += 7;
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, j, Outer.maxlength);
                    j += 7;
                }
                // The fourth operand has no 32-bit branch: it always uses the data word at 12,
                // modifiers at 22 and 24, and a 32bs mark on the following cell.
                fromDeviceType = DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 10));  //第四个指定操作数的设备类型
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, j, Outer.maxlength);    //修改前一个数的最前面为点数
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, j, Outer.maxlength, 0x80, (byte)fromDeviceType, CodeData, 12);
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, j, Outer.maxlength, BitConverter.ToUInt16(CodeData, 22));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, j, Outer.maxlength, BitConverter.ToUInt16(CodeData, 24));
                j += 7;
                Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, j, Outer.maxlength);
                // Called only after every cell of the instruction has been written.
                Outer.LineCmtFillin();
                return true;
            }

            /// <summary>
            /// Encodes an instruction with one operand. The device type comes from the opcode
            /// itself, not from CodeData, and the data word at offset 2 goes in the cell after the
            /// instruction.
            /// </summary>
            protected bool ParsePLS(int OpCode, int CmdIndex, Byte[] CodeData, int CodeLen)
            {
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int j = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg) return false;

                Outer.Fillinladmem(Outer.ladptr[0].UR_x, j, Outer.maxlength, 0x40, 0, CodeData, 0);    //插入第一点
                int redevType = CodeTransfer.Dll_GetOPDeviceFromCode(OpCode);
                // A -1 device type returns false without setting ladderErrorfg, and the
                // instruction cell at j has already been written by then.
                if (redevType == -1) return false;
                int fromDeviceType = DeviceType2RelayName((OP_DEVICE_TYPE)redevType);      //指定操作数的设备类型
                // j itself is not advanced; the operand is written directly at j + 7.
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, j + 7, Outer.maxlength, 0x80, (byte)fromDeviceType, CodeData, 2);   //插入第二点
                Outer.LineCmtFillin();
                return true;
            }
        
            /// <summary>
            /// Encodes one operand, with the device type at offset 2, the data at 4 and a V/Z
            /// modifier at 6, in the cell after the instruction. Unlike ParseKVZ1, no K modifier is
            /// applied.
            /// </summary>
            protected bool ParseVZ1(int OpCode, int CmdIndex, Byte[] CodeData, int CodeLen)
            {
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int j = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg) return false;

                Outer.Fillinladmem(Outer.ladptr[0].UR_x, j, Outer.maxlength, 0x40, 0, CodeData, 0);    //插入第一点
                int fromDeviceType = DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));      //指定操作数的设备类型
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, j + 7, Outer.maxlength, 0x80, (byte)fromDeviceType, CodeData, 4);   //插入第二点
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, j + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 6));
                Outer.LineCmtFillin();
                return true;
            }

            /// <summary>
            /// Same as ParseVZ1, plus a K modifier read from offset 8 and applied to the same
            /// operand cell.
            /// </summary>
            protected bool ParseKVZ1(int OpCode, int CmdIndex, Byte[] CodeData, int CodeLen)
            {
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int j = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg) return false;

                Outer.Fillinladmem(Outer.ladptr[0].UR_x, j, Outer.maxlength, 0x40, 0, CodeData, 0);    //插入第一点
                int fromDeviceType = DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));      //指定操作数的设备类型
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, j + 7, Outer.maxlength, 0x80, (byte)fromDeviceType, CodeData, 4);   //插入第二点
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, j + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 6));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, j + 7, Outer.maxlength, BitConverter.ToUInt16(CodeData, 8));
                Outer.LineCmtFillin();
                return true;
            }

            /// <summary>
            /// Single-operand form of the double-width layout. D_Hex marks the operand cell, which
            /// takes its data, V/Z and K from offsets 4, 6 and 8. The next cell gets the 32bs mark,
            /// so the operand spans two cells.
            /// </summary>
            protected bool ParseDKVZ1(int OpCode, int CmdIndex, Byte[] CodeData, int CodeLen)
            {
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                int j = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg) return false;

                Outer.Fillinladmem(Outer.ladptr[0].UR_x, j, Outer.maxlength, 0x40, 0, CodeData, 0);  //插入第一点
                j += 7;
                int fromDeviceType = DeviceType2RelayName((OP_DEVICE_TYPE)BitConverter.ToUInt16(CodeData, 2));  //操作数的设备类型
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, j, Outer.maxlength);    //修改前一个数的最前面为点数
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, j, Outer.maxlength, 0x80, (byte)fromDeviceType, CodeData, 4);
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, j, Outer.maxlength, BitConverter.ToUInt16(CodeData, 6));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, j, Outer.maxlength, BitConverter.ToUInt16(CodeData, 8));
                j += 7;
                Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, j, Outer.maxlength);
                j += 7;
                Outer.LineCmtFillin();
                return true;
            }

            /// <summary>
            /// Runs LD_comd, writes a single-operand element at the cursor (UR_x, UR_y), then moves
            /// the cursor one cell right. Unlike the other handlers, it does not check ladbknum.
            /// </summary>
            protected bool ParseLDP(int OpCode, int CmdIndex, Byte[] CodeData, int CodeLen)
            {
                Outer.LD_comd();
                // ladmem is a flat row-major grid in which row x starts at x * maxlength. For
                // example, maxlength 70, row 2 and column 14 give pos 154.
                int pos = Outer.ladptr[0].UR_x * Outer.maxlength + Outer.ladptr[0].UR_y;
                // The low nibble of byte 1 and bit 0x10 of byte 2 are saved before Fillinladmem
                // and restored after it, so the cell keeps its earlier line-segment and flag bits.
                Byte lastLn = (Byte)(Outer.plcTask.EncodeData.ladmem[pos + 1] & 0x0F);  //取原来线段数
                Byte lastSign = (Byte)(Outer.plcTask.EncodeData.ladmem[pos + 2] & 0x10);  //取原来标志

                int redevType = CodeTransfer.Dll_GetOPDeviceFromCode(OpCode);      //指定操作数的设备类型
                // A -1 from the opcode lookup returns false, but only after LD_comd has already
                // run.
                if (redevType == -1) return false;

                Byte fromDeviceType = (Byte)DeviceType2RelayName((OP_DEVICE_TYPE)redevType);
                // LDP selects cell kind 0xB0; every other index routed here gets 0xC0.
                Byte opDeviceBit = ((CmdIndex == (int)TCmdSet.LDP)? (Byte)0xB0 : (Byte)0xC0);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, Outer.ladptr[0].UR_y, Outer.maxlength, opDeviceBit, fromDeviceType, CodeData, 2);//插入元件
                // Only the saved bits are replaced; the rest of each byte keeps what Fillinladmem
                // wrote.
                Outer.plcTask.EncodeData.ladmem[pos + 1] &= (Byte)0xF0;      //线段清0
                Outer.plcTask.EncodeData.ladmem[pos + 1] |= lastLn;    //恢复线段
                Outer.plcTask.EncodeData.ladmem[pos + 2] &= (Byte)0xEF;      //清除标志
                Outer.plcTask.EncodeData.ladmem[pos + 2] |= lastSign;    //恢复标志
                // Moves the cursor one 7-byte cell right for the next element.
                Outer.ladptr[0].UR_y += 7;
                return true;
            }

            /// <summary>
            /// Checks ladbknum before MulOutPro, which is the reverse of the block handlers. It
            /// writes at the cursor with the same bit restore as ParseLDP, then calls
            /// ladmemcorstate before advancing.
            /// </summary>
            protected bool ParseANDP(int OpCode, int CmdIndex, Byte[] CodeData, int CodeLen)
            {
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                Outer.MulOutPro();
                int pos = Outer.ladptr[0].UR_x * Outer.maxlength + Outer.ladptr[0].UR_y;
                Byte lastLn = (Byte)(Outer.plcTask.EncodeData.ladmem[pos + 1] & 0x0F);  //取原来线段数
                Byte lastSign = (Byte)(Outer.plcTask.EncodeData.ladmem[pos + 2] & 0x10);  //取原来标志

                int redevType = CodeTransfer.Dll_GetOPDeviceFromCode(OpCode);      //指定操作数的设备类型
                if (redevType == -1) return false;

                Byte fromDeviceType = (Byte)DeviceType2RelayName((OP_DEVICE_TYPE)redevType);
                // ANDP gets kind 0xB0; any other index routed here gets 0xC0.
                Byte opDeviceBit = ((CmdIndex == (int)TCmdSet.ANDP) ? (Byte)0xB0 : (Byte)0xC0);
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, Outer.ladptr[0].UR_y, Outer.maxlength, opDeviceBit, fromDeviceType, CodeData, 2);//插入元件
                Outer.plcTask.EncodeData.ladmem[pos + 1] &= (Byte)0xF0;      //线段清0
                Outer.plcTask.EncodeData.ladmem[pos + 1] |= lastLn;    //恢复线段
                Outer.plcTask.EncodeData.ladmem[pos + 2] &= (Byte)0xEF;      //清除标志
                Outer.plcTask.EncodeData.ladmem[pos + 2] |= lastSign;    //恢复标志

                // Receives the cursor position, the grid by ref and MainData.ladmemline - 1, and
                // runs before UR_y moves on.
                Outer.plcTask.LadderWnd.ladmemcorstate(Outer.ladptr[0].UR_x, Outer.ladptr[0].UR_y, Outer.maxlength, ref Outer.plcTask.EncodeData.ladmem, MainData.ladmemline - 1);
                Outer.ladptr[0].UR_y += 7;
                return true;
            }

            /// <summary>
            /// Places the element on a new row below the block at (DL_x, DL_y). It then sets the
            /// cells between it and UR_y on that row and calls OR_vline. The cursor column UR_y is
            /// not moved.
            /// </summary>
            protected bool ParseORP(int OpCode, int CmdIndex, Byte[] CodeData, int CodeLen)
            {
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }
                // DL_x is incremented before it is read, so i is the row under the previous
                // lower-left row.
                Outer.ladptr[0].DL_x = Outer.ladptr[0].DL_x + 1;
                int i = Outer.ladptr[0].DL_x, j = Outer.ladptr[0].DL_y;
                int pos = Outer.ladptr[0].UR_x * Outer.maxlength + Outer.ladptr[0].UR_y;
                Byte lastLn = (Byte)(Outer.plcTask.EncodeData.ladmem[pos + 1] & 0x0F);  //取原来线段数
                Byte lastSign = (Byte)(Outer.plcTask.EncodeData.ladmem[pos + 2] & 0x10);  //取原来标志

                int redevType = CodeTransfer.Dll_GetOPDeviceFromCode(OpCode);      //指定操作数的设备类型
                if (redevType == -1) return false;

                Byte fromDeviceType = (Byte)DeviceType2RelayName((OP_DEVICE_TYPE)redevType);
                // ORP gets kind 0xB0; any other index routed here gets 0xC0.
                Byte opDeviceBit = ((CmdIndex == (int)TCmdSet.ORP) ? (Byte)0xB0 : (Byte)0xC0);
                Outer.Fillinladmem(i, j, Outer.maxlength, opDeviceBit, fromDeviceType, CodeData, 2);//插入元件
                Outer.plcTask.EncodeData.ladmem[pos + 1] &= (Byte)0xF0;      //线段清0
                Outer.plcTask.EncodeData.ladmem[pos + 1] |= lastLn;    //恢复线段
                Outer.plcTask.EncodeData.ladmem[pos + 2] &= (Byte)0xEF;      //清除标志
                Outer.plcTask.EncodeData.ladmem[pos + 2] |= lastSign;    //恢复标志
                // Each cell on row i after the element, up to but not including UR_y, gets high
                // nibble 5 in byte 1 with its low nibble kept. The low nibble is at most 0x0F, so
                // += 0x50 cannot carry. For example, j = 0 and UR_y = 21 touch columns 7 and 14.
                for (int n = j + 7; n < Outer.ladptr[0].UR_y; n += 7)
                {
                    Outer.plcTask.EncodeData.ladmem[Outer.maxlength * i + n+1] &= 0x0f;
                    Outer.plcTask.EncodeData.ladmem[Outer.maxlength * i + n+1] += 0x50;
                }
                // OR_vline runs last, after the row has been filled.
                Outer.OR_vline();
                return true;
            }
	    }
    }
}
