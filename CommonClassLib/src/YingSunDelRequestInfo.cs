using System;

namespace CommonClassLib
{
    /// <summary>
    /// 止盈止损删除请求
    /// </summary>
    [Serializable]
    public class YingSunDelRequestInfo : NetParent
    {
        /// <summary>
        ///止盈止损号
        /// </summary>
        public string yingsunNo
        {
            get;
            set;
        }
        ///<summary>
        ///服务端前置标志 mini暂未用,
        ///</summary>
        public string frontId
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
            // Two fields, yingsunNo@frontId. A null frontId goes out as an empty string and reads
            // back as "".
            string info = yingsunNo + "@" + frontId;
            return info;
        }
        /// <summary>
        /// 酬载对象
        /// </summary>
        /// <param name="temp"></param>
        public override void MyReadString(string temp)
        {
            // A string without '@' has only one part, so reading index 1 throws
            // IndexOutOfRangeException.
            string[] parms = temp.Split("@".ToCharArray());
            yingsunNo = parms[0];
            frontId = parms[1];
        }
        /// <summary>
        /// 得到属性串
        /// </summary>
        /// <returns></returns>
        public static string MyPropToString()
        {
            string info = "yingsunNo@frontId";
            return info;
        }
    }
}
