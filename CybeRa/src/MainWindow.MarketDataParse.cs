/*
 * Builds outgoing trading requests and parses incoming quote messages for the main window's quote
 * table. The filled-trade query and the order cancel each fill a payload object, serialise it into
 * the infoT of a NetInfo envelope and hand the envelope to SendString. A cancel for a domestic
 * contract goes to frontServerConnectionObj_CITT instead. Quote messages carry a 32-character
 * contract code at offset 8 and data from offset 40; the matching StockInfo row in
 * StockDataCollection is updated in place, then turnover, change, change percent and colour fields
 * are recomputed from values captured before the update. Every public method catches its own
 * exceptions and writes them to exceptionMsgLog, so callers never see a failure.
 */
using CommonClassLib;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Diagnostics;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Forms;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        /**
       * 发送成交查询请求
       */
        public void sendRestFilledListRequestMessage(Boolean isReload)
        {
            // Any exception while building or sending the query is logged below and not rethrown,
            // so the caller cannot tell whether the request went out.
            try
            {
                // The query payload carries only the current user id, set on the next statement;
                // MyToString serialises it into the envelope.
                FilledSearchInfo m = new FilledSearchInfo();
                m.userId = currentUser;
                NetInfo netObj = new NetInfo();
                netObj.code = CommandCode.FILLEDSEARCH;
                netObj.infoT = m.MyToString();
                // On a reload the errorCode field of the outgoing envelope is reused as a flag and
                // set to "R"; on the first query it is left at its default.
                if (isReload)//重新加载，非初始查询
                {
                    netObj.errorCode = "R";
                }

                // Compression is requested only when needCompressData is set; otherwise compress
                // keeps the NetInfo default.
                if (needCompressData)
                {
                    netObj.compress = "2";//服务端是否需要压缩数据
                }

                // The envelope's account number is the user id, not a trading account number.
                netObj.accountNo = m.userId;
                this.SendString(netObj);
            }
            catch (Exception e)
            {
                // The log entry joins the failing method, message, stack trace and full exception
                // text; the last argument tags the entry with this method's name.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "sendrestfilledlistrequestmessage");
            }
        }

        /*
         * 撤单（机构+账户+交易员）
         */
        public void cancel_order(WeiTuoInfo weituoInfo, Boolean isQuick)
        {
            // Every exception from validation, lookup, serialising or sending is caught at the end
            // and logged, so a failed cancel shows no dialog and does not propagate.
            try
            {
                // cancelTime is a field, not a local, and is set before any check; a TimeSpan
                // built from DateTime.Now.Ticks counts from DateTime.MinValue, so subtracting two
                // such values later gives the elapsed time.
                cancelTime = new System.TimeSpan(DateTime.Now.Ticks);
                if (isWriteTimeLog)
                {
                    errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "撤单开始时间：" + cancelTime.ToString());
                }

                // Orders flagged isForcePingCang are refused with a message box before any request
                // is built, and nothing is sent.
                if (weituoInfo.isForcePingCang)
                {
                    System.Windows.Forms.MessageBox.Show("强平单不能撤单！");
                    return;
                }

                // These locals are declared up front because the domestic branch below returns
                // before they are used.
                CancelInfo info;
                NetInfo netObj;
                System.TimeSpan doneTime, timeDiff;
                //判断撤单的合约是国内期货还是国外期货
                if (common.Utils.isInnerContractNew(weituoInfo.jiaoyisuo_code) && !InnerTradeFlag)  //国内期货
                {
                    // A domestic cancel needs currentUserInner; without it the user is told to
                    // start domestic trading and nothing is sent.
                    if (common.Utils.isNull(currentUserInner))
                    {
                        System.Windows.Forms.MessageBox.Show("您还未登录国内市场，不能交易国内市场合约，请先点击菜单项内盘交易->开启内盘交易！");
                        return;
                    }
                    // The domestic cancel hands the whole order to the domestic connection and
                    // returns at once, so the end-time log below is not written for this route.
                    frontServerConnectionObj_CITT.CancelOrder(weituoInfo);
                    return;
                }

                // The loop takes the first logged-in account whose accountNo equals the order's;
                // if none matches, accountNo and tradePwd stay at their CancelInfo defaults and
                // the request still goes out.
                info = new CancelInfo();
                for (int i = 0; i < loginInfoList.Count; i++)
                {
                    if (loginInfoList[i].accountNo.Equals(weituoInfo.accountNo))
                    {
                        info.accountNo = loginInfoList[i].accountNo;
                        info.tradePwd = loginInfoList[i].tradePwd;
                        break;
                    }
                }
                info.userId = currentUser;
                info.code = weituoInfo.code;
                // The order stores its side as a display name, and getBuySaleByName turns it into
                // the code the payload expects.
                info.buySale = (common.Utils.getBuySaleByName(weituoInfo.buySale));//买卖方向
                info.orderNo = weituoInfo.orderNo;//订单号
                // orderNumber takes the order's tradeNumber and filledNumber its okNumber, so the
                // payload carries both the ordered and the already filled quantity.
                info.orderNumber = weituoInfo.tradeNumber;
                info.systemNo = weituoInfo.systemNo;
                info.filledNumber = weituoInfo.okNumber;
                netObj = new NetInfo();
                netObj.code = CommandCode.CANCEL;
                // The system number and the local number identify the order in the envelope
                // itself, and the local number is printed in the timing log.
                netObj.systemCode = weituoInfo.systemNo;
                netObj.localSystemCode = weituoInfo.localNo;
                netObj.exchangeCode = weituoInfo.jiaoyisuo_code;
                // The exchange code is copied into the payload before MyToString runs, because the
                // serialised infoT is fixed at that moment and a later assignment would not reach
                // it.
                info.exchangeCode = netObj.exchangeCode;
                netObj.infoT = info.MyToString();
                netObj.accountNo = info.accountNo;
                // The whole envelope is serialised for the order log, including infoT with the
                // trade password.
                String logText = netObj.MyToString();
                // Every occurrence of the password text in the log string is masked; the guard
                // skips the masking when there is no password, because String.Replace throws when
                // asked to replace an empty or null string.
                if (!String.IsNullOrEmpty(info.tradePwd) && logText != null)
                {
                    logText = logText.Replace(info.tradePwd, "******");
                }
                // The masked text is logged before sending, so the log keeps the request even if
                // SendString throws.
                orderInfoLog.log(LogLevel.IMPORTANT, logText);
                this.SendString(netObj);

                // The end time is taken after SendString returns, so the measured span covers
                // building, logging and sending the request.
                doneTime = new System.TimeSpan(DateTime.Now.Ticks);
                // Duration makes the span non-negative; for example cancelTime of 1,000,000 ticks
                // and doneTime of 1,250,000 ticks give 250,000 ticks, printed as 25 milliseconds.
                timeDiff = doneTime.Subtract(cancelTime).Duration();
                if (isWriteTimeLog)
                {
                    errorMsgLog.log(LogLevel.IMPORTANT, "撤单结束时间：" + doneTime.ToString() + ";撤单需要的时间：" + timeDiff.TotalMilliseconds + "毫秒" + ",本地号" + netObj.localSystemCode);
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "cancel_order");
            }
        }

        #region 修改密码
        /*
        修改机构下口令菜单响应函数
        */
        public void OnMenuClick_ModifyPassWord(object sender, RoutedEventArgs e)
        {
            // Failures in the login check or while showing the dialog go to logException instead
            // of escaping the menu handler.
            try
            {
                // The dialog opens only when isLogin() returns true; otherwise the click does
                // nothing.
                if (!isLogin())
                {
                    return;
                }

                WPFModifyPassWord childWindow = new WPFModifyPassWord();
                // The dialog is stored in passWordchild before it is shown, so the field points at
                // the open dialog for as long as it is up.
                passWordchild = childWindow;
                childWindow.Owner = this;
                // ShowDialog is modal and blocks this handler until the dialog closes; setting
                // Owner first keeps it above the main window.
                childWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }

        #endregion

        /**
         * 刷新行情成交数据
         */
        public void updateMarketFilledData(String receivedMessage)
        {
            // A message shorter than 40 characters makes the Substring below throw, and the catch
            // logs it without touching any row.
            try
            {
                // Characters 8 to 39, 32 in all, hold the contract code; trimming removes its
                // padding before the comparison.
                String code = receivedMessage.Substring(8, 32).Trim();

                // A blank code means the message is not about a contract and is dropped.
                if (!code.Equals(""))//合约代码不为空
                {
                    Boolean isExist = false;
                    int existIndex = -1;
                    // A linear search finds the first row whose code equals the message code; a
                    // code with no row in the table is ignored, so messages never add rows.
                    for (int i = 0; i < this.StockDataCollection.Count; i++)
                    {
                        if (this.StockDataCollection[i].code.Equals(code))
                        {
                            isExist = true;
                            existIndex = i;
                            break;
                        }
                    }

                    if (isExist)
                    {
                        String oldTradePrice = "";
                        // With the "上一笔" setting the baseline is the price the row showed before
                        // this message; with any other setting it is the stored oldTradePrice.
                        if (fenggeInfo.hangQing_Data_Compare_Base.Equals("上一笔"))
                        {
                            // The baseline is read before makeFilledData runs, since the row is
                            // updated in place and the old price would otherwise be lost.
                            oldTradePrice = common.Utils.nvl(this.StockDataCollection[existIndex].currPrice);
                        }
                        else
                        {
                            oldTradePrice = common.Utils.nvl(this.StockDataCollection[existIndex].oldTradePrice);
                        }
                        // Offset 40 is where the data begins, right after the 8-character head and
                        // the 32-character code.
                        int nowPosition = 40;

                        // The row and the offset are passed to makeFilledData; every check below
                        // reads the row as it stands after that call.
                        makeFilledData(receivedMessage, nowPosition, this.StockDataCollection[existIndex]);

                        // Derived values are recomputed only when last, bid and ask prices are all
                        // present; otherwise total, change and colours keep their previous values.
                        if ((!common.Utils.isNull(this.StockDataCollection[existIndex].currPrice))
                            && (!common.Utils.isNull(this.StockDataCollection[existIndex].buyPrice))
                            && (!common.Utils.isNull(this.StockDataCollection[existIndex].salePrice)))
                        {

                            if ((!common.Utils.isNull(this.StockDataCollection[existIndex].currNumber))
                                && (!common.Utils.isNull(this.StockDataCollection[existIndex].currPrice)))
                            {
                                // Each message adds currNumber × currPrice × productDot ÷ minimum
                                // price change to the running total; for example 2 × 100 × 10 ÷
                                // 0.5 adds 4000.
                                if (!common.Utils.isNull(this.StockDataCollection[existIndex].total))
                                {
                                    // If the minimum price change parses to zero, the decimal
                                    // division throws and the catch ends the update, leaving total
                                    // and all later fields as they were.
                                    this.StockDataCollection[existIndex].total = common.Utils.getFormatMoney((common.Utils.PaseInt(this.StockDataCollection[existIndex].currNumber) * (common.Utils.PaseDecimal(this.StockDataCollection[existIndex].currPrice)) * common.Utils.PaseDecimal(this.StockDataCollection[existIndex].productDot) / common.Utils.PaseDecimal(common.Utils.getMinPriceChange(this.StockDataCollection[existIndex])) + common.Utils.PaseDecimal(this.StockDataCollection[existIndex].total)).ToString());
                                }
                                else
                                {
                                    // An empty total starts from this message's amount instead of
                                    // adding to a previous value.
                                    this.StockDataCollection[existIndex].total = common.Utils.getFormatMoney((common.Utils.PaseInt(this.StockDataCollection[existIndex].currNumber) * (common.Utils.PaseDecimal(this.StockDataCollection[existIndex].currPrice)) * common.Utils.PaseDecimal(this.StockDataCollection[existIndex].productDot) / common.Utils.PaseDecimal(common.Utils.getMinPriceChange(this.StockDataCollection[existIndex]))).ToString());
                                }
                            }

                            // Change here is measured against the row's stored oldTradePrice, not
                            // the local baseline, and a zero reference is skipped because the
                            // percentage divides by it.
                            if ((!common.Utils.isNull(this.StockDataCollection[existIndex].currPrice))
                                && (!common.Utils.isNull(this.StockDataCollection[existIndex].oldTradePrice))
                                && (!common.Utils.PaseDecimal(this.StockDataCollection[existIndex].oldTradePrice).Equals(0)))
                            {
                                // Example: currPrice 105 and oldTradePrice 100 give upDown 5.
                                this.StockDataCollection[existIndex].upDown = common.Utils.getFormatMoney((common.Utils.PaseDecimal(this.StockDataCollection[existIndex].currPrice) - common.Utils.PaseDecimal(this.StockDataCollection[existIndex].oldTradePrice)).ToString());
                                // The percentage is computed from the formatted upDown string
                                // parsed back, so any rounding in getFormatMoney carries into it;
                                // with the same numbers 5 × 100 ÷ 100 gives 5.
                                this.StockDataCollection[existIndex].upDownPercent = common.Utils.getFormatMoney((common.Utils.PaseDecimal(this.StockDataCollection[existIndex].upDown) * 100 / common.Utils.PaseDecimal(this.StockDataCollection[existIndex].oldTradePrice)).ToString());

                                // cellFontColor6 follows the sign of the change: rise up colour,
                                // fall down colour, zero default font brush.
                                if (common.Utils.PaseDecimal(this.StockDataCollection[existIndex].upDown) > 0)
                                {
                                    this.StockDataCollection[existIndex].cellFontColor6 = upColor;
                                }
                                else if (common.Utils.PaseDecimal(this.StockDataCollection[existIndex].upDown) < 0)
                                {
                                    this.StockDataCollection[existIndex].cellFontColor6 = downColor;
                                }
                                else
                                {
                                    this.StockDataCollection[existIndex].cellFontColor6 = brush_font_data;
                                }
                            }
                            else
                            {
                                // Without a usable reference price the change columns are blanked
                                // and set to the default brush rather than left showing a stale
                                // value.
                                this.StockDataCollection[existIndex].upDown = "";
                                this.StockDataCollection[existIndex].upDownPercent = "";
                                this.StockDataCollection[existIndex].cellFontColor6 = brush_font_data;
                            }

                            // The last-price colour compares the new price with the baseline
                            // chosen above; with either value missing it falls back to the default
                            // brush.
                            if ((common.Utils.isNull(oldTradePrice))
                                || (common.Utils.isNull(this.StockDataCollection[existIndex].currPrice))
                                )
                            {
                                this.StockDataCollection[existIndex].cellFontColor = brush_font_data;
                            }
                            else
                            {
                                // A baseline above the new price means the price fell, so the cell
                                // takes the down colour; for example 101 then 100 shows down.
                                if (common.Utils.PaseDecimal(oldTradePrice) > common.Utils.PaseDecimal(this.StockDataCollection[existIndex].currPrice))
                                {
                                    this.StockDataCollection[existIndex].cellFontColor = downColor;
                                }
                                else if (common.Utils.PaseDecimal(oldTradePrice) < common.Utils.PaseDecimal(this.StockDataCollection[existIndex].currPrice))
                                {
                                    this.StockDataCollection[existIndex].cellFontColor = upColor;
                                }
                                else
                                {
                                    this.StockDataCollection[existIndex].cellFontColor = brush_font_data;
                                }
                            }

                            // The border colour is set last here, from the row after all fields
                            // above are updated, together with xiadanInfo.
                            common.Utils.setHangQingBorderColor(this.StockDataCollection[existIndex], xiadanInfo);

                        }
                    }
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "updatemarketfilleddata");
            }
        }

        /**
         * 生成行情数据
         */
        public void generateMarketData(String receivedMessage)
        {
            // A message shorter than 40 characters throws on the Substring below and is logged by
            // the catch without changing any row.
            try
            {
                // The contract code sits at characters 8 to 39, as in updateMarketFilledData.
                String code = receivedMessage.Substring(8, 32).Trim();

                if (!code.Equals(""))//合约代码不为空
                {
                    int nowPosition = 40;
                    // Everything from offset 40 on is the quote record; with a message exactly 40
                    // characters long it is empty and convertReceiveDataToStockInfo returns at its
                    // first length check.
                    String dataInfo = receivedMessage.Substring(nowPosition);


                    Boolean isExist = false;
                    int existIndex = -1;
                    for (int i = 0; i < this.StockDataCollection.Count; i++)
                    {
                        // The row code goes through nvl before the comparison; only the first
                        // match is used and unknown codes are dropped.
                        if (common.Utils.nvl(this.StockDataCollection[i].code).Equals(code))
                        {
                            isExist = true;
                            existIndex = i;
                            break;
                        }
                    }

                    if (isExist)
                    {
                        // These snapshots must be taken before the parse below, because it
                        // overwrites the row in place and a later read would compare each new
                        // value with itself.
                        String oldTradePrice = "";
                        String oldBuyPrice = "";
                        String oldSalePrice = "";
                        String oldBuyNumber = "";
                        String oldSaleNumber = "";
                        // With "上一笔" each column is compared with its own previous value;
                        // otherwise all three prices use oldTradePrice and both quantities use
                        // oldNumber as the reference.
                        if (fenggeInfo.hangQing_Data_Compare_Base.Equals("上一笔"))
                        {
                            oldTradePrice = common.Utils.nvl(this.StockDataCollection[existIndex].currPrice);
                            oldBuyPrice = common.Utils.nvl(this.StockDataCollection[existIndex].buyPrice);
                            oldSalePrice = common.Utils.nvl(this.StockDataCollection[existIndex].salePrice);
                            oldBuyNumber = common.Utils.nvl(this.StockDataCollection[existIndex].buyNumber);
                            oldSaleNumber = common.Utils.nvl(this.StockDataCollection[existIndex].saleNumber);
                        }
                        else
                        {
                            oldTradePrice = common.Utils.nvl(this.StockDataCollection[existIndex].oldTradePrice);
                            oldBuyPrice = common.Utils.nvl(this.StockDataCollection[existIndex].oldTradePrice);
                            oldSalePrice = common.Utils.nvl(this.StockDataCollection[existIndex].oldTradePrice);
                            oldBuyNumber = common.Utils.nvl(this.StockDataCollection[existIndex].oldNumber);
                            oldSaleNumber = common.Utils.nvl(this.StockDataCollection[existIndex].oldNumber);
                        }


                        // Fills the row from the record; a short record updates only its leading
                        // fields and leaves the rest unchanged.
                        convertReceiveDataToStockInfo(this.StockDataCollection[existIndex], dataInfo);

                        // Derived fields and colours are updated only when last, bid and ask
                        // prices are all present after the parse.
                        if ((!common.Utils.isNull(this.StockDataCollection[existIndex].currPrice))
                            && (!common.Utils.isNull(this.StockDataCollection[existIndex].buyPrice))
                            && (!common.Utils.isNull(this.StockDataCollection[existIndex].salePrice)))
                        {
                            // Unlike the filled-data path, the border colour is set here before
                            // total and change are recomputed.
                            common.Utils.setHangQingBorderColor(this.StockDataCollection[existIndex], xiadanInfo);

                            if ((!common.Utils.isNull(this.StockDataCollection[existIndex].currNumber))
                                && (!common.Utils.isNull(this.StockDataCollection[existIndex].currPrice)))
                            {
                                if (!common.Utils.isNull(this.StockDataCollection[existIndex].total))
                                {
                                    // Here the total adds plain currNumber × currPrice with no
                                    // contract multiplier; for example 3 × 50.5 added to 1000
                                    // gives 1151.5.
                                    this.StockDataCollection[existIndex].total = common.Utils.getFormatMoney((common.Utils.PaseInt(this.StockDataCollection[existIndex].currNumber) * (common.Utils.PaseDecimal(this.StockDataCollection[existIndex].currPrice)) + common.Utils.PaseDecimal(this.StockDataCollection[existIndex].total)).ToString());
                                }
                                else
                                {
                                    this.StockDataCollection[existIndex].total = common.Utils.getFormatMoney((common.Utils.PaseInt(this.StockDataCollection[existIndex].currNumber) * (common.Utils.PaseDecimal(this.StockDataCollection[existIndex].currPrice))).ToString());
                                }
                            }

                            // The change uses the local baseline; a baseline that parses to zero
                            // makes the percentage division throw, and the catch then leaves
                            // upDown updated but the percentage and every colour below unchanged.
                            if ((!common.Utils.isNull(this.StockDataCollection[existIndex].currPrice))
                                && (!common.Utils.isNull(oldTradePrice)))
                            {
                                this.StockDataCollection[existIndex].upDown = common.Utils.getFormatMoney((common.Utils.PaseDecimal(this.StockDataCollection[existIndex].currPrice) - common.Utils.PaseDecimal(oldTradePrice)).ToString());
                                // Example: a baseline of 200 and a new price of 198 give upDown -2
                                // and a percentage of -2 ÷ 200 × 100 = -1.
                                this.StockDataCollection[existIndex].upDownPercent = common.Utils.getFormatMoney((common.Utils.PaseDecimal(this.StockDataCollection[existIndex].upDown) / common.Utils.PaseDecimal(oldTradePrice) * 100).ToString());

                                if (common.Utils.PaseDecimal(this.StockDataCollection[existIndex].upDown) > 0)
                                {
                                    this.StockDataCollection[existIndex].cellFontColor6 = upColor;
                                }
                                else if (common.Utils.PaseDecimal(this.StockDataCollection[existIndex].upDown) < 0)
                                {
                                    this.StockDataCollection[existIndex].cellFontColor6 = downColor;
                                }
                                else
                                {
                                    this.StockDataCollection[existIndex].cellFontColor6 = brush_font_data;
                                }
                            }
                            else
                            {
                                this.StockDataCollection[existIndex].upDown = "";
                                this.StockDataCollection[existIndex].upDownPercent = "";
                                this.StockDataCollection[existIndex].cellFontColor6 = brush_font_data;
                            }

                            // Each of the five cells below follows the same rule: a baseline above
                            // the new value gives the down colour, below gives the up colour, and
                            // an equal or missing value gives the default brush.
                            if ((common.Utils.isNull(oldTradePrice))
                                || (common.Utils.isNull(this.StockDataCollection[existIndex].currPrice))
                                )
                            {
                                this.StockDataCollection[existIndex].cellFontColor = brush_font_data;
                            }
                            else
                            {
                                if (common.Utils.PaseDecimal(oldTradePrice) > common.Utils.PaseDecimal(this.StockDataCollection[existIndex].currPrice))
                                {
                                    this.StockDataCollection[existIndex].cellFontColor = downColor;
                                }
                                else if (common.Utils.PaseDecimal(oldTradePrice) < common.Utils.PaseDecimal(this.StockDataCollection[existIndex].currPrice))
                                {
                                    this.StockDataCollection[existIndex].cellFontColor = upColor;
                                }
                                else
                                {
                                    this.StockDataCollection[existIndex].cellFontColor = brush_font_data;
                                }
                            }

                            // cellFontColor2 tracks the best bid price.
                            if ((common.Utils.isNull(oldBuyPrice))
                                || (common.Utils.isNull(this.StockDataCollection[existIndex].buyPrice))
                                )
                            {
                                this.StockDataCollection[existIndex].cellFontColor2 = brush_font_data;
                            }
                            else
                            {
                                if (common.Utils.PaseDecimal(oldBuyPrice) > common.Utils.PaseDecimal(this.StockDataCollection[existIndex].buyPrice))
                                {
                                    this.StockDataCollection[existIndex].cellFontColor2 = downColor;
                                }
                                else if (common.Utils.PaseDecimal(oldBuyPrice) < common.Utils.PaseDecimal(this.StockDataCollection[existIndex].buyPrice))
                                {
                                    this.StockDataCollection[existIndex].cellFontColor2 = upColor;
                                }
                                else
                                {
                                    this.StockDataCollection[existIndex].cellFontColor2 = brush_font_data;
                                }
                            }

                            // cellFontColor4 tracks the best bid quantity; quantities are parsed
                            // as decimals like prices.
                            if ((common.Utils.isNull(oldBuyNumber))
                                || (common.Utils.isNull(this.StockDataCollection[existIndex].buyNumber))
                                )
                            {
                                this.StockDataCollection[existIndex].cellFontColor4 = brush_font_data;
                            }
                            else
                            {
                                if (common.Utils.PaseDecimal(oldBuyNumber) > common.Utils.PaseDecimal(this.StockDataCollection[existIndex].buyNumber))
                                {
                                    this.StockDataCollection[existIndex].cellFontColor4 = downColor;
                                }
                                else if (common.Utils.PaseDecimal(oldBuyNumber) < common.Utils.PaseDecimal(this.StockDataCollection[existIndex].buyNumber))
                                {
                                    this.StockDataCollection[existIndex].cellFontColor4 = upColor;
                                }
                                else
                                {
                                    this.StockDataCollection[existIndex].cellFontColor4 = brush_font_data;
                                }
                            }

                            // cellFontColor3 tracks the best ask price.
                            if ((common.Utils.isNull(oldSalePrice))
                                || (common.Utils.isNull(this.StockDataCollection[existIndex].salePrice))
                                )
                            {
                                this.StockDataCollection[existIndex].cellFontColor3 = brush_font_data;
                            }
                            else
                            {
                                if (common.Utils.PaseDecimal(oldSalePrice) > common.Utils.PaseDecimal(this.StockDataCollection[existIndex].salePrice))
                                {
                                    this.StockDataCollection[existIndex].cellFontColor3 = downColor;
                                }
                                else if (common.Utils.PaseDecimal(oldSalePrice) < common.Utils.PaseDecimal(this.StockDataCollection[existIndex].salePrice))
                                {
                                    this.StockDataCollection[existIndex].cellFontColor3 = upColor;
                                }
                                else
                                {
                                    this.StockDataCollection[existIndex].cellFontColor3 = brush_font_data;
                                }
                            }

                            // cellFontColor5 tracks the best ask quantity.
                            if ((common.Utils.isNull(oldSaleNumber))
                                || (common.Utils.isNull(this.StockDataCollection[existIndex].saleNumber))
                                )
                            {
                                this.StockDataCollection[existIndex].cellFontColor5 = brush_font_data;
                            }
                            else
                            {
                                if (common.Utils.PaseDecimal(oldSaleNumber) > common.Utils.PaseDecimal(this.StockDataCollection[existIndex].saleNumber))
                                {
                                    this.StockDataCollection[existIndex].cellFontColor5 = downColor;
                                }
                                else if (common.Utils.PaseDecimal(oldSaleNumber) < common.Utils.PaseDecimal(this.StockDataCollection[existIndex].saleNumber))
                                {
                                    this.StockDataCollection[existIndex].cellFontColor5 = upColor;
                                }
                                else
                                {
                                    this.StockDataCollection[existIndex].cellFontColor5 = brush_font_data;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure here can leave the row half updated, since fields are written one
                // after another before the exception.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "generatemarketdata");
            }
        }

        /**
         * 转换接收数据为股市信息
         */
        private void convertReceiveDataToStockInfo(StockInfo info, String receiveContnt)
        {
            // The record is read as a sequence of fixed-width fields, 396 characters in all;
            // before each field the remaining length is checked, and a short record returns early
            // with the fields read so far kept and the rest untouched.
            try
            {
                //商品行情
                int nowPosition = 0;
                // Offsets into the record: time at 0 (6 characters), five bid prices from 6 and
                // five ask prices from 66 (12 each), five bid quantities from 126 and five ask
                // quantities from 156 (6 each).
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                // The 6-character time field is passed to getTime_Len8 and the result stored as
                // is.
                info.time = common.Utils.getTime_Len8(receiveContnt.Substring(nowPosition, 6));
                nowPosition += 6;
                //买一价
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                // A price field that formats to a null value is not stored, so the row keeps its
                // earlier price; this is what lets the non-null checks in the callers still pass
                // after a message with blank prices.
                String tempvalue1 = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                if (!common.Utils.isNull(tempvalue1))
                {
                    info.buyPrice = tempvalue1;
                }
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                String tempvalue1_1 = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                if (!common.Utils.isNull(tempvalue1_1))
                {
                    info.buyPrice2 = tempvalue1_1;
                }
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                String tempvalue1_2 = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                if (!common.Utils.isNull(tempvalue1_2))
                {
                    info.buyPrice3 = tempvalue1_2;
                }
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                String tempvalue1_3 = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                if (!common.Utils.isNull(tempvalue1_3))
                {
                    info.buyPrice4 = tempvalue1_3;
                }
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                String tempvalue1_4 = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                if (!common.Utils.isNull(tempvalue1_4))
                {
                    info.buyPrice5 = tempvalue1_4;
                }

                // The bid prices end at offset 66, where the five ask prices begin.
                nowPosition += 12;

                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                //卖一价
                String tempvalue2 = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                if (!common.Utils.isNull(tempvalue2))
                {
                    info.salePrice = tempvalue2;
                }
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }

                String tempvalue2_1 = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                if (!common.Utils.isNull(tempvalue2_1))
                {
                    info.salePrice2 = tempvalue2_1;
                }
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }

                String tempvalue2_2 = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                if (!common.Utils.isNull(tempvalue2_2))
                {
                    info.salePrice3 = tempvalue2_2;
                }
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }

                String tempvalue2_3 = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                if (!common.Utils.isNull(tempvalue2_3))
                {
                    info.salePrice4 = tempvalue2_3;
                }
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }

                String tempvalue2_4 = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                if (!common.Utils.isNull(tempvalue2_4))
                {
                    info.salePrice5 = tempvalue2_4;
                }

                // Quantities, unlike prices, are stored trimmed with no null check, so a blank
                // field empties the row's value.
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                //买一量
                info.buyNumber = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.buyNumber2 = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.buyNumber3 = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.buyNumber4 = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.buyNumber5 = receiveContnt.Substring(nowPosition, 6).Trim();

                // Bid quantities end at 156, where the ask quantities begin.
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                //卖一量
                info.saleNumber = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.saleNumber2 = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.saleNumber3 = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.saleNumber4 = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.saleNumber5 = receiveContnt.Substring(nowPosition, 6).Trim();
                // The two 12-character totals beyond the fifth level start at 186 and 198.
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                //买除前面5位之外总量
                info.buyNumber_OtherTotal = receiveContnt.Substring(nowPosition, 12).Trim();
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                //卖除前面5位之外总量
                info.saleNumber_OtherTotal = receiveContnt.Substring(nowPosition, 12).Trim();
                // Order counts start at 210 with five buy counts, then five sell counts from 240,
                // each 6 characters.
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                //买一委托人数
                info.buyOrderNumber = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.buyOrderNumber2 = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.buyOrderNumber3 = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.buyOrderNumber4 = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.buyOrderNumber5 = receiveContnt.Substring(nowPosition, 6).Trim();

                nowPosition += 6;
                //卖一委托人数
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.saleOrderNumber = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.saleOrderNumber2 = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.saleOrderNumber3 = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.saleOrderNumber4 = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                info.saleOrderNumber5 = receiveContnt.Substring(nowPosition, 6).Trim();
                // The two counts beyond the fifth level sit at 270 and 276.
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                //买五外委托人数
                info.buyOrderNumber_OtherTotal = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                //卖五外委托人数
                info.saleOrderNumber_OtherTotal = receiveContnt.Substring(nowPosition, 6).Trim();
                // From 282 come last, theory, open, high and low prices, 12 characters each; only
                // the last price keeps its old value when blank.
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                //最新价
                String tempvalue3 = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                if (!common.Utils.isNull(tempvalue3))
                {
                    info.currPrice = tempvalue3;
                }
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                //理论价
                info.theory_Price = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                //开盘价
                info.open = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                //最高价
                info.high = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                //最低价
                info.low = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                nowPosition += 12;
                // currNumber at 342 is only 6 characters, while totalNumber at 348 and holdNumber
                // at 360 are 12.
                if (receiveContnt.Length < (nowPosition + 6))
                {
                    return;
                }
                //现成交量
                info.currNumber = receiveContnt.Substring(nowPosition, 6).Trim();
                nowPosition += 6;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                //总成交量
                info.totalNumber = receiveContnt.Substring(nowPosition, 12).Trim();
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                //持仓量
                info.holdNumber = receiveContnt.Substring(nowPosition, 12).Trim();
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                //预估价
                info.expected_Price = common.Utils.getFormatMoney(receiveContnt.Substring(nowPosition, 12).Trim());
                nowPosition += 12;
                if (receiveContnt.Length < (nowPosition + 12))
                {
                    return;
                }
                //预估时间
                info.expected_Time = receiveContnt.Substring(nowPosition, 12).Trim();
                // The final advance brings the offset to 396, the end of a full record; nothing
                // reads it afterwards.
                nowPosition += 12;
            }
            catch (Exception e)
            {
                // Substring failures are unlikely given the length checks, so this catch mainly
                // covers the formatting helpers; fields read before the failure stay updated.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "convertreceivedatatostockinfo");
            }
        }
    }
}
