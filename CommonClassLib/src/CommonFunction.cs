using System;
using System.Globalization;
using System.IO;
using System.Text;
using CommonClassLib.ContractTransfer;

namespace CommonClassLib
{
    /// <summary>
    /// 公共函数：消息字段的类型转换、报文组包、程序目录等
    /// </summary>
    public class CommonFunction
    {
        /// <summary>
        /// 字符串转 decimal，空串或不是数字时为 0
        /// </summary>
        public static decimal StringToDecimal(string str)
        {
            decimal result = 0;
            if (String.IsNullOrEmpty(str))
            {
                return result;
            }
            // On failure TryParse sets result back to 0, so ignoring its return value gives 0.
            // NumberStyles.Any accepts thousands separators, currency symbols, parentheses and
            // exponents, and the current culture decides whether ',' or '.' is the decimal mark.
            Decimal.TryParse(str, NumberStyles.Any, CultureInfo.CurrentCulture, out result);
            return result;
        }

        /// <summary>
        /// 字符串转 int，空串或不是整数时为 0
        /// </summary>
        public static int StringToInt(string str)
        {
            int result = 0;
            if (String.IsNullOrEmpty(str))
            {
                return result;
            }
            // NumberStyles.Integer allows no decimal point or group separator, so "1.0" and
            // "1,000" both give 0.
            Int32.TryParse(str, NumberStyles.Integer, CultureInfo.CurrentCulture, out result);
            return result;
        }

        /// <summary>
        /// 字符串转 char，取第一个字符，空串为 '\0'
        /// </summary>
        public static char StringToChar(string str)
        {
            if (String.IsNullOrEmpty(str))
            {
                return '\0';
            }
            return str[0];
        }

        /// <summary>
        /// 字符串转时间，接受 yyyyMMdd 和一般的时间格式，空串或不是时间时为 DateTime.MinValue
        /// </summary>
        public static DateTime StringToDateTime(string str)
        {
            DateTime result = DateTime.MinValue;
            if (String.IsNullOrEmpty(str))
            {
                return result;
            }
            // The exact yyyyMMdd form is tried first because "20240105" is not read as a date by
            // the general parse. A failed TryParse leaves result at DateTime.MinValue.
            if (!DateTime.TryParseExact(str, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                DateTime.TryParse(str, out result);
            }
            return result;
        }

        /// <summary>
        /// 解析 decimal，空串或不是数字时抛出异常，调用处先判断空串
        /// </summary>
        public static decimal PaseDecimal(string str)
        {
            // A null string throws ArgumentNullException and an empty or non-numeric one throws
            // FormatException.
            return Decimal.Parse(str, NumberStyles.Any, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 解析时间，接受 yyyyMMdd 和一般的时间格式，不是时间时抛出异常
        /// </summary>
        public static DateTime PaseDateTime(string str)
        {
            DateTime result;
            if (DateTime.TryParseExact(str, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result;
            }
            return DateTime.Parse(str);
        }

        /// <summary>
        /// 字符串转 float，空串或不是数字时为 0
        /// </summary>
        public static float getFloat(string str)
        {
            float result = 0;
            if (String.IsNullOrEmpty(str))
            {
                return result;
            }
            Single.TryParse(str, NumberStyles.Any, CultureInfo.CurrentCulture, out result);
            return result;
        }

        /// <summary>
        /// 中国式四舍五入：0.5 进位，例如 ChinaRound(2.345, 2) 为 2.35
        /// </summary>
        public static decimal ChinaRound(decimal value, int decimals)
        {
            // AwayFromZero rounds 2.345 to 2.35 and -2.345 to -2.35; the default midpoint rule
            // would give 2.34.
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 是否为空：null、空串或只有空白
        /// </summary>
        public static bool isNull(string str)
        {
            return str == null || str.Trim().Length == 0;
        }

        /// <summary>
        /// 程序当前目录(工作目录)，末尾不带分隔符
        /// </summary>
        public static string getCurrentDir()
        {
            // A drive root such as "C:\" becomes "C:".
            return Directory.GetCurrentDirectory().TrimEnd('\\', '/');
        }

        /// <summary>
        /// 20121215 因为配置文件太多，分目录
        /// 个人目录下的文件存在时原样返回；不存在时返回程序config目录下同名的默认文件(存在时)，
        /// 所以读取走默认文件，写入仍写个人目录
        /// </summary>
        public static string ConfirmFileAndModify(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || File.Exists(fileName))
            {
                return fileName;
            }
            // With no separator, LastIndexOfAny returns -1, so the whole string is taken as the
            // file name.
            string name = fileName.Substring(fileName.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            string defaultFile = getCurrentDir() + "\\config\\" + name;
            if (File.Exists(defaultFile))
            {
                return defaultFile;
            }
            return fileName;
        }

        /// <summary>
        /// 消息组包：{(LEN:长度)内容}，长度是内容的字符数，按 UTF-8 转成字节
        /// </summary>
        public static byte[] ObjectStringToBytes(string str)
        {
            // The length is in UTF-16 chars, not UTF-8 bytes: "AB" gives "{(LEN:2)AB}". The
            // receiver compares it with the decoded string's Length. A null str throws.
            string package = "{(LEN:" + str.Length + ")" + str + "}";
            return Encoding.UTF8.GetBytes(package);
        }

        /// <summary>
        /// 解密配置文件的一行。加密密钥不在本工程中，这里不解密：原样返回该行，
        /// 程序自己以明文保存的配置照常读出，产品加密的行仍是密文，不匹配任何节或键
        /// </summary>
        public static string DecryptDES(string str)
        {
            return str;
        }

        /// <summary>
        /// 初始化合约代码转换表：读程序目录下 config\CommuSvrSecurity.ini，
        /// 文件不存在时转换表为空
        /// </summary>
        public static void initClassExchange()
        {
            CodeTransferTemplate.initCommuSvrSecurity(getCurrentDir() + "\\config\\CommuSvrSecurity.ini");
        }
    }
}
