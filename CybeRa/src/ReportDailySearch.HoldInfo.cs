/*
 * Writes per-exchange position sections of a client's daily report into an Excel worksheet. Each
 * writer filters a window-level list by client and exchange and writes an exchange header row;
 * then, for each contract group, it writes one row per merged position line and a totals row. The
 * sheet row is a running index: each writer receives it as currectRow, advances it before every
 * row it writes and returns it, so callers must pass the returned value on to the next writer.
 * GetPriceValue and GetDisplayPriceValue convert hold prices with the commodity's FDotNum and
 * FLowerTick, so a volume-weighted average can be taken and turned back into a display price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonClassLib;

namespace CybeRa
{
    /// <summary>
    /// ReportDailySearch.xaml 的交互逻辑
    /// </summary>
    public partial class ReportDailySearch : Window
    {
        /// <summary>
        /// 写入持仓信息
        /// </summary>
        /// <param name="clientNo">客户号</param>
        /// <param name="exchange">交易所</param>
        /// <param name="currectRow">当前行</param>
        /// <param name="wSheet">Excel工作表</param>
        /// <returns></returns>
        private int WriteHoldInfo(string clientNo, Exchange exchange, int currectRow, Microsoft.Office.Interop.Excel.Worksheet wSheet)
        {
            // Column layout per line: A open date, B–D name and code, E volume of FDirect "1", F
            // volume of FDirect "2", G–H hold price, I–J settle price, K–L floating profit, M
            // currency. Returns currectRow unchanged when the client has no holdings on this
            // exchange; otherwise it returns the blank row left after the last totals row.
            try
            {
                // q is a deferred LINQ query over SettleTHoldList, so Count and the group and line
                // queries below each enumerate it again.
                var q = from p in SettleTHoldList
                        where p.FClientNo == clientNo && p.FExchangeNo == exchange.FExchangeNo
                        select p;
                // With no matching holdings, no header is written and the exchange takes up no
                // rows.
                if (q.Count() > 0)
                {
                    // The header goes one row below the incoming row, with the label merged across
                    // A–C and the exchange name in D.
                    currectRow += 1;
                    common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("A", currectRow), common.ExcelFunction.getCellName("C", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_LEFT, "交易所（Market Exchange）:", true, common.ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false);
                    common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("D", currectRow), common.ExcelFunction.getCellName("D", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_LEFT, exchange.FName, false, common.ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false);//交易所名称
                    // counterSell sums volumes of FDirect "1" lines (column E) and counterBuy
                    // those of FDirect "2" (column F); priceVolume sums volume times the
                    // GetPriceValue-converted hold price, for the group's average hold price.
                    int counterSell = 0;
                    int counterBuy = 0;
                    // sumProfit becomes the K–L total of the group's totals row.
                    decimal sumProfit = 0;
                    decimal sumDeposit = 0;
                    decimal priceVolume = 0;

                    // A group is one distinct combination of date, client, exchange, commodity,
                    // contract, delivery period and code; anonymous types compare by value, so
                    // Distinct collapses records that agree on all seven.
                    var c = from p in q
                            select new { FDate = p.FDate, FClientNo = p.FClientNo, FExchangeNo = p.FExchangeNo, FCommodityNo = p.FCommodityNo, FContractNo = p.FContractNo, FDeliveryPeriod = p.FDeliveryPeriod, FCodeNo = p.FCodeNo };
                    c = c.Distinct();
                    // The sort key is one concatenated string (default date text, exchange,
                    // contract, period), so groups come out in text order of that string.
                    c = c.OrderBy(p => p.FDate.ToString() + p.FExchangeNo + p.FContractNo + p.FDeliveryPeriod);
                    foreach (var cc in c)
                    {             
                        // Totals are reset at the start of each group, so every totals row covers
                        // only its own group's lines.
                        counterSell = 0;
                        counterBuy = 0;
                        sumProfit = 0;
                        sumDeposit = 0;
                        priceVolume = 0;
                        // ToList fixes the group's records once for the line projection and the
                        // per-line filters; client is not compared because q already restricts it.
                        List<SettleTHold> a = (from p in q
                                               where p.FDate == cc.FDate && p.FExchangeNo == cc.FExchangeNo && p.FCommodityNo == cc.FCommodityNo && p.FContractNo == cc.FContractNo && p.FDeliveryPeriod == cc.FDeliveryPeriod && p.FCodeNo == cc.FCodeNo
                                               select p).ToList();

                        // A line is a distinct combination of these fields, direction and both
                        // prices included, so one code opened at different prices or in different
                        // directions gets separate rows.
                        var b = from p in a
                                select new
                                {
                                    FDate = p.FDate,
                                    FOpenDate = p.FOpenDate,
                                    FCodeNo = p.FCodeNo,
                                    FCodeNm = p.FCodeNm,
                                    FClientNo = p.FClientNo,
                                    FExchangeNo = p.FExchangeNo,
                                    FCommodityNo = p.FCommodityNo,
                                    FContractNo = p.FContractNo,
                                    FDeliveryPeriod = p.FDeliveryPeriod,
                                    FDirect = p.FDirect,
                                    FHoldPrice = p.FHoldPrice,
                                    FSettlePrice = p.FSettlePrice,
                                    FCurrencyNo = p.FCurrencyNo
                                };
                        b = b.Distinct();
                        // Lines are sorted by date and open date (both as yyyyMMdd text), exchange
                        // and code, again as a single string key.
                        b = b.OrderBy(p => p.FDate.ToString("yyyyMMdd") + p.FOpenDate.ToString("yyyyMMdd") + p.FExchangeNo + p.FCodeNo);
                        foreach (var bb in b)
                        {
                            // Each line advances the row before writing: the first group's lines
                            // start right under the header, and later groups start after the blank
                            // row left by the previous group.
                            currectRow += 1;
                            // These are the records merged into one line. The filter compares
                            // FOpenDate with its full value, time included, and also matches
                            // FDirect.
                            var d = from p in a where p.FOpenDate == bb.FOpenDate && p.FExchangeNo == bb.FExchangeNo && p.FCodeNo == bb.FCodeNo && p.FDirect == bb.FDirect && p.FHoldPrice == bb.FHoldPrice && p.FSettlePrice == bb.FSettlePrice select p;//同一天合约合并
                            // Direction "1" adds to counterSell and column E, direction "2" to
                            // counterBuy and column F; any other FDirect value adds to neither
                            // count but its volume still goes into priceVolume.
                            counterSell += bb.FDirect == "1" ? (from p in d select p.FholdVol).Sum() : 0;
                            counterBuy += bb.FDirect == "2" ? (from p in d select p.FholdVol).Sum() : 0;
                            // Profit is summed whatever the direction, and the same sum is written
                            // to the line's K–L cell.
                            sumProfit += (from p in d select p.FHoldProfit).Sum();
                            sumDeposit += (from p in d select p.FClientDeposit).Sum();
                            // Example with FDotNum 1 and FLowerTick 5: a line of 2 lots at 12.4
                            // converts to 6.4 and adds 12.8 to priceVolume.
                            priceVolume += (from p in d select p.FholdVol).Sum() * GetPriceValue(bb.FHoldPrice, bb.FExchangeNo, bb.FCommodityNo);//价格 * 手数，用于计算总的平均价格                            
                            // The open date is passed as the DateTime value itself; the delivery
                            // writer passes yyyyMMdd text instead.
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("A", currectRow), common.ExcelFunction.getCellName("A", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_CENTER, bb.FOpenDate, false, common.ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false);//开仓日期
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("B", currectRow), common.ExcelFunction.getCellName("D", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_CENTER, bb.FCodeNm + " " + bb.FCodeNo, true, common.ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false);//品名
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("E", currectRow), common.ExcelFunction.getCellName("E", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, bb.FDirect == "1" ? (from p in d select p.FholdVol).Sum() : 0, false, common.ExcelFunction.FORMAT_NUMBER, 0, 0, 0, 0, false);//多仓
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("F", currectRow), common.ExcelFunction.getCellName("F", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, bb.FDirect == "2" ? (from p in d select p.FholdVol).Sum() : 0, false, common.ExcelFunction.FORMAT_NUMBER, 0, 0, 0, 0, false);//空仓
                            // Hold and settle prices on line rows are written as stored, not
                            // converted; only the group average goes through GetPriceValue and
                            // GetDisplayPriceValue.
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("G", currectRow), common.ExcelFunction.getCellName("H", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, bb.FHoldPrice, getDotSize(bb.FCodeNo), getLowPick(bb.FCodeNo), true, common.ExcelFunction.FORMAT_DECIMAL, 0, 0, 0, 0, false);//持仓价
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("I", currectRow), common.ExcelFunction.getCellName("J", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, bb.FSettlePrice, getDotSize(bb.FCodeNo), getLowPick(bb.FCodeNo), true, common.ExcelFunction.FORMAT_DECIMAL, 0, 0, 0, 0, false);//结算价
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("K", currectRow), common.ExcelFunction.getCellName("L", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, (from p in d select p.FHoldProfit).Sum(), true, common.ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false);//浮动盈亏
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("M", currectRow), common.ExcelFunction.getCellName("M", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_CENTER, bb.FCurrencyNo, false, common.ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false);//货币
                        }

                        // The totals row follows the group's last line: label in C–D, and the E/F
                        // counts drawn with LINE_SOLID_DOTTED, which the line rows do not use.
                        currectRow += 1;
                        common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("C", currectRow), common.ExcelFunction.getCellName("D", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_CENTER, "合计 Total：", true, common.ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false);//合计
                        common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("E", currectRow), common.ExcelFunction.getCellName("E", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, counterSell, false, common.ExcelFunction.FORMAT_NUMBER, common.ExcelFunction.LINE_SOLID_DOTTED, 0, 0, 0, false);//多仓合计
                        common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("F", currectRow), common.ExcelFunction.getCellName("F", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, counterBuy, false, common.ExcelFunction.FORMAT_NUMBER, common.ExcelFunction.LINE_SOLID_DOTTED, 0, 0, 0, false);//空仓合计
                        // Average = priceVolume / (E total + F total), turned back by
                        // GetDisplayPriceValue. Example with FDotNum 1 and FLowerTick 5: 1 lot at
                        // 12.4 and 1 at 13.0 convert to 6.4 and 6.5, giving priceVolume 12.9; 12.9
                        // / 2 = 6.45, displayed as 12.45. When both totals are 0, decimal division
                        // throws DivideByZeroException, which the catch wraps in ZDException.
                        common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("G", currectRow), common.ExcelFunction.getCellName("H", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, GetDisplayPriceValue(priceVolume / (counterSell + counterBuy), cc.FExchangeNo, cc.FCommodityNo), getDotSize(cc.FCodeNo), getLowPick(cc.FCodeNo), true, common.ExcelFunction.FORMAT_DECIMAL, 0, 0, 0, 0, false);//平均持仓价
                        common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("K", currectRow), common.ExcelFunction.getCellName("L", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, sumProfit, true, common.ExcelFunction.FORMAT_MONEY, common.ExcelFunction.LINE_SOLID_DOTTED, 0, 0, 0, false);//合计浮动盈亏
                        // This advance leaves an empty row after each totals row, and the returned
                        // index points at it.
                        currectRow += 1;
                    }
                }
                // When q matched nothing, the row comes back exactly as passed in.
                return currectRow;
            }
            catch (ZDException ee)
            {
                // A ZDException is rethrown as is, so it is not wrapped a second time below.
                throw ee;
            }
            catch (Exception ex)
            {
                // Any other failure, including Excel interop errors, is wrapped once in
                // ZDException.
                throw new ZDException(ex);
            }
        }

        /// <summary>
        ///  将价格转换为最佳实际价格（也可用于计算品种的总价）（考虑下档价位，最小变动价位，最小变动点数等条件）
        /// </summary>
        /// <param name="price"></param>
        /// <param name="exchangeNo"></param>
        /// <param name="commodityNo"></param>
        /// <returns></returns>
        private decimal GetPriceValue(decimal price, string exchangeNo, string commodityNo)
        {
            try
            {
                // The commodity is looked up by exchange and commodity number; the first match is
                // used.
                UseContract basicCommodity = mainWin.commodityList.FirstOrDefault(p => p.FExchangeNo == exchangeNo && p.FCommodityNo == commodityNo);
                // With no matching commodity the price is used unconverted, so the average becomes
                // a plain volume-weighted mean.
                if (basicCommodity == null)
                    return price;
                // dotnum is 10 to the power FDotNum, made decimal by formatting the double and
                // parsing the text; FDotNum 2 gives 100.
                decimal dotnum = decimal.Parse(Math.Pow(10, basicCommodity.FDotNum).ToString());
                int lowTick = basicCommodity.FLowerTick;
                // A zero FLowerTick returns the price as is, which also keeps the division by
                // lowTick below from running.
                if (lowTick == 0)
                    return price;
                // The two conditions together hold when FLowerTick equals dotnum; the scale factor
                // is then 1, so the price is returned as is.
                if (dotnum % lowTick == 0 && dotnum / lowTick == 1)
                    return price;
                // Only the fraction is rescaled by dotnum / FLowerTick (rounded to 5 places); the
                // whole part is kept. Example: FDotNum 1 (dotnum 10), FLowerTick 5, price 12.4
                // gives 12 + 0.4 × 10 / 5 = 12.8.
                decimal last = (price - price % 1) + Math.Round((price % 1 * dotnum / lowTick), 5);
                // Scaling back by FLowerTick / dotnum multiplies the whole part and returns the
                // fraction to roughly its original size: 12.8 × 5 / 10 = 6.4, that is 12 × 0.5 +
                // 0.4.
                return last * lowTick / dotnum;
            }
            catch (ZDException ee)
            {
                throw ee;
            }
            catch (Exception ex)
            {
                throw new ZDException(ex);
            }
        }

        /// <summary>
        /// 显示价格是最小变动点得整数倍
        /// </summary>
        /// <param name="price"></param>
        /// <param name="exchangeNo"></param>
        /// <param name="commodityNo"></param>
        /// <returns></returns>
        private decimal GetDisplayPriceValue(decimal price, string exchangeNo, string commodityNo)
        {
            try
            {
                // Uses the same lookup and the same early returns as GetPriceValue, so both
                // methods treat an unknown commodity the same way.
                UseContract basicCommodity = mainWin.commodityList.FirstOrDefault(p => p.FExchangeNo == exchangeNo && p.FCommodityNo == commodityNo);
                if (basicCommodity == null)
                    return price;
                decimal dotnum = decimal.Parse(Math.Pow(10, basicCommodity.FDotNum).ToString());
                int lowTick = basicCommodity.FLowerTick;
                // There is no check for FLowerTick equal to dotnum here; with a step of 1, the
                // arithmetic below returns the price unchanged anyway.
                if (lowTick == 0)
                    return price;
                // step is FLowerTick / dotnum (an int divided by a decimal, so decimal division);
                // for a non-negative price, last is the price rounded down to a multiple of step.
                decimal last = (price - price % (lowTick / dotnum));
                // Dividing by step counts whole steps. Example: step 0.5, price 6.45, remainder
                // 0.45, so 6.0 / 0.5 = 12.
                last = last / (lowTick / dotnum);
                // The remainder is added back unscaled, so 12 + 0.45 = 12.45; this undoes
                // GetPriceValue whenever the converted fraction is smaller than step.
                decimal last1 = last + price % (lowTick / dotnum);

                return last1;
            }
            catch (ZDException ee)
            {
                throw ee;
            }
            catch (Exception ex)
            {
                throw new ZDException(ex);
            }
        }

        /// <summary>
        /// 写入作废持仓信息
        /// </summary>
        /// <param name="clientNo">客户号</param>
        /// <param name="exchange">交易所</param>
        /// <param name="currectRow">当前行</param>
        /// <param name="wSheet">Excel工作表</param>
        /// <returns></returns>
        private int WriteDeliveryFailedP(string clientNo, JiaoYiSuoInfo exchange, int currectRow, Microsoft.Office.Interop.Excel.Worksheet wSheet)
        {
            // Columns A–J follow the same layout as WriteHoldInfo. The exchange is a JiaoYiSuoInfo
            // matched on code and labelled with name. K holds the fixed text 已作废 instead of
            // profit, and the totals row carries only the E and F counts. Returns currectRow
            // unchanged when nothing matches.
            try
            {
                // Only records whose FIsFailed is exactly "F" are reported; q stays deferred and
                // is enumerated again by every query below.
                var q = from p in SettleDeliveryList
                        where p.FClientNo == clientNo && p.FExchangeNo == exchange.code && p.FIsFailed == "F"
                        select p;
                if (q.Count() > 0)
                {
                    // The header row is written the same way as in WriteHoldInfo, one row below
                    // the incoming row.
                    currectRow += 1;
                    common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("A", currectRow), common.ExcelFunction.getCellName("C", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_LEFT, "交易所（Market Exchange）:", true, common.ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false);
                    common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("D", currectRow), common.ExcelFunction.getCellName("D", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_LEFT, exchange.name, false, common.ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false);//交易所名称
                    int counterSell = 0;
                    int counterBuy = 0;
                    decimal priceVolume = 0;

                    // The group key uses FCommodityType where WriteHoldInfo uses FCodeNo.
                    var c = from p in q
                            select new { FDate = p.FDate, FClientNo = p.FClientNo, FExchangeNo = p.FExchangeNo, FCommodityNo = p.FCommodityNo, FContractNo = p.FContractNo, FDeliveryPeriod = p.FDeliveryPeriod, FCommodityType = p.FCommodityType };
                    c = c.Distinct();
                    // Same single-string sort key as the holdings groups.
                    c = c.OrderBy(p => p.FDate.ToString() + p.FExchangeNo + p.FContractNo + p.FDeliveryPeriod);
                    foreach (var cc in c)
                    {
                        // Counters start from zero for each group, so every totals row covers only
                        // its own group.
                        counterSell = 0;
                        counterBuy = 0;
                        priceVolume = 0;

                        // Group records are matched on date, exchange, contract, delivery period
                        // and commodity type.
                        List<SettleDelivery> a = (from p in q where p.FDate == cc.FDate && p.FExchangeNo == cc.FExchangeNo && p.FContractNo == cc.FContractNo && p.FDeliveryPeriod == cc.FDeliveryPeriod && p.FCommodityType == cc.FCommodityType select p).ToList();
                        // FOpenDate is cut to its date here, so records opened on the same
                        // calendar day at different times merge into one line.
                        var b = from p in a
                                select new
                                {
                                    FDate = p.FDate,
                                    FOpenDate = p.FOpenDate.Date,
                                    FCodeNo = p.FCodeNo,
                                    FCodeNm = p.FCodeNm,
                                    FClientNo = p.FClientNo,
                                    FExchangeNo = p.FExchangeNo,
                                    FCommodityNo = p.FCommodityNo,
                                    FContractNo = p.FContractNo,
                                    FDeliveryPeriod = p.FDeliveryPeriod,
                                    FDirect = p.FDirect,
                                    FHoldPrice = p.FHoldPrice,
                                    FSettlePrice = p.FSettlePrice,
                                    FCurrencyNo = p.FCurrencyNo,
                                    FCommodityType = p.FCommodityType
                                };
                        b = b.Distinct();
                        // Lines are sorted by date, open date, exchange and code as one
                        // concatenated string.
                        b = b.OrderBy(p => p.FDate.ToString("yyyyMMdd") + p.FOpenDate.ToString("yyyyMMdd") + p.FExchangeNo + p.FCodeNo);
                        foreach (var bb in b)
                        {
                            // As in WriteHoldInfo, the row advances before each line is written.
                            currectRow += 1;
                            // The open date is compared as yyyyMMdd text, which matches the
                            // date-only line key whatever the time of day.
                            var d = from p in a where p.FOpenDate.ToString("yyyyMMdd") == bb.FOpenDate.ToString("yyyyMMdd") && p.FExchangeNo == bb.FExchangeNo && p.FCodeNo == bb.FCodeNo && p.FDirect == bb.FDirect && p.FHoldPrice == bb.FHoldPrice && p.FSettlePrice == bb.FSettlePrice select p;//同一天合约合并
                            // Direction "1" counts into column E and direction "2" into column F;
                            // other FDirect values count into neither.
                            counterSell += (bb.FDirect == "1" ? (from p in d select p.FHoldVol).Sum() : 0);
                            counterBuy += (bb.FDirect == "2" ? (from p in d select p.FHoldVol).Sum() : 0);
                            // The volume-weighted converted price is accumulated in the same way
                            // as in WriteHoldInfo.
                            priceVolume += (from p in d select p.FHoldVol).Sum() * GetPriceValue(bb.FHoldPrice, bb.FExchangeNo, bb.FCommodityNo);//价格 * 手数，用于计算总的平均价格                            

                            //开仓日期
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("A", currectRow), common.ExcelFunction.getCellName("A", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_CENTER, bb.FOpenDate.ToString("yyyyMMdd"), false, common.ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false);
                            //品名
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("B", currectRow), common.ExcelFunction.getCellName("D", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_CENTER, bb.FCodeNm + " " + bb.FCodeNo, true, common.ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false);
                            //多仓
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("E", currectRow), common.ExcelFunction.getCellName("E", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, bb.FDirect == "1" ? (from p in d select p.FHoldVol).Sum() : 0, false, common.ExcelFunction.FORMAT_NUMBER, 0, 0, 0, 0, false);
                            //空仓
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("F", currectRow), common.ExcelFunction.getCellName("F", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, bb.FDirect == "2" ? (from p in d select p.FHoldVol).Sum() : 0, false, common.ExcelFunction.FORMAT_NUMBER, 0, 0, 0, 0, false);
                            //持仓价
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("G", currectRow), common.ExcelFunction.getCellName("H", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, bb.FHoldPrice, getDotSize(bb.FCodeNo), getLowPick(bb.FCodeNo), true, common.ExcelFunction.FORMAT_DECIMAL, 0, 0, 0, 0, false);
                            //结算价
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("I", currectRow), common.ExcelFunction.getCellName("J", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, bb.FSettlePrice, getDotSize(bb.FCodeNo), getLowPick(bb.FCodeNo), true, common.ExcelFunction.FORMAT_DECIMAL, 0, 0, 0, 0, false);
                            //浮动盈亏
                            common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("K", currectRow), common.ExcelFunction.getCellName("K", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_CENTER, "已作废", false, common.ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false);
                        }

                        // The totals row follows the group's last line, with the label in C–D.
                        currectRow += 1;
                        //合计
                        common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("C", currectRow), common.ExcelFunction.getCellName("D", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_CENTER, "合计 Total：", true, common.ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false);
                        //多仓合计
                        common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("E", currectRow), common.ExcelFunction.getCellName("E", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, counterSell, false, common.ExcelFunction.FORMAT_NUMBER, common.ExcelFunction.LINE_SOLID_DOTTED, 0, 0, 0, false);
                        //空仓合计
                        common.ExcelFunction.SetRangeValue(wSheet, common.ExcelFunction.getCellName("F", currectRow), common.ExcelFunction.getCellName("F", currectRow), common.ExcelFunction.FONT_LITTLE_SIZE, common.ExcelFunction.ALIGN_RIGHT, counterBuy, false, common.ExcelFunction.FORMAT_NUMBER, common.ExcelFunction.LINE_SOLID_DOTTED, 0, 0, 0, false);
                        // Leaves an empty row after each totals row, and the returned index points
                        // at it.
                        currectRow += 1;
                    }
                }
                // When no delivery records matched, the incoming row is returned untouched.
                return currectRow;
            }
            catch (ZDException ee)
            {
                // A ZDException passes through without a second wrapper.
                throw ee;
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped in ZDException.
                throw new ZDException(ex);
            }
        }
    }
}
