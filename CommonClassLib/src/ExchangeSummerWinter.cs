/*
 * Holds one exchange's summer-time and winter-time start dates for a year. It converts them to and
 * from an '@'-joined line of five fields: year, summer start, winter start, exchange code and
 * name.
 */
using System;

namespace CommonClassLib
{
    public class ExchangeSummerWinter : NetParent
    {
        /// <summary>
        /// 年度
        /// </summary>
        public string FYear
        {
            get;
            set;
        }
        /// <summary>
        /// 夏令时开始日期
        /// </summary>
        public string FSummerBegin
        {
            get;
            set;
        }
        /// <summary>
        /// 冬令时开始日期
        /// </summary>
        public string FWinterBegin
        {
            get;
            set;
        }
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
            // Null values are written as empty parts, so the line keeps five positions. An '@'
            // inside any value adds a part and shifts the later fields when the line is read back.
            return FYear + "@" + FSummerBegin + "@" + FWinterBegin + "@" + FExchangeNo + "@" + FName;
        }
        public override void MyReadString(string temp)
        {
            // Needs at least five parts. Fewer parts throw IndexOutOfRangeException, and parts
            // after the fifth are ignored.
            var tStr = temp.Split('@');
            FYear = tStr[0];
            FSummerBegin = tStr[1];
            FWinterBegin = tStr[2];
            FExchangeNo = tStr[3];
            FName = tStr[4];
        }
    }
}
