/*
 * Turns '@'-separated order, cancel and modify request strings into trading actions, checking each
 * field before anything is built or sent. An order string becomes a filled-in WeiTuoInfo, or null;
 * a cancel request looks up an existing WeiTuoInfo by order number and passes it to
 * cancel_one_weituo_data; a modify request builds a ModifyInfo wrapped in a NetInfo and passes it
 * to SendData. All three follow the same pattern: the first check that fails logs the raw request
 * string to receivedLog at IMPORTANT level, reports a message through doExcelRequestError with the
 * matching CommandCode, and stops. For each request, the result of isInnerContractNew on the
 * exchange code, together with InnerTradeFlag, chooses which server connection must be up and, for
 * orders, which user and local-number source are used.
 */
#region Using Directives

using ClassLibraryGlobalValue;
using CommonClassLib;
using CommonFunction;
using CTPInvoke;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using Wpf.Controls;
using Process = System.Diagnostics.Process;

#endregion Using Directives

namespace CybeRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow 
    {
        #region Public Methods
        /// <summary>
        /// Validates every field of an order string in a fixed order and returns a WeiTuoInfo ready
        /// for display and sending, or null. The first failed check decides the message sent
        /// through doExcelRequestError, so reordering the checks changes which error a bad request
        /// reports. Codes such as buySale and validDate are converted to their stored forms only
        /// after the checks that compare their raw codes.
        /// </summary>
        private WeiTuoInfo generateWeituoInfoByExcelOrderString(string orderStr)
        {
            // An exception anywhere below is only logged and yields null; unlike the field checks,
            // it sends nothing through doExcelRequestError.
            try
            {
                string returnStr = "";
                // The expected layout is ten fields: field 0, then exchange code, contract code,
                // buy/sale code, quantity, trade price, price type code, valid-date code, trigger
                // price and add/reduce code. An example is
                // "<head>@<exchange>@<contract>@1@5@3500@1@1@@1".
                string[] commandParts = orderStr.Split('@');

                // Any other field count, including a string with no '@' (one part), is rejected by
                // the else branch at the end with a format error.
                if (commandParts.Length == 10)
                {
                    WeiTuoInfo weituoInfo = new WeiTuoInfo();
                    // excelOrderFlag marks this WeiTuoInfo as built from a request string rather
                    // than entered another way.
                    weituoInfo.excelOrderFlag = true;
                    // Reading starts at index 1, so field 0 is never read here; each index++ moves
                    // to the next field in the layout order.
                    int index = 1;
                    weituoInfo.jiaoyisuo_code = commandParts[index++];//交易所
                    weituoInfo.code = commandParts[index++];//合约
                    weituoInfo.buySale = commandParts[index++];
                    weituoInfo.tradeNumber = commandParts[index++];
                    weituoInfo.tradePrice = commandParts[index++];
                    weituoInfo.priceType = commandParts[index++];
                    weituoInfo.validDate = commandParts[index++];
                    weituoInfo.triggerPrice = commandParts[index++];
                    if (commandParts.Length == 10)
                    {
                        weituoInfo.addReduce = commandParts[index++];
                    }

                    // The contract code must resolve to a HeYueInfo; its exchange code then drives
                    // the routing, market rules and the later exchange match.
                    HeYueInfo heYue = getHeyueInfoByCode(weituoInfo.code);

                    if (heYue == null)
                    {
                        returnStr = "接收的excel下单数据合约不正确！";
                        this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                        this.doExcelRequestError(CommandCode.ORDER, returnStr);
                        return null;
                    }
                    // This condition is evaluated again at the account step below with the same
                    // inputs, so the connection checked here and the user and local number
                    // assigned later come from the same route.
                    if (CybeRa.common.Utils.isInnerContractNew(heYue.jiaoyisuo_code) && !InnerTradeFlag)
                    {
                        // The inner route needs its own connection (frontServerConnectionObj_CITT)
                        // to be up before anything else is validated.
                        if (this.frontServerConnectionObj_CITT.connection_status == CybeRa.common.Constants.TRADE_NETSTATUS_FAIL)
                        {
                            returnStr = "inner trade server connect fail";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }

                        // An inner-route order also needs a logged-in inner user, because
                        // currentUserInner becomes the order's userId and xiadanUser.
                        if (CybeRa.common.Utils.isNull(this.currentUserInner))
                        {
                            returnStr = "还未登录内盘不能下单！";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }
                        // Only inner-route orders must carry an add/reduce code of "1", "2" or
                        // "3". On the outer route the field is kept exactly as received.
                        if (weituoInfo.addReduce != "1" && weituoInfo.addReduce != "2" &&
                            weituoInfo.addReduce != "3")
                        {
                            returnStr = "接收的excel下单数据开平不正确！";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }
                        // The raw code is replaced by the stored form from getAddReduceByCode, so
                        // later code sees the converted value, not "1"–"3".
                        weituoInfo.addReduce = CybeRa.common.Utils.getAddReduceByCode(weituoInfo.addReduce);

                    }
                    else
                    {
                        // Outer-route orders only need the main connection; no login check is made
                        // on this branch.
                        if (this.frontServerConnectionObj.connection_status == CybeRa.common.Constants.TRADE_NETSTATUS_FAIL)
                        {
                            returnStr = "outer trade server connect fail";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }
                    }
                    // The exchange given in the request must equal the contract's own exchange
                    // code. A contract code paired with the wrong exchange is rejected here.
                    if (heYue.jiaoyisuo_code != weituoInfo.jiaoyisuo_code)
                    {
                        returnStr = "接收的excel下单数据交易所不正确！";
                        this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                        this.doExcelRequestError(CommandCode.ORDER, returnStr);
                        return null;
                    }
                    // Only the raw codes "1" and "2" are accepted for direction.
                    if (weituoInfo.buySale != "1" && weituoInfo.buySale != "2")
                    {
                        returnStr = "接收的excel下单数据买卖方向不正确！";
                        this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                        this.doExcelRequestError(CommandCode.ORDER, returnStr);
                        return null;
                    }
                    // This conversion must come before the quote fallbacks and stop checks below,
                    // because they compare buySale with TRADE_BUYSALE_BUY, the converted form, not
                    // the raw code.
                    weituoInfo.buySale = CybeRa.common.Utils.getBuySaleByCode(weituoInfo.buySale);

                    // Quantity must pass IsNumber. No range check is made here.
                    if (!CybeRa.common.Utils.IsNumber(weituoInfo.tradeNumber))
                    {
                        returnStr = "接收的excel下单数据委托数量不正确！";
                        this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                        this.doExcelRequestError(CommandCode.ORDER, returnStr);
                        return null;
                    }
                    // Price type codes "1" to "4" are accepted. The checks below treat "1" and "3"
                    // as needing a trade price and "3" and "4" as needing a trigger price. Of
                    // these, "2" alone needs neither.
                    if (weituoInfo.priceType != "1" && weituoInfo.priceType != "2" &&
                        weituoInfo.priceType != "3" && weituoInfo.priceType != "4")
                    {
                        returnStr = "接收的excel下单数据价格类型不正确！";
                        this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                        this.doExcelRequestError(CommandCode.ORDER, returnStr);
                        return null;
                    }

                    // For exchange code "LME", price types "2", "3" and "4" each set their own
                    // message, so only type "1" passes; returnStr stays unset unless one of those
                    // three matched.
                    if (heYue.jiaoyisuo_code == "LME")
                    {
                        if (weituoInfo.priceType == "2")
                        {
                            returnStr = "LME市场目前不支持下市价单！";
                        }
                        if (weituoInfo.priceType == "3")
                        {
                            returnStr = "LME市场目前不支持下限价止损单！";
                        }
                        if (weituoInfo.priceType == "4")
                        {
                            returnStr = "LME市场目前不支持下市价止损单！";
                        }
                        if (!CybeRa.common.Utils.isNull(returnStr))
                        {
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }
                    }

                    // These stay 0 unless the branches below parse the request. For price type
                    // "4", tradePrice is never parsed, so it is still 0 when the stop checks run.
                    decimal tradePrice = 0;
                    decimal triggerPrice = 0;
                    // The contract needs some usable quote before an order is accepted. newPrice
                    // is used only as this gate.
                    StockInfo stockInfo = getStockInfoByCode(heYue.code);
                    decimal newPrice = CybeRa.common.Utils.PaseDecimal(stockInfo.currPrice);
                    // When the last price is 0, the fallback order is: the opposite side of the
                    // book (sale price for a buy, buy price for a sale), then the same side, then
                    // oldTradePrice. Example: a buy with currPrice 0, salePrice 0 and buyPrice 101
                    // passes on 101. If all four quotes are 0, the order is refused.
                    if (newPrice == 0)
                    {
                        if (weituoInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                        {
                            newPrice = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.salePrice));
                        }
                        else
                        {
                            newPrice = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.buyPrice));
                        }
                        if (newPrice == 0)
                        {
                            if (weituoInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                            {
                                newPrice = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.buyPrice));
                            }
                            else
                            {
                                newPrice = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.salePrice));
                            }
                        }
                        if (newPrice == 0)
                        {
                            newPrice = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.oldTradePrice));
                        }
                        if (newPrice == 0)
                        {
                            returnStr = "该合约没有行情，不能交易！";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }
                    }
                    // Price types "1" and "3" carry a trade price, which must be present and pass
                    // IsDecimal before it is parsed.
                    if (weituoInfo.priceType == "1" ||
                        weituoInfo.priceType == "3")
                    {
                        if (CybeRa.common.Utils.isNull(weituoInfo.tradePrice))
                        {
                            returnStr = "接收的excel下单数据委托价格不能为空！";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }

                        if (!CybeRa.common.Utils.IsDecimal(weituoInfo.tradePrice))
                        {
                            returnStr = "接收的excel下单数据委托价格不正确！";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }
                        tradePrice = CybeRa.common.Utils.PaseDecimal(weituoInfo.tradePrice);
                        // Trade prices of zero or below are refused unless productType is
                        // TRADE_HEYUE_TYPE_KUAQI or "D". Those two types may carry any parsed
                        // price.
                        if (stockInfo.productType != CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI && 
                            stockInfo.productType != "D" && 
                            tradePrice <= 0)
                        {
                            returnStr = "接收的excel下单数据委托价格必须大于0！";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }
                    }
                    // Stop types "3" and "4" need a trigger price that is checked against the live
                    // quote.
                    if (weituoInfo.priceType == "4"
                        || weituoInfo.priceType == "3")
                    {
                        // Exchange code "KRX" rejects both stop types outright, before the trigger
                        // field is even looked at.
                        if (heYue.jiaoyisuo_code == "KRX")
                        {
                            returnStr = "韩国市场目前不支持下市价止损单和限价止损单！";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }
                        if (CybeRa.common.Utils.isNull(weituoInfo.triggerPrice))
                        {
                            returnStr = "接收的excel下单数据触发价格不能为空！";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }

                        // decimal.TryParse uses the current culture's number format, so a trigger
                        // string written in another decimal-separator style can fail here.
                        if (!decimal.TryParse(weituoInfo.triggerPrice, out triggerPrice))
                        {
                            returnStr = "接收的excel下单数据触发价格必须是数字！";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }

                        // Same exemption as for the trade price: zero or negative triggers are
                        // allowed only for the two productType values named.
                        if (stockInfo.productType != CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI && 
                            stockInfo.productType != "D" && 
                            triggerPrice <= 0)
                        {
                            returnStr = "接收的excel下单数据触发价格必须大于0！";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }

                        // The reference price for stop checks is the last price. If that is 0, it
                        // is the opposite side of the book, and priceStr records which quote was
                        // used so the error message can name it. Unlike the gate above, there is
                        // no same-side or oldTradePrice fallback here.
                        decimal price = 0;
                        price = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.currPrice));
                        string priceStr = "最新价";
                        if (price == 0)
                        {
                            if (weituoInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                            {
                                priceStr = "卖价";
                                price = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.salePrice));
                            }
                            else
                            {
                                priceStr = "买价";
                                price = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.buyPrice));
                            }
                            
                        }

                        // Only TRADE_HEYUE_TYPE_KUAQI may go on with a zero reference price. Type
                        // "D" is not exempt from this check.
                        if (stockInfo.productType != CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI && price == 0)
                        {
                            returnStr = "没有行情最新价和对盘价不能下限价止损单和市价止损单！";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }

                        // A buy limit-stop needs trigger > reference and trade price >= trigger; a
                        // sell needs trigger < reference and trade price <= trigger. Example with
                        // reference 100: a buy with trigger 105 and price 106 passes; a buy with
                        // trigger 100 fails; a sell with trigger 95 and price 96 fails.
                        if (weituoInfo.priceType == "3")
                        {
                            if (weituoInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                            {
                                if (triggerPrice <= price)
                                {
                                    returnStr = "触发价格必须大于行情" + priceStr+"！";
                                    this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                                    this.doExcelRequestError(CommandCode.ORDER, returnStr);
                                    return null;
                                }
                                if (tradePrice < triggerPrice)
                                {
                                    returnStr = "委托价格必须大于等于触发价格！";
                                    this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                                    this.doExcelRequestError(CommandCode.ORDER, returnStr);
                                    return null;
                                }
                            }
                            else
                            {
                                if (triggerPrice >= price)
                                {
                                    returnStr = "触发价格必须小于行情" + priceStr+"！";
                                    this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                                    this.doExcelRequestError(CommandCode.ORDER, returnStr);
                                    return null;
                                }
                                if (tradePrice > triggerPrice)
                                {
                                    returnStr = "委托价格必须小于等于触发价格！";
                                    this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                                    this.doExcelRequestError(CommandCode.ORDER, returnStr);
                                    return null;
                                }
                            }
                        }
                        // A market stop has only the trigger-versus-reference rule, since it
                        // carries no trade price to compare.
                        if (weituoInfo.priceType == "4")
                        {
                            if (weituoInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                            {
                                if (triggerPrice <= price)
                                {
                                    returnStr = "触发价格必须大于行情" + priceStr + "！";
                                    this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                                    this.doExcelRequestError(CommandCode.ORDER, returnStr);
                                    return null;
                                }
                            }
                            else
                            {
                                if (triggerPrice >= price)
                                {
                                    returnStr = "触发价格必须小于行情" + priceStr + "！";
                                    this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                                    this.doExcelRequestError(CommandCode.ORDER, returnStr);
                                    return null;
                                }
                            }
                        }
                    }
                    // The valid-date code must be "1" or "2".
                    if (weituoInfo.validDate != "1" && weituoInfo.validDate != "2")
                    {
                        returnStr = "接收的excel下单数据有效日期不正确！";
                        this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                        this.doExcelRequestError(CommandCode.ORDER, returnStr);
                        return null;
                    }
                    // Code "2" is refused for contracts whose exchange name equals STARTEGY_NAME
                    // and for price type "2".
                    if (weituoInfo.validDate == "2")
                    {
                        if (heYue.jiaoyisuo_name == CybeRa.common.Constants.STARTEGY_NAME)
                        {
                            returnStr = "策略合约暂不支持永久有效下单！";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }
                        if (weituoInfo.priceType == "2")
                        {
                            returnStr = "市价单暂不支持永久有效下单！";
                            this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                            this.doExcelRequestError(CommandCode.ORDER, returnStr);
                            return null;
                        }
                    }

                    // checkIsSupportOrderType gets the raw price type and valid-date codes, so
                    // this must run before validDate is converted on the next step.
                    if (!this.checkIsSupportOrderType(heYue.jiaoyisuo_code, heYue.productCode, weituoInfo.priceType, weituoInfo.validDate))
                    {
                        returnStr = "接收的excel下单数据价格类型不支持！";
                        this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                        this.doExcelRequestError(CommandCode.ORDER, returnStr);
                        return null;
                    }

                    // After this, validDate holds the converted form, and the raw code is no
                    // longer available on the object.
                    weituoInfo.validDate = CybeRa.common.Utils.getValidateByCode(weituoInfo.validDate);
                    // The same routing condition as the connection check picks the account. Inner
                    // orders get a local number of getLocalNo_Inner() followed by endLocalNo and
                    // the inner user. Outer orders get getLocalNo for the contract's exchange and
                    // currentUser.
                    if (CybeRa.common.Utils.isInnerContractNew(heYue.jiaoyisuo_code) && !InnerTradeFlag)
                    {

                        weituoInfo.localNo = getLocalNo_Inner() + CybeRa.common.Constants.endLocalNo;
                        weituoInfo.userId = currentUserInner;
                        weituoInfo.xiadanUser = currentUserInner;

                    }
                    else
                    {
                        weituoInfo.localNo = getLocalNo(heYue.jiaoyisuo_code);
                        weituoInfo.userId = currentUser;
                        weituoInfo.xiadanUser = currentUser;
                    }
                    // Currency, name and trade address come from the contract record, not from the
                    // request.
                    weituoInfo.currencyName = heYue.currencyName;
                    weituoInfo.currencyNo = heYue.currencyNo;
                    weituoInfo.name = heYue.name;
                    // A new order starts with no fill (okNumber and okAdvPrice "0"), no order
                    // number, no account number and zero fee.
                    weituoInfo.okAdvPrice = "0";
                    weituoInfo.okNumber = "0";
                    // orderType is derived from the still-raw price type code, while priceType
                    // itself keeps the raw code.
                    weituoInfo.orderType = CybeRa.common.Utils.getOrderTypeByCd(weituoInfo.priceType);
                    weituoInfo.accountNo = "";
                    // The status is set first because the status colour is computed from it. The
                    // direction colour uses the converted buySale, and the fill colour uses
                    // okNumber "0".
                    weituoInfo.status = CybeRa.common.Constants.TRADE_STATUS_YIQINGQIU;
                    weituoInfo.cellFontColor = CybeRa.common.Utils.getStatusColor(weituoInfo.status);
                    weituoInfo.cellFontColor2 = CybeRa.common.Utils.getBuySaleFontColor(weituoInfo.buySale);
                    weituoInfo.cellFontColor4 = CybeRa.common.Utils.getOkNumberColor(weituoInfo.okNumber);
                    weituoInfo.orderNo = "";
                    weituoInfo.shouxufei = "0";
                    weituoInfo.tradeAddress = heYue.jiaoyisuo_name;
                    weituoInfo.tradeType = CybeRa.common.Constants.TRADE_TRADETYPE_MARKET;

                    // Display colours come from the window's shared other_brush_* brushes, so
                    // every order built here takes the same row and header styling.
                    weituoInfo.dataBackColor = other_brush_back_data;
                    weituoInfo.dataFontColor = other_brush_font_data;
                    weituoInfo.headerBackColor = other_brush_back_header;
                    weituoInfo.headerFontColor = other_brush_font_header;

                    // Reached only after every check above has passed.
                    return weituoInfo;
                }
                else
                {
                    // Wrong field count. The raw string is logged and a format error is reported,
                    // the same as for the other rejections.
                    returnStr = "接收的excel下单数据格式不正确！";
                    this.receivedLog.log(LogLevel.IMPORTANT, orderStr);
                    this.doExcelRequestError(CommandCode.ORDER, returnStr);
                    return null;
                }
            }
            catch (Exception ex)
            {
                // logException records the failure. The caller only sees null, the same as for a
                // validation rejection.
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// Cancels one existing order named in a three-field request: field 0, exchange code and
        /// order number. Each rejection is reported with CommandCode.CANCEL, and only a request
        /// that passes all checks reaches cancel_one_weituo_data.
        /// </summary>
        public void doExcelCancel(string cancelStr)
        {
            try
            {
                string returnStr = "";

                string[] commandParts = cancelStr.Split('@');

                // Field 0 is skipped, as in the order path; exactly three parts are required.
                if (commandParts.Length == 3)
                {
                    int index = 1;
                    string jiaoyisuo_code = commandParts[index++];
                    string orderno = commandParts[index++];

                    // The order is looked up by order number alone; an unknown number ends the
                    // request.
                    WeiTuoInfo weituoInfo = getWeituoInfoByOrderNo(orderno);
                    if(weituoInfo==null)
                    {
                        returnStr = "接收的excel撤单数据订单号不正确！";
                        this.receivedLog.log(LogLevel.IMPORTANT, cancelStr);
                        this.doExcelRequestError(CommandCode.CANCEL, returnStr);
                        return;
                    }
                    // Routing uses the stored order's exchange code, and the same
                    // inner-connection, inner-login and outer-connection checks as for new orders
                    // apply.
                    if (CybeRa.common.Utils.isInnerContractNew(weituoInfo.jiaoyisuo_code) && !InnerTradeFlag)
                    {
                        if (this.frontServerConnectionObj_CITT.connection_status == CybeRa.common.Constants.TRADE_NETSTATUS_FAIL)
                        {
                            returnStr = "inner trade server connect fail";
                            this.receivedLog.log(LogLevel.IMPORTANT, cancelStr);
                            this.doExcelRequestError(CommandCode.CANCEL, returnStr);
                            return;
                        }

                        if (CybeRa.common.Utils.isNull(this.currentUserInner))
                        {
                            returnStr = "还未登录内盘不能撤单！";
                            this.receivedLog.log(LogLevel.IMPORTANT, cancelStr);
                            this.doExcelRequestError(CommandCode.CANCEL, returnStr);
                            return;
                        }

                    }
                    else
                    {
                        if (this.frontServerConnectionObj.connection_status == CybeRa.common.Constants.TRADE_NETSTATUS_FAIL)
                        {
                            returnStr = "outer trade server connect fail";
                            this.receivedLog.log(LogLevel.IMPORTANT, cancelStr);
                            this.doExcelRequestError(CommandCode.CANCEL, returnStr);
                            return;
                        }
                    }

                    // A fully filled order (TRADE_STATUS_WANQUAN) cannot be cancelled.
                    if (weituoInfo.status == CybeRa.common.Constants.TRADE_STATUS_WANQUAN)
                    {
                        returnStr = "订单已经完全成交，不能撤单！";
                        this.receivedLog.log(LogLevel.IMPORTANT, cancelStr);
                        this.doExcelRequestError(CommandCode.CANCEL, returnStr);
                        return;
                    }

                    // Both cancelled states, TRADE_STATUS_YICHEDAN and TRADE_STATUS_YICHEYUDAN,
                    // block a second cancel. No other status is checked before cancelling.
                    if (weituoInfo.status == CybeRa.common.Constants.TRADE_STATUS_YICHEDAN ||
                        weituoInfo.status == CybeRa.common.Constants.TRADE_STATUS_YICHEYUDAN)
                    {
                        returnStr = "订单已经撤单成功，不能再撤单！";
                        this.receivedLog.log(LogLevel.IMPORTANT, cancelStr);
                        this.doExcelRequestError(CommandCode.CANCEL, returnStr);
                        return;
                    }
                    // Sending the cancel is left to cancel_one_weituo_data with the stored
                    // WeiTuoInfo.
                    this.cancel_one_weituo_data(weituoInfo);
                }
                else
                {
                    // Any count other than three parts is a format error.
                    returnStr = "接收的excel撤单数据格式不正确！";
                    this.receivedLog.log(LogLevel.IMPORTANT, cancelStr);
                    this.doExcelRequestError(CommandCode.CANCEL, returnStr);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only, and no error is reported through
                // doExcelRequestError.
                logException(ex);
            }
        }

        /// <summary>
        /// Changes an existing order from a six-field request: field 0, exchange code, order
        /// number, new quantity, new price and new trigger price. The new values are checked
        /// against the stored order's price type, direction and the live quote, using the same
        /// rules as new orders. The result is sent as a MODIFY NetInfo that carries both the stored
        /// and the requested values.
        /// </summary>
        public void doExcelModify(string modifyStr)
        {
            try
            {
                string returnStr = "";

                string[] commandParts = modifyStr.Split('@');

                // Exactly six parts are required; any other count is reported as a format error at
                // the end.
                if (commandParts.Length == 6)
                {
                    int index = 1;
                    string jiaoyisuo_code = commandParts[index++];
                    string orderno = commandParts[index++];

                    // These three new values are kept as strings and passed on as received once
                    // they pass the checks below.
                    string newNumber = commandParts[index++];
                    string newAdvPrice = commandParts[index++];
                    string triggerPriceStr = commandParts[index++];

                    // The order is found by order number, as in the cancel path.
                    WeiTuoInfo weituoInfo = getWeituoInfoByOrderNo(orderno);
                    if (weituoInfo == null)
                    {
                        returnStr = "接收的excel改单数据订单号不正确！";
                        this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                        this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                        return;
                    }
                    // The stored order's contract must still resolve, because its exchange code
                    // and quote are used below.
                    HeYueInfo heYue = getHeyueInfoByCode(weituoInfo.code);
                    if (heYue == null)
                    {
                        returnStr = "接收的excel改单数据订单合约不正确！";
                        this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                        this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                        return;
                    }
                    // Any contract whose exchange code isInnerContractNew accepts is refused here,
                    // whatever the value of InnerTradeFlag.
                    if (CybeRa.common.Utils.isInnerContractNew(heYue.jiaoyisuo_code))
                    {
                        returnStr = "内盘暂不支持改单！";
                        this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                        this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                        return;
                    }

                    // Connection and login checks follow the same routing rule as orders and
                    // cancels, keyed on the stored order's exchange code.
                    if (CybeRa.common.Utils.isInnerContractNew(weituoInfo.jiaoyisuo_code) && !InnerTradeFlag)
                    {
                        if (this.frontServerConnectionObj_CITT.connection_status == CybeRa.common.Constants.TRADE_NETSTATUS_FAIL)
                        {
                            returnStr = "inner trade server connect fail";
                            this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                            this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                            return;
                        }
                        if (CybeRa.common.Utils.isNull(this.currentUserInner))
                        {
                            returnStr = "还未登录内盘不能改单！";
                            this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                            this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                            return;
                        }

                    }
                    else
                    {
                        if (this.frontServerConnectionObj.connection_status == CybeRa.common.Constants.TRADE_NETSTATUS_FAIL)
                        {
                            returnStr = "outer trade server connect fail";
                            this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                            this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                            return;
                        }
                    }

                    // Fully filled and cancelled orders cannot be modified, the same status rules
                    // as for cancelling.
                    if (weituoInfo.status == CybeRa.common.Constants.TRADE_STATUS_WANQUAN)
                    {
                        returnStr = "订单已经完全成交，不能改单！";
                        this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                        this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                        return;
                    }

                    if (weituoInfo.status == CybeRa.common.Constants.TRADE_STATUS_YICHEDAN ||
                        weituoInfo.status == CybeRa.common.Constants.TRADE_STATUS_YICHEYUDAN)
                    {
                        returnStr = "订单已经撤单，不能改单！";
                        this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                        this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                        return;
                    }

                    // The new quantity may be left out; only a value that is present must pass
                    // IsNumber.
                    if (!CybeRa.common.Utils.isNull(newNumber) && !CybeRa.common.Utils.IsNumber(newNumber))
                    {
                        returnStr = "接收的excel改单数据委托数量不正确！";
                        this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                        this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                        return;
                    }

                    // tradePrice stays 0 for price type "4", as in the order path, because only
                    // types "1" and "3" parse a price.
                    decimal tradePrice = 0;
                    decimal triggerPrice = 0;
                    // Same quote gate and fallback order as for new orders. The stored buySale is
                    // already in converted form, so it compares directly with TRADE_BUYSALE_BUY.
                    StockInfo stockInfo = getStockInfoByCode(heYue.code);
                    decimal newPrice = CybeRa.common.Utils.PaseDecimal(stockInfo.currPrice);
                    if (newPrice == 0)
                    {
                        if (weituoInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                        {
                            newPrice = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.salePrice));
                        }
                        else
                        {
                            newPrice = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.buyPrice));
                        }
                        if (newPrice == 0)
                        {
                            if (weituoInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                            {
                                newPrice = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.buyPrice));
                            }
                            else
                            {
                                newPrice = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.salePrice));
                            }
                        }
                        if (newPrice == 0)
                        {
                            newPrice = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.oldTradePrice));
                        }
                        if (newPrice == 0)
                        {
                            returnStr = "该合约没有行情，不能交易！";
                            this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                            this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                            return;
                        }
                    }

                    // The price type comes from the stored order, not from the request, so a
                    // modify cannot change the order type and its checks follow the existing type.
                    if (weituoInfo.priceType == "1" || 
                        weituoInfo.priceType == "3")
                    {
                        // For types "1" and "3" a new price is required even if the caller only
                        // wants to change the quantity.
                        if (CybeRa.common.Utils.isNull(newAdvPrice))
                        {
                            returnStr = "接收的excel改单数据委托价格不能为空！";
                            this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                            this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                            return;
                        }
                        if (!CybeRa.common.Utils.IsDecimal(newAdvPrice))
                        {
                            returnStr = "接收的excel改单数据委托价格不正确！";
                            this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                            this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                            return;
                        }
                        tradePrice = CybeRa.common.Utils.PaseDecimal(newAdvPrice);
                        // Same exemption as for new orders: only productType
                        // TRADE_HEYUE_TYPE_KUAQI or "D" may carry a price of zero or below.
                        if (stockInfo.productType != CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI && 
                            stockInfo.productType != "D" && tradePrice <= 0)
                        {
                            returnStr = "接收的excel改单数据委托价格必须大于0！";
                            this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                            this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                            return;
                        }
                    }
                    // For stop types, a new trigger price is required and must parse as a decimal
                    // under the current culture.
                    if (weituoInfo.priceType == "4" 
                        || weituoInfo.priceType == "3")
                    {
                        if (heYue.jiaoyisuo_code == "KRX")
                        {
                            returnStr = "韩国市场目前不支持下市价止损单和限价止损单！";
                            this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                            this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                            return;
                        }
                        if (CybeRa.common.Utils.isNull(triggerPriceStr))
                        {
                            returnStr = "接收的excel改单数据触发价格不能为空！";
                            this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                            this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                            return;
                        }

                        if (!decimal.TryParse(triggerPriceStr, out triggerPrice))
                        {
                            returnStr = "接收的excel改单数据触发价格必须是数字！";
                            this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                            this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                            return;
                        }

                        if (stockInfo.productType != CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI && 
                            stockInfo.productType != "D" && triggerPrice <= 0)
                        {
                            returnStr = "接收的excel改单数据触发价格必须大于0！";
                            this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                            this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                            return;
                        }

                        // The reference price is chosen as for new orders: the last price, or else
                        // the opposite side of the book, with priceStr naming which quote was
                        // used.
                        decimal price = 0;
                        price = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.currPrice));
                        string priceStr = "最新价";
                        if (price == 0)
                        {
                            if (weituoInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                            {
                                priceStr = "卖价";
                                price = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.salePrice));
                            }
                            else
                            {
                                priceStr = "买价";
                                price = CybeRa.common.Utils.PaseDecimal(CybeRa.common.Utils.getMarketHideData(stockInfo.buyPrice));
                            }
                        }

                        if (stockInfo.productType != CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI && price == 0)
                        {
                            returnStr = "没有行情最新价和对盘价不能下限价止损单和市价止损单！";
                            this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                            this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                            return;
                        }

                        // The same limit-stop rules apply, comparing the requested trigger and
                        // price: buys need trigger above the reference and price at or above the
                        // trigger; sells need the mirror of both.
                        if (weituoInfo.priceType == "3")
                        {
                            if (weituoInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                            {
                                if (triggerPrice <= price)
                                {
                                    returnStr = "触发价格必须大于行情" + priceStr + "！";
                                    this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                                    this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                                    return;
                                }
                                if (tradePrice < triggerPrice)
                                {
                                    returnStr = "委托价格必须大于等于触发价格！";
                                    this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                                    this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                                    return;
                                }
                            }
                            else
                            {
                                if (triggerPrice >= price)
                                {
                                    returnStr = "触发价格必须小于行情" + priceStr + "！";
                                    this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                                    this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                                    return;
                                }
                                if (tradePrice > triggerPrice)
                                {
                                    returnStr = "委托价格必须小于等于触发价格！";
                                    this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                                    this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                                    return;
                                }
                            }
                        }
                        // For market stops, only the trigger side is checked against the reference
                        // price.
                        if (weituoInfo.priceType == "4")
                        {
                            if (weituoInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                            {
                                if (triggerPrice <= price)
                                {
                                    returnStr = "触发价格必须大于行情" + priceStr + "！";
                                    this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                                    this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                                    return;
                                }
                            }
                            else
                            {
                                if (triggerPrice >= price)
                                {
                                    returnStr = "触发价格必须小于行情" + priceStr + "！";
                                    this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                                    this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                                    return;
                                }
                            }
                        }
                    }

                    // The modify record carries both the stored order values (number, price,
                    // trigger, filled quantity) and the requested new ones, so the receiver can
                    // see both.
                    ModifyInfo modifyObj = new ModifyInfo();

                    modifyObj.accountNo = weituoInfo.accountNo;
                    // The stored direction is in converted form, so getBuySaleByName turns it back
                    // into a code for the record.
                    modifyObj.buySale = CybeRa.common.Utils.getBuySaleByName(weituoInfo.buySale);
                    modifyObj.code = weituoInfo.code;
                    modifyObj.exchangeCode = weituoInfo.jiaoyisuo_code;
                    modifyObj.filledNumber = weituoInfo.okNumber;
                    // FIsRiskOrder is derived from the stored tradeType name.
                    modifyObj.FIsRiskOrder = CybeRa.common.Utils.getTradeTypeCodeByName(weituoInfo.tradeType);
                    modifyObj.modifyNumber = newNumber;
                    modifyObj.modifyPrice = newAdvPrice;
                    modifyObj.modifyTriggerPrice = triggerPriceStr;
                    modifyObj.orderNo = weituoInfo.orderNo;
                    modifyObj.orderNumber = weituoInfo.tradeNumber;
                    modifyObj.orderPrice = weituoInfo.tradePrice;
                    modifyObj.priceType = weituoInfo.priceType;
                    // tradeType is always sent as "1" for modifies built here.
                    modifyObj.tradeType = "1";
                    modifyObj.triggerPrice = weituoInfo.triggerPrice;
                    modifyObj.userId = weituoInfo.userId;

                    // The envelope pairs the serialized modify record with the order's local and
                    // system numbers and account, so the stored order can be matched when a reply
                    // comes back.
                    NetInfo netObj = new NetInfo();
                    netObj.infoT = modifyObj.MyToString();
                    netObj.code = CommandCode.MODIFY;
                    netObj.exchangeCode = weituoInfo.jiaoyisuo_code;
                    netObj.localSystemCode = weituoInfo.localNo;
                    netObj.systemCode = weituoInfo.systemNo;
                    netObj.accountNo = weituoInfo.accountNo;

                    // Sending is left to SendData; no state on weituoInfo is changed here before
                    // or after the send.
                    SendData(netObj);
                }
                else
                {
                    // Any count other than six parts is reported as a format error.
                    returnStr = "接收的excel改单数据格式不正确！";
                    this.receivedLog.log(LogLevel.IMPORTANT, modifyStr);
                    this.doExcelRequestError(CommandCode.MODIFY, returnStr);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so a failure while building or sending is not
                // reported through doExcelRequestError.
                logException(ex);
            }
        }


        #endregion Public Methods
    }
}
