/*
 * Writes the closed-position section of a client's daily report into an Excel worksheet for one
 * exchange, working from the SettleCoverList records. WriteCloseInfoP is given the row where
 * writing begins and returns the row where it stops, so the caller can chain it with other report
 * sections. For each distinct contract it writes an opening row and a closing row per record, then
 * a total row with volume and profit sums. Rows are written only through
 * ExcelFunction.SetRangeValue, and cell addresses are built with ExcelFunction.getCellName.
 */
namespace CybeRa
{
    using CommonClassLib;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using CybeRa.common;
    using Window = System.Windows.Window;

    /// <summary>
    /// 每日成交查询
    /// </summary>
    public partial class ReportDailySearch : Window
    {
        #region 打印每日中的已平仓的具体业务
        /// <summary>
        /// 打印每日中的已平仓的具体业务
        /// </summary>
        /// <returns></returns>
        private int WriteCloseInfoP(string clientNo, JiaoYiSuoInfo exChange, int currectRow, Microsoft.Office.Interop.Excel.Worksheet wSheet)
        {
            // Any ZDException thrown inside is rethrown, and any other exception is wrapped in a
            // new ZDException, so callers only have to catch that one type.
            try
            {
                // The query is deferred, so the Count below and each per-contract Where read
                // SettleCoverList again; records must match both the client number and the
                // exchange's code.
                var filterFliter = from p in SettleCoverList
                                   where p.FClientNo == clientNo
                                         && p.FExchangeNo == exChange.code
                                   select p;
                // When nothing matches, no row is written and the input row is returned unchanged,
                // so an exchange with no closed positions adds nothing to the sheet.
                if (filterFliter.Count() > 0)
                {
                    //打印交易所名称
                    currectRow++;
                    // The exchange header goes one row below the incoming row: the label fills A
                    // to C and the exchange name goes in D.
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("C", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "交易所（Market Exchange）:", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, exChange.name, false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                    // Builds one key per record from exchange number and contract code, so that
                    // each contract is later written as its own group.
                    var codeAssembly = from c in filterFliter
                                       select new { exchangeNo = c.FExchangeNo, contractNo = c.FCodeNo };
                    // Distinct on anonymous types compares property values, so records of the same
                    // contract give a single key. Five records across two contracts leave two
                    // keys.
                    codeAssembly = codeAssembly.Distinct();
                    // Sorts the groups by the concatenated string of exchange number and contract
                    // code, which sets the order of contract blocks on the sheet.
                    codeAssembly = codeAssembly.OrderBy(p => p.exchangeNo + p.contractNo);
                    // Declared outside the loop but reset for every contract, so each total row
                    // covers only its own contract.
                    long openTotalVol = 0, closeTotalVol = 0;
                    decimal closeTotalProfit = 0;
                    foreach (var item in codeAssembly)
                    {
                        #region 打印统计信息
                        openTotalVol = 0;
                        closeTotalVol = 0;
                        closeTotalProfit = 0;
                        // ToList is needed here because List.Sort below sorts in place.
                        var filterDataList = filterFliter.Where(p => p.FExchangeNo == item.exchangeNo
                                                                     && p.FCodeNo == item.contractNo).ToList();
                        // Sorts ascending by a string comparison of the concatenated exchange,
                        // code, open date, open number, cover date and cover number. Records with
                        // the same open are therefore kept together, ordered by their cover.
                        filterDataList.Sort(delegate(SettleCover b, SettleCover a)
                        {
                            return (b.FExchangeNo + b.FCodeNo + b.FOpenDate + b.FOpenNo + b.FCoverDate + b.FCoverNo)
                                .CompareTo(a.FExchangeNo + a.FCodeNo + a.FOpenDate + a.FOpenNo + a.FCoverDate + a.FCoverNo);
                        });

                        // Each record takes two rows: the row is advanced once here for the
                        // opening row and once more before the closing row.
                        foreach (var cover in filterDataList)
                        {
                            //打印开仓单
                            currectRow++;

                            // Records whose FCommodityType is "O" follow this branch. All other
                            // records use the else branch, which writes the same two rows but
                            // totals and prints profit in a different way.
                            if (cover.FCommodityType == "O")
                            {
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("A", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, cover.FOpenDate.ToString("yyyyMMdd"), false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, cover.FCodeNm + " " + cover.FCodeNo, true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", currectRow), ExcelFunction.getCellName("E", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, ExcelFunction.GetMatchNo(cover.FOpenNo, cover.FExchangeNo), true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                // A volume goes in F when the direction shown is "B" and in G when
                                // it is "S", so exactly one of the two cells holds a number for
                                // each known direction.
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", currectRow), ExcelFunction.getCellName("F", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FOpenDirectDisplay == "B" ? cover.FCoverVol.ToString("#,##0") : "", false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FOpenDirectDisplay == "S" ? cover.FCoverVol.ToString("#,##0") : "", false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                // The price spans H to I, formatted as a decimal using getDotSize
                                // and getLowPick for the contract code.
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow), ExcelFunction.getCellName("I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FOpenPrice, getDotSize(cover.FCodeNo), getLowPick(cover.FCodeNo), true, ExcelFunction.FORMAT_DECIMAL, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("L", currectRow), ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, cover.FCurrencyNo, false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);

                                // In this branch the opening volume goes to the F total when its
                                // direction is "B" and to the G total otherwise.
                                if (cover.FOpenDirectDisplay == "B")
                                {
                                    openTotalVol += cover.FCoverVol;
                                }
                                else
                                {
                                    closeTotalVol += cover.FCoverVol;
                                }

                                //打印平仓单
                                currectRow++;

                                // The closing row uses the cover date, cover number and cover
                                // price in the same columns as the opening row above it, so the
                                // two rows read as a pair.
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("A", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, cover.FCoverDate.ToString("yyyyMMdd"), false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, cover.FCodeNm + " " + cover.FCodeNo, true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", currectRow), ExcelFunction.getCellName("E", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, ExcelFunction.GetMatchNo(cover.FCoverNo, cover.FExchangeNo), true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", currectRow), ExcelFunction.getCellName("F", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FCoverDirectDisplay == "B" ? cover.FCoverVol.ToString("#,##0") : "", false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FCoverDirectDisplay == "S" ? cover.FCoverVol.ToString("#,##0") : "", false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow), ExcelFunction.getCellName("I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FCoverPrice, getDotSize(cover.FCodeNo), getLowPick(cover.FCodeNo), true, ExcelFunction.FORMAT_DECIMAL, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("L", currectRow), ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, cover.FCurrencyNo, false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);

                                // The closing volume is added by its own direction. For example,
                                // opening "B" with 3 lots and closing "S" with 3 lots adds 3 to
                                // the F total and 3 to the G total.
                                if (cover.FCoverDirectDisplay == "B")
                                {
                                    openTotalVol += cover.FCoverVol;
                                }
                                else
                                {
                                    closeTotalVol += cover.FCoverVol;
                                }

                                // In this branch J to K is left empty when the profit is exactly
                                // zero. The else branch writes the profit cell even when it is
                                // zero.
                                if (cover.FCoverProfit != decimal.Zero)
                                {//平仓盈亏
                                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", currectRow), ExcelFunction.getCellName("K", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FCoverProfit, true, ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                                }

                                // Zero profits are still added to the sum, which makes no
                                // difference to the total.
                                closeTotalProfit += cover.FCoverProfit;
                            }
                            else
                            {
                                // The opening row for records other than "O" uses the same columns
                                // and values as in the first branch.
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("A", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, cover.FOpenDate.ToString("yyyyMMdd"), false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, cover.FCodeNm + " " + cover.FCodeNo, true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", currectRow), ExcelFunction.getCellName("E", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, ExcelFunction.GetMatchNo(cover.FOpenNo, cover.FExchangeNo), true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", currectRow), ExcelFunction.getCellName("F", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FOpenDirectDisplay == "B" ? cover.FCoverVol.ToString("#,##0") : "", false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FOpenDirectDisplay == "S" ? cover.FCoverVol.ToString("#,##0") : "", false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow), ExcelFunction.getCellName("I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FOpenPrice, getDotSize(cover.FCodeNo), getLowPick(cover.FCodeNo), true, ExcelFunction.FORMAT_DECIMAL, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("L", currectRow), ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, cover.FCurrencyNo, false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);

                                //打印平仓单
                                currectRow++;

                                // The closing row here also writes profit in J to K without
                                // checking for zero, placed between price and currency.
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("A", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, cover.FCoverDate.ToString("yyyyMMdd"), false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, cover.FCodeNm + " " + cover.FCodeNo, true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", currectRow), ExcelFunction.getCellName("E", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, ExcelFunction.GetMatchNo(cover.FCoverNo, cover.FExchangeNo), true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", currectRow), ExcelFunction.getCellName("F", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FCoverDirectDisplay == "B" ? cover.FCoverVol.ToString("#,##0") : "", false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FCoverDirectDisplay == "S" ? cover.FCoverVol.ToString("#,##0") : "", false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow), ExcelFunction.getCellName("I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FCoverPrice, getDotSize(cover.FCodeNo), getLowPick(cover.FCodeNo), true, ExcelFunction.FORMAT_DECIMAL, 0, 0, 0, 0, false, 0, false);
                                //平仓盈亏
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", currectRow), ExcelFunction.getCellName("K", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, cover.FCoverProfit, true, ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("L", currectRow), ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, cover.FCurrencyNo, false, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);

                                // Here the volume is added to both totals whatever the direction,
                                // so three lots add 3 to F and 3 to G, and the profit is always
                                // summed.
                                openTotalVol += cover.FCoverVol;
                                closeTotalVol += cover.FCoverVol;
                                closeTotalProfit += cover.FCoverProfit;
                            }
                        }

                        //打印商品合计
                        currectRow++;

                        // The total row comes right after the contract's last closing row, with
                        // its label merged across D to E.
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", currectRow), ExcelFunction.getCellName("E", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "合计 Total:", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                        // The total cells pass ExcelFunction.LINE_SOLID_DOTTED where the detail
                        // rows pass 0, which sets the total row apart from the detail rows.
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", currectRow), ExcelFunction.getCellName("F", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, openTotalVol, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED, 0, 0, 0, false, 0, false);
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, closeTotalVol, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED, 0, 0, 0, false, 0, false);
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", currectRow), ExcelFunction.getCellName("K", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, closeTotalProfit, true, ExcelFunction.FORMAT_MONEY, ExcelFunction.LINE_SOLID_DOTTED, 0, 0, 0, false, 0, false);

                        // The extra step leaves an empty row after each contract's total, and the
                        // next contract's first row goes below it.
                        currectRow++;

                        #endregion
                    }
                }
                // Returns the row after the last total. For example, starting at 10 with one
                // contract holding two records: the header is on 11, the detail rows on 12 to 15,
                // the total on 16, and the method returns 17.
                return currectRow;
            }
            catch (ZDException exp) { throw exp; }
            catch (Exception exp) { throw new ZDException(exp); }
        }
        #endregion
    }
}
