/*
 * Plain data holders for settings kept with a project: a timer limit and password strings, the
 * type and number of each of 12 stations, and per-station analog channel bytes. They have no
 * behaviour beyond setting their starting values, so that arrays and strings are never null when
 * read.
 */
namespace WindowsApplication1
{
    /// <summary>
    /// The project's timer and password settings, kept in the project file.
    /// </summary>
    public class TProjectSetting
    {
        public uint TimerTask_MaxSwitchTime;
        public string PasswordString = "";
        /// <summary>
        /// Every slot starts as an empty string, so callers can read or compare any group without
        /// checking for null.
        /// </summary>
        public string[] PasswordGroupString = NewGroups();

        private static string[] NewGroups()
        {
            // The length is one fewer than LockForm.MAX_ENCYPTED_GROUP.
            string[] groups = new string[LockForm.MAX_ENCYPTED_GROUP - 1];
            for (int i = 0; i < groups.Length; i++)
                groups[i] = "";
            return groups;
        }
    }

    /// <summary>
    /// Station type and number of each of the 12 stations.
    /// </summary>
    public class TGroupSetting
    {
        /// <summary>
        /// StationNo and StationType are both 12 long and share an index, one slot per station.
        /// </summary>
        public int[] StationNo = new int[12];
        public string[] StationType = { "", "", "", "", "", "", "", "", "", "", "", "" };
    }

    /// <summary>
    /// The analog settings of the 12 stations.
    /// </summary>
    public class TDAISetting
    {
        /// <summary>
        /// Because DAI_STATION_SETTING is a struct, all 12 entries exist at once with every byte 0.
        /// </summary>
        public DAI_STATION_SETTING[] Setting = new DAI_STATION_SETTING[12];
    }

    /// <summary>
    /// Each setting kind has four bytes, one for each of channels CH0 to CH3.
    /// </summary>
    public struct DAI_STATION_SETTING
    {
        public byte DAO_CH0_Retain, DAO_CH1_Retain, DAO_CH2_Retain, DAO_CH3_Retain;
        public byte DAO_CH0_Enable, DAO_CH1_Enable, DAO_CH2_Enable, DAO_CH3_Enable;
        public byte DAO_CH0_OverEnable, DAO_CH1_OverEnable, DAO_CH2_OverEnable, DAO_CH3_OverEnable;
        public byte DAI_CH0_Enable, DAI_CH1_Enable, DAI_CH2_Enable, DAI_CH3_Enable;
        public byte DAO_CH0_RangeMode, DAO_CH1_RangeMode, DAO_CH2_RangeMode, DAO_CH3_RangeMode;
        public byte DAO_CH0_Offset, DAO_CH1_Offset, DAO_CH2_Offset, DAO_CH3_Offset;
        public byte DAI_CH0_RangeMode, DAI_CH1_RangeMode, DAI_CH2_RangeMode, DAI_CH3_RangeMode;
        public byte DA_CH0_TimeMode, DA_CH1_TimeMode, DA_CH2_TimeMode, DA_CH3_TimeMode;
        public byte DAI_CH0_AvgTimes, DAI_CH1_AvgTimes, DAI_CH2_AvgTimes, DAI_CH3_AvgTimes;
    }
}
