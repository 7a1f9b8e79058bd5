/*
 * Carries an order query as four fields joined by '@' in the order accountNo, tradePwd, orderNo,
 * userId. MyToString writes them, MyReadString reads them back by position, and MyPropToString
 * gives the matching field names.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 委托查询请求
    /// </summary>
    [Serializable]
    public class OrderSearchInfo : NetParent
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
        /// 定单号
        /// </summary>
        public string orderNo { get; set; }
        /// <summary>
        /// 客户登录账号
        /// </summary>
        public string userId { get; set; }

        public override string MyToString()
        {
            // A null field is written as an empty part, so it reads back as "" rather than null.
            return accountNo + "@" + tradePwd + "@" + orderNo + "@" + userId;
        }
        /// <summary>
        /// 需要4个字段，少于4个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            string[] tStr = joinExtraParts(temp.Split('@'), 4, 1);
            accountNo = tStr[0];
            tradePwd = tStr[1];
            orderNo = tStr[2];
            userId = tStr[3];
        }

        public static string MyPropToString()
        {
            return "accountNo@tradePwd@orderNo@userId";
        }
    }
}
