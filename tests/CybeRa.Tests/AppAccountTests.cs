using System.Collections.Generic;
using CommonClassLib;
using CybeRa.common;
using Xunit;
using CF = CommonFunction.CommonFunction;

namespace CybeRa.Tests
{
    // The account views, searches, reports and MoneyApply are WPF windows and MainWindow handlers,
    // and Utils' type initializer reads Constants (WPF brushes): none of them loads under Mono.
    // The fills export and the daily report write fill numbers through ExcelFunction, which does.
    public class AppAccountTests
    {
        // Fills export: the FILLEDSEARCH answer is parsed into fills, and the export
        // writes each fill number through ExcelFunction.GetMatchNo with its exchange.
        [Fact]
        public void FilledAnswer_ExportsFillNumbersPerExchange()
        {
            FilledResponseInfo nybot = new FilledResponseInfo { filledNo = "NYBOT 2012121200000100000123456", exchangeCode = "NYBOT", code = "CT1203", filledNumber = "2" };
            FilledResponseInfo lme = new FilledResponseInfo { filledNo = "LME201202160000012345", exchangeCode = "LME", code = "CA3M", filledNumber = "1" };
            List<FilledResponseInfo> fills = CF.ObjectListFromString<FilledResponseInfo>(FilledResponseInfo.MyPropToString(), nybot.MyToString() + "@" + lme.MyToString());

            Assert.Equal(2, fills.Count);
            Assert.Equal("20121212000001000001", ExcelFunction.GetMatchNo(fills[0].filledNo, fills[0].exchangeCode));
            Assert.Equal("6000001234", ExcelFunction.GetMatchNo(fills[1].filledNo, fills[1].exchangeCode));
        }
    }
}
