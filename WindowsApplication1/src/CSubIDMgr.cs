/*
 * Tracks which IDs from 1 to 1024 are in use, storing each ID at index ID minus one, where 0 means
 * free. GetFreeID only reports the lowest free ID, so the caller must call SetID to claim it.
 */
using System;

namespace WindowsApplication1
{
    public class CSubIDMgr
    {
        private int[] IDs = new int[1024];

        public int[] ID
        {
            get { return IDs; }
        }

        public void Clear()
        {
            Array.Clear(IDs, 0, IDs.Length);
        }

        public int GetFreeID()
        {
            for (int i = 0; i < IDs.Length; ++i) {
                if (IDs[i] == 0) {
                    return i + 1;
                }
            }
            // 0 means all 1024 are taken, since no valid ID is 0.
            return 0;
        }

        public bool SetID(int nID)
        {
            if (nID <= 0 || nID > IDs.Length) {
                return false;
            }

            IDs[nID - 1] = 1;
            return true;
        }

        public bool ResetID(int nID)
        {
            if (nID <= 0 || nID > IDs.Length) {
                return false;
            }

            IDs[nID - 1] = 0;
            return true;
        }
    }
}
