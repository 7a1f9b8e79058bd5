/*
 * String constants shared by chart and market-data code: chart period keys, message IDs compared
 * against ZDMessage.msgID, a request time prefix, and display and source flags. Every value is a
 * plain string, so callers compare them by string equality.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 行情常量：图表周期、行情消息号等
    /// </summary>
    public class MarketConst
    {
        #region 图表周期
        /// <summary>
        /// 分时
        /// </summary>
        public const string TIME = "TIME";
        /// <summary>
        /// 闪电图（逐笔）
        /// </summary>
        public const string TICK = "TICK";
        /// <summary>
        /// Fixed intraday periods. Each value is spelled exactly like its constant name, so the
        /// name and the key that is sent or stored are the same.
        /// </summary>
        public const string SEC30 = "SEC30";
        public const string MIN01 = "MIN01";
        public const string MIN03 = "MIN03";
        public const string MIN05 = "MIN05";
        public const string MIN15 = "MIN15";
        public const string MIN30 = "MIN30";
        public const string MIN60 = "MIN60";
        /// <summary>
        /// Calendar periods, followed by the ANY_ keys for lengths outside this fixed set.
        /// </summary>
        public const string DAY = "DAY";
        public const string WEEK = "WEEK";
        public const string MONTH = "MONTH";
        public const string YEAR = "YEAR";
        /// <summary>
        /// 任意天数
        /// </summary>
        public const string ANY_DAYS = "ANY_DAYS";
        /// <summary>
        /// 任意分钟
        /// </summary>
        public const string ANY_MINUTES = "ANY_MINUTES";
        /// <summary>
        /// 任意秒数
        /// </summary>
        public const string ANY_SECONDS = "ANY_SECONDS";
        #endregion

        #region 行情消息（ZDMessage.msgID）
        /// <summary>
        /// 交易日
        /// </summary>
        public const string TRADE_DAY = "TRADE_DAY";
        /// <summary>
        /// 交易时间
        /// </summary>
        public const string TRADE_TIME_INFO = "TRADE_TIME_INFO";
        /// <summary>
        /// 夏令时
        /// </summary>
        public const string DST_INFO = "DST_INFO";
        #endregion

        /// <summary>
        /// 行情数据请求的时间前缀，后接"开始时间,结束时间"
        /// </summary>
        public const string SEND_MESSAGE_TT = "TT:";
        /// <summary>
        /// 显示隐藏价格的标志，见 GlobalValue.gHidenPrice
        /// </summary>
        public const string SHOW_HPRICE = "1";
        /// <summary>
        /// 数据来源：实时行情（另一来源是本地文件）
        /// </summary>
        public const string FILE_LOC_MARKET = "MARKET";
    }
}
