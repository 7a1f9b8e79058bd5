/*
 * Carries a user verification request (user id, password, type, security question and answer,
 * mobile number and code) as seven '@'-separated strings. MyToString writes them in fixed order,
 * MyReadString assigns them back by index and MyPropToString names the same positions.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 验证信息
    /// </summary>
    public class VerifyInfo : NetParent
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserId
        {
            get;
            set;
        }

        /// <summary>
        /// 登陆密码
        /// </summary>
        public string UserPwd
        {
            get;
            set;
        }
        /// <summary>
        /// 0:验证密保1:手机验1:验验变更密码//仅限行情通道验证使用
        /// </summary>
        public string type
        {
            get;
            set;
        }
        /// <summary>
        /// 密保问题
        /// </summary>
        public string QA
        {
            get;
            set;
        }
        /// <summary>
        /// 密保回答
        /// </summary>
        public string answer
        {
            get;
            set;
        }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string mobile
        {
            get;
            set;
        }
        /// <summary>
        /// 手机验证码
        /// </summary>
        public string verifyCode
        {
            get;
            set;
        }
        /// <summary>
        /// The order is UserId, UserPwd, type, QA, answer, mobile, verifyCode. The password is
        /// written as the second segment, as given, and a '@' in any value would shift the fields
        /// after it.
        /// </summary>
        public override string MyToString()
        {
            return UserId + "@" + UserPwd + "@" + type + "@" +
            QA + "@" + answer + "@" + mobile + "@" + verifyCode ; 
        }

        public override void MyReadString(string temp)
        {
            // Needs at least seven pieces, or tmp[n] throws after earlier properties are already
            // overwritten.
            string[] tmp = temp.Split('@');
            UserId = tmp[0];
            UserPwd = tmp[1];
            type = tmp[2];
            QA = tmp[3];
            answer = tmp[4];
            mobile = tmp[5];
            verifyCode = tmp[6];
        }
         /// <summary>
         /// Names in the same seven positions as the writer and reader.
         /// </summary>
         public static string MyPropToString()
        {
            return "UserId@UserPwd@type@QA@answer@mobile@verifyCode";
        }
    }

}
