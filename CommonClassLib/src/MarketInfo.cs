/*
 * Holds one contract quote as 37 text fields and moves it to and from an '@'-separated string.
 * MyToString writes all 37 in a fixed order; MyReadString fills them from a possibly shorter
 * server message, MyReadString2 demands the full set, and MyPropToString gives the header names in
 * the same order. mergeHidePrice folds the after-hours hidden buy and sell quotes into the five
 * visible levels. It copies each side's prices and quantities into arrays, lets mergeOneSide
 * insert or combine the hidden quote, then writes the arrays back to the fields.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 行情(MARKET01)：一个合约的最新价、五档买卖盘和盘后隐藏价
    /// </summary>
    [Serializable]
    public class MarketInfo : NetParent
    {
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string exchangeCode = "";
        /// <summary>
        /// 合约代码
        /// </summary>
        public string code = "";
        /// <summary>
        /// 买价
        /// </summary>
        public string buyPrice = "";
        /// <summary>
        /// 买量
        /// </summary>
        public string buyNumber = "";
        /// <summary>
        /// 卖价
        /// </summary>
        public string salePrice = "";
        /// <summary>
        /// 卖量
        /// </summary>
        public string saleNumber = "";
        /// <summary>
        /// 现价
        /// </summary>
        public string currPrice = "";
        /// <summary>
        /// 现手
        /// </summary>
        public string currNumber = "";
        /// <summary>
        /// 最高
        /// </summary>
        public string high = "";
        /// <summary>
        /// 最低
        /// </summary>
        public string low = "";
        /// <summary>
        /// 开盘
        /// </summary>
        public string open = "";
        /// <summary>
        /// 昨结算
        /// </summary>
        public string oldClose = "";
        /// <summary>
        /// 收盘
        /// </summary>
        public string close = "";
        /// <summary>
        /// 时间
        /// </summary>
        public string time = "";
        /// <summary>
        /// 成交量
        /// </summary>
        public string filledNum = "";
        /// <summary>
        /// 持仓量
        /// </summary>
        public string holdNum = "";
        /// <summary>
        /// 买价2
        /// </summary>
        public string buyPrice2 = "";
        /// <summary>
        /// 买价3
        /// </summary>
        public string buyPrice3 = "";
        /// <summary>
        /// 买价4
        /// </summary>
        public string buyPrice4 = "";
        /// <summary>
        /// 买价5
        /// </summary>
        public string buyPrice5 = "";
        /// <summary>
        /// 买量2
        /// </summary>
        public string buyNumber2 = "";
        /// <summary>
        /// 买量3
        /// </summary>
        public string buyNumber3 = "";
        /// <summary>
        /// 买量4
        /// </summary>
        public string buyNumber4 = "";
        /// <summary>
        /// 买量5
        /// </summary>
        public string buyNumber5 = "";
        /// <summary>
        /// 卖价2
        /// </summary>
        public string salePrice2 = "";
        /// <summary>
        /// 卖价3
        /// </summary>
        public string salePrice3 = "";
        /// <summary>
        /// 卖价4
        /// </summary>
        public string salePrice4 = "";
        /// <summary>
        /// 卖价5
        /// </summary>
        public string salePrice5 = "";
        /// <summary>
        /// 卖量2
        /// </summary>
        public string saleNumber2 = "";
        /// <summary>
        /// 卖量3
        /// </summary>
        public string saleNumber3 = "";
        /// <summary>
        /// 卖量4
        /// </summary>
        public string saleNumber4 = "";
        /// <summary>
        /// 卖量5
        /// </summary>
        public string saleNumber5 = "";
        /// <summary>
        /// 隐藏买价（盘后）
        /// </summary>
        public string hideBuyPrice = "";
        /// <summary>
        /// 隐藏买量
        /// </summary>
        public string hideBuyNumber = "";
        /// <summary>
        /// 隐藏卖价
        /// </summary>
        public string hideSalePrice = "";
        /// <summary>
        /// 隐藏卖量
        /// </summary>
        public string hideSaleNumber = "";
        /// <summary>
        /// 类型 Z:现价 S:结算价
        /// </summary>
        public string type = "";

        /// <summary>
        /// 顺序与 Excel 的 MARKET01 记录相同，共37个字段
        /// </summary>
        public override string MyToString()
        {
            // This index order binds MyReadString, MyReadString2 and MyPropToString: exchangeCode
            // is at 0, holdNum at 15, the extra book levels at 16 to 31, the hidden quote at 32 to
            // 35 and type at 36.
            return exchangeCode + "@" + code + "@" + buyPrice + "@" + buyNumber + "@" + salePrice + "@" +
                saleNumber + "@" + currPrice + "@" + currNumber + "@" + high + "@" + low + "@" + open + "@" +
                oldClose + "@" + close + "@" + time + "@" + filledNum + "@" + holdNum + "@" + buyPrice2 + "@" +
                buyPrice3 + "@" + buyPrice4 + "@" + buyPrice5 + "@" + buyNumber2 + "@" + buyNumber3 + "@" +
                buyNumber4 + "@" + buyNumber5 + "@" + salePrice2 + "@" + salePrice3 + "@" + salePrice4 + "@" +
                salePrice5 + "@" + saleNumber2 + "@" + saleNumber3 + "@" + saleNumber4 + "@" + saleNumber5 + "@" +
                hideBuyPrice + "@" + hideBuyNumber + "@" + hideSalePrice + "@" + hideSaleNumber + "@" + type;
        }
        /// <summary>
        /// 读行情服务器发来的行情：服务器可以只发前面的字段（例如没有五档和隐藏价），
        /// 没发的字段为空串
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Every field is guarded by a length check. A message with only the first 16 fields
            // (exchangeCode to holdNum) sets those and overwrites buyPrice2 through type with
            // empty strings, discarding earlier values. Fields beyond the 37th are ignored.
            string[] tStr = temp.Split('@');
            exchangeCode = tStr.Length > 0 ? tStr[0] : "";
            code = tStr.Length > 1 ? tStr[1] : "";
            buyPrice = tStr.Length > 2 ? tStr[2] : "";
            buyNumber = tStr.Length > 3 ? tStr[3] : "";
            salePrice = tStr.Length > 4 ? tStr[4] : "";
            saleNumber = tStr.Length > 5 ? tStr[5] : "";
            currPrice = tStr.Length > 6 ? tStr[6] : "";
            currNumber = tStr.Length > 7 ? tStr[7] : "";
            high = tStr.Length > 8 ? tStr[8] : "";
            low = tStr.Length > 9 ? tStr[9] : "";
            open = tStr.Length > 10 ? tStr[10] : "";
            oldClose = tStr.Length > 11 ? tStr[11] : "";
            close = tStr.Length > 12 ? tStr[12] : "";
            time = tStr.Length > 13 ? tStr[13] : "";
            filledNum = tStr.Length > 14 ? tStr[14] : "";
            holdNum = tStr.Length > 15 ? tStr[15] : "";
            buyPrice2 = tStr.Length > 16 ? tStr[16] : "";
            buyPrice3 = tStr.Length > 17 ? tStr[17] : "";
            buyPrice4 = tStr.Length > 18 ? tStr[18] : "";
            buyPrice5 = tStr.Length > 19 ? tStr[19] : "";
            buyNumber2 = tStr.Length > 20 ? tStr[20] : "";
            buyNumber3 = tStr.Length > 21 ? tStr[21] : "";
            buyNumber4 = tStr.Length > 22 ? tStr[22] : "";
            buyNumber5 = tStr.Length > 23 ? tStr[23] : "";
            salePrice2 = tStr.Length > 24 ? tStr[24] : "";
            salePrice3 = tStr.Length > 25 ? tStr[25] : "";
            salePrice4 = tStr.Length > 26 ? tStr[26] : "";
            salePrice5 = tStr.Length > 27 ? tStr[27] : "";
            saleNumber2 = tStr.Length > 28 ? tStr[28] : "";
            saleNumber3 = tStr.Length > 29 ? tStr[29] : "";
            saleNumber4 = tStr.Length > 30 ? tStr[30] : "";
            saleNumber5 = tStr.Length > 31 ? tStr[31] : "";
            hideBuyPrice = tStr.Length > 32 ? tStr[32] : "";
            hideBuyNumber = tStr.Length > 33 ? tStr[33] : "";
            hideSalePrice = tStr.Length > 34 ? tStr[34] : "";
            hideSaleNumber = tStr.Length > 35 ? tStr[35] : "";
            type = tStr.Length > 36 ? tStr[36] : "";
        }
        /// <summary>
        /// 读 MyToString 的完整结果，用于复制一份行情；少于37个字段时抛出 IndexOutOfRangeException
        /// </summary>
        public void MyReadString2(string temp)
        {
            // Unlike MyReadString there are no length checks, so the input must come from
            // MyToString with all 37 fields present.
            string[] tStr = temp.Split('@');
            exchangeCode = tStr[0];
            code = tStr[1];
            buyPrice = tStr[2];
            buyNumber = tStr[3];
            salePrice = tStr[4];
            saleNumber = tStr[5];
            currPrice = tStr[6];
            currNumber = tStr[7];
            high = tStr[8];
            low = tStr[9];
            open = tStr[10];
            oldClose = tStr[11];
            close = tStr[12];
            time = tStr[13];
            filledNum = tStr[14];
            holdNum = tStr[15];
            buyPrice2 = tStr[16];
            buyPrice3 = tStr[17];
            buyPrice4 = tStr[18];
            buyPrice5 = tStr[19];
            buyNumber2 = tStr[20];
            buyNumber3 = tStr[21];
            buyNumber4 = tStr[22];
            buyNumber5 = tStr[23];
            salePrice2 = tStr[24];
            salePrice3 = tStr[25];
            salePrice4 = tStr[26];
            salePrice5 = tStr[27];
            saleNumber2 = tStr[28];
            saleNumber3 = tStr[29];
            saleNumber4 = tStr[30];
            saleNumber5 = tStr[31];
            hideBuyPrice = tStr[32];
            hideBuyNumber = tStr[33];
            hideSalePrice = tStr[34];
            hideSaleNumber = tStr[35];
            type = tStr[36];
        }
        public static string MyPropToString()
        {
            // One name per field, in the same order as MyToString, 37 in all.
            return "exchangeCode@code@buyPrice@buyNumber@salePrice@saleNumber@currPrice@currNumber@high@low@open@oldClose@close@time@filledNum@holdNum@buyPrice2@buyPrice3@buyPrice4@buyPrice5@buyNumber2@buyNumber3@buyNumber4@buyNumber5@salePrice2@salePrice3@salePrice4@salePrice5@saleNumber2@saleNumber3@saleNumber4@saleNumber5@hideBuyPrice@hideBuyNumber@hideSalePrice@hideSaleNumber@type";
        }

        /// <summary>
        /// 把盘后隐藏的买卖价并入五档：隐藏价比某一档好时插在这一档前面，后面的档依次后移，
        /// 与某一档同价时数量相加；并入的价和量前面加 flag。隐藏量为0的一边不变。
        /// </summary>
        public void mergeHidePrice(string flag)
        {
            // The fields are copied into arrays so that mergeOneSide can shift levels by index.
            // Assigning into the arrays does not change the fields themselves.
            string[] buyPrices = { buyPrice, buyPrice2, buyPrice3, buyPrice4, buyPrice5 };
            string[] buyNumbers = { buyNumber, buyNumber2, buyNumber3, buyNumber4, buyNumber5 };
            string[] salePrices = { salePrice, salePrice2, salePrice3, salePrice4, salePrice5 };
            string[] saleNumbers = { saleNumber, saleNumber2, saleNumber3, saleNumber4, saleNumber5 };
            //买盘：价高为好
            mergeOneSide(buyPrices, buyNumbers, hideBuyPrice, hideBuyNumber, flag, 1);
            //卖盘：价低为好
            mergeOneSide(salePrices, saleNumbers, hideSalePrice, hideSaleNumber, flag, -1);
            // Writing the arrays back is what makes the merge visible; without these four lines
            // the quote would keep its original levels.
            buyPrice = buyPrices[0]; buyPrice2 = buyPrices[1]; buyPrice3 = buyPrices[2]; buyPrice4 = buyPrices[3]; buyPrice5 = buyPrices[4];
            buyNumber = buyNumbers[0]; buyNumber2 = buyNumbers[1]; buyNumber3 = buyNumbers[2]; buyNumber4 = buyNumbers[3]; buyNumber5 = buyNumbers[4];
            salePrice = salePrices[0]; salePrice2 = salePrices[1]; salePrice3 = salePrices[2]; salePrice4 = salePrices[3]; salePrice5 = salePrices[4];
            saleNumber = saleNumbers[0]; saleNumber2 = saleNumbers[1]; saleNumber3 = saleNumbers[2]; saleNumber4 = saleNumbers[3]; saleNumber5 = saleNumbers[4];
        }

        /// <summary>
        /// better 为 1 时价高为好（买盘），为 -1 时价低为好（卖盘）；空档或价为0的档视为没有报价
        /// </summary>
        private static void mergeOneSide(string[] prices, string[] numbers, string hidePrice, string hideNumber, string flag, int better)
        {
            // Prices and quantities are compared as numbers, but an inserted level receives the
            // original hidePrice and hideNumber text with flag in front.
            decimal hPrice = CommonFunction.StringToDecimal(hidePrice);
            int hNumber = CommonFunction.StringToInt(hideNumber);
            // A hidden quantity of zero or less means there is no hidden quote on this side, so
            // the levels are left exactly as they were.
            if (hNumber <= 0)
            {
                return;
            }
            // Levels are scanned from best to worst. The first level whose price is 0, worse than,
            // or equal to the hidden price decides the outcome. If the hidden price is worse than
            // all five levels, nothing changes.
            for (int i = 0; i < prices.Length; i++)
            {
                decimal price = CommonFunction.StringToDecimal(prices[i]);
                // Buy side example (better = 1), with levels 10, 9, 8, 7, 6 and a hidden price of
                // 9.5: at i = 0, (9.5 - 10) * 1 < 0, so the scan goes on; at i = 1, (9.5 - 9) * 1
                // > 0, so the hidden quote goes in at level 2. On the sell side, better = -1 flips
                // the sign, so a hidden 11.5 against 12 gives (11.5 - 12) * -1 = 0.5 and counts as
                // better.
                if (price == 0 || (hPrice - price) * better > 0)
                {
                    // Shifting from the bottom up moves levels i to 4 down one place and drops the
                    // old fifth level. In the example the book becomes 10, flag+9.5, 9, 8, 7, and
                    // 6 is lost.
                    for (int j = prices.Length - 1; j > i; j--)
                    {
                        prices[j] = prices[j - 1];
                        numbers[j] = numbers[j - 1];
                    }
                    prices[i] = flag + hidePrice;
                    numbers[i] = flag + hideNumber;
                    // Returning right after the insert places the hidden quote at most once per
                    // side.
                    return;
                }
                // This test runs only after the better-or-zero test has failed, so an equal price
                // adds to the existing level instead of inserting a new one.
                if (hPrice == price)
                {
                    prices[i] = flag + prices[i];
                    // The parentheses make the sum numeric before it is joined to flag: with flag
                    // "*", a hidden quantity of 3 and a level quantity of 5, the result is "*8",
                    // not "*35".
                    numbers[i] = flag + (hNumber + CommonFunction.StringToInt(numbers[i]));
                    return;
                }
            }
        }
    }
}
