using System;
using System.Linq;
using System.Net.Sockets;
using CybeRa.common;
using ActivityLibraryComFunction;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using CommonClassLib;
using CommonFunction;
using System.Threading;
using ClassLibraryGlobalValue;
using System.Windows.Threading;
using WpfPicture;
using System.Data.OleDb;
using System.Windows.Controls.Primitives;
using System.Diagnostics;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Management;
using ICSharpCode.SharpZipLib.Zip;
using AuthCommon;
using CTPInvoke;
using System.Windows.Forms;

namespace CybeRa
{
    public partial class MainWindow : Window
    {
        #region 菜单连接行情

        /// <summary>
        /// Decides whether startTime's trading day has ended, with settleHour as the day boundary.
        /// If it has, it moves TradeDateTime.tradeDate and startTime forward one day and asks for
        /// settle prices when the CME market link is up. In every case it then opens
        /// ConnectFrontWin.
        /// </summary>
        private void MenuItem_Connect_Trade_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DateTime dtNow = DateTime.Now;
                bool OnSettleFlag = false;//自动结算标志
                // The checks below use Hour > settleHour, which is strict: at 06:45 the Hour is 6,
                // so no rollover happens yet, and the first hour that triggers one is 07:00.
                int settleHour = 6;//到次日此时则自动结算，由于交易日时间跨几天，需要来回确定不同情况
                // Same calendar day as startTime: the flag is set only if trading started before
                // 06:00 and the clock is now past hour 6, e.g. start 03:00 and now 09:00.
                if (startTime.ToString("yyyy-MM-dd") == dtNow.ToString("yyyy-MM-dd"))//例如7-9号下午6点开始交易，到9号下午6点是交易日
                {
                    //启动时到凌晨六点，为比如7-9号下午六点，开始交易到当地时间9号6点为交易日，用户启动是今天上午9点，当日出结算单，所以不需弹结算单
                    if (startTime.Hour < settleHour && dtNow.Hour > settleHour)
                    {
                        OnSettleFlag = true;
                    }

                }
                else
                {

                    // On any later calendar day, a start before 06:00 means its trading day has
                    // certainly closed, so the flag is set without looking at the current hour.
                    if (startTime.Hour < settleHour)//交易开始时间在零点至6点之间
                    {//用户启动时需要弹结算单，交易日期已结束
                        OnSettleFlag = true;
                    }
                    else
                    {
                        // The start was at or after 06:00, so its trading day runs into the next
                        // morning. Example: start 18:00 on day N, now 05:00 on day N+1 gives no
                        // rollover; now 09:00 on day N+1 gives rollover; any other date, such as
                        // day N+2, also gives rollover.
                        DateTime tt = startTime.AddDays(1);
                        //开始交易时间为6点至24点，用户启动交易时期还是当天，或下个交易日，若为当天则判断时间是否已大于6点
                        if (tt.ToString("yyyy-MM-dd") == dtNow.ToString("yyyy-MM-dd"))
                        {
                            if (dtNow.Hour > settleHour)
                            {
                                OnSettleFlag = true;
                            }

                        }
                        else
                        {
                            OnSettleFlag = true;
                        }

                    }
                }

                if (OnSettleFlag)
                {
                    // tradeDate is parsed, moved forward one day and written back as yyyyMMdd.
                    // startTime moves with it, so a second click on the same day compares against
                    // the new start and does not advance twice.
                    TradeDateTime.tradeDate = CybeRa.common.Utils.PaseDateTime(TradeDateTime.tradeDate).AddDays(1).ToString("yyyyMMdd");

                    startTime = startTime.AddDays(1);
                //弹结算单
                    SettlePriceLoadedFlag = false;
                    // Only the first connection whose exchangeCode is "CME" is checked. If it is
                    // missing or not TRADE_NETSTATUS_OK, no settle-price request is sent, but the
                    // date still advances.
                    TcpConnectionObj CMEtco = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "CME");
                    if (CMEtco != null && CMEtco.connection_status == Constants.TRADE_NETSTATUS_OK)
                    {
                        sendSettlePriceRequestMsg();
                    }
                    SettlePriceLoadedFlag = false;
                }


                // This modal dialog, owned by the main window, opens whether or not a rollover
                // took place; the handler does not return until it is closed.
                ConnectFrontWin win = new ConnectFrontWin();
                win.Owner = this;
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                // If date parsing or the request throws, the error is logged and the connect
                // dialog is not shown.
                logException(ex);
            }
        }

        private void MenuItem_Connect_Market_KRX_Click(object sender, RoutedEventArgs e)
        {
            // A second click while the KRX connection is still being made just shows a
            // "connecting" notice.
            if (!reconnectingMarketServer_KRX)
            {
                // The flag is set before the connect call, so a click that arrives while
                // do_ConnectMarketServerByExchangeCode is still running already takes the notice
                // branch.
                this.reconnectingMarketServer_KRX = true;
                do_ConnectMarketServerByExchangeCode("KRX");
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("正在连接韩国行情服务器中。。。");
            }
        }

        private void MenuItem_Connect_Market_CME_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the KRX item, this handler sets no flag itself; it only opens
            // ConnectMarketWin modally when reconnectingMarketServer_CME is false.
            if (!reconnectingMarketServer_CME)
            {
                ConnectMarketWin win = new ConnectMarketWin();
                win.Owner = this;
                win.ShowDialog(); 
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("正在连接行情服务器中。。。");
            }
        }

        #region 配置下单服务器

        /// <summary>
        /// 配置下单服务器
        /// </summary>
        /// <returns></returns>
        public bool do_ConnectFrontServer()
        {
            try
            {
                // The old front connection is shut down only when it reports TRADE_NETSTATUS_OK. A
                // failure inside shutDown is logged and swallowed, so the new connection is still
                // built.
                if (frontServerConnectionObj != null)
                {
                    if (frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                    {
                        try
                        {
                            frontServerConnectionObj.shutDown();
                        }
                        catch (Exception ex)
                        {
                            this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "关闭前置连接出错：" + ex.ToString());
                        }
                    }
                }

                // This check comes after the shutdown, so when it returns false the previous
                // connection may already be closed and no new one has been made.
                if (mustWaitFailMsgBack)
                {
                    return false;
                }

                string f_IP = "";
                string f_port = "";

                // currFrontServer must have the form "host:port". Without a colon, index 1 throws;
                // the catch then calls do_connect_fail(1, "", false) and returns false.
                f_IP = this.currFrontServer.Split(':')[0];
                f_port = this.currFrontServer.Split(':')[1];

                // Connection kind 0 with empty backup host and port, and both reconnect flags off.
                // The true returned below means only that do_Connect was called without throwing;
                // its own result is not read here, unlike in do_ConnectMsgServer.
                frontServerConnectionObj = new TcpConnectionObj(this, 0, f_IP, f_port, "", "");
                frontServerConnectionObj.reconnecBackupFlag = false;
                frontServerConnectionObj.reconnecFlag = false;
                frontServerConnectionObj.do_Connect();

                return true;
            }
            catch (Exception ex)
            {
                // Any failure while parsing or connecting is logged and reported through
                // do_connect_fail with code 1 before false is returned.
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "前置连接出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                this.do_connect_fail(1, "", false);
                return false;
            }
        }

        #endregion


        /// <summary>
        /// 连接下单服务器
        /// </summary>
        /// <returns></returns>
        public bool do_ConnectFrontServerBackup()
        {
            try
            {
                // IsMoNiFlag picks which frontConfig sections are read: "server" and
                // "backup_server" when it is false, "ServerTest" and "backup_ServerTest" when it
                // is true.
                string f_IP = "";
                string f_port = "";

                //登录时根据 .ini配置文件的信息进行，其中的 Test 有两层含义，一是  测试模拟同事配置不同   而是用于交易其作为主机    
                if (!IsMoNiFlag)
                {
                    f_IP = CybeRa.common.Utils.getIniValue("server", "IP", frontConfig);
                    f_port = CybeRa.common.Utils.getIniValue("server", "PORT", frontConfig);
                }
                else
                {
                    f_IP = CybeRa.common.Utils.getIniValue("ServerTest", "IP", frontConfig);
                    f_port = CybeRa.common.Utils.getIniValue("ServerTest", "PORT", frontConfig);
                }

                string f_IP_Backup = "";
                string f_port_Backup = "";
                if (!IsMoNiFlag)
                {
                    f_IP_Backup = CybeRa.common.Utils.getIniValue("backup_server", "IP", frontConfig);
                    f_port_Backup = CybeRa.common.Utils.getIniValue("backup_server", "PORT", frontConfig);
                }
                else
                {
                    f_IP_Backup = CybeRa.common.Utils.getIniValue("backup_ServerTest", "IP", frontConfig);
                    f_port_Backup = CybeRa.common.Utils.getIniValue("backup_ServerTest", "PORT", frontConfig);
                }

                // Here the old connection is shut down whatever its status, unlike
                // do_ConnectFrontServer, which only shuts down a connection that reports OK.
                if (frontServerConnectionObj != null)
                {
                    try
                    {
                        frontServerConnectionObj.shutDown();
                    }
                    catch (Exception ex)
                    {
                        this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "关闭前置连接出错：" + ex.ToString());
                    }
                }

                // selfServersetConfig can hold the last front server the user chose. If it equals
                // the backup "ip:port", the backup is passed as primary and the main server as
                // fallback; e.g. main A:p1, backup B:p2 and a stored "B:p2" give
                // TcpConnectionObj(B, p2, A, p1).
                string selfFrontServer = CybeRa.common.Utils.getIniValue("ServerSet", "FrontServer", this.selfServersetConfig);

                bool needReverseFlag = false;
                if (!CybeRa.common.Utils.isNull(selfFrontServer))
                {
                    if (selfFrontServer == f_IP_Backup + ":" + f_port_Backup)
                    {
                        needReverseFlag = true;
                    }
                }

                if (needReverseFlag)
                {
                    //默认配置的主服务器连接，则将备用服务器配置到主服务器去连接

                    if (!CybeRa.common.Utils.isNull(f_IP))
                    {
                        frontServerConnectionObj = new TcpConnectionObj(this, 0, f_IP_Backup, f_port_Backup, f_IP, f_port);
                        frontServerConnectionObj.reconnecBackupFlag = false;
                        frontServerConnectionObj.reconnecFlag = false;
                        frontServerConnectionObj.do_Connect_Backup();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // In the normal order the backup IP must be non-empty, or the method returns
                    // false with no new connection. Both branches use do_Connect_Backup, not
                    // do_Connect.
                    if (!CybeRa.common.Utils.isNull(f_IP_Backup))
                    {
                        frontServerConnectionObj = new TcpConnectionObj(this, 0, f_IP, f_port, f_IP_Backup, f_port_Backup);
                        frontServerConnectionObj.reconnecBackupFlag = false;
                        frontServerConnectionObj.reconnecFlag = false;
                        frontServerConnectionObj.do_Connect_Backup();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // As in do_ConnectFrontServer, an exception is logged and sent to
                // do_connect_fail(1, "", false), and false is returned.
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "前置连接出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                this.do_connect_fail(1, "", false);
                return false;
            }
        }

        public bool do_ConnectMsgServer()
        {
            try
            {
                string f_IP = "";
                string f_port = "";

                // Reads the message server address from msgConfig, using the same IsMoNiFlag
                // choice between "server" and "ServerTest" as the front server does.
                if (!IsMoNiFlag)
                {
                    f_IP = CybeRa.common.Utils.getIniValue("server", "IP", msgConfig);
                    f_port = CybeRa.common.Utils.getIniValue("server", "PORT", msgConfig);
                }
                else
                {
                    f_IP = CybeRa.common.Utils.getIniValue("ServerTest", "IP", msgConfig);
                    f_port = CybeRa.common.Utils.getIniValue("ServerTest", "PORT", msgConfig);
                }

                if (msgServerConnectionObj != null)
                {
                    try
                    {
                        msgServerConnectionObj.shutDown();
                    }
                    catch (Exception ex)
                    {
                        this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "关闭消息连接出错：" + ex.ToString());
                    }
                }
                // Connection kind 2 with no backup address. Unlike the front methods, this returns
                // do_Connect's own result, and a thrown exception returns false without calling
                // do_connect_fail.
                msgServerConnectionObj = new TcpConnectionObj(this, 2, f_IP, f_port,"","");
                if (msgServerConnectionObj.do_Connect())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "消息服务器连接出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Empties the order, fill, funds, position and cancel state held in memory and clears
        /// every receivedFlag_* marker, so that a following load sequence starts from nothing. If a
        /// Clear throws, the rest is skipped and only a log entry is written.
        /// </summary>
        public void clearTradeData()
        {
            try
            {
                orderedDataList.Clear();//从交易获取的委托数据
                filledDataList.Clear();//从交易获取的成交数据

                ZiJinDataList.Clear();
                listCurrStatus.Clear();
                ChiCangDataList.Clear();
                ChiCangDetailDataList.Clear();
                holdDetailList.Clear();

                chicangInitList.Clear();
                chicangTotalList.Clear();

                // When canTradeInnerFlag is true, the order, fill and pending-order display lists
                // are left to clearDataOut; otherwise they are cleared directly here.
                if (canTradeInnerFlag)
                {
                    clearDataOut();
                }
                else
                {
                    WeiTuoDataList.Clear();
                    WeiTuoDataListDisplay.Clear();
                    weituoListRow.Clear();

                    ChengJiaoDataList.Clear();
                    ChengJiaoSelfDataList.Clear();
                    ChengJiaoSubDataList.Clear();

                    ChengJiaoDetailDataList.Clear();
                    ChengJiaoDetailDataListDisplay.Clear();

                    GuaDanDataList.Clear();
                }

                weituoDataDic.Clear();
                weituoDataDicLocal.Clear();
                weituoDataDicOrderNo.Clear();

                TiaoqiDetailDataList.Clear();
                yingsunsetDataList.Clear();

                conditionDataList.Clear();

                // Each cancel flag is reset together with its list, so no queued cancel survives
                // into the reloaded data.
                waitEndCancelFlag = false;
                waitEndCancelOrderList.Clear();//等待结束撤单

                autoCancelList.Clear();//系统自动撤单；

                waitEndCancelAllFlag = false;
                cancelAllDataList.Clear();//全部撤单

                // These flags record which responses to the load requests have arrived; all of
                // them must be false again before a reload.
                receivedFlag_Login = false;//已从交易服务器接收登录响应
                receivedFlag_Version = false;//已从交易服务器接收版本响应
                receivedFlag_Exchange = false;//已从交易服务器接收交易所响应
                receivedFlag_Contract = false;//已从交易服务器接收合約響應
                receivedFlag_Strategy = false;//已从交易服务器接收策略响应
                receivedFlag_StrategyDetail = false;//已从交易服务器接收策略明细响应
                receivedFlag_Currency = false;//已从交易服务器接收货币响应
                receivedFlag_TradeTime = false;//已从交易服务器接收交易时间响应
                receivedFlag_Account = false;//已从交易服务器接收资金账号响应
                receivedFlag_Hold = false;//已从交易服务器接收持仓响应
                receivedFlag_YingSun = false;//已从交易服务器接收止盈止损响应
                 receivedFlag_Condition = false;//已从交易服务器接收条件单响应
                receivedFlag_Filled = false;
                receivedFlag_Order = false;
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "清空交易数据出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// isLoginLoad is true on the first load after login, and then the lists are not cleared
        /// first. With onCheckUpdateFlag set, the chain starts at GETVERSION and
        /// nextRequestCommandCode is set to match; otherwise it starts at LOGIN.
        /// </summary>
        private void ReloadTradeData(bool isLoginLoad)
        {
            try
            {
                if (!isLoginLoad)
                {
                    clearTradeData();
                }

                if (onCheckUpdateFlag)
                {
                    nextRequestCommandCode = CommandCode.GETVERSION;
                    do_RequestLoadData(CommandCode.GETVERSION,false);
                }
                else
                {
                    do_RequestLoadData(CommandCode.LOGIN,false);
                }
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "重新加载交易数据出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
    
        private void lisenerResponseTime()
        {
            try
            {
                // Stops and drops any earlier response timer, so only one timer is ever compared
                // against requestTime.
                if (timer_Responce != null)
                {
                    timer_Responce.Stop();
                    timer_Responce = null;
                }
                // The request's start is stored as ticks in a TimeSpan; timer_Tick_ResponseTime
                // measures elapsed time from this value.
                requestTime = new TimeSpan(DateTime.Now.Ticks);

                // A WinForms timer that ticks once a second on the UI thread. Enabled = true
                // already starts it, so the Start call below does not change its state.
                this.timer_Responce = new System.Windows.Forms.Timer();
                timer_Responce.Interval = 1000;
                timer_Responce.Enabled = true;
                timer_Responce.Tick += new System.EventHandler(timer_Tick_ResponseTime);

                timer_Responce.Start();
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void timer_Tick_ResponseTime(object sender, EventArgs e)
        {
            try
            {
                // The timer keeps running after loading ends; ticks do nothing unless loadDataFlag
                // is set.
                if (loadDataFlag)
                {
                    TimeSpan tiemSpanNow = new TimeSpan(DateTime.Now.Ticks);

                    TimeSpan betweenTime = tiemSpanNow.Subtract(requestTime).Duration();

                    // Seconds is the seconds component of the span (0–59), not TotalSeconds, so 65
                    // s elapsed reads as 5. Each tick that still has no response and reaches the
                    // wait limit sends requestCommandCode again with the resend flag true.
                    if (!requestReceivedFlag && betweenTime.Seconds >= Constants.LOAD_DATA_REQUEST_WAIT_SECONDS)
                    {
                        // requestAgainTimes counts the resends; once it reaches
                        // LOAD_DATA_REQUEST_AGAIN_TIMES, the next qualifying tick takes the exit
                        // branch.
                        if (requestAgainTimes < Constants.LOAD_DATA_REQUEST_AGAIN_TIMES)//没接收到则重拉
                        {
                            do_RequestLoadData(requestCommandCode, true);
                            requestAgainTimes++;
                        }
                        else//重拉多次还没数据，则退出
                        {
                            // needLoadDataFlag is cleared before the dialog opens. The msgWin null
                            // check stops later ticks from stacking a second dialog while this one
                            // is open.
                            needLoadDataFlag = false;

                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                if (msgWin == null)
                                {
                                    // Puts the name of the stalled step into the message, e.g.
                                    // FILLEDSEARCH gives "成交". An unknown command gives an empty
                                    // name.
                                    string strErrMsg = getErrMsg(requestCommandCode);
                                    msgWin = new MsgWin("加载" + strErrMsg + "数据出现异常，系统将自动退出，可能是网络故障，请确保网络正常后重新登录系统");
                                    

                                    msgWin.Owner = this;
                                    bool? dialogResult = msgWin.ShowDialog();


                                    // Only an explicit true result closes the login and load
                                    // windows, sets exitNoNoticeFlag and closes the main window.
                                    // Any other result leaves everything open and msgWin still
                                    // set.
                                    if (dialogResult.HasValue && dialogResult.Value == true)
                                    {
                   
                                                if (login != null)
                                                {
                                                    login.Close();
                                                    login = null;
                                                }
                                                if (loadDataWin != null)
                                                {
                                                    loadDataWin.Close();
                                                    loadDataWin = null;
                                                }

                                                exitNoNoticeFlag = true;

                                                this.Close();
                                                     
                                    }
                                }
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private string getErrMsg(string command)
        {
            try
            {
                // Maps each known load command to the short label used in the exit message;
                // commands not listed here give an empty string.
                if (command == CommandCode.LOGIN)
                {
                    return "登录";
                }
                else if (command == CommandCode.GETVERSION)
                {
                    return "版本";
                }
                else if (command == CommandCode.GETEXCHANGE)
                {
                    return "交易所";
                }
                else if (command == CommandCode.GETTCONTRACT)
                {
                    return "合约";
                }
                else if (command == CommandCode.CURRENCYLIST)
                {
                    return "货币";
                }
                else if (command == CommandCode.ACCOUNTSEARCH)
                {
                    return "资金";
                }

                else if (command == CommandCode.OPENDETAIL)
                {
                    return "持仓";
                }
                else if (command == CommandCode.GETYINGSUNLIST)
                {
                    return "止损止盈";
                }
                else if (command == CommandCode.ORDERSEARCH)
                {
                    return "委托";
                }
                else if (command == CommandCode.FILLEDSEARCH)
                {
                    return "成交";
                }

                return "";
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                return "";
            }
        }

        private void timer_Tick_AutoClose(object sender, EventArgs e)
        {
            try
            {
                // exitNoNoticeFlag is set before closing, and loadDataFlag is cleared so the
                // response-time tick stops acting during shutdown.
                exitNoNoticeFlag = true;
                loadDataFlag = false;

                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.Close();
                }));

                // The timer is stopped only after Close returns; if Close throws, the catch logs
                // it and the timer stays active.
                timer_AutoClose.Stop();
                timer_AutoClose = null;
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        #region 计算可下单数

        /// <summary>
        /// Adds up the held lots of contractNo on each side. For "LME" it uses position-detail
        /// rows, taking okNumber minus pingcangVol per row; for other exchanges it uses the summary
        /// rows' totalHoldBuyNumber or totalHoldSaleNumber. exchangeNo only chooses between these
        /// two sources.
        /// </summary>
        private void calContractHoldNumber(string exchangeNo, string contractNo, out int buyNumber, out int saleNumber)
        {
            buyNumber = 0;
            saleNumber = 0;

            try
            {
                // An empty contract returns with both totals at 0. An exception part way through
                // the loop leaves whatever had been added up so far.
                if (CybeRa.common.Utils.isNull(contractNo))
                {
                    return;
                }

                if (exchangeNo == "LME")
                {
                    // Example: two LME buy rows with okNumber 5 and pingcangVol 2, and okNumber 3
                    // and pingcangVol 0, give buyNumber 6.
                    for (int i = 0; i < ChiCangDetailDataList.Count; i++)
                    {
                        if (ChiCangDetailDataList[i].code == contractNo)
                        {
                            if (ChiCangDetailDataList[i].buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                buyNumber = buyNumber + (CybeRa.common.Utils.PaseInt(ChiCangDetailDataList[i].okNumber) - ChiCangDetailDataList[i].pingcangVol);
                            }
                            else
                            {
                                saleNumber = saleNumber + (CybeRa.common.Utils.PaseInt(ChiCangDetailDataList[i].okNumber) - ChiCangDetailDataList[i].pingcangVol);
                            }
                        }
                    }
                }
                else
                {
                    if (ChiCangDataList != null && ChiCangDataList.Count > 0)
                    {
                        for (int i = 0; i < ChiCangDataList.Count; i++)
                        {
                            if (ChiCangDataList[i].code == contractNo)
                            {
                                // A row that is not TRADE_BUYSALE_BUY counts as the sell side,
                                // whatever value buySale holds.
                                if (ChiCangDataList[i].buySale == Constants.TRADE_BUYSALE_BUY)
                                {
                                    buyNumber = buyNumber + CybeRa.common.Utils.PaseInt(ChiCangDataList[i].totalHoldBuyNumber);
                                }
                                else
                                {
                                    saleNumber = saleNumber + CybeRa.common.Utils.PaseInt(ChiCangDataList[i].totalHoldSaleNumber);
                                }
                            }
                        }
                    }
                }
                

            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "计算合约的持仓数出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        
        }

        /// <summary>
        /// Adds up the lots still queued for contractNo in GuaDanDataList, taking tradeNumber minus
        /// okNumber per row on each side. exchangeNo is not read.
        /// </summary>
        private void calContractPaiDuiNumber(string exchangeNo, string contractNo, out int buyingNumber, out int salingNumber)
        {
            buyingNumber = 0;
            salingNumber = 0;

            try
            {
                if (CybeRa.common.Utils.isNull(contractNo))
                {
                    return;
                }

                for (int i = 0; i < GuaDanDataList.Count; i++)
                {
                    if (GuaDanDataList[i].code == contractNo)
                    {
                        if (GuaDanDataList[i].buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            // Example: an order for 10 lots with 4 filled adds 6 to buyingNumber.
                            buyingNumber = buyingNumber + (CybeRa.common.Utils.PaseInt(GuaDanDataList[i].tradeNumber) - CybeRa.common.Utils.PaseInt(GuaDanDataList[i].okNumber));
                        }
                        else
                        {
                            salingNumber = salingNumber + (CybeRa.common.Utils.PaseInt(GuaDanDataList[i].tradeNumber) - CybeRa.common.Utils.PaseInt(GuaDanDataList[i].okNumber));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "计算合约的排队单数出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// Estimates how many lots can be ordered at orderPrice. An empty, unparsable or zero
        /// input, an unknown contract, or a missing funds row returns 0. The result is the number
        /// of lots the free funds can carry plus realKeyidanshu, the lots allowed against the
        /// existing position. Any exception also returns 0.
        /// </summary>
        private long calMaxOrderNumber(string jiaoyisuoCode, string contractNo, string buySale, string orderPrice)
        {
            long maxOrderNumber = 0;
            try
            {
                if (CybeRa.common.Utils.isNull(jiaoyisuoCode))
                {
                    return maxOrderNumber;
                }
                if (CybeRa.common.Utils.isNull(contractNo))
                {
                    return maxOrderNumber;
                }
                if (CybeRa.common.Utils.isNull(buySale) || (buySale != Constants.TRADE_BUYSALE_BUY && buySale != Constants.TRADE_BUYSALE_SALE))
                {
                    return maxOrderNumber;
                }
                if (CybeRa.common.Utils.isNull(orderPrice))
                {
                    return maxOrderNumber;
                }

                decimal orderPriceNum = new decimal();
                if (!decimal.TryParse(orderPrice, out orderPriceNum))
                {
                    return maxOrderNumber;
                }

                if (orderPriceNum == decimal.Zero)
                {
                    return maxOrderNumber;
                }

                HeYueInfo heyueInfo = getHeyueInfoByCode(contractNo);
                if (heyueInfo == null)
                {
                    return maxOrderNumber;
                }
                StockInfo stockInfo = getStockInfoByCode(heyueInfo.code);
                if (stockInfo == null)
                {
                    return maxOrderNumber;
                }

                // Two funds rows are needed: the base-currency row for the money available, and
                // the row in the contract's currency for its exchange rate.
                ZiJinInfo baseCurr_ZiJin = ZiJinDataList.FirstOrDefault(p => p.currencyNo == this.baseCurrencyNo);
                if (baseCurr_ZiJin == null)
                {
                    return maxOrderNumber;
                }

                ZiJinInfo targetCurr_ZiJin = ZiJinDataList.FirstOrDefault(p => p.currencyNo == heyueInfo.currencyNo);
                if (targetCurr_ZiJin == null)
                {
                    return maxOrderNumber;
                }
                
                decimal temp_totalOrderNumber_temp = new decimal();//计算出假想的绝对可下单数

                int temp_totalHoldNumberBuy = 0;
                int temp_totalHoldNumberSale = 0;
                // The first out argument of calContractHoldNumber (its buy total) goes into
                // temp_totalHoldNumberSale and the second into temp_totalHoldNumberBuy; the same
                // order is used for the queued counts below.
                calContractHoldNumber(heyueInfo.jiaoyisuo_code, heyueInfo.code, out temp_totalHoldNumberSale, out temp_totalHoldNumberBuy);

                int temp_totalPaiduiNumberBuy = 0;
                int temp_totalPaiduiNumberSale = 0;
                calContractPaiDuiNumber(heyueInfo.jiaoyisuo_code, heyueInfo.code, out temp_totalPaiduiNumberSale, out temp_totalPaiduiNumberBuy);

                int temp_final_hold_buy = 0;
                int temp_final_hold_sale = 0;
                // Nets the two hold totals so that only one side is non-zero. Example:
                // temp_totalHoldNumberBuy 5 and temp_totalHoldNumberSale 2 give
                // temp_final_hold_buy 3 and temp_final_hold_sale 0.
                if (temp_totalHoldNumberBuy >= temp_totalHoldNumberSale)
                {
                    temp_final_hold_buy = temp_totalHoldNumberBuy - temp_totalHoldNumberSale;
                    temp_final_hold_sale = 0;
                }
                else
                {
                    temp_final_hold_sale = temp_totalHoldNumberSale - temp_totalHoldNumberBuy;
                    temp_final_hold_buy = 0;
                }

                int realKeyidanshu = 0;//比如交易100手只花了买50卖50的保证金，那还可以下单交易
                decimal temp_targetCurr_money = new decimal();//下一单占用的相对保证金
                int temp_duocangduilai = 0;
                // realKeyidanshu is twice the netted hold minus a queued count, floored at 0.
                // Continuing the example, a buy with temp_totalPaiduiNumberSale 1 gives 3 × 2 − 1
                // = 5.
                if (buySale == Constants.TRADE_BUYSALE_BUY)//买入单
                {
                    realKeyidanshu = temp_final_hold_buy * 2 - temp_totalPaiduiNumberSale;
                    temp_duocangduilai = temp_final_hold_buy;
                }
                else
                {
                    realKeyidanshu = temp_final_hold_sale * 2 - temp_totalPaiduiNumberBuy;
                    temp_duocangduilai = temp_final_hold_sale;
                }
                if (realKeyidanshu < 0)
                {
                    realKeyidanshu = 0;
                }

                // Both branches read TradingCanUse from the base-currency row. If it is zero or
                // negative, the block below is skipped and the result is just realKeyidanshu.
                decimal basecurr_left_money = new decimal();//锁定保证金后剩余的“基货币”金额
                if (baseCurr_ZiJin.currencyNo == this.baseCurrencyNo)
                {
                    basecurr_left_money = CybeRa.common.Utils.PaseDecimal(baseCurr_ZiJin.TradingCanUse) ;
                }
                else
                {
                    basecurr_left_money = CybeRa.common.Utils.PaseDecimal(baseCurr_ZiJin.TradingCanUse);
                }

                if (basecurr_left_money > decimal.Zero)
                {
                    // Margin and fee are worked out for one lot, and the funds are then divided by
                    // their sum.
                    decimal temp_xiadanshuliang_bashouShu = decimal.One;

                    decimal targetCurrHoldMoney = new decimal();//计算合约保证金
                    decimal targetCurrFeeMoney = new decimal();//计算合约手续费

                    decimal temp_targetCurr_money7 = new decimal();
                    // For futures, money7 is the contract value of one lot: real price ×
                    // productDot ÷ the minimum price change. It is left at 0 when the minimum
                    // price change parses to zero. Example: 1.2 × 12.5 ÷ 0.0001 = 150000.
                    if (stockInfo.productType == "F" || stockInfo.productType == Constants.TRADE_HEYUE_TYPE_QIHUO)//期货类型
                    {
                        if (CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMinPriceChange(stockInfo)) != decimal.Zero)
                        {
                            temp_targetCurr_money7 = CybeRa.common.Utils.getRealPrice(stockInfo, orderPriceNum) * temp_xiadanshuliang_bashouShu * CybeRa.common.Utils.PaseDecimal(stockInfo.productDot) / CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMinPriceChange(stockInfo));//注意: 不同合种计算公式不同，此公式针对欧元2013
                        }

                        // A positive fixed freezenMoney per lot is used as the margin. Otherwise
                        // the margin is money7 × freezenPercent, e.g. 150000 × 0.05 = 7500.
                        if (!CybeRa.common.Utils.isNull(stockInfo.freezenMoney) && CybeRa.common.Utils.PaseDecimal(stockInfo.freezenMoney) > decimal.Zero)
                        {
                            targetCurrHoldMoney = CybeRa.common.Utils.PaseDecimal(stockInfo.freezenMoney) * temp_xiadanshuliang_bashouShu;
                        }
                        else
                        {
                            if (CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMinPriceChange(stockInfo)) != decimal.Zero)
                            {
                                targetCurrHoldMoney = CybeRa.common.Utils.getRealPrice(stockInfo, orderPriceNum) * temp_xiadanshuliang_bashouShu * CybeRa.common.Utils.PaseDecimal(stockInfo.productDot) / CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMinPriceChange(stockInfo)) * CybeRa.common.Utils.PaseDecimal(stockInfo.freezenPercent);//注意: 不同合种计算公式不同，此公式针对欧元2013
                            }
                        }

                        // The fee works the same way: a positive fixed feeMoney per lot wins,
                        // otherwise it is money7 × feePercent.
                        if (!CybeRa.common.Utils.isNull(stockInfo.feeMoney) && CybeRa.common.Utils.PaseDecimal(stockInfo.feeMoney) > decimal.Zero)
                        {
                            targetCurrFeeMoney = CybeRa.common.Utils.PaseDecimal(stockInfo.feeMoney) * temp_xiadanshuliang_bashouShu;
                        }
                        else
                        {
                            targetCurrFeeMoney = temp_targetCurr_money7 * CybeRa.common.Utils.PaseDecimal(stockInfo.feePercent);
                        }
                    }
                    else//外汇，黄金类型
                    {
                        if (CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMinPriceChange(stockInfo)) != decimal.Zero)
                        {
                            temp_targetCurr_money7 = CybeRa.common.Utils.getRealPrice(stockInfo, orderPriceNum) * temp_xiadanshuliang_bashouShu * CybeRa.common.Utils.PaseDecimal(stockInfo.productDot) / CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMinPriceChange(stockInfo));//注意: 不同合种计算公式不同，此公式针对欧元2013
                        }

                        if (!CybeRa.common.Utils.isNull(stockInfo.freezenMoney) && CybeRa.common.Utils.PaseDecimal(stockInfo.freezenMoney) > decimal.Zero)
                        {
                            targetCurrHoldMoney = CybeRa.common.Utils.PaseDecimal(stockInfo.freezenMoney) * temp_xiadanshuliang_bashouShu;
                        }
                        else
                        {
                            // With no fixed margin, this branch takes the margin from the strike
                            // fields (FPriceStrike, FProductDotStrike, FUpperTickStrike) ×
                            // freezenPercent, and skips it when FUpperTickStrike is zero.
                            if (stockInfo.FUpperTickStrike != decimal.Zero)
                            {
                                targetCurrHoldMoney = CybeRa.common.Utils.getRealPrice(stockInfo, stockInfo.FPriceStrike) * stockInfo.FProductDotStrike / stockInfo.FUpperTickStrike * CybeRa.common.Utils.PaseDecimal(stockInfo.freezenPercent) * temp_xiadanshuliang_bashouShu;
                            }
                        }

                        if (!CybeRa.common.Utils.isNull(stockInfo.feeMoney) && CybeRa.common.Utils.PaseDecimal(stockInfo.feeMoney) > decimal.Zero)
                        {
                            targetCurrFeeMoney = CybeRa.common.Utils.PaseDecimal(stockInfo.feeMoney) * temp_xiadanshuliang_bashouShu;
                        }
                        else
                        {
                            targetCurrFeeMoney = temp_targetCurr_money7 * CybeRa.common.Utils.PaseDecimal(stockInfo.feePercent);
                        }

                        // For this product type the margin is then overwritten: a buy uses money7
                        // itself, and a sell uses the margin figured above minus money7.
                        if (buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            targetCurrHoldMoney = temp_targetCurr_money7;
                        }
                        else
                        {
                            targetCurrHoldMoney = targetCurrHoldMoney - temp_targetCurr_money7;
                        }
                    }

                    // Margin and fee are converted into the base currency with the
                    // contract-currency row's currencyRate, passed in as strings.
                    decimal targetCurrHoldMoneyBase = CybeRa.common.Utils.transferMoneyToBase(targetCurrHoldMoney.ToString(), targetCurr_ZiJin.currencyRate);
                    decimal targetCurrFeeMoneyBase = CybeRa.common.Utils.transferMoneyToBase(targetCurrFeeMoney.ToString(), targetCurr_ZiJin.currencyRate);

                    //金 额 = 该次交易手数 * 价 格 * 合约基本单位 * 货币汇率
                    temp_targetCurr_money = temp_duocangduilai * targetCurrHoldMoneyBase;


                    // Divides only when the per-lot cost is positive, so a zero cost leaves the
                    // free-funds count at 0. When realKeyidanshu > 0, the fees for those lots are
                    // taken off first. Example: 10000 left, margin 900, fee 100, realKeyidanshu 5
                    // gives (10000 − 500) ÷ 1000 = 9.5.
                    if (targetCurrHoldMoneyBase + targetCurrFeeMoneyBase > decimal.Zero)
                    {
                        if (realKeyidanshu > 0)
                        {
                            temp_totalOrderNumber_temp = (basecurr_left_money - realKeyidanshu * targetCurrFeeMoneyBase) / (targetCurrHoldMoneyBase + targetCurrFeeMoneyBase);      //计算出假想的绝对可下单数
                        }
                        else
                        {
                            temp_totalOrderNumber_temp = basecurr_left_money / (targetCurrHoldMoneyBase + targetCurrFeeMoneyBase);
                        }
                    }

                    // A fee charge larger than the funds would give a negative count, so it is
                    // floored at 0.
                    if (temp_totalOrderNumber_temp < decimal.Zero)
                    {
                        temp_totalOrderNumber_temp = decimal.Zero;
                    }

                    // Truncates toward zero by cutting the text at '.', e.g. 9.5 becomes 9. This
                    // expects the current culture to write decimals with a period; with any other
                    // separator IndexOf gives −1, Substring throws, and the catch returns 0.
                    if (temp_totalOrderNumber_temp % decimal.One != decimal.Zero)
                    {
                        temp_totalOrderNumber_temp = CybeRa.common.Utils.PaseDecimal(temp_totalOrderNumber_temp.ToString().Substring(0, temp_totalOrderNumber_temp.ToString().IndexOf(".")));
                    }
                }

                // The whole-lot count is formatted with "0" and parsed as a long, then
                // realKeyidanshu is added; in the running example 9 + 5 = 14.
                maxOrderNumber = (long.Parse(temp_totalOrderNumber_temp.ToString("0"))) + realKeyidanshu;
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "计算当前的最大可下单数出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }

            return maxOrderNumber;
        }

        /// <summary>
        /// Shows both counts on the label of whichever order panel is showing: label_JiaoYiHint2
        /// when StackPanel_Order2 is visible, label_JiaoYiHint otherwise.
        /// </summary>
        private void displayMaxOrderNumber(long maxOrderNumberBuy, long maxOrderNumberSale)
        {
            try
            {
                // The label is cleared only when both counts are negative. If only one is
                // negative, it is shown as it is, e.g. "可买数：-1；可卖数：3".
                if (maxOrderNumberBuy >= 0 || maxOrderNumberSale >= 0)
                {

                    if (this.StackPanel_Order2.Visibility == Visibility.Visible)
                    {
                        this.label_JiaoYiHint2.Content = "可买数：" + maxOrderNumberBuy + "；可卖数：" + maxOrderNumberSale;
                    }
                    else
                    {
                        this.label_JiaoYiHint.Content = "可买数：" + maxOrderNumberBuy + "；可卖数：" + maxOrderNumberSale;
                    }
                }
                else
                {
                    if (this.StackPanel_Order2.Visibility == Visibility.Visible)
                    {
                        this.label_JiaoYiHint2.Content = "";
                    }
                    else
                    {
                        this.label_JiaoYiHint.Content = "";
                    }
                }
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "显示当前的最大可下单数出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        #endregion

        private void MenuItem_DataGrid_Double_Left_ShowWeituo_Click(object sender, RoutedEventArgs e)
        {

        }

        private void tabItem_Double_GotFocus(object sender, RoutedEventArgs e)
        {
    
        }

        private void tabItem_Double_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        #region 挂单查询界面_交易

        /// <summary>
        /// 交易操作_显示挂单
        /// 挂单查询界面_交易操作
        /// </summary>
        private void button_Show_Guadan_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A right margin of 0 means the pending-order grid already fills the full width,
                // so nothing changes then.
                if (dataGrid_GuaDan.Margin.Right != 0)//默认挂单成交右边距离0,也就是原始状态挂单查询界面
                {
                    // The pending-order grid goes back to the full width. The detail and total
                    // grids are then pushed right to twice the detail grid's current left margin,
                    // e.g. from 300 to 600.
                    Thickness margin_guadan = dataGrid_GuaDan.Margin;
                    dataGrid_GuaDan.Margin = new Thickness(margin_guadan.Left, margin_guadan.Top, 0, margin_guadan.Bottom);

                    double right = dataGrid_GuaDan_ChengJiao_Detail.Margin.Left * 2;
                    dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(right, margin_guadan.Top, 0, margin_guadan.Bottom);
                    dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(right, margin_guadan.Top, 0, margin_guadan.Bottom);
                }
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "显示挂单出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
      
        }
        //左边挂单右边挂单成交
        private void button_Show_Guadan_Filled_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A right margin of 0 means the grid is at full width; it is then split so the
                // pending-order grid takes the left half and the fills-detail grid starts at the
                // midpoint.
                if (dataGrid_GuaDan.Margin.Right == 0)
                {
                    Thickness margin_guadan = dataGrid_GuaDan.Margin;
                    // ActualWidth is the rendered width from the last layout pass. Example: at
                    // 800, the pending grid gets a right margin of 400, the detail grid starts at
                    // 400 and the total grid at 800.
                    double leftRight = dataGrid_GuaDan.ActualWidth;
                    dataGrid_GuaDan.Margin = new Thickness(margin_guadan.Left, margin_guadan.Top, leftRight / 2, margin_guadan.Bottom);
                    dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(leftRight, margin_guadan.Top, 0, margin_guadan.Bottom);
                    dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(leftRight / 2, margin_guadan.Top, 0, margin_guadan.Bottom);
                }
                else
                {
                    // When the grid is already split, ActualWidth is the narrowed width, so the
                    // detail grid starts right after it and the total grid starts one more width
                    // further on.
                    Thickness margin_guadan = dataGrid_GuaDan.Margin;
                    double leftRight = dataGrid_GuaDan.ActualWidth;
                    dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(leftRight * 2, margin_guadan.Top, 0, margin_guadan.Bottom);
                    dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(leftRight, margin_guadan.Top, 0, margin_guadan.Bottom);
                }
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "显示挂单成交出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void dataGrid_WeiTuo_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                if (e.WidthChanged == true)
                {
                    
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

    }
}
