/*
 * Keeps the market quote grid's column layout and cell colours in line with saved settings. It
 * also turns the grid's visible rows, positions, unfinished strategy orders and chosen option
 * contracts into market data requests. Initialising or scrolling a grid marks which rows need
 * refreshing and stores the row range on the exchange's DataGridInfo. It then calls
 * sendMarketDataRequestMessage, which only raises needRequestMarket; a WinForms timer created by
 * TaskRequestMarket sends at most one request per tick. Each send rebuilds the request strings and
 * the requested-contract lists from scratch through generateMarketRequestStringByExchangeNo and
 * addMarketRequestStringByStockInfo. These split contracts between the CME connection, the option
 * server and the inner market feed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CybeRa.common;
using CybeRa.bean;
using System.Runtime.Remoting.Contexts;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CommonClassLib;

using System.Windows.Threading;

namespace CybeRa
{
    public partial class MainWindow
    {
        /// <summary>
        /// Marks the rows around the visible part of a freshly loaded grid for refresh and queues a
        /// quote request for them. Example: VerticalScrollingOffset 250, rowHeight 25 and 20
        /// displayed rows give begin 10 and end 30. Begin then drops to 9, and with 100 rows end
        /// grows to 31. Rows 8 through 31 are flagged and 9..31 is stored as the range. With only
        /// 25 rows, end becomes 24, the last index.
        /// </summary>
        public void initNeedFreshedHangQingData(DataGridInfo currInfo)
        {
            try
            {
                // Cleared while the range is updated and set again after the catch, so it is
                // restored even when an exception is logged.
                startReceiveMarketDataFlag = false;
                //能看到的row范围
                int rowVisiableBegin = dataGrid_HangQing.VerticalScrollingOffset / rowHeight;
                // The division assumes every row is rowHeight tall; DisplayedRowCount(true) also
                // counts a partly shown row.
                int rowVisiableEnd = rowVisiableBegin + dataGrid_HangQing.DisplayedRowCount(true);
                // Extends the range one row upward, the same adjustment the scroll handler makes,
                // so both store the same range for the same scroll position.
                if (rowVisiableBegin > 0) rowVisiableBegin--;
                if (currInfo != null)
                {
                    //被初始化的范围
                    if (currInfo.StockDataCollection.Count < rowVisiableEnd)
                    {
                        // With fewer rows than the computed end, end is clamped to the last index,
                        // e.g. 25 rows gives 24. When Count equals end or end + 1, neither branch
                        // applies and end stays; the Count check in the loop then skips indices
                        // past the last row.
                        rowVisiableEnd = currInfo.StockDataCollection.Count - 1;
                    }
                    else if (currInfo.StockDataCollection.Count > rowVisiableEnd + 1)
                    {
                        rowVisiableEnd++;
                    }
                    // Starts one row before the stored begin, so the row just above the stored
                    // range is flagged too; the i >= 0 test covers begin 0, where i starts at -1.
                    for (int i = rowVisiableBegin - 1; i <= rowVisiableEnd; i++)
                    {
                        if (i >= 0 && currInfo.StockDataCollection.Count > i)
                        {
                            currInfo.StockDataCollection[i].needFreshFlag = true;
                            // Rows that already hold a quote are redrawn from it at once; rows
                            // without MarketData only get the flag and wait for data.
                            if (currInfo.StockDataCollection[i].MarketData != null)
                            {
                                currInfo.StockDataCollection[i].updateMarketData();
                            }
                        }
                    }
                    // The stored range is what generateMarketRequestStringByExchangeNo walks when
                    // it builds the next request, and what the scroll handler compares against.
                    currInfo.oldBeginRow = rowVisiableBegin;
                    currInfo.oldEndRow = rowVisiableEnd;
                    requestInfoLog.log(LogLevel.IMPORTANT, "初始化行情数据后请求行情，开始行：" + currInfo.oldBeginRow + ";结束行" + currInfo.oldEndRow + ";总行数：" + currInfo.StockDataCollection.Count + ";交易所：" + currInfo.exchangeNo);
                    // Only queues the request; it goes out on the next tick of
                    // timer_RequestMarket.
                    sendMarketDataRequestMessage();
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
            startReceiveMarketDataFlag = true;
        }

        #region 修改页面

        /// <summary>
        /// 按保存的列设置调整行情表格的列显示、对齐、宽度和顺序
        /// </summary>
        /// <param name="datagrid"></param>
        public void DataGridView_ColumnDisplay(System.Windows.Forms.DataGridView datagrid)
        {
            //行情显示修改 copy
            try
            {
                // The saved entries arrive with order and width already merged in from their own
                // files by LoadMarketListColumnDisplayData.
                List<ColumnDisplayInfo> columnDisplayDataList = LoadMarketListColumnDisplayData();
                //隐藏掉不需要的列
                for (int i = 0; i < datagrid.Columns.Count; i++)
                {
                    // Entries are taken by position: grid column i is paired with saved entry i,
                    // and that entry is then matched to a column by name. Grid columns beyond the
                    // number of saved entries are hidden and get a DisplayIndex equal to their
                    // position.
                    if (columnDisplayDataList.Count <= i)
                    {
                        datagrid.Columns[i].DisplayIndex = i;
                        datagrid.Columns[i].Visible = false;
                    }
                    else
                    {
                        ColumnDisplayInfo currDataInfo = columnDisplayDataList[i];
                        string headerText = "";
                        //修改成英文之后，得到key；
                        if (DoubleBufferDataGridView.headerTitleDic.ContainsValue(currDataInfo.name))
                        {
                            // headerTitleDic maps column Name to header text, so the saved name is
                            // searched among the values to recover the column Name. When no value
                            // matches, headerText stays empty and no column with a non-empty Name
                            // is matched.
                            headerText = DoubleBufferDataGridView.headerTitleDic.Where(p => p.Value == currDataInfo.name).FirstOrDefault().Key;
                        }
                        for (int j = 0; j < datagrid.Columns.Count; j++)
                        {
                            DataGridViewColumn temCol = datagrid.Columns[j];
                            if (headerText == temCol.Name)
                            {
                                temCol.Visible = currDataInfo.display;
                                // Alignment strings other than these three leave the column's
                                // current alignment unchanged.
                                if (currDataInfo.duiqi == "MiddleLeft")
                                {
                                    temCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                                }
                                else if (currDataInfo.duiqi == "MiddleRight")
                                {
                                    temCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                                }
                                else if (currDataInfo.duiqi == "MiddleCenter")
                                {
                                    temCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                                }

                                int width = 0;
                                // A width that fails to parse leaves width at 0, and that 0 is
                                // what gets assigned.
                                int.TryParse(currDataInfo.width, out width);
                                temCol.Width = width;

                                // The header text is set again from the dictionary, so it reflects
                                // the dictionary entry for this Name rather than the text the
                                // column was created with.
                                if (DoubleBufferDataGridView.headerTitleDic.ContainsKey(temCol.Name))
                                {
                                    temCol.HeaderText = DoubleBufferDataGridView.headerTitleDic[temCol.Name];
                                }
                                int currDisplayIndex = temCol.DisplayIndex;
                                // shunxu is the saved display position for this column.
                                int shunxu = Utils.PaseInt(currDataInfo.shunxu);
                                if (currDisplayIndex != shunxu)
                                {
                                    //找到shunxu现在的列
                                    bool findFlag = false;
                                    // Looks for the column now sitting at the target position and
                                    // gives it this column's old position. The two assignments run
                                    // in a different order depending on whether this column moves
                                    // left (currDisplayIndex > shunxu) or right. Example: moving
                                    // from 5 to 2, the column at 2 is first set to 5, then this
                                    // column to 2.
                                    for (int k = 0; k < datagrid.Columns.Count; k++)
                                    {
                                        if (datagrid.Columns[k].DisplayIndex == shunxu)
                                        {
                                            if (currDisplayIndex > shunxu)
                                            {
                                                datagrid.Columns[k].DisplayIndex = currDisplayIndex;
                                                temCol.DisplayIndex = shunxu;
                                            }
                                            else
                                            {
                                                temCol.DisplayIndex = shunxu;
                                                datagrid.Columns[k].DisplayIndex = currDisplayIndex;
                                            }

                                            findFlag = true;
                                            break;
                                        }

                                    }
                                    // When no column holds the target position, the index is set
                                    // directly.
                                    if (!findFlag)
                                    {
                                        temCol.DisplayIndex = shunxu;
                                    }


                                }
                                // Stops at the first column whose Name matches, so each saved
                                // entry affects at most one column.
                                break;

                            }

                        }

                    }

                }


            }
            catch (Exception ex)
            {
                // Any exception ends the whole layout pass and leaves the remaining columns as
                // they were.
                logException(ex);
            }
        }

        /// <summary>
        /// Returns the saved display list with each entry's shunxu and width overwritten by the
        /// first entry of the same name in the order and width files. Entries with no match keep
        /// their own values. A null order or width list is skipped, and a null display list is
        /// returned as null. Any exception is logged and gives null.
        /// </summary>
        public List<ColumnDisplayInfo> LoadMarketListColumnDisplayData()
        {
            //行情显示修改 copy
            try
            {
                List<ColumnDisplayInfo> columnDisplayDataList = LoadColumnDisplayData(ColumnDisplayFile_HangQing);
                List<ColumnDisplayInfo> columnOrderList = LoadColumnDisplayOrderData(ColumnOrderFile_HangQing);
                List<ColumnDisplayInfo> columnWidthList = LoadColumnWidthData(ColumnWidthFile_HangQing);
                if (columnDisplayDataList != null)
                {
                    if (columnOrderList != null)
                    {
                        //对显示列的顺序进行设置
                        foreach (ColumnDisplayInfo currDataInfo in columnDisplayDataList)
                        {
                            foreach (ColumnDisplayInfo order in columnOrderList)
                            {
                                if (currDataInfo.name == order.name)
                                {
                                    currDataInfo.shunxu = order.shunxu;
                                    break;
                                }
                            }
                        }
                    }
                    if (columnWidthList != null)
                    {
                        foreach (ColumnDisplayInfo currDataInfo in columnDisplayDataList)
                        {
                            foreach (ColumnDisplayInfo width in columnWidthList)
                            {
                                if (currDataInfo.name == width.name)
                                {
                                    currDataInfo.width = width.width;
                                    break;
                                }
                            }
                        }
                    }
                }
                return columnDisplayDataList;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;

            }

        }
        /// <summary>
        /// Records the column Index of each coloured price column, as setColumnIndex does, since
        /// CellFormatting compares against ColumnIndex whatever the display order.
        /// </summary>
        private void initNeedChangeColorColumnDisplayIndex()
        {
            //行情显示修改 copy
            try
            {
                // A name that matches no column leaves that field with the value it held before.
                for (int i = 0; i < dataGrid_HangQing.Columns.Count; i++)
                {
                    DataGridViewColumn temCol = dataGrid_HangQing.Columns[i];
                    if (temCol.Name == "currPrice")
                    {
                        columnIndex_currPrice = temCol.Index;
                    }
                    else if (temCol.Name == "buyPrice")
                    {
                        columnIndex_buyPrice = temCol.Index;
                    }
                    else if (temCol.Name == "salePrice")
                    {
                        columnIndex_salePrice = temCol.Index;
                    }
                    else if (temCol.Name == "high")
                    {
                        columnIndex_high = temCol.Index;
                    }
                    else if (temCol.Name == "low")
                    {
                        columnIndex_low = temCol.Index;
                    }
                    else if (temCol.Name == "open")
                    {
                        columnIndex_open = temCol.Index;
                    }
                    else if (temCol.Name == "upDown")
                    {
                        columnIndex_upDown = temCol.Index;
                    }
                    else if (temCol.Name == "upDownPercent")
                    {
                        columnIndex_upDownPercent = temCol.Index;
                    }
                }

            }
            catch (Exception ex)
            {
                logException(ex);

            }

        }
        /// <summary>
        /// Fills the same eight column-index fields as initNeedChangeColorColumnDisplayIndex, but
        /// matches each column's HeaderText rather than its Name. It only finds columns whose
        /// header equals one of these literals exactly. Fields with no matching header keep their
        /// previous values.
        /// </summary>
        private void setColumnIndex()
        {
            try
            {
                foreach (System.Windows.Forms.DataGridViewColumn column in dataGrid_HangQing.Columns)
                {
                    if (column.HeaderText.Equals("最新价"))
                    {
                        columnIndex_currPrice = column.Index;
                    }
                    else if (column.HeaderText.Equals("买价"))
                    {
                        columnIndex_buyPrice = column.Index;
                    }
                    else if (column.HeaderText.Equals("卖价"))
                    {
                        columnIndex_salePrice = column.Index;
                    }
                    else if (column.HeaderText.Equals("最高价"))
                    {
                        columnIndex_high = column.Index;
                    }
                    else if (column.HeaderText.Equals("最低价"))
                    {
                        columnIndex_low = column.Index;
                    }
                    else if (column.HeaderText.Equals("开盘价"))
                    {
                        columnIndex_open = column.Index;
                    }
                    else if (column.HeaderText.Equals("涨跌"))
                    {
                        columnIndex_upDown = column.Index;
                    }
                    else if (column.HeaderText.Equals("涨幅%"))
                    {
                        columnIndex_upDownPercent = column.Index;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Colours the price-related cells from the colour properties of the bound StockInfo. Cells
        /// in any other column keep the colour the style arrives with. The final check then forces
        /// any colour other than the four market colours back to brush_font_data_market.
        /// </summary>
        private void DataGridView_Market_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
        {
            //行情显示修改
            try
            {
                if (e == null || e.RowIndex >= dataGrid_HangQing.Rows.Count) return;
                // The recorded fields hold column Index values, so reordering columns by
                // DisplayIndex does not change which cells get coloured.
                int columnIndex = e.ColumnIndex;
                DataGridViewRow currRow = dataGrid_HangQing.Rows[e.RowIndex];

                StockInfo tmpStock = currRow.DataBoundItem as StockInfo;

                if (columnIndex == columnIndex_currPrice)
                {
                    e.CellStyle.ForeColor = tmpStock.Color_currPrice;
                }
                else if (columnIndex == columnIndex_buyPrice)
                {
                    e.CellStyle.ForeColor = tmpStock.Color_buyPrice;
                }
                else if (columnIndex == columnIndex_salePrice)
                {
                    e.CellStyle.ForeColor = tmpStock.Color_salePrice;
                }
                else if (columnIndex == columnIndex_high)
                {
                    e.CellStyle.ForeColor = tmpStock.Color_highPrice;
                }
                else if (columnIndex == columnIndex_low)
                {
                    e.CellStyle.ForeColor = tmpStock.Color_lowPrice;
                }
                else if (columnIndex == columnIndex_open)
                {
                    e.CellStyle.ForeColor = tmpStock.Color_openPrice;
                }
                else if (columnIndex == columnIndex_upDown)
                {
                    e.CellStyle.ForeColor = tmpStock.Color_upDown;
                }
                else if (columnIndex == columnIndex_upDownPercent)
                {
                    // The percentage column shares Color_upDown with the absolute change column.
                    e.CellStyle.ForeColor = tmpStock.Color_upDown;
                }

                // Example: a cell that arrives with the grid's default text colour, when that
                // colour is not one of the four, is drawn in brush_font_data_market. A StockInfo
                // colour equal to upColor_market passes through unchanged.
                if (e.CellStyle.ForeColor != brush_font_data_market && e.CellStyle.ForeColor != upColor_market && e.CellStyle.ForeColor != downColor_market && e.CellStyle.ForeColor != sameColor_market)
                {
                    e.CellStyle.ForeColor = brush_font_data_market;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }


        /// <summary>
        /// 获取当前选中的交易所编码
        /// </summary>
        /// <returns></returns>
        private string getExchangeNo()
        {
            try
            {
                // Uses the selected tab's Name as the exchange code. The tab named CMECBT maps to
                // CME_CBT. The tab named MarketType uses its header TextBlock's Tag when one is
                // set, and otherwise the literal MarketType. If anything throws, for example when
                // no TabItem is selected, the exception is logged and an empty string is returned.
                string exchangeNo = (tabControl_HangQing.SelectedItem as TabItem).Name;
                if (exchangeNo == "CMECBT")
                {
                    exchangeNo = "CME_CBT";
                }
                else if (exchangeNo == "MarketType")
                {
                    if ((MarketType.Header as TextBlock).Tag == null)
                    {
                        exchangeNo = "MarketType";
                    }
                    else
                    {
                        exchangeNo = (MarketType.Header as TextBlock).Tag.ToString();
                    }
                }
                return exchangeNo;
            }
            catch (Exception ex)
            {
                logException(ex);
                return "";
            }
        }

        #endregion


        /// <summary>
        /// 表格控件按键抬起时，标记为已处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridView_Market_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Marks every key-up as handled, so the grid does no further processing of it.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        /// <summary>
        /// Enter cycles the chart panels for the selected row, but only when KLineFlag is set, a
        /// row is selected and focus is not in the order entry area. With no chart shown it opens
        /// the minute chart, and with the minute chart shown it switches to the K-line chart. With
        /// only the K-line chart shown it hides it. If only the tick chart is visible, Enter does
        /// nothing. The menu click handlers are reused with null sender and arguments.
        /// </summary>
        private void DataGridView_Market_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    if (!isFocusAtOrderItem())
                    {
                        //开闭K线图都能用
                        if (KLineFlag)
                        {
                            if (dataGrid_HangQing != null && dataGrid_HangQing.SelectedRows != null && dataGrid_HangQing.SelectedRows.Count > 0)
                            {
                                if (WinForm_KLine.Visibility != System.Windows.Visibility.Visible
                                    && WinForm_Minute.Visibility != System.Windows.Visibility.Visible
                                    && WinForm_Tick.Visibility != System.Windows.Visibility.Visible)
                                {
                                    toolStripMenuItem_Minute_Click(null, null);
                                    e.Handled = true;
                                    return;
                                }
                                else if (WinForm_Minute.Visibility == System.Windows.Visibility.Visible)
                                {
                                    this.toolStripMenuItem_KLine_Click(null, null);
                                    e.Handled = true;
                                    return;
                                }
                                else if (WinForm_KLine.Visibility == System.Windows.Visibility.Visible)
                                {
                                    WinForm_KLine.Visibility = System.Windows.Visibility.Collapsed;
                                    e.Handled = true;
                                    return;
                                }
                            }
                        }
                    }
                }

                // Escape hides only the first visible panel in the order minute, K-line, tick.
                // When both the minute and K-line charts are open, one press closes the minute
                // chart only.
                if (e.KeyCode == Keys.Escape)
                {
                    if (!isFocusAtOrderItem())
                    {
                        if (KLineFlag)
                        {
                            if (WinForm_Minute.Visibility == System.Windows.Visibility.Visible)
                            {
                                WinForm_Minute.Visibility = System.Windows.Visibility.Collapsed;
                            }
                            else if (WinForm_KLine.Visibility == System.Windows.Visibility.Visible)
                            {
                                WinForm_KLine.Visibility = System.Windows.Visibility.Collapsed;
                            }
                            else if (WinForm_Tick.Visibility == System.Windows.Visibility.Visible)
                            {
                                WinForm_Tick.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                    }
                }
                // Every key that reaches this handler is marked handled, not only Enter and
                // Escape.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Moves the refresh flags when the grid scrolls vertically and queues a request for the
        /// new range. Example: stored range 9..31, scrolling down to raw rows 15..35 gives 14..36.
        /// Rows 8..13 lose the flag, and rows 29..36 are redrawn and flagged. Scrolling up to raw
        /// 5..25 gives 4..26. Rows 3..9 are flagged and rows 27..31 are cleared.
        /// </summary>
        private void DataGridView_Market_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            try
            {
                startReceiveMarketDataFlag = false;
                //能看到的row范围
                if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                {
                    // A horizontal scroll changes no rows, so only a repaint is needed. The flag
                    // is restored here because returning from inside the try skips the assignment
                    // at the end of the method.
                    dataGrid_HangQing.Invalidate();
                    startReceiveMarketDataFlag = true;
                    return;
                }
                int rowVisiableBegin = dataGrid_HangQing.VerticalScrollingOffset / rowHeight;
                int rowVisiableEnd = rowVisiableBegin + dataGrid_HangQing.DisplayedRowCount(true);
                string exchangeNo = getExchangeNo();
                // The grid info is found by the selected tab's exchange code. With no match,
                // nothing else happens apart from the flag being restored.
                DataGridInfo currInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == exchangeNo);
                if (currInfo != null)
                {
                    int beginRowOld = currInfo.oldBeginRow;
                    int endRowOld = currInfo.oldEndRow;
                    // totalRowCount is the last row index, not the count.
                    int totalRowCount = dataGrid_HangQing.RowCount - 1;
                    //相当于多加载备了一行数据
                    if (rowVisiableBegin > 0) rowVisiableBegin--;
                    // Unlike initNeedFreshedHangQingData, end is clamped here against the grid's
                    // RowCount rather than the size of StockDataCollection.
                    if (rowVisiableEnd < totalRowCount)
                    {
                        rowVisiableEnd++;
                    }
                    else if (rowVisiableEnd > totalRowCount)
                    {
                        rowVisiableEnd = totalRowCount;
                    }
                    //重复执行，不做处理
                    if (currInfo.oldBeginRow == rowVisiableBegin && currInfo.oldEndRow == rowVisiableEnd)
                    {
                        startReceiveMarketDataFlag = true;
                        return;
                    }

                    //往下滚动
                    if (rowVisiableBegin > beginRowOld)
                    {
                        // Starts one row above the old begin, matching the extra row
                        // initNeedFreshedHangQingData flags, and clears every row above the new
                        // begin.
                        for (int i = beginRowOld - 1; i < rowVisiableBegin; i++)
                        {
                            if (i >= 0 && currInfo.StockDataCollection.Count > i)
                            {
                                currInfo.StockDataCollection[i].needFreshFlag = false;
                            }
                        }
                        // Starts at endRowOld - 2, overlapping the old range by a few rows, and
                        // runs through the new end. Rows that are already flagged are simply set
                        // again.
                        for (int i = endRowOld - 2; i <= rowVisiableEnd; i++)
                        {
                            if (i >= 0 && currInfo.StockDataCollection.Count > i)
                            {
                                if (currInfo.StockDataCollection[i].MarketData != null)
                                {
                                    currInfo.StockDataCollection[i].updateMarketData();
                                }
                                currInfo.StockDataCollection[i].needFreshFlag = true;
                            }
                        }
                    }
                    //往上拉
                    else if (rowVisiableBegin < beginRowOld)
                    {
                        // Runs from one row above the new begin through the old begin row.
                        for (int i = rowVisiableBegin - 1; i <= beginRowOld; i++)
                        {
                            if (i >= 0 && currInfo.StockDataCollection.Count > i)
                            {
                                if (currInfo.StockDataCollection[i].MarketData != null)
                                {
                                    currInfo.StockDataCollection[i].updateMarketData();
                                }
                                currInfo.StockDataCollection[i].needFreshFlag = true;
                            }
                        }
                        // Rows below the new end that were in the old range lose the flag.
                        for (int i = rowVisiableEnd + 1; i <= endRowOld; i++)
                        {
                            if (i >= 0 && currInfo.StockDataCollection.Count > i)
                            {
                                currInfo.StockDataCollection[i].needFreshFlag = false;
                            }
                        }
                    }
                    // This becomes the range that the next request build walks and that the next
                    // scroll event compares against.
                    currInfo.oldBeginRow = rowVisiableBegin;
                    currInfo.oldEndRow = rowVisiableEnd;
                    requestInfoLog.log(LogLevel.IMPORTANT, "行情列表滚动后请求行情，开始行：" + currInfo.oldBeginRow + ";结束行" + currInfo.oldEndRow + ";总行数：" + currInfo.StockDataCollection.Count + ";交易所：" + currInfo.exchangeNo);
                    sendMarketDataRequestMessage();

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            // Runs after the try/catch, so the flag is restored when the range update throws; the
            // early returns above restore it themselves.
            startReceiveMarketDataFlag = true;
        } 

        /// <summary>
        /// 发送行情请求
        /// </summary>
        private void timer_TaskRequestMarket(object sender, EventArgs e)
        {
            try
            {
                // needRequestMarket is cleared before the send, so a send that throws is logged
                // and not repeated until some call raises the flag again.
                if (needRequestMarket)
                {
                    needRequestMarket = false;
                    sendMarketDataRequestMessageReal();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 行情定时请求的，控制行情的频率
        /// </summary>
        public void TaskRequestMarket()
        {
            try
            {
                // The timer is created only once; later calls do nothing. Until this has run,
                // requests queued by sendMarketDataRequestMessage are never sent. Interval is in
                // milliseconds, and Tick fires on the UI thread, the same thread as the grid
                // handlers.
                if (timer_RequestMarket == null)
                {
                    timer_RequestMarket = new System.Windows.Forms.Timer();
                    timer_RequestMarket.Interval = RequestMarketStep;
                    timer_RequestMarket.Enabled = true;
                    timer_RequestMarket.Tick += new EventHandler(timer_TaskRequestMarket);
                    timer_RequestMarket.Start();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        /// <summary>
        /// 发送行情请求消息
        /// </summary>
        private void sendMarketDataRequestMessageReal()
        {
            try
            {
                // The request goes out only when the connection whose exchangeCode is CME reports
                // TRADE_NETSTATUS_OK; otherwise the else branch below runs.
                TcpConnectionObj cmeConnectionObj = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "CME");
                if (cmeConnectionObj != null && cmeConnectionObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                {

                    NetInfo currRequest = new NetInfo();
                    currRequest.code = CommandCode.MARKET01;
                    string exchangeNo = currentSelectedExchangeNo;
                    StockInfo selectedDataInfo = null;
                    // currSelectedContract is a row index, with -1 meaning no selection; the
                    // contract is looked up by code so that a selection outside the visible rows
                    // can still be requested.
                    if (currSelectedContract >= 0) 
                    { 
                        selectedDataInfo = getStockInfoByCode(currContractCode);
                    }
                    // Besides returning the CME string, this call clears and refills the tracking
                    // lists, sets currMarketRequestStr_Option, and sends or subscribes the inner
                    // market contracts itself.
                    string re = generateMarketRequestStringByExchangeNo(exchangeNo, currSelectedContract, selectedDataInfo);

                    currMarketRequestStr = re;
                    currRequest.infoT = currMarketRequestStr;
                    if (!Utils.isNull(currMarketRequestStr_Excel))
                    {
                        // The Excel string is matched as one whole block. Example: re
                        // "CME,A;CME,B" and Excel "CME,B" gives a match, so nothing is appended
                        // and this branch adds nothing to the requested list.
                        if ((";" + currMarketRequestStr + ";").IndexOf(";" + currMarketRequestStr_Excel + ";") < 0)
                        {
                            if (Utils.isNull(currRequest.infoT))
                            {
                                // When infoT is empty, += leaves it holding just the Excel string.
                                currRequest.infoT += currMarketRequestStr_Excel;
                            }
                            else
                            {
                                currRequest.infoT = currRequest.infoT + ";" + currMarketRequestStr_Excel;
                            }
                            addMarketToRequestedListByRequestString(currMarketRequestStr_Excel);
                        }
                    }

                    currRequest.todayCanUse = "+T";


                    // An empty request is not sent, and the log line is written only when SendData
                    // reports success.
                    if (!Utils.isNull(currRequest.infoT))
                    {
                        if (cmeConnectionObj.SendData(currRequest))
                        {
                            requestInfoLog.log(LogLevel.IMPORTANT, currRequest.MyToString());
                        }
                    }

                    //如果支持期权；则给期权行情服务发送期权的行情请求
                    //参数使用 期权行情 或者 期权excel行情


                    //防止期权期货搞混了
                    
                    if (canTradeOptionFlag && OptionMarketFlag && !Utils.isNull(currMarketRequestStr_Option + currMarketRequestStr_Excel_Option))
                    {
                        // Option requests go to a separate server only when both option flags are
                        // set and at least one option string is non-empty. The same NetInfo is
                        // reused: its code and todayCanUse stay, and only infoT is replaced.
                        if (marketOptionServerConnectionObj != null && marketOptionServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                        {
                            currRequest.infoT = currMarketRequestStr_Option;
                            if (Utils.isNull(currRequest.infoT))
                            {
                                currRequest.infoT += currMarketRequestStr_Excel_Option;
                            }
                            else
                            {
                                // The Excel option string is appended only when it is not already
                                // present as a whole entry. It is passed to
                                // addMarketToRequestedListByRequestString either way.
                                if ((";" + currMarketRequestStr_Option + ";").IndexOf(";" + currMarketRequestStr_Excel_Option + ";") < 0)
                                {
                                    currRequest.infoT = currRequest.infoT + ";" + currMarketRequestStr_Excel_Option;
                                }
                            }
                            //行情描述列表 增加excel中的行情信息
                            addMarketToRequestedListByRequestString(currMarketRequestStr_Excel_Option);

                            //发送行情请求
                            marketOptionServerConnectionObj.SendData(currRequest);
                        }
                    }
                }
                else
                {
                    // Without a CME connection the strings are still regenerated unless
                    // needChangeCodeFlag is set. This keeps the inner market requests and the
                    // tracking lists up to date. The returned CME string is discarded, and
                    // currMarketRequestStr keeps its earlier value.
                    if (!needChangeCodeFlag)
                    {
                        string exchangeNo = currentSelectedExchangeNo;
                        StockInfo selectedDataInfo = null;
                        if (currSelectedContract >= 0)
                        {
                            selectedDataInfo = getStockInfoByCode(currContractCode);
                        }
                        generateMarketRequestStringByExchangeNo(exchangeNo, currSelectedContract, selectedDataInfo);
                    }

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 将请求内容的合约添加到请求列表中
        /// </summary>
        /// <param name="str"></param>
        public void addMarketToRequestedListByRequestString(string str)
        {
            try
            {
                // Parses entries of the form "exchange,code" separated by semicolons; e.g.
                // "CME,AB;SGX,CD" yields the codes AB and CD. Entries without exactly one comma
                // are skipped, and so are codes with no StockInfo. A code already in
                // currRequestedMarketList is not added again. A null string throws, and the
                // exception is logged.
                string[] arr = str.Split(new char[] { ';' });
                if (arr.Length != 0)
                {

                    foreach (string s in arr)
                    {
                        string[] pair = s.Split(new char[] { ',' });
                        if (pair.Length == 2)
                        {
                            StockInfo tmpStock = getStockInfoByCode(pair[1]);
                            if (tmpStock != null)
                            {
                                if (currRequestedMarketList.FirstOrDefault(k => k.code == tmpStock.code) == null)
                                {
                                    currRequestedMarketList.Add(tmpStock);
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
        }

        /// <summary>
        /// 发送行情请求
        /// </summary>
        public void sendMarketDataRequestMessage()
        {
            try
            {
                //登录结束前不发送请求报价
                if (loadDataFlag) return;
                // Only raises the flag for timer_TaskRequestMarket, so several calls between two
                // ticks produce a single request. While loadDataFlag is set the call returns
                // first, and the request is dropped rather than deferred.
                needRequestMarket = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        ///把行情请求字符串加入到对应的列表中（期权或非期权）

        public void addMarketString(string productType, string tmp, ref string str, ref string str_option)
        {
            try
            {
                // Option contracts go to str_option only when canTradeOptionFlag and
                // OptionMarketFlag are both set. With either flag off they are placed in the
                // ordinary string.
                if (canTradeOptionFlag && OptionMarketFlag && productType == Constants.TRADE_HEYUE_TYPE_QIQUAN)
                {
                    // Matching whole entries keeps duplicates out.
                    if ((";" + str_option + ";").IndexOf(";" + tmp + ";") < 0)
                    {
                        // Example: with str_option "CME,AB", tmp "CME,A" is not found in
                        // ";CME,AB;" and is appended, giving "CME,AB;CME,A". Adding "CME,AB" again
                        // finds ";CME,AB;" and is skipped. The first entry is added without a
                        // leading separator.
                        if (str_option == "")
                        {
                            str_option = str_option + tmp;
                        }
                        else
                        {
                            str_option = str_option + ";" + tmp;
                        }
                    }
                }
                else
                {
                    if ((";" + str + ";").IndexOf(";" + tmp + ";") < 0)
                    {
                        if (str == "")
                        {
                            str = str + tmp;
                        }
                        else
                        {
                            str = str + ";" + tmp;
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
        /// Same whole-entry rule as addMarketString, applied to the single inner-market request
        /// string.
        /// </summary>
        public void addMarketStringInner(string tmp, ref string str)
        {

            try
            {
                if ((";" + str + ";").IndexOf(";" + tmp + ";") < 0)
                {
                    if (str == "")
                    {
                        str = str + tmp;
                    }
                    else
                    {
                        str = str + ";" + tmp;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// Adds one contract, or each leg of a strategy (productType "D"), to its request target
        /// and to the tracking lists. Contracts without CME market right are skipped. Inner
        /// contracts, meaning needChangeCodeFlag is off and Utils.isInnerContractNew holds for the
        /// exchange, go to currMarketRequestStr_Inner when useOurInnerMarketServerFlag is set.
        /// Otherwise they go to the code list currMarketRequestStrListInner. Every other contract
        /// goes through addMarketString. A null stock is ignored.
        /// </summary>
        private void addMarketRequestStringByStockInfo(StockInfo stock, ref string str, ref string str_option)
        {
            try
            {
                if (stock == null) return;
                //策略
                if (stock.productType == "D")
                {
                    StrategyCombination selfStrategy = stock.strategyInfo;

                    if (selfStrategy != null)
                    {
                        for (int j = 0; j < selfStrategy.selfList.Count; j++)
                        {
                            StockInfo stockDetail = getStockInfoByCode(selfStrategy.selfList[j].code);
                            if (stockDetail == null) continue;//没有找到这个合约时，继续处理策略的下一条

                            // A leg without CME market right is left out of every list, including
                            // marketRequestStrategyDic and currRequestedMarketList.
                            if (!hasCMEMarketRight(stockDetail)) continue;

                            // Request entries have the form "exchange,code", the same form
                            // addMarketToRequestedListByRequestString parses.
                            string currMarketRequestStr_tmpValue = stockDetail.jiaoyisuo + "," + stockDetail.code;
                            if (!needChangeCodeFlag && Utils.isInnerContractNew(stockDetail.jiaoyisuo))
                            {
                                if (useOurInnerMarketServerFlag)
                                {
                                    addMarketStringInner(currMarketRequestStr_tmpValue, ref this.currMarketRequestStr_Inner);
                                }
                                else
                                {
                                    if (!currMarketRequestStrListInner.Contains(stockDetail.code))
                                    {
                                        currMarketRequestStrListInner.Add(stockDetail.code);
                                    }
                                }
                            }
                            else
                            {
                                addMarketString(stockDetail.productType, currMarketRequestStr_tmpValue, ref str, ref str_option);
                            }

                            // marketRequestStrategyDic maps each leg code to the strategies that
                            // use it, each strategy once by code; a leg shared by two strategies
                            // lists both.
                            if (marketRequestStrategyDic.ContainsKey(stockDetail.code))
                            {
                                List<StockInfo> tmpList = marketRequestStrategyDic[stockDetail.code];
                                if (tmpList.FirstOrDefault(p => p.code == stock.code) == null)
                                {
                                    tmpList.Add(stock);
                                }

                            }
                            else
                            {
                                List<StockInfo> tmpList = new List<StockInfo>();
                                tmpList.Add(stock);
                                marketRequestStrategyDic.TryAdd(stockDetail.code, tmpList);
                            }

                            if (currRequestedMarketList.FirstOrDefault(p => p.code == stockDetail.code) == null)
                            {
                                currRequestedMarketList.Add(stockDetail);
                            }

                        }
                    }

                    // The strategy itself is recorded even when it has no strategyInfo or every
                    // leg was skipped.
                    if (currRequestedMarketSelfStrategyList.FirstOrDefault(p => p.code == stock.code) == null)
                    {
                        currRequestedMarketSelfStrategyList.Add(stock);
                    }


                }
                else
                {
                    //非策略
                    string currMarketRequestStr_tmpValue = stock.jiaoyisuo + "," + stock.code;


                    // Returning here also keeps the contract out of currRequestedMarketList.
                    if (!hasCMEMarketRight(stock))
                    {
                        return;
                    }
                    //这里进入单品合约的判断
                    if (!needChangeCodeFlag && Utils.isInnerContractNew(stock.jiaoyisuo))
                    {
                        if (useOurInnerMarketServerFlag)
                        {
                            addMarketStringInner(currMarketRequestStr_tmpValue, ref this.currMarketRequestStr_Inner);
                        }
                        else
                        {
                            if (!currMarketRequestStrListInner.Contains(stock.code))
                            {
                                currMarketRequestStrListInner.Add(stock.code);
                            }
                        }
                    }
                    else
                    {
                        //生成单品合约的
                        addMarketString(stock.productType, currMarketRequestStr_tmpValue, ref str, ref str_option);
                    }

                    // Deduplicated by code, so a contract reached from several sources appears
                    // once.
                    if (currRequestedMarketList.FirstOrDefault(p => p.code == stock.code) == null)
                    {
                        currRequestedMarketList.Add(stock);
                    }
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 同交易所一次性把交易所下面所有的行情请求都发送给服务器
        /// </summary>
        /// <param name="exchangeNo"></param>
        /// <returns></returns>
        private string generateMarketRequestStringByExchangeNo(string exchangeNo, int selectedRowIndex, StockInfo selectedDataInfo)
        {
            // Rebuilds every request from current state. It returns the non-option CME string,
            // stores the option string in currMarketRequestStr_Option, and sends or subscribes the
            // inner contracts itself. Contracts come from the stored visible rows, the selected
            // contract when it lies outside that range, ChiCangDataList and holdDataListInner.
            // Unfinished strategy orders and the option selection list, when flagged, are added
            // too. Duplicates across sources are merged by the whole-entry checks.
            string str = "";
            string str_option = "";

            // Cleared before the try, so each call starts from empty lists even when the previous
            // call threw partway through.
            marketRequestStrategyDic.Clear();
            currRequestedMarketList.Clear();
            currRequestedMarketSelfStrategyList.Clear();

            // Previous inner subscriptions are dropped before the new set is collected. In
            // own-server mode the string is simply reset. Otherwise the old codes are unsubscribed
            // from marketInnerObj, or from MarketLib when marketInnerObj is null. The list is then
            // cleared so it holds only this call's codes.
            if (!needChangeCodeFlag)
            {
                if (useOurInnerMarketServerFlag)
                {
                    currMarketRequestStr_Inner = "";
                }
                else
                {
                    if (marketInnerObj != null && currMarketRequestStrListInner.Count > 0)
                    {
                        marketInnerObj.UnSubscribeMarketData(currMarketRequestStrListInner.ToArray());
                    }
                    else if (MarketLib != null && currMarketRequestStrListInner.Count > 0)
                    {
                        MarketLib.UnSubscribeMarketData(currMarketRequestStrListInner.ToArray());
                    }
                    currMarketRequestStrListInner.Clear();

                }
            }
            try
            {
                DataGridInfo currInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == exchangeNo);
                if (currInfo != null && currInfo.StockDataCollection != null && currInfo.StockDataCollection.Count > 0)
                {
                    // Walks the range stored by the initialise and scroll code, skipping indices
                    // past the end of the collection.
                    for (int rowIndex = currInfo.oldBeginRow; rowIndex <= currInfo.oldEndRow; rowIndex++)
                    {
                        if (currInfo.StockDataCollection.Count > rowIndex)
                        {
                            StockInfo holdData = currInfo.StockDataCollection[rowIndex];
                            addMarketRequestStringByStockInfo(holdData, ref str, ref str_option);
                        }
                    }

                    //被选中的合约不在可见范围内时，也再请求一次，
                    //为了在自动锁定的时候，能知道盈亏

                    if (selectedRowIndex != -1 && (selectedRowIndex > currInfo.oldEndRow || selectedRowIndex < currInfo.oldBeginRow))
                    {
                        addMarketRequestStringByStockInfo(selectedDataInfo, ref str, ref str_option);
                    }
                }

                if (this.ChiCangDataList != null && ChiCangDataList.Count > 0)
                {
                    for (int i = 0; i < ChiCangDataList.Count; i++)
                    {
                        string currMarketRequestStr_tmp = ChiCangDataList[i].jiaoyisuo_code + "," + ChiCangDataList[i].code;
                        // Contracts are resolved by code; a code with no StockInfo gives null,
                        // which addMarketRequestStringByStockInfo ignores.
                        StockInfo holdData = getStockInfoByCode(ChiCangDataList[i].code);
                        addMarketRequestStringByStockInfo(holdData, ref str, ref str_option);
                    }
                }
                //持仓列表
                if (holdDataListInner != null && holdDataListInner.Count > 0)
                {
                    for (int i = 0; i < holdDataListInner.Count; i++)
                    {
                        // The row with this code is skipped, so it never becomes a request.
                        if (holdDataListInner[i].code == "合计")
                        {
                            continue;
                        }
                        string currMarketRequestStr_tmp = holdDataListInner[i].jiaoyisuo_code + "," + holdDataListInner[i].code;
                        StockInfo holdData = getStockInfoByCode(holdDataListInner[i].code);
                        addMarketRequestStringByStockInfo(holdData, ref str, ref str_option);
                    }
                }

                //买列表（锁价时使用）
                for (int i = 0; i < strategyAllOrderList.Count; i++)
                {
                    // Only orders whose status is none of these six keep their contract requested.
                    if (strategyAllOrderList[i].status != Constants.TRADE_STATUS_WANQUAN
                        && strategyAllOrderList[i].status != Constants.TRADE_STATUS_YICHEDAN
                        && strategyAllOrderList[i].status != Constants.TRADE_STATUS_YICHEYUDAN
                        && strategyAllOrderList[i].status != Constants.TRADE_STATUS_FILLEDEXCEPTION
                        && strategyAllOrderList[i].status != Constants.TRADE_STATUS_ZHILING_FAIL
                        && strategyAllOrderList[i].status != Constants.TRADE_STATUS_YIZHONGZHI)
                    {
                        StockInfo holdData = getStockInfoByCode(strategyAllOrderList[i].code);
                        if (holdData == null) continue;
                        addMarketRequestStringByStockInfo(holdData, ref str, ref str_option);
                    }
                }

                #region  期权选单品

                // The option selection is added only on the call right after
                // needAddOptionSelectList is set. The flag is then reset, and because every list
                // is rebuilt from scratch, later calls drop these contracts unless the flag is
                // raised again.
                if (needAddOptionSelectList)
                {
                    needAddOptionSelectList = false;
                    for (int i = 0; i < optionSelectList.Count; i++)
                    {
                        if (optionSelectList.Count > i)
                        {
                            StockInfo holdData = optionSelectList[i];
                            addMarketRequestStringByStockInfo(holdData, ref str, ref str_option);
                        }
                    }
                }
                #endregion

                // Stored for the option branch of sendMarketDataRequestMessageReal, which sends it
                // to the option server.
                currMarketRequestStr_Option = str_option;
                if (!needChangeCodeFlag)
                {
                    if (useOurInnerMarketServerFlag)
                    {
                        // In own-server mode, all inner contracts go in one MARKET01 request, sent
                        // only when the string is non-empty and that server is connected.
                        NetInfo currRequest = new NetInfo();
                        currRequest.code = CommandCode.MARKET01;
                        currRequest.infoT = currMarketRequestStr_Inner;
                        currRequest.todayCanUse = "+T";
                        if (!Utils.isNull(currRequest.infoT)
                            && marketInnerOurServerObj != null && marketInnerOurServerObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                        {
                            if (marketInnerOurServerObj.SendData(currRequest))
                            {
                                requestInfoLog.log(LogLevel.IMPORTANT, currRequest.MyToString());
                            }
                        }
                    }
                    else
                    {
                        if (marketInnerObj != null && currMarketRequestStrListInner.Count > 0)
                        {   //行情请求合约编号转换
                            // When both flags are set, each code is converted in place with its
                            // contract's exchange code. The converted codes are what remains in
                            // the list, so the next call unsubscribes the converted form.
                            if(useUpperTraderInnerMarketServerFlag && InnerTradeFlag)
                            {
                                for (int i = 0; i < currMarketRequestStrListInner.Count; i++)
                                {
                                    HeYueInfo hey = getHeyueInfoByCode(currMarketRequestStrListInner[i]);
                                    currMarketRequestStrListInner[i] = Utils.changeInnerContractNoFromZdToUp(currMarketRequestStrListInner[i], hey.jiaoyisuo_code);
                                }
                            }
                            // marketInnerObj takes priority, and MarketLib is used only when
                            // marketInnerObj is null, matching the order used for unsubscribing.
                            marketInnerObj.SubscribeMarketData(currMarketRequestStrListInner.ToArray());
                        }
                        else if (MarketLib != null && currMarketRequestStrListInner.Count > 0)
                        {
                            MarketLib.SubscribeMarketData(currMarketRequestStrListInner.ToArray());
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }

            // When an exception was logged, the string gathered up to that point is returned.
            return str;

        }

    }
}
