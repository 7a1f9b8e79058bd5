using System;

namespace CommonClassLib
{
    /// <summary>
    /// 网络消息基类：每个消息以'@'分隔的字符串收发
    /// </summary>
    [Serializable]
    public abstract class NetParent
    {
        /// <summary>
        /// Implementations join fields with '@' in a fixed order that MyReadString reads back by
        /// index.
        /// </summary>
        public abstract string MyToString();

        public abstract void MyReadString(string temp);
    }
}
