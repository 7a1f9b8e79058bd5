/*
 * Carries a take-profit/stop-loss list request as two '@'-separated strings, the client account
 * userId and the order number yingsunNo. MyToString writes them in that order, MyReadString reads
 * them back by index and MyPropToString names the same two positions.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 止盈止损列表请求
    /// </summary>
    [Serializable]
    public class YingSunListRequestInfo : NetParent
    {
        /// <summary>
        ///客户端账号 
        /// </summary>
        public string userId
        {
            get;
            set;
        }
        /// <summary>
        ///止盈止损号
        /// </summary>
        public string yingsunNo
        {
            get;
            set;
        }
        /// <summary>
        /// 转换字符串
        /// </summary>
        /// <returns></returns>
        public override string MyToString()
        {
            // userId comes first and yingsunNo second. A null value becomes an empty segment.
            string info = userId + "@" + yingsunNo;
            return info;
        }
        /// <summary>
        /// 酬载对象
        /// </summary>
        /// <param name="temp"></param>
        public override void MyReadString(string temp)
        {
            // Needs at least two pieces. A string without '@' throws at parms[1] after userId has
            // already been set.
            string[] parms = temp.Split("@".ToCharArray());
            userId = parms[0];
            yingsunNo = parms[1];
        }
        /// <summary>
        /// 得到属性串
        /// </summary>
        /// <returns></returns>
        public static string MyPropToString()
        {
            // Names the two fields in the same order that MyToString writes them.
            string info = "userId@yingsunNo";
            return info;
        }
    }
}
