/*
 * Turns a triggered strategy into child orders and keeps strategy-order status in step.
 * do_order_for_selfstrategy builds one child order from a strategy leg. do_order_for_selfstrategy2
 * builds two legs from one trigger and links them to each other. Both methods price each order,
 * pick either the frontServerConnectionObj_CITT route or the SendData route, record the order in
 * the shared local-number dictionaries, insert it at the top of the parent's WeiTuoDataList on the
 * UI thread, and send it on a background task. MODAL_BEIDONG legs may also start timer tasks or
 * join a zhisunOrderList. The two status methods pass strategy orders to
 * updateStrategyOrderStatusReal, either one at a time or by draining a queue.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using System.Windows.Interop;
using System.Windows.Markup;

using CybeRa.common;
using CybeRa.bean;
using CommonClassLib;
using WpfPicture;

namespace CybeRa
{
    /// <summary>
    /// 交易主窗口
    /// Mainwindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 函数


        /// <summary>
        /// 策略单触发下单
        /// </summary>
        /// <param name="stockInfo"></param>
        /// <param name="detailInfo"></param>
        /// <param name="weituoInfo"></param>
        public void do_order_for_selfstrategy(StockInfo stockInfo, StrategyCombination strategyInfo, StrategyDetailDef detailInfo, WeiTuoInfo weituoInfo, decimal orderPrice, int orderNumber, WeiTuoInfo zhudongWeituo, Boolean isSafeOrder, Boolean isDirectOrder, Boolean isZhuiDan, WeiTuoInfo canceledWeituoInfo, string zhudongMin = "", string zhudongMax = "", int TimerOrderPriceTriggeredNum = 0)
        {
            // Every step runs inside one try, so any exception is logged and the method just
            // returns. Steps already done, such as dictionary registration, stay in place. The
            // method returns nothing: the outcome shows only in the new order's fields and in the
            // lists it was added to.
            try
            {
                // A parent already marked triggeredFlag gets no child order, so a repeated trigger
                // on the same parent does nothing.
                if (weituoInfo.triggeredFlag)
                    return;
                // The traded contract comes from the leg's code, not from stockInfo. stockInfo is
                // only used to build the order and to reach the strategy's leg list. An unknown
                // code ends the call before any order exists.
                StockInfo zhudongStockInfo = getStockInfoByCode(detailInfo.code);
                if (zhudongStockInfo == null)
                    return;
                // Decimal places for this contract, used further down to format the final price
                // string.
                int zhudongDotLen = getMoneyDotLength(zhudongStockInfo);

                // The child order is built from the parent, both contracts and the leg. A null
                // result ends the call before anything is recorded.
                WeiTuoInfo weituo = initStrategyDetailOrderWeituoInfo(weituoInfo, stockInfo, zhudongStockInfo, detailInfo);
                if (weituo == null)
                    return;
                weituo.TimerOrderPriceTriggeredNum = TimerOrderPriceTriggeredNum;
                if (isSafeOrder)
                {
                    weituo.isSafeOrder = true;
                }
                // For a MODAL_BEIDONG leg with a linked zhudongWeituo, strategyId gets that
                // order's number and a safe flag appended, separated by semicolons. For example,
                // strategyId "S1", orderNo "88" and a safe linked order give "S1;88;1".
                if (detailInfo.orderType == Constants.MODAL_BEIDONG && zhudongWeituo != null)
                {
                    weituo.strategyId = weituo.strategyId + ";" + zhudongWeituo.orderNo + ";" + (zhudongWeituo.isSafeOrder ? "1" : "0") ?? "";
                }
                // Only false is written here; when isDirectOrder is true, whatever
                // initStrategyDetailOrderWeituoInfo set is kept.
                if (!isDirectOrder)
                {
                    weituo.isDirectOrder = false;
                }
                weituo.tradeNumber = orderNumber.ToString();
                weituo.tradePrice = orderPrice.ToString();
                // For direct orders the price moves by priceTolerance times the contract's minimum
                // price change: up for buys, down for sells. Example: orderPrice 100.0,
                // priceTolerance 2 and minimum change 0.2 send a buy at 100.4 and a sell at 99.6.
                // A zero tolerance leaves orderPrice unchanged.
                if (isDirectOrder && detailInfo.priceTolerance != 0)
                {
                    // 直接下单需要判断容差价格
                    if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        weituo.tradePrice = (orderPrice + detailInfo.priceTolerance * Utils.PaseDecimal(Utils.getMinPriceChange(zhudongStockInfo))).ToString();
                    }
                    else
                    {
                        weituo.tradePrice = (orderPrice - detailInfo.priceTolerance * Utils.PaseDecimal(Utils.getMinPriceChange(zhudongStockInfo))).ToString();
                    }
                }
                // Formatting comes after the tolerance shift, so the shifted price is the one
                // rounded to zhudongDotLen places.
                weituo.tradePrice = Utils.getFormatMoney_DotLenOld(weituo.tradePrice, zhudongDotLen);
                // 当前是市价内盘，需要修改价格
                if (Utils.isInnerContractNew(zhudongStockInfo.jiaoyisuo) && weituoInfo.orderType == Constants.TRADE_ORDERTYPE_MARKET)
                {
                    // The order is passed by ref so updateInnerMarketOrderData can change it. The
                    // test reads the parent's orderType, not the child's.
                    updateInnerMarketOrderData(ref weituo, zhudongStockInfo);
                }
                weituo.strategyWeituoInfo = weituoInfo;

                // net stays null on the frontServerConnectionObj_CITT route, because that route
                // places the order object directly instead of sending an encoded message.
                NetInfo net = null;
                // isUserOk decides later whether the order is sent or only handed to
                // updateStrategyOrderDataByDetailWeiTuoInfo. Each failed check sets it to false
                // and writes the status, colour and response text onto the order.
                Boolean isUserOk = true;

                // 判断是内盘还是外盘
                if (Utils.isInnerContractNew(zhudongStockInfo.jiaoyisuo) && !InnerTradeFlag)
                {
                    // This branch runs for isInnerContractNew exchanges while InnerTradeFlag is
                    // false. Without currentUserInner the order is marked failed, but it still
                    // gets a local number and account below, so it can be shown and tracked.
                    if (Utils.isNull(currentUserInner))
                    {
                        weituo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                        weituo.responseInfo = "没有登录内盘不能交易";
                        isUserOk = false;
                    }
                    // Local numbers here are getLocalNo_Inner plus Constants.endLocalNo. Unlike
                    // the other branch, this one does not add the order to weituoDataDicLocal or
                    // weituoDataDicInner.
                    weituo.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                    weituo.accountNo = currentUserInner;
                    // The parent's addReduce is copied first so the order passed to
                    // setKaiPingByWeiTuoInfo already carries it; the returned value then replaces
                    // it.
                    weituo.addReduce = weituoInfo.addReduce;
                    weituo.addReduce = setKaiPingByWeiTuoInfo(weituo);
                    // An empty addReduce fails the order with the message asking the user to
                    // specify the direction. Otherwise the direction colour is set in
                    // cellFontColor3 for display.
                    if (Utils.isNull(weituo.addReduce))
                    {
                        isUserOk = false;
                        weituo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                        weituo.responseInfo = "无法区分是平今还是平昨，请指定开平方向";
                    }
                    else {
                        weituo.cellFontColor3 = Utils.getAddReduceColor(weituo.addReduce);
                    }
                }
                else {
                    // 用户未登录
                    if (isUserFrozenFlag || frontServerConnectionObj == null || frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_FAIL || Utils.isNull(currentUser))
                    {
                        // A frozen user, a null front-server connection, a failed connection
                        // status or an empty currentUser each fail the order. The steps below
                        // still run, so a failed order is still numbered, encoded and registered.
                        weituo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                        weituo.responseInfo = "该用户当前不能交易";
                        isUserOk = false;
                    }
                    // On this branch, isInnerContractNew exchanges (InnerTradeFlag true) resolve
                    // addReduce the same way and use inner-style local numbers. Other exchanges
                    // use getLocalNo for their exchange code.
                    if (Utils.isInnerContractNew(zhudongStockInfo.jiaoyisuo))
                    {
                        weituo.addReduce = weituoInfo.addReduce;
                        weituo.addReduce = setKaiPingByWeiTuoInfo(weituo);
                        if (Utils.isNull(weituo.addReduce))
                        {
                            isUserOk = false;
                            weituo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                            weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                            weituo.responseInfo = "无法区分是平今还是平昨，请指定开平方向";
                        }
                        else {
                            weituo.cellFontColor3 = Utils.getAddReduceColor(weituo.addReduce);
                        }
                        weituo.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                    }
                    else {
                        weituo.localNo = getLocalNo(weituo.jiaoyisuo_code);
                    }
                    // The network message is built here on the calling thread, after all order
                    // fields are set; the background task only sends it.
                    net = generateOrderInfoByWeituoInfo(weituo);
                    // The first order recorded under a local number is kept; a later order with
                    // the same number is not stored.
                    if (!weituoDataDicLocal.ContainsKey(weituo.localNo))
                    {
                        weituoDataDicLocal.TryAdd(weituo.localNo, weituo);
                    }

                    // isInnerContractNew orders are also recorded in weituoDataDicInner under the
                    // same local number.
                    if (Utils.isInnerContractNew(zhudongStockInfo.jiaoyisuo))
                    {
                        if (!weituoDataDicInner.ContainsKey(weituo.localNo))
                        {
                            weituoDataDicInner.TryAdd(weituo.localNo, weituo);
                        }
                    }
                }

                // A MODAL_ZHUDONG leg with a non-empty zhudongMax gets both bounds parsed onto the
                // order. The order is then added to the ModifyOrderList of every MODAL_BEIDONG
                // leg's contract, found by code in the strategy's selfList. zhudongMin is read
                // only inside this test, so it has no effect when zhudongMax is empty.
                if (!Utils.isNull(zhudongMax) && detailInfo.orderType == Constants.MODAL_ZHUDONG)
                {
                    weituo.zhudongMax = Utils.PaseDecimal(zhudongMax);
                    weituo.zhudongMin = Utils.PaseDecimal(zhudongMin);
                    foreach (var detailDef in stockInfo.strategyInfo.selfList)
                    {
                        if (detailDef.orderType == Constants.MODAL_BEIDONG)
                        {
                            StockInfo beidongStockInfo = getStockInfoByCode(detailDef.code);
                            if (beidongStockInfo != null)
                            {
                                weituo.mainWin = this;
                                weituo.strategyWeituoInfo = weituoInfo;
                                // Locking the list keeps other threads from changing
                                // ModifyOrderList on the same contract at the same time.
                                lock (beidongStockInfo.ModifyOrderList)
                                {
                                    beidongStockInfo.ModifyOrderList.Add(weituo);
                                }
                            }
                        }
                    }
                }
                // A MODAL_ZHUDONG leg clears the parent's triggerZhuDongFlag and moves the parent
                // from TRADE_STATUS_WEICHUFA to TRADE_STATUS_YICHUFA; any other parent status is
                // left alone. Any other leg type instead keeps a link to the zhudongWeituo that
                // caused it.
                if (detailInfo.orderType == Constants.MODAL_ZHUDONG)
                {
                    weituoInfo.triggerZhuDongFlag = false;
                    if (weituoInfo.status == Constants.TRADE_STATUS_WEICHUFA)
                    {
                        weituoInfo.status = Constants.TRADE_STATUS_YICHUFA;
                    }
                }
                else
                {
                    weituo.zhudongWeituoInfo = zhudongWeituo;
                }
                // When isZhuiDan replaces a canceled order, the canceled order's partner is
                // relinked to the new order in both directions, so the pair stays linked. The
                // canceled order must have a partner; if it has none, the null reference goes to
                // the catch and the new order is neither shown nor sent.
                if (isZhuiDan && canceledWeituoInfo != null)
                {
                    // 追单 主动报单撤销 ，替换被动报单的主动报单
                    WeiTuoInfo canceledWeituoInfo2 = canceledWeituoInfo.beidongWeituoInfo2;
                    canceledWeituoInfo2.beidongWeituoInfo2 = weituo;
                    weituo.beidongWeituoInfo2 = canceledWeituoInfo2;
                }
                // Dispatcher.Invoke waits until the UI thread has inserted the order, so the order
                // is in the list before any send starts. Index 0 keeps the newest order on top.
                Dispatcher.Invoke(new Action(delegate
                {
                    lock (weituoInfo.WeiTuoDataList)
                    {
                        weituoInfo.WeiTuoDataList.Insert(0, weituo);
                    }
                }));
                if (isUserOk)
                {

                    // Sending runs on a thread-pool task so the caller is not held up by the
                    // network. The route is chosen again from the exchange code and
                    // InnerTradeFlag; it has to match the branch above, because net is null on the
                    // CITT route.
                    Task t = new Task(() =>
                    {
                        if (Utils.isInnerContractNew(weituo.jiaoyisuo_code) && !InnerTradeFlag)
                        {
                            frontServerConnectionObj_CITT.PlaceOrder(weituo);
                        }
                        else {
                            SendData(net);
                        }
                    });
                    t.Start();

                    // isZhuiDan orders skip TaskTimeOrder and the zhisunOrderList, but still get
                    // TaskTimeOrderPrice, TaskTimePingCang and TaskTimeNotify below.
                    if (!isZhuiDan)
                    {
                        // 定时撤单
                        if (detailInfo.orderType == Constants.MODAL_BEIDONG && detailInfo.TimerOrder != 0)
                        {
                            // Runs only for a MODAL_BEIDONG leg with a non-zero TimerOrder. The
                            // order gets a reference to this window first, then TaskTimeOrder runs
                            // on its own task.
                            Task t2 = new Task(() =>
                            {
                                weituo.mainWin = this;
                                weituo.TaskTimeOrder(detailInfo.TimerOrder);
                            });
                            t2.Start();
                        }
                        // 止损撤单
                        if (detailInfo.orderType == Constants.MODAL_BEIDONG && detailInfo.ZhiSunOrder != 0)
                        {
                            // The ZhiSunOrder value is stored on the order, and the order joins
                            // the contract's zhisunOrderList under that list's lock.
                            weituo.ZhiSunOrder = detailInfo.ZhiSunOrder;
                            lock (zhudongStockInfo.zhisunOrderList)
                            {
                                zhudongStockInfo.zhisunOrderList.Add(weituo);
                            }
                        }
                    }
                    // 定时修价
                    if (detailInfo.orderType == Constants.MODAL_BEIDONG && detailInfo.TimerOrderPrice != 0)
                    {
                        // TaskTimeOrderPrice runs on its own task, so this timer waits
                        // independently of the others.
                        Task t3 = new Task(() =>
                        {
                            weituo.mainWin = this;
                            weituo.TaskTimeOrderPrice(detailInfo.TimerOrderPrice);
                        });
                        t3.Start();
                    }
                    // 定时平仓
                    if (detailInfo.orderType == Constants.MODAL_BEIDONG && detailInfo.TimerPingCang != 0)
                    {
                        // TaskTimePingCang also gets its own task, using the leg's TimerPingCang
                        // value.
                        Task t4 = new Task(() =>
                        {
                            weituo.mainWin = this;
                            weituo.TaskTimePingCang(detailInfo.TimerPingCang);
                        });
                        t4.Start();
                    }
                    if (detailInfo.orderType == Constants.MODAL_BEIDONG)
                    {
                        // Every MODAL_BEIDONG order that is sent calls TaskTimeNotify on the
                        // current thread, after mainWin is set.
                        weituo.mainWin = this;
                        weituo.TaskTimeNotify();
                    }
                }
                else {
                    // An order that failed any check is never sent; it goes to
                    // updateStrategyOrderDataByDetailWeiTuoInfo instead.
                    updateStrategyOrderDataByDetailWeiTuoInfo(weituo);
                }
            }
            catch (Exception exp)
            {
                // Exceptions are logged and swallowed, so the caller is never told that the order
                // failed.
                logException(exp);
            }
        }

        /// <summary>
        /// 策略单触发下单
        /// </summary>
        /// <param name="stockInfo"></param>
        /// <param name="detailInfo"></param>
        /// <param name="weituoInfo"></param>
        public void do_order_for_selfstrategy2(StockInfo stockInfo, StrategyCombination strategyInfo, StrategyDetailDef detailInfo,
            WeiTuoInfo weituoInfo, decimal orderPrice, int orderNumber, WeiTuoInfo zhudongWeituo, Boolean isSafeOrder,
            Boolean isDirectOrder, Boolean isZhuiDan, StrategyDetailDef detailInfo2, decimal orderPrice2, int orderNumber2)
        {
            // Builds weituo from detailInfo, orderPrice and orderNumber, and weituo2 from
            // detailInfo2, orderPrice2 and orderNumber2. Each leg repeats the single-leg steps
            // with its own contract, decimal places and ok flag, so one leg can be sent while the
            // other fails. Unlike do_order_for_selfstrategy, this method handles no
            // zhudongMin/zhudongMax, changes no parent status and does not set
            // TimerOrderPriceTriggeredNum.
            try
            {
                // One triggeredFlag check on the parent covers both legs.
                if (weituoInfo.triggeredFlag)
                    return;
                // 主合约
                StockInfo zhudongStockInfo = getStockInfoByCode(detailInfo.code);
                if (zhudongStockInfo == null)
                    return;
                int zhudongDotLen = getMoneyDotLength(zhudongStockInfo);

                WeiTuoInfo weituo = initStrategyDetailOrderWeituoInfo(weituoInfo, stockInfo, zhudongStockInfo, detailInfo);
                if (weituo == null)
                    return;
                if (isSafeOrder)
                {
                    weituo.isSafeOrder = true;
                }
                if (detailInfo.orderType == Constants.MODAL_BEIDONG && zhudongWeituo != null)
                {
                    weituo.strategyId = weituo.strategyId + ";" + zhudongWeituo.orderNo + ";" + (zhudongWeituo.isSafeOrder ? "1" : "0") ?? "";
                }
                if (!isDirectOrder)
                {
                    weituo.isDirectOrder = false;
                }
                weituo.tradeNumber = orderNumber.ToString();
                weituo.tradePrice = orderPrice.ToString();
                if (isDirectOrder && detailInfo.priceTolerance != 0)
                {
                    // 直接下单需要判断容差价格
                    if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        weituo.tradePrice = (orderPrice + detailInfo.priceTolerance * Utils.PaseDecimal(Utils.getMinPriceChange(zhudongStockInfo))).ToString();
                    }
                    else
                    {
                        weituo.tradePrice = (orderPrice - detailInfo.priceTolerance * Utils.PaseDecimal(Utils.getMinPriceChange(zhudongStockInfo))).ToString();
                    }
                }
                // The first leg's price is shifted and rounded with its own contract's tick and
                // decimal places.
                weituo.tradePrice = Utils.getFormatMoney_DotLenOld(weituo.tradePrice, zhudongDotLen);
                // 当前是市价内盘，需要修改价格
                if (Utils.isInnerContractNew(zhudongStockInfo.jiaoyisuo) && weituoInfo.orderType == Constants.TRADE_ORDERTYPE_MARKET)
                {
                    updateInnerMarketOrderData(ref weituo, zhudongStockInfo);
                }
                weituo.strategyWeituoInfo = weituoInfo;
                // Both legs link to zhudongWeituo whatever their leg type; the single-leg method
                // sets this link only for non-MODAL_ZHUDONG legs.
                weituo.zhudongWeituoInfo = zhudongWeituo;
                NetInfo zhudongNet = null;
                // zhudongUserOk covers the first leg only.
                Boolean zhudongUserOk = true;

                // 判断是内盘还是外盘
                if (Utils.isInnerContractNew(zhudongStockInfo.jiaoyisuo) && !InnerTradeFlag)
                {
                    if (Utils.isNull(currentUserInner))
                    {
                        weituo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                        weituo.responseInfo = "没有登录内盘不能交易";
                        zhudongUserOk = false;
                    }
                    weituo.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                    weituo.accountNo = currentUserInner;
                    weituo.addReduce = weituoInfo.addReduce;
                    weituo.addReduce = setKaiPingByWeiTuoInfo(weituo);
                    if (Utils.isNull(weituo.addReduce))
                    {
                        zhudongUserOk = false;
                        weituo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                        weituo.responseInfo = "无法区分是平今还是平昨，请指定开平方向";
                    }
                    else {
                        weituo.cellFontColor3 = Utils.getAddReduceColor(weituo.addReduce);
                    }
                }
                else {
                    // 用户未登录
                    if (isUserFrozenFlag || frontServerConnectionObj == null || frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_FAIL || Utils.isNull(currentUser))
                    {
                        weituo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                        weituo.responseInfo = "该用户当前不能交易";
                        zhudongUserOk = false;
                    }
                    if (Utils.isInnerContractNew(zhudongStockInfo.jiaoyisuo))
                    {
                        weituo.addReduce = weituoInfo.addReduce;
                        weituo.addReduce = setKaiPingByWeiTuoInfo(weituo);
                        if (Utils.isNull(weituo.addReduce))
                        {
                            zhudongUserOk = false;
                            weituo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                            weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                            weituo.responseInfo = "无法区分是平今还是平昨，请指定开平方向";
                        }
                        else {
                            weituo.cellFontColor3 = Utils.getAddReduceColor(weituo.addReduce);
                        }
                        weituo.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                    }
                    else {
                        weituo.localNo = getLocalNo(weituo.jiaoyisuo_code);
                    }
                    // The first leg is encoded and registered before the second contract is even
                    // looked up.
                    zhudongNet = generateOrderInfoByWeituoInfo(weituo);
                    if (!weituoDataDicLocal.ContainsKey(weituo.localNo))
                    {
                        weituoDataDicLocal.TryAdd(weituo.localNo, weituo);
                    }
                    if (Utils.isInnerContractNew(zhudongStockInfo.jiaoyisuo))
                    {
                        if (!weituoDataDicInner.ContainsKey(weituo.localNo))
                        {
                            weituoDataDicInner.TryAdd(weituo.localNo, weituo);
                        }
                    }
                }

                // If the second contract is unknown or its order cannot be built, the call ends
                // here. The first leg may already sit in the dictionaries, but it is neither shown
                // nor sent.
                StockInfo beidongStockInfo = getStockInfoByCode(detailInfo2.code);
                if (beidongStockInfo == null)
                    return;
                int beidongDotLen = getMoneyDotLength(beidongStockInfo);

                // The second leg is built from the same parent, so it shares parent fields such as
                // orderType and addReduce.
                WeiTuoInfo weituo2 = initStrategyDetailOrderWeituoInfo(weituoInfo, stockInfo, beidongStockInfo, detailInfo2);
                if (weituo2 == null)
                    return;
                if (isSafeOrder)
                {
                    weituo2.isSafeOrder = true;
                }
                if (detailInfo2.orderType == Constants.MODAL_BEIDONG && zhudongWeituo != null)
                {
                    weituo2.strategyId = weituo2.strategyId + ";" + zhudongWeituo.orderNo + ";" + (zhudongWeituo.isSafeOrder ? "1" : "0") ?? "";
                }
                if (!isDirectOrder)
                {
                    weituo2.isDirectOrder = false;
                }
                weituo2.tradeNumber = orderNumber2.ToString();
                weituo2.tradePrice = orderPrice2.ToString();
                // Same tolerance shift, in the second contract's ticks. For example, 50.0 with
                // tolerance 1 and tick 0.5 becomes 50.5 for a buy and 49.5 for a sell.
                if (isDirectOrder && detailInfo2.priceTolerance != 0)
                {
                    // 直接下单需要判断容差价格
                    if (weituo2.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        weituo2.tradePrice = (orderPrice2 + detailInfo2.priceTolerance * Utils.PaseDecimal(Utils.getMinPriceChange(beidongStockInfo))).ToString();
                    }
                    else
                    {
                        weituo2.tradePrice = (orderPrice2 - detailInfo2.priceTolerance * Utils.PaseDecimal(Utils.getMinPriceChange(beidongStockInfo))).ToString();
                    }
                }
                weituo2.tradePrice = Utils.getFormatMoney_DotLenOld(weituo2.tradePrice, beidongDotLen);
                // 当前是市价内盘，需要修改价格
                if (Utils.isInnerContractNew(beidongStockInfo.jiaoyisuo) && weituoInfo.orderType == Constants.TRADE_ORDERTYPE_MARKET)
                {
                    // The test uses the parent's orderType, so a market parent adjusts both legs.
                    updateInnerMarketOrderData(ref weituo2, beidongStockInfo);
                }
                weituo2.strategyWeituoInfo = weituoInfo;
                weituo2.zhudongWeituoInfo = zhudongWeituo;
                NetInfo beidongNet = null;
                // beidongUserOk is independent of zhudongUserOk, so a failed check on one leg does
                // not stop the other.
                Boolean beidongUserOk = true;

                // 判断是内盘还是外盘
                if (Utils.isInnerContractNew(beidongStockInfo.jiaoyisuo) && !InnerTradeFlag)
                {
                    // Same account and addReduce checks as for the first leg, using weituo2 and
                    // the second contract.
                    if (Utils.isNull(currentUserInner))
                    {
                        weituo2.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        weituo2.cellFontColor = Utils.getStatusColor(weituo2.status);
                        weituo2.responseInfo = "没有登录内盘不能交易";
                        beidongUserOk = false;
                    }
                    weituo2.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                    weituo2.accountNo = currentUserInner;
                    weituo2.addReduce = weituoInfo.addReduce;
                    weituo2.addReduce = setKaiPingByWeiTuoInfo(weituo2);
                    if (Utils.isNull(weituo2.addReduce))
                    {
                        beidongUserOk = false;
                        weituo2.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        weituo2.cellFontColor = Utils.getStatusColor(weituo2.status);
                        weituo2.responseInfo = "无法区分是平今还是平昨，请指定开平方向";
                    }
                    else {
                        weituo2.cellFontColor3 = Utils.getAddReduceColor(weituo2.addReduce);
                    }
                }
                else {
                    // 用户未登录
                    if (isUserFrozenFlag || frontServerConnectionObj == null || frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_FAIL || Utils.isNull(currentUser))
                    {
                        weituo2.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        weituo2.cellFontColor = Utils.getStatusColor(weituo2.status);
                        weituo2.responseInfo = "该用户当前不能交易";
                        beidongUserOk = false;
                    }
                    if (Utils.isInnerContractNew(beidongStockInfo.jiaoyisuo))
                    {
                        weituo2.addReduce = weituoInfo.addReduce;
                        weituo2.addReduce = setKaiPingByWeiTuoInfo(weituo2);
                        if (Utils.isNull(weituo2.addReduce))
                        {
                            beidongUserOk = false;
                            weituo2.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                            weituo2.cellFontColor = Utils.getStatusColor(weituo2.status);
                            weituo2.responseInfo = "无法区分是平今还是平昨，请指定开平方向";
                        }
                        else {
                            weituo2.cellFontColor3 = Utils.getAddReduceColor(weituo2.addReduce);
                        }
                        weituo2.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                    }
                    else {
                        weituo2.localNo = getLocalNo(weituo2.jiaoyisuo_code);
                    }
                    // The second leg is registered under its own local number in the same
                    // dictionaries.
                    beidongNet = generateOrderInfoByWeituoInfo(weituo2);
                    if (!weituoDataDicLocal.ContainsKey(weituo2.localNo))
                    {
                        weituoDataDicLocal.TryAdd(weituo2.localNo, weituo2);
                    }
                    if (Utils.isInnerContractNew(beidongStockInfo.jiaoyisuo))
                    {
                        if (!weituoDataDicInner.ContainsKey(weituo2.localNo))
                        {
                            weituoDataDicInner.TryAdd(weituo2.localNo, weituo2);
                        }
                    }
                }

                // The two legs point at each other through beidongWeituoInfo2. An isZhuiDan call
                // to do_order_for_selfstrategy follows this link when it replaces a canceled leg.
                weituo.beidongWeituoInfo2 = weituo2;
                weituo2.beidongWeituoInfo2 = weituo;
                // Both legs are inserted at index 0 in a single UI call, weituo first, so weituo2
                // ends up on top with weituo directly below it.
                Dispatcher.Invoke(new Action(delegate
                {
                    lock (weituoInfo.WeiTuoDataList)
                    {
                        weituoInfo.WeiTuoDataList.Insert(0, weituo);
                        weituoInfo.WeiTuoDataList.Insert(0, weituo2);
                    }
                }));
                // Each leg is sent or failed according to its own flag. The first leg's send task
                // starts before the second leg's, but the two tasks may complete in either order.
                if (zhudongUserOk)
                {
                    Task t = new Task(() =>
                    {
                        if (Utils.isInnerContractNew(weituo.jiaoyisuo_code) && !InnerTradeFlag)
                        {
                            frontServerConnectionObj_CITT.PlaceOrder(weituo);
                        }
                        else {
                            SendData(zhudongNet);
                        }
                    });
                    t.Start();

                    // The first leg's timers depend on detailInfo's leg type, so they start only
                    // if that leg is MODAL_BEIDONG.
                    if (!isZhuiDan)
                    {
                        // 定时撤单
                        if (detailInfo.orderType == Constants.MODAL_BEIDONG && detailInfo.TimerOrder != 0)
                        {
                            Task t2 = new Task(() =>
                            {
                                weituo.mainWin = this;
                                weituo.TaskTimeOrder(detailInfo.TimerOrder);
                            });
                            t2.Start();
                        }
                        // 止损撤单
                        if (detailInfo.orderType == Constants.MODAL_BEIDONG && detailInfo.ZhiSunOrder != 0)
                        {
                            weituo.ZhiSunOrder = detailInfo.ZhiSunOrder;
                            lock (zhudongStockInfo.zhisunOrderList)
                            {
                                zhudongStockInfo.zhisunOrderList.Add(weituo);
                            }
                        }
                    }
                    // 定时修价
                    if (detailInfo.orderType == Constants.MODAL_BEIDONG && detailInfo.TimerOrderPrice != 0)
                    {
                        Task t3 = new Task(() =>
                        {
                            weituo.mainWin = this;
                            weituo.TaskTimeOrderPrice(detailInfo.TimerOrderPrice);
                        });
                        t3.Start();
                    }
                    // 定时平仓
                    if (detailInfo.orderType == Constants.MODAL_BEIDONG && detailInfo.TimerPingCang != 0)
                    {
                        Task t4 = new Task(() =>
                        {
                            weituo.mainWin = this;
                            weituo.TaskTimePingCang(detailInfo.TimerPingCang);
                        });
                        t4.Start();
                    }
                    if (detailInfo.orderType == Constants.MODAL_BEIDONG)
                    {
                        weituo.mainWin = this;
                        weituo.TaskTimeNotify();
                    }
                }
                else {
                    updateStrategyOrderDataByDetailWeiTuoInfo(weituo);
                }
                // The second leg follows the same sending and timer rules, driven by detailInfo2
                // and beidongStockInfo.
                if (beidongUserOk)
                {
                    Task t = new Task(() =>
                    {
                        if (Utils.isInnerContractNew(weituo2.jiaoyisuo_code) && !InnerTradeFlag)
                        {
                            frontServerConnectionObj_CITT.PlaceOrder(weituo2);
                        }
                        else {
                            SendData(beidongNet);
                        }
                    });
                    t.Start();

                    if (!isZhuiDan)
                    {
                        // 定时撤单
                        if (detailInfo2.orderType == Constants.MODAL_BEIDONG && detailInfo2.TimerOrder != 0)
                        {
                            Task t2 = new Task(() =>
                            {
                                weituo2.mainWin = this;
                                weituo2.TaskTimeOrder(detailInfo2.TimerOrder);
                            });
                            t2.Start();
                        }
                        // 止损撤单
                        if (detailInfo2.orderType == Constants.MODAL_BEIDONG && detailInfo2.ZhiSunOrder != 0)
                        {
                            weituo2.ZhiSunOrder = detailInfo2.ZhiSunOrder;
                            // The second leg joins the zhisunOrderList of its own contract, not
                            // the first leg's.
                            lock (beidongStockInfo.zhisunOrderList)
                            {
                                beidongStockInfo.zhisunOrderList.Add(weituo2);
                            }
                        }
                    }
                    // 定时修价
                    if (detailInfo2.orderType == Constants.MODAL_BEIDONG && detailInfo2.TimerOrderPrice != 0)
                    {
                        Task t3 = new Task(() =>
                        {
                            weituo2.mainWin = this;
                            weituo2.TaskTimeOrderPrice(detailInfo2.TimerOrderPrice);
                        });
                        t3.Start();
                    }
                    // 定时平仓
                    if (detailInfo2.orderType == Constants.MODAL_BEIDONG && detailInfo2.TimerPingCang != 0)
                    {
                        Task t4 = new Task(() =>
                        {
                            weituo2.mainWin = this;
                            weituo2.TaskTimePingCang(detailInfo2.TimerPingCang);
                        });
                        t4.Start();
                    }
                    if (detailInfo2.orderType == Constants.MODAL_BEIDONG)
                    {
                        weituo2.mainWin = this;
                        weituo2.TaskTimeNotify();
                    }
                }
                else {
                    // A failed second leg goes to updateStrategyOrderDataByDetailWeiTuoInfo
                    // whatever happened to the first leg.
                    updateStrategyOrderDataByDetailWeiTuoInfo(weituo2);
                }
            }
            catch (Exception exp)
            {
                // An exception on either leg is logged here; any work already done on the other
                // leg stays.
                logException(exp);
            }
        }

        /// <summary>
        /// Passes one order to updateStrategyOrderStatusReal only if its localNo starts with
        /// Constants.STRATEGY_ORDER_LOCALNO_START. Null orders and non-strategy orders are ignored.
        /// A null localNo throws inside the try and is only logged.
        /// </summary>
        public void updateStrategyOrderStatus(WeiTuoInfo weituo)
        {
            try
            {
                if (weituo == null || !weituo.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                    return;
                if (weituo != null)
                {
                    updateStrategyOrderStatusReal(weituo);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Drains needFreshStatusStrategyWeituoInfoList, passing each dequeued order to
        /// updateStrategyOrderStatusReal. queueOnDoingStrategyOrderFlag marks a drain in progress:
        /// a call that finds it set returns at once and leaves the items to the running loop. That
        /// loop rechecks Count on every pass, so it also picks up items queued in the meantime.
        /// </summary>
        public void updateStrategyOrderStatusQueue()
        {
            // ownsDrain records that this call set the flag, so finally clears the flag only in
            // the call that owns the drain, never in one that returned early.
            bool ownsDrain = false;
            try
            {
                if (queueOnDoingStrategyOrderFlag)
                {
                    return;
                }

                queueOnDoingStrategyOrderFlag = true;
                ownsDrain = true;
                while (needFreshStatusStrategyWeituoInfoList.Count > 0)
                {
                    WeiTuoInfo weituo = new WeiTuoInfo();
                    // If TryDequeue returns false, nothing is processed and the loop simply
                    // rechecks Count.
                    if (needFreshStatusStrategyWeituoInfoList.TryDequeue(out weituo))
                    {
                        updateStrategyOrderStatusReal(weituo);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from one item ends this drain; the remaining items stay queued for
                // the next call.
                logException(ex);
            }
            finally
            {
                // Clearing the flag in finally lets the next call drain again, even after an
                // exception.
                if (ownsDrain)
                {
                    queueOnDoingStrategyOrderFlag = false;
                }
            }
        }
        #endregion
    }
}
