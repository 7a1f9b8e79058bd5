/*
 * Builds and keeps the account funds rows and the per-contract position total rows from server
 * messages. The full funds reply is parsed into one row per account, and today's equity and
 * available funds are recalculated from the current position rows. Those rows are then summed into
 * a base-currency row at the top, and the next load step is requested. Later funds pushes patch
 * single rows in place, but only when their status number has risen. Order-status and
 * position-status pushes are only queued under a lock, newest first. Position totals are matched
 * by contract code, and each keeps a live display row and a raw backup row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

using Microsoft.Win32;

using System.Xml.Xsl;

using CommonClassLib;

using System.Net.Sockets;


using CybeRa.common;

using ClassLibrarySocket;
using System.Windows.Media.Animation;
using ICSharpCode.SharpZipLib.Zip;
using CommonFunction;
using CybeRa.bean;
using WpfPicture;
using System.Windows.Interop;
using System.Security;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        #region 通讯数据接收处理

        /// <summary>
        /// 更新资金数据
        /// </summary>
        /// <param name="obj"></param>
        private void updateAccountData(NetInfo obj)
        {
            // The outer try covers both the parse and the UI work; any failure ends in
            // do_loaddata_exception, and a pending manual refresh is unwound in the catch below.
            try
            {
                // Stays null if the parse fails, and the UI block then skips the per-account loop
                // but can still build the base-currency row from whatever is already in
                // ZiJinDataList.
                List<AccountResponseInfo> list = null;
                try
                {
                    // The message body obj.infoT is split into a list of AccountResponseInfo using
                    // the field layout that AccountResponseInfo.MyPropToString supplies.
                    list = CommonFunction.CommonFunction.ObjectListFromString<AccountResponseInfo>(AccountResponseInfo.MyPropToString(), obj.infoT);
                }
                catch (Exception ex)
                {
                    // Reports the load failure with the message shown here and then logs the
                    // exception; execution then carries on with list left null.
                    this.do_loaddata_exception("网络不畅导致资金数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);
                    this.logException(ex);
                }

                /// 手动刷新，需要先把之前数据清空
                if (this.isFrushAccountDataList)
                {
                    // On a manual refresh both parallel lists are emptied on the UI thread first,
                    // so the count check below lets the rebuild go ahead instead of treating the
                    // account as already loaded.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.ZiJinDataList.Clear();
                        this.listCurrStatus.Clear();
                    }), null);
                }

                /// 已经登录判断，需要回复
                if (this.ZiJinDataList.Count > 0)
                {
                    // If rows already exist and no refresh cleared them, the reply is ignored, so
                    // a repeated funds reply cannot add rows twice or re-request the detail data.
                    return;
                }

                // Invoke blocks until the UI thread has run the block, because ZiJinDataList,
                // listCurrStatus and the button are changed inside it.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (list != null)
                    {
                        // Each AccountResponseInfo becomes one ZiJinInfo row, and one status slot
                        // of 0 is added with it.
                        for (int j = 0; j < list.Count; j++)
                        {
                            AccountResponseInfo responseInfo = list[j];

                            try
                            {
                                // Skips an account number that already has a row, so a reply that
                                // repeats an account keeps only the first one; a failed lookup is
                                // only logged, and the row is then built anyway.
                                if (this.ZiJinDataList.FirstOrDefault(p => p.accountNo == responseInfo.accountNo) != null)
                                {
                                    continue;
                                }
                            }
                            catch (Exception ex)
                            {
                                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                            }

                            // The server figures are copied as strings formatted with four
                            // decimals; todayTotal and todayCanUse are recomputed further down.
                            ZiJinInfo zijinInfo = new ZiJinInfo();
                            zijinInfo.accountNo = responseInfo.accountNo;
                            zijinInfo.currencyNo = responseInfo.currencyNo;
                            zijinInfo.currencyName = Utils.getCurrencyNameByCurrencyNo(zijinInfo.currencyNo);
                            int dotLen = 4;   //下面数据来源服务器
                            // The Real figure from the server becomes the plain field and the
                            // other becomes the Discount field; margin and maintenance margin
                            // below follow the same pairing.
                            zijinInfo.freezenMoney = Utils.getFormatMoney_DotLenOld(responseInfo.freezenMoneyReal, dotLen);  //冻结金额（优惠前）
                            zijinInfo.DiscountFreezenMoney = Utils.getFormatMoney_DotLenOld(responseInfo.freezenMoney, dotLen); //冻结金额（优惠后）
                            // A null inMoney is replaced by "0" before formatting, and outMoney
                            // and floatingProfit get the same treatment below.
                            zijinInfo.inMoney = Utils.getFormatMoney_DotLenOld(Utils.isNull(responseInfo.inMoney) ? "0" : responseInfo.inMoney, dotLen);
                            zijinInfo.oldAccount = Utils.getFormatMoney_DotLenOld(responseInfo.oldAmount, dotLen);
                            zijinInfo.oldCanUse = Utils.getFormatMoney_DotLenOld(responseInfo.oldCanUse, dotLen);
                            zijinInfo.oldTotal = Utils.getFormatMoney_DotLenOld(responseInfo.oldBalance, dotLen);
                            zijinInfo.operationMoney = Utils.getFormatMoney_DotLenOld(responseInfo.commission, dotLen);  //手续费
                            zijinInfo.outMoney = Utils.getFormatMoney_DotLenOld(Utils.isNull(responseInfo.outMoney) ? "0" : responseInfo.outMoney, dotLen);
                            // floatingProfit goes through PaseDecimal and back to a string before
                            // formatting, unlike the neighbouring fields, which are formatted
                            // straight from the server string.
                            zijinInfo.prePingYing = Utils.getFormatMoney_DotLenOld(Utils.PaseDecimal(Utils.isNull(responseInfo.floatingProfit) ? "0" : responseInfo.floatingProfit).ToString(), dotLen);
                            zijinInfo.preTotalProfit = Utils.getFormatMoney_DotLenOld(responseInfo.netProfit, dotLen);  //净盈亏
                            zijinInfo.profitRate = responseInfo.profitRate;
                            zijinInfo.promiseMoney = Utils.getFormatMoney_DotLenOld(responseInfo.marginReal, dotLen);   //保证金（优惠前）
                            zijinInfo.DiscountPromiseMoney = Utils.getFormatMoney_DotLenOld(responseInfo.margin, dotLen);  //保证金（优惠后）
                            zijinInfo.riskRate = responseInfo.riskRate;  //风险度
                            zijinInfo.todayAccount = Utils.getFormatMoney_DotLenOld(responseInfo.todayAmount, dotLen);
                            zijinInfo.todayCanUse = Utils.getFormatMoney_DotLenOld(responseInfo.todayCanUse, dotLen);  //今可用
                            zijinInfo.todayTotal = Utils.getFormatMoney_DotLenOld(responseInfo.todayBalance, dotLen);   //今权益
                            // todayTotalProfit is filled from netProfit, the same source as
                            // preTotalProfit on the line above.
                            zijinInfo.todayTotalProfit = Utils.getFormatMoney_DotLenOld(responseInfo.netProfit, dotLen);
                            zijinInfo.credit = Utils.getFormatMoney_DotLenOld(responseInfo.credit.ToString(), dotLen);
                            zijinInfo.currencyRate = responseInfo.currencyRate;
                            // The four brushes are copied from the window onto the row, so the
                            // grid takes its colours from each row.
                            zijinInfo.dataBackColor = this.other_brush_back_data;
                            zijinInfo.dataFontColor = this.other_brush_font_data;
                            zijinInfo.headerBackColor = this.other_brush_back_header;
                            zijinInfo.headerFontColor = this.other_brush_font_header;
                            zijinInfo.keepDeposit = Utils.getFormatMoney_DotLenOld(responseInfo.marginKeepReal.ToString(), dotLen);   //维持保证金（优惠前）
                            zijinInfo.DiscountKeepMargin = Utils.getFormatMoney_DotLenOld(responseInfo.keepDeposit.ToString(), dotLen);  //维持保证金（优惠后）
                            zijinInfo.unaccountProfit = Utils.getFormatMoney_DotLenOld(responseInfo.unaccountProfit.ToString(), dotLen);   //未结平盈
                            zijinInfo.unexpiredProfit = Utils.getFormatMoney_DotLenOld(responseInfo.unexpiredProfit.ToString(), dotLen);   //未到期平盈
                            zijinInfo.royalty = Utils.getFormatMoney_DotLenOld(responseInfo.royalty.ToString(), dotLen);
                            zijinInfo.fAddCapital = Utils.getFormatMoney_DotLenOld(responseInfo.FAddCapital.ToString(), dotLen);
                            zijinInfo.fIniEquity = Utils.getFormatMoney_DotLenOld(responseInfo.FIniEquity.ToString(), dotLen);

                            // Logs the server's own margin, available funds and equity before the
                            // client recalculates them, so the two log lines can be compared.
                            errorMsgLog.log(LogLevel.IMPORTANT, "服务器收到的资金数据：币种=" + zijinInfo.currencyNo + ";优惠前保证金=" + zijinInfo.promiseMoney + ";优惠后保证金=" + zijinInfo.DiscountPromiseMoney + ";今可用=" + zijinInfo.todayCanUse + ";今权益=" + zijinInfo.todayTotal);

                            #region 重新计算资金数据

                            // These totals cover only the position rows of this account and are
                            // rebuilt for each account in the loop.
                            decimal totalFuyingHangqing = 0;    //所有合约行情浮盈之和
                            decimal todayTotalProfitHangqing = 0;
                            decimal totalOptionValue = 0;   //所有期权权利市值之和
                            decimal totalFushuOptionValue = 0;  //所有期权权利市值负值之和
                            decimal fuyingOptionProfit = 0;     //所有期权浮动盈亏之和

                            // Walks the live position rows that ChiCangDataList holds when this
                            // reply arrives; positions loaded later are not part of this sum.
                            for (int i_mp = 0; i_mp < this.ChiCangDataList.Count; i_mp++)
                            {
                                if (zijinInfo.accountNo == this.ChiCangDataList[i_mp].accountNo)
                                {
                                    // A null floating profit or today profit on a position counts
                                    // as 0 instead of failing the parse.
                                    totalFuyingHangqing += Utils.PaseDecimal(Utils.isNull(this.ChiCangDataList[i_mp].fuying) ? "0" : this.ChiCangDataList[i_mp].fuying);
                                    todayTotalProfitHangqing += Utils.PaseDecimal(Utils.isNull(this.ChiCangDataList[i_mp].todayTotalProfit) ? "0" : this.ChiCangDataList[i_mp].todayTotalProfit);
                                    decimal optionValue = Utils.PaseDecimal(this.ChiCangDataList[i_mp].optionValue);
                                    totalOptionValue += optionValue;
                                    // Only negative option values are kept here: values of 3 and
                                    // -5 add -5 to totalFushuOptionValue, while totalOptionValue
                                    // ends up at -2.
                                    totalFushuOptionValue += optionValue > 0 ? 0 : optionValue;
                                    fuyingOptionProfit += Utils.PaseDecimal(Utils.isNull(this.ChiCangDataList[i_mp].optionProfit) ? "0" : this.ChiCangDataList[i_mp].optionProfit);
                                }
                            }

                            // When InnerTradeFlag is set, the inner holdings of the same account
                            // add their buy and sell floating profit to the same total.
                            if (this.InnerTradeFlag)
                            {
                                for (int i_inner = 0; i_inner < this.holdDataListInner.Count; i_inner++)
                                {
                                    if (zijinInfo.accountNo == this.holdDataListInner[i_inner].accountNo)
                                    {
                                        totalFuyingHangqing += Utils.PaseDecimal(this.holdDataListInner[i_inner].fuyingBuy) + Utils.PaseDecimal(this.holdDataListInner[i_inner].fuyingSale);
                                        todayTotalProfitHangqing += this.holdDataListInner[i_inner].holdProfitMarket;
                                    }
                                }
                            }

                            decimal todayAccount = 0;
                            decimal unaccountProfit = 0;
                            decimal unexpiredProfit = 0;
                            decimal credit = 0;
                            // Today's equity is rebuilt only if all four strings parse. Example:
                            // todayAccount 10000, position float 200, unaccountProfit 50,
                            // unexpiredProfit 0, credit 1000 and negative option value -30 give
                            // 11220. If any parse fails, the server's todayBalance is kept.
                            if (decimal.TryParse(zijinInfo.todayAccount, out todayAccount)
                                && decimal.TryParse(zijinInfo.unaccountProfit, out unaccountProfit)
                                && decimal.TryParse(zijinInfo.unexpiredProfit, out unexpiredProfit)
                                && decimal.TryParse(zijinInfo.credit, out credit))
                            {
                                // The new equity is formatted with this.moneyDotLen, while every
                                // other figure on the row uses four decimals.
                                zijinInfo.todayTotal = Utils.getFormatMoney_DotLenOld((todayAccount + totalFuyingHangqing + unaccountProfit + unexpiredProfit + credit + totalFushuOptionValue).ToString(), this.moneyDotLen);
                            }

                            decimal todayTotal = 0;
                            decimal promiseMoney = 0;
                            decimal freezenMoney = 0;
                            // Uses the just-recomputed todayTotal together with the pre-discount
                            // margin and frozen amounts parsed from the row's own strings.
                            if (decimal.TryParse(zijinInfo.todayTotal, out todayTotal)
                                && decimal.TryParse(zijinInfo.promiseMoney, out promiseMoney)
                                && decimal.TryParse(zijinInfo.freezenMoney, out freezenMoney))
                            {
                                // Available funds = equity − margin − frozen. From 11220 equity,
                                // 3000 margin and 500 frozen this gives 7720; if a parse fails,
                                // the server's todayCanUse stays.
                                zijinInfo.todayCanUse = Utils.getFormatMoney_DotLenOld((todayTotal - promiseMoney - freezenMoney).ToString(), this.moneyDotLen);
                            }

                            errorMsgLog.log(LogLevel.IMPORTANT, "客户端计算后的资金数据：币种=" + zijinInfo.currencyNo + ";今可用=" + zijinInfo.todayCanUse + ";今权益=" + zijinInfo.todayTotal + ";今结存=" + zijinInfo.todayAccount + ";浮盈=" + totalFuyingHangqing + ";未结平盈=" + zijinInfo.unaccountProfit + ";未到期平盈=" + zijinInfo.unexpiredProfit + ";信任额度=" + zijinInfo.credit + ";负的期权价值=" + totalFushuOptionValue + ";优惠前保证金=" + zijinInfo.promiseMoney + ";优惠前冻结资金=" + zijinInfo.freezenMoney);

                            #endregion

                            // listCurrStatus is index-aligned with ZiJinDataList, so both must
                            // always grow together; the 0 lets the first status push above 0 apply
                            // in updateLastAccountData.
                            this.listCurrStatus.Add(0);
                            this.ZiJinDataList.Add(zijinInfo);
                        }
                    }

                    // Builds the summary row only if it is not already in the list. Rows for all
                    // accounts must be in place before it is built, because its totals are summed
                    // from them.
                    if (this.ZiJinDataList.FirstOrDefault(p => p.accountNo == "基币账户") == null)
                    {
                        ZiJinInfo item = new ZiJinInfo();
                        item.accountNo = "基币账户";
                        item.currencyName = "基币";
                        item.currencyNo = this.baseCurrencyNo;
                        // The display name comes from the currency whose isBase is 1; if none is
                        // found, the fixed name set above stays.
                        CurrencyInfo currInfo = MainWindow.currencyList.FirstOrDefault(p => p.isBase == 1);
                        if (currInfo != null)
                        {
                            item.currencyName = Utils.getCurrencyNameByCurrencyNo(currInfo.currencyNo);
                        }
                        // The summary is already in base currency, so its rate is 1.
                        item.currencyRate = 1;
                        item.dataBackColor = this.other_brush_back_data;
                        item.dataFontColor = this.other_brush_font_data;
                        item.headerBackColor = this.other_brush_back_header;
                        item.headerFontColor = this.other_brush_font_header;
                        // The summed fields start at "0" so the running additions below have a
                        // number to start from.
                        item.freezenMoney = "0";
                        item.inMoney = "0";
                        item.oldAccount = "0";
                        item.oldCanUse = "0";
                        item.oldTotal = "0";
                        item.operationMoney = "0";
                        item.outMoney = "0";
                        item.prePingYing = "0";
                        item.preTotalProfit = "0";
                        item.promiseMoney = "0";
                        item.todayAccount = "0";
                        item.todayCanUse = "0";
                        item.todayTotal = "0";
                        item.todayTotalProfit = "0";
                        item.keepDeposit = "0";
                        item.unaccountProfit = "0";
                        item.unexpiredProfit = "0";
                        item.royalty = "0";

                        // Each account's amount is converted to base currency before it is added,
                        // so one four-decimal precision is used for all the sums.
                        int moneyDotLen = 4;  //算之前所有币种的金额都已经转成基币了，所以取基币的小数位数
                        // Only rows present in the list at this point are summed, and those are
                        // the rows built in the loop above.
                        for (int z = 0; z < this.ZiJinDataList.Count; z++)
                        {
                            ZiJinInfo ziJinInfo = this.ZiJinDataList[z];
                            // Each field is a running total: the current string is parsed, the
                            // account's amount converted with its currencyRate is added, and the
                            // result is formatted back. Two accounts with frozen 100 at rate 1 and
                            // 10 at rate 7 give 170.
                            item.freezenMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.freezenMoney) + Utils.transferMoneyToBase(ziJinInfo.freezenMoney, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.inMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.inMoney) + Utils.transferMoneyToBase(ziJinInfo.inMoney, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.oldAccount = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.oldAccount) + Utils.transferMoneyToBase(ziJinInfo.oldAccount, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.oldCanUse = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.oldCanUse) + Utils.transferMoneyToBase(ziJinInfo.oldCanUse, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.oldTotal = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.oldTotal) + Utils.transferMoneyToBase(ziJinInfo.oldTotal, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.operationMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.operationMoney) + Utils.transferMoneyToBase(ziJinInfo.operationMoney, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.outMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.outMoney) + Utils.transferMoneyToBase(ziJinInfo.outMoney, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.prePingYing = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.prePingYing) + Utils.transferMoneyToBase(ziJinInfo.prePingYing, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.preTotalProfit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.preTotalProfit) + Utils.transferMoneyToBase(ziJinInfo.preTotalProfit, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.promiseMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.promiseMoney) + Utils.transferMoneyToBase(ziJinInfo.promiseMoney, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.todayAccount = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.todayAccount) + Utils.transferMoneyToBase(ziJinInfo.todayAccount, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.todayCanUse = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.todayCanUse) + Utils.transferMoneyToBase(ziJinInfo.todayCanUse, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.todayTotal = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.todayTotal) + Utils.transferMoneyToBase(ziJinInfo.todayTotal, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.todayTotalProfit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.todayTotalProfit) + Utils.transferMoneyToBase(ziJinInfo.todayTotalProfit, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.keepDeposit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.keepDeposit) + Utils.transferMoneyToBase(ziJinInfo.keepDeposit, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.unaccountProfit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.unaccountProfit) + Utils.transferMoneyToBase(ziJinInfo.unaccountProfit, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.unexpiredProfit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.unexpiredProfit) + Utils.transferMoneyToBase(ziJinInfo.unexpiredProfit, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.royalty = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.royalty) + Utils.transferMoneyToBase(ziJinInfo.royalty, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            // fAddCapital and fIniEquity are summed like the others but are not
                            // given a "0" start above.
                            item.fAddCapital = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.fAddCapital) + Utils.transferMoneyToBase(ziJinInfo.fAddCapital, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                            item.fIniEquity = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.fIniEquity) + Utils.transferMoneyToBase(ziJinInfo.fIniEquity, ziJinInfo.currencyRate)).ToString(), moneyDotLen);
                        }

                        // userBalance is the summed equity minus the summed fAddCapital. For
                        // example, 11220 equity and 1000 added capital give 10220.
                        item.userBalance = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(item.todayTotal) - Utils.PaseDecimal(item.fAddCapital)).ToString(), moneyDotLen);

                        // The summary goes to index 0, and its status slot is inserted at index 0
                        // too, so the two lists stay aligned.
                        this.ZiJinDataList.Insert(0, item);
                        this.listCurrStatus.Insert(0, 0);

                        // A manual refresh ends here: the refresh button is enabled again, the
                        // flag is cleared and loading is closed. The return leaves only this UI
                        // block, so frush_Status is skipped.
                        if (this.isFrushAccountDataList)
                        {
                            this.button_FrushZijinData.IsEnabled = true;
                            this.isFrushAccountDataList = false;
                            this.endLoadData();
                            return;
                        }
                        else
                        {
                            /// 查询客户资金明细(只查当天的)
                            do_RequestLoadData(CommandCode.OPENDETAIL, false);
                        }

                    }

                    // Runs when the summary row already existed, or after the detail request on a
                    // first load.
                    frush_Status();
                }), null);

            }
            catch (Exception ex)
            {
                // Any failure in parsing, calculating or dispatching ends in the same forced-exit
                // message with the same three flags as the parse failure above.
                this.do_loaddata_exception("资金数据处理异常！系统将自动退出，请重新登录系统！", true, true, true);

                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());

                // Clears a pending manual refresh so the refresh button is enabled again and
                // loading ends.
                if (this.isFrushAccountDataList)
                {
                    this.isFrushAccountDataList = false;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.button_FrushZijinData.IsEnabled = true;
                        this.endLoadData();
                    }), null);
                }
            }
        }

        /// <summary>
        /// 更新最新资金数据
        /// </summary>
        /// <param name="obj"></param>
        private void updateLastAccountData(NetInfo obj)
        {
            try
            {
                // A single-account funds push is read into AccountInfo; its numeric fields are
                // formatted through ToString below.
                AccountInfo responseInfo = new AccountInfo(); responseInfo.MyReadString(obj.infoT);

                int posMatch = -1;
                // Finds the row index by exact accountNo. The same index is used in
                // listCurrStatus, which relies on the two lists staying aligned.
                for (int i = 0; i < this.ZiJinDataList.Count; i++)
                {
                    if (this.ZiJinDataList[i].accountNo.Equals(responseInfo.accountNo))
                    {
                        posMatch = i;
                        break;
                    }
                }

                // A push for an account that has no row is dropped; rows are never created here.
                if (posMatch == -1)
                    return;

                // A status of 0, or one not above the last applied status, is dropped. If the
                // stored status is 5, then 5 and 3 are ignored and 6 is applied, so late or
                // repeated pushes cannot overwrite newer figures.
                if (responseInfo.status == 0 || responseInfo.status <= this.listCurrStatus[posMatch])
                {
                    return;
                }

                // The status is stored before the fields are written, so a later push with the
                // same status is rejected.
                this.listCurrStatus[posMatch] = responseInfo.status;

                // The row is patched in place. todayTotal, todayCanUse, credit and the
                // base-currency summary row are not recomputed here.
                ZiJinInfo fundInfo = this.ZiJinDataList[posMatch];
                int dotLen = 4;   //下面数据来源服务器
                // The same Real/plain pairing as in the full load: the Real figure goes to the
                // plain field and the other one to the Discount field.
                fundInfo.freezenMoney = Utils.getFormatMoney_DotLenOld(responseInfo.freezenMoneyReal.ToString(), dotLen);
                fundInfo.DiscountFreezenMoney = Utils.getFormatMoney_DotLenOld(responseInfo.frozenDeposit.ToString(), dotLen);
                fundInfo.inMoney = Utils.getFormatMoney_DotLenOld(responseInfo.inMoney.ToString(), dotLen);
                fundInfo.operationMoney = Utils.getFormatMoney_DotLenOld(responseInfo.fee.ToString(), dotLen);
                fundInfo.outMoney = Utils.getFormatMoney_DotLenOld(responseInfo.outMoney.ToString(), dotLen);
                fundInfo.prePingYing = Utils.getFormatMoney_DotLenOld(responseInfo.expiredProfit.ToString(), dotLen);
                fundInfo.promiseMoney = Utils.getFormatMoney_DotLenOld(responseInfo.marginReal.ToString(), dotLen);
                fundInfo.DiscountPromiseMoney = Utils.getFormatMoney_DotLenOld(responseInfo.deposit.ToString(), dotLen);
                // money from the push becomes the row's todayAccount.
                fundInfo.todayAccount = Utils.getFormatMoney_DotLenOld(responseInfo.money.ToString(), dotLen);
                fundInfo.keepDeposit = Utils.getFormatMoney_DotLenOld(responseInfo.marginKeepReal.ToString(), dotLen);
                fundInfo.DiscountKeepMargin = Utils.getFormatMoney_DotLenOld(responseInfo.keepDeposit.ToString(), dotLen);
                fundInfo.unaccountProfit = Utils.getFormatMoney_DotLenOld(responseInfo.unaccountProfit.ToString(), dotLen);
                fundInfo.unexpiredProfit = Utils.getFormatMoney_DotLenOld(responseInfo.unexpiredProfit.ToString(), dotLen);
                fundInfo.royalty = Utils.getFormatMoney_DotLenOld(responseInfo.royalty.ToString(), dotLen);
            }
            catch (ZDException ex)
            {
                // Parse and update errors are only logged; the row keeps whatever fields were
                // written before the failure.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        #region 持仓状态更新数据处理

        /// <summary>
        /// 更新持仓状态数据：目的当下单之后，根据返回的持仓状态数据，更新持仓和资金数据
        /// </summary>
        /// <param name="obj"></param>
        private void updateHoldStatus(NetInfo obj)
        {
            try
            {
                // Position-status pushes are only parsed and queued here; the position and funds
                // rows are updated elsewhere from waitUpdateChicangInfoList.
                OrderStatusInfo responseInfo = new OrderStatusInfo();
                responseInfo.MyReadString(obj.infoT);
                // The lock guards the list, because the code that reads the queue runs outside
                // this handler.
                lock (this.waitUpdateChicangInfoList)
                {
                    // Inserting at index 0 keeps the newest entry first.
                    this.waitUpdateChicangInfoList.Insert(0, responseInfo);
                }
                errorMsgLog.log(LogLevel.IMPORTANT, "持仓状态数据加入队列成功：数据内容：" + responseInfo.MyToString());
            }
            catch (ZDException ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        #endregion

        #region 下单状态返回数据处理

        /// <summary>
        /// 下单，平仓之后，服务器返回的订单状态信息，只做缓存处理
        /// </summary>
        /// <param name="obj"></param>
        private void updateOrderStatus(NetInfo obj)
        {
            try
            {
                // Order-status pushes are only cached. Only those with an orderNumber above 0 are
                // queued, and the rest are dropped without a log entry.
                OrderStatusInfo responseInfo = new OrderStatusInfo(); responseInfo.MyReadString(obj.infoT);
                //在没有获取委托订单号时 或者 委托订单失败 时，不从下该状态队列做相应处理
                if (responseInfo.orderNumber > 0)
                {
                    // Same newest-first insert under a lock as the position-status queue.
                    lock (this.orderStatusInfoList)
                    {
                        this.orderStatusInfoList.Insert(0, responseInfo);
                    }
                    // The order number and status are written to the order log for each status
                    // that is queued.
                    orderInfoLog.log(LogLevel.IMPORTANT, "orderno=" + responseInfo.orderNo + "；status=" + responseInfo.status);
                }
            }
            catch (ZDException ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        #endregion

        /// <summary>
        /// 更新持仓总计数据
        /// </summary>
        /// <param name="responseInfo">持仓状态数据</param>
        /// <param name="heyue">持仓状态，持仓总计数据</param>
        /// <param name="dotLen">合约小数长度</param>
        private void updateChicangTotalByAccountInfo(AccountInfo responseInfo, HeYueInfo heyue, int dotLen)
        {
            try
            {
                // The decision is made outside the UI thread, and the Dispatcher block at the end
                // then adds or removes rows according to these two flags.
                bool needAdd = false;
                bool needDel = false;
                ChiCangInfo chicangTotal = null;
                ChiCangInfo chicangTotalMemo = null;

                // The live row holds formatted prices. The backup row in chicangTotalList holds
                // raw prices, apart from openPrice. Both are found by contract code only.
                lock (this.ChiCangDataList)
                {
                    //持仓总计数据，实时刷新
                    chicangTotal = this.ChiCangDataList.FirstOrDefault(p => p.code == responseInfo.contractNo);
                }
                lock (this.chicangTotalList)
                {
                    //持仓总计数据，备份着
                    chicangTotalMemo = this.chicangTotalList.FirstOrDefault(p => p.code == responseInfo.contractNo);
                }

                if (chicangTotal != null)
                {
                    // An incoming status lower than the row's is stale and ignored. An equal
                    // status is applied, so a repeat of the same update writes the same values
                    // again.
                    if (chicangTotal.status > responseInfo.status)
                    {
                        return;
                    }

                    // When both buy and sell quantities are 0 the contract is flat, and its rows
                    // are removed instead of updated.
                    if (responseInfo.buyHoldNumber == 0 && responseInfo.saleHoldNumber == 0)
                    {
                        needDel = true;
                    }
                    else
                    {
                        // The live row gets the status and prices formatted with the contract's
                        // dotLen, and quantities as plain integer strings.
                        chicangTotal.status = responseInfo.status;
                        chicangTotal.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenForDealer(responseInfo.buyHoldPrice.ToString(), dotLen);
                        chicangTotal.totalHoldBuyNumber = responseInfo.buyHoldNumber.ToString();
                        chicangTotal.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenForDealer(responseInfo.saleHoldPrice.ToString(), dotLen);
                        chicangTotal.totalHoldSaleNumber = responseInfo.saleHoldNumber.ToString();
                        // The side shown is buy whenever any buy quantity exists. Buy 2 and sell 1
                        // shows buy at buyHoldOpenPrice; buy 0 and sell 3 shows sell at
                        // saleHoldOpenPrice.
                        if (responseInfo.buyHoldNumber > 0)
                        {
                            chicangTotal.buySale = Constants.TRADE_BUYSALE_BUY;
                            chicangTotal.openPrice = Utils.getFormatMoney_DotLenForDealer(responseInfo.buyHoldOpenPrice.ToString(), dotLen);
                        }
                        else
                        {
                            chicangTotal.buySale = Constants.TRADE_BUYSALE_SALE;
                            chicangTotal.openPrice = Utils.getFormatMoney_DotLenForDealer(responseInfo.saleHoldOpenPrice.ToString(), dotLen);
                        }
                        // The backup row keeps the raw average prices but copies the formatted
                        // openPrice from the live row. Its buySale is not changed here.
                        if (chicangTotalMemo != null)
                        {
                            chicangTotalMemo.totalHoldBuyAdvPrice = responseInfo.buyHoldPrice.ToString();
                            chicangTotalMemo.totalHoldBuyNumber = responseInfo.buyHoldNumber.ToString();
                            chicangTotalMemo.openPrice = chicangTotal.openPrice.ToString();
                            chicangTotalMemo.totalHoldSaleAdvPrice = responseInfo.saleHoldPrice.ToString();
                            chicangTotalMemo.totalHoldSaleNumber = responseInfo.saleHoldNumber.ToString();
                            chicangTotalMemo.status = responseInfo.status;
                        }
                    }
                }
                else
                {
                    //没有指定合约的持仓总计数据
                    if (responseInfo.buyHoldNumber == 0 && responseInfo.saleHoldNumber == 0)
                    {
                        // A flat update for a contract with no row has nothing to remove, so it is
                        // dropped.
                        return;
                    }

                    needAdd = true;

                    // A new backup row is built first with raw prices and contract details from
                    // heyue.
                    chicangTotalMemo = new ChiCangInfo();
                    chicangTotalMemo.code = responseInfo.contractNo;
                    chicangTotalMemo.jiaoyisuo_code = responseInfo.exchangeNo;
                    chicangTotalMemo.accountNo = responseInfo.accountNo;
                    chicangTotalMemo.codeType = heyue.productType;
                    chicangTotalMemo.currencyNo = heyue.currencyNo;
                    chicangTotalMemo.currencyName = heyue.currencyName;
                    chicangTotalMemo.dataBackColor = this.other_brush_back_data;
                    chicangTotalMemo.dataFontColor = this.other_brush_font_data;
                    chicangTotalMemo.headerBackColor = this.other_brush_back_header;
                    chicangTotalMemo.headerFontColor = this.other_brush_font_header;
                    chicangTotalMemo.name = heyue.name;
                    chicangTotalMemo.tradeAddress = heyue.jiaoyisuo_name;
                    chicangTotalMemo.totalHoldBuyAdvPrice = responseInfo.buyHoldPrice.ToString();
                    chicangTotalMemo.totalHoldBuyNumber = responseInfo.buyHoldNumber.ToString();
                    chicangTotalMemo.totalHoldSaleAdvPrice = responseInfo.saleHoldPrice.ToString();
                    chicangTotalMemo.totalHoldSaleNumber = responseInfo.saleHoldNumber.ToString();
                    if (responseInfo.buyHoldNumber > 0)
                    {
                        chicangTotalMemo.buySale = Constants.TRADE_BUYSALE_BUY;
                        chicangTotalMemo.openPrice = Utils.getFormatMoney_DotLenForDealer(responseInfo.buyHoldOpenPrice.ToString(), dotLen);
                    }
                    else
                    {
                        chicangTotalMemo.buySale = Constants.TRADE_BUYSALE_SALE;
                        chicangTotalMemo.openPrice = Utils.getFormatMoney_DotLenForDealer(responseInfo.saleHoldOpenPrice.ToString(), dotLen);
                    }
                    // The status is stored so that later updates for this contract can be checked
                    // against it.
                    chicangTotalMemo.status = responseInfo.status;

                    // The live row is a clone of the backup row with its prices formatted, so the
                    // two objects can change separately.
                    chicangTotal = cloneChiCangInfo(chicangTotalMemo);
                    chicangTotal.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenForDealer(chicangTotalMemo.totalHoldBuyAdvPrice, dotLen);
                    chicangTotal.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenForDealer(chicangTotalMemo.totalHoldSaleAdvPrice, dotLen);
                    chicangTotal.openPrice = Utils.getFormatMoney_DotLenForDealer(chicangTotalMemo.openPrice, dotLen);
                }

                // Invoke runs the list changes on the UI thread and blocks until they finish.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (needAdd)
                    {
                        // addChicangTotalData receives both the live row and the backup row.
                        this.addChicangTotalData(chicangTotal, chicangTotalMemo);
                    }

                    if (needDel)
                    {
                        // The grid selection is cleared before its row is removed.
                        if (this.dataGrid_ChiCang.SelectedIndex >= 0)
                        {
                            this.dataGrid_ChiCang.SelectedIndex = -1;
                        }

                        lock (this.ChiCangDataList)
                        {
                            // The row is removed under the same lock used for the lookup, because
                            // other code reads ChiCangDataList under that lock.
                            this.ChiCangDataList.Remove(chicangTotal);
                        }
                        // The backup row is removed only if one was found; otherwise only the live
                        // row goes.
                        if (chicangTotalMemo != null)
                        {
                            lock (this.chicangTotalList)
                            {
                                this.chicangTotalList.Remove(chicangTotalMemo);
                            }
                        }
                    }
                }), null);
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failed update leaves the position rows as they were
                // before it.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        #endregion
    }
}
