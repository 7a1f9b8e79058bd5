/*
 * Static helpers that build and query shared state held in GlobalValue. They turn an ini file into
 * the style dictionary and server message text into trading-time and daylight-saving lists. They
 * also keep a K-line cache guarded by GlobalValue.lockCache. The trading-day helpers read
 * lstDstInfo, which createAllDstInfo fills. Most methods catch exceptions and pass them to
 * logException, so a failure shows up as null, "" or a partly filled list rather than a thrown
 * exception.
 */
using ActivityLibraryComFunction;
using CommonClassLib;
using CommonFunction;
using System;
using System.Collections.Generic;

namespace ClassLibraryGlobalValue
{
    /// <summary>
    /// 图形窗口共用的函数：风格配置、交易日和交易时间、K线缓存、异常日志
    /// </summary>
    public class GlobalFunction
    {
        /// <summary>
        /// 交易日按CME的夏令时划分(北京时间)：夏令时6点开始，冬令时7点开始
        /// </summary>
        private const string TRADE_DAY_EXCHANGE = "CME";

        #region 配置
        /// <summary>
        /// 读个人目录的风格配置(config\style.ini)到gDIcSetting：每节是一种风格(如hei)，
        /// 节内每个 键=值 为一条 {风格, 序号, 键, 值}
        /// </summary>
        public static void createSetting()
        {
            // The new dictionary is assigned only at the end, so any exception leaves gDIcSetting
            // exactly as it was.
            try
            {
                string styleFile = GlobalValue.selfSetting + "\\config\\style.ini";
                Dictionary<string, List<string[]>> dicSetting = new Dictionary<string, List<string[]>>();
                foreach (string style in Function.GetSectionNames(styleFile))
                {
                    List<string[]> lstSetting = new List<string[]>();
                    foreach (string line in Function.GetSection(style, styleFile))
                    {
                        int index = line.IndexOf('=');
                        // index > 0 drops lines without '=' and lines whose key would be empty.
                        // The split is at the first '=', so "a = b=c" gives key "a" and value
                        // "b=c".
                        if (index > 0)
                        {
                            // The second element is the entry's position among the kept lines of
                            // this section, as text: "0", "1", and so on.
                            lstSetting.Add(new string[] { style, lstSetting.Count.ToString(), line.Substring(0, index).Trim(), line.Substring(index + 1).Trim() });
                        }
                    }
                    dicSetting[style] = lstSetting;
                }
                // The dictionary is swapped in whole, so readers see either the old one or the
                // complete new one.
                GlobalValue.gDIcSetting = dicSetting;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 风格style中设置项key的值，没有时为""
        /// </summary>
        public static string getDIcSettingValue(string style, string key)
        {
            if (GlobalValue.gDIcSetting != null && style != null && GlobalValue.gDIcSetting.ContainsKey(style))
            {
                foreach (string[] setting in GlobalValue.gDIcSetting[style])
                {
                    // Keys are compared case-sensitively, and the first matching entry in the
                    // section wins.
                    if (setting[2] == key)
                    {
                        return setting[3];
                    }
                }
            }
            return "";
        }
        #endregion

        #region 交易日和交易时间
        /// <summary>
        /// 交易日开始的钟点：CME夏令时为6，冬令时为7
        /// </summary>
        public static int getTradeTimeFrom(DateTime time)
        {
            // A fresh analyzer is configured per call with the CME entries taken from lstDstInfo.
            MarketDataAnalysis analysis = new MarketDataAnalysis();
            analysis.setSingeDstInfo(TRADE_DAY_EXCHANGE, null, GlobalValue.lstDstInfo);
            return analysis.isSummer(time) ? 6 : 7;
        }

        /// <summary>
        /// 时间是否在从todayfrom开始的交易日内
        /// </summary>
        public static bool compareTradeDay(DateTime time, DateTime todayfrom)
        {
            // Half-open range: todayfrom itself is inside, and exactly one day later belongs to
            // the next trading day.
            return time >= todayfrom && time < todayfrom.AddDays(1);
        }

        /// <summary>
        /// 没有本地数据时向服务器请求的开始时间：Tick、秒和分时从当前交易日开始，
        /// 分钟K线往前3天，5分钟往前10天，60分钟往前3个月，日线以上往前5年
        /// </summary>
        public static DateTime calSendMessageStartTime(string kType, DateTime curTime)
        {
            // Example: at 03:00 on day D in summer, from is D 06:00; since 03:00 is earlier, from
            // becomes D-1 06:00, the start of the trading day still running.
            DateTime from = curTime.Date.AddHours(getTradeTimeFrom(curTime));
            if (curTime < from)
            {
                from = from.AddDays(-1);
            }
            string baseType = new MarketDataAnalysis().getBaseDataType(kType);
            // The tick check uses the base type, while the time-sharing check compares kType
            // itself.
            if (MarketConst.TICK.Equals(baseType) || MarketConst.TIME.Equals(kType))
            {
                return from;
            }
            if (MarketConst.MIN01.Equals(baseType))
            {
                return from.AddDays(-3);
            }
            if (MarketConst.MIN05.Equals(baseType))
            {
                return from.AddDays(-10);
            }
            if (MarketConst.MIN60.Equals(baseType))
            {
                return from.AddMonths(-3);
            }
            // Day and longer K-lines, and any type not matched above, go back five years.
            return from.AddYears(-5);
        }

        /// <summary>
        /// 消息服务器的交易时间(TRADE_TIME_INFO)：多条以;分隔，每条为"商品,开始HHmm,结束HHmm,夏令时1/冬令时0"
        /// </summary>
        public static void createAllTradeTimeInfo(string msgDetail)
        {
            try
            {
                // Empty records from ";;" or a trailing ';' are skipped. Entries are appended, so
                // a second call adds duplicates.
                foreach (string record in msgDetail.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // A record with fewer than four fields throws here. It is logged, and the
                    // records before it stay in the list.
                    string[] values = record.Split(',');
                    CommodityTradeTimeInfo info = new CommodityTradeTimeInfo();
                    info.commodityNo = values[0].Trim();
                    info.open = values[1].Trim();
                    info.close = values[2].Trim();
                    info.summerType = CommonClassLib.CommonFunction.StringToInt(values[3].Trim());
                    GlobalValue.lstTradeTimeInfo.Add(info);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 消息服务器的夏令时(DST_INFO)：多条以;分隔，每条的字段以,分隔，顺序同ExchangeSummerWinter
        /// (年度,夏令时开始日期,冬令时开始日期,交易所代码,交易所名称)
        /// </summary>
        public static void createAllDstInfo(string msgDetail)
        {
            try
            {
                foreach (string record in msgDetail.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    DstInfo info = new DstInfo();
                    // The record is re-delimited with '@' before DstInfo.MyReadString parses its
                    // fields.
                    info.MyReadString(record.Trim().Replace(',', '@'));
                    GlobalValue.lstDstInfo.Add(info);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        #region 行情
        /// <summary>
        /// 合约的最新行情，没有时为null
        /// </summary>
        public static MarketInfo getMarketData(string code)
        {
            MarketInfo info = null;
            // A null code or a missing dictionary returns null without a lookup; TryGetValue also
            // leaves info null when the code is absent.
            if (GlobalValue.gDIcMarketInfo != null && code != null)
            {
                GlobalValue.gDIcMarketInfo.TryGetValue(code, out info);
            }
            return info;
        }

        /// <summary>
        /// 去掉前后空格，null和""原样返回
        /// </summary>
        public static string TrimValue(string value)
        {
            string result = value;
            if (!string.IsNullOrEmpty(value))
            {
                // A whitespace-only value becomes "".
                result = result.Trim();
            }
            return result;
        }
        #endregion

        #region K线缓存
        private static string getKlineKey(KLineInfo klInfo)
        {
            // Commodity and contract numbers are joined with no separator: exchange "X", commodity
            // "CL", contract "12", type "K" give "X,CL12,K".
            return klInfo.exChangeNo + "," + klInfo.commodityNo + klInfo.contactNo + "," + klInfo.klineType;
        }

        /// <summary>
        /// 缓存的K线数据(副本)，没有时为null
        /// </summary>
        public static List<MarketDataForAly> getKlineData(KLineInfo klInfo)
        {
            try
            {
                // This is the same lock used by addKlineData and removetKlineData.
                lock (GlobalValue.lockCache)
                {
                    List<MarketDataForAly> lstData;
                    if (GlobalValue.glstKLineData != null && GlobalValue.glstKLineData.TryGetValue(getKlineKey(klInfo), out lstData))
                    {
                        // A shallow copy is returned, so the caller can enumerate it outside the
                        // lock while appends continue on the cached list.
                        return new List<MarketDataForAly>(lstData);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return null;
        }

        /// <summary>
        /// K线数据放入缓存：isAdd为true时加到已缓存的数据后面，否则替换；
        /// 缓存的合约数到了gCacheSize时，先去掉最早缓存的一个
        /// </summary>
        public static void addKlineData(KLineInfo klInfo, List<MarketDataForAly> lstData, bool isAdd)
        {
            try
            {
                lock (GlobalValue.lockCache)
                {
                    if (GlobalValue.glstKLineData == null || lstData == null)
                    {
                        return;
                    }
                    string key = getKlineKey(klInfo);
                    List<MarketDataForAly> lstCache;
                    // The append path changes neither the key count nor the eviction order. If
                    // isAdd is set but the key is absent, the call falls through and stores the
                    // data as a new entry.
                    if (isAdd && GlobalValue.glstKLineData.TryGetValue(key, out lstCache))
                    {
                        lstCache.AddRange(lstData);
                        return;
                    }
                    // Eviction happens only when a new key is added and the count has reached
                    // gCacheSize. Example: with size "3" and three keys cached, one is removed, so
                    // the count stays at three. The Count > 0 check avoids enumerating an empty
                    // dictionary when the size parses to zero or less.
                    if (!GlobalValue.glstKLineData.ContainsKey(key) && GlobalValue.glstKLineData.Count > 0
                        && GlobalValue.glstKLineData.Count >= CommonClassLib.CommonFunction.StringToInt(GlobalValue.gCacheSize))
                    {
                        foreach (string oldKey in GlobalValue.glstKLineData.Keys)
                        {
                            // The first key the enumerator yields is removed. The break leaves the
                            // loop before the enumerator advances over the changed dictionary,
                            // which would throw.
                            GlobalValue.glstKLineData.Remove(oldKey);
                            break;
                        }
                    }
                    // Stores a copy, so later changes to the caller's list do not reach the cache;
                    // any existing list for the key is replaced.
                    GlobalValue.glstKLineData[key] = new List<MarketDataForAly>(lstData);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 去掉缓存的K线数据
        /// </summary>
        public static void removetKlineData(KLineInfo klInfo)
        {
            try
            {
                lock (GlobalValue.lockCache)
                {
                    if (GlobalValue.glstKLineData != null)
                    {
                        // Removing a key that is not cached does nothing.
                        GlobalValue.glstKLineData.Remove(getKlineKey(klInfo));
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 数据文件保存完后从正在保存的文件列表中去掉
        /// </summary>
        public static void removeDateFileFromList(string dataFile)
        {
            // The lock is taken on the list object itself, so other code touching lstDataFile must
            // lock the same object to be coordinated with this.
            lock (GlobalValue.lstDataFile)
            {
                GlobalValue.lstDataFile.Remove(dataFile);
            }
        }
        #endregion

        /// <summary>
        /// 写异常日志(GlobalValue.exceptionLog)，日志本身出错时不抛出
        /// </summary>
        public static void logException(Exception ex)
        {
            try
            {
                if (GlobalValue.exceptionLog != null)
                {
                    // ex.ToString() records the exception type, message and stack trace.
                    GlobalValue.exceptionLog.log(LogLevel.SYSTEMERROR, ex.ToString());
                }
            }
            catch (Exception e)
            {
                // Failures while logging are swallowed, so the catch blocks that call this method
                // never throw from it.
                e.ToString();
            }
        }
    }
}
