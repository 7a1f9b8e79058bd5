/*
 * Checks three CommonFunction helpers. First, splitting one '@'-joined string into BankInfo
 * records. Second, writing and reading ini values. Third, building minute bars from history
 * messages, grouping them into three-minute bars and updating the last bar with a live trade. The
 * ini test writes a temporary file and deletes it in finally, then reads the deleted path once
 * more.
 */
using System.Collections.Generic;
using System.IO;
using CommonClassLib;
using CommonFunction;
using Xunit;
using CF = CommonFunction.CommonFunction;

namespace CybeRa.Tests
{
    public class CommonFunctionTests
    {
        [Fact]
        public void ObjectListFromString_SplitsRecordsByHeaderFieldCount()
        {
            // The header from MyPropToString sets the record width at four fields. So eight values
            // give two records, and the empty value between two '@' signs becomes an empty cardNo
            // rather than shifting the later fields.
            List<BankInfo> list = CF.ObjectListFromString<BankInfo>(BankInfo.MyPropToString(), "c1@b1@n1@张三@c2@b2@@李四");
            Assert.Equal(2, list.Count);
            Assert.Equal("张三", list[0].name);
            Assert.Equal("c2", list[1].clientNo);
            Assert.Equal("", list[1].cardNo);
            Assert.Empty(CF.ObjectListFromString<BankInfo>(BankInfo.MyPropToString(), ""));
        }

        [Fact]
        public void Ini_WriteThenRead_RoundTrips()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            try
            {
                // Section and key lookups ignore case. The lower-case write on 222 replaces this
                // value instead of adding a key, so the file ends with two one-key sections, four
                // lines in all.
                CF.IniWriteValue("SELF_OPTION", "ANY_DAYS", "5", file);
                CF.IniWriteValue("OPTION", "ANY_DAYS", "7", file);
                CF.IniWriteValue("self_option", "any_days", "6", file);
                Assert.Equal("6", CF.IniReadValue("SELF_OPTION", "ANY_DAYS", file));
                Assert.Equal("7", CF.IniReadValue("OPTION", "ANY_DAYS", file));
                Assert.Equal("", CF.IniReadValue("OPTION", "LOG_DAYS", file));
                Assert.Equal(4, File.ReadAllLines(file).Length);
            }
            finally
            {
                File.Delete(file);
            }
            // Once the file is deleted, reading gives an empty string rather than throwing, the
            // same as for a missing key.
            Assert.Equal("", CF.IniReadValue("OPTION", "ANY_DAYS", file));
        }

        [Fact]
        public void MarketDataAnalysis_BuildsMinuteBarsIntoThreeMinuteBars()
        {
            MarketDataAnalysis analysis = new MarketDataAnalysis();
            // Each message holds ';'-separated trades of time,open,high,low,close,volume and one
            // more field. The four trades fall in three distinct minutes (09:00 twice, then 09:02
            // and 09:03), hence three minute bars.
            List<MarketDataForAly> bars = analysis.convertMarketDataFromMessage(new List<string> {
                "2024-01-02 09:00:10,10,12,9,11,5,100;2024-01-02 09:00:40,11,13,11,12,1,101",
                "2024-01-02 09:02:00,12,12,8,9,2,102;2024-01-02 09:03:00,9,9,9,9,4,103" }, MarketConst.MIN03);
            Assert.Equal(3, bars.Count);

            List<MarketDataForAly> lst = new List<MarketDataForAly>();
            // Three-minute buckets start at 09:00 and 09:03. The 09:00 and 09:02 bars merge into
            // open 10, high 13, low 8, close 9 and volume 5+1+2=8, and 09:03 starts the second
            // bar.
            analysis.getDataFromMessage(ref lst, bars, MarketConst.MIN03);
            Assert.Equal(2, lst.Count);
            Assert.Equal(new float[] { 10, 13, 8, 9, 8 }, new[] { lst[0].open, lst[0].high, lst[0].low, lst[0].close, lst[0].tradeVol });

            MarketInfo trade = new MarketInfo { time = "2024-01-02 09:04:30", currPrice = "14", currNumber = "3", holdNum = "104" };
            // A trade at 09:04:30 still falls in the 09:03 bucket, so the last bar is updated in
            // place rather than a bar being appended: high and close become 14, low stays 9, and
            // volume is 4+3=7.
            analysis.getDataFromMarket(ref lst, trade, MarketConst.MIN03);
            Assert.Equal(2, lst.Count);
            Assert.Equal(new float[] { 14, 9, 14, 7 }, new[] { lst[1].high, lst[1].low, lst[1].close, lst[1].tradeVol });
        }
    }
}
