/*
 * Drives the hosted market grid, the order-entry price buttons, the watch lists and the connection
 * to the market-history message server for the main window. Selecting a market row sets
 * currContractCode, rebinds the price labels and text boxes to that row's StockInfo and fills the
 * order panel. Resizing or scrolling the grid recomputes the visible row window, marks only those
 * rows for refresh and requests market data again. The watch-list add and delete methods edit the
 * collections in hangqingInfoList and can rewrite the matching list file. The history socket
 * buffers chunked replies in msgMarketData until an end marker sends them to whichever analysis
 * chart is visible.
 */
using ActivityLibraryMarket;
using ClassLibrarySocket;
using CommonClassLib;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using WFAClient;
using Wpf.Controls;
using button = System.Windows.Controls.Button;
using Clipboard = System.Windows.Clipboard;
using Color = System.Drawing.Color;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridCheckBoxColumn = System.Windows.Controls.DataGridCheckBoxColumn;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataGridComboBoxColumn = System.Windows.Controls.DataGridComboBoxColumn;
using DataGridRow = System.Windows.Controls.DataGridRow;
using DataGridSelectionUnit = System.Windows.Controls.DataGridSelectionUnit;
using DataGridTextColumn = System.Windows.Controls.DataGridTextColumn;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Path = System.IO.Path;
using CybeRa.common;
using CybeRa.bean;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 行情显示切换
        /// <summary>
        /// Runs when the market grid changes size. In isZuoYouModel it keeps tabControl_HangQing at
        /// the grid's actual height, and in both layouts the one-argument overload then recomputes
        /// the visible-row window.
        /// </summary>
        private void DataGridView_Market_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                if (isZuoYouModel)
                {
                    // The resize is scheduled only when the heights differ, so an event that
                    // leaves the height unchanged does not queue another tab-control resize.
                    if (this.WinForm_Market.ActualHeight != this.tabControl_HangQing.Height)
                    {
                        this.tabControl_HangQing.Height = this.WinForm_Market.ActualHeight;
                        // The task runs on a thread-pool thread, so it sleeps about 100 ms and
                        // then runs tabControl_HangQing_SizeChanged on the UI thread through
                        // Dispatcher.Invoke. Touching WPF controls directly from the pool thread
                        // would throw. The handler is called with a null sender and null args.
                        Task taskChanegSize = new Task(() =>
                        {
                            Thread.Sleep(100);
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                tabControl_HangQing_SizeChanged(null, null);
                            }));
                        });
                        taskChanegSize.Start();
                    }
                }
                // This runs right away, before the delayed tab-control handler fires.
                DataGridView_Market_SizeChanged(sender);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// When Normal_WeiTuo_HangQing_SamePrice_Flag is "1", the two price text boxes follow the
        /// selected market row. Otherwise they are detached from any row but keep the text
        /// currently shown.
        /// </summary>
        private void bingMarketPriceToWeiTuoPrice()
        {
            try
            {
                if (xiadanInfo != null && xiadanInfo.Normal_WeiTuo_HangQing_SamePrice_Flag == "1")
                {
                    // The contexts are cleared first, so if no row is selected, or the selected
                    // row holds no StockInfo, the boxes stay unbound rather than showing the
                    // previous contract.
                    textBox_JiaGe.DataContext = null;
                    textBox_JiaGe2.DataContext = null;
                    if (dataGrid_HangQing.SelectedRows.Count > 0)
                    {
                        StockInfo selectedModel = dataGrid_HangQing.SelectedRows[0].DataBoundItem as StockInfo;
                        if (selectedModel != null)
                        {
                            ButtonsMarketInfo = selectedModel;
                            textBox_JiaGe.DataContext = ButtonsMarketInfo;
                            textBox_JiaGe2.DataContext = ButtonsMarketInfo;
                            // Each side takes the opposite side's price: buying follows salePrice
                            // and selling follows buyPrice, each passed through
                            // Utils.getMarketHideData. If the needed price is empty, followPrice
                            // keeps its old value.
                            if (this.currMaiMai == CybeRa.common.Constants.TRADE_BUYSALE_BUY && !Utils.isNull(ButtonsMarketInfo.salePrice))
                            {
                                ButtonsMarketInfo.followPrice = Utils.getMarketHideData(ButtonsMarketInfo.salePrice);
                            }
                            else if (this.currMaiMai == CybeRa.common.Constants.TRADE_BUYSALE_SALE && !Utils.isNull(ButtonsMarketInfo.buyPrice))
                            {
                                ButtonsMarketInfo.followPrice = Utils.getMarketHideData(ButtonsMarketInfo.buyPrice);
                            }
                        }
                    }
                }
                else
                {
                    // Dropping the DataContext also drops the bound text, so the text is read
                    // first and written back. The user keeps the price on screen, but it no longer
                    // updates with the market.
                    string text = textBox_JiaGe.Text;
                    textBox_JiaGe.DataContext = null;
                    textBox_JiaGe.Text = text;

                    text = textBox_JiaGe2.Text;
                    textBox_JiaGe2.DataContext = null;
                    textBox_JiaGe2.Text = text;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// Looks up the StockInfo for currContractCode, so the caller must set that code first. If
        /// no match is found, nothing is rebound.
        /// </summary>
        private void bindMarketPrice()
        {
            try
            {
                StockInfo hqInfo = getStockInfoByCode(this.currContractCode);
                if (hqInfo != null)
                {
                    ButtonsMarketInfo = hqInfo;
                    // The four buy and sale labels are bound here, before
                    // bingMarketPriceToWeiTuoPrice runs. They keep the object found by code even
                    // if that call reassigns ButtonsMarketInfo to the selected row's item.
                    buyPrice1.DataContext = ButtonsMarketInfo;
                    buyPrice2.DataContext = ButtonsMarketInfo;
                    salePrice1.DataContext = ButtonsMarketInfo;
                    salePrice2.DataContext = ButtonsMarketInfo;
                    bingMarketPriceToWeiTuoPrice();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// scrollChangeFlag guards against re-entry: a selection change raised while this handler
        /// runs, including one caused by the calls below, returns at once. The flag is cleared both
        /// on the normal path and in the catch block.
        /// </summary>
        private void DataGridView_Market_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (scrollChangeFlag)
                    return;
                scrollChangeFlag = true;
                String exchangeNo = getExchangeNo();
                // Finds the DataGridInfo of the tab currently shown. If none matches, the handler
                // only clears the flag.
                CybeRa.bean.DataGridInfo dataGridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == exchangeNo);
                if (dataGridInfo != null)
                {
                    if (dataGrid_HangQing.SelectedRows != null && dataGrid_HangQing.SelectedRows.Count > 0)
                    {
                        // The one-argument DataGridView_Market_SizeChanged reads oldSelectedRow
                        // and skips this row when it turns off needFreshFlag for rows that have
                        // left the view.
                        dataGridInfo.oldSelectedRow = dataGrid_HangQing.SelectedRows[0].Index;
                        currSelectedContract = dataGrid_HangQing.SelectedRows[0].Index;
                        dataGrid_HangQing.SelectedRows[0].DefaultCellStyle.SelectionBackColor = rowBackColor_market;
                        dataGrid_HangQing.SelectedRows[0].DefaultCellStyle.SelectionForeColor = brush_font_data_market;
                        // The bound item is cast with as. If the item is not a StockInfo, or its
                        // code is empty, all the rebinding below is skipped.
                        StockInfo infoMarket = dataGrid_HangQing.SelectedRows[0].DataBoundItem as StockInfo;
                        if (infoMarket != null && !Utils.isNull(infoMarket.code))
                        {
                            clearPopupList();
                            // currContractCode must be set before bindMarketPrice, which looks the
                            // contract up by this code. It must also be set before
                            // setMarketPriceOnButtons, which copies prices only when the codes
                            // match.
                            this.currContractCode = infoMarket.code;
                            this.currSelectedIndex = dataGrid_HangQing.SelectedRows[0].Index;

                            bindMarketPrice();
                            setCurrConstactName(infoMarket);
                            updateFirstPopupList(infoMarket);
                            updatePopupList(infoMarket, infoMarket.MarketData);

                            // The position grids lose their current item, so no position row stays
                            // current while fillXiadan fills the order panel from infoMarket.
                            if (dataGrid_ChiCang.CurrentItem != null)
                            {
                                dataGrid_ChiCang.CurrentItem = null;
                            }
                            if (dataGrid_ChiCang_Detail.CurrentItem != null)
                            {
                                dataGrid_ChiCang_Detail.CurrentItem = null;
                            }
                            if (dataGrid_ChiCang_Inner != null && dataGrid_ChiCang_Inner.CurrentItem != null)
                            {
                                dataGrid_ChiCang_Inner.CurrentItem = null;
                            }
                            fillXiadan(infoMarket, false);
                            setMarketPriceOnButtons(infoMarket);
                        }
                        // The position data is refreshed whenever a row is selected, even if its
                        // StockInfo has no code.
                        frush_ChiCangData();
                    }
                }
                scrollChangeFlag = false;
            }
            catch (Exception ex)
            {
                scrollChangeFlag = false;
                logException(ex);
            }
        }
        /// <summary>
        /// Adds infoDisplay to the watch list chosen by index: 1 is "自选一", 2 is "自选二" and 3 is the
        /// list named Constants.STARTEGY_NAME. Any other index does nothing. The delete methods
        /// number the same lists 0, 1 and 2.
        /// </summary>
        public void addContractToSelf(int index, StockInfo infoDisplay, bool saveToFileFlag)
        {
            try
            {
                if (index == 1)
                {
                    // Each branch looks its list up in hangqingInfoList by exchangeNo. If that
                    // list is absent, nothing is added.
                    CybeRa.bean.DataGridInfo dataGridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选一");
                    if (dataGridInfo != null)
                    {
                        // Duplicates are matched by code only. If the code is already present,
                        // nothing is added and the file is not rewritten.
                        StockInfo existsInfo = dataGridInfo.StockDataCollection.FirstOrDefault(p => p.code == infoDisplay.code);
                        if (existsInfo == null)
                        {
                            // With saveToFileFlag false, the change lives only in memory until a
                            // later save writes the whole list.
                            dataGridInfo.StockDataCollection.Add(infoDisplay);
                            if (saveToFileFlag)
                                saveSelfSelectedHangqingDataByDataGridInfo(dataGridInfo, HeYueSelectedListFile);
                        }
                    }
                }
                else if (index == 2)
                {
                    CybeRa.bean.DataGridInfo dataGridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选二");
                    if (dataGridInfo != null)
                    {
                        StockInfo existsInfo = dataGridInfo.StockDataCollection.FirstOrDefault(p => p.code == infoDisplay.code);
                        if (existsInfo == null)
                        {
                            dataGridInfo.StockDataCollection.Add(infoDisplay);
                            if (saveToFileFlag)
                                saveSelfSelectedHangqingDataByDataGridInfo(dataGridInfo, HeYueSelectedListFile2);
                        }
                    }
                }
                else if (index == 3)
                {
                    CybeRa.bean.DataGridInfo dataGridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == CybeRa.common.Constants.STARTEGY_NAME);
                    if (dataGridInfo != null)
                    {
                        StockInfo existsInfo = dataGridInfo.StockDataCollection.FirstOrDefault(p => p.code == infoDisplay.code);
                        if (existsInfo == null)
                        {
                            dataGridInfo.StockDataCollection.Add(infoDisplay);
                            if (saveToFileFlag)
                                saveSelfSelectedHangqingDataByDataGridInfo(dataGridInfo, HeYueSelectedListFile3);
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
        /// Rewrites fileName with a header line followed by one comma-separated line per StockInfo,
        /// in collection order. If info is null, only the header is written, and it still replaces
        /// the file's previous contents.
        /// </summary>
        private void saveSelfSelectedHangqingDataByDataGridInfo(CybeRa.bean.DataGridInfo info, string fileName)
        {
            try
            {
                List<string> list = new List<string>();
                list.Add("交易所代码,合约名称,合约代码,最小价格变动数,商品类型，点数,昨结算,货币编号,货币名称,合约年月");
                if (info != null)
                {
                    for (int i = 0; i < info.StockDataCollection.Count; i++)
                    {
                        StockInfo stock = info.StockDataCollection[i];

                        // Strategy-list entries whose productType is
                        // Constants.TRADE_HEYUE_TYPE_KUAQI are left out of the file but stay in
                        // the in-memory collection.
                        if (info.exchangeNo == CybeRa.common.Constants.STARTEGY_NAME && stock.productType == CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI)
                        {
                            continue;
                        }

                        string saveString = "";
                        // Nine fields come from the StockInfo and the tenth is an empty string.
                        // Every field, including the last, is followed by a comma.
                        saveString += Utils.nvl(stock.jiaoyisuo) + ","
                            + Utils.nvl(stock.name) + ","
                            + Utils.nvl(stock.code) + ","

                            + Utils.nvl(stock.minPriceChange) + ","
                            + Utils.nvl(stock.productType) + ","

                            + Utils.nvl(stock.productDot) + ","
                            + Utils.nvl(stock.oldClose) + ","
                            + Utils.nvl(stock.currencyNo) + ","
                            + Utils.nvl(stock.currencyName) + ","
                            + Utils.nvl("") + ",";
                        list.Add(saveString);
                    }
                }
                // The whole list is written in one call through Utils.saveFileContent_UTF8.
                Utils.saveFileContent_UTF8(fileName, list);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 从自选中删除合约
        /// </summary>
        public void delContractFromSelfAll(int tabIndex, bool saveToFileFlag)
        {
            try
            {
                // tabIndex 0 and 1 empty the "自选一" and "自选二" lists completely. tabIndex 2 removes
                // only strategy-list entries whose productType is "D". Any other value does
                // nothing.
                if (tabIndex == 0)
                {
                    CybeRa.bean.DataGridInfo dataGridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选一");
                    if (dataGridInfo != null)
                    {
                        dataGridInfo.StockDataCollection.Clear();
                        if (saveToFileFlag)
                            saveSelfSelectedHangqingDataByDataGridInfo(dataGridInfo, HeYueSelectedListFile);
                    }
                }
                else if (tabIndex == 1)
                {
                    CybeRa.bean.DataGridInfo dataGridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选二");
                    if (dataGridInfo != null)
                    {
                        dataGridInfo.StockDataCollection.Clear();
                        if (saveToFileFlag)
                            saveSelfSelectedHangqingDataByDataGridInfo(dataGridInfo, HeYueSelectedListFile2);
                    }
                }
                else if (tabIndex == 2)
                {
                    CybeRa.bean.DataGridInfo dataGridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == CybeRa.common.Constants.STARTEGY_NAME);
                    if (dataGridInfo != null)
                    {
                        // The loop walks backwards so that removing item i never shifts an item
                        // that has not been checked yet. A forward loop would skip the entry after
                        // each removal.
                        for (int i = dataGridInfo.StockDataCollection.Count - 1; i >= 0; i--)
                        {
                            if (dataGridInfo.StockDataCollection[i].productType == "D")
                            {
                                dataGridInfo.StockDataCollection.Remove(dataGridInfo.StockDataCollection[i]);
                            }
                        }
                        if (saveToFileFlag)
                            saveSelfSelectedHangqingDataByDataGridInfo(dataGridInfo, HeYueSelectedListFile3);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 从自选中删除合约
        /// </summary>
        public void delContractFromSelfSelect(int tabIndex, int rowIndex, bool saveToFileFlag)
        {
            try
            {
                // rowIndex is a position in the chosen list's StockDataCollection. An index
                // outside it makes RemoveAt throw ArgumentOutOfRangeException; the exception is
                // logged and the file is not rewritten.
                if (tabIndex == 0)
                {
                    CybeRa.bean.DataGridInfo dataGridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选一");
                    if (dataGridInfo != null)
                    {
                        dataGridInfo.StockDataCollection.RemoveAt(rowIndex);
                        if (saveToFileFlag)
                            saveSelfSelectedHangqingDataByDataGridInfo(dataGridInfo, HeYueSelectedListFile);
                    }
                }
                else if (tabIndex == 1)
                {
                    CybeRa.bean.DataGridInfo dataGridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选二");
                    if (dataGridInfo != null)
                    {
                        dataGridInfo.StockDataCollection.RemoveAt(rowIndex);
                        if (saveToFileFlag)
                            saveSelfSelectedHangqingDataByDataGridInfo(dataGridInfo, HeYueSelectedListFile2);
                    }
                }
                else if (tabIndex == 2)
                {
                    CybeRa.bean.DataGridInfo dataGridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == CybeRa.common.Constants.STARTEGY_NAME);
                    if (dataGridInfo != null)
                    {
                        dataGridInfo.StockDataCollection.RemoveAt(rowIndex);
                        if (saveToFileFlag)
                            saveSelfSelectedHangqingDataByDataGridInfo(dataGridInfo, HeYueSelectedListFile3);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// Works out which rows of the current tab are on screen, plus one row of margin at each
        /// end. It moves the needFreshFlag marks from the previous window to the new one, then asks
        /// for market data again. Example: VerticalScrollingOffset 250 and rowHeight 25 give
        /// tempBegin 10, and 12 displayed rows give tempEnd 22. With RowCount 100 (tempCount 99),
        /// the margins widen the window to rows 9 to 23.
        /// </summary>
        private void DataGridView_Market_SizeChanged(object sender)
        {
            try
            {
                // A null sender makes this overload do nothing.
                if (sender == null || this.dataGrid_HangQing == null) return;
                String exchangeNo = getExchangeNo();
                CybeRa.bean.DataGridInfo dataGridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == exchangeNo);
                if (dataGridInfo != null)
                {
                    // startReceiveMarketDataFlag stays false while the flags are being moved. It
                    // is set back to true on every exit, including the early return and the catch
                    // block.
                    this.startReceiveMarketDataFlag = false;
                    // Integer division turns the scroll offset in pixels into the first row index,
                    // which relies on every row being rowHeight tall.
                    int tempBegin = this.dataGrid_HangQing.VerticalScrollingOffset / rowHeight;
                    int tempEnd = tempBegin + (this.dataGrid_HangQing.DisplayedRowCount(true));

                    int tempCount = this.dataGrid_HangQing.RowCount - 1;
                    if (tempBegin > 0)
                        tempBegin--;
                    // tempEnd is capped at RowCount - 1. With an empty grid, tempCount is -1, so
                    // the window collapses and the loops below do no work.
                    if (tempEnd < tempCount)
                        tempEnd++;
                    else if (tempEnd > tempCount)
                        tempEnd = tempCount;
                    // An unchanged window returns without sending a request, so repeated size
                    // events do not trigger repeated requests.
                    if (dataGridInfo.oldBeginRow == tempBegin && dataGridInfo.oldEndRow == tempEnd)
                    {
                        this.startReceiveMarketDataFlag = true;
                        return;
                    }
                    // Clears needFreshFlag on the previous window, from oldBeginRow up to but not
                    // including oldEndRow. The selected row is skipped, so it keeps updating after
                    // it scrolls away.
                    for (int i = dataGridInfo.oldBeginRow; i < dataGridInfo.oldEndRow; i++)
                    {
                        if (i >= 0 && dataGridInfo.StockDataCollection.Count > i)
                        {
                            if (dataGridInfo.oldSelectedRow >= 0 && dataGridInfo.oldSelectedRow == i)
                            {
                                continue;
                            }
                            dataGridInfo.StockDataCollection[i].needFreshFlag = false;
                        }
                    }
                    // The new window includes tempEnd. Rows that already hold MarketData are
                    // refreshed from it at once, so they show stored values before new data
                    // arrives.
                    for (int i = tempBegin; i <= tempEnd; i++)
                    {
                        if (i >= 0 && dataGridInfo.StockDataCollection.Count > i)
                        {
                            if (dataGridInfo.StockDataCollection[i].MarketData != null)
                            {
                                dataGridInfo.StockDataCollection[i].updateMarketData();
                            }
                            dataGridInfo.StockDataCollection[i].needFreshFlag = true;
                        }
                    }
                    dataGridInfo.oldBeginRow = tempBegin;
                    dataGridInfo.oldEndRow = tempEnd;
                    requestInfoLog.log(LogLevel.IMPORTANT, "行情列表大小改变后请求行情，开始行：" + dataGridInfo.oldBeginRow + ";结束行" + dataGridInfo.oldEndRow + ";总行数：" + dataGridInfo.StockDataCollection.Count + ";交易所：" + dataGridInfo.exchangeNo);
                    // The request is sent only after oldBeginRow and oldEndRow hold the new
                    // window, which is the window the log line above reports.
                    sendMarketDataRequestMessage();
                }
                this.startReceiveMarketDataFlag = true;
            }
            catch (Exception ex)
            {
                this.startReceiveMarketDataFlag = true;
                logException(ex);
            }
        }
        #endregion

        #region 查询显示切换
        /// <summary>
        /// Only width changes are handled. They re-run showXiaDan with its menu item, and in
        /// isZuoYouModel with a window in the Normal state they also move the status text.
        /// </summary>
        private void tabControl_ChaXun_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                if (e.WidthChanged)
                {
                    showXiaDan(this.MenuItem_ShowXiadan);
                    if (isZuoYouModel)
                    {
                        if (this.WindowState == WindowState.Normal)
                        {
                            updateZiJinInfoMargin();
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
        /// Places statusBarTextRight2 just past the query tabs. The width is five tab widths, or
        /// six when canUseYingSunFlag is set, capped at the tab control's width, plus 10. Example:
        /// tabs 60 wide give 300, or 360 with the flag; a control 340 wide caps that at 340, so the
        /// left margin becomes 350.
        /// </summary>
        public void updateZiJinInfoMargin()
        {
            try
            {
                // Every tab is taken to be as wide as tabItem_WeiTuo.
                double width = tabItem_WeiTuo.ActualWidth * 5;
                if (canUseYingSunFlag)
                {
                    width += tabItem_WeiTuo.ActualWidth;
                }
                if (this.tabControl_ChaXun.ActualWidth < width)
                {
                    width = this.tabControl_ChaXun.ActualWidth;
                }
                width += 10;
                // Only the left margin changes; the top, right and bottom margins are kept.
                this.statusBarTextRight2.Margin = new Thickness(width, this.statusBarTextRight2.Margin.Top, this.statusBarTextRight2.Margin.Right, this.statusBarTextRight2.Margin.Bottom);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// Opens the first selected system message. The row's item is cast with as, so an item that
        /// is not a ZDMessage reaches showDetail as null.
        /// </summary>
        private void DataGridRow_SystemMsg_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (datagrid_SystemMsg.SelectedRows != null && datagrid_SystemMsg.SelectedRows.Count > 0)
                {
                    showDetail(datagrid_SystemMsg.SelectedRows[0].DataBoundItem as ZDMessage);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// ShowDialog is modal, so this method does not return until the detail window is closed.
        /// </summary>
        private void showDetail(ZDMessage msg)
        {
            try
            {
                CybeRa.MsgDetail detail = new CybeRa.MsgDetail();
                detail.initData(msg);
                detail.ShowDialog();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// Subscribes ColumnWidthPropertyChanged to ActualWidth changes of every column present
        /// when the grid loads. Columns added later are not watched by this code.
        /// </summary>
        private void dataGrid_WeiTuo_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                PropertyDescriptor discriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
                foreach (DataGridColumn column in this.dataGrid_WeiTuo.Columns)
                {
                    discriptor.AddValueChanged(column, ColumnWidthPropertyChanged);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// While _columnWidthChanging is set, further width events are ignored, so resizing the
        /// detail grids cannot start a nested copy. WeiTuoColumnWidthChanged clears the flag when
        /// it finishes.
        /// </summary>
        private void ColumnWidthPropertyChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    if (!_columnWidthChanging)
                    {
                        _columnWidthChanging = true;
                        // _columnWidthChanged records the column whose width change started the
                        // copy.
                        _columnWidthChanged = sender as DataGridColumn;
                        WeiTuoColumnWidthChanged(sender as DataGridColumn);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 委托列宽调整后为明细设置列宽
        /// </summary>
        /// <param name="sender"></param>
        private void WeiTuoColumnWidthChanged(DataGridColumn sender)
        {
            try
            {
                // Returns at once unless it was reached through ColumnWidthPropertyChanged, which
                // sets _columnWidthChanging.
                if (!_columnWidthChanging)
                {
                    return;
                }
                if (sender != null)
                {
                    // Each row in weituoListRow may host a nested grid named
                    // dataGrid_WeiTuoDetail. Nested grids with no items are left unchanged.
                    for (int j = 0; j < this.weituoListRow.Count; j++)
                    {
                        DataGridRow row = this.weituoListRow[j];
                        if (row != null)
                        {
                            System.Windows.Controls.DataGrid dbgridTemp = this.FindVisualChildByName<System.Windows.Controls.DataGrid>(row, "dataGrid_WeiTuoDetail");
                            if (dbgridTemp != null && dbgridTemp.Items.Count > 0)
                            {
                                for (int m = 0; m < dbgridTemp.Columns.Count; m++)
                                {
                                    // Columns are matched by header text, and only the first match
                                    // in each nested grid is changed. Width is copied rather than
                                    // ActualWidth, so a star or auto width is passed on as it is.
                                    if (dbgridTemp.Columns[m].Header.ToString() == sender.Header.ToString())
                                    {
                                        dbgridTemp.Columns[m].Width = sender.Width;
                                        break;
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            // The flag is reset after both the normal path and a caught exception, so width events
            // are re-enabled either way.
            _columnWidthChanging = false;
        }

        #endregion

        /// <summary>
        /// Shows a hand cursor over the whole window while the pointer is over the price button;
        /// buy_MouseLeave restores the arrow.
        /// </summary>
        private void buy_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Input.Cursors.Hand;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void buy_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// A mouse-up on the first buy price acts as a click on the buy button, passing a null
        /// sender and null args.
        /// </summary>
        private void buy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //处理买入1  行情
                Button_JiaoYi_Buy_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// The second buy price calls Button_JiaoYi_Buy2_Click the same way.
        /// </summary>
        private void buy2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //处理买入2 委托
                Button_JiaoYi_Buy2_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// Copies the buy and sale prices into ButtonsMarketInfo only when info is the current
        /// contract, so updates for other contracts leave the buttons unchanged. When
        /// ButtonsMarketInfo is info itself, the assignments change nothing.
        /// </summary>
        public void setMarketPriceOnButtons(StockInfo info)
        {
            try
            {
                if (currContractCode == info.code)
                {
                    ButtonsMarketInfo.buyPrice = info.buyPrice;
                    ButtonsMarketInfo.salePrice = info.salePrice;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// The sale price mouse-up handlers mirror the buy handlers, calling the sale click
        /// handlers with null arguments.
        /// </summary>
        private void sale_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Button_JiaoYi_Sale_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void sale2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Button_JiaoYi_Sale2_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 行情分析初始化
        /// </summary>
        public void initMarketAnalyze()
        {
            try
            {
                // SetInfo.ini paths are built from the program directory and from the
                // GlobalValue.selfSetting directory. createSetInfo and createSelfStyle run before
                // readOption, which is given all three paths.
                string path = ActivityLibraryComFunction.Function.getCurrentDir() + "\\config\\SetInfo.ini";
                string selfPath = ClassLibraryGlobalValue.GlobalValue.selfSetting + "\\config\\SetInfo.ini";
                WFAClient.FormFunction.createSetInfo(path, selfPath);
                string styleTempPath = ClassLibraryGlobalValue.GlobalValue.selfSetting + "\\config\\style.ini";
                WFAClient.FormFunction.createSelfStyle(ActivityLibraryComFunction.Function.getCurrentDir() + "\\config\\style.ini", styleTempPath);
                WFAClient.FormFunction.readOption(path, styleTempPath, selfPath);
                ClassLibraryGlobalValue.GlobalFunction.createSetting();

                // The K-line, tick and minute charts are set up last, after all the settings calls
                // above.
                initKLine(this.WinForm_KLine);
                initTick(this.WinForm_Tick);
                initMinute(this.WinForm_Minute);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Does nothing unless KLineFlag is set. The first call creates, configures and starts
        /// messageTelnoRioClientSocket. Later calls only call re_Start on the existing socket, so
        /// the ip, port, compression flag and buffer size read then are not applied to it;
        /// GlobalValue.messageReq is still updated.
        /// </summary>
        public void do_connectMarketHistoryDataServer()
        {
            try
            {
                if (!KLineFlag)
                {
                    return;
                }
                string messageServerPath = ActivityLibraryComFunction.Function.getCurrentDir() + "\\config\\msgserver_market.ini";
                string ip = Utils.getIniValue("MessageRemote", "Ip", marketHistoryConfig);
                int port = Utils.PaseInt(Utils.getIniValue("MessageRemote", "Port", marketHistoryConfig));

                string buffSize = Utils.getIniValue("OPTION", "MSGSERVER_BUFFSIZE", marketHistoryConfig);
                string useCompress = Utils.getIniValue("OPTION", "SERVERER_COMPRESS", marketHistoryConfig);

                // A missing SERVERER_COMPRESS value counts as "1". Only the exact value "1"
                // selects "REQ-C"; any other value, such as "0", selects "REQ".
                if (String.IsNullOrEmpty(useCompress))
                {
                    useCompress = "1";
                }

                if ("1".Equals(useCompress))
                {
                    ClassLibraryGlobalValue.GlobalValue.messageReq = "REQ-C";
                }
                else
                {
                    ClassLibraryGlobalValue.GlobalValue.messageReq = "REQ";
                }
                // A missing buffer size falls back to 4096.
                if (String.IsNullOrEmpty(buffSize))
                {
                    buffSize = "4096";
                }
                if (this.messageTelnoRioClientSocket == null)
                {
                    messageTelnoRioClientSocket = new TelnoRioClientSocket(ip, port, "", 0, 100);
                    messageTelnoRioClientSocket.useCompress = useCompress;

                    messageTelnoRioClientSocket.bufferSize = Utils.PaseInt(buffSize);
                    messageTelnoRioClientSocket.ReConnectedCount = 2;
                    // The handlers are attached only when the socket is created, so a restart does
                    // not subscribe them twice.
                    messageTelnoRioClientSocket.infoEvent += new NetInfoEventHandler.InfoEventHandler(frontTelnoRioClientSocket_infoEvent);
                    messageTelnoRioClientSocket.sysInfoEvent += new SysInfoEventHandler.SysInfoHandler(frontTelnoRioClientSocket_sysInfoEvent);
                    messageTelnoRioClientSocket.Start();
                }
                else
                {
                    messageTelnoRioClientSocket.re_Start();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// Processes only SENDMSG events whose converted message has msgType "M". The work runs
        /// under lockMsgData, so concurrent events cannot interleave their edits to msgMarketData
        /// or to the trade-time globals.
        /// </summary>
        private void frontTelnoRioClientSocket_infoEvent(TelnoRioClientSocket sender, NetInfoEventHandler e)
        {
            try
            {
                NetInfo info = e.EventArg;
                ActivityLibraryComFunction.InfoClass infoClass = new ActivityLibraryComFunction.InfoClass();
                infoClass.MesType = info.code;
                infoClass.ob = info;
                if (info.code == CommandCode.SENDMSG)
                {
                    lock (lockMsgData)
                    {
                        ZDMessage msg = WFAClient.FormFunction.ConvertNetInfoToZdMsgInfo(info.infoT);
                        if (!"M".Equals(msg.msgType))
                        {
                            return;
                        }
                        /////////加载交易时间信息
                        if (MarketConst.TRADE_DAY.Equals(msg.msgID))
                        {
                            // DateTime.Parse throws on text it cannot read; the exception is
                            // logged and tradeDay keeps its old value. A parsed day is then
                            // shifted by the number of hours that getTradeTimeFrom returns for it.
                            ClassLibraryGlobalValue.GlobalValue.tradeDay = DateTime.Parse(msg.msgDetail);
                            ClassLibraryGlobalValue.GlobalValue.tradeDay = ClassLibraryGlobalValue.GlobalValue.tradeDay.AddHours(ClassLibraryGlobalValue.GlobalFunction.getTradeTimeFrom(ClassLibraryGlobalValue.GlobalValue.tradeDay));
                            // Clearing isLoad stops frontTelnoRioClientSocket_sysInfoEvent from
                            // sending its start-up request on later successful connections.
                            this.isLoad = false;
                        }
                        if (MarketConst.TRADE_TIME_INFO.Equals(msg.msgID))
                        {
                            ClassLibraryGlobalValue.GlobalFunction.createAllTradeTimeInfo(msg.msgDetail);
                        }
                        if (MarketConst.DST_INFO.Equals(msg.msgID))
                        {
                            ClassLibraryGlobalValue.GlobalFunction.createAllDstInfo(msg.msgDetail);
                            // Uses tradeDay as already shifted above if TRADE_DAY arrived earlier.
                            // When getTradeTimeFrom returns 7,
                            // jiaoyisuo_system_time_diff_seconds_CME is set to 50400; otherwise it
                            // is left unchanged.
                            if (ClassLibraryGlobalValue.GlobalFunction.getTradeTimeFrom(ClassLibraryGlobalValue.GlobalValue.tradeDay) == 7)
                            {
                                jiaoyisuo_system_time_diff_seconds_CME = 50400;
                            }
                        }
                        //获取昨收盘
                        if ("RES-TD".Equals(msg.msgTitle))
                        {
                            // The msgID checks above are separate ifs, so every message also
                            // reaches the title check. RES-TD data goes to a single chart, the
                            // first visible one in the order KLine, Tick, Minute. If none is
                            // visible, the data is not used.
                            if (this.WinForm_KLine.Visibility == Visibility.Visible)
                            {
                                //分析图的昨结算价获取
                                WFAClient.FormFunction.sendMessageYesCloseData(msg.msgDetail, msg.msgID, KLinePic);
                            }
                            else if (this.WinForm_Tick.Visibility == Visibility.Visible)
                            {
                                //分析图的昨结算价获取
                                WFAClient.FormFunction.sendMessageYesCloseData(msg.msgDetail, msg.msgID, TickPic);
                            }
                            else if (this.WinForm_Minute.Visibility == Visibility.Visible)
                            {
                                //分析图的昨结算价获取
                                WFAClient.FormFunction.sendMessageYesCloseData(msg.msgDetail, msg.msgID, MinutePic);
                            }
                        }
                        else
                        {

                            // Messages with any other title are chunks of one reply, keyed by
                            // msgID and appended in arrival order. Example: chunks A and B, then a
                            // RES-E chunk C with the same id, are sent together as [A, B, C].
                            List<string> list = new List<string>();
                            if (!msgMarketData.ContainsKey(msg.msgID))
                            {
                                list.Add(msg.msgDetail);
                                msgMarketData.Add(msg.msgID, list);
                            }
                            else
                            {
                                list = msgMarketData[msg.msgID];
                                list.Add(msg.msgDetail);
                                msgMarketData[msg.msgID] = list;
                            }

                            if ("RES-E".Equals(msg.msgTitle))
                            {
                                if (this.WinForm_KLine.Visibility == Visibility.Visible)
                                {
                                    WFAClient.FormFunction.sendMessageMarketData(msgMarketData[msg.msgID], msg.msgID, KLinePic);
                                }
                                else if (this.WinForm_Tick.Visibility == Visibility.Visible)
                                {
                                    WFAClient.FormFunction.sendMessageMarketData(msgMarketData[msg.msgID], msg.msgID, TickPic);
                                }
                                else if (this.WinForm_Minute.Visibility == Visibility.Visible)
                                {
                                    WFAClient.FormFunction.sendMessageMarketData(msgMarketData[msg.msgID], msg.msgID, MinutePic);
                                }
                                // The entry is removed after RES-E whether or not a chart was
                                // visible, so the next reply with this msgID starts from an empty
                                // list.
                                msgMarketData.Remove(msg.msgID);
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
        /// On TelnoRioClientSocket.success_msg, the connection is marked up. While isLoad is still
        /// set, the initial information request is sent again, so a reconnect before the trade day
        /// arrives asks once more.
        /// </summary>
        private void frontTelnoRioClientSocket_sysInfoEvent(TelnoRioClientSocket sender, SysInfoEventHandler e)
        {
            try
            {
                if (e.EventArg == TelnoRioClientSocket.success_msg)
                {
                    // isMessageConnect records that a connection has succeeded.
                    isMessageConnect = true;
                    if (isLoad)
                    {
                        //开启socket后，调用更新交易日的方法
                        WFAClient.FormFunction.sendInfoToMessageServer(messageTelnoRioClientSocket);
                    }
                }
                else
                {
                    if (!sender.Connected)
                    {
                        if (isMessageConnect)
                        {

                        }
                    }
                }
            }


            catch (Exception ex)
            {
                logException(ex);
            }

        }

    }
}
