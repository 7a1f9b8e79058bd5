/*
 * Implements the domestic-market side of the main trading window: the holdings grid, per-exchange
 * quote tabs, the holdings refresh button, the login menu and the funds tab, plus handlers for
 * cancel, modify and error replies from frontServerConnectionObj_CITT. Grid events resolve a
 * HoldInfoInner row and pass it to shared helpers that sync the quote grid and fill the order
 * panel. Cancel replies look up the order by local system code and move its status forward. From
 * there the change spreads to strategy, pending-order, all-order and stop-loss/profit lists, to a
 * funds query and to an Excel receipt. Replies for orders not yet known are parked in
 * waitUpdateWeituoInfoCancelResponseInfoListInner, which every finished path clears again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Markup;
using System.Xml.XPath;

using Wpf.Controls;
using FileHelper = ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip;

using CybeRa.common;
using CybeRa.bean;
using Utils = CybeRa.common.Utils;
using Constants = CybeRa.common.Constants;

using CommonClassLib;
using ClassLibrarySocket;

using ClassLibraryGlobalValue;

using System.Windows.Forms;
using System.Diagnostics.Eventing.Reader;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        #region 内盘入账

        /// <summary>
        /// Runs when a holdings row is selected. It resolves the row and checks the auto-fill flag;
        /// the order panel is filled by the double-click handler below.
        /// </summary>
        private void DataGridRow_ChiCangInner_Total_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // CurrentItem is the item of the current cell and can be null even while a row is
                // selected. The fallback reads Items at SelectedIndex, and SelectedIndex -1 means
                // nothing is selected, so no lookup is made.
                HoldInfoInner holdInfo = dataGrid_ChiCang_Inner.CurrentItem as HoldInfoInner;
                if (holdInfo == null && dataGrid_ChiCang_Inner.SelectedIndex != -1)
                {
                    holdInfo = dataGrid_ChiCang_Inner.Items[dataGrid_ChiCang_Inner.SelectedIndex] as HoldInfoInner;
                }

                // Rows without a contract code are ignored, so placeholder or blank rows never
                // reach the order panel.
                if (holdInfo != null && !Utils.isNull(holdInfo.code))
                {
                    if (xiadanInfo.Normal_Click_HangQingOrChiCang_AutoFill_Flag.Equals(Constants.FLAG_ON))
                    {
                    }
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// A double-click on a holding first moves the quote grid to the same contract. It then
        /// either fills the whole order panel from the holding or only sets the open/close choice
        /// to a closing action.
        /// </summary>
        private void DataGridRow_ChiCangInner_Total_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Same row resolution as the Selected handler: CurrentItem first, then the item at
                // SelectedIndex when that is not -1.
                HoldInfoInner holdInfo = dataGrid_ChiCang_Inner.CurrentItem as HoldInfoInner;
                if (holdInfo == null && dataGrid_ChiCang_Inner.SelectedIndex != -1)
                {
                    holdInfo = dataGrid_ChiCang_Inner.Items[dataGrid_ChiCang_Inner.SelectedIndex] as HoldInfoInner;
                }

                if (holdInfo != null && !Utils.isNull(holdInfo.code))
                {
                    // Both code and exchange are passed, so a contract code listed on more than
                    // one exchange still selects the right quote row.
                    selectHangQingRowByCode(holdInfo.code, holdInfo.jiaoyisuo_code);

                    // When InnerTradeFlag is set, filledChiCangOrderDataInner does all the
                    // filling. The branch below only touches the open/close combo box.
                    if (InnerTradeFlag)
                    {
                        filledChiCangOrderDataInner(holdInfo);
                    }
                    else
                    {
                        // isZuoYouModel picks which of the two order panels gets the value:
                        // comboBox_KaiPing2 in that layout, comboBox_KaiPing otherwise.
                        if (isZuoYouModel)
                        {
                            comboBox_KaiPing2.Text = Constants.TRADE_KAIPING_PINGCANG;
                        }
                        else
                        {
                            comboBox_KaiPing.Text = Constants.TRADE_KAIPING_PINGCANG;
                        }

                        // The final open/close value is decided here. For exchange code "SHFE"
                        // with any today-opened buy or sell quantity, TRADE_KAIPING_PINGJIN is
                        // used; in every other case TRADE_KAIPING_PINGCANG is used. Example: SHFE
                        // with todayHoldBuyNumber 2 and todayHoldSaleNumber 0 gives PINGJIN. DCE
                        // with todayHoldBuyNumber 5 gives PINGCANG.
                        if (holdInfo.jiaoyisuo_code == "SHFE" && (holdInfo.todayHoldBuyNumber > 0 || holdInfo.todayHoldSaleNumber > 0))
                        {
                            if (isZuoYouModel)
                            {
                                comboBox_KaiPing2.Text = Constants.TRADE_KAIPING_PINGJIN;
                            }
                            else
                            {
                                comboBox_KaiPing.Text = Constants.TRADE_KAIPING_PINGJIN;
                            }
                        }
                        else
                        {
                            if (isZuoYouModel)
                            {
                                comboBox_KaiPing2.Text = Constants.TRADE_KAIPING_PINGCANG;
                            }
                            else
                            {
                                comboBox_KaiPing.Text = Constants.TRADE_KAIPING_PINGCANG;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Keeps the quote grid in step with the holdings selection. When the selection becomes
        /// empty, the order entry fields are cleared instead.
        /// </summary>
        private void dataGrid_ChiCangInner_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (dataGrid_ChiCang_Inner.SelectedItem != null)
                {
                    // The 'as' cast relies on every item of dataGrid_ChiCang_Inner being a
                    // HoldInfoInner.
                    HoldInfoInner holdInfo = dataGrid_ChiCang_Inner.SelectedItem as HoldInfoInner;
                    selectHangQingRowByCode(holdInfo.code, holdInfo.jiaoyisuo_code);
                }
                else
                {
                    // Reached whenever SelectedItem is null, for example after the selected row
                    // leaves the grid. The order panel then does not keep data of a holding that
                    // is no longer selected.
                    clearOrderData();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// The context-menu action reuses the shared auto-width helper, with the domestic holdings
        /// grid as its target.
        /// </summary>
        private void MenuItem_DataGrid_ChiCangInner_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_ChiCang_Inner);
        }

        private void MenuItem_DataGrid_ChiCangInner_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // ColumnDisplay receives the column settings file of the domestic holdings grid.
                // Setting Owner keeps the window in front of the main window, and WPF closes it
                // with its owner. Show rather than ShowDialog leaves the main window usable while
                // it is open.
                ColumnDisplay columnDisplay = new ColumnDisplay(ColumnDisplayFile_ChiCang_inner);
                columnDisplay.Owner = this;
                columnDisplay.Show();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        /// <summary>
        /// Same auto-width helper, applied to the domestic funds grid.
        /// </summary>
        private void MenuItem_DataGrid_ZiJinInner_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_ZiJinInner);
        }

        private void MenuItem_DataGrid_ZiJinInner_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Opens the column settings window for the domestic funds grid, non-modal and
                // owned by the main window like the holdings version.
                ColumnDisplay columnDisplay = new ColumnDisplay(ColumnDisplayFile_ZiJinInner);
                columnDisplay.Owner = this;
                columnDisplay.Show();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        #endregion

        #region 行情--入账
        /// <summary>
        /// Each loadMarketDataDisplay_* method finds the quote tab whose header is the exchange
        /// name, then calls initMarketDataDisplay. The call passes the number stored in the tab's
        /// Tag, the shared dataGrid_HangQing and the shared stock and quote lists. The five methods
        /// differ only in the header string.
        /// </summary>
        public void loadMarketDataDisplay_SHEN()
        {
            try
            {
                System.Windows.Controls.TabItem tabItem = findMarketTabItemByHeader("SHEN");
                // A missing tab makes the load a silent no-op rather than an error.
                if (tabItem == null) return;

                // Tag holds a number as text, which is parsed and passed as the first argument to
                // initMarketDataDisplay. Tag must be non-null, because ToString is called on it.
                int tempInt = Utils.PaseInt(tabItem.Tag.ToString());
                initMarketDataDisplay(tempInt, dataGrid_HangQing, "SHEN", this.StockDataList, "", fenggeInfo, hangqingInfoList);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Same steps as the SHEN loader, for the tab headed "DCE".
        /// </summary>
        public void loadMarketDataDisplay_DCE()
        {
            try
            {
                System.Windows.Controls.TabItem tabItem = findMarketTabItemByHeader("DCE");
                if (tabItem == null) return;

                int tempInt = Utils.PaseInt(tabItem.Tag.ToString());
                initMarketDataDisplay(tempInt, dataGrid_HangQing, "DCE", this.StockDataList, "", fenggeInfo, hangqingInfoList);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Same steps as the SHEN loader, for the tab headed "CZCE".
        /// </summary>
        public void loadMarketDataDisplay_CZCE()
        {
            try
            {
                System.Windows.Controls.TabItem tabItem = findMarketTabItemByHeader("CZCE");
                if (tabItem == null) return;

                int tempInt = Utils.PaseInt(tabItem.Tag.ToString());
                initMarketDataDisplay(tempInt, dataGrid_HangQing, "CZCE", this.StockDataList, "", fenggeInfo, hangqingInfoList);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Same steps as the SHEN loader, for the tab headed "SHFE".
        /// </summary>
        public void loadMarketDataDisplay_SHFE()
        {
            try
            {
                System.Windows.Controls.TabItem tabItem = findMarketTabItemByHeader("SHFE");
                if (tabItem == null) return;

                int tempInt = Utils.PaseInt(tabItem.Tag.ToString());
                initMarketDataDisplay(tempInt, dataGrid_HangQing, "SHFE", this.StockDataList, "", fenggeInfo, hangqingInfoList);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Same steps as the SHEN loader, for the tab headed "CFFEX".
        /// </summary>
        public void loadMarketDataDisplay_CFFEX()
        {
            try
            {
                System.Windows.Controls.TabItem tabItem = findMarketTabItemByHeader("CFFEX");
                if (tabItem == null) return;

                int tempInt = Utils.PaseInt(tabItem.Tag.ToString());
                initMarketDataDisplay(tempInt, dataGrid_HangQing, "CFFEX", this.StockDataList, "", fenggeInfo, hangqingInfoList);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }



        private void dataGrid_HangQing_DCE_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The per-exchange grid events cast sender to DataGrid and forward it to one shared
            // handler. Each exchange grid therefore gets identical selection, scroll and resize
            // behaviour, and changes belong in the shared method.
            dataGrid_HangQing_SelectionChanged((System.Windows.Controls.DataGrid)sender, e);
        }

        private void dataGrid_HangQing_DCE_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            dataGrid_HangQing_ScrollViewer_ScrollChanged((System.Windows.Controls.DataGrid)sender, e);
        }

        private void dataGrid_HangQing_DCE_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((System.Windows.Controls.DataGrid)sender, e);
        }

        private void DataGridRow_HangQing_DCE_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The double-click wrappers pass sender and e through unchanged, and add a
                // try/catch so an exception from the shared handler is only logged.
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        private void dataGrid_HangQing_CZCE_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Forwards CZCE grid selection changes to the shared quote-grid handler.
            dataGrid_HangQing_SelectionChanged((System.Windows.Controls.DataGrid)sender, e);
        }

        private void dataGrid_HangQing_CZCE_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            dataGrid_HangQing_ScrollViewer_ScrollChanged((System.Windows.Controls.DataGrid)sender, e);
        }

        private void dataGrid_HangQing_CZCE_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((System.Windows.Controls.DataGrid)sender, e);
        }


        private void DataGridRow_HangQing_CZCE_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // CZCE double-click goes through the same shared handler, with exceptions logged
                // here.
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }



        private void dataGrid_HangQing_SHFE_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Forwards SHFE grid selection changes to the shared quote-grid handler.
            dataGrid_HangQing_SelectionChanged((System.Windows.Controls.DataGrid)sender, e);
        }

        private void dataGrid_HangQing_SHFE_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            dataGrid_HangQing_ScrollViewer_ScrollChanged((System.Windows.Controls.DataGrid)sender, e);
        }

        private void dataGrid_HangQing_SHFE_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((System.Windows.Controls.DataGrid)sender, e);
        }

        private void DataGridRow_HangQing_SHFE_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }



        private void dataGrid_HangQing_FFEX_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Forwards FFEX grid selection changes to the shared quote-grid handler.
            dataGrid_HangQing_SelectionChanged((System.Windows.Controls.DataGrid)sender, e);
        }

        private void dataGrid_HangQing_FFEX_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            dataGrid_HangQing_ScrollViewer_ScrollChanged((System.Windows.Controls.DataGrid)sender, e);
        }

        private void dataGrid_HangQing_FFEX_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((System.Windows.Controls.DataGrid)sender, e);
        }

        private void DataGridRow_HangQing_FFEX_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        #region 内盘刷新按钮处理
        private void button_Frush_ChiCangGuoNei_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With InnerTradeFlag set, the general holdings refresh does the work, called with
                // null sender and args. Otherwise the domestic connection is queried directly, and
                // only after a successful domestic-login check.
                if (InnerTradeFlag)
                {
                    button_Frush_ChiCang_Click(null, null);
                }
                else
                {
                    if (!isLoginInner())
                    {
                        return;
                    }

                    // beginLoadData receives the progress text before any list is touched.
                    beginLoadData("加载国内持仓数据");
                    // The list is walked from the end so that RemoveAt never shifts an index not
                    // yet visited. Example: with 3 rows, removing index 2 and then index 1 leaves
                    // index 0 in place. Rows for which isInnerContractNengYuan returns true for
                    // their exchange code are kept; every other row is removed before the new
                    // query.
                    for (int i = holdDataListInner.Count - 1; i >= 0; i--)
                    {
                        if (!Utils.isInnerContractNengYuan(holdDataListInner[i].jiaoyisuo_code))
                        {
                            holdDataListInner.RemoveAt(i);
                        }
                    }

                    // The local refresh flag, the connection's fresh-hold flag and the cleared
                    // connection holdList are all set before the OPENSEARCH request is sent. The
                    // query therefore starts from an empty list.
                    isFrushHoldDataListInner = true;

                    frontServerConnectionObj_CITT.isFreshHoldFlag = true;
                    frontServerConnectionObj_CITT.holdList.Clear();
                    frontServerConnectionObj_CITT.requestData(CommandCode.OPENSEARCH, "");

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        #region 内盘处理修改响应
        /// <summary>
        /// Handles a cancel reply for a domestic order. It parses the reply, finds the order by
        /// local system code and, when something was really cancelled, runs follow-up orders and
        /// moves the status forward. It then updates strategy, pending-order and all-order data,
        /// asks for funds and sends the Excel receipt. Each exit removes obj from the waiting list,
        /// except the branch that parks it for an order not yet known.
        /// </summary>
        public void updateCancelDataInner(NetInfo obj)
        {
            try
            {
                CancelResponseInfo responseInfo = new CancelResponseInfo();
                // MyReadString fills the reply fields, including orderNo, filledNumber,
                // cancelNumber and the cancel time and user, from the raw text in obj.infoT.
                responseInfo.MyReadString(obj.infoT);

                //收到响应时将该委托号从自动撤单或反向开仓等待撤单成功未完成队列中去掉
                this.resetAutoCancelList(obj.localSystemCode, responseInfo.code);
                // Both pending-cancel lists are cleared before the order lookup, so the clean-up
                // also happens when the order is unknown and the method returns early.
                this.resetCancelAllDataList(obj.localSystemCode, responseInfo.code);

                // tempInfo only carries the filled count, cancel time and cancel user from the
                // reply. These are compared with, or copied onto, the real order further down.
                WeiTuoInfo tempInfo = new WeiTuoInfo();
                tempInfo.okNumber = responseInfo.filledNumber;
                tempInfo.chedanTime = responseInfo.cancelTime;
                tempInfo.chedanUser = responseInfo.userId;
                tempInfo.orderNo = responseInfo.orderNo;


                // Orders are matched by local system code, not by exchange order number, because
                // the reply may arrive before the order itself is known.
                WeiTuoInfo updateInfo = this.getWeituoInfoByLocalNoInner(obj.localSystemCode);
                if (updateInfo == null)
                {
                    if (Utils.isNull(responseInfo.orderNo))
                    {
                    }
                    else
                    {
                        // Only replies that carry an order number are parked for the order to
                        // appear later. The Contains check stops a repeated reply from being
                        // queued twice. Replies without an order number and without a known order
                        // are dropped.
                        if (!this.waitUpdateWeituoInfoCancelResponseInfoListInner.Contains(obj))
                        {
                            this.waitUpdateWeituoInfoCancelResponseInfoListInner.Add(obj);
                        }
                    }
                    return;

                }
                else if (Utils.isNull(responseInfo.orderNo))
                {
                    //更新订单
                    updateInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                    // A known order with a reply lacking an order number is marked as an
                    // instruction failure. Its colour is recomputed, and strategy orders refresh
                    // their strategy view.
                    updateInfo.cellFontColor = Utils.getStatusColor(updateInfo.status);
                    if (!Utils.isNull(updateInfo.strategyId))
                    {
                        this.updateStrategyOrderDataByDetailWeiTuoInfo(updateInfo);
                    }

                    if (this.waitUpdateWeituoInfoCancelResponseInfoListInner.Contains(obj))
                    {
                        this.waitUpdateWeituoInfoCancelResponseInfoListInner.Remove(obj);
                    }
                    return;
                }
                else if (!Utils.isNull(tempInfo.okNumber) && tempInfo.okNumber.Equals(updateInfo.tradeNumber))
                {
                    // Reached when the reported filled count equals the order quantity as strings,
                    // for example "5" and "5": the order has fully traded and nothing was
                    // cancelled. Because the comparison is textual, "5" and "05" count as
                    // different.
                    if (this.waitUpdateWeituoInfoCancelResponseInfoListInner.Contains(obj))
                    {
                        this.waitUpdateWeituoInfoCancelResponseInfoListInner.Remove(obj);
                    }
                    return;
                }
                else
                {
                    // A cancel count of "0" means no lots were removed, so the order keeps its
                    // state and only the waiting entry is dropped.
                    if (responseInfo.cancelNumber == "0")
                    {
                        if (this.waitUpdateWeituoInfoCancelResponseInfoListInner.Contains(obj))
                        {
                            this.waitUpdateWeituoInfoCancelResponseInfoListInner.Remove(obj);
                        }
                        return;
                    }

                    // Cancel user, cancel time and the cancelled-response text are recorded on the
                    // order before any follow-up action reads it.
                    updateInfo.chedanUser = tempInfo.chedanUser;
                    updateInfo.chedanTime = tempInfo.chedanTime;
                    updateInfo.responseInfo = Constants.TRADE_RESPONSE_SUCCESS_CANCELED;

                    // The follow-up actions (chase order, repeated close, price chase, reorder)
                    // are started before the status change below. The chase, repeated-close and
                    // price-chase flags are cleared as they run, so a repeated reply does not
                    // start them again.
                    if (updateInfo.isZhuiDan)
                    {
                        updateInfo.isZhuiDan = false;
                        updateInfo.isZhuiDanOrdered = true;
                        updateInfo.BeiDongZhuiDanInnerCanceledOrder();
                    }
                    //出发平仓止盈的反复报单
                    if (updateInfo.isPingZhuDong)
                    {
                        updateInfo.isPingZhuDong = false;
                        updateInfo.PingCangZhuDong();
                    }

                    //出发追价
                    if (updateInfo.isAutoTimerZhuiJia)
                    {
                        // The timer-driven price chase is checked first. Because of the else-if,
                        // ReorderZhuDong runs only when that timer chase is not set.
                        updateInfo.isZhuiJia = false;
                        updateInfo.isZhuiJiaOrdered = true;

                        updateInfo.BeiDongZhuiJiaInnerCanceledOrder();
                    }
                    else if (updateInfo.isAutoZhudongCancelAndReorder)
                    {
                        updateInfo.ReorderZhuDong();
                    }

                    // Local codes starting with "YS" belong to an entry in yingsunsetDataList,
                    // whose yingsunNo is the code with its first two characters removed.
                    if (obj.localSystemCode.StartsWith("YS"))
                    {
                        YingSunSetInfo tempYSInfo = null;
                        lock (this.yingsunsetDataList)
                        {
                            // The list is only read under its lock; the matched entry is then
                            // updated outside the lock.
                            tempYSInfo = this.yingsunsetDataList.FirstOrDefault(p => p.yingsunNo == obj.localSystemCode.Substring(2));
                        }
                        if (tempYSInfo != null)
                        {
                            // The cancelled quantity is the ordered amount minus the filled
                            // amount. Example: tradeNumber "10" and okNumber "3" give "7". The
                            // status becomes the name that getYingSunSetStatusNameByCode returns
                            // for code "3".
                            tempYSInfo.canceledQuantity = (Utils.PaseInt(updateInfo.tradeNumber) - Utils.PaseInt(updateInfo.okNumber)).ToString();
                            tempYSInfo.status = Utils.getYingSunSetStatusNameByCode("3");
                        }
                    }

                    // An order already in one of the two cancelled states means this reply is a
                    // repeat. The method stops here, so the list, funds and Excel updates below
                    // run at most once per cancellation.
                    if (updateInfo.status.Equals(Constants.TRADE_STATUS_YICHEDAN)
                        || updateInfo.status.Equals(Constants.TRADE_STATUS_YICHEYUDAN))
                    {
                        if (this.waitUpdateWeituoInfoCancelResponseInfoListInner.Contains(obj))
                        {
                            this.waitUpdateWeituoInfoCancelResponseInfoListInner.Remove(obj);
                        }
                        return;
                    }
                    else if (updateInfo.status.Equals(Constants.TRADE_STATUS_YIPAIDUI))
                    {
                        // A fully queued order becomes cancelled, and a partly filled order
                        // becomes cancelled-with-remainder. Any other status leaves the order
                        // unchanged and returns before the updates below.
                        updateInfo.status = Constants.TRADE_STATUS_YICHEDAN;
                    }
                    else if (updateInfo.status.Equals(Constants.TRADE_STATUS_BUFEN))
                    {
                        updateInfo.status = Constants.TRADE_STATUS_YICHEYUDAN;
                    }
                    else
                    {
                        if (this.waitUpdateWeituoInfoCancelResponseInfoListInner.Contains(obj))
                        {
                            this.waitUpdateWeituoInfoCancelResponseInfoListInner.Remove(obj);
                        }
                        return;
                    }

                    // The display colour is recomputed only after the status changes, so it always
                    // matches the new status.
                    updateInfo.cellFontColor = Utils.getStatusColor(updateInfo.status);


                    //自动改单
                    if (!Utils.isNull(updateInfo.strategyId) && updateInfo.isAutoModify)
                    {
                        // Strategy orders flagged for automatic modify are re-placed through
                        // do_order_for_selfstrategy for the paired order, strategyWeituoInfo. The
                        // paired order's contract supplies the strategy. detailDef is the strategy
                        // entry whose code matches the cancelled order, and FirstOrDefault gives
                        // null if there is none.
                        WeiTuoInfo oppsiteInfo = updateInfo.strategyWeituoInfo;
                        StockInfo oppsiteStockInfo = this.getStockInfoByCode(oppsiteInfo.code);
                        StockInfo stockInfo = this.getStockInfoByCode(updateInfo.code);

                        StrategyDetailDef detailDef = oppsiteStockInfo.strategyInfo.selfList.FirstOrDefault(p => p.code == updateInfo.code);

                        decimal headerStopLossPrice;
                        headerStopLossPrice = 0;
                        decimal headerPrice;
                        headerPrice = 0;

                        decimal tempNewDecimal;
                        tempNewDecimal = 0;
                        // The reference price comes from the cancelled order's own contract: the
                        // buy quote for a buy order, the sell quote otherwise, each passed through
                        // getMarketHideData before parsing.
                        if (updateInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            tempNewDecimal = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                        }
                        else
                        {
                            tempNewDecimal = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                        }

                        //为了预防万一当前市场已经到达止损价位2013-07-17
                        if (oppsiteStockInfo.strategyInfo.selfList[0].mainRange != 0)
                        {
                            // With a non-zero mainRange, a band of mainRange ticks is set on each
                            // side of the reference price. Example: price 3500, mainRange 5, tick
                            // 1 give headerPrice 3505 and headerStopLossPrice 3495. With mainRange
                            // 0 both stay 0 and are passed as "0".
                            headerPrice = tempNewDecimal + oppsiteStockInfo.strategyInfo.selfList[0].mainRange
                                * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo));

                            headerStopLossPrice = tempNewDecimal - oppsiteStockInfo.strategyInfo.selfList[0].mainRange
                                * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo));


                        }

                        // The new order reuses the cancelled order's original price and its full
                        // tradeNumber, not the unfilled remainder, and keeps its safe-order and
                        // direct-order settings.
                        do_order_for_selfstrategy(
                            oppsiteStockInfo
                            , oppsiteStockInfo.strategyInfo
                
                            , detailDef
                            , oppsiteInfo
                            , Utils.PaseDecimal(updateInfo.originalPrice)
                            , Utils.PaseInt(updateInfo.tradeNumber)
                            , null
                      
                            , updateInfo.isSafeOrder
                            , updateInfo.isDirectOrder
                            , false
               
              
                            , null
                            , headerStopLossPrice.ToString()
                            , headerPrice.ToString()
                            , 0);
                    }


                    else if (!Utils.isNull(updateInfo.strategyId) && (!updateInfo.isZhuiDanOrdered))
                    {
                        // For other strategy orders not already re-placed by a chase, any open
                        // message window is closed. Dispatcher.Invoke does this on the window's UI
                        // thread. isManualClose is cleared before Close, and nulling msgWin stops
                        // a later reply from closing it again.
                        if (updateInfo.msgWin != null)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                updateInfo.msgWin.isManualClose = false;
                                updateInfo.msgWin.Close();
                                updateInfo.msgWin = null;
                            }));


                        }

                        this.updateStrategyOrderDataByDetailWeiTuoInfo(updateInfo);
                    }



                    // The pending-order view is updated for every order that reached a cancelled
                    // state, strategy or not.
                    this.updateGuaDanDataByWeituoInfo(updateInfo);


                    //清除委托数据
                    WeiTuoInfo allOrderWeituoInfo = null;
                    // The matching entry is found and removed under two separate locks on
                    // allOrderDataList, keyed by localNo. No entry means nothing is removed.
                    lock (allOrderDataList)
                    {
                        allOrderWeituoInfo = this.allOrderDataList.FirstOrDefault(p => p.localNo == updateInfo.localNo);
                    }
                    if (allOrderWeituoInfo != null)
                    {
                        lock (allOrderDataList)
                        {
                            this.allOrderDataList.Remove(allOrderWeituoInfo);
                        }
                    }

                    //刷新资金
                    if (!frontServerConnectionObj_CITT.isLoadDataFlag)
                    {
                        //修改为直接刷新资金，而模拟入账不生效
                        frontServerConnectionObj_CITT.requestData(CommandCode.ACCOUNTSEARCH, "");
                    }

                    //excel回执
                    if (updateInfo.excelOrderFlag)
                    {
                        // The Excel receipt is an "@"-joined string in this field order: command,
                        // system number, order number, cancel number, exchange, contract, buy/sell
                        // code, cancel count, cancel date and cancel time.
                        string responseStr = "";
                        responseStr = responseStr + CommandCode.CANCEL;
                        responseStr = responseStr + "@" + updateInfo.systemNo;//local_system_no
                        responseStr = responseStr + "@" + updateInfo.orderNo;
                        responseStr = responseStr + "@" + responseInfo.cancelNo;
                        responseStr = responseStr + "@" + updateInfo.jiaoyisuo_code;
                        responseStr = responseStr + "@" + updateInfo.code;
                        responseStr = responseStr + "@" + Utils.getBuySaleByName(updateInfo.buySale);
                        responseStr = responseStr + "@" + responseInfo.cancelNumber;
                        responseStr = responseStr + "@" + responseInfo.cancelDate;
                        responseStr = responseStr + "@" + responseInfo.cancelTime;

                        // The success notice and the receipt are sent together on the UI thread,
                        // in that order.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            doExcelRequestSuccess(CommandCode.CANCEL, "撤单成功");
                            sendMsgToExcel(responseStr);
                        }));
                    }

                }



                // Reached only on the successful-cancel path; every earlier exit clears the
                // waiting entry itself or deliberately leaves it parked.
                if (this.waitUpdateWeituoInfoCancelResponseInfoListInner.Contains(obj))
                {
                    this.waitUpdateWeituoInfoCancelResponseInfoListInner.Remove(obj);
                }

            }
            catch (ZDException ex)
            {
                // ZDException is caught separately but logged exactly like any other exception.
                this.logException(ex);
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }

        /// <summary>
        /// Applies a confirmed modify to the domestic order with the same exchange order number. It
        /// copies the new quantity, price and trigger price to the order and to the matching
        /// pending-order entry, then optionally shows a notice. A reply for an unknown contract is
        /// logged and dropped. A reply matching no order changes nothing.
        /// </summary>
        public void updateModifyDataInner(NetInfo obj)
        {
            try
            {
                OrderResponseInfo responseInfo = new OrderResponseInfo();
                responseInfo.MyReadString(obj.infoT);

                //修改委托列表和个单并刷新界面数据

                HeYueInfo heYueInfo = this.getHeyueInfoByCode(responseInfo.code);
                if (heYueInfo == null)
                {
                    this.exceptionMsgLog.log(LogLevel.IMPORTANT, "updateModifyDataInner处理合约不存在！" + obj.MyToString());
                    return;
                }

                int moneyDotLength = 0;


                // The number of decimal places for prices comes from the contract, so the reply
                // price is formatted the way that contract is displayed.
                moneyDotLength = this.getMoneyDotLength(heYueInfo);



                WeiTuoInfo updateInfo = null;
                // The count is read once and the first order with an equal orderNo is used, with
                // no lock on WeiTuoDataList.
                int weituoCount = this.WeiTuoDataList.Count;
                for (int i = 0; i < weituoCount; i++)
                {
                    if (this.WeiTuoDataList[i].orderNo == responseInfo.orderNo)
                    {
                        updateInfo = this.WeiTuoDataList[i];
                        break;
                    }
                }


                if (updateInfo != null)
                {
                    //更新委托数据
                    updateInfo.tradeNumber = responseInfo.orderNumber;
                    //----2014-9-1  为了解决009黄金9799改为9999黄金显示9971.43 回报解析出错
                    updateInfo.tradePrice = Utils.getFormatMoney_DotLenOld(responseInfo.orderPrice, moneyDotLength);

                    // The trigger price is copied only for stop-limit and stop-market orders. For
                    // other types the existing value is kept and mirrored to the pending-order
                    // entry unchanged.
                    if (updateInfo.orderType == Constants.TRADE_ORDERTYPE_STOPLIMIT
                                        || updateInfo.orderType == Constants.TRADE_ORDERTYPE_STOPMARKET)
                    {
                        updateInfo.triggerPrice = Utils.getFormatMoney_DotLenOld(responseInfo.triggerPrice, moneyDotLength);
                    }

                    GuaDanInfo guaDanInfo = null;
                    // The pending-order entry is looked up under the GuaDanDataList lock. Its
                    // fields are then set from the already formatted order values, so both views
                    // show the same text.
                    lock (this.GuaDanDataList)
                    {
                        guaDanInfo = this.GuaDanDataList.FirstOrDefault(p => p.orderNo == responseInfo.orderNo);
                    }
                    if (guaDanInfo != null)
                    {
                        guaDanInfo.tradeNumber = updateInfo.tradeNumber;
                        guaDanInfo.tradePrice = updateInfo.tradePrice;
                        guaDanInfo.triggerPrice = updateInfo.triggerPrice;
                    }

                    // The notice shows only when the setting equals "1". Dispatcher.Invoke is
                    // synchronous, so the calling thread waits until the message box is dismissed.
                    if (xiadanInfo.Normal_Modify_Notice_Flag == "1")
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            System.Windows.Forms.MessageBox.Show("改单成功！", "改单提示");
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        #region 内盘响应出错
        /// <summary>
        /// 出错数据返回
        /// </summary>
        /// <param name="obj"></param>
        public void do_ErrorDataInner(NetInfo obj)
        {
            try
            {
                // Every error reply is logged and recorded first, whether or not a matching order
                // is found.
                errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, obj.code + " ;localSystemCode=" + obj.localSystemCode + " ;systemCode=" + obj.systemCode + " ;errorcode=" + obj.errorCode);

                this.recordErrorInfo(obj);

                WeiTuoInfo weituoInfo = null;
                // Without a local system code no order is looked up, and every branch below skips
                // its update.
                if (!Utils.isNull(obj.localSystemCode))
                {
                    weituoInfo = getWeituoInfoByLocalNoInner(obj.localSystemCode);
                }

                if (obj.code == CommonClassLib.CommandCode.ORDER)
                {
                    if (weituoInfo != null)
                    {
                        // Error 0000 marks the order as an instruction failure. Errors 0001 and
                        // 0032 both set the insufficient-funds status, each with its own message.
                        if (obj.errorCode == ErrorCode.ERR_ORDER_0000)
                        {
                            weituoInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                            weituoInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);
                            weituoInfo.responseInfo = ErrorCode.ERR_ORDER_0000_MSG;

                        }
                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0001)
                        {
                            weituoInfo.status = Constants.TRADE_STATUS_ZIJIN_LESS;
                            weituoInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);
                            weituoInfo.responseInfo = ErrorCode.ERR_ORDER_0001_MSG;
                        }

                        else if (obj.errorCode == ErrorCode.ERR_ORDER_0032)
                        {
                            weituoInfo.status = Constants.TRADE_STATUS_ZIJIN_LESS;
                            weituoInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);
                            weituoInfo.responseInfo = ErrorCode.ERR_ORDER_0032_MSG;
                        }
                        else
                        {
                            //--01-12新增
                            string errorMsg = ErrorCode.getErrorMsgByCodeForClient(obj.errorCode);
                            // For other order errors, the status changes only when the code has no
                            // client message and the order is still in the requested state. The
                            // raw error code then becomes the response text. In every other case
                            // the order is left as it was.
                            if (Utils.isNull(errorMsg) && weituoInfo.status == Constants.TRADE_STATUS_YIQINGQIU)
                            {
                                weituoInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                                weituoInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);
                                weituoInfo.responseInfo = obj.errorCode;
                            }
                        }

                        // Strategy orders refresh their strategy view after any order error, even
                        // when the status did not change.
                        if (!Utils.isNull(weituoInfo.strategyId))
                        {
                            this.updateStrategyOrderDataByDetailWeiTuoInfo(weituoInfo);
                        }
                    }
                }


                else if (obj.code == CommandCode.CANCEL)
                {
                    if (weituoInfo != null)
                    {
                        // A failed cancel makes a strategy order cancellable again.
                        // manualCancelFlag is reset unless a chase or active close is pending. A
                        // pending automatic modify is dropped and modifying is allowed again.
                        if (!Utils.isNull(weituoInfo.strategyId))
                        {
                            weituoInfo.canCancelFlag = true;
                            if (!weituoInfo.isZhuiDan && !weituoInfo.isPingZhuDong)
                            {
                                weituoInfo.manualCancelFlag = false;//20131022
                            }
                            if (weituoInfo.isAutoModify)
                            {
                                weituoInfo.isAutoModify = false;
                                weituoInfo.canModifyFlag = true;//20141110
                            }
                        }

                        //20140711已经成交已没有剩余数量无法撤单
                        if (obj.errorCode == ErrorCode.ERR_ORDER_0014)
                        {
                            // Error 0014 gets its own message. For other codes the raw code is
                            // shown only when no client message exists.
                            weituoInfo.responseInfo = ErrorCode.ERR_ORDER_0014_MSG;
                        }
                        else
                        {
                            //--01-12新增
                            string errorMsg = ErrorCode.getErrorMsgByCodeForClient(obj.errorCode);
                            if (Utils.isNull(errorMsg))
                            {
                                weituoInfo.responseInfo = obj.errorCode;
                            }
                        }
                    }


                }

                else if (obj.code == CommandCode.MODIFY)
                {
                    if (weituoInfo != null)
                    {
                        // Modify errors follow the same rule: error 0016 has its own message,
                        // other codes are shown raw only when no client message exists.
                        if (obj.errorCode == ErrorCode.ERR_ORDER_0016)
                        {
                            weituoInfo.responseInfo = ErrorCode.ERR_ORDER_0016_MSG;
                        }
                        else
                        {
                            //--01-12新增
                            string errorMsg = ErrorCode.getErrorMsgByCodeForClient(obj.errorCode);
                            if (Utils.isNull(errorMsg))
                            {
                                weituoInfo.responseInfo = obj.errorCode;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        #region 菜单--内盘登录
        /// <summary>
        /// 内盘登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Inner_Login_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With useCTPAPIFlag the login dialog always opens. Otherwise it opens only while
                // not connected; when connected, the user is asked whether to restart the client,
                // with Cancel as the default button.
                if (this.useCTPAPIFlag)
                {
                    LoginInner loginInner = new LoginInner();
                    loginInner.Owner = this;
                    if (loginInner.ShowDialog() == true)
                    {

                    }

                    //20140730-增加通过重新登录的方式刷新内外盘数据接口
                    if (this.frontServerConnectionObj_CITT != null)
                    {
                        this.frontServerConnectionObj_CITT.loginInner = null;
                    }

                }
                else
                {
                    if (!isInnerTradeConnectedFlag)
                    {
                        // After the dialog closes, whatever its result, the connection's
                        // loginInner reference is cleared.
                        LoginInner loginInner = new LoginInner();
                        loginInner.Owner = this;
                        if (loginInner.ShowDialog() == true)
                        {

                        }

                        //20140730-增加通过重新登录的方式刷新内外盘数据接口
                        if (this.frontServerConnectionObj_CITT != null)
                        {
                            this.frontServerConnectionObj_CITT.loginInner = null;
                        }
                    }
                    else
                    {
                        if (System.Windows.Forms.MessageBox.Show("内盘交易重新登录需要重新启动交易客户端，您确定要重新启动吗？",
                            "内盘交易登录提示",
                            MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.OK)
                        {
                            // Confirming reuses the restart menu handler with null sender and
                            // args.
                            this.MenuItem_DoAgain_Click(null, null);
                        }
                    }
                }
                //内盘已登录时才能登出
                MenuItem_Inner_UnLogin.IsEnabled = !Utils.isNull(currentUserInner);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #endregion

        #region 资金信息显示走势图处理--内盘入帐
        // 资金信息显示走势图处理
        private void tabControl_Zijin_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The loop calls changeTabZiJinDisplay once, for the item that matches the
                // selected tab. When nothing is selected, nothing is called.
                System.Windows.Controls.TabItem selectedTabItem = tabControl_Zijin.SelectedItem as System.Windows.Controls.TabItem;
                for (int i = 0; i < tabControl_Zijin.Items.Count; i++)
                {
                    if (tabControl_Zijin.Items[i] == selectedTabItem)
                    {
                        this.changeTabZiJinDisplay(selectedTabItem);
                    }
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
