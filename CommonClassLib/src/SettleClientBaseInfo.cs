/*
 * Carries one currency's fund figures from a settlement statement as twenty-one '@'-separated
 * fields. Identifiers and the postal address are strings, amounts and the exchange rate are
 * decimals, and the fund date is a DateTime. MyToString writes the values in a fixed order,
 * MyReadString converts each position back through the CommonFunction helpers, and MyPropToString
 * gives the names in that same order, so the three must change together.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 结算单客户资金，每个币种一条；字段顺序与结算单资金栏相同，地址里的@由服务器换成`
    /// </summary>
    [Serializable]
    public class SettleClientBaseInfo : NetParent
    {
        /// <summary>
        /// 客户代码
        /// </summary>
        public string FClientNo { get; set; }
        /// <summary>
        /// 币种
        /// </summary>
        public string FCurrencyNo { get; set; }
        /// <summary>
        /// 币种名称
        /// </summary>
        public string CurrencyName { get; set; }
        /// <summary>
        /// 汇率
        /// </summary>
        public decimal FExchangeRate { get; set; }
        /// <summary>
        /// 上日结存
        /// </summary>
        public decimal FyMoney { get; set; }
        /// <summary>
        /// 入金
        /// </summary>
        public decimal FIn { get; set; }
        /// <summary>
        /// 出金
        /// </summary>
        public decimal FOut { get; set; }
        /// <summary>
        /// 权利金
        /// </summary>
        public decimal FPremium { get; set; }
        /// <summary>
        /// 客户手续费
        /// </summary>
        public decimal FClientFee { get; set; }
        /// <summary>
        /// 平仓盈亏
        /// </summary>
        public decimal FCoverProfit { get; set; }
        /// <summary>
        /// 交割盈亏
        /// </summary>
        public decimal FDelivProfit { get; set; }
        /// <summary>
        /// 调整
        /// </summary>
        public decimal FAdjust { get; set; }
        /// <summary>
        /// 当日结存
        /// </summary>
        public decimal FMoney { get; set; }
        /// <summary>
        /// 浮动盈亏
        /// </summary>
        public decimal FHoldProfit { get; set; }
        /// <summary>
        /// 未到期平仓盈亏
        /// </summary>
        public decimal FUnExpiredProfit { get; set; }
        /// <summary>
        /// 权益
        /// </summary>
        public decimal FBalance { get; set; }
        /// <summary>
        /// 保证金
        /// </summary>
        public decimal FClientDeposit { get; set; }
        /// <summary>
        /// 维持保证金
        /// </summary>
        public decimal FKeepClientDeposit { get; set; }
        /// <summary>
        /// 可用资金
        /// </summary>
        public decimal FAvailable { get; set; }
        /// <summary>
        /// 邮寄地址
        /// </summary>
        public string FPostAddress { get; set; }
        /// <summary>
        /// 资金日期
        /// </summary>
        public DateTime FundDate { get; set; }

        public override string MyToString()
        {
            // Decimals and FundDate are written with their default ToString, so their text follows
            // the current culture, and FundDate carries both its date and its time of day in that
            // culture's general format.
            return FClientNo + "@" + FCurrencyNo + "@" + CurrencyName + "@" + FExchangeRate + "@" + FyMoney
                + "@" + FIn + "@" + FOut + "@" + FPremium + "@" + FClientFee + "@" + FCoverProfit
                + "@" + FDelivProfit + "@" + FAdjust + "@" + FMoney + "@" + FHoldProfit
                + "@" + FUnExpiredProfit + "@" + FBalance + "@" + FClientDeposit + "@" + FKeepClientDeposit
                + "@" + FAvailable + "@" + FPostAddress + "@" + FundDate;
        }
        /// <summary>
        /// 需要21个字段，少于21个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Indexes 0 to 20 are read, so a line needs at least 20 '@' separators. An '@' left
            // inside FPostAddress would split it, put its second half at index 20 for the date
            // parse, and leave the real date text unread.
            string[] tStr = temp.Split('@');
            FClientNo = tStr[0];
            FCurrencyNo = tStr[1];
            CurrencyName = tStr[2];
            // Positions 3 through 18 are all decimals, running from FExchangeRate to FAvailable in
            // the column order of the fund section.
            FExchangeRate = CommonFunction.StringToDecimal(tStr[3]);
            FyMoney = CommonFunction.StringToDecimal(tStr[4]);
            FIn = CommonFunction.StringToDecimal(tStr[5]);
            FOut = CommonFunction.StringToDecimal(tStr[6]);
            FPremium = CommonFunction.StringToDecimal(tStr[7]);
            FClientFee = CommonFunction.StringToDecimal(tStr[8]);
            FCoverProfit = CommonFunction.StringToDecimal(tStr[9]);
            FDelivProfit = CommonFunction.StringToDecimal(tStr[10]);
            FAdjust = CommonFunction.StringToDecimal(tStr[11]);
            FMoney = CommonFunction.StringToDecimal(tStr[12]);
            FHoldProfit = CommonFunction.StringToDecimal(tStr[13]);
            FUnExpiredProfit = CommonFunction.StringToDecimal(tStr[14]);
            FBalance = CommonFunction.StringToDecimal(tStr[15]);
            FClientDeposit = CommonFunction.StringToDecimal(tStr[16]);
            FKeepClientDeposit = CommonFunction.StringToDecimal(tStr[17]);
            FAvailable = CommonFunction.StringToDecimal(tStr[18]);
            // The address is kept exactly as received, with any backticks left as they are.
            FPostAddress = tStr[19];
            // FundDate is the last field, parsed by CommonFunction.StringToDateTime from whatever
            // text sits at index 20.
            FundDate = CommonFunction.StringToDateTime(tStr[20]);
        }

        /// <summary>
        /// Matches MyToString's order name for name, from FClientNo through FundDate.
        /// </summary>
        public static string MyPropToString()
        {
            return "FClientNo@FCurrencyNo@CurrencyName@FExchangeRate@FyMoney@FIn@FOut@FPremium@FClientFee"
                + "@FCoverProfit@FDelivProfit@FAdjust@FMoney@FHoldProfit@FUnExpiredProfit@FBalance"
                + "@FClientDeposit@FKeepClientDeposit@FAvailable@FPostAddress@FundDate";
        }
    }
}
