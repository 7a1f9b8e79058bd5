/*
 * Handles the second order-entry panel, the loading overlay, the condition-order grid and the
 * exchange-rate inputs of the main window. The buy and sell buttons check the direction text box
 * before placing the order. Key, double-click and text-change handlers keep that box and
 * currMaiMai in step. The refresh buttons for orders, fills, funds and condition orders share one
 * pattern: check login, show the overlay with beginLoadData, disable the button, set an isFrush
 * flag, clear the received flag, clear or prune the local lists, then send the list request.
 * button_loaddata_cancel_click undoes the flags and hides the overlay through endLoadData.
 * beginLoadData pauses startReceiveMarketDataFlag and endLoadData sets it back to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CybeRa.common;
using CybeRa.bean;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Controls.Primitives;
using ICSharpCode.SharpZipLib.Zip;

namespace CybeRa
{
        /// <summary>
    /// 主界面
    /// </summary>
    public partial class MainWindow : Window
    {

        private void textBox_Condition_Price2_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Passes the focused price box and the configured normal price position to the shared
            // focus handler.
            condition_Price_Focus((System.Windows.Controls.TextBox)sender, xiadanInfo.Normal_Price_Position);

        }

        private void textBox_Condition_Price2_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // SelectedIndex > 0 skips both no selection (-1) and the first entry (0), so the
                // wheel does nothing until a later contract is chosen.
                if (comboBox_Heyue2.SelectedIndex > 0)
                {
                    // If the selected item is not a HeYueInfo, the cast gives null and .code
                    // throws; the catch below logs it and the wheel has no effect.
                    String code = (comboBox_Heyue2.SelectedItem as HeYueInfo).code;
                    textBox_MouseWheel_Decimal(sender, e, code);
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged at SYSTEMERROR and never rethrown, so the price box
                // just stays unchanged.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void scrollBar_ConditionJiaGe2_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            try
            {
                // Same contract guard as the wheel handler; the scroll step is always applied to
                // textBox_Condition_Price2, whatever the sender.
                if (comboBox_Heyue2.SelectedIndex > 0)
                {

                    String code = (comboBox_Heyue2.SelectedItem as HeYueInfo).code;
                    scrollBar_Scroll_Decimal(sender, e, textBox_Condition_Price2, code);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 买卖方向
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_JiaoYi_Buy2_Click(object sender, RoutedEventArgs e)
        {

            // A buy click while the box shows sell goes ahead only when
            // Normal_Order_AutoDirect_Flag is "1". In that case the box is switched to buy (red)
            // before ordering; otherwise a message is shown and no order is sent.
            if (textBox_MaiMai2.Text == Constants.TRADE_BUYSALE_SALE)
            {
                if (xiadanInfo.Normal_Order_AutoDirect_Flag != "1")
                {
                    System.Windows.Forms.MessageBox.Show("买卖方向与点击的按钮不一致！");
                    return;
                }
                else
                {
                    textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_BUY;
                    textBox_MaiMai2.Foreground = Brushes.Red;
                    Button_JiaoYi_Click(sender, e, Constants.TRADE_BUYSALE_BUY);
                }

            }
            else
            {

                // When the box already shows buy, or is empty or holds anything else, the order is
                // placed as buy without touching the box.
                Button_JiaoYi_Click(sender, e, Constants.TRADE_BUYSALE_BUY);
            }

        }

        private void Button_JiaoYi_Sale2_Click(object sender, RoutedEventArgs e)
        {

            // Mirror of the buy button: a sell click while the box shows buy needs the
            // auto-direction flag "1" to switch the box to sell (green) and order; otherwise it is
            // refused with a message.
            if (textBox_MaiMai2.Text == Constants.TRADE_BUYSALE_BUY)
            {
                if (xiadanInfo.Normal_Order_AutoDirect_Flag != "1")
                {
                    System.Windows.Forms.MessageBox.Show("买卖方向与点击的按钮不一致！");
                    return;
                }
                else
                {
                    textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_SALE;
                    textBox_MaiMai2.Foreground = Brushes.Green;
                    Button_JiaoYi_Click(sender, e, Constants.TRADE_BUYSALE_SALE);

                }

            }
            else
            {
                // Any direction text other than buy sends a sell order directly.
                Button_JiaoYi_Click(sender, e, Constants.TRADE_BUYSALE_SALE);
            }

        }
        private void textBox_MaiMai2_GotFocus(object sender, RoutedEventArgs e)
        {
        }
        private void textBox_MaiMai2_LostFocus(object sender, RoutedEventArgs e)
        {
        }


        private void textBox_MaiMai2_KeyDown(object sender, KeyEventArgs e)
        {
            // In quick order mode, typed keys are refused with a message and e.Handled stays
            // false. Outside that mode the key is swallowed, so the text can only change through
            // KeyUp, double-click or the buttons.
            if (checkBox_Quick2.IsChecked == true)
            {
                e.Handled = false;
                System.Windows.Forms.MessageBox.Show("快速下单模式下不能使用键盘输入，只能使用鼠标操作！");
                return;
            }
            e.Handled = true;
        }

        private void textBox_MaiMai2_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                Object key = null;
                // The configured buy key name is looked up in keybordMap first. The ||
                // short-circuits, so littleKeybordMap is tried only when the main map has no
                // entry. The stored object is cast to Key and compared to the released key. Buy is
                // tested before sell, so a key configured for both becomes buy.
                if ((keybordMap.TryGetValue(xiadanInfo.nomal_Buy, out key) || littleKeybordMap.TryGetValue(xiadanInfo.nomal_Buy, out key)) && key != null && e.Key == (Key)key)
                {
                    textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_BUY;
                    textBox_MaiMai2.FontWeight = FontWeights.Bold;
                    textBox_MaiMai2.Foreground = Brushes.Red;
                }
                else if ((keybordMap.TryGetValue(xiadanInfo.nomal_Sale, out key) || littleKeybordMap.TryGetValue(xiadanInfo.nomal_Sale, out key)) && key != null && e.Key == (Key)key)
                {

                    textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_SALE;
                    textBox_MaiMai2.FontWeight = FontWeights.Bold;
                    textBox_MaiMai2.Foreground = Brushes.Green;

                }

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        private void textBox_MaiMai2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-click cycles the direction: empty becomes buy, buy becomes sell, sell becomes
            // buy. Any other text is left as it is. Red marks buy and green marks sell, as in the
            // other handlers.
            if (textBox_MaiMai2.Text.Equals(""))
            {
                textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_BUY;
                textBox_MaiMai2.Foreground = Brushes.Red;
            }
            else if (textBox_MaiMai2.Text.Equals(Constants.TRADE_BUYSALE_BUY))
            {
                textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_SALE;
                textBox_MaiMai2.Foreground = Brushes.Green;
            }
            else if (textBox_MaiMai2.Text.Equals(Constants.TRADE_BUYSALE_SALE))
            {
                textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_BUY;
                textBox_MaiMai2.Foreground = Brushes.Red;
            }
        }


        /// <summary>
        /// Every direction change refreshes whether the quantity box can be used. It then stores
        /// the new text in currMaiMai before rebinding the follow-price, so the rebinding runs
        /// after the new direction is recorded.
        /// </summary>
        private void textBox_MaiMai2_TextChanged(object sender, TextChangedEventArgs e)
        {
            //下单页面，计算文本框是否可用
            weituo_ShuLiang_Focus(textBox_ShuLiang2);

            String stext = (sender as TextBox).Text;
            currMaiMai = stext;
            changeFollowPriceDataBind();
        }

        /// <summary>
        /// 通过合约号取得对应的合约信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public HeYueInfo getHeyueInfoByCode(String code)
        {
            try
            {
                // Returns the cached contract info for the code. A missing code is logged and
                // gives null, as does any exception from the lookup, so callers must check for
                // null.
                if (heyueDataDic.ContainsKey(code))
                {
                    return heyueDataDic[code];
                }
                else
                {
                    exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "合约数据取得失败：合约代码=" + code);
                    return null;
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "合约数据取得失败：合约代码=" + code + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 通过合约号取得对应的行情信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public StockInfo getStockInfoByCode(String code)
        {
            try
            {
                // Returns the cached quote for the code. Unlike the contract lookup, a missing
                // code returns null silently, and only an exception is logged.
                if (marketDataDic.ContainsKey(code))
                {
                    return marketDataDic[code];
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "行情数据取得失败：合约代码=" + code + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 查询日成交和日持仓
        /// </summary>
        private void MenuItem_Search_ReportDaily_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the daily fills and holdings query only for a logged-in user; ShowDialog
                // blocks the main window until it closes.
                if (!isLogin())
                {
                    return;
                }
                SearchFilledHistory openWin = new SearchFilledHistory();
                openWin.Owner = this;
                openWin.ShowDialog();
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 查询对账单
        /// </summary>
        private void MenuItem_Search_ReportMonthly_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the statement query as a modal dialog owned by this window; any failure to
                // create it is only logged.
                ReportMonthlySearch openWin = new ReportMonthlySearch();
                openWin.Owner = this;
                openWin.ShowDialog();
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 资金出入金申请查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Search_MoneyApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the deposit and withdrawal application query modally, owned by this
                // window.
                MoneyApply openWin = new MoneyApply();
                openWin.Owner = this;
                openWin.ShowDialog();
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        #region 加载数据
        /// <summary>
        /// 刷新委托数据事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_FrushWeiTuoData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isLogin())
                {
                    return;
                }
                //正在轮询策略单的话，点击刷新按钮提示不允许刷新
                WeiTuoInfo weituoInfo = WeiTuoDataList.FirstOrDefault(p => p.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START)
                    && ((p.status != Constants.TRADE_STATUS_YIZHONGZHI) && (p.status != Constants.TRADE_STATUS_QUETUIZHONGZHI)
                    && (p.status != Constants.TRADE_STATUS_WANQUAN)));
                if (weituoInfo != null)
                {
                    System.Windows.Forms.MessageBox.Show("当前还有不是最终状态的策略单数据，为保证策略单的正确触发，不能刷新委托数据，或者您先撤销所有策略单后再做此操作！");
                    return;
                }

                //开始加载数据，开始界面模态状态
                beginLoadData("加载委托数据");
                //开始刷新数据後，刷新按钮暂时不可用
                button_FrushWeiTuoData.IsEnabled = false;
                //刷新委托单列表数据标志开启
                isFrushWeituoDataList = true;
                //接收到委托单列表数据标志关闭
                receivedFlag_Order = false;
                // With canTradeInnerFlag set, the order lists are cleared completely, but pending
                // orders are pruned instead. An item is removed when it is not an inner contract,
                // or when InnerTradeFlag is true. So with InnerTradeFlag false, only
                // inner-contract pending orders survive; with it true, all are removed.
                if (canTradeInnerFlag)
                {
                    WeiTuoDataListDisplay.Clear();
                    weituoListRow.Clear();
                    WeiTuoDataList.Clear();
                    // Walking from the end means each Remove only shifts items already visited, so
                    // no index is skipped. Each removal takes the list's lock.
                    for (int i = GuaDanDataList.Count - 1; i >= 0; i--)
                    {
                        GuaDanInfo item = GuaDanDataList[i];
                        if (!Utils.isInnerContractNew(item.jiaoyisuo_code) || InnerTradeFlag)
                        {
                            lock (GuaDanDataList)
                            {
                                GuaDanDataList.Remove(item);
                            }
                        }
                    }
                }
                else
                {
                    //清空委托单列表数据
                    WeiTuoDataList.Clear();
                    weituoListRow.Clear();
                    WeiTuoDataListDisplay.Clear();
                    GuaDanDataList.Clear();
                }
                // All three order lookup dictionaries are emptied in both branches, so the
                // refreshed order list starts from no keyed entries.
                weituoDataDic.Clear();
                weituoDataDicLocal.Clear();
                weituoDataDicOrderNo.Clear();

                // The refresh and received flags are already set when this request goes out, and
                // the button stays disabled until they are cleared, for example by the cancel
                // button.
                sendRestOrderListRequestMessage(true);
                //设置「下一条请求电文」为「未知」
                nextRequestCommandCode = "";
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 刷新成交数据事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Frush_Filled_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isLogin())
                {
                    return;
                }
                //开始加载数据，开始界面模态状态
                beginLoadData("加载成交数据");
                //开始刷新数据後，刷新按钮暂时不可用
                button_Frush_Filled.IsEnabled = false;
                //刷新成交单列表数据标志开启
                isFrushFilledDataList = true;
                //接收到成交单列表数据标志关闭
                receivedFlag_Filled = false;
                // Same pruning rule as the order refresh, applied to three fill lists. With
                // InnerTradeFlag false, a fill on an inner exchange code is kept and one on any
                // other exchange is removed. With it true, every item is removed.
                if (canTradeInnerFlag)
                {
                    ChengJiaoDetailDataListDisplay.Clear();
                    ChengJiaoDetailDataList.Clear();
                    // Each list is walked backwards so Remove does not skip the next item, and
                    // each removal locks that list.
                    for (int i = ChengJiaoSelfDataList.Count - 1; i >= 0; i--)
                    {
                        ChengJiaoSelfInfo item = ChengJiaoSelfDataList[i];
                        if (!Utils.isInnerContractNew(item.jiaoyisuo_code) || InnerTradeFlag)
                        {
                            lock (ChengJiaoSelfDataList)
                            {
                                ChengJiaoSelfDataList.Remove(item);
                            }
                        }
                    }
                    for (int i = ChengJiaoSubDataList.Count - 1; i >= 0; i--)
                    {
                        ChengJiaoInfo item = ChengJiaoSubDataList[i];
                        if (!Utils.isInnerContractNew(item.jiaoyisuo_code) || InnerTradeFlag)
                        {
                            lock (ChengJiaoSubDataList)
                            {
                                ChengJiaoSubDataList.Remove(item);
                            }
                        }
                    }
                    for (int i = ChengJiaoDataList.Count - 1; i >= 0; i--)
                    {
                        ChengJiaoInfo item = ChengJiaoDataList[i];
                        if (!Utils.isInnerContractNew(item.jiaoyisuo_code) || InnerTradeFlag)
                        {

                            lock (ChengJiaoDataList)
                            {
                                ChengJiaoDataList.Remove(item);
                            }
                        }
                    }
                }
                else
                {
                    //清空成交单列表数据
                    ChengJiaoDetailDataList.Clear();
                    ChengJiaoDetailDataListDisplay.Clear();
                    ChengJiaoSelfDataList.Clear();
                    ChengJiaoSubDataList.Clear();
                    ChengJiaoDataList.Clear();
                }
                // The request is sent only after the local fill lists have been cleared or pruned,
                // and after the refresh flags are set.
                sendRestFilledListRequestMessage(true);
                //设置「下一条请求电文」为「未知」
                nextRequestCommandCode = "";
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }

        }
        /// <summary>
        /// 刷新资金数据事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_FrushZijinData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isLogin())
                {
                    return;
                }
                //开始加载数据，开始界面模态状态
                beginLoadData("加载资金数据");
                //开始刷新数据後，刷新按钮暂时不可用
                button_FrushZijinData.IsEnabled = false;
                //刷新资金列表数据标志开启
                isFrushAccountDataList = true;
                //接收到资金列表数据标志关闭
                receivedFlag_Account = false;

                //清空资金列表数据
                ZiJinDataList.Clear();

                sendAccountInfoRequestMessage(true);
                //设置「下一条请求电文」为「未知」
                nextRequestCommandCode = "";
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }

        }


        /// <summary>
        /// 加载数据界面显示
        /// </summary>
        /// <param name="msg"></param>
        public void beginLoadData(String msg)
        {
            try
            {
                // Overlay setup runs only when it is hidden. It is sized to the window minus 10 on
                // each side, so a 1280x800 window gives 1270x790. Starting the overlay also pauses
                // the market-data flag. A second call while visible only replaces the message.
                if (stackpanel_loaddata.Visibility == System.Windows.Visibility.Hidden)
                {
                    stackpanel_loaddata.Width = this.ActualWidth - 10;
                    stackpanel_loaddata.Height = this.ActualHeight - 10;
                    stackpanel_loaddata.Margin = new System.Windows.Thickness(1, 1, 1, 1);
                    Border_loaddata.Width = stackpanel_loaddata.Width;
                    Border_loaddata.Height = stackpanel_loaddata.Height;
                    label_loaddata.Width = stackpanel_loaddata.Width;
                    label_loaddata.Height = stackpanel_loaddata.Height;
                    stackpanel_loaddata.Visibility = System.Windows.Visibility.Visible;
                    startReceiveMarketDataFlag = false;
                }

                // The message gets the in-progress suffix, so "加载委托数据" shows as "加载委托数据中...".
                label_loaddata_msg.Content = msg + "中...";
                label_loaddata_msg.Foreground = Brushes.Blue;
            }
            catch (Exception ex)
            {
                // If the setup fails, the market-data flag is turned back on so quotes are not
                // left paused behind a broken overlay.
                startReceiveMarketDataFlag = true;
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 卸载数据界面显示
        /// </summary>
        public void endLoadData()
        {
            try
            {
                // Only a visible overlay is hidden. The message is cleared in every case.
                if (stackpanel_loaddata.Visibility == System.Windows.Visibility.Visible)
                {
                    stackpanel_loaddata.Visibility = System.Windows.Visibility.Hidden;
                    startReceiveMarketDataFlag = true;
                }
                label_loaddata_msg.Content = "";
            }
            catch (Exception ex)
            {
                startReceiveMarketDataFlag = true;
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            // Runs after both the normal path and the catch, so every call leaves the market-data
            // flag on, even when the overlay was already hidden.
            startReceiveMarketDataFlag = true;
        }

        private void button_loaddata_cancel_click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each list refresh still in progress is abandoned: its flag is cleared and its
                // refresh button is enabled again.
                if (isFrushAccountDataList == true)
                {
                    isFrushAccountDataList = false;
                    button_FrushZijinData.IsEnabled = true;
                }
                if (isFrushFilledDataList == true)
                {
                    isFrushFilledDataList = false;
                    button_Frush_Filled.IsEnabled = true;
                }
                if (isFrushHoldDataList == true)
                {
                    isFrushHoldDataList = false;
                    button_Frush_ChiCang.IsEnabled = true;
                }
                if (isFrushWeituoDataList == true)
                {
                    isFrushWeituoDataList = false;
                    button_FrushWeiTuoData.IsEnabled = true;
                }
                // The overlay is hidden only after the flags are reset, and loadDataFlag is
                // cleared last.
                endLoadData();
                loadDataFlag = false;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        #endregion

        /// <summary>
        /// 是否跟随最新价
        /// </summary>
        public void changeFollowPriceDataBind()
        {
            try
            {
                // Wraps the market-price-to-order-price binding so that any failure is logged
                // through logException and not raised to the caller.
                bingMarketPriceToWeiTuoPrice();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void checkBox_FollowPrice_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Nothing happens before xiadanInfo exists. While loadDataFlag is true, the
                // checkbox does not change the saved setting, but the binding is still refreshed.
                if (xiadanInfo != null)
                {
                    if (loadDataFlag == false)
                    {
                        if (checkBox_FollowPrice.IsChecked == true)
                        {
                            // The checkbox state is stored as "1" or "0" and written to
                            // selfXiadanConfig under section "Normal". Both follow-price
                            // checkboxes write this same key, so they share one setting.
                            xiadanInfo.Normal_WeiTuo_HangQing_SamePrice_Flag = "1";
                        }
                        else
                        {
                            xiadanInfo.Normal_WeiTuo_HangQing_SamePrice_Flag = "0";
                        }
                        Utils.updateDictionaryValue("Normal",
                            "Normal_WeiTuo_HangQing_SamePrice_Flag", xiadanInfo.Normal_WeiTuo_HangQing_SamePrice_Flag, selfXiadanConfig, true);
                    }
                    changeFollowPriceDataBind();
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void checkBox_FollowPrice2_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (xiadanInfo != null)
                {
                    if (loadDataFlag == false)
                    {
                        // Same as the first follow-price checkbox: it writes the shared setting
                        // only when data is not loading, then rebinds.
                        if (checkBox_FollowPrice2.IsChecked == true)
                        {
                            xiadanInfo.Normal_WeiTuo_HangQing_SamePrice_Flag = "1";
                        }
                        else
                        {
                            xiadanInfo.Normal_WeiTuo_HangQing_SamePrice_Flag = "0";
                        }
                        Utils.updateDictionaryValue("Normal",
                            "Normal_WeiTuo_HangQing_SamePrice_Flag", xiadanInfo.Normal_WeiTuo_HangQing_SamePrice_Flag, selfXiadanConfig, true);
                    }
                    changeFollowPriceDataBind();
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        #region 条件单

        /// <summary>
        /// 条件单Tabitem切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl_TiaoJian_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// 条件单DataGrid切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid_TiaoJian_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // CurrentItem is tried first; when it is not a ConditionOrderInfo and a row is
                // selected, the row at SelectedIndex is used instead.
                ConditionOrderInfo dataItem = dataGrid_TiaoJian.CurrentItem as ConditionOrderInfo;
                if (dataItem == null && dataGrid_TiaoJian.SelectedIndex != -1)
                {
                    dataItem = dataGrid_TiaoJian.Items[dataGrid_TiaoJian.SelectedIndex] as ConditionOrderInfo;
                }
                // Only a row with a non-empty contract number moves the quote grid selection to
                // that contract and exchange.
                if ((dataItem != null) && !Utils.isNull(dataItem.contractNo))
                {
                    selectHangQingRowByCode(dataItem.contractNo, dataItem.exchangeNo);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 显示条件单错误日志
        /// </summary>
        /// <param name="ex"></param>
        public void logException(Exception ex)
        {
            try
            {
                // Does nothing when the logger is not yet set, and any error raised while logging
                // is caught and discarded, so this method never throws.
                if (exceptionMsgLog != null)
                {
                    exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                }
            }
            catch (Exception ex1)
            {
                ex1.GetHashCode();
            }
        }

        /// <summary>
        /// 行情是左键单击选择，条件单是右键菜单选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_TiaoJian_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            // Applies the shared auto-width routine to the condition grid.
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_TiaoJian);
        }
        /// <summary>
        /// 行情是左键单击选择，条件是右键菜单选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_TiaoJian_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The column setup window gets the condition grid's column file. Unlike the other
                // dialogs here, it opens modeless with Show.
                ColumnDisplay columnWin = new ColumnDisplay(ColumnDisplayFile_tiaojian);
                columnWin.Owner = this;
                columnWin.Show();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 条件单菜单增加事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_TiaoJian_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // currSelectedContract is a row index into the quote grid, and a negative value
                // means no contract is chosen. If the bound item is not a StockInfo, stockInfo is
                // null and the next line throws, which is logged below.
                if (currSelectedContract >= 0)
                {
                    StockInfo stockInfo = dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem as StockInfo;

                    if (Utils.isInnerContractNew(stockInfo.jiaoyisuo))
                    {
                        System.Windows.Forms.MessageBox.Show("内盘合约暂不支持条件单", "条件单提示");
                        return;
                    }

                    // Contracts whose productType is the strategy name or "D" are refused, as are
                    // inner contracts before them.
                    if (stockInfo.productType == Constants.STARTEGY_NAME || stockInfo.productType == "D")
                    {
                        System.Windows.Forms.MessageBox.Show("策略合约暂不支持条件单", "条件单提示");
                        return;
                    }


                    ConditionSet conditionSet = new ConditionSet();
                    conditionSet.Owner = this;
                    // A new condition order is started from the contract code through setContract.
                    // Editing instead uses init with an existing row.
                    conditionSet.setContract( stockInfo.code);
                    conditionSet.ShowInTaskbar = false;
                    conditionSet.ShowActivated = true;
                    conditionSet.ShowDialog();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请先选择要设置条件单的合约！", "条件单提示");
                    return;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void button_AddTiaoJianData_Click(object sender, RoutedEventArgs e)
        {
            // Both arguments are null; the add handler reads only the current selection, never
            // sender or e.
            MenuItem_DataGrid_TiaoJian_Add_Click(null, null);
        }

        private void button_FrushTiaoJianData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The inner catch logs directly; the outer catch through logException handles
                // anything thrown outside it.
                try
                {
                    if (!isLogin())
                    {
                        return;
                    }
                    beginLoadData("加载条件单数据");
                    button_FrushTiaoJianData.IsEnabled = false;
                    isFrushConditionDataList = true;
                    receivedFlag_Condition = false;

                    // Condition orders have no inner split and are cleared fully before the list
                    // request is sent.
                    conditionDataList.Clear();


                    sendConditionSetListRequestMessage(true);
                    //设置「下一条请求电文」为「未知」
                    nextRequestCommandCode = "";
                }
                catch (Exception ex)
                {
                    exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                }
        
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 条件单修改菜单处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_ModifyTiaoJianData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dataGrid_TiaoJian.SelectedItem != null)
                {
                    ConditionOrderInfo dataItem = dataGrid_TiaoJian.SelectedItem as ConditionOrderInfo;
                    // Only untriggered condition orders can be edited. A selected item that is not
                    // a ConditionOrderInfo makes dataItem null; the access here then throws and is
                    // logged.
                    if (dataItem.tjStatus != Constants.CONDITION_ORDER_STATUS_WEICHUFA)
                    {
                        System.Windows.Forms.MessageBox.Show("只有状态为未触发的条件单数据才能做修改操作！", "提示信息");
                        return;
                    }
                    else
                    {

                        ConditionSet conditionSet = new ConditionSet();
                        conditionSet.Owner = this;
                        conditionSet.ShowInTaskbar = false;
                        conditionSet.ShowActivated = true;
                        // init loads the existing order into the dialog before ShowDialog, so the
                        // dialog opens in edit mode.
                        conditionSet.init(dataItem);
                        conditionSet.ShowDialog();
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请先选择要修改的条件单数据！", "提示信息");
                    return;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void MenuItem_DataGrid_TiaoJian_Modify_Click(object sender, RoutedEventArgs e)
        {
            button_ModifyTiaoJianData_Click(null, null);
        }

        private void button_DelTiaoJianData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dataGrid_TiaoJian.SelectedItem != null)
                {
                    ConditionOrderInfo dataItem = dataGrid_TiaoJian.SelectedItem as ConditionOrderInfo;
                    // Deletion follows the same rule: only untriggered condition orders can be
                    // deleted.
                    if (dataItem.tjStatus != Constants.CONDITION_ORDER_STATUS_WEICHUFA)
                    {
                        System.Windows.Forms.MessageBox.Show("只有状态为未触发的条件单数据才能做删除操作！", "提示信息");
                        return;
                    }
                    else
                    {
                        // The delete request is sent only after OK is chosen. The grid is not
                        // changed here; only the request is sent.
                        if (System.Windows.Forms.MessageBox.Show("您确定要删除这条条件单数据吗！", "提示信息", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                        {
                            CommonClassLib.NetInfo netInfo = new CommonClassLib.NetInfo();
                            netInfo.code = CommonClassLib.CommandCode.ConditionDel;
                            netInfo.accountNo = currentUser;
                            CommonClassLib.ConditionDelInfo condition = new CommonClassLib.ConditionDelInfo();
                            // The request carries the order's sequence number as conditionNo and
                            // its frontId, serialized into infoT and sent under the ConditionDel
                            // command for the current user.
                            condition.conditionNo = dataItem.tjSequence;
                            //删除条件委托时须发送frontId，否则修改后生成的新条件单无法删除
                            condition.frontId = dataItem.frontId;
                            netInfo.infoT = condition.MyToString();
                            SendData(netInfo);
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请先选择要删除的条件单数据！", "提示信息");
                    return;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void MenuItem_DataGrid_TiaoJian_Del_Click(object sender, RoutedEventArgs e)
        {
            button_DelTiaoJianData_Click(null, null);
        }

        /// <summary>
        /// 查询，条件单信息
        /// </summary>
        private void MenuItem_Search_ConditionInfo_Click(object sender, RoutedEventArgs e)
        {
            // Picks the tab by its position from the end: with 10 tabs the index is 4. Adding or
            // removing tabs after the condition tab changes which tab this opens.
            changeTabFontDisplay(tabControl_ChaXun.Items[tabControl_ChaXun.Items.Count - 6] as TabItem);

        }

        /// <summary>
        /// 交易错误信息查询
        /// </summary>
        private void MenuItem_Search_ErrotInfo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the trade error log as a modal dialog owned by this window.
                ErrorInfoWin openWin = new ErrorInfoWin();
                openWin.Owner = this;
                openWin.ShowDialog();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #endregion

        #region 汇率相关

        private void textBox_Rate_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                TextBox textBox = sender as TextBox;
                // The wheel direction becomes a flag: positive delta gives 1, negative gives 2,
                // and zero gives 0.
                int maiFlag = 0;
                if (e.Delta > 0)
                {
                    maiFlag = 1;
                }
                else if (e.Delta < 0)
                {
                    maiFlag = 2;
                }

                // The step is 1 by default, or 0.1 when checkBox_Rate is ticked. It is passed as a
                // decimal here, while the scrollbar handler uses a double.
                decimal addPrice = 1;
                if (checkBox_Rate.IsChecked == true)
                {
                    addPrice = (decimal)0.1;
                }
                Utils.textBoxDoubleValueChangeWheelNotPrice(textBox, maiFlag, addPrice, false);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void textBox_Rate_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox textbox = sender as TextBox;
                // The rate is saved only while the box is not focused, so values set by wheel or
                // scrollbar are saved but each typed keystroke is not.
                if (!textbox.IsFocused)
                {
                    saveOrderRate(textbox);

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void scrollBar_Rate_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                System.Windows.Controls.Primitives.ScrollBar scrollBar = sender as System.Windows.Controls.Primitives.ScrollBar;
                // The scrollbar uses the same step rule as the wheel, 1 or 0.1, and always writes
                // to textBox_Rate.
                double addPrice = 1;
                if (checkBox_Rate.IsChecked == true)
                {
                    addPrice = 0.1;
                }
                Utils.textBoxDoubleValueChange(textBox_Rate, scrollBar, addPrice, false);
                // Focus moves to the scrollbar after the value changes.
                scrollBar.Focus();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void textBox_Rate2_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                TextBox textBox = sender as TextBox;
                // Same wheel-to-flag mapping as the first rate box: up gives 1, down gives 2, no
                // movement gives 0.
                int maiFlag = 0;
                if (e.Delta > 0)
                {
                    maiFlag = 1;
                }
                else if (e.Delta < 0)
                {
                    maiFlag = 2;
                }

                // This box's step follows checkBox_Rate2, not checkBox_Rate.
                decimal addPrice = 1;
                if (checkBox_Rate2.IsChecked == true)
                {
                    addPrice = (decimal)0.1;
                }
                Utils.textBoxDoubleValueChangeWheelNotPrice(textBox, maiFlag, addPrice, false);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void textBox_Rate2_TextChanged(object sender, TextChangedEventArgs e)
        {

            try
            {
                TextBox textbox = sender as TextBox;
                // Same rule as the first rate box: save only when the change did not come from
                // typing in the focused box.
                if (!textbox.IsFocused)
                {
                    saveOrderRate(textbox);

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void scrollBar_Rate2_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                System.Windows.Controls.Primitives.ScrollBar scrollBar = sender as System.Windows.Controls.Primitives.ScrollBar;
                // Step of 1 or 0.1 chosen by checkBox_Rate2, always applied to textBox_Rate2.
                // Unlike the first rate scrollbar, focus stays where it is.
                double addPrice = 1;
                if (checkBox_Rate2.IsChecked == true)
                {

                    addPrice = 0.1;
                }
                Utils.textBoxDoubleValueChange(textBox_Rate2, scrollBar, addPrice, false);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void checkBox_Rate2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The second checkbox is copied onto the first, one way only. Setting IsChecked in
                // code does not raise Click, so checkBox_Rate's own click handling does not run.
                if (checkBox_Rate2.IsChecked == true)
                {
                    checkBox_Rate.IsChecked = true;
                }
                else
                {

                    checkBox_Rate.IsChecked = false;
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
