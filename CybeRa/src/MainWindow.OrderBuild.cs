/*
 * Builds, copies and sends order records for the main window's order entry. generateWeiTuoInfo
 * fills a WeiTuoInfo from the visible order panel's controls and a quote. cloneWeiTuoInfo,
 * changeWeiTuoToGuaDan and changeGuaDanToWeiTuo copy records field by field between WeiTuoInfo and
 * GuaDanInfo. The three do_ methods decide how a new order is sent: close quantities can be capped
 * and split, and when an auto-cancel flag is on, matching resting orders are converted and passed
 * to cancel_order while the new order is added to waitEndCancelOrderList. These methods share
 * autoCancelList, waitEndCancelOrderList, waitEndCancelFlag and lastAutoCancelTime with the
 * window, and each catches and logs its own exceptions.
 */
namespace CybeRa
{
    using Microsoft.Win32;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Media3D;
    using System.Windows.Threading;
    using CybeRa.common;

    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// Fills a new WeiTuoInfo from the chosen contract, the quote tmpInfo and the order panel
        /// controls, with type choosing the starting status and trade type. Fixed defaults come
        /// first, then the visible panel supplies contract, side, price and quantity, and display
        /// colours and user data come last. Any exception is logged and turns into an empty
        /// WeiTuoInfo, so callers never get null back.
        /// </summary>
        public WeiTuoInfo generateWeiTuoInfo(string type, StockInfo tmpInfo, string buySale)
        {
            try
            {
                WeiTuoInfo weituo = new WeiTuoInfo();
                // Order, local and system numbers start empty and the trigger fields start at "无"
                // or "0"; only the stop price types below replace triggerPrice.
                weituo.orderNo = "";
                weituo.triggerMethod = "无";
                weituo.triggerCondition = "无";
                weituo.triggerPrice = "0";
                weituo.triggerCancelFlag = "0";
                weituo.triggerCancelSeconds = "0";
                weituo.triggerReOrderFlag = "0";

                weituo.localNo = "";
                weituo.systemNo = "";

                // type is compared as an exact string. "xiadan" and "yingsun" both get
                // TRADE_STATUS_YIQINGQIU with a market trade type, "maidan" and "zidongdan" set
                // only their status, and "tiaojian" or any other value leaves status and tradeType
                // as WeiTuoInfo starts them. A null type throws here and ends in the catch.
                if (type.Equals("xiadan"))
                {
                    weituo.status = CybeRa.common.Constants.TRADE_STATUS_YIQINGQIU;
                    weituo.tradeType = CybeRa.common.Constants.TRADE_TRADETYPE_MARKET;
                }
                else if (type.Equals("maidan"))
                {
                    weituo.status = CybeRa.common.Constants.TRADE_STATUS_MAIDAN;
                }
                else if (type.Equals("zidongdan"))
                {
                    weituo.status = CybeRa.common.Constants.TRADE_STATUS_ZIDONGDAN;
                }
                else if (type.Equals("tiaojian"))
                {
                }
                else if (type.Equals("yingsun"))
                {
                    weituo.status = CybeRa.common.Constants.TRADE_STATUS_YIQINGQIU;
                    weituo.tradeType = CybeRa.common.Constants.TRADE_TRADETYPE_MARKET;
                }

                // cellFontColor is blue for every record built here, whatever the type.
                weituo.cellFontColor = System.Windows.Media.Brushes.Blue;

                // For "yingsun", code, side, price and quantity are blanked and no panel, quote
                // field or account lookup is read. buySale is "", so the side colour below turns
                // out green.
                if (type.Equals("yingsun"))
                {
                    weituo.code = "";
                    weituo.buySale = "";
                    weituo.tradePrice = "";
                    weituo.tradeNumber = "";
                }
                else
                {
                    HeYueInfo tmpHeYue = null;
                    // The second order panel is read whenever StackPanel_Order2 is visible, and
                    // the first panel otherwise. Both branches take the same steps but read
                    // different controls.
                    if (this.StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                    {
                        // The as cast yields null when nothing, or something that is not a
                        // HeYueInfo, is selected. The tmpHeYue.code read below then throws, and
                        // the method returns an empty WeiTuoInfo from the catch.
                        tmpHeYue = (comboBox_Heyue2.SelectedItem as HeYueInfo);

                        // The open/close text is taken only for contracts that isStrategyContract
                        // accepts and only while the combo is enabled; otherwise addReduce keeps
                        // its starting value.
                        if (CybeRa.common.Utils.isStrategyContract(tmpInfo) && comboBox_KaiPing2.IsEnabled)
                        {
                            weituo.addReduce = this.comboBox_KaiPing2.Text;
                        }

                        // Contract fields come from the selected contract first. When tmpInfo is
                        // present, currency, exchange name and name are overwritten from it below,
                        // so the quote's values win. jiaoyisuo_code is taken only from the
                        // contract.
                        weituo.code = CybeRa.common.Utils.nvl(tmpHeYue.code);
                        weituo.name = CybeRa.common.Utils.nvl(tmpHeYue.name);
                        weituo.buySale = CybeRa.common.Utils.nvl(this.textBox_MaiMai2.Text.Trim());
                        weituo.currencyNo = tmpHeYue.currencyNo;
                        weituo.currencyName = tmpHeYue.currencyName;
                        weituo.tradeAddress = tmpHeYue.jiaoyisuo_name;
                        weituo.jiaoyisuo_code = tmpHeYue.jiaoyisuo_code;

                        if (tmpInfo != null)
                        {
                            // The default "0" trigger price is formatted with tmpInfo.dotLength,
                            // so it is formatted the same way as the prices even for types that
                            // have no trigger.
                            weituo.triggerPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(weituo.triggerPrice, tmpInfo.dotLength);

                            // The selected price type text picks a priceType code: "市价" is 2, "限价"
                            // 1, "限价止损" 3, "市价止损" 4 and, on this panel only, "冰山单" 5. Text that
                            // matches none of these leaves priceType and tradePrice unset, and
                            // orderType is then derived from the unset value.
                            if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("市价"))
                            {
                                weituo.priceType = "2";
                                // A market order takes its price from the opposite side of the
                                // quote: a buy uses salePrice, and any other side uses buyPrice.
                                // The chosen price is then formatted with dotLength.
                                if (weituo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                                {
                                    weituo.tradePrice = tmpInfo.salePrice;
                                }
                                else
                                {
                                    weituo.tradePrice = tmpInfo.buyPrice;
                                }
                                weituo.tradePrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(weituo.tradePrice, tmpInfo.dotLength);
                            }
                            else if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价"))
                            {
                                weituo.priceType = "1";
                                // Limit-style types take the typed price text, trimmed and
                                // formatted with dotLength, instead of a quote price.
                                weituo.tradePrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(this.textBox_JiaGe2.Text.Trim(), tmpInfo.dotLength);
                            }
                            else if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("冰山单"))
                            {
                                weituo.priceType = "5";
                                weituo.tradePrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(this.textBox_JiaGe2.Text.Trim(), tmpInfo.dotLength);
                            }                            
                            else if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("限价止损"))
                            {
                                weituo.priceType = "3";
                                weituo.tradePrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(this.textBox_JiaGe2.Text.Trim(), tmpInfo.dotLength);
                                // The stop-limit type also reads the condition price box into
                                // triggerPrice, replacing the formatted "0".
                                weituo.triggerPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(this.textBox_Condition_Price2.Text.Trim(), tmpInfo.dotLength);
                            }
                            else if (this.comboBox_Price_Type2.SelectionBoxItem.ToString().Equals("市价止损"))
                            {
                                weituo.priceType = "4";
                                // The market-stop type combines the opposite-side quote price with
                                // a trigger price from the condition box.
                                if (weituo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                                {
                                    weituo.tradePrice = tmpInfo.salePrice;
                                }
                                else
                                {
                                    weituo.tradePrice = tmpInfo.buyPrice;
                                }
                                weituo.tradePrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(weituo.tradePrice, tmpInfo.dotLength);
                                weituo.triggerPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(this.textBox_Condition_Price2.Text.Trim(), tmpInfo.dotLength);
                            }                                                                                                                                  

                            // orderType is derived from priceType, so it follows whichever branch
                            // matched above.
                            weituo.orderType = CybeRa.common.Utils.getOrderTypeByCd(weituo.priceType);
                            weituo.currencyNo = tmpInfo.currencyNo;
                            weituo.currencyName = tmpInfo.currencyName;
                            weituo.tradeAddress = tmpInfo.jiaoyisuo_name;
                            weituo.name = CybeRa.common.Utils.nvl(tmpInfo.name);
                        }                      

                        // The quantity text is parsed with PaseInt and turned back into a string,
                        // so the parsed number is stored rather than the raw text.
                        weituo.tradeNumber = CybeRa.common.Utils.PaseInt(this.textBox_ShuLiang2.Text.Trim()).ToString();
                        weituo.validDate = this.comboBox_Validate2.SelectionBoxItem.ToString();
                    }
                    else
                    {
                        // The first panel repeats the second panel's steps without the "冰山单" type,
                        // and it also reads MaxShow and MinQty.
                        tmpHeYue = (this.comboBox_Heyue.SelectedItem as HeYueInfo);

                        if (CybeRa.common.Utils.isStrategyContract(tmpInfo) && this.comboBox_KaiPing.IsEnabled)
                        {
                            weituo.addReduce = this.comboBox_KaiPing.Text;
                        }

                        weituo.code = CybeRa.common.Utils.nvl(tmpHeYue.code);
                        weituo.name = CybeRa.common.Utils.nvl(tmpHeYue.name);
                        weituo.buySale = CybeRa.common.Utils.nvl(this.textBox_MaiMai.Text.Trim());
                        weituo.currencyNo = tmpHeYue.currencyNo;
                        weituo.currencyName = tmpHeYue.currencyName;
                        weituo.tradeAddress = tmpHeYue.jiaoyisuo_name;
                        weituo.jiaoyisuo_code = tmpHeYue.jiaoyisuo_code;
                        
                        if (tmpInfo != null)
                        {
                            weituo.triggerPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(weituo.triggerPrice, tmpInfo.dotLength);

                            // Same price type mapping and quote-side rule as the second panel,
                            // with codes 1 to 4 only.
                            if (this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("市价"))
                            {
                                weituo.priceType = "2";
                                if (weituo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                                {
                                    weituo.tradePrice = tmpInfo.salePrice;
                                }
                                else
                                {
                                    weituo.tradePrice = tmpInfo.buyPrice;
                                }
                                weituo.tradePrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(weituo.tradePrice, tmpInfo.dotLength);
                            }
                            else if (this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价"))
                            {
                                weituo.priceType = "1";
                                weituo.tradePrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(this.textBox_JiaGe.Text.Trim(), tmpInfo.dotLength);
                            }
                            else if (this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("限价止损"))
                            {
                                weituo.priceType = "3";
                                weituo.tradePrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(this.textBox_JiaGe.Text.Trim(), tmpInfo.dotLength);
                                weituo.triggerPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(this.textBox_Condition_Price.Text.Trim(), tmpInfo.dotLength);
                            }
                            else if (this.comboBox_Price_Type.SelectionBoxItem.ToString().Equals("市价止损"))
                            {
                                weituo.priceType = "4";
                                if (weituo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                                {
                                    weituo.tradePrice = tmpInfo.salePrice;
                                }
                                else
                                {
                                    weituo.tradePrice = tmpInfo.buyPrice;
                                }
                                weituo.tradePrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(weituo.tradePrice, tmpInfo.dotLength);
                                weituo.triggerPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(this.textBox_Condition_Price.Text.Trim(), tmpInfo.dotLength);
                            }

                            weituo.orderType = CybeRa.common.Utils.getOrderTypeByCd(weituo.priceType);
                            weituo.currencyNo = tmpInfo.currencyNo;
                            weituo.currencyName = tmpInfo.currencyName;
                            weituo.tradeAddress = tmpInfo.jiaoyisuo_name;
                            weituo.name = CybeRa.common.Utils.nvl(tmpInfo.name);
                        }

                        weituo.tradeNumber = CybeRa.common.Utils.PaseInt(this.textBox_ShuLiang.Text.Trim()).ToString();
                        // MaxShow and MinQty are stored as trimmed text, without parsing or
                        // formatting, and only when the first panel is used.
                        weituo.MaxShow = this.textBox_ShuLiang_MaxShow.Text.Trim();
                        weituo.MinQty = this.textBox_ShuLiang_MinQty.Text.Trim();
                        weituo.validDate = this.comboBox_Validate.SelectionBoxItem.ToString();
                    }

                    // The account is the first login entry whose FCurrencyNo equals the order's
                    // currency, read after any overwrite from tmpInfo. With no match, accountNo
                    // keeps its starting value.
                    CommonClassLib.LoginResponseInfo tmpResponse = loginInfoList.FirstOrDefault(p => p.FCurrencyNo == weituo.currencyNo);
                    if (tmpResponse != null)
                    {
                        weituo.accountNo = tmpResponse.accountNo;
                    }
                }

                // The side colour is red for a buy and green for anything else, including the
                // empty side set for "yingsun".
                if (weituo.buySale.Equals(CybeRa.common.Constants.TRADE_BUYSALE_BUY))
                {
                    weituo.cellFontColor2 = System.Windows.Media.Brushes.Red;
                }
                else
                {
                    weituo.cellFontColor2 = System.Windows.Media.Brushes.Green;
                }

                // okNumber has just been set to "0", so the check below takes its first branch and
                // cellFontColor4 gets other_brush_font_data.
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
                // okAdvPrice is "0" formatted by the dealer formatter with the quote's dotLength,
                // and this line runs on every path. shouxufei below uses the window's moneyDotLen
                // instead.
                weituo.okAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLenForDealer("0", tmpInfo.dotLength);
                // toubao comes from xiadanInfo's Normal_WeiTuo_Type and xiadanUser from
                // currentUser. The cancel user and time start empty and both stop prices start at
                // "0".
                weituo.toubao = this.xiadanInfo.Normal_WeiTuo_Type;
                weituo.reduceType = "";
                weituo.xiadanUser = this.currentUser;
                weituo.chedanUser = "";
                weituo.chedanTime = "";
                weituo.stopAddPrice = "0";
                weituo.stopReducePrice = "0";
                weituo.shouxufei = CybeRa.common.Utils.getFormatMoney_DotLenOld("0", this.moneyDotLen);

                // Header and data colours are the window's shared brush fields, so the same brush
                // objects are assigned to every record built here.
                weituo.headerFontColor = other_brush_font_header;
                weituo.headerBackColor = other_brush_back_header;
                weituo.dataFontColor = other_brush_font_data;
                weituo.dataBackColor = other_brush_back_data;

                return weituo;
            }
            catch (Exception ex)
            {
                // The log text joins TargetSite, Message, StackTrace and ToString(), and the fresh
                // WeiTuoInfo keeps the result non-null.
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "generateweituoinfo");
                return new CybeRa.WeiTuoInfo();
            }
        }

        /// <summary>
        /// Copies a WeiTuoInfo into a new GuaDanInfo one field at a time; reference fields such as
        /// the brushes are assigned, not duplicated. Unlike cloneWeiTuoInfo, the trigger cancel and
        /// re-order fields and shouxufei are not carried over, and restNumber is computed rather
        /// than copied.
        /// </summary>
        private GuaDanInfo changeWeiTuoToGuaDan(WeiTuoInfo weituo)
        {
            try
            {
                GuaDanInfo tmpInfo = new GuaDanInfo();
                tmpInfo.accountNo = weituo.accountNo;
                tmpInfo.addReduce = weituo.addReduce;
                tmpInfo.currencyNo = weituo.currencyNo;
                tmpInfo.currencyName = weituo.currencyName;
                tmpInfo.buySale = weituo.buySale;
                tmpInfo.cellFontColor = weituo.cellFontColor;
                tmpInfo.cellFontColor2 = weituo.cellFontColor2;
                tmpInfo.cellFontColor3 = weituo.cellFontColor3;
                tmpInfo.cellFontColor4 = weituo.cellFontColor4;
                tmpInfo.code = weituo.code;
                tmpInfo.name = weituo.name;
                tmpInfo.code2 = weituo.code2;
                tmpInfo.date = weituo.date;
                tmpInfo.dataBackColor = weituo.dataBackColor;
                tmpInfo.dataFontColor = weituo.dataFontColor;
                tmpInfo.headerBackColor = weituo.headerBackColor;
                tmpInfo.headerFontColor = weituo.headerFontColor;
                tmpInfo.localNo = weituo.localNo;
                tmpInfo.menberNo = weituo.menberNo;
                tmpInfo.responseInfo = weituo.responseInfo;
                // restNumber is the unfilled quantity: tradeNumber minus okNumber, both parsed
                // with PaseInt. For tradeNumber "10" and okNumber "3" it is "7".
                tmpInfo.restNumber = (CybeRa.common.Utils.PaseInt(weituo.tradeNumber) - CybeRa.common.Utils.PaseInt(weituo.okNumber)).ToString();
                tmpInfo.stopAddPrice = weituo.stopAddPrice;
                tmpInfo.stopReducePrice = weituo.stopReducePrice;
                tmpInfo.submitTime = weituo.submitTime;
                tmpInfo.systemNo = weituo.systemNo;
                tmpInfo.toubao = weituo.toubao;
                tmpInfo.tradeAccountNo = weituo.tradeAccountNo;
                tmpInfo.tradeAddress = weituo.tradeAddress;
                tmpInfo.jiaoyisuo_code = weituo.jiaoyisuo_code;
                tmpInfo.validDate = weituo.validDate;
                tmpInfo.xiadanUser = weituo.xiadanUser;
                tmpInfo.xiweiNo = weituo.xiweiNo;
                tmpInfo.okAdvPrice = weituo.okAdvPrice;
                tmpInfo.okNumber = weituo.okNumber;
                tmpInfo.orderNo = weituo.orderNo;
                tmpInfo.orderType = weituo.orderType;
                tmpInfo.priceType = weituo.priceType;
                tmpInfo.reduceType = weituo.reduceType;
                tmpInfo.status = weituo.status;
                tmpInfo.time = weituo.time;
                tmpInfo.tradeNumber = weituo.tradeNumber;
                tmpInfo.tradePrice = weituo.tradePrice;
                tmpInfo.tradeType = weituo.tradeType;
                tmpInfo.triggerCondition = weituo.triggerCondition;
                tmpInfo.triggerMethod = weituo.triggerMethod;
                tmpInfo.triggerPrice = weituo.triggerPrice;

                tmpInfo.branchCd = weituo.branchCd;
                tmpInfo.conditionPrice = weituo.conditionPrice;
                tmpInfo.conditionType = weituo.conditionType;
                tmpInfo.errorCd = weituo.errorCd;
                tmpInfo.fillType = weituo.fillType;
                tmpInfo.ipAddress = weituo.ipAddress;
                tmpInfo.numbers = weituo.numbers;
                tmpInfo.originalPrice = weituo.originalPrice;
                tmpInfo.userId = weituo.userId;

                tmpInfo.restNumber = (CybeRa.common.Utils.PaseInt(weituo.tradeNumber) - CybeRa.common.Utils.PaseInt(weituo.okNumber)).ToString();

                tmpInfo.yingsunNo = weituo.yingsunNo;
                tmpInfo.strategyId = weituo.strategyId;
                
                return tmpInfo;
            }
            catch (Exception ex)
            {
                // On any exception the error is logged and an empty GuaDanInfo is returned instead
                // of null.
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "changeweituotoguadan");
                return new CybeRa.GuaDanInfo();
            }
        }

        /// <summary>
        /// Makes a field-by-field copy of a WeiTuoInfo, including the trigger cancel and re-order
        /// flags, shouxufei and priceType. Fields are assigned directly, so brush objects and other
        /// references are shared with the source. MaxShow and MinQty, which generateWeiTuoInfo may
        /// set, are not copied. A null argument throws at the first read, and the catch returns an
        /// empty WeiTuoInfo.
        /// </summary>
        public WeiTuoInfo cloneWeiTuoInfo(WeiTuoInfo weituo)
        {
            try
            {
                WeiTuoInfo tmpInfo = new WeiTuoInfo();
                tmpInfo.accountNo = weituo.accountNo;
                tmpInfo.addReduce = weituo.addReduce;
                tmpInfo.currencyNo = weituo.currencyNo;
                tmpInfo.currencyName = weituo.currencyName;
                tmpInfo.buySale = weituo.buySale;
                tmpInfo.cellFontColor = weituo.cellFontColor;
                tmpInfo.cellFontColor2 = weituo.cellFontColor2;
                tmpInfo.cellFontColor3 = weituo.cellFontColor3;
                tmpInfo.cellFontColor4 = weituo.cellFontColor4;
                tmpInfo.code = weituo.code;
                tmpInfo.name = weituo.name;
                tmpInfo.code2 = weituo.code2;
                tmpInfo.date = weituo.date;
                tmpInfo.dataBackColor = weituo.dataBackColor;
                tmpInfo.dataFontColor = weituo.dataFontColor;
                tmpInfo.headerBackColor = weituo.headerBackColor;
                tmpInfo.headerFontColor = weituo.headerFontColor;
                tmpInfo.localNo = weituo.localNo;
                tmpInfo.menberNo = weituo.menberNo;
                tmpInfo.responseInfo = weituo.responseInfo;
                tmpInfo.stopAddPrice = weituo.stopAddPrice;
                tmpInfo.stopReducePrice = weituo.stopReducePrice;
                tmpInfo.submitTime = weituo.submitTime;
                tmpInfo.systemNo = weituo.systemNo;
                tmpInfo.toubao = weituo.toubao;
                tmpInfo.tradeAccountNo = weituo.tradeAccountNo;
                tmpInfo.tradeAddress = weituo.tradeAddress;
                tmpInfo.jiaoyisuo_code = weituo.jiaoyisuo_code;
                tmpInfo.validDate = weituo.validDate;
                tmpInfo.xiadanUser = weituo.xiadanUser;
                tmpInfo.xiweiNo = weituo.xiweiNo;
                tmpInfo.okAdvPrice = weituo.okAdvPrice;
                tmpInfo.okNumber = weituo.okNumber;
                tmpInfo.orderNo = weituo.orderNo;
                tmpInfo.orderType = weituo.orderType;
                tmpInfo.reduceType = weituo.reduceType;
                tmpInfo.status = weituo.status;
                tmpInfo.time = weituo.time;
                tmpInfo.tradeNumber = weituo.tradeNumber;
                tmpInfo.tradePrice = weituo.tradePrice;
                tmpInfo.tradeType = weituo.tradeType;
                tmpInfo.triggerCondition = weituo.triggerCondition;
                tmpInfo.triggerMethod = weituo.triggerMethod;
                tmpInfo.triggerPrice = weituo.triggerPrice;
                tmpInfo.triggerCancelFlag = weituo.triggerCancelFlag;
                tmpInfo.triggerCancelSeconds = weituo.triggerCancelSeconds;
                tmpInfo.triggerReOrderFlag = weituo.triggerReOrderFlag;

                tmpInfo.branchCd = weituo.branchCd;
                tmpInfo.conditionPrice = weituo.conditionPrice;
                tmpInfo.conditionType = weituo.conditionType;
                tmpInfo.errorCd = weituo.errorCd;
                tmpInfo.fillType = weituo.fillType;
                tmpInfo.ipAddress = weituo.ipAddress;
                tmpInfo.numbers = weituo.numbers;
                tmpInfo.originalPrice = weituo.originalPrice;
                tmpInfo.userId = weituo.userId;

                tmpInfo.shouxufei = weituo.shouxufei;
                tmpInfo.priceType = weituo.priceType;
                
                tmpInfo.yingsunNo = weituo.yingsunNo;
                tmpInfo.strategyId = weituo.strategyId;
               
                return tmpInfo;
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "cloneweituoinfo");
                return new CybeRa.WeiTuoInfo();
            }
        }

        /// <summary>
        /// Copies a GuaDanInfo's fields into a new WeiTuoInfo, the reverse of changeWeiTuoToGuaDan.
        /// This lets a resting order be passed to code that takes WeiTuoInfo, such as cancel_order
        /// in the auto-cancel methods below. restNumber has no counterpart here, and the trigger
        /// cancel, re-order and shouxufei fields keep whatever a new WeiTuoInfo starts with.
        /// </summary>
        private WeiTuoInfo changeGuaDanToWeiTuo(GuaDanInfo weituo)
        {
            try
            {
                WeiTuoInfo tmpInfo = new WeiTuoInfo();
                tmpInfo.accountNo = weituo.accountNo;
                tmpInfo.addReduce = weituo.addReduce;
                tmpInfo.currencyNo = weituo.currencyNo;
                tmpInfo.currencyName = weituo.currencyName;
                tmpInfo.buySale = weituo.buySale;
                tmpInfo.cellFontColor = weituo.cellFontColor;
                tmpInfo.cellFontColor2 = weituo.cellFontColor2;
                tmpInfo.cellFontColor3 = weituo.cellFontColor3;
                tmpInfo.cellFontColor4 = weituo.cellFontColor4;
                tmpInfo.code = weituo.code;
                tmpInfo.name = weituo.name;
                tmpInfo.code2 = weituo.code2;
                tmpInfo.date = weituo.date;
                tmpInfo.dataBackColor = weituo.dataBackColor;
                tmpInfo.dataFontColor = weituo.dataFontColor;
                tmpInfo.headerBackColor = weituo.headerBackColor;
                tmpInfo.headerFontColor = weituo.headerFontColor;
                tmpInfo.localNo = weituo.localNo;
                tmpInfo.menberNo = weituo.menberNo;
                tmpInfo.responseInfo = weituo.responseInfo;
                tmpInfo.stopAddPrice = weituo.stopAddPrice;
                tmpInfo.stopReducePrice = weituo.stopReducePrice;
                tmpInfo.submitTime = weituo.submitTime;
                tmpInfo.systemNo = weituo.systemNo;
                tmpInfo.toubao = weituo.toubao;
                tmpInfo.tradeAccountNo = weituo.tradeAccountNo;
                tmpInfo.tradeAddress = weituo.tradeAddress;
                tmpInfo.jiaoyisuo_code = weituo.jiaoyisuo_code;
                tmpInfo.validDate = weituo.validDate;
                tmpInfo.xiadanUser = weituo.xiadanUser;
                tmpInfo.xiweiNo = weituo.xiweiNo;
                tmpInfo.okAdvPrice = weituo.okAdvPrice;
                tmpInfo.okNumber = weituo.okNumber;
                tmpInfo.orderNo = weituo.orderNo;
                tmpInfo.orderType = weituo.orderType;
                tmpInfo.priceType = weituo.priceType;
                tmpInfo.reduceType = weituo.reduceType;
                tmpInfo.status = weituo.status;
                tmpInfo.time = weituo.time;
                tmpInfo.tradeNumber = weituo.tradeNumber;
                tmpInfo.tradePrice = weituo.tradePrice;
                tmpInfo.tradeType = weituo.tradeType;
                tmpInfo.triggerCondition = weituo.triggerCondition;
                tmpInfo.triggerMethod = weituo.triggerMethod;
                tmpInfo.triggerPrice = weituo.triggerPrice;

                tmpInfo.branchCd = weituo.branchCd;
                tmpInfo.conditionPrice = weituo.conditionPrice;
                tmpInfo.conditionType = weituo.conditionType;
                tmpInfo.errorCd = weituo.errorCd;
                tmpInfo.fillType = weituo.fillType;
                tmpInfo.ipAddress = weituo.ipAddress;
                tmpInfo.numbers = weituo.numbers;
                tmpInfo.originalPrice = weituo.originalPrice;
                tmpInfo.userId = weituo.userId;

                tmpInfo.yingsunNo = weituo.yingsunNo;
                tmpInfo.strategyId = weituo.strategyId;
                
                return tmpInfo;
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "changeguadantoweituo");
                return new CybeRa.WeiTuoInfo();
            }
        }

        /// <summary>
        /// Acts only when the close auto-cancel flag is on and the order is a close order in
        /// TRADE_STATUS_YIQINGQIU; otherwise it does nothing. It collects resting orders in
        /// TRADE_STATUS_YIPAIDUI or TRADE_STATUS_BUFEN that have the same side, code and exchange.
        /// If autoCancelList then holds any entries, it cancels them and queues the new order
        /// instead of sending it. If the list is empty, it fits the quantity to canPingCangNum and
        /// sends the order through do_XiaDan.
        /// </summary>
        private void do_PingCang_Auto_Cancel(WeiTuoInfo weituo, StockInfo stockInfo, int canPingCangNum, bool isQuick, int quickOrderFailReason)
        {
            try
            {
                if (this.xiadanInfo.Normal_PingCang_Auto_Cancel_Flag.Equals(CybeRa.common.Constants.FLAG_ON))
                {
                    // The status must equal TRADE_STATUS_YIQINGQIU, which generateWeiTuoInfo sets
                    // for "xiadan" and "yingsun".
                    if (weituo.addReduce.Equals(CybeRa.common.Constants.TRADE_KAIPING_PINGCANG) && weituo.status.Equals(CybeRa.common.Constants.TRADE_STATUS_YIQINGQIU))
                    {
                        bool needPingCangAutoCancel = true;
                        if (needPingCangAutoCancel)
                        {
                            // Walks GuaDanDataList from its end. The index check skips any
                            // position that lies past the end if the list has shrunk since the
                            // loop started.
                            for (int i = GuaDanDataList.Count - 1; i >= 0; i--)
                            {
                                if (i > GuaDanDataList.Count - 1)
                                {
                                    continue;
                                }

                                if (GuaDanDataList[i].status.Equals(CybeRa.common.Constants.TRADE_STATUS_YIPAIDUI) || GuaDanDataList[i].status.Equals(CybeRa.common.Constants.TRADE_STATUS_BUFEN))
                                {
                                    // A match needs the same side, code and exchange code; price
                                    // and open/close are not compared, so every matching resting
                                    // order is collected.
                                    if (GuaDanDataList[i].buySale.Equals(weituo.buySale) && GuaDanDataList[i].code.Equals(weituo.code) && GuaDanDataList[i].jiaoyisuo_code.Equals(weituo.jiaoyisuo_code))
                                    {
                                        // Each match is converted to a new WeiTuoInfo and added to
                                        // autoCancelList while holding its lock; the count check
                                        // and cancel loop below read this same list.
                                        WeiTuoInfo tmpInfo = changeGuaDanToWeiTuo(GuaDanDataList[i]);

                                        lock (autoCancelList)
                                        {
                                            autoCancelList.Add(tmpInfo);
                                        }
                                    }
                                }
                            }

                            // The count includes every entry in autoCancelList, not only those
                            // added just above, because this method does not clear the list.
                            if (autoCancelList.Count > 0)
                            {
                                this.errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "平仓自动撤单开始！撤单数=" + autoCancelList.Count);

                                // Before any cancel is sent, lastAutoCancelTime is set to the
                                // current tick count as a TimeSpan and waitEndCancelFlag is set to
                                // true.
                                lastAutoCancelTime = new TimeSpan(DateTime.Now.Ticks);
                                waitEndCancelFlag = true;

                                // Cancels are sent from the last entry to the first, each with the
                                // caller's isQuick value.
                                for (int i = autoCancelList.Count - 1; i >= 0; i--)
                                {
                                    cancel_order(autoCancelList[i], isQuick);
                                }

                                // The new order is not sent here; it is added to
                                // waitEndCancelOrderList while holding that list's lock.
                                lock (waitEndCancelOrderList)
                                {
                                    waitEndCancelOrderList.Add(weituo);
                                }
                            }
                            else
                            {
                                // With nothing to cancel, a positive canPingCangNum limits the
                                // quantity. Under the FENBI method only larger quantities are cut:
                                // tradeNumber "5" with canPingCangNum 3 gives "3", while "2" stays
                                // "2". Under any other method tradeNumber is set to canPingCangNum
                                // outright, so "2" becomes "3". Zero or a negative value leaves
                                // the quantity unchanged.
                                if (canPingCangNum > 0)
                                {
                                    if (xiadanInfo.quick_PingCang_Method.Equals(CybeRa.common.Constants.TRADE_QUICK_PINGCANG_METHOD_FENBI))
                                    {
                                        if (CybeRa.common.Utils.PaseInt(weituo.tradeNumber) > canPingCangNum)
                                        {
                                            weituo.tradeNumber = canPingCangNum.ToString();
                                        }
                                    }
                                    else
                                    {
                                        weituo.tradeNumber = canPingCangNum.ToString();
                                    }
                                }
                                // do_XiaDan is called with true in the isQuick position, not the
                                // caller's value, and false as the fourth argument.
                                do_XiaDan(weituo, stockInfo, true, false, quickOrderFailReason);
                            }
                        }
                        else
                        {
                            // Same quantity fitting and do_XiaDan call as in the branch above.
                            if (canPingCangNum > 0)
                            {
                                if (xiadanInfo.quick_PingCang_Method.Equals(CybeRa.common.Constants.TRADE_QUICK_PINGCANG_METHOD_FENBI))
                                {
                                    if (CybeRa.common.Utils.PaseInt(weituo.tradeNumber) > canPingCangNum)
                                    {
                                        weituo.tradeNumber = canPingCangNum.ToString();
                                    }
                                }
                                else
                                {
                                    weituo.tradeNumber = canPingCangNum.ToString();
                                }
                            }
                            do_XiaDan(weituo, stockInfo, true, false, quickOrderFailReason);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown; any cancels or orders sent before the
                // failure stay sent.
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "do_pingcang_auto_cancel");
            }
        }

        /// <summary>
        /// Follows the same cancel-then-queue flow as the close version, but for open orders when
        /// the open auto-cancel flag is on. Cancelling is needed only when calMaxOrderNumber, given
        /// exchange, code, side and price, returns less than the requested quantity. For example,
        /// with a maximum of 4, tradeNumber "6" triggers cancels of matching resting orders, while
        /// "4" is sent as it is. This path never changes the quantity.
        /// </summary>
        private void do_KaiMan_Auto_Cancel(WeiTuoInfo weituo, StockInfo stockInfo, bool isQuick, int quickOrderFailReason)
        {
            try
            {
                if (xiadanInfo.Normal_KaiMan_Auto_Cancel_Flag.Equals(CybeRa.common.Constants.FLAG_ON))
                {
                    if (weituo.addReduce.Equals(CybeRa.common.Constants.TRADE_KAIPING_KAICANG) && weituo.status.Equals(CybeRa.common.Constants.TRADE_STATUS_YIQINGQIU))
                    {
                        bool needKaiManAutoCancel = false;

                        long maxOrderNumber = calMaxOrderNumber(weituo.jiaoyisuo_code, weituo.code, weituo.buySale, weituo.tradePrice);
                        if (maxOrderNumber < CybeRa.common.Utils.PaseInt(weituo.tradeNumber))
                        {
                            needKaiManAutoCancel = true;
                        }

                        // If no matching resting order is found, the order is still sent at its
                        // full requested quantity.
                        if (needKaiManAutoCancel)
                        {
                            for (int i = GuaDanDataList.Count - 1; i >= 0; i--)
                            {
                                if (i > GuaDanDataList.Count - 1)
                                {
                                    continue;
                                }

                                if (GuaDanDataList[i].status.Equals(CybeRa.common.Constants.TRADE_STATUS_YIPAIDUI) || GuaDanDataList[i].status.Equals(CybeRa.common.Constants.TRADE_STATUS_BUFEN))
                                {
                                    if (GuaDanDataList[i].buySale.Equals(weituo.buySale) && GuaDanDataList[i].code.Equals(weituo.code) && GuaDanDataList[i].jiaoyisuo_code.Equals(weituo.jiaoyisuo_code))
                                    {
                                        WeiTuoInfo tmpInfo = changeGuaDanToWeiTuo(GuaDanDataList[i]);

                                        lock (autoCancelList)
                                        {
                                            autoCancelList.Add(tmpInfo);
                                        }
                                    }
                                }
                            }

                            if (autoCancelList.Count > 0)
                            {
                                this.errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "开满自动撤单开始！撤单数=" + autoCancelList.Count);
                                lastAutoCancelTime = new TimeSpan(DateTime.Now.Ticks);
                                waitEndCancelFlag = true;
                                                                
                                for (int i = autoCancelList.Count - 1; i >= 0; i--)
                                {
                                    cancel_order(autoCancelList[i], isQuick);
                                }

                                lock (waitEndCancelOrderList)
                                {
                                    waitEndCancelOrderList.Add(weituo);
                                }
                            }
                            else
                            {
                                // With nothing to cancel, the order goes to do_XiaDan with true in
                                // the isQuick position, as in the close version.
                                do_XiaDan(weituo, stockInfo, true, false, quickOrderFailReason);
                            }
                        }
                        else
                        {
                            // When the maximum covers the request, the order goes to do_XiaDan
                            // unchanged.
                            do_XiaDan(weituo, stockInfo, true, false, quickOrderFailReason);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged under the method's tag and not rethrown.
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "di_kaiman_auto_cancel");
            }
        }
        
        /// <summary>
        /// Entry point for sending a close order; if addReduce is not TRADE_KAIPING_PINGCANG,
        /// nothing is done. With the close auto-cancel flag on, it hands everything to
        /// do_PingCang_Auto_Cancel. Otherwise it caps the quantity at the held amount from
        /// calContractHoldNumber. For quick orders in TRADE_STATUS_YIQINGQIU under the FENBI
        /// method, it then splits the quantity into chunks of the contract's default quantity,
        /// sending each chunk through do_XiaDan.
        /// </summary>
        private void do_XiaDan_PingCang(WeiTuoInfo weituo, StockInfo stockInfo, int canPingCangNum, bool isQuick, int quickOrderFailReason)
        {
            try
            {
                if (weituo.addReduce.Equals(CybeRa.common.Constants.TRADE_KAIPING_PINGCANG))
                {
                    if (this.xiadanInfo.Normal_PingCang_Auto_Cancel_Flag.Equals(CybeRa.common.Constants.FLAG_ON))
                    {
                        do_PingCang_Auto_Cancel(weituo, stockInfo, canPingCangNum, isQuick, quickOrderFailReason);
                    }
                    else
                    {
                        int canPingCangAll = 0;
                        int canPingCangTouBao = 0;

                        // calContractHoldNumber fills two counts through out parameters for this
                        // exchange and code. A buy is capped by canPingCangAll, and any other side
                        // by canPingCangTouBao.
                        calContractHoldNumber(weituo.jiaoyisuo_code, weituo.code, out canPingCangAll, out canPingCangTouBao);

                        bool needAutoFitPingCang = false;
                        if (xiadanInfo.Normal_Auto_Fit_PingCang_Flag.Equals(CybeRa.common.Constants.FLAG_ON))
                        {
                            needAutoFitPingCang = true;
                        }

                        int tradeNumber = CybeRa.common.Utils.PaseInt(weituo.tradeNumber);
                        int theNumber = 0;

                        if (weituo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                        {
                            theNumber = canPingCangAll;
                        }
                        else
                        {
                            theNumber = canPingCangTouBao;
                        }

                        // If the held count is smaller, both the local tradeNumber and
                        // weituo.tradeNumber are lowered to it: 5 requested with 3 held becomes
                        // "3". A held count of 0 makes the quantity "0", and the order is still
                        // passed on.
                        if (theNumber < tradeNumber)
                        {
                            tradeNumber = theNumber;
                            weituo.tradeNumber = theNumber.ToString();
                        }

                        if (isQuick && weituo.status.Equals(CybeRa.common.Constants.TRADE_STATUS_YIQINGQIU))
                        {
                            if (xiadanInfo.quick_PingCang_Method.Equals(CybeRa.common.Constants.TRADE_QUICK_PINGCANG_METHOD_FENBI))
                            {
                                // maxOrder is the default quantity for this code, quick flag and
                                // open/close value, parsed with PaseInt.
                                int maxOrder = CybeRa.common.Utils.PaseInt(getHeYueDefaultQuantity(weituo.code, isQuick, weituo.addReduce));
                                if (maxOrder < tradeNumber)
                                {
                                    int remainNumber = 0;
                                    remainNumber = tradeNumber - maxOrder;

                                    // Each pass sends maxOrder and subtracts it from the remaining
                                    // quantity. The same weituo instance is reused, with its
                                    // tradeNumber rewritten before each call, and the remainder
                                    // goes out in a final call. For 7 with a maximum of 3: 3 is
                                    // sent (4 left), 3 again (1 left), then the loop stops because
                                    // 3 is not below 1, and 1 is sent last.
                                    while (maxOrder < tradeNumber)
                                    {
                                        remainNumber = tradeNumber - maxOrder;

                                        tradeNumber -= maxOrder;
                                        weituo.tradeNumber = maxOrder.ToString();
                                        do_XiaDan(weituo, stockInfo, isQuick, false, quickOrderFailReason);
                                    }
                                    if (tradeNumber > 0)
                                    {
                                        weituo.tradeNumber = tradeNumber.ToString();
                                        do_XiaDan(weituo, stockInfo, isQuick, false, quickOrderFailReason);
                                    }
                                }
                                else
                                {
                                    // A quantity that fits in one default-sized chunk goes out in
                                    // a single do_XiaDan call, as do non-FENBI methods and orders
                                    // that are not quick or not in the requested status; all of
                                    // these use the caller's isQuick.
                                    do_XiaDan(weituo, stockInfo, isQuick, false, quickOrderFailReason);
                                }
                            }
                            else
                            {
                                do_XiaDan(weituo, stockInfo, isQuick, false, quickOrderFailReason);
                            }
                        }
                        else
                        {
                            do_XiaDan(weituo, stockInfo, isQuick, false, quickOrderFailReason);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so chunks sent before a failure during a
                // split stay sent.
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "di_xiadan_pingcang");
            }
        }
    }
}
