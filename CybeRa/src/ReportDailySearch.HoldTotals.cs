/*
 * Writes holding rows from the window's SettleTHoldList into an Excel worksheet, one client and
 * one exchange at a time. Each method filters the list by client and exchange, groups the holdings
 * with Distinct over anonymous projections, sums the matching volumes and writes cells through
 * ExcelFunction.SetRangeValue. The row index is threaded through each method: the caller passes
 * the last row already used, the method increments it before every write, and returns the last row
 * it touched so the next call continues below. The LINQ queries are deferred, so SettleTHoldList
 * is read again on each enumeration and should not change during a call.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Office.Interop.Excel;
using CommonClassLib;
using CommonFunction;
using CybeRa.common;
namespace CybeRa
{
    /// <summary>
    /// ReportDailySearch.xaml 的交互逻辑
    /// </summary>
    public partial class ReportDailySearch : System.Windows.Window
    {

        #region 持仓表 持仓明细 原始方法

        #region 持仓明细 自有资金
        /// <summary>
        /// 持仓明细 原始请求方法 自有资金
        /// </summary>
        private int WriteHoldInfoP(string clientNo, JiaoYiSuoInfo exchange, int currectRow, Worksheet wSheet)
        {
            // Produces a detail block for one exchange: a header row naming the exchange, then for
            // each contract group one row per distinct holding line, a total row, and one blank
            // row. Any exception other than ZDException raised while building the block is wrapped
            // into ZDException, so callers see a single exception type.
            try
            {
                // The exchange is matched on its code here, whereas WriteHoldTotalInfo matches an
                // Exchange on FName.
                var varSettleTHoldList = SettleTHoldList.Where(p => p.FClientNo == clientNo && p.FExchangeNo == exchange.code);
                // With no holdings nothing is written, and the incoming row index comes back
                // unchanged.
                if (varSettleTHoldList.Count() > 0)
                {
                    currectRow = currectRow + 1;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("C", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "交易所（Market Exchange）:", true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, exchange.name);
                    int sumVol = 0;
                    int sumVol2 = 0;
                    decimal FHoldProfit = 0;
                    decimal sumDeposit = 0;
                    decimal MoneyTotal = 0;
                    // Anonymous types compare by value over all their members, so Distinct leaves
                    // one entry per combination of date, contract, delivery period, commodity type
                    // and code. Each entry becomes one group with its own total row.
                    var varSettle = from p in varSettleTHoldList
                                    select new { p.FDate, p.FClientNo, p.FExchangeNo, p.FCommodityNo, p.FContractNo, p.FDeliveryPeriod, p.FCommodityType, p.FCodeNo };
                    varSettle = varSettle.Distinct();
                    // The sort key is one concatenated string, so the order is the text order of
                    // FDate's default string form followed by exchange, contract and delivery
                    // period, not a separate comparison for each key.
                    varSettle = varSettle.OrderBy(p => p.FDate + p.FExchangeNo + p.FContractNo + p.FDeliveryPeriod);
                    foreach (var var0 in varSettle)
                    {
                        // The accumulators restart for each group, so each total row covers only
                        // that group's lines.
                        sumVol = 0;
                        sumVol2 = 0;
                        FHoldProfit = 0;
                        sumDeposit = 0;
                        MoneyTotal = 0;
                        // The group's rows are materialised once, so the per-line lookups below
                        // scan this short list instead of the whole SettleTHoldList.
                        var varSettleTHoldList2 = varSettleTHoldList.Where(p => p.FDate == var0.FDate && p.FExchangeNo == var0.FExchangeNo && p.FContractNo == var0.FContractNo && p.FDeliveryPeriod == var0.FDeliveryPeriod).ToList();
                        // This projection adds open date, direction, prices and currency, so each
                        // distinct combination prints as its own line even when several holdings
                        // share it. The volumes of those holdings are summed below.
                        var varSettleTHoldList3 = from p in varSettleTHoldList2
                                                  select new { p.FDate, p.FOpenDate, p.FCodeNo, p.FCodeNm, p.FClientNo, p.FExchangeNo, p.FCommodityNo, p.FContractNo, p.FDeliveryPeriod, p.FDirect, p.FHoldPrice, p.FSettlePrice, p.FCurrencyNo, p.FCommodityType };
                        varSettleTHoldList3 = varSettleTHoldList3.Distinct();
                        // Lines print by date, then open date, then exchange and code. The dates
                        // are formatted as yyyyMMdd so that their string order matches their
                        // calendar order.
                        varSettleTHoldList3 = varSettleTHoldList3.OrderBy(p => p.FDate.ToString("yyyyMMdd") + p.FOpenDate.ToString("yyyyMMdd") + p.FExchangeNo + p.FCodeNo);
                        foreach (var var1 in varSettleTHoldList3)
                        {
                            currectRow = currectRow + 1;
                            // This match covers every projected field, so each printed row sums
                            // only the holdings it stands for and the totals count each volume
                            // once.
                            var varSettle0 = varSettleTHoldList2.Where(q => q.FDate == var1.FDate && q.FClientNo == var1.FClientNo && q.FExchangeNo == var1.FExchangeNo && q.FCommodityNo == var1.FCommodityNo && q.FContractNo == var1.FContractNo && q.FDeliveryPeriod == var1.FDeliveryPeriod && q.FOpenDate == var1.FOpenDate && q.FDirect == var1.FDirect && q.FHoldPrice == var1.FHoldPrice && q.FSettlePrice == var1.FSettlePrice && q.FCurrencyNo == var1.FCurrencyNo && q.FCodeNo == var1.FCodeNo && q.FCodeNm == var1.FCodeNm && q.FCommodityType == var1.FCommodityType);
                            // Volume goes to the column-E total only when FDirect is "1" and to
                            // the column-F total only when it is "2".
                            sumVol = sumVol + ((var1.FDirect == "1") ? varSettle0.Sum(q => q.FholdVol) : 0);
                            sumVol2 = sumVol2 + ((var1.FDirect == "2") ? varSettle0.Sum(q => q.FholdVol) : 0);
                            FHoldProfit = FHoldProfit + varSettle0.Sum(q => q.FHoldProfit);
                            sumDeposit = sumDeposit + varSettle0.Sum(q => q.FClientDeposit);
                            // MoneyTotal weights each line's converted hold price by its volume,
                            // for the average written on the total row. For example, if
                            // GetPriceValue gives 100 for a line of 3 lots and 110 for a line of 2
                            // lots, MoneyTotal becomes 3×100 + 2×110 = 520.
                            MoneyTotal = MoneyTotal + varSettle0.Sum(q => q.FholdVol) * GetPriceValue(var1.FHoldPrice, var1.FExchangeNo, var1.FCommodityNo);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("A", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, var1.FOpenDate);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, var1.FCodeNm + " " + var1.FCodeNo, true);
                            // Each line writes its volume into exactly one of E or F, chosen by
                            // FDirect, and 0 into the other.
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", currectRow), ExcelFunction.getCellName("E", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, (var1.FDirect == "1") ? varSettle0.Sum(q => q.FholdVol) : 0, false, ExcelFunction.FORMAT_NUMBER);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", currectRow), ExcelFunction.getCellName("F", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, (var1.FDirect == "2") ? varSettle0.Sum(q => q.FholdVol) : 0, false, ExcelFunction.FORMAT_NUMBER);
                            // The number of decimal places and the getLowPick argument both come
                            // from the contract code. The same values are used for the hold price
                            // and the settle price.
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("H", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, var1.FHoldPrice, getDotSize(var1.FCodeNo), getLowPick(var1.FCodeNo), true, ExcelFunction.FORMAT_DECIMAL);
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", currectRow), ExcelFunction.getCellName("J", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, var1.FSettlePrice, getDotSize(var1.FCodeNo), getLowPick(var1.FCodeNo), true, ExcelFunction.FORMAT_DECIMAL);
                            // Profit for lines whose FCommodityType is "O" goes to M:N, and profit
                            // for every other type goes to K:L. The total row makes the same
                            // split, using the group's FCommodityType.
                            if (var1.FCommodityType != "O")
                            {
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", currectRow), ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, varSettle0.Sum(q => q.FHoldProfit), true, ExcelFunction.FORMAT_MONEY);
                            }
                            else
                            {
                                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow), ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, varSettle0.Sum(q => q.FHoldProfit), true, ExcelFunction.FORMAT_MONEY);
                            }
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("O", currectRow), ExcelFunction.getCellName("O", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, var1.FCurrencyNo);
                        }
                        // The total row sits directly under the group's last line.
                        currectRow = currectRow + 1;
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "合计 Total：", true);
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", currectRow), ExcelFunction.getCellName("E", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, sumVol, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED);
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", currectRow), ExcelFunction.getCellName("F", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, sumVol2, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED);
                        // The average divides MoneyTotal by the combined volume of both
                        // directions, and GetDisplayPriceValue converts it back for display.
                        // Continuing the example, 520 / (3 + 2) = 104 before conversion.
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("H", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, GetDisplayPriceValue(MoneyTotal / (sumVol + sumVol2), var0.FExchangeNo, var0.FCommodityNo), getDotSize(var0.FCodeNo), getLowPick(var0.FCodeNo), true, ExcelFunction.FORMAT_DECIMAL);
                        if (var0.FCommodityType != "O")
                        {
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", currectRow), ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, FHoldProfit, true, ExcelFunction.FORMAT_MONEY, ExcelFunction.LINE_SOLID_DOTTED);
                        }
                        else
                        {
                            ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow), ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, FHoldProfit, true, ExcelFunction.FORMAT_MONEY, ExcelFunction.LINE_SOLID_DOTTED);
                        }
                        // This extra step leaves one empty row after each total, and the next
                        // group's first line is written on the row after it.
                        currectRow = currectRow + 1;
                    }

                }
                // After at least one group, the returned index points at the blank row that
                // follows the final total.
                return currectRow;
            }
            catch (ZDException zde)
            {
                // A ZDException is passed on as it is, rather than being wrapped a second time.
                throw zde;
            }
            catch (Exception e)
            {
                throw new ZDException(e);
            }
        }
        #endregion
        #endregion

        #region 持仓表 持仓 原始方法

        #region 合计 按交易所分类 自有资金
        /// <summary>
        /// 持仓求和 按交易所分类 自有资金
        /// </summary>
        private int WriteHoldTotalInfo(string clientNo, Exchange exchange, int currectRow, Worksheet wSheet)
        {
            // Sums holdings per contract and direction for one exchange, matched here by
            // exchange.FName, and writes one row per combination with volume, client deposit and
            // currency. Unlike WriteHoldInfoP, this method writes no header or total rows and does
            // not wrap exceptions.
            var varSettleTHoldList = SettleTHoldList.Where(p => p.FClientNo == clientNo && p.FExchangeNo == exchange.FName);
            var varSettle = from p in varSettleTHoldList
                            select new { p.FClientNo, p.FExchangeNo, p.FCommodityNo, p.FContractNo, p.FDirect, p.FCurrencyNo, p.FDeliveryPeriod, p.FCodeNo, p.FCodeNm };
            // With no matching holdings, nothing is written and the row index is returned
            // unchanged.
            if (varSettle.Count() > 0)
            {
                varSettle = varSettle.Distinct();
                // The rows follow the text order of exchange, code and FDirect joined into one
                // string, so for the same code the "1" row comes before the "2" row.
                varSettle = varSettle.OrderBy(p => p.FExchangeNo + p.FCodeNo + p.FDirect);
                foreach (var var0 in varSettle)
                {
                    // The lookup matches on client, exchange, commodity, contract, direction and
                    // delivery period, so the sum covers every holding that shares those six
                    // values.
                    var varSettle0 = varSettleTHoldList.Where(q => q.FClientNo == var0.FClientNo && q.FExchangeNo == var0.FExchangeNo && q.FCommodityNo == var0.FCommodityNo && q.FContractNo == var0.FContractNo && q.FDirect == var0.FDirect && q.FDeliveryPeriod == var0.FDeliveryPeriod);
                    // FVol is the total held volume for this contract and direction. It is written
                    // to G when FDirect is "1" and to H when it is "2".
                    int FVol = varSettle0.Sum(q => q.FholdVol);
                    currectRow = currectRow + 1;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("A", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, var0.FExchangeNo);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, var0.FCodeNm + " " + var0.FCodeNo, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, (var0.FDirect == "1") ? FVol : 0, false, ExcelFunction.FORMAT_NUMBER);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow), ExcelFunction.getCellName("H", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, (var0.FDirect == "2") ? FVol : 0, false, ExcelFunction.FORMAT_NUMBER);
                    // The deposit is summed over the same holdings as FVol.
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", currectRow), ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, varSettle0.Sum(q => q.FClientDeposit), true, ExcelFunction.FORMAT_MONEY);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow), ExcelFunction.getCellName("M", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, var0.FCurrencyNo);
                }

            }
            return currectRow;
        }
        #endregion

        #endregion

        #region 持仓表 合计 原始方法
        #region 按交易所分类 自有资金
        /// <summary>
        /// 持仓求和 按交易所分类 自有资金
        /// </summary>
        private int WriteHoldTotalInfoP(string clientNo, JiaoYiSuoInfo exchange, int currectRow, Worksheet wSheet)
        {
            // Uses the same selection and row layout as WriteHoldTotalInfo, but matches the
            // exchange by JiaoYiSuoInfo.code. Each row carries only the exchange, the name and
            // code, and the two volume columns, with no deposit or currency columns.
            var varSettleTHoldList = SettleTHoldList.Where(p => p.FClientNo == clientNo && p.FExchangeNo == exchange.code);
            var varSettle = from p in varSettleTHoldList
                            select new { p.FClientNo, p.FExchangeNo, p.FCommodityNo, p.FContractNo, p.FDirect, p.FCurrencyNo, p.FDeliveryPeriod, p.FCodeNo, p.FCodeNm };
            if (varSettle.Count() > 0)
            {
                varSettle = varSettle.Distinct();
                varSettle = varSettle.OrderBy(p => p.FExchangeNo + p.FCodeNo + p.FDirect);
                foreach (var var0 in varSettle)
                {
                    var varSettle0 = varSettleTHoldList.Where(q => q.FClientNo == var0.FClientNo && q.FExchangeNo == var0.FExchangeNo && q.FCommodityNo == var0.FCommodityNo && q.FContractNo == var0.FContractNo && q.FDirect == var0.FDirect && q.FDeliveryPeriod == var0.FDeliveryPeriod);
                    int FVol = varSettle0.Sum(q => q.FholdVol);
                    currectRow = currectRow + 1;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("A", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, var0.FExchangeNo);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", currectRow), ExcelFunction.getCellName("D", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, var0.FCodeNm + " " + var0.FCodeNo, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, (var0.FDirect == "1") ? FVol : 0, false, ExcelFunction.FORMAT_NUMBER);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow), ExcelFunction.getCellName("H", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, (var0.FDirect == "2") ? FVol : 0, false, ExcelFunction.FORMAT_NUMBER);
                }

            }
            // Returns the last row written, or the incoming index when the exchange had no
            // holdings.
            return currectRow;
        }
        #endregion
        #endregion
    }
}
