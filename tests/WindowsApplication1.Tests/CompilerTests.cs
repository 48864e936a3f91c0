/*
 * Checks the instruction assembler, its decoder and the code-ladder converters against one another
 * through the static MainData fields they share. Assemble puts a line in MainData.inputline and
 * runs CodeTransfer.InputCodeTest. That call leaves the code in CodeData and CodeLen, the
 * instruction in CmdIndex and the parse position in inputlinefg, and each test reads these before
 * the next call overwrites them. The round-trip theory decodes assembled bytes to text and
 * assembles that text again. LadderAndBack draws code as ladder cells and converts them back, so
 * both directions must agree byte for byte.
 */
using System;
using WindowsApplication1;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class CompilerTests
    {
        /// <summary>
        /// Only the success flag is returned; every other result stays in MainData until the next
        /// call, and token checks such as para4_D read the state the last call left.
        /// </summary>
        private static bool Assemble(string line)
        {
            MainData.inputline = line;
            return CodeTransfer.InputCodeTest(new CPlcTask());
        }

        [Fact]
        public void LineAssemblesIntoTheCodeLayout()
        {
            Assert.True(Assemble("MOV K10 D100V1"));
            byte[] expected = { 0x00, 0x22, 0x00, 0x02, 10, 0, 6, 0, 100, 0, 0, 0, 0, 0, 0x01, 0x80, 0, 0 };
            // ArraySegment limits the comparison to this instruction's 18 bytes, whatever CodeData
            // holds past them.
            Assert.Equal(expected, new ArraySegment<byte>(MainData.CodeData, 0, 18));
            Assert.Equal(18, MainData.CodeLen);
            Assert.Equal((int)TCmdSet.MOV, MainData.CmdIndex);
            // After success the parse position has reached the end of the line, so it equals the
            // line's length.
            Assert.Equal(MainData.inputline.Length, MainData.inputlinefg);
        }

        [Fact]
        public void BadLinesAreRefusedAtTheirToken()
        {
            Assert.False(Assemble("MOV K10"));
            Assert.False(Assemble("LD D0"));
            // "LD D0" stops where its operand starts: "LD " is three characters, so inputlinefg is
            // 3.
            Assert.Equal(3, MainData.inputlinefg);
            Assert.False(Assemble("MOVE K10 D0"));
        }

        // What SearchDlg does to replace a device: decode the instruction, edit the text and
        // assemble it again in place.
        [Theory]
        [InlineData("LD X0")]
        [InlineData("MOV K4M10 D10V1")]
        [InlineData("DMOV F1.5 D10Z2")]
        [InlineData("DADD K-70000 D0 D2")]
        [InlineData("TMR T3 D5")]
        [InlineData("DCNT C64 K100000")]
        [InlineData("ROR D0 K4")]
        [InlineData("BON K4M0 Y0 K2")]
        [InlineData("CJ P3")]
        [InlineData("P3")]
        [InlineData("LAUNCH 2 M10")]
        public void DecodedTextAssemblesToTheSameCode(string line)
        {
            Assert.True(Assemble(line));
            // Copied, because the second Assemble below overwrites MainData.CodeData.
            byte[] code = (byte[])MainData.CodeData.Clone();
            int len = MainData.CodeLen;
            // OPCodeDecode reads from offset 0, returns the byte count it consumed and leaves the
            // instruction text in MainData.prncode.
            Assert.Equal((uint)len, new InstructForm().OPCodeDecode(code, 0));
            Assert.Equal(line, MainData.prncode);
            Assert.True(Assemble(MainData.prncode));
            Assert.Equal(new ArraySegment<byte>(code, 0, len), new ArraySegment<byte>(MainData.CodeData, 0, len));
        }

        [Fact]
        public void OnlyNopsToTheEndGiveNoInstructionPosition()
        {
            CPlcTask task = new CPlcTask();
            int len = TestUtil.PutCode(task, "LD X0", "OUT Y0", "NOP", "NOP");
            // The search from offset 8 up to len meets only NOP codes, so it returns -1 rather
            // than a position.
            Assert.Equal(-1, CodeTransfer.GetNextNotNOPCodePos(task.EncodeData.PLCCode, len, 8));
        }

        // Draws the task's code as ladder and converts that ladder back into code.
        private static int LadderAndBack(CPlcTask task, ConvertLadder converter, ConvertParam param, out byte[] code)
        {
            converter.code_to_ladder();
            Assert.False(MainData.ladderErrorfg);
            LadderForm ladder = task.LadderWnd;
            // ladder_to_code works on the LadderForm, so the drawn cells are copied into its
            // LdbMem, as many bytes as LdbMem holds.
            Array.Copy(task.EncodeData.LadderMemory, ladder.LdbMem, ladder.LdbMem.Length);
            code = new byte[task.EncodeData.PLCSize];
            // The result is 0 on success and an error code otherwise, such as 0xC50A below.
            return converter.ladder_to_code(ref ladder, task.EncodeData.LineEnd, ref code, ref param);
        }

        /// <summary>
        /// Rows are 105 bytes of 7-byte cells; bytes 1 to 4 of the cell are returned with the low
        /// four bits of the kind byte cleared, so only its upper bits are compared. Row 1, column
        /// 12 starts at 1*105 + 12*7 + 1 = 190.
        /// </summary>
        private static byte[] Cell(byte[] lad, int row, int col)
        {
            byte[] cell = new byte[4];
            Array.Copy(lad, row * 105 + col * 7 + 1, cell, 0, 4);
            cell[0] &= 0xF0;
            return cell;
        }

        [Fact]
        public void CodeDecodesIntoLadderCells()
        {
            CPlcTask task = new CPlcTask();
            TestUtil.Converter(task, "LD X0", "OUT Y1", "LD X1", "MOV K10 D100", "END").code_to_ladder();
            Assert.False(MainData.ladderErrorfg);
            byte[] lad = task.EncodeData.LadderMemory;
            Assert.Equal(new byte[] { 0x10, 9, 0, 0 }, Cell(lad, 0, 0));
            Assert.Equal(new byte[] { 0x30, 10, 1, 0 }, Cell(lad, 0, 14));
            Assert.Equal(new byte[] { 0x10, 9, 1, 0 }, Cell(lad, 1, 0));
            // This cell's last two bytes are copied from PLCCode bytes 12 and 13, so they follow
            // whatever the assembler wrote there.
            Assert.Equal(new byte[] { 0x40, 0, task.EncodeData.PLCCode[12], task.EncodeData.PLCCode[13] }, Cell(lad, 1, 12));
            Assert.Equal(new byte[] { 0x80, 4, 10, 0 }, Cell(lad, 1, 13));
            Assert.Equal(new byte[] { 0x80, 2, 100, 0 }, Cell(lad, 1, 14));
            Assert.Equal(new byte[] { 0x40, 0, 0x00, 0xEA }, Cell(lad, 2, 14));
            Assert.Equal(3, task.EncodeData.LineEnd);
        }

        [Fact]
        public void SeriesRungConvertsBackIntoItsCode()
        {
            CPlcTask task = new CPlcTask();
            ConvertLadder converter = TestUtil.Converter(task, "LDP X0", "ANI M1", "AND= D0 K5", "INV", "OUT Y1",
                                                        "LD X1", "DMOV K100000 D10V1", "END");
            byte[] expected = (byte[])task.EncodeData.PLCCode.Clone();
            byte[] code;
            // Zero means no conversion error; the rebuilt buffer must then match the assembled
            // code in every byte, including the 32-bit DMOV with its index.
            Assert.Equal(0, LadderAndBack(task, converter, new ConvertParam(), out code));
            Assert.Equal(expected, code);
        }

        [Fact]
        public void ParallelBranchIsReportedAsAConversionError()
        {
            CPlcTask task = new CPlcTask();
            ConvertLadder converter = TestUtil.Converter(task, "LD X0", "OR X1", "OUT Y0", "END");
            ConvertParam param = new ConvertParam();
            byte[] code;
            // The OR branch makes the conversion fail with 0xC50A, and the details come back in
            // param.ErrInfo.
            Assert.Equal(0xC50A, LadderAndBack(task, converter, param, out code));
            Assert.StartsWith("ERROR", param.ErrInfo.inst_code);
            Assert.Equal(1, param.ErrInfo.row);
        }

        [Fact]
        public void DeviceTokensAreCheckedAgainstTheirRange()
        {
            // Trailing NULs, as in fixed-size token buffers, are accepted; X511 passes and X512
            // fails.
            Assert.True(CodeTransfer.para4_X("X511\0\0".ToCharArray()));
            Assert.False(CodeTransfer.para4_X("X512".ToCharArray()));
            Assert.True(CodeTransfer.para4_C("C77".ToCharArray()));
            Assert.False(CodeTransfer.para4_C("C78".ToCharArray()));
            Assert.True(CodeTransfer.para4_Single_P("P255".ToCharArray()));
            Assert.False(CodeTransfer.para4_Single_P("P256".ToCharArray()));
            Assert.True(CodeTransfer.Para5_VZ("Z7".ToCharArray()));
            Assert.False(CodeTransfer.Para5_VZ("V8".ToCharArray()));
        }

        // The last assembled line decides whether an index is allowed.
        [Fact]
        public void IndexIsTakenOnlyAfterAnInstructionThatTakesIt()
        {
            Assemble("MOV K1 D0");
            Assert.True(CodeTransfer.para4_D("D10V1".ToCharArray()));
            Assemble("LD X0");
            Assert.False(CodeTransfer.para4_D("D10V1".ToCharArray()));
            Assert.True(CodeTransfer.para4_D("D10".ToCharArray()));
        }

        [Fact]
        public void KnGroupsMustFitTheirDevice()
        {
            // The Kn group from M3056 still fits in M, one device higher it does not; K9X0 is
            // refused, and para3_KnY refuses an M device.
            Assert.True(CodeTransfer.para3_KnM("K4M3056".ToCharArray()));
            Assert.False(CodeTransfer.para3_KnM("K4M3057".ToCharArray()));
            Assert.False(CodeTransfer.para3_KnX("K9X0".ToCharArray()));
            Assert.False(CodeTransfer.para3_KnY("K4M0".ToCharArray()));
        }

        [Fact]
        public void ConstantsAreCheckedForTheirWidth()
        {
            // bits32 decides the width: 0 keeps 16-bit limits and 0x10 allows 32 bits. K-32768 is
            // the smallest 16-bit value, while 70000 and H10000 (65536) lie above the 16-bit
            // range.
            MainData.bits32 = 0;
            Assert.True(CodeTransfer.para1_K("K-32768".ToCharArray()));
            Assert.False(CodeTransfer.para1_K("K70000".ToCharArray()));
            Assert.False(CodeTransfer.para1_DK("H10000".ToCharArray()));
            MainData.bits32 = 0x10;
            Assert.True(CodeTransfer.para1_K("K70000".ToCharArray()));
            Assert.True(CodeTransfer.para1_DK("H10000".ToCharArray()));
            // A float token takes a sign and an exponent; "F" with no digits is refused.
            Assert.True(CodeTransfer.para1_F("F-1.5E3".ToCharArray()));
            Assert.False(CodeTransfer.para1_F("F".ToCharArray()));
        }
    }
}
