/*
 * Static helpers for the ladder editor. They cover MD5 hashing, splitting command text, decoding
 * strings from byte buffers, cutting strings at "=" or brackets, and taking apart file paths. They
 * also size a ladder window's scrollbars, wrap text to a width, copy data between files and
 * streams, and wrap password bytes around ToolLib calls. The helpers share no state. Most report
 * failure with a bool or a null rather than throwing, so callers must check the return value.
 */
using System;
using System.Resources;
using System.Text;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.IO;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace WindowsApplication1
{
    public static class CommonUtil
    {
        //해시 처리.
        public static byte[] GetMD5Hash(byte[] source)
        {
            // Returns the 16-byte MD5 digest of the whole array. The hasher is disposed once the
            // hash is taken.
            byte[] md5Hash = null;

            using (MD5 md5 = MD5.Create()){
                md5Hash = md5.ComputeHash(source);
            }

            return md5Hash;
        }

        public static string[] StringSplit(string source)
        {
            char[] delimiterChars = { ' ' };
            // Upper-cases the text and then splits it on spaces only, so tabs stay inside tokens.
            // Runs of spaces produce no empty entries, so " ld  x0 " gives ["LD", "X0"].
            string[] strSource = source.ToUpper().Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

            return strSource;
        }

        // Mem로 부터 offset부터 Default Encoding 스트링을 GetString으로 얻어온다.
        public static bool BytesToDefaultEncodingString(byte[] mem, int offset, int nSize, ref string str)
        {
            // Array.Copy throws when offset + nSize runs past mem. The catch then returns false
            // and leaves str as it was.
            try
            {
                byte[] bytes = new Byte[nSize];
                Array.Copy(mem, offset, bytes, 0, nSize);
                str = System.Text.Encoding.Default.GetString(bytes);
            }
            catch
            {
                return false;
            }

            return true;
        }

        // Mem로 부터 offset부터 Unicode Encoding 스트링을 GetString으로 얻어온다.
        public static bool BytesToUnicodeEncodingString(byte[] mem, int offset, int nSize, ref string str)
        {
            // Reads nSize bytes as UTF-16 little-endian, so each character takes two bytes.
            // Out-of-range input returns false and leaves str unchanged.
            try
            {
                byte[] bytes = new Byte[nSize];
                Array.Copy(mem, offset, bytes, 0, nSize);
                str = System.Text.Encoding.Unicode.GetString(bytes);
            }
            catch
            {
                return false;
            }

            return true;
        }

        // 앞에서 부터 첫 자리의 "=" 으로 스트링 배열을 나누어준다
        public static bool GetLeftRightStringInEqual(string strSrc, ref string strLeft, ref string strRight)
        {
            // Only the first "=" splits the text, so "A=B=C" gives left "A" and right "B=C".
            int idx = strSrc.IndexOf ("=");
            if (idx == -1)
            {
                strLeft = null;
                strRight = null;
                return false;
            }

            strLeft = strSrc.Substring(0, idx);
            strRight = strSrc.Substring(idx + 1);
            return true;
        }

        // 앞에서 부터 첫 자리의 "=" 앞의 스트링 값을 반환한다.
        public static bool GetLeftStringInEqual(string strSrc, out string strLeft)
        {
            int idx = strSrc.IndexOf("=");
            if (idx == -1)
            {
                strLeft = null;
                return false;
            }

            strLeft = strSrc.Substring(0, idx);
            return true;
        }

        // 앞에서 부터 첫 자리의 "=" 뒤의 스트링 값을 반환한다.
        public static bool GetRightStringInEqual(string strSrc, out string strRight)
        {
            int idx = strSrc.IndexOf("=");
            if (idx == -1)
            {
                strRight = null;
                return false;
            }

            strRight = strSrc.Substring(idx + 1);
            return true;
        }

        // 첫 괄호 안의 스트링 값을 반환한다.
        public static bool GetStringInFirstBracket(string strSrc, out string strVal)
        {
            // Looks for the first "[" and the first "]" independently. "X[12]" gives start 1, end
            // 4 and cnt 2, so the result is "12".
            int idxStart = strSrc.IndexOf("[");
            if (idxStart == -1)
            {
                strVal = null;
                return false;
            }

            int idxEnd = strSrc.IndexOf("]");
            if (idxEnd == -1)
            {
                strVal = null;
                return false;
            }

            int cnt = idxEnd - idxStart - 1;
            // A "]" before the first "[" makes cnt negative, as in "a]b[c]" (end 1, start 3). That
            // case fails.
            if (cnt < 0)
            {
                strVal = null;
                return false;
            }
            if (cnt == 0)
            {
                strVal = "";
                return true;
            }

            strVal = strSrc.Substring(idxStart + 1, cnt);
            return true;
        }

        // lad 파일명을 돌려준다.
        public static string GetName_lad(string strFilePath)
        {
            // For "d:\aaa\file.cwp" this gives "d:\aaa\file.lad". A path that ends in a separator is
            // repeated twice.
            return CommonUtil.GetDirectoryName(strFilePath) + CommonUtil.GetFileName(strFilePath) + ".lad";
        }

        // lcm 파일명을 돌려준다.
        public static string GetName_lcm(string strFilePath)
        {
            return CommonUtil.GetDirectoryName(strFilePath) + CommonUtil.GetFileName(strFilePath) + ".lcm";
        }

        //""d:\aaa\file.cwp"" 으로 부터 ""file""만 얻어낸다.
        public static string GetFileName(string strFilePath)
        {
            ///"D:\Program Files\Application Name\xxxxxxx.txt"
            int idx = strFilePath.LastIndexOfAny(new char[] { '\\', '/' });
            // With a "\" or "/" at the end, the input comes back unchanged, extension included.
            if (idx == (strFilePath.Length - 1))
                return strFilePath;

            // "xxxxxxx.txt" (a name without a folder, idx -1, is taken whole)
            string strName = strFilePath.Substring(idx + 1);

            idx = strName.LastIndexOf(".");
            if (idx == -1)
                return strName;

            // "xxxxxxx"
            return strName.Remove(idx);
        }

        //""d:\aaa\file.cwp"" 으로 부터 ""file.cwp""만 얻어낸다.
        public static string GetFileNameWithExt(string strFilePath)
        {
            // With no separator, or with a separator at the very end, the input comes back as it
            // was.
            int idx = strFilePath.LastIndexOfAny(new char[] { '\\', '/' });
            if (idx == -1 || idx == (strFilePath.Length - 1))
                return strFilePath;

            return strFilePath.Substring(idx + 1);
        }

        // ""d:\aaa\file.cwp"" 으로 부터 ""d:\aaa\""만 얻어낸다.
        public static string GetDirectoryName(string strFilePath)
        {
            int idx = strFilePath.LastIndexOfAny(new char[] { '\\', '/' });
            // A trailing separator means the path is already a folder, so it is returned whole,
            // separator included.
            if (idx == (strFilePath.Length - 1))
                return strFilePath;

            // A name without a folder (idx -1) gives "".
            return strFilePath.Remove(idx + 1);
        }

        //ladder logic editor [CWP0, CWP1...] Project 파일의 이름을 얻어낸다.
        //다이얼 로그 말고 Ladder logic editor로 파일 New(...)했을 때 파일명 부여함.
        public static bool GetProjectFileName(string strInitDir, string strFileExt,
            ref string outFileName, ref string outFilePath)
        {
            // Tries CWP0, CWP1 and so on until it finds a path that does not exist yet, so the
            // name is not necessarily CWP0. strInitDir is joined directly, so it must end with a
            // separator for the file to land inside it. The method always returns true.
            int i = 0;
            do
            {
                outFileName = "CWP" + i.ToString();

                if (string.IsNullOrEmpty(strInitDir))
                    outFilePath = outFileName + "." + strFileExt;
                else
                    outFilePath = strInitDir + outFileName + "." + strFileExt;

                ++i;
            } while (System.IO.File.Exists(outFilePath));

            return true;
        }

        ////////////////////////////////////////////////////
        static public void CheckSize(CPlcTask task)
        {
            int oldvertlen, adjust;

            LadderForm wnd = task.LadderWnd;

            // The old row height has to be read before wvertlen is reassigned, because the
            // vertical rescale below depends on it.
            oldvertlen = wnd.wvertlen;

            // The token size comes from the table entry for the current SizeStyle. Rows are twice
            // as tall when device comments are shown, and the comment area is two token widths.
            wnd.wvertlen = MainData.LadTokenHeight[DefineSymbol.SizeStyle];
            wnd.whorzlen = MainData.LadTokenWidth[DefineSymbol.SizeStyle];

            if (MainData.ShowDevComFlag)
                wnd.wvertlen *= 2;
            wnd.linecmtarea = wnd.whorzlen * 2;

            if (wnd != null && !wnd.IsDisposed)
            {
                int visableLine;
                #region Horz
                // This is a ceiling division, so a part-visible bottom row counts. A height of 90
                // with 20-pixel rows gives 5 lines.
                if ((wnd.ClientSize.Height % wnd.wvertlen) == 0)
                {
                    visableLine = wnd.ClientSize.Height / wnd.wvertlen;
                }
                else
                {
                    visableLine = (wnd.ClientSize.Height / wnd.wvertlen) + 1;
                }

                wnd.HorizontalScrollBar.LargeChange = wnd.whorzlen;
                // The full width is 16 token columns (the step column and the 15 cells of a
                // 105-byte row) plus the comment area. The scrollbar only scrolls past what the
                // client width can show.
                if (((wnd.whorzlen * 16) + wnd.linecmtarea) > wnd.ClientSize.Width)
                    wnd.HorizontalScrollBar.Maximum = ((wnd.whorzlen * 16) + wnd.linecmtarea) - wnd.ClientSize.Width;
                else
                    wnd.HorizontalScrollBar.Maximum = 0;

                wnd.HorizontalScrollBar.Value = 0;
                #endregion
                #region Vert
                // Keeps the same top row after the row height changes. The row index is rescaled
                // and the pixel remainder is kept. With old height 20, value 45 and new height 40:
                // adjust is 5, so the new value is 2*40+5 = 85.
                adjust = wnd.VerticalScrollBar.Value % oldvertlen;
                wnd.VerticalScrollBar.Value = (wnd.VerticalScrollBar.Value / oldvertlen) * wnd.wvertlen + adjust;
                wnd.VerticalScrollBar.LargeChange = wnd.wvertlen;
                wnd.VerticalScrollBar.SmallChange = wnd.wvertlen;
                // The range allows scrolling until the last encoded line is followed by one screen
                // of empty rows. It is then rounded down to a whole row. With LineEnd 10, 5
                // visible rows, height 20 and client height 90: 300-90 = 210, rounded down to 200.
                wnd.VerticalScrollBar.Maximum = ((task.EncodeData.LineEnd + visableLine) * wnd.wvertlen) - wnd.ClientSize.Height;

                if ((wnd.VerticalScrollBar.Maximum % wnd.wvertlen) != 0)
                    wnd.VerticalScrollBar.Maximum = (wnd.VerticalScrollBar.Maximum / wnd.wvertlen) * wnd.wvertlen;
                #endregion
            }
        }

        // 출력 영역의 폭을 넘는 스트링에 줄바꿈 문자를 넣는다.
        public static bool WrapText(string strSrc, out string strOut, System.Drawing.Rectangle rc, ref System.Drawing.Graphics draw, ref System.Drawing.Font DrawFont)
        {
            bool bFlag = false;
            int dwStrStartIndex = 0;
            int dwStrAddIndex = 1;
            //출력문자 버퍼를 초기화한다.
            strOut = "";
            //클라이언트 영역 크기가 올바른지 확인한다.
            if (rc.Width <= 0 || rc.Height <= 0 || strSrc.Length == 0)
                return false;

            // dwStrIndex moves only when a character is accepted. The break branch restarts
            // measuring at that same character, so the loop ends only after every character has
            // fit onto some line.
            for (int dwStrIndex = 0; dwStrIndex < strSrc.Length; )
            {
                // Measures the current line plus the candidate character. start + add is always
                // dwStrIndex + 1.
                string szString = strSrc.Substring(dwStrStartIndex, dwStrAddIndex);
                SizeF strSize = draw.MeasureString(szString, DrawFont);
                int dwWidth = (int)strSize.Width;

                if (dwWidth != strSize.Width)
                {
                    dwWidth++;
                }
                //출력문자의 폭이 출력 버퍼보다 넓으며, 현재 처리 글자가 1글자 이상인 경우
                if (dwWidth > rc.Width && dwStrAddIndex > 1)
                {
                    //실제 출력시, SingleLine으로 출력하여야 하기 때문에, 줄바꿈 문자를 붙인다.
                    strOut += strSrc.Substring(dwStrStartIndex, dwStrAddIndex - 1);
                    strOut += "\n";
                    //처리 글자 개수를 소거하고, 기준 스트링 시작 인덱스를 현재 처리 첫글자로 변경한다.
                    dwStrAddIndex = 1;
                    dwStrStartIndex = dwStrIndex;

                    bFlag = true;
                }
                else
                {
                    //출력 문자의 폭이 출력 버퍼 폭보다 넓지 않거나, 현재 처리 글자가 1글자인 경우
                    //현재 처리 글자 count를 증가시키다.
                    dwStrAddIndex++;
                    dwStrIndex++;
                }
            }

            //마지막 남은 글자를 출력한다.
            strOut += strSrc.Substring(dwStrStartIndex);

            // True only when at least one line break was inserted.
            return bFlag;
        }

        // 키로 트리에서 노드를 찾는다.
        public static TreeNode GetNodeByName(TreeView treeView, string key)
        {
            // Find matches on the node Name (the key), not on its Text, and searches all levels.
            // When there are duplicates, the first match found wins.
            TreeNode[] result = treeView.Nodes.Find(key, true);
            return result.Length > 0 ? result[0] : null;
        }

        // 숫자만을 입력받는 컨트롤의 키이벤트 핸들러
        public static void textBox_AllowNumber(object sender, KeyPressEventArgs e)
        {
            int nInput;
            // A single typed character parses as an int only if it is a digit. Any other key,
            // including '-', is swallowed, apart from backspace (8), which passes through so the
            // user can delete.
            if ( !int.TryParse( e.KeyChar.ToString(), out nInput ) )
            {
                if (e.KeyChar == 8)
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = false;
            }
        }

        // 파일 크기를 구한다
        public static long GetFileSize(string strFilePath)
        {
            // FileInfo.Length throws FileNotFoundException if the path does not exist. No
            // exception is caught here.
            FileInfo file = new FileInfo(strFilePath);
            return (file.Length);
        }

        // strFileName 파일을 읽어낸다.
        public static bool WriteFileToStream(string strFileName, FileStream fs)
        {
            bool bRetVal = true;
			FileStream fs_source = null;
            try
            {
                // Appends the whole source file to fs at fs's current position, in chunks of 1024
                // bytes. On an exception, bytes already written stay in fs and false is returned.
                // The finally block still closes the source.
                fs_source = new FileStream(strFileName, FileMode.Open);
                byte[] data = new byte[1024];
                int nCount = 0;
                while (true)
                {
                    nCount = fs_source.Read(data, 0, data.Length);
                    if (nCount == 0)
                    {
                        break;
                    }

                    fs.Write(data, 0, nCount);
                }
            }
            catch
            {
                bRetVal = false;
            }
			finally{
				if (fs_source != null)
					fs_source.Close();
				fs_source = null;
			}

            return bRetVal;
        }

        // strFileName 으로 파일을 생성한다.
        public static bool WriteStreamToFile(FileStream fs, uint nCount, string strFileName)
        {
            uint dwRead = nCount;
            FileStream fs_dest = null;
            try
            {
                // 파일을 생성한다.
                fs_dest = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                byte[] data = new byte[1024];
                int nRcvCnt = 0;

                while (dwRead != 0)
                {
                    // Reads at most what is still owed, so no more than nCount bytes are taken
                    // from fs. For 2500, the reads are 1024, 1024 and 452.
                    nRcvCnt = (int)Math.Min(dwRead, data.Length);

                    nRcvCnt = fs.Read(data, 0, nRcvCnt);
                    dwRead -= (uint)nRcvCnt;
                    // If fs ends before nCount bytes have been read, the loop stops. The partial
                    // file is kept, and dwRead stays non-zero, so false is returned.
                    if (nRcvCnt == 0)
                    {
                        break;
                    }

                    fs_dest.Write(data, 0, nRcvCnt);
                }

                fs_dest.Close();
            }
            catch (Exception ex)
            {
                string strMsg = ex.ToString();

                //Log를 남기다.
                MainForm.Logger.Log("WriteStreamToFile: Fail -> " + strFileName + "Error: " + strMsg);

                if (fs_dest != null)
                    fs_dest.Close();
                return false;
            }

            return dwRead == 0 ? true : false;
        }

        // 암호를 인코드한다.
        public static void EncodePassword(string strAnsiPassword, out byte[] bytesEncoded)
        {
            // The ASCII bytes are placed after four leading bytes in a buffer that is four bytes
            // longer. That whole buffer is what gets passed to ToolLib.EncodePassword.
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(strAnsiPassword);

            byte[] bytesData;
            bytesData = new byte[bytes.Length + 4];
            Array.Copy(bytes, 0, bytesData, 4, bytes.Length);

            bytesEncoded = bytesData;
            ToolLib.EncodePassword(bytesData, bytesData.Length);
        }

        // 암호를 디코딩한다.
        public static void DecodePassword(ref byte[] bytesEncoded, ref string strUnicodePassword)
        {
            // The input must hold at least four bytes. The array passed in is handed to
            // ToolLib.DecodePassword first. Afterwards the first four bytes are dropped and the
            // remainder is read as ASCII.
            byte[] bytesEncodedNoSize = new byte[bytesEncoded.Length - 4];

            ToolLib.DecodePassword(bytesEncoded, bytesEncoded.Length);
            Array.Copy(bytesEncoded, 4, bytesEncodedNoSize, 0, bytesEncoded.Length - 4);

            byte[] str = System.Text.Encoding.Convert(System.Text.Encoding.ASCII,
                System.Text.Encoding.Unicode, bytesEncodedNoSize);

            strUnicodePassword = System.Text.Encoding.Unicode.GetString(str);
        }
    }
}
