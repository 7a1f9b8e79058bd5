/*
 * Base for messages sent as '@'-joined strings, with a helper that repairs the split when one
 * field contains '@'.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 网络消息基类：每个消息以'@'分隔的字符串收发
    /// </summary>
    [Serializable]
    public abstract class NetParent
    {
        public abstract string MyToString();

        public abstract void MyReadString(string temp);

        /// <summary>
        /// 多于count段时，多出的段来自第index个字段(如密码)中的'@'：并回该字段，其后的字段移回原位
        /// </summary>
        protected static string[] joinExtraParts(string[] parts, int count, int index)
        {
            int extra = parts.Length - count;
            if (extra > 0)
            {
                // For example, parts a,b,c,d,e with count 4 and index 1 become a,b@c,d,e,e. The
                // stale last entry is ignored, because callers read only the first count entries.
                parts[index] = string.Join("@", parts, index, extra + 1);
                Array.Copy(parts, index + 1 + extra, parts, index + 1, count - index - 1);
            }
            return parts;
        }
    }
}
