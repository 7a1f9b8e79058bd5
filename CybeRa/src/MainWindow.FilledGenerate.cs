/*
 * Processes trade-server messages for the main window: DealOrderAndFilledData routes each message
 * by command code to system-number, queued-order, fill, cancel or modify handling and optionally
 * logs how long each took. generateFilledData turns one fill response into a ChengJiaoDetailInfo
 * row. It skips repeats, updates positions, indexes the order by order number and pushes the row
 * into the display lists on the UI thread, then raises notices and answers the Excel order
 * channel. updateCancelData clears pending cancel lists, moves the matching order to a cancelled
 * state and starts any chase or reorder follow-up. The shared lists are each guarded by their own
 * lock, and filledDataOnDoingFlag is raised while a fill is being processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Interop;


namespace CybeRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 变量定义

        #endregion

        #region 成交数据处理 甔

        /// <summary>
        /// 设置委托的止损止盈价格。
        /// </summary>
        public void setOrderYingSunPrice(HeYueInfo heyueTmpInfo, WeiTuoInfo weituo, bean.YingSunSetInfo tmp)
        {
            // Any exception, including one from a null weituo or tmp, is logged here and not
            // rethrown, so the caller cannot tell whether the prices were set.
            try
            {
                // With no contract info nothing is computed and weituo is left untouched.
                if (heyueTmpInfo != null)
                {
                    // The stock record is used only to look up the minimum price change that each
                    // dot offset is worth.
                    StockInfo stockTmp = getStockInfoByCode(heyueTmpInfo.code);

                    // Both prices start at zero, so a dot offset given without an explicit price
                    // is applied to zero rather than to a market price.
                    decimal stopLossPrice = 0;
                    decimal stopProfitPrice = 0;

                    // Buy orders add the dot offsets and sell orders subtract them. Example:
                    // stopLossPrice "100", stopLossDot "3", minimum change 0.5 gives 100 + 3 × 0.5
                    // = 101.5 for a buy and 100 − 1.5 = 98.5 for a sell.
                    if (weituo.buySale == common.Constants.TRADE_BUYSALE_BUY)
                    {
                        if (!common.Utils.isNull(tmp.stopLossPrice))
                        {
                            stopLossPrice = common.Utils.PaseDecimal(tmp.stopLossPrice);
                        }
                        if (!common.Utils.isNull(tmp.stopLossDot))
                        {
                            // Each dot is one minimum price change of the stock, parsed to decimal
                            // before multiplying.
                            stopLossPrice += common.Utils.PaseDecimal(tmp.stopLossDot) * common.Utils.PaseDecimal(common.Utils.getMinPriceChange(stockTmp));
                        }
                        if (!common.Utils.isNull(tmp.stopProfitPrice))
                        {
                            stopProfitPrice = common.Utils.PaseDecimal(tmp.stopProfitPrice);
                        }
                        if (!common.Utils.isNull(tmp.stopProfitDot))
                        {
                            stopProfitPrice += common.Utils.PaseDecimal(tmp.stopProfitDot) * common.Utils.PaseDecimal(common.Utils.getMinPriceChange(stockTmp));
                        }
                    }
                    else
                    {
                        // Mirror of the buy branch, with every dot offset subtracted instead of
                        // added.
                        if (!common.Utils.isNull(tmp.stopLossPrice))
                        {
                            stopLossPrice = common.Utils.PaseDecimal(tmp.stopLossPrice);
                        }
                        if (!common.Utils.isNull(tmp.stopLossDot))
                        {
                            stopLossPrice -= common.Utils.PaseDecimal(tmp.stopLossDot) * common.Utils.PaseDecimal(common.Utils.getMinPriceChange(stockTmp));
                        }
                        if (!common.Utils.isNull(tmp.stopProfitPrice))
                        {
                            stopProfitPrice = common.Utils.PaseDecimal(tmp.stopProfitPrice);
                        }
                        if (!common.Utils.isNull(tmp.stopProfitDot))
                        {
                            stopProfitPrice -= common.Utils.PaseDecimal(tmp.stopProfitDot) * common.Utils.PaseDecimal(common.Utils.getMinPriceChange(stockTmp));
                        }
                    }

                    // The computed stop-loss is used only for this comparison. Exactly one field
                    // is written, and it gets the raw string from tmp rather than the dot-adjusted
                    // value: stopReducePrice when the computed stop-loss equals the order's trade
                    // price, otherwise stopAddPrice.
                    if (weituo.tradePrice != null && stopLossPrice == common.Utils.PaseDecimal(weituo.tradePrice))
                    {
                        weituo.stopReducePrice = tmp.stopLossPrice;
                    }
                    else
                    {
                        weituo.stopAddPrice = tmp.stopProfitPrice;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs target site, message, stack trace and the full exception text in one entry.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 撤单消息处理
        /// </summary>
        public void updateCancelData(CommonClassLib.NetInfo obj)
        {
            // ZDException and all other exceptions are logged and swallowed, so a failure partway
            // can leave the order with only some fields updated.
            try
            {
                //如果是触发指令的撤单，则直接返回，不处理
                if (obj.code.Equals(CommonClassLib.CommandCode.CANCEL))
                {
                    // An exact CANCEL code returns before the payload is parsed, so no list, order
                    // or Excel state changes.
                    return;
                }
                CommonClassLib.CancelResponseInfo responseInfo = new CommonClassLib.CancelResponseInfo();
                // Fills the cancel response from the message's infoT payload; the fields used
                // below come from here.
                responseInfo.MyReadString(obj.infoT);

                // Pending auto-cancel, cancel-all and close-out entries for this order are cleared
                // before the order lookup. They are cleared even when the order is not found.
                resetAutoCancelList(obj.systemCode, responseInfo.code);

                resetCancelAllDataList(obj.systemCode, responseInfo.code);

                // The close-out list is keyed by the response's systemNo, unlike the two calls
                // above, which use the message's systemCode and the contract code.
                resetQingCangCancelList(responseInfo.systemNo);

                // Scratch holder; only okNumber, chedanUser and chedanTime are read back below.
                WeiTuoInfo itemTmp = new WeiTuoInfo();
                itemTmp.okNumber = responseInfo.filledNumber;
                itemTmp.chedanTime = responseInfo.cancelTime;
                itemTmp.chedanUser = responseInfo.userId;
                itemTmp.orderNo = responseInfo.orderNo;
                //需要刷新的委托 
                WeiTuoInfo updateInfo = this.getWeituoInfoBySystemNo(responseInfo.systemNo);

                // Reached after the pending lists were already reset, so an unknown order still
                // loses its auto-cancel, cancel-all and close-out entries.
                if (updateInfo == null) return;
                //如果是a股外部excel下单系统，则需要返回返回excel下单系统msg
                if (updateInfo.excelOrderFlag)
                {
                    // Builds an "@"-separated reply starting with the CANCEL code. It is sent
                    // before the fully-filled and status checks below, so Excel gets it even when
                    // those checks end the method early.
                    string retStr = "";
                    retStr += CommonClassLib.CommandCode.CANCEL;
                    retStr += "@" + updateInfo.systemNo;
                    retStr += "@" + updateInfo.orderNo;
                    retStr += "@" + responseInfo.cancelNo;
                    retStr += "@" + updateInfo.jiaoyisuo_code;
                    retStr += "@" + updateInfo.code;
                    retStr += "@" + common.Utils.getBuySaleByName(updateInfo.buySale);
                    retStr += "@" + responseInfo.cancelNumber;
                    retStr += "@" + responseInfo.cancelDate;
                    retStr += "@" + responseInfo.cancelTime;

                    // Invoke blocks until the UI thread has reported success and sent the reply.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.doExcelRequestSuccess(CommonClassLib.CommandCode.CANCEL, "撤单成功");
                        this.sendMsgToExcel(retStr);
                    }));

                }

                // Filled and ordered quantities are compared with string Equals, so both must be
                // formatted the same. A match ends processing with the order's status unchanged.
                if (!common.Utils.isNull(itemTmp.okNumber)
                    && itemTmp.okNumber.Equals(updateInfo.tradeNumber))
                {
                    return;//全成交的委托，则不处理
                }
                // These fields are set before the status checks, so an order already cancelled
                // still gets the latest cancel user and time.
                updateInfo.chedanUser = itemTmp.chedanUser;
                updateInfo.chedanTime = itemTmp.chedanTime;
                updateInfo.responseInfo = common.Constants.TRADE_RESPONSE_SUCCESS_CANCELED;
                // A local code beginning "YS" is matched against yingsunNo without its
                // two-character prefix, e.g. "YS123" finds yingsunNo "123".
                if (obj.localSystemCode.StartsWith("YS"))
                {
                    bean.YingSunSetInfo tmp = null;
                    // Only the lookup is locked; the matched entry is updated outside the lock.
                    lock (yingsunsetDataList)
                    {
                        tmp = yingsunsetDataList.FirstOrDefault(p => p.yingsunNo == obj.localSystemCode.Substring(2));
                    }
                    if (tmp != null)
                    {
                        // Canceled quantity is ordered minus filled, e.g. tradeNumber "10" and
                        // okNumber "4" give "6". The status name is looked up for code "3".
                        tmp.canceledQuantity = (common.Utils.PaseInt(updateInfo.tradeNumber) - common.Utils.PaseInt(updateInfo.okNumber)).ToString();
                        tmp.status = common.Utils.getYingSunSetStatusNameByCode("3");
                    }
                }
                // An order already in either cancelled state is left as is, so a repeated cancel
                // message does not start the follow-up actions again.
                if (updateInfo.status.Equals(common.Constants.TRADE_STATUS_YICHEDAN)
                    || updateInfo.status.Equals(common.Constants.TRADE_STATUS_YICHEYUDAN))
                {
                    return;//已经撤单或者已廃单的则直接跳過
                }


                // Only two transitions exist: queued becomes fully cancelled, and partially filled
                // becomes cancelled-remainder. Any other status returns without recolouring or
                // follow-ups.
                if (updateInfo.status.Equals(common.Constants.TRADE_STATUS_YIPAIDUI))
                {
                    updateInfo.status = common.Constants.TRADE_STATUS_YICHEDAN;
                }
                else if (updateInfo.status.Equals(common.Constants.TRADE_STATUS_BUFEN))
                {
                    updateInfo.status = common.Constants.TRADE_STATUS_YICHEYUDAN;
                }
                else
                {
                    return;
                }
                // The row colour follows the new status.
                updateInfo.cellFontColor = common.Utils.getStatusColor(updateInfo.status);

                // Chase flags are flipped before the call, so the order is marked as already
                // chased when BeiDongZhuiDanInnerCanceledOrder runs.
                if (updateInfo.isZhuiDan)
                {
                    updateInfo.isZhuiDan = false;
                    updateInfo.isZhuiDanOrdered = true;
                    updateInfo.BeiDongZhuiDanInnerCanceledOrder();
                }

                // At most one of these three branches runs, checked in this order: active close,
                // then a linked active order (only flagged), then auto cancel-and-reorder.
                if (updateInfo.isPingZhuDong)
                {
                    updateInfo.PingCangZhuDong();
                }
                else if (updateInfo.zhudongWeituoInfo != null)
                {
                    updateInfo.BeiDongDealedFlag = true;
                }

                else if (updateInfo.isAutoZhudongCancelAndReorder)
                {
                    updateInfo.ReorderZhuDong();
                }


                // Checked on its own after the chain above, so a timer add-on order can also
                // follow one of those branches.
                if (updateInfo.isAutoTimerZhuiJia)
                {
                    updateInfo.isZhuiJia = false;
                    updateInfo.isZhuiJiaOrdered = true;
                    updateInfo.BeiDongZhuiJiaInnerCanceledOrder();
                }

                // Pending-order data is refreshed only after the status and follow-up flags above
                // have been updated.
                updateGuaDanDataByWeituoInfo(updateInfo);
                // The order is found by localNo under one lock and removed under a second lock;
                // only the first match is removed.
                WeiTuoInfo tmpInfo = null;
                lock (allOrderDataList)
                {
                    tmpInfo = allOrderDataList.FirstOrDefault(p => p.localNo == updateInfo.localNo);
                }
                if (tmpInfo != null)
                {
                    lock (allOrderDataList)
                    {
                        allOrderDataList.Remove(tmpInfo);
                    }
                }

            }
            catch (CommonClassLib.ZDException ex)
            {

                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }

        }

        /// <summary>
        /// Removes the first close-out entry with this local number. When that empties the list,
        /// the close-out run flag is cleared.
        /// </summary>
        private void resetQingCangList(string localNo)
        {
            try
            {

                // The lookup runs outside the lock; only the Remove is locked.
                WeiTuoInfo tmp = qingcangList.FirstOrDefault(p => p.localNo == localNo);
                if (tmp != null)
                {
                    lock (qingcangList)
                    {
                        qingcangList.Remove(tmp);
                    }
                    // The flag is cleared only after an actual removal, so an unknown localNo
                    // never resets it even if the list is already empty.
                    if (qingcangList.Count == 0)
                    {
                        qingcangStartFlag = false;
                    }
                }

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// Clears every stop-loss/take-profit setup for this contract code whose localNo matches,
        /// and clears the stop flag on all positions with the same code.
        /// </summary>
        private void resetYingSunList(string localNo, string code)
        {
            try
            {
                // Several stock records can share a code, so each one is checked against localNo.
                List<StockInfo> tmpList = StockDataList.FindAll(p => p.code == code);
                if (tmpList != null && tmpList.Count > 0)
                {
                    for (int j = 0; j < tmpList.Count; j++)
                    {
                        StockInfo tmp = tmpList[j];
                        if (tmp != null && tmp.zhisunzhiyingInfo != null)
                        {

                            // Only a setup created under this local number is reset; setups from
                            // other orders on the same code stay active.
                            if (tmp.zhisunzhiyingInfo.localNo == localNo)
                            {
                                exceptionMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "止损止盈触发结果之复位：code=" + tmp.code);

                                // Dropping the info and the start flag together leaves the stock
                                // with no active stop setup.
                                tmp.zhisunzhiyingInfo = null;
                                tmp.yingsunStartFlag = false;

                                // Positions are matched by code alone, so every position in this
                                // contract loses its stop flag, not just the one tied to localNo.
                                List<ChiCangInfo> chicangList = chicangTotalList.FindAll(p => p.code == code);
                                if (chicangList != null && chicangList.Count > 0)
                                {
                                    for (int i = 0; i < chicangList.Count; i++)
                                    {
                                        chicangList[i].zhisunZhiyingFlag = null;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 目前正在处理成交数据的标志
        /// </summary>
        public bool filledDataOnDoingFlag = false;

        /// <summary>
        /// 已接收处理的数据条数
        /// </summary>
        private int receivedNumber = 0;

        /// <summary>
        /// 委托信息，以orderno作为key，方便成交数据时查找
        /// </summary>
        public ConcurrentDictionary<string, WeiTuoInfo> weituoDataDicOrderNo = new ConcurrentDictionary<string, WeiTuoInfo>();

        /// <summary>
        /// 处理排队数据
        /// </summary>
        public void DealOrderAndFilledData(CommonClassLib.NetInfo obj)
        {
            // Both exception types call do_trade_exception with the same arguments before logging.
            // The finally block counts every message, including failed ones and codes that match
            // no branch.
            try
            {
                //（1）系统号处理
                if ((obj.code).StartsWith(CommonClassLib.CommandCode.SYSTEMNOGET))
                {
                    // receiveTime is a window field overwritten by every message; it is the start
                    // point for this message's timing.
                    receiveTime = new System.TimeSpan(DateTime.Now.Ticks);
                    if (isWriteTimeLog)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "系统号处理开始时间：" + receiveTime.ToString() + ",本地号" + obj.localSystemCode);
                    }
                    // Handles the system-number response through updateOrderSystemNo before the
                    // end time is taken.
                    updateOrderSystemNo(obj);
                    System.TimeSpan endTime_orderDeal = new System.TimeSpan(DateTime.Now.Ticks);
                    // Duration makes the elapsed time non-negative.
                    System.TimeSpan diffTime = endTime_orderDeal.Subtract(receiveTime).Duration();
                    if (isWriteTimeLog)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "系统号处理结束时间：" + endTime_orderDeal.ToString() + ";系统号处理需要的时间：" + diffTime.TotalMilliseconds + "毫秒");
                    }
                    //（2）排队数据处理
                }
                else if ((obj.code).StartsWith(CommonClassLib.CommandCode.ORDER) || (obj.code).Equals(CommonClassLib.CommandCode.ORDER002) || (obj.code).Equals(CommonClassLib.CommandCode.ORDER004))
                {

                    // Timing for queued-order messages uses the same shared receiveTime field.
                    receiveTime = new System.TimeSpan(DateTime.Now.Ticks);
                    if (isWriteTimeLog)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "排队单处理开始时间：" + receiveTime.ToString() + ",本地号" + obj.localSystemCode);
                    }
                    // The second argument is true only for ORDER002; other order codes pass false.
                    this.generateOrderData(obj, (obj.code).Equals(CommonClassLib.CommandCode.ORDER002) ? true : false);
                    System.TimeSpan endTime_orderDeal = new System.TimeSpan(DateTime.Now.Ticks);
                    System.TimeSpan diffTime = endTime_orderDeal.Subtract(receiveTime).Duration();
                    // Measures from the orderTime field, so it spans from order submission to this
                    // confirmation.
                    System.TimeSpan diffTime2 = endTime_orderDeal.Subtract(orderTime).Duration();
                    if (isWriteTimeLog)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "排队单处理结束时间：" + endTime_orderDeal.ToString() + ",本地号" + obj.localSystemCode +
                            "；排队数据处理需要的时间：" + diffTime.TotalMilliseconds + "毫秒" + "从下单到下单成功需要的时间：" + diffTime2.TotalMilliseconds + "毫秒");
                    }

                }
                else if ((obj.code).StartsWith(CommonClassLib.CommandCode.FILLEDCAST))
                {
                    // Start of fill processing timing.
                    receiveTime = new System.TimeSpan(DateTime.Now.Ticks);
                    if (isWriteTimeLog)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "成交单处理开始时间：" + receiveTime.ToString() + ",本地号" + obj.localSystemCode);
                    }
                    // Runs fill handling synchronously; any duplicate check and UI updates happen
                    // inside before timing ends.
                    this.generateFilledData(obj);
                    System.TimeSpan endTime_orderDeal = new System.TimeSpan(DateTime.Now.Ticks);
                    System.TimeSpan diffTime = endTime_orderDeal.Subtract(receiveTime).Duration();
                    if (isWriteTimeLog)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "成交单处理结束时间：" + endTime_orderDeal.ToString() + ";成交单处理需要的时间：" + diffTime.TotalMilliseconds + "毫秒,本地号" + obj.localSystemCode);
                    }
                    //（4）撤单数据处理
                }
                else if ((obj.code).StartsWith(CommonClassLib.CommandCode.CANCELCAST))
                {
                    // Start of cancel processing timing.
                    receiveTime = new System.TimeSpan(DateTime.Now.Ticks);
                    if (isWriteTimeLog)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "撤单处理开始时间：" + receiveTime.ToString() + ",本地号" + obj.localSystemCode);
                    }
                    // Runs cancel handling, which may block on the UI thread for the Excel reply.
                    updateCancelData(obj);
                    System.TimeSpan endTime_orderDeal = new System.TimeSpan(DateTime.Now.Ticks);
                    System.TimeSpan diffTime = endTime_orderDeal.Subtract(receiveTime).Duration();
                    // Measures from the cancelTime field, so it spans from the cancel request to
                    // this confirmation.
                    System.TimeSpan diffTime2 = endTime_orderDeal.Subtract(cancelTime).Duration();
                    if (isWriteTimeLog)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "撤单处理结束时间：" + endTime_orderDeal.TotalMilliseconds + ";撤单处理需要的时间：" + diffTime.TotalMilliseconds + "毫秒");
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "从撤单到撤单成功需要的时间：" + diffTime2.TotalMilliseconds + "毫秒");
                    }
                }
                //（5）委托批量变更交易日期（最后一个交易日）数据
                else if ((obj.code).Equals(CommonClassLib.CommandCode.CHANGEDATE))
                {
                }
                else if ((obj.code).Equals(CommonClassLib.CommandCode.MODIFY))
                {
                    // Start of modify processing timing.
                    receiveTime = new System.TimeSpan(DateTime.Now.Ticks);
                    if (isWriteTimeLog)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "改单处理开始时间：" + receiveTime.ToString() + ",本地号" + obj.localSystemCode);
                    }
                    // Modify responses are handled by updateModifyData.
                    updateModifyData(obj);
                    System.TimeSpan endTime_orderDeal = new System.TimeSpan(DateTime.Now.Ticks);
                    System.TimeSpan diffTime = endTime_orderDeal.Subtract(receiveTime).Duration();
                    if (isWriteTimeLog)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "改单处理结束时间：" + endTime_orderDeal.ToString() + ",本地号" + obj.localSystemCode +
                            "；改单数据处理需要的时间：" + diffTime.TotalMilliseconds + "毫秒");
                    }

                }

            }
            catch (CommonClassLib.ZDException ex)
            {
                // The last argument is true in both catch blocks.
                do_trade_exception(Do_TradeData_Exception_MSG, Do_TradeData_Exception_NoticeFlag, Do_TradeData_Exception_ExitFlag, true);

                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception ex)
            {
                do_trade_exception(Do_TradeData_Exception_MSG, Do_TradeData_Exception_NoticeFlag, Do_TradeData_Exception_ExitFlag, true);

                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            finally
            {
                // Incremented in finally, so the count also includes messages that threw.
                receivedNumber += 1;
            }
        }

        /// <summary>
        /// 处理成交数据
        /// </summary>
        public void generateFilledData(CommonClassLib.NetInfo obj)
        {
            // Both catch blocks only log. The finally block clears filledDataOnDoingFlag on every
            // exit path.
            try
            {
                // Marks a fill as in progress. It is cleared on the duplicate return, after the UI
                // insert, and again in finally.
                filledDataOnDoingFlag = true;
                CommonClassLib.FilledResponseInfo responseInfo = new CommonClassLib.FilledResponseInfo();
                responseInfo.MyReadString(obj.infoT);

                // A fill counts as a repeat when both filledNo and filled time match a row already
                // in ChengJiaoDetailDataList, which is filled further below on the UI thread.
                lock (this.ChengJiaoDetailDataList)
                {
                    if (ChengJiaoDetailDataList.FirstOrDefault(p => p.filledNo == responseInfo.filledNo && p.time == responseInfo.filledTime) != null)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "成交数据已经处理过了：" + "filledNo=" + responseInfo.filledNo + ";localNo=" + obj.localSystemCode + ";systemNo=" + obj.systemCode);
                        filledDataOnDoingFlag = false;
                        return;
                    }
                }

                //调期类成交，另外显示在调期列表中
                bool onlyAddFilledDataFlag = false;
                // Fill types "C" and "T" both set the flag. It relabels the row, adds it to
                // TiaoqiDetailDataList and suppresses the fill popup, but positions are still
                // updated below.
                if (responseInfo.filledType == "C")
                {
                    onlyAddFilledDataFlag = true;
                }
                else if (responseInfo.filledType == "T")
                {
                    onlyAddFilledDataFlag = true;
                }

                HeYueInfo heyueInfo = this.getHeyueInfoByCode(responseInfo.code);
                // Stays 0 for an unknown contract, so the average price is then formatted with
                // zero decimals. This local differs from this.moneyDotLen, which is used for
                // commission and premium.
                int moneyDotLen = 0;
                if (heyueInfo != null)
                {
                    moneyDotLen = this.getMoneyDotLength_Carry(heyueInfo);
                }

                // The row's colours are copied from the window's current data and header brushes.
                ChengJiaoDetailInfo info = new ChengJiaoDetailInfo();
                info.dataBackColor = this.other_brush_back_data;
                info.dataFontColor = this.other_brush_font_data;
                info.headerBackColor = this.other_brush_back_header;
                info.headerFontColor = this.other_brush_font_header;

                info.accountNo = responseInfo.accountNo;
                // The buy/sell code becomes a display name, and the font colour is picked from
                // that name.
                info.buySale = common.Utils.getBuySaleByCode(responseInfo.buySale);
                info.cellFontColor = common.Utils.getBuySaleFontColor(info.buySale);
                info.code = responseInfo.code;
                info.jiaoyisuo_code = responseInfo.exchangeCode;
                // Name, currency, exchange name and product type come only from contract info;
                // with no contract they stay unset.
                if (heyueInfo != null)
                {
                    info.name = heyueInfo.name;
                    info.currencyNo = heyueInfo.currencyNo;
                    info.currencyName = heyueInfo.currencyName;
                    info.tradeAddress = heyueInfo.jiaoyisuo_name;
                    info.codeType = heyueInfo.productType;
                }

                // An empty hedge flag defaults to the TRADE_TOUBAO_TOUJI constant.
                if (common.Utils.isNull(info.toubao))
                {
                    info.toubao = common.Constants.TRADE_TOUBAO_TOUJI;
                }

                info.filledNo = responseInfo.filledNo;//成交编号 
                info.okNumber = responseInfo.filledNumber;//成交数量
                // No quantity of a new fill has been closed yet.
                info.pingcangNumber = "0";
                // Price uses contract-specific decimals, while commission uses the window-wide
                // decimal length.
                info.okAdvPrice = common.Utils.getFormatMoney_DotLen(responseInfo.filledPrice, moneyDotLen);//成交均价 
                info.orderNo = responseInfo.orderNo;
                info.shouxufei = common.Utils.getFormatMoney_DotLenOld(responseInfo.commsion, this.moneyDotLen);//手续费 
                info.systemNo = responseInfo.systemNo;
                info.time = responseInfo.filledTime;
                info.localNo = obj.localSystemCode;
                info.tradeType = common.Utils.getOrderTypeByCd(responseInfo.orderType);
                if (onlyAddFilledDataFlag)
                {
                    info.tradeType = "调期单";
                }

                info.deliveryDate = responseInfo.deliveryDate;
                info.deliveryDateDisplay = common.Utils.getDateDisplay(responseInfo.deliveryDate);
                // Trade price is taken from the response's errorCode field. A value that parses to
                // 0 or fails to parse (TryParse leaves 0) is blanked, e.g. "0.00" becomes "".
                info.tradePrice = responseInfo.errorCode;
                if (!common.Utils.isNull(info.tradePrice))
                {
                    decimal tmp = 0;
                    decimal.TryParse(info.tradePrice, out tmp);
                    if (tmp == 0)
                    {
                        info.tradePrice = "";
                    }
                }
                info.zuheType = common.Constants.TRADE_ZUHETYPE_DANTUI_HEYUE;
                // Add/reduce is filled in, with its colour, only for contracts where
                // isInnerContractNew is true.
                if (heyueInfo != null && common.Utils.isInnerContractNew(heyueInfo.jiaoyisuo_code))
                {
                    info.addReduce = common.Utils.getAddReduceByCode(responseInfo.addReduce);
                    info.cellFontColor2 = common.Utils.getAddReduceColor(info.addReduce);
                }

                //计算权利金：期权计算权利金，合约不计算
                if (info.codeType == common.Constants.TRADE_HEYUE_TYPE_QIQUAN && heyueInfo.FOptionStyle != "E")
                {
                    // codeType is assigned only from heyueInfo above. Premium is real price × unit
                    // value × quantity, negative for buys: e.g. price 2.5, unit 100, 3 lots gives
                    // 750, or −750 for a buy.
                    decimal unitValue = common.Utils.getRealUnitValue(heyueInfo);
                    decimal calPrice = common.Utils.getRealPrice(heyueInfo, common.Utils.PaseDecimal(info.okAdvPrice)) * unitValue * common.Utils.PaseInt(info.okNumber);
                    if (info.buySale == common.Constants.TRADE_BUYSALE_BUY)
                    {
                        calPrice *= -1;
                    }
                    info.royalty = common.Utils.getFormatMoney_DotLenOld(calPrice.ToString(), this.moneyDotLen);
                }
                //更新持仓
                if (heyueInfo == null || common.Utils.isInnerContractNew(heyueInfo.jiaoyisuo_code))
                {
                }
                else
                {
                    // Positions are updated from fills only for known contracts where
                    // isInnerContractNew is false.
                    this.updateChicangByFilledData(info, responseInfo, heyueInfo);
                }

                // The order-number index is filled on first use from the system-number lookup.
                // TryAdd leaves an entry another thread added first.
                if (!this.weituoDataDicOrderNo.ContainsKey(info.orderNo))
                {
                    WeiTuoInfo weituoInfoTmp = this.getWeituoInfoBySystemNo(info.systemNo);
                    if (weituoInfoTmp != null)
                    {
                        this.weituoDataDicOrderNo.TryAdd(info.orderNo, weituoInfoTmp);
                    }
                }

                // Built before the UI dispatch so that the closure below only inserts prepared
                // rows.
                List<ChengJiaoSelfInfo> selfInfoList = this.generateChengJiaoSelfDataAccordingToChengJiaoDetailInfo(info);

                // The total list is updated on the calling thread under its own lock, before the
                // UI lists.
                lock (filledToTotalDataList)
                {
                    filledToTotalDataList.Add(info);
                }

                // Invoke blocks until the UI lists are updated. The same info object goes into
                // every list, newest first at index 0.
                this.Dispatcher.Invoke(new Action(() =>
                   {
                       if (onlyAddFilledDataFlag)
                       {
                           lock (TiaoqiDetailDataList)
                           {
                               TiaoqiDetailDataList.Insert(0, info);
                           }
                       }
                       lock (this.ChengJiaoDetailDataList)
                       {
                            this.ChengJiaoDetailDataList.Insert(0, info);
                                                         
                       }
                       lock (this.ChengJiaoDetailDataListDisplay)
                       {
                          this.ChengJiaoDetailDataListDisplay.Insert(0, info);
                       }

                       if (selfInfoList != null && selfInfoList.Count > 0)
                       {
                           for (int i = 0; i < selfInfoList.Count; i++)
                           {
                               // Inserting each item at index 0 reverses the list's order: [a, b]
                               // ends up with b above a.
                               this.ChengJiaoSelfDataList.Insert(0, selfInfoList[i]);
                           }
                       }


                       //加载持仓信息
                       this.frush_ChiCangData();

                       this.frush_ChiCang_Total_Hint();

                       // Calls FlashWindow with the window handle only while the window is
                       // minimized and WindowFlashFlag is false.
                       if (this.WindowState == System.Windows.WindowState.Minimized && this.WindowFlashFlag == false)
                       {
                           FlashWindow(new WindowInteropHelper(this).Handle.ToInt32(), 1);
                       }

                   }));


                // Cleared before the notices and the Excel reply, so those steps run with the flag
                // already down.
                this.filledDataOnDoingFlag = false;

                //成交消息提示框处理
                if (xiadanInfo.Normal_FilledInfo_Notice_Flag == "1" && !onlyAddFilledDataFlag)
                {
                    // Message text: order number, average price, filled lots and contract name.
                    string msg = "定单" + info.orderNo + "以价格" + info.okAdvPrice + "成交" + info.okNumber + "手" + info.name;
                    // BeginInvoke queues the popup without waiting for it.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MsgWin msgWin = new MsgWin(msg, false, false, false);
                            msgWin.Owner = this;
                            msgWin.WindowStartupLocation = WindowStartupLocation.Manual;
                            msgWin.ShowInTaskbar = false;
                            // Places the popup at the bottom-right of the work area, 25 units from
                            // the right edge and 55 from the bottom.
                            msgWin.Left = System.Windows.SystemParameters.WorkArea.Width - msgWin.Width - 25;
                            msgWin.Top = System.Windows.SystemParameters.WorkArea.Height - msgWin.Height - 55;
                            msgWin.Show();
                        }));
                }
                // The fill sound is controlled by its own flag and plays for roll fills too.
                if (xiadanInfo.Normal_Filled_Notice_Flag == "1")
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                       {
                           playVoice(filledSoundFile);
                       }));
                }
                //如果是a股外部excel下单系统，则需要返回返回excel下单系统msg
                WeiTuoInfo weituoInfo = this.getWeituoInfoBySystemNo(info.systemNo);
                // Only orders flagged as coming from the Excel channel get a reply; the order is
                // looked up again by system number.
                if (weituoInfo != null && weituoInfo.excelOrderFlag)
                {
                    // "@"-separated reply starting with the FILLEDCAST code, then fill, order,
                    // system and local numbers, contract, side, quantity, price, date and time.
                    string retStr = "";
                    retStr += CommonClassLib.CommandCode.FILLEDCAST;
                    retStr += "@" + info.filledNo;
                    retStr += "@" + info.orderNo;
                    retStr += "@" + info.systemNo;
                    retStr += "@" + info.localNo;
                    retStr += "@" + info.jiaoyisuo_code;
                    retStr += "@" + info.code;
                    retStr += "@" + common.Utils.getBuySaleByName(info.buySale);
                    retStr += "@" + info.okNumber;
                    retStr += "@" + info.okAdvPrice;
                    retStr += "@" + responseInfo.filledDate;
                    retStr += "@" + info.time;//成交确认时间
                    // Sent synchronously on the UI thread.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.sendMsgToExcel(retStr);
                    }));

                }
            }
            catch (CommonClassLib.ZDException ex)
            {
                // Logged only; the row may already be shown even if a later step failed.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            finally
            {

                // Guarantees the in-progress flag is down after any exit, including exceptions.
                this.filledDataOnDoingFlag = false;
            }
        }

        /// <summary>
        /// Copies the system number onto the order, marks it as a forced close when the response's
        /// local number starts with "SC", and adds the fill commission to the order's running
        /// total.
        /// </summary>
        private void updateWeituoInfoByFilledInfo(CommonClassLib.FilledResponseInfo responseInfo, WeiTuoInfo updateInfo, GuaDanInfo guadanInfo, HeYueInfo heyueInfo, int num)
        {
            try
            {
                //更新委托中的系统合同号
                updateInfo.systemNo = responseInfo.systemNo;
                // Only a local number beginning "SC" sets the flag; nothing here clears it.
                if (responseInfo.localNo.StartsWith("SC"))
                {
                    updateInfo.isForcePingCang = true;//强平委托
                }

                // Commission is added only when the order already has a value, e.g. "1.5" plus
                // "0.75" gives 2.25 formatted with this.moneyDotLen. An empty total stays empty.
                if (!common.Utils.isNull(updateInfo.shouxufei) && !common.Utils.isNull(responseInfo.commsion))
                {
                    updateInfo.shouxufei = common.Utils.getFormatMoney_DotLenOld((common.Utils.PaseDecimal(updateInfo.shouxufei) + common.Utils.PaseDecimal(responseInfo.commsion)).ToString(), this.moneyDotLen);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only; systemNo may already have been updated.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        #endregion
    }
}
