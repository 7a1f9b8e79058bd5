/*
 * Keeps the window's position totals in step with trade fills and hold details. One path takes a
 * single fill and closes it against open hold details of the opposite direction, in list order. It
 * updates the matching total through pingcangUpdate, then drops details and totals with nothing
 * left open, including the rows bound to the grid, which are removed on the UI thread. The other
 * path rebuilds totals from ChiCangDetailDataList in a scratch list, grouped by code and direction
 * with volume-weighted prices. It then copies them into ChiCangDataList on the dispatcher and
 * keeps the grid selection. The rebuild is gated by the fill and rebuild timestamps and by a
 * shared busy flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Net.Sockets;
using ClassLibrarySocket;
using System.Diagnostics;
using CybeRa.common;
using System.Media;
using System.Windows.Threading;
using System.IO.Compression;
using System.Windows.Interop;
using AuthCommon;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 根据成交明细更新持仓
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private ChiCangInfo updateChicangInfoByChengJiaoDetailInfo(ChengJiaoDetailInfo info)
        {
            // The object created here is what the method returns; nothing below assigns to it, so
            // callers get a fresh ChiCangInfo whatever happens to the lists.
            ChiCangInfo chicang = new ChiCangInfo();
            try
            {

                // Totals are matched on contract code and exchange only, so rows of either
                // direction can match; only the first match is checked for open volume.
                List<ChiCangInfo> newInfoList = chicangTotalList.FindAll((p) => p.code == info.code && p.jiaoyisuo_code == info.jiaoyisuo_code);

                if (newInfoList != null && newInfoList.Count > 0)
                {
                    //持仓不为零
                    bool isChicangNotZero = false;

                    // A buy fill can close only short holdings and a sell fill only long ones, so
                    // the opposite side's count decides; the test is a string comparison against
                    // "0", not a numeric one.
                    if (info.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        //卖持仓不为零可以平仓

                        if (newInfoList[0].totalHoldSaleNumber != "0")
                        {
                            isChicangNotZero = true;
                        }
                    }
                    else
                    {
                        //买持仓不为零可以平仓
                        if (newInfoList[0].totalHoldBuyNumber != "0")
                        {
                            isChicangNotZero = true;
                        }
                    }

                    // When the opposite side is zero nothing is closed, but the clean-up below
                    // still runs.
                    if (isChicangNotZero)
                    {
                        //将成交明细减去相应持仓明细
                        for (int i = 0; i < holdDetailList.Count; i++)
                        {
                            // Details are consumed in list order, and only those of the same
                            // contract and exchange whose direction differs from the fill's, so
                            // earlier entries are closed first.
                            if (holdDetailList[i].FCode == info.code &&
                                holdDetailList[i].FExchangeNo == info.jiaoyisuo_code &&
                                Utils.getBuySaleByName(info.buySale) != holdDetailList[i].FDirect)
                            {
                                //持仓明细有平仓数量
                                bool isBreak = false;

                                int pingcangNum = 0;
                                // Compares what this detail still has open with what the fill
                                // still has to close. Example: fill okNumber 5, pingcangNumber 0;
                                // a detail with FHoldVol 3, pingcangVol 0 has 3 open, less than 5,
                                // so the else branch takes all 3 and pingcangNumber becomes "3"; a
                                // next detail with FHoldVol 4, pingcangVol 1 has 3 open, at least
                                // the remaining 2, so it takes 2, pingcangNumber becomes "5" and
                                // the loop stops.
                                if (holdDetailList[i].FHoldVol - holdDetailList[i].pingcangVol >= Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))
                                {
                                    pingcangNum = Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber);
                                    holdDetailList[i].pingcangVol += pingcangNum;//持仓减明细平仓数量
                                    // Setting pingcangNumber to okNumber marks the fill as fully
                                    // closed, so the same info passed again would close nothing
                                    // more.
                                    info.pingcangNumber = info.okNumber;
                                    isBreak = true;
                                }
                                else
                                {
                                    // The detail is fully closed and the fill carries its
                                    // remainder to the next matching detail; pingcangNum is read
                                    // before pingcangVol is overwritten below.
                                    pingcangNum = holdDetailList[i].FHoldVol - holdDetailList[i].pingcangVol;
                                    info.pingcangNumber = (Utils.PaseInt(info.pingcangNumber) + (holdDetailList[i].FHoldVol - holdDetailList[i].pingcangVol)).ToString();
                                    holdDetailList[i].pingcangVol = holdDetailList[i].FHoldVol;
                                }

                                // The total to adjust is looked up by the hold type for code "0"
                                // first, then for code "1"; if neither exists, the detail and fill
                                // counts still change but no total is updated.
                                ChiCangInfo pinchang = chicangTotalList.FirstOrDefault((p) => p.code == info.code && p.holdType == Utils.getHoldTypeByCode("0") && p.jiaoyisuo_code == info.jiaoyisuo_code);
                                if (pinchang != null)
                                {
                                    pingcangUpdate(info, pinchang, holdDetailList[i], pingcangNum);
                                }
                                else
                                {
                                    pinchang = chicangTotalList.FirstOrDefault((p) => p.code == info.code && p.holdType == Utils.getHoldTypeByCode("1") && p.jiaoyisuo_code == info.jiaoyisuo_code);
                                    if (pinchang != null)
                                    {
                                        pingcangUpdate(info, pinchang, holdDetailList[i], pingcangNum);
                                    }
                                }
                                // The break comes only after the total has been updated for this
                                // last slice.
                                if (isBreak)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                //移除持仓为零的明细 begin

                List<CommonClassLib.HoldDetailResponseInfo> finded_holdlist = this.holdDetailList.FindAll((p) => p.FHoldVol == p.pingcangVol);

                // Fully closed details are collected first and removed afterwards, so
                // holdDetailList is not changed while FindAll walks it.
                if (finded_holdlist != null && finded_holdlist.Count > 0)
                {
                    for (int i = 0; i < finded_holdlist.Count; i++)
                    {
                        holdDetailList.Remove(finded_holdlist[i]);
                    }
                }

                //移除持仓为零的明细 end

                //移除持仓=0的持仓
                List<ChiCangInfo> finded_chicanglist = this.chicangTotalList.FindAll((p) => p.totalHoldBuyNumber == p.totalHoldSaleNumber);
                // Totals whose long and short count strings are equal, as when both are "0", are
                // removed from the back, each under a lock on the list.
                if (finded_chicanglist != null && finded_chicanglist.Count > 0)
                {
                    for (int i = finded_chicanglist.Count - 1; i >= 0; i--)
                    {
                        lock (chicangTotalList)
                        {
                            chicangTotalList.Remove(finded_chicanglist[i]);
                        }
                    }
                }

                //移除持仓<=0的持仓
                for (int i = ChiCangDataList.Count - 1; i >= 0; i--)
                {
                    // Walked backwards so removing a row does not shift rows not yet visited.
                    if (ChiCangDataList[i].totalHoldBuyNumber == ChiCangDataList[i].totalHoldSaleNumber)
                    {
                        // Dispatcher.Invoke waits for the delegate to finish, so the captured i
                        // still names this row when the UI thread removes it.
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            lock (ChiCangDataList)
                            {
                                ChiCangDataList.Remove(ChiCangDataList[i]);
                            }
                        }));
                    }
                }

            }
            catch (CommonClassLib.ZDException de)
            {
                // Errors are logged and swallowed; changes made to the lists before the failure
                // stay in place.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, de.TargetSite + de.Message + de.StackTrace + de.ToString());
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
            return (chicang);
        }
        
        /// <summary>
        /// 刷新持仓汇总
        /// </summary>
        /// <param name="refrushFlag"></param>
        private void frushChiCangTotalListByChiCangDetailList(bool refrushFlag)
        {
            // Records whether this call set the busy flag, so the finally block never clears a
            // flag that another call set.
            bool ownsFrushFlag = false;
            try
            {
                // Rebuilds only when a fill time is later than the last rebuild time; otherwise
                // the lists and grid are left as they are.
                if (lastFilledDataTime.Subtract(lastFrushChiCangTime).TotalMilliseconds <= 0)
                {
                    return;
                }

                // Skip if a rebuild is already running; the finally block clears this flag only for
                // the call that set it, even after an exception.
                if (isOnDoingFrushChicangTotal)
                {
                    return;
                }

                // Stored as ticks of DateTime.Now; calls that returned above leave it unchanged.
                lastFrushChiCangTime = new TimeSpan(DateTime.Now.Ticks);

                isOnDoingFrushChicangTotal = true;
                ownsFrushFlag = true;
                // ChiCangTotalListNew is a scratch list rebuilt in full on every pass; the grid's
                // list is only replaced later on the UI thread.
                ChiCangTotalListNew.Clear();

                for (int i = 0; i < ChiCangDetailDataList.Count; i++)
                {
                    ChiCangDetailInfo detailInfo = ChiCangDetailDataList[i];
                    ChiCangInfo totalInfo = null;
                    lock (ChiCangTotalListNew)
                    {
                        // Grouped by code and direction only, so details for one code on different
                        // exchanges or accounts merge into one total.
                        totalInfo = ChiCangTotalListNew.FirstOrDefault((p) => p.code == detailInfo.code && p.buySale == detailInfo.buySale);
                    }
                    if (totalInfo == null)
                    {
                        //新的明细

                        totalInfo = generateChiCangTotalByChiCangDetail(detailInfo);
                        // A null result means building failed, and that detail is left out; a
                        // later detail with the same code and direction is then treated as new
                        // again.
                        if(totalInfo != null)
                        {
                            addChicangTotalForFrush(totalInfo);
                        }
                    }
                    else
                    {
                        // An existing group absorbs the detail's open volume and reweights its
                        // prices.
                        updateChiCangTotalByChiCangDetail(totalInfo, detailInfo);
                    }
                }


                //开始刷新持仓汇总数据dataGrid_ChiCang

                this.Dispatcher.Invoke(new Action(delegate
                {
                    // The selection is remembered by code and direction, not by index, because the
                    // bound list is cleared and refilled and positions can move.
                    int lastSelecedIndex = dataGrid_ChiCang.SelectedIndex;

                    string lastSelCode = "";
                    string lastSelBuyOrSale = "";

                    if (lastSelecedIndex >= 0)
                    {
                        lastSelCode = (dataGrid_ChiCang.SelectedItem as ChiCangInfo).code;
                        lastSelBuyOrSale = (dataGrid_ChiCang.SelectedItem as ChiCangInfo).buySale;
                    }
                    // The bound collection is cleared and refilled on the UI thread, where the
                    // grid reads it.
                    ChiCangDataList.Clear();


                    for (int i = 0; i < ChiCangTotalListNew.Count; i++)
                    {
                        ChiCangDataList.Add(ChiCangTotalListNew[i]);
                    }

                    bool hasFindLastSel = false;
                    if (lastSelecedIndex >= 0)
                    {
                        for (int i = 0; i < ChiCangDataList.Count; i++)
                        {
                            if (ChiCangDataList[i].code == lastSelCode && ChiCangDataList[i].buySale == lastSelBuyOrSale)
                            {
                                dataGrid_ChiCang.SelectedIndex = i;
                                hasFindLastSel = true;
                                break;
                            }
                        }
                        // If the previous selection's code and direction are gone, the selection
                        // is cleared explicitly.
                        if (!hasFindLastSel)
                        {
                            dataGrid_ChiCang.SelectedIndex = -1;
                        }
                    }

                    frush_ChiCang_Total_Hint();
                    frush_ChiCangData();
                }));

                // Runs on the calling thread after the dispatcher work has finished, once per
                // completed rebuild.
                sendAddMarketDataRequestMessage();

            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
            finally
            {
                // Only the call that set the flag clears it, even after an exception.
                if (ownsFrushFlag)
                {
                    isOnDoingFrushChicangTotal = false;
                }
            }
        }

        private ChiCangInfo generateChiCangTotalByChiCangDetail(ChiCangDetailInfo detailInfo)
        {
            try
            {
                //开仓成交
                ChiCangInfo info = new ChiCangInfo();

                // If no contract info is found, reading its fields throws, and the catch below
                // turns that into a null return.
                HeYueInfo heyue = this.getHeyueInfoByCode(detailInfo.code);
                // dotLen is kept on the total so later updates format prices with the same
                // precision.
                info.dotLen = this.getMoneyDotLength(heyue);

                info.code = detailInfo.code;
                info.buySale = detailInfo.buySale;
                info.accountNo = detailInfo.accountNo;
                info.codeType = detailInfo.codeType;
                info.currencyName = heyue.currencyName;
                info.currencyNo = heyue.currencyNo;
                info.dataBackColor = other_brush_back_data;
                info.dataFontColor = other_brush_font_data;
                info.headerBackColor = other_brush_back_header;
                info.headerFontColor = other_brush_font_header;
                info.jiaoyisuo_code = detailInfo.jiaoyisuo_code;
                info.name = heyue.name;
                // Fields ending in Act keep the parsed decimal, and their string twins keep the
                // formatted text; updates compute from the Act values and reformat.
                info.openPriceAct = Utils.PaseDecimal(detailInfo.okAdvPrice);
                info.openPrice = Utils.getFormatMoney_DotLenOld(detailInfo.okAdvPrice, info.dotLen);
                if (info.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    info.totalHoldBuyAdvPriceAct = Utils.PaseDecimal(detailInfo.okAdvPrice); ;
                    info.totalHoldBuyAdvPrice = detailInfo.okAdvPrice;
                    // Open volume is the filled amount less what has already been closed; the
                    // other side is set to zero, so the total is one-sided from the start.
                    info.totalHoldBuyNumber = (Utils.PaseInt(detailInfo.okNumber) - detailInfo.pingcangVol).ToString();
                    info.totalHoldSaleAdvPrice = "0";
                    info.totalHoldSaleAdvPriceAct = 0;
                    info.totalHoldSaleNumber = "0";
                }
                else
                {
                    info.totalHoldSaleAdvPriceAct = Utils.PaseDecimal(detailInfo.okAdvPrice); ;
                    info.totalHoldSaleAdvPrice = detailInfo.okAdvPrice;
                    info.totalHoldSaleNumber =( Utils.PaseInt(detailInfo.okNumber) - detailInfo.pingcangVol).ToString();
                    info.totalHoldBuyAdvPrice = "0";
                    info.totalHoldBuyAdvPriceAct = 0;
                    info.totalHoldBuyNumber = "0";
                }
                info.tradeAccountNo = detailInfo.tradeAccountNo;
                info.tradeAddress = detailInfo.tradeAddress;

                return (info);

            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
            return (null);
        }

        private void updateChiCangTotalByChiCangDetail(ChiCangInfo total, ChiCangDetailInfo detail)
        {
            try
            {
                if (total.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    // Weighted average by open volume. Example: 2 held at 100 plus a detail with
                    // okNumber 3, pingcangVol 1 at 106 gives (100*2 + 106*2) / (2 + 2) = 103.
                    total.totalHoldBuyAdvPriceAct = (total.totalHoldBuyAdvPriceAct * Utils.PaseInt(total.totalHoldBuyNumber) + Utils.PaseDecimal(detail.okAdvPrice) * (Utils.PaseInt(detail.okNumber) - detail.pingcangVol)) / (Utils.PaseInt(total.totalHoldBuyNumber) + (Utils.PaseInt(detail.okNumber) - detail.pingcangVol));
                    total.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenOld(total.totalHoldBuyAdvPriceAct.ToString(), total.dotLen);

                    //持仓均价

                    total.openPriceAct = (total.openPriceAct * Utils.PaseInt(total.totalHoldBuyNumber) + Utils.PaseDecimal(detail.okAdvPrice) * (Utils.PaseInt(detail.okNumber) - detail.pingcangVol)) / (Utils.PaseInt(total.totalHoldBuyNumber) + (Utils.PaseInt(detail.okNumber) - detail.pingcangVol));
                    total.openPrice = Utils.getFormatMoney_DotLenOld(total.openPriceAct.ToString(), total.dotLen);

                    // The count is updated last because both averages above must be weighted by
                    // the old count.
                    total.totalHoldBuyNumber = (Utils.PaseInt(total.totalHoldBuyNumber) + (Utils.PaseInt(detail.okNumber) - detail.pingcangVol)).ToString();
                }
                else
                {
                    // Mirrors the long branch for the short side, with the same order: both
                    // averages first, then the count.
                    total.totalHoldSaleAdvPriceAct = (total.totalHoldSaleAdvPriceAct * Utils.PaseInt(total.totalHoldSaleNumber) + Utils.PaseDecimal(detail.okAdvPrice) * (Utils.PaseInt(detail.okNumber) - detail.pingcangVol)) / (Utils.PaseInt(total.totalHoldSaleNumber) + (Utils.PaseInt(detail.okNumber) - detail.pingcangVol));
                    total.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenOld(total.totalHoldSaleAdvPriceAct.ToString(), total.dotLen);

                    //持仓均价

                    total.openPriceAct = (total.openPriceAct * Utils.PaseInt(total.totalHoldSaleNumber) + Utils.PaseDecimal(detail.okAdvPrice) * (Utils.PaseInt(detail.okNumber) - detail.pingcangVol)) / (Utils.PaseInt(total.totalHoldSaleNumber) + (Utils.PaseInt(detail.okNumber) - detail.pingcangVol));
                    total.openPrice = Utils.getFormatMoney_DotLenOld(total.openPriceAct.ToString(), total.dotLen);

                    total.totalHoldSaleNumber = (Utils.PaseInt(total.totalHoldSaleNumber) + (Utils.PaseInt(detail.okNumber) - detail.pingcangVol)).ToString();
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }

        }
    }
}
