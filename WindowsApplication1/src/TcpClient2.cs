/*
 * Connects a TCP client to a host and port on a short-lived background thread so that the caller's
 * wait is bounded by a timeout, then sends and receives byte buffers through its stream in blocks
 * of at most 1024 bytes. Open starts TcpConnect, waits with Join, aborts the thread and turns
 * ConnectState into true, a TimeoutException or the exception the thread stored; only on success
 * does it take the stream and set its timeouts. Read and Write need that stream. Close releases
 * the thread, stream and client and resets the state.
 */
namespace WindowsApplication1
{
    using System;
    using System.Net.Sockets;
    using System.Threading;

    internal class TcpClient2
    {
        //-------------------------------------------------
        // メンバ変数
        //-------------------------------------------------
  
        // 接続ホスト名
        private string HostName;

        // 接続ポート番号
        private int PortNo;

        // クライアントオブジェクト.
        private TcpClient tcpClient = null;

        // クライアントオブジェクト.
        private NetworkStream tcpStream = null;

        // クライアントオブジェクト
        private Thread threadClient = null;

        // 受信タイムアウト（ミリ秒単位）
        public int TcpReadTimeOut = 3000;

        // 送信タイムアウト（ミリ秒単位）
        public int TcpWriteTimeOut = 3000;

        // 接続状態
        private enum CONNECT_STATE { FAIL, FAIL_TIMEOUT, OK };

        /// <summary>
        /// Written by the connect thread and read by Open after its wait ends.
        /// </summary>
        private CONNECT_STATE ConnectState;

        // 接続例外情報
        private Exception ConnectException;

        //-------------------------------------------------
        // コンストラクタ
        //-------------------------------------------------
        public TcpClient2()
        {
            ConnectState = CONNECT_STATE.FAIL;
        }

        //-------------------------------------------------
        // 接続処理（内部専用）
        //-------------------------------------------------
        protected void TcpConnect()
        {
            try
            {
                // Set as the thread begins, so if the wait ends while the TcpClient constructor is
                // still connecting, Open sees FAIL_TIMEOUT.
                ConnectState = CONNECT_STATE.FAIL_TIMEOUT;
                // The constructor resolves the host and connects before it returns, so this is
                // where the thread blocks.
                tcpClient = new TcpClient(HostName, PortNo);
                ConnectState = CONNECT_STATE.OK;
                ConnectException = null;
            }
            catch(Exception ex)
            {
                // A failed connect leaves FAIL and the exception for Open to rethrow; a null host
                // name gives an ArgumentNullException, which Open turns into false.
                ConnectState = CONNECT_STATE.FAIL;
                ConnectException = ex;
            }
        }

        //-------------------------------------------------
        // 接続OPEN状態チェック
        //-------------------------------------------------
        public bool IsOpen()
        {
            if (tcpClient == null)
            {
                return false;
            }

            // Connected reflects the last socket operation, so it can stay true after the peer has
            // gone until a read or write fails.
            if (tcpClient.Connected == false)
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
            // Released in order: the connect thread, then the stream, then the client.
            if (threadClient != null)
            {
                threadClient.Abort();
                threadClient = null;
            }
            if (tcpStream != null)
            {
                tcpStream.Close();
                tcpStream = null;
            }
            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
            }
            ConnectException = null;
                ConnectState = CONNECT_STATE.FAIL;
        }

        //-------------------------------------------------
        // 接続処理.
        //-------------------------------------------------
        public bool Open(string strHostName, int nPortNum, int nTimeOut)
        {
            try
            {
                // The guard checks the client object, not IsOpen, so even a client whose
                // connection has dropped blocks a new Open until Close.
                if (threadClient != null || tcpClient != null)
                {
                    // 切断してから接続しなおしてください.
                    return false;
                }

                if (threadClient == null)
                {
                    // 接続処理をクライアント要求スレッドに依頼すると
                    // 接続が完了するまで処理が戻ってこない為
                    // 接続だけはスレッドを作成する
                    HostName = strHostName;
                    PortNo = nPortNum;
                    threadClient = new Thread(new ThreadStart(TcpConnect));
                    if (threadClient == null)
                    {
                        return false;
                    }
                    // A background thread does not keep the process alive if the connect never
                    // returns.
                    threadClient.IsBackground = true;
                    threadClient.Start();
                }

                // スレッドの終了またはタイムアウトまで待つ.
                threadClient.Join(nTimeOut);

                // スレッド強制終了.
                threadClient.Abort();

                // Join waits up to nTimeOut milliseconds, and the thread is then aborted whether
                // or not it finished, so the state read here is whatever it had reached.
                if (ConnectState == CONNECT_STATE.OK)
                {
                    // The stream is fetched only after a successful connect; Read and Write return
                    // false while it is null.
                    tcpStream = tcpClient.GetStream();
                    if (tcpStream == null)
                    {
                        tcpClient.Close();
                        tcpClient = null;
                        return false;
                    }
                    // Timeouts are copied from the public fields here, so later changes to them
                    // apply only to the next Open.
                    tcpStream.ReadTimeout = TcpReadTimeOut;
                    tcpStream.WriteTimeout = TcpWriteTimeOut;
                    return true;
                }
                else if (ConnectState == CONNECT_STATE.FAIL_TIMEOUT)
                {
                    // For example, with nTimeOut 1000 and no connection made within 1000 ms, the
                    // caller gets a TimeoutException naming the host and port.
                    throw new System.TimeoutException(string.Format("Timeout for connection to {0}:{1}", strHostName, nPortNum));
                }
                else
                {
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
        // TCP送信
        //-------------------------------------------------
        public bool Write(byte[] byteData, int nDataSize)
        {
            int nSize = 0, nSendSize = nDataSize;

            // 送信対象が有効かチェック
            if (tcpStream == null)
            {
                return false;
            }
            while (nSendSize > 0)
            {
                // Blocks of at most 1024 bytes: 3000 bytes go out as 1024, 1024 and 952 at offsets
                // 0, 1024 and 2048.
                nSize = nSendSize;
                if(nSize>1024)
                    nSize = 1024;

                try
                {
                    // 送信可能かチェック
                    if (tcpStream.CanWrite)
                    {
                        // A 10 ms pause comes before every block.
                        Thread.Sleep(10);
                        tcpStream.Write(byteData, nDataSize - nSendSize, nSize);
                        nSendSize -= nSize;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // 強制切断時は例外が発生する可能性があるが・・・
                    string msg = ex.ToString();
                    // A failed write returns false without closing, unlike Read, so the client and
                    // stream stay set.
                    return false;
                }
            }
            return true;
        }

        //-------------------------------------------------
        // TCP受信
        //-------------------------------------------------      
        public bool Read(byte[] byteData, int nDataSize)
        {
            // nRemainSize counts the bytes still missing; each read writes into byteData at offset
            // nDataSize - nRemainSize.
            int nSize = 0, nRecvSize = 0, nRemainSize = nDataSize;

            // 受信対象が有効かチェック
            if (tcpStream == null)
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
                    // 受信可能かチェック
                    if (tcpStream.CanRead)
                    {
                        // A return of 0 (peer closed) leaves nRemainSize unchanged. The check
                        // below then ends the loop, and the call returns false.
                        nSize = tcpStream.Read(byteData, nDataSize - nRemainSize, nRecvSize);
                        nRemainSize -= nSize;

                        // データ分割受信時のデータ間隔を調整
                        if (nRemainSize > 0)
                        {
                            // The 2 ms pause comes only between pieces, not after the last one.
                            Thread.Sleep(2);
                        }

                        // Stops only when the peer has closed. A reply that arrives in pieces is
                        // waited for, each piece up to TcpReadTimeOut.
                        if (nSize == 0)
                        {
                            // 継続して受信可能なデータが無ければループを抜ける.
                            break;
                        }
                    }
                    else
                    {
                        // If the stream cannot be read, the loop ends with bytes still missing and
                        // the call returns false.
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // 強制切断時は例外が発生する可能性があるが・・・
                    string msg = ex.ToString();
                    // An exception, a read timeout included, closes the whole client, so later
                    // Read and Write calls return false until Open succeeds again.
                    Close();
                    return false;
                }
            }

            // For example, asking for 10 bytes when the peer sends 6 and then closes leaves 4
            // missing and returns false.
            if (nRemainSize != 0)
                return false;
            return true;
        }
    }
}
