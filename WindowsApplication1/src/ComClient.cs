/*
 * Opens a serial port on a short-lived background thread so that the caller's wait is bounded by a
 * timeout, then moves byte buffers over that port in blocks of at most 1024 bytes. Open stores the
 * port name, starts ComConnect, waits with Join, aborts the thread and turns ConnectState into
 * true, a TimeoutException or the exception the thread stored. Read and Write need a port left
 * open by Open, and they close everything on any exception. Close aborts any connect thread,
 * closes the port and resets the state, after which Open may be called again.
 */
namespace WindowsApplication1
{
    using System;
    using System.IO.Ports;
    using System.Threading;

    internal class ComClient
    {
        // クライアントオブジェクト
        private Thread threadClient;

        // 接続状態
        private enum CONNECT_STATE {FAIL, FAIL_TIMEOUT, OK}

        /// <summary>
        /// Set to FAIL_TIMEOUT by Open before the connect thread starts, written by that thread
        /// (the exception first) and read by Open after Join and Abort, so it reports whatever
        /// stage the thread had reached when the wait ended; an aborted thread leaves it.
        /// </summary>
        private CONNECT_STATE ConnectState;

        // 接続例外情報
        private Exception ConnectException;

        // クライアントオブジェクト.
        private SerialPort comClient = null;

        // 受信タイムアウト（ミリ秒単位）
        public int ComReadTimeOut = 3000;

        // 送信タイムアウト（ミリ秒単位）
        public int ComWriteTimeOut = 3000;

        // ポート番号
        string ComPort = "COM1";


        //-------------------------------------------------
        // コンストラクタ
        //-------------------------------------------------
        public ComClient()
        {
            // Until an Open succeeds, the state reports failure.
            ConnectState = CONNECT_STATE.FAIL;
        }

        //-------------------------------------------------
        // 接続処理（内部専用）
        //-------------------------------------------------
        protected void ComConnect()
        {
            try
            {
                // Each attempt builds a new SerialPort for the name that Open stored, replacing
                // the previous reference.
                comClient = new SerialPort(ComPort);
                comClient.Open();

                // The else branch covers only a port whose Open call returns without the port
                // reporting itself open; failures that throw go to the catch blocks below.
                if (comClient.IsOpen)
                {
                    ConnectState = CONNECT_STATE.OK;
                    ConnectException = null;
                }
                else
                {
                    ConnectState = CONNECT_STATE.FAIL;
                }
            }
            catch (System.IO.IOException ex)
            {
                // The exception is kept so that Open, seeing FAIL, can rethrow it to its caller.
                ConnectException = ex;
                ConnectState = CONNECT_STATE.FAIL;
            }
            catch (ThreadAbortException)
            {
                // Aborted by Open once its wait ended: FAIL_TIMEOUT stands, and a port opened
                // after that is closed again.
                if (ConnectState != CONNECT_STATE.OK && comClient != null)
                {
                    comClient.Close();
                }
            }
            catch (Exception ex)
            {
                // Any other exception is stored the same way; an ArgumentNullException stored here
                // becomes a false return from Open instead of being thrown.
                ConnectException = ex;
                ConnectState = CONNECT_STATE.FAIL;
            }
        }

        //-------------------------------------------------
        // 接続OPEN状態チェック
        //-------------------------------------------------
        public bool IsOpen()
        {
            // Only the port object is checked, not ConnectState, so this is true from the moment
            // the connect thread has opened the port.
            if (comClient == null)
            {
                return false;
            }

            if (comClient.IsOpen == false)
            {
                return false;
            }

            return true;
        }

        //-------------------------------------------------
        // 切断処理
        //-------------------------------------------------
        public void Close()
        {
            // The connect thread is aborted before the port is closed, so an attempt still in
            // progress is ended first.
            try
            {
                if (threadClient != null)
                {
                    threadClient.Abort();
                    threadClient = null;
                }
                if (comClient != null)
                {
                    comClient.Close();
                    comClient = null;
                }
            }
            catch (Exception ex)
            {
                // 強制切断時は例外が発生する可能性があるが・・・
                string msg = ex.ToString();
            }
            finally
            {
                // Runs even when closing throws, so after any Close the state is FAIL and no old
                // exception is left for a later Open to rethrow.
                ConnectException = null;
                ConnectState = CONNECT_STATE.FAIL;
            }
        }

        //-------------------------------------------------
        // 接続処理.
        //-------------------------------------------------
        public bool Open(string strPortName, int nTimeOut)
        {
            try
            {
                // A second Open without a Close in between returns false instead of starting
                // another connect thread or opening the port again.
                if (threadClient != null || IsOpen())
                {
                    // 切断してから接続しなおしてください.
                    return false;
                }

                // Always entered, because the guard above returns when a thread is already set.
                if (threadClient == null)
                {
                    // 接続処理をクライアント要求スレッドに依頼すると
                    // 接続が完了するまで処理が戻ってこない為
                    // 接続だけはスレッドを作成する
                    ComPort = strPortName;
                    // Set before the thread starts, so that a thread still opening (or not yet
                    // started) when the Join times out leaves FAIL_TIMEOUT, which is turned into
                    // a TimeoutException below.
                    ConnectState = CONNECT_STATE.FAIL_TIMEOUT;
                    threadClient = new Thread(new ThreadStart(ComConnect));
                    if (threadClient == null)
                    {
                        return false;
                    }
                    // A background thread does not keep the process alive if opening the port
                    // never returns.
                    threadClient.IsBackground = true;
                    threadClient.Start();
                }

                // スレッドの終了またはタイムアウトまで待つ.
                threadClient.Join(nTimeOut);

                // スレッド強制終了.
                threadClient.Abort();

                // Join waits up to nTimeOut milliseconds, and the thread is then aborted whether
                // or not it finished, so the state read here is whatever it had reached. The
                // port's read and write timeouts are copied from the public fields only on this
                // path, so a later change to those fields takes effect only on the next Open.
                if (ConnectState == CONNECT_STATE.OK)
                {
                    comClient.ReadTimeout = ComReadTimeOut;
                    comClient.WriteTimeout = ComWriteTimeOut;
                    return true;
                }
                else if (ConnectState == CONNECT_STATE.FAIL_TIMEOUT)
                {
                    // For example, with nTimeOut 500 and the port still opening after 500 ms, the
                    // state is still FAIL_TIMEOUT and the caller gets a TimeoutException naming
                    // the port.
                    throw new System.TimeoutException(string.Format("Timeout for connection to {0}", strPortName));
                }
                else
                {
                    // FAIL means the thread stored the exception it caught, and that exception is
                    // rethrown here unchanged.
                    throw ConnectException;
                }
            }
            catch (ArgumentNullException)
            {
                // An ArgumentNullException rethrown above ends as false rather than reaching the
                // caller.
                return false;
            }
            finally
            {
                // スレッドに null を代入して変数を解放する.
                threadClient = null;
            }
        }

        //-------------------------------------------------
        // ｼﾘｱﾙﾎﾟｰﾄ送信
        //-------------------------------------------------
        public bool Write(byte[] byteData, int nDataSize)
        {
            // nSendSize counts the bytes not yet sent; a size of zero or less skips the loop and
            // returns true whenever the port is open.
            int nSize = 0, nSendSize = nDataSize;

            // 送信対象が有効かチェック
            if (comClient == null)
            {
                return false;
            }

            if (comClient.IsOpen == false)
            {
                return false;
            }


            // Each pass sends at most 1024 bytes, starting at the first unsent byte: 2500 bytes go
            // out as 1024 at offset 0, 1024 at offset 1024 and 452 at offset 2048.
            while (nSendSize > 0)
            {
                nSize = nSendSize;
                if(nSize>1024)
                    nSize = 1024;

                try
                {
                    // A 10 ms pause comes before every block, so a large buffer costs at least 10
                    // ms per 1024 bytes in waiting alone.
                    Thread.Sleep(10);
                    comClient.Write(byteData, nDataSize - nSendSize, nSize);
                    nSendSize -= nSize;
                }
                catch (Exception ex)
                {
                    // 強制切断時は例外が発生する可能性があるが・・・
                    string msg = ex.ToString();
                    // On a failed block the whole client is closed, so later Read and Write calls
                    // return false until Open succeeds again; blocks already sent stay sent.
                    Close();
                    return false;
                }
            }
            return true;
        }

        //-------------------------------------------------
        // ｼﾘｱﾙﾎﾟｰﾄ受信
        //-------------------------------------------------
        public bool Read(byte[] byteData, int nDataSize)
        {
            // nRemainSize counts the bytes still to receive; each read fills byteData from offset
            // nDataSize - nRemainSize.
            int nSize = 0, nRecvSize = 0, nRemainSize = nDataSize;

            // 受信対象が有効かチェック
            if (comClient == null)
            {
                return false;
            }

            if (comClient.IsOpen == false)
            {
                return false;
            }

            while (nRemainSize > 0)
            {
                nRecvSize = nRemainSize;
                if(nRecvSize > 1024)
                    nRecvSize = 1024;

                try
                {
                        // データ分割受信時のデータ間隔を調整
                        Thread.Sleep(2);

                        // SerialPort.Read can return fewer bytes than asked, so the loop keeps
                        // reading until all nDataSize bytes are in; a piece that does not arrive
                        // within the port's read timeout raises an exception, handled below.
                        nSize = comClient.Read(byteData, nDataSize - nRemainSize, nRecvSize);
                        nRemainSize -= nSize;
                }
                catch (Exception ex)
                {
                    // 強制切断時は例外が発生する可能性があるが・・・
                    string msg = ex.ToString();
                    // Any failure, a timeout included, closes the client and returns false; bytes
                    // already copied into byteData stay there.
                    Close();
                    return false;
                }
            }

            // With a positive size this is reached only after every byte was read, so it returns
            // true; a negative size skips the loop and returns false, and zero returns true.
            if(nRemainSize != 0)
                return false;
            return true;
        }
    }
}
