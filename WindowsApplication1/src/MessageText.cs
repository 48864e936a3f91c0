/*
 * Opens one Jet OLE DB database per UI language and looks up localized text in it. The text covers
 * error messages, general messages, UI strings and device comments. CreateDataBase must run before
 * any lookup. It fills the shared static connection and adapters, and CloseDataBase releases them.
 * Each lookup puts its own SELECT text into the adapter it uses and fills a fresh DataSet through
 * GetDataBase. Lookups answer "" or false when the query fails.
 */
using System;

using System.Data;
using System.Data.OleDb;
using System.Collections;

namespace WindowsApplication1
{
    public class MessageText
    {
        static public OleDbConnection AppCmdDBConn;
        static public OleDbDataAdapter AppCmdHintAdapter;
        static public OleDbDataAdapter DeviceDBAdapter;
        static public OleDbDataAdapter ErrMsgAdapter;
        static public OleDbDataAdapter NormalMsgAdapter;
        static public OleDbDataAdapter AppUIAdapter;
        static public OleDbDataAdapter DevCommentAdapter;
        static public DataTable DataBaseTable;

        // 사용자 언어에 따른 메시지 데이터 베이스를 연다.
        static public void CreateDataBase()
        {
            // Builds a path of the form AppPath\Lang_<SysLang>.mdb, so each language has its own
            // database file.
            string strConn = " Provider=Microsoft.Jet.OLEDB.4.0; Data Source =";
            strConn += DefineSymbol.AppPath;
            strConn += @"\Lang_" + DefineSymbol.SysLang + ".mdb ";

            DataBaseTable = new DataTable();
            AppCmdDBConn = new OleDbConnection(strConn);
            AppCmdDBConn.Open();

            // The adapters start with empty select text and share the one open connection.
            // GetDataBase supplies the query on each call.
            AppCmdHintAdapter = new OleDbDataAdapter("", AppCmdDBConn);
            DeviceDBAdapter = new OleDbDataAdapter("", AppCmdDBConn);
            ErrMsgAdapter = new OleDbDataAdapter("", AppCmdDBConn);
            NormalMsgAdapter = new OleDbDataAdapter("", AppCmdDBConn);
            AppUIAdapter = new OleDbDataAdapter("", AppCmdDBConn);
            DevCommentAdapter = new OleDbDataAdapter("", AppCmdDBConn);
        }

        static public void CloseDataBase()
        {
            AppCmdDBConn.Close();
            AppCmdHintAdapter.Dispose();
            NormalMsgAdapter.Dispose();
            ErrMsgAdapter.Dispose();
            DeviceDBAdapter.Dispose();
            DataBaseTable.Dispose();
            DevCommentAdapter.Dispose();
            AppUIAdapter.Dispose();
        }

        // 지정된 Adapter와 SQL 문에 기초해서 Data Table을 얻어낸다.
        static public DataTable GetDataBase(OleDbDataAdapter Adapter, string selectCmd)
        {
            // Any failure returns null, such as a closed connection or an unknown table. Callers
            // treat null as "no text" rather than an error.
            try
            {
                DataSet dataSet = new DataSet();
                Adapter.SelectCommand.CommandText = selectCmd;
                Adapter.Fill(dataSet, "Cmd");
                return dataSet.Tables["Cmd"];
            }
            catch (Exception)
            {
                return null;
            }
        }

        // 에러 코드에 대한 에러 메시지를 데이터 베이스로 부터 가져온다.
        static public string GetErrMessage(int nErrCode)
        {
            // The code is formatted as four upper-case hex digits, so 0x1A is queried as '001A'.
            string strQuery = string.Format("SELECT * FROM ErrorMsg Where ErrorCode = '{0:X4}'", nErrCode);
            DataTable dt = GetDataBase(ErrMsgAdapter, strQuery);
            if (dt == null)
            {
                return "";
            }

            // The prefix shows the code without padding, for example "[16#1A] ". The third column
            // of every matching row is then joined with CRLF. With no rows, only the prefix is
            // returned.
            string strMessage = string.Format("[16#{0:X}] ", nErrCode);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strMessage += dt.Rows[i][2].ToString();
                if (i != dt.Rows.Count - 1)
                {
                    strMessage += "\r\n";
                }
            }
            return strMessage;
        }

        // 일반적인 메시지를 데이터 베이스로 부터 가져온다
        static public string GetNormalMessage(int MID)
        {
            string strQuery = string.Format("SELECT Message FROM NormalMsg Where MID = {0}", MID);
            DataTable dt = GetDataBase(NormalMsgAdapter, strQuery);
            if (dt == null)
            {
                return "";
            }

            string strMessage = "";
            // Only the first matching row is used. No match gives "".
            if (dt.Rows.Count > 0)
                strMessage += dt.Rows[0][0].ToString();

            return strMessage;
        }

        // AppUI 메시지를 데이터 베이스로 부터 가져온다
        static public string GetAppUIMessage(int MID)
        {
            string strQuery = string.Format("SELECT uiText FROM AppUI Where uiID = {0}", MID);
            DataTable dt = GetDataBase(AppUIAdapter, strQuery);
            if (dt == null)
            {
                return "";
            }

            string strMessage = "";
            if (dt.Rows.Count > 0)
                strMessage += dt.Rows[0][0].ToString();

            return strMessage;
        }

        static public bool GetDevCommentTable(out Hashtable htDevComment)
        {
            htDevComment = null;
            string strQuery = string.Format("SELECT DevName, DevComment FROM DevComment");
            DataTable dt = GetDataBase(AppUIAdapter, strQuery);
            if (dt == null)
                return false;

            htDevComment = new Hashtable();
            foreach (DataRow dr in dt.Rows)
            {
                // Hashtable.Add throws on a duplicate or null DevName, and this method does not
                // catch it. "as string" turns a DBNull comment into null.
                htDevComment.Add(dr["DevName"] as string, dr["DevComment"] as string);
            }

            return true;
        }
    }
}
