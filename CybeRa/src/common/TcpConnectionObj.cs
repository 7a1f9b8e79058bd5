/*
 * Manages one client connection to a server whose kind comes from type (front, market, message or
 * inner market data), with a primary address and a backup address. The four gateway kinds connect
 * through a GateWatch; any other kind opens a TcpClient, connects asynchronously and keeps a chain
 * of async reads whose decoded text is passed to mainWin.do_ReceiveData on a serialized task
 * chain. When a connection fails, do_lostConnect or do_lostBackupConnect is chosen by
 * currentServer, applies the retry counters held on MainWindow, and either starts another connect
 * on the UI dispatcher or reports the failure. A heartbeat task started in the constructor sends a
 * kind-specific heartbeat once lastTime, which sends and receives keep refreshing, is older than
 * heartStepSeconds. connection_status, currentServer, lastTime and the two reconnect guards are
 * shared between the I/O callbacks, the heartbeat task and the UI thread without locking.
 */
using AuthCommon;
using CommonClassLib;
using CommonFunction;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace CybeRa.common
{
    public class TcpConnectionObj
    {
        /// <summary>
        /// Target of nearly every outcome: received data, connect success and failure reports,
        /// reconnect calls, the retry counters and the log sinks all live on this window object.
        /// </summary>
        public MainWindow mainWin;

        /// <summary>
        /// Taken from mainWin.gatewayErrorLog in the constructor, so it is set as soon as the
        /// object exists; most catch blocks here write to it.
        /// </summary>
        public AuthCommon.ZDLogger exceptionMsgLog;

        public string modalName = "交易客户端";
        public string className = "TcpConnectionObj";

        /// <summary>
        /// Chooses the branch in nearly every method; the four Constants kinds tested in do_Connect
        /// use the GateWatch path, and any other value uses the direct TcpClient path.
        /// </summary>
        public int type = Constants.TRADE_SERVER_FRONT;

        /// <summary>
        /// When true, loss handling goes to do_lostConnectOption, the heartbeat loop calls the
        /// option variant, ReceiveGateProcess uses the option handler, and a primary success in
        /// do_connect_Ok skips the status refresh and MainWindow counter resets.
        /// </summary>
        public bool isOptionMarketServerFlag = false;
        /// <summary>
        /// Passed with market success and failure reports and to
        /// do_ConnectMarketServerByExchangeCode, so a market connection can be reconnected for the
        /// same exchange.
        /// </summary>
        public string exchangeCode = "";

        /// <summary>
        /// The "ip:port" text of the address last attempted; it is written by the connect methods
        /// and read only in log messages.
        /// </summary>
        public string currServerIpPort = "";

        public string serverIP = "";
        public string serverPort = "";

        public string serverBackupIP = "";
        public string serverBackupPort = "";

        public int canReconnectNum = 2;
        public int reconnectedNum = 0;
        /// <summary>
        /// Delay unit before a retry: the front, inner and option paths multiply it by 1000 and the
        /// market paths by 100, so the value 2 gives 2000 ms and 200 ms respectively. Market and
        /// inner success handlers overwrite it with 2 and 3.
        /// </summary>
        public int reconnectedTimeStep = 2;

        public int canBackupReconnectNum = 2;
        /// <summary>
        /// Reset to 0 together with reconnectedNum on every successful connect; the retry limits
        /// actually checked live on mainWin.
        /// </summary>
        public int backupReconnectedNum = 0;

        /// <summary>
        /// Compared with Constants.TRADE_NETSTATUS_OK by the heartbeat loop, which sends nothing
        /// while it differs, and by syncReceive, which keeps looping until it matches.
        /// </summary>
        public string connection_status = Constants.TRADE_NETSTATUS_FAIL;
        /// <summary>
        /// Loop condition of the heartbeat task; shutDown clears it, and the loop notices on its
        /// next check, which comes at most about a second later.
        /// </summary>
        public bool needSendHeartBitFlag = true;
        /// <summary>
        /// Used only by the direct (non-gateway) path; do_Connect and do_Connect_Backup replace it
        /// when it is null or its socket is not connected.
        /// </summary>
        public TcpClient tcpClient = null;
        /// <summary>
        /// Socket read by the synchronous loop in onReceiveData; that loop closes it after a
        /// SocketException.
        /// </summary>
        public System.Net.Sockets.Socket receiveSocket = null;

        /// <summary>
        /// sendMsg forwards to this object with no check; it starts null here.
        /// </summary>
        public CommonClassLib.Connection connection = null;
        /// <summary>
        /// A new GateWatch is created and started on each gateway connect to primary or backup,
        /// SendData routes gateway traffic through it, and shutDown stops it and sets it to null.
        /// </summary>
        public GateWatch gateWatch
        {
            get;
            set;
        }

        /// <summary>
        /// onReceiveData loops and re-enters itself only while this is false; volatile makes a
        /// write from another thread visible to that loop without a lock.
        /// </summary>
        private volatile bool stopFlag = true;

        /// <summary>
        /// Holds the fixed 2048-byte buffer that syncReceive passes to Socket.Receive on each pass;
        /// the same buffer is reused, so its contents are overwritten by each receive.
        /// </summary>
        public NetPacketState networkState = new NetPacketState();

        /// <summary>
        /// Lets the direct-path connect methods block until their connect callback runs: they Reset
        /// it before BeginConnect and WaitOne after, and the callback Sets it as its first step.
        /// </summary>
        private ManualResetEvent allDone = new ManualResetEvent(false);

        /// <summary>
        /// Controls whether the read callbacks queue another BeginRead and whether a zero-length
        /// read counts as a lost connection; stop() clears it.
        /// </summary>
        public bool canReadWrite = true;

        /// <summary>
        /// Set to the primary or backup flag when a connect is started or completes; failure paths
        /// read it to pick do_lostConnect or do_lostBackupConnect.
        /// </summary>
        public int currentServer = 0;    //当前使用的服务器

        /// <summary>
        /// Re-entry guard for do_lostConnect: once set, further loss reports return early until
        /// do_connect_Ok clears it, so one outage triggers a single reconnect sequence.
        /// reconnecBackupFlag plays the same role for do_lostBackupConnect.
        /// </summary>
        public bool reconnecFlag = false;
        public bool reconnecBackupFlag = false;

        /// <summary>
        /// Wraps the stream of the connected TcpClient and holds its read and write buffers;
        /// created in the connect callbacks and needed by SendData's direct path and by
        /// syncReceive.
        /// </summary>
        public DataReadWrite dataReadWrite;

        /// <summary>
        /// The processing of the last chunk read. Each chunk's processing runs after it, so the
        /// chunks of one connection are handled one at a time in the order they arrive.
        /// </summary>
        private Task receiveTask = Task.CompletedTask;

        /// <summary>
        /// The heartbeat task is started as the last setup step, after the addresses are stored; it
        /// idles in one-second sleeps until a connection marks connection_status OK.
        /// </summary>
        public TcpConnectionObj(MainWindow maiwin, int type, string serverIP, string serverPort, string backupServerIP, string backupServerPort)
        {
            this.type = type;
            this.mainWin = maiwin;
            // mainWin is dereferenced here, so the constructor throws if it is null.
            this.exceptionMsgLog = mainWin.gatewayErrorLog;
            this.serverIP = serverIP;
            this.serverPort = serverPort;

            this.serverBackupIP = backupServerIP;
            this.serverBackupPort = backupServerPort;

            startSendHeartBitThread();

            if (this.type == Constants.TRADE_SERVER_FRONT)
            {

            }
        }

        //一条数据
        private void Socket_infoEvent(Connection sender, ClassLibrarySocket.NetInfoEventHandler e)
        {
            try
            {
                NetInfo info = e.EventArg;

                // Heartbeat replies are dropped here; any other message goes to the mainWin
                // handler for this connection's kind, and a kind with no branch is ignored.
                if (info.code == CommandCode.HEARTBIT)
                {
                    return;
                }

                //前台
                if (this.type == Constants.TRADE_SERVER_FRONT)
                {
                    mainWin.do_OneReceiveData(info);
                }
                //行情
                else if (this.type == Constants.TRADE_SERVER_MARKET)
                {
                    mainWin.do_OneReceiveMarketData(info);
                }
                //消息
                else if (this.type == Constants.TRADE_SERVER_MSG)
                {
                    mainWin.do_OneReceiveMSGData(info);
                }
            }
            catch (Exception se)
            {
                // Exceptions from the handlers are logged and not rethrown, so one bad message
                // does not reach the caller of the event.
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, se.TargetSite + se.Message + se.StackTrace + se.ToString());
            }
        }

        /// <summary>
        /// Any event code other than Connection.SUCCESS_CONNECT is treated as a lost connection;
        /// unlike do_connect_Fail, any currentServer value other than primary goes to the backup
        /// handler.
        /// </summary>
        private void Socket_ExceptionEvent(Connection sender, ExceptionEventHandler e)
        {
            try
            {
                string code = e.EventCode;

                if (code == Connection.SUCCESS_CONNECT)
                {

                }
                else
                {
                    if (currentServer == Constants.TRADE_SERVER_CURRENT_CONNETCTED_FALG_PRIMARY)
                    {
                        do_lostConnect();
                    }
                    else
                    {
                        do_lostBackupConnect();
                    }
                }

            }
            catch (Exception se)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, se.TargetSite + se.Message + se.StackTrace + se.ToString());
            }
        }

        /// <summary>
        /// Success handling for the gateway path: clears both reconnect guards and local counters,
        /// marks the status OK, resets the MainWindow counters for this kind, sets the heartbeat
        /// interval, then reports with a kind number (1 front, 2 market, 3 message, 4 inner market
        /// data).
        /// </summary>
        public void do_connect_Ok()
        {
            try
            {
                // The branch follows the server that do_Connect or do_Connect_Backup last
                // selected; a currentServer value matching neither flag changes nothing.
                if (currentServer == Constants.TRADE_SERVER_CURRENT_CONNETCTED_FALG_PRIMARY)
                {
                    reconnecBackupFlag = false;
                    reconnecFlag = false;

                    this.reconnectedNum = 0;
                    this.backupReconnectedNum = 0;

                    this.connection_status = Constants.TRADE_NETSTATUS_OK;

                    // An option market connection does not refresh the shared status display or
                    // the market counters, so it does not overwrite the state of the main market
                    // connection.
                    if (!this.isOptionMarketServerFlag)
                    {
                        mainWin.freshConnectStatus(type, Constants.TRADE_NETSTATUS_OK, true);
                    }

                    if (this.type == Constants.TRADE_SERVER_FRONT)
                    {
                        mainWin.frontServerFailNoticed = false;

                        // Re-enables automatic reconnects for the front server, which
                        // do_lostConnect checks before retrying; the counter resets give a fresh
                        // retry budget after each success.
                        mainWin.needReconnecFlag_FrontServer = true;
                        mainWin.reconnectedNum_Front = 0;
                        mainWin.backupReconnectedNum_Front = 0;

                        // A shorter 3 s heartbeat while mainWin is loading data, otherwise 10 s;
                        // see sendHeartBitInfo for how the interval is compared.
                        if (mainWin.loadDataFlag)
                        {
                            heartStepSeconds = 3;
                        }
                        else
                        {
                            heartStepSeconds = 10;
                        }

                        mainWin.do_connect_success(1, "");
                    }
                    else if (this.type == Constants.TRADE_SERVER_MARKET)
                    {
                        if (this.isOptionMarketServerFlag)
                        {
                            heartStepSeconds = 3;

                            mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "连接期权行情服务器成功！" + currServerIpPort);
                        }
                        else
                        {
                            mainWin.marketServerFailNoticed = false;

                            mainWin.needReconnecFlag_MarketServer = true;
                            mainWin.reconnectedNum_Market = 0;
                            mainWin.backupReconnectedNum_Market = 0;

                            // The main market connection gets the shortest interval, 1 s, and a
                            // retry step of 2, that is 200 ms in the market loss paths.
                            heartStepSeconds = 1;
                            reconnectedTimeStep = 2;

                            mainWin.do_connect_success(2, exchangeCode);
                        }
                    }
                    else if (this.type == Constants.TRADE_SERVER_MSG)
                    {
                        heartStepSeconds = 10;
                        mainWin.do_connect_success(3, "");
                    }
                    else if (this.type == Constants.TRADE_SERVER_INNER_MarketData)
                    {
                        // Inner market data uses a 3 s retry step; do_lostConnect sleeps 3000 ms
                        // before each of its retries.
                        reconnectedTimeStep = 3;
                        heartStepSeconds = 3;
                        mainWin.do_connect_success(4, "");
                    }
                }
                else if (currentServer == Constants.TRADE_SERVER_CURRENT_CONNETCTED_FALG_BACKUP)
                {
                    reconnecBackupFlag = false;
                    reconnecFlag = false;

                    this.reconnectedNum = 0;
                    this.backupReconnectedNum = 0;

                    this.connection_status = Constants.TRADE_NETSTATUS_OK;

                    // In the backup branch the status display is refreshed for every kind, and the
                    // inner market data kind gets no success report.
                    mainWin.freshConnectStatus(type, Constants.TRADE_NETSTATUS_OK, true);

                    if (this.type == Constants.TRADE_SERVER_FRONT)
                    {
                        mainWin.frontServerFailNoticed = false;

                        mainWin.needReconnecFlag_FrontServer = true;
                        mainWin.reconnectedNum_Front = 0;
                        mainWin.backupReconnectedNum_Front = 0;

                        if (mainWin.loadDataFlag)
                        {
                            heartStepSeconds = 3;
                        }
                        else
                        {
                            heartStepSeconds = 10;
                        }

                        mainWin.do_connect_success(1, "");
                    }
                    else if (this.type == Constants.TRADE_SERVER_MARKET)
                    {
                        mainWin.marketServerFailNoticed = false;

                        mainWin.needReconnecFlag_MarketServer = true;
                        mainWin.reconnectedNum_Market = 0;
                        mainWin.backupReconnectedNum_Market = 0;

                        heartStepSeconds = 1;
                        reconnectedTimeStep = 2;

                        mainWin.do_connect_success(2, exchangeCode);
                    }
                    else if (this.type == Constants.TRADE_SERVER_MSG)
                    {
                        heartStepSeconds = 10;
                        mainWin.do_connect_success(3, "");
                    }
                }

            }
            catch (Exception se)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, se.TargetSite + se.Message + se.StackTrace + se.ToString());
            }

        }

        /// <summary>
        /// Routes a reported connect failure to the handler for the server in use; when
        /// currentServer is neither flag nothing happens.
        /// </summary>
        public void do_connect_Fail()
        {
            try
            {
                if (currentServer == Constants.TRADE_SERVER_CURRENT_CONNETCTED_FALG_PRIMARY)
                {
                    do_lostConnect();
                }
                else if (currentServer == Constants.TRADE_SERVER_CURRENT_CONNETCTED_FALG_BACKUP)
                {
                    do_lostBackupConnect();
                }
            }
            catch (Exception se)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, se.TargetSite + se.Message + se.StackTrace + se.ToString());
            }
        }

        /// <summary>
        /// Starts a connection to the primary address. For gateway kinds it returns true as soon as
        /// GateWatch.start() returns, before the outcome is known; for other kinds it blocks until
        /// the connect callback has run. It returns false after an empty serverIP or an exception,
        /// each of which first triggers do_lostConnect.
        /// </summary>
        public bool do_Connect()
        {
            try
            {
                //通过GATEWAY服务的连接方式
                if (this.type == Constants.TRADE_SERVER_FRONT || this.type == Constants.TRADE_SERVER_MARKET || this.type == Constants.TRADE_SERVER_MSG || this.type == Constants.TRADE_SERVER_INNER_MarketData)
                {
                    // currentServer is set before the watcher starts so that any failure reported
                    // during or after start is routed to the primary loss handler.
                    currentServer = Constants.TRADE_SERVER_CURRENT_CONNETCTED_FALG_PRIMARY;
                    currServerIpPort = serverIP + ":" + serverPort;

                    gateWatch = new GateWatch(exceptionMsgLog, serverIP, serverPort, this);
                    gateWatch.start();

                    if (this.type == Constants.TRADE_SERVER_FRONT)
                    {
                        mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "开始连接前置服务器！" + currServerIpPort);
                    }
                    else if (this.type == Constants.TRADE_SERVER_MARKET)
                    {
                        mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "开始连接行情服务器！" + currServerIpPort);
                    }
                    else if (this.type == Constants.TRADE_SERVER_MSG)
                    {
                        mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "开始连接消息服务器！" + currServerIpPort);
                    }
                    else if (this.type == Constants.TRADE_SERVER_INNER_MarketData)
                    {
                        mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "开始连接内盘行情服务器！" + currServerIpPort);
                    }
                }
                else //不通过GATEWAY的连接方式
                {
                    // A new client is made only when there is none or its socket is not connected;
                    // an already connected client is left alone and the method returns true.
                    if (tcpClient == null || tcpClient.Client == null || (tcpClient.Client != null && !tcpClient.Client.Connected))
                    {
                        // An empty primary address is handled as a lost connection right away, so
                        // the retry logic runs instead of a parse error.
                        if (Utils.isNull(serverIP))
                        {
                            do_lostConnect();
                            return false;
                        }
                        tcpClient = null;
                        tcpClient = new TcpClient(AddressFamily.InterNetwork);

                        // IPAddress.Parse takes only a literal address; a host name throws
                        // FormatException, which the catch below turns into do_lostConnect and
                        // false.
                        IPAddress pAddress = IPAddress.Parse(serverIP);
                        IPEndPoint endPoint = new IPEndPoint(pAddress, Utils.PaseInt(serverPort));

                        AsyncCallback connectCallBack = new AsyncCallback(ConnectCallBack);
                        //Invoke Asynchronous CallBack 
                        allDone.Reset();

                        currServerIpPort = serverIP + ":" + serverPort;
                        mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "开始连接消息服务器！" + currServerIpPort);
                        tcpClient.BeginConnect(pAddress, Utils.PaseInt(serverPort), connectCallBack, tcpClient);
                        // The callback sets allDone before EndConnect, so this wait also ends when
                        // the connect fails; the failure is then handled inside the callback.
                        allDone.WaitOne();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
                do_lostConnect();
                return false;
            }
        }

        /// <summary>
        /// Completes a direct-path connect to the primary. EndConnect throws if the connect failed,
        /// which leads to do_lostConnect; on success it resets counters, records the primary as
        /// current, reports success and starts the read chain.
        /// </summary>
        private void ConnectCallBack(IAsyncResult iar)
        {
            try
            {
                // Signalled first so that do_Connect, blocked in WaitOne, resumes whatever the
                // outcome of EndConnect.
                allDone.Set();

                System.Net.Sockets.TcpClient client = (System.Net.Sockets.TcpClient)iar.AsyncState;

                client.EndConnect(iar);
                // Nagle's algorithm stays enabled and the socket receive buffer is set to 512
                // bytes.
                client.NoDelay = false;
                client.ReceiveBufferSize = 512;

                this.reconnectedNum = 0;
                this.backupReconnectedNum = 0;

                currentServer = Constants.TRADE_SERVER_CURRENT_CONNETCTED_FALG_PRIMARY;
                connection_status = Constants.TRADE_NETSTATUS_OK;

                // A fresh DataReadWrite over the new client; SendData and the read chain use it
                // from here on.
                dataReadWrite = new DataReadWrite(client);

                mainWin.freshConnectStatus(type, Constants.TRADE_NETSTATUS_OK, true);

                if (this.type == Constants.TRADE_SERVER_FRONT)
                {
                    mainWin.frontServerFailNoticed = false;

                    mainWin.reconnectedNum_Front = 0;
                    mainWin.backupReconnectedNum_Front = 0;

                    if (mainWin.loadDataFlag)
                    {
                        heartStepSeconds = 3;
                    }
                    else
                    {
                        heartStepSeconds = 10;
                    }

                    mainWin.do_connect_success(1, "");
                }
                else if (this.type == Constants.TRADE_SERVER_MARKET)
                {
                    mainWin.marketServerFailNoticed = false;

                    mainWin.reconnectedNum_Market = 0;
                    mainWin.backupReconnectedNum_Market = 0;

                    // Unlike the gateway success path, a direct market connection uses a 3 s
                    // heartbeat interval.
                    heartStepSeconds = 3;
                    mainWin.do_connect_success(2, exchangeCode);
                }
                else if (this.type == Constants.TRADE_SERVER_MSG)
                {
                    mainWin.do_connect_success(3, "");
                }

                if (this.type == Constants.TRADE_SERVER_FRONT)
                {
                    if (mainWin.login == null && mainWin.hasLogin)
                    {
                    }
                }

                // Queues the first asynchronous read; ReadCallBack queues each following one, so
                // at most one read is pending on the stream at a time.
                if (canReadWrite)
                {
                    //从网络流里读出返回来的数据
                    dataReadWrite.InitReadArray();
                    dataReadWrite.ns.BeginRead(dataReadWrite.read, 0, dataReadWrite.read.Length, new AsyncCallback(ReadCallBack), dataReadWrite);
                }

            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
                do_lostConnect();
            }
        }

        /// <summary>
        /// Synchronous receive loop over receiveSocket. syncReceive returns only by timeout (never
        /// with the 0 passed here) or by a caught ObjectDisposedException; a SocketException or
        /// other error is logged, a SocketException also closes the socket, and the method calls
        /// itself again while stopFlag is false.
        /// </summary>
        private void onReceiveData()
        {
            try
            {
                while (!stopFlag)
                {
                    byte[] datagramReceived = this.syncReceive(receiveSocket, 0);
                }
            }
            catch (System.Net.Sockets.SocketException s)
            {
                // SocketException occurred.  This could be due to cable pulled from
                // the card, remote end reset connection, or other errors.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, s.StackTrace);
                try
                {
                    // Closing can throw as well, so it has its own try and the outer handler can
                    // still reach the restart below.
                    receiveSocket.Close();
                }
                catch (Exception sse)
                {
                    exceptionMsgLog.log(LogLevel.SYSTEMERROR, sse.TargetSite + sse.Message + sse.StackTrace + sse.ToString());
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
            if (!stopFlag) this.onReceiveData();
        }

        /// <summary>
        /// Polls socket for up to 3 s at a time and hands each decoded chunk to
        /// mainWin.do_ReceiveData in arrival order. A timeout of 0 means no time limit. A
        /// zero-length receive, meaning the peer closed, is turned into a SocketException with
        /// ConnectionReset so the caller's error handling runs. The method returns null on every
        /// path.
        /// </summary>
        private byte[] syncReceive(Socket socket, int timeout)
        {
            try
            {
                DateTime start = DateTime.Now.ToLocalTime();

                while (true)
                {
                    // With no socket or a status other than OK the loop re-checks at once without
                    // waiting.
                    if (socket == null || connection_status != Constants.TRADE_NETSTATUS_OK)
                    {
                        continue;
                    }
                    // Poll takes microseconds: 3,000,000 µs is 3 s. It returns true when data is
                    // waiting or the connection was closed, and the zero-length check below tells
                    // the two apart.
                    if (socket.Poll(3000000, SelectMode.SelectRead)) //微秒 //3000000 3秒
                    {
                        //处理断开1
                        int len = socket.Receive(networkState.readBuffer);
                        if (len == 0)
                        {
                            throw new SocketException(Convert.ToInt32(SocketError.ConnectionReset));
                        }
                        // Points the DataReadWrite read buffer at the buffer just filled, so
                        // ReturnAllString(len) decodes the len bytes received, e.g. the first 120
                        // bytes of the 2048-byte array.
                        dataReadWrite.read = networkState.readBuffer;
                        string tmp= dataReadWrite.ReturnAllString(len);
                        if (this.type == Constants.TRADE_SERVER_FRONT)
                            mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, tmp);
                        if (!Utils.isNull(tmp))
                        {
                            // The received text is handed to a pool task so that reading is not
                            // held up by processing. Each task runs after the previous chunk's.
                            receiveTask = receiveTask.ContinueWith(t => mainWin.do_ReceiveData(dataReadWrite, tmp, type));
                        }
                    }
                    else
                    {
                        //处理断开2
                        if ((timeout != 0) && (DateTime.Now.Subtract(start).TotalMilliseconds > timeout))
                        {
                            // Reached only when timeout is non-zero and that many milliseconds
                            // have passed since the call began without data; with 0 the loop
                            // continues.
                            break;
                        }
                    }
                }
            }
            catch (ObjectDisposedException ode)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ode.StackTrace);
            }
            catch (Exception e)
            {
                // Rethrowing passes SocketException and other errors up to onReceiveData, which
                // decides whether to close the socket.
                throw e;
            }

            return null;
        }

        /// <summary>
        /// Forwards to connection, so this fails if connection has not been assigned.
        /// </summary>
        public void sendMsg(byte[] data)
        {
            connection.sendMsg(data);
        }

        /// <summary>
        /// Completion of one asynchronous read on the primary: decodes the bytes, queues their
        /// processing behind the earlier chunks, then queues the next read while canReadWrite is
        /// set. A zero-byte read means the remote side closed, which is a lost connection unless
        /// stop() was called. An exception is logged and no further read is queued.
        /// </summary>
        private void ReadCallBack(IAsyncResult iar)
        {
            try
            {
                DataReadWrite datareadwritetmp = (DataReadWrite)iar.AsyncState;
                int recieved = 0;//接受消息的长度

                recieved = datareadwritetmp.ns.EndRead(iar);
                // Any positive count refreshes lastTime below, even when the decoded text is
                // empty, so the heartbeat timer runs from the last bytes received.
                if (recieved > 0)
                {
                    string tmp = datareadwritetmp.ReturnAllString(recieved);
                    if (!Utils.isNull(tmp))
                    {
                        if (this.type == Constants.TRADE_SERVER_FRONT)
                        {
                            // For the front server a heartbeat is sent through mainWin on each
                            // non-empty chunk before the chunk is queued for processing.
                            mainWin.sendHeartBitMessage();
                            // ContinueWith with no options runs the next step whether the previous
                            // one completed, faulted or was cancelled, so an exception in one
                            // chunk's processing does not stop later chunks.
                            receiveTask = receiveTask.ContinueWith(t => mainWin.do_ReceiveData(datareadwritetmp, tmp, type));
                        }
                        else if (this.type == Constants.TRADE_SERVER_MARKET)
                        {
                            receiveTask = receiveTask.ContinueWith(t => mainWin.do_ReceiveData(datareadwritetmp, tmp, type));
                        }
                        else if (this.type == Constants.TRADE_SERVER_MSG)
                        {
                            // For the message server a HEARTBIT NetInfo is sent back through
                            // SendData on each non-empty chunk; a send failure there starts loss
                            // handling.
                            NetInfo heartbitinfo = new NetInfo();
                            heartbitinfo.code = CommandCode.HEARTBIT;
                            SendData(heartbitinfo);

                            receiveTask = receiveTask.ContinueWith(t => mainWin.do_ReceiveData(datareadwritetmp, tmp, type));
                        }
                    }
                    lastTime = new TimeSpan(System.DateTime.Now.ToLocalTime().Ticks);
                }
                else
                {
                    // With canReadWrite cleared by stop(), a closed stream ends the chain without
                    // a reconnect.
                    if (canReadWrite)
                    {
                        do_lostConnect();
                    }
                    return;
                }

                // canReadWrite is cleared by stop(), which ends the chain of reads; a closed or
                // failed stream ends it too.
                if (canReadWrite)
                {
                    //如果关闭，不能继续读取
                    //如果没关闭，继续设置一个异步回调读取网络流里的数据
                    datareadwritetmp.InitReadArray();
                    datareadwritetmp.ns.BeginRead(datareadwritetmp.read, 0, datareadwritetmp.read.Length, new AsyncCallback(ReadCallBack), datareadwritetmp);
                }

            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }


        /// <summary>
        /// Handles loss of the primary server. It does nothing while the window is closing, diverts
        /// option market servers, and uses reconnecFlag so that one outage starts at most one
        /// sequence. The front and market kinds retry until MainWindow's counter reaches its limit
        /// and then report failure; the message kind only reports; inner market data always retries
        /// after a delay.
        /// </summary>
        public void do_lostConnect()
        {
            try
            {
                if (mainWin.isClosing)
                    return;

                if (this.isOptionMarketServerFlag)
                {
                    this.do_lostConnectOption();
                    return;
                }

                mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "连接断开reconnecFlag=" + reconnecFlag);

                if (reconnecFlag)
                {
                    return;
                }
                // The guard stays set when this method returns; it is cleared in do_connect_Ok or
                // do_lostConnectOption, so loss reports arriving before the next success return
                // early.
                reconnecFlag = true;

                mainWin.freshConnectStatus(type, Constants.TRADE_NETSTATUS_FAIL, true, exchangeCode);

                if (this.type == Constants.TRADE_SERVER_FRONT)
                {
                    // While the inner login window is in use, the failure is shown on that window
                    // and its login button is enabled again, and no reconnect is tried.
                    if (mainWin.loginInner != null && MainWindow.InnerLoginFlag)
                    {
                        mainWin.Dispatcher.Invoke(new Action(() =>
                        {

                            mainWin.loginInner.displayErrorMsg("外盘交易服务器连接失败！不能进入系统！");
                            mainWin.loginInner.button_Login.IsEnabled = true;                            
                        }));
                        return;
                    }

                    // During data loading, or when front reconnects are turned off, the connection
                    // is marked failed and reported without a retry.
                    if (mainWin.loadDataFlag)
                    {
                        this.connection_status = Constants.TRADE_NETSTATUS_FAIL;
                        mainWin.do_connect_fail(1, "", true);
                        return;
                    }

                    if (!mainWin.needReconnecFlag_FrontServer)
                    {
                        this.connection_status = Constants.TRADE_NETSTATUS_FAIL;
                        mainWin.do_connect_fail(1, "", true);
                        return;
                    }

                    // Worked case: with reconnectedNum_Front at 0 and a limit of 2, this sleeps
                    // reconnectedTimeStep × 1000 ms (2000 ms with step 2), raises the counter to 1
                    // and reconnects; once the counter equals the limit the else branch reports
                    // the failure instead.
                    if (mainWin.reconnectedNum_Front < mainWin.canReconnectNum_Front)
                    {
                        // The sleep runs on the thread that reported the loss, such as a read or
                        // send callback, and holds that thread for the whole delay.
                        Thread.Sleep(reconnectedTimeStep * 1000);

                        // Tells mainWin that trading data must be reloaded after the reconnect.
                        mainWin.needReloadTradeData = true;

                        mainWin.reconnectedNum_Front++;
                        mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "前置服务器第" + mainWin.reconnectedNum_Front + "次重连！" + currServerIpPort);
                        // Dispatcher.Invoke runs the reconnect on the UI thread and waits for it
                        // to return before this method continues.
                        mainWin.Dispatcher.Invoke(new Action(() =>
                        {
                            mainWin.do_ConnectFrontServer();

                        }));
                    }
                    else
                    {
                        // Both branches report failure with kind 1; the first also sets
                        // connection_status to FAIL, which stops the heartbeat loop from sending.
                        if (this.connection_status == Constants.TRADE_NETSTATUS_OK)
                        {
                            this.connection_status = Constants.TRADE_NETSTATUS_FAIL;
                            mainWin.do_connect_fail(1, "", true);
                        }
                        else
                        {
                            mainWin.do_connect_fail(1, "", true);
                        }
                    }
                }
                else if (this.type == Constants.TRADE_SERVER_MARKET)
                {
                    if (!mainWin.needReconnecFlag_MarketServer)
                    {
                        this.connection_status = Constants.TRADE_NETSTATUS_FAIL;
                        mainWin.do_connect_fail(2, "", true);
                        return;
                    }

                    if (mainWin.reconnectedNum_Market < mainWin.canReconnectNum_Market)
                    {
                        // The market delay uses a 100 ms unit: with step 2 it waits 200 ms before
                        // reconnecting for the same exchangeCode.
                        Thread.Sleep(reconnectedTimeStep * 100);

                        mainWin.reconnectedNum_Market++;
                        mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "行情服务器第" + mainWin.reconnectedNum_Market + "次重连！" + currServerIpPort);
                        mainWin.Dispatcher.Invoke(new Action(() =>
                        {
                            mainWin.do_ConnectMarketServerByExchangeCode(exchangeCode);

                        }));
                    }
                    else
                    {
                        if (this.connection_status == Constants.TRADE_NETSTATUS_OK)
                        {
                            this.connection_status = Constants.TRADE_NETSTATUS_FAIL;
                            mainWin.do_connect_fail(2, exchangeCode, true);
                        }
                        else
                        {
                            mainWin.do_connect_fail(2, exchangeCode, true);
                        }
                    }
                }
                else if (this.type == Constants.TRADE_SERVER_MSG)
                {
                    // The message server gets no retry here; the failure is reported with false as
                    // the last argument, unlike the true passed for the other kinds.
                    mainWin.do_connect_fail(3, "", false);
                }
                else if (this.type == Constants.TRADE_SERVER_INNER_MarketData)
                {
                    // Inner market data has no counter: every loss marks the status failed, waits
                    // reconnectedTimeStep seconds and asks mainWin to reconnect.
                    this.connection_status = Constants.TRADE_NETSTATUS_FAIL;
                    Thread.Sleep(reconnectedTimeStep * 1000);
                    mainWin.do_connectMarketServerInner("", "", "", "");
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// Reconnect loop for the option market server with no attempt limit: it waits
        /// reconnectedTimeStep seconds, reconnects on the UI thread and then clears reconnecFlag so
        /// the next loss starts another attempt.
        /// </summary>
        public void do_lostConnectOption()
        {
            try
            {
                if (mainWin.isClosing)
                    return;

                if (reconnecFlag)
                {
                    return;
                }
                reconnecFlag = true;

                Thread.Sleep(reconnectedTimeStep * 1000);

                mainWin.Dispatcher.Invoke(new Action(() =>
                {
                    mainWin.do_ConnectMarketServerOption();

                }));
                // This counter only numbers the attempts in the log; nothing here compares it with
                // a limit.
                this.reconnectedNum++;
                mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "期权行情服务器第" + reconnectedNum + "次重连！" + currServerIpPort);
                reconnecFlag = false;
            }
            catch (Exception e)
            {
                // The guard is also cleared on an exception, so a failed attempt does not block
                // later ones.
                reconnecFlag = false;
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// Mirror of do_Connect for the backup address. Its gateway path covers the front, market
        /// and message kinds; the inner market data kind goes down the direct TcpClient path here.
        /// </summary>
        public bool do_Connect_Backup()
        {
            try
            {
                //通过GATEWAY服务的连接方式
                if (this.type == Constants.TRADE_SERVER_FRONT || this.type == Constants.TRADE_SERVER_MARKET || this.type == Constants.TRADE_SERVER_MSG)
                {
                    // Marking the backup as current before starting makes later failures go to
                    // do_lostBackupConnect.
                    currentServer = Constants.TRADE_SERVER_CURRENT_CONNETCTED_FALG_BACKUP;
                    currServerIpPort = serverBackupIP + ":" + serverBackupPort;
                    gateWatch = new GateWatch(exceptionMsgLog, serverBackupIP, serverBackupPort, this);
                    gateWatch.start();

                    if (this.type == Constants.TRADE_SERVER_FRONT)
                    {
                        mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "开始连接前置服务器！" + currServerIpPort);
                    }
                    else if (this.type == Constants.TRADE_SERVER_MARKET)
                    {
                        mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "开始连接行情服务器！" + currServerIpPort);
                    }
                    else if (this.type == Constants.TRADE_SERVER_MSG)
                    {
                        mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "开始连接消息服务器！" + currServerIpPort);
                    }
                }
                else //不通过GATEWAY的连接方式
                {
                    if (tcpClient == null || tcpClient.Client == null || (tcpClient.Client != null && !tcpClient.Client.Connected))
                    {
                        // An empty backup address is handled as a lost backup connection, whose
                        // handler may fall back to the primary.
                        if (Utils.isNull(serverBackupIP))
                        {
                            do_lostBackupConnect();
                            return false;
                        }
                        tcpClient = null;
                        tcpClient = new TcpClient(AddressFamily.InterNetwork);

                        IPAddress pAddress = IPAddress.Parse(serverBackupIP);
                        IPEndPoint endPoint = new IPEndPoint(pAddress, Utils.PaseInt(serverBackupPort));

                        AsyncCallback connectCallBack = new AsyncCallback(ConnectBackupCallBack);
                        //Invoke Asynchronous CallBack 
                        allDone.Reset();

                        currServerIpPort = serverBackupIP + ":" + serverBackupPort;
                        mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "开始连接备份消息服务器！" + currServerIpPort);
                        tcpClient.BeginConnect(pAddress, Utils.PaseInt(serverBackupPort), connectCallBack, tcpClient);
                        allDone.WaitOne();
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
                do_lostBackupConnect();
                return false;
            }
        }

        /// <summary>
        /// Completes a direct-path connect to the backup address; it matches ConnectCallBack except
        /// that it records the backup as current, falls back to do_lostBackupConnect on failure and
        /// chains reads through ReadBackupCallBack.
        /// </summary>
        private void ConnectBackupCallBack(IAsyncResult iar)
        {
            try
            {
                // Set first so do_Connect_Backup stops waiting whether or not EndConnect succeeds.
                allDone.Set();

                System.Net.Sockets.TcpClient client = (System.Net.Sockets.TcpClient)iar.AsyncState;
                client.EndConnect(iar);

                client.NoDelay = false;
                client.ReceiveBufferSize = 512;

                this.reconnectedNum = 0;
                this.backupReconnectedNum = 0;

                currentServer = Constants.TRADE_SERVER_CURRENT_CONNETCTED_FALG_BACKUP;
                connection_status = Constants.TRADE_NETSTATUS_OK;

                dataReadWrite = new DataReadWrite(client);

                mainWin.freshConnectStatus(type, Constants.TRADE_NETSTATUS_OK, true);

                if (this.type == Constants.TRADE_SERVER_FRONT)
                {
                    mainWin.frontServerFailNoticed = false;

                    mainWin.reconnectedNum_Front = 0;
                    mainWin.backupReconnectedNum_Front = 0;

                    if (mainWin.loadDataFlag)
                    {
                        heartStepSeconds = 3;
                    }
                    else
                    {
                        heartStepSeconds = 10;
                    }

                    mainWin.do_connect_success(1, "");
                }
                else if (this.type == Constants.TRADE_SERVER_MARKET)
                {
                    mainWin.marketServerFailNoticed = false;

                    mainWin.reconnectedNum_Market = 0;
                    mainWin.backupReconnectedNum_Market = 0;

                    heartStepSeconds = 3;
                    mainWin.do_connect_success(2, exchangeCode);
                }
                else if (this.type == Constants.TRADE_SERVER_MSG)
                {
                    mainWin.do_connect_success(3, "");
                }

                if (this.type == Constants.TRADE_SERVER_FRONT)
                {
                    if (mainWin.login == null && mainWin.hasLogin)
                    {
                    }
                }

                if (canReadWrite)
                {
                    //从网络流里读出返回来的数据
                    dataReadWrite.InitReadArray();
                    // Reads from this connection continue through ReadBackupCallBack, so a
                    // zero-length read is routed to the backup loss handler.
                    dataReadWrite.ns.BeginRead(dataReadWrite.read, 0, dataReadWrite.read.Length, new AsyncCallback(ReadBackupCallBack), dataReadWrite);
                }
                

            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
                do_lostBackupConnect();
            }
        }


        /// <summary>
        /// Backup counterpart of ReadCallBack. Here the message kind sends no heartbeat reply
        /// before queuing the chunk, while the front kind still sends one through mainWin.
        /// </summary>
        private void ReadBackupCallBack(IAsyncResult iar)
        {
            try
            {
                DataReadWrite datareadwritetmp = (DataReadWrite)iar.AsyncState;
                int recieved = 0;//接受消息的长度
                recieved = datareadwritetmp.ns.EndRead(iar);
                if (recieved > 0)
                {
                    if (this.type == Constants.TRADE_SERVER_FRONT)
                    {
                    }
                    string tmp = datareadwritetmp.ReturnAllString(recieved);
                    if (!Utils.isNull(tmp))
                    {
                        if (this.type == Constants.TRADE_SERVER_FRONT)
                        {
                            mainWin.sendHeartBitMessage();

                            receiveTask = receiveTask.ContinueWith(t => mainWin.do_ReceiveData(datareadwritetmp, tmp, type));
                        }
                        else if (this.type == Constants.TRADE_SERVER_MARKET)
                        {
                            receiveTask = receiveTask.ContinueWith(t => mainWin.do_ReceiveData(datareadwritetmp, tmp, type));
                        }
                        else if (this.type == Constants.TRADE_SERVER_MSG)
                        {
                            receiveTask = receiveTask.ContinueWith(t => mainWin.do_ReceiveData(datareadwritetmp, tmp, type));
                        }
                    }
                    // Refreshed on any positive byte count so the heartbeat timer counts from the
                    // last data received.
                    lastTime = new TimeSpan(System.DateTime.Now.ToLocalTime().Ticks);
                }
                else
                {
                    // A closed stream starts backup loss handling only while reading is still
                    // enabled; after stop() the chain just ends.
                    if (canReadWrite)
                    {
                        do_lostBackupConnect();
                    }
                    return;
                }

                if (canReadWrite)
                {
                    //如果关闭，不能继续读取
                    //如果没关闭，继续设置一个异步回调读取网络流里的数据
                    datareadwritetmp.InitReadArray();
                    datareadwritetmp.ns.BeginRead(datareadwritetmp.read, 0, datareadwritetmp.read.Length, new AsyncCallback(ReadBackupCallBack), datareadwritetmp);
                }

            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }


        /// <summary>
        /// Handles loss of the backup server, guarded by reconnecBackupFlag. For front and market,
        /// attempts go to the backup until its MainWindow counter reaches its limit, then to the
        /// primary until that counter reaches its own limit, and after that the failure is
        /// reported.
        /// </summary>
        public void do_lostBackupConnect()
        {
            try
            {
                if (reconnecBackupFlag)
                {
                    return;
                }
                reconnecBackupFlag = true;

                mainWin.freshConnectStatus(type, Constants.TRADE_NETSTATUS_FAIL, true);

                if (this.type == Constants.TRADE_SERVER_FRONT)
                {
                    if (mainWin.loadDataFlag)
                    {
                        this.connection_status = Constants.TRADE_NETSTATUS_FAIL;
                        mainWin.do_connect_fail(1, "", true);
                        return;
                    }

                    if (!mainWin.needReconnecFlag_FrontServer)
                    {
                        this.connection_status = Constants.TRADE_NETSTATUS_FAIL;
                        mainWin.do_connect_fail(1, "", true);
                        return;
                    }

                    // Worked case: with backupReconnectedNum_Front equal to
                    // canBackupReconnectNum_Front the backup is skipped, and if
                    // reconnectedNum_Front is below canReconnectNum_Front the primary is tried
                    // after reconnectedTimeStep × 1000 ms.
                    if (mainWin.backupReconnectedNum_Front < mainWin.canBackupReconnectNum_Front)
                    {
                        Thread.Sleep(reconnectedTimeStep * 1000);

                        mainWin.needReloadTradeData = true;

                        mainWin.backupReconnectedNum_Front++;
                        mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "备份前置服务器第" + mainWin.backupReconnectedNum_Front + "次重连！" + currServerIpPort);
                        mainWin.Dispatcher.Invoke(new Action(() =>
                        {
                            mainWin.do_ConnectFrontServerBackup();

                        }));
                    }
                    else
                    {
                        // The primary counter here is the same one do_lostConnect uses, so
                        // attempts made from either handler count against one limit.
                        if (mainWin.reconnectedNum_Front < mainWin.canReconnectNum_Front)
                        {
                            Thread.Sleep(reconnectedTimeStep * 1000);

                            mainWin.needReloadTradeData = true;

                            mainWin.reconnectedNum_Front++;
                            mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "前置服务器第" + mainWin.reconnectedNum_Front + "次重连！" + currServerIpPort);
                            mainWin.Dispatcher.Invoke(new Action(() =>
                            {
                                mainWin.do_ConnectFrontServer();

                            }));
                        }
                        else
                        {
                            if (this.connection_status == Constants.TRADE_NETSTATUS_OK)
                            {
                                this.connection_status = Constants.TRADE_NETSTATUS_FAIL;
                                mainWin.do_connect_fail(1, "", true);
                            }
                            else
                            {
                                mainWin.do_connect_fail(1, "", true);
                            }                            
                        }
                    }
                }
                else if (this.type == Constants.TRADE_SERVER_MARKET)
                {
                    if (!mainWin.needReconnecFlag_MarketServer)
                    {
                        this.connection_status = Constants.TRADE_NETSTATUS_FAIL;
                        mainWin.do_connect_fail(2, "", true);
                        return;
                    }

                    if (mainWin.backupReconnectedNum_Market < mainWin.canBackupReconnectNum_Market)
                    {
                        // Market backup retries wait reconnectedTimeStep × 100 ms, 200 ms with
                        // step 2.
                        Thread.Sleep(reconnectedTimeStep * 100);

                        mainWin.backupReconnectedNum_Market++;
                        mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "备份行情服务器第" + mainWin.backupReconnectedNum_Market + "次重连！" + currServerIpPort);
                        mainWin.Dispatcher.Invoke(new Action(() =>
                        {
                            mainWin.do_ConnectMarketServerBackup();

                        }));
                    }
                    else
                    {
                        if (mainWin.reconnectedNum_Market < mainWin.canReconnectNum_Market)
                        {
                            Thread.Sleep(reconnectedTimeStep * 100);

                            mainWin.reconnectedNum_Market++;
                            mainWin.errorMsgLog.log(LogLevel.SYSTEMERROR, "行情服务器第" + mainWin.reconnectedNum_Market + "次重连！" + currServerIpPort);
                            mainWin.Dispatcher.Invoke(new Action(() =>
                            {
                                // The fallback to the primary market server calls
                                // do_ConnectMarketServer, not the exchange-specific method that
                                // do_lostConnect uses.
                                mainWin.do_ConnectMarketServer();

                            }));
                        }
                        else
                        {
                            if (this.connection_status == Constants.TRADE_NETSTATUS_OK)
                            {
                                this.connection_status = Constants.TRADE_NETSTATUS_FAIL;
                                mainWin.do_connect_fail(2, exchangeCode, true);
                            }
                            else
                            {
                                mainWin.do_connect_fail(2, exchangeCode, true);
                            }
                        }
                    }
                }
                else if (this.type == Constants.TRADE_SERVER_MSG)
                {
                    // As on the primary, a lost message server connection is reported with no
                    // retry.
                    mainWin.do_connect_fail(3, "", false);
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// Sends one NetInfo and returns true when the send was started. Gateway kinds go through
        /// gateWatch; when gateWatch is null nothing is sent and true is still returned. Other
        /// kinds write the serialized text to the stream asynchronously. On an exception mainWin is
        /// notified, the request is logged unless it is a heartbeat, loss handling starts for the
        /// current server, and false is returned.
        /// </summary>
        public bool SendData(NetInfo obj)
        {
            
            try
            {
                if (this.type == Constants.TRADE_SERVER_FRONT || this.type == Constants.TRADE_SERVER_MARKET || this.type == Constants.TRADE_SERVER_MSG|| this.type == Constants.TRADE_SERVER_INNER_MarketData)
                {
                    if (gateWatch != null)
                    {
                        if (obj.code == CommandCode.MoneyApply)
                        {
                            // Both branches pass the message to GateWatch.sendMsg2.
                            gateWatch.sendMsg2(obj);
                        }
                        else
                        {
                            gateWatch.sendMsg2(obj);
                        }
                        lastTime = new TimeSpan(System.DateTime.Now.ToLocalTime().Ticks);
                    }
                }
                else
                {
                    // The serialized bytes are stored in dataReadWrite.write, the buffer passed to
                    // BeginWrite; the write finishes in SendCallBack, and a failure there starts
                    // loss handling too.
                    dataReadWrite.write = CommonFunction.CommonFunction.ObjectStringToBytes(obj.MyToString());
                    dataReadWrite.ns.BeginWrite(dataReadWrite.write, 0, dataReadWrite.write.Length, new AsyncCallback(SendCallBack), dataReadWrite);
                    dataReadWrite.ns.Flush();

                    // Heartbeats are kept out of the request log so that periodic traffic does not
                    // flood it.
                    if (obj.code != CommandCode.HEARTBIT)
                    {
                        mainWin.requestInfoLog.log(LogLevel.SYSTEMERROR, "发送请求的内容：" + obj.MyToString());
                    }
                }
                // Every successful send refreshes lastTime, so the heartbeat loop stays quiet
                // while requests are flowing.
                lastTime = new TimeSpan(System.DateTime.Now.ToLocalTime().Ticks);
                return true;
            }
            catch (Exception e)
            {
                mainWin.do_sendDataException(obj);
                if (obj.code != CommandCode.HEARTBIT)
                {
                    exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString() + ";发送请求失败的内容：" + obj.MyToString());
                }
                if (currentServer == Constants.TRADE_SERVER_CURRENT_CONNETCTED_FALG_PRIMARY)
                {
                    do_lostConnect();
                }
                else if (currentServer == Constants.TRADE_SERVER_CURRENT_CONNETCTED_FALG_BACKUP)
                {
                    do_lostBackupConnect();
                }
                return false;
            }
        }

        /// <summary>
        /// Finishes an asynchronous write; if EndWrite throws, the error is logged and loss
        /// handling starts for whichever server currentServer names.
        /// </summary>
        public void SendCallBack(IAsyncResult iar)
        {
            try
            {
                DataReadWrite datareadwritetmp = (DataReadWrite)iar.AsyncState;
                datareadwritetmp.ns.EndWrite(iar);
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
                if (currentServer == Constants.TRADE_SERVER_CURRENT_CONNETCTED_FALG_PRIMARY)
                {
                    do_lostConnect();
                }
                else if (currentServer == Constants.TRADE_SERVER_CURRENT_CONNETCTED_FALG_BACKUP)
                {
                    do_lostBackupConnect();
                }
            }
        }

        /// <summary>
        /// Ends the read chain: a read already pending still completes, but the callback then
        /// neither queues another read nor treats a zero-length read as a lost connection.
        /// </summary>
        public void stop()
        {
            canReadWrite = false;
        }

        /// <summary>
        /// Full teardown: stops reads, ends the heartbeat loop, shuts down and disposes the
        /// direct-path socket when it is connected, and stops the gateway watcher. An exception in
        /// any step is logged and the steps after it are skipped.
        /// </summary>
        public void shutDown()
        {
            try
            {
                stop();
                needSendHeartBitFlag = false;
                if (this.tcpClient != null && this.tcpClient.Client.Connected)
                {
                    tcpClient.Client.Shutdown(SocketShutdown.Both);
                    tcpClient.Client.Dispose();
                    dataReadWrite = null;
                    tcpClient.Client = null;
                    tcpClient = null;
                }

                if (gateWatch != null)
                {
                    gateWatch.stop();
                    gateWatch = null;
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// new Task plus Start runs sendHeartBitInfo on a thread-pool thread, which its loop keeps
        /// busy until needSendHeartBitFlag is cleared.
        /// </summary>
        public void startSendHeartBitThread()
        {
            try
            {
                Task task = new Task(() => sendHeartBitInfo());
                task.Start();               
            }
            catch (Exception e)
            {
                // Failures to start the task go to mainWin through logException, not to
                // exceptionMsgLog.
                logException(e);
            }
        }
        /// <summary>
        /// Local time stored as a TimeSpan of ticks; sends and receives overwrite it, and the
        /// heartbeat loop measures the time since then. As a field initializer it is set before the
        /// constructor body starts the heartbeat task.
        /// </summary>
        private TimeSpan lastTime = new TimeSpan(System.DateTime.Now.ToLocalTime().Ticks);
        /// <summary>
        /// Default of 30 s until a successful connect sets a kind-specific interval.
        /// </summary>
        private int heartStepSeconds = 30;

        /// <summary>
        /// The try block is empty; the call's only effect is to clear queueOnDoingFlag in finally.
        /// </summary>
        private void analyData()
        {
            try
            {

            }
            catch (Exception se)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, se.TargetSite + se.Message + se.StackTrace + se.ToString());
            }
            finally
            {
                queueOnDoingFlag = false;
            }
        }

        public bool queueOnDoingFlag = false;

        //发心跳包的线程
        private void sendHeartBitInfo()
        {
            // Heartbeat loop: while the status is OK it compares the seconds since lastTime with
            // heartStepSeconds and sends the heartbeat for this kind once the gap is larger;
            // otherwise it sleeps for 1 s. A non-OK status also sleeps 1 s, so the loop keeps
            // running across reconnects.
            while (needSendHeartBitFlag)
            {
                try
                {
                    if (connection_status.Equals(Constants.TRADE_NETSTATUS_OK))
                    {
                        TimeSpan nt = new TimeSpan(System.DateTime.Now.ToLocalTime().Ticks);
                        //差的总秒
                        int intervalSencs = (int)(nt.Subtract(lastTime).Duration().TotalSeconds);
                        // Duration() keeps the gap positive and the cast truncates to whole
                        // seconds, and the comparison is strict: with heartStepSeconds 10, a gap
                        // of 10.9 s gives 10 and waits, while 11.2 s gives 11 and sends.
                        if (intervalSencs > heartStepSeconds)
                        {
                            if (this.type == Constants.TRADE_SERVER_FRONT)
                            {
                                mainWin.sendHeartBitMessage();
                            }
                            else if (this.type == Constants.TRADE_SERVER_MARKET)
                            {
                                if (this.isOptionMarketServerFlag)
                                {
                                    mainWin.sendHeartBitMessage_MarketOption();
                                }
                                else
                                {
                                    mainWin.sendHeartBitMessage_Market();
                                }
                            }
                            else if (this.type == Constants.TRADE_SERVER_MSG)
                            {
                                mainWin.sendHeartBitMessage_Msg();
                            }
                            else if (this.type == Constants.TRADE_SERVER_INNER_MarketData)
                            {
                                mainWin.sendHeartBitMessage_MarketInner();
                            }
                            // Resetting after the send means the next pass sees a small gap and
                            // sleeps, so at most one heartbeat is sent per interval even if the
                            // send did not refresh lastTime.
                            lastTime = new TimeSpan(System.DateTime.Now.ToLocalTime().Ticks);
                        }
                        else
                        {
                            Thread.Sleep(1000);
                        }
                    }
                    else
                    {
                        Thread.Sleep(1000);
                    }
                }
                catch (Exception e)
                {
                    // An exception is logged and the loop goes straight to its next pass without
                    // the one-second sleep.
                    exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
                }
            }
        }
        //一条数据
        public void ReceiveGateProcess(object obj)
        {
            // The cast is outside the try, so an argument that is not a NetInfo throws to the
            // caller instead of being logged here.
            NetInfo info = (NetInfo)obj;
            try
            {

                //前台
                if (this.type == Constants.TRADE_SERVER_FRONT)
                {
                    mainWin.do_OneReceiveData(info);
                }
                //行情
                else if (this.type == Constants.TRADE_SERVER_MARKET)
                {
                    // The option flag splits the market kind: option quotes and ordinary quotes go
                    // to separate mainWin handlers.
                    if (this.isOptionMarketServerFlag)
                    {
                        mainWin.do_OneReceiveMarketDataOption(info);
                    }
                    else
                    {
                        mainWin.do_OneReceiveMarketData(info);
                    }
                }
                //消息
                else if (this.type == Constants.TRADE_SERVER_MSG)
                {
                    mainWin.do_OneReceiveMSGData(info);
                }
                else if (this.type == Constants.TRADE_SERVER_INNER_MarketData)
                {
                    mainWin.do_OneReceiveMarketDataInner(info);
                }
                // lastTime is refreshed only after the handler returns without an exception, so
                // incoming gateway messages also postpone the next heartbeat.
                lastTime = new TimeSpan(System.DateTime.Now.ToLocalTime().Ticks);

            }
            catch (ZDException e)
            {
                // ZDException and other exceptions are logged the same way, at IMPORTANT level
                // with the message text first, so a failing message can be found in the log.
                exceptionMsgLog.log(LogLevel.IMPORTANT, info.MyToString() + e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.IMPORTANT, info.MyToString() + e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// Holds the buffer that syncReceive fills; one instance per connection is made at
        /// construction and reused for every receive.
        /// </summary>
        public class NetPacketState
        {
            public byte[] readBuffer = new byte[2048]; //---2048	2k 做为每次分批次 读取TCP网络流 的数据块 缓存

            public NetPacketState()
            {
            }

        }

        /// <summary>
        /// Forwards to mainWin.logException when a window is present; any exception thrown while
        /// logging is caught and dropped, so calling this cannot itself throw.
        /// </summary>
        public void logException(Exception ex)
        {
            try
            {
                if (mainWin != null)
                {
                    mainWin.logException(ex);
                }
            }
            catch (Exception e)
            {
                string str = e.ToString();
            }
        }
    }
}
