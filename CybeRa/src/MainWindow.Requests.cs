/*
 * Builds and sends request messages from the main window to the trading, market and message
 * servers, and shows or hides trading menus and tabs according to permission flags. Most senders
 * create a CommonClassLib.NetInfo, set its command code and serialize a request object into infoT
 * with MyToString. They then add optional markers: errorCode "R" when isReload is true, compress
 * "2" when needCompressData is set, and todayCanUse "I" when InnerLoginFlag is set. The message
 * goes out through SendData, either directly or through SendString. sendOrderRequestMessage is the
 * main path: on the UI dispatcher it fills an OrderInfo from a WeiTuoInfo and StockInfo, picks a
 * local order number, and registers the order in weituoDataDicLocal and the order lists before a
 * background task sends it or triggers the strategy. The market heartbeat methods compare a
 * received-data counter with a snapshot kept from their previous call, so they only work when a
 * timer calls them repeatedly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WpfPicture;
using ClassLibrarySocket;
using System.Net.Sockets;
using System.Timers;
using CommonFunction;
using System.Diagnostics;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using CTPInvoke;
using System.Security.Cryptography;

namespace CybeRa
{
    public partial class MainWindow : Window
    {

        #region tcpsender
        /// <summary>
        /// Applies the inner-trade setting and the three permission flags to the UI. The ini-driven
        /// block runs first, so when InnerTradeFlag is "1", MenuItem_Inner_Trade and
        /// tabItem_ZiJin_Inner stay collapsed even if canTradeInnerFlag is true, because the true
        /// branch below never makes them visible again.
        /// </summary>
        public void setUserRight()
        {
            try
            {
                // Reads key InnerTradeFlag from section TradeFlag of the frontConfig ini. Only the
                // exact text "1" changes anything; an empty, missing or other value leaves the
                // InnerTradeFlag field at whatever it already held rather than setting it to
                // false.
                string innerFlag = common.Utils.getIniValue("TradeFlag", "InnerTradeFlag", frontConfig);
                if (innerFlag == "1")
                {
                    InnerTradeFlag = true;
                    // Removes the "inner-market server disconnected" text from the window title
                    // before updateWinTitle rebuilds it.
                    Title = Title.Replace("内盘服务器断开", "");
                    MenuItem_Inner_Trade.Visibility = Visibility.Collapsed;
                    tabItem_ZiJin_Inner.Visibility = Visibility.Collapsed;
                    showKaiPing(true);
                    updateWinTitle();
                }
                // showKaiPing(true) is called in both branches of this if/else, so it runs
                // whatever the value of canTradeInnerFlag; only the visibility of the inner-trade
                // menu items and tabs depends on the flag.
                if (canTradeInnerFlag)
                {
                    showKaiPing(true);
                    MenuItem_InnerTradeTime.Visibility = Visibility.Visible;
                }
                else
                {
                    // Without inner trading rights, the inner trade-time menu, the inner
                    // position-total tab, the inner trade menu and the inner funds tab are all
                    // collapsed.
                    showKaiPing(true);
                    MenuItem_InnerTradeTime.Visibility = Visibility.Collapsed;
                    tabItem_ChiCang_Total_Inner.Visibility = Visibility.Collapsed;
                    MenuItem_Inner_Trade.Visibility = Visibility.Collapsed;
                    tabItem_ZiJin_Inner.Visibility = Visibility.Collapsed;
                }
                // canUseChaoDanFlag controls only the single MenuItem_ChaoDan entry.
                if (canUseChaoDanFlag)
                {
                    MenuItem_ChaoDan.Visibility = Visibility.Visible;
                }
                else
                {
                    MenuItem_ChaoDan.Visibility = Visibility.Collapsed;
                }

                // canUseYingSunFlag shows or hides the whole stop-loss/take-profit and condition
                // group together, so the five controls are always in the same visibility state.
                if (canUseYingSunFlag)
                {
                    MenuItem_ZhiSunZhiYingSet.Visibility = Visibility.Visible;
                    tabItem_TiaoJian.Visibility = Visibility.Visible;
                    tabItem_ChiCang_YingSunSet.Visibility = Visibility.Visible;
                    MenuItem_DataGrid_ChiCang_YingSunSet.Visibility = Visibility.Visible;
                    MenuItem_Search_ConditionInfo.Visibility = Visibility.Visible;
                }
                else
                {
                    MenuItem_ZhiSunZhiYingSet.Visibility = Visibility.Collapsed;
                    tabItem_TiaoJian.Visibility = Visibility.Collapsed;
                    tabItem_ChiCang_YingSunSet.Visibility = Visibility.Collapsed;
                    MenuItem_DataGrid_ChiCang_YingSunSet.Visibility = Visibility.Collapsed;
                    MenuItem_Search_ConditionInfo.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception e)
            {
                // Any exception, for example a null control or an ini read failure, is logged and
                // the remaining visibility changes after the failing step are skipped.
                logException(e);
            }
        }
        /// <summary>
        /// Thin wrapper over SendData that logs any exception with the tag "sendstring" instead of
        /// letting it reach the caller. The boolean result of SendData is not checked, so a failed
        /// send is not reported back.
        /// </summary>
        private void SendString(CommonClassLib.NetInfo obj)
        {
            try
            {
                SendData(obj);
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendstring");
            }
        }

        /// <summary>
        /// Builds an ORDER message for one WeiTuoInfo and records the order locally before sending
        /// it. quickOrderFailReason 1 or 2 makes the order recorded and marked as failed without
        /// being sent; any other value lets it go out. isQingcang adds its local number to
        /// qingcangLocalNo.
        /// </summary>
        public void sendOrderRequestMessage(WeiTuoInfo weituo, StockInfo stockInfo, bool isQingcang, bool isBackground, int quickOrderFailReason)
        {
            try
            {
                // Dispatcher.Invoke runs the whole body synchronously on the UI thread, so changes
                // to the WeiTuoInfo and list inserts happen there and the caller waits for them.
                // Only the network send is handed to a separate task.
                this.Dispatcher.Invoke(
                    new Action(
                        () =>
                        {
                            // While data is still loading the order is refused with a message box,
                            // and nothing is recorded, registered or sent.
                            if (loadDataFlag)
                            {
                                System.Windows.Forms.MessageBox.Show("数据未加载完不能下单！", "下单失败提示");
                                return;
                            }
                            CommonClassLib.OrderInfo info = new CommonClassLib.OrderInfo();
                            info.userId = currentUser;



                            // FIsRiskOrder is set to "C" for every order, whatever the product
                            // type.
                            info.FIsRiskOrder = "C";
                            // Futures and options leave htsType unset. Product type "D" is the
                            // strategy path, which also initializes the WeiTuoInfo status,
                            // timestamps and mainWin reference. Every other type is sent with
                            // htsType "STARTEGY".
                            if ((stockInfo.productType == common.Constants.TRADE_HEYUE_TYPE_QIHUO) || (stockInfo.productType == common.Constants.TRADE_HEYUE_TYPE_QIQUAN))
                            {

                            }
                            else if (stockInfo.productType == "D")
                            {
                                info.htsType = "SELFDEFINE";
                                weituo.status = common.Constants.TRADE_STATUS_WEICHUFA;
                                // submitTime joins the current date and time with one space; the
                                // same date and time are also stored separately in date and time.
                                weituo.submitTime = common.Utils.getCurrentDate() + " " + common.Utils.getCurrentTime();
                                weituo.date = common.Utils.getCurrentDate();
                                weituo.time = common.Utils.getCurrentTime();
                                weituo.okAdvPrice = "";
                                weituo.mainWin = this;
                            }
                            else
                            {
                                info.htsType = "STARTEGY"; //组合交易委拖标志
                            }
                            // The price is reformatted to the instrument's decimal length before
                            // anything copies it into OrderInfo, so the sent price and the
                            // displayed price use the same number of decimals.
                            int dotCount = getMoneyDotLength(stockInfo);

                            weituo.tradePrice = common.Utils.getFormatMoney_DotLenOld(weituo.tradePrice, dotCount);
                            if (stockInfo != null)
                            {
                                weituo.name = stockInfo.name;
                                // The currency is copied from the instrument here, before the
                                // account lookup below, because that lookup matches on
                                // weituo.currencyNo.
                                weituo.currencyNo = stockInfo.currencyNo;
                                weituo.currencyName = stockInfo.currencyName;
                                weituo.tradeAddress = stockInfo.jiaoyisuo_name;
                            }
                            // Takes the first login entry whose FCurrencyNo equals the order
                            // currency. If no entry matches, accountNo and tradePwd keep their
                            // OrderInfo defaults and the order is still built and sent.
                            for (int i = 0; i < loginInfoList.Count; i++)
                            {
                                if (loginInfoList[i].FCurrencyNo.Equals(weituo.currencyNo))
                                {
                                    info.accountNo = loginInfoList[i].accountNo;
                                    info.tradePwd = loginInfoList[i].tradePwd;
                                    break;
                                }
                            }
                            info.code = weituo.code;
                            info.buySale = common.Utils.getBuySaleByName(weituo.buySale);
                            info.orderNumber = weituo.tradeNumber;
                            info.MaxShow = weituo.MaxShow;
                            info.MinQty = weituo.MinQty;
                            info.orderPrice = weituo.tradePrice;
                            info.tradeType = weituo.fillType;
                            info.priceType = weituo.priceType;
                            info.triggerPrice = weituo.triggerPrice;

                            // validDate is mapped from its display name to a code. MinQty is kept
                            // only when that code is "4" and blanked for every other validity.
                            info.validDate = common.Utils.getValidateByName(weituo.validDate);
                            if (info.validDate != "4")
                            {
                                info.MinQty = "";
                            }
                            // For price types "2" and "4" the display price is blanked.
                            // The outgoing price in info.orderPrice is blanked as well.
                            if ((weituo.priceType == "2") || (weituo.priceType == "4"))
                            {
                                info.orderPrice = "";
                                weituo.tradePrice = "";//市价单价格不能传，所以传的时候给价格为空
                            }
                            // The message command is ORDER. The local number chosen next is the
                            // key used to register the order in weituoDataDicLocal.
                            CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                            net.code = CommonClassLib.CommandCode.ORDER;
                            // Strategy orders take their local number from getLocalNo_Strategy.
                            // Inner contracts, detected by either isInnerContractNew or
                            // isInnerContractNengYuan, use getLocalNo_Inner followed by
                            // Constants.endLocalNo. All other orders get a per-exchange number
                            // from getLocalNo.
                            if (stockInfo.productType == "D")
                            {
                                net.localSystemCode = getLocalNo_Strategy();
                                // strategyId is copied onto the WeiTuoInfo as well, because
                                // strategy orders are registered under localNo plus strategyId
                                // further down.
                                info.strategyId = stockInfo.strategyInfo.fKeyId;
                                weituo.strategyId = info.strategyId;
                            }
                            else
                            {
                                if (common.Utils.isInnerContractNew(stockInfo.jiaoyisuo) || common.Utils.isInnerContractNengYuan(stockInfo.jiaoyisuo))
                                {
                                    net.localSystemCode = getLocalNo_Inner() + common.Constants.endLocalNo;
                                }
                                else
                                {
                                    net.localSystemCode = getLocalNo(stockInfo.jiaoyisuo);
                                 }
                            }
                            net.accountNo = info.accountNo;
                            net.exchangeCode = weituo.jiaoyisuo_code;
                            // The strategy exchange name is swapped for the strategy code.
                            // info.exchangeCode is copied only after this swap, so the envelope
                            // and the payload always carry the same code.
                            if (net.exchangeCode == common.Constants.STARTEGY_NAME)
                            {
                                net.exchangeCode = common.Constants.STARTEGY_CODE;
                            }
                            info.exchangeCode = net.exchangeCode;
                            
                            // An open/close direction is required for an inner contract when
                            // InnerTradeFlag is set, and for any NengYuan contract regardless of
                            // the flag. When setKaiPingByWeiTuoInfo cannot decide, the order is
                            // marked as failed with a message asking the user to choose the
                            // direction, and the method returns before any local number is
                            // assigned or the order is listed or sent.
                            if ((common.Utils.isInnerContractNew(stockInfo.jiaoyisuo) && InnerTradeFlag) || common.Utils.isInnerContractNengYuan(stockInfo.jiaoyisuo))
                            {   
                                weituo.addReduce = setKaiPingByWeiTuoInfo(weituo);
                                if (common.Utils.isNull(weituo.addReduce))
                                {
                                    weituo.status = common.Constants.TRADE_STATUS_ZHILING_FAIL;
                                    weituo.cellFontColor = common.Utils.getStatusColor(weituo.status);
                                    weituo.responseInfo = "无法区分是平今还是平昨，请指定开平方向";
                                    return;
                                }
                                info.addReduce = common.Utils.getAddReduceByName(weituo.addReduce);
                                // Example: with addReduce "3", exchange "DCE" is sent as "2",
                                // while "SHFE" and "SHEN" keep "3".
                                if ((info.exchangeCode != "SHFE") && (info.exchangeCode != "SHEN") && (info.addReduce == "3")) //此时区分不了平今还是平昨，但是交易所不是上期所。则用2上送；
                                {
                                    info.addReduce = "2";
                                }
                            }
                            else
                            {
                                // For other non-strategy orders the direction is cleared so the
                                // grid shows it empty; strategy orders keep whatever direction
                                // they came with.
                                if (stockInfo.productType != "D")
                                    weituo.addReduce = ""; //给空的，直接显示；为了解决双击重新赋值
                            }
                            weituo.cellFontColor3 = common.Utils.getAddReduceColor(weituo.addReduce);
                            // The payload is serialized here, so every OrderInfo field must be
                            // final by this point; changes to info after this line would not reach
                            // the server.
                            net.infoT = info.MyToString();
                            // The local number and account are copied back onto the WeiTuoInfo,
                            // which is what gets registered and displayed below.
                            weituo.localNo = net.localSystemCode;
                            weituo.accountNo = info.accountNo; 

                            // Each new order row takes the current "other" header and data brushes
                            // for its colours.
                            weituo.headerFontColor = other_brush_font_header;
                            weituo.headerBackColor = other_brush_back_header;
                            weituo.dataFontColor = other_brush_font_data;
                            weituo.dataBackColor = other_brush_back_data;

                            //由于服务器返回响应报文很快，在响应报文里对于 清仓需要再次发送平仓信息，所以要把本地号存储起来

                            if (isQingcang)
                            {
                                // qingcangLocalNo builds a semicolon-separated list. Example:
                                // starting empty, local number A1 gives "A1", and a later A2 gives
                                // "A1;A2". A null starting value also yields "A1", because string
                                // concatenation treats null as empty.
                                if (common.Utils.isNull(qingcangLocalNo))
                                {
                                    qingcangLocalNo += weituo.localNo;
                                }
                                else
                                {
                                    qingcangLocalNo = qingcangLocalNo + ";" + weituo.localNo;
                                }
                            }
                            // Only stopAddPrice is tested; when it is empty both stop prices are
                            // set to "0", and otherwise both are left as they are.
                            if (common.Utils.isNull(weituo.stopAddPrice)) //止损止盈价格要单起一列显示，空的话，用0代替
                            {
                                weituo.stopAddPrice = "0";
                                weituo.stopReducePrice = "0";
                            }
                            string msg = "";
                            // msg stays empty unless quickOrderFailReason is 1 or 2. The task
                            // below sends only when msg is empty, and the failure marking after
                            // the task uses the same value.
                            if (quickOrderFailReason == 1)
                            {
                                msg = "前一次快速下单操作还未完成，请稍后再下单！";
                            }
                            else if (quickOrderFailReason == 2)
                            {
                                msg = "前一次自动撤单处理还未完成，请稍后再下单！";
                            }
                            // Strategy local numbers, recognized by their
                            // STRATEGY_ORDER_LOCALNO_START prefix, are keyed as localNo +
                            // strategyId; all other orders are keyed by localNo alone. If the key
                            // already exists, the earlier order object stays registered and this
                            // one is not added to the dictionary.
                            if (weituo.localNo.StartsWith(common.Constants.STRATEGY_ORDER_LOCALNO_START))
                            {
                                if (!weituoDataDicLocal.ContainsKey(weituo.localNo + weituo.strategyId))
                                {
                                    weituoDataDicLocal.TryAdd(weituo.localNo + weituo.strategyId, weituo);
                                }
                            }
                            else
                            {
                                if (!weituoDataDicLocal.ContainsKey(weituo.localNo))
                                {
                                    weituoDataDicLocal.TryAdd(weituo.localNo, weituo);
                                }
                            }
                            if (stockInfo.productType == "D")
                            {
                                // If any leg that is an inner contract fails
                                // checkInnerTradeTimeForStrategy, canTriggerFlag is cleared and
                                // the scan stops. Legs whose code has no HeYueInfo are skipped.
                                // The order is then appended to both the instrument's strategy
                                // list and the global strategy list.
                                foreach (bean.StrategyDetailDef detailDef in stockInfo.strategyInfo.selfList)
                                {
                                    HeYueInfo hyInfo = getHeyueInfoByCode(detailDef.code);
                                    if (hyInfo != null && common.Utils.isInnerContractNew(hyInfo.jiaoyisuo_code))
                                    {
                                        if (!checkInnerTradeTimeForStrategy(hyInfo))
                                        {
                                            weituo.canTriggerFlag = false;
                                            break;
                                        }
                                    }
                                }

                                stockInfo.strategyOrderList.Add(weituo);
                                strategyAllOrderList.Add(weituo);
                            }
                            // The same object is inserted at index 0 of both lists under separate
                            // locks, so the newest order appears first in each.
                            lock (WeiTuoDataList)
                            {
                                WeiTuoDataList.Insert(0, weituo);
                            }
                            lock (WeiTuoDataListDisplay)
                            {
                                WeiTuoDataListDisplay.Insert(0, weituo);
                            }
                            // The send runs on a thread-pool task so the UI thread is not held by
                            // network I/O. The order is already registered and listed before
                            // t.Start, so the entry exists by the time the send happens. Strategy
                            // orders call triggerOrder instead of sending net.
                            System.Threading.Tasks.Task t = new System.Threading.Tasks.Task(
                                () =>
                                {
                                    if (msg == "")
                                    {
                                        if (stockInfo.productType == "D")
                                        {
                                            stockInfo.triggerOrder();
                                        }
                                        else
                                        {
                                            SendString(net);
                                        }
                                    }
                                }
                            );
                            t.Start();

                            // This failure marking runs after the task has started; with a
                            // non-empty msg the task does nothing, so the order only appears in
                            // the lists as failed.
                            if (msg != "")
                            {
                                weituo.responseInfo = msg;
                                weituo.status = common.Constants.TRADE_STATUS_ZHILING_FAIL;
                                weituo.cellFontColor = common.Utils.getStatusColor(weituo.status);
                            }
                            // timeSpan is the current DateTime ticks taken as a TimeSpan, and
                            // orderTime is subtracted from it; Duration makes the difference
                            // non-negative. Example: 12 ms after orderTime, ts.TotalMilliseconds
                            // is 12. The result is logged only when isWriteTimeLog is set.
                            System.TimeSpan timeSpan = new System.TimeSpan(System.DateTime.Now.Ticks);
                            System.TimeSpan ts = timeSpan.Subtract(orderTime).Duration();
                            if (isWriteTimeLog)
                            {
                                errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "下单结束时间：" + timeSpan.ToString() + ";下单需要的时间：" + ts.TotalMilliseconds + "毫秒,本地号" + net.localSystemCode);
                            }
                        }
                        ), new object[0]);
            }
            catch (System.Exception e)
            {
                // Exceptions thrown inside the dispatched delegate come back through
                // Dispatcher.Invoke and are logged here. Exceptions from triggerOrder inside the
                // task are not caught here.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendorderrequestmessage");
            }
        }
        /// <summary>
        /// 发送委托列表请求
        /// </summary>
        /// <param name="accountNo"></param>
        public void sendOrderListRequestMessage(string accountNo)
        {
            try
            {
                // Requests the full order list for one account; orderNo is left unset, unlike
                // sendOrderListRequestMessageAgain. The trade password is looked up from
                // loginInfoList by account number.
                CommonClassLib.OrderSearchInfo info = new CommonClassLib.OrderSearchInfo();
                info.accountNo = accountNo;
                info.tradePwd = common.Utils.getPwdByAccountNo(loginInfoList, accountNo);

                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.ORDERSEARCH;
                net.infoT = info.MyToString();
                net.accountNo = info.accountNo;

                SendString(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendorderlistrequestmessage");
            }
        }
        /// <summary>
        /// Same FILLEDSEARCH request as sendFilledListRequestMessage, but also carries filledNo so
        /// the query refers to that fill number.
        /// </summary>
        public void sendFilledListRequestMessageAgain(string filledNo, string accountNo)
        {
            try
            {
                CommonClassLib.FilledSearchInfo info = new CommonClassLib.FilledSearchInfo();
                info.accountNo = accountNo;
                info.tradePwd = common.Utils.getPwdByAccountNo(loginInfoList, accountNo);
                info.filledNo = filledNo;
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.FILLEDSEARCH;
                net.infoT = info.MyToString();
                net.accountNo = info.accountNo;

                SendString(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendfilledlistrequestmessageagain");
            }
        }
        /// <summary>
        /// 发送成交列表请求
        /// </summary>
        /// <param name="accountNo"></param>
        public void sendFilledListRequestMessage(string accountNo)
        {
            try
            {
                // Requests the full fill list for one account, with the password looked up from
                // loginInfoList; filledNo is left unset.
                CommonClassLib.FilledSearchInfo info = new CommonClassLib.FilledSearchInfo();
                info.accountNo = accountNo;
                info.tradePwd = common.Utils.getPwdByAccountNo(loginInfoList, accountNo);

                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.FILLEDSEARCH;
                net.infoT = info.MyToString();
                net.accountNo = info.accountNo;

                SendString(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendfilledlistrequestmessage");
            }
        }
        /// <summary>
        /// 账户查询
        /// </summary>
        public void sendAccountInfoRequestMessage(bool isReload)
        {
            try
            {
                // The account query carries no payload; the server gets only currentUser in
                // accountNo. Unlike most senders it calls SendData directly, so exceptions are
                // logged by this method's own catch.
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.ACCOUNTSEARCH;
                net.accountNo = currentUser;
                if (isReload)
                {
                    // errorCode "R" marks a reload request; the same pattern repeats in every
                    // isReload-aware sender below.
                    net.errorCode = "R";
                }
                if (needCompressData)
                {
                    net.compress = "2";
                }
                SendData(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendaccountinforequestmessage");
            }
        }

        public void sendChiCangListRequestMessage(bool isReload)
        {
            try
            {
                // Requests position details for currentUser without a trade password, unlike
                // sendChiCangListRequestMessageAgain.
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.OPENDETAIL;
                CommonClassLib.OpenSearchInfo info = new CommonClassLib.OpenSearchInfo();
                info.accountNo = currentUser;
                
                net.infoT = info.MyToString();

                net.accountNo = currentUser;
                if (isReload)
                {
                    net.errorCode = "R";
                }
                if (needCompressData)
                {
                    net.compress = "2";
                }
                SendString(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendchicanglistrequestmessage");
            }
        }
        /// <summary>
        /// Requests the change list after a given point. The payload object is a
        /// ChangeDateResponseInfo filled with the last filled date/time, the last change number and
        /// the user id, and the same user id goes into the envelope's accountNo.
        /// </summary>
        public void sendTiaoQiListRequestMessage(string lastFilledDateTime, string lastFilledNo, string userId)
        {
            try
            {
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.CHANGELIST;
                CommonClassLib.ChangeDateResponseInfo info = new CommonClassLib.ChangeDateResponseInfo();
                info.date = lastFilledDateTime;
                info.changeNo = lastFilledNo;
                info.userId = userId;

                net.infoT = info.MyToString();

                net.accountNo = userId;
                SendString(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendchicanglistrequestmessage");
            }
        }
        /// <summary>
        /// Requests the stop-loss/take-profit settings list for currentUser, with the usual reload
        /// and compression markers.
        /// </summary>
        public void sendYingSunSetListRequestMessage(bool isReload)
        {
            try
            {
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.GETYINGSUNLIST;
                CommonClassLib.YingSunListRequestInfo info = new CommonClassLib.YingSunListRequestInfo();
                info.userId = currentUser;

                net.infoT = info.MyToString();

                net.accountNo = currentUser;
                if (isReload)
                {
                    net.errorCode = "R";
                }
                if (needCompressData)
                {
                    net.compress = "2";
                }
                SendString(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendYingSunSetListRequestMessage");
            }
        }
        /// <summary>
        /// The condition-list request sends an empty payload and relies on accountNo alone.
        /// </summary>
        public void sendConditionSetListRequestMessage(bool isReload)
        {
            try
            {
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.GetConditionList;
                net.infoT = ""; //根据交易账户查询

                net.accountNo = currentUser;
                if (isReload)
                {
                    net.errorCode = "R";
                }
                if (needCompressData)
                {
                    net.compress = "2";
                }
                SendString(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendConditionSetListRequestMessage");
            }
        }
        /// <summary>
        /// Sends YHOLDSEARCH with today's date in yyyyMMdd form, the given contract code and the
        /// account's password looked up from loginInfoList.
        /// </summary>
        public void sendChiCangListRequestMessageAgain(string lastCode, string accountNo)
        {
            try
            {
                CommonClassLib.OpenSearchInfo info = new CommonClassLib.OpenSearchInfo();
                info.accountNo = accountNo;
                info.tradePwd = common.Utils.getPwdByAccountNo(loginInfoList, accountNo);
                info.tradeDate = common.Utils.getCurrentDate("yyyyMMdd");
                info.code = lastCode;
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.YHOLDSEARCH;
                net.infoT = info.MyToString();
                net.accountNo = info.accountNo;
                SendString(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendchicanglistrequestmessageagain");
            }
        }
        /// <summary>
        /// Same ORDERSEARCH command as the full order list, but with orderNo filled in and without
        /// the reload or compression markers.
        /// </summary>
        public void sendOrderListRequestMessageAgain(string orderNo, string accountNo)
        {
            try
            {
                CommonClassLib.OrderSearchInfo info = new CommonClassLib.OrderSearchInfo();
                info.accountNo = accountNo;
                info.tradePwd = common.Utils.getPwdByAccountNo(loginInfoList, accountNo);
                info.orderNo = orderNo;
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.ORDERSEARCH;
                net.infoT = info.MyToString();
                net.accountNo = info.accountNo;
                SendString(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendorderlistrequestmessageagain");
            }
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="userPwd"></param>
        /// <param name="isReload"></param>
        public void sendLoginInfo(string userId, string userPwd, bool isReload)
        {
            try
            {
                // Login payload: user id and password, plus the MAC address from GetMacAddress and
                // the ComputerName environment variable, which can be null when that variable is
                // not set. todayCanUse is always "C" here, and exchangeCode carries
                // frontServerConnectionObj.gateWatch.locanIpPort rather than an exchange code.
                CommonClassLib.LoginInfo info = new CommonClassLib.LoginInfo();
                info.userId = userId;
                info.userPwd = userPwd;
                info.macAddress = GetMacAddress();             
                info.computerName = System.Environment.GetEnvironmentVariable("ComputerName");
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.LOGIN;

                net.infoT = info.MyToString();

                net.todayCanUse = "C";
                net.exchangeCode = frontServerConnectionObj.gateWatch.locanIpPort;
                if (needCompressData)
                {
                    net.compress = "2";
                }
                if (isReload)
                {
                    net.errorCode = "R";
                }
                // Login is sent with SendData directly; a failure is logged without a method tag,
                // and the caller gets no error.
                SendData(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        /// <summary>
        /// Queries WMI Win32_NetworkAdapterConfiguration and keeps the MacAddress of the last
        /// IP-enabled adapter it enumerates, because each match overwrites the previous one. It
        /// returns an empty string when no adapter is IP-enabled, and "unknown" on any exception,
        /// including WMI being unavailable or an enabled adapter whose MacAddress is null.
        /// </summary>
        public string GetMacAddress()
        {
            try
            {
                string mac = String.Empty;
                System.Management.ManagementClass mc = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");
                System.Management.ManagementObjectCollection moc = mc.GetInstances();
                foreach (System.Management.ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"])
                    {
                        mac = mo["MacAddress"].ToString();
                    }
                }
                moc = null;
                mc = null;
                return mac;
            }
            catch
            {
                return "unknown";
            }
        }
        /// <summary>
        /// 版本信息
        /// </summary>
        /// <param name="isReload"></param>
        public void sendVersionInfo(bool isReload)
        {
            try
            {
                // The version request reuses LoginInfo with the stored currentUser and
                // currentUserPwd. Unlike the list requests, it never sets the compression marker.
                CommonClassLib.LoginInfo info = new CommonClassLib.LoginInfo();
                info.userId = currentUser;
                info.userPwd = currentUserPwd;
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.GETVERSION;
                net.infoT = info.MyToString();
                if (isReload)
                {
                    net.errorCode = "R";
                }
                if (InnerLoginFlag)
                {
                    net.todayCanUse = "I";
                }
                SendData(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        public void sendStrategyInfoMessage(bool isReload)
        {
            try
            {
                // Requests strategy definitions with no payload; only the command code and the
                // reload, inner-login and compression markers are sent.
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.GETSTRATEGY;
                if (isReload)
                {
                    net.errorCode = "R";
                }
                if (InnerLoginFlag)
                {
                    net.todayCanUse = "I";
                }
                if (needCompressData)
                {
                    net.compress = "2";
                }
                SendData(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        /// <summary>
        /// Returns without sending when InnerLoginFlag is set and hasLogin is false. In every other
        /// case a bare HEARTBIT goes to the main connection through SendData.
        /// </summary>
        public void sendHeartBitMessage()
        {
            try
            {
                if (InnerLoginFlag && (!hasLogin))//外盘已登录上后不再发送
                {
                    return;
                }
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.HEARTBIT;
                SendData(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        /// <summary>
        /// Stall detection for the CME market connection. It acts only when the connection exists,
        /// its status is OK and no data load is running. Example: snapshot 120 and counter 150 move
        /// the snapshot to 150 without a check; a later call that still sees 150 calls
        /// checkConnectStatus. The snapshot is not advanced in the stall branch, so every call
        /// repeats the check until new data raises the counter.
        /// </summary>
        public void sendHeartBitMessage_Market()
        {
            try
            { 
                common.TcpConnectionObj connectionObj = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "CME");
                if (connectionObj!=null)//只有外盘的时候会有外盘服务器的连接
                {
                    if ((connectionObj.connection_status == common.Constants.TRADE_NETSTATUS_OK) && (!loadDataFlag))
                    {
                        if (receivedMarketDataNumOld == receivedMarketDataNum)//收到数据跟上次一样，认为TCP的socket已经假死，重新连下
                        {
                            if (connectionObj.gateWatch!=null)
	                        {
                    		    connectionObj.gateWatch.checkConnectStatus();  
	                        }
                        }
                        else
                        {
                            receivedMarketDataNumOld = receivedMarketDataNum;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        /// <summary>
        /// Uses the same counter-and-snapshot test for the inner market connection, but a stall is
        /// answered by sending HEARTBIT on that connection instead of a status check. The result of
        /// SendData is ignored.
        /// </summary>
        public void sendHeartBitMessage_MarketInner()
        {
            try
            {
                if ((marketInnerOurServerObj != null) && (marketInnerOurServerObj.connection_status == common.Constants.TRADE_NETSTATUS_OK) && (!loadDataFlag))
                {
                    if (receivedMarketDataNumOldInner == receivedMarketDataNumInner)//收到数据跟上次一样，认为TCP的socket已经假死
                    {
                        CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                        net.code = CommonClassLib.CommandCode.HEARTBIT;
                        if (marketInnerOurServerObj.SendData(net))
                        {
                        }
                    }
                    else
                    {
                        receivedMarketDataNumOldInner = receivedMarketDataNumInner ;
                    }
                }
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        /// <summary>
        /// Option-market version of the same stall test, using its own counter pair, and it also
        /// answers a stall with a HEARTBIT whose send result is ignored.
        /// </summary>
        public void sendHeartBitMessage_MarketOption()
        {
            try
            {
                if ((marketOptionServerConnectionObj != null ) && (marketOptionServerConnectionObj.connection_status == common.Constants.TRADE_NETSTATUS_OK ) && (!loadDataFlag))
                {
                    if (receivedMarketDataNumOldOption == receivedMarketDataNumOption)//收到数据跟上次一样，认为TCP的socket已经假死
                    {
                        CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                        net.code = CommonClassLib.CommandCode.HEARTBIT;
                        if (marketOptionServerConnectionObj.SendData(net))
                        {
                        }
                    }
                    else
                    {
                        receivedMarketDataNumOldOption = receivedMarketDataNumOption;
                    }
                }
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        /// <summary>
        /// Sends HEARTBIT to the message server on every call, without checking connection status
        /// or data counters.
        /// </summary>
        public void sendHeartBitMessage_Msg()
        {
            try
            {               
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.HEARTBIT;
                if (msgServerConnectionObj.SendData(net))
                {
                }
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// Requests strategy detail records with the same marker rules as sendStrategyInfoMessage,
        /// sent directly through SendData.
        /// </summary>
        public void sendStrategyDetailInfoMessage(bool isReload)
        {
            try
            {
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.GETSTRATEGYDETAIL;
                if (isReload)
                {
                    net.errorCode = "R";
                }
                if (InnerLoginFlag)
                {
                    net.todayCanUse = "I";
                }
                if (needCompressData)
                {
                    net.compress = "2";
                }
                SendData(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        /// <summary>
        /// Order-list load for currentUser: todayCanUse is set to "L" and systemCode carries
        /// MaxLoadOrderDataQuantity as text. accountNo is taken from info.userId, which holds
        /// currentUser.
        /// </summary>
        public void sendRestOrderListRequestMessage(bool isReload)
        {
            try
            {
                CommonClassLib.OrderSearchInfo info = new CommonClassLib.OrderSearchInfo();
                info.userId = currentUser;
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.ORDERSEARCH;
                net.infoT = info.MyToString();
                net.accountNo = info.userId;
                net.todayCanUse = "L";
                net.systemCode = MaxLoadOrderDataQuantity.ToString();
                if (isReload)
                {
                    net.errorCode = "R";
                }
                if (needCompressData)
                {
                    net.compress = "2";
                }
                SendString(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendrestorderlistrequestmessage");
            }
        }
        /// <summary>
        /// Requests the plate list with no payload; only the reload, inner-login and compression
        /// markers vary between calls.
        /// </summary>
        public void sendPlateInfoListRequestMessage(bool isReload)
        {
            try
            {
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.GetPlateList;
                if (isReload)
                {
                    net.errorCode = "R";
                }
                if (InnerLoginFlag)
                {
                    net.todayCanUse = "I";
                }
                if (needCompressData)
                {
                    net.compress = "2";
                }
                SendString(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// Requests the active option list with the same marker rules as the plate-list request.
        /// </summary>
        public void sendActiveOptionListRequestMessage(bool isReload)
        {
            try
            {
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.GetActiveOptionList;
                if (isReload)
                {
                    net.errorCode = "R";
                }
                if (InnerLoginFlag)
                {
                    net.todayCanUse = "I";
                }
                if (needCompressData)
                {
                    net.compress = "2";
                }
                SendString(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// 发送币种信息请求
        /// </summary>
        /// <param name="isReload"></param>
        public void sendCurrencyInfoListRequestMessage(bool isReload)
        {
            try
            {
                // Requests currency information with no payload, sent through SendString with the
                // reload, inner-login and compression markers.
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.CURRENCYLIST;
                if (isReload)
                {
                    net.errorCode = "R";
                }
                if (InnerLoginFlag)
                {
                    net.todayCanUse = "I";
                }
                if (needCompressData)
                {
                    net.compress = "2";
                }
                SendString(net);
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// The trade-time request sets the reload and inner-login markers but never the compression
        /// marker, and logs failures through logException rather than exceptionMsgLog.
        /// </summary>
        public void sendTradeTimeRequestMessage(bool isReload)
        {
            try
            {
                CommonClassLib.NetInfo net = new CommonClassLib.NetInfo();
                net.code = CommonClassLib.CommandCode.GetTradeTime;
                if (isReload)
                {
                    net.errorCode = "R";
                }
                if (InnerLoginFlag)
                {
                    net.todayCanUse = "I";
                }
                SendString(net);
            }
            catch (System.Exception e)
            {
                logException(e);
            }
        }
        #endregion
    }

}
