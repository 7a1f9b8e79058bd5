/*
 * Carries one security question as an id and its text, written as id@question by MyToString and
 * split back by MyReadString, with MyPropToString naming the two fields.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 密保问题
    /// </summary>
    [Serializable]
    public class QuestionInfo : NetParent
    {
        /// <summary>
        /// 问题编号
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 问题
        /// </summary>
        public string question { get; set; }

        public override string MyToString()
        {
            return id + "@" + question;
        }
        /// <summary>
        /// 需要2个字段，少于2个时抛出IndexOutOfRangeException
        /// </summary>
        public override void MyReadString(string temp)
        {
            // Only indexes 0 and 1 are read, so if the question text held an '@', the part after
            // it would be dropped.
            string[] tStr = temp.Split('@');
            id = tStr[0];
            question = tStr[1];
        }

        public static string MyPropToString()
        {
            return "id@question";
        }
    }
}
