/*
 * Keeps, for each of a fixed set of device types, a list of device numbers with a used flag, and
 * writes those flags into a grid. The constructor builds one empty entry per type; SetDeviceUsed
 * with a type and a number adds or updates entries, GetDeviceUsed reads them, and Clear or
 * SetDeviceUnusedAll reset them. The overloads that take a single device string instead parse it
 * through LadderForm and read or update MainData.DeviceUsedTable, not this list.
 */
using System;
using System.Collections.Generic;

namespace WindowsApplication1
{
    public class DeviceUsedList
    {
        /// <summary>
        /// One device number and whether it is marked as used.
        /// </summary>
        public class INT_BOOL
        {
            public int Num;
            public bool Used;
        };

        /// <summary>
        /// A device type name and the numbers recorded for it, in the order they were first set.
        /// </summary>
        public class DEVICE_USED
        {
            public string DeviceType;
            public List<INT_BOOL> DeviceList;
        }

        /// <summary>
        /// One DEVICE_USED per type, in the order set in InitDevUsedList; lookups search it
        /// linearly by name.
        /// </summary>
        public List<DEVICE_USED> DevUsedList = new List<DEVICE_USED>();

        //----------------------------------------------------
        //	コンストラクタ
        //----------------------------------------------------
        public DeviceUsedList()
        {
            InitDevUsedList();
        }

        //----------------------------------------------------
        //	デストラクタ
        //----------------------------------------------------
        ~DeviceUsedList()
        {
            // Empties every type's list and drops the outer list at finalization.
            Clear();
            DevUsedList.Clear();
            DevUsedList = null;
        }

        //----------------------------------------------------
        //	初期化
        //----------------------------------------------------
        public void InitDevUsedList()
        {
            // Thirteen types; their order here sets the order in which Write lists them.
            OP_DEVICE_TYPE[] DeviceTypes =
                {
                    OP_DEVICE_TYPE.OPD_X,
                    OP_DEVICE_TYPE.OPD_Y,
                    OP_DEVICE_TYPE.OPD_M,
                    OP_DEVICE_TYPE.OPD_T,
                    OP_DEVICE_TYPE.OPD_C,
                    OP_DEVICE_TYPE.OPD_D,
                    OP_DEVICE_TYPE.OPD_P,
                    OP_DEVICE_TYPE.OPD_R,
                    OP_DEVICE_TYPE.OPD_W,
                    OP_DEVICE_TYPE.OPD_DX,
                    OP_DEVICE_TYPE.OPD_DY,
                    OP_DEVICE_TYPE.OPD_DAI,
                    OP_DEVICE_TYPE.OPD_DAO,
                };

            foreach (OP_DEVICE_TYPE dev in DeviceTypes)
            {
                DEVICE_USED devUsed = new DEVICE_USED();
                // This stored name is later compared case-sensitively with the upper-cased
                // argument, so lookups match only when the name from CodeTransfer is in upper
                // case.
                devUsed.DeviceType = CodeTransfer.Dll_IntDevice2Str((int)dev);
                devUsed.DeviceList = new List<INT_BOOL>();
                DevUsedList.Add(devUsed);
            }
        }

        //----------------------------------------------------
        //	デバイス使用セットする
        //----------------------------------------------------
        public bool SetDeviceUsed(string Dev, bool Used)
        {
            LadderForm.TOKEN_IFNO info;
            if (!LadderForm.GetTokenInfo(Dev, out info))
                return false;

            // A device with bEnableV or bEnableZ set, or with a nonzero nKn, is rejected with
            // false and no table is touched.
            if ((info.bEnableV) || (info.bEnableZ) || (info.nKn != 0))
                return false;

            string name = LadderForm.GetDeviceName(info.nDevName);

            // Mains datas Device Stat save (Comment)
            if (!MainData.DeviceUsedTable.SetDeviceUsed(name, info.nDevNo, Used))
            {
                // False also when the shared table does not accept this name and number.
                return false;
            }

            return true;
        }

        //----------------------------------------------------
        //	デバイス使用チェック
        //----------------------------------------------------
        public bool GetDeviceUsed(string Dev)
        {
            LadderForm.TOKEN_IFNO info;
            if (!LadderForm.GetTokenInfo(Dev, out info))
                return false;

            if ((info.bEnableV) || (info.bEnableZ) || (info.nKn != 0))
                return false;

            // The same parsing and rejections as above apply, and a string that fails them reads
            // as unused.
            string name = LadderForm.GetDeviceName(info.nDevName);

            // Mains datas Device Stat check (Comment)
            if (MainData.DeviceUsedTable.GetDeviceUsed(name, info.nDevNo))
            {
                return true;
            }

            return false;
        }

        //----------------------------------------------------
        //	デバイス使用チェック
        //----------------------------------------------------
        public bool GetDeviceUsed(string DeviceStr, int DeviceNum)
        {
            // The type is upper-cased and then compared case-sensitively with the stored names.
            string devType = DeviceStr.ToUpper();

            foreach (DEVICE_USED device in DevUsedList)
            {
                if (string.Compare(device.DeviceType, devType) == 0)
                {
                    foreach (INT_BOOL elem in device.DeviceList)
                    {
                        if (elem.Num == DeviceNum)
                        {
                            return elem.Used;
                        }
                    }
                    // Once the type matches, a number that is not listed ends the search as unused
                    // without scanning the other types.
                    break;
                }
            }
            return false;
        }

        //----------------------------------------------------
        //	デバイスの全てを未使用状態とする。
        //----------------------------------------------------
        public void SetDeviceUnusedAll()
        {
            // Keeps every entry but clears its flag, unlike Clear, which removes the entries.
            foreach (DEVICE_USED device in DevUsedList)
            {
                foreach (INT_BOOL elem in device.DeviceList)
                {
                    elem.Used = false;
                }
            }
        }

        //----------------------------------------------------
        //	デバイス使用セットする
        //----------------------------------------------------
        public bool SetDeviceUsed(string DeviceStr, int DeviceNum, bool bUsed)
        {
            string devType = DeviceStr.ToUpper();

            foreach (DEVICE_USED device in DevUsedList)
            {
                if (string.Compare(device.DeviceType, devType) == 0)
                {
                    foreach (INT_BOOL elem in device.DeviceList)
                    {
                        if (elem.Num == DeviceNum)
                        {
                            elem.Used = bUsed;
                            return true;
                        }
                    }
                    // A number not yet listed for a known type is appended with the given flag, so
                    // only an unknown type makes this method return false.
                    INT_BOOL new_item = new INT_BOOL();

                    new_item.Num = DeviceNum;
                    new_item.Used = bUsed;
                    device.DeviceList.Add(new_item);
                    return true;
                }
            }
            return false;
        }

        //----------------------------------------------------
        //	使用状況を書き出す。
        //----------------------------------------------------
        public void Write(System.Windows.Forms.DataGridView grid)
        {
            // i is the grid row and runs across all types, so the grid must already have at least
            // one row per recorded number.
            int i = 0;
            foreach (DEVICE_USED device in DevUsedList)
            {
                foreach (INT_BOOL elem in device.DeviceList)
                {
		            grid[0, i].Value = elem.Used;
                    // Column 1 gets the type name followed by the number; for example, a type
                    // named AB with number 12 gives AB12.
                    grid[1, i].Value = string.Format("{0}{1}", device.DeviceType, elem.Num);
                    i++;
                }
            }
        }

        //----------------------------------------------------
        //	クリア
        //----------------------------------------------------
        public void Clear()
        {
            foreach (DEVICE_USED device in DevUsedList)
            {
                // The types stay; only their recorded numbers are removed.
                device.DeviceList.Clear();
            }
        }
    }
}
