/*
 * Runs a trading window where the user defines a conditional order, optionally with stop-loss and
 * take-profit orders that attach once it fills, and edits or deletes orders not yet triggered. It
 * reads and writes shared state on the owning MainWindow: the contract, commodity and exchange
 * lists, the funds rows, the local-number counters, and conditionDataList, which the grid shows.
 * initCombox must run first, because it binds mainWin from Owner. The exchange, commodity and
 * contract combos cascade through their SelectionChanged handlers. button_Set_Click validates
 * through checkData, builds a wire request and a grid row, asks for confirmation, and then sends.
 * init loads a row for editing and relabels the set button, and that label is what decides between
 * creating and modifying.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using CybeRa.bean;
using CybeRa.common;

using CommonClassLib;
using ClassLibrarySocket;

using System.Windows.Controls.Primitives;
using System.Linq;

namespace CybeRa
{
    public partial class ConditionSet : Window
    {
        /// <summary>
        /// Owning main window. It stays null until initCombox first runs and copies it from Owner,
        /// and nearly every handler dereferences it, so Owner must be a MainWindow before the
        /// window loads or before setContract or init is called.
        /// </summary>
        MainWindow mainWin;

        /// <summary>
        /// tjSequence of the row being edited. init sets it, and clearData and clearSetData reset
        /// it to "". button_Set_Click looks up the existing grid row by this value when the button
        /// reads as modify.
        /// </summary>
        public string currentConditionNo = "";

        /// <summary>
        /// Snapshot of an edited row, taken just before its fields are overwritten in place. If the
        /// user cancels the confirmation, it is put back into conditionDataList at the row's index.
        /// </summary>
        public ConditionOrderInfo oldInfo = null;

        /// <summary>
        /// Local copy of the main window's exchange list, minus the strategy-combination entry, and
        /// the items source of the exchange combo.
        /// </summary>
        public ObservableCollection<JiaoYiSuoInfo> comboxJiaoYiSuoList = new ObservableCollection<JiaoYiSuoInfo>();
        /// <summary>
        /// Commodity items for the current exchange, with a "请选择商品" placeholder at index 0. The
        /// exchange SelectionChanged handler rebuilds it each time.
        /// </summary>
        public ObservableCollection<UseContract> comboxCommodityList = new ObservableCollection<UseContract>();
        /// <summary>
        /// Contract items for the current commodity, with a "请选择合约" placeholder at index 0. The
        /// commodity SelectionChanged handler rebuilds it.
        /// </summary>
        public ObservableCollection<HeYueInfo> comboxCodeList = new ObservableCollection<HeYueInfo>();

        public ConditionSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Preselects a contract by code, for callers that open this window from elsewhere. Setting
        /// the three combos in exchange, commodity, contract order lets each cascade fill the next
        /// list before its value is chosen. Empty codes and unknown contracts change nothing.
        /// </summary>
        public void setContract(string contractNo)
        {
            try
            {
                if (!Utils.isNull(contractNo))
                {
                    // Called here because mainWin may still be null if the window has not loaded
                    // yet. initCombox binds it and fills the lists only once.
                    initCombox();
                    HeYueInfo tmp = mainWin.getHeyueInfoByCode(contractNo);
                    if (tmp != null)
                    {
                        // Each assignment fires a SelectionChanged that rebuilds the list below
                        // it, so the order matters. Choosing the contract also runs clearSetData,
                        // which returns the form to new-order mode.
                        comboBox_Jiaoyisuo_TiaoJian.SelectedValue = tmp.jiaoyisuo_code;
                        comboBox_Commodity_TiaoJiao.SelectedValue = tmp.productCode;
                        comboBox_Heyue_TiaoJian.SelectedValue = tmp.code;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Writes the full exception text to the main window's exception log at system-error level.
        /// It does nothing while mainWin is unbound, so handlers that fail before initCombox only
        /// lose the log entry.
        /// </summary>
        private void logException(Exception ex)
        {
            try
            {
                if (mainWin != null)
                {
                    mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
                }
            }
            catch (Exception e1)
            {
                // The inner catch swallows a failed log write, so it never escapes into the
                // caller's own catch block.
                e1.GetHashCode();
            }
        }

        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Creates or modifies a conditional order. After the connection check and checkData, it
        /// fills a ConditionReqInfo (tmp) with wire codes for the server and a ConditionOrderInfo
        /// (cInfo) with display text for the grid. It then builds a summary and sends only after
        /// the user clicks OK. New rows go to the top of conditionDataList before sending, and
        /// edited rows have already been changed in place.
        /// </summary>
        private void button_Set_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Refuses to start when there is no front-server connection object or its status
                // is the failure constant. This return happens before the button is disabled, so
                // the button stays usable.
                if (mainWin.frontServerConnectionObj == null
                    || mainWin.frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_FAIL)
                {
                    System.Windows.Forms.MessageBox.Show("连接已断开，请重新连接后再设置！");
                    return;
                }

                // Disabled for the rest of the handler. Every later exit path (validation failure,
                // cancelled confirmation, success, exception) sets it back to enabled.
                this.button_Set.IsEnabled = false;

                // checkData shows its own message and returns false on the first problem. In that
                // case nothing is built or sent and control drops to the re-enable line below.
                if (checkData())
                {
                    HeYueInfo heyue = comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo;
                    // Decimal places for this contract's money values. Every price later shown or
                    // stored is formatted to this length through getFormatMoney_DotLenOld.
                    int dotLength = mainWin.getMoneyDotLength(heyue);

                    NetInfo info = new NetInfo();
                    info.code = CommandCode.ConditionSet;
                    // Finds the funds row whose currency matches the contract. tmp.accountNo is
                    // read from it below, so a contract in a currency with no funds row throws
                    // there and lands in the catch.
                    ZiJinInfo zijinInfo = mainWin.ZiJinDataList.FirstOrDefault(p => p.currencyNo == heyue.currencyNo);
                    info.accountNo = mainWin.currentUser;

                    bool isNew = true;
                    // The existing grid row, if any, for the sequence being edited. In new mode
                    // currentConditionNo is "" and this is not used.
                    ConditionOrderInfo oldTermInfo = mainWin.conditionDataList.FirstOrDefault(p => p.tjSequence == this.currentConditionNo);
                    // Edit mode is recognised only by the button label that init writes ("修 改")
                    // and that the clear methods change back to "设 置". Renaming the label in one
                    // place but not the other would turn edits into new orders.
                    if (this.button_Set.Content.ToString() == "修 改")
                    {
                        isNew = false;
                    }


                    ConditionReqInfo tmp = new ConditionReqInfo();
                    //是否由反向客户端同步过来的单子
                    tmp.traceFlag = "0";
                    // Empty for new orders. For edits it carries the server sequence, so the
                    // request targets the existing order.
                    tmp.tjSequence = this.currentConditionNo;
                    tmp.tjStatus = "1"; //1.有效

                    if (isNew)
                    {
                        // The main window's counter is incremented before use, so each new order
                        // gets a fresh number. If it was 4, this order uses 5, combined with
                        // CONDITION_ORDER_LOCALNO_START. Edits keep the local number of the
                        // existing row.
                        mainWin.maxConditionLocalNo++;
                        tmp.tjLocalNo = Constants.CONDITION_ORDER_LOCALNO_START + mainWin.maxConditionLocalNo;
                    }
                    else
                    {
                        tmp.tjLocalNo = oldTermInfo.tjLocalNo;
                    }

                    // The request's account comes from the funds row matched by currency, while
                    // info.accountNo above is the logged-in user.
                    tmp.accountNo = zijinInfo.accountNo;

                    string currencyNameTmp = heyue.currencyName;

                    String busTypeTmp = "";
                    String zhisunBusTypeTmp = "";

                    // Direction code "1" is buy and "2" is sell. busTypeTmp names the opening side
                    // for the summary text, and zhisunBusTypeTmp names the opposite side, which
                    // the attached stop orders use to close.
                    if (this.radioBtn_Buy.IsChecked == true)
                    {
                        tmp.tjOrderDirect = "1";
                        busTypeTmp = "买入";
                        zhisunBusTypeTmp = "卖出";
                    }
                    else
                    {
                        tmp.tjOrderDirect = "2";
                        busTypeTmp = "卖出";
                        zhisunBusTypeTmp = "买入";
                    }

                    // Text parsed through Utils.PaseDecimal and PaseInt. checkData has already
                    // confirmed that the trigger price is numeric and the quantity is a positive
                    // integer. The order price may be empty when the order type is not limit.
                    tmp.tjOrderPrice = Utils.PaseDecimal(this.textBox_OrderPrice_TiaoJian.Text);
                    tmp.tjOrderQuentity = Utils.PaseInt(this.textBox_OrderQuantity_TiaoJian.Text);
                    // Each option combo keeps its wire code in the item's DataContext and its
                    // display text in Content. tmp receives the codes, while cInfo further down
                    // receives the Content text, which init later writes back into the combos.
                    tmp.tjOrderType = (this.comboBox_OrderType_TiaoJian.SelectedItem as ComboBoxItem).DataContext.ToString();
                    tmp.tjOrderValidate = (this.comboBox_Validate_TiaoJian.SelectedItem as ComboBoxItem).DataContext.ToString();
                    tmp.tjTriggerCompare = (this.comboBox_Trigger_Compare.SelectedItem as ComboBoxItem).DataContext.ToString();
                    tmp.tjTriggerMethod = (this.comboBox_TriggerMethod.SelectedItem as ComboBoxItem).DataContext.ToString();
                    tmp.tjTriggerPrice = Utils.PaseDecimal(this.textBox_Trigger_Price.Text);
                    tmp.userId = mainWin.currentUser;
                    tmp.contractNo = heyue.code;
                    tmp.exchangeNo = heyue.jiaoyisuo_code;
                    // Records which front server took the order. The delete request later sends
                    // this value back with the sequence.
                    tmp.frontId = mainWin.frontServerConnectionObj.currServerIpPort;

                    #region 止损止盈设置
                    string stopLossTriggerCondition = "";
                    string stopProfitTriggerCondition = "";
                    string setOrderTypeTmp = "";

                    // The stop-loss and take-profit block runs only if at least one of the two
                    // trigger prices is filled. Only then does tmp.localNo get a value, and later
                    // code uses that as the marker for whether stop settings are attached.
                    if (!Utils.isNull(this.textBox_stopLossPrice.Text)
                        || !Utils.isNull(this.textBox_stopProfitPrice.Text))
                    {
                        // triggerType code "1", "2" or "3" selects last, bid or ask price as the
                        // market price watched by the stop orders. The mapping to names follows
                        // below.
                        tmp.triggerType = (this.comboBox_triggerType.SelectedItem as ComboBoxItem).DataContext.ToString();
                        tmp.yingsunNo = "";
                        // The attached orders use the same direction code as the conditional
                        // order. The branch below derives their closing side and comparison
                        // operators from it.
                        tmp.buySale = tmp.tjOrderDirect;
                        tmp.closeFlag = (this.comboBox_CloseFlag.SelectedItem as ComboBoxItem).DataContext.ToString();
                        tmp.isPermanent = (this.comboBox_Validate_YingSun.SelectedItem as ComboBoxItem).DataContext.ToString();

                        // Stop settings use their own counter on the main window. A new order
                        // always takes a fresh number. An edit keeps the old number, or takes a
                        // fresh one if the row had no stop settings before.
                        if (isNew)
                        {
                            mainWin.maxYingSunLocalNo += 1;
                            tmp.localNo = mainWin.maxYingSunLocalNo.ToString();
                        }
                        else
                        {
                            if (!Utils.isNull(oldTermInfo.localNo))
                            {
                                tmp.localNo = oldTermInfo.localNo;
                            }
                            else
                            {
                                mainWin.maxYingSunLocalNo += 1;
                                tmp.localNo = mainWin.maxYingSunLocalNo.ToString();
                            }
                        }

                        tmp.orderQuantity = this.textBox_OrderQuantity_YingSun.Text;
                        tmp.orderType = (this.comboBox_OrderType_YingSun.SelectedItem as ComboBoxItem).DataContext.ToString();
                        // Display name of the stop order type. It is compared with
                        // TRADE_ORDERTYPE_LIMIT below to decide whether the summary text includes
                        // an order price.
                        setOrderTypeTmp = Utils.getOrderTypeByCd(tmp.orderType);
                        tmp.status = "";
                        tmp.stopLossDot = this.textBox_stopLossDot.Text;
                        tmp.stopLossPrice = this.textBox_stopLossPrice.Text;
                        tmp.stopProfitDot = this.textBox_stopProfitDot.Text;
                        tmp.stopProfitPrice = this.textBox_stopProfitPrice.Text;

                        String triggerTypeTmp = "";
                        // Maps the trigger type code to the market-price name used in the summary
                        // text. Any other code leaves the name empty.
                        if (tmp.triggerType == "1")
                            triggerTypeTmp = "最新价";
                        else
                            if (tmp.triggerType == "2")
                                triggerTypeTmp = "买价";
                            else
                                if (tmp.triggerType == "3")
                                    triggerTypeTmp = "卖价";

                        string triggerMethodTmp = "";
                        string triggerMethodStopProfitTmp = "";

                        decimal tmpStopLossOrderPrice = 0;
                        decimal tmpStopProfitOrderPrice = 0;

                        string minChangeTrade = "";

                        // Quote snapshot for the contract. Its general price tick is the default
                        // step, and the branches below refine it with the price-dependent overload
                        // when stockInfo exists.
                        StockInfo stockInfo = mainWin.getStockInfoByCode(heyue.code);
                        //产品当前最小交易价格
                        minChangeTrade = Utils.getMinPriceChange(stockInfo);

                        //卖方，平仓条件比较方式为"<="(止损),">="(止盈)
                        if (Utils.getBuySaleByCode(tmp.buySale) == Constants.TRADE_BUYSALE_BUY)
                        {
                            // Position opened by a buy. Stop-loss fires when price falls to or
                            // below its trigger and take-profit when it rises to or above its
                            // trigger. Both close by selling, so the order price is the trigger
                            // minus the slippage dots times the tick.
                            zhisunBusTypeTmp = "卖出";
                            triggerMethodTmp = "<=";
                            triggerMethodStopProfitTmp = ">=";

                            if (!Utils.isNull(tmp.stopLossPrice))
                            {
                                // With no dot count, the order price equals the trigger price. If
                                // the stop-loss price is empty, this value stays 0.
                                tmpStopLossOrderPrice = Utils.PaseDecimal(tmp.stopLossPrice);
                                
                                if (!Utils.isNull(tmp.stopLossDot))
                                {
                                    if (stockInfo != null)
                                    {
                                        minChangeTrade = Utils.getMinPriceChange(tmp.stopLossPrice, stockInfo);
                                    }

                                    // Leaving aside the real/display price conversion, a trigger
                                    // of 100.5 with 2 dots and a tick of 0.1 gives 100.5 − 0.2 =
                                    // 100.3. The subtraction is done on real prices and converted
                                    // back for display.
                                    tmpStopLossOrderPrice = Utils.getDisplayPrice(heyue, Utils.getRealPrice(heyue, tmpStopLossOrderPrice)
                                                                - Utils.getRealPrice(heyue, Utils.PaseDecimal(tmp.stopLossDot) * Utils.PaseDecimal(minChangeTrade)));
                                }
                            }


                            if (!Utils.isNull(tmp.stopProfitPrice))
                            {
                                tmpStopProfitOrderPrice = Utils.PaseDecimal(tmp.stopProfitPrice);
                                if (!Utils.isNull(tmp.stopProfitDot))
                                {
                                    if (stockInfo != null)
                                    {
                                        minChangeTrade = Utils.getMinPriceChange(tmp.stopProfitPrice, stockInfo);
                                    }

                                    tmpStopProfitOrderPrice = Utils.getDisplayPrice(heyue, Utils.getRealPrice(heyue, tmpStopProfitOrderPrice)
                                                                - Utils.getRealPrice(heyue, Utils.PaseDecimal(tmp.stopProfitDot) * Utils.PaseDecimal(minChangeTrade)));
                                }
                            }
                        }
                        else//买方
                        {
                            // Position opened by a sell. The comparisons flip (stop-loss at or
                            // above, take-profit at or below), and closing means buying, so the
                            // dots are added to the trigger price.
                            zhisunBusTypeTmp = "买入";
                            triggerMethodTmp = ">=";
                            triggerMethodStopProfitTmp = "<=";

                            if (!Utils.isNull(tmp.stopLossPrice))
                            {
                                tmpStopLossOrderPrice = Utils.PaseDecimal(tmp.stopLossPrice);
                                
                                if (!Utils.isNull(tmp.stopLossDot))
                                {
                                    if (stockInfo != null)
                                    {
                                        minChangeTrade = Utils.getMinPriceChange(tmp.stopLossPrice, stockInfo);
                                    }

                                    // For a trigger of 100.5 with 2 dots and a tick of 0.1, this
                                    // gives 100.5 + 0.2 = 100.7, leaving aside the real/display
                                    // conversion.
                                    tmpStopLossOrderPrice = Utils.getDisplayPrice(heyue, Utils.getRealPrice(heyue, tmpStopLossOrderPrice) 
                                                + Utils.getRealPrice(heyue, Utils.PaseDecimal(tmp.stopLossDot) * Utils.PaseDecimal(minChangeTrade)));
                                }
                            }


                            if (!Utils.isNull(tmp.stopProfitPrice))
                            {
                                tmpStopProfitOrderPrice = Utils.PaseDecimal(tmp.stopProfitPrice);
                                
                                if (!Utils.isNull(tmp.stopProfitDot))
                                {
                                    if (stockInfo != null)
                                    {
                                        minChangeTrade = Utils.getMinPriceChange(tmp.stopProfitPrice, stockInfo);
                                    }

                                    tmpStopProfitOrderPrice = Utils.getDisplayPrice(heyue, Utils.getRealPrice(heyue, tmpStopProfitOrderPrice)
                                                + Utils.getRealPrice(heyue, Utils.PaseDecimal(tmp.stopProfitDot) * Utils.PaseDecimal(minChangeTrade)));
                                }
                            }
                        }

                        // Rounds the computed order prices to the contract's decimal length by
                        // formatting and re-parsing. A price that was never entered stays 0 here.
                        tmp.stopLossOrderPrice = Utils.PaseDecimal(Utils.getFormatMoney_DotLenOld(tmpStopLossOrderPrice.ToString(), dotLength));
                        tmp.stopProfitOrderPrice = Utils.PaseDecimal(Utils.getFormatMoney_DotLenOld(tmpStopProfitOrderPrice.ToString(), dotLength));

                        // Builds the closing description. It reads "行情", then the trigger name and
                        // operator, then the trigger price and currency name, then "时,以", then the
                        // order type, then the order price (limit orders only), then the closing
                        // side, the quantity and "手". For example: last price <= 100.5, order
                        // type, 100.3, sell, 2 lots.
                        if (!Utils.isNull(tmp.stopLossPrice))
                        {
                            stopLossTriggerCondition = stopLossTriggerCondition + "行情" + triggerTypeTmp + triggerMethodTmp + tmp.stopLossPrice + currencyNameTmp + "时,以";

                            // Only limit orders carry a price in the text. Any other type shows
                            // the type name followed directly by the side.
                            if (setOrderTypeTmp == Constants.TRADE_ORDERTYPE_LIMIT)
                            {
                                stopLossTriggerCondition = stopLossTriggerCondition
                                            + setOrderTypeTmp + tmp.stopLossOrderPrice + zhisunBusTypeTmp + tmp.orderQuantity + "手";
                            }
                            else
                            {
                                stopLossTriggerCondition = stopLossTriggerCondition
                                            + setOrderTypeTmp + zhisunBusTypeTmp + tmp.orderQuantity + "手";
                            }
                        }

                        if (!Utils.isNull(tmp.stopProfitPrice))
                        {
                            stopProfitTriggerCondition = stopProfitTriggerCondition + "行情" + triggerTypeTmp + triggerMethodStopProfitTmp + tmp.stopProfitPrice + currencyNameTmp + "时,以";

                            if (setOrderTypeTmp == Constants.TRADE_ORDERTYPE_LIMIT)
                            {
                                stopProfitTriggerCondition = stopProfitTriggerCondition
                                            + setOrderTypeTmp + tmp.stopProfitOrderPrice + zhisunBusTypeTmp + tmp.orderQuantity + "手";
                            }
                            else
                            {
                                stopProfitTriggerCondition = stopProfitTriggerCondition
                                            + setOrderTypeTmp + zhisunBusTypeTmp + tmp.orderQuantity + "手";
                            }
                        }
                    }
                    #endregion



                    // The request is serialized at this point, so later changes to tmp would not
                    // reach the server.
                    info.infoT = tmp.MyToString();

                    ConditionOrderInfo cInfo = null;
                    if (isNew)
                        cInfo = new ConditionOrderInfo();
                    else
                    {
                        // In edit mode cInfo is the same object that sits in conditionDataList.
                        // Every assignment below changes the grid row immediately, before the user
                        // has confirmed.
                        cInfo = oldTermInfo;
                        // Takes a copy of the row before it is overwritten, so the Cancel branch
                        // can put back the pre-edit values.
                        this.oldInfo = this.cloneConditionSetInfo(oldTermInfo);
                    }

                    cInfo.userId = tmp.userId;
                    cInfo.tjLocalNo = tmp.tjLocalNo;
                    cInfo.accountNo = tmp.accountNo;
                    cInfo.contractName = heyue.name;
                    cInfo.contractNo = tmp.contractNo;
                    // Row colours come from the main window's current brushes for the "other"
                    // grids.
                    cInfo.dataBackColor = mainWin.other_brush_back_data;
                    cInfo.dataFontColor = mainWin.other_brush_font_data;
                    cInfo.exchangeNo = tmp.exchangeNo;
                    cInfo.frontId = tmp.frontId;
                    cInfo.headerBackColor = mainWin.other_brush_back_header;
                    cInfo.headerFontColor = mainWin.other_brush_font_header;
                    

                    // A non-empty localNo means stop settings were built above. Without it, the
                    // row's stop fields and texts are left untouched. For an edited row, that
                    // means it keeps whatever stop values it had before.
                    if(!Utils.isNull(tmp.localNo))
                    {
                        cInfo.buySale = Utils.getBuySaleByCode(tmp.buySale);
                        // Display text (Content), not codes, is stored on the row. init assigns
                        // these strings back to the combos' Text when the row is edited.
                        cInfo.closeFlag = (this.comboBox_CloseFlag.SelectedItem as ComboBoxItem).Content.ToString();
                        cInfo.isPermanent = (this.comboBox_Validate_YingSun.SelectedItem as ComboBoxItem).Content.ToString();
                        cInfo.localNo = tmp.localNo;
                        cInfo.orderQuantity = tmp.orderQuantity;
                        cInfo.orderType = Utils.getOrderTypeByCd(tmp.orderType);
                        cInfo.status = Utils.getYingSunSetStatusNameByCode(tmp.status);
                        cInfo.stopLossDot = tmp.stopLossDot;
                        cInfo.stopLossPrice = tmp.stopLossPrice;
                        cInfo.stopProfitDot = tmp.stopProfitDot;
                        cInfo.stopProfitPrice = tmp.stopProfitPrice;
                        cInfo.triggerType = (this.comboBox_triggerType.SelectedItem as ComboBoxItem).Content.ToString();

                        // zhisunSet holds the stop-loss description and pingcangSet the
                        // take-profit description. Either one is empty when its trigger price was
                        // not entered.
                        cInfo.zhisunSet = stopLossTriggerCondition;
                        cInfo.pingcangSet = stopProfitTriggerCondition;
                    }

                    // Converts the direction code to the display value compared with
                    // TRADE_BUYSALE_BUY elsewhere, and picks the row's font colour from it.
                    cInfo.tjOrderDirect = Utils.getBuySaleByCode(tmp.tjOrderDirect);
                    cInfo.cellFontColor = Utils.getBuySaleFontColor(cInfo.tjOrderDirect);
                    cInfo.tjOrderPrice = tmp.tjOrderPrice;
                    cInfo.tjOrderPriceDisplay = Utils.getFormatMoney_DotLenOld(cInfo.tjOrderPrice.ToString(), dotLength);
                    cInfo.tjOrderQuentity = tmp.tjOrderQuentity;
                    cInfo.tjOrderType = Utils.getOrderTypeByCd(tmp.tjOrderType);
                    cInfo.tjOrderValidate = (this.comboBox_Validate_TiaoJian.SelectedItem as ComboBoxItem).Content.ToString();
                    // The row is marked as not triggered, the only status from which the grid menu
                    // allows modify or delete.
                    cInfo.tjStatus = Constants.CONDITION_ORDER_STATUS_WEICHUFA;
                    cInfo.tjTriggerCompare = (this.comboBox_Trigger_Compare.SelectedItem as ComboBoxItem).Content.ToString();
                    cInfo.tjTriggerMethod = (this.comboBox_TriggerMethod.SelectedItem as ComboBoxItem).Content.ToString();
                    cInfo.tjTriggerPrice = tmp.tjTriggerPrice;
                    cInfo.tjTriggerPriceDisplay = Utils.getFormatMoney_DotLenOld(cInfo.tjTriggerPrice.ToString(), dotLength);
                    // Condition text such as the method name, then the comparison name, then the
                    // formatted trigger price, for example last price, >=, then 3500.0 formatted
                    // to the contract's decimals.
                    cInfo.tjTriggerCondition = cInfo.tjTriggerMethod + cInfo.tjTriggerCompare + cInfo.tjTriggerPriceDisplay;

                    // The triggered-order text includes the formatted price only when the order
                    // type's display name equals the limit constant.
                    if (cInfo.tjOrderType == Constants.TRADE_ORDERTYPE_LIMIT)
                    {
                        cInfo.tjTriggerOrder = "以" + cInfo.tjOrderType + cInfo.tjOrderPriceDisplay + busTypeTmp + cInfo.tjOrderQuentity + "手";
                    }
                    else
                    {
                        cInfo.tjTriggerOrder = "以" + cInfo.tjOrderType + busTypeTmp + cInfo.tjOrderQuentity + "手";
                    }

                    // Confirmation summary. It lists the condition and resulting order, the
                    // validity, and the stop settings if any were attached.
                    string msg = "您要设置的条件单内容为：\r\n";
                    msg += "    当" + cInfo.tjTriggerCondition + "时，" + cInfo.tjTriggerOrder + heyue.name + "\r\n";
                    msg += "    该委托单" + comboBox_Validate_TiaoJian.Text + "。\r\n\r\n";

                    if(!Utils.isNull(tmp.localNo))
                    {
                        // The close-flag combo's text is shown under each stop description.
                        String bypcdxj = this.comboBox_CloseFlag.Text;

                        msg += "以上条件单如果完全成交了，则自动设置以下止损止盈：\r\n";

                        if (!Utils.isNull(cInfo.zhisunSet))
                        {
                            msg += "    1.止损触发设置：\r\n";
                            msg += "      " + cInfo.zhisunSet + "\r\n";
                            msg += "      " + bypcdxj + "\r\n\r\n";
                        }
                        else
                        {
                            msg += "    1.止损触发设置：无\r\n\r\n";
                        }

                        if (!Utils.isNull(cInfo.pingcangSet))
                        {
                            msg += "    2.平仓触发设置：\r\n";
                            msg += "      " + cInfo.pingcangSet + "\r\n";
                            msg += "      " + bypcdxj + "\r\n\r\n";
                        }
                        else
                        {
                            msg += "    2.平仓触发设置：无\r\n\r\n";
                        }

                        msg += "    该止损止盈设置" + comboBox_Validate_YingSun.Text + "。\r\n\r\n";
                    }

                    msg += "以上条件单可能因电脑故障或互联网故障等原因造成无法下达委托或者\r\n无法被有效触发或无法成交等风险，本公司不对这些风险承担责任。";
                    msg += "\r\n\r\n您确认要设置吗？";

                    // OK is the default button. Cancel abandons the request, so nothing is sent.
                    if (System.Windows.Forms.MessageBox.Show(msg, "条件单设置确认", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1)
                        == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // An edit has already changed the list row in place. Replacing it by index
                        // with the earlier snapshot undoes that. A new row was never inserted, so
                        // nothing needs undoing.
                        if (!isNew)
                        {
                            // IndexOf finds the row by reference, because cInfo is the list's own
                            // object. If the row has left the list meanwhile, nothing is restored.
                            int oldIndex = mainWin.conditionDataList.IndexOf(cInfo);
                            if (oldIndex >= 0)
                            {
                                mainWin.conditionDataList[oldIndex] = this.oldInfo;
                            }
                        }
                        this.button_Set.IsEnabled = true;
                        return;
                    }


                    // New rows are added at the top of the list before the server replies. Edited
                    // rows are already in the list.
                    if (isNew)
                    {
                        mainWin.conditionDataList.Insert(0,cInfo);
                    }

                    // Sent only after the user clicks OK. The window stays open with its fields
                    // filled.
                    mainWin.SendData(info);
                }
                // Reached both when checkData fails and after a successful send.
                this.button_Set.IsEnabled = true;
            }
            catch (Exception ex)
            {
                // Any exception in building or sending re-enables the button and is logged, so the
                // failure only shows in the log.
                this.button_Set.IsEnabled = true;
                logException(ex);
            }
        }

        /// <summary>
        /// Shows a plain message box. If that fails, the error goes to the main window's own
        /// logException.
        /// </summary>
        public void showMessage(String msg)
        {
            try
            {
                System.Windows.Forms.MessageBox.Show(msg);
            }
            catch (Exception e1)
            {
                mainWin.logException(e1);
            }
        }

        /// <summary>
        /// Makes a new ConditionOrderInfo and copies the listed fields one at a time.
        /// Reference-typed fields such as brushes are shared with the source rather than
        /// duplicated.
        /// </summary>
        public ConditionOrderInfo cloneConditionSetInfo(ConditionOrderInfo info)
        {
            // Created before the try, so a failure part-way (for example a null info) still
            // returns an object, with the fields copied so far and defaults for the rest.
            ConditionOrderInfo cinfo = new ConditionOrderInfo();
 
            try
            {
                cinfo.buySale = info.buySale;
                cinfo.contractName = info.contractName;
                cinfo.contractNo = info.contractNo;
                cinfo.dataBackColor = info.dataBackColor;
                cinfo.dataFontColor = info.dataFontColor;
                cinfo.exchangeNo = info.exchangeNo;
                cinfo.headerBackColor = info.headerBackColor;
                cinfo.headerFontColor = info.headerFontColor;
                cinfo.localNo = info.localNo;
                cinfo.orderQuantity = info.orderQuantity;
                cinfo.status = info.status;
                cinfo.stopLossDot = info.stopLossDot;
                cinfo.stopLossPrice = info.stopLossPrice;
                cinfo.stopProfitDot = info.stopProfitDot;
                cinfo.stopProfitPrice = info.stopProfitPrice;
                cinfo.triggerType = info.triggerType;
                cinfo.userId = info.userId;
                cinfo.yingsunNo = info.yingsunNo;
                cinfo.closeFlag = info.closeFlag;
                cinfo.isPermanent = info.isPermanent;
                cinfo.accountNo = info.accountNo;
                cinfo.cellFontColor = info.cellFontColor;
                cinfo.frontId = info.frontId;
                cinfo.stopLossOrderPrice = info.stopLossOrderPrice;
                cinfo.orderType = info.orderType;
                cinfo.stopProfitOrderPrice = info.stopProfitOrderPrice;
                cinfo.pingcangSet = info.pingcangSet;

                cinfo.tjLocalNo = info.tjLocalNo;
                cinfo.tjOrderDirect = info.tjOrderDirect;
                cinfo.tjOrderPrice = info.tjOrderPrice;
                cinfo.tjOrderPriceDisplay = info.tjOrderPriceDisplay;
                cinfo.tjOrderQuentity = info.tjOrderQuentity;
                cinfo.tjOrderType = info.tjOrderType;
                cinfo.tjOrderValidate = info.tjOrderValidate;
                cinfo.tjSequence = info.tjSequence;
                cinfo.tjStatus = info.tjStatus;
                cinfo.tjTriggerCompare = info.tjTriggerCompare;
                cinfo.tjTriggerCondition = info.tjTriggerCondition;
                cinfo.tjTriggerMethod = info.tjTriggerMethod;
                cinfo.tjTriggerOrder = info.tjTriggerOrder;
                cinfo.tjTriggerPrice = info.tjTriggerPrice;
                cinfo.tjTriggerPriceDisplay = info.tjTriggerPriceDisplay;
                cinfo.yingsunTriggerCondition = info.yingsunTriggerCondition;
                cinfo.zhisunSet = info.zhisunSet;

            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }

            return cinfo;
        }

        /// <summary>
        /// 发送前检查数据是否合法
        /// </summary>
        /// <returns></returns>
        private bool checkData()
        {
            // Stays false unless every check passes. Any exception thrown during validation is
            // logged and makes the method return false.
            bool returnFlag = false;

            try
            {
                // The selected contract and its quote are read before the "choose a contract"
                // check below, so the placeholder item is what is inspected when nothing has been
                // chosen yet.
                HeYueInfo heyue = comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo;
                StockInfo stockInfo = mainWin.getStockInfoByCode(heyue.code);

                // Contracts whose exchange code Utils.isInnerContractNew accepts are turned away
                // first, before any other check.
                if (Utils.isInnerContractNew(heyue.jiaoyisuo_code))
                {
                    System.Windows.Forms.MessageBox.Show("当前版本不支持内盘合约设置条件单！");
                    this.comboBox_Jiaoyisuo_TiaoJian.Focus();

                    return false;
                }

                // For the three cascading combos, index 0 means nothing chosen. For commodity and
                // contract, index 0 is the placeholder that the SelectionChanged handlers insert.
                if (comboBox_Jiaoyisuo_TiaoJian.SelectedIndex <= 0)
                {
                    System.Windows.Forms.MessageBox.Show("请选择交易所！");
                    this.comboBox_Jiaoyisuo_TiaoJian.Focus();

                    return false;
                }

                if (comboBox_Commodity_TiaoJiao.SelectedIndex <= 0)
                {
                    System.Windows.Forms.MessageBox.Show("请选择商品！");
                    this.comboBox_Commodity_TiaoJiao.Focus();

                    return false;
                }

                if (comboBox_Heyue_TiaoJian.SelectedIndex <= 0)
                {
                    System.Windows.Forms.MessageBox.Show("请选择合约！");
                    this.comboBox_Heyue_TiaoJian.Focus();

                    return false;
                }

                //条件
                if (this.comboBox_TriggerMethod.SelectedIndex < 0)
                {
                    // Trigger method and comparison need only some item chosen. Index 0 is a real
                    // option there, so only -1 is rejected.
                    System.Windows.Forms.MessageBox.Show("请选择触发方式！");
                    this.comboBox_TriggerMethod.Focus();

                    return false;
                }
                if (this.comboBox_Trigger_Compare.SelectedIndex < 0)
                {
                    System.Windows.Forms.MessageBox.Show("请选择比较方式！");
                    this.comboBox_Trigger_Compare.Focus();

                    return false;
                }
                // The trigger price is required and must parse as a decimal. Empty text is
                // rejected before parsing is tried.
                if (Utils.isNull(this.textBox_Trigger_Price.Text))
                {
                    System.Windows.Forms.MessageBox.Show("请输入比较价格！");
                    this.textBox_Trigger_Price.Focus();

                    return false;
                }

                decimal tmpCheckDecimal = 0;
                if (!decimal.TryParse(this.textBox_Trigger_Price.Text, out tmpCheckDecimal))
                {
                    System.Windows.Forms.MessageBox.Show("比较价格必须为数字！");
                    this.textBox_Trigger_Price.Focus();

                    return false;
                }

                //条件触发后下单
                if (this.comboBox_OrderType_TiaoJian.SelectedIndex < 0)
                {
                    System.Windows.Forms.MessageBox.Show("请选择条件单触发后的下单类型！");
                    this.comboBox_OrderType_TiaoJian.Focus();

                    return false;
                }

                // A price is required only when the shown order type reads "限价".
                // comboBox_OrderType_TiaoJian_SelectionChanged enables the price box for index 0,
                // so the two stay consistent only while that item is first.
                if (this.comboBox_OrderType_TiaoJian.SelectionBoxItem.ToString().Equals("限价"))
                {
                    if (Utils.isNull(this.textBox_OrderPrice_TiaoJian.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("请输入条件单触发后的委托价格！");
                        this.textBox_OrderPrice_TiaoJian.Focus();

                        return false;
                    }

                    // tmpOrderPrice keeps the parsed price for the 10x comparison below.
                    decimal tmpOrderPrice = 0;
                    if (!decimal.TryParse(this.textBox_OrderPrice_TiaoJian.Text, out tmpOrderPrice))
                    {
                        System.Windows.Forms.MessageBox.Show("条件单触发后的委托价格必须为数字！");
                        this.textBox_OrderPrice_TiaoJian.Focus();

                        return false;
                    }

                    //行情价格和委托价格10倍以上差异提示
                    StockInfo stockInfotmp = mainWin.getStockInfoByCode((comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo).code);
                    // The reference price is chosen in this order: last price; then the opposite
                    // side (ask for a buy, bid for a sell); then the same side; then the previous
                    // settlement price. priceTypetmp names whichever source was used, for the
                    // warning text.
                    decimal tmpQingjieJia = Utils.PaseDecimal(stockInfotmp.currPrice);
                    String priceTypetmp = "最新价";

                    // The fallback runs only when the last price parses to zero. A contract with a
                    // live last price never consults bid, ask or settlement here.
                    if (tmpQingjieJia == 0)
                    {
                        if (this.radioBtn_Buy.IsChecked == true)
                        {
                            priceTypetmp = "卖价";
                            tmpQingjieJia = Utils.PaseDecimal(Utils.getMarketHideData(stockInfotmp.salePrice));
                        }
                        else
                        {
                            priceTypetmp = "买价";
                            tmpQingjieJia = Utils.PaseDecimal(Utils.getMarketHideData(stockInfotmp.buyPrice));
                        }

                        if (tmpQingjieJia == 0)
                        {
                            if (this.radioBtn_Buy.IsChecked == true)
                            {
                                priceTypetmp = "买价";
                                tmpQingjieJia = Utils.PaseDecimal(Utils.getMarketHideData(stockInfotmp.buyPrice));
                            }
                            else
                            {
                                priceTypetmp = "卖价";
                                tmpQingjieJia = Utils.PaseDecimal(Utils.getMarketHideData(stockInfotmp.salePrice));
                            }
                        }

                        if (tmpQingjieJia == 0)
                        {
                            priceTypetmp = "前结算价";
                            tmpQingjieJia = Utils.PaseDecimal(Utils.getMarketHideData(stockInfotmp.oldTradePrice));
                        }

                        // With all four sources at zero the contract has no quote, and the order
                        // is refused outright, with no option to confirm.
                        if (tmpQingjieJia == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("改合约没有行情，不能交易！");
                            this.textBox_OrderPrice_TiaoJian.Focus();
                            return false;
                        }
                    }

                    // Asks for confirmation when the order price is at least ten times the
                    // reference, or at most a tenth of it, by magnitude. With a reference of 60, a
                    // price of 600 warns (600 >= 600) and so does 6 (60 <= 60), while 500 passes.
                    if (Math.Abs(tmpOrderPrice) >= Math.Abs(tmpQingjieJia * 10)
                        || Math.Abs(tmpOrderPrice * 10) <= Math.Abs(tmpQingjieJia))
                    {
                        if (MessageBox.Show("您输入的条件单触发后下单的委托价格超出行情" + priceTypetmp + "的10倍，这样可能加大您的交易风险，您确认要这样吗？",
                                "条件单委托价格输入确认", MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
                        {
                            this.textBox_OrderPrice_TiaoJian.Focus();

                            return false;
                        }
                    }
                }


                // Quantity is checked after the price block, so it applies to every order type.
                if (Utils.isNull(this.textBox_OrderQuantity_TiaoJian.Text))
                {
                    System.Windows.Forms.MessageBox.Show("请输入条件单触发后的委托数量！");
                    this.textBox_OrderQuantity_TiaoJian.Focus();

                    return false;
                }

                int tmpOrderQuantity = 0;
                // Text that is not an integer, and values of 0 or below, are both rejected with
                // the same message.
                if (!int.TryParse(this.textBox_OrderQuantity_TiaoJian.Text, out tmpOrderQuantity)
                    || tmpOrderQuantity <= 0)
                {
                    System.Windows.Forms.MessageBox.Show("条件单触发后的委托数量必须为正整数！");
                    this.textBox_OrderQuantity_TiaoJian.Focus();

                    return false;
                }
                // Both direction buttons unchecked is possible because their click handlers clear
                // each other manually.
                if (this.radioBtn_Buy.IsChecked == false
                    && this.radioBtn_Sale.IsChecked == false)
                {
                    System.Windows.Forms.MessageBox.Show("请选择买入还是卖出！");
                    this.radioBtn_Buy.Focus();

                    return false;
                }

                if(this.comboBox_OrderType_TiaoJian.SelectionBoxItem.ToString().Equals("市价"))
                {
                    // Market orders are refused for this one exchange code before the generic
                    // order-type support check.
                    if ((comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo).jiaoyisuo_code == "LME")
                    {
                        System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价单！");
                        this.comboBox_OrderType_TiaoJian.Focus();

                        return false;
                    }
                }



                // The order type name is mapped back to a code, and the main window checks it for
                // the contract's exchange and commodity with the flag "1". The stop order type is
                // checked the same way further down.
                string isOpenCloseTmp = "1";
                string orderTypeTmp = Utils.getOrderTypeByName(this.comboBox_OrderType_TiaoJian.Text);
                if (!mainWin.checkIsSupportOrderType(heyue.jiaoyisuo_code, heyue.productCode, orderTypeTmp, isOpenCloseTmp))
                {
                    System.Windows.Forms.MessageBox.Show("条件单触发时的下单类型不支持！");
                    this.comboBox_OrderType_TiaoJian.Focus();

                    return false;
                }


                //止损止盈设置
                if (!Utils.isNull(this.textBox_stopLossPrice.Text)
                    || !Utils.isNull(this.textBox_stopProfitPrice.Text))
                {
                    // Everything below runs only when a stop-loss or take-profit price is entered.
                    // Stop settings are refused outright for this exchange code.
                    if ((comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo).jiaoyisuo_code == "LME")
                    {
                        System.Windows.Forms.MessageBox.Show("LME市场目前不支持止损止盈设置！");
                        this.comboBox_Jiaoyisuo_TiaoJian.Focus();
                        return false;
                    }

                    if (this.comboBox_OrderType_YingSun.SelectionBoxItem.ToString().Equals("市价"))
                    {
                        if ((comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo).jiaoyisuo_code == "LME")
                        {
                            System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价单！");
                            this.comboBox_OrderType_YingSun.Focus();
                            return false;
                        }
                    }

                    // Stop prices are checked for being numeric with Utils.IsDouble, for being
                    // above zero, and for being whole multiples of the tick, in that order, and
                    // each check is skipped when its box is empty.
                    if (!Utils.isNull(this.textBox_stopLossPrice.Text)
                        && !Utils.IsDouble(this.textBox_stopLossPrice.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("止损触发价必须是数字！");
                        this.textBox_stopLossPrice.Focus();

                        return false;
                    }

                    // Products whose type is the KUAQI constant or "D" are exempt from the
                    // "greater than zero" rule, so zero or negative stop prices pass for them. A
                    // null stockInfo throws here and the method returns false.
                    if (stockInfo.productType != Constants.TRADE_HEYUE_TYPE_KUAQI
                        && stockInfo.productType != "D"
                        && !Utils.isNull(this.textBox_stopLossPrice.Text)
                        && Utils.PaseDouble(this.textBox_stopLossPrice.Text) <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show("止损触发价必须是大于0！");
                        this.textBox_stopLossPrice.Focus();

                        return false;
                    }

                    // The trigger must be an exact multiple of the tick for that price level. With
                    // a tick of 0.2, 100.4 passes (remainder 0) but 100.5 fails (remainder 0.1). A
                    // tick that parses to 0 makes decimal % throw, which is caught and counts as
                    // failure.
                    if (!Utils.isNull(this.textBox_stopLossPrice.Text)
                        && Utils.PaseDecimal(this.textBox_stopLossPrice.Text) % Utils.PaseDecimal(Utils.getMinPriceChange(this.textBox_stopLossPrice.Text, heyue)) != 0)
                    {
                        // The rejected price and the tick are written to the error log before the
                        // user is told.
                        mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "止损触发价必须是该合约价格最小变动数的整数倍" 
                            + ".止损触发价=" + this.textBox_stopLossPrice.Text + ";最小跳点=" + Utils.getMinPriceChange(this.textBox_stopLossPrice.Text, heyue));


                        System.Windows.Forms.MessageBox.Show("止损触发价必须是该合约价格最小变动数的整数倍！");
                        this.textBox_stopLossPrice.Focus();

                        return false;
                    }

                    if (!Utils.isNull(this.textBox_stopProfitPrice.Text)
                        && !Utils.IsDouble(this.textBox_stopProfitPrice.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("平仓触发价必须是数字！");
                        this.textBox_stopProfitPrice.Focus();

                        return false;
                    }

                    if (stockInfo.productType != Constants.TRADE_HEYUE_TYPE_KUAQI
                        && stockInfo.productType != "D"
                        && !Utils.isNull(this.textBox_stopProfitPrice.Text)
                        && Utils.PaseDouble(this.textBox_stopProfitPrice.Text) <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show("平仓触发价必须是大于0！");
                        this.textBox_stopProfitPrice.Focus();

                        return false;
                    }

                    if (!Utils.isNull(this.textBox_stopProfitPrice.Text)
                        && Utils.PaseDecimal(this.textBox_stopProfitPrice.Text) % Utils.PaseDecimal(Utils.getMinPriceChange(this.textBox_stopProfitPrice.Text, heyue)) != 0)
                    {
                        mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "平仓触发价必须是该合约价格最小变动数的整数倍"
                            + ".平仓触发价=" + this.textBox_stopProfitPrice.Text + ";最小跳点=" + Utils.getMinPriceChange(this.textBox_stopProfitPrice.Text, heyue));

                        System.Windows.Forms.MessageBox.Show("平仓触发价必须是该合约价格最小变动数的整数倍！");
                        this.textBox_stopProfitPrice.Focus();

                        return false;
                    }

                    // Slippage dot counts, when given, must be integers. They may be zero or
                    // negative here, and the sign is applied by direction later.
                    if (!Utils.isNull(this.textBox_stopLossDot.Text)
                        && !Utils.IsInteger(this.textBox_stopLossDot.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("止损超价点数必须是整数！");
                        this.textBox_stopLossDot.Focus();

                        return false;
                    }

                    if (!Utils.isNull(this.textBox_stopProfitDot.Text)
                        && !Utils.IsInteger(this.textBox_stopProfitDot.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("平仓超价点数必须是整数！");
                        this.textBox_stopProfitDot.Focus();

                        return false;
                    }

                    // A non-zero dot count is pointless without its trigger price, so a dot count
                    // paired with an empty or zero price is rejected.
                    if (!Utils.isNull(this.textBox_stopLossDot.Text)
                        && Utils.PaseInt(this.textBox_stopLossDot.Text) != 0
                        && (Utils.isNull(this.textBox_stopLossPrice.Text) || (!Utils.isNull(this.textBox_stopLossPrice.Text) && Utils.PaseDecimal(this.textBox_stopLossPrice.Text) == 0)))
                    {
                        System.Windows.Forms.MessageBox.Show("止损触发价没有设置，设置止损超价点数没有作用！");
                        this.textBox_stopLossDot.Focus();

                        return false;
                    }

                    if (!Utils.isNull(this.textBox_stopProfitDot.Text)
                        && Utils.PaseInt(this.textBox_stopProfitDot.Text) != 0
                        && (Utils.isNull(this.textBox_stopProfitPrice.Text) || (!Utils.isNull(this.textBox_stopProfitPrice.Text) && Utils.PaseDecimal(this.textBox_stopProfitPrice.Text) == 0)))
                    {
                        System.Windows.Forms.MessageBox.Show("平仓触发价没有设置，设置平仓超价点数没有作用！");
                        this.textBox_stopProfitDot.Focus();

                        return false;
                    }

                    // The stop quantity is required once any stop price is given. It must be a
                    // positive integer no larger than the conditional order's quantity. For
                    // example, 3 against 2 is refused.
                    if (Utils.isNull(this.textBox_OrderQuantity_YingSun.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("请输入止损止盈触发后的下单数！");
                        this.textBox_OrderQuantity_YingSun.Focus();

                        return false;
                    }

                    if (!Utils.IsInteger(this.textBox_OrderQuantity_YingSun.Text)
                        || Utils.PaseInt(this.textBox_OrderQuantity_YingSun.Text) <= 0)
                    {
                        System.Windows.Forms.MessageBox.Show("止损止盈触发后的下单数必须是正整数！");
                        this.textBox_OrderQuantity_YingSun.Focus();

                        return false;
                    }

                    if (Utils.PaseInt(this.textBox_OrderQuantity_YingSun.Text)
                        > Utils.PaseInt(this.textBox_OrderQuantity_TiaoJian.Text))
                    {
                        System.Windows.Forms.MessageBox.Show("止损止盈触发后的下单数必须小于等于条件单触发时的下单数！");
                        this.textBox_OrderQuantity_YingSun.Focus();

                        return false;
                    }

                    string currPriceNameTmp = "";

                    decimal salePriceTmp = 0;
                    decimal buyPriceTmp = 0;
                    decimal currPriceTmp = 0;
                    decimal qingjiaoPriceTmp = 0;
                    // Quote strings pass through Utils.getMarketHideData. A failed parse leaves
                    // the value at 0, which the fallback below treats as "no price".
                    decimal.TryParse(Utils.getMarketHideData(stockInfo.buyPrice), out buyPriceTmp);
                    decimal.TryParse(Utils.getMarketHideData(stockInfo.salePrice), out salePriceTmp);
                    decimal.TryParse(Utils.getMarketHideData(stockInfo.currPrice), out currPriceTmp);
                    decimal.TryParse(Utils.getMarketHideData(stockInfo.oldTradePrice), out qingjiaoPriceTmp);

                    decimal tmpPriceCheck = 0;
                    bool tmpStockHasPrice = true;

                    // Trigger-type indexes 0, 1 and 2 pick last, bid and ask prices. Any other
                    // index leaves the check price at 0, so it falls straight through to the
                    // settlement price.
                    if (this.comboBox_triggerType.SelectedIndex == 0)
                    {
                        tmpPriceCheck = currPriceTmp;
                        currPriceNameTmp = "最新价";
                    }
                    else
                        if (this.comboBox_triggerType.SelectedIndex == 1)
                        {
                            tmpPriceCheck = buyPriceTmp;
                            currPriceNameTmp = "买价";
                        }
                        else
                            if (this.comboBox_triggerType.SelectedIndex == 2)
                            {
                                tmpPriceCheck = salePriceTmp;
                                currPriceNameTmp = "卖价";
                            }

                    //没有行情价格，可以拿前结算价来代替
                    if (tmpPriceCheck == 0)
                    {
                        // Using settlement as the reference also clears tmpStockHasPrice, which
                        // triggers the extra risk confirmation at the end of this block.
                        tmpPriceCheck = qingjiaoPriceTmp;
                        currPriceNameTmp = "前结算价";
                        tmpStockHasPrice = false;
                    }


                    // Without even a settlement price, stop settings cannot be saved, and the
                    // message names the last source tried.
                    if (tmpPriceCheck == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("行情无" + currPriceNameTmp + "时，不能设置止损止盈！");
                        this.comboBox_triggerType.Focus();

                        return false;
                    }

                    if (!Utils.isNull(this.textBox_stopLossPrice.Text))
                    {
                        // Same 10x rule as the order price, measured against the chosen reference.
                        // A reference of 50 warns for a stop at 500 or at 5.
                        if (Math.Abs(Utils.PaseDecimal(this.textBox_stopLossPrice.Text)) >= Math.Abs(tmpPriceCheck * 10)
                            || Math.Abs(Utils.PaseDecimal(this.textBox_stopLossPrice.Text) * 10) <= Math.Abs(tmpPriceCheck))
                        {
                            if (MessageBox.Show("您设置的止损触发价超出行情" + currPriceNameTmp + "的10倍，这样可能加大您的交易风险，您确认要这样设置吗？",
                                    "条件单止损止盈设置确认", MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
                            {
                                this.textBox_stopLossPrice.Focus();

                                return false;
                            }
                        }


                        decimal tmpCheckStopLossPrice = 0;
                        // The dots are applied on the closing side to confirm that the resulting
                        // order price stays positive. This check uses the contract-level tick from
                        // getMinPriceChange(stockInfo), while button_Set_Click refines the tick by
                        // price.
                        decimal.TryParse(this.textBox_stopLossPrice.Text, out tmpCheckStopLossPrice);

                        if (this.radioBtn_Buy.IsChecked == true)
                        {
                            decimal tmpRealPriceLoss;
                            if (!Utils.isNull(this.textBox_stopLossDot.Text) && Utils.PaseInt(this.textBox_stopLossDot.Text) != 0)
                            {
                                // Buy position: the price falls by dots × tick. Leaving aside the
                                // real-price conversion, a stop at 0.3 with 5 dots and a 0.1 tick
                                // gives 0.3 − 0.5 = −0.2, which is rejected unless the product
                                // type is exempt.
                                tmpRealPriceLoss = Utils.getRealPrice(stockInfo, tmpCheckStopLossPrice)
                                    - Utils.getRealPrice(stockInfo, Utils.PaseInt(this.textBox_stopLossDot.Text) * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo)));
                            }
                            else
                            {
                                tmpRealPriceLoss = Utils.getRealPrice(stockInfo, tmpCheckStopLossPrice);
                            }

                            if (stockInfo.productType != Constants.TRADE_HEYUE_TYPE_KUAQI && stockInfo.productType != "D" && tmpRealPriceLoss <= 0)
                            {
                                System.Windows.Forms.MessageBox.Show("止损触发后下单价格必须大于零！");
                                this.textBox_stopLossDot.Focus();

                                return false;
                            }
                        }
                        else
                        {
                            // Sell position: the dots raise the price, so only a trigger that is
                            // already zero or negative can fail here.
                            decimal tmpRealPriceLoss;
                            if (!Utils.isNull(this.textBox_stopLossDot.Text) && Utils.PaseInt(this.textBox_stopLossDot.Text) != 0)
                            {
                                tmpRealPriceLoss = Utils.getRealPrice(stockInfo, tmpCheckStopLossPrice)
                                    + Utils.getRealPrice(stockInfo, Utils.PaseInt(this.textBox_stopLossDot.Text) * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo)));
                            }
                            else
                            {
                                tmpRealPriceLoss = Utils.getRealPrice(stockInfo, tmpCheckStopLossPrice);
                            }

                            if (stockInfo.productType != Constants.TRADE_HEYUE_TYPE_KUAQI && stockInfo.productType != "D" && tmpRealPriceLoss <= 0)
                            {
                                System.Windows.Forms.MessageBox.Show("止损触发后下单价格必须大于零！");
                                this.textBox_stopLossDot.Focus();

                                return false;
                            }
                        }
                    }


                    if (!Utils.isNull(this.textBox_stopProfitPrice.Text))
                    {
                        // The take-profit price gets the same 10x confirmation and the same
                        // positive-after-dots check as the stop-loss.
                        if (Math.Abs(Utils.PaseDecimal(this.textBox_stopProfitPrice.Text)) >= Math.Abs(tmpPriceCheck * 10)
                            || Math.Abs(Utils.PaseDecimal(this.textBox_stopProfitPrice.Text) * 10) <= Math.Abs(tmpPriceCheck))
                        {
                            if (MessageBox.Show("您设置的平仓触发价超出行情" + currPriceNameTmp + "的10倍，这样可能加大您的交易风险，您确认要这样设置吗？",
                                    "条件单止损止盈设置确认", MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
                            {
                                this.textBox_stopProfitPrice.Focus();

                                return false;
                            }
                        }

                        decimal tmpCheckStopProfitPrice = 0;
                        decimal.TryParse(this.textBox_stopProfitPrice.Text, out tmpCheckStopProfitPrice);

                        // Same side logic as the stop-loss: a buy subtracts dots × tick and a sell
                        // adds it.
                        if (this.radioBtn_Buy.IsChecked == true)
                        {
                            decimal tmpRealPriceProfit;
                            if (!Utils.isNull(this.textBox_stopProfitDot.Text) && Utils.PaseInt(this.textBox_stopProfitDot.Text) != 0)
                            {
                                tmpRealPriceProfit = Utils.getRealPrice(stockInfo, tmpCheckStopProfitPrice)
                                    - Utils.getRealPrice(stockInfo, Utils.PaseInt(this.textBox_stopProfitDot.Text) * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo)));
                            }
                            else
                            {
                                tmpRealPriceProfit = Utils.getRealPrice(stockInfo, tmpCheckStopProfitPrice);
                            }

                            if (stockInfo.productType != Constants.TRADE_HEYUE_TYPE_KUAQI && stockInfo.productType != "D" && tmpRealPriceProfit <= 0)
                            {
                                System.Windows.Forms.MessageBox.Show("平仓触发后下单价格必须大于零！");
                                this.textBox_stopProfitDot.Focus();
                                return false;
                            }
                        }
                        else
                        {
                            decimal tmpRealPriceProfit;
                            if (!Utils.isNull(this.textBox_stopProfitDot.Text) && Utils.PaseInt(this.textBox_stopProfitDot.Text) != 0)
                            {
                                tmpRealPriceProfit = Utils.getRealPrice(stockInfo, tmpCheckStopProfitPrice)
                                    + Utils.getRealPrice(stockInfo, Utils.PaseInt(this.textBox_stopProfitDot.Text) * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo)));
                            }
                            else
                            {
                                tmpRealPriceProfit = Utils.getRealPrice(stockInfo, tmpCheckStopProfitPrice);
                            }

                            if (stockInfo.productType != Constants.TRADE_HEYUE_TYPE_KUAQI && stockInfo.productType != "D" && tmpRealPriceProfit <= 0)
                            {
                                System.Windows.Forms.MessageBox.Show("平仓触发后下单价格必须大于零！");
                                this.textBox_stopProfitDot.Focus();
                                return false;
                            }
                        }
                    }


                    if (!Utils.isNull(this.textBox_stopLossPrice.Text)
                        && !Utils.isNull(this.textBox_stopProfitPrice.Text))
                    {
                        // When both prices are set, a buy normally has its stop-loss below its
                        // take-profit. A stop-loss above the take-profit asks for confirmation,
                        // since the two triggers would swap roles.
                        if (this.radioBtn_Buy.IsChecked == true)
                        {
                            if (Utils.PaseDecimal(this.textBox_stopLossPrice.Text) > Utils.PaseDecimal(this.textBox_stopProfitPrice.Text))
                            {
                                if (MessageBox.Show("对持买平仓时，您设置的止损触发价" + this.textBox_stopLossPrice.Text + "大于平仓触发价" + this.textBox_stopProfitPrice.Text + "，这可能导致相反的止损止盈结果，您确认要这样设置吗？",
                                        "条件单止损止盈设置确认", MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
                                {
                                    this.textBox_stopLossPrice.Focus();

                                    return false;
                                }
                            }

                        }
                        else
                        {
                            // For a sell the expected order is reversed, so a stop-loss below the
                            // take-profit asks for confirmation.
                            if (Utils.PaseDecimal(this.textBox_stopLossPrice.Text) < Utils.PaseDecimal(this.textBox_stopProfitPrice.Text))
                            {
                                if (MessageBox.Show("对持卖平仓时，您设置的止损触发价" + this.textBox_stopLossPrice.Text + "小于平仓触发价" + this.textBox_stopProfitPrice.Text + "，这可能导致相反的止损止盈结果，您确认要这样设置吗？",
                                        "条件单止损止盈设置确认", MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
                                {
                                    this.textBox_stopLossPrice.Focus();

                                    return false;
                                }
                            }
                        }
                    }


                    // The stop order type must also be supported for the contract's exchange and
                    // commodity, again with the flag "1".
                    string isOpenCloseYingSunTmp = "1";
                    string yingSunOrderTypeTmp = Utils.getOrderTypeByName(this.comboBox_OrderType_YingSun.Text);
                    if (!mainWin.checkIsSupportOrderType(heyue.jiaoyisuo_code, heyue.productCode, yingSunOrderTypeTmp, isOpenCloseYingSunTmp))
                    {
                        System.Windows.Forms.MessageBox.Show("止损止盈设置的下单类型不支持！");
                        this.comboBox_OrderType_YingSun.Focus();

                        return false;
                    }

                    string warnMsgTmp = "您设置的止损止盈没有您选择的触发类型的行情价格，"
                                        + "可能导致止损止盈无法触发或者触发结果与您期望的相反等风险。\r\n"
                                        + "本公司不对这些风险承担责任。\r\n\r\n"
                                        + "您确认要设置吗？";
                    // The short-circuit means this warning appears only when the reference came
                    // from the settlement price. Its default button is Cancel.
                    if (!tmpStockHasPrice && System.Windows.Forms.MessageBox.Show(warnMsgTmp, "警告提示信息确认", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2)
                        == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return false;
                    }
                }


                // Final gate through the main window's order filter for this quote, whatever the
                // stop settings.
                if (!mainWin.DoOrderFilter(stockInfo))
                    return false;

                // Reached only when no check above returned early.
                returnFlag = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }

            return returnFlag;
        }

        /// <summary>
        /// 修改条件单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_TiaoJian_Modify_Click(object sender, RoutedEventArgs e)
        {
            // Edit entry from the grid menu. Only rows still in the not-triggered status are
            // loaded into the form, through init, which switches the window into modify mode.
            try
            {
                if (this.dataGrid_TiaoJian.SelectedItem != null)
                {
                    ConditionOrderInfo info = this.dataGrid_TiaoJian.SelectedItem as ConditionOrderInfo;
                    if (info.tjStatus != Constants.CONDITION_ORDER_STATUS_WEICHUFA)
                    {
                        System.Windows.Forms.MessageBox.Show("只有状态为未触发的条件单数据才能做修改操作！", "提示信息");
                    }
                    else
                    {
                        this.init(info);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请先选择要修改的条件单数据！", "提示信息");
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 删除条件单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_TiaoJian_Del_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.dataGrid_TiaoJian.SelectedItem != null)
                {
                    ConditionOrderInfo info = this.dataGrid_TiaoJian.SelectedItem as ConditionOrderInfo;
                    // Rows in any other status are refused with a message, and nothing is sent.
                    if (info.tjStatus != Constants.CONDITION_ORDER_STATUS_WEICHUFA)
                    {
                        System.Windows.Forms.MessageBox.Show("只有状态为未触发的条件单数据才能做删除操作！", "提示信息");
                    }
                    else
                    {
                        if (System.Windows.Forms.MessageBox.Show("您确定要删除这条条件单数据吗！", "提示信息", System.Windows.Forms.MessageBoxButtons.OKCancel)
                            == System.Windows.Forms.DialogResult.OK)
                        {
                            // Delete is a request only. It carries the row's server sequence and
                            // the front server that took it, and this method leaves
                            // conditionDataList alone.
                            NetInfo sendInfo = new NetInfo();
                            sendInfo.code = CommandCode.ConditionDel;
                            sendInfo.accountNo = mainWin.currentUser;

                            ConditionDelInfo tmp = new ConditionDelInfo();
                            tmp.conditionNo = info.tjSequence;
                            tmp.frontId = info.frontId;
                            sendInfo.infoT = tmp.MyToString();
                            mainWin.SendData(sendInfo);
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请先选择要删除的条件单数据！", "提示信息");
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 数据鼠标双击事件
        /// </summary>
        private void DataGridRow_TiaoJianList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking a row loads it for editing if it is not triggered yet. Otherwise it
            // only preselects its contract in a cleared form, so a new order can be set up on the
            // same contract.
            try
            {
                // CurrentItem can be null right after a click, so the selected index is used as a
                // fallback source for the row.
                ConditionOrderInfo tmpInfo = this.dataGrid_TiaoJian.CurrentItem as ConditionOrderInfo;
                if (tmpInfo == null && this.dataGrid_TiaoJian.SelectedIndex != -1)
                {
                    tmpInfo = this.dataGrid_TiaoJian.Items[this.dataGrid_TiaoJian.SelectedIndex] as ConditionOrderInfo;
                }

                if (tmpInfo != null && !Utils.isNull(tmpInfo.contractNo))
                {
                    if (tmpInfo.tjStatus == Constants.CONDITION_ORDER_STATUS_WEICHUFA)
                    {
                        this.init(tmpInfo);
                    }
                    else
                    {
                        HeYueInfo hyInfo = mainWin.getHeyueInfoByCode(tmpInfo.contractNo);
                        if (hyInfo != null)
                        {
                            // Clearing first returns the form to new mode, so the existing row
                            // cannot be overwritten from here.
                            this.clearData();

                            comboBox_Jiaoyisuo_TiaoJian.SelectedValue = tmpInfo.exchangeNo;
                            comboBox_Commodity_TiaoJiao.SelectedValue = hyInfo.productCode;
                            comboBox_Heyue_TiaoJian.SelectedValue = hyInfo.code;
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
        /// Fills the form from a grid row and switches to modify mode. The contract is selected
        /// first, because its SelectionChanged runs clearSetData. Fields loaded before the
        /// selection would be wiped, and so would the sequence and button label that are set last.
        /// </summary>
        public void init(ConditionOrderInfo info)
        {
            try
            {
                // Binds mainWin if needed, since init may be called before the window has loaded.
                initCombox();

                HeYueInfo heyue = mainWin.getHeyueInfoByCode(info.contractNo);
                if (heyue != null)
                {
                    // The exchange comes from the row, while commodity and contract come from the
                    // main window's contract record. If no record exists, nothing is loaded and
                    // the mode does not change.
                    comboBox_Jiaoyisuo_TiaoJian.SelectedValue = info.exchangeNo;
                    comboBox_Commodity_TiaoJiao.SelectedValue = heyue.productCode;
                    comboBox_Heyue_TiaoJian.SelectedValue = heyue.code;

                    // The instrument cannot be changed while editing. clearData and clearSetData
                    // turn these combos back on.
                    this.comboBox_Jiaoyisuo_TiaoJian.IsEnabled = false;
                    this.comboBox_Commodity_TiaoJiao.IsEnabled = false;
                    this.comboBox_Heyue_TiaoJian.IsEnabled = false;

                    // The combos are set by Text, using the display strings that button_Set_Click
                    // stored on the row from each item's Content.
                    comboBox_TriggerMethod.Text = info.tjTriggerMethod;
                    comboBox_Trigger_Compare.Text = info.tjTriggerCompare;
                    textBox_Trigger_Price.Text = info.tjTriggerPriceDisplay.ToString();

                    // The row's direction is compared with TRADE_BUYSALE_BUY, the display form
                    // produced by Utils.getBuySaleByCode when the row was built.
                    if (info.tjOrderDirect == Constants.TRADE_BUYSALE_BUY)
                    {
                        this.radioBtn_Buy.IsChecked = true;
                        this.radioBtn_Sale.IsChecked = false;
                    }
                    else
                    {
                        this.radioBtn_Buy.IsChecked = false;
                        this.radioBtn_Sale.IsChecked = true;
                    }

                    comboBox_OrderType_TiaoJian.Text = info.tjOrderType;
                    textBox_OrderPrice_TiaoJian.Text = info.tjOrderPriceDisplay.ToString();
                    textBox_OrderQuantity_TiaoJian.Text = info.tjOrderQuentity.ToString();
                    comboBox_Validate_TiaoJian.Text = info.tjOrderValidate;

                    // Stop fields are loaded only when the row has a stop local number, matching
                    // the marker button_Set_Click uses when filling them.
                    if (!Utils.isNull(info.localNo))
                    {
                        comboBox_triggerType.Text = info.triggerType;
                        comboBox_OrderType_YingSun.Text = info.orderType;
                        comboBox_Validate_YingSun.Text = info.isPermanent;
                        comboBox_CloseFlag.Text = info.closeFlag;
                        textBox_OrderQuantity_YingSun.Text = info.orderQuantity;
                        textBox_stopLossDot.Text = info.stopLossDot;
                        textBox_stopLossPrice.Text = info.stopLossPrice;
                        textBox_stopProfitDot.Text = info.stopProfitDot;
                        textBox_stopProfitPrice.Text = info.stopProfitPrice;
                    }

                    // Set last so that clearSetData, triggered by the contract selection above,
                    // cannot reset them. The label is what button_Set_Click reads to detect an
                    // edit.
                    this.currentConditionNo = info.tjSequence;
                    this.button_Set.Content = "修 改";
                }

                
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// On load, the window binds to its owner and fills the combos. It runs the stop order-type
        /// handler once to bring the dot fields in line with the initial selection, starts the
        /// quote refresh, and applies the configured colours.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                initCombox();
                // The handler ignores its arguments, so calling it with nulls just applies the
                // enable or disable rule for the current selection.
                comboBox_OrderType_YingSun_SelectionChanged(null, null);

                // A one-second WinForms timer refreshes the quote labels. It is a local variable,
                // and only its Tick subscription ties it to this window.
                System.Windows.Forms.Timer timer1 = new System.Windows.Forms.Timer();
                timer1.Interval = 1000;
                timer1.Enabled = true;
                timer1.Tick += new EventHandler(timer1_Tick);
                timer1.Start();

                // Applies the global window and button colours to the root Grid's children. The
                // fixed colours just below then override them for the six quote labels.
                Utils.setFontColor(this.Content as Grid,Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);

                market_buyNum.Foreground = Brushes.Red;
                market_buyPrice.Foreground = Brushes.Red;
                market_currNum.Foreground = Brushes.Yellow;
                market_currPrice.Foreground = Brushes.Yellow;
                market_saleNum.Foreground = Brushes.Green;
                market_salePrice.Foreground = Brushes.Green;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Copies the raw bid, last and ask prices and sizes of the selected contract into the
        /// labels. While the placeholder is selected, the labels are blanked. A contract with no
        /// quote keeps the previous values.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this.comboBox_Heyue_TiaoJian.SelectedIndex > 0)
                {
                    StockInfo tInfo = mainWin.getStockInfoByCode((this.comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo).code);
                    if (tInfo != null)
                    {
                        this.market_buyNum.Content = tInfo.buyNumber;
                        this.market_buyPrice.Content = tInfo.buyPrice;
                        this.market_currNum.Content = tInfo.currNumber;
                        this.market_currPrice.Content = tInfo.currPrice;
                        this.market_saleNum.Content = tInfo.saleNumber;
                        this.market_salePrice.Content = tInfo.salePrice;
                    }
                }
                else
                {
                    this.market_buyNum.Content = "";
                    this.market_buyPrice.Content = "";
                    this.market_currNum.Content = "";
                    this.market_currPrice.Content = "";
                    this.market_saleNum.Content = "";
                    this.market_salePrice.Content = "";
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Lazy, one-time setup, keyed on mainWin being null. Window_Loaded, setContract and init
        /// all call it, and whichever runs first binds Owner and fills the lists. Later calls do
        /// nothing.
        /// </summary>
        public void initCombox()
        {
            try
            {
                if (mainWin == null)
                {
                    // A null or non-MainWindow owner leaves mainWin null. The next line then
                    // throws, which is logged, and mainWin stays null for the next attempt.
                    mainWin = this.Owner as MainWindow;
                    initExchange();
                    initCommodity();
                    initContract();
                    setDataGridDisplay();
                    // The grid shows the main window's own list, so rows added or edited here show
                    // up in the main window's data as well.
                    dataGrid_TiaoJian.ItemsSource = mainWin.conditionDataList;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void initExchange()
        {
            try
            {
                for (int i = 0; i < mainWin.comboxJiaoYiSuoList.Count; i++)
                {
                    //策略组合不能设置条件单
                    if (mainWin.comboxJiaoYiSuoList[i].name == "策略组合")
                    {
                        // The entry named "策略组合" is left out, so strategy combinations cannot be
                        // chosen for conditional orders.
                        continue;
                    }

                    comboxJiaoYiSuoList.Add(mainWin.comboxJiaoYiSuoList[i]);
                }

                comboBox_Jiaoyisuo_TiaoJian.ItemsSource = comboxJiaoYiSuoList;
                comboBox_Jiaoyisuo_TiaoJian.DisplayMemberPath = "name";
                comboBox_Jiaoyisuo_TiaoJian.SelectedValuePath = "code";
                // Selecting index 0 can fire the exchange SelectionChanged handler, which rebuilds
                // the commodity list with its placeholder.
                comboBox_Jiaoyisuo_TiaoJian.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void initCommodity()
        {
            try
            { 
                // Seeds the local list with only the main window's first commodity entry. Real
                // choices appear once an exchange is picked.
                comboxCommodityList.Add(mainWin.comboxCommodityList[0]);
                comboBox_Commodity_TiaoJiao.ItemsSource = comboxCommodityList;
                comboBox_Commodity_TiaoJiao.DisplayMemberPath = "CommodityFName";
                comboBox_Commodity_TiaoJiao.SelectedValuePath = "FCommodityNo";
                comboBox_Commodity_TiaoJiao.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void initContract()
        {
            try
            {
                // Seeds the contract list with only the main window's first entry. The commodity
                // handler fills the rest.
                comboxCodeList.Add(mainWin.comboxCodeList[0]);
                comboBox_Heyue_TiaoJian.ItemsSource = comboxCodeList;
                comboBox_Heyue_TiaoJian.DisplayMemberPath = "code";
                comboBox_Heyue_TiaoJian.SelectedValuePath = "code";
                comboBox_Heyue_TiaoJian.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 条件单状态变化后重新显示条件单列表
        /// </summary>
        public void loadData()
        {
            try
            {
                // Makes the grid re-read every row of conditionDataList, so in-place changes to
                // row fields are shown.
                dataGrid_TiaoJian.Items.Refresh();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 设置界面下部条件单和止损止盈也的背景色和字体显示
        /// </summary>
        public void setDataGridDisplay()
        {
            // Turns the colour, font and size strings from the main window's style settings into
            // brushes and window resources for the grid. A string the converters reject throws,
            // which skips the remaining settings and is logged.
            try
            {
                FengGeInfo tmpInfo = mainWin.fenggeInfo;

                BrushConverter bruchConvert = new BrushConverter();
                // The quote-area ("hangqing") brushes are stored as resources even though this
                // method only sizes and styles dataGrid_TiaoJian directly. They are there for any
                // XAML that references those keys.
                Brush hangqing_Data_FontColor = (Brush)bruchConvert.ConvertFromString(tmpInfo.hangQing_Font_Color_Data);
                Brush hangqing_Data_BackColor = (Brush)bruchConvert.ConvertFromString(tmpInfo.hangQing_BackColor_Data);
                Brush hangqing_Header_FontColor = (Brush)bruchConvert.ConvertFromString(tmpInfo.hangQing_Font_Color_Header);
                Brush hangqing_Header_BackColor = (Brush)bruchConvert.ConvertFromString(tmpInfo.hangQing_BackColor_Header);

                Brush other_Data_FontColor = (Brush)bruchConvert.ConvertFromString(tmpInfo.other_Font_Color_Data);
                Brush other_Data_BackColor = (Brush)bruchConvert.ConvertFromString(tmpInfo.other_BackColor_Data);
                Brush other_Header_FontColor = (Brush)bruchConvert.ConvertFromString(tmpInfo.other_Font_Color_Header);
                Brush other_Header_BackColor = (Brush)bruchConvert.ConvertFromString(tmpInfo.other_BackColor_Header);

                FontStyleConverter fontStyleConvert = new FontStyleConverter();
                FontWeightConverter fontWeightConvert = new FontWeightConverter();
                FontFamilyConverter fontFamilyConvert = new FontFamilyConverter();
                this.Resources["hangqing_Header_BackColor"] = hangqing_Header_BackColor;//行情刷新表头背景色
                this.Resources["hangqing_Header_FontColor"] = hangqing_Header_FontColor;//行情刷新表头字体色
                this.Resources["hangqing_Data_BackColor"] = hangqing_Data_BackColor;//行情刷新显示区域背景色
                this.Resources["hangqing_Data_FontColor"] = hangqing_Data_FontColor;//行情刷新显示区域字体色
                this.Resources["other_Header_BackColor"] = other_Header_BackColor;//挂单信息表头背景色
                this.Resources["other_Header_FontColor"] = other_Header_FontColor;//挂单信息表头字体色
                this.Resources["other_Data_BackColor"] = other_Data_BackColor;//挂单信息显示区域背景色
                this.Resources["other_Data_FontColor"] = other_Data_FontColor;//挂单信息显示区域字体色

                // Row and header height share one configured value, parsed with Utils.PaseDouble.
                dataGrid_TiaoJian.RowHeight = Utils.PaseDouble(tmpInfo.other_Line_Height);//每行高度
                dataGrid_TiaoJian.ColumnHeaderHeight = Utils.PaseDouble(tmpInfo.other_Line_Height);//列表头高度
                dataGrid_TiaoJian.FontSize = Utils.PaseDouble(tmpInfo.other_Font_Size);//字体大小
                dataGrid_TiaoJian.FontFamily = (FontFamily)fontFamilyConvert.ConvertFromString(tmpInfo.other_Font_Name);//字体
                // Only the exact text "Bold" makes the grid bold, and any other setting gives
                // normal weight. Style is normal either way.
                if (tmpInfo.other_Font_Type.Equals("Bold"))
                {
                    dataGrid_TiaoJian.FontWeight = (FontWeight)fontWeightConvert.ConvertFromString(tmpInfo.other_Font_Type);//字体类型
                    dataGrid_TiaoJian.FontStyle = (FontStyle)fontStyleConvert.ConvertFromString("Normal");//字体风格
                }
                else
                {
                    dataGrid_TiaoJian.FontWeight = (FontWeight)fontWeightConvert.ConvertFromString("Normal");//字体类型
                    dataGrid_TiaoJian.FontStyle = (FontStyle)fontStyleConvert.ConvertFromString("Normal");//字体风格
                }
                dataGrid_TiaoJian.ColumnHeaderStyle = this.Resources["Other_Header_Center"] as Style;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Clears the form back to new-order mode through clearData.
        /// </summary>
        private void button_Clear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.clearData();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Returns the form to new-order mode: the instrument combos are re-enabled, the edit
        /// sequence and label are reset, and every field goes back to its default. The contract
        /// SelectionChanged handler calls it, so picking a contract wipes the rest of the form.
        /// </summary>
        public void clearSetData()
        {
            try
            {
                this.button_Set.Content = "设 置";
                this.comboBox_Jiaoyisuo_TiaoJian.IsEnabled = true;
                this.comboBox_Commodity_TiaoJiao.IsEnabled = true;
                this.comboBox_Heyue_TiaoJian.IsEnabled = true;

                // Clearing the sequence together with the label keeps button_Set_Click from
                // treating the next submit as an edit.
                this.currentConditionNo = "";

                this.comboBox_TriggerMethod.SelectedIndex = 0;
                this.comboBox_Trigger_Compare.SelectedIndex = 0;
                this.textBox_Trigger_Price.Text = "";

                this.radioBtn_Buy.IsChecked = true;
                this.radioBtn_Sale.IsChecked = false;

                this.comboBox_OrderType_TiaoJian.SelectedIndex = 0;
                this.textBox_OrderPrice_TiaoJian.Text = "";
                this.textBox_OrderQuantity_TiaoJian.Text = "";
                this.comboBox_Validate_TiaoJian.SelectedIndex = 0;

                this.comboBox_triggerType.SelectedIndex = 0;
                // Index 1 for the stop order type fires its SelectionChanged, and any index other
                // than 0 disables the dot fields.
                this.comboBox_OrderType_YingSun.SelectedIndex = 1;
                this.comboBox_Validate_YingSun.SelectedIndex = 0;

                this.comboBox_CloseFlag.SelectedIndex = 0;
                this.textBox_OrderQuantity_YingSun.Text = "";
                this.textBox_stopLossDot.Text = "";
                this.textBox_stopLossPrice.Text = "";
                this.textBox_stopProfitDot.Text = "";
                this.textBox_stopProfitPrice.Text = "";
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Resets the same controls to the same values as clearSetData. It is the one used by the
        /// Clear button and by double-clicks on triggered rows.
        /// </summary>
        public void clearData()
        {
            try
            {
                this.button_Set.Content = "设 置";
                this.comboBox_Jiaoyisuo_TiaoJian.IsEnabled = true;
                this.comboBox_Commodity_TiaoJiao.IsEnabled = true;
                this.comboBox_Heyue_TiaoJian.IsEnabled = true;

                this.currentConditionNo = "";

                this.comboBox_TriggerMethod.SelectedIndex = 0;
                this.comboBox_Trigger_Compare.SelectedIndex = 0;
                this.textBox_Trigger_Price.Text = "";

                this.radioBtn_Buy.IsChecked = true;
                this.radioBtn_Sale.IsChecked = false;

                this.comboBox_OrderType_TiaoJian.SelectedIndex = 0;
                this.textBox_OrderPrice_TiaoJian.Text = "";
                this.textBox_OrderQuantity_TiaoJian.Text = "";
                this.comboBox_Validate_TiaoJian.SelectedIndex = 0;

                this.comboBox_triggerType.SelectedIndex = 0;
                this.comboBox_OrderType_YingSun.SelectedIndex = 1;
                this.comboBox_Validate_YingSun.SelectedIndex = 0;

                this.comboBox_CloseFlag.SelectedIndex = 0;
                this.textBox_OrderQuantity_YingSun.Text = "";
                this.textBox_stopLossDot.Text = "";
                this.textBox_stopLossPrice.Text = "";
                this.textBox_stopProfitDot.Text = "";
                this.textBox_stopProfitPrice.Text = "";
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 交易所下拉
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Jiaoyisuo_TiaoJian_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Rebuilds the commodity list for the chosen exchange. The placeholder is always
                // first.
                comboxCommodityList.Clear();

                UseContract weekInfo = new UseContract() { CommodityFName = "请选择商品", FCommodityNo = "", FExchangeNo = "" };
                comboxCommodityList.Add(weekInfo);

                // With the placeholder exchange selected, only the placeholder commodity remains.
                if (this.comboBox_Jiaoyisuo_TiaoJian.SelectedIndex > 0)
                {
                    for (int i = 0; i < mainWin.commodityList.Count; i++)
                    {
                        // For the exchange whose name equals KUAQI_NAME, every commodity that is
                        // neither futures nor options is listed, whatever its own exchange. Other
                        // exchanges list only commodities whose FExchangeNo matches the selected
                        // code.
                        if ((comboBox_Jiaoyisuo_TiaoJian.Items[comboBox_Jiaoyisuo_TiaoJian.SelectedIndex] as JiaoYiSuoInfo).name == Constants.KUAQI_NAME
                            //去掉期货
                            && Utils.getProductTypeByCode(mainWin.commodityList[i].FCommodityType) != Constants.TRADE_HEYUE_TYPE_QIHUO
                            //去掉期权
                            && Utils.getProductTypeByCode(mainWin.commodityList[i].FCommodityType) != Constants.TRADE_HEYUE_TYPE_QIQUAN)
                        {
                            //如果是跨期显示所有的商品，FExchangeNo会出问题
                            UseContract temp = comboxCommodityList.FirstOrDefault(p => p.FCommodityNo == mainWin.commodityList[i].FCommodityNo);
                            // Duplicates by commodity number are skipped in both branches, so a
                            // number shared across entries appears once, with the first entry
                            // found.
                            if (temp == null)
                            {
                                comboxCommodityList.Add(mainWin.commodityList[i]);
                            }
                        }
                        else
                        {
                            if (mainWin.commodityList[i].FExchangeNo == (comboBox_Jiaoyisuo_TiaoJian.SelectedItem as JiaoYiSuoInfo).code)
                            {
                                //跟跨期共用商品代码，导致重复
                                UseContract temp = comboxCommodityList.FirstOrDefault(p => p.FCommodityNo == mainWin.commodityList[i].FCommodityNo);

                                if (temp == null)
                                {
                                    comboxCommodityList.Add(mainWin.commodityList[i]);
                                }
                            }
                        }
                    }
                }

                // Resetting to the placeholder fires the commodity handler, which clears the
                // contract list in turn.
                this.comboBox_Commodity_TiaoJiao.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 商品代码下拉
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Commodity_TiaoJian_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Rebuilds the contract list for the chosen commodity, placeholder first.
                // Contracts are matched on both the commodity's FExchangeNo and its commodity
                // number.
                comboxCodeList.Clear();

                HeYueInfo weekInfo = new HeYueInfo() { code = "请选择合约", productCode = "", jiaoyisuo_code = "" };
                comboxCodeList.Add(weekInfo);

                if (this.comboBox_Commodity_TiaoJiao.SelectedIndex > 0)
                {
                    for (int i = 0; i < mainWin.heyueList.Count; i++)
                    {
                        // The exchange filter uses the commodity item's own FExchangeNo, not the
                        // exchange combo. This matters for commodities listed under the KUAQI
                        // exchange name.
                        if (mainWin.heyueList[i].jiaoyisuo_code == (comboBox_Commodity_TiaoJiao.SelectedItem as UseContract).FExchangeNo
                            && mainWin.heyueList[i].productCode == (comboBox_Commodity_TiaoJiao.SelectedItem as UseContract).FCommodityNo)
                        {
                            comboxCodeList.Add(mainWin.heyueList[i]);
                        }
                    }
                }

                // Back to the placeholder, which leaves the contract-dependent handlers idle until
                // a real contract is chosen.
                this.comboBox_Heyue_TiaoJian.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        /// <summary>
        /// Price boxes hand focus to the main window's helper, passing the configured normal price
        /// position.
        /// </summary>
        private void textBox_Trigger_Price_GotMouseCapture(object sender, MouseEventArgs e)
        {
            this.mainWin.weiTuo_Price_Focus(sender as TextBox, mainWin.xiadanInfo.Normal_Price_Position);
        }

        private void textBox_Trigger_Price_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.mainWin.weiTuo_Price_Focus(sender as TextBox, mainWin.xiadanInfo.Normal_Price_Position);
        }

        /// <summary>
        /// The wheel and scroll step for a price depends on the contract, so these handlers act
        /// only when a real contract is selected (index &gt; 0).
        /// </summary>
        private void textBox_Trigger_Price_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if (this.comboBox_Heyue_TiaoJian.SelectedIndex > 0)
                {
                    string heyueCode = (comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo).code;

                    this.mainWin.textBox_MouseWheel_Decimal(sender, e, heyueCode);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// The scroll bar adjusts the trigger price box by the contract's step through the main
        /// window's helper.
        /// </summary>
        private void scrollBar_Trigger_Price_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                if (this.comboBox_Heyue_TiaoJian.SelectedIndex > 0)
                {
                    string heyueCode = (comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo).code;

                    mainWin.scrollBar_Scroll_Decimal(sender, e, textBox_Trigger_Price, heyueCode);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void textBox_OrderPrice_TiaoJian_GotMouseCapture(object sender, MouseEventArgs e)
        {
            this.mainWin.weiTuo_Price_Focus(sender as TextBox, mainWin.xiadanInfo.Normal_Price_Position);
        }

        private void textBox_OrderPrice_TiaoJian_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.mainWin.weiTuo_Price_Focus(sender as TextBox, mainWin.xiadanInfo.Normal_Price_Position);
        }

        private void textBox_OrderPrice_TiaoJian_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if (this.comboBox_Heyue_TiaoJian.SelectedIndex > 0)
                {
                    string heyueCode = (comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo).code;

                    this.mainWin.textBox_MouseWheel_Decimal(sender, e, heyueCode);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void scrollBar_OrderPrice_TiaoJian_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                if (this.comboBox_Heyue_TiaoJian.SelectedIndex > 0)
                {
                    string heyueCode = (comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo).code;

                    mainWin.scrollBar_Scroll_Decimal(sender, e, textBox_OrderPrice_TiaoJian, heyueCode);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Quantity boxes use the main window's integer wheel helper with false. The dot-count
        /// boxes below pass true to the same helpers.
        /// </summary>
        private void textBox_OrderQuantity_TiaoJian_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            mainWin.textBox_MouseWheel_Int(sender, e, false);
        }

        private void scrollBar_OrderQuantity_TiaoJian_Scroll(object sender, ScrollEventArgs e)
        {
            ScrollBar scroll = sender as ScrollBar;

            // Each scroll moves the quantity by 1. The true or false flag matches the one passed
            // for the wheel.
            Utils.textBoxIntValueChange(textBox_OrderQuantity_TiaoJian, scroll, 1, false);
        }

        private void textBox_OrderQuantity_YingSun_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            mainWin.textBox_MouseWheel_Int(sender, e, false);
        }

        private void scrollBar_OrderQuantity_YingSun_Scroll(object sender, ScrollEventArgs e)
        {
            ScrollBar scroll = sender as ScrollBar;

            Utils.textBoxIntValueChange(textBox_OrderQuantity_YingSun, scroll, 1, false);
        }

        private void textBox_stopLossPrice_GotMouseCapture(object sender, MouseEventArgs e)
        {
            this.mainWin.weiTuo_Price_Focus(sender as TextBox, mainWin.xiadanInfo.Normal_Price_Position);
        }

        private void textBox_stopLossPrice_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.mainWin.weiTuo_Price_Focus(sender as TextBox, mainWin.xiadanInfo.Normal_Price_Position);
        }

        private void textBox_stopLossPrice_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if (this.comboBox_Heyue_TiaoJian.SelectedIndex > 0)
                {
                    string heyueCode = (comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo).code;

                    this.mainWin.textBox_MouseWheel_Decimal(sender, e, heyueCode);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void scrollBar_stopLossPrice_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                if (this.comboBox_Heyue_TiaoJian.SelectedIndex > 0)
                {
                    string heyueCode = (comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo).code;

                    mainWin.scrollBar_Scroll_Decimal(sender, e, textBox_stopLossPrice, heyueCode);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Dot counts use the integer wheel helper with true.
        /// </summary>
        private void textBox_stopLossDot_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            mainWin.textBox_MouseWheel_Int(sender, e, true);
        }

        private void scrollBar_stopLossDot_Scroll(object sender, ScrollEventArgs e)
        {
            ScrollBar scroll = sender as ScrollBar;

            Utils.textBoxIntValueChange(textBox_stopLossDot, scroll, 1, true);
        }

        private void textBox_stopProfitPrice_GotMouseCapture(object sender, MouseEventArgs e)
        {
            this.mainWin.weiTuo_Price_Focus(sender as TextBox, mainWin.xiadanInfo.Normal_Price_Position);
        }

        private void textBox_stopProfitPrice_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.mainWin.weiTuo_Price_Focus(sender as TextBox, mainWin.xiadanInfo.Normal_Price_Position);
        }

        private void textBox_stopProfitPrice_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if (this.comboBox_Heyue_TiaoJian.SelectedIndex > 0)
                {
                    string heyueCode = (comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo).code;

                    this.mainWin.textBox_MouseWheel_Decimal(sender, e, heyueCode);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void scrollBar_stopProfitPrice_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                if (this.comboBox_Heyue_TiaoJian.SelectedIndex > 0)
                {
                    string heyueCode = (comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo).code;

                    mainWin.scrollBar_Scroll_Decimal(sender, e, textBox_stopProfitPrice, heyueCode);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void textBox_stopProfitDot_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            mainWin.textBox_MouseWheel_Int(sender, e, true);
        }

        private void scrollBar_stopProfitDot_Scroll(object sender, ScrollEventArgs e)
        {
            ScrollBar scroll = sender as ScrollBar;

            Utils.textBoxIntValueChange(textBox_stopProfitDot, scroll, 1, true);
        }

        /// <summary>
        /// DialogResult becomes true however the window is closed, so a caller that opened it with
        /// ShowDialog receives true.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Direction buttons clear each other by hand. checkData still rejects the case where both
        /// end up unchecked.
        /// </summary>
        private void radioBtn_Buy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.radioBtn_Buy.IsChecked == true)
                {
                    this.radioBtn_Sale.IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Mirror of the buy handler: checking sell unchecks buy.
        /// </summary>
        private void radioBtn_Sale_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.radioBtn_Sale.IsChecked == true)
                {
                    this.radioBtn_Buy.IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Reacts only to real contracts (index &gt; 0). Picking the placeholder leaves the form
        /// and the main window unchanged.
        /// </summary>
        private void comboBox_Heyue_TiaoJian_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.comboBox_Heyue_TiaoJian.SelectedIndex > 0)
                {
                    HeYueInfo tmp = this.comboBox_Heyue_TiaoJian.SelectedItem as HeYueInfo;
                    if (tmp != null && !Utils.isNull(tmp.code))
                    {
                        // Highlights the contract's quote row in the main window by code and
                        // exchange.
                        mainWin.selectHangQingRowByCode(tmp.code, tmp.jiaoyisuo_code);
                        // The form is reset to new-order mode on each contract change. init and
                        // setContract depend on this, so they select the contract before filling
                        // other fields.
                        this.clearSetData();
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Dot counts apply only to the stop order type at index 0, and any other selection
        /// disables them. Their text is not cleared, but clearSetData empties them.
        /// </summary>
        private void comboBox_OrderType_YingSun_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The enable rule keys on index 0, while checkData and button_Set_Click read the
                // dot text whether or not the boxes are enabled.
                if (this.comboBox_OrderType_YingSun.SelectedIndex == 0)
                {
                    this.textBox_stopLossDot.IsEnabled = true;
                    this.scrollBar_stopLossDot.IsEnabled = true;
                    this.textBox_stopProfitDot.IsEnabled = true;
                    this.scrollBar_stopProfitDot.IsEnabled = true;
                }
                else
                {
                    this.textBox_stopLossDot.IsEnabled = false;
                    this.scrollBar_stopLossDot.IsEnabled = false;
                    this.textBox_stopProfitDot.IsEnabled = false;
                    this.scrollBar_stopProfitDot.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 条件触发后的委托方式选择改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_OrderType_TiaoJian_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The order price box is usable only for the type at index 0. Other types clear and
            // disable it, so no stale price is sent.
            try
            {
                if (this.comboBox_OrderType_TiaoJian.SelectedIndex == 0)
                {
                    this.textBox_OrderPrice_TiaoJian.IsEnabled = true;
                    this.scrollBar_OrderPrice_TiaoJian.IsEnabled = true;
                }
                else
                {
                    // Clearing the text here means button_Set_Click parses an empty price for
                    // non-index-0 order types.
                    this.textBox_OrderPrice_TiaoJian.Text = "";
                    this.textBox_OrderPrice_TiaoJian.IsEnabled = false;
                    this.scrollBar_OrderPrice_TiaoJian.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Copies the conditional order quantity into the stop quantity, which keeps the two equal
        /// by default. Clearing the first clears the second. Text whose PaseInt value is not above
        /// zero leaves the stop quantity as it was.
        /// </summary>
        private void textBox_OrderQuantity_TiaoJian_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox textBox = sender as TextBox;

                if (textBox.Text.Trim() == "")
                {
                    textBox_OrderQuantity_YingSun.Text = "";
                }
                else
                {
                    // Keeps the rule in checkData satisfied by default: the stop quantity can be
                    // at most the conditional quantity. The user can still lower it afterwards.
                    if (Utils.PaseInt(textBox.Text) > 0)
                    {
                        textBox_OrderQuantity_YingSun.Text = textBox.Text;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
    }
}
