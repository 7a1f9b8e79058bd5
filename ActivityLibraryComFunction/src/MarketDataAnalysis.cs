/*
 * Turns price data from three sources into bar lists for chart windows: server history messages
 * and local files are parsed by readData and merged into period buckets by getDataFromMessage,
 * while live trades are folded into the last bar by getDataFromMarket, getTimeDataFromMarket,
 * getTickDataFromMarket or calAnyDaysDataFromMarket, mostly through addToLast. Instance state must
 * be prepared first: createInterVals applies the any-period lengths, setSingeDstInfo and
 * setSingeTradeTime load the sessions used to fill gaps in time charts, and calAnyDaysData seeds
 * the day counter that calAnyDaysDataFromMarket continues. Every merge compares only with the last
 * bar, so inputs are expected in time order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CommonClassLib;

namespace CommonFunction
{
    /// <summary>
    /// 图形窗口的行情数据分析：服务器历史数据、本地文件和实时成交转成各周期的K线/分时/Tick数据。
    /// 服务器和文件只存基础周期(Tick、1分、5分、60分、日)，其他周期由基础周期合成。
    /// 一条数据为 "yyyy-MM-dd HH:mm:ss,开,高,低,收,成交量,持仓量"，消息内多条以;分隔，文件内一行一条
    /// </summary>
    public class MarketDataAnalysis
    {
        #region 变量定义
        //任意天、任意分、任意秒的周期(由createInterVals生效)
        public string anyDays = "3";
        public string anyMinutes = "20";
        public string anySeconds = "20";
        /// <summary>
        /// The effective period lengths read by getPeriodTime and calAnyDaysData; they change only
        /// when createInterVals is called after the string fields are set.
        /// </summary>
        private int anyDaysNum = 3;
        private int anyMinutesNum = 20;
        private int anySecondsNum = 20;

        //当前合约的夏令时和交易时间
        private List<DstInfo> lstDst = new List<DstInfo>();
        /// <summary>
        /// Both lists are replaced, never edited, by the set methods; while they are empty isSummer
        /// and inTradeTime return false, so no gap minutes are filled.
        /// </summary>
        private List<CommodityTradeTimeInfo> lstTradeTime = new List<CommodityTradeTimeInfo>();

        //任意天K线：最后一根包含的天数和最后一天
        private int lastAnyDaysCount = 0;
        /// <summary>
        /// lastAnyDaysCount counts the daily bars merged into the last any-days bar and lastAnyDay
        /// is the latest day seen; calAnyDaysData sets both and calAnyDaysDataFromMarket continues
        /// from them.
        /// </summary>
        private DateTime lastAnyDay = DateTime.MinValue;
        #endregion

        #region 周期
        /// <summary>
        /// 任意天、分、秒的周期生效，不是正整数时保持原值
        /// </summary>
        public void createInterVals()
        {
            // Example: anyMinutes 15 sets 15, while 0, -5 or abc keep the previous 20.
            anyDaysNum = toInterVal(anyDays, anyDaysNum);
            anyMinutesNum = toInterVal(anyMinutes, anyMinutesNum);
            anySecondsNum = toInterVal(anySeconds, anySecondsNum);
        }

        private static int toInterVal(string value, int old)
        {
            int ret;
            if (int.TryParse(value, out ret) && ret > 0)
            {
                return ret;
            }
            return old;
        }

        /// <summary>
        /// K线类型的基础数据类型(服务器和文件中保存的类型)
        /// </summary>
        public string getBaseDataType(string kType)
        {
            // Only these groups are remapped; TICK, MIN01, MIN05, MIN60 and DAY come back
            // unchanged because they are stored directly.
            if (MarketConst.SEC30.Equals(kType) || MarketConst.ANY_SECONDS.Equals(kType))
            {
                return MarketConst.TICK;
            }
            if (MarketConst.TIME.Equals(kType) || MarketConst.MIN03.Equals(kType) || MarketConst.ANY_MINUTES.Equals(kType))
            {
                return MarketConst.MIN01;
            }
            if (MarketConst.MIN15.Equals(kType) || MarketConst.MIN30.Equals(kType))
            {
                return MarketConst.MIN05;
            }
            if (MarketConst.WEEK.Equals(kType) || MarketConst.MONTH.Equals(kType) || MarketConst.YEAR.Equals(kType)
                || MarketConst.ANY_DAYS.Equals(kType))
            {
                return MarketConst.DAY;
            }
            return kType;
        }

        /// <summary>
        /// 向服务器请求的数据类型：只请求基础数据
        /// </summary>
        public string changeKtype(string kType)
        {
            // Same mapping as getBaseDataType, so a 15-minute request asks the server for 5-minute
            // data.
            return getBaseDataType(kType);
        }

        /// <summary>
        /// 时间所在周期的K线时间：分钟、秒周期取周期开始；周、月、年取周期的最后一天(未到的日子由窗口改为当前交易日)
        /// </summary>
        private DateTime getPeriodTime(DateTime time, string kType)
        {
            // Intraday buckets are counted from midnight, not from the session open, so a 7-second
            // any-seconds period starts buckets at 0, 7, 14 seconds past midnight.
            if (MarketConst.SEC30.Equals(kType)) return floorSeconds(time, 30);
            if (MarketConst.ANY_SECONDS.Equals(kType)) return floorSeconds(time, anySecondsNum);
            if (MarketConst.TIME.Equals(kType) || MarketConst.MIN01.Equals(kType)) return floorSeconds(time, 60);
            if (MarketConst.MIN03.Equals(kType)) return floorSeconds(time, 3 * 60);
            if (MarketConst.MIN05.Equals(kType)) return floorSeconds(time, 5 * 60);
            if (MarketConst.MIN15.Equals(kType)) return floorSeconds(time, 15 * 60);
            if (MarketConst.MIN30.Equals(kType)) return floorSeconds(time, 30 * 60);
            if (MarketConst.MIN60.Equals(kType)) return floorSeconds(time, 60 * 60);
            if (MarketConst.ANY_MINUTES.Equals(kType)) return floorSeconds(time, anyMinutesNum * 60);
            if (MarketConst.DAY.Equals(kType) || MarketConst.ANY_DAYS.Equals(kType)) return time.Date;
            // DayOfWeek runs Sunday 0 to Saturday 6; (d + 6) % 7 shifts it to Monday 0 to Sunday
            // 6, and 4 minus that lands on the Friday of the Monday-to-Sunday week. Wednesday
            // gives +2 days; Saturday gives -1 and Sunday -2, back to the same Friday.
            if (MarketConst.WEEK.Equals(kType)) return time.Date.AddDays(4 - ((int)time.DayOfWeek + 6) % 7);
            // First day of the month, plus one month, minus one day gives the last calendar day,
            // whether the month has 28 or 31 days.
            if (MarketConst.MONTH.Equals(kType)) return new DateTime(time.Year, time.Month, 1).AddMonths(1).AddDays(-1);
            if (MarketConst.YEAR.Equals(kType)) return new DateTime(time.Year, 12, 31);
            return time;
        }

        private static DateTime floorSeconds(DateTime time, int seconds)
        {
            // Example: 10:47:35 with a 15-minute period is 38855 seconds; / 900 = 43.17, floored
            // to 43, times 900 = 38700 seconds, which is 10:45:00.
            return time.Date.AddSeconds(Math.Floor(time.TimeOfDay.TotalSeconds / seconds) * seconds);
        }

        private static bool isDayType(string kType)
        {
            return MarketConst.DAY.Equals(kType) || MarketConst.ANY_DAYS.Equals(kType) || MarketConst.WEEK.Equals(kType)
                || MarketConst.MONTH.Equals(kType) || MarketConst.YEAR.Equals(kType);
        }
        #endregion

        #region 夏令时和交易时间
        /// <summary>
        /// 取出当前合约所在交易所的夏令时(夏令时开始日期到冬令时开始日期)
        /// </summary>
        public void setSingeDstInfo(string exchangeNo, string commodityNo, List<DstInfo> lstDstInfo)
        {
            lstDst = new List<DstInfo>();
            if (lstDstInfo != null)
            {
                // Filtered by exchange only; null entries and entries for other exchanges are
                // dropped.
                lstDst = lstDstInfo.FindAll(p => p != null && exchangeNo == p.FExchangeNo);
            }
        }

        /// <summary>
        /// 取出当前商品的交易时间
        /// </summary>
        public void setSingeTradeTime(string commodityNo, List<CommodityTradeTimeInfo> lstTradeTimeInfo)
        {
            lstTradeTime = new List<CommodityTradeTimeInfo>();
            if (lstTradeTimeInfo != null)
            {
                // Null entries and other commodities are dropped.
                lstTradeTime = lstTradeTimeInfo.FindAll(p => p != null && commodityNo == p.commodityNo);
            }
        }

        /// <summary>
        /// 按夏令时(summerType 1)或冬令时(0)取时间所在日的交易时间段；没有对应的就取全部
        /// </summary>
        public List<CommodityTradeTimeInfo> getSingleTradeTimeInfoBySW(DateTime time)
        {
            int summerType = isSummer(time) ? 1 : 0;
            // Sessions are chosen by whether this particular time falls in daylight saving, so the
            // choice can differ between dates.
            List<CommodityTradeTimeInfo> lst = lstTradeTime.FindAll(p => p.summerType == summerType);
            if (lst.Count == 0)
            {
                // A copy of all sessions is returned when no entry has the matching summerType,
                // including when the list is empty.
                return new List<CommodityTradeTimeInfo>(lstTradeTime);
            }
            return lst;
        }

        /// <summary>
        /// 时间是否在setSingeDstInfo取出的夏令时内
        /// </summary>
        public bool isSummer(DateTime time)
        {
            foreach (DstInfo dst in lstDst)
            {
                DateTime begin, end;
                // The range includes its begin date and excludes the winter-begin date; an entry
                // whose dates do not parse is ignored.
                if (toDate(dst.FSummerBegin, out begin) && toDate(dst.FWinterBegin, out end)
                    && time >= begin && time < end)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 日期为yyyyMMdd或一般的时间格式
        /// </summary>
        private static bool toDate(string value, out DateTime date)
        {
            // yyyyMMdd is tried first; otherwise TryParse uses the current culture.
            return DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(value, out date);
        }

        /// <summary>
        /// 时间是否在交易时间段内，时间段为HHmm，收盘小于开盘的是跨夜时段
        /// </summary>
        private bool inTradeTime(DateTime time)
        {
            string hhmm = time.ToString("HHmm");
            foreach (CommodityTradeTimeInfo info in getSingleTradeTimeInfoBySW(time))
            {
                // HHmm strings are zero-padded to four digits, so ordinal comparison orders them
                // like times; open is inclusive, close exclusive. For an overnight session 2100 to
                // 0230, 2230 and 0100 are inside, while 0230 and 1500 are not.
                if (string.Compare(info.open, info.close, StringComparison.Ordinal) <= 0)
                {
                    if (string.Compare(hhmm, info.open, StringComparison.Ordinal) >= 0 && string.Compare(hhmm, info.close, StringComparison.Ordinal) < 0)
                        return true;
                }
                else if (string.Compare(hhmm, info.open, StringComparison.Ordinal) >= 0 || string.Compare(hhmm, info.close, StringComparison.Ordinal) < 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 日内周期的数据跨过了周末(本地最后数据是上周的)时，本地数据不再使用
        /// </summary>
        public bool needCompress(DateTime fromTime, DateTime toTime, string kType)
        {
            if (isDayType(kType))
            {
                return false;
            }
            // Checks each calendar day after fromTime's date up to and including toTime's date.
            // Friday to Monday hits Saturday and returns true; two times on the same day never
            // enter the loop and return false.
            for (DateTime day = fromTime.Date.AddDays(1); day <= toTime.Date; day = day.AddDays(1))
            {
                if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 服务器数据
        /// <summary>
        /// 服务器返回的多段消息转成基础周期数据，同一周期的合并(Tick不合并)
        /// </summary>
        public List<MarketDataForAly> convertMarketDataFromMessage(List<string> MessageData, string kType)
        {
            List<MarketDataForAly> lstData = new List<MarketDataForAly>();
            if (MessageData == null)
            {
                return lstData;
            }
            foreach (string detail in MessageData)
            {
                if (string.IsNullOrEmpty(detail))
                {
                    continue;
                }
                // Empty pieces from doubled or trailing ; are dropped, and records whose time does
                // not parse are skipped by readData.
                foreach (string record in detail.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    MarketDataForAly data = readData(record);
                    if (data != null)
                    {
                        lstData.Add(data);
                    }
                }
            }
            // OrderBy is a stable sort, so records with equal times keep their message order,
            // which matters because later records set close and holdVol.
            lstData = lstData.OrderBy(p => p.marketTime).ToList();
            string baseType = getBaseDataType(kType);
            // Tick data is returned one row per trade, without merging.
            if (MarketConst.TICK.Equals(baseType))
            {
                return lstData;
            }
            List<MarketDataForAly> lstRet = new List<MarketDataForAly>();
            // Data is bucketed into the base type, not kType: a 15-minute request yields 5-minute
            // bars here, and the caller must run getDataFromMessage again to reach 15 minutes.
            getDataFromMessage(ref lstRet, lstData, baseType);
            return lstRet;
        }

        /// <summary>
        /// 基础周期数据合成为kType周期的K线，加到lstMessage后面
        /// </summary>
        public void getDataFromMessage(ref List<MarketDataForAly> lstMessage, List<MarketDataForAly> lstUnCalMessage, string kType)
        {
            if (lstMessage == null)
            {
                lstMessage = new List<MarketDataForAly>();
            }
            if (lstUnCalMessage == null)
            {
                return;
            }
            foreach (MarketDataForAly data in lstUnCalMessage)
            {
                DateTime periodTime = getPeriodTime(data.marketTime, kType);
                // Only the last bar is compared, so input must be in time order; an earlier record
                // after a later one starts a new bar instead of merging. If lstMessage already
                // ends with a bar of the same period, the first input record merges into it.
                MarketDataForAly last = lstMessage.Count > 0 ? lstMessage[lstMessage.Count - 1] : null;
                if (last != null && last.marketTime == periodTime)
                {
                    // Merge rule: open stays from the first record, high and low widen, close and
                    // holdVol take the latest, volumes add. Example: 1-minute bars 10:00 to 10:04
                    // under 5 minutes become one 10:00 bar; 10:05 starts a new one.
                    last.high = Math.Max(last.high, data.high);
                    last.low = Math.Min(last.low, data.low);
                    last.close = data.close;
                    last.tradeVol += data.tradeVol;
                    last.holdVol = data.holdVol;
                }
                else
                {
                    // A copy is stored so merging never changes the caller's input records.
                    MarketDataForAly newData = copyData(data);
                    newData.marketTime = periodTime;
                    lstMessage.Add(newData);
                }
            }
        }

        /// <summary>
        /// 昨收价消息("日期,价格"，多条以;分隔)，按日期(yyyy-MM-dd)存放
        /// </summary>
        public Dictionary<string, MarketDataForAly> convertYCloseFromMessage(string message)
        {
            Dictionary<string, MarketDataForAly> dic = new Dictionary<string, MarketDataForAly>();
            if (string.IsNullOrEmpty(message))
            {
                return dic;
            }
            foreach (string record in message.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] values = record.Split(',');
                DateTime time;
                if (values.Length < 2 || !DateTime.TryParse(values[0], out time))
                {
                    continue;
                }
                MarketDataForAly data = new MarketDataForAly();
                data.marketTime = time;
                data.close = toFloat(values[1]);
                // A later record with the same date overwrites an earlier one; only marketTime and
                // close are set.
                dic[time.ToString("yyyy-MM-dd")] = data;
            }
            return dic;
        }
        #endregion

        #region 实时行情
        /// <summary>
        /// 成交行情转成一条数据，价格为成交价，成交量为现手；loc为数据来源(MarketConst.FILE_LOC_MARKET)
        /// </summary>
        public MarketDataForAly convertMinfoToMAly(MarketInfo info, string loc)
        {
            MarketDataForAly data = new MarketDataForAly();
            DateTime time;
            // An unparseable trade time falls back to the local clock; an unparseable price
            // becomes 0, which each live-bar caller treats as a trade to ignore.
            data.marketTime = DateTime.TryParse(info.time, out time) ? time : DateTime.Now;
            float price = toFloat(info.currPrice);
            data.open = price;
            data.high = price;
            data.low = price;
            data.close = price;
            data.tradeVol = toFloat(info.currNumber);
            data.holdVol = toFloat(info.holdNum);
            return data;
        }

        /// <summary>
        /// Tick图：新成交加到最后，比最后一笔早的不要
        /// </summary>
        public void getTickDataFromMarket(ref List<MarketDataForAly> lstAll, MarketDataForAly data)
        {
            if (lstAll == null)
            {
                lstAll = new List<MarketDataForAly>();
            }
            // A trade with the same time as the last one is still appended; only strictly earlier
            // trades are dropped.
            if (lstAll.Count > 0 && data.marketTime < lstAll[lstAll.Count - 1].marketTime)
            {
                return;
            }
            lstAll.Add(data);
        }

        /// <summary>
        /// K线：成交加到所在周期的K线，周期比最后一根早的不要。
        /// 日线的成交量为当日累计成交量；周、月、年、任意天的成交量由窗口加上当日累计成交量；日内周期累加现手
        /// </summary>
        public void getDataFromMarket(ref List<MarketDataForAly> lstAll, MarketInfo info, string kType)
        {
            if (lstAll == null)
            {
                lstAll = new List<MarketDataForAly>();
            }
            MarketDataForAly data = convertMinfoToMAly(info, MarketConst.FILE_LOC_MARKET);
            if (data.close == 0)
            {
                return;
            }
            // For intraday types vol is the trade's own size, and addToLast adds it to the bar.
            float vol = data.tradeVol;
            if (isDayType(kType))
            {
                //日线以上用当日的开高低
                float open = toFloat(info.open);
                float high = toFloat(info.high);
                float low = toFloat(info.low);
                // These values only matter when this trade opens a new bar, because addToLast
                // never changes an existing bar's open; high and low are kept on the close's side.
                if (open > 0) data.open = open;
                if (high > 0) data.high = Math.Max(high, data.close);
                if (low > 0) data.low = Math.Min(low, data.close);
                // DAY takes the cumulative day volume and isTotalVol makes addToLast replace
                // rather than add it; week, month, year and any-days add 0, leaving the bar's
                // stored volume unchanged.
                vol = MarketConst.DAY.Equals(kType) ? toFloat(info.filledNum) : 0;
            }
            addToLast(lstAll, data, getPeriodTime(data.marketTime, kType), vol, MarketConst.DAY.Equals(kType));
        }

        /// <summary>
        /// 任意天K线：日线按周期天数合并，最后一根可以不满
        /// </summary>
        public List<MarketDataForAly> calAnyDaysData(List<MarketDataForAly> lstAll)
        {
            List<MarketDataForAly> lstRet = new List<MarketDataForAly>();
            // The counter is reset on every full recalculation; lastAnyDay is only updated while
            // bars are processed, so an empty input leaves it at its previous value.
            lastAnyDaysCount = 0;
            if (lstAll == null)
            {
                return lstRet;
            }
            foreach (MarketDataForAly data in lstAll)
            {
                // Daily bars are grouped in consecutive chunks of anyDaysNum regardless of
                // calendar gaps, and each merged bar takes the time of its newest day. Example: a
                // 3-day period over 7 daily bars gives bars of 3, 3 and 1 days, leaving
                // lastAnyDaysCount at 1.
                if (lstRet.Count == 0 || lastAnyDaysCount >= anyDaysNum)
                {
                    lstRet.Add(copyData(data));
                    lastAnyDaysCount = 1;
                }
                else
                {
                    MarketDataForAly last = lstRet[lstRet.Count - 1];
                    last.high = Math.Max(last.high, data.high);
                    last.low = Math.Min(last.low, data.low);
                    last.close = data.close;
                    last.tradeVol += data.tradeVol;
                    last.holdVol = data.holdVol;
                    last.marketTime = data.marketTime;
                    lastAnyDaysCount++;
                }
                lastAnyDay = data.marketTime.Date;
            }
            return lstRet;
        }

        /// <summary>
        /// 任意天K线的实时成交：当日并入最后一根，新的一天在最后一根不满周期时并入，满了另起一根
        /// </summary>
        public void calAnyDaysDataFromMarket(ref List<MarketDataForAly> lstAll, MarketInfo info)
        {
            if (lstAll == null)
            {
                lstAll = new List<MarketDataForAly>();
            }
            MarketDataForAly data = convertMinfoToMAly(info, MarketConst.FILE_LOC_MARKET);
            if (data.close == 0)
            {
                return;
            }
            DateTime day = data.marketTime.Date;
            // Trades for a day before lastAnyDay are dropped.
            if (lstAll.Count > 0 && day < lastAnyDay)
            {
                return;
            }
            if (lstAll.Count > 0 && day > lastAnyDay)
            {
                // On a new day: if the last bar is full, the counter restarts and addToLast
                // creates a new bar because the day is later than the bar time; otherwise the last
                // bar's time moves to the new day so addToLast merges into it. Example with period
                // 3: count 2, then a new day merges and makes 3; the next new day starts a bar
                // with count 1.
                if (lastAnyDaysCount >= anyDaysNum)
                {
                    lastAnyDaysCount = 0;
                }
                else
                {
                    lstAll[lstAll.Count - 1].marketTime = day;
                }
                lastAnyDaysCount++;
            }
            else if (lstAll.Count == 0)
            {
                lastAnyDaysCount = 1;
            }
            lastAnyDay = day;
            // The volume passed is 0, so live trades never change an any-days bar's volume and a
            // newly created bar starts at 0.
            addToLast(lstAll, data, day, 0, false);
        }

        /// <summary>
        /// 分时图：成交并入所在分钟，中间缺的交易分钟补平线
        /// </summary>
        public void getTimeDataFromMarket(ref List<MarketDataForAly> lstCurrent, MarketInfo info, string loc)
        {
            if (lstCurrent == null)
            {
                lstCurrent = new List<MarketDataForAly>();
            }
            MarketDataForAly data = convertMinfoToMAly(info, loc);
            if (data.close == 0)
            {
                return;
            }
            DateTime minute = floorSeconds(data.marketTime, 60);
            if (lstCurrent.Count > 0)
            {
                // Gap minutes are filled before the trade is added; when the trade's minute is not
                // after the last bar the fill loop does not run, and addToLast merges an equal
                // minute or drops an earlier one.
                fillTradeMinutes(lstCurrent, lstCurrent[lstCurrent.Count - 1], minute);
            }
            addToLast(lstCurrent, data, minute, data.tradeVol, false);
        }

        /// <summary>
        /// 分时图：按分钟排序合并，交易时间内缺的分钟补平线(价格为前一分钟收盘，成交量0)
        /// </summary>
        public List<MarketDataForAly> getTimeDataFromMessage(List<MarketDataForAly> lstData)
        {
            List<MarketDataForAly> lstRet = new List<MarketDataForAly>();
            if (lstData == null)
            {
                return lstRet;
            }
            foreach (MarketDataForAly data in lstData.OrderBy(p => p.marketTime))
            {
                DateTime minute = floorSeconds(data.marketTime, 60);
                MarketDataForAly last = lstRet.Count > 0 ? lstRet[lstRet.Count - 1] : null;
                if (last != null && last.marketTime == minute)
                {
                    last.high = Math.Max(last.high, data.high);
                    last.low = Math.Min(last.low, data.low);
                    last.close = data.close;
                    last.tradeVol += data.tradeVol;
                    last.holdVol = data.holdVol;
                    continue;
                }
                // Gaps are only filled between two real minutes, never before the first record.
                // Example: last 10:14, next 10:17 adds 10:15 and 10:16 if both are inside a
                // trading session.
                if (last != null)
                {
                    fillTradeMinutes(lstRet, last, minute);
                }
                MarketDataForAly newData = copyData(data);
                newData.marketTime = minute;
                lstRet.Add(newData);
            }
            return lstRet;
        }

        private void fillTradeMinutes(List<MarketDataForAly> lstData, MarketDataForAly last, DateTime minute)
        {
            for (DateTime time = last.marketTime.AddMinutes(1); time < minute; time = time.AddMinutes(1))
            {
                // Minutes outside every session for that day's season, such as a lunch break or
                // overnight, stay empty; with no sessions loaded nothing is filled.
                if (!inTradeTime(time))
                {
                    continue;
                }
                MarketDataForAly data = new MarketDataForAly();
                data.marketTime = time;
                data.open = last.close;
                data.high = last.close;
                data.low = last.close;
                data.close = last.close;
                data.tradeVol = 0;
                // Filler bars are flat at the previous close with zero volume and carry the open
                // interest forward.
                data.holdVol = last.holdVol;
                lstData.Add(data);
            }
        }

        /// <summary>
        /// 成交并入时间为periodTime的最后一根，没有就新加一根；比最后一根早的不要
        /// </summary>
        private static void addToLast(List<MarketDataForAly> lstData, MarketDataForAly data, DateTime periodTime, float vol, bool isTotalVol)
        {
            MarketDataForAly last = lstData.Count > 0 ? lstData[lstData.Count - 1] : null;
            // A period earlier than the last bar is ignored, keeping the list in time order.
            if (last != null && periodTime < last.marketTime)
            {
                return;
            }
            if (last != null && last.marketTime == periodTime)
            {
                last.high = Math.Max(last.high, data.high);
                last.low = Math.Min(last.low, data.low);
                last.close = data.close;
                if (isTotalVol)
                {
                    last.tradeVol = vol;
                }
                else
                {
                    last.tradeVol += vol;
                }
                // Open interest is only overwritten by a positive value, so trades without a
                // parsed holdNum keep the bar's previous figure.
                if (data.holdVol > 0)
                {
                    last.holdVol = data.holdVol;
                }
                return;
            }
            // The passed object itself is stored, with its time and volume overwritten, not a
            // copy.
            data.marketTime = periodTime;
            data.tradeVol = vol;
            lstData.Add(data);
        }
        #endregion

        #region 文件
        /// <summary>
        /// 数据文件：程序目录\data\market\交易所\合约_类型.txt
        /// </summary>
        public string createDataPath(string kType, string exchangeNo, string code)
        {
            // The path uses backslashes and starts from the program directory returned by
            // CommonFunction.getCurrentDir.
            return CommonFunction.getCurrentDir() + "\\data\\market\\" + exchangeNo + "\\" + code + "_" + kType + ".txt";
        }

        /// <summary>
        /// 读本地文件的基础数据；isMin60为true时(非基础周期)合成为kType周期
        /// </summary>
        public void getDataFromFile(ref List<MarketDataForAly> lstData, string kType, string exchangeNo, string code, bool isMin60)
        {
            List<MarketDataForAly> lstBase = new List<MarketDataForAly>();
            try
            {
                // The file is chosen by base type, so every period derived from the same base
                // shares one file.
                string file = createDataPath(getBaseDataType(kType), exchangeNo, code);
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        MarketDataForAly data = readData(line);
                        if (data != null)
                        {
                            lstBase.Add(data);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            // With isMin60 false the base rows are returned as read, unmerged; with true they are
            // merged into kType buckets. lstData is always replaced, and a read failure leaves it
            // empty.
            if (isMin60)
            {
                lstData = new List<MarketDataForAly>();
                getDataFromMessage(ref lstData, lstBase, kType);
            }
            else
            {
                lstData = lstBase;
            }
        }

        /// <summary>
        /// 数据覆盖保存到文件(在线程池里调用，异常不抛出)
        /// </summary>
        public void saveMarketDataToFile(List<MarketDataForAly> lstData, string dataFile)
        {
            try
            {
                // Overwrites the whole file; a null list or an IO error is swallowed.
                writeDataFile(lstData.ToArray(), dataFile, false);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// 服务器的基础数据保存到文件，只存当日交易开始(todayfrom)以前已完成的数据；isCover为false时追加
        /// </summary>
        public void saveMarketDataToFile(List<MarketDataForAly> lstData, string kType, string exchangeNo, string code, DateTime todayfrom, bool isCover)
        {
            try
            {
                // Only bars before todayfrom are written, so the current day's unfinished bars are
                // never stored; with isCover false they are appended to what the file already
                // holds.
                MarketDataForAly[] datas = lstData.Where(p => p.marketTime < todayfrom).ToArray();
                writeDataFile(datas, createDataPath(getBaseDataType(kType), exchangeNo, code), !isCover);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        private static void writeDataFile(MarketDataForAly[] datas, string dataFile, bool append)
        {
            // Without any backslash LastIndexOf returns -1, Math.Max turns it into 0, and no
            // directory is created.
            string dir = dataFile.Substring(0, Math.Max(dataFile.LastIndexOf('\\'), 0));
            if (dir.Length > 0 && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            StringBuilder sb = new StringBuilder();
            foreach (MarketDataForAly data in datas)
            {
                // Invariant culture and comma separators let the rows be read back by readData; an
                // exponent form such as 1E+07 from float.ToString is accepted by
                // NumberStyles.Float in toFloat.
                sb.Append(data.marketTime.ToString("yyyy-MM-dd HH:mm:ss")).Append(',')
                    .Append(data.open.ToString(CultureInfo.InvariantCulture)).Append(',')
                    .Append(data.high.ToString(CultureInfo.InvariantCulture)).Append(',')
                    .Append(data.low.ToString(CultureInfo.InvariantCulture)).Append(',')
                    .Append(data.close.ToString(CultureInfo.InvariantCulture)).Append(',')
                    .Append(data.tradeVol.ToString(CultureInfo.InvariantCulture)).Append(',')
                    .Append(data.holdVol.ToString(CultureInfo.InvariantCulture)).Append("\r\n");
            }
            if (append)
            {
                File.AppendAllText(dataFile, sb.ToString(), Encoding.UTF8);
            }
            else
            {
                File.WriteAllText(dataFile, sb.ToString(), Encoding.UTF8);
            }
        }
        #endregion

        #region 转换
        /// <summary>
        /// "时间,开,高,低,收,成交量,持仓量"，缺的字段为0，时间不对的返回null
        /// </summary>
        private static MarketDataForAly readData(string record)
        {
            // Only the time is required, parsed with the current culture; a line holding just a
            // valid time gives all-zero prices and volumes.
            string[] values = record.Trim().Split(',');
            DateTime time;
            if (!DateTime.TryParse(values[0], out time))
            {
                return null;
            }
            MarketDataForAly data = new MarketDataForAly();
            data.marketTime = time;
            data.open = values.Length > 1 ? toFloat(values[1]) : 0;
            data.high = values.Length > 2 ? toFloat(values[2]) : 0;
            data.low = values.Length > 3 ? toFloat(values[3]) : 0;
            data.close = values.Length > 4 ? toFloat(values[4]) : 0;
            data.tradeVol = values.Length > 5 ? toFloat(values[5]) : 0;
            data.holdVol = values.Length > 6 ? toFloat(values[6]) : 0;
            return data;
        }

        private static MarketDataForAly copyData(MarketDataForAly data)
        {
            MarketDataForAly newData = new MarketDataForAly();
            newData.marketTime = data.marketTime;
            newData.open = data.open;
            newData.high = data.high;
            newData.low = data.low;
            newData.close = data.close;
            newData.tradeVol = data.tradeVol;
            newData.holdVol = data.holdVol;
            return newData;
        }

        private static float toFloat(string value)
        {
            float ret;
            // Invariant culture: 1.5 parses, while 1,5 and null give 0.
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out ret))
            {
                return ret;
            }
            return 0;
        }
        #endregion
    }
}
