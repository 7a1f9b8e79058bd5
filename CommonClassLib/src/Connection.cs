/*
 * Sends pre-built byte packets to serverIP:serverPort. sendMsg creates the TcpClient on first use
 * and replaces it whenever it reports that it is not connected. Failures are logged to
 * exceptionMsgLog when that is set, and then rethrown.
 */
using System;
using System.Net.Sockets;

namespace CommonClassLib
{
    /// <summary>
    /// 到服务器的一条连接：服务器地址、收发缓存和错误日志，发送已组好包的数据。
    /// 第一次发送时才连接服务器。
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// 连接成功的事件码，见 ExceptionEventHandler.EventCode
        /// </summary>
        public const string SUCCESS_CONNECT = "SUCCESS_CONNECT";

        public string serverIP;
        public int serverPort;
        public WriteLog exceptionMsgLog;
        public byte[] read = new byte[2048];
        public byte[] write = new byte[2048];

        private TcpClient client = null;

        /// <summary>
        /// 同步发送，未连接时先连接 serverIP:serverPort；出错时写日志并抛出异常
        /// </summary>
        public void sendMsg(byte[] data)
        {
            try
            {
                // TcpClient.Connected reflects the last I/O, so a close by the peer is noticed
                // only when a write fails. The next call then builds a new client and connects
                // again.
                if (client == null || !client.Connected)
                {
                    client = new TcpClient(AddressFamily.InterNetwork);
                    client.Connect(serverIP, serverPort);
                }
                client.GetStream().Write(data, 0, data.Length);
            }
            catch (Exception e)
            {
                if (exceptionMsgLog != null)
                {
                    exceptionMsgLog.log(LogLevel.SYSTEMERROR, "Connection|sendMsg|" + serverIP + ":" + serverPort + "|" + e.ToString());
                }
                // A bare throw keeps the original stack trace, so the caller still sees the real
                // failure after it is logged.
                throw;
            }
        }
    }
}
