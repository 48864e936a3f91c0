/*
 * Converts PLC programs in both directions between a ladder grid and encoded PLC instruction
 * bytes. The grid is made of 105-byte rows, each holding fifteen 7-byte cells, with the cell kind
 * in the high nibble of each cell's second byte. ladder_to_code first clears some cell flags with
 * DeleteVline. converse_lad then repeatedly has convertpg gather a block of connected rows into
 * plcTask.EncodeData.ladmem, reshapes that block, gets instruction text from the native
 * CodeTransfer.CodeTree, and appends each encoded instruction through Convert_To_Code.
 * code_to_ladder goes the other way: Read_Code walks the code rung by rung, hands each instruction
 * to EncodeLadMem, and stores the drawn rows into LadderMemory. PlcTask must be set before either
 * direction runs, and much per-instruction data travels through static MainData fields.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace WindowsApplication1
{
    internal partial class ConvertLadder
    {
        /// <summary>
        /// Binary stream and writer on the .tms temporary file, opened by ladder_to_code only when
        /// MainData.EdDlgFlag is 1. For each skipped row whose first byte has high nibble 0x10,
        /// convertpg appends a 2-byte code offset followed by the 105-byte row. Read_Code later
        /// reads these pairs back.
        /// </summary>
        private FileStream ladsmtptr;
        private BinaryWriter ladsmtsw;
        /// <summary>
        /// Text writer on the .tml file. convertpg writes one "row::comment" line for each row
        /// whose last cell has kind 0x40, 0x30, 0x80 or 0x90, and skips the writing when this is
        /// null.
        /// </summary>
        private StreamWriter Outsw;
        /// <summary>
        /// Opened by code_to_ladder when the .tml file exists, and closed and set to null again at
        /// the end of that method.
        /// </summary>
        private StreamReader Outsr = null;                          // 讀取 .tml 檔的指標
        private MainForm MainF;
        /// <summary>
        /// Byte offset in CodeMemReg where the next encoded instruction goes. converse_lad resets
        /// it to 0, and Convert_To_Code advances it by MainData.CodeLen. convertpg stores it as the
        /// 16-bit offset of each row saved to .tms.
        /// </summary>
        private int Convertionpt;
        /// <summary>
        /// Row count of the current block as returned by convertpg; -1 means the block ended with
        /// unbalanced 0x70 link cells.
        /// </summary>
        private int convertmaxline;
        /// <summary>
        /// Width in bytes of one reorganized block row. It starts at 105 and is replaced by the
        /// value LadderForm.ladmemorganization returns for each block.
        /// </summary>
        private int ladmaxlength;
        private List<ladpt> ladptr;
        private uint ladstartpt;
        private uint ladendpt;
        /// <summary>
        /// Index of the last ladder row copied back from the .tms file. It starts at -1 in
        /// code_to_ladder, so the first replayed row makes it 0, and LadAddrListAdd is given
        /// labline + 1.
        /// </summary>
        private int labline;
        /// <summary>
        /// Set to -1 by code_to_ladder before Read_Code; any other value afterwards makes
        /// code_to_ladder set MainData.ladderErrorfg.
        /// </summary>
        private int mppt;
        private int maxlength;
        /// <summary>
        /// Byte offset of the instruction Read_Code is decoding in the PLC code array; it jumps to
        /// ladstartpt for each rung and grows by each instruction's CodeLen.
        /// </summary>
        public uint codept;
        private int MRD_x;
        /// <summary>
        /// Must be assigned through PlcTask before converting. converse_lad and Convert_To_Code
        /// return 0xC507 when it is null, while the other methods dereference it directly.
        /// </summary>
        protected CPlcTask plcTask = null;
        /// <summary>
        /// Supplied by ladder_to_code. Its convert_start and convert_end fields form the row window
        /// that convertpg advances and converse_lad loops over.
        /// </summary>
        protected ConvertParam convertParam = null;
			
        /// <summary>
        /// Passes this converter to the EncodeLadMem instance that Read_Code later drives through
        /// EncodeLad.Exec.
        /// </summary>
        public ConvertLadder(MainForm mainform)
        {
            MainF = mainform;
            EncodeLad = new EncodeLadMem(this);
        }

        /// <summary>
        /// Write-only; both conversion directions read plcTask, so it has to be set first.
        /// </summary>
        public CPlcTask PlcTask
        {
            set { plcTask = value; }
        }

        /// <summary>
        /// Maps a device type to its relay-name number and returns -1 for OPD_SYS or any unlisted
        /// type. Each listed pair is the inverse of one in RelayName2DeviceType, so OPD_D gives 2
        /// and 2 gives back OPD_D.
        /// </summary>
        public static int DeviceType2RelayName(OP_DEVICE_TYPE nDeviceType)
        {
            switch (nDeviceType)
            {
                case OP_DEVICE_TYPE.OPD_X : return 9;
                case OP_DEVICE_TYPE.OPD_Y : return 10;
                case OP_DEVICE_TYPE.OPD_M : return 5;
                case OP_DEVICE_TYPE.OPD_T : return 7;
                case OP_DEVICE_TYPE.OPD_C : return 1;
                case OP_DEVICE_TYPE.OPD_D : return 2;
                case OP_DEVICE_TYPE.OPD_V : return 8;
                case OP_DEVICE_TYPE.OPD_Z : return 11;
                case OP_DEVICE_TYPE.OPD_P : return 12;
                case OP_DEVICE_TYPE.OPD_N : return 13;
                case OP_DEVICE_TYPE.OPD_F : return 3;
                case OP_DEVICE_TYPE.OPD_R : return 32;
                case OP_DEVICE_TYPE.OPD_W : return 33;
                case OP_DEVICE_TYPE.OPD_DX : return 34;
                case OP_DEVICE_TYPE.OPD_DY : return 35;
                case OP_DEVICE_TYPE.OPD_DAI : return 36;
                case OP_DEVICE_TYPE.OPD_DAO : return 37;
                case OP_DEVICE_TYPE.OPD_K : return 4;
                case OP_DEVICE_TYPE.OPD_SYS:
                default:
                    break;

            }
            return -1;
        }
     
        /// <summary>
        /// Inverse of DeviceType2RelayName, returning the enum value as an int. Numbers with no
        /// case, such as 0 or 6, give -1.
        /// </summary>
        public static int RelayName2DeviceType(int nRelayName)
        {
            switch (nRelayName)
            {
                case 9: return (int)OP_DEVICE_TYPE.OPD_X;
                case 10: return (int)OP_DEVICE_TYPE.OPD_Y;
                case 5: return (int)OP_DEVICE_TYPE.OPD_M;
                case 7: return (int)OP_DEVICE_TYPE.OPD_T;
                case 1: return (int)OP_DEVICE_TYPE.OPD_C;
                case 2: return (int)OP_DEVICE_TYPE.OPD_D;
                case 4: return (int)OP_DEVICE_TYPE.OPD_K;
                case 8: return (int)OP_DEVICE_TYPE.OPD_V;
                case 11: return (int)OP_DEVICE_TYPE.OPD_Z;
                case 12: return (int)OP_DEVICE_TYPE.OPD_P;
                case 13: return (int)OP_DEVICE_TYPE.OPD_N;
                case 3: return (int)OP_DEVICE_TYPE.OPD_F;
                case 32: return (int)OP_DEVICE_TYPE.OPD_R;
                case 33: return (int)OP_DEVICE_TYPE.OPD_W;
                case 34: return (int)OP_DEVICE_TYPE.OPD_DX;
                case 35: return (int)OP_DEVICE_TYPE.OPD_DY;
                case 36: return (int)OP_DEVICE_TYPE.OPD_DAI;
                case 37: return (int)OP_DEVICE_TYPE.OPD_DAO;
            }
            return -1;
        }


        private byte[] elecode_buf = new byte[6];
        private int[] mpy = new int[10];
        private int[] mpx = new int[10];
        /// <summary>
        /// Read_Code gives this and NextCode fresh 2-byte chnum buffers before decoding starts.
        /// </summary>
        private Uunion2 Plccode = new Uunion2(); //暫存code
        private Uunion2 NextCode = new Uunion2();
        /// <summary>
        /// Instruction-to-ladder drawer used by Read_Code, created in the constructor.
        /// </summary>
        private EncodeLadMem EncodeLad = null;



        /*   [=] convert ladder into code 
        * 轉成PLC格式   */
		
        /// <summary>
        /// ladder 轉 code
        /// </summary>
        /// <param name="LDBReg">轉換資料結構,包含轉換參數設置結構</param>
        /// <param name="maxline">最大欄數</param>
        /// <param name="CodeMemReg">轉換目標位址</param>        
        /// <returns>錯誤代碼, 0 表示無誤</returns>
        public int ladder_to_code(ref LadderForm LDBReg, int maxline, ref byte[] CodeMemReg,
                                  ref ConvertParam _convertParam)
        {
            // Flow: open the temporary files, prepare ladmem, clear vertical-line flags, run
            // converse_lad, then turn its result into the returned code. converse_lad returns true
            // when it stopped on an error and puts that code in its ErrNO argument, so the else
            // branch returns the error code. A false (completed) result leads to the label check
            // instead and otherwise returns 0.
            string tmsFile, tmlFile;
            bool convert_ok;
            int ErrNO = 0;
            convertParam = _convertParam;

            // Temporary files are created only in this mode. Otherwise the writers stay null and
            // convertpg skips its .tms and .tml output.
            if (MainData.EdDlgFlag == 1)
            {
			    System.String fileName = CommonUtil.GetFileName(MainData.FilePath);
			    tmsFile = DefineSymbol.SystemTempDir + "\\" + fileName + ".tms";
				tmlFile = DefineSymbol.SystemTempDir + "\\" + fileName + ".tml";
				if ((this.ladsmtptr = System.IO.File.Open(tmsFile, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read)) != null)
					this.ladsmtsw = new System.IO.BinaryWriter(this.ladsmtptr);
				// The .tml file is overwritten, not appended to.
				this.Outsw = new System.IO.StreamWriter(tmlFile, false);
            }
       
            // ladmem holds MainData.ladmemline rows of 105 bytes. convertpg may replace it with a
            // larger array, and it is set to null again at the end of this method.
            if (plcTask.EncodeData.ladmem == null)
            {
                plcTask.EncodeData.ladmem = new byte[MainData.ladmemline * 105];
            }
            else
            {
                Array.Clear(plcTask.EncodeData.ladmem, 0, MainData.ladmemline * 105);
            }
            //先把垂直線去除
            DeleteVline(LDBReg.LdbMem, maxline);            
            int convert_end_address = 0;
			convert_ok = converse_lad(LDBReg, maxline, ref CodeMemReg,
                                      ref convert_end_address, ref convertParam.ErrInfo);
            if (!convert_ok)
            {
                // After a completed conversion, the 256 label rows are checked and the first one
                // past maxline is reported as 0xC505. For example, LABEL_P[3] = 500 with maxline
                // 400 gives row 500 and inst_code "P3".
                for (int n = 0; n < 256; n++)
                {
                    if (LDBReg.LABEL_P[n] > maxline)
                    {
                        ErrNO = 0xC505;
                        convertParam.ErrInfo.row = LDBReg.LABEL_P[n];
                        convertParam.ErrInfo.col = -1;
                        convertParam.ErrInfo.inst_code = string.Format("P{0}", n);
                        convertParam.convert_start = LDBReg.LABEL_P[n];
                        convertParam.convert_end = LDBReg.LABEL_P[n];
                        break;
                    }
                }
            }
            else
            {
                ErrNO = convert_end_address;
            }
            // Only the .tms stream and the .tml writer are set to null here; the .tms BinaryWriter
            // field keeps its closed instance.
            if (MainData.EdDlgFlag == 1)
            {
			    ladsmtsw.Close();
			    ladsmtptr.Close();
			    Outsw.Close();
			    ladsmtptr = null;
			    Outsw = null;
            }
            // The working grid is released after every conversion, successful or not.
            plcTask.EncodeData.ladmem = null;
            return ErrNO;
        }

        /// <summary>
        /// 將 ladder 轉為 code
        /// 修改為透過 CodeTree 轉換 ladder
        /// </summary>
        /// <param name="LDBReg"></param>
        /// <param name="maxline"></param>
        /// <param name="CodeMemReg"></param>
        /// <param name="ErrNO"></param>
        /// <param name="ErrInfo"></param>
        /// <returns></returns>
        private bool converse_lad(LadderForm LDBReg, int maxline, ref byte[] CodeMemReg, 
                                  ref int ErrNO, ref pILInf ErrInfo)
        {
            // Returns true when conversion stopped on an error, with the error code in ErrNO and,
            // for node-level errors, the failing node in ErrInfo. Each loop pass converts one
            // block of rows gathered by convertpg.
            CPlcTask task = plcTask;
            if (task == null)
            {
                ErrNO = 0xC507;
                return false;
            }
            Uunion2 cellCode=new Uunion2();
            cellCode.chnum = new byte[2];
            int stack_x = 0;
            int[] code2ladder = new int[4];
            bool internal_Err = false;
            int inst_offset;

            // Encoded output always starts at the beginning of CodeMemReg.
            Convertionpt = 0;

            if (MainData.EdDlgFlag == 1)
            {
                LDBReg.LadAddrListClear();
            }

            convertParam.convert_start = 0;
            convertParam.convert_end = 0;
            code2ladder[0] = 0;
            code2ladder[1] = 0;
            ladmaxlength = 105;
            convertmaxline = 0;
            inst_offset = 0;
            // convertpg moves convert_start to the previous convert_end, so each pass begins just
            // after the block converted before it.
            while ((convertParam.convert_start <= maxline) && !internal_Err)
            {
                // The row limit passed here is 0x2710 (10000), not maxline; maxline only bounds
                // this outer loop. A -1 result means link cells did not balance and ends
                // conversion with 0xC401.
                convertmaxline = convertpg(LDBReg, LDBReg.LdbMem, 0x2710);
                if (convertmaxline == -1)
                {
                    internal_Err = true;
                    ErrNO = 0xC401;
                    return internal_Err;
                }
                // In editor mode the block's first row is screened cell by cell. Kinds 0x00 and
                // 0x50 are skipped, and the first cell of kind 0x10, 0x20, 0xB0, 0xC0 or 0xE0
                // stops the scan. Kind 0x30 is rejected. A kind-0x40 cell passes only if the
                // instruction in its bytes 3 to 4 is one of the listed commands; any other
                // instruction fails with 0xC401.
                if (MainData.EdDlgFlag == 1)
                {
                    cellCode = new Uunion2();
                    cellCode.chnum = new byte[2];
                    int col;
                    // checkout cellCode command
                    for (col = 0; col < 105; col += 7)
                    {
                        byte cellKind;

                        cellKind = (byte)(plcTask.EncodeData.ladmem[col + 1] & 0xf0);
                        if ((cellKind != 0x50) && (cellKind != 0x00))
                        {
                            if ((cellKind == 0x10) || (cellKind == 0x20) || (cellKind == 0xB0)
                                || (cellKind == 0xC0) || (cellKind == 0xE0))
                            {
                                break;
                            }
                            if (cellKind == 0x40)
                            {
                                Array.Copy(plcTask.EncodeData.ladmem, col + 3, cellCode.chnum, 0, 2);
                                int cmdIndex;
                                cmdIndex = CodeTransfer.Dll_CmdIndexCatchFromCode(cellCode.intnum[0]);
                                switch (cmdIndex)
                                {
                                    case (int)TCmdSet.MCR:
                                    case (int)TCmdSet.FOR:
                                    case (int)TCmdSet.RST:
                                    case (int)TCmdSet.NEXT:
                                    case (int)TCmdSet.EI:
                                    case (int)TCmdSet.DI:
                                    case (int)TCmdSet.SRET:
                                    case (int)TCmdSet.END:
                                    case (int)TCmdSet.IRET:
                                    case (int)TCmdSet.MRET:
                                        break;
                                    default:
                                        internal_Err = true;
                                        ErrNO = 0xC401;
                                        break;
                                }
                                if (internal_Err)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                if (cellKind == 0x30)
                                {
                                    internal_Err = true;
                                    ErrNO = 0xC401;
                                    break;
                                }
                            }
                        }
                    }
                    if (internal_Err)
                    {
                        break;
                    }
                }

                // Finds the first label placed on the block's start row. The index, or -1 if there
                // is none, is passed to CodeTree.
                int start_row = convertParam.convert_start;
                int label_index = -1;
                int label_n;
                for (label_n = 0; label_n < 256; label_n++)
                {
                    if (LDBReg.LABEL_P[label_n] == start_row)
                    {
                        label_index = label_n;
                        break;
                    }
                }

				// ladmemorganization returns the new row width and sets stack_x, which outextend
				// uses as the last row index to process.
				ladmaxlength = LDBReg.ladmemorganization(ref code2ladder, convertmaxline, ref internal_Err, ref stack_x);
				if (internal_Err)
				{
					ErrNO = 0xC509;
					break;
				}
				outextend(ladmaxlength, stack_x, ref plcTask.EncodeData.ladmem, LDBReg);
				System.Collections.ArrayList nodeList = new System.Collections.ArrayList();
				// CodeTree returns the head of a native linked list. Each CTRetStruct holds a
				// pointer to a pILInf node and a pointer to the next entry, and a zero pointer
				// ends the list.
				IntPtr returnMemHandle = CodeTransfer.CodeTree(plcTask.EncodeData.ladmem, ladmaxlength, start_row, label_index, -1, ref internal_Err, MainData.ladmemline);
				IntPtr memHandle = returnMemHandle;
				// Each node is copied into managed nodeList, so the list walk finishes before any
				// encoding starts.
				while (returnMemHandle != IntPtr.Zero)
				{
					CTRetStruct retStruct;
                    retStruct.next = IntPtr.Zero;
                    retStruct.node = IntPtr.Zero;
					pILInf inst;
                    inst.inst_code = "";
                    inst.inst_length = 0;
                    inst.col = 0;
                    inst.row = 0;
					retStruct = (CTRetStruct) Marshal.PtrToStructure(returnMemHandle, typeof(CTRetStruct));
					inst = (pILInf) Marshal.PtrToStructure(retStruct.node, typeof(pILInf));
					nodeList.Add(inst);
					returnMemHandle = retStruct.next;
				}
				// release the returned structure
				if (memHandle != IntPtr.Zero) 
				{
					Marshal.DestroyStructure(memHandle, typeof(CTRetStruct));
				}
				// For each instruction node: the column becomes 0-based, and the text goes into
				// MainData.inputline. It is set before Convert_To_Code, which takes no instruction
				// argument of its own.
				if (nodeList.Count != 0)
				{
					for (int index = 0; index < nodeList.Count; index++)
					{
						pILInf curInst = (pILInf) nodeList[index];
						curInst.col = curInst.col - 1;
						MainData.inputline = curInst.inst_code;
						System.String[] codes = CommonUtil.StringSplit(curInst.inst_code);
						// CodeTree reports untranslatable ladder as a node whose first token is
						// "ERROR"; that node becomes ErrInfo with code 0xC50A.
						if (codes[0] == "ERROR")
						{
							ErrNO = 0xC50A;
							ErrInfo = curInst;
							internal_Err = true;
							break;
						}
                        if ((ErrNO = Convert_To_Code(ref CodeMemReg) ) != 0)
                        {
							ErrInfo = curInst;
                            internal_Err = true;
                            break;
                        }
                        // Records each instruction's grid position with its byte offset, which is
                        // the running sum of inst_length across all blocks. For example, lengths 2
                        // and 4 give offsets 0 and 2, and the next instruction gets 6. Sums above
                        // 65535 wrap in the ushort cast.
                        if (task.EncodeData.InstTableList != null)
                        {
					        INST_TABLE t = new INST_TABLE();
							t.Row		= curInst.row;
							t.Col		= curInst.col;
							t.Offset	= (ushort)inst_offset;
					        inst_offset += curInst.inst_length;
					        task.EncodeData.InstTableList.Add(t);
                        }
					}
					nodeList.Clear();
				}
				else 
				{
					// An empty node list before maxline is an error (0xC508 at convert_start); at
					// or past maxline it ends the loop normally.
					if (convertParam.convert_start < maxline)
					{
						ErrNO = 0xC508;
						ErrInfo.row = convertParam.convert_start;
						ErrInfo.col = 0;
						ErrInfo.inst_code = "";
						internal_Err = true;
					}
					break;
				}
			} //end while
			return internal_Err;
		}

        /// <summary>
        /// 轉換 ladder 為編碼
        /// </summary>
        /// <param name="CodeMemReg">轉換目標位址</param>
        /// <returns></returns>
        private int Convert_To_Code(ref byte[] CodeMemReg)
        {
            // CodeTransfer.InputCodeTest decides whether the current instruction encodes; on
            // success MainData.CodeData and CodeLen hold the bytes.
            CPlcTask task = plcTask;
            if (task == null)
            {
                return 0xC507;
            }
            if (CodeTransfer.InputCodeTest(task))
            {
                // The limit is task.EncodeData.PLCSize, not CodeMemReg.Length. For example,
                // Convertionpt 998 with CodeLen 4 and PLCSize 1000 gives 1002 > 1000, so the call
                // returns 0xC50B.
                if ((Convertionpt + MainData.CodeLen) > task.EncodeData.PLCSize)
                {
                    return 0xC50B;
                }
                Array.Copy(MainData.CodeData, 0, CodeMemReg, Convertionpt, MainData.CodeLen);
                // 收集 PLC code 相關資訊 
				task.InfoCollect((TCmdSet)(MainData.CmdIndex), Convertionpt, ref CodeMemReg);
                Convertionpt += MainData.CodeLen;
            }
            else
            {
                // Returned when the instruction text fails to encode.
                return 0xC50C;
            }
            return 0;
        }

        /// <summary>
        /// For each row 0..max_height of the reorganized block, moves the output cell into the last
        /// 105-byte band of the row. LadderForm.OutPutPosition finds the output's byte offset, and
        /// catchcornor gives the corner value later written into the vacated cell.
        /// </summary>
        private void outextend(int max_width, int max_height, ref byte[] conmem, LadderForm LDBReg)
        {
            int n, outptr;
            byte corner;

            for (n = 0; n <= max_height; n++)
            {
                outptr = LDBReg.OutPutPosition(n, max_width, conmem);
                corner = LDBReg.catchcornor(n, outptr, max_width, conmem);
				// With max_width 105 there is only one band, so no row is moved.
				if (outptr < (max_width - 105)) 
				{
					int endptr, newptr;
					newptr = outptr;
					// Steps newptr by 105 until it reaches the last band. For example, with
					// max_width 315 and outptr 14, newptr goes 14, 119, 224, so the output moves to
					// offset 224.
					for (; newptr < (max_width - 105); newptr += 105); // boundary ->cloumns
					// Moves the output and everything after it to newptr; Array.Copy handles the
					// overlapping source and destination within the same array correctly.
					Array.Copy(conmem, (n * max_width) + outptr, conmem, (n * max_width) + newptr, max_width - newptr);
					conmem[n * max_width + newptr] &= 0xF0;
					conmem[n * max_width + newptr] |= 0x02;
					endptr = outptr;
					// Fills every cell between the old and new output position with kind 0x50 and
					// low nibble 2. The old output cell then keeps kind 0x50 but takes the corner
					// value as its low nibble.
					for (; endptr < newptr; endptr += 7)
					{
						conmem[(n * max_width) + endptr + 1] = 0x50;
						conmem[(n * max_width) + endptr + 1] |= 0x02;
					}
					conmem[(n * max_width) + outptr + 1] &= 0xF0;
					conmem[(n * max_width) + outptr + 1] |= corner;
				}
			}
		}

        /// <summary>
        /// Gathers one block of rows from ladreg, starting at convert_start, into ladmem and
        /// returns its row count j, or -1 if 0x70 link cells stay unbalanced. Leading empty rows
        /// slide the window down. Rows whose first byte has high nibble 0x10 are logged to .tms and
        /// skipped. The block keeps growing while a row has terminating cells or a link is open.
        /// </summary>
        private int convertpg(LadderForm LDBReg, byte[] ladreg, int maxline)
        {

            CPlcTask task = plcTask;
            HybridDictionary lineCmtList = task.EncodeData.LineCmtList;
            long mp;
            int j;
            bool termcoil;
            int UR_lineptr = 0;
            int m;
            Uunion4 temp_point = new Uunion4();
            int Emptystate = 0;
            short Emptycounter = 0;
            bool[] corbuffer = new bool[15];
            bool cmp_cor;
            bool[] tlbuffer = new bool[15];
            // Each block starts where the previous one ended.
            convertParam.convert_start = convertParam.convert_end;
            j = 0;
            temp_point.chnum = new byte[4];
            Array.Clear(plcTask.EncodeData.ladmem, 0, MainData.ladmemline * 105);
            termcoil = false;
            // Byte offset into ladreg; for example, convert_start 12 starts reading at byte 1260.
            mp = convertParam.convert_start * 105;
            while ((termcoil || UR_lineptr > 0 || j == 0) && (convertParam.convert_start <= maxline))
            {
                do
                {
                    // Emptystate describes the row just gathered. With no open link, a block of
                    // more than one row ends here. Otherwise the window slides one row down and
                    // gathering restarts at slot 0 of a cleared ladmem.
                    if ((Emptystate == 1) && (UR_lineptr == 0))
                    {
                        if (j > 1)
                        {
                            convertParam.convert_end = convertParam.convert_start + j;
                            LDBReg.cornormodify(105, j, ref plcTask.EncodeData.ladmem);
                            return j;
                        }
                        else
                        {
                            convertParam.convert_start++;
                            convertParam.convert_end++;
                            j = 0;
                            mp = convertParam.convert_start * 105;
                            Array.Clear(plcTask.EncodeData.ladmem, 0, MainData.ladmemline * 105);
                        }
                    }
                    if (convertParam.convert_start == maxline) break;

                    Array.Copy(ladreg, mp, plcTask.EncodeData.ladmem, j * 105, 105);
                    mp += 105;

                    // convert_start and convert_end are moved together while gathering, so this
                    // branch applies to every row whose first byte has high nibble 0x10.
                    if (convertParam.convert_start == convertParam.convert_end)
                    {
                        if ((plcTask.EncodeData.ladmem[j * 105] & 0xF0) == 0x10)
                        {
                            // The row is written after the current code offset, truncated to 16
                            // bits and sent through the chnum byte view of the union. Read_Code
                            // matches these offsets against codept when replaying rows.
                            temp_point.sintnum[0] = (ushort)Convertionpt;
						    byte[] writeBuf = new byte[105];

                            if (ladsmtptr != null)
                            {
							    ladsmtsw.Write(temp_point.chnum, 0, 2);
							    Array.Copy(plcTask.EncodeData.ladmem, j * 105, writeBuf, 0, 105);
							    ladsmtsw.Write(writeBuf, 0, 105);
                            }
                            convertParam.convert_start++;
                            convertParam.convert_end = convertParam.convert_start;
                            Emptystate = 0;
                            continue;
                        }
                    }
                    // output cmt
                    if (Outsw != null)
                    {
                        string cmtLine;
                        cmtLine = "";
                        if (((plcTask.EncodeData.ladmem[j * 105 + 98 + 1] & 0xF0) == 0x40)
                            || ((plcTask.EncodeData.ladmem[j * 105 + 98 + 1] & 0xF0) == 0x30)
                            || ((plcTask.EncodeData.ladmem[j * 105 + 98 + 1] & 0xF0) == 0x80)
                            || ((plcTask.EncodeData.ladmem[j * 105 + 98 + 1] & 0xF0) == 0x90))
                        {
                            cmtLine = Convert.ToString(convertParam.convert_start + j + 1) + "::";
                            if (lineCmtList.Contains(convertParam.convert_start + j))
                                cmtLine += lineCmtList[convertParam.convert_start + j].ToString();
                            Outsw.WriteLine(cmtLine);
                        }
                    }
                    // Emptycounter stays 0 only while every row read so far is empty; once a
                    // non-empty row appears it keeps counting, even for later empty rows.
                    Emptystate = EmptyLine(j);
                    if ((Emptystate == 1) && (Emptycounter == 0)) Emptycounter = 0;
                    else Emptycounter++;
                }
                // Rereads into the same slot j while rows are still leading empties (up to row
                // 10000) or while the slot holds a row starting with 0x10.
                while (((Emptystate == 1) && (convertParam.convert_start + j < 10000) && (Emptycounter == 0))
                       || ((plcTask.EncodeData.ladmem[j * 105] & 0xF0) == 0x10));
            
                // When the previous row had terminating cells, this row's cells with low nibble 1
                // or 6 to 11 must match them exactly, cell for cell. Any mismatch ends the block
                // before j is incremented, so this row is left out of the count.
                if (termcoil)
                {
                    int n;
                    for (n = 0; n < 105; n += 7)
                    {
                        if (((plcTask.EncodeData.ladmem[j * 105 + n + 1] & 0xF0) != 0x80)
                            && ((plcTask.EncodeData.ladmem[j * 105 + n + 1] & 0xF0) != 0x90))
                        {
                            if (((plcTask.EncodeData.ladmem[j * 105 + n + 1] & 0x0F) == 1)
                                || ((plcTask.EncodeData.ladmem[j * 105 + n + 1] & 0x0F) == 6)
                                || ((plcTask.EncodeData.ladmem[j * 105 + n + 1] & 0x0F) == 7)
                                || ((plcTask.EncodeData.ladmem[j * 105 + n + 1] & 0x0F) == 8)
                                || ((plcTask.EncodeData.ladmem[j * 105 + n + 1] & 0x0F) == 9)
                                || ((plcTask.EncodeData.ladmem[j * 105 + n + 1] & 0x0F) == 10)
                                || ((plcTask.EncodeData.ladmem[j * 105 + n + 1] & 0x0F) == 11))
                            {
                                cmp_cor = true;
                            }
                            else cmp_cor = false;
                            if ((corbuffer[n / 7] == true) && (cmp_cor == true))
                            {
                                tlbuffer[n / 7] = true;
                            }
                            else tlbuffer[n / 7] = false;
                        }
                        else tlbuffer[n / 7] = false;
                    }
                    // checksum cor 
                    for (n = 0; n < 15; n++)
                    {
                        if (corbuffer[n] != tlbuffer[n])
                        {
                            break;
                        }
                    }
                    if (n < 15)
                    {
                        break;
                    }
                }
                // Reaching the row limit ends the block, and the row just read is not counted.
                if (convertParam.convert_start >= maxline)
                {
                    break;
                }
                termcoil = false;
                // 0 - 98 不包含 error code 
                for (m = 0; m <= 98; m += 7)
                {
                    if (((plcTask.EncodeData.ladmem[j * 105 + m + 1] & 0xF0) != 0x80)
                        && ((plcTask.EncodeData.ladmem[j * 105 + m + 1] & 0xF0) != 0x90))
                    {
                        if (((plcTask.EncodeData.ladmem[j * 105 + 98 + 1] & 0xF0) == 0x70) && (m == 0)) UR_lineptr++;
                        if (((plcTask.EncodeData.ladmem[j * 105 + 1] & 0xF0) == 0x70) && (m == 0)) UR_lineptr--;
                        // termcoil 判斷在這塊 row 是否有出現 end
                        if (((plcTask.EncodeData.ladmem[j * 105 + m + 2] & 0x10) == 0x10)
                             || ((plcTask.EncodeData.ladmem[j * 105 + m + 1] & 0xF0) == 0x60))
                        {
                            termcoil = true;
                            corbuffer[m / 7] = true;
                        }
                        else corbuffer[m / 7] = false;
                    }
                    else corbuffer[m / 7] = false;
                } //end 0 - 98 
                // While a link is open, a later row that LadStartTest sees as a new start ends the
                // block uncounted, unless that row itself ends in a 0x70 cell.
                if (j > 0 && LadStartTest(plcTask.EncodeData.ladmem, j * 105, 105) && UR_lineptr != 0)
                {
                    bool opensLink = false;
                    if ((plcTask.EncodeData.ladmem[j * 105 + 98 + 1] & 0xF0) == 0x70)
                    {
                        opensLink = true;
                    }
                    if (!opensLink) break;
                }
                j++;
                // Grows ladmem by 256 rows and keeps the gathered rows, for example from 100 to
                // 356 rows. MainData.ladmemline is global, so later allocations and clears use the
                // new size.
                if (j == MainData.ladmemline)
                {
                    byte[] templadmem;

                    // === Memory allocate ===
                    templadmem = new byte[(MainData.ladmemline + 256) * 105];
                    Array.Clear(templadmem, 0, (MainData.ladmemline + 256) * 105);
                    Array.Copy(plcTask.EncodeData.ladmem, templadmem, MainData.ladmemline * 105);

                    plcTask.EncodeData.ladmem = templadmem;
			        MainData.ladmemline += 256;
                }//endif 
            
            }// end while
            // convert_end marks where the next block starts, and it is set before the -1 check.
            convertParam.convert_end = convertParam.convert_start + j;
			
            LDBReg.cornormodify(105, j, ref plcTask.EncodeData.ladmem);
            if (UR_lineptr != 0) return -1;
            else return j;
        }

        /// <summary>
        /// Tells whether the row at start begins a new rung. It does if its first byte has high
        /// nibble 0x10. It also does if cell 0 has kind other than 0x00, 0x70 or 0x60 and
        /// UCorVlineTest finds no connector-like cell. Every other row does not.
        /// </summary>
        public bool LadStartTest(byte[] regmem, int start, int Len)
        {
            if ((regmem[start] & 0xF0) == 0x10)
                return true;
            else if ((regmem[start + 1] & 0xF0) != 0x00 &&
                     (regmem[start + 1] & 0xF0) != 0x70 &&
                     (regmem[start + 1] & 0xF0) != 0x60)
                return !UCorVlineTest(regmem, start, Len);
            else
                return false;
        }

        /// <summary>
        /// Scans cells in 7-byte steps and returns true at the first cell whose low nibble is 1 or
        /// 6 to 11. Cells of kind 0x80 or 0x90 are skipped, and so is kind 0x70 in the first cell
        /// only; for example, byte 0x47 in another position returns true.
        /// </summary>
        public bool UCorVlineTest(byte[] regmem, int start, int Len)
        {
            int i;
            bool ret = false;
            for (i = 0; i < Len; i += 7)
            {
                if ((regmem[start + i + 1] & 0xF0) == 0x90
                    || (regmem[start + i + 1] & 0xF0) == 0x80
                    || ((regmem[start + i + 1] & 0xF0) == 0x70) && (i == 0)) continue;
                else if ((regmem[start + i + 1] & 0x0F) == 1
                            || (regmem[start + i + 1] & 0x0F) == 6
                            || (regmem[start + i + 1] & 0x0F) == 7
                            || (regmem[start + i + 1] & 0x0F) == 8
                            || (regmem[start + i + 1] & 0x0F) == 9
                            || (regmem[start + i + 1] & 0x0F) == 10
                            || (regmem[start + i + 1] & 0x0F) == 11)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns 1 only when all 105 bytes of ladmem slot regx are zero.
        /// </summary>
        private int EmptyLine(int regx)// Empty
        {
            int n;
            for (n = 0; n < 105; n++)
            {
                if (plcTask.EncodeData.ladmem[regx * 105 + n] != 0)
                {
                    break;
                }
            }
            if (n == 105) return 1;
            else return 0;
        }

        /// <summary>
        /// For each row 0..maxline-1 whose first byte has high nibble 0, removes the two
        /// terminating markers convertpg checks on cell 0. It clears kind 0x60 from byte 1 while
        /// keeping the low nibble, and clears bit 0x10 of byte 2, since 239 is 0xEF.
        /// </summary>
        private void DeleteVline(byte[] regmem, int maxline)
        {
            int r_num;

            for (r_num = 0; r_num < maxline; r_num++)
            {
                if ((regmem[r_num * 105] & 0xF0) == 0x00)
                {
                    if ((regmem[r_num * 105 + 1] & 0xF0) == 0x60)
                        regmem[r_num * 105 + 1] &= 0x0f;
                    regmem[r_num * 105 + 2] &= 239;
                }
            }
        }

        /*[=] convert code to ladder */
        public void code_to_ladder()
        {
            // Resets the error state and position counters, clears the 1050000-byte LadderMemory
            // (10000 rows of 105 bytes), the address list and the labels, and prepares the code
            // tail before decoding. Read_Code must run before ladptr.Clear, because it is what
            // creates ladptr.
            CPlcTask task = plcTask;
            MainData.ladderErrorfg = false;

            labline = -1;
            mppt = -1;
            string tmpFlieName;
            System.String fileName = CommonUtil.GetFileName(MainData.FilePath);
            tmpFlieName = DefineSymbol.SystemTempDir + "\\" + fileName + ".tml";
            if (System.IO.File.Exists(tmpFlieName))
            {
                Outsr = new System.IO.StreamReader(tmpFlieName);
            }
            Array.Clear(task.EncodeData.LadderMemory, 0, 1050000);
            task.LadderWnd.LadAddrListClear();
            ladptr = null;
            task.LadderPLabel_Clear();
            Memoper.MaxUsedPost(task.EncodeData.PLCSize, ref task.EncodeData.PLCCode, ref task.EncodeData.CodeTail, ref task.EncodeData.TailCmd);
            task.AddFinalCode();
            if (task.EncodeData.ladmem == null) task.EncodeData.ladmem = new byte[MainData.ladmemline * 105];
            Array.Clear(task.EncodeData.ladmem, 0, 105 * MainData.ladmemline);
            Read_Code();
            if (mppt != -1) MainData.ladderErrorfg = true;
            ladptr.Clear();
            ladptr = null;
            if (Outsr != null)
            {
                Outsr.Close();
                Outsr = null;
            }
            // The working grid is released, as at the end of ladder_to_code.
            task.EncodeData.ladmem = null;
        }

        #region 相關函數
        /// <summary>
        /// Pushes a fresh block record with all coordinates -1 and ladbknum 0 onto the front of
        /// ladptr, which must already exist.
        /// </summary>
        private void makeladbk()
        {
            ladpt templadpt = new ladpt();
            templadpt.UR_x = -1;
            templadpt.UR_y = -1;
            templadpt.DL_x = -1;
            templadpt.DL_y = -1;
            templadpt.ladbknum = 0;

            ladptr.Insert(0, templadpt);
        }

        /// <summary>
        /// Decodes PLC code rung by rung into LadderMemory. Before each rung, rows saved in .tms
        /// with a recorded offset at or below codept are copied back in file order. The first
        /// 2-byte offset is read straight from the stream, and each later pair read gives a
        /// 105-byte row followed by the next offset.
        /// </summary>
        private void Read_Code()
        {
            CPlcTask task = plcTask;
            uint PLCSize = task.EncodeData.PLCSize;
            uint CodeTail = task.EncodeData.CodeTail;
            byte[] PLC_Code = task.EncodeData.PLCCode;
            byte[] LadderMemory = task.EncodeData.LadderMemory;
            HybridDictionary LineCmtList = task.EncodeData.LineCmtList;
            //---------------------
            Uunion2 temp_pt = new Uunion2();
            FileStream filestreamsm = null;
            BinaryReader strmreadersm = null;
            string tmpFlieName;
            byte[] ladpic = new byte[105];
            bool errorMsg = false;
            temp_pt.chnum = new byte[2];
            Plccode.chnum = new byte[2];
            NextCode.chnum = new byte[2];
            temp_pt.intnum[0] = 0;
            ladptr = new List<ladpt>();
            makeladbk();
            codept = 0;
            task.EncodeData.LineEnd = 0;
            int ladder_point = 0;
            LineCmtList.Clear();
            System.String fileName = CommonUtil.GetFileName(MainData.FilePath);
            tmpFlieName = DefineSymbol.SystemTempDir + "\\" + fileName + ".tms";
            if (System.IO.File.Exists(tmpFlieName))
            {
                filestreamsm = System.IO.File.Open(tmpFlieName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                if (filestreamsm != null)
                {
                    strmreadersm = new System.IO.BinaryReader(filestreamsm);
                    if (filestreamsm.Length > 0) filestreamsm.Read(temp_pt.chnum, 0, 2);
                }
            }
            if (MainData.EdDlgFlag == 1)
            {
                if (PLCSize >= 0)
                {
                    MainF.StatusLabel9.ProgressBar.Visible = true;
                }
            }
            // Runs until the code end or until any step raises the ladder error flag.
            while ((codept < PLCSize) && !MainData.ladderErrorfg && !errorMsg)
            {
                // === pick PC file from temporary file : memory map file ===
                if ((temp_pt.intnum[0] <= codept) && (strmreadersm != null) && (filestreamsm.Length > 0))
                {
                    while (true)
                    {
                        if (strmreadersm.PeekChar() == -1) break;
                        if (temp_pt.intnum[0] > codept) break;
                        strmreadersm.Read(ladpic, 0, 105);
                        Array.Copy(ladpic, 0, LadderMemory, ladder_point, 105);
                        task.EncodeData.LineEnd++;
                        labline++;
                        ladder_point += 105;
                        // 讀取 temp_pt 在取 size
                        strmreadersm.Read(temp_pt.chnum, 0, 2);
                        if ((strmreadersm.PeekChar() == -1) || (temp_pt.intnum[0] > codept))
                        {
                            break;
                        }
                    }
                }
                // ladderrange sets ladstartpt and ladendpt for the next rung. Equal bounds
                // before PLCSize mean the code cannot be drawn.
                maxlength = ladderrange(PLC_Code, PLCSize);
                // Decoding continues from the rung start, skipping any bytes between the previous
                // codept and ladstartpt.
                codept = ladstartpt;
                if (ladstartpt != ladendpt)
                {
                    // Registers the next ladder row (labline + 1) together with the count
                    // GetCodePreSteps returns for the rung start offset.
                    task.LadderWnd.LadAddrListAdd(
                    (ushort)(labline + 1),
                    (ushort)CodeTransfer.GetCodePreSteps(PLC_Code, ladstartpt));
                }
                else
                {
                    // ladstartpt == ladendpt and that is not end of file
                    if (ladstartpt == ladendpt && ladstartpt < PLCSize)
                    {
                        // lad file is error and cant convert to ladder
                        MainData.ladderErrorfg = true;
                    }
                }
                int tcode = 0;
                ushort endCode;
                byte[] endCodeData;
                // This opcode replaces any instruction with command index 143, both in CodeData
                // and in PLC_Code. PLC_Code is task.EncodeData.PLCCode, so the stored program
                // changes too.
                endCode = (ushort)CodeTransfer.Dll_GetOPCode(28, -1);
                endCodeData = BitConverter.GetBytes(endCode);
                Array.Clear(plcTask.EncodeData.ladmem, 0, 105 * MainData.ladmemline);
                while ((codept < ladendpt) && !MainData.ladderErrorfg)
                {
                    tcode = BitConverter.ToUInt16(PLC_Code, (int)codept);
                    // 1. catch index of opcode...  =======================
                    MainData.CmdIndex = CodeTransfer.Dll_CmdIndexCatchFromCode((ushort)tcode);
                    // Only command indexes 0 to 161 are decoded; any other word is stepped over as
                    // a 2-byte code.
                    if ((MainData.CmdIndex >= 0) && (MainData.CmdIndex < 162))
                    {
                        // === catch END (no OrgEND) ===
                        if (MainData.CmdIndex == 143)
                        {
                            MainData.CmdIndex = (int)TCmdSet.END;
                            tcode = endCode;
                            MainData.CodeLen = CodeTransfer.Dll_GetCmdLenFromCode(tcode);
                            Array.Copy(endCodeData, 0, PLC_Code, codept, MainData.CodeLen);
                        }
                        // 2. copy instruction into CodeData
                        MainData.CodeLen = CodeTransfer.Dll_GetCmdLenFromCode(tcode);
                        byte cmdWide = CodeTransfer.Dll_GetCmdWideFromCmdIndex(MainData.CmdIndex);

                        // Keeps only bit 0x10 of the command width, so bits32 is 16 or 0.
                        MainData.bits32 = (byte)(cmdWide & 16);
                        // Clamps the copy at the end of the array; for example, length 100, codept
                        // 98 and CodeLen 4 copy only 2 bytes.
                        int needLen = Math.Min(PLC_Code.Length - (int)codept, MainData.CodeLen);
                        Array.Copy(PLC_Code, codept, MainData.CodeData, 0, needLen);
                        // A zero opcode is still skipped by its CodeLen but produces no ladder
                        // cells.
                        if (tcode != 0x00)
                        {
                            // === convert instructome into ladder ===
                            EncodeLad.Exec(tcode, MainData.CmdIndex,
                                           MainData.CodeData, MainData.CodeLen);
                        }

                    }
                    else
                    {
                        MainData.CodeLen = 2;
                    }
                    codept += (uint)MainData.CodeLen;
                }
                // The drawn rung is stored through savetoladder, which takes ladder_point by
                // reference, unless the rung's last command index is 8 or 9.
                if (MainData.CmdIndex != 9 && MainData.CmdIndex != 8)
                {
                    savetoladder(ref ladder_point);
                }
            }
            // After the last rung, rows saved under the code tail offset are copied after the
            // drawn ladder, still advancing labline and LineEnd.
            if ((temp_pt.intnum[0] == (ushort)CodeTail) && (strmreadersm != null) && (!MainData.ladderErrorfg))
            {
                if ((strmreadersm.PeekChar() != -1) && (filestreamsm.Length > 0))
                {
                    // 讀取最後一行相關訊息至 ladre 中
                    while (true)
                    {
                        if (temp_pt.intnum[0] == (ushort)CodeTail)
                        {
                            strmreadersm.Read(ladpic, 0, 105);
                            Array.Copy(ladpic, 0, LadderMemory, ladder_point, 105);
                            labline++;
                            ladder_point += 105;
                            task.EncodeData.LineEnd++;
                        }
                        // 讀取 temp_pt 在取 size
                        strmreadersm.Read(temp_pt.chnum, 0, 2);
                        if (strmreadersm.PeekChar() == -1)
                        {
                            break;
                        }
                    }
                }
            }
            // The reader and stream are closed only when the .tms file was opened.
            if (strmreadersm != null)
            {
                strmreadersm.Close();
                filestreamsm.Close();
            }
            strmreadersm = null;
        }

        #endregion
    }
}
