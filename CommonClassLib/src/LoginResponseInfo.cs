/*
 * Carries one login reply, one per currency account, as 26 '@'-separated text fields. MyToString
 * writes the properties in a fixed order, MyReadString assigns them back by index from 0 to 25,
 * and MyPropToString returns the names in that same order. All three must change together when a
 * field is added or moved. No value is converted; each travels and is stored as a string.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 登录返回，每个币种账户一条
    /// </summary>
    [Serializable]
    public class LoginResponseInfo : NetParent
    {
        /// <summary>
        /// 客户登录账号
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 登录密码
        /// </summary>
        public string loginPwd { get; set; }
        /// <summary>
        /// 资金账号
        /// </summary>
        public string accountNo { get; set; }
        /// <summary>
        /// 是否模拟账户
        /// </summary>
        public string isSimulation { get; set; }
        /// <summary>
        /// 客户名称
        /// </summary>
        public string userName { get; set; }
        /// <summary>
        /// 客户类型
        /// </summary>
        public string userType { get; set; }
        /// <summary>
        /// The fields from FSelAll to FHKEXMarket have no descriptions here and are passed through
        /// as opaque strings at positions 6 to 20, with frontendPort at position 19 among them.
        /// </summary>
        public string FSelAll { get; set; }
        public string FStrategy { get; set; }
        public string FInner { get; set; }
        public string FChaoDan { get; set; }
        public string FYingSun { get; set; }
        public string FOption { get; set; }
        public string FCMEMarket { get; set; }
        public string FCMECBTMarket { get; set; }
        public string FCMECOMEXMarket { get; set; }
        public string FCMENYMEXMarket { get; set; }
        public string ICEUSMarket { get; set; }
        public string ICEECMarket { get; set; }
        public string ICEEFMarket { get; set; }
        public string frontendPort { get; set; }
        public string FHKEXMarket { get; set; }
        /// <summary>
        /// 币种
        /// </summary>
        public string FCurrencyNo { get; set; }
        /// <summary>
        /// 交易密码
        /// </summary>
        public string tradePwd { get; set; }
        /// <summary>
        /// 是否首次登录 1:是
        /// </summary>
        public string isFirstLogin { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string userMobile { get; set; }
        /// <summary>
        /// 是否已设密保 1:是
        /// </summary>
        public string hasSetQA { get; set; }

        public override string MyToString()
        {
            // String concatenation writes a null property as an empty field, so after MyReadString
            // it comes back as an empty string rather than null.
            return userId + "@" + loginPwd + "@" + accountNo + "@" + isSimulation + "@" + userName
                + "@" + userType + "@" + FSelAll + "@" + FStrategy + "@" + FInner + "@" + FChaoDan
                + "@" + FYingSun + "@" + FOption + "@" + FCMEMarket + "@" + FCMECBTMarket
                + "@" + FCMECOMEXMarket + "@" + FCMENYMEXMarket + "@" + ICEUSMarket + "@" + ICEECMarket
                + "@" + ICEEFMarket + "@" + frontendPort + "@" + FHKEXMarket + "@" + FCurrencyNo
                + "@" + tradePwd + "@" + isFirstLogin + "@" + userMobile + "@" + hasSetQA;
        }
        /// <summary>
        /// 需要26个字段，少于26个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Each '@' opens a new field, so a value such as a userName containing '@' would push
            // every later field one place along. Fields past index 25 are ignored.
            string[] tStr = temp.Split('@');
            userId = tStr[0];
            loginPwd = tStr[1];
            accountNo = tStr[2];
            isSimulation = tStr[3];
            userName = tStr[4];
            userType = tStr[5];
            FSelAll = tStr[6];
            FStrategy = tStr[7];
            FInner = tStr[8];
            FChaoDan = tStr[9];
            FYingSun = tStr[10];
            FOption = tStr[11];
            FCMEMarket = tStr[12];
            FCMECBTMarket = tStr[13];
            FCMECOMEXMarket = tStr[14];
            FCMENYMEXMarket = tStr[15];
            ICEUSMarket = tStr[16];
            ICEECMarket = tStr[17];
            ICEEFMarket = tStr[18];
            frontendPort = tStr[19];
            FHKEXMarket = tStr[20];
            FCurrencyNo = tStr[21];
            tradePwd = tStr[22];
            isFirstLogin = tStr[23];
            userMobile = tStr[24];
            hasSetQA = tStr[25];
        }

        public static string MyPropToString()
        {
            // The 26 names here must stay in the order of MyToString so that a header row lines up
            // with the data rows.
            return "userId@loginPwd@accountNo@isSimulation@userName@userType@FSelAll@FStrategy@FInner@FChaoDan"
                + "@FYingSun@FOption@FCMEMarket@FCMECBTMarket@FCMECOMEXMarket@FCMENYMEXMarket@ICEUSMarket"
                + "@ICEECMarket@ICEEFMarket@frontendPort@FHKEXMarket@FCurrencyNo@tradePwd@isFirstLogin"
                + "@userMobile@hasSetQA";
        }
    }
}
