/*
 * Converts an exchange's code and name to and from one '@'-joined text line. MyPropToString gives
 * the matching column names in the same order.
 */
using System;

namespace CommonClassLib
{
    public class Exchange : NetParent
    {
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string FExchangeNo
        {
            get;
            set;
        }
        /// <summary>
        /// 交易所名称
        /// </summary>
        public string FName
        {
            get;
            set;
        }

        public override string MyToString()
        {
            return FExchangeNo + "@" + FName;
        }
        /// <summary>
        /// Only the first two '@' parts are read, so "A@B@C" drops "C". Input with no '@' throws
        /// IndexOutOfRangeException.
        /// </summary>
        public override void MyReadString(string temp)
        {
            var tStr = temp.Split('@');
            FExchangeNo = tStr[0];
            FName = tStr[1];
        }

        public static string MyPropToString() {
            return "FExchangeNo@FName";
        }
    }
}
