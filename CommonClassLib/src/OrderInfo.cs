/*
 * Order request carried as eighteen '@'-separated fields. MyToString writes them in the order
 * listed by MyPropToString, and MyReadString reads them back by position, repairing the split when
 * the trade password contains '@'. Adding or moving a field means changing all three methods
 * together, along with the count passed to joinExtraParts.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 下单请求
    /// </summary>
    [Serializable]
    public class OrderInfo : NetParent
    {
        /// <summary>
        /// 客户登录账号
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 风险单标志
        /// </summary>
        public string FIsRiskOrder { get; set; }
        /// <summary>
        /// 策略号
        /// </summary>
        public string strategyId { get; set; }
        /// <summary>
        /// 资金账号
        /// </summary>
        public string accountNo { get; set; }
        /// <summary>
        /// 交易密码
        /// </summary>
        public string tradePwd { get; set; }
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string exchangeCode { get; set; }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 买卖方向 1:买 2:卖
        /// </summary>
        public string buySale { get; set; }
        /// <summary>
        /// 委托数量
        /// </summary>
        public string orderNumber { get; set; }
        /// <summary>
        /// 委托价格
        /// </summary>
        public string orderPrice { get; set; }
        /// <summary>
        /// 成交方式
        /// </summary>
        public string tradeType { get; set; }
        /// <summary>
        /// 价格类型
        /// </summary>
        public string priceType { get; set; }
        /// <summary>
        /// 触发价格
        /// </summary>
        public string triggerPrice { get; set; }
        /// <summary>
        /// 有效期
        /// </summary>
        public string validDate { get; set; }
        /// <summary>
        /// 开平 1:开仓 2:平仓 3:平今 4:平昨
        /// </summary>
        public string addReduce { get; set; }
        /// <summary>
        /// 委托类型
        /// </summary>
        public string htsType { get; set; }
        /// <summary>
        /// 最大显示数量
        /// </summary>
        public string MaxShow { get; set; }
        /// <summary>
        /// 最小成交数量
        /// </summary>
        public string MinQty { get; set; }

        public override string MyToString()
        {
            // Null properties become empty strings in string concatenation, so an unset field
            // still keeps its position.
            return userId + "@" + FIsRiskOrder + "@" + strategyId + "@" + accountNo + "@" + tradePwd
                + "@" + exchangeCode + "@" + code + "@" + buySale + "@" + orderNumber + "@" + orderPrice
                + "@" + tradeType + "@" + priceType + "@" + triggerPrice + "@" + validDate + "@" + addReduce
                + "@" + htsType + "@" + MaxShow + "@" + MinQty;
        }
        /// <summary>
        /// 需要18个字段，少于18个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Index 4 is tradePwd. With one '@' in the password there are 19 parts: parts 4 and 5
            // are joined, and parts 6 to 18 shift down to 5 to 17. Extra segments are merged into
            // tradePwd wherever their '@' came from.
            string[] tStr = joinExtraParts(temp.Split('@'), 18, 4);
            // Indices 0 to 17 mirror the concatenation order in MyToString one to one.
            userId = tStr[0];
            FIsRiskOrder = tStr[1];
            strategyId = tStr[2];
            accountNo = tStr[3];
            // After the repair, this holds the whole password, including any '@'.
            tradePwd = tStr[4];
            exchangeCode = tStr[5];
            code = tStr[6];
            buySale = tStr[7];
            orderNumber = tStr[8];
            orderPrice = tStr[9];
            tradeType = tStr[10];
            priceType = tStr[11];
            triggerPrice = tStr[12];
            validDate = tStr[13];
            // The value is stored as received. This code does not check it against the listed
            // values.
            addReduce = tStr[14];
            htsType = tStr[15];
            MaxShow = tStr[16];
            MinQty = tStr[17];
        }

        public static string MyPropToString()
        {
            // Field list in wire order. Keep it in step with MyToString and MyReadString.
            return "userId@FIsRiskOrder@strategyId@accountNo@tradePwd@exchangeCode@code@buySale@orderNumber"
                + "@orderPrice@tradeType@priceType@triggerPrice@validDate@addReduce@htsType@MaxShow@MinQty";
        }
    }
}
