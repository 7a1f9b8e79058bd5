/*
 * Handles a delivery-date roll (调期) across the window's position tables. It closes the rolled
 * quantity against hold details on the old date, builds the hold-detail record and display row for
 * the new date, closes new-date records against opposite-direction holds, and re-averages the
 * price fields of position totals. The methods share four lists: holdDetailList holds the server
 * hold records, ChiCangDetailDataList the detail display rows, chicangTotalList the per-contract
 * totals and ChiCangDataList the total display rows. Display rows are removed through
 * Dispatcher.Invoke, so the change runs on the window's UI thread. Records in different lists are
 * paired by key fields such as exchange, code, direction, delivery date, hold type and match
 * number, so the builders and the lookups must fill those keys the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonClassLib;
using ClassLibrarySocket;
using ClassLibraryGlobalValue;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;
using CybeRa.bean;
using CybeRa.common;
using WpfPicture;
using Wpf.Controls;
using System.Windows.Media.Animation;

namespace CybeRa
{
    public partial class MainWindow
    {
        /// <summary>
        /// 根据调期详细对持仓汇总表进行数据更新
        /// </summary>	2013-08-02-增加
        private void updateChiCangTotalByTiaoQi_Old(ChangeDateResponseInfo responseInfo, ChiCangInfo chicangTotalInfo, ChiCangInfo chicangDataInfo, ChiCangDetailInfo detailInfo, int dotLength)
        {
            // Any failure in the arithmetic below, such as a zero total count, which makes the
            // decimal division throw DivideByZeroException, lands in the catch.
            try
            {
                //更新合计
                if (chicangTotalInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    // Shifts the buy-side average by the price gap of the rolled lots, spread over
                    // the whole total. Example: an average of 100 over 10 lots, changePrice 105,
                    // detail okAdvPrice 102 and 4 lots gives (1000 + 3*4) / 10 = 101.2.
                    chicangTotalInfo.totalHoldBuyAdvPrice = (Utils.PaseDecimal(chicangTotalInfo.totalHoldBuyAdvPrice) * Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber) +
                            (Utils.PaseDecimal(responseInfo.changePrice) - Utils.PaseDecimal(detailInfo.okAdvPrice)) * Utils.PaseInt(detailInfo.okNumber)) / Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber) + "";
                    // Open price gets the same correction, but it takes the gap from the detail's
                    // openPrice rather than okAdvPrice.
                    chicangTotalInfo.openPrice = (Utils.PaseDecimal(chicangTotalInfo.openPrice) * Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber) +
                            (Utils.PaseDecimal(responseInfo.changePrice) - Utils.PaseDecimal(detailInfo.openPrice)) * Utils.PaseInt(detailInfo.okNumber)) / Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber) + "";
                }
                else
                {
                    // Sell side mirrors the buy side, using the sale average and the sale count as
                    // the weight.
                    chicangTotalInfo.totalHoldSaleAdvPrice = (Utils.PaseDecimal(chicangTotalInfo.totalHoldSaleAdvPrice) * Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber) +
                            (Utils.PaseDecimal(responseInfo.changePrice) - Utils.PaseDecimal(detailInfo.okAdvPrice)) * Utils.PaseInt(detailInfo.okNumber)) / Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber) + "";
                    chicangTotalInfo.openPrice = (Utils.PaseDecimal(chicangTotalInfo.openPrice) * Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber) +
                            (Utils.PaseDecimal(responseInfo.changePrice) - Utils.PaseDecimal(detailInfo.openPrice)) * Utils.PaseInt(detailInfo.okNumber)) / Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber) + "";
                }

                // The display row is optional. Only its price strings are refreshed, at dotLength
                // decimals, and its counts are left as they are.
                if (chicangDataInfo != null)
                {
                    if (chicangTotalInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        chicangDataInfo.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenForDealer(chicangTotalInfo.totalHoldBuyAdvPrice, dotLength);
                    }
                    else
                    {
                        chicangDataInfo.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenForDealer(chicangTotalInfo.totalHoldSaleAdvPrice, dotLength);
                    }

                    chicangDataInfo.openPrice = Utils.getFormatMoney_DotLenForDealer(chicangTotalInfo.openPrice, dotLength);
                }
            }
            catch (Exception ex)
            {
                // Logs the method, message and stack trace at SYSTEMERROR level before reporting.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                // Reports through do_loaddata_exception, whose message tells the user the trading
                // connection will be dropped.
                do_loaddata_exception("调期数据更新持仓合计数据异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);
            }
        }

        /// <summary>
        /// 根据调期详细对持仓汇总表数据进行平仓操作
        /// </summary>	2013-08-02-增加
        private void updateChiCangDataByTiaoQiData_PingCangTotal_New(ChangeDateResponseInfo responseInfo, ChiCangInfo chicangTotalInfo, HoldDetailResponseInfo detailInfo, int dotLength, int pingcangNum)
        {
            try
            {
                // Nothing is changed when pingcangNum is zero or negative, or when
                // chicangTotalInfo is null.
                if (pingcangNum > 0)
                {
                    if (chicangTotalInfo != null)
                    {
                        bool needRemoveTotalFlag = false;
                        int tmp_chicangNum = 0;//该持仓汇总记录需要平仓数
                        int tmp_total_ChicangNum = 0;//该持仓汇总记录总持仓数

                        // Takes the current count from the side that matches the total's
                        // direction.
                        if (chicangTotalInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            tmp_total_ChicangNum = Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber);
                        }
                        else
                        {
                            tmp_total_ChicangNum = Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber);
                        }

                        // Splits the close between this total and any remainder. Example: total 10
                        // and close 4 gives tmp_chicangNum 4 and keeps the row. Total 3 and close
                        // 5 gives tmp_chicangNum 3, a remainder of 2, and the row is removed.
                        if (tmp_total_ChicangNum > pingcangNum)
                        {
                            tmp_chicangNum = pingcangNum;
                            pingcangNum = 0;
                        }
                        else
                        {
                            tmp_chicangNum = tmp_total_ChicangNum;
                            pingcangNum = pingcangNum - tmp_total_ChicangNum;

                            needRemoveTotalFlag = true;
                        }

                        //显示的内容.
                        ChiCangInfo displayInfo = ChiCangDataList.FirstOrDefault(p => p.code == chicangTotalInfo.code &&
                        p.jiaoyisuo_code == chicangTotalInfo.jiaoyisuo_code && p.buySale == chicangTotalInfo.buySale && p.holdType == chicangTotalInfo.holdType);
                        // If no display row matches, the whole update is skipped, and
                        // chicangTotalList stays unchanged as well.
                        if (displayInfo != null)
                        {
                            if (needRemoveTotalFlag)
                            {
                                // Dispatcher.Invoke is synchronous, so the display row is gone
                                // from ChiCangDataList before the backing total is removed below.
                                this.Dispatcher.Invoke(
                                            new Action(
                                                delegate() {
                                                    //显示的内容.
                                                    ChiCangDataList.Remove(displayInfo);
                                                }
                                            )
                                );

                                chicangTotalList.Remove(chicangTotalInfo);

                            }
                            else
                            {
                                // This branch runs only when the total exceeds the closed count,
                                // so the divisor is at least 1. Example: an average of 100 over 10
                                // lots, with 4 closed at FForciblyClosePrice 95, gives (1000 -
                                // 380) / 6 ≈ 103.33.
                                if (chicangTotalInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                                {
                                    var hehuoNewAdvPrice = ((Utils.PaseDecimal(chicangTotalInfo.totalHoldBuyAdvPrice) * Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber)) -
                                           (detailInfo.FForciblyClosePrice * tmp_chicangNum)) / (Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber) - tmp_chicangNum);

                                    // Open price is recomputed the same way, removing the closed
                                    // lots at the detail's FHoldPrice.
                                    var hehuoNewOpenPrice = ((Utils.PaseDecimal(chicangTotalInfo.openPrice) * Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber)) -
                                            (detailInfo.FHoldPrice * tmp_chicangNum)) / (Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber) - tmp_chicangNum);

                                    chicangTotalInfo.totalHoldBuyAdvPrice = hehuoNewAdvPrice + "";
                                    chicangTotalInfo.openPrice = hehuoNewOpenPrice + "";

                                    // The count is reduced only after both averages are computed,
                                    // because both formulas weight by the old count.
                                    chicangTotalInfo.totalHoldBuyNumber = (Utils.PaseInt(chicangTotalInfo.totalHoldBuyNumber) - tmp_chicangNum) + "";

                                    // The display row takes the same count string as the total.
                                    displayInfo.totalHoldBuyNumber = chicangTotalInfo.totalHoldBuyNumber;
                                }
                                else
                                {
                                    // Sell-side counterpart of the removal average, weighted by
                                    // totalHoldSaleNumber.
                                    var hehuoNewAdvPrice = ((Utils.PaseDecimal(chicangTotalInfo.totalHoldSaleAdvPrice) * Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber)) -
                                            (detailInfo.FForciblyClosePrice * tmp_chicangNum)) / (Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber) - tmp_chicangNum);

                                    var hehuoNewOpenPrice = ((Utils.PaseDecimal(chicangTotalInfo.openPrice) * Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber)) -
                                            (detailInfo.FHoldPrice * tmp_chicangNum)) / (Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber) - tmp_chicangNum);


                                    chicangTotalInfo.totalHoldSaleAdvPrice = hehuoNewAdvPrice + "";
                                    chicangTotalInfo.openPrice = hehuoNewOpenPrice + "";

                                    chicangTotalInfo.totalHoldSaleNumber = (Utils.PaseInt(chicangTotalInfo.totalHoldSaleNumber) - tmp_chicangNum) + "";

                                    displayInfo.totalHoldSaleNumber = chicangTotalInfo.totalHoldSaleNumber;
                                }

                                // Both sides' average strings are reformatted whatever the
                                // direction, so the untouched side is only re-rounded to
                                // dotLength.
                                displayInfo.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenForDealer(chicangTotalInfo.totalHoldBuyAdvPrice, dotLength);
                                displayInfo.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenForDealer(chicangTotalInfo.totalHoldSaleAdvPrice, dotLength);

                                //显示的内容.
                                displayInfo.openPrice = Utils.getFormatMoney_DotLenForDealer(chicangTotalInfo.openPrice, dotLength);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                do_loaddata_exception("调期数据更新持仓合计数据异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);
            }
        }

        /// <summary>
        /// 根据调期详细对持仓明细表数据进行平仓操作
        /// </summary>	2013-08-02-增加
        private void updateChiCangDataByTiaoQiData_PingOld(ChangeDateResponseInfo responseInfo, int dotLength)
        {
            // Closes the changeNumber lots against the hold details on the old delivery date,
            // then updates their totals and their display rows.
            try
            {
                // Remaining lots to close on the old delivery date, parsed from the roll response.
                int pingcangQuantity = Utils.PaseInt(responseInfo.changeNumber);
                for (int i = 0; i < holdDetailList.Count; i++)
                {
                    // A hold record qualifies only if it matches the response's code, exchange,
                    // direction and old delivery date.
                    if (holdDetailList[i].FCode == responseInfo.code &&
                        holdDetailList[i].FExchangeNo == responseInfo.exchangeNo &&
                        holdDetailList[i].FDirect == responseInfo.buySale &&
                        holdDetailList[i].deliveryDate == responseInfo.oldDeliveryDate)
                    {
                        // Matching details are processed in order until the roll quantity is
                        // used up (see the break below).
                        CommonClassLib.HoldDetailResponseInfo tmpInfo = holdDetailList[i];

                        //显示的内容.
                        ChiCangDetailInfo detailInfo = ChiCangDetailDataList.FirstOrDefault(p => p.jiaoyisuo_code == tmpInfo.FExchangeNo && p.code == tmpInfo.FCode &&
                            Utils.getBuySaleByName(p.buySale) == tmpInfo.FDirect && p.deliveryDate == Utils.getDateDisplay(tmpInfo.deliveryDate) && p.chicangType == Utils.getHoldTypeByCode(tmpInfo.FHoldType)
                            && p.filledNo == tmpInfo.FMatchNo);

                        // Totals and their display rows are matched without a delivery date, so
                        // all dates of one contract, direction and hold type share one total.
                        ChiCangInfo chicangTotalInfo = chicangTotalList.FirstOrDefault(p => p.jiaoyisuo_code == tmpInfo.FExchangeNo && p.code == tmpInfo.FCode &&
                            Utils.getBuySaleByName(p.buySale) == tmpInfo.FDirect && p.holdType == Utils.getHoldTypeByCode(tmpInfo.FHoldType));

                        ChiCangInfo displayInfo = ChiCangDataList.FirstOrDefault(p => p.jiaoyisuo_code == tmpInfo.FExchangeNo && p.code == tmpInfo.FCode &&
                            Utils.getBuySaleByName(p.buySale) == tmpInfo.FDirect && p.holdType == Utils.getHoldTypeByCode(tmpInfo.FHoldType));

                        // Contract info is looked up for the total update below.
                        HeYueInfo heyueInfo = getHeyueInfoByCode(tmpInfo.FCode);
                        int pingcangNum = 0;
                        bool needRemove = false;
                        // Example with changeNumber 5 and matching records of 3 and 4 lots. The
                        // first record is closed fully and 2 lots remain. The second has 4 > 2, so
                        // it drops to 2 lots, its display okNumber falls by 2, and the quantity
                        // reaches 0.
                        if (tmpInfo.FHoldVol <= pingcangQuantity)
                        {
                            needRemove = true;
                            pingcangNum = tmpInfo.FHoldVol;
                            pingcangQuantity -= tmpInfo.FHoldVol;
                        }
                        else
                        {
                            pingcangNum = pingcangQuantity;
                            // The shared hold record is changed in place, so holdDetailList
                            // reflects the partial close at once.
                            tmpInfo.FHoldVol -= pingcangQuantity;
                            //持仓明细.
                            detailInfo.okNumber = (Utils.PaseInt(detailInfo.okNumber) - pingcangQuantity) + "";
                            pingcangQuantity = 0;
                        }

                        // The total is adjusted only when one exists. The display row may be null
                        // and is passed as found.
                        if (chicangTotalInfo != null)
                        {
                            updateChicangTotalByDetail_reduce(chicangTotalInfo, displayInfo, tmpInfo, detailInfo, pingcangNum, dotLength, heyueInfo, needRemove);
                        }

                        if (needRemove)
                        {
                            // Removal from the shared hold list is done under its lock.
                            lock (holdDetailList)
                            {
                                holdDetailList.Remove(tmpInfo);
                            }

                            // The matching detail display row is removed on the UI thread while
                            // holding the list's lock.
                            this.Dispatcher.Invoke(
                                new Action(
                                    delegate()
                                    {
                                        //显示的内容.
                                        lock (ChiCangDetailDataList)
                                        {
                                            ChiCangDetailDataList.Remove(detailInfo);
                                        }
                                    }
                                    )
                            );
                        }

                        // Stops once the roll quantity is used up; after a removal the index
                        // steps back so the next detail is not skipped.
                        if (needRemove)
                        {
                            i--;
                        }
                        if (pingcangQuantity <= 0)
                        {
                            break;
                        }
                    }
                }
            }
            catch (ZDException ex)
            {
                // ZDException and other exceptions are handled identically: logged, then reported
                // with a disconnect message.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                do_loaddata_exception("调期数据处理异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
                do_loaddata_exception("调期数据处理异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);
            }
        }

        /// <summary>
        /// 根据成交应答添加持仓明细
        /// </summary>	2013-07-23-增加
        private bool addNewChiCangDetailInfoByChengJiaoDetailInfo(ChengJiaoDetailInfo chengjiaoDetailInfo, FilledResponseInfo responseInfo, HeYueInfo heyueInfo, out HoldDetailResponseInfo holdInfo, out ChiCangDetailInfo info)
        {
            // Both out values are created before the try, so the caller gets non-null objects even
            // when false is returned.
            holdInfo = new HoldDetailResponseInfo();
            info = new ChiCangDetailInfo();
            try
            {
                holdInfo.deliveryDate = chengjiaoDetailInfo.deliveryDate;
                holdInfo.FAccount = chengjiaoDetailInfo.accountNo;
                holdInfo.FClientNo = responseInfo.userId;
                holdInfo.FCode = chengjiaoDetailInfo.code;
                holdInfo.FCurrencyNo = heyueInfo.currencyNo;
                holdInfo.FCommodityNo = heyueInfo.productCode;
                // Contract number is the contract code with the product code removed, e.g.
                // "CL1312" with product "CL" gives "1312". Replace removes every occurrence.
                holdInfo.FContractNo = heyueInfo.code.Replace(heyueInfo.productCode, "");
                holdInfo.FCurrencyName = chengjiaoDetailInfo.currencyName;
                holdInfo.FDirect = responseInfo.buySale;
                holdInfo.FExchangeNo = heyueInfo.jiaoyisuo_code;
                // Close price and hold price both start at the fill price.
                holdInfo.FForciblyClosePrice = Utils.PaseDecimal(responseInfo.filledPrice);
                holdInfo.FHoldPrice = holdInfo.FForciblyClosePrice;
                holdInfo.FHoldType = "1";
                holdInfo.FHoldVol = Utils.PaseInt(responseInfo.filledNumber);
                holdInfo.FMatchDate = responseInfo.filledDate;
                holdInfo.FMatchNo = responseInfo.filledNo;

                // Row colours come from the window's shared "other" brushes.
                info.dataBackColor = other_brush_back_data;
                info.dataFontColor = other_brush_font_data;
                info.headerBackColor = other_brush_back_header;
                info.headerFontColor = other_brush_font_header;

                info.accountNo = chengjiaoDetailInfo.accountNo;
                info.buySale = chengjiaoDetailInfo.buySale;
                // A row built from a fill is always marked as a today position.
                info.chicangType = Constants.TRADE_CHICANG_TYPE_TODAY;
                info.code = chengjiaoDetailInfo.code;
                info.codeType = heyueInfo.productType;
                info.deliveryDate = Utils.getDateDisplay(chengjiaoDetailInfo.deliveryDate);
                info.filledNo = chengjiaoDetailInfo.filledNo;
                info.systemNo = chengjiaoDetailInfo.systemNo;
                info.localNo = chengjiaoDetailInfo.localNo;
                info.jiaoyisuo_code = chengjiaoDetailInfo.jiaoyisuo_code;
                // Display name is resolved from the code and the display-formatted delivery date
                // against heyueList.
                info.name = Utils.getContractName(chengjiaoDetailInfo.code, info.deliveryDate, heyueList);
                info.okAdvPrice = responseInfo.filledPrice;
                // okNumber mirrors the parsed fill volume as a string.
                info.okNumber = holdInfo.FHoldVol + "";
                info.openPrice = responseInfo.filledPrice;
                info.tradeAddress = chengjiaoDetailInfo.tradeAddress;
                info.zuheType = chengjiaoDetailInfo.zuheType;

                info.tradeAccountNo = chengjiaoDetailInfo.tradeAccountNo;
                info.toubao = chengjiaoDetailInfo.toubao;

                return true;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                do_loaddata_exception("生成持仓明细数据异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);
                // After logging and reporting, false tells the caller the out objects may be only
                // partly filled.
                return false;
            }
        }

        /// <summary>
        /// 根据调期应答添加持仓明细
        /// </summary>	2013-08-02-增加
        private bool addNewTiaoQiChiCangDetailInfo(ChangeDateResponseInfo responseInfo, ChiCangDetailInfo oldInfo, HoldDetailResponseInfo oldInfoResponse, out HoldDetailResponseInfo holdInfo, out ChiCangDetailInfo info)
        {
            // Same pattern as the fill-based builder: the out values exist even on failure.
            holdInfo = new HoldDetailResponseInfo();
            info = new ChiCangDetailInfo();
            try
            {
                // The new record sits on the roll's target date, while identity fields are copied
                // from the old hold record.
                holdInfo.deliveryDate = responseInfo.changeDate;
                holdInfo.FAccount = oldInfoResponse.FAccount;
                holdInfo.FClientNo = oldInfoResponse.FClientNo;
                holdInfo.FCode = oldInfoResponse.FCode;
                holdInfo.FCurrencyNo = oldInfoResponse.FCurrencyNo;
                holdInfo.FCommodityNo = oldInfoResponse.FCommodityNo;
                holdInfo.FContractNo = oldInfoResponse.FContractNo;
                holdInfo.FCurrencyName = oldInfoResponse.FCurrencyName;
                holdInfo.FDirect = oldInfoResponse.FDirect;
                holdInfo.FExchangeNo = oldInfoResponse.FExchangeNo;
                // Close price and hold price both take the roll price.
                holdInfo.FForciblyClosePrice = Utils.PaseDecimal(responseInfo.changePrice);
                holdInfo.FHoldPrice = holdInfo.FForciblyClosePrice;
                holdInfo.FHoldType = "1";
                // Volume is the rolled quantity, not the old record's volume.
                holdInfo.FHoldVol = Utils.PaseInt(responseInfo.changeNumber);
                holdInfo.FMatchDate = responseInfo.date;
                // The response's filledNo becomes the match number.
                // updateChiCangDataByTiaoQiData_PingNew later finds this record by that value,
                // together with date and volume.
                holdInfo.FMatchNo = responseInfo.filledNo;

                info.dataBackColor = other_brush_back_data;
                info.dataFontColor = other_brush_font_data;
                info.headerBackColor = other_brush_back_header;
                info.headerFontColor = other_brush_font_header;

                info.accountNo = oldInfo.accountNo;
                info.buySale = oldInfo.buySale;
                info.chicangType = Constants.TRADE_CHICANG_TYPE_TODAY;
                info.code = oldInfo.code;
                info.codeType = oldInfo.codeType;
                info.deliveryDate = Utils.getDateDisplay(responseInfo.changeDate);
                // filledNo, systemNo and localNo all take the response's filledNo, because a roll
                // has no separate order numbers.
                info.filledNo = responseInfo.filledNo;
                info.systemNo = responseInfo.filledNo;
                info.localNo = responseInfo.filledNo;
                info.jiaoyisuo_code = oldInfo.jiaoyisuo_code;
                // Name is built from the new display date, so it reflects the rolled contract
                // month.
                info.name = Utils.getContractName(oldInfo.code, info.deliveryDate, heyueList);
                info.okAdvPrice = responseInfo.changePrice;
                info.okNumber = holdInfo.FHoldVol + "";
                info.openPrice = responseInfo.changePrice;
                info.tradeAddress = oldInfo.tradeAddress;
                info.zuheType = oldInfo.zuheType;
                info.tradeAccountNo = oldInfo.tradeAccountNo;
                info.toubao = oldInfo.toubao;

                return true;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                do_loaddata_exception("生成持仓明细数据异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);
                return false;
            }
        }

        /// <summary>
        /// 根据调期详细对持仓明细表数据进行平仓操作
        /// </summary>	2013-08-02-增加
        private void updateChiCangDataByTiaoQiData_PingNew(ChangeDateResponseInfo responseInfo, int dotLength)
        {
            try
            {
                // Finds the record built for the new date: same exchange, code and direction, the
                // target date, volume exactly equal to changeNumber, and the response's filledNo.
                // Nothing happens if none matches.
                CommonClassLib.HoldDetailResponseInfo tmpInfo = holdDetailList.FirstOrDefault(p => p.FExchangeNo == responseInfo.exchangeNo && p.FCode == responseInfo.code
                    && p.FDirect == responseInfo.buySale && p.deliveryDate == responseInfo.changeDate
                && p.FHoldVol == Utils.PaseInt(responseInfo.changeNumber) && p.FMatchNo == responseInfo.filledNo);
                if (tmpInfo != null)
                {
                    //显示的内容.
                    ChiCangDetailInfo detailInfo = ChiCangDetailDataList.FirstOrDefault(p => p.jiaoyisuo_code == responseInfo.exchangeNo && p.code == responseInfo.code &&
                        p.buySale == Utils.getBuySaleByCode(responseInfo.buySale) && p.deliveryDate == Utils.getDateDisplay(responseInfo.changeDate) && p.okNumber == responseInfo.changeNumber
                        && p.filledNo == responseInfo.filledNo);
                    // The display row is matched on formatted fields. getBuySaleByCode converts
                    // the direction code to its display name, and okNumber is compared as a string
                    // against changeNumber.
                    HeYueInfo heyueInfo = getHeyueInfoByCode(tmpInfo.FCode);

                    // Closes the new-date record's full volume against opposite-direction holds.
                    pingcangByChicangDetailInfo(tmpInfo, detailInfo, dotLength, heyueInfo);
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
                do_loaddata_exception("调期数据处理异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);
            }
        }

        /// <summary>
        /// 根据持仓明细进行平仓操作.
        /// </summary>
        private void pingcangByChicangDetailInfo(CommonClassLib.HoldDetailResponseInfo holdDetailInfo, ChiCangDetailInfo holdDetailInfoDisplay, int dotLength, HeYueInfo heyueInfo)
        {
            try
            {
                // The whole volume of the given record is to be closed against other records.
                int realPingcangNumber = holdDetailInfo.FHoldVol;

                CommonClassLib.HoldDetailResponseInfo tmpInfo = null;
                //先正对开仓数据平仓，然后如果还有剩余待平仓数量，要找相反方向的平仓。。。
                if (holdDetailInfo.FExchangeNo == "LME")
                {
                    lock (holdDetailList)
                    {
                        // For LME, an opposite hold must also share the delivery date, compared
                        // after Utils.nvl. Other exchanges match on code and opposite direction
                        // only.
                        tmpInfo = holdDetailList.FirstOrDefault(p => p.FCode == holdDetailInfo.FCode
                            && p.FDirect != holdDetailInfo.FDirect && Utils.nvl(p.deliveryDate) == Utils.nvl(holdDetailInfo.deliveryDate));
                    }
                }
                else
                {
                    lock (holdDetailList)
                    {
                        tmpInfo = holdDetailList.FirstOrDefault(p => p.FCode == holdDetailInfo.FCode
                            && p.FDirect != holdDetailInfo.FDirect);
                    }
                }
                // Repeats while an opposite hold exists and volume remains. Each pass takes the
                // first match in list order.
                while (tmpInfo != null && realPingcangNumber > 0)
                {
                    ChiCangDetailInfo detailInfo = null;
                    lock (ChiCangDetailDataList)
                    {
                        // Detail display row is matched on filledNo alone.
                        detailInfo = ChiCangDetailDataList.FirstOrDefault(p => p.filledNo == tmpInfo.FMatchNo);
                    }
                    // Both stay null here and are passed as null to
                    // updateChicangTotalByDetail_reduce.
                    ChiCangInfo chicangTotalInfo = null, displayInfo = null;

                    int pingcangNum = 0;
                    bool needRemove = false;
                    // Same split as in the old-date close. Example: remaining 5 against a hold of
                    // 3 closes 3 and leaves 2. Against a hold of 8 it closes 5, leaves the hold at
                    // 3 and ends the loop.
                    if (tmpInfo.FHoldVol <= realPingcangNumber)
                    {
                        needRemove = true;
                        pingcangNum = tmpInfo.FHoldVol;
                        realPingcangNumber -= tmpInfo.FHoldVol;
                    }
                    else
                    {
                        pingcangNum = realPingcangNumber;
                        tmpInfo.FHoldVol -= realPingcangNumber;
                        //持仓明细.
                        lock (detailInfo)
                        {
                            detailInfo.okNumber = (Utils.PaseInt(detailInfo.okNumber) - realPingcangNumber) + "";
                        }
                        realPingcangNumber = 0;
                    }

                    // needRemove tells the total update whether this hold was closed in full.
                    updateChicangTotalByDetail_reduce(chicangTotalInfo, displayInfo, tmpInfo, detailInfo, pingcangNum, dotLength, heyueInfo, needRemove);

                    // The next opposite hold is looked up only while volume remains, using the
                    // same LME rule as the first lookup.
                    if (realPingcangNumber > 0)
                    {
                        if (holdDetailInfo.FExchangeNo == "LME")
                        {
                            lock (holdDetailList)
                            {
                                tmpInfo = holdDetailList.FirstOrDefault(p => p.FCode == holdDetailInfo.FCode
                                    && p.FDirect != holdDetailInfo.FDirect && Utils.nvl(p.deliveryDate) == Utils.nvl(holdDetailInfo.deliveryDate));
                            }
                        }
                        else
                        {
                            lock (holdDetailList)
                            {
                                tmpInfo = holdDetailList.FirstOrDefault(p => p.FCode == holdDetailInfo.FCode
                                    && p.FDirect != holdDetailInfo.FDirect);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Unlike the other handlers in this class, this catch only logs and does not call
                // do_loaddata_exception.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
    }
}
