using System;
using System.Data;

namespace WindowsApplication1
{
    public partial class MainForm
    {
        // Main windows open now; the first opens the message database, the last closes it.
        private static int MessageUsers;

        /// <summary>
        /// Opens the message database of SysLang and fills MainData.MsgList from its AppUI
        /// table, the index being uiID, up to the highest one.
        /// </summary>
        private void InitMessages()
        {
            if (MessageUsers == 0)
            {
                MessageText.CreateDataBase();
                DataTable last = MessageText.GetDataBase(MessageText.AppUIAdapter, "SELECT MAX(uiID) FROM AppUI");
                int count = last == null ? 0 : Convert.ToInt32(last.Rows[0][0]) + 1;
                MainData.MsgList.Clear();
                for (int id = 0; id < count; id++)
                    MainData.MsgList.Add(MessageText.GetAppUIMessage(id));
            }
            MessageUsers++;
            // Disposed comes again when a closed window is disposed: only the first counts.
            EventHandler release = null;
            release = delegate
            {
                Disposed -= release;
                if (--MessageUsers == 0)
                    MessageText.CloseDataBase();
            };
            Disposed += release;
        }
    }
}
