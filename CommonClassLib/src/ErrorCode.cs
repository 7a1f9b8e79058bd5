/*
 * Defines the error code strings carried in NetInfo.errorCode and their client texts, and joins
 * them in a private dictionary that getErrorMsgByCodeForClient reads. Several codes share one
 * text. Every server code listed from 0001 to 0007 shows ERR_SERVER_0000_MSG, and server codes
 * 0009 to 0018 and 0021 reuse the order "server failed, retry later" text. Codes without an entry,
 * such as SUCCESS, both MODIFY codes and SERVER_0008, come back as an empty string, so callers
 * need their own text for them.
 */
using System;
using System.Collections.Generic;

namespace CommonClassLib
{
    /// <summary>
    /// 错误码：NetInfo.errorCode 的取值，带 _MSG 的是给客户看的提示
    /// </summary>
    public class ErrorCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        public const string SUCCESS = "00000";

        /// <summary>
        /// These are const, so their values are copied into each calling assembly at compile time;
        /// changing a value means rebuilding the callers as well.
        /// </summary>
        public const string ERR_COMMON_0001 = "COMMON_0001";
        public const string ERR_COMMON_0001_MSG = "指令执行失败！";
        /// <summary>
        /// Unlike the other codes, this value has no name prefix: it is the bare "00002", and only
        /// that exact string finds its message.
        /// </summary>
        public const string ERR_COMMON_0002 = "00002";
        public const string ERR_COMMON_0002_MSG = "请求数据不正确！";
        /// <summary>
        /// Login failures are split into unknown user, wrong password, a general retry and a frozen
        /// account, each with its own client text.
        /// </summary>
        public const string ERR_LOGIN_0001 = "LOGIN_0001";
        public const string ERR_LOGIN_0001_MSG = "用户不存在！";
        public const string ERR_LOGIN_0002 = "LOGIN_0002";
        public const string ERR_LOGIN_0002_MSG = "密码错误！";
        public const string ERR_LOGIN_0003 = "LOGIN_0003";
        public const string ERR_LOGIN_0003_MSG = "登录失败，请稍后重试！";
        public const string ERR_LOGIN_0004 = "LOGIN_0004";
        public const string ERR_LOGIN_0004_MSG = "账户已被冻结，不能交易！";
        public const string ERR_ORDER_0000 = "ORDER_0000";
        public const string ERR_ORDER_0000_MSG = "下单失败！";
        public const string ERR_ORDER_0001 = "ORDER_0001";
        public const string ERR_ORDER_0001_MSG = "资金不足！";
        public const string ERR_ORDER_0002 = "ORDER_0002";
        public const string ERR_ORDER_0002_MSG = "交易连接已断开，请重新登录！";
        /// <summary>
        /// Order codes whose text is the general "下单失败" message put the code itself into the text,
        /// so users reporting the problem can still tell them apart.
        /// </summary>
        public const string ERR_ORDER_0003 = "ORDER_0003";
        public const string ERR_ORDER_0003_MSG = "下单失败（ORDER_0003）！";
        public const string ERR_ORDER_0004 = "ORDER_0004";
        public const string ERR_ORDER_0004_MSG = "下单失败（ORDER_0004）！";
        public const string ERR_ORDER_0005 = "ORDER_0005";
        public const string ERR_ORDER_0005_MSG = "下单失败（ORDER_0005）！";
        public const string ERR_ORDER_0006 = "ORDER_0006";
        public const string ERR_ORDER_0006_MSG = "下单失败（ORDER_0006）！";
        public const string ERR_ORDER_0007 = "ORDER_0007";
        public const string ERR_ORDER_0007_MSG = "下单失败（ORDER_0007）！";
        public const string ERR_ORDER_0008 = "ORDER_0008";
        public const string ERR_ORDER_0008_MSG = "下单失败（ORDER_0008）！";
        public const string ERR_ORDER_0009 = "ORDER_0009";
        public const string ERR_ORDER_0009_MSG = "下单失败（ORDER_0009）！";
        public const string ERR_ORDER_0010 = "ORDER_0010";
        public const string ERR_ORDER_0010_MSG = "下单数量不正确！";
        public const string ERR_ORDER_0011 = "ORDER_0011";
        public const string ERR_ORDER_0011_MSG = "下单失败（ORDER_0011）！";
        public const string ERR_ORDER_0012 = "ORDER_0012";
        public const string ERR_ORDER_0012_MSG = "下单失败（ORDER_0012）！";
        public const string ERR_ORDER_0013 = "ORDER_0013";
        public const string ERR_ORDER_0013_MSG = "下单失败（ORDER_0013）！";
        public const string ERR_ORDER_0014 = "ORDER_0014";
        public const string ERR_ORDER_0014_MSG = "已经成交，没有剩余数量，无法撤单！";
        /// <summary>
        /// Its text is shared by the dictionary entries for SERVER_0009 to SERVER_0018 and
        /// SERVER_0021, so editing it also changes what those server errors show.
        /// </summary>
        public const string ERR_ORDER_0015 = "ORDER_0015";
        public const string ERR_ORDER_0015_MSG = "服务器处理失败，请稍后重试！";
        public const string ERR_ORDER_0016 = "ORDER_0016";
        public const string ERR_ORDER_0016_MSG = "改单失败！";
        /// <summary>
        /// Order numbering goes from 0016 to 0019 here, so a lookup of "ORDER_0017" or "ORDER_0018"
        /// returns an empty string.
        /// </summary>
        public const string ERR_ORDER_0019 = "ORDER_0019";
        public const string ERR_ORDER_0019_MSG = "下单失败（ORDER_0019）！";
        public const string ERR_ORDER_0020 = "ORDER_0020";
        public const string ERR_ORDER_0020_MSG = "下单失败（ORDER_0020）！";
        public const string ERR_ORDER_0021 = "ORDER_0021";
        public const string ERR_ORDER_0021_MSG = "下单失败（ORDER_0021）！";
        public const string ERR_ORDER_0022 = "ORDER_0022";
        public const string ERR_ORDER_0022_MSG = "下单失败（ORDER_0022）！";
        public const string ERR_ORDER_0023 = "ORDER_0023";
        public const string ERR_ORDER_0023_MSG = "下单失败（ORDER_0023）！";
        public const string ERR_ORDER_0024 = "ORDER_0024";
        public const string ERR_ORDER_0024_MSG = "下单失败（ORDER_0024）！";
        public const string ERR_ORDER_0025 = "ORDER_0025";
        public const string ERR_ORDER_0025_MSG = "下单失败（ORDER_0025）！";
        public const string ERR_ORDER_0026 = "ORDER_0026";
        public const string ERR_ORDER_0026_MSG = "下单失败（ORDER_0026）！";
        public const string ERR_ORDER_0027 = "ORDER_0027";
        public const string ERR_ORDER_0027_MSG = "下单失败（ORDER_0027）！";
        public const string ERR_ORDER_0028 = "ORDER_0028";
        public const string ERR_ORDER_0028_MSG = "下单失败（ORDER_0028）！";
        public const string ERR_ORDER_0029 = "ORDER_0029";
        public const string ERR_ORDER_0029_MSG = "下单失败（ORDER_0029）！";
        public const string ERR_ORDER_0032 = "ORDER_0032";
        public const string ERR_ORDER_0032_MSG = "下单失败（ORDER_0032）！";
        public const string ERR_ORDER_0033 = "ORDER_0033";
        public const string ERR_ORDER_0033_MSG = "下单失败（ORDER_0033）！";

        /// <summary>
        /// 修改密码：旧密码错误
        /// </summary>
        public const string ERR_MODIFY_001 = "MODIFY_001";
        /// <summary>
        /// 修改密码：修改出错
        /// </summary>
        public const string ERR_MODIFY_002 = "MODIFY_002";

        /// <summary>
        /// 服务器错误 0001 到 0007 共用的提示
        /// </summary>
        public const string ERR_SERVER_0000_MSG = "服务器连接异常，请重新登录！";
        /// <summary>
        /// Only the numbers declared in this block are in the dictionary, so a lookup of any other
        /// server code, such as "SERVER_0004", returns an empty string.
        /// </summary>
        public const string ERR_SERVER_0001 = "SERVER_0001";
        public const string ERR_SERVER_0002 = "SERVER_0002";
        public const string ERR_SERVER_0003 = "SERVER_0003";
        public const string ERR_SERVER_0005 = "SERVER_0005";
        public const string ERR_SERVER_0006 = "SERVER_0006";
        public const string ERR_SERVER_0007 = "SERVER_0007";
        /// <summary>
        /// 用户没有订阅这个代码的行情
        /// </summary>
        public const string ERR_SERVER_0008 = "SERVER_0008";
        /// <summary>
        /// From here on, server codes map to the order retry text instead of the connection text;
        /// SERVER_0008 just above has no entry at all.
        /// </summary>
        public const string ERR_SERVER_0009 = "SERVER_0009";
        public const string ERR_SERVER_0010 = "SERVER_0010";
        public const string ERR_SERVER_0011 = "SERVER_0011";
        public const string ERR_SERVER_0012 = "SERVER_0012";
        public const string ERR_SERVER_0013 = "SERVER_0013";
        public const string ERR_SERVER_0014 = "SERVER_0014";
        public const string ERR_SERVER_0015 = "SERVER_0015";
        public const string ERR_SERVER_0016 = "SERVER_0016";
        public const string ERR_SERVER_0017 = "SERVER_0017";
        public const string ERR_SERVER_0018 = "SERVER_0018";
        public const string ERR_SERVER_0021 = "SERVER_0021";

        /// <summary>
        /// Every key is a const, so the order of the fields above does not matter here. A repeated
        /// key would still throw while the type is initialized. Keys match exactly and
        /// case-sensitively.
        /// </summary>
        private static Dictionary<string, string> clientMsgDict = new Dictionary<string, string>()
        {
            { ERR_COMMON_0001, ERR_COMMON_0001_MSG },
            { ERR_COMMON_0002, ERR_COMMON_0002_MSG },
            { ERR_LOGIN_0001, ERR_LOGIN_0001_MSG },
            { ERR_LOGIN_0002, ERR_LOGIN_0002_MSG },
            { ERR_LOGIN_0003, ERR_LOGIN_0003_MSG },
            { ERR_LOGIN_0004, ERR_LOGIN_0004_MSG },
            { ERR_ORDER_0000, ERR_ORDER_0000_MSG },
            { ERR_ORDER_0001, ERR_ORDER_0001_MSG },
            { ERR_ORDER_0002, ERR_ORDER_0002_MSG },
            { ERR_ORDER_0003, ERR_ORDER_0003_MSG },
            { ERR_ORDER_0004, ERR_ORDER_0004_MSG },
            { ERR_ORDER_0005, ERR_ORDER_0005_MSG },
            { ERR_ORDER_0006, ERR_ORDER_0006_MSG },
            { ERR_ORDER_0007, ERR_ORDER_0007_MSG },
            { ERR_ORDER_0008, ERR_ORDER_0008_MSG },
            { ERR_ORDER_0009, ERR_ORDER_0009_MSG },
            { ERR_ORDER_0010, ERR_ORDER_0010_MSG },
            { ERR_ORDER_0011, ERR_ORDER_0011_MSG },
            { ERR_ORDER_0012, ERR_ORDER_0012_MSG },
            { ERR_ORDER_0013, ERR_ORDER_0013_MSG },
            { ERR_ORDER_0014, ERR_ORDER_0014_MSG },
            { ERR_ORDER_0015, ERR_ORDER_0015_MSG },
            { ERR_ORDER_0016, ERR_ORDER_0016_MSG },
            { ERR_ORDER_0019, ERR_ORDER_0019_MSG },
            { ERR_ORDER_0020, ERR_ORDER_0020_MSG },
            { ERR_ORDER_0021, ERR_ORDER_0021_MSG },
            { ERR_ORDER_0022, ERR_ORDER_0022_MSG },
            { ERR_ORDER_0023, ERR_ORDER_0023_MSG },
            { ERR_ORDER_0024, ERR_ORDER_0024_MSG },
            { ERR_ORDER_0025, ERR_ORDER_0025_MSG },
            { ERR_ORDER_0026, ERR_ORDER_0026_MSG },
            { ERR_ORDER_0027, ERR_ORDER_0027_MSG },
            { ERR_ORDER_0028, ERR_ORDER_0028_MSG },
            { ERR_ORDER_0029, ERR_ORDER_0029_MSG },
            { ERR_ORDER_0032, ERR_ORDER_0032_MSG },
            { ERR_ORDER_0033, ERR_ORDER_0033_MSG },
            { ERR_SERVER_0001, ERR_SERVER_0000_MSG },
            { ERR_SERVER_0002, ERR_SERVER_0000_MSG },
            { ERR_SERVER_0003, ERR_SERVER_0000_MSG },
            { ERR_SERVER_0005, ERR_SERVER_0000_MSG },
            { ERR_SERVER_0006, ERR_SERVER_0000_MSG },
            { ERR_SERVER_0007, ERR_SERVER_0000_MSG },
            { ERR_SERVER_0009, ERR_ORDER_0015_MSG },
            { ERR_SERVER_0010, ERR_ORDER_0015_MSG },
            { ERR_SERVER_0011, ERR_ORDER_0015_MSG },
            { ERR_SERVER_0012, ERR_ORDER_0015_MSG },
            { ERR_SERVER_0013, ERR_ORDER_0015_MSG },
            { ERR_SERVER_0014, ERR_ORDER_0015_MSG },
            { ERR_SERVER_0015, ERR_ORDER_0015_MSG },
            { ERR_SERVER_0016, ERR_ORDER_0015_MSG },
            { ERR_SERVER_0017, ERR_ORDER_0015_MSG },
            { ERR_SERVER_0018, ERR_ORDER_0015_MSG },
            { ERR_SERVER_0021, ERR_ORDER_0015_MSG },
        };

        /// <summary>
        /// 错误码对应的客户提示，没有提示的错误码返回空串
        /// </summary>
        public static string getErrorMsgByCodeForClient(string errorCode)
        {
            string msg;
            // The null check avoids the ArgumentNullException that TryGetValue throws for a null
            // key. Example: "ORDER_0001" gives "资金不足！" and "SERVER_0003" gives "服务器连接异常，请重新登录！".
            if (errorCode != null && clientMsgDict.TryGetValue(errorCode, out msg))
            {
                return msg;
            }
            // Returns an empty string rather than null, so the result can be shown or concatenated
            // directly; null input also lands here.
            return "";
        }
    }
}
