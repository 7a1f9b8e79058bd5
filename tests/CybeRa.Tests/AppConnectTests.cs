using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using AuthCommon;
using CommonClassLib;
using CybeRa.common;
using Xunit;
using CF = CommonFunction.CommonFunction;

namespace CybeRa.Tests
{
    // GateWatch.start cannot run under Mono: its connect callback (onConnectStateChange) reaches
    // TcpConnectionObj, which holds the WPF MainWindow. The tests give the gate the connected socket
    // that start would have made; sending and receiving are GateWatch's own.
    public class AppConnectTests
    {
        static NetInfo Read(byte[] frame)
        {
            NetInfo info = new NetInfo();
            info.MyReadString(Encoding.UTF8.GetString(frame, 8, frame.Length - 8));
            return info;
        }

        // Login over the front-server link: TcpConnectionObj.SendData hands the
        // request to gateWatch.sendMsg2; the server's reply is queued by onMsgReady for
        // do_ReceiveDataQueue.
        [Fact]
        public void GateWatch_SendsLoginFrameAndQueuesReply()
        {
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            int port = ((IPEndPoint)server.LocalEndpoint).Port;
            GateWatch gate = new GateWatch(null, "127.0.0.1", port.ToString(), null);
            try
            {
                gate.receiveSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                gate.receiveSocket.Connect(IPAddress.Loopback, port);
                using (Socket peer = server.AcceptSocket())
                {
                    LoginInfo login = new LoginInfo { userId = "u1", userPwd = "p1", macAddress = "", computerName = "中文" };
                    gate.sendMsg2(new NetInfo { code = CommandCode.LOGIN, todayCanUse = "C", infoT = login.MyToString() });

                    NetInfoParserV2 parser = new NetInfoParserV2();
                    List<byte[]> msgs = new List<byte[]>();
                    byte[] buf = new byte[4096];
                    peer.ReceiveTimeout = 5000;
                    while (msgs.Count == 0)
                    {
                        msgs.AddRange(parser.parse(buf, peer.Receive(buf)));
                    }
                    NetInfo request = Read(msgs[0]);
                    Assert.Equal(CommandCode.LOGIN, request.code);
                    LoginInfo sent = new LoginInfo();
                    sent.MyReadString(request.infoT);
                    Assert.Equal("p1", sent.userPwd);
                    Assert.Equal("中文", sent.computerName);

                    NetInfo reply = new NetInfo { code = CommandCode.LOGIN, errorCode = ErrorCode.SUCCESS, infoT = "甲@乙" };
                    gate.onMsgReady(CF.ObjectStringToBytes2(reply.MyToString()));
                    string text;
                    Assert.True(gate.receiveDataQueue.TryDequeue(out text));
                    NetInfo back = new NetInfo();
                    back.MyReadString(text);
                    Assert.Equal(ErrorCode.SUCCESS, back.errorCode);
                    Assert.Equal("甲@乙", back.infoT);
                }
            }
            finally
            {
                gate.stop();
                server.Stop();
            }
        }

        // A link that is not up, or a cut frame, must not throw into the connection's send path or
        // the receive thread; nothing half-read is queued, and the next whole frame is.
        [Fact]
        public void GateWatch_UnconnectedSendAndCutFrameAreDropped()
        {
            GateWatch gate = new GateWatch(null, "127.0.0.1", "1", null);
            gate.sendMsg2(new NetInfo { code = CommandCode.HEARTBIT });
            byte[] frame = CF.ObjectStringToBytes2(new NetInfo { code = CommandCode.LOGIN }.MyToString());
            byte[] cut = new byte[frame.Length - 3];
            System.Array.Copy(frame, cut, cut.Length);
            gate.onMsgReady(cut);
            gate.onMsgReady(frame);
            Assert.Single(gate.receiveDataQueue);
            gate.stop();
            gate.stop();
        }
    }
}
