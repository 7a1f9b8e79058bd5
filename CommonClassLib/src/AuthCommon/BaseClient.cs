/*
 * Shares three pieces of state between the caller's thread and one receive thread per start call:
 * the running flag, receiveSocket and networkState. run publishes receiveSocket for sendMsg only
 * after Connect succeeds. stop clears running before it closes the socket, so the exception this
 * causes in Receive is not reported. Both callbacks run on the receive thread.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using CommonClassLib;

namespace AuthCommon
{
    /// <summary>
    /// 网关客户端基类：start 后在后台线程连接服务器并一直接收，
    /// 收到的字节由 networkState.networkParser 切成整条报文，逐条交给 onMsgReady；
    /// 连上和断开都通过 onConnectStateChange 通知，断开时的文字含 "Connection to Server broken"。
    /// </summary>
    public abstract class BaseClient
    {
        /// <summary>
        /// 接收状态：接收缓存和报文解析器
        /// </summary>
        public class NetState
        {
            /// <summary>
            /// Reused for every Receive, so one read gives at most 8192 bytes; the parser copies
            /// them out before the next read overwrites them.
            /// </summary>
            public byte[] readBuffer = new byte[8192];
            /// <summary>
            /// Keeps half messages between reads, so it belongs to one connection at a time; run
            /// resets it on each connect.
            /// </summary>
            public NetInfoParserV2 networkParser = new NetInfoParserV2();
        }

        protected ZDLogger logger;
        public string serverIP;
        public string serverPort;
        /// <summary>
        /// 当前连接的 socket，连上之后才有值
        /// </summary>
        public Socket receiveSocket = null;
        public NetState networkState = new NetState();

        /// <summary>
        /// volatile because stop writes it on the caller's thread while run reads it on the receive
        /// thread.
        /// </summary>
        private volatile bool running = false;
        /// <summary>
        /// Makes sendMsg run one Send at a time on the shared socket.
        /// </summary>
        private object sendLock = new object();

        public BaseClient(ZDLogger logger, string serverIP, string strPort)
        {
            this.logger = logger;
            this.serverIP = serverIP;
            this.serverPort = strPort;
        }

        /// <summary>
        /// 连接状态变化：连上或断开
        /// </summary>
        public abstract void onConnectStateChange(string state);

        /// <summary>
        /// 收到一条完整报文（含 8 字节报头）
        /// </summary>
        public abstract void onMsgReady(byte[] rawMsg);

        /// <summary>
        /// 开始连接，立即返回，结果由 onConnectStateChange 通知
        /// </summary>
        public void start()
        {
            // Set before the thread starts so the loop in run sees true on its first check.
            running = true;
            Thread th = new Thread(new ThreadStart(run));
            th.IsBackground = true;
            th.Start();
        }

        /// <summary>
        /// 停止接收并关闭连接，之后不再通知断开
        /// </summary>
        public void stop()
        {
            running = false;
            closeSocket(receiveSocket);
        }

        /// <summary>
        /// 发送一条已经组好的报文，未连接时抛出异常
        /// </summary>
        public void sendMsg(byte[] data)
        {
            lock (sendLock)
            {
                receiveSocket.Send(data);
            }
        }

        private void run()
        {
            Socket socket = null;
            try
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Turns off Nagle's algorithm so small request messages go out at once instead of
                // being held back for batching.
                socket.NoDelay = true;
                // The port text is parsed only here; a bad value throws inside the try and is
                // reported the same way as a lost connection.
                socket.Connect(serverIP, int.Parse(serverPort));
                // Assigned only after Connect returns, so sendMsg never reaches a socket that is
                // still connecting.
                receiveSocket = socket;
                // Drops any half message left from an earlier connection so it is not joined to
                // the new stream.
                networkState.networkParser.reset();
                onConnectStateChange("Connected to Server " + serverIP + ":" + serverPort);

                while (running)
                {
                    int len = socket.Receive(networkState.readBuffer);
                    // 收到 0 字节表示对方已关闭连接
                    if (len == 0)
                    {
                        // Thrown so that a close by the peer goes through the same log-and-notify
                        // path as any other failure.
                        throw new SocketException((int)SocketError.ConnectionReset);
                    }
                    foreach (byte[] msg in networkState.networkParser.parse(networkState.readBuffer, len))
                    {
                        // An exception from onMsgReady also reaches the catch below and ends the
                        // connection as broken.
                        onMsgReady(msg);
                    }
                }
            }
            catch (Exception e)
            {
                // 主动 stop 之后的异常是关闭 socket 引起的，不算断开
                if (running)
                {
                    if (logger != null)
                    {
                        logger.log(LogLevel.SYSTEMERROR, "BaseClient|run|" + serverIP + ":" + serverPort + "|" + e.ToString());
                    }
                    onConnectStateChange("Connection to Server broken! " + e.Message);
                }
            }
            finally
            {
                closeSocket(socket);
            }
        }

        private void closeSocket(Socket socket)
        {
            if (socket == null)
            {
                return;
            }
            try
            {
                socket.Close();
            }
            catch (Exception e)
            {
                // Errors from Close are swallowed so that neither stop nor the finally block in
                // run throws.
                e.ToString();
            }
        }
    }
}
