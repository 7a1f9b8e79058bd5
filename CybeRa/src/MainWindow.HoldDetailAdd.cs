/*
 * Applies one trade fill to the window's in-memory position state. The fill first closes
 * opposite-direction detail rows with the same code and exchange (and, for LME, the same delivery
 * date). Rows of type TRADE_CHICANG_TYPE_YESTODAY are matched before TRADE_CHICANG_TYPE_TODAY, and
 * pingcangUpdate shrinks the matching holdDetailList records and chicangTotalList aggregates.
 * Volume left over becomes a new detail row, a new holdDetailList record and a merged or added
 * aggregate through addKaiCangData. Aggregates live twice, as raw numeric strings in
 * chicangTotalList and as formatted copies in ChiCangDataList, and display list changes go through
 * Dispatcher.Invoke.
 */
using AuthCommon;
using CommonClassLib;
using CTPInvoke;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Media;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using CybeRa.bean;
using CybeRa.common;
using System.Linq;
using System.Security.Policy;
using System.Security.Cryptography;
using Microsoft.Win32;
namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的互动逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region LME
        /// <summary>
        /// Returns the new detail row opened by the fill. It returns an empty ChiCangDetailInfo
        /// with no code when the fill is fully absorbed by closing or when a step throws. All
        /// matching, aggregate updates and list removals happen inside this call. When the returned
        /// row has a code, it has already been passed to addChiCangDetailData on the UI thread.
        /// </summary>
        private ChiCangDetailInfo generateChiCangDetailDataAccordingToChengJiaoDetailInfo_LME(ChengJiaoDetailInfo info,FilledResponseInfo responseInfo)
        {
            try
            {
                // Becomes true once at least one row exists that this fill can close. It only
                // decides whether the matching passes run; the passes recheck every row
                // themselves.
                bool ISADDED = false;


                //修改持仓明细
                for (int i = 0; i < this.ChiCangDetailDataList.Count; i++)
                {
                    // Only rows with the opposite direction, the same code and the same exchange
                    // are candidates for closing.
                    if (ChiCangDetailDataList[i].buySale != Utils.nvl(info.buySale)
                        && ChiCangDetailDataList[i].code == info.code
                        && ChiCangDetailDataList[i].jiaoyisuo_code == info.jiaoyisuo_code)
                    {
                        // For LME the delivery date must also agree. The row stores its date
                        // already passed through Utils.getDateDisplay, so the fill's date is
                        // formatted the same way before the two are compared.
                        if (info.jiaoyisuo_code == "LME")
                        {
                            if (Utils.nvl(ChiCangDetailDataList[i].deliveryDate) == Utils.getDateDisplay(info.deliveryDate))
                            {
                                ISADDED = true;
                                // The first qualifying row settles the question, so the scan stops
                                // here.
                                break;
                            }
                        }
                        else
                        {
                            ISADDED = true;
                            break;
                        }
                    }
                }
                // This row is filled only if volume remains after closing. Otherwise its code
                // stays unset, and the check near the end relies on that.
                var chicangDetailInfo = new ChiCangDetailInfo();
                // Passed unchanged to addChiCangDetailData at the end; nothing in this method
                // fills it.
                var holdDetailInfo = new HoldDetailResponseInfo();

                // Running total of fill volume already matched against rows. It carries over from
                // the TRADE_CHICANG_TYPE_YESTODAY pass into the TRADE_CHICANG_TYPE_TODAY pass, so
                // the second pass only absorbs what the first left.
                int inner_pingcang = 0;
                if (ISADDED)
                {
                    for (int i = 0; i < this.ChiCangDetailDataList.Count; i++)
                    {
                        var innerChicangInfo = ChiCangDetailDataList[i];
                        //进行持仓明细数据的匹配，将持仓明细中的持仓与返回的平仓成交数据进行匹配
                        //只取与成交数据方向相反的持仓明细进行平仓匹配 ，持仓明细中数量小于平仓匹配数据的持仓直接删除，否则修改
                        if (innerChicangInfo.code == info.code 
                            && innerChicangInfo.jiaoyisuo_code == info.jiaoyisuo_code
                            && info.buySale != innerChicangInfo.buySale
                  && innerChicangInfo.chicangType == Constants.TRADE_CHICANG_TYPE_YESTODAY)
                        {
                            // An LME row with a different delivery date is a separate position,
                            // and this fill does not touch it.
                            if (info.jiaoyisuo_code == "LME"
                                && Utils.nvl(innerChicangInfo.deliveryDate) != Utils.getDateDisplay(info.deliveryDate))
                            {
                                continue;
                            }
                            bool isend = false;
                            int per_pingcang = 0;
                            //持仓明细中剩余数量不小于平仓成交中未匹配的数量时，只修改当前持仓明细的数量并结束匹配
                            if (Utils.PaseInt(innerChicangInfo.okNumber) - innerChicangInfo.pingcangVol >= Utils.PaseInt(info.okNumber) - inner_pingcang)
                            {
                                // The row can absorb all of the still unmatched volume. Example: a
                                // fill okNumber of 5 with 3 already matched leaves 2 to match. A
                                // row with okNumber 4 and pingcangVol 0 has 4 free, so 2 is taken,
                                // the row drops to "2", inner_pingcang becomes 5 and matching
                                // ends.
                                per_pingcang = Utils.PaseInt(info.okNumber) - inner_pingcang;
                                innerChicangInfo.okNumber = (Utils.PaseInt(innerChicangInfo.okNumber) - per_pingcang).ToString();
                                inner_pingcang = Utils.PaseInt(info.okNumber);
                                isend = true;
                            }
                            else//否则将当前持仓明细全部平掉，继续往下寻找平仓匹配
                            {
                                // The row has less free volume than is still needed, so all of it
                                // (okNumber minus pingcangVol) is taken. Example: 3 free against a
                                // needed 5 adds 3 to inner_pingcang. The row's okNumber is set to
                                // "0" so the cleanup below can drop it.
                                per_pingcang = Utils.PaseInt(innerChicangInfo.okNumber) - innerChicangInfo.pingcangVol;
                                inner_pingcang += per_pingcang;
                                innerChicangInfo.okNumber = "0";
                            }

                            // The hold detail record is found by code, by direction converted with
                            // Utils.getBuySaleByName, and by FMatchNo equal to the row's filledNo.
                            // Its FHoldVol is then set to the row's reduced volume.
                            var holddetailinfo = holdDetailList.FirstOrDefault(p => p.FCode == ChiCangDetailDataList[i].code &&
                           p.FDirect == Utils.getBuySaleByName(ChiCangDetailDataList[i].buySale) &&
                           p.FMatchNo == ChiCangDetailDataList[i].filledNo);
                            if (holddetailinfo != null)
                            {
                                holddetailinfo.FHoldVol =Utils.PaseInt( innerChicangInfo.okNumber);
                                int pingcangNum = per_pingcang;
                                // The opposite-side aggregate with the same code, exchange and
                                // this pass's hold type is reduced by exactly the volume taken
                                // from this row. When no hold detail record was found, the
                                // aggregate is left as it is.
                                var tmpChicangInfo = chicangTotalList.FirstOrDefault(p => p.code == info.code && p.jiaoyisuo_code == info.jiaoyisuo_code && p.holdType == Constants.TRADE_CHICANG_TYPE_YESTODAY && p.buySale != info.buySale);
                                //同时修改持仓聚合
                                if (tmpChicangInfo != null)
                                {
                                    pingcangUpdate(info, tmpChicangInfo, holddetailinfo, pingcangNum);

                                }
                            }

                            // Stops at the row that absorbed the rest, so later rows keep their
                            // volume.
                            if (isend == true)
                            {
                                break;
                            }
                        }
                    }
                    // The volumes are compared as text here. The TRADE_CHICANG_TYPE_TODAY pass
                    // runs only while the fill is not yet fully matched.
                    if (inner_pingcang.ToString() != info.okNumber)
                    {
                        // Same matching as the pass above, but restricted to
                        // TRADE_CHICANG_TYPE_TODAY rows. It reduces the aggregate whose holdType
                        // is TRADE_CHICANG_TYPE_TODAY.
                        for (int i = 0; i < ChiCangDetailDataList.Count; i++)
                        {
                            var innerChicangInfo = ChiCangDetailDataList[i];
                            //进行持仓明细数据的匹配，将持仓明细中的持仓与返回的平仓成交数据进行匹配
                            //只取与成交数据方向相反的持仓明细进行平仓匹配 ，持仓明细中数量小于平仓匹配数据的持仓直接删除，否则修改
                            if (innerChicangInfo.code == info.code && innerChicangInfo.jiaoyisuo_code == info.jiaoyisuo_code
                                && info.buySale != innerChicangInfo.buySale
                                && innerChicangInfo.chicangType == Constants.TRADE_CHICANG_TYPE_TODAY)
                            {
                                if (info.jiaoyisuo_code == "LME"
                                    && Utils.nvl(innerChicangInfo.deliveryDate) != Utils.getDateDisplay(info.deliveryDate))
                                {
                                    continue;
                                }
                                bool isend = false;
                                int per_pingcang = 0;
                                //持仓明细中剩余数量不小于平仓成交中未匹配的数量时，只修改当前持仓明细的数量并结束匹配
                                if (Utils.PaseInt(innerChicangInfo.okNumber) - innerChicangInfo.pingcangVol >= Utils.PaseInt(info.okNumber) - inner_pingcang)
                                {
                                    per_pingcang = Utils.PaseInt(info.okNumber) - inner_pingcang;
                                    innerChicangInfo.okNumber = (Utils.PaseInt(innerChicangInfo.okNumber) - per_pingcang).ToString();
                                    inner_pingcang = Utils.PaseInt(info.okNumber);
                                    isend = true;
                                }
                                //否则将当前持仓明细全部平掉，继续往下寻找平仓匹配
                                else
                                {
                                    per_pingcang = Utils.PaseInt(innerChicangInfo.okNumber) - innerChicangInfo.pingcangVol;
                                    inner_pingcang += per_pingcang;
                                    innerChicangInfo.okNumber = "0";
                                }

                                var holddetailinfo = holdDetailList.FirstOrDefault(p => p.FCode == ChiCangDetailDataList[i].code &&
                               p.FDirect == Utils.getBuySaleByName(ChiCangDetailDataList[i].buySale) &&
                               p.FMatchNo == ChiCangDetailDataList[i].filledNo);
                                if (holddetailinfo != null)
                                {
                                    holddetailinfo.FHoldVol = Utils.PaseInt(innerChicangInfo.okNumber);

                                    int pingcangNum = per_pingcang;
                                    var tmpChicangInfo = chicangTotalList.FirstOrDefault(p => p.code == info.code && p.jiaoyisuo_code == info.jiaoyisuo_code && p.holdType == Constants.TRADE_CHICANG_TYPE_TODAY && p.buySale != info.buySale);
                                    //同时修改持仓聚合
                                    if (tmpChicangInfo != null)
                                    {
                                        pingcangUpdate(info, tmpChicangInfo, holddetailinfo, pingcangNum);
                                    }
                                }

                                if (isend == true)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // Dispatcher.Invoke blocks until the UI thread finishes. Spent rows are
                    // therefore gone before the remainder is opened below and before this method
                    // returns.
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        // Walks backwards so that removing an entry does not shift the indices
                        // still to be visited.
                        for (int j = this.ChiCangDetailDataList.Count - 1; j >= 0; j--)
                        {
                            // A row is dropped when its okNumber text equals its pingcangVol, for
                            // example okNumber "0" with pingcangVol 0 after being fully taken.
                            if (ChiCangDetailDataList[j].okNumber == ChiCangDetailDataList[j].pingcangVol.ToString())
                            {
                                // The hold detail record is looked up before the row is removed.
                                // The lookup reads the row through index j, and that index points
                                // elsewhere once the row is gone.
                                var holddetailinfo = holdDetailList.FirstOrDefault(p => p.FCode == ChiCangDetailDataList[j].code && p.FDirect== Utils.getBuySaleByName(ChiCangDetailDataList[j].buySale) && p.FMatchNo==ChiCangDetailDataList[j].filledNo);
                                ChiCangDetailDataList.Remove(ChiCangDetailDataList[j]);
                                if (holddetailinfo != null)
                                {
                                    holdDetailList.Remove(holddetailinfo);
                                }
                            }
                        }
                        // Recomputes the detail grid's column widths after the removals.
                        updateDataGridColumnsWidth(dataGrid_ChiCang_Detail);
                    }));
                    //增加持仓明细
                    if (inner_pingcang < Utils.PaseInt(info.okNumber))
                    {
                        // Fill volume beyond what was closed opens a new row.
                        // addChiCangDetailByChengJiaoDetail copies the full fill volume, so the
                        // next line must follow it and cut okNumber to the remainder before
                        // addKaiCangData reads it. Example: a fill of 5 with 3 matched gives
                        // okNumber "2" and pingcangNumber "3".
                        addChiCangDetailByChengJiaoDetail(chicangDetailInfo, info);
                        chicangDetailInfo.okNumber = (Utils.PaseInt(info.okNumber) - inner_pingcang).ToString();
                        info.pingcangNumber = inner_pingcang.ToString();
                        //成交数减去平仓数，如果剩下有数据，则进行开仓
                        addKaiCangData(chicangDetailInfo, info);
                    }
                    else
                    {
                        // The fill was fully absorbed, so all of it is recorded as closed.
                        // chicangDetailInfo keeps no code, and nothing is added to the detail
                        // display below.
                        info.pingcangNumber = info.okNumber;
                    }
                }
                else
                {
                    // No opposite row exists, so the entire fill opens a new row at the fill's
                    // full volume.
                    addChiCangDetailByChengJiaoDetail(chicangDetailInfo, info);
                    addKaiCangData(chicangDetailInfo, info);
                }
                // Only addChiCangDetailByChengJiaoDetail sets the code. The row is therefore shown
                // only when a position was opened and the copy did not fail before the code field
                // was written.
                if (!Utils.isNull(chicangDetailInfo.code))
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        addChiCangDetailData(chicangDetailInfo, holdDetailInfo);
                    });
                }
                return chicangDetailInfo;
            }
            catch (Exception ex)
            {
                // Any failure is logged under this method's name and an empty row is returned.
                // List changes made before the exception stay in place.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "generatechicangdetaildataaccordingtochengjiaodetailinfo_LME");
                return new ChiCangDetailInfo();

            }
        }

        /// <summary>
        /// 增加持仓明细，持仓明细数据与UI绑定
        /// </summary>
        /// <param name="chicangDetailInfo">持仓明细</param>
        /// <param name="info">持仓信息</param>
        private void addChiCangDetailByChengJiaoDetail(ChiCangDetailInfo chicangDetailInfo, ChengJiaoDetailInfo info)
        {
            try
            {
                // The colors come from the window's shared brushes, the same ones addKaiCangData
                // uses for new aggregates.
                chicangDetailInfo.dataBackColor = other_brush_back_data;
                chicangDetailInfo.dataFontColor = other_brush_font_data;
                chicangDetailInfo.headerBackColor = other_brush_back_header;
                chicangDetailInfo.headerFontColor = other_brush_font_header;

                chicangDetailInfo.accountNo = info.accountNo;
                chicangDetailInfo.buySale = info.buySale;
                chicangDetailInfo.code = info.code;
                chicangDetailInfo.name = info.name;
                chicangDetailInfo.okAdvPrice = info.okAdvPrice;
                chicangDetailInfo.okNumber = info.okNumber;
                chicangDetailInfo.tradeAddress = info.tradeAddress;
                // Every row created from a fill gets TRADE_CHICANG_TYPE_TODAY, whatever type the
                // rows it closed had. The second cell color below is derived from this type.
                chicangDetailInfo.chicangType = Constants.TRADE_CHICANG_TYPE_TODAY;
                chicangDetailInfo.localNo = info.localNo;
                chicangDetailInfo.orderNo = info.orderNo;
                chicangDetailInfo.filledNo = info.filledNo;
                chicangDetailInfo.systemNo = info.systemNo;
                chicangDetailInfo.toubao = info.toubao;
                chicangDetailInfo.tradeAccountNo = info.tradeAccountNo;
                chicangDetailInfo.zuheType = info.zuheType;
                // The delivery date is stored already formatted by Utils.getDateDisplay, which is
                // the form the LME matching compares against.
                chicangDetailInfo.deliveryDate = Utils.getDateDisplay(info.deliveryDate);
                chicangDetailInfo.codeType = Utils.getHeYueTypeCd(chicangDetailInfo.code, heyueList);
                chicangDetailInfo.cellFontColor = Utils.getBuySaleColor(chicangDetailInfo.buySale);
                chicangDetailInfo.cellFontColor2 = Utils.getChiCangTypeColor(chicangDetailInfo.chicangType);
                chicangDetailInfo.jiaoyisuo_code = info.jiaoyisuo_code;

                string key_chicangDetail = chicangDetailInfo.accountNo + "#1#" + chicangDetailInfo.code + "#"
                    + (chicangDetailInfo.buySale.Equals(Constants.TRADE_BUYSALE_BUY) ? "1" : "3") + "#"
                    + (chicangDetailInfo.chicangType.Equals(Constants.TRADE_CHICANG_TYPE_YESTODAY) ? "1" : "3") + "#"
                    + (Utils.getCurrentDate());
                // The open price is the fill's average price. The three profit fields start at
                // "0".
                chicangDetailInfo.openPrice = info.okAdvPrice;
                chicangDetailInfo.preFuYing = "0";
                chicangDetailInfo.singleYingKui = "0";
                chicangDetailInfo.todayFuYing = "0";
                // Replaces the name copied from info above with the contract name looked up in
                // heyueList by code and delivery date.
                chicangDetailInfo.name = Utils.getContractName(chicangDetailInfo.code, chicangDetailInfo.deliveryDate, heyueList);

            }
            catch (Exception e)
            {
                // The exception is handed to a ZDException together with the log, and nothing is
                // rethrown. The caller continues with whatever fields were set before the failure.
                new ZDException(e, modalName, className, MethodInfo.GetCurrentMethod().Name, LogLevel.SYSTEMERROR, exceptionMsgLog);

            }
        }


        /// <summary>
        /// 根据成交信息进行平仓更新—-更新持仓聚合里面的开均价和数量
        /// </summary>
        /// <param name="info"></param>
        /// <param name="tmpinfo"></param>
        /// <param name="holdInfo"></param>
        /// <param name="pingcangNum"></param>
        private void pingcangUpdate(ChengJiaoDetailInfo info, ChiCangInfo tmpinfo, HoldDetailResponseInfo holdInfo, int pingcangNum)
        {
            try
            {
                // This is the display copy of the same aggregate, matched on code, hold type,
                // direction and exchange. If it is absent, only the raw aggregate changes.
                ChiCangInfo displayInfo = ChiCangDataList.FirstOrDefault(p => p.code == tmpinfo.code && p.holdType == tmpinfo.holdType && p.buySale == tmpinfo.buySale && p.jiaoyisuo_code == tmpinfo.jiaoyisuo_code);

                int dotLen = 0;

                // Sets the number of decimal places used to format prices for display; it stays 0
                // when the contract is unknown.
                HeYueInfo child = getHeyueInfoByCode(info.code);
                if (child != null)
                {
                    dotLen = getMoneyDotLength_Carry(child);
                }

                bool isremove = false;
                bool isupdate = false;
                // A buy fill closes against an aggregate, so it adjusts the sell-side count and
                // price. A sell fill adjusts the buy side instead.
                if (info.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    //修改持仓聚合的平均开仓价格,前提是修改后的仓位要大于0，否则删除仓位
                    if (Utils.PaseInt(tmpinfo.totalHoldSaleNumber) - pingcangNum > 0)
                    {
                        // Takes the closed lots out of the weighted average at their own hold
                        // price. Example: open price 100 on 4 lots, closing 1 lot held at 98,
                        // gives (400 - 98) / 3, about 100.67. The check above keeps the divisor
                        // positive.
                        tmpinfo.openPrice = ((Utils.PaseDecimal(tmpinfo.openPrice) * Utils.PaseInt(tmpinfo.totalHoldSaleNumber) - holdInfo.FHoldPrice * pingcangNum) / (Utils.PaseInt(tmpinfo.totalHoldSaleNumber) - pingcangNum)).ToString();
                        // For hold type code "1", the side's average price is kept equal to the
                        // new open price.
                        if (tmpinfo.holdType == Utils.getHoldTypeByCode("1"))
                        {
                            tmpinfo.totalHoldSaleAdvPrice = tmpinfo.openPrice;
                        }
                        tmpinfo.totalHoldSaleNumber = (Utils.PaseInt(tmpinfo.totalHoldSaleNumber) - pingcangNum).ToString();


                        isupdate = true;
                    }
                    //或者移除持仓
                    else
                    {
                        // Closing as many lots as the aggregate holds, or more, removes the
                        // aggregate instead of leaving a zero or negative count.
                        isremove = true;
                    }

                }
                else
                {
                    //修改持仓聚合的平均开仓价格
                    if (Utils.PaseInt(tmpinfo.totalHoldBuyNumber) - pingcangNum > 0)
                    {
                        tmpinfo.openPrice = ((Utils.PaseDecimal(tmpinfo.openPrice) * Utils.PaseInt(tmpinfo.totalHoldBuyNumber) - holdInfo.FHoldPrice * pingcangNum) / (Utils.PaseInt(tmpinfo.totalHoldBuyNumber) - pingcangNum)).ToString();
                        //如果是当日持仓的话，当前开仓均价等于日均价
                        if (tmpinfo.holdType == Utils.getHoldTypeByCode("1"))
                        {
                            tmpinfo.totalHoldBuyAdvPrice = tmpinfo.openPrice;
                        }
                        tmpinfo.totalHoldBuyNumber = (Utils.PaseInt(tmpinfo.totalHoldBuyNumber) - pingcangNum).ToString();

                        isupdate = true;
                    }
                    //或者移除持仓
                    else
                    {
                        isremove = true;
                    }
                }
                // The display copy gets both sides' prices formatted to dotLen decimals, and the
                // counts are copied as they are.
                if (isupdate)
                {
                    if (displayInfo != null)
                    {
                        displayInfo.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenForDealer(tmpinfo.totalHoldSaleAdvPrice, dotLen);
                        displayInfo.openPrice = Utils.getFormatMoney_DotLenForDealer(tmpinfo.openPrice, dotLen);
                        displayInfo.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenForDealer(tmpinfo.totalHoldBuyAdvPrice , dotLen);

                        displayInfo.totalHoldBuyNumber = tmpinfo.totalHoldBuyNumber;
                        displayInfo.totalHoldSaleNumber = tmpinfo.totalHoldSaleNumber;

                    }
                }
                if (isremove)
                {
                    // chicangTotalList is locked for the removal, as addChicangTotalData also adds
                    // to it under the same lock.
                    lock (chicangTotalList)
                    {
                        chicangTotalList.Remove(tmpinfo);
                    }
                    if (displayInfo != null)
                    {
                        // The display row is removed on the UI thread under its own lock, after
                        // the raw aggregate is already gone.
                        this.Dispatcher.Invoke(() =>
                        {

                            lock (ChiCangDataList)
                            {

                                ChiCangDataList.Remove(displayInfo);

                            }

                        });
                    }
                }
            }
            catch (ZDException ze)
            {
                // Both catch blocks log the same text. A failure leaves any fields already changed
                // as they are.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ze.TargetSite + ze.Message + ze.StackTrace + ze.ToString());

            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// 增加开仓持仓数据
        /// </summary>
        /// <param name="info"></param>
        private void addKaiCangData(ChiCangDetailInfo info, ChengJiaoDetailInfo chengjiaodetailInfo)
        {
            try
            {
                // Builds the hold detail record for the newly opened volume from the detail row.
                // The fill's average price serves as both FHoldPrice and FForciblyClosePrice, and
                // the currency comes from the fill.
                HoldDetailResponseInfo infoResponse = new HoldDetailResponseInfo();
                infoResponse.FAccount = info.accountNo;
                infoResponse.FClientNo = currentUser;
                infoResponse.FCode = info.code;
                infoResponse.FCurrencyNo = chengjiaodetailInfo.currencyNo;
                infoResponse.FDirect = Utils.getBuySaleByName(info.buySale);
                infoResponse.FExchangeNo = info.jiaoyisuo_code;
                infoResponse.FForciblyClosePrice = Utils.PaseDecimal(info.okAdvPrice);
                infoResponse.FHoldPrice = Utils.PaseDecimal(info.okAdvPrice);
                infoResponse.FHoldVol = Utils.PaseInt(info.okNumber);
                infoResponse.pingcangVol = info.pingcangVol;
                // FMatchDate is today's date as yyyyMMdd. The delivery date has its dashes
                // stripped, so a yyyy-MM-dd value becomes yyyyMMdd.
                infoResponse.FMatchDate = Utils.getCurrentDate("yyyyMMdd");
                infoResponse.FMatchNo = info.filledNo;
                infoResponse.deliveryDate = info.deliveryDate.Replace("-", "");
                // The record is added before the aggregate is touched, so it stays even if the
                // arithmetic below throws.
                lock (holdDetailList)
                {
                    //持仓明细中增加当前开反成交数量
                    holdDetailList.Add(infoResponse);
                }
                //获取持仓聚合列表中当前code的列表
                ChiCangInfo tmpChicangInfo = chicangTotalList.FirstOrDefault(p => p.code == info.code && p.holdType == Utils.getHoldTypeByCode("1") && p.jiaoyisuo_code == info.jiaoyisuo_code && p.buySale == info.buySale);
                //如果持仓聚合存在，则修改持仓聚合，如果不存在则增加持仓聚合
                if (tmpChicangInfo != null)
                {

                    //如果是买进则处理多头公共字段，反之则处理空头公共字段
                    if (info.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        // Merges the new lots into the weighted average, counting only okNumber
                        // minus pingcangVol. Example: average 100 on 2 lots plus 2 new lots at 103
                        // gives (200 + 206) / 4 = 101.5, and the count becomes 4. A combined count
                        // of 0 makes the decimal division throw, and the catch below logs it.
                        tmpChicangInfo.totalHoldBuyAdvPrice = ((Utils.PaseDecimal(tmpChicangInfo.totalHoldBuyAdvPrice) * Utils.PaseInt(tmpChicangInfo.totalHoldBuyNumber) + Utils.PaseDecimal(info.okAdvPrice) * (Utils.PaseInt(info.okNumber) - info.pingcangVol)) / (Utils.PaseInt(tmpChicangInfo.totalHoldBuyNumber) + Utils.PaseInt(info.okNumber) - info.pingcangVol)).ToString();
                        // openPrice follows whichever side was just updated.
                        tmpChicangInfo.openPrice = tmpChicangInfo.totalHoldBuyAdvPrice;
                        tmpChicangInfo.totalHoldBuyNumber = (Utils.PaseInt(tmpChicangInfo.totalHoldBuyNumber) + Utils.PaseInt(info.okNumber) - info.pingcangVol).ToString();
                    }
                    else
                    {
                        tmpChicangInfo.totalHoldSaleAdvPrice = ((Utils.PaseDecimal(tmpChicangInfo.totalHoldSaleAdvPrice) * Utils.PaseInt(tmpChicangInfo.totalHoldSaleNumber) + Utils.PaseDecimal(info.okAdvPrice) * (Utils.PaseInt(info.okNumber) - info.pingcangVol)) / (Utils.PaseInt(tmpChicangInfo.totalHoldSaleNumber) + Utils.PaseInt(info.okNumber) - info.pingcangVol)).ToString();
                        tmpChicangInfo.openPrice = tmpChicangInfo.totalHoldSaleAdvPrice;
                        tmpChicangInfo.totalHoldSaleNumber = (Utils.PaseInt(tmpChicangInfo.totalHoldSaleNumber) + Utils.PaseInt(info.okNumber) - info.pingcangVol).ToString();
                    }
                    // The matching display row, if present, gets both sides' prices reformatted
                    // and both counts copied, so it mirrors the raw aggregate.
                    ChiCangInfo displayInfo = ChiCangDataList.FirstOrDefault(p => p.code == tmpChicangInfo.code && p.holdType == tmpChicangInfo.holdType && p.jiaoyisuo_code == tmpChicangInfo.jiaoyisuo_code && p.buySale == tmpChicangInfo.buySale);

                    int dotLen = 0;

                    HeYueInfo child = getHeyueInfoByCode(info.code);
                    if (child != null)
                    {
                        dotLen = getMoneyDotLength_Carry(child);
                    }

                    if (displayInfo != null)
                    {
                        displayInfo.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenForDealer(tmpChicangInfo.totalHoldSaleAdvPrice, dotLen);
                        displayInfo.openPrice = Utils.getFormatMoney_DotLenForDealer(tmpChicangInfo.openPrice, dotLen);
                        displayInfo.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenForDealer(tmpChicangInfo.totalHoldBuyAdvPrice, dotLen);
                        displayInfo.totalHoldBuyNumber = tmpChicangInfo.totalHoldBuyNumber;
                        displayInfo.totalHoldSaleNumber = tmpChicangInfo.totalHoldSaleNumber;
                    }
                }
                else
                {
                    // No aggregate exists yet for this code, exchange, direction and hold type
                    // code "1". The new one starts with both sides at "0", and only the fill's
                    // side is filled in below.
                    ChiCangInfo chicangInfo = new ChiCangInfo();
                    chicangInfo.code = infoResponse.FCode;
                    HeYueInfo child = getHeyueInfoByCode(info.code);
                    if (child != null)
                    {
                        chicangInfo.name = child.name;
                    }
                    chicangInfo.accountNo = infoResponse.FAccount;
                    chicangInfo.buySale = info.buySale;
                    chicangInfo.deliveryDate = info.deliveryDate;
                    chicangInfo.codeType = info.codeType;
                    chicangInfo.commission = chengjiaodetailInfo.shouxufei;
                    chicangInfo.currencyName = chengjiaodetailInfo.currencyName;
                    chicangInfo.currencyNo = infoResponse.FCurrencyNo;
                    chicangInfo.dataBackColor = other_brush_back_data;
                    chicangInfo.dataFontColor = other_brush_font_data;
                    chicangInfo.fuying = "";
                    chicangInfo.headerBackColor = other_brush_back_header;
                    chicangInfo.headerFontColor = other_brush_font_header;
                    chicangInfo.openPrice = infoResponse.FHoldPrice.ToString();
                    chicangInfo.tradeAddress = info.tradeAddress;
                    chicangInfo.jiaoyisuo_code = info.jiaoyisuo_code;
                    chicangInfo.totalHoldBuyAdvPrice = "0";
                    chicangInfo.totalHoldBuyNumber = "0";
                    chicangInfo.totalHoldSaleAdvPrice = "0";
                    chicangInfo.totalHoldSaleNumber = "0";
                    chicangInfo.holdType = Utils.getHoldTypeByCode("1");
                    //如果是买进则处理多头公共字段，反之则处理空头公共字段
                    if (info.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        // The side's average is the fill price, and its count is the volume not
                        // yet closed.
                        chicangInfo.totalHoldBuyAdvPrice = info.okAdvPrice;
                        chicangInfo.totalHoldBuyNumber = (Utils.PaseInt(info.okNumber) - info.pingcangVol).ToString();
                    }
                    else
                    {
                        chicangInfo.totalHoldSaleAdvPrice = info.okAdvPrice;
                        chicangInfo.totalHoldSaleNumber = (Utils.PaseInt(info.okNumber) - info.pingcangVol).ToString();
                    }

                    int dotLen = 0;

                    if (child != null)
                    {
                        dotLen = getMoneyDotLength_Carry(child);
                    }

                    // The raw aggregate keeps unformatted numbers for later arithmetic. The clone
                    // that is displayed carries prices formatted to dotLen decimals.
                    ChiCangInfo displayInfo = cloneChiCangInfo(chicangInfo);
                    displayInfo.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenForDealer(displayInfo.totalHoldBuyAdvPrice, dotLen);
                    displayInfo.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenForDealer(displayInfo.totalHoldSaleAdvPrice, dotLen);
                    displayInfo.openPrice = Utils.getFormatMoney_DotLenForDealer(displayInfo.openPrice, dotLen);

                    // The display clone and the raw aggregate are added together on the UI thread
                    // through addChicangTotalData.
                    this.Dispatcher.Invoke(() =>
                    {
                        addChicangTotalData(displayInfo, chicangInfo);
                    });

                }
            }
            catch (ZDException ze)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ze.TargetSite + ze.Message + ze.StackTrace + ze.ToString());

            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// Inserts a display row into ChiCangTotalListNew next to the first row with the same code
        /// and exchange. A buy goes just before that row and any other direction just after it;
        /// with such a row at index 2, a buy lands at 2 and a sell at 3. With no such row, the new
        /// row goes to index 0.
        /// </summary>
        private void addChicangTotalForFrush(ChiCangInfo displayInfo)
        {
            try
            {

                bool isadded = false;
                for (int i = 0; i < ChiCangTotalListNew.Count; i++)
                {
                    if (
                        ChiCangTotalListNew[i].code == displayInfo.code &&
                         ChiCangTotalListNew[i].jiaoyisuo_code == displayInfo.jiaoyisuo_code)
                    {
                        // Only the insert is locked; the scan that finds the position reads the
                        // list without the lock.
                        lock (ChiCangTotalListNew)
                        {
                            if (displayInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                ChiCangTotalListNew.Insert(i, displayInfo);
                            }
                            else
                            {
                                ChiCangTotalListNew.Insert(i + 1, displayInfo);
                            }
                        }
                        isadded = true;
                        break;
                    }
                }
                if (!isadded)
                {
                    lock (ChiCangTotalListNew)
                    {
                        ChiCangTotalListNew.Insert(0, displayInfo);
                    }

                }

            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        /// <summary>
        /// 增加开仓持仓 数据，UI统一刷新
        /// </summary>
        /// <param name="displayInfo"></param>
        private void addChicangTotalData(ChiCangInfo displayInfo, ChiCangInfo chicangInfo)
        {
            try
            {
                // Inserts the display row into ChiCangDataList just before the first row with the
                // same code, ignoring the exchange, or at index 0 if there is none. The raw
                // aggregate is appended to chicangTotalList in both cases. Only the FirstOrDefault
                // lookups read that list, so its order does not matter here.
                bool isadded = false;
                for (int i = 0; i < this.ChiCangDataList.Count; i++)
                {
                    if (ChiCangDataList[i].code == displayInfo.code)
                    {
                        lock (ChiCangDataList)
                        {
                            ChiCangDataList.Insert(i, displayInfo);
                        }
                        lock (chicangTotalList)
                        {
                            chicangTotalList.Add(chicangInfo);
                        }
                        isadded = true;
                        break;
                    }
                }
                if (!isadded)
                {
                    lock (ChiCangDataList)
                    {
                        ChiCangDataList.Insert(0, displayInfo);
                    }
                    lock (chicangTotalList)
                    {
                        chicangTotalList.Add(chicangInfo);
                    }

                }

                // Runs after the lists change, on the calling thread, which is the UI thread when
                // reached from addKaiCangData. It is skipped if an insert above threw.
                sendAddMarketDataRequestMessage();
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        /// <summary>
        /// Places the entry at the front of holdDataListInner every time, because isadded is never
        /// set. It then sends a market data request. Unlike the other insert helpers, it takes no
        /// lock.
        /// </summary>
        private void addChicangTotalDataInner(HoldInfoInner displayInfo)
        {
            try
            {
                bool isadded = false;
                int cnt = -1;
                    if (!isadded)
                    {
                            holdDataListInner.Insert(0, displayInfo);
                    }

                sendAddMarketDataRequestMessage();
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        #endregion


    }
}
