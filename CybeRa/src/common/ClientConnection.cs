/*
 * Connection subclass that records the server address, port and error-log callback. Only the
 * longer constructor allocates the read and write buffers, sized as requested; the shorter one
 * leaves read and write untouched.
 */
namespace CybeRa.common
{
    using CommonClassLib;
    using System.Net.Sockets;

    public class ClientConnection : Connection
    {
        public MainWindow mainWin;

        public TcpConnectionObj tcpObj;

        public int type = 0;

        public ClientConnection(string serverIp, int serverPort, WriteLog errorLog)
        {
            serverIP = serverIp;
            this.serverPort = serverPort;
            exceptionMsgLog = errorLog;
        }

        public ClientConnection(string serverIp, int serverPort, int receiveBufferSize, int sendBufferSize, WriteLog errorLog)
        {
            serverIP = serverIp;
            this.serverPort = serverPort;
            exceptionMsgLog = errorLog;
            read = new byte[receiveBufferSize];
            write = new byte[sendBufferSize];
        }
    }
}
