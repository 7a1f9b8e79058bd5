/*
 * Handles the main window's network callbacks for market data and server connections. It parses
 * incoming quote packets into the matching StockInfo rows and applies settlement prices. It also
 * reacts to connect and disconnect events for the front (trade), outer market, message and inner
 * market servers. The quote handlers apply quotes only after startReceiveMarketDataFlag is set,
 * which do_connect_success does once a market link is up; quotes arriving earlier are parsed but
 * not applied. The connection handlers change title text, menu items, marketConnectionList and
 * strategy-order trigger flags, running UI work through the blocking Dispatcher.Invoke. Each
 * public method wraps its body in a try/catch that logs the exception instead of rethrowing it.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Windows.Forms;

using System.Diagnostics;
using System.Management;
using System.Linq.Expressions;
using System.Windows.Markup.Primitives;
using System.Runtime.CompilerServices;
using System.Net;
using System.Windows;
using CybeRa.bean;
using CybeRa.common;
using Microsoft.Win32;


namespace CybeRa
{
    public partial class MainWindow
    {
        // 接收行情
        public void do_OneReceiveMarketData(CommonClassLib.NetInfo obj)
        {
            // Handles one packet from the outer market connection: MARKET01 quotes and
            // GetSettlePrice replies are acted on, and any other command code falls through both
            // branches with no effect.
            try
            {
                string marketInfo = "";
                if (obj.code.Equals(CommonClassLib.CommandCode.MARKET01)) // 行情
                {
                    // Counted before any checks, so error packets and blank payloads are included
                    // in receivedMarketDataNum too.
                    receivedMarketDataNum++;

                    // A missing error code is treated the same as SUCCESS, so such a packet is
                    // parsed as a normal quote.
                    if (Utils.isNull(obj.errorCode) || obj.errorCode == CommonClassLib.ErrorCode.SUCCESS)
                    {
                        marketInfo = obj.infoT;
                        //遍历接受到的行情信息数据
                        if (Utils.isNull(Utils.nvl(marketInfo).Trim()))
                        {
                            // A payload that is blank after trimming is dropped here without
                            // logging; it has already been counted above.
                            return;
                        }
                        CommonClassLib.MarketInfo infoH = new CommonClassLib.MarketInfo();
                        // MyReadString fills the MarketInfo from the text payload; its code field
                        // then selects the StockInfo row through getStockInfoByCode.
                        infoH.MyReadString(marketInfo);
                        StockInfo stockInfo = getStockInfoByCode(infoH.code);
                        // A quote is applied only when its code matches a known StockInfo and a
                        // market connection has already reported success, which is what sets
                        // startReceiveMarketDataFlag.
                        if (stockInfo != null && startReceiveMarketDataFlag)
                        {
                            stockInfo.SetMarketData(infoH);
                        }
                        else
                        {
                            // Only quotes that arrive before the flag is set are logged, with
                            // their raw payload; a quote for an unknown code after the flag is set
                            // is dropped silently.
                            if (!startReceiveMarketDataFlag)
                            {
                                orderInfoLog.log(CommonClassLib.LogLevel.IMPORTANT, "收到行情但是不刷新：" + marketInfo);
                            }
                        }
                    }
                    else
                    {
                        // ERR_SERVER_0008 is handled as a failed market link for the packet's
                        // exchange; every other error code is ignored by this method.
                        if (obj.errorCode == CommonClassLib.ErrorCode.ERR_SERVER_0008) //用户没有订阅这个代码的行情
                        {
                            // Runs on the UI thread because it reads and writes Title and touches
                            // the connection list; Invoke blocks the network thread until the
                            // delegate finishes.
                            this.Dispatcher.Invoke(new Action(delegate()
                            {
                                string currTitle = this.Title;
                                // Only KRX and CME are matched; any other exchange code leaves the
                                // title and the connection list as they are.
                                if (obj.exchangeCode == "KRX")
                                {
                                    TcpConnectionObj connectionObjTemp = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "KRX");

                                    if (connectionObjTemp != null)
                                    {
                                        // Only the status is set here. Unlike freshConnectStatus
                                        // type 1, the connection is neither shut down nor removed
                                        // from marketConnectionList.
                                        connectionObjTemp.connection_status = Constants.TRADE_NETSTATUS_FAIL;

                                        //恢复连接标题
                                        if (currTitle.IndexOf("行情服务器正常") >= 0)
                                        {
                                            // The title is rewritten only while it still shows the
                                            // normal marker, so a repeated error packet leaves an
                                            // already-disconnected title unchanged.
                                            currTitle = currTitle.Replace("行情服务器正常", "行情服务器已断开");
                                            this.Title = currTitle;
                                        }
                                    }
                                }
                                else if (obj.exchangeCode == "CME")
                                {
                                    TcpConnectionObj connectionObjTemp = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "CME");

                                    if (connectionObjTemp != null)
                                    {
                                        connectionObjTemp.connection_status = Constants.TRADE_NETSTATUS_FAIL;

                                        //恢复连接标题
                                        if (currTitle.IndexOf("行情服务器正常") >= 0)
                                        {
                                            currTitle = currTitle.Replace("行情服务器正常", "行情服务器已断开");
                                            this.Title = currTitle;
                                        }
                                    }

                                }
                            }));
                        }
                    }
                }
                else if (obj.code == CommonClassLib.CommandCode.GetSettlePrice) // 请求期货结算价返回数据
                {
                    // MyPropToString supplies the property layout that ObjectListFromString uses
                    // to split infoT into SettlePriceInfo objects.
                    List<CommonClassLib.SettlePriceInfo> infoList = CommonFunction.CommonFunction.ObjectListFromString<CommonClassLib.SettlePriceInfo>(CommonClassLib.SettlePriceInfo.MyPropToString(), obj.infoT);

                    // With a null or empty list no prices change, but the loaded flag below is
                    // still set and the grid is still rebound.
                    if (infoList != null && infoList.Count > 0)
                    {
                        foreach (CommonClassLib.SettlePriceInfo info in infoList)
                        {
                            StockInfo stockInfo = getStockInfoByCode(info.code);
                            if (stockInfo != null)
                            {
                                // A zero settlement price counts as no value and keeps the
                                // existing oldTradePrice. Otherwise the price is formatted with
                                // the decimal length that getMoneyDotLength gives for that
                                // contract.
                                if (info.oldSettlePrice != 0)
                                {
                                    stockInfo.oldTradePrice = Utils.getFormatMoney_DotLenOld(info.oldSettlePrice.ToString(), getMoneyDotLength(stockInfo));
                                }
                            }
                        }
                    }
                    // This is set even when the reply had no rows. do_connect_success reads it to
                    // decide whether a later market connect requests settlement prices again or
                    // goes straight to a market-data request.
                    SettlePriceLoadedFlag = true;
                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        // The grid is rebound on the UI thread so the new previous prices appear,
                        // using the value returned by getExchangeNo.
                        bindDataGridViewData(getExchangeNo());
                    }));
                }

            }
            catch (Exception e)
            {
                // The exception is logged with a method tag and not rethrown.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "do_onereceivemarketdata");
            }
        }

        //刷新行情数据
        public void frushMarketDataByMarketInfo(CommonClassLib.MarketInfo info)
        {
            // Applies an already-parsed MarketInfo under the same rule as the MARKET01 branch: a
            // known code and startReceiveMarketDataFlag set. There is no counter, no payload check
            // and no logging of quotes that arrive early.
            try
            {
                StockInfo stockInfo = getStockInfoByCode(info.code);
                if (stockInfo != null && startReceiveMarketDataFlag)
                {
                    stockInfo.SetMarketData(info);
                }
            }
            catch (Exception e)
            {
                // Uses logException rather than exceptionMsgLog directly; in both cases the
                // exception stops here.
                logException(e);
            }
        }

        /// <summary>
        /// 内盘自己的行情数据
        /// </summary>
        /// <param name="obj"></param>
        public void do_OneReceiveMarketDataInner(CommonClassLib.NetInfo obj)
        {
            // Parses quotes from the inner market link the same way as the outer handler and
            // writes them into the same StockInfo rows through getStockInfoByCode, so both sources
            // update one set of rows.
            try
            {
                string marketInfo = "";
                if (obj.code.Equals(CommonClassLib.CommandCode.MARKET01)) // 行情
                {
                    // Kept separate from receivedMarketDataNum so the two sources can be counted
                    // independently; like the outer counter, it also counts error and blank
                    // packets.
                    receivedMarketDataNumInner++;

                    if (Utils.isNull(obj.errorCode) || obj.errorCode == CommonClassLib.ErrorCode.SUCCESS)
                    {
                        marketInfo = obj.infoT;
                        //遍历接受到的行情信息数据
                        if (Utils.isNull(Utils.nvl(marketInfo).Trim()))
                        {
                            // A blank payload is dropped here without logging.
                            return;
                        }
                        CommonClassLib.MarketInfo infoH = new CommonClassLib.MarketInfo();
                        infoH.MyReadString(marketInfo);
                        StockInfo stockInfo = getStockInfoByCode(infoH.code);
                        // Same two conditions as the outer handler, but quotes that arrive before
                        // the flag is set are dropped without a log entry.
                        if (stockInfo != null && startReceiveMarketDataFlag)
                        {
                            stockInfo.SetMarketData(infoH);
                        }
                    }
                    else
                    {
                        if (obj.errorCode == CommonClassLib.ErrorCode.ERR_SERVER_0008) //用户没有订阅这个代码的行情
                        {
                        }
                    }
                }
                else if (obj.code == CommonClassLib.CommandCode.GETTCONTRACT)
                {
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "do_onereceivemarketdata");
            }
        }

        /// <summary>
        /// 外盘行情的期权行情
        /// </summary>
        /// <param name="obj"></param>
        public void do_OneReceiveMarketDataOption(CommonClassLib.NetInfo obj)
        {
            // Handles option quotes from the outer market with the outer handler's flow. It
            // differs in three ways: a separate counter, no logging of early quotes, and a
            // settlement branch that neither sets SettlePriceLoadedFlag nor rebinds the grid.
            try
            {
                string marketInfo = "";
                if (obj.code.Equals(CommonClassLib.CommandCode.MARKET01)) // 行情
                {
                    // This counter is receivedMarketDataNumOption, separate from the counters of
                    // the other two handlers.
                    receivedMarketDataNumOption++;

                    if (Utils.isNull(obj.errorCode) || obj.errorCode == CommonClassLib.ErrorCode.SUCCESS)
                    {
                        marketInfo = obj.infoT;
                        //遍历接受到的行情信息数据
                        if (Utils.isNull(Utils.nvl(marketInfo).Trim()))
                        {
                            return;
                        }
                        CommonClassLib.MarketInfo infoH = new CommonClassLib.MarketInfo();
                        infoH.MyReadString(marketInfo);
                        StockInfo stockInfo = getStockInfoByCode(infoH.code);
                        if (stockInfo != null && startReceiveMarketDataFlag)
                        {
                            // The row lookup uses the same getStockInfoByCode, so option quotes
                            // land in the same collection as outer and inner quotes.
                            stockInfo.SetMarketData(infoH);
                        }
                    }
                    else
                    {
                        if (obj.errorCode == CommonClassLib.ErrorCode.ERR_SERVER_0008) //用户没有订阅这个代码的行情
                        {
                            // The subscription error is handled exactly as in the outer handler:
                            // the exchange's connection is marked failed and the title marker
                            // flips, all on the UI thread.
                            this.Dispatcher.Invoke(new Action(delegate()
                            {
                                string currTitle = this.Title;
                                if (obj.exchangeCode == "KRX")
                                {
                                    TcpConnectionObj connectionObjTemp = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "KRX");

                                    if (connectionObjTemp != null)
                                    {
                                        // As in the outer handler, only the status changes; the
                                        // connection object stays in marketConnectionList.
                                        connectionObjTemp.connection_status = Constants.TRADE_NETSTATUS_FAIL;

                                        //恢复连接标题
                                        if (currTitle.IndexOf("行情服务器正常") >= 0)
                                        {
                                            currTitle = currTitle.Replace("行情服务器正常", "行情服务器已断开");
                                            this.Title = currTitle;
                                        }
                                    }
                                }
                                else if (obj.exchangeCode == "CME")
                                {
                                    TcpConnectionObj connectionObjTemp = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "CME");

                                    if (connectionObjTemp != null)
                                    {
                                        connectionObjTemp.connection_status = Constants.TRADE_NETSTATUS_FAIL;

                                        //恢复连接标题
                                        if (currTitle.IndexOf("行情服务器正常") >= 0)
                                        {
                                            currTitle = currTitle.Replace("行情服务器正常", "行情服务器已断开");
                                            this.Title = currTitle;
                                        }
                                    }
                                }
                            }));
                        }
                    }
                }
                else if (obj.code == CommonClassLib.CommandCode.GetSettlePrice) // 请求期货结算价返回数据
                {
                    // The settlement reply is parsed with the same SettlePriceInfo layout as in
                    // the outer handler.
                    List<CommonClassLib.SettlePriceInfo> infoList = CommonFunction.CommonFunction.ObjectListFromString<CommonClassLib.SettlePriceInfo>(CommonClassLib.SettlePriceInfo.MyPropToString(), obj.infoT);

                    if (infoList != null && infoList.Count > 0)
                    {
                        foreach (CommonClassLib.SettlePriceInfo info in infoList)
                        {
                            StockInfo stockInfo = getStockInfoByCode(info.code);
                            if (stockInfo != null)
                            {
                                // A zero price keeps the old value. The grid is not rebound here,
                                // so updated rows appear only when something else rebinds it.
                                if (info.oldSettlePrice != 0)
                                {
                                    stockInfo.oldTradePrice = Utils.getFormatMoney_DotLenOld(info.oldSettlePrice.ToString(), getMoneyDotLength(stockInfo));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "do_onereceivemarketdataoption");
            }
        }

        /// <summary>
        /// 行情连接失败的处理
        /// </summary>
        /// <param name="exchangeCode"></param>
        public void do_MarketServerConnectFail(string exchangeCode)
        {
            // Builds the title prefix for the exchange and flips that prefix's normal marker to
            // its disconnected form. For an exchange code other than KRX or CME the prefix stays
            // empty, so the bare market-server marker is searched instead.
            try
            {
                string marketName = "";
                if (exchangeCode == "KRX")
                {
                    marketName = "韩国市场";
                }
                else if (exchangeCode == "CME")
                {
                    marketName = "CME市场";
                }
                // Before login nothing is changed and nothing is logged.
                if (hasLogin)
                {
                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        string currTitle = this.Title;
                        if (currTitle.IndexOf(marketName + "行情服务器正常") >= 0)
                        {
                            currTitle = currTitle.Replace(marketName + "行情服务器正常", marketName + "行情服务器已断开");
                            this.Title = currTitle;
                            // updateWinTitle is called only when the marker was actually replaced.
                            this.updateWinTitle();
                        }
                    }));
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "do_MarketServerConnectFail");
            }
        }


        /// <summary>
        /// 把委托的状态和前置服务器状态统一，如果前置断开，更新遗留的已请求的委托为本地发送失败
        /// </summary>
        public void updateWeituoDataStatusForNetFail()
        {
            // Every order still in TRADE_STATUS_YIQINGQIU is moved to TRADE_STATUS_ZHILING_FAIL.
            // Orders in any other status are left alone.
            try 
            {
                if (WeiTuoDataList != null)
                {
                    // The count is read once before the loop, so the loop walks only the entries
                    // present at the start.
                    int weiTuoDataListCount = WeiTuoDataList.Count;
                    for (int i = 0; i < weiTuoDataListCount; i++)
                    {
                        WeiTuoInfo weiTuoInfo = null;
                        if (WeiTuoDataList[i].status == Constants.TRADE_STATUS_YIQINGQIU)
                        {
                            weiTuoInfo = WeiTuoDataList[i];
                            weiTuoInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                            // The colour is derived from the status, so it must be set after the
                            // status changes for the grid to show the failure colour.
                            weiTuoInfo.cellFontColor = Utils.getStatusColor(weiTuoInfo.status);
                            // The response text is the network-failure constant with a prefix, the
                            // same text do_sendDataException writes.
                            weiTuoInfo.responseInfo = "网络连接" + Constants.TRADE_NETSTATUS_FAIL;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "updateWeituoDataStatusForNetFail");
            }
        }

        /// <summary>
        /// 刷新服务器连接状态
        /// </summary>
        /// <param name="type">type：0为前置服务器，1为行情服务器，2为消息服务器，3为内盘行情服务器</param>
        /// <param name="status"></param>
        /// <param name="exchangeCode">行情服务器(type 1)连接的交易所：CME或KRX</param>
        public void freshConnectStatus(int type, string status, string exchangeCode = "CME")
        {
            // Type numbering here (0 front, 1 market, 2 message, 3 inner market) differs from
            // do_connect_fail and do_connect_success, where 1 is the front server and 2 the market
            // server. Callers must use the right scheme for each method.
            try
            {
                // typeStr is used only in log text; an unknown type leaves it empty and no branch
                // below matches.
                string typeStr = "";
                if (type == 0)
                {
                    typeStr = "前置";
                }
                else if (type == 1)
                {
                    typeStr = "行情";
                }
                else if (type == 2)
                {
                    typeStr = "消息";
                }
                else if (type == 3)
                {
                    typeStr = "内盘行情";
                }
                // The alarm is only recorded here and played once at the end, after the title has
                // been refreshed.
                bool alarmFlag = false; //报警标记

                // Title and connection objects change only after an inner or outer login;
                // otherwise only types 0 and 2 are logged, and types 1 and 3 pass through
                // silently.
                if (InnerLoginFlag || hasLogin)
                {
                    string currTitle = this.Title;
                    if (type == 0)
                    {
                        // The log line includes needReconnecFlag_FrontServer so that each status
                        // change records whether a reconnect was pending.
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "服务器类型：" + typeStr + "；服务器状态更新：" + status + "；是否需要重连：" + needReconnecFlag_FrontServer.ToString());
                        if (status == Constants.TRADE_NETSTATUS_FAIL)
                        {
                            //恢复连接标题
                            if (currTitle.IndexOf("交易服务器正常") >= 0)
                            {
                                currTitle = currTitle.Replace("交易服务器正常", "交易服务器已断开");
                                this.Title = currTitle;
                            }

                            //播放提示音
                            if (xiadanInfo != null && xiadanInfo.Normal_NetStatus_Alert_Method == "声音报警")
                            {
                                alarmFlag = true;
                            }
                        }
                        else
                        {
                            if (currTitle.IndexOf("交易服务器已断开") >= 0)
                            {
                                currTitle = currTitle.Replace("交易服务器已断开", "交易服务器正常");
                                this.Title = currTitle;
                            }
                        }
                        // The status is stored on the connection object even when the title
                        // already matched. isNetworkAlive reads this value.
                        if (frontServerConnectionObj != null)
                        {
                            frontServerConnectionObj.connection_status = status;

                            //断开连接前置服务器的时候关闭各个功能模块的查询线程
                            if (status == Constants.TRADE_NETSTATUS_FAIL)
                            {
                                // On failure shutDown is called so that the query threads of the
                                // feature modules stop while the front link is down.
                                frontServerConnectionObj.shutDown();
                            }
                        }
                    }
                    else if (type == 1)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "服务器类型：" + typeStr + "；服务器状态更新：" + status + "；是否需要重连：" + needReconnecFlag_MarketServer.ToString());
                        if (status == Constants.TRADE_NETSTATUS_FAIL)
                        {
                            //恢复连接标题
                            if (currTitle.IndexOf("行情服务器正常") >= 0)
                            {
                                currTitle = currTitle.Replace("行情服务器正常", "行情服务器已断开");
                                this.Title = currTitle;
                            }
                            // The CME reconnect flag is cleared on both failure and success,
                            // whatever the exchangeCode argument is.
                            reconnectingMarketServer_CME = false;

                            //播放提示音
                            if (xiadanInfo != null && xiadanInfo.Normal_NetStatus_Alert_Method == "声音报警")
                            {
                                alarmFlag = true;
                            }
                        }
                        else
                        {
                            //恢复连接标题
                            if (currTitle.IndexOf("行情服务器已断开") >= 0)
                            {
                                currTitle = currTitle.Replace("行情服务器已断开", "行情服务器正常");
                                this.Title = currTitle;
                            }
                            reconnectingMarketServer_CME = false;
                        }
                        // Type 1 acts on the connection of the exchange that reported the change.
                        TcpConnectionObj connectionObjTemp = marketConnectionList.FirstOrDefault(p => p.exchangeCode == exchangeCode);

                        // exchangeCode defaults to CME. If no connection with that code is in the
                        // list, only the title and the reconnect flag change.
                        if (connectionObjTemp != null)
                        {
                            connectionObjTemp.connection_status = status;

                            //行情服务器断开的情况关闭与行情服务器的连接
                            if (status == Constants.TRADE_NETSTATUS_FAIL)
                            {
                                // The connection is shut down before it is removed from the list,
                                // so that its resources are released before it is dropped.
                                connectionObjTemp.shutDown();
                                // The failed connection is removed from the list, so later lookups
                                // by its exchange code return null until a new connection is added.
                                marketConnectionList.Remove(connectionObjTemp);
                            }
                        }
                    }
                    else if (type == 2)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "服务器类型：" + typeStr + "；服务器状态更新：" + status);
                    }
                    else if (type == 3)
                    {
                        // Inner-market changes use their own title marker, never raise the alarm
                        // and touch no connection object.
                        if (status == Constants.TRADE_NETSTATUS_FAIL)
                        {
                            //恢复连接标题
                            if (currTitle.IndexOf("内盘行情正常") >= 0)
                            {
                                currTitle = currTitle.Replace("内盘行情正常", "内盘行情断开");
                                this.Title = currTitle;
                            }

                        }
                        else
                        {
                            if (currTitle.IndexOf("内盘行情断开") >= 0)
                            {
                                currTitle = currTitle.Replace("内盘行情断开", "内盘行情正常");
                                this.Title = currTitle;
                            }
                        }
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "服务器类型：" + typeStr + "；服务器状态更新：" + status);
                    }
                }
                else
                {
                    // Not logged in: only front and message server changes are written to the log.
                    if (type == 0)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "服务器类型：" + typeStr + "；服务器状态更新：" + status + "；是否需要重连：" + needReconnecFlag_FrontServer.ToString());
                    }
                    else if (type == 2)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "服务器类型：" + typeStr + "；服务器状态更新：" + status);
                    }

                }

                // updateWinTitle runs on every call, logged in or not, and whatever the type.
                updateWinTitle();
                //统一报警处理
                if (alarmFlag)
                {
                    // alarmSoundFile plays at most once per call, even though both type 0 and type
                    // 1 can set the flag.
                    playVoice(alarmSoundFile);
                }
            }
            catch (Exception e)
            {
                // The tag ends in MainThread because this overload touches Title and so expects
                // the UI thread.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "freshConnectStatusMainThread");
            }
        }
        /// <summary>
        /// With isBackGround true the update is marshalled to the UI thread through the blocking
        /// Invoke. With false it runs directly, so the caller must already be on the UI thread,
        /// since WPF throws when Title is read from another thread.
        /// </summary>
        public void freshConnectStatus(int type, string status, bool isBackGround, string exchangeCode = "CME")
        {
            try
            {
                if (isBackGround)
                {
                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        // These arguments bind to the string overload above, not back to this one,
                        // so there is no recursion.
                        freshConnectStatus(type, status, exchangeCode);
                    }));
                }
                else
                {
                    freshConnectStatus(type, status, exchangeCode);
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "freshConnectStatus");
            }
        }


        // 前置、行情连接失败的情况的处理
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void do_connect_fail(int type, string exchangeCode, bool noticeFlag)
        {
            // The Synchronized attribute locks this instance, so concurrent failure callbacks run
            // one at a time. Type 1 is the front server, 2 an outer market exchange and 3 the
            // message server.
            try
            {
                if (type == 1) // 前置连接失败
                {
                    if (errorMsgLog != null && frontServerConnectionObj != null)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ">>>>前置服务器断开！" + frontServerConnectionObj.currServerIpPort);
                    }
                    // Both front reconnect counters are reset to zero on every front failure.
                    reconnectedNum_Front = 0;
                    backupReconnectedNum_Front = 0;
                    // After login the failure is handled in the main window; before login it is
                    // reported to the login window in the else branch.
                    if (hasLogin)
                    {
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            // If the load-data window exists, a front failure ends the session: a
                            // message box is shown, then the loader and the main window close.
                            if (loadDataWin != null)
                            {
                                // Topmost is dropped so the message box can show above the loader,
                                // then restored before the loader is closed.
                                loadDataWin.Topmost = false;
                                System.Windows.Forms.MessageBox.Show("交易服务器连接中断，为保证数据完整性，系统将自动退出，请确保网络正常后重新登录！", "系统提示");
                                loadDataWin.Topmost = true;
                                loadDataWin.Close();

                                exitNoNoticeFlag = true;
                                this.Close();
                            }
                            else
                            {
                                // Without a loader the session stays open: connect is re-enabled,
                                // disconnect is disabled and the load is cancelled.
                                MenuItem_Connect_Trade.IsEnabled = true;      //连接交易服务器
                                MenuItem_disConnect_Trade.IsEnabled = false;  //断开交易服务器

                                if (InnerLoginFlag)
                                {
                                    //内外盘登录了的情况断开就修改状态,因为内外盘登录后不会让重开连接和断开(接口掉的不管)
                                    MenuItem_Outer_Login.IsEnabled = true;
                                    MenuItem_Outer_UnLogin.IsEnabled = false;
                                }
                                // Only the noticed flag is set here; no message is shown on this
                                // path.
                                if (noticeFlag && !frontServerFailNoticed)
                                {
                                    frontServerFailNoticed = true;
                                }

                                // The cancel handler is called directly with null sender and args,
                                // so it must not depend on them.
                                button_loaddata_cancel_click(null, null);

                            }
                        }));
                        // The open connect dialog is found by its window title and cast to
                        // ConnectFrontWin, so that title text must match the dialog's title; only
                        // the first match is used.
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            if (OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < OwnedWindows.Count; i++)
                                {
                                    if (OwnedWindows[i].Title == "连接交易服务器")
                                    {
                                        ((ConnectFrontWin)OwnedWindows[i]).showErrorMsg("交易服务器连接失败！");
                                        break;
                                    }
                                }
                            }
                        }));
                        // Strategy triggers are turned off only if the front connection already
                        // has FAIL status, for example from an earlier freshConnectStatus(0, FAIL)
                        // call.
                        if (frontServerConnectionObj != null && frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_FAIL)
                        {
                            //外盘通信失败时禁用外盘触发交易
                            string content2 = "outer trade server connect fail！";
                            // The failure is also passed to doExcelRequestError with the CANCEL
                            // command code.
                            doExcelRequestError(CommonClassLib.CommandCode.CANCEL, content2);
                            foreach (WeiTuoInfo info in strategyAllOrderList)
                            {
                                // Only orders in WEICHUFA, YICHUFA or BUFEN status are considered;
                                // their triggerOrderFlag is turned off below.
                                if (info.status == Constants.TRADE_STATUS_WEICHUFA || info.status == Constants.TRADE_STATUS_YICHUFA || info.status == Constants.TRADE_STATUS_BUFEN)
                                {
                                    StockInfo stockInfo = getStockInfoByCode(info.code);
                                    foreach (StrategyDetailDef def in stockInfo.strategyInfo.selfList)
                                    {
                                        HeYueInfo hyInfo = getHeyueInfoByCode(def.code);
                                        // Because && binds tighter than ||, a leg qualifies if its
                                        // exchange is not inner, or is inner while InnerTradeFlag
                                        // is set. Example: legs [inner, outer] with InnerTradeFlag
                                        // false; the first leg fails, the second qualifies, and
                                        // the flag is cleared.
                                        if (Utils.isInnerContractNew(hyInfo.jiaoyisuo_code) == false || Utils.isInnerContractNew(hyInfo.jiaoyisuo_code) && this.InnerTradeFlag)
                                        {
                                            info.triggerOrderFlag = false;
                                            break;
                                        }

                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (login != null)
                        {
                            // Before login, the login window's text callback runs on the UI thread
                            // with its own connection error message.
                            this.Dispatcher.Invoke(login.setreceivetextboxcallback, login.errorConnectionTradeMsg);
                        }
                    }
                }
                else if (type == 2) // 外盘行情服务器连接失败
                {
                    // Both market reconnect counters are reset to zero, whichever exchange failed.
                    backupReconnectedNum_Market = 0;
                    reconnectedNum_Market = 0;
                    // List.Find returns null when no connection has this exchange code; the log
                    // and the cleanup below then skip it.
                    TcpConnectionObj cObj = marketConnectionList.Find(p => p.exchangeCode == exchangeCode);
                    if (errorMsgLog != null && cObj != null)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ">>>>外盘行情服务器断开！" + cObj.currServerIpPort);
                    }
                    // Either an inner or an outer login is enough for the UI and connection
                    // cleanup.
                    if (hasLogin || InnerLoginFlag)
                    {
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            // The CME menu items are left alone when the KRX link fails.
                            if (exchangeCode != "KRX")
                            {
                                MenuItem_Connect_Market_CME.IsEnabled = true;           // 连接行情服务器
                                MenuItem_disConnect_Market_CME.IsEnabled = false;       // 断开行情服务器
                            }
                            // As on the front path, only the noticed flag is set here.
                            if (noticeFlag && !marketServerFailNoticed)
                            {
                                marketServerFailNoticed = true;
                            }
                            try
                            {
                                if (cObj != null)
                                {
                                    try
                                    {
                                        // The status is set, then the connection is shut down and
                                        // removed. The inner catch logs a close failure on its
                                        // own, so the owned-window step below still runs.
                                        cObj.connection_status = Constants.TRADE_NETSTATUS_FAIL;
                                        cObj.shutDown();
                                        marketConnectionList.Remove(cObj);
                                    }
                                    catch (Exception ea)
                                    {
                                        exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "关闭连接失败：" + ea.ToString());
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.StackTrace);
                            }
                        }));
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            if (OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < OwnedWindows.Count; i++)
                                {
                                    // The error is shown in the connect dialog only for exchanges
                                    // other than KRX, matching the menu handling above.
                                    if (exchangeCode != "KRX" && OwnedWindows[i].Title == "连接行情服务器")
                                    {
                                        ((ConnectMarketWin)OwnedWindows[i]).showErrorMsg("行情服务器连接失败！");
                                        break;
                                    }
                                }
                            }
                        }));
                    }
                }
                else if (type == 3)
                {

                    // A message server failure needs no login: it is logged and a new connection
                    // is started at once on the UI thread.
                    if (errorMsgLog != null && msgServerConnectionObj != null)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "消息服务器断开提示！" + msgServerConnectionObj.currServerIpPort);
                    }
                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        do_ConnectMsgServer();
                    }));
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }


        /// <summary>
        /// 前置、行情、消息服务器连接成功的处理
        /// </summary>
        /// <param name="type"></param>
        public void do_connect_success(int type, string exchangeCode)
        {
            // Types here are 1 front, 2 outer market, 3 message and 4 inner market, different from
            // the numbering freshConnectStatus uses.
            try
            {
                if (type == 1) // 前置成功
                {
                    errorMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "连接前置服务器成功！" + frontServerConnectionObj.currServerIpPort);

                    cpuId = GetCpuID();

                    // frontPort keeps the local port of the receive socket as text; it stays
                    // unchanged when the socket is null.
                    if (frontServerConnectionObj.gateWatch.receiveSocket != null)
                    {
                        IPEndPoint localpoint = frontServerConnectionObj.gateWatch.receiveSocket.LocalEndPoint as IPEndPoint;
                        frontPort = localpoint.Port.ToString();
                    }
                    // Logged in means this is a reconnect; otherwise this success is part of a
                    // login flow.
                    if (hasLogin)
                    {
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            MenuItem_Connect_Trade.IsEnabled = false;
                            MenuItem_disConnect_Trade.IsEnabled = true;


                            // When needReloadTradeData is set, loadDataFlag and the loader window
                            // come up before ReloadTradeData(false) runs.
                            if (needReloadTradeData)
                            {          // 需要先加载交易数据
                                loadDataFlag = true;        // 标记加载交易数据的场景
                                beginLoadData("重新加载交易数据");
                                ReloadTradeData(false);
                            }
                        }));
                        // The connect dialog is found by its window title and closed; only the
                        // first match is used.
                        this.Dispatcher.Invoke(new Action(delegate()
                        {
                            if (OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < OwnedWindows.Count; i++)
                                {
                                    if (OwnedWindows[i].Title == "连接交易服务器")
                                    {
                                        ((ConnectFrontWin)OwnedWindows[i]).Close();
                                        break;
                                    }
                                }
                            }
                        }));

                        //外盘通信恢复时启用外盘触发交易
                        string content2 = "outer trade server connect success！";
                        // An empty command code is passed this time, the counterpart to the CANCEL
                        // call on failure.
                        doExcelRequestError("", content2);
                        // The front reconnect budget is reset to 2 on each successful front
                        // connect.
                        canReconnectNum_Front = 2;
                        // Uses the same order and leg selection as do_connect_fail but sets
                        // triggerOrderFlag back to true, here without checking the connection
                        // status first.
                        foreach (WeiTuoInfo info in strategyAllOrderList)
                        {
                            if (info.status == Constants.TRADE_STATUS_WEICHUFA || info.status == Constants.TRADE_STATUS_YICHUFA || info.status == Constants.TRADE_STATUS_BUFEN)
                            {
                                StockInfo stockInfo = getStockInfoByCode(info.code);
                                foreach (StrategyDetailDef def in stockInfo.strategyInfo.selfList)
                                {
                                    HeYueInfo hyInfo = getHeyueInfoByCode(def.code);
                                    if (Utils.isInnerContractNew(hyInfo.jiaoyisuo_code) == false || Utils.isInnerContractNew(hyInfo.jiaoyisuo_code) && this.InnerTradeFlag)
                                    {
                                        info.triggerOrderFlag = true;
                                        break;
                                    }

                                }
                            }
                        }
                    }
                    else
                    {
                        //外盘通过走外盘的登录流程，收到成功后走这里的连接成功的回调
                        if ((InnerLoginFlag && loadDataFlag))
                        {
                            // nextRequestCommandCode is set to the same code that is requested,
                            // before the request is sent.
                            nextRequestCommandCode = CommonClassLib.CommandCode.GetTradeTime;
                            do_RequestLoadData(CommonClassLib.CommandCode.GetTradeTime, false);
                        }
                        else
                        {
                            //正常的登录流程
                            this.Dispatcher.Invoke(new Action(delegate()
                            {
                                MenuItem_Connect_Trade.IsEnabled = false;
                                MenuItem_disConnect_Trade.IsEnabled = true;
                                // The login window is told the connection succeeded and the login
                                // is running.
                                if (login != null)
                                {
                                    login.showSuccessMsg("连接成功，登录中。。。");
                                }
                                // ReloadTradeData receives false for an inner login and true for a
                                // normal login.
                                if (InnerLoginFlag)
                                {
                                    ReloadTradeData(false);
                                }
                                else
                                {
                                    ReloadTradeData(true);
                                }
                            }));
                        }
                    }
                }
                else if (type == 2)
                {
                    // The success is logged for the CME connection whatever exchangeCode was
                    // passed.
                    TcpConnectionObj cObj = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "CME");
                    if (cObj != null)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "连接行情服务器成功！" + cObj.currServerIpPort);
                    }

                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        if (OwnedWindows.Count > 0)
                        {
                            for (int i = 0; i < OwnedWindows.Count; i++)
                            {
                                if (OwnedWindows[i].Title == "连接行情服务器")
                                {
                                    ((ConnectMarketWin)OwnedWindows[i]).Close();
                                    break;
                                }
                            }
                        }
                    }));

                    // The market reconnect budget is reset to 10 on each successful market
                    // connect.
                    canReconnectNum_Market = 10;

                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        // As on failure, the CME menu items are left alone when the KRX link connects.
                        if (exchangeCode != "KRX")
                        {
                            MenuItem_Connect_Market_CME.IsEnabled = false;      // 连接行情服务器
                            MenuItem_disConnect_Market_CME.IsEnabled = true;      // 断开行情服务器
                        }
                    }));

                    // From here on the quote handlers apply incoming quotes instead of dropping or
                    // logging them.
                    startReceiveMarketDataFlag = true;

                    // On the first market connect settlement prices are requested; their reply
                    // sets SettlePriceLoadedFlag, so later connects request market data directly.
                    if (!SettlePriceLoadedFlag)
                    {
                        sendSettlePriceRequestMsg();
                    }
                    else
                    {
                        requestInfoLog.log(CommonClassLib.LogLevel.IMPORTANT, "行情服务器断开重新连上后请求行情");
                        sendMarketDataRequestMessage();
                    }
                }
                else if (type == 3) // 消息连接成功
                {
                    errorMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "连接消息服务器成功！" + msgServerConnectionObj.currServerIpPort);

                    // 连接成功之后发一个登录的请求
                    CommonClassLib.NetInfo data = new CommonClassLib.NetInfo();
                    // The message server expects a LOGIN packet carrying currentUser as the
                    // account number right after connecting.
                    data.code = CommonClassLib.CommandCode.LOGIN;
                    data.accountNo = currentUser;

                    msgServerConnectionObj.SendData(data);
                }
                else if (type == 4)//内盘行情
                {
                    // The inner market skips the settlement step and requests market data straight
                    // away.
                    startReceiveMarketDataFlag = true;
                    requestInfoLog.log(CommonClassLib.LogLevel.IMPORTANT, "连接内盘行情服务器成功请求行情");
                    sendMarketDataRequestMessage();
                    errorMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "连接内盘行情服务器成功！" + marketInnerOurServerObj.currServerIpPort);

                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }



        /// <summary>
        /// Returns true only when the front connection exists and its status is OK; market and
        /// message links are not considered.
        /// </summary>
        public bool isNetworkAlive()
        {
            bool flag = false;
            try
            {
                if (frontServerConnectionObj != null && frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                {
                    flag = true;
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
            return flag;
        }


        // 行情服务器连接断开
        public void do_lostMarketConnect()
        {
            try
            {

            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "do_lostmarketconnect");
            }
        }

        public void do_lostMarketBackUpConnect()
        {
            try
            {

            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "do_lostMarketBackUpConnect");
            }
        }

        /// <summary>
        /// 发送报文异常
        /// </summary>
        /// <param name="obj"></param>
        public void do_sendDataException(CommonClassLib.NetInfo obj)
        {
            // Only failed ORDER packets are handled; other command codes are ignored.
            try
            {
                if (obj.code == CommonClassLib.CommandCode.ORDER)
                {
                    WeiTuoInfo orderedO = null;
                    int weiTuoDataListCount = WeiTuoDataList.Count;
                    for (int i = 0; i < weiTuoDataListCount; i++)
                    {
                        if (WeiTuoDataList[i].localNo == obj.localSystemCode)
                        {
                            orderedO = WeiTuoDataList[i];
                            orderedO.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                            orderedO.cellFontColor = Utils.getStatusColor(orderedO.status);
                            orderedO.responseInfo = "网络连接" + Constants.TRADE_NETSTATUS_FAIL;

                            // Only the first order with a matching localNo is marked failed.
                            break;
                        }
                    }
                    //如果发送异常则去掉allOrderDataList中相应的委托
                    lock (this.allOrderDataList)
                    {
                        // The lock on the list object keeps other code that locks the same list
                        // out while the order is removed. The order stays in WeiTuoDataList with
                        // its failure status.
                        WeiTuoInfo info = this.allOrderDataList.FirstOrDefault(p => p.localNo == obj.localSystemCode);
                        if (info != null)
                        {
                            this.allOrderDataList.Remove(info);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "do_sendDataException");
            }
        }



    }
}
