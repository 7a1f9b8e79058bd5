using System;
using System.Collections.Concurrent;
using ActivityLibraryMarket;
using ClassLibraryGlobalValue;
using CommonClassLib;
using CommonFunction;
using CybeRa.common;
using WFAClient;
using Xunit;

namespace CybeRa.Tests
{
    // Quotes board and charts through the CybeRa classes that load under Mono.
    // StockInfo, MainWindow, the chart forms and the selection windows hold WPF types and do not.
    public class AppQuotesTests
    {
        static MarketInfo Quote(string code, string oldClose)
        {
            MarketInfo m = new MarketInfo();
            m.exchangeCode = "NYMEX"; m.code = code; m.currPrice = "101.5"; m.open = "100";
            m.high = "102"; m.low = "99.5"; m.oldClose = oldClose; m.filledNum = "1200";
            m.buyPrice = "101.25"; m.buyNumber = "4"; m.buyPrice2 = "101"; m.buyNumber2 = "7";
            m.salePrice = "101.75"; m.saleNumber = "2"; m.salePrice2 = "102"; m.saleNumber2 = "9";
            // MainWindow.do_OneReceiveMarketData reads the MARKET01 infoT the same way
            MarketInfo received = new MarketInfo();
            received.MyReadString(m.MyToString());
            return received;
        }

        // The chart's history reply comes from the message server as a ZDMessage frame
        // (MainWindow.frontTelnoRioClientSocket_infoEvent); live quotes reach the chart panels
        // through the quote cache that FormFunction.readOption creates and StockInfo.SetMarketData
        // fills (both done here as they do it: Utils and StockInfo need WPF types under Mono), and
        // the tick/minute charts' five-price panel reads it back.
        [Fact]
        public void HistoryReplyAndQuoteCacheReachTheCharts()
        {
            ZDMessage reply = new ZDMessage();
            reply.msgType = "M"; reply.msgID = "17"; reply.msgTitle = "RES-E"; reply.msgDetail = "20240701,101.5,1200";
            ZDMessage got = FormFunction.ConvertNetInfoToZdMsgInfo(reply.MyToString());
            Assert.Equal(new[] { "M", "17", "RES-E", "20240701,101.5,1200" }, new[] { got.msgType, got.msgID, got.msgTitle, got.msgDetail });
            Assert.Null(FormFunction.ConvertNetInfoToZdMsgInfo(null));

            GlobalValue.gDIcMarketInfo = new ConcurrentDictionary<string, MarketInfo>();
            Assert.Null(GlobalFunction.getMarketData("CL1408"));
            MarketInfo quote = Quote("CL1408", "100.5");
            GlobalValue.gDIcMarketInfo[quote.code] = quote;
            FiveMarketData five = new FiveMarketData();
            MarketCommon.copyMarketDisplayToInfo(five, GlobalFunction.getMarketData("CL1408"));
            Assert.Equal(new[] { "101.5", "100.5", "1200", "101.25", "4", "101", "101.75", "102", "9" },
                new[] { five.lastPrice, five.lastOldClose, five.lastFilledNumber, five.lastBuyPrice, five.lastBuyNumber,
                        five.BuyPrice2, five.lastSalePrice, five.SalePrice2, five.SaleNumber2 });
        }

        // The panel's rules: no quote yet gives an empty panel; no previous close falls back to
        // the open; a better hidden bid goes first marked '*' only while hidden prices are shown,
        // and the cached quote itself is left as received.
        [Fact]
        public void FivePricePanelRules()
        {
            FiveMarketData five = new FiveMarketData();
            MarketCommon.copyMarketDisplayToInfo(five, null);
            Assert.Equal("", five.lastPrice);

            foreach (string oldClose in new[] { "", "0" })
            {
                MarketCommon.copyMarketDisplayToInfo(five, Quote("CL1408", oldClose));
                Assert.Equal("100", five.lastOldClose);
            }

            MarketInfo quote = Quote("CL1408", "100.5");
            quote.hideBuyPrice = "101.5"; quote.hideBuyNumber = "3";
            string hidden = GlobalValue.gHidenPrice;
            GlobalValue.gHidenPrice = MarketConst.SHOW_HPRICE;
            MarketCommon.copyMarketDisplayToInfo(five, quote);
            Assert.Equal(new[] { "*101.5", "*3", "101.25", "101.75" }, new[] { five.lastBuyPrice, five.lastBuyNumber, five.BuyPrice2, five.lastSalePrice });
            Assert.Equal("101.25", quote.buyPrice);
            GlobalValue.gHidenPrice = "0";
            MarketCommon.copyMarketDisplayToInfo(five, quote);
            Assert.Equal("101.25", five.lastBuyPrice);
            GlobalValue.gHidenPrice = hidden;
        }

        // Strategy rows (StockInfo and the grid do not load): StrategyCombination puts the leg prices into the formula and
        // evaluates it; the strategy order solves one leg's price back (StockInfo.calStrategy*).
        [Fact]
        public void StrategyFormulaAndLegPrice()
        {
            ZDMathExpr expr = new ZDMathExpr();
            Assert.Equal(1.5, expr.DoExpression("101.5-100"), 9);
            Assert.Equal(105, expr.DoExpression("100--5"), 9);
            Assert.Equal(2, expr.DoExpression("(101+99) / (40+60)"), 9);
            Assert.Throws<FormatException>(() => expr.DoExpression("100-p2"));
            Assert.Throws<FormatException>(() => expr.DoExpression("(1+2"));

            Assert.Equal(101.5, expr.DoExpressionSubPar("p1-100", 1.5m, "p1", 101m, 0.25m, 0.001m), 3);
            Assert.Equal(50, expr.DoExpressionSubPar("100/p2", 2m, "p2", 40m, 1m, 0.0001m), 3);
            Assert.Equal(-2, expr.DoExpressionSubPar("10+p1*2", 6m, "p1", 1m, 1m, 0.001m), 3);
            Assert.Equal(0, expr.DoExpressionSubPar("p1*0+1", 5m, "p1", 1m, 1m, 0.001m));
        }
    }
}
