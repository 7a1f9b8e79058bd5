/*
 * Static helpers shared across the client. The string parsers turn user or server text into
 * numbers and dates, and fall back to 0, DateTime.MinValue or an empty string instead of throwing;
 * most formatting and lookup methods build on them. The price helpers convert between a contract's
 * displayed price and its decimal value when the contract quotes in fractions, and the WPF
 * spin-box helpers use the same conversion to step prices. Code tables map protocol codes to
 * display names in both directions. The file helpers read and write plain and INI-style settings,
 * with optional per-line decryption.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using CommonClassLib;
using CybeRa.bean;

namespace CybeRa.common
{
    /// <summary>
    /// 客户端公用方法：字符串和数字的转换、价格和金额的格式化、代码与显示名称的转换、
    /// 显示颜色、配置文件的读写、界面输入框的步进等
    /// </summary>
    public static class Utils
    {
        #region 字符串、数字转换

        /// <summary>
        /// 是否为空：null、空串或只有空白
        /// </summary>
        public static bool isNull(this string str)
        {
            // Whitespace-only strings count as empty, so "  " is treated like null by every parser
            // below.
            return str == null || str.Trim().Length == 0;
        }

        /// <summary>
        /// null转为空串
        /// </summary>
        public static string nvl(this string str)
        {
            // Used throughout so later Trim, Substring and Regex calls never receive null.
            return str == null ? "" : str;
        }

        /// <summary>
        /// 转为整数，不是数字时为0，带小数的取整数部分
        /// </summary>
        public static int PaseInt(this string str)
        {
            int result = 0;
            if (isNull(str))
            {
                return 0;
            }
            // Plain integers take the direct path; anything else, such as "12.7" or "1,234", goes
            // through PaseDecimal, which also accepts decimal points and group separators.
            if (int.TryParse(str.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            decimal value = PaseDecimal(str);
            // Values outside the int range give 0 rather than overflowing, so "3000000000" returns
            // 0, while "-3.9" is truncated toward zero to -3.
            if (value > int.MaxValue || value < int.MinValue)
            {
                return 0;
            }
            return (int)decimal.Truncate(value);
        }

        /// <summary>
        /// 转为decimal，不是数字时为0
        /// </summary>
        public static decimal PaseDecimal(this string str)
        {
            decimal result = 0;
            if (isNull(str))
            {
                return 0;
            }
            // NumberStyles.Any with the invariant culture accepts a '.' decimal point, ',' group
            // separators, a sign, an exponent and surrounding whitespace; on failure TryParse
            // leaves result at 0.
            decimal.TryParse(str.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out result);
            return result;
        }

        /// <summary>
        /// 转为double，不是数字时为0
        /// </summary>
        public static double PaseDouble(string str)
        {
            double result = 0;
            if (isNull(str))
            {
                return 0;
            }
            // Same rules as PaseDecimal, but the result is binary floating point, so "0.1" is not
            // held exactly.
            double.TryParse(str.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out result);
            return result;
        }

        /// <summary>
        /// 转为long，不是数字时为0
        /// </summary>
        public static long PaseLong(string str)
        {
            long result = 0;
            if (isNull(str))
            {
                return 0;
            }
            // Integer style only, so unlike PaseInt a value such as "12.5" or "1,000" gives 0
            // here.
            long.TryParse(str.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
            return result;
        }

        /// <summary>
        /// 日期转换：yyyyMMdd或一般的日期格式，不是日期时为DateTime.MinValue
        /// </summary>
        public static DateTime PaseDateTime(string str)
        {
            DateTime result;
            string value = nvl(str).Trim();
            // An eight-digit yyyyMMdd string is parsed exactly first, because general parsing
            // would not recognise that compact form.
            if (DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result;
            }
            // The fallback uses the current culture's date formats, so the same text can parse
            // differently depending on the machine's regional settings.
            if (DateTime.TryParse(value, out result))
            {
                return result;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// 是否为整数(可带负号)
        /// </summary>
        public static bool IsInteger(string str)
        {
            // Only a leading '-' is allowed; a '+' sign, decimals and separators fail, while
            // surrounding whitespace is trimmed first.
            return Regex.IsMatch(nvl(str).Trim(), @"^-?\d+$");
        }

        /// <summary>
        /// 是否为非负整数(只有数字)
        /// </summary>
        public static bool IsNumber(string str)
        {
            // Digits only, so "007" passes and "-1" fails.
            return Regex.IsMatch(nvl(str).Trim(), @"^\d+$");
        }

        /// <summary>
        /// 是否为数字(可带负号和小数)
        /// </summary>
        public static bool IsDecimal(string str)
        {
            // Digits are required on both sides of the '.', so ".5" and "1." are rejected, and
            // group separators are not allowed.
            return Regex.IsMatch(nvl(str).Trim(), @"^-?\d+(\.\d+)?$");
        }

        /// <summary>
        /// 是否能转为double
        /// </summary>
        public static bool IsDouble(string str)
        {
            double result;
            // Unlike IsDecimal, this accepts exponents and a leading point, so both "1e3" and ".5"
            // return true.
            return !isNull(str) && double.TryParse(str.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// 只能包含字母和数字(不能有特殊字符)
        /// </summary>
        public static bool RegexValidate(string str)
        {
            // The '+' needs at least one character, so "" fails, and null fails too because nvl
            // turns it into "".
            return RegexValidate("^[a-zA-Z0-9]+$", str);
        }

        /// <summary>
        /// The pattern comes first, and the input is not trimmed, so surrounding spaces count
        /// against anchored patterns.
        /// </summary>
        public static bool RegexValidate(string pattern, string str)
        {
            return Regex.IsMatch(nvl(str), pattern);
        }

        /// <summary>
        /// 前面补0到指定长度，例如("42",6)为"000042"
        /// </summary>
        public static string getNumberForLength(string str, int length)
        {
            // PadLeft never shortens, so a value longer than length, such as "1234567" with 6,
            // comes back unchanged.
            return nvl(str).PadLeft(length, '0');
        }

        /// <summary>
        /// 金额转为中文大写，例如"1,234.56"为"壹仟贰佰叁拾肆元伍角陆分"，"100"为"壹佰元整"；
        /// 可带千分位，按两位小数四舍五入；不是数字时为空串
        /// </summary>
        public static string SplikDocAndNum(string str)
        {
            // Group separators are removed before validation, so "1,234.56" is checked as
            // "1234.56".
            string value = nvl(str).Replace(",", "").Trim();
            if (!IsDecimal(value))
            {
                return "";
            }
            // Rounding to cents first makes the cent count computed below an exact whole number.
            decimal money = Math.Round(decimal.Parse(value, CultureInfo.InvariantCulture), 2, MidpointRounding.AwayFromZero);
            string sign = money < 0 ? "负" : "";
            money = Math.Abs(money);
            string num = "零壹贰叁肆伍陆柒捌玖";
            // units repeat every four digits and groups names each four-digit block; a digit's
            // distance from the end of intPart, pos, selects them through pos % 4 and pos / 4.
            string[] units = { "", "拾", "佰", "仟" };
            string[] groups = { "", "万", "亿", "万亿" };
            string intPart = decimal.Truncate(money).ToString(CultureInfo.InvariantCulture);
            int cents = (int)((money - decimal.Truncate(money)) * 100);
            StringBuilder sb = new StringBuilder();
            // Marks that zeros were skipped since the last non-zero digit, so a run of zeros
            // yields a single 零, and only when a later non-zero digit follows.
            bool zero = false;
            for (int i = 0; i < intPart.Length; i++)
            {
                int pos = intPart.Length - 1 - i;
                int d = intPart[i] - '0';
                if (d == 0)
                {
                    zero = true;
                }
                else
                {
                    //中间有零时只读一个零
                    if (zero && sb.Length > 0)
                    {
                        sb.Append('零');
                    }
                    zero = false;
                    sb.Append(num[d]).Append(units[pos % 4]);
                }
                //万、亿：这四位不全为零时才读
                if (pos % 4 == 0 && pos > 0 && intPart.Substring(Math.Max(0, i - 3), i - Math.Max(0, i - 3) + 1).Trim('0').Length > 0)
                {
                    // The substring is the four-digit block that ends at this digit, so 10005
                    // reads 壹万零伍, while 100000000 gets 亿 but no 万 for its all-zero lower block.
                    sb.Append(groups[pos / 4]);
                }
            }
            // 元 is added only when there is a non-zero integer part, so 0.35 becomes 叁角伍分.
            if (sb.Length > 0)
            {
                sb.Append('元');
            }
            if (cents == 0)
            {
                return sb.Length == 0 ? "零元整" : sign + sb.ToString() + "整";
            }
            if (cents >= 10)
            {
                sb.Append(num[cents / 10]).Append('角');
            }
            else if (sb.Length > 0)
            {
                // With fewer than ten cents after a non-empty integer part, a 零 fills the empty 角
                // place, so 1.05 gives 壹元零伍分.
                sb.Append('零');
            }
            // A zero cent digit is simply left out, so 1.50 gives 壹元伍角.
            if (cents % 10 > 0)
            {
                sb.Append(num[cents % 10]).Append('分');
            }
            // The 负 prefix is added here and in the whole-amount branch, so -2 gives 负贰元整.
            return sign + sb.ToString();
        }

        /// <summary>
        /// 像素转为磅
        /// </summary>
        public static float changeFontSizePxToPt(float px)
        {
            // Uses 96 pixels per inch against 72 points per inch, so 16 px becomes 12 pt.
            return px * 72f / 96f;
        }
        #endregion

        #region 日期、时间、编号

        /// <summary>
        /// 当前日期，yyyy-MM-dd
        /// </summary>
        public static string getCurrentDate()
        {
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// 按格式取当前日期
        /// </summary>
        public static string getCurrentDate(string format)
        {
            // The format goes straight to DateTime.ToString, so an invalid format string throws
            // FormatException.
            return DateTime.Now.ToString(format);
        }

        /// <summary>
        /// 当前时间，HH:mm:ss
        /// </summary>
        public static string getCurrentTime()
        {
            return DateTime.Now.ToString("HH:mm:ss");
        }

        /// <summary>
        /// yyyyMMdd显示为yyyy-MM-dd，其它格式原样返回
        /// </summary>
        public static string getDateDisplay(this string date)
        {
            // Only an eight-character all-digit string is reformatted, without checking that it is
            // a real date; any other input is returned trimmed.
            string value = nvl(date).Trim();
            if (value.Length == 8 && IsNumber(value))
            {
                return value.Substring(0, 4) + "-" + value.Substring(4, 2) + "-" + value.Substring(6, 2);
            }
            return value;
        }

        /// <summary>
        /// HHmmss显示为HH:mm:ss，其它格式原样返回
        /// </summary>
        public static string getTime_Len8(string time)
        {
            string value = nvl(time).Trim();
            // "093005" becomes 09:30:05, while a five-digit "93005" is returned as it is.
            if (value.Length == 6 && IsNumber(value))
            {
                return value.Substring(0, 2) + ":" + value.Substring(2, 2) + ":" + value.Substring(4, 2);
            }
            return value;
        }

        /// <summary>
        /// 本地号：序号前面补0到localNoLen位
        /// </summary>
        public static string getLocalNo(long localCurrentNumber, int localNoLen)
        {
            // For example, (42, 8) gives "00000042".
            return getNumberForLength(localCurrentNumber.ToString(), localNoLen);
        }

        /// <summary>
        /// 内盘本地号：6位序号
        /// </summary>
        public static string getLocalNo_Inner(int localCurrentNumber)
        {
            return getNumberForLength(localCurrentNumber.ToString(), 6);
        }

        /// <summary>
        /// 系统号：账号+日期+6位序号
        /// </summary>
        public static string getSystemNo(string accountNo, string date, long currentNumber)
        {
            // Plain concatenation with no separator; the sequence is padded to six digits, but
            // longer numbers are kept whole, so ("A01", "X", 7) gives "A01X000007".
            return nvl(accountNo) + nvl(date) + getNumberForLength(currentNumber.ToString(), 6);
        }
        #endregion

        #region 价格、金额

        /// <summary>
        /// 去掉隐含价格的标志(Constants.MARKET_HIDE_PRICE_FLAG)，取行情数值
        /// </summary>
        public static string getMarketHideData(string data)
        {
            string value = nvl(data);
            // Only one leading occurrence of the flag is removed; the rest of the text is returned
            // without being parsed.
            if (Constants.MARKET_HIDE_PRICE_FLAG.Length > 0 && value.StartsWith(Constants.MARKET_HIDE_PRICE_FLAG))
            {
                value = value.Substring(Constants.MARKET_HIDE_PRICE_FLAG.Length);
            }
            return value;
        }

        /// <summary>
        /// 中国式四舍五入：0.5进位
        /// </summary>
        public static decimal ChinaRound(decimal value, int decimals)
        {
            // Negative decimal counts are clamped to 0 because Math.Round rejects them.
            if (decimals < 0)
            {
                decimals = 0;
            }
            // AwayFromZero rounds halves outward, so 2.345 becomes 2.35 and -2.345 becomes -2.35,
            // unlike the banker's rounding Math.Round uses by default.
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 按小数位数四舍五入后显示，例如("3512.4",2)为"3512.40"，不是数字时按0显示
        /// </summary>
        public static string getFormatMoney_DotLenOld(string money, int dotLen)
        {
            // The hide-price flag is stripped before parsing, so quote text can be passed in
            // directly.
            return getFormatMoney_DotLenOld(PaseDecimal(getMarketHideData(money)), dotLen);
        }

        public static string getFormatMoney_DotLenOld(decimal money, int dotLen)
        {
            if (dotLen < 0)
            {
                dotLen = 0;
            }
            // "F" with the invariant culture gives a '.' point and no group separators, so 1234.5
            // with 2 decimals gives "1234.50".
            return ChinaRound(money, dotLen).ToString("F" + dotLen, CultureInfo.InvariantCulture);
        }

        public static string getFormatMoney_DotLenOld(double money, int dotLen)
        {
            // The decimal cast throws OverflowException for NaN, infinities or magnitudes beyond
            // decimal's range.
            return getFormatMoney_DotLenOld((decimal)money, dotLen);
        }

        /// <summary>
        /// 按小数位数显示价格，同getFormatMoney_DotLenOld
        /// </summary>
        public static string getFormatMoney_DotLen(string money, int dotLen)
        {
            return getFormatMoney_DotLenOld(money, dotLen);
        }

        /// <summary>
        /// 成交均价的显示：至少dotLen位小数，均价多出的小数最多再保留两位
        /// </summary>
        public static string getFormatMoney_DotLenForDealer(string money, int dotLen)
        {
            if (dotLen < 0)
            {
                dotLen = 0;
            }
            // Rounds to two more places than dotLen, then trims trailing zeros back down to
            // dotLen: ("3512.4", 2) gives "3512.40", ("3512.4567", 2) keeps "3512.4567", and
            // ("12", 0) goes from "12.00" to "12".
            string value = ChinaRound(PaseDecimal(money), dotLen + 2).ToString("F" + (dotLen + 2), CultureInfo.InvariantCulture);
            //去掉第dotLen位以后多余的0
            while (value.EndsWith("0") && value.Length - value.IndexOf('.') - 1 > dotLen)
            {
                value = value.Substring(0, value.Length - 1);
            }
            // With dotLen 0, a whole number would otherwise keep a bare trailing point.
            if (value.EndsWith("."))
            {
                value = value.Substring(0, value.Length - 1);
            }
            return value;
        }

        /// <summary>
        /// 金额显示，两位小数
        /// </summary>
        public static string getFormatMoney(this string money)
        {
            return getFormatMoney_DotLenOld(money, 2);
        }

        /// <summary>
        /// 按汇率折算为基币金额
        /// </summary>
        public static decimal transferMoneyToBase(string money, decimal currencyRate)
        {
            // Unparsable amounts count as 0, and the product is not rounded.
            return PaseDecimal(money) * currencyRate;
        }

        /// <summary>
        /// 价格的十进制值：合约的分母(unit)不是10的dotLength次方时(例如1/32报价)，
        /// 显示价格的小数部分是分子，例如unit为32、dotLength为2时112.16为112.5
        /// </summary>
        private static decimal toRealPrice(int unit, int dotLength, decimal price)
        {
            // dotNum is 10 to the power dotLength, the denominator the display format implies; a
            // unit equal to it, or not positive, means the displayed decimals already are the
            // value.
            decimal dotNum = (decimal)Math.Pow(10, dotLength);
            if (unit <= 0 || unit == dotNum)
            {
                return price;
            }
            decimal intPart = decimal.Truncate(price);
            // The displayed fraction digits are read as a numerator over unit, so with unit 32 and
            // dotLength 2, 112.16 becomes 112 + 0.16 * 100 / 32 = 112.5.
            return intPart + (price - intPart) * dotNum / unit;
        }

        /// <summary>
        /// toRealPrice的反向：十进制价格转为显示价格，按小数位数四舍五入
        /// </summary>
        private static decimal toDisplayPrice(int unit, int dotLength, decimal price)
        {
            decimal dotNum = (decimal)Math.Pow(10, dotLength);
            if (unit > 0 && unit != dotNum)
            {
                decimal intPart = decimal.Truncate(price);
                // The reverse turns 112.5 into 112 + 0.5 * 32 / 100 = 112.16; fractions that are
                // not a multiple of 1/unit are rounded, so 112.51 becomes 112.1632 and then
                // 112.16.
                price = intPart + (price - intPart) * unit / dotNum;
            }
            return ChinaRound(price, dotLength);
        }

        /// <summary>
        /// StockInfo and HeYueInfo both supply unit and dotLength, so all four overloads share the
        /// two private conversions; the argument is read without a null check.
        /// </summary>
        public static decimal getRealPrice(StockInfo stockInfo, decimal price)
        {
            return toRealPrice(stockInfo.unit, stockInfo.dotLength, price);
        }

        public static decimal getRealPrice(HeYueInfo heyueInfo, decimal price)
        {
            return toRealPrice(heyueInfo.unit, heyueInfo.dotLength, price);
        }

        public static decimal getDisplayPrice(StockInfo stockInfo, decimal realPrice)
        {
            return toDisplayPrice(stockInfo.unit, stockInfo.dotLength, realPrice);
        }

        public static decimal getDisplayPrice(HeYueInfo heyueInfo, decimal realPrice)
        {
            return toDisplayPrice(heyueInfo.unit, heyueInfo.dotLength, realPrice);
        }

        /// <summary>
        /// 显示价格加上一个价差(价差也按显示价格表示，例如最小变动价位的倍数)，结果仍为显示价格
        /// </summary>
        public static decimal addPrice(StockInfo stockInfo, decimal price, decimal addValue)
        {
            // Both the price and the step go through the decimal-value conversion, so fractional
            // contracts carry correctly: with unit 32 and dotLength 2, 112.31 plus 0.01 is
            // 112.96875 + 0.03125 = 113, giving 113.
            return getDisplayPrice(stockInfo, getRealPrice(stockInfo, price) + getRealPrice(stockInfo, addValue));
        }

        /// <summary>
        /// 最小变动价位
        /// </summary>
        public static string getMinPriceChange(StockInfo stockInfo)
        {
            // Returns the raw text; unlike the price-taking overloads, no critical-price rule is
            // applied.
            return nvl(stockInfo.minPriceChange);
        }

        /// <summary>
        /// 指定价格的最小变动价位：有临界价格的合约(期权)低于临界价格时用临界最小变动价位
        /// </summary>
        public static string getMinPriceChange(string price, StockInfo stockInfo)
        {
            return getMinPriceChange(price, stockInfo.minPriceChange, stockInfo.FCriticalPrice, stockInfo.FCriticalMinChangedPrice);
        }

        public static string getMinPriceChange(string price, HeYueInfo heyueInfo)
        {
            return getMinPriceChange(price, heyueInfo.minPriceChange, heyueInfo.FCriticalPrice, heyueInfo.FCriticalMinChangedPrice);
        }

        private static string getMinPriceChange(string price, string minPriceChange, decimal criticalPrice, decimal criticalMinChangedPrice)
        {
            // The smaller tick applies only when both critical settings are positive, a price is
            // given, and its absolute value is strictly below the critical price; with critical
            // price 5 and tick 0.01, "3.2" gives "0.01", while "5" keeps the normal tick.
            if (criticalPrice > 0 && criticalMinChangedPrice > 0 && !isNull(price)
                && Math.Abs(PaseDecimal(getMarketHideData(price))) < criticalPrice)
            {
                return criticalMinChangedPrice.ToString(CultureInfo.InvariantCulture);
            }
            return nvl(minPriceChange);
        }

        /// <summary>
        /// 价格(十进制)变动1的价值：每跳价值/最小变动价位
        /// </summary>
        public static decimal getRealUnitValue(StockInfo stockInfo)
        {
            // The tick is first converted to its decimal value so fractional contracts divide
            // correctly; productDot "10" with tick "0.2" gives 50 per whole price point.
            return getRealUnitValue(stockInfo.productDot, getRealPrice(stockInfo, PaseDecimal(stockInfo.minPriceChange)));
        }

        public static decimal getRealUnitValue(HeYueInfo heyueInfo)
        {
            return getRealUnitValue(heyueInfo.productDot, getRealPrice(heyueInfo, PaseDecimal(heyueInfo.minPriceChange)));
        }

        private static decimal getRealUnitValue(string productDot, decimal minChange)
        {
            decimal dot = PaseDecimal(productDot);
            if (minChange == 0)
            {
                // A zero tick, including an unparsable one, returns the per-tick value unchanged
                // instead of dividing by zero.
                return dot;
            }
            return dot / minChange;
        }

        /// <summary>
        /// 价格调整到最小变动价位的整数倍：买向下、卖向上取整，再按小数位数四舍五入
        /// </summary>
        public static decimal AdjustOrderPrice(decimal price, decimal minPriceChange, string buySale, int dotLen)
        {
            if (minPriceChange > 0)
            {
                // With tick 0.05, 100.37 is 2007.4 ticks: a buy floors this to 2007 (100.35) and a
                // sell ceils it to 2008 (100.40), so a buy is never raised and a sell is never
                // lowered.
                decimal ticks = price / minPriceChange;
                // Both the display constant and the protocol code "1" count as a buy; any other
                // value, null included, is treated as a sell.
                if (buySale == Constants.TRADE_BUYSALE_BUY || buySale == "1")
                {
                    ticks = Math.Floor(ticks);
                }
                else
                {
                    ticks = Math.Ceiling(ticks);
                }
                price = ticks * minPriceChange;
            }
            // This also runs when no positive tick is given, in which case the price is only
            // rounded to dotLen places.
            return ChinaRound(price, dotLen);
        }

        /// <summary>
        /// 价格自动格式化标志为"1"时，输入的价格按合约的小数位数显示
        /// </summary>
        public static string GetTextFomatting(StockInfo stockInfo, string text, string autoFormatFlag)
        {
            // Only text that IsDecimal accepts is reformatted, so text with separators or
            // exponents is left alone; with dotLength 2, "3512.4" becomes "3512.40".
            if (autoFormatFlag == Constants.FLAG_ON && IsDecimal(text))
            {
                return getFormatMoney_DotLenOld(text, stockInfo.dotLength);
            }
            return text;
        }
        #endregion

        #region 合约

        /// <summary>
        /// 国内交易所(上期所、大商所、郑商所、中金所)的合约
        /// </summary>
        public static bool isInnerContractNew(this string jiaoyisuoCode)
        {
            // The check ignores case and surrounding spaces; SHEN is handled separately by
            // isInnerContractNengYuan and does not count here.
            string code = nvl(jiaoyisuoCode).Trim().ToUpper();
            return code == "SHFE" || code == "DCE" || code == "CZCE" || code == "CFFEX";
        }

        /// <summary>
        /// 上海国际能源交易中心的合约
        /// </summary>
        public static bool isInnerContractNengYuan(string jiaoyisuoCode)
        {
            return nvl(jiaoyisuoCode).Trim().ToUpper() == "SHEN";
        }

        /// <summary>
        /// 国内合约代码的交易所前缀，例如郑商所为"ZS-"
        /// </summary>
        public static string getInnerContractPreCode(string jiaoyisuoCode)
        {
            switch (nvl(jiaoyisuoCode).Trim().ToUpper())
            {
                case "SHFE": return "SQ-";
                case "DCE": return "DS-";
                case "CZCE": return "ZS-";
                case "CFFEX": return "ZJ-";
                case "SHEN": return "NY-";
                // An unknown exchange gives "", so callers can prepend the result without checking
                // it.
                default: return "";
            }
        }

        /// <summary>
        /// 国内合约代码转为交易所的代码：去掉前缀；上期所、大商所、能源中心为小写；
        /// 郑商所年份只留一位，例如CF1501为CF501
        /// </summary>
        public static string changeInnerContractNoFromZdToUp(this string code, string jiaoyisuoCode)
        {
            string newCode = nvl(code).Trim();
            // Everything up to the first '-' is dropped, whatever the prefix; a code without '-'
            // is kept whole.
            int index = newCode.IndexOf("-");
            if (index >= 0)
            {
                newCode = newCode.Substring(index + 1);
            }
            string exchange = nvl(jiaoyisuoCode).Trim().ToUpper();
            if (exchange == "CZCE")
            {
                // Only letters followed by exactly four digits are shortened, by dropping the
                // first year digit, so "ZS-CF1501" becomes "CF501"; other shapes are only
                // upper-cased.
                Match m = Regex.Match(newCode, @"^([A-Za-z]+)(\d{4})$");
                if (m.Success)
                {
                    newCode = m.Groups[1].Value + m.Groups[2].Value.Substring(1);
                }
                return newCode.ToUpper();
            }
            if (exchange == "CFFEX")
            {
                return newCode.ToUpper();
            }
            // Every exchange other than CZCE and CFFEX, unknown ones included, gets lower case, so
            // "SQ-CU1501" becomes "cu1501".
            return newCode.ToLower();
        }

        /// <summary>
        /// 是否为策略组合
        /// </summary>
        public static bool isStrategyContract(HeYueInfo heyueInfo)
        {
            // For HeYueInfo, only the exchange code marks a strategy; the StockInfo overload also
            // counts one when strategyInfo is set.
            return heyueInfo != null && heyueInfo.jiaoyisuo_code == Constants.STARTEGY_NAME;
        }

        public static bool isStrategyContract(StockInfo stockInfo)
        {
            return stockInfo != null && (stockInfo.strategyInfo != null || stockInfo.jiaoyisuo == Constants.STARTEGY_NAME);
        }

        /// <summary>
        /// 合约名称，有交割日期的后面加上交割日期；找不到合约时为合约代码
        /// </summary>
        public static string getContractName(string code, string deliveryDate, ObservableCollection<HeYueInfo> heyueList)
        {
            // Takes the first match by exact, case-sensitive code; a null list or an empty name
            // falls back to the code itself.
            HeYueInfo heyue = heyueList == null ? null : heyueList.FirstOrDefault(p => p.code == code);
            string name = heyue == null || isNull(heyue.name) ? nvl(code) : heyue.name;
            if (!isNull(deliveryDate))
            {
                // The delivery date is appended after one space, even when the name came from the
                // code fallback.
                name = name + " " + deliveryDate;
            }
            return name;
        }

        /// <summary>
        /// 合约的品种类型(期货、期权...)
        /// </summary>
        public static string getHeYueTypeCd(string code, ObservableCollection<HeYueInfo> heyueList)
        {
            HeYueInfo heyue = heyueList == null ? null : heyueList.FirstOrDefault(p => p.code == code);
            return heyue == null ? "" : nvl(heyue.productType);
        }

        /// <summary>
        /// 合约所在交易所的代码，交易所不在列表中时为空串
        /// </summary>
        public static string getJiaoYiSuoCodeByHeyueCode(ObservableCollection<HeYueInfo> heyueList, ObservableCollection<JiaoYiSuoInfo> jiaoyisuoList, string code)
        {
            HeYueInfo heyue = heyueList == null ? null : heyueList.FirstOrDefault(p => p.code == code);
            if (heyue == null)
            {
                return "";
            }
            // With a null exchange list this check is skipped, and the contract's own exchange
            // code is returned.
            if (jiaoyisuoList != null && jiaoyisuoList.FirstOrDefault(p => p.code == heyue.jiaoyisuo_code) == null)
            {
                return "";
            }
            return nvl(heyue.jiaoyisuo_code);
        }

        /// <summary>
        /// 账号的币种
        /// </summary>
        public static string getCurrencyNoByAccountNo(List<LoginResponseInfo> loginInfoList, string accountNo)
        {
            // The first login entry with a matching account wins; no match or a null list gives
            // "".
            LoginResponseInfo info = loginInfoList == null ? null : loginInfoList.FirstOrDefault(p => p.accountNo == accountNo);
            return info == null ? "" : nvl(info.FCurrencyNo);
        }

        /// <summary>
        /// 账号的交易密码
        /// </summary>
        public static string getPwdByAccountNo(List<LoginResponseInfo> loginInfoList, string accountNo)
        {
            LoginResponseInfo info = loginInfoList == null ? null : loginInfoList.FirstOrDefault(p => p.accountNo == accountNo);
            // Returns the stored trade password as it is held in the login entry, or "" when the
            // account is not found.
            return info == null ? "" : nvl(info.tradePwd);
        }

        /// <summary>
        /// 币种名称，未知的币种显示代码
        /// </summary>
        public static string getCurrencyNameByCurrencyNo(string currencyNo)
        {
            // Matching ignores case and surrounding spaces, but an unknown code is returned as it
            // was given, untrimmed.
            switch (nvl(currencyNo).Trim().ToUpper())
            {
                case "USD": return "美元";
                case "CNY": return "人民币";
                case "HKD": return "港币";
                case "EUR": return "欧元";
                case "JPY": return "日元";
                case "GBP": return "英镑";
                case "SGD": return "新加坡元";
                case "AUD": return "澳元";
                case "CAD": return "加元";
                case "KRW": return "韩元";
                case "CHF": return "瑞士法郎";
                default: return nvl(currencyNo);
            }
        }
        #endregion

        #region 代码与显示名称

        //查表：代码转名称；找不到时为空串
        private static string getNameByCode(string[,] table, string code)
        {
            // A linear scan of column 0 with the trimmed input; the comparison is exact and
            // case-sensitive, and the first match wins.
            string value = nvl(code).Trim();
            for (int i = 0; i < table.GetLength(0); i++)
            {
                if (table[i, 0] == value)
                {
                    return table[i, 1];
                }
            }
            return "";
        }

        //查表：名称转代码；找不到时为空串
        private static string getCodeByName(string[,] table, string name)
        {
            // The reverse lookup over column 1; if two rows shared a name, the first row's code
            // would be returned.
            string value = nvl(name).Trim();
            for (int i = 0; i < table.GetLength(0); i++)
            {
                if (table[i, 1] == value)
                {
                    return table[i, 0];
                }
            }
            return "";
        }

        //买卖方向 1:买 2:卖
        private static readonly string[,] BUYSALE = { { "1", Constants.TRADE_BUYSALE_BUY }, { "2", Constants.TRADE_BUYSALE_SALE } };

        //开平 0:自动 1:开仓 2:平仓 3:平今 4:平昨
        private static readonly string[,] ADDREDUCE = { { "0", Constants.TRADE_KAIPING_AUTO }, { "1", Constants.TRADE_KAIPING_KAICANG }, { "2", Constants.TRADE_KAIPING_PINGCANG }, { "3", Constants.TRADE_KAIPING_PINGJIN }, { "4", Constants.TRADE_KAIPING_PINGZUO } };

        //报价类型 1:限价 2:市价 3:限价止损 4:市价止损 5:冰山单
        private static readonly string[,] ORDERTYPE = { { "1", Constants.TRADE_ORDERTYPE_LIMIT }, { "2", Constants.TRADE_ORDERTYPE_MARKET }, { "3", Constants.TRADE_ORDERTYPE_STOPLIMIT }, { "4", Constants.TRADE_ORDERTYPE_STOPMARKET }, { "5", Constants.TRADE_ORDERTYPE_ICE } };

        //委托有效期 1:当日有效 2:永久有效 4:IOC
        private static readonly string[,] VALIDATE = { { "1", Constants.VALIDATE_TODAY }, { "2", Constants.VALIDATE_FOREVER }, { "4", Constants.VALIDATE_IOC } };

        //交易单类型
        private static readonly string[,] TRADETYPE = { { "C", Constants.TRADE_TRADETYPE_MARKET }, { "D", Constants.TRADE_TRADETYPE_DEALER }, { "F", Constants.TRADE_TRADETYPE_FORCE }, { "Y", Constants.TRADE_TRADETYPE_YINGSUN }, { "T", Constants.TRADE_TRADETYPE_TIAOJIAN }, { "M", Constants.TRADE_TRADETYPE_MANUAL }, { "R", Constants.TRADE_TRADETYPE_RECORD }, { "V", Constants.TRADE_TRADETYPE_MOVE } };

        //持仓类型 0:昨仓 1:今仓
        private static readonly string[,] HOLDTYPE = { { "0", Constants.TRADE_CHICANG_TYPE_YESTODAY }, { "1", Constants.TRADE_CHICANG_TYPE_TODAY } };

        //品种类型 F:期货 O:期权 S:跨期 D:自定义(策略组合)
        private static readonly string[,] PRODUCTTYPE = { { "F", Constants.TRADE_HEYUE_TYPE_QIHUO }, { "O", Constants.TRADE_HEYUE_TYPE_QIQUAN }, { "S", Constants.TRADE_HEYUE_TYPE_KUAQI }, { "D", Constants.TRADE_HEYUE_TYPE_DEFINE } };

        //条件单状态
        private static readonly string[,] TJSTATUS = { { "1", Constants.CONDITION_ORDER_STATUS_WEICHUFA }, { "2", Constants.CONDITION_ORDER_STATUS_YICHUFA }, { "3", Constants.CONDITION_ORDER_STATUS_FAIL }, { "4", Constants.CONDITION_ORDER_STATUS_DEL }, { "5", Constants.CONDITION_ORDER_STATUS_ORDER_OK }, { "6", Constants.CONDITION_ORDER_STATUS_ORDER_FAIL } };

        //止损止盈设置的状态
        private static readonly string[,] YINGSUNSTATUS = { { "1", "未触发" }, { "2", "已触发" }, { "3", "止损失败" }, { "4", "部分成功" }, { "5", "止损成功" }, { "6", "已撤消" }, { "7", "已过期" }, { "8", "已挂单" }, { "9", "下单失败" } };

        //触发方式 1:最新价 2:买价 3:卖价
        private static readonly string[,] TRIGGERTYPE = { { "1", Constants.YINGSUN_TRIGGER_TYPE_CURRPRICE }, { "2", Constants.YINGSUN_TRIGGER_TYPE_BUYPRICE }, { "3", Constants.YINGSUN_TRIGGER_TYPE_SALEPRICE } };

        //出入金申请状态
        private static readonly string[,] APPLYSTATUS = { { "S", Constants.MONEY_APPLY_STATUS_SUBMIT }, { "W", Constants.MONEY_APPLY_STATUS_SHENHEING }, { "Y", Constants.MONEY_APPLY_STATUS_YISHENHE }, { "B", Constants.MONEY_APPLY_STATUS_HUITUI }, { "F", Constants.MONEY_APPLY_STATUS_FAIL } };

        /// <summary>
        /// Each table pairs a protocol code with a display name, and these one-line wrappers only
        /// choose the table and the direction.
        /// </summary>
        public static string getBuySaleByCode(string code) { return getNameByCode(BUYSALE, code); }

        public static string getBuySaleByName(string name) { return getCodeByName(BUYSALE, name); }

        /// <summary>
        /// 买卖方向转为持仓方向：买为持买，卖为持卖
        /// </summary>
        public static string getHoldDirectoryByBuySaleName(string buySale)
        {
            // Matches exact display names only; any other input, protocol codes such as "1"
            // included, gives HOLD_DIRECTORY_NO.
            if (buySale == Constants.TRADE_BUYSALE_BUY)
            {
                return Constants.HOLD_DIRECTORY_BUY;
            }
            if (buySale == Constants.TRADE_BUYSALE_SALE)
            {
                return Constants.HOLD_DIRECTORY_SALE;
            }
            return Constants.HOLD_DIRECTORY_NO;
        }

        public static string getAddReduceByCode(string code) { return getNameByCode(ADDREDUCE, code); }

        public static string getAddReduceByName(string name) { return getCodeByName(ADDREDUCE, name); }

        public static string getOrderTypeByCd(string code) { return getNameByCode(ORDERTYPE, code); }

        public static string getOrderTypeByName(string name) { return getCodeByName(ORDERTYPE, name); }

        public static string getValidateByCode(string code) { return getNameByCode(VALIDATE, code); }

        public static string getValidateByName(string name) { return getCodeByName(VALIDATE, name); }

        /// <summary>
        /// 止损止盈有效期 0:当日有效 1:永久有效
        /// </summary>
        public static string getValidityByCode(string isPermanent)
        {
            // Anything other than "1", including null and "", means valid for the day.
            return nvl(isPermanent).Trim() == "1" ? Constants.VALIDATE_FOREVER : Constants.VALIDATE_TODAY;
        }

        public static string getTradeTypeNameByCode(string code) { return getNameByCode(TRADETYPE, code); }

        public static string getTradeTypeCodeByName(string name) { return getCodeByName(TRADETYPE, name); }

        public static string getHoldTypeByCode(string code) { return getNameByCode(HOLDTYPE, code); }

        /// <summary>
        /// 品种类型：代码转名称，传入名称时转为代码
        /// </summary>
        public static string getProductTypeByCode(string code)
        {
            // Tries code to name first, then name to code, so the result can be either kind: "F"
            // returns the futures name, and that name returns "F".
            string name = getNameByCode(PRODUCTTYPE, code);
            if (name == "")
            {
                name = getCodeByName(PRODUCTTYPE, code);
            }
            return name;
        }

        public static string getTJStatusByCode(string code) { return getNameByCode(TJSTATUS, code); }

        public static string getYingSunSetStatusNameByCode(string code) { return getNameByCode(YINGSUNSTATUS, code); }

        /// <summary>
        /// Same TRIGGERTYPE lookup as getYingSunTriggerTypeByCode.
        /// </summary>
        public static string getYingSunSetTriggerTypeNameByCode(string code) { return getNameByCode(TRIGGERTYPE, code); }

        public static string getYingSunTriggerTypeByCode(string code) { return getNameByCode(TRIGGERTYPE, code); }

        /// <summary>
        /// 条件单触发方式 1:最新价 2:买价 3:卖价
        /// </summary>
        public static string getConditionSetTriggerMethodNameByCode(string code)
        {
            // Uses literal names rather than the TRIGGERTYPE constants; unknown codes give "".
            switch (nvl(code).Trim())
            {
                case "1": return "最新价";
                case "2": return "买价";
                case "3": return "卖价";
                default: return "";
            }
        }

        /// <summary>
        /// 条件单触发条件 1:大于等于 2:小于等于 3:大于 4:小于
        /// </summary>
        public static string getConditionSetTriggerCompareNameByCode(string code)
        {
            switch (nvl(code).Trim())
            {
                case "1": return ">=";
                case "2": return "<=";
                case "3": return ">";
                case "4": return "<";
                default: return "";
            }
        }

        /// <summary>
        /// 止损止盈触发条件 1:大于等于 2:小于等于
        /// </summary>
        public static string getTriggerConditionDisplay(int triggerCondition)
        {
            // The int becomes its decimal text, so 3 and 4 also map to ">" and "<", and any other
            // number gives "".
            return getConditionSetTriggerCompareNameByCode(triggerCondition.ToString());
        }

        /// <summary>
        /// 开平标志 1:平仓，其它为开仓
        /// </summary>
        public static string getCloseFlagByCd(string closeFlag)
        {
            // Only "1", after trimming, means close; null, "" and any other code read as open.
            return nvl(closeFlag).Trim() == "1" ? Constants.TRADE_KAIPING_PINGCANG : Constants.TRADE_KAIPING_KAICANG;
        }

        /// <summary>
        /// 策略腿的模式 0:主动 1:被动
        /// </summary>
        public static string getModalByCode(string code)
        {
            switch (nvl(code).Trim())
            {
                case "0": return Constants.MODAL_ZHUDONG;
                case "1": return Constants.MODAL_BEIDONG;
                // Unknown codes are passed back as given rather than blanked, unlike the
                // neighbouring switches.
                default: return nvl(code);
            }
        }

        public static string getApplyStatusByCode(string code) { return getNameByCode(APPLYSTATUS, code); }

        /// <summary>
        /// 入金方式 1:现金 2:支票
        /// </summary>
        public static string getInMethodByCode(string code)
        {
            switch (nvl(code).Trim())
            {
                case "1": return Constants.MONEY_APPLY_INMETHOD_XIANJIN;
                case "2": return Constants.MONEY_APPLY_INMETHOD_ZHIPIAO;
                default: return "";
            }
        }

        /// <summary>
        /// 出入金用途 1:转账 2:换汇 3:手续费 4:盈亏
        /// </summary>
        public static string getMoneyUsingByCode(string code)
        {
            switch (nvl(code).Trim())
            {
                case "1": return Constants.MONEY_APPLY_USING_ZHUANZHANG;
                case "2": return Constants.MONEY_APPLY_USING_HUANHUI;
                case "3": return Constants.MONEY_APPLY_USING_SHOUXUFEI;
                case "4": return Constants.MONEY_APPLY_USING_YINGKUI;
                default: return "";
            }
        }

        /// <summary>
        /// 出入金类型 1:入金 2:出金
        /// </summary>
        public static string getInOutTypeByCode(string code)
        {
            switch (nvl(code).Trim())
            {
                case "1": return Constants.MONEY_APPLY_TYPE_IN;
                case "2": return Constants.MONEY_APPLY_TYPE_OUT;
                default: return "";
            }
        }
        #endregion

        #region 显示颜色

        //默认的字体颜色
        private static Brush defaultFontColor()
        {
            // Every colour method falls back to this brush, so the fallback follows whatever
            // Constants.window_Foreground holds at call time.
            return Constants.window_Foreground;
        }

        /// <summary>
        /// 委托状态的颜色：已请求、已排队、部分成交为蓝色，完全成交为绿色，撤单为灰色，失败为红色
        /// </summary>
        public static Brush getStatusColor(this string status)
        {
            // Compares against display-name constants, not protocol codes; any status not listed
            // gets the default brush.
            if (status == Constants.TRADE_STATUS_YIQINGQIU || status == Constants.TRADE_STATUS_YIPAIDUI || status == Constants.TRADE_STATUS_BUFEN)
            {
                return Brushes.Blue;
            }
            if (status == Constants.TRADE_STATUS_WANQUAN)
            {
                return Brushes.Green;
            }
            if (status == Constants.TRADE_STATUS_YICHEDAN || status == Constants.TRADE_STATUS_YICHEYUDAN || status == Constants.TRADE_STATUS_YICHEXIAO)
            {
                return Brushes.Gray;
            }
            if (status == Constants.TRADE_STATUS_ZHILING_FAIL || status == Constants.TRADE_STATUS_ZIJIN_LESS || status == Constants.TRADE_STATUS_FILLEDEXCEPTION)
            {
                return Brushes.Red;
            }
            return defaultFontColor();
        }

        /// <summary>
        /// 买卖的颜色：买为红色，卖为绿色
        /// </summary>
        public static Brush getBuySaleColor(string buySale)
        {
            // Delegates to getBuySaleFontColor, so only the exact buy and sell display names get
            // red or green.
            return getBuySaleFontColor(buySale);
        }

        public static Brush getBuySaleFontColor(this string buySale)
        {
            if (buySale == Constants.TRADE_BUYSALE_BUY)
            {
                return Brushes.Red;
            }
            if (buySale == Constants.TRADE_BUYSALE_SALE)
            {
                return Brushes.Green;
            }
            return defaultFontColor();
        }

        /// <summary>
        /// 开平的颜色：开仓为红色，平仓为绿色
        /// </summary>
        public static Brush getAddReduceColor(this string addReduce)
        {
            if (isNull(addReduce))
            {
                return defaultFontColor();
            }
            // Any non-empty value other than the open-position name is green, including auto,
            // close-today and close-yesterday.
            return addReduce == Constants.TRADE_KAIPING_KAICANG ? Brushes.Red : Brushes.Green;
        }

        public static Brush getKaiPingColor(string addReduce)
        {
            return getAddReduceColor(addReduce);
        }

        public static Brush getKaiPingFontColor(string addReduce)
        {
            return getAddReduceColor(addReduce);
        }

        /// <summary>
        /// 成交数量的颜色：有成交时为红色
        /// </summary>
        public static Brush getOkNumberColor(this string okNumber)
        {
            // Any non-zero parsed quantity, negative ones included, is red; unparsable text counts
            // as 0.
            return PaseInt(okNumber) == 0 ? defaultFontColor() : Brushes.Red;
        }

        /// <summary>
        /// 持仓类型的颜色：今仓为红色，昨仓为绿色
        /// </summary>
        public static Brush getChiCangTypeColor(string chicangType)
        {
            if (chicangType == Constants.TRADE_CHICANG_TYPE_TODAY)
            {
                return Brushes.Red;
            }
            if (chicangType == Constants.TRADE_CHICANG_TYPE_YESTODAY)
            {
                return Brushes.Green;
            }
            return defaultFontColor();
        }

        /// <summary>
        /// 行情买价、卖价到了涨跌停价(maxAddPrice/minReducePrice)时加边框
        /// </summary>
        public static void setHangQingBorderColor(StockInfo stockInfo, XiaDanInfo xiadanInfo)
        {
            if (stockInfo == null)
            {
                return;
            }
            decimal maxAddPrice = PaseDecimal(getMarketHideData(stockInfo.maxAddPrice));
            decimal minReducePrice = PaseDecimal(getMarketHideData(stockInfo.minReducePrice));
            decimal buyPrice = PaseDecimal(getMarketHideData(stockInfo.buyPrice));
            decimal salePrice = PaseDecimal(getMarketHideData(stockInfo.salePrice));
            // Zero prices are excluded, so a quote with no bid, where the limits may also parse as
            // 0, gets no border; a bid equal to the up-limit price does.
            bool buyAtLimit = buyPrice != 0 && (buyPrice == maxAddPrice || buyPrice == minReducePrice);
            bool saleAtLimit = salePrice != 0 && (salePrice == maxAddPrice || salePrice == minReducePrice);
            // The thickness is set to 0 whenever the price is off the limit, so a border does not
            // stay after the price moves away.
            stockInfo.borderThickness_BuyPrice = new Thickness(buyAtLimit ? 1 : 0);
            stockInfo.borderThickness_SalePrice = new Thickness(saleAtLimit ? 1 : 0);
        }

        /// <summary>
        /// 窗口的背景和文字颜色：grid的背景，其中的标签、文字、选择框的前景
        /// </summary>
        public static void setFontColor(Grid grid, Brush foreground, ImageBrush background)
        {
            if (grid == null)
            {
                return;
            }
            // A null background leaves the grid's current one in place, while the foreground is
            // applied as given, even when it is null.
            if (background != null)
            {
                grid.Background = background;
            }
            // Only Label, CheckBox, RadioButton and GroupBox controls are recoloured; text boxes,
            // buttons and other controls keep their foreground.
            foreach (Control control in findChildren<Control>(grid))
            {
                if (control is Label || control is CheckBox || control is RadioButton || control is GroupBox)
                {
                    control.Foreground = foreground;
                }
            }
            // TextBlock is not a Control, so it needs its own pass.
            foreach (TextBlock textBlock in findChildren<TextBlock>(grid))
            {
                textBlock.Foreground = foreground;
            }
        }

        /// <summary>
        /// grid中按钮的前景和背景颜色
        /// </summary>
        public static void setButtonColor(Grid grid, Brush foreground, Brush background)
        {
            if (grid == null)
            {
                return;
            }
            // Every button in the grid's logical subtree is changed, including those in nested
            // panels.
            foreach (Button button in findChildren<Button>(grid))
            {
                button.Foreground = foreground;
                button.Background = background;
            }
        }

        //逻辑树中的所有T类型子元素
        private static List<T> findChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            List<T> list = new List<T>();
            // Walks the logical tree depth first. Children that are not DependencyObjects, such as
            // plain string content, are skipped, and elements that exist only inside control
            // templates are not reached. Matches are listed parent before descendants, and the
            // parent passed in is not included.
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                DependencyObject obj = child as DependencyObject;
                if (obj == null)
                {
                    continue;
                }
                if (obj is T)
                {
                    list.Add((T)obj);
                }
                list.AddRange(findChildren<T>(obj));
            }
            return list;
        }
        #endregion

        #region 输入框步进

        //ScrollBar的方向：1增加，-1减少，0不变。第一次使用时放开范围，使上下箭头都能改变Value
        private static int getScrollDirection(ScrollBar scrollBar)
        {
            double value = scrollBar.Value;
            int direction;
            // A Minimum of 0 or more means the bar still has its original range, so this call is
            // handling the first arrow press.
            if (scrollBar.Minimum >= 0)
            {
                //第一次：值停在最小值表示按了向上的箭头
                direction = value > scrollBar.Minimum ? -1 : 1;
                // The range is widened to -1..1, so after each reset to 0 either arrow can move
                // the value one step away from the middle.
                scrollBar.Minimum = -1;
                scrollBar.Maximum = 1;
            }
            else
            {
                // In a vertical ScrollBar the up arrow lowers Value, so -1 counts as a +1 step, +1
                // counts as a -1 step, and 0 means no arrow moved it.
                direction = value < 0 ? 1 : (value > 0 ? -1 : 0);
            }
            // The value is reset to the middle so the next press changes it again; a call that
            // finds Value already at 0, such as one caused by this reset, returns 0, and the
            // callers then do nothing.
            scrollBar.Value = 0;
            return direction;
        }

        //整数步进，不能为负时最小为0
        private static void changeIntValue(TextBox textBox, int direction, int step, bool fushuFlag)
        {
            if (textBox == null || direction == 0)
            {
                return;
            }
            // Text "3" with step 5 and direction -1 gives -2, which is clamped to 0 unless
            // negatives are allowed; unparsable text starts from 0.
            int value = PaseInt(textBox.Text) + direction * step;
            if (!fushuFlag && value < 0)
            {
                value = 0;
            }
            textBox.Text = value.ToString();
        }

        //小数步进，不能为负时最小为0；价格按合约的价格显示方式计算和显示(步长也是显示价格)
        private static void changeDoubleValue(TextBox textBox, int direction, decimal step, bool fushuFlag, int unit, int dotLength, bool isPrice)
        {
            if (textBox == null || direction == 0)
            {
                return;
            }
            // The hide-price flag is stripped so quote text placed in the box can still be
            // stepped.
            decimal value = PaseDecimal(getMarketHideData(textBox.Text));
            string text;
            if (isPrice)
            {
                // The value and the step are both converted to decimal values, added and converted
                // back, so a unit-32, dotLength-2 contract stepping 112.31 up by 0.01 shows 113.00
                // rather than 112.32.
                decimal real = toRealPrice(unit, dotLength, value) + direction * toRealPrice(unit, dotLength, step);
                if (!fushuFlag && real < 0)
                {
                    real = 0;
                }
                // The clamp is applied to the decimal value before converting back, and the result
                // is shown with dotLength decimals.
                text = getFormatMoney_DotLenOld(toDisplayPrice(unit, dotLength, real), dotLength);
            }
            else
            {
                value = value + direction * step;
                if (!fushuFlag && value < 0)
                {
                    value = 0;
                }
                // Non-price values keep the decimal's own scale and are not rounded, so "1.5" plus
                // 0.1 shows "1.6".
                text = value.ToString(CultureInfo.InvariantCulture);
            }
            textBox.Text = text;
        }

        /// <summary>
        /// ScrollBar上下箭头改变整数
        /// </summary>
        public static void textBoxIntValueChange(TextBox textBox, ScrollBar scrollBar, int step, bool fushuFlag)
        {
            changeIntValue(textBox, getScrollDirection(scrollBar), step, fushuFlag);
        }

        /// <summary>
        /// 鼠标滚轮改变整数，way：1向上增加，2向下减少
        /// </summary>
        public static void textBoxIntValueChangeWheel(TextBox textBox, int way, int step, bool fushuFlag)
        {
            // Any way other than 1 or 2 gives direction 0, which leaves the text unchanged.
            changeIntValue(textBox, way == 1 ? 1 : (way == 2 ? -1 : 0), step, fushuFlag);
        }

        /// <summary>
        /// ScrollBar上下箭头改变数值
        /// </summary>
        public static void textBoxDoubleValueChange(TextBox textBox, ScrollBar scrollBar, double step, bool fushuFlag = false)
        {
            // The double step is converted to decimal, which turns 0.1 into exactly 0.1, so
            // repeated steps do not pile up binary rounding error.
            changeDoubleValue(textBox, getScrollDirection(scrollBar), (decimal)step, fushuFlag, 0, 0, false);
        }

        /// <summary>
        /// ScrollBar上下箭头改变价格，按合约的价格显示方式
        /// </summary>
        public static void textBoxDoubleValueChange(TextBox textBox, ScrollBar scrollBar, decimal step, bool fushuFlag, StockInfo stockInfo)
        {
            // stockInfo is read without a null check, so it must be set.
            changeDoubleValue(textBox, getScrollDirection(scrollBar), step, fushuFlag, stockInfo.unit, stockInfo.dotLength, true);
        }

        public static void textBoxDoubleValueChange(TextBox textBox, ScrollBar scrollBar, decimal step, bool fushuFlag, HeYueInfo heyueInfo)
        {
            changeDoubleValue(textBox, getScrollDirection(scrollBar), step, fushuFlag, heyueInfo.unit, heyueInfo.dotLength, true);
        }

        /// <summary>
        /// 鼠标滚轮改变价格，way：1向上增加，2向下减少
        /// </summary>
        public static void textBoxDoubleValueChangeWheel(TextBox textBox, int way, decimal step, bool fushuFlag, StockInfo stockInfo)
        {
            changeDoubleValue(textBox, way == 1 ? 1 : (way == 2 ? -1 : 0), step, fushuFlag, stockInfo.unit, stockInfo.dotLength, true);
        }

        /// <summary>
        /// 鼠标滚轮改变不是价格的数值，way：1向上增加，2向下减少
        /// </summary>
        public static void textBoxDoubleValueChangeWheelNotPrice(TextBox textBox, int way, decimal step, bool fushuFlag = false)
        {
            changeDoubleValue(textBox, way == 1 ? 1 : (way == 2 ? -1 : 0), step, fushuFlag, 0, 0, false);
        }
        #endregion

        #region 文件

        /// <summary>
        /// 读取文件的所有行，文件不存在时为null
        /// </summary>
        public static string[] getFileContent(string fileName)
        {
            // A missing file gives null, not an empty array; the readers below treat null as
            // nothing to read.
            if (!File.Exists(fileName))
            {
                return null;
            }
            // Reading with Encoding.Default pairs this method with saveFileContent; text saved by
            // the UTF-8 variant can read back differently wherever the default encoding is not
            // UTF-8.
            return File.ReadAllLines(fileName, Encoding.Default);
        }

        /// <summary>
        /// 按系统默认编码保存为文件，每项一行
        /// </summary>
        public static void saveFileContent(string fileName, List<string> contentList)
        {
            // Overwrites any existing file; a null list makes WriteAllLines throw.
            File.WriteAllLines(fileName, contentList, Encoding.Default);
        }

        /// <summary>
        /// 按UTF-8保存为文件，每项一行
        /// </summary>
        public static void saveFileContent_UTF8(string fileName, List<string> contentList)
        {
            File.WriteAllLines(fileName, contentList, Encoding.UTF8);
        }

        /// <summary>
        /// 读取ini配置文件：节 -> (键 -> 值)；文件不存在时为空。
        /// needDecrypt为true时每行先经CommonClassLib.CommonFunction.DecryptDES解密(与frontserver.ini的读法相同)，
        /// 节名和键值都按解密后的内容判断。
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> getIniFileContent(string fileName, bool needDecrypt)
        {
            Dictionary<string, Dictionary<string, string>> iniDic = new Dictionary<string, Dictionary<string, string>>();
            string[] lines = getFileContent(fileName);
            if (lines == null)
            {
                return iniDic;
            }
            Dictionary<string, string> section = null;
            foreach (string l in lines)
            {
                string line = l.Trim();
                // Decryption happens before the comment and section checks, so in an encrypted
                // file every non-blank line, headers included, must be encrypted.
                if (needDecrypt && line.Length > 0)
                {
                    line = CommonClassLib.CommonFunction.DecryptDES(line).Trim();
                }
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    // A repeated section header reuses the earlier dictionary, so the keys of both
                    // sections are merged.
                    if (!iniDic.TryGetValue(name, out section))
                    {
                        section = new Dictionary<string, string>();
                        iniDic.Add(name, section);
                    }
                    continue;
                }
                int index = line.IndexOf('=');
                // Keys that come before the first section are skipped, as are lines with no '=' or
                // starting with '='.
                if (section == null || index <= 0)
                {
                    continue;
                }
                // The line is split at the first '=', so "a=b=c" gives key "a" and value "b=c"; a
                // repeated key keeps its last value.
                section[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
            }
            return iniDic;
        }

        /// <summary>
        /// 取配置的值，没有时为空串
        /// </summary>
        public static string getIniValue(string section, string key, Dictionary<string, Dictionary<string, string>> iniDic)
        {
            Dictionary<string, string> keys;
            string value;
            // Section and key lookups are case-sensitive, because the dictionaries use the default
            // string comparer.
            if (iniDic != null && iniDic.TryGetValue(section, out keys) && keys.TryGetValue(key, out value))
            {
                return nvl(value);
            }
            return "";
        }

        /// <summary>
        /// 修改配置的值，键不存在时新增；节不存在时，isAdd为true才新增该节
        /// </summary>
        public static void updateDictionaryValue(string section, string key, string value, Dictionary<string, Dictionary<string, string>> iniDic, bool isAdd = false)
        {
            if (iniDic == null)
            {
                return;
            }
            Dictionary<string, string> keys;
            if (!iniDic.TryGetValue(section, out keys))
            {
                if (!isAdd)
                {
                    return;
                }
                keys = new Dictionary<string, string>();
                iniDic.Add(section, keys);
            }
            // An existing key is overwritten, and a null value is stored as "".
            keys[key] = nvl(value);
        }

        /// <summary>
        /// 配置转为ini文件的各行
        /// </summary>
        public static List<string> changeDictionaryToListString(Dictionary<string, Dictionary<string, string>> iniDic)
        {
            List<string> list = new List<string>();
            if (iniDic == null)
            {
                return list;
            }
            // Lines follow the dictionaries' enumeration order. Comments and blank lines from the
            // original file are not reproduced, and values are written as they are, without
            // encryption.
            foreach (KeyValuePair<string, Dictionary<string, string>> section in iniDic)
            {
                list.Add("[" + section.Key + "]");
                foreach (KeyValuePair<string, string> item in section.Value)
                {
                    list.Add(item.Key + "=" + item.Value);
                }
            }
            return list;
        }

        /// <summary>
        /// 读取止损止盈点数设置文件(第一行为标题)：交易所代码,合约代码,止损价差,止盈价差,
        /// 触发价格类型,平仓方式,平仓超价点数,有效期,生效小时
        /// </summary>
        public static ObservableCollection<YingSunInfo> LoadYingSunData(string fileName)
        {
            ObservableCollection<YingSunInfo> list = new ObservableCollection<YingSunInfo>();
            string[] lines = getFileContent(fileName);
            if (lines == null)
            {
                return list;
            }
            // Starts at index 1 to skip the header line; an empty or missing file gives an empty
            // list.
            for (int i = 1; i < lines.Length; i++)
            {
                // A plain comma split with no quoting, so fields cannot contain commas themselves;
                // lines with fewer than nine fields are skipped, and extra fields are ignored.
                string[] values = lines[i].Trim().Split(',');
                if (values.Length < 9)
                {
                    continue;
                }
                // Fields are stored as trimmed strings without any check of their content.
                YingSunInfo info = new YingSunInfo();
                info.jiaoyisuo_code = values[0].Trim();
                info.code = values[1].Trim();
                info.zhisunPriceDot = values[2].Trim();
                info.zhiyingPriceDot = values[3].Trim();
                info.conditionMethod = values[4].Trim();
                info.pingcangMethod = values[5].Trim();
                info.beyondDot = values[6].Trim();
                info.validate = values[7].Trim();
                info.valiHour = values[8].Trim();
                list.Add(info);
            }
            return list;
        }
        #endregion
    }
}
