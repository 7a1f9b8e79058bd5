/*
 * Places domestic futures orders from the order-entry panel and turns broker order responses into
 * rows of the order grids. generateWeiTuoInfo_Inner reads the visible entry panel, takes a local
 * number from getLocalNo_Inner and settles the open/close direction through
 * setKaiPingByWeiTuoInfo. do_inner_order then optionally confirms the order, puts the row at the
 * head of three shared lists and sends it through frontServerConnectionObj_CITT.
 * generateOrderInfoByWeituoInfo and generateOrderInfoByWeituoInfoInner serialize a row into an
 * ORDER NetInfo with different account sources. generateOrderDataInner matches each response to a
 * row by local number; when none matches, it creates the row, registers it in the local-number and
 * order-number dictionaries and attaches strategy child orders to their parent row.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using CommonClassLib;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CommonFunction;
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
        /// Cancels the child orders of the selected strategy row that are still queued or partly
        /// filled. It acts only when the row has children, its local number starts with the
        /// strategy prefix, and the expanded detail grid under weituoOldSelectedRow exists and
        /// holds items. When Normal_Auto_Update_Flag is "1" the user must confirm first. Each child
        /// is passed to cancelSelectedWeiTuoData with false as the second argument.
        /// </summary>
        private void MenuItem_DataGrid_CancelWeiTuoDetail_All_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                WeiTuoInfo selectedTmp = this.dataGrid_WeiTuo.SelectedItem as WeiTuoInfo;
                if (selectedTmp == null || selectedTmp.WeiTuoDataList.Count == 0)
                {
                    return;
                }
                // Rows whose local number lacks the strategy prefix have no child list to cancel
                // in bulk, so the handler leaves them alone.
                if (!selectedTmp.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                {
                    return;
                }
                if (weituoOldSelectedRow != null)
                {
                    // The detail grid sits inside the visual tree of the last selected row.
                    // FindVisualChildByName searches that tree by name, and a null result here
                    // simply ends the handler.
                    DataGrid selectDataGrid = FindVisualChildByName<DataGrid>(weituoOldSelectedRow, "dataGrid_WeiTuoDetail");
                    if (selectDataGrid != null)
                    {
                        if (selectDataGrid.HasItems)
                        {
                            // With flag "1" a single confirmation covers all children. Cancel or
                            // closing the box sends nothing.
                            if (xiadanInfo.Normal_Auto_Update_Flag == "1")  //合并撤单时弹出确认提示框
                            {
                                if (System.Windows.Forms.MessageBox.Show("您确定要撤单吗？", "撤单提示", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                                {
                                    foreach (var item in selectedTmp.WeiTuoDataList)
                                    {
                                        // Only the queued and partly filled statuses are
                                        // cancelled. Children in any other status are skipped, so
                                        // repeating the command does not resend cancels for
                                        // finished children.
                                        if (item.status == Constants.TRADE_STATUS_YIPAIDUI || item.status == Constants.TRADE_STATUS_BUFEN)
                                        {
                                            cancelSelectedWeiTuoData(item, false);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Same loop as the confirmed branch, run without asking when the
                                // flag is anything other than "1".
                                foreach (var item in selectedTmp.WeiTuoDataList)
                                {
                                    if (item.status == Constants.TRADE_STATUS_YIPAIDUI || item.status == Constants.TRADE_STATUS_BUFEN)
                                    {
                                        cancelSelectedWeiTuoData(item, false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception thrown while cancelling one child ends the whole handler after
                // logging, so children later in the list are not cancelled.
                logException(ex);
            }
        }

        /// <summary>
        /// Opens the ModifyOrder dialog for the row selected in the expanded detail grid of the
        /// last selected strategy row. Orders on KRX and on domestic exchanges are refused with a
        /// message box, and only queued or partly filled orders reach the dialog.
        /// </summary>
        private void MenuItem_DataGrid_ModifyOrderDetail_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (weituoOldSelectedRow != null)
                {
                    DataGrid selectDataGrid = FindVisualChildByName<DataGrid>(weituoOldSelectedRow, "dataGrid_WeiTuoDetail");
                    if (selectDataGrid != null)
                    {
                        // SelectedIndex is -1 when nothing is selected in the detail grid, so the
                        // handler does nothing in that case.
                        if (selectDataGrid.SelectedIndex >= 0)
                        {
                            WeiTuoInfo selectedTmp = selectDataGrid.SelectedItem as WeiTuoInfo;
                            if (selectedTmp.jiaoyisuo_code == "KRX")
                            {
                                System.Windows.Forms.MessageBox.Show("韩国市场暂时不支持改单操作！", "改单提示");
                                return;
                            }
                            // Checked after the KRX test. Either refusal returns before any window
                            // is created.
                            if (Utils.isInnerContractNew(selectedTmp.jiaoyisuo_code))
                            {
                                System.Windows.Forms.MessageBox.Show("国内市场市场暂时不支持改单操作！", "改单提示");
                                return;
                            }
                            if (selectedTmp.status == Constants.TRADE_STATUS_YIPAIDUI || selectedTmp.status == Constants.TRADE_STATUS_BUFEN)
                            {
                                // The dialog receives the row object itself, so whatever
                                // ModifyOrder changes on it is visible in the grid that shows it.
                                ModifyOrder modifyOrderWindows = new ModifyOrder(selectedTmp);
                                // Making the main window the owner keeps the dialog above it. With
                                // ShowInTaskbar false it gets no taskbar entry of its own, and
                                // ShowDialog blocks this handler until the dialog closes.
                                modifyOrderWindows.Owner = this;
                                modifyOrderWindows.ShowInTaskbar = false;
                                modifyOrderWindows.ShowDialog();
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("只有已排队和部分成交状态的定单才能做改单操作！", "改单提示");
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

        #region 下单处理

        /// <summary>
        /// 国内期货
        /// </summary>
        /// <param name="stockInfo"></param>
        /// <param name="buySale"></param>
        public void do_inner_order(StockInfo stockInfo, string buySale)
        {
            // Builds the order from the entry panel, optionally shows a summary for confirmation,
            // records the row and sends it. generateWeiTuoInfo_Inner returns null when the
            // open/close direction cannot be settled or an exception occurs. In that case nothing
            // is recorded or sent.
            try
            {
                WeiTuoInfo weituoInfoTmp = generateWeiTuoInfo_Inner(stockInfo, buySale);
                if (weituoInfoTmp == null) return;
                // The confirmation summary is shown only when
                // Normal_Zeor_WeiTuoPrice_Can_Trade_Flag is "1". Any other value places the order
                // at once.
                if (xiadanInfo.Normal_Zeor_WeiTuoPrice_Can_Trade_Flag == "1")
                {
                    string msg = "您要下单的信息为：\r\n\r\n";
                    msg += "    合约名称：" + weituoInfoTmp.name + "\r\n";
                    msg += "    合约代码：" + weituoInfoTmp.code + "\r\n";
                    msg += "    买卖方向：" + weituoInfoTmp.buySale + "\r\n";
                    msg += "    开平方向：" + weituoInfoTmp.addReduce + "\r\n";
                    msg += "    定单类型：" + weituoInfoTmp.orderType + "\r\n";
                    // The price line appears for limit and stop-limit orders and the trigger line
                    // for stop-market and stop-limit orders. A stop-limit order therefore shows
                    // both lines and a plain market order shows neither.
                    if (weituoInfoTmp.orderType == Constants.TRADE_ORDERTYPE_LIMIT || weituoInfoTmp.orderType == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                    {
                        msg += "    委托价格：" + weituoInfoTmp.tradePrice + "\r\n";
                    }
                    if (weituoInfoTmp.orderType == Constants.TRADE_ORDERTYPE_STOPMARKET || weituoInfoTmp.orderType == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                    {
                        msg += "    触发价格：" + weituoInfoTmp.triggerPrice + "\r\n";
                    }
                    msg += "    委托数量：" + weituoInfoTmp.tradeNumber + "\r\n";
                    msg += "\r\n    有效日期：" + weituoInfoTmp.validDate + "\r\n";
                    msg += "\r\n您确定要下单吗？";
                    // Only Cancel aborts the order. OK and any other result fall through to
                    // placing it.
                    if (System.Windows.Forms.MessageBox.Show(msg, "下单确认信息", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }
                }
                // The same row object goes to the head of all three lists, so the newest order
                // comes first in each one. Each list has its own lock, so another thread can
                // briefly see the row in one list but not yet in the others.
                lock (WeiTuoDataListInnerTmp) //委托记录
                {
                    WeiTuoDataListInnerTmp.Insert(0, weituoInfoTmp);
                }
                lock (WeiTuoDataList) //委托记录
                {
                    WeiTuoDataList.Insert(0, weituoInfoTmp);
                }
                lock (WeiTuoDataListDisplay) //委托记录
                {
                    WeiTuoDataListDisplay.Insert(0, weituoInfoTmp);
                }
                // All three lists already hold the row before PlaceOrder is called. PlaceOrder
                // takes the WeiTuoInfo itself rather than a prepared NetInfo.
                frontServerConnectionObj_CITT.PlaceOrder(weituoInfoTmp);
                // The entry fields are cleared after sending unless Normal_OrderData_Keep_Flag is
                // "1".
                if (xiadanInfo.Normal_OrderData_Keep_Flag != "1")
                {
                    clearOrderData();
                }

                //自动转到定单页面
                if (xiadanInfo.Normal_XiaDan_Go_WeiTuo_Flag.Equals(Constants.FLAG_ON))
                {
                    // The last tab of tabControl_ChaXun is the one handed to changeTabFontDisplay.
                    // Adding a tab after it would change which page this selects.
                    changeTabFontDisplay(this.tabControl_ChaXun.Items[this.tabControl_ChaXun.Items.Count - 1] as TabItem);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 通过策略委托信息生成委托信息
        /// </summary>
        /// <param name="weituo"></param>
        /// <returns></returns>
        public NetInfo generateOrderInfoByWeituoInfo(WeiTuoInfo weituo)
        {
            // Serializes a row into an ORDER NetInfo. Account number and trade password come from
            // the first loginInfoList entry whose FCurrencyNo equals the row's currencyNo, and
            // both stay unset when no entry matches. The method also changes the row itself: it
            // may blank tradePrice, always sets accountNo, and clears addReduce for exchanges that
            // are not domestic. It returns null after logging on any exception.
            try
            {
                NetInfo info = new NetInfo();
                OrderInfo infoT = new OrderInfo();
                infoT.userId = currentUser;
                infoT.FIsRiskOrder = "C";
                infoT.strategyId = weituo.strategyId;
                var ltmp = loginInfoList.FirstOrDefault(p => p.FCurrencyNo == weituo.currencyNo);
                if (ltmp != null)
                {
                    infoT.accountNo = ltmp.accountNo;
                    infoT.tradePwd = ltmp.tradePwd;
                }
                infoT.exchangeCode = weituo.jiaoyisuo_code;  //交易所
                // An exchange code equal to STARTEGY_NAME is replaced by STARTEGY_CODE in the
                // outgoing data only. The row keeps its own jiaoyisuo_code.
                if (infoT.exchangeCode == Constants.STARTEGY_NAME)
                {
                    infoT.exchangeCode = Constants.STARTEGY_CODE;
                }

                infoT.code = weituo.code;      //合约代码
                // buySale and validDate hold display names on the row and are turned into codes
                // through Utils before sending. Other fields are copied as they are.
                infoT.buySale = Utils.getBuySaleByName(weituo.buySale);   //买卖方向
                infoT.orderNumber = weituo.tradeNumber;  //下单数量
                infoT.orderPrice = weituo.tradePrice;      //下单价格
                infoT.tradeType = weituo.fillType;      //成交方式
                infoT.priceType = weituo.priceType;       //价格类型
                infoT.triggerPrice = weituo.triggerPrice;    //触发价格
                infoT.validDate = Utils.getValidateByName(weituo.validDate);       //有效期

                info.code = CommandCode.ORDER;
                // localSystemCode carries the row's local number, which is the key used later to
                // match responses back to this row.
                info.localSystemCode = weituo.localNo;
                info.accountNo = infoT.accountNo;
                info.exchangeCode = infoT.exchangeCode;
                // Price types "2" and "4" blank the price shown on the row and the price sent.
                if (weituo.priceType == "2" || weituo.priceType == "4")
                {
                    infoT.orderPrice = "";
                    weituo.tradePrice = "";
                }
                weituo.accountNo = infoT.accountNo;
                // Only domestic exchanges send an open/close code. For any other exchange
                // infoT.addReduce is left unset and the row's displayed value is cleared to "".
                if (Utils.isInnerContractNew(weituo.jiaoyisuo_code))
                {
                    infoT.addReduce = Utils.getAddReduceByName(weituo.addReduce);
                }
                else
                {
                    weituo.addReduce = "";
                }
                // MyToString fixes the OrderInfo content into the infoT string, so any field
                // changed after this line is not sent.
                info.infoT = infoT.MyToString();
                return info;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// 国内下单信息
        /// </summary>
        /// <param name="weituo"></param>
        /// <returns></returns>
        public NetInfo generateOrderInfoByWeituoInfoInner(WeiTuoInfo weituo)
        {
            // Serializes a row into an ORDER NetInfo using the domestic login: broker id as the
            // account, currentUserInner as the user, currentUserInnerPwd as the password, and a
            // systemCode equal to the local number. Unlike generateOrderInfoByWeituoInfo, it does
            // no currency lookup and no STARTEGY mapping, and it always sends an open/close code.
            // It returns null after logging on any exception.
            try
            {
                NetInfo info = new NetInfo();
                OrderInfo infoT = new OrderInfo();
                info.code = CommandCode.ORDER;
                info.accountNo = currentUserInnerBrokerId;
                info.exchangeCode = weituo.jiaoyisuo_code;  //交易所
                info.localSystemCode = weituo.localNo;
                info.systemCode = info.localSystemCode;

                infoT.FIsRiskOrder = "C";
                infoT.userId = currentUserInner;
                infoT.tradePwd = currentUserInnerPwd;
                infoT.accountNo = currentUserInnerBrokerId;
                infoT.exchangeCode = weituo.jiaoyisuo_code;  //交易所

                infoT.code = weituo.code;      //合约代码
                infoT.orderPrice = weituo.tradePrice;      //下单价格
                infoT.orderNumber = weituo.tradeNumber;  //下单数量
                infoT.buySale = Utils.getBuySaleByName(weituo.buySale);   //买卖方向
                infoT.priceType = weituo.priceType;       //价格类型
                // For price type "2" the price sent is "0" whatever the row holds. The row's own
                // tradePrice is not changed.
                if (infoT.priceType == "2")
                {
                    infoT.orderPrice = "0";
                }
                infoT.validDate = Utils.getValidateByName(weituo.validDate);       //有效期
                infoT.addReduce = Utils.getAddReduceByName(weituo.addReduce);
                // The row's open/close color is taken from its display name, before the outgoing
                // code is remapped below.
                weituo.cellFontColor3 = Utils.getAddReduceColor(weituo.addReduce);
                // Outside SHFE, open/close codes "3" and "4" are sent as "2", while SHFE keeps
                // them. Example: a row whose code maps to "4" on any other exchange goes out as
                // "2".
                if (infoT.exchangeCode != "SHFE")
                {
                    if (infoT.addReduce == "3" || infoT.addReduce == "4")
                    {
                        infoT.addReduce = "2";
                    }
                }
                info.infoT = infoT.MyToString();
                return info;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// 根据委托信息和开单方式分析得出最后确认的开平信息
        /// </summary>
        /// <param name="weituo"></param>
        /// <returns></returns>
        public string setKaiPingByWeiTuoInfo(WeiTuoInfo weituo)
        {
            // Settles the open/close direction. Most values pass through unchanged.
            // TRADE_KAIPING_AUTO is resolved from current positions, and TRADE_KAIPING_PINGJIN
            // becomes TRADE_KAIPING_PINGCANG outside SHFE and SHEN. It returns "" when an
            // automatic close cannot be split between today's and earlier positions. On an
            // exception it returns the row's original value.
            string ret = weituo.addReduce;
            try
            {
                if (weituo.addReduce == Constants.TRADE_KAIPING_AUTO)
                {
                    int totalHoldCount = 0;
                    int todayHoldCount = 0;
                    int tradeCountTmp = Utils.PaseInt(weituo.tradeNumber);
                    // Every holdDataListInner entry with the same contract code is added up. A buy
                    // counts the sale-side holdings it would close, and a sell counts the buy-side
                    // holdings. A side that is neither leaves both totals at 0.
                    for (int i = 0; i < holdDataListInner.Count; i++)
                    {
                        HoldInfoInner holdInfoTmp = holdDataListInner[i];
                        if (holdInfoTmp.code == weituo.code)
                        {
                            if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                totalHoldCount += holdInfoTmp.totalHoldSaleNumber;
                                todayHoldCount += holdInfoTmp.todayHoldSaleNumber;
                            }
                            else if (weituo.buySale == Constants.TRADE_BUYSALE_SALE)
                            {
                                totalHoldCount += holdInfoTmp.totalHoldBuyNumber;
                                todayHoldCount += holdInfoTmp.todayHoldBuyNumber;
                            }
                        }
                    }
                    // Example outside SHFE/SHEN: buying 2 with 3 short held gives 3 ≥ 2, so the
                    // result is close. Buying 4 gives 3 < 4, so the whole quantity opens. A
                    // quantity of 0 makes 0 ≥ 0 true and takes the close path even with no
                    // position.
                    if (totalHoldCount >= tradeCountTmp)
                    {
                        // SHFE and SHEN split close-today from close-yesterday. Example: selling 5
                        // with 8 long, 3 of them today. Today's 3 < 5, yesterday's 8-3=5 ≥ 5, so
                        // the result is close (yesterday). Selling 6 instead: neither 3 nor 5
                        // covers it, so the result is empty and the caller asks the user to choose.
                        if (weituo.jiaoyisuo_code == "SHFE" || weituo.jiaoyisuo_code == "SHEN")
                        {
                            if (todayHoldCount >= tradeCountTmp)
                            {
                                ret = Constants.TRADE_KAIPING_PINGJIN;
                            }
                            else if (totalHoldCount - todayHoldCount >= tradeCountTmp)
                            {
                                ret = Constants.TRADE_KAIPING_PINGCANG;
                            }
                            else
                            {
                                ret = "";
                            }
                        }
                        else
                        {
                            ret = Constants.TRADE_KAIPING_PINGCANG;
                        }
                    }
                    else
                    {
                        ret = Constants.TRADE_KAIPING_KAICANG;
                    }
                    // The log line records the requested and the resolved direction together with
                    // both position totals used to decide.
                    errorMsgLog.log(LogLevel.IMPORTANT, "买卖：" + weituo.buySale + ";数量：" + weituo.tradeNumber + ";开平：" + weituo.addReduce + ";总持仓：" + totalHoldCount + ";总今仓：" + todayHoldCount + ";处理后的开平：" + ret);
                }
                else if (weituo.addReduce == Constants.TRADE_KAIPING_PINGJIN && weituo.jiaoyisuo_code != "SHFE" && weituo.jiaoyisuo_code != "SHEN")
                {
                    ret = Constants.TRADE_KAIPING_PINGCANG;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return ret;
        }
    
        /// <summary>
        /// 生成委托信息(国内)
        /// </summary>
        /// <param name="tmpInfo"></param>
        /// <param name="buySale"></param>
        /// <returns></returns>
        public WeiTuoInfo generateWeiTuoInfo_Inner(StockInfo tmpInfo, string buySale)
        {
            // Creates a new order row with default trigger fields, a requested status and the
            // current time. It fills contract fields from tmpInfo, takes a fresh local number and
            // reads the entry panel that is currently visible. It shows a message and returns null
            // when setKaiPingByWeiTuoInfo yields an empty direction, and it returns null after
            // logging on any exception.
            try
            {
                WeiTuoInfo infoTmp = new WeiTuoInfo();
                infoTmp.orderNo = "";
                infoTmp.triggerMethod = "无";
                infoTmp.triggerCondition = "无";
                infoTmp.triggerPrice = "0";
                infoTmp.triggerCancelFlag = "0";
                infoTmp.triggerCancelSeconds = "0";
                infoTmp.triggerReOrderFlag = "0";
                infoTmp.localNo = "";
                infoTmp.systemNo = "";
                infoTmp.status = Constants.TRADE_STATUS_YIQINGQIU;
                infoTmp.cellFontColor = System.Windows.Media.Brushes.Blue;
                infoTmp.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                infoTmp.submitTime = Utils.getCurrentTime();
                // Contract name, code, currency and exchange are filled only when tmpInfo is not
                // null. okAdvPrice starts as zero formatted to the contract's decimals.
                if (tmpInfo != null)
                {
                    infoTmp.code = Utils.nvl(tmpInfo.code);
                    infoTmp.name = Utils.nvl(tmpInfo.name);
                    infoTmp.currencyNo = tmpInfo.currencyNo;
                    infoTmp.currencyName = tmpInfo.currencyName;
                    infoTmp.tradeAddress = tmpInfo.jiaoyisuo_name;
                    infoTmp.jiaoyisuo_code = tmpInfo.jiaoyisuo;
                    infoTmp.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", tmpInfo.dotLength);
                }
                // The local number is the next counter value with Constants.endLocalNo appended.
                // It is taken before validation, so an order refused further down still uses up a
                // number.
                infoTmp.localNo = getLocalNo_Inner() + Constants.endLocalNo;

                // Two entry panels exist. When StackPanel_Order2 is visible the fields ending in 2
                // are read, otherwise the first set, and both branches apply the same rules.
                if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                {
                    // Round-tripping through PaseInt normalizes the quantity text, for example " 5
                    // " becomes "5".
                    infoTmp.tradeNumber = Utils.PaseInt(this.textBox_ShuLiang2.Text.Trim()).ToString();
                    infoTmp.buySale = Utils.nvl(this.textBox_MaiMai2.Text.Trim());
                    // priceType is a code derived from the combo box text, and the same text is
                    // compared again below to decide which prices to read.
                    infoTmp.priceType = Utils.getOrderTypeByName(this.comboBox_Price_Type2.SelectionBoxItem.ToString());
                    infoTmp.validDate = this.comboBox_Validate2.SelectionBoxItem.ToString();
                    // The trigger price starts as "0" formatted to the contract's decimals and is
                    // overwritten only for the two stop types.
                    infoTmp.triggerPrice = Utils.getFormatMoney_DotLenOld(infoTmp.triggerPrice, tmpInfo.dotLength);
                    // A market order reads no price, so tradePrice stays unset.
                    if (comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("市价"))
                    {
                    }
                    else if (comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价"))
                    {
                        infoTmp.tradePrice = Utils.getFormatMoney_DotLenOld(this.textBox_JiaGe2.Text.Trim(), tmpInfo.dotLength);
                    }
                    else if (comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价止损"))
                    {
                        infoTmp.tradePrice = Utils.getFormatMoney_DotLenOld(this.textBox_JiaGe2.Text.Trim(), tmpInfo.dotLength);
                        infoTmp.triggerPrice = Utils.getFormatMoney_DotLenOld(this.textBox_Condition_Price2.Text.Trim(), tmpInfo.dotLength);
                    }
                    else if (comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("市价止损"))
                    {
                        infoTmp.triggerPrice = Utils.getFormatMoney_DotLenOld(this.textBox_Condition_Price2.Text.Trim(), tmpInfo.dotLength);
                    }
                    infoTmp.addReduce = this.comboBox_KaiPing2.SelectionBoxItem.ToString();
                }
                else
                {
                    infoTmp.tradeNumber = Utils.PaseInt(this.textBox_ShuLiang.Text.Trim()).ToString();
                    infoTmp.buySale = Utils.nvl(this.textBox_MaiMai.Text.Trim());
                    infoTmp.priceType = Utils.getOrderTypeByName(this.comboBox_Price_Type.SelectionBoxItem.ToString());
                    infoTmp.validDate = this.comboBox_Validate.SelectionBoxItem.ToString();
                    infoTmp.triggerPrice = Utils.getFormatMoney_DotLenOld(infoTmp.triggerPrice, tmpInfo.dotLength);
                    if (comboBox_Price_Type.SelectionBoxItem.ToString().Equals("市价"))
                    {
                    }
                    else if (comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价"))
                    {
                        infoTmp.tradePrice = Utils.getFormatMoney_DotLenOld(this.textBox_JiaGe.Text.Trim(), tmpInfo.dotLength);
                    }
                    else if (comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价止损"))
                    {
                        infoTmp.tradePrice = Utils.getFormatMoney_DotLenOld(this.textBox_JiaGe.Text.Trim(), tmpInfo.dotLength);
                        infoTmp.triggerPrice = Utils.getFormatMoney_DotLenOld(this.textBox_Condition_Price.Text.Trim(), tmpInfo.dotLength);
                    }
                    else if (comboBox_Price_Type.SelectionBoxItem.ToString().Equals("市价止损"))
                    {
                        infoTmp.triggerPrice = Utils.getFormatMoney_DotLenOld(this.textBox_Condition_Price.Text.Trim(), tmpInfo.dotLength);
                    }
                    infoTmp.addReduce = this.comboBox_KaiPing.SelectionBoxItem.ToString();
                }
                // Resolved only after the panel is read, because the decision needs the code, side
                // and quantity just filled in.
                infoTmp.addReduce = setKaiPingByWeiTuoInfo(infoTmp);
                if (Utils.isNull(infoTmp.addReduce))
                {
                    System.Windows.Forms.MessageBox.Show("无法区分是平今还是平昨，请指定开平方向！", "下单提示");
                    return null;
                }

                // Both accountNo and xiadanUser are the domestic login user.
                infoTmp.accountNo = currentUserInner;
                infoTmp.cellFontColor2 = Utils.getBuySaleColor(infoTmp.buySale);
                // orderType is derived from the priceType code, so it matches the
                // TRADE_ORDERTYPE_* constants that do_inner_order compares against when building
                // the confirmation text.
                infoTmp.orderType = Utils.getOrderTypeByCd(infoTmp.priceType);
                infoTmp.cellFontColor3 = Utils.getKaiPingColor(infoTmp.addReduce);
                // A new row has nothing filled, so it takes the normal data font color.
                infoTmp.okNumber = "0";
                if (infoTmp.okNumber.Equals("0"))
                {
                    infoTmp.cellFontColor4 = other_brush_font_data;
                }
                else
                {
                    infoTmp.cellFontColor4 = System.Windows.Media.Brushes.Red;
                }
                infoTmp.code2 = "";
                infoTmp.reduceType = "";
                infoTmp.xiadanUser = currentUserInner;
                infoTmp.chedanUser = "";
                infoTmp.chedanTime = "";
                infoTmp.stopAddPrice = "0";
                infoTmp.stopReducePrice = "0";
                infoTmp.shouxufei = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);
                // Header and data colors are the shared other_brush_* brushes, so all rows built
                // here share the same brush objects.
                infoTmp.headerFontColor = other_brush_font_header;
                infoTmp.headerBackColor = other_brush_back_header;
                infoTmp.dataFontColor = other_brush_font_data;
                infoTmp.dataBackColor = other_brush_back_data;
                return infoTmp;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// 获取本地单号(国内)
        /// </summary>
        /// <returns></returns>
        public string getLocalNo_Inner()
        {
            // Takes the next domestic local number. The counter is shared and changed only under
            // lockInnerLocanNo. Values from 800000 up to 899999 are skipped by jumping to 900000,
            // for example 799999 increments to 800000 and becomes 900000.
            string localNo = "";
            lock (lockInnerLocanNo)
            {
                localCurrentNumber_Inner++;
                //8-9开头的是策略用的，不能作为下单用
                if (localCurrentNumber_Inner >= 800000 && localCurrentNumber_Inner < 900000)
                {
                    localCurrentNumber_Inner = 900000;
                }
                // Formatted inside the lock, so two threads never get the same value.
                localNo = Utils.getLocalNo_Inner(localCurrentNumber_Inner);
            }
            return localNo;
        }
        #endregion

        #region 生成委托信息

        /// <summary>
        /// 处理国内的委托信息 2016.8.10 add
        /// </summary>
        /// <param name="obj"></param>
        public void generateOrderDataInner(NetInfo obj)
        {
            // Handles a domestic order response on a non-UI thread. It parses infoT, passes the
            // local number to updateMaxLocalNo, and finds the row by local number. An unknown
            // contract is logged and the response dropped. An unknown row is created first, and an
            // existing or newly created row is then updated with the contract's money decimals.
            try
            {
                OrderResponseInfo responseObj = new OrderResponseInfo();
                responseObj.MyReadString(obj.infoT);
                // Runs before the contract check, so even a dropped response reaches
                // updateMaxLocalNo.
                updateMaxLocalNo(obj.localSystemCode);

                #region 国内期货
                WeiTuoInfo tmWeiTuoInfo = getWeituoInfoByLocalNoInner(obj.localSystemCode);
                HeYueInfo heyueTmpInfo = getHeyueInfoByCode(responseObj.code);
                if (heyueTmpInfo == null)
                {
                    exceptionMsgLog.log(LogLevel.IMPORTANT, "generateOrderDataInner处理合约不存在！" + obj.MyToString());
                    return;
                }
                int dotTmp = 0;
                dotTmp = getMoneyDotLength(heyueTmpInfo);
                bool isDataUpdateTmp = true;
                // When no row matches the local number, isDataUpdateTmp becomes false and a new
                // row is built from the response.
                if (tmWeiTuoInfo == null) //国内定单没有找到，那么需要新建一条
                {
                    isDataUpdateTmp = false;
                    tmWeiTuoInfo = generateWeituoInfoByOrderResponseInfoInner(responseObj, heyueTmpInfo);
                }
                if (tmWeiTuoInfo != null) //只要缓存中存在，则更新缓存
                {
                    if (updateWeituoInfoByOrderResponseInner(tmWeiTuoInfo, responseObj, dotTmp))
                    {

                    }
                }
                // When the row already existed, the method stops here, so only a response that
                // created a new row can switch the tab.
                if (!isDataUpdateTmp) return;
                #endregion

                // BeginInvoke queues the tab change on the UI thread without waiting, so this
                // handler returns before it runs.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    //自动转到定单页面
                    if (xiadanInfo.Normal_XiaDan_Go_WeiTuo_Flag.Equals(Constants.FLAG_ON))
                    {
                        changeTabFontDisplay(this.tabControl_ChaXun.Items[this.tabControl_ChaXun.Items.Count - 1] as TabItem);
                    }
                    if (xiadanInfo.Normal_Ordered_Notice_Flag == "1")
                    {
                    }
                }));
            }
            catch (ZDException zcex)
            {
                // ZDException is caught apart from other exceptions, but both are only logged.
                logException(zcex);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 通过响应信息生成委托信息(国内)
        /// </summary>
        /// <param name="responseInfo"></param>
        private WeiTuoInfo generateWeituoInfoByOrderResponseInfoInner(OrderResponseInfo responseInfo, HeYueInfo heyueTmpInfo)
        {
            // Builds a row from a response and its contract and registers it in weituoDataDicInner
            // and weituoDataDicOrderNo. On the UI thread it then adds a plain order to the lists,
            // or attaches a strategy child to its parent row. The method returns the new row, or
            // null after logging on any exception.
            try
            {
                WeiTuoInfo weituo = new WeiTuoInfo();
                weituo.orderNo = "";
                weituo.triggerMethod = "无";
                weituo.triggerCondition = "无";
                weituo.triggerPrice = "0";
                weituo.triggerCancelFlag = "0";
                weituo.triggerCancelSeconds = "0";
                weituo.triggerReOrderFlag = "0";
                weituo.localNo = "";
                weituo.systemNo = "";
                weituo.status = Constants.TRADE_STATUS_YIQINGQIU;
                weituo.cellFontColor = System.Windows.Media.Brushes.Blue;
                weituo.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                weituo.submitTime = Utils.getCurrentTime();
                if (heyueTmpInfo != null)
                {
                    weituo.code = Utils.nvl(heyueTmpInfo.code);
                    weituo.name = Utils.nvl(heyueTmpInfo.name);
                    // Side, currency, exchange, price type and trigger price are filled only when
                    // a contract is given. generateOrderDataInner has already returned when the
                    // contract lookup failed.
                    weituo.buySale = Utils.getBuySaleByCode(responseInfo.buySale);
                    weituo.currencyNo = heyueTmpInfo.currencyNo;
                    weituo.currencyName = heyueTmpInfo.currencyName;
                    weituo.tradeAddress = heyueTmpInfo.jiaoyisuo_name;
                    weituo.jiaoyisuo_code = heyueTmpInfo.jiaoyisuo_code;
                    weituo.priceType = responseInfo.priceType;
                    weituo.triggerPrice = Utils.getFormatMoney_DotLenOld(responseInfo.triggerPrice, heyueTmpInfo.dotLength);
                    weituo.orderType = Utils.getOrderTypeByCd(weituo.priceType);
                    weituo.okAdvPrice = Utils.getFormatMoney_DotLenOld("0", heyueTmpInfo.dotLength);
                }
                weituo.tradeNumber = responseInfo.orderNumber.Trim();
                weituo.tradePrice = responseInfo.orderPrice.Trim();
                weituo.accountNo = currentUserInner;
                // A buy is shown in red and any other side in green.
                if (weituo.buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                {
                    weituo.cellFontColor2 = System.Windows.Media.Brushes.Red;
                }
                else
                {
                    weituo.cellFontColor2 = System.Windows.Media.Brushes.Green;
                }
                weituo.addReduce = Utils.getAddReduceByCode(responseInfo.addReduce);
                // The raw code is compared as a number. Outside SHFE any value of 2 or more is
                // shown as a plain close, for example "3" on another exchange. On SHFE the mapped
                // name is kept.
                if (Utils.PaseInt(responseInfo.addReduce) >= 2 && weituo.jiaoyisuo_code != "SHFE")
                {
                    weituo.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                }
                // An open is shown in red and every close in green.
                if (weituo.addReduce.Equals(Constants.TRADE_KAIPING_KAICANG))
                {
                    weituo.cellFontColor3 = System.Windows.Media.Brushes.Red;
                }
                else
                {
                    weituo.cellFontColor3 = System.Windows.Media.Brushes.Green;
                }
                weituo.okNumber = "0";
                if (weituo.okNumber.Equals("0"))
                {
                    weituo.cellFontColor4 = other_brush_font_data;
                }
                else
                {
                    weituo.cellFontColor4 = System.Windows.Media.Brushes.Red;
                }
                weituo.code2 = "";
                weituo.reduceType = "";
                weituo.date = responseInfo.orderDate;
                weituo.time = responseInfo.orderTime;
                weituo.xiadanUser = currentUserInner;
                weituo.chedanUser = "";
                weituo.chedanTime = "";
                weituo.validDate = Utils.getValidateByCode(responseInfo.validDate);
                weituo.localNo = responseInfo.localNo;
                weituo.strategyId = responseInfo.strategyId;
                weituo.orderNo = responseInfo.orderNo;
                weituo.stopAddPrice = "0";
                weituo.stopReducePrice = "0";
                weituo.shouxufei = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);
                weituo.headerFontColor = other_brush_font_header;
                weituo.headerBackColor = other_brush_back_header;
                weituo.dataFontColor = other_brush_font_data;
                weituo.dataBackColor = other_brush_back_data;
                // An entry already stored for this local number is kept. A row with an empty order
                // number is not put into the order-number dictionary at all.
                if (!weituoDataDicInner.ContainsKey(weituo.localNo))
                {
                    weituoDataDicInner.TryAdd(weituo.localNo, weituo);
                }
                if (!Utils.isNull(weituo.orderNo) && !weituoDataDicOrderNo.ContainsKey(weituo.orderNo))
                {
                    weituoDataDicOrderNo.TryAdd(weituo.orderNo, weituo);
                }

                // Invoke blocks this thread until the UI work has run, so the row is already
                // placed in a list or under its parent before the method returns.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // A row with no strategyId is a plain order. It goes to the head of
                    // WeiTuoDataListInnerTmp and then through
                    // addWeituoInfoToWeituoDataListAndDisplayList.
                    if (Utils.isNull(weituo.strategyId))
                    {
                        lock (WeiTuoDataListInnerTmp) //委托记录_国内
                        {
                            WeiTuoDataListInnerTmp.Insert(0, weituo);
                        }
                        addWeituoInfoToWeituoDataListAndDisplayList(weituo);
                    }
                    else   //策略下单需要加入到已有的策略列表中
                    {
                        string localNoTmp = "";
                        string orderNoTmp = "";
                        string orderNoAutoFlag = "";
                        // strategyId is read as parent local number, order number and flag,
                        // separated by ';'. Example: "P;Q;1" gives parent "P", order "Q" and flag
                        // "1". Without a ';' the whole string is the parent's local number.
                        if (weituo.strategyId.IndexOf(";") >= 0)
                        {
                            string[] Arr = weituo.strategyId.Split(';');
                            localNoTmp = Arr[0];
                            if (Arr.Length > 1)
                            {
                                orderNoTmp = Arr[1];
                            }
                            if (Arr.Length > 2)
                            {
                                orderNoAutoFlag = Arr[2];
                            }
                        }
                        else
                        {
                            localNoTmp = weituo.strategyId;
                        }
                        // The parent is looked up with getWeituoInfoByLocalNo, not the Inner
                        // variant. If no parent is found, the child stays only in the dictionaries
                        // and appears in no list.
                        WeiTuoInfo parentWeiTuoInfoTmp = getWeituoInfoByLocalNo(localNoTmp);
                        if (parentWeiTuoInfoTmp != null)
                        {
                            var innerWeiTuoInfoTmp = parentWeiTuoInfoTmp.WeiTuoDataList.FirstOrDefault(p => p.localNo == weituo.localNo);
                            var zhudongInfotTmp = getWeituoInfoByOrderNo(orderNoTmp);
                            // Flag "1" marks the referenced order as isSafeOrder.
                            // zhudongWeituoInfo is assigned even when that lookup returned null.
                            if (zhudongInfotTmp != null && orderNoAutoFlag == "1")
                            {
                                zhudongInfotTmp.isSafeOrder = true;
                            }
                            weituo.zhudongWeituoInfo = zhudongInfotTmp;
                            // A child not yet under the parent is appended to it. A known child
                            // has the response fields copied onto it instead, so the object the
                            // grid already shows stays in place.
                            if (innerWeiTuoInfoTmp == null)
                            {
                                parentWeiTuoInfoTmp.WeiTuoDataList.Add(weituo);
                            }
                            else
                            {
                                innerWeiTuoInfoTmp.tradeNumber = weituo.tradeNumber;
                                innerWeiTuoInfoTmp.tradePrice = weituo.tradePrice;
                                innerWeiTuoInfoTmp.tradePrice = weituo.tradePrice;
                                innerWeiTuoInfoTmp.status = weituo.status;
                                innerWeiTuoInfoTmp.cellFontColor = weituo.cellFontColor;
                                innerWeiTuoInfoTmp.okNumber = weituo.okNumber;
                                innerWeiTuoInfoTmp.ActOkAdvNumber = weituo.ActOkAdvNumber;
                                innerWeiTuoInfoTmp.okAdvPrice = weituo.okAdvPrice;
                                innerWeiTuoInfoTmp.ActOkAdvPrice = weituo.ActOkAdvPrice;
                                innerWeiTuoInfoTmp.shouxufei = weituo.shouxufei;
                                innerWeiTuoInfoTmp.cellFontColor4 = weituo.cellFontColor4;
                                // Both dictionaries are pointed at the existing child object, so
                                // later lookups by local or order number reach the displayed
                                // instance rather than the new one.
                                if (weituoDataDicInner.ContainsKey(weituo.localNo))
                                {
                                    WeiTuoInfo outTmp = null;
                                    weituoDataDicInner.TryRemove(weituo.localNo, out outTmp);
                                    weituoDataDicInner.TryAdd(weituo.localNo, innerWeiTuoInfoTmp);
                                }
                                if (!Utils.isNull(weituo.orderNo) && weituoDataDicOrderNo.ContainsKey(weituo.orderNo))
                                {
                                    WeiTuoInfo outTmp = null;
                                    weituoDataDicOrderNo.TryRemove(weituo.orderNo, out outTmp);
                                    weituoDataDicOrderNo.TryAdd(weituo.orderNo, innerWeiTuoInfoTmp);
                                }
                            }

                        }

                    }

                }));
                // The new object is returned even when it was merged into an existing child or no
                // parent was found.
                return weituo;
            }
            catch (Exception ex)
            {
                logException(ex);
                // A null result leaves tmWeiTuoInfo null in generateOrderDataInner, which then
                // skips the update step.
                return null;
            }
        }
        #endregion
    }
}
