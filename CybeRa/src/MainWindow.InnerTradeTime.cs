/*
 * Classifies the current time of day against fixed futures-session windows and handles the order
 * button and order-form reset. Each time check reads the clock, cuts it to an "HH:mm:ss" string
 * and tests it against ordered string ranges. The first three methods use only the local clock and
 * return integer codes. The four methods that take a HeYueInfo return a bool: with InnerTradeFlag
 * set they use the local clock, otherwise they use getInnerServerTradeDateTime and require
 * frontServerConnectionObj_CITT and its tradeInnerObj. Button_JiaoYi_Click validates input, builds
 * a WeiTuoInfo, asks for confirmation and passes it to do_XiaDan, while clearOrderData resets
 * whichever order panel the configured layout uses.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Wpf.Controls;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Diagnostics;
using System.Windows.Interop;
using System.Windows.Forms.Integration;
using Microsoft.Win32;

using CommonClassLib;                 //写日志的公共类库
using CybeRa.common;                //下单调用的结

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 判断是否是在内盘休息时间，06,03,07，04
        /// </summary>
        /// <returns></returns>
        public int isInnerRestTime()
        {
            // The windows are tested top to bottom and the first match wins, so the order of the
            // if blocks decides the code for overlapping ranges. A time outside every window, or
            // an exception, gives 0.
            try
            {
                // TimeSpan.ToString gives "hh:mm:ss" plus ".fffffff" when there is a fraction, so
                // the first 8 characters are always zero-padded "hh:mm:ss". At that fixed width,
                // string order matches clock order, which the CompareTo range tests rely on.
                string time = DateTime.Now.TimeOfDay.ToString();//这样获取时间可以自动适应电脑使用的系统，毫秒数不定，到秒够精确了
                time = time.Substring(0, 8);

                //内盘开盘集合竞价的时间为:  08:55:00 - 08:56:00
                if (time.CompareTo("08:55:00") >= 0 && time.CompareTo("08:56:00") <= 0)
                {
                    // Both ends are inclusive at whole-second precision, so this window spans
                    // 08:55:00 through 08:56:00, which is 61 seconds.
                    return 6;
                }

                //内盘开盘集合竞价的时间为:  08:58:00 - 09:01:00
                if (time.CompareTo("08:58:00") >= 0 && time.CompareTo("09:01:00") <= 0)
                {
                    // This is tested before the wider 02:31:00–09:01:00 range below, so 09:00:30
                    // returns 3 and never reaches 16.
                    return 3;
                }

                //内盘开盘集合竞价的时间为:  09:10:00 - 09:11:00
                if (time.CompareTo("09:10:00") >= 0 && time.CompareTo("09:11:00") <= 0)
                {
                    return 7;
                }

                //内盘开盘集合竞价的时间为:  09:13:00 - 09:16:00
                if (time.CompareTo("09:13:00") >= 0 && time.CompareTo("09:16:00") <= 0)
                {
                    return 4;
                }

                //内盘早盘上午盘中的时间为:  10:14:00 - 10:31:00
                if (time.CompareTo("10:14:00") >= 0 && time.CompareTo("10:31:00") <= 0)
                {
                    // This covers 10:14:00 through 10:31:00, and isInnerReOpenTime returns 1 at
                    // exactly 10:31:00, its upper end.
                    return 1;
                }

                //内盘午盘下午的时间为:      11:29:00 - 11:30:00
                if (time.CompareTo("11:29:00") >= 0 && time.CompareTo("11:30:00") <= 0)
                {
                    return 2;
                }


                //内盘早盘上午开盘的时间为:  13:00:00 - 13:01:00
                if (time.CompareTo("13:00:00") >= 0 && time.CompareTo("13:01:00") <= 0)
                {
                    // Like codes 9, 3, 4 and 5, this window ends on a second at which
                    // isInnerReOpenTime returns a nonzero code (13:01:00 here).
                    return 10;
                }

                //内盘早盘上午开盘的时间为:  13:30:00 - 13:31:00
                if (time.CompareTo("13:30:00") >= 0 && time.CompareTo("13:31:00") <= 0)
                {
                    return 9;
                }

                //内盘早盘上午当日闭市的时间为:  14:59:00 - 15:00:00
                if (time.CompareTo("14:59:00") >= 0 && time.CompareTo("15:00:00") <= 0)
                {
                    return 11;
                }

                //内盘早盘上午当日闭市的时间为:  15:14:00 - 15:15:00
                if (time.CompareTo("15:14:00") >= 0 && time.CompareTo("15:15:00") <= 0)
                {
                    return 12;
                }


                //内盘早盘上午当日夜盘开盘的时间为:  20:55:00 - 20:56:00
                if (time.CompareTo("20:55:00") >= 0 && time.CompareTo("20:56:00") <= 0)
                {
                    return 8;
                }

                //内盘早盘上午当日夜盘开盘的时间为:  20:58:00 - 21:01:00
                if (time.CompareTo("20:58:00") >= 0 && time.CompareTo("21:01:00") <= 0)
                {
                    return 5;
                }



                //内盘早盘当天夜盘闭市的时间为:  23:29:00 - 23:30:00
                if (time.CompareTo("23:29:00") >= 0 && time.CompareTo("23:30:00") <= 0)
                {
                    return 13;
                }

                //内盘早盘当天夜盘闭市的时间为:  00:59:00 - 01:00:00
                if (time.CompareTo("00:59:00") >= 0 && time.CompareTo("01:00:00") <= 0)
                {
                    return 14;
                }


                //内盘早盘当天夜盘闭市的时间为:  02:29:00 - 02:30:00
                if (time.CompareTo("02:29:00") >= 0 && time.CompareTo("02:30:00") <= 0)
                {
                    return 15;
                }

                //内盘夜盘当日闭市的时间为:  02:31:00 - 09:01:00
                if (time.CompareTo("02:31:00") >= 0 && time.CompareTo("09:01:00") <= 0)
                {
                    // This is reached only after every earlier window has failed. So 05:00:00
                    // gives 16, but 08:55:30 already returned 6 and 08:59:00 already returned 3.
                    return 16;
                }

                //内盘夜盘当日闭市的时间为:  02:31:00 - 09:16:00
                if (time.CompareTo("02:31:00") >= 0 && time.CompareTo("09:16:00") <= 0)
                {
                    // The range overlaps earlier ones, so this code is returned only for
                    // 09:01:01–09:09:59 and 09:11:01–09:12:59. Example: 09:05:00 fails the 16
                    // range, because "09:05:00" > "09:01:00", and lands here.
                    return 17;
                }

                //内盘夜盘当日闭市的时间为:  11:30:00 - 13:01:00
                if (time.CompareTo("11:30:00") >= 0 && time.CompareTo("13:01:00") <= 0)
                {
                    // 11:30:00 itself already returned 2 and 13:00:00–13:01:00 returned 10, so
                    // this gives 18 for 11:30:01–12:59:59.
                    return 18;
                }

                //内盘夜盘当日闭市的时间为:  11:30:00 - 13:31:00
                if (time.CompareTo("11:30:00") >= 0 && time.CompareTo("13:31:00") <= 0)
                {
                    // Since 11:30–13:01 was taken by 18 and 13:30–13:31 by 9, this gives 19 for
                    // 13:01:01–13:29:59.
                    return 19;
                }

                //内盘夜盘当日闭市的时间为:  14:59:00 - 20:55:00
                if (time.CompareTo("14:59:00") >= 0 && time.CompareTo("20:55:00") <= 0)
                {
                    // 14:59–15:00 already returned 11, 15:14–15:15 returned 12 and 20:55:00
                    // returned 8. That leaves 15:00:01–15:13:59 and 15:15:01–20:54:59 for code 20.
                    return 20;
                }

                //内盘夜盘当日闭市的时间为:  15:14:00 - 20:55:00
                if (time.CompareTo("15:14:00") >= 0 && time.CompareTo("20:55:00") <= 0)
                {
                    return 21;
                }

                //内盘夜盘当日闭市的时间为:  20:55:00 - 21:01:00
                if (time.CompareTo("20:55:00") >= 0 && time.CompareTo("21:01:00") <= 0)
                {
                    // 20:55–20:56 returned 8 and 20:58–21:01 returned 5, so only 20:56:01–20:57:59
                    // reaches this return.
                    return 22;
                }

                //内盘夜盘当日闭市的时间为:  23:29:00 - 02:30:00
                if (time.CompareTo("23:29:00") >= 0 && time.CompareTo("02:30:00") <= 0)
                {
                    return 23;
                }

                //内盘夜盘当日闭市的时间为:  00:59:00 - 002:30:00
                if (time.CompareTo("00:59:00") >= 0 && time.CompareTo("002:30:00") <= 0)
                {
                    return 24;
                }

                // For example, 10:00:00 matches no window and returns 0.
                return 0;
            }
            catch (Exception ex)
            {
                // Failure and "no window" both yield 0, so callers cannot tell them apart.
                logException(ex);
                return 0;
            }
        }

        /// <summary>
        /// 判断是否是在内盘休息结束开盘的时间
        /// </summary>
        /// <returns></returns>
        public int isInnerReOpenTime()
        {
            // This matches an exact second rather than a range, so the nonzero result lasts only
            // one second, and a caller polling less often than once a second can skip it. Each
            // time is the upper end of a rest window in isInnerRestTime: 10:31:00 (code 1 there),
            // 13:01:00 (10), 13:31:00 (9), 09:01:00 (3), 09:16:00 (4) and 21:01:00 (5).
            try
            {
                // The string is cut to 8 characters, so the equality tests below compare whole
                // seconds and ignore the fraction.
                string time = DateTime.Now.TimeOfDay.ToString();//这样获取时间可以自动适应电脑使用的系统，毫秒数不定，到秒够精确了
                time = time.Substring(0, 8);

                if (time == "10:31:00")
                {
                    return 1;
                }

                if (time == "13:01:00")
                {
                    return 2;
                }

                if (time == "13:31:00")
                {
                    return 3;
                }

                if (time == "09:01:00")
                {
                    return 4;
                }

                if (time == "09:16:00")
                {
                    return 5;
                }

                if (time == "21:01:00")
                {
                    return 6;
                }

                // Any other second, or an exception below, returns 0.
                return 0;
            }
            catch (Exception ex)
            {
                logException(ex);
                return 0;
            }
        }

        /// <summary>
        /// 是否是内盘收盘的时间
        /// </summary>
        /// <returns></returns>
        public int isInnerCloseTime()
        {
            // The five windows are the same closing minutes that isInnerRestTime reports as codes
            // 11, 12, 15, 14 and 13, renumbered here as 1 to 5. No windows overlap, so the test
            // order does not matter.
            try
            {
                string time = DateTime.Now.TimeOfDay.ToString();//这样获取时间可以自动适应电脑使用的系统，毫秒数不定，到秒够精确了
                time = time.Substring(0, 8);

                //内交所早盘上午闭市的时间为:  14:59:00 - 15:00:00
                if (time.CompareTo("14:59:00") >= 0 && time.CompareTo("15:00:00") <= 0)
                {
                    return 1;
                }

                //内交所早盘下午闭市的时间为:  15:14:00 - 15:15:00
                if (time.CompareTo("15:14:00") >= 0 && time.CompareTo("15:15:00") <= 0)
                {
                    return 2;
                }


                //内交所早盘当天夜盘闭市的时间为:  02:29:00 - 02:30:00
                if (time.CompareTo("02:29:00") >= 0 && time.CompareTo("02:30:00") <= 0)
                {
                    return 3;
                }

                //内交所早盘当天夜盘闭市的时间为:  00:59:00 - 01:00:00
                if (time.CompareTo("00:59:00") >= 0 && time.CompareTo("01:00:00") <= 0)
                {
                    return 4;
                }

                //内交所早盘当天夜盘闭市的时间为:  23:29:00 - 23:30:00
                if (time.CompareTo("23:29:00") >= 0 && time.CompareTo("23:30:00") <= 0)
                {
                    return 5;
                }

                // Outside those five minutes, for example at 12:00:00, the result is 0.
                return 0;
            }
            catch (Exception ex)
            {
                logException(ex);
                return 0;
            }
        }

        /// <summary>
        /// 判断目前是否是在交易时间
        /// </summary>
        /// <param name="heyue">传递的交易合约信息</param>
        /// <returns></returns>
        public bool checkInnerTradeTime(HeYueInfo heyue)
        {
            // flag starts false, and every early return passes it through, so a null contract, a
            // missing connection or an unlisted exchange and product all report "not trading
            // time".
            bool flag = false;
            try
            {
                // A null contract is rejected before any of its fields are read.
                if (heyue == null) { return flag; }

                //必须要配置前置服务器的账户和密码
                if (!InnerTradeFlag && (frontServerConnectionObj_CITT == null || frontServerConnectionObj_CITT.tradeInnerObj == null))
                {
                    // Without InnerTradeFlag the time comes from getInnerServerTradeDateTime, and
                    // this check refuses to go on when the front-server connection or its
                    // tradeInnerObj is absent.
                    return flag;
                }

                string FLastTradeDay = heyue.FLastTradeDay;
                string ExchangeID = heyue.jiaoyisuo_code;
                // preStr is the lower-cased product code matched against the night-session product
                // lists below. String.Replace removes every occurrence of the exchange pre-code,
                // not only a leading one.
                string preStr = heyue.productCode.ToLower();
                if (InnerTradeFlag)
                {
                    preStr = preStr.Replace(common.Utils.getInnerContractPreCode(ExchangeID).ToLower(), "");
                }
                // The local-clock values are the defaults, and tradeDay is "yyyyMMdd" so it can be
                // compared directly with FLastTradeDay.
                string tradeDay = DateTime.Now.ToString("yyyyMMdd");//这样获取时间可以自动适应电脑使用的系统，毫秒数不定，到秒够精确了
                string time1 = DateTime.Now.TimeOfDay.ToString();//这样获取时间可以自动适应电脑使用的系统，毫秒数不定，到秒够精确了
                string time2 = DateTime.Now.TimeOfDay.ToString();//这样获取时间可以自动适应电脑使用的系统，毫秒数不定，到秒够精确了
                // In server-time mode both strings come from the same DateTime formatted
                // "HH:mm:ss", so they have no fraction and are equal.
                if (!InnerTradeFlag)
                {
                    DateTime time = getInnerServerTradeDateTime();

                    tradeDay = time.ToString("yyyyMMdd");
                    time1 = time.ToString("HH:mm:ss");
                    time2 = time.ToString("HH:mm:ss");
                }
                // Only time1 is cut to 8 characters. On the local-clock path time2 keeps its
                // fraction, so "11:30:00.25" compares greater than "11:30:00" and a "<=" upper
                // bound ends at the first tick of its last second.
                time1 = time1.Substring(0, 8);

                #region 中金所
                // On its last trading day a CFFEX contract is checked only against these day
                // windows, which end at 15:00:00 instead of 15:15:00. Because the else branch is
                // skipped, no night-session check runs for it.
                if (FLastTradeDay == tradeDay && ExchangeID == "CFFEX")
                {
                    // The "< 09:14:00" bound is exclusive, so 09:14:00–09:14:59 is rejected and
                    // the continuous session starts at 09:15:00.
                    if (time1.CompareTo("09:10:00") >= 0 && time2.CompareTo("09:14:00") < 0)
                    {
                        flag = true;
                    }
                    else if (time1.CompareTo("09:15:00") >= 0 && time2.CompareTo("11:30:00") <= 0)
                    {

                        flag = true;
                    }
                    else if (time1.CompareTo("13:00:00") >= 0 && time2.CompareTo("15:00:00") <= 0)
                    {

                        flag = true;
                    }
                }
                    #endregion
                else
                {
                    // SHFE, DCE and CZCE share the same day windows. So 08:59:30, 10:20:00 and
                    // 12:00:00 all leave flag false and fall through to the night checks.
                    if (ExchangeID == "SHFE")
                    {
                        if ((time1.CompareTo("08:55:00") >= 0 && time2.CompareTo("08:59:00") < 0) || (time1.CompareTo("09:00:00") >= 0 && time2.CompareTo("10:15:00") <= 0)
                            || (time1.CompareTo("10:30:00") >= 0 && time2.CompareTo("11:30:00") <= 0) || (time1.CompareTo("13:30:00") >= 0 && time2.CompareTo("15:00:00") <= 0))
                        {
                            flag = true;
                        }
                    }
                    else if (ExchangeID == "DCE")
                    {
                        if ((time1.CompareTo("08:55:00") >= 0 && time2.CompareTo("08:59:00") < 0) || (time1.CompareTo("09:00:00") >= 0 && time2.CompareTo("10:15:00") <= 0)
                            || (time1.CompareTo("10:30:00") >= 0 && time2.CompareTo("11:30:00") <= 0) || (time1.CompareTo("13:30:00") >= 0 && time2.CompareTo("15:00:00") <= 0))
                        {
                            flag = true;
                        }
                    }
                    else if (ExchangeID == "CZCE")
                    {
                        if ((time1.CompareTo("08:55:00") >= 0 && time2.CompareTo("08:59:00") < 0) || (time1.CompareTo("09:00:00") >= 0 && time2.CompareTo("10:15:00") <= 0)
                            || (time1.CompareTo("10:30:00") >= 0 && time2.CompareTo("11:30:00") <= 0) || (time1.CompareTo("13:30:00") >= 0 && time2.CompareTo("15:00:00") <= 0))
                        {
                            flag = true;
                        }
                    }
                    else if (ExchangeID == "CFFEX")
                    {
                        // For a CFFEX contract that is not on its last trading day, the afternoon
                        // runs to 15:15:00.
                        if ((time1.CompareTo("09:10:00") >= 0 && time2.CompareTo("09:14:00") < 0) || (time1.CompareTo("09:15:00") >= 0 && time2.CompareTo("11:30:00") <= 0)
                            || (time1.CompareTo("13:00:00") >= 0 && time2.CompareTo("15:15:00") <= 0))
                        {
                            flag = true;
                        }
                    }

                    // The night checks run for any exchange whose day check failed and are keyed
                    // only on preStr. An unlisted product can still pass through the 20:55 window.
                    if (!flag)
                    {
                        //上海期货交易所的夜盘交易时间为：
                        //21点～次日凌晨2点30（代码为au(黄金)和ag(白银)等品种）

                        //21点～次日凌晨1点 （代码为cu(铜)、al（铝）、 zn（锌）、 pb（铅）、 ni（镍）、 sn（锡）等品种）

                        if (time1.CompareTo("20:55:00") >= 0 && time2.CompareTo("20:59:00") < 0)
                        {
                            // 20:55:00–20:58:59 returns true for every product and exchange that
                            // reaches this point, before the per-product lists are consulted.
                            flag = true;
                        }
                        else
                        {
                            // time1 never exceeds "23:59:59", so the "24:00:00" test never
                            // rejects, and the first clause reduces to time1 >= "21:00:00".
                            // Because && binds tighter than ||, the second clause is (time1 >=
                            // "00:00:00" && time2 <= "02:30:00"), and its first half always holds.
                            // Example: at 01:45:00, "au" passes and "cu" fails.
                            if (preStr == "au" || preStr == "ag")
                            {
                                if (!(time1.CompareTo("21:00:00") < 0 || time1.CompareTo("24:00:00") > 0)
                                    || time1.CompareTo("00:00:00") >= 0 && time2.CompareTo("02:30:00") <= 0)
                                {
                                    flag = true;
                                }
                            }
                            else if (preStr == "cu" || preStr == "al" || preStr == "zn" || preStr == "pb" || preStr == "ni" || preStr == "sn")
                            {
                                // This is the same pattern as above but ends at 01:00:00. For
                                // example, 00:30:00 passes and 01:30:00 fails.
                                if (!(time1.CompareTo("21:00:00") < 0 || time1.CompareTo("24:00:00") > 0)
                                    || (time1.CompareTo("00:00:00") >= 0 && time2.CompareTo("01:00:00") <= 0))
                                {
                                    flag = true;
                                }
                            }
                            else if (preStr == "sr" || preStr == "cf" || preStr == "rm" || preStr == "me" || preStr == "ma" || preStr == "ta" || preStr == "fg" 
                                || preStr == "oi" || preStr == "zc" || preStr == "p" || preStr == "j" || preStr == "jm" || preStr == "m" || preStr == "y" || preStr == "a" || preStr == "b" || preStr == "i")
                            {
                                // These products have no after-midnight clause, so 23:30:01
                                // through the next morning session is false.
                                if ((time1.CompareTo("21:00:00") >= 0 && time2.CompareTo("23:30:00") <= 0))
                                {
                                    flag = true;
                                }
                            }
                            else if (preStr == "ru" || preStr == "bu" || preStr == "rb" || preStr == "hc")
                            {
                                // This group closes earliest. For example, 22:30:00 passes and
                                // 23:15:00 fails.
                                if ((time1.CompareTo("21:00:00") >= 0 && time2.CompareTo("23:00:00") <= 0))
                                {
                                    flag = true;
                                }
                            }

                        }
                    }

                }
                if (flag)
                {
                    // The time that allowed the order is logged only on success.
                    exceptionMsgLog.log(LogLevel.IMPORTANT, ">>>>>内盘下单时的系统时间=" + time1);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and the method still returns flag as it stood when the
                // exception was thrown.
                logException(ex);
            }
            return flag;
        }

        /// <summary>
        /// 用于口令检查此交易是否需要停止的条件
        /// </summary>
        /// <param name="heyue">传递的交易合约信息</param>
        /// <returns></returns>
        public bool checkInnerTradeTimeForStrategy(HeYueInfo heyue)
        {
            // This follows checkInnerTradeTime, but each window starts one minute later and ends
            // one minute earlier (for example 09:01:00–10:14:00 instead of 09:00:00–10:15:00).
            // There is no pre-opening or 20:55 window. In server-time mode the time is also
            // shifted differently for the two bounds.
            bool flag = false;
            try
            {
                if (heyue == null) { return flag; }

                //必须要配置前置服务器的账户和密码
                if (!InnerTradeFlag && (frontServerConnectionObj_CITT == null || frontServerConnectionObj_CITT.tradeInnerObj == null))
                {
                    return flag;
                }

                string FLastTradeDay = heyue.FLastTradeDay;
                string ExchangeID = heyue.jiaoyisuo_code;
                string preStr = heyue.productCode.ToLower();
                if (InnerTradeFlag)
                {
                    preStr = preStr.Replace(common.Utils.getInnerContractPreCode(ExchangeID).ToLower(), "");
                }
                string tradeDay = DateTime.Now.ToString("yyyyMMdd");//这样获取时间可以自动适应电脑使用的系统，毫秒数不定，到秒够精确了
                string time1 = DateTime.Now.TimeOfDay.ToString();//这样获取时间可以自动适应电脑使用的系统，毫秒数不定，到秒够精确了
                string time2 = DateTime.Now.TimeOfDay.ToString();//这样获取时间可以自动适应电脑使用的系统，毫秒数不定，到秒够精确了
                if (!InnerTradeFlag)
                {
                    DateTime time = getInnerServerTradeDateTime();

                    tradeDay = time.ToString("yyyyMMdd");
                    // time1 is the server time plus 60 seconds, so a lower bound passes up to a
                    // minute early. For example, 09:00:10 becomes 09:01:10, which is >= 09:01:00.
                    // If the shift crosses midnight it is clamped to "23:59:59" so it stays on the
                    // same day.
                    time1 = time.AddSeconds(60).Date > time.Date ? "23:59:59" : time.AddSeconds(60).ToString("HH:mm:ss");
                    // time2 is the server time minus 50 seconds, so an upper bound passes up to 50
                    // seconds late. For example, 10:14:40 becomes 10:13:50, which is <= 10:14:00
                    // (true), but 10:14:51 becomes 10:14:01 (false). The clamp to "00:00:00" keeps
                    // the after-midnight clauses true for the first 50 seconds of the day.
                    time2 = time.AddSeconds(-50).Date < time.Date ? "00:00:00" : time.AddSeconds(-50).ToString("HH:mm:ss");
                }
                // In server-time mode the strings already have 8 characters. In local mode time1
                // is truncated while time2 keeps its fraction, as in checkInnerTradeTime.
                time1 = time1.Substring(0, 8);

                #region 中金所
                // The CFFEX last-day windows are 09:16–11:29 and 13:01–14:59, again with no night
                // check.
                if (FLastTradeDay == tradeDay && ExchangeID == "CFFEX")
                {
                    // By De Morgan, !(time1 < start || time2 > end) equals time1 >= start && time2
                    // <= end, the same range form used in the other clauses.
                    if (!(time1.CompareTo("09:16:00") < 0 || time2.CompareTo("11:29:00") > 0)
                        || (time1.CompareTo("13:01:00") >= 0 && time2.CompareTo("14:59:00") <= 0))
                    {
                        flag = true;
                    }
                }
                    #endregion
                else
                {
                    if (ExchangeID == "SHFE")
                    {
                        // Combining this with the server-time shifts, the first SHFE window is
                        // effectively 09:00:00–10:14:50 on the server clock.
                        if (!(time1.CompareTo("09:01:00") < 0 || time2.CompareTo("10:14:00") > 0) || (time1.CompareTo("10:31:00") >= 0 && time2.CompareTo("11:29:00") <= 0)
                            || (time1.CompareTo("13:31:00") >= 0 && time2.CompareTo("14:59:00") <= 0))
                        {
                            flag = true;
                        }
                    }
                    else if (ExchangeID == "DCE")
                    {
                        if (!(time1.CompareTo("09:01:00") < 0 || time2.CompareTo("10:14:00") > 0) || (time1.CompareTo("10:31:00") >= 0 && time2.CompareTo("11:29:00") <= 0)
                            || (time1.CompareTo("13:31:00") >= 0 && time2.CompareTo("14:59:00") <= 0))
                        {
                            flag = true;
                        }
                    }
                    else if (ExchangeID == "CZCE")
                    {
                        if (!(time1.CompareTo("09:01:00") < 0 || time2.CompareTo("10:14:00") > 0) || (time1.CompareTo("10:31:00") >= 0 && time2.CompareTo("11:29:00") <= 0)
                            || (time1.CompareTo("13:31:00") >= 0 && time2.CompareTo("14:59:00") <= 0))
                        {
                            flag = true;
                        }
                    }
                    else if (ExchangeID == "CFFEX")
                    {
                       
                        // An ordinary CFFEX day runs to 15:14:00, one minute before the 15:15:00
                        // used by checkInnerTradeTime.
                        if (!(time1.CompareTo("09:16:00") < 0 || time2.CompareTo("11:29:00") > 0)
                            || (time1.CompareTo("13:01:00") >= 0 && time2.CompareTo("15:14:00") <= 0))
                        {
                            flag = true;
                        }
                    }

                    // As in checkInnerTradeTime, the product lists apply to every exchange whose
                    // day check failed. Here there is no pre-opening window, and night trading
                    // starts at 21:01:00.
                    if (!flag)
                    {
                        //上海期货交易所的夜盘交易时间为：
                        //21点～次日凌晨2点30（代码为au(黄金)和ag(白银)等品种）

                        //21点～次日凌晨1点 （代码为cu(铜)、al（铝）、 zn（锌）、 pb（铅）、 ni（镍）、 sn（锡）等品种）

                        {
                            if (preStr == "au" || preStr == "ag")
                            {
                                // The first clause reduces to time1 >= "21:01:00". After midnight,
                                // the clamped time2 must be <= "02:29:00", which is 02:29:50
                                // server time.
                                if (!(time1.CompareTo("21:01:00") < 0 || time1.CompareTo("24:00:00") > 0)
                                    || time1.CompareTo("00:00:00") >= 0 && time2.CompareTo("02:29:00") <= 0)
                                {
                                    flag = true;
                                }
                            }
                            else if (preStr == "cu" || preStr == "al" || preStr == "zn" || preStr == "pb" || preStr == "ni" || preStr == "sn")
                            {
                                // After midnight, this allows time2 <= "00:59:00", so up to
                                // 00:59:50 server time.
                                if (!(time1.CompareTo("21:01:00") < 0 || time1.CompareTo("24:00:00") > 0)
                                    || (time1.CompareTo("00:00:00") >= 0 && time2.CompareTo("00:59:00") <= 0))
                                {
                                    flag = true;
                                }
                            }
                            else if (preStr == "sr" || preStr == "cf" || preStr == "rm" || preStr == "me" || preStr == "ma" || preStr == "ta" || preStr == "fg"
                                 || preStr == "oi" || preStr == "zc" || preStr == "p" || preStr == "j" || preStr == "jm" || preStr == "m" || preStr == "y" || preStr == "a" || preStr == "b" || preStr == "i")
                            {
                                // This window ends at 23:29:00, which is 23:29:50 server time
                                // after the 50-second shift.
                                if ((time1.CompareTo("21:01:00") >= 0 && time2.CompareTo("23:29:00") <= 0))
                                {
                                    flag = true;
                                }
                            }
                            else if (preStr == "ru" || preStr == "bu" || preStr == "rb" || preStr == "hc")
                            {
                                // This window ends at 22:59:00, one minute before the 23:00:00
                                // used in checkInnerTradeTime.
                                if ((time1.CompareTo("21:01:00") >= 0 && time2.CompareTo("22:59:00") <= 0))
                                {
                                    flag = true;
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // The exception is logged and flag is returned as it stood, normally false.
                logException(ex);
            }
            return flag;
        }


        /// <summary>
        /// 用于口令检查此交易是否是一个平仓的状态
        /// </summary>
        public bool isInnerTradeCloseTimeForStrategy(HeYueInfo heyue)
        {
            // This reports true during the one-minute closing windows that follow where
            // checkInnerTradeTimeForStrategy's sessions end: 14:59–15:00, CFFEX 15:14–15:15, and
            // per-product night closes.
            bool flag = false;
            try
            {
                if (heyue == null) { return flag; }

                //必须要配置前置服务器的账户和密码
                if (!InnerTradeFlag && (frontServerConnectionObj_CITT == null || frontServerConnectionObj_CITT.tradeInnerObj == null))
                {
                    return flag;
                }

                string FLastTradeDay = heyue.FLastTradeDay;
                string ExchangeID = heyue.jiaoyisuo_code;
                string preStr = heyue.productCode.ToLower();
                if (InnerTradeFlag)
                {
                    preStr = preStr.Replace(common.Utils.getInnerContractPreCode(ExchangeID).ToLower(), "");
                }
                string tradeDay = DateTime.Now.ToString("yyyyMMdd");//这样获取时间可以自动适应电脑使用的系统，毫秒数不定，到秒够精确了
                // Only one time string is needed because each test below uses a single time value
                // for both bounds.
                string time1 = DateTime.Now.TimeOfDay.ToString();//这样获取时间可以自动适应电脑使用的系统，毫秒数不定，到秒够精确了
                if (!InnerTradeFlag)
                {
                    DateTime time = getInnerServerTradeDateTime();

                    tradeDay = time.ToString("yyyyMMdd");
                    // The server time is shifted back 50 seconds with no clamp. At 15:00:40 it
                    // gives 14:59:50 (in window), and at 15:00:51 it gives 15:00:01 (out), so the
                    // effective window is 14:59:50–15:00:50. Just after midnight, 00:00:30 becomes
                    // 23:59:40.
                    time1 = time.AddSeconds(-50).ToString("HH:mm:ss");
                }
                time1 = time1.Substring(0, 8);

                #region 中金所
                // On its last trading day a CFFEX contract closes at 14:59–15:00 and gets no
                // night-close check.
                if (FLastTradeDay == tradeDay && ExchangeID == "CFFEX")
                {
                    if (time1.CompareTo("14:59:00") >= 0 && time1.CompareTo("15:00:00") <= 0)
                    {
                        flag = true;
                    }
                }
                    #endregion
                else
                {
                    if (ExchangeID == "SHFE")
                    {
                        if (time1.CompareTo("14:59:00") >= 0 && time1.CompareTo("15:00:00") <= 0)
                        {
                            flag = true;
                        }
                    }
                    else if (ExchangeID == "DCE")
                    {
                        if (time1.CompareTo("14:59:00") >= 0 && time1.CompareTo("15:00:00") <= 0)
                        {
                            flag = true;
                        }
                    }
                    else if (ExchangeID == "CZCE")
                    {
                        if (time1.CompareTo("14:59:00") >= 0 && time1.CompareTo("15:00:00") <= 0)
                        {
                            flag = true;
                        }
                    }
                    else if (ExchangeID == "CFFEX")
                    {
                        // A CFFEX contract not on its last trading day closes at 15:14–15:15.
                        if (time1.CompareTo("15:14:00") >= 0 && time1.CompareTo("15:15:00") <= 0)
                        {
                            flag = true;
                        }
                    }

                    // The night-close minutes are chosen by product only, for any exchange whose
                    // day-close window did not match.
                    if (!flag)
                    {
                        //上海期货交易所的夜盘交易时间为：
                        //21点～次日凌晨2点30（代码为au(黄金)和ag(白银)等品种）

                        //21点～次日凌晨1点 （代码为cu(铜)、al（铝）、 zn（锌）、 pb（铅）、 ni（镍）、 sn（锡）等品种）

                        {
                            if (preStr == "au" || preStr == "ag")
                            {
                                // This close minute matches the 02:29:00 end of the night window
                                // in checkInnerTradeTimeForStrategy.
                                if (time1.CompareTo("02:29:00") >= 0 && time1.CompareTo("02:30:00") <= 0)
                                {
                                    flag = true;
                                }
                            }
                            else if (preStr == "cu" || preStr == "al" || preStr == "zn" || preStr == "pb" || preStr == "ni" || preStr == "sn")
                            {
                                // This matches the 00:59:00 end used for this product group.
                                if (time1.CompareTo("00:59:00") >= 0 && time1.CompareTo("01:00:00") <= 0)
                                {
                                    flag = true;
                                }
                            }
                            else if (preStr == "sr" || preStr == "cf" || preStr == "rm" || preStr == "me" || preStr == "ma" || preStr == "ta" || preStr == "fg"
                                 || preStr == "oi" || preStr == "zc" || preStr == "p" || preStr == "j" || preStr == "jm" || preStr == "m" || preStr == "y" || preStr == "a" || preStr == "b" || preStr == "i")
                            {
                                // This matches the 23:29:00 end used for this product group.
                                if (time1.CompareTo("23:29:00") >= 0 && time1.CompareTo("23:30:00") <= 0)
                                {
                                    flag = true;
                                }
                            }
                            else if (preStr == "ru" || preStr == "bu" || preStr == "rb" || preStr == "hc")
                            {
                                // This matches the 22:59:00 end used for this product group.
                                if (time1.CompareTo("22:59:00") >= 0 && time1.CompareTo("23:00:00") <= 0)
                                {
                                    flag = true;
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // The exception is logged and the method returns flag as it stood.
                logException(ex);
            }
            return flag;
        }

        /// <summary>
        /// 用于口令检查此交易是否是一个休息的状态
        /// </summary>
        public bool isInnerTradeRestTimeForStrategy(HeYueInfo heyue)
        {
            // This reports true during the one-minute breaks that checkInnerTradeTimeForStrategy
            // leaves after 10:14:00 and 11:29:00. It has no night checks, so a product in a night
            // session always gets false.
            bool flag = false;
            try
            {
                if (heyue == null) { return flag; }

                //必须要配置前置服务器的账户和密码
                if (!InnerTradeFlag && (frontServerConnectionObj_CITT == null || frontServerConnectionObj_CITT.tradeInnerObj == null))
                {
                    return flag;
                }

                string FLastTradeDay = heyue.FLastTradeDay;
                string ExchangeID = heyue.jiaoyisuo_code;
                string preStr = heyue.productCode.ToLower();
                if (InnerTradeFlag)
                {
                    preStr = preStr.Replace(common.Utils.getInnerContractPreCode(ExchangeID).ToLower(), "");
                }
                string tradeDay = DateTime.Now.ToString("yyyyMMdd");//这样获取时间可以自动适应电脑使用的系统，毫秒数不定，到秒够精确了
                string time1 = DateTime.Now.TimeOfDay.ToString();//这样获取时间可以自动适应电脑使用的系统，毫秒数不定，到秒够精确了
                if (!InnerTradeFlag)
                {
                    DateTime time = getInnerServerTradeDateTime();

                    tradeDay = time.ToString("yyyyMMdd");
                    // This applies the same unclamped 50-second shift as
                    // isInnerTradeCloseTimeForStrategy. Server time 10:15:30 gives 10:14:40, which
                    // is inside 10:14:00–10:15:00.
                    time1 = time.AddSeconds(-50).ToString("HH:mm:ss");
                }
                time1 = time1.Substring(0, 8);

                #region 中金所
                if (FLastTradeDay == tradeDay && ExchangeID == "CFFEX")
                {
                    // CFFEX on its last trading day has only the midday break.
                    if (time1.CompareTo("11:29:00") >= 0 && time1.CompareTo("11:30:00") <= 0)
                    {
                        flag = true;
                    }
                }
                    #endregion
                else
                {
                    if (ExchangeID == "SHFE")
                    {
                        // SHFE, DCE and CZCE share the 10:14–10:15 and 11:29–11:30 windows.
                        if ((time1.CompareTo("10:14:00") >= 0 && time1.CompareTo("10:15:00") <= 0) || (time1.CompareTo("11:29:00") >= 0 && time1.CompareTo("11:30:00") <= 0))
                        {
                            flag = true;
                        }
                    }
                    else if (ExchangeID == "DCE")
                    {
                        if ((time1.CompareTo("10:14:00") >= 0 && time1.CompareTo("10:15:00") <= 0) || (time1.CompareTo("11:29:00") >= 0 && time1.CompareTo("11:30:00") <= 0))
                        {
                            flag = true;
                        }
                    }
                    else if (ExchangeID == "CZCE")
                    {
                        if ((time1.CompareTo("10:14:00") >= 0 && time1.CompareTo("10:15:00") <= 0) || (time1.CompareTo("11:29:00") >= 0 && time1.CompareTo("11:30:00") <= 0))
                        {
                            flag = true;
                        }
                    }
                    else if (ExchangeID == "CFFEX")
                    {
                        // A CFFEX contract not on its last trading day also has only the
                        // 11:29–11:30 break here.
                        if (time1.CompareTo("11:29:00") >= 0 && time1.CompareTo("11:30:00") <= 0)
                        {
                            flag = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and the method returns flag as it stood.
                logException(ex);
            }
            return flag;
        }
        
        /// <summary>
        /// 当点击下单按钮的时候调用此方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="buySale"></param>
        private void Button_JiaoYi_Click(object sender, RoutedEventArgs e, string buySale)
        {
            // The order path passes through checkXiaDanData, then stock lookup, then
            // isCanMakeOrder, then either do_inner_order or building a WeiTuoInfo, setting the
            // open/close direction, optional confirmation and do_XiaDan. Any failed gate returns
            // without placing an order.
            try
            {
                // A TimeSpan built from DateTime.Now.Ticks measures time since DateTime.MinValue,
                // so orderTime works as an order timestamp.
                orderTime = new TimeSpan(DateTime.Now.Ticks);

                if (isWriteTimeLog) errorMsgLog.log(LogLevel.IMPORTANT, "普通下单开始时间：" + orderTime.ToString());

                // Nothing below runs unless checkXiaDanData accepts the entry for this buy/sell
                // direction.
                if (checkXiaDanData(buySale))
                {
                    StockInfo stock = null;
                    // Two order panels exist, and the visible one decides which contract combo box
                    // supplies the HeYueInfo code.
                    if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                    {
                        stock = getStockInfoByCode((comboBox_Heyue2.SelectedItem as HeYueInfo).code);
                    }
                    else
                    {
                        stock = getStockInfoByCode((comboBox_Heyue.SelectedItem as HeYueInfo).code);
                    }

                    // The exchange must pass isCanMakeOrder, called here with true.
                    if (!isCanMakeOrder(stock.jiaoyisuo, true))
                    {
                        return;
                    }

                    if (common.Utils.isInnerContractNew(stock.jiaoyisuo) && !InnerTradeFlag)
                    {
                        // Inner contracts without InnerTradeFlag are handed to do_inner_order, and
                        // the rest of this method, including the confirmation below, is skipped
                        // for them.
                        do_inner_order(stock, buySale);
                        return ;
                    }

                    //做单
                    WeiTuoInfo weituoInfo = generateWeiTuoInfo("xiadan", stock, buySale);

                    // A null WeiTuoInfo from generateWeiTuoInfo stops the order. After this, a
                    // non-empty trigger price is reformatted using stock.dotLength.
                    if (weituoInfo == null) return;

                    //自动对价格小数点位进行变化
                    if (!common.Utils.isNull((weituoInfo.triggerPrice)))
                        weituoInfo.triggerPrice = common.Utils.getFormatMoney_DotLenOld((weituoInfo.triggerPrice), stock.dotLength);

                    // Only inner contracts with InnerTradeFlag, strategy contracts and contracts
                    // on the exchanges tested by isInnerContractNengYuan carry an open/close
                    // direction. It is read from the visible panel's combo box.
                    if ((common.Utils.isInnerContractNew(stock.jiaoyisuo) && InnerTradeFlag) || common.Utils.isStrategyContract(stock)
                        || common.Utils.isInnerContractNengYuan(stock.jiaoyisuo))
                    {
                        if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                        {
                            weituoInfo.addReduce = comboBox_KaiPing2.Text;
                        }
                        else
                        {
                            weituoInfo.addReduce = comboBox_KaiPing.Text;
                        }

                        // For non-strategy contracts, setKaiPingByWeiTuoInfo replaces the combo
                        // text. An empty result means close-today and close-previous cannot be
                        // told apart.
                        if (!common.Utils.isStrategyContract(stock))
                        {
                            //调用平今还是平昨的确认代码
                            weituoInfo.addReduce = setKaiPingByWeiTuoInfo(weituoInfo);
                            if (common.Utils.isNull(weituoInfo.addReduce))
                            {
                                // The order is marked as an instruction failure with its status
                                // colour and response text, the user is told, and do_XiaDan is
                                // never called.
                                weituoInfo.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                                weituoInfo.cellFontColor = common.Utils.getStatusColor(weituoInfo.status);
                                weituoInfo.responseInfo = "无法区分是平今还是平昨，请指定开平方向";
                                System.Windows.Forms.MessageBox.Show("无法区分是平今还是平昨，请指定开平方向！", "下单提示");
                                return;
                            }

                            // The open/close cell colour is set only after the direction has been
                            // resolved.
                            weituoInfo.cellFontColor3 = common.Utils.getAddReduceColor(weituoInfo.addReduce);
                        }
                    }

                    // A confirmation step is shown only when this setting is "1". Any other value
                    // sends the order straight to do_XiaDan.
                    if (xiadanInfo.Normal_Zeor_WeiTuoPrice_Can_Trade_Flag == "1")
                    {
                        if (common.Utils.isStrategyContract(stock))
                        {
                            // The strategy id is set before the dialog so that initData receives
                            // it.
                            weituoInfo.strategyId = stock.strategyInfo.fKeyId;
                            StrategyOrderConfirm orderConfirm = new StrategyOrderConfirm();
                            orderConfirm.Owner = this;
                            orderConfirm.initData(weituoInfo);
                          
                            // ShowDialog returns bool?, so only an explicit false cancels, and a
                            // null result lets the order proceed.
                            if (orderConfirm.ShowDialog() == false)
                            {
                                return;
                            }
                        }
                        else
                        {
                            // The confirmation text always lists name, code, direction and order
                            // type, and adds lines below depending on the order.
                            string msg = "您要下单的信息为：\r\n\r\n    合约名称：" + weituoInfo.name + "\r\n    合约代码：" + weituoInfo.code + "\r\n    买卖方向：" + weituoInfo.buySale +
                                "\r\n    定单类型：" + weituoInfo.orderType + "\r\n";
                            // The order price is shown only for limit and stop-limit orders.
                            if (weituoInfo.orderType == Constants.TRADE_ORDERTYPE_LIMIT || weituoInfo.orderType == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                                msg = msg + "    委托价格：" + weituoInfo.tradePrice + "\r\n";

                            // The trigger price is shown only for stop-market and stop-limit
                            // orders.
                            if (weituoInfo.orderType == Constants.TRADE_ORDERTYPE_STOPMARKET || weituoInfo.orderType == Constants.TRADE_ORDERTYPE_STOPLIMIT)
                                msg = msg + "    触发价格：" + weituoInfo.triggerPrice + "\r\n";

                            // The open/close line appears only for inner contracts with
                            // InnerTradeFlag and for strategy contracts. The
                            // isInnerContractNengYuan case sets addReduce above but does not show
                            // it here.
                            if ((common.Utils.isInnerContractNew(stock.jiaoyisuo) && InnerTradeFlag) || common.Utils.isStrategyContract(stock))
                            {
                                msg = msg + "    开平方向：" + weituoInfo.addReduce + "\r\n";
                            }
                     
                            msg = msg + "    委托数量：" + weituoInfo.tradeNumber + "\r\n\r\n    有效日期：" + weituoInfo.validDate + "\r\n\r\n您确定要下单吗？";
                                                   
                            // Cancel aborts the order and OK falls through to do_XiaDan.
                            if (System.Windows.Forms.MessageBox.Show(msg, "下单确认信息", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                            {
                                return;
                            }
                        }

                    }
                                 

                    do_XiaDan(weituoInfo, stock, false, false,0);
                }
            }
            catch (Exception ex)
            {
                // Any exception in the order path is logged, and no order is placed past the point
                // where it was thrown.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 清空界面数据
        /// </summary>
        private void clearOrderData()
        {
            // The controls of one order panel are reset to blank text and default selections. The
            // panel is picked by the configured layout.
            try
            {
                // Dispatcher.Invoke runs the reset synchronously on the window's UI thread, so
                // this can be called from a non-UI thread and returns only after the controls are
                // updated.
                this.Dispatcher.Invoke(
             new Action(() =>
             {
                 // When the layout setting is "左右", the second panel's controls are reset,
                 // otherwise the first panel's are.
                 if (common.Utils.nvl(xiadanInfo.Normal_WeiTuo_Type) == "左右")
                 {
                     comboBox_Jiaoyisuo2.SelectedIndex = 0;
                     textBox_JiaGe2.Text = "";
                     textBox_MaiMai2.Text = "";
                     textBox_ShuLiang2.Text = "";
                     textBox_Condition_Price2.Text = "";
                     // The price type falls back to index 1, and the configured default order type
                     // text overrides it when one is set.
                     comboBox_Price_Type2.SelectedIndex = 1;
                     if (!common.Utils.isNull(xiadanInfo.Normal_DefaultOrder_Type))
                     {
                         comboBox_Price_Type2.Text = xiadanInfo.Normal_DefaultOrder_Type;
                     }
                     comboBox_Validate2.SelectedIndex = 0;
                     comboBox_KaiPing2.SelectedIndex = 0;
                 }
                 else
                 {
                     comboBox_Jiaoyisuo.SelectedIndex = 0;
                     textBox_JiaGe.Text = "";
                     textBox_MaiMai.Text = "";
                     textBox_ShuLiang.Text = "";
                     // The first panel also clears its maximum-show and minimum-quantity boxes,
                     // which the second-panel branch does not touch.
                     textBox_ShuLiang_MaxShow.Text = "";
                     textBox_ShuLiang_MinQty.Text = "";
                     textBox_Condition_Price.Text = "";
                     // This applies the same index 1 fallback, then the configured default order
                     // type, as for the second panel.
                     comboBox_Price_Type.SelectedIndex = 1;
                     if (!common.Utils.isNull(xiadanInfo.Normal_DefaultOrder_Type))
                     {
                         comboBox_Price_Type.Text = xiadanInfo.Normal_DefaultOrder_Type;
                     }
                     comboBox_Validate.SelectedIndex = 0;
                     comboBox_KaiPing.SelectedIndex = 0;
                 }
             })
            );
            }
            catch (Exception ex)
            {
                // Failures inside the dispatched reset are logged here and are not rethrown to the
                // caller.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
    }
}
