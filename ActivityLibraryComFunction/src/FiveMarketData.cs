/*
 * Holds the text shown in the five-level quote panel: contract code, last, open, high, low and
 * previous close, volume figures, five bid and five ask price and quantity pairs, and hidden-order
 * prices. Every field is a string, so formatting happens before assignment and nothing here parses
 * or validates.
 */
using System;

namespace CommonFunction
{
    /// <summary>
    /// 图形窗口右侧的五档报价面板数据，均为显示用的文本
    /// </summary>
    public class FiveMarketData
    {
        public string code;
        public string lastPrice;
        public string lastOpen;
        public string lastHigh;
        public string lastLow;
        public string lastOldClose;
        public string lastNumber;
        public string lastFilledNumber;
        public string lastHoldNumber;

        /// <summary>
        /// Bid level 1 uses the last-prefixed names; levels 2 to 5 use the numbered fields.
        /// </summary>
        public string lastBuyPrice;
        public string lastBuyNumber;
        public string BuyPrice2;
        public string BuyNumber2;
        public string BuyPrice3;
        public string BuyNumber3;
        public string BuyPrice4;
        public string BuyNumber4;
        public string BuyPrice5;
        public string BuyNumber5;

        /// <summary>
        /// Ask level 1 uses the last-prefixed names; levels 2 to 5 use the numbered fields.
        /// </summary>
        public string lastSalePrice;
        public string lastSaleNumber;
        public string SalePrice2;
        public string SaleNumber2;
        public string SalePrice3;
        public string SaleNumber3;
        public string SalePrice4;
        public string SaleNumber4;
        public string SalePrice5;
        public string SaleNumber5;

        //隐藏价格(隐藏单)
        public string hideBuyPrice;
        public string hideBuyNumber;
        public string hideSalePrice;
        public string hideSaleNumber;
    }
}
