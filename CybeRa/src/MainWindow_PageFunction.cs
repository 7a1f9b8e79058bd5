/*
 * Revalues open positions against the latest quotes and rebuilds account fund figures on a
 * background loop, and feeds queued market records to the screen on another. FrushFuYingData runs
 * once a second. It prices positions, inner holdings and position details, and adds those results
 * into each non-base-currency fund row. It then calls frushBase, which converts those rows and
 * sums them into the base-currency row, and it checks those totals against a loss limit that can
 * cancel all orders and close every position. beginFrushMarketDataFull starts a separate endless
 * loop that takes one queued record from marketDataFullList every 10 ms. Money values are kept as
 * formatted strings and parsed again at each step, so totals carry the rounding to moneyDotLen.
 */
#region
using ClassLibraryGlobalValue;
using CommonClassLib;
using CommonFunction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CybeRa.common;
using System.Windows.Threading;
using System.Threading;
using CybeRa.bean;
#endregion

namespace CybeRa
{
    public partial class MainWindow : Window
    {


        #region -----------持仓----------

        /// <summary>
        /// The loop runs while freshFuYingFlag is true, and the flag is tested only at the top. If
        /// the flag is cleared during the sleep, one more full pass still runs. Each pass reads and
        /// writes ChiCangDataList, holdDataListInner, ZiJinDataList and ChiCangDetailDataList from
        /// this thread. Only frush_Status and calAndShowMaxBuySaleVol are sent to the UI thread.
        /// </summary>
        private void FrushFuYingData()
        {
            while (freshFuYingFlag)
            {
                // The sleep comes before the work, so the first pass runs one second after the
                // loop starts.
                System.Threading.Thread.Sleep(1 * 1000);//规定1秒刷新一次数据
                try
                {
                    List<String> codeNow = new List<String>();
                    List<decimal> price1 = new List<decimal>();
                    List<decimal> price2 = new List<decimal>();

                    // First stage: the floating profit of each position. Results are written back
                    // into each ChiCangInfo as formatted strings, and the per-currency totals
                    // further down parse those strings again.
                    for (int i = 0; i < ChiCangDataList.Count; i++)
                    {
                        ChiCangInfo item = ChiCangDataList[i];

                        // If the quote lookup returns null, the position is skipped and keeps
                        // every value from the previous pass.
                        StockInfo mInfo = getStockInfoByCode(item.code);
                        int cutOffDotLen = 0;
                        if (mInfo != null)
                        {
                            // unit is the per-lot factor applied to every money figure below.
                            // cutOffDotLen is used only for the displayed price, while money
                            // figures are rounded to the shared moneyDotLen.
                            decimal unit = Utils.getRealUnitValue(mInfo);
                            cutOffDotLen = getMoneyDotLength_Carry(mInfo);
                            // Both profits are reset to a formatted zero before any check. A
                            // position skipped later because the open price, hold price or count
                            // fails to parse shows zero, not last pass's value. Only the no-price
                            // case below blanks them.
                            item.fuying = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);
                            item.todayTotalProfit = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);

                            decimal currPriceDe = 0;
                            // The price is lastPrice (passed through getMarketHideData) if it
                            // parses and is non-zero, otherwise oldTradePrice. If oldTradePrice
                            // does not parse either, all display fields are blanked and the
                            // position is skipped. An oldTradePrice that parses as 0 is kept, and
                            // the zero check in the non-option branch catches it.
                            if (!decimal.TryParse(Utils.getMarketHideData(mInfo.lastPrice), out currPriceDe) || currPriceDe == 0)
                            {
                                if (!decimal.TryParse(mInfo.oldTradePrice, out currPriceDe))
                                {
                                    item.currPrice = "";
                                    item.fuying = "";
                                    item.todayTotalProfit = "";
                                    item.optionValue = "";
                                    item.optionProfit = "";
                                    continue;
                                }
                            }
                            // Only the displayed price is blanked when lastPrice is empty or
                            // displayFlag is false. The profit maths below still uses the fallback
                            // price held in currPriceDe.
                            if (Utils.isNull(mInfo.lastPrice) || !mInfo.displayFlag)
                            {
                                item.currPrice = "";
                            }
                            else
                            {
                                item.currPrice = Utils.getFormatMoney_DotLenOld(currPriceDe.ToString(), cutOffDotLen);
                            }

                            decimal openPriceDe = 0;
                            // An open price that does not parse skips the position, leaving the
                            // formatted zeros set above.
                            if (!decimal.TryParse(item.openPrice, out openPriceDe))
                            {
                                continue;
                            }

                            int okNumberInt = 0;
                            decimal okAdvPriceDe = 0;
                            string okNumber = "0";
                            string okAdvPrice = "0";
                            decimal marketProfit = 0;
                            decimal marketTodayProfit = 0;
                            string plusMinusFlagF = "";
                            string plusMinusFlagO = "";
                            // Any buySale value other than the buy constant is handled as a sell.
                            // For a buy, fuying is current minus open and today's profit is
                            // current minus the held average price; a sell reverses both
                            // subtractions. The flags put a minus sign on the royalty of a buy and
                            // on the option value of a sell.
                            if (item.buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                plusMinusFlagF = "-";
                                okNumber = item.totalHoldBuyNumber;
                                okAdvPrice = item.totalHoldBuyAdvPrice;

                                // marketProfit compares the current price against openPrice, while
                                // marketTodayProfit compares it against the held average price.
                                // Both prices go through getRealPrice before subtracting.
                                marketProfit = Utils.getRealPrice(mInfo, currPriceDe) - Utils.getRealPrice(mInfo, openPriceDe);

                                if (!decimal.TryParse(okAdvPrice, out okAdvPriceDe))
                                {
                                    continue;
                                }
                                marketTodayProfit = Utils.getRealPrice(mInfo, currPriceDe) - Utils.getRealPrice(mInfo, okAdvPriceDe);

                            }
                            else
                            {
                                plusMinusFlagO = "-";
                                okNumber = item.totalHoldSaleNumber;
                                okAdvPrice = item.totalHoldSaleAdvPrice;


                                marketProfit = Utils.getRealPrice(mInfo, openPriceDe) - Utils.getRealPrice(mInfo, currPriceDe);

                                if (!decimal.TryParse(okAdvPrice, out okAdvPriceDe))
                                {
                                    continue;
                                }
                                marketTodayProfit = Utils.getRealPrice(mInfo, okAdvPriceDe) - Utils.getRealPrice(mInfo, currPriceDe);
                            }


                            // The held count must parse as an int; a string such as "2.0" fails
                            // and skips the position.
                            if (!int.TryParse(okNumber, out okNumberInt))
                            {
                                continue;
                            }

                            HeYueInfo hy = getHeyueInfoByCode(item.code);
                            // Options whose FOptionStyle is not "E" are valued as premium plus
                            // current value, and their fuying fields are blanked. Every other
                            // case, including an option with style "E", takes the price-difference
                            // branch.
                            if (item.codeType == Constants.TRADE_HEYUE_TYPE_QIQUAN && hy.FOptionStyle != "E")
                            {
                                // Take a buy with real open price 3, real current price 4, 2 lots
                                // and unit 10. royalty is "-60", optionValue is "80" and
                                // optionProfit is 20. The same sell gives royalty "60",
                                // optionValue "-80" and optionProfit -20. The sum is taken before
                                // the strings are rounded.
                                decimal royaltyValue = Utils.getRealPrice(mInfo, openPriceDe) * unit * okNumberInt;
                                item.royalty = plusMinusFlagF + royaltyValue.ToString();

                                decimal optionValue = Utils.getRealPrice(mInfo, currPriceDe) * unit * okNumberInt;
                                item.optionValue = plusMinusFlagO + optionValue.ToString();

                                item.optionProfit = (Utils.PaseDecimal(item.optionValue) + Utils.PaseDecimal(item.royalty)).ToString();


                                item.royalty = Utils.getFormatMoney_DotLenOld(item.royalty, moneyDotLen);
                                item.optionValue = Utils.getFormatMoney_DotLenOld(item.optionValue, moneyDotLen);
                                item.optionProfit = Utils.getFormatMoney_DotLenOld(item.optionProfit, moneyDotLen);

                                item.fuying = "";
                                item.todayTotalProfit = "";
                            }
                            else
                            {
                                // A zero price (oldTradePrice parsed as 0) skips the position,
                                // leaving fuying at the formatted zero set above.
                                if (currPriceDe == 0)
                                {
                                    continue;
                                }
                                // Profit is the real-price difference times the held count times
                                // unit. For example, a difference of 5 with 2 lots and unit 10
                                // gives 100, which is then rounded to moneyDotLen.
                                item.fuying = (marketProfit * okNumberInt * unit).ToString();
                                item.todayTotalProfit = (marketTodayProfit * okNumberInt * unit).ToString();

                                item.fuying = Utils.getFormatMoney_DotLenOld(item.fuying, moneyDotLen);
                                item.todayTotalProfit = Utils.getFormatMoney_DotLenOld(item.todayTotalProfit, moneyDotLen);
                            }
                        }
                    }


                    // Second stage: inner holdings, whose counts and prices are already numeric.
                    // Quote prices are read with PaseDecimal, and a zero result triggers the
                    // oldTradePrice fallback.
                    for (int j = 0; j < holdDataListInner.Count; j++)
                    {
                        CybeRa.bean.HoldInfoInner innerItem = holdDataListInner[j];
                        StockInfo mInnerInfo = getStockInfoByCode(innerItem.code);
                        int cutOffDotLen = 0;
                        if (mInnerInfo != null)
                        {
                            decimal unit = Utils.getRealUnitValue(mInnerInfo);
                            cutOffDotLen = getMoneyDotLength_Carry(mInnerInfo);

                            // holdProfit is reset here but not recalculated in this method; the
                            // fund totals read holdProfitMarket instead.
                            innerItem.holdProfit = 0;

                            // The raw lastPrice is used first, then oldTradePrice. If both are
                            // zero, the display price is blanked and the item is skipped with
                            // fuyingBuy and fuyingSale unchanged.
                            decimal currPriceDe = Utils.PaseDecimal(mInnerInfo.lastPrice);
                            if (currPriceDe == 0)
                            {
                                currPriceDe = Utils.PaseDecimal(mInnerInfo.oldTradePrice);
                                if (currPriceDe == 0)
                                {
                                    innerItem.currPrice = "";
                                    innerItem.holdProfit = 0;
                                    continue;
                                }
                            }

                            // This blank-display check reads the quote's currPrice field, not
                            // lastPrice as the first stage does.
                            if (Utils.isNull(mInnerInfo.currPrice))
                            {
                                innerItem.currPrice = "";
                            }
                            else
                            {
                                innerItem.currPrice = Utils.getFormatMoney_DotLenOld(currPriceDe.ToString(), cutOffDotLen);
                            }

                            int okNumberInt = 0;
                            decimal okAdvPriceDe = 0;
                            decimal openPriceDe = 0;
                            decimal marketTodayProfit = 0;
                            decimal marketTotalProfit = 0;

                            // Buy and sell sides are handled independently, so a holding with both
                            // counts above zero gets both fuyingBuy and fuyingSale. A side whose
                            // count is zero keeps whatever its field already held. Both sides
                            // measure against the open price, so a real-price difference of 2 with
                            // 3 lots and unit 5 gives 30.
                            if (innerItem.totalHoldBuyNumber > 0)
                            {
                                okNumberInt = innerItem.totalHoldBuyNumber;
                                okAdvPriceDe = innerItem.totalHoldBuyAdvPriceAct;
                                openPriceDe = innerItem.openPriceBuyAct;

                                marketTodayProfit = Utils.getRealPrice(mInnerInfo, currPriceDe) - Utils.getRealPrice(mInnerInfo, openPriceDe);
                                marketTotalProfit = marketTodayProfit * okNumberInt * unit;

                                innerItem.fuyingBuy = Utils.getFormatMoney_DotLenOld(marketTotalProfit.ToString(), moneyDotLen);
                            }

                            if (innerItem.totalHoldSaleNumber > 0)
                            {
                                okNumberInt = innerItem.totalHoldSaleNumber;
                                okAdvPriceDe = innerItem.totalHoldSaleAdvPriceAct;
                                openPriceDe = innerItem.openPriceSaleAct;

                                marketTodayProfit = Utils.getRealPrice(mInnerInfo, openPriceDe) - Utils.getRealPrice(mInnerInfo, currPriceDe);
                                marketTotalProfit = marketTodayProfit * okNumberInt * unit;

                                innerItem.fuyingSale = Utils.getFormatMoney_DotLenOld(marketTotalProfit.ToString(), moneyDotLen);
                            }

                        }
                    }


                    // Third stage: the per-currency fund rows. The base-currency row is skipped
                    // here, and frushBase later fills it with the converted sum of the other rows.
                    // Each row adds up the position results that share its accountNo.
                    for (int j = 0; j < ZiJinDataList.Count; j++)
                    {
                        if (ZiJinDataList[j].currencyNo == baseCurrencyNo)
                            continue;
                        decimal preFuYing = 0;
                        decimal todayTotalProfit = 0;
                        decimal optionValue = 0;
                        decimal optionProfit = 0;
                        decimal userBalance = 0;
                        for (int i = 0; i < ChiCangDataList.Count; i++)
                        {
                            if (ZiJinDataList[j].accountNo == ChiCangDataList[i].accountNo)
                            {
                                // Blank fuying or todayTotalProfit values from skipped positions
                                // count as zero, so a position without a price adds nothing to its
                                // account.
                                preFuYing += Utils.PaseDecimal(Utils.isNull(ChiCangDataList[i].fuying) ? "0" : ChiCangDataList[i].fuying);
                                todayTotalProfit += Utils.PaseDecimal(Utils.isNull(ChiCangDataList[i].todayTotalProfit) ? "0" : ChiCangDataList[i].todayTotalProfit);

                                decimal tempOptionValue = Utils.PaseDecimal(ChiCangDataList[i].optionValue);
                                optionValue += tempOptionValue;
                                // userBalance collects only negative option values. For example,
                                // option values 80 and -50 add 30 to optionValue but only -50 to
                                // userBalance, and userBalance is then added into todayTotal.
                                userBalance += tempOptionValue > 0 ? 0 : tempOptionValue;//负的期权价值
                                optionProfit += Utils.PaseDecimal(Utils.isNull(ChiCangDataList[i].optionProfit) ? "0" : ChiCangDataList[i].optionProfit);//期权单个合约的盈亏
                            }
                        }

                        // With inner trading on, inner holdings of the same account add the
                        // floating profit of both sides plus their holdProfitMarket.
                        if (InnerTradeFlag)
                        {
                            for (int i = 0; i < holdDataListInner.Count; i++)
                            {
                                if (ZiJinDataList[j].accountNo == holdDataListInner[i].accountNo)
                                {
                                    preFuYing += Utils.PaseDecimal(holdDataListInner[i].fuyingBuy) + Utils.PaseDecimal(holdDataListInner[i].fuyingSale);
                                    todayTotalProfit += holdDataListInner[i].holdProfitMarket;
                                }
                            }
                        }

                        // The four summed figures are written back as rounded strings. The
                        // todayTotal sum below uses the unrounded preFuYing and userBalance.
                        ZiJinDataList[j].preFuYing = Utils.getFormatMoney_DotLenOld(preFuYing.ToString(), moneyDotLen);
                        ZiJinDataList[j].todayTotalProfit = Utils.getFormatMoney_DotLenOld(todayTotalProfit.ToString(), moneyDotLen);
                        ZiJinDataList[j].optionValue = Utils.getFormatMoney_DotLenOld(optionValue.ToString(), moneyDotLen);
                        ZiJinDataList[j].optionProfit = Utils.getFormatMoney_DotLenOld(optionProfit.ToString(), moneyDotLen);

                        decimal oldAccountDe = 0;
                        decimal unaccountProfitDe = 0;
                        decimal unexpiredProfitDe = 0;
                        decimal todayTotalDe = 0;
                        decimal promiseMoneyDe = 0;
                        decimal freezenMoneyDe = 0;
                        decimal credit = 0;
                        // todayTotal = todayAccount + floating profit + unaccountProfit +
                        // unexpiredProfit + credit + negative option value. If any of the four
                        // strings fails to parse, todayTotal keeps its earlier value, and the two
                        // available-funds figures below are derived from that older total.
                        if (decimal.TryParse(ZiJinDataList[j].todayAccount, out oldAccountDe)
                            && decimal.TryParse(ZiJinDataList[j].unaccountProfit, out unaccountProfitDe)
                            && decimal.TryParse(ZiJinDataList[j].unexpiredProfit, out unexpiredProfitDe)
                            && decimal.TryParse(ZiJinDataList[j].credit, out credit)
                            )
                        {
                            ZiJinDataList[j].todayTotal = Utils.getFormatMoney_DotLenOld((oldAccountDe + preFuYing + unaccountProfitDe + unexpiredProfitDe + credit + userBalance).ToString(), moneyDotLen);

                        }
                        if (decimal.TryParse(ZiJinDataList[j].todayTotal, out todayTotalDe) && decimal.TryParse(ZiJinDataList[j].promiseMoney, out promiseMoneyDe) && decimal.TryParse(ZiJinDataList[j].freezenMoney, out freezenMoneyDe))
                        {
                            // For example, todayTotal 10000, promiseMoney 2000 and freezenMoney
                            // 500 give todayCanUse 7500. The total is read back from the formatted
                            // string just written, so the rounded figure is used.
                            ZiJinDataList[j].todayCanUse = Utils.getFormatMoney_DotLenOld((todayTotalDe - promiseMoneyDe - freezenMoneyDe).ToString(), moneyDotLen);
                        }

                        //最小可用保证金：下单时是否足够的判断
                        decimal DiscountPromiseMoney = 0;
                        decimal DiscountFreezenMoney = 0;
                        if (decimal.TryParse(ZiJinDataList[j].todayTotal, out todayTotalDe) && decimal.TryParse(ZiJinDataList[j].DiscountPromiseMoney, out DiscountPromiseMoney) && decimal.TryParse(ZiJinDataList[j].DiscountFreezenMoney, out DiscountFreezenMoney))
                        {
                            // The same subtraction with the discounted margin and frozen amounts
                            // gives TradingCanUse. A change in the base row's value later triggers
                            // the maximum-volume recalculation in frushBase.
                            ZiJinDataList[j].TradingCanUse = Utils.getFormatMoney_DotLenOld((todayTotalDe - DiscountPromiseMoney - DiscountFreezenMoney).ToString(), moneyDotLen);
                        }
                    }
                    // This call must come after the per-currency rows are updated, since it sums
                    // them into the base-currency row. It runs on this background thread.
                    // Dispatcher.Invoke then runs frush_Status on the UI thread and waits for it
                    // to finish.
                    frushBase();

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        frush_Status();
                    }));


                    // Fourth stage: position details, walked from last to first; nothing is
                    // removed here. The price, open-price and count rules match the first stage,
                    // with these differences: lastPrice is parsed without getMarketHideData,
                    // displayFlag is not read, starting zeros use cutOffDotLen, and the hold price
                    // and count come from the detail's own okAdvPrice and okNumber.
                    for (int j = ChiCangDetailDataList.Count - 1; j >= 0; j--)
                    {
                        ChiCangDetailInfo item = ChiCangDetailDataList[j];
                        StockInfo mInfo = getStockInfoByCode(item.code);
                        int cutOffDotLen = 0;
                        if (mInfo != null)
                        {
                            decimal unit = Utils.getRealUnitValue(mInfo);
                            cutOffDotLen = getMoneyDotLength_Carry(mInfo);
                            item.preFuYing = Utils.getFormatMoney_DotLenOld("0", cutOffDotLen);
                            item.todayFuYing = Utils.getFormatMoney_DotLenOld("0", cutOffDotLen);


                            decimal currPriceDe = 0;
                            if (!decimal.TryParse(mInfo.lastPrice, out currPriceDe) || currPriceDe == 0)
                            {
                                if (!decimal.TryParse(mInfo.oldTradePrice, out currPriceDe))
                                {
                                    item.currPrice = "";
                                    item.preFuYing = "";
                                    item.todayFuYing = "";
                                    item.optionValue = "";
                                    item.optionProfit = "";
                                    continue;
                                }
                            }

                            if (Utils.isNull(mInfo.lastPrice))
                            {
                                item.currPrice = "";
                            }
                            else
                            {
                                item.currPrice = Utils.getFormatMoney_DotLenOld(currPriceDe.ToString(), cutOffDotLen);
                            }

                            decimal openPriceDe = 0;
                            if (!decimal.TryParse(item.openPrice, out openPriceDe))
                            {
                                continue;
                            }

                            int okNumberInt = 0;
                            decimal okAdvPriceDe = 0;
                            string okNumber = "0";
                            string okAdvPrice = "0";
                            decimal marketProfit = 0;
                            decimal marketTodayProfit = 0;

                            okNumber = item.okNumber;
                            okAdvPrice = item.okAdvPrice;

                            if (!decimal.TryParse(okAdvPrice, out okAdvPriceDe))
                            {
                                continue;
                            }

                            if (!int.TryParse(okNumber, out okNumberInt))
                            {
                                continue;
                            }

                            string plusMinusFlagF = "";
                            string plusMinusFlagO = "";
                            if (item.buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                plusMinusFlagF = "-";
                                marketProfit = Utils.getRealPrice(mInfo, currPriceDe) - Utils.getRealPrice(mInfo, openPriceDe);
                                marketTodayProfit = Utils.getRealPrice(mInfo, currPriceDe) - Utils.getRealPrice(mInfo, okAdvPriceDe);
                            }
                            else
                            {
                                plusMinusFlagO = "-";
                                marketProfit = Utils.getRealPrice(mInfo, openPriceDe) - Utils.getRealPrice(mInfo, currPriceDe);
                                marketTodayProfit = Utils.getRealPrice(mInfo, okAdvPriceDe) - Utils.getRealPrice(mInfo, currPriceDe);
                            }

                            // Unlike the first stage, every option takes this branch whatever its
                            // FOptionStyle.
                            if (item.codeType == Constants.TRADE_HEYUE_TYPE_QIQUAN)
                            {
                                decimal royaltyValue = Utils.getRealPrice(mInfo, openPriceDe) * unit * okNumberInt;
                                item.royalty = plusMinusFlagF + royaltyValue.ToString();

                                decimal optionValue = Utils.getRealPrice(mInfo, currPriceDe) * unit * okNumberInt;
                                item.optionValue = plusMinusFlagO + optionValue.ToString();

                                item.optionProfit = (Utils.PaseDecimal(item.royalty) + Utils.PaseDecimal(item.optionValue)).ToString();

                                // For the hold type mapped from code "1", royalty is reset to an
                                // empty string before formatting. optionProfit has already been
                                // computed, so it still includes the premium.
                                if (item.chicangType == Utils.getHoldTypeByCode("1"))
                                {
                                    item.royalty = "";
                                }

                                item.royalty = Utils.getFormatMoney_DotLenOld(item.royalty, moneyDotLen);
                                item.optionValue = Utils.getFormatMoney_DotLenOld(item.optionValue, moneyDotLen);
                                item.optionProfit = Utils.getFormatMoney_DotLenOld(item.optionProfit, moneyDotLen);

                                item.preFuYing = "";
                                item.todayFuYing = "";

                            }
                            else
                            {
                                if (currPriceDe == 0)
                                {
                                    continue;
                                }
                                item.preFuYing = (marketProfit * okNumberInt * unit).ToString();
                                item.todayFuYing = (marketTodayProfit * okNumberInt * unit).ToString();

                                item.preFuYing = Utils.getFormatMoney_DotLenOld(item.preFuYing, moneyDotLen);
                                item.todayFuYing = Utils.getFormatMoney_DotLenOld(item.todayFuYing, moneyDotLen);
                            }
                        }
                    }


                    #region  需要止盈止损，但如果程序刚刚启动的时候，不进行该判断。（等待成功从交易所加载持仓后）,不允许平仓的时候直接跳过
                    // Automatic loss close. It runs only when the feature is on, when it has not
                    // already fired (canTradeAgainFlag), and when loadDataFlag is false. It reads
                    // the base-currency row that frushBase filled earlier in this pass.
                    if (this.needKuiSunAutoCloseFlag && this.canTradeAgainFlag && !loadDataFlag)
                    {
                        ZiJinInfo info = ZiJinDataList.FirstOrDefault(p => p.currencyNo == baseCurrencyNo);
                        if (info != null)
                        {
                            // total = closed profit + unaccountProfit + unexpiredProfit + floating
                            // profit - operationMoney. With needKuiSunMoney at 5000, a total of
                            // -5200 is at or below -5000 and triggers the close; -4800 does not.
                            decimal total = Utils.PaseDecimal(info.prePingYing) + Utils.PaseDecimal(info.unaccountProfit) + Utils.PaseDecimal(info.unexpiredProfit) + Utils.PaseDecimal(info.preFuYing) - Utils.PaseDecimal(info.operationMoney);
                            if (total <= -needKuiSunMoney)
                            {
                                // Orders are cancelled before the market close orders are sent.
                                // canTradeAgainFlag is cleared afterwards, so later passes skip
                                // this block while it stays false.
                                cancelAllWeiTuoData();
                                //第二步：将所有持仓平仓，而且只进行平仓
                                for (int i = 0; i < ChiCangDataList.Count; i++)
                                {
                                    ChiCangInfo cc = ChiCangDataList[i];
                                    doMarketPingCang(cc, false);
                                }
                                canTradeAgainFlag = false;
                            }
                        }
                    }
                    #endregion

                }
                catch (Exception ex)
                {
                    // An exception ends the current pass only. Items handled before it keep their
                    // new values, later ones keep the old values, and the loop goes on after the
                    // next one-second sleep.
                    exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "frushfuyingdata");
                }
            }
        }
        #endregion



        //刷新界面底部资金
        private void frushBase()
        {
            // Converts each currency row to the base currency and writes the totals into the
            // base-currency row. It then derives balance, risk rate and profit rate from those
            // totals. Exceptions are logged, and the row keeps whatever fields were already
            // assigned.
            try
            {
                ZiJinInfo sum = new ZiJinInfo();
                sum.freezenMoney = "0";
                sum.inMoney = "0";
                sum.oldAccount = "0";
                sum.oldCanUse = "0";
                sum.oldTotal = "0";
                sum.operationMoney = "0";
                sum.outMoney = "0";
                sum.prePingYing = "0";
                sum.preTotalProfit = "0";
                sum.promiseMoney = "0";
                sum.todayAccount = "0";
                sum.todayCanUse = "0";
                sum.TradingCanUse = "0";
                sum.todayTotal = "0";
                sum.todayTotalProfit = "0";
                sum.preFuYing = "0";
                sum.keepDeposit = "0";
                sum.unaccountProfit = "0";
                sum.unexpiredProfit = "0";
                sum.optionProfit = "0";
                sum.optionValue = "0";
                sum.royalty = "0";
                // The loop starts at index 1, so entry 0 is never added. Each field adds
                // transferMoneyToBase(value, currencyRate) to the running total. That total is
                // parsed and formatted again at every step, so it is rounded to moneyDotLen after
                // each row.
                for (int i = 1; i < ZiJinDataList.Count; i++)
                {
                    ZiJinInfo zi = ZiJinDataList[i];


                    #region
                    sum.freezenMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.freezenMoney) + Utils.transferMoneyToBase(zi.freezenMoney, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.inMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.inMoney) + Utils.transferMoneyToBase(zi.inMoney, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.oldAccount = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.oldAccount) + Utils.transferMoneyToBase(zi.oldAccount, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.oldCanUse = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.oldCanUse) + Utils.transferMoneyToBase(zi.oldCanUse, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.oldTotal = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.oldTotal) + Utils.transferMoneyToBase(zi.oldTotal, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.operationMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.operationMoney) + Utils.transferMoneyToBase(zi.operationMoney, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.outMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.outMoney) + Utils.transferMoneyToBase(zi.outMoney, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.prePingYing = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.prePingYing) + Utils.transferMoneyToBase(zi.prePingYing, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.preTotalProfit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.preTotalProfit) + Utils.transferMoneyToBase(zi.preTotalProfit, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.promiseMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.promiseMoney) + Utils.transferMoneyToBase(zi.promiseMoney, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.todayAccount = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.todayAccount) + Utils.transferMoneyToBase(zi.todayAccount, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.todayCanUse = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.todayCanUse) + Utils.transferMoneyToBase(zi.todayCanUse, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.TradingCanUse = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.TradingCanUse) + Utils.transferMoneyToBase(zi.TradingCanUse, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.todayTotal = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.todayTotal) + Utils.transferMoneyToBase(zi.todayTotal, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.todayTotalProfit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.todayTotalProfit) + Utils.transferMoneyToBase(zi.todayTotalProfit, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.preFuYing = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.preFuYing) + Utils.transferMoneyToBase(zi.preFuYing, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.keepDeposit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.keepDeposit) + Utils.transferMoneyToBase(zi.keepDeposit, zi.currencyRate)).ToString(), moneyDotLen);

                    sum.unaccountProfit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.unaccountProfit) + Utils.transferMoneyToBase(zi.unaccountProfit, zi.currencyRate)).ToString(), moneyDotLen);

                    sum.unexpiredProfit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.unexpiredProfit) + Utils.transferMoneyToBase(zi.unexpiredProfit, zi.currencyRate)).ToString(), moneyDotLen);

                    sum.optionValue = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.optionValue) + Utils.transferMoneyToBase(zi.optionValue, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.optionProfit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.optionProfit) + Utils.transferMoneyToBase(zi.optionProfit, zi.currencyRate)).ToString(), moneyDotLen);
                    sum.royalty = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.royalty) + Utils.transferMoneyToBase(zi.royalty, zi.currencyRate)).ToString(), moneyDotLen);
                    #endregion
                }

                // With no rows, the loop has done nothing and the method returns before touching
                // any row.
                if (ZiJinDataList.Count == 0)
                    return;

                // If no row has the base currency, the totals are discarded and no row is updated.
                ZiJinInfo zj = ZiJinDataList.FirstOrDefault(p => p.currencyNo == baseCurrencyNo);
                bool isMaxChanged = false;
                if (zj != null)
                {
                    // TradingCanUse is compared as formatted strings before it is overwritten.
                    // Only a change triggers the maximum-volume recalculation at the end.
                    if (zj.TradingCanUse != sum.TradingCanUse)
                        isMaxChanged = true;

                    zj.freezenMoney = sum.freezenMoney;
                    zj.inMoney = sum.inMoney;
                    zj.oldAccount = sum.oldAccount;
                    zj.oldCanUse = sum.oldCanUse;
                    zj.oldTotal = sum.oldTotal;
                    zj.operationMoney = sum.operationMoney;
                    zj.outMoney = sum.outMoney;
                    zj.preTotalProfit = sum.preTotalProfit;
                    zj.promiseMoney = sum.promiseMoney;
                    zj.todayAccount = sum.todayAccount;
                    zj.todayCanUse = sum.todayCanUse;
                    zj.TradingCanUse = sum.TradingCanUse;
                    zj.todayTotal = sum.todayTotal;
                    zj.todayTotalProfit = sum.todayTotalProfit;
                    zj.preFuYing = sum.preFuYing;
                    zj.prePingYing = sum.prePingYing;
                    zj.keepDeposit = sum.keepDeposit;
                    zj.unaccountProfit = sum.unaccountProfit;
                    zj.unexpiredProfit = sum.unexpiredProfit;
                    zj.optionValue = sum.optionValue;
                    zj.optionProfit = sum.optionProfit;
                    zj.royalty = sum.royalty;


                    // userBalance is todayTotal minus fAddCapital; for example, 10000 - 1500 =
                    // 8500.
                    sum.userBalance = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sum.todayTotal) - Utils.PaseDecimal(zj.fAddCapital)).ToString(), moneyDotLen);
                    zj.userBalance = sum.userBalance;


                    // Risk rate = margin / total * 100, so 2000 / 10000 * 100 gives 20, formatted
                    // and followed by "%". A total that is not above zero, or a zero margin,
                    // leaves the rate blank, which also prevents division by zero.
                    if (!Utils.isNull(zj.todayTotal) && Utils.PaseDecimal(zj.todayTotal) > 0 && Utils.PaseDecimal(zj.promiseMoney) != 0)
                    {
                        zj.riskRate = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(zj.promiseMoney) / Utils.PaseDecimal(zj.todayTotal) * 100).ToString(), moneyDotLen) + "%";
                    }
                    else
                    {
                        zj.riskRate = "";
                    }

                    //原品种盈亏：浮盈+平盈+不到帐盈亏+不到期盈亏
                    decimal originalTotalProfit = 0;
                    // Blank fields are left out of the profit sum instead of being parsed.
                    if (!Utils.isNull(zj.preFuYing))
                    {
                        originalTotalProfit += Utils.PaseDecimal(zj.preFuYing);
                    }
                    if (!Utils.isNull(zj.prePingYing))
                    {
                        originalTotalProfit += Utils.PaseDecimal(zj.prePingYing);
                    }
                    if (!Utils.isNull(zj.unaccountProfit))
                    {
                        originalTotalProfit += Utils.PaseDecimal(zj.unaccountProfit);
                    }
                    if (!Utils.isNull(zj.unexpiredProfit))
                    {
                        originalTotalProfit += Utils.PaseDecimal(zj.unexpiredProfit);
                    }

                    // Profit rate = summed profit / total * 100. For example, 500 against 10000
                    // gives 5 followed by "%". A zero profit or a zero total leaves it blank.
                    if (originalTotalProfit != 0 && Utils.PaseDecimal(zj.todayTotal) != 0)
                    {
                        zj.profitRate = Utils.getFormatMoney_DotLenOld((originalTotalProfit / Utils.PaseDecimal(zj.todayTotal) * 100).ToString(), moneyDotLen) + "%";
                    }
                    else
                    {
                        zj.profitRate = "";
                    }
                }
                // Dispatcher.Invoke waits until the UI thread has run the recalculation, so this
                // thread blocks for that time.
                if (isMaxChanged)
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        calAndShowMaxBuySaleVol();
                    }));
            }

            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "frushBase");
            }

        }


        #region   ------刷新行情列表的代码-------

        #region 委托线程

        /// <summary>
        /// Signature used to start FrushMarketDataFull through asynchronous delegate invocation.
        /// </summary>
        public delegate void FrushHangQingListEvent();
        #endregion

        /// <summary>
        /// BeginInvoke starts FrushMarketDataFull on a thread-pool thread and returns at once. The
        /// catch covers only the start, not errors inside the loop.
        /// </summary>
        public void beginFrushMarketDataFull()
        {
            try
            {
                FrushHangQingListEvent f = new FrushHangQingListEvent(FrushMarketDataFull);
                f.BeginInvoke(null, null);//异步
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }


        //刷新函数
        public void FrushMarketDataFull()
        {
            // The loop waits two seconds before taking records from the queue. flag is never
            // cleared, so the loop then runs for the life of the process.
            Thread.Sleep(2000);
            bool flag = true;
            while (flag)
            {
                try
                {
                    Thread.Sleep(10);//规定10ms刷新一次界面

                    // Each 10 ms pass handles at most one record, taking the oldest first. The
                    // record is removed only after generateMarketData returns, so a record that
                    // throws stays at the head and is tried again on the next pass.
                    if (marketDataFullList.Count > 0)
                    {
                        string rec = marketDataFullList[0];
                        generateMarketData(rec);
                        marketDataFullList.RemoveAt(0);
                    }
                }
                catch (Exception ex)
                {
                    exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                }
            }
        }
        #endregion

        protected bool openSamsungAPIWindow()
        {
            try
            {
                // FindWindow with a null class name matches any top-level window by its exact
                // title. A zero handle means no such window is open, so the user is told to start
                // that program first and false is returned.
                IntPtr window = Win32API.FindWindow(null, "SSFEXCEL_SORIMACHI");
                if (window.ToInt32() == 0)
                {
                    System.Windows.Forms.MessageBox.Show("必须先启动登录三星的Ordering System of Excel,再使用本系统");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // A failed lookup is logged and treated the same as a missing window.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "opensamsunapiwindow");
                return false;
            }

            return true;
        }
    }
}
