/*
 * Exercises the client network and message layer over real loopback sockets and in-memory data.
 * DataReadWrite is fed bytes by hand to check how it cuts frames out of a stream. BaseClient is
 * driven through a listener that sends split frames, receives a byte and then closes. The message
 * classes are checked by reflection: each type's static MyPropToString header must name its fields
 * in the order MyToString writes them, and MyReadString must read them back. The last test covers
 * string conversions, error and command text lookups, and which ZDException calls reach the log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using AuthCommon;
using CommonClassLib;
using Xunit;

namespace CybeRa.Tests
{
    using CommonFunction = CommonClassLib.CommonFunction;

    public class Lib004MessageTests
    {
        /// <summary>
        /// Records every connection state and every decoded message body, and sets one shared event
        /// on each, so the test thread can wait for the socket thread without fixed sleeps.
        /// </summary>
        class GateClient : BaseClient
        {
            public List<string> states = new List<string>();
            public List<string> msgs = new List<string>();
            public AutoResetEvent changed = new AutoResetEvent(false);

            public GateClient(int port) : base(null, "127.0.0.1", port.ToString()) { }

            public override void onConnectStateChange(string state) { lock (states) states.Add(state); changed.Set(); }

            public override void onMsgReady(byte[] rawMsg)
            {
                // The first 4 bytes hold the body length and the body starts after an 8-byte
                // header, as Frame builds it; the lists are locked because these callbacks run on
                // the client's receive thread while the test reads them.
                lock (msgs) msgs.Add(Encoding.UTF8.GetString(rawMsg, 8, BitConverter.ToInt32(rawMsg, 0)));
                changed.Set();
            }

            public void WaitFor(Func<bool> done)
            {
                // Waits at most 50 times 100 ms, about five seconds, re-checking after each wake
                // so an unrelated signal does not end the wait; the final assert fails the test on
                // timeout.
                for (int i = 0; i < 50 && !done(); i++) changed.WaitOne(100);
                Assert.True(done());
            }
        }

        static byte[] Frame(string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            // The header is the body length in platform byte order plus four zero bytes: "B"
            // becomes 01 00 00 00 00 00 00 00 42, nine bytes in all.
            return BitConverter.GetBytes(data.Length).Concat(new byte[4]).Concat(data).ToArray();
        }

        [Fact]
        public void DataReadWrite_CutsTextFramesAcrossReads()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                // The connection only gives DataReadWrite a connected client; data is pushed in by
                // setting read and calling addData and generateDataPackage, not through the
                // socket.
                DataReadWrite drw = new DataReadWrite(client);
                // The two leading "xx" bytes precede any frame, and the first assertion shows they
                // produce no message.
                byte[] all = Encoding.UTF8.GetBytes("xx").Concat(CommonFunction.ObjectStringToBytes("甲@1"))
                    .Concat(CommonFunction.ObjectStringToBytes("ORDER001@A")).Concat(CommonFunction.ObjectStringToBytes("尾包")).ToArray();
                // Dropping the last three bytes leaves the third frame incomplete, so only the
                // first two can be cut from the first chunk.
                int cut = all.Length - 3;
                Action<byte[]> receive = chunk => { drw.read = chunk; drw.addData(chunk.Length); drw.generateDataPackage(); };

                // 第三个报文只收到一半：先切出前两个，半个报文留到下次
                receive(all.Take(cut).ToArray());
                Assert.Equal(new[] { "甲@1", "ORDER001@A" }, drw.totalRead);
                // totalRead keeps earlier messages until cleared, so without this the next
                // assertion would also see the first two.
                drw.ClearList();
                // 长度与内容字符数不符的报文丢掉
                receive(all.Skip(cut).Concat(Encoding.UTF8.GetBytes("{(LEN:9)abc}")).ToArray());
                Assert.Equal(new[] { "尾包" }, drw.totalRead);
            }
            listener.Stop();
        }

        [Fact]
        public void BaseClient_ReceivesSplitFrames_SendsAndReportsBrokenLink()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the system pick a free port, which the client reads back from
            // LocalEndpoint.
            GateClient client = new GateClient(((IPEndPoint)listener.LocalEndpoint).Port);
            client.start();
            using (Socket server = listener.AcceptSocket())
            {
                // The first state must be the connect, not the broken-link text, and the receive
                // socket must exist before data is sent.
                client.WaitFor(() => client.states.Count == 1 && client.receiveSocket != null);
                Assert.DoesNotContain("Connection to Server broken", client.states[0]);

                byte[] two = Frame("行情@MARKET01").Concat(Frame("B")).ToArray();
                // "行情@MARKET01" is 15 UTF-8 bytes, so its frame is 23 bytes and the first 10 sent
                // end two bytes into its body; the pause lets the rest arrive as a later read,
                // testing reassembly across reads.
                server.Send(two, 0, 10, SocketFlags.None);
                Thread.Sleep(100);
                server.Send(two, 10, two.Length - 10, SocketFlags.None);
                client.WaitFor(() => client.msgs.Count == 2);
                Assert.Equal(new[] { "行情@MARKET01", "B" }, client.msgs);

                // The first byte the server receives is the 7 itself, so sendMsg puts nothing in
                // front of the bytes it is given.
                client.sendMsg(new byte[] { 7 });
                byte[] got = new byte[1];
                Assert.Equal(1, server.Receive(got));
                Assert.Equal(7, got[0]);
            }
            // Disposing the server socket at the end of the using block closes the link, which the
            // client must report as a second state.
            client.WaitFor(() => client.states.Count == 2);
            Assert.Contains("Connection to Server broken", client.states[1]);
            client.stop();
            listener.Stop();
        }

        [Fact]
        public void MessageClasses_HeaderMatchesWireForm()
        {
            // 列表报文按 MyPropToString 的字段数切分，所以每个消息的字段数必须与它一致
            Type[] types = { typeof(YingSunRequestInfo), typeof(YingSunResponseInfo), typeof(YingSunListResponseInfo), typeof(ConditionReqInfo),
                typeof(ConditionDelInfo), typeof(OrderInfo), typeof(OrderResponseInfo), typeof(OrderSearchInfo), typeof(OpenSearchInfo),
                typeof(OpenResponseInfo), typeof(OrderStatusInfo), typeof(LoginInfo), typeof(LoginResponseInfo), typeof(LoginHistoryIpInfo),
                typeof(ModifyClientPWS), typeof(MoneyApplyInfo), typeof(MoneyApplyResponseInfo), typeof(CurrencyInfo), typeof(QuestionInfo),
                typeof(PlateCommodityInfo), typeof(SettleDailyReqInfo), typeof(SettleMonthlyReqInfo), typeof(SettlePriceInfo),
                typeof(SettleClientBaseInfo), typeof(SettleMatch), typeof(SettleTHold), typeof(SettleTyHold), typeof(SettleDelivery), typeof(ModifyInfo) };
            // 每个字段一个不同的值：字段在报文中的位置须与 MyPropToString 的字段名一致，读回不串位
            foreach (Type t in types)
            {
                NetParent info = (NetParent)Activator.CreateInstance(t), back = (NetParent)Activator.CreateInstance(t);
                string[] header = ((string)t.GetMethod("MyPropToString").Invoke(null, null)).Split('@');
                // Properties are looked up by the header's names in header order, so header
                // position i is paired with wire position i.
                PropertyInfo[] props = header.Select(t.GetProperty).ToArray();
                // Each field gets i+1 in its own type, or a DateTime i days apart, so every field
                // carries a distinct value and a shifted field shows as a mismatch.
                for (int i = 0; i < props.Length; i++)
                    props[i].SetValue(info, props[i].PropertyType == typeof(DateTime) ? new DateTime(2024, 1, 1).AddDays(i) : Convert.ChangeType(i + 1, props[i].PropertyType));
                string[] wire = info.MyToString().Split('@');
                Assert.True(header.Length == wire.Length, t.Name);
                back.MyReadString(info.MyToString());
                for (int i = 0; i < props.Length; i++)
                {
                    Assert.True(wire[i] == props[i].GetValue(info).ToString(), t.Name + "." + header[i]);
                    Assert.Equal(props[i].GetValue(info), props[i].GetValue(back));
                }
            }
            // 密码里带 '@'：其后的单号、代码、价格等字段仍读回原位
            foreach (Type t in new[] { typeof(ModifyInfo), typeof(OrderInfo), typeof(CancelInfo), typeof(LoginInfo), typeof(OrderSearchInfo), typeof(OpenSearchInfo), typeof(FilledSearchInfo), typeof(AccountSearchInfo) })
            {
                NetParent info = (NetParent)Activator.CreateInstance(t), back = (NetParent)Activator.CreateInstance(t);
                // Names ending in Pwd get "pa@ss" and other strings "v" plus the index, so a field
                // after the password reads back wrong if the '@' splits it.
                PropertyInfo[] props = t.GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite).ToArray();
                for (int i = 0; i < props.Length; i++)
                    props[i].SetValue(info, props[i].Name.EndsWith("Pwd") ? "pa@ss" : "v" + i);
                back.MyReadString(info.MyToString());
                foreach (PropertyInfo p in props)
                    Assert.True(Equals(p.GetValue(info), p.GetValue(back)), t.Name + "." + p.Name);
            }
        }

        [Fact]
        public void Conversions_ErrorTexts_AndExceptionLog()
        {
            // Empty or non-numeric text reads as zero here, while PaseDecimal throws on empty text
            // instead.
            Assert.Equal(0m, CommonFunction.StringToDecimal(""));
            Assert.Equal(0, CommonFunction.StringToInt("x"));
            Assert.Throws<FormatException>(() => CommonFunction.PaseDecimal(""));
            Assert.Equal(new DateTime(2024, 1, 5), CommonFunction.StringToDateTime("20240105"));

            Assert.Equal(ErrorCode.ERR_ORDER_0015_MSG, ErrorCode.getErrorMsgByCodeForClient(ErrorCode.ERR_SERVER_0012));
            // An unknown error code gives an empty message, but an unknown command code comes back
            // unchanged as its own name.
            Assert.Equal("", ErrorCode.getErrorMsgByCodeForClient("UNKNOWN"));
            Assert.Equal("撤单", CommandCode.getCommandNameByCode(CommandCode.CANCEL));
            Assert.Equal("UNKNOWN", CommandCode.getCommandNameByCode("UNKNOWN"));

            string dir = Path.Combine(Path.GetTempPath(), "cybera004m_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The log is given dir/err.log, yet the file read below sits in a subfolder named by
            // today's yyyyMMdd, so WriteLog files entries by day.
            WriteLog log = new WriteLog(dir + "/err.log", 9);
            Exception ex = new InvalidOperationException("boom");
            // ISWriteLog.FALSE keeps this one out of the log; the next constructor writes its
            // entry, and wrapping that ZDException with only a log writes the same entry again.
            new ZDException(ex, "交易客户端", "MainWindow", "quiet", LogLevel.SYSTEMERROR, log, ZDException.ISWriteLog.FALSE);
            ZDException ze = new ZDException(ex, "交易客户端", "MainWindow", "loud", LogLevel.SYSTEMERROR, log);
            new ZDException(ze, log);
            log.close();
            string text = File.ReadAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd"), "err.log"), Encoding.Default);
            Assert.DoesNotContain("quiet", text);
            // Splitting on the entry prefix and subtracting one counts its occurrences: two, from
            // the loud exception and its wrapper.
            Assert.Equal(2, text.Split(new[] { "交易客户端|MainWindow|loud|" }, StringSplitOptions.None).Length - 1);
        }
    }
}
