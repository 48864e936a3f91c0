/*
 * Edits a PLC program held as a flat byte buffer. In that buffer each instruction starts with a
 * 2-byte header whose byte length comes from CodeTransfer, and zero words mark unused space. The
 * length is found either through a command index (Dll_CmdIndexCatchFromCode, then
 * Dll_GetCommandCodeLen) or directly (Dll_GetCmdLenFromCode). Memoper walks the buffer to map
 * between line numbers and byte offsets and to find the end of the used code. It inserts,
 * overwrites or deletes instructions by shifting the bytes between the edit point and that end,
 * which the insert and fill methods take as codetail. It also packs numeric arrays and marshalled
 * structs into bytes, while DigTest checks and converts numeric operand text in decimal, binary
 * and hex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WindowsApplication1
{
    class Memoper
    {      
    
        /// <summary>
        /// Scans the whole PLCCode array from offset 0, skipping zero words 4 bytes at a time and
        /// each nonzero header by its command length. TailCmd ends at the start of the last nonzero
        /// instruction and CodeTail just past it. Example: instructions of 6 bytes at 0 and 4 bytes
        /// at 6, then zeros, give TailCmd 6 and CodeTail 10. Both stay 0 for an all-zero buffer, or
        /// when PLCSize is 0 or larger than the array; otherwise PLCSize does not bound the scan.
        /// </summary>
        public static void MaxUsedPost(uint PLCSize, ref byte[] PLCCode, ref uint CodeTail, ref uint TailCmd)
        {    
            uint   MemPt, MemPtTail, CodeLen;
            ushort wOpPr;
            int wOpCode;
            
            TailCmd = 0;
            CodeTail = 0;
            if ((PLCSize <= 0) || (PLCSize > PLCCode.Length)) //程序出问题，不能为零
                return;

            MemPt = 0;
            MemPtTail = (uint)PLCCode.Length - 1;
            wOpPr = 0;
            
            // Stopping one byte before the end keeps each two-byte ToUInt16 read inside the array.
            for (; MemPt < MemPtTail; )
            {
                wOpPr = BitConverter.ToUInt16(PLCCode, (int)MemPt); 
                if (wOpPr == 0)//自动给4个
                    MemPt += 4;
                else
                {
                    TailCmd = MemPt;
                    wOpCode = CodeTransfer.Dll_CmdIndexCatchFromCode(wOpPr);
                    CodeLen = (uint)CodeTransfer.Dll_GetCommandCodeLen(wOpCode);
                    // A length of -1 from the DLL arrives here as 0xffffffff after the uint cast.
                    if (CodeLen == 0xffffffff)
                        MemPt += 4;//接着判下一个，加4是因为指令头占2个字节
                    else
                        MemPt += CodeLen;
                    // CodeTail moves only past nonzero instructions, so trailing zero words never
                    // extend it.
                    CodeTail = MemPt;
                }
            }        
        }
        
         /// <summary>
         /// Same scan for callers that need only the end of the used code; the start of the last
         /// instruction is discarded.
         /// </summary>
         public static void MaxUsedPost(uint PLCSize, ref byte[] PLCCode, ref uint CodeTail)
         {    
             uint tail = 0;
             MaxUsedPost(PLCSize, ref PLCCode, ref CodeTail, ref tail);        
         }

         /// <summary>
         /// Fills the first size bytes; a size beyond buf.Length throws IndexOutOfRangeException
         /// after the earlier bytes were already written.
         /// </summary>
         public static void memset(ref byte[] buf, byte value, int size)
         {
			for(int i = 0; i < size; i++) buf[i] = value;
         }

        /// <summary>
        /// The caller must leave 105 bytes from startpt, or the index runs out of range; the first
        /// nonzero byte ends the check.
        /// </summary>
        public static bool memzero(byte[] memreg, int startpt)//判断数组中105个元素为全0
        {
            int i;
            for(i=0;i<105;i++)
            {
                if(memreg[startpt+i]!=0) 
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Walks forward from codept, taken as the start of line linereg, one instruction per line
        /// until line instline, and returns that offset. Example: codept 0, linereg 1, instline 3,
        /// instructions of 6 and 4 bytes give 6 then 10, so 10 is returned. It stops early, keeping
        /// the last offset reached, when no whole header fits before maxsize or the next step would
        /// reach maxsize. A linereg at or above instline returns codept unchanged.
        /// </summary>
        public static uint MemoryPostFind(uint instline, byte[] codereg, uint maxsize, int linereg, uint codept)
        {
            uint    etlen;
            uint MaxMem;

            MaxMem = maxsize -2;
            while (linereg < instline)
            {
                if (codept > MaxMem) //上半指令，不可能是一行代号点的开始
                    break;
                int ch = BitConverter.ToUInt16(codereg, (int)codept);
                int cmdlen = CodeTransfer.Dll_GetCmdLenFromCode(ch);
                // An unknown header is stepped over as one 2-byte word, as PreCmdPostFind does.
                etlen = (cmdlen != -1) ? (uint)cmdlen : 2;
                if (codept + etlen < maxsize)
                {
                    codept += etlen;
                    linereg++;
                }
                else
                    break;
            }
            return codept;
        }
         
        /// <summary>
        /// Counts lines forward from a known pair (refpost is the offset of line refline) until the
        /// offset reaches Dispt or maxsize, and returns the line then reached. Example: refline 0,
        /// refpost 0, instructions of 4 and 6 bytes: Dispt 4 gives 1, Dispt 5 gives 2, since an
        /// offset inside an instruction counts that instruction. A Dispt at or below refpost
        /// returns refline.
        /// </summary>
        public static uint MemoryLineFind(uint Dispt, byte[] codereg, uint maxsize, uint refline, uint refpost)
        {
            uint line, memtotal;
            int wOpCode;
            Uunion4 header;

            header = new Uunion4();
            header.chnum = new byte[4];
            memtotal = refpost;
            line = refline;
            while (memtotal < maxsize)//一定要小于maxsize，不能等于SaveSize，因为int a[11],maxsize==a[11]
            {
                if (memtotal >= Dispt)  //已经找到了行数
                    break;
                // Only the 2 header bytes are copied; they reach the DLL through
                // header.sintnum[0].
                Array.Copy(codereg, memtotal, header.chnum, 0, 2);
                wOpCode = CodeTransfer.Dll_CmdIndexCatchFromCode(header.sintnum[0]);
                int cmdlen = CodeTransfer.Dll_GetCommandCodeLen(wOpCode);
                // An unknown header counts as a line of one 2-byte word, as PreCmdPostFind steps.
                memtotal += (cmdlen != -1) ? (uint)cmdlen : 2;
                line++;
            }
            return line;
        }
        /// <summary>
        /// Steps back from refpost, the offset of line refline, one instruction per line until line
        /// instline. Each step calls PreCmdPostFind, which rescans from offset 0, so the cost grows
        /// with the distance from the buffer start. An instline at or above refline returns
        /// refpost.
        /// </summary>
        public static uint PreMemoryPostFind(uint instline, byte[] codereg, uint maxsize, int refline, uint refpost)
        {
            int line;
            uint memtotal;
	        memtotal = refpost;
            line = refline;
            while (line > instline)
            {
                memtotal = PreCmdPostFind(memtotal, codereg);
                line--;
            }
            return memtotal;
        }
       
        /// <summary>
        /// Finds the start of the instruction ending at codept by summing lengths from offset 0
        /// until the total reaches codept, then subtracting the last length. Example: instructions
        /// of 4 and 6 bytes with codept 10 sum to 4 then 10, giving 10 - 6 = 4. Offset 0 is
        /// returned as is, and codept is returned unchanged if the last header read was unknown.
        /// </summary>
        public static uint PreCmdPostFind(uint codept, byte[] codereg)
        {
            uint len = 0;
	        if(codept==0)return codept;
            int etlen = -1; 
            while (len < codept)
            {
                int ch = BitConverter.ToUInt16(codereg, (int)len);
                etlen = CodeTransfer.Dll_GetCmdLenFromCode(ch);
                if(etlen!=-1)
                    len += (uint)etlen;
                else
                    len += 2;
            }
            if(etlen!=-1) return (codept - (uint)etlen);
             else return codept;
            
        }
        
        /// <summary>
        /// Tells whether InsLen more bytes fit, using the same size rule as CurrentIns. When code
        /// lies past MemPt the whole tail moves right, so codetail + InsLen must not exceed
        /// MemSize; otherwise only MemPt + InsLen is checked. Example: MemSize 100, codetail 98,
        /// MemPt 10, InsLen 4 gives false.
        /// </summary>
        public static bool InsTest(uint MemPt, uint MemSize, uint codetail, uint InsLen)
        {
            if(codetail > MemPt)
            {
                if((codetail+InsLen) > MemSize) return false;
                else return true;
            }
            else
            {
                if((MemPt+InsLen) > MemSize) return false;
                else return true;
            }
        }
       
        
        //If not find, return the same number. 返回下个指令的位置
        public static uint NextCmdPostFind(uint codept, byte[] codereg, uint maxsize)
        {
	        int wOpCode;
            Uunion2 header = new Uunion2();
            header.chnum = new byte[2];

            // This test is the only bound before the 2-byte header read, so codept must be at most
            // maxsize - 2 here.
            if (codept < maxsize)
            {
                Array.Copy(codereg, codept, header.chnum, 0, 2);
                wOpCode = CodeTransfer.Dll_CmdIndexCatchFromCode(header.intnum[0]);
                // An unknown header (length -1) leaves codept unchanged.
                if (wOpCode != -1)
                    codept += (uint)CodeTransfer.Dll_GetCommandCodeLen(wOpCode);
            }
            return codept;
        }
       
        //Current instruction insert, 将数据往后移
        public static void CurrentIns(byte[] MemData, uint MemPt, uint MemSize, uint codetail)
        {
            // Inserts MainData.CodeData, MainData.CodeLen bytes long, at MemPt, first sliding the
            // code from MemPt up to codetail right by CodeLen when there is any. Nothing changes
            // when the result would pass MemSize, and nothing reports it, so InsTest tells
            // beforehand whether it will act.
            if (codetail > MemPt)
            {
                uint InsLen = (uint)MainData.CodeLen, i, len;
                byte[] regist1 = new byte[MainData.CodeLen], regist2 = new byte[MainData.CodeLen];

                len = codetail + InsLen;
                if (len > MemSize) return;

                Array.Copy(MainData.CodeData, 0, regist1, 0, MainData.CodeLen);
                // Rolling shift in CodeLen chunks: regist1 holds the bytes due at i, starting with
                // the new code. The chunk at i is saved in regist2 and overwritten, then becomes
                // the next pending chunk. Example: CodeLen 4, MemPt 8, codetail 14, len 18: passes
                // at 8, 12 and 16 write the new code, old 8..11 and old 12..13, so code 8..13 ends
                // at 12..17.
                for (i = MemPt; i<len ; i+=InsLen)
                {
                    // The last pass carries only what is left up to len.
                    Array.Copy(MemData, i, regist2, 0, Math.Min(InsLen, len - i));
                    Array.Copy(regist1, 0, MemData, i, Math.Min(InsLen, len - i));
                    Array.Copy(regist2, 0, regist1, 0, InsLen);
                }
            }
            else
            {
                // Nothing after MemPt to move, so the new code is written in place if it fits.
                if(MemPt+MainData.CodeLen > MemSize) return;
		        Array.Copy(MainData.CodeData, 0, MemData, MemPt, MainData.CodeLen);         
            }
            
        }
        //return true: can insert, false, not insert
        //左侧插，MemData[MemPt]: 0000, space less than the instruction bkdata[bkpt] and datasize bksize,
        //ast least, need extra 2 bytes space to shift right
        //右侧插，MemData[MemPt]不为0000, 要求3个2字节空间：指令头0000+操作指令+0000
        public static bool DataFillin(byte[] MemData, uint MemPt, uint MemSize, uint codetail, byte[] BkData, uint BkSize)
        {
            int    cmdlen, cmdpt;
            Uunion2 header;
            header = new Uunion2();
            header.chnum = new byte[2];
            // Left-side case: count, in 2-byte steps and up to BkSize, the zero bytes starting at
            // MemPt, so existing blank space is reused before any shifting.
            if ((MemData[MemPt] == 0) && (MemData[MemPt + 1] == 0))//表示左边已经空了出来，如果左侧为0000，对代码节省处理
            {
                cmdpt = 0;
                for (; cmdpt < BkSize; cmdpt+=2)
                {
                    if (((MemPt + cmdpt) >= MemSize) || (MemData[MemPt + cmdpt] != 0) || MemData[MemPt + cmdpt + 1] != 0)
                        break;
                }
                if (cmdpt < BkSize)//左侧有空间，但不够插入的数据
                {
                    // Only the BkSize - cmdpt bytes the zero run lacks must come from the free
                    // space after codetail. Example: 2 zero bytes and BkSize 6 need 4 bytes past
                    // codetail.
                    if (MemPt < codetail)
                    {
                        if (BkSize - cmdpt > (MemSize - codetail))
                            return false;
                        // The first codetail bytes are saved first, because writing BkData at
                        // MemPt overwrites code between MemPt + cmdpt and MemPt + BkSize before it
                        // is moved. The code after the zero run is then copied from this snapshot
                        // so it follows BkData.
                        byte[] regist = new byte[codetail];
                        Array.Copy(MemData, regist, codetail);
                        Array.Copy(BkData, 0, MemData, MemPt, BkSize);
                        Array.Copy(regist, MemPt + cmdpt, MemData, MemPt + BkSize, codetail - MemPt - cmdpt);                        
                        regist = null;
                    }
                    else
                    {
                        // No code after MemPt, so only the room up to MemSize matters.
                        if (BkSize > (MemSize - MemPt)) 
                            return false;
                        Array.Copy(BkData, 0, MemData, MemPt, BkSize);
                    }                  
                }
                else
                {
                    Array.Copy(BkData, 0, MemData, MemPt, BkSize);//数据足够插在数组后面，带操作码                 
                    if ((int)(codetail-MemPt-4) > 0)
                    {                         
                        // Moves what lies from MemPt + 4 up to codetail to start at MemPt +
                        // BkSize. Array.Copy within one array behaves as if the source were copied
                        // aside first, so an overlapping move in either direction keeps the source
                        // bytes intact.
                        Array.Copy(MemData, MemPt + 4, MemData, MemPt + BkSize, codetail - MemPt - 4);//保留原先代码前面的0000,直接把剩余代码copy后面                      
                        // When BkSize is under 4 the move above went left by 4 - BkSize bytes, and
                        // that many bytes just before codetail are zeroed. Example: BkSize 2
                        // clears codetail - 2 and codetail - 1.
                        int lenreg = 4 - (int)BkSize;//左面即指令头是0000，指令长度8
                        if ((lenreg > 0) && ((int)codetail - lenreg) > 0)
                        {
                            Array.Clear(MemData, (int)(codetail - lenreg), lenreg);
                        }
                    }

                }                                        
            }
            else//代码左侧不为0000
            {
   				// Right-side case: the instruction already at MemPt is replaced, so its length
   				// cmdlen decides whether the following code moves right or left.
   				Array.Copy(MemData, MemPt, header.chnum, 0, 2);                
                cmdpt = CodeTransfer.Dll_GetCommandCodeLen(CodeTransfer.Dll_CmdIndexCatchFromCode(header.intnum[0]));
                cmdlen = cmdpt;
                // Longer data needs BkSize - cmdlen bytes of the free space after codetail; the
                // rest of the code then moves right by that amount.
                if (cmdlen < BkSize)
                {
                    if ((BkSize - cmdlen) > (MemSize - codetail)) 
                        return false;
                    Array.Copy(MemData, MemPt+cmdlen, MemData, MemPt + BkSize, codetail - MemPt - cmdlen);
                }
		        else
                {
                    // Shorter or equal data: the code after the old instruction moves left by
                    // cmdlen - BkSize, and the words from the new end up to codetail are zeroed.
                    // Example: cmdlen 8, BkSize 4, MemPt 4, codetail 20: bytes 12..19 move to
                    // 8..15, and 16..19 are cleared.
                    Array.Copy(MemData, MemPt + cmdlen, MemData, MemPt + BkSize, codetail - MemPt - cmdlen);
                    cmdlen = (int)(codetail - cmdlen + BkSize);
                    for (;(cmdlen)<codetail; cmdlen+=2)
                        { MemData[cmdlen] = 0; MemData[cmdlen + 1] = 0; }//清字
                }
                Array.Copy(BkData, 0, MemData, MemPt, BkSize);
            }
            // Reached only after data was written; every false return above comes before any
            // change to MemData.
            MainData.DataChangeFg = true;
            return true;
        }
                
        /// <summary>
        /// Removes the instructions from bk1 through the one starting at bk2, swapping the two if
        /// given in reverse, by moving the rest of the buffer left and zeroing the freed end.
        /// Example: bk1 4, bk2 10 with a 6-byte instruction at 10: bytes from 16 move to 4, and the
        /// last 12 bytes before maxsize are cleared. An unknown header at bk2 leaves the buffer
        /// untouched.
        /// </summary>
        public static void DeleteBlock(CPlcTask  task, uint bk1, uint bk2, byte[] codereg, uint maxsize)
        {
            uint bkpt;
            Uunion2 header;

            //0000 00 00 1F0D83 00 00 1F0D85 00 00,bk1,bk2有可能调换
            header = new Uunion2();
            header.chnum = new byte[2];
            if (bk1 > bk2) { bkpt = bk2; bk2 = bk1; bk1 = bkpt; }//找到存储指令的地方
            Array.Copy(codereg, bk2, header.chnum, 0, 2);
            int cmdpt;
            int wOpCode = CodeTransfer.Dll_CmdIndexCatchFromCode(header.intnum[0]);//可以通过函数，因为指令都是有单独的指令头
            if (wOpCode == -1)//已经没有指令
                return;
            cmdpt = CodeTransfer.Dll_GetCommandCodeLen(wOpCode);

            bk2 += (uint)cmdpt;
            Array.Copy(codereg, bk2, codereg, bk1, maxsize - bk2);
            uint len = bk2 - bk1;
            Array.Clear(codereg, (int)(maxsize - len), (int)len);
        }

        /// <summary>
        /// These overloads lay elements end to end, 2 bytes each for 16-bit types and 4 for int and
        /// float, in the byte order BitConverter uses on the running machine.
        /// </summary>
        public static byte[] ToByteArray(ushort[] ary)
        {
            byte[] _return = new byte[ary.Length * 2];
            for (int i = 0; i < ary.Length; i++)
                Array.Copy(BitConverter.GetBytes(ary[i]), 0, _return, i * 2, 2);
            return _return;
        }

        public static byte[] ToByteArray(short[] ary)
        {
            byte[] _return = new byte[ary.Length*2];
            for (int i = 0; i < ary.Length;i++)
                Array.Copy(BitConverter.GetBytes(ary[i]), 0, _return, i * 2, 2);
            return _return;
        }

        public static byte[] ToByteArray(float[] ary)
        {
            byte[] _return = new byte[ary.Length * 4];
            for (int i = 0; i < ary.Length; i++)
                Array.Copy(BitConverter.GetBytes(ary[i]), 0, _return, i*4, 4);
            return _return;
        }

        public static byte[] ToByteArray(int[] ary)
        {
            byte[] _return = new byte[ary.Length * 4];
            for (int i = 0; i < ary.Length; i++)
                Array.Copy(BitConverter.GetBytes(ary[i]), 0, _return, i * 4, 4);
            return _return;
        }

        /// <summary>
        /// 结构体转byte数组
        /// </summary>
        /// <param name="obj">需要转换的结构体</param>
        /// <returns>byte数组</returns>
        public static byte[] StructToByteArray(object obj)
        {
            // Goes through an unmanaged block of Marshal.SizeOf(obj) bytes: StructureToPtr lays
            // obj out in its marshalled layout, then the block is copied into the managed array
            // and freed.
            int structSize = System.Runtime.InteropServices.Marshal.SizeOf(obj);
            byte[] bytes = new byte[structSize];
            IntPtr structPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(structSize);
            System.Runtime.InteropServices.Marshal.StructureToPtr(obj, structPtr, true);
            System.Runtime.InteropServices.Marshal.Copy(structPtr, bytes, 0, structSize);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(structPtr);
            return bytes;
        }

        /// <summary>
        /// byte数组转结构体
        /// </summary>
        /// <param name="bytearray">byte数组</param>
        /// <param name="obj">结构体</param>
        /// <returns>结构体</returns>
        public static void ByteArrayToStruct(byte[] bytearray, ref object obj)
        {
            // bytearray must hold at least the marshalled size of obj. PtrToStructure builds a new
            // object of obj's runtime type, which replaces obj, and the finally frees the block
            // even when the copy throws.
            int structSize = System.Runtime.InteropServices.Marshal.SizeOf(obj);
            IntPtr structPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(structSize);
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(bytearray, 0, structPtr, structSize);
                obj = System.Runtime.InteropServices.Marshal.PtrToStructure(structPtr, obj.GetType());
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(structPtr);
            }
        }
    }

    class DigTest
    { 
        /// <summary>
        /// Accepts an optional minus, integer digits, an optional point and at most 60 fraction
        /// digits. The lookahead requires a digit right after the sign and point, so '12', '-.5'
        /// and '3.' pass while '.', '-' and '1.2.3' fail.
        /// </summary>
        public static bool isdigit(string str)
        {
            if(string.IsNullOrEmpty(str))
                return false;
            System.Text.RegularExpressions.Regex reg = 
                new System.Text.RegularExpressions.Regex(@"^(?=-?[.]?[0-9])(-?[0-9]*[.]?[0-9]{0,60})$");
            return reg.IsMatch(str);
        }

        /// <summary>
        /// Tests only the first lenreg characters; Substring throws ArgumentOutOfRangeException
        /// when para is shorter.
        /// </summary>
        public static bool isdigit(string para, int lenreg)//para长度必须>=lenreg
        {
            string str = para.Substring(0, lenreg);
            if (isdigit(str)) return true;
            return false;
        }
        public static bool isdigit(string para, int start, int lenreg)
        {
            string str = para.Substring(start, lenreg);
            if (isdigit(str)) return true;
            return false;
        }
        /// <summary>
        /// Checks the first lenreg characters for 0 or 1 only. A lenreg of 0 gives true, and a
        /// lenreg beyond para's length throws IndexOutOfRangeException.
        /// </summary>
        public static bool IsBinary(string para, int lenreg)
        {
            int i;
            bool fg=true;
            for (i = 0; i < lenreg; i++)
            {
                if ((para[i] != '0') && (para[i] != '1'))
                {
                    fg=false; break;
                }
            }
            return fg;
        }
        /// <summary>
        /// A 0x or 0X prefix is removed and counted against lenreg; the first lenreg remaining
        /// characters must then parse as hex into an Int32. Any exception, such as a non-hex
        /// character, an empty span or a length out of range, gives false. Example: '0x1F' with
        /// lenreg 4 parses '1F' and returns true.
        /// </summary>
        public static bool IsHex(string para, int lenreg)
        {
            try
            {
                if (para.StartsWith("0x") || para.StartsWith("0X"))
                {
                    para = para.Remove(0, 2);
                    lenreg -= 2;
                }
                int result = Int32.Parse(para.Substring(0, lenreg), System.Globalization.NumberStyles.AllowHexSpecifier);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool IsFloat(string para)
        {
            try
            {
                // Uses the current culture; any exception, including one for a null string, gives
                // false.
                float result = float.Parse(para, System.Globalization.NumberStyles.Float);
                return true;
            }
            catch
            {
                return false;
            }
        }
        //if digtype == 2:Binary, if digtype == 16: Hex
        public static void NToString(ref string reg, int reglen, int digitnumber, int digtype)
        {
            // Convert.ToString takes bases 2, 8, 10 and 16; the digits are upper-cased and
            // left-padded with zeros to reglen, never cut. Example: 10 with reglen 4 gives '1010'
            // in base 2 and '000A' in base 16. Negative values come out in two's complement for
            // bases other than 10.
            StringBuilder strinb = new StringBuilder();
            reg = Convert.ToString(digitnumber, digtype).ToUpper();
            for (int i = 0; i < reglen - reg.Length; i++) strinb.Append("0");
            strinb.Append(reg);
            reg=strinb.ToString();
            strinb = null;
        }
        public static void NToString(ref string reg, int reglen, uint digitnumber, int digtype)
        {
            // The cast keeps the bit pattern, so in bases 2 and 16 a value above int.MaxValue
            // prints as its unsigned digits.
            NToString(ref  reg, reglen, (int)digitnumber, digtype);
        }
		//返回为double，对于6423.0000010的数字在同int计算中得到的结果是6422.999999910000, 在double计算中得到6423.0000010000001
        public static double BinaryToInt(string reg)
        {
            // Reverses the string so index i carries weight 2 to the power i, then sums each
            // character's offset from '0' times that weight. Example: '110' reversed is '011',
            // giving 0 + 2 + 4 = 6. Summing in double lets strings longer than 32 digits be added
            // without integer overflow.
            int i;
            char[] ch = reg.ToCharArray();
            Array.Reverse(ch,0,reg.Length);
            reg=new string(ch);
            double q = 2;
            double result=0;
            for (i = 0; i < reg.Length; i++)
            {
                double x = Math.Pow(q, i);
                result += x * (reg[i] - '0');
            }
            return result;
        }
    }
}
