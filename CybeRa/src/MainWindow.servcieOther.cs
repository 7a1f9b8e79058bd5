/*
 * Visual-tree helpers and event handlers for the order grid, its expandable strategy-order detail
 * rows, quote-list positioning and price text-box focus. selectHangQingRowByCode is the hub: if
 * the code is absent from the current quote list, it switches to the tab that holds it, queues the
 * code in needSelectMarketCodeList and starts TaskSelectContract, which later re-selects queued
 * codes on the UI thread; it then selects and scrolls to the row and reloads a visible chart for a
 * different contract. Double-clicking an order row either toggles the detail rows of a strategy
 * order or cancels or modifies the order, depending on switches in xiadanInfo. The detail-row
 * double-click sets isWeiTuoDetailDoubleClick, which the parent-row handler consumes so the
 * details stay open. The price focus helpers select the last N characters, where N is the
 * configured position.
 */
using CommonClassLib;
using CommonFunction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using CybeRa.bean;
using CybeRa.common;

namespace CybeRa
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Walks up with VisualTreeHelper.GetParent recursively and returns the nearest ancestor of
        /// type T, never the child itself; it returns default at the tree root or on any exception.
        /// </summary>
        public T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                if (parentObject == null)
                    return default(T);

                T parent = parentObject as T;
                if (parent != null)
                    return parent;
                return FindVisualParent<T>(parentObject);
            }
            catch (Exception ex)
            {
                logException(ex);
                return default(T);
            }
        }

        /// <summary>
        /// 通过dataGrid和dataGrid的绑定对象获得此对象所在datagrid的行
        /// </summary>
        /// <param name="dg"></param>
        /// <param name="dataItem">dataGrid的绑定对象</param>
        /// <returns></returns>
        public DataGridRow GetDataGridRowByDataItemObject(DataGrid dg, object dataItem)
        {
            try
            {
                if (dg != null && dataItem != null)
                {
                    // ContainerFromItem yields null when the row has no generated container, so
                    // callers must handle null even for a valid item.
                    return dg.ItemContainerGenerator.ContainerFromItem(dataItem) as DataGridRow;
                }
                return null;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// Depth-first, pre-order search: each child's Name is compared before its own subtree is
        /// searched, so the first match met in that order wins.
        /// </summary>
        public T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            try
            {
                if (parent != null)
                {
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                    {
                        var child = VisualTreeHelper.GetChild(parent, i);
                        string controlName = child.GetValue(FrameworkElement.NameProperty) as string;
                        if (controlName == name)
                        {
                            return child as T;
                        }
                        T result = FindVisualChildByName<T>(child, name);

                        if (result != null)
                            return result;
                    }
                }
                return default(T);
            }
            catch (Exception ex)
            {
                logException(ex);
                return default(T);
            }
        }

        /// <summary>
        /// 获得dataGrid中具有详细表格的行
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public List<DataGridRow> FindVisualChildListHasDetailRow(DependencyObject parent)
        {
            try
            {
                List<DataGridRow> lst = new List<DataGridRow>();
                if (parent != null)
                {
                    // Only direct children are inspected, not deeper descendants; the result is an
                    // empty list when none are expanded and null when parent is null or an error
                    // occurs.
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                    {
                        var child = VisualTreeHelper.GetChild(parent, i);

                        if (child is DataGridRow)
                        {
                            if ((child as DataGridRow).DetailsVisibility == Visibility.Visible)
                            {
                                lst.Add(child as DataGridRow);
                            }
                        }
                    }
                    return lst;
                }
                return null;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// 为下单和成交的DataGrid设置显示样式
        /// </summary>
        /// <param name="dg"></param>
        public void setRowDetailDataGridStyle(DataGrid dg)
        {
            try
            {

                if (dg == null) return;
                // Applies the order grid's column settings file, then copies column order and
                // width from dataGrid_WeiTuo so the detail grid lines up under its parent grid.
                DataGrid_ColumnDisplay(ColumnDisplayFile_WeiTuo, dg);
                setSameDetailColumnDisplayOrderAndWidth(this.dataGrid_WeiTuo, dg);

                FontStyleConverter fontStyleConverter = new FontStyleConverter();
                FontWeightConverter fontWeightConverter = new FontWeightConverter();
                FontFamilyConverter fontFamilyConverter = new FontFamilyConverter();
                // Row height and header height both come from other_Line_Height, and the font
                // settings come from the same "other" group in fenggeInfo.
                dg.RowHeight = Utils.PaseDouble(fenggeInfo.other_Line_Height);
                dg.ColumnHeaderHeight = Utils.PaseDouble(fenggeInfo.other_Line_Height);
                dg.FontSize = Utils.PaseDouble(fenggeInfo.other_Font_Size);
                dg.FontFamily = (FontFamily)fontFamilyConverter.ConvertFromString(fenggeInfo.other_Font_Name);
                // Only the exact value "Bold" is applied as a weight; any other setting falls back
                // to Normal, and the style is Normal in both branches.
                if (fenggeInfo.other_Font_Type.Equals("Bold"))
                {
                    dg.FontWeight = (FontWeight)fontWeightConverter.ConvertFromString(fenggeInfo.other_Font_Type);
                    dg.FontStyle = (FontStyle)fontStyleConverter.ConvertFromString("Normal");
                }
                else
                {
                    dg.FontWeight = (FontWeight)fontWeightConverter.ConvertFromString("Normal");
                    dg.FontStyle = (FontStyle)fontStyleConverter.ConvertFromString("Normal");
                }

                dg.ColumnHeaderStyle = this.Resources["Other_Header_Center"] as Style;

                foreach (DataGridColumn dataGridColumn in dg.Columns)
                {
                    // The column is found by header text; Hidden keeps its layout space, and it is
                    // shown only while canTradeInnerFlag is set.
                    if (dataGridColumn.Header.ToString() == "开平")
                    {
                        if (!canTradeInnerFlag)
                        {
                            dataGridColumn.Visibility = System.Windows.Visibility.Hidden;
                        }
                        else
                        {
                            dataGridColumn.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void DataGridRow_WeiTuo_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Uses the current item first and falls back to the selected row, because a
                // double-click may leave CurrentItem null.
                WeiTuoInfo info = this.dataGrid_WeiTuo.CurrentItem as WeiTuoInfo;
                if (info == null && this.dataGrid_WeiTuo.SelectedIndex != -1)
                {
                    info = this.dataGrid_WeiTuo.Items[this.dataGrid_WeiTuo.SelectedIndex] as WeiTuoInfo;
                }
                if (info != null && !Utils.isNull(info.code))
                {
                    // A localNo starting with the strategy prefix marks a strategy order; such
                    // rows toggle their detail grid instead of taking cancel or modify actions.
                    if (info.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                    {//如果是策略委托的话，就显示出委托明细
                        DataGridRow dataGridRow = sender as DataGridRow;
                        if (dataGridRow == null) return;
                        if (dataGridRow.DetailsVisibility == Visibility.Visible)
                        {
                            // A double-click inside a detail row also reaches this handler for the
                            // parent row; the flag set by
                            // DataGridRow_WeiTuoDetail_MouseDoubleClick is consumed once here, so
                            // that click does not collapse the details.
                            if (isWeiTuoDetailDoubleClick)
                            {
                                isWeiTuoDetailDoubleClick = false;
                            }
                            else
                            {
                                dataGridRow.DetailsVisibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            // The detail grid is located by name inside the row and filled through
                            // its LoadingRow handler before the details are made visible.
                            DataGrid detailGrid = FindVisualChildByName<DataGrid>(dataGridRow, "dataGrid_WeiTuoDetail");
                            dataGrid_WeiTuoDetail_LoadingRow(detailGrid, null);
                            dataGridRow.DetailsVisibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        // For ordinary orders, the quote list is moved to the order's contract
                        // before any cancel or modify step.
                        selectHangQingRowByCode(info.code, info.jiaoyisuo_code);
                        // Cancelling needs the double-click-cancel switch on and the order in one
                        // of the two statuses checked here; otherwise, if the auto-fit switch is
                        // on, the order is loaded for modification instead.
                        if (xiadanInfo.Normal_DoubleClick_Cancel_WeiTuo_Flag.Equals(Constants.FLAG_ON)
                        && (info.status == Constants.TRADE_STATUS_YIPAIDUI || info.status == Constants.TRADE_STATUS_BUFEN))
                        {
                            // isCanMakeOrder is checked for the order's exchange first, and a
                            // false result ends the handler with no action.
                            if (!isCanMakeOrder(info.jiaoyisuo_code,true)) {
                                return;
                            }
                            // When Normal_Auto_Update_Flag is "1", the user must confirm with OK;
                            // any other value cancels immediately.
                            if (this.xiadanInfo.Normal_Auto_Update_Flag == "1")
                            {
                                if (System.Windows.Forms.MessageBox.Show("您确定要撤单吗？", "撤单提示", System.Windows.Forms.MessageBoxButtons.OKCancel)
                                    == System.Windows.Forms.DialogResult.OK)
                                {
                                    cancel_one_weituo_data(info);
                                }
                            }
                            else
                            {
                                cancel_one_weituo_data(info);
                            }
                        }
                        else if (this.xiadanInfo.Normal_Auto_Fit_PingCang_Flag.Equals(Constants.FLAG_ON))
                        {
                            ModifyOrderByWeituoInfo(info);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void DataGridRow_WeiTuo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void DataGridRow_WeiTuoDetail_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow dataGridRow = sender as DataGridRow;
                WeiTuoInfo info = dataGridRow.Item as WeiTuoInfo;
                if (info != null && !Utils.isNull(info.code))
                {
                    // Set before any other step so the parent row's double-click handler, which
                    // fires for the same click, keeps the details open.
                    isWeiTuoDetailDoubleClick = true;
                    selectHangQingRowByCode(info.code, info.jiaoyisuo_code);
                    if (xiadanInfo.Normal_DoubleClick_Cancel_WeiTuo_Flag.Equals(Constants.FLAG_ON)
                        && (info.status == Constants.TRADE_STATUS_YIPAIDUI || info.status == Constants.TRADE_STATUS_BUFEN))
                    {
                        if (!isCanMakeOrder(info.jiaoyisuo_code,true)) {
                            return;
                        }
                        if (this.xiadanInfo.Normal_Auto_Update_Flag == "1")
                        {
                            if (System.Windows.Forms.MessageBox.Show("您确定要撤单吗？", "撤单提示", System.Windows.Forms.MessageBoxButtons.OKCancel)
                                == System.Windows.Forms.DialogResult.OK)
                            {
                                cancel_one_weituo_data(info);
                            }
                        }
                        else
                        {
                            cancel_one_weituo_data(info);
                        }
                    }
                    else if (this.xiadanInfo.Normal_Auto_Fit_PingCang_Flag.Equals(Constants.FLAG_ON))
                    {
                        ModifyOrderByWeituoInfo(info);
                    }
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void DataGridRow_WeiTuoDetail_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                DataGridRow dataGridRow = sender as DataGridRow;
                if (dataGridRow != null && dataGridRow.Tag != null)
                {
                    int newIndex = dataGridRow.GetIndex() + 1;
                    DataGrid detailGrid = dataGridRow.Tag as DataGrid;
                    int beginRow = 0;
                    int endRow = 0;
                    ScrollViewer sv = null;
                    // The scroll viewer is looked up by the strategyId of the first detail item;
                    // the visible range is derived from its offset and viewport, for example
                    // offset 3 and viewport 5 give rows 4 to 8.
                    if (detailGrid.HasItems && weituoDetailScrollViewerDic.ContainsKey((detailGrid.Items[0] as WeiTuoInfo).strategyId))
                    {
                        sv = weituoDetailScrollViewerDic[(detailGrid.Items[0] as WeiTuoInfo).strategyId];
                        beginRow = ((int)(sv.VerticalOffset)) + 1;
                        endRow = beginRow + ((int)(sv.ViewportHeight)) - 1;                        
                    }
                    else
                    {
                        beginRow = 1;
                        // Without a registered viewer, the visible height is taken as 100, so a
                        // RowHeight of 20 gives rows 1 to 5.
                        endRow = beginRow + ((int)(100 / detailGrid.RowHeight)) - 1;//缺省100高为可显示的明细高度
                    }
                    int allCount = detailGrid.Items.Count;
                    detailGrid.ToolTip = null;
                    // The tooltip text says which directions can still scroll; for example, 12
                    // items with rows 4 to 8 shown allows both. When everything fits, the tooltip
                    // stays null.
                    if (endRow < allCount && beginRow > 1)
                    {
                        detailGrid.ToolTip = "共有" + allCount + "条明细数据，当前显示第" + beginRow + "条到第" + endRow + "条，可以向前和向后滚动查看其它数据！";
                    }
                    else if (endRow < allCount)
                    {
                        detailGrid.ToolTip = "共有" + allCount + "条明细数据，当前显示第" + beginRow + "条到第" + endRow + "条，可以向后滚动查看其它数据！";
                    }
                    else if (beginRow > 1)
                    {
                        detailGrid.ToolTip = "共有" + allCount + "条明细数据，当前显示第" + beginRow + "条到第" + endRow + "条，可以向前滚动查看其它数据！";
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private ScrollBar FindScrollBar(DataGrid grid, string barName)
        {
            try
            {
                // Only the grid's direct visual children are checked, and null is returned when no
                // ScrollBar with that name is found there.
                int count = VisualTreeHelper.GetChildrenCount(grid);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject obj = VisualTreeHelper.GetChild(grid, i);
                    ScrollBar bar = obj as ScrollBar;
                    if (bar != null)
                    {
                        if (bar.Name == barName)
                            return bar;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return null;
        }

        private void DataGridRow_WeiTuoDetail_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                DataGridRow dataGridRow = sender as DataGridRow;
                if (dataGridRow != null)
                {
                    // Clears the tooltip on the row itself when the pointer leaves it.
                    dataGridRow.ToolTip = null;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void TaskSelectContract()
        {
            try
            {
                // needSelectMarketCodeDoing keeps a second task from processing the queue while
                // one is already running.
                if (this.needSelectMarketCodeDoing)
                {//正在处理中，直接返回
                    return;
                }
                this.needSelectMarketCodeDoing = true;

                int i = 0;
                // Runs on a background task, so this 100 ms pause delays processing until after
                // the tab switch made by the caller.
                System.Threading.Thread.Sleep(100);
                while (this.needSelectMarketCodeList.Count > i)
                {
                    string code = needSelectMarketCodeList[i];
                    // With more than one queued code, strategy-defined and type "D" contracts are
                    // skipped; a lone queued code is always selected.
                    if (this.needSelectMarketCodeList.Count>1) {
                        StockInfo info = getStockInfoByCode(code);
                        //如果不是行情订阅类商品，就不处理，直接看下一个
                        if(info!=null && (info.productType==Constants.STARTEGY_SELF_DEFINE || info.productType=="D")) {
                            i++;
                            continue;
                        }
                    }
                    // Invoke runs synchronously on the UI thread because selection touches
                    // controls that only that thread may access.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        selectHangQingRowByCode(code);
                    }));
                    i++;
                }
                // The queue is cleared under the same lock that selectHangQingRowByCode uses when
                // it adds codes.
                lock (needSelectMarketCodeList)
                {
                    needSelectMarketCodeList.Clear();
                }
                this.needSelectMarketCodeDoing = false;
            }
            catch (Exception ex)
            {
                logException(ex);
                // Resets the busy flag on failure so later requests are not blocked forever.
                this.needSelectMarketCodeDoing = false;
            }
        }

        public void selectHangQingRowByCode(string code, string jiaoyisuo_code = "")
        {
            try
            {
                // An empty code, or the contract already current, needs no positioning; the
                // docking flag is cleared in that case too.
                if (Utils.isNull(code) || this.currContractCode == code)
                {//不能定位的都要设置为false为标志。
                    onDocingSelectHangQingRowFlag = false;
                    return;
                }

                StockInfo stockInfoTemp = getStockInfoByCode(code);
                //当前显示的行情只有自选列表和自定义列表，其它的行情表里没有，所以不需要切换。唯一的例外是 id=9999 国内的无真实行情列表，替换的原行情列表
                DataGridInfo mainDataGridInfoTemp = this.hangqingInfoList.FirstOrDefault(p => p.exchangeNo == getExchangeNo());//要定位的合约属于的行情list
                if (mainDataGridInfoTemp!=null) {
                    StockInfo temp2 = mainDataGridInfoTemp.StockDataCollection.FirstOrDefault(p=>p.code==code);
                    // Tabs are searched only when the code is missing from the list now shown.
                    if (temp2 ==null)
                    { 
                        for (int tabIndex = 0; tabIndex < this.tabControl_HangQing.Items.Count; tabIndex++)
                        {
                            // The tab's Name is the lookup key and its header text is kept to
                            // match the dropdown menu; "CMECBT" maps to "CME_CBT", and the
                            // "MarketType" tab uses the Tag of its header instead.
                            string headerTxt = (this.tabControl_HangQing.Items[tabIndex] as TabItem).Name;
                            string tabHeaderTxt_Display = ((this.tabControl_HangQing.Items[tabIndex] as TabItem).Header as TextBlock).Text;
                            if (headerTxt == "CMECBT")
                            {
                                headerTxt = "CME_CBT";
                            }
                            else if (headerTxt == "MarketType")
                            {
                                TextBlock _txt = (MarketType.Header as TextBlock);
                                headerTxt = _txt.Tag.ToString();
                            }

                            DataGridInfo dataGridInfo = this.hangqingInfoList.FirstOrDefault(p => p.exchangeNo == headerTxt);
                            if (dataGridInfo != null)
                            {//找到将要显示的行情数据集
                                StockInfo temp3 = dataGridInfo.StockDataCollection.FirstOrDefault(p => p.code == code);//找到要定位的数据
                                if (temp3 != null)
                                {//找到要定位行情数据集中的数据
                                    //模拟点击，让其显示到列表上
                                    this.tabControl_HangQing.DropdownButton_Checked(null, null);

                                    for (int k = 0; k < this.tabControl_HangQing._toggleButton.ContextMenu.Items.Count; k++)
                                    {
                                        object o = this.tabControl_HangQing._toggleButton.ContextMenu.Items[k];
                                        headerTxt = ((o as MenuItem).Header as TextBlock).Text;
                                        if (headerTxt == tabHeaderTxt_Display)
                                        {
                                            this.tabControl_HangQing.ContextMenuItem_Click(o, null);
                                            lock (needSelectMarketCodeList)
                                            {
                                                // FirstOrDefault on strings gives null when absent,
                                                // so each code is queued once, and a new task is
                                                // started only when a code is actually added.
                                                if (needSelectMarketCodeList.FirstOrDefault(p => p == code) == null)
                                                {
                                                    needSelectMarketCodeList.Add(code);
                                                    System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() => { TaskSelectContract(); });
                                                    task.Start();
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    // Stops at the first tab whose list contains the code.
                                    break;
                                }
                            }
                        }
                    }
                }

                //通过代码选中数据
                for (int i = 0; i < dataGrid_HangQing.Rows.Count; i++)
                {
                    if (code == (dataGrid_HangQing.Rows[i].DataBoundItem as StockInfo).code)
                    {
                        dataGrid_HangQing.Rows[i].Selected = true;
                        DataGridInfo dataGridInfo = this.hangqingInfoList.FirstOrDefault(p => p.exchangeNo == getExchangeNo());//要定位的合约属于的行情list
                        if (dataGridInfo != null)
                        {
                            // Scrolls only when the row is near or beyond the last recorded
                            // visible edges; with oldBeginRow 10, oldEndRow 30 and 100 items, row
                            // 11 or 29 scrolls and row 20 does not.
                            if ((dataGridInfo.oldBeginRow > 0 && i <= dataGridInfo.oldBeginRow + 1)
                                || (dataGridInfo.oldEndRow < dataGridInfo.StockDataCollection.Count && i >= dataGridInfo.oldEndRow - 1))
                            {
                                dataGrid_HangQing.FirstDisplayedScrollingRowIndex = i;
                            }
                        }
                        break;
                    }
                }
                //处理正在显示的k线合约
                if (KLineFlag)
                {
                    // Only the first visible pane among tick, minute and K-line whose commodity
                    // plus contract number differs from the code has its menu handler re-run.
                    if (this.WinForm_Tick.Visibility == Visibility.Visible && TickPic.getKLineInfo().commodityNo + TickPic.getKLineInfo().contactNo != code)
                    {
                        this.toolStripMenuItem_Tick_Click(null, null);
                    }
                    else if (this.WinForm_Minute.Visibility == Visibility.Visible && MinutePic.getKLineInfo().commodityNo + MinutePic.getKLineInfo().contactNo != code)
                    {
                        this.toolStripMenuItem_Minute_Click(null, null);
                    }
                    else if (this.WinForm_KLine.Visibility == Visibility.Visible && KLinePic.getKLineInfo().commodityNo + KLinePic.getKLineInfo().contactNo != code)
                    {
                        this.toolStripMenuItem_KLine_Click(null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "selecthangqingrowbycode");
            }
        }


        private void tabItem_ChengJiao_Total_GotFocus(object sender, RoutedEventArgs e)
        {
            // Each result tab passes its fixed position, 0 to 3, to changeTabChengJiaoFontDisplay.
            this.changeTabChengJiaoFontDisplay(0);
        }

        private void tabItem_ChengJiao_SubTotal_GotFocus(object sender, RoutedEventArgs e)
        {
            this.changeTabChengJiaoFontDisplay(1);
        }

        private void tabItem_ChengJiao_Detail_GotFocus(object sender, RoutedEventArgs e)
        {
            this.changeTabChengJiaoFontDisplay(2);
        }

        private void tabItem_ChengJiao_Self_GotFocus(object sender, RoutedEventArgs e)
        {
            this.changeTabChengJiaoFontDisplay(3);
        }


        /** 下单，条件单在价格中输入小数时，除去小数点后根据常规设置中的小数位选择光标，并选中相应位的小数*/
        public void weiTuo_Price_Focus(TextBox txt, string lengthValue)
        {
            try
            {
                // Selects the last N characters, where N is the setting; for example, "3512.50"
                // with N = 2 selects "50". Text shorter than N is fully selected, and an empty or
                // non-numeric setting leaves the selection alone.
                if (!lengthValue.Equals(""))
                {
                    int value = 0;
                    if (int.TryParse(lengthValue, out value))
                    {
                        if (!txt.Text.Equals(""))
                        {
                            int length = txt.Text.Length;
                            if (length >= value)
                            {
                                txt.Select(length - value, value);
                            }
                            else
                            {
                                txt.SelectAll();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "weituo_price_focus");
            }
        }

        private void condition_Price_Focus(TextBox txt, string lengthValue)
        {
            try
            {
                // Same trailing-character selection as weiTuo_Price_Focus, logged under its own
                // tag.
                if (!lengthValue.Equals(""))
                {
                    int value = 0;
                    if (int.TryParse(lengthValue, out value))
                    {
                        if (!txt.Text.Equals(""))
                        {
                            int length = txt.Text.Length;
                            if (length >= value)
                            {
                                txt.Select(length - value, value);
                            }
                            else
                            {
                                txt.SelectAll();
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "condition_price_focus");
            }
        }

        private void textBox_JiaGe_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Index 0 is skipped, matching the scroll handlers, so only a chosen contract
                // reformats the price.
                if (this.comboBox_Heyue.SelectedIndex >= 1)
                {
                    HeYueInfo info = this.comboBox_Heyue.SelectedItem as HeYueInfo;
                    if (info != null)
                    {
                        StockInfo stockInfo = getStockInfoByCode(info.code);
                        if (stockInfo != null)
                        {
                            // Reformats the typed price for the contract when focus leaves,
                            // according to Normal_Price_AutoFormat_Flag.
                            this.textBox_JiaGe.Text = Utils.GetTextFomatting(stockInfo, this.textBox_JiaGe.Text, this.xiadanInfo.Normal_Price_AutoFormat_Flag);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void textBox_JiaGe_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Keyboard focus and mouse capture both reselect the trailing digits, so tabbing in
            // and clicking in behave the same.
            weiTuo_Price_Focus(sender as TextBox, xiadanInfo.Normal_Price_Position);
        }

        private void textBox_JiaGe_GotMouseCapture(object sender, MouseEventArgs e)
        {
            weiTuo_Price_Focus(sender as TextBox, xiadanInfo.Normal_Price_Position);
        }

        private void textBox_ModifyOrderPrice_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        private void textBox_ModifyOrderPrice_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The modify-order price box uses the same digit selection as the order price box.
            weiTuo_Price_Focus(sender as TextBox, xiadanInfo.Normal_Price_Position);
        }

        private void textBox_ModifyOrderPrice_GotMouseCapture(object sender, MouseEventArgs e)
        {
            weiTuo_Price_Focus(sender as TextBox, xiadanInfo.Normal_Price_Position);
        }
        private void textBox_ModifyOrderNumber_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void textBox_ModifyOrderNumber_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The quantity box uses its own focus helper rather than the price-digit selection.
            weituo_ModifyOrderNumber_Focus(sender as TextBox);
        }

    }
}
