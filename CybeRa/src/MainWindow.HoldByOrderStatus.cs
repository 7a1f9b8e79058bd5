/*
 * Applies position (持仓) updates from the trading back end to two parallel lists on MainWindow:
 * ChiCangDataList, whose entries hold display-formatted prices, and chicangTotalList, a memo list
 * whose entries are updated with unformatted prices. Both methods find existing entries by
 * contract code and skip a response whose status number is lower than the stored one. They update
 * matching entries in place on the calling thread, then hand any additions and removals to the UI
 * thread through Dispatcher.Invoke. The first method keeps one row per contract, built from
 * order-status data, and picks that row's side from the buy quantity. The LME method keeps
 * separate buy and sale rows per contract, built from account data. Every lookup and removal locks
 * the list it touches, and any exception is logged rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using CybeRa.common;
using System.Windows;
using CommonClassLib;

namespace CybeRa
{
    /// <summary>
    /// 主界面中【持仓数据】部分的逻辑实现。之所以拆分这部分逻辑是因为MainWindow类中的代码太多。
    /// 代码内容为针对持仓数据的处理函数。
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Merges one OrderStatusInfo into the single position row for responseInfo.contractNo,
        /// using dotLen as the price decimals and moneyDotLen as the margin decimals. A call ends
        /// in one of these outcomes: a stale response is dropped, a closed position is deleted, an
        /// existing row is updated, a new row is added, or nothing happens when a new contract has
        /// no holdings.
        /// </summary>
        private void updateChicangTotalByOrderStatusInfo(OrderStatusInfo responseInfo, HeYueInfo heyue, int dotLen)
        {
            try
            {
                errorMsgLog.log(LogLevel.IMPORTANT, "开始根据持仓状态数据更新持仓数据：数据内容：" + responseInfo.MyToString());

                // These flags carry the decision made on this thread into the Dispatcher block
                // below, and at most one of them is set in a call.
                Boolean needAdd = false;
                Boolean needDel = false;
                ChiCangInfo chicangTotal = null;
                ChiCangInfo chicangTotalMemo = null;

                //持仓 需要更新的持仓数据
                lock (ChiCangDataList)
                {
                        // Matching is on contract code only, so this method treats a contract as
                        // one row; if several rows share the code, FirstOrDefault takes the first.
                        chicangTotal = ChiCangDataList.FirstOrDefault(p => p.code == responseInfo.contractNo);
                }
                lock (chicangTotalList)
                {
                    // The memo entry is looked up on its own and can be null even when a display
                    // row exists, which is why later memo updates and removals check for null.
                    chicangTotalMemo = chicangTotalList.FirstOrDefault(p => p.code == responseInfo.contractNo);
                }
                if (chicangTotal != null)
                {
                    errorMsgLog.log(LogLevel.IMPORTANT, "更新前持仓量：持买：" + chicangTotal.totalHoldBuyNumber + "；持卖：" + chicangTotal.totalHoldSaleNumber);
                    // Status works as a sequence number: with stored 7, an incoming 6 is discarded
                    // while an incoming 7 is applied again, because only a strictly greater stored
                    // value rejects it.
                    if (chicangTotal.status > responseInfo.status)
                    {
                        lock (waitUpdateChicangInfoList)
                        {
                            // Removing the response from waitUpdateChicangInfoList marks it as
                            // handled; within this method that happens only on the two
                            // early-return paths.
                            waitUpdateChicangInfoList.Remove(responseInfo);
                        }

                        errorMsgLog.log(LogLevel.IMPORTANT, "持仓状态号比现有的小，不更新持仓！原状态号：" + chicangTotal.status + "；新状态号：" + responseInfo.status);

                        return;
                    }
                    // Status is written before the quantity check, so even a row about to be
                    // deleted records the newest status.
                    chicangTotal.status = responseInfo.status;
                    // Both quantities at zero means the position is closed; the fields are zeroed
                    // so the object holds zeros until the UI thread removes it.
                    if (responseInfo.buyHoldNumber == 0 && responseInfo.saleHoldNumber == 0)
                    {
                        chicangTotal.totalHoldBuyNumber = "0";
                        chicangTotal.totalHoldBuyAdvPrice = "0";
                        chicangTotal.totalHoldSaleNumber = "0";
                        chicangTotal.totalHoldSaleAdvPrice = "0";

                        errorMsgLog.log(LogLevel.IMPORTANT, "更新后持仓量清空，需要删除持仓数据：持买：" + chicangTotal.totalHoldBuyNumber + "；持卖：" + chicangTotal.totalHoldSaleNumber);

                        needDel = true;
                    }
                    else
                    {

                        // The display row stores prices rounded through ChinaRound with dotLen,
                        // kept as strings.
                        chicangTotal.totalHoldBuyAdvPrice = (CybeRa.common.Utils.ChinaRound(responseInfo.buyHoldPrice, dotLen)).ToString();
                        chicangTotal.totalHoldBuyNumber = responseInfo.buyHoldNumber.ToString();
                        chicangTotal.totalHoldSaleAdvPrice = (CybeRa.common.Utils.ChinaRound(responseInfo.saleHoldPrice, dotLen)).ToString();
                        chicangTotal.totalHoldSaleNumber = responseInfo.saleHoldNumber.ToString();
                        // The buy quantity alone decides the side: any positive buy count makes
                        // this a buy row even if the sale quantity is also positive; otherwise the
                        // sale open price and sale margin are used.
                        if (responseInfo.buyHoldNumber > 0)
                        {
                            chicangTotal.buySale = Constants.TRADE_BUYSALE_BUY;
                            chicangTotal.openPrice = (CybeRa.common.Utils.ChinaRound(responseInfo.buyHoldOpenPrice, dotLen)).ToString();
                            // Margin is rounded with moneyDotLen, not the contract's dotLen.
                            chicangTotal.holdMargin = (CybeRa.common.Utils.ChinaRound(responseInfo.holdMarginBuy, moneyDotLen)).ToString();
                        }
                        else
                        {
                            chicangTotal.buySale = Constants.TRADE_BUYSALE_SALE;
                            chicangTotal.openPrice = (CybeRa.common.Utils.ChinaRound(responseInfo.saleHoldOpenPrice, dotLen)).ToString();
                            chicangTotal.holdMargin = (CybeRa.common.Utils.ChinaRound(responseInfo.holdMarginSale, moneyDotLen)).ToString();
                        }

                        // The memo takes the raw, unrounded prices straight from the response but
                        // copies the already-rounded openPrice and holdMargin from the display
                        // row; its buySale is not touched here.
                        if (chicangTotalMemo != null)
                        {
                            chicangTotalMemo.totalHoldBuyAdvPrice = responseInfo.buyHoldPrice.ToString();
                            chicangTotalMemo.totalHoldBuyNumber = responseInfo.buyHoldNumber.ToString();
                            chicangTotalMemo.openPrice = chicangTotal.openPrice;
                            chicangTotalMemo.totalHoldSaleAdvPrice = responseInfo.saleHoldPrice.ToString();
                            chicangTotalMemo.totalHoldSaleNumber = responseInfo.saleHoldNumber.ToString();
                            chicangTotalMemo.status = responseInfo.status;
                            chicangTotalMemo.holdMargin = chicangTotal.holdMargin;
                        }

                        errorMsgLog.log(LogLevel.IMPORTANT, "更新后持仓量：持买：" + chicangTotal.totalHoldBuyNumber + "；持卖：" + chicangTotal.totalHoldSaleNumber);
                    }
                }
                else
                {

                    errorMsgLog.log(LogLevel.IMPORTANT, "需要生成新的持仓数据");

                    // With no existing row and no holdings there is nothing to show, so the
                    // response is marked handled and dropped.
                    if (responseInfo.buyHoldNumber == 0 && responseInfo.saleHoldNumber == 0)
                    {
                        lock (waitUpdateChicangInfoList)
                        {
                            waitUpdateChicangInfoList.Remove(responseInfo);
                        }

                        errorMsgLog.log(LogLevel.IMPORTANT, "新数据无持仓，不需要插入新数据");

                        return;
                    }
                    needAdd = true;
                    // The new memo is filled in completely first, including the window's
                    // other_brush colours, and on this path it carries rounded prices as well.
                    chicangTotalMemo = new ChiCangInfo();

                    chicangTotalMemo.dotLen = dotLen;
                    chicangTotalMemo.code = responseInfo.contractNo;
                    chicangTotalMemo.jiaoyisuo_code = responseInfo.exchangeNo;
                    chicangTotalMemo.accountNo = responseInfo.accountNo;
                    chicangTotalMemo.codeType = heyue.productType;
                    chicangTotalMemo.currencyNo = heyue.currencyNo;
                    chicangTotalMemo.currencyName = heyue.currencyName;
                    chicangTotalMemo.dataBackColor = other_brush_back_data;
                    chicangTotalMemo.dataFontColor = other_brush_font_data;
                    chicangTotalMemo.headerBackColor = other_brush_back_header;
                    chicangTotalMemo.headerFontColor = other_brush_font_header;
                    chicangTotalMemo.name = heyue.name;
                    chicangTotalMemo.tradeAddress = heyue.jiaoyisuo_name;
                    chicangTotalMemo.totalHoldBuyAdvPrice = (CybeRa.common.Utils.ChinaRound(responseInfo.buyHoldPrice, dotLen)).ToString();
                    chicangTotalMemo.totalHoldBuyNumber = responseInfo.buyHoldNumber.ToString();
                    chicangTotalMemo.totalHoldSaleAdvPrice = (CybeRa.common.Utils.ChinaRound(responseInfo.saleHoldPrice, dotLen)).ToString();
                    chicangTotalMemo.totalHoldSaleNumber = responseInfo.saleHoldNumber.ToString();
                    if (responseInfo.buyHoldNumber > 0)
                    {
                        chicangTotalMemo.buySale = Constants.TRADE_BUYSALE_BUY;
                        chicangTotalMemo.openPrice = (CybeRa.common.Utils.ChinaRound(responseInfo.buyHoldOpenPrice, dotLen)).ToString();
                        chicangTotalMemo.holdMargin = (CybeRa.common.Utils.ChinaRound(responseInfo.holdMarginBuy, moneyDotLen)).ToString();
                    }
                    else
                    {
                        chicangTotalMemo.buySale = Constants.TRADE_BUYSALE_SALE;
                        chicangTotalMemo.openPrice = (CybeRa.common.Utils.ChinaRound(responseInfo.saleHoldOpenPrice, dotLen)).ToString();
                        chicangTotalMemo.holdMargin = (CybeRa.common.Utils.ChinaRound(responseInfo.holdMarginSale, moneyDotLen)).ToString();
                    }

                    chicangTotalMemo.status = responseInfo.status;

                    // Cloning gives the display row its own object, separate from the memo; both
                    // are passed to addChicangTotalData on the UI thread.
                    chicangTotal = cloneChiCangInfo(chicangTotalMemo);
                    errorMsgLog.log(LogLevel.IMPORTANT, "新数据持仓量：持买：" + chicangTotal.totalHoldBuyNumber + "；持卖：" + chicangTotal.totalHoldSaleNumber);
                }

                // Invoke is synchronous, so this method returns only after the UI thread has run
                // the add or remove; field changes made above already happened on the calling
                // thread.
                this.Dispatcher.Invoke(new Action(delegate
                {

                    if (needAdd)
                    {
                        addChicangTotalData(chicangTotal, chicangTotalMemo);
                    }
                    else if (needDel)
                    {
                        // Any grid selection is dropped before the removal, so no selected index
                        // remains when the row goes away.
                        if (dataGrid_ChiCang.SelectedIndex >= 0)
                        {
                            dataGrid_ChiCang.SelectedIndex = -1;
                        }

                        lock (ChiCangDataList)
                        {
                            // Removal is by reference, using the same object that the earlier
                            // FirstOrDefault lookup returned.
                            ChiCangDataList.Remove(chicangTotal);
                        }
                        if (chicangTotalMemo != null)
                        {
                            lock (chicangTotalList)
                            {
                                chicangTotalList.Remove(chicangTotalMemo);
                            }
                        }
                    }
                }), null);
            }
            catch (Exception ee)
            {
                // Target site, message, stack trace and full text are logged together; the caller
                // sees no exception, and any add or delete not yet carried out is not applied.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }


        /// <summary>
        /// LME variant driven by AccountInfo that keeps up to two rows per contract, keyed by code
        /// plus buySale, and handles each side on its own. A positive quantity updates or adds that
        /// side's row, and a zero quantity deletes the existing row. Prices are formatted through
        /// getFormatMoney_DotLenOld from their string form, and this path sets no margin or dotLen.
        /// </summary>
        private void updateChicangTotalByAccountInfo_LME(AccountInfo responseInfo, HeYueInfo heyue, int dotLen)
        {

            try
            {
                // Both sides can change in one call; for example, buy 3 and sale 0 with an
                // existing sale row updates or adds the buy row and deletes the sale row.
                Boolean needAddBuy = false;
                Boolean needDelBuy = false;
                Boolean needAddSale = false;
                Boolean needDelSale = false;
                ChiCangInfo chicangTotal = null;
                ChiCangInfo chicangTotalMemo = null;
                ChiCangInfo chicangTotalSale = null;
                ChiCangInfo chicangTotalSaleMemo = null;
                if (responseInfo.buyHoldNumber > 0)
                {
                    //持买 需要更新的持仓数据
                    lock (ChiCangDataList)
                    {
                        chicangTotal = ChiCangDataList.FirstOrDefault(p => p.code == responseInfo.contractNo && p.buySale == Constants.TRADE_BUYSALE_BUY);
                    }
                    if (chicangTotal != null)
                    {
                        // The stale check is made per side, but returning here abandons the whole
                        // call, including the sale side and the UI step.
                        if (chicangTotal.status > responseInfo.status)
                        {
                            return;
                        }
                        chicangTotal.status = responseInfo.status;
                        // The display row gets formatted prices, while the memo below receives raw
                        // strings from the response.
                        chicangTotal.totalHoldBuyAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(responseInfo.buyHoldPrice.ToString(), dotLen);
                        chicangTotal.totalHoldBuyNumber = responseInfo.buyHoldNumber.ToString();
                        chicangTotal.openPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(responseInfo.buyHoldOpenPrice.ToString(), dotLen);

                        lock (chicangTotalList)
                        {
                            // The memo key uses chicangTotal.buySale, which the lookup above
                            // guarantees is the buy constant.
                            chicangTotalMemo = chicangTotalList.FirstOrDefault(p => p.code == responseInfo.contractNo && p.buySale == chicangTotal.buySale);
                        }
                        if (chicangTotalMemo != null)
                        {
                            chicangTotalMemo.totalHoldBuyAdvPrice = responseInfo.buyHoldPrice.ToString();
                            chicangTotalMemo.totalHoldBuyNumber = responseInfo.buyHoldNumber.ToString();
                            chicangTotalMemo.openPrice = chicangTotal.openPrice;
                        }
                    }
                    else
                    {
                        needAddBuy = true;
                        // A new buy memo sets its sale price and quantity to "0" because this row
                        // carries only buy quantities; the sale side mirrors this.
                        chicangTotalMemo = new ChiCangInfo();
                        chicangTotalMemo.code = responseInfo.contractNo;
                        chicangTotalMemo.jiaoyisuo_code = responseInfo.exchangeNo;
                        chicangTotalMemo.accountNo = responseInfo.accountNo;
                        chicangTotalMemo.codeType = heyue.productType;
                        chicangTotalMemo.currencyNo = heyue.currencyNo;
                        chicangTotalMemo.currencyName = heyue.currencyName;
                        chicangTotalMemo.dataBackColor = other_brush_back_data;
                        chicangTotalMemo.dataFontColor = other_brush_font_data;
                        chicangTotalMemo.headerBackColor = other_brush_back_header;
                        chicangTotalMemo.headerFontColor = other_brush_font_header;
                        chicangTotalMemo.name = heyue.name;
                        chicangTotalMemo.tradeAddress = heyue.jiaoyisuo_name;

                        chicangTotalMemo.buySale = Constants.TRADE_BUYSALE_BUY;
                        chicangTotalMemo.status = responseInfo.status;
                        chicangTotalMemo.totalHoldBuyAdvPrice = responseInfo.buyHoldPrice.ToString();
                        chicangTotalMemo.totalHoldBuyNumber = responseInfo.buyHoldNumber.ToString();
                        chicangTotalMemo.openPrice = responseInfo.buyHoldOpenPrice.ToString();
                        chicangTotalMemo.totalHoldSaleAdvPrice = "0";
                        chicangTotalMemo.totalHoldSaleNumber = "0";

                        // Only the clone's price fields are formatted to dotLen; the memo keeps
                        // the raw strings, so the two objects differ in price text.
                        chicangTotal = cloneChiCangInfo(chicangTotalMemo);
                        chicangTotal.totalHoldBuyAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(chicangTotalMemo.totalHoldBuyAdvPrice, dotLen);
                        chicangTotal.totalHoldSaleAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(chicangTotalMemo.totalHoldSaleAdvPrice, dotLen);
                        chicangTotal.openPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(chicangTotalMemo.openPrice, dotLen);
                    }
                }
                else
                {
                    // A zero buy quantity deletes any existing buy row, along with its memo if one
                    // is found. This delete path makes no status comparison, so the row is removed
                    // whatever its stored status.
                    lock (ChiCangDataList)
                    {
                        chicangTotal = ChiCangDataList.FirstOrDefault(p => p.code == responseInfo.contractNo && p.buySale == Constants.TRADE_BUYSALE_BUY);
                    }
                    if (chicangTotal != null)
                    {
                        needDelBuy = true;
                        chicangTotalMemo = null;
                        lock (chicangTotalList)
                        {
                            chicangTotalMemo = chicangTotalList.FirstOrDefault(p => p.code == responseInfo.contractNo && p.buySale == chicangTotal.buySale);
                        }
                    }
                }

                if (responseInfo.saleHoldNumber > 0)
                {
                    chicangTotalSale = null;
                    lock (ChiCangDataList)
                    {
                        chicangTotalSale = ChiCangDataList.FirstOrDefault(p => p.code == responseInfo.contractNo && p.buySale == Constants.TRADE_BUYSALE_SALE);
                    }
                    if (chicangTotalSale != null)
                    {
                        // The same stale rule applies to the sale row; returning here skips the UI
                        // step entirely, so no add or delete for either side happens in this call.
                        if (chicangTotalSale.status > responseInfo.status)
                        {
                            return;
                        }
                        chicangTotalSale.status = responseInfo.status;
                        chicangTotalSale.totalHoldSaleAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(responseInfo.saleHoldPrice.ToString(), dotLen);
                        chicangTotalSale.totalHoldSaleNumber = responseInfo.saleHoldNumber.ToString();
                        chicangTotalSale.openPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(responseInfo.saleHoldOpenPrice.ToString(), dotLen);

                        chicangTotalSaleMemo = null;
                        lock (chicangTotalList)
                        {
                            // The memo key reuses the found row's buySale, which here is the sale
                            // constant.
                            chicangTotalSaleMemo = chicangTotalList.FirstOrDefault(p => p.code == responseInfo.contractNo && p.buySale == chicangTotalSale.buySale);
                        }
                        if (chicangTotalSaleMemo != null)
                        {
                            chicangTotalSaleMemo.openPrice = chicangTotalSale.openPrice;
                            chicangTotalSaleMemo.totalHoldSaleAdvPrice = responseInfo.saleHoldPrice.ToString();
                            chicangTotalSaleMemo.totalHoldSaleNumber = responseInfo.saleHoldNumber.ToString();
                        }
                    }
                    else
                    {
                        needAddSale = true;
                        // This mirrors the new buy row: the buy price and quantity are "0", and
                        // the sale fields come raw from the response.
                        chicangTotalSaleMemo = new ChiCangInfo();
                        chicangTotalSaleMemo.code = responseInfo.contractNo;
                        chicangTotalSaleMemo.jiaoyisuo_code = responseInfo.exchangeNo;
                        chicangTotalSaleMemo.accountNo = responseInfo.accountNo;
                        chicangTotalSaleMemo.codeType = heyue.productType;
                        chicangTotalSaleMemo.currencyNo = heyue.currencyNo;
                        chicangTotalSaleMemo.currencyName = heyue.currencyName;
                        chicangTotalSaleMemo.dataBackColor = other_brush_back_data;
                        chicangTotalSaleMemo.dataFontColor = other_brush_font_data;
                        chicangTotalSaleMemo.headerBackColor = other_brush_back_header;
                        chicangTotalSaleMemo.headerFontColor = other_brush_font_header;
                        chicangTotalSaleMemo.name = heyue.name;
                        chicangTotalSaleMemo.tradeAddress = heyue.jiaoyisuo_name;

                        chicangTotalSaleMemo.buySale = Constants.TRADE_BUYSALE_SALE;
                        chicangTotalSaleMemo.status = responseInfo.status;
                        chicangTotalSaleMemo.totalHoldBuyAdvPrice = "0";
                        chicangTotalSaleMemo.totalHoldBuyNumber = "0";
                        chicangTotalSaleMemo.openPrice = responseInfo.saleHoldOpenPrice.ToString();
                        chicangTotalSaleMemo.totalHoldSaleAdvPrice = responseInfo.saleHoldPrice.ToString();
                        chicangTotalSaleMemo.totalHoldSaleNumber = responseInfo.saleHoldNumber.ToString();

                        // As on the buy side, only the clone's price strings are formatted, and
                        // the memo keeps the raw values.
                        chicangTotalSale = cloneChiCangInfo(chicangTotalSaleMemo);
                        chicangTotalSale.totalHoldBuyAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(chicangTotalSaleMemo.totalHoldBuyAdvPrice, dotLen);
                        chicangTotalSale.totalHoldSaleAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(chicangTotalSaleMemo.totalHoldSaleAdvPrice, dotLen);
                        chicangTotalSale.openPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(chicangTotalSaleMemo.openPrice, dotLen);
                    }
                }
                else
                {
                    chicangTotalSale = null;
                    lock (ChiCangDataList)
                    {
                        // A zero sale quantity marks any existing sale row, together with its memo
                        // if found, for removal, again without a status check.
                        chicangTotalSale = ChiCangDataList.FirstOrDefault(p => p.code == responseInfo.contractNo && p.buySale == Constants.TRADE_BUYSALE_SALE);
                    }
                    if (chicangTotalSale != null)
                    {
                        needDelSale = true;
                        chicangTotalSaleMemo = null;
                        lock (chicangTotalList)
                        {
                            chicangTotalSaleMemo = chicangTotalList.FirstOrDefault(p => p.code == responseInfo.contractNo && p.buySale == chicangTotalSale.buySale);

                        }
                    }
                }


                // On the UI thread, additions run first, then removals from ChiCangDataList, then
                // removals from chicangTotalList; each list is locked once for both sides.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    if (needAddBuy)
                    {
                        addChicangTotalData(chicangTotal, chicangTotalMemo);
                    }

                    if (needAddSale)
                    {
                        addChicangTotalData(chicangTotalSale, chicangTotalSaleMemo);
                    }
                    lock (ChiCangDataList)
                    {
                        if (needDelBuy)
                        {
                            // Removal is by reference, using the object returned by the earlier
                            // lookup for that side.
                            ChiCangDataList.Remove(chicangTotal);
                        }
                        if (needDelSale)
                        {
                            ChiCangDataList.Remove(chicangTotalSale);
                        }
                    }

                    lock (chicangTotalList)
                    {
                        if (needDelBuy)
                        {
                            // A memo is removed only if the earlier lookup found one; a display
                            // row can be deleted while its memo is absent.
                            if (chicangTotalMemo != null)
                            {
                                chicangTotalList.Remove(chicangTotalMemo);
                            }
                        }
                        if (needDelSale)
                        {
                            if (chicangTotalSaleMemo != null)
                            {
                                chicangTotalList.Remove(chicangTotalSaleMemo);
                            }
                        }
                    }
                }), null);
            }
            catch (Exception dg)
            {
                // Exceptions are logged with full detail and swallowed, the same way as in the
                // order-status method.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, dg.TargetSite + dg.Message + dg.StackTrace + dg.ToString());
            }
        }
    }
}
