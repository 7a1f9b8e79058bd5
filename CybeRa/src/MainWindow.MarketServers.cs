/*
 * Connects the program to market data and keeps quotes current, through three paths: a CTP
 * domestic quote session, UDP broadcast packets, and TCP connections to market servers keyed by
 * exchange code. On the CTP path, a login response sets a flag and creates a one-second WinForms
 * timer, and that timer's tick runs the success handling: it rewires the event handlers, updates
 * the window title and requests quotes. Each CTP depth tick is converted into a MarketInfo and
 * handed to the matching StockInfo. On the TCP path, a connect callback wraps the TcpClient in a
 * DataReadWrite and starts a read loop. Each read appends data and, if no parser is running,
 * starts a background thread that splits the data into packages and dispatches them. Shared state
 * includes the allDone event between a connect call and its callback, datareadwriteSendToMarket,
 * marketConnectionList, and the per-exchange reconnecting flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using CommonClassLib;
using CybeRa.common;
using CalmBeltFund.Trading.CTP;
using System.Management;
using ClassLibraryGlobalValue;


namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 组织国际市场行情和国内行情的控件
        /// <summary>
        /// Each tick makes one decision and then stops and disposes the timer. If the session is
        /// connected, not yet logged in and needs a login, it calls UserLogin. Otherwise it sets
        /// canLogin instead. If UserLogin throws, the Stop is skipped and the check runs again on
        /// the next tick.
        /// </summary>
        private void timer_Tick_Login(object sender, System.EventArgs e)
        {
            try
            {
                if (marketInnerObj.isConnect && !marketInnerObj.isLogin && marketInnerObj.needLogin)
                {
                    marketInnerObj.UserLogin();
                    //关闭本定时器
                    if (timer_Login != null)
                    {
                        timer_Login.Stop();
                        timer_Login.Dispose();
                        // Clearing the field means later null checks on timer_Login see no live
                        // timer, and the Stop and Dispose block is not run twice.
                        timer_Login = null;
                    }
                }
                else
                {
                    // Reached when any of the three conditions fails, for example when the session
                    // is not connected or is already logged in.
                    marketInnerObj.canLogin = true;
                    //关闭本定时器
                    if (timer_Login != null)
                    {
                        timer_Login.Stop();
                        timer_Login.Dispose();
                        timer_Login = null;
                    }
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        /// <summary>
        /// The flag is tested and cleared before the handler runs, so one login success leads to
        /// exactly one doLoginSuccessInnerMarket call, even though this timer keeps ticking every
        /// second and is never stopped here. A later success sets the flag again and is picked up
        /// on the next tick.
        /// </summary>
        private void timer_Tick_LoginSuccessInnerMarket(object sender, System.EventArgs e)
        {
            try
            {
                if(need_doLoginSuccessInnerMarket)
                {
                    // The flag is cleared before the call, so if doLoginSuccessInnerMarket throws,
                    // the success handling is not retried on the next tick.
                    need_doLoginSuccessInnerMarket = false;
                    doLoginSuccessInnerMarket();
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        /// <summary>
        /// 登录国内行情成功的处理
        /// </summary>
        private void doLoginSuccessInnerMarket()
        {
            try
            {
                //输出log
                errorMsgLog.log(LogLevel.IMPORTANT, "国内行情连接登陆成功！");
                //注册行情的处理方法
                marketInnerObj.DepthMarketDataResponse -= new System.EventHandler<CTPEventArgs<CThostFtdcDepthMarketDataField>>(innerMarket_DepthMarketDataResponse);
                // Each handler is removed before it is added, so repeated login successes leave
                // exactly one subscription per handler. Removing a handler that was never attached
                // does nothing.
                marketInnerObj.DepthMarketDataResponse += new System.EventHandler<CTPEventArgs<CThostFtdcDepthMarketDataField>>(innerMarket_DepthMarketDataResponse);
                marketInnerObj.UserLoginResponse -= new EventHandler<CTPEventArgs<CThostFtdcRspUserLoginField>>(innerMarket_UserLoginResponse);
                marketInnerObj.UserLoginResponse += new EventHandler<CTPEventArgs<CThostFtdcRspUserLoginField>>(innerMarket_UserLoginResponse);

                //更改窗口标题显示
                string tmp = this.Title;
                // The title is changed only when it contains the disconnected marker, in which
                // case that marker is swapped for the normal one. A title without the marker is
                // left as it is.
                if (tmp.IndexOf("内盘行情断开") >= 0)
                {
                    tmp = tmp.Replace("内盘行情断开", "内盘行情正常");
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.Title = tmp;
                        this.updateWinTitle();
                    }));
                }

                //登陆成功后先请求入参设定里面设定的商品行情
                this.requestInfoLog.log(LogLevel.IMPORTANT, "登录内盘行情成功后请求行情");
                //发送行情请求
                this.startReceiveMarketDataFlag = true;
                // The receive flag is set before the quote request is sent, so it is already true
                // when the request goes out.
                sendMarketDataRequestMessage();
            }
            catch (Exception exp)
            {
                this.logException(exp);
            }
        }

        /// <summary>
        /// Does the reverse title swap: the normal marker becomes the disconnected one.
        /// startReceiveMarketDataFlag is set only inside that branch, so if the title does not show
        /// the normal marker, the flag is left unchanged.
        /// </summary>
        private void doLoginFailInnerMarket()
        {
            try
            {
                //输出log
                errorMsgLog.log(LogLevel.IMPORTANT, "国内行情连接登陆失败！");
                //更改窗口标题显示
                string tmp = this.Title;
                if (tmp.IndexOf("内盘行情正常") >= 0)
                {
                    tmp = tmp.Replace("内盘行情正常", "内盘行情断开");
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.Title = tmp;
                        //发送行情请求
                        startReceiveMarketDataFlag = true;
                        this.updateWinTitle();
                    }));
                }              
            }
            catch (Exception exp)
            {
                this.logException(exp);
            }
        }

        //登录
        private void innerMarket_UserLoginResponse(object sender, CTPEventArgs<CThostFtdcRspUserLoginField> e)
        {
            try
            {
                // Returns early when the sender, the session, the event args or its ResponseInfo
                // is null. Such a response counts as neither a success nor a failure.
                if (sender == null || marketInnerObj == null || e == null || e.ResponseInfo == null)
                {
                    return;
                }

                // A non-zero ErrorID means the login failed. CancelAsync only requests
                // cancellation of loginWorker. After that, the title is switched to disconnected
                // and the error is logged.
                if (e.ResponseInfo.ErrorID != 0)
                {
                    this.loginWorker.CancelAsync();
                    this.doLoginFailInnerMarket();

                    //输出log
                    errorMsgLog.log(LogLevel.IMPORTANT, "国内行情连接登陆错误:" + "ErrorID=" + e.ResponseInfo.ErrorID + ";Message=" + e.ResponseInfo.Message);

                }
                else
                {
                    //内盘行情登录成功后
                    this.need_doLoginSuccessInnerMarket = true;

                    // The success timer is created only once. Later successes only set
                    // need_doLoginSuccessInnerMarket and rely on the existing timer to notice it.
                    // It is created through the Dispatcher so that the timer belongs to the UI
                    // thread and its Tick handler runs there.
                    if (this.timer_LoginSuccessInnerMarket == null)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            timer_LoginSuccessInnerMarket = new System.Windows.Forms.Timer();
                            // With a 1000 ms interval, the success handling runs up to about one
                            // second after the login response arrives.
                            timer_LoginSuccessInnerMarket.Interval = 1000;
                            timer_LoginSuccessInnerMarket.Enabled = true;
                            timer_LoginSuccessInnerMarket.Tick += new System.EventHandler(timer_Tick_LoginSuccessInnerMarket);
                            timer_LoginSuccessInnerMarket.Start();
                        }));                       
                    }                   
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        //登出
        private void innerMarket_UserLogoutResponse(object sender, CTPEventArgs e)
        {
            try
            {
                // Logout responses are only logged. No connection or login state is changed here.
                if(e != null && e.ResponseInfo != null)
                {
                    errorMsgLog.log(LogLevel.IMPORTANT, "国内行情连接登出返回:" + "ErrorID=" + e.ResponseInfo.ErrorID + ";Message=" + e.ResponseInfo.Message);
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        //错误
        private void innerMarket_ErrorResponse(object sender, CTPEventArgs e)
        {
            try
            {
                // Error responses are only logged. They trigger no reconnect and change no flags.
                if(e != null && e.ResponseInfo != null)
                {
                    errorMsgLog.log(LogLevel.IMPORTANT, "国内行情错误返回:" + "ErrorID=" + e.ResponseInfo.ErrorID + ";Message=" + e.ResponseInfo.Message);
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        /// <summary>
        /// 当内盘行情获取到后 计算
        /// </summary>
        public void innerMarket_DepthMarketDataResponse(object sender, CTPEventArgs<CThostFtdcDepthMarketDataField> e)
        {
            try
            {
                if (e == null)
                {
                    return;
                }

                // A response that carries a non-zero ErrorID is logged and dropped. A null
                // ResponseInfo is treated as a good tick.
                if (e.ResponseInfo != null && e.ResponseInfo.ErrorID != 0)
                {
                    //行情receive错误
                    errorMsgLog.log(LogLevel.IMPORTANT, "国内行情接收行情数据错误返回:" + "ErrorID=" + e.ResponseInfo.ErrorID + ";Message=" + e.ResponseInfo.Message);
                }
                else
                {
                    CThostFtdcDepthMarketDataField tmpInfo = e.Value;

                    StockInfo stockInfo = null;

                    // When both flags are true, the instrument is looked up in
                    // marketDataDicInnerKey. Otherwise it is resolved through getStockInfoByCode.
                    // An instrument with no match returns null, and its tick is silently dropped.
                    if (useUpperTraderInnerMarketServerFlag == true && InnerTradeFlag == true)
                    {
                        stockInfo = getStockInfoByInnerUpperCode(tmpInfo.InstrumentID);
                    }
                    else
                    {
                        stockInfo = getStockInfoByCode(tmpInfo.InstrumentID);
                    }

                    if (stockInfo != null)
                    {
                        // A fresh MarketInfo is built for each tick. Any field that the generator
                        // skips keeps the MarketInfo default.
                        MarketInfo newInfo = new MarketInfo();

                        //生成MarketInfo
                        generateMarketInfoByCThostFtdcDepthMarketDataField(tmpInfo, stockInfo, ref newInfo);

                        // generateMarketInfoByCThostFtdcDepthMarketDataField catches its own
                        // exceptions, so this call still runs with a partly filled MarketInfo if
                        // the conversion fails partway through.
                        stockInfo.SetMarketData(newInfo);
                    }
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        /// <summary>
        /// 通过加入hq来做 可以使用行情中转器来进行设定
        /// </summary>
        public StockInfo getStockInfoByInnerUpperCode(string code)
        {
            // Callers only ever get a StockInfo or null. A code missing from the dictionary
            // returns null. An exception is logged together with the code and also returns null.
            try
            {
                //判断是否在字典里面存在 如果不存在的话 就是没有加在里面 需要与后台进行沟通 将其加在行情中转器
                if (this.marketDataDicInnerKey.ContainsKey(code))
                {
                    return this.marketDataDicInnerKey[code];
                }
                else
                {
                    return null;
                }
            }
            catch (Exception exp)
            {
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "内盘行情数据取得失败：合约代码=" + code + exp.ToString());
                return null;
            }
        }

        /// <summary>
        /// 生成MarketInfo
        /// </summary>
        public void generateMarketInfoByCThostFtdcDepthMarketDataField(CThostFtdcDepthMarketDataField tmpInfo, StockInfo stockInfo, ref MarketInfo newInfo)
        {
            // Every price field is formatted with the instrument's dotLength and copied only when
            // the raw value is below 10000000. A price at or above that value leaves the target
            // field unset. Volumes, open interest and time are copied as plain strings without
            // that check.
            try
            {
                newInfo.code = tmpInfo.InstrumentID;

                //买量
                newInfo.buyNumber = tmpInfo.BidVolume1.ToString();
                //买价            
                if (tmpInfo.BidPrice1 < 10000000)
                {
                    newInfo.buyPrice = common.Utils.getFormatMoney_DotLenOld(tmpInfo.BidPrice1.ToString(), stockInfo.dotLength);
                }
                //卖量
                newInfo.saleNumber = tmpInfo.AskVolume1.ToString();
                //卖价
                if (tmpInfo.AskPrice1 < 10000000)
                {
                    newInfo.salePrice = common.Utils.getFormatMoney_DotLenOld(tmpInfo.AskPrice1.ToString(), stockInfo.dotLength);
                }
                //现手
                if (common.Utils.PaseInt(stockInfo.totalNumber) != 0)
                {
                    newInfo.currNumber = (tmpInfo.Volume - common.Utils.PaseInt(stockInfo.totalNumber)).ToString();
                }
                else
                {
                    //重新寄上总成交量的差分 一开始为0
                    if (tmpInfo.LastPrice < 10000000)
                    {
                        newInfo.currNumber = "1";
                    }
                }
                //成交量
                newInfo.filledNum = tmpInfo.Volume.ToString();
                //现价
                if (tmpInfo.LastPrice < 10000000)
                {
                    newInfo.currPrice = common.Utils.getFormatMoney_DotLenOld(tmpInfo.LastPrice.ToString(), stockInfo.dotLength);
                }
                //最高
                if (tmpInfo.HighestPrice < 10000000)
                {
                    newInfo.high = common.Utils.getFormatMoney_DotLenOld(tmpInfo.HighestPrice.ToString(), stockInfo.dotLength);
                }
                //最低
                if (tmpInfo.LowestPrice < 10000000)
                {
                    newInfo.low = common.Utils.getFormatMoney_DotLenOld(tmpInfo.LowestPrice.ToString(), stockInfo.dotLength);
                }
                //开盘
                if (tmpInfo.OpenPrice < 10000000)
                {
                    newInfo.open = common.Utils.getFormatMoney_DotLenOld(tmpInfo.OpenPrice.ToString(), stockInfo.dotLength);
                }
                //昨结算--公布的结算价
                if (tmpInfo.PreSettlementPrice < 10000000)
                {
                    newInfo.oldClose = common.Utils.getFormatMoney_DotLenOld(tmpInfo.PreSettlementPrice.ToString(), stockInfo.dotLength);
                }

                //持仓数
                newInfo.holdNum = tmpInfo.OpenInterest.ToString();
                //时间
                newInfo.time = tmpInfo.UpdateTime.ToString();
                //类型 z 现价 s 结算价
                newInfo.type = "Z";
            }
            catch (Exception exp)
            {
                // The exception is only logged. Fields set before the failure stay in newInfo.
                logException(exp);
            }
        }
        #endregion

        /// <summary>
        /// 接收UDP广播数据
        /// </summary>
        private void marketDataReceiveSocket_OnDataReceived(object sender, SocketAsyncEventArgs e)
        {
            try
            {
                // Exactly BytesTransferred bytes are copied from offset 0 of the event buffer and
                // then decoded as UTF-16 (Encoding.Unicode). MyReadString then parses that text
                // into a MarketInfo.
                int length = e.BytesTransferred;
                byte[] receive = new byte[length];
                Array.Copy(e.Buffer, 0, receive, 0, length);

                var message = Encoding.Unicode.GetString(receive);

                MarketInfo info = new MarketInfo();
                info.MyReadString(message);

                string code = info.code;

                // One packet can update several StockInfo entries that share a code. FindAll
                // returns an empty list when there is no match, in which case nothing is updated.
                // Parallel.ForEach passes the same MarketInfo instance to every matching item at
                // the same time.
                List<StockInfo> infos = StockDataList.FindAll(p => p.code == code);

                if (infos != null)
                {
                    Parallel.ForEach(infos, item =>
                    {
                        item.SetMarketData(info);
                    });
                }
            }
            catch (Exception ex)
            {
                // Failures while receiving UDP data are only logged. Nothing here reconnects or
                // stops the receive.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "接收UDP行情出错！" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        #region 中国市场网络
        /// <summary>
        /// 行情/期权/客户服务器联结 回调函数
        /// </summary>
        /// <param name="iar"></param>
        private void ConnectMarketCallBack(IAsyncResult iar)
        {
            //释放等待连接结果的线程
            allDone.Set();
            try
            {
                // AsyncState is the TcpClient that was passed to BeginConnect. EndConnect rethrows
                // a failed connect, which sends control to the catch and then to
                // do_lostMarketConnect. allDone was already set above, so the waiting caller is
                // released whether the connect succeeded or failed.
                TcpClient tmp = (TcpClient)iar.AsyncState;

                tmp.EndConnect(iar);

                //不设置即时发送
                tmp.NoDelay = false;
                //设置接收缓存10K
                tmp.ReceiveBufferSize = 10240;

                // The title is changed only after the user has logged in and only if it shows the
                // server-disconnected marker.
                if (hasLogin == true)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        string tmp2 = this.Title;
                        if (tmp2.IndexOf("行情服务器已断开") >= 0)
                        {
                            tmp2 = tmp2.Replace("行情服务器已断开", "行情服务器正常");
                            Title = tmp2;
                        }
                    }));

                }

                // The status is marked OK before the DataReadWrite is created and the first read
                // is posted.
                server_hangqing_connection_status = common.Constants.TRADE_NETSTATUS_OK;

                DataReadWrite write = new DataReadWrite(tmp);

                // The new DataReadWrite replaces datareadwriteSendToMarket, so later sends go over
                // this connection.
                datareadwriteSendToMarket = write;

                // This first BeginRead starts the receive loop, and ReadMarketServerCallBack keeps
                // it going by posting each next read.
                write.ns.BeginRead(write.read, 0, write.read.Length, new AsyncCallback(ReadMarketServerCallBack), write);
            }
            catch (Exception exp)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exp.TargetSite + exp.Message + exp.StackTrace + exp.ToString(), "connectmarketcallback");

                do_lostMarketConnect();

            }
        }

        /// <summary>
        /// 联结行情备份服务器
        /// </summary>
        public bool do_ConnectMarketBackUpServer()
        {
            try
            {

                // A new client is created only when the current socket is missing or disconnected.
                // An existing live connection is kept, and the method returns true. If marketTcp
                // itself is null, the property access throws, and the outer catch returns false.
                if (marketTcp.Client == null || (marketTcp.Client != null && marketTcp.Client.Connected == false))
                {
                    marketTcp = new TcpClient(AddressFamily.InterNetwork);

                    string ip = common.Utils.getIniValue("BackUpServer", "IP", marketConfig);
                    int port = common.Utils.PaseInt(common.Utils.getIniValue("BackUpServer", "PORT", marketConfig));
                    // Host and port come from the [BackUpServer] section, but the on/off switch is
                    // ISUSE in [Server]. Any ISUSE value other than 1 returns false without
                    // connecting, even though marketTcp has already been replaced by a new,
                    // unconnected client.
                    int isUse = common.Utils.PaseInt(common.Utils.getIniValue("Server", "ISUSE", marketConfig));
                    if (isUse == 1)
                    {
                        isUseMarketServer = true;

                    }
                    else
                    {
                        return false;
                    }

                    // IPAddress.Parse throws FormatException for text that is not a valid IP. That
                    // exception reaches the outer catch, which returns false.
                    IPAddress address = IPAddress.Parse(ip);
                    IPEndPoint endPoint = new IPEndPoint(address, port);
                    AsyncCallback callBack = new AsyncCallback(ConnectBackUpMarketCallBack);

                    // The event is reset before BeginConnect and waited on afterwards. This makes
                    // the caller block until ConnectBackUpMarketCallBack calls allDone.Set.
                    allDone.Reset();

                    try
                    {
                        marketTcp.BeginConnect(address, port, callBack, marketTcp);
                    }
                    catch (Exception exp)
                    {
                        exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exp.TargetSite + exp.Message + exp.StackTrace + exp.ToString());
                    }

                    allDone.WaitOne();
                }

                // A true result means an attempt was started or a live connection was kept, not
                // that the connect succeeded. Connect failures are handled in the callback.
                return true;
            }
            catch (Exception exp)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exp.TargetSite + exp.Message + exp.StackTrace + exp.ToString(), "do_ConnectMarketBackUpServer");
                do_lostMarketBackUpConnect();
                return false;
            }
        }

        /// <summary>
        /// 行情备份服务器联结 回调函数
        /// </summary>
        /// <param name="iar"></param>
        private void ConnectBackUpMarketCallBack(IAsyncResult iar)
        {
            // The event is set before EndConnect, as in the main callback, so the blocked caller
            // is released on both success and failure.
            allDone.Set();
            try
            {
                TcpClient tmp = (TcpClient)iar.AsyncState;

                tmp.EndConnect(iar);

                //不设置即时发送
                tmp.NoDelay = false;
                //设置接收缓存10K
                tmp.ReceiveBufferSize = 10240;

                if (hasLogin == true)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        string tmp2 = this.Title;
                        if (tmp2.IndexOf("行情服务器已断开") >= 0)
                        {
                            tmp2 = tmp2.Replace("行情服务器已断开", "行情服务器正常");
                            Title = tmp2;
                        }
                    }));
                }

                server_hangqing_connection_status = common.Constants.TRADE_NETSTATUS_OK;

                //创建DataReadWrite
                DataReadWrite write = new DataReadWrite(tmp);

                datareadwriteSendToMarket = write;

                // The backup connection reuses ReadMarketServerCallBack. Later read errors on it
                // therefore call do_lostMarketConnect, while a failed connect in this callback
                // calls do_lostMarketBackUpConnect.
                write.ns.BeginRead(write.read, 0, write.read.Length, new AsyncCallback(ReadMarketServerCallBack), write);
            }
            catch (Exception exp)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exp.TargetSite + exp.Message + exp.StackTrace + exp.ToString(), "ConnectBackUpMarketCallBack");

                //所有国际市场连接的断开操作
                do_lostMarketBackUpConnect();
            }
        }

        #region 行情服务器主服务器读网络
        /// <summary>
        /// 从行情服务器读数据回调函数
        /// </summary>
        /// <param name="iar"></param>
        private void ReadMarketServerCallBack(IAsyncResult iar)
        {
            DataReadWrite datareadwritetmp = (DataReadWrite)iar.AsyncState;

            try
            {
                //读取数据
                int n = 0;

                // EndRead returns the number of bytes received. An I/O error thrown here goes to
                // the catch and marks the connection lost.
                n = datareadwritetmp.ns.EndRead(iar);

                // A read of 0 bytes means the server closed the connection.
                if (n > 0)
                {
                    // The n received bytes are handed to the DataReadWrite, which accumulates them
                    // until a parser thread processes them.
                    datareadwritetmp.addData(n);

                    //解析数据
                    if (datareadwritetmp.existDealThread == false)
                    {
                        datareadwritetmp.existDealThread = true;

                        Thread receiveThread = new Thread(() => do_ReceiveMarketData(datareadwritetmp));
                        // As a background thread, the parser does not keep the process alive at
                        // shutdown.
                        receiveThread.IsBackground = true;
                        receiveThread.Start();
                    }
                }
                else
                {
                    //主服务器连接关闭
                    do_lostMarketConnect();
                    return;
                }

                // InitReadArray is called before write.read is reused as the target of the next
                // BeginRead.
                datareadwritetmp.InitReadArray();

                // The next read is posted after data arrives, keeping one receive outstanding per
                // connection until the server closes it or an exception ends the loop.
                datareadwritetmp.ns.BeginRead(datareadwritetmp.read, 0, datareadwritetmp.read.Length, new AsyncCallback(ReadMarketServerCallBack), datareadwritetmp);
            }
            catch (Exception exp)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exp.TargetSite + exp.Message + exp.StackTrace + exp.ToString(), "readmarketsetvercallback");
                //主服务器连接关闭
                do_lostMarketConnect();
            }
        }
        #endregion

        #region 分市场交易所行情读网络
        /// <summary>
        /// Works the same as ReadMarketServerCallBack but posts itself for the next read. Both end
        /// of stream (0 bytes) and exceptions call do_lostMarketConnect.
        /// </summary>
        private void ReadExchangeCodeMarketServerCallBack(IAsyncResult iar)
        {
            DataReadWrite datareadwritetmp = (DataReadWrite)iar.AsyncState;

            try
            {
                //读取数据
                int n = 0;

                n = datareadwritetmp.ns.EndRead(iar);

                if (n > 0)
                {
                    datareadwritetmp.addData(n);

                    //解析数据
                    if (datareadwritetmp.existDealThread == false)
                    {
                        datareadwritetmp.existDealThread = true;

                        Thread receiveThread = new Thread(() => do_ReceiveMarketData(datareadwritetmp));
                        receiveThread.IsBackground = true;
                        receiveThread.Start();
                    }
                }
                else
                {
                    //主服务器连接关闭
                    do_lostMarketConnect();
                    return;
                }

                datareadwritetmp.InitReadArray();

                datareadwritetmp.ns.BeginRead(datareadwritetmp.read, 0, datareadwritetmp.read.Length, new AsyncCallback(ReadExchangeCodeMarketServerCallBack), datareadwritetmp);
            }
            catch (Exception exp)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exp.TargetSite + exp.Message + exp.StackTrace + exp.ToString(), "ReadExchangeCodeMarketServerCallBack");
                //主服务器连接关闭
                do_lostMarketConnect();
            }
        }
        #endregion

        #region 行情服务器主服务器写网络
        /// <summary>
        /// 发送信息给行情服务器
        /// </summary>
        public void SendMarketServerDataPackage(string inputMessage)
        {
            try
            {
#region 国内行情发送
                // Routing depends only on the text. Any message containing "KRX:" anywhere goes to
                // the KRX connection, and every other message goes to the CME connection. The
                // message is sent only when the matching connection exists and its status is OK.
                // Otherwise it is dropped without a log entry.
                if(inputMessage.IndexOf("KRX:") >= 0)
                {
                    TcpConnectionObj connObj = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "KRX");

                    if (connObj != null && connObj.connection_status == common.Constants.TRADE_NETSTATUS_OK)
                    {
                        NetInfo newInfo = new NetInfo();
                        // The raw message is wrapped in a NetInfo with command MARKET01, and the
                        // connection object handles the send.
                        newInfo.code = CommandCode.MARKET01;
                        newInfo.infoT = inputMessage;

                        connObj.SendData(newInfo);
                    }
                }
#endregion
                else
                {
TcpConnectionObj connObj = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "CME");
                
                if (connObj != null && connObj.connection_status == common.Constants.TRADE_NETSTATUS_OK)
                {
                    NetInfo newInfo = new NetInfo();
                    newInfo.code = CommandCode.MARKET01;
                    newInfo.infoT = inputMessage;

                    connObj.SendData(newInfo);
                }
                }
                

            }
            catch (Exception exp)
            {
                // Any exception while building or sending the message marks the market connection
                // as lost.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exp.TargetSite + exp.Message + exp.StackTrace + exp.ToString(), "sendmarketserverdatapackage");
                do_lostMarketConnect();
            }
        }

        /// <summary>
        /// 发送包裹到行情服务器 回调函数
        /// </summary>
        /// <param name="iar"></param>
        public void SendMarketServerCallBack(IAsyncResult iar)
        {
            // Completes an asynchronous write that was started with a DataReadWrite as its state.
            // A failed EndWrite marks the market connection as lost.
            DataReadWrite tmpclient = (DataReadWrite)iar.AsyncState;

            try
            {
                tmpclient.ns.EndWrite(iar);
            }
            catch (Exception exp)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exp.TargetSite + exp.Message + exp.StackTrace + exp.ToString(), "sendmarketservercallback");
                do_lostMarketConnect();
            }
        }
        #endregion

        #endregion

        #region 行情收发更新
        public void do_ReceiveMarketData(DataReadWrite write)
        {
            try
            {
                // generateDataPackage splits the accumulated data into totalRead strings. Each
                // non-empty string is parsed into a NetInfo and dispatched in list order through
                // do_OneReceiveMarketData. Empty strings are skipped.
                write.generateDataPackage();

                if (write.totalRead.Count > 0)
                {
                    for (int i = 0; i < write.totalRead.Count; i++)
                    {
                        string package = write.totalRead[i];

                        if (package.Length > 0)
                        {
                            NetInfo info = new NetInfo();
                            info.MyReadString(package);

                            do_OneReceiveMarketData(info);
                        }
                    }

                    // The list is cleared after every package has been dispatched; on an
                    // exception mid-loop it is cleared in the catch below.
                    write.ClearList();
                }

                // Reset here on success and in the catch on failure, so ReadMarketServerCallBack
                // can start another parser for this connection.
                write.existDealThread = false;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                write.ClearList();
                write.existDealThread = false;
            }
        }
        #endregion

        #region 联结中国市场服务器
        /// <summary>
        /// 联结中国市场服务器
        /// </summary>
        public bool do_ConnectMarketServerByExchangeCode(string exchangeCode)
        {
            try
            {
                //删除当前连接，重新创建一个连接 CME
                TcpConnectionObj connObj = marketConnectionList.Find(p => p.exchangeCode == exchangeCode);
                if (connObj != null)
                {
                    try
                    {
                        connObj.shutDown();

                        marketConnectionList.Remove(connObj);
                    }
                    catch (Exception exp)
                    {
                        exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "关闭连接失败：" + exp.ToString());
                    }
                }

                //从配置文件中加载行情服务器配置信息到内存
                string ip = "";
                string port = "";

                // currMarketServer is expected in the form "host:port". The part before the first
                // ':' becomes the IP and the next part the port. A value with no ':' throws
                // IndexOutOfRangeException, and the method returns false.
                ip = currMarketServer.Split(':')[0];
                port = (currMarketServer.Split(':'))[1];

                // The configured server is the only endpoint, with empty backup strings. Both
                // reconnect flags are turned off, so this object does not retry on its own.
                connObj = new TcpConnectionObj(this, 1, ip, port, "", "");
                connObj.reconnecBackupFlag = false; //不允许重连备用服务器

                connObj.reconnecFlag = false; //不允许重连服务器

                connObj.exchangeCode = exchangeCode;
                // The connect call is made before the object is added to marketConnectionList. If
                // do_Connect throws, the new object is not added and the method returns false.
                connObj.do_Connect();

                marketConnectionList.Add(connObj);

                return true;

            }
            catch (Exception exp)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exp.TargetSite + exp.Message + exp.StackTrace + exp.ToString(), "do_ConnectMarketServerByExchangeCode");
                return false;
            }
            finally
            {
                // The CME or KRX reconnecting flag is cleared on every exit path, success or
                // failure, so another reconnect can begin.
                if (exchangeCode == "CME")
                {
                    reconnectingMarketServer_CME = false;
                }
                else if (exchangeCode == "KRX")
                {
                    reconnectingMarketServer_KRX = false;
                }
            }
        }


        /// <summary>
        /// Reads the primary and backup endpoints for the exchange from the ini file, using the
        /// "Test" sections when IsMoNiFlag is true. It then removes any current connection for the
        /// code and connects through do_Connect_Backup. The finally block clears only the CME
        /// reconnecting flag.
        /// </summary>
        public bool do_ConnectMarketBackupServerByExchangeCode(string exchangeCode)
        {
            try
            {
                //删除当前连接，重新创建一个连接 CME
                TcpConnectionObj connObj = marketConnectionList.Find(p => p.exchangeCode == exchangeCode);
                if (connObj != null)
                {
                    try
                    {
                        connObj.shutDown();

                        marketConnectionList.Remove(connObj);
                    }
                    catch (Exception exp)
                    {
                        exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "关闭连接失败：" + exp.ToString());
                    }
                }

                //从配置文件中加载行情服务器配置信息到内存
                string ip = "";
                string port = "";
                if (IsMoNiFlag == false)//不是模拟行情的话
                {
                    ip = common.Utils.getIniValue("Server_" + exchangeCode, "IP", marketConfig);
                    port = common.Utils.getIniValue("Server_" + exchangeCode, "PORT", marketConfig);
                }
                else
                {
                    ip = common.Utils.getIniValue("ServerTest_" + exchangeCode, "IP", marketConfig);
                    port = common.Utils.getIniValue("ServerTest_" + exchangeCode, "PORT", marketConfig);
                }

                string ipbackup = "";
                string portbackup = "";
                if (IsMoNiFlag == false)//不是模拟行情的话
                {
                    ipbackup = common.Utils.getIniValue("BackUpServer_" + exchangeCode, "IP", marketConfig);
                    portbackup = common.Utils.getIniValue("BackUpServer_" + exchangeCode, "PORT", marketConfig);
                }
                else
                {
                    ipbackup = common.Utils.getIniValue("BackUpServerTest_" + exchangeCode, "IP", marketConfig);
                    portbackup = common.Utils.getIniValue("BackUpServerTest_" + exchangeCode, "PORT", marketConfig);
                }

                //判断当前使用行情服务器
                string isBackUp = common.Utils.getIniValue("ServerSet", "MarketServer", selfServersetConfig);

                // The selfServersetConfig MarketServer value picks the order of the endpoints. If
                // it equals ipbackup + ":" + portbackup, the backup endpoint is passed as the
                // primary and the configured primary as the fallback. Any other value, or a value
                // that isNull rejects, keeps the primary first.
                bool flag = false;
                if (!common.Utils.isNull(isBackUp))
                {
                    //备用服务器
                    if (isBackUp == ipbackup + ":" + portbackup)
                    {
                        flag = true;
                    }
                }

                if (flag)
                {
                    //新增备用连接
                    if(!common.Utils.isNull(ipbackup))
                    {
                        // An empty backup IP in this branch returns false without connecting. Any
                        // earlier connection for the code has already been removed by this point.
                        connObj = new TcpConnectionObj(this, 1, ipbackup, portbackup, ip, port);
                        connObj.reconnecBackupFlag = false; //不允许重连备用服务器

                        connObj.reconnecFlag = false; //不允许重连服务器

                        connObj.exchangeCode = exchangeCode;
                        connObj.do_Connect_Backup();

                        marketConnectionList.Add(connObj);
                    }
                    else
                    {
                        return false;
                    }                  


                    return true;
                }
                else
                {
                    //新增备用连接
                    if(!common.Utils.isNull(ip))
                    {
                        // An empty primary IP in this branch returns false. Otherwise the primary
                        // endpoint is connected first, with the backup passed as the second
                        // endpoint pair.
                        connObj = new TcpConnectionObj(this, 1, ip, port, ipbackup, portbackup);
                        connObj.reconnecBackupFlag = false; //不允许重连备用服务器

                        connObj.reconnecFlag = false; //不允许重连服务器

                        connObj.exchangeCode = exchangeCode;
                        connObj.do_Connect_Backup();

                        marketConnectionList.Add(connObj);
                    }
                    else
                    {
                        return false;
                    }
                    

                    return true;
                }
            }
            catch (Exception exp)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exp.TargetSite + exp.Message + exp.StackTrace + exp.ToString(), "do_ConnectMarketBackupServerByExchangeCode");
                return false;
            }
            finally
            {
                if (exchangeCode == "CME")
                {
                    reconnectingMarketServer_CME = false;
                }
            }
        }

        /// <summary>
        /// 联结中国市场服务器
        /// </summary>
        public bool do_ConnectMarketServer()
        {
            try
            {
                // isUseMarketServer is set to true only when USE_FLAG/ISUSE is 1. Any other value
                // leaves the flag unchanged, and the CME connection is still attempted.
                int isUse = common.Utils.PaseInt(common.Utils.getIniValue("USE_FLAG", "ISUSE", marketConfig));
                if (isUse == 1)
                {
                    isUseMarketServer = true;
                }

                //删除当前连接，重新创建一个连接 CME
                do_ConnectMarketServerByExchangeCode("CME");

                return true;

            }
            catch (Exception exp)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exp.TargetSite + exp.Message + exp.StackTrace + exp.ToString(), "do_connectmarketserver");
                return false;
            }
        }

        /// <summary>
        /// Same as do_ConnectMarketServer, but goes through the endpoint-selection path of
        /// do_ConnectMarketBackupServerByExchangeCode. That call's result is also ignored.
        /// </summary>
        public bool do_ConnectMarketServerBackup()
        {
            try
            {
                int isUse = common.Utils.PaseInt(common.Utils.getIniValue("USE_FLAG", "ISUSE", marketConfig));
                if (isUse == 1)
                {
                    isUseMarketServer = true;
                }

                //删除当前连接，重新创建一个连接 CME
                do_ConnectMarketBackupServerByExchangeCode("CME");

                return true;

            }
            catch (Exception exp)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exp.TargetSite + exp.Message + exp.StackTrace + exp.ToString(), "do_ConnectMarketServerBackup");
                return false;
            }
        }
        #endregion
    }
}
