/*
 * Event handlers for the main trading window's order entry, tab and grid areas. Text-box focus
 * handlers select the whole value, and double-clicking the direction and open/close fields cycles
 * their values. calAndShowMaxBuySaleVol reads exchange, contract, price and direction from
 * whichever order panel is visible and asks calMaxOrderNumber for buy and sale limits. Row select
 * and double-click handlers on the trade, pending-order and position grids share one lookup
 * pattern and then move the quote grid to the row's contract, fill the order form or cancel the
 * order, depending on flags in xiadanInfo. Further helpers write grid column order and widths to
 * UTF-8 config files and copy column reordering from the order grid into each nested detail grid
 * found through weituoListRow.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CommonClassLib;
using ClassLibrarySocket;
using System.Windows.Threading;
using CybeRa.common;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Controls.Primitives;
using WpfPicture;
using System.Drawing;
using System.Windows.Resources;
using AuthCommon;
using AxAcroPDFLib;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Mouse capture on the modify-order quantity box sends the box to the shared select-all
        /// helper, so a single click marks the whole value and the next keystroke replaces it.
        /// </summary>
        private void textBox_ModifyOrderNumber_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            weituo_ModifyOrderNumber_Focus((System.Windows.Controls.TextBox)sender);
        }

        private void weituo_ModifyOrderNumber_Focus(System.Windows.Controls.TextBox txt)
        {
            // Any exception from SelectAll is caught and written to exceptionMsgLog at SYSTEMERROR
            // level, with the method name as tag, so a focus event cannot stop the input.
            try
            {
                txt.SelectAll();
            }
            catch (Exception eee)
            {
                // The log text joins TargetSite, Message, StackTrace and ToString in that order,
                // so the stack appears twice; the last argument tags the entry with the caller's
                // name.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, eee.TargetSite + eee.Message + eee.StackTrace + eee.ToString(), "weituo_ModifyOrderNumber_Focus");
            }
        }

        private void textBox_ShuLiang_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Keyboard focus and mouse capture both go to weituo_ShuLiang_Focus, so both tabbing into
        /// the quantity box and clicking into it select its full text.
        /// </summary>
        private void textBox_ShuLiang_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            weituo_ShuLiang_Focus((System.Windows.Controls.TextBox)sender);
        }

        private void textBox_ShuLiang_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            weituo_ShuLiang_Focus((System.Windows.Controls.TextBox)sender);
        }

        /// <summary>
        /// Works out the largest buy and sale quantities for the contract in the visible order
        /// panel and shows them. It returns early, without calling displayMaxOrderNumber, when no
        /// exchange is selected, the exchange code is empty, the contract list is on its first
        /// entry, the contract has no StockInfo, the price is empty, unparsable or zero, or the
        /// exchange is an inner contract while InnerTradeFlag is false. After an early return the
        /// values shown before stay on screen.
        /// </summary>
        public void calAndShowMaxBuySaleVol()
        {
            try
            {
                string jiaoyisuo_code = "";
                string heyue_code = "";
                string tradePrice = "";
                string buySaleMark = "";
                decimal tradePriceDec;
                long calMaxBuyOrderNumber, calMaxSaleOrderNumber;

                //股票交易
                if (StackPanel_Order2.Visibility == Visibility.Visible)
                {
                    // StackPanel_Order2 being visible picks the second set of controls
                    // (comboBox_Jiaoyisuo2, comboBox_Heyue2, textBox_JiaGe2, textBox_MaiMai2,
                    // comboBox_Price_Type2); otherwise the else branch reads the first set with
                    // the same steps.
                    if (comboBox_Jiaoyisuo2.SelectedItem == null)
                    {
                        return;
                    }
                    jiaoyisuo_code = (comboBox_Jiaoyisuo2.SelectedItem as JiaoYiSuoInfo).code;
                    if (Utils.isNull(jiaoyisuo_code))
                    {
                        return;
                    }
                    // The contract code is read from the selected item before its index is
                    // checked, so the list's selection must hold a HeYueInfo at this point.
                    heyue_code = (comboBox_Heyue2.SelectedItem as HeYueInfo).code;
                    // Index 0 of the contract list counts as no contract chosen, so nothing is
                    // computed for it.
                    if (comboBox_Heyue2.SelectedIndex == 0)
                    {
                        heyue_code = "";
                        return;
                    }
                    StockInfo heyue = getStockInfoByCode(heyue_code);
                    if (heyue == null)
                    {
                        return;
                    }

                    tradePrice = textBox_JiaGe2.Text;

                    buySaleMark = textBox_MaiMai2.Text;
                    // For market and stop-market order types the typed price is replaced by quote
                    // data, since such orders carry no limit price of their own.
                    if (comboBox_Price_Type2.Text == Constants.TRADE_ORDERTYPE_MARKET ||
                        comboBox_Price_Type2.Text == Constants.TRADE_ORDERTYPE_STOPMARKET)//市价单-要从行情区取
                    {
                        tradePrice = heyue.currPrice;
                        // When currPrice is empty the opposite side of the book is used: salePrice
                        // for a buy, buyPrice for any other direction text, including an empty
                        // one. Each value first goes through Utils.getMarketHideData.
                        if (Utils.isNull(tradePrice))
                        {
                            if (buySaleMark == Constants.TRADE_BUYSALE_BUY)
                            {
                                tradePrice = Utils.getMarketHideData(heyue.salePrice);
                            }
                            else
                            {
                                tradePrice = Utils.getMarketHideData(heyue.buyPrice);
                            }

                            // Last fallback: if the side price is also empty, oldTradePrice is
                            // used. Example: currPrice empty, direction buy, salePrice empty, so
                            // tradePrice ends as getMarketHideData(oldTradePrice).
                            if (Utils.isNull(tradePrice))
                            {
                                tradePrice = Utils.getMarketHideData(heyue.oldTradePrice);
                            }
                        }
                    }
                }
                else
                {
                    // Same steps as the second-panel branch, reading the first panel's exchange,
                    // contract, price, direction and price-type controls.
                    if (comboBox_Jiaoyisuo.SelectedItem == null)
                    {
                        return;
                    }
                    jiaoyisuo_code = (comboBox_Jiaoyisuo.SelectedItem as JiaoYiSuoInfo).code;
                    if (Utils.isNull(jiaoyisuo_code))
                    {
                        return;
                    }
                    heyue_code = (comboBox_Heyue.SelectedItem as HeYueInfo).code;
                    if (comboBox_Heyue.SelectedIndex == 0)
                    {
                        heyue_code = "";
                        return;
                    }
                    StockInfo heyue = getStockInfoByCode(heyue_code);
                    if (heyue == null)
                    {
                        return;
                    }

                    tradePrice = textBox_JiaGe.Text;

                    buySaleMark = textBox_MaiMai.Text;
                    if (comboBox_Price_Type.Text == Constants.TRADE_ORDERTYPE_MARKET ||
                        comboBox_Price_Type.Text == Constants.TRADE_ORDERTYPE_STOPMARKET)//市价单-要从行情区取
                    {
                        tradePrice = heyue.currPrice;
                        if (Utils.isNull(tradePrice))
                        {
                            if (buySaleMark == Constants.TRADE_BUYSALE_BUY)
                            {
                                tradePrice = Utils.getMarketHideData(heyue.salePrice);
                            }
                            else
                            {
                                tradePrice = Utils.getMarketHideData(heyue.buyPrice);
                            }

                            if (Utils.isNull(tradePrice))
                            {
                                tradePrice = Utils.getMarketHideData(heyue.oldTradePrice);
                            }
                        }
                    }
                }
                // Reached from both branches; an empty price here means neither the text box nor
                // any quote fallback gave a value.
                if (Utils.isNull(tradePrice))
                {
                    return;
                }
                tradePriceDec = 0;
                // The string must parse as a non-zero decimal. Example: "3520.5" goes on, while
                // "0" or "abc" returns at once. Only the check uses tradePriceDec; the original
                // string is passed on.
                if (!decimal.TryParse(tradePrice, out tradePriceDec) || tradePriceDec == 0)
                {
                    return;
                }

                // Inner-contract exchanges are skipped unless InnerTradeFlag is set, so no limit
                // is shown for them in that state.
                if (Utils.isInnerContractNew(jiaoyisuo_code) && !InnerTradeFlag)
                {
                    return;
                }

                // Both directions are computed with the same price string, so the buy and sale
                // limits always refer to one price even though only one direction is selected.
                calMaxBuyOrderNumber = calMaxOrderNumber(jiaoyisuo_code, heyue_code, Constants.TRADE_BUYSALE_BUY, tradePrice);
                calMaxSaleOrderNumber = calMaxOrderNumber(jiaoyisuo_code, heyue_code, Constants.TRADE_BUYSALE_SALE, tradePrice);

                // Both results are handed over together; the display step receives a buy and a
                // sale value on every call that gets this far.
                displayMaxOrderNumber(calMaxBuyOrderNumber, calMaxSaleOrderNumber);
            }
            catch (Exception ex)
            {
                // Any exception in the lookups or the calculation is passed to logException and
                // the displayed values are left as they were.
                logException(ex);
            }
        }

        /// <summary>
        /// Shared by the quantity box's keyboard-focus and mouse-capture handlers. SelectAll marks
        /// the whole text whether or not the box already has focus; exceptions are logged under the
        /// tag "weituo_shuliang_focus".
        /// </summary>
        private void weituo_ShuLiang_Focus(System.Windows.Controls.TextBox txt)
        {
            try
            {
                if (txt.IsFocused)
                {
                }

                txt.SelectAll();
            }
            catch (Exception eee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, eee.TargetSite + eee.Message + eee.StackTrace + eee.ToString(), "weituo_shuliang_focus");
            }
        }

        /// <summary>
        /// Double-click cycles the direction box: empty to TRADE_BUYSALE_BUY (red), buy to
        /// TRADE_BUYSALE_SALE (green), sale back to buy (red). Any other text matches no branch and
        /// stays as it is.
        /// </summary>
        private void textBox_MaiMai_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (textBox_MaiMai.Text.Equals(""))
            {
                textBox_MaiMai.Text = Constants.TRADE_BUYSALE_BUY;
                textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Red;
            }
            else if (textBox_MaiMai.Text.Equals(Constants.TRADE_BUYSALE_BUY))
            {
                textBox_MaiMai.Text = Constants.TRADE_BUYSALE_SALE;
                textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Green;
            }
            else if (textBox_MaiMai.Text.Equals(Constants.TRADE_BUYSALE_SALE))
            {
                textBox_MaiMai.Text = Constants.TRADE_BUYSALE_BUY;
                textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Red;
            }
        }

        /// <summary>
        /// Double-click cycles the open/close box through TRADE_KAIPING_KAICANG (red),
        /// TRADE_KAIPING_PINGCANG (green), TRADE_KAIPING_PINGJIN (green) and back to KAICANG; an
        /// empty box starts at KAICANG. Text matching none of these is left unchanged.
        /// </summary>
        private void textBox_KaiPing_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (textBox_KaiPing.Text.Equals(""))
            {
                textBox_KaiPing.Text = Constants.TRADE_KAIPING_KAICANG;
                textBox_KaiPing.Foreground = System.Windows.Media.Brushes.Red;
            }
            else if (textBox_KaiPing.Text.Equals(Constants.TRADE_KAIPING_KAICANG))
            {
                textBox_KaiPing.Text = Constants.TRADE_KAIPING_PINGCANG;
                textBox_KaiPing.Foreground = System.Windows.Media.Brushes.Green;
            }
            else if (textBox_KaiPing.Text.Equals(Constants.TRADE_KAIPING_PINGCANG))
            {
                textBox_KaiPing.Text = Constants.TRADE_KAIPING_PINGJIN;
                textBox_KaiPing.Foreground = System.Windows.Media.Brushes.Green;
            }
            else if (textBox_KaiPing.Text.Equals(Constants.TRADE_KAIPING_PINGJIN))
            {
                textBox_KaiPing.Text = Constants.TRADE_KAIPING_KAICANG;
                textBox_KaiPing.Foreground = System.Windows.Media.Brushes.Red;
            }
        }

        ////委托输入区
        private void textBox_HeYue_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        #region "tab页签2个正常页的获取焦点处理和相关数据展现"
        /// <summary>
        /// Focus on the position-total tab passes index 0 to changeTabChiChangFontDisplay, which
        /// receives the position of the active tab.
        /// </summary>
        private void tabItem_ChiCang_Total_GotFocus(object sender, RoutedEventArgs e)
        {
            changeTabChiChangFontDisplay(0);
        }

        #endregion  tab页签2个正常页的获取焦点处理和相关数据展现
        #region "tab页签4个页的获取焦点处理和相关数据展现"

        /// <summary>
        /// The three quote tabs pass fixed indexes to changeTabHangQingFontDisplay: 2 for this tab,
        /// 1 for tabItem_ZuHe and 0 for tabItem_QiHuoZuHe; a new tab would need its own index here.
        /// </summary>
        private void tabItem_QiHuo_GotFocus(object sender, RoutedEventArgs e)
        {
            changeTabHangQingFontDisplay(2);
        }

        private void tabItem_ZuHe_GotFocus(object sender, RoutedEventArgs e)
        {
            changeTabHangQingFontDisplay(1);
        }

        private void tabItem_QiHuoZuHe_GotFocus(object sender, RoutedEventArgs e)
        {
            changeTabHangQingFontDisplay(0);
        }

        #endregion  tab页签4个页的获取焦点处理和相关数据展现

        //成交记录
        #region "datagridrow的ChengJiao相关的选中及双击事件"

        //ChengJiao

        private void DataGridRow_ChengJiao_Total_Selected(object sender, RoutedEventArgs e)
        {
            // Row lookup used by every grid handler below: take the grid's CurrentItem, and if
            // that is null or of another type, fall back to Items[SelectedIndex] when an index is
            // selected (-1 means none). Example: with no current cell but row 2 selected, Items[2]
            // is used.
            try
            {
                ChengJiaoInfo item = dataGrid_ChengJiao.CurrentItem as ChengJiaoInfo;
                if (item == null && dataGrid_ChengJiao.SelectedIndex != -1)
                {
                    item = dataGrid_ChengJiao.Items[dataGrid_ChengJiao.SelectedIndex] as ChengJiaoInfo;
                }

                // A row counts only when it is non-null and its code is non-empty; the trade-grid
                // handlers do no further work after this check.
                if (item != null && Utils.isNull(item.code) == false)
                {
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void DataGridRow_ChengJiao_Total_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The selected handler reads only dataGrid_ChengJiao, never its sender or event
                // arguments, so the double-click handler can call it with null for both.
                DataGridRow_ChengJiao_Total_Selected(null, null);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //ChengJiao_SubTotal

        private void DataGridRow_ChengJiao_SubTotal_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same CurrentItem-then-SelectedIndex lookup, on the subtotal trade grid.
                ChengJiaoInfo item = dataGrid_ChengJiao_SubTotal.CurrentItem as ChengJiaoInfo;
                if (item == null && dataGrid_ChengJiao_SubTotal.SelectedIndex != -1)
                {
                    item = dataGrid_ChengJiao_SubTotal.Items[dataGrid_ChengJiao_SubTotal.SelectedIndex] as ChengJiaoInfo;
                }

                if (item != null && Utils.isNull(item.code) == false)
                {
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void DataGridRow_ChengJiao_SubTotal_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Passes nulls for the same reason as the total grid: the subtotal handler reads
                // only its own grid.
                DataGridRow_ChengJiao_SubTotal_Selected(null, null);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //ChengJiao_Detail

        private void DataGridRow_ChengJiao_Detail_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same lookup on the detail trade grid, cast to ChengJiaoDetailInfo; rows of
                // another type come out null and are skipped.
                ChengJiaoDetailInfo item = dataGrid_ChengJiao_Detail.CurrentItem as ChengJiaoDetailInfo;
                if (item == null && dataGrid_ChengJiao_Detail.SelectedIndex != -1)
                {
                    item = dataGrid_ChengJiao_Detail.Items[dataGrid_ChengJiao_Detail.SelectedIndex] as ChengJiaoDetailInfo;
                }

                if (item != null && Utils.isNull(item.code) == false)
                {
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void DataGridRow_ChengJiao_Detail_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_ChengJiao_Detail_Selected(null, null);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //ChengJiao_Self

        private void DataGridRow_ChengJiao_Self_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same lookup on the grid of the account's own trades, typed as ChengJiaoSelfInfo.
                ChengJiaoSelfInfo item = dataGrid_ChengJiao_Self.CurrentItem as ChengJiaoSelfInfo;
                if (item == null && dataGrid_ChengJiao_Self.SelectedIndex != -1)
                {
                    item = dataGrid_ChengJiao_Self.Items[dataGrid_ChengJiao_Self.SelectedIndex] as ChengJiaoSelfInfo;
                }

                if (item != null && Utils.isNull(item.code) == false)
                {
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void DataGridRow_ChengJiao_Self_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_ChengJiao_Self_Selected(null, null);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }


        #endregion  datagridrow的ChengJiao相关的选中及双击事件

        #region "datagridrow的GuaDan相关的选中及双击事件"

        //GuaDan

        private void DataGridRow_GuaDan_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                // The exception goes to a new ZDException together with modalName, className, the
                // method name, the level and exceptionMsgLog; the instance is not kept or
                // rethrown.
                ZDException std = new ZDException(ex, this.modalName, this.className,
                    "DataGridRow_GuaDan_Selected", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }

        private void DataGridRow_GuaDan_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // A single click on a pending order moves the quote grid to that order's contract,
                // using both code and exchange code, so the same code on another exchange is not
                // picked.
                GuaDanInfo item = dataGrid_GuaDan.CurrentItem as GuaDanInfo;
                if (item == null && dataGrid_GuaDan.SelectedIndex != -1)
                {
                    item = dataGrid_GuaDan.Items[dataGrid_GuaDan.SelectedIndex] as GuaDanInfo;
                }

                if (item != null && Utils.isNull(item.code) == false)
                {
                    selectHangQingRowByCode(item.code, item.jiaoyisuo_code);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void DataGridRow_GuaDan_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Double-click uses the same row lookup as the single click and starts with the
                // same quote-grid selection before choosing an action.
                GuaDanInfo item = dataGrid_GuaDan.CurrentItem as GuaDanInfo;
                if (item == null && dataGrid_GuaDan.SelectedIndex != -1)
                {
                    item = dataGrid_GuaDan.Items[dataGrid_GuaDan.SelectedIndex] as GuaDanInfo;
                }

                if (item != null && Utils.isNull(item.code) == false)
                {
                    selectHangQingRowByCode(item.code, item.jiaoyisuo_code);
                    // Cancel path: taken only when the double-click-cancel flag is FLAG_ON and the
                    // order status is TRADE_STATUS_YIPAIDUI or TRADE_STATUS_BUFEN. When the flag
                    // is on but the status is different, the else-if below is tested instead.
                    if (xiadanInfo.Normal_DoubleClick_Cancel_WeiTuo_Flag.Equals(Constants.FLAG_ON) &&
                        (item.status == Constants.TRADE_STATUS_YIPAIDUI || item.status == Constants.TRADE_STATUS_BUFEN))
                    {
                        // isCanMakeOrder is checked for the order's exchange first; when it
                        // returns false nothing is cancelled and no prompt is shown.
                        if (isCanMakeOrder(item.jiaoyisuo_code, true) == false)
                        {
                            return;
                        }
                        // With Normal_Auto_Update_Flag equal to "1", an OK/Cancel box asks for
                        // confirmation and only OK cancels; any other value cancels right away.
                        if (xiadanInfo.Normal_Auto_Update_Flag == "1")
                        {
                            if (System.Windows.Forms.MessageBox.Show("您确定要撤单吗？", "撤单提示", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                            {
                                // The cancel routine takes a WeiTuoInfo, so the pending-order row
                                // is converted with changeGuaDanToWeiTuo first.
                                WeiTuoInfo weituoItem = changeGuaDanToWeiTuo(item);
                                cancel_one_weituo_data(weituoItem);
                            }
                        }
                        else
                        {
                            WeiTuoInfo weituoItem = changeGuaDanToWeiTuo(item);
                            cancel_one_weituo_data(weituoItem);
                        }
                    }
                    else if (xiadanInfo.Normal_Auto_Fit_PingCang_Flag.Equals(Constants.FLAG_ON))
                    {
                        // Modify path: with Normal_Auto_Fit_PingCang_Flag on, the double-click
                        // runs the modify-order menu handler, passing null sender and arguments.
                        this.MenuItem_DataGrid_ModifyOrderGuaDan_Click(null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //PingCang

        private void DataGridRow_PingCang_Selected(object sender, RoutedEventArgs e)
        {
            
        }

        #endregion  datagridrow的GuaDan相关的选中及双击事件

        #region "datagridrow的ChiCang相关的选中及双击事件"

        //ChiCang

        private void DataGridRow_ChiCang_Total_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // Single click on a position-total row, using the shared
                // CurrentItem-then-SelectedIndex lookup.
                ChiCangInfo item = dataGrid_ChiCang.CurrentItem as ChiCangInfo;
                if (item == null && dataGrid_ChiCang.SelectedIndex != -1)
                {
                    item = dataGrid_ChiCang.Items[dataGrid_ChiCang.SelectedIndex] as ChiCangInfo;
                }

                if (item != null && Utils.isNull(item.code) == false)
                {
                    // Filling the order form on a single click depends on
                    // Normal_Click_HangQingOrChiCang_AutoFill_Flag; with the flag off, a click
                    // only selects the row.
                    if (xiadanInfo.Normal_Click_HangQingOrChiCang_AutoFill_Flag.Equals(Constants.FLAG_ON))
                    {
                        filledChiCangOrderData(item);
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void DataGridRow_ChiCang_Total_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Double-click ignores the auto-fill flag: it always moves the quote grid to the
                // position's contract and then fills the order form from the position.
                ChiCangInfo item = dataGrid_ChiCang.CurrentItem as ChiCangInfo;
                if (item == null && dataGrid_ChiCang.SelectedIndex != -1)
                {
                    item = dataGrid_ChiCang.Items[dataGrid_ChiCang.SelectedIndex] as ChiCangInfo;
                }

                if (item != null && Utils.isNull(item.code) == false)
                {
                    // The quote row is selected before the form is filled, and both steps use the
                    // same contract and exchange.
                    selectHangQingRowByCode(item.code, item.jiaoyisuo_code);
                    filledChiCangOrderData(item);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        #region "datagridrow的GuaDanChiCang相关的选中及双击事件"

        //GuaDanChiCang

        private void DataGridRow_GuaDanChiCang_Total_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same single-click rule as the position-total grid, applied to the position
                // summary shown beside pending orders: fill the form only when the auto-fill flag
                // is on.
                ChiCangInfo item = dataGrid_GuaDan_ChiCangTotal.CurrentItem as ChiCangInfo;
                if (item == null && dataGrid_GuaDan_ChiCangTotal.SelectedIndex != -1)
                {
                    item = dataGrid_GuaDan_ChiCangTotal.Items[dataGrid_GuaDan_ChiCangTotal.SelectedIndex] as ChiCangInfo;
                }

                if (item != null && Utils.isNull(item.code) == false)
                {
                    if (xiadanInfo.Normal_Click_HangQingOrChiCang_AutoFill_Flag.Equals(Constants.FLAG_ON))
                    {
                        filledChiCangOrderData(item);
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void DataGridRow_GuaDanChiCang_Total_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Double-click on the pending-order position summary, like the main position grid,
                // always selects the quote row and fills the form.
                ChiCangInfo item = dataGrid_GuaDan_ChiCangTotal.CurrentItem as ChiCangInfo;
                if (item == null && dataGrid_GuaDan_ChiCangTotal.SelectedIndex != -1)
                {
                    item = dataGrid_GuaDan_ChiCangTotal.Items[dataGrid_GuaDan_ChiCangTotal.SelectedIndex] as ChiCangInfo;
                }

                if (item != null && Utils.isNull(item.code) == false)
                {
                    selectHangQingRowByCode(item.code, item.jiaoyisuo_code);
                    filledChiCangOrderData(item);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        #endregion  datagridrow的GuaDanChiCang相关的选中及双击事件


        //ChiCang_Detail

        private void DataGridRow_ChiCang_Detail_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // Position-detail rows use ChiCangDetailInfo; a single click does nothing beyond
                // the lookup and code check.
                ChiCangDetailInfo item = dataGrid_ChiCang_Detail.CurrentItem as ChiCangDetailInfo;
                if (item == null && dataGrid_ChiCang_Detail.SelectedIndex != -1)
                {
                    item = dataGrid_ChiCang_Detail.Items[dataGrid_ChiCang_Detail.SelectedIndex] as ChiCangDetailInfo;
                }

                if (item != null && Utils.isNull(item.code) == false)
                {
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void DataGridRow_ChiCang_Detail_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Double-click on a position-detail row only moves the quote grid to its contract;
                // the order form is not filled from detail rows.
                ChiCangDetailInfo item = dataGrid_ChiCang_Detail.CurrentItem as ChiCangDetailInfo;
                if (item == null && dataGrid_ChiCang_Detail.SelectedIndex != -1)
                {
                    item = dataGrid_ChiCang_Detail.Items[dataGrid_ChiCang_Detail.SelectedIndex] as ChiCangDetailInfo;
                }

                if (item != null && Utils.isNull(item.code) == false)
                {
                    selectHangQingRowByCode(item.code, item.jiaoyisuo_code);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        #endregion  datagridrow的ChiCang相关的选中及双击事件

        private void rootGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void button_Frush_YingKui_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Start and stop buttons hand over to startAutoGetCastData and stopAutoGetCastData, the
        /// pair that starts and stops automatic data fetching.
        /// </summary>
        private void button_Start_Click(object sender, RoutedEventArgs e)
        {
            startAutoGetCastData();
        }

        private void button_Stop_Click(object sender, RoutedEventArgs e)
        {
            stopAutoGetCastData();
        }

        private void button_FushReduce_Click(object sender, RoutedEventArgs e)
        {
            // Each click lowers frushHangQingTime by 100 and the matching add button raises it by
            // 100.
            frushHangQingTime = frushHangQingTime - 100;
        }

        private void button_FrushAdd_Click(object sender, RoutedEventArgs e)
        {
            frushHangQingTime = frushHangQingTime + 100;
        }


        // Create the OnPropertyChanged method to raise the event
        // 创建OnPropertyChanged方法来引发组件
        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local before the null check, so a handler removed
            // between the check and the call cannot turn the call into a null dereference.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void MenuItem_DataGrid_ChangeOrder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Change-order works only on an order-grid row whose status is
                // TRADE_STATUS_YIPAIDUI; other rows, or no selection, do nothing.
                WeiTuoInfo item = (dataGrid_WeiTuo.SelectedItem as WeiTuoInfo);
                if (item != null && item.status.Equals(Constants.TRADE_STATUS_YIPAIDUI))
                {
                    // The order is cancelled first, then the entry form is loaded with its
                    // contract, price, open/close value and quantity so it can be resubmitted.
                    cancel_order(item, false);

                    selectHangQingRowByCode(item.code, item.jiaoyisuo_code);
                    comboBox_Heyue.SelectedValue = item.code;
                    textBox_JiaGe.Text = item.tradePrice;
                    // The high and low price bounds come from the quote grid row at index
                    // currSelectedContract, read after selectHangQingRowByCode has been called for
                    // the order's contract.
                    textBox_JiaGe_high.Text = (dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem as StockInfo).maxAddPrice;
                    textBox_JiaGe_low.Text = (dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem as StockInfo).minReducePrice;
                    textBox_KaiPing.Text = item.addReduce;
                    textBox_ShuLiang.Text = item.tradeNumber;
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// Writes one header line and then one "header,DisplayIndex" line per column, in the
        /// Columns collection order, not display order. Example: a column with header "价格" shown
        /// third gives "价格,2". The header line uses a full-width comma while data lines use ASCII
        /// commas.
        /// </summary>
        private void saveDataGrid_ColumnOrder(System.Windows.Controls.DataGrid dataGrid, string configFile)
        {
            try
            {
                List<string> arraySaveContent = new List<string>();
                arraySaveContent.Add("列名，显示顺序");
                for (int i = 0; i < dataGrid.Columns.Count; i++)
                {
                    string columnContent = "";
                    // Header.ToString() throws on a column with no header, which ends up in the
                    // catch and the file is not written.
                    columnContent += dataGrid.Columns[i].Header.ToString();
                    columnContent += "," + dataGrid.Columns[i].DisplayIndex.ToString();
                    arraySaveContent.Add(columnContent);
                }
                Utils.saveFileContent_UTF8(configFile, arraySaveContent);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "savedatagrid_columnorder");
            }
        }

        /// <summary>
        /// WinForms counterpart of saveDataGrid_ColumnOrder: the same file layout, but HeaderText
        /// is used, so an empty header gives an empty name.
        /// </summary>
        private void saveDataGridView_ColumnOrder(DoubleBufferDataGridView dataGrid, string configFile)
        {
            try
            {
                List<string> arraySaveContent = new List<string>();
                arraySaveContent.Add("列名，显示顺序");
                for (int i = 0; i < dataGrid.Columns.Count; i++)
                {
                    string columnContent = "";
                    columnContent += dataGrid.Columns[i].HeaderText;
                    columnContent += "," + dataGrid.Columns[i].DisplayIndex.ToString();
                    arraySaveContent.Add(columnContent);
                }
                Utils.saveFileContent_UTF8(configFile, arraySaveContent);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "savedatagrid_columnorder");
            }
        }

        /// <summary>
        /// Same layout as the order file, with the rendered ActualWidth as a double. Example: a
        /// column drawn 85.5 wide gives "header,85.5", and the decimal separator follows the
        /// current culture.
        /// </summary>
        private void saveDataGrid_ColumnWidth(System.Windows.Controls.DataGrid dataGrid, string configFile)
        {
            try
            {
                List<string> arraySaveContent = new List<string>();
                arraySaveContent.Add("列名，宽度");
                for (int i = 0; i < dataGrid.Columns.Count; i++)
                {
                    string columnContent = "";
                    columnContent += dataGrid.Columns[i].Header.ToString();
                    columnContent += "," + dataGrid.Columns[i].ActualWidth.ToString();
                    arraySaveContent.Add(columnContent);
                }
                Utils.saveFileContent_UTF8(configFile, arraySaveContent);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "savedatagrid_columnwidth");
            }
        }

        /// <summary>
        /// The WinForms grid stores Width as an integer, so these lines carry whole numbers, for
        /// example "header,80", unlike the WPF version.
        /// </summary>
        private void saveDataGridView_ColumnWidth(DoubleBufferDataGridView dataGrid, string configFile)
        {
            try
            {
                List<string> arraySaveContent = new List<string>();
                arraySaveContent.Add("列名，宽度");
                for (int i = 0; i < dataGrid.Columns.Count; i++)
                {
                    string columnContent = "";
                    columnContent += dataGrid.Columns[i].HeaderText;
                    columnContent += "," + dataGrid.Columns[i].Width.ToString();
                    arraySaveContent.Add(columnContent);
                }
                Utils.saveFileContent_UTF8(configFile, arraySaveContent);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "savedatagrid_columnwidth");
            }
        }

        private void DataGridRow_HangQing_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (ColumnOrderAndWidthSetFlag_HangQing)
            {
            }
        }

        private void dataGrid_HangQing_ColumnDisplayIndexChanged(object sender, System.Windows.Controls.DataGridColumnEventArgs e)
        {
            if (ColumnOrderAndWidthSetFlag_HangQing)
            {
            }
        }

        private void DataGridRow_WeiTuo_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (ColumnOrderAndWidthSetFlag_WeiTuo)
            {
            }
        }

        private void dataGrid_WeiTuo_ColumnDisplayIndexChanged(object sender, System.Windows.Controls.DataGridColumnEventArgs e)
        {
            try
            {
                if (ColumnOrderAndWidthSetFlag_WeiTuo)
                {
                }
                // The rest of the handler needs the moved column, so a missing argument or column
                // stops it here.
                if (e == null || e.Column == null) return;
                var cell = e.Column;
                // weituoListRow holds the order grid's rows; each non-null one is searched for a
                // nested DataGrid named dataGrid_WeiTuoDetail.
                for (int i = 0; i < weituoListRow.Count; i++)
                {
                    var row = weituoListRow[i];
                    if (row != null)
                    {
                        var datagrid = FindVisualChildByName<System.Windows.Controls.DataGrid>(row, "dataGrid_WeiTuoDetail");
                        // Nested grids with no items are skipped even when they have columns, so
                        // an empty detail grid keeps its old column order.
                        if (datagrid != null && datagrid.Items.Count > 0)
                        {
                            for (int j = 0; j < datagrid.Columns.Count; j++)
                            {
                                // Columns are matched by header text, not position, and the loop
                                // stops at the first match. Example: the outer column with header
                                // "数量" moved to index 4 sets the same-header column of a
                                // six-column detail grid to index 4.
                                if (datagrid.Columns[j].Header.ToString() == cell.Header.ToString())
                                {
                                    // DisplayIndex is copied as a number; an index beyond the
                                    // nested grid's column count is not copied.
                                    if (cell.DisplayIndex < datagrid.Columns.Count)
                                    {
                                        datagrid.Columns[j].DisplayIndex = cell.DisplayIndex;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Errors while walking rows or setting indexes go to logException; rows already
                // updated keep their new order.
                logException(exp);
            }
        }

        private void DataGridRow_GuaDan_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (ColumnOrderAndWidthSetFlag_GuaDan)
            {
            }
        }

        private void dataGrid_GuaDan_ColumnDisplayIndexChanged(object sender, System.Windows.Controls.DataGridColumnEventArgs e)
        {
            if (ColumnOrderAndWidthSetFlag_GuaDan)
            {
            }
        }

        private void DataGridRow_ChengJiao_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (ColumnOrderAndWidthSetFlag_ChengJiao)
            {
            }
        }
    }
}
