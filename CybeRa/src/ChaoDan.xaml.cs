/*
 * Drives a quick-order window for one contract, the row selected in the main window's quote grid.
 * It shows that contract's prices and position, places validated manual orders, and runs up to two
 * automatic conditions, one buy and one sell, that send an order when a watched price crosses a
 * level. A 500 ms timer copies prices, evaluates the conditions through do_triggerOrder,
 * triggerOrderByConditionInfo and do_auto_order, and refreshes the position through updateChicang.
 * Orders, stop-loss/take-profit records and positions live in MainWindow collections; this class
 * inserts into them and asks MainWindow to build, send and cancel. Window_Loaded must run first,
 * and the start button must build the condition objects before a tick can fire them.
 */
namespace CybeRa
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using CommonClassLib;
    using CommonFunction;
    using System.Windows.Forms;
    using System.Collections.ObjectModel;
    using CybeRa.bean;
    using System.Threading.Tasks;
    using System.Windows.Media.Animation;
    using CybeRa.common;
    using WpfPicture;
    using System.Threading;
    using ScrollBar = System.Windows.Controls.Primitives.ScrollBar;
    using ScrollEventArgs = System.Windows.Controls.Primitives.ScrollEventArgs;
    using TextBox = System.Windows.Controls.TextBox;
    using MouseEventArgs = System.Windows.Input.MouseEventArgs;

    public partial class ChaoDan : Window
    {
        /// <summary>
        /// The window works on one contract (stockInfo) and mirrors its position in chicangInfo;
        /// both are read on every timer tick, so they must be set before the refresh timer starts
        /// in Window_Loaded.
        /// </summary>
        public MainWindow mainWin;
        public StockInfo stockInfo;
        public ChiCangInfo chicangInfo;
        /// <summary>
        /// modalName and className go to ZDException together with the handler name, so errors
        /// logged that way identify this window. Only some handlers use that route; most of the
        /// others pass the exception to mainWin.logException instead.
        /// </summary>
        public string modalName = "CybeRa";
        public string className = "ChaoDan";
        /// <summary>
        /// The automatic buy side: autoBuyOrderInfo holds the condition built when the start button
        /// is pressed, canTriggerAutoBuyOrderFlag says checkAutoOrderData accepted the buy inputs,
        /// and oldBuyMarketPrice is the price seen on the previous tick, used to detect a crossing.
        /// </summary>
        public ConditionReqInfo autoBuyOrderInfo = null;
        public bool canTriggerAutoBuyOrderFlag = false;
        /// <summary>
        /// Zero means "no previous price yet"; the first non-zero tick only records the price and
        /// never fires an order.
        /// </summary>
        public decimal oldBuyMarketPrice = 0;
        /// <summary>
        /// The sell-side mirror of the three buy fields above. The start button builds
        /// autoSaleOrderInfo with buySale "2" once checkAutoOrderData has accepted the sell inputs.
        /// oldSaleMarketPrice is kept apart from the buy side's previous price, so each side
        /// detects its own crossing even when both watch the same market price.
        /// </summary>
        public ConditionReqInfo autoSaleOrderInfo = null;
        public bool canTriggerAutoSaleOrderFlag = false;
        public decimal oldSaleMarketPrice = 0;
        /// <summary>
        /// needTriggerAutoOrderFlag is the master switch read by the timer; the per-side flags
        /// below are cleared once that side has fired, so each side sends at most one order per
        /// start.
        /// </summary>
        public bool needTriggerAutoOrderFlag = false;
        public bool needTriggerAutoBuyOrderFlag = false;
        public bool needTriggerAutoSaleOrderFlag = false;
        /// <summary>
        /// Set around do_triggerOrder in the timer tick so a tick that arrives while an order is
        /// being built does not evaluate the conditions a second time.
        /// </summary>
        public bool isTriggeringAutoOrderFlag = false;
        /// <summary>
        /// True from a successful start until stop; while set, clear, the close-position buttons
        /// and a second start are ignored.
        /// </summary>
        public bool isStartAutoOrder = false;
        /// <summary>
        /// Both timers are Windows Forms timers, so their Tick handlers run on the UI thread and
        /// can touch controls directly.
        /// </summary>
        private System.Windows.Forms.Timer timerFreshData;
        /// <summary>
        /// This timer exists only while price following is on. checkBox_FollowPrice_Click creates
        /// it, and unchecking, clearData and Window_Closing stop it and set the field back to null.
        /// A null value therefore means following is off, and the field is re-created on the next
        /// check.
        /// </summary>
        private System.Windows.Forms.Timer timerFollowPrice;
        /// <summary>
        /// The constructor only builds the XAML tree. The owner link, contract, shared lists and
        /// timers are all set in Window_Loaded, so code that reads mainWin or stockInfo must not
        /// run before the window has loaded.
        /// </summary>
        public ChaoDan()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every Loaded event, but the setup inside the mainWin check only happens the
        /// first time, when mainWin is still null and is taken from Owner.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (mainWin == null)
            {
                // The window expects to be shown with a MainWindow as Owner; mainWin is
                // dereferenced right away.
                mainWin = this.Owner as MainWindow;
                // The order and stop-loss/take-profit lists live on MainWindow, so they survive
                // this window being closed and opened again; they are created only when missing.
                if (mainWin.WeiTuoDataList_chaodan == null)
                {
                    mainWin.WeiTuoDataList_chaodan = new ObservableCollection<WeiTuoInfo>();
                }
                if (mainWin.yingsunsetDataList_chaodan == null)
                {
                    mainWin.yingsunsetDataList_chaodan = new ObservableCollection<YingSunSetInfo>();
                }
                // The contract shown here is the row currently selected in the main quote grid,
                // read through its bound item.
                stockInfo = (mainWin.dataGrid_HangQing.Rows[mainWin.currSelectedContract].DataBoundItem as StockInfo);
                if (stockInfo != null)
                {
                    // The shared order list for this window is kept as is when it already belongs
                    // to the same contract; otherwise it is emptied and refilled from the
                    // all-orders list filtered by code.
                    bool isClearFlag = false;
                    // Example: the shared list holds orders for contract A and the window opens
                    // for contract B. The list is cleared and refilled with B's orders from
                    // WeiTuoDataList_chaodan_all. Opening for A again keeps the list exactly as it
                    // is, including any orders added since.
                    if (mainWin.WeiTuoDataList_chaodan.Count > 0)
                    {
                        // Only the first entry is compared, which relies on the list never holding
                        // more than one contract at a time.
                        if (stockInfo.code != mainWin.WeiTuoDataList_chaodan[0].code)
                        {
                            mainWin.WeiTuoDataList_chaodan.Clear();
                            isClearFlag = true;
                        }
                    }
                    else
                    {
                        // An empty list is also refilled, so orders placed for this contract in an
                        // earlier session reappear.
                        isClearFlag = true;
                    }
                    if (isClearFlag)
                    {
                        // The matches are added one at a time, so each addition raises its own
                        // change notification on the observable collection that the order grid is
                        // bound to.
                        List<WeiTuoInfo> tmpLsit = mainWin.WeiTuoDataList_chaodan_all.FindAll(p => p.code == stockInfo.code);
                        if (tmpLsit != null && tmpLsit.Count > 0)
                        {
                            foreach (WeiTuoInfo info in tmpLsit)
                            {
                                mainWin.WeiTuoDataList_chaodan.Add(info);
                            }
                        }
                    }
                    // The grid is bound to the shared collection itself, not to a copy. Later
                    // inserts from do_xiadan, do_auto_order and the market close button therefore
                    // show up without rebinding.
                    dataGrid_WeiTuo.ItemsSource = mainWin.WeiTuoDataList_chaodan;
                    TextBox_Heyue.Text = stockInfo.code;
                    textBox_name.Text = stockInfo.name;
                    // For contracts of the inner market the stop-loss and take-profit point fields
                    // are disabled, and the position comes from holdDataListInner instead of
                    // ChiCangDataList.
                    if (Utils.isInnerContractNew(stockInfo.jiaoyisuo))
                    {
                        textBox_stopLossDot.IsEnabled = false;
                        textBox_stopLossPrice.IsEnabled = false;
                        textBox_stopProfitDot.IsEnabled = false;
                        textBox_stopProfitPrice.IsEnabled = false;
                        label_stopLossDot.IsEnabled = false;
                        label_stopLossPrice.IsEnabled = false;
                        label_stopProfitDot.IsEnabled = false;
                        label_stopProfitPrice.IsEnabled = false;

                        scrollBar_stopLossDot.IsEnabled = false;
                        scrollBar_stopLossPrice.IsEnabled = false;
                        scrollBar_stopProfitDot.IsEnabled = false;
                        scrollBar_stopProfitPrice.IsEnabled = false;

                        // An inner-market position only supplies direction, quantity and cost to
                        // the boxes. chicangInfo is not set for these contracts and updateChicang
                        // returns before touching it, so the close-position buttons, which need
                        // chicangInfo, do nothing for them.
                        HoldInfoInner tmpInfo = mainWin.holdDataListInner.FirstOrDefault(p => p.code == stockInfo.code);
                        if (tmpInfo != null)
                        {
                            TextBox_HoldDerect.Text = tmpInfo.buySale;
                            textBox_HoldNum.Text = tmpInfo.holdNum.ToString();
                            textBox_OpenPrice.Text = tmpInfo.holdCost.ToString();
                        }
                    }
                    else
                    {
                        // For other contracts the matching position, if any, is remembered in
                        // chicangInfo and shown right away instead of waiting for the first tick.
                        ChiCangInfo tmpInfo = mainWin.ChiCangDataList.FirstOrDefault(p => p.code == stockInfo.code);
                        if (tmpInfo != null)
                        {
                            chicangInfo = tmpInfo;
                            updateChicang(tmpInfo);
                        }
                    }

                    // Theme colours are applied to the whole grid first; the bid and ask boxes are
                    // then recoloured so the red/green distinction is not overwritten.
                    Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                    Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);

                    textBox_buyPrice.Foreground= System.Windows.Media.Brushes.Red;
                    textBox_salePrice.Foreground = System.Windows.Media.Brushes.Green;
                }
            }
            // Refresh timer: every 500 ms it copies prices to the boxes, runs the automatic
            // condition check and refreshes the position.
            if (timerFreshData == null)
            {
                timerFreshData = new System.Windows.Forms.Timer();
                // The interval is in milliseconds, so the tick runs twice a second. The null check
                // around this block keeps a second Loaded event from creating a second timer with
                // a second Tick handler.
                timerFreshData.Interval = 500;
                timerFreshData.Enabled = true;
                timerFreshData.Tick += new EventHandler(timerFreshData_Tick);
                timerFreshData.Start();
            }
            // Forces the manual layout and runs the selection handlers once by hand, because those
            // handlers return early while IsLoaded is false and so did nothing while the XAML set
            // the initial selections.
            RadioButton_Manual.IsChecked = true;
            RadioButton_Manual_Click(null, null);
            // comboBox_OrderType sets the manual stop settings' extra-point boxes. The two YingSun
            // calls below do the same for the buy and sell automatic sides, which is why all four
            // handlers are called by hand here.
            comboBox_OrderType_SelectionChanged(null, null);
            // This runs checkBox_MarketPrice_Click, so the price box, the following controls and
            // the visible stop or trigger group all match the manual order type chosen in XAML.
            comboBox_OrderType_manual_SelectionChanged(null, null);
            comboBox_OrderTypeYingSun1_SelectionChanged(null, null);
            comboBox_OrderTypeYingSun2_SelectionChanged(null, null);
        }

        /// <summary>
        /// Price boxes are refreshed only while a contract is set; the automatic check runs only in
        /// automatic mode, after a start, and never re-entered.
        /// </summary>
        private void timerFreshData_Tick(object sender, EventArgs e)
        {
            try
            {
                if (stockInfo != null)
                {
                    // The three price strings are shown as stored on the contract. Unlike the
                    // automatic condition check, no getMarketHideData conversion is applied before
                    // display.
                    textBox_buyPrice.Text = stockInfo.buyPrice;
                    textBox_currPrice.Text = stockInfo.currPrice;
                    textBox_salePrice.Text = stockInfo.salePrice;
                    // IsChecked is a nullable bool. Comparing with true treats an undetermined
                    // state as unchecked, so automatic evaluation needs a definite check on the
                    // automatic radio button.
                    if (RadioButton_Auto.IsChecked == true && needTriggerAutoOrderFlag && !isTriggeringAutoOrderFlag)
                    {
                        // The guard is reset after do_triggerOrder returns; do_triggerOrder
                        // catches its own exceptions, so the reset line is always reached.
                        isTriggeringAutoOrderFlag = true;
                        do_triggerOrder();
                        isTriggeringAutoOrderFlag = false;
                    }
                }
                // Called even with chicangInfo null; updateChicang looks the position up again by
                // code, so a position opened after the window was loaded still appears (not for
                // inner-market contracts, whose boxes stay as filled at load).
                updateChicang(chicangInfo);
            }
            catch (Exception ex)
            {
                // Any failure in the tick is logged here and the timer itself keeps running, so
                // the next tick half a second later tries the price copy, the condition check and
                // the position refresh again.
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Each side is checked on its own; both may fire on the same tick if both conditions
        /// cross.
        /// </summary>
        public void do_triggerOrder()
        {
            try
            {
                // The buy condition is evaluated before the sell condition. When both cross on the
                // same tick, the buy order is built and its send task started before the sell
                // order is built.
                if (autoBuyOrderInfo != null)
                {
                    triggerOrderByConditionInfo(autoBuyOrderInfo);
                }
                if (autoSaleOrderInfo != null)
                {
                    triggerOrderByConditionInfo(autoSaleOrderInfo);
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Fires an order only when the watched price crosses the trigger level between two ticks,
        /// not merely when it is beyond the level.
        /// </summary>
        public void triggerOrderByConditionInfo(ConditionReqInfo autoOrderInfo)
        {
            try
            {
                if (autoOrderInfo == null)
                    return;
                // lastPrice is taken before any update below. The crossing test therefore compares
                // the stored previous price with this tick's price, even though the stored value
                // is overwritten before an order is sent.
                decimal lastPrice = 0;
                // buySale "1" is the buy side and "2" the sell side; each keeps its own previous
                // price.
                if (autoOrderInfo.buySale == "1")
                {
                    lastPrice = oldBuyMarketPrice;
                }
                else if (autoOrderInfo.buySale == "2")
                {
                    lastPrice = oldSaleMarketPrice;
                }
                decimal currentPrice = 0;
                // tjTriggerMethod "1" watches the last price, "2" the bid and "3" the ask,
                // matching the three entries of the trigger-method combo box.
                if (autoOrderInfo.tjTriggerMethod == "1")
                {
                    currentPrice = Utils.PaseDecimal(stockInfo.currPrice);
                }
                else if (autoOrderInfo.tjTriggerMethod == "2")
                {
                    // The bid and ask strings pass through getMarketHideData before parsing. The
                    // last-price branch above parses the raw string directly.
                    currentPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                }
                else if (autoOrderInfo.tjTriggerMethod == "3")
                {
                    currentPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                }
                // A missing or unparsable price gives 0, and the tick is skipped without touching
                // the stored previous price.
                if (currentPrice == 0)
                    return;
                // Once a side has fired its flag is off; the previous price keeps being updated
                // but nothing more is sent.
                if (autoOrderInfo.buySale == "1" && !needTriggerAutoBuyOrderFlag)
                {
                    oldBuyMarketPrice = currentPrice;
                    return;
                }
                if (autoOrderInfo.buySale == "2" && !needTriggerAutoSaleOrderFlag)
                {
                    oldSaleMarketPrice = currentPrice;
                    return;
                }
                // First usable tick after a start: record the price only. Without this a stored 0
                // would always be below the level and a ">=" condition would fire at once.
                if (autoOrderInfo.buySale == "1" && oldBuyMarketPrice == 0)
                {
                    oldBuyMarketPrice = currentPrice;
                    return;
                }
                if (autoOrderInfo.buySale == "2" && oldSaleMarketPrice == 0)
                {
                    oldSaleMarketPrice = currentPrice;
                    return;
                }
                // Example with level 100 and ">=": previous 99, now 100 fires; previous 100, now
                // 101 does not, because the previous price was already at the level. "<=" is the
                // mirror image.
                bool crossed;
                if (autoOrderInfo.tjTriggerCompare == "1")
                {
                    crossed = lastPrice < autoOrderInfo.tjTriggerPrice && currentPrice >= autoOrderInfo.tjTriggerPrice;
                }
                else if (autoOrderInfo.tjTriggerCompare == "2")
                {
                    // Mirror example for "2" with level 100: previous 100.5 and current 99 fires.
                    // Previous 100 and current 99 does not, because the previous price has to be
                    // strictly above the level before the drop.
                    crossed = lastPrice > autoOrderInfo.tjTriggerPrice && currentPrice <= autoOrderInfo.tjTriggerPrice;
                }
                else
                {
                    // An unknown compare code returns before the previous price is stored, so that
                    // side keeps its old previous price and can never fire.
                    return;
                }
                // The previous price is stored before the order is sent, so the next tick compares
                // against this tick's price whatever happens to the order.
                if (autoOrderInfo.buySale == "1")
                {
                    oldBuyMarketPrice = currentPrice;
                }
                else if (autoOrderInfo.buySale == "2")
                {
                    oldSaleMarketPrice = currentPrice;
                }
                if (crossed)
                {
                    // This runs on the UI thread inside the timer tick. do_auto_order builds the
                    // record and changes the lists there and hands only the network send to a
                    // task.
                    do_auto_order(autoOrderInfo);
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Builds an order record from the stored condition, registers it in all shared lists and
        /// sends it on a background task.
        /// </summary>
        public void do_auto_order(ConditionReqInfo autoOrderInfo)
        {
            try
            {
                // The contract's money decimal count is used to format every price and fee string
                // written into the order record below.
                int dotLength = mainWin.getMoneyDotLength(stockInfo);
                WeiTuoInfo info = new WeiTuoInfo();
                info.chaodanFlag = true;
                info.orderNo = "";
                info.triggerMethod = "无";
                info.triggerCondition = "无";
                info.triggerPrice = "0";
                info.triggerCancelFlag = "0";
                info.triggerCancelSeconds = "0";
                info.triggerReOrderFlag = "0";
                info.systemNo = "";
                // tradeType holds the same constant that manual orders use. The limit or market
                // choice of the condition is carried by priceType and orderType further down.
                info.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                info.code = stockInfo.code;
                info.name = stockInfo.name;
                info.currencyNo = stockInfo.currencyNo;
                info.currencyName = stockInfo.currencyName;
                info.tradeAddress = stockInfo.jiaoyisuo_name;
                info.jiaoyisuo_code = stockInfo.jiaoyisuo;
                // The local number ties the order to its stop-loss/take-profit record and to the
                // local order dictionary; it is also written back to the condition.
                info.localNo = mainWin.getLocalNo(stockInfo.jiaoyisuo);
                autoOrderInfo.tjLocalNo = info.localNo;
                // The record starts in the requested state with the matching status colour. It is
                // switched to the failed state below if sending is refused.
                info.status = Constants.TRADE_STATUS_YIQINGQIU;
                info.cellFontColor = Utils.getStatusColor(info.status);
                // tjOrderDirect is copied from buySale when the condition is built, so "1" always
                // means buy here.
                if (autoOrderInfo.tjOrderDirect == "1")
                {
                    info.buySale = Constants.TRADE_BUYSALE_BUY;
                }
                else
                {
                    info.buySale = Constants.TRADE_BUYSALE_SALE;
                }
                info.cellFontColor2 = Utils.getBuySaleFontColor(info.buySale);
                // tjOrderQuentity came from PaseInt of the side's quantity box when the condition
                // was built, after checkAutoOrderData had required a positive integer there.
                info.tradeNumber = autoOrderInfo.tjOrderQuentity.ToString();
                // tjOrderType "1" or "2" is also the price type code. getOrderTypeByCd turns it
                // into the order type name that is compared with the limit constant just below.
                info.orderType = Utils.getOrderTypeByCd(autoOrderInfo.tjOrderType);
                info.priceType = autoOrderInfo.tjOrderType;
                info.fillType = "1";
                // A price is only filled in for limit orders; market orders keep no trade price.
                if (info.orderType == Constants.TRADE_ORDERTYPE_LIMIT)
                {
                    info.tradePrice = Utils.getFormatMoney_DotLenOld(autoOrderInfo.tjOrderPrice.ToString(), dotLength);
                }
                // Automatic orders are fixed to day validity. Manual orders instead take the
                // displayed text of comboBox_Validity.
                info.validDate = Constants.VALIDATE_TODAY;
                // The header and data brushes are read through the contract's own mainWin
                // reference rather than this window's mainWin field.
                info.headerFontColor = stockInfo.mainWin.other_brush_font_header;
                info.headerBackColor = stockInfo.mainWin.other_brush_back_header;
                info.dataFontColor = stockInfo.mainWin.other_brush_font_data;
                info.dataBackColor = stockInfo.mainWin.other_brush_back_data;
                // A new order has no fills, so okNumber is "0" and the branch below picks the
                // normal data brush for every automatic order.
                info.okNumber = "0";
                if (info.okNumber.Equals("0"))
                {
                    info.cellFontColor4 = mainWin.other_brush_font_data;
                }
                else
                {
                    info.cellFontColor4 = Brushes.Red;
                }
                info.code2 = "";
                info.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", dotLength);
                info.toubao = mainWin.xiadanInfo.Normal_WeiTuo_Type;
                info.reduceType = "";
                info.xiadanUser = mainWin.currentUser;
                info.userId = mainWin.currentUser;
                info.chedanUser = "";
                info.chedanTime = "";
                info.stopAddPrice = "0";
                info.stopReducePrice = "0";
                info.shouxufei = Utils.getFormatMoney_DotLenOld("0", dotLength);
                // A stop-loss/take-profit record is only created when at least one of the two
                // point values was entered; the extra points are copied only together with their
                // point value.
                if (!Utils.isNull(autoOrderInfo.stopLossPrice) || !Utils.isNull(autoOrderInfo.stopProfitPrice))
                {
                    // The record shares localNo with the order. That is how do_cancel_for_pingcang
                    // finds it again when it cancels this window's opposite orders.
                    YingSunSetInfo ysinfo = new YingSunSetInfo();
                    ysinfo.contractNo = info.code;
                    ysinfo.localNo = info.localNo;
                    // orderType and triggerType are the 1-based codes stored at start: for the
                    // order type "1" is limit and "2" market, and the trigger type is the combo
                    // index plus one.
                    ysinfo.orderType = autoOrderInfo.orderType;
                    ysinfo.triggerType = autoOrderInfo.triggerType;
                    if (!Utils.isNull(autoOrderInfo.stopLossPrice))
                    {
                        ysinfo.stopLossPrice = autoOrderInfo.stopLossPrice;
                        if (!Utils.isNull(autoOrderInfo.stopLossDot))
                        {
                            ysinfo.stopLossDot = autoOrderInfo.stopLossDot;
                        }
                    }
                    if (!Utils.isNull(autoOrderInfo.stopProfitPrice))
                    {
                        ysinfo.stopProfitPrice = autoOrderInfo.stopProfitPrice;
                        if (!Utils.isNull(autoOrderInfo.stopProfitDot))
                        {
                            ysinfo.stopProfitDot = autoOrderInfo.stopProfitDot;
                        }
                    }
                    // The record is added before any connection check, so it stays in the list
                    // even when the order is refused just below.
                    mainWin.yingsunsetDataList_chaodan.Add(ysinfo);
                    // Copying the stop values back onto the order lets filledDataByWeituoInfo
                    // refill the manual stop inputs later from the selected order row.
                    info.stopLossDot = ysinfo.stopLossDot;
                    info.stopLossPrice = ysinfo.stopLossPrice;
                    info.stopProfitDot = ysinfo.stopProfitDot;
                    info.stopProfitPrice = ysinfo.stopProfitPrice;
                    info.yingsunOrderType = ysinfo.orderType;
                    info.yingsunTriggerType = ysinfo.triggerType;
                }
                // With a frozen user or no usable connection the record is marked failed and
                // nothing is sent; the side's flag stays set, so the next crossing will try again.
                if (mainWin.isUserFrozenFlag || mainWin.frontServerConnectionObj == null
                    || mainWin.frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_FAIL)
                {
                    // The refused record is marked failed and the method returns before any list
                    // or the local dictionary is touched, so it never appears in the order grids.
                    info.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                    info.cellFontColor = Utils.getStatusColor(info.status);
                    info.responseInfo = "该用户当前不能交易";
                    return;
                }
                // The side is switched off before sending, so the next tick cannot send a second
                // order while this one is still in flight.
                if (info.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    needTriggerAutoBuyOrderFlag = false;
                }
                else
                {
                    needTriggerAutoSaleOrderFlag = false;
                }
                // The network message is built from the finished record, including localNo and any
                // stop values, before the record is inserted into the lists.
                NetInfo net = mainWin.generateOrderInfoByWeituoInfo(info);
                // The list inserts are marshalled to the window's dispatcher because these
                // collections are bound to grids; index 0 puts the newest order on top.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // The same WeiTuoInfo object goes into all four lists, so they refer to one
                    // record rather than to copies of it.
                    mainWin.WeiTuoDataList_chaodan_all.Insert(0, info);
                    mainWin.WeiTuoDataList_chaodan.Insert(0, info);
                    mainWin.WeiTuoDataList.Insert(0, info);
                    mainWin.WeiTuoDataListDisplay.Insert(0, info);
                }));
                // TryAdd after ContainsKey keeps an existing entry for the same local number
                // instead of replacing it.
                if (!mainWin.weituoDataDicLocal.ContainsKey(info.localNo))
                {
                    mainWin.weituoDataDicLocal.TryAdd(info.localNo, info);
                }
                // Sending runs on a separate task so a slow connection does not block the timer
                // tick on the UI thread.
                Task sendTask = new Task(() => mainWin.SendData(net));
                // The task is started and not awaited. The method and the timer tick end while the
                // send runs, and any exception inside SendData happens outside this try block.
                sendTask.Start();
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Close raises Window_Closing, so the exit confirmation and the timer shutdown there also
        /// apply to this button.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Turns the colour strings of the main window's style settings into brushes and stores
        /// them under the resource keys used by DynamicResource in the XAML, then sets row height
        /// and font on the order grid.
        /// </summary>
        public void setDataGridDisplay() {
            try {
                FengGeInfo info = mainWin.fenggeInfo;
                // All eight brushes are converted before any resource is written. One colour
                // string that cannot be converted therefore leaves every resource and the grid
                // settings unchanged, and the error is logged.
                BrushConverter brushConverter = new BrushConverter();
                var hangqing_Font_Color_Data = (Brush)brushConverter.ConvertFromString(info.hangQing_Font_Color_Data);
                var hangqing_Back_Color_Data = (Brush)brushConverter.ConvertFromString(info.hangQing_BackColor_Data);
                var hangqing_Font_Color_Header = (Brush)brushConverter.ConvertFromString(info.hangQing_Font_Color_Header);
                var hangqing_Back_Color_Header = (Brush)brushConverter.ConvertFromString(info.hangQing_BackColor_Header);
                var other_Font_Color_Data = (Brush)brushConverter.ConvertFromString(info.other_Font_Color_Data);
                var other_Back_Color_Data = (Brush)brushConverter.ConvertFromString(info.other_BackColor_Data);
                var other_Font_Color_Header = (Brush)brushConverter.ConvertFromString(info.other_Font_Color_Header);
                var other_Back_Color_Header = (Brush)brushConverter.ConvertFromString(info.other_BackColor_Header);

                var fcv = new FontStyleConverter();
                var fwc = new FontWeightConverter();
                var ffc = new FontFamilyConverter();

                // Replacing entries in the window's resource dictionary updates every element that
                // refers to these keys through DynamicResource, without reloading the grid.
                Resources["hangqing_Header_BackColor"] = hangqing_Back_Color_Header;
                Resources["hangqing_Header_FontColor"] = hangqing_Font_Color_Header;

                Resources["hangqing_Data_BackColor"] = hangqing_Back_Color_Data;
                Resources["hangqing_Data_FontColor"] = hangqing_Font_Color_Data;

                Resources["other_Header_BackColor"] = other_Back_Color_Header;
                Resources["other_Header_FontColor"] = other_Font_Color_Header;

                Resources["other_Data_BackColor"] = other_Back_Color_Data;
                Resources["other_Data_FontColor"] = other_Font_Color_Data;

                // Row height and header height share the same line-height setting. The font size
                // and family come from the other-grid settings as well.
                dataGrid_WeiTuo.RowHeight = Utils.PaseDouble(info.other_Line_Height);
                dataGrid_WeiTuo.ColumnHeaderHeight = Utils.PaseDouble(info.other_Line_Height);
                dataGrid_WeiTuo.FontSize = Utils.PaseDouble(info.other_Font_Size);
                dataGrid_WeiTuo.FontFamily = (FontFamily)ffc.ConvertFromString(info.other_Font_Name);
                // Only "Bold" is honoured as a weight; any other value falls back to normal
                // weight, and style is always normal.
                if (info.other_Font_Type.Equals("Bold"))
                {
                    dataGrid_WeiTuo.FontWeight = (FontWeight)fwc.ConvertFromString(info.other_Font_Type);
                    dataGrid_WeiTuo.FontStyle = (FontStyle)fcv.ConvertFromString("Normal");
                }
                else {
                    dataGrid_WeiTuo.FontWeight = (FontWeight)fwc.ConvertFromString("Normal");
                    dataGrid_WeiTuo.FontStyle = (FontStyle)fcv.ConvertFromString("Normal");
                }
                // The header style is taken from this window's resources by key. The as cast gives
                // null if the entry is not a Style.
                dataGrid_WeiTuo.ColumnHeaderStyle = this.Resources["Other_Header_Center"] as Style;
            } catch (Exception ex) {
                // Errors here are written to the exception log directly, with a fixed tag, rather
                // than through logException.
                mainWin.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.ToString(), "setdatagriddisplay");
            }
        }

        /// <summary>
        /// This is a public entry that goes through the clear button's handler, so clearing is
        /// refused in the same way while automatic ordering runs.
        /// </summary>
        public void clearSetData()
        {
            Button_Clear_Click(null, null);
        }

        /// <summary>
        /// Clearing is refused while automatic ordering runs, so the inputs behind the running
        /// conditions stay as shown.
        /// </summary>
        private void Button_Clear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (isStartAutoOrder)
                    return;
                clearData();
            }
            catch (Exception ex)
            {
                new ZDException(ex, modalName, className, "Button_Clear_Click", LogLevel.SYSTEMERROR, mainWin.exceptionMsgLog, 0);
            }
        }

        /// <summary>
        /// Resets the manual stop-loss/take-profit inputs to their XAML defaults: market order type
        /// (index 1) and last-price trigger (index 0).
        /// </summary>
        public void clearYingsunSetData()
        {
            try
            {
                textBox_stopLossPrice.Text = "";
                textBox_stopProfitPrice.Text = "";
                textBox_stopLossDot.Text = "";
                textBox_stopProfitDot.Text = "";
                comboBox_OrderType.SelectedIndex = 1;
                comboBox_triggerType.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Resets the buy-side automatic stop inputs to the same defaults as the manual ones. When
        /// SelectedIndex actually changes, the YingSun1 selection handler runs and re-enables or
        /// empties the extra-point boxes.
        /// </summary>
        public void clearAutoYingsunSetData1()
        {
            try
            {
                textBox_stopLossPriceYingSun1.Text = "";
                textBox_stopProfitPriceYingSun1.Text = "";
                textBox_stopLossDotYingSun1.Text = "";
                textBox_stopProfitDotYingSun1.Text = "";
                comboBox_OrderTypeYingSun1.SelectedIndex = 1;
                comboBox_triggerTypeYingSun1.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// The sell-side counterpart of clearAutoYingsunSetData1. clearData calls it in automatic
        /// mode after resetting the sell trigger fields.
        /// </summary>
        public void clearAutoYingsunSetData2()
        {
            try
            {
                textBox_stopLossPriceYingSun2.Text = "";
                textBox_stopProfitPriceYingSun2.Text = "";
                textBox_stopLossDotYingSun2.Text = "";
                textBox_stopProfitDotYingSun2.Text = "";
                comboBox_OrderTypeYingSun2.SelectedIndex = 1;
                comboBox_triggerTypeYingSun2.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Clears only the inputs of the mode that is currently shown.
        /// </summary>
        public void clearData()
        {
            try
            {
                if (RadioButton_Manual.IsChecked == true)
                {
                    // Setting IsChecked in code does not raise Click. buy and sale are therefore
                    // set as a pair here rather than through buy_Click, and validate_buysale_Click
                    // is not run.
                    validate_buysale.IsChecked = true;
                    buy.IsChecked = true;
                    sale.IsChecked = false;
                    textBox_orderQuantity.Text = "";
                    textBox_JiaGe.Text = "";
                    // The price box and the following check box are enabled directly. Setting
                    // SelectedIndex 0 below raises the manual type handler when the index changes,
                    // and that handler recomputes these states for limit.
                    textBox_JiaGe.IsEnabled = true;
                    scrollBar_JiaGe.IsEnabled = true;
                    checkBox_FollowPrice.IsEnabled = true;
                    checkBox_FollowPrice.IsChecked = false;
                    comboBox_OrderType_manual.SelectedIndex = 0;
                    comboBox_Validity.SelectedIndex = 0;

                    clearYingsunSetData();

                    // Clearing also ends price following; the follow check box is unchecked just
                    // above, so the timer must stop with it.
                    if (timerFollowPrice != null)
                    {
                        timerFollowPrice.Stop();
                        timerFollowPrice = null;
                    }
                }
                else {
                    // Automatic mode resets both sides. The trigger method goes back to last price
                    // (index 0), the order type to limit (index 0), and the price and quantity
                    // boxes are emptied.
                    comboBox_TriggerMethod1.SelectedIndex = 0;
                    comboBox_Trigger_Compare1.SelectedIndex = 0;
                    textBox_Trigger_Price1.Text = "";
                    comboBox_OrderType_TiaoJian1.SelectedIndex = 0;
                    textBox_OrderPrice_TiaoJian1.Text = "";
                    textBox_OrderQuantity_TiaoJian1.Text = "";
                    clearAutoYingsunSetData1();

                    comboBox_TriggerMethod2.SelectedIndex = 0;
                    // The sell side defaults to "<=" (index 1), the buy side to ">=", matching the
                    // XAML.
                    comboBox_Trigger_Compare2.SelectedIndex = 1;
                    textBox_Trigger_Price2.Text = "";
                    comboBox_OrderType_TiaoJian2.SelectedIndex = 0;
                    textBox_OrderPrice_TiaoJian2.Text = "";
                    textBox_OrderQuantity_TiaoJian2.Text = "";
                    clearAutoYingsunSetData2();
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Shows a Windows Forms message box, which blocks until the user dismisses it.
        /// </summary>
        public void showMessage(string msg)
        {
            try
            {
                System.Windows.Forms.MessageBox.Show(msg);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Asks for confirmation before closing; cancelling keeps the window and its timers. The
        /// stronger warning is shown while automatic ordering is running.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The warning branch needs both the automatic radio button checked and a disabled
                // buy button. In every other state the plain exit confirmation is shown.
                if (RadioButton_Auto.IsChecked == true && !button_buy.IsEnabled)
                {
                    string msg = "您当前正处于条件自动下单状态，退出将停止触发自动下单。\r\n本公司不对这些风险承担责任。\r\n\r\n您确认要退出吗？";
                    // Button2 as default makes Cancel the default choice, so pressing Enter keeps
                    // the window open and closing needs an explicit OK.
                    if (System.Windows.Forms.MessageBox.Show(msg, "警告提示信息确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Setting Cancel keeps the window open and returns before the timer
                        // shutdown below, so both timers keep running.
                        e.Cancel = true;
                        return;
                    }
                }
                else
                {
                    if (System.Windows.Forms.MessageBox.Show("您确定要退出吗？", "关闭提示", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Information, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                // Both timers are stopped here; without this their ticks would keep running after
                // the window has closed.
                if (timerFollowPrice != null)
                {
                    timerFollowPrice.Stop();
                    timerFollowPrice = null;
                }
                if (timerFreshData != null)
                {
                    timerFreshData.Stop();
                    timerFreshData = null;
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_stopLossPrice_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                var scrollBar = sender as ScrollBar;
                // Stop-loss is entered in whole points, not as a price, so the box steps by 1.
                // checkData and checkAutoOrderData later require a positive integer here.
                Utils.textBoxIntValueChange(textBox_stopLossPrice, scrollBar, 1, false);
            }
            catch (Exception ex)
            {
                new ZDException(ex, modalName, className, "scrollBar_stopLossPrice_Scroll", LogLevel.SYSTEMERROR, mainWin.exceptionMsgLog, 0);
            }
        }

        private void scrollBar_stopProfitPrice_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                var scrollBar = sender as ScrollBar;
                Utils.textBoxIntValueChange(textBox_stopProfitPrice, scrollBar, 1, false);
            }
            catch (Exception ex)
            {
                new ZDException(ex, modalName, className, "scrollBar_stopProfitPrice_Scroll", LogLevel.SYSTEMERROR, mainWin.exceptionMsgLog, 0);
            }
        }

        /// <summary>
        /// Steps a price box by the contract's price tick. An empty box is first filled with the
        /// last price, or the previous settlement price when there is none, so scrolling starts
        /// near the market.
        /// </summary>
        private void scrollBar_Price_Scroll(ScrollBar scroll, TextBox textbox)
        {
            try
            {
                // These defaults are used when no contract is found for the code: a tick of 1, a
                // price of "0" and no decimals.
                String minPriceChange = "1";
                String currPrice = "0";
                string heyueType = "F";
                int dotLength = 0;
                // Nothing happens while the contract box is empty, so scrolling a price box before
                // a contract is set leaves it untouched.
                if (!Utils.isNull(TextBox_Heyue.Text))
                {
                    string code = TextBox_Heyue.Text;
                    StockInfo heyue = mainWin.getStockInfoByCode(code);
                    if (heyue != null)
                    {
                        minPriceChange = heyue.minPriceChange;
                        currPrice = heyue.currPrice;
                        heyueType = heyue.productType;
                        if (Utils.isNull(currPrice))
                        {
                            currPrice = heyue.oldTradePrice;
                        }
                        dotLength = heyue.dotLength;
                    }
                    // The box is filled before stepping, so the step below starts from the market
                    // price rather than from an empty string.
                    if (Utils.isNull(textbox.Text))
                    {
                        textbox.Text = Utils.getFormatMoney_DotLen(currPrice, dotLength);
                    }

                    if (!Utils.isNull(textbox.Text))
                    {
                        // The tick size is looked up again from the current text, since it can
                        // depend on the price level.
                        minPriceChange = Utils.getMinPriceChange(textbox.Text, heyue);
                    }
                    Utils.textBoxDoubleValueChange(textbox, scroll, Utils.PaseDecimal(minPriceChange), false, heyue);
                    // The stepped value is formatted again with the contract's decimal count, so
                    // it shows as many decimals as the market price.
                    textbox.Text = Utils.getFormatMoney_DotLen(textbox.Text, dotLength);
                }
            }
            catch (Exception ex)
            {
                new ZDException(ex, modalName, className, "scrollBar_Price_Scroll", LogLevel.SYSTEMERROR, mainWin.exceptionMsgLog, 0);
            }
        }

        /// <summary>
        /// The extra-point boxes pass true where the point boxes pass false; the same difference
        /// appears in the mouse-wheel handlers.
        /// </summary>
        private void scrollBar_stopLossDot_Scroll(object sender, ScrollEventArgs e)
        {
            var scrollBar = sender as ScrollBar;
            Utils.textBoxIntValueChange(textBox_stopLossDot, scrollBar, 1, true);
        }

        private void scrollBar_stopProfitDot_Scroll(object sender, ScrollEventArgs e)
        {
            var scrollBar = sender as ScrollBar;
            Utils.textBoxIntValueChange(textBox_stopProfitDot, scrollBar, 1, true);
        }

        /// <summary>
        /// The manual order quantity steps by one lot per scroll.
        /// </summary>
        private void scrollBar_orderQuantity_Scroll(object sender, ScrollEventArgs e)
        {
            var scrollBar = sender as ScrollBar;
            Utils.textBoxIntValueChange(textBox_orderQuantity, scrollBar, 1, false);
        }
        #region 止损止盈设置
        private void textBox_stopLossPrice_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_stopProfitPrice_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_OrderQuantity_YingSun_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, true);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_stopLossDot_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, true);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_stopProfitDot_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, true);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }
        #endregion
        /// <summary>
        /// The buy and sell radio buttons are kept mutually exclusive by hand in both click
        /// handlers.
        /// </summary>
        private void buy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Whatever state buy ends in, sale is set to the opposite, so exactly one of the
                // two directions is checked after each click.
                if (buy.IsChecked == true)
                {
                    sale.IsChecked = false;
                }
                else
                {
                    sale.IsChecked = true;
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void sale_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sale.IsChecked == true)
                {
                    buy.IsChecked = false;
                }
                else
                {
                    buy.IsChecked = true;
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Unchecking the buy/sell check box only disables the direction buttons; the buy and sell
        /// buttons still set the direction themselves.
        /// </summary>
        private void validate_buysale_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (validate_buysale.IsChecked == true)
                {
                    buy.IsEnabled = true;
                    sale.IsEnabled = true;
                    label_buySale.IsEnabled = true;
                }
                else
                {
                    buy.IsEnabled = false;
                    sale.IsEnabled = false;
                    label_buySale.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Shared by the order-type combo box and by auto-fill. Limit and stop-limit need a price
        /// and allow price following; market and stop-market disable all price inputs. Plain limit
        /// and market show the stop-loss/take-profit group, the two stop types show the trigger
        /// price group instead.
        /// </summary>
        private void checkBox_MarketPrice_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The handler is raised while the XAML sets SelectedIndex, before the window has
                // loaded; it returns then and is called again from Window_Loaded.
                if (!IsLoaded) return;
                // The selected item is read as a ComboBoxItem and its Content compared with the
                // order type constants, so the XAML item captions must equal those constants.
                if ((comboBox_OrderType_manual.SelectedItem as ComboBoxItem).Content.ToString() == Constants.TRADE_ORDERTYPE_LIMIT
                    || (comboBox_OrderType_manual.SelectedItem as ComboBoxItem).Content.ToString() == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                {
                    textBox_JiaGe.IsEnabled = true;
                    scrollBar_JiaGe.IsEnabled = true;
                    checkBox_FollowPrice.IsEnabled = true;
                    combobox_FllowPriceType.IsEnabled = true;
                    // Over-price needs following. Its check box is enabled only while following is
                    // checked, and its input is handled in the block below.
                    if (checkBox_FollowPrice.IsChecked == true)
                    {
                        checkBox_BeyondPrice.IsEnabled = true;
                    }
                    else
                    {
                        checkBox_BeyondPrice.IsEnabled = false;
                    }
                    // The over-price input follows its check box only while that check box itself
                    // is enabled.
                    if (checkBox_BeyondPrice.IsEnabled)
                    {
                        if (checkBox_BeyondPrice.IsChecked == true)
                        {
                            textBox_BeyondPrice.IsEnabled = true;
                            scrollBar_BeyondPrice.IsEnabled = true;
                        }
                        else
                        {
                            textBox_BeyondPrice.IsEnabled = false;
                            scrollBar_BeyondPrice.IsEnabled = false;
                        }
                    }
                    if ((comboBox_OrderType_manual.SelectedItem as ComboBoxItem).Content.ToString() == Constants.TRADE_ORDERTYPE_LIMIT)
                    {
                        groupbox_yingsunset.Visibility = Visibility.Visible;
                        groupbox_triggerPrice.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        groupbox_yingsunset.Visibility = Visibility.Collapsed;
                        groupbox_triggerPrice.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    // Market types lock every price-related control, including over-price,
                    // whatever state their check boxes are in.
                    textBox_JiaGe.IsEnabled = false;
                    scrollBar_JiaGe.IsEnabled = false;
                    checkBox_FollowPrice.IsEnabled = false;
                    combobox_FllowPriceType.IsEnabled = false;
                    checkBox_BeyondPrice.IsEnabled = false;
                    textBox_BeyondPrice.IsEnabled = false;
                    scrollBar_BeyondPrice.IsEnabled = false;
                    if ((comboBox_OrderType_manual.SelectedItem as ComboBoxItem).Content.ToString() == Constants.TRADE_ORDERTYPE_MARKET)
                    {
                        groupbox_yingsunset.Visibility = Visibility.Visible;
                        groupbox_triggerPrice.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        groupbox_yingsunset.Visibility = Visibility.Collapsed;
                        groupbox_triggerPrice.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Closes the whole position at market: first cancels this window's open orders in the
        /// opposite direction and its active stop records, then sends an opposite order for the
        /// full held quantity.
        /// </summary>
        private void button_pingcang_market_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Ignored while automatic ordering runs.
                if (isStartAutoOrder)
                    return;
                // This needs a remembered position and a positive quantity in the box.
                // updateChicang refreshes both from ChiCangDataList on every tick.
                if (chicangInfo != null && Utils.PaseInt(textBox_HoldNum.Text) > 0)
                {
                    ChiCangInfo selectedChiCangInfo = chicangInfo;
                    StockInfo sub = stockInfo;
                    int dotLength = mainWin.getMoneyDotLength(sub);
                    // isCanMakeOrder with true is the form that shows its own message on refusal.
                    // cancelAllWeiTuoData passes false after the first refusal to show only one
                    // message.
                    if (!mainWin.isCanMakeOrder(sub.jiaoyisuo, true))
                        return;

                    // LME and HKEX contracts are refused here before anything is cancelled.
                    if (selectedChiCangInfo.jiaoyisuo_code == "LME")
                    {
                        System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价单！");
                        return;
                    }
                    if (selectedChiCangInfo.jiaoyisuo_code == "HKEX")
                    {
                        System.Windows.Forms.MessageBox.Show("香港市场目前不支持下市价单！");
                        return;
                    }
                    // Cancelling comes first, so this window's opposite working orders and the
                    // matching active stop records are withdrawn before the close order is built
                    // and sent.
                    do_cancel_for_pingcang();
                    WeiTuoInfo newInfo = new WeiTuoInfo();
                    newInfo.orderNo = "";
                    newInfo.accountNo = selectedChiCangInfo.accountNo;
                    newInfo.triggerMethod = "无";
                    newInfo.triggerCondition = "无";
                    // The trigger price is formatted with the contract's decimals, while the fee
                    // uses the main window's money decimal count.
                    newInfo.triggerPrice = Utils.getFormatMoney_DotLenOld("0", dotLength);
                    newInfo.triggerCancelFlag = "0";
                    newInfo.triggerCancelSeconds = "0";
                    newInfo.triggerReOrderFlag = "0";
                    newInfo.stopAddPrice = "0";
                    newInfo.stopReducePrice = "0";
                    newInfo.shouxufei = Utils.getFormatMoney_DotLenOld("0", mainWin.moneyDotLen);
                    // localNo is left empty here. do_xiadan and do_auto_order instead take a
                    // number from getLocalNo before the order is registered.
                    newInfo.localNo = "";
                    newInfo.systemNo = "";
                    newInfo.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                    newInfo.addReduce = "";
                    // A long position is closed with a sell for the whole buy quantity, a short
                    // one with a buy for the whole sell quantity.
                    if (selectedChiCangInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        newInfo.buySale = Constants.TRADE_BUYSALE_SALE;
                        // Example: a long position whose totalHoldBuyNumber is "3" is closed by a
                        // sell order for 3.
                        newInfo.tradeNumber = selectedChiCangInfo.totalHoldBuyNumber;
                    }
                    else
                    {
                        newInfo.buySale = Constants.TRADE_BUYSALE_BUY;
                        newInfo.tradeNumber = selectedChiCangInfo.totalHoldSaleNumber;
                    }
                    newInfo.status = Constants.TRADE_STATUS_YIQINGQIU;
                    newInfo.cellFontColor = Utils.getStatusColor(newInfo.status);
                    newInfo.cellFontColor2 = Utils.getBuySaleFontColor(newInfo.buySale);
                    newInfo.code = selectedChiCangInfo.code;
                    newInfo.currencyName = selectedChiCangInfo.currencyName;
                    newInfo.currencyNo = selectedChiCangInfo.currencyNo;
                    newInfo.dataBackColor = mainWin.other_brush_back_data;
                    newInfo.dataFontColor = mainWin.other_brush_font_data;
                    // Unlike the other order builders in this window, this record carries the
                    // current date and an account number taken from the position.
                    newInfo.date = Utils.getCurrentDate();
                    newInfo.fillType = "1";
                    // The header brushes here come from brush_back_header and brush_font_header,
                    // where the other builders use the other_ header brushes.
                    newInfo.headerBackColor = mainWin.brush_back_header;
                    newInfo.headerFontColor = mainWin.brush_font_header;
                    newInfo.htsType = "0";
                    newInfo.jiaoyisuo_code = selectedChiCangInfo.jiaoyisuo_code;
                    newInfo.name = selectedChiCangInfo.name;
                    newInfo.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", dotLength);
                    newInfo.okNumber = "0";
                    // Price type "2" is the market code used throughout this file.
                    newInfo.priceType = "2";
                    newInfo.orderType = Utils.getOrderTypeByCd(newInfo.priceType);
                    newInfo.toubao = mainWin.xiadanInfo.Normal_WeiTuo_Type;
                    newInfo.tradeAccountNo = selectedChiCangInfo.accountNo;
                    newInfo.tradeAddress = selectedChiCangInfo.tradeAddress;
                    newInfo.userId = mainWin.currentUser;
                    // Validity comes from getValidateByCode("1") rather than from a combo box.
                    newInfo.validDate = Utils.getValidateByCode("1");
                    newInfo.xiadanUser = mainWin.currentUser;

                    // The order is handed to the main window for sending and added only to this
                    // window's two lists; do_XiaDan is left to register it anywhere else.
                    mainWin.do_XiaDan(newInfo, sub, false, false, 0);
                    mainWin.WeiTuoDataList_chaodan_all.Insert(0, newInfo);
                    mainWin.WeiTuoDataList_chaodan.Insert(0, newInfo);
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }
        #region 手动下单
        private void textBox_JiaGe_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Keyboard focus and mouse capture both call weiTuo_Price_Focus with the user's
            // price-position setting, so tabbing and clicking into the price box behave alike.
            mainWin.weiTuo_Price_Focus(sender as System.Windows.Controls.TextBox, mainWin.xiadanInfo.Normal_Price_Position);
        }

        private void textBox_JiaGe_GotMouseCapture(object sender, MouseEventArgs e)
        {
            mainWin.weiTuo_Price_Focus(sender as System.Windows.Controls.TextBox, mainWin.xiadanInfo.Normal_Price_Position);
        }

        private void textBox_JiaGe_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // The wheel step is delegated to the main window together with the text of the
                // contract box, which Window_Loaded filled with the contract code.
                mainWin.textBox_MouseWheel_Decimal(sender, e, TextBox_Heyue.Text);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_JiaGe_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                mainWin.scrollBar_Scroll_Decimal(sender, e, textBox_JiaGe, TextBox_Heyue.Text);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Checking starts a one-second timer that copies the chosen market price into the price
        /// box; the over-price input is available only while following.
        /// </summary>
        private void checkBox_FollowPrice_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (checkBox_FollowPrice.IsChecked == true)
                {
                    // The null check keeps repeated checks from stacking timers. A Windows Forms
                    // timer ticks for the first time after one interval, so the price box is first
                    // filled one second after checking.
                    if (timerFollowPrice == null)
                    {
                        timerFollowPrice = new System.Windows.Forms.Timer();
                        timerFollowPrice.Interval = 1000;
                        timerFollowPrice.Enabled = true;
                        timerFollowPrice.Tick += new EventHandler(setFollowPrice);
                        timerFollowPrice.Start();
                    }
                    checkBox_BeyondPrice.IsEnabled = true;
                    if (checkBox_BeyondPrice.IsChecked==true)
                    {
                        textBox_BeyondPrice.IsEnabled = true;
                        scrollBar_BeyondPrice.IsEnabled = true;
                    }
                    else
                    {
                        textBox_BeyondPrice.IsEnabled = false;
                        scrollBar_BeyondPrice.IsEnabled = false;
                    }
                }
                else
                {
                    // Here the timer is disposed as well as stopped. clearData and Window_Closing
                    // only stop it and drop the reference.
                    timerFollowPrice.Stop();
                    timerFollowPrice.Dispose();
                    timerFollowPrice = null;
                    checkBox_BeyondPrice.IsEnabled = false;
                    textBox_BeyondPrice.IsEnabled = false;
                    scrollBar_BeyondPrice.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Prices are copied only for limit (index 0) and stop-limit (index 2); for the market
        /// types the price box is disabled and left untouched.
        /// </summary>
        private void setFollowPrice(object sender, EventArgs e)
        {
            try
            {
                if (stockInfo != null && (comboBox_OrderType_manual.SelectedIndex == 0 || comboBox_OrderType_manual.SelectedIndex == 2))
                {
                    // Follow type index 0 copies the last price, 1 the bid and 2 the ask. Any
                    // other index leaves the price box unchanged.
                    if (combobox_FllowPriceType.SelectedIndex == 0)
                    {
                        // Each tick overwrites the price box, so a price typed by hand lasts at
                        // most one second while following is on.
                        textBox_JiaGe.Text = Utils.getMarketHideData(stockInfo.currPrice);
                    }
                    else if (combobox_FllowPriceType.SelectedIndex == 1)
                    {
                        textBox_JiaGe.Text = Utils.getMarketHideData(stockInfo.buyPrice);
                    }
                    else if (combobox_FllowPriceType.SelectedIndex == 2)
                    {
                        textBox_JiaGe.Text = Utils.getMarketHideData(stockInfo.salePrice);
                    }
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// In manual mode this places a buy order; in automatic mode the same button starts the
        /// conditions.
        /// </summary>
        private void Button_buy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The exchange check runs for both modes, so starting automatic ordering is also
                // refused on an exchange where orders are not allowed.
                if (!mainWin.isCanMakeOrder(stockInfo.jiaoyisuo, true))
                    return;

                if (RadioButton_Manual.IsChecked == true)
                {
                    // checkData shows its own message and moves focus on failure, so nothing more
                    // is done here when it returns false.
                    if (checkData(Constants.TRADE_BUYSALE_BUY))
                    {
                        do_xiadan(Constants.TRADE_BUYSALE_BUY);
                    }
                }
                else
                {
                    // A second start while running is ignored, so the condition objects are built
                    // only once per start.
                    if (isStartAutoOrder)
                        return;
                    // checkAutoOrderData clears and then sets the per-side accept flags that the
                    // two blocks below read to decide which condition objects to build.
                    if (checkAutoOrderData())
                    {
                        // Only sides that checkAutoOrderData accepted get a condition object; a
                        // side left empty stays null and is never evaluated.
                        isStartAutoOrder = true;
                        needTriggerAutoOrderFlag = true;
                        // The null test keeps an existing condition object. Stop sets both objects
                        // back to null, so each new start builds them again from the current
                        // inputs.
                        if (autoBuyOrderInfo == null && canTriggerAutoBuyOrderFlag)
                        {

                            autoBuyOrderInfo = new ConditionReqInfo();
                            autoBuyOrderInfo.buySale = "1";
                            autoBuyOrderInfo.closeFlag = "1";
                            autoBuyOrderInfo.contractNo = stockInfo.code;
                            autoBuyOrderInfo.exchangeNo = stockInfo.jiaoyisuo;
                            // Automatic conditions are always day-only and non-permanent.
                            autoBuyOrderInfo.isPermanent = "0";
                            // Order type "1" is limit and "2" market, from the combo box index.
                            if (comboBox_OrderTypeYingSun1.SelectedIndex == 0)
                            {
                                autoBuyOrderInfo.orderType = "1";
                            }
                            else
                            {
                                autoBuyOrderInfo.orderType = "2";
                            }
                            // The stop boxes are stored as raw text. do_auto_order treats an empty
                            // value as not set through Utils.isNull.
                            autoBuyOrderInfo.stopLossDot = textBox_stopLossDotYingSun1.Text;
                            autoBuyOrderInfo.stopLossPrice = textBox_stopLossPriceYingSun1.Text;
                            autoBuyOrderInfo.stopProfitDot = textBox_stopProfitDotYingSun1.Text;
                            autoBuyOrderInfo.stopProfitPrice = textBox_stopProfitPriceYingSun1.Text;
                            autoBuyOrderInfo.tjOrderDirect = autoBuyOrderInfo.buySale;
                            // For a market condition, the price box was emptied by its selection
                            // handler. do_auto_order reads tjOrderPrice only for limit orders.
                            autoBuyOrderInfo.tjOrderPrice = Utils.PaseDecimal(textBox_OrderPrice_TiaoJian1.Text);
                            autoBuyOrderInfo.tjOrderQuentity = Utils.PaseInt(textBox_OrderQuantity_TiaoJian1.Text);
                            if (comboBox_OrderType_TiaoJian1.SelectedIndex == 0)
                            {
                                autoBuyOrderInfo.tjOrderType = "1";
                            }
                            else
                            {
                                autoBuyOrderInfo.tjOrderType = "2";
                            }
                            autoBuyOrderInfo.tjOrderValidate = "1";
                            // Compare "1" is ">=" and "2" is "<=", matching the combo box order.
                            if (comboBox_Trigger_Compare1.SelectedIndex == 0)
                            {
                                autoBuyOrderInfo.tjTriggerCompare = "1";
                            }
                            else
                            {
                                autoBuyOrderInfo.tjTriggerCompare = "2";
                            }
                            if (comboBox_TriggerMethod1.SelectedIndex == 0)
                            {
                                autoBuyOrderInfo.tjTriggerMethod = "1";
                            }
                            else if (comboBox_TriggerMethod1.SelectedIndex == 1)
                            {
                                autoBuyOrderInfo.tjTriggerMethod = "2";
                            }
                            else if (comboBox_TriggerMethod1.SelectedIndex == 2)
                            {
                                autoBuyOrderInfo.tjTriggerMethod = "3";
                            }
                            // The trigger level is parsed once at start. The box is disabled until
                            // stop, so it cannot differ from the stored level while the condition
                            // runs.
                            autoBuyOrderInfo.tjTriggerPrice = Utils.PaseDecimal(textBox_Trigger_Price1.Text);
                            autoBuyOrderInfo.traceFlag = "0";
                            // triggerType uses the same coding as the manual stop settings, the
                            // combo index plus one, so index 0 becomes "1".
                            if (comboBox_triggerTypeYingSun1.SelectedIndex == 0)
                            {
                                autoBuyOrderInfo.triggerType = "1";
                            }
                            else if (comboBox_triggerTypeYingSun1.SelectedIndex == 1)
                            {
                                autoBuyOrderInfo.triggerType = "2";
                            }
                            else if (comboBox_triggerTypeYingSun1.SelectedIndex == 2)
                            {
                                autoBuyOrderInfo.triggerType = "3";
                            }
                            // Turning the side on here, together with oldBuyMarketPrice, decides
                            // when the first crossing can be seen.
                            needTriggerAutoBuyOrderFlag = true;
                        }
                        if (autoSaleOrderInfo == null && canTriggerAutoSaleOrderFlag)
                        {
                            autoSaleOrderInfo = new ConditionReqInfo();
                            // The sell side uses the same mappings as the buy block, reads the
                            // controls ending in 2, and turns on needTriggerAutoSaleOrderFlag at
                            // the end.
                            autoSaleOrderInfo.buySale = "2";
                            autoSaleOrderInfo.closeFlag = "1";
                            autoSaleOrderInfo.contractNo = stockInfo.code;
                            autoSaleOrderInfo.exchangeNo = stockInfo.jiaoyisuo;
                            autoSaleOrderInfo.isPermanent = "0";
                            if (comboBox_OrderTypeYingSun2.SelectedIndex == 0)
                            {
                                autoSaleOrderInfo.orderType = "1";
                            }
                            else
                            {
                                autoSaleOrderInfo.orderType = "2";
                            }
                            autoSaleOrderInfo.stopLossDot = textBox_stopLossDotYingSun2.Text;
                            autoSaleOrderInfo.stopLossPrice = textBox_stopLossPriceYingSun2.Text;
                            autoSaleOrderInfo.stopProfitDot = textBox_stopProfitDotYingSun2.Text;
                            autoSaleOrderInfo.stopProfitPrice = textBox_stopProfitPriceYingSun2.Text;
                            autoSaleOrderInfo.tjOrderDirect = autoSaleOrderInfo.buySale;
                            autoSaleOrderInfo.tjOrderPrice = Utils.PaseDecimal(textBox_OrderPrice_TiaoJian2.Text);
                            autoSaleOrderInfo.tjOrderQuentity = Utils.PaseInt(textBox_OrderQuantity_TiaoJian2.Text);
                            if (comboBox_OrderType_TiaoJian2.SelectedIndex == 0)
                            {
                                autoSaleOrderInfo.tjOrderType = "1";
                            }
                            else
                            {
                                autoSaleOrderInfo.tjOrderType = "2";
                            }
                            autoSaleOrderInfo.tjOrderValidate = "1";
                            if (comboBox_Trigger_Compare2.SelectedIndex == 0)
                            {
                                autoSaleOrderInfo.tjTriggerCompare = "1";
                            }
                            else
                            {
                                autoSaleOrderInfo.tjTriggerCompare = "2";
                            }
                            if (comboBox_TriggerMethod2.SelectedIndex == 0)
                            {
                                autoSaleOrderInfo.tjTriggerMethod = "1";
                            }
                            else if (comboBox_TriggerMethod2.SelectedIndex == 1)
                            {
                                autoSaleOrderInfo.tjTriggerMethod = "2";
                            }
                            else if (comboBox_TriggerMethod2.SelectedIndex == 2)
                            {
                                autoSaleOrderInfo.tjTriggerMethod = "3";
                            }
                            autoSaleOrderInfo.tjTriggerPrice = Utils.PaseDecimal(textBox_Trigger_Price2.Text);
                            autoSaleOrderInfo.traceFlag = "0";
                            if (comboBox_triggerTypeYingSun2.SelectedIndex == 0)
                            {
                                autoSaleOrderInfo.triggerType = "1";
                            }
                            else if (comboBox_triggerTypeYingSun2.SelectedIndex == 1)
                            {
                                autoSaleOrderInfo.triggerType = "2";
                            }
                            else if (comboBox_triggerTypeYingSun2.SelectedIndex == 2)
                            {
                                autoSaleOrderInfo.triggerType = "3";
                            }
                            needTriggerAutoSaleOrderFlag = true;
                        }
                        // The sell button stays usable as the stop button; every condition input
                        // is locked so the screen matches the stored conditions.
                        button_sale.IsEnabled = true;
                        label_hint.Visibility = Visibility.Visible;
                        // Locking both mode buttons keeps the window in automatic mode until stop,
                        // so the manual panel cannot be shown while conditions are armed.
                        RadioButton_Auto.IsEnabled = false;
                        RadioButton_Manual.IsEnabled = false;

                        comboBox_TriggerMethod1.IsEnabled = false;
                        comboBox_Trigger_Compare1.IsEnabled = false;
                        textBox_Trigger_Price1.IsEnabled = false;
                        scrollBar_Trigger_Price1.IsEnabled = false;

                        comboBox_OrderType_TiaoJian1.IsEnabled = false;
                        textBox_OrderPrice_TiaoJian1.IsEnabled = false;
                        scrollBar_OrderPrice_TiaoJian1.IsEnabled = false;
                        textBox_OrderQuantity_TiaoJian1.IsEnabled = false;
                        scrollBar_OrderQuantity_TiaoJian1.IsEnabled = false;
                        comboBox_triggerTypeYingSun1.IsEnabled = false;
                        comboBox_OrderTypeYingSun1.IsEnabled = false;
                        textBox_stopLossDotYingSun1.IsEnabled = false;
                        textBox_stopLossPriceYingSun1.IsEnabled = false;
                        textBox_stopProfitDotYingSun1.IsEnabled = false;
                        textBox_stopProfitPriceYingSun1.IsEnabled = false;
                        scrollBar_stopLossDotYingSun1.IsEnabled = false;
                        scrollBar_stopLossPriceYingSun1.IsEnabled = false;
                        scrollBar_stopProfitDotYingSun1.IsEnabled = false;
                        scrollBar_stopProfitPriceYingSun1.IsEnabled = false;

                        comboBox_TriggerMethod2.IsEnabled = false;
                        comboBox_Trigger_Compare2.IsEnabled = false;
                        textBox_Trigger_Price2.IsEnabled = false;
                        scrollBar_Trigger_Price2.IsEnabled = false;

                        comboBox_OrderType_TiaoJian2.IsEnabled = false;
                        textBox_OrderPrice_TiaoJian2.IsEnabled = false;
                        scrollBar_OrderPrice_TiaoJian2.IsEnabled = false;
                        textBox_OrderQuantity_TiaoJian2.IsEnabled = false;
                        scrollBar_OrderQuantity_TiaoJian2.IsEnabled = false;
                        comboBox_triggerTypeYingSun2.IsEnabled = false;
                        comboBox_OrderTypeYingSun2.IsEnabled = false;
                        textBox_stopLossDotYingSun2.IsEnabled = false;
                        textBox_stopLossPriceYingSun2.IsEnabled = false;
                        textBox_stopProfitDotYingSun2.IsEnabled = false;
                        textBox_stopProfitPriceYingSun2.IsEnabled = false;
                        scrollBar_stopLossDotYingSun2.IsEnabled = false;
                        scrollBar_stopLossPriceYingSun2.IsEnabled = false;
                        scrollBar_stopProfitDotYingSun2.IsEnabled = false;
                        scrollBar_stopProfitPriceYingSun2.IsEnabled = false;

                        // Disabling only stops the user from toggling auto-fill. Its checked state
                        // still decides whether selecting an order row fills the manual inputs.
                        checkbox_autoFill.IsEnabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }

        }

        /// <summary>
        /// In manual mode this places a sell order; in automatic mode it stops the conditions and
        /// unlocks the inputs.
        /// </summary>
        private void Button_sale_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The exchange check comes first in this handler too, so on an exchange where
                // orders are refused, this button cannot stop a running condition either.
                if (!mainWin.isCanMakeOrder(stockInfo.jiaoyisuo, true))
                    return;

                if (RadioButton_Manual.IsChecked == true)
                {
                    if (checkData(Constants.TRADE_BUYSALE_SALE))
                    {
                        do_xiadan(Constants.TRADE_BUYSALE_SALE);
                    }
                }
                else
                {
                    // Stop is ignored unless a start has succeeded, so a second press after
                    // stopping changes nothing.
                    if (!isStartAutoOrder)
                        return;
                    isStartAutoOrder = false;
                    needTriggerAutoOrderFlag = false;

                    // Dropping both condition objects and clearing all flags and previous prices
                    // means a later start rebuilds everything from the current inputs.
                    autoBuyOrderInfo = null;
                    autoSaleOrderInfo = null;
                    canTriggerAutoBuyOrderFlag = false;
                    canTriggerAutoSaleOrderFlag = false;
                    // With the previous prices back at 0, the next start needs one tick to record
                    // a price before any crossing can count.
                    oldBuyMarketPrice = 0;
                    oldSaleMarketPrice = 0;

                    needTriggerAutoBuyOrderFlag = false;
                    needTriggerAutoSaleOrderFlag = false;

                    // Re-enabling restores every control that start locked, and also the clear and
                    // close-position buttons.
                    button_buy.IsEnabled = true;
                    button_Clear.IsEnabled = true;
                    button_pingcang_market.IsEnabled = true;
                    button_pingcang_duijia.IsEnabled = true;
                    label_hint.Visibility = Visibility.Hidden;
                    RadioButton_Auto.IsEnabled = true;
                    RadioButton_Manual.IsEnabled = true;

                    comboBox_TriggerMethod1.IsEnabled = true;
                    comboBox_Trigger_Compare1.IsEnabled = true;
                    textBox_Trigger_Price1.IsEnabled = true;
                    scrollBar_Trigger_Price1.IsEnabled = true;

                    comboBox_OrderType_TiaoJian1.IsEnabled = true;
                    textBox_OrderPrice_TiaoJian1.IsEnabled = true;
                    scrollBar_OrderPrice_TiaoJian1.IsEnabled = true;
                    textBox_OrderQuantity_TiaoJian1.IsEnabled = true;
                    scrollBar_OrderQuantity_TiaoJian1.IsEnabled = true;
                    comboBox_triggerTypeYingSun1.IsEnabled = true;
                    comboBox_OrderTypeYingSun1.IsEnabled = true;
                    textBox_stopLossDotYingSun1.IsEnabled = true;
                    textBox_stopLossPriceYingSun1.IsEnabled = true;
                    textBox_stopProfitDotYingSun1.IsEnabled = true;
                    textBox_stopProfitPriceYingSun1.IsEnabled = true;
                    scrollBar_stopLossDotYingSun1.IsEnabled = true;
                    scrollBar_stopLossPriceYingSun1.IsEnabled = true;
                    scrollBar_stopProfitDotYingSun1.IsEnabled = true;
                    scrollBar_stopProfitPriceYingSun1.IsEnabled = true;

                    comboBox_TriggerMethod2.IsEnabled = true;
                    comboBox_Trigger_Compare2.IsEnabled = true;
                    textBox_Trigger_Price2.IsEnabled = true;
                    scrollBar_Trigger_Price2.IsEnabled = true;

                    comboBox_OrderType_TiaoJian2.IsEnabled = true;
                    textBox_OrderPrice_TiaoJian2.IsEnabled = true;
                    scrollBar_OrderPrice_TiaoJian2.IsEnabled = true;
                    textBox_OrderQuantity_TiaoJian2.IsEnabled = true;
                    scrollBar_OrderQuantity_TiaoJian2.IsEnabled = true;
                    comboBox_triggerTypeYingSun2.IsEnabled = true;
                    comboBox_OrderTypeYingSun2.IsEnabled = true;
                    textBox_stopLossDotYingSun2.IsEnabled = true;
                    textBox_stopLossPriceYingSun2.IsEnabled = true;
                    textBox_stopProfitDotYingSun2.IsEnabled = true;
                    textBox_stopProfitPriceYingSun2.IsEnabled = true;
                    scrollBar_stopLossDotYingSun2.IsEnabled = true;
                    scrollBar_stopLossPriceYingSun2.IsEnabled = true;
                    scrollBar_stopProfitDotYingSun2.IsEnabled = true;
                    scrollBar_stopProfitPriceYingSun2.IsEnabled = true;

                    // Re-running the order-type handlers restores the enabled state of the
                    // extra-point boxes, which depends on limit versus market.
                    comboBox_OrderTypeYingSun1_SelectionChanged(null,null);
                    comboBox_OrderTypeYingSun2_SelectionChanged(null,null);

                    checkbox_autoFill.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void DataGridRow_WeiTuo_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Double-clicking a working order (queued or partly filled) cancels it, except while
        /// automatic ordering runs; in every case its values are copied into the manual inputs.
        /// </summary>
        private void DataGridRow_WeiTuo_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // CurrentItem can be null on a double-click, so the selected index is used as
                // fallback.
                WeiTuoInfo selectedInfo = dataGrid_WeiTuo.CurrentItem as WeiTuoInfo;
                if (selectedInfo == null && dataGrid_WeiTuo.SelectedIndex != -1)
                {
                    selectedInfo = dataGrid_WeiTuo.Items[dataGrid_WeiTuo.SelectedIndex] as WeiTuoInfo;
                }
                if (selectedInfo != null && !Utils.isNull(selectedInfo.code))
                {
                    // needTriggerAutoOrderFlag is true from a successful start until stop, so it
                    // serves here as the running check.
                    if (!needTriggerAutoOrderFlag && (selectedInfo.status == Constants.TRADE_STATUS_YIPAIDUI || selectedInfo.status == Constants.TRADE_STATUS_BUFEN))
                    {

                        if (!mainWin.isCanMakeOrder(selectedInfo.jiaoyisuo_code, true))
                        {
                            return;
                        }

                        mainWin.cancel_one_weituo_data(selectedInfo);
                    }
                    filledDataByWeituoInfo(selectedInfo);
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Copies an order's type, price, quantity and stop settings into the manual inputs, only
        /// when auto-fill is checked.
        /// </summary>
        private void filledDataByWeituoInfo(WeiTuoInfo info)
        {
            try
            {
                if (info == null)
                    return;
                if (checkbox_autoFill.IsChecked == false)
                    return;
                // Each branch sets the combo box and then calls checkBox_MarketPrice_Click
                // directly. The enable state is then right even when the index did not change and
                // no selection event fired.
                if (info.orderType == Constants.TRADE_ORDERTYPE_MARKET)
                {
                    comboBox_OrderType_manual.SelectedIndex = 1;
                    textBox_JiaGe.Text = "";
                    checkBox_MarketPrice_Click(null, null);
                }
                else if (info.orderType == Constants.TRADE_ORDERTYPE_LIMIT)
                {
                    comboBox_OrderType_manual.SelectedIndex = 0;
                    textBox_JiaGe.Text = info.tradePrice;
                    checkBox_MarketPrice_Click(null, null);
                }
                else if (info.orderType == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                {
                    // For the two stop types the prices are set before the combo box changes, as
                    // the selection change re-runs the enable logic.
                    textBox_JiaGe.Text = info.tradePrice;
                    textBox_TriggerPrice.Text = info.triggerPrice;
                    comboBox_OrderType_manual.SelectedIndex = 2;
                    checkBox_MarketPrice_Click(null, null);
                }
                else if (info.orderType == Constants.TRADE_ORDERTYPE_STOPMARKET)
                {
                    textBox_JiaGe.Text = info.tradePrice;
                    textBox_TriggerPrice.Text = info.triggerPrice;
                    comboBox_OrderType_manual.SelectedIndex = 3;
                    checkBox_MarketPrice_Click(null, null);
                }
                // Quantity and stop values are copied for every order type, including stop types,
                // whose stop group is hidden.
                textBox_orderQuantity.Text = info.tradeNumber;
                textBox_stopLossDot.Text = info.stopLossDot;
                textBox_stopLossPrice.Text = info.stopLossPrice;
                textBox_stopProfitDot.Text = info.stopProfitDot;
                textBox_stopProfitPrice.Text = info.stopProfitPrice;
                if (!Utils.isNull(info.yingsunOrderType))
                {
                    // The stored codes start at 1 and the combo boxes at 0, hence the minus one.
                    comboBox_OrderType.SelectedIndex = Utils.PaseInt(info.yingsunOrderType) - 1;
                }
                if (!Utils.isNull(info.yingsunTriggerType))
                {
                    comboBox_triggerType.SelectedIndex = Utils.PaseInt(info.yingsunTriggerType) - 1;
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Cancels the selected order when it is queued, partly filled, not yet triggered or
        /// triggered; refused while automatic ordering runs. A confirmation is asked only when the
        /// user setting Normal_Auto_Update_Flag is "1".
        /// </summary>
        private void MenuItem_DataGrid_CancelWeiTuo_Selected_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (needTriggerAutoOrderFlag)
                {
                    System.Windows.Forms.MessageBox.Show("启动条件自动下单时不能手动撤单！", "撤单提示");
                    return;
                }
                if (!needTriggerAutoOrderFlag && dataGrid_WeiTuo.HasItems && dataGrid_WeiTuo.SelectedIndex >= 0)
                {
                    // The selected item is cast with as. The rows come from
                    // WeiTuoDataList_chaodan, which holds WeiTuoInfo objects.
                    WeiTuoInfo selectedInfo = dataGrid_WeiTuo.SelectedItem as WeiTuoInfo;
                    // Not-yet-triggered and triggered orders can be cancelled here. A double-click
                    // cancels only queued and partly filled ones.
                    if (selectedInfo.status == Constants.TRADE_STATUS_YIPAIDUI || selectedInfo.status == Constants.TRADE_STATUS_BUFEN || selectedInfo.status == Constants.TRADE_STATUS_WEICHUFA || selectedInfo.status == Constants.TRADE_STATUS_YICHUFA)
                    {
                        if (mainWin.xiadanInfo.Normal_Auto_Update_Flag == "1")
                        {
                            if (System.Windows.Forms.MessageBox.Show("您确定要撤单吗？", "撤单提示", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                            {
                                mainWin.cancelSelectedWeiTuoData(selectedInfo, false);
                            }
                        }
                        else
                        {
                            mainWin.cancelSelectedWeiTuoData(selectedInfo, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void MenuItem_DataGrid_CancelWeiTuo_All_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This is refused without a message while automatic ordering runs, where the
                // single cancel shows a message.
                if (needTriggerAutoOrderFlag || !dataGrid_WeiTuo.HasItems)
                {
                    return;
                }
                if (mainWin.xiadanInfo.Normal_Auto_Update_Flag == "1")
                {
                    if (System.Windows.Forms.MessageBox.Show("您确定要全部撤单吗？", "撤单提示", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                    {
                        cancelAllWeiTuoData();
                    }
                }
                else
                {
                    cancelAllWeiTuoData();
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Skips an order whose exchange does not allow orders and goes on with the rest; only
        /// the first refusal shows its message.
        /// </summary>
        private void cancelAllWeiTuoData()
        {
            try
            {
                bool noticeFlag = true;
                // Every row in the grid is passed to cancelSelectedWeiTuoData, with no status
                // filter like the one in the single cancel.
                for (int i = 0; i < dataGrid_WeiTuo.Items.Count; i++)
                {
                    WeiTuoInfo info = dataGrid_WeiTuo.Items[i] as WeiTuoInfo;
                    if (!mainWin.isCanMakeOrder(info.jiaoyisuo_code, noticeFlag))
                    {
                        noticeFlag = false;
                        continue;
                    }
                    mainWin.cancelSelectedWeiTuoData(info, false);
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Validates the manual inputs for one direction; shows a message, focuses the field and
        /// returns false at the first problem.
        /// </summary>
        private bool checkData(string buySale)
        {
            try
            {
                StockInfo stockInfo =this.stockInfo;
                // Inner-market contracts need a logged-in inner account; others need a funds
                // account in the contract's currency.
                if (Utils.isInnerContractNew(stockInfo.jiaoyisuo) && !mainWin.InnerTradeFlag)
                {
                    // Inner-market contracts are refused only when InnerTradeFlag is off and no
                    // inner user is logged in.
                    if (Utils.isNull(mainWin.currentUserInner))
                    {
                        System.Windows.Forms.MessageBox.Show("您还未登录国内市场，不能交易国内市场合约，请先点击菜单项内盘交易->开启内盘交易！");
                        return false;
                    }
                }
                else
                {
                    // A contract without a currency code skips the funds-account check.
                    if (!Utils.isNull(stockInfo.currencyNo))
                    {
                        ZiJinInfo info3 = mainWin.ZiJinDataList.FirstOrDefault((ZiJinInfo p) => p.currencyNo == stockInfo.currencyNo);
                        if (info3 == null)
                        {
                            System.Windows.Forms.MessageBox.Show("当前账户不能交易该合约，请重新选择合约或者开通" + stockInfo.currencyName + "账户！");
                            return false;
                        }
                    }
                }

                // a and b hold the parsed order price and trigger price. They stay 0 when their
                // box is empty or when the order type does not parse them.
                decimal a=0;
                decimal b = 0;
                // Reference price for the 10x check: last price, else the counter price for this
                // direction (ask for a buy, bid for a sell), else the other side, else the
                // previous settlement price. With none of them the order is refused.
                decimal mark_price = Utils.PaseDecimal(stockInfo.currPrice);
                String mark_use = "最新价";
                if (mark_price == 0)
                {
                    if (buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        mark_use = "卖价";
                        mark_price = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                    }
                    else
                    {
                        mark_use = "买价";
                        mark_price = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                    }
                    if (mark_price == 0)
                    {
                        if (buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            mark_use = "买价";
                            mark_price = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                        }
                        else
                        {
                            mark_use = "卖价";
                            mark_price = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                        }
                    }
                    if (mark_price == 0)
                    {
                        mark_use = "前结算价";
                        mark_price = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.oldTradePrice));
                    }
                    if (mark_price == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("该合约没有行情，不能交易！");
                        textBox_JiaGe.Focus();
                        return false;
                    }
                }
                // Market types accept an empty price box and limit types do not. These checks
                // compare the displayed combo text, so they depend on the XAML item captions.
                if (textBox_JiaGe.Text.Trim().Equals(""))
                {
                    if (comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("限价") || comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("限价止损"))
                    {
                        System.Windows.Forms.MessageBox.Show("请输入委托价格！");
                        textBox_JiaGe.Focus();
                        return false;
                    }
                }
                else
                {
                    if (comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("限价") || comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("限价止损"))
                    {
                        // decimal.TryParse uses the current culture's number format, so the
                        // decimal separator follows the system settings.
                        if (!decimal.TryParse(textBox_JiaGe.Text.Trim(), out a))
                        {
                            System.Windows.Forms.MessageBox.Show("委托价格必须是数字！");
                            textBox_JiaGe.Focus();
                            return false;
                        }
                        // Product type KUAQI and "D" may carry zero or negative prices, so the
                        // positive check is skipped for them.
                        if (stockInfo.productType != Constants.TRADE_HEYUE_TYPE_KUAQI && stockInfo.productType != "D")
                            if (a <= 0)
                            {
                                System.Windows.Forms.MessageBox.Show("委托价格必须大于0！");
                                textBox_JiaGe.Focus();
                                return false;
                            }

                        // Asks for confirmation when the price is ten times the reference or more,
                        // or a tenth of it or less. With reference 50, a price of 500 or of 5
                        // asks; 6 or 499 do not.
                        if (System.Math.Abs(a) >= System.Math.Abs(mark_price) * 10 || System.Math.Abs(a * 10) <= System.Math.Abs(mark_price))
                        {
                            if (System.Windows.MessageBox.Show("您输入的委托价格超出行情" + mark_use + "的10倍，这样可能加大您的交易风险，您确认要这样吗？", "委托价格输入确认", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Warning, System.Windows.MessageBoxResult.Cancel) == System.Windows.MessageBoxResult.Cancel)
                            {
                                textBox_JiaGe.Focus();
                                return false;
                            }
                        }
                    }
                }

                // The stop-type refusal for this exchange code comes before the trigger price
                // checks, so no trigger price message is shown for such a contract.
                if (comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("市价止损") || comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("限价止损"))
                {
                    if (stockInfo.jiaoyisuo == "KRX")
                    {
                        System.Windows.Forms.MessageBox.Show("韩国市场目前不支持下市价止损单和限价止损单！");
                        return false;
                    }
                }
                if (textBox_TriggerPrice.Text.Trim().Equals(""))
                {
                    if (comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("市价止损") || comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("限价止损"))
                    {
                        System.Windows.Forms.MessageBox.Show("请输入止损触发价格！");
                        textBox_TriggerPrice.Focus();
                        return false;
                    }
                }
                else
                {
                    if (comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("市价止损") || comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("限价止损"))
                    {
                        if (!decimal.TryParse(textBox_TriggerPrice.Text.Trim(), out b))
                        {
                            System.Windows.Forms.MessageBox.Show("止损触发价格必须是数字！");
                            textBox_TriggerPrice.Focus();
                            return false;
                        }
                        if (stockInfo.productType != Constants.TRADE_HEYUE_TYPE_KUAQI && stockInfo.productType != "D")
                            if (b <= 0)
                            {
                                System.Windows.Forms.MessageBox.Show("止损触发价格必须大于0！");
                                textBox_TriggerPrice.Focus();
                                return false;
                            }
                        // For stop orders the trigger is compared with the last price, or when
                        // that is missing with the counter price for this direction.
                        decimal if4 = 0;
                        // Unlike mark_price, if4 does not fall back to the other side or to the
                        // settlement price. A stop order therefore needs a last price or the
                        // counter price for its direction.
                        if4 = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.currPrice));
                        String if3 = "最新价";
                        if (if4 == 0)
                        {
                            if (buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                if3 = "卖价";
                                if4 = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                            }
                            else
                            {
                                if3 = "买价";
                                if4 = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                            }
                        }
                        // The missing-market refusal is skipped for product type KUAQI. For that
                        // type a zero reference then reaches the direction checks below.
                        if (stockInfo.productType != Constants.TRADE_HEYUE_TYPE_KUAQI && if4 == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("没有行情最新价和对盘价不能下限价止损单和市价止损单！");
                            comboBox_OrderType_manual.Focus();
                            return false;
                        }
                        // The 10x confirmation for the trigger uses mark_price and its label, the
                        // same reference as the order price check above.
                        if (System.Math.Abs(b) >= System.Math.Abs(mark_price) * 10 || System.Math.Abs(b * 10) <= System.Math.Abs(mark_price))
                        {
                            if (System.Windows.MessageBox.Show("您输入的止损触发价格超出行情" + mark_use + "的10倍，这样可能加大您的交易风险，您确认要这样吗？", "止损触发价格输入确认", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Warning, System.Windows.MessageBoxResult.Cancel) == System.Windows.MessageBoxResult.Cancel)
                            {
                                textBox_TriggerPrice.Focus();
                                return false;
                            }
                        }
                        // A buy stop must trigger above the market and its limit must be at or
                        // above the trigger; a sell stop is the mirror image. Example buy, market
                        // 100: trigger 101 with limit 102 passes, trigger 100 fails.
                        if (comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("限价止损"))
                        {
                            if (buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                if (b <= if4)
                                {
                                    System.Windows.Forms.MessageBox.Show("止损触发价格必须大于行情" + if3 + "！");
                                    textBox_TriggerPrice.Focus();
                                    return false;
                                }
                                if (a < b)
                                {
                                    System.Windows.Forms.MessageBox.Show("委托价格必须大于等于止损触发价格！");
                                    textBox_JiaGe.Focus();
                                    return false;
                                }
                            }
                            else
                            {
                                // Sell example, market 100: trigger 99 with limit 98 passes. Limit
                                // 99.5 fails because it is above the trigger.
                                if (b >= if4)
                                {
                                    System.Windows.Forms.MessageBox.Show("止损触发价格必须小于行情" + if3 + "！");
                                    textBox_TriggerPrice.Focus();
                                    return false;
                                }
                                if (a > b)
                                {
                                    System.Windows.Forms.MessageBox.Show("委托价格必须小于等于止损触发价格！");
                                    textBox_JiaGe.Focus();
                                    return false;
                                }
                            }
                        }
                        if (comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("市价止损"))
                        {
                            // Stop-market only checks which side of the market the trigger is on,
                            // because it has no limit price to compare.
                            if (buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                if (b <= if4)
                                {
                                    System.Windows.Forms.MessageBox.Show("止损触发价格必须大于行情" + if3 + "！");
                                    textBox_TriggerPrice.Focus();
                                    return false;
                                }
                            }
                            else
                            {
                                if (b >= if4)
                                {
                                    System.Windows.Forms.MessageBox.Show("止损触发价格必须小于行情" + if3 + "！");
                                    textBox_TriggerPrice.Focus();
                                    return false;
                                }
                            }
                        }
                    }
                }
                // These three order-type refusals for the same exchange code are checked in turn.
                // Only the one matching the selected type can apply.
                if (comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("市价"))
                {
                    if (stockInfo.jiaoyisuo == "LME")
                    {
                        System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价单！");
                        comboBox_OrderType_manual.Focus();
                        return false;
                    }
                }
                if (comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("市价止损"))
                {
                    if (stockInfo.jiaoyisuo == "LME")
                    {
                        System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价止损单！");
                        comboBox_OrderType_manual.Focus();
                        return false;
                    }
                }
                if (comboBox_OrderType_manual.SelectionBoxItem.ToString().Equals("限价止损"))
                {
                    if (stockInfo.jiaoyisuo == "LME")
                    {
                        System.Windows.Forms.MessageBox.Show("LME市场目前不支持下限价止损单！");
                        comboBox_OrderType_manual.Focus();
                        return false;
                    }
                }
                // The quantity must be present and pass IsNumber. generateWeiTuoInfo later parses
                // it again with PaseInt.
                if (Utils.isNull(textBox_orderQuantity.Text.Trim()))
                {
                    System.Windows.Forms.MessageBox.Show("请输入委托数量！");
                    textBox_orderQuantity.Focus();
                    return false;
                }

                if (!Utils.IsNumber(textBox_orderQuantity.Text.Trim()))
                {
                    System.Windows.Forms.MessageBox.Show("委托价格必须是正整数！");
                    textBox_orderQuantity.Focus();
                    return false;
                }
                // Over-price points are checked only when both following and over-price are
                // checked. generateWeiTuoInfo applies them under the same two checks.
                if (checkBox_FollowPrice.IsChecked == true && checkBox_BeyondPrice.IsChecked == true)
                {
                    if (!Utils.isNull(textBox_BeyondPrice.Text))
                    {
                        if (!Utils.IsInteger(textBox_BeyondPrice.Text))
                        {
                            System.Windows.Forms.MessageBox.Show("下单超价点数必须是正数！");
                            textBox_BeyondPrice.Focus();
                            return false;
                        }
                    }
                }

                string priceType;
                string orderType;
                HeYueInfo thisHeYueInfo;
                // priceType stays "1" for every support check below; only orderType varies between
                // them.
                priceType = "1";
                orderType = "1";
                thisHeYueInfo = mainWin.getHeyueInfoByCode(stockInfo.code);

                // Stop-loss/take-profit inputs are only checked for plain limit and market orders
                // and only when "do not set" is unchecked; stop orders cannot carry them.
                if (checkBox_unvalidate.IsChecked == false && (comboBox_OrderType_manual.SelectedIndex == 0 || comboBox_OrderType_manual.SelectedIndex == 1))
                {
                    if (!Utils.isNull(textBox_stopLossPrice.Text.Trim()))
                    {
                        if (!Utils.IsNumber(textBox_stopLossPrice.Text.Trim()))
                        {
                            System.Windows.Forms.MessageBox.Show("止损点数必须是正整数！");
                            textBox_stopLossPrice.Focus();
                            return false;
                        }
                        if (!Utils.isNull(textBox_stopLossDot.Text.Trim()))
                        {
                            if (!Utils.IsInteger(textBox_stopLossDot.Text.Trim()))
                            {
                                System.Windows.Forms.MessageBox.Show("止损超价点数必须是整数！");
                                textBox_stopLossDot.Focus();
                                return false;
                            }
                        }
                    }
                    if (!Utils.isNull(textBox_stopProfitPrice.Text.Trim()))
                    {
                        if (!Utils.IsNumber(textBox_stopProfitPrice.Text.Trim()))
                        {
                            System.Windows.Forms.MessageBox.Show("止盈点数必须是正整数！");
                            textBox_stopProfitPrice.Focus();
                            return false;
                        }
                        if (!Utils.isNull(textBox_stopProfitDot.Text.Trim()))
                        {
                            if (!Utils.IsInteger(textBox_stopProfitDot.Text.Trim()))
                            {
                                System.Windows.Forms.MessageBox.Show("止盈超价点数必须是整数！");
                                textBox_stopProfitDot.Focus();
                                return false;
                            }
                        }
                    }
                    if (!Utils.isNull(textBox_stopLossPrice.Text.Trim()) || !Utils.isNull(textBox_stopProfitPrice.Text.Trim()))
                    {
                        // For the stop settings, index 1 means market (orderType "2"); any other
                        // index keeps limit ("1").
                        if (comboBox_OrderType.SelectedIndex == 1)
                        {
                            orderType = "2";
                        }
                        if (!mainWin.checkIsSupportOrderType(thisHeYueInfo.jiaoyisuo_code, thisHeYueInfo.productCode, orderType, priceType))
                        {
                            System.Windows.Forms.MessageBox.Show("止损止盈设置的下单类型不支持！");
                            comboBox_OrderType.Focus();
                            return false;
                        }
                    }
                }
                // orderType is reused: reset to "1" and mapped from the manual type, limit "1",
                // market "2", stop-limit "3", stop-market "4", before the support check.
                orderType = "1";
                if (comboBox_OrderType_manual.SelectedIndex == 1)
                {
                    orderType = "2";
                }
                else if (comboBox_OrderType_manual.SelectedIndex == 2)
                {
                    orderType = "3";
                }
                else if (comboBox_OrderType_manual.SelectedIndex == 3)
                {
                    orderType = "4";
                }
                // Example: stop-market (index 3) is checked as orderType "4" with priceType "1".
                if (!mainWin.checkIsSupportOrderType(thisHeYueInfo.jiaoyisuo_code, thisHeYueInfo.productCode, orderType, priceType))
                {
                    System.Windows.Forms.MessageBox.Show("不支持的下单类型！");
                    comboBox_OrderType_manual.Focus();
                    return false;
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
                // An exception counts as a failed check, so do_xiadan is not reached and no order
                // is sent.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds, registers and sends a manual order; the stop inputs are cleared afterwards
        /// unless "keep settings" is checked.
        /// </summary>
        private void do_xiadan(string buySale)
        {
            try
            {
                WeiTuoInfo info = generateWeiTuoInfo(buySale);
                // generateWeiTuoInfo returns null only when it threw, and it has already logged
                // the exception.
                if (info != null)
                {
                    NetInfo net = mainWin.generateOrderInfoByWeituoInfo(info);
                    // Unlike do_auto_order, the lists are changed directly here, since this runs
                    // on the UI thread from a button click.
                    mainWin.WeiTuoDataList_chaodan_all.Insert(0, info);
                    mainWin.WeiTuoDataList_chaodan.Insert(0, info);
                    mainWin.WeiTuoDataList.Insert(0, info);
                    mainWin.WeiTuoDataListDisplay.Insert(0, info);
                    if (!mainWin.weituoDataDicLocal.ContainsKey(info.localNo))
                    {
                        mainWin.weituoDataDicLocal.TryAdd(info.localNo, info);
                    }
                    // SendData runs on the UI thread here, while automatic orders send from a
                    // separate task.
                    mainWin.SendData(net);
                    if (checkBox_keepSet.IsChecked == false)
                    {
                        clearYingsunSetData();
                    }
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Builds the order record from the manual inputs; returns null when building fails.
        /// </summary>
        public WeiTuoInfo generateWeiTuoInfo(String buySale)
        {
            try
            {
                int dotLength = mainWin.getMoneyDotLength(stockInfo);
                WeiTuoInfo info = new WeiTuoInfo();
                info.chaodanFlag = true;
                info.orderNo = "";
                info.triggerMethod = "无";
                info.triggerCondition = "无";
                info.triggerPrice = "0";
                info.triggerCancelFlag = "0";
                info.triggerCancelSeconds = "0";
                info.triggerReOrderFlag = "0";
                // localNo is set empty here and replaced by getLocalNo further down, after the
                // price fields are filled.
                info.localNo = "";
                info.systemNo = "";
                info.status = Constants.TRADE_STATUS_YIQINGQIU;
                info.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                info.cellFontColor = Brushes.Blue;
                info.code = stockInfo.code;
                info.name = stockInfo.name;
                info.buySale = buySale;
                info.currencyNo = stockInfo.currencyNo;
                info.currencyName = stockInfo.currencyName;
                info.tradeAddress = stockInfo.jiaoyisuo_name;
                info.jiaoyisuo_code = stockInfo.jiaoyisuo;
                // The "0" trigger is formatted first, so limit and market orders carry a zero
                // trigger in the contract's format.
                info.triggerPrice = Utils.getFormatMoney_DotLenOld(info.triggerPrice, dotLength);

                // Market and stop-market use the counter price as display price: the ask for a
                // buy, the bid for a sell.
                if (comboBox_OrderType_manual.SelectedIndex == 1 || comboBox_OrderType_manual.SelectedIndex == 3)
                {
                    if (comboBox_OrderType_manual.SelectedIndex == 1)
                    {
                        info.priceType = "2";
                    }
                    else
                    {
                        info.priceType = "4";
                        // Stop-market takes its trigger from the trigger box. Stop-limit does the
                        // same in the branch below.
                        info.triggerPrice = Utils.getFormatMoney_DotLenOld(textBox_TriggerPrice.Text, dotLength);
                    }
                    if (info.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        // Example: a buy at market with ask 101 and bid 100 records 101 as its
                        // price; a sell records 100.
                        info.tradePrice = stockInfo.salePrice;
                    }
                    else
                    {
                        info.tradePrice = stockInfo.buyPrice;
                    }
                    info.tradePrice = Utils.getFormatMoney_DotLenOld(info.tradePrice, dotLength);
                }
                else if (comboBox_OrderType_manual.SelectedIndex == 0 || comboBox_OrderType_manual.SelectedIndex == 2)
                {
                    if (comboBox_OrderType_manual.SelectedIndex == 0)
                    {
                        info.priceType = "1";
                    }
                    else
                    {
                        info.priceType = "3";
                        info.triggerPrice = Utils.getFormatMoney_DotLenOld(textBox_TriggerPrice.Text, dotLength);
                    }
                    // The limit price is the trimmed box text, formatted to the contract's
                    // decimals before any over-price step.
                    info.tradePrice = Utils.getFormatMoney_DotLenOld(textBox_JiaGe.Text.Trim(), dotLength);
                    // With following and over-price on, the price is pushed by whole ticks: up for
                    // a buy, down for a sell. Tick 0.5 and 3 points at 100 gives 101.5 for a buy
                    // and 98.5 for a sell.
                    if (checkBox_FollowPrice.IsChecked == true && checkBox_BeyondPrice.IsChecked == true && Utils.PaseInt(textBox_BeyondPrice.Text)!=0)
                    {
                        decimal minP=Utils.PaseDecimal(Utils.getMinPriceChange(info.tradePrice, stockInfo));
                        decimal price = minP * Utils.PaseInt(textBox_BeyondPrice.Text);
                        if (info.buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            price = Utils.addPrice(stockInfo, Utils.PaseDecimal(info.tradePrice), price);
                        }
                        else {
                            // The sell side passes a negative offset, so the same addPrice call
                            // moves the price down.
                            price = Utils.addPrice(stockInfo, Utils.PaseDecimal(info.tradePrice), decimal.MinusOne*price);
                        }
                        info.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), dotLength);
                    }
                }
                info.orderType = Utils.getOrderTypeByCd(info.priceType);
                info.tradeNumber = Utils.PaseInt(textBox_orderQuantity.Text.Trim()).ToString();
                // Validity is stored as the displayed text of comboBox_Validity, not as a code.
                info.validDate = comboBox_Validity.SelectionBoxItem.ToString();
                if (info.buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                {
                    // Buy rows get red and sell rows green, matching the bid and ask box colours
                    // set at load.
                    info.cellFontColor2 = Brushes.Red;
                }
                else
                {
                    info.cellFontColor2 = Brushes.Green;
                }
                info.okNumber = "0";
                if (info.okNumber.Equals("0"))
                {
                    info.cellFontColor4 = mainWin.other_brush_font_data;
                }
                else
                {
                    info.cellFontColor4 = Brushes.Red;
                }
                info.code2 = "";
                info.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", dotLength);
                info.toubao = mainWin.xiadanInfo.Normal_WeiTuo_Type;
                info.reduceType = "";
                info.xiadanUser = mainWin.currentUser;
                info.userId = mainWin.currentUser;
                info.chedanUser = "";
                info.chedanTime = "";
                // Each order takes a new local number. do_xiadan uses it as the key in the local
                // order dictionary, and the stop record below stores it too.
                info.localNo = mainWin.getLocalNo(stockInfo.jiaoyisuo);
                info.stopAddPrice = "0";
                info.stopReducePrice = "0";
                info.shouxufei = Utils.getFormatMoney_DotLenOld("0", dotLength);
                info.headerFontColor = mainWin.other_brush_font_header;
                info.headerBackColor = mainWin.other_brush_back_header;
                info.dataFontColor = mainWin.other_brush_font_data;
                info.dataBackColor = mainWin.other_brush_back_data;
                // The same condition as in checkData decides whether a stop-loss/take-profit
                // record is created, so only validated values are stored.
                if (checkBox_unvalidate.IsChecked == false && (comboBox_OrderType_manual.SelectedIndex == 0 || comboBox_OrderType_manual.SelectedIndex == 1) && ((!(Utils.isNull(textBox_stopLossPrice.Text.Trim())))
                    || !Utils.isNull(textBox_stopProfitPrice.Text.Trim())))
                {
                    YingSunSetInfo ysinfo = new YingSunSetInfo();
                    ysinfo.contractNo = info.code;
                    ysinfo.localNo = info.localNo;
                    // Manual stop settings store the combo index plus one, so index 0 becomes "1".
                    // filledDataByWeituoInfo subtracts one to go back.
                    ysinfo.orderType = (comboBox_OrderType.SelectedIndex + 1).ToString();
                    ysinfo.triggerType = (comboBox_triggerType.SelectedIndex + 1).ToString();
                    if (!Utils.isNull(textBox_stopLossPrice.Text.Trim()))
                    {
                        ysinfo.stopLossPrice = textBox_stopLossPrice.Text.Trim();
                        if (!Utils.isNull(textBox_stopLossDot.Text.Trim()))
                        {
                            ysinfo.stopLossDot = textBox_stopLossDot.Text.Trim();
                        }
                    }
                    if (!Utils.isNull(textBox_stopProfitPrice.Text.Trim()))
                    {
                        ysinfo.stopProfitPrice = textBox_stopProfitPrice.Text.Trim();
                        if (!Utils.isNull(textBox_stopProfitDot.Text.Trim()))
                        {
                            ysinfo.stopProfitDot = textBox_stopProfitDot.Text.Trim();
                        }
                    }

                    // The stop record is added while the order is being built, before do_xiadan
                    // inserts and sends the order.
                    mainWin.yingsunsetDataList_chaodan.Add(ysinfo);
                    info.stopLossDot = ysinfo.stopLossDot;
                    info.stopLossPrice = ysinfo.stopLossPrice;
                    info.stopProfitDot = ysinfo.stopProfitDot;
                    info.stopProfitPrice = ysinfo.stopProfitPrice;
                    info.yingsunOrderType = ysinfo.orderType;
                    info.yingsunTriggerType = ysinfo.triggerType;
                }
                return info;
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
                // A null return tells do_xiadan to send nothing.
                return null;
            }
        }

        /// <summary>
        /// Looks the position up by code on every call and ignores the passed value; with no
        /// position all boxes are cleared and chicangInfo becomes null. Inner-market contracts
        /// keep the boxes filled at load from holdDataListInner, as ChiCangDataList has no entry
        /// for them.
        /// </summary>
        public void updateChicang(ChiCangInfo info)
        {
            try
            {
                // This returns before chicangInfo is touched, so for inner-market contracts
                // chicangInfo keeps its value from load, which is null.
                if (Utils.isInnerContractNew(stockInfo.jiaoyisuo))
                    return;
                // FirstOrDefault takes the first position with this code, and the boxes show that
                // entry's direction.
                ChiCangInfo dataInfo = mainWin.ChiCangDataList.FirstOrDefault(p => p.code == stockInfo.code);
                if (dataInfo == null)
                {
                    chicangInfo = null;
                    TextBox_HoldDerect.Text = "";
                    textBox_HoldNum.Text = "";
                    textBox_OpenPrice.Text = "";
                    TextBox_fuying.Text = "";
                    return;
                }
                chicangInfo = dataInfo;
                TextBox_HoldDerect.Text = dataInfo.buySale;
                // Only the quantity on the position's own side is shown.
                if (dataInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    textBox_HoldNum.Text = dataInfo.totalHoldBuyNumber;
                }
                else
                {
                    textBox_HoldNum.Text = dataInfo.totalHoldSaleNumber;
                }
                // Open price and floating profit are shown as the strings stored in the position.
                textBox_OpenPrice.Text = dataInfo.openPrice;
                TextBox_fuying.Text = dataInfo.fuying;
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void button_pingcang_duijia_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Ignored while automatic ordering runs, like the market close.
                if (isStartAutoOrder)
                    return;
                chaodanDuijiaPingcang();
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Before closing, cancels this window's queued or partly filled orders opposite to the
        /// position, drops their stop records, and asks the server to delete active stop records on
        /// the same side as the position.
        /// </summary>
        public void do_cancel_for_pingcang()
        {
            try
            {
                // This needs chicangInfo. Both callers check it for null before calling.
                for (int i = 0; i < mainWin.WeiTuoDataList_chaodan.Count; i++)
                {
                    WeiTuoInfo tmpInfo = mainWin.WeiTuoDataList_chaodan[i];
                    // Example: a long position cancels this window's queued or partly filled sell
                    // orders; buy orders are left alone.
                    if (tmpInfo.buySale != chicangInfo.buySale && (tmpInfo.status == Constants.TRADE_STATUS_BUFEN || tmpInfo.status == Constants.TRADE_STATUS_YIPAIDUI))
                    {
                        // The order list is walked by index, and this loop itself does not remove
                        // any order from it.
                        mainWin.cancel_one_weituo_data(tmpInfo);
                        YingSunSetInfo tt = mainWin.yingsunsetDataList_chaodan.FirstOrDefault(p => p.localNo == tmpInfo.localNo && p.contractNo == tmpInfo.code);
                        if (tt != null)
                        {
                            // The remove is locked on the list so other code locking the same list
                            // does not see it half changed.
                            lock (mainWin.yingsunsetDataList_chaodan)
                            {
                                mainWin.yingsunsetDataList_chaodan.Remove(tt);
                            }
                        }
                    }
                }
                // The second loop works on the main window's own stop-record list, not on this
                // window's list.
                for (int i = 0; i < mainWin.yingsunsetDataList.Count; i++)
                {
                    YingSunSetInfo info = mainWin.yingsunsetDataList[i];
                    // Only records with status code "1", a non-empty chaodanSystemNo and matching
                    // contract and side are deleted.
                    if (info.status == Utils.getYingSunSetStatusNameByCode("1") && !Utils.isNull(info.chaodanSystemNo)
                        && info.contractNo == chicangInfo.code && info.buySale == chicangInfo.buySale)
                    {
                        YingSunDelRequestInfo subInfo = new YingSunDelRequestInfo();
                        subInfo.yingsunNo = info.yingsunNo;
                        // One delete request is sent per matching record, as a DELYINGSUN command
                        // under the current user.
                        NetInfo net = new NetInfo();
                        net.code = CommandCode.DELYINGSUN;
                        net.accountNo = mainWin.currentUser;
                        net.infoT = subInfo.MyToString();
                        mainWin.SendData(net);
                    }
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Closes at the counter price: same cancellation step as the market close, then the main
        /// window builds and sends the order.
        /// </summary>
        public void chaodanDuijiaPingcang() {
            try
            {
                if (chicangInfo != null && Utils.PaseInt(textBox_HoldNum.Text) > 0)
                {
                    // The exchange check comes before any cancellation, so a refused exchange
                    // leaves all orders and stop records in place.
                    if (!mainWin.isCanMakeOrder(stockInfo.jiaoyisuo, true))
                        return;
                    do_cancel_for_pingcang();
                    mainWin.chaodanDuijiaPingcangByChicangInfo(chicangInfo);
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void checkBox_keepSet_Click(object sender, RoutedEventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// "Do not set" disables every stop input and "keep settings"; unchecking restores them and
        /// re-applies the limit/market rule for the extra points.
        /// </summary>
        private void checkBox_unvalidate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (checkBox_unvalidate.IsChecked == true)
                {
                    textBox_stopLossDot.IsEnabled = false;
                    textBox_stopLossPrice.IsEnabled = false;
                    textBox_stopProfitDot.IsEnabled = false;
                    textBox_stopProfitPrice.IsEnabled = false;
                    scrollBar_stopLossDot.IsEnabled = false;
                    scrollBar_stopLossPrice.IsEnabled = false;
                    scrollBar_stopProfitDot.IsEnabled = false;
                    scrollBar_stopProfitPrice.IsEnabled = false;
                    label_stopLossDot.IsEnabled = false;
                    label_stopLossPrice.IsEnabled = false;
                    label_stopProfitDot.IsEnabled = false;
                    label_stopProfitPrice.IsEnabled = false;
                    // Keep settings is locked together with the stop inputs and unlocked with them
                    // in the branch below.
                    checkBox_keepSet.IsEnabled = false;
                }
                else
                {
                    textBox_stopLossDot.IsEnabled = true;
                    textBox_stopLossPrice.IsEnabled = true;
                    textBox_stopProfitDot.IsEnabled = true;
                    textBox_stopProfitPrice.IsEnabled = true;
                    scrollBar_stopLossDot.IsEnabled = true;
                    scrollBar_stopLossPrice.IsEnabled = true;
                    scrollBar_stopProfitDot.IsEnabled = true;
                    scrollBar_stopProfitPrice.IsEnabled = true;
                    label_stopLossDot.IsEnabled = true;
                    label_stopLossPrice.IsEnabled = true;
                    label_stopProfitDot.IsEnabled = true;
                    label_stopProfitPrice.IsEnabled = true;
                    checkBox_keepSet.IsEnabled = true;
                    comboBox_OrderType_SelectionChanged(null,null);
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// The quick-quantity buttons call this with fixed values. It only writes the box;
        /// checkData checks the quantity when an order is placed.
        /// </summary>
        public void setOrderNumber(string num)
        {
            try
            {
                textBox_orderQuantity.Text = num;
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void Button_1_Click(object sender, RoutedEventArgs e)
        {
            setOrderNumber("1");
        }

        private void Button_2_Click(object sender, RoutedEventArgs e)
        {
            setOrderNumber("2");
        }

        private void Button_5_Click(object sender, RoutedEventArgs e)
        {
            setOrderNumber("5");
        }

        private void Button_10_Click(object sender, RoutedEventArgs e)
        {
            setOrderNumber("10");
        }

        private void dataGrid_WeiTuo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Selecting a row fills the manual inputs without cancelling anything. Cancelling
                // needs a double-click or the context menu.
                if (dataGrid_WeiTuo.SelectedIndex >= 0)
                {
                    filledDataByWeituoInfo(dataGrid_WeiTuo.SelectedItem as WeiTuoInfo);
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void checkBox_BeyondPrice_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The over-price value is used only while following is also checked; this handler
                // just enables or locks the input.
                if (checkBox_BeyondPrice.IsChecked == true)
                {
                    textBox_BeyondPrice.IsEnabled = true;
                    scrollBar_BeyondPrice.IsEnabled = true;
                }
                else
                {
                    textBox_BeyondPrice.IsEnabled = false;
                    scrollBar_BeyondPrice.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_BeyondPrice_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, true);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_BeyondPrice_Scroll(object sender, ScrollEventArgs e)
        {
            var scrollBar = sender as ScrollBar;
            // Over-price points step by whole points, with the same true flag as the extra-point
            // boxes.
            Utils.textBoxIntValueChange(textBox_BeyondPrice, scrollBar, 1, true);
        }

        private void checkbox_autoFill_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shows the manual panel and shrinks the window by 120 pixels. The height check makes it
        /// run once: the window starts at 565 and manual mode is 445.
        /// </summary>
        private void RadioButton_Manual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (RadioButton_Manual.IsChecked == true)
                {
                    groupbox_ordermanual.Visibility = Visibility.Visible;
                    groupbox_orderauto.Visibility = Visibility.Collapsed;
                    button_buy.Content = "买 入";
                    button_sale.Content = "卖 出";
                    button_buy.IsEnabled = true;
                    button_sale.IsEnabled = true;
                    button_Clear.IsEnabled = true;
                    // Setting the other radio button in code does not raise its Click, so this
                    // handler does the whole panel swap itself.
                    RadioButton_Auto.IsChecked = false;
                    {
                        // The return here also skips re-centring when the height is already right.
                        if (this.Height == 445)
                            return;
                        int step = 120;
                        this.Height = this.Height - step;
                        // Top is computed as half the difference between the owner's and this
                        // window's actual heights; Left is not changed.
                        this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        this.Top = (mainWin.ActualHeight - this.ActualHeight) / 2;
                    }
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Shows the automatic panel and grows the window back by 120 to 565; the stop button is
        /// left in its current state.
        /// </summary>
        private void RadioButton_Auto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (RadioButton_Auto.IsChecked == true)
                {
                    groupbox_ordermanual.Visibility = Visibility.Collapsed;
                    groupbox_orderauto.Visibility = Visibility.Visible;
                    button_buy.Content = "启 动";
                    button_sale.Content = "停 止";
                    button_buy.IsEnabled = true;
                    button_Clear.IsEnabled = true;
                    RadioButton_Manual.IsChecked = false;
                    {
                        // The height check also returns before re-centring, as in the manual
                        // handler.
                        if (this.Height == 565)
                            return;
                        int step = 120;
                        this.Height = this.Height + step;
                        this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        this.Top = (mainWin.ActualHeight - this.ActualHeight) / 2;
                    }
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Extra points only apply to limit close orders; for market they are disabled and emptied
        /// so no stale value is sent.
        /// </summary>
        private void comboBox_OrderType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!IsLoaded) return;
                if (comboBox_OrderType.SelectedIndex == 0)
                {
                    label_stopLossDot.IsEnabled = true;
                    label_stopProfitDot.IsEnabled = true;
                    textBox_stopLossDot.IsEnabled = true;
                    textBox_stopProfitDot.IsEnabled = true;
                    scrollBar_stopLossDot.IsEnabled = true;
                    scrollBar_stopProfitDot.IsEnabled = true;
                }
                else
                {
                    label_stopLossDot.IsEnabled = false;
                    label_stopProfitDot.IsEnabled = false;
                    textBox_stopLossDot.IsEnabled = false;
                    textBox_stopProfitDot.IsEnabled = false;
                    scrollBar_stopLossDot.IsEnabled = false;
                    scrollBar_stopProfitDot.IsEnabled = false;
                    textBox_stopLossDot.Text = "";
                    textBox_stopProfitDot.Text = "";
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Validates both automatic sides and sets a per-side flag for each accepted one; at least
        /// one side must be accepted.
        /// </summary>
        private bool checkAutoOrderData()
        {
            try
            {
                // Both flags are cleared first, so a failed check leaves neither side accepted.
                canTriggerAutoBuyOrderFlag = false;
                canTriggerAutoSaleOrderFlag = false;

                // Starting is refused with an open position or any working order on this contract,
                // so the conditions only ever open a new position.
                if (chicangInfo != null && (Utils.PaseInt(chicangInfo.totalHoldBuyNumber) > 0 || Utils.PaseInt(chicangInfo.totalHoldSaleNumber) > 0))
                {
                    System.Windows.Forms.MessageBox.Show("已经有持仓的时候不允许启动条件自动下单，请先平仓！");
                    return false;
                }
                // Any entry for this contract in GuaDanDataList blocks the start, whatever its
                // direction.
                GuaDanInfo guadanInfo = mainWin.GuaDanDataList.FirstOrDefault(p => p.code == stockInfo.code);
                if (guadanInfo != null)
                {
                    System.Windows.Forms.MessageBox.Show("还有排队单或者部分成交单的时候不允许启动条件自动下单，请先撤单！");
                    return false;
                }

                // A side is considered set when its trigger price or quantity is entered, or a
                // limit price is entered for a limit order; a fully empty side is skipped.
                if (!(Utils.isNull(textBox_Trigger_Price1.Text) && Utils.isNull(textBox_OrderQuantity_TiaoJian1.Text)) || ((comboBox_OrderType_TiaoJian1.SelectedIndex == 0) && !Utils.isNull(textBox_OrderPrice_TiaoJian1.Text)))
                {
                    if (Utils.isNull(textBox_Trigger_Price1.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("请输入比较价格！");
                        textBox_Trigger_Price1.Focus();
                        return false;
                    }
                    if (!Utils.IsDecimal(textBox_Trigger_Price1.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("比较价格必须是数字！");
                        textBox_Trigger_Price1.Focus();
                        return false;
                    }
                    if (comboBox_OrderType_TiaoJian1.SelectionBoxItem.ToString().Equals("限价"))
                    {
                        if (Utils.isNull(textBox_OrderPrice_TiaoJian1.Text))
                        {
                            System.Windows.Forms.MessageBox.Show("请输入条件触发后的委托价格！");
                            textBox_OrderPrice_TiaoJian1.Focus();
                            return false;
                        }
                        decimal p1 = Utils.PaseDecimal(textBox_OrderPrice_TiaoJian1.Text);
                        if (!Utils.IsDecimal(textBox_OrderPrice_TiaoJian1.Text))
                        {
                            System.Windows.Forms.MessageBox.Show("条件触发后的委托价格必须为数字！");
                            textBox_OrderPrice_TiaoJian1.Focus();
                            return false;
                        }
                        // The reference follows this side's trigger method: index 0 last price, 1
                        // bid, 2 ask.
                        decimal if4 = Utils.PaseDecimal(stockInfo.currPrice);
                        String if3 = "最新价";
                        if(comboBox_TriggerMethod1.SelectedIndex==1){
                            if3 = "买价";
                            if4 = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                        }else if(comboBox_TriggerMethod1.SelectedIndex==2){
                            if3 = "卖价";
                            if4 = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                        }
                        if (if4 == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("改合约没有行情，不能交易！");
                            textBox_OrderPrice_TiaoJian1.Focus();
                            return false;
                        }
                        // Same 10x rule as the manual check, but against the price chosen as
                        // trigger source for this side.
                        if (System.Math.Abs(p1) >= System.Math.Abs(if4 * 10) || System.Math.Abs(p1 * 10) <= System.Math.Abs(if4))
                        {
                            if (System.Windows.MessageBox.Show("您输入的条件触发后下单的委托价格超出行情" + if3 + "的10倍，这样可能加大您的交易风险，您确认要这样吗？", "委托价格确认", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Warning, System.Windows.MessageBoxResult.Cancel) == System.Windows.MessageBoxResult.Cancel)
                            {
                                textBox_OrderPrice_TiaoJian1.Focus();
                                return false;
                            }
                        }
                    }
                    else if (comboBox_OrderType_TiaoJian1.SelectionBoxItem.ToString().Equals("市价"))
                    {
                        if (stockInfo.jiaoyisuo == "LME")
                        {
                            System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价单！");
                            comboBox_OrderType_TiaoJian1.Focus();
                            return false;
                        }
                        String priceType = "1";
                        String orderType = "2";
                        // The market support check uses orderType "2" with priceType "1", the same
                        // codes as the manual market check.
                        HeYueInfo thisHeYueInfo = mainWin.getHeyueInfoByCode(stockInfo.code);
                        if (!mainWin.checkIsSupportOrderType(thisHeYueInfo.jiaoyisuo_code, thisHeYueInfo.productCode, orderType, priceType))
                        {
                            System.Windows.Forms.MessageBox.Show("条件自动买入的下单类型不支持！");
                            comboBox_OrderType_TiaoJian1.Focus();
                            return false;
                        }
                    }
                    if (Utils.isNull(textBox_OrderQuantity_TiaoJian1.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("请输入条件触发后的委托数量！");
                        textBox_OrderQuantity_TiaoJian1.Focus();
                        return false;
                    }
                    if (!Utils.IsNumber(textBox_OrderQuantity_TiaoJian1.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("条件触发后的委托数量必须为正整数！");
                        textBox_OrderQuantity_TiaoJian1.Focus();
                        return false;
                    }

                    // A stop-loss or take-profit value turns on the checks below. With neither
                    // value entered, the user must confirm a condition that has no stops.
                    if (!Utils.isNull(textBox_stopLossPriceYingSun1.Text) || !Utils.isNull(textBox_stopProfitPriceYingSun1.Text))
                    {
                        if (stockInfo.jiaoyisuo == "LME")
                        {
                            System.Windows.Forms.MessageBox.Show("LME市场目前不支持止损止盈设置！");
                            return false;
                        }
                        if (comboBox_OrderTypeYingSun1.SelectionBoxItem.ToString().Equals("市价"))
                        {
                            if (stockInfo.jiaoyisuo == "LME")
                            {
                                System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价单！");
                                comboBox_OrderTypeYingSun1.Focus();
                                return false;
                            }
                            String priceType = "1";
                            String orderType = "2";
                            HeYueInfo thisHeYueInfo = mainWin.getHeyueInfoByCode(stockInfo.code);
                            if (!mainWin.checkIsSupportOrderType(thisHeYueInfo.jiaoyisuo_code, thisHeYueInfo.productCode, orderType, priceType))
                            {
                                System.Windows.Forms.MessageBox.Show("条件自动买入止损止盈设置的下单类型不支持！");
                                comboBox_OrderTypeYingSun1.Focus();
                                return false;
                            }
                        }
                        if (!Utils.isNull(textBox_stopLossPriceYingSun1.Text) && !Utils.IsNumber(textBox_stopLossPriceYingSun1.Text))
                        {
                            System.Windows.Forms.MessageBox.Show("止损点数必须是正整数！");
                            textBox_stopLossPriceYingSun1.Focus();
                            return false;
                        }
                        if (!Utils.isNull(textBox_stopProfitPriceYingSun1.Text) && !Utils.IsNumber(textBox_stopProfitPriceYingSun1.Text))
                        {
                            System.Windows.Forms.MessageBox.Show("止盈点数必须是正整数！");
                            textBox_stopProfitPriceYingSun1.Focus();
                            return false;
                        }
                        if (!Utils.isNull(textBox_stopLossDotYingSun1.Text) && !Utils.IsInteger(textBox_stopLossDotYingSun1.Text))
                        {
                            System.Windows.Forms.MessageBox.Show("止损超价点数必须是整数！");
                            textBox_stopLossDotYingSun1.Focus();
                            return false;
                        }
                        if (!Utils.isNull(textBox_stopProfitDotYingSun1.Text) && !Utils.IsInteger(textBox_stopProfitDotYingSun1.Text))
                        {
                            System.Windows.Forms.MessageBox.Show("止盈超价点数必须是整数！");
                            textBox_stopProfitDotYingSun1.Focus();
                            return false;
                        }
                        // Extra points without points are refused. For example, extra stop-loss 2
                        // with the stop-loss box empty or 0 shows the message.
                        if (!Utils.isNull(textBox_stopLossDotYingSun1.Text) && Utils.PaseInt(textBox_stopLossDotYingSun1.Text) != 0
                            && (Utils.isNull(textBox_stopLossPriceYingSun1.Text) || ( !Utils.isNull(textBox_stopLossPriceYingSun1.Text) && Utils.PaseDecimal(textBox_stopLossPriceYingSun1.Text) == 0)))
                        {
                            System.Windows.Forms.MessageBox.Show("止损点数没有设置，设置止损超价点数没有作用！");
                            textBox_stopLossDotYingSun1.Focus();
                            return false;
                        }
                        if (!Utils.isNull(textBox_stopProfitDotYingSun1.Text) && Utils.PaseInt(textBox_stopProfitDotYingSun1.Text) != 0
                            && (Utils.isNull(textBox_stopProfitPriceYingSun1.Text) || (!Utils.isNull(textBox_stopProfitPriceYingSun1.Text) && Utils.PaseDecimal(textBox_stopProfitPriceYingSun1.Text) == 0)))
                        {
                            System.Windows.Forms.MessageBox.Show("止盈点数没有设置，设置平仓超价点数没有作用！");
                            textBox_stopProfitDotYingSun1.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        string msg = "您设置的条件自动买入没有设置止损止盈，将只触发一次开仓单，同时存在不能及时平仓的风险。\r\n本公司不对这些风险承担责任。\r\n\r\n您确认要这样设置吗？";
                        if (System.Windows.Forms.MessageBox.Show(msg, "警告提示信息确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return false;
                        }
                    }
                    // Reaching this line means every buy-side check passed or was confirmed.
                    canTriggerAutoBuyOrderFlag = true;
                }
                // The sell side runs the same checks on the controls ending in 2. A buy-side
                // failure returns before the sell side is checked at all.
                if (!(Utils.isNull(textBox_Trigger_Price2.Text) && Utils.isNull(textBox_OrderQuantity_TiaoJian2.Text)) || ((comboBox_OrderType_TiaoJian2.SelectedIndex == 0) && !Utils.isNull(textBox_OrderPrice_TiaoJian2.Text)))
                {
                    if (Utils.isNull(textBox_Trigger_Price2.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("请输入比较价格！");
                        textBox_Trigger_Price2.Focus();
                        return false;
                    }

                    if (!Utils.IsDecimal(textBox_Trigger_Price2.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("比较价格必须是数字！");
                        textBox_Trigger_Price2.Focus();
                        return false;
                    }
                    if (comboBox_OrderType_TiaoJian2.SelectionBoxItem.ToString().Equals("限价"))
                    {
                        if (Utils.isNull(textBox_OrderPrice_TiaoJian2.Text))
                        {
                            System.Windows.Forms.MessageBox.Show("请输入条件触发后的委托价格！");
                            textBox_OrderPrice_TiaoJian2.Focus();
                            return false;
                        }
                        decimal p1 = Utils.PaseDecimal(textBox_OrderPrice_TiaoJian2.Text);
                        if (!Utils.IsDecimal(textBox_OrderPrice_TiaoJian2.Text))
                        {
                            System.Windows.Forms.MessageBox.Show("条件触发后的委托价格必须为数字！");
                            textBox_OrderPrice_TiaoJian2.Focus();
                            return false;
                        }
                        decimal if4 = Utils.PaseDecimal(stockInfo.currPrice);
                        String if3 = "最新价";
                        if(comboBox_TriggerMethod2.SelectedIndex==1){
                            if3 = "买价";
                            if4 = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                        }else if(comboBox_TriggerMethod2.SelectedIndex==2){
                            if3 = "卖价";
                            if4 = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                        }
                        if (if4 == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("改合约没有行情，不能交易！");
                            textBox_OrderPrice_TiaoJian2.Focus();
                            return false;
                        }
                        if (System.Math.Abs(p1) >= System.Math.Abs(if4 * 10) || System.Math.Abs(p1 * 10) <= System.Math.Abs(if4))
                        {
                            if (System.Windows.MessageBox.Show("您输入的条件触发后下单的委托价格超出行情" + if3 + "的10倍，这样可能加大您的交易风险，您确认要这样吗？", "委托价格确认", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Warning, System.Windows.MessageBoxResult.Cancel) == System.Windows.MessageBoxResult.Cancel)
                            {
                                textBox_OrderPrice_TiaoJian2.Focus();
                                return false;
                            }
                        }
                    }
                    else if (comboBox_OrderType_TiaoJian2.SelectionBoxItem.ToString().Equals("市价"))
                    {
                        if (stockInfo.jiaoyisuo == "LME")
                        {
                            System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价单！");
                            comboBox_OrderType_TiaoJian2.Focus();
                            return false;
                        }
                        String priceType = "1";
                        String orderType = "2";
                        HeYueInfo thisHeYueInfo = mainWin.getHeyueInfoByCode(stockInfo.code);
                        if (!mainWin.checkIsSupportOrderType(thisHeYueInfo.jiaoyisuo_code, thisHeYueInfo.productCode, orderType, priceType))
                        {
                            System.Windows.Forms.MessageBox.Show("条件自动卖出的下单类型不支持！");
                            comboBox_OrderType_TiaoJian2.Focus();
                            return false;
                        }
                    }
                    if (Utils.isNull(textBox_OrderQuantity_TiaoJian2.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("请输入条件触发后的委托数量！");
                        textBox_OrderQuantity_TiaoJian2.Focus();
                        return false;
                    }
                    if (!Utils.IsNumber(textBox_OrderQuantity_TiaoJian2.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("条件触发后的委托数量必须为正整数！");
                        textBox_OrderQuantity_TiaoJian2.Focus();
                        return false;
                    }

                    if (!Utils.isNull(textBox_stopLossPriceYingSun2.Text) || !Utils.isNull(textBox_stopProfitPriceYingSun2.Text))
                    {
                        if (stockInfo.jiaoyisuo == "LME")
                        {
                            System.Windows.Forms.MessageBox.Show("LME市场目前不支持止损止盈设置！");
                            return false;
                        }
                        if (comboBox_OrderTypeYingSun2.SelectionBoxItem.ToString().Equals("市价"))
                        {
                            if (stockInfo.jiaoyisuo == "LME")
                            {
                                System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价单！");
                                comboBox_OrderTypeYingSun2.Focus();
                                return false;
                            }
                            String priceType = "1";
                            String orderType = "2";
                            HeYueInfo thisHeYueInfo = mainWin.getHeyueInfoByCode(stockInfo.code);
                            if (!mainWin.checkIsSupportOrderType(thisHeYueInfo.jiaoyisuo_code, thisHeYueInfo.productCode, orderType, priceType))
                            {
                                System.Windows.Forms.MessageBox.Show("条件自动卖出止损止盈设置的下单类型不支持！");
                                comboBox_OrderTypeYingSun2.Focus();
                                return false;
                            }
                        }
                        if (!Utils.isNull(textBox_stopLossPriceYingSun2.Text) && !Utils.IsNumber(textBox_stopLossPriceYingSun2.Text))
                        {
                            System.Windows.Forms.MessageBox.Show("止损点数必须是正整数！");
                            textBox_stopLossPriceYingSun2.Focus();
                            return false;
                        }
                        if (!Utils.isNull(textBox_stopProfitPriceYingSun2.Text) && !Utils.IsNumber(textBox_stopProfitPriceYingSun2.Text))
                        {
                            System.Windows.Forms.MessageBox.Show("止盈点数必须是正整数！");
                            textBox_stopProfitPriceYingSun2.Focus();
                            return false;
                        }
                        if (!Utils.isNull(textBox_stopLossDotYingSun2.Text) && !Utils.IsInteger(textBox_stopLossDotYingSun2.Text))
                        {
                            System.Windows.Forms.MessageBox.Show("止损超价点数必须是整数！");
                            textBox_stopLossDotYingSun2.Focus();
                            return false;
                        }
                        if (!Utils.isNull(textBox_stopProfitDotYingSun2.Text) && !Utils.IsInteger(textBox_stopProfitDotYingSun2.Text))
                        {
                            System.Windows.Forms.MessageBox.Show("止盈超价点数必须是整数！");
                            textBox_stopProfitDotYingSun2.Focus();
                            return false;
                        }
                        if (!Utils.isNull(textBox_stopLossDotYingSun2.Text) && Utils.PaseInt(textBox_stopLossDotYingSun2.Text) != 0
                            && (Utils.isNull(textBox_stopLossPriceYingSun2.Text) || (!Utils.isNull(textBox_stopLossPriceYingSun2.Text) && Utils.PaseDecimal(textBox_stopLossPriceYingSun2.Text) == 0)))
                        {
                            System.Windows.Forms.MessageBox.Show("止损点数没有设置，设置止损超价点数没有作用！");
                            textBox_stopLossDotYingSun2.Focus();
                            return false;
                        }
                        if (!Utils.isNull(textBox_stopProfitDotYingSun2.Text) && Utils.PaseInt(textBox_stopProfitDotYingSun2.Text) != 0
                            && (Utils.isNull(textBox_stopProfitPriceYingSun2.Text) || ( !Utils.isNull(textBox_stopProfitPriceYingSun2.Text) && Utils.PaseDecimal(textBox_stopProfitPriceYingSun2.Text) == 0)))
                        {
                            System.Windows.Forms.MessageBox.Show("止盈点数没有设置，设置平仓超价点数没有作用！");
                            textBox_stopProfitDotYingSun2.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        string msg = "您设置的条件自动卖出没有设置止损止盈，将只触发一次开仓单，同时存在不能及时平仓的风险。\r\n本公司不对这些风险承担责任。\r\n\r\n您确认要这样设置吗？";
                        if (System.Windows.Forms.MessageBox.Show(msg, "警告提示信息确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return false;
                        }
                    }
                    canTriggerAutoSaleOrderFlag = true;
                }

                // With both sides empty, neither flag is set and the start is refused.
                if (!canTriggerAutoBuyOrderFlag && !canTriggerAutoSaleOrderFlag)
                {
                    System.Windows.Forms.MessageBox.Show("请至少设置一个条件自动下单！");
                    return false;
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles the buy side the same way as comboBox_OrderType_TiaoJian1_SelectionChanged.
        /// </summary>
        private void comboBox_OrderType_TiaoJian_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!IsLoaded) return;
                if (comboBox_OrderType_TiaoJian1.SelectedIndex == 0)
                {
                    textBox_OrderPrice_TiaoJian1.IsEnabled = true;
                    scrollBar_OrderPrice_TiaoJian1.IsEnabled = true;
                }
                else
                {
                    textBox_OrderPrice_TiaoJian1.Text = "";
                    textBox_OrderPrice_TiaoJian1.IsEnabled = false;
                    scrollBar_OrderPrice_TiaoJian1.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_Trigger_Price_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // Uses stockInfo.code, where the manual price box passes the text of the contract
                // box.
                mainWin.textBox_MouseWheel_Decimal(sender, e, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_OrderPrice_TiaoJian_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Decimal(sender, e, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_Trigger_Price_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                // Steps textBox_Trigger_Price1 through the main window, in the same way as
                // scrollBar_Trigger_Price1_Scroll.
                mainWin.scrollBar_Scroll_Decimal(sender, e, textBox_Trigger_Price1, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_OrderPrice_TiaoJian_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                mainWin.scrollBar_Scroll_Decimal(sender, e, textBox_OrderPrice_TiaoJian1, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_OrderQuantity_TiaoJian_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_OrderQuantity_TiaoJian_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                var scrollBar = sender as ScrollBar;
                Utils.textBoxIntValueChange(textBox_OrderQuantity_TiaoJian1, scrollBar, 1, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }


        private void textBox_Trigger_Price1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Decimal(sender, e, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_Trigger_Price1_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                mainWin.scrollBar_Scroll_Decimal(sender, e, textBox_Trigger_Price1, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Only a limit trigger order needs a price; switching to market empties and locks the
        /// price box.
        /// </summary>
        private void comboBox_OrderType_TiaoJian1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!IsLoaded) return;
                if (comboBox_OrderType_TiaoJian1.SelectedIndex == 0)
                {
                    textBox_OrderPrice_TiaoJian1.IsEnabled = true;
                    scrollBar_OrderPrice_TiaoJian1.IsEnabled = true;
                }
                else
                {
                    textBox_OrderPrice_TiaoJian1.Text = "";
                    textBox_OrderPrice_TiaoJian1.IsEnabled = false;
                    scrollBar_OrderPrice_TiaoJian1.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_OrderPrice_TiaoJian1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Decimal(sender, e, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_OrderPrice_TiaoJian1_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                mainWin.scrollBar_Scroll_Decimal(sender, e, textBox_OrderPrice_TiaoJian1, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_OrderQuantity_TiaoJian1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_OrderQuantity_TiaoJian1_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                var scrollBar = sender as ScrollBar;
                Utils.textBoxIntValueChange(textBox_OrderQuantity_TiaoJian1, scrollBar, 1, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void comboBox_OrderTypeYingSun1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!IsLoaded) return;
                // Limit (index 0) enables the buy side's extra-point boxes; market disables and
                // empties them. Loading and stopping both re-run this handler.
                if (comboBox_OrderTypeYingSun1.SelectedIndex == 0)
                {
                    label_stopLossDotYingSun1.IsEnabled = true;
                    label_stopProfitDotYingSun1.IsEnabled = true;
                    textBox_stopLossDotYingSun1.IsEnabled = true;
                    textBox_stopProfitDotYingSun1.IsEnabled = true;
                    scrollBar_stopLossDotYingSun1.IsEnabled = true;
                    scrollBar_stopProfitDotYingSun1.IsEnabled = true;
                }
                else
                {
                    label_stopLossDotYingSun1.IsEnabled = false;
                    label_stopProfitDotYingSun1.IsEnabled = false;
                    textBox_stopLossDotYingSun1.IsEnabled = false;
                    textBox_stopProfitDotYingSun1.IsEnabled = false;
                    scrollBar_stopLossDotYingSun1.IsEnabled = false;
                    scrollBar_stopProfitDotYingSun1.IsEnabled = false;
                    textBox_stopLossDotYingSun1.Text = "";
                    textBox_stopProfitDotYingSun1.Text = "";
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_stopLossPriceYingSun1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_stopLossPriceYingSun1_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                var scrollBar = sender as ScrollBar;
                Utils.textBoxIntValueChange(textBox_stopLossPriceYingSun1, scrollBar, 1, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_stopLossDotYingSun1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, true);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_stopLossDotYingSun1_Scroll(object sender, ScrollEventArgs e)
        {
            var scrollBar = sender as ScrollBar;
            // Buy-side extra points step by whole points with the true flag.
            Utils.textBoxIntValueChange(textBox_stopLossDotYingSun1, scrollBar, 1, true);
        }

        private void textBox_stopProfitPriceYingSun1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_stopProfitPriceYingSun1_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                var scrollBar = sender as ScrollBar;
                Utils.textBoxIntValueChange(textBox_stopProfitPriceYingSun1, scrollBar, 1, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_stopProfitDotYingSun1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, true);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_stopProfitDotYingSun1_Scroll(object sender, ScrollEventArgs e)
        {
            var scrollBar = sender as ScrollBar;
            Utils.textBoxIntValueChange(textBox_stopProfitDotYingSun1, scrollBar, 1, true);
        }

        private void textBox_Trigger_Price2_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Decimal(sender, e, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_Trigger_Price2_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                mainWin.scrollBar_Scroll_Decimal(sender, e, textBox_Trigger_Price2, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void comboBox_OrderType_TiaoJian2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!IsLoaded) return;
                if (comboBox_OrderType_TiaoJian2.SelectedIndex == 0)
                {
                    textBox_OrderPrice_TiaoJian2.IsEnabled = true;
                    scrollBar_OrderPrice_TiaoJian2.IsEnabled = true;
                }
                else
                {
                    textBox_OrderPrice_TiaoJian2.Text = "";
                    textBox_OrderPrice_TiaoJian2.IsEnabled = false;
                    scrollBar_OrderPrice_TiaoJian2.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_OrderPrice_TiaoJian2_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Decimal(sender, e, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_OrderPrice_TiaoJian2_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                mainWin.scrollBar_Scroll_Decimal(sender, e, textBox_OrderPrice_TiaoJian2, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_OrderQuantity_TiaoJian2_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_OrderQuantity_TiaoJian2_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                var scrollBar = sender as ScrollBar;
                Utils.textBoxIntValueChange(textBox_OrderQuantity_TiaoJian2, scrollBar, 1, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void comboBox_OrderTypeYingSun2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!IsLoaded) return;
                // The sell-side counterpart of the YingSun1 handler: limit enables the extra-point
                // boxes, market empties and locks them.
                if (comboBox_OrderTypeYingSun2.SelectedIndex == 0)
                {
                    label_stopLossDotYingSun2.IsEnabled = true;
                    label_stopProfitDotYingSun2.IsEnabled = true;
                    textBox_stopLossDotYingSun2.IsEnabled = true;
                    textBox_stopProfitDotYingSun2.IsEnabled = true;
                    scrollBar_stopLossDotYingSun2.IsEnabled = true;
                    scrollBar_stopProfitDotYingSun2.IsEnabled = true;
                }
                else
                {
                    label_stopLossDotYingSun2.IsEnabled = false;
                    label_stopProfitDotYingSun2.IsEnabled = false;
                    textBox_stopLossDotYingSun2.IsEnabled = false;
                    textBox_stopProfitDotYingSun2.IsEnabled = false;
                    scrollBar_stopLossDotYingSun2.IsEnabled = false;
                    scrollBar_stopProfitDotYingSun2.IsEnabled = false;
                    textBox_stopLossDotYingSun2.Text = "";
                    textBox_stopProfitDotYingSun2.Text = "";
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_stopLossPriceYingSun2_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_stopLossPriceYingSun2_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                var scrollBar = sender as ScrollBar;
                Utils.textBoxIntValueChange(textBox_stopLossPriceYingSun2, scrollBar, 1, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_stopLossDotYingSun2_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, true);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_stopLossDotYingSun2_Scroll(object sender, ScrollEventArgs e)
        {
            var scrollBar = sender as ScrollBar;
            // Sell-side extra points step by whole points with the true flag.
            Utils.textBoxIntValueChange(textBox_stopLossDotYingSun2, scrollBar, 1, true);
        }

        private void textBox_stopProfitPriceYingSun2_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_stopProfitPriceYingSun2_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                var scrollBar = sender as ScrollBar;
                Utils.textBoxIntValueChange(textBox_stopProfitPriceYingSun2, scrollBar, 1, false);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void textBox_stopProfitDotYingSun2_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Int(sender, e, true);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_stopProfitDotYingSun2_Scroll(object sender, ScrollEventArgs e)
        {
            var scrollBar = sender as ScrollBar;
            Utils.textBoxIntValueChange(textBox_stopProfitDotYingSun2, scrollBar, 1, true);
        }

        /// <summary>
        /// The manual order type drives the same enable logic as auto-fill.
        /// </summary>
        private void comboBox_OrderType_manual_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            checkBox_MarketPrice_Click(null, null);
        }

        private void textBox_TriggerPrice_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                mainWin.textBox_MouseWheel_Decimal(sender, e, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        private void scrollBar_TriggerPrice_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                // Steps the stop trigger price box through the main window, using the contract's
                // code.
                mainWin.scrollBar_Scroll_Decimal(sender, e, textBox_TriggerPrice, stockInfo.code);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }
    }
}
