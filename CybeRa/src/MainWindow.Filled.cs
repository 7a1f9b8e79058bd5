/*
 * Exports the filled-trade records in ChengJiaoDetailDataList to a new Excel workbook through
 * Office interop, and sends two confirm buttons to the shared trade handler with a buy or sell
 * code. The export deletes any old file at the target path and starts a hidden Excel instance
 * through CreateExcelApp. It writes the title block and two header rows, then calls
 * WriteFilledInfoRow once per record; that call writes one row and hands back the row's buy and
 * sell quantities for the running totals. The export then writes a totals row, saves, closes the
 * workbook and quits Excel. It reads the class's currentUser, currentUserName and currentUserInner
 * fields, and the two handlers read the text boxes to pick the trade side.
 */
using ActivityLibraryComFunction;
using ClassLibraryGlobalValue;
using CommonClassLib;
using Microsoft.Office.Interop.Excel;
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using CybeRa.common;
using Constants = CybeRa.common.Constants;

namespace CybeRa {
    public partial class MainWindow {
        /// <summary>
        /// 输出成交明细列表到Excel
        /// </summary>
        private void outportFilledDetailDataList(string fileName) {
            // The outer try covers the file deletion and anything thrown from the finally below.
            // If the old file cannot be deleted, the error is only logged, Excel is never started
            // and no file is written.
            try {
                //如果文件存在，先删除
                if (File.Exists(fileName)) {
                    // The old file is removed first so that SaveAs later writes to a path that
                    // holds no file.
                    File.Delete(fileName);
                }

                //创建excel操作对象
                Microsoft.Office.Interop.Excel.Application excelApp = CreateExcelApp(false, false, false);
                // CreateExcelApp logs its own failure and returns null, so the export stops
                // silently here and the caller gets no sign of the failure.
                if (excelApp == null) return;
                // This inner try makes sure the finally block quits the Excel instance whether the
                // sheet is built and saved or an exception is thrown part way through.
                try {
                    //添加一个空白工作簿                    
                    Workbook wb = excelApp.Workbooks.Add(System.Reflection.Missing.Value);
                    //设置活动工作簿为新创建的第一个工作簿
                    Worksheet wSheet = (Worksheet)wb.Worksheets[1];
                    //设置活动工作表的名字
                    string sheetName = "成交明细_" + DateTime.Now.ToString("yyyyMMdd");
                    // The sheet name is the fixed prefix plus today's date as eight digits
                    // (yyyyMMdd).
                    wSheet.Name = sheetName;
                    // The layout starts at row 4. Rows 4 and 5 hold the Chinese and English titles
                    // and row 6 is blank. Row 7 holds the user line and row 8 the make date, with
                    // row 9 left blank. Rows 10 and 11 hold the Chinese and English column
                    // headers, so the first record lands on row 12.
                    int excelRowIndex = 4;
                    ExcelFunction.SetRangeValue(wSheet, "A" + excelRowIndex, "O" + excelRowIndex, ExcelFunction.FONT_LARGE_SIZE, ExcelFunction.ALIGN_CENTER, "客户成交明细", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    excelRowIndex++;
                    ExcelFunction.SetRangeValue(wSheet, "A" + excelRowIndex, "O" + excelRowIndex, ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "CLIENT FILLED DETAIL", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    excelRowIndex++;
                    excelRowIndex++;
                    ExcelFunction.SetRangeValue(wSheet, "K" + excelRowIndex, "M" + excelRowIndex, ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_RIGHT, "客户 User：");
                    // The user value spans N to P, which reaches one column past the table's last
                    // column, O.
                    ExcelFunction.SetRangeValue(wSheet, "N" + excelRowIndex, "P" + excelRowIndex, ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, currentUser + " " + currentUserName);
                    excelRowIndex++;
                    ExcelFunction.SetRangeValue(wSheet, "J" + excelRowIndex, "M" + excelRowIndex, ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_RIGHT, "制表日期 Make Date：");
                    ExcelFunction.SetRangeValue(wSheet, "N" + excelRowIndex, "P" + excelRowIndex, ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, DateTime.Now.ToString("yyyy-MM-dd"));
                    excelRowIndex++;
                    excelRowIndex++;
                    // Column spans are time A–B, filled number C, contract D–F, open/close G, buy
                    // H, sell I, price J, premium K–L, commission M–N and currency O.
                    // WriteFilledInfoRow writes data with the same spans, so a change to one must
                    // be made in both.
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", excelRowIndex), ExcelFunction.getCellName("B", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "成交时间", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", excelRowIndex), ExcelFunction.getCellName("C", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "成交编码", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", excelRowIndex), ExcelFunction.getCellName("F", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "合约", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", excelRowIndex), ExcelFunction.getCellName("G", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "开/平", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", excelRowIndex), ExcelFunction.getCellName("H", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "买", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", excelRowIndex), ExcelFunction.getCellName("I", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "卖", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", excelRowIndex), ExcelFunction.getCellName("J", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "成交价", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", excelRowIndex), ExcelFunction.getCellName("L", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "权利金", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", excelRowIndex), ExcelFunction.getCellName("N", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "手续费", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("O", excelRowIndex), ExcelFunction.getCellName("O", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "币种", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    excelRowIndex++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", excelRowIndex), ExcelFunction.getCellName("B", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Filled Time", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", excelRowIndex), ExcelFunction.getCellName("C", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Filled No", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", excelRowIndex), ExcelFunction.getCellName("F", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Contract", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", excelRowIndex), ExcelFunction.getCellName("G", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Open/Close", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", excelRowIndex), ExcelFunction.getCellName("H", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Buy", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", excelRowIndex), ExcelFunction.getCellName("I", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Sell", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", excelRowIndex), ExcelFunction.getCellName("J", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Price", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", excelRowIndex), ExcelFunction.getCellName("L", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Premium", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", excelRowIndex), ExcelFunction.getCellName("N", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Commission", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("O", excelRowIndex), ExcelFunction.getCellName("O", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Currency", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);

                    // Buy and sell totals are whole quantities taken from WriteFilledInfoRow's out
                    // values. Premium and commission are decimals parsed here from each record's
                    // strings.
                    int totalBuy = 0;
                    int totalSell = 0;
                    decimal totalRoyalty = 0;
                    decimal totalCommission = 0;
                    int singleBuy, singleSell;
                    foreach (ChengJiaoDetailInfo detail in ChengJiaoDetailDataList) {
                        // The row index passed in is the last row used, and the returned value is
                        // the row just written. An exception from this call goes to the inner
                        // catch, so nothing is saved, but Excel is still quit.
                        excelRowIndex = WriteFilledInfoRow(currentUserInner, detail, excelRowIndex, wSheet, out singleBuy, out singleSell);
                        totalBuy += singleBuy;
                        totalSell += singleSell;
                        // The premium and commission totals are parsed from the record fields
                        // themselves, apart from the text WriteFilledInfoRow puts in the cells.
                        totalRoyalty += Utils.PaseDecimal(detail.royalty);
                        totalCommission += Utils.PaseDecimal(detail.shouxufei);
                    }
                    // The totals go on the row straight after the last record, with no blank row
                    // between. With zero records the index is still 11, so the totals land on row
                    // 12 and show 0 buy and 0 sell.
                    excelRowIndex++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", excelRowIndex), ExcelFunction.getCellName("G", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "总合计 Total：", true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", excelRowIndex), ExcelFunction.getCellName("H", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, totalBuy, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", excelRowIndex), ExcelFunction.getCellName("I", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, totalSell, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED);
                    // The premium total is written only when it is non-zero, so K–L stays empty
                    // for a zero sum. The commission total below is always written, even when it
                    // is 0.
                    if (totalRoyalty != 0)
                        ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", excelRowIndex), ExcelFunction.getCellName("L", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, totalRoyalty, true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_SOLID_DOTTED);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", excelRowIndex), ExcelFunction.getCellName("N", excelRowIndex), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, totalCommission, true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_SOLID_DOTTED);

                    excelRowIndex++;
                    // A closing row across A–O is written with empty text after the totals row.
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", excelRowIndex), ExcelFunction.getCellName("O", excelRowIndex), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "", true, ExcelFunction.FORMAT_STRING);

                    //文件覆盖方式保存
                    wb.SaveAs(fileName, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);

                    // Close is given true for saving changes and the same file name, so the
                    // workbook is closed to the path it was just saved to.
                    if (wb != null)
                        wb.Close(true, fileName, false);

                    //重置变量，便于GC回收
                    wb = null;

                } catch (Exception ex) {
                    // The error is logged and not rethrown, so the caller cannot tell a failed
                    // export from a successful one.
                    logException(ex);
                } finally {
                    // The generation of the Excel object is read before the reference is cleared
                    // below. GC.Collect then collects up to that generation after Excel is told to
                    // quit.
                    int generation = 0;
                    generation = GC.GetGeneration(excelApp);
                    //关闭Excel s
                    if (excelApp != null) {
                        // With alerts turned off by CreateExcelApp, Quit does not stop to prompt
                        // the user, even if the workbook was never saved.
                        excelApp.Quit();
                        excelApp = null;
                    }
                    //量迫使对象进入第1代和第2代，以便回收
                    GC.Collect(generation);
                }
            } catch (Exception ex) {
                // This catch also receives any exception thrown by Quit or GC.Collect in the
                // finally block above.
                logException(ex);
            }
        }

        private int WriteFilledInfoRow(string clientNo, ChengJiaoDetailInfo detailInfo, int currectRow, Worksheet wSheet, out int totalBuy, out int totalSell) {
            try {
                // The out values are set before any cell is written. A failure inside the try
                // leaves the method by throwing, so the caller never reads half-set totals.
                totalBuy = 0;
                totalSell = 0;
                // The row is advanced first, which is why the caller passes the last row already
                // used and not the next free one.
                currectRow++;
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", currectRow), ExcelFunction.getCellName("B", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, detailInfo.time, true);
                // The filled-number cell gets whatever GetMatchNo builds from the filled number
                // and the exchange code, not the raw filledNo.
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", currectRow), ExcelFunction.getCellName("C", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, ExcelFunction.GetMatchNo(detailInfo.filledNo, detailInfo.jiaoyisuo_code), false);
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", currectRow), ExcelFunction.getCellName("F", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, detailInfo.name + " " + detailInfo.code, true);
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", currectRow), ExcelFunction.getCellName("G", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, detailInfo.addReduce, false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                // The buy quantity goes in column H and the sell quantity in column I. Only the
                // matching side's column and total are filled for each record.
                if (detailInfo.buySale == Constants.TRADE_BUYSALE_BUY) {
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", currectRow), ExcelFunction.getCellName("H", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, detailInfo.okNumber, false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    totalBuy += Utils.PaseInt(detailInfo.okNumber);
                }
                if (detailInfo.buySale == Constants.TRADE_BUYSALE_SALE) {
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", currectRow), ExcelFunction.getCellName("I", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, detailInfo.okNumber, false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    totalSell += Utils.PaseInt(detailInfo.okNumber);
                }
                // Price, premium and commission are written as the strings held in the record, all
                // in string format, so the cells keep the received text.
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", currectRow), ExcelFunction.getCellName("J", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, detailInfo.okAdvPrice, false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", currectRow), ExcelFunction.getCellName("L", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, detailInfo.royalty, true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", currectRow), ExcelFunction.getCellName("N", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, detailInfo.shouxufei, true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("O", currectRow), ExcelFunction.getCellName("O", currectRow), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, detailInfo.currencyNo, false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);

                return currectRow;

            } catch (ZDException ex) {
                // A ZDException is passed up without wrapping.
                throw ex;
            } catch (Exception ex) {
                // Any other exception is wrapped in a ZDException, so the caller sees one
                // exception type.
                throw new ZDException(ex);
            }
        }

        /// <summary>
        /// 创建Excel应用对象
        /// </summary>
        public Microsoft.Office.Interop.Excel.Application CreateExcelApp(bool isVisible, bool isDisplayAlerts, bool isAlertBeforeOverwriting) {
            // Starts a new Excel COM instance and applies the three display flags. On any failure
            // it logs the error and returns null, so callers must check for null. Callers also own
            // the returned instance and must Quit it.
            try {
                //创建excel操作对象
                Microsoft.Office.Interop.Excel.Application excelApp = new Microsoft.Office.Interop.Excel.Application();
                // The export passes false for all three flags, so Excel runs hidden, shows no
                // dialogs and does not ask before overwriting.
                excelApp.Visible = isVisible;
                //是否要显示工作簿添加时的提示框            
                excelApp.DisplayAlerts = isDisplayAlerts;
                //在写入已有工作簿时，由Excel内部询问使用者
                excelApp.AlertBeforeOverwriting = isAlertBeforeOverwriting;
                return excelApp;
            } catch (Exception e) {
                logException(e);
                return null;
            }
        }

        /// <summary>
        /// If textBox_MaiMai holds exactly the buy code, the trade is sent as a buy. Any other
        /// text, including empty text, is sent as a sell.
        /// </summary>
        private void Button_JiaoYi_Confirm_Click(object sender, RoutedEventArgs e) {
            try {
                if (textBox_MaiMai.Text == Constants.TRADE_BUYSALE_BUY) {
                    // The return stops the sell call below from also running after a buy.
                    Button_JiaoYi_Click(sender, e, Constants.TRADE_BUYSALE_BUY);
                    return;
                }
                Button_JiaoYi_Click(sender, e, Constants.TRADE_BUYSALE_SALE);
            } catch (Exception ex) {
                logException(ex);
            }
        }

        /// <summary>
        /// Works the same way as the first confirm button but reads textBox_MaiMai2. Both handlers
        /// pass sender and e on unchanged to the same Button_JiaoYi_Click.
        /// </summary>
        private void Button_JiaoYi_Confirm2_Click(object sender, RoutedEventArgs e) {
            try {
                if (textBox_MaiMai2.Text == Constants.TRADE_BUYSALE_BUY) {
                    Button_JiaoYi_Click(sender, e, Constants.TRADE_BUYSALE_BUY);
                    return;
                }
                // Any text other than the exact buy code, including empty text, leads to a sell.
                Button_JiaoYi_Click(sender, e, Constants.TRADE_BUYSALE_SALE);
            } catch (Exception ex) {
                logException(ex);
            }
        }
    }
}
