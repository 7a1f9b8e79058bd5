/*
 * Shows a dialog for changing the quantity, order price and trigger price of an existing order
 * record, then either sends a modify command or writes the new values back. The caller passes the
 * record to the constructor, and the owning MainWindow must be set as Owner before the dialog
 * loads. On load the record is cloned and the fields are filled, with controls switched on or off
 * by order type and by whether the order comes from a strategy. The confirm button runs
 * checkModifyData, which compares the entries with the instrument's market data. Strategy orders
 * (by localNo prefix) get the new price and quantity copied onto the caller's object; other orders
 * become a ModifyInfo sent through main.SendData. Mouse-wheel and scroll-bar handlers step prices
 * by a tick size found through the instrument's StockInfo, and step the quantity by whole numbers.
 */
using CommonFunction;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonClassLib;
using CybeRa.common;
using System.Windows.Threading;

namespace CybeRa
{
    /// <summary>
    /// ModifyOrder.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrder : Window
    {
        /// <summary>
        /// Taken from Owner in Window_Loaded; it stays null until then, so handlers that run
        /// earlier cannot reach it.
        /// </summary>
        public MainWindow main;
        /// <summary>
        /// Clone of weituotmp made on load; validation and the outgoing modify message read the
        /// original values from this copy.
        /// </summary>
        public WeiTuoInfo weituo;
        /// <summary>
        /// The caller's own record; only the strategy-order branch of the confirm handler writes to
        /// it.
        /// </summary>
        public WeiTuoInfo weituotmp;

        /// <summary>
        /// Only stores the record, because Owner cannot be set until the window has been
        /// constructed, so the clone through main waits for Window_Loaded.
        /// </summary>
        public ModifyOrder(WeiTuoInfo weituoInfo)
        {
            this.InitializeComponent();
            this.weituotmp = weituoInfo;
          
        }


        /// <summary>
        /// Puts the record's quantity, price and trigger price into the text boxes, then enables or
        /// disables controls. The two price controls are first re-enabled so that only the
        /// order-type branch decides their state: limit disables the trigger price, market disables
        /// both prices, stop-market disables the order price, and any other type (such as
        /// stop-limit) leaves both editable.
        /// </summary>
        private void fillModifyByWeiTuoInfo(WeiTuoInfo weituo)
        {
            try
            {
                textBox_ModifyOrderPrice.IsEnabled = true;
                scrollBar_ModifyOrderPrice.IsEnabled = true;

                textBox_ModifyTriggerPrice.IsEnabled = true;
                scrollBar_ModifyTriggerPrice.IsEnabled = true;
                
                this.textBox_ModifyOrderNumber.Text = weituo.tradeNumber;
                this.textBox_ModifyOrderPrice.Text = weituo.tradePrice;
                this.textBox_ModifyTriggerPrice.Text = weituo.triggerPrice;

                // The quantity is locked when localNo starts with the strategy prefix or when
                // strategyId is set; otherwise the quantity controls keep their XAML state.
                if (weituo.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                {
                    textBox_ModifyOrderNumber.IsEnabled = false;
                    textBox_ModifyOrderNumber.IsReadOnly = true;
                    scrollBar_ModifyOrderNumber.IsEnabled = false;
                }
                else if (!Utils.isNull(weituo.strategyId))
                {
                    textBox_ModifyOrderNumber.IsEnabled = false;
                    textBox_ModifyOrderNumber.IsReadOnly = true;
                    scrollBar_ModifyOrderNumber.IsEnabled = false;
                }
                
                if(weituo.orderType == Constants.TRADE_ORDERTYPE_LIMIT)
                {
                    this.textBox_ModifyTriggerPrice.IsEnabled = false;
                    scrollBar_ModifyTriggerPrice.IsEnabled = false;
                }
                else if (weituo.orderType == Constants.TRADE_ORDERTYPE_MARKET)
                {
                    this.textBox_ModifyOrderPrice.IsEnabled = false;
                    scrollBar_ModifyOrderPrice.IsEnabled = false;
                    this.textBox_ModifyTriggerPrice.IsEnabled = false;
                    scrollBar_ModifyTriggerPrice.IsEnabled = false;
                }
                else if (weituo.orderType == Constants.TRADE_ORDERTYPE_STOPMARKET)
                {
                    this.textBox_ModifyOrderPrice.IsEnabled = false;
                    scrollBar_ModifyOrderPrice.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a null localNo, is only logged, so the dialog can open with
                // fields partly filled.
                logException(ex);
            }
            
        }

        /// <summary>
        /// Runs in this order: main from Owner, the clone, field filling, then colouring. This
        /// handler has no try block, so if Owner is not a MainWindow, main is null and
        /// cloneWeiTuoInfo throws before anything is filled.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.main = Owner as MainWindow;
            this.weituo = main.cloneWeiTuoInfo(weituotmp);
            fillModifyByWeiTuoInfo(weituo);
            // Colours are applied to the root Grid, so the window's Content must be a Grid for
            // these calls to reach the controls.
            Utils.setFontColor((Content as Grid), Constants.window_Foreground, Constants.window_Background);
            Utils.setButtonColor((Content as Grid), Constants.button_Foreground, Constants.button_Background);
        }

        /// <summary>
        /// Closes the window only after a successful check and either the write-back or the send; a
        /// failed check leaves it open with the user's entries unchanged.
        /// </summary>
        private void Button_ModifyOrder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // checkModifyData shows its own message boxes and sets focus, so a false result
                // just ends this handler.
                if (weituo != null && this.checkModifyData(weituo))
                {
                    // Orders whose local number carries the strategy prefix are not sent to the
                    // server; only the price and quantity text is copied to the caller's object,
                    // which keeps its trigger price.
                    if (weituo.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                    {
                        if (weituotmp != null)
                        {
                            weituotmp.tradePrice = this.textBox_ModifyOrderPrice.Text;
                            weituotmp.tradeNumber = this.textBox_ModifyOrderNumber.Text;
                        }
                    }
                    else
                    {
                        // The message carries both the old values from the cloned record
                        // (orderNumber, orderPrice, triggerPrice) and the new values from the text
                        // boxes (modifyNumber, modifyPrice, modifyTriggerPrice).
                        ModifyInfo modifyInfo = new ModifyInfo();
                        modifyInfo.accountNo = weituo.accountNo;
                        modifyInfo.buySale = Utils.getBuySaleByName(weituo.buySale);
                        modifyInfo.code = weituo.code;
                        modifyInfo.exchangeCode = weituo.jiaoyisuo_code;
                        modifyInfo.filledNumber = weituo.okNumber;
                        // The trade type name and the buy/sell name are turned into codes through
                        // Utils lookups rather than copied as text.
                        modifyInfo.FIsRiskOrder = Utils.getTradeTypeCodeByName(weituo.tradeType);
                        modifyInfo.modifyNumber = this.textBox_ModifyOrderNumber.Text;
                        modifyInfo.modifyPrice = this.textBox_ModifyOrderPrice.Text;
                        modifyInfo.modifyTriggerPrice = this.textBox_ModifyTriggerPrice.Text;
                        modifyInfo.orderNo = weituo.orderNo;
                        modifyInfo.orderNumber = weituo.tradeNumber;
                        modifyInfo.orderPrice = weituo.tradePrice;
                        modifyInfo.priceType = weituo.priceType;
                        modifyInfo.tradeType = "1";
                        modifyInfo.triggerPrice = weituo.triggerPrice;
                        modifyInfo.userId = main.currentUser;

                        // The modify command is serialized into infoT with MyToString, and the
                        // envelope repeats the exchange, account and local and system order
                        // numbers.
                        NetInfo data = new NetInfo();
                        data.infoT = modifyInfo.MyToString();
                        data.code = CommandCode.MODIFY;
                        data.exchangeCode = weituo.jiaoyisuo_code;
                        data.localSystemCode = weituo.localNo;
                        data.systemCode = weituo.systemNo;
                        data.accountNo = weituo.accountNo;
                        // This flag is cleared on the clone, not on weituotmp.
                        weituo.isAutoModify = false;
                        main.SendData(data);
                    }
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        /// <summary>
        /// Returns true only when every check passes; each failing check shows a message, moves
        /// focus to the field at fault and returns false, and any exception is logged and also
        /// gives false. Checks run in order: unchanged input, order price, stop orders on "KRX",
        /// trigger price against the market, then quantity.
        /// </summary>
        private bool checkModifyData(WeiTuoInfo weituo)
        {
            bool r = false;
            try
            {
                if (weituo == null)
                {
                    return r;
                }
                // The comparison is on raw text, so changing "100" to "100.0" counts as a change
                // and passes this check.
                if (weituo.tradeNumber == this.textBox_ModifyOrderNumber.Text
                       && weituo.tradePrice == this.textBox_ModifyOrderPrice.Text
                       && weituo.triggerPrice == this.textBox_ModifyTriggerPrice.Text)
                {
                    System.Windows.Forms.MessageBox.Show("您没有做任何修改，不用改单！");
                    return r;
                }

                // Both values stay 0 when their field is not parsed for the order type, for
                // example the order price of a stop-market order.
                decimal orderPriceDecimal = 0, triggerPriceDecimal = 0;
                // A missing StockInfo is treated like any product other than
                // TRADE_HEYUE_TYPE_KUAQI in the checks below, so prices must then be positive.
                StockInfo si = main.getStockInfoByCode(weituo.code);
                // An empty order price is an error only for limit and stop-limit orders; other
                // types may leave it blank.
                if (this.textBox_ModifyOrderPrice.Text.Trim().Equals(""))
                {
                    if (weituo.orderType == Constants.TRADE_ORDERTYPE_LIMIT
                        || weituo.orderType == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                    {
                        System.Windows.Forms.MessageBox.Show("请输入委托价格！");
                        this.textBox_ModifyOrderPrice.Focus();
                        return r;
                    }
                }
                else
                {
                    if (weituo.orderType == Constants.TRADE_ORDERTYPE_LIMIT
                        || weituo.orderType == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                    {
                        if (!decimal.TryParse(this.textBox_ModifyOrderPrice.Text.Trim(), out orderPriceDecimal))
                        {
                            System.Windows.Forms.MessageBox.Show("委托价格必须是数字！");
                            this.textBox_ModifyOrderPrice.Focus();
                            return r;
                        }
                        // A zero or negative order price is accepted only when the StockInfo
                        // exists and its productType is TRADE_HEYUE_TYPE_KUAQI.
                        if ((si == null || si.productType != Constants.TRADE_HEYUE_TYPE_KUAQI)
                            && orderPriceDecimal <= 0)
                        {
                            System.Windows.Forms.MessageBox.Show("委托价格必须大于0！");
                            this.textBox_ModifyOrderPrice.Focus();
                            return r;
                        }
                    }
                }

                //止损单和限价止损单不支持韩国
                if (weituo.orderType == Constants.TRADE_ORDERTYPE_STOPMARKET
                        || weituo.orderType == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                {
                    // This check comes before the trigger checks, so a stop order on that exchange
                    // is rejected even when its trigger price is empty or invalid.
                    if (weituo.jiaoyisuo_code == "KRX")
                    {
                        System.Windows.Forms.MessageBox.Show("韩国市场目前不支持下止损单和限价止损单！");
                        return r;
                    }
                }

                // The trigger price is required and parsed only for stop-market and stop-limit
                // orders; for other types its text is not checked.
                if (this.textBox_ModifyTriggerPrice.Text.Trim().Equals(""))
                {
                    if (weituo.orderType == Constants.TRADE_ORDERTYPE_STOPMARKET
                        || weituo.orderType == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                    {
                        System.Windows.Forms.MessageBox.Show("请输入触发价格！");
                        this.textBox_ModifyTriggerPrice.Focus();
                        return r;
                    }
                }
                else
                {
                    if (weituo.orderType == Constants.TRADE_ORDERTYPE_STOPMARKET
                        || weituo.orderType == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                    {
                        if (!decimal.TryParse(this.textBox_ModifyTriggerPrice.Text.Trim(), out triggerPriceDecimal))
                        {
                            System.Windows.Forms.MessageBox.Show("触发价格必须是数字！");
                            this.textBox_ModifyTriggerPrice.Focus();
                            return r;
                        }
                        if ((si == null || si.productType != Constants.TRADE_HEYUE_TYPE_KUAQI)
                            && triggerPriceDecimal <= 0)
                        {
                            System.Windows.Forms.MessageBox.Show("触发价格必须大于0！");
                            this.textBox_ModifyTriggerPrice.Focus();
                            return r;
                        }

                        // The reference price is the last price; if that parses to 0, a buy order
                        // uses the sell price and a sell order uses the buy price, and checkPrice
                        // names the one used in the messages. For example, for a buy stop with
                        // last price 0 and sell price 50.5, the trigger must be above 50.5 and the
                        // message names 卖价.
                        decimal price = 0;
                        if (si != null)
                            price = Utils.PaseDecimal(Utils.getMarketHideData(si.currPrice));
                        String checkPrice = "最新价";
                        if (price == 0 && si != null)
                        {
                            if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                checkPrice = "卖价";
                                price = Utils.PaseDecimal(Utils.getMarketHideData(si.salePrice));
                            }
                            else
                            {
                                checkPrice = "买价";
                                price = Utils.PaseDecimal(Utils.getMarketHideData(si.buyPrice));
                            }
                        }
                        // For a TRADE_HEYUE_TYPE_KUAQI product a zero reference price is allowed
                        // through, and the comparisons below then run against 0.
                        if ((si == null || si.productType != Constants.TRADE_HEYUE_TYPE_KUAQI)
                            && price == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("没有行情最新价和对盘价不能下限价止损单和市价止损单！");
                            this.textBox_ModifyTriggerPrice.Focus();
                            return r;
                        }
                        // For stop-limit orders: a buy needs trigger > reference and order price
                        // >= trigger; a sell needs trigger < reference and order price <= trigger.
                        // For example, a sell with reference 100 and trigger 99 rejects an order
                        // price of 99.5 and accepts 98.
                        if (weituo.orderType == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                        {
                            if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                if (triggerPriceDecimal <= price)
                                {
                                    System.Windows.Forms.MessageBox.Show("触发价格必须大于行情" + checkPrice + "！");
                                    this.textBox_ModifyTriggerPrice.Focus();
                                    return r;
                                }
                                if (orderPriceDecimal < triggerPriceDecimal)
                                {
                                    System.Windows.Forms.MessageBox.Show("委托价格必须大于等于触发价格！");
                                    this.textBox_ModifyOrderPrice.Focus();
                                    return r;
                                }

                            }
                            else
                            {
                                if (triggerPriceDecimal >= price)
                                {
                                    System.Windows.Forms.MessageBox.Show("触发价格必须小于行情" + checkPrice + "！");
                                    this.textBox_ModifyTriggerPrice.Focus();
                                    return r;
                                }
                                if (orderPriceDecimal > triggerPriceDecimal)
                                {
                                    System.Windows.Forms.MessageBox.Show("委托价格必须小于等于触发价格！");
                                    this.textBox_ModifyOrderPrice.Focus();
                                    return r;
                                }

                            }
                        }
                        // Stop-market orders only compare the trigger with the reference price,
                        // because their order price is not parsed.
                        if (weituo.orderType == Constants.TRADE_ORDERTYPE_STOPMARKET)
                        {
                            if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                if (triggerPriceDecimal <= price)
                                {
                                    System.Windows.Forms.MessageBox.Show("触发价格必须大于行情" + checkPrice + "！");
                                    this.textBox_ModifyTriggerPrice.Focus();
                                    return r;
                                }
                            }
                            else
                            {
                                if (triggerPriceDecimal >= price)
                                {
                                    System.Windows.Forms.MessageBox.Show("触发价格必须小于行情" + checkPrice + "！");
                                    this.textBox_ModifyTriggerPrice.Focus();
                                    return r;
                                }
                            }
                        }
                    }
                }

                // The quantity checks run for every order type, including strategy orders whose
                // quantity box is disabled.
                if (this.textBox_ModifyOrderNumber.Text.Trim().Equals(""))
                {
                    System.Windows.Forms.MessageBox.Show("请输入委托数量！");
                    this.textBox_ModifyOrderNumber.Focus();
                    return r;
                }
                int modifyOrderNumberInt = 0;
                if (!int.TryParse(this.textBox_ModifyOrderNumber.Text, out modifyOrderNumberInt))
                {
                    System.Windows.Forms.MessageBox.Show("委托数量必须是整数！");
                    this.textBox_ModifyOrderNumber.Focus();
                    return r;
                }

                if (!(modifyOrderNumberInt > 0))
                {
                    System.Windows.Forms.MessageBox.Show("委托数量必须大于零！");
                    this.textBox_ModifyOrderNumber.Focus();
                    return r;
                }

                // The new quantity must be strictly greater than the filled count: with 3 filled,
                // 3 is rejected and 4 passes.
                if (!(modifyOrderNumberInt > Utils.PaseInt(weituo.okNumber)))
                {
                    System.Windows.Forms.MessageBox.Show("委托数量必须大于已成交数！");
                    this.textBox_ModifyOrderNumber.Focus();
                    return r;
                }

                // Reached only after every check has passed; the catch block leaves r false.
                r = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return r;
        }

        /// <summary>
        /// Forwards to the main window's logger; exceptions raised before Window_Loaded sets main
        /// are dropped.
        /// </summary>
        public void logException(Exception ex)
        {
            if (this.main != null)
                this.main.logException(ex);
        }

        /// <summary>
        /// Closes without sending anything or changing weituotmp.
        /// </summary>
        private void Button_ModifyOrderCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }



        private void textBox_ModifyOrderPrice_KeyDown(object sender, KeyEventArgs e)
        {
           
        }

        private void textBox_ModifyOrderPrice_KeyUp(object sender, KeyEventArgs e)
        {
            
        }

        private void textBox_ModifyOrderPrice_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        private void textBox_ModifyOrderPrice_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            
        }

        private void textBox_ModifyOrderPrice_GotMouseCapture(object sender, MouseEventArgs e)
        {
            
        }


        /// <summary>
        /// One wheel notch steps the order price up or down by a tick; a zero Delta passes
        /// direction 0 to the helper. Nothing happens until the clone exists.
        /// </summary>
        private void textBox_ModifyOrderPrice_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                int direction = 0;//add，sub
                if (e.Delta > 0)
                {
                    direction = 1;//add
                }
                else if (e.Delta < 0)
                {
                    direction = 2;//sub
                }
                // Defaults used when the instrument has no StockInfo: a step of "1" and a starting
                // price of "0".
                string changeValue = "1";
                string currPrice = "0";
                string productType = "F"; //期货
                if (weituo != null)
                {
                    StockInfo si = main.getStockInfoByCode(weituo.code);
                    if (si != null)
                    {
                        changeValue = si.minPriceChange;
                        currPrice = si.currPrice;
                        productType = si.productType;
                        if (Utils.isNull(currPrice))
                        {
                            // Falls back to oldTradePrice when there is no current price.
                            currPrice = si.oldTradePrice;
                        }
                    }
                    // An empty box is first seeded with the market price as raw text, so the wheel
                    // step starts from that price.
                    if (Utils.isNull(this.textBox_ModifyOrderPrice.Text))
                    {
                        this.textBox_ModifyOrderPrice.Text = currPrice;
                    }
                    if (!Utils.isNull(this.textBox_ModifyOrderPrice.Text))
                    {
                        // The step is taken again from the current text and the StockInfo, so it
                        // can differ from minPriceChange, for example when the tick size depends
                        // on the price level.
                        changeValue = Utils.getMinPriceChange(this.textBox_ModifyOrderPrice.Text, si);
                    }
                    Utils.textBoxDoubleValueChangeWheel(this.textBox_ModifyOrderPrice, direction, Utils.PaseDecimal(changeValue), true, si);
                    // After stepping, the text is reformatted to the instrument's decimal length
                    // from main.getMoneyDotLength.
                    this.textBox_ModifyOrderPrice.Text = Utils.getFormatMoney_DotLenOld(this.textBox_ModifyOrderPrice.Text, main.getMoneyDotLength(si));
                    // Hands the box to the main window's price focus handling with the position
                    // from main.xiadanInfo.
                    main.weiTuo_Price_Focus(this.textBox_ModifyOrderPrice, main.xiadanInfo.Normal_Price_Position);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Steps the quantity by whole units with a default of 1; this does not need weituo or
        /// main, so it works even before the clone exists.
        /// </summary>
        private void textBox_ModifyOrderNumber_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                int direction = 0;//add，sub
                if (e.Delta > 0)
                {
                    direction = 1;//add
                }
                else if (e.Delta < 0)
                {
                    direction = 2;//sub
                }
                int defaultValue = 1;
                Utils.textBoxIntValueChangeWheel(this.textBox_ModifyOrderNumber, direction, defaultValue, false);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Same stepping as the order-price wheel handler, applied to the trigger price box.
        /// </summary>
        private void textBox_ModifyTriggerPrice_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                int direction = 0;//add，sub
                if (e.Delta > 0)
                {
                    direction = 1;//add
                }
                else if (e.Delta < 0)
                {
                    direction = 2;//sub
                }
                string changeValue = "1";
                string currPrice = "0";
                string productType = "F"; //期货

                if (weituo != null)
                {
                    StockInfo si = main.getStockInfoByCode(weituo.code);
                    if (si != null)
                    {
                        changeValue = si.minPriceChange;
                        currPrice = si.currPrice;
                        productType = si.productType;
                        if (Utils.isNull(currPrice))
                        {
                            currPrice = si.oldTradePrice;
                        }
                    }
                    // An empty trigger box is seeded with the market price (or oldTradePrice)
                    // before stepping.
                    if (Utils.isNull(this.textBox_ModifyTriggerPrice.Text))
                    {
                        this.textBox_ModifyTriggerPrice.Text = currPrice;
                    }
                    if (!Utils.isNull(this.textBox_ModifyTriggerPrice.Text))
                    {
                        changeValue = Utils.getMinPriceChange(this.textBox_ModifyTriggerPrice.Text, si);
                    }
                    Utils.textBoxDoubleValueChangeWheel(this.textBox_ModifyTriggerPrice, direction, Utils.PaseDecimal(changeValue), true, si);
                    this.textBox_ModifyTriggerPrice.Text = Utils.getFormatMoney_DotLenOld(this.textBox_ModifyTriggerPrice.Text, main.getMoneyDotLength(si));
                    main.weiTuo_Price_Focus(this.textBox_ModifyTriggerPrice, main.xiadanInfo.Normal_Price_Position);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void textBox_ModifyOrderNumber_KeyUp(object sender, KeyEventArgs e)
        {
            
        }

        private void textBox_ModifyOrderNumber_KeyDown(object sender, KeyEventArgs e)
        {
            
        }

        private void textBox_ModifyOrderNumber_LostFocus(object sender, RoutedEventArgs e)
        {
           
        }

        private void textBox_ModifyOrderNumber_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
           
        }

        private void textBox_ModifyOrderNumber_GotMouseCapture(object sender, MouseEventArgs e)
        {
           
        }

        /// <summary>
        /// Passes the scroll bar to the integer helper, which updates the quantity box with a
        /// default of 1; unlike the other handlers, this one has no try block.
        /// </summary>
        private void scrollBar_ModifyOrderNumber_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            System.Windows.Controls.Primitives.ScrollBar scrollBar = sender as System.Windows.Controls.Primitives.ScrollBar;
            int defaultValue = 1;
            Utils.textBoxIntValueChange(this.textBox_ModifyOrderNumber, scrollBar, defaultValue, false);
        }

        private void textBox_ModifyTriggerPrice_GotMouseCapture(object sender, MouseEventArgs e)
        {
           
        }

        private void textBox_ModifyTriggerPrice_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        /// <summary>
        /// Scroll-bar version of the order-price stepping; it uses the scroll bar itself instead of
        /// a wheel direction.
        /// </summary>
        private void scrollBar_ModifyOrderPrice_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            try
            {
                System.Windows.Controls.Primitives.ScrollBar scrollBar = sender as System.Windows.Controls.Primitives.ScrollBar;
                string changeValue = "1";
                string currPrice = "0";
                string productType = "F"; //期货
                if (weituo != null)
                {
                    StockInfo si = main.getStockInfoByCode(weituo.code);
                    if (si != null)
                    {
                        changeValue = si.minPriceChange;
                        currPrice = si.currPrice;
                        productType = si.productType;
                        if (Utils.isNull(currPrice))
                        {
                            currPrice = si.oldTradePrice;
                        }
                    }
                    if (Utils.isNull(this.textBox_ModifyOrderPrice.Text))
                    {
                        // Unlike the wheel handler, the seeded market price is formatted to the
                        // instrument's decimal length before stepping.
                        this.textBox_ModifyOrderPrice.Text = Utils.getFormatMoney_DotLen(currPrice, main.getMoneyDotLength(si));
                    }
                    if (!Utils.isNull(this.textBox_ModifyOrderPrice.Text))
                    {
                        changeValue = Utils.getMinPriceChange(this.textBox_ModifyOrderPrice.Text, si);
                    }
                    Utils.textBoxDoubleValueChange(this.textBox_ModifyOrderPrice, scrollBar, Utils.PaseDecimal(changeValue), true, si);
                    this.textBox_ModifyOrderPrice.Text = Utils.getFormatMoney_DotLenOld(this.textBox_ModifyOrderPrice.Text, main.getMoneyDotLength(si));
                    main.weiTuo_Price_Focus(this.textBox_ModifyOrderPrice, main.xiadanInfo.Normal_Price_Position);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Scroll-bar version of the trigger-price stepping, following the same steps as the
        /// order-price scroll handler.
        /// </summary>
        private void scrollBar_ModifyTriggerPrice_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            try
            {
                System.Windows.Controls.Primitives.ScrollBar scrollBar = sender as System.Windows.Controls.Primitives.ScrollBar;
                string changeValue = "1";
                string currPrice = "0";
                string productType = "F"; //期货
                if (weituo != null)
                {
                    StockInfo si = main.getStockInfoByCode(weituo.code);
                    if (si != null)
                    {
                        changeValue = si.minPriceChange;
                        currPrice = si.currPrice;
                        productType = si.productType;
                        if (Utils.isNull(currPrice))
                        {
                            currPrice = si.oldTradePrice;
                        }
                    }
                    if (Utils.isNull(this.textBox_ModifyTriggerPrice.Text))
                    {
                        // The seeded price is formatted before stepping, the same as for the
                        // order-price scroll bar.
                        this.textBox_ModifyTriggerPrice.Text = Utils.getFormatMoney_DotLen(currPrice, main.getMoneyDotLength(si));
                    }
                    if (!Utils.isNull(this.textBox_ModifyTriggerPrice.Text))
                    {
                        changeValue = Utils.getMinPriceChange(this.textBox_ModifyTriggerPrice.Text, si);
                    }
                    Utils.textBoxDoubleValueChange(this.textBox_ModifyTriggerPrice, scrollBar, Utils.PaseDecimal(changeValue), true, si);
                    this.textBox_ModifyTriggerPrice.Text = Utils.getFormatMoney_DotLenOld(this.textBox_ModifyTriggerPrice.Text, main.getMoneyDotLength(si));
                    main.weiTuo_Price_Focus(this.textBox_ModifyTriggerPrice, main.xiadanInfo.Normal_Price_Position);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
    }
}
