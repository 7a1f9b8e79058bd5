/*
 * Writes one client's settlement statement into an Excel worksheet through ExcelFunction calls: a
 * header block in rows 1 to 15, then a run of optional sections each placed below the last, then
 * an account summary, closing banners and notices, and finally the print setup. The data come from
 * lists held on the window (cash, matches, deliveries, covers, unexpired covers, holdings, base
 * info), each filtered by clientNo, plus company fields and layout values also held on the window.
 * One integer row cursor, starting at 21, runs through every section. Each block advances it
 * before writing, and each Write helper receives it and returns the row to continue from. Sections
 * with no rows for the client are skipped entirely, so sheet length varies per client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using Microsoft.Office.Interop.Excel;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// 客户交易结算日报打印界面
    /// </summary>
    public partial class ReportDailySearch : System.Windows.Window
    {
        /// <summary>
        /// Excel格式保存客户结算日报表(平仓日报)
        /// </summary>
        /// <param name="wSheet">EXCEL对象</param>
        /// <param name="exList">交易所列表</param>
        /// <param name="clientNo">客户号</param>
        /// <param name="name">客户名称</param>
        /// <param name="dateFrom">日期从</param>
        /// <param name="dateTo">日期到</param>
        /// <param name="month">月份</param>
        /// <param name="address">地址</param>
        private void SaveClientExcelP(Worksheet wSheet,System.Collections.ObjectModel.ObservableCollection<JiaoYiSuoInfo> exList, string clientNo, string name, string dateFrom, string dateTo, string month, string address)
        {
            // Everything below runs inside one try block. A failure in any helper or Excel call
            // ends the method at that point. The cells already written stay on the sheet, and the
            // remaining sections, the end banner and the print setup are not reached.
            try
            {
                // dateTo is parsed when it holds a date; if it does not, dtBusiness keeps its
                // default value and the sheet is still written.
                DateTime dtBusiness;
                DateTime.TryParse(dateTo, out dtBusiness);

                //第7行为标题
                if (month != null && month.Trim().Length > 0)
                {
                    // The title pair in rows 7 and 8 spans A to O and depends on month alone. A
                    // month that is non-null and still has text after Trim selects the monthly
                    // titles. A month of only spaces trims to empty and gets the daily titles, the
                    // same as null.
                    ExcelFunction.SetRangeValue(wSheet, "A7", "O7", ExcelFunction.FONT_LARGE_SIZE, ExcelFunction.ALIGN_CENTER, "客户交易结算月报", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, 0, false);
                    ExcelFunction.SetRangeValue(wSheet, "A8", "O8", ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "CLIENT MONTHLY STATEMENT", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, 0, false);
                }
                else
                {
                    // Reached when month is null, empty or whitespace. The same test is repeated
                    // for the settlement-period row, so the title and the period label always
                    // agree on monthly versus daily.
                    ExcelFunction.SetRangeValue(wSheet, "A7", "O7", ExcelFunction.FONT_LARGE_SIZE, ExcelFunction.ALIGN_CENTER, "客户交易结算日报", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, 0, false);
                    ExcelFunction.SetRangeValue(wSheet, "A8", "O8", ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "CLIENT DAILY STATEMENT", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, 0, false);
                }

                //======LOGOd 公司名称(中文) 公司名称(英文) 公司地址 电话 传真==========
                string path = CommonFunction.CommonFunction.getCurrentDir() + logPath;
                // The picture is anchored at A1 and sized with logWidth and logHeight, both window
                // members. Its path is getCurrentDir() and logPath joined by plain string
                // concatenation, so any separator between them must already be part of one of the
                // two values.
                ExcelFunction.InsertPicture(wSheet, "A1", path, logWidth, logHeight);

                // Each company field below is written only when it is non-null and not blank after
                // Trim, and the trimmed text is what goes into the cell. A blank field leaves its
                // cell empty rather than showing a label with nothing after it. The English name
                // takes row 1 and the Chinese name row 2, both across L to O.
                if (companyNmEn != null && companyNmEn.Trim().Length > 0)
                {
                    ExcelFunction.SetRangeValue(wSheet, "L1", "O1", ExcelFunction.FONT_LITTLE_SIZE2, ExcelFunction.ALIGN_LEFT, companyNmEn.Trim());
                }
                if (companyNmCn != null && companyNmCn.Trim().Length > 0)
                {
                    ExcelFunction.SetRangeValue(wSheet, "L2", "O2", ExcelFunction.FONT_LITTLE_SIZE2, ExcelFunction.ALIGN_LEFT, companyNmCn.Trim());
                }
                if (companyAddress != null && companyAddress.Trim().Length > 0)
                {
                    ExcelFunction.SetRangeValue(wSheet, "L3", "O3", ExcelFunction.FONT_LITTLE_SIZE2, ExcelFunction.ALIGN_LEFT, companyAddress.Trim());
                }
                // Telephone and fax share row 4: the phone goes in L to M and the fax in N to O,
                // each behind its bilingual label, so either can appear without the other.
                if (companyTelphone != null && companyTelphone.Trim().Length > 0)
                {
                    ExcelFunction.SetRangeValue(wSheet, "L4", "M4", ExcelFunction.FONT_LITTLE_SIZE2, ExcelFunction.ALIGN_LEFT, "电话Tel：" + companyTelphone.Trim());
                }
                if (companyFax != null && companyFax.Trim().Length > 0)
                {
                    ExcelFunction.SetRangeValue(wSheet, "N4", "O4", ExcelFunction.FONT_LITTLE_SIZE2, ExcelFunction.ALIGN_LEFT, "传真Fax：" + companyFax.Trim());
                }
                // The central number in row 5 follows the same blank test. With all six company
                // fields empty, L1 to O5 stays blank and only the logo remains in the top block.
                if (companyCenterNo != null && companyCenterNo.Trim().Length > 0)
                {
                    ExcelFunction.SetRangeValue(wSheet, "L5", "O5", ExcelFunction.FONT_LITTLE_SIZE2, ExcelFunction.ALIGN_LEFT, "证监会中央编号 SFC CE No：" + companyCenterNo.Trim());
                }

                //客户号 经纪人信息 市场 日期
                ExcelFunction.SetRangeValue(wSheet, "K12", "M12", ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_RIGHT, "帐户编号 A/C No：");
                // The account number is written as given, with no blank check, so a null or empty
                // clientNo still produces the label in K12:M12 with an empty value beside it. The
                // same clientNo filters every data list below and is printed in the left footer.
                ExcelFunction.SetRangeValue(wSheet, "N12", "O12", ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, clientNo);
                // Row 13 has three outcomes. With a non-blank month, the month label and the month
                // text are written. Otherwise, when both dateFrom and dateTo are non-null, the
                // date label is written with one or two dates. If month is blank and either date
                // is null, row 13 gets neither a label nor a value.
                if (month != null && month.Trim().Length > 0)
                {
                    ExcelFunction.SetRangeValue(wSheet, "J13", "M13", ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_RIGHT, "结算月份 Settlement Month：");
                    ExcelFunction.SetRangeValue(wSheet, "N13", "O13", ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, month);
                }
                else if (dateFrom != null && dateTo != null)
                {
                    ExcelFunction.SetRangeValue(wSheet, "J13", "M13", ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_RIGHT, "结算日期 Settlement Date：");
                    // This is ordinal string equality, not a date comparison. Equal strings print
                    // once, while two strings for the same day written in different formats print
                    // as a range.
                    if (dateFrom == dateTo)
                    {
                        ExcelFunction.SetRangeValue(wSheet, "N13", "O13", ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, dateFrom);
                    }
                    else
                    {
                        // A range is shown as dateFrom, the literal text " To ", then dateTo,
                        // exactly as the caller passed them. Nothing here reorders, parses or
                        // reformats the two strings.
                        ExcelFunction.SetRangeValue(wSheet, "N13", "O13", ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, dateFrom + " To " + dateTo);
                    }
                }

                ExcelFunction.SetRangeValue(wSheet, "J14", "M14", ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_RIGHT, "制表日期 Make Date：");
                // The make date comes from the machine clock at the moment of writing, formatted
                // yyyy-MM-dd. It does not depend on dateFrom, dateTo or month, so a statement
                // produced for a past period still carries the current day.
                ExcelFunction.SetRangeValue(wSheet, "N14", "O14", ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, DateTime.Now.ToString("yyyy-MM-dd"));
                // The client name and address sit on the left, opposite the account and date
                // labels on the right. The name takes B12:E12, and the address call fills the
                // three-row block B13:E15, passing its extra flags and NONE_BACKGROUND.
                ExcelFunction.SetRangeValue(wSheet, "B12", "E12", ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, name);
                ExcelFunction.SetRangeValue(wSheet, "B13", "E15", ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, address, true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, false, ExcelFunction.NONE_BACKGROUND, true);

                //============出入金信息 按日期 币种 打印============
                int row = 21;
                // The data sections start from row 21, and each bumps row before its first write,
                // so the first section title lands on row 22. Where is deferred: it only builds a
                // filter over ClientCashList, and the Count() below walks the list to test for any
                // record of this client.
                IEnumerable<CommonClassLib.ClientCash> cashList = ClientCashList.Where(p => p.FClientNo == clientNo);
                // Count() > 0 only decides whether the money in/out section appears; the rows
                // themselves are produced by WriteMoneyInOutInfo, which is handed clientNo. A
                // client with no cash records gets no title, headers or spacer here, and row stays
                // at 21.
                if (cashList.Count() > 0)
                {
                    // Traced for a client with cash records: row goes from 21 to 22 for the
                    // Chinese title, 23 for the English title, 24 for the Chinese column headers
                    // and 25 for the English ones. WriteMoneyInOutInfo then receives 25.
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "出入金明细", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "Money In Out Details", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("B", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "日期", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", row), ExcelFunction.getCellName("E", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "币种", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", row), ExcelFunction.getCellName("H", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "方向", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    // Only the amount header is right-aligned, matching a numeric column; every
                    // other header in this row is centred.
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", row), ExcelFunction.getCellName("J", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "金额", true, ExcelFunction.FORMAT_DECIMAL, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "摘要", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("B", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Date", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", row), ExcelFunction.getCellName("E", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Currency", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", row), ExcelFunction.getCellName("H", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Direction", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", row), ExcelFunction.getCellName("J", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Amount", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Summary", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    // The helper is given the row of the English header line, and its return value
                    // becomes the new cursor. The rows used after this point therefore depend on
                    // how many cash lines it wrote. Whatever it returns, the next step moves one
                    // row further for the spacer.
                    row = WriteMoneyInOutInfo(clientNo, row, wSheet);
                    row++;

                    // Each section ends the same way: move down one row and write an empty string
                    // across A to O with zero borders and no background. This leaves a blank
                    // separator line before the next section's title, which again starts with
                    // row++.
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                }

                //============成交明细 按日期 交易所 币种 打印============
                IEnumerable<CommonClassLib.SettleMatch> matchList = this.SettleMatchList.Where(p => p.FClientNo == clientNo);
                // Delivery records are split by FIsFailed. Those equal to "A" count toward showing
                // the transaction section here, while those equal to "F" drive the option
                // expiration section further down. A record with any other value reaches neither
                // test.
                IEnumerable<CommonClassLib.SettleDelivery> deliveryList = this.SettleDeliveryList.Where(p => p.FClientNo == clientNo && p.FIsFailed == "A");
                // The transaction section appears when the client has at least one match or at
                // least one delivery marked "A". Because || short-circuits, the delivery filter is
                // enumerated only when there are no matches.
                if (matchList.Count() > 0 || deliveryList.Count() > 0)
                {
                    // This title lands one row below the cash section's spacer, or on row 22 when
                    // the client had no cash section.
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "成交明细", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "Transaction Details", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;
                    // Transaction header spans are date-time A to B, fill number C, contract D to
                    // F, open/close G, buy H, sell I, price J, premium K to L, commission M to N
                    // and currency O. Single-column headers pass false for the flag that the
                    // multi-column spans pass as true.
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("B", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "成交日期时间", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", row), ExcelFunction.getCellName("C", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "成交编码", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", row), ExcelFunction.getCellName("F", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "合约", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", row), ExcelFunction.getCellName("G", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "开/平", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", row), ExcelFunction.getCellName("H", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "买", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", row), ExcelFunction.getCellName("I", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "卖", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", row), ExcelFunction.getCellName("J", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "成交价", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", row), ExcelFunction.getCellName("L", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "权利金", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", row), ExcelFunction.getCellName("N", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "手续费", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("O", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "币种", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("B", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Date Time", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("C", row), ExcelFunction.getCellName("C", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Fill No", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("D", row), ExcelFunction.getCellName("F", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Contract", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", row), ExcelFunction.getCellName("G", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Open/Close", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", row), ExcelFunction.getCellName("H", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Buy", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", row), ExcelFunction.getCellName("I", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Sell", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", row), ExcelFunction.getCellName("J", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Price", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", row), ExcelFunction.getCellName("L", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Premium", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", row), ExcelFunction.getCellName("N", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Commission", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("O", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Currency", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);

                    // These are running totals of bought and sold volume across all exchanges in
                    // exList. volumeBuy and volumeSell serve only as out-parameter targets, so
                    // their starting zero is replaced by each call.
                    int totalBuyVolume = 0;
                    int totalSellVolume = 0;
                    int volumeBuy = 0;
                    int volumeSell = 0;
                    // Exchanges are processed in the order of exList, and each call writes that
                    // exchange's fills below the previous ones. An empty exList leaves the section
                    // with its headers and a total line of zeros.
                    foreach (JiaoYiSuoInfo e in exList)
                    {
                        // WriteFilledInfoP returns the new row cursor and reports this exchange's
                        // buy and sell volume through its out parameters, which are added straight
                        // to the totals. For example, exchanges reporting buy 3 and 5 and sell 2
                        // and 0 give totals of 8 and 2.
                        row = WriteFilledInfoP(clientNo, e, row, wSheet, out volumeBuy, out volumeSell);
                        totalBuyVolume += volumeBuy;
                        totalSellVolume += volumeSell;
                    }
                    // The grand total line sits one row below the last fill row. Its label takes F
                    // to G, and the two totals go under the buy and sell headers in H and I,
                    // formatted as numbers with LINE_SOLID_DOTTED.
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", row), ExcelFunction.getCellName("G", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "总合计 Total：");
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", row), ExcelFunction.getCellName("H", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, totalBuyVolume, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", row), ExcelFunction.getCellName("I", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, totalSellVolume, false, ExcelFunction.FORMAT_NUMBER, ExcelFunction.LINE_SOLID_DOTTED);
                    // The spacer goes on the row directly after the total line, so the next
                    // section's title starts one row below that.
                    row++;

                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                }

                //============平仓信息 按日期 交易所 币种 打印============
                IEnumerable<CommonClassLib.SettleCover> clientCoverList = this.SettleCoverList.Where(p => p.FClientNo == clientNo);
                // Closed positions come from SettleCoverList. As in the other sections, Count()
                // only decides whether the section is written; the per-exchange rows come from
                // WriteCloseInfoP.
                if (clientCoverList.Count() > 0)
                {
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "平仓明细", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "Closed Position", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;

                    // Closed-position headers use a different grid from the transaction table:
                    // date A, contract B to D, fill code E, buy F, sell G, price H to I, realised
                    // profit J to K and currency L. Columns M to O carry no header here.
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("A", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "交易日期", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", row), ExcelFunction.getCellName("D", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "合约", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", row), ExcelFunction.getCellName("E", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "成交编码", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", row), ExcelFunction.getCellName("F", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "买", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", row), ExcelFunction.getCellName("G", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "卖", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", row), ExcelFunction.getCellName("I", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "成交价", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", row), ExcelFunction.getCellName("K", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "平仓盈亏", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("L", row), ExcelFunction.getCellName("L", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "币种", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("A", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Date", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", row), ExcelFunction.getCellName("D", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Contract", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", row), ExcelFunction.getCellName("E", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Fill Code", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", row), ExcelFunction.getCellName("F", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Buy", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", row), ExcelFunction.getCellName("G", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Sell", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", row), ExcelFunction.getCellName("I", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Price", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", row), ExcelFunction.getCellName("K", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Realised P/L", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("L", row), ExcelFunction.getCellName("L", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Currency", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    foreach (JiaoYiSuoInfo e in exList)
                    {
                        // The cursor is passed through every exchange in exList. Each call
                        // receives the row left by the previous call, and its return value feeds
                        // the next, so the order of exList is the order of the printed blocks.
                        row = WriteCloseInfoP(clientNo, e, row, wSheet);
                    }
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                }

                //============未到期平仓信息 按日期 交易所 币种 打印============
                IEnumerable<CommonClassLib.SettleCover> clientUnExpiredCoverList = this.SettleUnExpiredCoverList.Where(p => p.FClientNo == clientNo);
                // Unexpired closed positions are read from the separate SettleUnExpiredCoverList,
                // filtered by the same client number. The section is skipped when that list holds
                // none for this client.
                if (clientUnExpiredCoverList.Count() > 0)
                {
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "未到期平仓明细", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "Unsettle Closed Position", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;

                    // Header spans for this table are date A, contract B to D, code E to F, buy H,
                    // sell I, price J to K, unexpired profit L to M and currency N.
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("A", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "交易日期", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", row), ExcelFunction.getCellName("D", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "合约", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", row), ExcelFunction.getCellName("F", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "成交编码", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", row), ExcelFunction.getCellName("H", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "买", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", row), ExcelFunction.getCellName("I", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "卖", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", row), ExcelFunction.getCellName("K", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "成交价", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("L", row), ExcelFunction.getCellName("M", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "未到期平仓盈亏", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("N", row), ExcelFunction.getCellName("N", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "币种", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("A", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Date", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", row), ExcelFunction.getCellName("D", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Contract", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", row), ExcelFunction.getCellName("F", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Transaction Code", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", row), ExcelFunction.getCellName("H", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Buy", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", row), ExcelFunction.getCellName("I", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Sell", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("J", row), ExcelFunction.getCellName("K", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Price", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("L", row), ExcelFunction.getCellName("M", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Unsettle P/L", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("N", row), ExcelFunction.getCellName("N", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Currency", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    // Only an exchange whose code is exactly "LME" is used here; the == comparison
                    // is ordinal and case-sensitive.
                    foreach (JiaoYiSuoInfo e in exList)
                    {
                        if (e.code == "LME")
                        {
                            // This section calls WriteCloseInfo with true rather than the
                            // WriteCloseInfoP used for the closed-position section, and passes it
                            // only the LME exchange entry.
                            row = WriteCloseInfo(clientNo, e, row, wSheet, true);
                            // The break stops at the first LME entry, so an LME entry listed twice
                            // in exList is written once. If exList has no LME entry, the title and
                            // headers are still written, and row moves straight on to the spacer.
                            break;
                        }                
                    }
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                }

                //期权过期明细
                IEnumerable<CommonClassLib.SettleDelivery> deliveryFailedList = this.SettleDeliveryList.Where(p => p.FClientNo == clientNo && p.FIsFailed == "F");
                // This section is driven by delivery records marked "F" for the client, the
                // counterpart of the "A" records that can open the transaction section.
                if (deliveryFailedList.Count() > 0)
                {
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "期权过期明细", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "Option Expiration", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("A", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "开仓日期", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", row), ExcelFunction.getCellName("D", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "合约", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", row), ExcelFunction.getCellName("E", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "买", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", row), ExcelFunction.getCellName("F", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "卖", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", row), ExcelFunction.getCellName("H", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "开仓价格", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", row), ExcelFunction.getCellName("J", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "官方结算价", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", row), ExcelFunction.getCellName("K", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "注释", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("A", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Date", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", row), ExcelFunction.getCellName("D", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Contract", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", row), ExcelFunction.getCellName("E", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Long", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", row), ExcelFunction.getCellName("F", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Short", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", row), ExcelFunction.getCellName("H", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Trading Price", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", row), ExcelFunction.getCellName("J", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Settlement Price", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", row), ExcelFunction.getCellName("K", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Note", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    // WriteDeliveryFailedP is called once for each exchange and passes the cursor
                    // along in the same way as the other per-exchange loops.
                    foreach (JiaoYiSuoInfo e in exList)
                    {
                        row = WriteDeliveryFailedP(clientNo, e, row, wSheet);
                    }
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                }


                //============持仓信息 按日期 交易所 币种 打印============
                IEnumerable<CommonClassLib.SettleTHold> clientTHoldList = this.SettleTHoldList.Where(p => p.FClientNo == clientNo);
                // One test gates two sections. When the client has any SettleTHoldList row, both
                // the detailed open-position table and the positions summary after it are written;
                // otherwise both are skipped.
                if (clientTHoldList.Count() > 0)
                {
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "持仓明细", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "Open Position", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("A", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "成交日期", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", row), ExcelFunction.getCellName("D", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "合约", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", row), ExcelFunction.getCellName("E", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "买持仓", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", row), ExcelFunction.getCellName("F", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "卖持仓", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", row), ExcelFunction.getCellName("H", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "成交价", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", row), ExcelFunction.getCellName("J", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "结算价", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", row), ExcelFunction.getCellName("L", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "浮动盈亏", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", row), ExcelFunction.getCellName("N", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "期权价值", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("O", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "币种", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("A", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Date", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", row), ExcelFunction.getCellName("D", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Contract", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("E", row), ExcelFunction.getCellName("E", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Long", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("F", row), ExcelFunction.getCellName("F", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Short", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", row), ExcelFunction.getCellName("H", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Trading Price", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("I", row), ExcelFunction.getCellName("J", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Settlement Price", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("K", row), ExcelFunction.getCellName("L", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_RIGHT, "Floating P/L", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("M", row), ExcelFunction.getCellName("N", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Option Value", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("O", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Currency", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    foreach (JiaoYiSuoInfo e in exList)
                    {
                        // WriteHoldInfoP writes the detailed holdings for one exchange per call,
                        // and its returned row becomes the start for the next exchange.
                        row = WriteHoldInfoP(clientNo, e, row, wSheet);
                    }
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);

                    //============持仓汇总信息 按日期 交易所 币种 打印============
                    row++;
                    // The summary starts just below the detail section's spacer, inside the same
                    // if-block, so it never appears for a client without holdings.
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "持仓汇总", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "Positions Summary", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                    row++;
                    // The summary header uses market A, contract B to D, long G and short H;
                    // columns E and F carry no header in this table.
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("A", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "市场", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", row), ExcelFunction.getCellName("D", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "合约", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", row), ExcelFunction.getCellName("G", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "买持仓", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", row), ExcelFunction.getCellName("H", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "卖持仓", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("A", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Exchange", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("B", row), ExcelFunction.getCellName("D", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Contract", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("G", row), ExcelFunction.getCellName("G", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Long", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("H", row), ExcelFunction.getCellName("H", row), ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_CENTER, "Short", false, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true);

                    foreach (JiaoYiSuoInfo e in exList)
                    {
                        // WriteHoldTotalInfoP produces the summary lines per exchange and passes
                        // the cursor along like WriteHoldInfoP above.
                        row = WriteHoldTotalInfoP(clientNo, e, row, wSheet);
                    }
                    row++;
                    ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                }

                //============资金信息 币种 打印============
                row++;
                // The account summary has no gating test. Whenever the method gets this far, the
                // titles and the WriteMoneyInfoP output are written, even for a client with no
                // cash, trades, covers or holdings. For such a client the titles land on rows 22
                // and 23, and WriteMoneyInfoP receives 24.
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "资金信息汇总", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                row++;
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "Account Summary", true, ExcelFunction.FORMAT_STRING, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);
                row++;

                // col is handed to WriteMoneyInfoP unchanged, together with the row; this method
                // does nothing else with it.
                int col = 70;
                // WriteMoneyInfoP receives the row after the English title and returns the cursor
                // that the remaining steps build on.
                row = WriteMoneyInfoP(clientNo, row, col, wSheet);

                // After every other section the cursor moves one row. Here it moves 18 rows past
                // the row returned by WriteMoneyInfoP before the blank spacer is written.
                row += 18;
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                // The deposit notice depends on the client's base-info record whose FCurrencyNo is
                // the literal "基币". Find takes the first record that matches both the client
                // number and that currency value.
                CommonClassLib.SettleClientBaseInfo info = SettleClientBaseInfoList.Find(q => q.FClientNo == clientNo && q.FCurrencyNo == "基币");
                if (info != null)
                {
                    // WriteAppendDepositNoticeInfo is called only when such a record exists, and
                    // its returned row becomes the cursor. Without one, the cursor stays on the
                    // spacer row.
                    row = WriteAppendDepositNoticeInfo(row, info, wSheet);
                }
                else
                {
                    System.Console.Write("");
                }


                // The closing banner begins two rows below wherever the notice ended, or two rows
                // below the spacer when there was no base-info record.
                row += 2;
                // Closing banners are the English end line and, on the next row, the Chinese one.
                // A blank line two rows lower separates them from the notices heading.
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "*** End of Report ***", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                row++;
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "*** 完 ***", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                row += 2;
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("O", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                row += 2;
                // The notices heading takes A to B two rows below that blank line.
                // WriteImportantInfo starts on the row after it and is given the client number.
                ExcelFunction.SetRangeValue(wSheet, ExcelFunction.getCellName("A", row), ExcelFunction.getCellName("B", row), ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, "重要启事", true, ExcelFunction.FORMAT_STRING, 0, 0, 0, 0, false, 0, false);
                row++;
                // The row returned here is the final cursor position and sets the bottom of the
                // print area, so anything written below it later falls outside the printed range.
                row = WriteImportantInfo(clientNo, row, wSheet);

                //设置打印属性
                wSheet.PageSetup.PrintArea = ExcelFunction.getCellName("A", 1) + ":" + ExcelFunction.getCellName("O", row);
                // The print area runs from A1 to column O on the final cursor row, built with
                // getCellName. Zoom takes size, a window member, as the Excel scaling percentage.
                wSheet.PageSetup.Zoom = size;
                // Rows 1 to 9 hold the logo, the company block and the two title rows, and they
                // repeat at the top of every printed page. The client and period block from row 12
                // prints only on the first page.
                wSheet.PageSetup.PrintTitleRows = "$1:$9";
                // These use Excel header and footer codes. &9 sets 9-point text, &P is the current
                // page and &N the page count, so the centre reads page/total. The left footer
                // carries the client number, and &d in the right footer prints the date at print
                // time.
                wSheet.PageSetup.CenterFooter = "&9&P/&N";
                wSheet.PageSetup.LeftFooter = "&9 " + clientNo;
                wSheet.PageSetup.RightFooter = "&9&d";
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the method returns normally. The
                // caller gets no signal that the sheet stopped partway through.
                logException(ex);
            }
        }
    }
}
