/*
 * Exercises LadderForm's ladder layout: drawing assembled code as cells, reading cell texts,
 * parsing device tokens, and splitting a rung too wide for a row into bands and joining them
 * again. Ladder memory is a flat byte array of rows, each row width bytes of 7-byte cells. In each
 * cell, byte 1 has the kind in its upper four bits, byte 2 the relay name and bytes 3 and 4 the
 * number, low byte first. Normal rows are 105 bytes, 15 cells; the 147- and 210-byte widths hold
 * 21 and 30 cells. Drawing also reads the project's temp files, named after MainData.FilePath,
 * when they exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WindowsApplication1;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class LadderTests
    {
        private static LadderForm NewLadder()
        {
            // LadAndOrg and ladmemorganization work on plcTask.EncodeData.ladmem, so the form and
            // its task point at each other and ladmem gets room for MainData.ladmemline rows of
            // 105 bytes.
            LadderForm ladder = new LadderForm();
            ladder.plcTask = new CPlcTask();
            ladder.plcTask.LadderWnd = ladder;
            ladder.plcTask.EncodeData.ladmem = new byte[MainData.ladmemline * 105];
            return ladder;
        }

        // Writes a cell: kind (byte 1), relay name (byte 2) and number (bytes 3-4).
        private static void Cell(byte[] mem, int width, int row, int col, int kind, int relay, int num)
        {
            // p is where the cell starts: for width 105, row 1, column 2 gives p = 119 and the
            // kind at 120. A number of 0x5400 is stored as 0x00 then 0x54.
            int p = row * width + col * 7;
            mem[p + 1] = (byte)kind;
            mem[p + 2] = (byte)relay;
            mem[p + 3] = (byte)num;
            mem[p + 4] = (byte)(num >> 8);
        }

        private static int Kind(byte[] mem, int width, int row, int col)
        {
            // The low four bits are masked off, so a cell written with kind 0x12 reads back as
            // 0x10.
            return mem[row * width + col * 7 + 1] & 0xF0;
        }

        // Assembles the lines into a new task's code and draws it as ladder.
        private static ConvertLadder Drawn(CPlcTask task, params string[] lines)
        {
            ConvertLadder converter = TestUtil.Converter(task, lines);
            converter.code_to_ladder();
            Assert.False(MainData.ladderErrorfg);
            return converter;
        }

        // Draws the converter's code with the project's temp file of that extension (.tms rows,
        // .tml comments) holding the bytes; the file is removed after.
        private static void DrawnWithTempFile(ConvertLadder converter, string extension, byte[] bytes)
        {
            // The temp file is named after this unique project file name, so no other project's
            // temp file is read.
            MainData.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cwp");
            string path = Path.Combine(DefineSymbol.SystemTempDir, CommonUtil.GetFileName(MainData.FilePath) + extension);
            File.WriteAllBytes(path, bytes);
            try
            {
                converter.code_to_ladder();
            }
            finally
            {
                // Removed in finally, so a failed drawing leaves no file behind for later tests.
                File.Delete(path);
            }
        }

        [Fact]
        public void CodeIsDrawnWithCellTextsAndSteps()
        {
            CPlcTask task = new CPlcTask();
            Drawn(task, "LD X0", "ANI X1", "OUT Y0", "LD M10", "DMUL K-70000 D0 D2", "LD X2", "MOV K4M10 D10V1",
                  "LD X3", "SET Y1", "END");
            LadderForm ladder = task.LadderWnd;
            byte[] lad = task.EncodeData.LadderMemory;
            // With 0 and -1 neither of the searches used below applies, and the cell's text comes
            // back as drawn.
            Func<int, int, string> text = (row, col) => ladder.LadToStr(lad, row, col, 0, -1);
            Assert.Equal(new[] { "X0", "X1", "", "Y0" }, new[] { text(0, 0), text(0, 1), text(0, 2), text(0, 14) });
            // The cell after the 32-bit constant K-70000 comes back empty.
            Assert.Equal(new[] { "DMUL", "K-70000", "", "D0", "D2" }, new[] { text(1, 8), text(1, 9), text(1, 10), text(1, 11), text(1, 13) });
            Assert.Equal(new[] { "MOV", "K4M10", "D10V1" }, new[] { text(2, 12), text(2, 13), text(2, 14) });
            // Each of the four rungs takes one row, rows 0 to 3, so END is drawn on row 4 at the
            // last column.
            Assert.Equal("END", text(4, 14));
            // A search by kind, and by the instruction of the Set page (0 SET, 1 RST).
            Assert.Equal("", ladder.LadToStr(lad, 0, 0, 32, -1));
            // Searching by kind 32 blanks X0, drawn from LD, and returns X1, drawn from ANI.
            Assert.Equal("X1", ladder.LadToStr(lad, 0, 1, 32, -1));
            // SET Y1 is returned for the Set page's SET (0) and blanked for RST (1).
            Assert.Equal("Y1", ladder.LadToStr(lad, 3, 14, 0, 0));
            Assert.Equal("", ladder.LadToStr(lad, 3, 14, 0, 1));
            // LadAddrList maps each drawn row to the step its code starts at; row 4, END, starts
            // at step 36.
            Assert.Equal(new ushort[] { 0, 1, 2, 3, 4 }, ladder.LadAddrList.Keys);
            Assert.Equal(new ushort[] { 0, 6, 21, 32, 36 }, ladder.LadAddrList.Values);
        }

        [Fact]
        public void EdgeBranchAfterMppKeepsTheContactAbove()
        {
            // After MPP the cursor cell is X1's; the ORP branch goes on the row below it.
            CPlcTask task = new CPlcTask();
            Drawn(task, "LD X0", "MPS", "AND X1", "OUT Y0", "MPP", "ORP X2", "OUT Y1", "END");
            byte[] lad = task.EncodeData.LadderMemory;
            // X1 stays at row 0, column 1, and the X2 branch is drawn at row 1, column 0.
            Assert.Equal("X1", task.LadderWnd.LadToStr(lad, 0, 1, 0, -1));
            Assert.Equal("X2", task.LadderWnd.LadToStr(lad, 1, 0, 0, -1));
        }

        [Fact]
        public void RowKeptAtTheEndOfAFullCodeIsDrawn()
        {
            // Code that fills the program memory, and the temp file's row kept at its end address.
            CPlcTask task = new CPlcTask();
            List<string> lines = new List<string>();
            // 4094 pairs of LD and OUT plus the last rung and END fill the program memory, which
            // the CodeTail check confirms.
            for (int i = 0; i < 4094; i++)
                lines.AddRange(new[] { "LD X0", "OUT Y0" });
            lines.AddRange(new[] { "LD X1", "TMR T0 K10", "OUT Y1", "END" });
            // The record is two header bytes followed by one 105-byte row; by the cell layout,
            // bytes 3 and 4 give the row's first cell kind 0x12 and relay 9.
            byte[] record = new byte[2 + 105];
            record[1] = 0x80;
            record[2] = 0x10;
            record[3] = 0x12;
            record[4] = 9;
            DrawnWithTempFile(TestUtil.Converter(task, lines.ToArray()), ".tms", record);
            Assert.Equal(TEncodeData.CodeSize, task.EncodeData.CodeTail);
            int last = task.EncodeData.LineEnd - 1;
            // The record's row must be copied unchanged into the last drawn row, LineEnd - 1, even
            // though the code fills memory up to its end.
            Assert.Equal(new ArraySegment<byte>(record, 2, 105), new ArraySegment<byte>(task.EncodeData.LadderMemory, last * 105, 105));
        }

        [Fact]
        public void CommentFileLinesWithoutSeparatorAreNoComments()
        {
            // One comment line per output: a comment, a line without "::", an empty line.
            CPlcTask task = new CPlcTask();
            ConvertLadder converter = TestUtil.Converter(task, "LD X0", "OUT Y0", "LD X1", "OUT Y1", "LD X2", "OUT Y2", "END");
            DrawnWithTempFile(converter, ".tml", Encoding.UTF8.GetBytes("1::Start\nPump\n\n"));
            // Only "1::Start" has the separator: its text after "::" becomes the one comment, and
            // "Pump" and the empty line add nothing.
            Assert.Equal(new object[] { "Start" }, task.EncodeData.LineCmtList.Values.Cast<object>());
        }

        [Fact]
        public void WideRungGoesIntoBandsAndBack()
        {
            CPlcTask task = new CPlcTask();
            // X0 and nineteen AND contacts make 20 contacts, more than the 14 cells before the
            // coil column.
            string[] lines = new string[22];
            lines[0] = "LD X0";
            for (int i = 1; i < 20; i++)
                lines[i] = "AND X" + i;
            lines[20] = "OUT Y0";
            lines[21] = "END";
            ConvertLadder converter = Drawn(task, lines);
            LadderForm ladder = task.LadderWnd;
            byte[] lad = task.EncodeData.LadderMemory;
            // X0..X13 and a join cell, then the join, X14..X19 and the coil.
            Assert.Equal("X13", ladder.LadToStr(lad, 0, 13, 0, -1));
            // Kind 0x70 is the join: the last cell of row 0 and the first of row 1 carry the rung
            // on.
            Assert.Equal(0x70, Kind(lad, 105, 0, 14));
            Assert.Equal(0x70, Kind(lad, 105, 1, 0));
            Assert.Equal("X14", ladder.LadToStr(lad, 1, 1, 0, -1));
            Assert.Equal("Y0", ladder.LadToStr(lad, 1, 14, 0, -1));

            // The drawn bands are converted back; ladder_to_code must return 0 and exactly the
            // assembled code, so splitting the rung loses nothing.
            Array.Copy(lad, ladder.LdbMem, ladder.LdbMem.Length);
            byte[] code = new byte[task.EncodeData.PLCSize];
            ConvertParam param = new ConvertParam();
            Assert.Equal(0, converter.ladder_to_code(ref ladder, task.EncodeData.LineEnd, ref code, ref param));
            Assert.Equal(task.EncodeData.PLCCode, code);
        }

        [Fact]
        public void TokenParsesDeviceIndexAndDigits()
        {
            LadderForm.TOKEN_IFNO info;
            Assert.True(LadderForm.GetTokenInfo("D100", out info));
            Assert.Equal(2, info.nDevName);
            Assert.Equal(100, info.nDevNo);
            Assert.False(info.bEnableV || info.bEnableZ);

            Assert.True(LadderForm.GetTokenInfo("D10V1", out info));
            Assert.True(info.bEnableV);
            Assert.Equal(1, info.nVZ);
            Assert.True(LadderForm.GetTokenInfo("K4M10", out info));
            Assert.Equal(5, info.nDevName);
            Assert.Equal(4, info.nKn);
            Assert.Equal("DX", LadderForm.GetDeviceName(34));
        }

        [Fact]
        public void TokenRefusesRangeAndForm()
        {
            LadderForm.TOKEN_IFNO info;
            // Each token is refused: D1536 is past the checked range, the group of K4M3070 runs
            // past M, V8 is refused as an index, K100 is a constant rather than a device, and
            // "D1X" has a letter after the number.
            Assert.False(LadderForm.GetTokenInfo("D1536", out info));
            Assert.False(LadderForm.GetTokenInfo("K4M3070", out info));
            Assert.False(LadderForm.GetTokenInfo("D10V8", out info));
            Assert.False(LadderForm.GetTokenInfo("K100", out info));
            Assert.False(LadderForm.GetTokenInfo("D1X", out info));
        }

        [Fact]
        public void WideRungIsLaidOutInBands()
        {
            // Row 0: X0..X12, a compare box over columns 13-15, X13..X16, OUT Y0 at column 20;
            // row 1: a lone contact.
            LadderForm ladder = NewLadder();
            byte[] mem = ladder.plcTask.EncodeData.ladmem;
            // Row 0 holds 21 cells: contacts X0-X12 in columns 0-12, a compare box in 13-15,
            // contacts X13-X16 in 16-19 (numbers c - 3) and the coil at 20.
            for (int c = 0; c < 13; c++)
                Cell(mem, 147, 0, c, 0x12, 9, c);
            Cell(mem, 147, 0, 13, 0xE2, 0, 0x5400);
            Cell(mem, 147, 0, 14, 0x80, 2, 1);
            Cell(mem, 147, 0, 15, 0x80, 2, 2);
            for (int c = 16; c < 20; c++)
                Cell(mem, 147, 0, c, 0x12, 9, c - 3);
            Cell(mem, 147, 0, 20, 0x32, 10, 0);
            Cell(mem, 147, 1, 0, 0x12, 9, 20);
            int flag = 0;

            // The returned 210 is the new row width, 30 cells: two 15-cell bands on one row, the
            // second in columns 15 to 29.
            Assert.Equal(210, ladder.LadAndOrg(147, 1, ref flag));

            // Read again, because the reorganized layout is in ladmem afterwards, with the wider
            // rows.
            mem = ladder.plcTask.EncodeData.ladmem;
            // The box does not fit before the band's last cell: it starts the second band after
            // its join cell; lines take the cells between.
            Assert.Equal(0x10, Kind(mem, 210, 0, 12));
            for (int c = 13; c < 16; c++)
                Assert.Equal(0x50, Kind(mem, 210, 0, c));
            Assert.Equal(0xE0, Kind(mem, 210, 0, 16));
            Assert.Equal(0x80, Kind(mem, 210, 0, 18));
            // Byte 3 of row 0, column 19 is that contact's low number byte: X13 follows the box,
            // which now takes columns 16 to 18.
            Assert.Equal(13, mem[19 * 7 + 3]);
            Assert.Equal(0x50, Kind(mem, 210, 0, 28));
            // Lines fill up to the coil, which ends the rung at column 29, the last of the 30
            // cells.
            Assert.Equal(0x30, Kind(mem, 210, 0, 29));
            // Row 1, a rung of one contact, gets nothing at column 14.
            Assert.Equal(0, Kind(mem, 210, 1, 14));
        }

        [Fact]
        public void BandsAreJoinedAgain()
        {
            // Band 0: X0..X13 with join 0 in the last cell, and a branch row; band 1: join 0,
            // X14, OUT Y0.
            LadderForm ladder = NewLadder();
            byte[] mem = ladder.plcTask.EncodeData.ladmem;
            for (int c = 0; c < 14; c++)
                Cell(mem, 105, 0, c, 0x12, 9, c);
            // Join cells are written as kind 0x72, and their number is the join number that must
            // pair up.
            Cell(mem, 105, 0, 14, 0x72, 0, 0);
            Cell(mem, 105, 1, 0, 0x12, 9, 20);
            Cell(mem, 105, 2, 0, 0x72, 0, 0);
            Cell(mem, 105, 2, 1, 0x12, 9, 14);
            Cell(mem, 105, 2, 14, 0x32, 10, 0);
            int[] pos = new int[4];
            bool err = false;
            int last = 0;

            // 3 is the count of input rows; the two bands become one 210-byte row.
            Assert.Equal(210, ladder.ladmemorganization(ref pos, 3, ref err, ref last));

            mem = ladder.plcTask.EncodeData.ladmem;
            Assert.False(err);
            Assert.Equal(1, last);
            // Both join cells turn into lines at columns 14 and 15, so X14 follows at column 16
            // and the coil at column 29.
            Assert.Equal(0x50, Kind(mem, 210, 0, 14));
            Assert.Equal(0x50, Kind(mem, 210, 0, 15));
            Assert.Equal(14, mem[16 * 7 + 3]);
            Assert.Equal(0x30, Kind(mem, 210, 0, 29));
            // At the new width, row 1, column 0's number byte is at 210 + 3; 20 shows the branch
            // contact X20 stayed on row 1.
            Assert.Equal(20, mem[210 + 3]);
            Assert.Equal(0, Kind(mem, 210, 1, 16));

            // A join whose partner has another number is an error.
            ladder.plcTask.EncodeData.ladmem = new byte[MainData.ladmemline * 105];
            mem = ladder.plcTask.EncodeData.ladmem;
            Cell(mem, 105, 0, 14, 0x72, 0, 0);
            // Join numbers 0 and 1 do not pair up, so err is set.
            Cell(mem, 105, 1, 0, 0x72, 0, 1);
            ladder.ladmemorganization(ref pos, 2, ref err, ref last);
            Assert.True(err);
        }
    }
}
