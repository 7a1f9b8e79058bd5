/*
 * Holds one user's trading permission flags for four markets, plus the user id and type, and
 * converts them to and from an '@'-separated string. MyToString, MyReadString and MyPropToString
 * all use the same six-field order. A field added to one of them must be added at the same
 * position in the other two.
 */
using System;

namespace CommonClassLib
{
    #region CMEMarketRightInfo
    /// <summary>
    /// CME各市场账号的权限Info
    /// </summary>
    [Serializable]
    public class CMEMarketRightInfo:NetParent
    {
        #region Model
        private string _userid;
        private string _fcmemarket;
        private string _fcmecomexmarket;
        private string _fcmenymexmarket;
        private string _fcmecbtmarket;
        private string _usertype;
        public string userId
        {
            set { _userid = value; }
            get { return _userid; }
        }
        /// <summary>
        /// 1：可做交易；0：不可做交易(CME)GLOBEX市
        /// </summary>
        public string FCMEMarket
        {
            set { _fcmemarket = value; }
            get { return _fcmemarket; }
        }
        /// <summary>
        /// 1：可做交易；0：不可做交易(COMEX)
        /// </summary>
        public string FCMECOMEXMarket
        {
            set { _fcmecomexmarket = value; }
            get { return _fcmecomexmarket; }
        }
        /// <summary>
        /// 1：可做交易；0：不可做交易(NYMEX)
        /// </summary>
        public string FCMENYMEXMarket
        {
            set { _fcmenymexmarket = value; }
            get { return _fcmenymexmarket; }
        }
        /// <summary>
        /// 1：可做交易；0：不可做交易(CBT)
        /// </summary>
        public string FCMECBTMarket
        {
            set { _fcmecbtmarket = value; }
            get { return _fcmecbtmarket; }
        }
        public string userType
        {
            set { _usertype = value; }
            get { return _usertype; }
        }
        #endregion Model
        public override string MyToString()
        {
            // Null flags come out as empty parts, so the string always has six parts and five
            // separators.
            string temp = this.userId + "@" +
                          this.FCMEMarket + "@" +
                          this.FCMECOMEXMarket + "@" +
                          this.FCMENYMEXMarket + "@" +
                          this.FCMECBTMarket + "@" +
                          this.userType;
            return temp;
        }
        public override void MyReadString(string temp)
        {
            string[] splitList = temp.Split('@');
            // The running index assigns the parts in declaration order, so reordering these lines
            // changes which part each property receives. Fewer than six parts throws
            // IndexOutOfRangeException at the first missing one, and any extra parts are ignored.
            int index = 0;
            userId = splitList[index++];
            FCMEMarket = splitList[index++];
            FCMECOMEXMarket = splitList[index++];
            FCMENYMEXMarket = splitList[index++];
            FCMECBTMarket = splitList[index++];
            userType = splitList[index++];
        }
        /// <summary>
        /// Names match MyToString's values one for one. For example, index 4 of both strings is
        /// FCMECBTMarket.
        /// </summary>
        public static string MyPropToString()
        {
            string temp = "userId" + "@" +
                          "FCMEMarket" + "@" +
                          "FCMECOMEXMarket" + "@" +
                          "FCMENYMEXMarket" + "@" +
                          "FCMECBTMarket" + "@" +
                          "userType";
            return temp;
        }
    }
    #endregion
}
