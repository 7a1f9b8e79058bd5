/*
 * Holds one message of six text fields (type, insert time, id, title, length and body) and
 * converts it to and from an '@'-separated string. MyToString, MyReadString and MyPropToString all
 * share that order.
 */
using System;
using System.Linq;
using System.Text;


#region 返回消息实体
namespace CommonClassLib
{
    #region ZDMessage
    /// <summary>
    /// 消息
    /// </summary>
    [Serializable]
    public class ZDMessage:NetParent
    {
        #region Model
        private string _msgtype;
        private string _inserttime;
        private string _msgid;
        private string _msgtitle;
        private string _msglength;
        private string _msgdetail;
        /// <summary>
        /// 1|展示窗口2|展示窗口(带标题)3|话务弹出窗口4|在线聊天5|催单提示窗口6|缓冲上限提示窗口7|情况说明窗口
        /// </summary>
        public string msgType
        {
            set { _msgtype = value; }
            get { return _msgtype; }
        }
        public string insertTime
        {
            set { _inserttime = value; }
            get { return _inserttime; }
        }
        public string msgID
        {
            set { _msgid = value; }
            get { return _msgid; }
        }
        public string msgTitle
        {
            set { _msgtitle = value; }
            get { return _msgtitle; }
        }
        public string msgLength
        {
            set { _msglength = value; }
            get { return _msglength; }
        }
        public string msgDetail
        {
            set { _msgdetail = value; }
            get { return _msgdetail; }
        }
        #endregion Model
        public override string MyToString()
        {
            StringBuilder sw = new StringBuilder();
            // StringBuilder.Append of a null string adds nothing, so unset fields become empty
            // parts and the result always has five separators.
            sw.Append(msgType).Append('@').Append(insertTime).Append('@')
                .Append(msgID).Append('@').Append(msgTitle).Append('@')
                .Append(msgLength).Append('@').Append(msgDetail);
            return sw.ToString();
        }
        public override void MyReadString(string temp)
        {
            // msgDetail is taken from index 5 only, so any '@' inside the body cuts it there and
            // the rest is dropped. Fewer than six parts throws IndexOutOfRangeException. msgLength
            // is copied as text and never checked against the body.
            string[] splitList = temp.Split('@');
            msgType = splitList[0];
            insertTime = splitList[1];
            msgID = splitList[2];
            msgTitle = splitList[3];
            msgLength = splitList[4];
            msgDetail = splitList[5];
        }
        /// <summary>
        /// Names come in the same order as MyToString's values, so index i of each split pairs a
        /// name with its value.
        /// </summary>
        public static string MyPropToString()
        {
            string temp = "msgType" + "@" +
                          "insertTime" + "@" +
                          "msgID" + "@" +
                          "msgTitle" + "@" +
                          "msgLength" + "@" +
                          "msgDetail";
            return temp;
        }
    }
    #endregion
}
#endregion
