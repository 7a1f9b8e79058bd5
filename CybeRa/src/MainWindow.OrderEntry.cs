/*
 * Validates and sends orders, fills the order-entry panel from a clicked quote, and controls
 * quick-order mode and keyboard handling of the side and open/close boxes. do_XiaDan runs an
 * option sell check against held and pending quantities, then hands the order to
 * sendOrderRequestMessage and resets the panel either inline or through the window's Dispatcher.
 * fillXiadan copies a quote into one of two control sets, chosen by the 左右 order layout. It takes
 * the side from the clicked quote column, then derives price, open/close and quantity from that
 * side and from the settings in xiadanInfo. The quick-mode toggle and the key handlers act on the
 * same panel controls, so focusability and the Handled flag decide whether keys reach the text
 * boxes.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using AuthCommon;
using ClassLibrarySocket;
using CommonClassLib;
using CybeRa.bean;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Sends one order, optionally after an option sell check. Returns without sending when the
        /// order has no contract code or the check fails; a failed check shows a message box.
        /// isQuick keeps the entry fields after sending, and isBackground decides whether the
        /// post-send panel updates run inline or are queued on the window's dispatcher. Exceptions
        /// raised while this method runs, including one from the send, are logged under "do_xiadan"
        /// and not rethrown.
        /// </summary>
        public void do_XiaDan(WeiTuoInfo weituo, StockInfo stockInfo, bool isQuick, bool isBackground, int quickOrderFailReason)
        {
            try
            {

                // An order without a contract code is dropped silently: nothing is sent and no
                // message is shown.
                if (Utils.isNull(weituo.code))
                {
                    return;
                }

                //判断交易所是否对当前用户禁止做开仓
                if (currentUserCanOpenSaleFlag == "0"
                    && stockInfo != null && (stockInfo.productType.Equals("O") || stockInfo.productType.Equals("期权")) &&
                    weituo.buySale.Equals(Constants.TRADE_BUYSALE_SALE))
                {
                    // This block runs only when the user's open-sale flag is "0", the contract is
                    // an option (product type "O" or 期权) and the order side is sell. It lets such
                    // a sell through only up to what the held buy position can cover. The two out
                    // values give the held buy quantity and the closable quantity for this
                    // exchange and code.
                    int canPingHeyueNumber = 0;
                    int totalHoldBuyNumber = 0;
                    calContractHoldNumber(stockInfo.jiaoyisuo, stockInfo.code, out totalHoldBuyNumber, out canPingHeyueNumber);

                    int canPingHeyueNumberPaidui = 0;
                    int totalPaiduiNumber = 0;
                    // Returns the quantity already committed by resting orders on the same
                    // contract as canPingHeyueNumberPaidui; totalPaiduiNumber is not used by the
                    // check.
                    calContractPaiDuiNumber(stockInfo.jiaoyisuo, stockInfo.code, out totalPaiduiNumber, out canPingHeyueNumberPaidui);

                    //还有一种特殊情况需要加上，那就是有虚拟卖单未成交的情况，如果有，则需要减去这部分的可平量
                    int totalHuSalenNumberWeiChengJiao = 0;  //虚拟卖单还未成交的数量

                    // Sums local sell orders on this code that are still in the requested status.
                    // Their quantity is added to the pending figure, so unfilled sells count
                    // against the held position as well. Matching is by code only, not by
                    // exchange.
                    foreach (var entry in weituoDataDicLocal)
                    {
                        if (entry.Value.code == stockInfo.code && entry.Value.buySale == Constants.TRADE_BUYSALE_SALE
                            && entry.Value.status == Constants.TRADE_STATUS_YIQINGQIU)
                        {
                            totalHuSalenNumberWeiChengJiao = totalHuSalenNumberWeiChengJiao + Utils.PaseInt(entry.Value.tradeNumber);
                        }
                    }

                    // Example: with 2 closable in resting orders and one unfilled local sell of 1,
                    // the pending figure becomes 3.
                    canPingHeyueNumberPaidui = canPingHeyueNumberPaidui + totalHuSalenNumberWeiChengJiao;

                    // With no held buy position an option sell is refused outright, whatever
                    // quantity is requested.
                    if (totalHoldBuyNumber == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("期权合约不能下卖空的开仓单，请先下买多的开仓单！", "委托下单失败提示信息", System.Windows.Forms.MessageBoxButtons.OK);
                        return;
                    }

                    // With nothing pending, the order alone must fit within holdings: holding 5, a
                    // sell of 5 passes and a sell of 6 is refused.
                    if (canPingHeyueNumberPaidui == 0)
                    {
                        //如果该合约没有委托单
                        if (totalHoldBuyNumber < Utils.PaseInt(weituo.tradeNumber))
                        {
                            System.Windows.Forms.MessageBox.Show("期权合约不能下卖空的开仓单，该合约本次下单的数量超过了持买的数量，不能下单，请减少委托数量再重新下单！！", "委托下单失败提示信息", System.Windows.Forms.MessageBoxButtons.OK);
                            return;
                        }
                    }
                    else
                    {
                        //如果有做该合约的委托单
                        if (totalHoldBuyNumber < (Utils.PaseInt(weituo.tradeNumber) + canPingHeyueNumberPaidui))
                        {
                            // Reached when pending plus new quantity exceeds holdings. Holding 5
                            // with 3 pending, a sell of 2 passes because 5 is not below 5, while a
                            // sell of 3 is refused because 6 exceeds 5.
                            System.Windows.Forms.MessageBox.Show("期权合约不能下卖空的开仓单，该合约卖单的未成交数量加上本次下单的数量超过了持买的数量，不能下单，请先做撤单操作再重新下单！", "委托下单失败提示信息", System.Windows.Forms.MessageBoxButtons.OK);
                            return;
                        }
                    }
                }


                // The send comes before any panel change. The clear and tab update below run only
                // if the send returns normally, because an exception jumps straight to the log.
                sendOrderRequestMessage(weituo, stockInfo, false, isBackground, quickOrderFailReason);

                if (isBackground)
                {
                    // BeginInvoke queues the panel updates on the window's dispatcher and returns
                    // at once. In the background case they therefore run after do_XiaDan has
                    // returned, not before it.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // After a normal (non-quick) order the entry fields are cleared, unless
                        // the keep-order-data setting is "1". A quick order always keeps them, so
                        // repeated quick orders reuse the same values.
                        if (!isQuick && xiadanInfo.Normal_OrderData_Keep_Flag != "1")
                        {
                            clearOrderData();
                        }

                        //委托单详情是否打开
                        if (xiadanInfo.Normal_XiaDan_Go_WeiTuo_Flag.Equals(Constants.FLAG_ON))
                        {
                            // When the go-to-orders setting is on, the last tab of the query tab
                            // control is passed to changeTabFontDisplay. The tab is picked by
                            // position, so adding a tab after it changes which tab is affected.
                            changeTabFontDisplay(tabControl_ChaXun.Items[tabControl_ChaXun.Items.Count - 1] as TabItem);
                        }
                    }));
                }
                else
                {
                    // Same steps as the dispatcher branch, run synchronously on the calling
                    // thread; keep both branches in step when changing either.
                    if (!isQuick && xiadanInfo.Normal_OrderData_Keep_Flag != "1")
                    {
                        clearOrderData();
                    }

                    //委托单详情是否打开
                    if (xiadanInfo.Normal_XiaDan_Go_WeiTuo_Flag.Equals(Constants.FLAG_ON))
                    {
                        changeTabFontDisplay(tabControl_ChaXun.Items[tabControl_ChaXun.Items.Count - 1] as TabItem);
                    }
                }
            }
            catch (Exception e)
            {
                // Logs the target site, message, stack trace and full exception text as one
                // string, tagged "do_xiadan".
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "do_xiadan");
            }
        }

        public bool checkZijin(WeiTuoInfo weituo, string kaicangNumber)
        {
            bool checkResult = true;
            try
            {
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "checkzijin");
            }

            return checkResult;
        }

        /// <summary>
        /// checkbox确认事件响应
        /// 快速模式下将交易面板的文本框设置成不可获得焦点，防止直接在文本框输入导致操作异常
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Quick_Click(object sender, RoutedEventArgs e)
        {
            do_quick_checkbox_changed();
        }

        /// <summary>
        /// Applies the quick-order checkbox state to the entry panel. Checked makes the nine combo
        /// boxes and text boxes unfocusable and shows groupbox_rate; unchecked restores
        /// focusability and hides it. IsChecked is a nullable bool compared with true, so an
        /// indeterminate state is handled like unchecked.
        /// </summary>
        private void do_quick_checkbox_changed()
        {
            try
            {
                if (checkBox_Quick.IsChecked == true)
                {
                    comboBox_Jiaoyisuo.Focusable = false;
                    comboBox_Commodity.Focusable = false;
                    comboBox_Heyue.Focusable = false;
                    comboBox_Price_Type.Focusable = false;
                    comboBox_Validate.Focusable = false;
                    textBox_JiaGe.Focusable = false;
                    textBox_MaiMai.Focusable = false;
                    textBox_ShuLiang.Focusable = false;
                    textBox_Condition_Price.Focusable = false;

                    groupbox_rate.Visibility = Visibility.Visible;
                    // Unfocusable fields cannot be reached with the mouse or Tab, which matches
                    // the quick-mode rule enforced by the side box's KeyDown handler.
                    dataGrid_HangQing.Focus();
                }
                else
                {
                    comboBox_Jiaoyisuo.Focusable = true;
                    comboBox_Commodity.Focusable = true;
                    comboBox_Heyue.Focusable = true;
                    comboBox_Price_Type.Focusable = true;
                    comboBox_Validate.Focusable = true;
                    textBox_JiaGe.Focusable = true;
                    textBox_MaiMai.Focusable = true;
                    textBox_ShuLiang.Focusable = true;
                    textBox_Condition_Price.Focusable = true;
                    // Hidden rather than Collapsed keeps the rate group's layout space reserved,
                    // so the panel does not shift when quick mode is toggled.
                    groupbox_rate.Visibility = Visibility.Hidden;

                    dataGrid_HangQing.Focus();
                }

                // Focus ends on groupBox_XiaDan_common in both modes, after the quote grid took it
                // briefly. Reordering these calls changes which element receives the next key
                // press.
                this.groupBox_XiaDan_common.Focus();
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        private void textBox_MaiMai_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void textBox_MaiMai_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void textBox_KaiPing_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void textBox_KaiPing_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void DataGridRow_HangQing_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                DataGridRow dr = sender as DataGridRow;
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        private void DataGridCell_HangQing_Selected(object sender, RoutedEventArgs e)
        {
           
            try
            {
                DataGridCell dgc = sender as DataGridCell;
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }


        /// <summary>
        /// Returns true as soon as any strategy leg, resolved by code through getHeyueInfoByCode,
        /// has an exchange code that Utils.isInnerContractNew accepts. A null stockInfo gives
        /// false. Any exception while walking the legs, such as from a null strategyInfo or
        /// selfList, is swallowed and also gives false, so callers cannot tell an error from a
        /// plain no.
        /// </summary>
        public bool isStrategyHasInnerContract(StockInfo stockInfo)
        {
            try
            {
                if (stockInfo == null)
                    return false;
                foreach (StrategyDetailDef strategyContractDetail in stockInfo.strategyInfo.selfList)
                {
                    HeYueInfo strategyDetailHeyue = getHeyueInfoByCode(strategyContractDetail.code);
                    if (Utils.isInnerContractNew(strategyDetailHeyue.jiaoyisuo_code))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                return false;
            }
        }


        /// <summary>
        /// Copies a quote into the order-entry panel. It returns without changes when either
        /// holdings grid has a selected current row, so a selected position takes precedence over
        /// the quote. Filling happens on a double-click, or on a single click when the
        /// click-autofill setting is on. The 左右 layout writes to the controls ending in 2 and any
        /// other layout to the plain ones, with matching logic in both branches. After filling, the
        /// holdings data is refreshed.
        /// </summary>
        private void fillXiadan(StockInfo stockInfo, bool isDoubleClick)
        {
            try
            {
                //如果持仓列表有item选中的话，则以持仓列表的数据为准，快速下单的时候进行下单不进行数据的填充
                if ((dataGrid_ChiCang_Detail.Items.Count > 0 && dataGrid_ChiCang_Detail.SelectedIndex >= 0
                     && dataGrid_ChiCang_Detail.CurrentItem != null)
                    || (dataGrid_ChiCang.Items.Count > 0 && dataGrid_ChiCang.SelectedIndex >= 0 && dataGrid_ChiCang.CurrentItem != null))
                {
                    return;
                }


                if (stockInfo != null)
                {
                    if (!Utils.isNull(stockInfo.code))
                    {
                        // preSelectCode holds the contract selected before this fill changes the
                        // combos. Comparing it with stockInfo.code below decides whether the old
                        // price is cleared; an empty selection yields "", so the price is cleared
                        // as if the contract had changed.
                        string preSelectCode = "";
                        //右侧 改动
                        if (Utils.nvl(xiadanInfo.Normal_WeiTuo_Type) == "左右")
                        {
                            preSelectCode = comboBox_Heyue2.SelectedItem == null
                                ? ""
                                : (comboBox_Heyue2.SelectedItem as HeYueInfo).code;
                            // The condition price is cleared on every fill, even when the same
                            // contract is clicked again and even if autofill does not run.
                            textBox_Condition_Price2.Text = "";
                        }
                        else
                        {
                            //非 改动 
                            preSelectCode = comboBox_Heyue.SelectedItem == null
                                ? ""
                                : (comboBox_Heyue.SelectedItem as HeYueInfo).code;
                            textBox_Condition_Price.Text = "";
                        }
                        // The condition reduces to isDoubleClick or autofill-on-click enabled; a
                        // single click with the setting off changes nothing beyond the condition
                        // price.
                        if ((!isDoubleClick && xiadanInfo.Normal_Click_HangQingOrChiCang_AutoFill_Flag.Equals(Constants.FLAG_ON)) || isDoubleClick)
                        {
                            string direction = "";

                            //右侧 改动
                            if (Utils.nvl(xiadanInfo.Normal_WeiTuo_Type) == "左右")
                            {
                                // For KUAQI-type contracts the exchange combo is selected by the
                                // product-type constant instead of stockInfo.jiaoyisuo. Commodity
                                // and contract are selected the same way in both cases, in the
                                // order exchange, commodity, contract.
                                if (stockInfo.productType == Constants.TRADE_HEYUE_TYPE_KUAQI)
                                {
                                    comboBox_Jiaoyisuo2.SelectedValue = Constants.TRADE_HEYUE_TYPE_KUAQI;
                                    comboBox_Commodity2.SelectedValue = stockInfo.commodityNo;
                                    comboBox_Heyue2.SelectedValue = stockInfo.code;
                                }
                                else
                                {
                                    comboBox_Jiaoyisuo2.SelectedValue = stockInfo.jiaoyisuo;
                                    comboBox_Commodity2.SelectedValue = stockInfo.commodityNo;
                                    comboBox_Heyue2.SelectedValue = stockInfo.code;
                                }

                                // An empty side box defaults to buy, shown in bold red. A side
                                // that is already set is kept unless the clicked column below
                                // overrides it.
                                if (textBox_MaiMai2.Text.Equals(""))
                                {
                                    textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_BUY;
                                    textBox_MaiMai2.FontWeight = System.Windows.FontWeights.Bold;
                                    textBox_MaiMai2.Foreground = System.Windows.Media.Brushes.Red;
                                }
                                else
                                {
                                }
                                // The side comes from the clicked quote column. Clicking bid price
                                // or bid size (买价/买量) gives sell, shown in green; clicking ask
                                // price or ask size (卖价/卖量) gives buy, shown in red. Any other
                                // column, or no current cell, leaves direction empty, and the
                                // DUIPAN and GUADAN price rules then write nothing.
                                if (dataGrid_HangQing.CurrentCell != null && dataGrid_HangQing.CurrentCell.ColumnIndex >= 0)
                                {
                                    if (dataGrid_HangQing.Columns[dataGrid_HangQing.CurrentCell.ColumnIndex].HeaderText == "买价" || dataGrid_HangQing.Columns[dataGrid_HangQing.CurrentCell.ColumnIndex].HeaderText == "买量")
                                    {
                                        direction = Constants.TRADE_BUYSALE_SALE;
                                        textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_SALE;
                                        textBox_MaiMai2.FontWeight = System.Windows.FontWeights.Bold;
                                        textBox_MaiMai2.Foreground = System.Windows.Media.Brushes.Green;
                                    }
                                    else if (dataGrid_HangQing.Columns[dataGrid_HangQing.CurrentCell.ColumnIndex].HeaderText == "卖价" || dataGrid_HangQing.Columns[dataGrid_HangQing.CurrentCell.ColumnIndex].HeaderText == "卖量")
                                    {
                                        direction = Constants.TRADE_BUYSALE_BUY;
                                        textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_BUY;
                                        textBox_MaiMai2.FontWeight = System.Windows.FontWeights.Bold;
                                        textBox_MaiMai2.Foreground = System.Windows.Media.Brushes.Red;
                                    }
                                }
                                // The open/close combo is enabled for isInnerContractNew
                                // exchanges, for strategies with at least one such leg, and for
                                // isInnerContractNengYuan exchanges. It is set to open only on a
                                // double-click on an isInnerContractNew contract, otherwise to
                                // auto. For other contracts the combo is left as it was.
                                if (Utils.isInnerContractNew(stockInfo.jiaoyisuo)
                                    || ((Utils.isStrategyContract(stockInfo) && isStrategyHasInnerContract(stockInfo)))
                                    || Utils.isInnerContractNengYuan(stockInfo.jiaoyisuo))
                                {
                                    if (!comboBox_KaiPing2.IsEnabled)
                                    {
                                        comboBox_KaiPing2.IsEnabled = true;
                                    }
                                    if (Utils.isInnerContractNew(stockInfo.jiaoyisuo) & isDoubleClick)
                                    {
                                        comboBox_KaiPing2.Text = Constants.TRADE_KAIPING_KAICANG;
                                    }
                                    else
                                    {
                                        comboBox_KaiPing2.Text = Constants.TRADE_KAIPING_AUTO;
                                    }
                                }
                                // When a default order type is configured, it replaces the
                                // price-type selection before the price rules below read that
                                // selection.
                                if (xiadanInfo != null && !Utils.isNull(xiadanInfo.Normal_DefaultOrder_Type))
                                {
                                    comboBox_Price_Type2.Text = xiadanInfo.Normal_DefaultOrder_Type;
                                }

                                //切换下单后将当前合约代码与上次保存的代码进行比较，设置价格,委托种类如果是限价的话则可以根据客户端下单的设置进行变更
                                bool isPriceConfiguredCanLikaiRouteOpen = true;
                                // Switching contracts clears the old price first, so a price from
                                // another contract never survives when no rule below supplies a
                                // new one.
                                if (preSelectCode != stockInfo.code)
                                {
                                    textBox_JiaGe2.Text = "";
                                }


                                if (isPriceConfiguredCanLikaiRouteOpen)
                                {
                                    // Price defaults apply only to the 限价 and 限价止损 types. ZUIXIN
                                    // uses currPrice. DUIPAN takes the opposite side: buy at
                                    // salePrice, sell at buyPrice. GUADAN takes the own side: buy
                                    // at buyPrice, sell at salePrice. NO writes nothing. Example:
                                    // with bid 100 and ask 101, clicking the ask column gives buy,
                                    // so DUIPAN fills 101 and GUADAN fills 100. Every value is
                                    // passed through Utils.getMarketHideData.
                                    if (comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价") || comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价止损"))
                                    {
                                        if (xiadanInfo.Normal_Default_Price.Equals(Constants.TRADE_DEFAULT_PRICE_ZUIXIN))
                                        {
                                            textBox_JiaGe2.Text = Utils.getMarketHideData(stockInfo.currPrice);
                                        }
                                        else if (xiadanInfo.Normal_Default_Price.Equals(Constants.TRADE_DEFAULT_PRICE_DUIPAN))
                                        {

                                            if (direction.Equals(Constants.TRADE_BUYSALE_BUY))
                                            {
                                                textBox_JiaGe2.Text = Utils.getMarketHideData(stockInfo.salePrice);
                                            }
                                            else if (direction.Equals(Constants.TRADE_BUYSALE_SALE))
                                            {
                                                textBox_JiaGe2.Text = Utils.getMarketHideData(stockInfo.buyPrice);
                                            }
                                            else
                                            {
                                            }
                                        }
                                        else if (!xiadanInfo.Normal_Default_Price.Equals(Constants.TRADE_DEFAULT_PRICE_NO))
                                        {
                                            if (xiadanInfo.Normal_Default_Price.Equals(Constants.TRADE_DEFAULT_PRICE_GUADAN))
                                            {
                                                if (direction.Equals(Constants.TRADE_BUYSALE_BUY))
                                                {
                                                    textBox_JiaGe2.Text = Utils.getMarketHideData(stockInfo.buyPrice);
                                                }
                                                else if (direction.Equals(Constants.TRADE_BUYSALE_SALE))
                                                {
                                                    textBox_JiaGe2.Text = Utils.getMarketHideData(stockInfo.salePrice);
                                                }
                                                else
                                                {
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For other price types no default is written; a contract
                                        // change leaves the box empty, and the same contract keeps
                                        // its existing price.
                                        if (preSelectCode != stockInfo.code)
                                        {
                                            textBox_JiaGe2.Text = "";
                                        }
                                    }
                                }
                                // The price box is restyled on every fill, whether or not its text
                                // changed.
                                textBox_JiaGe2.FontWeight = System.Windows.FontWeights.Bold;
                                textBox_JiaGe2.Foreground = System.Windows.Media.Brushes.Black;

                                // On a double-click with the take-quantity setting on, quantity
                                // copies the size from the side opposite the direction. Buy takes
                                // the ask size (saleNumber); anything else, including an empty
                                // direction, takes the bid size (buyNumber).
                                if (isDoubleClick && xiadanInfo.Normal_DoubleClick_Get_BuySale_Quantity_Flag.Equals(Constants.FLAG_ON))
                                {
                                    if (direction.Equals(Constants.TRADE_BUYSALE_BUY))
                                    {
                                        textBox_ShuLiang2.Text = Utils.getMarketHideData(stockInfo.saleNumber);
                                    }
                                    else
                                    {
                                        textBox_ShuLiang2.Text = Utils.getMarketHideData(stockInfo.buyNumber);
                                    }
                                }
                                else
                                {

                                    // Otherwise open/close is inferred from the first holdings row
                                    // with the same code. With a held buy quantity other than the
                                    // string "0", buy means open and any other direction means
                                    // close. With "0", buy means close and any other direction
                                    // means open. With no matching row it stays open. Example:
                                    // holding 3 long and clicking the bid gives sell, so close.
                                    bool isBuySaleDirection = false;
                                    textBox_KaiPing.Text = Constants.TRADE_KAIPING_KAICANG;
                                    for (int i = 0; i < ChiCangDataList.Count; i++)
                                    {
                                        if (ChiCangDataList[i].code.Equals(stockInfo.code))
                                        {
                                            if (!ChiCangDataList[i].totalHoldBuyNumber.Equals("0"))
                                            {
                                                if (direction.Equals(Constants.TRADE_BUYSALE_BUY))
                                                {
                                                    textBox_KaiPing.Text = Constants.TRADE_KAIPING_KAICANG;
                                                }
                                                else
                                                {
                                                    textBox_KaiPing.Text = Constants.TRADE_KAIPING_PINGCANG;
                                                }
                                            }
                                            // 持买仓位为0
                                            else
                                            {
                                                if (direction.Equals(Constants.TRADE_BUYSALE_BUY))
                                                {
                                                    textBox_KaiPing.Text = Constants.TRADE_KAIPING_PINGCANG;
                                                }
                                                else
                                                {
                                                    textBox_KaiPing.Text = Constants.TRADE_KAIPING_KAICANG;
                                                }
                                            }
                                            break;
                                        }
                                    }

                                    //快速下单数量由配置文件读出
                                    if (xiadanInfo.Normal_AutoFill_UseDefaultNumber_Flag == "1")
                                    {
                                        // When the use-default-number setting is "1", the default
                                        // quantity for the contract and the open/close text always
                                        // overwrites the box. Otherwise the default is written
                                        // only into an empty box, so a quantity the user typed is
                                        // kept.
                                        textBox_ShuLiang2.Text = getHeYueDefaultQuantity(stockInfo.code, isBuySaleDirection,
                                            textBox_KaiPing.Text);
                                    }
                                    else if (Utils.isNull(textBox_ShuLiang2.Text))
                                    {
                                        textBox_ShuLiang2.Text = getHeYueDefaultQuantity(stockInfo.code,
                                            isBuySaleDirection, textBox_KaiPing.Text);
                                    }
                                }
                                textBox_ShuLiang2.FontWeight = System.Windows.FontWeights.Bold;
                                textBox_ShuLiang2.Foreground = System.Windows.Media.Brushes.Black;

                                // Validity resets to the first entry on every fill.
                                comboBox_Validate2.SelectedIndex = 0;

                                // When the confirm-button setting is "1", a double-click leaves
                                // keyboard focus on the confirm button, so Enter or Space can
                                // submit the prepared order.
                                if (xiadanInfo.Normal_Order_ConfirmButton_Flag == "1" && isDoubleClick)
                                {
                                    // 双击行情展示界面默认将焦点定位到下单按钮上
                                    button_JiaoYi_Confirm2.Focus();
                                }
                            }
                            else
                            {
                                //非 改动 
                                if (stockInfo.productType == Constants.TRADE_HEYUE_TYPE_KUAQI)
                                {
                                    // Same steps as the 左右 branch, applied to the plain control
                                    // set. A change to one branch usually needs the same change in
                                    // the other, or the two layouts behave differently.
                                    comboBox_Jiaoyisuo.SelectedValue = Constants.TRADE_HEYUE_TYPE_KUAQI;
                                    comboBox_Commodity.SelectedValue = stockInfo.commodityNo;
                                    comboBox_Heyue.SelectedValue = stockInfo.code;
                                }
                                else
                                {
                                    comboBox_Jiaoyisuo.SelectedValue = stockInfo.jiaoyisuo;
                                    comboBox_Commodity.SelectedValue = stockInfo.commodityNo;
                                    comboBox_Heyue.SelectedValue = stockInfo.code;
                                }

                                if (textBox_MaiMai.Text.Equals(""))
                                {
                                    textBox_MaiMai.Text = Constants.TRADE_BUYSALE_BUY;
                                    textBox_MaiMai.FontWeight = System.Windows.FontWeights.Bold;
                                    textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Red;
                                }
                                else
                                {
                                }
                                // The column-to-side mapping is the same as in the 左右 branch: bid
                                // columns give sell, ask columns give buy, and any other column
                                // leaves direction empty.
                                if (dataGrid_HangQing.CurrentCell != null && dataGrid_HangQing.CurrentCell.ColumnIndex >= 0)
                                {
                                    if (dataGrid_HangQing.Columns[dataGrid_HangQing.CurrentCell.ColumnIndex].HeaderText == "买价" || dataGrid_HangQing.Columns[dataGrid_HangQing.CurrentCell.ColumnIndex].HeaderText == "买量")
                                    {
                                        direction = Constants.TRADE_BUYSALE_SALE;
                                        textBox_MaiMai.Text = Constants.TRADE_BUYSALE_SALE;
                                        textBox_MaiMai.FontWeight = System.Windows.FontWeights.Bold;
                                        textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Green;
                                    }
                                    else if (dataGrid_HangQing.Columns[dataGrid_HangQing.CurrentCell.ColumnIndex].HeaderText == "卖价" || dataGrid_HangQing.Columns[dataGrid_HangQing.CurrentCell.ColumnIndex].HeaderText == "卖量")
                                    {
                                        direction = Constants.TRADE_BUYSALE_BUY;
                                        textBox_MaiMai.Text = Constants.TRADE_BUYSALE_BUY;
                                        textBox_MaiMai.FontWeight = System.Windows.FontWeights.Bold;
                                        textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Red;
                                    }
                                }
                                // Enables the open/close combo under the same exchange and
                                // strategy-leg conditions as the other branch: open on a
                                // double-click for isInnerContractNew contracts, auto otherwise.
                                if (Utils.isInnerContractNew(stockInfo.jiaoyisuo)
                                    || ((Utils.isStrategyContract(stockInfo) && isStrategyHasInnerContract(stockInfo)))
                                    || Utils.isInnerContractNengYuan(stockInfo.jiaoyisuo))
                                {
                                    if (!comboBox_KaiPing.IsEnabled)
                                    {
                                        comboBox_KaiPing.IsEnabled = true;
                                    }
                                    if (Utils.isInnerContractNew(stockInfo.jiaoyisuo) & isDoubleClick)
                                    {
                                        comboBox_KaiPing.Text = Constants.TRADE_KAIPING_KAICANG;
                                    }
                                    else
                                    {
                                        comboBox_KaiPing.Text = Constants.TRADE_KAIPING_AUTO;
                                    }
                                }
                                if (xiadanInfo != null && !Utils.isNull(xiadanInfo.Normal_DefaultOrder_Type))
                                {
                                    comboBox_Price_Type.Text = xiadanInfo.Normal_DefaultOrder_Type;
                                }

                                //切换下单后将当前合约代码与上次保存的代码进行比较，设置价格,委托种类如果是限价的话则可以根据客户端下单的设置进行变更
                                bool isPriceConfiguredCanLikaiRouteOpen = true;
                                // The price is cleared when the newly selected contract differs
                                // from the one that was selected before this fill.
                                if (preSelectCode != stockInfo.code)
                                {
                                    textBox_JiaGe.Text = "";
                                }

                                if (isPriceConfiguredCanLikaiRouteOpen)
                                {
                                    // Price rules identical to the 左右 branch. With no direction,
                                    // DUIPAN and GUADAN leave the price as it was after the clear
                                    // above.
                                    if (comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价") || comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价止损"))
                                    {
                                        if (xiadanInfo.Normal_Default_Price.Equals(Constants.TRADE_DEFAULT_PRICE_ZUIXIN))
                                        {
                                            textBox_JiaGe.Text = Utils.getMarketHideData(stockInfo.currPrice);
                                        }
                                        else if (xiadanInfo.Normal_Default_Price.Equals(Constants.TRADE_DEFAULT_PRICE_DUIPAN))
                                        {
                                            if (direction.Equals(Constants.TRADE_BUYSALE_BUY))
                                            {
                                                textBox_JiaGe.Text = Utils.getMarketHideData(stockInfo.salePrice);
                                            }
                                            else if (direction.Equals(Constants.TRADE_BUYSALE_SALE))
                                            {
                                                textBox_JiaGe.Text = Utils.getMarketHideData(stockInfo.buyPrice);
                                            }
                                            else
                                            {
                                            }
                                        }
                                        else if (!xiadanInfo.Normal_Default_Price.Equals(Constants.TRADE_DEFAULT_PRICE_NO))
                                        {
                                            if (xiadanInfo.Normal_Default_Price.Equals(Constants.TRADE_DEFAULT_PRICE_GUADAN))
                                            {
                                                if (direction.Equals(Constants.TRADE_BUYSALE_BUY))
                                                {
                                                    textBox_JiaGe.Text = Utils.getMarketHideData(stockInfo.buyPrice);
                                                }
                                                else if (direction.Equals(Constants.TRADE_BUYSALE_SALE))
                                                {
                                                    textBox_JiaGe.Text = Utils.getMarketHideData(stockInfo.salePrice);
                                                }
                                                else
                                                {
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (preSelectCode != stockInfo.code)
                                        {
                                            textBox_JiaGe.Text = "";
                                        }
                                    }
                                }
                                textBox_JiaGe.FontWeight = System.Windows.FontWeights.Bold;
                                textBox_JiaGe.Foreground = System.Windows.Media.Brushes.Black;




                                // Quantity from the quote: buy takes the ask size, any other
                                // direction the bid size, only on a double-click with the setting
                                // on.
                                if (isDoubleClick && xiadanInfo.Normal_DoubleClick_Get_BuySale_Quantity_Flag.Equals(Constants.FLAG_ON))
                                {
                                    if (direction.Equals(Constants.TRADE_BUYSALE_BUY))
                                    {
                                        textBox_ShuLiang.Text = Utils.getMarketHideData(stockInfo.saleNumber);
                                    }
                                    else
                                    {
                                        textBox_ShuLiang.Text = Utils.getMarketHideData(stockInfo.buyNumber);
                                    }
                                }
                                else
                                {

                                    // Open/close inference from the first holdings row with the
                                    // same code; the result feeds the default-quantity lookup
                                    // below.
                                    bool isBuySaleDirection = false;
                                    textBox_KaiPing.Text = Constants.TRADE_KAIPING_KAICANG;
                                    for (int i = 0; i < ChiCangDataList.Count; i++)
                                    {
                                        if (ChiCangDataList[i].code.Equals(stockInfo.code))
                                        {
                                            if (!ChiCangDataList[i].totalHoldBuyNumber.Equals("0"))
                                            {
                                                if (direction.Equals(Constants.TRADE_BUYSALE_BUY))
                                                {
                                                    textBox_KaiPing.Text = Constants.TRADE_KAIPING_KAICANG;
                                                }
                                                else
                                                {
                                                    textBox_KaiPing.Text = Constants.TRADE_KAIPING_PINGCANG;
                                                }
                                            }
                                            else
                                            {
                                                if (direction.Equals(Constants.TRADE_BUYSALE_BUY))
                                                {
                                                    textBox_KaiPing.Text = Constants.TRADE_KAIPING_PINGCANG;
                                                }
                                                else
                                                {
                                                    textBox_KaiPing.Text = Constants.TRADE_KAIPING_KAICANG;
                                                }
                                            }
                                            break;
                                        }
                                    }

                                    //快速下单数量由配置文件读出
                                    if (xiadanInfo.Normal_AutoFill_UseDefaultNumber_Flag == "1")
                                    {
                                        // The default quantity depends on the open/close text just
                                        // derived, so a different inference can yield a different
                                        // quantity for the same contract.
                                        textBox_ShuLiang.Text = getHeYueDefaultQuantity(stockInfo.code, isBuySaleDirection,
                                            textBox_KaiPing.Text);
                                    }
                                    else if (Utils.isNull(textBox_ShuLiang.Text))
                                    {
                                        textBox_ShuLiang.Text = getHeYueDefaultQuantity(stockInfo.code,
                                            isBuySaleDirection, textBox_KaiPing.Text);
                                    }
                                }
                                textBox_ShuLiang.FontWeight = System.Windows.FontWeights.Bold;
                                textBox_ShuLiang.Foreground = System.Windows.Media.Brushes.Black;

                                // Validity resets to the first entry, the same as in the other
                                // layout.
                                comboBox_Validate.SelectedIndex = 0;

                                if (xiadanInfo.Normal_Order_ConfirmButton_Flag == "1" && isDoubleClick)
                                {
                                    // A double-click leaves focus on the plain confirm button when
                                    // the confirm-button setting is "1".
                                    button_JiaoYi_Confirm.Focus();
                                }
                                else
                                {
                                }
                            }

                            //持仓数据刷新
                            frush_ChiCangData();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "fillxiadan");
            }
        }

        /// <summary>
        /// In quick mode the key is left unhandled, and a message box says that only the mouse may
        /// be used there. Otherwise the key is marked handled, and the side is set by the
        /// configured hotkeys in the KeyUp handler.
        /// </summary>
        private void textBox_MaiMai_KeyDown(object sender, KeyEventArgs e)
        {
            if (checkBox_Quick.IsChecked == true)
            {
                e.Handled = false;
                System.Windows.Forms.MessageBox.Show("快速下单模式下不能使用键盘输入，只能使用鼠标操作！");
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Maps configured hotkeys to a side. xiadanInfo.nomal_Buy and nomal_Sale are looked up
        /// first in keybordMap and then in littleKeybordMap, and the Key found is compared with the
        /// released key. Buy is tested before sale, so a key configured for both sets buy. A miss
        /// in the first map leaves obj null before the second map is tried. An unmatched key
        /// changes nothing, and a mapped value that is not a Key throws and is logged.
        /// </summary>
        private void textBox_MaiMai_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                Object obj = null;
                if ((keybordMap.TryGetValue(xiadanInfo.nomal_Buy, out obj)
                    || littleKeybordMap.TryGetValue(xiadanInfo.nomal_Buy, out obj))
                    && obj != null && e.Key == (Key)obj)
                {
                    // Buy is shown in bold red and sell in bold green, the same colours fillXiadan
                    // uses for the two sides.
                    textBox_MaiMai.Text = Constants.TRADE_BUYSALE_BUY;
                    textBox_MaiMai.FontWeight = System.Windows.FontWeights.Bold;
                    textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Red;
                    e.Handled = true;
                }
                else if ((keybordMap.TryGetValue(xiadanInfo.nomal_Sale, out obj)
                    || littleKeybordMap.TryGetValue(xiadanInfo.nomal_Sale, out obj))
                    && obj != null && e.Key == (Key)obj)
                {
                    textBox_MaiMai.Text = Constants.TRADE_BUYSALE_SALE;
                    textBox_MaiMai.FontWeight = System.Windows.FontWeights.Bold;
                    textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Green;
                    e.Handled = true;
                }
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        private void textBox_KaiPing_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key on the open/close box is marked handled, so presses are consumed here. The
            // box's value is set by code such as fillXiadan.
            e.Handled = true;
        }
    }
}
