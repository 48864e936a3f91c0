/*
 * Turns decoded PLC instructions into cells of the ladder grid. The constructor binds each TCmdSet
 * instruction to a handler with the same signature: opcode, instruction index, code bytes and
 * length. Every handler works through the enclosing ConvertLadder, which holds the cursor fields
 * in ladptr[0], the row stride maxlength, the shared ladmem buffer, labline and the MainData error
 * flag. Contact handlers (LD, AND, OR) place one cell and move the cursor. Output and command
 * handlers first call MulOutPro and endfunpro to find the column, then write a command cell and
 * operand cells seven bytes apart, and finish with LineCmtFillin. ParseBP records a label line and
 * writes no cell.
 */
using System;
using System.Collections;

namespace WindowsApplication1
{
    partial class ConvertLadder
    {
        private partial class EncodeLadMem
        {
            /// <summary>
            /// This is a non-generic Hashtable, so anything read from it comes back as object and
            /// must be cast before it can be used.
            /// </summary>
            protected Hashtable EncodeLadTable = new Hashtable();
            /// <summary>
            /// The enclosing converter whose cursor, grid buffer and helper methods every handler
            /// goes through; the only constructor sets it, and every handler dereferences it.
            /// </summary>
            protected ConvertLadder Outer = null;

            public EncodeLadMem(ConvertLadder convertLadder)
            {
                Outer = convertLadder;

                // LD and LDI share ParseLD, and the handler never branches on the instruction, so
                // any difference between the pair has to reach it through its arguments, such as
                // the sign GetRelaySign returns for CmdIndex.
                Add(TCmdSet.BLD, new EncodeLadFunc(ParseLD));
                Add(TCmdSet.BLDI, new EncodeLadFunc(ParseLD));

                Add(TCmdSet.BAND, new EncodeLadFunc(ParseAND));
                Add(TCmdSet.BANI, new EncodeLadFunc(ParseAND));

                Add(TCmdSet.BOR, new EncodeLadFunc(ParseOR));
                Add(TCmdSet.BORI, new EncodeLadFunc(ParseOR));

                Add(TCmdSet.BOUT, new EncodeLadFunc(ParseOUT));

                Add(TCmdSet.BSET, new EncodeLadFunc(ParseSET));
                Add(TCmdSet.RST, new EncodeLadFunc(ParseRST));

                Add(TCmdSet.ANB, new EncodeLadFunc(ParseANB));
                Add(TCmdSet.ORB, new EncodeLadFunc(ParseORB));

                Add(TCmdSet.BMPS, new EncodeLadFunc(ParseMPS));
                Add(TCmdSet.BMRD, new EncodeLadFunc(ParseMRD));
                Add(TCmdSet.BMPP, new EncodeLadFunc(ParseMPP));

                // MC and MCR share one handler in the same way, as do EI, DI and NEXT with
                // ParseAppSingle.
                Add(TCmdSet.MC, new EncodeLadFunc(ParseMC));
                Add(TCmdSet.MCR, new EncodeLadFunc(ParseMC));

                Add(TCmdSet.TMR, new EncodeLadFunc(ParseTMR));

                Add(TCmdSet.CNT, new EncodeLadFunc(ParseCNT));
                Add(TCmdSet.DCNT, new EncodeLadFunc(ParseDCNT));

                Add(TCmdSet.EI, new EncodeLadFunc(ParseAppSingle));
                Add(TCmdSet.DI, new EncodeLadFunc(ParseAppSingle));

                Add(TCmdSet.FOR, new EncodeLadFunc(ParseFOR));
                Add(TCmdSet.NEXT, new EncodeLadFunc(ParseAppSingle));

                // MOV and CML share ParseKVZ1_KVZ2, but their double-word forms are split: DMOV
                // goes to ParseDKFVZ1_KVZ2 and DCML to ParseDKVZ1_KVZ2.
                Add(TCmdSet.MOV, new EncodeLadFunc(ParseKVZ1_KVZ2));
                Add(TCmdSet.DMOV, new EncodeLadFunc(ParseDKFVZ1_KVZ2));

                Add(TCmdSet.CML, new EncodeLadFunc(ParseKVZ1_KVZ2));
                Add(TCmdSet.DCML, new EncodeLadFunc(ParseDKVZ1_KVZ2));

                // BIN and DBIN reuse the BCD handlers, so any change to ParseBCD or ParseDBCD
                // affects both instruction pairs.
                Add(TCmdSet.BCD, new EncodeLadFunc(ParseBCD));
                Add(TCmdSet.DBCD, new EncodeLadFunc(ParseDBCD));

                Add(TCmdSet.BIN, new EncodeLadFunc(ParseBCD));
                Add(TCmdSet.DBIN, new EncodeLadFunc(ParseDBCD));

                Add(TCmdSet.INV, new EncodeLadFunc(ParseINV));
                Add(TCmdSet.NP, new EncodeLadFunc(ParseNP));
                Add(TCmdSet.PN, new EncodeLadFunc(ParsePN));

                Add(TCmdSet.CALL, new EncodeLadFunc(ParseCALL));
                Add(TCmdSet.LAUNCH, new EncodeLadFunc(ParseLAUNCH));
                Add(TCmdSet.CJ, new EncodeLadFunc(ParseCJ));
                Add(TCmdSet.BP, new EncodeLadFunc(ParseBP));

                // END and the three return instructions share ParseEND, so all four are laid out
                // identically.
                Add(TCmdSet.END, new EncodeLadFunc(ParseEND));
                Add(TCmdSet.SRET, new EncodeLadFunc(ParseEND));
                Add(TCmdSet.MRET, new EncodeLadFunc(ParseEND));
                Add(TCmdSet.IRET, new EncodeLadFunc(ParseEND));

                Add(TCmdSet.ADD, new EncodeLadFunc(ParseSKVZ1_SKVZ2_KVZ3));
                Add(TCmdSet.SUB, new EncodeLadFunc(ParseSKVZ1_SKVZ2_KVZ3));
                Add(TCmdSet.MUL, new EncodeLadFunc(ParseSKVZ1_SKVZ2_KVZ3));
                Add(TCmdSet.DIV, new EncodeLadFunc(ParseSKVZ1_SKVZ2_KVZ3));
                Add(TCmdSet.DADD, new EncodeLadFunc(ParseDKVZ1_KVZ2_KVZ3));
                Add(TCmdSet.DSUB, new EncodeLadFunc(ParseDKVZ1_KVZ2_KVZ3));
                Add(TCmdSet.DMUL, new EncodeLadFunc(ParseDKVZ1_KVZ2_KVZ3));
                Add(TCmdSet.DDIV, new EncodeLadFunc(ParseDKVZ1_KVZ2_KVZ3));

                // The word logic instructions use a different word handler than ADD to DIV, but
                // the same double-word handler as DADD to DDIV.
                Add(TCmdSet.WAND, new EncodeLadFunc(ParseKVZ1_KVZ2_KVZ3));
                Add(TCmdSet.WOR, new EncodeLadFunc(ParseKVZ1_KVZ2_KVZ3));
                Add(TCmdSet.WXOR, new EncodeLadFunc(ParseKVZ1_KVZ2_KVZ3));
                Add(TCmdSet.DWAND, new EncodeLadFunc(ParseDKVZ1_KVZ2_KVZ3));
                Add(TCmdSet.DWOR, new EncodeLadFunc(ParseDKVZ1_KVZ2_KVZ3));
                Add(TCmdSet.DWXOR, new EncodeLadFunc(ParseDKVZ1_KVZ2_KVZ3));

                Add(TCmdSet.INC, new EncodeLadFunc(ParseKVZ1));
                Add(TCmdSet.DEC, new EncodeLadFunc(ParseKVZ1));
                Add(TCmdSet.DINC, new EncodeLadFunc(ParseDKVZ1));
                Add(TCmdSet.DDEC, new EncodeLadFunc(ParseDKVZ1));
                Add(TCmdSet.NEG, new EncodeLadFunc(ParseKVZ1));
                Add(TCmdSet.DNEG, new EncodeLadFunc(ParseDKVZ1));

                Add(TCmdSet.ROR, new EncodeLadFunc(ParseKVZ1_K2));
                Add(TCmdSet.ROL, new EncodeLadFunc(ParseKVZ1_K2));
                Add(TCmdSet.DROR, new EncodeLadFunc(ParseDKVZ1_K2));
                Add(TCmdSet.DROL, new EncodeLadFunc(ParseDKVZ1_K2));

                // Each P/F pair below shares one handler, so the two forms of a pair differ only
                // through the arguments the handler receives.
                Add(TCmdSet.LDP, new EncodeLadFunc(ParseLDP));
                Add(TCmdSet.LDF, new EncodeLadFunc(ParseLDP));
                Add(TCmdSet.ANDP, new EncodeLadFunc(ParseANDP));
                Add(TCmdSet.ANDF, new EncodeLadFunc(ParseANDP));
                Add(TCmdSet.ORP, new EncodeLadFunc(ParseORP));
                Add(TCmdSet.ORF, new EncodeLadFunc(ParseORP));
                Add(TCmdSet.PLS, new EncodeLadFunc(ParsePLS));
                Add(TCmdSet.PLF, new EncodeLadFunc(ParsePLS));

                // REF reuses the rotate handler ParseKVZ1_K2.
                Add(TCmdSet.REF, new EncodeLadFunc(ParseKVZ1_K2));

                Add(TCmdSet.ALT, new EncodeLadFunc(ParseVZ1));
                Add(TCmdSet.ZRST, new EncodeLadFunc(ParseVZ1_VZ2));

                Add(TCmdSet.DECO, new EncodeLadFunc(ParseVZ1_VZ2_K3));
                Add(TCmdSet.ENCO, new EncodeLadFunc(ParseVZ1_VZ2_K3));
                Add(TCmdSet.BON, new EncodeLadFunc(ParseKVZ1_VZ2_K3));
                Add(TCmdSet.DBON, new EncodeLadFunc(ParseDKVZ1_VZ2_K3));

                // Each comparison family registers its six suffix forms against a single handler,
                // across six groups (LD, DLD, AND, DAND, OR, DOR). A new suffix therefore needs an
                // entry in every group.
                Add(TCmdSet.LDe, new EncodeLadFunc(ParseLDe));
                Add(TCmdSet.LDg, new EncodeLadFunc(ParseLDe));
                Add(TCmdSet.LDl, new EncodeLadFunc(ParseLDe));
                Add(TCmdSet.LDn, new EncodeLadFunc(ParseLDe));
                Add(TCmdSet.LDle, new EncodeLadFunc(ParseLDe));
                Add(TCmdSet.LDge, new EncodeLadFunc(ParseLDe));

                Add(TCmdSet.DLDe, new EncodeLadFunc(ParseDLDe));
                Add(TCmdSet.DLDg, new EncodeLadFunc(ParseDLDe));
                Add(TCmdSet.DLDl, new EncodeLadFunc(ParseDLDe));
                Add(TCmdSet.DLDn, new EncodeLadFunc(ParseDLDe));
                Add(TCmdSet.DLDle, new EncodeLadFunc(ParseDLDe));
                Add(TCmdSet.DLDge, new EncodeLadFunc(ParseDLDe));

                Add(TCmdSet.ANDe, new EncodeLadFunc(ParseANDe));
                Add(TCmdSet.ANDg, new EncodeLadFunc(ParseANDe));
                Add(TCmdSet.ANDl, new EncodeLadFunc(ParseANDe));
                Add(TCmdSet.ANDn, new EncodeLadFunc(ParseANDe));
                Add(TCmdSet.ANDle, new EncodeLadFunc(ParseANDe));
                Add(TCmdSet.ANDge, new EncodeLadFunc(ParseANDe));

                Add(TCmdSet.DANDe, new EncodeLadFunc(ParseDANDe));
                Add(TCmdSet.DANDg, new EncodeLadFunc(ParseDANDe));
                Add(TCmdSet.DANDl, new EncodeLadFunc(ParseDANDe));
                Add(TCmdSet.DANDn, new EncodeLadFunc(ParseDANDe));
                Add(TCmdSet.DANDle, new EncodeLadFunc(ParseDANDe));
                Add(TCmdSet.DANDge, new EncodeLadFunc(ParseDANDe));

                Add(TCmdSet.ORe, new EncodeLadFunc(ParseORe));
                Add(TCmdSet.ORg, new EncodeLadFunc(ParseORe));
                Add(TCmdSet.ORl, new EncodeLadFunc(ParseORe));
                Add(TCmdSet.ORn, new EncodeLadFunc(ParseORe));
                Add(TCmdSet.ORle, new EncodeLadFunc(ParseORe));
                Add(TCmdSet.ORge, new EncodeLadFunc(ParseORe));

                Add(TCmdSet.DORe, new EncodeLadFunc(ParseDORe));
                Add(TCmdSet.DORg, new EncodeLadFunc(ParseDORe));
                Add(TCmdSet.DORl, new EncodeLadFunc(ParseDORe));
                Add(TCmdSet.DORn, new EncodeLadFunc(ParseDORe));
                Add(TCmdSet.DORle, new EncodeLadFunc(ParseDORe));
                Add(TCmdSet.DORge, new EncodeLadFunc(ParseDORe));

                // FCMP shares the three-operand float handler with the four float arithmetic
                // instructions.
                Add(TCmdSet.FADD, new EncodeLadFunc(ParseFVZ1_FVZ2_VZ3));
                Add(TCmdSet.FSUB, new EncodeLadFunc(ParseFVZ1_FVZ2_VZ3));
                Add(TCmdSet.FMUL, new EncodeLadFunc(ParseFVZ1_FVZ2_VZ3));
                Add(TCmdSet.FDIV, new EncodeLadFunc(ParseFVZ1_FVZ2_VZ3));
                Add(TCmdSet.FCMP, new EncodeLadFunc(ParseFVZ1_FVZ2_VZ3));

                Add(TCmdSet.FINT, new EncodeLadFunc(ParseFVZ1_VZ2));
                Add(TCmdSet.FRAD, new EncodeLadFunc(ParseFVZ1_VZ2));
                Add(TCmdSet.FDEG, new EncodeLadFunc(ParseFVZ1_VZ2));
                // Unlike its neighbours, FDOT is registered with ParseKVZ1_VZ2 rather than
                // ParseFVZ1_VZ2.
                Add(TCmdSet.FDOT, new EncodeLadFunc(ParseKVZ1_VZ2));
                Add(TCmdSet.FSIN, new EncodeLadFunc(ParseFVZ1_VZ2));
                Add(TCmdSet.FCOS, new EncodeLadFunc(ParseFVZ1_VZ2));
                Add(TCmdSet.FTAN, new EncodeLadFunc(ParseFVZ1_VZ2));
                Add(TCmdSet.FASIN, new EncodeLadFunc(ParseFVZ1_VZ2));
                Add(TCmdSet.FACOS, new EncodeLadFunc(ParseFVZ1_VZ2));
                Add(TCmdSet.FATAN, new EncodeLadFunc(ParseFVZ1_VZ2));
                Add(TCmdSet.FSQR, new EncodeLadFunc(ParseFVZ1_VZ2));

                // FMOV shares ParseBMOV with BMOV, while DFMOV has a handler of its own.
                Add(TCmdSet.BMOV, new EncodeLadFunc(ParseBMOV));
                Add(TCmdSet.FMOV, new EncodeLadFunc(ParseBMOV));
                Add(TCmdSet.DFMOV, new EncodeLadFunc(ParseDFMOV));

                Add(TCmdSet.RSVP, new EncodeLadFunc(ParseRSVP));
                Add(TCmdSet.WSVP, new EncodeLadFunc(ParseWSVP));

                Add(TCmdSet.CKFZ, new EncodeLadFunc(ParseCKFZ));

                Add(TCmdSet.PID, new EncodeLadFunc(ParsePID));

                Add(TCmdSet.HOME, new EncodeLadFunc(ParseHOME));
            }

            /// <summary>
            /// ParseLD rejects an opcode with no device (-1) before it changes any grid state. It
            /// then lets LD_comd prepare the grid, writes one cell at (UR_x, UR_y) and steps UR_y
            /// by one cell. Unlike AND and OR, it does not require ladbknum to be non-zero.
            /// </summary>
            protected bool ParseLD(
                int OpCode,
                int CmdIndex,
                byte[] CodeData,
                int CodeLen)
            {
                // GetRelaySign is called before the device check, so it runs even for an opcode
                // that is then rejected.
                byte sg = Outer.GetRelaySign(CmdIndex);
                int OPDevice = CodeTransfer.Dll_GetOPDeviceFromCode(OpCode);

                if (-1 == OPDevice)
                { return false; }

                // LD_comd runs before the Fillinladmem arguments are read, so any change it makes
                // to ladptr[0] decides where the contact lands.
                Outer.LD_comd();

                // The result of DeviceType2RelayName is cast to byte, so only its low eight bits
                // reach the grid.
                byte RelayNo =
                    (byte)ConvertLadder.DeviceType2RelayName(
                    (OP_DEVICE_TYPE)OPDevice);

                // Fill in the element in the ladder
                Outer.Fillinladmem(
                    Outer.ladptr[0].UR_x,
                    Outer.ladptr[0].UR_y,
                    Outer.maxlength,
                    sg,
                    RelayNo,
                    CodeData,
                    2);

                // A row is maxlength bytes and a cell is 7 bytes wide (see the indexing in
                // ParseOR), so adding 7 moves the cursor one cell right. For example, UR_y 14
                // becomes 21, which is cell index 3 of row UR_x.
                Outer.ladptr[0].UR_y += 7;

                return true;
            }

            /// <summary>
            /// ParseAND needs ladbknum to be non-zero, so an AND with nothing open fails without
            /// setting the error flag. After MulOutPro it writes the cell at the cursor, calls
            /// ladmemcorstate with ladmemline - 1, and then advances UR_y by one cell as ParseLD
            /// does.
            /// </summary>
            protected bool ParseAND(
                int OpCode,
                int CmdIndex,
                byte[] CodeData,
                int CodeLen)
            {
                byte sg = Outer.GetRelaySign(CmdIndex);
                int OPDevice =
                    CodeTransfer.Dll_GetOPDeviceFromCode(OpCode);

                // This test comes before the device check, so an empty block fails here even for a
                // valid opcode. ParseOR tests the two conditions in the reverse order, and both
                // orders return false with the grid untouched.
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    return false;
                }

                if (-1 == OPDevice)
                { return false; }

                byte RelayNo =
                    (byte)ConvertLadder.DeviceType2RelayName(
                    (OP_DEVICE_TYPE)OPDevice);

                // MulOutPro runs before the fill, so the cell lands at the cursor position that
                // MulOutPro leaves behind.
                Outer.MulOutPro();

                // Fill in the element in the ladder
                Outer.Fillinladmem(
                    Outer.ladptr[0].UR_x,
                    Outer.ladptr[0].UR_y,
                    Outer.maxlength,
                    sg,
                    RelayNo,
                    CodeData,
                    2);

                // ladmem is passed by ref, so ladmemcorstate may even replace the buffer held by
                // Outer.plcTask.EncodeData. It runs before UR_y advances, so it sees the
                // coordinates of the cell just written.
                Outer.plcTask.LadderWnd.ladmemcorstate(
                    Outer.ladptr[0].UR_x,
                    Outer.ladptr[0].UR_y,
                    Outer.maxlength,
                    ref Outer.plcTask.EncodeData.ladmem,
                    MainData.ladmemline - 1);


                Outer.ladptr[0].UR_y += 7;

                return true;
            }

            /// <summary>
            /// ParseOR moves DL_x down one row and writes the contact at (DL_x, DL_y). It then
            /// marks vertical lines in that row for every cell after DL_y and before UR_y, and
            /// finally calls OR_vline. It never advances UR_y, so the main cursor stays where the
            /// preceding contacts left it.
            /// </summary>
            protected bool ParseOR(
                int OpCode,
                int CmdIndex,
                byte[] CodeData,
                int CodeLen)
            {
                byte sg = Outer.GetRelaySign(CmdIndex);
                int OPDevice = CodeTransfer.Dll_GetOPDeviceFromCode(OpCode);

                if (-1 == OPDevice)
                { return false; }

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    return false;
                }

                byte RelayNo =
                    (byte)ConvertLadder.DeviceType2RelayName(
                    (OP_DEVICE_TYPE)OPDevice);

                // The branch row is bumped before the fill, so with DL_x at 0 this OR writes into
                // row 1.
                Outer.ladptr[0].DL_x = Outer.ladptr[0].DL_x + 1;

                // Fill in the element in the ladder
                Outer.Fillinladmem(
                    Outer.ladptr[0].DL_x,
                    Outer.ladptr[0].DL_y,
                    Outer.maxlength,
                    sg,
                    RelayNo,
                    CodeData,
                    2);

                // The byte touched is maxlength * DL_x + i + 1, the second byte of each cell. The
                // mask 0x0f keeps its low nibble before 0x50 is ORed in, so only the high nibble
                // changes. For example, DL_y 0 and UR_y 21 give i = 7 and 14, which marks two
                // cells. If UR_y is 7 or less, the loop body never runs.
                for (int i = Outer.ladptr[0].DL_y + 7;
                     i < Outer.ladptr[0].UR_y;
                     i = i + 7)
                {
                    // Fill in the previous value of the parallel cell
                    Outer.plcTask.EncodeData.ladmem[Outer.maxlength * Outer.ladptr[0].DL_x + i + 1] &= 0x0f;
                    Outer.plcTask.EncodeData.ladmem[Outer.maxlength * Outer.ladptr[0].DL_x + i + 1] |= 0x50; // Fill in a vertical line
                }

                // OR_vline runs last, after DL_x and the row markers are set, so it sees the
                // finished branch row.
                Outer.OR_vline();

                return true;
            }

            /// <summary>
            /// ParseOUT needs an open block and lets MulOutPro settle the rung. It asks endfunpro
            /// for the column, writes the device cell there with the fixed sign 0x30 instead of
            /// GetRelaySign, and closes the line with LineCmtFillin.
            /// </summary>
            protected bool ParseOUT(
                int OpCode,
                int CmdIndex,
                byte[] CodeData,
                int CodeLen)
            {
                int OPDevice =
                    CodeTransfer.Dll_GetOPDeviceFromCode(OpCode);

                // The two ladbknum checks have different effects. A zero count on entry returns
                // false quietly, while a count that MulOutPro brings down to zero also sets
                // MainData.ladderErrorfg. ParseSET follows the same pattern.
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    return false;
                }

                if (-1 == OPDevice)
                { return false; }

                byte RelayNo =
                    (byte)ConvertLadder.DeviceType2RelayName(
                    (OP_DEVICE_TYPE)OPDevice);

                Outer.MulOutPro();

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;//报错退出
                    return false;
                }
                // endfunpro is given the shared MainData.CodeLen rather than the parameter of the
                // same name. Its result becomes the column y, and the row stays UR_x.
                int y = Outer.endfunpro(MainData.CodeLen);

                // Fill in the element in the ladder
                Outer.Fillinladmem(
                    Outer.ladptr[0].UR_x,
                    y,
                    Outer.maxlength,
                    (byte)0x30,
                    RelayNo,
                    CodeData,
                    2);

                // LineCmtFillin ends each output-style handler here (OUT, SET, RST, CJ, CALL,
                // LAUNCH), but only once all of that handler's cells are written.
                Outer.LineCmtFillin();

                return true;
            }

            /// <summary>
            /// ParseSET runs the same checks as ParseOUT but takes two cells. It writes a command
            /// cell at column y with sign 0x40 and relay 0, then the device cell one cell to the
            /// right with sign 0x80.
            /// </summary>
            protected bool ParseSET(
                int OpCode,
                int CmdIndex,
                byte[] CodeData,
                int CodeLen)
            {
                int OPDevice =
                    CodeTransfer.Dll_GetOPDeviceFromCode(OpCode);

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    return false;
                }

                if (-1 == OPDevice)
                { return false; }

                byte RelayNo =
                    (byte)ConvertLadder.DeviceType2RelayName(
                    (OP_DEVICE_TYPE)OPDevice);

                Outer.MulOutPro();

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;//报错退出
                    return false;
                }
                // endfunpro receives the constant 6 here. RST, CJ, CALL and LAUNCH pass
                // Spectokenlength() instead, and OUT passes MainData.CodeLen.
                int y = Outer.endfunpro(6);

                // Fill command items
                Outer.Fillinladmem(
                    Outer.ladptr[0].UR_x,
                    y,
                    Outer.maxlength,
                   (byte)0x40,
                    (byte)0x00,
                    CodeData,
                    0);
                // y moves right by one 7-byte cell, so with y = 35 the device cell starts at 42.
                y = y + 7;

                // Fill relay items
                Outer.Fillinladmem(
                    Outer.ladptr[0].UR_x,
                    y,
                    Outer.maxlength,
                    (byte)0x80,
                    RelayNo,
                    CodeData,
                    2);

                Outer.LineCmtFillin();

                return true;
            }

            /// <summary>
            /// ParseRST uses the same two-cell layout as ParseSET, with these differences: it has
            /// no ladbknum check before MulOutPro, it sizes the area with Spectokenlength(), it
            /// tests ladderErrorfg after endfunpro, and it fills both cells from MainData.CodeData
            /// rather than its CodeData argument.
            /// </summary>
            protected bool ParseRST(
                int OpCode,
                int CmdIndex,
                byte[] CodeData,
                int CodeLen)
            {
                int OPDevice = CodeTransfer.Dll_GetOPDeviceFromCode(OpCode);

                if (-1 == OPDevice)
                { return false; }

                byte RelayNo = (byte)ConvertLadder.DeviceType2RelayName(
                    (OP_DEVICE_TYPE)OPDevice);

                Outer.MulOutPro();

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;//报错退出
                    return false;
                }

                int y = Outer.endfunpro(Outer.Spectokenlength());

                // If the flag is set at this point, no cell is written and the handler returns
                // false. CJ, CALL and LAUNCH repeat this test.
                if (MainData.ladderErrorfg)
                {
                    return false;
                }

                // Fill command items
                Outer.Fillinladmem(
                    Outer.ladptr[0].UR_x,
                    y,
                    Outer.maxlength,
                   (byte)0x40,
                    (byte)0x00,
                    MainData.CodeData,
                    0);

                y = y + 7;

                // Fill relay
                Outer.Fillinladmem(
                    Outer.ladptr[0].UR_x, 
                    y, 
                    Outer.maxlength, 
                    (byte)0x80, 
                    RelayNo, 
                    MainData.CodeData,
                    2);

                Outer.LineCmtFillin();
                return true;
            }

            /// <summary>
            /// ParseBP writes no grid cell. It is accepted only when ladbknum is zero and
            /// Lab_P_repeat accepts labline + 1, and either failure sets MainData.ladderErrorfg.
            /// </summary>
            protected bool ParseBP(
                int OpCode,
                int CmdIndex,
                byte[] CodeData,
                int CodeLen)
            {
                if (Outer.ladptr[0].ladbknum != 0)//报错退出
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                // Lab_P_repeat is asked about labline + 1, the same line number stored below, so
                // the check and the store refer to one line.
                if (false == Outer.Lab_P_repeat(Outer.labline + 1))//标签出现两次//报错退出
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                // Convert two bytes to Uint
                byte label = (byte)BitConverter.ToUInt16(CodeData, 2);

                // The label comes from the two bytes at CodeData[2], read by BitConverter in
                // machine byte order and then cut to a byte. For example, 0x0105 gives index 5,
                // and Ladder_LABEL_P maps that index to line labline + 1.
                Outer.plcTask.EncodeData.Ladder_LABEL_P[label] = Outer.labline + 1;
                return true;
            }

            /// <summary>
            /// ParseCJ writes two cells: the command cell, then a cell at y + 7 with sign 0x80, the
            /// fixed relay 0x0c and 6 as the final Fillinladmem argument, where contact handlers
            /// pass 2.
            /// </summary>
            protected bool ParseCJ(
                int OpCode,
                int CmdIndex,
                byte[] CodeData,
                int CodeLen)
            {

                Outer.MulOutPro();

                // CJ, CALL and LAUNCH have no entry check, so this is their only ladbknum test. A
                // zero count at this point always sets ladderErrorfg.
                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;//报错退出
                    return false;
                }

                int y = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }

                // Fill in command items
                Outer.Fillinladmem(
                    Outer.ladptr[0].UR_x,
                    y,
                    Outer.maxlength,
                   (byte)0x40,
                    (byte)0x00,
                    CodeData,
                    0);

                // x is read after endfunpro and the first Fillinladmem, so it holds UR_x as those
                // calls left it.
                int x = Outer.ladptr[0].UR_x;
                y = y + 7;

                // Fill in the label
                Outer.Fillinladmem(x,
                    y,
                    Outer.maxlength,
                    (byte)0x80,
                    (byte)0x0c,
                    CodeData,
                    6);

                Outer.LineCmtFillin();

                return true;
            }

            /// <summary>
            /// ParseCALL uses the CJ layout, but its second cell gets relay 0. ModifyLadMemConst
            /// then works on that same cell at (UR_x, y + 7), after the fill has written it.
            /// </summary>
            protected bool ParseCALL(
                int OpCode,
                int CmdIndex,
                byte[] CodeData,
                int CodeLen)
            {

                Outer.MulOutPro();

                if (Outer.ladptr[0].ladbknum == 0)
                {
                    MainData.ladderErrorfg = true;//报错退出
                    return false;
                }

                int y = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }

                // Fill in command items
                Outer.Fillinladmem(
                    Outer.ladptr[0].UR_x,
                    y,
                    Outer.maxlength,
                    (byte)0x40,
                    (byte)0x00,
                    CodeData,
                    0);

                // Fill in the label
                Outer.Fillinladmem(
                    Outer.ladptr[0].UR_x,
                    y + 7,
                    Outer.maxlength,
                    (byte)0x80,
                    (byte)0x00,
                    CodeData,
                    6);

                // Modify the constant K in LD
                Outer.ModifyLadMemConst(Outer.ladptr[0].UR_x, y + 7, Outer.maxlength);

                Outer.LineCmtFillin();

                return true;
            }

            /// <summary>
            /// ParseLAUNCH extends the CALL layout to three cells. The command cell sits at y. The
            /// cell at y + 7 is filled with final argument 6 and then rewritten, first by
            /// ModifyLadMemLaunchCmd and then by ModifyLadMemConst. A bit-device cell goes at y +
            /// 14, filled with final argument 10.
            /// </summary>
            protected bool ParseLAUNCH(
                int OpCode,
                int CmdIndex,
                byte[] CodeData,
                int CodeLen)
            {
                // RelayNo is an int here, unlike the byte used in the other handlers, and it is
                // cast to byte only when passed to Fillinladmem.
                int RelayNo;

                Outer.MulOutPro();

                if (Outer.ladptr[0].ladbknum == 0)//报错退出
                {
                    MainData.ladderErrorfg = true;
                    return false;
                }

                int y = Outer.endfunpro(Outer.Spectokenlength());

                if (MainData.ladderErrorfg)
                {
                    return false;
                }

                // Fill in command items
                Outer.Fillinladmem(
                    Outer.ladptr[0].UR_x,
                    y,
                     Outer.maxlength,
                    (byte)0x40,
                    (byte)0x00,
                    CodeData,
                    0);

                // Fill in the label
                Outer.Fillinladmem(
                    Outer.ladptr[0].UR_x,
                    y + 7,
                    Outer.maxlength,
                    (byte)0x80,
                    (byte)0x00,
                    CodeData,
                    6);

                // Modify the name of the command
                Outer.ModifyLadMemLaunchCmd(
                    Outer.ladptr[0].UR_x,
                    y + 7,
                    Outer.maxlength);

                // Modify the constant K in LD
                Outer.ModifyLadMemConst(
                    Outer.ladptr[0].UR_x, 
                    y + 7, 
                    Outer.maxlength);

                // Fill in the bit device
                RelayNo = ConvertLadder.DeviceType2RelayName(
                    (OP_DEVICE_TYPE)System.BitConverter.ToUInt16(CodeData, 8));

                // y + 14 is two cells right of the command cell, so with y = 28 the three cells
                // start at 28, 35 and 42. The relay comes from the device type held in CodeData
                // bytes 8 and 9, read by BitConverter in machine byte order.
                Outer.Fillinladmem(
                    Outer.ladptr[0].UR_x, 
                    y + 14, 
                    Outer.maxlength,
                    (byte)0x80, 
                    (byte)RelayNo, 
                    CodeData, 
                    10);

                Outer.LineCmtFillin();

                return true;
            }
        }
    }
}
