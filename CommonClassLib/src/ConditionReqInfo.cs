/*
 * Holds one condition order: the trigger settings (the tj fields) and the stop-loss and
 * stop-profit settings that follow once it fires. It travels as a single '@'-separated line of 32
 * fields. MyToString writes the fields in a fixed order, MyReadString reads them back by position,
 * and MyPropToString gives the matching field names. The three methods share one field order, so
 * adding, removing or moving a property means changing all three together, or values will land in
 * the wrong properties.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 条件单：触发条件(tj*)和触发后的止损止盈设置；字段顺序与界面行 ConditionOrderInfo 相同
    /// </summary>
    [Serializable]
    public class ConditionReqInfo : NetParent
    {
        /// <summary>
        /// 追价标志 0:对价止损止盈 1:追价止损止盈
        /// </summary>
        public string traceFlag { get; set; }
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
        /// 前置号
        /// </summary>
        public string frontId { get; set; }
        /// <summary>
        /// 资金账号
        /// </summary>
        public string accountNo { get; set; }
        /// <summary>
        /// 有效期 0:当天有效 1:永久有效
        /// </summary>
        public string isPermanent { get; set; }
        /// <summary>
        /// 报价类型 1:市价 2:限价
        /// </summary>
        public string orderType { get; set; }
        /// <summary>
        /// 止损委托价
        /// </summary>
        public decimal stopLossOrderPrice { get; set; }
        /// <summary>
        /// 止盈委托价
        /// </summary>
        public decimal stopProfitOrderPrice { get; set; }
        /// <summary>
        /// 开平标志 1:平仓
        /// </summary>
        public string closeFlag { get; set; }
        /// <summary>
        /// 条件单号
        /// </summary>
        public string tjSequence { get; set; }
        /// <summary>
        /// 条件单本地号
        /// </summary>
        public string tjLocalNo { get; set; }
        /// <summary>
        /// 条件单状态
        /// </summary>
        public string tjStatus { get; set; }
        /// <summary>
        /// 触发方式 1:最新价 2:买价 3:卖价
        /// </summary>
        public string tjTriggerMethod { get; set; }
        /// <summary>
        /// 触发比较
        /// </summary>
        public string tjTriggerCompare { get; set; }
        /// <summary>
        /// 触发价
        /// </summary>
        public decimal tjTriggerPrice { get; set; }
        /// <summary>
        /// 委托买卖 1:买 2:卖
        /// </summary>
        public string tjOrderDirect { get; set; }
        /// <summary>
        /// 委托价格类型
        /// </summary>
        public string tjOrderType { get; set; }
        /// <summary>
        /// 委托价格
        /// </summary>
        public decimal tjOrderPrice { get; set; }
        /// <summary>
        /// 委托数量
        /// </summary>
        public int tjOrderQuentity { get; set; }
        /// <summary>
        /// 委托有效期
        /// </summary>
        public string tjOrderValidate { get; set; }

        /// <summary>
        /// Joins all 32 properties with '@' in the order MyReadString expects. A null string
        /// property becomes empty text in the concatenation, so its slot stays in place and the
        /// field count does not change.
        /// </summary>
        public override string MyToString()
        {
            // Field values must not contain '@'. One that does would split into extra fields on
            // reading and shift every later value by one position. The decimal and int fields are
            // written with their default ToString, and MyReadString turns them back through the
            // CommonFunction converters.
            return traceFlag + "@" + yingsunNo + "@" + userId + "@" + status + "@" + localNo
                + "@" + exchangeNo + "@" + contractNo + "@" + buySale + "@" + stopLossPrice
                + "@" + stopProfitPrice + "@" + triggerType + "@" + stopLossDot + "@" + stopProfitDot
                + "@" + orderQuantity + "@" + frontId + "@" + accountNo + "@" + isPermanent + "@" + orderType
                + "@" + stopLossOrderPrice + "@" + stopProfitOrderPrice + "@" + closeFlag + "@" + tjSequence
                + "@" + tjLocalNo + "@" + tjStatus + "@" + tjTriggerMethod + "@" + tjTriggerCompare
                + "@" + tjTriggerPrice + "@" + tjOrderDirect + "@" + tjOrderType + "@" + tjOrderPrice
                + "@" + tjOrderQuentity + "@" + tjOrderValidate;
        }
        /// <summary>
        /// 需要32个字段，少于32个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Split keeps empty entries, so "0@@u1@..." gives yingsunNo an empty string and keeps
            // every later index aligned. Fields beyond index 31 are ignored.
            string[] tStr = temp.Split('@');
            traceFlag = tStr[0];
            yingsunNo = tStr[1];
            userId = tStr[2];
            status = tStr[3];
            localNo = tStr[4];
            exchangeNo = tStr[5];
            contractNo = tStr[6];
            buySale = tStr[7];
            stopLossPrice = tStr[8];
            stopProfitPrice = tStr[9];
            triggerType = tStr[10];
            stopLossDot = tStr[11];
            stopProfitDot = tStr[12];
            orderQuantity = tStr[13];
            frontId = tStr[14];
            accountNo = tStr[15];
            isPermanent = tStr[16];
            orderType = tStr[17];
            // Index 18 and index 19 hold the two order prices. They are the only non-trigger
            // fields stored as decimal, so they go through CommonFunction.StringToDecimal rather
            // than being copied as text.
            stopLossOrderPrice = CommonFunction.StringToDecimal(tStr[18]);
            stopProfitOrderPrice = CommonFunction.StringToDecimal(tStr[19]);
            closeFlag = tStr[20];
            tjSequence = tStr[21];
            tjLocalNo = tStr[22];
            tjStatus = tStr[23];
            tjTriggerMethod = tStr[24];
            tjTriggerCompare = tStr[25];
            // Index 26 is the trigger price and index 29 the order price. Both are decimals parsed
            // with the same converter. The tj string fields around them are copied as they are.
            tjTriggerPrice = CommonFunction.StringToDecimal(tStr[26]);
            tjOrderDirect = tStr[27];
            tjOrderType = tStr[28];
            tjOrderPrice = CommonFunction.StringToDecimal(tStr[29]);
            // Index 30 is the only integer field; the order quantity at index 13 stays a string.
            // Index 31, the order validity, must be present even when it is empty. A line of 31
            // fields throws before this property is set, leaving the earlier properties already
            // overwritten.
            tjOrderQuentity = CommonFunction.StringToInt(tStr[30]);
            tjOrderValidate = tStr[31];
        }

        /// <summary>
        /// Static, so it can be called without an instance. It returns the property names in the
        /// same order and with the same '@' separator as MyToString, which makes it usable as a
        /// header line above serialized rows.
        /// </summary>
        public static string MyPropToString()
        {
            // Holds exactly 32 names, one per field read in MyReadString. Its order has to stay
            // the same as MyToString's, so names and values line up when they are shown or written
            // together.
            return "traceFlag@yingsunNo@userId@status@localNo@exchangeNo@contractNo@buySale@stopLossPrice"
                + "@stopProfitPrice@triggerType@stopLossDot@stopProfitDot@orderQuantity@frontId@accountNo"
                + "@isPermanent@orderType@stopLossOrderPrice@stopProfitOrderPrice@closeFlag@tjSequence"
                + "@tjLocalNo@tjStatus@tjTriggerMethod@tjTriggerCompare@tjTriggerPrice@tjOrderDirect"
                + "@tjOrderType@tjOrderPrice@tjOrderQuentity@tjOrderValidate";
        }
    }
}
