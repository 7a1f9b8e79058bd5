using System;

namespace CommonClassLib
{
    /// <summary>
    /// 报单记录查询
    /// </summary>
    [Serializable()]
    public class FilledSearchInfo : NetParent
    {
        /// <summary>
        /// Ctp账号
        /// </summary>
        public string accountNo
        {
            get;
            set;
        }
        /// <summary>
        /// 交易密码
        /// </summary>
        public string tradePwd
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
        /// 成交日期
        /// </summary>
        public string filledDateTime
        {
            get;
            set;
        }
        /// <summary>
        /// 客户Id
        /// </summary>
        public string userId
        {
            get;
            set;
        }
        /// <summary>
        /// Five fields in fixed order; an '@' inside the password is joined back into it on
        /// reading, one inside any other value shifts every later field.
        /// </summary>
        public override string MyToString()
        {
            string rDataInfo = this.accountNo + "@" + this.tradePwd + "@" + this.filledNo + "@" + this.filledDateTime + "@" + this.userId;
            return rDataInfo;
        }

        /// <summary>
        /// Fewer than five parts throws IndexOutOfRangeException.
        /// </summary>
        public override void MyReadString(string temp)
        {
            string[] rTempStr = joinExtraParts(temp.Split('@'), 5, 1);
            this.accountNo = rTempStr[0];
            this.tradePwd = rTempStr[1];
            this.filledNo = rTempStr[2];
            this.filledDateTime = rTempStr[3];
            this.userId = rTempStr[4];
        }
        public static string MyPropToString() {
            string rDataInfo = "accountNo@tradePwd@filledNo@filledDateTime@userId";
            return rDataInfo;
        }
    }
}
