/*
 * Builds and sends a one-click order for the contract row selected in the quote grid, with no
 * order dialog. The method first checks the selection, login, trading hours, strategy rules, price
 * data, account currency and the quantity multiplier box. The `method` string sets the side and
 * the base price, and configured tick offsets adjust that price. Existing positions decide between
 * opening and closing, and cap the quantity. The order then goes either straight to the
 * inner-market connection or to the shared do_XiaDan / auto-cancel routines. The
 * waitEndDoQuickFlag field is raised for the whole call and cleared in the finally block.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using CommonClassLib;
using CommonFunction;
using CybeRa.bean;
using CybeRa.common;
using Control = System.Windows.Controls.Control;
using Point = System.Drawing.Point;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Interop;

namespace CybeRa
{
    public partial class MainWindow : Window, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// Accepts fourteen `method` strings: Buy_SalePrice_1..3, Sale_BuyPrice_1..3,
        /// Buy_BuyPrice_1..4 and Sale_SalePrice_1..4. The first word is the side, the second is the
        /// quote used as the base price, and the digit picks which configured tick offset applies.
        /// Every early return still reaches the finally block, so waitEndDoQuickFlag is cleared on
        /// all exits.
        /// </summary>
        private void do_Quick(string method)
        {
            try
            {
                // The start time goes into the shared orderTime field as a TimeSpan of the current
                // local ticks, so code run later in this order can use it. It is written to the
                // log only when isWriteTimeLog is on.
                orderTime = new TimeSpan(DateTime.Now.Ticks);
                if (isWriteTimeLog == true)
                {
                    errorMsgLog.log(LogLevel.IMPORTANT, "快速下单开始时间：" + orderTime.ToString());
                }

                // waitMethod records what was already pending before this call claims the flag: 0
                // means nothing, 1 means an earlier quick order, and 2 means a pending cancel,
                // which takes precedence when both are set. It is later passed to the routine that
                // sends the order.
                int waitMethod = 0;
                if (waitEndDoQuickFlag)
                {
                    waitMethod = 1;
                }
                if (waitEndCancelFlag)
                {
                    waitMethod = 2;
                }

                // Set only after waitMethod has read the old value; setting it earlier would
                // always make waitMethod at least 1.
                waitEndDoQuickFlag = true;

                // currSelectedContract is a row index into dataGrid_HangQing; a negative value
                // means no row is selected. A row whose bound StockInfo has no code is treated the
                // same way.
                if (currSelectedContract < 0 || Utils.isNull((dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem as StockInfo).code))
                {
                    MessageBox.Show("您还没有选择要委托的合约数据！请先在行情数据列表中选择一条数据！");
                    dataGrid_HangQing.Focus();
                    waitEndDoQuickFlag = false;
                    return;
                }

                StockInfo stockInfo = (StockInfo) dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem;
                // The contract details come from the code of the selected quote row. A code with
                // no matching contract stops the order here.
                HeYueInfo heyueInfo = getHeyueInfoByCode(stockInfo.code);
                if (heyueInfo == null)
                {
                    MessageBox.Show("合约不存在！");
                    return;
                }

                // isCanMakeOrder is given the exchange code; a false result ends the order with
                // focus back on the grid, and any message is left to that method.
                if (isCanMakeOrder(heyueInfo.jiaoyisuo_code, true) == false)
                {
                    dataGrid_HangQing.Focus();
                    waitEndDoQuickFlag = false;
                    return;
                }

                // Contracts classed as inner-market by exchange need either an inner login
                // (currentUserInner) or InnerTradeFlag, and must pass the inner trading-hours
                // check. All other contracts are checked against strategy-order rules only when
                // they are strategy contracts.
                if (Utils.isInnerContractNew(stockInfo.jiaoyisuo) == true)
                {
                    if (Utils.isNull(currentUserInner) == true && InnerTradeFlag == false)
                    {
                        MessageBox.Show("您还未登录国内市场，不能交易国内市场合约，请先点击菜单项内盘交易->开启内盘交易！");
                        return;
                    }

                    if (checkInnerTradeTime(heyueInfo) == false)
                    {
                        MessageBox.Show("不在交易时间内，无法交易！");
                        return;
                    }
                }
                else
                {
                    if (Utils.isStrategyContract(heyueInfo) == true)
                    {
                        if (checkSelfStrategyOrder(heyueInfo.code) == false)
                        {
                            return;
                        }
                    }
                }


                // DoOrderFilter is a further gate on the quote row; when it returns false the
                // order ends without a message here.
                if (!DoOrderFilter(stockInfo))
                    return;

                // Both the bid (buyPrice) and ask (salePrice) must be present, because the
                // `method` string may base the order price on either one.
                if (Utils.isNull(stockInfo.buyPrice) || Utils.isNull(stockInfo.salePrice))
                {
                    MessageBox.Show("当前选中的合约无价格数据，不能交易，请选中其它合约！");
                    dataGrid_HangQing.Focus();
                    waitEndDoQuickFlag = false;
                    return;
                }

                WeiTuoInfo weituoInfo = new WeiTuoInfo();

                // Decimal places for every price formatted below come from the selected quote. The
                // same count is used for the trade price, the trigger price and okAdvPrice.
                int moneyDotLength = getMoneyDotLength(stockInfo);

                // The currency check covers every non-strategy contract that is either
                // outer-market or inner-market with InnerTradeFlag on. The account funds list must
                // hold an entry whose currencyNo matches the contract's currency, or the order is
                // refused.
                if (stockInfo != null && (Utils.isInnerContractNew(stockInfo.jiaoyisuo) == false || InnerTradeFlag == true)
                    && Utils.isStrategyContract(heyueInfo) == false)
                {
                    ZiJinInfo zijinInfoTmp = ZiJinDataList.FirstOrDefault(p => p.currencyNo == stockInfo.currencyNo);
                    if (zijinInfoTmp == null)
                    {
                        MessageBox.Show("当前账户的币种不能交易该合约，请重新选择合约！");
                        dataGrid_HangQing.Focus();
                        waitEndDoQuickFlag = false;
                        return;
                    }
                }

                // The multiplier is read from textBox_Rate2 when StackPanel_Order2 is shown, and
                // from textBox_Rate otherwise. Empty or "0" text prompts the user, with Cancel as
                // the default button. Accepting resets both the box and
                // xiadanInfo.quick_RateQuantity to "1".
                if (StackPanel_Order2.Visibility == Visibility.Visible)
                {
                    if (textBox_Rate2.Text.Trim() == "" || textBox_Rate2.Text.Trim() == "0")
                    {
                        DialogResult result = MessageBox.Show("下单量倍数为空或者零时，将按照默认1倍来计算，您确认要这样做吗？",
                            "快速下单提示",
                            MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button2);
                        if (result == System.Windows.Forms.DialogResult.Cancel)
                        {
                            dataGrid_HangQing.Focus();
                            waitEndDoQuickFlag = false;
                            return;
                        }
                        textBox_Rate2.Text = "1";
                        xiadanInfo.quick_RateQuantity = "1";
                    }
                    else
                    {
                        // The parse only decides whether to prompt. Text that parses as a number
                        // leaves the box and quick_RateQuantity as they are, so the multiplier
                        // stays in the text form later code reads.
                        decimal rate2 = 0;
                        if (!decimal.TryParse(textBox_Rate2.Text.Trim(), out rate2))
                        {
                            DialogResult result = MessageBox.Show("下单量倍数必须为大于零的数字，如果要继续快速下单，将按照默认1倍来计算，您确认要这样做吗？",
                                "快速下单提示",
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button2);
                            if (result == System.Windows.Forms.DialogResult.Cancel)
                            {
                                dataGrid_HangQing.Focus();
                                waitEndDoQuickFlag = false;
                                return;
                            }
                            textBox_Rate2.Text = "1";
                            xiadanInfo.quick_RateQuantity = "1";
                        }
                    }
                }
                else
                {
                    if (textBox_Rate.Text.Trim() == "" || textBox_Rate.Text.Trim() == "0")
                    {
                        DialogResult result = MessageBox.Show("下单量倍数为空或者零时，将按照默认1倍来计算，您确认要这样做吗？",
                            "快速下单提示",
                            MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button2);
                        if (result == System.Windows.Forms.DialogResult.Cancel)
                        {
                            dataGrid_HangQing.Focus();
                            waitEndDoQuickFlag = false;
                            return;
                        }
                        textBox_Rate.Text = "1";
                        xiadanInfo.quick_RateQuantity = "1";
                    }
                    else
                    {
                        decimal rate = 0;
                        if (!decimal.TryParse(textBox_Rate.Text.Trim(), out rate))
                        {
                            DialogResult result = MessageBox.Show("下单量倍数必须为大于零的数字，如果要继续快速下单，将按照默认1倍来计算，您确认要这样做吗？",
                                "快速下单提示",
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button2);
                            if (result == System.Windows.Forms.DialogResult.Cancel)
                            {
                                dataGrid_HangQing.Focus();
                                waitEndDoQuickFlag = false;
                                return;
                            }
                            textBox_Rate.Text = "1";
                            xiadanInfo.quick_RateQuantity = "1";
                        }
                    }
                }

                // The order record copies the contract identity and currency from the quote row.
                // The exchange code goes to jiaoyisuo_code and the exchange name goes to
                // tradeAddress.
                weituoInfo.code = stockInfo.code;
                weituoInfo.name = stockInfo.name;
                weituoInfo.jiaoyisuo_code = stockInfo.jiaoyisuo;
                weituoInfo.tradeAddress = stockInfo.jiaoyisuo_name;
                weituoInfo.currencyName = stockInfo.currencyName;
                weituoInfo.currencyNo = stockInfo.currencyNo;

                // The order starts with an empty order number and the requested status, drawn in
                // blue. Fill count is "0", and the market trade type is set from Constants.
                weituoInfo.orderNo = "";
                weituoInfo.status = Constants.TRADE_STATUS_YIQINGQIU;
                weituoInfo.cellFontColor = Brushes.Blue;

                weituoInfo.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                weituoInfo.okNumber = "0";
                if (weituoInfo.okNumber.Equals("0"))
                {
                    weituoInfo.cellFontColor4 = other_brush_font_data;
                }
                else
                {
                    weituoInfo.cellFontColor4 = Brushes.Red;
                }
                weituoInfo.code2 = "";
                weituoInfo.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", moneyDotLength);
                // The hedge type (toubao) comes from the normal order settings in xiadanInfo.
                // priceType "1" is turned into the displayed orderType by Utils.getOrderTypeByCd.
                weituoInfo.toubao = xiadanInfo.Normal_WeiTuo_Type;
                weituoInfo.priceType = "1";
                weituoInfo.orderType = Utils.getOrderTypeByCd(weituoInfo.priceType);

                // A quick order has no trigger, so its trigger fields are "无" and its trigger
                // price is a formatted zero. Validity is same-day.
                weituoInfo.reduceType = "";
                weituoInfo.triggerMethod = "无";
                weituoInfo.triggerCondition = "无";
                weituoInfo.triggerPrice = Utils.getFormatMoney_DotLenOld("0", moneyDotLength);
                weituoInfo.validDate = Constants.VALIDATE_TODAY;
                // The order user is normally currentUser. An inner-market contract traded without
                // InnerTradeFlag uses the inner login instead, and userId follows that choice.
                weituoInfo.xiadanUser = currentUser;
                if (Utils.isInnerContractNew(stockInfo.jiaoyisuo) == true && InnerTradeFlag == false)
                {
                    weituoInfo.xiadanUser = currentUserInner;
                }

                weituoInfo.userId = weituoInfo.xiadanUser;
                weituoInfo.chedanUser = "";
                weituoInfo.chedanTime = "";
                weituoInfo.stopAddPrice = "0";
                weituoInfo.stopReducePrice = "0";

                weituoInfo.shouxufei = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);
                weituoInfo.fillType = "1";
                // Header and data colours come from the window's shared "other" brushes, so the
                // new row matches the existing display theme.
                weituoInfo.headerFontColor = other_brush_font_header;
                weituoInfo.headerBackColor = other_brush_back_header;
                weituoInfo.dataFontColor = other_brush_font_data;
                weituoInfo.dataBackColor = other_brush_back_data;

                decimal price = 0;

                // Both quotes pass through Utils.getMarketHideData before use. Every later price
                // step reads these strings, not the raw StockInfo fields.
                string marketSalePriceStr = Utils.getMarketHideData(stockInfo.salePrice);
                string marketBuyPriceStr = Utils.getMarketHideData(stockInfo.buyPrice);
                // With an empty offset setting, the price is the quote taken as is. Otherwise the
                // offset is the contract's minimum price change times the configured count, given
                // to Utils.addPrice with the quote as base. Buy orders pass the offset as is and
                // sell orders pass it negated. For example, ask 100.5, tick 0.5 and offset "2"
                // pass 100.5 and 1.0 to addPrice for a buy.
                if (method.Equals("Buy_SalePrice_1"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_BUY;
                    if (xiadanInfo.quick_SaleBuy_BuySale_Beyond_1.Equals(""))
                    {
                        weituoInfo.tradePrice = marketSalePriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketSalePriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_SaleBuy_BuySale_Beyond_1);
                        decimal outPrice = Utils.PaseDecimal(marketSalePriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }
                else if (method.Equals("Buy_SalePrice_2"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_BUY;
                    if (xiadanInfo.quick_SaleBuy_BuySale_Beyond_2.Equals(""))
                    {
                        weituoInfo.tradePrice = marketSalePriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketSalePriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_SaleBuy_BuySale_Beyond_2);
                        decimal outPrice = Utils.PaseDecimal(marketSalePriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }
                else if (method.Equals("Buy_SalePrice_3"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_BUY;
                    if (xiadanInfo.quick_SaleBuy_BuySale_Beyond_3.Equals(""))
                    {
                        weituoInfo.tradePrice = marketSalePriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketSalePriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_SaleBuy_BuySale_Beyond_3);
                        decimal outPrice = Utils.PaseDecimal(marketSalePriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }
                else if (method.Equals("Sale_BuyPrice_1"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_SALE;
                    if (xiadanInfo.quick_SaleBuy_BuySale_Beyond_1.Equals(""))
                    {
                        weituoInfo.tradePrice = marketBuyPriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketBuyPriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_SaleBuy_BuySale_Beyond_1);
                        decimal outPrice = Utils.PaseDecimal(marketBuyPriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, -price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }
                else if (method.Equals("Sale_BuyPrice_2"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_SALE;
                    if (xiadanInfo.quick_SaleBuy_BuySale_Beyond_2.Equals(""))
                    {
                        weituoInfo.tradePrice = marketBuyPriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketBuyPriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_SaleBuy_BuySale_Beyond_2);
                        decimal outPrice = Utils.PaseDecimal(marketBuyPriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, -price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }
                else if (method.Equals("Sale_BuyPrice_3"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_SALE;
                    if (xiadanInfo.quick_SaleBuy_BuySale_Beyond_3.Equals(""))
                    {
                        weituoInfo.tradePrice = marketBuyPriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketBuyPriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_SaleBuy_BuySale_Beyond_3);
                        decimal outPrice = Utils.PaseDecimal(marketBuyPriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, -price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }
                else if (method.Equals("Buy_BuyPrice_1"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_BUY;
                    if (xiadanInfo.quick_BuyBuy_SaleSale_Beyond_1.Equals(""))
                    {
                        weituoInfo.tradePrice = marketBuyPriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketBuyPriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_BuyBuy_SaleSale_Beyond_1);
                        decimal outPrice = Utils.PaseDecimal(marketBuyPriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }
                else if (method.Equals("Buy_BuyPrice_2"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_BUY;
                    if (xiadanInfo.quick_BuyBuy_SaleSale_Beyond_2.Equals(""))
                    {
                        weituoInfo.tradePrice = marketBuyPriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketBuyPriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_BuyBuy_SaleSale_Beyond_2);
                        decimal outPrice = Utils.PaseDecimal(marketBuyPriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }
                else if (method.Equals("Buy_BuyPrice_3"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_BUY;
                    if (xiadanInfo.quick_BuyBuy_SaleSale_Beyond_3.Equals(""))
                    {
                        weituoInfo.tradePrice = marketBuyPriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketBuyPriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_BuyBuy_SaleSale_Beyond_3);
                        decimal outPrice = Utils.PaseDecimal(marketBuyPriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }
                else if (method.Equals("Buy_BuyPrice_4"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_BUY;
                    if (xiadanInfo.quick_BuyBuy_SaleSale_Beyond_4.Equals(""))
                    {
                        weituoInfo.tradePrice = marketBuyPriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketBuyPriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_BuyBuy_SaleSale_Beyond_4);
                        decimal outPrice = Utils.PaseDecimal(marketBuyPriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }
                else if (method.Equals("Sale_SalePrice_1"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_SALE;
                    if (xiadanInfo.quick_BuyBuy_SaleSale_Beyond_1.Equals(""))
                    {
                        weituoInfo.tradePrice = marketSalePriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketSalePriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_BuyBuy_SaleSale_Beyond_1);
                        decimal outPrice = Utils.PaseDecimal(marketSalePriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, -price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }
                else if (method.Equals("Sale_SalePrice_2"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_SALE;
                    if (xiadanInfo.quick_BuyBuy_SaleSale_Beyond_2.Equals(""))
                    {
                        weituoInfo.tradePrice = marketSalePriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketSalePriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_BuyBuy_SaleSale_Beyond_2);
                        decimal outPrice = Utils.PaseDecimal(marketSalePriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, -price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }
                else if (method.Equals("Sale_SalePrice_3"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_SALE;
                    if (xiadanInfo.quick_BuyBuy_SaleSale_Beyond_3.Equals(""))
                    {
                        weituoInfo.tradePrice = marketSalePriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketSalePriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_BuyBuy_SaleSale_Beyond_3);
                        decimal outPrice = Utils.PaseDecimal(marketSalePriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, -price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }
                else if (method.Equals("Sale_SalePrice_4"))
                {
                    weituoInfo.buySale = Constants.TRADE_BUYSALE_SALE;
                    if (xiadanInfo.quick_BuyBuy_SaleSale_Beyond_4.Equals(""))
                    {
                        weituoInfo.tradePrice = marketSalePriceStr;
                    }
                    else
                    {
                        decimal iPriceChange = Utils.PaseDecimal(Utils.getMinPriceChange(marketSalePriceStr, stockInfo));
                        price = iPriceChange * Utils.PaseInt(xiadanInfo.quick_BuyBuy_SaleSale_Beyond_4);
                        decimal outPrice = Utils.PaseDecimal(marketSalePriceStr);
                        price = Utils.addPrice(stockInfo, outPrice, -price);
                        weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(price.ToString(), moneyDotLength);
                    }
                }

                // The final price is formatted again, so the unadjusted branches also get
                // moneyDotLength decimal places.
                weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(weituoInfo.tradePrice, moneyDotLength);

                // Side colour in the order row is red for buy and green for sell.
                if (weituoInfo.buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                {
                    weituoInfo.cellFontColor2 = Brushes.Red;
                }
                else
                {
                    weituoInfo.cellFontColor2 = Brushes.Green;
                }

                // A zero or negative price is refused except for products typed
                // TRADE_HEYUE_TYPE_KUAQI or "D", which may carry non-positive prices.
                if (Utils.PaseDecimal(weituoInfo.tradePrice) <= decimal.Zero
                && stockInfo.productType != CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI
                && stockInfo.productType != "D")
                {
                    MessageBox.Show("下单价格小于等于0不能下单！");
                    dataGrid_HangQing.Focus();
                    waitEndDoQuickFlag = false;
                    return;
                }

                // holdmaxCanDoNtmNumber is the most that may be closed without touching other
                // orders, and 0 means no limit was set. holdCanDoNtmNumber is the matching queued
                // count from calContractPaiDuiNumber. It is set only on the outer-market branch,
                // so inner contracts never take the auto-cancel close path below.
                int holdmaxCanDoNtmNumber = 0;
                int holdCanDoNtmNumber = 0;

                int otherKaiCangNumber = 0;
                int actualPingCangNumber = 0;

                // calContractPaiDuiNumber gives two queued counts for this contract. Buy orders
                // use otherKaiCangNumber and sell orders use actualPingCangNumber.
                calContractPaiDuiNumber(stockInfo.jiaoyisuo, stockInfo.code, out otherKaiCangNumber, out actualPingCangNumber);

                bool cancelByManual = false;

                // Inner contracts look up their position in holdDataListInner. A sell against a
                // long position, or a buy against a short position, becomes a close. No position
                // on the opposite side, or no position at all, means an open.
                if (Utils.isInnerContractNew(stockInfo.jiaoyisuo) == true)
                {
                    HoldInfoInner holdInfo = holdDataListInner.FirstOrDefault(p => p.code == stockInfo.code);
                    if (holdInfo != null)
                    {
                        if (weituoInfo.buySale == Constants.TRADE_BUYSALE_SALE)
                        {
                            if (holdInfo.totalHoldBuyNumber > 0)
                            {
                                // On exchange "SHFE" with a position opened today, the order
                                // closes today's position (TRADE_KAIPING_PINGJIN), capped at
                                // today's count. Otherwise it is a general close capped at the
                                // total. For example, a default of 5 with todayHoldBuyNumber 3
                                // becomes 3.
                                if (holdInfo.todayHoldBuyNumber > 0 && stockInfo.jiaoyisuo == "SHFE")
                                {
                                    weituoInfo.addReduce = Constants.TRADE_KAIPING_PINGJIN;
                                    weituoInfo.tradeNumber = getHeYueDefaultQuantity(weituoInfo.code, true, weituoInfo.addReduce, xiadanInfo);
                                    if (Utils.PaseInt(weituoInfo.tradeNumber) > holdInfo.todayHoldBuyNumber)
                                    {
                                        weituoInfo.tradeNumber = holdInfo.todayHoldBuyNumber.ToString();
                                    }

                                    holdmaxCanDoNtmNumber = holdInfo.todayHoldBuyNumber;
                                }
                                else
                                {
                                    weituoInfo.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                                    weituoInfo.tradeNumber = getHeYueDefaultQuantity(weituoInfo.code, true, weituoInfo.addReduce, xiadanInfo);
                                    if (Utils.PaseInt(weituoInfo.tradeNumber) > holdInfo.totalHoldBuyNumber)
                                    {
                                        weituoInfo.tradeNumber = holdInfo.totalHoldBuyNumber.ToString();
                                    }

                                    holdmaxCanDoNtmNumber = holdInfo.totalHoldBuyNumber;
                                }
                            }
                            else
                            {
                                weituoInfo.addReduce = Constants.TRADE_KAIPING_KAICANG;
                                weituoInfo.tradeNumber = getHeYueDefaultQuantity(weituoInfo.code, true, weituoInfo.addReduce, xiadanInfo);
                            }
                        }
                        else
                        {
                            if (holdInfo.totalHoldSaleNumber > 0)
                            {
                                if (holdInfo.todayHoldSaleNumber > 0 && stockInfo.jiaoyisuo == "SHFE")
                                {
                                    weituoInfo.addReduce = Constants.TRADE_KAIPING_PINGJIN;
                                    weituoInfo.tradeNumber = getHeYueDefaultQuantity(weituoInfo.code, true, weituoInfo.addReduce, xiadanInfo);
                                    if (Utils.PaseInt(weituoInfo.tradeNumber) > holdInfo.todayHoldSaleNumber)
                                    {
                                        weituoInfo.tradeNumber = holdInfo.todayHoldSaleNumber.ToString();
                                    }

                                    holdmaxCanDoNtmNumber = holdInfo.todayHoldSaleNumber;
                                }
                                else
                                {
                                    weituoInfo.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                                    weituoInfo.tradeNumber = getHeYueDefaultQuantity(weituoInfo.code, true, weituoInfo.addReduce, xiadanInfo);
                                    if (Utils.PaseInt(weituoInfo.tradeNumber) > holdInfo.totalHoldSaleNumber)
                                    {
                                        weituoInfo.tradeNumber = holdInfo.totalHoldSaleNumber.ToString();
                                    }

                                    holdmaxCanDoNtmNumber = holdInfo.totalHoldSaleNumber;
                                }
                            }
                            else
                            {
                                weituoInfo.addReduce = Constants.TRADE_KAIPING_KAICANG;
                                weituoInfo.tradeNumber = getHeYueDefaultQuantity(weituoInfo.code, true, weituoInfo.addReduce, xiadanInfo);
                            }
                        }

                        // For inner closes, cancelByManual is set when the close cancel method is
                        // TRADE_PINGCANG_CANCELMETHOD_ZHUBI. It still has no effect later, because
                        // holdCanDoNtmNumber stays 0 on this branch.
                        if (weituoInfo.addReduce != Constants.TRADE_KAIPING_KAICANG)
                        {
                            if (xiadanInfo.Normal_PingCang_Cancel_Method.Equals(Constants.TRADE_PINGCANG_CANCELMETHOD_ZHUBI))
                            {
                                cancelByManual = true;
                            }
                        }
                    }
                    else
                    {
                        weituoInfo.addReduce = Constants.TRADE_KAIPING_KAICANG;
                        weituoInfo.tradeNumber = getHeYueDefaultQuantity(weituoInfo.code, true, weituoInfo.addReduce, xiadanInfo);
                    }
                }
                else
                {
                    // Outer positions are netted first, leaving only the larger side. For example,
                    // 5 long and 2 short become 3 long and 0 short; equal counts leave both at 0,
                    // so the order opens.
                    int totalBuyNumber = 0;
                    int totalSaleNumber = 0;
                    calContractHoldNumber(stockInfo.jiaoyisuo, stockInfo.code, out totalBuyNumber, out totalSaleNumber);

                    if (totalBuyNumber > totalSaleNumber)
                    {
                        totalBuyNumber = totalBuyNumber - totalSaleNumber;
                        totalSaleNumber = 0;
                    }
                    else
                    {
                        totalSaleNumber = totalSaleNumber - totalBuyNumber;
                        totalBuyNumber = 0;
                    }

                    // A buy closes only when a net short position remains. Its limit is the net
                    // short minus otherKaiCangNumber, so 4 short with 1 queued gives 3.
                    if (weituoInfo.buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                    {
                        holdCanDoNtmNumber = otherKaiCangNumber;
                        if (totalSaleNumber > 0)
                        {
                            weituoInfo.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                            weituoInfo.tradeNumber = getHeYueDefaultQuantity(weituoInfo.code, true, weituoInfo.addReduce, xiadanInfo);
                            holdmaxCanDoNtmNumber = totalSaleNumber - otherKaiCangNumber;

                            // cancelByManual is set whenever the ZHUBI cancel method is
                            // configured. It is also set when the default quantity exceeds the
                            // limit, for example 5 against 3.
                            if (xiadanInfo.Normal_PingCang_Cancel_Method.Equals(Constants.TRADE_PINGCANG_CANCELMETHOD_ZHUBI))
                            {
                                cancelByManual = true;
                            }
                            else
                            {
                                if (Utils.PaseInt(weituoInfo.tradeNumber) >
                                    holdmaxCanDoNtmNumber)
                                {
                                    cancelByManual = true;
                                }
                            }
                        }
                        else
                        {
                            weituoInfo.addReduce = Constants.TRADE_KAIPING_KAICANG;
                            weituoInfo.tradeNumber = getHeYueDefaultQuantity(weituoInfo.code, true, weituoInfo.addReduce, xiadanInfo);
                        }
                    }
                    else
                    {
                        // A sell mirrors the buy case against a net long position, subtracting
                        // actualPingCangNumber instead.
                        holdCanDoNtmNumber = actualPingCangNumber;
                        if (totalBuyNumber > 0)
                        {
                            weituoInfo.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                            weituoInfo.tradeNumber = getHeYueDefaultQuantity(weituoInfo.code, true, weituoInfo.addReduce, xiadanInfo);
                            holdmaxCanDoNtmNumber = totalBuyNumber - actualPingCangNumber;

                            if (xiadanInfo.Normal_PingCang_Cancel_Method.Equals(Constants.TRADE_PINGCANG_CANCELMETHOD_ZHUBI))
                            {
                                cancelByManual = true;
                            }
                            else
                            {
                                if (Utils.PaseInt(weituoInfo.tradeNumber) >
                                    holdmaxCanDoNtmNumber)
                                {
                                    cancelByManual = true;
                                }
                            }
                        }
                        else
                        {
                            weituoInfo.addReduce = Constants.TRADE_KAIPING_KAICANG;
                            weituoInfo.tradeNumber = getHeYueDefaultQuantity(weituoInfo.code, true, weituoInfo.addReduce, xiadanInfo);
                        }
                    }
                }


                // A zero or negative default quantity, or a quantity capped to zero, stops the
                // order before anything is sent.
                if (Utils.PaseInt(weituoInfo.tradeNumber) <= 0)
                {
                    MessageBox.Show("委托数量小于等于0不能下单！");
                    dataGrid_HangQing.Focus();
                    waitEndDoQuickFlag = false;
                    return;
                }

                // An inner contract traded without InnerTradeFlag goes straight to the inner
                // connection. It gets a local number built from getLocalNo_Inner plus
                // Constants.endLocalNo, and the inner account.
                if (Utils.isInnerContractNew(stockInfo.jiaoyisuo) == true && InnerTradeFlag == false)
                {
                    weituoInfo.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                    weituoInfo.accountNo = currentUserInner;

                    weituoInfo.addReduce = Constants.TRADE_KAIPING_AUTO;

                    // setKaiPingByWeiTuoInfo replaces the open/close choice made above. An empty
                    // result marks the order failed and warns the user, but the order is neither
                    // listed nor sent.
                    weituoInfo.addReduce = setKaiPingByWeiTuoInfo(weituoInfo);

                    if (Utils.isNull(weituoInfo.addReduce) == true)
                    {
                        weituoInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        weituoInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);

                        weituoInfo.responseInfo = "无法区分是平今还是平昨，请指定开平方向";
                        MessageBox.Show("无法区分是平今还是平昨，请指定开平方向！", "下单提示");
                        return;
                    }

                    weituoInfo.cellFontColor3 = Utils.getAddReduceColor(weituoInfo.addReduce);

                    // The order goes to the front of three lists, each under its own lock because
                    // other code shares them. PlaceOrder is called only after all three inserts.
                    lock (WeiTuoDataListInnerTmp)
                    {
                        WeiTuoDataListInnerTmp.Insert(0, weituoInfo);
                    }

                    lock (WeiTuoDataList)
                    {
                        WeiTuoDataList.Insert(0, weituoInfo);
                    }
                    lock (WeiTuoDataListDisplay)
                    {
                        WeiTuoDataListDisplay.Insert(0, weituoInfo);
                    }
                    frontServerConnectionObj_CITT.PlaceOrder(weituoInfo);
                }
                else
                {
                    // Opens use the open auto-cancel routine when Normal_KaiMan_Auto_Cancel_Flag
                    // is on, and do_XiaDan otherwise. The `true` argument and waitMethod are
                    // passed to both.
                    if (weituoInfo.addReduce.Equals(Constants.TRADE_KAIPING_KAICANG))
                    {
                        if (xiadanInfo.Normal_KaiMan_Auto_Cancel_Flag.Equals(Constants.FLAG_ON))
                        {
                            do_KaiMan_Auto_Cancel(weituoInfo, stockInfo, true, waitMethod);
                        }
                        else
                        {
                            do_XiaDan(weituoInfo, stockInfo, true, false, waitMethod);
                        }
                    }
                    else//平仓
                    {
                        // The close auto-cancel routine runs only when cancelByManual is set,
                        // queued orders exist (holdCanDoNtmNumber > 0) and close auto-cancel is
                        // on. It receives the close limit.
                        if (cancelByManual && holdCanDoNtmNumber > 0 && xiadanInfo.Normal_PingCang_Auto_Cancel_Flag.Equals(Constants.FLAG_ON))
                        {
                            do_PingCang_Auto_Cancel(weituoInfo, stockInfo, holdmaxCanDoNtmNumber, true, waitMethod);
                        }
                        else
                        {
                            // Without auto-cancel, a close larger than a positive limit ends
                            // capped at holdmaxCanDoNtmNumber under either quick_PingCang_Method
                            // setting, then goes to do_XiaDan.
                            if (holdmaxCanDoNtmNumber > 0 && Utils.PaseInt(weituoInfo.tradeNumber) > holdmaxCanDoNtmNumber)
                            {
                                if (xiadanInfo.quick_PingCang_Method.Equals(Constants.TRADE_QUICK_PINGCANG_METHOD_FENBI))
                                {
                                    if (Utils.PaseInt(weituoInfo.tradeNumber) > holdmaxCanDoNtmNumber)
                                    {
                                        weituoInfo.tradeNumber = holdmaxCanDoNtmNumber.ToString();
                                    }
                                }
                                else
                                {
                                    weituoInfo.tradeNumber = holdmaxCanDoNtmNumber.ToString();
                                }
                            }
                            do_XiaDan(weituoInfo, stockInfo, true, false, waitMethod);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is logged with its target site, message and stack trace, and no
                // message box is shown; the finally block clears the flag as well.
                waitEndDoQuickFlag = false;
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "快速下单失败：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "do_quick");
            }
            finally
            {
                waitEndDoQuickFlag = false;
            }
        }
    }
}
