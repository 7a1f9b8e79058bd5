/*
 * Folds one order-status message into the in-memory hold list holdDataListInner, keyed by
 * contract, account and exchange, and then recalculates the hold totals through
 * updateInnerHoldTotalInfo. When xiadanInfo.Normal_InnerHold_TwoRecord_Flag is "1", each key has
 * separate buy and sale records; otherwise one record carries both sides. For each side the code
 * either creates a record, updates quantities, weighted average prices and margin on the record it
 * found, or removes the record when its quantity is zero. A today-type message replaces the today
 * portion of a position, and any other message replaces the yesterday portion. The finally block
 * always drops the message from waitUpdateChicangInfoList, whether the update finished, returned
 * early or threw.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using ClassLibrarySocket;
using CommonClassLib;
using CommonFunction;
using Microsoft.Win32;
using CybeRa.bean;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        // ---------------数据样式 type = other-----------


        private void updateChicangTotalByOrderStatusInfoInner(OrderStatusInfo responseInfo, HeYueInfo heyue, int dotLen)
        {
            // Every exception is logged in the catch below and swallowed, so the caller never sees
            // a failure, and the finally block still clears the pending message.
            try
            {
                // These flags tell the dispatcher callback whether to add or remove the current
                // record. They are shared by every side handled below, so they are cleared before
                // each side is worked out.
                bool needAdd = false;
                bool needDel = false;


                // These are declared outside the lock so that the records found under it can be
                // changed and handed to the dispatcher callback afterwards. In single-record mode
                // chicangTotalBuy holds the one record for both sides and chicangTotalSale stays
                // null.
                HoldInfoInner chicangTotalBuy = null;
                HoldInfoInner chicangTotalSale = null;

                // The flag is compared as a string. Any other value, including null, selects the
                // single-record branch further down.
                if (xiadanInfo.Normal_InnerHold_TwoRecord_Flag == "1")
                {
                    // Only the search runs under the lock. The found record is modified after the
                    // lock is released, and the list itself changes only inside the dispatcher
                    // callbacks.
                    lock (holdDataListInner)
                    {
                        // The match uses contract, account, exchange and direction. FirstOrDefault
                        // gives null when no record exists yet, and that null leads to the insert
                        // path.
                        chicangTotalBuy = holdDataListInner.FirstOrDefault(
                            o => (o.code == responseInfo.contractNo)
                            && (o.accountNo == responseInfo.accountNo)
                            && (o.jiaoyisuo_code == responseInfo.exchangeNo)
                            && (o.buySale == Constants.HOLD_DIRECTORY_BUY)
                            );

                        // The same key with the sale direction, so the buy and sale holdings of
                        // one contract live in two separate records.
                        chicangTotalSale = holdDataListInner.FirstOrDefault(
                            o => (o.code == responseInfo.contractNo)
                            && (o.accountNo == responseInfo.accountNo)
                            && (o.jiaoyisuo_code == responseInfo.exchangeNo)
                            && (o.buySale == Constants.HOLD_DIRECTORY_SALE)
                            );


                    }

                    needAdd = false;
                    needDel = false;
                    // If a sale record exists, it is updated in place or marked for removal;
                    // otherwise a new one may be created.
                    if (chicangTotalSale != null)
                    {
                        // The status orders the messages for a record. A message whose status is
                        // lower than the stored one counts as stale and is ignored, while an equal
                        // status is applied again. Returning here skips the buy side entirely and
                        // also skips updateInnerHoldTotalInfo; only the finally block still runs.
                        if (chicangTotalSale.status > responseInfo.status)
                        {
                            return;
                        }

                        // A zero sale quantity means the position is gone. The record is only
                        // flagged here and is removed later in the dispatcher callback, and none
                        // of its fields are updated first.
                        if (responseInfo.saleHoldNumber == 0)
                        {
                            needDel = true;
                        }

                        // Everything in this block is skipped for a record marked for removal.
                        if (!needDel)
                        {
                            // The status is stored first so that later messages are compared
                            // against it. For a today-type message the incoming quantity replaces
                            // the today part and the yesterday part is kept, so the average is
                            // (price × today qty + yesterday avg × yesterday qty) / (today qty +
                            // yesterday qty). For example, today 2 lots at 110 with 3 yesterday
                            // lots at 100 gives (220 + 300) / 5 = 104. The incoming quantity is
                            // non-zero here, because zero took the removal path.
                            chicangTotalSale.status = responseInfo.status;
                            // 计算平均价(这里的处理方式和持仓记录查询中的不一样，面板上这里的增量会自动加上，不需要当前的值)
                            if (Utils.getHoldTypeByCode(responseInfo.holdType) == Constants.TRADE_CHICANG_TYPE_TODAY)
                            {
                                // 增量(今持)
                                chicangTotalSale.totalHoldSaleAdvPriceAct
                                    = (responseInfo.saleHoldPrice * responseInfo.saleHoldNumber + chicangTotalSale.totalHoldSaleAdvPriceActYestoday * chicangTotalSale.totalHoldSaleNumberYestoday)
                                        / (responseInfo.saleHoldNumber + chicangTotalSale.totalHoldSaleNumberYestoday);
                                // Margin follows the same rule: the stored yesterday margin plus
                                // the margin carried by this message, rounded to moneyDotLen and
                                // kept as a string.
                                chicangTotalSale.useMarginSale
                                    = Utils.ChinaRound(chicangTotalSale.useMarginSaleYestoday + responseInfo.holdMarginSale, moneyDotLen).ToString();
                                // 均价按数量加权重新计算
                                chicangTotalSale.openPriceSaleAct
                                    = (responseInfo.saleHoldOpenPrice * responseInfo.saleHoldNumber + chicangTotalSale.openPriceSaleActYestoday * chicangTotalSale.totalHoldSaleNumberYestoday)
                                        / (responseInfo.saleHoldNumber + chicangTotalSale.totalHoldSaleNumberYestoday);


                                // The today count is overwritten, not accumulated, and the total
                                // is rebuilt from the two parts, so repeated today messages never
                                // add the same lots twice.
                                chicangTotalSale.todayHoldSaleNumber = responseInfo.saleHoldNumber;
                                chicangTotalSale.totalHoldSaleNumber = chicangTotalSale.totalHoldSaleNumberYestoday + chicangTotalSale.todayHoldSaleNumber;
                            }
                            else
                            {
                                // 增量
                                chicangTotalSale.totalHoldSaleAdvPriceAct
                                    = (responseInfo.saleHoldPrice * responseInfo.saleHoldNumber + chicangTotalSale.totalHoldSaleAdvPriceAct * chicangTotalSale.totalHoldSaleNumber - chicangTotalSale.totalHoldSaleAdvPriceActYestoday * chicangTotalSale.totalHoldSaleNumberYestoday)
                                        / (responseInfo.saleHoldNumber + chicangTotalSale.todayHoldSaleNumber);
                                // For a non-today message, the current margin string is parsed
                                // back with Utils.PaseDecimal. The old yesterday margin is then
                                // taken out and the new margin from the message is added, which
                                // leaves the today share as it was.
                                chicangTotalSale.useMarginSale
                                    = Utils.ChinaRound(responseInfo.holdMarginSale + Utils.PaseDecimal(chicangTotalSale.useMarginSale) - chicangTotalSale.useMarginSaleYestoday, moneyDotLen).ToString();
                                // 均价按数量加权重新计算
                                chicangTotalSale.openPriceSaleAct
                                   = (responseInfo.saleHoldOpenPrice * responseInfo.saleHoldNumber + chicangTotalSale.openPriceSaleAct * chicangTotalSale.totalHoldSaleNumber - chicangTotalSale.openPriceSaleActYestoday * chicangTotalSale.totalHoldSaleNumberYestoday)
                                       / (responseInfo.saleHoldNumber + chicangTotalSale.todayHoldSaleNumber);

                                // These yesterday fields are overwritten only after the averages
                                // and margin above, because those formulas subtract the old
                                // yesterday contribution before adding the new one. For example,
                                // take 5 lots at 104, made of 2 today lots at 110 and 3 yesterday
                                // lots at 100. A yesterday message of 4 lots at 95 gives (95×4 +
                                // 104×5 − 100×3) / (4 + 2) = 600 / 6 = 100. The total is then the
                                // new yesterday count plus the unchanged today count.
                                chicangTotalSale.openPriceSaleActYestoday = responseInfo.saleHoldOpenPrice;
                                chicangTotalSale.totalHoldSaleAdvPriceActYestoday = responseInfo.saleHoldPrice;
                                chicangTotalSale.useMarginSaleYestoday = responseInfo.holdMarginSale;
                                chicangTotalSale.totalHoldSaleNumberYestoday = responseInfo.saleHoldNumber;
                                chicangTotalSale.totalHoldSaleNumber = chicangTotalSale.totalHoldSaleNumberYestoday + chicangTotalSale.todayHoldSaleNumber;
                            }


                            // 显示字符串转换
                            chicangTotalSale.totalHoldSaleAdvPrice
                                = Utils.ChinaRound(chicangTotalSale.totalHoldSaleAdvPriceAct, dotLen).ToString();

                            // The open price is rounded with the dotLen stored on the record when
                            // it was created, whereas the average above uses this call's dotLen
                            // argument. The *Act fields keep the unrounded values that later
                            // averages start from; only the string fields are rounded.
                            chicangTotalSale.openPriceSale
                                = Utils.ChinaRound(chicangTotalSale.openPriceSaleAct, chicangTotalSale.dotLen).ToString();

                            // 可平仓数量
                            chicangTotalSale.pingcangSaleNumber = chicangTotalSale.totalHoldSaleNumber;
                        }
                    }
                    // 插入
                    else
                    {
                        // With no record yet, only a positive sale quantity creates one, so a zero
                        // or negative quantity for an unknown key leaves the list unchanged.
                        if (responseInfo.saleHoldNumber > 0)
                        {
                            // The new record is only built here. It is added to holdDataListInner
                            // later, inside the dispatcher callback.
                            needAdd = true;
                            chicangTotalSale = new HoldInfoInner();
                            // The direction and the three key fields set next are exactly what the
                            // lookup matches on, so later messages for this key find this record.
                            chicangTotalSale.buySale = Constants.HOLD_DIRECTORY_SALE;
                            chicangTotalSale.dotLen = dotLen;
                            chicangTotalSale.code = responseInfo.contractNo;
                            chicangTotalSale.jiaoyisuo_code = responseInfo.exchangeNo;
                            chicangTotalSale.accountNo = responseInfo.accountNo;
                            // Product type, currency and name come from the contract info passed
                            // in, not from the message. A null heyue throws here and ends in the
                            // catch below.
                            chicangTotalSale.codeType = heyue.productType;
                            chicangTotalSale.currencyNo = heyue.currencyNo;
                            chicangTotalSale.currencyName = heyue.currencyName;
                            // Each new record takes the window's current other_brush_* brushes;
                            // existing records keep the brushes they were created with.
                            chicangTotalSale.dataBackColor = other_brush_back_data;
                            chicangTotalSale.dataFontColor = other_brush_font_data;
                            chicangTotalSale.headerBackColor = other_brush_back_header;
                            chicangTotalSale.headerFontColor = other_brush_font_header;
                            chicangTotalSale.name = heyue.name;
                            // The status is stored so that the staleness check applies to the next
                            // message for this record.
                            chicangTotalSale.status = responseInfo.status;
                            // 数量相关
                            chicangTotalSale.totalHoldSaleAdvPriceAct = responseInfo.saleHoldPrice;
                            // At insert, the average and open price are simply the message's
                            // values, since there is no earlier quantity to weigh them against.
                            chicangTotalSale.totalHoldSaleAdvPrice = Utils.ChinaRound(chicangTotalSale.totalHoldSaleAdvPriceAct, dotLen).ToString();
                            chicangTotalSale.openPriceSaleAct = responseInfo.saleHoldOpenPrice;
                            chicangTotalSale.openPriceSale = Utils.ChinaRound(chicangTotalSale.openPriceSaleAct, chicangTotalSale.dotLen).ToString();
                            chicangTotalSale.totalHoldSaleNumber = responseInfo.saleHoldNumber;
                            // 可平仓数量
                            chicangTotalSale.pingcangSaleNumber = responseInfo.saleHoldNumber;
                            // 保证金
                            chicangTotalSale.useMarginSale = Utils.ChinaRound(responseInfo.holdMarginSale, dotLen).ToString();

                            // The hold type decides whether the quantity is filed under today or
                            // under yesterday. Only the yesterday case fills the *Yestoday fields,
                            // which the non-today update formula later subtracts; a today insert
                            // leaves them as they are on a new HoldInfoInner.
                            if (Utils.getHoldTypeByCode(responseInfo.holdType) == Constants.TRADE_CHICANG_TYPE_TODAY)
                            {
                                chicangTotalSale.todayHoldSaleNumber = responseInfo.saleHoldNumber;
                            }
                            else
                            {
                                chicangTotalSale.openPriceSaleActYestoday = responseInfo.saleHoldOpenPrice;
                                chicangTotalSale.totalHoldSaleAdvPriceActYestoday = responseInfo.saleHoldPrice;
                                chicangTotalSale.useMarginSaleYestoday = responseInfo.holdMarginSale;
                                chicangTotalSale.totalHoldSaleNumberYestoday = responseInfo.saleHoldNumber;
                            }

                        }
                    }
                    //界面更新
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Dispatcher.Invoke is synchronous, so this callback reads needAdd,
                        // needDel and chicangTotalSale before they are reset or reused below. The
                        // closure captures the variables themselves, not their values, so an
                        // asynchronous call could see the buy side's flags instead. The lock is
                        // taken again because the searches read the list under the same lock.
                        lock (holdDataListInner)
                        {
                            if (needAdd)
                            {
                                // Only at this point does a newly built sale record become part of
                                // the list.
                                holdDataListInner.Add(chicangTotalSale);
                            }
                            else if (needDel)
                            {
                                // Remove takes out the record found by the search. If neither flag
                                // is set, nothing changes here, since an updated record was
                                // already changed in place.
                                holdDataListInner.Remove(chicangTotalSale);
                            }
                        }
                    }));

                    // The buy side reuses the same flags and the same callback pattern, so the
                    // flags are cleared once the sale callback has returned.
                    needAdd = false;
                    needDel = false;
                    // The buy side repeats the sale logic field for field, using the buy quantity,
                    // prices and margin.
                    if (chicangTotalBuy != null)
                    {
                        // A stale buy message also returns early. By then the sale side has
                        // already been applied and its list change made, and the totals are not
                        // recalculated.
                        if (chicangTotalBuy.status > responseInfo.status)
                        {
                            return;
                        }

                        // A zero buy quantity flags only the buy record for removal; the sale
                        // record was handled on its own above.
                        if (responseInfo.buyHoldNumber == 0)
                        {
                            needDel = true;
                        }

                        if (!needDel)
                        {
                            // The same today-type formula as on the sale side. For example, 1 lot
                            // today at 50 with 4 yesterday lots at 40 gives (50 + 160) / 5 = 42.
                            chicangTotalBuy.status = responseInfo.status;
                            // 计算平均价(这里的处理方式和持仓记录查询中的不一样，面板上这里的增量会自动加上，不需要当前的值)
                            if (Utils.getHoldTypeByCode(responseInfo.holdType) == Constants.TRADE_CHICANG_TYPE_TODAY)
                            {
                                // 增量(今持)
                                chicangTotalBuy.totalHoldBuyAdvPriceAct
                                    = (responseInfo.buyHoldPrice * responseInfo.buyHoldNumber + chicangTotalBuy.totalHoldBuyAdvPriceActYestoday * chicangTotalBuy.totalHoldBuyNumberYestoday)
                                        / (responseInfo.buyHoldNumber + chicangTotalBuy.totalHoldBuyNumberYestoday);
                                // The buy margin is the stored yesterday buy margin plus this
                                // message's holdMarginBuy.
                                chicangTotalBuy.useMarginBuy
                                    = Utils.ChinaRound(chicangTotalBuy.useMarginBuyYestoday + responseInfo.holdMarginBuy, moneyDotLen).ToString();
                                // 均价按数量加权重新计算
                                chicangTotalBuy.openPriceBuyAct
                                    = (responseInfo.buyHoldOpenPrice * responseInfo.buyHoldNumber + chicangTotalBuy.openPriceBuyActYestoday * chicangTotalBuy.totalHoldBuyNumberYestoday)
                                        / (responseInfo.buyHoldNumber + chicangTotalBuy.totalHoldBuyNumberYestoday);


                                // The today count is replaced and the total is rebuilt as
                                // yesterday plus today.
                                chicangTotalBuy.todayHoldBuyNumber = responseInfo.buyHoldNumber;
                                chicangTotalBuy.totalHoldBuyNumber = chicangTotalBuy.totalHoldBuyNumberYestoday + chicangTotalBuy.todayHoldBuyNumber;
                            }
                            else
                            {
                                // 增量
                                chicangTotalBuy.totalHoldBuyAdvPriceAct
                                    = (responseInfo.buyHoldPrice * responseInfo.buyHoldNumber + chicangTotalBuy.totalHoldBuyAdvPriceAct * chicangTotalBuy.totalHoldBuyNumber - chicangTotalBuy.totalHoldBuyAdvPriceActYestoday * chicangTotalBuy.totalHoldBuyNumberYestoday)
                                        / (responseInfo.buyHoldNumber + chicangTotalBuy.todayHoldBuyNumber);
                                // The old yesterday buy margin is swapped for the new one inside
                                // the parsed current total.
                                chicangTotalBuy.useMarginBuy
                                    = Utils.ChinaRound(responseInfo.holdMarginBuy + Utils.PaseDecimal(chicangTotalBuy.useMarginBuy) - chicangTotalBuy.useMarginBuyYestoday, moneyDotLen).ToString();
                                // 均价按数量加权重新计算
                                chicangTotalBuy.openPriceBuyAct
                                   = (responseInfo.buyHoldOpenPrice * responseInfo.buyHoldNumber + chicangTotalBuy.openPriceBuyAct * chicangTotalBuy.totalHoldBuyNumber - chicangTotalBuy.openPriceBuyActYestoday * chicangTotalBuy.totalHoldBuyNumberYestoday)
                                       / (responseInfo.buyHoldNumber + chicangTotalBuy.todayHoldBuyNumber);

                                // These are overwritten only after the formulas above have
                                // subtracted the old yesterday values. For example, take 5 lots at
                                // 42 (1 today lot at 50, 4 yesterday lots at 40). A yesterday
                                // message of 2 lots at 45 gives (90 + 210 − 160) / (2 + 1) = 140 /
                                // 3 ≈ 46.67.
                                chicangTotalBuy.openPriceBuyActYestoday = responseInfo.buyHoldOpenPrice;
                                chicangTotalBuy.totalHoldBuyAdvPriceActYestoday = responseInfo.buyHoldPrice;
                                chicangTotalBuy.useMarginBuyYestoday = responseInfo.holdMarginBuy;
                                chicangTotalBuy.totalHoldBuyNumberYestoday = responseInfo.buyHoldNumber;
                                chicangTotalBuy.totalHoldBuyNumber = chicangTotalBuy.totalHoldBuyNumberYestoday + chicangTotalBuy.todayHoldBuyNumber;
                            }


                            // 显示字符串转换
                            chicangTotalBuy.totalHoldBuyAdvPrice
                                = Utils.ChinaRound(chicangTotalBuy.totalHoldBuyAdvPriceAct, dotLen).ToString();

                            // The open price uses the record's own dotLen, while the average uses
                            // the dotLen argument.
                            chicangTotalBuy.openPriceBuy
                                = Utils.ChinaRound(chicangTotalBuy.openPriceBuyAct, chicangTotalBuy.dotLen).ToString();

                            // 可平仓数量
                            chicangTotalBuy.pingcangBuyNumber = chicangTotalBuy.totalHoldBuyNumber;
                        }
                    }
                    // 插入
                    else
                    {
                        // Only a positive buy quantity creates a buy record.
                        if (responseInfo.buyHoldNumber > 0)
                        {
                            needAdd = true;
                            // This record is built like the sale record, but with the buy
                            // direction so that the buy lookup finds it.
                            chicangTotalBuy = new HoldInfoInner();
                            chicangTotalBuy.buySale = Constants.HOLD_DIRECTORY_BUY;
                            chicangTotalBuy.dotLen = dotLen;
                            chicangTotalBuy.code = responseInfo.contractNo;
                            chicangTotalBuy.jiaoyisuo_code = responseInfo.exchangeNo;
                            chicangTotalBuy.accountNo = responseInfo.accountNo;
                            chicangTotalBuy.codeType = heyue.productType;
                            chicangTotalBuy.currencyNo = heyue.currencyNo;
                            chicangTotalBuy.currencyName = heyue.currencyName;
                            chicangTotalBuy.dataBackColor = other_brush_back_data;
                            chicangTotalBuy.dataFontColor = other_brush_font_data;
                            chicangTotalBuy.headerBackColor = other_brush_back_header;
                            chicangTotalBuy.headerFontColor = other_brush_font_header;
                            chicangTotalBuy.name = heyue.name;
                            chicangTotalBuy.status = responseInfo.status;
                            // 数量相关
                            chicangTotalBuy.totalHoldBuyAdvPriceAct = responseInfo.buyHoldPrice;
                            chicangTotalBuy.totalHoldBuyAdvPrice = Utils.ChinaRound(chicangTotalBuy.totalHoldBuyAdvPriceAct, dotLen).ToString();
                            chicangTotalBuy.openPriceBuyAct = responseInfo.buyHoldOpenPrice;
                            chicangTotalBuy.openPriceBuy = Utils.ChinaRound(chicangTotalBuy.openPriceBuyAct, chicangTotalBuy.dotLen).ToString();
                            chicangTotalBuy.totalHoldBuyNumber = responseInfo.buyHoldNumber;
                            // 可平仓数量
                            chicangTotalBuy.pingcangBuyNumber = responseInfo.buyHoldNumber;
                            // 保证金
                            chicangTotalBuy.useMarginBuy = Utils.ChinaRound(responseInfo.holdMarginBuy, dotLen).ToString();


                            // Today or yesterday placement works as it does for the sale record.
                            if (Utils.getHoldTypeByCode(responseInfo.holdType) == Constants.TRADE_CHICANG_TYPE_TODAY)
                            {
                                chicangTotalBuy.todayHoldBuyNumber = responseInfo.buyHoldNumber;
                            }
                            else
                            {
                                chicangTotalBuy.openPriceBuyActYestoday = responseInfo.buyHoldOpenPrice;
                                chicangTotalBuy.totalHoldBuyAdvPriceActYestoday = responseInfo.buyHoldPrice;
                                chicangTotalBuy.useMarginBuyYestoday = responseInfo.holdMarginBuy;
                                chicangTotalBuy.totalHoldBuyNumberYestoday = responseInfo.buyHoldNumber;
                            }
                        }
                    }

                    //界面更新
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        lock (holdDataListInner)
                        {
                            if (needAdd)
                            {
                                // Add and Remove run on the dispatcher thread under the list lock,
                                // just as they do for the sale side.
                                holdDataListInner.Add(chicangTotalBuy);
                            }
                            else if (needDel)
                            {
                                holdDataListInner.Remove(chicangTotalBuy);
                            }
                        }
                    }));
                }
                else
                {
                    // In single-record mode the search ignores direction, so the first record for
                    // the contract, account and exchange carries both the buy and the sale fields.
                    lock (holdDataListInner)
                    {
                        chicangTotalBuy = holdDataListInner.FirstOrDefault(
                            o => (o.code == responseInfo.contractNo)
                            && (o.accountNo == responseInfo.accountNo)
                            && (o.jiaoyisuo_code == responseInfo.exchangeNo)
                            );
                    }



                    // 这段代码插入和更新的时候只有不同的地方
                    needAdd = false;
                    needDel = false;
                    // If the record exists, both sides are updated on it or the whole record is
                    // removed.
                    if (chicangTotalBuy != null)
                    {
                        // A stale message is ignored without touching either side or the totals.
                        if (chicangTotalBuy.status > responseInfo.status)
                        {
                            return;
                        }

                        // The combined record is removed only when both sides are zero. If just
                        // one side is zero, the record stays and that side is recalculated down to
                        // zero.
                        if (responseInfo.buyHoldNumber == 0 && responseInfo.saleHoldNumber == 0)
                        {
                            needDel = true;
                        }

                        if (!needDel)
                        {
                            // Unlike the two-record branches, either side's quantity may be zero
                            // here, so each average checks its divisor and yields 0 instead of
                            // dividing by zero. For example, no buy today and no buy yesterday
                            // make the divisor 0, and the buy average becomes 0.
                            chicangTotalBuy.status = responseInfo.status;
                            // 计算平均价(这里的处理方式和持仓记录查询中的不一样，面板上这里的增量会自动加上，不需要当前的值)
                            if (Utils.getHoldTypeByCode(responseInfo.holdType) == Constants.TRADE_CHICANG_TYPE_TODAY)
                            {
                                // 增量(今持)
                                chicangTotalBuy.totalHoldBuyAdvPriceAct
                                    = (responseInfo.buyHoldNumber + chicangTotalBuy.totalHoldBuyNumberYestoday) == 0 ? 0 : (responseInfo.buyHoldPrice * responseInfo.buyHoldNumber + chicangTotalBuy.totalHoldBuyAdvPriceActYestoday * chicangTotalBuy.totalHoldBuyNumberYestoday)
                                        / (responseInfo.buyHoldNumber + chicangTotalBuy.totalHoldBuyNumberYestoday);
                                // The buy margin is the yesterday buy margin plus this message's
                                // buy margin, as in the two-record mode.
                                chicangTotalBuy.useMarginBuy
                                    = Utils.ChinaRound(chicangTotalBuy.useMarginBuyYestoday + responseInfo.holdMarginBuy, moneyDotLen).ToString();
                                // 均价按数量加权重新计算
                                chicangTotalBuy.openPriceBuyAct
                                    = (responseInfo.buyHoldNumber + chicangTotalBuy.totalHoldBuyNumberYestoday) == 0 ? 0 : (responseInfo.buyHoldOpenPrice * responseInfo.buyHoldNumber + chicangTotalBuy.openPriceBuyActYestoday * chicangTotalBuy.totalHoldBuyNumberYestoday)
                                        / (responseInfo.buyHoldNumber + chicangTotalBuy.totalHoldBuyNumberYestoday);


                                // The today buy count is replaced, not added to, and the total is
                                // rebuilt from the two parts.
                                chicangTotalBuy.todayHoldBuyNumber = responseInfo.buyHoldNumber;
                                chicangTotalBuy.totalHoldBuyNumber = chicangTotalBuy.totalHoldBuyNumberYestoday + chicangTotalBuy.todayHoldBuyNumber;
                            }
                            else
                            {
                                // 增量
                                chicangTotalBuy.totalHoldBuyAdvPriceAct
                                    = (responseInfo.buyHoldNumber + chicangTotalBuy.todayHoldBuyNumber) == 0 ? 0 : (responseInfo.buyHoldPrice * responseInfo.buyHoldNumber + chicangTotalBuy.totalHoldBuyAdvPriceAct * chicangTotalBuy.totalHoldBuyNumber - chicangTotalBuy.totalHoldBuyAdvPriceActYestoday * chicangTotalBuy.totalHoldBuyNumberYestoday)
                                        / (responseInfo.buyHoldNumber + chicangTotalBuy.todayHoldBuyNumber);
                                // The parsed current buy margin has the old yesterday buy margin
                                // swapped for the new one.
                                chicangTotalBuy.useMarginBuy
                                    = Utils.ChinaRound(responseInfo.holdMarginBuy + Utils.PaseDecimal(chicangTotalBuy.useMarginBuy) - chicangTotalBuy.useMarginBuyYestoday, moneyDotLen).ToString();
                                // 均价按数量加权重新计算
                                chicangTotalBuy.openPriceBuyAct
                                   = (responseInfo.buyHoldNumber + chicangTotalBuy.todayHoldBuyNumber) == 0 ? 0 : (responseInfo.buyHoldOpenPrice * responseInfo.buyHoldNumber + chicangTotalBuy.openPriceBuyAct * chicangTotalBuy.totalHoldBuyNumber - chicangTotalBuy.openPriceBuyActYestoday * chicangTotalBuy.totalHoldBuyNumberYestoday)
                                       / (responseInfo.buyHoldNumber + chicangTotalBuy.todayHoldBuyNumber);

                                // These are written after the guarded averages above, because
                                // those subtract the old yesterday buy values.
                                chicangTotalBuy.openPriceBuyActYestoday = responseInfo.buyHoldOpenPrice;
                                chicangTotalBuy.totalHoldBuyAdvPriceActYestoday = responseInfo.buyHoldPrice;
                                chicangTotalBuy.useMarginBuyYestoday = responseInfo.holdMarginBuy;
                                chicangTotalBuy.totalHoldBuyNumberYestoday = responseInfo.buyHoldNumber;
                                chicangTotalBuy.totalHoldBuyNumber = chicangTotalBuy.totalHoldBuyNumberYestoday + chicangTotalBuy.todayHoldBuyNumber;
                            }


                            // 显示字符串转换
                            chicangTotalBuy.totalHoldBuyAdvPrice
                                = Utils.ChinaRound(chicangTotalBuy.totalHoldBuyAdvPriceAct, dotLen).ToString();


                            // The buy display strings are finished before the sale side of the
                            // same record is worked out.
                            chicangTotalBuy.openPriceBuy
                                = Utils.ChinaRound(chicangTotalBuy.openPriceBuyAct, chicangTotalBuy.dotLen).ToString();

                            // 可平仓数量
                            chicangTotalBuy.pingcangBuyNumber = chicangTotalBuy.totalHoldBuyNumber;


                            // 计算平均价(这里的处理方式和持仓记录查询中的不一样，面板上这里的增量会自动加上，不需要当前的值)
                            if (Utils.getHoldTypeByCode(responseInfo.holdType) == Constants.TRADE_CHICANG_TYPE_TODAY)
                            {
                                // 增量(今持)
                                chicangTotalBuy.totalHoldSaleAdvPriceAct
                                    = (responseInfo.saleHoldNumber + chicangTotalBuy.totalHoldSaleNumberYestoday) == 0 ? 0 : (responseInfo.saleHoldPrice * responseInfo.saleHoldNumber + chicangTotalBuy.totalHoldSaleAdvPriceActYestoday * chicangTotalBuy.totalHoldSaleNumberYestoday)
                                        / (responseInfo.saleHoldNumber + chicangTotalBuy.totalHoldSaleNumberYestoday);
                                // The sale side of the same record follows the same today-type
                                // rule and zero guard as the buy side, using the sale fields.
                                chicangTotalBuy.useMarginSale
                                    = Utils.ChinaRound(chicangTotalBuy.useMarginSaleYestoday + responseInfo.holdMarginSale, moneyDotLen).ToString();
                                // 均价按数量加权重新计算
                                chicangTotalBuy.openPriceSaleAct
                                    = (responseInfo.saleHoldNumber + chicangTotalBuy.totalHoldSaleNumberYestoday) == 0 ? 0 : (responseInfo.saleHoldOpenPrice * responseInfo.saleHoldNumber + chicangTotalBuy.openPriceSaleActYestoday * chicangTotalBuy.totalHoldSaleNumberYestoday)
                                        / (responseInfo.saleHoldNumber + chicangTotalBuy.totalHoldSaleNumberYestoday);


                                // The today sale count is replaced and the sale total is rebuilt
                                // from yesterday plus today.
                                chicangTotalBuy.todayHoldSaleNumber = responseInfo.saleHoldNumber;
                                chicangTotalBuy.totalHoldSaleNumber = chicangTotalBuy.totalHoldSaleNumberYestoday + chicangTotalBuy.todayHoldSaleNumber;
                            }
                            else
                            {
                                // 增量
                                chicangTotalBuy.totalHoldSaleAdvPriceAct
                                    = (responseInfo.saleHoldNumber + chicangTotalBuy.todayHoldSaleNumber) == 0 ? 0 : (responseInfo.saleHoldPrice * responseInfo.saleHoldNumber + chicangTotalBuy.totalHoldSaleAdvPriceAct * chicangTotalBuy.totalHoldSaleNumber - chicangTotalBuy.totalHoldSaleAdvPriceActYestoday * chicangTotalBuy.totalHoldSaleNumberYestoday)
                                        / (responseInfo.saleHoldNumber + chicangTotalBuy.todayHoldSaleNumber);
                                // The old yesterday sale margin is swapped for the new one inside
                                // the parsed current sale margin.
                                chicangTotalBuy.useMarginSale
                                    = Utils.ChinaRound(responseInfo.holdMarginSale + Utils.PaseDecimal(chicangTotalBuy.useMarginSale) - chicangTotalBuy.useMarginSaleYestoday, moneyDotLen).ToString();
                                // 均价按数量加权重新计算
                                chicangTotalBuy.openPriceSaleAct
                                   = (responseInfo.saleHoldNumber + chicangTotalBuy.todayHoldSaleNumber) == 0 ? 0 : (responseInfo.saleHoldOpenPrice * responseInfo.saleHoldNumber + chicangTotalBuy.openPriceSaleAct * chicangTotalBuy.totalHoldSaleNumber - chicangTotalBuy.openPriceSaleActYestoday * chicangTotalBuy.totalHoldSaleNumberYestoday)
                                       / (responseInfo.saleHoldNumber + chicangTotalBuy.todayHoldSaleNumber);

                                // These are overwritten only after the sale averages above have
                                // removed the old yesterday contribution.
                                chicangTotalBuy.openPriceSaleActYestoday = responseInfo.saleHoldOpenPrice;
                                chicangTotalBuy.totalHoldSaleAdvPriceActYestoday = responseInfo.saleHoldPrice;
                                chicangTotalBuy.useMarginSaleYestoday = responseInfo.holdMarginSale;
                                chicangTotalBuy.totalHoldSaleNumberYestoday = responseInfo.saleHoldNumber;
                                chicangTotalBuy.totalHoldSaleNumber = chicangTotalBuy.totalHoldSaleNumberYestoday + chicangTotalBuy.todayHoldSaleNumber;
                            }


                            // 显示字符串转换
                            chicangTotalBuy.totalHoldSaleAdvPrice
                                = Utils.ChinaRound(chicangTotalBuy.totalHoldSaleAdvPriceAct, dotLen).ToString();

                            // The sale open price uses the record's dotLen and the sale average
                            // uses the dotLen argument, as on the buy side.
                            chicangTotalBuy.openPriceSale
                                = Utils.ChinaRound(chicangTotalBuy.openPriceSaleAct, chicangTotalBuy.dotLen).ToString();

                            // 可平仓数量
                            chicangTotalBuy.pingcangSaleNumber = chicangTotalBuy.totalHoldSaleNumber;
                        }
                    }
                    else
                    {
                        // A combined record is created when either side is positive. The other
                        // side is still filled from the message, possibly with a zero quantity.
                        if (responseInfo.buyHoldNumber > 0 || responseInfo.saleHoldNumber > 0)
                        {
                            needAdd = true;
                            // No direction is set on the combined record, and the direction-free
                            // search above does not use one.
                            chicangTotalBuy = new HoldInfoInner();
                            chicangTotalBuy.dotLen = dotLen;
                            chicangTotalBuy.code = responseInfo.contractNo;
                            chicangTotalBuy.jiaoyisuo_code = responseInfo.exchangeNo;
                            chicangTotalBuy.accountNo = responseInfo.accountNo;
                            chicangTotalBuy.codeType = heyue.productType;
                            chicangTotalBuy.currencyNo = heyue.currencyNo;
                            chicangTotalBuy.currencyName = heyue.currencyName;
                            chicangTotalBuy.dataBackColor = other_brush_back_data;
                            chicangTotalBuy.dataFontColor = other_brush_font_data;
                            chicangTotalBuy.headerBackColor = other_brush_back_header;
                            chicangTotalBuy.headerFontColor = other_brush_font_header;
                            chicangTotalBuy.name = heyue.name;
                            chicangTotalBuy.status = responseInfo.status;
                            // 数量相关
                            chicangTotalBuy.totalHoldBuyAdvPriceAct = responseInfo.buyHoldPrice;
                            chicangTotalBuy.totalHoldBuyAdvPrice = Utils.ChinaRound(chicangTotalBuy.totalHoldBuyAdvPriceAct, dotLen).ToString();
                            chicangTotalBuy.openPriceBuyAct = responseInfo.buyHoldOpenPrice;
                            chicangTotalBuy.openPriceBuy = Utils.ChinaRound(chicangTotalBuy.openPriceBuyAct, chicangTotalBuy.dotLen).ToString();
                            chicangTotalBuy.totalHoldBuyNumber = responseInfo.buyHoldNumber;
                            // 可平仓数量
                            chicangTotalBuy.pingcangBuyNumber = responseInfo.buyHoldNumber;
                            // 保证金
                            chicangTotalBuy.useMarginBuy = Utils.ChinaRound(responseInfo.holdMarginBuy, dotLen).ToString();



                            // The hold type sends the buy quantity to today or to the yesterday
                            // fields.
                            if (Utils.getHoldTypeByCode(responseInfo.holdType) == Constants.TRADE_CHICANG_TYPE_TODAY)
                            {
                                chicangTotalBuy.todayHoldBuyNumber = responseInfo.buyHoldNumber;
                            }
                            else
                            {
                                chicangTotalBuy.openPriceBuyActYestoday = responseInfo.buyHoldOpenPrice;
                                chicangTotalBuy.totalHoldBuyAdvPriceActYestoday = responseInfo.buyHoldPrice;
                                chicangTotalBuy.useMarginBuyYestoday = responseInfo.holdMarginBuy;
                                chicangTotalBuy.totalHoldBuyNumberYestoday = responseInfo.buyHoldNumber;
                            }

                            // The sale fields are filled on the same record after the buy fields,
                            // even when the sale quantity is zero.
                            chicangTotalBuy.totalHoldSaleAdvPriceAct = responseInfo.saleHoldPrice;
                            chicangTotalBuy.totalHoldSaleAdvPrice = Utils.ChinaRound(chicangTotalBuy.totalHoldSaleAdvPriceAct, dotLen).ToString();
                            chicangTotalBuy.openPriceSaleAct = responseInfo.saleHoldOpenPrice;
                            chicangTotalBuy.openPriceSale = Utils.ChinaRound(chicangTotalBuy.openPriceSaleAct, chicangTotalBuy.dotLen).ToString();
                            chicangTotalBuy.totalHoldSaleNumber = responseInfo.saleHoldNumber;
                            // 可平仓数量
                            chicangTotalBuy.pingcangSaleNumber = responseInfo.saleHoldNumber;
                            // 保证金
                            chicangTotalBuy.useMarginSale = Utils.ChinaRound(responseInfo.holdMarginSale, dotLen).ToString();

                            // The sale quantity is filed under today or yesterday by the same hold
                            // type as the buy side.
                            if (Utils.getHoldTypeByCode(responseInfo.holdType) == Constants.TRADE_CHICANG_TYPE_TODAY)
                            {
                                chicangTotalBuy.todayHoldSaleNumber = responseInfo.saleHoldNumber;
                            }
                            else
                            {
                                chicangTotalBuy.openPriceSaleActYestoday = responseInfo.saleHoldOpenPrice;
                                chicangTotalBuy.totalHoldSaleAdvPriceActYestoday = responseInfo.saleHoldPrice;
                                chicangTotalBuy.useMarginSaleYestoday = responseInfo.holdMarginSale;
                                chicangTotalBuy.totalHoldSaleNumberYestoday = responseInfo.saleHoldNumber;
                            }

                        }
                    }

                    //界面更新
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // This is the same synchronous add or remove on the dispatcher thread, run
                        // once for the combined record. After either mode finishes without
                        // returning early, updateInnerHoldTotalInfo recalculates the totals.
                        lock (holdDataListInner)
                        {
                            if (needAdd)
                            {
                                holdDataListInner.Add(chicangTotalBuy);
                            }
                            else if (needDel)
                            {
                                holdDataListInner.Remove(chicangTotalBuy);
                            }
                        }
                    }));

                }

                // 更新合计了持仓信息
                updateInnerHoldTotalInfo();
            }
            catch (Exception e)
            {
                // The exception's target site, message, stack trace and full text are joined into
                // one SYSTEMERROR entry. Nothing is rethrown, and updateInnerHoldTotalInfo is
                // skipped when the failure came before it.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
            finally
            {

                // This runs after normal completion, after an early stale-status return and after
                // an exception, so this call never leaves the message in
                // waitUpdateChicangInfoList. The list is locked on itself.
                lock (waitUpdateChicangInfoList)
                {
                    // Contains followed by Remove takes out one matching entry; a message that is
                    // not in the list is simply skipped.
                    if (waitUpdateChicangInfoList.Contains(responseInfo))
                    {
                        waitUpdateChicangInfoList.Remove(responseInfo);
                    }
                }
            }
        }


    }
}
