using System;

namespace CommonClassLib
{
    /// <summary>
    /// 月报表请求
    /// </summary>
    [Serializable]
    public class SettleMonthlyReqInfo : NetParent
    {
        /// <summary>
        /// 客户代码
        /// </summary>
        public string FClientNo { get; set; }
        /// <summary>
        /// 月份
        /// </summary>
        public string TradeMonth { get; set; }

        public override string MyToString()
        {
            // TradeMonth is sent as given, with no format check. A '@' in FClientNo would push the
            // month into a third field, which the reader ignores.
            return FClientNo + "@" + TradeMonth;
        }
        /// <summary>
        /// 需要2个字段，少于2个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            string[] tStr = temp.Split('@');
            FClientNo = tStr[0];
            TradeMonth = tStr[1];
        }

        public static string MyPropToString()
        {
            return "FClientNo@TradeMonth";
        }
    }
}
