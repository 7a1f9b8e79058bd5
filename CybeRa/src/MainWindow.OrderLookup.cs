/*
 * Turns server records into the rows the trading window shows and keeps those rows current. A
 * condition-order record becomes a display row with readable names, formatted prices and generated
 * order descriptions, and the optional stop-loss and take-profit part gets its own descriptions.
 * Order records are looked up in four dictionaries, each keyed by a different number. An order
 * response overwrites an order record, and the status change it brings moves rows into or out of
 * GuaDanDataList and updates the matching entry in yingsunsetDataList. New order records are
 * placed in WeiTuoDataList so that it stays sorted newest first. The code also raises the shared
 * counters maxConditionLocalNo and maxYingSunLocalNo as records arrive.
 */
using CommonClassLib;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using CybeRa.common;

namespace CybeRa
{
    public partial class MainWindow
    {

        /// <summary>
        /// Copies one server condition-order record into an existing display row.
        /// generateConditionOrderInfoByConditionReqInfo calls it on a freshly coloured row. It also
        /// writes the derived stop-loss and take-profit order prices back into the input record, in
        /// info.stopLossOrderPrice and info.stopProfitOrderPrice. Any exception is logged and
        /// swallowed, so dispInfo can be left partly filled.
        /// </summary>
        public void updateConditionOrderInfoByConditionReqInfo(CybeRa.bean.ConditionOrderInfo dispInfo, ConditionReqInfo info)
        {

            try
            {
                // The contract supplies the name, currency, price decimals and tick size used
                // below. If it is unknown, the failure is logged with the contract and local
                // numbers, and dispInfo is left unchanged.
                HeYueInfo heyueInfo = getHeyueInfoByCode(info.contractNo);
                if (heyueInfo == null)
                {
                    this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "合约" + info.contractNo + "不存在，条件单数据" + info.tjLocalNo + "加载失败！");
                    return;
                }
                // Number of decimals used for every price string built in this method.
                int moneydotlen = getMoneyDotLength(heyueInfo);

                dispInfo.userId = info.userId;
                dispInfo.tjSequence = info.tjSequence;
                dispInfo.tjLocalNo = info.tjLocalNo; //操作单号
                // Keeps maxConditionLocalNo at the highest numeric part seen among condition local
                // numbers that carry the condition prefix. Substring(2) skips the first two
                // characters and parses the rest as a long. The counter only ever goes up here.
                if (!Utils.isNull(dispInfo.tjLocalNo) && dispInfo.tjLocalNo.StartsWith(Constants.CONDITION_ORDER_LOCALNO_START))
                {
                    long tempMaxConditionLocalNo = Utils.PaseLong(dispInfo.tjLocalNo.Substring(2));
                    if (tempMaxConditionLocalNo > maxConditionLocalNo)
                    {
                        maxConditionLocalNo = tempMaxConditionLocalNo;
                    }
                }             

                dispInfo.tjStatus = Utils.getTJStatusByCode(info.tjStatus);
                dispInfo.accountNo = info.accountNo;     //客户ID 


                //显示合约名称
                dispInfo.contractName = heyueInfo.name;
                dispInfo.contractNo = info.contractNo;
                dispInfo.exchangeNo = info.exchangeNo;            
                dispInfo.frontId = info.frontId;
                //买卖 
                dispInfo.tjOrderDirect = Utils.getBuySaleByCode(info.tjOrderDirect);
                //显示买卖字体颜色
                dispInfo.cellFontColor = Utils.getBuySaleFontColor(dispInfo.tjOrderDirect);
                dispInfo.tjOrderPrice = info.tjOrderPrice;     //委托价格
                // The raw decimal is kept for later logic, and a separate string rounded to the
                // contract's decimals is kept for the grid.
                dispInfo.tjOrderPriceDisplay = Utils.getFormatMoney_DotLenOld(dispInfo.tjOrderPrice.ToString(), moneydotlen);
                dispInfo.tjOrderQuentity = info.tjOrderQuentity;     //委托量
                dispInfo.tjOrderType = Utils.getOrderTypeByCd(info.tjOrderType);     //价格类型
   
                //委托有效期
                dispInfo.tjOrderValidate = Utils.getValidateByCode(info.tjOrderValidate);

                dispInfo.tjTriggerCompare = Utils.getConditionSetTriggerCompareNameByCode(info.tjTriggerCompare);     //比较：大于（>）、等于（=）、小于（<）、大于等于（>=）、小于等于（<=）
                dispInfo.tjTriggerMethod = Utils.getConditionSetTriggerMethodNameByCode(info.tjTriggerMethod);      //方式：最新价、买价、卖价
                dispInfo.tjTriggerPrice = info.tjTriggerPrice;  //触发价
                dispInfo.tjTriggerPriceDisplay = Utils.getFormatMoney_DotLenOld(dispInfo.tjTriggerPrice.ToString(), moneydotlen);  //触发价

                // Plain concatenation with no separators. For example, a method name of "最新价", a
                // compare name of ">=" and a display price of "100.50" give "最新价>=100.50".
                dispInfo.tjTriggerCondition = dispInfo.tjTriggerMethod + dispInfo.tjTriggerCompare + dispInfo.tjTriggerPriceDisplay;    //触发条件

                string direct = "";
                //生成委托描述
                if (dispInfo.tjOrderDirect == Constants.TRADE_BUYSALE_BUY)
                {
                    direct = "买入";
                }
                else
                {
                    direct = "卖出";
                }
                // Only limit orders put a price into the description. Other order types show the
                // type name, the direction, the quantity and "手".
                if (dispInfo.tjOrderType == Constants.TRADE_ORDERTYPE_LIMIT)
                {
                    dispInfo.tjTriggerOrder = "以" + dispInfo.tjOrderType + dispInfo.tjOrderPriceDisplay + direct + dispInfo.tjOrderQuentity + "手";     //委托内容，以N元价格买入N手（自动生成，不用从后台获取）
                }
                else
                {
                    dispInfo.tjTriggerOrder = "以" + dispInfo.tjOrderType  + direct + dispInfo.tjOrderQuentity + "手";     //委托内容，以N元价格买入N手（自动生成，不用从后台获取）
                }


                string tjZhiSunOrder = "";   //当条件单类型为止盈止损单类型时， 止损委托内容(自动生成，不需要从后台获取)
                string tjYingliOrder = "";   //当条件单类型为止盈止损单类型时， 止盈委托内容(自动生成，不需要从后台获取)
                string tjDanWei = "";
                string currencyName = heyueInfo.currencyName;

                // The stop-loss/take-profit part is filled only when the record carries its own
                // localNo. Otherwise zhisunSet and pingcangSet keep whatever the row already held.
                // maxYingSunLocalNo is raised to the largest such number parsed.
                if (!Utils.isNull(info.localNo))
                {
                    if (maxYingSunLocalNo < Utils.PaseLong(info.localNo))
                    {
                        maxYingSunLocalNo = Utils.PaseLong(info.localNo);
                    }
                    dispInfo.buySale = Utils.getBuySaleByCode(info.buySale);
                    dispInfo.closeFlag = Utils.getCloseFlagByCd(info.closeFlag);
                    dispInfo.isPermanent = Utils.getValidityByCode(info.isPermanent);
                    dispInfo.localNo = info.localNo;
                    dispInfo.orderQuantity = info.orderQuantity;

                    dispInfo.orderType = Utils.getOrderTypeByCd(info.orderType);

                    // The order-type display name is kept here because it later decides whether
                    // the stop descriptions include an order price.
                    tjDanWei = dispInfo.orderType;

                    dispInfo.status = Utils.getYingSunSetStatusNameByCode(info.status);
                    dispInfo.stopLossDot = info.stopLossDot;
                    dispInfo.stopLossPrice = info.stopLossPrice;
                    dispInfo.stopProfitDot = info.stopProfitDot;
                    dispInfo.stopProfitPrice = info.stopProfitPrice;

                    dispInfo.triggerType = Utils.getYingSunSetTriggerTypeNameByCode(info.triggerType);

                    dispInfo.yingsunNo = info.yingsunNo;


                    string minPriceChange = "";
                    String tempTriggerMethod = "";
                    // Codes "1", "2" and "3" map to last price, bid and ask. Any other code leaves
                    // the method name empty in the descriptions.
                    if (info.triggerType == "1")
                    {
                        tempTriggerMethod = "最新价";
                    }
                    else if (info.triggerType == "2")
                    {
                        tempTriggerMethod = "买价";
                    }
                    else if (info.triggerType == "3")
                    {
                        tempTriggerMethod = "卖价";
                    }
                    string compareFlag = "";
                    string compareFlag2 = "";


                    decimal stoplossPrice = 0.0M;
                    decimal stopProfitPrice = 0.0M;
                    string orderBuySale = "";
                    minPriceChange = heyueInfo.minPriceChange;
                    StockInfo stock = this.getStockInfoByCode(heyueInfo.code);
                    // For a buy position the closing order is a sell. The stop-loss text then uses
                    // "<=" and the take-profit text uses ">=". The sell branch mirrors this with a
                    // buy order and the flags swapped.
                    if (Utils.getBuySaleByCode(info.buySale) == Constants.TRADE_BUYSALE_BUY)
                    {
                        orderBuySale = "卖出";
                        compareFlag = "<=";
                        compareFlag2 = ">=";
                        // The stop-loss order price starts as the trigger price. When a dot count
                        // is present, dots × tick is subtracted from it in real-price units, and
                        // the result is converted back with getDisplayPrice. Example, for a
                        // contract whose real and display prices are the same: stop 100, 2 dots,
                        // tick 0.5 gives 100 − 1 = 99.
                        if (!Utils.isNull(info.stopLossPrice))            //止损价
                        {
                            stoplossPrice = Utils.PaseDecimal(info.stopLossPrice);    //止损价
                            if (!Utils.isNull(info.stopLossDot))
                            {
                                // With stock data, the tick size comes from
                                // Utils.getMinPriceChange for this particular price. Without it,
                                // the contract's minPriceChange stays in effect for both legs.
                                if (stock != null)
                                    minPriceChange = Utils.getMinPriceChange(info.stopLossPrice, stock);
                                stoplossPrice = Utils.getDisplayPrice(heyueInfo, Utils.getRealPrice(heyueInfo, stoplossPrice) - Utils.getRealPrice(heyueInfo, Utils.PaseDecimal(info.stopLossDot) * Utils.PaseDecimal(minPriceChange)));
                            }
                        }
                        // The take-profit leg uses the same rule. In this buy branch its dot
                        // offset is also subtracted from the trigger price.
                        if (!Utils.isNull(info.stopProfitPrice))  //止盈价
                        {
                            stopProfitPrice = Utils.PaseDecimal(info.stopProfitPrice);
                            if (!Utils.isNull(info.stopProfitDot))
                            {
                                if (stock != null)
                                    minPriceChange = Utils.getMinPriceChange(info.stopProfitPrice, stock);
                                stopProfitPrice = Utils.getDisplayPrice(heyueInfo, Utils.getRealPrice(heyueInfo, stopProfitPrice) - Utils.getRealPrice(heyueInfo, Utils.PaseDecimal(info.stopProfitDot) * Utils.PaseDecimal(minPriceChange)));
                            }
                        }

                    }
                    else
                    {
                        orderBuySale = "买入";
                        compareFlag = ">=";
                        compareFlag2 = "<=";
                        // Sell position: the same calculation as above, but the dot offset is
                        // added. Example: stop 100, 2 dots, tick 0.5 gives 101 when real and
                        // display prices are the same.
                        if (!Utils.isNull(info.stopLossPrice))            //止损价
                        {
                            stoplossPrice = Utils.PaseDecimal(info.stopLossPrice);    //止损价
                            if (!Utils.isNull(info.stopLossDot))
                            {
                                if (stock != null)
                                    minPriceChange = Utils.getMinPriceChange(info.stopLossPrice, stock);
                                stoplossPrice = Utils.getDisplayPrice(heyueInfo, Utils.getRealPrice(heyueInfo, stoplossPrice) + Utils.getRealPrice(heyueInfo, Utils.PaseDecimal(info.stopLossDot) * Utils.PaseDecimal(minPriceChange)));
                            }
                        }
                        if (!Utils.isNull(info.stopProfitPrice))  //止盈价
                        {
                            stopProfitPrice = Utils.PaseDecimal(info.stopProfitPrice);
                            if (!Utils.isNull(info.stopProfitDot))
                            {
                                if (stock != null)
                                    minPriceChange = Utils.getMinPriceChange(info.stopProfitPrice, stock);
                                stopProfitPrice = Utils.getDisplayPrice(heyueInfo, Utils.getRealPrice(heyueInfo, stopProfitPrice) + Utils.getRealPrice(heyueInfo, Utils.PaseDecimal(info.stopProfitDot) * Utils.PaseDecimal(minPriceChange)));
                            }
                        }
                    }
                    // Each price is rounded by formatting it to the contract's decimals and
                    // parsing it back. A leg without a trigger price is stored as 0. The results
                    // go into the input record, and the descriptions below read them from there.
                    info.stopLossOrderPrice = Utils.PaseDecimal(Utils.getFormatMoney_DotLenOld(stoplossPrice.ToString(), moneydotlen));
                    info.stopProfitOrderPrice = Utils.PaseDecimal(Utils.getFormatMoney_DotLenOld(stopProfitPrice.ToString(), moneydotlen));

                    if (!Utils.isNull(info.stopLossPrice)) //止损价
                    {

                        // Stop-loss text reads: "行情" + method + compare flag + trigger price +
                        // currency + "时,以", followed by the order type, the price (limit orders
                        // only), the direction, the quantity and "手".
                        tjZhiSunOrder = tjZhiSunOrder + "行情" + tempTriggerMethod + compareFlag + info.stopLossPrice + currencyName + "时,以";
                        if (tjDanWei == Constants.TRADE_ORDERTYPE_LIMIT)
                        {
                            tjZhiSunOrder = tjZhiSunOrder + tjDanWei + info.stopLossOrderPrice + orderBuySale + info.orderQuantity + "手";
                        }
                        else
                        {
                            tjZhiSunOrder = tjZhiSunOrder + tjDanWei + orderBuySale + info.orderQuantity + "手";
                        }
                    }

                    if (!Utils.isNull(info.stopProfitPrice)) //止盈价
                    {
                        // Take-profit text has the same layout, using the second compare flag and
                        // the take-profit trigger and order prices.
                        tjYingliOrder = tjYingliOrder + "行情" + tempTriggerMethod + compareFlag2 + info.stopProfitPrice + currencyName + "时,以";
                        if (tjDanWei == Constants.TRADE_ORDERTYPE_LIMIT)
                        {
                            tjYingliOrder = tjYingliOrder + tjDanWei + info.stopProfitOrderPrice + orderBuySale + info.orderQuantity + "手";
                        }
                        else
                        {
                            tjYingliOrder = tjYingliOrder + tjDanWei + orderBuySale + info.orderQuantity + "手";
                        }
                    }


                    // A leg whose trigger price is empty leaves its text as an empty string.
                    dispInfo.zhisunSet = tjZhiSunOrder;     //止损设置
                    dispInfo.pingcangSet = tjYingliOrder;     //平仓设置
                }
            }
            catch (Exception exp)
            {
                this.logException(exp);
            }
        }

        /// <summary>
        /// Builds a new display row, gives it the window's current data and header brushes, and
        /// then fills it. The update method catches its own errors, so an unknown contract still
        /// returns a row with only colours set. Null is returned only if the construction or brush
        /// copying itself throws.
        /// </summary>
        public CybeRa.bean.ConditionOrderInfo generateConditionOrderInfoByConditionReqInfo(ConditionReqInfo info)
        {

            try
            {              

                CybeRa.bean.ConditionOrderInfo conditionOrder = new CybeRa.bean.ConditionOrderInfo();
                conditionOrder.dataBackColor = other_brush_back_data;
                conditionOrder.dataFontColor = other_brush_font_data;
                conditionOrder.headerBackColor = other_brush_back_header;
                conditionOrder.headerFontColor = other_brush_font_header;

                updateConditionOrderInfoByConditionReqInfo(conditionOrder, info);
                return conditionOrder;
            }
            catch (Exception x)
            {
                this.logException(x);
                return null;
            }
        }


        /// <summary>
        /// Looks up an order record in weituoDataDicLocal by local number. A missing key returns
        /// null. Any exception is logged together with the key, and null is returned.
        /// </summary>
        public WeiTuoInfo getWeituoInfoByLocalNo(string localNo)
        {
            try
            {
                if (weituoDataDicLocal.ContainsKey(localNo))
                    return weituoDataDicLocal[localNo];
                else
                    return null;
            }
            catch (Exception x)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "委托信息不存在：本地号=" + localNo + x.TargetSite + x.Message + x.StackTrace + x.ToString());
                return null;
            }
        }

        /// <summary>
        /// Same lookup against the separate weituoDataDicInner dictionary, with an inner-market log
        /// message on failure.
        /// </summary>
        public WeiTuoInfo getWeituoInfoByLocalNoInner(string localNo)
        {
            try
            {
                if (weituoDataDicInner.ContainsKey(localNo))
                    return weituoDataDicInner[localNo];
                else
                    return null;
            }
            catch (Exception x)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "内盘委托信息不存在：本地号=" +localNo+x.TargetSite + x.Message + x.StackTrace + x.ToString());
                return null;
            }
        }

        /// <summary>
        /// Same lookup pattern against weituoDataDic, which is keyed by system number.
        /// </summary>
        public WeiTuoInfo getWeituoInfoBySystemNo(string systemNo)
        {
            try
            {
                if (weituoDataDic.ContainsKey(systemNo))
                    return weituoDataDic[systemNo];
                else
                    return null;
            }
            catch (Exception x)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "委托信息不存在：系统号=" + systemNo + x.TargetSite + x.Message + x.StackTrace + x.ToString());
                return null;
            }
        }

        /// <summary>
        /// Same lookup pattern against weituoDataDicOrderNo, which is keyed by order number.
        /// </summary>
        public WeiTuoInfo getWeituoInfoByOrderNo(string orderNo)
        {
            try
            {
                if (weituoDataDicOrderNo.ContainsKey(orderNo))
                    return weituoDataDicOrderNo[orderNo];
                else
                    return null;
            }
            catch (Exception x)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "委托信息不存在：定单号=" + orderNo + x.TargetSite + x.Message + x.StackTrace + x.ToString());
                return null;
            }
        }

        /// <summary>
        /// Overwrites an order record with the fields of a server response, then keeps the
        /// pending-order list and the stop-loss/take-profit list in step with the status change.
        /// </summary>
        private void updateWeituoInfoByOrderResponseInfo(WeiTuoInfo info, OrderResponseInfo tmpInfo)
        {
            try
            {
                // The previous status must be captured before it is overwritten. The pending-list
                // handling below depends on the old and new statuses together.
                string oldStatus = info.status;
                // An empty order number or "0" is stored as an empty string.
                if (!Utils.isNull(tmpInfo.orderNo) && !tmpInfo.orderNo.Equals("0"))
                {
                    info.orderNo = tmpInfo.orderNo;
                }
                else
                {
                    info.orderNo = "";
                }
                info.origOrderNo = tmpInfo.origOrderNo;
                info.code = tmpInfo.code;
                info.jiaoyisuo_code = tmpInfo.exchangeCode;

                // If the contract is unknown, the name, currency and exchange name keep their
                // earlier values, and prices are formatted with 0 decimals.
                HeYueInfo heyue = getHeyueInfoByCode(info.code);
                int dotLen = 0;
                if (heyue != null)
                {
                    info.name = heyue.name;
                    dotLen = heyue.dotLength;
                    info.currencyName = heyue.currencyName;
                    info.tradeAddress = heyue.jiaoyisuo_name;
                }
                info.buySale = Utils.getBuySaleByCode(tmpInfo.buySale);
                info.tradeNumber = tmpInfo.orderNumber;

                // Price types "2" and "4" are treated as market orders. For them tradePrice is not
                // touched and keeps any earlier value.
                if (tmpInfo.priceType != "2" && tmpInfo.priceType != "4") //非市价
                    info.tradePrice = Utils.getFormatMoney_DotLenOld(tmpInfo.orderPrice, dotLen);

                info.okNumber = tmpInfo.filledNumber;
                info.okAdvPrice = Utils.getFormatMoney_DotLenForDealer(tmpInfo.filledPrice, dotLen);

                info.localNo = tmpInfo.localNo;
                // Passes every received local number to updateMaxLocalNo.
                updateMaxLocalNo(info.localNo);
                info.systemNo = tmpInfo.systemNo;
                info.time = tmpInfo.orderTime;
                info.submitTime = tmpInfo.orderTime;
                info.date = tmpInfo.orderDate;
                info.fillType = tmpInfo.tradeType;
                info.userId = tmpInfo.userId;
                info.chedanUser = tmpInfo.cancelUserId;
                info.xiadanUser = tmpInfo.userId;
                info.priceType = tmpInfo.priceType;             // 委托价格类型
                info.orderType = Utils.getOrderTypeByCd(info.priceType);
                string orderMethod = tmpInfo.orderMethod;    //委托方式
                string acceptType = tmpInfo.acceptType;      //接受方式
                info.accountNo = tmpInfo.accountNo;   //帐号
                // The status is cleared first, so an orderState outside "1"–"7", or an empty one,
                // ends with an empty status.
                info.status = "";

                if (Utils.nvl(tmpInfo.orderState) == "1") //1.已请求 2.已排队 3.部分 4.完全 5.已撤余单 6.已撤单 7.指令失败
                {
                    info.status = Constants.TRADE_STATUS_YIQINGQIU;

                }
                else if (Utils.nvl(tmpInfo.orderState) == "2")
                {
                    // Queued, partially filled and fully filled states all set the response text
                    // to success.
                    info.status = Constants.TRADE_STATUS_YIPAIDUI;
                    info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;  //已成功
                    orderMethod = "1";   //挂单状态
                }
                else if (Utils.nvl(tmpInfo.orderState) == "3")
                {
                    info.status = Constants.TRADE_STATUS_BUFEN;
                    info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;  //已成功
                    orderMethod = "1";   //挂单状态
                }
                else if (Utils.nvl(tmpInfo.orderState) == "4")
                {
                    info.status = Constants.TRADE_STATUS_WANQUAN;
                    info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;  //已成功
                    orderMethod = "1";   //挂单状态
                }
                else if (Utils.nvl(tmpInfo.orderState) == "5")
                {
                    // Both cancel states take the cancel time from this response's order time and
                    // record the cancelling user.
                    info.status = Constants.TRADE_STATUS_YICHEYUDAN;
                    info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS_CANCELED;  //已撤单
                    info.chedanTime = info.time;
                    info.chedanUser = tmpInfo.cancelUserId;
                    orderMethod = "3";      //撤单状态
                }
                else if (Utils.nvl(tmpInfo.orderState) == "6")
                {
                    info.status = Constants.TRADE_STATUS_YICHEDAN;
                    info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS_CANCELED;  //已撤单
                    info.chedanTime = info.time;
                    info.chedanUser = tmpInfo.cancelUserId;
                    orderMethod = "3";      //撤单状态
                }
                else if (Utils.nvl(tmpInfo.orderState) == "7")
                {
                    info.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                }
                // The status colour is taken from the new status. cellFontColor2 follows the
                // buy/sell direction.
                info.cellFontColor = Utils.getStatusColor(Utils.nvl(info.status));

                info.cellFontColor2 = Utils.getBuySaleFontColor(info.buySale);
                if (Utils.isNull(info.okNumber))
                {
                    info.okNumber = "0";
                }
                // A missing fill count becomes "0". Any fill above zero turns the fill cell red;
                // otherwise it uses the normal data font brush.
                if (Utils.PaseInt(info.okNumber) > 0)
                {
                    info.cellFontColor4 = Brushes.Red;
                }
                else
                {
                    info.cellFontColor4 = other_brush_font_data;
                }

                if (Utils.isNull(info.okAdvPrice))
                {
                    info.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", dotLen);
                }

                info.tradeType = Utils.getTradeTypeNameByCode(tmpInfo.FIsRiskOrder);

                info.triggerPrice = Utils.getFormatMoney_DotLenOld(tmpInfo.triggerPrice, dotLen);
                // An empty formatted trigger price is replaced by zero, formatted to the
                // contract's decimals.
                info.triggerPrice = Utils.isNull(info.triggerPrice) ? Utils.getFormatMoney_DotLenOld("0", dotLen) : info.triggerPrice;


                info.validDate = Utils.getValidateByCode(tmpInfo.validDate);

                // The fee column always shows zero, formatted with the moneyDotLen field rather
                // than the contract's decimals.
                info.shouxufei = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);

                //此处获取挂单信息
                if (oldStatus == Constants.TRADE_STATUS_YIPAIDUI || oldStatus == Constants.TRADE_STATUS_BUFEN)
                {
                    // The pending row is matched by system number. If none matches, nothing
                    // changes.
                    GuaDanInfo guadan = GuaDanDataList.FirstOrDefault(p => p.systemNo == info.systemNo);
                    if (guadan != null)
                    {
                        if (info.status == Constants.TRADE_STATUS_YIPAIDUI || info.status == Constants.TRADE_STATUS_BUFEN)
                        {
                            guadan.status = info.status;
                            guadan.cellFontColor = info.cellFontColor;
                            guadan.okAdvPrice = info.okAdvPrice;
                            guadan.okNumber = info.okNumber;
                            guadan.cellFontColor4 = info.cellFontColor4;
                            // Remaining quantity is the ordered quantity minus the filled
                            // quantity, for example 10 − 3 = "7".
                            guadan.restNumber = (Utils.PaseInt(info.tradeNumber) - Utils.PaseInt(info.okNumber)).ToString();
                        }
                        else
                        {
                            // Removal runs through Dispatcher.Invoke, so it happens on the
                            // window's thread and this call waits until it is done. The list is
                            // also locked while it changes.
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                lock (GuaDanDataList)
                                {
                                    GuaDanDataList.Remove(guadan);
                                }
                            }));
                        }
                    }
                }
                else if (info.status == Constants.TRADE_STATUS_YIPAIDUI || info.status == Constants.TRADE_STATUS_BUFEN)
                {
                    // A newly pending order is converted into a pending row and inserted at index
                    // 0 on the window's thread, so the newest pending order appears first.
                    GuaDanInfo guadan = changeWeiTuoToGuaDan(info);
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        lock (GuaDanDataList)
                        {
                            GuaDanDataList.Insert(0, guadan);
                        }
                    }));
                }

                // Risk orders ("Y") whose local number carries the stop-loss/take-profit prefix
                // update the matching entry in yingsunsetDataList. That entry is found by the
                // local number with its first two characters dropped.
                if (tmpInfo.FIsRiskOrder == "Y")
                {
                    if (info.localNo.StartsWith(Constants.YINGSUN_ORDER_LOCALNO_START))
                    {
                        info.yingsunNo = info.localNo.Substring(2);

                        CybeRa.bean.YingSunSetInfo tmpYingSun = yingsunsetDataList.FirstOrDefault(p => p.yingsunNo == info.yingsunNo);
                        if (tmpYingSun != null)
                        {
                            // A full fill sets status code "5" and a partial fill sets code "4".
                            // Both record the filled quantity. Other statuses leave the entry
                            // unchanged.
                            if (info.status == Constants.TRADE_STATUS_WANQUAN)
                            {
                                //止损成功
                                tmpYingSun.status = Utils.getYingSunSetStatusNameByCode("5");
                                tmpYingSun.filledQuantity = info.okNumber;
                            }
                            else if (info.status == Constants.TRADE_STATUS_BUFEN) //部分成功
                            {
                                tmpYingSun.status = Utils.getYingSunSetStatusNameByCode("4");  //止损部分成功                      
                                tmpYingSun.filledQuantity = info.okNumber;
                            }
                            else if (info.status == Constants.TRADE_STATUS_YICHEDAN || info.status == Constants.TRADE_STATUS_YICHEYUDAN)
                            {
                                // On either cancel state, status code "3" is set. The cancelled
                                // quantity is ordered minus filled, for example 10 − 4 = "6".
                                tmpYingSun.status = Utils.getYingSunSetStatusNameByCode("3");  //止损失败  
                                tmpYingSun.filledQuantity = info.okNumber;
                                tmpYingSun.canceledQuantity = (Utils.PaseInt(info.tradeNumber) - Utils.PaseInt(info.okNumber)).ToString();
                        
                            }
                        }
                    }

                }
            }
            catch (Exception x)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "更新委托信息失败！" + x.TargetSite + x.Message + x.StackTrace + x.ToString());
                // If a full refresh of the order list is running, a failure here clears the
                // refresh flag. On the window's thread it then re-enables the refresh button and
                // ends the loading state, so the refresh does not stay in progress.
                if (isFrushWeituoDataList)
                {
                    isFrushWeituoDataList = false;
                    this.Dispatcher.Invoke(new Action(delegate()
                    {
                        this.button_FrushWeiTuoData.IsEnabled = true;
                        endLoadData();
                    }));
                }

            }

        }
 
        //按日期、时间、订单号从新到旧排序插入
        public void addWeituoInfoToWeituoDataList(WeiTuoInfo p)
        {
            // Dates and times are compared as strings with CompareTo. The list is ordered
            // correctly only as far as those strings sort in time order. Every insert or add takes
            // a lock on the list object.
            try
            {

                // An empty list just receives the record, with no comparison.
                if (WeiTuoDataList.Count == 0)
                {
                    WeiTuoDataList.Add(p);
                    return;
                }//搜索日期记录，如果找到相同的日期，判断时间是否相同
                // Records dated today or later are placed by scanning from the front, because
                // newest-first order puts them there. Older records are placed by scanning from
                // the back.
                if (Utils.nvl(p.date).CompareTo(Utils.getCurrentDate()) >= 0) //当日及以后，从头开始判断
                {
                    for (int j = 0; j < WeiTuoDataList.Count; j++)
                    {
                        // Same date: if the times are equal, the larger order number goes first. A
                        // later time goes before j. An earlier time keeps scanning, and if j is
                        // the last row the record is appended.
                        if (p.date == WeiTuoDataList[j].date)
                        {
                            // Example: the list holds 10:05 and 09:00 on the same day, and p is at
                            // 09:30. At j=0, p is earlier, so the scan goes on. At j=1, p is
                            // later, so it is inserted at index 1.
                            if (Utils.nvl(p.time).CompareTo(WeiTuoDataList[j].time) == 0)//如果时间相同，再根据orderNo排序记录。
                            {
                                if (Utils.nvl(p.orderNo).CompareTo(WeiTuoDataList[j].orderNo) > 0)
                                {
                                    lock (this.WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(j, p);	//插入在j的前面
                                    }
                                }
                                else
                                {
                                    // When p's order number is not larger, it goes directly after
                                    // j, appended when j is the last row.
                                    if (j == WeiTuoDataList.Count - 1) //插到最末尾
                                    {
                                        lock (this.WeiTuoDataList)
                                        {
                                            WeiTuoDataList.Add(p);		//插入在j后
                                        }
                                    }
                                    else
                                    {
                                        lock (this.WeiTuoDataList)
                                        {
                                            WeiTuoDataList.Insert(j + 1, p);		//插入在j后
                                        }
                                    }
                                }
                                break;
                            }
                            else
                            {
                                if (Utils.nvl(p.time).CompareTo(WeiTuoDataList[j].time) > 0)
                                {
                                    lock (this.WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(j, p);	//插入在j的前面
                                    }
                                    break;
                                }
                                else  //如果是最后一项，则插到最后
                                {
                                    if (j == WeiTuoDataList.Count - 1) //插到最末尾
                                    {
                                        lock (this.WeiTuoDataList)
                                        {
                                            WeiTuoDataList.Add(p);	//插入在j后
                                            break;
                                        }
                                    }
                                }//继续比较后面的。
                            }

                        }
                        else
                        {
                            // Different date: a newer p goes before row j, and an older p keeps
                            // scanning toward later rows.
                            if (Utils.nvl(p.date).CompareTo(WeiTuoDataList[j].date) > 0) //p时间比i的晚，插到i的前边
                            {
                                lock (this.WeiTuoDataList)
                                {
                                    WeiTuoDataList.Insert(j, p);
                                }
                                break;
                            }
                            else if (Utils.nvl(p.date).CompareTo(WeiTuoDataList[j].date) < 0)//p时间比i的早，继续循环
                            {

                                continue;
                            }
                        }
                    }
                }
                else
                {
                    //历史日期的记录，从末尾往前判断。
                    for (int i = WeiTuoDataList.Count - 1; i >= 0; i--)  //i的最小值为0，必须要大于等于0
                    {
                        if (p.date == WeiTuoDataList[i].date)
                        {
                            // Same date and p is later: keep moving toward the front, inserting at
                            // index 0 if i reaches the first row.
                            if (Utils.nvl(p.time).CompareTo(WeiTuoDataList[i].time) > 0)//p时间比i的晚，再与前一条比较
                            {
                                if (i == 0) //插到最前面
                                {
                                    lock (this.WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(0, p);	//插入在最前面
                                    }
                                    break;
                                }
                                continue;
                            }
                            else if (Utils.nvl(p.time).CompareTo(WeiTuoDataList[i].time) == 0)//如果时间相同，再根据orderNo排序记录。
                            {
                                // Equal times fall back to the order number. A larger number goes
                                // before i; otherwise p goes after i, appended when i is the last
                                // row.
                                if (Utils.nvl(p.orderNo).CompareTo(WeiTuoDataList[i].orderNo) > 0)
                                {
                                    lock (this.WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(i, p);	//插入在i的前面
                                    }
                                }
                                else
                                {
                                    if (i == WeiTuoDataList.Count - 1) //插到最末尾
                                    {
                                        lock (this.WeiTuoDataList)
                                        {
                                            WeiTuoDataList.Add(p);		//插入在i后
                                        }
                                    }
                                    else
                                    {
                                        lock (this.WeiTuoDataList)
                                        {
                                            WeiTuoDataList.Insert(i + 1, p);		//插入在i后
                                        }
                                    }
                                }
                                break;
                            }
                            else
                            {
                                // Example: the list holds 10:00 and 09:00 on the same older day,
                                // and p is at 09:30. At i=1, p is later, so the scan continues. At
                                // i=0, p is earlier, so it is inserted at index 1.
                                if (Utils.nvl(p.time).CompareTo(WeiTuoDataList[i].time) < 0)
                                {
                                    lock (this.WeiTuoDataList)
                                    {
                                        if (i == WeiTuoDataList.Count - 1) //插到最末尾
                                        {
                                            WeiTuoDataList.Add(p);	//插入在i后
                                        }
                                        else
                                            WeiTuoDataList.Insert(i + 1, p);	//插入在i后
                                    }
                                    break;
                                }
                                else  //如果是第一项，则插到最前面
                                {
                                    if (i == 0) //插到最前面
                                    {
                                        lock (this.WeiTuoDataList)
                                        {
                                            WeiTuoDataList.Insert(0, p);	//插入在最前面
                                            break;
                                        }
                                    }
                                }

                            }
                        }
                        else            //日期不相同
                        {
                            // Different date and p is newer: keep moving toward the front. At i ==
                            // 0 it is inserted at the head.
                            if (Utils.nvl(p.date).CompareTo(WeiTuoDataList[i].date) > 0) //p日期比i的晚，继续往前比较
                            {
                                if (i == 0) //插到最前面
                                {
                                    lock (this.WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(0, p);	//插入在最前面
                                        break;
                                    }
                                }
                            }
                            else if (Utils.nvl(p.date).CompareTo(WeiTuoDataList[i].date) < 0)//p日期比i的早，插到i的后边
                            {
                                // p is older than row i, so it goes directly after i, appended
                                // when i is the last row.
                                lock (this.WeiTuoDataList)
                                {
                                    if (i == WeiTuoDataList.Count - 1) //插到最末尾
                                    {
                                        WeiTuoDataList.Add(p);	//插入在i后
                                    }
                                    else
                                        WeiTuoDataList.Insert(i + 1, p);
                                }
                                break;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure while placing the record is logged. The list keeps whatever state it
                // had reached.
                this.logException(ex);
            }
        }

    }
}
