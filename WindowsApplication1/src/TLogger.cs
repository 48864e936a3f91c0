using System;
using System.IO;

namespace WindowsApplication1
{
    /// <summary>
    /// Appends time-stamped lines to the program's log file in the temporary folder.
    /// </summary>
    public class TLogger
    {
        public void Log(string s)
        {
            try
            {
                File.AppendAllText(Path.Combine(DefineSymbol.SystemTempDir, "WindowsApplication1.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + s + Environment.NewLine);
            }
            catch (IOException)
            {
            }
        }
    }
}
