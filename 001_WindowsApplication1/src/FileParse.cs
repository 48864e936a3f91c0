using System;
using System.IO;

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

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public void Add(string key, ParseAction action)
        {
            throw new NotImplementedException();
        }

        public void AddSection(string sectionName, ParseAction action)
        {
            throw new NotImplementedException();
        }

        public int Parse(StreamReader sr, ref string strLine)
        {
            throw new NotImplementedException();
        }

        public int ExecSectionAction(StreamReader sr, string sectionName)
        {
            throw new NotImplementedException();
        }
    }
}
