/*
 * Carries one closing record of a settlement statement as sixteen '@'-separated fields, pairing an
 * opening trade with the trade that closed it. MyToString writes both dates as yyyyMMdd.
 * MyReadString parses the dates back with that exact pattern and parses the numbers with the
 * framework's own Parse methods rather than the CommonFunction helpers. Two read-only properties
 * turn the stored direction codes into one-letter labels for display.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 结算单平仓明细：一笔开仓与一笔平仓配对的记录
    /// </summary>
    [Serializable]
    public class SettleCover : NetParent
    {
        /// <summary>
        /// 客户代码
        /// </summary>
        public string FClientNo { get; set; }
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string FExchangeNo { get; set; }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string FCodeNo { get; set; }
        /// <summary>
        /// 合约名称
        /// </summary>
        public string FCodeNm { get; set; }
        /// <summary>
        /// 商品类型 F:期货 O:期权
        /// </summary>
        public string FCommodityType { get; set; }
        /// <summary>
        /// 开仓日期
        /// </summary>
        public DateTime FOpenDate { get; set; }
        /// <summary>
        /// 开仓成交编号
        /// </summary>
        public string FOpenNo { get; set; }
        /// <summary>
        /// 开仓买卖 1:买 2:卖
        /// </summary>
        public string FOpenDirect { get; set; }
        /// <summary>
        /// 开仓价格
        /// </summary>
        public decimal FOpenPrice { get; set; }
        /// <summary>
        /// 平仓日期
        /// </summary>
        public DateTime FCoverDate { get; set; }
        /// <summary>
        /// 平仓成交编号
        /// </summary>
        public string FCoverNo { get; set; }
        /// <summary>
        /// 平仓买卖 1:买 2:卖
        /// </summary>
        public string FCoverDirect { get; set; }
        /// <summary>
        /// 平仓价格
        /// </summary>
        public decimal FCoverPrice { get; set; }
        /// <summary>
        /// 平仓数量
        /// </summary>
        public int FCoverVol { get; set; }
        /// <summary>
        /// 平仓盈亏
        /// </summary>
        public decimal FCoverProfit { get; set; }
        /// <summary>
        /// 币种
        /// </summary>
        public string FCurrencyNo { get; set; }

        /// <summary>
        /// 开仓买卖的显示：与交割单相同，"1"为B，其余为S
        /// </summary>
        public string FOpenDirectDisplay
        {
            // Any value other than exactly "1" shows as "S", including null, "2" and an empty
            // string, since "1".Equals returns false for each of them.
            get { return "1".Equals(FOpenDirect) ? "B" : "S"; }
        }
        /// <summary>
        /// 平仓买卖的显示
        /// </summary>
        public string FCoverDirectDisplay
        {
            get { return "1".Equals(FCoverDirect) ? "B" : "S"; }
        }

        /// <summary>
        /// 日期按yyyyMMdd收发，与报表打印的格式相同
        /// </summary>
        public override string MyToString()
        {
            // Only the date part is written, so a time of day on FOpenDate or FCoverDate is
            // dropped and reads back as midnight.
            return FClientNo + "@" + FExchangeNo + "@" + FCodeNo + "@" + FCodeNm + "@" + FCommodityType
                + "@" + FOpenDate.ToString("yyyyMMdd") + "@" + FOpenNo + "@" + FOpenDirect + "@" + FOpenPrice
                + "@" + FCoverDate.ToString("yyyyMMdd") + "@" + FCoverNo + "@" + FCoverDirect + "@" + FCoverPrice
                + "@" + FCoverVol + "@" + FCoverProfit + "@" + FCurrencyNo;
        }
        /// <summary>
        /// 需要16个字段，少于16个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Indexes 0 to 15 are read, so a line needs at least 15 '@' separators, and any
            // further fields are ignored.
            string[] tStr = temp.Split('@');
            FClientNo = tStr[0];
            FExchangeNo = tStr[1];
            FCodeNo = tStr[2];
            FCodeNm = tStr[3];
            FCommodityType = tStr[4];
            // ParseExact with a null provider uses the current culture and requires exactly eight
            // digits in this pattern. It throws FormatException on anything else, including an
            // empty field.
            FOpenDate = DateTime.ParseExact(tStr[5], "yyyyMMdd", null);
            FOpenNo = tStr[6];
            FOpenDirect = tStr[7];
            // decimal.Parse and int.Parse throw FormatException on empty or malformed text. A
            // blank price, volume or profit field therefore stops the read partway, with the
            // earlier properties already set.
            FOpenPrice = decimal.Parse(tStr[8]);
            FCoverDate = DateTime.ParseExact(tStr[9], "yyyyMMdd", null);
            FCoverNo = tStr[10];
            FCoverDirect = tStr[11];
            FCoverPrice = decimal.Parse(tStr[12]);
            FCoverVol = int.Parse(tStr[13]);
            FCoverProfit = decimal.Parse(tStr[14]);
            FCurrencyNo = tStr[15];
        }
        /// <summary>
        /// The name order matches MyToString, with FOpenDate and FCoverDate standing for their
        /// yyyyMMdd text.
        /// </summary>
        public static string MyPropToString()
        {
            return "FClientNo@FExchangeNo@FCodeNo@FCodeNm@FCommodityType@FOpenDate@FOpenNo@FOpenDirect@FOpenPrice@FCoverDate@FCoverNo@FCoverDirect@FCoverPrice@FCoverVol@FCoverProfit@FCurrencyNo";
        }
    }
}
