/*
 * Builds a live bid and ask quote for a two- or three-leg strategy from the quotes of its legs.
 * The legs in selfList are resolved to cached StockInfo objects, and their prices replace p1, p2
 * and p3 in copies of the price formula. Each copy is then evaluated, and volumes come from the
 * leg that supports the fewest whole units. The tick-rounded result is written into the strategy's
 * StockInfo, followed by colours, follow price and the depth popup, and pending strategy orders
 * are cancelled when a side has no price. Every entry point ends in updateStrategyMarketInfo,
 * where isFreshFlag, claimed under freshLock, makes a call that finds another run in progress
 * return without calculating.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommonClassLib;
using CybeRa.common;
using CommonFunction;

namespace CybeRa.bean
{
    /// <summary>
    /// One instance describes one strategy: its identity fields, the price formula, the type
    /// selectors, the leg list and the text of the last computed quote. The cached leg references
    /// and the busy flags are instance state, so every market update that runs on this object
    /// shares them. freshLock is the only lock, and it guards just the check and claim of
    /// isFreshFlag.
    /// </summary>
    public class StrategyCombination
    {
        /// <summary>
        /// These are default parameters for the difference and ratio price types. Nothing in this
        /// class reads them.
        /// </summary>
        public decimal priceParam_chajia = 0.0m;
        public decimal priceParam_bijia = 1.0m;
        /// <summary>
        /// Legs in formula order. Entry 0 fills p1, and its SaleBuy decides which side of every
        /// leg's book feeds the buy and sell quotes. Entry 1 fills p2 and entry 2 fills p3. Each
        /// entry's quantity divides its leg's volume, and for entries 1 and 2 the safeDeep and
        /// SuportQuantity values control the price offset.
        /// </summary>
        public ObservableCollection<StrategyDetailDef> selfList;
        public String fKeyId { get; set; }
        public String fName { get; set; }
        public String fCode { get; set; }
        /// <summary>
        /// Picks the formula fill branch together with priceTypeDetailType. A value that matches
        /// neither PRICETYPE_CHAJIA nor PRICETYPE_BIJIA leaves p2 and p3 unreplaced in both formula
        /// copies.
        /// </summary>
        public String priceType { get; set; }
        /// <summary>
        /// The two-leg path compares this with the plain detail constants and the three-leg path
        /// with the constants ending in 2. The value must therefore match the leg count for any
        /// follower price to be filled in.
        /// </summary>
        public String priceTypeDetailType { get; set; }
        public String priceError { get; set; }
        public String priceCal { get; set; }
        /// <summary>
        /// Decimal places used to format the raw formula results into sBuyPrice and sSalePrice. The
        /// published prices are formatted again with the strategy instrument's dotLength after tick
        /// rounding, so this value only shapes the intermediate text.
        /// </summary>
        public int dotLen { get; set; }


        #region 策略相关数据
        public String sNewPrice { get; set; }

        /// <summary>
        /// Raw buy formula result as text. It is parsed back with PaseDecimal before tick rounding,
        /// so its format has to stay parseable.
        /// </summary>
        public String sBuyPrice { get; set; }

        public String sSalePrice { get; set; }

        /// <summary>
        /// Whole strategy units available on the buy side, written as text by the volume step of
        /// whichever leg branch ran. An early return leaves the text from the last completed
        /// calculation in place.
        /// </summary>
        public String sBuyNum { get; set; }

        /// <summary>
        /// Sell-side counterpart of sBuyNum, computed from the opposite book sides of each leg.
        /// </summary>
        public String sSaleNum { get; set; }

        public String sCurrNum { get; set; }

        public String sYClosePrice { get; set; }

        public String closePrice { get; set; }

        public String openPrice { get; set; }

        public String contractDate { get; set; }

        public int minNum { get; set; }

        /// <summary>
        /// Price formula text with p1, p2 and p3 as placeholders for leg prices. Every update
        /// copies it into separate buy and sell strings, so the calculation never changes this
        /// field.
        /// </summary>
        public String price { get; set; }

        public String priceOriginal { get; set; }

        public decimal minChangePrice { get; set; }

        public String lastTradeDate { get; set; }

        public String manualZhuiDanBeyondNum = "5";

        public String manualPingZhuDongBeyondNum = "5";

        public String beidongPriceCalType = "1";

        public String autoCancelZhuDong = "1";

        public String autoCancelCeLue = "1";

        public String danTuiVoiceNotice = "1";

        public int maxNum { get; set; }

        #endregion

        #region 构造函数
        /// <summary>
        /// The leg list starts empty. At least two legs must be added before the first update,
        /// because the update indexes entries 0 and 1 without a count check, and an empty list ends
        /// up in its catch block.
        /// </summary>
        public StrategyCombination()
        {
            selfList = new ObservableCollection<StrategyDetailDef>();
        }
        #endregion

        #region 计算方法
        /// <summary>
        /// Busy flag for updateStrategyMarketInfo. It is set to true only inside freshLock. It is
        /// cleared without the lock on each exit path, read without it by SetNewMarketInfo, and
        /// reset by initMarketInfo.
        /// </summary>
        public bool isFreshFlag = false;

        /// <summary>
        /// Raised when an update is dropped because another one is running, both in the locked
        /// check and in SetNewMarketInfo. Nothing in this class lowers it again.
        /// </summary>
        public bool needFreshNew = false;

        private StockInfo needFreshStrategyStockInfo = null;

        private int nums = 0;

        /// <summary>
        /// Makes the check and the claim of isFreshFlag one atomic step, so two threads arriving
        /// together cannot both see the flag clear and both start a calculation. The calculation
        /// itself runs outside the lock.
        /// </summary>
        private readonly object freshLock = new object();

        //方法调用
        public void initMarketInfo(StockInfo mainInfo, List<StockInfo> detailInfoList)
        {
            // Each detail entry runs one full recalculation. The busy flag is reset before each
            // one, so a stale flag from an earlier run cannot block the batch.
            if (detailInfoList != null && detailInfoList.Count > 0 && mainInfo != null)
            {
                // The strategy passed as mainInfo is the same on every pass. Each entry therefore
                // triggers a full recalculation of that one strategy from the current leg prices.
                // The detail entry is handed along but does not feed any price.
                foreach (StockInfo detailInfo in detailInfoList)
                {
                    isFreshFlag = false;

                    // Argument order matters here: the detail entry goes first and the strategy
                    // second, matching SetNewMarketInfo(info, newStockInfo).
                    SetNewMarketInfo(detailInfo, mainInfo);
                }
            }
        }

        /// <summary>
        /// Cached leg for selfList[0], the source of p1. It is looked up through the strategy's
        /// mainWin on the first update and reused afterwards. While the lookup returns null, the
        /// next update tries again, because the cache test is a plain null check.
        /// </summary>
        public StockInfo zhudong = null;
        /// <summary>
        /// Cached leg for selfList[1], the source of p2 in both two- and three-leg strategies. It
        /// is filled the same lazy way as zhudong.
        /// </summary>
        public StockInfo beidong1 = null;
        /// <summary>
        /// Cached leg for selfList[2], the source of p3. Only a three-leg strategy fills it, so it
        /// stays null for two-leg strategies.
        /// </summary>
        public StockInfo beidong2 = null;

        /// <summary>
        /// 记录异常信息类
        /// </summary>
        /// <param name="stock"></param>
        /// <param name="ex"></param>
        public void logException(StockInfo stock, Exception ex)
        {
            try
            {
                // Logging failures are swallowed so that an error inside the logger can never
                // break quote calculation.
                if (stock != null && ex != null)
                {
                    // Hands the exception to the StockInfo's own logger. A null stock or exception
                    // makes the call do nothing.
                    stock.logException(ex);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///记录异常信息类
        /// </summary>
        /// <param name="stock"></param>
        /// <param name="errorMsg"></param>
        public void logException(StockInfo stock, String errorMsg)
        {
            try
            {
                // The message is written only when the stock has a main window. It goes to that
                // window's exception log at SYSTEMERROR level.
                if (stock != null && stock.mainWin != null && errorMsg != null)
                {
                    stock.mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, errorMsg);
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Recomputes the strategy quote held in strategyStockInfo from the cached leg quotes;
        /// detailStockInfo is never read. The steps run in a fixed order: resolve legs, claim the
        /// busy flag, build the buy and sell formula strings, evaluate them and compute volumes. It
        /// then aborts if an enabled side gave NaN, otherwise rounds and publishes prices,
        /// refreshes colours, follow price and popup, and cancels strategy orders last if a side
        /// went empty. Any return before publishing leaves the previous quote untouched.
        /// </summary>
        public void updateStrategyMarketInfo(StockInfo detailStockInfo, StockInfo strategyStockInfo)
        {
            // Records whether this call set isFreshFlag. The catch and finally blocks reset the
            // flag only when this is true. A call that leaves because another update is running
            // therefore does not clear that other update's flag.
            bool ownsFreshFlag = false;
            try
            {
                // This return happens before the flag is claimed, so ownsFreshFlag stays false and
                // neither the catch nor the finally block changes isFreshFlag.
                if (strategyStockInfo == null)
                {
                    return;
                }

                // Leg prices are looked up by the codes of selfList[0..2] and cached until
                // AddStrategy clears them when it changes the legs. selfList must hold at least
                // two entries, or the index throws and the catch below logs it.
                if (zhudong == null) { zhudong = strategyStockInfo.mainWin.getStockInfoByCode(selfList[0].code); }
                // These lookups run before the busy check, so even a call that is then dropped
                // fills the leg cache for the next one.
                if (beidong1 == null) { beidong1 = strategyStockInfo.mainWin.getStockInfoByCode(selfList[1].code); }
                // The third leg is looked up only for three-leg strategies. Any other count leaves
                // beidong2 null.
                if (beidong2 == null && selfList.Count == 3) { beidong2 = strategyStockInfo.mainWin.getStockInfoByCode(selfList[2].code); }


                // 若上次策略数据正在计算，则直接放弃本次计算，并记录有新行情的标志位
                lock (freshLock)
                {
                    // Another calculation holds the flag, so this call records that newer data
                    // arrived and leaves. ownsFreshFlag is still false at this point, so the
                    // finally block leaves the flag alone.
                    if (isFreshFlag)
                    {
                        needFreshNew = true;
                        return;
                    }

                    // The flag and ownsFreshFlag are set together inside the lock. From here on,
                    // every way out of the method clears the flag.
                    isFreshFlag = true;
                    ownsFreshFlag = true;
                }

                // A new evaluator is created for each call, so no evaluator state is shared
                // between calls or threads.
                ZDMathExpr formulaValidate = new ZDMathExpr();

                // NaN marks a side that has not been evaluated. The abort check later combines
                // this value with the side's flag to tell a disabled side from a formula that
                // failed.
                double buyPrice = Double.NaN;
                double salePrice = Double.NaN;

                // Without the main leg no formula can be filled. The update stops before any price
                // is written, and the next update retries the lookup.
                if (zhudong == null)
                {
                    isFreshFlag = false;
                    return;
                }

                // Each side gets its own copy of the formula, built up by successive Replace calls
                // for p1, then p2, then p3. A side whose leg price is missing is never evaluated,
                // so a half-filled copy goes nowhere.
                String buy = "";
                String sale = "";

                // Both sides start enabled. A missing leg price can only turn a flag off, and
                // nothing turns it back on within the same call.
                bool buyFlag = true;
                bool saleFlag = true;

                // The main leg fills p1 in the price formula. When that leg is bought, the
                // strategy buy quote uses its bid and the sell quote uses its ask. When that leg
                // is sold, the two are swapped. A missing price turns off only the side that needs
                // it, and the other side can still be quoted.
                if (selfList[0].SaleBuy == Constants.TRADE_BUYSALE_BUY)
                {
                    // A missing main-leg bid disables the buy side here. The test runs on the raw
                    // field, before getMarketHideData is applied to it.
                    if (Utils.isNull(zhudong.buyPrice))
                    {
                        buyFlag = false;
                    }
                    else
                    {
                        // Worked example: with price "p1-p2" and a main-leg bid of 3500, the buy
                        // copy becomes "3500-p2". Replace changes every occurrence, so a formula
                        // may use p1 more than once.
                        buy = price.Replace("p1", Utils.getMarketHideData(zhudong.buyPrice));
                    }

                    if (Utils.isNull(zhudong.salePrice))
                    {
                        saleFlag = false;
                    }
                    else
                    {
                        // With a main-leg ask of 3502, the sell copy becomes "3502-p2". At this
                        // point the two copies differ only in the p1 value.
                        sale = price.Replace("p1", Utils.getMarketHideData(zhudong.salePrice));
                    }
                }
                else if (selfList[0].SaleBuy == Constants.TRADE_BUYSALE_SALE)
                {
                    // With the main leg sold, the roles swap, and now a missing ask is what
                    // disables the buy side.
                    if (Utils.isNull(zhudong.salePrice))
                    {
                        buyFlag = false;
                    }
                    else
                    {
                        // Example: an ask of 3502 with formula "p1-p2" turns the buy copy into
                        // "3502-p2".
                        buy = price.Replace("p1", Utils.getMarketHideData(zhudong.salePrice));
                    }

                    if (Utils.isNull(zhudong.buyPrice))
                    {
                        saleFlag = false;
                    }
                    else
                    {
                        // The bid now feeds the sell quote, so a bid of 3500 makes the sell copy
                        // "3500-p2".
                        sale = price.Replace("p1", Utils.getMarketHideData(zhudong.buyPrice));
                    }
                }

                // Two-leg path: only p1 and p2 are filled, so a formula that also names p3 still
                // contains it in the text handed to the evaluator.
                if (selfList.Count == 2)
                {
                    // A follower that could not be resolved ends the call before either side is
                    // evaluated. The p1 values already placed are discarded along with the local
                    // strings.
                    if (beidong1 == null)
                    {
                        isFreshFlag = false;
                        return;
                    }

                    // This is the safety offset for a thin second leg: the configured number of
                    // ticks times the leg's minimum price move. For example, safeDeep 2 with a
                    // tick of 0.5 gives 1.0, so an ask of 100 is written into the formula as 101.
                    decimal hideBiDiV = Convert.ToDecimal(selfList[1].safeDeep) * Utils.PaseDecimal(Utils.getMinPriceChange(beidong1));

                    // Every branch of the difference and ratio types fills p2 the same way. The
                    // formula text itself defines how p1 and p2 combine. A priceTypeDetailType
                    // that matches no branch leaves p2 in the string, and evaluating it is
                    // expected to give NaN, which makes the update abort below.
                    if (selfList[0].SaleBuy == Constants.TRADE_BUYSALE_BUY)
                    {
                        if (priceType == Constants.PRICETYPE_CHAJIA)
                        {
                            if (priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI)
                            {
                                // A missing follower ask disables the buy side only. The sell side
                                // below can still be filled from the follower bid.
                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    // The offset is applied only when the quantity the leg needs
                                    // is larger than the volume shown at that price level. The
                                    // price is then pushed away from the market: up for the ask,
                                    // down for the bid. When depth is enough, the raw price is
                                    // used.
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        // Worked example: SuportQuantity 10 against 4 lots shown
                                        // at an ask of 95, with an offset of 1.0, puts 96 into the
                                        // formula. "3500-p2" becomes "3500-96" and evaluates to
                                        // 3404.
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        // The comparison is strict. With SuportQuantity 4 and 4
                                        // lots shown, depth counts as enough and the raw ask of 95
                                        // goes in unchanged.
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    // The sell side checks the bid volume, because the follower
                                    // bid is what fills p2 in this copy.
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        // Worked example: a bid of 94 with 2 lots, SuportQuantity
                                        // 10 and offset 1.0 gives 93. "3502-p2" becomes "3502-93",
                                        // which evaluates to 3409.
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }
                            }
                            else if (priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU)
                            {
                                // This branch places exactly the same leg prices and offsets as
                                // the one above. Only the constant that selects it differs.
                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }
                            }
                        }
                        else if (priceType == Constants.PRICETYPE_BIJIA)
                        {
                            if (priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI)
                            {
                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        // For a ratio formula such as "p1/p2", a follower ask
                                        // pushed up by the offset lowers the buy quote: 3500/96 is
                                        // about 36.46, while 3500/95 is about 36.84.
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        // On the sell side of a ratio the offset works the other
                                        // way: 3502/93 is about 37.66, against about 37.26 for
                                        // 3502/94.
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }
                            }
                            else if (priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU)
                            {
                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }
                            }
                        }

                        // Evaluation happens only for an enabled side. A disabled side keeps NaN,
                        // and both the abort check and the publish step rely on that.
                        if (buyFlag)
                        {
                            buyPrice = formulaValidate.DoExpression(buy);
                        }

                        if (saleFlag)
                        {
                            salePrice = formulaValidate.DoExpression(sale);
                        }

                        // Tradable volume is the smallest number of whole strategy units the legs
                        // can support. Each side's volume divided by the leg's ratio. For example,
                        // 30 / 2 = 15 and 40 / 3 = 13.33 gives min 13.33, which is cut to 13. A
                        // leg quantity of zero throws DivideByZeroException, which is caught and
                        // logged.
                        Decimal newNum = Utils.PaseDecimal(Utils.getMarketHideData(zhudong.buyNumber)) / selfList[0].quantity;

                        // The volumes come from the same book sides whose prices fed the buy
                        // formula: the main-leg bid and the follower ask.
                        Decimal newNum2 = Utils.PaseDecimal(Utils.getMarketHideData(beidong1.saleNumber)) / selfList[1].quantity;

                        if (newNum2 < newNum)
                        {
                            newNum = newNum2;
                        }

                        // A result beyond the int range throws OverflowException from the cast.
                        // The catch block logs it, and the quote is then not published.
                        sBuyNum = ((int)(newNum)).ToString();

                        // Sell volume uses the main-leg ask and the follower bid, matching the
                        // prices in the sell formula. Example: an ask volume of 9 with quantity 1
                        // and a bid volume of 8 with quantity 2 give min(9, 4) = 4.
                        Decimal newNum_1 = Utils.PaseDecimal(Utils.getMarketHideData(zhudong.saleNumber)) / selfList[0].quantity;

                        Decimal newNum2_1 = Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyNumber)) / selfList[1].quantity;

                        if (newNum2_1 < newNum_1)
                        {
                            newNum_1 = newNum2_1;
                        }

                        sSaleNum = ((int)(newNum_1)).ToString();
                    }
                    else if (selfList[0].SaleBuy == Constants.TRADE_BUYSALE_SALE)
                    {
                        // With the main leg sold, the follower's bid fills the buy copy and its
                        // ask fills the sell copy, the reverse of the buy branch above.
                        if (priceType == Constants.PRICETYPE_CHAJIA)
                        {
                            if (priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI)
                            {

                                // The buy side needs the follower bid here. Without it the buy
                                // copy keeps its p2 and is not evaluated.
                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        // Worked example: a follower bid of 94 with 2 lots,
                                        // SuportQuantity 10 and offset 1.0 puts 93 into the buy
                                        // copy, so "3502-p2" becomes "3502-93".
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        // Here the ask is pushed up instead. An ask of 95 with too
                                        // little depth and offset 1.0 becomes 96 in the sell copy.
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }
                            }
                            else if (priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU)
                            {
                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }
                            }
                        }
                        else if (priceType == Constants.PRICETYPE_BIJIA)
                        {
                            if (priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI)
                            {

                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }
                            }
                            else if (priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU)
                            {
                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }
                            }
                        }

                        // Same evaluation rule as in the buy branch: each side is computed only if
                        // its flag survived the fill.
                        if (buyFlag)
                        {
                            buyPrice = formulaValidate.DoExpression(buy);
                        }

                        if (saleFlag)
                        {
                            salePrice = formulaValidate.DoExpression(sale);
                        }

                        // When the main leg is sold, the sides swap: buy volume comes from the
                        // main leg's ask size and the second leg's bid size, and the reverse for
                        // sell.
                        Decimal newNum = Utils.PaseDecimal(Utils.getMarketHideData(zhudong.saleNumber)) / selfList[0].quantity;

                        Decimal newNum2 = Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyNumber)) / selfList[1].quantity;

                        if (newNum2 < newNum)
                        {
                            newNum = newNum2;
                        }

                        // Example: a main-leg ask volume of 12 with quantity 2 gives 6, and a
                        // follower bid volume of 5 with quantity 1 gives 5, so the buy side shows
                        // 5.
                        sBuyNum = ((int)(newNum)).ToString();


                        Decimal newNum_1 = Utils.PaseDecimal(Utils.getMarketHideData(zhudong.buyNumber)) / selfList[0].quantity;

                        Decimal newNum2_1 = Utils.PaseDecimal(Utils.getMarketHideData(beidong1.saleNumber)) / selfList[1].quantity;

                        if (newNum2_1 < newNum_1)
                        {
                            newNum_1 = newNum2_1;
                        }

                        // A leg volume of zero makes this side show 0 even when both prices are
                        // present, and the side still stays enabled.
                        sSaleNum = ((int)(newNum_1)).ToString();
                    }
                }
                else if (selfList.Count == 3)
                {
                    // Either follower being unresolved ends the call. beidong2 is looked up only
                    // when there are exactly three legs, so this is the first point where its
                    // absence matters.
                    if (beidong1 == null || beidong2 == null)
                    {
                        isFreshFlag = false;
                        return;
                    }

                    // With three legs, each follower leg gets its own offset from its own depth
                    // setting and tick size. p2 is always the first follower leg and p3 the
                    // second.
                    decimal hideBiDiV = Convert.ToDecimal(selfList[1].safeDeep) * Utils.PaseDecimal(Utils.getMinPriceChange(beidong1));

                    // Example: safeDeep 3 on a leg with a tick of 0.2 gives an offset of 0.6 for
                    // p3, independent of the offset the first follower uses.
                    decimal hideBiDiV2 = Convert.ToDecimal(selfList[2].safeDeep) * Utils.PaseDecimal(Utils.getMinPriceChange(beidong2));

                    if (selfList[0].SaleBuy == Constants.TRADE_BUYSALE_BUY)
                    {
                        if (priceType == Constants.PRICETYPE_CHAJIA)
                        {
                            // The three-leg path recognises only the detail types ending in 2. A
                            // two-leg detail type here leaves both p2 and p3 unfilled.
                            if (priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2)
                            {
                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }

                                // If either follower leg has no price, the whole side is disabled.
                                // A p2 or p3 that was already replaced stays in the string but is
                                // never evaluated.
                                if (Utils.isNull(beidong2.salePrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.saleNumber)))
                                    {
                                        // Worked example: a second-follower ask of 40 with 1 lot
                                        // shown, SuportQuantity 5 and offset 0.6 puts 40.6 in for
                                        // p3. "3500-p2-p3" can then become "3500-96-40.6", which
                                        // evaluates to 3363.4.
                                        buy = buy.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.salePrice)) + hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p3", Utils.getMarketHideData(beidong2.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }

                                // The sell side likewise needs both follower bids. One missing bid
                                // disables selling even when the other follower has a price.
                                if (Utils.isNull(beidong2.buyPrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.buyNumber)))
                                    {
                                        // Example: a bid of 39 with too little depth and offset
                                        // 0.6 puts 38.4 in for p3.
                                        sale = sale.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.buyPrice)) - hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p3", Utils.getMarketHideData(beidong2.buyPrice));
                                    }
                                }
                            }
                            else if (priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2)
                            {
                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.salePrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.saleNumber)))
                                    {
                                        buy = buy.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.salePrice)) + hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p3", Utils.getMarketHideData(beidong2.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.buyPrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.buyNumber)))
                                    {
                                        sale = sale.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.buyPrice)) - hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p3", Utils.getMarketHideData(beidong2.buyPrice));
                                    }
                                }
                            }
                        }
                        else if (priceType == Constants.PRICETYPE_BIJIA)
                        {
                            if (priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                            {
                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.salePrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.saleNumber)))
                                    {
                                        buy = buy.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.salePrice)) + hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p3", Utils.getMarketHideData(beidong2.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.buyPrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.buyNumber)))
                                    {
                                        sale = sale.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.buyPrice)) - hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p3", Utils.getMarketHideData(beidong2.buyPrice));
                                    }
                                }
                            }
                            else if (priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                            {
                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.salePrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.saleNumber)))
                                    {
                                        buy = buy.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.salePrice)) + hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p3", Utils.getMarketHideData(beidong2.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.buyPrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.buyNumber)))
                                    {
                                        sale = sale.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.buyPrice)) - hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p3", Utils.getMarketHideData(beidong2.buyPrice));
                                    }
                                }
                            }
                        }

                        // This counter only goes up, in the three-leg branch when the main leg is
                        // bought. It is read nowhere in this class.
                        nums++;

                        if (buyFlag)
                        {
                            buyPrice = formulaValidate.DoExpression(buy);
                        }

                        if (saleFlag)
                        {
                            salePrice = formulaValidate.DoExpression(sale);
                        }

                        // Example: main bid 20 lots / quantity 1 = 20, first follower ask 30 / 2 =
                        // 15, second follower ask 12 / 1 = 12, so the buy side shows 12.
                        Decimal newNum = Utils.PaseDecimal(Utils.getMarketHideData(zhudong.buyNumber)) / selfList[0].quantity;

                        Decimal newNum2 = Utils.PaseDecimal(Utils.getMarketHideData(beidong1.saleNumber)) / selfList[1].quantity;

                        if (newNum2 < newNum)
                        {
                            newNum = newNum2;
                        }

                        // newNum2 is reused for the second follower. Each comparison keeps the
                        // running minimum in newNum.
                        newNum2 = Utils.PaseDecimal(Utils.getMarketHideData(beidong2.saleNumber)) / selfList[2].quantity;

                        if (newNum2 < newNum)
                        {
                            newNum = newNum2;
                        }

                        sBuyNum = ((int)(newNum)).ToString();


                        // The sell volume mirrors this with the opposite book sides: the main-leg
                        // ask, then both follower bids.
                        Decimal newNum_1 = Utils.PaseDecimal(Utils.getMarketHideData(zhudong.saleNumber)) / selfList[0].quantity;

                        Decimal newNum2_1 = Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyNumber)) / selfList[1].quantity;

                        if (newNum2_1 < newNum_1)
                        {
                            newNum_1 = newNum2_1;
                        }

                        newNum2_1 = Utils.PaseDecimal(Utils.getMarketHideData(beidong2.buyNumber)) / selfList[2].quantity;

                        if (newNum2_1 < newNum_1)
                        {
                            newNum_1 = newNum2_1;
                        }

                        sSaleNum = ((int)(newNum_1)).ToString();
                    }
                    else if (selfList[0].SaleBuy == Constants.TRADE_BUYSALE_SALE)
                    {
                        // With the main leg sold, both followers put their bids into the buy copy
                        // with the offset subtracted, and their asks into the sell copy with the
                        // offset added.
                        if (priceType == Constants.PRICETYPE_CHAJIA)
                        {
                            if (priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2)
                            {

                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.buyPrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.buyNumber)))
                                    {
                                        // Example: a second-follower bid of 39, 1 lot shown,
                                        // SuportQuantity 5 and offset 0.6 puts 38.4 in for p3.
                                        buy = buy.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.buyPrice)) - hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p3", Utils.getMarketHideData(beidong2.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.salePrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.saleNumber)))
                                    {
                                        sale = sale.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.salePrice)) + hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p3", Utils.getMarketHideData(beidong2.salePrice));
                                    }
                                }
                            }
                            else if (priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2)
                            {
                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.buyPrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.buyNumber)))
                                    {
                                        buy = buy.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.buyPrice)) - hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p3", Utils.getMarketHideData(beidong2.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.salePrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.saleNumber)))
                                    {
                                        sale = sale.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.salePrice)) + hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p3", Utils.getMarketHideData(beidong2.salePrice));
                                    }
                                }
                            }
                        }
                        else if (priceType == Constants.PRICETYPE_BIJIA)
                        {
                            if (priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                            {

                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.buyPrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.buyNumber)))
                                    {
                                        buy = buy.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.buyPrice)) - hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p3", Utils.getMarketHideData(beidong2.buyPrice));
                                    }
                                }

                                // Sell copy in the sold-main ratio case: the follower asks, each
                                // pushed up by its own offset when its depth is thin.
                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.salePrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.saleNumber)))
                                    {
                                        sale = sale.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.salePrice)) + hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p3", Utils.getMarketHideData(beidong2.salePrice));
                                    }
                                }
                            }
                            else if (priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                            {
                                if (Utils.isNull(beidong1.buyPrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.buyNumber)))
                                    {
                                        buy = buy.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyPrice)) - hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p2", Utils.getMarketHideData(beidong1.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.buyPrice))
                                {
                                    buyFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.buyNumber)))
                                    {
                                        buy = buy.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.buyPrice)) - hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        buy = buy.Replace("p3", Utils.getMarketHideData(beidong2.buyPrice));
                                    }
                                }

                                if (Utils.isNull(beidong1.salePrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[1].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong1.saleNumber)))
                                    {
                                        sale = sale.Replace("p2", (Utils.PaseDecimal(Utils.getMarketHideData(beidong1.salePrice)) + hideBiDiV).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p2", Utils.getMarketHideData(beidong1.salePrice));
                                    }
                                }

                                if (Utils.isNull(beidong2.salePrice))
                                {
                                    saleFlag = false;
                                }
                                else
                                {
                                    if (selfList[2].SuportQuantity > Utils.PaseInt(Utils.getMarketHideData(beidong2.saleNumber)))
                                    {
                                        sale = sale.Replace("p3", (Utils.PaseDecimal(Utils.getMarketHideData(beidong2.salePrice)) + hideBiDiV2).ToString());
                                    }
                                    else
                                    {
                                        sale = sale.Replace("p3", Utils.getMarketHideData(beidong2.salePrice));
                                    }
                                }
                            }
                        }

                        if (buyFlag)
                        {
                            buyPrice = formulaValidate.DoExpression(buy);
                        }

                        if (saleFlag)
                        {
                            salePrice = formulaValidate.DoExpression(sale);
                        }

                        // Buy volume here uses the main-leg ask and both follower bids. Example:
                        // 10 / 1 = 10, 9 / 2 = 4.5 and 7 / 1 = 7 give 4.5, shown as 4.
                        Decimal newNum = Utils.PaseDecimal(Utils.getMarketHideData(zhudong.saleNumber)) / selfList[0].quantity;

                        Decimal newNum2 = Utils.PaseDecimal(Utils.getMarketHideData(beidong1.buyNumber)) / selfList[1].quantity;

                        if (newNum2 < newNum)
                        {
                            newNum = newNum2;
                        }

                        newNum2 = Utils.PaseDecimal(Utils.getMarketHideData(beidong2.buyNumber)) / selfList[2].quantity;

                        if (newNum2 < newNum)
                        {
                            newNum = newNum2;
                        }

                        sBuyNum = ((int)(newNum)).ToString();


                        // Sell volume uses the main-leg bid and both follower asks, with the same
                        // truncation to whole units.
                        Decimal newNum_1 = Utils.PaseDecimal(Utils.getMarketHideData(zhudong.buyNumber)) / selfList[0].quantity;

                        Decimal newNum2_1 = Utils.PaseDecimal(Utils.getMarketHideData(beidong1.saleNumber)) / selfList[1].quantity;

                        if (newNum2_1 < newNum_1)
                        {
                            newNum_1 = newNum2_1;
                        }

                        newNum2_1 = Utils.PaseDecimal(Utils.getMarketHideData(beidong2.saleNumber)) / selfList[2].quantity;

                        if (newNum2_1 < newNum_1)
                        {
                            newNum_1 = newNum2_1;
                        }

                        sSaleNum = ((int)(newNum_1)).ToString();
                    }
                }

                // A side whose legs all had prices but whose formula did not evaluate to a number
                // aborts the whole update, so the display keeps its previous quotes. A side that
                // was flagged off keeps NaN here and passes through, because it is handled as an
                // empty price below.
                if (
                   (buyFlag && double.IsNaN(buyPrice))
                   ||
                   (saleFlag && double.IsNaN(salePrice))
                  )
                {
                    isFreshFlag = false;
                    return;
                }

                // These values are formatted even when a side is disabled, from NaN. For a
                // disabled side the text is then ignored below.
                sBuyPrice = Utils.getFormatMoney_DotLenOld(buyPrice, this.dotLen);
                sSalePrice = Utils.getFormatMoney_DotLenOld(salePrice, this.dotLen);


                // Stages the quote fields that are then copied one by one into strategyStockInfo.
                MarketInfo tInfo = new MarketInfo();

                tInfo.type = "Z";
                tInfo.code = this.fCode;
                tInfo.filledNum = "0";

                // Set when either side is empty. It delays the order cancellation until after the
                // display has been updated.
                bool needClearPriceFlag = false;

                // A side with no price is published with zero volume and an empty price, and is
                // marked so that pending strategy orders get cancelled.
                if (buyFlag == false)
                {
                    tInfo.buyNumber = "0";
                    // The empty price is what gets published for this side, so the display shows
                    // no buy quote.
                    tInfo.buyPrice = "";

                    needClearPriceFlag = true;
                }
                else
                {
                    // An enabled side publishes its computed volume, even when that volume is 0.
                    tInfo.buyNumber = sBuyNum;
                    // The formula result is snapped to the strategy's own tick grid and decimal
                    // places before it is shown. The direction tells the helper which way to round
                    // for buy and for sell.
                    decimal value = Utils.AdjustOrderPrice(Utils.PaseDecimal(sBuyPrice),
                                        Utils.PaseDecimal(strategyStockInfo.minPriceChange),
                                        Constants.TRADE_BUYSALE_BUY, strategyStockInfo.dotLength);
                    // Formatted with the strategy instrument's dotLength, not this.dotLen, so the
                    // shown price matches the instrument's decimal places after tick rounding.
                    tInfo.buyPrice = Utils.getFormatMoney_DotLenOld(value, strategyStockInfo.dotLength);
                }

                if (saleFlag == false)
                {
                    tInfo.saleNumber = "0";
                    tInfo.salePrice = "";

                    needClearPriceFlag = true;
                }
                else
                {
                    // Same path as the buy side, with the sale direction passed to the rounding
                    // helper.
                    tInfo.saleNumber = sSaleNum;
                    decimal value = Utils.AdjustOrderPrice(Utils.PaseDecimal(sSalePrice),
                                        Utils.PaseDecimal(strategyStockInfo.minPriceChange),
                                        Constants.TRADE_BUYSALE_SALE, strategyStockInfo.dotLength);
                    tInfo.salePrice = Utils.getFormatMoney_DotLenOld(value, strategyStockInfo.dotLength);
                }

                #region 同策略单相关信息

                // Only the four quote fields of the staging object reach the strategy instrument.
                strategyStockInfo.buyNumber = tInfo.buyNumber;

                // The old prices are read before they are overwritten, so updateColor can compare
                // new with old and choose the up or down colour.
                Decimal oldbuyPrice = Utils.PaseDecimal(strategyStockInfo.buyPrice);

                Decimal oldsalePrice = Utils.PaseDecimal(strategyStockInfo.salePrice);

                strategyStockInfo.buyPrice = tInfo.buyPrice;

                // The buy colour is refreshed right after the buy price is written and before the
                // sale fields change. updateColor can replace the colour through the ref field.
                strategyStockInfo.updateColor(CommonFunction.CommonFunction.PaseDecimal(strategyStockInfo.buyPrice),
                                       oldbuyPrice, ref strategyStockInfo.Color_buyPrice);

                strategyStockInfo.saleNumber = tInfo.saleNumber;
                // The sale fields are written before the follow price step, which reads salePrice
                // and buyPrice back from the instrument.
                strategyStockInfo.salePrice = tInfo.salePrice;


                #region 跟价信息

                // The follow price is taken only when this strategy is the instrument shown on the
                // trading buttons. Buying follows the ask and selling follows the bid. An empty
                // price leaves the previous follow price unchanged.
                if (strategyStockInfo.mainWin.currMaiMai == Constants.TRADE_BUYSALE_BUY
                   && !Utils.isNull(strategyStockInfo.salePrice)
                   && strategyStockInfo.mainWin.ButtonsMarketInfo == strategyStockInfo
                    )
                {
                    // Example: with the window set to buy, this strategy on the buttons and a new
                    // ask of "3409", followPrice becomes "3409".
                    strategyStockInfo.followPrice = strategyStockInfo.salePrice;
                }
                else if (strategyStockInfo.mainWin.currMaiMai == Constants.TRADE_BUYSALE_SALE
                        && !Utils.isNull(strategyStockInfo.buyPrice)
                        && strategyStockInfo.mainWin.ButtonsMarketInfo == strategyStockInfo)
                {
                    strategyStockInfo.followPrice = strategyStockInfo.buyPrice;
                }
                #endregion

                // The sale colour compares the new ask with the value read before it was
                // overwritten.
                strategyStockInfo.updateColor(CommonFunction.CommonFunction.PaseDecimal(strategyStockInfo.salePrice),
                                       oldsalePrice, ref strategyStockInfo.Color_salePrice);


                if (strategyStockInfo.mainWin.needShowFivePrice)
                {
                    // The depth popup is refreshed only when it is enabled, a row is selected and
                    // the selected contract is this strategy.
                    if (strategyStockInfo.mainWin.currSelectedIndex >= 0
                        && strategyStockInfo.mainWin.currContractCode == strategyStockInfo.code)
                    {
                        // The popup receives the strategy instrument after all four quote fields
                        // are written, so it shows the new quote.
                        strategyStockInfo.mainWin.updatePopupListStrategy(strategyStockInfo);
                    }
                }

                // Runs on every update that reaches publishing, whether or not a side was emptied.
                strategyStockInfo.updateOtherData();

                // Clearing happens only after the display is updated. If either side has no price,
                // every pending strategy order is cancelled. The list is walked from the end so
                // that cancelling can remove entries without skipping any.
                if (needClearPriceFlag)
                {
                    for (int i = strategyStockInfo.strategyOrderList.Count - 1; i >= 0; i--)
                    {
                        WeiTuoInfo order = strategyStockInfo.strategyOrderList[i];
                        // The trigger flag is cleared before the cancel call, so the order is no
                        // longer marked as triggered while it is being withdrawn.
                        order.triggerZhuDongFlag = false;
                        strategyStockInfo.mainWin.cancelSelectedWeiTuoData(order, false);
                    }
                }
                #endregion

                // Normal exit. The flag is lowered here, and the finally block lowers it again
                // because ownsFreshFlag is true.
                isFreshFlag = false;
            }
            catch (Exception ex)
            {
                // The same flag is reset in the catch and in the finally block, so it never stays
                // set and block all later updates. The finally block alone would already cover
                // every path out of the method.
                if (ownsFreshFlag)
                {
                    isFreshFlag = false;
                }
                // The log uses only the stack trace, not the exception message. If
                // strategyStockInfo is null this method has already returned, so the string
                // concatenation here can dereference it.
                logException(strategyStockInfo, "计算策略行情时出现异常，策略代码=" + strategyStockInfo.code + "原因为：" + ex.StackTrace);
            }
            finally
            {
                // Runs on every exit after the claim, including the early returns that already
                // cleared the flag. A repeated reset changes nothing.
                if (ownsFreshFlag)
                {
                    isFreshFlag = false;
                }
            }
        }

        /// <summary>
        /// Takes an object so it can serve where a callback receives a single object argument.
        /// Anything that is not a StockInfo is ignored.
        /// </summary>
        public void freshStrategyMarket(object obj)
        {
            // as yields null instead of throwing when obj is of another type.
            StockInfo info = obj as StockInfo;

            if (info != null)
            {
                // The detail argument is passed as null, and the update never reads it, so a
                // refresh triggered by a timer or by a thread argument works the same as a market
                // tick.
                SetNewMarketInfo(null, info);
            }
        }
        /// <summary>
        /// Entry for a new tick: info is the detail instrument and newStockInfo the strategy. Only
        /// the strategy takes part in the calculation.
        /// </summary>
        public void SetNewMarketInfo(StockInfo info, StockInfo newStockInfo)
        {
            // A recalculation that arrives while one is in progress is not run. It only raises
            // needFreshNew.
            if (!isFreshFlag)
            {
                // This check runs without the lock, so it only filters. updateStrategyMarketInfo
                // repeats the check under freshLock, and that second check decides whether the
                // calculation runs.
                updateStrategyMarketInfo(info, newStockInfo);
            }
            else
            {
                // A call dropped here never enters the update, so the leg cache is not touched on
                // this path.
                needFreshNew = true;
            }
        }
        #endregion
    }
}
