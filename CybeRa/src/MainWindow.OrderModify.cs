/*
 * Handles order modification and several related window events for the main trading window. Orders
 * chosen in the order grid or the pending-order grid are checked by status and exchange, then
 * opened in a modal ModifyOrder dialog. modifyOrderByNewPrice sends a MODIFY request, or cancels
 * instead for exchanges that Utils.isInnerContractNew accepts. updateModifyData applies the
 * server's reply to the cached WeiTuoInfo and its GuaDanInfo row, and restarts timers for passive
 * strategy legs. The shared fields loadDataFlag, hangqingLeftMouseDownFlag,
 * hangqingLeftMouseUpFlag and startReceiveMarketDataFlag are set by the mouse handlers. The price
 * and quantity boxes use mouse-wheel stepping, and a market close-out builds an opposite-side
 * market order and passes it to do_XiaDan.
 */
using CommonClassLib;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CybeRa.common;
using CybeRa.bean;

namespace CybeRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    { 
        /// <summary>
        /// Opens the WTreeSelectHeYue picker for the current market-data tab. The tab's Tag is
        /// parsed into TabIndexFlag first, so the dialog and any other code reading TabIndexFlag
        /// see the same tab. A tab with a null Tag throws on ToString, and the catch block logs it.
        /// </summary>
        private void MenuItem_DataGrid_HangQing_HeYueDisplay2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TabItem selectedItem = (TabItem)tabControl_HangQing.SelectedItem;

                TabIndexFlag = Utils.PaseInt(selectedItem.Tag.ToString());

                WTreeSelectHeYue w = new WTreeSelectHeYue(TabIndexFlag);
                w.Owner = this;
                // ShowDialog blocks until the picker closes. Owner = this keeps the picker above
                // the main window.
                w.ShowDialog();
            }
            catch (Exception err)
            {
                // The log entry joins TargetSite, Message, StackTrace and ToString into one
                // string, so the same text can appear twice.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }

        /// <summary>
        /// While loadDataFlag is true, the tunnelling mouse-down is marked handled. WPF then skips
        /// the matching bubbling MouseDown for handlers that do not ask for handled events, so
        /// clicks do not reach the controls during loading.
        /// </summary>
        private void Window_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (loadDataFlag == true)
                {
                    e.Handled = true;
                    return;
                }
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }

        /// <summary>
        /// While data is loading, the hosted grid's ContextMenuStrip is removed so right-clicking
        /// shows no menu. The event itself is left unhandled.
        /// </summary>
        private void Window_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (loadDataFlag == true)
                {
                    this.dataGrid_HangQing.ContextMenuStrip = null;
                    e.Handled = false;
                    return;
                }
            }
            catch (Exception err)
            {
                new ZDException(err,modalName, className, "Window_PreviewMouseRightButtonDown", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (loadDataFlag == true)
                {
                    e.Handled = false;
                    return;
                }
            }
            catch (Exception err)
            {
                new ZDException(err, modalName, className, "Window_MouseDown", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }

        /// <summary>
        /// Records that a left press started on a market-data grid. The name test uses IndexOf, so
        /// any DataGrid whose Name contains "dataGrid_HangQing" counts, not just an exact match.
        /// Pairs with Window_PreviewMouseLeftButtonUp.
        /// </summary>
        private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is DataGrid)
                {
                    DataGrid dataGrid = e.Source as DataGrid;
                    if (dataGrid.Name.IndexOf("dataGrid_HangQing") >= 0)
                    {
                        hangqingLeftMouseDownFlag = true;
                        hangqingLeftMouseUpFlag = false;
                    }
                }
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }

        /// <summary>
        /// Ends the press that Window_PreviewMouseLeftButtonDown recorded. It clears the down flag,
        /// sets the up flag and drops the cached hangqingScrollViewer reference. The flags are
        /// reset even if the press did not start on a market-data grid.
        /// </summary>
        private void Window_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (hangqingLeftMouseDownFlag == true)
                {
                    hangqingLeftMouseDownFlag = false;
                    if (hangqingScrollViewer != null)
                    {
                        hangqingScrollViewer = null;
                    }
                }
                hangqingLeftMouseDownFlag = false;
                hangqingLeftMouseUpFlag = true;

                //只有鼠标释放的时候，才能再接收行情数据
                startReceiveMarketDataFlag = true;
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }

        /// <summary>
        /// Sends a price-only change for an existing order. Quantity, trigger price, price type and
        /// the identifiers are copied from weituo. orderNumber and modifyNumber both take
        /// tradeNumber, so the quantity stays the same and only modifyPrice differs from
        /// orderPrice. For example, an order of 3 at 100 changed to "101" goes out with orderNumber
        /// 3, modifyNumber 3, orderPrice 100 and modifyPrice "101".
        /// </summary>
        public void modifyOrderByNewPrice(WeiTuoInfo weituo, string modifyPrice)
        {
            try
            {
                ModifyInfo mi = new ModifyInfo();
                mi.accountNo = weituo.accountNo;
                mi.buySale = Utils.getBuySaleByName(weituo.buySale);
                mi.code = weituo.code;
                mi.exchangeCode = weituo.jiaoyisuo_code;
                mi.filledNumber = weituo.okNumber;
                mi.FIsRiskOrder = Utils.getTradeTypeCodeByName(weituo.tradeType);
                mi.modifyNumber = weituo.tradeNumber;
                mi.modifyPrice = modifyPrice;
                mi.modifyTriggerPrice = weituo.triggerPrice;
                mi.orderNo = weituo.orderNo;
                mi.orderNumber = weituo.tradeNumber;
                mi.orderPrice = weituo.tradePrice;
                mi.priceType = weituo.priceType;
                // tradeType is fixed at "1" here, whatever weituo.tradeType holds. The order's own
                // trade type goes into FIsRiskOrder through Utils.getTradeTypeCodeByName.
                mi.tradeType = "1";
                mi.triggerPrice = weituo.triggerPrice;
                mi.userId = weituo.userId;

                NetInfo ni = new NetInfo();
                // The request body is the ModifyInfo serialized by MyToString. The envelope
                // carries the MODIFY command plus the local and system numbers the server uses to
                // match the order.
                ni.infoT = mi.MyToString();
                ni.code = CommandCode.MODIFY;
                ni.exchangeCode = weituo.jiaoyisuo_code;
                ni.localSystemCode = weituo.localNo;
                ni.systemCode = weituo.systemNo;
                ni.accountNo = weituo.accountNo;
                
                // For exchanges accepted by Utils.isInnerContractNew, no MODIFY is sent. The
                // method logs the old price and order number, clears canCancelFlag, then calls
                // cancel_order with false. In that branch the prepared NetInfo is discarded.
                if (Utils.isInnerContractNew(weituo.jiaoyisuo_code))
                {
                    errorMsgLog.log(LogLevel.IMPORTANT, "策略内盘主动腿改单先撤单："+weituo.tradePrice+";订单号=" + weituo.orderNo);
                    weituo.canCancelFlag = false;
                    cancel_order(weituo,false);
                }
                else
                {
                    SendData(ni);
                }
            }
            catch (Exception err)
            {
                logException(err);
            }
        }
        
        /// <summary>
        /// Checks whether one order may be modified and, if so, opens the modal ModifyOrder dialog
        /// for it. Each failed check shows a message box and returns, so the dialog opens only when
        /// every check passes. A null weituo returns silently, and a null localNo throws into the
        /// catch block.
        /// </summary>
        private void ModifyOrderByWeituoInfo(WeiTuoInfo weituo)
        {
            try
            {
                if (weituo == null)
                    return;
                if (weituo.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                {
                    // && binds tighter than ||, so a strategy order is rejected when its status is
                    // neither TRADE_STATUS_WEICHUFA nor TRADE_STATUS_YICHUFA, or when
                    // zhudongFilledNum is above zero. For example, YICHUFA with zhudongFilledNum 0
                    // passes, but WEICHUFA with zhudongFilledNum 2 is rejected.
                    if (weituo.status != Constants.TRADE_STATUS_WEICHUFA && weituo.status != Constants.TRADE_STATUS_YICHUFA ||
                        (weituo.zhudongFilledNum > 0))
                    {
                        System.Windows.Forms.MessageBox.Show("只有未触发、已触发状态并且没有成交过的策略单才能做改单操作！", "改单提示");
                        return;
                    }
                }
                else
                {
                    // Non-strategy orders must be in TRADE_STATUS_YIPAIDUI or TRADE_STATUS_BUFEN.
                    if (weituo.status != Constants.TRADE_STATUS_YIPAIDUI && weituo.status != Constants.TRADE_STATUS_BUFEN)
                    {
                        System.Windows.Forms.MessageBox.Show("只有已排队、部分成交状态的订单才能做改单操作！", "改单提示");
                        return;
                    }
                }
                 
                // The exchange checks run after the status checks. For a KRX order in a wrong
                // status, the user therefore sees the status message, not the exchange one.
                if (weituo.jiaoyisuo_code == "KRX")
                {
                    System.Windows.Forms.MessageBox.Show("韩国市场暂时不支持改单操作！", "改单提示");
                    return;
                }

                if (Utils.isInnerContractNew(weituo.jiaoyisuo_code))
                {
                    System.Windows.Forms.MessageBox.Show("国内市场市场暂时不支持改单操作！", "改单提示");
                    return;
                }

                ModifyOrder wmo = new ModifyOrder(weituo);
                wmo.Owner = this;
                wmo.ShowInTaskbar = false;
                wmo.ShowDialog();
            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        // 委托和策略单共用改单菜单
        private void MenuItem_DataGrid_ModifyOrder_Click(object sender, RoutedEventArgs e)
        {
            // The order grid shows strategy orders with a nested detail grid. If the selected
            // strategy row has a selected child in its detail grid, that child is modified.
            // Otherwise the selected row itself is passed to ModifyOrderByWeituoInfo.
            try
            {
                if (dataGrid_WeiTuo.SelectedIndex >= 0)
                {
                    // The as-cast yields null if the row item is not a WeiTuoInfo. The next line
                    // then throws, and the catch block logs it.
                    WeiTuoInfo weituo = dataGrid_WeiTuo.Items[dataGrid_WeiTuo.SelectedIndex] as WeiTuoInfo;
                    if (weituo.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                    {
                        if (weituo.WeiTuoDataList != null && weituo.WeiTuoDataList.Count > 0)
                        {
                            // Searches the realized rows in weituoListRow for the one bound to the
                            // selected item, comparing with ==, so the nested grid can be located
                            // inside that row's visual tree.
                            foreach (DataGridRow row in weituoListRow)
                            {
                                WeiTuoInfo tmpweituo = row.Item as WeiTuoInfo;
                                if (tmpweituo == weituo)
                                {
                                    DataGrid dataGrid0 = this.FindVisualChildByName<DataGrid>(row, "dataGrid_WeiTuoDetail");

                                    if (dataGrid0 != null && dataGrid0.SelectedIndex >= 0)
                                    {
                                        WeiTuoInfo weituoInfoTmp = dataGrid0.Items[dataGrid0.SelectedIndex] as WeiTuoInfo;
                                        if (weituoInfoTmp != null)
                                        {
                                            ModifyOrderByWeituoInfo(weituoInfoTmp);
                                            // Returning here skips the fallback below, so the
                                            // parent strategy order is not also opened.
                                            return;
                                        }
                                    }
                                    // The matching row was found but has no detail selection. The
                                    // loop stops and control falls through to modify the parent
                                    // order.
                                    break;
                                }
                            }
                        }
                    }
                    ModifyOrderByWeituoInfo(weituo);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请选择一条数据再做改单操作！", "改单提示");
                }
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }

        /// <summary>
        /// Modifies from the pending-order grid. A row must be selected and have a current cell.
        /// Unlike the order-grid path, it checks the exchange before the status, applies no
        /// separate rules for strategy orders, and reads the status from the GuaDanInfo row.
        /// </summary>
        private void MenuItem_DataGrid_ModifyOrderGuaDan_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dataGrid_GuaDan.SelectedIndex >= 0 && dataGrid_GuaDan.CurrentCell != null)
                {
                    GuaDanInfo guadan = dataGrid_GuaDan.Items[dataGrid_GuaDan.SelectedIndex] as GuaDanInfo;

                    if (guadan.jiaoyisuo_code == "KRX")
                    {
                        System.Windows.Forms.MessageBox.Show("韩国市场暂时不支持改单操作！", "改单提示");
                        return;
                    }

                    if (Utils.isInnerContractNew(guadan.jiaoyisuo_code))
                    {
                        System.Windows.Forms.MessageBox.Show("国内市场市场暂时不支持改单操作！", "改单提示");
                        return;
                    }

                    if (guadan.status == Constants.TRADE_STATUS_YIPAIDUI || guadan.status == Constants.TRADE_STATUS_BUFEN)
                    {
                        // The dialog works on the matching WeiTuoInfo, found by orderNo, rather
                        // than on the GuaDanInfo row.
                        WeiTuoInfo weituoInfo = getWeituoInfoByOrderNo(guadan.orderNo);
                        ModifyOrder wmo = new ModifyOrder(weituoInfo);
                        wmo.Owner = this;
                        wmo.ShowInTaskbar = false;
                        wmo.ShowDialog();
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("只有已排队和部分成交状态的定单才能做改单操作！", "改单提示");
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请选择一条数据再做改单操作！", "改单提示");
                }

            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }

        /// <summary>
        /// Applies a successful modify reply. obj.infoT is parsed into OrderResponseInfo, and the
        /// cached order with the same orderNo is updated with the new number, price and trigger
        /// price. Prices are formatted with the contract's decimal length from getMoneyDotLength.
        /// Replies whose orderNo has no cached order change nothing.
        /// </summary>
        public void updateModifyData(NetInfo obj)
        {
            try
            {
                OrderResponseInfo obj2 = new OrderResponseInfo();
                obj2.MyReadString(obj.infoT);

                HeYueInfo heyue = getHeyueInfoByCode(obj2.code);
                int moneyDotLength = 0;
                moneyDotLength = getMoneyDotLength(heyue);

                WeiTuoInfo weituo = getWeituoInfoByOrderNo(obj2.orderNo);
                int weituoCount = WeiTuoDataList.Count;
                if (weituo != null)
                {
                    // isAutoModify is read before the strategy branch below may clear it. The
                    // success notice further down therefore uses the value the order had when the
                    // reply arrived.
                    bool autoModify = weituo.isAutoModify;
                    weituo.tradeNumber = obj2.orderNumber;
                    // Price types "2" and "4" keep their stored price. doMarketPingCang in this
                    // file creates market close-outs with priceType "2".
                    if (weituo.priceType != "2" && weituo.priceType != "4")
                    {
                        weituo.tradePrice = Utils.getFormatMoney_DotLenOld(obj2.orderPrice, moneyDotLength);
                    }
                    // The trigger price is only refreshed for stop-limit and stop-market orders.
                    // Other types keep their existing triggerPrice.
                    if (weituo.orderType == Constants.TRADE_ORDERTYPE_STOPLIMIT ||
                        weituo.orderType == Constants.TRADE_ORDERTYPE_STOPMARKET)
                    {
                        weituo.triggerPrice = Utils.getFormatMoney_DotLenOld(obj2.triggerPrice, moneyDotLength);
                    }

                    if (!Utils.isNull(weituo.strategyId) && weituo.strategyWeituoInfo != null) //策略改单之后 重新开启附属单
                    {
                        if (weituo.msgWin != null)
                        {
                            // Dispatcher.Invoke runs the close on the window's dispatcher thread
                            // and waits for it. mainWin is cleared in the same step, and the timer
                            // tasks below set it again.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                weituo.msgWin.Close();
                                weituo.mainWin = null;
                            }));
                        }
                        StockInfo stock = getStockInfoByCode(weituo.strategyWeituoInfo.code);
                        if (stock != null && stock.strategyInfo != null && stock.strategyInfo.selfList != null)
                        {
                            // Looks for the strategy's own definition of this leg, matching the
                            // leg's contract code in selfList. Only legs whose definition has
                            // orderType MODAL_BEIDONG get their follow-up state reset and their
                            // timers restarted.
                            StrategyDetailDef detail = stock.strategyInfo.selfList.FirstOrDefault(p => p.code == weituo.code);
                            if (detail != null && detail.orderType == Constants.MODAL_BEIDONG) 
                            {                               
                                // Resets every follow-up flag on the leg, so the restarted timers
                                // below start from a clean state instead of acting on the
                                // pre-modify state.
                                weituo.BeiDongDealedFlag = false; 
                                weituo.isZhuiDan = false;
                                weituo.isZhiSunZhuiDan = false;
                                weituo.isZhuiDanOrdered = false;
                                weituo.isAutoModify = false;
                                weituo.isAutoTimerZhuiDan = false;

                                weituo.isPingZhuDong = false;
                                weituo.isPingZhuDongAutoTimer = false;
                                weituo.isAutoTimerZhuiJia = false;
                                weituo.isZhuiJia = false;
                                weituo.isZhuiJiaOrdered = false;
                                weituo.isAutoTimerZhuiJia = false;
                                weituo.BeiDongZhuiJiaFlag = false;

                                // isZhuiDan was cleared just above, so this check passes here and
                                // the TimerOrder task depends only on detail.TimerOrder.
                                if (!weituo.isZhuiDan)
                                {
                                    if (detail.orderType == Constants.MODAL_BEIDONG)
                                    {
                                        if (detail.TimerOrder != 0)
                                        {
                                            // Each nonzero timer setting gets its own Task,
                                            // started right away. mainWin is assigned inside the
                                            // task before the timer method is called. A setting of
                                            // 0 starts no task.
                                            Task task = new Task(() =>
                                            {
                                                weituo.mainWin = this;
                                                weituo.TaskTimeOrder(detail.TimerOrder);
                                            }
                                            );
                                            task.Start();
                                        }
                                    }
                                }

                                if (detail.orderType == Constants.MODAL_BEIDONG)
                                {
                                    if (detail.TimerOrderPrice != 0)
                                    {
                                        Task task = new Task(() =>
                                        {
                                            weituo.mainWin = this;
                                            weituo.TaskTimeOrderPrice(detail.TimerOrderPrice);
                                        }
                                        );
                                        task.Start();
                                    }
                                }

                                if (detail.orderType == Constants.MODAL_BEIDONG)
                                {
                                    if (detail.TimerPingCang != 0)
                                    {
                                        Task task = new Task(() =>
                                        {
                                            weituo.mainWin = this;
                                            weituo.TaskTimePingCang(detail.TimerPingCang);
                                        }
                                        );
                                        task.Start();
                                    }
                                }

                                if (detail.orderType == Constants.MODAL_BEIDONG)
                                {
                                    weituo.mainWin = this;
                                    // TaskTimeNotify is called directly on the current thread, not
                                    // through a Task, and for every MODAL_BEIDONG leg, whatever
                                    // its timer settings.
                                    weituo.TaskTimeNotify();
                                }
                            }
                        }
                    }

                    GuaDanInfo guadan = null;
                    // The pending-order list is searched under a lock on the list object. This
                    // keeps the search consistent with other code that locks GuaDanDataList.
                    lock (GuaDanDataList)
                    {
                        guadan = GuaDanDataList.FirstOrDefault(p => p.orderNo == obj2.orderNo);
                    }
                    if (guadan != null)
                    {
                        // Copies the values already applied to weituo, so the pending-order row
                        // shows the same number, price and trigger price as the order row.
                        guadan.tradeNumber = weituo.tradeNumber;
                        guadan.tradePrice = weituo.tradePrice;
                        guadan.triggerPrice = weituo.triggerPrice;
                    }
                    // canModifyFlag is set to true once the reply is applied, even when the order
                    // is not in the pending-order list.
                    weituo.canModifyFlag = true;

                    // The success box appears only when the setting Normal_Modify_Notice_Flag is
                    // "1" and the modify was not automatic.
                    if (this.xiadanInfo.Normal_Modify_Notice_Flag == "1" && !autoModify)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            System.Windows.Forms.MessageBox.Show("改单成功！", "改单提示");
                        }));
                    }
                    if (weituo.excelOrderFlag)
                    {
                        string retStr = "";
                        retStr = retStr + CommandCode.MODIFY;
                        retStr = retStr + "@" + weituo.systemNo;
                        retStr = retStr + "@" + weituo.orderNo;
                        retStr = retStr + "@" + weituo.jiaoyisuo_code;
                        retStr = retStr + "@" + weituo.code;
                        retStr = retStr + "@" + Utils.getBuySaleByName(weituo.buySale);
                        retStr = retStr + "@" + weituo.tradeNumber;
                        retStr = retStr + "@" + weituo.tradePrice;
                        retStr = retStr + "@" + obj2.orderDate;
                        retStr = retStr + "@" + obj2.orderTime;
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            doExcelRequestSuccess(CommandCode.MODIFY, "改单成功");
                            sendMsgToExcel(retStr);
                        }));
                    }
                }
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }

        /// <summary>
        /// Index 0 of comboBox_Heyue is excluded, so wheel stepping only works once a later
        /// contract entry is chosen.
        /// </summary>
        private void textBox_JiaGe_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if (comboBox_Heyue.SelectedIndex > 0)
                {
                    string code = (comboBox_Heyue.SelectedItem as HeYueInfo).code;
                    textBox_MouseWheel_Decimal(sender, e, code);
                }
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }

        //contractNo:非空时表示制定的合约编号使用的鼠标滚变小
        public void textBox_MouseWheel_Decimal(object sender, MouseWheelEventArgs e, string contractNo)
        {
            try
            {
                TextBox textbox = sender as TextBox;
                // For example, a wheel Delta of 120 gives 1 and a Delta of -120 gives 2. A Delta
                // of 0 leaves 0, which Utils.textBoxDoubleValueChangeWheel receives as the
                // direction.
                int value = 0; //0不变动，1增加，2减少

                if (e.Delta > 0)
                {
                    value = 1;
                }
                else if (e.Delta < 0)
                {
                    value = 2;
                }
                // These defaults only remain when no StockInfo is found for contractNo. An empty
                // or null contractNo skips the whole step, so the box is left unchanged.
                string minChange = "1";
                string currVal = "0";
                string productType = "F";

                if (!Utils.isNull(contractNo))
                {
                    StockInfo stock = getStockInfoByCode(contractNo);
                    if (stock != null)
                    {
                        minChange = stock.minPriceChange;
                        currVal = stock.currPrice;
                        productType = stock.productType;
                        // With no current price, the last trade price (oldTradePrice) is used as
                        // the starting value.
                        if (Utils.isNull(currVal))
                        {
                            currVal = stock.oldTradePrice;
                        }
                    }
                    // An empty box is first filled with the contract's current price, so the first
                    // wheel notch steps from the market price rather than from zero.
                    if (Utils.isNull(textbox.Text))
                    {
                        textbox.Text = Utils.getFormatMoney_DotLen(currVal, getMoneyDotLength(stock));
                    }
                    if (!Utils.isNull(textbox.Text))
                    {
                        // The tick size is recomputed from the box's current text and the
                        // contract. This replaces stock.minPriceChange, so the step can depend on
                        // the price level the box holds.
                        minChange = Utils.getMinPriceChange(textbox.Text, stock); 
                    }
                    Utils.textBoxDoubleValueChangeWheel(textbox, value, Utils.PaseDecimal(minChange), true,stock);
                    // After stepping, the text is re-formatted to the contract's decimal length,
                    // and the caret is placed using the user's Normal_Price_Position setting.
                    textbox.Text = Utils.getFormatMoney_DotLenOld(textbox.Text, getMoneyDotLength(stock));

                    this.weiTuo_Price_Focus(textbox, xiadanInfo.Normal_Price_Position);
                    
                }
            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        private void textBox_Condition_Price_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if (comboBox_Heyue.SelectedIndex > 0)
                {
                    string code = (comboBox_Heyue.SelectedItem as HeYueInfo).code;
                    textBox_MouseWheel_Decimal(sender, e, code);
                }
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }

        private void textBox_ShuLiang_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                textBox_MouseWheel_Int(sender, e,false);
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }

        /// <summary>
        /// Steps an integer text box by 1 per wheel notch, using the same direction codes as
        /// textBox_MouseWheel_Decimal. fushuFlag is passed through unchanged, and
        /// textBox_ShuLiang_MouseWheel passes false.
        /// </summary>
        public void textBox_MouseWheel_Int(object sender, MouseWheelEventArgs e, bool fushuFlag)
        {
            try
            {
                int value = 0;
                if (e.Delta > 0)
                {
                    value = 1;
                }
                else if (e.Delta < 0)
                {
                    value = 2;
                }


                Utils.textBoxIntValueChangeWheel(sender as TextBox, value, 1, fushuFlag);
            }
            catch (Exception err)
            {
                logException(err);
            }
        }
        

        /// <summary>
        /// Same steps as the contract picker handler at the top of this file, but opens
        /// WTreeSelectStrategy with the tab index parsed from the selected tab's Tag.
        /// </summary>
        private void MenuItem_DataGrid_HangQing_StrategySelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TabItem selectedItem = (TabItem)tabControl_HangQing.SelectedItem;

                TabIndexFlag = Utils.PaseInt(selectedItem.Tag.ToString());

                WTreeSelectStrategy w = new WTreeSelectStrategy(TabIndexFlag);
                w.Owner = this;
                w.ShowDialog();
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }

        /// <summary>
        /// Shows the PDF definition document for the contract in the row currSelectedContract. The
        /// file name comes from the contract's commodity number. A missing row, contract match or
        /// commodity number either shows a message or does nothing, and no document opens.
        /// </summary>
        private void MenItem_DataGrid_HangQing_StrategyDefine_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The row is read by index from the hosted grid's Rows. An index outside the rows
                // throws, and the outer catch block logs it.
                StockInfo contractPrice = (StockInfo)this.dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem;
                
                if (contractPrice == null)
                {
                    System.Windows.Forms.MessageBox.Show("请选择一个策略！");
                    return;
                }
                UseContract foundContract = contractList.FirstOrDefault(p => p.code == contractPrice.code);
                // A null FCommodityNo passes the != "" test. Only an empty string stops the lookup
                // silently.
                if (foundContract != null && foundContract.FCommodityNo != "")
                {
                    //产品代码转换
                    var heyueNo = foundContract.FCommodityNo;
                    // KRX contracts use FCommodityNo as the file name. All others are mapped
                    // through CodeTransfer_RJO.getUpperCodeInfoByZDCode, and its zdCommodityNo is
                    // used instead.
                    if (foundContract.FExchangeNo != "KRX")
                    {
                        CommonClassLib.ContractTransfer.CodeTransferInfo zdInfo = CommonClassLib.ContractTransfer.CodeTransfer_RJO.getUpperCodeInfoByZDCode(foundContract.code, foundContract.FExchangeNo);
                        heyueNo = zdInfo.zdCommodityNo;
                    }
                    //合约信息路径

                    string pdfPath = CommonClassLib.CommonFunction.getCurrentDir() + @"\data\CommodityInfo\" + heyueNo + ".PDF";
                    
                    if (System.IO.File.Exists(pdfPath))
                    {
                        try
                        {
                            WPDFRead wp = new WPDFRead(heyueNo);
                            bool? dialogResult = wp.ShowDialog();
                            // A dialog result of false, or any exception thrown while opening the
                            // reader, shows the message about installing a PDF reader. The inner
                            // catch block also logs the exception.
                            if (dialogResult == false)
                            {
                                System.Windows.Forms.MessageBox.Show("您没有安装Adobe PDF阅读软件，请先安装此软件！");
                            }

                        }
                        catch (Exception err)
                        {
                            exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
                            System.Windows.Forms.MessageBox.Show("您没有安装Adobe PDF阅读软件，请先安装此软件！");
                        }

                    }
                    //策略缺少合约信息时候的情况处理
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("该策略的定义数据还没有");
                    }
                }
              
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
               
            }

        }

        private void MenuItem_DataGrid_HangQing_DelStrategy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
               
            }
            catch (Exception err)
            {
                new ZDException(err, modalName, className, "MenuItem_DataGrid_HangQing_DelStrategy_Click", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }
        private void MenuItem_DataGrid_HangQing_DelStrategy_All_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                
            }
            catch (Exception err)
            {
                new ZDException(err, modalName, className, "MenuItem_DataGrid_HangQing_DelStrategy_All_Click", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }
        

        /// <summary>
        /// Forwards to the shared dataGrid_HangQing_SizeChanged, so the strategy grid resizes by
        /// the same rules as the main market-data grid.
        /// </summary>
        private void dataGrid_HangQing_Strategy_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((DataGrid)sender, e);
        }

        #region 品种（合约）币种
        private void dataGrid_HangQing_BMD_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Passes dataGrid_HangQing instead of sender, so selection changes in this grid are
            // handled as if they came from the main market-data grid.
            dataGrid_HangQing_SelectionChanged(dataGrid_HangQing, e);
        }

        private void dataGrid_HangQing_BMD_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((DataGrid)sender, e);
        }

        #endregion 品种（合约）币种

        /// <summary>
        /// Public entry point that selects the market-data row for contractNo through
        /// selectHangQingRowByCode. Failures are logged, not thrown to the caller.
        /// </summary>
        public void findContract(string contractNo)
        {

            try
            {
                selectHangQingRowByCode(contractNo);
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }

        //市价平仓
        private void Button_ChiCang_MarketPingCang_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dataGrid_ChiCang.SelectedIndex >= 0)
                {
                    bool doFlag = false;
                    // IsChecked == true treats an unchecked or indeterminate (null) box the same,
                    // and the close-out then goes ahead without asking.
                    if (CheckBox_PingCangNoticeFlag.IsChecked == true)
                    {
                        if (System.Windows.Forms.MessageBox.Show("您确定要按市价对所选持仓进行平仓吗！", "系统提示", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.OK)
                        {
                            doFlag = true;
                        }
                    }
                    else
                    {
                        doFlag = true;
                    }
                    if (doFlag)
                    {
                        ChiCangInfo chicang = dataGrid_ChiCang.SelectedItem as ChiCangInfo;
                        // Calls doMarketPingCang with noticeFlag left at true, so rejections for
                        // LME and HKEX are shown to the user.
                        doMarketPingCang(chicang);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请选择要市价平仓的持仓数据！", "系统提示");
                }
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }
        //市价平仓
        //按市价进行平仓
        private void doMarketPingCang(ChiCangInfo chicang, bool noticeFlag = true)
        {
            try
            {
                StockInfo stockInfo = getStockInfoByCode(chicang.code);

                int moneyDotLength = getMoneyDotLength(stockInfo);

                // isCanMakeOrder on the contract's exchange can veto the order before any field is
                // built. A null StockInfo throws here, and logException records it.
                if (!isCanMakeOrder(stockInfo.jiaoyisuo, true))
                {
                    return;
                }

                if (chicang.jiaoyisuo_code == "LME")
                {
                    if (noticeFlag)
                    {
                        System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价单！");
                    }
                    return;
                }
                else if (chicang.jiaoyisuo_code == "HKEX")
                {
                    if (noticeFlag)
                    {
                        System.Windows.Forms.MessageBox.Show("香港市场目前不支持下市价单！");
                    }
                    return;
                }


                WeiTuoInfo weituo = new WeiTuoInfo();
                weituo.orderNo = "";
                weituo.accountNo = chicang.accountNo;
                weituo.triggerMethod = "无";
                weituo.triggerCondition = "无";
                weituo.triggerPrice = Utils.getFormatMoney_DotLenOld("0", moneyDotLength);
                weituo.triggerCancelFlag = "0";
                weituo.triggerCancelSeconds = "0";
                weituo.triggerReOrderFlag = "0";
                weituo.stopAddPrice = "0";
                weituo.stopReducePrice = "0";
                weituo.shouxufei = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);
                weituo.localNo = "";
                weituo.systemNo = "";
                weituo.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                weituo.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                // For example, a BUY position holding 5 (totalHoldBuyNumber) becomes a SALE of 5.
                // Any other buySale value is treated as a short position and becomes a BUY of
                // totalHoldSaleNumber.
                if (chicang.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    weituo.buySale = Constants.TRADE_BUYSALE_SALE;
                    weituo.tradeNumber = chicang.totalHoldBuyNumber;
                }
                else
                {
                    weituo.buySale = Constants.TRADE_BUYSALE_BUY;
                    weituo.tradeNumber = chicang.totalHoldSaleNumber;
                }
                // The new order starts in TRADE_STATUS_YIQINGQIU with empty order, local and
                // system numbers. Its colours are derived from that status and from the chosen
                // side.
                weituo.status = Constants.TRADE_STATUS_YIQINGQIU;
                weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                weituo.cellFontColor2 = Utils.getBuySaleFontColor(weituo.buySale);
                weituo.code = chicang.code;
                weituo.currencyName = chicang.currencyName;
                weituo.currencyNo = chicang.currencyNo;
                weituo.dataBackColor = other_brush_back_data;
                weituo.dataFontColor = other_brush_font_data;
                weituo.date = Utils.getCurrentDate();
                weituo.fillType = "1";
                weituo.headerBackColor = brush_back_header;
                weituo.headerFontColor = brush_font_header;
                weituo.htsType = "0";
                weituo.jiaoyisuo_code = chicang.jiaoyisuo_code;
                weituo.name = chicang.name;
                weituo.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", moneyDotLength);
                weituo.okNumber = "0";
                // priceType "2" is also the code that updateModifyData skips when refreshing
                // prices. orderType is derived from it through Utils.getOrderTypeByCd, so the two
                // fields stay consistent.
                weituo.priceType = "2";
                weituo.orderType = Utils.getOrderTypeByCd(weituo.priceType);
                weituo.toubao = this.xiadanInfo.Normal_WeiTuo_Type;
                weituo.tradeAccountNo = chicang.accountNo;
                weituo.tradeAddress = chicang.tradeAddress;
                weituo.userId = currentUser;
                // The validity comes from Utils.getValidateByCode with code "1". The hedge type
                // comes from the user setting Normal_WeiTuo_Type.
                weituo.validDate = Utils.getValidateByCode("1");
                weituo.xiadanUser = currentUser;

                this.do_XiaDan(weituo, stockInfo, false, !noticeFlag, 0);
            }
            catch (Exception err)
            {
                logException(err);
            }
        }
    }
}
