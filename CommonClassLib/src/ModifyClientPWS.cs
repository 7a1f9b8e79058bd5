/*
 * Carries a password-change request as three '@'-separated fields: userCode, oldPws and newPws.
 * MyToString writes them, MyReadString reads them back by position, and MyPropToString names them
 * in the same order.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 修改密码请求
    /// </summary>
    [Serializable]
    public class ModifyClientPWS : NetParent
    {
        /// <summary>
        /// 客户号
        /// </summary>
        public string userCode { get; set; }
        /// <summary>
        /// 旧密码
        /// </summary>
        public string oldPws { get; set; }
        /// <summary>
        /// 新密码
        /// </summary>
        public string newPws { get; set; }

        public override string MyToString()
        {
            return userCode + "@" + oldPws + "@" + newPws;
        }
        /// <summary>
        /// 需要3个字段，少于3个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // A value holding '@' would split into two fields and shift the rest. Anything after
            // the third field is dropped.
            string[] tStr = temp.Split('@');
            userCode = tStr[0];
            oldPws = tStr[1];
            newPws = tStr[2];
        }

        public static string MyPropToString()
        {
            return "userCode@oldPws@newPws";
        }
    }
}
