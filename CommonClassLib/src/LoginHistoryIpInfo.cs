/*
 * Carries one login-history record as three '@'-separated fields in the order LoginType,
 * LoginDateTime, IpPort. MyToString writes them, MyReadString reads them back by position, and
 * MyPropToString gives the header names in the same order.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 登录历史：LoginType 为 1 的是上次登录，其他是同时登录的地址
    /// </summary>
    [Serializable]
    public class LoginHistoryIpInfo : NetParent
    {
        /// <summary>
        /// 登录类型 1:上次登录
        /// </summary>
        public string LoginType { get; set; }
        /// <summary>
        /// 登录时间
        /// </summary>
        public string LoginDateTime { get; set; }
        /// <summary>
        /// 登录地址
        /// </summary>
        public string IpPort { get; set; }

        public override string MyToString()
        {
            return LoginType + "@" + LoginDateTime + "@" + IpPort;
        }
        /// <summary>
        /// 需要3个字段，少于3个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Each '@' starts a new field, so no value may contain one. Fields past the third are
            // ignored, and a null property was written as an empty field.
            string[] tStr = temp.Split('@');
            LoginType = tStr[0];
            LoginDateTime = tStr[1];
            IpPort = tStr[2];
        }

        public static string MyPropToString()
        {
            return "LoginType@LoginDateTime@IpPort";
        }
    }
}
