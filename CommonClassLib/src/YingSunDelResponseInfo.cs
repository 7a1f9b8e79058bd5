using System;

namespace CommonClassLib
{
    /// <summary>
    /// 止盈止损删除
    /// </summary>
    [Serializable]
    public class YingSunDelResponseInfo : NetParent
    {
        /// <summary>
        /// 止盈止损号
        /// </summary>
        public string yingsunNo
        {
            get;
            set;
        }
        /// <summary>
        /// 止盈止损状态 :: 1=新建策略 2=等待 3=触发 4=发送 5=部成 6=全成 7=部撤 8=已撤 9=尚未运行终止 10=非法 如果是2、3状态可以删除，其他的则不能删除
        /// </summary>
        public string status
        {
            get;
            set;
        }
        /// <summary>
        /// 描述
        /// </summary>
        public string result
        {
            get;
            set;
        }
        /// <summary>
        /// 转换字符串
        /// </summary>
        public override string MyToString()
        {
            // Three fields. status is plain text, and nothing here checks it against the listed
            // codes.
            string info = yingsunNo + "@" + status + "@" + result;
            return info;
        }
        /// <summary>
        /// 酬载对象
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Needs at least three parts. A result containing '@' is cut at that '@', because the
            // extra parts are ignored.
            string[] parms = temp.Split("@".ToCharArray());
            yingsunNo = parms[0];
            status = parms[1];
            result = parms[2];
        }
        /// <summary>
        /// 得到属性串
        /// </summary>
        public static string MyPropToString()
        {
            string info = "yingsunNo@status@result";
            return info;
        }
    }
}
