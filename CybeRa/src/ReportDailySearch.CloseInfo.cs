/*
 * Writes the closed-position section of a daily statement into an Excel worksheet for one client
 * and one exchange, taking settled cover records from either the expired or the unexpired list.
 * Matching records are grouped by contract, and each record becomes a pair of rows: the opening
 * leg, then the covering leg. Each contract ends with a total row. The caller passes in the
 * current row cursor and gets the advanced cursor back, so sections written one after another
 * stack down the same sheet.
 */
using CommonClassLib;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CybeRa.common;
using System.Data;
using Microsoft.Win32;
using Microsoft.Office.Interop.Excel;

namespace CybeRa
{
    /// <summary>
    /// ReportDailySearch.xaml 的交互逻辑
    /// </summary>
    public partial class ReportDailySearch : System.Windows.Window
    {
        /// <summary>
        /// 写入平仓信息
        /// </summary>
        /// <param name="clientNo">账户ID</param>
        /// <param name="exChange">交易所</param>
        private int WriteCloseInfo(string clientNo, JiaoYiSuoInfo exChange, int currectRow, Worksheet wSheet, bool isUnExpiry = false)
        {
            try
            {
                // This is a deferred query, so it is evaluated again by Count, Select and each
                // Where below. isUnExpiry selects SettleUnExpiredCoverList instead of
                // SettleCoverList, and both are filtered on client number and exchange code.
                var  filterCoverList = isUnExpiry ? SettleUnExpiredCoverList.Where(p => (p.FClientNo == clientNo) && (p.FExchangeNo == exChange.code)) :
                                                    SettleCoverList.Where(p => (p.FClientNo == clientNo) && (p.FExchangeNo == exChange.code));

                // With no matching records nothing is written and the cursor comes back unchanged,
                // e.g. 10 in, 10 out.
                if (filterCoverList.Count() > 0)
                {
                    // Row numbers advance before each write, so the incoming currectRow counts as
                    // already used and the exchange header lands on the next row.
                    currectRow++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("C", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "交易所（Market Exchange）:", true, ExcelFunction.FORMAT_STRING);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, exChange.name, false, ExcelFunction.FORMAT_STRING);

                    // This yields one entry per distinct exchange/contract pair, ordered by the
                    // concatenated string. Every record here shares one exchange, so in effect
                    // this orders by contract number.
                    var contractList = filterCoverList.Select(c => new { exchangeNo = c.FExchangeNo, contractNo = c.FCodeNo }).Distinct().OrderBy(p => p.exchangeNo + p.contractNo);
                    long sumFBVol = 0, sumFSVol = 0;
                    decimal sumProfit = 0;

                    foreach (var contract in contractList)
                    {
                        // The totals are reset for each contract, so each total row covers only
                        // that contract's records.
                        sumFBVol = 0; sumFSVol = 0; sumProfit = 0;
                        var closeSGDetail = filterCoverList.Where(p => (p.FExchangeNo == contract.exchangeNo && p.FCodeNo == contract.contractNo)).ToList();
                        // Detail records are ordered by a single string built from exchange,
                        // contract, open date, open number, cover date and cover number, compared
                        // as strings.
                        closeSGDetail.Sort((a, b) => (a.FExchangeNo + a.FCodeNo + a.FOpenDate + a.FOpenNo + a.FCoverDate + a.FCoverNo).CompareTo(b.FExchangeNo + b.FCodeNo + b.FOpenDate + b.FOpenNo + b.FCoverDate + b.FCoverNo));
                        foreach (var m in closeSGDetail)
                        {
                            currectRow++;
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("A", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, m.FOpenDate.ToString("yyyyMMdd"), false, ExcelFunction.FORMAT_STRING);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, m.FCodeNm + " " + m.FCodeNo, true, ExcelFunction.FORMAT_STRING);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", currectRow), ExcelFunction.getCellName("F", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, ExcelFunction.GetMatchNo(m.FOpenNo, m.FExchangeNo), true, ExcelFunction.FORMAT_STRING);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow), ExcelFunction.getCellName("H", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, m.FOpenDirectDisplay == "B" ? m.FCoverVol.ToString("#,##0") : "", false, ExcelFunction.FORMAT_STRING);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", currectRow), ExcelFunction.getCellName("I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, m.FOpenDirectDisplay == "S" ? m.FCoverVol.ToString("#,##0") : "", false, ExcelFunction.FORMAT_STRING);
                            // The decimal places and the other formatting argument for the price
                            // are looked up per contract code through getDotSize and getLowPick.
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", currectRow), ExcelFunction.getCellName("K", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, m.FOpenPrice, getDotSize(m.FCodeNo), getLowPick(m.FCodeNo), true, ExcelFunction.FORMAT_DECIMAL);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("N", currectRow), ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, m.FCurrencyNo, false, ExcelFunction.FORMAT_STRING);

                            // The covering-leg row uses the same layout, but its date, match
                            // number, direction and price come from the cover side, and the
                            // realised profit fills L–M.
                            currectRow++;
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("A", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, m.FCoverDate.ToString("yyyyMMdd"), false, ExcelFunction.FORMAT_STRING);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, m.FCodeNm + " " + m.FCodeNo, true, ExcelFunction.FORMAT_STRING);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", currectRow), ExcelFunction.getCellName("F", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, ExcelFunction.GetMatchNo(m.FCoverNo, m.FExchangeNo), true, ExcelFunction.FORMAT_STRING);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow), ExcelFunction.getCellName("H", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, m.FCoverDirectDisplay == "B" ? m.FCoverVol.ToString("#,##0") : "", false, ExcelFunction.FORMAT_STRING);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", currectRow), ExcelFunction.getCellName("I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, m.FCoverDirectDisplay == "S" ? m.FCoverVol.ToString("#,##0") : "", false, ExcelFunction.FORMAT_STRING);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", currectRow), ExcelFunction.getCellName("K", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, m.FCoverPrice, getDotSize(m.FCodeNo), getLowPick(m.FCodeNo), true, ExcelFunction.FORMAT_DECIMAL);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("L", currectRow), ExcelFunction.getCellName("M", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, m.FCoverProfit, true, ExcelFunction.FORMAT_MONEY);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("N", currectRow), ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, m.FCurrencyNo, false, ExcelFunction.FORMAT_STRING);
                            sumFBVol += m.FCoverVol;
                            sumFSVol += m.FCoverVol;
                            sumProfit += m.FCoverProfit;
                        }
                        // Each contract's total row sits directly under its last covering row, and
                        // the summed cells get a dotted-line border style.
                        currectRow++;
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "合计 Total:", true, ExcelFunction.FORMAT_STRING);
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow), ExcelFunction.getCellName("H", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, sumFBVol, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED);
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", currectRow), ExcelFunction.getCellName("I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, sumFSVol, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED);
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("L", currectRow), ExcelFunction.getCellName("M", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, sumProfit, true, ExcelFunction.FORMAT_MONEY, ExcelFunction.LINE_SOLID_DOTTED);
                        // This extra increment leaves one blank row between contracts, because the
                        // next contract's first write increments again. For example, with 10 in:
                        // the header goes on 11, one record on 12 and 13, the total on 14, and the
                        // method returns 15.
                        currectRow++;
                    }
                }
            }
            catch (ZDException ex)
            {
                // A ZDException passes through as is, and any other exception is wrapped in one,
                // so failures from this method surface as ZDException.
                throw ex;
            }
            catch (Exception exc)
            {
                throw new ZDException(exc);
            }
            // The returned value is the last row this method accounted for, which the caller can
            // use as the starting cursor for the next section.
            return currectRow;
        }
    }
}
