/*
 * Handles order callbacks and error events for the main trading window. The three reset methods
 * each take a returned order out of a pending cancel list: the auto-cancel list, the cancel-all
 * list, or a stock entry's stop-loss/take-profit cancel list. When a list becomes empty, the
 * method clears its waiting flag, sends the first queued replacement order, or sends the entry's
 * stored stop order. The query-error handlers rebuild the order and fill views from cached lists
 * or request the order list again. The trade and load error handlers can show a message box and
 * close the window, going through Dispatcher.Invoke when the caller is on a background thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using CybeRa.common;
using CommonClassLib;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using ClassLibraryGlobalValue;
using System.Windows.Interop;
using System.Windows.Shell;
using CommonFunction;
using System.Management;
using System.Diagnostics;
namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 自定义函数
        //当委托回来后，去撤单列表中删除
        private void resetAutoCancelList(string systemNo, string code)
        {
            try
            {
                // Does nothing unless waitEndCancelFlag is true, so callbacks for orders that are
                // not part of an auto-cancel batch leave every list unchanged.
                if ((waitEndCancelFlag == true))
                {
                    //校验当期那是否有相应的自动撤单数据
                    WeiTuoInfo tmpWeiTuoInfo = null;
                    lock (autoCancelList)
                    {
                        // Matches on systemNo only and takes the first match, so each callback
                        // removes at most one entry.
                        tmpWeiTuoInfo = autoCancelList.FirstOrDefault(p => p.systemNo == systemNo);
                    }
                    //如果有的话
                    if ((tmpWeiTuoInfo != null))
                    {

                        //从等待窗口获取下次的新委托
                        lock (autoCancelList)
                        {
                            autoCancelList.Remove(tmpWeiTuoInfo);
                        }
                        //此次的撤单数据都撤完后
                        if ((autoCancelList.Count == 0)
                                    && (waitEndCancelOrderList.Count > 0))
                        {
                            WeiTuoInfo tmpNewWeiTuo = waitEndCancelOrderList[0];
                            StockInfo tmpStockInfo = getStockInfoByCode(tmpNewWeiTuo.code);

                            //持仓数据
                            int kong_hold_number = 0;
                            int duo_hold_number = 0;
                            // Reduces the two sides to a net position. For example, 5 short and 3
                            // long gives kong=2, duo=0. Equal holdings fall into the else branch
                            // and leave both at 0.
                            calContractHoldNumber(tmpNewWeiTuo.jiaoyisuo_code, tmpNewWeiTuo.code, out duo_hold_number, out kong_hold_number);
                            //如果空仓大于多仓
                            if ((kong_hold_number > duo_hold_number))
                            {
                                kong_hold_number = kong_hold_number - duo_hold_number;
                                duo_hold_number = 0;
                                //如果多仓大于空仓
                            }
                            else
                            {
                                duo_hold_number = duo_hold_number - kong_hold_number;
                                kong_hold_number = 0;
                            }

                            //挂单数据
                            int kong_paidui_number = 0;
                            int duo_paidui_number = 0;
                            // Quantities already queued (paidui) on each side for this contract;
                            // they are subtracted from the net position below.
                            calContractPaiDuiNumber(tmpStockInfo.jiaoyisuo, tmpStockInfo.code, out duo_paidui_number, out kong_paidui_number);

                            //下单数据
                            int real_number = 0;
                            // real_number stays 0 when the order opens a position, so the default
                            // quantity set in the branches below is sent unchanged.
                            int real_paidui_number = 0;
                            //如果是买入
                            if (tmpNewWeiTuo.buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                            {
                                // A buy against a net short becomes a close (PINGCANG) for the
                                // short minus the buys already queued. For example, short 5 with 2
                                // queued gives real_number 3; if 5 or more are queued, real_number
                                // is 0 or less and the default quantity is kept.
                                real_paidui_number = duo_paidui_number;
                                if ((kong_hold_number > 0))
                                {
                                    tmpNewWeiTuo.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                                    tmpNewWeiTuo.tradeNumber = getHeYueDefaultQuantity(tmpNewWeiTuo.code, true, tmpNewWeiTuo.addReduce, xiadanInfo);
                                    real_number = kong_hold_number - duo_paidui_number;
                                }
                                else
                                {
                                    // With no net short to close, a buy opens (KAICANG) using the
                                    // contract's default quantity.
                                    tmpNewWeiTuo.addReduce = Constants.TRADE_KAIPING_KAICANG;
                                    tmpNewWeiTuo.tradeNumber = getHeYueDefaultQuantity(tmpNewWeiTuo.code, true, tmpNewWeiTuo.addReduce, xiadanInfo);
                                }
                                //如果卖出
                            }
                            else
                            {
                                // Sells mirror buys: a net long is closed for the long minus the
                                // sells already queued; otherwise the sell opens a position.
                                real_paidui_number = kong_paidui_number;
                                if ((duo_hold_number > 0))
                                {
                                    tmpNewWeiTuo.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                                    tmpNewWeiTuo.tradeNumber = getHeYueDefaultQuantity(tmpNewWeiTuo.code, true, tmpNewWeiTuo.addReduce, xiadanInfo);
                                    real_number = duo_hold_number - kong_paidui_number;
                                }
                                else
                                {
                                    tmpNewWeiTuo.addReduce = Constants.TRADE_KAIPING_KAICANG;
                                    tmpNewWeiTuo.tradeNumber = getHeYueDefaultQuantity(tmpNewWeiTuo.code, true, tmpNewWeiTuo.addReduce, xiadanInfo);
                                }
                            }
                            //如果还有待下单数量
                            if ((real_number > 0))
                            {
                                //如果是快速平仓且是分笔平仓
                                if (xiadanInfo.quick_PingCang_Method.Equals(Constants.TRADE_QUICK_PINGCANG_METHOD_FENBI))
                                {
                                    // With the split (FENBI) quick-close method, the default
                                    // quantity is capped at what remains. A default of 10 with 3
                                    // remaining sends 3; a default of 2 stays 2. Every other
                                    // method sends the full remaining quantity.
                                    if (Utils.PaseInt(tmpNewWeiTuo.tradeNumber) > real_number)
                                    {
                                        tmpNewWeiTuo.tradeNumber = real_number.ToString();
                                    }
                                    //其他情况全额发送即可
                                }
                                else
                                {
                                    tmpNewWeiTuo.tradeNumber = real_number.ToString();
                                }
                            }

                            //再次下单
                            this.do_XiaDan(tmpNewWeiTuo, tmpStockInfo, true, true, 0);
                            //清空等待窗口数据
                            lock (waitEndCancelOrderList)
                            {
                                // Clearing here means at most one replacement order is sent per
                                // auto-cancel batch.
                                waitEndCancelOrderList.Clear();
                            }
                            //设置为false
                            waitEndCancelFlag = false;
                            //记录上次自动撤单时间
                            lastAutoCancelTime = baseTime;
                            // Runs after waitEndCancelFlag is reset and baseTime is stored as
                            // lastAutoCancelTime, which ends the batch.
                            errorMsgLog.log(LogLevel.IMPORTANT, "自动撤单复位！");
                        }

                    }
                }
            }
            catch (ZDException ex)
            {
                // Exceptions are logged and swallowed, so a failure while handling one callback
                // does not reach the caller. Both handlers log the same fields.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        //当委托回来后，去一键撤单列表中删除
        private void resetCancelAllDataList(string systemNo, string code)
        {
            try
            {
                // Same pattern as the auto-cancel reset, but with no follow-up order: emptying the
                // list only stamps lastCancelAllTime and clears waitEndCancelAllFlag.
                if (waitEndCancelAllFlag)
                {
                    WeiTuoInfo tmpWeiTuoInfo = null;
                    lock (cancelAllDataList)
                    {
                        // Matched on systemNo; the first matching entry is removed.
                        tmpWeiTuoInfo = cancelAllDataList.FirstOrDefault(p => p.systemNo == systemNo);
                    }
                    if ((tmpWeiTuoInfo != null))
                    {
                        lock (cancelAllDataList)
                        {
                            cancelAllDataList.Remove(tmpWeiTuoInfo);
                        }
                        // Only the callback that removes the last entry resets the cancel-all
                        // state; earlier callbacks only shrink the list.
                        if (cancelAllDataList.Count == 0)
                        {
                            errorMsgLog.log(LogLevel.IMPORTANT, "快速一键撤单复位！");
                            lastCancelAllTime = baseTime;
                            waitEndCancelAllFlag = false;
                        }
                    }
                }
            }
            catch (ZDException ex)
            {
                // Logged and swallowed, like the other handlers in this file.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        //当委托回来后，去止损撤单列表中删除
        private void resetYingSunCancelList(string localNo, string code)
        {
            try
            {
                //获取这个合约下所有待操作合约
                List<StockInfo> tmpStockInfoList = StockDataList.FindAll(p => p.code == code);
                // Matching here uses localNo rather than systemNo, and is checked against every
                // stock entry whose code equals the given code.
                if (tmpStockInfoList != null && tmpStockInfoList.Count > 0)
                {
                    for (int i = 0; i < tmpStockInfoList.Count; i++)
                    {
                        StockInfo tmpStockInfo = tmpStockInfoList[i];
                        if (tmpStockInfo != null && tmpStockInfo.cancelList != null && tmpStockInfo.cancelList.Count > 0)
                        {
                            // Scans from the end and removes only the first matching localNo it
                            // finds, then stops. The Count > j check keeps the index in range if
                            // the list has shrunk since the loop bound was read.
                            for (int j = tmpStockInfo.cancelList.Count - 1; j >= 0; j--)
                            {
                                if (tmpStockInfo.cancelList.Count > j && tmpStockInfo.cancelList[j].localNo == localNo)
                                {
                                    tmpStockInfo.cancelList.Remove(tmpStockInfo.cancelList[j]);
                                    break;
                                }
                            }

                            //下撤单的止损止盈单
                            if (tmpStockInfo.cancelList.Count == 0)
                            {
                                // Becomes true only for an entry whose list this removal emptied,
                                // because entries without a match still hold items. For such an
                                // entry, the code waits 20 ms on the calling thread, then sends
                                // that entry's zhisunzhiyingInfo order through
                                // sendOrderRequestMessage.
                                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "止损止盈撤单数据全部回来了，可以开始下止损止盈单！");
                                //休眠20ms，防止撤单命令和报单命令冲突
                                Thread.Sleep(20);

                                //发送报单
                                sendOrderRequestMessage(tmpStockInfo.zhisunzhiyingInfo, tmpStockInfo, false, true, 0);
                            }
                        }
                    }
                }
            }
            catch (ZDException ex)
            {
                // Logged and swallowed; an exception stops the scan, so later stock entries are
                // not checked in this call.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }


        #endregion

        #region Socket发过来的事件

        //委托错误时重新载入委托和成交数据
        public void do_ErrorOrderSearchData(NetInfo obj)
        {
            try
            {
                //重新获取委托和成交列表数据
                for (int i = 0; i < orderedDataList.Count; i++)
                {
                    // Re-adds every cached order except those still in the OrderRequest state,
                    // then re-adds every cached fill, feeding WeiTuoDataList and
                    // ChengJiaoDetailDataList.
                    if (orderedDataList[i].orderState != OrderState.OrderRequest)
                    {
                        addOrderData(orderedDataList[i]);
                    }
                }
                //如果已成列表大于0
                for (int i = 0; i < filledDataList.Count; i++)
                {
                    addFilledData(filledDataList[i]);
                }

                //显示数据
                this.Dispatcher.Invoke(new Action(
                    delegate
                    {
                        // Runs synchronously on the UI thread and copies only the first
                        // scrollStepNum items of each list into the display collections. For
                        // example, with scrollStepNum 50 and 120 orders, 50 are shown.
                        for (int i = 0; i < WeiTuoDataList.Count; i++)
                        {
                            if (i >= scrollStepNum)
                            {
                                break;
                            }
                            WeiTuoDataListDisplay.Add(WeiTuoDataList[i]);
                        }

                        for (int i = 0; i < ChengJiaoDetailDataList.Count; i++)
                        {
                            if (i >= scrollStepNum)
                            {
                                break;
                            }
                            ChengJiaoDetailDataListDisplay.Add(ChengJiaoDetailDataList[i]);
                        }
                    }));
                // Set after the display collections are filled; loadDataFlag is also reset here if
                // it was set.
                allDataLoadedFlag = true;

                if (loadDataFlag)
                {
                    loadDataFlag = false;
                }
            }
            catch (ZDException ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        //成交错误
        public void do_ErrorFilledSearchData(NetInfo obj)
        {
            try
            {
                //重新获取已报列表的值
                string orderTime = "";
                string orderNo = "";

                // Finds the latest "orderDate orderTime" string by string comparison, which puts
                // times in order only when both parts have fixed-width formats.
                if (orderedDataList.Count > 0)
                {
                    for (int i = 0; i < orderedDataList.Count; i++)
                    {
                        string tmpTime = orderedDataList[i].orderDate + " " + orderedDataList[i].orderTime;
                        if ("".Equals(orderTime))
                        {
                            orderTime = tmpTime;
                        }
                        else
                        {
                            if (orderTime.CompareTo(tmpTime) < 0)
                            {
                                orderTime = tmpTime;
                            }
                        }
                    }
                    // orderNo comes from the last element in the list, not from the entry with the
                    // latest time.
                    orderNo = orderedDataList[orderedDataList.Count - 1].systemNo;
                }
                //获取委托状态列表
                this.sendRestOrderListRequestMessage(true);
            }
            catch (ZDException ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        //下单错误处理
        public void do_trade_exception(String msg, bool needNotice, bool needRestart, bool isBackground)
        {
            try
            {
                // Shows a WinForms message box. With isBackground set, it is shown through
                // Dispatcher.Invoke, so the calling thread blocks until the user dismisses it.
                if (needNotice)
                {
                    if (isBackground)
                    {
                        this.Dispatcher.Invoke(new Action(
                        delegate
                        {
                            System.Windows.Forms.MessageBox.Show(msg);
                        }));
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(msg);
                    }
                }

                //重启程序
                if (needRestart)
                {
                    // exitNoNoticeFlag is set before Close in both branches, so it is already true
                    // when the window's closing logic runs. Background callers are marshalled to
                    // the UI thread first.
                    if (isBackground)
                    {
                        //主线程中运行
                        this.Dispatcher.Invoke(new Action(
                        delegate
                        {
                            exitNoNoticeFlag = true;
                            this.Close();
                        }));
                    }
                    else
                    {
                        exitNoNoticeFlag = true;
                        this.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // Only the general Exception handler is present here; failures are logged and not
                // rethrown.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        //获取数据的错误处理
        public void do_loaddata_exception(string msg, bool needNotice, bool needRestart, bool isBackground)
        {
            try
            {
                if (needNotice)
                {
                    // Shows the notice at most once per window: loadDataErrorNoticeFlag is set
                    // before showing and is not reset in this method, so later load errors are
                    // silent.
                    if (!loadDataErrorNoticeFlag)
                    {
                        loadDataErrorNoticeFlag = true;
                        if (isBackground)
                        {
                            this.Dispatcher.Invoke(new Action(
                                delegate
                                {
                                    System.Windows.Forms.MessageBox.Show(msg);
                                }));
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(msg);
                        }
                    }
                }
                // The restart branch is independent of the notice guard, so the window still
                // closes even when the message box was suppressed.
                if (needRestart)
                {
                    if (isBackground)
                    {
                        //主线程中运行
                        this.Dispatcher.Invoke(new Action(
                            delegate
                            {
                                exitNoNoticeFlag = true;
                                this.Close();
                            }));
                    }
                    else
                    {
                        exitNoNoticeFlag = true;
                        this.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // Logged and swallowed, so callers on a background thread do not receive the
                // exception.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        #endregion
    }
}
