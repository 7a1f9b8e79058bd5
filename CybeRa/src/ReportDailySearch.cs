/*
 * Writes one exchange's part of a client's daily report into an Excel worksheet, listing the day's
 * fills and the successful deliveries for each contract and delivery period. Fills come from
 * SettleMatchList and deliveries from SettleDeliveryList. Their keys are merged into one sorted
 * index, and each index entry produces fill rows, delivery rows and a totals row. Each fill is
 * marked as opening or closing against a running position that starts from SettleTyHoldList. A
 * closing fill larger than the position held is split into a closing row and an opening row. The
 * row counter is passed in and returned so the caller can keep writing below, and buy and sell
 * volumes come back through out parameters.
 */
using CommonClassLib;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// ReportDailySearch.xaml 的交互逻辑
    /// </summary>
    public partial class ReportDailySearch : Window
    {
        /// <summary>
        /// currectRow is the last row already used, and writing starts on the row after it. The
        /// return value is the new last row, including one blank row after each contract. totalBuy
        /// and totalSell receive this exchange's buy and sell volumes summed over every contract,
        /// delivery volumes included.
        /// </summary>
        private int WriteFilledInfoP(string clientNo, JiaoYiSuoInfo exchange, int currectRow, Microsoft.Office.Interop.Excel.Worksheet wSheet, out int totalBuy, out int totalSell)
        {
            try
            {
                // FindAll returns a new list, so the Remove calls further down shrink only this
                // working list and leave SettleMatchList itself untouched.
                List<SettleMatch> lstMatch = SettleMatchList.FindAll(s => s.FClientNo == clientNo && s.FExchangeNo == exchange.code);//当前交易所成交单列表

                // Only deliveries whose FIsFailed is "A" are reported. This is also a new working
                // list that is emptied as its rows are written.
                List<SettleDelivery> lstDelivery = SettleDeliveryList.FindAll(s => s.FClientNo == clientNo && s.FExchangeNo == exchange.code && s.FIsFailed == "A");//当前交易所交割单列表
                // Both out parameters are set before any other work, so the path with no data
                // still returns zeros for them.
                totalBuy = 0;//当日总买入数量
                totalSell = 0;//当日总卖出数量

                // With no fills and no deliveries for this exchange, nothing is written, not even
                // the header, and currectRow comes back unchanged.
                if (lstMatch.Count > 0 || lstDelivery.Count > 0)
                {
                    currectRow++;
                    //交易所
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("C", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "交易所（Market Exchange）:", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, exchange.name, false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);

                    // Although these accumulators are declared once per exchange, they are reset
                    // for every contract inside the loop, so each totals row shows only its own
                    // contract.
                    int subBuy = 0;//当前交易所买入数量
                    int subSell = 0;//当前交易所卖出数量
                    decimal totalFee = 0;//当前交易所手续费
                    decimal totalymoney = 0;//当前交易所成交金额
                    decimal total = 0;//当前交易所当日平盈
                    // Each index key holds client, exchange, commodity, contract, delivery period,
                    // commodity type and direction, but not volume or match number. Many fills can
                    // share one key, and each key only stands for a contract group.
                    List<FilledDetailInfo> allMatchs = new List<FilledDetailInfo>();//作为匹配索引
                    foreach (SettleMatch settleMatch in lstMatch)
                    {
                        FilledDetailInfo filledMatch = new FilledDetailInfo() { FClientNo = settleMatch.FClientNo, FExchangeNo = settleMatch.FExchangeNo, FCommodityNo = settleMatch.FCommodityNo, FContractNo = settleMatch.FContractNo, FDeliveryPeriod = settleMatch.FDeliveryPeriod, FCommodityType = settleMatch.FCommodityType, FDirect = settleMatch.FDirect };
                        allMatchs.Add(filledMatch);
                    }

                    List<FilledDetailInfo> allDeliverys = new List<FilledDetailInfo>();//作为匹配索引
                    foreach (SettleDelivery settleDelivery in lstDelivery)
                    {
                        // The delivery period is a date here and is formatted as yyyyMMdd so it
                        // can be compared with the string period carried by fill keys.
                        FilledDetailInfo filledDelivery = new FilledDetailInfo() { FClientNo = settleDelivery.FClientNo, FExchangeNo = settleDelivery.FExchangeNo, FCommodityNo = settleDelivery.FCommodityNo, FContractNo = settleDelivery.FContractNo,
                            FDeliveryPeriod = settleDelivery.FDeliveryPeriod.ToString("yyyyMMdd"), FCommodityType = settleDelivery.FCommodityType, FDirect = settleDelivery.FDirect };
                        // Contains relies on FilledDetailInfo's own equality. A delivery key is
                        // left out only when that equality finds an existing entry.
                        if (!allMatchs.Contains(filledDelivery))
                        {
                            allMatchs.Add(filledDelivery);
                        }
                    }

                    // lastFDirect is the side of the running position: "B", "S", or empty when the
                    // position is flat.
                    string lastFDirect = "";//记录上一次交易的方向
                    // prePlanVol is the volume held on the lastFDirect side. It is seeded per
                    // contract from SettleTyHoldList and changed by each fill.
                    int prePlanVol=0;//更正后的持仓头寸
                    // isHasZS is set only while the current closing fill is larger than the
                    // position, and it asks for a second row holding the excess.
                    bool isHasZS = false;//当前是否被通知改正交易方向
                    // Sorting by the concatenated key brings the same contract and delivery period
                    // together. The index can still hold the same contract once per direction, and
                    // once more for deliveries. Every matching fill is removed from lstMatch the
                    // first time the contract is written, so a later entry for that contract finds
                    // no fills and is skipped at the Count == 0 check unless deliveries remain for
                    // it.
                    IOrderedEnumerable<FilledDetailInfo> orderedMatchs = allMatchs.OrderBy(p => p.FClientNo+p.FExchangeNo+p.FCommodityNo+p.FContractNo+p.FDeliveryPeriod);
                    foreach (FilledDetailInfo currentMatch in orderedMatchs)
                    {
                        // The fills are taken from lstMatch, not from SettleMatchList, so fills
                        // already written for an earlier entry of the same contract are not found
                        // again.
                        List<SettleMatch> subMatchs = (from f in lstMatch where (f.FClientNo == currentMatch.FClientNo && f.FExchangeNo == currentMatch.FExchangeNo && f.FCommodityNo == currentMatch.FCommodityNo && f.FContractNo == currentMatch.FContractNo && f.FDeliveryPeriod == currentMatch.FDeliveryPeriod) select f).ToList();
                        // An entry is skipped only when neither fills nor deliveries are left for
                        // its contract and period.
                        if (subMatchs.Count == 0 && !lstDelivery.Exists(f => f.FClientNo == currentMatch.FClientNo && f.FExchangeNo == currentMatch.FExchangeNo && f.FCommodityNo == currentMatch.FCommodityNo && f.FContractNo == currentMatch.FContractNo && f.FDeliveryPeriod.ToString("yyyyMMdd") == currentMatch.FDeliveryPeriod))
                        {
                            continue;
                        }
                        subBuy = 0;
                        subSell = 0;
                        totalFee = 0;
                        totalymoney = 0;
                        total = 0;

                        // The first lambda parameter is b, so b.CompareTo(a) sorts in ascending
                        // order. The key is the string made by joining FDate and FMatchNo.
                        subMatchs.Sort((b, a) => {
                            return (b.FDate + b.FMatchNo).CompareTo(a.FDate + a.FMatchNo);
                        });//上升排序a,b对应的可以反转调换
                        // Holdings are matched on the clientNo parameter plus the entry's
                        // exchange, commodity, contract and delivery period.
                        List<SettleTyHold> tyHold = (from y in SettleTyHoldList where y.FClientNo == clientNo && y.FExchangeNo == currentMatch.FExchangeNo && y.FCommodityNo == currentMatch.FCommodityNo && y.FContractNo == currentMatch.FContractNo && y.FDeliveryPeriod ==currentMatch.FDeliveryPeriod select y).ToList();
                        // The starting holding for the contract comes from SettleTyHoldList. The
                        // volumes of all its rows are summed, and the direction is taken from the
                        // first row only, with "1" mapped to "B". With no holding rows, the
                        // contract starts at zero with no direction.
                        if (tyHold.Count() > 0)
                        {
                            prePlanVol = tyHold.Sum(y => y.FholdVol);
                            lastFDirect =tyHold[0].FDirect == "1" ? "B" : "S";//声明最后一笔交易对应的方向，如果当前交易与其不一致且显示交易数量超过申明超过，则对相右不显示，
                        }
                        else
                        {
                            prePlanVol = 0;
                            lastFDirect = "";
                        }
                        #region 化分成交子记录
                        
                        // Each fill writes one row. A closing fill that is larger than the
                        // position writes two.
                        foreach (SettleMatch subMatch in subMatchs)
                        {
                            currectRow++;
                            //日期
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("B", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, subMatch.FMatchDate, true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                            //成交序号
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", currectRow), ExcelFunction.getCellName("C", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, ExcelFunction.GetMatchNo(subMatch.FMatchNo, subMatch.FExchangeNo), false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                            //合约
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", currectRow), ExcelFunction.getCellName("F", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, subMatch.FCodeNm + " " + subMatch.FCodeNo, true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                            //备注
                            string remarkMatch = "";
                            // Both "C" and "T" give "(C)". The carry-trade flag is checked before
                            // the risk flag, so a fill with both shows only the carry marker.
                            if (subMatch.FIsCarryTrade == "C") remarkMatch = "(C)";
                            else if (subMatch.FIsCarryTrade == "T") remarkMatch = "(C)";
                            else if (subMatch.FIsRiskOrder == "R") remarkMatch = "(R)";
                            else if (subMatch.FIsRiskOrder == "D") remarkMatch = "(D)";
                            // FEtsDis is put in front of the marker. The whole string is then
                            // placed after the "O" or "C" letter in column G.
                            remarkMatch = subMatch.FEtsDis + remarkMatch;
                            if (subMatch.FDirect == lastFDirect || lastFDirect == "")
                            {
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "O" + remarkMatch, false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName(subMatch.FDirect == "B" ? "H" : "I", currectRow), ExcelFunction.getCellName(subMatch.FDirect == "B" ? "H" : "I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subMatch.FMatchVol, false, ExcelFunction.FORMAT_NUMBER, 0, 0, 0, 0, false, 0, false);
                                //客户手续费
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow), ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subMatch.FClientFee, true, ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                                // Setting lastFDirect to the fill's side here also makes the check
                                // further down false. As a result, opening volume is only added to
                                // prePlanVol and never taken away.
                                lastFDirect = subMatch.FDirect;
                                prePlanVol +=subMatch.FMatchVol;
                                // For options, the premium in K:L is FMatchTotal, shown as
                                // negative for buys and positive for sells.
                                if (subMatch.FCommodityType == "O")
                                {
                                    //权利金
                                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", currectRow), ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subMatch.FDirect == "B" ? -1 * subMatch.FMatchTotal : subMatch.FMatchTotal, true, ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                                }
                            }
                            else
                            {
                                //用于标记与当前交易不一致且成交头寸不满足时，需求显示的持仓头始
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "C" + remarkMatch, false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                // This is a closing fill that exceeds the held volume. Example:
                                // holding 3 long and selling 5 with a fee of 10 writes a closing
                                // row of 3 with a fee of 10*3/5 = 6. A second row then shows 2
                                // with a fee of 4.
                                if (prePlanVol < subMatch.FMatchVol)
                                {
                                    // isHasZS is raised here so that, after the shared price and
                                    // currency cells are written, a second row carries the part of
                                    // the fill that opens a new position.
                                    isHasZS = true;
                                    // Only the held volume is shown as closed. The fee is split in
                                    // proportion to the share of the fill volume that is closed.
                                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName(subMatch.FDirect == "B" ? "H" : "I", currectRow), ExcelFunction.getCellName(subMatch.FDirect == "B" ? "H" : "I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, prePlanVol, false, ExcelFunction.FORMAT_NUMBER, 0, 0, 0, 0, false, 0, false);
                                    //客户手续费
                                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow), ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subMatch.FClientFee * prePlanVol / subMatch.FMatchVol, true, ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                                    // The option premium is recomputed as price times FProductDot
                                    // times the closed volume, because FMatchTotal covers the
                                    // whole fill.
                                    if (subMatch.FCommodityType == "O")
                                    {
                                        //权利金
                                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", currectRow), ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subMatch.FDirect == "B" ? -1 * subMatch.FMatchPrice * subMatch.FProductDot *prePlanVol : subMatch.FMatchPrice * subMatch.FProductDot * prePlanVol, true, ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                                    }
                                }
                                else
                                {
                                    // The fill fits inside the position, so the whole volume, fee
                                    // and premium appear on one closing row.
                                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName(subMatch.FDirect == "B" ? "H" : "I", currectRow), ExcelFunction.getCellName(subMatch.FDirect == "B" ? "H" : "I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subMatch.FMatchVol, false, ExcelFunction.FORMAT_NUMBER, 0, 0, 0, 0, false, 0, false);
                                    //客户手续费
                                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow), ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subMatch.FClientFee, true, ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                                    if (subMatch.FCommodityType == "O")
                                    {
                                        //权利金
                                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", currectRow), ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subMatch.FDirect == "B" ? -1 * subMatch.FMatchTotal : subMatch.FMatchTotal, true, ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                                    }
                                }
                            }
                            //成交价格
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", currectRow), ExcelFunction.getCellName("J", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subMatch.FMatchPrice, getDotSize(subMatch.FCodeNo), getLowPick(subMatch.FCodeNo), false, ExcelFunction.FORMAT_DECIMAL, 0, 0, 0, 0, false, 0, false);
                            //币种
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("O", currectRow), ExcelFunction.getCellName("O", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, subMatch.FCurrencyNo, false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                            // The extra row is written right below the closing row. Its date also
                            // carries STime, cut to its first 8 characters when longer, with a
                            // null check before Substring.
                            if (isHasZS)
                            {
                                currectRow++;
                                //日期
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("B", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, subMatch.FMatchDate + " " + (subMatch.STime != null ? (subMatch.STime.Length > 8 ? subMatch.STime.Substring(0,8) : subMatch.STime) : subMatch.STime), true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                //成交序号
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", currectRow), ExcelFunction.getCellName("C", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, ExcelFunction.GetMatchNo(subMatch.FMatchNo, subMatch.FExchangeNo), true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                //合约
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", currectRow), ExcelFunction.getCellName("F", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, subMatch.FCodeNm + " " + subMatch.FCodeNo, true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                // The excess part is marked "O" because it opens a position on the
                                // fill's own side.
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "O" + remarkMatch, false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                // The excess equals FMatchVol minus prePlanVol. prePlanVol still
                                // holds the position from before this fill, because the
                                // subtraction is done only after this block.
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName(subMatch.FDirect == "B" ? "H" : "I", currectRow), ExcelFunction.getCellName(subMatch.FDirect == "B" ? "H" : "I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subMatch.FMatchVol - prePlanVol, false, ExcelFunction.FORMAT_NUMBER, 0, 0, 0, 0, false, 0, false);
                                //成交价格
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", currectRow), ExcelFunction.getCellName("J", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subMatch.FMatchPrice, getDotSize(subMatch.FCodeNo), getLowPick(subMatch.FCodeNo), false, ExcelFunction.FORMAT_DECIMAL, 0, 0, 0, 0, false, 0, false);
                                //客户手续费
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow), ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subMatch.FClientFee * (subMatch.FMatchVol - prePlanVol) / subMatch.FMatchVol, true, ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                                //币种
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("O", currectRow), ExcelFunction.getCellName("O", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, subMatch.FCurrencyNo, false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                // The premium for the excess uses the same price times FProductDot
                                // formula, applied to the excess volume.
                                if (subMatch.FCommodityType == "O")
                                {
                                    //权利金
                                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("L", currectRow), ExcelFunction.getCellName("K", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subMatch.FDirect == "B" ? -1 * subMatch.FMatchPrice * subMatch.FProductDot * (subMatch.FMatchVol - prePlanVol) : subMatch.FMatchPrice * subMatch.FProductDot * (subMatch.FMatchVol - prePlanVol), true, ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                                }
                            }

                            // A closing fill reduces the position. This must come after the split
                            // row, which needs the old prePlanVol.
                            if (subMatch.FDirect != lastFDirect && lastFDirect != "")
                            {
                                prePlanVol -= subMatch.FMatchVol;
                            }
                            // The flag is cleared for every fill, so the next fill is split only
                            // if it also exceeds the position.
                            isHasZS = false;
                            // A flat position clears the side, so the next fill counts as opening
                            // whatever its direction.
                            if (prePlanVol == 0)
                            {
                                lastFDirect = "";
                            }
                            else if (prePlanVol < 0)
                            {
                                // A negative value means the fill reversed the position. In the
                                // example above, 3 - 5 = -2 becomes 2 held on the sell side, which
                                // matches the opening row just written.
                                prePlanVol = Math.Abs(prePlanVol);
                                lastFDirect = subMatch.FDirect;
                            }
                            // The contract totals use the full fill volume whether or not the fill
                            // was split. Any direction other than "B" is counted as a sell.
                            if (subMatch.FDirect == "B")
                            {
                                subBuy += subMatch.FMatchVol;
                            }
                            else
                            {
                                subSell += subMatch.FMatchVol;
                            }
                            // The full fee is added even when the rows showed it split in two
                            // parts.
                            totalFee += subMatch.FClientFee;
                            totalymoney += subMatch.FMatchPrice * subMatch.FMatchVol;
                            // The net option premium subtracts FMatchTotal for buys and adds it
                            // for sells. It is shown in the totals row only for options.
                            if (subMatch.FCommodityType == "O") {
                                if (subMatch.FDirect == "B") {
                                    total -= subMatch.FMatchTotal;
                                } else {
                                    total += subMatch.FMatchTotal;
                                }
                            }
                            // The fill is removed from lstMatch, not from subMatchs, which is the
                            // list being iterated, so the loop is not disturbed.
                            lstMatch.Remove(subMatch);
                        }
                        #endregion

                        #region 化分交割子记录
                        // Deliveries are matched on their formatted delivery period and taken from
                        // lstDelivery, which loses each delivery once it has been written.
                        List<SettleDelivery> subDeliverys = (from f in lstDelivery where (f.FClientNo == currentMatch.FClientNo && f.FExchangeNo == currentMatch.FExchangeNo && f.FCommodityNo == currentMatch.FCommodityNo && f.FContractNo == currentMatch.FContractNo && f.FDeliveryPeriod.ToString("yyyyMMdd") == currentMatch.FDeliveryPeriod) select f).ToList();
                        // Deliveries are sorted in ascending string order of the yyyyMMdd date
                        // joined with FHoldNo, using the same b-then-a pattern as the fills.
                        subDeliverys.Sort((b, a) => {
                            return (b.FDate.ToString("yyyyMMdd") + b.FHoldNo).CompareTo(a.FDate.ToString("yyyyMMdd") + a.FHoldNo);
                        });//上升排序a,b对应的可以反转调换
                        foreach (SettleDelivery subDelivery in subDeliverys)
                        {
                            // Delivery rows show the open date with a fixed time text, the hold
                            // number, and the marker "CS". They do not change prePlanVol or
                            // lastFDirect, so they play no part in the open or close logic.
                            currectRow++;
                            //开仓日期
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("B", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, subDelivery.FOpenDate.ToString("yyyyMMdd") + " XX:XX:XX", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                            //成交序号
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", currectRow), ExcelFunction.getCellName("C", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, ExcelFunction.GetMatchNo(subDelivery.FHoldNo, subDelivery.FExchangeNo), true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                            //合约名称
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", currectRow), ExcelFunction.getCellName("F", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, subDelivery.FCodeNm + " " + subDelivery.FCodeNo, true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                            //备注
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "CS", false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                            //买卖方向
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName(subDelivery.FDirect == "1" ? "H" : "I", currectRow), ExcelFunction.getCellName(subDelivery.FDirect == "1" ? "H" : "I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subDelivery.FHoldVol, false, ExcelFunction.FORMAT_NUMBER, 0, 0, 0, 0, false, 0, false);
                            //成交价格
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", currectRow), ExcelFunction.getCellName("J", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subDelivery.FHoldPrice, getDotSize(subDelivery.FCodeNo), getLowPick(subDelivery.FCodeNo), false, ExcelFunction.FORMAT_DECIMAL, 0, 0, 0, 0, false, 0, false);
                            //客户手续费
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow), ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subDelivery.FFee, true, ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                            //币种
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("O", currectRow), ExcelFunction.getCellName("O", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, subDelivery.FCurrencyNo, false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                            // A delivery direction of "1" counts as a buy. This is the same code
                            // that the holding lookup maps to "B".
                            if (subDelivery.FDirect == "1")
                            {
                                subBuy += subDelivery.FHoldVol;
                            }
                            else
                            {
                                subSell += subDelivery.FHoldVol;
                            }
                            // The delivery fee and volume are added to the same per-contract
                            // totals as the fills.
                            totalFee += subDelivery.FFee;
                            totalymoney += subDelivery.FHoldPrice * subDelivery.FHoldVol;
                            // The delivery is removed so that a later index entry for the same
                            // contract does not write it a second time.
                            lstDelivery.Remove(subDelivery);
                        }
                        #endregion

                        // The totals row goes directly below the last fill or delivery row of the
                        // contract.
                        currectRow++;
                        //此交易所单个合约的合计买卖数量
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "合计 Total：", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                        // The buy and sell sums are written with the dotted line style, which sets
                        // them apart from the detail rows above.
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow), ExcelFunction.getCellName("H", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subBuy, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED, 0, 0, 0, false, 0, false);
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", currectRow), ExcelFunction.getCellName("I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, subSell, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED, 0, 0, 0, false, 0, false);
                        // The premium total is shown when the index entry's commodity type is "O".
                        // That entry may come from either a fill or a delivery.
                        if (currentMatch.FCommodityType == "O")
                        {
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", currectRow), ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, total, true, ExcelFunction.FORMAT_MONEY, ExcelFunction.LINE_SOLID_DOTTED, 0, 0, 0, false, 0, false);
                        }
                        // The fee total covers both fill fees and delivery fees for the contract.
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow), ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.FORMAT_STRING, totalFee, true, ExcelFunction.FORMAT_MONEY, ExcelFunction.LINE_SOLID_DOTTED, 0, 0, 0, false, 0, false);
                        // This second increment leaves one empty row after each contract, and that
                        // row is included in the value returned.
                        currectRow++;
                        // The out totals add up each contract's volumes, so after the loop they
                        // cover every contract written for this exchange.
                        totalBuy = totalBuy + subBuy;
                        totalSell = totalSell + subSell;
                    }//for match code
                }
                // The result is the last row used. It is the input unchanged when there was
                // nothing to write.
                return currectRow;
            }
            catch (CommonClassLib.ZDException ext)
            {
                // A ZDException is passed on without wrapping, so callers see it as thrown.
                throw ext;
            }
            catch (Exception ex)
            {
                // Any other exception is wrapped in ZDException, so callers only need to handle
                // one exception type.
                throw new ZDException(ex);
            }
        }
    }
}
