using System;
using System.IO;
using System.Text;

namespace CommonClassLib
{
    /// <summary>
    /// 文本文件的编码：由 IdentifyEncoding 按内容识别
    /// </summary>
    public class TxtFileEncoding
    {
        /// <summary>
        /// 识别不出(OTHER)或读取失败时返回 defaultEncoding
        /// </summary>
        public static Encoding GetEncoding(string fileName, Encoding defaultEncoding)
        {
            try
            {
                IdentifyEncoding ie = new IdentifyEncoding();
                string name = ie.GetEncodingName(new FileInfo(fileName));
                if (IdentifyEncoding.OTHER.Equals(name))
                {
                    return defaultEncoding;
                }
                return ie.GetEncoding(name);
            }
            catch (Exception ex)
            {
                ex.ToString();
                return defaultEncoding;
            }
        }
    }
}
