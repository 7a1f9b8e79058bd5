using System;

namespace CommonClassLib
{
    /// <summary>
    /// 止损止盈列表中的一条；字段顺序与界面行 YingSunSetInfo 相同
    /// </summary>
    [Serializable]
    public class YingSunListResponseInfo : NetParent
    {
        /// <summary>
        /// 止损止盈号
        /// </summary>
        public string yingsunNo { get; set; }
        /// <summary>
        /// 客户登录账号
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// 本地号
        /// </summary>
        public string localNo { get; set; }
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string exchangeNo { get; set; }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string contractNo { get; set; }
        /// <summary>
        /// 买卖方向 1:买 2:卖
        /// </summary>
        public string buySale { get; set; }
        /// <summary>
        /// 止损触发价
        /// </summary>
        public string stopLossPrice { get; set; }
        /// <summary>
        /// 止盈触发价
        /// </summary>
        public string stopProfitPrice { get; set; }
        /// <summary>
        /// 触发类型 0:指定价 1:最新价 2:买一价 3:卖一价
        /// </summary>
        public string triggerType { get; set; }
        /// <summary>
        /// 止损点数
        /// </summary>
        public string stopLossDot { get; set; }
        /// <summary>
        /// 止盈点数
        /// </summary>
        public string stopProfitDot { get; set; }
        /// <summary>
        /// 委托数量
        /// </summary>
        public string orderQuantity { get; set; }
        /// <summary>
        /// 成交数量
        /// </summary>
        public string filledQuantity { get; set; }
        /// <summary>
        /// 撤单数量
        /// </summary>
        public string canceledQuantity { get; set; }
        /// <summary>
        /// 有效期 0:当天有效 1:永久有效
        /// </summary>
        public string isPermanent { get; set; }
        /// <summary>
        /// 报价类型 1:市价 2:限价
        /// </summary>
        public string orderType { get; set; }
        /// <summary>
        /// 开平标志 1:平仓
        /// </summary>
        public string closeFlag { get; set; }
        /// <summary>
        /// 追价标志 0:对价止损止盈 1:追价止损止盈
        /// </summary>
        public string traceFlag { get; set; }
        /// <summary>
        /// 开仓价
        /// </summary>
        public decimal openPrice { get; set; }
        /// <summary>
        /// 追价价差
        /// </summary>
        public int tracePriceDiff { get; set; }
        /// <summary>
        /// 生效时间 yyyyMMdd开头
        /// </summary>
        public string activeDateTime { get; set; }
        /// <summary>
        /// 触发条件
        /// </summary>
        public int triggerCondition { get; set; }

        public override string MyToString()
        {
            return yingsunNo + "@" + userId + "@" + status + "@" + localNo + "@" + exchangeNo
                + "@" + contractNo + "@" + buySale + "@" + stopLossPrice + "@" + stopProfitPrice
                + "@" + triggerType + "@" + stopLossDot + "@" + stopProfitDot + "@" + orderQuantity
                + "@" + filledQuantity + "@" + canceledQuantity + "@" + isPermanent + "@" + orderType
                + "@" + closeFlag + "@" + traceFlag + "@" + openPrice + "@" + tracePriceDiff
                + "@" + activeDateTime + "@" + triggerCondition;
        }
        /// <summary>
        /// 需要23个字段，少于23个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            string[] tStr = temp.Split('@');
            yingsunNo = tStr[0];
            userId = tStr[1];
            status = tStr[2];
            localNo = tStr[3];
            exchangeNo = tStr[4];
            contractNo = tStr[5];
            buySale = tStr[6];
            stopLossPrice = tStr[7];
            stopProfitPrice = tStr[8];
            triggerType = tStr[9];
            stopLossDot = tStr[10];
            stopProfitDot = tStr[11];
            orderQuantity = tStr[12];
            filledQuantity = tStr[13];
            canceledQuantity = tStr[14];
            isPermanent = tStr[15];
            orderType = tStr[16];
            closeFlag = tStr[17];
            traceFlag = tStr[18];
            openPrice = CommonFunction.StringToDecimal(tStr[19]);
            tracePriceDiff = CommonFunction.StringToInt(tStr[20]);
            activeDateTime = tStr[21];
            triggerCondition = CommonFunction.StringToInt(tStr[22]);
        }

        public static string MyPropToString()
        {
            return "yingsunNo@userId@status@localNo@exchangeNo@contractNo@buySale@stopLossPrice"
                + "@stopProfitPrice@triggerType@stopLossDot@stopProfitDot@orderQuantity@filledQuantity"
                + "@canceledQuantity@isPermanent@orderType@closeFlag@traceFlag@openPrice@tracePriceDiff"
                + "@activeDateTime@triggerCondition";
        }
    }
}
