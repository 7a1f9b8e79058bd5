/*
 * Handles order-status and fill feedback from the exchange for the trading main window, and builds
 * the stop-loss/take-profit data tied to those orders. Two timer-style handlers (freshGuadanData
 * and updateWeituoInfoInner) drain shared queues held on the window, from the last item to the
 * first. They pass each item to the update methods here, and an item leaves its queue only once it
 * has been applied, so failed items are retried on a later pass. Changes to UI-bound collections
 * and owned windows go through Dispatcher.Invoke. The two generate methods convert between the
 * stop setting shown on screen and the stop request sent for an order, turning tick counts into
 * prices aligned to the contract's tick size.
 */
using CommonClassLib;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Wpf.Controls;
using Winform = System.Windows.Forms;
using System.Linq;
using CybeRa.common;
using CybeRa.bean;
using WpfPicture;
using ActivityLibraryComFunction;
using System.Windows.Threading;
using System.Net.WebSockets;
using ICSharpCode.SharpZipLib.Zip;
using CTPInvoke;
using static CybeRa.common.Constants;

/// <summary>
/// 交易主窗口
/// </summary>
namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 处理委托入库状态信息（当前是否支持）
        /// <summary>
        /// 更具交易所返回的委托入库状态信息更新委托与持仓数据
        /// </summary>
        /// <param name="responseInfo">返回的委托入库状态信息</param>
        /// <returns>true:更新成功;false:更新失败</returns>
        private bool updateWeiTuoChiCangByOrderStatusInfo(OrderStatusInfo responseInfo)
        {
            bool result = false;
            try
            {
                bool updateSuccess = false;
                if (!Utils.isNull(responseInfo.orderNo))
                {
                    WeiTuoInfo weituo = getWeituoInfoByOrderNo(responseInfo.orderNo);
                    if (weituo != null)
                    {
                        HeYueInfo heyue = getHeyueInfoByCode(weituo.code);

                        // The order update uses the contract's money decimal length plus two extra
                        // digits; updateChicangByOrderStatusInf passes the same widened length.
                        int moneyDotLength = getMoneyDotLength(heyue) + 2;
                        updateWeituoInfoByOrderStatusInfo(responseInfo, heyue, weituo, moneyDotLength);

                        #region 更新策略订单
                        // Only orders that carry a strategy id feed back into the strategy order
                        // data.
                        if (!Utils.isNull(weituo.strategyId))
                        {
                            updateStrategyOrderDataByDetailWeiTuoInfo(weituo);
                        }
                        #endregion

                        #region 更新炒单
                        //炒单手
                        if (weituo.chaodanFlag && (weituo.status == Constants.TRADE_STATUS_WANQUAN || weituo.status == Constants.TRADE_STATUS_YICHEDAN || weituo.status == Constants.TRADE_STATUS_YICHEYUDAN))
                        {
                            //主动单
                            if (weituo.status != Constants.TRADE_STATUS_YICHEDAN)
                            {
                                // OwnedWindows belongs to the WPF UI thread, so the lookup runs
                                // through Dispatcher.Invoke, which blocks this caller until the
                                // lambda finishes.
                                this.Dispatcher.Invoke(()=>    {
                                    if (this.OwnedWindows.Count > 0)
                                    {
                                        for (int i = 0; i < this.OwnedWindows.Count; i++)
                                        {
                                            if (this.OwnedWindows[i].Title == "炒单手")
                                            {
                                                // Only the first owned window titled 炒单手 is acted
                                                // on; the break stops the search after it.
                                                setYingSunForChaoDanOrder(weituo);
                                                break;
                                            }
                                        }
                                    }
                                });
                            }
                            //被动挂单
                            if (weituo.status == Constants.TRADE_STATUS_YICHEDAN)
                            {
                                this.Dispatcher.Invoke(()=>    {
                                    if (this.OwnedWindows.Count > 0)
                                    {
                                        for (int i = 0; i < this.OwnedWindows.Count; i++)
                                        {
                                            if (this.OwnedWindows[i].Title == "炒单手")
                                            {
                                                // Auto re-ordering is triggered only when the
                                                // window's auto radio button is checked and its auto
                                                // run has been started.
                                                if (((ChaoDan)this.OwnedWindows[i]).RadioButton_Auto.IsChecked == true && ((ChaoDan)this.OwnedWindows[i]).isStartAutoOrder)
                                                {
                                                    // The cancelled order is matched by local number
                                                    // against the window's pending auto buy order first
                                                    // and then its auto sell order. Clearing tjLocalNo
                                                    // after setting the trigger flag keeps a repeated
                                                    // status for the same order from matching again.
                                                    if (((ChaoDan)this.OwnedWindows[i]).autoBuyOrderInfo != null && ((ChaoDan)this.OwnedWindows[i]).autoBuyOrderInfo.tjLocalNo == weituo.localNo)
                                                    {
                                                        ((ChaoDan)this.OwnedWindows[i]).needTriggerAutoBuyOrderFlag = true;
                                                        ((ChaoDan)this.OwnedWindows[i]).autoBuyOrderInfo.tjLocalNo = "";
                                                    }
                                                    else if (((ChaoDan)this.OwnedWindows[i]).autoSaleOrderInfo != null && ((ChaoDan)this.OwnedWindows[i]).autoSaleOrderInfo.tjLocalNo == weituo.localNo)
                                                    {
                                                        ((ChaoDan)this.OwnedWindows[i]).needTriggerAutoSaleOrderFlag = true;
                                                        ((ChaoDan)this.OwnedWindows[i]).autoSaleOrderInfo.tjLocalNo = "";
                                                    }
                                                }
                                                // The break is outside the auto-mode check, so the
                                                // first matching window ends the search even when it
                                                // is not in auto mode.
                                                break;
                                            }
                                        }
                                    }
                                });
                            }
                        }
                        #endregion

                        #region 止损止盈
                        // Orders whose local number starts with the stop-order prefix were placed
                        // by the stop function, so their status is written back to the matching
                        // stop setting.
                        if (weituo.localNo.StartsWith(Constants.YINGSUN_ORDER_LOCALNO_START))//止损止盈设置，修改设置信息为成功
                        {
                            updateYingsunSetInfoByWeituoInf(weituo);
                        }
                        #endregion

                        updateSuccess = true;
                    }
                    else
                    {
                        orderInfoLog.log(LogLevel.IMPORTANT, "开始没找到委托数据orderno=" + responseInfo.orderNo + "；status=" + responseInfo.status);
                    }
                }
                else
                {
                    updateSuccess = true;
                }
                if (updateSuccess)
                {
                    // Contains is checked before taking the lock, and the removal itself happens
                    // under the lock on the list.
                    if (this.orderStatusInfoList != null && this.orderStatusInfoList.Contains(responseInfo))
                    {
                        lock (this.orderStatusInfoList)
                        {
                            this.orderStatusInfoList.Remove(responseInfo);
                        }
                    }
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception leaves result false, so the item stays in orderStatusInfoList for
                // the next pass.
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "更新委托持仓数据失败：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            return result;
        }
        #endregion

        /// <summary>
        /// 根据止损止盈委托数据生成止损止盈界面数据
        /// </summary>
        /// <param name="info">止损止盈委托数据</param>
        /// <returns>止损止盈界面数据</returns>
        public YingSunSetInfo generateYingsunSetInfoByYingsunRequestInfo(YingSunRequestInfo info)
        {
            try
            {
                HeYueInfo heyue = getHeyueInfoByCode(info.contractNo);

                YingSunSetInfo ysinfo = new YingSunSetInfo();
                ysinfo.dataBackColor = this.other_brush_back_data;
                ysinfo.dataFontColor = this.other_brush_font_data;
                ysinfo.headerBackColor = this.other_brush_back_header;
                ysinfo.headerFontColor = this.other_brush_font_header;
                ysinfo.buySale = Utils.getBuySaleByCode(info.buySale);
                ysinfo.validity = Utils.getValidityByCode(info.isPermanent);
                ysinfo.canceledQuantity = "0";
                ysinfo.contractName = heyue.name;
                ysinfo.contractNo = info.contractNo;
                ysinfo.exchangeName = heyue.jiaoyisuo_name;
                ysinfo.exchangeNo = info.exchangeNo;
                ysinfo.filledQuantity = "0";
                ysinfo.localNo = info.localNo;
                ysinfo.orderQuantity = info.orderQuantity;
                ysinfo.status = Utils.getYingSunSetStatusNameByCode(info.status);
                ysinfo.stopLossDot = info.stopLossDot;
                ysinfo.stopLossPrice = info.stopLossPrice;
                ysinfo.stopProfitDot = info.stopProfitDot;
                ysinfo.stopProfitPrice = info.stopProfitPrice;
                ysinfo.triggerType = Utils.getYingSunSetTriggerTypeNameByCode(info.triggerType);
                ysinfo.userId = info.userId;
                ysinfo.yingsunNo = info.yingsunNo;
                ysinfo.orderType = Utils.getOrderTypeByCd(info.orderType);
                ysinfo.stopLossOrderPrice = info.stopLossOrderPrice;
                ysinfo.stopProfitOrderPrice = info.stopProfitOrderPrice;
                ysinfo.closeFlag = Utils.getCloseFlagByCd(info.closeFlag);
                ysinfo.traceFlag = info.traceFlag;
                ysinfo.tracePriceDiff = info.tracePriceDiff;
                ysinfo.openPrice = info.openPrice;
                ysinfo.triggerCondition = info.triggerCondition;
                ysinfo.triggerConditionDisplay = Utils.getTriggerConditionDisplay(info.triggerCondition);
                return ysinfo;
            }
            catch (Exception ex)
            {
                this.logException(ex);
                return null;
            }
        }

        /// <summary>
        /// 根据委托数据生成止损止盈平仓订单
        /// </summary>
        /// <param name="weituo">委托数据</param>
        /// <param name="yingsun">止损止盈设置数据</param>
        /// <returns>止损止盈平仓订单</returns>
        public YingSunRequestInfo generateYingsunRequestInfoByWeituoAndChaoDanInfo(WeiTuoInfo weituo, YingSunSetInfo yingsun)
        {
            // Builds the close-out stop request for a filled order from a stop setting. In that
            // setting, stopLossPrice and stopProfitPrice hold tick counts rather than prices. Each
            // non-zero count becomes a trigger price offset from the fill price okAdvPrice, and
            // each offset from the stopLossDot/stopProfitDot counts becomes the order price. Any
            // exception is logged and null is returned.
            try
            {
                HeYueInfo heyue = getHeyueInfoByCode(weituo.code);
                // Unlike the update paths, no extra two digits are added here, so prices are
                // formatted to the contract's own decimal length.
                int moneyDotLength = getMoneyDotLength(heyue);

                YingSunRequestInfo info = new YingSunRequestInfo();

                info.buySale = Utils.getBuySaleByName(weituo.buySale);
                info.triggerCondition = 1;
                info.isPermanent = "0";
                info.contractNo = heyue.code;
                info.exchangeNo = heyue.jiaoyisuo_code;
                // The shared counter is raised before anything else can fail, so each call uses up
                // a new local number even if it later returns null.
                this.maxYingSunLocalNo++;
                info.localNo = (this.maxYingSunLocalNo).ToString();
                // The stop covers only the filled quantity, not the full order quantity.
                info.orderQuantity = weituo.okNumber;
                info.status = "0";
                info.stopLossDot = yingsun.stopLossDot;
                info.stopProfitDot = yingsun.stopProfitDot;

                string minPriceChange = heyue.minPriceChange;
                // A non-null stock record switches the tick size from the contract table to the
                // stock table's tick for the price band of the reference price, as the region
                // comments say.
                var stock = getStockInfoByCode(heyue.code);
                //如果是股票，将合约表的最小变动单位替换成股票表的对应于所在区域的字段
                decimal minPriceChangeDecimal = Utils.PaseDecimal(minPriceChange);
                if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    // A zero tick count leaves that side's trigger price unset, which later skips
                    // its order-price calculation.
                    if (Math.Abs(Utils.PaseDecimal(yingsun.stopLossPrice)) > 0)
                    {
                        #region 如果是股票，将合约表的最小变动单位替换成股票表的对应于所在区域的字段
                        if (stock != null)
                        {
                            minPriceChange = Utils.getMinPriceChange(weituo.okAdvPrice, stock);
                            minPriceChangeDecimal = Utils.PaseDecimal(minPriceChange);
                        }
                        #endregion

                        // For a buy, the stop-loss trigger is fill price minus ticks × tick size.
                        // For example, with a fill of 3500, 10 ticks and a tick of 0.5, and if the
                        // price conversions leave values unchanged, the trigger is 3495.
                        decimal stopLossPriceDisplay = Utils.getDisplayPrice(heyue, Utils.getRealPrice(heyue, Utils.PaseDecimal(weituo.okAdvPrice)) - Utils.getRealPrice(heyue, Utils.PaseDecimal(yingsun.stopLossPrice) * minPriceChangeDecimal));
                        decimal realRest3 = stopLossPriceDisplay % minPriceChangeDecimal;
                        if (realRest3 != 0)
                        {
                            // An off-grid buy stop-loss is rounded up to the next tick, toward the
                            // fill price. For example, 3494.3 with tick 0.5 leaves a remainder of
                            // 0.3 and becomes 3494.5.
                            stopLossPriceDisplay = stopLossPriceDisplay - realRest3 + minPriceChangeDecimal;
                        }
                        info.stopLossPrice = Utils.getFormatMoney_DotLenOld(stopLossPriceDisplay.ToString(), moneyDotLength);
                    }
                    if (Math.Abs(Utils.PaseDecimal(yingsun.stopProfitPrice)) > 0)
                    {
                        #region 如果是股票，将合约表的最小变动单位替换成股票表的对应于所在区域的字段
                        if (stock != null)
                        {
                            minPriceChange = Utils.getMinPriceChange(weituo.okAdvPrice, stock);
                            minPriceChangeDecimal = Utils.PaseDecimal(minPriceChange);
                        }
                        #endregion

                        // For a buy, the take-profit trigger is fill price plus ticks × tick size.
                        decimal stopProfitPriceDisplay = Utils.getDisplayPrice(heyue, Utils.getRealPrice(heyue, Utils.PaseDecimal(weituo.okAdvPrice)) + Utils.getRealPrice(heyue, Utils.PaseDecimal(yingsun.stopProfitPrice) * minPriceChangeDecimal));
                        decimal realRest4 = stopProfitPriceDisplay % minPriceChangeDecimal;
                        if (realRest4 != 0)
                        {
                            // An off-grid buy take-profit is rounded down by dropping the
                            // remainder, again toward the fill price. For example, 3505.3 with
                            // tick 0.5 becomes 3505.
                            stopProfitPriceDisplay = stopProfitPriceDisplay - realRest4;
                        }
                        info.stopProfitPrice = Utils.getFormatMoney_DotLenOld(stopProfitPriceDisplay.ToString(), moneyDotLength);
                    }
                }
                else
                {
                    if (Math.Abs(Utils.PaseDecimal(yingsun.stopLossPrice)) > 0)
                    {
                        #region 如果是股票，将合约表的最小变动单位替换成股票表的对应于所在区域的字段
                        if (stock != null)
                        {
                            minPriceChange = Utils.getMinPriceChange(weituo.okAdvPrice, stock);
                            minPriceChangeDecimal = Utils.PaseDecimal(minPriceChange);
                        }
                        #endregion

                        // For a sell, the directions flip: the stop-loss trigger sits above the
                        // fill price.
                        decimal stopLossPriceDisplay = Utils.getDisplayPrice(heyue, Utils.getRealPrice(heyue, Utils.PaseDecimal(weituo.okAdvPrice)) + Utils.getRealPrice(heyue, Utils.PaseDecimal(yingsun.stopLossPrice) * minPriceChangeDecimal));
                        decimal realRest3 = stopLossPriceDisplay % minPriceChangeDecimal;
                        if (realRest3 != 0)
                        {
                            // An off-grid sell stop-loss is rounded down toward the fill price.
                            stopLossPriceDisplay = stopLossPriceDisplay - realRest3;
                        }
                        info.stopLossPrice = Utils.getFormatMoney_DotLenOld(stopLossPriceDisplay.ToString(), moneyDotLength);
                    }
                    if (Math.Abs(Utils.PaseDecimal(yingsun.stopProfitPrice)) > 0)
                    {
                        #region 如果是股票，将合约表的最小变动单位替换成股票表的对应于所在区域的字段
                        if (stock != null)
                        {
                            minPriceChange = Utils.getMinPriceChange(weituo.okAdvPrice, stock);
                            minPriceChangeDecimal = Utils.PaseDecimal(minPriceChange);
                        }
                        #endregion

                        // For a sell, the take-profit trigger sits below the fill price.
                        decimal stopProfitPriceDisplay = Utils.getDisplayPrice(heyue, Utils.getRealPrice(heyue, Utils.PaseDecimal(weituo.okAdvPrice)) - Utils.getRealPrice(heyue, Utils.PaseDecimal(yingsun.stopProfitPrice) * minPriceChangeDecimal));
                        decimal realRest4 = stopProfitPriceDisplay % minPriceChangeDecimal;
                        if (realRest4 != 0)
                        {
                            // An off-grid sell take-profit is rounded up to the next tick toward
                            // the fill price.
                            stopProfitPriceDisplay = stopProfitPriceDisplay - realRest4 + minPriceChangeDecimal;
                        }
                        info.stopProfitPrice = Utils.getFormatMoney_DotLenOld(stopProfitPriceDisplay.ToString(), moneyDotLength);
                    }
                }

                info.traceFlag = "0";//止损止盈时间类型：0对价止损止盈/1追价止损止盈
                info.triggerType = yingsun.triggerType;//止损止盈触发类型：0指定价/1最新价/2买一价/3卖一价
                info.orderType = yingsun.orderType;//止损止盈报价类型：1市价/2限价
                info.userId = this.currentUser; //当前客户端登录用户id
                info.yingsunNo = "";
                //根据开仓委托单币种和当前用户的账户信息得出平仓委托单的账户id
                ZiJinInfo ziJinInfo = this.ZiJinDataList.FirstOrDefault(p => p.currencyNo == weituo.currencyNo);
                if (ziJinInfo != null)
                {
                    info.accountNo = ziJinInfo.accountNo;
                }
                info.closeFlag = "1";//永远是平仓，在请求的时候验证区分是止损还是止盈

                //计算止损止盈触发条件：
                string stopLossTriggerCondition = "";
                string stopProfitTriggerCondition = "";
                decimal stopLossOrderPrice = 0;
                decimal stopProfitOrderPrice = 0;
                string openBuySale = "";
                // info.buySale holds a code produced by getBuySaleByName above, so it is converted
                // back to a name before being compared with the buy constant.
                if (Utils.getBuySaleByCode(info.buySale) == Constants.TRADE_BUYSALE_BUY)//开仓是买的，平仓就是卖的，需要整体取反
                {
                    openBuySale = Constants.TRADE_BUYSALE_SALE;
                    stopLossTriggerCondition = "<=";
                    stopProfitTriggerCondition = ">=";
                    #region 止损价
                    if (!Utils.isNull(info.stopLossPrice))
                    {
                        // The order price starts at the trigger price; when no trigger price was
                        // set it stays 0 and is still formatted into the request.
                        stopLossOrderPrice = Utils.PaseDecimal(info.stopLossPrice);
                        if (!Utils.isNull(info.stopLossDot))//如果指定了点数，也加入价格计算
                        {
                            #region 如果是股票，将合约表的最小变动单位替换成股票表的对应于所在区域的字段
                            if (stock != null)
                            {
                                // The tick for the order-price offset is looked up against the
                                // trigger price, not against the fill price used above.
                                minPriceChange = Utils.getMinPriceChange(info.stopLossPrice, stock);
                                minPriceChangeDecimal = Utils.PaseDecimal(minPriceChange);
                            }
                            #endregion
                            // Closing a long position sells, so the stop-loss order price is the
                            // trigger minus stopLossDot ticks. For example, a 3495 trigger with 2
                            // ticks of 0.5 gives 3494, if the conversions leave values unchanged.
                            stopLossOrderPrice = Utils.getDisplayPrice(heyue, Utils.getRealPrice(heyue, stopLossOrderPrice) - Utils.getRealPrice(heyue, Utils.PaseDecimal(info.stopLossDot) * minPriceChangeDecimal));
                        }
                    }
                    #endregion
                    #region 止盈
                    if (!Utils.isNull(info.stopProfitPrice))
                    {
                        stopProfitOrderPrice = Utils.PaseDecimal(info.stopProfitPrice);
                        if (!Utils.isNull(info.stopProfitDot))//如果指定了点数，也加入价格计算
                        {
                            #region 如果是股票，将合约表的最小变动单位替换成股票表的对应于所在区域的字段
                            if (stock != null)
                            {
                                minPriceChange = Utils.getMinPriceChange(info.stopProfitPrice, stock);
                                minPriceChangeDecimal = Utils.PaseDecimal(minPriceChange);
                            }
                            #endregion
                            // The take-profit order price for a long is also placed below its
                            // trigger by stopProfitDot ticks; no rounding to the tick grid is
                            // applied to order prices.
                            stopProfitOrderPrice = Utils.getDisplayPrice(heyue, Utils.getRealPrice(heyue, stopProfitOrderPrice) - Utils.getRealPrice(heyue, Utils.PaseDecimal(info.stopProfitDot) * minPriceChangeDecimal));
                        }
                    }
                    #endregion
                }
                else
                {
                    openBuySale = Constants.TRADE_BUYSALE_BUY;
                    stopLossTriggerCondition = ">=";
                    stopProfitTriggerCondition = "<=";
                    #region 止损价
                    if (!Utils.isNull(info.stopLossPrice))
                    {
                        stopLossOrderPrice = Utils.PaseDecimal(info.stopLossPrice);
                        if (!Utils.isNull(info.stopLossDot))//如果指定了点数，也加入价格计算
                        {
                            #region 如果是股票，将合约表的最小变动单位替换成股票表的对应于所在区域的字段
                            if (stock != null)
                            {
                                minPriceChange = Utils.getMinPriceChange(info.stopLossPrice, stock);
                                minPriceChangeDecimal = Utils.PaseDecimal(minPriceChange);
                            }
                            #endregion
                            // Closing a short buys, so the stop-loss order price is the trigger
                            // plus stopLossDot ticks.
                            stopLossOrderPrice = Utils.getDisplayPrice(heyue, Utils.getRealPrice(heyue, stopLossOrderPrice) + Utils.getRealPrice(heyue, Utils.PaseDecimal(info.stopLossDot) * minPriceChangeDecimal));
                        }
                    }
                    #endregion
                    #region 止盈
                    if (!Utils.isNull(info.stopProfitPrice))
                    {
                        stopProfitOrderPrice = Utils.PaseDecimal(info.stopProfitPrice);
                        if (!Utils.isNull(info.stopProfitDot))//如果指定了点数，也加入价格计算
                        {
                            #region 如果是股票，将合约表的最小变动单位替换成股票表的对应于所在区域的字段
                            if (stock != null)
                            {
                                minPriceChange = Utils.getMinPriceChange(info.stopProfitPrice, stock);
                                minPriceChangeDecimal = Utils.PaseDecimal(minPriceChange);
                            }
                            #endregion
                            // The take-profit order price for a short is placed above its trigger
                            // by stopProfitDot ticks.
                            stopProfitOrderPrice = Utils.getDisplayPrice(heyue, Utils.getRealPrice(heyue, stopProfitOrderPrice) + Utils.getRealPrice(heyue, Utils.PaseDecimal(info.stopProfitDot) * minPriceChangeDecimal));
                        }
                    }
                    #endregion
                }
                // Order prices are turned into strings, cut to the money decimal length, and
                // parsed back to decimal.
                info.stopLossOrderPrice = Utils.PaseDecimal(Utils.getFormatMoney_DotLenOld(stopLossOrderPrice.ToString(), moneyDotLength));
                info.stopProfitOrderPrice = Utils.PaseDecimal(Utils.getFormatMoney_DotLenOld(stopProfitOrderPrice.ToString(), moneyDotLength));

                return info;
            }
            catch (Exception ex)
            {
                this.logException(ex);
                return null;
            }
        }

        #region 根据委托持仓数据更新持仓信息
        /// <summary>
        /// 持仓响应信息成交入库状态更新
        /// </summary>
        /// <param name="responseInfo">委托持仓响应信息</param>
        /// <returns>true:处理成功；false：处理失败</returns>
        private bool updateChicangByOrderStatusInf(OrderStatusInfo responseInfo)
        {
            bool result = false;
            try
            {
                HeYueInfo heyue = this.getHeyueInfoByCode(responseInfo.contractNo);
                int moneyDotLength = this.getMoneyDotLength(heyue) + 2;
                // If the contract lookup returns null, reading jiaoyisuo_code throws, and the item
                // is reported as failed.
                if (Utils.isInnerContractNew(heyue.jiaoyisuo_code))
                {
                    this.updateChicangTotalByOrderStatusInfoInner(responseInfo, heyue, moneyDotLength);
                }
                else if (Utils.isInnerContractNengYuan(heyue.jiaoyisuo_code))
                {
                    this.updateChicangTotalByOrderStatusInfoInner(responseInfo, heyue, moneyDotLength);
                }
                else
                {
                    // The LME test uses the status record's exchange number, while the domestic
                    // tests use the contract's exchange code.
                    if (responseInfo.exchangeNo != "LME")
                    {
                        this.updateChicangTotalByOrderStatusInfo(responseInfo, heyue, moneyDotLength);
                    }
                    else//lme
                    {
                        this.updateChicangTotalByOrderStatusInfo_LME(responseInfo, heyue, moneyDotLength);
                    }
                }
                // The refresh is synchronous, so this method does not return until the UI thread
                // has redrawn the totals and positions.
                this.Dispatcher.Invoke(() =>
               {
                   try
                   {
                       this.frush_ChiCang_Total_Hint();
                       this.frush_ChiCangData();
                   }
                   catch (Exception ex)
                   {
                       this.errorMsgLog.log(LogLevel.IMPORTANT, "持仓状态数据更新界面显示失败：数据内容：" + responseInfo.MyToString());
                       this.logException(ex);
                   }
               });
                result = true;
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "更新持仓数据失败：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            return result;
        }
        #endregion

        #region 根据委托数据更新挂单数据
        /// <summary>
        /// 更新挂单数据
        /// </summary>
        /// <param name="weituo">委托数据</param>
        /// <returns>true:成功；false：失败</returns>
        private bool updateGuadanByWeituoInfo(WeiTuoInfo weituo)
        {
            bool result = false;
            try
            {
                GuaDanInfo guadan = null;
                // The search is done under the list lock, but the removal goes through the UI
                // thread because the list feeds a bound grid.
                lock (this.GuaDanDataList)
                {
                    guadan = this.GuaDanDataList.FirstOrDefault(p => p.orderNo == weituo.orderNo);
                }
                if (guadan != null)
                {
                    if (weituo.status == Constants.TRADE_STATUS_WANQUAN
                        || weituo.status == Constants.TRADE_STATUS_YICHEDAN
                        || weituo.status == Constants.TRADE_STATUS_YICHEYUDAN
                        || weituo.status == Constants.TRADE_STATUS_ZIJIN_LESS
                        || weituo.status == Constants.TRADE_STATUS_ZHILING_FAIL
                        )
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            lock (this.GuaDanDataList)
                            {
                                this.GuaDanDataList.Remove(guadan);
                            }
                        });
                        if (this.waitUpdateGuaDanList.Count > 0)
                        {
                            for (int i = 0; i < this.waitUpdateGuaDanList.Count; i++)
                            {
                                if (this.waitUpdateGuaDanList[i].orderNo == guadan.orderNo)
                                {
                                    lock (this.waitUpdateGuaDanList)
                                    {
                                        this.waitUpdateGuaDanList.Remove(this.waitUpdateGuaDanList[i]);
                                    }
                                }
                            }
                        }
                    }
                    else//更新挂单数据
                    {
                        guadan.status = weituo.status;
                        guadan.cellFontColor = weituo.cellFontColor;
                        guadan.okAdvPrice = weituo.okAdvPrice;
                        guadan.okNumber = weituo.okNumber;
                        guadan.cellFontColor4 = weituo.cellFontColor4;
                        // The remaining quantity is the ordered quantity minus the filled
                        // quantity. For example, 10 ordered with 3 filled leaves "7"; PaseInt is
                        // used so non-numeric text does not raise here.
                        guadan.restNumber = (Utils.PaseInt(weituo.tradeNumber) - Utils.PaseInt(weituo.okNumber)).ToString();
                        guadan.shouxufei = weituo.shouxufei;
                        if (guadan.status == Constants.TRADE_STATUS_WANQUAN
                                            || guadan.status == Constants.TRADE_STATUS_YICHEDAN
                                            || guadan.status == Constants.TRADE_STATUS_YICHEYUDAN
                            || weituo.status == Constants.TRADE_STATUS_ZIJIN_LESS
                            || weituo.status == Constants.TRADE_STATUS_ZHILING_FAIL
                            )
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                lock (this.GuaDanDataList)
                                {
                                    this.GuaDanDataList.Remove(guadan);
                                }
                            });
                            if (this.waitUpdateGuaDanList.Count > 0)
                            {
                                for (int i = 0; i < this.waitUpdateGuaDanList.Count; i++)
                                {
                                    if (this.waitUpdateGuaDanList[i].orderNo == guadan.orderNo)
                                    {
                                        lock (this.waitUpdateGuaDanList)
                                        {
                                            this.waitUpdateGuaDanList.Remove(this.waitUpdateGuaDanList[i]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    result = true;
                }
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "更新挂单数据失败detail：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            return result;
        }
        #endregion

        #region 处理委托反馈和撤单反馈的队列数据
        /// <summary>
        /// 更新队列里面的委托数据
        /// </summary>
        /// <param name="sender">事件委托类</param>
        /// <param name="e">委托</param>
        private void updateWeituoInfoInner(object sender, EventArgs e)
        {
            try
            {
                // Re-entry guard: if a previous tick is still running, this tick is skipped
                // instead of processing the same queues twice.
                if (this.updateWeituoInfoFlag)
                {
                    return;
                }
                this.updateWeituoInfoFlag = true;
                int size = 0;
                size = this.waitUpdateWeituoInfoOrderResponseInfoListInner.Count;
                for (int i = size - 1; i >= 0; i--)
                {
                    OrderResponseInfo orderResponseInfo = this.waitUpdateWeituoInfoOrderResponseInfoListInner[i];

                    WeiTuoInfo weituo = this.getWeituoInfoByLocalNoInner(orderResponseInfo.localNo);
                    if (weituo != null)
                    {
                        StockInfo stock = this.getStockInfoByCode(weituo.code);
                        if (stock != null)
                        {
                            // Inner orders take their money decimal length from the stock record,
                            // with no extra digits added.
                            int moneyDotLength = this.getMoneyDotLength(stock);
                            if (this.updateWeituoInfoByOrderResponseInner(weituo, orderResponseInfo, moneyDotLength))
                            {
                                this.waitUpdateWeituoInfoOrderResponseInfoListInner.Remove(orderResponseInfo);
                            }
                        }
                    }
                }

                size = this.waitUpdateWeituoInfoCancelResponseInfoListInner.Count;
                for (int i = size - 1; i >= 0; i--)
                {
                    NetInfo cancelResponseInfo = this.waitUpdateWeituoInfoCancelResponseInfoListInner[i];
                    this.updateCancelDataInner(cancelResponseInfo);
                }

                size = this.waitUpdateWeituoInfoChengJiaoDetailInfoListInner.Count;
                for (int i = size - 1; i >= 0; i--)
                {
                    ChengJiaoDetailInfo cjinfo = this.waitUpdateWeituoInfoChengJiaoDetailInfoListInner[i];
                    if (this.updateWeituoByChengjiaodetailInner(cjinfo))
                    {
                        this.waitUpdateWeituoInfoChengJiaoDetailInfoListInner.Remove(cjinfo);
                    }
                }
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
            // The flag is cleared after the catch, so an exception does not leave the handler
            // blocked for good.
            this.updateWeituoInfoFlag = false;
        }
        #endregion

        #region 刷新挂单数据
        /// <summary>
        /// 刷新委托数据
        /// </summary>
        /// <param name="sender">事件委托类</param>
        /// <param name="e">委托</param>
        private void freshGuadanData(object sender, EventArgs e)
        {
            try
            {
                // Re-entry guard shared with the catch and final reset below; a tick that fires
                // while a pass is running simply returns.
                if (this.freshGuadanFlag)
                {
                    return;
                }
                this.freshGuadanFlag = true;
                int curSize = this.orderStatusInfoList.Count;
                if (curSize > 0)
                {
                    int index = curSize - 1;
                    while (curSize > 0)
                    {
                        try
                        {
                            OrderStatusInfo info = this.orderStatusInfoList[index--];
                            // On success the callee removes the item from orderStatusInfoList
                            // itself; because lower indexes are visited next, that removal does
                            // not shift items still to be read.
                            this.updateWeiTuoChiCangByOrderStatusInfo(info);
                        }
                        catch (Exception ex)
                        {
                            this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "更新委托数据失败：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                        }
                        curSize--;
                    }
                }
                curSize = this.waitUpdateChicangInfoList.Count;
                if (curSize > 0)
                {
                    int index = curSize - 1;
                    while (curSize > 0)
                    {
                        try
                        {
                            OrderStatusInfo info = this.waitUpdateChicangInfoList[index--];
                            // Position items leave the queue only when applied; failures are
                            // logged with the item's contents and retried on the next tick.
                            if (this.updateChicangByOrderStatusInf(info))
                            {
                                lock (this.waitUpdateChicangInfoList)
                                {
                                    this.waitUpdateChicangInfoList.Remove(info);
                                }
                            }
                            else
                            {
                                this.errorMsgLog.log(LogLevel.IMPORTANT, "持仓状态数据更新失败：数据内容：" + info.MyToString());
                            }

                        }
                        catch (Exception ex)
                        {
                            this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "更新持仓数据失败：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                        }
                        curSize--;
                    }
                }
                curSize = this.waitUpdateGuaDanList.Count;
                if (curSize > 0)
                {
                    int index = curSize - 1;
                    while (curSize > 0)
                    {
                        try
                        {
                            WeiTuoInfo info = this.waitUpdateGuaDanList[index--];
                            // This loop removes nothing from waitUpdateGuaDanList; the called
                            // method handles the entry.
                            this.updateGuaDanDataByWeituoInfo(info);
                        }
                        catch (Exception ex)
                        {
                            this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "更新挂单数据失败：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                        }
                        curSize--;
                    }
                }
                //处理成交累计数据和成交分钟累计数据
                if (this.filledToTotalDataList.Count > 0)
                {
                    // Each fill is merged into both the per-minute subtotal and the overall total.
                    // The domestic path is chosen by the fill's exchange code.
                    for (int i = this.filledToTotalDataList.Count - 1; i >= 0; i--)
                    {
                        ChengJiaoDetailInfo cjinfo = this.filledToTotalDataList[i];

                        //进行内盘处理的状态
                        if (Utils.isInnerContractNew(cjinfo.jiaoyisuo_code))
                        {
                            ChengJiaoInfo chengJiaoSubInfo = this.generateChengJiaoSubTotalDataAccordingToChengJiaoDetailInfoInner(cjinfo);//内盘处理
                            ChengJiaoInfo chengJiaoTotalInfo = this.generateChengJiaoTotalDataAccordingToChengJiaoDetailInfoInner(cjinfo);//内盘处理

                        }
                        else//原来的数据处理方式
                        {//成交分钟累计数据

                            ChengJiaoInfo chengJiaoSubInfo = this.generateChengJiaoSubTotalDataAccordingToChengJiaoDetailInfo(cjinfo);
                            //成交累计数据
                            ChengJiaoInfo chengJiaoTotalInfo = this.generateChengJiaoTotalDataAccordingToChengJiaoDetailInfo(cjinfo);

                        }

                        // A fill is removed once both totals are generated, whatever they return.
                        // An exception from either call ends the whole pass through the outer
                        // catch, and the fills not yet reached stay queued.
                        this.filledToTotalDataList.Remove(cjinfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // The flag is also cleared here, so a failing pass never blocks later ticks.
                this.freshGuadanFlag = false;
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "处理挂单数据失败：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            this.freshGuadanFlag = false;
        }
        #endregion

        #region 订单的数据缓冲
        /// <summary>
        /// 需要展示的系统消息
        /// </summary>
        private void showSystemMsg()
        {
            try
            {
                if (this.systemMsgList.Count > 0)
                {
                    if (Utils.getIniValue("SystemMsg", "ShowFlag", this.msgConfig) == "1")
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            //系统公告
                            SystemMsg dlg = new SystemMsg();
                            // Setting Owner ties the modal dialog to the main window so it stays
                            // in front of it; isLoad is set before showing so the dialog sees it
                            // when it opens.
                            dlg.Owner = this;
                            dlg.isLoad = true;
                            dlg.Focus();
                            dlg.ShowDialog();
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        #endregion
    }
}
