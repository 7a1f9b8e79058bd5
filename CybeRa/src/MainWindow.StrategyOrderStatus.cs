/*
 * Keeps a multi-leg strategy order in step with its leg orders.
 * updateStrategyOrderDataByDetailWeiTuoInfo takes each leg update and acts on it in one of three
 * ways: new active-leg fills become opposite-side passive-leg orders in proportion, passive-leg
 * fills become a count of completed sets and a recalculated strategy price, and a cancelled or
 * failed leg re-evaluates the parent or raises an alert window. updateStrategyOrderStatusReal
 * derives the parent's status from the legs' states and fill counters, or sets triggerZhuDongFlag
 * instead. The two methods share per-order state on WeiTuoInfo, such as fill counters,
 * manualCancelFlag, msgWin and BeiDongDealedFlag, and an open, unhandled alert window holds back
 * status evaluation. setYingSunForChaoDanOrder separately turns a pending YingSunSetInfo for an
 * order into a SETYINGSUN request that is sent once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CommonClassLib;
using System.Windows.Media.Effects;
using System.Timers;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using ClassLibrarySocket;
using CybeRa.common;
using CybeRa.bean;

namespace CybeRa
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 更新策略委托中的下单数字段
        /// </summary>
        /// <param name="weituo"></param>
        public void updateStrategyOrderStatusReal(WeiTuoInfo weituo)
        {
            // Sets the parent strategy order's status, or its triggerZhuDongFlag, from the states
            // of the leg orders in WeiTuoDataList and the active-leg fill counters; it places no
            // orders itself. Any exception is logged and swallowed, leaving the order as it was.
            try
            {
                // Only orders whose localNo starts with the strategy prefix are evaluated; leg
                // orders and ordinary orders return at once.
                if (weituo == null || !weituo.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                {
                    return;
                }
                // Only WEICHUFA, YICHUFA and BUFEN parents are re-evaluated. Every status this
                // method can assign (YIZHONGZHI, QUETUIZHONGZHI, WANQUAN) is outside this set, so
                // once one is written, later calls leave the order alone.
                if (weituo.status == Constants.TRADE_STATUS_WEICHUFA || weituo.status == Constants.TRADE_STATUS_YICHUFA
                    || weituo.status == Constants.TRADE_STATUS_BUFEN)
                {


                    // Evaluation is postponed while any leg has an alert window (msgWin) that the
                    // user has not yet handled (BeiDongDealedFlag false).
                    // updateStrategyOrderDataByDetailWeiTuoInfo opens that window, so the status
                    // stays open until the user acts. This early return also skips the colour
                    // refresh at the end.
                    if (weituo.WeiTuoDataList != null && weituo.WeiTuoDataList.Count > 0)
                    {
                        for (int j = weituo.WeiTuoDataList.Count - 1; j >= 0; j--)
                        {
                            if (weituo.WeiTuoDataList[j].msgWin != null && !weituo.WeiTuoDataList[j].BeiDongDealedFlag)
                            {
                                return;
                            }
                        }
                    }

                    // With no active-leg fill yet, the result depends only on how the legs ended.
                    if (weituo.zhudongFilledNum == 0)
                    {
                        // With a single leg order, that leg's status alone decides the result. Any
                        // status not tested below, such as still queued, leaves the parent
                        // unchanged.
                        if (weituo.WeiTuoDataList.Count == 1)
                        {
                            if (weituo.WeiTuoDataList[0].status == Constants.TRADE_STATUS_ZHILING_FAIL || weituo.WeiTuoDataList[0].status == Constants.TRADE_STATUS_ZIJIN_LESS)
                            {
                                // A rejected (ZHILING_FAIL) or underfunded (ZIJIN_LESS) leg with
                                // nothing filled simply stops the strategy.
                                weituo.status = Constants.TRADE_STATUS_YIZHONGZHI;

                            }
                            else if (weituo.WeiTuoDataList[0].status == Constants.TRADE_STATUS_YICHEDAN)
                            {

                                // A cancel made by the user stops the strategy. A cancel the user
                                // did not make only sets triggerZhuDongFlag for other code to act
                                // on, and the status stays open.
                                if (weituo.manualCancelFlag)
                                {
                                    weituo.status = Constants.TRADE_STATUS_YIZHONGZHI;
                                }
                                else
                                {
                                    weituo.triggerZhuDongFlag = true;
                                }

                            }
                            else if (weituo.WeiTuoDataList[0].status == Constants.TRADE_STATUS_YICHEYUDAN)
                            {

                                // YICHEYUDAN ends as QUETUIZHONGZHI rather than YIZHONGZHI.
                                weituo.status = Constants.TRADE_STATUS_QUETUIZHONGZHI;
                            }

                        }
                        else
                        {
                            // 很多被动腿
                            bool allCancelOut = true;
                            // Several legs count as all cancelled out only if each one is
                            // YICHEDAN, ZHILING_FAIL or ZIJIN_LESS. A single leg in any other
                            // state leaves the status unchanged. With an empty list the loop does
                            // not run and allCancelOut stays true.
                            for (int j = weituo.WeiTuoDataList.Count - 1; j >= 0; j--)
                            {
                                if (weituo.WeiTuoDataList[j].status != Constants.TRADE_STATUS_YICHEDAN && weituo.WeiTuoDataList[j].status != Constants.TRADE_STATUS_ZHILING_FAIL && weituo.WeiTuoDataList[j].status != Constants.TRADE_STATUS_ZIJIN_LESS)
                                {
                                    allCancelOut = false;
                                    break;
                                }
                            }

                            // Same split between a user cancel and a system cancel as in the
                            // single-leg case above.
                            if (allCancelOut)
                            {
                                if (weituo.manualCancelFlag)
                                {
                                    weituo.status = Constants.TRADE_STATUS_YIZHONGZHI;
                                }
                                else
                                {
                                    weituo.triggerZhuDongFlag = true;
                                }

                            }

                        }
                    }
                    else
                    {

                        // Despite its name, anyNotDeal stays true only when no leg is still
                        // working, meaning every leg has finished.
                        bool anyNotDeal = true;
                        bool hasZhiLingJuJueOrLowMoney = false;

                        // A leg still working (YIPAIDUI, BUFEN or YIQINGQIU) clears anyNotDeal. A
                        // passive leg, meaning one linked to an active order through
                        // zhudongWeituoInfo, that was rejected or underfunded sets
                        // hasZhiLingJuJueOrLowMoney. That flag later turns what would be a trigger
                        // into a plain YIZHONGZHI.
                        for (int j = weituo.WeiTuoDataList.Count - 1; j >= 0; j--)
                        {
                            // 如果该明细还没报单，则无法更新，继续查询
                            if (weituo.WeiTuoDataList[j].status==Constants.TRADE_STATUS_YIPAIDUI ||weituo.WeiTuoDataList[j].status==Constants.TRADE_STATUS_BUFEN
                                || weituo.WeiTuoDataList[j].status ==Constants.TRADE_STATUS_YIQINGQIU)
                            {
                                anyNotDeal = false;
                            }
                            // 被动腿，如果指令拒绝或者资金不足，需要确认另外一腿的委托状态
                            else if (weituo.WeiTuoDataList[j].zhudongWeituoInfo != null && (weituo.WeiTuoDataList[j].status == Constants.TRADE_STATUS_ZHILING_FAIL || weituo.WeiTuoDataList[j].status == Constants.TRADE_STATUS_ZIJIN_LESS))
                            {
                                hasZhiLingJuJueOrLowMoney = true;
                            }

                        }

                        // 所有明细的报单已经完成，策略委托已经报单
                        if (anyNotDeal)
                        {
                            // needGenerateNewZhuDong means the legs are in balance: the completed
                            // set count okNumber equals the active leg's net fills measured in
                            // units of the first leg definition's quantity.
                            bool needGenerateNewZhuDong = false;

                            StockInfo stockA = getStockInfoByCode(weituo.code);

                            // If the strategy instrument or its leg definitions are missing,
                            // needGenerateNewZhuDong stays false and the order falls into the
                            // out-of-balance branch further down.
                            if (stockA != null)
                            {
                                StrategyCombination sc = stockA.strategyInfo;
                                if (sc != null && sc.selfList != null && sc.selfList.Count > 0)
                                {
                                    StrategyDetailDef detailA = sc.selfList[0];
                                    if (detailA != null)
                                    {
                                        //先看主动腿有没有成交，主动腿的成交数应该先等于委托数，然后被动腿才能被处理
                                        decimal quantityRadio = (weituo.zhudongFilledNum - weituo.zhudongPingcangFilledNum) / detailA.quantity;
                                        // Example: first-leg quantity 2, zhudongFilledNum 6 and
                                        // zhudongPingcangFilledNum 0 give a ratio of 3 and a
                                        // factNumber of 3. With okNumber "3" the legs are
                                        // balanced. Closing fills are subtracted so that lots
                                        // already closed back do not count as sets.
                                        int factNumber = (int)Utils.ChinaRound(quantityRadio, 0);
                                        // The zhudongFilledNum > 0 test keeps an order with zero
                                        // sets and zero fills out of the balanced path.
                                        if (Utils.PaseInt(weituo.okNumber) == factNumber && weituo.zhudongFilledNum > 0)
                                        {
                                            needGenerateNewZhuDong = true;
                                        }
                                    }
                                }
                            }

                            if (needGenerateNewZhuDong)
                            {

                                // tradeNumber and okNumber are compared as strings, so the order
                                // counts as fully filled only when the two texts match exactly.
                                if (weituo.tradeNumber == weituo.okNumber)
                                {
                                    bool ddtSuccessFlag = true;
                                    // Only passive legs that were not resubmitted as chase orders
                                    // (isZhuiDanOrdered, isZhuiJiaOrdered) are checked. Each of
                                    // them must be WANQUAN for the strategy to become WANQUAN; one
                                    // that is not gives QUETUIZHONGZHI.
                                    for (int j = weituo.WeiTuoDataList.Count - 1; j >= 0; j--)
                                    {
                                        if (weituo.WeiTuoDataList[j].zhudongWeituoInfo != null && !weituo.WeiTuoDataList[j].isZhuiDanOrdered && !weituo.WeiTuoDataList[j].isZhuiJiaOrdered)
                                        {
                                            if (weituo.WeiTuoDataList[j].status != Constants.TRADE_STATUS_WANQUAN)
                                            {
                                                ddtSuccessFlag = false;
                                                break;
                                            }
                                        }
                                    }

                                    // 所有被动腿已经完成并且主动腿和被动腿已经都成交，认为策略已经完成
                                    if (ddtSuccessFlag)
                                    {
                                        weituo.status = Constants.TRADE_STATUS_WANQUAN;
                                    }
                                    else
                                    {
                                        // 如果有主动腿没有成功完成，则下主动腿对冲单
                                        weituo.status = Constants.TRADE_STATUS_QUETUIZHONGZHI;

                                    }

                                }
                                else
                                {


                                    // 有成交的情况
                                    if (weituo.zhudongPingcangFilledNum > 0)
                                    {
                                        // Balanced but only partly filled. Any closing fill of the
                                        // active leg stops the strategy. Without one, a user
                                        // cancel or a rejected or underfunded passive leg also
                                        // stops it. Only the remaining case, a stop the user did
                                        // not cause, sets triggerZhuDongFlag.
                                        weituo.status = Constants.TRADE_STATUS_YIZHONGZHI;
                                    }
                                    else
                                    {
                                        if (weituo.manualCancelFlag)
                                        {
                                            weituo.status = Constants.TRADE_STATUS_YIZHONGZHI;
                                        }
                                        else
                                        {
                                            // 如果非手动撤单，则认为是系统原因造成的中止，需要主动腿继续对冲

                                            // 如果是指令拒绝或者资金不足，则直接更改为已中止
                                            if (hasZhiLingJuJueOrLowMoney)
                                            {
                                                weituo.status = Constants.TRADE_STATUS_YIZHONGZHI;
                                            }
                                            else
                                            {
                                                weituo.triggerZhuDongFlag = true;
                                            }
                                        }

                                    }

                                }
                            }
                            else
                            {
                                // All legs have finished but the legs are out of balance. A user
                                // cancel or a rejected or underfunded passive leg gives
                                // YIZHONGZHI; anything else gives QUETUIZHONGZHI.
                                if (weituo.manualCancelFlag)
                                {
                                    weituo.status = Constants.TRADE_STATUS_YIZHONGZHI;
                                }
                                else
                                {
                                    // 如果是指令拒绝或者资金不足，则直接更改为已中止
                                    if (hasZhiLingJuJueOrLowMoney)
                                    {
                                        weituo.status = Constants.TRADE_STATUS_YIZHONGZHI;
                                    }
                                    else
                                    {
                                        weituo.status = Constants.TRADE_STATUS_QUETUIZHONGZHI;
                                    }
                                }
                            }
                        }

                    }

                    // The row colour follows the new status. It is refreshed only on paths that
                    // reach this line, not on the early returns above.
                    weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the caller sees a normal return.
                logException(ex);
            }
        }

        /// <summary>
        /// Folds an update of one leg order into its parent strategy order (strategyWeituoInfo).
        /// Progress is tracked per leg through oldFilledNum and ActOkAdvPriceOld, so a repeated
        /// report of the same fill count is not counted twice; such a report goes to the status
        /// branch at the end instead.
        /// </summary>
        public void updateStrategyOrderDataByDetailWeiTuoInfo(WeiTuoInfo weituo)
        {
            try
            {
                if (weituo == null)
                {
                    return;
                }
                WeiTuoInfo strategyWeituo = weituo.strategyWeituoInfo;
                if (strategyWeituo != null)
                {
                    // Any completed set turns the fill column red. This happens before the
                    // final-state check, so it happens even for a finished strategy.
                    if (Utils.PaseInt(strategyWeituo.okNumber) != 0)
                    {
                        strategyWeituo.cellFontColor4 = Brushes.Red;
                    }
                    //更新下面数据时，需要判定对应策略是否存在
                    if (strategyWeituo.status == Constants.TRADE_STATUS_WANQUAN || strategyWeituo.status == Constants.TRADE_STATUS_YICHEDAN
                        || strategyWeituo.status == Constants.TRADE_STATUS_ZHILING_FAIL || strategyWeituo.status == Constants.TRADE_STATUS_YIZHONGZHI || strategyWeituo.status == Constants.TRADE_STATUS_QUETUIZHONGZHI)
                    {
                        // A strategy already in one of these states takes no further leg data;
                        // late fills and cancels of its legs are ignored.
                        return;
                    }
                    // stockA is the strategy instrument, looked up by the parent's code. Its
                    // strategyInfo.selfList holds the leg definitions, which the code below
                    // handles separately for two-leg and three-leg strategies.
                    StockInfo stockA = getStockInfoByCode(strategyWeituo.code);
                    StockInfo stockB = getStockInfoByCode(weituo.code);
                    if (stockA != null)
                    {
                        // The leg definition is matched by the leg order's code, and
                        // FirstOrDefault takes the first definition with that code.
                        StrategyDetailDef detail = stockA.strategyInfo.selfList.FirstOrDefault(p => p.code == weituo.code);

                        StrategyDetailDef anotherDetail = null;
                        // In a three-leg strategy, a passive leg also needs the other passive
                        // leg's definition to count completed sets later. It is the one with a
                        // different code and the same passive type.
                        if (stockA.strategyInfo.selfList.Count == 3 && detail.orderType == Constants.MODAL_BEIDONG)
                        {
                            foreach (StrategyDetailDef sdd in stockA.strategyInfo.selfList)
                            {
                                if (sdd.code != detail.code && sdd.orderType == Constants.MODAL_BEIDONG)
                                {
                                    anotherDetail = sdd;
                                    break;
                                }
                            }
                        }

                        // The leg's cumulative fill count is parsed from okNumber. Only an
                        // increase over oldFilledNum counts as new fills.
                        int value = Utils.PaseInt(weituo.okNumber);
                        if (value > weituo.oldFilledNum)
                        {

                            int addValue = value - weituo.oldFilledNum;//增加的成交数

                            // Average price of just the new fills, derived from the two cumulative
                            // averages. Example: 2 lots earlier at 100 and now 5 lots averaging
                            // 102 give (5*102 - 2*100)/3 = 103.33 for the 3 new lots.
                            decimal newAdvPrice = (value * Utils.PaseDecimal(weituo.ActOkAdvPrice) - weituo.oldFilledNum * weituo.ActOkAdvPriceOld) / addValue;

                            // Both snapshots are saved before the branches below, some of which
                            // return early, so the next update measures its increase from this
                            // point.
                            weituo.ActOkAdvPriceOld = Utils.PaseDecimal(weituo.ActOkAdvPrice);
                            weituo.oldFilledNum = value;//记录上一次成交数


                            if (detail.orderType == Constants.MODAL_ZHUDONG)
                            {
                                // Fills of the active leg's closing order only add to
                                // zhudongPingcangFilledNum. They place no passive orders and leave
                                // the active average price unchanged.
                                if (weituo.ZhuDongPingCangFlag)
                                {
                                    strategyWeituo.zhudongPingcangFilledNum += addValue;
                                    updateStrategyOrderStatus(strategyWeituo);
                                    return;

                                }
                                else
                                {

                                    //将主动腿成交均价转换为整单，然后再折算为该成交数部分的均价
                                    strategyWeituo.zhudongFilledAdvPrice = (strategyWeituo.zhudongFilledAdvPrice * strategyWeituo.zhudongFilledNum + addValue * newAdvPrice) / (strategyWeituo.zhudongFilledNum + addValue);
                                    // Continues the running weighted average, which is computed
                                    // using the old count before this increment. Example: 4 lots
                                    // at 100 plus 2 new lots at 103 give (400+206)/6 = 101.
                                    strategyWeituo.zhudongFilledNum += addValue;
                                    // In a two-leg strategy, each passive leg gets its own order
                                    // sized to the new active fills.
                                    if (stockA.strategyInfo.selfList.Count == 2)
                                    {
                                        foreach (StrategyDetailDef beiDongDetailOld in stockA.strategyInfo.selfList)
                                        {
                                            if (beiDongDetailOld.orderType == Constants.MODAL_BEIDONG)
                                            {
                                                // Passive legs trade opposite to the active leg: a
                                                // buying active leg makes them sell, and any other
                                                // direction makes them buy.
                                                string buySale = Constants.TRADE_BUYSALE_BUY;
                                                if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                                                {
                                                    buySale = Constants.TRADE_BUYSALE_SALE;
                                                }
                                                decimal beiDongOrderPrice = 0;
                                                StockInfo beiDongDetailStockInfoOld = getStockInfoByCode(beiDongDetailOld.code);

                                                // With beidongPriceCalType "1", the passive
                                                // instrument derives the price from the strategy and
                                                // the new active average. Otherwise the price is the
                                                // current opposite quote: the ask (salePrice) when
                                                // buying and the bid (buyPrice) when selling.
                                                if (stockA.strategyInfo.beidongPriceCalType == "1")
                                                {
                                                    beiDongDetailStockInfoOld.calStrategyBeiDongOrderPrice(ref beiDongOrderPrice, strategyWeituo, stockA.strategyInfo, newAdvPrice, beiDongDetailStockInfoOld, buySale);
                                                }
                                                else
                                                {
                                                    if (buySale == Constants.TRADE_BUYSALE_BUY)
                                                    {
                                                        beiDongOrderPrice = Utils.PaseDecimal(Utils.getMarketHideData(beiDongDetailStockInfoOld.salePrice));
                                                    }
                                                    else
                                                    {
                                                        beiDongOrderPrice = Utils.PaseDecimal(Utils.getMarketHideData(beiDongDetailStockInfoOld.buyPrice));
                                                    }
                                                }
                                                // A safe order moves the price further by safeDeep
                                                // ticks. Example: ask 100, tick 0.2 and safeDeep 2
                                                // give a buy price of 100.4; a sell moves down by
                                                // the same amount.
                                                if (weituo.isSafeOrder)
                                                {
                                                    if (buySale == Constants.TRADE_BUYSALE_BUY)
                                                    {
                                                        beiDongOrderPrice = beiDongOrderPrice + Utils.PaseDecimal(Utils.getMinPriceChange(beiDongDetailStockInfoOld)) * beiDongDetailOld.safeDeep;
                                                    }
                                                    else
                                                    {
                                                        beiDongOrderPrice = beiDongOrderPrice - Utils.PaseDecimal(Utils.getMinPriceChange(beiDongDetailStockInfoOld)) * beiDongDetailOld.safeDeep;

                                                    }

                                                }
                                                // The quantity is the change in this leg's target.
                                                // The target is the active fills scaled by this
                                                // leg's quantity over the first leg's quantity, then
                                                // rounded. Example: ratio 3/2 with active fills
                                                // going from 2 to 4 gives targets of 3 and 6, so 3
                                                // lots are ordered. Rounding both totals rather than
                                                // the difference keeps the cumulative passive
                                                // quantity on the ratio.
                                                int orderNumber = (int)(Utils.ChinaRound((strategyWeituo.zhudongFilledNum - addValue) * beiDongDetailOld.quantity / stockA.strategyInfo.selfList[0].quantity, 0));

                                                int orderNumberNew = (int)(Utils.ChinaRound(strategyWeituo.zhudongFilledNum * beiDongDetailOld.quantity / stockA.strategyInfo.selfList[0].quantity, 0));

                                                int orderNumberDetail = orderNumberNew - orderNumber;
                                                // When rounding leaves the target unchanged, no
                                                // order is sent for this leg.
                                                if (orderNumberDetail == 0)
                                                {
                                                    continue;
                                                }
                                                //被动腿下单不设置止损
                                                do_order_for_selfstrategy(stockA, stockA.strategyInfo, beiDongDetailOld, strategyWeituo, beiDongOrderPrice, orderNumberDetail, weituo, false, true, false, null, "", "", 0);

                                                // Logs the order together with the quotes, tick and
                                                // formula it was based on.
                                                errorMsgLog.log(LogLevel.IMPORTANT, "被动腿下单：合约=" + weituo.code + ";买卖=" + buySale + ";价格=" + beiDongOrderPrice + ";数量=" + orderNumberDetail + ";容忍度=" + beiDongDetailOld.priceTolerance + ";行情买价=" + beiDongDetailStockInfoOld.buyPrice + ";行情卖价=" + beiDongDetailStockInfoOld.salePrice + ";安全深度=" + beiDongDetailOld.safeDeep + ";最小跳点=" + beiDongDetailStockInfoOld.minPriceChange + ";策略公式=" + stockA.strategyInfo.price);
                                            }
                                        }
                                    }
                                    else if (stockA.strategyInfo.selfList.Count == 3)
                                    {
                                        // In a three-leg strategy, both passive legs are priced
                                        // and sized first and then sent together, so the pair can
                                        // go out in one do_order_for_selfstrategy2 call.
                                        StrategyDetailDef beiDongDetailOld1 = null;
                                        decimal beiDongOrderPrice1 = 0;
                                        int orderNumberDetail1 = 0;

                                        StrategyDetailDef beiDongDetailOld2 = null;
                                        decimal beiDongOrderPrice2 = 0;
                                        int orderNumberDetail2 = 0;

                                        foreach (StrategyDetailDef anotherDetailOld in stockA.strategyInfo.selfList)
                                        {
                                            if (anotherDetailOld.orderType == Constants.MODAL_BEIDONG)
                                            {

                                                string buySale = Constants.TRADE_BUYSALE_BUY;
                                                if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                                                {
                                                    buySale = Constants.TRADE_BUYSALE_SALE;
                                                }
                                                decimal beiDongOrderPrice = 0;

                                                StockInfo anotherDetailStockInfo = getStockInfoByCode(anotherDetailOld.code);

                                                if (stockA.strategyInfo.beidongPriceCalType == "1")
                                                {
                                                    // Under calculation type "1", each passive leg's
                                                    // price also takes the other passive leg's current
                                                    // opposite quote. indexNoByPriceNow is 2 for the leg
                                                    // with indexNo "3" and 1 otherwise.
                                                    decimal anotherBuyOrAskPrice = 0;
                                                    int indexNoByPriceNow = 1;
                                                    if (anotherDetailOld.indexNo == "3")
                                                    {
                                                        indexNoByPriceNow = 2;
                                                    }
                                                    StrategyDetailDef anotherDetailD = stockA.strategyInfo.selfList.FirstOrDefault(p => p.orderType == Constants.MODAL_BEIDONG && p.code != anotherDetailOld.code);
                                                    // If no other passive leg is found, the quote passed
                                                    // on stays 0.
                                                    if (anotherDetailD != null)
                                                    {
                                                        StockInfo anotherDetailStockInfoD = getStockInfoByCode(anotherDetailD.code);
                                                        if (buySale == Constants.TRADE_BUYSALE_BUY)
                                                        {
                                                            anotherBuyOrAskPrice = Utils.PaseDecimal(Utils.getMarketHideData(anotherDetailStockInfoD.salePrice));

                                                        }
                                                        else
                                                        {
                                                            anotherBuyOrAskPrice = Utils.PaseDecimal(Utils.getMarketHideData(anotherDetailStockInfoD.buyPrice));
                                                        }
                                                    }
                                                    anotherDetailStockInfo.calStrategyBeiDongOrderPrice2(ref beiDongOrderPrice, strategyWeituo, stockA.strategyInfo, newAdvPrice, anotherDetailStockInfo, buySale, anotherBuyOrAskPrice, indexNoByPriceNow);
                                                }
                                                else
                                                {
                                                    if (buySale == Constants.TRADE_BUYSALE_BUY)
                                                    {
                                                        beiDongOrderPrice = Utils.PaseDecimal(Utils.getMarketHideData(anotherDetailStockInfo.salePrice));
                                                    }
                                                    else
                                                    {
                                                        beiDongOrderPrice = Utils.PaseDecimal(Utils.getMarketHideData(anotherDetailStockInfo.buyPrice));
                                                    }
                                                }
                                                if (weituo.isSafeOrder)
                                                {
                                                    if (buySale == Constants.TRADE_BUYSALE_BUY)
                                                    {
                                                        beiDongOrderPrice = beiDongOrderPrice + Utils.PaseDecimal(Utils.getMinPriceChange(anotherDetailStockInfo)) * anotherDetailOld.safeDeep;
                                                    }
                                                    else
                                                    {
                                                        beiDongOrderPrice = beiDongOrderPrice - Utils.PaseDecimal(Utils.getMinPriceChange(anotherDetailStockInfo)) * anotherDetailOld.safeDeep;

                                                    }

                                                }

                                                // Same cumulative-target sizing as in the two-leg
                                                // case, still scaled against selfList[0].quantity.
                                                int orderNumber = (int)(Utils.ChinaRound((strategyWeituo.zhudongFilledNum - addValue) * anotherDetailOld.quantity / stockA.strategyInfo.selfList[0].quantity, 0));

                                                int orderNumberNew = (int)(Utils.ChinaRound(strategyWeituo.zhudongFilledNum * anotherDetailOld.quantity / stockA.strategyInfo.selfList[0].quantity, 0));

                                                int orderNumberDetail = orderNumberNew - orderNumber;
                                                if (orderNumberDetail == 0)
                                                {
                                                    continue;
                                                }
                                                // The first passive leg with a non-zero quantity
                                                // takes slot 1 and the next one takes slot 2. Legs
                                                // with no change are skipped, so slot 1 may hold
                                                // either passive leg.
                                                if (beiDongDetailOld1 == null)
                                                {
                                                    beiDongDetailOld1 = anotherDetailOld;
                                                    beiDongOrderPrice1 = beiDongOrderPrice;
                                                    orderNumberDetail1 = orderNumberDetail;
                                                }
                                                else
                                                {
                                                    beiDongDetailOld2 = anotherDetailOld;
                                                    beiDongOrderPrice2 = beiDongOrderPrice;
                                                    orderNumberDetail2 = orderNumberDetail;
                                                }
                                            }
                                        }


                                        // If both legs changed, they are sent as one paired order.
                                        // If only one changed, it goes alone through the
                                        // single-leg call. If neither changed, nothing is sent.
                                        if (beiDongDetailOld1 != null && beiDongDetailOld2 != null)
                                        {
                                            //被动腿下单不设置止损
                                            do_order_for_selfstrategy2(stockA, stockA.strategyInfo, beiDongDetailOld1, strategyWeituo, beiDongOrderPrice1, orderNumberDetail1, weituo, false, true, false, beiDongDetailOld2, beiDongOrderPrice2, orderNumberDetail2);
                                            errorMsgLog.log(LogLevel.IMPORTANT, "被动腿1下单：合约=" + weituo.code + ";价格=" + beiDongOrderPrice1 + ";数量=" + orderNumberDetail1 + ";容忍度=" + beiDongDetailOld1.priceTolerance + ";安全深度=" + beiDongDetailOld1.safeDeep);
                                            errorMsgLog.log(LogLevel.IMPORTANT, "被动腿2下单：合约=" + weituo.code + ";价格=" + beiDongOrderPrice2 + ";数量=" + orderNumberDetail2 + ";容忍度=" + beiDongDetailOld2.priceTolerance + ";安全深度=" + beiDongDetailOld2.safeDeep);
                                        }
                                        else if (beiDongDetailOld1 != null)
                                        {
                                            do_order_for_selfstrategy(stockA, stockA.strategyInfo, beiDongDetailOld1, strategyWeituo, beiDongOrderPrice1, orderNumberDetail1, weituo, false, true, false, null, "", "", 0);
                                            errorMsgLog.log(LogLevel.IMPORTANT, "被动腿下单：合约=" + weituo.code + ";价格=" + beiDongOrderPrice1 + ";数量=" + orderNumberDetail1 + ";容忍度=" + beiDongDetailOld1.priceTolerance + ";安全深度=" + beiDongDetailOld1.safeDeep);
                                        }
                                    }

                                }
                            }
                            else
                            {
                                // A passive-leg fill updates that leg's running average and count,
                                // then recomputes how many complete sets exist.
                                StrategyDetailDef zhudongDetail = stockA.strategyInfo.selfList.FirstOrDefault(p => p.orderType == Constants.MODAL_ZHUDONG);

                                if (stockA.strategyInfo.selfList.Count == 2)
                                {
                                    strategyWeituo.beidongFilledAdvPrice = (strategyWeituo.beidongFilledAdvPrice * strategyWeituo.beidongFilledNum + addValue * newAdvPrice) / (strategyWeituo.beidongFilledNum + addValue);
                                    strategyWeituo.beidongFilledNum += addValue;

                                }
                                else if (stockA.strategyInfo.selfList.Count == 3)
                                {
                                    // In three-leg strategies, indexNo "2" updates
                                    // beidongFilledNum and beidongFilledAdvPrice, and "3" updates
                                    // the fields ending in 2. A leg with any other index updates
                                    // neither.
                                    if (detail.indexNo == "2")
                                    {
                                        strategyWeituo.beidongFilledAdvPrice = (strategyWeituo.beidongFilledAdvPrice * strategyWeituo.beidongFilledNum + addValue * newAdvPrice) / (strategyWeituo.beidongFilledNum + addValue);
                                        strategyWeituo.beidongFilledNum += addValue;
                                    }
                                    else if (detail.indexNo == "3")
                                    {
                                        strategyWeituo.beidongFilledAdvPrice2 = (strategyWeituo.beidongFilledAdvPrice2 * strategyWeituo.beidongFilledNum2 + addValue * newAdvPrice) / (strategyWeituo.beidongFilledNum2 + addValue);
                                        strategyWeituo.beidongFilledNum2 += addValue;

                                    }
                                }

                                // oldAllValue keeps the set count from before this update, so the
                                // code below can tell whether the strategy price must be
                                // recalculated.
                                int oldAllValue = Utils.PaseInt(strategyWeituo.okNumber);

                                if (stockA.strategyInfo.selfList.Count == 2)
                                {
                                    // A set is complete only when every leg has filled its share,
                                    // so the count is the smallest rounded per-leg ratio. Example:
                                    // active quantity 1 with 3 filled and passive quantity 2 with
                                    // 4 filled give 3 and 2, so 2 sets.
                                    decimal jiShu = strategyWeituo.zhudongFilledNum / zhudongDetail.quantity;
                                    int cengShu = (int)Utils.ChinaRound(jiShu, 0);//如果是1.5变成2

                                    decimal jiShu2 = strategyWeituo.beidongFilledNum / detail.quantity;
                                    int cengShu2 = (int)Utils.ChinaRound(jiShu2, 0);

                                    int cengShuMin = cengShu;
                                    if (cengShu2 < cengShuMin)
                                    {
                                        cengShuMin = cengShu2;
                                    }

                                    //策略委托当前成交数
                                    int currentFilledNumberByStrategy = Utils.PaseInt(strategyWeituo.okNumber);
                                    // okNumber only grows here and is capped at tradeNumber.
                                    // Example: tradeNumber "5" and a minimum of 6 give okNumber
                                    // "5". ActOkAdvNumber mirrors the new value.
                                    if (currentFilledNumberByStrategy < cengShuMin)
                                    {
                                        if (cengShuMin <= Utils.PaseInt(strategyWeituo.tradeNumber))
                                        {
                                            strategyWeituo.okNumber = cengShuMin.ToString();
                                        }
                                        else
                                        {
                                            strategyWeituo.okNumber = strategyWeituo.tradeNumber;
                                        }

                                        strategyWeituo.ActOkAdvNumber = strategyWeituo.okNumber;
                                    }
                                }
                                else if (stockA.strategyInfo.selfList.Count == 3)
                                {
                                    decimal jiShu = strategyWeituo.zhudongFilledNum / zhudongDetail.quantity;
                                    int cengShu = (int)Utils.ChinaRound(jiShu, 0);//如果是1.5变成2
                                    decimal jiShu2 = 0;
                                    int cengShu2 = 0;

                                    decimal jiShu3 = 0;
                                    int cengShu3 = 0;
                                    // detail is the leg being updated and anotherDetail is the
                                    // other passive leg. Their quantities are swapped by index so
                                    // that jiShu2 always pairs the index-2 counter with the
                                    // index-2 quantity, and jiShu3 the index-3 ones.
                                    if (detail.indexNo == "2")
                                    {
                                        jiShu2 = strategyWeituo.beidongFilledNum / detail.quantity;
                                        jiShu3 = strategyWeituo.beidongFilledNum2 / anotherDetail.quantity;

                                    }
                                    else if (detail.indexNo == "3")
                                    {
                                        jiShu2 = strategyWeituo.beidongFilledNum / anotherDetail.quantity;
                                        jiShu3 = strategyWeituo.beidongFilledNum2 / detail.quantity;
                                    }
                                    cengShu2 = (int)Utils.ChinaRound(jiShu2, 0);
                                    cengShu3 = (int)Utils.ChinaRound(jiShu3, 0);
                                    // The three-leg count is the smallest of the active ratio and
                                    // both passive ratios.
                                    int cengShuMin = cengShu;
                                    if (cengShu2 < cengShuMin)
                                    {
                                        cengShuMin = cengShu2;
                                    }
                                    if (cengShu3 < cengShuMin)
                                    {
                                        cengShuMin = cengShu3;
                                    }

                                    //策略委托当前成交数
                                    int currentFilledNumberByStrategy = Utils.PaseInt(strategyWeituo.okNumber);
                                    if (currentFilledNumberByStrategy < cengShuMin)
                                    {
                                        if (cengShuMin <= Utils.PaseInt(strategyWeituo.tradeNumber))
                                        {
                                            strategyWeituo.okNumber = cengShuMin.ToString();
                                        }
                                        else
                                        {
                                            strategyWeituo.okNumber = strategyWeituo.tradeNumber;
                                        }

                                        strategyWeituo.ActOkAdvNumber = strategyWeituo.okNumber;
                                    }
                                }

                                // The fill column colour now follows the new set count, replacing
                                // the red set at the top.
                                strategyWeituo.cellFontColor4 = Utils.getOkNumberColor(strategyWeituo.okNumber);

                                // The strategy price is recalculated only when the set count rose.
                                // It uses the strategy formula text with p1, p2 and p3 replaced by
                                // the active and passive average prices.
                                if (Utils.PaseInt(strategyWeituo.okNumber) > 0 && oldAllValue < Utils.PaseInt(strategyWeituo.okNumber))
                                {
                                    decimal probValue = 0;
                                    string _expr = stockA.strategyInfo.price;
                                    if (stockA.strategyInfo.selfList.Count == 2)
                                    {
                                        _expr = _expr.Replace("p1", strategyWeituo.zhudongFilledAdvPrice.ToString());
                                        _expr = _expr.Replace("p2", strategyWeituo.beidongFilledAdvPrice.ToString());
                                    }
                                    else if (stockA.strategyInfo.selfList.Count == 3)
                                    {
                                        _expr = _expr.Replace("p1", strategyWeituo.zhudongFilledAdvPrice.ToString());
                                        _expr = _expr.Replace("p2", strategyWeituo.beidongFilledAdvPrice.ToString());
                                        _expr = _expr.Replace("p3", strategyWeituo.beidongFilledAdvPrice2.ToString());

                                    }
                                    ZDMathExpr me = new ZDMathExpr();
                                    // The text returned by DoExpression is parsed as the
                                    // strategy's average price; formatting for display then uses
                                    // the instrument's decimal length.
                                    probValue = Utils.PaseDecimal(me.DoExpression(_expr).ToString());
                                    strategyWeituo.ActOkAdvPrice = probValue.ToString();
                                    strategyWeituo.okAdvPrice = Utils.getFormatMoney_DotLenOld(strategyWeituo.ActOkAdvPrice, getMoneyDotLength(stockA));
                                }

                                // Every new passive fill ends with a status re-evaluation of the
                                // parent.
                                updateStrategyOrderStatus(strategyWeituo);

                            }
                        }
                        else
                        {
                            // 撤销或者拒绝
                            if (weituo.status == Constants.TRADE_STATUS_YIPAIDUI || weituo.status == Constants.TRADE_STATUS_YIQINGQIU || weituo.status == Constants.TRADE_STATUS_WANQUAN || weituo.status == Constants.TRADE_STATUS_BUFEN)
                            {
                                //Nothing
                            }
                            else if (weituo.status == Constants.TRADE_STATUS_YICHEDAN || weituo.status == Constants.TRADE_STATUS_YICHEYUDAN)
                            {
                                // 被动腿撤销或者被成交剩余数撤销
                                updateStrategyOrderStatus(strategyWeituo);

                            }
                            else
                            {
                                // 主动腿、平仓委托中的被动腿和指令拒绝的处理
                                if (detail.orderType == Constants.MODAL_ZHUDONG)
                                {
                                    // A failed active leg only re-evaluates the parent. A failed
                                    // passive leg, handled below, leaves the active side filled
                                    // without its matching leg.
                                    updateStrategyOrderStatus(strategyWeituo);

                                }
                                else
                                {

                                    // 平仓委托中的被动腿、指令拒绝
                                    // 如果双策略单且平仓的时候，则将主动腿按照当前最优价生成报单
                                    // 否则的话，弹出窗口提醒手动操作
                                    if (xiadanInfo != null && xiadanInfo.Normal_Strategy_AutoPingCang_Flag == "1" && weituo.zhudongWeituoInfo != null && stockA.strategyInfo.selfList.Count == 2 && !weituo.BeiDongDealedFlag)
                                    {
                                        // With auto-close set to "1", a two-leg strategy whose
                                        // failed passive leg is still linked to its active order
                                        // and not yet handled calls PingCangZhuDong on that leg
                                        // instead of alerting the user.
                                        weituo.PingCangZhuDong();
                                    }
                                    else
                                    {

                                        // Otherwise the alert window is built on the UI thread
                                        // through Dispatcher.Invoke, which waits for it to finish.
                                        // The msgWin null check means at most one window per leg
                                        // order, and while that window is open and unhandled,
                                        // updateStrategyOrderStatusReal defers this strategy.
                                        Dispatcher.Invoke(new Action(() =>
                                        {
                                            if (weituo.msgWin == null && !weituo.BeiDongDealedFlag)
                                            {
                                                weituo.msgWin = new MsgWinDanTui("您下的策略单出现了单腿成交的情况，请及时手动处理！", weituo);
                                                weituo.msgWin.Owner = this;
                                                weituo.msgWin.WindowStartupLocation = WindowStartupLocation.Manual;
                                                weituo.msgWin.ShowInTaskbar = false;
                                                // Places the window at the lower right of the work
                                                // area, 25 px from the right edge and 55 px from the
                                                // bottom.
                                                weituo.msgWin.Left = SystemParameters.WorkArea.Width - weituo.msgWin.Width - 25;
                                                weituo.msgWin.Top = SystemParameters.WorkArea.Height - weituo.msgWin.Height - 55;
                                                weituo.msgWin.Show();
                                            }

                                        }));
                                        // Re-evaluated after the window is set, so the early
                                        // return in updateStrategyOrderStatusReal already applies.
                                        updateStrategyOrderStatus(strategyWeituo);

                                    }


                                }
                                // After a failed leg, whether active or passive, the strategy is
                                // removed from the instrument's strategy order list while holding
                                // a lock on that list. Remove makes no change if the strategy is
                                // no longer in the list.
                                lock (stockA.strategyOrderList)
                                {
                                    stockA.strategyOrderList.Remove(strategyWeituo);
                                }
                            }

                        }

                    }

                }

            }
            catch (Exception ex)
            {
                // Errors are only logged; any fill counters already updated before the failure
                // stay as they are.
                logException(ex);
            }
        }
        //更新超短单止盈监控的下单对象
        private void setYingSunForChaoDanOrder(WeiTuoInfo weituo)
        {
            // Finds the pending entry for this order and builds a request from it. It then shows
            // the request at the top of yingsunsetDataList, sends it with SETYINGSUN and drops the
            // pending entry, so each entry is sent once. If either generator returns null, the
            // entry stays pending for a later call.
            try
            {
                // The pending list stays locked for the whole move, and yingsunsetDataList is
                // locked inside it. Any code taking both locks must take them in this same order.
                lock (yingsunsetDataList_chaodan)
                {
                    // The match needs both the local order number and the contract code to agree.
                    YingSunSetInfo ysInfo = yingsunsetDataList_chaodan.FirstOrDefault(p => p.localNo == weituo.localNo && p.contractNo == weituo.code);
                    if (ysInfo != null)
                    {
                        YingSunRequestInfo ysRequest = generateYingsunRequestInfoByWeituoAndChaoDanInfo(weituo, ysInfo);
                        if (ysRequest != null)
                        {
                            YingSunSetInfo yss_forShow = generateYingsunSetInfoByYingsunRequestInfo(ysRequest);
                            if (yss_forShow != null)
                            {
                                // Links the displayed entry to this order's systemNo.
                                yss_forShow.chaodanSystemNo = weituo.systemNo;
                                lock (yingsunsetDataList)
                                {
                                    yingsunsetDataList.Insert(0, yss_forShow);

                                }
                                NetInfo netinfo = new NetInfo();
                                netinfo.code = CommandCode.SETYINGSUN;
                                netinfo.accountNo = currentUser;
                                netinfo.infoT = ysRequest.MyToString();
                                // The request is sent before the pending entry is removed, while
                                // the pending list is still locked.
                                SendData(netinfo);

                                yingsunsetDataList_chaodan.Remove(ysInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure anywhere in the move is logged. If it happens before the removal, the
                // entry stays pending.
                logException(ex);
            }

        }

    }
}
