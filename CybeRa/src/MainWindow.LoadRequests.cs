/*
 * Drives the startup data load for the main window as a chain of requests, and routes incoming
 * server messages to their handlers. do_RequestLoadData sends one request per command code and
 * records the next code it expects, giving the order LOGIN, trade time, version, exchange,
 * contract, strategy, strategy detail, currency, account, holdings, stop-loss/take-profit,
 * condition orders, fills and orders. Incoming messages enter through do_OneReceiveData. It logs
 * them, handles account-state codes (frozen, unfrozen, logged in elsewhere, multi-login) and
 * rejects load replies that carry an error code. Accepted load replies go to do_ReceiveLoadData,
 * which sets a per-code received flag and calls the matching handler, and any code not listed is
 * queued. The trade-time handler requests the version step itself, and the plate handler builds a
 * two-level plate dictionary and then requests active options.
 */
using CommonClassLib;
using CommonFunction;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CybeRa.common;
using System.Windows.Forms.Integration;
using System.Linq;

namespace CybeRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 下面是数据请求-数据接收-数据处理部分    

        /// <summary>
        /// 数据请求
        /// </summary>
        public void do_RequestLoadData(string commandCode, bool isReload)
        {
            // Any exception in a request step is logged and turned into the exit-and-relogin
            // message through do_loaddata_exception, so a failed send ends the load instead of
            // leaving the chain stalled.
            try
            {
                // needLoadDataFlag is cleared when the account is logged in elsewhere, and from
                // then on every request call returns at once and the chain stops.
                if (this.needLoadDataFlag == false)
                {
                    return;
                }
                // requestCommandCode, requestTime and requestReceivedFlag record the one
                // outstanding request; do_ReceiveLoadData sets the flag back to true and zeroes
                // requestAgainTimes only when a reply with this same code arrives.
                this.requestCommandCode = commandCode;
                this.requestTime = new System.TimeSpan(System.DateTime.Now.Ticks);
                this.requestReceivedFlag = false;
                // LOGIN is the entry step: it checks only its own received flag, not
                // nextRequestCommandCode, and then sets the expected next step to trade time.
                if (commandCode == CommandCode.LOGIN)
                {
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求登录。。。");
                    if (this.receivedFlag_Login == false)
                    {
                        sendLoginInfo(currentUser, currentUserPwd, isReload);
                    }
                    this.nextRequestCommandCode = CommandCode.GetTradeTime;
                }
                else if (commandCode == CommandCode.GetTradeTime)
                {
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求交易时间。。。");
                    // Each later step sends only when its data has not arrived and the chain
                    // expects this code, but it always advances nextRequestCommandCode. For
                    // example, a GETEXCHANGE call made while nextRequestCommandCode is still
                    // GETVERSION sends nothing, yet moves the chain on to GETTCONTRACT.
                    if (this.receivedFlag_TradeTime == false && nextRequestCommandCode == CommandCode.GetTradeTime)
                    {
                        sendTradeTimeRequestMessage(isReload);
                    }
                    this.nextRequestCommandCode = CommandCode.GETVERSION;
                }
                else if (commandCode == CommandCode.GETVERSION)
                {
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求版本号。。。");
                    if (this.receivedFlag_Version == false && nextRequestCommandCode == CommandCode.GETVERSION)
                    {
                        sendVersionInfo(isReload);
                    }
                    this.nextRequestCommandCode = CommandCode.GETEXCHANGE;
                }
                else if (commandCode == CommandCode.GETEXCHANGE)
                {
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求交易所。。。");
                    if (this.receivedFlag_Exchange == false && nextRequestCommandCode == CommandCode.GETEXCHANGE)
                    {
                        LoadJiaoYiSuoData(isReload);
                    }
                    this.nextRequestCommandCode = CommandCode.GETTCONTRACT;
                }
                else if (commandCode == CommandCode.GETTCONTRACT)
                {
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求合约。。。");
                    if (this.receivedFlag_Contract == false && nextRequestCommandCode == CommandCode.GETTCONTRACT)
                    {
                            // The "0" argument marks this as the first contract request, as the
                            // trailing comment states.
                            SendHeYueData(isReload, "0");//合约第一次请求
                    }
                    this.nextRequestCommandCode = CommandCode.GETSTRATEGY;
                }
                else if (commandCode == CommandCode.GETSTRATEGY)
                {
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求组合策略。。。");
                    if (this.receivedFlag_Strategy == false && nextRequestCommandCode == CommandCode.GETSTRATEGY)
                    {
                        sendStrategyInfoMessage(isReload);
                    }
                    this.nextRequestCommandCode = CommandCode.GETSTRATEGYDETAIL;
                }
                else if (commandCode == CommandCode.GETSTRATEGYDETAIL)
                {
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求策略明细。。。");
                    if (this.receivedFlag_StrategyDetail == false && nextRequestCommandCode == CommandCode.GETSTRATEGYDETAIL)
                    {
                        sendStrategyDetailInfoMessage(isReload);
                    }
                    // The strategy detail step hands on to the currency list. The plate and
                    // active-option lists are not steps of this chain.
                    this.nextRequestCommandCode = CommandCode.CURRENCYLIST;
                }
                else if (commandCode == CommandCode.CURRENCYLIST)
                {
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求币种。。。");
                    if (this.receivedFlag_Currency == false && nextRequestCommandCode == CommandCode.CURRENCYLIST)
                    {
                        sendCurrencyInfoListRequestMessage(isReload);
                    }
                    this.nextRequestCommandCode = CommandCode.ACCOUNTSEARCH;
                }
                else if (commandCode == CommandCode.ACCOUNTSEARCH)
                {
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求资金。。。");
                    if (this.receivedFlag_Account == false && nextRequestCommandCode == CommandCode.ACCOUNTSEARCH)
                    {
                        sendAccountInfoRequestMessage(isReload);
                    }
                    // Account data is followed by holdings detail, then stop-loss/take-profit
                    // settings, condition orders, fills and orders, each guarded the same way.
                    this.nextRequestCommandCode = CommandCode.OPENDETAIL;
                }
                else if (commandCode == CommandCode.OPENDETAIL)
                {
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求持仓明细。。。");
                    if (this.receivedFlag_Hold  == false && nextRequestCommandCode == CommandCode.OPENDETAIL)
                    {
                        sendChiCangListRequestMessage(isReload);
                    }
                    this.nextRequestCommandCode = CommandCode.GETYINGSUNLIST;
                }
                else if (commandCode == CommandCode.GETYINGSUNLIST)
                {
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求止损止盈设置。。。");
                    if (this.receivedFlag_YingSun == false && nextRequestCommandCode == CommandCode.GETYINGSUNLIST)
                    {
                        sendYingSunSetListRequestMessage(isReload);
                    }
                    this.nextRequestCommandCode = CommandCode.GetConditionList;
                }
                else if (commandCode == CommandCode.GetConditionList)
                {
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求条件单设置。。。");
                    if (this.receivedFlag_Condition == false && nextRequestCommandCode == CommandCode.GetConditionList)
                    {
                        sendConditionSetListRequestMessage(isReload);
                    }
                    this.nextRequestCommandCode = CommandCode.FILLEDSEARCH;
                }
                else if (commandCode == CommandCode.FILLEDSEARCH)
                {
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求成交明细。。。");
                    if (this.receivedFlag_Filled == false && nextRequestCommandCode == CommandCode.FILLEDSEARCH)
                    {
                        sendRestFilledListRequestMessage(isReload);
                    }
                    this.nextRequestCommandCode = CommandCode.ORDERSEARCH;
                }
                else if (commandCode == CommandCode.ORDERSEARCH)
                {
                    // ORDERSEARCH is the last step and sets no next code, so
                    // nextRequestCommandCode stays at ORDERSEARCH afterwards.
                    this.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始请求委托明细。。。");
                    if (this.receivedFlag_Order == false && nextRequestCommandCode == CommandCode.ORDERSEARCH)
                    {
                        sendRestOrderListRequestMessage(isReload);
                    }
                }
            }
            catch (Exception err)
            {
                // The full exception text is written to the exception log before the exit message
                // is shown with all three flags set.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
                do_loaddata_exception("数据请求异常！系统将自动退出，请重新登录系统！", true, true, true);
            }
        }

        /// <summary>
        /// 数据接收
        /// </summary>
        /// <param name="obj"></param>
        public void do_ReceiveLoadData(NetInfo obj)
        {
            // Errors raised by any data handler called below are caught here and end in the
            // load-error exit message from Constants.
            try
            {
                // Only a reply whose code matches the outstanding request resets the retry count
                // and marks the request answered. Replies for other codes are still dispatched
                // below but leave these two fields unchanged.
                if (this.requestCommandCode == obj.code)
                {
                    this.requestAgainTimes = 0;
                    this.requestReceivedFlag = true;
                }
                string code = obj.code;
                // Each branch sets its received flag before calling the handler. The flag is
                // therefore true even if the handler throws, and do_RequestLoadData will not send
                // that request again.
                if (code == CommandCode.LOGIN)
                {
                    this.receivedFlag_Login = true;
                    do_ReceiveLoginData(obj);
                }
                else if (code == CommandCode.GETVERSION)
                {
                    this.receivedFlag_Version = true;
                    do_ReceiveVersionData(obj);
                }
                else if (code == CommandCode.GETEXCHANGE)
                {
                    this.receivedFlag_Exchange = true;
                    do_ReceiveExchangeData(obj);
                }
                else if (code == CommandCode.GETTCONTRACT)
                {
                    this.receivedFlag_Contract = true;
                    do_ReceiveContractData(obj);
                }
                else if (code == CommandCode.GETSTRATEGY)
                {
                    this.receivedFlag_Strategy = true;
                    do_ReceiveStrategyData(obj);
                }
                else if (code == CommandCode.GETSTRATEGYDETAIL)
                {
                    this.receivedFlag_StrategyDetail = true;
                    do_ReceiveStrategyDetailData(obj);
                }
                else if (code == CommandCode.CURRENCYLIST)
                {
                    this.receivedFlag_Currency = true;
                    do_receiveCurrencyData(obj);
                }
                else if (code == CommandCode.GetPlateList)
                {
                    this.receivedFlag_Plate = true;
                    do_receivePlateData(obj);
                }
                else if (code == CommandCode.GetActiveOptionList)
                {
                    this.receivedFlag_ActiveOption = true;
                    do_receiveActiveOptionData(obj);
                }
                else if (code == CommandCode.GetTradeTime)
                {
                    this.receivedFlag_TradeTime = true;
                    do_receiveTradeTimeData(obj);
                }
                //下面是异步刷新数据请求：部分数据需要异步刷新
                //根据请求报文获取资金数据
                else if (code == CommandCode.ACCOUNTSEARCH)
                {
                    this.receivedFlag_Account = true;
                    updateAccountData(obj);
                }
                //2.根据请求报文获取持仓的数据
                else if (code == CommandCode.OPENDETAIL)
                {
                    this.receivedFlag_Hold = true;
                    updateChiCangAllData(obj);
                }
                //3.根据请求报文获取止损止盈列表数据
                else if (code == CommandCode.GETYINGSUNLIST)
                {
                    this.receivedFlag_YingSun = true;
                    updateYingSunListData(obj);
                }
                //4.根据条件单设置列表
                else if (code == CommandCode.GetConditionList)
                {
                    this.receivedFlag_Condition = true;
                    updateConditionListData(obj);
                }
                //5.获取成交明细
                else if (code == CommandCode.FILLEDSEARCH)
                {
                    this.receivedFlag_Filled = true;
                    LoadData_AddRestFilledData(obj); //实盘交易
                }
                //6.获取委托明细
                else if (code == CommandCode.ORDERSEARCH)
                {
                    this.receivedFlag_Order = true;
                    LoadData_AddRestOrderData(obj);
                }
            }
            catch (Exception err)
            {
                // Logs the failure, then shows the shared load-error message and exits as the
                // request path does.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
                do_loaddata_exception(Constants.LOAD_DATA_ERROR_MSG, true, true, true);
            }
        }



        /// <summary>
        /// 首次数据刷新 -- 重连后的请求及刷新
        /// </summary>
        /// <param name="obj"></param>
        public void do_OneReceiveData(NetInfo obj)
        {
            // Entry point for each message from the server. Account-state codes return early, load
            // replies are error-checked, and everything else is queued. Exceptions here are only
            // logged and do not end the session.
            try
            {
                // receiveNum numbers every received message in the receive log, whatever its code.
                receiveNum = receiveNum + 1;
                // Contract, strategy and strategy-detail messages are logged without their infoT
                // content; every other code logs the content as well.
                if (obj.code == CommandCode.GETTCONTRACT || obj.code == CommandCode.GETSTRATEGY || obj.code == CommandCode.GETSTRATEGYDETAIL)
                {
                    this.receivedLog.log(LogLevel.IMPORTANT, receiveNum + "  :" + obj.code + " ;systemCode=" + obj.systemCode + " ;localSystemCode=" + obj.localSystemCode + " ;errorCode=" + obj.errorCode);
                }
                else
                {
                    this.receivedLog.log(LogLevel.IMPORTANT, receiveNum + "  :" + obj.code + " ;systemCode=" + obj.systemCode + " ;localSystemCode=" + obj.localSystemCode + " ;errorCode=" + obj.errorCode + ";content=" + obj.infoT);
                }
                // A frozen-account notice runs on the UI thread. If the login window is open, the
                // notice goes to that window's text box through its callback. Otherwise a message
                // box is shown, and every local order still in the YIQINGQIU status is marked as a
                // failed instruction, with its color and response text changed to match.
                if (obj.code == CommandCode.FROZENUSER)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (login != null)
                        {
                            this.login.Dispatcher.Invoke(this.login.setreceivetextboxcallback, "您的账户已经被冻结，不能继续交易，请联系客服解冻！");
                        }
                        else
                        {
                            System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show("您的账户已经被冻结，不能继续交易，请联系客服解冻后重新登录系统！", "系统提示", System.Windows.Forms.MessageBoxButtons.OK);
                            if (weituoDataDicLocal.Count > 0)
                            {
                                foreach (var entry in weituoDataDicLocal)
                                {
                                    if (entry.Value.status == Constants.TRADE_STATUS_YIQINGQIU)
                                    {
                                        entry.Value.status = Constants.TRADE_STATUS_ZHILING_FAIL; //修改状态为指令执行失败
                                        entry.Value.cellFontColor = Utils.getStatusColor(entry.Value.status);
                                        entry.Value.responseInfo = CommonClassLib.ErrorCode.ERR_LOGIN_0004_MSG;
                                    }
                                }
                            }
                        }
                        // isUserFrozenFlag is set in both cases, whether or not the login window
                        // exists.
                        this.isUserFrozenFlag = true;
                    }));
                    // The account-state branches return here, so lastTime at the end of the method
                    // is not refreshed for these codes.
                    return;
                }
                else if (obj.code == CommandCode.UNFROZENUSER)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show("您的账户已经解冻，可以继续交易！", "系统提示", System.Windows.Forms.MessageBoxButtons.OK);
                        // The unfreeze notice clears isUserFrozenFlag only after the user
                        // dismisses the message box, because the box is modal inside the
                        // dispatcher call.
                        this.isUserFrozenFlag = false;
                    }));
                    return;
                }
                else if (obj.code == CommandCode.LOGINRID)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Stops the load chain before anything else, so do_RequestLoadData sends
                        // nothing more.
                        this.needLoadDataFlag = false;
                        // The logged-in-elsewhere window is created only while msgWin is null. If
                        // one already exists, a later notice of this kind shows nothing.
                        if (this.msgWin == null)
                        {
                            this.msgWin = new MsgWin("您的账户已经在其他地方登陆了，本系统将自动关闭！");
                            this.msgWin.Owner = this;
                            bool? d = this.msgWin.ShowDialog();
                            // Only a dialog result of true closes the login and load windows and
                            // then the main window. exitNoNoticeFlag is set before Close so that
                            // flag is already in place when the window closes.
                            if (d.HasValue && d == true)
                            {
                                if (this.login != null)
                                {
                                    this.login.Close();
                                    this.login = null;
                                }
                                if (this.loadDataWin != null)
                                {
                                    this.loadDataWin.Close();
                                    this.loadDataWin = null;
                                }
                                this.exitNoNoticeFlag = true;
                                this.Close();
                            }
                        }
                    }));
                    return;
                }
                else if (obj.code == CommandCode.LOGINMULTI)
                {

                    // Parses the list of other logged-in sessions. MultiLoginPrompt is true only
                    // when the list has at least one entry and errorMsg is "1"; a null list, an
                    // empty list or any other errorMsg sets it false.
                    List<LoginInfo> loginUsers = CommonFunction.CommonFunction.ObjectListFromString<LoginInfo>(LoginInfo.MyPropToString(), obj.infoT);
                    if (loginUsers != null && loginUsers.Count > 0 && obj.errorMsg == "1")
                    {
                        MultiLoginPrompt = true; //当请求别人上线后，发送2034请求进来就提示可以使用异地登录功能
                    }
                    else
                    {
                        MultiLoginPrompt = false;
                    }
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                    }));
                    return;
                }
                else if (obj.code == CommandCode.LOGIN)
                {
                    // Login replies go straight to do_ReceiveLoadData with no error-code check
                    // here.
                    do_ReceiveLoadData(obj);
                }
                else if (obj.code == CommandCode.GetLoginHistoryList)
                {
                    // The history list is rebuilt first. The same-IP login window is then shown on
                    // the UI thread, but only when this is not the first login.
                    addLoginHistoryList(obj);
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (this.isFirstLogin == false)
                        {
                            showMultiLoginMsgWin(LoginSameIpList, true);
                        }
                    }));
                }
                else if (obj.code == CommandCode.GETTCONTRACT)
                {
                    // An error code that Utils.isNull does not treat as null, and that differs
                    // from SUCCESS, ends the load with a contract-specific exit message. The
                    // return also skips do_ReceiveLoadData, so the contract received flag stays
                    // false.
                    if (!Utils.isNull(obj.errorCode) && obj.errorCode != ErrorCode.SUCCESS)
                    {
                        do_loaddata_exception("合约数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                        return;
                    }
                    do_ReceiveLoadData(obj);
                }
                else if (obj.code == CommandCode.GETEXCHANGE)
                {
                    // Exchange, strategy, strategy detail, version, currency, plate, active option
                    // and trade time replies follow the same pattern as the contract reply: reject
                    // on error, otherwise hand over to do_ReceiveLoadData.
                    if (!Utils.isNull(obj.errorCode) && obj.errorCode != ErrorCode.SUCCESS)
                    {
                        do_loaddata_exception("交易所数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                        return;
                    }
                    do_ReceiveLoadData(obj);
                }
                else if (obj.code == CommandCode.GETSTRATEGY)
                {
                    if (!Utils.isNull(obj.errorCode) && obj.errorCode != ErrorCode.SUCCESS)
                    {
                        do_loaddata_exception("策略数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                        return;
                    }
                    do_ReceiveLoadData(obj);
                }
                else if (obj.code == CommandCode.GETSTRATEGYDETAIL)
                {
                    if (!Utils.isNull(obj.errorCode) && obj.errorCode != ErrorCode.SUCCESS)
                    {
                        do_loaddata_exception("策略明细数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                        return;
                    }
                    do_ReceiveLoadData(obj);
                }
                else if (obj.code == CommandCode.GETVERSION)
                {

                    if (!Utils.isNull(obj.errorCode) && obj.errorCode != ErrorCode.SUCCESS)
                    {
                        do_loaddata_exception("版本数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                        return;
                    }
                    do_ReceiveLoadData(obj);
                }
                else if (obj.code == CommandCode.MODIFYPW || obj.code == CommandCode.SetVerifyQA)
                {
                    // Password-change and security-question replies go only to the password child
                    // window, and are dropped when that window is not open.
                    if (this.passWordchild != null)
                    {
                        this.passWordchild.do_ReceiveDate(obj);
                    }
                }
                else if (obj.code == CommandCode.CURRENCYLIST)
                {
                    if (!Utils.isNull(obj.errorCode) && obj.errorCode != ErrorCode.SUCCESS)
                    {
                        do_loaddata_exception("币种数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                        return;
                    }
                    do_ReceiveLoadData(obj);
                }
                else if (obj.code == CommandCode.GetPlateList)
                {
                    if (!Utils.isNull(obj.errorCode) && obj.errorCode != ErrorCode.SUCCESS)
                    {
                        do_loaddata_exception("板块数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                        return;
                    }
                    do_ReceiveLoadData(obj);
                }
                else if (obj.code == CommandCode.GetActiveOptionList)
                {
                    if (!Utils.isNull(obj.errorCode) && obj.errorCode != ErrorCode.SUCCESS)
                    {
                        do_loaddata_exception("活跃期权数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                        return;
                    }
                    do_ReceiveLoadData(obj);
                }
                else if (obj.code == CommandCode.GetTradeTime)
                {
                    if (!Utils.isNull(obj.errorCode) && obj.errorCode != ErrorCode.SUCCESS)
                    {
                        do_loaddata_exception("交易时间数据加载错误！系统将自动退出，请重新登录系统！", true, true, true);
                        return;
                    }
                    do_ReceiveLoadData(obj);
                }
                else
                {
                    // Every other code, such as live trade pushes, is appended to receiveDataQueue
                    // and the queue is processed at once on this same call.
                    this.receiveDataQueue.Enqueue(obj);
                    this.do_ReceiveDataQueue();
                }
                // lastTime records when the last message was fully handled. It is reached by the
                // load, history, password and queued paths, not by the early returns.
                this.lastTime = new TimeSpan(System.DateTime.Now.Ticks);
            }
            catch (ZDException err)
            {
                // ZDException and other exceptions are both only logged; no exit message is shown
                // on this path.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }

        }



        /// <summary>
        /// 把实体数据添加到历史登陆列表
        /// </summary>
        /// <param name="obj"></param>
        public void addLoginHistoryList(NetInfo obj)
        {
            // Each history reply replaces the previous same-IP list, because the static list is
            // cleared before parsing. If parsing throws, the list stays empty and the error is
            // only logged.
            try
            {
                MainWindow.LoginSameIpList.Clear();
                List<LoginHistoryIpInfo> LoginInfoList = CommonFunction.CommonFunction.ObjectListFromString<LoginHistoryIpInfo>(LoginHistoryIpInfo.MyPropToString(), obj.infoT);
                if (LoginInfoList != null && LoginInfoList.Count > 0)
                {
                    foreach (LoginHistoryIpInfo loginFs in LoginInfoList)
                    {
                        // Entries with LoginType "1" set the "last login" text, and with several
                        // such entries the last one in the list wins. All other entries count as
                        // same-IP logins.
                        if (loginFs.LoginType == "1")
                        {
                            MainWindow.LastLoginInfo = " 上次登录：" + loginFs.LoginDateTime + " " + loginFs.IpPort;
                        }
                        else
                        {
                            MainWindow.LoginSameIpList.Add(loginFs);
                        }
                    }
                }
                // The title is refreshed even for an empty list; updateLoginInfoTitle does nothing
                // while LastLoginInfo is empty.
                updateLoginInfoTitle();
            }
            catch (Exception err)
            {
                logException(err);
            }
        }


        /// <summary>
        /// 更新标题中的上次登录时间和Ip端口
        /// </summary>
        public void updateLoginInfoTitle()
        {
            // Only the title text is changed, on the UI thread through the Dispatcher, because
            // callers such as addLoginHistoryList may run off it.
            try
            {
                if (!string.IsNullOrEmpty(MainWindow.LastLoginInfo))
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // If the title already holds the marker, everything from the marker onward
                        // is replaced with the current LastLoginInfo. Otherwise the info is
                        // appended, so repeated updates do not stack several last-login entries.
                        int firstIndex = Title.IndexOf("上次登录：");
                        if (firstIndex > -1)
                        {
                            this.Title = this.Title.Substring(0, firstIndex) + MainWindow.LastLoginInfo;
                        }
                        else
                        {
                            this.Title += MainWindow.LastLoginInfo;
                        }
                    }));
                }
            }
            catch (Exception err)
            {
                logException(err);
            }
        }


        /// <summary>
        /// 交易时间
        /// </summary>
        /// <param name="obj"></param>
        private void do_receiveTradeTimeData(NetInfo obj)
        {
            // Fills the shared TradeDateTime from the reply and then advances the load chain to
            // the version step.
            try
            {
                TradeTimeInfo td = new TradeTimeInfo();
                try
                {
                    // A parse failure shows the exit message and logs the error, but the method
                    // carries on: td was already created, so the copy below and the version
                    // request still run.
                    td.MyReadString(obj.infoT);
                }
                catch (Exception err)
                {
                    do_loaddata_exception("网络不畅导致交易时间数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);
                    this.logException(err);
                }
                if (td != null)
                {
                    // Each of trade date, open time and close time is copied only when it is not
                    // null. An empty field keeps the value already held in TradeDateTime.
                    if (!Utils.isNull(td.tradeDate))
                    {
                        this.TradeDateTime.tradeDate = td.tradeDate;
                    }
                    if (!Utils.isNull(td.openTime))
                    {
                        this.TradeDateTime.openTime = td.openTime;
                    }
                    if (!Utils.isNull(td.closeTime))
                    {
                        this.TradeDateTime.closeTime = td.closeTime;
                    }
                }
                // The GETVERSION request is sent only if nextRequestCommandCode is still
                // GETVERSION, which the trade-time step set when it was requested.
                this.do_RequestLoadData(CommandCode.GETVERSION, false);
            }
            catch (Exception err)
            {
                do_loaddata_exception("交易时间数据处理异常！系统将自动退出，请重新登录系统！", true, true, true);
                this.logException(err);
            }
        }

        /// <summary>
        /// 板块
        /// </summary>
        /// <param name="obj"></param>
        private void do_receivePlateData(NetInfo obj)
        {
            // Plate data is loaded once per session. If plateList already holds entries, the reply
            // is ignored, and the active-option request at the end is skipped as well.
            try
            {
                if (plateList.Count > 0)
                {
                    return;//数据已经存在则不再继续进行
                }

                // tempPlateList stays null when parsing throws. The exit message is then shown,
                // the dictionary build is skipped, and only the option request still runs.
                List<PlateCommodityInfo> tempPlateList = null;
                try
                {
                    tempPlateList = CommonFunction.CommonFunction.ObjectListFromString<PlateCommodityInfo>(PlateCommodityInfo.MyPropToString(), obj.infoT);
                }
                catch (Exception err)
                {
                    do_loaddata_exception("网络不畅导致板块数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);
                    this.logException(err);
                }
                if (tempPlateList != null && tempPlateList.Count > 0)
                {
                    // plateDataDic is keyed by group name, or by plate name when the group is
                    // empty. Its inner key is the sub-plate name, or "NOSUB" when there is none.
                    // The nested dictionaries are built on the UI thread, together with the menu
                    // that is generated from them.
                    plateList.AddRange(tempPlateList);
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        for (int k = 0; k < tempPlateList.Count; k++)
                        {
                            //无分组名称的板块放在NOSUB里面，有分组名称的按分组和子板块两级存放
                            if (Utils.isNull(tempPlateList[k].FPlateGroupName))
                            {
                                string mainKey = tempPlateList[k].FPlateName;
                                if (!plateDataDic.ContainsKey(mainKey))
                                {
                                    //使用字典里面的字典来表示两个层级的板块归属
                                    Dictionary<string, List<PlateCommodityInfo>> subPlateDic = new Dictionary<string, List<PlateCommodityInfo>>();
                                    List<PlateCommodityInfo> subPlateList = new List<PlateCommodityInfo>();
                                    subPlateList.Add(tempPlateList[k]);
                                    subPlateDic.Add("NOSUB", subPlateList);
                                    plateDataDic.Add(mainKey, subPlateDic);
                                }
                                else
                                {
                                    //判断下是否已经存在了NOSUB的字典集合
                                    Dictionary<string, List<PlateCommodityInfo>> subPlateDic = plateDataDic[mainKey];
                                    string subPlateKey = "NOSUB";
                                    List<PlateCommodityInfo> subPlateList = null;
                                    if (subPlateDic.ContainsKey(subPlateKey))
                                    {
                                        subPlateList = subPlateDic[subPlateKey];
                                        if (!subPlateList.Contains(tempPlateList[k]))
                                        {
                                            subPlateList.Add(tempPlateList[k]);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                string mainKey = tempPlateList[k].FPlateGroupName;
                                if (!plateDataDic.ContainsKey(mainKey))
                                {
                                    Dictionary<string, List<PlateCommodityInfo>> subPlateDic = new Dictionary<string, List<PlateCommodityInfo>>();

                                    //子板块名称为空时做为NOSUB板块进行处理
                                    string subPlateKey = Utils.nvl(tempPlateList[k].FPlateName).Trim();
                                    if (string.IsNullOrEmpty(subPlateKey))
                                    {
                                        subPlateKey = "NOSUB";
                                    }

                                    List<PlateCommodityInfo> subPlateList = new List<PlateCommodityInfo>();
                                    subPlateList.Add(tempPlateList[k]);
                                    subPlateDic.Add(subPlateKey, subPlateList);
                                    plateDataDic.Add(mainKey, subPlateDic);
                                    if (subPlateKey != "NOSUB")
                                    {
                                        foreach (MenuItem mItem in this.MenuItem_Market.Items)
                                        {
                                            if (mItem.Header.ToString() == mainKey)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // For a group already present, entries are appended to an
                                    // existing sub-plate list without any duplicate check, unlike
                                    // the ungrouped branch above. An unseen sub-plate name gets a
                                    // new list.
                                    Dictionary<string, List<PlateCommodityInfo>> subPlateDic = plateDataDic[mainKey];
                                    string subPlateKey = Utils.nvl(tempPlateList[k].FPlateName).Trim();
                                    if (string.IsNullOrEmpty(subPlateKey))
                                    {
                                        subPlateKey = "NOSUB";
                                    }

                                    List<PlateCommodityInfo> subPlateList = null;
                                    if (subPlateDic.ContainsKey(subPlateKey))
                                    {
                                        subPlateList = subPlateDic[subPlateKey];
                                        subPlateList.Add(tempPlateList[k]);
                                    }
                                    else
                                    {
                                        subPlateList = new List<PlateCommodityInfo>();
                                        subPlateList.Add(tempPlateList[k]);
                                        subPlateDic.Add(subPlateKey, subPlateList);

                                        if (subPlateKey != "NOSUB")
                                        {
                                            foreach (MenuItem mItem in this.MenuItem_Market.Items)
                                            {
                                                if (mItem.Header.ToString() == mainKey)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The market menu is rebuilt once, after every entry in this reply has
                        // been placed in plateDataDic.
                        generateMainMarketMenu();
                    }));
                }
                //请求期权数据
                sendActiveOptionListRequestMessage(true);
            }
            catch (Exception err)
            {
                this.logException(err);
            }
        }

        /// <summary>
        /// Sizes every cell of the main market menu to a single common width, taken from the widest
        /// label, and sizes the host and menu to the resulting grid of colNumMain by rowNumMain
        /// cells.
        /// </summary>
        private void adjustMainMenuSize()
        {
            try
            {
                // The width starts at 60, so labels narrower than 60 never shrink the cells.
                // UpdateLayout runs first so that each label's ActualWidth reflects its current
                // content.
                double menuWidth = 60; //按最长的品种名称动态调整主菜单的宽度并应用到所有主菜单中
                double menuHeightCalc = menuHeight;
                mainMarketMenu.UpdateLayout();
                foreach (var dockPanel in mainMarketMenu.Children)
                {
                    if (dockPanel is DockPanel)
                    {
                        foreach (var label in ((DockPanel)dockPanel).Children)
                        {
                            if (label is Label)
                            {
                                // Labels whose content is "4" are excluded from the widest-label
                                // search.
                                if (((Label)label).Content.ToString() != "4")
                                {
                                    if (((Label)label).ActualWidth > menuWidth)
                                    {
                                        menuWidth = ((Label)label).ActualWidth;
                                    }
                                }
                            }
                        }
                    }
                }

                // The cell width adds menuHeight to the widest label width. For example, a widest
                // label of 80 with menuHeight 30 gives a cell width of 110.
                double menuWidthCalc = menuWidth + menuHeightCalc;//最终宽度计算
                double menuHeightFinalCalc = menuHeight + 0;//最终高度计算

                // Continuing the example with colNumMain 4 and rowNumMain 5, both the host and the
                // menu become 440 wide and 150 high.
                mainMarketMenuHost.Width = (menuWidthCalc + 0) * colNumMain;
                mainMarketMenuHost.Height = (menuHeightFinalCalc + 0) * rowNumMain;
                mainMarketMenu.Width = (menuWidthCalc + 0) * colNumMain;
                mainMarketMenu.Height = (menuHeightFinalCalc + 0) * rowNumMain;
                foreach (var dockPanel in mainMarketMenu.Children)
                {
                    if (dockPanel is DockPanel)
                    {
                        ((DockPanel)dockPanel).Width = menuWidthCalc + 0;
                        foreach (var label in ((DockPanel)dockPanel).Children)
                        {
                            if (label is Label)
                            {
                                // A panel holding only one child gives its label the full cell
                                // width. In panels with more children, untagged labels get the
                                // widest-label width, which leaves menuHeight of room for the
                                // other children, and tagged labels keep their own width.
                                if (((DockPanel)dockPanel).Children.Count == 1)
                                {
                                    ((Label)label).Width = menuWidthCalc;
                                }
                                else if (((Label)label).Tag == null)
                                {
                                    ((Label)label).Width = menuWidth;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Layout errors are only logged, and the menu keeps whatever sizes were already
                // applied.
                this.logException(err);
            }
        }
        #endregion
    }//end class
}//end namespace
