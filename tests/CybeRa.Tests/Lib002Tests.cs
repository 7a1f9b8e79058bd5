/*
 * Checks the GlobalValue and GlobalFunction state the chart forms read. This covers trade-time and
 * summer-time tables parsed from server reply text, trade-day start hours, the K-line cache, chart
 * colours from style.ini and the exception log level. The tests set static GlobalValue fields
 * before calling GlobalFunction, and the assembly attribute above runs them one at a time. Tests
 * that change selfSetting put it back in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ActivityLibraryComFunction;
using ClassLibraryGlobalValue;
using CommonClassLib;
using CommonFunction;
using Xunit;

// Mono crashes now and then (SIGSEGV) when the test classes start side by side and load the part
// assemblies at once: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CybeRa.Tests
{
    public class Lib002Tests
    {
        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "lib002_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // MainWindow: DST_INFO and TRADE_TIME_INFO replies fill GlobalValue; the charts read them
        // through setSingeDstInfo/setSingeTradeTime, and the trade day starts at 6 (CME summer) or 7.
        [Fact]
        public void ServerTradeTimeAndDstReachTheCharts()
        {
            // Both lists are replaced before parsing, so entries left by other tests cannot raise
            // the count checked below.
            GlobalValue.lstDstInfo = new List<DstInfo>();
            GlobalValue.lstTradeTimeInfo = new List<CommodityTradeTimeInfo>();
            // Records are ';'-separated. In the trade-time text each record holds a commodity, a
            // time read back as open, another time and a flag, and GC has two rows, flagged 1 and
            // 0.
            GlobalFunction.createAllDstInfo("2024,20240310,20241103,CME,CME;2024,20240331,20241027,LME,LME");
            GlobalFunction.createAllTradeTimeInfo("GC,0600,0500,1;GC,0700,0600,0;CA,0900,1500,0");
            Assert.Equal(3, GlobalValue.lstTradeTimeInfo.Count);

            MarketDataAnalysis analysis = new MarketDataAnalysis();
            analysis.setSingeDstInfo("CME", "GC", GlobalValue.lstDstInfo);
            analysis.setSingeTradeTime("GC", GlobalValue.lstTradeTimeInfo);
            // setSingeTradeTime keeps both GC rows. getSingleTradeTimeInfoBySW returns one row for
            // the day given: a day inside the CME summer span gets the 0600 row, and a winter day
            // gets the 0700 row.
            Assert.Equal("0600", Assert.Single(analysis.getSingleTradeTimeInfoBySW(new DateTime(2024, 7, 1))).open);
            Assert.Equal("0700", Assert.Single(analysis.getSingleTradeTimeInfoBySW(new DateTime(2024, 12, 2))).open);

            // 3月20日 CME 已是夏令时，LME 还不是：交易日按 CME
            Assert.Equal(6, GlobalFunction.getTradeTimeFrom(new DateTime(2024, 3, 20)));
            // Outside every summer span the trade day starts at 7.
            Assert.Equal(7, GlobalFunction.getTradeTimeFrom(new DateTime(2024, 12, 2)));
            // 交易日开始以前的时间属于前一交易日
            Assert.Equal(new DateTime(2024, 12, 1, 7, 0, 0), GlobalFunction.calSendMessageStartTime(MarketConst.TICK, new DateTime(2024, 12, 2, 6, 30, 0)));
            // In summer the day starts at 6, so 06:30 already belongs to the current trade day and
            // the start is 06:00 that same day. The TICK call above gets the previous day's 07:00
            // for the same clock time in winter.
            Assert.Equal(new DateTime(2024, 7, 1, 6, 0, 0), GlobalFunction.calSendMessageStartTime(MarketConst.TIME, new DateTime(2024, 7, 1, 6, 30, 0)));
        }

        // The chart forms add server bars to the cached list and then add both lists to lstAll:
        // what getKlineData handed out must not grow with them.
        [Fact]
        public void KlineCacheHandsOutCopies()
        {
            // The cache is guarded by lockCache and sized by the string gCacheSize. A size of "1"
            // means the second contract added evicts the first.
            GlobalValue.lockCache = new object();
            GlobalValue.glstKLineData = new Dictionary<string, List<MarketDataForAly>>();
            GlobalValue.gCacheSize = "1";
            KLineInfo gc = new KLineInfo { exChangeNo = "CME", commodityNo = "GC", contactNo = "2412", klineType = MarketConst.MIN01 };
            // The final false stores a new entry for the key. The true on 392 appends to the
            // stored list, which then holds two bars.
            GlobalFunction.addKlineData(gc, new List<MarketDataForAly> { new MarketDataForAly() }, false);
            // lstFile still has one bar after the append, so getKlineData must return a copy
            // rather than the stored list.
            List<MarketDataForAly> lstFile = GlobalFunction.getKlineData(gc);
            GlobalFunction.addKlineData(gc, new List<MarketDataForAly> { new MarketDataForAly() }, true);
            Assert.Single(lstFile);
            Assert.Equal(2, GlobalFunction.getKlineData(gc).Count);

            // 缓存满了(gCacheSize)，新合约挤掉最早的
            KLineInfo cl = new KLineInfo { exChangeNo = "CME", commodityNo = "CL", contactNo = "2412", klineType = MarketConst.MIN01 };
            GlobalFunction.addKlineData(cl, new List<MarketDataForAly> { new MarketDataForAly() }, false);
            Assert.Null(GlobalFunction.getKlineData(gc));
            // After removetKlineData the lookup gives null, as it does for an evicted contract.
            GlobalFunction.removetKlineData(cl);
            Assert.Null(GlobalFunction.getKlineData(cl));
        }

        [Fact]
        public void StyleIniGivesChartColours()
        {
            string dir = TempDir();
            string old = GlobalValue.selfSetting;
            try
            {
                // createSetting reads config/style.ini under selfSetting, so pointing selfSetting
                // at a temp folder keeps the test off the real settings.
                GlobalValue.selfSetting = dir;
                Directory.CreateDirectory(Path.Combine(dir, "config"));
                File.WriteAllText(Path.Combine(dir, "config", "style.ini"), "[hei]\r\nPIC_BACK_COLOR=#000000\r\nPIC_FONT_STYLE_NEW=宋体,0,9\r\n[bai]\r\nPIC_BACK_COLOR=#ffffff\r\n");
                GlobalFunction.createSetting();
                // Values are found by section (the style name) and key. A key the section lacks
                // gives an empty string.
                Assert.Equal("#000000", GlobalFunction.getDIcSettingValue("hei", "PIC_BACK_COLOR"));
                Assert.Equal("#ffffff", GlobalFunction.getDIcSettingValue("bai", "PIC_BACK_COLOR"));
                Assert.Equal("", GlobalFunction.getDIcSettingValue("bai", "UP_COLOR"));
            }
            finally
            {
                GlobalValue.selfSetting = old;
            }
        }

        // A first start (initMarketAnalyze) copies the shipped config/style.ini into a personal
        // config folder not made yet; the chart forms then find every colour of the style hei.
        [Fact]
        public void ShippedStyleGivesEveryChartColour()
        {
            string old = GlobalValue.selfSetting;
            try
            {
                GlobalValue.selfSetting = Path.Combine(Path.GetTempPath(), "lib002_" + Guid.NewGuid().ToString("N"));
                // The shipped file comes from config beside the test assembly. selfSetting is set
                // first because createSetting reads the copy from there.
                WFAClient.FormFunction.createSelfStyle(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "style.ini"), GlobalValue.selfSetting + "\\config\\style.ini");
                GlobalFunction.createSetting();
                List<string> keys = new List<string> { "PIC_FONT_COLOR", "PIC_BACK_COLOR", "XY_LINE_COLOR", "CROSS_COLOR", "XY_LINE_TIPS_COLOR", "PIC_NO_CHANGE_COLOR", "UP_COLOR", "DOWN_COLOR",
                    "MIN_LINE1_COLOR", "MIN_LINE2_COLOR", "TRADE_VOL_COLOR", "PIC_UP_COLOR", "PIC_DOWN_COLOR", "K_HIGH_LOW_PRICE_COLOR", "FIVE_PRICE_TITLE" };
                // Besides the named keys, the K-line colours numbered 1 to 10 must all be present.
                for (int i = 1; i <= 10; i++)
                {
                    keys.Add("K_LINE" + i + "_COLOR");
                }
                foreach (string key in keys)
                {
                    // ColorTranslator.FromHtml returns Color.Empty for an empty string, so a
                    // missing key fails this check. A value that is not a colour throws instead.
                    Assert.NotEqual(System.Drawing.Color.Empty, System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue("hei", key)));
                }
                // The third comma-separated field of the font setting, such as the 9 in 宋体,0,9,
                // must parse to a positive number.
                Assert.True(float.Parse(GlobalFunction.getDIcSettingValue("hei", "PIC_FONT_STYLE_NEW").Split(',')[2]) > 0);
            }
            finally
            {
                GlobalValue.selfSetting = old;
            }
        }

        [Fact]
        public void ExceptionLogWritesBelowItsLevel()
        {
            string dir = TempDir();
            GlobalValue.exceptionLog = new ErrorWriteLog(dir + "/exceptionLog.log");
            // At level 11 the exception's entry is written. After the level is set to SYSTEMERROR
            // on 461, the second exception is not.
            GlobalValue.exceptionLog.SetSelfLeve(11);
            GlobalFunction.logException(new InvalidOperationException("written"));
            GlobalValue.exceptionLog.SetSelfLeve(LogLevel.SYSTEMERROR);
            GlobalFunction.logException(new InvalidOperationException("dropped"));
            ((WriteLog)GlobalValue.exceptionLog).close();
            // The log is closed before the file is read, and the static is cleared so later calls
            // do not log into this temp folder.
            GlobalValue.exceptionLog = null;

            // The log file lands in a folder named for today (yyyyMMdd) under the folder of the
            // path given, not at that path itself.
            string text = File.ReadAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd"), "exceptionLog.log"));
            Assert.Contains("written", text);
            Assert.DoesNotContain("dropped", text);
        }
    }
}
