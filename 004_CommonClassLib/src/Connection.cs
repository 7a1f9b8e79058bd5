using System;
using System.Net.Sockets;

namespace CommonClassLib
{
    /// <summary>
    /// 一条到服务器的连接，发送已组好包的数据
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// 连接成功的事件码，见 ExceptionEventHandler.EventCode
        /// </summary>
        public const string SUCCESS_CONNECT = "SUCCESS_CONNECT";

        private TcpClient client;

        public Connection(TcpClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// 同步发送，连接断开时抛出异常
        /// </summary>
        public void sendMsg(byte[] data)
        {
            client.GetStream().Write(data, 0, data.Length);
        }
    }
}
