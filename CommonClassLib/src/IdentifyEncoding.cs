/*
 * Guesses the text encoding of raw bytes from a file, a web page or memory. The FileInfo and Uri
 * overloads read the whole content into a byte array and pass it to the byte[] overload.
 * GetEncoding then turns the returned name into an Encoding.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace CommonClassLib
{
    /// <summary>
    /// 识别文件或网页的编码：按字节判断是 UTF-8、GB2312、BIG5 还是 ASCII，
    /// 返回编码名，再由 GetEncoding 取得对应的 Encoding
    /// </summary>
    public class IdentifyEncoding
    {
        public const string UTF8 = "UTF-8";
        public const string UNICODE = "UNICODE";
        public const string GB2312 = "GB2312";
        public const string BIG5 = "BIG5";
        public const string ASCII = "ASCII";
        public const string OTHER = "OTHER";

        /// <summary>
        /// 网页的编码：读取整个页面后判断，连接失败时抛出异常
        /// </summary>
        public string GetEncodingName(Uri url)
        {
            using (WebClient client = new WebClient())
            {
                return GetEncodingName(client.DownloadData(url));
            }
        }

        /// <summary>
        /// 文件的编码：文件不存在时抛出异常
        /// </summary>
        public string GetEncodingName(FileInfo file)
        {
            return GetEncodingName(File.ReadAllBytes(file.FullName));
        }

        /// <summary>
        /// 先看 BOM，再看是否全是 ASCII、是否是合法的 UTF-8 多字节序列，
        /// 最后按双字节的区位范围区分 GB2312 和 BIG5
        /// </summary>
        public string GetEncodingName(byte[] rawtext)
        {
            if (rawtext.Length >= 3 && rawtext[0] == 0xEF && rawtext[1] == 0xBB && rawtext[2] == 0xBF)
                return UTF8;
            // FF FE and FE FF both report UNICODE; the byte order is not told apart.
            if (rawtext.Length >= 2 && ((rawtext[0] == 0xFF && rawtext[1] == 0xFE) || (rawtext[0] == 0xFE && rawtext[1] == 0xFF)))
                return UNICODE;

            bool allAscii = true;
            foreach (byte b in rawtext)
            {
                if (b >= 0x80)
                {
                    allAscii = false;
                    break;
                }
            }
            // Checked before UTF-8 so that pure ASCII, including an empty array, reports ASCII
            // even though it is also valid UTF-8.
            if (allAscii)
                return ASCII;
            if (isUTF8(rawtext))
                return UTF8;

            int gbCount = 0, big5Count = 0, dbCount = 0;
            // The loop stops one byte early, so a high byte in the last position is never counted
            // as a pair.
            for (int i = 0; i < rawtext.Length - 1; i++)
            {
                byte b1 = rawtext[i];
                if (b1 < 0x80)
                    continue;
                byte b2 = rawtext[i + 1];
                dbCount++;
                // GB2312：高低字节都在 0xA1-0xFE，汉字区从 0xB0 开始
                if (b1 >= 0xA1 && b1 <= 0xF7 && b2 >= 0xA1 && b2 <= 0xFE)
                    gbCount++;
                // BIG5：高字节 0xA1-0xF9，低字节 0x40-0x7E 或 0xA1-0xFE
                if (b1 >= 0xA1 && b1 <= 0xF9 && ((b2 >= 0x40 && b2 <= 0x7E) || (b2 >= 0xA1 && b2 <= 0xFE)))
                    big5Count++;
                // Skips the trail byte so that it is not read as the lead of the next pair.
                i++;
            }
            if (dbCount == 0)
                return OTHER;
            // Every GB-valid pair also lies inside the BIG5 ranges, so GB2312 is tested first, and
            // BIG5 wins only when some pair fits BIG5 alone.
            if (gbCount == dbCount)
                return GB2312;
            if (big5Count == dbCount)
                return BIG5;
            return OTHER;
        }

        /// <summary>
        /// 编码名转成 Encoding，不认识的名字用系统默认编码
        /// </summary>
        public Encoding GetEncoding(string encodingName)
        {
            switch (encodingName)
            {
                case UTF8:
                    return Encoding.UTF8;
                case UNICODE:
                    return Encoding.Unicode;
                case ASCII:
                    return Encoding.ASCII;
                case GB2312:
                    return Encoding.GetEncoding(936);
                case BIG5:
                    return Encoding.GetEncoding(950);
                default:
                    return Encoding.Default;
            }
        }

        private static bool isUTF8(byte[] rawtext)
        {
            int i = 0;
            while (i < rawtext.Length)
            {
                byte b = rawtext[i];
                int follow;
                // Lead bytes C0, C1 and F5 to FF are rejected at once, since in UTF-8 they can
                // only start overlong or out-of-range sequences.
                if (b < 0x80) follow = 0;
                else if (b >= 0xC2 && b <= 0xDF) follow = 1;
                else if (b >= 0xE0 && b <= 0xEF) follow = 2;
                else if (b >= 0xF0 && b <= 0xF4) follow = 3;
                else return false;
                // Example: E4 B8 AD needs two trail bytes, both match 10xxxxxx, and i moves on by
                // 3. An array ending in E4 B8 fails here because i + 2 is past the last index.
                if (i + follow >= rawtext.Length && follow > 0)
                    return false;
                for (int j = 1; j <= follow; j++)
                {
                    if ((rawtext[i + j] & 0xC0) != 0x80)
                        return false;
                }
                i += follow + 1;
            }
            return true;
        }
    }
}
