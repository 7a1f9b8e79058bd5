/*
 * Runs the main window's timed work and builds its market rows. On each tick, timer1_Tick writes a
 * status-bar clock from the local time plus stored per-exchange offsets, refreshes inner holdings
 * at 18:00:00 when InnerTradeFlag is set, and then runs three passes over strategyAllOrderList.
 * Those passes suspend, resume or cancel strategy orders according to the trading hours of their
 * inner-market legs. initLogFile builds dated log file names and the loggers the other methods
 * write to, and timeTick_freshData locks the window after keyboard and mouse idle time.
 * initMarketDataDisplay turns each contract in heyueList into a StockInfo row in StockDataList and
 * marketDataDic, and the set/remove methods attach stop-profit/loss and position data to those
 * rows by code.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using ActivityLibraryComFunction;
using ClassLibraryGlobalValue;
using ClassLibrarySocket;
using CommonClassLib;
using CybeRa.bean;
using CybeRa.common;
using WeiTuoInfo = CybeRa.WeiTuoInfo;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Timer handler that rebuilds the status-bar time text on every tick and then drives the
        /// strategy-order passes. Any exception in the tick is caught and written to
        /// exceptionMsgLog, so one bad tick does not stop the later ones. The tab layout adjustment
        /// runs only once, on the first tick, guarded by tabMarketAdjusted.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!tabMarketAdjusted)
                {
                    tabControl_HangQing.adjustDisplay();
                    tabMarketAdjusted = true;
                }

                // Stays empty only if neither branch below assigns it; every path through the
                // if/else writes a value before it reaches the status bar.
                string status_msg_time = "";

                //更新行情交易所时间至系统时间。
                if (!Utils.isNull(jiaoyisuo_system_time))
                {
                    // A server time was pushed since the last tick, so the count of ticks spent
                    // extrapolating starts again from zero.
                    jiaoyisuo_system_time_seconds = 0;
                    // Both values are parsed from time-only strings, so Convert.ToDateTime gives
                    // each one the same current date and the subtraction measures only the
                    // time-of-day gap.
                    DateTime jy_time = Convert.ToDateTime(jiaoyisuo_system_time);
                    DateTime now = Convert.ToDateTime(DateTime.Now.ToLongTimeString());
                    TimeSpan t_jy_time = new TimeSpan(jy_time.Ticks);
                    TimeSpan now_time = new TimeSpan(now.Ticks);
                    // Duration() drops the sign, so the stored offset is an absolute gap. For
                    // example, exchange "10:00:05" against local 09:59:50 gives 15 seconds, and
                    // exchange "09:59:50" against local 10:00:05 gives 15 seconds too.
                    TimeSpan timeDiff = t_jy_time.Subtract(now_time).Duration();
                    //总秒数
                    jiaoyisuo_system_time_diff_seconds_KRX = timeDiff.Hours * 3600 + timeDiff.Minutes * 60 + timeDiff.Seconds;
                    // The pushed string is shown as received here; the stored offset is only used
                    // on later ticks.
                    status_msg_time = "本地时间:" + DateTime.Now.ToLongTimeString() + "   韩国交易所时间:" + Utils.nvl(jiaoyisuo_system_time) + " ";

                    // Keeps the last pushed value before the field is cleared below.
                    jiaoyisuo_system_time_old = Utils.nvl(jiaoyisuo_system_time);

                    //already set by server time
                    jiaoyisuo_system_time = "";
                }
                else //都没推送时间，在tick里面计算出时间。不要间隔非常久就会存在不准确的问题
                {
                    // No push arrived this tick, so the clock is extrapolated from DateTime.Now
                    // and the stored offsets, and this counts the ticks since the last push.
                    jiaoyisuo_system_time_seconds++;

                    if (showLMETimeFlag)
                    {
                        // In LME mode the LME and CME offsets are subtracted from local time. For
                        // example, an LME offset of 3600 shown at local 10:00:00 displays
                        // 09:00:00.
                        DateTime showTime = DateTime.Now.AddSeconds(-jiaoyisuo_system_time_diff_seconds_LME);
                        DateTime showTime_cme = DateTime.Now.AddSeconds(-jiaoyisuo_system_time_diff_seconds_CME);


                        if (jiaoyisuo_system_time_seconds >= jiaoyisuo_system_time_stop_seconds)
                        {
                            status_msg_time = "本地时间:" + DateTime.Now.ToLongTimeString() + "   LME交易所时间:" + showTime.ToLongTimeString() + "   CME交易所时间:" + showTime_cme.ToLongTimeString();
                        }
                        else
                        {
                            status_msg_time = "本地时间:" + DateTime.Now.ToLongTimeString() + "   LME交易所时间:" + showTime.ToLongTimeString() + "   CME交易所时间:" + showTime_cme.ToLongTimeString();
                        }
                    }
                    else
                    {
                        // In the Korean mode the offsets are added instead. For example, a KRX
                        // offset of 15 at local 09:59:50 displays 10:00:05, which matches the
                        // pushed value from the example above.
                        DateTime showTime = DateTime.Now.AddSeconds(jiaoyisuo_system_time_diff_seconds_KRX);
                        DateTime showTime_cme = DateTime.Now.AddSeconds(jiaoyisuo_system_time_diff_seconds_CME);

                        if (jiaoyisuo_system_time_seconds >= jiaoyisuo_system_time_stop_seconds)
                        {
                            status_msg_time = "本地时间:" + DateTime.Now.ToLongTimeString() + "   韩国交易所时间:" + showTime.ToLongTimeString() + "   CME交易所时间:" + showTime_cme.ToLongTimeString();
                        }
                        else
                        {
                            status_msg_time = "本地时间:" + DateTime.Now.ToLongTimeString() + "   韩国交易所时间:" + showTime.ToLongTimeString() + "   CME交易所时间:" + showTime_cme.ToLongTimeString();
                        }
                    }

                    // The inner exchange time is added only outside InnerTradeFlag mode, and only
                    // when the CITT connection, its inner trade object and an inner user all
                    // exist, so getInnerServerTradeDateTime is never reached without them.
                    if (!InnerTradeFlag)
                    {
                        if (frontServerConnectionObj_CITT != null && frontServerConnectionObj_CITT.tradeInnerObj != null && !Utils.isNull(currentUserInner))
                        {
                            DateTime inner_time = getInnerServerTradeDateTime();
                            status_msg_time += "   内盘交易所时间:" + inner_time.ToString("HH:mm:ss");
                        }
                    }
                }

               // The same text goes to the shared status info object and to the visible label.
               statusBarTextLeft.Foreground = Constants.window_Foreground;
               statusInfo.leftServerText = status_msg_time;
               statusBarTextLeft2.Content = status_msg_time;

                // TimeOfDay.ToString() yields "hh:mm:ss" followed by an optional fraction, and the
                // first 8 characters keep just "HH:mm:ss". The 18:00:00 check therefore fires only
                // on a tick that falls inside that exact second.
                string time = DateTime.Now.TimeOfDay.ToString();
                time = time.Substring(0, 8);
                if (InnerTradeFlag)
                {
                    if (time == "18:00:00")
                    {
                        //沪金沪银隔夜行情按钮事件内容

                        this.Dispatcher.Invoke(new Action(delegate
                            {
                                // The inner holdings list is emptied before the refresh handler
                                // runs, so the refresh fills it from scratch. Both steps run
                                // through Dispatcher.Invoke so they execute on the UI thread.
                                holdDataListInner.Clear();
                                button_Frush_ChiCang_Click(null, null);
                            }), new object[] { });

                    }
                }

                // The three passes run in a fixed order each tick. First, orders with a leg in
                // rest time are suspended. Next, orders with a leg back in trading time are
                // re-enabled. Last, orders whose combination opts in are cancelled when a leg is
                // at close time.
                if (strategyAllOrderList.Count > 0)
                {
                    doAutoCancelStrategyOrderZhuDong();

                    doAutoRestartStrategyOrderZhuDong();

                    doAutoCancelStrategyOrder();
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        
       
        /// <summary>
        /// Cancels strategy orders once any inner-market leg of their combination is in its close
        /// time. Orders with no matching combination, or whose combination's autoCancelCeLue is not
        /// "1", are skipped. Only orders with status WEICHUFA, YICHUFA or BUFEN are cancelled; any
        /// other status is left alone.
        /// </summary>
        private void doAutoCancelStrategyOrder()
        {
            try
            {
                foreach (WeiTuoInfo WeiTuoDetailObj in strategyAllOrderList)
                {
                    bool innerCodeFlag = false;
                    // A combination is linked to an order by its fCode equal to the order's code;
                    // the first match wins.
                    StrategyCombination StrategyCombinationObj = strategySelfDefineList.FirstOrDefault(m => m.fCode == WeiTuoDetailObj.code);

                    if (StrategyCombinationObj != null)
                    {
                        if (StrategyCombinationObj.autoCancelCeLue != "1")
                        {
                               // This continue skips the whole order, because it sits outside the
                               // leg loop.
                               continue;
                        }
                        foreach (StrategyDetailDef strategyDef in StrategyCombinationObj.selfList)
                        {
                            // A leg counts only if its code is in heyueDataDic and
                            // getHeyueInfoByCode returns a contract; legs failing either check are
                            // ignored rather than blocking the order.
                            if (!heyueDataDic.ContainsKey(strategyDef.code))
                            {
                                continue;
                            }
                            HeYueInfo hy = getHeyueInfoByCode(strategyDef.code);
                            if (hy == null)
                            {
                                continue;
                            }
                            // Only inner-market contracts are checked against close times, and one
                            // leg at close time is enough to mark the order.
                            if (Utils.isInnerContractNew(hy.jiaoyisuo_code))
                            {
                                if (isInnerTradeCloseTimeForStrategy(hy))
                                {
                                    innerCodeFlag = true;
                                    break;
                                }
                            }

                        }
                    }

                    // This flag stays false when no combination was found, so orders without one
                    // are never auto-cancelled here.
                    if (!innerCodeFlag)//都不属于关闭时间
                    {
                        continue;
                    }
                    //超过闭市时间就取消未成交和部分成交的单子
                    //未触发的单子也取消掉
                    if (WeiTuoDetailObj.status == Constants.TRADE_STATUS_WEICHUFA)
                    {
                        // Both status groups are cancelled the same way, with false passed as the
                        // second argument in each case.
                        cancelSelectedWeiTuoData(WeiTuoDetailObj, false);
                    }
                    else if (WeiTuoDetailObj.status == Constants.TRADE_STATUS_YICHUFA
                        || WeiTuoDetailObj.status == Constants.TRADE_STATUS_BUFEN)
                    {
                        cancelSelectedWeiTuoData(WeiTuoDetailObj, false);
                    }
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }
        
        /// <summary>
        /// Suspends triggering of strategy orders once any inner-market leg is in its rest time.
        /// Only orders whose canTriggerFlag is still true are examined, so an order is suspended at
        /// most once until doAutoRestartStrategyOrderZhuDong turns the flag back on.
        /// </summary>
        private void doAutoCancelStrategyOrderZhuDong()
        {
            try
            {
                foreach (WeiTuoInfo WeiTuoDetailObj in strategyAllOrderList)
                {
                    if (!WeiTuoDetailObj.canTriggerFlag)
                    {
                        continue;
                    }

                    bool innerCodeFlag = false;
                    // As in the cancel pass, the combination is matched by fCode against the order
                    // code.
                    StrategyCombination StrategyCombinationObj = strategySelfDefineList.FirstOrDefault(m => m.fCode == WeiTuoDetailObj.code);
                    if (StrategyCombinationObj != null)
                    {
                        
                        foreach (StrategyDetailDef strategyDef in StrategyCombinationObj.selfList)
                        {
                            if (!heyueDataDic.ContainsKey(strategyDef.code))
                            {
                                continue;
                            }
                            HeYueInfo hy = getHeyueInfoByCode(strategyDef.code);
                            if (hy == null)
                            {
                                continue;
                            }
                            if (Utils.isInnerContractNew(hy.jiaoyisuo_code))
                            {
                                // This uses the rest-time check, not the close-time check used by
                                // doAutoCancelStrategyOrder, so short trading breaks suspend
                                // orders without cancelling them.
                                if (isInnerTradeRestTimeForStrategy(hy))
                                {
                                    innerCodeFlag = true;
                                    break;
                                }
                            }

                        }
                    }

                    if (!innerCodeFlag)//都不属于关闭时间
                    {
                        continue;
                    }

                    if (!WeiTuoDetailObj.canTriggerFlag)
                    {
                        continue;
                    }
                   
                    //超过闭市时间就取消未成交和部分成交的单子
                    //未触发的单子也取消掉
                    if (WeiTuoDetailObj.status == Constants.TRADE_STATUS_WEICHUFA)
                    {
                        // A WEICHUFA order is only stopped from triggering, and nothing is sent to
                        // cancel it.
                        WeiTuoDetailObj.canTriggerFlag = false;
                    }
                    else if (WeiTuoDetailObj.status == Constants.TRADE_STATUS_YICHUFA
                        || WeiTuoDetailObj.status == Constants.TRADE_STATUS_BUFEN)
                    {
                        // YICHUFA and BUFEN orders are also stopped from triggering, and their
                        // live child orders may be cancelled below.
                        WeiTuoDetailObj.canTriggerFlag = false;

                        // StrategyCombinationObj cannot be null here, because innerCodeFlag is
                        // only set inside the non-null branch. Child cancellation happens only
                        // when autoCancelZhuDong is "1".
                        if (StrategyCombinationObj.autoCancelZhuDong != "1")
                        {
                            continue;
                        }
                        //超过闭市时间就取消未成交和部分成交的单子
                        //未触发的单子也取消掉
                        //需要关闭的主动单
                        foreach (WeiTuoInfo WeiTuoDetailObj2 in WeiTuoDetailObj.WeiTuoDataList)
                        {
                            // A child order is cancelled only if its code matches a leg defined
                            // with the ZHUDONG order type. Children on other leg types stay
                            // working.
                            StrategyDetailDef FenDanObj = StrategyCombinationObj.selfList.FirstOrDefault(h => h.code == WeiTuoDetailObj2.code && h.orderType == Constants.MODAL_ZHUDONG);

                            if (FenDanObj != null)
                            {
                                // A child flagged isPingZhuDong is never cancelled here. Other
                                // children are cancelled only while their status is YIPAIDUI or
                                // BUFEN.
                                if (!WeiTuoDetailObj2.isPingZhuDong && (WeiTuoDetailObj2.status == Constants.TRADE_STATUS_YIPAIDUI
                        || WeiTuoDetailObj2.status == Constants.TRADE_STATUS_BUFEN))
                                {
                                    cancelSelectedWeiTuoData(WeiTuoDetailObj2, false);
                                }
                            }

                        }
                        
                    }
                    
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        //再次开启
        private void doAutoRestartStrategyOrderZhuDong()
        {
            try
            {
                foreach (WeiTuoInfo WeiTuoDetailObj in strategyAllOrderList)
                {
                    if (WeiTuoDetailObj.canTriggerFlag)
                    {
                        continue;
                    }
                    bool innerCodeFlag = false;
                    // An order without a matching combination keeps innerCodeFlag false and stays
                    // suspended.
                    StrategyCombination StrategyCombinationObj = strategySelfDefineList.FirstOrDefault(m => m.fCode == WeiTuoDetailObj.code);
                    if (StrategyCombinationObj != null)
                    {

                        foreach (StrategyDetailDef strategyDef in StrategyCombinationObj.selfList)
                        {
                            if (!heyueDataDic.ContainsKey(strategyDef.code))
                            {
                                continue;
                            }
                            HeYueInfo hy = getHeyueInfoByCode(strategyDef.code);
                            if (hy == null)
                            {
                                continue;
                            }
                            if (Utils.isInnerContractNew(hy.jiaoyisuo_code))
                            {
                                // A single inner leg inside trading time is enough to re-enable
                                // the whole order.
                                if (checkInnerTradeTimeForStrategy(hy))
                                {
                                    innerCodeFlag = true;
                                    break;
                                }
                            }

                        }
                    }

                    if (!innerCodeFlag)//都不属于开盘
                    {
                        continue;
                    }

                    //开盘后重新允许触发未触发和部分成交的单子
                    if (WeiTuoDetailObj.status == Constants.TRADE_STATUS_WEICHUFA)
                    {
                        // This re-enables any order in these statuses whose flag is false,
                        // whatever set it to false.
                        WeiTuoDetailObj.canTriggerFlag = true;
                    }
                    else if (WeiTuoDetailObj.status == Constants.TRADE_STATUS_YICHUFA
                        || WeiTuoDetailObj.status == Constants.TRADE_STATUS_BUFEN)
                    {
                        WeiTuoDetailObj.canTriggerFlag = true;
                    }

                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        //初始化写入日志文件
        private void initLogFile(String houzhui)
        {
            // Rewrites the log path fields in place and creates every logger. Any exception is
            // swallowed by the empty catch, and the loggers not yet created keep their earlier
            // values. A path with no "." makes LastIndexOf return -1, so Substring throws.
            try
            {
                // The extension is replaced with "_" plus the current date in yyyyMMdd form and
                // ".txt", so "error.txt" becomes "error_<yyyyMMdd>.txt". Because the fields are
                // overwritten, each call adds another date suffix.
                errorMsgFile = errorMsgFile.Substring(0, errorMsgFile.LastIndexOf(".")) + "_" + Utils.getCurrentDate("yyyyMMdd") + ".txt";
                orderInfoFile = orderInfoFile.Substring(0, orderInfoFile.LastIndexOf(".")) + "_" + Utils.getCurrentDate("yyyyMMdd") + ".txt";
                requestInfoFile = requestInfoFile.Substring(0, requestInfoFile.LastIndexOf(".")) + "_" + Utils.getCurrentDate("yyyyMMdd") + ".txt";
                exceptionMsgFile = exceptionMsgFile.Substring(0, exceptionMsgFile.LastIndexOf(".")) + "_" + Utils.getCurrentDate("yyyyMMdd") + ".txt";
                receivedLogFile = receivedLogFile.Substring(0, receivedLogFile.LastIndexOf(".")) + "_" + Utils.getCurrentDate("yyyyMMdd") + ".txt";

                // The log level comes from the "log"/"level" key of loglevelConfig and is shared
                // by every WriteLog created below.
                loglevel = Utils.PaseInt(Utils.getIniValue("log", "level", loglevelConfig));
                //是否记录日志
                String writelog = Utils.getIniValue("WriteLog", "WRITELOG", serversetConfig);
                // UTF-8 encoding without a byte order mark, passed to each file logger in the
                // branch below.
                Encoding ASCII = new UTF8Encoding(false);

                // Only when WRITELOG is "1" do the loggers get real file names. These names carry
                // houzhui after the date, for example "error_<yyyyMMdd>" + houzhui + ".txt".
                if (writelog == "1")
                {
                    errorMsgFile = errorMsgFile.Substring(0, errorMsgFile.LastIndexOf(".")) + houzhui + ".txt";
                    orderInfoFile = orderInfoFile.Substring(0, orderInfoFile.LastIndexOf(".")) + houzhui + ".txt";
                    requestInfoFile = requestInfoFile.Substring(0, requestInfoFile.LastIndexOf(".")) + houzhui + ".txt";
                    exceptionMsgFile = exceptionMsgFile.Substring(0, exceptionMsgFile.LastIndexOf(".")) + houzhui + ".txt";
                    receivedLogFile = receivedLogFile.Substring(0, receivedLogFile.LastIndexOf(".")) + houzhui + ".txt";
                    receivedLog = new WriteLog(receivedLogFile, loglevel, ASCII);
                    errorMsgLog = new WriteLog(errorMsgFile, loglevel, ASCII);
                    orderInfoLog = new WriteLog(orderInfoFile, loglevel, ASCII);
                    exceptionMsgLog = new WriteLog(exceptionMsgFile, loglevel, ASCII);
                    // The gateway logger name is built from gatewayErrorFile with ".txt" removed
                    // and houzhui appended. It has no date part, unlike the five names above.
                    gatewayErrorLog = AuthCommon.ZDLoggerFactory.getSynWriteLogger("data", gatewayErrorFile.Replace(".txt", "") + houzhui + ".txt");
                    // The gateway logger gets a fixed level of 4 here instead of the configured
                    // loglevel.
                    gatewayErrorLog.setLogLevel(4);
                    requestInfoLog = new WriteLog(requestInfoFile, loglevel, ASCII);
                }
                else
                {
                    // With logging off, each logger is still created, with an empty path, so later
                    // calls such as exceptionMsgLog.log have an object to call.
                    receivedLog = new WriteLog("", loglevel);
                    errorMsgLog = new WriteLog("", loglevel);
                    orderInfoLog = new WriteLog("", loglevel);
                    exceptionMsgLog = new WriteLog("", loglevel);
                    // The gateway logger is created in both branches; here its level is set to -1
                    // instead of 4.
                    gatewayErrorLog = AuthCommon.ZDLoggerFactory.getSynWriteLogger("data", gatewayErrorFile.Replace(".txt", "") + houzhui + ".txt");
                    gatewayErrorLog.setLogLevel(-1);
                    requestInfoLog = new WriteLog("", loglevel);
                }

                // 开启异常日志
                if (KLineFlag)
                {
                    //异常日志
                    String exceptionLogPath = Function.getCurrentDir() + "\\data\\exceptionLog_" +
                        DateTime.Now.ToString("yyyyMMdd") + houzhui + ".log";

                    // 异常日志配置文件
                    String exceptionConfig = Function.getCurrentDir() + "\\config\\picErrorLeve.ini";
                    // 11 is the level used when picErrorLeve.ini does not exist; otherwise the
                    // PIC/Leve value read from that file replaces it.
                    int exceptionLeve = 11;

                    if (File.Exists(exceptionConfig))
                    {
                        // 读取日志级别
                        exceptionLeve = Utils.PaseInt(Function.readValueFromIni(exceptionConfig, "PIC", "Leve"));
                    }

                    // The exception log is only created when KLineFlag is set, and it is stored in
                    // the shared GlobalValue holder rather than on this window.
                    GlobalValue.exceptionLog = new ErrorWriteLog(exceptionLogPath);

                    // 设置日志级别
                    GlobalValue.exceptionLog.SetSelfLeve(exceptionLeve);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 初始化数据集
        /// </summary>
        private void initData()
        {
            //债券ComboBox选定的数据集
            StockDataCollection = new ObservableCollection<StockInfo>();
            //债券数据集
            StockDataList = new List<StockInfo>();

            //锁盈锁损所有信息集
            yingsunsetDataList = new ObservableCollection<YingSunSetInfo>();
            //条件委托所有信息集
            conditionDataList = new ObservableCollection<ConditionOrderInfo>();

            //服务器通讯状态
            server_hangqing_connection_status = Constants.TRADE_NETSTATUS_FAIL;
            // Both connection states start as failed with their changed flags off, so no status
            // change is reported before a connection is made.
            server_hangqing_connection_status_changed_flag = Constants.FLAG_OFF;
            server_trade_connection_status = Constants.TRADE_NETSTATUS_FAIL;
            server_trade_connection_status_changed_flag = Constants.FLAG_OFF;

            // Each pending-update list starts empty.
            needDelGuaDanOrderNo = new List<GuaDanInfo>();
            needAddChengJiaoDetailOrderNo = new List<ChengJiaoDetailInfo>();
            needAddChengJiaoSelfOrderNo = new List<ChengJiaoSelfInfo>();
            needAddChengJiaoSubTotalOrderNo = new List<ChengJiaoInfo>();
            needAddChengJiaoTotalOrderNo = new List<ChengJiaoInfo>();
            needAddChiCangOrderNo = new List<ChiCangInfo>();
            needAddChiCangDetailOrderNo = new List<ChiCangInfo>();
            needAddPingCangOrderNo = new List<PingCangInfo>();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.StackTrace);
            }
        }

        private void do_NoOrderNoDataListDelegate()
        {
            while (true)
            {
            }

        }

        /// <summary>
        /// 取得用户最后一次键盘、鼠标操作到现在的时间(毫秒)
        /// </summary>
        private static long GetLastInputTime()
        {
            // cbSize must hold the size of the structure before GetLastInputInfo is called.
            LASTINPUTINFO vLastInputInfo = new LASTINPUTINFO();
            vLastInputInfo.cbSize = Marshal.SizeOf(vLastInputInfo);
            if (!GetLastInputInfo(ref vLastInputInfo))
            {
                // A failed call reports zero idle time, so the auto-lock in timeTick_freshData
                // never fires on that tick.
                return 0;
            }
            // 按无符号相减，计数器约49.7天回绕时结果仍正确
            return (uint)Environment.TickCount - vLastInputInfo.dwTime;
        }

        //控制定时处理事件
        private void timeTick_freshData(object sender, EventArgs e)
        {
            // Timer handler for the idle auto-lock. It runs the check only when
            // Normal_LockSystem_Flag is on and a minutes value is set. Errors are logged with the
            // "timetick_freshdata" tag.
            try
            {
                /***处理超时自动锁定系统go***/
                if (xiadanInfo.Normal_LockSystem_Flag.Equals(Constants.FLAG_ON) && !xiadanInfo.Normal_LockSystem_Minutes.Equals(""))
                {
                    // Idle time is in milliseconds, measured from the last keyboard or mouse
                    // input.
                    long idle_time = GetLastInputTime();
                    //超过设置时间开始锁定系统
                    if (idle_time > Utils.PaseDouble(xiadanInfo.Normal_LockSystem_Minutes) * 60 * 1000)
                    {
                        // The null check keeps a second lock dialog from opening while lockSystem
                        // is already set.
                        if (lockSystem == null)
                        {
                            lockSystem = new LockSystem();
                            lockSystem.Owner = this;

                            // The window is dimmed before ShowDialog, which blocks this handler
                            // until the dialog closes.
                            this.Opacity = 0.5;
                            lockSystem.ShowDialog();
                        }
                    }
                }
                /***处理超时自动锁定系统end***/
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "timetick_freshdata");
            }
        }

        /// <summary>
        /// Rebuilds the market rows and their grids from the loaded contracts. Errors are logged
        /// and not rethrown.
        /// </summary>
        public void initMarketDataDisplay()
        {
            try
            {
                // beginGetCastHangQingData is held false during the rebuild and set true only
                // after every step finishes. If any step throws, it stays false.
                beginGetCastHangQingData = false;

                // The rows must exist before the grids are initialized and before the saved
                // self-defined lists and strategy orders are loaded.
                getNeedDisplayMarketDataCodeList();
                initDataGridViewMsg(WinForm_Msg);
                initDataGridView(WinForm_Market);
                loadSelfDefineDataList();
                loadSelfDefineStrategyOrdersDataList();
                beginGetCastHangQingData = true;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "initmarketdatadisplay");
            }

        }

        /// <summary>
        /// For each row with a code, attaches the first stop-profit/loss entry whose code and
        /// exchange both match. Rows with no match get null, so stale entries are cleared on every
        /// call. This costs one scan of yingsunDataCollection per row.
        /// </summary>
        public void setYingSunDataToHangQing()
        {
            try
            {
                //需要添加止盈止损委托单
                for (int i = 0; i < StockDataList.Count; i++)
                {
                    // Rows with an empty code are skipped and keep whatever latestYingSun they
                    // already had.
                    if (Utils.isNull(StockDataList[i].code))
                    {
                        continue;
                    }
                    else
                    {
                        bool foundFlag = false;
                        for (int j = 0; j < yingsunDataCollection.Count; j++)
                        {
                            // Here both code and exchange must match, unlike the position methods
                            // below, which compare code only.
                            if (yingsunDataCollection[j].code.Equals(StockDataList[i].code)
                                        && yingsunDataCollection[j].jiaoyisuo_code.Equals(StockDataList[i].jiaoyisuo))
                            {
                                StockDataList[i].latestYingSun = yingsunDataCollection[j];
                                foundFlag = true;
                                break;
                            }
                        }
                        if (!foundFlag)
                        {
                            StockDataList[i].latestYingSun = null;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "setyingsundatatohangqing");
            }
        }

        /// <summary>
        /// Attaches a position to the first row whose code equals info.code; the exchange is not
        /// compared. A null info throws inside the try and is only logged.
        /// </summary>
        public void setChiCangDataToHangQing(ChiCangInfo info)
        {
            try
            {
                for (int i = 0; i < StockDataList.Count; i++)
                {
                    if (Utils.isNull(StockDataList[i].code))
                    {
                        continue;
                    }
                    else
                    {
                        // The loop stops at the first match, so if two rows share a code, only the
                        // earlier one is updated.
                        if (info.code.Equals(StockDataList[i].code))
                        {
                            StockDataList[i].latestChiCang = info;
                            break;
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "setchhicangdatatohangqing");
            }
        }

    

        /// <summary>
        /// Mirror of setChiCangDataToHangQing: it clears latestChiCang on the first row with the
        /// same code and does nothing when no row matches.
        /// </summary>
        public void removeChiCangDataToHangQing(ChiCangInfo info)
        {
            try
            {
                for (int i = 0; i < StockDataList.Count; i++)
                {
                    if (Utils.isNull(StockDataList[i].code))
                    {
                        continue;
                    }
                    else
                    {
                        if (info.code.Equals(StockDataList[i].code))
                        {
                            StockDataList[i].latestChiCang = null;
                            break;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "removechicangdatatohangqing");
            }
        }

        /// <summary>
        /// Overwrites an existing row with a contract's data and resets its grid styling. Unlike
        /// generateStockInfoByHeyueInfo, it leaves the market-view colours and display rights
        /// untouched. Errors are logged and the row may be left partly updated.
        /// </summary>
        public void updateStockInfoByHeyueInfo(HeYueInfo tmp, StockInfo info)
        {
            try
            {
                info.code = Utils.nvl(tmp.code);
                info.jiaoyisuo = Utils.nvl(tmp.jiaoyisuo_code);
                info.jiaoyisuo_name = Utils.nvl(tmp.jiaoyisuo_name);
                info.name = Utils.nvl(tmp.name);
                // Text fields pass through Utils.nvl, while numeric and option fields are copied
                // as they are.
                info.minPriceChange = Utils.nvl(tmp.minPriceChange);

                info.productType = Utils.nvl(tmp.productType);

                info.productDot = Utils.nvl(tmp.productDot);
                info.oldClose = Utils.getFormatMoney(Utils.nvl(tmp.oldClose));
                // oldTradePrice is also taken from oldClose, so both start as the same formatted
                // value.
                info.oldTradePrice = Utils.getFormatMoney(Utils.nvl(tmp.oldClose));

                info.currencyNo = Utils.nvl(tmp.currencyNo);
                info.currencyName = Utils.nvl(tmp.currencyName);
                // total is reset to an empty string, dropping any earlier value for this row.
                info.total = "";
                info.productDot = Utils.nvl(tmp.productDot);
                info.dotLength = tmp.dotLength;
                info.dotLength_Carry = tmp.dotLength_Carry;
                info.unit = tmp.unit;
                info.commodityNo = tmp.productCode;
                info.maxOrderNumber = tmp.maxOrderNumber;
                info.freezenPercent = tmp.freezenPercent;
                info.freezenMoney = tmp.freezenMoney;
                //计算手续费时需要使用
                info.feeMoney = tmp.feeMoney;
                info.feePercent = tmp.feePercent;
                info.FPriceStrike = tmp.FPriceStrike;
                info.FProductDotStrike = tmp.FProductDotStrike;
                info.FUpperTickStrike = tmp.FUpperTickStrike;
                info.FLastTradeDay = tmp.FLastTradeDay;
                info.FLastUpdateDay = tmp.FLastUpdateDay;

                info.FCriticalPrice = tmp.FCriticalPrice;
                info.FCriticalMinChangedPrice = tmp.FCriticalMinChangedPrice;

                info.FOptionCommodityNo = tmp.FOptionCommodityNo;
                info.FOptionContractNo = tmp.FOptionContractNo;
                info.FOptionMonth = tmp.FOptionMonth;
                info.FOptionStrikePrice = tmp.FOptionStrikePrice;
                info.FOptionType = tmp.FOptionType;

                // Row colours come from the window's current brush fields, so the row picks up the
                // active theme at the time of the call.
                info.dataBackColor = brush_back_data;
                info.dataFontColor = brush_font_data;
                info.headerBackColor = brush_back_header;
                info.headerFontColor = brush_font_header;
                info.rowBorderColor = rowBorderColor;

                info.rowBackColor = rowBackColor;
                info.cellFontColor = brush_font_data;
                info.cellFontColor2 = brush_font_data;
                info.cellFontColor3 = brush_font_data;
                info.cellFontColor4 = brush_font_data;
                info.cellFontColor5 = brush_font_data;
                info.cellFontColor6 = brush_font_data;
                info.cellFontColor7 = brush_font_data;
                info.cellFontColor8 = brush_font_data;
                info.cellFontColor9 = brush_font_data;

                // The bid and ask price borders start at zero thickness, so the red border colour
                // has no visible effect until a thickness is set.
                info.rowBorderThickness = new Thickness(1f);
                info.borderColor_BuyPrice = Brushes.Red;
                info.borderColor_SalePrice = Brushes.Red;
                info.borderThickness_BuyPrice = new Thickness(0);
                info.borderThickness_SalePrice = new Thickness(0);
                // Each row keeps a reference back to this window.
                info.mainWin = this;
            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }

        /// <summary>
        /// Builds a new row from a contract with the same field copy as updateStockInfoByHeyueInfo,
        /// and also sets the market-view colours and display rights. It returns null if anything
        /// throws, and callers must check for that.
        /// </summary>
        public StockInfo generateStockInfoByHeyueInfo(HeYueInfo tmp)
        {
            StockInfo info = new StockInfo();
            try
            {
                info.code = Utils.nvl(tmp.code);
                info.jiaoyisuo = Utils.nvl(tmp.jiaoyisuo_code);
                info.jiaoyisuo_name = Utils.nvl(tmp.jiaoyisuo_name);
                info.name = Utils.nvl(tmp.name);
                info.minPriceChange = Utils.nvl(tmp.minPriceChange);

                info.productType = Utils.nvl(tmp.productType);

                info.productDot = Utils.nvl(tmp.productDot);
                info.oldClose = Utils.getFormatMoney(Utils.nvl(tmp.oldClose));
                info.oldTradePrice = Utils.getFormatMoney(Utils.nvl(tmp.oldClose));

                info.currencyNo = Utils.nvl(tmp.currencyNo);
                info.currencyName = Utils.nvl(tmp.currencyName);
                info.total = "";
                info.productDot = Utils.nvl(tmp.productDot);
                info.dotLength = tmp.dotLength;
                info.dotLength_Carry = tmp.dotLength_Carry;
                info.unit = tmp.unit;
                info.commodityNo = tmp.productCode;
                info.maxOrderNumber = tmp.maxOrderNumber;
                info.freezenPercent = tmp.freezenPercent;
                info.freezenMoney = tmp.freezenMoney;
                //计算手续费时需要使用
                info.feeMoney = tmp.feeMoney;
                info.feePercent = tmp.feePercent;
                info.FPriceStrike = tmp.FPriceStrike;
                info.FProductDotStrike = tmp.FProductDotStrike;
                info.FUpperTickStrike = tmp.FUpperTickStrike;
                info.FLastTradeDay = tmp.FLastTradeDay;
                info.FLastUpdateDay = tmp.FLastUpdateDay;

                info.FCriticalPrice = tmp.FCriticalPrice;
                info.FCriticalMinChangedPrice = tmp.FCriticalMinChangedPrice;


                info.FOptionCommodityNo = tmp.FOptionCommodityNo;
                info.FOptionContractNo = tmp.FOptionContractNo;
                info.FOptionMonth = tmp.FOptionMonth;
                info.FOptionStrikePrice = tmp.FOptionStrikePrice;
                info.FOptionType = tmp.FOptionType;

                info.dataBackColor = brush_back_data;
                info.dataFontColor = brush_font_data;
                info.headerBackColor = brush_back_header;
                info.headerFontColor = brush_font_header;
                info.rowBorderColor = rowBorderColor;

                info.rowBackColor = rowBackColor;
                info.cellFontColor = brush_font_data;
                info.cellFontColor2 = brush_font_data;
                info.cellFontColor3 = brush_font_data;
                info.cellFontColor4 = brush_font_data;
                info.cellFontColor5 = brush_font_data;
                info.cellFontColor6 = brush_font_data;
                info.cellFontColor7 = brush_font_data;
                info.cellFontColor8 = brush_font_data;
                info.cellFontColor9 = brush_font_data;

                info.rowBorderThickness = new Thickness(1f);
                info.borderColor_BuyPrice = Brushes.Red;
                info.borderColor_SalePrice = Brushes.Red;
                info.borderThickness_BuyPrice = new Thickness(0);
                info.borderThickness_SalePrice = new Thickness(0);
                info.mainWin = this;

                // These market-view brushes are set only when a row is created, never by
                // updateStockInfoByHeyueInfo.
                info.rowFontColor_market = brush_font_data_market;
                info.rowBackColor_market = brush_back_data_market;
                info.rowBorderColor_market = rowBorderColor_market;

                info.Color_buyPrice = brush_font_data_market;
                info.Color_currPrice = brush_font_data_market;
                info.Color_highPrice = brush_font_data_market;
                info.Color_lowPrice = brush_font_data_market;
                info.Color_openPrice = brush_font_data_market;
                info.Color_salePrice = brush_font_data_market;
                info.Color_upDown = brush_font_data_market;

                // Display rights are set last, from the same contract.
                info.setMarketDisplayRight(tmp);
            }
            catch (Exception ex)
            {
                logException(ex);
                // A failed build returns null instead of a half-filled row;
                // getNeedDisplayMarketDataCodeList skips such contracts.
                return null;
            }
            return info;
        }

        /// <summary>
        /// Turns heyueList into rows. It adds each new code to StockDataList and marketDataDic, and
        /// for inner-market contracts also to marketDataDicInnerKey.
        /// </summary>
        private void getNeedDisplayMarketDataCodeList()
        {
            try
            {
                // This list is created empty on every call.
                NeedDisplayMarketDataCodeList = new List<HeYueInfo>();
                for (int i = 0; i < heyueList.Count; i++)
                {
                    HeYueInfo tmpHeYueInfo = heyueList[i];
                    // Null contracts and contracts whose row could not be built are skipped
                    // without stopping the loop.
                    if (tmpHeYueInfo == null)
                    {
                        continue;
                    }

                    StockInfo stockInfoObj = generateStockInfoByHeyueInfo(tmpHeYueInfo);
                    if (stockInfoObj == null)
                    {
                        continue;
                    }

                    // Codes already in marketDataDic are skipped, so a duplicate code keeps its
                    // first row. Since StockDataList is not cleared, rows from an earlier call
                    // remain.
                    if (!marketDataDic.ContainsKey(stockInfoObj.code))
                    {
                        StockDataList.Add(stockInfoObj);
                        marketDataDic.TryAdd(stockInfoObj.code, stockInfoObj);
                        //针对内盘合约，需要把合约名称转化为交易所原始名称
                        if (Utils.isInnerContractNew(stockInfoObj.jiaoyisuo))
                        {
                            // Inner contracts are also keyed by the code returned by
                            // changeInnerContractNoFromZdToUp, so the same row object can be found
                            // under either form of the code.
                            String nameConvert = Utils.changeInnerContractNoFromZdToUp(stockInfoObj.code, stockInfoObj.jiaoyisuo);
                            marketDataDicInnerKey.TryAdd(nameConvert, stockInfoObj);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "getneeddisplaymarketdatacodelist");
            }

        }

    }
}
