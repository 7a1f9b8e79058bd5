/*
 * Carries one trade record of a settlement statement as twenty-two '@'-separated fields. Dates,
 * the delivery period and the trade time stay as strings, so MyReadString converts only the volume
 * and the four money fields. MyToString writes the fields in the order MyReadString reads them,
 * and MyPropToString supplies the matching names.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 结算单成交明细
    /// </summary>
    [Serializable]
    public class SettleMatch : NetParent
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
        /// 商品代码
        /// </summary>
        public string FCommodityNo { get; set; }
        /// <summary>
        /// 合约月份
        /// </summary>
        public string FContractNo { get; set; }
        /// <summary>
        /// 交割期
        /// </summary>
        public string FDeliveryPeriod { get; set; }
        /// <summary>
        /// 商品类型 F:期货 O:期权
        /// </summary>
        public string FCommodityType { get; set; }
        /// <summary>
        /// 买卖 1:买 2:卖
        /// </summary>
        public string FDirect { get; set; }
        /// <summary>
        /// 结算日期
        /// </summary>
        public string FDate { get; set; }
        /// <summary>
        /// 成交编号
        /// </summary>
        public string FMatchNo { get; set; }
        /// <summary>
        /// 成交日期
        /// </summary>
        public string FMatchDate { get; set; }
        /// <summary>
        /// 合约名称
        /// </summary>
        public string FCodeNm { get; set; }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string FCodeNo { get; set; }
        /// <summary>
        /// 套利标志 C:换月 T:跨品种
        /// </summary>
        public string FIsCarryTrade { get; set; }
        /// <summary>
        /// 风险单标志
        /// </summary>
        public string FIsRiskOrder { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string FEtsDis { get; set; }
        /// <summary>
        /// 成交量
        /// </summary>
        public int FMatchVol { get; set; }
        /// <summary>
        /// 客户手续费
        /// </summary>
        public decimal FClientFee { get; set; }
        /// <summary>
        /// 成交金额
        /// </summary>
        public decimal FMatchTotal { get; set; }
        /// <summary>
        /// 成交价
        /// </summary>
        public decimal FMatchPrice { get; set; }
        /// <summary>
        /// 合约乘数
        /// </summary>
        public decimal FProductDot { get; set; }
        /// <summary>
        /// 币种
        /// </summary>
        public string FCurrencyNo { get; set; }
        /// <summary>
        /// 成交时间
        /// </summary>
        public string STime { get; set; }

        public override string MyToString()
        {
            // FMatchVol, FClientFee, FMatchTotal, FMatchPrice and FProductDot are written with
            // their default ToString, which follows the current culture, while the date and time
            // strings pass through unchanged.
            return FClientNo + "@" + FExchangeNo + "@" + FCommodityNo + "@" + FContractNo
                + "@" + FDeliveryPeriod + "@" + FCommodityType + "@" + FDirect + "@" + FDate + "@" + FMatchNo
                + "@" + FMatchDate + "@" + FCodeNm + "@" + FCodeNo + "@" + FIsCarryTrade + "@" + FIsRiskOrder
                + "@" + FEtsDis + "@" + FMatchVol + "@" + FClientFee + "@" + FMatchTotal + "@" + FMatchPrice
                + "@" + FProductDot + "@" + FCurrencyNo + "@" + STime;
        }
        /// <summary>
        /// 需要22个字段，少于22个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Indexes 0 to 21 are read, so a line needs at least 21 '@' separators. An '@' inside
            // a text field such as FEtsDis or FCodeNm would move every later value one place
            // along.
            string[] tStr = temp.Split('@');
            FClientNo = tStr[0];
            FExchangeNo = tStr[1];
            FCommodityNo = tStr[2];
            FContractNo = tStr[3];
            // FDeliveryPeriod and FDate, which SettleDelivery holds as DateTime, are strings here,
            // so they round-trip exactly as received with no parsing.
            FDeliveryPeriod = tStr[4];
            FCommodityType = tStr[5];
            FDirect = tStr[6];
            FDate = tStr[7];
            FMatchNo = tStr[8];
            FMatchDate = tStr[9];
            FCodeNm = tStr[10];
            FCodeNo = tStr[11];
            FIsCarryTrade = tStr[12];
            FIsRiskOrder = tStr[13];
            FEtsDis = tStr[14];
            // Position 15 is the only int, and positions 16 to 19 are decimals, so a fractional
            // multiplier in FProductDot keeps its fraction.
            FMatchVol = CommonFunction.StringToInt(tStr[15]);
            FClientFee = CommonFunction.StringToDecimal(tStr[16]);
            FMatchTotal = CommonFunction.StringToDecimal(tStr[17]);
            FMatchPrice = CommonFunction.StringToDecimal(tStr[18]);
            FProductDot = CommonFunction.StringToDecimal(tStr[19]);
            FCurrencyNo = tStr[20];
            // STime is the last field and is kept as raw text.
            STime = tStr[21];
        }

        /// <summary>
        /// The name order matches MyToString, ending with STime.
        /// </summary>
        public static string MyPropToString()
        {
            return "FClientNo@FExchangeNo@FCommodityNo@FContractNo@FDeliveryPeriod@FCommodityType@FDirect"
                + "@FDate@FMatchNo@FMatchDate@FCodeNm@FCodeNo@FIsCarryTrade@FIsRiskOrder@FEtsDis@FMatchVol"
                + "@FClientFee@FMatchTotal@FMatchPrice@FProductDot@FCurrencyNo@STime";
        }
    }
}
