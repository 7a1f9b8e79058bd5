using System;

namespace CommonClassLib
{
    /// <summary>
    /// 期货结算价
    /// </summary>
    [Serializable]
    public class SettlePriceInfo : NetParent
    {
        /// <summary>
        /// 合约代码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 昨结算价
        /// </summary>
        public decimal oldSettlePrice { get; set; }

        public override string MyToString()
        {
            // oldSettlePrice is written with decimal's default ToString under the current culture.
            // It is read back at index 1 through StringToDecimal.
            return code + "@" + oldSettlePrice;
        }
        /// <summary>
        /// 需要2个字段，少于2个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            string[] tStr = temp.Split('@');
            code = tStr[0];
            oldSettlePrice = CommonFunction.StringToDecimal(tStr[1]);
        }

        public static string MyPropToString()
        {
            return "code@oldSettlePrice";
        }
    }
}
