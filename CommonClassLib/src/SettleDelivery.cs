/*
 * Carries one delivery record of a settlement statement as eighteen '@'-separated fields: three
 * DateTime values, four numbers and eleven strings. MyToString concatenates the values in their
 * default text forms, MyReadString converts each position back through the CommonFunction helpers,
 * and MyPropToString names the fields in the same order. Unlike SettleCover, dates here are
 * written in the culture's general format rather than a fixed pattern.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 结算单交割明细
    /// </summary>
    [Serializable]
    public class SettleDelivery : NetParent
    {
        /// <summary>
        /// 结算日期
        /// </summary>
        public DateTime FDate { get; set; }
        /// <summary>
        /// 开仓日期
        /// </summary>
        public DateTime FOpenDate { get; set; }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string FCodeNo { get; set; }
        /// <summary>
        /// 合约名称
        /// </summary>
        public string FCodeNm { get; set; }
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
        public DateTime FDeliveryPeriod { get; set; }
        /// <summary>
        /// 买卖 1:买 2:卖
        /// </summary>
        public string FDirect { get; set; }
        /// <summary>
        /// 持仓价
        /// </summary>
        public decimal FHoldPrice { get; set; }
        /// <summary>
        /// 结算价
        /// </summary>
        public decimal FSettlePrice { get; set; }
        /// <summary>
        /// 币种
        /// </summary>
        public string FCurrencyNo { get; set; }
        /// <summary>
        /// 商品类型 F:期货 O:期权
        /// </summary>
        public string FCommodityType { get; set; }
        /// <summary>
        /// 交割结果 A:成功 F:失败
        /// </summary>
        public string FIsFailed { get; set; }
        /// <summary>
        /// 持仓编号
        /// </summary>
        public string FHoldNo { get; set; }
        /// <summary>
        /// 持仓量
        /// </summary>
        public int FHoldVol { get; set; }
        /// <summary>
        /// 手续费
        /// </summary>
        public decimal FFee { get; set; }

        public override string MyToString()
        {
            // FDate, FOpenDate and FDeliveryPeriod are written with DateTime's default ToString,
            // so each carries a time part and follows the current culture. The line starts with
            // FDate, not FClientNo as in the other settlement records.
            return FDate + "@" + FOpenDate + "@" + FCodeNo + "@" + FCodeNm + "@" + FClientNo
                + "@" + FExchangeNo + "@" + FCommodityNo + "@" + FContractNo + "@" + FDeliveryPeriod
                + "@" + FDirect + "@" + FHoldPrice + "@" + FSettlePrice + "@" + FCurrencyNo
                + "@" + FCommodityType + "@" + FIsFailed + "@" + FHoldNo + "@" + FHoldVol + "@" + FFee;
        }
        /// <summary>
        /// 需要18个字段，少于18个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Indexes 0 to 17 are read, so a line needs at least 17 '@' separators.
            string[] tStr = temp.Split('@');
            // The date positions 0, 1 and 8 are read by CommonFunction.StringToDateTime, not by a
            // fixed pattern.
            FDate = CommonFunction.StringToDateTime(tStr[0]);
            FOpenDate = CommonFunction.StringToDateTime(tStr[1]);
            FCodeNo = tStr[2];
            FCodeNm = tStr[3];
            FClientNo = tStr[4];
            FExchangeNo = tStr[5];
            FCommodityNo = tStr[6];
            FContractNo = tStr[7];
            FDeliveryPeriod = CommonFunction.StringToDateTime(tStr[8]);
            FDirect = tStr[9];
            // The prices and fee at positions 10, 11 and 17 are decimals and the hold volume at 16
            // is an int. The other positions, including FIsFailed, stay as raw codes.
            FHoldPrice = CommonFunction.StringToDecimal(tStr[10]);
            FSettlePrice = CommonFunction.StringToDecimal(tStr[11]);
            FCurrencyNo = tStr[12];
            FCommodityType = tStr[13];
            FIsFailed = tStr[14];
            FHoldNo = tStr[15];
            FHoldVol = CommonFunction.StringToInt(tStr[16]);
            FFee = CommonFunction.StringToDecimal(tStr[17]);
        }

        /// <summary>
        /// The name order matches MyToString, starting with FDate.
        /// </summary>
        public static string MyPropToString()
        {
            return "FDate@FOpenDate@FCodeNo@FCodeNm@FClientNo@FExchangeNo@FCommodityNo@FContractNo"
                + "@FDeliveryPeriod@FDirect@FHoldPrice@FSettlePrice@FCurrencyNo@FCommodityType@FIsFailed"
                + "@FHoldNo@FHoldVol@FFee";
        }
    }
}
