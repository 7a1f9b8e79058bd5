/*
 * Checks the order-entry form before an order is placed and returns true only when every check
 * passes. The visibility of StackPanel_Order2 decides which of two control sets is read, and both
 * branches run the same sequence. The sequence checks the contract, then login and account
 * currency, then buy/sell text, validity and order type, then price and trigger against the tick
 * size and a tenfold band around a reference price, then exchange restrictions, then quantity. The
 * main panel also checks the display quantity, the minimum quantity and an IOC validity choice.
 * Each failed check shows a message, usually moves focus to the control at fault, and returns
 * false at once. A final order filter runs after either branch.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO.Compression;
using System.IO.Pipes;
using System.Linq;
using System.Media;
using System.Net.NetworkInformation;
using System.Resources;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using AxAcroPDFLib;

using System.Runtime.CompilerServices;

using CybeRa.common;


using CommonClassLib;
using CommonFunction;

using ClassLibraryGlobalValue;

using Wpf.Controls;
using ICSharpCode.SharpZipLib.Zip;
using AuthCommon;
using System.Data.OleDb;
using System.Runtime;
using ClassLibrarySocket;

namespace CybeRa
{
    public partial class MainWindow : System.Windows.Window
    {
          /// <summary>
        /// 下单前的数据校验
        /// </summary>
        /// <returns></returns>
        private bool checkXiaDanData(string buySale)
        {
            // Any exception raised by the checks falls into the catch below, which logs it and
            // returns false without showing a message box. For example, a null stockInfo or a
            // failed cast of a combo box item ends the validation quietly.
            try
            {
                // flag is never changed here, so true is returned only after every check in the
                // chosen branch and DoOrderFilter have passed.
                bool flag = true;

                // heyueInfo is set by whichever panel branch runs and is reused after both
                // branches for the order filter.
                HeYueInfo heyueInfo = null;
                // The ...2 controls are read when this panel is visible. Otherwise the main panel
                // controls are read, and that panel adds the IOC, display-quantity and
                // minimum-quantity checks.
                if (this.StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                {
                    // Index 0 is refused as "no contract chosen", so the first item in the list
                    // can never be ordered on.
                    if (comboBox_Heyue2.SelectedIndex == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("请选择合约！");
                        comboBox_Heyue2.Focus();
                        return false;
                    }
                    // The as cast gives null when the item is not a HeYueInfo, and the next member
                    // access then throws into the catch.
                    heyueInfo = comboBox_Heyue2.SelectedItem as HeYueInfo;

                    // 游戏策略
                    if (Utils.isStrategyContract(heyueInfo))
                    {
                        // Strategy contracts skip the login, currency and trading-time checks of
                        // the other two branches. When checkSelfStrategyOrder fails, this method
                        // shows nothing itself and just returns false.
                        if (!checkSelfStrategyOrder(heyueInfo.code))
                        {
                            return false;
                        }
                    }
                    else if (Utils.isInnerContractNew(heyueInfo.jiaoyisuo_code))
                    {
                        // Rejection needs both conditions: no inner user and InnerTradeFlag false.
                        // Either a non-null currentUserInner or a true flag lets the order
                        // continue.
                        if (Utils.isNull(currentUserInner) && InnerTradeFlag == false)
                        {
                            System.Windows.Forms.MessageBox.Show("您还未登录国内市场，不能交易国内市场合约，请先点击菜单项内盘交易->开启内盘交易！");
                            // Both values are logged so the reason for the refusal can be traced
                            // afterwards.
                            errorMsgLog.log(LogLevel.SYSTEMERROR, "》》》内盘不能下单：inneruser=" + currentUserInner + " InnerTradeFlag=" + InnerTradeFlag.ToString()); 
                            return false;
                        }
                        // The currency is only checked when the contract names one and inner
                        // trading is on. The account list must then hold an entry with the same
                        // currencyNo, otherwise the user is told to pick another contract or open
                        // that currency account.
                        if (!Utils.isNull(heyueInfo.currencyNo) && InnerTradeFlag == true)
                        {
                            ZiJinInfo tmpZiJinInfo = this.ZiJinDataList.FirstOrDefault(p => p.currencyNo == heyueInfo.currencyNo);
                            if (tmpZiJinInfo == null)
                            {
                                System.Windows.Forms.MessageBox.Show("当前账户不能交易该合约，请重新选择合约或者开通" + heyueInfo.currencyName + "账户！");
                                comboBox_Heyue2.Focus();
                                return false;
                            }
                        }
                        // Trading hours are checked last for inner contracts, after login and
                        // currency.
                        if (checkInnerTradeTime(heyueInfo) == false)
                        {
                            System.Windows.Forms.MessageBox.Show("不在交易时间内，无法交易！");
                            return false;
                        }
                    }
                    else
                    {
                        // Contracts that are neither strategy nor inner need only a logged-in
                        // currentUser; no flag is consulted here.
                        if (Utils.isNull(currentUser))
                        {
                            System.Windows.Forms.MessageBox.Show("您还未登录国外市场，不能交易国外市场合约，请先点击菜单项外盘交易->开启外盘交易！");
                            return false;
                        }
                        // Unlike the inner branch, this currency lookup runs whenever the contract
                        // names a currency, whatever the trading flags are.
                        if (!Utils.isNull(heyueInfo.currencyNo))
                        {
                            ZiJinInfo tmpZiJinInfo = this.ZiJinDataList.FirstOrDefault(p => p.currencyNo == heyueInfo.currencyNo);
                            if (tmpZiJinInfo == null)
                            {
                                System.Windows.Forms.MessageBox.Show("当前账户不能交易该合约，请重新选择合约或者开通" + heyueInfo.currencyName + "账户！");
                                comboBox_Heyue2.Focus();
                                return false;
                            }
                        }
                    }

                    //买卖方向
                    if (this.textBox_MaiMai2.Text.Trim().Equals("") || (this.textBox_MaiMai2.Text.Trim() != Constants.TRADE_BUYSALE_BUY && this.textBox_MaiMai2.Text.Trim() != Constants.TRADE_BUYSALE_SALE))
                    {
                        // The trimmed text must equal one of the two direction constants. The
                        // buySale parameter, not this text, decides which side the reference price
                        // is taken from further down.
                        System.Windows.Forms.MessageBox.Show("请选择买还是卖！");
                        this.textBox_MaiMai2.Focus();
                        return false;
                    }

                    //有效日期
                    string validate2 = "1";
                    // validate2 starts at "1", and index 1 turns it into "2". This panel maps no
                    // other index, and the value is only used by checkIsSupportOrderType below.
                    if (this.comboBox_Validate2.SelectedIndex == 1)
                    {
                        validate2 = "2";
                        // The strategy test here compares the selected exchange's name, not the
                        // contract. A non-JiaoYiSuoInfo item would make the cast null and throw
                        // into the catch.
                        if ((comboBox_Jiaoyisuo2.SelectedItem as JiaoYiSuoInfo).name == Constants.STARTEGY_NAME)
                        {//游戏策略暂时不支持普通委托
                            System.Windows.Forms.MessageBox.Show("策略合约暂不支持永久有效下单！");
                            this.comboBox_Validate2.Focus();
                            return false;
                        }
                        else if (Utils.isInnerContractNew(heyueInfo.jiaoyisuo_code))
                        {
                            // Inner contracts are refused for the same validity choice after the
                            // strategy check.
                            System.Windows.Forms.MessageBox.Show("内盘合约不支持永久有效下单！");
                            this.comboBox_Validate2.Focus();
                            return false;
                        }
                    }

                    //下单类型
                    if (Utils.isInnerContractNew(heyueInfo.jiaoyisuo_code))
                    {
                        // For inner contracts, three order types are refused by comparing the
                        // combo box Text with constants. checkIsSupportOrderType is not consulted
                        // for them.
                        if(this.comboBox_Price_Type2.Text == Constants.TRADE_ORDERTYPE_MARKET)
                        {
                            System.Windows.Forms.MessageBox.Show("内盘合约不支持市价下单！");
                            return false;
                        }
                        if (this.comboBox_Price_Type2.Text == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                        {
                            System.Windows.Forms.MessageBox.Show("内盘合约不支持限价止损下单！");
                            return false;
                        }
                        if (this.comboBox_Price_Type2.Text == Constants.TRADE_ORDERTYPE_STOPMARKET)
                        {
                            System.Windows.Forms.MessageBox.Show("内盘合约不支持市价止损下单！");
                            return false;
                        }
                    }
                    else if (Utils.isInnerContractNengYuan(heyueInfo.jiaoyisuo_code))
                    {
                        // Contracts that pass isInnerContractNengYuan get the same three refusals
                        // with their own messages.
                        if (this.comboBox_Price_Type2.Text == Constants.TRADE_ORDERTYPE_MARKET)
                        {
                            System.Windows.Forms.MessageBox.Show("能源合约不支持市价下单！");
                            return false;
                        }
                        if (this.comboBox_Price_Type2.Text == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                        {
                            System.Windows.Forms.MessageBox.Show("能源合约不支持限价止损下单！");
                            return false;
                        }
                        if (this.comboBox_Price_Type2.Text == Constants.TRADE_ORDERTYPE_STOPMARKET)
                        {
                            System.Windows.Forms.MessageBox.Show("能源合约不支持市价止损下单！");
                            return false;
                        }
                    }
                    else {
                        // For all other contracts, the displayed type name is turned into a type
                        // code, and support is checked for the exchange, product, type and
                        // validity together. A type accepted with validity "1" can therefore still
                        // be refused with "2".
                        string orderType = Utils.getOrderTypeByName(comboBox_Price_Type2.Text);
                        if (!checkIsSupportOrderType(heyueInfo.jiaoyisuo_code, heyueInfo.productCode, orderType, validate2))
                        {
                            System.Windows.Forms.MessageBox.Show("不支持的下单类型！");
                            this.comboBox_Price_Type2.Focus();
                            return false;
                        }
                    }
                   
                    

                    //判断市场
                    decimal jiage = 0;
                    // jiage and triggerJiage stay 0 unless parsed below. The stop-limit comparison
                    // later relies on jiage having been parsed in the limit-price step.
                    decimal triggerJiage = 0;
                    // stockInfo supplies the quotes, tick data and product type for every price
                    // check; a null result would throw into the catch.
                    StockInfo stockInfo = getStockInfoByCode(heyueInfo.code);
                    // The reference price falls back in order: latest price, then the side
                    // matching buySale, then the opposite side, then the previous settlement
                    // price. For example, a buy with latest 0, sale 0 and buy 50 ends at 50 and is
                    // labelled as the buy price. refrenceJiageName follows the source so the band
                    // warning can name it.
                    decimal refrenceJiage = CybeRa.common.Utils.PaseDecimal(stockInfo.currPrice);
                    string refrenceJiageName = "最新价";
                    if (refrenceJiage == 0)
                    {
                        if (buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            refrenceJiageName = "卖价";
                            refrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                        }
                        else
                        {
                            refrenceJiageName = "买价";
                            refrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                        }

                        // This second fallback is only reached when the matching side was also 0.
                        // It takes the opposite side and relabels accordingly.
                        if (refrenceJiage == 0)
                        {
                            if (buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                refrenceJiageName = "买价";
                                refrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                            }
                            else
                            {
                                refrenceJiageName = "卖价";
                                refrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                            }
                        }

                        // If every live quote is 0, the previous settlement price is used. If that
                        // is 0 too, refrenceJiage stays 0, which switches off the tenfold band
                        // checks.
                        if (refrenceJiage == 0)
                        {
                            refrenceJiageName = "前结算价";
                            refrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.oldTradePrice));
                        }
                    }

                    // The tick is derived from the reference price together with stockInfo, so it
                    // can depend on the price level. It is reused for both the price and the
                    // trigger. A tick of 0 makes the decimal % below throw DivideByZeroException,
                    // which the catch turns into false.
                    decimal minPriceChange = CybeRa.common.Utils.PaseDecimal(Utils.getMinPriceChange(refrenceJiage.ToString(), stockInfo));


                    //先检测价格是否为空
                    if (this.textBox_JiaGe2.Text.Trim().Equals(""))
                    {
                        // A price is only required for the two limit types. For market and
                        // stop-market an empty box passes and jiage stays 0.
                        if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价") || this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价止损"))
                        {
                            System.Windows.Forms.MessageBox.Show("请输入委托价格！");
                            this.textBox_JiaGe2.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        // A non-empty price box is ignored, not parsed, when the type is neither
                        // limit nor stop-limit.
                        if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价") || this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价止损"))
                        {
                            // decimal.TryParse follows the current culture's number format.
                            if (!decimal.TryParse(textBox_JiaGe2.Text.Trim(), out jiage))
                            {
                                System.Windows.Forms.MessageBox.Show("委托价格必须是数字！");
                                this.textBox_JiaGe2.Focus();
                                return false;
                            }
                            // The price must be an exact multiple of the tick. For example, 100.3
                            // % 0.5 = 0.3 is refused, while 100.5 % 0.5 = 0 passes.
                            if (jiage % minPriceChange != 0)
                            {
                                // The log puts the derived tick next to the contract's own
                                // minPriceChange, so a mismatch between the two can be seen.
                                errorMsgLog.log(LogLevel.IMPORTANT, "委托价格必须是行情价格最小跳点的整数倍.委托价格=" + jiage + ";最小跳点=" + minPriceChange + ";行情价格=" + refrenceJiage + ";合约跳点=" + stockInfo.minPriceChange);
                                System.Windows.Forms.MessageBox.Show("委托价格必须是行情价格最小跳点的整数倍！");
                                this.textBox_JiaGe2.Focus();
                                return false;
                            }
                            // A price above 0 is required except for the KUAQI product type and
                            // type "D", for which zero or negative prices get through this check.
                            if (stockInfo.productType != Constants.TRADE_HEYUE_TYPE_KUAQI)
                            {
                                if (stockInfo.productType != "D" && jiage <= 0)
                                {
                                    System.Windows.Forms.MessageBox.Show("委托价格必须大于0！");
                                    this.textBox_JiaGe2.Focus();
                                    return false;
                                }
                            }
                            // Strategy contracts priced by the BIJIA price type must not use 0,
                            // even where the previous check let 0 through.
                            if(Utils.isStrategyContract(heyueInfo) && jiage == 0
                                && stockInfo.strategyInfo.priceType == Constants.PRICETYPE_BIJIA)
                            {
                                System.Windows.Forms.MessageBox.Show("比价策略的委托价格不能为0！");
                                this.textBox_JiaGe2.Focus();
                                return false;
                            }

                            // && binds tighter than ||, so each clause carries its own
                            // refrenceJiage != 0 guard. With a reference of 100, a price of 1000
                            // (1000 >= 1000) or of 10 (10*10 <= 100) asks for confirmation, while
                            // 11 to 999 pass silently.
                            if (Math.Abs(jiage) >= Math.Abs(refrenceJiage) * 10 && refrenceJiage != 0 || Math.Abs(jiage * 10) <= Math.Abs(refrenceJiage) && refrenceJiage != 0)
                            {
                                // Cancel is the default button, so dismissing the dialog with the
                                // keyboard's default keeps the order from going ahead.
                                MessageBoxResult loseRst = System.Windows.MessageBox.Show("您输入的委托价格超出行情" + refrenceJiageName + "的10倍，这样可能加大您的交易风险，您确认要这样吗？", "委托价格输入确认", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.Cancel);
                                
                                // Only Cancel stops the order; OK accepts the out-of-band price
                                // and validation continues.
                                if (loseRst == MessageBoxResult.Cancel)
                                {
                                    this.textBox_JiaGe2.Focus();
                                    return false;
                                }
                            }
                        }
                        
                    }

                    // Korean exchange contracts refuse both stop types. This comes after price
                    // validation, so an invalid price is reported first.
                    if (comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("市价止损") || comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价止损"))
                    {
                        //不支持韩国市场
                        if((this.comboBox_Heyue2.SelectedItem as HeYueInfo).jiaoyisuo_code == "KRX")
                        {
                            System.Windows.Forms.MessageBox.Show("韩国市场目前不支持下市价止损单和限价止损单！");
                            return false;
                        }
                    }

                    //先检测触发价格是否为空
                    if (this.textBox_Condition_Price2.Text.Trim().Equals(""))
                    {
                        // A trigger price is required only for the two stop types; for other types
                        // an empty box is fine.
                        if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("市价止损") || this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价止损"))
                        {
                            System.Windows.Forms.MessageBox.Show("请输入触发价格！");
                            this.textBox_Condition_Price2.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("市价止损") || this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价止损"))
                        {
                            // A trigger entered for a non-stop type is never parsed, so
                            // triggerJiage stays 0 for those orders.
                            if (!decimal.TryParse(textBox_Condition_Price2.Text.Trim(), out triggerJiage))
                            {
                                System.Windows.Forms.MessageBox.Show("触发价格必须是数字！");
                                this.textBox_Condition_Price2.Focus();
                                return false;
                            }
                            // The trigger follows the same tick rule as the price and uses the
                            // same minPriceChange.
                            if (triggerJiage % minPriceChange != 0)
                            {
                                errorMsgLog.log(LogLevel.IMPORTANT, "触发价格必须是行情价格最小跳点的整数倍.触发价格=" + triggerJiage + ";最小跳点=" + minPriceChange + ";行情价格=" + refrenceJiage + ";合约跳点=" + stockInfo.minPriceChange);
                                System.Windows.Forms.MessageBox.Show("触发价格必须是行情价格最小跳点的整数倍！");
                                this.textBox_Condition_Price2.Focus();
                                return false;
                            }
                            // The same product-type exemption as for the price applies to the
                            // trigger.
                            if (stockInfo.productType != Constants.TRADE_HEYUE_TYPE_KUAQI)
                            {
                                if (stockInfo.productType != "D" && triggerJiage <= 0)
                                {
                                    System.Windows.Forms.MessageBox.Show("触发价格必须大于0！");
                                    this.textBox_Condition_Price2.Focus();
                                    return false;
                                }
                            }

                            // tmpRefrenceJiage is a separate reference used only for the trigger
                            // direction rules. It reads the latest price through getMarketHideData
                            // and falls back only to the side matching buySale. There is no
                            // opposite-side or settlement fallback, so it can remain 0, which
                            // switches off the direction checks below.
                            decimal tmpRefrenceJiage = 0;
                            tmpRefrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.currPrice));
                            string tmpRefrenceJiageName = "最新价";
                            if (tmpRefrenceJiage == 0)
                            {
                                if (buySale == Constants.TRADE_BUYSALE_BUY)
                                {
                                    tmpRefrenceJiageName = "卖价";
                                    tmpRefrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                                }
                                else
                                {
                                    tmpRefrenceJiageName = "买价";
                                    tmpRefrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                                }
                            }

                            // The tenfold band for the trigger is measured against refrenceJiage
                            // and its label, not against tmpRefrenceJiage.
                            if (Math.Abs(triggerJiage) >= Math.Abs(refrenceJiage) * 10 && refrenceJiage != 0 || Math.Abs(triggerJiage * 10) <= Math.Abs(refrenceJiage) && refrenceJiage != 0)
                            {
                                // As with the price, Cancel is the default and aborts; OK keeps
                                // the trigger.
                                MessageBoxResult loseRst = System.Windows.MessageBox.Show("您输入的触发价格超出行情" + refrenceJiageName + "的10倍，这样可能加大您的交易风险，您确认要这样吗？", "触发价格输入确认", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.Cancel);
                                
                                if (loseRst == MessageBoxResult.Cancel)
                                {
                                    this.textBox_Condition_Price2.Focus();
                                    return false;
                                }
                            }

                            // For a stop-limit buy, the trigger must lie above the market and the
                            // limit price at or above the trigger. With a market of 100 and a
                            // trigger of 101, a price of 102 passes and 100.5 is refused. Sells
                            // mirror this.
                            if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价止损"))
                            {
                                if (buySale == Constants.TRADE_BUYSALE_BUY)
                                {// 买单
                                    if (triggerJiage <= tmpRefrenceJiage && tmpRefrenceJiage != 0)
                                    {
                                        System.Windows.Forms.MessageBox.Show("触发价格必须大于行情" + tmpRefrenceJiageName + "！");
                                        this.textBox_Condition_Price2.Focus();
                                        return false;
                                    }
                                    if (jiage < triggerJiage)
                                    {
                                        System.Windows.Forms.MessageBox.Show("委托价格必须大于等于触发价格！");
                                        this.textBox_JiaGe2.Focus();
                                        return false;
                                    }
                                }
                                else
                                {//卖单
                                    // For a stop-limit sell with a market of 100, a trigger of 99
                                    // and a price of 98 pass. A trigger of 100 is refused because
                                    // equality counts as not below.
                                    if (triggerJiage >= tmpRefrenceJiage && tmpRefrenceJiage != 0)
                                    {
                                        System.Windows.Forms.MessageBox.Show("触发价格必须小于行情" + tmpRefrenceJiageName + "！");
                                        this.textBox_Condition_Price2.Focus();
                                        return false;
                                    }
                                    if (jiage > triggerJiage)
                                    {
                                        System.Windows.Forms.MessageBox.Show("委托价格必须小于等于触发价格！");
                                        this.textBox_JiaGe2.Focus();
                                        return false;
                                    }
                                }
                            }

                            // Stop-market orders only get the trigger-versus-market rule, since no
                            // limit price was parsed for them.
                            if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("市价止损"))
                            {
                                if (buySale == Constants.TRADE_BUYSALE_BUY)
                                {// 买单
                                    if (triggerJiage <= tmpRefrenceJiage && tmpRefrenceJiage != 0)
                                    {
                                        System.Windows.Forms.MessageBox.Show("触发价格必须大于行情" + tmpRefrenceJiageName + "！");
                                        this.textBox_Condition_Price2.Focus();
                                        return false;
                                    }
                                }
                                else
                                {//卖单
                                    if (triggerJiage >= tmpRefrenceJiage && tmpRefrenceJiage != 0)
                                    {
                                        System.Windows.Forms.MessageBox.Show("触发价格必须小于行情" + tmpRefrenceJiageName + "！");
                                        this.textBox_Condition_Price2.Focus();
                                        return false;
                                    }
                                }
                            }

                        }
                    }

                    //市价
                    if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("市价"))
                    {
                        // LME contracts refuse market, stop-market and stop-limit in three
                        // separate checks. Each check re-reads and re-casts the combo box
                        // selection instead of using heyueInfo.
                        if ((this.comboBox_Heyue2.SelectedItem as HeYueInfo).jiaoyisuo_code == "LME")
                        {
                            System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价单！");
                            this.comboBox_Price_Type2.Focus();
                            return false;
                        }
                    }
                    //市价止损
                    if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("市价止损"))
                    {
                        if ((this.comboBox_Heyue2.SelectedItem as HeYueInfo).jiaoyisuo_code == "LME")
                        {
                            System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价止损单！");
                            this.comboBox_Price_Type2.Focus();
                            return false;
                        }
                    }
                    //限价止损
                    if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价止损"))
                    {
                        if ((this.comboBox_Heyue2.SelectedItem as HeYueInfo).jiaoyisuo_code == "LME")
                        {
                            System.Windows.Forms.MessageBox.Show("LME市场目前不支持下限价止损单！");
                            this.comboBox_Price_Type2.Focus();
                            return false;
                        }
                    }


                    //数量
                    if (this.textBox_ShuLiang2.Text.Trim().Equals(""))
                    {
                        // Quantity is required for every order type.
                        System.Windows.Forms.MessageBox.Show("请输入委托数量！");
                        this.textBox_ShuLiang2.Focus();
                        return false;
                    }
                    int shuLiang2 = 0;
                    // int.TryParse reads the untrimmed text. Its default style still accepts
                    // surrounding whitespace, and a value outside the int range fails and gets the
                    // "must be an integer" message.
                    if (!int.TryParse(this.textBox_ShuLiang2.Text, out shuLiang2))
                    {
                        System.Windows.Forms.MessageBox.Show("委托数量必须是整数！");
                        this.textBox_ShuLiang2.Focus();
                        return false;
                    }
                    // Zero and negative quantities are refused separately so that each gets its
                    // own message.
                    if (shuLiang2 == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("委托数量不能为零！");
                        this.textBox_ShuLiang2.Focus();
                        return false;
                    }
                    if (shuLiang2 < 0)
                    {
                        System.Windows.Forms.MessageBox.Show("委托数量不能为负数！");
                        this.textBox_ShuLiang2.Focus();
                        return false;
                    }
                }else{
                    
                    // The main panel repeats the same sequence on its own controls. It adds a
                    // third validity choice and, at the end, checks for display quantity and
                    // minimum quantity.
                    if (comboBox_Heyue.SelectedIndex == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("请选择合约！");
                        comboBox_Heyue.Focus();
                        return false;
                    }
                    heyueInfo = comboBox_Heyue.SelectedItem as HeYueInfo;

                    // 游戏策略
                    if (Utils.isStrategyContract(heyueInfo))
                    {
                        // As in the other panel, strategy contracts are judged only by
                        // checkSelfStrategyOrder here.
                        if (!checkSelfStrategyOrder(heyueInfo.code))
                        {
                            return false;
                        }
                    }
                    else if (Utils.isInnerContractNew(heyueInfo.jiaoyisuo_code))
                    {
                        // An inner contract is refused only when there is no inner user and
                        // InnerTradeFlag is false.
                        if (Utils.isNull(currentUserInner) && InnerTradeFlag == false)
                        {
                            System.Windows.Forms.MessageBox.Show("您还未登录国内市场，不能交易国内市场合约，请先点击菜单项内盘交易->开启内盘交易！");
                            errorMsgLog.log(LogLevel.SYSTEMERROR, "》》》内盘不能下单：inneruser=" + currentUserInner + " InnerTradeFlag=" + InnerTradeFlag.ToString()); 
                            return false;
                        }
                        // The inner currency lookup in ZiJinDataList runs only when inner trading
                        // is flagged on and the contract names a currency.
                        if (!Utils.isNull(heyueInfo.currencyNo)&&InnerTradeFlag == true)
                        {
                            ZiJinInfo tmpZiJinInfo = this.ZiJinDataList.FirstOrDefault(p => p.currencyNo == heyueInfo.currencyNo);
                            if (tmpZiJinInfo == null)
                            {
                                System.Windows.Forms.MessageBox.Show("当前账户不能交易该合约，请重新选择合约或者开通" + heyueInfo.currencyName + "账户！");
                                comboBox_Heyue.Focus();
                                return false;
                            }
                        }
                        // Trading hours are checked after login and currency for inner contracts.
                        if (checkInnerTradeTime(heyueInfo) == false)
                        {
                            System.Windows.Forms.MessageBox.Show("不在交易时间内，无法交易！");
                            return false;
                        }
                    }
                    else
                    {
                        // Other markets need a logged-in currentUser, followed by the
                        // unconditional currency lookup.
                        if (Utils.isNull(currentUser))
                        {
                            System.Windows.Forms.MessageBox.Show("您还未登录国外市场，不能交易国外市场合约，请先点击菜单项外盘交易->开启外盘交易！");
                            return false;
                        }
                        if (!Utils.isNull(heyueInfo.currencyNo))
                        {
                            ZiJinInfo tmpZiJinInfo = this.ZiJinDataList.FirstOrDefault(p => p.currencyNo == heyueInfo.currencyNo);
                            if (tmpZiJinInfo == null)
                            {
                                System.Windows.Forms.MessageBox.Show("当前账户不能交易该合约，请重新选择合约或者开通" + heyueInfo.currencyName + "账户！");
                                comboBox_Heyue.Focus();
                                return false;
                            }
                        }
                    }

                    //买卖方向
                    if (this.textBox_MaiMai.Text.Trim().Equals("") || (this.textBox_MaiMai.Text.Trim()!=Constants.TRADE_BUYSALE_BUY && this.textBox_MaiMai.Text.Trim() != Constants.TRADE_BUYSALE_SALE))
                    {
                        // Only the two direction constants are accepted; an empty or other value
                        // is refused.
                        System.Windows.Forms.MessageBox.Show("请选择买还是卖！");
                        this.textBox_MaiMai.Focus();
                        return false;
                    }

                    //有效日期
                    string validate = "1";
                    // The main panel maps index 0 to "1", index 1 to "2" and index 2 to "4".
                    // Strategy and inner contracts are refused for both index 1 and index 2.
                    if (this.comboBox_Validate.SelectedIndex == 1)
                    {
                        validate = "2";
                        if ((comboBox_Jiaoyisuo.SelectedItem as JiaoYiSuoInfo).name == Constants.STARTEGY_NAME)
                        {//游戏策略暂时不支持普通委托
                            System.Windows.Forms.MessageBox.Show("策略合约暂不支持永久有效下单！");
                            this.comboBox_Validate.Focus();
                            return false;
                        }
                        else if (Utils.isInnerContractNew(heyueInfo.jiaoyisuo_code))
                        {
                            System.Windows.Forms.MessageBox.Show("内盘合约不支持永久有效下单！");
                            this.comboBox_Validate.Focus();
                            return false;
                        }
                    }
                    else if (this.comboBox_Validate.SelectedIndex == 2)
                    {
                        // Index 2 is the choice the messages call IOC. The minimum-quantity check
                        // at the end also requires this index.
                        validate = "4";
                        if ((comboBox_Jiaoyisuo.SelectedItem as JiaoYiSuoInfo).name == Constants.STARTEGY_NAME)
                        {//游戏策略暂时不支持普通委托
                            System.Windows.Forms.MessageBox.Show("策略合约暂不支持IOC下单！");
                            this.comboBox_Validate.Focus();
                            return false;
                        }
                        else if (Utils.isInnerContractNew(heyueInfo.jiaoyisuo_code))
                        {
                            System.Windows.Forms.MessageBox.Show("内盘合约不支持IOC下单！");
                            this.comboBox_Validate.Focus();
                            return false;
                        }
                    }

                    //下单类型
                    if (Utils.isInnerContractNew(heyueInfo.jiaoyisuo_code))
                    {
                        // Inner contracts refuse market, stop-limit and stop-market here, without
                        // consulting checkIsSupportOrderType.
                        if (this.comboBox_Price_Type.Text == Constants.TRADE_ORDERTYPE_MARKET)
                        {
                            System.Windows.Forms.MessageBox.Show("内盘合约不支持市价下单！");
                            return false;
                        }
                        if (this.comboBox_Price_Type.Text == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                        {
                            System.Windows.Forms.MessageBox.Show("内盘合约不支持限价止损下单！");
                            return false;
                        }
                        if (this.comboBox_Price_Type.Text == Constants.TRADE_ORDERTYPE_STOPMARKET)
                        {
                            System.Windows.Forms.MessageBox.Show("内盘合约不支持市价止损下单！");
                            return false;
                        }
                    }
                    else if (Utils.isInnerContractNengYuan(heyueInfo.jiaoyisuo_code))
                    {
                        // Contracts that pass isInnerContractNengYuan are refused the same three
                        // types.
                        if (this.comboBox_Price_Type.Text == Constants.TRADE_ORDERTYPE_MARKET)
                        {
                            System.Windows.Forms.MessageBox.Show("能源合约不支持市价下单！");
                            return false;
                        }
                        if (this.comboBox_Price_Type.Text == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                        {
                            System.Windows.Forms.MessageBox.Show("能源合约不支持限价止损下单！");
                            return false;
                        }
                        if (this.comboBox_Price_Type.Text == Constants.TRADE_ORDERTYPE_STOPMARKET)
                        {
                            System.Windows.Forms.MessageBox.Show("能源合约不支持市价止损下单！");
                            return false;
                        }
                    }
                    else
                    {
                        // For other contracts, support is checked with the mapped validity, so "4"
                        // (index 2) is part of the combination checked.
                        string orderType = Utils.getOrderTypeByName(comboBox_Price_Type.Text); ;
                        if (!checkIsSupportOrderType(heyueInfo.jiaoyisuo_code, heyueInfo.productCode, orderType, validate))
                        {
                            System.Windows.Forms.MessageBox.Show("不支持的下单类型！");
                            this.comboBox_Price_Type.Focus();
                            return false;
                        }
                    }
                    

                    //判断市场
                    decimal jiage = 0;
                    decimal triggerJiage = 0;
                    // stockInfo feeds every price rule below; a null result throws into the catch.
                    StockInfo stockInfo = getStockInfoByCode(heyueInfo.code);
                    // The reference price follows the same fallback chain as the other panel:
                    // latest price, matching side, opposite side, then previous settlement.
                    decimal refrenceJiage = CybeRa.common.Utils.PaseDecimal(stockInfo.currPrice);
                    string refrenceJiageName = "最新价";
                    if (refrenceJiage == 0)
                    {
                        if (buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            refrenceJiageName = "卖价";
                            refrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                        }
                        else
                        {
                            refrenceJiageName = "买价";
                            refrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                        }

                        if (refrenceJiage == 0)
                        {
                            if (buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                refrenceJiageName = "买价";
                                refrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                            }
                            else
                            {
                                refrenceJiageName = "卖价";
                                refrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                            }
                        }

                        if (refrenceJiage == 0)
                        {
                            refrenceJiageName = "前结算价";
                            refrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.oldTradePrice));
                        }
                    }

                    // This tick is shared by the price and trigger checks; a tick of 0 makes the %
                    // throw into the catch.
                    decimal minPriceChange = CybeRa.common.Utils.PaseDecimal(Utils.getMinPriceChange(refrenceJiage.ToString(), stockInfo));

                    //先检测价格是否为空
                    if (this.textBox_JiaGe.Text.Trim().Equals(""))
                    {
                        // An empty price is only refused for limit and stop-limit; market types
                        // continue with jiage 0.
                        if (this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价") || this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价止损"))
                        {
                            System.Windows.Forms.MessageBox.Show("请输入委托价格！");
                            this.textBox_JiaGe.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        if (this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价") || this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价止损"))
                        {
                            if (!decimal.TryParse(textBox_JiaGe.Text.Trim(), out jiage))
                            {
                                System.Windows.Forms.MessageBox.Show("委托价格必须是数字！");
                                this.textBox_JiaGe.Focus();
                                return false;
                            }
                            // For example, with a tick of 0.25, a price of 10.1 leaves 0.1 and is
                            // refused.
                            if (jiage % minPriceChange != 0)
                            {
                                errorMsgLog.log(LogLevel.IMPORTANT, "委托价格必须是行情价格最小跳点的整数倍.委托价格=" + jiage + ";最小跳点=" + minPriceChange + ";行情价格=" + refrenceJiage + ";合约跳点=" + stockInfo.minPriceChange);
                                System.Windows.Forms.MessageBox.Show("委托价格必须是行情价格最小跳点的整数倍！");
                                this.textBox_JiaGe.Focus();
                                return false;
                            }
                            // Prices at or below 0 are refused unless the product type is KUAQI or
                            // "D".
                            if (stockInfo.productType != Constants.TRADE_HEYUE_TYPE_KUAQI)
                            {
                                if (stockInfo.productType != "D" && jiage <= 0)
                                {
                                    System.Windows.Forms.MessageBox.Show("委托价格必须大于0！");
                                    this.textBox_JiaGe.Focus();
                                    return false;
                                }
                            }
                            // For strategy contracts with the BIJIA price type, 0 is not allowed.
                            if (Utils.isStrategyContract(heyueInfo) && jiage == 0
                                && stockInfo.strategyInfo.priceType == Constants.PRICETYPE_BIJIA)
                            {
                                System.Windows.Forms.MessageBox.Show("比价策略的委托价格不能为0！");
                                this.textBox_JiaGe.Focus();
                                return false;
                            }

                            // In this panel the lower clause has no refrenceJiage != 0 guard. With
                            // a reference of 0, a price of 0 satisfies 0 <= 0 and still brings up
                            // the confirmation. Any non-zero price does not.
                            if (Math.Abs(jiage) >= Math.Abs(refrenceJiage) * 10 && refrenceJiage != 0 || Math.Abs(jiage * 10) <= Math.Abs(refrenceJiage))
                            {
                                MessageBoxResult loseRst = System.Windows.MessageBox.Show("您输入的委托价格超出行情" + refrenceJiageName + "的10倍，这样可能加大您的交易风险，您确认要这样吗？", "委托价格输入确认", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.Cancel);
                                
                                if (loseRst == MessageBoxResult.Cancel)
                                {
                                    this.textBox_JiaGe.Focus();
                                    return false;
                                }
                            }
                        }

                    }
                    // Korean exchange contracts refuse both stop types once the price has been
                    // checked.
                    if (comboBox_Price_Type.SelectionBoxItem.ToString().Equals("市价止损") || comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价止损"))
                    {
                        //不支持韩国市场
                        if ((this.comboBox_Heyue.SelectedItem as HeYueInfo).jiaoyisuo_code == "KRX")
                        {
                            System.Windows.Forms.MessageBox.Show("韩国市场目前不支持下市价止损单和限价止损单！");
                            return false;
                        }
                    }

                    //先检测触发价格是否为空
                    if (this.textBox_Condition_Price.Text.Trim().Equals(""))
                    {
                        // The trigger is required only for stop-market and stop-limit.
                        if (this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("市价止损") || this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价止损"))
                        {
                            System.Windows.Forms.MessageBox.Show("请输入触发价格！");
                            this.textBox_Condition_Price.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        if (this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("市价止损") || this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价止损"))
                        {
                            // The trigger is parsed only for stop types, so triggerJiage stays 0
                            // otherwise.
                            if (!decimal.TryParse(textBox_Condition_Price.Text.Trim(), out triggerJiage))
                            {
                                System.Windows.Forms.MessageBox.Show("触发价格必须是数字！");
                                this.textBox_Condition_Price.Focus();
                                return false;
                            }
                            // The trigger must also be a whole multiple of the shared tick.
                            if (triggerJiage % minPriceChange != 0)
                            {
                                errorMsgLog.log(LogLevel.IMPORTANT, "触发价格必须是行情价格最小跳点的整数倍.触发价格=" + triggerJiage + ";最小跳点=" + minPriceChange + ";行情价格=" + refrenceJiage + ";合约跳点=" + stockInfo.minPriceChange);
                                System.Windows.Forms.MessageBox.Show("触发价格必须是行情价格最小跳点的整数倍！");
                                this.textBox_Condition_Price.Focus();
                                return false;
                            }
                            // The trigger gets the same exemption for the KUAQI and "D" product
                            // types.
                            if (stockInfo.productType != Constants.TRADE_HEYUE_TYPE_KUAQI)
                            {
                                if (stockInfo.productType != "D" && triggerJiage <= 0)
                                {
                                    System.Windows.Forms.MessageBox.Show("触发价格必须大于0！");
                                    this.textBox_Condition_Price.Focus();
                                    return false;
                                }
                            }

                            // As in the other panel, this reference uses only the latest price and
                            // the matching side. When it stays 0, the direction rules below are
                            // skipped.
                            decimal tmpRefrenceJiage = 0;
                            tmpRefrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.currPrice));
                            string tmpRefrenceJiageName = "最新价";
                            if (tmpRefrenceJiage == 0)
                            {
                                if (buySale == Constants.TRADE_BUYSALE_BUY)
                                {
                                    tmpRefrenceJiageName = "卖价";
                                    tmpRefrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                                }
                                else
                                {
                                    tmpRefrenceJiageName = "买价";
                                    tmpRefrenceJiage = CybeRa.common.Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                                }
                            }

                            // Like the price band in this panel, the lower clause here has no zero
                            // guard, so a reference of 0 and a trigger of 0 ask for confirmation.
                            if (Math.Abs(triggerJiage) >= Math.Abs(refrenceJiage) * 10 && refrenceJiage != 0 || Math.Abs(triggerJiage * 10) <= Math.Abs(refrenceJiage))
                            {

                                // The message names refrenceJiageName, the source of the band
                                // reference, not the source of tmpRefrenceJiage.
                                MessageBoxResult loseRst = System.Windows.MessageBox.Show("您输入的触发价格超出行情" + refrenceJiageName + "的10倍，这样可能加大您的交易风险，您确认要这样吗？", "触发价格输入确认", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.Cancel);
                                
                                if (loseRst == MessageBoxResult.Cancel)
                                {
                                    this.textBox_Condition_Price.Focus();
                                    return false;
                                }
                            }

                            // Stop-limit buys need the trigger strictly above the market reference
                            // and the limit price at or above the trigger.
                            if (this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价止损"))
                            {
                                if (buySale == Constants.TRADE_BUYSALE_BUY)
                                {// 买单
                                    if (triggerJiage <= tmpRefrenceJiage && tmpRefrenceJiage != 0)
                                    {
                                        System.Windows.Forms.MessageBox.Show("触发价格必须大于行情" + tmpRefrenceJiageName + "！");
                                        this.textBox_Condition_Price.Focus();
                                        return false;
                                    }
                                    if (jiage < triggerJiage)
                                    {
                                        System.Windows.Forms.MessageBox.Show("委托价格必须大于等于触发价格！");
                                        this.textBox_JiaGe.Focus();
                                        return false;
                                    }
                                }
                                else
                                {//卖单
                                    // Stop-limit sells need the trigger strictly below the market
                                    // reference and the limit price at or below the trigger.
                                    if (triggerJiage >= tmpRefrenceJiage && tmpRefrenceJiage != 0)
                                    {
                                        System.Windows.Forms.MessageBox.Show("触发价格必须小于行情" + tmpRefrenceJiageName + "！");
                                        this.textBox_Condition_Price.Focus();
                                        return false;
                                    }
                                    if (jiage > triggerJiage)
                                    {
                                        System.Windows.Forms.MessageBox.Show("委托价格必须小于等于触发价格！");
                                        this.textBox_JiaGe.Focus();
                                        return false;
                                    }
                                }
                            }

                            // Stop-market orders check only the trigger's side of the market.
                            if (this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("市价止损"))
                            {
                                if (buySale == Constants.TRADE_BUYSALE_BUY)
                                {// 买单
                                    if (triggerJiage <= tmpRefrenceJiage && tmpRefrenceJiage != 0)
                                    {
                                        System.Windows.Forms.MessageBox.Show("触发价格必须大于行情" + tmpRefrenceJiageName + "！");
                                        this.textBox_Condition_Price.Focus();
                                        return false;
                                    }
                                }
                                else
                                {//卖单
                                    if (triggerJiage >= tmpRefrenceJiage && tmpRefrenceJiage != 0)
                                    {
                                        System.Windows.Forms.MessageBox.Show("触发价格必须小于行情" + tmpRefrenceJiageName + "！");
                                        this.textBox_Condition_Price.Focus();
                                        return false;
                                    }
                                }
                            }
                        }
                    }


                    //市价
                    if (this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("市价"))
                    {
                        // LME contracts refuse market orders here; the two stop types are refused
                        // in the checks that follow.
                        if ((this.comboBox_Heyue.SelectedItem as HeYueInfo).jiaoyisuo_code == "LME")
                        {
                            System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价单！");
                            this.comboBox_Price_Type.Focus();
                            return false;
                        }
                    }
                    //市价止损
                    if (this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("市价止损"))
                    {
                        if ((this.comboBox_Heyue.SelectedItem as HeYueInfo).jiaoyisuo_code == "LME")
                        {
                            System.Windows.Forms.MessageBox.Show("LME市场目前不支持下市价止损单！");
                            this.comboBox_Price_Type.Focus();
                            return false;
                        }
                    }
                    //限价止损
                    if (this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价止损"))
                    {
                        if ((this.comboBox_Heyue.SelectedItem as HeYueInfo).jiaoyisuo_code == "LME")
                        {
                            System.Windows.Forms.MessageBox.Show("LME市场目前不支持下限价止损单！");
                            this.comboBox_Price_Type.Focus();
                            return false;
                        }
                    }


                    //数量
                    if (this.textBox_ShuLiang.Text.Trim().Equals(""))
                    {
                        // Quantity may not be empty, whatever the order type.
                        System.Windows.Forms.MessageBox.Show("请输入委托数量！");
                        this.textBox_ShuLiang.Focus();
                        return false;
                    }
                    int shuLiang = 0;
                    // Out-of-range or non-integer text fails the parse and is reported as not an
                    // integer.
                    if (!int.TryParse(this.textBox_ShuLiang.Text, out shuLiang))
                    {
                        System.Windows.Forms.MessageBox.Show("委托数量必须是整数！");
                        this.textBox_ShuLiang.Focus();
                        return false;
                    }
                    // Zero and negative quantities are refused with separate messages.
                    if (shuLiang == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("委托数量不能为零！");
                        this.textBox_ShuLiang.Focus();
                        return false;
                    }
                    if (shuLiang < 0)
                    {
                        System.Windows.Forms.MessageBox.Show("委托数量不能为负数！");
                        this.textBox_ShuLiang.Focus();
                        return false;
                    }

                    // The display quantity is optional, but when given it must be at least 1 and
                    // strictly below the order quantity. With a quantity of 10, values 1 to 9 pass
                    // and 10 is refused.
                    if (!Utils.isNull(textBox_ShuLiang_MaxShow.Text.Trim()))
                    {
                        int maxShow = Utils.PaseInt(textBox_ShuLiang_MaxShow.Text.Trim());
                        if (maxShow <= 0 || maxShow >= Utils.PaseInt(textBox_ShuLiang.Text.Trim()))
                        {
                            System.Windows.Forms.MessageBox.Show("显示数量必须为大于0小于委托数量的整数！");
                            this.textBox_ShuLiang_MaxShow.Focus();
                            return false;
                        }
                    }
                    // The minimum quantity is optional, but when given it must be at least 1 and
                    // may equal the order quantity. With a quantity of 10, 10 passes and 11 is
                    // refused.
                    if (!Utils.isNull(textBox_ShuLiang_MinQty.Text.Trim()))
                    {
                        int minQty = Utils.PaseInt(textBox_ShuLiang_MinQty.Text.Trim());
                        if (minQty <= 0 || minQty > Utils.PaseInt(textBox_ShuLiang.Text.Trim()))
                        {
                            System.Windows.Forms.MessageBox.Show("最小成交量必须为大于0小于等于委托数量的整数！");
                            this.textBox_ShuLiang_MinQty.Focus();
                            return false;
                        }
                        // A minimum quantity is only accepted with validity index 2, which was
                        // mapped to "4" above. The range is checked first, so a bad value is
                        // reported before the validity requirement.
                        if (this.comboBox_Validate.SelectedIndex != 2)
                        {
                            System.Windows.Forms.MessageBox.Show("最小成交量有值时有效日期必须为IOC！");
                            this.comboBox_Validate.Focus();
                            return false;
                        }
                    }
         
                }

                //成交过滤
                if (!DoOrderFilter(getStockInfoByCode(heyueInfo.code)))
                {
                    return false;
                }
                // Reached only when every check of the chosen branch and the filter have passed.
                return flag;
            }
            catch(Exception e) {
                // The log line joins the failing method, message, stack trace and full text of the
                // exception before false is returned to the caller.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message+e.StackTrace+e.ToString(), "checkxiadandata");
                return false;
            }
        }
    }
}
