/*
 * Checks CommonClassLib's wire classes and helpers. It covers the '@'-joined forms of NetInfo and
 * MarketInfo, merging hidden prices into the depth levels, and SettleCover records read back as
 * SettleUnExpiredCover. It also covers WriteLog's level filter and day folder, IdentifyEncoding on
 * Chinese and ASCII files, and CodeTransferTemplate's option-code mapping, which is loaded through
 * a static call from a rule file. Each test makes its own objects or its own temporary folder.
 */
using System;
using System.IO;
using System.Text;
using CommonClassLib;
using CommonClassLib.ContractTransfer;
using Xunit;

namespace CybeRa.Tests
{
    public class Lib004Tests
    {
        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cybera004_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void NetInfo_CarriesMessageWithAtSigns_PlainAndCompressed()
        {
            BankInfo bank = new BankInfo { clientNo = "C1", bankId = "B1", cardNo = "6222", name = "张三" };
            // With compress "2" the name no longer appears in plain text on the wire, while ""
            // leaves it readable. Either way infoT comes back intact, its own '@' signs included,
            // inside NetInfo's '@'-joined fields.
            foreach (string compress in new[] { "", "2" })
            {
                NetInfo send = new NetInfo { code = CommandCode.SENDMSG, accountNo = "A1", clientNo = "C1", errorCode = "0", todayCanUse = "SettleCover", compress = compress, infoT = bank.MyToString() };
                string wire = send.MyToString();
                Assert.Equal(compress == "2", !wire.Contains("张三"));

                NetInfo got = new NetInfo();
                got.MyReadString(wire);
                Assert.Equal(CommandCode.SENDMSG, got.code);
                Assert.Equal("SettleCover", got.todayCanUse);
                BankInfo back = new BankInfo();
                back.MyReadString(got.infoT);
                Assert.Equal("张三", back.name);
            }
            // A string with too few fields makes MyReadString throw IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => new NetInfo().MyReadString("ORDER001@A1"));
        }

        [Fact]
        public void MarketInfo_CopiesThroughWireForm_AndReadsShortServerQuote()
        {
            MarketInfo info = new MarketInfo { exchangeCode = "CME", code = "CL2406", buyPrice = "80.1", salePrice = "80.2", saleNumber = "5", salePrice2 = "80.4", saleNumber2 = "7", type = "Z" };
            string[] fields = info.MyToString().Split('@');
            // MyToString writes 37 '@'-separated fields here, with the code second.
            Assert.Equal(37, fields.Length);
            Assert.Equal("CL2406", fields[1]);

            MarketInfo copy = new MarketInfo();
            // MyReadString2 copies every field, type included, and throws on a string with too few
            // fields.
            copy.MyReadString2(info.MyToString());
            Assert.Equal("80.4", copy.salePrice2);
            Assert.Equal("Z", copy.type);
            Assert.Throws<IndexOutOfRangeException>(() => new MarketInfo().MyReadString2("CME@CL2406"));

            MarketInfo quote = new MarketInfo();
            // MyReadString takes a short quote: the fourth field lands in buyNumber, and fields
            // not given stay empty, so type is "".
            quote.MyReadString("CME@CL2406@80.1@3");
            Assert.Equal("3", quote.buyNumber);
            Assert.Equal("", quote.type);
        }

        [Fact]
        public void MarketInfo_MergeHidePrice_InsertsOrAddsByPriceLevel()
        {
            MarketInfo info = new MarketInfo { salePrice = "10", saleNumber = "1", salePrice2 = "12", saleNumber2 = "2", salePrice3 = "13", saleNumber3 = "3",
                hideSalePrice = "11", hideSaleNumber = "4", buyPrice = "9", buyNumber = "5", hideBuyPrice = "9", hideBuyNumber = "6" };
            // The mark "*" is put before each merged hidden price and its volume.
            info.mergeHidePrice("*");
            // 隐藏卖价11在第一档和第二档之间：插入第二档，原第二、三档后移
            Assert.Equal(new[] { "10", "*11", "12", "13" }, new[] { info.salePrice, info.salePrice2, info.salePrice3, info.salePrice4 });
            Assert.Equal("*4", info.saleNumber2);
            // 隐藏买价与第一档同价：数量相加
            Assert.Equal("*9", info.buyPrice);
            // Here the two volumes, 5 and 6, add up to the marked *11.
            Assert.Equal("*11", info.buyNumber);
        }

        [Fact]
        public void SettleCover_RoundTrip_AndDirectionDisplay()
        {
            SettleCover cover = new SettleCover { FClientNo = "C1", FExchangeNo = "LME", FCodeNo = "CA3M", FCodeNm = "铜", FCommodityType = "F",
                FOpenDate = new DateTime(2024, 1, 5), FOpenNo = "1", FOpenDirect = "1", FOpenPrice = 8500.5m,
                FCoverDate = new DateTime(2024, 1, 8), FCoverNo = "2", FCoverDirect = "2", FCoverPrice = 8600m, FCoverVol = 3, FCoverProfit = -12.5m, FCurrencyNo = "USD" };
            SettleUnExpiredCover back = new SettleUnExpiredCover();
            // SettleUnExpiredCover reads SettleCover's wire form, so the two share field order.
            // The dates and decimals come back exactly, the negative profit included.
            back.MyReadString(cover.MyToString());
            Assert.Equal(new DateTime(2024, 1, 8), back.FCoverDate);
            Assert.Equal(-12.5m, back.FCoverProfit);
            // Direction "1" displays as B and "2" as S.
            Assert.Equal("B", back.FOpenDirectDisplay);
            Assert.Equal("S", back.FCoverDirectDisplay);
            Assert.Equal(16, SettleCover.MyPropToString().Split('@').Length);
        }

        [Fact]
        public void WriteLog_WritesLinesBelowConfigLevelIntoDayFolder()
        {
            string dir = TempDir();
            // With a level of 2, the SYSTEMERROR line is written and the IMPORTANT line is
            // dropped.
            WriteLog log = new WriteLog(dir + "/app.log", 2);
            log.log(LogLevel.SYSTEMERROR, "first line");
            log.log(LogLevel.IMPORTANT, "not written");
            log.close();
            // The file sits in today's yyyyMMdd folder under the folder of the path given, not at
            // that path.
            string file = Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd"), "app.log");
            // The text checked is ASCII, so reading it back with Encoding.Default finds it.
            string text = File.ReadAllText(file, Encoding.Default);
            Assert.Contains("first line", text);
            Assert.DoesNotContain("not written", text);

            // 没有文件名的日志什么都不写，也不抛异常
            new WriteLog().log(LogLevel.SYSTEMERROR, 9, "nothing");
        }

        [Fact]
        public void IdentifyEncoding_TellsGB2312FromUTF8()
        {
            string dir = TempDir();
            string text = "交易时间：上海期货交易所";
            // Code page 936 gives the GB bytes of the same Chinese text.
            Encoding gb = Encoding.GetEncoding(936);
            string gbFile = Path.Combine(dir, "gb.txt"), utfFile = Path.Combine(dir, "utf.txt"), asciiFile = Path.Combine(dir, "a.txt");
            File.WriteAllBytes(gbFile, gb.GetBytes(text));
            File.WriteAllBytes(utfFile, Encoding.UTF8.GetBytes(text));
            // ASCII-only text is named ASCII, not UTF-8 or GB2312.
            File.WriteAllText(asciiFile, "CME,CL");

            IdentifyEncoding ie = new IdentifyEncoding();
            Assert.Equal("GB2312", ie.GetEncodingName(new FileInfo(gbFile)));
            Assert.Equal("UTF-8", ie.GetEncodingName(new FileInfo(utfFile)));
            Assert.Equal("ASCII", ie.GetEncodingName(new FileInfo(asciiFile)));
            // GetEncoding turns the detected name back into an Encoding, and that Encoding decodes
            // the GB file to the original text.
            using (StreamReader sr = new StreamReader(gbFile, ie.GetEncoding(ie.GetEncodingName(new FileInfo(gbFile)))))
            {
                Assert.Equal(text, sr.ReadToEnd());
            }
            // A missing file throws FileNotFoundException rather than giving a name.
            Assert.Throws<FileNotFoundException>(() => ie.GetEncodingName(new FileInfo(Path.Combine(dir, "none.txt"))));
        }

        [Fact]
        public void CodeTransferTemplate_OptionCodeKeepsStrikeBothWays()
        {
            string file = Path.Combine(TempDir(), "CommuSvrSecurity.ini");
            // The rule line puts the system side (TST, TOP) left of ':' and the upper side (UPT,
            // UOP) right of it, as the '#' header line reads.
            File.WriteAllText(file, "# zd:upper\nTST,#TOP:UPT,UOP\n");
            Assert.True(CodeTransferTemplate.initCommuSvrSecurity(file));

            // TOP_C2406100 splits into the call mark C, month 2406 and strike 100, which come out
            // as JUN24100 C. The reverse lookup on the next line turns JUN24150 P back into
            // TOP_P2406150 with strike 150.
            Assert.Equal("JUN24100 C", CodeTransferTemplate.getUpperCodeInfoByZDCode("TOP_C2406100", "TST").upperContractDate);
            // 上手期权合约反查：月份、年份后的行权价留在本系统代码里
            Assert.Equal("TOP_P2406150", CodeTransferTemplate.getZDCodeInfoByUpperCode("JUN24150 P", "UOP", "UPT").zdCode);
        }
    }
}
