/*
 * Loads the main window's order (委托) and fill (成交) data from server responses into in-memory
 * lists, and mirrors the first rows into the display lists bound to the UI. On the first load, the
 * fill response is buffered in filledDataList and an order search is then requested. The order
 * response is merged into orderedDataList, turned into order rows, joined by strategy and locally
 * pending orders, and followed by the buffered fills. The load then ends through do_endLoadData,
 * which requests market data, and the login window is closed. A refresh path for each kind of data
 * rebuilds the rows from a new response and re-enables its refresh button, including when
 * processing fails. addWeituoInfoToWeituoDataListAndDisplayList inserts a single order so that
 * WeiTuoDataList stays newest-first by date, then time, then orderNo.
 */
using ActivityLibraryComFunction;
using ClassLibraryGlobalValue;
using ClassLibrarySocket;
using CommonClassLib;
using System.Windows;
using System;
using System.Linq;
using System.Management; // 磁盘信息卷的标识
using System.Windows.Threading;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 委托数据和成交数据加载到下层数据

        #region 委托数据加载
        /// <summary>
        /// 根据委托信息对象添加一条委托数据到界面列表数据和所有数据集合
        /// </summary>
        /// <param name="p"></param>
        public void addWeituoInfoToWeituoDataListAndDisplayList(WeiTuoInfo p)
        {
            // Keeps WeiTuoDataList sorted newest-first: later date first, then later time, then
            // larger orderNo, all by string comparison. The display list gets the order at the
            // same index only if that index falls within or right after the rows already shown.
            // Exceptions are logged, not rethrown.
            try
            {
                // Stays -1 when no slot was chosen, so the display list is left alone.
                int newIndex = -1;//插入到界面层的状态
                // An empty list needs no search, and the order becomes row 0.
                if (WeiTuoDataList.Count == 0)//插入到数据层
                {
                    WeiTuoDataList.Add(p);
                    newIndex = 0;
                }
                else
                {
                    // Orders dated today or later are searched from the front, where the newest
                    // rows sit. Older orders are searched from the back, so each scan starts at
                    // the end where the order most likely belongs.
                    if (p.date.CompareTo(common.Utils.getCurrentDate()) >= 0)
                    {
                        int i = 0;
                        while (i < WeiTuoDataList.Count)
                        {
                            // Same date: the order is placed by time. An entry from another day is
                            // handled in the else branch below.
                            if (p.date == WeiTuoDataList[i].date)//委托日期相同
                            {
                                // Equal date and time fall back to orderNo as the tie-break, and
                                // both outcomes end the scan.
                                if (p.time.CompareTo(WeiTuoDataList[i].time) == 0)//委托时间相同
                                {
                                    // A larger orderNo goes before the entry. For example, with
                                    // equal timestamps, orderNo "0005" against an entry "0003" is
                                    // inserted at i, ahead of it.
                                    if (p.orderNo.CompareTo(WeiTuoDataList[i].orderNo) > 0)//如果两个委托时间相同则按照系统号比较
                                    {
                                        lock (WeiTuoDataList)
                                        {
                                            WeiTuoDataList.Insert(i, p);
                                        }
                                        newIndex = i;
                                    }
                                    else
                                    {
                                        // A smaller or equal orderNo goes right after the entry.
                                        // Add on the last row and Insert(i + 1) elsewhere put it
                                        // in the same position.
                                        if (i == WeiTuoDataList.Count - 1)
                                        {
                                            lock (WeiTuoDataList)
                                            {
                                                WeiTuoDataList.Add(p);
                                            }
                                        }
                                        else
                                        {
                                            lock (WeiTuoDataList)
                                            {
                                                WeiTuoDataList.Insert(i + 1, p);
                                            }
                                        }
                                        newIndex = i + 1;
                                    }
                                    break;
                                }
                                else
                                {
                                    // A later time on the same date goes before the entry. An
                                    // earlier time keeps scanning toward older rows unless this is
                                    // the last row, where it is appended.
                                    if (p.time.CompareTo(WeiTuoDataList[i].time) > 0)
                                    {
                                        lock (WeiTuoDataList)
                                        {
                                            WeiTuoDataList.Insert(i, p);
                                        }
                                        newIndex = i;
                                        break;
                                    }
                                    else if (i == WeiTuoDataList.Count - 1)
                                    {
                                        lock (WeiTuoDataList)
                                        {
                                            WeiTuoDataList.Add(p);
                                        }
                                        newIndex = i + 1;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Another date: a later date goes before the entry. An earlier
                                // date keeps scanning until a same-date row or an older date is
                                // met.
                                if (p.date.CompareTo(WeiTuoDataList[i].date) > 0)
                                {
                                    lock (WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(i, p);
                                    }
                                    newIndex = i;
                                    break;
                                }
                            }
                            i++;
                        }
                    }
                    else
                    {
                        // Backward scan from the oldest row. A row that is older than p only moves
                        // the scan toward the front. p is placed right after the first row found
                        // that is newer than it.
                        int i = WeiTuoDataList.Count - 1;
                        while (i >= 0)
                        {
                            if (p.date == WeiTuoDataList[i].date)//委托日期相同
                            {
                                // p is newer than this same-date row, so the scan keeps moving
                                // toward the front. Only at index 0 is p placed at the head of the
                                // list.
                                if (p.time.CompareTo(WeiTuoDataList[i].time) > 0)
                                {
                                    if (i == 0)
                                    {
                                        lock (WeiTuoDataList)
                                        {
                                            WeiTuoDataList.Insert(0, p);
                                        }
                                        newIndex = i;
                                        break;
                                    }
                                }
                                else if (p.time.CompareTo(WeiTuoDataList[i].time) == 0)//委托时间相同
                                {
                                    // Same orderNo tie-break as in the forward scan: a larger
                                    // orderNo goes before the entry, otherwise right after it.
                                    if (p.orderNo.CompareTo(WeiTuoDataList[i].orderNo) > 0)//如果两个委托时间相同则按照系统号比较
                                    {
                                        lock (WeiTuoDataList)
                                        {
                                            WeiTuoDataList.Insert(i, p);
                                        }
                                        newIndex = i;
                                    }
                                    else
                                    {
                                        if (i == WeiTuoDataList.Count - 1)
                                        {
                                            lock (WeiTuoDataList)
                                            {
                                                WeiTuoDataList.Add(p);
                                            }
                                        }
                                        else
                                        {
                                            lock (WeiTuoDataList)
                                            {
                                                WeiTuoDataList.Insert(i + 1, p);
                                            }
                                        }
                                        newIndex = i + 1;
                                    }
                                    break;
                                }
                                else if (p.time.CompareTo(WeiTuoDataList[i].time) < 0)
                                {
                                    lock (WeiTuoDataList)
                                    {
                                        if (i == WeiTuoDataList.Count - 1)
                                        {
                                            WeiTuoDataList.Add(p);
                                        }
                                        else
                                        {
                                            WeiTuoDataList.Insert(i + 1, p);
                                        }
                                        newIndex = i + 1;
                                    }
                                    break;
                                }
                                else if (i == 0)//如果是最后一个元素
                                {
                                    lock (WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(0, p);
                                    }
                                    newIndex = i;
                                    break;
                                }
                            }
                            else
                            {
                                // A later date works like a later time: keep moving toward the
                                // front, and insert at the head only on reaching index 0.
                                if (p.date.CompareTo(WeiTuoDataList[i].date) > 0)
                                {
                                    if (i == 0)
                                    {
                                        lock (WeiTuoDataList)
                                        {
                                            WeiTuoDataList.Insert(0, p);
                                        }
                                        newIndex = i;
                                        break;
                                    }
                                }
                                else if (p.date.CompareTo(WeiTuoDataList[i].date) < 0)
                                {
                                    lock (WeiTuoDataList)
                                    {
                                        if (i == WeiTuoDataList.Count - 1)
                                        {
                                            WeiTuoDataList.Add(p);
                                        }
                                        else
                                        {
                                            WeiTuoDataList.Insert(i + 1, p);
                                        }
                                        newIndex = i + 1;
                                    }
                                    break;
                                }
                            }
                            i--;
                        }
                    }

                }
                // The display list holds only a leading window of WeiTuoDataList. p is added there
                // only when its index is at or before the window's end. A row landing further down
                // stays only in the data list.
                if (newIndex != -1)
                {
                    lock (WeiTuoDataListDisplay)
                    {
                        if (newIndex == WeiTuoDataListDisplay.Count)
                        {
                            WeiTuoDataListDisplay.Add(p);
                        }
                        else if (newIndex < WeiTuoDataListDisplay.Count)
                        {
                            WeiTuoDataListDisplay.Insert(newIndex, p);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                this.logException(e);
            }

        }

        #region 处理委托数据和行情数据

        /// <summary>
        /// 根据策略报价自己量和策略id和报价编号生成的委托单，也做为委托数据添加
        /// </summary>
        public void addSelefStrategyOrderData()
        {
            // Strategy quote orders are keyed by localNo joined with strategyId, so the same
            // localNo under two strategies gives two distinct entries.
            try
            {
                foreach (WeiTuoInfo p in strategyAllOrderList)
                {
                    // Only orders not already in the local cache are added to the cache dictionary
                    // and to the order list, so a repeated load does not duplicate them.
                    if (getWeituoInfoByLocalNo(p.localNo + p.strategyId) == null)//如果缓存委托列表里没有
                    {
                        weituoDataDicLocal.TryAdd(p.localNo + p.strategyId, p);
                        addWeituoInfoToWeituoDataList(p);//添加到委托层和界面层
                    }
                    // Runs for every strategy order, even ones already present, so the local
                    // request counter keeps up with every local number seen.
                    updateMaxLocalNo(p.localNo);
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        #region 加载数据---每次刷新委托数据列表----加载委托和成交数据

        #region 加载数据---每次刷新委托数据列表----加载委托数据

        #region 数据加载过程

        #region 加载数据-----加载所有交易数据完成----取消延时加载

        /// <summary>
        /// Finishes a data load once all trade data is in. The flags are set every time, but the
        /// cleanup inside runs only while loadDataFlag is still true, which makes a second call
        /// harmless.
        /// </summary>
        public void do_endLoadData()
        {
            try
            {
                // Set before the load check, so profit/loss handling and the all-loaded state turn
                // on even when no load was in progress.
                this.yingsunStartFlag = true;
                this.allDataLoadedFlag = true;
                if (this.loadDataFlag == true)
                {
                    this.endLoadData();
                    // Cleared right after endLoadData, so later calls skip this block.
                    this.loadDataFlag = false;
                    // Stops the response timer and drops it, so it cannot fire once the load is
                    // complete.
                    if (this.timer_Responce != null)
                    {
                        this.timer_Responce.Stop();
                        this.timer_Responce = null;
                    }
                    if (this.frontServerConnectionObj != null)
                    {
                        // Sets the reconnect step of the front-server connection to 10 once
                        // loading has finished.
                        this.frontServerConnectionObj.reconnectedTimeStep = 10;
                    }
                    // The market grid's context menu is attached only after loading ends.
                    if (this.dataGrid_HangQing != null) this.dataGrid_HangQing.ContextMenuStrip = this.MarketPopMenu;
                    // Marks that the market data must be refreshed once more after this request is
                    // answered.
                    needRequestMarket = true;//请求完行情后需要请求更新一次行情
                    this.requestInfoLog.log(LogLevel.IMPORTANT, "加载交易数据结束后请求行情");
                    this.sendMarketDataRequestMessage();

                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }
        #endregion


        /// <summary>
        /// 委托数据加载
        /// </summary>
        /// <param name="obj"></param>
        private void LoadData_AddRestOrderData(CommonClassLib.NetInfo obj)
        {
            try
            {
                // Stays null if parsing fails. Any later use of it then falls into the outer
                // catch.
                System.Collections.Generic.List<OrderResponseInfo> responseInfoList = null;
                try
                {
                    // Parses the response text into OrderResponseInfo objects, using the property
                    // layout returned by MyPropToString.
                    responseInfoList = CommonFunction.CommonFunction.ObjectListFromString<OrderResponseInfo>(OrderResponseInfo.MyPropToString(), obj.infoT);

                }
                catch (Exception ec)
                {
                    // A parse failure is treated as fatal: the user is told the system will exit
                    // and must log in again, and the exception is logged.
                    this.do_loaddata_exception("网络不畅导致委托数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);
                    logException(ec);
                }
                // Keeps the smallest request number seen across order responses. The numbers are
                // compared as integers, so "9" counts as smaller than "10".
                if (!Utils.isNull(obj.localSystemCode))
                {
                    //记录查询加载委托数据时返回的最小请求编号
                    if (Utils.isNull(minOrderRequestId) || Utils.PaseInt(minOrderRequestId) > Utils.PaseInt(obj.localSystemCode))
                    {
                        minOrderRequestId = obj.localSystemCode;
                    }
                }
                // Called even when localSystemCode is empty.
                updateMaxLocalNo(obj.localSystemCode);//更新委托请求自增计数器

                // Outside a data load, an order response may answer the order detail search window
                // instead of the main lists.
                bool isEnd = false;
                if (!this.loadDataFlag)
                {
                    // Dispatcher.Invoke runs synchronously on the UI thread, so isEnd is already
                    // set when it is checked below.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (this.OwnedWindows.Count > 0)
                        {
                            for (int i = 0; i < this.OwnedWindows.Count; i++)
                            {
                                if (this.OwnedWindows[i].Title == "委托详细查询")
                                {
                                    (this.OwnedWindows[i] as OrderDetailSearch).loadData(responseInfoList);
                                    isEnd = true;
                                    break;
                                }
                            }
                        }
                    }));
                }
                // A response handed to the detail search window must not also be merged into the
                // main order lists.
                if (isEnd)
                {
                    return;
                }


                // Refresh path: existing rows are updated in place and new ones are added, with no
                // full reload.
                if (isFrushWeituoDataList)//刷新委托界面时
                {
                    for (int i = 0; i < responseInfoList.Count; i++)
                    {
                        OrderResponseInfo p = responseInfoList[i];
                        // Orders are matched by systemNo, so an order returned again updates its
                        // row instead of being added twice.
                        WeiTuoInfo existWeituoInfo = this.getWeituoInfoBySystemNo(p.systemNo);
                        if (existWeituoInfo != null)//如果界面已存在更新内存中数据即可
                        {
                            updateWeituoInfoByOrderResponseInfo(existWeituoInfo, p);
                            // If the order also appears in the chaodan list, it is flagged with
                            // chaodanFlag.
                            if (this.WeiTuoDataList_chaodan_all.Count > 0)
                            {
                                WeiTuoInfo chaodanWeituoInfo = WeiTuoDataList_chaodan_all.FirstOrDefault(p1 => p1.systemNo == existWeituoInfo.systemNo);//系统编号相同则内容相同，不用再更新
                                if (chaodanWeituoInfo != null)//如果当前订单是超单
                                {
                                    chaodanWeituoInfo = existWeituoInfo;
                                    existWeituoInfo.chaodanFlag = true;
                                }
                            }
                        }
                        else
                        {
                            // Orders not yet known become new rows through addOrderData.
                            addOrderData(p);
                        }
                    }

                    //处理一张成交记录对应多张委托记录的情况，把成交记录中的手续费添加到对应的委托记录中
                    foreach (ChengJiaoDetailInfo chengjiao in this.ChengJiaoDetailDataList)
                    {
                        // One fill may match an order by systemNo. Each matching fill's fee is
                        // added onto the order's current fee, both parsed as decimals. For
                        // example, "1.5" plus "2.5" gives "4.0".
                        WeiTuoInfo weituo = this.getWeituoInfoBySystemNo(chengjiao.systemNo);
                        if (weituo != null)
                        {
                            weituo.shouxufei = (Utils.PaseDecimal(weituo.shouxufei) + Utils.PaseDecimal(chengjiao.shouxufei)).ToString();
                        }
                    }

                    // Strategy orders and locally placed orders still waiting for a reply are
                    // added after the server orders, and strategy statuses are updated last.
                    addSelefStrategyOrderData();//添加自己的策略对应的委托到界面
                    this.addInnerOrderData();//添加自己下的还没有处理返回的委托
                    foreach (WeiTuoInfo p in strategyAllOrderList)
                    {
                        updateStrategyOrderStatus(p);
                    }

                    // The display list is filled on the UI thread with at most scrollStepNum rows
                    // from the head of the sorted order list.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        for (int i = 0; i < WeiTuoDataList.Count; i++)
                        {
                            if (i >= scrollStepNum)
                            {
                                break;
                            }
                            this.WeiTuoDataListDisplay.Add(WeiTuoDataList[i]);
                        }
                        // Re-enables the refresh button that the refresh request depends on, and
                        // ends the loading state.
                        button_FrushWeiTuoData.IsEnabled=true;
                        endLoadData();
                    }));

                    // Cleared last, so a later order response goes through the initial-load path
                    // again unless a new refresh sets it.
                    isFrushWeituoDataList = false;
                }
                else
                {
                    // Initial load path: responses are merged into orderedDataList by systemNo. A
                    // known order has every field overwritten by the new response. An unknown one
                    // is appended.
                    for (int i = 0; i < responseInfoList.Count; i++)
                    {
                        OrderResponseInfo p = this.orderedDataList.FirstOrDefault(p1 => p1.systemNo == responseInfoList[i].systemNo);
                        if (p != null)
                        {
                            p.acceptType = responseInfoList[i].acceptType;
                            p.accountNo = responseInfoList[i].accountNo;
                            p.buySale = responseInfoList[i].buySale;
                            p.code =responseInfoList[i].code;
                            p.errorCode = responseInfoList[i].errorCode;
                            p.exchangeCode = responseInfoList[i].exchangeCode;
                            p.filledNumber =responseInfoList[i].filledNumber;
                            p.filledPrice = responseInfoList[i].filledPrice;
                            p.htsType = responseInfoList[i].htsType;
                            p.localNo = responseInfoList[i].localNo;
                            p.orderDate = responseInfoList[i].orderDate;
                            p.orderMethod = responseInfoList[i].orderMethod;
                            p.orderNo = responseInfoList[i].orderNo;
                            p.orderNumber = responseInfoList[i].orderNumber;
                            p.orderPrice = responseInfoList[i].orderPrice;
                            p.orderState = responseInfoList[i].orderState;
                            p.orderTime = responseInfoList[i].orderTime;
                            p.origOrderNo = responseInfoList[i].origOrderNo;
                            p.priceType = responseInfoList[i].priceType;
                            p.systemNo = responseInfoList[i].systemNo;
                            p.tradeType = responseInfoList[i].tradeType;
                            p.userId = responseInfoList[i].userId;
                        }
                        else
                        {
                            this.orderedDataList.Add(responseInfoList[i]);
                            
                        }

                    }
                    // Logs the time from begintime to the arrival of the order data, together with
                    // the number of orders collected.
                    endtime = new TimeSpan(System.DateTime.Now.Ticks);
                    TimeSpan b = endtime.Subtract(begintime).Duration();
                    errorMsgLog.log(LogLevel.IMPORTANT, "取得所有" + this.orderedDataList.Count + "条定单数据的时间为：" + b.Minutes + "分" + b.Seconds + "秒" + b.Milliseconds + "毫秒");

                    // Order rows are built from every collected response before any fills are
                    // applied.
                    for (int i = 0; i < orderedDataList.Count; i++)
                    {
                        this.addOrderData(orderedDataList[i]);
                    }
                    addSelefStrategyOrderData();//添加自己的策略对应的委托到界面
                    this.addInnerOrderData();//添加自己下的还没有处理返回的委托
                    foreach (WeiTuoInfo p in strategyAllOrderList)
                    {
                        updateStrategyOrderStatus(p);
                    }
                    // Fills buffered by the fill load are applied only after all server, strategy
                    // and pending orders are in place.
                    for (int i = 0; i < this.filledDataList.Count; i++)
                    {
                        this.addFilledData(filledDataList[i]);
                    }

                    // Runs before the display lists are filled on the UI thread.
                    do_receiveeDataOnloading();
                    // Fills the order and fill display lists with at most scrollStepNum rows each,
                    // then ends the load on the UI thread.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        for (int i = 0; i < WeiTuoDataList.Count; i++)
                        {
                            if (i >= scrollStepNum)
                            {
                                break;
                            }
                            this.WeiTuoDataListDisplay.Add(WeiTuoDataList[i]);
                        }

                        for (int i = 0; i < ChengJiaoDetailDataList.Count; i++)
                        {
                            if (i >= scrollStepNum)
                            {
                                break;
                            }
                            this.ChengJiaoDetailDataListDisplay.Add(ChengJiaoDetailDataList[i]);
                        }

                        // Ends the load here, which also sends the market data request.
                        this.do_endLoadData();

                        // When the LME hold notice setting is "1", the user is warned about any
                        // yesterday-type LME position in the holdings list.
                        if (xiadanInfo.Normal_LME_HoldNotice_Flag == "1")
                        {
                            //检测是否存在隔夜仓
                            ChiCangDetailInfo chicang = ChiCangDetailDataList.FirstOrDefault(p => p.jiaoyisuo_code == "LME" && p.chicangType == common.Constants.TRADE_CHICANG_TYPE_YESTODAY);
                            if (chicang != null)
                            {
                                string msg = "您当前持有LME市场的隔夜仓，请注意及时调期！";
                                // Non-modal, so the main window stays usable while the warning is
                                // open.
                                MsgWin msgwin = new MsgWin(msg, false, false, false);
                                msgwin.Owner = this;
                                msgwin.Show();
                            }
                        }

                        //加载界面完成后关闭登陆界面
                        if (login != null)
                        {
                            // The login window stays open until the main data has loaded, and is
                            // then closed and released.
                            login.Close();
                            login = null;
                        }

                    }));

                }
            }
            catch (Exception e)
            {
                // Any other failure while processing orders is treated as fatal, the same as a
                // parse failure, and the full exception details are logged.
                do_loaddata_exception("委托数据处理异常！系统将自动退出，请重新登录系统！", true, true, true);
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
                // During a refresh, the refresh button is re-enabled and loading ends even after a
                // failure, so the UI does not stay locked.
                if (isFrushWeituoDataList)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        button_FrushWeiTuoData.IsEnabled = true;
                        endLoadData();
                    }));

                    isFrushWeituoDataList = false;
                }

            }
        }

        #endregion
        #region 加载数据---接收数据=
        /// <summary>
        /// 设置下单界面中的一键下单按钮按照设置样式显示
        /// </summary>
        public void showNormalOrderButton()
        {
            // Chooses between the one-click confirm button and the separate buy/sell controls, for
            // whichever of the two order-entry layouts is active.
            try
            {
                // The isZuoYouModel layout uses its own controls (image_Buy2, image_Sale2,
                // button_JiaoYi_Confirm2). The other layout uses the group boxes and
                // button_JiaoYi_Confirm.
                if (this.isZuoYouModel == true)
                {
                    // Only the setting value "1" shows the confirm button, styled with the shared
                    // background and red text. A null xiadanInfo or any other value shows the
                    // buy/sell controls.
                    if (xiadanInfo != null && xiadanInfo.Normal_Order_ConfirmButton_Flag == "1")
                    {
                        this.image_Buy2.Visibility = System.Windows.Visibility.Hidden;
                        this.image_Sale2.Visibility = System.Windows.Visibility.Hidden;
                        this.button_JiaoYi_Confirm2.Visibility = Visibility.Visible;

                        this.button_JiaoYi_Confirm2.Background = common.Constants.button_Background;
                        this.button_JiaoYi_Confirm2.Foreground = System.Windows.Media.Brushes.Red;
                    }
                    else
                    {
                        this.image_Buy2.Visibility = System.Windows.Visibility.Visible;
                        this.image_Sale2.Visibility = System.Windows.Visibility.Visible;
                        this.button_JiaoYi_Confirm2.Visibility = Visibility.Hidden;
                    }

                }
                else
                {
                    // Same rule as above, applied to the group boxes and confirm button of the
                    // other layout.
                    if (xiadanInfo != null && xiadanInfo.Normal_Order_ConfirmButton_Flag == "1")
                    {
                        this.GroupBox_Order_Buy.Visibility = System.Windows.Visibility.Hidden;
                        this.GroupBox_Order_Sale.Visibility = System.Windows.Visibility.Hidden;
                        this.button_JiaoYi_Confirm.Visibility = Visibility.Visible;

                        this.button_JiaoYi_Confirm.Background = common.Constants.button_Background;
                        this.button_JiaoYi_Confirm.Foreground = System.Windows.Media.Brushes.Red;
                    }
                    else
                    {
                        this.GroupBox_Order_Buy.Visibility = System.Windows.Visibility.Visible;
                        this.GroupBox_Order_Sale.Visibility = System.Windows.Visibility.Visible;
                        this.button_JiaoYi_Confirm.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch (Exception e)
            {
                this.logException(e);
            }

        }
        #endregion
        #endregion
        #endregion
        #region 成交数据加载
        /// <summary>
        /// 成交数据加载
        /// </summary>
        /// <param name="obj"></param>
        private void LoadData_AddRestFilledData(CommonClassLib.NetInfo obj)
        {
            try
            {
                // Stays null if parsing fails, the same as in the order load.
                System.Collections.Generic.List<FilledResponseInfo> responseInfoList = null;

                try
                {
                    // Parses the response text into FilledResponseInfo objects, using the property
                    // layout returned by MyPropToString.
                    responseInfoList = CommonFunction.CommonFunction.ObjectListFromString<FilledResponseInfo>(FilledResponseInfo.MyPropToString(), obj.infoT);
                }
                catch (Exception ec)
                {
                    // A parse failure here is fatal too: the user is told to log in again, and the
                    // exception is logged.
                    this.do_loaddata_exception("网络不畅导致成交数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);
                    logException(ec);
                }
                // Fills that the client itself received are copied into the main fill list under
                // its lock. The temporary list is not emptied here.
                if (ChengJiaoDetailDataListInnerTmp.Count > 0)//添加上层接受客户端程序成交返回的成交数据
                {
                    foreach (ChengJiaoDetailInfo c in ChengJiaoDetailDataListInnerTmp)
                    {
                        lock (ChengJiaoDetailDataList)
                        {
                            this.ChengJiaoDetailDataList.Add(c);
                        }
                    }
                }

                // Refresh path: fills are rebuilt straight from this response.
                if (this.isFrushFilledDataList)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // TiaoqiDetailDataList is cleared on the UI thread before the fills are
                        // added again.
                        TiaoqiDetailDataList.Clear();
                    }));


                    for (int i = 0; i < responseInfoList.Count; i++)
                    {
                        FilledResponseInfo p = responseInfoList[i];

                        this.addFilledData(p);
                    }

                    // Shows at most scrollStepNum fills, then re-enables the fill refresh button
                    // and ends the loading state.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        for (int i = 0; i < ChengJiaoDetailDataList.Count; i++)
                        {
                            if (i >= scrollStepNum)
                            {
                                break;
                            }
                            this.ChengJiaoDetailDataListDisplay.Add(this.ChengJiaoDetailDataList[i]);
                        }
                        button_Frush_Filled.IsEnabled=true;
                        endLoadData();
                    }));


                    // Cleared so the next fill response is treated as part of an initial load.
                    isFrushFilledDataList = false;
                }
                else
                {
                    // Initial load path: fills are only buffered here. They are applied after the
                    // orders arrive, in the order load.
                    for (int i = 0; i < responseInfoList.Count; i++)
                    {
                        filledDataList.Add(responseInfoList[i]);
                    }

                    // Chains the load: once fills are buffered, the order search is requested, and
                    // its response reaches LoadData_AddRestOrderData.
                    do_RequestLoadData(CommandCode.ORDERSEARCH, false);
                }
            }
            catch (Exception e)
            {
                // Any other failure while processing fills is fatal and fully logged. During a
                // refresh, the refresh button and loading state are also restored.
                do_loaddata_exception("成交数据处理异常！系统将自动退出，请重新登录系统！", true, true, true);
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());

                if (isFrushFilledDataList)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        button_Frush_Filled.IsEnabled = true;
                        endLoadData();
                    }));


                    isFrushFilledDataList = false;
                }

            }


        }
        #endregion

        #endregion

        #region 数据加载---一次性加载数据

        #region 数据加载（客户端委托以后返回的委托数据和成交数据）三合一
        /// <summary>
        /// 添加自己下的还没有处理返回的订单记录
        /// </summary>
        public void addInnerOrderData()
        {
            try
            {
                // Orders the client has placed but that have no server reply yet are put into the
                // sorted order list, so they appear alongside the loaded orders.
                if (WeiTuoDataListInnerTmp.Count > 0)
                {
                    foreach (WeiTuoInfo p in WeiTuoDataListInnerTmp)
                    {
                        addWeituoInfoToWeituoDataList(p);
                    }
                }
            }
            catch (Exception e)
            {
                logException(e);
            }

        }

        #endregion

        #endregion

        #endregion

        #endregion
    }
}
