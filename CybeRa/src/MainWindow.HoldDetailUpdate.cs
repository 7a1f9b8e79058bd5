/*
 * Turns position data from server messages into position rows for the main window.
 * updateChiCangData parses a batch of open-position records, nets each one by contract, exchange
 * and hold type into the shared chicangInitList and chicangTotalList, and hands a per-call display
 * list to the UI thread. The hold-detail methods take one HoldDetailResponseInfo at a time: one
 * builds a detail row and adds it on the UI thread, and another merges the record into
 * holdDataListInner with volume-weighted average prices. Rows are added to UI-bound lists through
 * the Dispatcher, and the add and remove calls that change the shared lists take a lock on them.
 */
using ActivityLibraryComFunction;
using CommonClassLib;
using CommonFunction;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Wpf.Controls;
using CybeRa.bean;
using CybeRa.common;


namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region
        /// <summary>
        /// 更新持仓信息
        /// </summary>
        /// <param name="obj"></param>
        private void updateChiCangData(NetInfo obj)
        {
            // Every exception in the method, including ZDException, goes to the log, and the UI
            // dispatch at the end is then skipped.
            try
            {
                #region
                // The method does nothing once ChiCangDataList has rows, so it only fills
                // positions while that list is empty.
                if (ChiCangDataList.Count > 0)
                {
                    return;
                }
                #endregion

                #region
                // Parses obj.infoT with the field layout from OpenResponseInfo.MyPropToString into
                // one OpenResponseInfo per record; tempAllChicangList holds only the display rows
                // built in this call.
                List<OpenResponseInfo> detailList = CommonFunction.CommonFunction.ObjectListFromString<OpenResponseInfo>(OpenResponseInfo.MyPropToString(), obj.infoT);
                //按照账户进行分组，得到该账户下的持仓信息
                List<ChiCangInfo> tempAllChicangList = new List<ChiCangInfo>();
                // Records are handled in arrival order, and a later record with the same key nets
                // against what earlier records built, so the result depends on that order.
                for (int i = 0, j = detailList.Count; i < j; i++)
                {
                    OpenResponseInfo tempInfo = detailList[i];
                    ChiCangInfo tempTotal = new ChiCangInfo();
                    tempTotal.accountNo = tempInfo.accountNo;
                    // Code and exchange code are trimmed because they form the merge key with
                    // holdType; with padding kept, equal contracts would not match in the string
                    // comparisons below.
                    tempTotal.code = tempInfo.code.Trim();
                    tempTotal.jiaoyisuo_code = tempInfo.exchangeCode.Trim();

                    //设置合约信息
                    HeYueInfo TempHeyueInfo = getHeyueInfoByCode(tempTotal.code);
                    // If no contract info is found, name, codeType, tradeAddress and currencyName
                    // are left unset and the record is still processed.
                    if (TempHeyueInfo != null)
                    {
                        tempTotal.name = TempHeyueInfo.name;
                        tempTotal.codeType = TempHeyueInfo.productType;
                        tempTotal.tradeAddress = TempHeyueInfo.jiaoyisuo_name;
                        tempTotal.currencyName = TempHeyueInfo.currencyName;//币种
                    }
                    #endregion
                    tempTotal.fuying = tempInfo.caseProfit;
                    tempTotal.dataBackColor = other_brush_back_data;
                    tempTotal.dataFontColor = other_brush_font_data;
                    tempTotal.headerBackColor = other_brush_back_header;
                    tempTotal.headerFontColor = other_brush_font_header;
                    tempTotal.tradeAccountNo = tempTotal.accountNo;

                    // openPrice takes initOpenPrice, while the per-direction average prices below
                    // start from the record's openPrice field.
                    tempTotal.openPrice = tempInfo.initOpenPrice;

                    tempTotal.holdType = Utils.getHoldTypeByCode(tempInfo.holdType);
                    string buySale = tempInfo.buySale;
                    string openNumber = tempInfo.openNumber;
                    string openPrice = tempInfo.openPrice;

                    // Both sides start as the string "0", and the netting below detects an empty
                    // side by comparing with "0". buySale "1" fills the long side, "2" fills the
                    // short side, and any other value leaves both sides at "0".
                    tempTotal.totalHoldBuyNumber = "0";
                    tempTotal.totalHoldSaleNumber = "0";
                    //同向级数平均价
                    tempTotal.totalHoldBuyAdvPrice = "0";
                    tempTotal.totalHoldSaleAdvPrice = "0";
                    if (buySale.Equals("1"))
                    {
                        tempTotal.totalHoldBuyNumber = openNumber;
                        tempTotal.totalHoldBuyAdvPrice = openPrice;
                    }
                    else if (buySale.Equals("2"))
                    {
                        tempTotal.totalHoldSaleNumber = openNumber;
                        tempTotal.totalHoldSaleAdvPrice = openPrice;
                    }

                    #region 对账使用的持仓列表统计
                    //统计开始，先判断是否之前有这个品种和方向的统计
                    ChiCangInfo existChiCangInfo = chicangInitList.FirstOrDefault(p => p.code == tempTotal.code && p.jiaoyisuo_code == tempTotal.jiaoyisuo_code && p.holdType == tempTotal.holdType);

                    //是否存在
                    if (existChiCangInfo != null)
                    {
                        //已有
                        if (existChiCangInfo.totalHoldBuyNumber != "0")
                        {
                            // The stored entry has a long position. A new long adds to it;
                            // otherwise the record's short nets against the long.
                            if (tempTotal.totalHoldBuyNumber != "0")
                            {
                                // Volume-weighted average price: a stored 2 at 100 plus a new 3 at
                                // 110 gives (2*100 + 3*110) / 5 = 106. The count is updated on the
                                // next line, because this formula needs the old count.
                                existChiCangInfo.totalHoldBuyAdvPrice = (((Utils.PaseDecimal(existChiCangInfo.totalHoldBuyAdvPrice) * Utils.PaseDecimal(existChiCangInfo.totalHoldBuyNumber)) + (Utils.PaseDecimal(tempTotal.totalHoldBuyAdvPrice) * Utils.PaseDecimal(tempTotal.totalHoldBuyNumber))) / (Utils.PaseDecimal(existChiCangInfo.totalHoldBuyNumber) + Utils.PaseDecimal(tempTotal.totalHoldBuyNumber))).ToString();
                                existChiCangInfo.totalHoldBuyNumber = (Utils.PaseDecimal(existChiCangInfo.totalHoldBuyNumber) + Utils.PaseDecimal(tempTotal.totalHoldBuyNumber)).ToString();
                            }
                            else
                            {
                                //hold方向
                                //如果总的现存多仓比新的空单数量大，先产生现存多单均价，然后多头持仓减少相应的量
                                if (Utils.PaseInt(tempTotal.totalHoldSaleNumber) > Utils.PaseInt(existChiCangInfo.totalHoldBuyNumber))
                                {
                                    // The short is larger than the long, so the entry flips. For
                                    // example, long 5 and new short 7 give short 2 at the new
                                    // record's price, because the old long is fully offset; the
                                    // long side is cleared.
                                    existChiCangInfo.totalHoldSaleAdvPrice = tempTotal.totalHoldSaleAdvPrice;
                                    existChiCangInfo.totalHoldSaleNumber = (Utils.PaseInt(tempTotal.totalHoldSaleNumber) - Utils.PaseInt(existChiCangInfo.totalHoldBuyNumber)).ToString();

                                    existChiCangInfo.totalHoldBuyAdvPrice = "0.00";
                                    existChiCangInfo.totalHoldBuyNumber = "0";
                                }
                                //如果总的现存多仓比新的空单数量小，只需要相应减少多头持仓就行了
                                else if (Utils.PaseInt(tempTotal.totalHoldSaleNumber) < Utils.PaseInt(existChiCangInfo.totalHoldBuyNumber))
                                {
                                    // The short is smaller, so only the long count drops (long 5,
                                    // short 3 gives long 2) and the long average stays the same. A
                                    // record with neither side set also lands here with a zero
                                    // short and changes nothing.
                                    existChiCangInfo.totalHoldBuyNumber = (Utils.PaseInt(existChiCangInfo.totalHoldBuyNumber) - Utils.PaseInt(tempTotal.totalHoldSaleNumber)).ToString();
                                }
                                //如果总的现存多仓和新的空单数量一样，将该合约俩方向变为0
                                else
                                {

                                    // The counts are equal, so the entry is removed. A later
                                    // record with the same key then starts a new entry through the
                                    // add branch.
                                    lock (chicangInitList)
                                    {
                                        chicangInitList.Remove(existChiCangInfo);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The stored entry has no long. A new short adds to the short side;
                            // otherwise the record's long nets against the short. If the stored
                            // entry and the record both have zero on every side, the equal branch
                            // removes the entry.
                            if (tempTotal.totalHoldSaleNumber != "0")
                            {
                                // Same weighted average on the short side. Counts are parsed with
                                // PaseDecimal when adding and with PaseInt when netting.
                                existChiCangInfo.totalHoldSaleAdvPrice = (((Utils.PaseDecimal(existChiCangInfo.totalHoldSaleAdvPrice) * Utils.PaseDecimal(existChiCangInfo.totalHoldSaleNumber)) + (Utils.PaseDecimal(tempTotal.totalHoldSaleAdvPrice) * Utils.PaseDecimal(tempTotal.totalHoldSaleNumber))) / (Utils.PaseDecimal(existChiCangInfo.totalHoldSaleNumber) + Utils.PaseDecimal(tempTotal.totalHoldSaleNumber))).ToString();
                                existChiCangInfo.totalHoldSaleNumber = (Utils.PaseDecimal(existChiCangInfo.totalHoldSaleNumber) + Utils.PaseDecimal(tempTotal.totalHoldSaleNumber)).ToString();
                            }
                            else
                            {
                                //hold方向
                                //如果总的现存空单数比新的多单数量大，先产生现存空单均价，然后空头持仓减少相应的量
                                if (Utils.PaseInt(tempTotal.totalHoldBuyNumber) > Utils.PaseInt(existChiCangInfo.totalHoldSaleNumber))
                                {
                                    // The long is larger than the stored short: the entry becomes
                                    // long by the difference at the new record's price, and the
                                    // short side is cleared.
                                    existChiCangInfo.totalHoldBuyAdvPrice = tempTotal.totalHoldBuyAdvPrice;
                                    existChiCangInfo.totalHoldBuyNumber = (Utils.PaseInt(tempTotal.totalHoldBuyNumber) - Utils.PaseInt(existChiCangInfo.totalHoldSaleNumber)).ToString();

                                    existChiCangInfo.totalHoldSaleAdvPrice = "0.00";
                                    existChiCangInfo.totalHoldSaleNumber = "0";
                                }
                                //如果总的现存空单数比新的多单数量小，只需要相应减少空头持仓就行了
                                else if (Utils.PaseInt(tempTotal.totalHoldBuyNumber) < Utils.PaseInt(existChiCangInfo.totalHoldSaleNumber))
                                {
                                    // The long is smaller than the short: only the short count
                                    // drops, and its average price is kept.
                                    existChiCangInfo.totalHoldSaleNumber = (Utils.PaseInt(existChiCangInfo.totalHoldSaleNumber) - Utils.PaseInt(tempTotal.totalHoldBuyNumber)).ToString();
                                }
                                //如果总的现存空单和新的多单数量一样，将该合约俩方向变为0
                                else
                                {

                                    // Equal long and short: the entry is removed from
                                    // chicangInitList under its lock.
                                    lock (chicangInitList)
                                    {
                                        chicangInitList.Remove(existChiCangInfo);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        ChiCangInfo tempTotal_Init = new ChiCangInfo();
                        // New key: chicangInitList stores what cloneChiCangInfo returns for
                        // tempTotal, while chicangTotalList may store tempTotal itself further
                        // down.
                        tempTotal_Init = cloneChiCangInfo(tempTotal);
                        // Adds and removes on chicangInitList take a lock on the list.
                        lock (chicangInitList)
                        {
                            chicangInitList.Add(tempTotal_Init);
                        }
                    }
                    #endregion

                    //统计开始，先判断是否之前有这个品种和方向的统计
                    ChiCangInfo tempChiCangTotal = chicangTotalList.FirstOrDefault(p => p.code == tempTotal.code && p.jiaoyisuo_code == tempTotal.jiaoyisuo_code && p.holdType == tempTotal.holdType);

                    //是否存在
                    if (tempChiCangTotal != null)
                    {
                        //已有
                        if (tempChiCangTotal.totalHoldBuyNumber != "0")
                        {
                            // The same netting, applied to chicangTotalList. It keeps unformatted
                            // running totals, and the display rows of this call are refreshed from
                            // them.
                            if (tempTotal.totalHoldBuyNumber != "0")
                            {
                                // Example: a stored long of 4 at 50 plus a new long of 1 at 60
                                // gives (200 + 60) / 5 = 52. The count is summed afterwards, on
                                // the next statement.
                                tempChiCangTotal.totalHoldBuyAdvPrice =
                                    (((Utils.PaseDecimal(tempChiCangTotal.totalHoldBuyAdvPrice) * Utils.PaseDecimal(tempChiCangTotal.totalHoldBuyNumber))
                                    + (Utils.PaseDecimal(tempTotal.totalHoldBuyAdvPrice) * Utils.PaseDecimal(tempTotal.totalHoldBuyNumber)))
                                    / (Utils.PaseDecimal(tempChiCangTotal.totalHoldBuyNumber) + Utils.PaseDecimal(tempTotal.totalHoldBuyNumber))).ToString();

                                tempChiCangTotal.totalHoldBuyNumber = (Utils.PaseDecimal(tempChiCangTotal.totalHoldBuyNumber) + Utils.PaseDecimal(tempTotal.totalHoldBuyNumber)).ToString();
                            }
                            else
                            {
                                //hold方向
                                //如果总的现存多仓比新的空单数量大，先产生现存多单均价，然后多头持仓减少相应的量
                                if (Utils.PaseInt(tempTotal.totalHoldSaleNumber) > Utils.PaseInt(tempChiCangTotal.totalHoldBuyNumber))
                                {
                                    // Flip to short: the remainder of the short takes the new
                                    // record's price, and the long side is zeroed.
                                    tempChiCangTotal.totalHoldSaleAdvPrice = tempTotal.totalHoldSaleAdvPrice;
                                    tempChiCangTotal.totalHoldSaleNumber = (Utils.PaseInt(tempTotal.totalHoldSaleNumber) - Utils.PaseInt(tempChiCangTotal.totalHoldBuyNumber)).ToString();

                                    tempChiCangTotal.totalHoldBuyAdvPrice = "0.00";
                                    tempChiCangTotal.totalHoldBuyNumber = "0";
                                }
                                //如果总的现存多仓比新的空单数量小，只需要相应减少多头持仓就行了
                                else if (Utils.PaseInt(tempTotal.totalHoldSaleNumber) < Utils.PaseInt(tempChiCangTotal.totalHoldBuyNumber))
                                {
                                    // Partial offset: the long count drops by the short volume,
                                    // and the average is kept.
                                    tempChiCangTotal.totalHoldBuyNumber = (Utils.PaseInt(tempChiCangTotal.totalHoldBuyNumber) - Utils.PaseInt(tempTotal.totalHoldSaleNumber)).ToString();
                                }
                                //如果总的现存多仓和新的空单数量一样，将该合约俩方向变为0
                                else
                                {

                                    // Full offset: the entry leaves chicangTotalList. The
                                    // display-row check below tests for this removal.
                                    lock (chicangTotalList)
                                    {
                                        chicangTotalList.Remove(tempChiCangTotal);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (tempTotal.totalHoldSaleNumber != "0")
                            {
                                // Short-side weighted average; the count is summed on the
                                // following statement, after the old count has been used here.
                                tempChiCangTotal.totalHoldSaleAdvPrice =
                                    (((Utils.PaseDecimal(tempChiCangTotal.totalHoldSaleAdvPrice) * Utils.PaseDecimal(tempChiCangTotal.totalHoldSaleNumber))
                                    + (Utils.PaseDecimal(tempTotal.totalHoldSaleAdvPrice) * Utils.PaseDecimal(tempTotal.totalHoldSaleNumber)))
                                    / (Utils.PaseDecimal(tempChiCangTotal.totalHoldSaleNumber) + Utils.PaseDecimal(tempTotal.totalHoldSaleNumber))).ToString();

                                tempChiCangTotal.totalHoldSaleNumber = (Utils.PaseDecimal(tempChiCangTotal.totalHoldSaleNumber) + Utils.PaseDecimal(tempTotal.totalHoldSaleNumber)).ToString();
                            }
                            else
                            {
                                //hold方向
                                //如果总的现存空单数比新的多单数量大，先产生现存空单均价，然后空头持仓减少相应的量
                                if (Utils.PaseInt(tempTotal.totalHoldBuyNumber) > Utils.PaseInt(tempChiCangTotal.totalHoldSaleNumber))
                                {
                                    // Flip to long: the remainder of the long takes the new
                                    // record's price, and the short side is zeroed.
                                    tempChiCangTotal.totalHoldBuyAdvPrice = tempTotal.totalHoldBuyAdvPrice;
                                    tempChiCangTotal.totalHoldBuyNumber = (Utils.PaseInt(tempTotal.totalHoldBuyNumber) - Utils.PaseInt(tempChiCangTotal.totalHoldSaleNumber)).ToString();

                                    tempChiCangTotal.totalHoldSaleAdvPrice = "0.00";
                                    tempChiCangTotal.totalHoldSaleNumber = "0";
                                }
                                //如果总的现存空单数比新的多单数量小，只需要相应减少空头持仓就行了
                                else if (Utils.PaseInt(tempTotal.totalHoldBuyNumber) < Utils.PaseInt(tempChiCangTotal.totalHoldSaleNumber))
                                {
                                    // Partial offset of the short: the count drops, and the
                                    // average is kept.
                                    tempChiCangTotal.totalHoldSaleNumber = (Utils.PaseInt(tempChiCangTotal.totalHoldSaleNumber) - Utils.PaseInt(tempTotal.totalHoldBuyNumber)).ToString();
                                }
                                //如果总的现存空单和新的多单数量一样，将该合约俩方向变为0
                                else
                                {

                                    // Full offset: the short entry is removed from
                                    // chicangTotalList.
                                    lock (chicangTotalList)
                                    {
                                        chicangTotalList.Remove(tempChiCangTotal);
                                    }
                                }
                            }
                        }

                        //更新持仓统计界面
                        ChiCangInfo existChiCangInfoAct = tempAllChicangList.FirstOrDefault(p => p.code == tempTotal.code && p.jiaoyisuo_code == tempTotal.jiaoyisuo_code && p.holdType == tempTotal.holdType);
                        // Finds the display row for the same key among the rows of this call; only
                        // keys whose total entry was created during this call have one. If the
                        // netting above removed the total entry, the row is dropped from the
                        // display list.
                        if (existChiCangInfoAct != null && !chicangTotalList.Contains(tempChiCangTotal))
                        {
                            tempAllChicangList.Remove(existChiCangInfoAct);
                        }
                        else if (existChiCangInfoAct != null)
                        {
                            #region
                            // Decimal places for prices come from getMoneyDotLength of the
                            // contract's StockInfo, and stay 0 when no StockInfo is found.
                            int tempMoneyDotLen = 0;
                            StockInfo tempStockInfoInChiCang = getStockInfoByCode(tempTotal.code);
                            if (tempStockInfoInChiCang != null)
                            {
                                tempMoneyDotLen = getMoneyDotLength(tempStockInfoInChiCang);
                            }

                            // The row takes freshly formatted prices and the raw counts from the
                            // running total, so it reflects every record merged so far for the
                            // key.
                            existChiCangInfoAct.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenForDealer(tempChiCangTotal.totalHoldBuyAdvPrice, tempMoneyDotLen);
                            existChiCangInfoAct.totalHoldBuyNumber = tempChiCangTotal.totalHoldBuyNumber;
                            existChiCangInfoAct.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenForDealer(tempChiCangTotal.totalHoldSaleAdvPrice, tempMoneyDotLen);
                            existChiCangInfoAct.totalHoldSaleNumber = tempChiCangTotal.totalHoldSaleNumber;
                            #endregion
                        }
                    }
                    else
                    {
                        ChiCangInfo tempTotal_tong = new ChiCangInfo();
                        // First record for this key in chicangTotalList: the display row is what
                        // cloneChiCangInfo returns, and tempTotal itself becomes the running
                        // total.
                        tempTotal_tong = cloneChiCangInfo(tempTotal);

                        // Prices on a new row use a fixed 4 decimal places, while rows updated on
                        // a repeated key use the contract's money decimal length above.
                        tempTotal_tong.totalHoldBuyAdvPrice = Utils.getFormatMoney_DotLenForDealer(tempTotal_tong.totalHoldBuyAdvPrice, 4);
                        tempTotal_tong.totalHoldSaleAdvPrice = Utils.getFormatMoney_DotLenForDealer(tempTotal_tong.totalHoldSaleAdvPrice, 4);
                        tempAllChicangList.Add(tempTotal_tong);
                        lock (chicangTotalList)
                        {
                            // The stored running total keeps unformatted prices, so later weighted
                            // averages start from full precision.
                            chicangTotalList.Add(tempTotal);
                        }
                    }
                }

                #region
                //更新持仓列表界面

                FrushChiCangDataEvent frushAct = new FrushChiCangDataEvent(frush_ChiCangData_Load);

                //将持仓清单添加到列表中
                object[] args = new object[] { tempAllChicangList, obj.accountNo };
                // BeginInvoke queues frush_ChiCangData_Load on the UI thread at Send priority with
                // the display list and obj.accountNo, and returns without waiting for it to run.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, frushAct, args);
                #endregion
            }
            catch (ZDException e)
            {
                // Both catch blocks write the target site, message, stack trace and ToString to
                // the log as a system error and do not rethrow.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR,
                    e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR,
                    ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 更新持仓明细详情
        /// </summary>
        /// <param name="detailInfo"></param>
        /// <param name="tmpInfo"></param>
        private void updateHoldDetailInfoByHoldDetailResponseInfo(ChiCangDetailInfo detailInfo, HoldDetailResponseInfo tmpInfo, HeYueInfo heyueTmpInfo, int num)
        {
            // If a step throws, detailInfo keeps the fields set so far. A null heyueTmpInfo, for
            // example, throws at codeType after account, direction, hold type and code are set;
            // the exception is then logged.
            try
            {
                detailInfo.accountNo = tmpInfo.FAccount;
                // Direction and hold-type codes from the response are mapped to display values
                // through Utils.
                detailInfo.buySale = Utils.getBuySaleByCode(tmpInfo.FDirect);
                detailInfo.chicangType = Utils.getHoldTypeByCode(tmpInfo.FHoldType);
                detailInfo.code = tmpInfo.FCode;

                #region
                detailInfo.codeType = heyueTmpInfo.productType;
                #endregion


                detailInfo.filledNo = tmpInfo.FMatchNo;
                detailInfo.jiaoyisuo_code = tmpInfo.FExchangeNo;
                // okAdvPrice comes from FForciblyClosePrice and openPrice from FHoldPrice; both
                // are formatted to num decimal places.
                detailInfo.okAdvPrice = Utils.getFormatMoney_DotLen(tmpInfo.FForciblyClosePrice.ToString(), num);
                detailInfo.okNumber = tmpInfo.FHoldVol.ToString();
                detailInfo.openPrice = Utils.getFormatMoney_DotLen(tmpInfo.FHoldPrice.ToString(), num);
                detailInfo.tradeAddress = heyueTmpInfo.jiaoyisuo_name;

                // deliveryDate must be set before name, because getContractName looks up heyueList
                // using the code and this formatted delivery date.
                detailInfo.deliveryDate = Utils.getDateDisplay(tmpInfo.deliveryDate);

                #region
                detailInfo.name = Utils.getContractName(detailInfo.code, detailInfo.deliveryDate, heyueList);
                #endregion

                // The margin is formatted with getFormatMoney_DotLenOld, using the same num
                // decimal places as the prices.
                detailInfo.holdMargin = Utils.getFormatMoney_DotLenOld(tmpInfo.holdMargin, num);//占用保证金
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR,
                    ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 处理持仓明细数据
        /// </summary>
        /// <param name="tmpInfo"></param>
        private void addHoldDetailDataByHoldDetailResponseInfo(HoldDetailResponseInfo tmpInfo, HeYueInfo heyueTmpInfo, int num)
        {
            try
            {
                //更新持仓明细
                ChiCangDetailInfo detailInfo = new ChiCangDetailInfo();
                // Fills the data fields first; the colour fields are set after this call returns.
                updateHoldDetailInfoByHoldDetailResponseInfo(detailInfo, tmpInfo, heyueTmpInfo, num);
                detailInfo.dataBackColor = other_brush_back_data;
                detailInfo.dataFontColor = other_brush_font_data;
                detailInfo.headerBackColor = other_brush_back_header;
                detailInfo.headerFontColor = other_brush_font_header;
                // Dispatcher.Invoke blocks until the UI thread has added the row while holding the
                // ChiCangDetailDataList lock, so the row exists before the totals are updated. An
                // exception inside the delegate comes back to this thread, lands in the catch, and
                // skips the totals update.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    lock (ChiCangDetailDataList)
                    {
                        addChiCangDetailData(detailInfo, tmpInfo);
                    }
                }));

                //根据持仓明细按照内外盘合约和方向统计
                updateHoldTotalByHoldDetailInfo(detailInfo, tmpInfo, heyueTmpInfo, num);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR,
                    ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 添加内盘的合格持仓
        /// </summary>
        /// <param name="tmpInfo"></param>
        private void addHoldDataInnerByHoldDetailResponseInfo(HoldDetailResponseInfo tmpInfo, HeYueInfo heyueTmpInfo, int num)
        {
            // Exceptions are logged. A null heyueTmpInfo throws at the exchange check, so the
            // new-record path then adds nothing, while the merge path may already have overwritten
            // holdType.
            try
            {

                HoldInfoInner tmptotal = null;
                // With the flag "1" there is one record per contract and direction, matched on
                // code and the direction mapped from FDirect. Otherwise there is one record per
                // contract, and the direction is ignored in the lookup.
                if (xiadanInfo.Normal_InnerHold_TwoRecord_Flag == "1")
                {
                    tmptotal = holdDataListInner.FirstOrDefault(p => p.code == tmpInfo.FCode && p.buySale == Utils.getHoldDirectoryByBuySaleName(Utils.getBuySaleByCode(tmpInfo.FDirect)));
                }
                else
                {
                    tmptotal = holdDataListInner.FirstOrDefault(p => p.code == tmpInfo.FCode);
                }

                // No matching record, so a new one is built from this response alone and then
                // added on the UI thread.
                if (tmptotal == null)
                {
                    //设置各个统计值
                    tmptotal = new HoldInfoInner();
                    tmptotal.code = tmpInfo.FCode;
                    tmptotal.accountNo = tmpInfo.FAccount;
                    // Name and product type come only from contract info; without contract info,
                    // the currency is taken from the response.
                    if (heyueTmpInfo != null)
                    {
                        tmptotal.name = heyueTmpInfo.name;
                        tmptotal.currencyName = heyueTmpInfo.currencyName;
                        tmptotal.currencyNo = heyueTmpInfo.currencyNo;
                        tmptotal.codeType = heyueTmpInfo.productType;
                    }
                    else
                    {
                        tmptotal.currencyName = tmpInfo.FCurrencyName;
                        tmptotal.currencyNo = tmpInfo.FCurrencyNo;
                    }
                    
                    tmptotal.jiaoyisuo_code = tmpInfo.FExchangeNo;
                    // The hold type from the response is kept only for exchange codes "SHFE" and
                    // "SHEN"; for any other exchange it is forced to today's type.
                    tmptotal.holdType = Utils.getHoldTypeByCode(tmpInfo.FHoldType);
                    if (heyueTmpInfo.jiaoyisuo_code != "SHFE" && heyueTmpInfo.jiaoyisuo_code != "SHEN")
                    { 
                        //除了上期所，上能源，其余全部为今仓
                        tmptotal.holdType = Constants.TRADE_CHICANG_TYPE_TODAY;
                    }


                    // The direction is stored as a hold-direction constant, derived from FDirect
                    // in two mapping steps.
                    tmptotal.buySale = Utils.getHoldDirectoryByBuySaleName(Utils.getBuySaleByCode(tmpInfo.FDirect));

                    // dotLen (num) controls price rounding for this record, while margins are
                    // rounded with the separate moneyDotLen field.
                    tmptotal.dotLen = num;
                    tmptotal.dataBackColor = other_brush_back_data;
                    tmptotal.dataFontColor = other_brush_font_data;
                    tmptotal.holdProfit = 0;
                    tmptotal.headerBackColor = other_brush_back_header;
                    tmptotal.headerFontColor = other_brush_font_header;

                    // Only the buy or sale constant fills a side. Any other direction leaves both
                    // sides unset, and the record is still added.
                    if (tmptotal.buySale == Constants.HOLD_DIRECTORY_BUY)
                    {
                        tmptotal.totalHoldBuyNumber = tmpInfo.FHoldVol;
                        // The "Act" fields keep unrounded values for later weighted averaging, and
                        // the matching string fields are ChinaRound display copies. The
                        // average-price field is filled from FForciblyClosePrice.
                        tmptotal.totalHoldBuyAdvPriceAct = tmpInfo.FForciblyClosePrice;
                        tmptotal.totalHoldBuyAdvPrice = Utils.ChinaRound(tmptotal.totalHoldBuyAdvPriceAct, tmptotal.dotLen).ToString();
                        // The closable long count is set to the full long total.
                        tmptotal.pingcangBuyNumber = tmptotal.totalHoldBuyNumber;

                        tmptotal.openPriceBuyAct = tmpInfo.FHoldPrice;
                        tmptotal.openPriceBuy = Utils.ChinaRound(tmptotal.openPriceBuyAct, tmptotal.dotLen).ToString();

                        // Today lots set the today count. Other lots set the yesterday count and
                        // also seed the yesterday averages and yesterday margin.
                        if (tmptotal.holdType == Constants.TRADE_CHICANG_TYPE_TODAY)
                        {
                            tmptotal.todayHoldBuyNumber = tmptotal.totalHoldBuyNumber;
                        }
                        else
                        {
                            tmptotal.totalHoldBuyNumberYestoday = tmptotal.totalHoldBuyNumber;
                            tmptotal.openPriceBuyActYestoday = tmpInfo.FHoldPrice;
                            tmptotal.totalHoldBuyAdvPriceActYestoday = tmpInfo.FForciblyClosePrice;
                            tmptotal.useMarginBuyYestoday = tmpInfo.holdMargin;
                        }

                        // Margin is stored as a string rounded to moneyDotLen; the merge path
                        // parses it back before adding.
                        tmptotal.useMarginBuy = Utils.ChinaRound(tmpInfo.holdMargin, moneyDotLen).ToString();
                    }
                    else if (tmptotal.buySale == Constants.HOLD_DIRECTORY_SALE)
                    {
                        tmptotal.totalHoldSaleNumber = tmpInfo.FHoldVol;
                        tmptotal.totalHoldSaleAdvPriceAct = tmpInfo.FForciblyClosePrice;
                        tmptotal.totalHoldSaleAdvPrice = Utils.ChinaRound(tmptotal.totalHoldSaleAdvPriceAct, tmptotal.dotLen).ToString();
                        // The short side mirrors the long side: count, unrounded and display
                        // prices, closable count, and the today or yesterday split.
                        tmptotal.pingcangSaleNumber = tmptotal.totalHoldSaleNumber;

                        tmptotal.openPriceSaleAct = tmpInfo.FHoldPrice;
                        tmptotal.openPriceSale = Utils.ChinaRound(tmptotal.openPriceSaleAct, tmptotal.dotLen).ToString();

                        if (tmptotal.holdType == Constants.TRADE_CHICANG_TYPE_TODAY)
                        {
                            tmptotal.todayHoldSaleNumber = tmptotal.totalHoldSaleNumber;
                        }
                        else
                        {
                            tmptotal.totalHoldSaleNumberYestoday = tmptotal.totalHoldSaleNumber;
                            tmptotal.openPriceSaleActYestoday = tmpInfo.FHoldPrice;
                            tmptotal.totalHoldSaleAdvPriceActYestoday = tmpInfo.FForciblyClosePrice;
                            tmptotal.useMarginSaleYestoday = tmpInfo.holdMargin;
                        }
                        tmptotal.useMarginSale = Utils.ChinaRound(tmpInfo.holdMargin, moneyDotLen).ToString();
                    }
                    // Synchronous call on the UI thread, so the add has finished before
                    // updateInnerHoldTotalInfo runs.
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        addChicangTotalDataInner(tmptotal);
                    }));
                }
                else
                {
                    // Merge path: holdType and buySale are overwritten from this response. With
                    // per-contract matching (flag not "1"), the side that gets updated follows
                    // this response's direction, and buySale shows the latest direction.
                    tmptotal.holdType = Utils.getHoldTypeByCode(tmpInfo.FHoldType);
                    if (heyueTmpInfo.jiaoyisuo_code != "SHFE" && heyueTmpInfo.jiaoyisuo_code != "SHEN")
                    {
                        //除了上期所，上能源，其余全部为今仓
                        tmptotal.holdType = Constants.TRADE_CHICANG_TYPE_TODAY;
                    }
                    tmptotal.buySale = Utils.getHoldDirectoryByBuySaleName(Utils.getBuySaleByCode(tmpInfo.FDirect));

                    // Each merge raises the side's total by FHoldVol and raises exactly one of its
                    // today or yesterday counts by the same amount.
                    if (tmptotal.buySale == Constants.HOLD_DIRECTORY_BUY)
                    {
                        if (tmptotal.holdType == Constants.TRADE_CHICANG_TYPE_TODAY)
                        {
                            // Today long: averages are weighted by the total long count before it
                            // grows. For example, 4 at 50 plus 1 at 60 gives (200 + 60) / 5 = 52;
                            // the count is summed two statements later.
                            tmptotal.totalHoldBuyAdvPriceAct =
                                (tmptotal.totalHoldBuyAdvPriceAct * tmptotal.totalHoldBuyNumber + tmpInfo.FForciblyClosePrice * tmpInfo.FHoldVol) / (tmptotal.totalHoldBuyNumber + tmpInfo.FHoldVol);

                            tmptotal.openPriceBuyAct =
                                (tmptotal.openPriceBuyAct * tmptotal.totalHoldBuyNumber + tmpInfo.FHoldPrice * tmpInfo.FHoldVol) / (tmptotal.totalHoldBuyNumber + tmpInfo.FHoldVol);

                            tmptotal.totalHoldBuyNumber = tmptotal.totalHoldBuyNumber + tmpInfo.FHoldVol;

                            tmptotal.todayHoldBuyNumber = tmptotal.todayHoldBuyNumber + tmpInfo.FHoldVol;
                        }
                        else
                        {
                            // Yesterday long: the yesterday averages are weighted only by the
                            // yesterday count, and the total averages are then updated separately
                            // below.
                            tmptotal.totalHoldBuyAdvPriceActYestoday =
                                (tmptotal.totalHoldBuyAdvPriceActYestoday * tmptotal.totalHoldBuyNumberYestoday + tmpInfo.FForciblyClosePrice * tmpInfo.FHoldVol) / (tmptotal.totalHoldBuyNumberYestoday + tmpInfo.FHoldVol);

                            tmptotal.openPriceBuyActYestoday =
                                (tmptotal.openPriceBuyActYestoday * tmptotal.totalHoldBuyNumberYestoday + tmpInfo.FHoldPrice * tmpInfo.FHoldVol) / (tmptotal.totalHoldBuyNumberYestoday + tmpInfo.FHoldVol);

                            // The yesterday margin accumulates as a number, while useMarginBuy
                            // below accumulates through its rounded string.
                            tmptotal.useMarginBuyYestoday = tmptotal.useMarginBuyYestoday + tmpInfo.holdMargin;
                            tmptotal.totalHoldBuyNumberYestoday = tmptotal.totalHoldBuyNumberYestoday + tmpInfo.FHoldVol;

                            // This adds the new yesterday lot to the total average, weighted by
                            // the total count (not yet increased) and the lot's volume. For
                            // example, 2 today at 100 and a first yesterday lot of
                            // 3 at 110 gives (200 + 330) / 5 = 106, and the total then becomes 5.
                            tmptotal.totalHoldBuyAdvPriceAct =
                            (tmptotal.totalHoldBuyAdvPriceAct * tmptotal.totalHoldBuyNumber
                            + tmpInfo.FForciblyClosePrice * tmpInfo.FHoldVol) / (tmptotal.totalHoldBuyNumber + tmpInfo.FHoldVol);

                            tmptotal.openPriceBuyAct =
                                (tmptotal.openPriceBuyAct * tmptotal.totalHoldBuyNumber
                                + tmpInfo.FHoldPrice * tmpInfo.FHoldVol) / (tmptotal.totalHoldBuyNumber + tmpInfo.FHoldVol);

                            tmptotal.totalHoldBuyNumber = tmptotal.totalHoldBuyNumber + tmpInfo.FHoldVol;

                        }

                        // useMarginBuy is parsed from its rounded string, the new margin is added,
                        // and the sum is rounded again on every merge.
                        tmptotal.useMarginBuy = Utils.ChinaRound(Utils.PaseDecimal(tmptotal.useMarginBuy) + tmpInfo.holdMargin, moneyDotLen).ToString();

                        // Display prices are refreshed from the unrounded fields after either
                        // branch, using dotLen decimal places.
                        tmptotal.totalHoldBuyAdvPrice = Utils.ChinaRound(tmptotal.totalHoldBuyAdvPriceAct, tmptotal.dotLen).ToString();
                        tmptotal.openPriceBuy = Utils.ChinaRound(tmptotal.openPriceBuyAct, tmptotal.dotLen).ToString();

                        // The closable long count is reset to the whole long total after each
                        // merge.
                        tmptotal.pingcangBuyNumber = tmptotal.totalHoldBuyNumber;
                    }
                    else if (tmptotal.buySale == Constants.HOLD_DIRECTORY_SALE)
                    {

                        if (tmptotal.holdType == Constants.TRADE_CHICANG_TYPE_TODAY)
                        {
                            // Today short: the same weighted averaging, using the short total
                            // before it grows.
                            tmptotal.totalHoldSaleAdvPriceAct =
                                (tmptotal.totalHoldSaleAdvPriceAct * tmptotal.totalHoldSaleNumber + tmpInfo.FForciblyClosePrice * tmpInfo.FHoldVol) / (tmptotal.totalHoldSaleNumber + tmpInfo.FHoldVol);

                            tmptotal.openPriceSaleAct = (tmptotal.openPriceSaleAct * tmptotal.totalHoldSaleNumber + tmpInfo.FHoldPrice * tmpInfo.FHoldVol) / (tmptotal.totalHoldSaleNumber + tmpInfo.FHoldVol);

                            tmptotal.totalHoldSaleNumber = tmptotal.totalHoldSaleNumber + tmpInfo.FHoldVol;

                            tmptotal.todayHoldSaleNumber = tmptotal.todayHoldSaleNumber + tmpInfo.FHoldVol;
                        }
                        else
                        {

                            // Yesterday short: averages are weighted by the yesterday short count
                            // only; the yesterday margin and count follow.
                            tmptotal.totalHoldSaleAdvPriceActYestoday =
                                (tmptotal.totalHoldSaleAdvPriceActYestoday * tmptotal.totalHoldSaleNumberYestoday + tmpInfo.FForciblyClosePrice * tmpInfo.FHoldVol) / (tmptotal.totalHoldSaleNumberYestoday + tmpInfo.FHoldVol);

                            tmptotal.openPriceSaleActYestoday = (tmptotal.openPriceSaleActYestoday * tmptotal.totalHoldSaleNumberYestoday + tmpInfo.FHoldPrice * tmpInfo.FHoldVol) / (tmptotal.totalHoldSaleNumberYestoday + tmpInfo.FHoldVol);

                            tmptotal.useMarginSaleYestoday = tmptotal.useMarginSaleYestoday + tmpInfo.holdMargin;

                            tmptotal.totalHoldSaleNumberYestoday = tmptotal.totalHoldSaleNumberYestoday + tmpInfo.FHoldVol;

                            // This adds the new yesterday lot to the total short averages, using
                            // the short total before its increase on the following line.
                            tmptotal.totalHoldSaleAdvPriceAct = (tmptotal.totalHoldSaleAdvPriceAct * tmptotal.totalHoldSaleNumber + tmpInfo.FForciblyClosePrice * tmpInfo.FHoldVol) / (tmptotal.totalHoldSaleNumber + tmpInfo.FHoldVol);
                            tmptotal.openPriceSaleAct = (tmptotal.openPriceSaleAct * tmptotal.totalHoldSaleNumber + tmpInfo.FHoldPrice * tmpInfo.FHoldVol) / (tmptotal.totalHoldSaleNumber + tmpInfo.FHoldVol);
                            tmptotal.totalHoldSaleNumber = tmptotal.totalHoldSaleNumber + tmpInfo.FHoldVol;
                        }

                        // Short display prices are rebuilt from the unrounded averages with dotLen
                        // places.
                        tmptotal.totalHoldSaleAdvPrice = Utils.ChinaRound(tmptotal.totalHoldSaleAdvPriceAct, tmptotal.dotLen).ToString();
                        tmptotal.openPriceSale = Utils.ChinaRound(tmptotal.openPriceSaleAct, tmptotal.dotLen).ToString();

                        // The short margin is parsed back from its rounded string, added to, and
                        // rounded again with moneyDotLen.
                        tmptotal.useMarginSale = Utils.ChinaRound(Utils.PaseDecimal(tmptotal.useMarginSale) + tmpInfo.holdMargin, moneyDotLen).ToString();

                        // The closable short count is set to the full short total.
                        tmptotal.pingcangSaleNumber = tmptotal.totalHoldSaleNumber;
                    }
                }
                // Runs after both the new-record and the merge paths, but not when an exception
                // was thrown above.
                updateInnerHoldTotalInfo();

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR,
                    ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        #endregion
    }
}
