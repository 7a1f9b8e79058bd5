/*
 * Builds a five-level sell and buy order book for one instrument and writes it into rows 0–10 of
 * popupList. A hidden sell quote and a hidden buy quote from the same MarketInfo can optionally be
 * merged into the visible levels. updatePopupList first fills StockInfo levels 2–5 from
 * MarketInfo, inserting the hidden quote, or adding it to a level at the same price, wherever its
 * price fits. It then reads those StockInfo fields back to set each row's price and quantity. Sell
 * levels fill rows 0–4 from level 5 down to level 1, buy levels fill rows 6–10 from level 1 up to
 * level 5, and row 5 is never written here. StockInfo is changed as a side effect, and any
 * exception is logged instead of propagating.
 */
using System;
using System.Diagnostics;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CommonClassLib;
using CybeRa.bean;
using CybeRa.common;
using CommonFunction;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Needs popupList to hold at least 11 entries, because indices 0 to 10 are written; a
        /// shorter list throws and ends up in the catch below. On every path that gets past the
        /// side conditions, it overwrites StockInfo levels 2–5 of that side from marketData. Level
        /// 1 (salePrice/saleNumber, buyPrice/buyNumber) is assigned only in the fallback branch;
        /// otherwise its current StockInfo value is displayed.
        /// </summary>
        public void updatePopupList(StockInfo stockInfo, MarketInfo marketData)
        {
            try
            {
                // A missing snapshot or instrument is not an error here; the popup simply keeps
                // whatever rows it showed before.
                if (stockInfo == null
                    || marketData == null)
                {
                    return;
                }

                // Instruments whose displayFlag is off are skipped entirely, so neither their
                // StockInfo fields nor the popup rows change.
                if (!stockInfo.displayFlag)
                {
                    return;
                }

                //卖价格
                decimal salePrice = Utils.PaseDecimal(Utils.getMarketHideData(marketData.salePrice));
                //买价格
                decimal buyPrice = Utils.PaseDecimal(Utils.getMarketHideData(marketData.buyPrice));
                //卖手数
                int saleNumber = Utils.PaseInt(Utils.getMarketHideData(marketData.saleNumber));
                //买手数
                int buyNumber = Utils.PaseInt(Utils.getMarketHideData(marketData.buyNumber));
                //卖价格 盘后
                decimal hide_salePrice = Utils.PaseDecimal(marketData.hideSalePrice);
                //买价格 盘后
                decimal hide_buyPrice = Utils.PaseDecimal(marketData.hideBuyPrice);
                //卖手数 盘后
                int hide_saleNumber = Utils.PaseInt(marketData.hideSaleNumber);
                //买手数 盘后
                int hide_buyNumber = Utils.PaseInt(marketData.hideBuyNumber);

                // Shared row cursor for both sides. The sell side writes rows 0–4 and the buy side
                // restarts at 6, so it only matters inside each block.
                int i = 0;

                //卖盘打印
                if ((saleNumber > 0 || hide_saleNumber > 0)
                    && (marketData.type == "X" || marketData.type == "Z" || (marketData.type == "2") && Utils.isInnerContractNew(stockInfo.jiaoyisuo)))
                {
                    // Reached only if some visible or hidden sell quantity is positive and the
                    // type is X or Z, or the type is 2 for a contract that
                    // Utils.isInnerContractNew accepts. Because && binds tighter than ||, the
                    // inner-contract test applies only to type 2. If the test fails, rows 0–4 keep
                    // their previous contents.
                    i = 0;

                    // Merging happens only when needShowHidePrice is set and a hidden sell
                    // quantity exists. Otherwise the else branch further down copies levels 2–5
                    // unchanged. Sell levels rise in price from level 1 to 5, so the cascade below
                    // finds the first level whose price is above or equal to the hidden price,
                    // testing "<" and then "==" for each level in turn.
                    if (needShowHidePrice && hide_saleNumber > 0)
                    {
                        // The hidden price is below the best sale price. Market levels 1–4 move
                        // down into StockInfo levels 2–5, so the old level 5 is dropped and level
                        // 1 is left to the existing StockInfo value.
                        if (hide_salePrice < salePrice)
                        {
                            stockInfo.saleNumber2 = marketData.saleNumber;
                            stockInfo.saleNumber3 = marketData.saleNumber2;
                            stockInfo.saleNumber4 = marketData.saleNumber3;
                            stockInfo.saleNumber5 = marketData.saleNumber4;

                            stockInfo.salePrice2 = marketData.salePrice;
                            stockInfo.salePrice3 = marketData.salePrice2;
                            stockInfo.salePrice4 = marketData.salePrice3;
                            stockInfo.salePrice5 = marketData.salePrice4;
                        }
                        else if (hide_salePrice == salePrice)
                        {
                            // The hidden price equals the best sale price, so levels 2–5 are
                            // copied as they are. No hidden entry is written to levels 2–5 in this
                            // case.
                            stockInfo.saleNumber2 = marketData.saleNumber2;
                            stockInfo.saleNumber3 = marketData.saleNumber3;
                            stockInfo.saleNumber4 = marketData.saleNumber4;
                            stockInfo.saleNumber5 = marketData.saleNumber5;

                            stockInfo.salePrice2 = marketData.salePrice2;
                            stockInfo.salePrice3 = marketData.salePrice3;
                            stockInfo.salePrice4 = marketData.salePrice4;
                            stockInfo.salePrice5 = marketData.salePrice5;
                        }
                        else if (hide_salePrice < Utils.PaseDecimal(marketData.salePrice2))
                        {
                            // The hidden price lies strictly between level 1 and level 2. It
                            // becomes level 2, marked with MARKET_HIDE_PRICE_FLAG, and market
                            // levels 2–4 shift to 3–5. For example, with levels
                            // 10.5/10.6/10.7/10.8/10.9 and a hidden price of 10.55, level 2 shows
                            // the flag followed by 10.55, level 3 shows 10.6, and 10.9 drops out.
                            stockInfo.saleNumber2 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideSaleNumber;
                            stockInfo.saleNumber3 = marketData.saleNumber2;
                            stockInfo.saleNumber4 = marketData.saleNumber3;
                            stockInfo.saleNumber5 = marketData.saleNumber4;

                            stockInfo.salePrice2 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideSalePrice;
                            stockInfo.salePrice3 = marketData.salePrice2;
                            stockInfo.salePrice4 = marketData.salePrice3;
                            stockInfo.salePrice5 = marketData.salePrice4;
                        }
                        else if (hide_salePrice == Utils.PaseDecimal(marketData.salePrice2))
                        {
                            // The hidden price matches level 2, so the two quantities are added
                            // rather than inserting a new level. For example, a hidden quantity of
                            // 3 plus a level-2 quantity of 7 gives the flag followed by 10. The
                            // price shown is the hidden price string, also flagged.
                            stockInfo.saleNumber2 = Constants.MARKET_HIDE_PRICE_FLAG + (Utils.PaseInt(marketData.hideSaleNumber) + Utils.PaseInt(marketData.saleNumber2));
                            stockInfo.saleNumber3 = marketData.saleNumber3;
                            stockInfo.saleNumber4 = marketData.saleNumber4;
                            stockInfo.saleNumber5 = marketData.saleNumber5;

                            stockInfo.salePrice2 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideSalePrice;
                            stockInfo.salePrice3 = marketData.salePrice3;
                            stockInfo.salePrice4 = marketData.salePrice4;
                            stockInfo.salePrice5 = marketData.salePrice5;
                        }
                        else if (hide_salePrice < Utils.PaseDecimal(marketData.salePrice3))
                        {
                            // Same insertion one level lower: the hidden quote lies between level
                            // 2 and level 3, so it becomes level 3 and market levels 3–4 shift to
                            // 4–5. For example, with levels 10.5/10.6/10.7/10.8/10.9 and a hidden
                            // price of 10.65, it fails every earlier test and lands here, and 10.9
                            // is dropped.
                            stockInfo.saleNumber2 = marketData.saleNumber2;
                            stockInfo.saleNumber3 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideSaleNumber;
                            stockInfo.saleNumber4 = marketData.saleNumber3;
                            stockInfo.saleNumber5 = marketData.saleNumber4;

                            stockInfo.salePrice2 = marketData.salePrice2;
                            stockInfo.salePrice3 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideSalePrice;
                            stockInfo.salePrice4 = marketData.salePrice3;
                            stockInfo.salePrice5 = marketData.salePrice4;
                        }
                        else if (hide_salePrice == Utils.PaseDecimal(marketData.salePrice3))
                        {
                            // The hidden price equals level 3, so its quantity is added to level
                            // 3's quantity and the other levels stay in place.
                            stockInfo.saleNumber2 = marketData.saleNumber2;
                            stockInfo.saleNumber3 = Constants.MARKET_HIDE_PRICE_FLAG + (Utils.PaseInt(marketData.hideSaleNumber) + Utils.PaseInt(marketData.saleNumber3));
                            stockInfo.saleNumber4 = marketData.saleNumber4;
                            stockInfo.saleNumber5 = marketData.saleNumber5;

                            stockInfo.salePrice2 = marketData.salePrice2;
                            stockInfo.salePrice3 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideSalePrice;
                            stockInfo.salePrice4 = marketData.salePrice4;
                            stockInfo.salePrice5 = marketData.salePrice5;
                        }
                        else if (hide_salePrice < Utils.PaseDecimal(marketData.salePrice4))
                        {
                            // The hidden quote lies between level 3 and level 4, so it takes level
                            // 4, old level 4 moves to level 5, and old level 5 is dropped.
                            stockInfo.saleNumber2 = marketData.saleNumber2;
                            stockInfo.saleNumber3 = marketData.saleNumber3;
                            stockInfo.saleNumber4 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideSaleNumber;
                            stockInfo.saleNumber5 = marketData.saleNumber4;

                            stockInfo.salePrice2 = marketData.salePrice2;
                            stockInfo.salePrice3 = marketData.salePrice3;
                            stockInfo.salePrice4 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideSalePrice;
                            stockInfo.salePrice5 = marketData.salePrice4;
                        }
                        else if (hide_salePrice == Utils.PaseDecimal(marketData.salePrice4))
                        {
                            // The hidden price equals level 4, so the quantities are summed into a
                            // flagged level 4 and level 5 is copied unchanged.
                            stockInfo.saleNumber2 = marketData.saleNumber2;
                            stockInfo.saleNumber3 = marketData.saleNumber3;
                            stockInfo.saleNumber4 = Constants.MARKET_HIDE_PRICE_FLAG + (Utils.PaseInt(marketData.hideSaleNumber) + Utils.PaseInt(marketData.saleNumber4));
                            stockInfo.saleNumber5 = marketData.saleNumber5;

                            stockInfo.salePrice2 = marketData.salePrice2;
                            stockInfo.salePrice3 = marketData.salePrice3;
                            stockInfo.salePrice4 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideSalePrice;
                            stockInfo.salePrice5 = marketData.salePrice5;
                        }
                        else if (hide_salePrice < Utils.PaseDecimal(marketData.salePrice5))
                        {
                            // The hidden quote lies between level 4 and level 5, so it replaces
                            // level 5 outright; only five levels fit.
                            stockInfo.saleNumber2 = marketData.saleNumber2;
                            stockInfo.saleNumber3 = marketData.saleNumber3;
                            stockInfo.saleNumber4 = marketData.saleNumber4;
                            stockInfo.saleNumber5 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideSaleNumber;

                            stockInfo.salePrice2 = marketData.salePrice2;
                            stockInfo.salePrice3 = marketData.salePrice3;
                            stockInfo.salePrice4 = marketData.salePrice4;
                            stockInfo.salePrice5 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideSalePrice;
                        }
                        else if (hide_salePrice == Utils.PaseDecimal(marketData.salePrice5))
                        {
                            // The hidden price equals level 5, so the quantities are summed there.
                            stockInfo.saleNumber2 = marketData.saleNumber2;
                            stockInfo.saleNumber3 = marketData.saleNumber3;
                            stockInfo.saleNumber4 = marketData.saleNumber4;
                            stockInfo.saleNumber5 = Constants.MARKET_HIDE_PRICE_FLAG + (Utils.PaseInt(marketData.hideSaleNumber) + Utils.PaseInt(marketData.saleNumber5));

                            stockInfo.salePrice2 = marketData.salePrice2;
                            stockInfo.salePrice3 = marketData.salePrice3;
                            stockInfo.salePrice4 = marketData.salePrice4;
                            stockInfo.salePrice5 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideSalePrice;
                        }
                        else
                        {
                            //不出现特殊情况
                            stockInfo.saleNumber2 = marketData.saleNumber2;
                            stockInfo.saleNumber3 = marketData.saleNumber3;
                            stockInfo.saleNumber4 = marketData.saleNumber4;
                            stockInfo.saleNumber5 = marketData.saleNumber5;

                            stockInfo.salePrice2 = marketData.salePrice2;
                            stockInfo.salePrice3 = marketData.salePrice3;
                            stockInfo.salePrice4 = marketData.salePrice4;
                            stockInfo.salePrice5 = marketData.salePrice5;

                            // Fallback when the hidden price is above every level or the later
                            // level prices parse to a value the hidden price never falls below, as
                            // with empty levels. Levels 2–5 are copied first, and then the hidden
                            // quote goes into the first level whose market quantity parses to 0,
                            // starting from level 1. If all five levels are filled, the hidden
                            // quote does not appear.
                            if (hide_saleNumber > 0)
                            {
                                // Only this path writes level 1. It uses the already-parsed
                                // hide_saleNumber and hide_salePrice, so the displayed text is the
                                // parsed value behind the flag, not the raw string as in the
                                // branches above.
                                if (Utils.PaseInt(marketData.saleNumber) == 0)
                                {
                                    stockInfo.saleNumber = Constants.MARKET_HIDE_PRICE_FLAG + hide_saleNumber;
                                    stockInfo.salePrice = Constants.MARKET_HIDE_PRICE_FLAG + hide_salePrice;
                                }
                                else if (Utils.PaseInt(marketData.saleNumber2) == 0)
                                {
                                    stockInfo.saleNumber2 = Constants.MARKET_HIDE_PRICE_FLAG + hide_saleNumber;
                                    stockInfo.salePrice2 = Constants.MARKET_HIDE_PRICE_FLAG + hide_salePrice;
                                }
                                else if (Utils.PaseInt(marketData.saleNumber3) == 0)
                                {
                                    stockInfo.saleNumber3 = Constants.MARKET_HIDE_PRICE_FLAG + hide_saleNumber;
                                    stockInfo.salePrice3 = Constants.MARKET_HIDE_PRICE_FLAG + hide_salePrice;
                                }
                                else if (Utils.PaseInt(marketData.saleNumber4) == 0)
                                {
                                    stockInfo.saleNumber4 = Constants.MARKET_HIDE_PRICE_FLAG + hide_saleNumber;
                                    stockInfo.salePrice4 = Constants.MARKET_HIDE_PRICE_FLAG + hide_salePrice;
                                }
                                else if (Utils.PaseInt(marketData.saleNumber5) == 0)
                                {
                                    stockInfo.saleNumber5 = Constants.MARKET_HIDE_PRICE_FLAG + hide_saleNumber;
                                    stockInfo.salePrice5 = Constants.MARKET_HIDE_PRICE_FLAG + hide_salePrice;
                                }
                            }
                        }
                    }
                    else
                    {
                        // No merging is wanted or there is no hidden sell quantity, so StockInfo
                        // levels 2–5 mirror the snapshot exactly.
                        stockInfo.saleNumber2 = marketData.saleNumber2;
                        stockInfo.saleNumber3 = marketData.saleNumber3;
                        stockInfo.saleNumber4 = marketData.saleNumber4;
                        stockInfo.saleNumber5 = marketData.saleNumber5;

                        stockInfo.salePrice2 = marketData.salePrice2;
                        stockInfo.salePrice3 = marketData.salePrice3;
                        stockInfo.salePrice4 = marketData.salePrice4;
                        stockInfo.salePrice5 = marketData.salePrice5;
                    }

                    // Row rendering starts here. Row 0 holds the farthest ask (level 5), so the
                    // list reads from the highest sell price down to the best one. Values pass
                    // through Utils.getMarketHideData before the emptiness and zero checks because
                    // some of them may carry the hide flag. The row itself receives the flagged
                    // string unchanged.
                    if(Utils.isNull(Utils.getMarketHideData(stockInfo.salePrice5)))
                    {
                        popupList[i].price = spaceString;
                    }
                    else
                    {
                        popupList[i].price = stockInfo.salePrice5;
                    }

                    // A quantity that parses to 0 is shown as spaceString. This is how missing
                    // levels appear blank even when a price string exists.
                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfo.saleNumber5)) == 0)
                    {
                        popupList[i].quantity = spaceString;
                    }
                    else
                    {
                        popupList[i].quantity = stockInfo.saleNumber5;
                    }

                    // Rows 1, 2 and 3 take levels 4, 3 and 2 in the same way.
                    i++;
                    if (Utils.isNull(Utils.getMarketHideData(stockInfo.salePrice4)))
                    {
                        popupList[i].price = spaceString;
                    }
                    else
                    {
                        popupList[i].price = stockInfo.salePrice4;
                    }

                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfo.saleNumber4)) == 0)
                    {
                        popupList[i].quantity = spaceString;
                    }
                    else
                    {
                        popupList[i].quantity = stockInfo.saleNumber4;
                    }

                    i++;
                    if (Utils.isNull(Utils.getMarketHideData(stockInfo.salePrice3)))
                    {
                        popupList[i].price = spaceString;
                    }
                    else
                    {
                        popupList[i].price = stockInfo.salePrice3;
                    }

                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfo.saleNumber3)) == 0)
                    {
                        popupList[i].quantity = spaceString;
                    }
                    else
                    {
                        popupList[i].quantity = stockInfo.saleNumber3;
                    }

                    i++;
                    if (Utils.isNull(Utils.getMarketHideData(stockInfo.salePrice2)))
                    {
                        popupList[i].price = spaceString;
                    }
                    else
                    {
                        popupList[i].price = stockInfo.salePrice2;
                    }

                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfo.saleNumber2)) == 0)
                    {
                        popupList[i].quantity = spaceString;
                    }
                    else
                    {
                        popupList[i].quantity = stockInfo.saleNumber2;
                    }

                    i++;
                    // Row 4 is the best ask (level 1), next to the gap row.
                    if (Utils.isNull(Utils.getMarketHideData(stockInfo.salePrice)))
                    {
                        popupList[i].price = spaceString;
                    }
                    else
                    {
                        popupList[i].price = stockInfo.salePrice;
                    }

                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfo.saleNumber)) == 0)
                    {
                        popupList[i].quantity = spaceString;
                    }
                    else
                    {
                        popupList[i].quantity = stockInfo.saleNumber;
                    }
                }

                // Advances past the sell rows and the unwritten row 5. The buy block below sets i
                // to 6 explicitly, so the result of these increments is never used for indexing.
                i++;
                i++;
                //买盘打印
                if ((buyNumber > 0 || hide_buyNumber > 0)
                    && (marketData.type == "X" || marketData.type == "Z" || (marketData.type == "2") && Utils.isInnerContractNew(stockInfo.jiaoyisuo)))
                {
                    // The start row is fixed at 6 so that the buy rows stay in place even when the
                    // sell block was skipped and i is only 2 at this point. The entry test mirrors
                    // the sell side, and rows 6–10 keep their old values if it fails.
                    i = 6;

                    // Mirror of the sell-side merge for bids. Bid prices fall from level 1 to
                    // level 5, so each test uses ">" where the sell side uses "<".
                    if (needShowHidePrice && hide_buyNumber > 0)
                    {
                        // The hidden bid is higher than the best bid. Market levels 1–4 move into
                        // StockInfo levels 2–5, and level 1 keeps its existing StockInfo value.
                        if (hide_buyPrice > buyPrice)
                        {
                            stockInfo.buyNumber2 = marketData.buyNumber;
                            stockInfo.buyNumber3 = marketData.buyNumber2;
                            stockInfo.buyNumber4 = marketData.buyNumber3;
                            stockInfo.buyNumber5 = marketData.buyNumber4;

                            stockInfo.buyPrice2 = marketData.buyPrice;
                            stockInfo.buyPrice3 = marketData.buyPrice2;
                            stockInfo.buyPrice4 = marketData.buyPrice3;
                            stockInfo.buyPrice5 = marketData.buyPrice4;
                        }
                        else if (hide_buyPrice == buyPrice)
                        {
                            // The hidden bid equals the best bid, so levels 2–5 are copied
                            // unchanged.
                            stockInfo.buyNumber2 = marketData.buyNumber2;
                            stockInfo.buyNumber3 = marketData.buyNumber3;
                            stockInfo.buyNumber4 = marketData.buyNumber4;
                            stockInfo.buyNumber5 = marketData.buyNumber5;

                            stockInfo.buyPrice2 = marketData.buyPrice2;
                            stockInfo.buyPrice3 = marketData.buyPrice3;
                            stockInfo.buyPrice4 = marketData.buyPrice4;
                            stockInfo.buyPrice5 = marketData.buyPrice5;
                        }
                        else if (hide_buyPrice > Utils.PaseDecimal(marketData.buyPrice2))
                        {
                            // The hidden bid lies between level 1 and level 2, so it becomes
                            // flagged level 2. For example, with bids 10.4/10.3/10.2/10.1/10.0 and
                            // a hidden bid of 10.35, level 2 shows 10.35, level 3 shows 10.3, and
                            // 10.0 drops out.
                            stockInfo.buyNumber2 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideBuyNumber;
                            stockInfo.buyNumber3 = marketData.buyNumber2;
                            stockInfo.buyNumber4 = marketData.buyNumber3;
                            stockInfo.buyNumber5 = marketData.buyNumber4;

                            stockInfo.buyPrice2 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideBuyPrice;
                            stockInfo.buyPrice3 = marketData.buyPrice2;
                            stockInfo.buyPrice4 = marketData.buyPrice3;
                            stockInfo.buyPrice5 = marketData.buyPrice4;
                        }
                        else if (hide_buyPrice == Utils.PaseDecimal(marketData.buyPrice2))
                        {
                            // The hidden bid equals level 2, so the quantities are added into a
                            // flagged level 2.
                            stockInfo.buyNumber2 = Constants.MARKET_HIDE_PRICE_FLAG + (Utils.PaseInt(marketData.hideBuyNumber) + Utils.PaseInt(marketData.buyNumber2));
                            stockInfo.buyNumber3 = marketData.buyNumber3;
                            stockInfo.buyNumber4 = marketData.buyNumber4;
                            stockInfo.buyNumber5 = marketData.buyNumber5;

                            stockInfo.buyPrice2 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideBuyPrice;
                            stockInfo.buyPrice3 = marketData.buyPrice3;
                            stockInfo.buyPrice4 = marketData.buyPrice4;
                            stockInfo.buyPrice5 = marketData.buyPrice5;
                        }
                        else if (hide_buyPrice > Utils.PaseDecimal(marketData.buyPrice3))
                        {
                            // The hidden bid lies between level 2 and level 3, so it takes level 3
                            // and the lower levels shift down by one.
                            stockInfo.buyNumber2 = marketData.buyNumber2;
                            stockInfo.buyNumber3 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideBuyNumber;
                            stockInfo.buyNumber4 = marketData.buyNumber3;
                            stockInfo.buyNumber5 = marketData.buyNumber4;

                            stockInfo.buyPrice2 = marketData.buyPrice2;
                            stockInfo.buyPrice3 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideBuyPrice;
                            stockInfo.buyPrice4 = marketData.buyPrice3;
                            stockInfo.buyPrice5 = marketData.buyPrice4;
                        }
                        else if (hide_buyPrice == Utils.PaseDecimal(marketData.buyPrice3))
                        {
                            // The hidden bid equals level 3, so the quantities are summed there.
                            stockInfo.buyNumber2 = marketData.buyNumber2;
                            stockInfo.buyNumber3 = Constants.MARKET_HIDE_PRICE_FLAG + (Utils.PaseInt(marketData.hideBuyNumber) + Utils.PaseInt(marketData.buyNumber3));
                            stockInfo.buyNumber4 = marketData.buyNumber4;
                            stockInfo.buyNumber5 = marketData.buyNumber5;

                            stockInfo.buyPrice2 = marketData.buyPrice2;
                            stockInfo.buyPrice3 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideBuyPrice;
                            stockInfo.buyPrice4 = marketData.buyPrice4;
                            stockInfo.buyPrice5 = marketData.buyPrice5;
                        }
                        else if (hide_buyPrice > Utils.PaseDecimal(marketData.buyPrice4))
                        {
                            // The hidden bid lies between level 3 and level 4, so it takes level 4
                            // and old level 4 moves to level 5.
                            stockInfo.buyNumber2 = marketData.buyNumber2;
                            stockInfo.buyNumber3 = marketData.buyNumber3;
                            stockInfo.buyNumber4 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideBuyNumber;
                            stockInfo.buyNumber5 = marketData.buyNumber4;

                            stockInfo.buyPrice2 = marketData.buyPrice2;
                            stockInfo.buyPrice3 = marketData.buyPrice3;
                            stockInfo.buyPrice4 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideBuyPrice;
                            stockInfo.buyPrice5 = marketData.buyPrice4;
                        }
                        else if (hide_buyPrice == Utils.PaseDecimal(marketData.buyPrice4))
                        {
                            // The hidden bid equals level 4, so the quantities are summed there.
                            stockInfo.buyNumber2 = marketData.buyNumber2;
                            stockInfo.buyNumber3 = marketData.buyNumber3;
                            stockInfo.buyNumber4 = Constants.MARKET_HIDE_PRICE_FLAG + (Utils.PaseInt(marketData.hideBuyNumber) + Utils.PaseInt(marketData.buyNumber4));
                            stockInfo.buyNumber5 = marketData.buyNumber5;

                            stockInfo.buyPrice2 = marketData.buyPrice2;
                            stockInfo.buyPrice3 = marketData.buyPrice3;
                            stockInfo.buyPrice4 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideBuyPrice;
                            stockInfo.buyPrice5 = marketData.buyPrice5;
                        }
                        else if (hide_buyPrice > Utils.PaseDecimal(marketData.buyPrice5))
                        {
                            // The hidden bid lies between level 4 and level 5, so it overwrites
                            // level 5.
                            stockInfo.buyNumber2 = marketData.buyNumber2;
                            stockInfo.buyNumber3 = marketData.buyNumber3;
                            stockInfo.buyNumber4 = marketData.buyNumber4;
                            stockInfo.buyNumber5 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideBuyNumber;

                            stockInfo.buyPrice2 = marketData.buyPrice2;
                            stockInfo.buyPrice3 = marketData.buyPrice3;
                            stockInfo.buyPrice4 = marketData.buyPrice4;
                            stockInfo.buyPrice5 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideBuyPrice;
                        }
                        else if (hide_buyPrice == Utils.PaseDecimal(marketData.buyPrice5))
                        {
                            // The hidden bid equals level 5, so the quantities are summed there.
                            stockInfo.buyNumber2 = marketData.buyNumber2;
                            stockInfo.buyNumber3 = marketData.buyNumber3;
                            stockInfo.buyNumber4 = marketData.buyNumber4;
                            stockInfo.buyNumber5 = Constants.MARKET_HIDE_PRICE_FLAG + (Utils.PaseInt(marketData.hideBuyNumber) + Utils.PaseInt(marketData.buyNumber5));

                            stockInfo.buyPrice2 = marketData.buyPrice2;
                            stockInfo.buyPrice3 = marketData.buyPrice3;
                            stockInfo.buyPrice4 = marketData.buyPrice4;
                            stockInfo.buyPrice5 = Constants.MARKET_HIDE_PRICE_FLAG + marketData.hideBuyPrice;
                        }
                        else
                        {
                            //不出现特殊情况
                            stockInfo.buyNumber2 = marketData.buyNumber2;
                            stockInfo.buyNumber3 = marketData.buyNumber3;
                            stockInfo.buyNumber4 = marketData.buyNumber4;
                            stockInfo.buyNumber5 = marketData.buyNumber5;

                            stockInfo.buyPrice2 = marketData.buyPrice2;
                            stockInfo.buyPrice3 = marketData.buyPrice3;
                            stockInfo.buyPrice4 = marketData.buyPrice4;
                            stockInfo.buyPrice5 = marketData.buyPrice5;

                            // Fallback for a hidden bid at or below every level: it is placed at
                            // the first level whose quantity parses to 0, including level 1. If
                            // all five levels are filled, it is not shown.
                            if (hide_buyNumber > 0)
                            {
                                if (Utils.PaseInt(marketData.buyNumber) == 0)
                                {
                                    stockInfo.buyNumber = Constants.MARKET_HIDE_PRICE_FLAG + hide_buyNumber;
                                    stockInfo.buyPrice = Constants.MARKET_HIDE_PRICE_FLAG + hide_buyPrice;
                                }
                                else if (Utils.PaseInt(marketData.buyNumber2) == 0)
                                {
                                    stockInfo.buyNumber2 = Constants.MARKET_HIDE_PRICE_FLAG + hide_buyNumber;
                                    stockInfo.buyPrice2 = Constants.MARKET_HIDE_PRICE_FLAG + hide_buyPrice;
                                }
                                else if (Utils.PaseInt(marketData.buyNumber3) == 0)
                                {
                                    stockInfo.buyNumber3 = Constants.MARKET_HIDE_PRICE_FLAG + hide_buyNumber;
                                    stockInfo.buyPrice3 = Constants.MARKET_HIDE_PRICE_FLAG + hide_buyPrice;
                                }
                                else if (Utils.PaseInt(marketData.buyNumber4) == 0)
                                {
                                    stockInfo.buyNumber4 = Constants.MARKET_HIDE_PRICE_FLAG + hide_buyNumber;
                                    stockInfo.buyPrice4 = Constants.MARKET_HIDE_PRICE_FLAG + hide_buyPrice;
                                }
                                else if (Utils.PaseInt(marketData.buyNumber5) == 0)
                                {
                                    stockInfo.buyNumber5 = Constants.MARKET_HIDE_PRICE_FLAG + hide_buyNumber;
                                    stockInfo.buyPrice5 = Constants.MARKET_HIDE_PRICE_FLAG + hide_buyPrice;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without merging, bid levels 2–5 are copied straight from the snapshot.
                        stockInfo.buyNumber2 = marketData.buyNumber2;
                        stockInfo.buyNumber3 = marketData.buyNumber3;
                        stockInfo.buyNumber4 = marketData.buyNumber4;
                        stockInfo.buyNumber5 = marketData.buyNumber5;

                        stockInfo.buyPrice2 = marketData.buyPrice2;
                        stockInfo.buyPrice3 = marketData.buyPrice3;
                        stockInfo.buyPrice4 = marketData.buyPrice4;
                        stockInfo.buyPrice5 = marketData.buyPrice5;
                    }

                    // Row 6 is the best bid (level 1), directly below the gap row, and the
                    // following rows go down to level 5 in row 10. The same blanking rules as the
                    // sell side apply.
                    if (Utils.isNull(Utils.getMarketHideData(stockInfo.buyPrice)))
                    {
                        popupList[i].price = spaceString;
                    }
                    else
                    {
                        popupList[i].price = stockInfo.buyPrice;
                    }

                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfo.buyNumber)) == 0)
                    {
                        popupList[i].quantity = spaceString;
                    }
                    else
                    {
                        popupList[i].quantity = stockInfo.buyNumber;
                    }

                    i++;
                    if (Utils.isNull(Utils.getMarketHideData(stockInfo.buyPrice2)))
                    {
                        popupList[i].price = spaceString;
                    }
                    else
                    {
                        popupList[i].price = stockInfo.buyPrice2;
                    }

                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfo.buyNumber2)) == 0)
                    {
                        popupList[i].quantity = spaceString;
                    }
                    else
                    {
                        popupList[i].quantity = stockInfo.buyNumber2;
                    }

                    i++;
                    if (Utils.isNull(Utils.getMarketHideData(stockInfo.buyPrice3)))
                    {
                        popupList[i].price = spaceString;
                    }
                    else
                    {
                        popupList[i].price = stockInfo.buyPrice3;
                    }

                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfo.buyNumber3)) == 0)
                    {
                        popupList[i].quantity = spaceString;
                    }
                    else
                    {
                        popupList[i].quantity = stockInfo.buyNumber3;
                    }

                    i++;
                    if (Utils.isNull(Utils.getMarketHideData(stockInfo.buyPrice4)))
                    {
                        popupList[i].price = spaceString;
                    }
                    else
                    {
                        popupList[i].price = stockInfo.buyPrice4;
                    }

                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfo.buyNumber4)) == 0)
                    {
                        popupList[i].quantity = spaceString;
                    }
                    else
                    {
                        popupList[i].quantity = stockInfo.buyNumber4;
                    }

                    i++;
                    if (Utils.isNull(Utils.getMarketHideData(stockInfo.buyPrice5)))
                    {
                        popupList[i].price = spaceString;
                    }
                    else
                    {
                        popupList[i].price = stockInfo.buyPrice5;
                    }

                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfo.buyNumber5)) == 0)
                    {
                        popupList[i].quantity = spaceString;
                    }
                    else
                    {
                        popupList[i].quantity = stockInfo.buyNumber5;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a popupList with fewer than 11 entries, is logged with its
                // stack trace and swallowed. Rows written before the failure keep their new
                // values.
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
    }
}
