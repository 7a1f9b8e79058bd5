/*
 * Applies a roll (调期) response to four position lists that are kept in step: raw hold records
 * (holdDetailList), their displayed detail rows (ChiCangDetailDataList), position totals
 * (chicangTotalList) and displayed total rows (ChiCangDataList). The detail method consumes
 * opposite-side hold records of the rolled contract, builds volume-weighted prices for the closed
 * lots, drops or shrinks those records, then trims the roll's own row and total. The total methods
 * move rolled lots from a TRADE_CHICANG_TYPE_YESTODAY total into the same side's
 * TRADE_CHICANG_TYPE_TODAY total by merging, inserting or subtracting weighted averages. Display
 * lists change only through the Dispatcher, and exceptions go to do_loaddata_exception.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using CommonFunction;
using System.Windows.Controls;
using CommonClassLib;
using CybeRa.common;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Documents;
using CybeRa.bean;
using System.Xml.Linq;
using ClassLibraryGlobalValue;
using ActivityLibraryComFunction;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using System.Windows.Media.Effects;
using CTPInvoke;
using AuthCommon;
using System.Management;
using Microsoft.Win32;
using System.Windows.Ink;
using System.Diagnostics;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 调期数据更新(新的专用方法)

        /// <summary>
        /// Closes pingCangNum lots of the hold records opposite to the roll and returns a summary
        /// of them: a copy of one affected display row whose okAdvPrice, openPrice and okNumber
        /// become the weighted forced-close price, weighted hold price and closed volume. Records
        /// are consumed in holdDetailList order until the volume runs out, and each consumed slice
        /// is also passed with its volume to updateChiCangDataByTiaoQiData_PingCangTotal_New. The
        /// result keeps an empty code when no display row was found, the same Utils.isNull test
        /// this method uses.
        /// </summary>
        private ChiCangDetailInfo updateChiCangDataByTiaoQiData_PingCangDetail_New(ChangeDateResponseInfo responseInfo, int pingCangNum,
            ChiCangInfo totalHoldInfo, int dotLength)
        {
            // Starts with no code; the first display row met in the loop or the removal pass is
            // cloned into it, and later rows never overwrite it.
            ChiCangDetailInfo chicangdetailClone = new ChiCangDetailInfo();

            try
            {
                // allPrice and allForPrice are running volume-weighted averages over allHoldVol
                // lots; holdVol_Pinged is the volume still to close and reaches zero once the
                // request is covered.
                decimal allPrice = 0;
                decimal allForPrice = 0;
                int allHoldVol = 0;
                int holdVol_Pinged = pingCangNum;
                List<HoldDetailResponseInfo> result = new List<HoldDetailResponseInfo>();
                // A record matches only when contract, exchange, delivery date (equal to the
                // roll's changeDate) and hold type agree and its direction differs from the roll's
                // buySale.
                for (int i = 0; i < holdDetailList.Count; i++)
                {
                    //找与当前调期相同合约、买卖方向相反的持仓记录
                    if (holdDetailList[i].FCode == responseInfo.code
                        && holdDetailList[i].FExchangeNo == responseInfo.exchangeNo
                        && holdDetailList[i].FDirect != responseInfo.buySale
                        && holdDetailList[i].deliveryDate == responseInfo.changeDate && Utils.getHoldTypeByCode(holdDetailList[i].FHoldType) == totalHoldInfo.holdType)
                    {
                        HoldDetailResponseInfo tmpInfo = holdDetailList[i];
                        // pingcangVol is volume already closed on the record, so only the rest can
                        // be taken here.
                        int actHoldVol = tmpInfo.FHoldVol - tmpInfo.pingcangVol;   //可能已经被平仓

                        //被持仓明细实际被平的，要交易所强制平仓价格计算进来
                        decimal checkedForciblyClosePrice = tmpInfo.FForciblyClosePrice;
                        decimal pingCangprice = tmpInfo.FHoldPrice;

                        int holdVol = 0;
                        bool isPingFull = false;
                        // Takes the smaller of the open and the still-needed volume. Example: 3
                        // lots open and 5 needed takes all 3 and marks the record fully closed; 3
                        // open and 2 needed takes 2 and leaves 1.
                        if (actHoldVol <= holdVol_Pinged)
                        {
                            holdVol = actHoldVol;
                            isPingFull = true;
                        }
                        else
                        {
                            holdVol = holdVol_Pinged;
                        }

                        //强制平仓价与加权平均价
                        if (allHoldVol == 0)
                        {
                            // The first counted slice seeds both averages directly; if it had zero
                            // volume allHoldVol stays 0, so the next slice seeds them again and
                            // the weighted division below never has a zero divisor.
                            allForPrice = checkedForciblyClosePrice;
                            allPrice = pingCangprice;
                            allHoldVol = holdVol;
                        }
                        else
                        {
                            // Example: 3 lots held at 100 (forced-close 101) followed by 2 lots at
                            // 110 (forced-close 111) give allPrice (300 + 220) / 5 = 104 and
                            // allForPrice (303 + 222) / 5 = 105.
                            allForPrice = (allForPrice * allHoldVol + checkedForciblyClosePrice * holdVol) / (allHoldVol + holdVol);
                            allPrice = (allPrice * allHoldVol + pingCangprice * holdVol) / (allHoldVol + holdVol);
                            allHoldVol += holdVol;
                        }
                        holdVol_Pinged -= holdVol;

                        // A partial take always uses up the remaining volume, so it can only
                        // happen on the last record visited before the break below.
                        if (isPingFull)
                        {
                            // Fully closed records are collected and deleted after the loop, so
                            // holdDetailList is not shortened while it is being indexed.
                            result.Add(tmpInfo);
                        }
                        else
                        {
                            // The remaining volume is written back to FHoldVol; pingcangVol is
                            // left as it was.
                            tmpInfo.FHoldVol = tmpInfo.FHoldVol - holdVol;  //剩余持仓手数

                            // The display row is tied to the hold record by filledNo = FMatchNo
                            // plus contract, exchange and the direction converted with
                            // Utils.getBuySaleByCode.
                            ChiCangDetailInfo tmpdetailInfo = ChiCangDetailDataList.FirstOrDefault(p => p.code == tmpInfo.FCode
                                   && p.jiaoyisuo_code == tmpInfo.FExchangeNo
                                   && p.filledNo == tmpInfo.FMatchNo && p.buySale == Utils.getBuySaleByCode(tmpInfo.FDirect));
                            if(tmpdetailInfo !=null)
                            {
                                 // The row now shows the reduced volume; it is cloned after this,
                                 // so the clone starts from the partly closed row.
                                 tmpdetailInfo.okNumber = tmpInfo.FHoldVol.ToString();
                                 if(Utils.isNull(chicangdetailClone.code)) {
                                    chicangdetailClone = cloneChiCangDetailInfo(tmpdetailInfo);
                                 }
                            } 
                        }

                        //合计数据发生变化(只是原持仓合计记录中的成交价与持仓手数有变化)
                        updateChiCangDataByTiaoQiData_PingCangTotal_New(responseInfo, totalHoldInfo, tmpInfo, dotLength, holdVol);
                        // Stops once the requested volume is covered; any further matching records
                        // stay untouched.
                        if (holdVol_Pinged == 0)
                        {
                            break;
                        }
                    }
                }

                if (result.Count > 0)
                {
                    // Runs from the end of the collected list, so when no partial row supplied the
                    // clone, the last fully closed record visited is the one cloned.
                    for (int k = result.Count - 1; k >= 0; k--)
                    {
                        HoldDetailResponseInfo delInfo = result[k];

                        ChiCangDetailInfo chicangDetailInfo = ChiCangDetailDataList.FirstOrDefault(p => p.code == delInfo.FCode
                            && p.jiaoyisuo_code == delInfo.FExchangeNo && p.buySale == Utils.getBuySaleByCode(delInfo.FDirect) && p.filledNo == delInfo.FMatchNo);

                        if (chicangDetailInfo != null)
                        {
                            if (Utils.isNull(chicangdetailClone.code))
                            {
                                chicangdetailClone = cloneChiCangDetailInfo(chicangDetailInfo);
                            }
                            // The detail display list is changed on the window's Dispatcher
                            // thread; Invoke waits for the removal to finish before the raw record
                            // is removed.
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                lock (ChiCangDetailDataList)
                                {
                                    ChiCangDetailDataList.Remove(chicangDetailInfo);
                                }
                            }));
                        }

                        // The raw record is removed whether or not a display row was found for it.
                        lock (holdDetailList)
                        {
                            holdDetailList.Remove(delInfo);

                        }
                    }
                }

                //平仓量(如果不为零，则表示原持仓明细中的记录已被平仓)
                if (!Utils.isNull(chicangdetailClone.code))
                {
                    //设置平仓价格(强制平仓调期使用强制平仓价格计算)
                    chicangdetailClone.okAdvPrice = allForPrice.ToString();
                    // With okAdvPrice set above, the clone now carries the forced-close average,
                    // the hold-price average and the total closed volume in place of the copied
                    // row's values.
                    chicangdetailClone.openPrice = allPrice.ToString();
                    chicangdetailClone.okNumber = allHoldVol.ToString();

                    // The roll's own detail row is found by the response's filledNo; it is reduced
                    // by the closed volume, or removed when the volumes are equal.
                    ChiCangDetailInfo chicangdetailInfo = ChiCangDetailDataList.FirstOrDefault(p => p.filledNo == responseInfo.filledNo);
                    if (chicangdetailInfo != null)
                    {
                        // The comparison is made on the okNumber strings.
                        if (chicangdetailClone.okNumber == chicangdetailInfo.okNumber)
                        {
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                lock (ChiCangDetailDataList)
                                {
                                    ChiCangDetailDataList.Remove(chicangdetailInfo);
                                }
                            }));

                            lock (holdDetailList)
                            {
                                // The roll's hold record is taken to be the last entry of
                                // holdDetailList; that entry is removed here and resized in the
                                // branch below.
                                holdDetailList.Remove(holdDetailList[holdDetailList.Count - 1]);
                            }
                        }
                        else
                        {
                            // Example: the roll row shows 5 lots and 2 were closed, so it now
                            // shows 3 and the last hold record's FHoldVol becomes 3.
                            chicangdetailInfo.okNumber = (Utils.PaseInt(chicangdetailInfo.okNumber)
                                - Utils.PaseInt(chicangdetailClone.okNumber)).ToString();
                            holdDetailList[holdDetailList.Count - 1].FHoldVol = Utils.PaseInt(chicangdetailInfo.okNumber);
                        }
                    }


                    // chicangdetailInfo comes from the lookup just above. When no detail row
                    // carries the roll's filledNo, no total is looked up.
                    ChiCangInfo tmpInfoSelf = chicangdetailInfo == null ? null : chicangTotalList.FirstOrDefault(p => p.code == chicangdetailInfo.code && p.jiaoyisuo_code == chicangdetailInfo.jiaoyisuo_code
                       && p.buySale == responseInfo.buySale && p.holdType == chicangdetailInfo.chicangType);
                    // Nothing below runs when no total matches the roll's side and the row's
                    // chicangType.
                    if(tmpInfoSelf !=null)
                    {
                        int currPingCang = Utils.PaseInt(chicangdetailClone.okNumber);
                        bool isPingAll = false;
                        int totalPing = 0;
                        int totalOld = 0;
                        // totalOld is the total's volume on its own side only.
                        if(tmpInfoSelf.buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            totalOld = Utils.PaseInt(tmpInfoSelf.totalHoldBuyNumber);
                        }
                        else
                        {
                            totalOld = Utils.PaseInt(tmpInfoSelf.totalHoldSaleNumber);
                        }

                        // Example: a total of 5 with 2 closed keeps 3 lots; a total of 2 with 2 or
                        // more closed is removed, and any excess stays in currPingCang.
                        if(totalOld > currPingCang)
                        {
                            totalPing = currPingCang;
                            currPingCang = 0;
                        }
                        else
                        {
                            totalPing = totalOld;
                            currPingCang = currPingCang - totalOld;
                            isPingAll = true;
                        }

                        // The displayed total is looked up by the same key; the raw total is
                        // changed only when this row exists.
                        ChiCangInfo displayInfo = ChiCangDataList.FirstOrDefault(p => p.code == tmpInfoSelf.code && p.jiaoyisuo_code == tmpInfoSelf.jiaoyisuo_code
                            && p.buySale == tmpInfoSelf.buySale && p.holdType == tmpInfoSelf.holdType);
                        if(displayInfo !=null)
                        {
                            // When all lots are gone, both the displayed and the raw total are
                            // removed.
                            if(isPingAll)
                            {
                                this.Dispatcher.Invoke(new Action(delegate
                                {
                                    ChiCangDataList.Remove(displayInfo);
                                }));
                                chicangTotalList.Remove(tmpInfoSelf);
                            }
                            else
                            {
                                if (tmpInfoSelf.buySale == Constants.TRADE_BUYSALE_BUY)
                                {
                                    // Removes totalPing lots valued at the roll's changePrice:
                                    // (avg × n − changePrice × totalPing) / (n − totalPing).
                                    // Example: 5 lots averaging 105 with 2 removed at 100 give
                                    // (525 − 200) / 3 ≈ 108.33. Both averages use the old count,
                                    // so the count is lowered only after them; the divisor is
                                    // positive because totalOld exceeded the closed volume.
                                    tmpInfoSelf.totalHoldBuyAdvPrice = ((Utils.PaseDecimal(tmpInfoSelf.totalHoldBuyAdvPrice) * Utils.PaseInt(tmpInfoSelf.totalHoldBuyNumber)
                                        - Utils.PaseDecimal(responseInfo.changePrice) * totalPing) / (Utils.PaseInt(tmpInfoSelf.totalHoldBuyNumber) - totalPing)).ToString();
                                    tmpInfoSelf.openPrice = ((Utils.PaseDecimal(tmpInfoSelf.openPrice) * Utils.PaseInt(tmpInfoSelf.totalHoldBuyNumber)
                                        - Utils.PaseDecimal(responseInfo.changePrice) * totalPing) / (Utils.PaseInt(tmpInfoSelf.totalHoldBuyNumber) - totalPing)).ToString();
                                    tmpInfoSelf.totalHoldBuyNumber = (Utils.PaseInt(tmpInfoSelf.totalHoldBuyNumber) - totalPing).ToString();
                                    displayInfo.totalHoldBuyNumber = tmpInfoSelf.totalHoldBuyNumber;
                                }
                                else
                                {
                                    // Same removal for the sell side, with openPrice recomputed
                                    // from the sell count.
                                    tmpInfoSelf.totalHoldSaleAdvPrice = ((Utils.PaseDecimal(tmpInfoSelf.totalHoldSaleAdvPrice) * Utils.PaseInt(tmpInfoSelf.totalHoldSaleNumber)
                                        - Utils.PaseDecimal(responseInfo.changePrice) * totalPing) / (Utils.PaseInt(tmpInfoSelf.totalHoldSaleNumber) - totalPing)).ToString();
                                    tmpInfoSelf.openPrice = ((Utils.PaseDecimal(tmpInfoSelf.openPrice) * Utils.PaseInt(tmpInfoSelf.totalHoldSaleNumber)
                                        - Utils.PaseDecimal(responseInfo.changePrice) * totalPing) / (Utils.PaseInt(tmpInfoSelf.totalHoldSaleNumber) - totalPing)).ToString();
                                    tmpInfoSelf.totalHoldSaleNumber = (Utils.PaseInt(tmpInfoSelf.totalHoldSaleNumber) - totalPing).ToString();
                                    displayInfo.totalHoldSaleNumber = tmpInfoSelf.totalHoldSaleNumber;
                                }
                                // Both side averages and openPrice are copied to the displayed row
                                // formatted with dotLength, while the raw total keeps the
                                // unformatted strings.
                                displayInfo.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenForDealer(tmpInfoSelf.totalHoldBuyAdvPrice, dotLength);
                                displayInfo.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenForDealer(tmpInfoSelf.totalHoldSaleAdvPrice, dotLength);
                                displayInfo.openPrice = Utils.getFormatMoney_DotLenForDealer(tmpInfoSelf.openPrice, dotLength);
                            }
                        }
                        
                    }
                }
            }
            catch (Exception ex)
            {
                // The log entry joins the failing method, message, stack trace and full exception
                // text.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                // do_loaddata_exception receives a message saying the detail update failed and the
                // connection to the trading server will be dropped.
                do_loaddata_exception("调期数据更新持仓明细数据异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);
            }
            // After a failure, whatever was built into the clone before the exception is still
            // returned.
            return chicangdetailClone;
        }

        #endregion

        /// <summary>
        /// Applies one rolled detail (detailInfo.okNumber lots) to its total. For a
        /// TRADE_CHICANG_TYPE_YESTODAY total the lots are moved to the same contract and side's
        /// TRADE_CHICANG_TYPE_TODAY total; any other total goes straight to
        /// updateChiCangTotalByTiaoQi_Old.
        /// </summary>
        private void updateChiCangDataByTiaoQiData_PingCangTotal_Old(ChangeDateResponseInfo responseInfo,ChiCangInfo chicangTotalInfo,ChiCangDetailInfo detailInfo,int dotLength)
        {
            try
            {
                // Displayed counterpart of the total, keyed by contract, exchange, side and hold
                // type.
                ChiCangInfo chicangDataInfo = ChiCangDataList.FirstOrDefault(p => p.code == chicangTotalInfo.code
                       && p.jiaoyisuo_code == chicangTotalInfo.jiaoyisuo_code && p.buySale == chicangTotalInfo.buySale
                       && p.holdType == chicangTotalInfo.holdType);
                if (chicangTotalInfo.holdType == Constants.TRADE_CHICANG_TYPE_YESTODAY)   //昨仓
                {
                    //昨仓总的持仓手数
                    int yeaterDayTotalHoldNumber = 0;
                    if (chicangTotalInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        // Volume of the yesterday total on its own side.
                        yeaterDayTotalHoldNumber = Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber);
                    }
                    else
                    {
                        yeaterDayTotalHoldNumber = Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber);
                    }

                    int needPingAfterTotalCangNum = Utils.PaseInt(detailInfo.okNumber);
                    // Today's total for the same contract and side, if one exists.
                    ChiCangInfo tmpInfoSelf = chicangTotalList.FirstOrDefault(p => p.jiaoyisuo_code == chicangTotalInfo.jiaoyisuo_code
                        && p.code == chicangTotalInfo.code
                        && p.buySale == chicangTotalInfo.buySale
                        && p.holdType == Constants.TRADE_CHICANG_TYPE_TODAY);


                    //需要平仓的手数 >= 昨仓持仓手数，则直接合并
                    if (yeaterDayTotalHoldNumber <= needPingAfterTotalCangNum)
                    {
                        // All yesterday lots roll: when a today total exists, the lots are merged
                        // into it and the yesterday total is removed from both lists.
                        if (tmpInfoSelf != null)
                        {
                            updateChiCangDataByTiaoQiData_PingCangTotal_Old_Today(tmpInfoSelf, detailInfo, dotLength);

                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                ChiCangDataList.Remove(chicangDataInfo);
                            }));
                            chicangTotalList.Remove(chicangTotalInfo);
                        }
                        else
                        {
                            // Without a today total, the yesterday total and its displayed row are
                            // relabelled as today's and then updated in place.
                            chicangTotalInfo.holdType = Constants.TRADE_CHICANG_TYPE_TODAY;
                            chicangDataInfo.holdType = Constants.TRADE_CHICANG_TYPE_TODAY;

                            updateChiCangTotalByTiaoQi_Old(responseInfo, chicangTotalInfo, chicangDataInfo, detailInfo, dotLength);
                        }
                    }
                    else
                    {
                        // Only part of the yesterday lots roll: they are added to an existing
                        // today total or to a newly inserted one, then subtracted from the
                        // yesterday total.
                        if (tmpInfoSelf != null)
                        {
                            updateChiCangDataByTiaoQiData_PingCangTotal_Old_Today(tmpInfoSelf, detailInfo, dotLength);
                        }
                        else
                        {
                            insertChiCangDataByTiaoQi_Old(responseInfo, chicangTotalInfo, chicangDataInfo, detailInfo, dotLength);
                        }

                        // Runs after the today side is updated; the subtraction divides by the
                        // remaining volume, which is positive because this branch requires the
                        // yesterday volume to exceed the rolled volume.
                        updateChiCangDataByTiaoQiData_PingCangTotal_Old_Yestoday(chicangTotalInfo, chicangDataInfo, detailInfo, dotLength);
                    }
                }
                else
                {
                    // Totals of other hold types skip the move between types.
                    updateChiCangTotalByTiaoQi_Old(responseInfo, chicangTotalInfo, chicangDataInfo, detailInfo, dotLength);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                // Same logging and disconnect path as the detail method, with a message about the
                // total update.
                do_loaddata_exception("调期数据更新持仓合计数据异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);

            }
        }

        /// <summary>
        /// Adds detailInfo.okNumber lots to a today total on its side, blending okAdvPrice and
        /// openPrice into the weighted averages: (avg × n + price × k) / (n + k). Example: 4 lots
        /// averaging 100 plus 2 lots at 106 give (400 + 212) / 6 = 102 and a count of 6. The prices
        /// use the old count, so the count is updated last.
        /// </summary>
        private void updateChiCangDataByTiaoQiData_PingCangTotal_Old_Today(ChiCangInfo todayChicangTotalInfo, ChiCangDetailInfo detailInfo, int dotLength)
        {
            try
            {
                if (todayChicangTotalInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    todayChicangTotalInfo.totalHoldBuyAdvPrice = (((Utils.PaseDecimal(todayChicangTotalInfo.totalHoldBuyAdvPrice) *
                        Utils.PaseInt(todayChicangTotalInfo.totalHoldBuyNumber)) +
                        (Utils.PaseDecimal(detailInfo.okAdvPrice) * Utils.PaseInt(detailInfo.okNumber))) /
                        (Utils.PaseInt(todayChicangTotalInfo.totalHoldBuyNumber) + Utils.PaseInt(detailInfo.okNumber))).ToString();   //平仓平均价
                    todayChicangTotalInfo.openPrice = (((Utils.PaseDecimal(todayChicangTotalInfo.openPrice) * Utils.PaseInt(todayChicangTotalInfo.totalHoldBuyNumber)) +
                        (Utils.PaseDecimal(detailInfo.openPrice) * Utils.PaseInt(detailInfo.okNumber))) /
                        (Utils.PaseInt(todayChicangTotalInfo.totalHoldBuyNumber) + Utils.PaseInt(detailInfo.okNumber))).ToString();   //开仓平均价
                    todayChicangTotalInfo.totalHoldBuyNumber = (Utils.PaseInt(todayChicangTotalInfo.totalHoldBuyNumber) + Utils.PaseInt(detailInfo.okNumber)).ToString();
                }
                else
                {
                    todayChicangTotalInfo.totalHoldSaleAdvPrice = (((Utils.PaseDecimal(todayChicangTotalInfo.totalHoldSaleAdvPrice) *
                        Utils.PaseInt(todayChicangTotalInfo.totalHoldSaleNumber)) +
                        (Utils.PaseDecimal(detailInfo.okAdvPrice) * Utils.PaseInt(detailInfo.okNumber))) /
                        (Utils.PaseInt(todayChicangTotalInfo.totalHoldSaleNumber) + Utils.PaseInt(detailInfo.okNumber))).ToString();   //平仓平均价
                    todayChicangTotalInfo.openPrice = (((Utils.PaseDecimal(todayChicangTotalInfo.openPrice) * Utils.PaseInt(todayChicangTotalInfo.totalHoldSaleNumber)) +
                        (Utils.PaseDecimal(detailInfo.openPrice) * Utils.PaseInt(detailInfo.okNumber))) /
                        (Utils.PaseInt(todayChicangTotalInfo.totalHoldSaleNumber) + Utils.PaseInt(detailInfo.okNumber))).ToString();   //开仓平均价
                    todayChicangTotalInfo.totalHoldSaleNumber = (Utils.PaseInt(todayChicangTotalInfo.totalHoldSaleNumber) + Utils.PaseInt(detailInfo.okNumber)).ToString();
                }

                // The displayed row gets the new averages formatted with dotLength and both side
                // counts.
                ChiCangInfo chicangInfoTmp = ChiCangDataList.FirstOrDefault(p => p.code == todayChicangTotalInfo.code
                       && p.jiaoyisuo_code == todayChicangTotalInfo.jiaoyisuo_code && p.buySale == todayChicangTotalInfo.buySale
                       && p.holdType == todayChicangTotalInfo.holdType);
                if (chicangInfoTmp != null)
                {
                    chicangInfoTmp.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenForDealer(todayChicangTotalInfo.totalHoldBuyAdvPrice, dotLength);
                    chicangInfoTmp.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenForDealer(todayChicangTotalInfo.totalHoldSaleAdvPrice, dotLength);

                    chicangInfoTmp.openPrice = Utils.getFormatMoney_DotLenForDealer(todayChicangTotalInfo.openPrice, dotLength);
                    chicangInfoTmp.totalHoldBuyNumber = todayChicangTotalInfo.totalHoldBuyNumber;
                    chicangInfoTmp.totalHoldSaleNumber = todayChicangTotalInfo.totalHoldSaleNumber;
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                do_loaddata_exception("调期数据更新持仓合计数据异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);
            }
        }

        /// <summary>
        /// Inverse of the today merge: removes detailInfo.okNumber lots from a total with (avg × n
        /// − price × k) / (n − k). Example: 5 lots averaging 104 minus 2 at 100 give (520 − 200) /
        /// 3 ≈ 106.67 and a count of 3. The caller uses it only when n exceeds k, so the divisor
        /// stays positive.
        /// </summary>
        private void updateChiCangDataByTiaoQiData_PingCangTotal_Old_Yestoday(ChiCangInfo chicangTotalInfo, ChiCangInfo chicangDataInfo, ChiCangDetailInfo detailInfo, int dotLength)
        {
            try
            {
                if (chicangTotalInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    chicangTotalInfo.totalHoldBuyAdvPrice = (((Utils.PaseDecimal(chicangTotalInfo.totalHoldBuyAdvPrice) *
                        Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber)) -
                        (Utils.PaseDecimal(detailInfo.okAdvPrice) * Utils.PaseInt(detailInfo.okNumber))) /
                        (Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber) - Utils.PaseInt(detailInfo.okNumber))).ToString();
                    chicangTotalInfo.openPrice = (((Utils.PaseDecimal(chicangTotalInfo.openPrice) * Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber)) -
                        (Utils.PaseDecimal(detailInfo.openPrice) * Utils.PaseInt(detailInfo.okNumber))) /
                        (Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber) - Utils.PaseInt(detailInfo.okNumber))).ToString();
                    chicangTotalInfo.totalHoldBuyNumber = (Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber) - Utils.PaseInt(detailInfo.okNumber)).ToString();
                }
                else
                {
                    chicangTotalInfo.totalHoldSaleAdvPrice = (((Utils.PaseDecimal(chicangTotalInfo.totalHoldSaleAdvPrice) *
                        Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber)) -
                        (Utils.PaseDecimal(detailInfo.okAdvPrice) * Utils.PaseInt(detailInfo.okNumber))) /
                        (Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber) - Utils.PaseInt(detailInfo.okNumber))).ToString();
                    chicangTotalInfo.openPrice = (((Utils.PaseDecimal(chicangTotalInfo.openPrice) * Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber)) -
                        (Utils.PaseDecimal(detailInfo.openPrice) * Utils.PaseInt(detailInfo.okNumber))) /
                        (Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber) - Utils.PaseInt(detailInfo.okNumber))).ToString();
                    chicangTotalInfo.totalHoldSaleNumber = (Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber) - Utils.PaseInt(detailInfo.okNumber)).ToString();
                }

                // The displayed row is refreshed only when one was passed in.
                if (chicangDataInfo != null)
                {
                    chicangDataInfo.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenForDealer(chicangTotalInfo.totalHoldBuyAdvPrice, dotLength);
                    chicangDataInfo.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenForDealer(chicangTotalInfo.totalHoldSaleAdvPrice, dotLength);
                    chicangDataInfo.openPrice = Utils.getFormatMoney_DotLenForDealer(chicangTotalInfo.openPrice, dotLength);
                    chicangDataInfo.totalHoldBuyNumber = chicangTotalInfo.totalHoldBuyNumber;
                    chicangDataInfo.totalHoldSaleNumber = chicangTotalInfo.totalHoldSaleNumber;
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                do_loaddata_exception("调期数据更新持仓合计数据异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);
            }
        }

        /// <summary>
        /// Creates a new total for the rolled lots when no today total exists, copying contract,
        /// account, currency and exchange fields from the yesterday total and taking volume and
        /// prices from detailInfo.
        /// </summary>
        private void insertChiCangDataByTiaoQi_Old(ChangeDateResponseInfo responseInfo, ChiCangInfo chicangTotalInfo,
            ChiCangInfo chicangDataInfo, ChiCangDetailInfo detailInfo, int dotLength)
        {
            try
            {
                ChiCangInfo chicangInfo = new ChiCangInfo();
                chicangInfo.code = chicangTotalInfo.code;
                chicangInfo.name = chicangTotalInfo.name;
                chicangInfo.accountNo = chicangTotalInfo.accountNo;
                chicangInfo.buySale = chicangTotalInfo.buySale;
                chicangInfo.deliveryDate = chicangTotalInfo.deliveryDate;
                chicangInfo.codeType = chicangTotalInfo.codeType;
                chicangInfo.commission = chicangTotalInfo.commission;
                chicangInfo.currencyName = chicangTotalInfo.currencyName;
                chicangInfo.currencyNo = chicangTotalInfo.currencyNo;
                // Colours come from the window's brush fields.
                chicangInfo.dataBackColor = other_brush_back_data;
                chicangInfo.dataFontColor = other_brush_font_data;
                chicangInfo.fuying = "";
                chicangInfo.headerBackColor = other_brush_back_header;
                chicangInfo.headerFontColor = other_brush_font_header;
                // openPrice comes from the detail's weighted hold price; both side counts and
                // averages start at "0", so only the rolled side ends up non-zero.
                chicangInfo.openPrice = detailInfo.openPrice;
                chicangInfo.tradeAddress = chicangTotalInfo.tradeAddress;
                chicangInfo.jiaoyisuo_code = chicangTotalInfo.jiaoyisuo_code;
                chicangInfo.totalHoldBuyAdvPrice = "0";
                chicangInfo.totalHoldBuyNumber = "0";
                chicangInfo.totalHoldSaleAdvPrice = "0";
                chicangInfo.totalHoldSaleNumber = "0";
                // The hold type is derived from code "1" through Utils.getHoldTypeByCode, the same
                // conversion applied to FHoldType values.
                chicangInfo.holdType = Utils.getHoldTypeByCode("1");

                // Only the side of the original total receives the rolled volume and its
                // forced-close average.
                if (chicangTotalInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    chicangInfo.totalHoldBuyAdvPrice = detailInfo.okAdvPrice;   //平仓平均价
                    chicangInfo.totalHoldBuyNumber = detailInfo.okNumber;
                }
                else
                {
                    chicangInfo.totalHoldSaleAdvPrice = detailInfo.okAdvPrice;   //平仓平均价
                    chicangInfo.totalHoldSaleNumber = detailInfo.okNumber;
                }

                // The raw total keeps unformatted strings for later averaging, while the clone
                // shown to the user gets prices formatted with dotLength.
                ChiCangInfo cicangDisplay = cloneChiCangInfo(chicangInfo);
                cicangDisplay.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenForDealer(cicangDisplay.totalHoldBuyAdvPrice, dotLength);
                cicangDisplay.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenForDealer(cicangDisplay.totalHoldSaleAdvPrice, dotLength);
                cicangDisplay.openPrice = Utils.getFormatMoney_DotLenForDealer(cicangDisplay.openPrice, dotLength);

                // Both objects are handed together to addChicangTotalData on the Dispatcher
                // thread.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    addChicangTotalData(cicangDisplay, chicangInfo);
                }));
            }
            catch (Exception ex)
            {
                // Failures are logged and reported like the other total updates.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                do_loaddata_exception("调期数据更新持仓合计数据异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);

            }
        }
    }
}
