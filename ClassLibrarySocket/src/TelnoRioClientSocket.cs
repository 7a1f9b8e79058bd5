/*
 * Keeps a TCP client connection to one server address, cuts incoming text into NetInfo messages
 * raised through infoEvent, and reports status and error text through sysInfoEvent. Start connects
 * asynchronously; the connect callback creates the shared DataReadWrite, starts a self-repeating
 * read chain (beginReceiveInfo, endReceiveInfo, do_OverObject, then beginReceiveInfo again) and
 * arms a heartbeat timer. Sends and receives both refresh sendTime, so a heartbeat goes out only
 * after a full quiet interval. A failed connect, a failed heartbeat send or a zero-byte read calls
 * re_Start, which rebuilds the socket synchronously under a lock and restarts the read chain and
 * timer.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using CommonClassLib;
using System.Timers;
using System.Net.NetworkInformation;
using System.IO.Compression;

namespace ClassLibrarySocket
{
    public class TelnoRioClientSocket
    {

        private  string remoteIp; //登陆服务器IP
        private  int remotePort;//登陆服务器端口
        private string localIp;//本地IP.""不绑定
        private int localPort;//本地端口
        private TcpClient socket;//连接登陆服务器的socket
        private CommonClassLib.DataReadWrite dataReadWrite;//发送和接受缓存
        public string useCompress;//是否压缩，"1"压缩解压，"0"不压缩不解压
        /// <summary>
        /// Counts frames handed to infoEvent subscribers; it is reset to zero on every successful
        /// connect or reconnect.
        /// </summary>
        private int receivedDataNum = 0;
        private int receivedDataNumOld = 0;
        private int sendTimeOut=500;//发送超时时间
        private int receiveTimeOut=300;//接受一次数据超时时间
        private int reConnectedCount;//重新连接次数，int.默认为2,-1为可连接次数负无穷
        private int reConnectedTime;//每次重新连接时间间隔，int，默认为500毫秒
        /// <summary>
        /// Start blocks on this event until ConnectCallBack signals it; Start resets it before each
        /// BeginConnect so an earlier signal cannot release it.
        /// </summary>
        private ManualResetEvent allDone = new ManualResetEvent(false);//连接服务器时候启用的线程控制
        /// <summary>
        /// Applied as the socket's ReceiveBufferSize only after a connection is made, so a change
        /// takes effect on the next connect.
        /// </summary>
        public int bufferSize = 512;//缓存的大小
        private NetInfoPool netInfoPool = null;//netInfo实例池.默认100个
        /// <summary>
        /// When true, the length in a frame header is compared with the UTF-8 byte count of the
        /// body instead of its character count.
        /// </summary>
        public bool analysisByByte = false;
        private int headBitTime;//发送心跳包的时间间隔，int，单位：毫秒
        /// <summary>
        /// Time of the last send or receive; the heartbeat handler measures idle time from here.
        /// </summary>
        private DateTime sendTime;
        /// <summary>
        /// One-shot timer that sendHeartHit re-arms after each tick; it is created once and
        /// survives reconnects until Close disposes it.
        /// </summary>
        private System.Timers.Timer HeartTimer;
        /// <summary>
        /// Lock object that makes concurrent re_Start calls run one after another.
        /// </summary>
        public object ConnectError =  new object();
        /// <summary>
        /// Written from the connect, read, send and timer callbacks as well as from throwMsg,
        /// re_Start and Close, so it can change on any of those threads.
        /// </summary>
        public bool Connected;
        public TelnoRioClientSocket(string rIp, int rPort, string lIp = "", int lPort = 0, int poolCount = 100)
        {
            remoteIp = rIp;
            remotePort = rPort;
            localIp = lIp;
            localPort = lPort;
            ReConnectedCount = 2;
            this.headBitTime = 30000;
            reConnectedTime = 500;
            // The stack's initial capacity is 100 whatever poolCount is; a Stack grows as needed,
            // so a larger poolCount still fits.
            netInfoPool = new NetInfoPool(100);
            for (int i = 0; i < poolCount; i++)
            {
                NetInfo info = new NetInfo();
                netInfoPool.Push(info);
            }
            Connected = false;
        }
        #region 给外部提供的方法
        /// <summary>
        /// 连接服务器
        /// </summary>
        public void Start()
        {
            try
            {
                socket = new TcpClient(AddressFamily.InterNetwork);
                socket.NoDelay = true;
                socket.SendTimeout = sendTimeOut;
                socket.ReceiveTimeout = receiveTimeOut;
                if (localIp != "")
                {
                    IPEndPoint localpoint = new IPEndPoint(IPAddress.Parse(localIp), localPort);
                    socket.Client.Bind(localpoint);
                }
                // Cleared first so that WaitOne below waits for this attempt's callback.
                allDone.Reset();
                 socket.BeginConnect(IPAddress.Parse(remoteIp), remotePort, new AsyncCallback(ConnectCallBack), socket);
        
                // ConnectCallBack signals before EndConnect, so Start returns as soon as the
                // attempt finishes, success or failure, possibly before dataReadWrite exists or
                // Connected is true.
                allDone.WaitOne();
            }
            catch (Exception e)
            {
                // Parse or Bind failures land here and are only reported; no retry is started from
                // Start itself.
                string exceptionmsg = "TelnoRioClientSocket|Start|" + e.ToString();
                throwMsg(exceptionmsg);
            }
        }

        /// <summary>
        /// 连接服务器的回调
        /// </summary>
        private void ConnectCallBack(IAsyncResult iar)
        {
            // Signalled first so that Start unblocks even when EndConnect below throws.
            allDone.Set();
            try
            {
                TcpClient client = (TcpClient)iar.AsyncState;
                client.NoDelay = true;
                // Throws when the connection failed, which moves control to the catch that calls
                // re_Start.
                client.EndConnect(iar);
                // Replaces the shared stream wrapper used by both SendInfo and the read chain.
                dataReadWrite = new CommonClassLib.DataReadWrite(client);
                client.NoDelay = true;
                receivedDataNum = 0;
                receivedDataNumOld = 0;
                // Clearing the partial-frame buffer keeps text left from an earlier connection
                // from being glued onto the new stream.
                halfPackage = "";
                client.ReceiveBufferSize = bufferSize;
                beginReceiveInfo();
                sendHeartBitThread();//开心跳线圈
                // When a subscriber exists, throwMsg already sets Connected from socket.Connected;
                // the assignment after it covers the case with no subscriber.
                throwMsg(success_msg);
                Connected = true;
            }
            catch (Exception e)
            {
                string exceptionmsg = "TelnoRioClientSocket|ConnectCallBack|" + e.ToString();
                throwMsg(exceptionmsg);
                // Runs the reconnect loop synchronously on this callback thread, including its
                // sleeps.
                re_Start();
            }
        }

        public static   string success_msg = "TelnoRioClientSocket|Connected Sucessed";
        /// <summary>
        /// 尝试重新连接服务器
        /// </summary>
        public void re_Start()
        {
            // Callers from the heartbeat, the read chain and the connect callback wait here in
            // turn; a later caller finds the socket already up at the check below and leaves
            // without reconnecting.
            System.Threading.Monitor.Enter(ConnectError);
            try
            {
                bool isConnected = false;
                int reconnectedTimes = 0;
                if (reConnectedCount == -1)
                {
                    // With -1 the counter starts at -2 and is never incremented, so the loop
                    // repeats until a connect succeeds.
                    reconnectedTimes = -2;
                }
                // With the default count of 2, attempts run with the counter at 0 and 1: two
                // connects, with reConnectedTime slept after each failure, including the last. A
                // count of 0 makes no attempt and reports failure.
                while (reconnectedTimes < reConnectedCount)
                {
                    try
                    {
                        if (socket != null)
                        {
                            if (socket.Connected && Connected)
                            {
                                isConnected = true;
                                break;
                            }
                            else
                            {
                                // The old socket is closed before it is replaced; this also ends
                                // the old read chain, whose callback sees a socket that is not
                                // connected.
                                socket.Close();
                            }
                        }
                        socket = new TcpClient(AddressFamily.InterNetwork);
                        socket.NoDelay = true;
                        socket.SendTimeout = sendTimeOut;
                        socket.ReceiveTimeout = receiveTimeOut;
                        if (localIp != "")
                        {
                            IPEndPoint localpoint = new IPEndPoint(IPAddress.Parse(localIp), localPort);
                            socket.Client.Bind(localpoint);
                        }
                        // Blocking connect; a failure throws into the inner catch, which reports
                        // it and moves on to the sleep and the next try.
                        socket.Connect(IPAddress.Parse(remoteIp), remotePort);
                        dataReadWrite = new CommonClassLib.DataReadWrite(socket);
                        receivedDataNum = 0;
                        receivedDataNumOld = 0;
                        halfPackage = "";
                        socket.ReceiveBufferSize = bufferSize;
                        // Starts a fresh read chain on the new stream, as ConnectCallBack does.
                        beginReceiveInfo();
                        // If the timer already exists, this only resets sendTime, which delays the
                        // next heartbeat by a full interval.
                        sendHeartBitThread();//开心跳线圈
                        isConnected = true;
                        break;
                    }
                    catch (Exception e)
                    {
                        string exceptionmsg = "TelnoRioClientSocket|re_Start|" + e.ToString();
                        throwMsg(exceptionmsg);
                    }
                    Thread.Sleep(reConnectedTime);
                    if (reConnectedCount != -1)
                    {
                        reconnectedTimes++;
                    }
                }
                // Connected is set from the loop's outcome after the message; on failure the loop
                // ends without scheduling any further retry.
                if (!isConnected)
                {
                    string exceptionmsg = "TelnoRioClientSocket|reConnected false|";
                    throwMsg(exceptionmsg);
                    Connected = false;
                }
                else
                {
                    string exceptionmsg = success_msg;
                    throwMsg(exceptionmsg);
                    Connected = true;
                }
            }
            catch
            {
            }
            finally
            {
                System.Threading.Monitor.Exit(ConnectError);
            }
        }
        #endregion
        #region 加入的委托事件定义
        //委托事件部分实现

        public event NetInfoEventHandler.InfoEventHandler infoEvent;
        public event SysInfoEventHandler.SysInfoHandler sysInfoEvent;
        #endregion
        #region 可以定义的属性
        /// <summary>
        /// 连接失败后，重新连接的次数.
        /// 默认为2
        /// </summary>
        public int ReConnectedCount
        {
            // Write-only with no range check; -1 means unlimited retries, and 0 makes re_Start
            // give up without trying.
            set
            {
                if (this.reConnectedCount != value)
                {
                    reConnectedCount = value;
                }
            }
        }
        /// <summary>
        /// 重新连接的间隔.
        /// 默认为500毫秒.
        /// </summary>
        public int ReConnectedTime
        {
            // Milliseconds passed to Thread.Sleep between attempts; 0 retries at once.
            set
            {
                if (this.reConnectedTime != value)
                {
                    reConnectedTime = value;
                }
            }
        }
        #endregion



        #region 客户端连接后的数据接受
        #region 心跳包
        /// <summary>
        /// 开启发送心跳包的线程
        /// </summary>
        private void sendHeartBitThread()
        {
            // Resetting sendTime puts the first heartbeat one full interval after the connection.
            sendTime = DateTime.Now;
            // The timer is built once; after a reconnect the existing timer keeps cycling, and
            // only Close removes it.
            if (this.HeartTimer == null)
            {
                HeartTimer = new System.Timers.Timer(this.headBitTime);    //实例化Timer类
                HeartTimer.Elapsed += new ElapsedEventHandler(sendHeartHit);   //到达时间的时候执行事件
                // Because AutoReset is false and sendHeartHit restarts the timer in its finally
                // block, the next tick is scheduled only after the handler ends, so ticks never
                // overlap even while re_Start blocks.
                HeartTimer.AutoReset = false;   //设置是执行一次（false）还是一直执行
                HeartTimer.Enabled = true;     //是否执行System.Timers.Timer.Elapsed事件
            }
        }
        /// <summary>
        /// 发送心跳包线程
        /// </summary>
        private void sendHeartHit(object source, ElapsedEventArgs e)
        {
            try
            {
                DateTime time = e.SignalTime;
                TimeSpan span = time.Subtract(sendTime);
                // With the 30000 ms interval, a tick that comes 12000 ms after the last receive
                // does nothing, and the next check comes 30000 ms later, so a heartbeat can wait
                // almost two intervals.
                if (span.TotalMilliseconds >= headBitTime)
                {
                    // A fresh object, not one from the pool, with only its code set.
                    NetInfo send = new NetInfo();
                    send.code = CommandCode.HEARTBIT;
                    // SendInfo returns true once the write is queued, so only errors raised while
                    // queuing it lead to re_Start here.
                    bool success = SendInfo(send);//发送成功这里返回true
                    if (!success)
                    {
                        re_Start();
                    }
                    sendTime = DateTime.Now;
                }
            }
            finally
            {
                // Re-arms the one-shot timer even when SendInfo or re_Start throws.
                HeartTimer.Start();
            }
        }
        #endregion
        #region 网络检测
        /// <summary>
        /// Sends one asynchronous ping to remoteIp with a 120 ms timeout and returns at once. Only
        /// a failure produces output, in PingCompletedCallback, and that output forces Connected to
        /// false.
        /// </summary>
        public void pingServer()
        {
            try
            {

                string who = this.remoteIp;//输入IP或域名均可
                AutoResetEvent waiter = new AutoResetEvent(false);
                System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping();
                // When the PingCompleted event is raised,           
                // the PingCompletedCallback method is called.           
                pingSender.PingCompleted += new PingCompletedEventHandler(PingCompletedCallback);
                // Create a buffer of data to be transmitted.           
                string data = "NCV_netcheck";
                byte[] buffer = System.Text.Encoding.ASCII.GetBytes(data);
                int timeout = 120; // Wait 120 milliseconds for a reply 
                PingOptions options = new PingOptions();
                // Use the default Ttl value which is 128,
                // but change the fragmentation behavior.           
                options.DontFragment = true;
                // The AutoResetEvent goes along as UserState, and the callback sets it.
                pingSender.SendAsync(who, timeout, buffer, options, waiter);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A successful reply raises nothing; an error or any status other than Success raises a
        /// sysInfoEvent message.
        /// </summary>
        public void PingCompletedCallback(Object sender, PingCompletedEventArgs e)
        {
            try
            {
                String result = "";
                if (e.Cancelled)
                {
                    result = "Ping canceled.";
                    // Let the main thread resume.               
                    ((AutoResetEvent)e.UserState).Set();
                }
                // If an error occurred, display the exception to the user.           
                if (e.Error != null)
                {
                    result = "N/A";
                    result = e.Error.ToString();
                    // Let the main thread resume.               
                    ((AutoResetEvent)e.UserState).Set();
                    String msg = "TelnoRioClientSocket|PingCompletedCallback|Connection to Server broken!" + result;
                    // Passing false makes throwMsg set Connected to false even if the TCP socket
                    // itself is still open.
                    throwMsg(msg, false);
                }
                PingReply reply = e.Reply;
                // For example, no reply within the 120 ms timeout gives a status other than
                // Success.
                if (reply.Status != IPStatus.Success)
                {
                    String msg = "TelnoRioClientSocket|PingCompletedCallback|Connection to Server broken!" + reply.Status;
                    throwMsg(msg, false);
                }
                // Let the main thread resume.            
                ((AutoResetEvent)e.UserState).Set();
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #endregion
        #region Write struct by socket
        /// <summary>
        /// 发送结构体后
        /// </summary>
        /// <param name="info"></param>
        public bool SendInfo(NetInfo info)
        {
            try
            {
                // The message is turned into text with MyToString and then into bytes with
                // ObjectStringToBytes.
                byte[] buffer = CommonClassLib.CommonFunction.ObjectStringToBytes(info.MyToString());

                // The shared write buffer is replaced on every call.
                dataReadWrite.write = buffer;
                // BeginWrite returns immediately; errors in the actual transfer come out in
                // endSendInfo, not here.
                dataReadWrite.ns.BeginWrite(dataReadWrite.write, 0, dataReadWrite.write.Length, new AsyncCallback(endSendInfo), dataReadWrite);
                dataReadWrite.ns.Flush();
                // Sending counts as activity, which postpones the next heartbeat.
                sendTime = DateTime.Now;
                return true;
            }
            catch (Exception e)
            {
                string msg = "TelnoRioClientSocket|SendInfo|" + e.ToString();
                throwMsg(msg);
                // Also reached before any connection exists, when dataReadWrite is still null; the
                // heartbeat treats false as a reason to reconnect.
                return false;
            }
        }
        //发送结果回调
        private void endSendInfo(IAsyncResult iar)
        {
            try
            {
                DataReadWrite sendDataReadWrite = (DataReadWrite)iar.AsyncState;
                // 如果网络连接断开了，此时应关闭writeStream  

                if (sendDataReadWrite.client == null || !sendDataReadWrite.client.Connected)
                {
                    // A dropped client only clears Connected here; EndWrite is skipped and no
                    // reconnect is started from this path.
                    Connected = false;
                    return;
                }
                sendDataReadWrite.ns.EndWrite(iar);
            }
            catch (Exception e)
            {
                string msg = "TelnoRioClientSocket|endSendInfo|" + e.ToString();
                throwMsg(msg);
            }

        }
        #endregion
        #region Read struct by socket


        //开始
        private void beginReceiveInfo()
        {
            try
            {
                // The read buffer is prepared again before every read.
                dataReadWrite.InitReadArray();
                // Only one read is outstanding at a time; endReceiveInfo issues the next one after
                // processing.
                dataReadWrite.ns.BeginRead(dataReadWrite.read, 0, dataReadWrite.read.Length, new AsyncCallback(endReceiveInfo), dataReadWrite);
            }
            catch (Exception e)
            {
                string msg = "TelnoRioClientSocket|beginReceiveInfo|" + e.ToString();
                throwMsg(msg);
            }

        }
        //结束
        private void endReceiveInfo(IAsyncResult iar)
        {
            DataReadWrite receiveInfoReadWrite = (DataReadWrite)iar.AsyncState;
            int bytesRead = 0;
            try
            {
                // A socket that is closed or null (after Close, or replaced by re_Start) ends this
                // read chain without a message.
                if (socket==null || !socket.Connected)
                { return; }
                bytesRead = receiveInfoReadWrite.ns.EndRead(iar);
                // Zero bytes means the peer closed. Reading stops here and a reconnect begins.
                if (bytesRead > 0)
                {
                    // Received data also counts as activity for the heartbeat check.
                    sendTime = DateTime.Now;
                    string temp = null;
                   #region 被压缩数据后的解压
                    // Decompression is used only when useCompress is exactly "1"; any other value,
                    // null included, reads plain text.
                    if ("1".Equals(useCompress))
                    {
                        temp = receiveInfoReadWrite.ReturnAllStringForCompress(bytesRead);
                    }
                    else
                    {
                        temp = receiveInfoReadWrite.ReturnAllString(bytesRead);
                    }
                   #endregion
                    // An empty decoded chunk is skipped, but the next read is still issued.
                    if (!string.IsNullOrEmpty(temp))
                    {
                        do_OverObject(temp);
                    }
                }
                else
                {
                    string msg = "TelnoRioClientSocket|endSendInfo|receive=0error";
                    throwMsg(msg, false);
                    // Reconnects on this callback thread; the return stops the old chain, since
                    // re_Start starts a new one.
                    re_Start();
                    return;
                }
                // Scheduled only after do_OverObject finishes, so halfPackage is touched by one
                // read callback at a time.
                beginReceiveInfo();

            }
            catch (Exception e)
            {
                // After an exception no further read is issued on this stream.
                string msg = "TelnoRioClientSocket|endReceiveInfo|" + e.ToString();
                throwMsg(msg);
            }
        }
        #endregion

        #region 处理sysInfoEvent
        /// <summary>
        /// 系统触发的事件
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private void throwMsg(string msg, bool isConnected = true)
        {
            // Connected is changed here only when a subscriber exists: true refreshes it from
            // socket.Connected, false forces it to false.
            try
            {
                //判断事件是否注册,如果没有注册则返回为null
                if (sysInfoEvent != null)
                {
                    if (isConnected)
                    {
                        try
                        {
                            // When socket is null, as after Close, this throws and the catch sets
                            // Connected to false.
                            Connected = socket.Connected;
                        }
                        catch
                        {
                            Connected = false;
                        }
                    }
                    else
                    {
                        Connected = false;
                    }
                    //实例化SysInfoEventHandler  
                    sysInfoEvent(this, new SysInfoEventHandler(msg));
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown by subscribers are swallowed so they do not break the calling
                // callback.
                e.GetHashCode();
            }
        }
        #endregion
        /// <summary>
        /// Tail of the stream from an unmatched '{' onward, kept and placed in front of the next
        /// chunk.
        /// </summary>
        private string halfPackage = "";//上次没收完的半个包
        #region 这部分非常关键，处理的是比如一次来了两个包，或者一次来了半个包的情况
        /// <summary>
        /// 吧接受的socket，安需求处理
        /// 如果一次得到两个包，则需要截取第一个包，处理，同时将第二个包放到后面处理
        /// 
        /// 如果一次得到半个包，则一直继续接受，直到得到全包
        /// </summary>
        private void do_OverObject(string inPut)
        {
            try
            {
                //接上次没收完的半个包
                inPut = halfPackage + inPut;
                // Cleared before parsing, so if parsing throws, the text held here is not kept for
                // the next chunk.
                halfPackage = "";
                int startIndex = inPut.IndexOf('{');
                int endIndex = inPut.IndexOf('}');
                // A frame is '{' then '(' then four characters and a decimal length, then ')' and
                // the body, then '}'. For "{(xxxx5)hello}{(xx": needTalk is "(xxxx5)hello", the
                // length text is "xxxx5", which gives "5", and the body "hello" has length 5, so
                // one NetInfo is raised. "{(xx" becomes halfPackage.
                while (startIndex != -1 && endIndex != -1)
                {
                    // Takes the text between the first '{' and the first '}'; the input then
                    // continues after that '}'.
                    string needTalk = inPut.Substring(startIndex + 1, endIndex - startIndex - 1);
                    inPut = inPut.Substring(endIndex + 1);
                    startIndex = needTalk.IndexOf('(');
                    endIndex = needTalk.IndexOf(')');
                    // With '(' at the start of the frame body, a length of endIndex - 1 takes
                    // exactly the text between the parentheses.
                    string okLength = needTalk.Substring(startIndex + 1, endIndex - 1);

                    // The first four characters are dropped and the rest is parsed as the body
                    // length; text that is not a number throws into the catch below.
                    okLength = okLength.Substring(4);
                    int intOKLength = int.Parse(okLength);
                    needTalk = needTalk.Substring(endIndex + 1);
                    int dataLength = needTalk.Length;

                    if (analysisByByte)
                    {
                        // Byte mode counts "中" as 3 bytes but 1 character, so a header written for
                        // one unit does not match the other.
                        dataLength = Encoding.UTF8.GetByteCount(needTalk);
                    }
                    // On a mismatch the frame is dropped and its body is reported through
                    // sysInfoEvent.
                    if (intOKLength == dataLength)
                    {
                        NetInfo out_info = null;
                        // Pop on an empty pool would throw, so a new object is made instead.
                        if (netInfoPool.Count > 0)
                        {
                            out_info = netInfoPool.Pop();
                        }
                        else
                        {
                            out_info = new NetInfo();
                        }
                        out_info.MyReadString(needTalk);
                        if (infoEvent != null)
                        {
                            receivedDataNum++;
                            // Subscribers get the pooled object, which is cleared and returned to
                            // the pool right after this call, so they must copy any field they
                            // need to keep.
                            infoEvent(this, new NetInfoEventHandler(out_info));
                        }
                        // Objects made because the pool was empty also go into the pool, so it can
                        // grow beyond its starting count.
                        netInfoPool.Push(out_info);
                    }
                    else
                    {
                        //异常
                        sysInfoEvent(this, new SysInfoEventHandler("数据未解析************:" + needTalk));
                    }
                    //查找下一个可处理的报文
                    startIndex = inPut.IndexOf('{');
                    endIndex = inPut.IndexOf('}');
                }
                //半个包留到下次接受的数据前面
                if (startIndex != -1)
                {
                    // Text after the last complete frame is kept only from its first '{'; text
                    // that has no '{' is discarded.
                    halfPackage = inPut.Substring(startIndex);
                }
            }
            catch (Exception e)
            {
                // The message includes whatever input was left unparsed when the exception
                // occurred.
                string msg = "TelnoRioClientSocket|do_OverObject|" + e.ToString() + "||" + inPut;
                throwMsg(msg);
            }
        }
        #endregion

        #region 客户端释放指向服务器的连接，释放资源
        /// <summary>
        /// 关闭链接
        /// </summary>
        public void Close()
        {
            if (socket != null)
            {
                // A pending read callback then finds socket null and ends the read chain.
                socket.Close();
                socket = null;
                Connected = false;
            }
            if (HeartTimer != null)
            {
                HeartTimer.Stop();
                // Disposed and set to null so that a later connect builds a new timer in
                // sendHeartBitThread.
                HeartTimer.Dispose();
                HeartTimer = null;
            }
           
            String exceptionmsg = "TelnoRioClientSocket|Close|Close socket";
            // Called with socket already null, so throwMsg ends up setting Connected to false.
            throwMsg(exceptionmsg);
            // Repeated because throwMsg leaves Connected unchanged when there is no subscriber.
            Connected = false;
        }
        #endregion
    }
}
