/*
 * Carries a condition order number and a front id. MyToString joins them with '@' for the wire,
 * MyReadString splits them back in the same order, and MyPropToString names that order.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 删除条件单的请求与返回
    /// </summary>
    [Serializable]
    public class ConditionDelInfo : NetParent
    {
        /// <summary>
        /// 条件单号
        /// </summary>
        public string conditionNo { get; set; }
        /// <summary>
        /// 前置号
        /// </summary>
        public string frontId { get; set; }

        public override string MyToString()
        {
            return conditionNo + "@" + frontId;
        }
        /// <summary>
        /// 需要2个字段，少于2个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Example: "C001@7" gives conditionNo "C001" and frontId "7". Fields after the second
            // are ignored, and an '@' inside a value would shift the split.
            string[] tStr = temp.Split('@');
            conditionNo = tStr[0];
            frontId = tStr[1];
        }

        public static string MyPropToString()
        {
            return "conditionNo@frontId";
        }
    }
}
