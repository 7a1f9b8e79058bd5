/*
 * Keeps a client connection to one of several server kinds through AuthCommon.BaseClient and
 * passes decoded messages on to a TcpConnectionObj. The base class delivers raw frames to
 * onMsgReady, which decodes the UTF-8 payload and queues the text. A task started by start drains
 * that queue through do_OneReceiveData, which parses each string into a NetInfo and hands it to
 * mainwin.ReceiveGateProcess. onConnectStateChange records the local endpoint on success and, on a
 * break, stops the client and reports failure to mainwin; checkConnectStatus uses that endpoint to
 * detect a dead socket. isRunning, set by start and cleared by stop, keeps both receive loops
 * alive.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CommandCode = CommonClassLib.CommandCode;
using AuthCommon;
using CommonClassLib;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using CommonFunction;
namespace CybeRa.common
{
    public class GateWatch : AuthCommon.BaseClient
    {

        /// <summary>
        /// Volatile because the receive loops read it on their own threads while start and stop
        /// change it on the caller's thread.
        /// </summary>
        private volatile Boolean isRunning = false;
        private ZDLogger errorLogger=null;
        /// <summary>
        /// Only processRecieveDate takes from this collection; stop completes, disposes and nulls
        /// it so that loop can see null and exit.
        /// </summary>
        private BlockingCollection<string> cq=null;
        private NetInfoParserV2 netinfoParser=null;
        public Boolean broke = false;

        private TcpConnectionObj mainwin = null;

        /// <summary>
        /// A HEARTBIT NetInfo serialized once in the constructor so that SendHeartBit can resend
        /// the same bytes without rebuilding them.
        /// </summary>
        private byte[] heartBit = null;
        public ObjectPool<WaitCallback> CallbackNetPool = null;

        public GateWatch(ZDLogger errorLogger, string serverIP, string strPort, TcpConnectionObj trade)
            : base(errorLogger, serverIP, strPort)
        {
            // Any failure here is only logged, so later fields such as heartBit or netinfoParser
            // may be left null.
            try { 
            this.errorLogger = errorLogger;
            cq = new BlockingCollection<string>();
            mainwin = trade;

     

           netinfoParser=new NetInfoParserV2();

           netinfoParser.isIntendSmallMsg = false;
            // networkState belongs to the base class; handing it this parser connects the new
            // parser to the base connection.
            networkState.networkParser = netinfoParser;

     

            
            NetInfo  netinfo = new NetInfo();
			netinfo.code = CommandCode.HEARTBIT;

            heartBit = CommonFunction.CommonFunction.ObjectStringToBytes(netinfo.MyToString());
            }
            catch (Exception e)
            {
                logException(e);
            }
        }
        private void logException(Exception ex)
        {
            // The inner catch discards errors raised by the logger itself, so logging never throws
            // back into the catch blocks that call it.
            try 
            {
                    if (errorLogger != null)
                    {
errorLogger.log(1, ex.Message + ex.ToString() + ex.StackTrace);
                    }
            }
            catch(Exception e){
                e.GetHashCode();
            }
        }
        public bool isMarketServer = false;
        /// <summary>
        /// Set to the socket's local endpoint text on connect; checkConnectStatus matches it
        /// against the OS TCP table, and an empty value also marks "never connected".
        /// </summary>
        public string locanIpPort = "";
        public bool isConnectedFlag = false;
        private object socketLock = new object();
        /// <summary>
        /// A concurrent queue because onMsgReady enqueues on the network callback thread while
        /// do_ReceiveDataQueue dequeues on its own task.
        /// </summary>
        public ConcurrentQueue<string> receiveDataQueue = new ConcurrentQueue<string>();
        public bool queueOnDoingFlag = false;

        public override void onConnectStateChange(string state)
        {
           
            try { 
                string name = "";
                // Picks a display name for log lines only, from mainwin.type (0 to 3) and, for
                // type 1, the option-market flag; any other type leaves the name empty.
                if (mainwin.type==0)
                {
                    name ="前置服务器"; 
                }else if(mainwin.type==1){
                    if (mainwin.isOptionMarketServerFlag)
                    {
                        name = "期权行情服务器";
                    }
                    else
                    {
                        name = "行情服务器";
                    }
                    
                }else if(mainwin.type==2){
                    name ="消息服务器"; 
                }
                else if (mainwin.type == 3)
                {
                    name = "内盘行情服务器";
                }

          // When the main window is closing, any state change just stops the client and returns
          // without calling mainwin's connect handlers.
          if (mainwin.mainWin.isClosing)
                {
                    errorLogger.log(1, name + "主窗体关闭，连接断开》》》》" + state + ";isConnectedFlag=" + isConnectedFlag.ToString() + ";localendpoint=" + locanIpPort);
                    this.stop();
                    return;
                }



            // Serializes state handling, so a break reported by checkConnectStatus and one
            // reported by the base class cannot both stop the client and call do_connect_Fail.
            lock (socketLock)
            {
                //如果连接断开
                if (state.Contains("Connection to Server broken"))
                {
                    broke = true;
                    errorLogger.log(1, name+"连接断开》》》》" + state + ";isConnectedFlag="+ isConnectedFlag.ToString()+";localendpoint="+ locanIpPort);
                    // The first break after a connect has isConnectedFlag true and acts; a
                    // repeated break then finds the flag false and locanIpPort set, so it is only
                    // logged. A break before any connect acts because locanIpPort is still empty.
                    if (locanIpPort == ""|| isConnectedFlag==true)
                    {
                        isConnectedFlag = false;
                        errorLogger.log(1, name + "连接断开，关闭连接》》》》" + state + ";isConnectedFlag=" + isConnectedFlag.ToString() + ";localendpoint=" + locanIpPort);
                        this.stop();
                        mainwin.do_connect_Fail();
                    }
                   
                }
                else
                {
                    // Any state text without the break phrase counts as a successful connect, so
                    // receiveSocket must already be connected here.
                    locanIpPort = this.receiveSocket.LocalEndPoint.ToString();
                    isConnectedFlag = true;
                    errorLogger.log(1, name + "连接成功》》》》" + state + ";isConnectedFlag=" + isConnectedFlag.ToString() + ";localendpoint=" + locanIpPort+";socket locanendpoint="+this.receiveSocket.LocalEndPoint);
                    broke = false;
                    mainwin.do_connect_Ok();
                }
            }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /**
         * 接收回调，系统会在这个方法里把收到的数据一条一条的传递过来。
         * @param rawMsg
         */
        public override void onMsgReady(byte[] rawMsg)
        {
            try 
            {
                //获取数据的长度
                int length=BitConverter.ToInt32(rawMsg, 0);
                //获取数据
                string msg_xml = Encoding.UTF8.GetString(rawMsg, 8, length);
                 
                try
                {
                    receiveDataQueue.Enqueue(msg_xml);
                }
                catch (Exception ex)
                {
                    errorLogger.log(1, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString()+msg_xml);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void do_ReceiveDataQueue() 
        {
            try {
            // Drains the whole queue, then sleeps 1 ms before checking again; clearing isRunning
            // ends the loop only after the current drain finishes.
            while (isRunning)
            { 
            
                while (receiveDataQueue.Count > 0)
                {
                    string data = "";
                    if (receiveDataQueue.TryDequeue(out data))
                    {
                        do_OneReceiveData(data);
                    }
                }
                Thread.Sleep(1);
            }
            }catch(Exception ex){
                logException(ex);
            }
            finally
            {
                queueOnDoingFlag = false;
            }
        }

        public void do_OneReceiveData(string data) 
        {
            try
            {

                NetInfo netInfo = new NetInfo();
                netInfo.MyReadString(data);
                // MARKET01 messages are always handled inline on the draining thread, in arrival
                // order. Other codes are queued to the thread pool while loadDataFlag is true, so
                // they may run out of order and at the same time as later messages.
                if (netInfo.code == CommandCode.MARKET01)
                {
                    mainwin.ReceiveGateProcess(netInfo);
                }
                else
                {
                    //用于消除WPF启动在刚刚登录时的闪烁问题
                    if (mainwin.mainWin.loadDataFlag == true)
                    {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(mainwin.ReceiveGateProcess), netInfo);
                    }
                    else
                    {
                        mainwin.ReceiveGateProcess(netInfo);
                    }
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

			public void start()
			{
                try
                {
					// isRunning is set before the task starts, so the first check in
					// do_ReceiveDataQueue sees true and the loop does not exit at once.
					base.start ();
                    isRunning = true;
                    broke = false;

                    Task a = new Task(() =>
                    {
                        this.do_ReceiveDataQueue();

                    }
                        );
        a.Start();
                }
                catch (Exception ex)
                {
                   logException(ex);
                }

			}

            public void stop()
            {
                try
                {
                    base.stop();
                    isRunning = false;
                    broke = true;
                    // The null check makes repeated stop calls harmless, because the collection is
                    // completed and disposed only once.
                    if (cq != null)
                    {
                        this.cq.CompleteAdding();
                        cq.Dispose();
                        cq = null;
                    }
                }
                catch (Exception ex)
                {
                    logException(ex);
                }
                    
            }

            /// <summary>
            /// 检查连接状态：本地端口的TCP连接已不是Established时认为socket已经假死，
            /// 按连接断开处理（停止并通知重连）
            /// </summary>
            public void checkConnectStatus()
            {
                try
                {
                    bool established = false;
                    // Looks for an Established OS TCP connection whose local endpoint equals
                    // locanIpPort. If none exists, including when locanIpPort is empty, the
                    // connection is reported as broken through the same path the base class uses.
                    TcpConnectionInformation[] connections = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections();
                    foreach (TcpConnectionInformation c in connections)
                    {
                        if (c.LocalEndPoint.ToString() == locanIpPort && c.State == TcpState.Established)
                        {
                            established = true;
                            break;
                        }
                    }
                    if (!established)
                    {
                        onConnectStateChange("Connection to Server broken! checkConnectStatus");
                    }
                }
                catch (Exception ex)
                {
                    logException(ex);
                }
            }

            private int maxDelay = 0;
            public void processRecieveDate(object stateInfo)
            {
                try
                {
                    while (isRunning)
                    {
                        try
                        {
                            if (cq == null) break;
                            // Blocks until an item arrives. After stop completes the collection,
                            // Take throws; the inner catch logs it and the loop then ends on
                            // isRunning or the null check.
                            string data = cq.Take();//如果没有会阻塞）                        
                            NetInfo netInfo = new NetInfo();
                            netInfo.MyReadString(data);
                            if (netInfo.code == CommandCode.MARKET01)
                            {
                                mainwin.ReceiveGateProcess(netInfo);
                                // maxDelay keeps the largest backlog seen after a market message.
                                // A backlog above 5 is logged with both the current and the
                                // maximum count.
                                if (maxDelay < cq.Count)
                                {
                                    maxDelay = cq.Count;
                                }
                                if (cq.Count > 5)
                                {
                                    mainwin.mainWin.exceptionMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "》》》行情来不及处理数："+cq.Count+";最大数："+maxDelay);
                                }

                            }
                            else
                            {
                                //用于消除WPF启动在刚刚登录时的闪烁问题
                                if (mainwin.mainWin.loadDataFlag == true)
                                {
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(mainwin.ReceiveGateProcess), netInfo);
                                }
                                else
                                {
                                    mainwin.ReceiveGateProcess(netInfo);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            logException(ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    errorLogger.log(1, ex.ToString());
                    // Starts the loop again on the same thread if an exception escapes the inner
                    // handler while the client is still running.
                    if (isRunning == true)                    
                    processRecieveDate(null);
                }
            }

            /**
     * 向服务器端发送消息
     */
            public void sendMsg(CommonClassLib.NetInfo netInfo)
            {
                try
                {
                    //---1.生成数组缓冲区
                    byte[] data = CommonFunction.CommonFunction.ObjectStringToBytes(netInfo.MyToString());
                    this.sendMsg(data);
                }
                catch (Exception ex)
                {
                    logException(ex);
                }
            }

            /**
     * 向服务器端发送消息
     */
            public void sendMsg2(CommonClassLib.NetInfo netInfo)
            {
                try
                {
                    //---1.生成数组缓冲区
                    byte[] data = CommonFunction.CommonFunction.ObjectStringToBytes2(netInfo.MyToString());
                    this.sendMsg(data);


                 

                }
                catch (Exception ex)
                {
                    logException(ex);
                }
            }

            private void SendHeartBit()
            {
                try
                {
                    // Sends the prebuilt heartBit bytes. If the constructor failed before building
                    // them, this passes null to the base send.
                    this.sendMsg(heartBit);
                }
                catch (Exception ex)
                {
                    logException(ex);
                }
            }
	}
}
