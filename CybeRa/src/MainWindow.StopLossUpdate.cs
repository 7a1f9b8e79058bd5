/*
 * Applies server responses about stop-loss/take-profit settings and date rolls to MainWindow's
 * lists and owned windows. updateYingSunData parses a NetInfo payload. It either handles a failed
 * trigger (status "6") or updates or creates a YingSunSetInfo in yingsunsetDataList, matched first
 * by localNo and then by conditionDataList. A failure that arrives before its setting is known is
 * parked in yingsunSetFailList and replayed when a later response supplies that yingsunNo.
 * delYingSunData marks a setting cancelled and refreshes the settings window, and changes to owned
 * windows go through Dispatcher.Invoke. The roll methods build a roll detail row and consume
 * hold-detail lots for a closing quantity, returning weighted averages.
 */
using System;
using System.Linq;
using System.Windows;
using CommonClassLib;
using System.Net.Sockets;
using System.Diagnostics;
using System.Windows.Controls;
using System.Collections.Generic;
using CybeRa.bean;
using CybeRa.common;
using ClassLibrarySocket;
using CommonFunction;
using System.Runtime.Remoting;
using ClassLibraryGlobalValue;
using ActivityLibraryComFunction;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 交易数据更新赋值
        /// <summary>
        /// 止盈止损设置数据更新赋值
        /// </summary>
        /// <param name="obj"></param>
        private void updateYingSunData(NetInfo obj)
        {
            // Any exception here is logged in full and passed to do_loaddata_exception with a
            // message telling the user the system will close and they must log in again.
            try
            {
                // The response object is filled from the raw text in obj.infoT, so every field
                // used below comes from that one payload.
                YingSunResponseInfo responseInfo = new YingSunResponseInfo();
                responseInfo.MyReadString(obj.infoT);

                if (responseInfo != null)
                {
                    // Per the inline note, status "6" is a failed trigger. These responses are
                    // matched by the server-side yingsunNo, while every other status is matched by
                    // localNo below.
                    if (responseInfo.status == "6")//止损止盈触发失败
                    {
                        YingSunSetInfo yingsunset = yingsunsetDataList.FirstOrDefault(p => p.yingsunNo == responseInfo.yingsunNo);
                        if (yingsunset != null)//已经存在
                        {
                            // The setting is already listed, so the shared failure handler sets
                            // its status text and notifies the open windows.
                            updateYingsunsetInfoByYingSunResponseInfo(yingsunset, responseInfo);
                        }
                        else//不存在则添加到失败列表中
                        {
                            // No setting carries this yingsunNo yet, so the response is kept until
                            // a later confirmation fills in that number; the replay happens at the
                            // end of the localNo branch.
                            lock (yingsunSetFailList)
                            {
                                yingsunSetFailList.Add(responseInfo);
                            }
                        }
                    }
                    else
                    {
                        // Matching is by the client-side localNo, because a setting the user just
                        // created has no yingsunNo until the server's first confirmation arrives.
                        YingSunSetInfo yingsunset = yingsunsetDataList.FirstOrDefault(p => p.localNo == responseInfo.localNo);
                        if (yingsunset != null)//已经存在
                        {
                            //修改
                            string msg = "设置成功！";
                            // An empty yingsunNo marks the first confirmation: only the server
                            // number is stored and the message stays "设置成功！". Otherwise the
                            // setting already had a number, so every field is rewritten from the
                            // response and the message becomes "更新成功！".
                            if (Utils.isNull(yingsunset.yingsunNo))
                            {
                                yingsunset.yingsunNo = responseInfo.yingsunNo;
                            }
                            else
                            {
                                msg = "更新成功！";
                                HeYueInfo heyueInfo = getHeyueInfoByCode(responseInfo.contractNo);
                                int dotLen = getMoneyDotLength(heyueInfo);

                                // Code fields such as buySale, closeFlag, orderType, triggerType
                                // and isPermanent are converted through Utils into display values,
                                // while prices and dot counts are copied as received.
                                yingsunset.buySale = Utils.getBuySaleByCode(responseInfo.buySale);
                                yingsunset.closeFlag = Utils.getCloseFlagByCd(responseInfo.closeFlag);
                                yingsunset.contractName = heyueInfo.name;
                                yingsunset.contractNo = responseInfo.contractNo;
                                yingsunset.exchangeName = heyueInfo.jiaoyisuo_name;
                                yingsunset.exchangeNo = responseInfo.exchangeNo;
                                yingsunset.localNo = responseInfo.localNo;
                                yingsunset.orderType = Utils.getOrderTypeByCd(responseInfo.orderType);
                                yingsunset.orderQuantity = responseInfo.orderQuantity;
                                yingsunset.status = Utils.getYingSunSetStatusNameByCode(responseInfo.status);
                                yingsunset.stopLossDot = responseInfo.stopLossDot;
                                yingsunset.stopLossOrderPrice = responseInfo.stopLossOrderPrice;
                                yingsunset.stopLossPrice = Utils.getFormatMoney_DotLenOld(responseInfo.stopLossPrice, dotLen);
                                yingsunset.stopProfitDot = responseInfo.stopProfitDot;
                                yingsunset.stopProfitOrderPrice = responseInfo.stopProfitOrderPrice;
                                yingsunset.stopProfitPrice = responseInfo.stopProfitPrice;
                                yingsunset.triggerType = Utils.getYingSunSetTriggerTypeNameByCode(responseInfo.triggerType);
                                yingsunset.userId = responseInfo.userId;
                                yingsunset.validity = Utils.getValidityByCode(responseInfo.isPermanent);
                                yingsunset.openPrice = responseInfo.openPrice;
                                yingsunset.tracePriceDiff = responseInfo.tracePriceDiff;
                                yingsunset.traceFlag = responseInfo.traceFlag;

                                // The first 8 characters are treated as the date and passed to
                                // getDateDisplay, and the rest is appended unchanged. For example,
                                // a value with 8 date characters and 6 time characters yields the
                                // formatted date followed by those 6 characters. A non-empty value
                                // shorter than 8 characters would make Substring throw.
                                if (!Utils.isNull(responseInfo.activeDateTime))
                                {
                                    yingsunset.activeDateTime = Utils.getDateDisplay(responseInfo.activeDateTime.Substring(0, 8)) + responseInfo.activeDateTime.Substring(8);
                                }

                                // A trigger condition of zero or below falls back to 1, so 0
                                // becomes 1 and 2 stays 2; the display text is always derived from
                                // the stored value, never from the raw response.
                                if (responseInfo.triggerCondition > 0)
                                {
                                    yingsunset.triggerCondition = responseInfo.triggerCondition;
                                }
                                else
                                {
                                    yingsunset.triggerCondition = 1;
                                }
                                yingsunset.triggerConditionDisplay = Utils.getTriggerConditionDisplay(yingsunset.triggerCondition);

                                // When traceFlag is "1", all three take-profit fields are blanked
                                // after the copy, so the row shows no take-profit price.
                                // tracePriceDiff, copied above, is kept.
                                if (yingsunset.traceFlag == "1")
                                {
                                    yingsunset.stopProfitPrice = "";
                                    yingsunset.stopProfitDot = "";
                                    yingsunset.stopProfitOrderPrice = 0;
                                }
                            }
                            // Status is written after the if/else so that the first-confirmation
                            // path, which skips the full refresh, still shows the response status.
                            yingsunset.status = Utils.getYingSunSetStatusNameByCode(responseInfo.status);

                            //更新委托列表中的条件单数据
                            string localNo = Constants.YINGSUN_ORDER_LOCALNO_START + responseInfo.yingsunNo;
                            WeiTuoInfo weituo1 = null;
                            // Only the search runs under the list lock; the found entry is handed
                            // on after the lock is released.
                            lock (yingsunWeiTuoInfoList)
                            {
                                weituo1 = yingsunWeiTuoInfoList.FirstOrDefault(p => p.localNo == localNo);
                            }
                            if (weituo1 != null)
                            {
                                // The matching order entry is passed to
                                // updateYingsunSetInfoByWeituoInf, so the order side is processed
                                // after the setting fields above are in place.
                                updateYingsunSetInfoByWeituoInf(weituo1);
                            }
                            // OwnedWindows and their controls belong to the UI thread. Invoke
                            // blocks until the action finishes, so the closure can still change
                            // the captured msg before it is shown.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                // Only the first owned window titled "止损止盈设置" is touched, and it
                                // is cast to YingSunSet on the assumption that this title always
                                // belongs to that type.
                                if (this.OwnedWindows.Count > 0)
                                {
                                    for (int i = 0; i < this.OwnedWindows.Count; i++)
                                    {
                                        if (this.OwnedWindows[i].Title == "止损止盈设置")//止损止盈设置
                                        {
                                            // A settings window that has no current number adopts
                                            // this setting: it is filled from it and takes the
                                            // server yingsunNo. A window already showing a setting
                                            // gets the "修改成功！" message instead.
                                            if (Utils.isNull((this.OwnedWindows[i] as YingSunSet).currYingSunNo))//为空，还没有当前止盈止损号，需要初始id进去
                                            {
                                                (this.OwnedWindows[i] as YingSunSet).initData(yingsunset);
                                                (this.OwnedWindows[i] as YingSunSet).currYingSunNo = responseInfo.yingsunNo;
                                            }
                                            else
                                            {
                                                msg = "修改成功！";
                                            }
                                            (this.OwnedWindows[i] as YingSunSet).updateSetQuantity();//数量更新
                                            (this.OwnedWindows[i] as YingSunSet).showMessage(msg);
                                            break;
                                        }
                                    }
                                }
                            }));

                            // This is the replay of a parked failure. Now that the setting holds a
                            // yingsunNo, a failure stored earlier under that number is applied and
                            // removed from the list. Remove(null) on a List leaves it unchanged
                            // when nothing matched, and only one parked entry is handled per
                            // response.
                            YingSunResponseInfo response1 = null;
                            lock (yingsunSetFailList)
                            {
                                response1 = yingsunSetFailList.FirstOrDefault(p => p.yingsunNo == yingsunset.yingsunNo);
                                if (response1 != null)
                                {
                                    updateYingsunsetInfoByYingSunResponseInfo(yingsunset, response1);
                                }
                                yingsunSetFailList.Remove(response1);
                            }
                        }
                        else
                        {
                            // When no setting has this localNo, the condition-order list is
                            // checked. A match there becomes a new setting that copies order
                            // details and colours from the condition entry and takes the status,
                            // yingsunNo, open price and trace fields from the response.
                            ConditionOrderInfo condition = conditionDataList.FirstOrDefault(p => p.localNo == responseInfo.localNo);
                            if (condition != null)//已经存在
                            {
                                // Here the contract record is used only for the exchange name,
                                // since the contract name comes from the condition entry.
                                HeYueInfo heyueInfo = getHeyueInfoByCode(condition.contractNo);

                                yingsunset = new YingSunSetInfo();
                                yingsunset.buySale = condition.buySale;
                                yingsunset.closeFlag = condition.closeFlag;
                                yingsunset.contractName = condition.contractName;
                                yingsunset.contractNo = condition.contractNo;
                                yingsunset.dataBackColor = condition.dataBackColor;
                                yingsunset.dataFontColor = condition.dataFontColor;
                                yingsunset.exchangeName = heyueInfo.jiaoyisuo_name;
                                yingsunset.exchangeNo = condition.exchangeNo;
                                yingsunset.headerBackColor = condition.headerBackColor;
                                yingsunset.headerFontColor = condition.headerFontColor;
                                yingsunset.localNo = condition.localNo;
                                yingsunset.orderType = condition.orderType;
                                yingsunset.orderQuantity = condition.orderQuantity;
                                yingsunset.status = Utils.getYingSunSetStatusNameByCode(responseInfo.status); ;
                                yingsunset.stopLossDot = condition.stopLossDot;
                                yingsunset.stopLossOrderPrice = condition.stopLossOrderPrice;
                                yingsunset.stopLossPrice = condition.stopLossPrice;
                                yingsunset.stopProfitDot = condition.stopProfitDot;
                                yingsunset.stopProfitOrderPrice = condition.stopProfitOrderPrice;
                                yingsunset.stopProfitPrice = condition.stopProfitPrice;
                                yingsunset.triggerType = condition.triggerType;
                                yingsunset.userId = condition.userId;
                                // validity takes the condition entry's isPermanent value as it is,
                                // without the code conversion used when building from the
                                // response.
                                yingsunset.validity = condition.isPermanent;
                                yingsunset.yingsunNo = responseInfo.yingsunNo;
                                yingsunset.openPrice = responseInfo.openPrice;
                                yingsunset.tracePriceDiff = responseInfo.tracePriceDiff;
                                yingsunset.traceFlag = responseInfo.traceFlag;

                                if (!Utils.isNull(responseInfo.activeDateTime))
                                {
                                    yingsunset.activeDateTime = Utils.getDateDisplay(responseInfo.activeDateTime.Substring(0, 8)) + responseInfo.activeDateTime.Substring(8);
                                }

                                if (responseInfo.triggerCondition > 0)
                                {
                                    yingsunset.triggerCondition = responseInfo.triggerCondition;
                                }
                                else
                                {
                                    yingsunset.triggerCondition = 1;
                                }
                                yingsunset.triggerConditionDisplay = Utils.getTriggerConditionDisplay(yingsunset.triggerCondition);

                                if (yingsunset.traceFlag == "1")
                                {
                                    yingsunset.stopProfitPrice = "";
                                    yingsunset.stopProfitDot = "";
                                    yingsunset.stopProfitOrderPrice = 0;
                                }
                                // The new row goes to index 0 on the UI thread, so the newest
                                // setting is listed first, and the insert holds the list lock.
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    lock (yingsunsetDataList)
                                    {
                                        yingsunsetDataList.Insert(0, yingsunset);
                                    }
                                }));
                            }
                            else
                            {
                                // Neither list knows this localNo, so a row is built purely from
                                // the response, but only when it names a contract; a response
                                // without a contractNo is dropped.
                                if (!Utils.isNull(responseInfo.contractNo))
                                {
                                    HeYueInfo heyueInfo = getHeyueInfoByCode(responseInfo.contractNo);

                                    yingsunset = new YingSunSetInfo();
                                    yingsunset.buySale = Utils.getBuySaleByCode(responseInfo.buySale);
                                    yingsunset.closeFlag = Utils.getCloseFlagByCd(responseInfo.closeFlag);
                                    yingsunset.contractName = heyueInfo.name;
                                    yingsunset.contractNo = responseInfo.contractNo;
                                    // Rows built from a bare response take the window's shared
                                    // "other" brushes for their colours.
                                    yingsunset.dataBackColor = this.other_brush_back_data;
                                    yingsunset.dataFontColor = this.other_brush_font_data;
                                    yingsunset.exchangeName = heyueInfo.jiaoyisuo_name;
                                    yingsunset.exchangeNo = responseInfo.exchangeNo;
                                    yingsunset.headerBackColor = this.other_brush_back_header;
                                    yingsunset.headerFontColor = this.other_brush_font_header;
                                    yingsunset.localNo = responseInfo.localNo;
                                    yingsunset.orderType = Utils.getOrderTypeByCd(responseInfo.orderType);
                                    yingsunset.orderQuantity = responseInfo.orderQuantity;
                                    yingsunset.status = Utils.getYingSunSetStatusNameByCode(responseInfo.status);
                                    yingsunset.stopLossDot = responseInfo.stopLossDot;
                                    yingsunset.stopLossOrderPrice = responseInfo.stopLossOrderPrice;
                                    yingsunset.stopLossPrice = responseInfo.stopLossPrice;
                                    yingsunset.stopProfitDot = responseInfo.stopProfitDot;
                                    yingsunset.stopProfitOrderPrice = responseInfo.stopProfitOrderPrice;
                                    yingsunset.stopProfitPrice = responseInfo.stopProfitPrice;
                                    yingsunset.triggerType = Utils.getYingSunSetTriggerTypeNameByCode(responseInfo.triggerType);
                                    yingsunset.userId = responseInfo.userId;
                                    yingsunset.validity = Utils.getValidityByCode(responseInfo.isPermanent);
                                    yingsunset.yingsunNo = responseInfo.yingsunNo;
                                    yingsunset.openPrice = responseInfo.openPrice;
                                    yingsunset.tracePriceDiff = responseInfo.tracePriceDiff;
                                    yingsunset.traceFlag = responseInfo.traceFlag;

                                    if (!Utils.isNull(responseInfo.activeDateTime))
                                    {
                                        yingsunset.activeDateTime = Utils.getDateDisplay(responseInfo.activeDateTime.Substring(0, 8)) + responseInfo.activeDateTime.Substring(8);
                                    }

                                    if (responseInfo.triggerCondition > 0)
                                    {
                                        yingsunset.triggerCondition = responseInfo.triggerCondition;
                                    }
                                    else
                                    {
                                        yingsunset.triggerCondition = 1;
                                    }
                                    yingsunset.triggerConditionDisplay = Utils.getTriggerConditionDisplay(yingsunset.triggerCondition);

                                    if (yingsunset.traceFlag == "1")
                                    {
                                        yingsunset.stopProfitPrice = "";
                                        yingsunset.stopProfitDot = "";
                                        yingsunset.stopProfitOrderPrice = 0;
                                    }

                                    // Same front-of-list insert on the UI thread as the
                                    // condition-based path.
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        lock (yingsunsetDataList)
                                        {
                                            yingsunsetDataList.Insert(0, yingsunset);
                                        }

                                    }));
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception error)
            {
                // The log entry joins the failing method, message, stack trace and full exception
                // text into one string.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, error.TargetSite + error.Message + error.StackTrace + error.ToString());
                do_loaddata_exception("止损止盈设置数据更新异常，系统将自动关闭，请重新登录系统！", true, true, true);
            }
        }

        /// <summary>
        /// Handles a failed trigger for a known setting. It updates the status text, then on the UI
        /// thread shows a fixed message in the first settings window. If the setting is tied to a
        /// chaodanSystemNo, it keeps scanning for a "炒单手" window so that window's automatic orders
        /// can be re-armed.
        /// </summary>
        private void updateYingsunsetInfoByYingSunResponseInfo(YingSunSetInfo yingsunset, YingSunResponseInfo responseInfo)
        {
            try
            {
                // The status is written on the calling thread before the UI dispatch, so the list
                // shows the failure even if the window update fails.
                yingsunset.status = Utils.getYingSunSetStatusNameByCode(responseInfo.status);

                // The message is the same for every failure, stating that the position was
                // insufficient and the setting was cleared, whatever else the response holds.
                string msg = "持仓数不足，止损止盈触发失败，该止损止盈设置已清除！";
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (this.OwnedWindows.Count > 0)
                    {
                        for (int i = 0; i < this.OwnedWindows.Count; i++)
                        {
                            if (this.OwnedWindows[i].Title == "止损止盈设置")//止损止盈设置
                            {
                                (this.OwnedWindows[i] as YingSunSet).updateSetQuantity();//数量更新
                                (this.OwnedWindows[i] as YingSunSet).showMessage(msg);
                                // The loop stops at the first settings window unless the setting is
                                // tied to a scalping order, whose "炒单手" window may be listed later.
                                if (Utils.isNull(yingsunset.chaodanSystemNo))
                                {
                                    break;
                                }
                            }
                            else if (!Utils.isNull(yingsunset.chaodanSystemNo) && this.OwnedWindows[i].Title == "炒单手") //炒单手
                            {
                                // The scalping window is acted on only when its auto radio button
                                // is checked and isStartAutoOrder is true.
                                if ((this.OwnedWindows[i] as ChaoDan).RadioButton_Auto.IsChecked == true && (this.OwnedWindows[i] as ChaoDan).isStartAutoOrder)//如果是需要自动止损止盈炒单
                                {
                                    // The order found by the setting's chaodanSystemNo is compared
                                    // by localNo with the tjLocalNo of the buy side first, then
                                    // the sell side. The matching side gets its need-trigger flag
                                    // set and its tjLocalNo cleared, and at most one side changes
                                    // per call.
                                    WeiTuoInfo weituo = getWeituoInfoBySystemNo(yingsunset.chaodanSystemNo);
                                    if (weituo != null)
                                    {
                                        if ((this.OwnedWindows[i] as ChaoDan).autoBuyOrderInfo != null && (this.OwnedWindows[i] as ChaoDan).autoBuyOrderInfo.tjLocalNo == weituo.localNo)
                                        {
                                            (this.OwnedWindows[i] as ChaoDan).needTriggerAutoBuyOrderFlag = true;
                                            (this.OwnedWindows[i] as ChaoDan).autoBuyOrderInfo.tjLocalNo = "";
                                        }
                                        else if ((this.OwnedWindows[i] as ChaoDan).autoSaleOrderInfo != null && (this.OwnedWindows[i] as ChaoDan).autoSaleOrderInfo.tjLocalNo == weituo.localNo)
                                        {
                                            (this.OwnedWindows[i] as ChaoDan).needTriggerAutoSaleOrderFlag = true;
                                            (this.OwnedWindows[i] as ChaoDan).autoSaleOrderInfo.tjLocalNo = "";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }));
            }
            catch (System.Exception error)
            {
                // Errors here are only logged. Unlike the message handlers that call this method,
                // it does not close the session.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, error.TargetSite + error.Message + error.StackTrace + error.ToString());
            }
        }

        /// <summary>
        /// Handles a cancel response. It looks the setting up by yingsunNo and rewrites only its
        /// status, so the row stays in yingsunsetDataList. If no setting has that number, nothing
        /// happens.
        /// </summary>
        private void delYingSunData(NetInfo obj)
        {
            try
            {
                // The cancel payload has its own response type, parsed from obj.infoT in the same
                // way as the update response.
                YingSunDelResponseInfo responseInfo = new YingSunDelResponseInfo();
                responseInfo.MyReadString(obj.infoT);

                if (responseInfo != null)
                {
                    YingSunSetInfo condition = yingsunsetDataList.FirstOrDefault(p => p.yingsunNo == responseInfo.yingsunNo);
                    if (condition != null)//已经存在
                    {
                        condition.status = Utils.getYingSunSetStatusNameByCode(responseInfo.status);
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (this.OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < this.OwnedWindows.Count; i++)
                                {
                                    if (this.OwnedWindows[i].Title == "止损止盈设置")//止损止盈设置
                                    {
                                        // The settings window is cleared only if it currently
                                        // displays the cancelled setting; otherwise only its
                                        // quantity is refreshed. "撤消成功！" is shown in both cases,
                                        // then the loop stops at the first settings window.
                                        if ((this.OwnedWindows[i] as YingSunSet).currYingSunNo == responseInfo.yingsunNo)
                                        {
                                            (this.OwnedWindows[i] as YingSunSet).clearSetData();
                                        }
                                        else
                                        {
                                            (this.OwnedWindows[i] as YingSunSet).updateSetQuantity();//数量更新
                                        }
                                        (this.OwnedWindows[i] as YingSunSet).showMessage("撤消成功！");
                                        break;
                                    }
                                }
                            }
                        }));
                    }
                }
            }
            catch (System.Exception error)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, error.TargetSite + error.Message + error.StackTrace + error.ToString());
                // As in the update handler, the failure closes the system and asks the user to log
                // in again.
                do_loaddata_exception("止损止盈设置数据删除异常，系统将自动关闭，请重新登录系统！", true, true, true);
            }
        }


        /// <summary>
        /// 根据调期数据生成调期数据
        /// </summary>
        /// <param name="tmpInfo"></param>
        private void generateTiaoQiData(ChangeDateResponseInfo tmpInfo)
        {
            // Builds one roll detail row from a date-roll response. Names stay empty and the
            // commission and price keep raw text unless getStockInfoByCode finds the contract.
            try
            {
                TiaoQiDetailInfo tiaoqi = new TiaoQiDetailInfo();
                tiaoqi.dataBackColor = this.other_brush_back_data;
                tiaoqi.dataFontColor = this.other_brush_font_data;
                tiaoqi.headerBackColor = this.other_brush_back_header;
                tiaoqi.headerFontColor = this.other_brush_font_header;
                tiaoqi.accountNo = tmpInfo.accountNo;
                tiaoqi.buySale = Utils.getBuySaleByCode(tmpInfo.buySale);
                tiaoqi.changeCommision = tmpInfo.changeCommision.ToString();
                tiaoqi.changeDate = Utils.getDateDisplay(tmpInfo.changeDate);
                tiaoqi.changeNumber = tmpInfo.changeNumber;
                tiaoqi.code = tmpInfo.code;
                tiaoqi.date = tmpInfo.date;
                tiaoqi.filledNo = tmpInfo.filledNo;
                tiaoqi.filledDate = tmpInfo.filledDate;
                tiaoqi.filledNumber = tmpInfo.changeNumber;
                tiaoqi.filledPrice = tmpInfo.changePrice;
                tiaoqi.jiaoyisuo_code = tmpInfo.exchangeNo;
                tiaoqi.jiaoyisuo_name = "";
                tiaoqi.name = "";
                tiaoqi.oldDeliveryDate = Utils.getDateDisplay(tmpInfo.oldDeliveryDate);
                tiaoqi.userId = tmpInfo.userId;

                tiaoqi.changeNo = tmpInfo.filledNo;

                // When the contract is found, its names are filled in, and the commission and
                // price are formatted with dotLength_Carry, through the Old and the plain
                // formatter respectively.
                StockInfo stockInfo = getStockInfoByCode(tiaoqi.code);
                if (stockInfo != null)
                {
                    tiaoqi.jiaoyisuo_name = stockInfo.jiaoyisuo_name;
                    tiaoqi.name = stockInfo.name;
                    tiaoqi.changeCommision = Utils.getFormatMoney_DotLenOld(tiaoqi.changeCommision, stockInfo.dotLength_Carry);
                    tiaoqi.filledPrice = Utils.getFormatMoney_DotLen(tiaoqi.filledPrice, stockInfo.dotLength_Carry);
                }

                this.Dispatcher.Invoke(new Action(() =>
                {
                }));
            }
            catch (CommonClassLib.ZDException error)
            {
                // Both catch clauses log the error and ask do_loaddata_exception to disconnect
                // from the trade server; the message tells the user to reconnect or log in again.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, error.TargetSite + error.Message + error.StackTrace + error.ToString());
                do_loaddata_exception("调期数据生成异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);
            }
            catch (System.Exception error)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, error.TargetSite + error.Message + error.StackTrace + error.ToString());
                do_loaddata_exception("调期数据生成异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);
            }
        }

        /// <summary>
        /// For a roll of pingCangNum lots, consumes matching hold-detail entries in list order.
        /// Matching uses code, exchange, direction and old delivery date. It returns a copy of the
        /// first affected detail row, carrying the volume-weighted averages of what was consumed.
        /// </summary>
        private ChiCangDetailInfo updateChiCangDataByTiaoQiData_PingCangDetail_Old(ChangeDateResponseInfo responseInfo, int pingCangNum, ChiCangInfo chicangTotalInfo)
        {
            // Created before the try block so the method always returns an object. If nothing
            // matched, its code stays empty and it carries no averages.
            ChiCangDetailInfo chicangDetailInfo = new ChiCangDetailInfo();
            try
            {
                decimal m_MH_LiPrice = 0;
                decimal m_MH_YuanPrice = 0;
                int m_MH_VOl = 0;

                // Counts down as lots are consumed and ends the scan when it reaches zero. If the
                // matching lots run out first, the loop simply ends with quantity left over.
                int m_tmppingCangNum = pingCangNum;//剩余平仓数量
                List<HoldDetailResponseInfo> delList = new List<HoldDetailResponseInfo>();
                for (int i = 0; i < holdDetailList.Count; i++)//持有明细委托的数量
                {
                    if (holdDetailList[i].FCode == responseInfo.code && holdDetailList[i].FExchangeNo == responseInfo.exchangeNo && holdDetailList[i].FDirect == responseInfo.buySale && holdDetailList[i].deliveryDate == responseInfo.oldDeliveryDate)
                    {
                        HoldDetailResponseInfo info = holdDetailList[i];
                        // A lot can give at most its hold volume minus what has already been
                        // closed from it.
                        int curCanPingCangVol = info.FHoldVol - info.pingcangVol;          //计算当前这笔明细的" 可、平、仓量"（持仓量 - 平仓量）
                        decimal m_cigykDtlInfoSpecPrice = info.FForciblyClosePrice;
                        decimal m_cigykDtlInfoAvgPrice = info.FHoldPrice;
                        int curPingCangNum = 0;
                        bool hadDel = false;

                        // A lot with more available than is still needed gives only the remainder
                        // and stays. A lot with equal or less is taken whole and marked for
                        // removal. Example: needing 5 from lots with 3 and 4 available, the first
                        // gives 3 and is removed, and the second gives 2 and keeps 2.
                        if (curCanPingCangVol > m_tmppingCangNum)//可平仓量>剩余平仓数量
                        {
                            curPingCangNum = m_tmppingCangNum;
                        }
                        else
                        {
                            hadDel = true;
                            curPingCangNum = curCanPingCangVol;//整笔明细平掉
                        }

                        // While the running price is still zero, the lot's prices and volume are
                        // taken as they are; after that, each lot is folded in by volume.
                        if (m_MH_LiPrice == 0)
                        {
                            m_MH_LiPrice = m_cigykDtlInfoSpecPrice;
                            m_MH_YuanPrice = m_cigykDtlInfoAvgPrice;
                            m_MH_VOl = curPingCangNum;
                        }
                        else
                        {
                            // Volume-weighted mean. Example: 3 lots at 100 followed by 2 at 110
                            // gives (100×3 + 110×2) / 5 = 104, and the running volume becomes 5.
                            m_MH_LiPrice = (m_MH_LiPrice * m_MH_VOl + m_cigykDtlInfoSpecPrice * curPingCangNum) / (m_MH_VOl + curPingCangNum);//加权平均"行权价"
                            m_MH_YuanPrice = (m_MH_YuanPrice * m_MH_VOl + m_cigykDtlInfoAvgPrice * curPingCangNum) / (m_MH_VOl + curPingCangNum);//加权平均"开仓价"
                            m_MH_VOl += curPingCangNum;
                        }
                        m_tmppingCangNum -= curPingCangNum;//计算剩余的平仓量，用于控制退出循环

                        if (hadDel)
                        {
                            delList.Add(info);
                        }
                        else
                        {
                            // A partially used lot keeps its entry with a smaller hold volume,
                            // while its closed count is left as it was.
                            info.FHoldVol -= curPingCangNum;//共计 持有的持仓总量 - 当前平仓量

                            // The display row for the same fill and delivery date has its
                            // available quantity lowered by the amount taken. The first such row
                            // found is cloned as the template for the return value.
                            ChiCangDetailInfo chiCangDetailInfoNew = ChiCangDetailDataList.FirstOrDefault(p => p.code == info.FCode && p.jiaoyisuo_code == info.FExchangeNo && p.filledNo == info.FMatchNo && p.deliveryDate == info.deliveryDate);
                            if (chiCangDetailInfoNew != null)
                            {
                                chiCangDetailInfoNew.okNumber = (Utils.PaseInt(chiCangDetailInfoNew.okNumber) - curPingCangNum).ToString();
                                if (Utils.isNull(chicangDetailInfo.code))
                                {
                                    chicangDetailInfo = cloneChiCangDetailInfo(chiCangDetailInfoNew);
                                }
                            }
                        }

                        //如果没有剩余平仓数量了，则退出循环
                        if (m_tmppingCangNum == 0)
                        {
                            break;
                        }
                    }
                }

                // Whole lots are removed only after the scan so that the index-based loop above is
                // not disturbed by removals. They are walked in reverse order of selection.
                if (delList.Count > 0)
                {
                    for (int i = delList.Count - 1; i >= 0; i--)
                    {
                        HoldDetailResponseInfo delInfo = delList[i];
                        // This lookup matches on converted direction and fill number, without the
                        // delivery date. If no earlier row was cloned, the row is copied before it
                        // is removed so the result still has a template.
                        ChiCangDetailInfo tmpdetailInfo = ChiCangDetailDataList.FirstOrDefault(p => p.code == delInfo.FCode && p.jiaoyisuo_code == delInfo.FExchangeNo && p.buySale == Utils.getBuySaleByCode(delInfo.FDirect) && p.filledNo == delInfo.FMatchNo);
                        if (tmpdetailInfo!=null)
                        {
                            if (Utils.isNull(chicangDetailInfo.code))
                            {
                                chicangDetailInfo = cloneChiCangDetailInfo(tmpdetailInfo);
                            }
                            // The display row is removed on the UI thread under its list lock,
                            // while the hold-detail entry is removed on the calling thread under
                            // its own lock.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                lock (ChiCangDetailDataList)
                                {
                                    ChiCangDetailDataList.Remove(tmpdetailInfo);
                                }
                            }));  
                        }
                        lock (holdDetailList)
                        {
                            holdDetailList.Remove(delInfo);//移除掉这笔明细单
                        }
                    }
                }
                // Only a result that received a template is filled. Its price and quantity fields
                // are overwritten with the aggregated averages and total volume, using plain
                // decimal ToString without decimal-length formatting.
                if (!Utils.isNull(chicangDetailInfo.code))
                {
                    chicangDetailInfo.okAdvPrice = m_MH_LiPrice.ToString();
                    chicangDetailInfo.openPrice = m_MH_YuanPrice.ToString(); 
                    chicangDetailInfo.okNumber = m_MH_VOl.ToString();
                }
            }
            catch (System.Exception error)
            {
                // On failure the error is logged and a disconnect is requested, but the partially
                // filled result is still returned below.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, error.TargetSite + error.Message + error.StackTrace + error.ToString());
                do_loaddata_exception("调期数据更新持仓明细数据异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false, true);
            }
            return chicangDetailInfo;
        }
        #endregion
    }
}
