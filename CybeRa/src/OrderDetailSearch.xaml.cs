/*
 * Shows the signed-in user's orders in a grid, with strategy orders expanding to show their legs.
 * On first load the window asks the owner MainWindow for order data (ORDERSEARCH); loadData later
 * merges strategy orders and cached legs held by the main window, the given OrderResponseInfo list
 * and fill fees into WeiTuoDataList, indexing orders in two dictionaries as it goes. Only a prefix
 * of that list is copied into WeiTuoDataListDisplay, which the grid shows, and scrolling to the
 * bottom appends the next batch. Strategy legs are nested inside their parent's own
 * WeiTuoDataList, newest first, and appear in a row-details grid. The selection and double-click
 * handlers share flags and the previously selected index and row so that clicks in a nested grid
 * do not disturb the outer grid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommonClassLib;
using CybeRa.bean;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// OrderDetailSearch.xaml 的交互逻辑
    /// </summary>
    public partial class OrderDetailSearch : Window
    {
        /// <summary>
        /// Every order merged so far, in display order; strategy legs live inside their parent
        /// entry instead of here. Grows through loadData and addOrderData and is emptied by the
        /// refresh button.
        /// </summary>
        private ObservableCollection<WeiTuoInfo> weiTuoDataList;//委托记录
        /// <summary>
        /// The part of WeiTuoDataList the grid is bound to: always a leading run of it, extended by
        /// scrollStepNum items at a time.
        /// </summary>
        private ObservableCollection<WeiTuoInfo> weiTuoDataListDisplay;//委托记录

        /// <summary>
        /// Owning MainWindow, taken from Owner in Window_Loaded; almost every method here reads
        /// settings or shared lists from it or logs through it, so it must be set before any of
        /// them runs.
        /// </summary>
        public MainWindow mainWin;
        
        /// <summary>
        /// Changing the reference raises PropertyChanged; assigning the same list again raises
        /// nothing.
        /// </summary>
        public ObservableCollection<WeiTuoInfo> WeiTuoDataList
        {
            get
            {
                return weiTuoDataList;
            }
            set
            {
                if (weiTuoDataList != value)
                {
                    weiTuoDataList = value;
                    this.OnPropertyChanged("WeiTuoDataList");
                }
            }
        }

        public ObservableCollection<WeiTuoInfo> WeiTuoDataListDisplay
        {
            get
            {
                return weiTuoDataListDisplay;
            }
            set
            {
                if (weiTuoDataListDisplay != value)
                {
                    weiTuoDataListDisplay = value;
                    this.OnPropertyChanged("WeiTuoDataListDisplay");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed on another thread between the
        /// null check and the call cannot cause a null invocation.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Set when a row inside a nested details grid is double-clicked, so the outer row's
        /// double-click handler keeps the details open once instead of collapsing them, then clears
        /// it.
        /// </summary>
        public bool isWeiTuoDetailDoubleClick = false;//是否双击委托详情
        /// <summary>
        /// Set when a nested details grid selects an item. Because SelectionChanged bubbles, the
        /// outer grid's handler then runs and, seeing this flag, clears it without updating
        /// weituoOldSelectedIndex.
        /// </summary>
        public bool isWeiTuoDetailSelectChanged = false;//委托详情是否改变选中
        /// <summary>
        /// Orders keyed by system number, filled by addOrderData. The first order added under a
        /// system number stays; later ones with the same key are not stored. Fill fees in loadData
        /// are matched through this map.
        /// </summary>
        public System.Collections.Concurrent.ConcurrentDictionary<string, WeiTuoInfo> weituoDataDic = new System.Collections.Concurrent.ConcurrentDictionary<string, WeiTuoInfo>();//委托详情
        /// <summary>
        /// Strategy parent orders, keyed by their localNo followed by their strategyId; legs find
        /// their parent here by the first ';' segment of their own strategyId.
        /// </summary>
        public System.Collections.Concurrent.ConcurrentDictionary<string, WeiTuoInfo> weituoDataDicLocal = new System.Collections.Concurrent.ConcurrentDictionary<string, WeiTuoInfo>();//委托详情
        /// <summary>
        /// Index of the outer grid row selected last, or -1 when none; cancelSelectWeiTuoDetail
        /// reads it to find the row whose nested selection must be cleared.
        /// </summary>
        public int weituoOldSelectedIndex = -1;//委托记录旧选中
        /// <summary>
        /// Row recorded in DataGridRow_WeiTuo_Selected; used with weituoOldSelectedIndex to reach
        /// the nested details grid of the previously selected strategy order.
        /// </summary>
        public DataGridRow weituoOldSelectedRow = null;//委托记录旧选中行

        public OrderDetailSearch()
        {
            InitializeComponent();

            
        }

        /// <summary>
        /// Runs the setup only while WeiTuoDataList is still null, so loading the window again does
        /// not rebuild the lists or send a second query.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (WeiTuoDataList == null)
            {
                // mainWin must be assigned first: setDataGridDisplay and requestWeituoData both
                // dereference it.
                mainWin = this.Owner as MainWindow;
                setDataGridDisplay();
                WeiTuoDataList = new ObservableCollection<WeiTuoInfo>();
                WeiTuoDataListDisplay = new ObservableCollection<WeiTuoInfo>();
                // The grid is bound to the paged display list, not to the full list.
                this.dataGrid_WeiTuo.ItemsSource = WeiTuoDataListDisplay;
                requestWeituoData();
            }
            // Theme colours are applied on every load, including loads that skip the setup above.
            Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
            Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);

        }

        /// <summary>
        /// Builds an order query for mainWin.currentUser and sends it through mainWin.SendData
        /// without waiting; this method returns no data, and the results are merged when loadData
        /// is called with a response list. Failures are only logged.
        /// </summary>
        private void requestWeituoData()
        {
            try
            {
                OrderSearchInfo orderSearchInfo = new OrderSearchInfo();
                // The same user id goes both into the serialized query body and into accountNo on
                // the network message.
                orderSearchInfo.userId = mainWin.currentUser;

                //发送查询信息
                NetInfo info = new NetInfo();
                info.code = CommandCode.ORDERSEARCH;
                info.infoT = orderSearchInfo.MyToString();
                info.accountNo = orderSearchInfo.userId;
                info.todayCanUse = "";

                mainWin.SendData(info);
            }
            catch(Exception e2)
            {
                mainWin.logException(e2);
            }
        }

        /// <summary>
        /// Looks up an order by system number in weituoDataDic and returns null when it is absent.
        /// A null key makes ContainsKey throw ArgumentNullException; the catch logs the key and the
        /// exception and also returns null.
        /// </summary>
        public WeiTuoInfo getWeituoInfoBySystemNo(string systemNo)
        {
            try
            {
                if(weituoDataDic.ContainsKey(systemNo))
                {
                    return weituoDataDic[systemNo];
                }
                return null;
            }
            catch (Exception e2)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "委托信息不存在：系统号=" + systemNo + e2.TargetSite + e2.Message + e2.StackTrace + e2.ToString());

                return null;
            }
        }
        /// <summary>
        /// Same lookup in weituoDataDicLocal, keyed by a strategy parent's localNo followed by its
        /// strategyId; returns null for unknown keys or when the lookup throws.
        /// </summary>
        public WeiTuoInfo getWeituoInfoByLocalNo(string localNo)
        {
            try
            {
                if (weituoDataDicLocal.ContainsKey(localNo))
                {
                    return weituoDataDicLocal[localNo];
                }
                return null;
            }
            catch (Exception e2)
            {
                mainWin.logException(e2);

                return null;
            }
        }

        /// <summary>
        /// Merges data in this order: strategy parent orders held by mainWin, then cached orders in
        /// mainWin.WeiTuoDataListInnerTmp, then each response through addOrderData, then fill fees,
        /// and last fills the first page of the display list. Parents are indexed before legs, so a
        /// leg can find its parent. Any exception stops the merge where it is and is logged.
        /// </summary>
        public void loadData(List<OrderResponseInfo> responseInfoList)
        {
            try
            {
                //先保留今天(网络未传输之前，本地所有组合单形成的委托 委托详细信息列表)//策略
                for(int i=0;i<mainWin.strategyAllOrderList.Count;i++)
                {
                    // A parent is identified by localNo + strategyId, the same key legs derive
                    // from the first segment of their own strategyId.
                    WeiTuoInfo info = mainWin.strategyAllOrderList[i];
                    // Parents already indexed are skipped, so a repeated call does not list them
                    // twice.
                    if (getWeituoInfoByLocalNo(info.localNo + info.strategyId) != null)
                    {
                        continue;
                    }
                    lock (WeiTuoDataList)
                    {
                        // Inserting at 0 puts parents above everything else, in reverse of their
                        // order in strategyAllOrderList: parents P1, P2 end up as P2, P1 at the
                        // top.
                        WeiTuoDataList.Insert(0, info);
                    }

                    weituoDataDicLocal.TryAdd(info.localNo + info.strategyId, info);
                }

                // Orders without a strategyId are appended as top-level rows; strategy legs are
                // nested under their parent when it can be found.
                for (int i = 0; i < mainWin.WeiTuoDataListInnerTmp.Count; i++)
                {
                    WeiTuoInfo info = mainWin.WeiTuoDataListInnerTmp[i];
                    if (Utils.isNull(info.strategyId))
                    {
                        WeiTuoDataList.Add(info);
                    }
                    else
                    {
                        //策略
                        string tmpStrategyId = "";
                        string zhudongSystemNo = "";
                        string isSafeOrder = "";
                        // strategyId holds the parent key, optionally followed by ';' and more
                        // parts; only the first segment is used to find the parent here. An id
                        // without ';' is used whole as the key.
                        if (info.strategyId.IndexOf(";") >= 0)
                        {
                            string[] tmpArray = info.strategyId.Split(';');//策略组合编码+";"+主动腿单系统号+";"+是否做保险
                            tmpStrategyId = tmpArray[0];
                            if (tmpArray.Length > 1)
                            {
                                zhudongSystemNo = tmpArray[1];
                            }
                            if (tmpArray.Length > 2)
                            {
                                isSafeOrder = tmpArray[2];
                            }
                        }
                        else
                        {
                            tmpStrategyId = info.strategyId;
                        }
                        // The parent must already be in weituoDataDicLocal, so only parents added
                        // by the first loop or by earlier calls can be found.
                        WeiTuoInfo weituo = getWeituoInfoByLocalNo(tmpStrategyId);
                        if (weituo != null)
                        {
                            info.strategyWeituoInfo = weituo;//被动腿指向主动腿,保险单指向主动腿和被动腿的主动单
                        
                            // A leg is nested only when its contract code differs from the
                            // parent's; a leg with the parent's code is linked through
                            // strategyWeituoInfo but neither nested nor added to the top-level
                            // list.
                            if (weituo.code != info.code)
                            {
                                // A leg whose localNo is already among the parent's children is
                                // not inserted again.
                                WeiTuoInfo tmpWeituo = weituo.WeiTuoDataList.FirstOrDefault((p) => p.localNo == info.localNo);
                                if (tmpWeituo == null)
                                {
                                    // Inserts the leg into the parent's child list, newest first,
                                    // with date as the main key and time as the tiebreak; the loop
                                    // stops at the first child the new leg should precede.
                                    // Example, same dates: children timed 10:15:00, 09:30:00 and a
                                    // new leg at 09:45:00 skips 10:15:00, then goes before
                                    // 09:30:00, at index 1. If no child is older, the loop ends
                                    // with j equal to Count and the leg is appended below.
                                    int j = 0;
                                    for (j = 0; j < weituo.WeiTuoDataList.Count; j++)
                                    {
                                        WeiTuoInfo tempInfo = weituo.WeiTuoDataList[j];
                                        // When either date is empty the order cannot be ranked, so
                                        // the leg is appended at the end and the scan stops.
                                        if (Utils.isNull(info.date) || Utils.isNull(tempInfo.date))
                                        {
                                            weituo.WeiTuoDataList.Add(info);//自定义组合时，只有委托日期没有委托时间,无法按照时间排序
                                            break;
                                        }

                                        // Dates are compared as strings, so the order is
                                        // chronological only while all dates share one fixed-width
                                        // format.
                                        if (info.date.CompareTo(tempInfo.date) > 0)
                                        {
                                            weituo.WeiTuoDataList.Insert(j, info);//委托日期倒序(包括小时分钟秒)
                                            break;
                                        }
                                        else if (info.date.CompareTo(tempInfo.date) == 0)
                                        {
                                            // On equal dates a later time goes in front of the
                                            // current child; an earlier time moves on to the next
                                            // child.
                                            if (info.time.CompareTo(tempInfo.time) > 0)
                                            {
                                                weituo.WeiTuoDataList.Insert(j, info);
                                                break;
                                            }
                                            else if (info.time.CompareTo(tempInfo.time) == 0)//当append多腿同时成交的时候，时间一样，按照主动腿在前，被动腿在后进行显示
                                            {
                                                // On an exact tie the parent's strategy definition,
                                                // found by fKeyId equal to the parent's strategyId,
                                                // decides by leg type. If both legs are defined with
                                                // different orderType values, the new leg goes right
                                                // after a child whose type is MODAL_BEIDONG and
                                                // otherwise before it. In every other case it goes
                                                // before the child.
                                                StrategyCombination tmpStrategySelfInfo = mainWin.strategySelfDefineList.FirstOrDefault((p) => p.fKeyId == weituo.strategyId);
                                                if (tmpStrategySelfInfo != null)
                                                {
                                                    StrategyDetailDef infoStrategyDetail = tmpStrategySelfInfo.selfList.FirstOrDefault((p) => p.code == info.code);
                                                    StrategyDetailDef tempInfoStrategyDetail = tmpStrategySelfInfo.selfList.FirstOrDefault((p) => p.code == tempInfo.code);
                                                    if (infoStrategyDetail != null && tempInfoStrategyDetail != null && infoStrategyDetail.orderType != tempInfoStrategyDetail.orderType)
                                                    {
                                                        if (tempInfoStrategyDetail.orderType == Constants.MODAL_BEIDONG)
                                                        {
                                                            // Both branches place the leg at index j + 1; Add
                                                            // covers the case where the child is the last item.
                                                            if(j<weituo.WeiTuoDataList.Count-1)
                                                            {
                                                                weituo.WeiTuoDataList.Insert(j + 1, info);
                                                            }
                                                            else
                                                            {
                                                                weituo.WeiTuoDataList.Add(info);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            weituo.WeiTuoDataList.Insert(j, info);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        weituo.WeiTuoDataList.Insert(j, info);
                                                    }
                                                }
                                                else
                                                {
                                                    weituo.WeiTuoDataList.Insert(j, info);
                                                }
                                                break;
                                            }
                                        }
                                    }
                                    // j equals Count only when the loop ran to the end without
                                    // inserting, including an empty child list, where j is 0; the
                                    // leg then becomes the last child.
                                    if (j == weituo.WeiTuoDataList.Count)
                                    {
                                        weituo.WeiTuoDataList.Add(info);
                                    }
                                }
                                else
                                {
                                    tmpWeituo = info;
                                }
                            }
                        }
                        else
                        {
                            // A leg whose parent is not indexed is shown as a top-level row of its
                            // own.
                            lock(WeiTuoDataList)
                            {
                                WeiTuoDataList.Add(info);
                            }
                        }
                    }
                }
                // Each response builds a new order object; see addOrderData for nesting and
                // indexing.
                for (int i = 0; i < responseInfoList.Count; i++)
                {
                    OrderResponseInfo tmpInfo = responseInfoList[i];
                    addOrderData(tmpInfo);
                }

                //成交明细
                foreach (ChengJiaoDetailInfo cjdInfo in mainWin.ChengJiaoDetailDataList)
                {
                    // Adds each fill's fee to the fee of the order with the same system number.
                    // Only orders in weituoDataDic, which addOrderData fills, receive fees; two
                    // fills with fees 1.5 and 2.5 raise the order's fee by 4.
                    WeiTuoInfo weituoInfo = this.getWeituoInfoBySystemNo(cjdInfo.systemNo);
                    if (weituoInfo != null)
                    {
                        weituoInfo.shouxufei = (Utils.PaseDecimal(weituoInfo.shouxufei) + Utils.PaseDecimal(cjdInfo.shouxufei)).ToString();
                    }
                    
                }

                // Copies at most scrollStepNum items to the display list; with 120 orders and a
                // step of 50, the grid starts with 50 rows and the scroll handler adds the rest.
                for (int i = 0; i < WeiTuoDataList.Count; i++)
                {
                    if (i >= mainWin.scrollStepNum)
                    {
                        break;
                    }
                    WeiTuoDataListDisplay.Add(WeiTuoDataList[i]);
                }
            }
            catch(Exception e2)
            {
                mainWin.logException(e2);
            }
        }

        /// <summary>
        /// Turns one OrderResponseInfo into a WeiTuoInfo with formatted prices, status text and
        /// colours, indexes it by system number and places it either at the end of WeiTuoDataList
        /// or inside its strategy parent's child list. Strategy legs also record their fill
        /// baseline and the link to their active-leg order. Exceptions are logged and leave the
        /// order only partly built.
        /// </summary>
        private void addOrderData(OrderResponseInfo tmpInfo)
        {
            try
            {
                WeiTuoInfo weituoInfo = null;
                bool isAdd = false;
                {
                    if (weituoInfo == null)
                    {
                        weituoInfo = new WeiTuoInfo();
                        isAdd = true;
                    }
                    // An order number that is missing or "0" is stored as an empty string.
                    if (!Utils.isNull(tmpInfo.orderNo) && !tmpInfo.orderNo.Equals("0"))
                    {
                        weituoInfo.orderNo = tmpInfo.orderNo;  // 报单编号
                    }
                    else
                    {
                        weituoInfo.orderNo = "";  // 报单编号
                    }
                    weituoInfo.origOrderNo = tmpInfo.origOrderNo;//原委托合同号

                    weituoInfo.code = tmpInfo.code;  // 合约代码
                    weituoInfo.jiaoyisuo_code = tmpInfo.exchangeCode;

                    // The contract lookup supplies name, currency, exchange name and decimal
                    // places; for an unknown code these stay unset and prices are formatted with 0
                    // decimals.
                    HeYueInfo heyue = mainWin.getHeyueInfoByCode(weituoInfo.code);
                    int dotLength = 0;
                    if (heyue != null)
                    {
                        weituoInfo.name = heyue.name;
                        dotLength = heyue.dotLength;
                        weituoInfo.currencyName = heyue.currencyName;
                        weituoInfo.tradeAddress = heyue.jiaoyisuo_name;
                    }

                    weituoInfo.buySale = Utils.getBuySaleByCode(tmpInfo.buySale); // 买卖方向
                    weituoInfo.tradeNumber = tmpInfo.orderNumber; // 报单数量
                    // For price types "2" and "4" no order price is formatted, so tradePrice keeps
                    // the value a new WeiTuoInfo starts with.
                    if (tmpInfo.priceType != "2"
                        && tmpInfo.priceType != "4")
                    {
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(tmpInfo.orderPrice, dotLength); // 报单价格
                    }
                    weituoInfo.okNumber = tmpInfo.filledNumber; // 成交数量
                    weituoInfo.okAdvPrice = Utils.getFormatMoney_DotLenForDealer(tmpInfo.filledPrice, dotLength); // 成交均价
                    // Keeps the unformatted fill price next to the formatted one; strategy legs
                    // parse this raw value into ActOkAdvPriceOld below.
                    weituoInfo.ActOkAdvPrice = tmpInfo.filledPrice;

                    weituoInfo.localNo = tmpInfo.localNo;  // 报单控制 本地标识（新增）
                    // Every response's local number is passed to mainWin.updateMaxLocalNo.
                    mainWin.updateMaxLocalNo(weituoInfo.localNo);
                    weituoInfo.strategyId = tmpInfo.strategyId;

                    weituoInfo.systemNo = tmpInfo.systemNo; // 报单系统号
                    weituoInfo.time = tmpInfo.orderTime;
                    weituoInfo.date = tmpInfo.orderDate;

                    weituoInfo.fillType = tmpInfo.tradeType;
                    weituoInfo.userId = tmpInfo.userId;//登陆人员Id
                    weituoInfo.chedanUser = tmpInfo.cancelUserId;//撤单执行人ID
                    weituoInfo.xiadanUser = tmpInfo.userId;//报单录入人ID
                    weituoInfo.priceType = tmpInfo.priceType; // 报价方式
                    // orderType is derived from the price type code rather than copied from the
                    // response.
                    weituoInfo.orderType = Utils.getOrderTypeByCd(weituoInfo.priceType);

                    String acceptType = tmpInfo.orderMethod; // 报单类型
                    String acceptType2 = tmpInfo.acceptType; // 受理方式

                    weituoInfo.accountNo = tmpInfo.accountNo;
                    // Status starts empty; an orderState outside "1" to "7", or a missing one,
                    // leaves it empty, and only states "2" to "6" set a response text.
                    weituoInfo.status = "";
                    // 2:已排队
                    // 3:部分成交
                    // 4:完全成交
                    // 5:已撤余单 6：已撤单
                    // 7：指令失败
                    if (Utils.nvl(tmpInfo.orderState) == "1")
                    {
                        weituoInfo.status = Constants.TRADE_STATUS_YIQINGQIU;
                    }
                    else if (Utils.nvl(tmpInfo.orderState) == "2")
                    {
                        weituoInfo.status = Constants.TRADE_STATUS_YIPAIDUI;
                        weituoInfo.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                        acceptType = "1";
                    }
                    else if (Utils.nvl(tmpInfo.orderState) == "3")
                    {
                        weituoInfo.status = Constants.TRADE_STATUS_BUFEN;
                        weituoInfo.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                        acceptType = "1";
                    }
                    else if (Utils.nvl(tmpInfo.orderState) == "4")
                    {
                        weituoInfo.status = Constants.TRADE_STATUS_WANQUAN;
                        weituoInfo.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                        acceptType = "1";
                    }
                    else if (Utils.nvl(tmpInfo.orderState) == "5")
                    {
                        weituoInfo.status = Constants.TRADE_STATUS_YICHEYUDAN;
                        weituoInfo.responseInfo = Constants.TRADE_RESPONSE_SUCCESS_CANCELED;
                        // For cancelled orders the cancel time is taken from the order time of the
                        // same response.
                        weituoInfo.chedanTime = weituoInfo.time;
                        weituoInfo.chedanUser = tmpInfo.cancelUserId;
                        acceptType = "3";
                    }
                    else if (Utils.nvl(tmpInfo.orderState) == "6")
                    {
                        weituoInfo.status = Constants.TRADE_STATUS_YICHEDAN;
                        weituoInfo.responseInfo = Constants.TRADE_RESPONSE_SUCCESS_CANCELED;
                        weituoInfo.chedanTime = weituoInfo.time;
                        weituoInfo.chedanUser = tmpInfo.cancelUserId;
                        acceptType = "3";
                    }
                    else if (Utils.nvl(tmpInfo.orderState) == "7")
                    {
                        weituoInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                    }

                    // Text colours depend on status and on buy/sell direction, so they must be set
                    // after both are known.
                    weituoInfo.cellFontColor = Utils.getStatusColor(Utils.nvl(weituoInfo.status));
                    weituoInfo.cellFontColor2 = Utils.getBuySaleFontColor(weituoInfo.buySale);
                    // An empty fill count becomes "0" before it is parsed, so the check below sees
                    // a number.
                    if (Utils.isNull(weituoInfo.okNumber))
                    {
                        weituoInfo.okNumber = "0";
                    }
                    // Orders with any filled quantity get red text in that column; unfilled ones
                    // use the window's data font brush.
                    if (Utils.PaseInt(weituoInfo.okNumber) > 0)
                    {
                        weituoInfo.cellFontColor4 = System.Windows.Media.Brushes.Red;
                    }
                    else
                    {
                        weituoInfo.cellFontColor4 = mainWin.other_brush_font_data;
                    }
                    if (Utils.isNull(weituoInfo.okAdvPrice))
                    {
                        weituoInfo.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", dotLength);
                    }

                    weituoInfo.dataBackColor = mainWin.other_brush_back_data;
                    weituoInfo.dataFontColor = mainWin.other_brush_font_data;

                    weituoInfo.headerBackColor = mainWin.other_brush_back_header;
                    weituoInfo.headerFontColor = mainWin.other_brush_font_header;

                    // Fields the response does not carry get fixed defaults, and the fee starts at
                    // zero formatted to the contract's decimals so loadData can add fill fees to
                    // it.
                    weituoInfo.stopAddPrice = "0";//止损价格
                    weituoInfo.stopReducePrice = "0";//止赢价格

                    weituoInfo.tradeType = Utils.getTradeTypeNameByCode(tmpInfo.FIsRiskOrder);
                    weituoInfo.toubao = mainWin.xiadanInfo.Normal_WeiTuo_Type;
                    weituoInfo.reduceType = "";//止损止盈方式
                    weituoInfo.triggerMethod = "无";//触发方式
                    weituoInfo.triggerCondition = "无";//触发条件
                    weituoInfo.triggerPrice = Utils.getFormatMoney_DotLenOld(tmpInfo.triggerPrice, dotLength);
                    // When the trigger price formats to an empty string, a zero with the
                    // contract's decimals is shown instead.
                    weituoInfo.triggerPrice = (Utils.isNull(weituoInfo.triggerPrice) ? Utils.getFormatMoney_DotLenOld("0", dotLength) : weituoInfo.triggerPrice);

                    weituoInfo.validDate = Utils.getValidateByCode(tmpInfo.validDate);
                    weituoInfo.shouxufei = Utils.getFormatMoney_DotLenOld("0", dotLength);

                    // Only the first order seen for a system number is indexed; a later response
                    // with the same system number is still listed but fee lookups reach the
                    // earlier object.
                    if(!weituoDataDic.ContainsKey(weituoInfo.systemNo))
                    {
                        weituoDataDic.TryAdd(weituoInfo.systemNo, weituoInfo);
                    }
                    if (isAdd)
                    {
                        if (!Utils.isNull(weituoInfo.strategyId))
                        {
                            // For strategy legs the current fill count and raw average price are
                            // saved as the baseline values oldFilledNum and ActOkAdvPriceOld.
                            weituoInfo.oldFilledNum = Utils.PaseInt(weituoInfo.okNumber);
                            weituoInfo.ActOkAdvPriceOld = Utils.PaseDecimal(weituoInfo.ActOkAdvPrice);

                            String tmpStrategyId = "";
                            String zhudongSystemNo = "";
                            String isSafeOrder = "";
                            if (weituoInfo.strategyId.IndexOf(";") >= 0)
                            {
                                // Here all three parts are used: parent key, the active leg's
                                // system number and a flag that is "1" for an insurance order.
                                string[] tmpArray = weituoInfo.strategyId.Split(';');//策略组合编码+";"+主动腿单系统号+";"+是否做保险
                                tmpStrategyId = tmpArray[0];
                                if (tmpArray.Length > 1)
                                {
                                    zhudongSystemNo = tmpArray[1];
                                }
                                if (tmpArray.Length > 2)
                                {
                                    isSafeOrder = tmpArray[2];
                                }
                            }
                            else
                            {
                                tmpStrategyId = weituoInfo.strategyId;
                            }
                            // With an active-leg number present, the order found by
                            // mainWin.getWeituoInfoByOrderNo is linked, and marked as having an
                            // insurance order when the flag is "1"; the link is stored even when
                            // the lookup returns null.
                            if(zhudongSystemNo!="")
                            {
                                WeiTuoInfo zhudongWeituoInfo=mainWin.getWeituoInfoByOrderNo(zhudongSystemNo);
                                if(zhudongWeituoInfo!=null&&isSafeOrder=="1")
                                {
                                    zhudongWeituoInfo.isSafeOrder = true;
                                }
                                weituoInfo.zhudongWeituoInfo=zhudongWeituoInfo;
                            }
                            
                            // First tries the parents already indexed by the first segment of the
                            // strategyId.
                            WeiTuoInfo weituo = getWeituoInfoByLocalNo(tmpStrategyId);

                            // If the parent is not indexed yet, it is searched in
                            // mainWin.strategyAllOrderList by comparing localNo + strategyId with
                            // the leg's whole strategyId; a match is indexed under that string and
                            // inserted at the top of the list.
                            if (weituo == null)
                            {
                                //策略未发送完成时，被动单先返回
                                weituo = mainWin.strategyAllOrderList.FirstOrDefault((p) => p.localNo + p.strategyId == weituoInfo.strategyId);
                                if (weituo != null)
                                {
                                    weituoDataDicLocal.TryAdd(weituoInfo.strategyId, weituo);

                                    lock (WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(0, weituo);
                                    }
                                }
                            }
                            if(weituo!=null)
                            {
                                weituoInfo.strategyWeituoInfo = weituo;//被动腿指向主动腿,保险单指向主动腿和被动腿的主动单
                                
                                // Nesting follows the same rules as in loadData: legs with the
                                // parent's code are not nested, duplicates by localNo are skipped,
                                // and new legs are placed newest first with the leg-type tiebreak.
                                if (weituo.code != weituoInfo.code)
                                {
                                    WeiTuoInfo tmpWeituo = weituo.WeiTuoDataList.FirstOrDefault((p) => p.localNo == weituoInfo.localNo);
                                    if(tmpWeituo == null)
                                    {
                                        int i = 0;

                                        for (i = 0; i < weituo.WeiTuoDataList.Count; i++)
                                        {
                                            WeiTuoInfo tempInfo = weituo.WeiTuoDataList[i];
                                            if (Utils.isNull(weituoInfo.date) || Utils.isNull(tempInfo.date))
                                            {
                                                weituo.WeiTuoDataList.Add(weituoInfo);//自定义组合时，只有委托日期没有委托时间,无法按照时间排序
                                                break;
                                            }

                                            if (weituoInfo.date.CompareTo(tempInfo.date) > 0)
                                            {
                                                weituo.WeiTuoDataList.Insert(i, weituoInfo);//委托日期倒序(包括小时分钟秒)
                                                break;
                                            }
                                            else if (weituoInfo.date.CompareTo(tempInfo.date) == 0)
                                            {
                                                if (weituoInfo.time.CompareTo(tempInfo.time) > 0)
                                                {
                                                    weituo.WeiTuoDataList.Insert(i, weituoInfo);
                                                    break;
                                                }
                                                else if (weituoInfo.time.CompareTo(tempInfo.time) == 0)//当append多腿同时成交的时候，时间一样，按照主动腿在前，被动腿在后进行显示
                                                {
                                                    StrategyCombination tmpStrategySelfInfo = mainWin.strategySelfDefineList.FirstOrDefault((p) => p.fKeyId == weituo.strategyId);
                                                    if (tmpStrategySelfInfo != null)
                                                    {
                                                        StrategyDetailDef infoStrategyDetail = tmpStrategySelfInfo.selfList.FirstOrDefault((p) => p.code == weituoInfo.code);
                                                        StrategyDetailDef tempInfoStrategyDetail = tmpStrategySelfInfo.selfList.FirstOrDefault((p) => p.code == tempInfo.code);
                                                        if (infoStrategyDetail != null && tempInfoStrategyDetail != null && infoStrategyDetail.orderType != tempInfoStrategyDetail.orderType)
                                                        {
                                                            if (tempInfoStrategyDetail.orderType == Constants.MODAL_BEIDONG)
                                                            {
                                                                if(i < weituo.WeiTuoDataList.Count - 1)
                                                                {
                                                                    weituo.WeiTuoDataList.Insert(i + 1, weituoInfo);
                                                                }
                                                                else
                                                                {
                                                                    weituo.WeiTuoDataList.Add(weituoInfo);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                weituo.WeiTuoDataList.Insert(i, weituoInfo);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            weituo.WeiTuoDataList.Insert(i, weituoInfo);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        weituo.WeiTuoDataList.Insert(i, weituoInfo);
                                                    }

                                                    break;
                                                }
                                            }
                                        }
                                        if (i == weituo.WeiTuoDataList.Count)
                                        {
                                            weituo.WeiTuoDataList.Add(weituoInfo);
                                        }
                                    }
                                    else
                                    {
                                        tmpWeituo = weituoInfo;
                                    }
                                }
                            }
                            else
                            {
                                // A strategy leg without any parent becomes a top-level row.
                                lock(WeiTuoDataList)
                                {
                                    WeiTuoDataList.Add(weituoInfo);
                                }
                            }
                        }
                        else
                        {
                            // Orders without a strategyId are appended below everything already
                            // listed.
                            lock(WeiTuoDataList)
                            {
                                WeiTuoDataList.Add(weituoInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception e2)
            {
                mainWin.logException(e2);
            }
        }

        /// <summary>
        /// Applies the main window's saved column visibility, order and widths to the outer grid,
        /// then reads the style settings from mainWin.fenggeInfo. Its colour strings are turned
        /// into brushes stored as window resources, and the row height, header height, font size
        /// and font family are set. A colour or font string the converters reject throws, and the
        /// settings after it are left unapplied.
        /// </summary>
        public void setDataGridDisplay()
        {
            try
            {
                mainWin.DataGrid_ColumnDisplay(mainWin.ColumnDisplayFile_WeiTuo, this.dataGrid_WeiTuo);
                mainWin.DataGrid_ColumnDisplayOrderAndWidth(mainWin.ColumnOrderFile_WeiTuo, mainWin.ColumnWidthFile_WeiTuo, this.dataGrid_WeiTuo);

                FengGeInfo t = mainWin.fenggeInfo;

                // Both the hangqing and the other colour sets are stored as resources, but only
                // the other line height, font and header style are applied to the grid.
                BrushConverter brushConvert = new BrushConverter();
                Brush hangqing_Font_Color_Data = (Brush)brushConvert.ConvertFromString(t.hangQing_Font_Color_Data);
                Brush hangqing_Back_Color_Data = (Brush)brushConvert.ConvertFromString(t.hangQing_BackColor_Data);
                Brush hangqing_Font_Color_Header = (Brush)brushConvert.ConvertFromString(t.hangQing_Font_Color_Header);
                Brush hangqing_Back_Color_Header = (Brush)brushConvert.ConvertFromString(t.hangQing_BackColor_Header);

                Brush other_Font_Color_Data = (Brush)brushConvert.ConvertFromString(t.other_Font_Color_Data);
                Brush other_Back_Color_Data = (Brush)brushConvert.ConvertFromString(t.other_BackColor_Data);
                Brush other_Font_Color_Header = (Brush)brushConvert.ConvertFromString(t.other_Font_Color_Header);
                Brush other_Back_Color_Header = (Brush)brushConvert.ConvertFromString(t.other_BackColor_Header);


                FontStyleConverter fontStyleConvert = new FontStyleConverter();
                FontWeightConverter fontWeightConvert = new FontWeightConverter();
                FontFamilyConverter fontFamilyConvert = new FontFamilyConverter();

                this.Resources["hangqing_Header_BackColor"] = hangqing_Back_Color_Header;
                this.Resources["hangqing_Header_FontColor"] = hangqing_Font_Color_Header;
                this.Resources["hangqing_Data_BackColor"] = hangqing_Back_Color_Data;
                this.Resources["hangqing_Data_FontColor"] = hangqing_Font_Color_Data;

                this.Resources["other_Header_BackColor"] = other_Back_Color_Header;
                this.Resources["other_Header_FontColor"] = other_Font_Color_Header;
                this.Resources["other_Data_BackColor"] = other_Back_Color_Data;
                this.Resources["other_Data_FontColor"] = other_Font_Color_Data;

                this.dataGrid_WeiTuo.RowHeight = Utils.PaseDouble(t.other_Line_Height);
                this.dataGrid_WeiTuo.ColumnHeaderHeight = Utils.PaseDouble(t.other_Line_Height);
                this.dataGrid_WeiTuo.FontSize = Utils.PaseDouble(t.other_Font_Size);
                this.dataGrid_WeiTuo.FontFamily = (FontFamily)fontFamilyConvert.ConvertFromString(t.other_Font_Name);
                // Bold is used only when the font type is exactly "Bold"; any other value gives
                // normal weight, and the style is always Normal.
                if (t.other_Font_Type.Equals("Bold"))
                {
                    this.dataGrid_WeiTuo.FontWeight = (FontWeight)fontWeightConvert.ConvertFromString(t.other_Font_Type);
                    this.dataGrid_WeiTuo.FontStyle = (FontStyle)fontStyleConvert.ConvertFromString("Normal");
                }
                else
                {
                    this.dataGrid_WeiTuo.FontWeight = (FontWeight)fontWeightConvert.ConvertFromString("Normal");
                    this.dataGrid_WeiTuo.FontStyle = (FontStyle)fontStyleConvert.ConvertFromString("Normal");
                }

                
                // Column headers take the Other_Header_Center style from this window's resources;
                // the cast yields null if that entry is not a Style.
                this.dataGrid_WeiTuo.ColumnHeaderStyle = this.Resources["Other_Header_Center"] as Style;
            }
            catch (Exception e2)
            {
                mainWin.logException(e2);
            }
        }

        /// <summary>
        /// Closing always reports a dialog result of true.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Loads the next page when the grid is scrolled to the bottom. With scrollStepNum 50 and
        /// 120 orders, 50 shown, reaching the bottom shows 100, then 120, after which nothing more
        /// is added.
        /// </summary>
        private void dataGrid_WeiTuo_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                bool isDisplayBefore = false;
                bool isDisplayAfter = false;
                ScrollViewer sw = e.OriginalSource as ScrollViewer;
                if (sw != null)
                {
                    // isDisplayBefore is true when the view is scrolled below the top.
                    if (sw.ScrollableHeight > 0 && sw.VerticalOffset > 0)
                    {
                        isDisplayBefore = true;
                    }
                    // isDisplayAfter is true only while content remains below the visible area;
                    // when nothing is scrollable it stays false, so any scroll change loads the
                    // next batch.
                    if (sw.ScrollableHeight > 0 && sw.VerticalOffset + sw.ViewportHeight < sw.ExtentHeight)
                    {
                        isDisplayAfter = true;
                    }
                    // Items are copied from WeiTuoDataList in order, so the display list stays a
                    // leading run of it.
                    if (!isDisplayAfter)
                    {
                        if (WeiTuoDataListDisplay != null && WeiTuoDataListDisplay.Count < WeiTuoDataList.Count)
                        {
                            int index = WeiTuoDataListDisplay.Count;
                            for (int i = index; i < WeiTuoDataList.Count; i++)
                            {
                                if (i < index + mainWin.scrollStepNum)
                                {
                                    WeiTuoDataListDisplay.Add(WeiTuoDataList[i]);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e2)
            {
                mainWin.logException(e2);
            }
        }
        

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Empties both indexes and both lists before querying again, so responses for the new
        /// query are merged from scratch; exceptions here are ignored.
        /// </summary>
        private void btn_fresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                weituoDataDic.Clear();
                weituoDataDicLocal.Clear();
                WeiTuoDataList.Clear();
                WeiTuoDataListDisplay.Clear();
                requestWeituoData();
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Raised for selection in a nested details grid; it only sets the flag that the outer
        /// grid's SelectionChanged handler checks.
        /// </summary>
        private void dataGrid_WeiTuoDetail_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                DataGrid dg = sender as DataGrid;
                if(dg.SelectedItem!=null)
                {
                    this.isWeiTuoDetailSelectChanged = true;
                }
            }
            catch(Exception e2)
            {
                mainWin.logException(e2);
            }
        }

        /// <summary>
        /// Restyles the nested grid whenever it loads a row; the event arguments are not used, so
        /// callers may pass null.
        /// </summary>
        private void dataGrid_WeiTuoDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                DataGrid dg = sender as DataGrid;
                setRowDetailDataGridStyle(dg);
            }
            catch(Exception e2)
            {
                mainWin.logException(e2);
            }
        }
        /// <summary>
        /// Gives a nested details grid the outer grid's visible columns, column order and widths
        /// and the same row height and font settings, so its columns line up with the outer grid. A
        /// null grid is ignored.
        /// </summary>
        public void setRowDetailDataGridStyle(DataGrid dg)
        {
            try
            {
                if (dg == null)
                    return;

                mainWin.DataGrid_ColumnDisplay(mainWin.ColumnDisplayFile_WeiTuo, dg);
                mainWin.setSameDetailColumnDisplayOrderAndWidth(this.dataGrid_WeiTuo, dg);

                FontStyleConverter fontStyleConvert = new FontStyleConverter();
                FontWeightConverter fontWeightConvert = new FontWeightConverter();
                FontFamilyConverter fontFamilyConvert = new FontFamilyConverter();

                dg.RowHeight = Utils.PaseDouble(mainWin.fenggeInfo.other_Line_Height);
                dg.ColumnHeaderHeight = Utils.PaseDouble(mainWin.fenggeInfo.other_Line_Height);
                dg.FontSize = Utils.PaseDouble(mainWin.fenggeInfo.other_Font_Size);
                dg.FontFamily = (FontFamily)fontFamilyConvert.ConvertFromString(mainWin.fenggeInfo.other_Font_Name);

                if (mainWin.fenggeInfo.other_Font_Type.Equals("Bold"))
                {
                    dg.FontWeight = (FontWeight)fontWeightConvert.ConvertFromString(mainWin.fenggeInfo.other_Font_Type);
                    dg.FontStyle = (FontStyle)fontStyleConvert.ConvertFromString("Normal");
                }
                else
                {
                    dg.FontWeight = (FontWeight)fontWeightConvert.ConvertFromString("Normal");
                    dg.FontStyle = (FontStyle)fontStyleConvert.ConvertFromString("Normal");
                }

                dg.ColumnHeaderStyle = this.Resources["Other_Header_Center"] as Style;
            }
            catch (Exception e2)
            {
                mainWin.logException(e2);
            }
        }

        /// <summary>
        /// Only rows bound to a WeiTuoInfo with a non-empty code set the flag; a row whose Item is
        /// not a WeiTuoInfo leaves it unchanged.
        /// </summary>
        private void DataGridRow_WeiTuoDetail_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow dgr = sender as DataGridRow;
                WeiTuoInfo tmpInfo = dgr.Item as WeiTuoInfo;
                if (tmpInfo != null && !Utils.isNull(tmpInfo.code))
                {
                    this.isWeiTuoDetailDoubleClick = true;
                }
            }
            catch(Exception e2)
            {
                mainWin.logException(e2);
            }

        }

        /// <summary>
        /// Toggles the row details of strategy orders. The order is taken from CurrentItem, or from
        /// the selected index when there is no current item. Only orders whose localNo starts with
        /// STRATEGY_ORDER_LOCALNO_START react; a null localNo throws and is logged.
        /// </summary>
        private void DataGridRow_WeiTuo_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                WeiTuoInfo tmpInfo = this.dataGrid_WeiTuo.CurrentItem as WeiTuoInfo;
                if (tmpInfo == null && this.dataGrid_WeiTuo.SelectedIndex != -1)
                {
                    tmpInfo = this.dataGrid_WeiTuo.Items[this.dataGrid_WeiTuo.SelectedIndex] as WeiTuoInfo;
                }
                if (tmpInfo != null && !Utils.isNull(tmpInfo.code))
                {
                    if(tmpInfo.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                    {
                        DataGridRow dgr = sender as DataGridRow;
                        if (dgr == null)
                            return;

                        // A double-click that came from the nested grid only clears the flag and
                        // keeps the details open; any other double-click on an expanded row
                        // collapses it.
                        if (dgr.DetailsVisibility == Visibility.Visible)
                        {
                            if (this.isWeiTuoDetailDoubleClick == true)
                            {
                                this.isWeiTuoDetailDoubleClick = false;
                            }
                            else
                            {
                                dgr.DetailsVisibility = Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            // Before expanding, the nested grid is looked up and styled through
                            // the LoadingRow handler; when it cannot be found yet, the style
                            // method returns at once.
                            DataGrid dg_info = mainWin.FindVisualChildByName<DataGrid>(dgr, "dataGrid_WeiTuoDetail");
                            this.dataGrid_WeiTuoDetail_LoadingRow(dg_info, null);

                            dgr.DetailsVisibility = Visibility.Visible;
                        }
                    }
                }
            }
            catch(Exception e2)
            {
                mainWin.logException(e2);
            }

        }

        /// <summary>
        /// Records the outer grid's selected index unless the change came from a nested grid, which
        /// is told apart by isWeiTuoDetailSelectChanged. Clearing the selection gives a null
        /// SelectedItem and is ignored.
        /// </summary>
        private void dataGrid_WeiTuo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.dataGrid_WeiTuo.SelectedItem != null)
                {
                    if (isWeiTuoDetailSelectChanged)
                    {
                        isWeiTuoDetailSelectChanged = false;
                    }
                    else
                    {
                        if (this.dataGrid_WeiTuo.SelectedIndex != weituoOldSelectedIndex)
                        {
                            weituoOldSelectedIndex = this.dataGrid_WeiTuo.SelectedIndex;
                        }
                    }
                }
            }
            catch(Exception e2)
            {
                mainWin.logException(e2);
            }
        }
        /// <summary>
        /// Clears the selection inside the nested details grid of the previously selected row. It
        /// expects weituoOldSelectedIndex to be a valid index into the outer grid's items; it acts
        /// only when that item is a strategy order and the recorded row is expanded.
        /// </summary>
        public void cancelSelectWeiTuoDetail()//取消子表选中
        {
            try
            {
                // The item at the old index is read from the grid; an index of -1 or out of range
                // throws and is logged.
                WeiTuoInfo oldWeiTuoInfo = this.dataGrid_WeiTuo.Items[weituoOldSelectedIndex] as WeiTuoInfo;
                if (oldWeiTuoInfo != null && oldWeiTuoInfo.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START) && weituoOldSelectedRow != null && weituoOldSelectedRow.DetailsVisibility == Visibility.Visible)
                {
                    DataGrid dg_info = mainWin.FindVisualChildByName<DataGrid>(this.weituoOldSelectedRow, "dataGrid_WeiTuoDetail");
                    if (dg_info != null && dg_info.SelectedIndex >= 0)
                    {
                        dg_info.SelectedIndex = -1;
                    }
                }
            }
            catch(Exception e2)
            {
                mainWin.logException(e2);
            }
        }

        /// <summary>
        /// A click whose original source is the grid's ScrollViewer, that is, not on a row, clears
        /// both the nested and the outer selection.
        /// </summary>
        private void dataGrid_WeiTuo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if(e.OriginalSource is ScrollViewer)
                {
                    if((e.Source as DataGrid).SelectedIndex>=0)
                    {
                        // The nested selection is cleared before the outer index and row are
                        // reset, because cancelSelectWeiTuoDetail reads them.
                        cancelSelectWeiTuoDetail();
                        (e.Source as DataGrid).SelectedIndex = -1;
                        weituoOldSelectedIndex = -1;
                        weituoOldSelectedRow = null;
                    }
                }
            }
            catch(Exception e2)
            {
                mainWin.logException(e2);
            }
        }

        /// <summary>
        /// When a row is selected while an earlier selection is recorded, the earlier row's nested
        /// selection is cleared and the new row is stored as weituoOldSelectedRow.
        /// </summary>
        private void DataGridRow_WeiTuo_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no earlier selection recorded, nothing is cleared and the row is not
                // stored.
                if (weituoOldSelectedIndex >= 0)
                {
                    cancelSelectWeiTuoDetail();
                    weituoOldSelectedRow = sender as DataGridRow;
                }
            }
            catch(Exception e2)
            {
                mainWin.logException(e2);
            }
        }
    }
}
