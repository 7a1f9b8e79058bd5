/*
 * Turns user actions in the main trading window into orders and screen updates. Two position-grid
 * buttons check for a selected row, may ask for confirmation, check trading permission with
 * isCanMakeOrder, build a WeiTuoInfo and hand it to do_XiaDan. The other handlers react to changed
 * selections in the fill, position and pending-order grids by moving the quote grid to the same
 * contract with selectHangQingRowByCode. The quick-order panel works as a chain: the exchange
 * choice rebuilds the commodity list, the commodity choice rebuilds the contract list, and the
 * contract choice sets the open/close control and recalculates the maximum volume. Most handlers
 * catch every exception and only log it, so a failure shows nothing to the user.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using AxAcroPDFLib;
using CommonClassLib;
using CommonFunction;
using CTPInvoke;
using ICSharpCode.SharpZipLib.Zip;
using MessageBox = System.Windows.Forms.MessageBox;
using CybeRa.bean;
using CybeRa.common;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Windows.Forms.Integration;
using ClassLibraryGlobalValue;



namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        //持仓对价平仓
        private void Button_ChiCang_DuiJiaPingCang_Click(object sender, RoutedEventArgs e)
        {
            // Any exception in here, including one from do_XiaDan, is caught below and only
            // logged.
            try
            {
                // SelectedIndex is -1 when no row is selected, which falls through to the prompt
                // at the end.
                if (dataGrid_ChiCang.SelectedIndex >= 0)
                {
                    // The order goes ahead only when this flag ends up true: either the user
                    // pressed OK, or confirmation is switched off.
                    bool doDuiJiaFlag = false;
                    // IsChecked is a nullable bool, so comparing with true treats an indeterminate
                    // checkbox the same as an unchecked one: the order proceeds without a dialog.
                    if (CheckBox_PingCangNoticeFlag.IsChecked == true)
                    {
                        if (System.Windows.Forms.MessageBox.Show("您确定要按对价对所选持仓进行平仓吗！", "系统提示",
                            System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.None,
                            System.Windows.Forms.MessageBoxDefaultButton.Button1) ==
                            System.Windows.Forms.DialogResult.OK)
                        {
                            doDuiJiaFlag = true;
                        }
                    }
                    else
                    {
                        doDuiJiaFlag = true;
                    }
                    if (doDuiJiaFlag)
                    {
                        // The 'as' cast yields null if the selected item is not a ChiCangInfo, and
                        // then reading selChiCang.code throws and the exception is logged.
                        ChiCangInfo selChiCang = dataGrid_ChiCang.SelectedItem as ChiCangInfo;

                        //对选中的持仓记录进行平仓
                        StockInfo stockInfo = getStockInfoByCode(selChiCang.code);

                        //品种价格小数保留位数
                        int moneyDotLength = getMoneyDotLength(stockInfo);

                        #region 是否有权限判断（所在交易所封闭，周六周日的情况不做判断）
                        // When the permission check fails the handler returns at once and builds
                        // no order.
                        if (!isCanMakeOrder(stockInfo.jiaoyisuo, true))
                        {
                            return;
                        }
                        #endregion

                        // The order is built from scratch for each click. The order, local and
                        // system numbers start empty.
                        WeiTuoInfo weituo = new WeiTuoInfo();
                        weituo.orderNo = "";
                        weituo.accountNo = selChiCang.accountNo;
                        // The trigger and stop fields get neutral values: "无" for method and
                        // condition, and "0" for the flags, seconds and stop offsets.
                        weituo.triggerMethod = "无";
                        weituo.triggerCondition = "无";
                        // The zero trigger price is formatted with the product's decimal length
                        // from getMoneyDotLength.
                        weituo.triggerPrice = Utils.getFormatMoney_DotLenOld("0", moneyDotLength);
                        weituo.triggerCancelFlag = "0";
                        weituo.triggerCancelSeconds = "0";
                        weituo.triggerReOrderFlag = "0";
                        weituo.stopAddPrice = "0";
                        weituo.stopReducePrice = "0";
                        weituo.shouxufei = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);
                        weituo.localNo = "";
                        weituo.systemNo = "";
                        // This is a market-type order that closes a position, whatever price type
                        // is set further down.
                        weituo.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                        weituo.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                        // The order goes against the held side. A long (buy) position is closed
                        // with a sell of totalHoldBuyNumber, priced from the quote's buyPrice. A
                        // short position is closed with a buy of totalHoldSaleNumber, priced from
                        // salePrice.
                        if (selChiCang.buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            weituo.buySale = Constants.TRADE_BUYSALE_SALE;
                            weituo.tradeNumber = selChiCang.totalHoldBuyNumber;
                            // The quote price passes through Utils.getMarketHideData and is then
                            // formatted to moneyDotLength decimals.
                            weituo.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.getMarketHideData(stockInfo.buyPrice), moneyDotLength);
                        }
                        else
                        {
                            weituo.buySale = Constants.TRADE_BUYSALE_BUY;
                            weituo.tradeNumber = selChiCang.totalHoldSaleNumber;
                            weituo.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.getMarketHideData(stockInfo.salePrice), moneyDotLength);
                        }
                        // The new order starts in the requested status, and its display colours
                        // come from that status and from the buy/sell side.
                        weituo.status = Constants.TRADE_STATUS_YIQINGQIU;
                        weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                        weituo.cellFontColor2 = Utils.getBuySaleFontColor(weituo.buySale);
                        weituo.code = selChiCang.code;
                        weituo.currencyName = selChiCang.currencyName;
                        weituo.currencyNo = selChiCang.currencyNo;
                        // The row brushes are the window's shared brush fields, so every order row
                        // uses the same colour scheme.
                        weituo.dataBackColor = other_brush_back_data;
                        weituo.dataFontColor = other_brush_font_data;
                        // The order date is the current date, taken at the moment of the click.
                        weituo.date = Utils.getCurrentDate();
                        weituo.fillType = "1";
                        weituo.headerBackColor = brush_back_header;
                        weituo.headerFontColor = brush_font_header;
                        weituo.htsType = "0";
                        weituo.jiaoyisuo_code = selChiCang.jiaoyisuo_code;
                        weituo.name = selChiCang.name;
                        weituo.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", moneyDotLength);
                        weituo.okNumber = "0";
                        // orderType is looked up from priceType, so the two fields must be set in
                        // this order. The reverse-open button uses "2" here instead of "1".
                        weituo.priceType = "1";
                        weituo.orderType = Utils.getOrderTypeByCd(weituo.priceType);
                        // The speculation/hedge type comes from the user's order settings in
                        // xiadanInfo, not from the position.
                        weituo.toubao = xiadanInfo.Normal_WeiTuo_Type;
                        weituo.tradeAccountNo = selChiCang.accountNo;
                        weituo.tradeAddress = selChiCang.tradeAddress;
                        // Both the owning user and the placing user are the logged-in currentUser.
                        weituo.userId = currentUser;
                        weituo.validDate = Utils.getValidateByCode("1");
                        weituo.xiadanUser = currentUser;

                        // do_XiaDan submits the order. The extra arguments are passed as false,
                        // false and 0.
                        do_XiaDan(weituo, stockInfo, false, false, 0);
                    }
                }
                else
                {
                    // Shown only when no position row is selected.
                    System.Windows.Forms.MessageBox.Show("请选择要对价平仓的持仓数据！", "系统提示");
                }
            }
            catch (Exception ex)
            {
                // Logged at SYSTEMERROR level. The user gets no message, so a failed close is
                // visible only in the log.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //反手市价开仓
        private void Button_ChiCang_MarketFanShouKaiCang_Click(object sender, RoutedEventArgs e)
        {
            // This follows the same pattern as the close button above, but it checks the exchange,
            // doubles the quantity and sets no trade price.
            try
            {
                if (dataGrid_ChiCang.SelectedIndex >= 0)
                {
                    // The order proceeds when the user confirms, or right away when confirmation
                    // is switched off.
                    bool doFanShouFlag = false;
                    if (CheckBox_PingCangNoticeFlag.IsChecked == true)
                    {
                        if (System.Windows.Forms.MessageBox.Show("您确定要按市价对所选持仓进行反手开仓吗！", "系统提示",
                            System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.None,
                            System.Windows.Forms.MessageBoxDefaultButton.Button1) ==
                            System.Windows.Forms.DialogResult.OK)
                        {
                            doFanShouFlag = true;
                        }
                    }
                    else
                    {
                        doFanShouFlag = true;
                    }
                    if (doFanShouFlag)
                    {
                        // A null result from the 'as' cast makes the next line throw, and the
                        // exception is logged.
                        ChiCangInfo selChiCang = dataGrid_ChiCang.SelectedItem as ChiCangInfo;

                        //对选中的持仓记录进行反手
                        StockInfo stockInfo = getStockInfoByCode(selChiCang.code);

                        //品种价格小数保留位数
                        int moneyDotLength = getMoneyDotLength(stockInfo);

                        #region 是否有权限判断（所在交易所封闭，周六周日的情况不做判断）
                        // The permission check runs before the exchange block, so on LME or HKEX a
                        // missing permission is reported first.
                        if (!isCanMakeOrder(stockInfo.jiaoyisuo, true))
                        {
                            return;
                        }
                        #endregion
                        #region 现阶段LME/HKEX，先屏蔽市价类下单
                        // Market-type orders are refused for these two exchange codes. The user
                        // sees a message and no order is built.
                        if (selChiCang.jiaoyisuo_code == "LME")
                        {
                            System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价单！");
                            return;
                        }
                        if (selChiCang.jiaoyisuo_code == "HKEX")
                        {
                            System.Windows.Forms.MessageBox.Show("香港市场目前不支持下市价单！");
                            return;
                        }
                        #endregion


                        // The fields are set as in the close button. The differences are quantity,
                        // price and priceType.
                        WeiTuoInfo weituo = new WeiTuoInfo();
                        weituo.orderNo = "";
                        weituo.accountNo = selChiCang.accountNo;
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
                        // The order goes against the held side, as in the close button.
                        if (selChiCang.buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            weituo.buySale = Constants.TRADE_BUYSALE_SALE;
                            // The quantity is twice the held amount. For example,
                            // totalHoldBuyNumber "5" gives a sell of "10": five to close the long
                            // and five more on the other side. Utils.PaseInt does the parsing.
                            weituo.tradeNumber = (Utils.PaseInt(selChiCang.totalHoldBuyNumber) * 2).ToString();
                        }
                        else
                        {
                            weituo.buySale = Constants.TRADE_BUYSALE_BUY;
                            weituo.tradeNumber = (Utils.PaseInt(selChiCang.totalHoldSaleNumber) * 2).ToString();
                        }
                        // No tradePrice is assigned for this order, unlike the close button, which
                        // prices from the quote.
                        weituo.status = Constants.TRADE_STATUS_YIQINGQIU;
                        weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                        weituo.cellFontColor2 = Utils.getBuySaleFontColor(weituo.buySale);
                        weituo.code = selChiCang.code;
                        weituo.currencyName = selChiCang.currencyName;
                        weituo.currencyNo = selChiCang.currencyNo;
                        weituo.dataBackColor = other_brush_back_data;
                        weituo.dataFontColor = other_brush_font_data;
                        weituo.date = Utils.getCurrentDate();
                        weituo.fillType = "1";
                        weituo.headerBackColor = brush_back_header;
                        weituo.headerFontColor = brush_font_header;
                        weituo.htsType = "0";
                        weituo.jiaoyisuo_code = selChiCang.jiaoyisuo_code;
                        weituo.name = selChiCang.name;
                        weituo.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", moneyDotLength);
                        weituo.okNumber = "0";
                        // priceType "2" is different from the close button's "1". orderType is
                        // derived from it on the next line.
                        weituo.priceType = "2";
                        weituo.orderType = Utils.getOrderTypeByCd(weituo.priceType);
                        weituo.toubao = xiadanInfo.Normal_WeiTuo_Type;
                        weituo.tradeAccountNo = selChiCang.accountNo;
                        weituo.tradeAddress = selChiCang.tradeAddress;
                        weituo.userId = currentUser;
                        weituo.validDate = Utils.getValidateByCode("1");
                        weituo.xiadanUser = currentUser;

                        // The order is submitted through the same do_XiaDan call and arguments as
                        // the close button.
                        do_XiaDan(weituo, stockInfo, false, false, 0);
                    }
                }
                else
                {
                    // Shown only when no position row is selected.
                    System.Windows.Forms.MessageBox.Show("请选择要反手市价开仓的持仓数据！", "系统提示");
                }
            }
            catch (Exception ex)
            {
                // Only logged; nothing is shown to the user.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //成交单SelectionChanged事件
        private void dataGrid_ChengJiao_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // When the selection is cleared, SelectedItem is null and the quote grid is left
                // as it is.
                if (dataGrid_ChengJiao.SelectedItem != null)
                {
                    ChengJiaoInfo chengJiaoInfo = dataGrid_ChengJiao.SelectedItem as ChengJiaoInfo;

                    // Moves the quote grid to the row whose code and exchange code match the
                    // selected fill.
                    selectHangQingRowByCode(chengJiaoInfo.code, chengJiaoInfo.jiaoyisuo_code);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //成交单汇总SelectionChanged事件
        private void dataGrid_ChengJiao_SubTotal_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Same as the fill grid: a null selection does nothing here.
                if (dataGrid_ChengJiao_SubTotal.SelectedItem != null)
                {
                    ChengJiaoInfo chengJiaoInfo = dataGrid_ChengJiao_SubTotal.SelectedItem as ChengJiaoInfo;

                    // Matches on both code and exchange code, so the same code on two exchanges
                    // stays distinct.
                    selectHangQingRowByCode(chengJiaoInfo.code, chengJiaoInfo.jiaoyisuo_code);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //成交单明细SelectionChanged事件
        private void dataGrid_ChengJiao_Detail_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A null selection does nothing. An item of another type makes the 'as' cast
                // return null, and the exception that follows is logged.
                if (dataGrid_ChengJiao_Detail.SelectedItem != null)
                {
                    ChengJiaoDetailInfo chengJiaoDetailInfo = dataGrid_ChengJiao_Detail.SelectedItem as ChengJiaoDetailInfo;

                    // The detail row carries its own code and exchange code, used for the lookup.
                    selectHangQingRowByCode(chengJiaoDetailInfo.code, chengJiaoDetailInfo.jiaoyisuo_code);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //成交统计SelectionChanged事件
        private void dataGrid_ChengJiao_Self_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A null selection does nothing here.
                if (dataGrid_ChengJiao_Self.SelectedItem != null)
                {
                    ChengJiaoSelfInfo chengJiaoSelfInfo = dataGrid_ChengJiao_Self.SelectedItem as ChengJiaoSelfInfo;

                    // The statistics row is looked up the same way as the other grids.
                    selectHangQingRowByCode(chengJiaoSelfInfo.code, chengJiaoSelfInfo.jiaoyisuo_code);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //平仓明细
        private void dataGrid_ChengJiao_TiaoQi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A null selection does nothing. The item type is written with its full
                // CybeRa.bean namespace.
                if (dataGrid_ChengJiao_TiaoQi.SelectedItem != null)
                {
                    CybeRa.bean.TiaoQiDetailInfo tiaoQiDetailInfo = dataGrid_ChengJiao_TiaoQi.SelectedItem as CybeRa.bean.TiaoQiDetailInfo;
                   
                     // Moves the quote grid to the contract of the selected close detail row.
                     selectHangQingRowByCode(tiaoQiDetailInfo.code, tiaoQiDetailInfo.jiaoyisuo_code);                    
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //挂单SelectionChanged事件
        private void dataGrid_GuaDan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A null selection does nothing for the pending-order grid.
                if (dataGrid_GuaDan.SelectedItem != null)
                {
                    GuaDanInfo guaDanInfo = dataGrid_GuaDan.SelectedItem as GuaDanInfo;

                    // Moves the quote grid to the pending order's contract.
                    selectHangQingRowByCode(guaDanInfo.code, guaDanInfo.jiaoyisuo_code);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        //持仓单SelectionChanged事件
        private void dataGrid_ChiCang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Unlike the fill grids, a cleared selection here also clears the selected
                // contract's order display through clearOrderData.
                if (dataGrid_ChiCang.SelectedItem != null)
                {
                    ChiCangInfo chiCangInfo = dataGrid_ChiCang.SelectedItem as ChiCangInfo;

                    // Moves the quote grid to the selected position's contract.
                    selectHangQingRowByCode(chiCangInfo.code,chiCangInfo.jiaoyisuo_code);
                }
                else
                {
                    //清楚已选合约的界面显示
                    clearOrderData();
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //持仓明细SelectionChanged事件
        private void dataGrid_ChiCang_Detail_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A null selection does nothing, and the order display is not cleared.
                if (dataGrid_ChiCang_Detail.SelectedItem != null)
                {
                    ChiCangDetailInfo chiCangDetailInfo = dataGrid_ChiCang_Detail.SelectedItem as ChiCangDetailInfo;
                    // Moves the quote grid to the detail row's contract.
                    selectHangQingRowByCode(chiCangDetailInfo.code, chiCangDetailInfo.jiaoyisuo_code);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //快速查找
        private void MenuItem_QuickFindContract_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens a new search window each time, as a modal dialog owned by this window.
                KeySpirit keySpirit = new KeySpirit();
                keySpirit.Owner = this;
                // Manual placement puts the dialog 5 pixels right of and below this window's
                // top-left corner.
                keySpirit.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                keySpirit.Left = this.Left + 5;
                keySpirit.Top = this.Top + 5;

                // ShowDialog blocks this handler until the dialog closes.
                keySpirit.ShowDialog();
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //挂单——持仓汇总SelectionChanged事件
        private void dataGrid_GuaDan_ChiCangTotal_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Same rule as the main position grid: a cleared selection also clears the order
                // display.
                if (dataGrid_GuaDan_ChiCangTotal.SelectedItem != null)
                {
                    ChiCangInfo chiCangInfo = dataGrid_GuaDan_ChiCangTotal.SelectedItem as ChiCangInfo;

                    // Moves the quote grid to the total row's contract.
                    selectHangQingRowByCode(chiCangInfo.code, chiCangInfo.jiaoyisuo_code);
                }
                else
                {
                    //清楚已选合约的界面显示
                    clearOrderData();
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //快速下单相关函数
        #region 快速下单相关函数

        private void checkBox_Quick2_Click(object sender, RoutedEventArgs e)
        {
            // All the work happens in do_quick2_checkbox_changed.
            do_quick2_checkbox_changed();
        }

        //根据快速下单勾选框的状态进行相关控件的更新操作
        private void do_quick2_checkbox_changed()
        {
            try
            {
                // In quick mode the order inputs cannot take focus, so keyboard input stays with
                // the quote grid. The rate controls are shown.
                if (checkBox_Quick2.IsChecked == true)
                {
                    comboBox_Jiaoyisuo2.Focusable = false;
                    comboBox_Commodity2.Focusable = false;
                    comboBox_Heyue2.Focusable = false;
                    comboBox_Price_Type2.Focusable = false;
                    comboBox_Validate2.Focusable = false;
                    textBox_JiaGe2.Focusable = false;
                    textBox_ShuLiang2.Focusable = false;
                    textBox_Condition_Price2.Focusable = false;
                    // These four rate controls appear only in quick mode.
                    textBox_Rate2.Visibility = System.Windows.Visibility.Visible;
                    scrollBar_Rate2.Visibility = System.Windows.Visibility.Visible;
                    label_rate2.Visibility = System.Windows.Visibility.Visible;
                    checkBox_Rate2.Visibility = System.Windows.Visibility.Visible;

                    //快速下单模式下，将焦点初始化到行情单
                    dataGrid_HangQing.Focus();
                }
                else
                {
                    // Leaving quick mode makes the inputs focusable again and hides the rate
                    // controls.
                    comboBox_Jiaoyisuo2.Focusable = true;
                    comboBox_Commodity2.Focusable = true;
                    comboBox_Heyue2.Focusable = true;
                    comboBox_Price_Type2.Focusable = true;
                    comboBox_Validate2.Focusable = true;
                    textBox_JiaGe2.Focusable = true;
                    textBox_ShuLiang2.Focusable = true;
                    textBox_Condition_Price2.Focusable = true;
                    // Hidden, unlike Collapsed, still keeps the controls' layout space, so the
                    // panel keeps its size.
                    textBox_Rate2.Visibility = System.Windows.Visibility.Hidden;
                    scrollBar_Rate2.Visibility = System.Windows.Visibility.Hidden;
                    label_rate2.Visibility = System.Windows.Visibility.Hidden;
                    checkBox_Rate2.Visibility = System.Windows.Visibility.Hidden;

                    //将焦点初始化到行情单
                    dataGrid_HangQing.Focus();
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        //交易所选择改变
        private void comboBox_Jiaoyisuo2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The shared list is cleared and gets a placeholder at index 0 with empty codes,
                // so any index above 0 is a real commodity.
                comboxCommodityList.Clear();
                CommonClassLib.UseContract usecrt = new CommonClassLib.UseContract();
                usecrt.CommodityFName = "请选择商品";
                usecrt.FCommodityNo = "";
                usecrt.FExchangeNo = "";
                comboxCommodityList.Add(usecrt);

                // Index 0 of the exchange combo is also a placeholder. Choosing it leaves only the
                // commodity placeholder.
                if (comboBox_Jiaoyisuo2.SelectedIndex > 0)
                {
                    // The branch depends on the selected exchange. KUAQI_NAME keeps commodities of
                    // the KUAQI type. STARTEGY_NAME keeps those that are neither futures, options
                    // nor KUAQI. Any other exchange keeps commodities whose FExchangeNo matches
                    // the exchange code.
                    for (int i = 0; i < commodityList.Count; i++)
                    {
                        // 跨期 取商品类型
                        if ((comboBox_Jiaoyisuo2.Items[comboBox_Jiaoyisuo2.SelectedIndex] as JiaoYiSuoInfo).name == Constants.KUAQI_NAME &&
                            Utils.getProductTypeByCode(commodityList[i].FCommodityType) == Constants.TRADE_HEYUE_TYPE_KUAQI)
                        {
                            // Duplicates are removed by FCommodityNo with a linear search, so the
                            // first entry with a given number wins.
                            if (comboxCommodityList.FirstOrDefault
                                (p => p.FCommodityNo == commodityList[i].FCommodityNo) == null)
                            {
                                comboxCommodityList.Add(commodityList[i]);
                            }
                        }
                        else if ((comboBox_Jiaoyisuo2.Items[comboBox_Jiaoyisuo2.SelectedIndex] as JiaoYiSuoInfo).name == Constants.STARTEGY_NAME &&
                            Utils.getProductTypeByCode(commodityList[i].FCommodityType) != Constants.TRADE_HEYUE_TYPE_QIHUO &&
                            Utils.getProductTypeByCode(commodityList[i].FCommodityType) != Constants.TRADE_HEYUE_TYPE_QIQUAN &&
                            Utils.getProductTypeByCode(commodityList[i].FCommodityType) != Constants.TRADE_HEYUE_TYPE_KUAQI)
                        {
                            //虚拟盘只能下外盘的单
                            if (comboxCommodityList.FirstOrDefault
                                (p => p.FCommodityNo == commodityList[i].FCommodityNo) == null)
                            {
                                // Added under the same duplicate rule as the other branches.
                                comboxCommodityList.Add(commodityList[i]);
                            }
                        }
                        else
                        {
                            #region 期权添加判断
                            //////期权下单权限（KRX期权不需要判断，投资人端无此交易所）
                            if (commodityList[i].FExchangeNo == (comboBox_Jiaoyisuo2.SelectedItem as JiaoYiSuoInfo).code)
                            {
                                //权限为no的情况下不显示期权合约
                                if (!canTradeOptionFlag && commodityList[i].FExchangeNo != "KRX" && commodityList[i].FCommodityType == Utils.getProductTypeByCode(Constants.TRADE_HEYUE_TYPE_QIQUAN))
                                {
                                }
                                else
                                {
                                    // This runs only when the option rule above does not exclude
                                    // the item. Options are left out when canTradeOptionFlag is
                                    // false, except on KRX.
                                    if (comboxCommodityList.FirstOrDefault
                                        (p => p.FCommodityNo == commodityList[i].FCommodityNo) == null)
                                    {
                                        // Every kept commodity is the same object as in
                                        // commodityList, not a copy.
                                        comboxCommodityList.Add(commodityList[i]);
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }

                // The list is assigned again and reset to the placeholder. When that changes the
                // selection, comboBox_Commodity2_SelectionChanged runs and rebuilds the contract
                // list.
                comboBox_Commodity2.ItemsSource = comboxCommodityList;
                comboBox_Commodity2.SelectedIndex = 0;

                //交易所变化
                if (jiaoyisuoCurrIndex == -1)
                {
                    // The first change only records the current index. After that the previous
                    // index moves to jiaoyisuoOldIndex: for example, selecting 2 and then 3 leaves
                    // old at 2 and current at 3.
                    jiaoyisuoCurrIndex = comboBox_Jiaoyisuo2.SelectedIndex;
                }
                else
                {
                    jiaoyisuoOldIndex = jiaoyisuoCurrIndex;
                    jiaoyisuoCurrIndex = comboBox_Jiaoyisuo2.SelectedIndex;
                }
            }
            catch (Exception ex)
            {
                // Only logged.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //品种选择改变
        private void comboBox_Commodity2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The contract list is rebuilt from scratch, and the placeholder text is stored in
                // the code field.
                comboxCodeList.Clear();

                HeYueInfo heYue = new HeYueInfo();
                heYue.code = "请选择合约";
                heYue.productCode = "";
                heYue.jiaoyisuo_code = "";
                comboxCodeList.Add(heYue);

                // With the commodity placeholder selected, only the contract placeholder remains.
                if (comboBox_Commodity2.SelectedIndex > 0)
                {
                    for (int i = 0; i < heyueList.Count; i++)
                    {
                        // A contract is kept only if both its exchange code and its product code
                        // match the selected commodity. No duplicate check is made here.
                        if (heyueList[i].jiaoyisuo_code == (comboBox_Commodity2.SelectedItem as CommonClassLib.UseContract).FExchangeNo &&
                            heyueList[i].productCode == (comboBox_Commodity2.SelectedItem as CommonClassLib.UseContract).FCommodityNo)
                        {
                            comboxCodeList.Add(heyueList[i]);
                        }
                    }
                }

                // Reset to the placeholder, which clears the contract-dependent state in
                // comboBox_Heyue2_SelectionChanged only through its index check.
                comboBox_Heyue2.ItemsSource = comboxCodeList;
                comboBox_Heyue2.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                // Only logged.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //刷新开平仓方式
        public void reFreshKaiPing()
        {
            // Runs the handler of whichever order panel is visible, with null arguments. Those
            // handlers do not read sender or e.
            try
            {
                if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                {
                    //快速下单模式
                    comboBox_Heyue2_SelectionChanged(null, null);
                }
                else
                {
                    // The normal order panel's contract handler is defined outside this file.
                    comboBox_Heyue_SelectionChanged(null, null);
                }
            }
            catch (Exception ex)
            {
                // This handler logs through logException, not exceptionMsgLog.
                logException(ex);
            }
        }
        //合约选择改变
        private void comboBox_Heyue2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Nothing happens unless a real contract is selected and the user setting
                // Normal_HeYueChanged_HangQingSelected_Flag is "1". Otherwise the open/close
                // control and the maximum volume are not updated.
                if (comboBox_Heyue2.SelectedIndex > 0 && xiadanInfo.Normal_HeYueChanged_HangQingSelected_Flag == "1")
                {
                    HeYueInfo heYue = comboBox_Heyue2.SelectedItem as HeYueInfo;

                    // Returns early if the item is not a HeYueInfo.
                    if (heYue == null)
                    {
                        return;
                    }
                    // Moves the quote grid to the chosen contract first.
                    selectHangQingRowByCode(heYue.code, heYue.jiaoyisuo_code);

                    //根据合约所选交易所进行开平仓方式的设置
                    if (Utils.isInnerContractNew(heYue.jiaoyisuo_code))
                    {
                        // For inner contracts the open/close choice is enabled and reset to its
                        // first item. For all others it is disabled and blanked.
                        label_KaiPing2.IsEnabled = true;
                        comboBox_KaiPing2.IsEnabled = true;
                        comboBox_KaiPing2.SelectedIndex = 0;
                    }
                    else
                    {
                        label_KaiPing2.IsEnabled = false;
                        comboBox_KaiPing2.IsEnabled = false;
                        comboBox_KaiPing2.Text = "";
                    }

                    #region 根据选择的价差套利合约，判断其分量合约的交易所对开平仓方式进行赋值
                    // For a spread contract, one leg on an inner exchange is enough to enable
                    // open/close, even if the spread itself was judged otherwise above.
                    if (Utils.isStrategyContract(heYue))
                    {
                        StockInfo stkInfo = getStockInfoByCode(heYue.code);
                        if (stkInfo == null)
                        {
                            // With no quote data, the handler returns here and skips
                            // calAndShowMaxBuySaleVol.
                            return;
                        }
                        // Each leg code is resolved to its contract. Legs with no contract are
                        // skipped, and the loop stops at the first inner leg.
                        foreach (StrategyDetailDef item in stkInfo.strategyInfo.selfList)
                        {
                            HeYueInfo heYue2 = getHeyueInfoByCode(item.code);
                            if (heYue2 == null)
                            {
                                continue;
                            }
                            else
                            {
                                //根据大单分量的合约交易所来判断开平仓方式
                                if (Utils.isInnerContractNew(heYue2.jiaoyisuo_code))
                                {
                                    label_KaiPing2.IsEnabled = true;
                                    comboBox_KaiPing2.IsEnabled = true;
                                    comboBox_KaiPing2.SelectedIndex = 0;
                                    break;
                                }
                            }
                        }
                    }
                    #endregion

                    // The maximum buy and sell volume is recalculated after the open/close state
                    // is set.
                    calAndShowMaxBuySaleVol();
                }
            }
            catch (Exception ex)
            {
                // Only logged.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //价格类型选择改变
        private void comboBox_Price_Type2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Skipped while loadDataFlag is set.
                if (!loadDataFlag)
                {
                    //市价——不用输入价格，隐藏止盈止损
                    if ((comboBox_Price_Type2.SelectedItem as System.Windows.Controls.ComboBoxItem).Content.ToString().Equals("市价"))
                    {
                        // The branch is chosen by the item's display text. "市价" disables price
                        // input and hides the conditions; "市价止损" disables price input and shows
                        // them; "限价止损" enables price input and shows them; any other text enables
                        // price input and hides them. Changing the item text changes the
                        // behaviour.
                        textBox_JiaGe2.IsEnabled = false;
                        scrollBar_JiaGe2.IsEnabled = false;
                        showHideConditions2(0);
                    }
                    else if ((comboBox_Price_Type2.SelectedItem as System.Windows.Controls.ComboBoxItem).Content.ToString().Equals("市价止损"))
                    {
                        textBox_JiaGe2.IsEnabled = false;
                        scrollBar_JiaGe2.IsEnabled = false;
                        showHideConditions2(1);
                    }
                    else if ((comboBox_Price_Type2.SelectedItem as System.Windows.Controls.ComboBoxItem).Content.ToString().Equals("限价止损"))
                    {
                        textBox_JiaGe2.IsEnabled = true;
                        scrollBar_JiaGe2.IsEnabled = true;
                        showHideConditions2(1);
                    }
                    else
                    {
                        textBox_JiaGe2.IsEnabled = true;
                        scrollBar_JiaGe2.IsEnabled = true;
                        showHideConditions2(0);
                    }

                    // Recalculated because the price type can change the volume limit shown.
                    calAndShowMaxBuySaleVol();
                }
            }
            catch (Exception ex)
            {
                // A null SelectedItem makes the 'as' cast return null, and the exception that
                // follows is logged here.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //快速下单时_下单价格_LostFocus
        private void textBox_JiaGe2_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // A real contract must be selected.
                if (comboBox_Heyue2.SelectedIndex >= 1)
                {
                    HeYueInfo heYuetemp = comboBox_Heyue2.SelectedItem as HeYueInfo;
                    if (heYuetemp != null)
                    {
                        StockInfo stockTemp = getStockInfoByCode(heYuetemp.code);

                        if (stockTemp != null)
                        {
                            // Reformats the typed price for the contract's StockInfo, using the
                            // user's auto-format setting.
                            textBox_JiaGe2.Text = Utils.GetTextFomatting(stockTemp, textBox_JiaGe2.Text, xiadanInfo.Normal_Price_AutoFormat_Flag);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged through logException.
                logException(ex);
            }
        }
        //快速下单时_下单价格_GotKeyboardFocus
        private void textBox_JiaGe2_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Keyboard focus and mouse capture both go to the same focus helper, with the user's
            // configured price position.
            weiTuo_Price_Focus(sender as TextBox, xiadanInfo.Normal_Price_Position);
        }
        //快速下单时_下单价格_GotMouseCapture
        private void textBox_JiaGe2_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Same helper as the keyboard focus path.
            weiTuo_Price_Focus(sender as TextBox, xiadanInfo.Normal_Price_Position);
        }
        //快速下单时_下单价格_MouseWheel
        private void textBox_JiaGe2_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            try
            {
                // The wheel does nothing while the contract placeholder is selected.
                if (comboBox_Heyue2.SelectedIndex > 0)
                {
                    string code = (comboBox_Heyue2.SelectedItem as HeYueInfo).code;
                    // The contract code goes to the shared decimal wheel helper.
                    textBox_MouseWheel_Decimal(sender, e, code);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        //快速下单时_下单价格_Scroll
        private void scrollBar_JiaGe2_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            try
            {
                // Scrolling does nothing without a real contract.
                if (comboBox_Heyue2.SelectedIndex > 0)
                {
                    string code = (comboBox_Heyue2.SelectedItem as HeYueInfo).code;

                    // The shared helper updates textBox_JiaGe2 for the given contract.
                    scrollBar_Scroll_Decimal(sender, e, textBox_JiaGe2, code);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //快速下单时_下单数量_LostFocus
        private void textBox_ShuLiang2_LostFocus(object sender, RoutedEventArgs e)
        {

        }
        //快速下单时_下单数量_GotKeyboardFocus
        private void textBox_ShuLiang2_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Keyboard focus and mouse capture share one quantity focus helper.
            weituo_ShuLiang_Focus(sender as TextBox);
        }
        //快速下单时_下单数量_GotMouseCapture
        private void textBox_ShuLiang2_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Same helper as the keyboard path.
            weituo_ShuLiang_Focus(sender as TextBox);
        }
        //快速下单时_下单数量_MouseWheel
        private void textBox_ShuLiang2_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            try
            {
                // The wheel direction is encoded as 1 for up, 2 for down and 0 for no movement.
                // For example, Delta 120 gives 1 and Delta -120 gives 2.
                int delta = 0;
                if (e.Delta > 0)
                {
                    delta = 1;
                }
                else if (e.Delta < 0)
                {
                    delta = 2;
                }
                // Applies the encoded step to the quantity box, with 1 and false passed as the
                // other arguments.
                Utils.textBoxIntValueChangeWheel(textBox_ShuLiang2, delta, 1, false);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        //快速下单时_下单数量_Scroll
        private void scrollBar_ShuLiang2_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            // This handler has no try/catch of its own, unlike its neighbours.
            ScrollBar scrollBar = sender as ScrollBar;

            // The quantity box changes according to the scroll bar, with the same 1 and false
            // arguments as the wheel.
            Utils.textBoxIntValueChange(textBox_ShuLiang2, scrollBar, 1, false);
        }
        //快速下单时_触发价格_GotMouseCapture
        private void textBox_Condition_Price2_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The condition price box uses the same price-position setting as the order price.
            condition_Price_Focus(sender as TextBox, xiadanInfo.Normal_Price_Position);
        }
        #endregion
    }
}
