/*
 * Turns one encoded instruction, held as bytes in CodeData, into 7-byte cells in the shared buffer
 * Outer.plcTask.EncodeData.ladmem. The cursor kept in Outer.ladptr[0] says where the cells go.
 * ParseDLDe, ParseANDe, ParseDANDe, ParseORe and ParseDORe write an opcode cell and then operand
 * cells from the cursor on, and move UR_y past them. The Parse methods that call endfunpro take
 * their start offset from it and finish with LineCmtFillin. Failures set the shared flag
 * MainData.ladderErrorfg and return false. Operands whose relay code is 4 can take two cells
 * instead of one, so later offsets depend on that choice.
 */
using System;

namespace WindowsApplication1
{
    /// <summary>
    /// ConvertLadder에 속한 class. 최초 작성 한다.
    /// </summary>
    internal partial class ConvertLadder
    {
        private partial class EncodeLadMem 
        {

            /// <summary>
            /// enDLDe  [D] L [D]
            /// </summary>
            /// <param name="OpCode">명령어 코드</param>
            /// <param name="CmdIndex">Table 코드</param>
            /// <param name="CodeData">Binary data</param>
            /// <param name="CodeLen">데이타 길이</param>
            /// <returns>false: 실패 </returns>
            protected bool ParseDLDe(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // LD_comd runs first, and UR_y is read only after it returns, so any cursor change
                // it makes already applies to this instruction's cells.
                Outer.LD_comd();    // '[ ]' 표시

                // The buffer index is maxlength * x + y: x picks a block of maxlength bytes and y
                // is a byte offset inside it. Each cell is 7 bytes wide, which is why cy moves in
                // steps of 7.
                int cy = Outer.ladptr[0].UR_y;
                // The opcode cell is built from CodeData starting at byte 0, with mark 224 and
                // relay code 0.
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 224, 0, CodeData, 0);

                cy = cy + 7;
                // The 16-bit device-type word at bytes 2-3 decides the relay code of the first
                // operand, and so which of the two layouts below is used.
                int xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));

                // The D_Hex change is made on the operand's first cell before either branch fills
                // it, so both layouts get it.
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                // With code 4 the operand fills two cells from bytes 10 and 12, the second with
                // mark 144. Otherwise it fills one cell from byte 4, adds the VZ word (bytes
                // 10-11) and K word (bytes 12-13), and puts a 32bs cell after it. Either way two
                // cells are used and cy ends 14 further on.
                if ( xflg == 4 )
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, cy, Outer.maxlength, true);
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 10);      // '- VZ 1'
                    cy = cy + 7;
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 144, (byte)xflg, CodeData, 12);      // '-    D'
                    cy = cy + 7;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 4);       // '- VZ 1'
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 10));
                    Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 12));

                    cy = cy + 7;
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                    cy = cy + 7;
                }

                // The second operand uses the same layout shifted by four bytes: type word at 6,
                // and either bytes 14/16 or data at 8 with VZ at 14 and K at 16.
                xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                if ( xflg == 4 )
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, cy, Outer.maxlength, true);
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 14);      // '- VZ 1'
                    cy = cy + 7;
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 144, (byte)xflg, CodeData, 16);      // '-    D'
                    cy = cy + 7;
                }
                else
                {
                    // In this branch cy is not moved past the 32bs cell, so the final advance of
                    // UR_y below uses a constant and not cy.
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 8);       // '- VZ 1'
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 14));
                    Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 16));
                    cy = cy + 7;

                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                }
                // Five cells are used: opcode, two for each operand. Starting at UR_y = 0, they
                // sit at 0, 7, 14, 21 and 28, and the next instruction begins at 35.
                Outer.ladptr[0].UR_y = Outer.ladptr[0].UR_y + 35;

                // There is no failure path here, so the result is true for any input that does not
                // throw.
                return true;
            }


            /// <summary>
            /// enANDe  ( [d] L [d] )
            /// </summary>
            /// <param name="OpCode">명령코드</param>
            /// <param name="CmdIndex">Table 코드</param>
            /// <param name="CodeData">Binary data</param>
            /// <param name="CodeLen">데이타 길이</param>
            /// <returns>false: 실패 </returns>
            protected bool ParseANDe(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // With ladbknum at 0 the shared error flag is set and the method returns before
                // writing anything to ladmem. Callers can test either the flag or the return
                // value.
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                // MulOutPro runs before UR_y is read, so the opcode cell goes wherever the cursor
                // stands after it.
                Outer.MulOutPro();
                int cy = Outer.ladptr[0].UR_y;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 224, 0, CodeData, 0);

                // ladmemcorstate works on the opcode cell just written. It gets the buffer by ref
                // and MainData.ladmemline - 1 as its last line.
                Outer.plcTask.LadderWnd.ladmemcorstate(Outer.ladptr[0].UR_x, cy, Outer.maxlength, ref Outer.plcTask.EncodeData.ladmem, MainData.ladmemline - 1);
                cy = cy + 7;

                // Each operand here takes exactly one cell, unlike ParseDANDe. The signed mark is
                // applied before the fill when the code is 4, and the data comes from byte 4 with
                // VZ at byte 10 and K at byte 12.
                int xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                if ( xflg == 4 )
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, cy, Outer.maxlength, true);
                }
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 4);     //'- VZ 1'
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 10));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 12));

                cy = cy + 7;
                // The second operand reads its type word at byte 6, its data at 8, VZ at 14 and K
                // at 16.
                xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                if ( xflg == 4 )
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, cy, Outer.maxlength, true);
                }
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 8);     //'- VZ 1'
                Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 14));
                Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 16));

                // Three cells are used: opcode and two single-cell operands. From UR_y = 35 they
                // are at 35, 42 and 49, and the next instruction starts at 56.
                Outer.ladptr[0].UR_y = Outer.ladptr[0].UR_y + 21;
                return true;
            }


            /// <summary>
            /// newANDe 가변길이를 처리하기 위해 DataDec 명령어 처리 특수 메소드 추가
            /// [D] L [D] 
            /// DataDec을 포함한 새로운 DATATYPE의 65536 Step 이상 사용가능 처리
            /// </summary>
            /// <param name="OpCode">명령어 코드</param>
            /// <param name="CmdIndex">Table 코드</param>
            /// <param name="CodeData">Binary data</param>
            /// <param name="CodeLen">데이타 길이</param>
            /// <returns>false: 실패 </returns>
            protected bool ParseDANDe(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // This uses the same guard as ParseANDe: with ladbknum 0, nothing is written and
                // the error flag is raised.
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                // MulOutPro must come before UR_y is read, as in ParseANDe.
                Outer.MulOutPro();
                int cy = Outer.ladptr[0].UR_y;
                Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 224, 0, CodeData, 0);
                // The opcode cell gets the same ladmemcorstate pass as in ParseANDe before any
                // operand is placed.
                Outer.plcTask.LadderWnd.ladmemcorstate(Outer.ladptr[0].UR_x, cy, Outer.maxlength, ref Outer.plcTask.EncodeData.ladmem, MainData.ladmemline - 1);
                cy = cy + 7;
                // From here the operand layout matches ParseDLDe, with each operand two cells
                // wide. Only the set-up before this point differs.
                int xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                // DATA TYPE 수정
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                // With code 4 the operand's two cells come from bytes 10 and 12. Otherwise data
                // comes from byte 4 with VZ and K words from bytes 10 and 12, and a 32bs cell
                // follows.
                if ( xflg == 4 )
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, cy, Outer.maxlength, true);
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 10);     //'- VZ 1'
                    cy = cy + 7;
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 144, (byte)xflg, CodeData, 12);     //'-    D'
                    cy = cy + 7;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 4);     //'- VZ 1'
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 10));
                    Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 12));
                    cy = cy + 7;
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                    cy = cy + 7;
                }
                // The second operand's type word is at byte 6, and its data is either bytes 14/16
                // or byte 8 with VZ/K at 14/16.
                xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                if ( xflg == 4 )
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, cy, Outer.maxlength, true);
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 14);     //'- VZ 1'
                    cy = cy + 7;
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 144, (byte)xflg, CodeData, 16);     //'-    D'
                    cy = cy + 7;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 8);     //'- VZ 1'
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 14));
                    Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 16));
                    cy = cy + 7;
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                }
                // Five cells are used (opcode plus 2 + 2), so the cursor moves 35 bytes, the same
                // as ParseDLDe.
                Outer.ladptr[0].UR_y = Outer.ladptr[0].UR_y + 35;

                return true;
            }


            /// <summary>
            /// enOre  [ D] ┬ [D]  ORe
            ///           └ [D]
            /// </summary>
            /// <param name="OpCode">명령어 코드</param>
            /// <param name="CmdIndex">Table 코드</param>
            /// <param name="CodeData">Binary data</param>
            /// <param name="CodeLen">데이타 길이</param>
            /// <returns>false: 실패 </returns>
            protected bool ParseORe(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Without ladbknum there is nothing to branch from, so the error flag is set and
                // no cells are written.
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                // DL_x is advanced before any write, so the branch goes into the next block of
                // maxlength bytes. Writing starts at offset DL_y, not UR_y.
                Outer.ladptr[0].DL_x = Outer.ladptr[0].DL_x + 1;
                int cy = Outer.ladptr[0].DL_y;
                // The branch's opcode cell is written like a main-line opcode cell, but in block
                // DL_x.
                Outer.Fillinladmem(Outer.ladptr[0].DL_x, cy, Outer.maxlength, 224, 0, CodeData, 0);
                cy = cy + 7;

                // The first branch operand takes one cell, with data from byte 4, VZ from byte 10
                // and K from byte 12. The signed mark is added when the relay code is 4.
                int xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                Outer.Fillinladmem(Outer.ladptr[0].DL_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 4);
                if ( xflg == 4 )
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].DL_x, cy, Outer.maxlength, true);
                }
                Outer.ModifyLadMemVZ(Outer.ladptr[0].DL_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 10));
                Outer.ModifyLadMemK(Outer.ladptr[0].DL_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 12));
                cy = cy + 7;

                // The second branch operand takes its type word from byte 6, data from 8, VZ from
                // 14 and K from 16.
                xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                if ( xflg == 4 )
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].DL_x, cy, Outer.maxlength, true);
                }
                Outer.Fillinladmem(Outer.ladptr[0].DL_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 8);
                Outer.ModifyLadMemVZ(Outer.ladptr[0].DL_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 14));
                Outer.ModifyLadMemK(Outer.ladptr[0].DL_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 16));
                cy = cy + 7;

                // The main line (block UR_x, up to UR_y) and the branch (block DL_x, up to cy) are
                // made to end at the same offset. The shorter one gets filler 82 in byte 1 of each
                // missing cell. Example: UR_y = 14 and cy = 21 gives one pass with i = 14, writing
                // ladmem[maxlength * UR_x + 15].
                int i;
                if ( Outer.ladptr[0].UR_y < cy )
                {
                    for ( i = Outer.ladptr[0].UR_y; i < cy; i = i + 7 )
                    {
                        // The byte is cleared first, so after the OR it holds exactly 82 whatever
                        // it held before.
                        Outer.plcTask.EncodeData.ladmem[Outer.maxlength * Outer.ladptr[0].UR_x + i + 1] = 0;
                        Outer.plcTask.EncodeData.ladmem[Outer.maxlength * Outer.ladptr[0].UR_x + i + 1] |= 82;        //'word |0x52,---- | '
                    }
                    // Setting UR_y to cy makes the next test false, so at most one of the two
                    // loops runs.
                    Outer.ladptr[0].UR_y = cy;
                }
                // Here the branch is the shorter side. With UR_y = 35 and cy = 21, cells 21 and 28
                // of block DL_x get the filler, and UR_y stays 35.
                if ( Outer.ladptr[0].UR_y > cy )
                {
                    for ( i = cy; i < Outer.ladptr[0].UR_y; i = i + 7 )
                    {
                        Outer.plcTask.EncodeData.ladmem[Outer.maxlength * Outer.ladptr[0].DL_x + i + 1] = 0;
                        Outer.plcTask.EncodeData.ladmem[Outer.maxlength * Outer.ladptr[0].DL_x + i + 1] |= 82;        //'word |0x52,---- | '
                    }
                }
                // OR_vline is called only after both sides end at the same offset.
                Outer.OR_vline();

                return true;
            }


            /// <summary>
            /// enOre 가변 형태의 DataDec을 처리하기 위한 특수 루틴 추가
            /// [D] ┬ [D]
            ///     └ [D]
            /// </summary>
            /// <param name="OpCode">명령어 코드</param>
            /// <param name="CmdIndex">Table 코드</param>
            /// <param name="CodeData">Binary data</param>
            /// <param name="CodeLen">데이타 길이</param>
            /// <returns>false: 실패 </returns>
            protected bool ParseDORe(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // The guard matches ParseORe: no ladbknum means an error and no writes.
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                // As in ParseORe, the branch goes into block DL_x + 1, starting at DL_y.
                Outer.ladptr[0].DL_x = Outer.ladptr[0].DL_x + 1;
                int cy = Outer.ladptr[0].DL_y;
                Outer.Fillinladmem(Outer.ladptr[0].DL_x, cy, Outer.maxlength, 224, 0, CodeData, 0);
                cy = cy + 7;
                // Branch operands here are two cells wide, as in ParseDANDe, so from DL_y = 0 the
                // branch ends at cy = 35 instead of 21.
                int xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                // DATA TYPE 수정
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].DL_x, cy, Outer.maxlength);
                // With code 4 the cells come from bytes 10 and 12. Otherwise data from byte 4, VZ
                // and K from 10 and 12, plus a 32bs cell.
                if ( xflg == 4 )
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].DL_x, cy, Outer.maxlength, true);
                    Outer.Fillinladmem(Outer.ladptr[0].DL_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 10);
                    cy = cy + 7;
                    Outer.Fillinladmem(Outer.ladptr[0].DL_x, cy, Outer.maxlength, 144, (byte)xflg, CodeData, 12);
                    cy = cy + 7;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].DL_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 4);
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].DL_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 10));
                    Outer.ModifyLadMemK(Outer.ladptr[0].DL_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 12));
                    cy = cy + 7;
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].DL_x, cy, Outer.maxlength);
                    cy = cy + 7;
                }
                // The second operand uses type word 6, and either bytes 14/16 or byte 8 with VZ/K
                // from 14/16.
                xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                Outer.ModifyLadMemD_Hex(Outer.ladptr[0].DL_x, cy, Outer.maxlength);
                if ( xflg == 4 )
                {
                    Outer.ModifyLadMemSigned(Outer.ladptr[0].DL_x, cy, Outer.maxlength, true);
                    Outer.Fillinladmem(Outer.ladptr[0].DL_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 14);
                    cy = cy + 7;
                    Outer.Fillinladmem(Outer.ladptr[0].DL_x, cy, Outer.maxlength, 144, (byte)xflg, CodeData, 16);
                    cy = cy + 7;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].DL_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 8);
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].DL_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 14));
                    Outer.ModifyLadMemK(Outer.ladptr[0].DL_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 16));
                    cy = cy + 7;
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].DL_x, cy, Outer.maxlength);
                    cy = cy + 7;
                }
                // The same balancing as ParseORe. With UR_y = 21 and the branch ending at 35,
                // cells 21 and 28 of block UR_x get filler 82, and UR_y becomes 35.
                int i;
                if ( Outer.ladptr[0].UR_y < cy )
                {
                    for ( i = Outer.ladptr[0].UR_y; i < cy; i = i + 7 )
                    {
                        Outer.plcTask.EncodeData.ladmem[Outer.maxlength * Outer.ladptr[0].UR_x + i + 1] = 0;
                        Outer.plcTask.EncodeData.ladmem[Outer.maxlength * Outer.ladptr[0].UR_x + i + 1] |= 82;        //'word |0x52,---- | '
                    }
                    Outer.ladptr[0].UR_y = cy;
                }
                // This runs only when the main line is longer than the five-cell branch. The
                // branch is then padded up to UR_y.
                if ( Outer.ladptr[0].UR_y > cy )
                {
                    for ( i = cy; i < Outer.ladptr[0].UR_y; i = i + 7 )
                    {
                        Outer.plcTask.EncodeData.ladmem[Outer.maxlength * Outer.ladptr[0].DL_x + i + 1] = 0;
                        Outer.plcTask.EncodeData.ladmem[Outer.maxlength * Outer.ladptr[0].DL_x + i + 1] |= 82;        //'word |0x52,---- | '
                    }
                }
                // The vertical link is drawn once both ends line up.
                Outer.OR_vline();

                return true;
            }


            /// <summary>
            /// enKVZ1_K2 K+VZ 명령어를 제외한 2개의 operand 입력값
            /// Ladder에서 operand를 2개 입력할 수 있도록 수정 0x64X명령어에서 TABLE_EnSTDIN설정
            /// </summary>
            /// <param name="OpCode">명령어 코드</param>
            /// <param name="CmdIndex">Table 코드</param>
            /// <param name="CodeData">Binary data</param>
            /// <param name="CodeLen">데이타 길이</param>
            /// <returns>false: 실패 </returns>
            /// 
            protected bool ParseKVZ1_K2(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // Here MulOutPro runs before the ladbknum guard, so it has already run when the
                // guard fails.
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                // endfunpro, given Spectokenlength, yields the offset of the opcode cell. It can
                // raise the error flag, and that is checked before anything is written.
                int cy = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                else
                {
                    // The opcode cell uses mark 64. cy is not advanced; the operands sit at fixed
                    // offsets cy + 7 and cy + 14.
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 64, 0, CodeData, 0);

                    int xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy + 7, Outer.maxlength, 128, (byte)xflg, CodeData, 4);      // '- VZ 1'
                    // In this layout the VZ word is at byte 8 and the K word at byte 10, because
                    // byte 6 holds the result operand's data.
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy + 7, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 8));
                    Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, cy + 7, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 10));

                    // The result operand has no type word of its own: relay code 4 is passed
                    // directly, and its data comes from byte 6.
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy + 14, Outer.maxlength, 128, 4, CodeData, 6);      // '- VZ 3' 계산결과를 저장하는 operand 4byte
                    // LineCmtFillin is the last step in each method that starts with endfunpro. It
                    // runs only on the success path.
                    Outer.LineCmtFillin();
                    return true;
                }
            }


            /// <summary>
            /// enVZ1_VZ2 VZ를 2개 받아 VZ 1개를 출력
            /// </summary>
            /// <param name="OpCode">명령어 코드</param>
            /// <param name="CmdIndex">Table 코드</param>
            /// <param name="CodeData">Binary data</param>
            /// <param name="CodeLen">데이타 길이</param>
            /// <returns>false: 실패 </returns>
            /// 
            protected bool ParseVZ1_VZ2(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // As in ParseKVZ1_K2, MulOutPro runs before the guard.
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                // Any error raised by endfunpro stops the method before the opcode cell is
                // written.
                int cy = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 64, 0, CodeData, 0);

                    // The first operand's type word is at byte 2 and its data at byte 4. It is
                    // placed at cy + 7 with no K word.
                    int xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy + 7, Outer.maxlength, 128, (byte)xflg, CodeData, 4);      // '- VZ 1'
                    // VZ for the first operand is read from byte 10 and for the second from byte
                    // 12. The K3 variant reads them from 14 and 16, and KVZ1_VZ2_K3 from 14 and 18
                    // because the first operand's K word sits between.
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy + 7, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 10));
                    // The second operand's type word is at byte 6 and its data at byte 8. It is
                    // placed at cy + 14 with its VZ from byte 12.
                    xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy + 14, Outer.maxlength, 128, (byte)xflg, CodeData, 8);     // '- VZ 3' 계산결과를 저장하는 operand 4byte
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy + 14, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 12));
                    // Three cells are used, at cy, cy + 7 and cy + 14.
                    Outer.LineCmtFillin();

                    return true;
                }
            }


            /// <summary>
            /// enVZ1_VZ2_K3 입출력 3gkfmf tnqkf whdhkswk dlTek.
            /// </summary>
            /// <param name="OpCode">명령어 코드</param>
            /// <param name="CmdIndex">Table 코드</param>
            /// <param name="CodeData">Binary data</param>
            /// <param name="CodeLen">데이타 길이</param>
            /// <returns>false: 실패 </returns>
            /// 
            protected bool ParseVZ1_VZ2_K3(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // MulOutPro again comes before the guard.
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                // endfunpro gives the start offset. On error the method returns false with nothing
                // written.
                int cy = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 64, 0, CodeData, 0);

                    // The first operand goes at cy + 7. Its VZ is at byte 14 because bytes 12-13
                    // hold the third operand's data.
                    int xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy + 7, Outer.maxlength, 128, (byte)xflg, CodeData, 4);      // '- VZ 1'
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy + 7, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 14));

                    // The second operand goes at cy + 14, with type at byte 6, data at 8 and VZ at
                    // 16.
                    xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy + 14, Outer.maxlength, 128, (byte)xflg, CodeData, 8);     // '- VZ 3' 계산결과를 저장하는 operand 4byte
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy + 14, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 16));
                    // The third operand uses fixed relay code 4 and data from byte 12, at cy + 21.
                    // The instruction spans four cells.
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy + 21, Outer.maxlength, 128, 4, CodeData, 12);       // '- VZ 5'
                    Outer.LineCmtFillin();

                    return true;
                }
            }


            /// <summary>
            /// enFVZ1_FVZ2_VZ3  3 i/f 명령어로 수정함( Float Type )
            /// </summary>
            /// <param name="OpCode">명령어 코드</param>
            /// <param name="CmdIndex">Table 코드</param>
            /// <param name="CodeData">Binary data</param>
            /// <param name="CodeLen">데이타 길이</param>
            /// <returns>false: 실패 </returns>
            /// 
            protected bool ParseFVZ1_FVZ2_VZ3(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // MulOutPro runs before the guard, as in the other endfunpro-based methods.
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                // On an endfunpro error the method returns false before any cell is written.
                int cy = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 64, 0, CodeData, 0);

                    // Unlike the fixed-offset methods, cy is advanced cell by cell here, because
                    // each operand's width depends on its relay code.
                    cy = cy + 7;
                    int xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                    // With code 4 the first cell passes relay code 3 with data from byte 14, and
                    // the second cell passes code 4 with mark 144 and data from byte 16. Otherwise
                    // data comes from byte 4, VZ from 14, and a 32bs cell follows. Both paths use
                    // two cells.
                    if ( xflg == 4 )
                    {
                        Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, 3, CodeData, 14); //'- VZ 1'
                        cy = cy + 7;
                        Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 144, (byte)xflg, CodeData, 16); //'-    D'
                        cy = cy + 7;
                    }
                    else
                    {
                        Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 4);     //'- VZ 1'
                        Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 14)); //condition float 형으로 처리
                        cy = cy + 7;
                        Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                        cy = cy + 7;
                    }

                    // The second operand reads its type word from byte 6. With code 4 its cells
                    // come from bytes 18 and 20; otherwise data comes from byte 8 and VZ from byte
                    // 18.
                    xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                    if ( xflg == 4 )
                    {
                        Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, 3, CodeData, 18);    //'- VZ 1'
                        cy = cy + 7;
                        Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 144, (byte)xflg, CodeData, 20);    //'-    D'
                        cy = cy + 7;
                    }
                    else
                    {
                        Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 8);    //'- VZ 1'
                        Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 18));  //condition float 형으로 처리
                        cy = cy + 7;
                        Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                        cy = cy + 7;
                    }

                    // The result operand takes its type word from byte 10, data from 12 and VZ
                    // from 22, followed by a 32bs cell. From cy = 0 the cells run: opcode 0,
                    // operand one 7/14, operand two 21/28, result 35/42.
                    xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 10));
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 12);     //'- VZ 2' 계산결과를 저장하는 operand 4byte
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 22)); //condition float 형으로 처리
                    cy = cy + 7;
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                    cy = cy + 7;

                    // The comment fill-in closes the instruction after all seven cells are placed.
                    Outer.LineCmtFillin();

                    return true;
                }
            }


            /// <summary>
            /// enFVZ1_VZ2  2 i/f 명령어로 수정함( Float Type )
            /// </summary>
            /// <param name="OpCode">명령어 코드</param>
            /// <param name="CmdIndex">Table 코드</param>
            /// <param name="CodeData">Binary data</param>
            /// <param name="CodeLen">데이타 길이</param>
            /// <returns>false: 실패 </returns>
            /// 
            protected bool ParseFVZ1_VZ2(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // MulOutPro comes before the guard here too.
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                // endfunpro's result is used only if the error flag stays clear.
                int cy = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 64, 0, CodeData, 0);
                    // cy moves cell by cell from the opcode, as in ParseFVZ1_FVZ2_VZ3.
                    cy = cy + 7;
                    int xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                    // With code 4, relay code 3 with data from byte 10 goes first, then a 144 cell
                    // from byte 12. Otherwise data comes from byte 4, VZ from byte 10, and a 32bs
                    // cell follows.
                    if ( xflg == 4 )
                    {
                        Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, 3, CodeData, 10); //'- VZ 1'
                        cy = cy + 7;
                        Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 144, (byte)xflg, CodeData, 12); //'-    D'
                        cy = cy + 7;
                    }
                    else
                    {
                        Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 4);
                        Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 10));  //condition float 형으로 처리
                        cy = cy + 7;
                        Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                        cy = cy + 7;
                    }

                    // The result operand has type word 6, data 8 and VZ 14, plus a 32bs cell. From
                    // cy = 0 the cells are opcode 0, operand 7/14, result 21/28.
                    xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 8); //'- VZ 2' 계산결과를 저장하는 operand 4byte
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 14));//condition float 형으로 처리
                    cy = cy + 7;
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                    cy = cy + 7;

                    // Five cells end at cy + 28 before the fill-in.
                    Outer.LineCmtFillin();
                    return true;
                }
            }


            /// <summary>
            /// enKVZ1_VZ2  K + VZ 18항목 명령어로 수정함
            /// </summary>
            /// <param name="OpCode">명령어 코드</param>
            /// <param name="CmdIndex">Table 코드</param>
            /// <param name="CodeData">Binary data</param>
            /// <param name="CodeLen">데이타 길이</param>
            /// <returns>false: 실패 </returns>
            protected bool ParseKVZ1_VZ2(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // MulOutPro comes before the guard.
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                // The start offset comes from endfunpro. An error it raises ends the method here.
                int cy = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 64, 0, CodeData, 0);
                    cy = cy + 7;
                    int xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                    // With code 4 the operand takes two cells: relay code 4 with data from byte
                    // 10, then mark 144 with data from byte 12.
                    if ( xflg == 4 )
                    {
                        // asin, acos, atan
                        if ( LadderForm.Lad_IsSignedCmd(CodeTransfer.Dll_GetOPCmdFromCode(OpCode)) )
                        {
                            Outer.ModifyLadMemSigned(Outer.ladptr[0].UR_x, cy, Outer.maxlength, true);
                        }
                        Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, 4, CodeData, 10);
                        cy = cy + 7;
                        Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 144, (byte)xflg, CodeData, 12);
                        cy = cy + 7;
                    }
                    else
                    {
                        // For other relay codes, data comes from byte 4, VZ from byte 10, and a
                        // 32bs cell follows.
                        Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 4);     //'- VZ 1'
                        Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 10));
                        cy = cy + 7;
                        Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                        cy = cy + 7;
                    }

                    // The result operand has type word 6, data 8 and VZ 14, followed by a 32bs
                    // cell.
                    xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 128, (byte)xflg, CodeData, 8);         //'- VZ 2' 계산결과를 저장하는 operand 4byte
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 14));
                    cy = cy + 7;
                    Outer.ModifyLadMem32bs(Outer.ladptr[0].UR_x, cy, Outer.maxlength);
                    cy = cy + 7;
                    // The fill-in runs once all five cells are in place.
                    Outer.LineCmtFillin();

                    return true;
                }
            }


            /// <summary>
            /// enKVZ1_VZ2_K3 K + VZ 18항목 명령어로 수정함
            /// </summary>
            /// <param name="OpCode">명령어 코드</param>
            /// <param name="CmdIndex">Table 코드</param>
            /// <param name="CodeData">Binary data</param>
            /// <param name="CodeLen">데이타 길이</param>
            /// <returns></returns>
            protected bool ParseKVZ1_VZ2_K3(int OpCode, int CmdIndex, byte[] CodeData, int CodeLen)
            {
                // MulOutPro comes before the guard.
                Outer.MulOutPro();
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                // On an endfunpro error nothing is written and false is returned.
                int cy = Outer.endfunpro(Outer.Spectokenlength());
                if (MainData.ladderErrorfg)
                {
                    return false;
                }
                else
                {
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy, Outer.maxlength, 64, 0, CodeData, 0);

                    // The first operand is at cy + 7 with VZ from byte 14 and K from byte 16.
                    // Bytes 10-13 belong to other fields in this layout.
                    int xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 2));
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy + 7, Outer.maxlength, 128, (byte)xflg, CodeData, 4);      // '- VZ 1'
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy + 7, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 14));
                    Outer.ModifyLadMemK(Outer.ladptr[0].UR_x, cy + 7, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 16));

                    // The second operand is at cy + 14, with type word 6, data 8 and VZ at byte
                    // 18, just after the first operand's K word.
                    xflg = ConvertLadder.DeviceType2RelayName((OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 6));
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy + 14, Outer.maxlength, 128, (byte)xflg, CodeData, 8);     // '- VZ 3' 계산결과를 저장하는 operand 4byte
                    Outer.ModifyLadMemVZ(Outer.ladptr[0].UR_x, cy + 14, Outer.maxlength, System.BitConverter.ToUInt16(CodeData, 18));
                    // The third operand uses fixed relay code 4 with data from byte 12, at cy +
                    // 21.
                    Outer.Fillinladmem(Outer.ladptr[0].UR_x, cy + 21, Outer.maxlength, 128, 4, CodeData, 12);       // '- VZ 5'
                    // Four cells, cy through cy + 21, are placed before the fill-in.
                    Outer.LineCmtFillin();

                    return true;
                }
            }

        }
    }
}
