/*
 * Carries a daily report or statement request as a client code plus a begin and an end date, all
 * kept as strings and joined with '@' in the order MyPropToString lists.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 日报表、日结算单请求
    /// </summary>
    [Serializable]
    public class SettleDailyReqInfo : NetParent
    {
        /// <summary>
        /// 客户代码
        /// </summary>
        public string FClientNo { get; set; }
        /// <summary>
        /// 开始日期
        /// </summary>
        public string TradeDateBegin { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        public string TradeDateEnd { get; set; }

        public override string MyToString()
        {
            return FClientNo + "@" + TradeDateBegin + "@" + TradeDateEnd;
        }
        /// <summary>
        /// 需要3个字段，少于3个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // The two dates are taken as plain text, with no check of their format or that the
            // begin date comes before the end date.
            string[] tStr = temp.Split('@');
            FClientNo = tStr[0];
            TradeDateBegin = tStr[1];
            TradeDateEnd = tStr[2];
        }

        public static string MyPropToString()
        {
            return "FClientNo@TradeDateBegin@TradeDateEnd";
        }
    }
}
