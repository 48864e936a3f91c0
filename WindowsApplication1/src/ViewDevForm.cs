/*
 * Holds local copies of the D, C, 32-bit C (HC) and T register groups in arrays sized from the
 * machine type, and shows them ten to a row in RegGrid as 16- or 32-bit decimal, hex, binary or
 * float text. Each repaint rebuilds the cell text from the arrays through GridShow, so code that
 * changes an array calls Invalidate; a tab change first rebuilds the rows. Validated edits go back
 * through RegValueInput and set ChangeFg for the save prompts. SaveData and ReadData move the
 * arrays to and from a .dvl file. SendData and ReceiveData move them to and from the device in
 * chunks of at most 64 bytes until TransEnd.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace WindowsApplication1
{
    public partial class ViewDevForm : Form
    {
        /// <summary>
        /// Owning main form, passed to the constructor. UpdateMainStaBar writes to its StaBar and
        /// every transfer step goes through its TransData, so it must not be null once the form is
        /// shown.
        /// </summary>
        public MainForm MainF;

        /// <summary>
        /// Transfer dialog. CommBtn_Click creates it with this form, shows it modally, then
        /// disposes it and sets it back to null, so each click gets a fresh one.
        /// </summary>
        DevNumCommDlg DevNumComm;
        private Memoper memoper=new Memoper();
        private DigTest digtest = new DigTest();
        /// <summary>
        /// True while the arrays hold edits not yet written to a file. Cell validation, Reset All
        /// and Reset to 0 set it. A successful SaveData, a ReadData whose machine type matches,
        /// Load and answering No on close clear it. ImportBtn_Click and ViewDev_FormClosing ask to
        /// save while it is set.
        /// </summary>
        public bool ChangeFg=false;
        /// <summary>
        /// Selects the transfer direction for SendData and ReceiveData. With 11, RegTrans puts
        /// array values into the data buffer; with 12, RegReceive copies replies into the arrays;
        /// any other value makes both do nothing. TransEnd sets it back to 0.
        /// </summary>
        public int TransferType = 0;

        /// <summary>
        /// Bytes of the current register group already handled in this transfer, compared with the
        /// group's byte size to pick the chunk length and to detect the end. Only RegReceive
        /// advances it and only TransEnd resets it to 0.
        /// </summary>
        private UInt32 SendPt;
        /// <summary>
        /// Size in bytes of the chunk RegTrans last framed. RegReceive uses it to copy the reply
        /// and to advance SendPt and OffsetPt, so the two calls must alternate for the same chunk.
        /// </summary>
        UInt16 DataByteCounts;
        /// <summary>
        /// Byte offset into the current register array where the next chunk starts; halved, or
        /// quartered for HC, to get the first register index. CommBtn_Click resets it to 0 and
        /// RegReceive advances it by DataByteCounts.
        /// </summary>
        UInt16 OffsetPt;
        /// <summary>
        /// One element per register: D signed and T unsigned 16-bit, both sized from DevMaxBound; C
        /// is 64 unsigned 16-bit values and HC 14 signed 32-bit values. All stay null until
        /// ViewDev_Load calls DevRegInit.
        /// </summary>
        private Int16[] D_Reg;
        private UInt16[] T_Reg;
        private UInt16[] C_Reg;
        private Int32[] HC_Reg;
        /// <summary>
        /// Codes passed as the last argument of MainF.TransData.BuildFrameHeader to name the
        /// register group of a frame. The 32-bit counters go out under CReg, with an address after
        /// the 64 C registers.
        /// </summary>
        public Int16 TReg = 5;
        public Int16 CReg = 7;
        public Int16 DReg = 8;
        public Int16 EFReg = 9;
        private byte[] DataBuf = new byte[210];

        /// <summary>
        /// Keeps the main form before the controls are built; the register arrays are made later,
        /// in ViewDev_Load.
        /// </summary>
        public ViewDevForm(MainForm mainform)
        {
            MainF = mainform;
            InitializeComponent();      
        }

        /// <summary>
        /// Allocates the arrays for the current MainData.MachineType and drops any values they
        /// held. DevMaxBound holds the highest index, so one is added: a bound of 255 gives 256
        /// elements, index 0 to 255.
        /// </summary>
        private void DevRegInit()
        {
            int MaxNumD=DefineSymbol.DevMaxBound[MainData.MachineType,6]+1;
            int MaxNumT = DefineSymbol.DevMaxBound[MainData.MachineType, 4] + 1;

            D_Reg = new Int16[MaxNumD];
            T_Reg = new UInt16[MaxNumT];

            // Fixed sizes. GridShow, GetTabPageDeviceMaxBound, RegValueInput and PopSetToZero use
            // the literals 64, 63 or 14 instead of these lengths, so those places must change
            // together with these sizes.
            C_Reg = new UInt16[64];
            HC_Reg = new Int32[14];
            Array.Clear(D_Reg, 0, D_Reg.Length);
            Array.Clear(T_Reg, 0, T_Reg.Length);
            Array.Clear(C_Reg, 0, C_Reg.Length);
            Array.Clear(HC_Reg, 0, HC_Reg.Length);
           
        }
        //ReadData
        public void ReadFile()
        {
            // Repaints after loading so that GridShow shows the values just read.
            ReadData();       
            Invalidate();
        }
        //Open file

        private void ReadData()
        {
            // Reads a file in the layout SaveData writes, from OpenDlg.FileName. A missing file,
            // or one whose machine type differs, leaves the arrays and ChangeFg untouched. In a
            // matching file each block is loaded only when its byte count equals the current
            // array's size; otherwise that array keeps its values and the next block is still
            // found.
            FileStream fs = null;
            int ptr;
            int byte_Nu;
            Byte[] Temp = new Byte[4];
            int i;

            if (File.Exists(OpenDlg.FileName) == true)
            {
                fs = File.Open(OpenDlg.FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                if (fs != null)
                {  //DtoD, CtoC,HC_Reg,TtoT
                    ptr = 4;
                    fs.Seek(ptr, System.IO.SeekOrigin.Begin);
                    // The int32 at offset 4 is the machine type SaveData writes. The blocks only
                    // fit arrays that were sized for the same type.
                    fs.Read(Temp, 0, 4);	//Version Check
                    if (BitConverter.ToInt32(Temp, 0) == MainData.MachineType)
                    {
                        // Blocks start after the 128-byte header. Each is an int32 byte count
                        // followed by that many bytes in BitConverter order, in the sequence D, C,
                        // HC, T.
                        ptr = 128;
                        fs.Seek(ptr, System.IO.SeekOrigin.Begin);
                        fs.Read(Temp, 0, 4);
                        byte_Nu = BitConverter.ToInt32(Temp, 0);
                        // Only a count equal to D_Reg.Length * 2 is read; for example, 256
                        // registers need exactly 512.
                        if (byte_Nu == D_Reg.Length * 2)
                        {
                            Byte[] Reg = new Byte[D_Reg.Length * 2];
                            fs.Read(Reg, 0, byte_Nu);
                            for (i = 0; i < byte_Nu / 2; i++)
                            {
                                D_Reg[i] = BitConverter.ToInt16(Reg, i * 2);
                            }
                        }
                        // Moves on by the stored count plus its own 4 bytes, not by the array
                        // size, so the next count is found even after a skipped block. With 256 D
                        // registers the count sits at 128, the data at 132..643 and the C count at
                        // 644.
                        ptr += byte_Nu + 4;
                        fs.Seek(ptr, System.IO.SeekOrigin.Begin);
                        fs.Read(Temp, 0, 4);
                        byte_Nu = BitConverter.ToInt32(Temp, 0);
                        // C always has 64 registers, so only a count of 128 is accepted.
                        if (byte_Nu == C_Reg.Length * 2)
                        {
                            Byte[] Reg = new Byte[C_Reg.Length * 2];
                            fs.Read(Reg, 0, byte_Nu);
                            for (i = 0; i < byte_Nu / 2; i++)
                            {
                                C_Reg[i] = BitConverter.ToUInt16(Reg, i * 2);
                            }
                        }
                        ptr += byte_Nu + 4;
                        fs.Seek(ptr, System.IO.SeekOrigin.Begin);
                        fs.Read(Temp, 0, 4);
                        byte_Nu = BitConverter.ToInt32(Temp, 0);
                        // HC holds 14 int32 values, so the count must be 56 and each value takes
                        // four bytes.
                        if (byte_Nu == HC_Reg.Length * 4)
                        {
                            Byte[] Reg = new Byte[HC_Reg.Length * 4];
                            fs.Read(Reg, 0, byte_Nu);
                            for (i = 0; i < byte_Nu / 4; i++)
                            {
                                HC_Reg[i] = BitConverter.ToInt32(Reg, i * 4);
                            }

                        }
                        ptr += byte_Nu + 4;
                        fs.Seek(ptr, System.IO.SeekOrigin.Begin);
                        fs.Read(Temp, 0, 4);
                        byte_Nu = BitConverter.ToInt32(Temp, 0);
                        // T is the last block in the layout.
                        if (byte_Nu == T_Reg.Length * 2)
                        {
                            Byte[] Reg = new Byte[T_Reg.Length * 2];
                            fs.Read(Reg, 0, byte_Nu);
                            for (i = 0; i < byte_Nu / 2; i++)
                            {
                                T_Reg[i] = BitConverter.ToUInt16(Reg, i * 2);
                            }
                        }
                        fs.Close();
                    }
                    else
                    {
                        // A file saved for another machine type is ignored without a message, and
                        // ChangeFg keeps its value.
                        fs.Close();
                        return;
                    }
                }
            }
            else
            {
                return;
            }
            // Reached only after a matching file has been read, even if some blocks in it were
            // skipped.
            ChangeFg = false;
        }
        //Covert Value to binary mode

        private string ToBinaryMode(Int32 SetVal)
        {
            // Formats a value in base 2 through DigTest.NToString, passing 16 or 32 as NBits by
            // the length buttons. It then puts two spaces before every group of eight characters,
            // the first group included: 0000000100000010 becomes "  00000001  00000010".
            // RegGrid_CellValidating and RegValueInput remove these spaces again before parsing.
            string value="";
            string binary = "";
            int NBits = 16;
            
            // In 16-bit mode only the low 16 bits are kept, so a sign-extended negative such as -1
            // yields sixteen ones, not thirty-two.
            if (DigLenGp1.Checked == true)
            {
                NBits = 16;
                DigTest.NToString(ref value, NBits, SetVal & 0xffff, 2);
            }
            else
            {
                NBits = 32;
                DigTest.NToString(ref value, NBits, SetVal, 2);
            }
            value = value.ToUpper();
            for (int i = 0; i < value.Length; i++)
            {
                if ((i % 8) == 0)
                    binary += "  ";
                binary += value[i].ToString();
            }
            return(binary);
        }

        /// <summary>
        /// Same formatting for unsigned values. The static type of the argument decides which
        /// overload runs.
        /// </summary>
        private string ToBinaryMode(UInt32 SetVal)
        {
            string value = "";
            string binary = "";
            int NBits = 16;

            if (DigLenGp1.Checked == true)
            {
                NBits = 16;
                DigTest.NToString(ref value, NBits, SetVal & 0xffff, 2);
            }
            else
            {
                NBits = 32;
                DigTest.NToString(ref value, NBits, SetVal, 2);
            }
            value = value.ToUpper();
            for (int i = 0; i < value.Length; i++)
            {
                if ((i % 8) == 0)
                    binary += "  ";
                binary += value[i].ToString();
            }
            return (binary);
        }

        /// <summary>
        /// Writes the text of every grid cell from the arrays for the selected tab, length and
        /// format. Cell (column j, row i) stands for register i*10+j; on the C32 tab the numbering
        /// starts at 60. Cells past the bound get "N/A", a grey background and ReadOnly. Nothing
        /// here clears those marks, so it relies on DevPgContrlChange making fresh rows on each tab
        /// change. Runs on every Paint.
        /// </summary>
        private void GridShow()
        {

            int i, j;
            // These temporaries join two 16-bit registers into one 32-bit value and read those
            // bits back as int or float.
            union4 Dtemp;
            Dtemp = new union4();
            Dtemp.chnum = new byte[4];
            Uunion4 Ctemp;
            Ctemp = new Uunion4();
            Ctemp.chnum = new byte[4];

            //Write Value
            if (PgContrl.SelectedTab == DDev)
            {
                if (DigLenGp1.Checked == true)
                {
                    for (i = 0; i < RegGrid.RowCount; i++)
                    {
                        for (j = 0; j < 10; j++)
                        {
                            // With a bound of 255 there are 26 rows, and cells 256..259 of the
                            // last row show N/A.
                            if (i * 10 + j > DefineSymbol.DevMaxBound[MainData.MachineType, 6])
                            {
                                RegGrid[j, i].Value = "N/A";
                                RegGrid[j, i].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
                                RegGrid[j, i].ReadOnly = true;
                            }
                            else
                            {
                                // A single register, shown as decimal, as four hex digits or as
                                // grouped binary.
                                if (DigTypeGp1.Checked == true)
                                {
                                    RegGrid[j, i].Value = D_Reg[i * 10 + j].ToString();
                                }
                                else if (DigTypeGp2.Checked == true)
                                {
                                    RegGrid[j, i].Value = D_Reg[i * 10 + j].ToString("X4");
                                }
                                else if (DigTypeGp3.Checked == true)
                                {
                                    RegGrid[j, i].Value = ToBinaryMode(D_Reg[i * 10 + j]);
                                }
                                else if (DigTypeGp4.Checked == true)
                                {
                                    // Float in 16-bit mode shows the integer with three decimal
                                    // places. DigLenGp1_CheckChanged normally forces 32-bit
                                    // whenever Float is chosen.
                                    RegGrid[j, i].Value = D_Reg[i * 10 + j].ToString("F3");
                                }
                            }
                        }
                    }
                }
                else
                {
                    // In 32-bit mode each cell joins register n with n+1, so neighbouring cells
                    // overlap: cell D10 covers D10 and D11, and cell D11 covers D11 and D12.
                    for (i = 0; i < RegGrid.RowCount; i++)
                    {
                        for (j = 0; j < 10; j++)
                        {
                            if (i * 10 + j > DefineSymbol.DevMaxBound[MainData.MachineType, 6])
                            {
                                RegGrid[j, i].Value = "N/A";
                                RegGrid[j, i].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
                                RegGrid[j, i].ReadOnly = true;
                            }
                            else
                            {
                                // The next register is read only while n+1 is within the bound.
                                // Otherwise the high word is set to 0.
                                if ((i * 10 + j + 1) <= DefineSymbol.DevMaxBound[MainData.MachineType, 6])
                                {
                                    Dtemp.sintnum[1] = D_Reg[i * 10 + j + 1];
                                }
                                else
                                {
                                    Dtemp.sintnum[1] = 0;
                                }
                                // Register n goes to sintnum[0] and n+1 to sintnum[1]. intnum[0]
                                // and fintnum[0] below read that pair back as one 32-bit value,
                                // the same pairing RegValueInput writes.
                                Dtemp.sintnum[0] = D_Reg[i * 10 + j];

                                if (DigTypeGp1.Checked == true)
                                {
                                    RegGrid[j, i].Value = Dtemp.intnum[0].ToString();
                                }
                                else if (DigTypeGp2.Checked == true)
                                {
                                    RegGrid[j, i].Value = Dtemp.intnum[0].ToString("X8");
                                }
                                else if (DigTypeGp3.Checked == true)
                                {
                                    RegGrid[j, i].Value = ToBinaryMode((Int32)Dtemp.intnum[0]);
                                }
                                else if (DigTypeGp4.Checked == true)
                                {
                                    // Float reads the same 32 bits as a single-precision number
                                    // with three decimals; RegValueInput also rounds entries to
                                    // three decimals.
                                    RegGrid[j, i].Value = Dtemp.fintnum[0].ToString("F3");
                                }

                            }
                        }
                    }

                }
            }
            else if (PgContrl.SelectedTab == CDev)
            {
                // The C tab always has 64 registers in 7 rows, so cells 64..69 of the last row are
                // N/A. There is no Float branch because DevPgContrlChange disables Float here; the
                // final else therefore shows binary.
                if (DigLenGp1.Checked == true)
                {
                    for (i = 0; i < 7; i++)
                    {
                        for (j = 0; j < 10; j++)
                        {
                            if (i * 10 + j > 63)
                            {
                                RegGrid[j, i].Value = "N/A";
                                RegGrid[j, i].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
                                RegGrid[j, i].ReadOnly = true;
                            }
                            else
                            {
                                if (DigTypeGp1.Checked == true)
                                {
                                    RegGrid[j, i].Value = C_Reg[i * 10 + j].ToString();
                                }
                                else if (DigTypeGp2.Checked == true)
                                {
                                    RegGrid[j, i].Value = C_Reg[i * 10 + j].ToString("X4");
                                }
                                else
                                {
                                    RegGrid[j, i].Value = ToBinaryMode((Int32)C_Reg[i * 10 + j]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (i = 0; i < 7; i++)
                    {
                        for (j = 0; j < 10; j++)
                        {
                            if (i * 10 + j > 63)
                            {
                                RegGrid[j, i].Value = "N/A";
                                RegGrid[j, i].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
                                RegGrid[j, i].ReadOnly = true;
                            }
                            else
                            {
                                Ctemp.sintnum[0] = C_Reg[i * 10 + j];
                                // C63 has no partner, so its 32-bit cell uses 0 for the second
                                // half.
                                if ((i * 10 + j + 1) < 64)
                                    Ctemp.sintnum[1] = C_Reg[i * 10 + j + 1];
                                else
                                    Ctemp.sintnum[1] = 0;
                                if (DigTypeGp1.Checked == true)
                                {
                                    RegGrid[j, i].Value = Ctemp.intnum[0].ToString();
                                }
                                else if (DigTypeGp2.Checked == true)
                                {
                                    RegGrid[j, i].Value = Ctemp.intnum[0].ToString("X8");
                                }
                                else
                                {
                                    RegGrid[j, i].Value = ToBinaryMode(Ctemp.intnum[0]);
                                }
                            }
                        }
                    }
                }
            }
            else if (PgContrl.SelectedTab == C32Dev)
            {
                // The C32 tab shows HC as C64..C77 in two grid rows. Loop rows 6 and 7 map to grid
                // rows 0 and 1, which cover addresses 60..79.
                for (i = 6; i < 8; i++)
                {
                    for (j = 0; j < 10; j++)
                    {
                        if ((i * 10 + j >= 64) && (i * 10 + j <= 64 + 13))
                        {
                            // Address 64 maps to HC_Reg[0] and 77 to HC_Reg[13]; C60..C63, C78 and
                            // C79 are N/A. DigLenGp is ignored here because every value is 32
                            // bits.
                            Dtemp.intnum[0] = HC_Reg[i * 10 + j - 64];
                            if (DigTypeGp1.Checked == true)
                            {
                                RegGrid[j, i - 6].Value = Dtemp.intnum[0].ToString();
                            }
                            else if (DigTypeGp2.Checked == true)
                            {
                                RegGrid[j, i - 6].Value = Dtemp.intnum[0].ToString("X8");
                            }
                            else
                            {
                                RegGrid[j, i - 6].Value = ToBinaryMode(Dtemp.intnum[0]);
                            }
                        }
                        else if ((i * 10 + j > 64 + 13) || (i * 10 + j < 64))
                        {
                            RegGrid[j, i - 6].Value = "N/A";
                            RegGrid[j, i - 6].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
                            RegGrid[j, i - 6].ReadOnly = true;
                        }
                    }
                }
            }
            else if (PgContrl.SelectedTab == TDev)
            {
                // T takes its last index from DevMaxBound column 4, the same bound DevRegInit used
                // to size T_Reg.
                if (DigLenGp1.Checked == true)
                {
                    // bound/10+1 rows matches the RowCount set by DevPgContrlChange; a bound of
                    // 255 gives 26.
                    for (i = 0; i < DefineSymbol.DevMaxBound[MainData.MachineType, 4] / 10 + 1; i++)
                    {
                        for (j = 0; j < 10; j++)
                        {
                            if (i * 10 + j > DefineSymbol.DevMaxBound[MainData.MachineType, 4])
                            {
                                RegGrid[j, i].Value = "N/A";
                                RegGrid[j, i].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
                                RegGrid[j, i].ReadOnly = true;
                            }
                            else
                            {
                                if (DigTypeGp1.Checked == true)
                                {
                                    RegGrid[j, i].Value = T_Reg[i * 10 + j].ToString();
                                }
                                else if (DigTypeGp2.Checked == true)
                                {
                                    RegGrid[j, i].Value = T_Reg[i * 10 + j].ToString("X4");
                                }
                                else
                                {
                                    RegGrid[j, i].Value = ToBinaryMode((Int32)T_Reg[i * 10 + j]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (i = 0; i < DefineSymbol.DevMaxBound[MainData.MachineType, 4] / 10 + 1; i++)
                    {
                        for (j = 0; j < 10; j++)
                        {
                            if (i * 10 + j > DefineSymbol.DevMaxBound[MainData.MachineType, 4])
                            {
                                RegGrid[j, i].Value = "N/A";
                                RegGrid[j, i].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
                                RegGrid[j, i].ReadOnly = true;
                            }
                            else
                            {
                                // As on the D tab, a T cell in 32-bit mode joins T[n] and T[n+1],
                                // and the last T register uses 0 as its partner.
                                Ctemp.sintnum[0] = T_Reg[i * 10 + j];
                                if ((i * 10 + j + 1) <= DefineSymbol.DevMaxBound[MainData.MachineType, 4])
                                {
                                    Ctemp.sintnum[1] = T_Reg[i * 10 + j + 1];
                                }
                                else
                                {
                                    Ctemp.sintnum[1] = 0;
                                }
                                if (DigTypeGp1.Checked == true)
                                {
                                    RegGrid[j, i].Value = Ctemp.intnum[0].ToString();
                                }
                                else if (DigTypeGp2.Checked == true)
                                {
                                    RegGrid[j, i].Value = Ctemp.intnum[0].ToString("X8");
                                }
                                else
                                {
                                    RegGrid[j, i].Value = ToBinaryMode(Ctemp.intnum[0]);
                                }
                            }
                        }
                    }
                }
            }
        }
     
        private void ViewDev_Load(object sender, EventArgs e)
        {
            // DevRegInit runs here, before the form is displayed, so GridShow and the transfer
            // code find the arrays in place. ViewDev_Shown builds the grid rows afterwards.
            ChangeFg = false;                     
            PgContrl.SelectedTab = PgContrl.TabPages[0];            
            DevRegInit();
        }

        /// <summary>
        /// Highest register index for a tab, used to size the grid: D and T come from DevMaxBound,
        /// C is given as 64 and HC as 14. Any other tab gets -1, which leads to zero rows.
        /// </summary>
        private int GetTabPageDeviceMaxBound(TabPage Tab)
        {
           
            if (Tab == DDev)
            {
                return DefineSymbol.DevMaxBound[MainData.MachineType, 6];
            }
            if (Tab == CDev)
            {
                return 64;
            }
            if (Tab == C32Dev)
            {
                return 14;
            }
            if (Tab == TDev)
            {
                return DefineSymbol.DevMaxBound[MainData.MachineType, 4];
            }
            return -1;
        }

        /// <summary>
        /// Rebuilds the grid for the selected tab: row count, row headers, which format and length
        /// buttons can be used, and a current cell. It then updates the status bar and repaints.
        /// Runs on every tab change and once from ViewDev_Shown.
        /// </summary>
        private void DevPgContrlChange()
        {
            int MaxBound;
            string IncCh = "";

            DigLenGp.Enabled = true;
          
            // Adding one turns the highest index into a count: C gives 65 and HC gives 15.
            MaxBound = GetTabPageDeviceMaxBound(PgContrl.SelectedTab)+1;
           

            // Clearing the rows also drops the N/A marks GridShow set for the previous tab.
            RegGrid.Rows.Clear();
            // Rounds up to whole rows of ten: 65 gives 7 rows, 15 gives 2 and 260 gives 26.
            if ((MaxBound % 10) == 0)
            {
                RegGrid.RowCount = MaxBound / 10;
            }
            else
            {
                RegGrid.RowCount = (MaxBound / 10) + 1;
            }
            switch (PgContrl.SelectedIndex)
            {
                case 0:
                    IncCh = "D";
                    DigTypeGp4.Enabled=true;
                    // Float is enabled only on the D tab. Even there, a tab change sets the format
                    // back to Decimal.
                    if (DigTypeGp4.Checked == true)
                    {
                        DigTypeGp1.Checked = true;
                    }
                    break;
                case 1:
                    IncCh = "C";
                    DigTypeGp4.Enabled = false;
                    if (DigTypeGp4.Checked == true)
                    {
                        DigTypeGp1.Checked = true;
                    }
                    break;
                // HC values are always 32 bits, so 32Bits is forced and the length group locked.
                // Column 4 of row 0 is C64, the first real HC cell.
                case 2:
                    IncCh = "C";
                    DigTypeGp4.Enabled = false;
                    DigLenGp2.Checked = true;
                    DigLenGp.Enabled = false;
                    RegGrid.CurrentCell = RegGrid[4, 0];
                    break;
                case 3:
                    IncCh = "T";
                    DigTypeGp4.Enabled = false;
                    if (DigTypeGp4.Checked == true)
                    {
                        DigTypeGp1.Checked = true;
                    }
                    break;
                default:
                    break;
            }
            // Row headers are the letter plus the first address in the row (D0, D10, ...). The C32
            // tab starts at C60 to match GridShow. UpdateMainStaBar parses these headers.
            foreach (DataGridViewRow Dgr in RegGrid.Rows)
            {           
                if (PgContrl.SelectedIndex != 2)
                {
                    Dgr.HeaderCell.Value = IncCh + Convert.ToString(Dgr.Index * 10);
                   }
                 else
                 {
                     Dgr.HeaderCell.Value = IncCh + Convert.ToString((Dgr.Index * 10)+60);
                 }
            }

            // UpdateMainStaBar needs a current cell, and rows that were just rebuilt may have
            // none.
            if (RegGrid.CurrentCell == null)
            {
                RegGrid.CurrentCell = RegGrid[0, 0];
            }
            UpdateMainStaBar();
            Invalidate();
        }

        /// <summary>
        /// Shows the current cell's address in the third status bar item: the row header's letter,
        /// then its number plus the column header's offset. Row "D30" with column "+7" gives D37;
        /// row "C60" with "+4" gives C64.
        /// </summary>
        private void UpdateMainStaBar()
        {
            string colStr = RegGrid.Columns[RegGrid.CurrentCell.ColumnIndex].HeaderCell.Value.ToString();
            string rowStr = RegGrid.Rows[RegGrid.CurrentCell.RowIndex].HeaderCell.Value.ToString();
                    
            MainF.StaBar.Items[2].Text = rowStr.Substring(0, 1) + Convert.ToString(Convert.ToInt32( rowStr.Substring(1))+ Convert.ToInt32(colStr.Substring(1)));
        }
       

        private void PgContrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            DevPgContrlChange();
        }

        private void ViewDev_Shown(object sender, EventArgs e)
        {
            // Records this form as the active editor in MainData.EdDlgFlag, then builds the grid
            // for the tab ViewDev_Load selected; Load itself only allocates the arrays.
            MainData.EdDlgFlag=(int )MainData.FormID.ViewReg;
            DevPgContrlChange();
        }

        /// <summary>
        /// Yes saves to the name currently held in SaveDlg.FileName, or asks for one; the window
        /// stays open while the changes are unsaved. The window position and client size go to the
        /// settings on every close, whatever the answer.
        /// </summary>
        private void ViewDev_FormClosing(object sender, FormClosingEventArgs e)
        {

            if (ChangeFg == true)
            {
                String
                str;
                str = MessageText.GetNormalMessage(42) + " " + SaveDlg.FileName + "?";
                DialogResult result;

                // The question names SaveDlg.FileName, which stays empty until a name has been
                // chosen in the save dialog.
                result = MessageBox.Show(str, MessageText.GetNormalMessage(34)
                  , MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (result)
                {
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                    case DialogResult.Yes:
                        SaveFile();
                        // SaveFile returns only after any save dialog has closed. ChangeFg is
                        // still true if the save failed or the dialog was dismissed, and then the
                        // close is cancelled.
                        e.Cancel = ChangeFg;
                        break;
                    case DialogResult.No:
                        // No throws the edits away, and the form closes with the flag cleared.
                        ChangeFg = false;
                        break;
                    default:
                        break;
                }                
            }
            // The designer's bindings on Location and ClientSize read these same two settings to
            // place the next ViewDevForm.
            AppSettings.Settings.Default.ViewRegLastPosition = new Point(this.Location.X, this.Location.Y);
            AppSettings.Settings.Default.ViewRegLastSize = new Size(this.ClientSize.Width, this.ClientSize.Height);
            AppSettings.Settings.Default.Save();
        }

        /// <summary>
        /// Writes to SaveDlg.FileName as it stands; asks for a name first when there is none.
        /// </summary>
        public void SaveFile()
        {
            if (String.IsNullOrEmpty(SaveDlg.FileName))
            {
                SaveAs();
                return;
            }
            // SaveData shows its own failure message, so only success is reported here.
            if (SaveData())
                MessageBox.Show("Save file is compiled");
        }

        // SaveDlg_FileOk saves to the chosen name.
        public void SaveAs()
        {
            // Modal, so it returns only after the dialog closes. By then SaveDlg_FileOk has saved
            // if a name was accepted.
            SaveDlg.ShowDialog();
        }

        /// <summary>
        /// Layout: offset 0 PLCVersion, 4 MachineType, 8 MachineMem for that type. The reserve loop
        /// writes 29 zero int32s (i = 12..124) to fill bytes 12..127. From 128 come D, C, HC, T,
        /// each led by its int32 byte count. C gives 64×2 = 128 and HC gives 14×4 = 56. ReadData
        /// depends on this order and on the machine type at offset 4. A file that cannot be opened
        /// (locked, read-only) gets the failure message and false.
        /// </summary>
        public bool SaveData()//File Save
        {
            FileStream fs = null;
            Byte[] Temp = new Byte[128];
            try
            {
                // FileMode.Create truncates an existing file; other processes may still read it
                // while it is open.
                fs = File.Open(SaveDlg.FileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            // fs stays null when one of the two caught exceptions occurred, which leads to the
            // failure path below.
            if (fs != null)
            {//File Version No.

                // Header: the version, the machine type that ReadData checks, and the
                // DefineSymbol.MachineMem value for that type.
                fs.Write(BitConverter.GetBytes((Int32)MainData.PLCVersion), 0, 4);
                fs.Write(BitConverter.GetBytes(MainData.MachineType), 0, 4);        //Mem Size Type
                fs.Write(BitConverter.GetBytes(DefineSymbol.MachineMem[MainData.MachineType]), 0, 4);
                //reserve
                for (int i = 12; i < 128; i += 4)
                {
                    fs.Write(BitConverter.GetBytes(0), 0, 4);
                }

                // Each count comes from the array length, so the D and T blocks vary with the
                // machine type. ReadData rejects any block whose count differs from its own array.
                fs.Write(BitConverter.GetBytes(D_Reg.Length * 2), 0, 4);
                Temp = Memoper.ToByteArray(D_Reg);
                fs.Write(Temp, 0, Temp.Length);

                fs.Write(BitConverter.GetBytes(C_Reg.Length * 2), 0, 4);
                Temp = Memoper.ToByteArray(C_Reg);
                fs.Write(Temp, 0, Temp.Length);

                fs.Write(BitConverter.GetBytes(HC_Reg.Length * 4), 0, 4);
                Temp = Memoper.ToByteArray(HC_Reg);
                fs.Write(Temp, 0, Temp.Length);

                fs.Write(BitConverter.GetBytes(T_Reg.Length * 2), 0, 4);
                Temp = Memoper.ToByteArray(T_Reg);
                fs.Write(Temp, 0, Temp.Length);
                // Cleared only after every block has been written.
                ChangeFg = false;
                fs.Close();
                return (true);
            }

            // Reached when the file could not be opened, in which case nothing was written.
            String str;
            str = String.Format("{0}: {1}", SaveDlg.FileName, MessageText.GetNormalMessage(35));
            MessageBox.Show(str);
            return (false);
        }

        //********************************************
        private void DigLenGp1_CheckChanged(object sender, EventArgs e)
        {
            // Shared CheckedChanged handler for all six length and format buttons, so it runs both
            // for the button being cleared and for the one being set. A float needs two registers,
            // so Float forces 32Bits and locks the length group.
            if (DigTypeGp4.Checked == true)
            {
                DigLenGp2.Checked = true;
                DigLenGp.Enabled = false;
            }
            else
            { 
                // Otherwise the length group can be used on every tab except C32, where
                // DevPgContrlChange fixed it at 32 bits.
                DigLenGp.Enabled = PgContrl.SelectedTab != C32Dev;
            }
            // The repaint redraws every cell in the new length and format.
            Invalidate();
        }

        //*******************************************
        //Decial value Test
        private bool DecimalTest(String DigReg,int digtype)
        {
            // Accepts a whole decimal number with an optional leading sign and checks its range
            // for the tab and length (digtype 0 is 16-bit, 1 is 32-bit). D takes -32768..32767 or
            // the Int32 range. C and T take 0..65535 or 0..4294967295, with no minus. C32 is
            // always 32-bit and takes the Int32 range. For example, 40000 passes on C in 16-bit
            // mode but fails on D.
            Int64 value;
            UInt64 unsignedValue;
            int i;
            bool minus_flg = false;

            DigReg = DigReg.Trim();
            // A leading minus is removed and remembered so that the test below sees only digits.
            // "-+5" keeps its "+" and fails.
            i = DigReg.IndexOf("-");
            if (i == 0)
            {
                DigReg = DigReg.Remove(i, 1);
                minus_flg = true;
            }
            // A leading plus is dropped only when there was no minus.
            i = DigReg.IndexOf("+");
            if ((i == 0) && (minus_flg == false))
            { 
                DigReg = DigReg.Remove(i, 1);              
            }

            // isdigit also takes "1.5" and a second sign ("+-5"): what is no whole number is refused here, not thrown below.
            if (DigTest.isdigit(DigReg, DigReg.Length) == true && Int64.TryParse(DigReg, System.Globalization.NumberStyles.None, null, out value))
            {
                if (minus_flg == true)
                {
                    DigReg = "-" + DigReg;
                }
               
                // The sign is put back so that Convert.ToInt64 returns the negative value.
                // TryParse above has already excluded Int64 overflow.
                value = Convert.ToInt64(DigReg);
                if (digtype == 0)
                {
                    if (PgContrl.SelectedIndex == 0)
                    {
                        if ((value < -32768) || (value > 32767))
                            return false;
                        return true;
                    }
                    else
                    {
                        if ((value < 0) || (value > 65535))
                            return false;
                        return true;
                    }
                }
                else
                {
                    if (PgContrl.SelectedIndex == 0 || PgContrl.SelectedIndex == 2)
                    {
                        long Max = -2147483648;
                        if ((value < Max || (value > 2147483647)))
                            return false;
                        return true;
                    }
                    else
                    {
                        // A negative value in 32-bit mode is refused for C and T.
                        if (minus_flg == true)
                            return false;
                        // No minus remains here, so the value is parsed unsigned and capped at the
                        // UInt32 maximum. RegValueInput stores such a value by its 32 bits.
                        unsignedValue = Convert.ToUInt64(DigReg);
                        if ((unsignedValue < 0) || (unsignedValue > 4294967295))
                            return false;
                        return true;
                    }
                }
            }
            return false;
        }

        //**********************************************
        //Hexadecimal Value Test

        private bool HexTest(String DigReg,int digtype)
        {       

            // Checks the characters with DigTest.IsHex, then the length: at most 4 digits in
            // 16-bit mode and 8 in 32-bit mode. Leading zeros count, so 00FFF is refused in 16-bit
            // mode although its value fits.
            if (DigTest.IsHex(DigReg, DigReg.Length) == true)
            {
                if (digtype == 0)
                {
                    if (DigReg.Length > 4)
                        return false;
                    return true;
                }
                if (DigReg.Length > 8)
                    return false;
                return true;
            }
            return false;
        }

        private bool FloatTest(String DigReg)
        {
            // Only the form of the text is checked, through DigTest.IsFloat; there is no range
            // check here.
            if (DigTest.IsFloat(DigReg) == true)
               return true;
            return false;
        }

        //*************************************************
        //Binary Value Test
        private bool BinaryTest(String DigReg, int digtype)
        {
            // Callers pass the text with its spaces removed. At most 16 digits are allowed in
            // 16-bit mode and 32 in 32-bit mode.
            if (DigTest.IsBinary(DigReg, DigReg.Length) == true)
            {
                if (digtype == 0)
                {
                    if (DigReg.Length > 16)
                        return false;
                    return true;
                }
                else
                {
                    if (DigReg.Length > 32)
                        return false;
                    return true;
                }
            }
            return false;          
        }

        //******************************************
        //Reg Value Inpur
        void RegValueInput()
        {
            // Parses the current cell's text in the chosen format into a 32-bit union4, stores it
            // in the register or registers under the cell, then repaints. Runs from
            // RegGrid_CellEndEdit after RegGrid_CellValidating has accepted the text, so each
            // parse call below only receives text that passed the matching test.
            union4 Value;
            Value = new union4();
            Value.chnum = new byte[4];
           
            Array.Clear(Value.chnum, 0, 4);
            String temp;
            // An emptied cell counts as 0, as it does in validation.
            if ((RegGrid.CurrentCell.Value == null) || (String.IsNullOrEmpty(RegGrid.CurrentCell.Value.ToString())))
            { temp = "0"; }
            else { temp = RegGrid.CurrentCell.Value.ToString(); }
            
            if (DigTypeGp1.Checked == true)
            {
                // Parsed as Int64 so values up to 4294967295 fit, then cut to 32 bits. Both
                // 4294967295 and -1 become all ones, so in 32-bit mode both registers of the pair
                // become 0xFFFF.
                Value.intnum[0] = (Int32)Convert.ToInt64(temp);
            }
            else if (DigTypeGp2.Checked == true)
            {
                // Base-16 conversion treats eight digits with the top bit set as negative, so
                // FFFFFFFF gives -1. The bits are what get stored.
                Value.intnum[0] = Convert.ToInt32(temp, 16);
            }
            else if (DigTypeGp3.Checked == true)
            {
                temp = temp.Trim();
                String[] cbuf1;

                char[] charSeparators = new char[] { ' ' };
                // Splitting on spaces and joining the parts removes the group spacing that
                // ToBinaryMode adds.
                cbuf1 = temp.Split(charSeparators);
                temp = "";
                foreach (String str in cbuf1)
                {
                    str.Trim();
                    temp += str;
                }
                Value.intnum[0] = (Int32)DigTest.BinaryToInt(temp);
            }
            else if (DigTypeGp4.Checked == true)
            {
                // Stored as the float's bit pattern in fintnum[0], rounded to three decimals like
                // the F3 display.
                Value.fintnum[0] = (Single)Math.Round(Convert.ToSingle(temp), 3);
            }


            if (PgContrl.SelectedTab == DDev)
            {
                // In 16-bit mode only the first half of the union goes into the cell's register.
                if (DigLenGp1.Checked == true)
                {
                    D_Reg[(RegGrid.CurrentCell.ColumnIndex) + (RegGrid.CurrentCell.RowIndex) * 10] = Value.sintnum[0];
                }
                else
                {
                    // In 32-bit mode the second half goes to register n+1 only when that register
                    // exists; for the last D register it is dropped.
                    if (((RegGrid.CurrentCell.ColumnIndex) + (RegGrid.CurrentCell.RowIndex) * 10) < DefineSymbol.DevMaxBound[MainData.MachineType, 6])
                    {
                        D_Reg[RegGrid.CurrentCell.ColumnIndex + RegGrid.CurrentCell.RowIndex * 10 + 1] = Value.sintnum[1];
                    }
                    D_Reg[RegGrid.CurrentCell.ColumnIndex + RegGrid.CurrentCell.RowIndex * 10] = Value.sintnum[0];
                }
            }
            else if (PgContrl.SelectedTab == CDev)
            {
                if (DigLenGp1.Checked == true)
                {
                    C_Reg[RegGrid.CurrentCell.ColumnIndex + RegGrid.CurrentCell.RowIndex * 10] = Value.usintnum[0];
                }
                else
                {
                    // C63 is the last C register, so its second half is dropped.
                    if ((RegGrid.CurrentCell.ColumnIndex + RegGrid.CurrentCell.RowIndex * 10) < 63)
                    {
                        C_Reg[RegGrid.CurrentCell.ColumnIndex + RegGrid.CurrentCell.RowIndex * 10 + 1] = Value.usintnum[1];
                    }
                    C_Reg[RegGrid.CurrentCell.ColumnIndex + RegGrid.CurrentCell.RowIndex * 10] = Value.usintnum[0];
                }
            }
            else if (PgContrl.SelectedTab == C32Dev)
            {
                // Column 4 of row 0 is C64, hence the -4: HC index = column + row*10 - 4, which
                // gives 0..13 for C64..C77.
                HC_Reg[RegGrid.CurrentCell.ColumnIndex + RegGrid.CurrentCell.RowIndex * 10-4] = Value.intnum[0];
            }
            else if (PgContrl.SelectedTab == TDev)
            {
                if (DigLenGp1.Checked == true)
                {
                    T_Reg[RegGrid.CurrentCell.ColumnIndex + RegGrid.CurrentCell.RowIndex * 10] = Value.usintnum[0];
                }
                else
                {
                    if ((RegGrid.CurrentCell.ColumnIndex + RegGrid.CurrentCell.RowIndex * 10) < DefineSymbol.DevMaxBound[MainData.MachineType, 4])
                    {
                        T_Reg[RegGrid.CurrentCell.ColumnIndex + RegGrid.CurrentCell.RowIndex * 10 + 1] = Value.usintnum[1];
                    }
                    T_Reg[RegGrid.CurrentCell.ColumnIndex + RegGrid.CurrentCell.RowIndex * 10] = Value.usintnum[0];
                }
            }
            // The repaint shows the stored value in its standard form and, in 32-bit mode, updates
            // the overlapping neighbour cells.
            Invalidate();
        }
        
        //***************************************
        //Selected index of Data Len Type

        int SelectDigLenIndex()
        {
            // Maps the length buttons to the digtype argument of the tests: 0 for 16Bits and 1 for
            // 32Bits.
            if (DigLenGp1.Checked==true)
                return 0;
            return 1;
        }
  
        //***************************************
        private void ClearAllBtn_Click(object sender, EventArgs e)
        {
            // After confirmation, only the selected tab's array is cleared; the other tabs keep
            // their values.
            if (MessageBox.Show(MainData.MsgList[219].ToString(), MessageText.GetNormalMessage(34), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;//you are sure...?
            switch (PgContrl.SelectedIndex)
            {
                case 0:
                    Array.Clear(D_Reg, 0, D_Reg.Length);
                    break;
                case 1:
                    Array.Clear(C_Reg, 0, C_Reg.Length);
                    break;
                case 2:
                    Array.Clear(HC_Reg, 0, HC_Reg.Length);
                    break;
                case 3:
                    Array.Clear(T_Reg, 0, T_Reg.Length);
                    break;
                default:
                    break;
            }
            // Marks the arrays as unsaved and repaints.
            ChangeFg = true;
            Invalidate();
        }

        //****************************************
        //Pop Menu
        private void PopSelAll_Click(object sender, EventArgs e)
        {
            // Selects every cell, N/A cells included; PopSetToZero skips those.
            RegGrid.SelectAll();
        }

        private void PopSetToZero_Click(object sender, EventArgs e)
        {
            // Zeroes the register under each selected non-N/A cell, using the same cell-to-index
            // mapping as RegValueInput. In 32-bit mode the partner n+1 is zeroed too when it
            // exists. HC cells are always single 32-bit values.
            int i;
            int j;
            foreach (DataGridViewCell cell in RegGrid.SelectedCells)
            {
               
                j=cell.RowIndex;
                i=cell.ColumnIndex;
                // Cell values are the strings GridShow wrote, so N/A cells, which lie past each
                // bound, are left alone.
                if (((string)(cell.Value)) != "N/A") 
                  {
                    if (PgContrl.SelectedTab == DDev)
                    {                      
                        D_Reg[i + j * 10] = 0;
                        if ((DigLenGp2.Checked == true) && (i + j * 10 + 1 <= DefineSymbol.DevMaxBound[MainData.MachineType, 6]))
                        {
                            D_Reg[i + j * 10 + 1] = 0;
                        }

                    }
                    else if (PgContrl.SelectedTab == CDev)
                    {
                        C_Reg[i + j * 10] = 0;
                        if ((DigLenGp2.Checked == true) && ((i + j * 10 + 1) < 64))
                        {
                            C_Reg[i + j * 10 + 1] = 0;
                        }
                    }
                    else if (PgContrl.SelectedTab == C32Dev )
                    {
                        HC_Reg[i + j * 10-4] = 0;
                    }
                    else
                    {
                        T_Reg[i + j * 10] = 0;
                        if ((DigLenGp2.Checked == true) && ((i + j * 10 + 1) <= DefineSymbol.DevMaxBound[MainData.MachineType, 4]))
                        {
                            T_Reg[i + j * 10 + 1] = 0;
                        }
                    }                    
                }
            }
                // Marks the arrays as changed even when no cell was zeroed.
                ChangeFg = true;
                Invalidate();
        }

        //****************************************
 
        private void RegGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicking a cell shows its address in the main status bar.
            UpdateMainStaBar();
        }

        //*************************************
        private void CommBtn_Click(object sender, EventArgs e)
        {
            // Refuses to start while MainF.TransData reports a communication in progress or a
            // monitor list with entries.
            if (MainF.TransData.CommunicationType != MainData.TransNone || (MainF.TransData.MonitorList != null && MainF.TransData.MonitorList.Count > 0))//判斷有沒有在使用中
            {
                MessageBox.Show(MainData.MsgList[439].ToString(), MainData.MsgList[315].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Resets the offsets and buffer pointers before the transfer dialog runs. SendPt is
            // not touched here; TransEnd leaves it at 0.
            OffsetPt = 0;
            MainF.TransData.DataBufPt = 0;
            MainF.TransData.SendPt = 0;
            MainF.TransData.ReadOffsetPt = 0;
            DataByteCounts = 0;
            // A fresh dialog is made on each click and given this form. ShowDialog blocks until it
            // closes, and the dialog is then disposed.
            if (DevNumComm == null)
                DevNumComm = new DevNumCommDlg(this);
            DevNumComm.ShowDialog();
            DevNumComm.Dispose();
            DevNumComm = null;
            return;
        }


        //Send Communication Data
        public void SendData()
        {
            // Both transfer types build their frame in RegTrans; the difference lies inside it.
            switch (TransferType)
            {
                case 11:
                    RegTrans();
                    break;
                case 12:
                    RegTrans();
                    break;
                default:
                    break;
            }
        }

        private void RegTrans()
        {
            // Frames the next chunk of the selected tab's array in MainF.TransData: 64 bytes while
            // more than 64 remain past SendPt, otherwise the rest. Type 11 also puts the chunk's
            // values into DataBuf; type 12 sends only the header. SendPt and OffsetPt are not
            // moved here but in RegReceive. When nothing remains, no frame is built.
            union4 Dtemp = new union4(); //*intnum
            Dtemp.chnum = new byte[4];
            Uunion4 Ctemp = new Uunion4();//*usintnum
            Ctemp.chnum = new byte[4];
            MainF.TransData.DataBufPt = 0;
            if (PgContrl.SelectedIndex == 0)
            {               
                // The test is strict, so a last chunk of exactly 64 bytes goes through the
                // remainder branch with the same size. C has 128 bytes: SendPt 0 gives 64 here,
                // and SendPt 64 gives 128-64 = 64 through the second branch.
                if (((SendPt + 64) < D_Reg.Length * 2))
                {
                    DataByteCounts = 64;
                    if (TransferType == 11)
                    {                   
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (int i = 0; i < MainF.TransData.DataBufPt; i = i + 2)
                        {
                            // The two bytes of each 16-bit value are swapped before the value goes
                            // into DataBuf; RegReceive swaps them back on reads.
                            Dtemp.sintnum[0] = D_Reg[OffsetPt / 2 + i / 2];
                            Array.Reverse(Dtemp.chnum, 0, 2);
                            Array.Copy(Dtemp.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        // OffsetPt / 2 turns the byte offset into the first register number; 64
                        // bytes in gives register 32.
                        MainF.TransData.BuildFrameHeader(0x2009, DataByteCounts, (UInt16)(OffsetPt / 2), DReg); 
                    }
                    else
                    {
                        MainF.TransData.BuildFrameHeader(0x1005, DataByteCounts, (UInt16)(OffsetPt / 2), DReg); 
                    }
                }
                else if(SendPt<D_Reg.Length*2)
                {
                    // Remaining bytes when 64 or fewer are left. With 512 bytes of D, SendPt 448
                    // gives 64 here.
                    DataByteCounts = (UInt16)(D_Reg.Length * 2 - SendPt);
                    if (TransferType == 11)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (int i = 0; i < MainF.TransData.DataBufPt; i = i + 2)
                        {
                            Dtemp.sintnum[0] = D_Reg[OffsetPt / 2 + i / 2];
                            Array.Reverse(Dtemp.chnum, 0, 2);
                            Array.Copy(Dtemp.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(0x2009, DataByteCounts, (UInt16)(OffsetPt / 2), DReg); 
                    }
                    else
                    {
                        MainF.TransData.BuildFrameHeader(0x1005, DataByteCounts, (UInt16)(OffsetPt / 2), DReg);
                    }
                }
            }
            else if (PgContrl.SelectedIndex == 1)
            {
                if ((SendPt + 64) < C_Reg.Length * 2)
                {
                    DataByteCounts = 64;
                    if (TransferType == 11)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (int i = 0; i < MainF.TransData.DataBufPt; i = i + 2)
                        {
                            Ctemp.sintnum[0] = C_Reg[OffsetPt /2 + i/2];
                            Array.Reverse(Ctemp.chnum, 0, 2);
                            Array.Copy(Ctemp.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(0x2009, DataByteCounts, (UInt16)(OffsetPt / 2), CReg);
                    }
                    else
                    {
                        MainF.TransData.BuildFrameHeader(0x1005, DataByteCounts, (UInt16)(OffsetPt / 2), CReg);
                    }
                }
                else if (SendPt < C_Reg.Length * 2)
                {
                    DataByteCounts = (UInt16)(C_Reg.Length * 2 - SendPt);
                    if (TransferType == 11)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (int i = 0; i < MainF.TransData.DataBufPt; i = i + 2)
                        {
                            Ctemp.sintnum[0] = C_Reg[OffsetPt / 2 + i / 2];
                            Array.Reverse(Ctemp.chnum, 0, 2);
                            Array.Copy(Ctemp.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(0x2009, DataByteCounts, (UInt16)(OffsetPt / 2), CReg);
                    }
                    else
                    {
                        MainF.TransData.BuildFrameHeader(0x1005, DataByteCounts, (UInt16)(OffsetPt / 2), CReg);
                    }
                }
            }
            else if (PgContrl.SelectedIndex == 2)
            {
                Int16 temp;
                // HC is 14 values, or 56 bytes, which is below 64, so when SendPt is 0 the second
                // branch sends them all in one frame.
                if ((SendPt + 64) < HC_Reg.Length * 4)
                {
                    DataByteCounts = 64;
                    if (TransferType == 11)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (int i = 0; i < MainF.TransData.DataBufPt; i = i + 4)
                        {
                            // Reversing all four bytes and then swapping the two halves leaves the
                            // lower half first, with each half's bytes swapped; RegReceive
                            // reassembles HC from this layout.
                            Dtemp.intnum[0] = HC_Reg[OffsetPt / 4 + i / 4];
                            Array.Reverse(Dtemp.chnum, 0, 4);
                            temp = Dtemp.sintnum[0];
                            Dtemp.sintnum[0] = Dtemp.sintnum[1];
                            Dtemp.sintnum[1] = temp;
                            Array.Copy(Dtemp.chnum, 0, MainF.TransData.DataBuf, i, 4);
                        }
                        // HC goes out under CReg with an address past the C registers,
                        // C_Reg.Length + OffsetPt/2. HC[0] therefore sits at 64 and HC[k] at 64 +
                        // 2k, in 16-bit units.
                        MainF.TransData.BuildFrameHeader(0x2009, DataByteCounts, (UInt16)(C_Reg.Length + OffsetPt / 2), CReg);
                    }
                    else
                    {
                        MainF.TransData.BuildFrameHeader(0x1005, DataByteCounts, (UInt16)(C_Reg.Length + OffsetPt / 2), CReg);
                    }
                }
                else if (SendPt < HC_Reg.Length * 4)
                {
                    DataByteCounts = (UInt16)(HC_Reg.Length * 4 - SendPt);
                    if (TransferType == 11)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (int i = 0; i < MainF.TransData.DataBufPt; i = i + 4)
                        {
                            Dtemp.intnum[0] = HC_Reg[OffsetPt / 4 + i / 4];
                            Array.Reverse(Dtemp.chnum, 0, 4);
                            temp = Dtemp.sintnum[0];
                            Dtemp.sintnum[0] = Dtemp.sintnum[1];
                            Dtemp.sintnum[1] = temp;
                            Array.Copy(Dtemp.chnum, 0, MainF.TransData.DataBuf, i, 4);
                        }
                        MainF.TransData.BuildFrameHeader(0x2009, DataByteCounts, (UInt16)(C_Reg.Length + OffsetPt / 2), CReg);
                    }
                    else
                    {
                        MainF.TransData.BuildFrameHeader(0x1005, DataByteCounts, (UInt16)(C_Reg.Length + OffsetPt / 2), CReg);
                    }
                }
            }
            else if (PgContrl.SelectedIndex == 3)
            {
                if ((SendPt + 64) < T_Reg.Length * 2)
                {
                    DataByteCounts = 64;
                    if (TransferType == 11)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (int i = 0; i < MainF.TransData.DataBufPt; i = i + 2)
                        {
                            Ctemp.sintnum[0] = T_Reg[OffsetPt / 2 + i / 2];
                            Array.Reverse(Ctemp.chnum, 0, 2);
                            Array.Copy(Ctemp.chnum, 0, MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(0x2009, DataByteCounts, (UInt16)(OffsetPt / 2), TReg);
                    }
                    else
                    {
                        MainF.TransData.BuildFrameHeader(0x1005, DataByteCounts, (UInt16)(OffsetPt / 2), TReg);
                    }
                }
                else if (SendPt < T_Reg.Length * 2)
                {
                    DataByteCounts = (UInt16)(T_Reg.Length * 2 - SendPt);
                    if (TransferType == 11)
                    {
                        MainF.TransData.DataBufPt = DataByteCounts;
                        for (int i = 0; i < MainF.TransData.DataBufPt; i = i + 2)
                        {
                            Ctemp.sintnum[0] = T_Reg[OffsetPt / 2 + i / 2];
                            Array.Reverse(Ctemp.chnum, 0, 2);
                            Array.Copy(Ctemp.chnum, 0 , MainF.TransData.DataBuf, i, 2);
                        }
                        MainF.TransData.BuildFrameHeader(0x2009, DataByteCounts, (UInt16)(OffsetPt / 2), TReg);
                    }
                    else
                    {
                        MainF.TransData.BuildFrameHeader(0x1005, DataByteCounts, (UInt16)(OffsetPt / 2), TReg);
                    }
                }                
            }
           
        }

        //Receive Communication Data
        public void ReceiveData()
        {
            // Called for each reply; both transfer types go to RegReceive.
            switch (TransferType)
            {
                case 11:
                    RegReceive();
                    break;
                case 12:
                    RegReceive();
                    break;
                default:
                    break;
            }
        }

        private void RegReceive()
        {

            int i;
            union4 Temp;
            Temp = new union4();
            Temp.chnum = new byte[4];
            // Handles the reply to the chunk RegTrans framed. Type 11 only advances SendPt and
            // OffsetPt by DataByteCounts; type 12 first copies that many bytes from RecvBuffer
            // into the array. When the whole array has been covered, TransEnd ends the exchange.
            switch (TransferType)
            {
                case 11:
                    // The pointers move only while the array is not yet covered, so an extra reply
                    // does not push them past the end.
                    if ((PgContrl.SelectedIndex == 0 && SendPt < D_Reg.Length * 2) ||
                        (PgContrl.SelectedIndex == 1 && SendPt < C_Reg.Length * 2) ||
                        (PgContrl.SelectedIndex == 2 && SendPt < HC_Reg.Length * 4) ||
                        (PgContrl.SelectedIndex == 3 && SendPt < T_Reg.Length * 2))
                    { SendPt += DataByteCounts; OffsetPt += DataByteCounts; }
                    // The end test comes after the step. C needs two replies, 64 + 64 = 128.
                    if ((PgContrl.SelectedIndex == 0 && SendPt >= D_Reg.Length * 2) ||
                        (PgContrl.SelectedIndex == 1 && SendPt >= C_Reg.Length * 2) ||
                        (PgContrl.SelectedIndex == 2 && SendPt >= HC_Reg.Length * 4) ||
                        (PgContrl.SelectedIndex == 3 && SendPt >= T_Reg.Length * 2))
                         TransEnd();                    
                    break;
                case 12:            
                    if (PgContrl.SelectedIndex == 0)
                    {
                        if (SendPt < D_Reg.Length * 2)
                        {
                            for (i = 0; i < DataByteCounts; i = i + 2)
                            {
                                // Reply data starts at RecvBuffer[4]. Each pair of bytes is
                                // swapped back into a 16-bit value, the reverse of RegTrans.
                                Temp.chnum[0] = MainF.TransData.RecvBuffer[4 + i + 1];
                                Temp.chnum[1] = MainF.TransData.RecvBuffer[4 + i];
                                D_Reg[OffsetPt / 2 + i / 2] = Temp.sintnum[0];
                            }
                            SendPt += DataByteCounts;
                            OffsetPt += DataByteCounts;
                        }
                        // The repaint comes only at the end, once the whole group has arrived.
                        if (SendPt >= D_Reg.Length * 2)
                         {
                            TransEnd();
                            Invalidate();
                        }
                    }
                    else if (PgContrl.SelectedIndex == 1)
                    {
                        if (SendPt < C_Reg.Length * 2)
                        {
                            for (i = 0; i < DataByteCounts; i = i + 2)
                            {
                                Temp.chnum[0] = MainF.TransData.RecvBuffer[4 + i + 1];
                                Temp.chnum[1] = MainF.TransData.RecvBuffer[4 + i];
                                C_Reg[OffsetPt / 2 + i / 2] = (UInt16)Temp.sintnum[0];
                            }
                            SendPt += DataByteCounts; 
                            OffsetPt += DataByteCounts; 
                        }
                        if (SendPt >= C_Reg.Length * 2)
                        {
                            TransEnd();
                            Invalidate();
                        }
                    }
                    else if (PgContrl.SelectedIndex == 2)
                    {
                        if (SendPt < HC_Reg.Length * 4)
                        {
                            for (i = 0; i < DataByteCounts; i = i + 4)
                            {
                                // Low word first, each word high byte first, as RegTrans sends
                                // them: 56 78 12 34 is 0x12345678.
                                Temp.chnum[0] = MainF.TransData.RecvBuffer[4 + i + 1];
                                Temp.chnum[1] = MainF.TransData.RecvBuffer[4 + i];
                                Temp.chnum[2] = MainF.TransData.RecvBuffer[4 + i + 3];
                                Temp.chnum[3] = MainF.TransData.RecvBuffer[4 + i + 2];
                                HC_Reg[OffsetPt / 4 + i / 4] = Temp.intnum[0];
                            }
                            SendPt += DataByteCounts; 
                            OffsetPt += DataByteCounts;
                        }
                        if (SendPt >= HC_Reg.Length * 4)
                        {
                            TransEnd();
                            Invalidate();
                        }
                    }
                    else if (PgContrl.SelectedIndex == 3)
                    {
                        if (SendPt < T_Reg.Length * 2)
                        {
                            for (i = 0; i < DataByteCounts; i = i + 2)
                            {
                                Temp.chnum[0] = MainF.TransData.RecvBuffer[4 + i + 1];
                                Temp.chnum[1] = MainF.TransData.RecvBuffer[4 + i];
                                T_Reg[OffsetPt / 2 + i / 2] = (UInt16)Temp.sintnum[0];
                            }
                            SendPt += DataByteCounts; 
                            OffsetPt += DataByteCounts;
                        }
                        if (SendPt >= T_Reg.Length * 2)
                        { 
                            TransEnd();
                            Invalidate();
                        }                        
                    }
                break;
            }        
        }
        
        private void TransEnd()
        {                
            // Ends the exchange on this form and in MainF.TransData. SendPt returns to 0 for the
            // next transfer, and both TransferType values and CommunicationType return to 0 so
            // that CommBtn_Click allows a new transfer. It then closes the connection and shows
            // the finish message. OffsetPt is reset in CommBtn_Click instead.
            SendPt = 0;
            TransferType = 0;
            MainF.TransData.TransferType = 0;
            MainF.TransData.CommunicationType = 0;
            MainF.TransData.ComForceClose();
            MessageBox.Show(MainData.MsgList[87].ToString());
        }


        private void ViewDevForm_Paint(object sender, PaintEventArgs e)
        {
            // Every Paint redraws the cell text from the arrays, so calling Invalidate after any
            // array change is enough to update the grid.
            GridShow();
        }

        private void RegGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Read-only cells hold N/A and are not checked.
            if (RegGrid.CurrentCell .ReadOnly ==true)
                return;
            String temp;
            if ((RegGrid.CurrentCell.EditedFormattedValue == null) || (String.IsNullOrEmpty(RegGrid.CurrentCell.EditedFormattedValue.ToString())))
            { temp = "0"; }
            else { temp = RegGrid.CurrentCell.EditedFormattedValue.ToString(); }
            
            // A cell that is left without typing is checked against its own displayed text, so
            // every form GridShow writes must pass its test. An emptied cell has already been
            // taken as 0.
            temp = temp.Trim();
            if (DigTypeGp1.Checked == true)
            {
                if (DecimalTest(temp, SelectDigLenIndex()) == false)
                {
                    MessageBox.Show(MessageText.GetNormalMessage(18));
                    e.Cancel = true;
                }
            }
            else if (DigTypeGp2.Checked == true)
            {
                if (HexTest(temp, SelectDigLenIndex()) == false)
                {
                    MessageBox.Show(MessageText.GetNormalMessage(18));
                    e.Cancel = true;
                }
            }
            else if (DigTypeGp3.Checked == true)
            {
                // The group spaces from ToBinaryMode are removed before the digit count is
                // checked.
                temp = temp.Trim();
                String[] cbuf1;
                char[] charSeparators = new char[] { ' ' };
                cbuf1 = temp.Split(charSeparators);
                temp = "";
                foreach (String str in cbuf1)
                {
                    str.Trim();
                    temp += str;
                }

                if (BinaryTest(temp, SelectDigLenIndex()) == false)
                {
                    MessageBox.Show(MessageText.GetNormalMessage(18));
                    e.Cancel = true;
                }
            }
            else if (DigTypeGp4.Checked == true)
            {
                if (FloatTest(temp) == false)
                {
                    MessageBox.Show(MessageText.GetNormalMessage(18));
                    e.Cancel = true;
                }
            }
            // Only text that differs from the stored value marks the arrays as changed. The
            // comparison is textual, so typing 05 over 5 counts as a change.
            if ((e.Cancel == false) && (RegGrid.CurrentCell.Value != null) && (RegGrid.CurrentCell.EditedFormattedValue != null))
            {
                if (RegGrid.CurrentCell.Value.ToString() != RegGrid.CurrentCell.EditedFormattedValue.ToString())
                    ChangeFg = true;
            }
        }

        private void RegGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Runs after validation has accepted the text, and writes it into the arrays.
            RegValueInput();
        }

 
        private void SaveDlg_FileOk(object sender, CancelEventArgs e)
        {
            // SaveDlg.FileName already holds the accepted name, so SaveFile writes to it directly.
            SaveFile();
        }

        private void OpenDlg_FileOk(object sender, CancelEventArgs e)
        {
            // ReadFile opens OpenDlg.FileName, the name just accepted.
            ReadFile();
        }

        private void ImportBtn_Click(object sender, EventArgs e)
        {
            // Unsaved edits are offered for saving first: Yes shows the save dialog, Cancel stops,
            // and No goes on to the open dialog.
            if (ChangeFg == true)
            {
                String str = MessageText.GetNormalMessage(42) + SaveDlg.FileName + "?";
                DialogResult result;

                result = MessageBox.Show(str, MessageText.GetNormalMessage(34)
                    , MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    SaveDlg.ShowDialog();
                }
                else if (result == DialogResult.Cancel)
                {
                    return;
                }
            }
            // The file is read through OpenDlg_FileOk, so dismissing the dialog loads nothing.
            OpenDlg.ShowDialog();
        }

        private void ExportBtn_Click(object sender, EventArgs e)
        {
            // Always asks for a name; the writing happens in SaveDlg_FileOk.
            SaveDlg.ShowDialog();
        }
       
 
    }




}
