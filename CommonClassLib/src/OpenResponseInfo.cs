/*
 * Carries one position row as nine string fields packed into a single '@'-separated line.
 * MyToString writes the line, MyReadString fills the properties back from it, and MyPropToString
 * gives the header of names in the same order. All three must keep that order, because a value is
 * matched to its property only by its position.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 持仓明细查询返回的一条
    /// </summary>
    [Serializable]
    public class OpenResponseInfo : NetParent
    {
        /// <summary>
        /// 资金账号
        /// </summary>
        public string accountNo { get; set; }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string exchangeCode { get; set; }
        /// <summary>
        /// 浮动盈亏
        /// </summary>
        public string caseProfit { get; set; }
        /// <summary>
        /// 开仓价
        /// </summary>
        public string initOpenPrice { get; set; }
        /// <summary>
        /// 持仓类型
        /// </summary>
        public string holdType { get; set; }
        /// <summary>
        /// 买卖方向 1:买 2:卖
        /// </summary>
        public string buySale { get; set; }
        /// <summary>
        /// 持仓量
        /// </summary>
        public string openNumber { get; set; }
        /// <summary>
        /// 开仓价
        /// </summary>
        public string openPrice { get; set; }

        public override string MyToString()
        {
            // Null properties concatenate as empty text, so a null code is written as an empty
            // slot between two '@' and reads back as an empty string, not null.
            return accountNo + "@" + code + "@" + exchangeCode + "@" + caseProfit + "@" + initOpenPrice
                + "@" + holdType + "@" + buySale + "@" + openNumber + "@" + openPrice;
        }
        /// <summary>
        /// 需要9个字段，少于9个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Split yields one entry more than the number of '@' characters, and entries past
            // index 8 are ignored here.
            string[] tStr = temp.Split('@');
            accountNo = tStr[0];
            code = tStr[1];
            exchangeCode = tStr[2];
            caseProfit = tStr[3];
            initOpenPrice = tStr[4];
            holdType = tStr[5];
            buySale = tStr[6];
            openNumber = tStr[7];
            openPrice = tStr[8];
        }

        public static string MyPropToString()
        {
            return "accountNo@code@exchangeCode@caseProfit@initOpenPrice@holdType@buySale@openNumber@openPrice";
        }
    }
}
