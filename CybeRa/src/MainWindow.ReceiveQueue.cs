/*
 * Handles messages taken off the receive queue for the main window. It also produces local order
 * numbers and turns failed command replies into readable error records. do_ReceiveDataQueue drains
 * receiveDataQueue and hands each NetInfo to do_ReceiveData, which branches on the command code
 * and error code. Trade-related replies that arrive while loadDataFlag, or the matching
 * list-refresh flag, is set are parked in loadingTradeList instead of being applied. Changes to
 * window-bound data such as errorInfoList, conditionDataList and owned dialogs go through
 * Dispatcher.Invoke. The local-number counters are each guarded by their own lock object.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Forms = System.Windows.Forms;
using System.Collections.ObjectModel;
using CybeRa.bean;
using CybeRa.common;
using CommonClassLib;
using CommonFunction;
using ClassLibrarySocket;
using ClassLibraryGlobalValue;
using System.Management;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        //接收到数据的记录记录日志
        public WriteLog receivedLog;

        /// <summary>
        /// Builds a one-line error text and inserts it at the top of errorInfoList; when the notice
        /// flag is on it also pops up a toast. The text starts with the command name. If ErrorCode
        /// has no client message for the code, the raw code is shown as the content. Otherwise both
        /// the code and the message are shown. For example, errorCode "E1" with no mapped message
        /// gives "指令：&lt;name&gt; 错误内容：E1". Order details are then appended from a lookup by local
        /// number, or by system number if that lookup found nothing.
        /// </summary>
        private void recordErrorInfo(NetInfo obj)
        {
            try
            {
                ErrorInfo errorInfo = new ErrorInfo();
                // The timestamp is the current date and the current time joined by one space.
                errorInfo.time = Utils.getCurrentDate() + " " + Utils.getCurrentTime();
                string errMsg = "";
                string errMsg1 = ErrorCode.getErrorMsgByCodeForClient(obj.errorCode);

                errMsg += "指令：" + CommandCode.getCommandNameByCode(obj.code);
                // The raw error code is used as the content when no client message exists, so the
                // record never has an empty content part.
                if (Utils.isNull(errMsg1))
                {
                    errMsg += " 错误内容：" + obj.errorCode;
                }
                else
                {
                    errMsg += " 错误码：" + obj.errorCode;
                    errMsg += " 错误内容：" + errMsg1;
                }

                // hasInfo stops the system-number lookup from appending the same order owner,
                // account and order number a second time once the local-number lookup has already
                // matched.
                bool hasInfo = false;
                if (!Utils.isNull(obj.localSystemCode))
                {
                    WeiTuoInfo weituoInfo = getWeituoInfoByLocalNo(obj.localSystemCode);
                    if (weituoInfo != null)
                    {
                        errMsg += " 下单人：" + weituoInfo.xiadanUser;
                        errMsg += " 资金账号：" + weituoInfo.accountNo;
                        // An order that has no order number yet shows "无" instead of an empty
                        // field.
                        errMsg += " 定单号：" + (Utils.isNull(weituoInfo.orderNo) ? "无" : weituoInfo.orderNo);
                        errMsg += " 本地号：" + obj.localSystemCode;
                        hasInfo = true;
                    }
                    else
                    {
                        // An unknown local number is still written to the text, so the record can
                        // be traced even without a matching order.
                        errMsg += " 本地号：" + obj.localSystemCode;
                    }
                }

                // The system number is appended whenever it is present, whether or not either
                // lookup matched an order.
                if (!Utils.isNull(obj.systemCode))
                {
                    if (!hasInfo)
                    {
                        WeiTuoInfo weituoInfo = getWeituoInfoBySystemNo(obj.systemCode);
                        if (weituoInfo != null)
                        {
                            errMsg += " 下单人：" + weituoInfo.xiadanUser;
                            errMsg += " 资金账号：" + weituoInfo.accountNo;
                            errMsg += " 定单号：" + (Utils.isNull(weituoInfo.orderNo) ? "无" : weituoInfo.orderNo);
                        }
                    }
                    errMsg += " 系统号：" + obj.systemCode;
                }

                errorInfo.contentMsg = errMsg;

                // Dispatcher.Invoke is synchronous. The list insert and the popup run on the
                // window's dispatcher thread before recordErrorInfo returns.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // The list object itself is the lock. Inserting at index 0 keeps the newest
                    // error first.
                    lock (errorInfoList)
                    {
                        errorInfoList.Insert(0, errorInfo);
                    }
                    // The popup appears only when the notice flag is "1". Any other value still
                    // records the error in the list but shows nothing.
                    if (Utils.nvl(xiadanInfo.Normal_ErrorInfo_Notice_Flag) == "1")
                    {
                        MsgWin msg = new MsgWin(errMsg, false,false);
                        msg.Owner = this;
                        msg.WindowStartupLocation = WindowStartupLocation.Manual;
                        msg.ShowInTaskbar = false;
                        // Places the toast at the bottom right of the work area. With a work area
                        // 1920 wide and a toast 300 wide, Left = 1920 - 300 - 25 = 1595. Top uses
                        // a 55-pixel margin in the same way.
                        msg.Left = SystemParameters.WorkArea.Width - msg.Width - 25;
                        msg.Top = SystemParameters.WorkArea.Height - msg.Height - 55;
                        msg.Show();

                        // The taskbar button is flashed only when the main window is minimized and
                        // WindowFlashFlag is false, so a flash already marked by that flag is not
                        // started again.
                        if (this.WindowState == System.Windows.WindowState.Minimized && !this.WindowFlashFlag)
                        {
                            FlashWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle.ToInt32(), 1);
                        }
                    }

                }));
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so a bad reply never stops the caller that is
                // processing the queue.
                logException(e);
            }
        }

        #region 本地号生成

        /// <summary>
        /// Returns the next sequential local order number, formatted by Utils.getLocalNo to
        /// localNoLen. The counter is formatted inside the same lock as its increment, so two
        /// threads never get the same value.
        /// </summary>
        public string getLocalNo()
        {
            // ret stays empty if the increment or the formatting throws, so callers receive ""
            // rather than an exception.
            string ret = "";
            try
            {
                lock (lockLocanNo)
                {
                    // The counter is incremented before it is formatted. A counter at N therefore
                    // yields the number for N + 1.
                    localCurrentNumber++;
                    ret = Utils.getLocalNo(localCurrentNumber, localNoLen);
                }

            }
            catch (Exception e)
            {
                logException(e);
            }

            return ret;
        }

        //根据合约获取本地号
        public string getLocalNo(string exchangeNo)
        {
            // Contracts for which Utils.isInnerContractNew is true take their number from
            // getLocalNo_Inner. Every other contract uses the shared sequence from getLocalNo().
            if (Utils.isInnerContractNew(exchangeNo))
            {
                 return getLocalNo_Inner();
            }
            else
            {
                return getLocalNo();
            }
        }

        /// <summary>
        /// Produces strategy-order local numbers from a separate counter and lock, so they never
        /// consume values from the normal sequence. Each number is STRATEGY_ORDER_LOCALNO_START
        /// followed by the counter, brought to length 6 by Utils.getNumberForLength. For example, a
        /// counter at 41 becomes 42, and "42" is passed with length 6. do_ReceiveData tests for
        /// this prefix to recognise strategy orders.
        /// </summary>
        public string getLocalNo_Strategy()
        {
            string ret = "";
            try
            {
                lock (lockStrategyLocanNo)
                {
                    localCurrentNumberStrategy++;
                    // The prefix is added after the length adjustment, so only the numeric part is
                    // fixed at 6 characters.
                    ret = Constants.STRATEGY_ORDER_LOCALNO_START + Utils.getNumberForLength(localCurrentNumberStrategy.ToString(),6);
                }

            }
            catch (Exception e)
            {
                // As in getLocalNo, an exception leaves the returned string empty and is only
                // logged.
                logException(e);
            }

            return ret;
        }

        #endregion

        #region 队列处理

        /// <summary>
        /// Drains receiveDataQueue on the calling thread. queueOnDoingFlag acts as a re-entry
        /// guard. A call made while a drain is running returns at once. The running loop still
        /// picks up any items enqueued meanwhile, because it keeps going until Count reaches 0.
        /// </summary>
        public void do_ReceiveDataQueue()
        {
            // ownsDrain records whether this call set the flag. A call that returned early must
            // not clear the flag that belongs to the drain still running.
            bool ownsDrain = false;
            try
            {
                if (this.queueOnDoingFlag)
                {
                    return;
                }
                queueOnDoingFlag = true;
                ownsDrain = true;
                // Count is re-read on every pass. If TryDequeue finds nothing because another
                // consumer took the item, the loop just tests Count again.
                while (receiveDataQueue.Count > 0)
                {
                    // The new instance is only a placeholder. TryDequeue overwrites nObj through
                    // its out parameter.
                    NetInfo nObj = new NetInfo();
                    if (receiveDataQueue.TryDequeue(out nObj))
                    {
                        // do_ReceiveData catches its own exceptions, so one bad message does not
                        // end the loop. Anything that does escape here ends the drain, and the
                        // finally block still resets the flag.
                        do_ReceiveData(nObj);
                    }
                }

            }
            catch (ZDException ze)
            {
                // Both catch blocks log the target site, message, stack trace and full text at
                // SYSTEMERROR level. Nothing is rethrown.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ze.TargetSite + ze.Message + ze.StackTrace + ze.ToString());
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
            finally
            {
                if (ownsDrain)
                {
                    // Clearing the flag here lets the next call start a fresh drain, even after an
                    // exception.
                    queueOnDoingFlag = false;
                }
            }
        }

        #endregion


        #region 接收数据

        /// <summary>
        /// Routes one received message by its command code. Messages without a code are ignored.
        /// Failed replies go either to the verification form or to error handling. Successful
        /// replies either update the order, fill, account, hold, stop-loss and condition data, or
        /// feed the owned dialogs. Most trade updates are deferred into loadingTradeList while the
        /// trade data is still loading.
        /// </summary>
        public void do_ReceiveData(NetInfo obj)
        {
            try
            {
                // A message with no command code cannot be routed, so it is dropped without
                // logging.
                if (Utils.isNull(obj.code))
                {
                    return;
                }
                //错误指令
                if (Utils.nvl(obj.errorCode) != ErrorCode.SUCCESS)
                {
                    // Error replies to the verification commands go straight to do_ReqFormCE. This
                    // happens even while loading, because these replies are not trade data.
                    if ((obj.code == CommandCode.ReqVerifyCode) || (obj.code == CommandCode.SafeVerify) || (obj.code == CommandCode.GetVerifyQuestionList))
                    {
                        do_ReqFormCE(obj);
                        return;
                    }
                    else
                    {
                        // While loadDataFlag is set, error replies are parked in loadingTradeList
                        // and logged instead of being handled.
                        if (!loadDataFlag)
                        {
                            // A failed SYSTEMNOGET for a local number carrying the strategy prefix
                            // from getLocalNo_Strategy goes to updateOrderSystemNo rather than
                            // normal error handling.
                            if (Utils.nvl(obj.localSystemCode).StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START) && (obj.code == CommandCode.SYSTEMNOGET))
                            {
                                updateOrderSystemNo(obj);
                            }
                            else
                            {
                                // receiveTime is a shared field. It is overwritten here and then
                                // used as the start point for the elapsed time measured around
                                // do_ErrorData.
                                receiveTime = new TimeSpan(DateTime.Now.Ticks);
                                if (isWriteTimeLog)
                                {
                                    errorMsgLog.log(LogLevel.IMPORTANT, "错误处理开始时间：" + orderTime.ToString() + ";操作：" + obj.code+",本地号" + obj.localSystemCode);
                                }

                                do_ErrorData(obj);

                                TimeSpan beginTime = new TimeSpan(DateTime.Now.Ticks);
                                // Duration() makes the difference non-negative. Ticks are 100 ns,
                                // so a start of 10,000,000 ticks and an end of 10,150,000 ticks
                                // gives 150,000 ticks, which TotalMilliseconds reports as 15.
                                TimeSpan ts = beginTime.Subtract(receiveTime).Duration();
                                if (isWriteTimeLog)
                                {
                                    errorMsgLog.log(LogLevel.IMPORTANT, "错误处理结束时间：" + beginTime.ToString() + ";错误处理需要的时间：" + ts.TotalMilliseconds + "毫秒;操作：" + obj.code+",本地号" + obj.localSystemCode);
                                }
                            }
                        }
                        else
                        {
                            // Parked messages keep their arrival order because loadingTradeList is
                            // a FIFO ConcurrentQueue.
                            loadingTradeList.Enqueue(obj);
                            receivedLog.log(LogLevel.IMPORTANT, "》》》交易数据未加载完就收到错误返回信息：" + obj.MyToString());
                        }
                    }
                }
                else
                {
                    //下单信息
                    if ((obj.code.Equals(CommandCode.ORDER) || obj.code.Equals(CommandCode.ORDER002) || obj.code.Equals(CommandCode.ORDER004)) ||
                        obj.code.Equals(CommandCode.MODIFY) ||
                        obj.code.Equals(CommandCode.SYSTEMNOGET) ||
                        obj.code.Equals(CommandCode.CANCELCAST) ||
                        obj.code.Equals(CommandCode.FILLEDCAST) ||
                        (obj.code.Equals(CommandCode.CHANGEDATE))

                        )
                    {
                        // Order, modify, system-number, cancel, fill and date-change replies all
                        // go through DealOrderAndFilledData, but only once loading has finished.
                        if (!loadDataFlag)
                        {
                            DealOrderAndFilledData(obj);
                        }
                        else
                        {
                            loadingTradeList.Enqueue(obj);
                            receivedLog.log(LogLevel.IMPORTANT, "》》》交易数据未加载完就收到下单返回信息：" + obj.MyToString());
                        }
                    }
                    else if (obj.code.Equals(CommandCode.ORDERSEARCH))
                    {
                        // Query results are load responses themselves, so they go to
                        // do_ReceiveLoadData whatever the state of loadDataFlag.
                        do_ReceiveLoadData(obj);
                    }
                    else if (obj.code.Equals(CommandCode.FILLEDSEARCH))
                    {
                        do_ReceiveLoadData(obj);
                    }
                    else if (obj.code.Equals(CommandCode.YHOLDSEARCH))
                    {
                    }
                    else if (obj.code.Equals(CommandCode.OPENDETAIL))
                    {
                        do_ReceiveLoadData(obj);
                    }
                    else if (obj.code.Equals(CommandCode.ACCOUNTSEARCH))
                    {
                        do_ReceiveLoadData(obj);
                    }
                    else if (obj.code.Equals(CommandCode.ACCOUNTLAST))
                    {
                        // Account pushes are also deferred while isFrushAccountDataList is set, so
                        // an update is not applied to the account list while it is being
                        // refreshed.
                        if (!loadDataFlag && !isFrushAccountDataList)
                        {
                            updateLastAccountData(obj);
                        }
                        else
                        {
                            loadingTradeList.Enqueue(obj);
                            receivedLog.log(LogLevel.IMPORTANT, "》》》交易数据未加载完就收到最新的资金信息：" + obj.MyToString());
                        }
                    }
                    else if (obj.code.Equals(CommandCode.ORDERSTATUS))
                    {
                        // Order-status pushes follow the same rule, using isFrushWeituoDataList as
                        // their refresh flag.
                        if (!loadDataFlag && !isFrushWeituoDataList)
                        {
                            updateOrderStatus(obj);
                        }
                        else
                        {
                            loadingTradeList.Enqueue(obj);
                            receivedLog.log(LogLevel.IMPORTANT, "》》》交易数据未加载完就收到定单状态信息：" + obj.MyToString());
                        }
                    }
                    else if (obj.code.Equals(CommandCode.HOLDSTATUS))
                    {
                        // Hold-status pushes use isFrushHoldDataList in the same way.
                        if (!loadDataFlag && !isFrushHoldDataList)
                        {
                            updateHoldStatus(obj);
                        }
                        else
                        {
                            loadingTradeList.Enqueue(obj);
                            receivedLog.log(LogLevel.IMPORTANT, "》》》交易数据未加载完就收到持仓状态信息：" + obj.MyToString());
                        }
                    }
                    else if ((obj.code.Equals(CommandCode.CHANGELIST)))
                    {
                    }
                    else if (obj.code.Equals(CommandCode.SETYINGSUN))
                    {
                        // A stop-loss/take-profit set reply is applied only after loading. It is
                        // timed through the same shared receiveTime field as error handling.
                        if (!loadDataFlag)
                        {
                            receiveTime = new TimeSpan(DateTime.Now.Ticks);
                            if (isWriteTimeLog)
                            {
                                errorMsgLog.log(LogLevel.IMPORTANT, "止损止盈设置开始时间：" + receiveTime.ToString());
                            }

                            updateYingSunData(obj);

                            TimeSpan ts1 = new TimeSpan(DateTime.Now.Ticks);
                            // The elapsed time is computed as for errors: the end ticks minus
                            // receiveTime, made non-negative.
                            TimeSpan ts = ts1.Subtract(receiveTime).Duration();
                            if (isWriteTimeLog)
                            {
                                errorMsgLog.log(LogLevel.IMPORTANT, "止损止盈设置处理结束时间：" + ts1.ToString() + ";止损止盈设置处理需要的时间：" + ts.TotalMilliseconds + "毫秒");
                            }
                        }
                        else
                        {
                            loadingTradeList.Enqueue(obj);
                            receivedLog.log(LogLevel.IMPORTANT, "》》》交易数据未加载完就收到止损止盈设置返回信息：" + obj.MyToString());
                        }
                    }
                    else if (obj.code.Equals(CommandCode.DELYINGSUN))
                    {
                        // A stop-loss/take-profit delete reply follows the same defer-or-apply and
                        // timing pattern as the set reply.
                        if (!loadDataFlag)
                        {
                            receiveTime = new TimeSpan(DateTime.Now.Ticks);
                            if (isWriteTimeLog)
                            {
                                errorMsgLog.log(LogLevel.IMPORTANT, "止损止盈设置删除开始时间：" + receiveTime.ToString());
                            }

                            delYingSunData(obj);

                            TimeSpan ts1 = new TimeSpan(DateTime.Now.Ticks);
                            TimeSpan ts = ts1.Subtract(receiveTime).Duration();
                            if (isWriteTimeLog)
                            {
                                errorMsgLog.log(LogLevel.IMPORTANT, "止损止盈设置删除处理结束时间：" + ts1.ToString() + ";止损止盈设置删除处理需要的时间：" + ts.TotalMilliseconds + "毫秒");
                            }
                        }
                        else
                        {
                            loadingTradeList.Enqueue(obj);
                            receivedLog.log(LogLevel.IMPORTANT, "》》》交易数据未加载完就收到止损止盈删除返回信息：" + obj.MyToString());
                        }
                    }
                    else if (obj.code.Equals(CommandCode.GETYINGSUNLIST))
                    {
                        // Condition-order lists and stop-loss lists are load results and go to
                        // do_ReceiveLoadData directly.
                        do_ReceiveLoadData(obj);
                    }
                    else if (obj.code.Equals(CommandCode.GetConditionList))
                    {
                        do_ReceiveLoadData(obj);
                    }
                    else if (obj.code.Equals(CommandCode.ConditionSet))
                    {
                        // Parses the condition-set reply and matches it to a displayed entry by
                        // tjLocalNo.
                        ConditionReqInfo returnInfo = new ConditionReqInfo();
                        returnInfo.MyReadString(obj.infoT);
                        // This lookup runs before any dispatcher call and outside the lock used
                        // for the insert below.
                        ConditionOrderInfo dispInfo = conditionDataList.FirstOrDefault(p => p.tjLocalNo == returnInfo.tjLocalNo);
                        bool needInsert = false;
                        if (dispInfo != null)
                        {
                            // An entry without tjSequence is receiving its first confirmation, so
                            // only the sequence is filled in. An entry that already has one is
                            // treated as modified, and all its fields are refreshed from the
                            // reply.
                            if (Utils.isNull(dispInfo.tjSequence))
                            {
                                dispInfo.tjSequence = returnInfo.tjSequence;
                            }
                            else
                            {
                                updateConditionOrderInfoByConditionReqInfo(dispInfo, returnInfo);
                            }
                            // Both the first confirmation and a modification leave the entry in
                            // the not-yet-triggered status.
                            dispInfo.tjStatus = Constants.CONDITION_ORDER_STATUS_WEICHUFA;
                        }
                        else
                        {
                            needInsert = true;
                            // A reply whose local number is not displayed gets a new entry. It is
                            // inserted on the dispatcher thread.
                            dispInfo = generateConditionOrderInfoByConditionReqInfo(returnInfo);
                        }
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // The new entry goes to index 0 under a lock on the list, so the
                            // newest condition order appears first.
                            if (needInsert)
                            {
                                lock (conditionDataList)
                                {
                                    conditionDataList.Insert(0, dispInfo);
                                }
                            }
                            if (this.OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < this.OwnedWindows.Count; i++)
                                {
                                    // Only the first owned window titled "条件单设置" is updated,
                                    // because the loop breaks after handling it.
                                    if (this.OwnedWindows[i].Title == "条件单设置")
                                    {
                                        ConditionSet cs = this.OwnedWindows[i] as ConditionSet;
                                        // An empty currentConditionNo means the dialog was setting
                                        // a new condition. The dialog stores the returned
                                        // sequence, relabels its button for modify and disables
                                        // the exchange, commodity and contract selectors, so the
                                        // condition's instrument can no longer be changed.
                                        // Otherwise the dialog reports a successful modify.
                                        if (Utils.isNull(cs.currentConditionNo))
                                        {
                                            cs.currentConditionNo = returnInfo.tjSequence;
                                            cs.button_Set.Content = "修 改";
                                            cs.comboBox_Jiaoyisuo_TiaoJian.IsEnabled = false;
                                            cs.comboBox_Commodity_TiaoJiao.IsEnabled = false;
                                            cs.comboBox_Heyue_TiaoJian.IsEnabled = false;
                                            System.Windows.Forms.MessageBox.Show("设置成功！", "提示信息");
                                        }
                                        else
                                        {
                                            System.Windows.Forms.MessageBox.Show("修改成功！", "提示信息");
                                        }
                                        break;
                                    }
                                }
                            }
                        }));
                    }
                    else if (obj.code.Equals(CommandCode.ConditionDel))
                    {
                        ConditionDelInfo returnInfo = new ConditionDelInfo();
                        returnInfo.MyReadString(obj.infoT);
                        // Delete replies are matched by tjSequence against the returned
                        // conditionNo. When nothing matches, no status changes and no dialog is
                        // touched.
                        ConditionOrderInfo dispInfo = conditionDataList.FirstOrDefault(p => p.tjSequence == returnInfo.conditionNo);
                        if (dispInfo != null)
                        {
                            dispInfo.tjStatus = Constants.CONDITION_ORDER_STATUS_DEL;
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                if (this.OwnedWindows.Count > 0)
                                {
                                    for (int i = 0; i < this.OwnedWindows.Count; i++)
                                    {
                                        if (this.OwnedWindows[i].Title == "条件单设置")
                                        {
                                            ConditionSet cs = this.OwnedWindows[i] as ConditionSet;
                                            // The dialog is cleared only if it is showing the
                                            // deleted condition. The success message is shown
                                            // whenever the dialog is open.
                                            if (cs.currentConditionNo == dispInfo.tjSequence)
                                            {
                                                cs.clearData();
                                            }
                                            System.Windows.Forms.MessageBox.Show("删除成功！", "提示信息");
                                            break;
                                        }
                                    }
                                }
                            }));
                        }
                    }
                    else if (obj.code == CommandCode.MoneyApply)
                    {
                        // The money-apply reply is parsed only when a "出入金查询" window is open. With
                        // no such window, the reply has no effect.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (this.OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < this.OwnedWindows.Count; i++)
                                {
                                    if (this.OwnedWindows[i].Title == "出入金查询")
                                    {
                                        MoneyApply ma = this.OwnedWindows[i] as MoneyApply;
                                        MoneyApplyResponseInfo returnInfo = new MoneyApplyResponseInfo();
                                        returnInfo.MyReadString(obj.infoT);
                                        // A reply with a sequence number updates the row with that
                                        // number. If no row matches, the reply fills row 0, but
                                        // only while that row is still in submit status. Row 0
                                        // then takes the returned status, time and sequence
                                        // number.
                                        if (!Utils.isNull(returnInfo.sequenceNo))
                                        {
                                            MoneyApplyDisplayInfo disInfo = ma.moneyApplyDataList.FirstOrDefault(p => p.sequenceNo == returnInfo.sequenceNo);
                                            if (disInfo != null)
                                            {
                                                disInfo.applyStatus = Utils.getApplyStatusByCode(returnInfo.applyStatus);
                                            }
                                            else
                                            {
                                                if (ma.moneyApplyDataList.Count > 0 && ma.moneyApplyDataList[0].applyStatus == Constants.MONEY_APPLY_STATUS_SUBMIT)
                                                {
                                                    ma.moneyApplyDataList[0].applyStatus = Utils.getApplyStatusByCode(returnInfo.applyStatus);
                                                    ma.moneyApplyDataList[0].applyDateTime = returnInfo.applyDateTime;
                                                    ma.moneyApplyDataList[0].sequenceNo = returnInfo.sequenceNo;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A reply without a sequence number can only fill row
                                            // 0 under the same submit-status condition. Otherwise
                                            // it is ignored.
                                            if (ma.moneyApplyDataList.Count > 0 && ma.moneyApplyDataList[0].applyStatus == Constants.MONEY_APPLY_STATUS_SUBMIT)
                                            {
                                                ma.moneyApplyDataList[0].applyStatus = Utils.getApplyStatusByCode(returnInfo.applyStatus);
                                                ma.moneyApplyDataList[0].applyDateTime = returnInfo.applyDateTime;
                                                ma.moneyApplyDataList[0].sequenceNo = returnInfo.sequenceNo;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }));
                    }
                    else if (obj.code == CommandCode.GetMoneyApplyList)
                    {
                        // A list reply replaces the dialog's rows completely. The rows are cleared
                        // first and then rebuilt from the parsed items, keeping the reply's order.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (this.OwnedWindows.Count > 0)
                            {
                                for (int i = 0; i < this.OwnedWindows.Count; i++)
                                {
                                    if (this.OwnedWindows[i].Title == "出入金查询")
                                    {
                                        MoneyApply ma = this.OwnedWindows[i] as MoneyApply;
                                        ma.moneyApplyDataList.Clear();
                                        // Items are parsed from infoT using the property layout
                                        // given by MoneyApplyResponseInfo.MyPropToString.
                                        List<MoneyApplyResponseInfo> returnInfoList = CommonFunction.CommonFunction.ObjectListFromString<MoneyApplyResponseInfo>(MoneyApplyResponseInfo.MyPropToString(), obj.infoT);
                                        if (returnInfoList.Count > 0)
                                        {
                                            for (int j = 0; j < returnInfoList.Count; j++)
                                            {
                                                MoneyApplyResponseInfo returnInfo = returnInfoList[j];
                                                MoneyApplyDisplayInfo info = new MoneyApplyDisplayInfo();
                                                info.applyDateTime = returnInfo.applyDateTime;
                                                info.clientNo = returnInfo.clientNo;
                                                info.currencyNo = returnInfo.currencyNo;
                                                info.memo = returnInfo.memo;
                                                info.money = returnInfo.money;
                                                info.sequenceNo = returnInfo.sequenceNo;
                                                // Status, in-method, usage and direction codes are
                                                // turned into display values through their Utils
                                                // lookups.
                                                info.applyStatus = Utils.getApplyStatusByCode(returnInfo.applyStatus);
                                                info.inMethod = Utils.getInMethodByCode(returnInfo.inMethod);
                                                info.moneyUsing = Utils.getMoneyUsingByCode(returnInfo.moneyUsing);
                                                info.type = Utils.getInOutTypeByCode(returnInfo.type);
                                                // The bank and account columns are not taken from
                                                // the reply. They come from the window's current
                                                // company and user bank fields, so every row shows
                                                // the same values.
                                                info.inAccountNo = currentCompanyBankAccountNo;
                                                info.inBankName = currentCompanyBankName;
                                                info.inUserName = currentCompanyName;
                                                info.outAccountNo = currentUserBankAccountNo;
                                                info.outBankName = currentUserBankName;
                                                // Each row takes the shared "other" header and data
                                                // brushes, so it matches the window's current colour
                                                // scheme.
                                                info.headerBackColor = other_brush_back_header;
                                                info.headerFontColor = other_brush_font_header;
                                                info.dataBackColor = other_brush_back_data;
                                                info.dataFontColor = other_brush_font_data;
                                                ma.moneyApplyDataList.Add(info);
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }));
                    }
                    else if (obj.code == CommandCode.UpdateContractFuture)
                    {
                        // A contract-update push is handled whatever the state of loadDataFlag.
                        do_UpdateContractDataFuture(obj);
                    }
                    else if (obj.code == CommandCode.ReqVerifyCode || obj.code == CommandCode.SafeVerify)
                    {
                        // Successful verification replies go to the same form handler as failed
                        // ones.
                        do_ReqFormCE(obj);
                    }
                    else if (obj.code == CommandCode.GetVerifyQuestionList)
                    {
                        // The question list is stored in questionInfoLst first. The reply is then
                        // forwarded like the other verification replies.
                        questionInfoLst = CommonFunction.CommonFunction.ObjectListFromString<QuestionInfo>(QuestionInfo.MyPropToString(), obj.infoT);
                        do_ReqFormCE(obj);
                    }
                }
            }
            catch (ZDException ze)
            {
                // Exceptions are logged in the same format as in do_ReceiveDataQueue and not
                // rethrown, so the drain loop continues with the next message.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ze.TargetSite + ze.Message + ze.StackTrace + ze.ToString());
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        //更新交易合约
        private void do_UpdateContractDataFuture(NetInfo obj)
        {
            try
            {
                // Parses the pushed contract list from infoT. A null or empty result changes
                // nothing.
                List<UseContract> localUseContract = CommonFunction.CommonFunction.ObjectListFromString<UseContract>(UseContract.MyPropToString(), obj.infoT);
                if (localUseContract != null && localUseContract.Count > 0)
                {
                    // All contracts are applied inside one synchronous Invoke, so the UI-bound
                    // contract, heyue and stock data are updated on the dispatcher thread in the
                    // order received.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        foreach (UseContract uc in localUseContract)
                        {
                            addOrUpdateContractAndHeyueAndStockInfoByUseContract(uc, false);
                        }
                    }));
                }
            }
            catch (Exception e)
            {
                // A parse or update failure is logged. Any contracts processed before the failure
                // stay applied.
                logException(e);
            }
        }

        #endregion

        /// <summary>
        /// Holds messages deferred by do_ReceiveData while loadDataFlag or a list-refresh flag is
        /// set, in arrival order. It is created at declaration, so Enqueue never meets a null
        /// queue, and ConcurrentQueue allows it to be used from several threads.
        /// </summary>
        public ConcurrentQueue<NetInfo> loadingTradeList = new ConcurrentQueue<NetInfo>();//加载交易数据时接收到交易数据的队列

    }
}
