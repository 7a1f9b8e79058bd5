/*
 * Applies exchange status pushes to the main window's bound collections for positions,
 * stop-loss/take-profit records and orders. The LME position update works out, off the UI thread,
 * which buy and sale rows to change, create or delete. It then applies inserts and removals to
 * ChiCangDataList and chicangTotalList inside one synchronous Dispatcher.Invoke. The order
 * updaters merge fill counts, prices, fees and status into an existing WeiTuoInfo, drop stale
 * pushes and sync the matching pending-order row. Each shared list is locked around its own read
 * or write. Every method catches its exceptions and logs them, so callers never see a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Win32;
using AuthCommon;
using CommonClassLib;
using System.Management;

using System.Collections.ObjectModel;
using CybeRa.common;
using CybeRa.bean;
using System.Net.Sockets;
using System.Windows.Threading;
using System.Diagnostics;
using ActivityLibraryComFunction;

namespace CybeRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 根据本地持仓更新持仓集合数据（交易所LME的）
        /// </summary>
        /// <param name="responseInfo"></param>
        /// <param name="heyue"></param>
        private void updateChicangTotalByOrderStatusInfo_LME(OrderStatusInfo responseInfo, HeYueInfo heyue, int dotLen)
        {
            // Any exception in the lookups or field updates ends up in the outer catch and is only
            // logged. Any exception inside the dispatched UI block is caught and logged there
            // instead.
            try
            {
                errorMsgLog.log(LogLevel.IMPORTANT, "开始根据持仓状态数据更新LME持仓数据：数据内容：" + responseInfo.MyToString());

                // These flags are decided here, off the UI thread, but applied later in the
                // Dispatcher block. For example, a response with buyHoldNumber 0 and
                // saleHoldNumber 3, where only a buy row exists, sets needDelBuy and needAddSale.
                // The UI block then adds the sale rows first and removes the buy rows after.
                bool needAddBuy = false;//是否需要生成新的单
                bool needDelBuy = false;//是否需要删除
                bool needAddSale = false;//是否需要生成新的单
                bool needDelSale = false;//是否需要删除

                // chicangTotal and chicangTotalSale refer to rows in ChiCangDataList. The two Memo
                // variables refer to the matching rows in chicangTotalList. Each side is tracked
                // as a pair so that both lists get the same add or delete.
                ChiCangInfo chicangTotal = null;
                ChiCangInfo chicangTotalMemo = null;
                ChiCangInfo chicangTotalSale = null;
                ChiCangInfo chicangTotalSaleMemo = null;

                // A positive buy holding means update an existing buy row or create one. Zero or
                // less means any existing buy row for this contract is scheduled for deletion.
                if (responseInfo.buyHoldNumber > 0)
                {
                    lock (ChiCangDataList)
                    {
                        // Rows are keyed by contract code plus direction. Only the first match is
                        // used.
                        chicangTotal = ChiCangDataList.FirstOrDefault(p => p.code == responseInfo.contractNo && p.buySale == Constants.TRADE_BUYSALE_BUY);
                    }
                    if (chicangTotal != null)
                    {
                        errorMsgLog.log(LogLevel.IMPORTANT, "持买更新，更新前持仓量：持买：" + chicangTotal.totalHoldBuyNumber+"；持卖："+chicangTotal.totalHoldSaleNumber);
                        // This is a stale-push guard: an incoming status number lower than the
                        // stored one is discarded and removed from waitUpdateChicangInfoList. An
                        // equal status number still passes. The return leaves the whole method, so
                        // the sale side is not processed for this response either.
                        if (chicangTotal.status > responseInfo.status)
                        {
                            lock (waitUpdateChicangInfoList)
                            {
                                waitUpdateChicangInfoList.Remove(responseInfo);
                            }
                            errorMsgLog.log(LogLevel.IMPORTANT, "持仓状态号比现有的小，不更新持仓！原状态号：" + chicangTotal.status + "；新状态号：" + responseInfo.status);
                            return;
                        }
                        // The status is stored before the values so the next push is compared
                        // against this one.
                        chicangTotal.status = responseInfo.status;
                        // Prices are rounded to the contract's dotLen and margin to moneyDotLen.
                        // All values are stored as strings.
                        chicangTotal.totalHoldBuyAdvPrice = Utils.ChinaRound(responseInfo.buyHoldPrice, dotLen) + "";
                        chicangTotal.totalHoldBuyNumber = responseInfo.buyHoldNumber + "";
                        chicangTotal.openPrice = Utils.ChinaRound(responseInfo.buyHoldOpenPrice, dotLen) + "";
                        chicangTotal.holdMargin = Utils.ChinaRound(responseInfo.holdMarginBuy, moneyDotLen) + "";

                        lock (chicangTotalList)
                        {
                            // The second list is matched with the direction of the row just found,
                            // which is buy on this path.
                            chicangTotalMemo = chicangTotalList.FirstOrDefault(p => p.code == responseInfo.contractNo && p.buySale == chicangTotal.buySale);
                        }
                        if (chicangTotalMemo != null)
                        {
                            // The memo row gets the raw buyHoldPrice as text. openPrice and
                            // holdMargin are copied from the already rounded values on the data
                            // row.
                            chicangTotalMemo.totalHoldBuyAdvPrice = responseInfo.buyHoldPrice + "";
                            chicangTotalMemo.totalHoldBuyNumber = responseInfo.buyHoldNumber + "";
                            chicangTotalMemo.openPrice = chicangTotal.openPrice + "";
                            chicangTotalMemo.holdMargin = chicangTotal.holdMargin;
                        }
                        errorMsgLog.log(LogLevel.IMPORTANT, "更新后持买仓量：持买：" + chicangTotal.totalHoldBuyNumber + "；持卖：" + chicangTotal.totalHoldSaleNumber);
                    }
                    else
                    {
                        errorMsgLog.log(LogLevel.IMPORTANT, "需要生成新的持买仓数据");
                        needAddBuy = true;
                        // No buy row exists yet, so a full record is built from the response, the
                        // contract's HeYueInfo and the window's brushes. The sale-side fields are
                        // set to "0".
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
                        chicangTotalMemo.buySale = Constants.TRADE_BUYSALE_BUY;
                        chicangTotalMemo.status = responseInfo.status;
                        chicangTotalMemo.totalHoldBuyAdvPrice = Utils.ChinaRound(responseInfo.buyHoldPrice, dotLen) + "";
                        chicangTotalMemo.totalHoldBuyNumber = responseInfo.buyHoldNumber + "";
                        chicangTotalMemo.openPrice = Utils.ChinaRound(responseInfo.buyHoldOpenPrice, dotLen) + "";
                        chicangTotalMemo.totalHoldSaleAdvPrice = "0";
                        chicangTotalMemo.totalHoldSaleNumber = "0";
                        chicangTotalMemo.holdMargin = Utils.ChinaRound(responseInfo.holdMarginBuy, moneyDotLen) + "";

                        // The ChiCangDataList row is produced by cloneChiCangInfo from the memo.
                        // Both objects are handed to addChicangTotalData on the UI thread.
                        chicangTotal = cloneChiCangInfo(chicangTotalMemo);

                        errorMsgLog.log(LogLevel.IMPORTANT, "新数据持仓量：持买：" + chicangTotal.totalHoldBuyNumber + "；持卖：" + chicangTotal.totalHoldSaleNumber);
                    }
                }
                else
                {
                    // The lookup is the same as above, but only to find a buy row that must now go
                    // away.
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
                            // The memo row may be missing. In that case only the ChiCangDataList
                            // row is removed later, because of the null check in the UI block.
                            chicangTotalMemo = chicangTotalList.FirstOrDefault(p => p.code == responseInfo.contractNo && p.buySale == chicangTotal.buySale);
                        }
                        errorMsgLog.log(LogLevel.IMPORTANT, "更新后持买仓量清空，需要删除持买仓数据：持买：" + chicangTotal.totalHoldBuyNumber + "；持卖：" + chicangTotal.totalHoldSaleNumber);
                    }
                }
                
                //---处理持卖
                if (responseInfo.saleHoldNumber > 0)
                {
                    // The sale side mirrors the buy side, with the same key, guard and
                    // create/delete rules, using the TRADE_BUYSALE_SALE direction.
                    chicangTotalSale = null;
                    lock (ChiCangDataList)
                    {
                        chicangTotalSale = ChiCangDataList.FirstOrDefault(p => p.code == responseInfo.contractNo && p.buySale == Constants.TRADE_BUYSALE_SALE);
                    }
                    if (chicangTotalSale != null)
                    {
                        errorMsgLog.log(LogLevel.IMPORTANT, "持卖更新，更新前持仓量：持买：" + chicangTotalSale.totalHoldBuyNumber + "；持卖：" + chicangTotalSale.totalHoldSaleNumber);
                        // If this guard returns, the buy-side fields changed in place above stay
                        // changed. Any buy add or delete decided above is not applied, since the
                        // Dispatcher block is never reached.
                        if (chicangTotalSale.status > responseInfo.status)
                        {
                            lock (waitUpdateChicangInfoList)
                            {
                                waitUpdateChicangInfoList.Remove(responseInfo);
                            }
                            errorMsgLog.log(LogLevel.IMPORTANT, "持仓状态号比现有的小，不更新持仓！原状态号：" + chicangTotalSale.status + "；新状态号：" + responseInfo.status);
                            return;
                        }
                        chicangTotalSale.status = responseInfo.status;
                        chicangTotalSale.totalHoldSaleAdvPrice = Utils.ChinaRound(responseInfo.saleHoldPrice, dotLen) + "";
                        chicangTotalSale.totalHoldSaleNumber = responseInfo.saleHoldNumber + "";
                        chicangTotalSale.openPrice = Utils.ChinaRound(responseInfo.saleHoldOpenPrice, dotLen) + "";
                        chicangTotalSale.holdMargin = Utils.ChinaRound(responseInfo.holdMarginSale, moneyDotLen) + "";

                        chicangTotalSaleMemo = null;
                        lock (chicangTotalList)
                        {
                            chicangTotalSaleMemo = chicangTotalList.FirstOrDefault(p => p.code == responseInfo.contractNo && p.buySale == chicangTotalSale.buySale);
                        }

                        if (chicangTotalSaleMemo != null)
                        {
                            chicangTotalSaleMemo.openPrice = chicangTotalSale.openPrice + "";
                            // As on the buy side, the memo row gets the raw saleHoldPrice text
                            // while the data row holds the rounded value.
                            chicangTotalSaleMemo.totalHoldSaleAdvPrice = responseInfo.saleHoldPrice + "";
                            chicangTotalSaleMemo.totalHoldSaleNumber = responseInfo.saleHoldNumber + "";
                            chicangTotalSaleMemo.holdMargin = chicangTotalSale.holdMargin;
                        }
                        errorMsgLog.log(LogLevel.IMPORTANT, "更新后持卖仓量：持买：" + chicangTotalSale.totalHoldBuyNumber + "；持卖：" + chicangTotalSale.totalHoldSaleNumber);
                    }
                    else
                    {
                        errorMsgLog.log(LogLevel.IMPORTANT, "需要生成新的持卖仓数据");
                        needAddSale = true;
                        chicangTotalSaleMemo = new ChiCangInfo();
                        chicangTotalSaleMemo.dotLen = dotLen;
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
                        // A new sale row carries zero buy quantities and price. Only the sale
                        // fields come from the response.
                        chicangTotalSaleMemo.totalHoldBuyAdvPrice ="0" ;
                        chicangTotalSaleMemo.totalHoldBuyNumber = "0";
                        chicangTotalSaleMemo.openPrice = Utils.ChinaRound(responseInfo.saleHoldOpenPrice, dotLen) + "";
                        chicangTotalSaleMemo.totalHoldSaleAdvPrice = Utils.ChinaRound(responseInfo.saleHoldPrice, dotLen) + "";
                        chicangTotalSaleMemo.totalHoldSaleNumber = responseInfo.saleHoldNumber + "";
                        chicangTotalSaleMemo.holdMargin = Utils.ChinaRound(responseInfo.holdMarginSale, moneyDotLen) + "";

                        chicangTotalSale = cloneChiCangInfo(chicangTotalSaleMemo);
                        errorMsgLog.log(LogLevel.IMPORTANT, "新数据持卖仓量：持买：" + chicangTotalSale.totalHoldBuyNumber + "；持卖：" + chicangTotalSale.totalHoldSaleNumber);
                    }
                }
                else
                {
                    chicangTotalSale = null;
                    lock (ChiCangDataList)
                    {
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
                        errorMsgLog.log(LogLevel.IMPORTANT, "更新后持卖仓量清空，需要删除持卖仓数据：持买：" + chicangTotalSale.totalHoldBuyNumber + "；持卖：" + chicangTotalSale.totalHoldSaleNumber);
                    }
                }

                // Dispatcher.Invoke runs synchronously on the UI thread, so this method does not
                // return until the collections have been changed.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        //由于CollectionChanged的触发有时会迟钝，因此优先操作界面绑定对象
                        if (needAddBuy)
                        {
                            // New rows are inserted before any removal, following the ordering
                            // reason given in the comment above.
                            addChicangTotalData(chicangTotal, chicangTotalMemo);
                        }
                        if (needAddSale)
                        {
                            addChicangTotalData(chicangTotalSale, chicangTotalSaleMemo);
                        }

                        // Remove works by object reference, so these are the exact instances found
                        // earlier under the same lock.
                        lock (ChiCangDataList)
                        {
                            if (needDelBuy)
                            {
                                ChiCangDataList.Remove(chicangTotal);
                            }
                            if (needDelSale)
                            {
                                ChiCangDataList.Remove(chicangTotalSale);
                            }
                        }


                        // Memo removals are done under the chicangTotalList lock, separately from
                        // the data-list lock, and each is skipped when no memo row was found.
                        lock (chicangTotalList)
                        {
                            if (needDelBuy)
                            {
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

                    }
                    catch (Exception ex)
                    {
                        // This catch stops a failed insert or remove from escaping the UI
                        // callback. It logs to errorMsgLog and through logException, not to the
                        // system-error log.
                        errorMsgLog.log(LogLevel.IMPORTANT, "持仓数据插入删除异常：" + ex.Message);
                        logException(ex);
                    }
                }));

            }
            catch (Exception ex)
            {
                // Exceptions from the lookups and field updates outside the UI block are logged
                // here.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }


        }
    

        /// <summary>
        /// 根据委托通知更新止损止盈数据
        /// </summary>
        /// <param name="weituo"></param>
        private void updateYingsunSetInfoByWeituoInf(WeiTuoInfo weituo)
        {
            // Every failure, including a short localNo, lands in the catch at the end and is only
            // logged.
            try
            {

                YingSunSetInfo yingsun = null;
                lock (yingsunsetDataList)
                {
                    // The first two characters of localNo are dropped and the rest is matched
                    // against yingsunNo. For example, localNo "ab123" is matched as "123". A
                    // localNo shorter than two characters makes Substring throw.
                    yingsun = yingsunsetDataList.FirstOrDefault(p => p.yingsunNo == weituo.localNo.Substring(2));
                }

                // A match means this order was generated from a stop-loss/take-profit record. No
                // match means it is tracked in yingsunWeiTuoInfoList instead.
                if (yingsun != null)//止损止盈单的产生委托单
                {
                    // The ChaoDan auto-order path below is entered only when the record carries a
                    // chaodanSystemNo.
                    if (!Utils.isNull(yingsun.chaodanSystemNo))
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // The order row is added on the UI thread before the terminal-state
                            // check, so it is added on every status.
                            addYingSunOrderData(weituo);
                            // Only the three statuses WANQUAN, YICHEYUDAN and YICHEDAN can re-arm
                            // the auto order.
                            if (weituo.status == Constants.TRADE_STATUS_WANQUAN || weituo.status == Constants.TRADE_STATUS_YICHEYUDAN || weituo.status == Constants.TRADE_STATUS_YICHEDAN)
                            {
                                if (this.OwnedWindows.Count > 0)
                                {
                                    // Owned windows are found by title and cast to ChaoDan. Only
                                    // the first window with that title is examined, because of the
                                    // break.
                                    for (int i = 0; i < this.OwnedWindows.Count; i++)
                                    {
                                        if (this.OwnedWindows[i].Title == "炒单手")
                                        {
                                            // The flags are touched only while the window is in
                                            // auto mode and its auto ordering has been started.
                                            if ((this.OwnedWindows[i] as ChaoDan).RadioButton_Auto.IsChecked == true && (this.OwnedWindows[i] as ChaoDan).isStartAutoOrder)
                                            {
                                                // The originating order is looked up by
                                                // chaodanSystemNo. Its localNo is compared with the
                                                // buy side's tjLocalNo first, then the sale side's.
                                                // On a match, the trigger flag is set and tjLocalNo
                                                // is cleared, so the same order cannot trigger that
                                                // side again.
                                                WeiTuoInfo weituo_memo = getWeituoInfoBySystemNo(yingsun.chaodanSystemNo);
                                                if (weituo_memo != null)
                                                {
                                                    if ((this.OwnedWindows[i] as ChaoDan).autoBuyOrderInfo != null && (this.OwnedWindows[i] as ChaoDan).autoBuyOrderInfo.tjLocalNo == weituo_memo.localNo)
                                                    {
                                                        (this.OwnedWindows[i] as ChaoDan).needTriggerAutoBuyOrderFlag = true;
                                                        (this.OwnedWindows[i] as ChaoDan).autoBuyOrderInfo.tjLocalNo = "";
                                                    }
                                                    else if ((this.OwnedWindows[i] as ChaoDan).autoSaleOrderInfo != null && (this.OwnedWindows[i] as ChaoDan).autoSaleOrderInfo.tjLocalNo == weituo_memo.localNo)
                                                    {
                                                        (this.OwnedWindows[i] as ChaoDan).needTriggerAutoSaleOrderFlag = true;
                                                        (this.OwnedWindows[i] as ChaoDan).autoSaleOrderInfo.tjLocalNo = "";
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }));
                    }

                    // For a cancelled order the record takes status code "3". The cancelled
                    // quantity is tradeNumber minus okNumber: tradeNumber "5" with okNumber "2"
                    // gives "3".
                    if (weituo.status == Constants.TRADE_STATUS_YICHEDAN || weituo.status == Constants.TRADE_STATUS_YICHEYUDAN)
                    {
                        yingsun.status = Utils.getYingSunSetStatusNameByCode("3");
                        yingsun.filledQuantity = weituo.okNumber;
                        yingsun.canceledQuantity = (Utils.PaseInt(weituo.tradeNumber) - Utils.PaseInt(weituo.okNumber)) + "";
                    }
                    else
                    {
                        // For other statuses, a zero fill gives code "8". A fill differing from
                        // tradeNumber gives code "4", and any other fill gives code "5". The
                        // partial-fill test compares the two strings directly, not their parsed
                        // values.
                        if (Utils.PaseInt(weituo.okNumber) == 0)
                        {//挂单
                            yingsun.status = Utils.getYingSunSetStatusNameByCode("8");
                        }
                        else if (weituo.tradeNumber != weituo.okNumber)
                        {//部分成交
                            yingsun.status = Utils.getYingSunSetStatusNameByCode("4");
                        }
                        else//完全成交
                        {
                            yingsun.status = Utils.getYingSunSetStatusNameByCode("5");
                        }
                        yingsun.filledQuantity = weituo.okNumber;
                    }

                    // For any status other than the name for code "1", the stop-loss/take-profit
                    // window is told to clear its data, on the UI thread.
                    if (yingsun.status != Utils.getYingSunSetStatusNameByCode("1"))
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (this.OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < this.OwnedWindows.Count; i++)
                                {
                                    if (this.OwnedWindows[i].Title == "止损止盈设置")
                                    {
                                        (this.OwnedWindows[i] as YingSunSet).clearData();
                                        // Only the first window with that title is cleared.
                                        break;
                                    }
                                }
                            }
                        }));
                    }
                }
                else//止损止盈单的委托单
                {
                    // These orders are merged into yingsunWeiTuoInfoList by localNo. An unseen
                    // localNo is appended. A known one is replaced only when the incoming fill
                    // count is larger, or equal with a cancelled status. A lower fill count is
                    // ignored.
                    WeiTuoInfo weituo_memo = null;
                    lock (yingsunWeiTuoInfoList)
                    {
                        weituo_memo = yingsunWeiTuoInfoList.FirstOrDefault(p => p.localNo == weituo.localNo);
                    }
                    bool needAdd = false;
                    if (weituo_memo != null)
                    {
                        // The fill counts are parsed with Utils.PaseInt. A larger incoming count
                        // marks the newer push, as the comment says.
                        if (Utils.PaseInt(weituo_memo.okNumber) < Utils.PaseInt(weituo.okNumber))//如果成交数多说明最新
                        {
                            lock (yingsunWeiTuoInfoList)
                            {
                                // The index is looked up again inside the lock, because the list
                                // may have changed since the lookup above. A negative index skips
                                // the replacement.
                                int memoIndex = yingsunWeiTuoInfoList.IndexOf(weituo_memo);
                                if (memoIndex >= 0) yingsunWeiTuoInfoList[memoIndex] = weituo;
                            }
                            weituo_memo = weituo;
                        }
                        else if (Utils.PaseInt(weituo_memo.okNumber) == Utils.PaseInt(weituo.okNumber))
                        {
                            // With equal fills, only a cancel status replaces the stored entry, so
                            // the list records the cancellation.
                            if (weituo.status == Constants.TRADE_STATUS_YICHEDAN || weituo.status == Constants.TRADE_STATUS_YICHEYUDAN)
                            {
                                lock (yingsunWeiTuoInfoList)
                                {
                                    int memoIndex = yingsunWeiTuoInfoList.IndexOf(weituo_memo);
                                    if (memoIndex >= 0) yingsunWeiTuoInfoList[memoIndex] = weituo;
                                }
                                weituo_memo = weituo;
                            }
                        }
                    }
                    else
                    {
                        needAdd = true;
                    }
                    if (needAdd)
                    {
                        lock (yingsunWeiTuoInfoList)
                        {
                            // The add happens under its own lock, separately from the lookup lock.
                            yingsunWeiTuoInfoList.Add(weituo);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }

        }

        /// <summary>
        /// 根据本地委托集合更新委托对象
        /// </summary>
        /// <param name="responseInfo"></param>
        private void updateWeituoInfoByAccountInfo(AccountInfo responseInfo, HeYueInfo heyue, WeiTuoInfo weituo,int dotLen)
        {
            // Every failure is caught and logged with the method name as a prefix.
            try
            {
                // A response reporting fewer fills than already recorded is ignored, as the
                // comment explains. Equal or greater counts continue.
                if (Utils.PaseInt(weituo.okNumber) > responseInfo.filledNumber)
                {//主动发起查询状态可能早于接口
                    return;
                }

                // This compares the stored okNumber string with the response count as text. Equal
                // means no new fills, so only the status is decided.
                if (weituo.okNumber == responseInfo.filledNumber + "")
                {
                    // With no fills at all, an order whose contract type is TRADE_HEYUE_TYPE_KUAQI
                    // keeps its status. Any other order becomes YICHEDAN without consulting
                    // isCanceled.
                    if (responseInfo.filledNumber == 0)
                    {
                        if (heyue.productType == Constants.TRADE_HEYUE_TYPE_KUAQI)
                        {
                            //不改变
                        }
                        else
                        {
                            weituo.status = Constants.TRADE_STATUS_YICHEDAN;
                        }
                    }
                    else
                    {
                        // With some fills and an unchanged count, a full fill gives WANQUAN and
                        // anything less gives YICHEYUDAN. isCanceled is not read on this path.
                        if (weituo.tradeNumber == weituo.okNumber)
                        {
                            weituo.status = Constants.TRADE_STATUS_WANQUAN;
                        }
                        else
                        {
                            weituo.status = Constants.TRADE_STATUS_YICHEYUDAN;
                        }
                    }
                }
                else
                {
                    // The fill count changed, so price, count, its colour and fee are refreshed
                    // first. The status transitions below then read the new okNumber.
                    weituo.okAdvPrice = Utils.getFormatMoney_DotLenForDealer(responseInfo.filledAdvPrice + "", dotLen);
                    weituo.okNumber = responseInfo.filledNumber + "";
                    weituo.cellFontColor4 = Utils.getOkNumberColor(weituo.okNumber);
                    weituo.shouxufei = Utils.getFormatMoney_DotLenOld(responseInfo.filledTotalFee + "", moneyDotLen);
                    // YICHEYUDAN can only move to WANQUAN, once the fill reaches tradeNumber.
                    if (weituo.status == Constants.TRADE_STATUS_YICHEYUDAN)
                    {
                        if (weituo.tradeNumber == weituo.okNumber)
                        {
                            weituo.status = Constants.TRADE_STATUS_WANQUAN;
                        }
                    }
                    else if (weituo.status == Constants.TRADE_STATUS_YICHEDAN)
                    {
                        // YICHEDAN moves to WANQUAN on a full fill, or to YICHEYUDAN when some
                        // quantity filled.
                        if (weituo.tradeNumber == weituo.okNumber)
                        {
                            weituo.status = Constants.TRADE_STATUS_WANQUAN;
                        }
                        else if (responseInfo.filledNumber > 0)
                        {
                            weituo.status = Constants.TRADE_STATUS_YICHEYUDAN;
                        }
                    }
                    else if (responseInfo.isCanceled == "1")
                    {
                        if (weituo.tradeNumber == weituo.okNumber)
                        {
                            weituo.status = Constants.TRADE_STATUS_WANQUAN;
                        }
                        else
                        {
                            weituo.status = Constants.TRADE_STATUS_YICHEYUDAN;
                        }
                    }
                    else
                    {
                        if (weituo.tradeNumber == weituo.okNumber)
                        {
                            weituo.status = Constants.TRADE_STATUS_WANQUAN;
                        }
                        else
                        {
                            weituo.status = Constants.TRADE_STATUS_BUFEN;
                        }
                    }
                }
                // The status colour is recomputed from the final status on every path that got
                // past the early return.
                weituo.cellFontColor = Utils.getStatusColor(weituo.status);


                GuaDanInfo guadan = null;
                lock (GuaDanDataList)
                {
                    // The pending-order row is matched by the response's orderNo, not by the
                    // order's localNo.
                    guadan = GuaDanDataList.FirstOrDefault(p => p.orderNo == responseInfo.orderNo);
                }

                if (guadan != null)
                {
                    // A fully filled or cancelled order leaves the pending list. The removal is
                    // done on the UI thread because the list is bound.
                    if (weituo.tradeNumber == weituo.okNumber || responseInfo.isCanceled == "1")
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            lock (GuaDanDataList)
                            {
                                GuaDanDataList.Remove(guadan);
                            }
                        }));
                    }
                    else
                    {
                        // A row still open copies the order's state. Its restNumber is tradeNumber
                        // minus okNumber: "10" and "4" give "6".
                        guadan.status = weituo.status;
                        guadan.cellFontColor = weituo.cellFontColor;
                        guadan.okAdvPrice = weituo.okAdvPrice;
                        guadan.okNumber = weituo.okNumber;
                        guadan.restNumber = (Utils.PaseInt(weituo.tradeNumber) - Utils.PaseInt(weituo.okNumber)) + "";
                        guadan.shouxufei = weituo.shouxufei;
                    }
                }


            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "updateWeituoInfoByAccountInfo:" + e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }

        }
        /// <summary>
        /// 根据本地委托集合更新委托对象
        /// </summary>
        /// <param name="responseInfo"></param>
        private void updateWeituoInfoByOrderStatusInfo(OrderStatusInfo responseInfo, HeYueInfo heyue, WeiTuoInfo weituo,int dotLen)
        {
            // Every failure is caught and logged with the method name as a prefix.
            try
            {
                // Out-of-order pushes with a lower fill count than the local record are dropped.
                if (Utils.PaseInt(weituo.okNumber) > responseInfo.filledNumber)
                {//主动发起查询状态可能早于推送
                    return;
                }
                // A status of -1 bypasses the ordering check below, so an error push is always
                // applied.
                if (responseInfo.status == -1)
                {
                    //状态错误推送的，只记录错误原因
                }
                else
                {
                    if (weituo.statusOrder == -1 || weituo.statusOrder > responseInfo.status)//如果已经是错误状态或者者新状态的值比较低，则不进行更新
                    {
                        return;
                    }
                }
                // Storing the status here, -1 included, means that after an error push every later
                // non-error push returns at the check above.
                weituo.statusOrder = responseInfo.status;

                // An unchanged fill count only adjusts the status. Unlike the AccountInfo variant,
                // the cancel states are set only when isCanceled is "1", and otherwise the status
                // is left as it is.
                if (weituo.okNumber == responseInfo.filledNumber + "")
                {
                    if (responseInfo.filledNumber == 0)
                    {
                        if (heyue.productType == Constants.TRADE_HEYUE_TYPE_KUAQI)
                        {
                            //不改变
                        }
                        else
                        {
                            if (responseInfo.isCanceled == "1")
                            {
                                weituo.status = Constants.TRADE_STATUS_YICHEDAN;
                            }
                        }
                    }
                    else
                    {

                        // A full fill becomes WANQUAN regardless of the cancel flag. A partial
                        // fill becomes YICHEYUDAN only on cancel.
                        if (weituo.tradeNumber == weituo.okNumber)
                        {
                            weituo.status = Constants.TRADE_STATUS_WANQUAN;
                        }
                        else
                        {
                            if (responseInfo.isCanceled == "1")
                            {
                                weituo.status = Constants.TRADE_STATUS_YICHEYUDAN;
                            }
                        }
                    }
                }
                else
                {
                    weituo.okAdvPrice = Utils.getFormatMoney_DotLenForDealer(responseInfo.filledAdvPrice + "", dotLen);
                    // ActOkAdvPrice keeps the unformatted average price, while okAdvPrice holds
                    // the dotLen-formatted display value.
                    weituo.ActOkAdvPrice = responseInfo.filledAdvPrice + "";
                    weituo.okNumber = responseInfo.filledNumber + "";
                    weituo.cellFontColor4 = Utils.getOkNumberColor(weituo.okNumber);
                    weituo.shouxufei = Utils.getFormatMoney_DotLenOld(responseInfo.filledTotalFee + "", moneyDotLen);

                    // These transitions match the AccountInfo variant exactly: YICHEYUDAN to
                    // WANQUAN, YICHEDAN to WANQUAN or YICHEYUDAN, and then cancel or no cancel to
                    // WANQUAN, YICHEYUDAN or BUFEN.
                    if (weituo.status == Constants.TRADE_STATUS_YICHEYUDAN)
                    {
                        if (weituo.tradeNumber == weituo.okNumber)
                        {
                            weituo.status = Constants.TRADE_STATUS_WANQUAN;
                        }
                    }
                    else if (weituo.status == Constants.TRADE_STATUS_YICHEDAN)
                    {
                        if (weituo.tradeNumber == weituo.okNumber)
                        {
                            weituo.status = Constants.TRADE_STATUS_WANQUAN;
                        }
                        else if (responseInfo.filledNumber > 0)
                        {
                            weituo.status = Constants.TRADE_STATUS_YICHEYUDAN;
                        }
                    }
                    else if (responseInfo.isCanceled == "1")
                    {
                        if (weituo.tradeNumber == weituo.okNumber)
                        {
                            weituo.status = Constants.TRADE_STATUS_WANQUAN;
                        }
                        else
                        {
                            weituo.status = Constants.TRADE_STATUS_YICHEYUDAN;
                        }
                    }
                    else
                    {
                        if (weituo.tradeNumber == weituo.okNumber)
                        {
                            weituo.status = Constants.TRADE_STATUS_WANQUAN;
                        }
                        else
                        {
                            weituo.status = Constants.TRADE_STATUS_BUFEN;
                        }
                    }
                }


                weituo.cellFontColor = Utils.getStatusColor(weituo.status);

                // Any status other than YIQINGQIU, YIPAIDUI and BUFEN closes the order's message
                // window or marks a passive order as handled.
                if (weituo.status != Constants.TRADE_STATUS_YIQINGQIU && weituo.status != Constants.TRADE_STATUS_YIPAIDUI && weituo.status != Constants.TRADE_STATUS_BUFEN)
                {
                    if (weituo.msgWin != null)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {   
                            // isManualClose is cleared before Close so the window can tell a
                            // programmatic close from one by the user. The reference is dropped
                            // afterwards.
                            weituo.msgWin.isManualClose=false;//不是手工主动关闭的
                            weituo.msgWin.Close();
                            weituo.msgWin = null; ;
                        }));
                    }
                    else
                    {
                        // The flag is set only for orders created by an active order that are
                        // neither chase orders nor active closing orders, as the comment notes.
                        if (weituo.zhudongWeituoInfo != null && !weituo.isZhuiDan && !weituo.isPingZhuDong)//非主动追单和平主动单的被动产生的单子
                        {
                            weituo.BeiDongDealedFlag = true;//不防止iswandone判断错误
                        }
                    }
                }

                // The pending-order row is synced through updateGuaDanDataByWeituoInfo on every
                // path past the early returns. The AccountInfo variant does this sync inline
                // instead.
                updateGuaDanDataByWeituoInfo(weituo);
            }
            catch (Exception e)
            {
                // Exceptions from the status merge or the pending-order sync are logged here with
                // the method name.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "updateWeituoInfoByOrderStatusInfo:" + e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }

        }
    }
}
