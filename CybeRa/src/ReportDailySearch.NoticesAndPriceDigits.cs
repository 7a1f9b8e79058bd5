/*
 * Writes notice and disclaimer text into an Excel worksheet as part of building a daily client
 * statement, and supplies tick-size and decimal-digit lookups from the main window's contract
 * data. Each writer takes the row last used, increments it before every line it writes, and
 * returns the last row it filled. The caller can therefore pass one method's result straight into
 * the next. Every written line spans columns A through O of its own row. The writers that catch
 * exceptions let ZDException pass through and wrap any other exception in a new ZDException, so
 * callers only need to handle that one type.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonClassLib;
using CybeRa.common;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Office.Interop.Excel;

namespace CybeRa
{
    /// <summary>
    /// ReportDailySearch.xaml 的交互逻辑
    /// </summary>
    public partial class ReportDailySearch : System.Windows.Window
    {

        private int WriteContractInfo(string clientNo, int currectRow, string exChangeNo, Worksheet wSheet)
        {
            try
            {
                return currectRow;
            }
            catch (ZDException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new ZDException(ex);
            }

        }

        /// <summary>
        /// Picks at most one notice from the balance and two deposit thresholds. The
        /// compulsory-close test runs first, so a balance under both thresholds gets only the
        /// compulsory-close notice and never the margin-call one. If the balance is not below
        /// either threshold, nothing is written and currectRow comes back unchanged. Example:
        /// starting at row 10 with FBalance 800 and FKeepClientDeposit 1000, rows 11 to 16 are
        /// written and 16 is returned.
        /// </summary>
        private int WriteAppendDepositNoticeInfo(int currectRow, SettleClientBaseInfo sc, Worksheet wSheet)
        {
            try
            {
                // Compulsory-close branch: two centred title rows on the title background
                // (Chinese, then English), followed by one Chinese line and three English lines,
                // six rows in all.
                if (sc.FBalance < sc.FKeepClientDeposit)
                {
                    // Each line pre-increments the row, so the first line lands one row below the
                    // row passed in and the returned value is the last row filled.
                    currectRow++;
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "强制平仓通知", true, ExcelFunction.FORMAT_STRING,
                        ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);

                    currectRow++;
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "Compulsory Close Advice", true, ExcelFunction.FORMAT_STRING,
                        ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);

                    currectRow++;
                    // Body lines are left-aligned and drop the border and background arguments
                    // that the title rows pass.
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, "结算后阁下之期货账户权益已低于公司维持保证金要求，请即刻减仓，否则我司将有权执行强平而无需再另行通知。", true, ExcelFunction.FORMAT_STRING);

                    currectRow++;
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, "The equity after settlement with your futures account is below the company’s maintenance margin requirements.", true, ExcelFunction.FORMAT_STRING);

                    currectRow++;
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, "Please immediately liquidate your positions,", true, ExcelFunction.FORMAT_STRING);

                    currectRow++;
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, "otherwise the company will be entitled to liquidate your positions without further notice.", true, ExcelFunction.FORMAT_STRING);
                }
                else if (sc.FBalance < sc.FClientDeposit)
                {
                    // Two centred title rows with the title background, Chinese first and English
                    // second, matching the layout of the compulsory-close branch.
                    currectRow++;
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "追收保证金通知", true, ExcelFunction.FORMAT_STRING,
                        ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);

                    currectRow++;
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_CENTER, "Margin Call Advice", true, ExcelFunction.FORMAT_STRING,
                        ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, ExcelFunction.LINE_NONE, true, ExcelFunction.TITLE_BACKGROUND);

                    currectRow++;
                    // Two Chinese body lines come first, then four English lines. The English text
                    // is split over several rows because each row holds one line of text.
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, "阁下之期货账户权益已低于公司基本保证金要求，请尽快安排入金或减仓。", true, ExcelFunction.FORMAT_STRING);

                    currectRow++;
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, "若行情持续不利，阁下之期货账户权益低于公司维持保证金要求，我司将有权执行强平而无需再另行通知。", true, ExcelFunction.FORMAT_STRING);

                    currectRow++;
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, "The equity after settlement with your futures account is below the company’s initial margin requirements.", true, ExcelFunction.FORMAT_STRING);

                    currectRow++;
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, "Please make deposit or liquidate your positions as soon as possible.", true, ExcelFunction.FORMAT_STRING);

                    currectRow++;
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, "If the market continues developing adversely, the company will be entitled to liquidate your positions", true, ExcelFunction.FORMAT_STRING);

                    currectRow++;
                    ExcelFunction.SetRangeValue(wSheet,
                        ExcelFunction.getCellName("A", currectRow),
                        ExcelFunction.getCellName("O", currectRow),
                        ExcelFunction.FONT_NORMAL_SIZE, ExcelFunction.ALIGN_LEFT, "without further notice when the equity is below the company’s maintenance margin requirements.", true, ExcelFunction.FORMAT_STRING);

                }
                // Returns the last row written, or the input row when neither threshold was
                // crossed.
                return currectRow;
            }
            catch (ZDException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new ZDException(ex);
            }
        }

        private int WriteSummaryInfo(string clientNo, int currectRow, Worksheet wSheet)
        {
            return currectRow;
        }

        /// <summary>
        /// Writes the closing notes in the small font. When the importantInfoList field holds any
        /// entries, only those are written and the built-in text is skipped entirely. If the list
        /// is null or empty, twelve fixed lines are written instead.
        /// </summary>
        private int WriteImportantInfo(string clientNo, int currectRow, Worksheet wSheet)
        {
            try
            {
                // The null check comes before Count, so a list that was never assigned falls
                // through to the default text rather than throwing.
                if (importantInfoList != null && importantInfoList.Count > 0)
                {
                    // One row per list entry, in list order. Entries are written exactly as
                    // stored, with no numbering added.
                    for (int index = 0; index < importantInfoList.Count; index++)
                    {
                        currectRow++;
                        ExcelFunction.SetRangeValue(wSheet,
                            ExcelFunction.getCellName("A", currectRow),
                            ExcelFunction.getCellName("O", currectRow),
                            ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, importantInfoList[index], true, ExcelFunction.FORMAT_STRING);
                        
                    }
                    // Returning here keeps the built-in notes from being appended after the custom
                    // ones.
                    return currectRow;
                }

                // Default notes: twelve rows holding items numbered 1 to 9. Example: starting at
                // row 20, rows 21 to 32 are written and 32 is returned.
                currectRow++;
                ExcelFunction.SetRangeValue(wSheet,
                    ExcelFunction.getCellName("A", currectRow),
                    ExcelFunction.getCellName("O", currectRow),
                    ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "1、本公司已按照客户的指示执行以上所有买卖，一切风险由客户自行承担。", true, ExcelFunction.FORMAT_STRING);

                currectRow++;
                ExcelFunction.SetRangeValue(wSheet,
                    ExcelFunction.getCellName("A", currectRow),
                    ExcelFunction.getCellName("O", currectRow),
                    ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "2、请客户仔细审阅本结单，以确保发现任何错误并向本公司提出指正。", true, ExcelFunction.FORMAT_STRING);

                currectRow++;
                // Continuation lines start with four spaces so they sit under the text of the
                // numbered item above them.
                ExcelFunction.SetRangeValue(wSheet,
                    ExcelFunction.getCellName("A", currectRow),
                    ExcelFunction.getCellName("O", currectRow),
                    ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "    如在2个工作日内未收到任何错误通知，本公司可视为本客户结单正确无误。", true, ExcelFunction.FORMAT_STRING);

                currectRow++;
                ExcelFunction.SetRangeValue(wSheet,
                    ExcelFunction.getCellName("A", currectRow),
                    ExcelFunction.getCellName("O", currectRow),
                    ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "3、客户应尽快将客户结单的电子版本下载储存至个人电脑中，或备存一份打印本，以作日后查询参考。", true, ExcelFunction.FORMAT_STRING);

                currectRow++;
                ExcelFunction.SetRangeValue(wSheet,
                    ExcelFunction.getCellName("A", currectRow),
                    ExcelFunction.getCellName("O", currectRow),
                    ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "4、买卖期货及期权合约亏损风险可能极大，若客户未按照本公司要求在指定时间之内缴付足够的保证金，", true, ExcelFunction.FORMAT_STRING);

                currectRow++;
                ExcelFunction.SetRangeValue(wSheet,
                    ExcelFunction.getCellName("A", currectRow),
                    ExcelFunction.getCellName("O", currectRow),
                    ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "    本公司有权把客户的未平仓合约进行平仓而不需作出任何通知。", true, ExcelFunction.FORMAT_STRING);

                currectRow++;
                ExcelFunction.SetRangeValue(wSheet,
                    ExcelFunction.getCellName("A", currectRow),
                    ExcelFunction.getCellName("O", currectRow),
                    ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "5、经本公司进行之买卖，贵客户明白及同意本公司所收之佣金或回佣。", true, ExcelFunction.FORMAT_STRING);

                currectRow++;
                ExcelFunction.SetRangeValue(wSheet,
                    ExcelFunction.getCellName("A", currectRow),
                    ExcelFunction.getCellName("O", currectRow),
                    ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "    经由本公司达成之每宗交易均须按交易所不时之规定缴纳任何征费，交易所已授权本公司根据交易所不时指定之规则收取适当征费。", true, ExcelFunction.FORMAT_STRING);

                currectRow++;
                ExcelFunction.SetRangeValue(wSheet,
                     ExcelFunction.getCellName("A", currectRow),
                    ExcelFunction.getCellName("O", currectRow),
                    ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "6、客户的真实资金以各币种金额为准，本公司会因客户帐户内持有货币的情况，如有需要，本公司会做出换汇要求。", true, ExcelFunction.FORMAT_STRING);

                currectRow++;
                ExcelFunction.SetRangeValue(wSheet,
                    ExcelFunction.getCellName("A", currectRow),
                    ExcelFunction.getCellName("O", currectRow),
                    ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "7、本结单同时作为本公司依据《证券及期货（成交单，户口结单及收据）规则》所要求，接受客户存款，收存期货、衍生产品或期权之凭据。", true, ExcelFunction.FORMAT_STRING);

                currectRow++;
                ExcelFunction.SetRangeValue(wSheet,
                    ExcelFunction.getCellName("A", currectRow),
                    ExcelFunction.getCellName("O", currectRow),
                    ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "8、阁下或贵公司如对本公司之服务有任何查询或投诉，请致电本公司客户服务热线：(852)55550100。", true, ExcelFunction.FORMAT_STRING);

                currectRow++;
                ExcelFunction.SetRangeValue(wSheet,
                    ExcelFunction.getCellName("A", currectRow),
                    ExcelFunction.getCellName("O", currectRow),
                    ExcelFunction.FONT_LITTLE_SIZE, ExcelFunction.ALIGN_LEFT, "9、Agent：RJO'Brien/Phillip Futures/Samsung Futures/Sucden Financial", true, ExcelFunction.FORMAT_STRING);

                // Returns the last default row written, for the next section to continue from.
                return currectRow;
            }
            catch (ZDException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new ZDException(ex);
            }
        }

        /// <summary>
        /// Looks up the first entry in the main window's commodityList whose exchange and commodity
        /// codes both match exactly; the string comparison is case-sensitive. It returns that
        /// entry's FLowerTick, or 0 when nothing matches.
        /// </summary>
        public int getLowPick(string exchangeNo, string commodityNo)
        {
            UseContract useContract = this.mainWin.commodityList.FirstOrDefault((UseContract p) => p.FExchangeNo == exchangeNo && p.FCommodityNo == commodityNo);
            if (useContract != null)
            {
                return useContract.FLowerTick;
            }
            return 0;
        }

        /// <summary>
        /// Contract-code overload: reads the unit of the HeYueInfo returned by the main window. It
        /// falls back to 1 rather than 0 when no info is found, unlike the overload above. Callers
        /// that divide or multiply by the result behave differently depending on which overload
        /// they use.
        /// </summary>
        public int getLowPick(string contractNo)
        {
            HeYueInfo info = this.mainWin.getHeyueInfoByCode(contractNo);
            if (info != null)
            {
                return info.unit;
            }
            return 1;
        }
        /// <summary>
        /// Returns the dotLength of the contract's HeYueInfo, or 0 when the main window has no info
        /// for the code.
        /// </summary>
        public int getDotSize(string contractNo)
        {
            HeYueInfo info = mainWin.getHeyueInfoByCode(contractNo);
            if (info != null)
            {
                return info.dotLength;
            }
            return 0;
        }
        /// <summary>
        /// Decimal-digit lookup by exchange and commodity. One hard-coded exchange code always
        /// returns 2, before commodityList is searched. Any other exchange uses the FDotNum of the
        /// first matching entry, or 0 when there is no match.
        /// </summary>
        public int getDotSize(string exchangeNo, string commodityNo)
        {
            // This check runs ahead of the lookup, so an entry in commodityList for this exchange
            // never changes the result.
            if (exchangeNo == "LME")
            {
                return 2;
            }

            UseContract useContract = this.mainWin.commodityList.FirstOrDefault((UseContract p) => p.FExchangeNo == exchangeNo && p.FCommodityNo == commodityNo);
            if (useContract != null)
            {
                return useContract.FDotNum;
            }
            return 0;
        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The flag is set first, before the message box is hidden and the data is reset.
                this.canceledFlag = true;

                this.groupbox_msg.Visibility = Visibility.Hidden;

                // initData runs after the message group box is hidden. Any exception from these
                // steps is logged and not rethrown, so a failed cancel leaves the window open.
                this.initData();
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }
    }


    /// <summary>
    /// 成交详情
    /// </summary>
    public class FilledDetailInfo
    {
        /// <summary>
        /// All fields start as empty strings rather than null, so string operations on a freshly
        /// created instance do not hit a null reference.
        /// </summary>
        public string FClientNo = "";
        public string FExchangeNo = "";
        public string FCommodityNo = "";
        public string FContractNo = "";
        public string FDeliveryPeriod = "";
        public string FCommodityType = "";
        public string FDirect = "";
    }
}
