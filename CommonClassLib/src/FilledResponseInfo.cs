/*
 * Carries one trade-fill response and converts it to and from an '@'-joined line of 22 text fields
 * in a fixed order, which MyPropToString names as column headers. MyToString always writes all 22
 * fields. MyReadString needs only the first 18 and fills the last four only when they are present,
 * so shorter lines can still be read. No field is parsed or checked: every value, numbers and
 * dates included, stays a string.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 成交响应
    /// </summary>
    [Serializable()]
    public class FilledResponseInfo : NetParent
    {
        /// <summary>
        /// 客户Id
        /// </summary>
        public string userId
        {
            get;
            set;
        }
        /// <summary>
        /// Ctp账号
        /// </summary>
        public string accountNo
        {
            get;
            set;
        }
        /// <summary>
        /// 成交号
        /// </summary>
        public string filledNo
        {
            get;
            set;
        }
        /// <summary>
        /// 报单号
        /// </summary>
        public string orderNo
        {
            get;
            set;
        }
        /// <summary>
        /// 系统号
        /// </summary>
        public string systemNo
        {
            get;
            set;
        }
        /// <summary>
        /// 本地号
        /// </summary>
        public string localNo
        {
            get;
            set;
        }
        /// <summary>
        /// 交易所代码
        /// </summary>
        public string exchangeCode
        {
            get;
            set;
        }
        /// <summary>
        /// 合约代码
        /// </summary>
        public string code
        {
            get;
            set;
        }
        /// <summary>
        /// 买卖
        /// </summary>
        public string buySale
        {
            get;
            set;
        }
        /// <summary>
        /// 成交数量
        /// </summary>
        public string filledNumber
        {
            get;
            set;
        }
        /// <summary>
        /// 成交价格
        /// </summary>
        public string filledPrice
        {
            get;
            set;
        }
        /// <summary>
        /// 成交日期
        /// </summary>
        public string filledDate
        {
            get;
            set;
        }
        /// <summary>
        /// 成交时间
        /// </summary>
        public string filledTime
        {
            get;
            set;
        }
        /// <summary>
        /// 委托手续费
        /// </summary>
        public string commsion
        {
            get;
            set;
        }
        /// <summary>
        /// 证券商
        /// </summary>
        public string HTSCode
        {
            get;
            set;
        }
        /// <summary>
        /// 错误代码
        /// </summary>
        public string errorCode
        {
            get;
            set;
        }
        /// <summary>
        /// 交割日期
        /// </summary>
        public string deliveryDate
        {
            get;
            set;
        }
        /// <summary>
        /// 状态类型
        /// </summary>
        public string filledType
        {
            get
            {
                return _filledType;
            }
            set
            {
                _filledType = value;
            }
        }
        /// <summary>
        /// Backing store for filledType. The property's getter and setter only pass the value
        /// through, so it behaves like the auto-properties around it.
        /// </summary>
        private string _filledType;
        /// <summary>
        /// 报单类型
        /// </summary>
        public string orderType
        {
            get;
            set;
        }
        /// <summary>
        /// 有效时间
        /// </summary>
        public string validDate
        {
            get;
            set;
        }
        /// <summary>
        /// 加减仓
        /// </summary>
        public string addReduce
        {
            get;
            set;
        }
        /// <summary>
        /// 交易所时间
        /// </summary>
        public string exchangeTime
        {
            get;
            set;
        }
        public override string MyToString()
        {
            // Null properties become empty parts, so the output always has 22 positions. The
            // exception is a value that itself contains '@', which shifts all later fields when
            // the line is read.
            string rDataInfo = this.userId + "@" + this.accountNo + "@" + this.filledNo + "@" + this.orderNo + "@" +
                this.systemNo + "@" + this.localNo + "@" + this.exchangeCode + "@" + this.code + "@" + this.buySale +
                "@" + this.filledNumber + "@" + this.filledPrice + "@" + this.filledDate + "@" + this.filledTime + "@" +
                this.commsion + "@" + this.HTSCode + "@" + this.errorCode + "@" + this.deliveryDate + "@" +
                this.filledType + "@" + this.orderType + "@" + this.validDate + "@" + this.addReduce + "@" + this.exchangeTime;
            return rDataInfo;
        }

        public override void MyReadString(string temp)
        {
            // Parts 0 to 17 are required. A line with fewer than 18 parts throws
            // IndexOutOfRangeException, but the fields before the missing index have already been
            // assigned by then.
            string[] rTempStr = temp.Split('@');
            this.userId = rTempStr[0];
            this.accountNo = rTempStr[1];
            this.filledNo = rTempStr[2];
            this.orderNo = rTempStr[3];
            this.systemNo = rTempStr[4];
            this.localNo = rTempStr[5];
            this.exchangeCode = rTempStr[6];
            this.code = rTempStr[7];
            this.buySale = rTempStr[8];
            this.filledNumber = rTempStr[9];
            this.filledPrice = rTempStr[10];
            this.filledDate = rTempStr[11];
            this.filledTime = rTempStr[12];
            this.commsion = rTempStr[13];
            this.HTSCode = rTempStr[14];
            this.errorCode = rTempStr[15];
            this.deliveryDate = rTempStr[16];
            this.filledType = rTempStr[17];
            // Each optional field is guarded by its own length check. For example, a 20-part line
            // sets orderType and validDate but leaves addReduce and exchangeTime untouched, so
            // they keep whatever value this object held before instead of being cleared.
            if (rTempStr.Length > 18)
            {
                this.orderType = rTempStr[18];
            }
            if (rTempStr.Length > 19)
            {
                this.validDate = rTempStr[19];
            }
            if (rTempStr.Length > 20)
            {
                this.addReduce = rTempStr[20];
            }
            if (rTempStr.Length > 21)
            {
                this.exchangeTime = rTempStr[21];
            }
        }
        public static string MyPropToString() {
            // The names follow exactly the order used by MyToString and MyReadString, so a field
            // change must be made in all three together. A new field placed anywhere but after
            // exchangeTime would move the indexes that the length checks depend on.
            string rDataInfo = "userId@accountNo@filledNo@orderNo@systemNo@localNo@exchangeCode@code@buySale@filledNumber@filledPrice@filledDate@filledTime@commsion@" +
                "HTSCode@errorCode@deliveryDate@filledType@orderType@validDate@addReduce@exchangeTime";
            return rDataInfo;
        }
    }
}
