/*
 * Position query request sent as four '@'-separated fields: account, trade password, date and
 * contract code.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 持仓查询请求
    /// </summary>
    [Serializable]
    public class OpenSearchInfo : NetParent
    {
        /// <summary>
        /// 资金账号
        /// </summary>
        public string accountNo { get; set; }
        /// <summary>
        /// 交易密码
        /// </summary>
        public string tradePwd { get; set; }
        /// <summary>
        /// 交易日期 yyyyMMdd
        /// </summary>
        public string tradeDate { get; set; }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string code { get; set; }

        public override string MyToString()
        {
            // The field order must stay the same as in MyReadString and MyPropToString.
            return accountNo + "@" + tradePwd + "@" + tradeDate + "@" + code;
        }
        /// <summary>
        /// 需要4个字段，少于4个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Extra segments are merged into field 1, so an '@' in the trade password survives.
            // "a@p@q@d@c" reads back as password "p@q", date "d" and code "c".
            string[] tStr = joinExtraParts(temp.Split('@'), 4, 1);
            accountNo = tStr[0];
            tradePwd = tStr[1];
            tradeDate = tStr[2];
            code = tStr[3];
        }

        public static string MyPropToString()
        {
            return "accountNo@tradePwd@tradeDate@code";
        }
    }
}
