/*
 * Keeps the inner-market parts of the main window in step with trading events: it restyles the
 * funds tabs, applies saved column layouts, toggles the 开平 column, and folds each trade fill into
 * grouped subtotal and total rows. The two generate methods look up a matching row under a lock on
 * the shared list and either update it in place or build a new row. A new row is placed by the
 * matching update method, run through Dispatcher.Invoke, which scans for neighbours with the same
 * code and side. The rest of the file clears order and trade lists, drops the inner connection,
 * raises the order-copy window, sends closing orders and exchanges WM_COPYDATA messages with a
 * window titled "ExcelMsgWin", including turning incoming order strings into sent orders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms;

using CybeRa.common;

namespace CybeRa
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Walks every tab in tabControl_Zijin and gives the one matching selectItem the selected
        /// colour, bold text and the SelectedIndex. Every other tab gets the normal colour, the
        /// "pageBackGround" brush and normal weight. The selected tab's Background is left
        /// untouched. If selectItem is not among the items, all tabs get the unselected look and
        /// SelectedIndex stays as it was.
        /// </summary>
        public void changeTabZiJinDisplay(TabItem selectItem)
        {
            try
            {
                // Each item is cast with "as TabItem"; an item of another type yields null, and
                // the resulting exception is caught and logged, ending the pass early.
                for (int i = 0; i < tabControl_Zijin.Items.Count; i++)
                {
                    if (selectItem == (tabControl_Zijin.Items[i] as TabItem))
                    {//把鼠标点击到Tab设为选择状态，且字体加粗
                        (tabControl_Zijin.Items[i] as TabItem).Foreground = Constants.tabControl_Foreground_Selected;
                        (tabControl_Zijin.Items[i] as TabItem).FontWeight = FontWeights.Bold;
                        tabControl_Zijin.SelectedIndex = i;
                    }
                    else
                    {//其它Tab标签除外，状态需要设置为非选择状态,取消加粗
                        (tabControl_Zijin.Items[i] as TabItem).Foreground = Constants.tabControl_Foreground;
                        (tabControl_Zijin.Items[i] as TabItem).Background = this.Resources["pageBackGround"] as ImageBrush;
                        (tabControl_Zijin.Items[i] as TabItem).FontWeight = FontWeights.Normal;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only logged, so a failure partway through leaves some tabs restyled
                // and others not.
                logException(e);
            }
        }

        #region 列的排序和宽度
        public void DataGrid_ZiJinInner_ColumnDisplayOrderAndWidth()
        {
            // The shared helper takes the saved order file, the saved width file and the target
            // grid, so both inner grids share one loading routine.
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_ZiJinInner, ColumnWidthFile_ZiJinInner, dataGrid_ZiJinInner);
            // The flag is raised only after the helper has returned without throwing, recording
            // that the funds grid has had its saved layout applied.
            ColumnOrderAndWidthSetFlag_ZiJinInner = true;
        }
        public void DataGrid_ChiCangInner_ColumnDisplayOrderAndWidth()
        {
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_ChiCang_inner, ColumnWidthFile_ChiCang_inner, dataGrid_ChiCang_Inner);
            // Same pattern for the inner position grid, with its own files and its own flag.
            ColumnOrderAndWidthSetFlag_ChiCang_inner = true;
        }
        #endregion

        #region 列的显示和隐藏
        public void DataGrid_ZiJinInner_ColumnDisplay()
        {
            // Column visibility comes from a separate display file, independent of the order and
            // width files used above.
            DataGrid_ColumnDisplay(ColumnDisplayFile_ZiJinInner, dataGrid_ZiJinInner);
        }
        public void DataGrid_ChiCangInner_ColumnDisplay()
        {
            DataGrid_ColumnDisplay(ColumnDisplayFile_ChiCang_inner, dataGrid_ChiCang_Inner);
        }

        /// <summary>
        /// Shows or hides the column whose header text is "开平" in each of five grids: order,
        /// pending, trade detail, trade subtotal and trade total. WPF Hidden keeps the column's
        /// layout space, unlike Collapsed.
        /// </summary>
        public void showKaiPing(bool showFlag)
        {
            try
            {
                if (showFlag)
                {
                    // Header.ToString() is compared against the literal text, so this matching
                    // relies on the header being exactly that string.
                    foreach (DataGridColumn column in dataGrid_WeiTuo.Columns)
                    {
                        if (column.Header.ToString() == "开平")
                        {
                            column.Visibility = Visibility.Visible;
                            // Only the first column with that header in each grid is changed.
                            break;
                        }
                    }
                    foreach (DataGridColumn column in dataGrid_GuaDan.Columns)
                    {
                        if (column.Header.ToString() == "开平")
                        {
                            column.Visibility = Visibility.Visible;
                            break;
                        }
                    }
                    foreach (DataGridColumn column in dataGrid_ChengJiao_Detail.Columns)
                    {
                        if (column.Header.ToString() == "开平")
                        {
                            column.Visibility = Visibility.Visible;
                            break;
                        }
                    }
                    foreach (DataGridColumn column in dataGrid_ChengJiao_SubTotal.Columns)
                    {
                        if (column.Header.ToString() == "开平")
                        {
                            column.Visibility = Visibility.Visible;
                            break;
                        }
                    }
                    foreach (DataGridColumn column in dataGrid_ChengJiao.Columns)
                    {
                        if (column.Header.ToString() == "开平")
                        {
                            column.Visibility = Visibility.Visible;
                            break;
                        }
                    }
                }
                else
                {
                    // Mirror of the branch above, with the same five grids in the same order,
                    // setting Hidden instead of Visible.
                    foreach (DataGridColumn column in dataGrid_WeiTuo.Columns)
                    {
                        if (column.Header.ToString() == "开平")
                        {
                            column.Visibility = Visibility.Hidden;
                            break;
                        }
                    }
                    foreach (DataGridColumn column in dataGrid_GuaDan.Columns)
                    {
                        if (column.Header.ToString() == "开平")
                        {
                            column.Visibility = Visibility.Hidden;
                            break;
                        }
                    }
                    foreach (DataGridColumn column in dataGrid_ChengJiao_Detail.Columns)
                    {
                        if (column.Header.ToString() == "开平")
                        {
                            column.Visibility = Visibility.Hidden;
                            break;
                        }
                    }
                    foreach (DataGridColumn column in dataGrid_ChengJiao_SubTotal.Columns)
                    {
                        if (column.Header.ToString() == "开平")
                        {
                            column.Visibility = Visibility.Hidden;
                            break;
                        }
                    }
                    foreach (DataGridColumn column in dataGrid_ChengJiao.Columns)
                    {
                        if (column.Header.ToString() == "开平")
                        {
                            column.Visibility = Visibility.Hidden;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception in one grid skips every grid after it in the sequence.
                logException(e);
            }
        }
        #endregion

        #region 成交内盘小计数据处理
        /// <summary>
        /// Folds one fill into the subtotal list, grouping by code, buy/sell side, open/close flag
        /// and fill price. When a matching row exists, that row is updated in place and the
        /// returned object is the fresh, empty ChengJiaoInfo built at the start. Otherwise the
        /// fresh object is filled in, inserted by updateChengjiaoSubTotalDataInner and returned.
        /// </summary>
        private ChengJiaoInfo generateChengJiaoSubTotalDataAccordingToChengJiaoDetailInfoInner(ChengJiaoDetailInfo info)
        {
            ChengJiaoInfo subTotalInfo = new ChengJiaoInfo();

            try
            {
                ChengJiaoInfo subTotalTmpInfo = null;

                // The lock covers only the lookup. The later update runs under a lock on the row
                // itself, and insertion runs under its own lock.
                lock (ChengJiaoSubDataList)
                {
                    subTotalTmpInfo = ChengJiaoSubDataList.FirstOrDefault(p => p.code == info.code && p.buySale == info.buySale && p.addReduce == info.addReduce && p.okAdvPrice == info.okAdvPrice);
                }

                // Contract data supplies the unit multiplier used by the option royalty
                // calculation below.
                HeYueInfo heyueInfo = getHeyueInfoByCode(info.code);
                decimal multiple_num = Utils.getRealUnitValue(heyueInfo);
                int mDotLen = getMoneyDotLength_Carry(heyueInfo);

                if (subTotalTmpInfo != null)
                {
                    lock (subTotalTmpInfo)
                    {
                        // Quantities are held as strings; each side is parsed, added and written
                        // back. For example, "3" plus a new fill of "2" gives "5".
                        subTotalTmpInfo.okNumber = (Utils.PaseInt(subTotalTmpInfo.okNumber) + Utils.PaseInt(info.okNumber)).ToString();
                        if (info.codeType == Constants.TRADE_HEYUE_TYPE_QIQUAN)
                        {
                            // Royalty is recomputed from the row's full quantity after the
                            // increment, not from the new fill alone. For example, a real price of
                            // 2.5, a multiplier of 10 and a quantity of 5 give 125, which becomes
                            // -125 for a buy.
                            decimal roylatTmp = Utils.getRealPrice(heyueInfo, Utils.PaseDecimal(subTotalTmpInfo.okAdvPrice)) * multiple_num * Utils.PaseInt(subTotalTmpInfo.okNumber);

                            // The sign convention makes buys negative, as money paid, and sells
                            // positive.
                            if (subTotalTmpInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                                roylatTmp *= -1;

                            // Royalty is formatted with the window-wide moneyDotLen.
                            subTotalTmpInfo.royalty = Utils.getFormatMoney_DotLenOld(roylatTmp.ToString(), moneyDotLen);
                        }
                    }
                }
                else
                {
                    // The key fields (code, side, price, quantity, open/close flag) must be set
                    // before the insert call, because the positioning scan compares code, side and
                    // price, and the insert branch tests the open/close flag.
                    subTotalInfo.buySale = info.buySale;
                    subTotalInfo.code = info.code;
                    subTotalInfo.jiaoyisuo_code = info.jiaoyisuo_code;
                    subTotalInfo.okAdvPrice = info.okAdvPrice;
                    subTotalInfo.okNumber = info.okNumber;
                    subTotalInfo.codeType = info.codeType;
                    subTotalInfo.addReduce = info.addReduce;
                    // Invoke runs the insertion on the UI thread and waits for it to finish before
                    // the remaining fields are filled.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        updateChengjiaoSubTotalDataInner(subTotalInfo);
                    }));
                    // The fields from here on are written after the row is already in the list,
                    // through the same object reference.
                    subTotalInfo.dataBackColor = other_brush_back_data;
                    subTotalInfo.dataFontColor = other_brush_font_data;
                    subTotalInfo.headerBackColor = other_brush_back_header;
                    subTotalInfo.headerFontColor = other_brush_font_header;
                    subTotalInfo.accountNo = info.accountNo;
                    subTotalInfo.currencyName = info.currencyName;
                    subTotalInfo.name = info.name;
                    subTotalInfo.time = Utils.getCurrentTime();
                    subTotalInfo.tradeAddress = info.tradeAddress;
                    // Same royalty rule as in the update branch, here using the first fill's price
                    // and quantity.
                    if (info.codeType == Constants.TRADE_HEYUE_TYPE_QIQUAN)
                    {
                        decimal roylatTmp = Utils.getRealPrice(heyueInfo, Utils.PaseDecimal(subTotalInfo.okAdvPrice)) * multiple_num * Utils.PaseInt(subTotalInfo.okNumber);

                        if (subTotalInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                            roylatTmp *= -1;

                        subTotalInfo.royalty = Utils.getFormatMoney_DotLenOld(roylatTmp.ToString(), moneyDotLen);
                    }

                    // The two cell colours follow the buy/sell side and the open/close flag.
                    subTotalInfo.cellFontColor = Utils.getBuySaleColor(subTotalInfo.buySale);
                    subTotalInfo.cellFontColor2 = Utils.getKaiPingColor(subTotalInfo.addReduce);
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
            // If an exception occurs, the partly filled or empty object is still returned.
            return subTotalInfo;
        }

        /// <summary>
        /// Inserts a new subtotal row so that rows for one code stay together, grouped by side and
        /// then by price. A single forward scan records the first row with the same code, the first
        /// with the same code and side, and the first with the same code, side and price; the scan
        /// stops at that last match.
        /// </summary>
        private void updateChengjiaoSubTotalDataInner(ChengJiaoInfo chengjiaoSubTotalInfo)
        {
            try
            {
                int foundIndexCode = -1;
                int foundIndexCodeBuySale = -1;
                int foundIndexCodeBuySaleAdvPrice = -1;

                // The scan reads the list without taking the lock; only the inserts below are
                // locked.
                for (int i = 0; i < ChengJiaoSubDataList.Count; i++)
                {
                    if (ChengJiaoSubDataList[i].code == chengjiaoSubTotalInfo.code && foundIndexCode == -1)//第一个位置
                    {
                        foundIndexCode = i;
                    }

                    if (ChengJiaoSubDataList[i].code == chengjiaoSubTotalInfo.code && ChengJiaoSubDataList[i].buySale == chengjiaoSubTotalInfo.buySale && foundIndexCodeBuySale == -1)
                    {
                        foundIndexCodeBuySale = i;
                    }

                    if (ChengJiaoSubDataList[i].code == chengjiaoSubTotalInfo.code && ChengJiaoSubDataList[i].buySale == chengjiaoSubTotalInfo.buySale && ChengJiaoSubDataList[i].okAdvPrice == chengjiaoSubTotalInfo.okAdvPrice && foundIndexCodeBuySaleAdvPrice == -1)
                    {
                        foundIndexCodeBuySaleAdvPrice = i;
                        break;
                    }
                }
                // A code not seen before goes to the top of the list.
                if (foundIndexCode == -1)//如果成交合计列表中不存在此商品代码的记录，插入到表头
                {
                    lock (ChengJiaoSubDataList)
                    {
                        ChengJiaoSubDataList.Insert(0, chengjiaoSubTotalInfo);
                    }
                }
                else
                {
                    // The code exists but this side does not: the row goes in front of the code's
                    // first row.
                    if (foundIndexCodeBuySale == -1)
                    {
                        lock (ChengJiaoSubDataList)
                        {
                            ChengJiaoSubDataList.Insert(foundIndexCode, chengjiaoSubTotalInfo);
                        }
                    }
                    else
                    {
                        // The side exists but not at this price. A buy goes just after the first
                        // same-side row and a sell just before it. For example, with [A sell 10, A
                        // buy 10], a new A buy at 11 finds code at 0 and side at 1, and is
                        // inserted at 2.
                        if (foundIndexCodeBuySaleAdvPrice == -1)
                        {
                            if (chengjiaoSubTotalInfo.buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                            {
                                lock (ChengJiaoSubDataList)
                                {
                                    ChengJiaoSubDataList.Insert(foundIndexCodeBuySale + 1, chengjiaoSubTotalInfo);
                                }
                            }
                            else
                            {
                                lock (ChengJiaoSubDataList)
                                {
                                    ChengJiaoSubDataList.Insert(foundIndexCodeBuySale, chengjiaoSubTotalInfo);
                                }
                            }
                        }
                        else
                        {
                            // The same price already exists: a closing row goes after it and any
                            // other open/close value goes before it.
                            if (chengjiaoSubTotalInfo.addReduce == Constants.TRADE_KAIPING_PINGCANG)
                            {
                                lock (ChengJiaoSubDataList)
                                {
                                    ChengJiaoSubDataList.Insert(foundIndexCodeBuySaleAdvPrice + 1, chengjiaoSubTotalInfo);
                                }
                            }
                            else
                            {
                                lock (ChengJiaoSubDataList)
                                {
                                    ChengJiaoSubDataList.Insert(foundIndexCodeBuySaleAdvPrice, chengjiaoSubTotalInfo);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // This method logs through exceptionMsgLog with its own message rather than
                // logException.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "更新成交小计数据时出错！" + e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        #endregion

        #region 成交内盘合计数据处理
        /// <summary>
        /// Folds one fill into the total list, grouping by code, side and open/close flag only, so
        /// fills at different prices merge. An existing row gets a quantity-weighted average price.
        /// As in the subtotal method, the returned object is empty in that case, and only a new row
        /// is returned filled.
        /// </summary>
        private ChengJiaoInfo generateChengJiaoTotalDataAccordingToChengJiaoDetailInfoInner(ChengJiaoDetailInfo info)
        {
            ChengJiaoInfo totalInfo = new ChengJiaoInfo();

            try
            {
                ChengJiaoInfo totalInfoTmp = null;

                // The lock covers only the lookup; the row is later updated under its own lock.
                lock (ChengJiaoDataList)
                {
                    totalInfoTmp = ChengJiaoDataList.FirstOrDefault(p => p.code == info.code && p.buySale == info.buySale && p.addReduce == info.addReduce);
                }

                HeYueInfo heyueInfo = getHeyueInfoByCode(info.code);
                decimal multiple_num = Utils.getRealUnitValue(heyueInfo);
                // The displayed average price keeps two more decimal places than the contract's
                // money precision.
                int mDotLen = getMoneyDotLength_Carry(heyueInfo) + 2;

                if (totalInfoTmp != null)
                {
                    lock (totalInfoTmp)
                    {
                        // Weighted average in real-price terms, converted back for display. For
                        // example, 2 lots at 100 plus a new 3 lots at 105 give (315 + 200) / 5 =
                        // 103. This must run before ActOkAdvNumber is updated, since it reads the
                        // old count. A combined count of zero throws DivideByZeroException, which
                        // is caught and logged.
                        totalInfoTmp.ActOkAdvPrice = Utils.getDisplayPrice(heyueInfo, (Utils.getRealPrice(heyueInfo, Utils.PaseDecimal(info.okAdvPrice)) * Utils.PaseInt(info.okNumber) + Utils.getRealPrice(heyueInfo, Utils.PaseDecimal(totalInfoTmp.ActOkAdvPrice)) * Utils.PaseInt(totalInfoTmp.ActOkAdvNumber)) / (Utils.PaseInt(info.okNumber) + Utils.PaseInt(totalInfoTmp.ActOkAdvNumber))).ToString();
                        // ActOkAdvNumber becomes the running quantity, for example 2 + 3 = 5.
                        totalInfoTmp.ActOkAdvNumber = (Utils.PaseInt(info.okNumber) + Utils.PaseInt(totalInfoTmp.ActOkAdvNumber)).ToString();
                        // ActOkAdvPrice stays the unformatted running average for later fills,
                        // while okAdvPrice holds the formatted display copy.
                        totalInfoTmp.okAdvPrice = Utils.getFormatMoney_DotLenForDealer(totalInfoTmp.ActOkAdvPrice, mDotLen);
                        // okNumber mirrors ActOkAdvNumber for display.
                        totalInfoTmp.okNumber = totalInfoTmp.ActOkAdvNumber;


                        if (info.codeType == Constants.TRADE_HEYUE_TYPE_QIQUAN)
                        {
                            // Option royalty uses the averaged price times the multiplier times
                            // the full quantity, negated for buys.
                            decimal roylatTmp = Utils.getRealPrice(heyueInfo, Utils.PaseDecimal(totalInfoTmp.ActOkAdvPrice)) * multiple_num * Utils.PaseInt(totalInfoTmp.okNumber);

                            if (totalInfoTmp.buySale == Constants.TRADE_BUYSALE_BUY)
                                roylatTmp *= -1;

                            totalInfoTmp.royalty = Utils.getFormatMoney_DotLenOld(roylatTmp.ToString(), moneyDotLen);
                        }
                    }
                }
                else
                {
                    // Code, side and the open/close flag are set before the insert, because
                    // updateChengjiaoTotalDataInner positions the row by code and side and chooses
                    // the insert point by the open/close flag.
                    totalInfo.buySale = info.buySale;
                    totalInfo.code = info.code;
                    totalInfo.jiaoyisuo_code = info.jiaoyisuo_code;
                    totalInfo.ActOkAdvPrice = info.okAdvPrice;
                    totalInfo.okNumber = info.okNumber;
                    totalInfo.ActOkAdvNumber = info.okNumber;
                    totalInfo.codeType = info.codeType;
                    totalInfo.addReduce = info.addReduce;
                    // Invoke runs the insertion on the UI thread; the call returns only after the
                    // row is in the list.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        updateChengjiaoTotalDataInner(totalInfo);
                    }));
                    // These fields are filled after the row is already in the list, through the
                    // same reference.
                    totalInfo.dataBackColor = other_brush_back_data;
                    totalInfo.dataFontColor = other_brush_font_data;
                    totalInfo.headerBackColor = other_brush_back_header;
                    totalInfo.headerFontColor = other_brush_font_header;
                    totalInfo.accountNo = info.accountNo;
                    totalInfo.currencyName = info.currencyName;
                    totalInfo.name = info.name;
                    totalInfo.ActOkAdvPrice = info.okAdvPrice;
                    totalInfo.ActOkAdvNumber = info.okNumber;
                    if (info.codeType == Constants.TRADE_HEYUE_TYPE_QIQUAN)
                    {
                        decimal roylatTmp = Utils.getRealPrice(heyueInfo, Utils.PaseDecimal(totalInfo.ActOkAdvPrice)) * multiple_num * Utils.PaseInt(totalInfo.okNumber);

                        if (totalInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                            roylatTmp *= -1;

                        totalInfo.royalty = Utils.getFormatMoney_DotLenOld(roylatTmp.ToString(), moneyDotLen);
                    }

                    // The display price is formatted from the raw first fill price with the wider
                    // precision computed above.
                    totalInfo.okAdvPrice = Utils.getFormatMoney_DotLenForDealer(totalInfo.ActOkAdvPrice, mDotLen);
                    totalInfo.time = Utils.getCurrentTime();
                    totalInfo.tradeAddress = info.tradeAddress;

                    totalInfo.cellFontColor = Utils.getBuySaleColor(totalInfo.buySale);
                    totalInfo.cellFontColor2 = Utils.getKaiPingColor(totalInfo.addReduce);
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
            return totalInfo;
        }

        /// <summary>
        /// Inserts a new total row, keeping rows of one code together. The scan records the first
        /// row with the same code and stops at the first row with the same code and side.
        /// </summary>
        private void updateChengjiaoTotalDataInner(ChengJiaoInfo chengjiaoTotalInfo)
        {
            try
            {
                int foundIndexCode = -1;
                int foundIndexCodeBuySale = -1;

                for (int i = 0; i < ChengJiaoDataList.Count; i++)
                {
                    if (ChengJiaoDataList[i].code == chengjiaoTotalInfo.code && foundIndexCode == -1)//第一个位置
                    {
                        foundIndexCode = i;
                    }

                    if (ChengJiaoDataList[i].code == chengjiaoTotalInfo.code && ChengJiaoDataList[i].buySale == chengjiaoTotalInfo.buySale && foundIndexCodeBuySale == -1)
                    {
                        foundIndexCodeBuySale = i;
                        break;
                    }
                }
                // With a code match but no side match, a buy goes after the code's first row and a
                // sell in front of it.
                if (foundIndexCode != -1)
                {
                    if (foundIndexCodeBuySale == -1)
                    {
                        if (chengjiaoTotalInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            lock (ChengJiaoDataList)
                            {
                                ChengJiaoDataList.Insert(foundIndexCode + 1, chengjiaoTotalInfo);
                            }
                        }
                        else
                        {
                            lock (ChengJiaoDataList)
                            {
                                ChengJiaoDataList.Insert(foundIndexCode, chengjiaoTotalInfo);
                            }
                        }
                    }
                    else
                    {
                        // With a side match, a closing row goes after the first same-side row and
                        // any other open/close value goes before it. For example, with [A buy
                        // open] and a new A buy close, the side index is 0 and the row lands at 1.
                        if (chengjiaoTotalInfo.addReduce == Constants.TRADE_KAIPING_PINGCANG)
                        {
                            lock (ChengJiaoDataList)
                            {
                                ChengJiaoDataList.Insert(foundIndexCodeBuySale + 1, chengjiaoTotalInfo);
                            }
                        }
                        else
                        {
                            lock (ChengJiaoDataList)
                            {
                                ChengJiaoDataList.Insert(foundIndexCodeBuySale, chengjiaoTotalInfo);
                            }
                        }
                    }
                }
                else
                {//如果成交合计列表中不存在此商品代码的记录，插入到表头.            
                    // A code not yet present goes to index 0.
                    lock (ChengJiaoDataList)
                    {
                        ChengJiaoDataList.Insert(0, chengjiaoTotalInfo);
                    }
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "更新内盘成交合计数据时出错！" + e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        #endregion

        #region 清除数据
        /// <summary>
        /// Empties the order lists and the trade detail lists completely. Pending, own-trade,
        /// subtotal and total rows are removed only when Utils.isInnerContractNew is false for
        /// their exchange code, or for every row when InnerTradeFlag is true.
        /// </summary>
        public void clearDataOut()
        {
            try
            {
                //清空委托数据
                WeiTuoDataListDisplay.Clear();
                // weituoListRow is cleared along with both order collections.
                weituoListRow.Clear();
                WeiTuoDataList.Clear();

                //清空外盘挂单数据
                for (int i = GuaDanDataList.Count - 1; i >= 0; i--)
                {
                    GuaDanInfo info = GuaDanDataList[i];
                    // This same keep-or-remove test is repeated below for the own-trade, subtotal
                    // and total lists.
                    if (!Utils.isInnerContractNew(info.jiaoyisuo_code) || InnerTradeFlag)
                    {
                        // Each removal takes the list's lock separately, while reading the element
                        // by index is done outside it.
                        lock (GuaDanDataList)
                        {
                            GuaDanDataList.Remove(info);
                        }
                    }
                }

                //清空成交数据
                ChengJiaoDetailDataListDisplay.Clear();
                // Both detail lists are cleared without the inner-contract filter applied to the
                // lists around them.
                ChengJiaoDetailDataList.Clear();
                for (int i = ChengJiaoSelfDataList.Count - 1; i >= 0; i--)
                {
                    ChengJiaoSelfInfo info = ChengJiaoSelfDataList[i];
                    if (!Utils.isInnerContractNew(info.jiaoyisuo_code) || InnerTradeFlag)
                    {
                        lock (ChengJiaoSelfDataList)
                        {
                            ChengJiaoSelfDataList.Remove(info);
                        }
                    }
                }

                for (int i = ChengJiaoSubDataList.Count - 1; i >= 0; i--)
                {
                    ChengJiaoInfo info = ChengJiaoSubDataList[i];
                    if (!Utils.isInnerContractNew(info.jiaoyisuo_code) || InnerTradeFlag)
                    {
                        lock (ChengJiaoSubDataList)
                        {
                            ChengJiaoSubDataList.Remove(info);
                        }
                    }
                }

                for (int i = ChengJiaoDataList.Count - 1; i >= 0; i--)
                {
                    ChengJiaoInfo info = ChengJiaoDataList[i];
                    if (!Utils.isInnerContractNew(info.jiaoyisuo_code) || InnerTradeFlag)
                    {
                        lock (ChengJiaoDataList)
                        {
                            ChengJiaoDataList.Remove(info);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }
        #endregion

        #region 断开内盘
        /// <summary>
        /// Disconnects inner trading after a confirmation. The prompt is shown only when inner
        /// trading is not already marked disconnected, or when useCTPAPIFlag is set.
        /// </summary>
        private void MenuItem_Inner_UnLogin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isInnerTradeDisconnectedFlag || useCTPAPIFlag)
                {
                    // Button2 makes Cancel the default, so pressing Enter does not disconnect.
                    System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("您确定要断开内盘交易吗？", "内盘交易断开提示", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        // The user name is cleared and the connection's failure handler runs only
                        // when an inner user was logged in; this happens before shutdown.
                        if (!Utils.isNull(currentUserInner))
                        {
                            currentUserInner = "";
                            frontServerConnectionObj_CITT.do_connect_fail();
                        }

                        // The flag is set before shutdown, so later code sees the connection as
                        // intentionally closed.
                        isInnerTradeDisconnectedFlag = true;
                        if (frontServerConnectionObj_CITT != null)
                        {
                            frontServerConnectionObj_CITT.shutdown();
                            // Dropping the reference means the next login has to create a new
                            // connection object.
                            frontServerConnectionObj_CITT = null;
                        }
                        // The menu items are toggled so that only login is offered afterwards.
                        MenuItem_Inner_Login.IsEnabled = true;
                        MenuItem_Inner_UnLogin.IsEnabled = false;
                    }
                }
            }
            catch (Exception ee)
            {
                logException(ee);
            }
        }
        #endregion

        #region 抄单

        /// <summary>
        /// Opens the order-copy dialog for the quote row selected in dataGrid_HangQing. It refuses
        /// when nothing is selected, and for product type "D", the "LME" exchange and contracts
        /// that Utils.isInnerContractNew marks as inner.
        /// </summary>
        private void MenuItem_ChaoDan_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (currSelectedContract < 0)
                {
                    System.Windows.Forms.MessageBox.Show("请先选择要抄单的行情！", "提示信息");
                    return;
                }
                else
                {
                    // The selected row's bound item is read as a StockInfo each time it is
                    // checked.
                    if ((dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem as StockInfo).productType == "D")
                    {
                        System.Windows.Forms.MessageBox.Show("目前不支持对自定义策略进行抄单！", "提示信息");
                        return;
                    }
                    else if ((dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem as StockInfo).jiaoyisuo == "LME")
                    {
                        System.Windows.Forms.MessageBox.Show("目前不支持对LME市场的合约进行抄单！", "提示信息");
                        return;
                    }
                    else if (Utils.isInnerContractNew((dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem as StockInfo).jiaoyisuo))
                    {
                        System.Windows.Forms.MessageBox.Show("目前不支持对国内市场合约进行抄单！", "提示信息");
                        return;
                    }
                }

                // ShowDialog blocks until the dialog closes. The field is then reset to null so
                // the next click builds a new window.
                if (chaodan == null)
                {
                    chaodan = new ChaoDan();
                    chaodan.Owner = this;
                    chaodan.ShowDialog();
                    chaodan = null;
                }
                else
                    chaodan.ShowDialog();
            }
            catch (Exception ee)
            {
                logException(ee);
            }
        }

        /// <summary>
        /// Builds and sends a market closing order opposite to the given position, then puts it at
        /// the top of both order-copy lists. A long position becomes a sell of totalHoldBuyNumber
        /// priced from the quote's buyPrice. A short position becomes a buy of totalHoldSaleNumber
        /// priced from salePrice.
        /// </summary>
        public void chaodanDuijiaPingcangByChicangInfo(ChiCangInfo chicang)
        {
            try
            {
                StockInfo stock = getStockInfoByCode(chicang.code);
                // Price fields use the contract's own precision, while the fee field uses the
                // window-wide moneyDotLen.
                int mDotLen = getMoneyDotLength(stock);
                WeiTuoInfo weituo = new WeiTuoInfo();
                // Marks the order as a closing order raised from the order-copy flow.
                weituo.chaodanPingCangFlag = true;
                weituo.orderNo = "";
                weituo.accountNo = chicang.accountNo;
                // No trigger is set: the trigger method and condition are "无" and all trigger and
                // stop values are zero.
                weituo.triggerMethod = "无";
                weituo.triggerCondition = "无";
                weituo.triggerPrice = Utils.getFormatMoney_DotLenOld("0", mDotLen);
                weituo.triggerCancelFlag = "0";
                weituo.triggerCancelSeconds = "0";
                weituo.triggerReOrderFlag = "0";
                weituo.stopAddPrice = "0";
                weituo.stopReducePrice = "0";
                weituo.shouxufei = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);
                weituo.localNo = "";
                weituo.systemNo = "";
                // Market type combined with the closing flag means the price set below is filled
                // from the current quote rather than chosen by the user.
                weituo.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                weituo.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                if (chicang.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    weituo.buySale = Constants.TRADE_BUYSALE_SALE;
                    weituo.tradeNumber = chicang.totalHoldBuyNumber;
                    weituo.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.getMarketHideData(stock.buyPrice), mDotLen);
                }
                else
                {
                    weituo.buySale = Constants.TRADE_BUYSALE_BUY;
                    weituo.tradeNumber = chicang.totalHoldSaleNumber;
                    weituo.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.getMarketHideData(stock.salePrice), mDotLen);
                }
                // A new order starts in the requested status, and its colour is derived from that
                // status.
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
                weituo.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", mDotLen);
                weituo.okNumber = "0";
                // Price type "1" drives the order type, and "1" is also the code passed for the
                // validity date.
                weituo.priceType = "1";
                weituo.orderType = Utils.getOrderTypeByCd(weituo.priceType);
                weituo.toubao = xiadanInfo.Normal_WeiTuo_Type;
                weituo.tradeAccountNo = chicang.accountNo;
                weituo.tradeAddress = chicang.tradeAddress;
                weituo.userId = currentUser;
                weituo.validDate = Utils.getValidateByCode("1");
                weituo.xiadanUser = currentUser;
                // The order is handed to do_XiaDan before it is added to the order-copy lists.
                do_XiaDan(weituo, stock, false, false, 0);
                WeiTuoDataList_chaodan_all.Insert(0, weituo);
                WeiTuoDataList_chaodan.Insert(0, weituo);
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        /// <summary>
        /// Adds an order to the full order-copy list unless an entry with the same systemNo is
        /// already there. It also adds the order to the filtered list only when a quote row is
        /// selected and its code matches the order's code.
        /// </summary>
        public void addYingSunOrderData(WeiTuoInfo weituo)
        {
            try
            {
                // A duplicate systemNo causes nothing to be added to either list.
                if (WeiTuoDataList_chaodan_all.FirstOrDefault(p => p.systemNo == weituo.systemNo) == null)
                {
                    WeiTuoDataList_chaodan_all.Insert(0, weituo);
                    if (currSelectedContract >= 0 && (dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem as StockInfo).code == weituo.code)
                    {
                        WeiTuoDataList_chaodan.Insert(0, weituo);
                    }
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        #endregion

        #region 与外部程序的交互

        /// <summary>
        /// Sends a text message by WM_COPYDATA. The text is encoded with Encoding.Default (the
        /// system ANSI code page), and cbData is that byte length plus one for the terminating
        /// null.
        /// </summary>
        public void sendMsgToExcel(string msg)
        {
            try
            {
                byte[] sarr = System.Text.Encoding.Default.GetBytes(msg);
                int len = sarr.Length;
                SendReceive.COPYDATASTRUCT cds;
                cds.dwData = IntPtr.Zero;
                cds.cbData = 0;
                cds.lpData = null;
                // When excelHandle is -1, the message goes out with dwData 0 and the handle of the
                // window titled "ExcelMsgWin" as the wParam.
                if (excelHandle == (IntPtr)(-1))
                {	// 查找名为“ExcelMsgWin”的窗口
                    cds.cbData = (uint)len + 1;
                    cds.lpData = msg;
                    // FindWindow matches by window title only, since the class name is null.
                    IntPtr hwnd = SendReceive.FindWindow(null, "ExcelMsgWin");
                    IntPtr ttt = excelHandle;
                    // The target handle here is excelHandle itself, and the found window is passed
                    // as the sender argument.
                    SendReceive.SendMessage(ttt, SendReceive.WM_COPYDATA, hwnd, ref cds);
                }
                else
                {
                    // With a known handle, dwData 100 tags the message and this window's own
                    // handle is passed as the sender.
                    cds.dwData = (IntPtr)100;
                    cds.lpData = msg;
                    cds.cbData = (uint)len + 1;
                    IntPtr ttt = excelHandle;
                    SendReceive.SendMessage(ttt, SendReceive.WM_COPYDATA, selfHandle, ref cds);
                }
            }
            catch (Exception ee)
            {
                logException(ee);
            }
        }

        /// <summary>
        /// Answers a login query with "login@" followed by the user id of the first login entry, or
        /// just "login@" when there is none.
        /// </summary>
        public void doExcelRequestUser()
        {
            try
            {
                // Only the first login entry is reported, even when several are present.
                if (loginInfoList.Count > 0)
                {
                    CommonClassLib.LoginResponseInfo info = loginInfoList[0];
                    string str = "login" + "@" + info.userId;
                    sendMsgToExcel(str);
                }
                else
                {
                    string str = "login" + "@";
                    sendMsgToExcel(str);
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        /// <summary>
        /// excel下单
        /// </summary>
        /// <param name="orderStr"></param>
        public void doExcelOrder(string orderStr)
        {
            // Parses the incoming order text. A null result, meaning a string that could not be
            // parsed, sends nothing.
            try
            {
                WeiTuoInfo weituo = generateWeituoInfoByExcelOrderString(orderStr);
                if (weituo != null)
                {
                    #region 添加内盘下单
                    // Inner contracts go through the inner connection unless InnerTradeFlag is
                    // set; otherwise the order is sent through the common path below.
                    if (Utils.isInnerContractNew(weituo.jiaoyisuo_code) && !InnerTradeFlag)
                    {
                        // All three list inserts and the send run together on the UI thread, with
                        // each list under its own lock.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            lock (WeiTuoDataListInnerTmp)
                            {
                                WeiTuoDataListInnerTmp.Insert(0, weituo);
                            }
                            lock (WeiTuoDataList)
                            {
                                WeiTuoDataList.Insert(0, weituo);
                            }
                            lock (WeiTuoDataListDisplay)
                            {
                                WeiTuoDataListDisplay.Insert(0, weituo);
                            }

                            // The order is placed after it has been added to the inner temporary
                            // list and both display lists.
                            frontServerConnectionObj_CITT.PlaceOrder(weituo);
                        }));
                    }
                    #endregion

                    else
                    {
                        // The network packet is built before the order appears in the lists.
                        CommonClassLib.NetInfo net = generateOrderInfoByWeituoInfo(weituo);
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            lock (WeiTuoDataList)
                            {
                                WeiTuoDataList.Insert(0, weituo);
                            }
                            lock (WeiTuoDataListDisplay)
                            {
                                WeiTuoDataListDisplay.Insert(0, weituo);
                            }
                        }));
                        // An entry already stored under the same localNo is kept, and the new
                        // order is not added to the dictionary.
                        if (!weituoDataDicLocal.ContainsKey(weituo.localNo))
                            weituoDataDicLocal.TryAdd(weituo.localNo, weituo);
                        // The order is registered in the local dictionary before SendData, so the
                        // entry exists before the request leaves.
                        SendData(net);
                    }
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }
        #endregion
    }
}
