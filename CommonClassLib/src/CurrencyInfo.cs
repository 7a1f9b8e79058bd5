/*
 * Carries a currency code and its base-currency flag. MyToString writes them as "code@flag", and
 * MyReadString reads them back in the order that MyPropToString names.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 币种
    /// </summary>
    [Serializable]
    public class CurrencyInfo : NetParent
    {
        /// <summary>
        /// 币种
        /// </summary>
        public string currencyNo { get; set; }
        /// <summary>
        /// 是否基币 1:是
        /// </summary>
        public int isBase { get; set; }

        public override string MyToString()
        {
            return currencyNo + "@" + isBase;
        }
        /// <summary>
        /// 需要2个字段，少于2个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Example: "USD@1" gives currencyNo "USD" and isBase 1, and MyToString on that object
            // gives "USD@1" again.
            string[] tStr = temp.Split('@');
            currencyNo = tStr[0];
            isBase = CommonFunction.StringToInt(tStr[1]);
        }

        public static string MyPropToString()
        {
            return "currencyNo@isBase";
        }
    }
}
