/*
 * Writes one client's per-currency money summary into an Excel settlement worksheet. It filters
 * the shared SettleClientBaseInfoList by client number, orders the matches by currency code, and
 * skips any currency whose FBalance is exactly zero. Written currencies sit side by side, two
 * columns each and five to a block. Each block starts with an 18-row label column, Chinese in A:B
 * and English in C:E, and the next block begins 19 rows lower. The method returns the top row of
 * the last block it wrote, and any failure leaves it as a ZDException.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using CommonClassLib;
using ActivityLibraryComFunction;
using ClassLibrarySocket;

using CybeRa.common;


using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Threading;

namespace CybeRa
{
    /// <summary>
    /// 获取客户每日结算单查询界面
    /// </summary>
    public partial class ReportDailySearch : Window
    {
        /// <summary>
        /// Writes the money blocks for clientNo, starting at row currectRow. currentCol is a
        /// character code for the first value column (70 gives F), and every value column is made
        /// by casting it, or it plus one, to char, so each column name is one character. It returns
        /// the top row of the last block written, or currectRow unchanged when nothing is written.
        /// Example: six non-zero currencies starting at row 30 give blocks at rows 30 and 49 and a
        /// return value of 49.
        /// </summary>
        private int WriteMoneyInfoP(string clientNo, int currectRow, int currentCol, Excel.Worksheet wSheet)
        {
            // Any exception from the query or from the cell writes below is handled by the two
            // catch clauses at the end of the method.
            try
            {
                // Matches records by exact FClientNo equality against the shared list. The query
                // is deferred, so Count and the loop below each evaluate it again over the list as
                // it is at that moment.
                var clientMoneyInfos = from p in SettleClientBaseInfoList
                                       where p.FClientNo == clientNo
                                       select p;

                // The count only decides whether the block-writing branch runs at all. The loop
                // still filters out zero balances itself, so a positive count can still write
                // nothing and return the passed row.
                var countCientMoneyInfo = clientMoneyInfos.Count<SettleClientBaseInfo>();

                // Keeps the first value column so that every new block restarts its currency
                // columns at the same place as the first block.
                var copyCol = currentCol;

                // When the client has no records, no labels or values are written and currectRow
                // comes back exactly as passed.
                if (countCientMoneyInfo > 0)
                {
                    // Sorting by FCurrencyNo fixes the left-to-right order of currencies and
                    // decides which five currencies share a block.
                    clientMoneyInfos = clientMoneyInfos.OrderBy(p => p.FCurrencyNo);

                    //写入客户资金信息头
                    int j = 1;
                    // j counts only the currencies actually written and starts at 1. Skipped
                    // zero-balance records therefore leave no empty column pair and do not push
                    // later currencies into a new block.
                    foreach (var item in clientMoneyInfos)
                    {
                        // A record whose FBalance is exactly 0m is skipped before j changes.
                        // Because of this check, every FBalance that reaches the rows below,
                        // including the ratio, is non-zero.
                        var moneyInfo = item;
                        //如果权益值为0则不写入excel表
                        if (moneyInfo.FBalance == 0m)
                            continue;
                        // True for j = 1, 6, 11 and so on. The first currency of each group of
                        // five opens a new block with its own label column before its values are
                        // written.
                        if (j % 5 == 1)
                        {
                            // Not taken for the first block, which stays at the passed row. From j
                            // = 6 on, the row moves 19 down: 18 rows (offsets 0 to 17) of the
                            // previous block plus one empty row. A first block at row 30 is
                            // followed by blocks at 49, 68 and so on.
                            if ((j / 5) >= 1)
                            {
                                currectRow += 19;
                            }
                            // Chinese row labels go into columns A to B at offsets 0 to 17 from
                            // the block's top row. Each offset lines up with the value written at
                            // the same offset for every currency further down.
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow),
                                                        ExcelFunction.getCellName("B", currectRow),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "币种",
                                                        true);
                            // Offset 1 labels the exchange-rate row, the only value row written
                            // with the rate format instead of the money format.
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 1),
                                                        ExcelFunction.getCellName("B", currectRow + 1),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "汇率",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 2),
                                                        ExcelFunction.getCellName("B", currectRow + 2),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "承上结存",
                                                        true);
                            // Offset 3 labels the row whose value is FIn minus FOut, so one signed
                            // figure stands for both deposits and withdrawals.
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 3),
                                                        ExcelFunction.getCellName("B", currectRow + 3),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "存款/提款",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 4),
                                                        ExcelFunction.getCellName("B", currectRow + 4),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "权利金",
                                                        true);
                            // Offset 5 labels the fee row, filled from FClientFee.
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 5),
                                                        ExcelFunction.getCellName("B", currectRow + 5),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "手续费",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 6),
                                                        ExcelFunction.getCellName("B", currectRow + 6),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "平仓盈亏",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 7),
                                                        ExcelFunction.getCellName("B", currectRow + 7),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "交割盈亏",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 8),
                                                        ExcelFunction.getCellName("B", currectRow + 8),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "资金调整",
                                                        true);
                            // Offset 9 labels the row filled from FMoney. It sits below the
                            // movement rows at offsets 3 to 8.
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 9),
                                                        ExcelFunction.getCellName("B", currectRow + 9),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "当日结存",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 10),
                                                        ExcelFunction.getCellName("B", currectRow + 10),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "持仓盈亏",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 11),
                                                        ExcelFunction.getCellName("B", currectRow + 11),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "未到期平仓盈亏",
                                                        true);
                            // Offset 12 labels the FBalance row, the same field that decides
                            // whether a currency is written at all.
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 12),
                                                        ExcelFunction.getCellName("B", currectRow + 12),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "当日权益",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 13),
                                                        ExcelFunction.getCellName("B", currectRow + 13),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "客户基本保证金",
                                                        true);
                            // Offsets 13 and 14 label FClientDeposit and FKeepClientDeposit.
                            // FClientDeposit is also the numerator of the ratio at offset 16.
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 14),
                                                        ExcelFunction.getCellName("B", currectRow + 14),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "客户维持保证金",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 15),
                                                        ExcelFunction.getCellName("B", currectRow + 15),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "保证金剩余/(不足)",
                                                        true);
                            // Offset 16 labels the only row whose value is computed here rather
                            // than copied from a record field.
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 16),
                                                        ExcelFunction.getCellName("B", currectRow + 16),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "风险",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("A", currectRow + 17),
                                                        ExcelFunction.getCellName("B", currectRow + 17),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "期权价值",
                                                        true);

                            // English labels repeat the same 18 offsets in columns C to E. A value
                            // column anywhere in A to E would overwrite these labels, so value
                            // columns need to start to the right of E.
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow),
                                                        ExcelFunction.getCellName("E", currectRow),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Currency",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 1),
                                                        ExcelFunction.getCellName("E", currectRow + 1),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Ref Exch Rate",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 2),
                                                        ExcelFunction.getCellName("E", currectRow + 2),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Opening Balance",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 3),
                                                        ExcelFunction.getCellName("E", currectRow + 3),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Deposit/Withdrawal",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 4),
                                                        ExcelFunction.getCellName("E", currectRow + 4),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Premium",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 5),
                                                        ExcelFunction.getCellName("E", currectRow + 5),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Total Commission",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 6),
                                                        ExcelFunction.getCellName("E", currectRow + 6),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Realised P/L",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 7),
                                                        ExcelFunction.getCellName("E", currectRow + 7),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Delivery P/L",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 8),
                                                        ExcelFunction.getCellName("E", currectRow + 8),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Fund Adjustment",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 9),
                                                        ExcelFunction.getCellName("E", currectRow + 9),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Closing Balance",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 10),
                                                        ExcelFunction.getCellName("E", currectRow + 10),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Floating P/L",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 11),
                                                        ExcelFunction.getCellName("E", currectRow + 11),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Unsettle P/L",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 12),
                                                        ExcelFunction.getCellName("E", currectRow + 12),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Equity",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 13),
                                                        ExcelFunction.getCellName("E", currectRow + 13),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Initial Margin",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                    ExcelFunction.getCellName("C", currectRow + 14),
                                    ExcelFunction.getCellName("E", currectRow + 14),
                                    ExcelFunction.FONT_LITTLE_SIZE,
                                    ExcelFunction.ALIGN_LEFT,
                                    "Maintenance Margin",
                                    true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 15),
                                                        ExcelFunction.getCellName("E", currectRow + 15),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Margin Excess/(Call)",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 16),
                                                        ExcelFunction.getCellName("E", currectRow + 16),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Value-at-Risk",
                                                        true);
                            ExcelFunction.SetRangeValue(wSheet,
                                                        ExcelFunction.getCellName("C", currectRow + 17),
                                                        ExcelFunction.getCellName("E", currectRow + 17),
                                                        ExcelFunction.FONT_LITTLE_SIZE,
                                                        ExcelFunction.ALIGN_LEFT,
                                                        "Option Value",
                                                        true);
                            // Resets the value column for the new block. On the first block
                            // currentCol already equals copyCol, but after five currencies it has
                            // moved ten columns right and must come back.
                            currentCol = copyCol;
                        }



                        // The currency heading at offset 0 covers currentCol and the next column.
                        // A record whose code equals "基币" is shown as code(name), and any other as
                        // the code, a space and the name. With currentCol 70 this writes the range
                        // F to G.
                        ExcelFunction.SetRangeValue(wSheet,
                                                ExcelFunction.getCellName(((char)currentCol).ToString(),              currectRow),
                                                ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(),    currectRow),
                                                ExcelFunction.FONT_LITTLE_SIZE,
                                                ExcelFunction.ALIGN_RIGHT,
                                                moneyInfo.FCurrencyNo != "基币"
                                                    ? moneyInfo.FCurrencyNo + " " + moneyInfo.CurrencyName
                                                    : moneyInfo.FCurrencyNo + "(" + moneyInfo.CurrencyName + ")" ,
                                                true,
                                                ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, true, 0, false);
                        // Offset 1 writes FExchangeRate with the rate format. All later value rows
                        // reuse the same two-column range at increasing offsets.
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 1),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(),    currectRow + 1),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FExchangeRate,
                                               true,
                                               ExcelFunction.FORMAT_RATE, 0, 0, 0, 0, false, 0, false);
                        // Offset 2 writes FyMoney as stored, with the money format.
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 2),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(),    currectRow + 2),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FyMoney,
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        // Writes the net movement. FIn 1000 with FOut 300 gives 700, and a day
                        // with more withdrawals than deposits gives a negative figure.
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 3),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(),    currectRow + 3),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               (moneyInfo.FIn - moneyInfo.FOut),
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        // Offsets 4 to 8 each copy one stored field (FPremium, FClientFee,
                        // FCoverProfit, FDelivProfit, FAdjust) with the money format and no
                        // arithmetic.
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 4),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(),    currectRow + 4),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FPremium,
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 5),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(),    currectRow + 5),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FClientFee,
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 6),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(),    currectRow + 6),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FCoverProfit,
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 7),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(),    currectRow + 7),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FDelivProfit,
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 8),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(),    currectRow + 8),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FAdjust,
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        // Offset 9 writes FMoney as stored. Nothing here checks that it agrees
                        // with the opening balance plus the movements above it.
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 9),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(), currectRow + 9),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FMoney,
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        // Offsets 10 and 11 write FHoldProfit and FUnExpiredProfit as stored.
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 10),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(), currectRow + 10),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FHoldProfit,
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 11),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(), currectRow + 11),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FUnExpiredProfit,
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        // FBalance here is never zero, because zero-balance records were skipped
                        // before any row of the currency was written.
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 12),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(), currectRow + 12),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FBalance,
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        // FClientDeposit is written as stored and is also the test value and
                        // numerator of the ratio two rows below.
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 13),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(), currectRow + 13),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FClientDeposit,
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        ExcelFunction.SetRangeValue(wSheet,
                                                ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 14),
                                                ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(), currectRow + 14),
                                                ExcelFunction.FONT_LITTLE_SIZE,
                                                ExcelFunction.ALIGN_RIGHT,
                                                moneyInfo.FKeepClientDeposit,
                                                true,
                                                ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        // Offset 15 writes FAvailable as stored, so a shortfall shows only if the
                        // record already holds a negative value.
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 15),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(), currectRow + 15),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FAvailable,
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);
                        // The value is chosen in this order: 0 when FClientDeposit is zero; 9.9999
                        // when FBalance is at or below zero, which here means negative because
                        // zero was skipped; otherwise FClientDeposit divided by FBalance. The
                        // middle case also keeps the division away from a non-positive balance.
                        // Example: deposit 5000 and balance 20000 give 0.25, written with the
                        // percent format.
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 16),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(), currectRow + 16),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.FORMAT_STRING,
                                               moneyInfo.FClientDeposit == decimal.Zero
                                                        ? 0
                                                        : moneyInfo.FBalance <= 0
                                                            ? 9.9999M
                                                            : moneyInfo.FClientDeposit / moneyInfo.FBalance,
                                               true,
                                               ExcelFunction.FORMAT_PERCENT, 0, 0, 0, 0, false, 0, false);
                        ExcelFunction.SetRangeValue(wSheet,
                                               ExcelFunction.getCellName(((char)currentCol).ToString(),    currectRow + 17),
                                               ExcelFunction.getCellName(((char)(currentCol + 1)).ToString(), currectRow + 17),
                                               ExcelFunction.FONT_LITTLE_SIZE,
                                               ExcelFunction.ALIGN_RIGHT,
                                               moneyInfo.FDelivProfit,
                                               true,
                                               ExcelFunction.FORMAT_MONEY, 0, 0, 0, 0, false, 0, false);

                        // Each currency takes two columns, so one block spans ten columns from
                        // copyCol. A start of 70 gives F, H, J, L and N as the first column of
                        // each pair.
                        currentCol = currentCol + 2;
                        // j advances only after a currency is fully written. This is why the block
                        // boundary falls after every fifth written currency, not every fifth
                        // record.
                        j += 1;
                    }
                }
                // currectRow has only moved by whole block shifts, so it is the top row of the
                // last block, not the row after its 18 rows. The caller has to add the block
                // height itself to write below it.
                return currectRow;

            }
            catch (CommonClassLib.ZDException ex)
            {
                // A ZDException is passed on to the caller without being wrapped a second time.
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other exception is wrapped in a ZDException, so callers of this method only
                // see that one exception type.
                throw new CommonClassLib.ZDException(ex);
            }
        }
    }
}
