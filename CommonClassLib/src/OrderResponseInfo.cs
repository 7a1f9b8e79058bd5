using System;

namespace CommonClassLib
{
    /// <summary>
    /// 定单返回，也是委托查询列表中的一条
    /// </summary>
    [Serializable]
    public class OrderResponseInfo : NetParent
    {
        /// <summary>
        /// 受理方式
        /// </summary>
        public string acceptType { get; set; }
        /// <summary>
        /// 资金账号
        /// </summary>
        public string accountNo { get; set; }
        /// <summary>
        /// 买卖方向 1:买 2:卖
        /// </summary>
        public string buySale { get; set; }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 错误码
        /// </summary>
        public string errorCode { get; set; }
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string exchangeCode { get; set; }
        /// <summary>
        /// 成交数量
        /// </summary>
        public string filledNumber { get; set; }
        /// <summary>
        /// 成交均价
        /// </summary>
        public string filledPrice { get; set; }
        /// <summary>
        /// 委托类型
        /// </summary>
        public string htsType { get; set; }
        /// <summary>
        /// 本地号
        /// </summary>
        public string localNo { get; set; }
        /// <summary>
        /// 委托日期
        /// </summary>
        public string orderDate { get; set; }
        /// <summary>
        /// 下单方式
        /// </summary>
        public string orderMethod { get; set; }
        /// <summary>
        /// 定单号
        /// </summary>
        public string orderNo { get; set; }
        /// <summary>
        /// 委托数量
        /// </summary>
        public string orderNumber { get; set; }
        /// <summary>
        /// 委托价格
        /// </summary>
        public string orderPrice { get; set; }
        /// <summary>
        /// 定单状态 1:已请求 2:已排队 3:部分成交 4:完全成交 5、6:已撤单 7:失败
        /// </summary>
        public string orderState { get; set; }
        /// <summary>
        /// 委托时间
        /// </summary>
        public string orderTime { get; set; }
        /// <summary>
        /// 原定单号
        /// </summary>
        public string origOrderNo { get; set; }
        /// <summary>
        /// 价格类型
        /// </summary>
        public string priceType { get; set; }
        /// <summary>
        /// 系统号
        /// </summary>
        public string systemNo { get; set; }
        /// <summary>
        /// 成交方式
        /// </summary>
        public string tradeType { get; set; }
        /// <summary>
        /// 客户登录账号
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 风险单标志
        /// </summary>
        public string FIsRiskOrder { get; set; }
        /// <summary>
        /// 最大显示数量
        /// </summary>
        public string MaxShow { get; set; }
        /// <summary>
        /// 最小成交数量
        /// </summary>
        public string MinQty { get; set; }
        /// <summary>
        /// 策略号
        /// </summary>
        public string strategyId { get; set; }
        /// <summary>
        /// 撤单人
        /// </summary>
        public string cancelUserId { get; set; }
        /// <summary>
        /// 撤单时间
        /// </summary>
        public string cancelTime { get; set; }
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

        public override string MyToString()
        {
            return acceptType + "@" + accountNo + "@" + buySale + "@" + code + "@" + errorCode
                + "@" + exchangeCode + "@" + filledNumber + "@" + filledPrice + "@" + htsType + "@" + localNo
                + "@" + orderDate + "@" + orderMethod + "@" + orderNo + "@" + orderNumber + "@" + orderPrice
                + "@" + orderState + "@" + orderTime + "@" + origOrderNo + "@" + priceType + "@" + systemNo
                + "@" + tradeType + "@" + userId + "@" + FIsRiskOrder + "@" + MaxShow + "@" + MinQty
                + "@" + strategyId + "@" + cancelUserId + "@" + cancelTime + "@" + triggerPrice
                + "@" + validDate + "@" + addReduce;
        }
        /// <summary>
        /// 需要31个字段，少于31个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            string[] tStr = temp.Split('@');
            acceptType = tStr[0];
            accountNo = tStr[1];
            buySale = tStr[2];
            code = tStr[3];
            errorCode = tStr[4];
            exchangeCode = tStr[5];
            filledNumber = tStr[6];
            filledPrice = tStr[7];
            htsType = tStr[8];
            localNo = tStr[9];
            orderDate = tStr[10];
            orderMethod = tStr[11];
            orderNo = tStr[12];
            orderNumber = tStr[13];
            orderPrice = tStr[14];
            orderState = tStr[15];
            orderTime = tStr[16];
            origOrderNo = tStr[17];
            priceType = tStr[18];
            systemNo = tStr[19];
            tradeType = tStr[20];
            userId = tStr[21];
            FIsRiskOrder = tStr[22];
            MaxShow = tStr[23];
            MinQty = tStr[24];
            strategyId = tStr[25];
            cancelUserId = tStr[26];
            cancelTime = tStr[27];
            triggerPrice = tStr[28];
            validDate = tStr[29];
            addReduce = tStr[30];
        }

        public static string MyPropToString()
        {
            return "acceptType@accountNo@buySale@code@errorCode@exchangeCode@filledNumber@filledPrice@htsType"
                + "@localNo@orderDate@orderMethod@orderNo@orderNumber@orderPrice@orderState@orderTime"
                + "@origOrderNo@priceType@systemNo@tradeType@userId@FIsRiskOrder@MaxShow@MinQty@strategyId"
                + "@cancelUserId@cancelTime@triggerPrice@validDate@addReduce";
        }
    }
}
