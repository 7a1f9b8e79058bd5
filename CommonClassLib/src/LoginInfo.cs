/*
 * Login request carried as four '@'-separated fields in the order given by MyPropToString. Only
 * the password may contain '@'.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 登录请求
    /// </summary>
    [Serializable]
    public class LoginInfo : NetParent
    {
        /// <summary>
        /// 客户登录账号
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 登录密码
        /// </summary>
        public string userPwd { get; set; }
        /// <summary>
        /// MAC地址
        /// </summary>
        public string macAddress { get; set; }
        /// <summary>
        /// 计算机名
        /// </summary>
        public string computerName { get; set; }

        public override string MyToString()
        {
            // The field order here must match MyReadString and MyPropToString.
            return userId + "@" + userPwd + "@" + macAddress + "@" + computerName;
        }
        /// <summary>
        /// 需要4个字段，少于4个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Extra segments are merged into field 1, the password. "u@p@w@mac@pc" splits into
            // five parts and reads back as password "p@w", MAC "mac" and computer name "pc".
            string[] tStr = joinExtraParts(temp.Split('@'), 4, 1);
            userId = tStr[0];
            userPwd = tStr[1];
            macAddress = tStr[2];
            computerName = tStr[3];
        }

        public static string MyPropToString()
        {
            return "userId@userPwd@macAddress@computerName";
        }
    }
}
