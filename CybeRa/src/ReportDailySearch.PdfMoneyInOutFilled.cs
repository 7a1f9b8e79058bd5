/*
 * Writes two sections of a client statement into an Excel worksheet through Office Interop, and
 * exports a finished workbook to PDF. WriteMoneyInOutInfo lists the client's deposits and
 * withdrawals from ClientCashList, grouped by currency, with a net subtotal after each group.
 * WriteFilledInfo lists the client's fills on one exchange from SettleMatchList, contract by
 * contract. It labels each fill as an open or a close against a running position seeded from
 * SettleTyHoldList, and writes buy, sell and fee totals per contract. Both take the row to write
 * after and return the last row they touched, so calls can be chained down the sheet; any error
 * other than ZDException is wrapped in one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using CommonClassLib;
using CommonFunction;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// ReportDailySearch.xaml 的交互逻辑
    /// </summary>
    public partial class ReportDailySearch : System.Windows.Window
    {
        /// <summary>
        /// 将由指定路径保存的工作簿对象另存为 PDF 文件
        /// </summary>
        /// <param name="wBook">指定的工作簿对象</param>
        /// <param name="targetPath">指定的目标路径</param>
        /// <returns>是否保存成功</returns>
        public bool SaveAsToPDF(Excel.Workbook wBook, String targetPath)
        {
            // Errors are not rethrown: any exception is logged and the caller only sees false.
            try
            {
                // Arguments in Interop order: PDF type, output file, standard quality, include
                // document properties (true), ignore print areas (false), so the exported pages
                // follow any print areas defined on the sheets.
                wBook.ExportAsFixedFormat(Excel.XlFixedFormatType.xlTypePDF, targetPath, Excel.XlFixedFormatQuality.xlQualityStandard, true, false);
                return true;
            }
            catch (Exception ex)
            {
                logException(ex);
                return false;
            }
        }


        /// <summary>
        /// 出入金部分
        /// </summary>
        private int WriteMoneyInOutInfo(string clientNo, int currectRow,
            Excel.Worksheet wSheet)
        {
            // currectRow is the last row already used; every write is preceded by an increment, so
            // nothing is written on the row passed in.
            try
            {
                // With no cash records for the client the block is skipped and the row number
                // comes back unchanged.
                var docs = ClientCashList.Where(p => p.FClientNo == clientNo).ToList();
                if (docs.Count() > 0)
                {
                    // Sorting on the concatenated key makes records of one currency contiguous,
                    // which the group-break logic below relies on; within a currency the order
                    // follows the text of the key.
                    docs = docs.OrderBy(p => p.FCurrencyNo + p.FSerialID).ToList();
                    // An empty currencyNo means no group has started yet; totalValue is the net
                    // amount of the current currency group.
                    string currencyNo = "";
                    decimal totalValue = 0;
                    foreach (ClientCash x in docs)
                    {
                        // The first record only opens its group; no subtotal is due before it.
                        if (currencyNo == "")
                        {
                            currencyNo = x.FCurrencyNo;
                        }
                        else if (currencyNo != x.FCurrencyNo)
                        {
                            //统计数据
                            currectRow++;
                            // A currency change closes the previous group: its subtotal goes on
                            // the next row with the currency in C–E and the net amount in I–J with
                            // a dotted border.
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow),
                                ExcelFunction.getCellName("B", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                ExcelFunction.ALIGN_RIGHT, "小计 Total:", true);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", currectRow),
                                ExcelFunction.getCellName("E", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                ExcelFunction.ALIGN_CENTER, currencyNo, true);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", currectRow),
                                ExcelFunction.getCellName("J", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                ExcelFunction.ALIGN_RIGHT, totalValue, true, ExcelFunction.FORMAT_MONEY,
                                ExcelFunction.LINE_SOLID_DOTTED);
                            // The running total restarts for the new currency; it must be reset
                            // after the subtotal is written and before this record is added.
                            totalValue = 0;
                            currencyNo = x.FCurrencyNo;
                            // This extra increment, plus the one below, leaves one blank row
                            // between a subtotal and the first record of the next currency.
                            currectRow++;
                        }
                        // Each cash record takes one row: date as yyyyMMdd in A–B, currency in
                        // C–E, direction in F–H, amount in I–J, remark in K–O.
                        currectRow++;
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow),
                            ExcelFunction.getCellName("B", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                            ExcelFunction.ALIGN_CENTER, x.FDate.ToString("yyyyMMdd"), true);
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", currectRow),
                            ExcelFunction.getCellName("E", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                            ExcelFunction.ALIGN_CENTER, x.FCurrencyNo, true);
                        // Only FType "I" is shown as 入金; every other value is shown as 出金 and also
                        // counted as an outflow below.
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", currectRow),
                            ExcelFunction.getCellName("H", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                            ExcelFunction.ALIGN_CENTER, (x.FType.ToString() == "I" ? "入金" : "出金"), true);
                        // The subtotal is net: for example I 100 and then O 30 in one currency
                        // give a subtotal of 70.
                        if (x.FType.ToString() == "I")
                        {
                            totalValue += x.FMoney;
                        }
                        else
                        {
                            totalValue -= x.FMoney;
                        }
                        // The amount is written as stored, without a sign, so direction appears
                        // only in column F–H.
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", currectRow),
                            ExcelFunction.getCellName("J", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                            ExcelFunction.ALIGN_RIGHT, x.FMoney, true, ExcelFunction.FORMAT_MONEY);
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", currectRow),
                            ExcelFunction.getCellName("O", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                            ExcelFunction.ALIGN_RIGHT, x.FRemark, true);
                    }
                    //统计数据
                    currectRow++;
                    // The loop only writes a subtotal when the currency changes, so the last
                    // group's subtotal is written here. No blank row follows it.
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("B", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                        ExcelFunction.ALIGN_RIGHT, "小计 Total:", true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", currectRow),
                        ExcelFunction.getCellName("E", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                        ExcelFunction.ALIGN_CENTER, currencyNo, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", currectRow),
                        ExcelFunction.getCellName("J", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                        ExcelFunction.ALIGN_RIGHT, totalValue, true, ExcelFunction.FORMAT_MONEY,
                        ExcelFunction.LINE_SOLID_DOTTED);
                }
                // Returns the last row written (the final subtotal row), or the input row when the
                // client has no records.
                return currectRow;
            }
            catch (ZDException ex)
            {
                // Already-wrapped errors pass straight through, so they are not wrapped twice.
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other failure, such as an Interop error while writing cells, is wrapped in
                // ZDException for the caller.
                throw new ZDException(ex);
            }
        }

        /// <summary>
        /// Writes the exchange header and then, per contract, one row per fill plus a total row and
        /// a blank row; returns the last row used, or the input row if the client has no fills on
        /// this exchange.
        /// </summary>
        private int WriteFilledInfo(string clientNo, Exchange exchange, int currectRow, Worksheet wSheet)
        {
            try
            {
                // Where is deferred, so this filter runs again each time matches is enumerated: by
                // Count, by the contract list and by each per-contract query.
                var matches = SettleMatchList.Where(a => a.FClientNo == clientNo && a.FExchangeNo == exchange.FExchangeNo);

                // Without fills on this exchange nothing is written, not even the exchange header.
                if (matches.Count() > 0)
                {
                    //交易所
                    currectRow++;
                    // Header row: label in A–C and the exchange name alone in D.
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("C", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                        ExcelFunction.ALIGN_LEFT, "交易所（Market Exchange）:", true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", currectRow),
                        ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                        ExcelFunction.ALIGN_LEFT, exchange.FName, false);

                    //统计
                    int buyVol = 0;
                    // These accumulators are reset at the start of every contract, so the totals
                    // written are per contract, not per exchange.
                    int sellVol = 0;
                    decimal totalFee = 0;
                    decimal totalValue = 0;

                    //合同列表
                    var contracts =
                        matches.Select(c => new { c.FDate, c.FClientNo, c.FExchangeNo, c.FCommodityNo, c.FContractNo, c.FDeliveryPeriod })
                            .Distinct().OrderBy(p => p.FClientNo + p.FExchangeNo + p.FCommodityNo + p.FContractNo + p.FDeliveryPeriod);
                    //持仓量
                    string selfHoldDirect = "";
                    // Running position of the current contract: direction "B" or "S", or "" when
                    // flat, with a non-negative volume. It is updated fill by fill to decide open
                    // versus close.
                    int selfHoldVol = 0;

                    // Set when a closing fill is larger than the position it closes, so the fill
                    // is written over two rows; it is cleared after every fill.
                    bool isNeedMatch = false;
                    // Each distinct contract key gets its own block of fill rows and its own total
                    // row.
                    foreach (var hHold in contracts)
                    {
                        //加载对应合同下的平仓记录
                        var tmpMatches = (from m in matches
                                          where m.FClientNo == hHold.FClientNo && m.FExchangeNo == hHold.FExchangeNo && m.FCommodityNo == hHold.FCommodityNo && m.FContractNo == hHold.FContractNo && m.FDeliveryPeriod == hHold.FDeliveryPeriod
                                          select m).ToList();
                        buyVol = 0;
                        sellVol = 0;
                        totalFee = 0;
                        totalValue = 0;
                        // Fills are processed in ascending FMatchNo order; the open/close labels
                        // depend on this order because each fill changes the running position seen
                        // by the next.
                        tmpMatches.Sort(delegate(SettleMatch b, SettleMatch a)
                        {
                            return b.FMatchNo.CompareTo(a.FMatchNo);
                        });
                        //加载对应合同下的持仓记录
                        var holds = SettleTyHoldList.Where(
                            y =>
                            y.FClientNo == hHold.FClientNo && y.FExchangeNo == hHold.FExchangeNo &&
                            y.FCommodityNo == hHold.FCommodityNo && y.FContractNo == hHold.FContractNo &&
                            y.FDeliveryPeriod == hHold.FDeliveryPeriod).ToList();
                        // The starting position is the summed FholdVol of the contract's hold
                        // records, with the direction taken from the first record: FDirect "1" is
                        // B, anything else S. With no hold records the contract starts flat.
                        if (holds.Count() > 0)
                        {
                            selfHoldVol = holds.Sum(y => y.FholdVol);
                            selfHoldDirect = (holds[0].FDirect == "1" ? "B" : "S");
                        }
                        else
                        {
                            selfHoldVol = 0;
                            selfHoldDirect = "";
                        }

                        //遍历成交记录
                        foreach (SettleMatch tmpItem in tmpMatches)
                        {
                            // First row of the fill: match date in A–B, match number as formatted
                            // by GetMatchNo in C–D, and product name plus code in E–G.
                            currectRow++;
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow),
                                ExcelFunction.getCellName("B", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                ExcelFunction.ALIGN_CENTER, tmpItem.FMatchDate, true);

                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", currectRow),
                                ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                ExcelFunction.ALIGN_CENTER,
                                ExcelFunction.GetMatchNo(tmpItem.FMatchNo, tmpItem.FExchangeNo), true);

                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", currectRow),
                                ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                ExcelFunction.ALIGN_CENTER, tmpItem.FCodeNm + " " + tmpItem.FCodeNo, true);
                            // Only one tag is used, checked in this order: a fill with
                            // FIsCarryTrade "C" and FIsRiskOrder "R" is tagged "(CC)". With none
                            // of these values the tag is empty.
                            string critType = "";
                            if (tmpItem.FIsCarryTrade == "C")//套利换月
                            {
                                critType = "(CC)";
                            }
                            else if (tmpItem.FIsCarryTrade == "T")//套利跨品种
                            {
                                critType = "(CO)";
                            }
                            else if (tmpItem.FIsRiskOrder == "R")//风险平仓
                            {
                                critType = "(R)";
                            }
                            else if (tmpItem.FIsRiskOrder == "D")//交割平仓
                            {
                                critType = "(D)";
                            }
                            if (tmpItem.FDirect == selfHoldDirect || selfHoldDirect == "")//开仓
                            {
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow),
                                                ExcelFunction.getCellName("H", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                                ExcelFunction.ALIGN_CENTER, "O" + critType, false);
                                ExcelFunction.SetRangeValue(wSheet,
                                     ExcelFunction.getCellName((tmpItem.FDirect == "B" ? "I" : "J"), currectRow),
                                     ExcelFunction.getCellName((tmpItem.FDirect == "B" ? "I" : "J"), currectRow),
                                     ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT,
                                     tmpItem.FMatchVol, false, ExcelFunction.FORMAT_NUMBER);

                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow),
                                    ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                    ExcelFunction.ALIGN_RIGHT,
                                    tmpItem.FClientFee, true, ExcelFunction.FORMAT_MONEY);

                                // The open grows the position: for example, flat then buy 3 gives
                                // B 3; then buy 2 gives B 5.
                                selfHoldDirect = tmpItem.FDirect;
                                selfHoldVol += tmpItem.FMatchVol;
                            }
                            else//平仓
                            {
                                // A fill against the position is a close; the "C" label is written
                                // for it in every case.
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow),
                                                ExcelFunction.getCellName("H", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                                ExcelFunction.ALIGN_CENTER, "C" + critType, false);
                                // When the close is larger than the position, this row shows only
                                // the closed part, with the fee prorated. Example: position B 2,
                                // sell 5 with fee 10 gives volume 2 in J and fee 10*2/5 = 4.
                                if (selfHoldVol < tmpItem.FMatchVol)
                                {
                                    isNeedMatch = true;
                                    ExcelFunction.SetRangeValue(wSheet,
                                         ExcelFunction.getCellName((tmpItem.FDirect == "B" ? "I" : "J"), currectRow),
                                         ExcelFunction.getCellName((tmpItem.FDirect == "B" ? "I" : "J"), currectRow),
                                         ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT,
                                         selfHoldVol, false, ExcelFunction.FORMAT_NUMBER);

                                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow),
                                        ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                        ExcelFunction.ALIGN_RIGHT, tmpItem.FClientFee*selfHoldVol/tmpItem.FMatchVol, true,
                                        ExcelFunction.FORMAT_MONEY);
                                }
                                else
                                {

                                    // A close that fits inside the position is written with its
                                    // full volume and full fee.
                                    ExcelFunction.SetRangeValue(wSheet,
                                         ExcelFunction.getCellName((tmpItem.FDirect == "B" ? "I" : "J"), currectRow),
                                         ExcelFunction.getCellName((tmpItem.FDirect == "B" ? "I" : "J"), currectRow),
                                         ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT,
                                         tmpItem.FMatchVol, false, ExcelFunction.FORMAT_NUMBER);

                                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow),
                                        ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                        ExcelFunction.ALIGN_RIGHT, tmpItem.FClientFee, true,
                                        ExcelFunction.FORMAT_MONEY);
                                }
                            }
                            // Price goes in K–L with decimal places and tick formatting from
                            // getDotSize and getLowPick for the code; the currency goes in O.
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", currectRow),
                                ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                ExcelFunction.ALIGN_RIGHT,
                                tmpItem.FMatchPrice, getDotSize(tmpItem.FCodeNo), getLowPick(tmpItem.FCodeNo),
                                true,
                                ExcelFunction.FORMAT_DECIMAL);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("O", currectRow),
                                ExcelFunction.getCellName("O", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                ExcelFunction.ALIGN_CENTER,
                                tmpItem.FCurrencyNo, false);

                            //==平仓需要二次才有记录
                            if (isNeedMatch)
                            {
                                // Second row for an oversized close: the remainder is shown as an
                                // open. Continuing B 2 sell 5: volume 3 in J, fee 10*3/5 = 6. Its
                                // date cell also carries STime, cut to its first 8 characters.
                                currectRow++;
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow),
                                    ExcelFunction.getCellName("B", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                    ExcelFunction.ALIGN_CENTER,
                                    tmpItem.FMatchDate + " " + (tmpItem.STime != null
                                      ? (tmpItem.STime.Length > 8
                                          ? tmpItem.STime.Substring(0, 8)
                                          : tmpItem.STime)
                                      : tmpItem.STime), true);

                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", currectRow),
                                    ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                    ExcelFunction.ALIGN_CENTER,
                                    ExcelFunction.GetMatchNo(tmpItem.FMatchNo, tmpItem.FExchangeNo), true);

                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", currectRow),
                                    ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                    ExcelFunction.ALIGN_CENTER, tmpItem.FCodeNm + " " + tmpItem.FCodeNo, true);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow),
                                                ExcelFunction.getCellName("H", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                                ExcelFunction.ALIGN_CENTER, "O" + critType, false);
                                ExcelFunction.SetRangeValue(wSheet,
                                     ExcelFunction.getCellName((tmpItem.FDirect == "B" ? "I" : "J"), currectRow),
                                     ExcelFunction.getCellName((tmpItem.FDirect == "B" ? "I" : "J"), currectRow),
                                     ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT,
                                     tmpItem.FMatchVol - selfHoldVol, false, ExcelFunction.FORMAT_NUMBER);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", currectRow),
                                    ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                    ExcelFunction.ALIGN_RIGHT,
                                    tmpItem.FMatchPrice, getDotSize(tmpItem.FCodeNo), getLowPick(tmpItem.FCodeNo),
                                    true,
                                    ExcelFunction.FORMAT_DECIMAL);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow),
                                    ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                    ExcelFunction.ALIGN_RIGHT, tmpItem.FClientFee * (tmpItem.FMatchVol - selfHoldVol) / tmpItem.FMatchVol, true,
                                    ExcelFunction.FORMAT_MONEY);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("O", currectRow),
                                    ExcelFunction.getCellName("O", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                    ExcelFunction.ALIGN_CENTER,
                                    tmpItem.FCurrencyNo, false);
                            }
                            if (tmpItem.FDirect != selfHoldDirect && selfHoldDirect != "")
                            {
                                selfHoldVol -= tmpItem.FMatchVol;
                            }
                            // Clearing the flag here keeps one fill's split from carrying over to
                            // the next fill.
                            isNeedMatch = false;
                            //平仓量
                            if (selfHoldVol == 0)
                            {
                                selfHoldDirect = "";
                            }
                            else if (selfHoldVol < 0)
                            {
                                // A negative position means the close went past zero and the rest
                                // opened the other way: B 2 then sell 5 gives −3, stored as S 3,
                                // which matches the second row written above.
                                selfHoldVol = Math.Abs(selfHoldVol);
                                selfHoldDirect = tmpItem.FDirect;

                            }


                            // Totals count the whole FMatchVol and FClientFee of each fill, even
                            // when the fill was split over two rows.
                            if (tmpItem.FDirect == "B")
                            {
                                buyVol += tmpItem.FMatchVol;
                            }
                            else
                            {
                                sellVol += tmpItem.FMatchVol;
                            }
                            totalFee += tmpItem.FClientFee;
                            totalValue += tmpItem.FMatchPrice*tmpItem.FMatchVol;

                        }
                        // Contract total row: label in F–G, buy volume in I, sell volume in J and
                        // fee total in M–N, with dotted borders on the figures.
                        currectRow++;
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", currectRow),
                                ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                                ExcelFunction.ALIGN_RIGHT,
                                "合计 Total：", true);
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", currectRow),
                            ExcelFunction.getCellName("I", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                            ExcelFunction.ALIGN_RIGHT,
                            buyVol, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED);
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", currectRow),
                            ExcelFunction.getCellName("J", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                            ExcelFunction.ALIGN_RIGHT,
                            sellVol, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED);
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow),
                            ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE,
                            ExcelFunction.FORMAT_STRING,
                            totalFee, true, ExcelFunction.FORMAT_MONEY, ExcelFunction.LINE_SOLID_DOTTED);
                        // Leaves a blank row after each contract total; for the last contract this
                        // blank row is the row number returned.
                        currectRow++;
                    }
                }
                // Returns the last row used, so the next section starts below the trailing blank
                // row.
                return currectRow;
            }
            catch (ZDException ex)
            {
                // Already-wrapped errors are passed through unchanged.
                throw ex;
            }
            catch (Exception ex)
            {
                // Other failures during the writes are wrapped in ZDException, as in
                // WriteMoneyInOutInfo.
                throw new ZDException(ex);
            }
        }
    }
}
