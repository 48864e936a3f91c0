/*
 * Exposes a native compile library to managed code and adds helpers that tokenize a shared source
 * line, check operands, run compile passes and walk encoded instruction bytes. The helpers share
 * static state on MainData. inputline and the cursor inputlinefg feed the tokenizer, EFfg and
 * bits32 are passed to the operand checkers, and CodeData, CodeLen, CmdIndex and ErrorCode receive
 * results. InputCodeTest writes EFfg, inputlinefg, CodeData, CodeLen and CmdIndex, so code that
 * reads them sees the values from the last line tested. The byte walkers decode 16-bit opcodes and
 * ask the native side for each instruction's length and step count to move through a code buffer.
 * The small classes at the end hold link, position and length fields for other code.
 */
using  System;
using  System.IO;
using  System.Runtime.InteropServices;
using WindowsApplication1;

namespace WindowsApplication1
{
	public class CodeTransfer	//转码器
	{
        [DllImport("CYLAVELCompile.dll")]
        public static extern void Dll_CreatDllinfo(string Path, int MacType);
        [DllImport("CYLAVELCompile.dll")]
        public static extern int Dll_CmdIndexCatchFromData(string datareg);
        /// <summary>
        /// Native functions that return text are declared as IntPtr. The public wrappers of the
        /// same name without the underscore turn the pointer into a string with
        /// Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("CYLAVELCompile.dll", EntryPoint = "Dll_GetCmdNameFromIndex", CharSet = CharSet.Ansi)]
        public static extern IntPtr _Dll_GetCmdNameFromIndex(int CmdIndex);
        [DllImport("CYLAVELCompile.dll")]
        public static extern bool Dll_CheckDeviceRange(int nOPDeviceType, int nNum);
        [DllImport("CYLAVELCompile.dll")]
        public static extern bool Dll_CheckDeviceRangeByStr(string szOPDeviceType, int nNum);
        [DllImport("CYLAVELCompile.dll")]
        public static extern int Dll_GetDMCNetStationMax();
        [DllImport("CYLAVELCompile.dll")]
        public static extern int Dll_GetOPCmdFromCode(int OPCode);
        [DllImport("CYLAVELCompile.dll")]
        public static extern int Dll_GetOPDeviceFromCode(int OPCode);

        [DllImport("CYLAVELCompile.dll")]
        public static extern int Dll_GetOPCmdFromCmdIndex(int CmdIndex);
        [DllImport("CYLAVELCompile.dll")]
        public static extern int Dll_GetCmdStepFromOPCmd(int nOPCmd);
        [DllImport("CYLAVELCompile.dll")]
        public static extern bool Dll_GetDeviceRange(int nOPDeviceType, out int nMinNum, out int nMaxNum);
        [DllImport("CYLAVELCompile.dll")]
        public static extern bool Dll_GetDeviceRangeByStr(string nOPDeviceType, out int nMinNum, out int nMaxNum);
        [DllImport("CYLAVELCompile.dll", EntryPoint = "Dll_IntCmd2Str", CharSet = CharSet.Ansi)]
        public static extern IntPtr _Dll_IntCmd2Str(int OPCmd);
        [DllImport("CYLAVELCompile.dll")]
        public static extern int Dll_StrCmd2Int(string szOPCmd);
        [DllImport("CYLAVELCompile.dll", EntryPoint = "Dll_IntDevice2Str", CharSet = CharSet.Ansi)]
        public static extern IntPtr _Dll_IntDevice2Str(int OPCmd);
        [DllImport("CYLAVELCompile.dll")]
        public static extern int Dll_StrDevice2Int(string szDevice);
        [DllImport("CYLAVELCompile.dll")]
        public static extern byte Dll_GetCmdWideFromCmdIndex(int CmdIndex);

        //此函数无 VZ 数据1的检测因为VZ数据可修饰任意地127点设备
        [DllImport("CYLAVELCompile.dll")]
        public static extern bool Dll_CheckDeviceToken(string parareg,string szDevice, bool bVZfg,bool bKfg, out int dNum, out int kNum, out int vzNum, out int vzFg);
        [DllImport("CYLAVELCompile.dll")]
        public static extern bool Dll_CheckDeviceToken_K16(string parareg, out int ckNum);
        [DllImport("CYLAVELCompile.dll")]
        public static extern bool Dll_CheckDeviceToken_K32(string parareg, out int ckNum);
        [DllImport("CYLAVELCompile.dll")]
        public static extern bool Dll_CheckDeviceToken_VZ(string parareg, out int szDevice, out int vzNum);
        [DllImport("CYLAVELCompile.dll")]
        public static extern bool Dll_CheckDeviceToken_K32U(string parareg, out int ckNum);
        [DllImport("CYLAVELCompile.dll")]
        public static extern bool Dll_CheckDeviceToken_F(string parareg, out float fNum);
        [DllImport("CYLAVELCompile.dll")]
        public static extern int Dll_GetOPCode(int nOPCmd, int nOPDeviceType);
        [DllImport("CYLAVELCompile.dll", EntryPoint = "Dll_GetCmdNameFromCode", CharSet = CharSet.Ansi)]
        public static extern IntPtr _Dll_GetCmdNameFromCode(int OpCode);
        [DllImport("CYLAVELCompile.dll", EntryPoint = "Dll_GetDeviceNameFromCode", CharSet = CharSet.Ansi)]
        public static extern IntPtr _Dll_GetDeviceNameFromCode(int OpCode);

        [DllImport("CYLAVELCompile.dll")]
        public static extern int Dll_GetCommandCodeLen(int CmdIndex);
        [DllImport("CYLAVELCompile.dll")]
        public static extern int Dll_CmdIndexCatchFromCode(ushort OPCode);
        [DllImport("CYLAVELCompile.dll")]
        public static extern int Dll_GetCmdLenFromCode(int OpCode);
        [DllImport("CYLAVELCompile.dll")]
        public static extern int Dll_GetCmdStepFromCode(int OpCode);
        [DllImport("CYLAVELCompile.dll")]
        public static extern void Dll_UnInit();

        [DllImport("CYLAVELCompile.dll")]
        private static extern int Dll_IndexCatchFromCode(ushort Codereg, ushort NextCodereg);
        [DllImport("CYLAVELCompile.dll")]
        private static extern void Dll_InitCompile();
        /// <summary>
        /// Private entry point reached only through InputCodeTest. Its ref arguments carry the
        /// cursor, length, output buffer pointer, command index, flag and offset table pointers
        /// back from the native side.
        /// </summary>
        [DllImport("CYLAVELCompile.dll")]
        private static extern int Dll_InputCodeTest(
                                string instline, 
                                ref int instlinefg, 
                                ref int Len, 
                                ref IntPtr CodeDataptr,
                                ref int CodeIndex, 
                                ref Boolean EFflag, 
                                ref IntPtr IOffTab, 
                                ref IntPtr POffTab, byte[] table);

        [DllImport("CYLAVELCompile.dll")]
        private static extern IntPtr Dll_CodeTree( byte[] rung_mem, int rung_maxlength, int start_row, int Plable, int Ilable, 
                                                   ref Boolean TestErrorFg, int ladmemline);
        /// <summary>
        /// Private entry point reached only through pass1. ErrLocation is passed as a ref pointer,
        /// and errorcode is written through the ref argument.
        /// </summary>
        [DllImport("CYLAVELCompile.dll")]
        static extern int Dll_pass1(int task_type, byte[] PassCode, uint CodeEndPt, ref IntPtr ErrLocation ,ref uint errorcode,
                                   int[] SubRoutineIndex, int SubRoutineIndexSize, int[] MotionRoutineIndex, int MotionRoutineIndexSize);

        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para4_Single_P(string parareg);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para4_X(string parareg,Boolean isVZSet);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para4_Y(string parareg, Boolean isVZSet);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para4_DX(string parareg, Boolean isVZSet);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para4_DY(string parareg, Boolean isVZSet);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para4_M(string parareg, Boolean isVZSet);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para4_T(string parareg, Boolean isVZSet);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para4_C(string parareg, Boolean isVZSet);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para4_D(string parareg, Boolean isVZSet);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para4_R(string parareg, Boolean isVZSet);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para4_W(string parareg, Boolean isVZSet);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para1_K(string parareg, byte isBit32);                     
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para1_DK(string parareg, byte isBit32);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para1_F(string parareg);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para3_KnX(string parareg, Boolean isVZSet);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para3_KnY(string parareg, Boolean isVZSet);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para3_KnM(string parareg, Boolean isVZSet);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_para4_N(string parareg);
        [DllImport("CYLAVELCompile.dll")]
        private static extern Boolean Dll_Para5_VZ(string regtoken);  
        [DllImport("CYLAVELCompile.dll")]
        public static extern Boolean Dll_para4_V(string regtoken);
        [DllImport("CYLAVELCompile.dll")]
        public static extern Boolean Dll_para4_Z(string regtoken);
               
        public static String Dll_GetCmdNameFromIndex(int CmdIndex)
        {
            return Marshal.PtrToStringAnsi(_Dll_GetCmdNameFromIndex(CmdIndex));
        }
        public static String Dll_IntCmd2Str(int OPCmd)
        {
            return Marshal.PtrToStringAnsi(_Dll_IntCmd2Str(OPCmd));
        }
        public static string Dll_IntDevice2Str(int OPCmd)
        {
            return Marshal.PtrToStringAnsi(_Dll_IntDevice2Str(OPCmd));
        }
        /// <summary>
        /// Tries the token first with bKfg false and, only if that fails, again with bKfg true. The
        /// out values come from whichever call ran last, and the method returns false only when
        /// both calls reject the token.
        /// </summary>
        public static Boolean Dll_CheckDeviceToken_NoKn(string parareg, string szDevice, bool bVZfg, out int dNum, out int kNum, out int vzNum, out int vzFg)
        {
            if (!Dll_CheckDeviceToken(parareg, szDevice, bVZfg, false, out dNum, out kNum, out vzNum, out vzFg))
            {
                return Dll_CheckDeviceToken(parareg, szDevice, bVZfg, true, out dNum, out kNum, out vzNum, out vzFg);
            }
            return true;
        }
        public static string Dll_GetCmdNameFromCode(int OpCode)
        {
            return Marshal.PtrToStringAnsi(_Dll_GetCmdNameFromCode(OpCode));
        }
        public static string Dll_GetDeviceNameFromCode(int OpCode)
        {
            return Marshal.PtrToStringAnsi(_Dll_GetDeviceNameFromCode(OpCode));
        }

        /// <summary>
        /// Builds a string from Start up to the first NUL character or the array's end, whichever
        /// comes first. For example, {'A','B','\0','C'} with Start 0 gives "AB", and a Start at or
        /// past the length gives "".
        /// </summary>
        public static string CArray2String(char[] reg, int Start)
        {
            int i;
            string str = "";
            for (i = Start; i < reg.Length; i++)
            {
                if (reg[i] == ((char)0)) break;
                str += reg[i];
            }
            return str;
        }
        /// <summary>
        /// Moves the shared cursor MainData.inputlinefg past spaces only; tabs and other whitespace
        /// stop it. A negative cursor is left as it is.
        /// </summary>
        public static void spaceskip()
        {
            if (MainData.inputlinefg < 0) return;
            while ((MainData.inputlinefg < MainData.inputline.Length) && (MainData.inputline[MainData.inputlinefg] == ' '))
                MainData.inputlinefg++;
        }
        /// <summary>
        /// Reads one token from MainData.inputline, starting at the shared cursor. It stops at a
        /// space, NUL, '\n' or '\r' and advances the cursor together with i, so the cursor ends on
        /// the delimiter. For example, line "LD X0" with cursor 0 gives token "LD" with cursor 2.
        /// Call spaceskip before the next token. The return is false when no character was taken,
        /// meaning the cursor was already on a delimiter or at the end.
        /// </summary>
        public static Boolean regtransfer(ref string regtoken)
        {
            regtoken = "";
            Boolean GetData = false;
            int len = MainData.inputline.Length;
            for (int i = MainData.inputlinefg; i < len; i++, MainData.inputlinefg++)
            {
                if ((MainData.inputline[i] == ' ') || (MainData.inputline[i] == 0) || (MainData.inputline[i] == '\n') || (MainData.inputline[i] == '\r'))
                    break;
                regtoken += MainData.inputline[i];
                GetData = true;
            }
            return GetData;
        }
        /// <summary>
        /// Overwrites the existing array's contents with the upper-cased text, so the caller's
        /// array reference stays the same.
        /// </summary>
        public static void ToUpper(ref char[] regtoken)
        {
            string str = new string(regtoken);
            str = str.ToUpper();
            Array.Copy(str.ToCharArray(), regtoken, str.Length);
        }
        /// <summary>
        /// In this and the following para wrappers, the whole char array becomes the string,
        /// including any characters after a NUL terminator, before it is handed to the native
        /// checker.
        /// </summary>
        public static Boolean para4_Single_P(char[] parareg)
        {
            string str = new string(parareg);
            return Dll_para4_Single_P(str);
        }
        /// <summary>
        /// In this and the other wrappers that pass MainData.EFfg as isVZSet, the flag holds
        /// whatever InputCodeTest stored last. Operands are therefore judged against the most
        /// recently tested line.
        /// </summary>
        public static Boolean para4_X(char[] parareg)
        {
            string str = new string(parareg);
            return Dll_para4_X(str, MainData.EFfg);
        }
        public static Boolean para4_Y(char[] parareg)
        { 
            string str = new string(parareg);
            return Dll_para4_Y(str, MainData.EFfg);
        }
        public static Boolean para4_DX(char[] parareg)
        { 
            string str = new string(parareg);
            return Dll_para4_DX(str, MainData.EFfg);
        }
        public static Boolean para4_DY(char[] parareg)
        { 
            string str = new string(parareg);
            return Dll_para4_DY(str, MainData.EFfg);
        }
        public static Boolean para4_M(char[] parareg)
        { 
            string str = new string(parareg);
            return Dll_para4_M(str, MainData.EFfg);
        }
        public static Boolean para4_T(char[] parareg)
        {
            string str = new string(parareg);
            return Dll_para4_T(str, MainData.EFfg);
        }
        public static Boolean para4_R(char[] parareg)
        {
            string str = new string(parareg);
            return Dll_para4_R(str, MainData.EFfg);
        }
        public static Boolean para4_W(char[] parareg)
        {
            string str = new string(parareg);
            return Dll_para4_W(str, MainData.EFfg);
        }
        public static Boolean para4_C(char[] parareg)
        {
            string str = new string(parareg);
            return Dll_para4_C(str, MainData.EFfg);
        }
        public static Boolean para4_D(char[] parareg)
        { 
            string str = new string(parareg);
            return Dll_para4_D(str, MainData.EFfg);
        }
        public static Boolean para4_N(char[] parareg)
        { 
            string str = new string(parareg);
            return Dll_para4_N(str);
        }

        /// <summary>
        /// MainData.bits32 is passed as the byte isBit32 argument. The same operand text can be
        /// accepted or rejected depending on that shared setting.
        /// </summary>
        public static Boolean para1_K(char[] parareg)
        {
            string str = new string(parareg);
            return Dll_para1_K(str, MainData.bits32);
        }
        public static Boolean para1_DK(char[] parareg)
        {            
            string str = new string(parareg);
            return Dll_para1_DK(str, MainData.bits32);
        }
        public static Boolean para1_F(char[] parareg)
        {
            string str = new string(parareg);
            return Dll_para1_F(str);
        }
        public static Boolean para3_KnX(char[] parareg)
        {
            string str = new string(parareg);
            return Dll_para3_KnX(str, MainData.EFfg);
        }
        public static Boolean para3_KnY(char[] parareg)
        {
            string str = new string(parareg);
            return Dll_para3_KnY(str, MainData.EFfg);
        }
        public static Boolean para3_KnM(char[] parareg)
        { 
            string str = new string(parareg);
            return Dll_para3_KnM(str, MainData.EFfg);
        }
        public static Boolean Para5_VZ(char[] regtoken)
        {
            string str = new string(regtoken);
            return Dll_Para5_VZ(str);
        }
        
		public static void InitCompile()
		{
            Dll_InitCompile();
		}
        public static IntPtr CodeTree(byte[] rung_mem, int rung_maxlength, int start_row, int Plable, int Ilable, ref Boolean TestErrorFg, int ladmemline)
		{
            return (Dll_CodeTree(rung_mem, rung_maxlength, start_row, Plable, Ilable, ref TestErrorFg, ladmemline));
		}
        /// <summary>
        /// Tests MainData.inputline with a fresh cursor of 0, independent of MainData.inputlinefg,
        /// and passes no table. It then copies the native results into shared state.
        /// </summary>
        public static Boolean InputCodeTest(CPlcTask task)
        {
            Boolean Successfg;
            

            IntPtr CodeDataptr = new IntPtr();
            int CodeIndex = 0;
            Boolean EFflag = false;
            int CodeLen = 0;
            int cmdindex = 0;
            IntPtr IOffTab = new IntPtr();
            IntPtr POffTab = new IntPtr();
            int inputlinefg = 0;
            // The native call fills CodeDataptr and POffTab with buffer addresses. These must
            // point at readable memory before the Marshal.Copy calls that follow.
            int retval = Dll_InputCodeTest(MainData.inputline, ref inputlinefg, ref CodeLen, ref CodeDataptr, ref cmdindex, ref EFflag, ref IOffTab, ref POffTab, null);
            // Copies exactly 300 bytes of encoded data into MainData.CodeData and 256 entries of
            // the offset table into the task's PTable. The destination arrays must be at least
            // that large.
            Marshal.Copy(CodeDataptr, MainData.CodeData, 0, 300);
            Marshal.Copy(POffTab, task.EncodeData.PTable, 0, 256);
            MainData.EFfg = EFflag;
            MainData.CodeLen = CodeLen;
            MainData.CmdIndex = cmdindex;
            // The cursor the native parser reached becomes the shared cursor. Later regtransfer
            // and spaceskip calls continue from there.
            MainData.inputlinefg = inputlinefg;
            CodeDataptr = IntPtr.Zero;
            // Only a native return value of 1 counts as success; any other value gives false.
            if (retval == 1) 
                Successfg = true;
            else 
                Successfg = false;
            return Successfg;
        }

        /// <summary>
        /// Runs a native pass over the task's encoded program. ErrLocation must hold at least two
        /// ints, since two values are copied out and back in.
        /// </summary>
        unsafe public static int pass1(int task_type, CPlcTask task, ref int[] ErrLocation, int[] SubRoutineIndex, 
                                      int nSubRoutineCount, int[] MotionRoutineIndex, int nMotionRoutineCount)
        {
            // This call runs first because it updates PLCCode, CodeTail and TailCmd by ref, and
            // CodeTail is the end point handed to the native pass.
            Memoper.MaxUsedPost(task.EncodeData.PLCSize, ref task.EncodeData.PLCCode, ref  task.EncodeData.CodeTail, ref task.EncodeData.TailCmd);
            // The native side receives a pointer to this two-int block and may write through it or
            // replace the pointer; the result is read back from whatever the pointer holds after
            // the call, and the block itself is freed then.
            IntPtr ErrLocationPtr = Marshal.AllocHGlobal(sizeof(int) * 2);
            // Keeps the original block address so it can be freed even if the native side replaces
            // ErrLocationPtr.
            IntPtr ErrLocationMem = ErrLocationPtr;
            Marshal.Copy(ErrLocation, 0, ErrLocationPtr,2);

            // MainData.ErrorCode is passed by ref, so the native pass stores its error code
            // directly in the shared field.
            int retval=Dll_pass1(task_type, task.EncodeData.PLCCode, task.EncodeData.CodeTail, ref ErrLocationPtr, ref MainData.ErrorCode, SubRoutineIndex, 
                                                 nSubRoutineCount, MotionRoutineIndex, nMotionRoutineCount);

            Marshal.Copy(ErrLocationPtr, ErrLocation, 0, 2);
            Marshal.FreeHGlobal(ErrLocationMem);
            ErrLocationPtr = IntPtr.Zero;
            return retval;
        }

        /// <summary>
        /// Returns only whether LadderForm.GetTokenInfo accepts the address and discards the token
        /// details. Use the overload below when they are needed.
        /// </summary>
        public static bool CheckDeviceAddress(string strDevAddr)
        {
            
            LadderForm.TOKEN_IFNO ti;
            return LadderForm.GetTokenInfo(strDevAddr, out ti);
        }
        public static bool CheckDeviceAddress(string strDevAddr,out LadderForm.TOKEN_IFNO ti)
        {
            return LadderForm.GetTokenInfo(strDevAddr, out ti);
        }
        //找到下一个不是 NOP 的地址返回0--nCodeSize-1 表示地址 -1 表示没有
        public static  int  GetNextNotNOPCodePos(byte[] Code, int nCodeSize, uint Index)
        {
            // Walks forward from Index while each opcode's command value is 15, jumping by that
            // instruction's length. It returns the first position whose command is anything else.
            // For example, if the opcode at 0 has command 15 and length 4, and the opcode at 4 has
            // a different command, the result is 4.
            int curIndex, maxIndex, Step;           
            int OPCode, OPCmd;
            int CodeLen;
            

            // The scan may start at any position up to nCodeSize - 1, and each position is read as
            // a 16-bit value from that byte and the next.
            maxIndex = nCodeSize - 1;
            Step = 2;
            for (curIndex = (int)Index; (curIndex <= maxIndex); curIndex += Step)
            {
                OPCode = BitConverter.ToUInt16(Code, curIndex);
                OPCmd = CodeTransfer.Dll_GetOPCmdFromCode(OPCode);
                if (OPCmd != 15)
                    return curIndex;

                CodeLen = CodeTransfer.Dll_GetCmdLenFromCode(OPCode);

                // A length of -1 from the native side ends the scan with -1 instead of guessing
                // how far to move.
                if (CodeLen == -1)
                    return -1;
                Step = CodeLen;
            }
            return -1;
        }
        /// <summary>
        /// Gives the step count before the instruction at curIndex: the total from GetCodeSteps,
        /// which includes that instruction, minus its own step count. With step 1 at 0 (length 2),
        /// step 3 at 2 (length 6) and the target at 8, the result is 1 + 3 = 4. Position 0 always
        /// gives 0.
        /// </summary>
        public static  int  GetCodePreSteps(byte[] Code, uint curIndex)
        { 
            if (curIndex == 0) return 0;
            int Step;
            int OPCode;
            Step = GetCodeSteps(Code, curIndex);
            // A total of 0 also covers the case where GetCodeSteps rejected the position, so no
            // subtraction is attempted.
            if (Step == 0) return 0;
            OPCode = BitConverter.ToUInt16(Code, (int)curIndex);
            if (OPCode == -1)
                return 0;
            return Step - CodeTransfer.Dll_GetCmdStepFromCode(OPCode);
        }

        /// <summary>
        /// Adds up step counts from the start of Code through every instruction that begins at or
        /// before curIndex. For example, with an instruction at 0 (length 2, step 1) and one at 2
        /// (length 6, step 3), curIndex 4 gives 1 + 3 = 4. The walk stops when it reaches 8.
        /// </summary>
        public static  int GetCodeSteps(byte[] Code, uint curIndex)
        { 
            int codeSize, StepCount, Step;			
            int OPCode, CmdStep;
            int CodeLen;
            

            codeSize = Code.Length; 
            // A position whose following byte is past the end of the array cannot hold a 16-bit
            // opcode, so 0 is returned.
            if ((curIndex + 1) >= codeSize) return 0;
            // This initial value is never used as a step; codeIndex starts at 0 and the step is
            // replaced before the first increment.
            Step = (int)curIndex;
            StepCount = 0;

            for (int codeIndex = 0; codeIndex <= curIndex; codeIndex += Step)
            {
                OPCode = BitConverter.ToUInt16(Code, codeIndex);
                CodeLen = CodeTransfer.Dll_GetCmdLenFromCode(OPCode);
                // An opcode the native side gives no length for is skipped two bytes at a time and
                // adds nothing to the count.
                if (CodeLen == -1)
                {
                    Step = 2;
                    continue;
                }
                Step = CodeLen;
                CmdStep = CodeTransfer.Dll_GetCmdStepFromCode(OPCode);
                // A step count of -1 leaves the total unchanged, but the walk still advances by
                // the instruction's length.
                if (CmdStep == -1) continue;
                StepCount += CmdStep;
            }
            return StepCount;
        }
        /// <summary>
        /// Computes how many cells an instruction occupies. The low four bits of the native width
        /// byte give the base width, and bit 0x10 marks the doubled form.
        /// </summary>
        public static int GetCellWideByCmdIndex(int nCmdIndex)
        {
            byte bWide = CodeTransfer.Dll_GetCmdWideFromCmdIndex(nCmdIndex);
            // For example, a width byte of 0x13 gives the flag 0x10 and a base width of 3. The
            // flag then turns this into 3 * 2 - 1 = 5.
            byte bFuncType6 = (byte)(bWide & 0x10);
            bWide &= 0xF;
            // RSVP, WSVP and DCNT get one extra cell beyond the stored width.
            if (nCmdIndex == (int)TCmdSet.RSVP || nCmdIndex == (int)TCmdSet.WSVP)
                bWide++;
            else if (nCmdIndex == (int)TCmdSet.DCNT)
                bWide++;
            else if (bFuncType6 != 0)
                bWide = (byte)(bWide * 2 - 1);              //功能指令的第1个字为操作码占 2CELL 因此减 1计算
            return bWide;
        }
        /// <summary>
        /// Maps an opcode to its command index through the native lookup, then to a cell width. The
        /// cast keeps only the low 16 bits of nOPCode.
        /// </summary>
        public static int GetCmdCellWide(int nOPCode)
        {
            int nCmdIndex = CodeTransfer.Dll_CmdIndexCatchFromCode((UInt16)nOPCode);
            return CodeTransfer.GetCellWideByCmdIndex(nCmdIndex);
        }

        /// <summary>
        /// Returns the comparison symbol for a compare command. The LD, AND and OR forms share one
        /// symbol, and the DLD, DAND and DOR group gets a leading "D". Any other command gives
        /// null, which callers must check before using the text.
        /// </summary>
        public static String GetCmpName(int nOPCmd)
        {
            switch (nOPCmd)
            {
                case (int)OP_CMD.OPC_LD_EQUAL:
                case (int)OP_CMD.OPC_AND_EQUAL:
                case (int)OP_CMD.OPC_OR_EQUAL:
                    return "=";
                case (int)OP_CMD.OPC_DLD_EQUAL:
                case (int)OP_CMD.OPC_DAND_EQUAL:
                case (int)OP_CMD.OPC_DOR_EQUAL:
                    return "D=";
                case (int)OP_CMD.OPC_LD_GREATER:
                case (int)OP_CMD.OPC_AND_GREATER:
                case (int)OP_CMD.OPC_OR_GREATER:
                    return ">";
                case (int)OP_CMD.OPC_DLD_GREATER:
                case (int)OP_CMD.OPC_DAND_GREATER:
                case (int)OP_CMD.OPC_DOR_GREATER:
                    return "D>";
                case (int)OP_CMD.OPC_LD_LESS:
                case (int)OP_CMD.OPC_AND_LESS:
                case (int)OP_CMD.OPC_OR_LESS:
                    return "<";
                case (int)OP_CMD.OPC_DLD_LESS:
                case (int)OP_CMD.OPC_DAND_LESS:
                case (int)OP_CMD.OPC_DOR_LESS:
                    return "D<";
                case (int)OP_CMD.OPC_LD_NOT:
                case (int)OP_CMD.OPC_AND_NOT:
                case (int)OP_CMD.OPC_OR_NOT:
                    return "<>";
                case (int)OP_CMD.OPC_DLD_NOT:
                case (int)OP_CMD.OPC_DAND_NOT:
                case (int)OP_CMD.OPC_DOR_NOT:
                    return "D<>";
                case (int)OP_CMD.OPC_LD_LESS_EQUAL:
                case (int)OP_CMD.OPC_AND_LESS_EQUAL:
                case (int)OP_CMD.OPC_OR_LESS_EQUAL:
                    return "<=";
                case (int)OP_CMD.OPC_DLD_LESS_EQUAL:
                case (int)OP_CMD.OPC_DAND_LESS_EQUAL:
                case (int)OP_CMD.OPC_DOR_LESS_EQUAL:
                    return "D<=";
                case (int)OP_CMD.OPC_LD_GREATER_EQUAL:
                case (int)OP_CMD.OPC_AND_GREATER_EQUAL:
                case (int)OP_CMD.OPC_OR_GREATER_EQUAL:
                    return ">=";
                case (int)OP_CMD.OPC_DLD_GREATER_EQUAL:
                case (int)OP_CMD.OPC_DAND_GREATER_EQUAL:
                case (int)OP_CMD.OPC_DOR_GREATER_EQUAL:
                    return "D>=";
                default:
                    return null;
            }
        }
	}
	/// <summary>
	/// Node with two references to other TLDLink objects, so instances can form linked chains or
	/// graphs. The integer fields and PassFg start at their defaults of 0 and false.
	/// </summary>
	public class TLDLink
	{
		public TLDLink ConnectSeg, VertLineSeg;
		public int ox, oy, nx, ny;
		public bool PassFg;
		public int ConNumber, PreNumber;

		public TLDLink()
		{
			// Both references start as null, so code walking the links must treat null as the end
			// of a chain.
			ConnectSeg=VertLineSeg=null;
		}
	}
	/// <summary>
	/// Holds six integer fields and an optional TLDLink reference, which stays null until other
	/// code assigns it.
	/// </summary>
	public class TComLad
	{
		public int ConNumber, PreNumber, nx, ny, ox, oy;
		public TLDLink LDLink;

		public TComLad()
		{
			LDLink=null;
		}
	}
    /// <summary>
    /// Three position and length pairs with no behaviour of their own; each field starts at 0 until
    /// a caller sets it.
    /// </summary>
    public class BackupBkData
    {
        public int HeadPos;
        public int HeadLen;
        public int BodyPos;
        public int BodyLen;
        public int TailPos;
        public int TailLen;
    };
}
