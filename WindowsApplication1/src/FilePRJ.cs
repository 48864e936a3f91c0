/*
 * Reads and writes a project settings file as UTF-16 little-endian text made of key=value lines,
 * moving its values between the shared MainData fields and the tasks held by MainForm.TaskMgr.
 * Open fills a handler table through InitParse and then passes each line it reads to
 * FileParse.Parse together with the reader. A Section= line can therefore hand control to a
 * section handler, which reads on from the same reader up to an EndSection line before the outer
 * loop continues. Each handler returns a RETURN_READ_FILE code cast to int, and the first code
 * other than ERR_SUCCESS ends the load. Save writes the same keys and sections in an order the
 * parsers depend on, where a line that selects a station or task comes before the lines that apply
 * to it. The routine lines only look up and rename tasks, so those tasks must already exist in
 * TaskMgr before a file is opened.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Collections;

using FileReturnCode;

namespace WindowsApplication1
{
    /// <summary>
    /// Holds only the handler table. Every value it loads or saves lives in MainData,
    /// MainData.ProjectSetting, MainData.GroupSetting, MainData.DAISetting or the tasks in
    /// MainForm.TaskMgr, so loading a file overwrites shared program state rather than fields of
    /// this object.
    /// </summary>
    public class FilePRJ
    {
        /// <summary>
        /// Save writes this value in the ID line. ParseID accepts it, and it also accepts the text
        /// PROJ.
        /// </summary>
        public const string ID = "PRJ2";                        // 識別檔案
        /// <summary>
        /// Save writes this number, and ParseVersion rejects any Version line whose number differs
        /// from it. Changing the value therefore makes files written with the old value fail with
        /// ERR_GET_VERSION.
        /// </summary>
        public const ushort Version = 1;                        // 程式檔版本

        /// <summary>
        /// Handler table filled by InitParse. ParseSection reaches the section handlers in it
        /// through ExecSectionAction, passing along the reader that Open is using.
        /// </summary>
        private FileParse fileParse = new FileParse();

        /// <summary>
        /// Clears the table and registers every handler again, so each call to Open on the same
        /// instance starts from the same set. Keys given to Add name top-level lines. Names given
        /// to AddSection are the values that a Section= line selects through ParseSection.
        /// </summary>
        protected void InitParse()
        {
            fileParse.Clear();

            // A failure in the ID or Version handler returns an error code, and Open stops at the
            // first such code.
            fileParse.Add("ID", new FileParse.ParseAction(ParseID));
            fileParse.Add("Version", new FileParse.ParseAction(ParseVersion));
            fileParse.Add("ProjectTitle", new FileParse.ParseAction(ParseProjectTitle));
            fileParse.Add("ProjectVersion", new FileParse.ParseAction(ParseProjectVersion));
            fileParse.Add("ProjectDesc", new FileParse.ParseAction(ParseProjectDesc));
            fileParse.Add("SubRoutineID", new FileParse.ParseAction(ParseSubRoutineID));
            fileParse.Add("HideLockedLadder", new FileParse.ParseAction(ParseHideLockedLadder));
            fileParse.Add("MotionRoutineID", new FileParse.ParseAction(ParseMotionRoutineID));
            fileParse.Add("Timer_MaxSwitchTime", new FileParse.ParseAction(ParseTimer_MaxSwitchTime));
            fileParse.Add("PasswordString", new FileParse.ParseAction(ParsePasswordString));
            fileParse.Add("PasswordGroupString", new FileParse.ParseAction(ParsePasswordGroupString));
            // Section lines reach the section handlers registered below through ParseSection,
            // which passes the text after the equals sign as the section name.
            fileParse.Add("Section", new FileParse.ParseAction(ParseSection));

            // The MonitorSetting and WatchTable handlers only skip their section's lines, so files
            // that contain those sections still load. Save writes neither of them.
            fileParse.AddSection("MonitorSetting", new FileParse.ParseAction(ParseSectionMonitorSetting));
            fileParse.AddSection("WatchTable", new FileParse.ParseAction(ParseSectionWatchTable));
            fileParse.AddSection("GroupSetting", new FileParse.ParseAction(ParseSectionGroupSetting));
            fileParse.AddSection("DAISetting", new FileParse.ParseAction(ParseSectionDAISetting));
            fileParse.AddSection("TaskInfo", new FileParse.ParseAction(ParseSectionTaskInfo));
        }

        /// <summary>
        /// Takes the text right of the equals sign and accepts exactly PRJ2 (the ID constant) or
        /// PROJ. String.Compare is case-sensitive here, so prj2 is rejected. Any other value, or a
        /// line without a right-hand part, gives ERR_GET_ID and ends the load.
        /// </summary>
        protected int ParseID(StreamReader sr, ref string strLine)
        {
            string str;

            if (!CommonUtil.GetRightStringInEqual(strLine, out str))
            {
                return (int)RETURN_READ_FILE.ERR_GET_ID;
            }

            if (0 == String.Compare(str, ID))
            {
                return (int)RETURN_READ_FILE.ERR_SUCCESS;
            }

            if (0 == String.Compare(str, "PROJ"))
            {
                return (int)RETURN_READ_FILE.ERR_SUCCESS;
            }

            return (int)RETURN_READ_FILE.ERR_GET_ID;
        }

        /// <summary>
        /// Compares the number right of the equals sign with Version: Version=1 succeeds and
        /// Version=2 gives ERR_GET_VERSION. Convert.ToUInt16 is not wrapped in a try, so text such
        /// as abc or 70000 throws out of this method rather than returning ERR_GET_VERSION.
        /// </summary>
        protected int ParseVersion(StreamReader sr, ref string strLine)
        {
            string str;

            if (!CommonUtil.GetRightStringInEqual(strLine, out str))
            {
                return (int)RETURN_READ_FILE.ERR_GET_VERSION;
            }

            if (Convert.ToUInt16(str) != Version)
            {
                return (int)RETURN_READ_FILE.ERR_GET_VERSION;
            }

            return (int)RETURN_READ_FILE.ERR_SUCCESS;
        }

        /// <summary>
        /// Writes straight into MainData.ProgramTitle through the out argument. When the line has
        /// no right-hand part the title falls back to an empty string, and this handler never fails
        /// the load.
        /// </summary>
        protected int ParseProjectTitle(StreamReader sr, ref string strLine)
        {
            if (!CommonUtil.GetRightStringInEqual(strLine, out MainData.ProgramTitle))
            {
                MainData.ProgramTitle = "";
            }

            return (int)RETURN_READ_FILE.ERR_SUCCESS;
        }

        /// <summary>
        /// Same pattern as ParseProjectTitle, for MainData.ProjectVersion. The value is kept as
        /// free text and is not compared with the file format's Version constant. A missing value
        /// becomes empty.
        /// </summary>
        protected int ParseProjectVersion(StreamReader sr, ref string strLine)
        {
            if (!CommonUtil.GetRightStringInEqual(strLine, out MainData.ProjectVersion))
            {
                MainData.ProjectVersion = "";
            }

            return (int)RETURN_READ_FILE.ERR_SUCCESS;
        }

        protected int ParseProjectDesc(StreamReader sr, ref string strLine)
        {
            // The empty fallback comes first, so the Replace call below works on a string even
            // when the line has no right-hand part.
            if (!CommonUtil.GetRightStringInEqual(strLine, out MainData.ProjectDescription))
            {
                MainData.ProjectDescription = "";
            }
            // Turns each U+2028 back into a newline. This undoes the substitution Save makes, so
            // ProjectDesc=A followed by U+2028 and then B is read back as A, a newline, and B.
            MainData.ProjectDescription = MainData.ProjectDescription.Replace('\u2028', '\n');

            return (int)RETURN_READ_FILE.ERR_SUCCESS;
        }

        /// <summary>
        /// Save formats the bool with String.Format, which yields True or False. Only the exact
        /// text True sets the flag; False, true, 1 or a missing value all clear it. The result of
        /// GetRightStringInEqual is not checked, and this handler always reports success.
        /// </summary>
        protected int ParseHideLockedLadder(StreamReader sr, ref string strLine)
        {
            string str;

            CommonUtil.GetRightStringInEqual(strLine, out str);

            if (str == "True")
            {
                MainData.HideLockedLadder = true;
            }
            else
            {
                MainData.HideLockedLadder = false;
            }

            return (int)RETURN_READ_FILE.ERR_SUCCESS;
        }

        /// <summary>
        /// A line such as SubRoutineID=3,Name1 looks up the existing sub-routine task whose ID is 3
        /// in MainForm.TaskMgr and renames it Name1. No task is created here. An unknown ID, a
        /// non-numeric ID or a badly split value gives ERR_GET_SUBROUTINE, which ends the load.
        /// </summary>
        protected int ParseSubRoutineID(StreamReader sr, ref string strLine)
        {
            string str;

            if (!CommonUtil.GetRightStringInEqual(strLine, out str))
            {
                return (int)RETURN_READ_FILE.ERR_GET_SUBROUTINE;
            }

            int nID;
            char[] comma = { ',' };
            string[] temps;

            temps = str.Split(comma);

            // A value with no comma, or a name that itself contains a comma, does not split into
            // exactly two parts and is rejected.
            if (temps.Length != 2)
            {
                return (int)RETURN_READ_FILE.ERR_GET_SUBROUTINE;
            }

            try
            {
                nID = Convert.ToInt32(temps[0]);
            }
            catch (Exception)
            {
                return (int)RETURN_READ_FILE.ERR_GET_SUBROUTINE;
            }

            CPlcTask task = null;
            // GetSubRoutineTask hands the task back through the ref argument, and its return value
            // tells whether ID nID was found.
            if (!MainForm.TaskMgr.GetSubRoutineTask(nID, ref task))
            {
                return (int)RETURN_READ_FILE.ERR_GET_SUBROUTINE;
            }

            // The rename is keyed by the task's current name, so the ID from the file serves only
            // to find the task.
            MainForm.TaskMgr.RenameSubRoutine(task.TaskName, temps[1]);

            return (int)RETURN_READ_FILE.ERR_SUCCESS;
        }

        /// <summary>
        /// Mirrors ParseSubRoutineID for motion routines. MotionRoutineID=2,Name2 looks up
        /// motion-routine task 2 and renames it Name2, and every failure is reported as
        /// ERR_GET_MOTIONROUTINE.
        /// </summary>
        protected int ParseMotionRoutineID(StreamReader sr, ref string strLine)
        {
            int nID;
            string str;

            if (!CommonUtil.GetRightStringInEqual(strLine, out str))
            {
                return (int)RETURN_READ_FILE.ERR_GET_MOTIONROUTINE;
            }

            char[] comma = { ',' };
            string[] temps;

            temps = str.Split(comma);

            if (temps.Length != 2)
            {
                return (int)RETURN_READ_FILE.ERR_GET_MOTIONROUTINE;
            }

            try
            {
                nID = Convert.ToInt32(temps[0]);
            }
            catch (Exception)
            {
                return (int)RETURN_READ_FILE.ERR_GET_MOTIONROUTINE;
            }

            CPlcTask task = null;
            if (!MainForm.TaskMgr.GetMotionRoutineTask(nID, ref task))
            {
                return (int)RETURN_READ_FILE.ERR_GET_MOTIONROUTINE;
            }

            MainForm.TaskMgr.RenameMotionRoutine(task.TaskName, temps[1]);

            return (int)RETURN_READ_FILE.ERR_SUCCESS;
        }

        /// <summary>
        /// Stores an unsigned 32-bit value in MainData.ProjectSetting.TimerTask_MaxSwitchTime.
        /// Negative, fractional or non-numeric text, and values above 4294967295, throw inside
        /// Convert.ToUInt32. They become ERR_GET_TIMERTASK_MAXSWITCHTIME, and the previous value is
        /// left in place because the assignment never happens.
        /// </summary>
        protected int ParseTimer_MaxSwitchTime(StreamReader sr, ref string strLine)
        {
            string str;

            if (!CommonUtil.GetRightStringInEqual(strLine, out str))
            {
                return (int)RETURN_READ_FILE.ERR_GET_TIMERTASK_MAXSWITCHTIME;
            }

            try
            {
                MainData.ProjectSetting.TimerTask_MaxSwitchTime = Convert.ToUInt32(str);
            }
            catch (Exception)
            {
                return (int)RETURN_READ_FILE.ERR_GET_TIMERTASK_MAXSWITCHTIME;
            }

            return (int)RETURN_READ_FILE.ERR_SUCCESS;
        }

        /// <summary>
        /// The value is the Base64 text Save produces from CommonUtil.EncodePassword. It is turned
        /// back into bytes, and CommonUtil.DecodePassword writes the result into
        /// MainData.ProjectSetting.PasswordString. Convert.FromBase64String throws on text that is
        /// not valid Base64, and that exception is not caught in this method.
        /// </summary>
        protected int ParsePasswordString(StreamReader sr, ref string strLine)
        {
            string str;

            if (!CommonUtil.GetRightStringInEqual(strLine, out str))
            {
                return (int)RETURN_READ_FILE.ERR_GET_PASSWORD_STRING;
            }

            byte[] bytes = Convert.FromBase64String(str);

            CommonUtil.DecodePassword(ref bytes, ref MainData.ProjectSetting.PasswordString);

            return (int)RETURN_READ_FILE.ERR_SUCCESS;
        }

        /// <summary>
        /// Reads both sides of the line because the group number is carried in the key. For
        /// PasswordGroupString_3=..., the underscore sits at a position above 0, the suffix gives
        /// group 3, and the decoded password goes into element 2 of PasswordGroupString.
        /// </summary>
        protected int ParsePasswordGroupString(StreamReader sr, ref string strLine)
        {
            string strLeft = "";
            string strRight = "";

            if (!CommonUtil.GetLeftRightStringInEqual(strLine, ref strLeft, ref strRight))
            {
                return (int)RETURN_READ_FILE.ERR_GET_PASSWORD_STRING;
            }

            // A key without an underscore (IndexOf gives -1), or one that starts with an
            // underscore, is passed over. The line still returns success.
            int nFindPos = strLeft.IndexOf("_");
            if (nFindPos > 0)
            {
                try
                {
                    int nGroupID = Convert.ToInt32(strLeft.Substring(nFindPos + 1));
                    // Groups 1 through MAX_ENCYPTED_GROUP - 1 are accepted, which is the range
                    // Save writes, and any other group number is skipped. A non-numeric suffix or
                    // invalid Base64 throws into the empty catch below, so a bad group line never
                    // stops the load.
                    if ((nGroupID > 0) && (nGroupID <= LockForm.MAX_ENCYPTED_GROUP - 1))
                    {
                        byte[] bytes = Convert.FromBase64String(strRight);

                        CommonUtil.DecodePassword(ref bytes, ref MainData.ProjectSetting.PasswordGroupString[nGroupID - 1]);
                    }
                }
                catch (Exception)
                {
                }
            }

            return (int)RETURN_READ_FILE.ERR_SUCCESS;
        }

        /// <summary>
        /// Passes the section name (for example GroupSetting from Section=GroupSetting) and the
        /// reader to fileParse.ExecSectionAction, and returns its result unchanged. The section
        /// handlers read their own lines from that reader up to EndSection, so Open's next ReadLine
        /// starts after the section.
        /// </summary>
        protected int ParseSection(StreamReader sr, ref string strLine)
        {
            string str;

            if (!CommonUtil.GetRightStringInEqual(strLine, out str))
            {
                return (int)RETURN_READ_FILE.ERR_GET_SECTION_RIGHT;
            }

            return fileParse.ExecSectionAction(sr, str);
        }

        /// <summary>
        /// Fills MainData.GroupSetting from two kinds of line, read until EndSection or the end of
        /// the file. StationNoN=value sets the group number of station N, and N=type sets the type
        /// of station N. A line that fails to convert is skipped on its own. An exception escaping
        /// the inner catches, such as one from ReadLine, returns ERR_GET_SECTION_END.
        /// </summary>
        protected int ParseSectionGroupSetting(StreamReader sr, ref string strLine)
        {
            try
            {
                string strLeft;
                string strRight;

                // Carries the type of the previous station line across iterations. It starts
                // empty, so the first M or M+1 station in the section always triggers numbering.
                string strOld = "";
                while ((strLine = sr.ReadLine()) != null)
                {
                    // The marker must match the whole line exactly. A line with spaces around
                    // EndSection is treated as data and reading goes on.
                    if (strLine == "EndSection")
                    {
                        break;
                    }

                    strLeft = "";
                    strRight = "";

                    if (CommonUtil.GetLeftRightStringInEqual(strLine, ref strLeft, ref strRight))
                    {
                        // Checked before the numeric branch. StationNo12=5 takes the suffix 12 and
                        // sets StationNo[11] to 5. The length test requires at least one character
                        // after StationNo. A bad number, or an index outside the array, throws
                        // into the empty catch, so the line is ignored.
                        if ((strLeft.Length > 9) && (strLeft.Substring(0, 9) == "StationNo"))
                        {
                            try
                            {
                                int nStationID = Convert.ToInt32(strLeft.Substring(9));
                                MainData.GroupSetting.StationNo[nStationID - 1] = Convert.ToInt32(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            // A left side that is not a whole number from 0 to 65535 leaves
                            // nStationID at 0. The range check below rejects 0, so unrecognized
                            // keys in this section are ignored.
                            int nStationID = 0;
                            try
                            {
                                nStationID = Convert.ToUInt16(strLeft);
                            }
                            catch (Exception)
                            {
                            }
                            // Station numbers are 1-based: 1=M writes StationType[0]. Zero, or a
                            // number past the length of StationType, is ignored.
                            if ((nStationID >= 1) && (nStationID <= MainData.GroupSetting.StationType.Length))
                            {
                                if (strRight == null)
                                {
                                    strRight = "";
                                }

                                // The type is always stored. For MainData.CodeFileVer below 4
                                // (read here, set outside this file), the block below also derives
                                // group numbers from the M and M+1 types.
                                MainData.GroupSetting.StationType[nStationID - 1] = strRight;

                                // 群組設備編號
                                if (MainData.CodeFileVer < 4)
                                {
                                    // An M station starts a block of 3 stations and an M+1 station
                                    // starts a block of 4. Each station in the block gets its own
                                    // 1-based station number as its group number.
                                    if ((strRight == "M") || (strRight == "M+1"))
                                    {
                                        if (strOld != strRight)
                                        {
                                            // Stations of the same type that follow are the same
                                            // module, and are not filled again.
                                            strOld = strRight;
                                            // Example: 2=M+1 after a line of another type fills
                                            // StationNo[1] through StationNo[4] with 2, 3, 4, 5. A
                                            // following 3=M+1 matches strOld and changes nothing,
                                            // while 3=M differs and sets StationNo[2] through
                                            // StationNo[4] to 3, 4, 5.
                                            int nLoopCount = 3;
                                            if (strRight == "M+1")
                                            {
                                                nLoopCount = 4;
                                            }

                                            // The second condition ends the block at the last
                                            // element of StationNo. A block that starts near the
                                            // end is cut short and does not write past the array.
                                            for (int i = 0; (i < nLoopCount) && (nStationID - 1 + i < MainData.GroupSetting.StationNo.Length); i++)
                                            {
                                                MainData.GroupSetting.StationNo[nStationID - 1 + i] = nStationID + i;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Any other type ends the run. A later M or M+1 station
                                        // then starts a new block, even if its type equals the one
                                        // before the break.
                                        strOld = "";
                                    }
                                }
                            }
                        }
                    }
                }

                return (int)RETURN_READ_FILE.ERR_SUCCESS;
            }
            catch (Exception)
            {
                // Reached when reading or splitting a line throws. Lines already applied in this
                // section stay applied.
                return (int)RETURN_READ_FILE.ERR_GET_SECTION_END;
            }
        }

        /// <summary>
        /// Reads per-station analog settings into MainData.DAISetting.Setting. A Station=N line
        /// selects element N-1, and each following key line writes one byte field of that element
        /// until the next Station line. Keys not matched by any branch below are ignored.
        /// </summary>
        protected int ParseSectionDAISetting(StreamReader sr, ref string strLine)
        {
            try
            {
                string strLeft = "";
                string strRight = "";
                // Values that appear before any Station line go to station 1.
                int nStation = 1;

                while ((strLine = sr.ReadLine()) != null)
                {
                    if (strLine == "EndSection")
                    {
                        break;
                    }

                    strLeft = "";
                    strRight = "";

                    if (CommonUtil.GetLeftRightStringInEqual(strLine, ref strLeft, ref strRight))
                    {
                        if (strLeft == "Station") // "Station=1"
                        {
                            try
                            {
                                // If Convert.ToInt16 fails, the exception is swallowed and the
                                // previous station stays selected. After Station=1 and then
                                // Station=x, the values following x still overwrite station 1.
                                nStation = Convert.ToInt16(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH0_Retain")
                        {
                            // DAO_CH0_Retain=1
                            try
                            {
                                // Each value is parsed as a byte, so 256, -1 or text throws and
                                // leaves the field unchanged. If the Station number is 0 or past
                                // the array length, every indexed write throws the same way, and
                                // that station's lines are dropped one by one.
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH0_Retain = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH1_Retain")
                        {
                            // DAO_CH1_Retain=0
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH1_Retain = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH2_Retain")
                        {
                            // DAO_CH2_Retain=0
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH2_Retain = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH3_Retain")
                        {
                            // DAO_CH3_Retain=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH3_Retain = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH0_Enable")
                        {
                            // DAO_CH0_Enable=1
                            try
                            {
                                // Keys are compared as whole, case-sensitive strings.
                                // DAO_CH0_enable matches no branch and is ignored without any
                                // error.
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH0_Enable = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH1_Enable")
                        {
                            // DAO_CH1_Enable=0
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH1_Enable = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH2_Enable")
                        {
                            // DAO_CH2_Enable=0
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH2_Enable = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH3_Enable")
                        {
                            // DAO_CH3_Enable=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH3_Enable = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH0_OverEnable")
                        {
                            // DAO_CH0_OverEnable=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH0_OverEnable = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH1_OverEnable")
                        {
                            // DAO_CH1_OverEnable=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH1_OverEnable = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH2_OverEnable")
                        {
                            // DAO_CH2_OverEnable=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH2_OverEnable = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH3_OverEnable")
                        {
                            // DAO_CH3_OverEnable=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH3_OverEnable = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAI_CH0_Enable")
                        {
                            // DAI_CH0_Enable=1
                            try
                            {
                                // Each field has its own try, so a bad value in one line costs
                                // only that field and the next line is still processed.
                                MainData.DAISetting.Setting[nStation - 1].DAI_CH0_Enable = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAI_CH1_Enable")
                        {
                            // DAI_CH1_Enable=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAI_CH1_Enable = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAI_CH2_Enable")
                        {
                            // DAI_CH2_Enable=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAI_CH2_Enable = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAI_CH3_Enable")
                        {
                            // DAI_CH3_Enable=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAI_CH3_Enable = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH0_RangeMode")
                        {
                            // DAO_CH0_RangeMode=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH0_RangeMode = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH1_RangeMode")
                        {
                            // DAO_CH1_RangeMode=0
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH1_RangeMode = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH2_RangeMode")
                        {
                            // DAO_CH2_RangeMode=0
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH2_RangeMode = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH3_RangeMode")
                        {
                            // DAO_CH3_RangeMode=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH3_RangeMode = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH0_Offset")
                        {
                            // DAO_CH0_Offset = 0
                            try
                            {
                                // Offset goes through Convert.ToByte like the other fields, so
                                // only 0 to 255 is kept and a negative offset in the file is
                                // dropped.
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH0_Offset = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH1_Offset")
                        {
                            // DAO_CH1_Offset = 0
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH1_Offset = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH2_Offset")
                        {
                            // DAO_CH2_Offset = 0
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH2_Offset = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAO_CH3_Offset")
                        {
                            // DAO_CH3_Offset = 0
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAO_CH3_Offset = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAI_CH0_RangeMode")
                        {
                            // DAI_CH0_RangeMode=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAI_CH0_RangeMode = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAI_CH1_RangeMode")
                        {
                            // DAI_CH1_RangeMode=0
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAI_CH1_RangeMode = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAI_CH2_RangeMode")
                        {
                            // DAI_CH2_RangeMode=0
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAI_CH2_RangeMode = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAI_CH3_RangeMode")
                        {
                            // DAI_CH3_RangeMode=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAI_CH3_RangeMode = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DA_CH0_TimeMode")
                        {
                            // DA_CH0_TimeMode=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DA_CH0_TimeMode = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DA_CH1_TimeMode")
                        {
                            // DA_CH1_TimeMode=0
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DA_CH1_TimeMode = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DA_CH2_TimeMode")
                        {
                            // DA_CH2_TimeMode=0
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DA_CH2_TimeMode = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DA_CH3_TimeMode")
                        {
                            // DA_CH3_TimeMode=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DA_CH3_TimeMode = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAI_CH0_AvgTimes")
                        {
                            // DAI_CH0_AvgTimes=1
                            try
                            {
                                // The AvgTimes keys are the last group the parser knows. Save
                                // writes the same 36 keys (nine groups of four channels) after
                                // every Station line.
                                MainData.DAISetting.Setting[nStation - 1].DAI_CH0_AvgTimes = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAI_CH1_AvgTimes")
                        {
                            // DAI_CH1_AvgTimes=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAI_CH1_AvgTimes = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAI_CH2_AvgTimes")
                        {
                            // DAI_CH2_AvgTimes=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAI_CH2_AvgTimes = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (strLeft == "DAI_CH3_AvgTimes")
                        {
                            // DAI_CH3_AvgTimes=1
                            try
                            {
                                MainData.DAISetting.Setting[nStation - 1].DAI_CH3_AvgTimes = Convert.ToByte(strRight);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                // Also returned when the file ends before EndSection appears.
                return (int)RETURN_READ_FILE.ERR_SUCCESS;
            }
            catch (Exception)
            {
                return (int)RETURN_READ_FILE.ERR_GET_SECTION_END;
            }
        }

        /// <summary>
        /// Applies per-task flags to tasks that already exist in MainForm.TaskMgr. A
        /// TaskTypeName=type,name line selects the current task, and the H_Rsvp, C_ID,
        /// EncyptedGroup and IsDirty lines after it apply to that task. When the lookup fails, the
        /// following attribute lines are skipped until the next TaskTypeName line.
        /// </summary>
        protected int ParseSectionTaskInfo(StreamReader sr, ref string strLine)
        {
            try
            {
                string strLeft;
                string strRight;
                char[] comma = { ',' };
                // Holds the currently selected task across loop iterations, and starts as null so
                // that attribute lines before any TaskTypeName are skipped.
                CPlcTask task = null;

                while ((strLine = sr.ReadLine()) != null)
                {
                    if (strLine == "EndSection")
                    {
                        break;
                    }

                    strLeft = "";
                    strRight = "";

                    if (CommonUtil.GetLeftRightStringInEqual(strLine, ref strLeft, ref strRight))
                    {
                        if (strLeft == "TaskTypeName") // TaskTypeName=3,Task2
                        {
                            string[] temps = strRight.Split(comma);
                            // With fewer than two parts the line is skipped, but the previously
                            // selected task stays current. Attribute lines after it still go to
                            // that earlier task.
                            if (temps.Length < 2)
                            {
                                continue;
                            }

                            // This conversion has no try of its own. A non-numeric type such as
                            // TaskTypeName=x,Task2 throws to the outer catch and ends the section
                            // with ERR_GET_SECTION_END. Parts after the name are ignored.
                            int nTaskType = Convert.ToInt32(temps[0]);
                            string strName = temps[1];

                            // The number is cast to TASK_TYPE with no range check. For
                            // TaskTypeName=3,Task2, the task of type 3 named Task2 is looked up,
                            // and a failed lookup sets task to null so the lines that follow
                            // change no task.
                            if (!MainForm.TaskMgr.GetTask((TASK_TYPE)nTaskType, strName, ref task))
                            {
                                task = null;
                            }
                        }
                        else if (strLeft == "H_Rsvp")
                        {
                            if (task != null)
                            {
                                // H_Rsvp=0
                                if (strRight != "0")
                                {
                                    // This line can only set the flag. H_Rsvp=0 leaves HasCmdRSVP
                                    // with whatever value the task already had.
                                    task.HasCmdRSVP = true;
                                }
                            }
                        }
                        else if (strLeft == "C_ID")
                        {
                            if (task != null)
                            {
                                // C_ID=0
                                try
                                {
                                    int nTaskID = Convert.ToInt32(strRight);

                                    // CallList is keyed by called task ID, with 0 stored as the
                                    // value. A repeated C_ID makes Hashtable.Add throw, the catch
                                    // ignores it, and duplicates collapse into one entry.
                                    task.CallList.Add(nTaskID, 0);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        else if (strLeft == "EncyptedGroup")
                        {
                            if (task != null)
                            {
                                // EncyptedGroup=0
                                try
                                {
                                    // A value outside 0 to 255, or non-numeric text, leaves
                                    // EncyptedGroup unchanged.
                                    task.EncyptedGroup = Convert.ToByte(strRight);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        else if (strLeft == "IsDirty")
                        {
                            // Only the exact text 0 clears the flag. Any other value, including an
                            // empty one, marks the task dirty.
                            if (task != null)
                            {
                                // IsDirty=0
                                if (strRight == "0")
                                {
                                    task.IsDirty = false;
                                }
                                else
                                {
                                    task.IsDirty = true;
                                }
                            }
                        }
                    }
                }

                return (int)RETURN_READ_FILE.ERR_SUCCESS;
            }
            catch (Exception)
            {
                return (int)RETURN_READ_FILE.ERR_GET_SECTION_END;
            }
        }

        /// <summary>
        /// Reads and discards every line up to EndSection, so nothing in this section is stored.
        /// The result is ERR_SUCCESS even when the file ends first.
        /// </summary>
        protected int ParseSectionMonitorSetting(StreamReader sr, ref string strLine)
        {
            try
            {
                while ((strLine = sr.ReadLine()) != null)
                {
                    if (strLine == "EndSection")
                    {
                        break;
                    }
                }

                return (int)RETURN_READ_FILE.ERR_SUCCESS;
            }
            catch (Exception)
            {
                return (int)RETURN_READ_FILE.ERR_GET_SECTION_END;
            }
        }

        /// <summary>
        /// Uses the same skip-to-EndSection loop as ParseSectionMonitorSetting, so watch table
        /// entries in the file are not loaded.
        /// </summary>
        protected int ParseSectionWatchTable(StreamReader sr, ref string strLine)
        {
            try
            {
                while ((strLine = sr.ReadLine()) != null)
                {
                    if (strLine == "EndSection")
                    {
                        break;
                    }
                }

                return (int)RETURN_READ_FILE.ERR_SUCCESS;
            }
            catch (Exception)
            {
                return (int)RETURN_READ_FILE.ERR_GET_SECTION_END;
            }
        }

        /// <summary>
        /// Loads the file into the shared state. It returns the first error a handler reports,
        /// ERR_FILE_FORMAT when an exception reaches the catch, or ERR_SUCCESS. Values applied
        /// before an error stay applied, because nothing is undone. File.Open sits before the try,
        /// so a missing or locked file throws to the caller instead of returning a code.
        /// </summary>
        public RETURN_READ_FILE Open(string strFilePath)
        {
            // 建立檔案路徑
            FileStream Stream = File.Open(strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            // Encoding.Unicode reads UTF-16 little-endian, the encoding Save writes after its FF
            // FE byte order mark. StreamReader consumes that mark, so the first line read starts
            // with ID.
            StreamReader sr = new StreamReader(Stream, Encoding.Unicode);

            // Must run before the loop so that the handler table is filled for this read.
            InitParse();

            try
            {
                string strLine;

                while ((strLine = sr.ReadLine()) != null)
                {
                    // The reader is passed along with the line, so a Section line's handler can
                    // read the rest of its section. After Parse returns, the next ReadLine
                    // continues past that section's EndSection.
                    RETURN_READ_FILE nResult = (RETURN_READ_FILE)fileParse.Parse(sr, ref strLine);
                    if (nResult != RETURN_READ_FILE.ERR_SUCCESS)
                    {
                        sr.Close();
                        Stream.Close();

                        return nResult;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception that reaches here, from ReadLine or from a handler call, is
                // reported as ERR_FILE_FORMAT after the reader and stream are closed.
                string strErr = e.ToString();

                sr.Close();
                Stream.Close();

                return RETURN_READ_FILE.ERR_FILE_FORMAT;
            }

            sr.Close();
            Stream.Close();

            return RETURN_READ_FILE.ERR_SUCCESS;
        }

        /// <summary>
        /// Writes one task's block in the TaskInfo section and returns true. TaskTypeName must come
        /// first, because ParseSectionTaskInfo applies each later key to the task named by the most
        /// recent TaskTypeName line. The task type is written as its integer value.
        /// </summary>
        public bool WriteTaskInfo(BinaryWriter fp, CPlcTask task)
        {
            // TaskTypeName=100,Task1
            fp.Write(string.Format("TaskTypeName={0},{1}\r\n", (int)task.TaskType, task.TaskName).ToCharArray());

            // EncyptedGroup:0
            fp.Write(string.Format("EncyptedGroup={0}\r\n", task.EncyptedGroup).ToCharArray());

            // IsDirty
            if (task.IsDirty)
            {
                // IsDirty and H_Rsvp are written as 1 or 0, and the parser treats any value other
                // than 0 as set.
                fp.Write(string.Format("IsDirty=1\r\n").ToCharArray());
            }
            else
            {
                fp.Write(string.Format("IsDirty=0\r\n").ToCharArray());
            }

            if (task.HasCmdRSVP)
            {
                fp.Write(string.Format("H_Rsvp=1\r\n").ToCharArray());
            }
            else
            {
                fp.Write(string.Format("H_Rsvp=0\r\n").ToCharArray());
            }

            // Writes one C_ID line per called task, with IDs in ascending order, so the same call
            // list always produces the same text.
            List<int> listCallID = GetCallList(task.CallList);
            foreach (int nID in listCallID)
            {
                fp.Write(string.Format("C_ID={0}\r\n", nID).ToCharArray());
            }

            return true;
        }

        /// <summary>
        /// Copies the Hashtable's keys into a list and sorts it, because Hashtable enumeration
        /// order is not defined. For keys 7, 2 and 5 it returns 2, 5, 7. The foreach casts each key
        /// to int, so a key of another type throws InvalidCastException. The stored values are
        /// never read.
        /// </summary>
        public static List<int> GetCallList(Hashtable htCallList)
        {
            List<int> listCallID = new List<int>();
            foreach (int nID in htCallList.Keys)
            {
                listCallID.Add(nID);

            }
            listCallID.Sort();

            return listCallID;
        }

        /// <summary>
        /// Writes the whole project state to strFilePath, replacing any existing file. It returns
        /// false for a null path and true once every line is written. Exceptions from File.Open or
        /// from writing reach the caller. The line order matches what Open expects: header keys,
        /// routine names and passwords, then the GroupSetting, DAISetting and TaskInfo sections,
        /// each closed by EndSection.
        /// </summary>
        public bool Save(string strFilePath)
        {
            if (strFilePath == null)
            {
                return false;
            }

            // FileMode.Create truncates an existing file or creates a new one, and FileShare.Read
            // lets other readers open it while it is being written.
            FileStream Stream = File.Open(strFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);

            if (Stream == null)
            {
                return false;
            }

            // 寫入開頭兩個 BOM 碼 (xFF 與 xFE)  UnicodeLittleEndian
            Stream.WriteByte(0xFF);
            Stream.WriteByte(0xFE);

            // BinaryWriter.Write(char[]) writes the characters as UTF-16 little-endian with no
            // length prefix, while Write(string) would add one. That is why every line below goes
            // through ToCharArray, and the result is plain text that StreamReader can read.
            BinaryWriter fp = new BinaryWriter(Stream, Encoding.Unicode);
            if (fp == null)
            {
                Stream.Close();

                return false;
            }

            // ID=PRJ2
            string str = String.Format("ID={0}\r\n", ID);
            // Every line ends in \r\n. ReadLine in Open strips the line ending, so the line break
            // never becomes part of a value.
            fp.Write(str.ToCharArray());

            // Version=1
            str = String.Format("Version={0}\r\n", Version);
            fp.Write(str.ToCharArray());

            // ProjectTitle
            str = String.Format("ProjectTitle={0}\r\n", MainData.ProgramTitle);
            fp.Write(str.ToCharArray());

            // ProjectVersion
            str = String.Format("ProjectVersion={0}\r\n", MainData.ProjectVersion);
            fp.Write(str.ToCharArray());

            // ProjectDescription; its line breaks are kept as U+2028, at which ReadLine does not split
            str = String.Format("ProjectDesc={0}\r\n", MainData.ProjectDescription.Replace('\n', '\u2028'));
            fp.Write(str.ToCharArray());

            // HideLockedLadder=0
            str = String.Format("HideLockedLadder={0}\r\n", MainData.HideLockedLadder);
            // A bool formats as True or False, which is the text ParseHideLockedLadder compares
            // with True.
            fp.Write(str.ToCharArray());

            // CompileOK=0
            str = String.Format("CompileOK={0}\r\n", 0);
            // Always written as 0. InitParse registers no handler under the CompileOK key.
            fp.Write(str.ToCharArray());

            // SubRoutine
            foreach (CPlcTask task in MainForm.TaskMgr.SubRoutineTaskOrderID)
            {
                // One line per sub-routine, in the order SubRoutineTaskOrderID yields. On load,
                // each line renames the existing task with that ID, so these lines depend on
                // TaskMgr holding the same IDs when the file is opened.
                fp.Write(String.Format("SubRoutineID={0},{1}\r\n", task.ID, task.TaskName).ToCharArray());
            }

            // MotionRoutine
            foreach (CPlcTask task in MainForm.TaskMgr.MotionRoutineTaskOrderID)
            {
                // Same format for motion routines, read back by ParseMotionRoutineID.
                fp.Write(String.Format("MotionRoutineID={0},{1}\r\n", task.ID, task.TaskName).ToCharArray());
            }

            // Timer_MaxSwitchTime
            fp.Write(String.Format("Timer_MaxSwitchTime={0}\r\n", MainData.ProjectSetting.TimerTask_MaxSwitchTime).ToCharArray());

            // PasswordString
            // 管理者密碼
            byte[] bytes;
            // The password bytes from CommonUtil.EncodePassword are stored as Base64 so they
            // survive as one text line. ParsePasswordString reverses both steps.
            CommonUtil.EncodePassword(MainData.ProjectSetting.PasswordString, out bytes);
            string bytesString = Convert.ToBase64String(bytes);
            fp.Write(String.Format("PasswordString={0}\r\n", bytesString).ToCharArray());

            // 群組密碼
            for (int i = 0; i < LockForm.MAX_ENCYPTED_GROUP - 1; i++)
            {
                // Resets bytes before each call, so every group is encoded independently of the
                // previous one.
                bytes = null;
                CommonUtil.EncodePassword(MainData.ProjectSetting.PasswordGroupString[i], out bytes);
                bytesString = Convert.ToBase64String(bytes);

                // Placeholder {1} is the group number and {0} the Base64 text. The loop therefore
                // writes PasswordGroupString_1 through PasswordGroupString_(MAX_ENCYPTED_GROUP -
                // 1) for elements 0 onward, which is exactly the range ParsePasswordGroupString
                // accepts.
                fp.Write(String.Format("PasswordGroupString_{1}={0}\r\n", bytesString, i + 1).ToCharArray());
            }

            // Section=GroupSetting
            fp.Write(String.Format("Section=GroupSetting\r\n").ToCharArray());

            // StationType
            for (int i = 0; i < MainData.GroupSetting.StationType.Length; i++)
            {
                // Type lines use the bare 1-based station number as the key, for example 1=M. They
                // all come before the StationNo lines, so on load the explicit numbers read later
                // overwrite any numbers ParseSectionGroupSetting derives from M and M+1 types.
                fp.Write(String.Format("{1}={0}\r\n", MainData.GroupSetting.StationType[i], i + 1).ToCharArray());
            }

            // 群組編號
            for (int i = 0; i < MainData.GroupSetting.StationNo.Length; i++)
            {
                // Every element of StationNo is written, one StationNoN line each, with N starting
                // at 1.
                fp.Write(String.Format("StationNo{0}={1}\r\n", i + 1, MainData.GroupSetting.StationNo[i]).ToCharArray());
            }

            // EndSection
            fp.Write(String.Format("{0}\r\n", "EndSection").ToCharArray());

            // Section=DAISetting
            // DIO&DAI/DAI Enable
            fp.Write(String.Format("Section=DAISetting\r\n").ToCharArray());

            // Each station block starts with Station=N, so the parser directs the values that
            // follow to element N-1 of Setting.
            for (int i = 0; i < MainData.DAISetting.Setting.Length; i++)
            {
                // Station=1
                fp.Write(String.Format("Station={0}\r\n", i + 1).ToCharArray());
                // Values are written as plain numbers. The parser reads each one back with
                // Convert.ToByte, so a value outside 0 to 255 would be dropped on load.
                fp.Write(String.Format("DAO_CH0_Retain={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH0_Retain).ToCharArray());
                fp.Write(String.Format("DAO_CH1_Retain={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH1_Retain).ToCharArray());
                fp.Write(String.Format("DAO_CH2_Retain={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH2_Retain).ToCharArray());
                fp.Write(String.Format("DAO_CH3_Retain={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH3_Retain).ToCharArray());

                fp.Write(String.Format("DAO_CH0_Enable={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH0_Enable).ToCharArray());
                fp.Write(String.Format("DAO_CH1_Enable={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH1_Enable).ToCharArray());
                fp.Write(String.Format("DAO_CH2_Enable={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH2_Enable).ToCharArray());
                fp.Write(String.Format("DAO_CH3_Enable={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH3_Enable).ToCharArray());

                fp.Write(String.Format("DAO_CH0_OverEnable={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH0_OverEnable).ToCharArray());
                fp.Write(String.Format("DAO_CH1_OverEnable={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH1_OverEnable).ToCharArray());
                fp.Write(String.Format("DAO_CH2_OverEnable={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH2_OverEnable).ToCharArray());
                fp.Write(String.Format("DAO_CH3_OverEnable={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH3_OverEnable).ToCharArray());

                fp.Write(String.Format("DAI_CH0_Enable={0}\r\n", MainData.DAISetting.Setting[i].DAI_CH0_Enable).ToCharArray());
                fp.Write(String.Format("DAI_CH1_Enable={0}\r\n", MainData.DAISetting.Setting[i].DAI_CH1_Enable).ToCharArray());
                fp.Write(String.Format("DAI_CH2_Enable={0}\r\n", MainData.DAISetting.Setting[i].DAI_CH2_Enable).ToCharArray());
                fp.Write(String.Format("DAI_CH3_Enable={0}\r\n", MainData.DAISetting.Setting[i].DAI_CH3_Enable).ToCharArray());

                fp.Write(String.Format("DAO_CH0_RangeMode={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH0_RangeMode).ToCharArray());
                fp.Write(String.Format("DAO_CH1_RangeMode={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH1_RangeMode).ToCharArray());
                fp.Write(String.Format("DAO_CH2_RangeMode={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH2_RangeMode).ToCharArray());
                fp.Write(String.Format("DAO_CH3_RangeMode={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH3_RangeMode).ToCharArray());

                // The order of keys inside a block does not matter to the parser, which matches
                // keys by name; only the Station line has to come first.
                fp.Write(String.Format("DAO_CH0_Offset={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH0_Offset).ToCharArray());
                fp.Write(String.Format("DAO_CH1_Offset={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH1_Offset).ToCharArray());
                fp.Write(String.Format("DAO_CH2_Offset={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH2_Offset).ToCharArray());
                fp.Write(String.Format("DAO_CH3_Offset={0}\r\n", MainData.DAISetting.Setting[i].DAO_CH3_Offset).ToCharArray());

                fp.Write(String.Format("DAI_CH0_RangeMode={0}\r\n", MainData.DAISetting.Setting[i].DAI_CH0_RangeMode).ToCharArray());
                fp.Write(String.Format("DAI_CH1_RangeMode={0}\r\n", MainData.DAISetting.Setting[i].DAI_CH1_RangeMode).ToCharArray());
                fp.Write(String.Format("DAI_CH2_RangeMode={0}\r\n", MainData.DAISetting.Setting[i].DAI_CH2_RangeMode).ToCharArray());
                fp.Write(String.Format("DAI_CH3_RangeMode={0}\r\n", MainData.DAISetting.Setting[i].DAI_CH3_RangeMode).ToCharArray());

                fp.Write(String.Format("DA_CH0_TimeMode={0}\r\n", MainData.DAISetting.Setting[i].DA_CH0_TimeMode).ToCharArray());
                fp.Write(String.Format("DA_CH1_TimeMode={0}\r\n", MainData.DAISetting.Setting[i].DA_CH1_TimeMode).ToCharArray());
                fp.Write(String.Format("DA_CH2_TimeMode={0}\r\n", MainData.DAISetting.Setting[i].DA_CH2_TimeMode).ToCharArray());
                fp.Write(String.Format("DA_CH3_TimeMode={0}\r\n", MainData.DAISetting.Setting[i].DA_CH3_TimeMode).ToCharArray());

                fp.Write(String.Format("DAI_CH0_AvgTimes={0}\r\n", MainData.DAISetting.Setting[i].DAI_CH0_AvgTimes).ToCharArray());
                fp.Write(String.Format("DAI_CH1_AvgTimes={0}\r\n", MainData.DAISetting.Setting[i].DAI_CH1_AvgTimes).ToCharArray());
                fp.Write(String.Format("DAI_CH2_AvgTimes={0}\r\n", MainData.DAISetting.Setting[i].DAI_CH2_AvgTimes).ToCharArray());
                fp.Write(String.Format("DAI_CH3_AvgTimes={0}\r\n", MainData.DAISetting.Setting[i].DAI_CH3_AvgTimes).ToCharArray());
            }

            // EndSection
            fp.Write(String.Format("{0}\r\n", "EndSection").ToCharArray());

            // Section=Task info
            fp.Write(String.Format("Section=TaskInfo\r\n").ToCharArray());

            // 初始任務
            WriteTaskInfo(fp, MainForm.TaskMgr.InitialTask);

            // 主掃描任務
            foreach (CPlcTask task in MainForm.TaskMgr.MainTaskOrderID)
            {
                // Tasks are written by kind, starting with the initial task. The order does not
                // affect loading, since each block is looked up by its type and name.
                WriteTaskInfo(fp, task);
            }

            // 週期時間任務
            foreach (CPlcTask task in MainForm.TaskMgr.TimerTaskOrderID)
            {
                WriteTaskInfo(fp, task);
            }

            // 事件任務
            foreach (CPlcTask task in MainForm.TaskMgr.EventTaskOrderID)
            {
                WriteTaskInfo(fp, task);
            }

            // Sub副程式
            foreach (CPlcTask task in MainForm.TaskMgr.SubRoutineTaskOrderID)
            {
                // Sub-routine and motion-routine tasks appear here as well as in the SubRoutineID
                // and MotionRoutineID lines. Those earlier lines are read first on load, so by the
                // time TaskInfo is parsed the tasks already carry the saved names that these
                // TaskTypeName lines refer to.
                WriteTaskInfo(fp, task);
            }

            // Motion副程式
            foreach (CPlcTask task in MainForm.TaskMgr.MotionRoutineTaskOrderID)
            {
                WriteTaskInfo(fp, task);
            }

            // EndSection
            fp.Write(String.Format("{0}\r\n", "EndSection").ToCharArray());

            // Closing the writer flushes its buffered characters into the file, and the stream is
            // then closed as well.
            fp.Close();
            Stream.Close();

            fp = null;
            Stream = null;

            return true;
        }
    }
}
