using System;
using System.Collections.Generic;
using System.IO;

using FileReturnCode;

namespace FileReturnCode
{
    /// <summary>
    /// Results of reading a project file.
    /// </summary>
    public enum RETURN_READ_FILE
    {
        ERR_SUCCESS = 0,
        ERR_FILE_FORMAT,
        ERR_GET_ID,
        ERR_GET_VERSION,
        ERR_GET_SUBROUTINE,
        ERR_GET_MOTIONROUTINE,
        ERR_GET_TIMERTASK_MAXSWITCHTIME,
        ERR_GET_PASSWORD_STRING,
        ERR_GET_SECTION_RIGHT,
        ERR_GET_SECTION_END
    }
}

namespace WindowsApplication1
{
    /// <summary>
    /// Hands each line of a project file to the action registered for its key or section.
    /// </summary>
    public class FileParse
    {
        public delegate int ParseAction(StreamReader sr, ref string strLine);

        private Dictionary<string, ParseAction> keyActions = new Dictionary<string, ParseAction>();
        private Dictionary<string, ParseAction> sectionActions = new Dictionary<string, ParseAction>();

        public void Clear()
        {
            keyActions.Clear();
            sectionActions.Clear();
        }

        public void Add(string key, ParseAction action)
        {
            keyActions[key] = action;
        }

        public void AddSection(string sectionName, ParseAction action)
        {
            sectionActions[sectionName] = action;
        }

        /// <summary>
        /// The key is the text before the first "="; it is looked up as it is, then by its part
        /// before "_" ("PasswordGroupString_3"). Unknown keys and lines without "=" are skipped.
        /// </summary>
        public int Parse(StreamReader sr, ref string strLine)
        {
            string key;
            if (!CommonUtil.GetLeftStringInEqual(strLine, out key))
            {
                return (int)RETURN_READ_FILE.ERR_SUCCESS;
            }

            ParseAction action;
            int idx = key.IndexOf('_');
            if (keyActions.TryGetValue(key, out action)
                || (idx > 0 && keyActions.TryGetValue(key.Substring(0, idx), out action)))
            {
                return action(sr, ref strLine);
            }

            return (int)RETURN_READ_FILE.ERR_SUCCESS;
        }

        /// <summary>
        /// Hands the lines of a section to its action; an unknown section is skipped up to its
        /// "EndSection".
        /// </summary>
        public int ExecSectionAction(StreamReader sr, string sectionName)
        {
            string strLine = sectionName;
            ParseAction action;
            if (sectionActions.TryGetValue(sectionName, out action))
            {
                return action(sr, ref strLine);
            }

            while ((strLine = sr.ReadLine()) != null && strLine != "EndSection")
            {
            }

            return (int)RETURN_READ_FILE.ERR_SUCCESS;
        }
    }
}
