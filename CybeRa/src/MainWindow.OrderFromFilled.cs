/*
 * Turns trade-server order acknowledgments, fill reports and delivery-date change messages into
 * the rows and holding records the trading window displays. generateOrderData parses an
 * OrderResponseInfo, updates the WeiTuoInfo found by system number or builds a new one, and
 * registers it in the systemNo and orderNo dictionaries. It then marshals grid inserts, Excel
 * notifications and condition-order updates onto the window's Dispatcher. Fill and delivery-change
 * handlers build a new holding detail and pass it to updateChicangByChicangDetailData. That method
 * offsets the detail against opposite-direction holdings in holdDetailList before showing any
 * remainder. updateMaxLocalNo keeps three local-number counters, each under its own lock, and
 * setCurrentUserInfo copies login permissions into shared flags.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AxAcroPDFLib;
using CommonClassLib;
using CommonFunction;
using CybeRa.bean;
using CybeRa.common;
using Timer = System.Timers.Timer;

namespace CybeRa
{
    public partial class MainWindow : Window
    {
        #region 方法
        /// <summary>
        /// Builds a WeiTuoInfo from a fill report. HTSCode is used as the order quantity and
        /// errorCode as the order price. num sets the decimal places of the displayed fill price.
        /// If any step throws, the error is logged and a fresh default WeiTuoInfo is returned, so
        /// callers get a non-null object whose fields are unset.
        /// </summary>
        private WeiTuoInfo generateWeituoInfoByFilledInfo(FilledResponseInfo filledResponseInfo, HeYueInfo heyueInfo, int num)
        {
            WeiTuoInfo weituoInfo = new WeiTuoInfo();
            try
            {
                weituoInfo.localNo = filledResponseInfo.localNo;
                weituoInfo.code = filledResponseInfo.code;
                weituoInfo.jiaoyisuo_code = filledResponseInfo.exchangeCode;
                weituoInfo.buySale = Utils.getBuySaleByCode(filledResponseInfo.buySale);
                weituoInfo.orderNo = filledResponseInfo.orderNo;
                weituoInfo.systemNo = filledResponseInfo.systemNo;
                weituoInfo.accountNo = filledResponseInfo.accountNo;
                weituoInfo.cellFontColor2 = Utils.getBuySaleFontColor(weituoInfo.buySale);
                weituoInfo.tradeNumber = filledResponseInfo.HTSCode;//tradeNumber
                weituoInfo.tradePrice = filledResponseInfo.errorCode;
                // An empty price gives priceType "2" and a non-empty one gives "1", and orderType
                // is then looked up from that code.
                if (Utils.isNull(weituoInfo.tradePrice))
                {
                    weituoInfo.priceType = "2";
                }
                else
                {
                    weituoInfo.priceType = "1";
                }
                weituoInfo.orderType = Utils.getOrderTypeByCd(weituoInfo.priceType);
                weituoInfo.okNumber = filledResponseInfo.filledNumber;
                // The check is a string comparison, so only the exact text "0" keeps the normal
                // font. Any other text, including "00" or an empty string, turns red.
                if (weituoInfo.okNumber.Equals("0"))
                {
                    weituoInfo.cellFontColor4 = other_brush_font_data;
                }
                else
                {
                    weituoInfo.cellFontColor4 = Brushes.Red;
                }
                // ActOkAdvPrice keeps the raw fill price, and okAdvPrice is its display form
                // rounded to the caller's num decimals.
                weituoInfo.ActOkAdvPrice = filledResponseInfo.filledPrice;
                weituoInfo.okAdvPrice = Utils.getFormatMoney_DotLenForDealer(filledResponseInfo.filledPrice, num);
                // Commission uses the window-wide moneyDotLen rather than the contract's decimal
                // length.
                weituoInfo.shouxufei = Utils.getFormatMoney_DotLenOld(filledResponseInfo.commsion, moneyDotLen);
                if (heyueInfo != null)
                {
                    weituoInfo.name = heyueInfo.name;
                    weituoInfo.currencyNo = heyueInfo.currencyNo;
                    weituoInfo.currencyName = heyueInfo.currencyName;
                    weituoInfo.tradeAddress = heyueInfo.jiaoyisuo_name;
                    // The price is reformatted to the contract's decimals only when the contract
                    // is known. Otherwise tradePrice stays as the raw errorCode text.
                    weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(weituoInfo.tradePrice, heyueInfo.dotLength);
                }
                weituoInfo.dataBackColor = other_brush_back_data;
                weituoInfo.dataFontColor = other_brush_font_data;
                weituoInfo.headerBackColor = other_brush_back_header;
                weituoInfo.headerFontColor = other_brush_font_header;
                weituoInfo.stopAddPrice = "0";
                weituoInfo.stopReducePrice = "0";
                weituoInfo.code2 = "";
                weituoInfo.toubao = xiadanInfo.Normal_WeiTuo_Type;
                weituoInfo.reduceType = "";
                weituoInfo.triggerMethod = "无";
                weituoInfo.triggerCondition = "无";
                // A zero trigger price is still formatted to contract decimals when possible, for
                // example "0" with dotLength 2 as the grid shows other prices.
                weituoInfo.triggerPrice = heyueInfo != null ? Utils.getFormatMoney_DotLenOld("0", heyueInfo.dotLength) : "0";
                weituoInfo.xiadanUser = currentUser;
                weituoInfo.chedanUser = "";
                weituoInfo.chedanTime = "";
                weituoInfo.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                // Status compares quantity strings, not numbers. With tradeNumber "3" and okNumber
                // "3" the row is WANQUAN. With "3" and "1", or with "3" and "3.0", it is BUFEN.
                if (weituoInfo.tradeNumber == weituoInfo.okNumber)
                {
                    weituoInfo.status = Constants.TRADE_STATUS_WANQUAN;
                }
                else
                {
                    weituoInfo.status = Constants.TRADE_STATUS_BUFEN;
                }
                weituoInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);
                weituoInfo.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                weituoInfo.validDate = Utils.getValidateByCode(filledResponseInfo.validDate);
                weituoInfo.date = filledResponseInfo.filledDate;
                weituoInfo.time = filledResponseInfo.filledTime;
            }
            catch (Exception e)
            {
                // Anything assigned before the exception is discarded along with the partly filled
                // object.
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
                return new WeiTuoInfo();
            }
            return weituoInfo;
        }

        /// <summary>
        /// Raises one of three local-number counters to the number embedded in localNo, choosing
        /// the counter by the format of the string. Counters are only raised, never lowered, so
        /// numbers issued later are not duplicated against ones already seen.
        /// </summary>
        public void updateMaxLocalNo(string localNo)
        {
            try
            {
                // The first format is today's date as yyyyMMdd followed by "0", so local numbers
                // from earlier days match no counter in this branch.
                string head = DateTime.Now.ToString("yyyyMMdd") + "0";
                // A 14-character match such as yyyyMMdd + "000123" is cut after eight characters
                // to "000123", which parses to 123.
                if (Utils.nvl(localNo).StartsWith(head) && Utils.nvl(localNo).Length == 14)
                {
                    string tmpLocalNo = localNo.Substring(8);
                    int localNoTmp = Utils.PaseInt(tmpLocalNo);
                    // The compare and the assignment happen under one lock so two threads cannot
                    // both read the old maximum and leave the smaller value in place.
                    lock (lockLocanNo)
                    {
                        if (localNoTmp > localCurrentNumber)
                        {
                            localCurrentNumber = localNoTmp;
                        }
                    }
                }
                else if (Utils.nvl(localNo).StartsWith(Constants.preLocalNoInner) && localNo.Length == 13)
                {
                    // The nvl call in the condition does not cover this Length read, but
                    // StartsWith on nvl's result must already have matched.
                    int localNoTmp = Utils.PaseInt(localNo.Substring(1, 6));
                    lock (lockInnerLocanNo)
                    {
                        if (localNoTmp > localCurrentNumber_Inner)
                        {
                            localCurrentNumber_Inner = localNoTmp;
                        }
                    }
                }
                else if (Utils.nvl(localNo).StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                {
                    // Every occurrence of the strategy prefix is removed, not only the leading
                    // one, and the rest is parsed as the strategy counter.
                    string tmpLocalNo = localNo.Replace(Constants.STRATEGY_ORDER_LOCALNO_START, "");
                    int localNoTmp = Utils.PaseInt(tmpLocalNo);
                    lock (lockStrategyLocanNo)
                    {
                        if (localNoTmp > localCurrentNumberStrategy)
                        {
                            localCurrentNumberStrategy = localNoTmp;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure is logged and leaves all three counters as they were.
                this.logException(e);
            }
        }

        /// <summary>
        /// Builds a new row for an order acknowledgment that matched no existing WeiTuoInfo. It
        /// first feeds the acknowledged local number to updateMaxLocalNo. On exception it logs and
        /// returns a blank WeiTuoInfo, like the fill variant.
        /// </summary>
        private WeiTuoInfo generateWeituoInfoByOrderInfo(NetInfo obj, OrderResponseInfo responseInfo, HeYueInfo heyueInfo, int num)
        {
            WeiTuoInfo weituoInfo = new WeiTuoInfo();
            try
            {
                weituoInfo.localNo = responseInfo.localNo;
                updateMaxLocalNo(weituoInfo.localNo);
                weituoInfo.code = responseInfo.code;
                weituoInfo.jiaoyisuo_code = responseInfo.exchangeCode;
                weituoInfo.buySale = Utils.getBuySaleByCode(responseInfo.buySale);
                weituoInfo.orderNo = responseInfo.orderNo;
                weituoInfo.systemNo = responseInfo.systemNo;
                weituoInfo.accountNo = responseInfo.accountNo;
                weituoInfo.strategyId = responseInfo.strategyId;
                weituoInfo.cellFontColor2 = Utils.getBuySaleFontColor(weituoInfo.buySale);
                // tradeNumber is the ordered quantity here, while the fill variant takes it from
                // HTSCode.
                weituoInfo.tradeNumber = responseInfo.orderNumber;//tradeNumber
                weituoInfo.MaxShow = responseInfo.MaxShow;
                weituoInfo.tradePrice = responseInfo.orderPrice;
                // When a contract is known the trigger price is formatted first. If the result is
                // empty, the next line replaces it with a zero at contract decimals, or with plain
                // "0" when there is no contract.
                weituoInfo.triggerPrice = heyueInfo != null ? Utils.getFormatMoney_DotLenOld(responseInfo.triggerPrice, heyueInfo.dotLength) : responseInfo.triggerPrice;
                weituoInfo.triggerPrice = Utils.isNull(weituoInfo.triggerPrice) ? (heyueInfo != null ? Utils.getFormatMoney_DotLenOld("0", heyueInfo.dotLength) : "0") : weituoInfo.triggerPrice;
                weituoInfo.priceType = responseInfo.priceType;
                weituoInfo.orderType = Utils.getOrderTypeByCd(weituoInfo.priceType);
                // Price types "2" and "4" clear the order price, so the grid shows no limit price
                // for those order types.
                if (weituoInfo.priceType == "2" || weituoInfo.priceType == "4")
                {
                    weituoInfo.tradePrice = "";
                }
                // A fresh acknowledgment has nothing filled yet, so the fill quantity, fill price
                // and commission all start at zero.
                weituoInfo.okNumber = "0";
                if (weituoInfo.okNumber.Equals("0"))
                {
                    weituoInfo.cellFontColor4 = other_brush_font_data;
                }
                else
                {
                    weituoInfo.cellFontColor4 = Brushes.Red;
                }
                weituoInfo.ActOkAdvPrice = "0";
                // The zero fill price is formatted with the contract's decimals here, not with the
                // num argument.
                weituoInfo.okAdvPrice = heyueInfo != null ? Utils.getFormatMoney_DotLenForDealer("0", heyueInfo.dotLength) : "0";
                weituoInfo.shouxufei = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);
                if (heyueInfo != null)
                {
                    weituoInfo.name = heyueInfo.name;
                    weituoInfo.currencyNo = heyueInfo.currencyNo;
                    weituoInfo.currencyName = heyueInfo.currencyName;
                    weituoInfo.tradeAddress = heyueInfo.jiaoyisuo_name;
                    weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(weituoInfo.tradePrice, heyueInfo.dotLength);
                }
                weituoInfo.dataBackColor = other_brush_back_data;
                weituoInfo.dataFontColor = other_brush_font_data;
                weituoInfo.headerBackColor = other_brush_back_header;
                weituoInfo.headerFontColor = other_brush_font_header;

                weituoInfo.stopAddPrice = "0";
                weituoInfo.stopReducePrice = "0";
                weituoInfo.code2 = "";
                weituoInfo.toubao = xiadanInfo.Normal_WeiTuo_Type;
                weituoInfo.reduceType = "";
                weituoInfo.triggerMethod = "无";
                weituoInfo.triggerCondition = "无";
                // Both the owning user and the order user come from obj.todayCanUse on the
                // incoming message, not from currentUser as in the fill variant.
                weituoInfo.userId = obj.todayCanUse;
                weituoInfo.xiadanUser = obj.todayCanUse;
                weituoInfo.chedanUser = "";
                weituoInfo.chedanTime = "";
                weituoInfo.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                // New acknowledgments start in YIPAIDUI status, with the colour derived from that
                // status.
                weituoInfo.status = Constants.TRADE_STATUS_YIPAIDUI;
                weituoInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);
                // tradeType comes from the FIsRiskOrder code instead of the fixed market type used
                // for fill-built rows.
                weituoInfo.tradeType = Utils.getTradeTypeNameByCode(responseInfo.FIsRiskOrder);
                weituoInfo.validDate = Utils.getValidateByCode(responseInfo.validDate);
                weituoInfo.date = responseInfo.orderDate;
                weituoInfo.time = responseInfo.orderTime;
                //增减仓字段
                if (Utils.isInnerContractNew(weituoInfo.jiaoyisuo_code))
                {
                    weituoInfo.addReduce = Utils.getAddReduceByCode(responseInfo.addReduce);
                    weituoInfo.cellFontColor3 = Utils.getAddReduceColor(weituoInfo.addReduce);
                }
            }
            catch (Exception e)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
                return new WeiTuoInfo();
            }
            return weituoInfo;
        }

        /// <summary>
        /// Returns how many lots of opposite-direction holdings could be closed against a new
        /// detail row. It sums FHoldVol over holdDetailList entries with the same code whose
        /// FDirect differs from the new row's direction code. For example, a new buy against sell
        /// holdings of 2 and 1 gives 3. Exchange is not compared. An exception is logged and yields
        /// 0.
        /// </summary>
        private int getPingcangNumByChicangDetailInfo(ChiCangDetailInfo newInfoDisplay)
        {
            int canPingcang = 0;
            try
            {
                // For LME the holding must also have a non-empty delivery date equal to the
                // display date with dashes stripped. A yyyy-MM-dd value becomes yyyyMMdd, so only
                // same-prompt-date holdings offset.
                if ("LME".Equals(newInfoDisplay.jiaoyisuo_code))
                {
                    // holdDetailList is locked while it is scanned because other paths, including
                    // UI-thread removals, change it.
                    lock (holdDetailList)
                    {
                        canPingcang = holdDetailList.FindAll(p => p.FCode == newInfoDisplay.code && p.FDirect != Utils.getBuySaleByName(newInfoDisplay.buySale)
                    && !Utils.isNull(p.deliveryDate) && Utils.nvl(p.deliveryDate) == Utils.nvl(newInfoDisplay.deliveryDate).Replace("-", "")).Sum(p => p.FHoldVol);
                    }
                }
                else
                {
                    lock (holdDetailList)
                    {
                        canPingcang = holdDetailList.FindAll(p => p.FCode == newInfoDisplay.code && p.FDirect != Utils.getBuySaleByName(newInfoDisplay.buySale)).Sum(p => p.FHoldVol);
                    }
                }
            }
            catch (Exception e)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
            return canPingcang;
        }

        /// <summary>
        /// Synchronized locks on this MainWindow instance. Fill updates and delivery-change updates
        /// therefore run one at a time and do not interleave their list edits.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void updateChicangByFilledData(ChengJiaoDetailInfo info, FilledResponseInfo responseInfo, HeYueInfo heyueInfo)
        {
            try
            {
                HoldDetailResponseInfo holdDetailNewInfo = new HoldDetailResponseInfo();
                ChiCangDetailInfo chicangDetailNewInfo = new ChiCangDetailInfo();
                // The two objects created above are replaced by the out values. Offsetting happens
                // only when the builder reports success.
                if (addNewChiCangDetailInfoByChengJiaoDetailInfo(info, responseInfo, heyueInfo, out holdDetailNewInfo, out chicangDetailNewInfo))
                    updateChicangByChicangDetailData(chicangDetailNewInfo, holdDetailNewInfo, heyueInfo);
            }
            catch (Exception e)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// Moves changeNumber lots of a holding from oldDeliveryDate to a new delivery date. It
        /// finds the first holdDetailList row matching code, exchange, direction and old date. Then
        /// it looks up the matching display detail by date, hold type and match number, and the
        /// total and displayed summary rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void updateChicangByTiaoQiData(ChangeDateResponseInfo info, HeYueInfo heyueInfo)
        {
            try
            {
                // The quantity is parsed once and compared against each candidate row's volume.
                int tiaoqiNum = Utils.PaseInt(info.changeNumber);
                for (int i = 0; i < holdDetailList.Count; i++)
                {
                    if (holdDetailList[i].FCode == info.code && holdDetailList[i].FExchangeNo == info.exchangeNo && holdDetailList[i].FDirect == info.buySale && holdDetailList[i].deliveryDate == info.oldDeliveryDate)
                    {
                        HoldDetailResponseInfo tmpInfo = holdDetailList[i];
                        ChiCangDetailInfo detailInfo = ChiCangDetailDataList.FirstOrDefault((p => p.jiaoyisuo_code == tmpInfo.FExchangeNo && p.code == tmpInfo.FCode
                    && Utils.getBuySaleByName(p.buySale) == tmpInfo.FDirect && p.deliveryDate == Utils.getDateDisplay(tmpInfo.deliveryDate) &&
                    p.chicangType == Utils.getHoldTypeByCode(tmpInfo.FHoldType) && p.filledNo == tmpInfo.FMatchNo));
                        ChiCangInfo totaltmpInfo = chicangTotalList.FirstOrDefault(p => p.jiaoyisuo_code == tmpInfo.FExchangeNo && p.code == tmpInfo.FCode && Utils.getBuySaleByName(p.buySale) == tmpInfo.FDirect);
                        ChiCangInfo displaytmpInfo = ChiCangDataList.FirstOrDefault(p => p.jiaoyisuo_code == tmpInfo.FExchangeNo && p.code == tmpInfo.FCode && Utils.getBuySaleByName(p.buySale) == tmpInfo.FDirect);

                        int removeChicangNum = 0;
                        bool removeFlag = false;
                        // If the row holds no more than the quantity being moved, the whole row is
                        // removed later. For example, holding 2 and moving 3 removes 2 lots.
                        // Otherwise the row shrinks, so holding 5 and moving 3 leaves 2 and
                        // removes 3.
                        if (tmpInfo.FHoldVol <= tiaoqiNum)
                        {
                            removeFlag = true;
                            removeChicangNum = tmpInfo.FHoldVol;
                        }
                        else
                        {
                            removeChicangNum = tiaoqiNum;
                            //1、条起明细总量
                            tmpInfo.FHoldVol = tmpInfo.FHoldVol - tiaoqiNum;
                            //2、条起的明细 已开手数
                            detailInfo.okNumber = (Utils.PaseInt(detailInfo.okNumber) - tiaoqiNum) + "";
                        }
                        // Summary totals are reduced only when a total row exists. removeFlag
                        // tells the helper whether the detail disappears entirely.
                        if (totaltmpInfo != null)
                        {
                            int num = getMoneyDotLength_Carry(heyueInfo);
                            updateChicangTotalByDetail_reduce(totaltmpInfo, displaytmpInfo, tmpInfo, detailInfo, removeChicangNum, num, heyueInfo, removeFlag);
                        }
                        //插入新的明细
                        HoldDetailResponseInfo newInfo = new HoldDetailResponseInfo();
                        ChiCangDetailInfo newChicangDetailInfo = new ChiCangDetailInfo();
                        // The new-date detail goes through the same offset logic as a fill, so it
                        // can close opposite holdings before it is displayed.
                        if (addNewTiaoQiChiCangDetailInfo(info, detailInfo, tmpInfo, out newInfo, out newChicangDetailInfo))
                            updateChicangByChicangDetailData(newChicangDetailInfo, newInfo, heyueInfo);
                        // Removal of the old row waits until after the new row is handled. It runs
                        // synchronously on the UI thread with both lists locked.
                        if (removeFlag == true)
                        {
                            this.Dispatcher.Invoke(new Bll(() =>
                            {
                                lock (ChiCangDetailDataList)
                                {
                                    ChiCangDetailDataList.Remove(detailInfo);
                                }
                                lock (holdDetailList)
                                {
                                    holdDetailList.Remove(tmpInfo);
                                }
                            }));
                        }
                        // Only the first matching row is processed per message. The loop ends here
                        // whether or not the full quantity fitted in that row.
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// Offsets a new detail row against opposite holdings and displays whatever is left. With
        /// okNumber 5 and 2 closable lots, it closes 2 and adds a row of 3. With 5 or more closable
        /// lots, nothing is added. With 0 closable lots, all 5 are added.
        /// </summary>
        private void updateChicangByChicangDetailData(ChiCangDetailInfo newInfoDisplay, HoldDetailResponseInfo newInfo, HeYueInfo heyueInfo)
        {
            try
            {
                int num = getMoneyDotLength_Carry(heyueInfo);
                int canPingcang = getPingcangNumByChicangDetailInfo(newInfoDisplay);
                //完全平仓
                if (canPingcang >= Utils.PaseInt(newInfoDisplay.okNumber))
                {
                    pingcangByChicangDetailInfo(newInfo, newInfoDisplay, num, heyueInfo);
                }
                else
                {
                    //部分平仓
                    if (canPingcang > 0)
                    {
                        // The close routine receives the row before its volume is reduced. The two
                        // lines after it then leave only the unclosed remainder for display.
                        pingcangByChicangDetailInfo(newInfo, newInfoDisplay, num, heyueInfo);
                        newInfo.FHoldVol = newInfo.FHoldVol - canPingcang;
                        newInfoDisplay.okNumber = (Utils.PaseInt(newInfoDisplay.okNumber) - canPingcang) + "";
                    }
                    // The remaining detail is added synchronously on the UI thread, which is where
                    // the bound collections are changed.
                    this.Dispatcher.Invoke(new Bll(() =>
                    {
                        addChiCangDetailData(newInfoDisplay, newInfo);
                    }));
                }
            }
            catch (Exception e)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// Handles an order acknowledgment message. It updates the existing row found by system
        /// number, or creates one, and in both cases registers it in the lookup dictionaries. It
        /// then updates stop-profit-loss, condition-order and pending-local state, and finally tab
        /// highlighting and sound on the UI thread. isForcePingCang is copied onto the row.
        /// </summary>
        public void generateOrderData(NetInfo obj, bool isForcePingCang)
        {
            try
            {
                OrderResponseInfo responseInfo = new OrderResponseInfo();
                responseInfo.MyReadString(obj.infoT);
                HeYueInfo heyueInfo = getHeyueInfoByCode(responseInfo.code);
                int num = 0;
                // num is the contract's money decimal count and is used only when a new row is
                // built.
                num = getMoneyDotLength(heyueInfo);
                WeiTuoInfo weituoInfo = getWeituoInfoBySystemNo(obj.systemCode);
                if (weituoInfo != null)
                {
                    weituoInfo.isForcePingCang = isForcePingCang;
                    weituoInfo.systemNo = obj.systemCode;
                    weituoInfo.tradeType = Utils.getTradeTypeNameByCode(responseInfo.FIsRiskOrder);
                    weituoInfo.date = responseInfo.orderDate;
                    weituoInfo.time = responseInfo.orderTime;
                    weituoInfo.userId = obj.todayCanUse;
                    weituoInfo.xiadanUser = obj.todayCanUse;
                    // The order number is replaced only when the acknowledgment carries one, so an
                    // empty value does not erase a known number.
                    if (!Utils.isNull(responseInfo.orderNo))
                    {
                        weituoInfo.orderNo = responseInfo.orderNo;
                    }
                    weituoInfo.origOrderNo = responseInfo.origOrderNo;
                    // The status moves to YIPAIDUI only if the row has not already reached a fill
                    // or cancel state. An acknowledgment that arrives after a fill or cancel
                    // therefore does not roll that status back.
                    if (!Constants.TRADE_STATUS_BUFEN.Equals(weituoInfo.status)
                        && !Constants.TRADE_STATUS_WANQUAN.Equals(weituoInfo.status)
                        && !Constants.TRADE_STATUS_YICHEDAN.Equals(weituoInfo.status)
                        && !Constants.TRADE_STATUS_YICHEYUDAN.Equals(weituoInfo.status))
                    {
                        weituoInfo.status = Constants.TRADE_STATUS_YIPAIDUI;
                        weituoInfo.cellFontColor = Brushes.Blue;
                        weituoInfo.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                    }
                    // Each dictionary keeps the first row registered under a key. A later row with
                    // the same systemNo or orderNo is not stored over it.
                    if (!weituoDataDic.ContainsKey(weituoInfo.systemNo))
                    {
                        weituoDataDic.TryAdd(weituoInfo.systemNo, weituoInfo);
                    }
                    if (!weituoDataDicOrderNo.ContainsKey(weituoInfo.orderNo))
                    {
                        weituoDataDicOrderNo.TryAdd(weituoInfo.orderNo, weituoInfo);
                    }
                    updateGuaDanDataByWeituoInfo(weituoInfo);

                    #region Excel操作
                    // For orders placed from Excel, a reply is built as CommandCode.ORDER followed
                    // by '@'-separated fields. The buy/sell name is converted back to its code
                    // before it is added.
                    if (weituoInfo.excelOrderFlag)
                    {
                        string retStr = "";
                        retStr += CommandCode.ORDER;
                        retStr += "@" + weituoInfo.localNo;
                        retStr += "@" + weituoInfo.systemNo;
                        retStr += "@" + weituoInfo.orderNo;
                        retStr += "@" + weituoInfo.jiaoyisuo_code;
                        retStr += "@" + weituoInfo.code;
                        retStr += "@" + Utils.getBuySaleByName(weituoInfo.buySale);
                        retStr += "@" + weituoInfo.tradeNumber;
                        retStr += "@" + weituoInfo.tradePrice;
                        retStr += "@" + weituoInfo.date;
                        retStr += "@" + weituoInfo.time;
                        retStr += "@" + weituoInfo.status;
                        // The Excel success notice and the reply are sent synchronously on the UI
                        // thread.
                        this.Dispatcher.Invoke(new Bll(() =>
                        {
                            doExcelRequestSuccess(CommandCode.ORDER, "下单成功");
                            sendMsgToExcel(retStr);
                        }));
                    }
                    #endregion
                }
                else
                {
                    // If building fails, the blank row returned is still flagged, registered and
                    // inserted below.
                    weituoInfo = generateWeituoInfoByOrderInfo(obj, responseInfo, heyueInfo, num);
                    weituoInfo.isForcePingCang = isForcePingCang;
                    if (!weituoDataDic.ContainsKey(weituoInfo.systemNo))
                    {
                        weituoDataDic.TryAdd(weituoInfo.systemNo, weituoInfo);
                    }
                    if (!weituoDataDicOrderNo.ContainsKey(weituoInfo.orderNo))
                    {
                        weituoDataDicOrderNo.TryAdd(weituoInfo.orderNo, weituoInfo);
                    }
                    this.Dispatcher.Invoke(new Bll(() =>
                    {
                        bool isAdd = true;
                        // A row with a strategyId goes into the child list of the strategy row
                        // whose localNo equals that id. If no such parent is found, it falls back
                        // to the main lists.
                        if (!Utils.isNull(weituoInfo.strategyId)) // 策略单id不为空 加入策略的dataGrid中
                        {
                            WeiTuoInfo strategyWeituoInfo = getWeituoInfoByLocalNo(weituoInfo.strategyId);
                            if (strategyWeituoInfo != null)
                            {
                                lock (strategyWeituoInfo.WeiTuoDataList)
                                {
                                    strategyWeituoInfo.WeiTuoDataList.Add(weituoInfo);
                                }
                                isAdd = false;
                            }
                        }
                        if (isAdd)
                        {
                            lock (WeiTuoDataList)
                            {
                                // Inserting at index 0 puts the newest order at the top of both
                                // the full and the displayed list.
                                WeiTuoDataList.Insert(0, weituoInfo);
                            }
                            lock (WeiTuoDataListDisplay)
                            {
                                WeiTuoDataListDisplay.Insert(0, weituoInfo);
                            }
                        }
                    }));
                    // This runs after the synchronous Invoke, so the row is already in its list
                    // when the pending-order view is updated.
                    updateGuaDanDataByWeituoInfo(weituoInfo);
                }
                // Orders whose local number has the stop-profit-loss prefix also update the
                // matching stop-profit-loss setting.
                if (weituoInfo.localNo.StartsWith(Constants.YINGSUN_ORDER_LOCALNO_START))
                {
                    updateYingsunSetInfoByWeituoInf(weituoInfo);
                }
                //更新条件单信息
                if (obj.localSystemCode.StartsWith(Constants.CONDITION_ORDER_LOCALNO_START))
                {
                    // The condition sequence is the local system code with its prefix removed. The
                    // matching condition is then marked with status code "5".
                    ConditionOrderInfo conditionInfo = conditionDataList.FirstOrDefault(p => p.tjSequence == obj.localSystemCode.Replace(Constants.CONDITION_ORDER_LOCALNO_START, ""));
                    if (conditionInfo != null)
                    {
                        conditionInfo.tjStatus = Utils.getTJStatusByCode("5");
                        // Asynchronous UI work looks for the first owned window titled "条件单设置". It
                        // clears that form only if it is currently editing this same condition.
                        this.Dispatcher.BeginInvoke(new Bll(delegate ()
                        {
                            if (this.OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < this.OwnedWindows.Count; i++)
                                {
                                    if (this.OwnedWindows[i].Title == "条件单设置")
                                    {
                                        //当前设置窗口正在修改该条件单时清空数据
                                        if (!Utils.isNull(((ConditionSet)this.OwnedWindows[i]).currentConditionNo))
                                        {
                                            if (((ConditionSet)this.OwnedWindows[i]).currentConditionNo == conditionInfo.tjSequence)
                                            {
                                                ((ConditionSet)this.OwnedWindows[i]).clearSetData();
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }));
                    }
                }
                // After the server acknowledges an order, its pending local entry is dropped,
                // except for strategy-prefixed codes, which stay in weituoDataDicLocal.
                if (!obj.localSystemCode.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START) && weituoDataDicLocal.ContainsKey(obj.localSystemCode))
                {
                    WeiTuoInfo weituoInfoRemove = null;
                    weituoDataDicLocal.TryRemove(obj.localSystemCode, out weituoInfoRemove);
                }
                // Queued asynchronously so UI feedback does not hold up message processing. The
                // last query tab is highlighted when the go-to-order flag is on, and a sound plays
                // when the notice flag is "1".
                this.Dispatcher.BeginInvoke(new Bll(() =>
                {
                    if (xiadanInfo.Normal_XiaDan_Go_WeiTuo_Flag.Equals(Constants.FLAG_ON))
                    {
                        changeTabFontDisplay(tabControl_ChaXun.Items[tabControl_ChaXun.Items.Count - 1] as TabItem);
                    }

                    if (xiadanInfo.Normal_Ordered_Notice_Flag == "1")
                    {
                        playVoice(orderedSoundFile);
                    }
                }));
            }
            catch (ZDException e)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
            catch (Exception e)
            {
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// Handles the cancel-if-unfilled option of a triggered condition order. Thread.Sleep
        /// blocks the calling thread for the configured seconds, so calling this on the UI thread
        /// would freeze the window for that time.
        /// </summary>
        private void do_ConditionOrder(WeiTuoInfo info)
        {
            //未成交撤单设置
            if (info.triggerCancelFlag.Equals(Constants.FLAG_ON))
            {
                int triggerCancelSeconds = Utils.PaseInt(info.triggerCancelSeconds);
                // The setting is in seconds, so "5" gives a 5000 ms wait.
                Thread.Sleep(triggerCancelSeconds * 1000);
                // After the wait, an order that is still requested, queued or partly filled is
                // cancelled.
                if (info.status.Equals(Constants.TRADE_STATUS_YIQINGQIU) || info.status.Equals(Constants.TRADE_STATUS_YIPAIDUI) || info.status.Equals(Constants.TRADE_STATUS_BUFEN))
                {
                    cancel_order(info, true);
                    for (int i = 0; i < triggeredOrderList.Count; i++)
                    {
                        if (triggeredOrderList[i].localNo.Equals(info.localNo))
                        {
                            // The row is cloned before it is removed from triggeredOrderList. If
                            // re-ordering is enabled, that copy is queued in
                            // triggeredCancelOrderList.
                            WeiTuoInfo weituoinfo = cloneWeiTuoInfo(triggeredOrderList[i]);
                            lock (triggeredOrderList)
                            {
                                triggeredOrderList.Remove(triggeredOrderList[i]);
                            }
                            if (info.triggerReOrderFlag.Equals(Constants.FLAG_ON))
                            {
                                lock (triggeredCancelOrderList)
                                {
                                    triggeredCancelOrderList.Add(weituoinfo);
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    // When the order is no longer open after the wait, matching rows are just
                    // dropped from the triggered list without cancelling.
                    for (int i = 0; i < triggeredOrderList.Count; i++)
                    {
                        if (triggeredOrderList[i].localNo.Equals(info.localNo))
                        {
                            lock (triggeredOrderList)
                            {
                                triggeredOrderList.Remove(triggeredOrderList[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the identity and permissions from the first login response into the window's
        /// shared user fields and flags. A null or empty loginInfoList leaves every field
        /// unchanged.
        /// </summary>
        public void setCurrentUserInfo()
        {
            try
            {
                #region 从登录的交易帐号中提取信息
                if (loginInfoList != null && loginInfoList.Count > 0)
                {
                    LoginResponseInfo loginInfo = loginInfoList[0];
                    currentUser = loginInfo.userId;
                    currentUserPwd = loginInfo.loginPwd;
                    currentTradeAccountNo = loginInfo.accountNo;
                    currentUserIsSimulation = loginInfo.isSimulation;
                    currentUserName = loginInfo.userName;
                    currentUserType = loginInfo.userType;
                    currentUserCanOpenSaleFlag = loginInfo.FSelAll;
                    // Feature flags such as strategy, inner, ChaoDan, YingSun and option are only
                    // switched on here, on "1". A value other than "1" leaves whatever the flag
                    // already held.
                    if ("1".Equals(loginInfo.FStrategy))
                    {
                        canUseStrategyFlag = true;
                    }
                    if ("1".Equals(loginInfo.FInner))
                    {
                        canTradeInnerFlag = true;
                    }
                    if ("1".Equals(loginInfo.FChaoDan))
                    {
                        canUseChaoDanFlag = true;
                    }
                    if ("1".Equals(loginInfo.FYingSun))
                    {
                        canUseYingSunFlag = true;
                    }
                    if ("1".Equals(loginInfo.FOption))
                    {
                        canTradeOptionFlag = true;
                    }

                    // Market flags work the other way: they are only switched off here, on "0",
                    // and any other value keeps their current setting.
                    if ("0".Equals(loginInfo.FCMEMarket))
                    {
                        canUseCMEMarketFlag = false;
                    }
                    if ("0".Equals(loginInfo.FCMECBTMarket))
                    {
                        canUseCMECBTMarketFlag = false;
                    }
                    if ("0".Equals(loginInfo.FCMECOMEXMarket))
                    {
                        canUseCMECOMEXMarketFlag = false;
                    }
                    if ("0".Equals(loginInfo.FCMENYMEXMarket))
                    {
                        canUseCMENYMEXMarketFlag = false;
                    }
                    if ("0".Equals(loginInfo.ICEUSMarket))
                    {
                        canUseICEUSMarketFlag = false;
                    }
                    if ("0".Equals(loginInfo.ICEECMarket))
                    {
                        canUseICEECMarketFlag = false;
                    }
                    if ("0".Equals(loginInfo.ICEEFMarket))
                    {
                        canUseICEEFMarketFlag = false;
                    }
                    // A frontendPort value of "1" sets noticeModifyPasswordFlag.
                    if ("1".Equals(loginInfo.frontendPort))
                    {
                        noticeModifyPasswordFlag = true;
                    }
                    // HKEX access is fully decided here. "1" or "2" enable it and every other
                    // value disables it.
                    if ("1".Equals(loginInfo.FHKEXMarket) || "2".Equals(loginInfo.FHKEXMarket))
                    {
                        canUseHKEXMarketFlag = true;
                    }
                    else
                    {
                        canUseHKEXMarketFlag = false;
                    }
                    // "3" has already disabled HKEX in the else branch above and additionally sets
                    // HKEXMarketPrompt.
                    if ("3".Equals(loginInfo.FHKEXMarket))
                    {
                        canUseHKEXMarketFlag = false;
                        HKEXMarketPrompt = true;
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                // A failure part-way through leaves the fields assigned before it in place.
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        #endregion
    }

}
