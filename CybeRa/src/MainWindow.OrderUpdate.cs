/*
 * Turns order responses from the trading server into WeiTuoInfo rows for MainWindow and keeps each
 * row findable by system number, local number and order number through weituoDataDic,
 * weituoDataDicLocal and weituoDataDicOrderNo. updateOrderData maps a whole batch and then hands
 * it to frush_OrderData_Load on the UI thread through the Dispatcher. frush_OrderData_Load
 * registers the new rows and adds GuaDanInfo rows for orders whose status is TRADE_STATUS_YIPAIDUI
 * or TRADE_STATUS_BUFEN. addOrderData handles one response at a time, updates the row already
 * known by that system number or places a new row in WeiTuoDataList or under a parent strategy
 * row. updateOrderSystemNo attaches a server system number to a row known so far only by its local
 * number.
 */
#region Using Directives
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Packaging;
using System.Linq;
using System.Media;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Timers;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using System.Xml.Serialization;
using CommonClassLib;
using CommonFunction;
using CybeRa.bean;
using CybeRa.common;
using Constants = CybeRa.common.Constants;
using System.Windows.Forms;
#endregion

namespace CybeRa
{
    public partial class MainWindow
    {
        /// <summary>
        /// Maps each record in obj.infoT to a new WeiTuoInfo, field by field. It does not touch the
        /// lookup tables or the display lists itself. Instead it queues frush_OrderData_Load with
        /// the mapped rows, so registration and list changes happen on the UI thread after this
        /// method has already returned.
        /// </summary>
        private void updateOrderData(NetInfo obj)
        {
            try
            {
                // The field layout from OrderResponseInfo.MyPropToString() is passed with the raw
                // text to build the records. If parsing or mapping throws, the catch at the end
                // only logs, and frush_OrderData_Load is not queued for this batch.
                List<CommonClassLib.OrderResponseInfo> tmpArr = CommonFunction.CommonFunction.ObjectListFromString<CommonClassLib.OrderResponseInfo>(CommonClassLib.OrderResponseInfo.MyPropToString(), obj.infoT);

                // weituoList receives every mapped order. guadanList receives only the ones the
                // second loop selects.
                List<WeiTuoInfo> weituoList = new List<WeiTuoInfo>();
                List<GuaDanInfo> guadanList = new List<GuaDanInfo>();
                List<WeiTuoInfo> weituoListAll = new List<WeiTuoInfo>();
                for (int i = 0; i < tmpArr.Count; i++)
                {
                    CommonClassLib.OrderResponseInfo tmpInfo = tmpArr[i];
                    // Every response in the batch gets a brand-new row, and no existing row is
                    // reused. Rows that are already loaded are filtered out later by system number
                    // in frush_OrderData_Load.
                    WeiTuoInfo info = new WeiTuoInfo();
                    // An order number of "0" is handled the same way as a missing one and stored
                    // as an empty string, so the value "0" is never kept as an order number.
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
                    info.buySale = Utils.getBuySaleByCode(tmpInfo.buySale);
                    info.tradeNumber = tmpInfo.orderNumber;
                    // priceType "2" leaves tradePrice unset. Other price types copy orderPrice as
                    // received, without the decimal formatting that addOrderData applies.
                    if (!tmpInfo.priceType.Equals("2"))
                    {
                        info.tradePrice = tmpInfo.orderPrice;
                    }                    
                    info.okNumber = tmpInfo.filledNumber;
                    info.okAdvPrice = tmpInfo.filledPrice;
                    info.localNo = tmpInfo.localNo;
                    // updateMaxLocalNo is called for every record in the batch, including records
                    // that frush_OrderData_Load later skips as duplicates.
                    updateMaxLocalNo(info.localNo);
                    info.systemNo = tmpInfo.systemNo;
                    info.time = tmpInfo.orderTime;
                    info.submitTime = tmpInfo.orderTime;
                    info.date = tmpInfo.orderDate;
                    info.fillType = tmpInfo.tradeType;
                    info.userId = currentUser;
                    info.priceType = tmpInfo.priceType;
                    // orderType is derived from the price type code that was just copied, so the
                    // two always come from the same response field.
                    info.orderType = Utils.getOrderTypeByCd(info.priceType);
                    info.xiadanUser = currentUser;
                    string orderMethod = tmpInfo.orderMethod;
                    string acceptType = tmpInfo.acceptType;
                    info.accountNo = tmpInfo.accountNo;
                    // If no contract is found, name, currency and exchange name stay unset and
                    // tmpDotLen stays 0. The average-price fallback below is then formatted with a
                    // dot length of 0.
                    HeYueInfo heyueInfo = getHeyueInfoByCode(info.code);
                    int tmpDotLen = 0;
                    if (heyueInfo != null)
                    {
                        info.name = heyueInfo.name;
                        tmpDotLen = heyueInfo.dotLength;
                        info.currencyName = heyueInfo.currencyName;
                        info.tradeAddress = heyueInfo.jiaoyisuo_name;
                    }
                    // orderState codes "1" through "7" each select one status constant. Codes "2"
                    // to "4" also set TRADE_RESPONSE_SUCCESS. Codes "5" and "6" set the canceled
                    // response and fill in the cancel fields. Any other code leaves status and
                    // responseInfo unset.
                    if (Utils.nvl(tmpInfo.orderState) == "1")
                    {
                        info.status = Constants.TRADE_STATUS_YIQINGQIU;
                    }
                    else if (Utils.nvl(tmpInfo.orderState) == "2")
                    {
                        info.status = Constants.TRADE_STATUS_YIPAIDUI;
                        info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                        orderMethod = "1";
                    }
                    else if (Utils.nvl(tmpInfo.orderState) == "3")
                    {
                        info.status = Constants.TRADE_STATUS_BUFEN;
                        info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                        orderMethod = "1";
                    }
                    else if (Utils.nvl(tmpInfo.orderState) == "4")
                    {
                        info.status = Constants.TRADE_STATUS_WANQUAN;
                        info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                        orderMethod = "1";
                    }
                    else if (Utils.nvl(tmpInfo.orderState) == "5")
                    {
                        info.status = Constants.TRADE_STATUS_YICHEYUDAN;
                        info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS_CANCELED;
                        // The batch load has no separate cancel data, so it uses the order time as
                        // the cancel time and the logged-in user as the cancel user. addOrderData
                        // instead reads cancelTime and cancelUserId from the response.
                        info.chedanTime = info.time;
                        info.chedanUser = info.userId;
                        orderMethod = "3";                        
                    }
                    else if (Utils.nvl(tmpInfo.orderState) == "6")
                    {
                        info.status = Constants.TRADE_STATUS_YICHEDAN;
                        info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS_CANCELED;
                        info.chedanTime = info.time;
                        info.chedanUser = info.userId;
                        orderMethod = "3";
                    }
                    else if (Utils.nvl(tmpInfo.orderState) == "7")
                    {
                        info.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                    }
                    // Three of the cell colours come from status, buy/sell side and add/reduce, so
                    // they must be computed after those fields are final.
                    info.cellFontColor = Utils.getStatusColor(info.status);
                    info.cellFontColor2 = Utils.getBuySaleFontColor(info.buySale);
                    // Every batch-loaded row is marked TRADE_KAIPING_KAICANG whatever the response
                    // says. addOrderData reads addReduce from the response, but only for some
                    // exchanges.
                    info.addReduce = Constants.TRADE_KAIPING_KAICANG;
                    info.cellFontColor3 = Utils.getKaiPingFontColor(info.addReduce);
                    // A missing filled quantity becomes "0" before it is parsed. Any positive
                    // count, for example "3", colours the filled column red. A count of "0" keeps
                    // the normal data font brush.
                    if (Utils.isNull(info.okNumber))
                    {
                        info.okNumber = "0";
                    }
                    if (Utils.PaseInt(info.okNumber) > 0)
                    {
                        info.cellFontColor4 = System.Windows.Media.Brushes.Red;
                    }
                    else
                    {
                        info.cellFontColor4 = other_brush_font_data;
                    }
                    // An empty filled price is replaced by zero formatted with the contract's dot
                    // length. With no contract that length is 0.
                    if (Utils.isNull(info.okAdvPrice))
                    {
                        info.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", tmpDotLen);
                    }                   
                    // Background and font brushes are copied from the window's current brush
                    // fields onto each row when the row is built.
                    info.dataBackColor = other_brush_back_data;
                    info.dataFontColor = other_brush_font_data;
                    info.headerBackColor = other_brush_back_header;
                    info.headerFontColor = other_brush_font_header;
                    DateTimeConverter converter = new DateTimeConverter();
                    // tradeType is derived from FIsRiskOrder. The batch path does not run the
                    // stop-setting updates that addOrderData runs for risk orders.
                    info.tradeType = Utils.getTradeTypeNameByCode(tmpInfo.FIsRiskOrder);
                    // Trigger, stop and reduce fields get fixed defaults in the batch load.
                    // validDate copies the order date, and the fee is zero formatted with
                    // moneyDotLen.
                    info.toubao = xiadanInfo.Normal_WeiTuo_Type;
                    info.reduceType = "";
                    info.triggerMethod = "无";
                    info.triggerCondition = "无";
                    info.triggerPrice = "0";
                    info.validDate = info.date;
                    info.stopAddPrice = "0";
                    info.stopReducePrice = "0";
                    info.shouxufei = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);
                    weituoList.Add(info);
                }

                // The second pass converts every order whose status is TRADE_STATUS_YIPAIDUI or
                // TRADE_STATUS_BUFEN into a GuaDanInfo. For example, a batch with states "2", "4"
                // and "3" yields two guadan rows, one for state "2" and one for state "3".
                for (int i = 0; i < weituoList.Count; i++)
                {
                    WeiTuoInfo ty = weituoList[i];
                    if (ty.status.Equals(Constants.TRADE_STATUS_YIPAIDUI) || ty.status.Equals(Constants.TRADE_STATUS_BUFEN))
                    {                        
                        GuaDanInfo guadan = changeWeiTuoToGuaDan(ty);
                        guadanList.Add(guadan);
                    }
                }              
                
                // BeginInvoke at Send priority queues the refresh on the UI thread without waiting
                // for it. frush_OrderData_Load reads the parameter array by index, so the order
                // weituo list, guadan list, account must stay as it is.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new FrushLoadOrderDataEvent(frush_OrderData_Load), new object[] { weituoList, guadanList, obj.accountNo });
            }
            catch (Exception ex)
            {                
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "updateorderdata");
            }
        }        

        /// <summary>
        /// 委托数据处理完后在界面线程刷新委托：paramsObj依次为委托列表、挂单列表、账户。
        /// 委托登记到按系统号、本地号、定单号查找的三个表，按时间顺序加到委托列表和显示列表；
        /// 挂单列表中还没有的挂单加到挂单列表。
        /// </summary>
        private void frush_OrderData_Load(object[] paramsObj)
        {
            try
            {
                // Only indexes 0 and 1 are read here. The account number passed at index 2 is not
                // used in this method.
                List<WeiTuoInfo> weituoList = paramsObj[0] as List<WeiTuoInfo>;
                List<GuaDanInfo> guadanList = paramsObj[1] as List<GuaDanInfo>;

                for (int i = 0; i < weituoList.Count; i++)
                {
                    WeiTuoInfo info = weituoList[i];
                    // 已经有的委托不再添加
                    if (!Utils.isNull(info.systemNo) && weituoDataDic.ContainsKey(info.systemNo))
                    {
                        continue;
                    }
                    if (!Utils.isNull(info.systemNo))
                    {
                        weituoDataDic.TryAdd(info.systemNo, info);
                    }
                    // The local-number and order-number tables keep the first row seen for each
                    // key. A later row with the same local number is still listed but cannot be
                    // reached through that key.
                    if (!Utils.isNull(info.localNo) && !weituoDataDicLocal.ContainsKey(info.localNo))
                    {
                        weituoDataDicLocal.TryAdd(info.localNo, info);
                    }
                    if (!Utils.isNull(info.orderNo) && !weituoDataDicOrderNo.ContainsKey(info.orderNo))
                    {
                        weituoDataDicOrderNo.TryAdd(info.orderNo, info);
                    }
                    addWeituoInfoToWeituoDataListAndDisplayList(info);
                }

                // The lock matches the one addOrderData takes when it reads and adds guadan rows.
                // Duplicates are detected by systemNo with a linear FirstOrDefault search, one
                // search per incoming guadan row.
                lock (GuaDanDataList)
                {
                    for (int i = 0; i < guadanList.Count; i++)
                    {
                        if (GuaDanDataList.FirstOrDefault(p => p.systemNo == guadanList[i].systemNo) == null)
                        {
                            GuaDanDataList.Add(guadanList[i]);
                        }
                    }
                }

                // 用户刷新委托时恢复刷新按钮并结束加载界面
                if (isFrushWeituoDataList)
                {
                    // The button and the loading view are restored here, after the rows are in
                    // place, and only when a user-started refresh set isFrushWeituoDataList.
                    button_FrushWeiTuoData.IsEnabled = true;
                    endLoadData();
                    isFrushWeituoDataList = false;
                }
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "frush_orderdata_load");
            }
        }

        /// <summary>
        /// Applies a single order response. If a row is already registered under the response's
        /// system number, that row is updated in place on the calling thread. Otherwise a new row
        /// is built and placed in a list through Dispatcher.Invoke, which blocks until the UI
        /// thread has finished the placement.
        /// </summary>
        private void addOrderData(CommonClassLib.OrderResponseInfo tmpInfo)
        {
            try
            {
                WeiTuoInfo info = null;
                bool IsAdd = false;
                // IsAdd records that no row was found. An existing row is overwritten field by
                // field below and is never added to any list again.
                info = getWeituoInfoBySystemNo(tmpInfo.systemNo);
                if (info == null)
                {
                    info = new WeiTuoInfo();
                    IsAdd = true;
                }
                // As in the batch load, "0" and a missing order number both become an empty
                // string.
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
                HeYueInfo heyueInfo = getHeyueInfoByCode(info.code);
                if (heyueInfo == null)
                {
                    //因为期权合约判断生成要根据行情数据这个比较晚，所以这里要判断生成合约，避免加载入库因期权合约未生成不能入库
                    if (optionContractData != null)
                    {
                        // The search starts at index 1, so optionContractData[0] is never matched.
                        // A line matches when it starts with the order's code, "@" and the
                        // exchange code. For example, code X on exchange Y matches a line
                        // beginning "X@Y".
                        for (int i = 1; i < optionContractData.Length; i++)
                        {
                            string tmpOptionContractStr = optionContractData[i].Trim();
                            if (tmpOptionContractStr.StartsWith(info.code + "@" + info.jiaoyisuo_code))
                            {
                                CommonClassLib.UseContract uc = new CommonClassLib.UseContract();
                                uc.MyReadString(tmpOptionContractStr);
                                // Only the first matching line is used. It is registered through
                                // addOrUpdateContractAndHeyueAndStockInfoByUseContract and then
                                // looked up again by uc.code.
                                addOrUpdateContractAndHeyueAndStockInfoByUseContract(uc, true);
                                heyueInfo = getHeyueInfoByCode(uc.code);
                                break;
                            }
                        }
                    }
                    // If there is still no contract, the raw response is kept in
                    // optionOrderInfoList. The method then returns before any table or list is
                    // changed, so for now the order is in none of them.
                    if (heyueInfo == null)
                    {
                        optionOrderInfoList.Add(tmpInfo);
                        this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "合约" + tmpInfo.code + "不存在，委托数据系统号=" + tmpInfo.systemNo + "加载失败，如果是期权数据，会在期权合约加载完后生成！");
                        return;
                    }
                }
                int tmpDotLen = 0;
                if (heyueInfo != null)
                {
                    info.name = heyueInfo.name;
                    tmpDotLen = heyueInfo.dotLength;
                    info.currencyName = heyueInfo.currencyName;
                    info.tradeAddress = heyueInfo.jiaoyisuo_name;
                }
                // Buy/sell side, quantities and the display-size fields are copied on every call.
                // An existing row therefore always reflects the latest response for these fields.
                info.buySale = Utils.getBuySaleByCode(tmpInfo.buySale);
                info.tradeNumber = tmpInfo.orderNumber;
                info.MaxShow = tmpInfo.MaxShow;
                info.MinQty = tmpInfo.MinQty;
                // Price types "2" and "4" leave tradePrice as it was. For an existing row this
                // keeps the earlier price instead of clearing it.
                if (tmpInfo.priceType != "2" && tmpInfo.priceType != "4")
                {
                    info.tradePrice = Utils.getFormatMoney_DotLenOld(tmpInfo.orderPrice, tmpDotLen);
                }
                info.okNumber = tmpInfo.filledNumber;
                //为了保证统计正确，这里保留2位小数
                info.okAdvPrice = Utils.getFormatMoney_DotLenForDealer(tmpInfo.filledPrice, tmpDotLen + 2);
                // ActOkAdvPrice keeps the raw filled price text. The strategy branch below parses
                // it into ActOkAdvPriceOld.
                info.ActOkAdvPrice = tmpInfo.filledPrice;
                info.localNo = tmpInfo.localNo;
                updateMaxLocalNo(info.localNo);
                info.strategyId = tmpInfo.strategyId;
                // A local number starting with "SC" sets isForcePingCang. The flag is only ever
                // set here, never cleared. localNo must be non-null at this point, otherwise
                // StartsWith throws and the order is logged as failed.
                if (info.localNo.StartsWith("SC"))
                {
                    info.isForcePingCang = true;
                }
                info.systemNo = tmpInfo.systemNo;
                info.time = tmpInfo.orderTime;
                info.date = tmpInfo.orderDate;
                info.fillType = tmpInfo.tradeType;
                // Unlike the batch load, which uses the logged-in user, the user and the
                // order-placing user are taken from the response's userId.
                info.userId = tmpInfo.userId;//用户账户
                info.chedanUser = tmpInfo.cancelUserId;
                info.xiadanUser = tmpInfo.userId;
                info.priceType = tmpInfo.priceType;
                info.orderType = Utils.getOrderTypeByCd(info.priceType);
                string orderMethod = tmpInfo.orderMethod;
                string acceptType = tmpInfo.acceptType;
                info.accountNo = tmpInfo.accountNo;
                // status is reset to an empty string first. An existing row whose new orderState
                // is unknown therefore loses its old status, and getStatusColor receives the empty
                // string.
                info.status = "";
                if (Utils.nvl(tmpInfo.orderState) == "1")
                {
                    info.status = Constants.TRADE_STATUS_YIQINGQIU;
                }
                else if (Utils.nvl(tmpInfo.orderState) == "2")
                {
                    info.status = Constants.TRADE_STATUS_YIPAIDUI;
                    info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                    orderMethod = "1";
                }
                else if (Utils.nvl(tmpInfo.orderState) == "3")
                {
                    info.status = Constants.TRADE_STATUS_BUFEN;
                    info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                    orderMethod = "1";
                }
                else if (Utils.nvl(tmpInfo.orderState) == "4")
                {
                    info.status = Constants.TRADE_STATUS_WANQUAN;
                    info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                    orderMethod = "1";
                }
                else if (Utils.nvl(tmpInfo.orderState) == "5")
                {
                    info.status = Constants.TRADE_STATUS_YICHEYUDAN;
                    info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS_CANCELED;
                    // Cancel time and cancel user come from the response here, whereas the batch
                    // load uses the order time and the current user.
                    info.chedanTime = tmpInfo.cancelTime;
                    info.chedanUser = tmpInfo.cancelUserId;
                    orderMethod = "3";
                }
                else if (Utils.nvl(tmpInfo.orderState) == "6")
                {
                    info.status = Constants.TRADE_STATUS_YICHEDAN;
                    info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS_CANCELED;
                    info.chedanTime = tmpInfo.cancelTime;
                    info.chedanUser = tmpInfo.cancelUserId;
                    orderMethod = "3";
                }
                else if (Utils.nvl(tmpInfo.orderState) == "7")
                {
                    info.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                }               
                // The status colour is read through nvl, so it is computed even when no state code
                // matched.
                info.cellFontColor = Utils.getStatusColor(Utils.nvl(info.status));
                info.cellFontColor2 = Utils.getBuySaleFontColor(info.buySale);
                if (Utils.isNull(info.okNumber))
                {
                    info.okNumber = "0";
                }
                // A positive filled count turns the filled column red, and the colour is
                // recomputed on every update. For example, a count going from "0" to "2" switches
                // the colour.
                if (Utils.PaseInt(info.okNumber) > 0)
                {
                    info.cellFontColor4 = System.Windows.Media.Brushes.Red;
                }
                else
                {
                    info.cellFontColor4 = other_brush_font_data;
                }
                // okAdvPrice was just formatted from filledPrice. This fallback only applies when
                // that formatting produced nothing.
                if (Utils.isNull(info.okAdvPrice))
                {
                    info.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", tmpDotLen);
                }
                info.dataBackColor = other_brush_back_data;
                info.dataFontColor = other_brush_font_data;
                info.headerBackColor = other_brush_back_header;
                info.headerFontColor = other_brush_font_header;
                //无论止损还是止盈都是分别取值，只存储一个值
                info.stopAddPrice = "0";
                info.stopReducePrice = "0";
                // tradeType is derived on every call, so an update can change it if FIsRiskOrder
                // changes.
                info.tradeType = Utils.getTradeTypeNameByCode(tmpInfo.FIsRiskOrder);
                //如果是风险控制委托
                if (tmpInfo.FIsRiskOrder == "Y")
                {
                    // For risk orders, the part of the local number after the first two characters
                    // is the yingsunNo of a stop setting. For example, a local number "AB123" that
                    // carries the required prefix links to the setting with yingsunNo "123".
                    if (info.localNo.StartsWith(Constants.YINGSUN_ORDER_LOCALNO_START))
                    {
                        info.yingsunNo = info.localNo.Substring(2);
                        YingSunSetInfo tmpYinsunInfo = yingsunsetDataList.FirstOrDefault(p => p.yingsunNo == info.yingsunNo);
                        if (tmpYinsunInfo != null)
                        {
                            // The matched setting follows its order. Fully filled sets the setting
                            // status from code "5", and partly filled from code "4". Either cancel
                            // status uses code "3" and sets canceledQuantity to ordered minus
                            // filled, for example 10 ordered and 4 filled gives "6". Other
                            // statuses leave the setting unchanged.
                            if (info.status == Constants.TRADE_STATUS_WANQUAN)
                            {
                                tmpYinsunInfo.status = Utils.getYingSunSetStatusNameByCode("5");
                                tmpYinsunInfo.filledQuantity = info.okNumber;
                            }
                            else if (info.status == Constants.TRADE_STATUS_BUFEN)
                            {
                                tmpYinsunInfo.status = Utils.getYingSunSetStatusNameByCode("4");
                                tmpYinsunInfo.filledQuantity = info.okNumber;
                            }
                            else if (info.status == Constants.TRADE_STATUS_YICHEDAN || info.status == Constants.TRADE_STATUS_YICHEYUDAN)
                            {
                                tmpYinsunInfo.status = Utils.getYingSunSetStatusNameByCode("3");
                                tmpYinsunInfo.filledQuantity = info.okNumber;
                                tmpYinsunInfo.canceledQuantity = (Utils.PaseInt(info.tradeNumber) - Utils.PaseInt(info.okNumber)).ToString();
                            }
                        }
                    }
                }
                info.toubao = xiadanInfo.Normal_WeiTuo_Type;
                info.reduceType = "";
                info.triggerMethod = "无";
                info.triggerCondition = "无";
                // The trigger price is formatted with the contract's dot length. When formatting
                // yields nothing, zero is formatted with the same length instead.
                info.triggerPrice = Utils.getFormatMoney_DotLenOld(tmpInfo.triggerPrice, tmpDotLen);
                info.triggerPrice = Utils.isNull(info.triggerPrice) ? Utils.getFormatMoney_DotLenOld("0", tmpDotLen) : info.triggerPrice;
                info.validDate = Utils.getValidateByCode(tmpInfo.validDate);
                // add/reduce and its colour are read from the response only for exchange codes
                // accepted by isInnerContractNew or isInnerContractNengYuan. Rows from other
                // exchanges keep whatever values they already had.
                if (Utils.isInnerContractNew(info.jiaoyisuo_code) || Utils.isInnerContractNengYuan(info.jiaoyisuo_code))
                {
                    info.addReduce = Utils.getAddReduceByCode(tmpInfo.addReduce);
                    info.cellFontColor3 = Utils.getAddReduceColor(info.addReduce);
                }
                info.shouxufei = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);                
                // Each table keeps the first row registered under a key. A new row is registered
                // here before it is placed in a list, so lookups already see it before
                // Dispatcher.Invoke runs.
                if (!weituoDataDic.ContainsKey(info.systemNo))
                {
                    weituoDataDic.TryAdd(info.systemNo, info);
                }
                if (!weituoDataDicLocal.ContainsKey(info.localNo))
                {
                    weituoDataDicLocal.TryAdd(info.localNo, info);
                }
                if (!Utils.isNull(info.orderNo) && !weituoDataDicOrderNo.ContainsKey(info.orderNo))
                {
                    weituoDataDicOrderNo.TryAdd(info.orderNo, info);
                }
                /*判断当前子策略是否已经在主策略程序里面添加
                 过，如果不存在则加入，否则则更新主策略程序里面的各字段*/
                if (IsAdd)
                {
                    //放在这里是为了从查询策略过来直接打开策略，其中内部有加载本地循环委托的代码
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        //添加套利子策略
                        //oldFilledNum用于统计成交数据的，初始化为委托中已经成交数
                        if (!Utils.isNull(info.strategyId))
                        {
                            // ActOkAdvPriceOld records the filled price, parsed as a decimal, at
                            // the moment the row is first added, alongside the filled count in
                            // oldFilledNum.
                            info.oldFilledNum = Utils.PaseInt(info.okNumber);
                            info.ActOkAdvPriceOld = Utils.PaseDecimal(info.ActOkAdvPrice);
                            string tmpStrategyId = "";
                            string tmpStrategyOrderNo = "";
                            string isSafe = "";
                            // For example, strategyId "S1;N9;1" gives id "S1", linked order number
                            // "N9" and safe flag "1". A plain "S1" gives only the id, with no
                            // linked order.
                            if (info.strategyId.IndexOf(";") >= 0)
                            {
                                //自动主动下单格式为strategyId;orderNo;安全标志（1安全，0不安全）
                                string[] tmpArr = info.strategyId.Split(';');
                                tmpStrategyId = tmpArr[0];
                                if (tmpArr.Length > 1)
                                {
                                    tmpStrategyOrderNo = tmpArr[1];
                                }
                                if (tmpArr.Length > 2)
                                {
                                    isSafe = tmpArr[2];
                                }
                            }
                            else
                            {
                                tmpStrategyId = info.strategyId;
                            }
                            if (tmpStrategyOrderNo != "")
                            {
                                // The linked order is attached even when the flag is not "1", but
                                // it is only marked isSafeOrder for "1". This code never clears
                                // the mark.
                                WeiTuoInfo zhudongWeituo = getWeituoInfoByOrderNo(tmpStrategyOrderNo);
                                if (zhudongWeituo != null && isSafe == "1")
                                {
                                    zhudongWeituo.isSafeOrder = true;
                                }
                                info.zhudongWeituoInfo = zhudongWeituo;
                            }
                            // The parent strategy row is keyed by its local number. If it is not
                            // registered yet, strategyAllOrderList is searched for a row whose
                            // localNo followed by strategyId equals the id. A hit is registered
                            // under that combined key and added to WeiTuoDataList.
                            WeiTuoInfo weituo = getWeituoInfoByLocalNo(tmpStrategyId);
                            if (weituo == null)
                            {
                                weituo = strategyAllOrderList.FirstOrDefault(p => p.localNo + p.strategyId == tmpStrategyId);
                                if (weituo != null)
                                {
                                    weituoDataDicLocal.TryAdd(tmpStrategyId, weituo);
                                    addWeituoInfoToWeituoDataList(weituo);
                                }
                            }
                            if (weituo != null)
                            {
                                info.strategyWeituoInfo = weituo;
                                // A child whose code equals the parent's code is linked through
                                // strategyWeituoInfo but is placed in no list. Only children on
                                // other codes go into the parent's WeiTuoDataList.
                                if (weituo.code != info.code)
                                {
                                    // Children are matched by localNo inside the parent's list. A
                                    // match is updated in place, and no match leads to an ordered
                                    // insert.
                                    WeiTuoInfo subWeituo = weituo.WeiTuoDataList.FirstOrDefault(p => p.localNo == info.localNo);
                                    if (subWeituo == null)
                                    {
                                        //需要判断时间顺序，以前面策略顺序为准，后面的子策略在前面拆单策略委托后面的按照时间戳插入，否则加到后面
                                        //子策略操作是单独一条数据
                                        bool IsInsert = false;
                                        // The parent's list is kept newest first. The row goes
                                        // before the first child with an earlier date, or with the
                                        // same date and an earlier time. Because dates and times
                                        // are compared as strings, they must share one fixed-width
                                        // format. For example, a 10:05 row among children at 10:07
                                        // and 10:01 lands at index 1.
                                        for (int i = 0; i < weituo.WeiTuoDataList.Count; i++)
                                        {
                                            WeiTuoInfo tmpChilrenWeituo = weituo.WeiTuoDataList[i];
                                            // If either date is missing, the row is appended at
                                            // once and no further children are compared.
                                            if (Utils.isNull(info.date) || Utils.isNull(tmpChilrenWeituo.date))
                                            {
                                                weituo.WeiTuoDataList.Add(info);
                                                IsInsert = true;
                                                break;
                                            }
                                            else
                                            {
                                                if (info.date.CompareTo(tmpChilrenWeituo.date) > 0)
                                                {
                                                    weituo.WeiTuoDataList.Insert(i, info);
                                                    IsInsert = true;
                                                    break;
                                                }                                                
                                                else if (info.date.CompareTo(tmpChilrenWeituo.date) == 0)
                                                {
                                                    if (info.time.CompareTo(tmpChilrenWeituo.time) > 0)
                                                    {
                                                        weituo.WeiTuoDataList.Insert(i, info);
                                                        IsInsert = true;
                                                        break;
                                                    }
                                                    else if (info.time.CompareTo(tmpChilrenWeituo.time) == 0)
                                                    {
                                                        // On an exact date and time tie, the strategy
                                                        // definition decides. If the two legs have different
                                                        // orderType and the existing child's leg is
                                                        // MODAL_BEIDONG, the new row goes right after it. In
                                                        // every other tie case it goes before.
                                                        StrategyCombination tmpStrategy = strategySelfDefineList.FirstOrDefault(p => p.fKeyId == weituo.strategyId);
                                                        if (tmpStrategy != null)
                                                        {
                                                            StrategyDetailDef tmpStrategy1 = tmpStrategy.selfList.FirstOrDefault(p => p.code == info.code);
                                                            StrategyDetailDef tmpStrategy2 = tmpStrategy.selfList.FirstOrDefault(p => p.code == tmpChilrenWeituo.code);
                                                            if (tmpStrategy1 != null && tmpStrategy2 != null && tmpStrategy1.orderType != tmpStrategy2.orderType)
                                                            {
                                                                if (tmpStrategy2.orderType == Constants.MODAL_BEIDONG)
                                                                {
                                                                    if (i < weituo.WeiTuoDataList.Count - 1)
                                                                    {
                                                                        weituo.WeiTuoDataList.Insert(i + 1, info);
                                                                    }
                                                                    else
                                                                    {
                                                                        weituo.WeiTuoDataList.Add(info);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    weituo.WeiTuoDataList.Insert(i, info);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                weituo.WeiTuoDataList.Insert(i, info);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            weituo.WeiTuoDataList.Insert(i, info);
                                                        }
                                                        IsInsert = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        // This point is reached when every child is newer than the
                                        // row, or when the list is empty. The row then goes last.
                                        if (!IsInsert)
                                        {
                                            weituo.WeiTuoDataList.Add(info);
                                        }
                                    }
                                    else
                                    {
                                        // The child that is already listed stays the displayed
                                        // object, and its fill and price fields are copied from
                                        // the freshly built row. info itself was registered above
                                        // only because its keys were new, so the lookup tables are
                                        // switched from info to subWeituo.
                                        subWeituo.tradeNumber = info.tradeNumber;
                                        subWeituo.tradePrice = info.tradePrice;
                                        subWeituo.tradePrice = info.tradePrice;
                                        subWeituo.status = info.status;
                                        subWeituo.cellFontColor = info.cellFontColor;
                                        subWeituo.okNumber = info.okNumber;
                                        subWeituo.ActOkAdvNumber = info.ActOkAdvNumber;
                                        subWeituo.okAdvPrice = info.okAdvPrice;
                                        subWeituo.ActOkAdvPrice = info.ActOkAdvPrice;
                                        subWeituo.shouxufei = info.shouxufei;
                                        subWeituo.cellFontColor4 = info.cellFontColor4;
                                        // TryRemove followed by TryAdd replaces an entry. Each key
                                        // is switched only if it is present.
                                        if (weituoDataDic.ContainsKey(info.systemNo))
                                        {
                                            WeiTuoInfo tmpdata = null;
                                            weituoDataDic.TryRemove(info.systemNo, out tmpdata);
                                            weituoDataDic.TryAdd(info.systemNo, subWeituo);
                                        }
                                        if (weituoDataDicLocal.ContainsKey(info.localNo))
                                        {
                                            WeiTuoInfo tmpdata = null;
                                            weituoDataDicLocal.TryRemove(info.localNo, out tmpdata);
                                            weituoDataDicLocal.TryAdd(info.localNo, subWeituo);
                                        }
                                        if (!Utils.isNull(info.orderNo) && weituoDataDicOrderNo.ContainsKey(info.orderNo))
                                        {
                                            WeiTuoInfo tmpdata = null;
                                            weituoDataDicOrderNo.TryRemove(info.orderNo, out tmpdata);
                                            weituoDataDicOrderNo.TryAdd(info.orderNo, subWeituo);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A strategy id whose parent cannot be found sends the row
                                // straight into WeiTuoDataList, under the same lock used for
                                // orders without a strategy.
                                lock (WeiTuoDataList)
                                {
                                    WeiTuoDataList.Add(info);
                                }
                            }
                        }
                        else
                        {
                            lock (WeiTuoDataList)
                            {
                                WeiTuoDataList.Add(info);
                            }
                        }
                    }));
                }
                // The guadan check runs for new and existing rows alike. A row with status
                // TRADE_STATUS_YIPAIDUI or TRADE_STATUS_BUFEN gets a GuaDanInfo only if none with
                // its systemNo exists. Existing guadan rows are neither updated nor removed here.
                GuaDanInfo guadanInfo = null;
                lock (GuaDanDataList)
                {
                    guadanInfo = GuaDanDataList.FirstOrDefault(p => p.systemNo == info.systemNo);
                }
                    if (guadanInfo == null && (info.status.Equals(Constants.TRADE_STATUS_YIPAIDUI) || info.status.Equals(Constants.TRADE_STATUS_BUFEN)))
                    {                       
                        // The conversion runs on the calling thread. Only the list add is passed
                        // to the UI thread, and it takes the list lock again there.
                        guadanInfo = changeWeiTuoToGuaDan(info);
                        //如果挂单数据里面不存在则添加
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            lock (GuaDanDataList)
                            {
                                GuaDanDataList.Add(guadanInfo);
                            }
                        }));
                    }
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "生成订单数据出错！" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "addorderdata");
                // If a failure happens during a user refresh, the button and the loading view are
                // restored on the UI thread. The flag is reset on the calling thread after Invoke
                // returns.
                if (isFrushWeituoDataList)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        button_FrushWeiTuoData.IsEnabled = true;
                        endLoadData();
                    }));
                    isFrushWeituoDataList = false;
                }
            }
        }
        
        private void insertOrderData(object[] objParam)
        {
            try
            {
                WeiTuoInfo weituo = objParam[0] as WeiTuoInfo;
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "insertorderdata");
            }
        }
        /// <summary>
        /// Binds obj.systemCode as the system number of the row found through obj.localSystemCode.
        /// It then registers that row in weituoDataDic so that later responses carrying the system
        /// number reach it.
        /// </summary>
        public void updateOrderSystemNo(CommonClassLib.NetInfo obj)
        {
            try
            {
                CommonClassLib.OrderInfo info = new CommonClassLib.OrderInfo();
                info.MyReadString(obj.infoT);                
                WeiTuoInfo weituo = null;
                bool isExist = false;
                // Strategy orders are looked up by the local code followed by info.strategyId.
                // This is the same combined key that addOrderData registers for parent rows.
                if (obj.localSystemCode.StartsWith(CybeRa.common.Constants.STRATEGY_ORDER_LOCALNO_START))
                {
                    weituo = getWeituoInfoByLocalNo(obj.localSystemCode + info.strategyId);
                    if (weituo != null)
                    {
                        // If the stock info has productType "D", the parent row itself takes the
                        // system number. Otherwise, including when no stock info is found, the
                        // child leg with the same code and buy/sell side takes it. If no such
                        // child exists, isExist stays false.
                        StockInfo stockinfo = getStockInfoByCode(info.code);
                        //普通期货（只包含保证金）情况
                        if (stockinfo != null && stockinfo.productType == "D")
                        {
                            weituo.systemNo = obj.systemCode;
                            isExist = true;
                        }                        
                        else
                        {
                            //策略部分
                            weituo = weituo.WeiTuoDataList.FirstOrDefault(p => p.code == info.code && p.buySale == Utils.getBuySaleByCode(info.buySale));
                            if (weituo != null)
                            {
                                weituo.systemNo = obj.systemCode;
                                isExist = true;
                            }
                        }
                    }
                }
                else
                {
                    weituo = getWeituoInfoByLocalNo(obj.localSystemCode);
                    if (weituo != null)
                    {
                        weituo.systemNo = obj.systemCode;
                        isExist = true;
                    }
                }
                if (isExist)
                {
                    // An existing entry under the system code is kept, so the first bound row
                    // wins. The found row still gets its systemNo field set.
                    if (!weituoDataDic.ContainsKey(obj.systemCode))
                    {
                        weituoDataDic.TryAdd(obj.systemCode, weituo);
                    }
                }                
                // For stop-setting orders, the setting is found by the local code after its first
                // two characters. Unless the setting's status equals the name for code "1", the
                // first owned window with that title has clearData called on the UI thread.
                if (obj.localSystemCode.StartsWith(CybeRa.common.Constants.YINGSUN_ORDER_LOCALNO_START))
                {
                    YingSunSetInfo ysInfo = yingsunsetDataList.FirstOrDefault(p => p.yingsunNo == obj.localSystemCode.Substring(2));
                    if (ysInfo != null)
                    {
                        if (ysInfo.status != Utils.getYingSunSetStatusNameByCode("1"))
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                if (this.OwnedWindows.Count > 0)
                                {
                                    for (int i = 0; i < this.OwnedWindows.Count; i++)
                                    {
                                        if (this.OwnedWindows[i].Title == "止损止盈设置")
                                        {
                                            (this.OwnedWindows[i] as CybeRa.YingSunSet).clearData();
                                            break;
                                        }
                                    }
                                }
                            }));
                        }
                    }
                }
            }
            catch (CommonClassLib.ZDException ex)
            {
                // ZDException and all other exceptions are logged the same way. Unlike the other
                // methods in this file, no source tag is passed.
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }        
    }
}
