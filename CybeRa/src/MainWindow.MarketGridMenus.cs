/*
 * Handles the market grid's context menu in the main window: opening chart views for the selected
 * row, forwarding display and list commands to the grid menu handlers, deleting rows from the
 * self-select and strategy lists, switching colour styles, and rebinding the grid to another
 * exchange's data. The opening handler first makes every item visible and then hides the items
 * that do not fit the current exchange tab and the selected row. Delete and strategy-edit paths
 * change the list data, then call sendMarketDataRequestMessage so market data is requested again.
 * Binding pauses market data reception through startReceiveMarketDataFlag while rows are swapped,
 * and resumes it at the end. Every handler catches exceptions and passes them to logException, so
 * a failure never reaches the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CybeRa.common;
using CommonClassLib;
using CybeRa.bean;

namespace CybeRa
{
    /// <summary>
    /// 主对话框 的注释
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Shows the tick chart for the first selected grid row. If no row is selected, the user is
        /// shown a prompt instead.
        /// </summary>
        private void toolStripMenuItem_Tick_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.dataGrid_HangQing.SelectedRows != null && this.dataGrid_HangQing.SelectedRows.Count > 0)
                {
                    StockInfo stockInfo = this.dataGrid_HangQing.SelectedRows[0].DataBoundItem as StockInfo;
                    // All chart hosts are hidden first, so only the tick chart ends up visible
                    // over the market area.
                    this.hideAllMarketPic();
                    // The tick chart is created on first use only; later clicks reuse the same
                    // TickPic.
                    if (TickPic == null)
                    {
                        initTick(WinForm_Tick);
                    }
                    // Copies the market grid host's margin so the tick chart sits exactly where
                    // the grid area is.
                    WinForm_Tick.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, WinForm_Market.Margin.Right, WinForm_Market.Margin.Bottom);
                    // Sends the chart's current kline type together with the selected contract, so
                    // the chart keeps its type and only changes the contract.
                    WFAClient.FormFunction.sendChangeTick(TickPic, TickPic.getKLineInfo().klineType, stockInfo);
                    WinForm_Tick.Visibility = Visibility.Visible;
                    // Focus goes to the chart so keyboard input reaches it right after it appears.
                    TickPic.Focus();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请先选择一条行情数据！", "提示信息");
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        //隐藏所有的图片对象
        public void hideAllMarketPic()
        {
            try
            {
                if (WinForm_KLine.Visibility == System.Windows.Visibility.Visible)
                {
                    WinForm_KLine.Visibility = System.Windows.Visibility.Hidden;
                }
                if (WinForm_Minute.Visibility == System.Windows.Visibility.Visible)
                {
                    WinForm_Minute.Visibility = System.Windows.Visibility.Hidden;
                }
                if (WinForm_Tick.Visibility == System.Windows.Visibility.Visible)
                {
                    WinForm_Tick.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Same flow as the tick handler, but for the minute (time-sharing) chart: hide all chart
        /// hosts, create MinutePic if needed, align it to the market area, send the contract and
        /// show it.
        /// </summary>
        private void toolStripMenuItem_Minute_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.dataGrid_HangQing.SelectedRows != null && this.dataGrid_HangQing.SelectedRows.Count > 0)
                {
                    StockInfo stockInfo = this.dataGrid_HangQing.SelectedRows[0].DataBoundItem as StockInfo;
                    //隐藏所有的图形界面
                    this.hideAllMarketPic();
                    //则将分时图显示出来
                    if (MinutePic == null)
                    {
                        initMinute(WinForm_Minute);   //初始化分时图
                    }
                    WinForm_Minute.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, WinForm_Market.Margin.Right, WinForm_Market.Margin.Bottom);
                    // Passes MinutePic's own kline type, so the chart keeps its current mode when
                    // the contract changes.
                    WFAClient.FormFunction.sendTimeBaseInfo(MinutePic, MinutePic.getKLineInfo().klineType, stockInfo);
                    WinForm_Minute.Visibility = System.Windows.Visibility.Visible;
                    MinutePic.Focus();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请先选择一条行情数据！", "提示信息");
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Forwards to the grid's parameter-setting handler. Null is passed for sender and event
        /// args, so the target must not read either. The other one-line menu handlers below forward
        /// the same way.
        /// </summary>
        private void toolStripMenuItem_Style_SelfDefine_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem_DataGrid_ParamSet_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Opens the strategy editor for the selected row. This happens only when that row is a
        /// strategy contract; for any other row the click does nothing.
        /// </summary>
        private void toolStripMenuItem_StrategyModify_Click(object sender, EventArgs e)
        {
            try
            {
                if (dataGrid_HangQing != null && dataGrid_HangQing.SelectedRows.Count > 0
                    && dataGrid_HangQing.SelectedRows[0].DataBoundItem != null
                    && Utils.isStrategyContract(dataGrid_HangQing.SelectedRows[0].DataBoundItem as StockInfo))
                {
                    // Looks for an order of this strategy whose status is one of three
                    // TRADE_STATUS constants (not triggered, triggered, partly filled). If one
                    // exists, the user must confirm, because the new parameters would apply to it.
                    if (strategyAllOrderList.FirstOrDefault(p => p.strategyId == (dataGrid_HangQing.SelectedRows[0].DataBoundItem as StockInfo).strategyInfo.fKeyId && (p.status == Constants.TRADE_STATUS_WEICHUFA || p.status == Constants.TRADE_STATUS_YICHUFA || p.status == Constants.TRADE_STATUS_BUFEN)) != null)
                    {
                        // MessageBoxDefaultButton.Button2 makes Cancel the default, so pressing
                        // Enter keeps the old strategy.
                        if (System.Windows.Forms.MessageBox.Show("您要修改的自定义策略存在未结束状态的委托单，修改后将按新的参数执行，这可能存在交易风险，您确定要修改吗？"
                            , "", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                    StrategyCombination strategyCombination = (dataGrid_HangQing.SelectedRows[0].DataBoundItem as StockInfo).strategyInfo;
                    // The second warning appears only when the strategy holds an inner-market
                    // contract, inner trading is off, and no inner user is logged in. In that case
                    // those legs cannot load.
                    if (hasInnerContract(strategyCombination) && !InnerTradeFlag && Utils.isNull(currentUserInner))
                    {
                        if (System.Windows.Forms.MessageBox.Show("您要修改的自定义策略包含内盘合约，您还未登录内盘，内盘合约无法加载，您确定要修改吗？"
                            , "", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                    // Owner is set so the dialog stays above the main window; initData must be
                    // called before ShowDialog so the editor opens filled with the selected
                    // strategy.
                    AddStrategy addStrategy = new AddStrategy(this);
                    addStrategy.Owner = this;
                    addStrategy.initData(strategyCombination);
                    // Saves and re-requests data only when the dialog returns true. Cancelling
                    // leaves the file and the subscriptions as they were.
                    if (addStrategy.ShowDialog().Value)
                    {
                        // The strategy tab's Tag holds its index as text. If no tab has the
                        // STARTEGY_NAME header, nothing is saved.
                        System.Windows.Controls.TabItem tabItem = this.findMarketTabItemByHeader(Constants.STARTEGY_NAME);
                        if (tabItem == null) return;
                        int nIndex = Utils.PaseInt(tabItem.Tag.ToString());
                        // Saves the strategy list before the request goes out, so the file already
                        // holds the edited contracts when market data is asked for.
                        saveSelectedSelfDefineStrategyDataFile(nIndex);
                        requestInfoLog.log(LogLevel.IMPORTANT, "自定义策略修改后请求行情");
                        sendMarketDataRequestMessage();
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Writes the strategy tab's contracts as comma-joined lines to HeYueSelectedListFile3. The
        /// header comes first, then one line per grid row whose code getHeyueInfoByCode can
        /// resolve.
        /// </summary>
        private void saveSelectedSelfDefineStrategyDataFile(int index)
        {
            try
            {
                List<string> list = new List<string>();
                // The strategy list is found by its exchangeNo matching STARTEGY_NAME. If there is
                // no such list, the method returns and no file is written.
                var dataGridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == Constants.STARTEGY_NAME);
                if (dataGridInfo == null) return;
                list.Add("交易所代码,合约名称,合约代码,最小价格变动数,商品类型，点数,昨结算,货币编号,货币名称,合约年月");
                // With an empty collection the loop never runs, so only the header line is saved.
                int i = 0;
                while (i < dataGridInfo.StockDataCollection.Count)
                {
                    HeYueInfo heyueInfo = getHeyueInfoByCode(dataGridInfo.StockDataCollection[i].code);
                    // Rows whose code has no contract info are skipped, so the file can have fewer
                    // lines than the grid.
                    if (heyueInfo != null)
                    {
                        string item = "";
                        // Each field goes through Utils.nvl, and the index parameter is appended
                        // as the last field of each row after the contract fields. For example,
                        // with index 2 each line ends in ",2".
                        item = string.Concat(new string[]
                        {
                            item,
                            Utils.nvl(heyueInfo.jiaoyisuo_code),
                            ",",
                            Utils.nvl(heyueInfo.name),
                            ",",
                            Utils.nvl(heyueInfo.code),
                            ",",
                            Utils.nvl(heyueInfo.minPriceChange),
                            ",",
                            Utils.nvl(heyueInfo.productType),
                            ",",
                            Utils.nvl(heyueInfo.productDot),
                            ",",
                            Utils.nvl(heyueInfo.oldClose),
                            ",",
                            Utils.nvl(heyueInfo.currencyNo),
                            ",",
                            Utils.nvl(heyueInfo.currencyName),
                            ",",
                            Utils.nvl(heyueInfo.FTradeMonth),
                            ",",
                            index.ToString()
                        });
                        list.Add(item);
                    }
                    i++;
                }
                //写文件
                Utils.saveFileContent_UTF8(HeYueSelectedListFile3, list);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Forwards to the grid's strategy-definition handler with null arguments.
        /// </summary>
        private void toolStripMenuItem_StrategyDefine_Click(object sender, EventArgs e)
        {
            try
            {
                MenItem_DataGrid_HangQing_StrategyDefine_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Forwards to the grid's contract-definition handler with null arguments.
        /// </summary>
        private void toolStripMenuItem_ContractDefine_Click(object sender, EventArgs e)
        {
            try
            {
                MenItem_DataGrid_HangQing_HeYueDefin_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// These four handlers forward, with null arguments, to the grid handlers for the
        /// five-price view, grid lines, hidden prices and automatic column width.
        /// </summary>
        private void toolStripMenuItem_ShowFivePrice_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem_DataGrid_Show_FivePrice(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void toolStripMenuItem_ShowGridLine_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem_DataGrid_Show_GridLine(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void toolStripMenuItem_ShowHidePrice_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem_DataGrid_Show_HidePrice(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void toolStripMenuItem_AutoWidth_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem_DataGrid_HangQing_AutoWidth_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Forwards to the grid's column-display handler with null arguments.
        /// </summary>
        private void toolStripMenuItem_ColumnDisplay_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem_DataGrid_HangQing_ColumnDisplay_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Forwards to the handlers that add the selected contract to the "自选一" and "自选二" lists.
        /// </summary>
        private void toolStripMenuItem_AddSelf1_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem_DataGrid_HangQing_AddSelf_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void toolStripMenuItem_AddSelf2_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem_DataGrid_HangQing_AddSelf2_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Forwards to the handlers that choose strategies and choose contracts to show.
        /// </summary>
        private void toolStripMenuItem_SetStrategy_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem_DataGrid_HangQing_StrategySelect_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void toolStripMenuItem_SetContract_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem_DataGrid_HangQing_HeYueDisplay_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Deletes the selected row from the current self-select list. The menu strip is reached
        /// through the clicked item's Owner, and it returns early if the item is not inside a
        /// ContextMenuStrip.
        /// </summary>
        private void toolStripMenuItem_DelSelfSelect_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.ContextMenuStrip contextMenuStrip = (sender as System.Windows.Forms.ToolStripMenuItem).Owner as System.Windows.Forms.ContextMenuStrip;
                if (contextMenuStrip == null) return;
                StockInfo stockInfo = null;
                int nIndex = -1;
                int selectedRowIndex = -1;
                var control = contextMenuStrip.SourceControl;
                // The list is chosen by the current tab's exchange number. If no list matches, or
                // the menu has no source control, stockInfo stays null and nothing is deleted.
                string exchangeNo = this.getExchangeNo();
                var dataInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == exchangeNo);
                if (control != null && dataInfo != null)
                {
                    if (dataGrid_HangQing.SelectedRows != null && dataGrid_HangQing.SelectedRows.Count > 0)
                    {
                        // The grid row index is read now, before the confirmation dialog, and is
                        // later passed to delContractFromSelfSelect as the position to remove.
                        selectedRowIndex = dataGrid_HangQing.SelectedRows[0].Index;
                        stockInfo = dataGrid_HangQing.SelectedRows[0].DataBoundItem as StockInfo;
                        if (stockInfo == null)
                        {
                            System.Windows.Forms.MessageBox.Show("请先选择行情。");
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("请先选择行情。");
                    }
                }
                if (stockInfo != null)
                {
                    if (System.Windows.Forms.MessageBox.Show("您确定要删除吗？", "删除确认", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                    {
                        // Maps the tab to a list slot: "自选一" gives 0, "自选二" gives 1, STARTEGY_NAME
                        // gives 2. Any other exchange leaves nIndex at -1, and it is passed on as
                        // is.
                        if (exchangeNo == "自选一")
                        {
                            nIndex = 0;
                        }
                        else if (exchangeNo == "自选二")
                        {
                            nIndex = 1;
                        }
                        else if (exchangeNo == Constants.STARTEGY_NAME)
                        {
                            nIndex = 2;
                        }
                        // saveFlag is true here, so the delete call is asked to save the changed
                        // list.
                        bool saveFlag = true;
                        this.delContractFromSelfSelect(nIndex, selectedRowIndex, saveFlag);
                        saveFlag = false;
                        // Market data is requested again only when the deleted row had a code. A
                        // row with an empty code changes no subscription.
                        if (!string.IsNullOrEmpty(stockInfo.code))
                        {
                            requestInfoLog.log(LogLevel.IMPORTANT, "删除选中自选行情后请求行情");
                            sendMarketDataRequestMessage();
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
        /// Same selection, mapping and delete flow as the self-select delete, used for strategy
        /// rows.
        /// </summary>
        private void toolStripMenuItem_DelStrategySelect_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.ContextMenuStrip contextMenuStrip = (sender as System.Windows.Forms.ToolStripMenuItem).Owner as System.Windows.Forms.ContextMenuStrip;
                if (contextMenuStrip == null) return;
                StockInfo stockInfo = null;
                int nIndex = -1;
                int selectedRowIndex = -1;
                var control = contextMenuStrip.SourceControl;
                string exchangeNo = this.getExchangeNo();
                var dataInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == exchangeNo);
                if (control != null && dataInfo != null)
                {
                    if (dataGrid_HangQing.SelectedRows != null && dataGrid_HangQing.SelectedRows.Count > 0)
                    {
                        selectedRowIndex = dataGrid_HangQing.SelectedRows[0].Index;
                        stockInfo = dataGrid_HangQing.SelectedRows[0].DataBoundItem as StockInfo;
                        if (stockInfo == null)
                        {
                            System.Windows.Forms.MessageBox.Show("请先选择行情。");
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("请先选择行情。");
                    }
                }
                if (stockInfo != null)
                {
                    // Cross-period strategy contracts (TRADE_HEYUE_TYPE_KUAQI) are refused before
                    // the confirmation dialog, so they can never reach the delete call.
                    if (stockInfo.productType == Constants.TRADE_HEYUE_TYPE_KUAQI)
                    {
                        System.Windows.Forms.MessageBox.Show("跨期策略合约不能删除！");
                        return;
                    }
                    if (System.Windows.Forms.MessageBox.Show("您确定要删除吗？", "删除确认", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                    {
                        // Same slot mapping: "自选一" is 0, "自选二" is 1, STARTEGY_NAME is 2, and any
                        // other tab is -1.
                        if (exchangeNo == "自选一")
                        {
                            nIndex = 0;
                        }
                        else if (exchangeNo == "自选二")
                        {
                            nIndex = 1;
                        }
                        else if (exchangeNo == Constants.STARTEGY_NAME)
                        {
                            nIndex = 2;
                        }
                        bool saveFlag = true;
                        this.delContractFromSelfSelect(nIndex, selectedRowIndex, saveFlag);
                        saveFlag = false;
                        if (!string.IsNullOrEmpty(stockInfo.code))
                        {
                            requestInfoLog.log(LogLevel.IMPORTANT, "删除选中自定义策略后请求行情");
                            sendMarketDataRequestMessage();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        //清除所有自定义策略
        private void toolStripMenuItem_DelStrategyAll_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.ContextMenuStrip contextMenuStrip = (sender as System.Windows.Forms.ToolStripMenuItem).Owner as System.Windows.Forms.ContextMenuStrip;
                if (contextMenuStrip == null) return;
                int nIndex = -1;
                var control = contextMenuStrip.SourceControl;
                if (control != null)
                {
                    string exchangeNo = getExchangeNo();
                    var dataInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == exchangeNo);
                    if (dataInfo != null)
                    {
                        if (dataInfo.StockDataCollection == null || dataInfo.StockDataCollection.Count == 0)
                        {
                            return;
                        }
                        // The mapping also covers the two self-select tabs, so this handler clears
                        // whichever of the three lists is current. It is not limited to
                        // strategies.
                        if (exchangeNo == "自选一")
                        {
                            nIndex = 0;
                        }
                        else if (exchangeNo == "自选二")
                        {
                            nIndex = 1;
                        }
                        else if (exchangeNo == Constants.STARTEGY_NAME)
                        {
                            nIndex = 2;
                        }
                        // Only tabs that map to a list slot get the confirmation. For an ordinary
                        // exchange tab nIndex stays -1, and the click does nothing.
                        if (nIndex != -1)
                        {
                            if (System.Windows.Forms.MessageBox.Show("您确定要全部删除吗？", "删除确认", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                            {
                                bool saveFlag = true;
                                // After the whole list is cleared with save requested, market data
                                // is always requested again, even without checking codes.
                                this.delContractFromSelfAll(nIndex, saveFlag);
                                saveFlag = false;
                                requestInfoLog.log(LogLevel.IMPORTANT, "删除所有自定义策略后请求行情");
                                sendMarketDataRequestMessage();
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

        //清除所有自选合约
        private void toolStripMenuItem_DelSelfAll_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.ContextMenuStrip contextMenuStrip = (sender as System.Windows.Forms.ToolStripMenuItem).Owner as System.Windows.Forms.ContextMenuStrip;
                if (contextMenuStrip == null) return;
                int nIndex = -1;
                var control = contextMenuStrip.SourceControl;
                if (control != null)
                {
                    string exchangeNo = getExchangeNo();
                    var dataInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == exchangeNo);
                    if (dataInfo != null)
                    {
                        if (dataInfo.StockDataCollection == null || dataInfo.StockDataCollection.Count == 0)
                        {
                            return;
                        }
                        // "自选一" gives 0, "自选二" gives 1, and STARTEGY_NAME gives 2, so this path
                        // can also clear the strategy list.
                        if (exchangeNo == "自选一")
                        {
                            nIndex = 0;
                        }
                        else if (exchangeNo == "自选二")
                        {
                            nIndex = 1;
                        }
                        else if (exchangeNo == Constants.STARTEGY_NAME)
                        {
                            nIndex = 2;
                        }
                        if (nIndex != -1)
                        {
                            if (System.Windows.Forms.MessageBox.Show("您确定要全部删除吗？", "删除确认", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                            {
                                bool saveFlag = true;
                                this.delContractFromSelfAll(nIndex, saveFlag);
                                saveFlag = false;
                                requestInfoLog.log(LogLevel.IMPORTANT, "删除所有自选行情后请求行情");
                                sendMarketDataRequestMessage();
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
        /// Applies a colour style: it loads the style from its file, saves it as the current style,
        /// and rebuilds the main window. The four style handlers differ only in which style file
        /// field they load.
        /// </summary>
        private void toolStripMenuItem_Style_Black_Click(object sender, EventArgs e)
        {
            try
            {
                // The new FengGeInfo is replaced right away by LoadFengGeInfo's result; what stays
                // in fenggeInfo is whatever that call returns.
                fenggeInfo = new FengGeInfo();
                fenggeInfo = LoadFengGeInfo(fenggeFile_heibai);
                // The style is saved before GetNewMain is called, so it is stored before the
                // window is rebuilt.
                saveFenggeFile(fenggeInfo);
                //重载主界面，显示不同的风格界面
                GetNewMain();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void toolStripMenuItem_Style_White_Click(object sender, EventArgs e)
        {
            try
            {
                // Loads the style from fenggeFile_lan, then saves it and rebuilds, in the same
                // order as above.
                fenggeInfo = new FengGeInfo();
                fenggeInfo = LoadFengGeInfo(fenggeFile_lan);
                saveFenggeFile(fenggeInfo);
                //重载主界面，显示不同的风格界面
                GetNewMain();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void toolStripMenuItem_Style_Green_Click(object sender, EventArgs e)
        {
            try
            {
                // Loads the style from fenggeFile_lv, then saves it and rebuilds.
                fenggeInfo = new FengGeInfo();
                fenggeInfo = LoadFengGeInfo(fenggeFile_lv);
                saveFenggeFile(fenggeInfo);
                //重载主界面，显示不同的风格界面
                GetNewMain();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void toolStripMenuItem_Style_Grey_Click(object sender, EventArgs e)
        {
            try
            {
                // Loads the style from fenggeFile_hui, then saves it and rebuilds.
                fenggeInfo = new FengGeInfo();
                fenggeInfo = LoadFengGeInfo(fenggeFile_hui);
                saveFenggeFile(fenggeInfo);
                //重载主界面，显示不同的风格界面
                GetNewMain();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Runs each time the grid menu opens. Item visibility carries over from the last opening,
        /// so it is first reset through ShowAllMenu and then trimmed for the current tab and row.
        /// </summary>
        private void MarketPopMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                System.Windows.Forms.ContextMenuStrip MenuStrip1 = sender as System.Windows.Forms.ContextMenuStrip;
                if (MenuStrip1 == null) return;
                var control = MenuStrip1.SourceControl;
                if (control != null)
                {
                    this.ShowAllMenu();
                    // Strategy definition starts hidden on every tab. Only the self-select
                    // branches show it again, and only for a selected strategy row.
                    this.toolStripMenuItem_StrategyDefine.Visible = false;
                    string exchangeNo = this.getExchangeNo();
                    var dataInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == exchangeNo);
                    // On "自选一" its own add item and all delete and strategy items are hidden, and
                    // the selected row then re-enables one group. With no selection, none of these
                    // items stay visible.
                    if (exchangeNo == "自选一")
                    {
                        this.toolStripMenuItem_AddSelf1.Visible = false;
                        this.toolStripMenuItem_DelStrategyAll.Visible = false;
                        this.toolStripMenuItem_DelStrategySelect.Visible = false;
                        this.toolStripMenuItem_DelSelfSelect.Visible = false;
                        this.toolStripMenuItem_SetStrategy.Visible = false;
                        this.toolStripMenuItem_StrategyDefine.Visible = false;
                        this.toolStripMenuItem_StrategyModify.Visible = false;
                        this.toolStripMenuItem_ContractDefine.Visible = false;
                        if (dataGrid_HangQing.SelectedRows != null && dataGrid_HangQing.SelectedRows.Count > 0)
                        {
                            // A strategy row gets define, modify and single strategy delete; any
                            // other row gets contract define and single self-select delete.
                            if (Utils.isStrategyContract(dataGrid_HangQing.SelectedRows[0].DataBoundItem as StockInfo))
                            {
                                this.toolStripMenuItem_StrategyDefine.Visible = true;
                                toolStripMenuItem_StrategyModify.Visible = true;
                                this.toolStripMenuItem_DelStrategySelect.Visible = true;
                            }
                            else
                            {
                                this.toolStripMenuItem_ContractDefine.Visible = true;
                                this.toolStripMenuItem_DelSelfSelect.Visible = true;
                            }
                        }
                    }
                    else if (exchangeNo == "自选二")
                    {
                        // Same rules for "自选二", except that its own add item is hidden instead of
                        // the first list's.
                        this.toolStripMenuItem_AddSelf2.Visible = false;
                        this.toolStripMenuItem_DelStrategyAll.Visible = false;
                        this.toolStripMenuItem_DelStrategySelect.Visible = false;
                        this.toolStripMenuItem_DelSelfSelect.Visible = false;
                        this.toolStripMenuItem_SetStrategy.Visible = false;
                        this.toolStripMenuItem_StrategyDefine.Visible = false;
                        this.toolStripMenuItem_StrategyModify.Visible = false;
                        this.toolStripMenuItem_ContractDefine.Visible = false;

                        if (dataGrid_HangQing.SelectedRows != null && dataGrid_HangQing.SelectedRows.Count > 0)
                        {
                            if (Utils.isStrategyContract(dataGrid_HangQing.SelectedRows[0].DataBoundItem as StockInfo))
                            {
                                this.toolStripMenuItem_StrategyDefine.Visible = true;
                                toolStripMenuItem_StrategyModify.Visible = true;
                                this.toolStripMenuItem_DelStrategySelect.Visible = true;
                            }
                            else
                            {
                                this.toolStripMenuItem_ContractDefine.Visible = true;
                                this.toolStripMenuItem_DelSelfSelect.Visible = true;
                            }
                        }
                    }
                    else if (exchangeNo == Constants.STARTEGY_NAME)
                    {
                        // On the strategy tab, contract and self-select items are hidden, while
                        // strategy delete, strategy select and strategy modify stay visible.
                        this.toolStripMenuItem_ContractDefine.Visible = false;
                        this.toolStripMenuItem_DelSelfAll.Visible = false;
                        this.toolStripMenuItem_DelSelfSelect.Visible = false;
                        this.toolStripMenuItem_SetContract.Visible = false;
                    }
                    else
                    {
                        // On an ordinary exchange tab every delete and strategy item is hidden.
                        // The add-to-list items, contract define and the display items stay
                        // visible.
                        this.toolStripMenuItem_DelSelfAll.Visible = false;
                        this.toolStripMenuItem_DelSelfSelect.Visible = false;
                        this.toolStripMenuItem_SetContract.Visible = false;
                        this.toolStripMenuItem_DelStrategyAll.Visible = false;
                        this.toolStripMenuItem_DelStrategySelect.Visible = false;
                        this.toolStripMenuItem_SetStrategy.Visible = false;
                        this.toolStripMenuItem_StrategyDefine.Visible = false;
                        this.toolStripMenuItem_StrategyModify.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Makes every menu item visible, as the baseline that MarketPopMenu_Opening then trims.
        /// The three chart items are checked for null first, and only existing ones are changed.
        /// </summary>
        private void ShowAllMenu()
        {
            try
            {
                this.toolStripMenuItem_AutoWidth.Visible = true;
                this.toolStripMenuItem_ColumnDisplay.Visible = true;
                this.toolStripMenuItem_ContractDefine.Visible = true;
                this.toolStripMenuItem_ShowFivePrice.Visible = true;
                this.toolStripMenuItem_ShowGridLine.Visible = true;
                this.toolStripMenuItem_ShowHidePrice.Visible = true;
                this.toolStripMenuItem_StrategyDefine.Visible = true;
                this.toolStripMenuItem_StrategyModify.Visible = true;
                this.toolStripMenuItem_Style.Visible = true;
                this.toolStripMenuItem_AddSelf1.Visible = true;
                this.toolStripMenuItem_AddSelf2.Visible = true;
                this.toolStripMenuItem_DelSelfSelect.Visible = true;
                this.toolStripMenuItem_DelSelfAll.Visible = true;
                this.toolStripMenuItem_SetContract.Visible = true;
                this.toolStripMenuItem_SetStrategy.Visible = true;
                this.toolStripMenuItem_DelStrategySelect.Visible = true;
                this.toolStripMenuItem_DelStrategyAll.Visible = true;
                if (this.toolStripMenuItem_KLine != null)
                {
                    this.toolStripMenuItem_KLine.Visible = true;
                }
                if (this.toolStripMenuItem_Minute != null)
                {
                    this.toolStripMenuItem_Minute.Visible = true;
                }
                if (this.toolStripMenuItem_Tick != null)
                {
                    this.toolStripMenuItem_Tick.Visible = true;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Hides the grid menu items, but toolStripMenuItem_Style is set visible, so the style
        /// submenu stays reachable. The chart items are null-checked as in ShowAllMenu.
        /// </summary>
        private void CloseAllMenu()
        {
            this.toolStripMenuItem_AutoWidth.Visible = false;
            this.toolStripMenuItem_ColumnDisplay.Visible = false;
            this.toolStripMenuItem_ContractDefine.Visible = false;
            this.toolStripMenuItem_ShowFivePrice.Visible = false;
            this.toolStripMenuItem_ShowGridLine.Visible = false;
            this.toolStripMenuItem_ShowHidePrice.Visible = false;
            this.toolStripMenuItem_StrategyDefine.Visible = false;
            this.toolStripMenuItem_Style.Visible = true;
            this.toolStripMenuItem_AddSelf1.Visible = false;
            this.toolStripMenuItem_AddSelf2.Visible = false;
            this.toolStripMenuItem_DelSelfSelect.Visible = false;
            this.toolStripMenuItem_DelSelfAll.Visible = false;
            this.toolStripMenuItem_SetContract.Visible = false;
            this.toolStripMenuItem_SetStrategy.Visible = false;
            this.toolStripMenuItem_DelStrategySelect.Visible = false;
            this.toolStripMenuItem_DelStrategyAll.Visible = false;
            if (this.toolStripMenuItem_KLine != null)
            {
                this.toolStripMenuItem_KLine.Visible = false;
            }
            if (this.toolStripMenuItem_Minute != null)
            {
                this.toolStripMenuItem_Minute.Visible = false;
            }
            if (this.toolStripMenuItem_Tick != null)
            {
                this.toolStripMenuItem_Tick.Visible = false;
            }
        }

        /// <summary>
        /// 双击 报单
        /// </summary>
        private void DataGridView_Market_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Double-clicking a row fills the order entry area from that contract and then
            // refreshes the position data.
            try
            {
                // Header cells report RowIndex -1, and the upper bound rejects indexes outside the
                // grid, so only real data rows reach the order fill.
                if (e != null && e.RowIndex >= 0 && e.RowIndex < this.dataGrid_HangQing.Rows.Count)
                {
                    System.Windows.Forms.DataGridViewRow r = this.dataGrid_HangQing.Rows[e.RowIndex];
                    StockInfo stockInfo = r.DataBoundItem as StockInfo;
                    // Rows with no StockInfo or an empty code are ignored.
                    if (stockInfo != null && !string.IsNullOrEmpty(stockInfo.code))
                    {
                        // The order area is filled first, then frush_ChiCangData refreshes the
                        // position data.
                        fillXiadan(stockInfo, true);
                        frush_ChiCangData();
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 绑定界面数据
        /// </summary>
        public void bindDataGridViewData(string exchangeNo)
        {
            try
            {
                //在绑定行情的时候，暂时停止接收
                startReceiveMarketDataFlag = false;
                if (dataGrid_HangQing != null && dataGrid_HangQing.Rows != null)
                {
                    // Before the new collection is bound, the rows still bound are marked as not
                    // needing refresh, so the old list stops being refreshed.
                    for (int i = 0; i < dataGrid_HangQing.Rows.Count; i++)
                    {
                        (dataGrid_HangQing.Rows[i].DataBoundItem as StockInfo).needFreshFlag = false;
                    }
                }
                var currInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == exchangeNo);   //当选中的一堆合约
                if (currInfo != null && dataGrid_HangQing != null)
                {
                    // The popup list is cleared after binding, so no entries from the previous
                    // list are left behind.
                    dataGrid_HangQing.bindData(currInfo.StockDataCollection);
                    //清除老的行情列表
                    this.clearPopupList();
                    //更新第一个表格的数据
                    if (dataGrid_HangQing.SelectedRows != null && dataGrid_HangQing.SelectedRows.Count > 0)
                    {
                        //设置主界面右上角合约名称
                        StockInfo stockInfo = dataGrid_HangQing.SelectedRows[0].DataBoundItem as StockInfo;
                        // These calls run only when the new binding has a selected row. That row
                        // sets the contract name, the popup lists, currContractCode,
                        // currSelectedIndex and the price table.
                        setCurrConstactName(stockInfo);
                        //刷新弹出列表，选中第一个合约，选中的数据有颜色，其他数据不需要
                        this.updateFirstPopupList(stockInfo);
                        this.updatePopupList(stockInfo, stockInfo.MarketData);
                        currContractCode = stockInfo.code;
                        currSelectedIndex = dataGrid_HangQing.SelectedRows[0].Index;
                        bindMarketPrice();     //绑定价格表的数据
                    }
                    // Reception is turned back on before initNeedFreshedHangQingData, which marks
                    // the newly bound rows for refresh.
                    startReceiveMarketDataFlag = true;
                    initNeedFreshedHangQingData(currInfo);
                }
                else
                {
                    // With no matching list, the grid is unbound and the popup list is emptied, so
                    // an unknown exchange shows an empty grid.
                    dataGrid_HangQing.DataSource = null;
                    this.clearPopupList();
                }
            }
            catch (Exception ex)
            {
                // Runs after the try/catch, so an exception during binding still turns market data
                // reception back on.
                logException(ex);
            }
            //绑定结束后，恢复接收行情
            startReceiveMarketDataFlag = true;
        }


        //初始化行情界面
        public void initHangQingDataColor(DataGridInfo currInfo)
        {
            try
            {
                if (currInfo == null || currInfo.StockDataCollection == null) return;
                foreach (var stockInfo in currInfo.StockDataCollection)
                {
                    // Row font and background come from the window's market brushes, and the
                    // border from the rowBorderColor_market value.
                    stockInfo.rowFontColor_market = this.brush_font_data_market;
                    stockInfo.rowBackColor_market = this.brush_back_data_market;
                    stockInfo.rowBorderColor_market = rowBorderColor_market;

                    // All seven price-cell colours get the same font brush, so any colour shown
                    // for a price move is cleared.
                    stockInfo.Color_buyPrice = this.brush_font_data_market;
                    stockInfo.Color_currPrice = this.brush_font_data_market;
                    stockInfo.Color_highPrice = this.brush_font_data_market;
                    stockInfo.Color_lowPrice = this.brush_font_data_market;
                    stockInfo.Color_openPrice = this.brush_font_data_market;
                    stockInfo.Color_salePrice = this.brush_font_data_market;
                    stockInfo.Color_upDown = this.brush_font_data_market;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
    }
}
