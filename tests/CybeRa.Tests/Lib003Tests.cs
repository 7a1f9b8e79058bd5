/*
 * Checks ClassLibrarySocket against a loopback TcpListener. TelnoRioClientSocket must frame what
 * it sends and cut received bytes into one infoEvent per frame, even when frames arrive joined or
 * split. It reports status on sysInfoEvent, reconnects after the server closes and gives up when
 * nothing listens. NetInfoPool's push and pop rules are checked too. The handlers feed
 * BlockingCollections, so the test thread can wait with a timeout for events raised while the
 * client reads.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ClassLibrarySocket;
using CommonClassLib;
using Xunit;

namespace CybeRa.Tests
{
    public class Lib003Tests
    {
        /// <summary>
        /// The LEN value counts the chars of MyToString, not its UTF-8 bytes. Frame b carries
        /// non-ASCII text, so the client must count the same way to accept it.
        /// </summary>
        static string Frame(NetInfo info)
        {
            return "{(LEN:" + info.MyToString().Length + ")" + info.MyToString() + "}";
        }

        [Fact]
        public void TelnoRioClientSocket_SendsFrameAndHandsOnReceivedMessages()
        {
            // Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            BlockingCollection<string> received = new BlockingCollection<string>();
            BlockingCollection<string> sys = new BlockingCollection<string>();

            TelnoRioClientSocket client = new TelnoRioClientSocket("127.0.0.1", port);
            client.infoEvent += (s, e) => received.Add(e.EventArg.code + "|" + e.EventArg.infoT);
            client.sysInfoEvent += (s, e) => sys.Add(e.EventArg);
            client.Start();
            try
            {
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    string ok;
                    // Waiting for success_msg makes the send below happen only after the client
                    // reports it is connected.
                    Assert.True(sys.TryTake(out ok, 5000));
                    Assert.Equal(TelnoRioClientSocket.success_msg, ok);

                    NetInfo send = new NetInfo { code = CommandCode.SENDMSG, infoT = "M@XX@7@REQ@3@,,TD" };
                    Assert.True(client.SendInfo(send));
                    NetworkStream ns = server.GetStream();
                    byte[] buf = new byte[4096];
                    // The short frame is read in one Read and must equal Frame(send) exactly.
                    int n = ns.Read(buf, 0, buf.Length);
                    string frame = Encoding.UTF8.GetString(buf, 0, n);
                    Assert.Equal(Frame(send), frame);

                    // 两个包一次到达，第三个包分两次到达
                    NetInfo a = new NetInfo { code = CommandCode.MARKET01, infoT = "CME@CL2406@80.1" };
                    NetInfo b = new NetInfo { code = CommandCode.ORDER, infoT = "下单" };
                    NetInfo c = new NetInfo { code = CommandCode.CANCEL, infoT = "c" };
                    byte[] ab = Encoding.UTF8.GetBytes(Frame(a) + Frame(b));
                    ns.Write(ab, 0, ab.Length);
                    byte[] cf = Encoding.UTF8.GetBytes(Frame(c));
                    // Only the first 10 bytes of frame c go out here and the rest after a pause,
                    // so the client must keep a partial frame until its end arrives.
                    ns.Write(cf, 0, 10);
                    ns.Flush();
                    Thread.Sleep(300);
                    ns.Write(cf, 10, cf.Length - 10);

                    string got;
                    Assert.True(received.TryTake(out got, 5000));
                    // Frames come out one event each, in the order sent, with code and infoT
                    // unchanged.
                    Assert.Equal("MARKET01|CME@CL2406@80.1", got);
                    Assert.True(received.TryTake(out got, 5000));
                    Assert.Equal("ORDER001|下单", got);
                    Assert.True(received.TryTake(out got, 5000));
                    Assert.Equal("CANCEL01|c", got);

                    // 长度不对的包不交出去，只报告
                    byte[] bad = Encoding.UTF8.GetBytes("{(LEN:99)" + a.MyToString() + "}");
                    ns.Write(bad, 0, bad.Length);
                    string msg = null;
                    // Other status reports may come first, so reports are drained until one starts
                    // with the parse-failure text.
                    while (sys.TryTake(out msg, 5000) && !msg.StartsWith("数据未解析")) { }
                    Assert.StartsWith("数据未解析", msg);
                    // The frame with the wrong LEN raises no infoEvent within 300 ms.
                    Assert.False(received.TryTake(out got, 300));
                }

                // 服务端正常关闭连接：读到0字节后重新连接
                Task<TcpClient> again = listener.AcceptTcpClientAsync();
                // The new accept succeeding shows the client reconnected after the server side
                // closed.
                Assert.True(again.Wait(5000));
                using (again.Result)
                {
                    string back = null;
                    // Earlier reports are skipped until success_msg arrives again for the new
                    // connection.
                    while (sys.TryTake(out back, 5000) && back != TelnoRioClientSocket.success_msg) { }
                    Assert.Equal(TelnoRioClientSocket.success_msg, back);
                }
            }
            finally
            {
                // Closing in finally releases the client and the port even when an assertion
                // fails.
                client.Close();
                listener.Stop();
            }
        }

        [Fact]
        public void TelnoRioClientSocket_ReportsFailureWhenNoServer()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping the listener at once leaves a port where nothing listens, so every connect
            // attempt fails.
            listener.Stop();

            BlockingCollection<string> sys = new BlockingCollection<string>();
            TelnoRioClientSocket client = new TelnoRioClientSocket("127.0.0.1", port);
            // With one reconnect attempt and a short ReConnectedTime, the give-up report arrives
            // well inside the 10-second wait.
            client.ReConnectedCount = 1;
            client.ReConnectedTime = 50;
            client.sysInfoEvent += (s, e) => sys.Add(e.EventArg);
            client.Start();
            string msg = null;
            while (sys.TryTake(out msg, 10000) && !msg.StartsWith("TelnoRioClientSocket|reConnected false")) { }
            Assert.StartsWith("TelnoRioClientSocket|reConnected false", msg);
            Assert.False(client.Connected);
            // After giving up, the client reports itself disconnected and SendInfo returns false
            // rather than throwing.
            Assert.False(client.SendInfo(new NetInfo()));
        }

        [Fact]
        public void NetInfoPool_ClearsOnPush_AndGuardsEmptyAndNull()
        {
            NetInfoPool pool = new NetInfoPool(1);
            NetInfo info = new NetInfo { code = "X", infoT = "old", errorCode = "E", accountNo = "A" };
            // Push clears the fields of the object pushed, and Pop hands back that same instance,
            // so callers must fill it again.
            pool.Push(info);
            NetInfo back = pool.Pop();
            Assert.Same(info, back);
            Assert.Equal("", back.infoT);
            Assert.Equal("", back.code);
            Assert.Equal(0, pool.Count);
            // Pop on an empty pool throws InvalidOperationException, and pushing null throws
            // ArgumentNullException.
            Assert.Throws<InvalidOperationException>(() => pool.Pop());
            Assert.Throws<ArgumentNullException>(() => pool.Push(null));
        }
    }
}
