/*
 * Handles one-click liquidation and keyboard navigation for the order-entry panels of the main
 * window. do_QingCang first cancels every queued or partly filled order in WeiTuoDataList and
 * records each one in qingcangCancelList. It then builds one closing order per row of
 * ChiCangDataList into qingcangList, and sends those orders only when nothing had to be cancelled;
 * qingcangStartFlag refuses a second start while it runs. changeXiaDanFocus is the key dispatcher:
 * depending on the Tab-equivalence settings in xiadanInfo it either calls setXiaDanFocus to move
 * focus along a fixed field order, edits the focused field in place, or falls back to
 * changeXiaDanHeYue to step the quote grid selection. Both panel layouts are handled, chosen by
 * whether StackPanel_Order2 is visible, and the two connection checks test the front server status
 * before an order goes out.
 */
using CommonClassLib;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// 下单处理类
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 一键清仓
        /// </summary>
        private void do_QingCang()
        {
            // Every path below, including the early returns and a caught exception, passes through
            // the finally block, which clears qingcangStartFlag.
            try
            {
                // A set flag means a liquidation is already in progress, so the user gets a
                // message box and nothing is cancelled or sent.
                if (qingcangStartFlag)
                {
                    System.Windows.Forms.MessageBox.Show("请不要连续按一键清仓键,或者还有清仓单没有成交或撤单！", "一键清仓失败提示信息",
                        System.Windows.Forms.MessageBoxButtons.OK);
                    return;
                }
                // Set before any cancel or order request goes out, so a second call made while
                // this one runs takes the branch above.
                qingcangStartFlag = true;


                //1.撤掉所有挂单
                lock (qingcangCancelList)
                {
                    // The list is emptied under its lock so that it holds only the orders
                    // cancelled by this run.
                    qingcangCancelList.Clear();
                }
                // The count is read once, so the loop covers the orders present when cancelling
                // starts.
                int ddl = WeiTuoDataList.Count;
                for (int i = 0; i < ddl; i++)
                {
                    WeiTuoInfo u = WeiTuoDataList[i];
                    // Only orders in the queued status or the partly filled status are cancelled;
                    // filled, cancelled or requested orders are left alone.
                    if (u.status.Equals(Constants.TRADE_STATUS_YIPAIDUI) || u.status.Equals(Constants.TRADE_STATUS_BUFEN))
                    {
                        // If the exchange does not accept orders right now, the method stops at
                        // once; orders already cancelled stay in qingcangCancelList and no closing
                        // order is built.
                        if (!isCanMakeOrder(u.jiaoyisuo_code, true))
                        {
                            return;
                        }
                        // The second argument is true here and in isCanMakeOrder above, matching
                        // the liquidation calls elsewhere in this method.
                        cancelSelectedWeiTuoData(u, true);//撤销此委托单
                        lock (qingcangCancelList)
                        {
                            // Each cancelled order is recorded so that step 3 can tell whether any
                            // cancellation is outstanding.
                            qingcangCancelList.Add(u);
                        }
                    }
                }

                //2.挂一键清仓单(意义：下单的最大可能性价格[可以查看下单时的价格提示]，涨停价/跌停价)
                if (ChiCangDataList.Count == 0)
                {
                    // With no positions, the flag is cleared only when nothing was cancelled
                    // either; the finally block clears it on return in both cases.
                    if (qingcangCancelList.Count == 0)
                    {
                        qingcangStartFlag = false;
                    }
                    return;
                }
                lock (qingcangList)
                {
                    // Cleared under its lock so that qingcangList holds only the closing orders
                    // built in this run.
                    qingcangList.Clear();
                }
                // The configured quick-liquidation price type and beyond-number are read here; the
                // orders below set their own price type "2" and a price taken from the hold
                // average.
                string priceType = xiadanInfo.Others_Quick_QingCang_Price_Type;
                string beyondNumber = xiadanInfo.Others_Quick_QingCang_Beyond_Number;
                // Counts closing orders actually built; rows skipped for missing market data do
                // not count.
                int countXiadan = 0;
                for (int i = 0; i < ChiCangDataList.Count; i++)
                {
                    // qingcangLocalNo is reset once, on the first position, before any closing
                    // order of this run is built.
                    if (i == 0)
                    {
                        qingcangLocalNo = "";
                    }

                    // As in step 1, a refused exchange ends the whole run, leaving orders built so
                    // far unsent.
                    if (!isCanMakeOrder(ChiCangDataList[i].jiaoyisuo_code, true))
                    {
                        return;
                    }
                    // Each position row yields exactly one closing order that copies the contract
                    // code, exchange and trade address of the row.
                    WeiTuoInfo w = new WeiTuoInfo();
                    w.code = ChiCangDataList[i].code;
                    w.jiaoyisuo_code = ChiCangDataList[i].jiaoyisuo_code;

                    w.tradeAddress = ChiCangDataList[i].tradeAddress;
                    //注意：先判断有无多仓，再判断有无空仓；单双向持仓均只有一个多仓、一个空仓
                    w.fillType = "1";
                    // The order is marked as closing, not opening, so it reduces the existing
                    // position.
                    w.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                    string latestHoldAdvPrice = "0";
                    string buyPrice = "0", salePrice = "0", currPrice = "0";
                    string tProductType = "";
                    // A row holding long contracts is closed by selling the whole long quantity at
                    // the long average price; otherwise it is closed by buying the short quantity
                    // at the short average price. For example, totalHoldBuyNumber "3" gives a sale
                    // order of 3, and any short quantity on the same row is not closed by this
                    // order.
                    if (Utils.PaseInt(ChiCangDataList[i].totalHoldBuyNumber) > 0)
                    {
                        w.buySale = Constants.TRADE_BUYSALE_SALE;
                        w.tradeNumber = ChiCangDataList[i].totalHoldBuyNumber;
                        latestHoldAdvPrice = ChiCangDataList[i].totalHoldBuyAdvPrice;
                    }
                    else
                    {
                        w.buySale = Constants.TRADE_BUYSALE_BUY;
                        w.tradeNumber = ChiCangDataList[i].totalHoldSaleNumber;
                        latestHoldAdvPrice = ChiCangDataList[i].totalHoldSaleAdvPrice;
                    }
                    // The font colour follows the buy or sale direction just chosen.
                    w.cellFontColor2 = Utils.getBuySaleFontColor(w.buySale);

                    // Market data supplies the decimal length used to format every price field of
                    // the order.
                    StockInfo st = getStockInfoByCode(w.code);//获得行情信息
                    // Without market data the row is logged and skipped; its order is neither
                    // built nor counted, and its stop settings flag is left unchanged.
                    if (st == null)
                    {
                        exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "do_QingCang: no market data for " + w.code);
                        continue;
                    }

                    // Flag "1" blocks the stop-profit and stop-loss buttons for this position
                    // while the closing order is outstanding.
                    ChiCangDataList[i].zhisunZhiyingFlag = "1";//下完一键清仓单后，先不让点击止盈设置与设置止盈止损按钮，直到当前股票下单成功后 会修改为0

                    if (st != null && !Utils.isNull(st.code))
                    {
                        // Any cached latest position on the quote is dropped, so it is not reused
                        // once this position is being closed.
                        if (st.latestChiCang != null)
                        {
                            st.latestChiCang = null;
                        }
                        // The bid, ask and last prices and the product type are copied into
                        // locals; the order fields below do not read them.
                        buyPrice = st.buyPrice;
                        salePrice = st.salePrice;
                        currPrice = st.currPrice;
                        tProductType = st.productType;
                    }
                    w.priceType = "2";
                    // The order type is derived from price type "2" by Utils.getOrderTypeByCd.
                    w.orderType = Utils.getOrderTypeByCd(w.priceType);
                    // The limit price is the average hold price rounded to the instrument's
                    // decimal length, for example "1234.567" with dotLength 2 formatted by
                    // getFormatMoney_DotLenOld.
                    w.tradePrice = Utils.getFormatMoney_DotLenOld(latestHoldAdvPrice, st.dotLength); ;
                    // New orders start in the requested status with zero filled quantity and no
                    // trigger, stop prices or fee.
                    w.status = Constants.TRADE_STATUS_YIQINGQIU;
                    w.cellFontColor = System.Windows.Media.Brushes.Blue;
                    w.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                    w.validDate = Constants.VALIDATE_TODAY;
                    w.okNumber = "0";
                    w.cellFontColor4 = this.other_brush_font_data;
                    w.code2 = "";
                    w.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", st.dotLength);
                    w.toubao = xiadanInfo.Normal_WeiTuo_Type;
                    w.reduceType = "";
                    w.triggerMethod = "无";
                    w.triggerCondition = "无";
                    w.triggerPrice = Utils.getFormatMoney_DotLenOld("0", st.dotLength);
                    // The current user is recorded as the placing user; the cancel user and cancel
                    // time stay empty.
                    w.xiadanUser = this.currentUser;
                    w.chedanUser = "";
                    w.chedanTime = "";
                    w.stopAddPrice = "0";
                    w.stopReducePrice = "0";
                    w.shouxufei = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);
                    // Header and data colours come from the window's current "other" brushes, so
                    // the new row matches the existing grid style.
                    w.headerFontColor = this.other_brush_font_header;
                    w.headerBackColor = this.other_brush_back_header;
                    w.dataFontColor = this.other_brush_font_data;
                    w.dataBackColor = other_brush_back_data;
                    lock (qingcangList)
                    {
                        // Added under the lock because qingcangList is shared with other code of
                        // this class.
                        qingcangList.Add(w);
                    }
                    // Incremented only after the order is added, so countXiadan equals the number
                    // of orders built in this run.
                    countXiadan++;
                }


                //3.下清仓单
                if (qingcangCancelList.Count == 0)
                {
                    // Orders are sent straight away only when step 1 cancelled nothing; otherwise
                    // the built orders stay in qingcangList and are not sent here.
                    for (int i = 0; i < qingcangList.Count; i++)
                    {
                        // Market data is looked up again per order, because
                        // sendOrderRequestMessage takes it as a parameter.
                        WeiTuoInfo w = qingcangList[i];
                        StockInfo s = getStockInfoByCode(w.code);
                        sendOrderRequestMessage(w, s, true, false, 0);
                    }
                }
                // No order was built (every row lacked market data), so nothing is pending and the
                // flag is cleared.
                if (countXiadan == 0)
                {
                    qingcangStartFlag = false;
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged; cancellations or orders already sent before the
                // failure are not rolled back.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace
                    + ex.ToString());
            }
            finally
            {
                // Runs on every exit, so the flag is false whenever this method returns.
                qingcangStartFlag = false;
            }
        }

        /// <summary>
        /// 设置下单键盘的焦点转移
        /// </summary>
        /// <param name="type"></param>
        private void setXiaDanFocus(string type)
        {
            // Moves focus one field forward or back through the order entry form; any other type
            // value, or a focused control not named below, changes nothing.
            try
            {
                // The two panels have the same field order but separate controls, and the visible
                // panel decides which set is used.
                if (StackPanel_Order2.Visibility == Visibility.Visible)
                {
                    // Backward order: Validate → Condition_Price (if enabled) → ShuLiang → JiaGe
                    // (if enabled) → Price_Type → KaiPing (if enabled) → MaiMai. The exchange,
                    // commodity and contract boxes are not reached going backward.
                    if (type.Equals("Left") || type.Equals("Up"))
                    {
                        if (comboBox_KaiPing2.IsFocused)
                        {
                            // MaiMai is the first field reached backward, so focus stops there.
                            textBox_MaiMai2.Focus();
                        }
                        else if (comboBox_Price_Type2.IsFocused)
                        {
                            // A disabled open/close box is skipped, going straight to the buy/sale
                            // box.
                            if (comboBox_KaiPing2.IsEnabled)
                            {
                                comboBox_KaiPing2.Focus();
                            }
                            else
                            {
                                textBox_MaiMai2.Focus();
                            }
                        }
                        else if (textBox_JiaGe2.IsFocused)
                        {
                            comboBox_Price_Type2.Focus();
                        }
                        else if (textBox_ShuLiang2.IsFocused)
                        {
                            // When the price box is disabled, focus jumps back over it to the
                            // price type box.
                            if (!textBox_JiaGe2.IsEnabled)
                            {
                                comboBox_Price_Type2.Focus();
                            }
                            else
                            {
                                textBox_JiaGe2.Focus();
                            }
                        }
                        else if (textBox_Condition_Price2.IsFocused)
                        {
                            textBox_ShuLiang2.Focus();
                        }
                        else if (comboBox_Validate2.IsFocused)
                        {
                            // A disabled condition price box is skipped back to the quantity box.
                            if (!textBox_Condition_Price2.IsEnabled)
                            {
                                textBox_ShuLiang2.Focus();
                            }
                            else
                            {
                                textBox_Condition_Price2.Focus();
                            }
                        }
                        else if (button_JiaoYi_Confirm2.IsFocused && xiadanInfo.Normal_Order_ConfirmButton_Flag == "1")
                        {
                            comboBox_Validate2.Focus();
                        }


                    }
                    else if (type.Equals("Right") || type.Equals("Down") || type.Equals("Tab"))
                    {
                        if (comboBox_Jiaoyisuo2.IsFocused)
                        {
                            comboBox_Commodity2.Focus();
                        }
                        else if (comboBox_Commodity2.IsFocused)
                        {
                            comboBox_Heyue2.Focus();
                        }
                        else if (comboBox_Heyue2.IsFocused)
                        {
                            textBox_MaiMai2.Focus();
                        }
                        else if (textBox_MaiMai2.IsFocused)
                        {
                            if (comboBox_KaiPing2.IsEnabled)
                            {
                                comboBox_KaiPing2.Focus();
                            }
                            else
                            {
                                comboBox_Price_Type2.Focus();
                            }
                        }
                        else if (comboBox_KaiPing2.IsFocused)
                        {
                            comboBox_Price_Type2.Focus();
                        }
                        else if (comboBox_Price_Type2.IsFocused)
                        {
                            // A disabled price box is skipped, so focus goes from the price type
                            // box straight to the quantity box.
                            if (!textBox_JiaGe2.IsEnabled)
                            {
                                textBox_ShuLiang2.Focus();
                            }
                            else
                            {
                                textBox_JiaGe2.Focus();
                            }
                        }
                        else if (textBox_JiaGe2.IsFocused)
                        {
                            textBox_ShuLiang2.Focus();
                        }
                        else if (textBox_ShuLiang2.IsFocused)
                        {
                            // A disabled condition price box is skipped, sending focus from
                            // quantity to validity.
                            if (!textBox_Condition_Price2.IsEnabled)
                            {
                                comboBox_Validate2.Focus();
                            }
                            else
                            {
                                textBox_Condition_Price2.Focus();
                            }
                        }
                        else if (textBox_Condition_Price2.IsFocused)
                        {
                            comboBox_Validate2.Focus();
                        }
                        else if (comboBox_Validate2.IsFocused)
                        {
                            // Without a confirm button, focus lands on the buy or sale image that
                            // matches the direction shown in the buy/sale box; any other text
                            // leaves focus where it is.
                            if (xiadanInfo.Normal_Order_ConfirmButton_Flag == "1")
                            {
                                button_JiaoYi_Confirm2.Focus();
                            }
                            else
                            {
                                if (textBox_MaiMai2.Text == Constants.TRADE_BUYSALE_BUY)
                                {
                                    image_Buy2.Focus();
                                }
                                else if (textBox_MaiMai2.Text == Constants.TRADE_BUYSALE_SALE)
                                {
                                    image_Sale2.Focus();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Same backward order as above, applied to the controls of the first panel.
                    if (type.Equals("Left") || type.Equals("Up"))
                    {
                        if (comboBox_KaiPing.IsFocused)
                        {
                            textBox_MaiMai.Focus();
                        }
                        else if (comboBox_Price_Type.IsFocused)
                        {
                            if (comboBox_KaiPing.IsEnabled)
                            {
                                comboBox_KaiPing.Focus();
                            }
                            else
                            {
                                textBox_MaiMai.Focus();
                            }
                        }
                        else if (textBox_JiaGe.IsFocused)
                        {
                            comboBox_Price_Type.Focus();
                        }
                        else if (textBox_ShuLiang.IsFocused)
                        {
                            if (!textBox_JiaGe.IsEnabled)
                            {
                                comboBox_Price_Type.Focus();
                            }
                            else
                            {
                                textBox_JiaGe.Focus();
                            }
                        }
                        else if (textBox_Condition_Price.IsFocused)
                        {
                            textBox_ShuLiang.Focus();
                        }
                        else if (comboBox_Validate.IsFocused)
                        {
                            if (!textBox_Condition_Price.IsEnabled)
                            {
                                textBox_ShuLiang.Focus();
                            }
                            else
                            {
                                textBox_Condition_Price.Focus();
                            }
                        }
                        else if (button_JiaoYi_Confirm.IsFocused && xiadanInfo.Normal_Order_ConfirmButton_Flag == "1")
                        {
                            comboBox_Validate.Focus();
                        }


                    }
                    else if (type.Equals("Right") || type.Equals("Down") || type.Equals("Tab"))
                    {
                        if (comboBox_Jiaoyisuo.IsFocused)
                        {
                            comboBox_Commodity.Focus();
                        }
                        else if (comboBox_Commodity.IsFocused)
                        {
                            comboBox_Heyue.Focus();
                        }
                        else if (comboBox_Heyue.IsFocused)
                        {
                            textBox_MaiMai.Focus();
                        }
                        else if (textBox_MaiMai.IsFocused)
                        {
                            if (comboBox_KaiPing.IsEnabled)
                            {
                                comboBox_KaiPing.Focus();
                            }
                            else
                            {
                                comboBox_Price_Type.Focus();
                            }
                        }
                        else if (comboBox_KaiPing.IsFocused)
                        {
                            comboBox_Price_Type.Focus();
                        }
                        else if (comboBox_Price_Type.IsFocused)
                        {
                            if (!textBox_JiaGe.IsEnabled)
                            {
                                textBox_ShuLiang.Focus();
                            }
                            else
                            {
                                textBox_JiaGe.Focus();
                            }
                        }
                        else if (textBox_JiaGe.IsFocused)
                        {
                            textBox_ShuLiang.Focus();
                        }
                        else if (textBox_ShuLiang.IsFocused)
                        {
                            if (!textBox_Condition_Price.IsEnabled)
                            {
                                comboBox_Validate.Focus();
                            }
                            else
                            {
                                textBox_Condition_Price.Focus();
                            }
                        }
                        else if (textBox_Condition_Price.IsFocused)
                        {
                            comboBox_Validate.Focus();
                        }
                        else if (comboBox_Validate.IsFocused)
                        {
                            if (xiadanInfo.Normal_Order_ConfirmButton_Flag == "1")
                            {
                                button_JiaoYi_Confirm.Focus();
                            }
                            else
                            {
                                // The buy/sale box text chooses the group box; text that is
                                // neither buy nor sale moves nothing.
                                if (textBox_MaiMai.Text == Constants.TRADE_BUYSALE_BUY)
                                {
                                    GroupBox_Order_Buy.Focus();
                                }
                                else if (textBox_MaiMai.Text == Constants.TRADE_BUYSALE_SALE)
                                {
                                    GroupBox_Order_Sale.Focus();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed Focus call or comparison is logged under "setxiadanfocus" and focus
                // stays where it was.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace
                    + ex.ToString(), "setxiadanfocus");
            }
        }

        /// <summary>
        /// Moves the quote grid selection to the nearest row above or below currSelectedContract
        /// whose StockInfo has a code, then loads that row's exchange, commodity and contract into
        /// the first panel's combo boxes.
        /// </summary>
        private void changeXiaDanHeYue(string type)
        {
            try
            {
                // A negative index means no contract is selected, so there is nothing to move
                // from.
                if (this.currSelectedContract < 0)
                {
                    return;
                }
                if (type.Equals("Up"))
                {
                    // At row 0 there is no row above, so Up does nothing.
                    if (currSelectedContract > 0)
                    {
                        // Rows whose code is null or empty are skipped; for example from row 5, if
                        // rows 4 and 3 have no code, row 2 is chosen.
                        for (int i = currSelectedContract - 1; i >= 0; i--)
                        {
                            if (!Utils.isNull((dataGrid_HangQing.Rows[i].DataBoundItem as StockInfo).code))
                            {
                                this.dataGrid_HangQing.Rows[i].Selected = true;
                                // The three combo boxes are set from exchange to commodity to
                                // contract; the values come from the same row.
                                comboBox_Jiaoyisuo.SelectedValue = (dataGrid_HangQing.Rows[i].DataBoundItem as StockInfo).jiaoyisuo;
                                comboBox_Commodity.SelectedValue = (dataGrid_HangQing.Rows[i].DataBoundItem as StockInfo).commodityNo;
                                comboBox_Heyue.SelectedValue = (dataGrid_HangQing.Rows[i].DataBoundItem as StockInfo).code;
                                // Only the first row with a code is used.
                                break;
                            }
                        }
                    }
                }
                else if (type.Equals("Down"))
                {
                    // On the last row Down does nothing, since there is no row below.
                    if (currSelectedContract < dataGrid_HangQing.Rows.Count - 1)
                    {
                        // Scans downward, skipping rows without a code; if none is found, the
                        // selection stays as it was.
                        for (int i = currSelectedContract + 1; i < dataGrid_HangQing.Rows.Count; i++)
                        {
                            if (!Utils.isNull((dataGrid_HangQing.Rows[i].DataBoundItem as StockInfo).code))
                            {
                                this.dataGrid_HangQing.Rows[i].Selected = true;
                                comboBox_Jiaoyisuo.SelectedValue = (dataGrid_HangQing.Rows[i].DataBoundItem as StockInfo).jiaoyisuo;
                                comboBox_Commodity.SelectedValue = (dataGrid_HangQing.Rows[i].DataBoundItem as StockInfo).commodityNo;
                                comboBox_Heyue.SelectedValue = (dataGrid_HangQing.Rows[i].DataBoundItem as StockInfo).code;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A row whose bound item is not a StockInfo makes the cast give null; the
                // resulting exception is logged here and the scan stops.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace
                       + ex.ToString(), "changexiadanheyue");
            }
        }

        /// <summary>
        /// Moves a WPF DataGrid selection one row up or down without wrapping; with no selection it
        /// does nothing.
        /// </summary>
        private void changeDataSelected(DataGrid dataGrid, string type)
        {
            try
            {
                if (dataGrid.SelectedIndex < 0)
                {
                    return;
                }
                if (type.Equals("Up"))
                {
                    // At index 0 Up does nothing; for example SelectedIndex 3 with Up becomes 2.
                    if (dataGrid.SelectedIndex > 0)
                    {
                        int i = dataGrid.SelectedIndex - 1;
                        // The current item is moved before the index is set, so the grid's current
                        // item and selected row end on the same row.
                        dataGrid.Items.MoveCurrentTo(dataGrid.Items[i]);//聚焦
                        dataGrid.SelectedIndex = i;//选中
                    }
                }
                else if (type.Equals("Down"))
                {
                    // Down stops at the last item, so with 10 items index 9 stays at 9.
                    if (dataGrid.SelectedIndex < dataGrid.Items.Count - 1)
                    {
                        int i = dataGrid.SelectedIndex + 1;
                        dataGrid.Items.MoveCurrentTo(dataGrid.Items[i]);//聚焦
                        dataGrid.SelectedIndex = i;//选中
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace
                       + ex.ToString(), "changedataselected");
            }
        }

        /// <summary>
        /// Handles an arrow or Tab key in the order panel: it moves focus, changes the focused
        /// field's value, or steps the quote selection.
        /// </summary>
        private void changeXiaDanFocus(string type)
        {
            try
            {
                // Tab always moves focus, whatever the settings.
                if (type.Equals("Tab"))
                {
                    setXiaDanFocus(type);
                }
                else if (type.Equals("Left") || type.Equals("Right"))
                {
                    // Left and Right move focus only when the setting makes them act like Tab;
                    // otherwise they are left to the text box.
                    if (xiadanInfo.Normal_LeftRight_Equal_Tab_Flag.Equals(Constants.FLAG_ON))
                    {
                        setXiaDanFocus(type);
                    }
                }
                // A separate if, not else-if; since type matches only one branch, a single key
                // still takes a single path.
                if (type.Equals("Up") || type.Equals("Down"))
                {
                    // With the Up/Down-as-Tab setting on, Up and Down move focus like Left and
                    // Right; otherwise they change the focused field's value.
                    if (xiadanInfo.Normal_UpDown_Equal_Tab_Flag.Equals(Constants.FLAG_ON))
                    {
                        setXiaDanFocus(type);
                    }
                    else
                    {
                        // The visible panel decides which set of controls is read and changed.
                        if (StackPanel_Order2.Visibility == Visibility.Visible)
                        {
                            // The exchange, commodity and contract boxes, like the open/close,
                            // price type and validity boxes below, keep their own arrow key
                            // handling, so their branches are empty.
                            if (comboBox_Jiaoyisuo2.IsFocused)
                            {
                            }
                            else if (comboBox_Commodity2.IsFocused)
                            {
                            }
                            else if (comboBox_Heyue2.IsFocused)
                            {
                            }
                            else if (textBox_MaiMai2.IsFocused)
                            {
                                //买卖状态切换
                                if (textBox_MaiMai2.Text == Constants.TRADE_BUYSALE_BUY)
                                {
                                    textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_SALE;
                                    textBox_MaiMai2.Foreground = (System.Windows.Media.Brush)System.Windows.Media.Brushes.Green;
                                }
                                else if (textBox_MaiMai2.Text == Constants.TRADE_BUYSALE_SALE)
                                {
                                    textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_BUY;
                                    textBox_MaiMai2.Foreground = (System.Windows.Media.Brush)System.Windows.Media.Brushes.Red;
                                }
                            }
                            else if (comboBox_KaiPing2.IsFocused)
                            {
                            }
                            else if (textBox_JiaGe2.IsFocused)
                            {
                                // The price step comes from the selected contract; without a
                                // contract or its market data the method returns with no change.
                                HeYueInfo heyue = comboBox_Heyue2.SelectedItem as HeYueInfo;
                                StockInfo st = heyue == null ? null : getStockInfoByCode(heyue.code);
                                if (heyue == null || st == null) return;
                                string step = heyue.minPriceChange;
                                // An empty price box uses the contract's fixed minimum change;
                                // otherwise the step is computed from the typed price and market
                                // data by Utils.getMinPriceChange.
                                if (!Utils.isNull(textBox_JiaGe2.Text))
                                {
                                    step = Utils.getMinPriceChange(textBox_JiaGe2.Text, st);
                                }
                                // Up lowers the scroll bar value by one and Down raises it; the
                                // box, bar and step are then handed to
                                // Utils.textBoxDoubleValueChange to update the price text.
                                if (type.Equals("Up"))
                                {
                                    scrollBar_JiaGe2.Value = scrollBar_JiaGe2.Value - 1;
                                    Utils.textBoxDoubleValueChange(textBox_JiaGe2, scrollBar_JiaGe2, Utils.PaseDecimal(step), true, st);
                                }
                                else if (type.Equals("Down"))
                                {
                                    scrollBar_JiaGe2.Value = scrollBar_JiaGe2.Value + 1;
                                    Utils.textBoxDoubleValueChange(textBox_JiaGe2, scrollBar_JiaGe2, Utils.PaseDecimal(step), true, st);
                                }
                                // After the change the box is passed to weiTuo_Price_Focus with
                                // the configured price position setting.
                                weiTuo_Price_Focus(textBox_JiaGe2, xiadanInfo.Normal_Price_Position);
                            }
                            else if (textBox_ShuLiang2.IsFocused)
                            {
                                // Quantity steps by 1, using the same scroll bar pattern as the
                                // price box.
                                if (type.Equals("Up"))
                                {
                                    scrollBar_ShuLiang2.Value = scrollBar_ShuLiang2.Value - 1;
                                    Utils.textBoxIntValueChange(textBox_ShuLiang2, scrollBar_ShuLiang2, 1, false);
                                }
                                else if (type.Equals("Down"))
                                {
                                    scrollBar_ShuLiang2.Value = scrollBar_ShuLiang2.Value + 1;
                                    Utils.textBoxIntValueChange(textBox_ShuLiang2, scrollBar_ShuLiang2, 1, false);
                                }
                                // The whole quantity is selected so that typing replaces it.
                                textBox_ShuLiang2.SelectAll();
                            }
                            else if (comboBox_Price_Type2.IsFocused)
                            {
                            }
                            else if (textBox_Condition_Price2.IsFocused)
                            {
                                // The condition price uses the same step rule as the order price,
                                // read from the second panel's contract.
                                HeYueInfo heyue = comboBox_Heyue2.SelectedItem as HeYueInfo;
                                StockInfo st = heyue == null ? null : getStockInfoByCode(heyue.code);
                                if (heyue == null || st == null) return;
                                string step = heyue.minPriceChange;
                                if (!Utils.isNull(textBox_Condition_Price2.Text))
                                {
                                    step = Utils.getMinPriceChange(textBox_Condition_Price2.Text, st);
                                }
                                if (type.Equals("Up"))
                                {
                                    scrollBar_Condition_Price2.Value = scrollBar_Condition_Price2.Value - 1;
                                    Utils.textBoxDoubleValueChange(textBox_Condition_Price2, scrollBar_Condition_Price2,
                                        Utils.PaseDecimal(step), true, st);
                                }
                                else if (type.Equals("Down"))
                                {
                                    scrollBar_Condition_Price2.Value = scrollBar_Condition_Price2.Value + 1;
                                    Utils.textBoxDoubleValueChange(textBox_Condition_Price2, scrollBar_Condition_Price2,
                                        Utils.PaseDecimal(step), true, st);
                                }
                                weiTuo_Price_Focus(textBox_Condition_Price2, xiadanInfo.Normal_Price_Position);
                            }
                            else if (comboBox_Validate2.IsFocused)
                            {
                            }
                            else
                            {
                                // When no order field has focus, Up and Down step through the
                                // quote grid via changeXiaDanHeYue, which fills the first panel's
                                // combo boxes.
                                changeXiaDanHeYue(type);
                            }
                        }
                        else
                        {
                            // Same handling as above, applied to the first panel's controls.
                            if (comboBox_Jiaoyisuo.IsFocused)
                            {
                            }
                            else if (comboBox_Commodity.IsFocused)
                            {
                            }
                            else if (comboBox_Heyue.IsFocused)
                            {
                            }
                            else if (textBox_MaiMai.IsFocused)
                            {
                                //买卖状态切换
                                if (textBox_MaiMai.Text == Constants.TRADE_BUYSALE_BUY)
                                {
                                    textBox_MaiMai.Text = Constants.TRADE_BUYSALE_SALE;
                                    textBox_MaiMai.Foreground = (System.Windows.Media.Brush)System.Windows.Media.Brushes.Green;
                                }
                                else if (textBox_MaiMai.Text == Constants.TRADE_BUYSALE_SALE)
                                {
                                    textBox_MaiMai.Text = Constants.TRADE_BUYSALE_BUY;
                                    textBox_MaiMai.Foreground = (System.Windows.Media.Brush)System.Windows.Media.Brushes.Red;
                                }
                            }
                            else if (comboBox_KaiPing.IsFocused)
                            {
                            }
                            else if (textBox_JiaGe.IsFocused)
                            {
                                // Without a selected contract or its market data, the method
                                // returns before touching the price.
                                HeYueInfo heyue = comboBox_Heyue.SelectedItem as HeYueInfo;
                                StockInfo st = heyue == null ? null : getStockInfoByCode(heyue.code);
                                if (heyue == null || st == null) return;
                                string step = heyue.minPriceChange;
                                if (!Utils.isNull(textBox_JiaGe.Text))
                                {
                                    step = Utils.getMinPriceChange(textBox_JiaGe.Text, st);
                                }
                                if (type.Equals("Up"))
                                {
                                    scrollBar_JiaGe.Value = scrollBar_JiaGe.Value - 1;
                                    Utils.textBoxDoubleValueChange(textBox_JiaGe, scrollBar_JiaGe, Utils.PaseDecimal(step), true, st);
                                }
                                else if (type.Equals("Down"))
                                {
                                    scrollBar_JiaGe.Value = scrollBar_JiaGe.Value + 1;
                                    Utils.textBoxDoubleValueChange(textBox_JiaGe, scrollBar_JiaGe, Utils.PaseDecimal(step), true, st);
                                }
                                weiTuo_Price_Focus(textBox_JiaGe, xiadanInfo.Normal_Price_Position);
                            }
                            else if (textBox_ShuLiang.IsFocused)
                            {
                                // Quantity steps by 1 for each key press.
                                if (type.Equals("Up"))
                                {
                                    scrollBar_ShuLiang.Value = scrollBar_ShuLiang.Value - 1;
                                    Utils.textBoxIntValueChange(textBox_ShuLiang, scrollBar_ShuLiang, 1, false);
                                }
                                else if (type.Equals("Down"))
                                {
                                    scrollBar_ShuLiang.Value = scrollBar_ShuLiang.Value + 1;
                                    Utils.textBoxIntValueChange(textBox_ShuLiang, scrollBar_ShuLiang, 1, false);
                                }
                                textBox_ShuLiang.SelectAll();
                            }
                            else if (comboBox_Price_Type.IsFocused)
                            {
                            }
                            else if (textBox_Condition_Price.IsFocused)
                            {
                                // The condition price uses the same contract-based step rule as
                                // the order price.
                                HeYueInfo heyue = comboBox_Heyue.SelectedItem as HeYueInfo;
                                StockInfo st = heyue == null ? null : getStockInfoByCode(heyue.code);
                                if (heyue == null || st == null) return;
                                string step = heyue.minPriceChange;
                                if (!Utils.isNull(textBox_Condition_Price.Text))
                                {
                                    step = Utils.getMinPriceChange(textBox_Condition_Price.Text, st);
                                }
                                if (type.Equals("Up"))
                                {
                                    scrollBar_Condition_Price.Value = scrollBar_Condition_Price.Value - 1;
                                    Utils.textBoxDoubleValueChange(textBox_Condition_Price, scrollBar_Condition_Price, Utils.PaseDecimal(step), true, st);
                                }
                                else if (type.Equals("Down"))
                                {
                                    scrollBar_Condition_Price.Value = scrollBar_Condition_Price.Value + 1;
                                    Utils.textBoxDoubleValueChange(textBox_Condition_Price, scrollBar_Condition_Price, Utils.PaseDecimal(step), true, st);
                                }
                                weiTuo_Price_Focus(textBox_Condition_Price, xiadanInfo.Normal_Price_Position);
                            }
                            else if (comboBox_Validate.IsFocused)
                            {
                            }
                            else
                            {
                                // The quote grid selection moves when focus is outside the order
                                // fields.
                                changeXiaDanHeYue(type);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged under "changexiadanfocus" and the key has no further
                // effect.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace
                        + ex.ToString(), "changexiadanfocus");
            }
        }

        /// <summary>
        /// 检查交易服务器是否已经连接;且弹出提示
        /// </summary>
        /// <returns></returns>
        public bool checkTradeServerConnectStatus()
        {
            // Only the fail status counts as disconnected; any other value of connection_status
            // lets the order go ahead.
            if (frontServerConnectionObj.connection_status.Equals(Constants.TRADE_NETSTATUS_FAIL))
            {
                // The message box is shown through the window Dispatcher so it runs on the UI
                // thread; Invoke waits, so the caller gets false only after the message is
                // dismissed.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    System.Windows.Forms.MessageBox.Show("交易服务器已断开，不能下单！", "下单失败提示信息");
                }), new object[0]);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查交易服务器是否已经连接;且不弹出提示
        /// </summary>
        /// <returns></returns>
        public bool checkTradeServerConnectStatusNoAlert()
        {
            // Same test as checkTradeServerConnectStatus with no message, for callers that report
            // the failure themselves or not at all.
            if (frontServerConnectionObj.connection_status.Equals(Constants.TRADE_NETSTATUS_FAIL))
            {
                return false;
            }
            return true;
        }
    }
}
