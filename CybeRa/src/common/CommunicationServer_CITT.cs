/*
 * Bridges the CTP trading API to the main window for domestic futures. start registers the API
 * event handlers and connects; the front-connected event triggers login, and a successful login
 * queries settlement text, funds and positions. Outgoing orders and cancels are built from
 * WeiTuoInfo into CTP input fields. Incoming order, trade and rejection events are rewritten as
 * the program's response strings inside NetInfo and routed by dealTradeData to the main window,
 * while bound list updates go through the main window's Dispatcher. While isLoadDataFlag is set,
 * handlers queue themselves as closures, and beginDealTradeData must be called after the contract
 * list is loaded to replay them in arrival order.
 */
namespace CybeRa.common
{
    using CalmBeltFund.Trading.CTP;
    using CommonClassLib;
    using CTPInvoke;
    using CybeRa.bean;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;

    /// <summary>
    /// 内盘(国内期货)交易连接：LoginInner登录时创建，经CTP交易接口(tradeInnerObj)连接前置、登录、
    /// 下单、撤单、查询持仓和资金。交易接口的报单、成交、错误回报转为NetInfo交给主窗口的内盘处理
    /// (generateOrderDataInner、generateFilledDataInner、updateCancelDataInner、do_ErrorDataInner)，
    /// 持仓和资金写入主窗口的内盘持仓列表和内盘资金列表，结算单内容保存在settleInfoList。
    /// 主窗口加载数据期间(isLoadDataFlag)收到的回报和持仓先缓存，beginDealTradeData时(合约列表已加载)再转换处理。
    /// </summary>
    public class CommunicationServer_CITT : CommunicationServer
    {
        //连接前置机的等待次数，每次500毫秒
        private const int CONNECT_WAIT_TIMES = 30;

        /// <summary>
        /// Must be assigned before start. The login, order, position and fund handlers dereference
        /// it directly, while writeLog and logException tolerate null.
        /// </summary>
        public MainWindow mainWin;

        /// <summary>
        /// Login window for this session. It may be null, and each use is guarded.
        /// </summary>
        public LoginInner loginInner;

        /// <summary>
        /// Passed as the single front address in connectCTP. The constructor does not set it, so it
        /// has to be assigned before start.
        /// </summary>
        public string frontServer = "";

        public string userId = "";

        public string pwd = "";

        //经纪公司代码(内盘服务器配置的Port项)
        public string brokerId = "";

        public bool needChangeCodeFlag = false;

        /// <summary>
        /// Created by start, disposed by shutdown and set to null by Dispose. requestData,
        /// PlaceOrder and CancelOrder check it for null before use.
        /// </summary>
        public CTPTrader tradeInnerObj = null;

        /// <summary>
        /// Stays at FAIL until the front connects; it is set to OK both on connection and on a
        /// successful login.
        /// </summary>
        public string connection_status = Constants.TRADE_NETSTATUS_FAIL;

        /// <summary>
        /// 内盘登录启动时，登录后到beginDealTradeData之前为true：回报和持仓先缓存，不交给主窗口
        /// </summary>
        public bool isLoadDataFlag = false;

        /// <summary>
        /// 为true时，收到的持仓替换主窗口内盘持仓列表中的同一持仓
        /// </summary>
        public bool isFreshHoldFlag = false;

        /// <summary>
        /// 最近一次查询得到的持仓
        /// </summary>
        public List<HoldInfoInner> holdList = new List<HoldInfoInner>();

        /// <summary>
        /// 结算单内容，SettleMsgInner显示
        /// </summary>
        public List<string> settleInfoList = new List<string>();

        //加载数据期间缓存的回报和持仓
        private List<Action> waitDealDataList = new List<Action>();

        /// <summary>
        /// Reset on each successful login and set by the first fund response, so
        /// do_loadDataComplete runs once per login.
        /// </summary>
        private bool loginDataLoaded = false;

        /// <summary>
        /// Separates a deliberate shutdown from a dropped connection. It stops the wait thread and
        /// suppresses the failure message on disconnect.
        /// </summary>
        private bool isShutdown = false;

        /// <summary>
        /// Only stores credentials. The caller still sets frontServer, mainWin and loginInner, then
        /// calls start.
        /// </summary>
        public CommunicationServer_CITT(string userId, string pwd, string brokerId, bool needChangeCodeFlag)
        {
            this.userId = userId;
            this.pwd = pwd;
            this.brokerId = brokerId;
            this.needChangeCodeFlag = needChangeCodeFlag;
        }

        #region 连接、登录
        /// <summary>
        /// 创建交易接口，注册回报事件后连接前置机
        /// </summary>
        public void start()
        {
            try
            {
                // Cleared so that a connection shut down earlier can be started again with a new
                // trader object.
                isShutdown = false;
                tradeInnerObj = new CTPTrader();
                // Allows the front-connected handler to log in automatically.
                tradeInnerObj.canLogin = true;
                // Handlers are attached before connectCTP, so a connection event raised
                // immediately cannot be missed.
                tradeInnerObj.FrontConnectedResponse += trade_FrontConnectedResponse;
                tradeInnerObj.FrontDisconnectedResponse += trade_FrontDisconnectedResponse;
                tradeInnerObj.ErrorResponse += trade_ErrorResponse;
                tradeInnerObj.UserLoginResponse += trade_UserLoginResponse;
                tradeInnerObj.OrderReturn += trade_OrderReturn;
                tradeInnerObj.TradeReturn += trade_TradeReturn;
                tradeInnerObj.OrderInsertResponse += trade_OrderInsertResponse;
                tradeInnerObj.InvestorPositionResponse += trade_InvestorPositionResponse;
                tradeInnerObj.TradingAccountResponse += trade_TradingAccountResponse;
                tradeInnerObj.SettlementInfoResponse += trade_SettlementInfoResponse;
                connectCTP();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 连接前置机，在后台等待连接结果；超时未连上时按连接失败处理
        /// </summary>
        public void connectCTP()
        {
            try
            {
                // Reset before connecting, so a status left over from an earlier session does not
                // read as connected.
                connection_status = Constants.TRADE_NETSTATUS_FAIL;
                tradeInnerObj.Connect(new string[] { frontServer }, brokerId, userId, pwd, tradeInnerObj.canLogin);
                // Polls up to 30 times at 500 ms, about 15 seconds. It leaves early once shut
                // down, once the trader is gone or once IsConnect is true; otherwise it reports a
                // connection failure. As a background thread, it does not keep the process alive.
                Thread thread = new Thread(() =>
                {
                    for (int i = 0; i < CONNECT_WAIT_TIMES; i++)
                    {
                        if (isShutdown || tradeInnerObj == null || tradeInnerObj.IsConnect)
                        {
                            return;
                        }
                        Thread.Sleep(500);
                    }
                    do_connect_fail();
                });
                thread.IsBackground = true;
                thread.Start();
            }
            catch (Exception ex)
            {
                logException(ex);
                // A Connect that throws is reported to the user the same way as a timeout.
                do_connect_fail();
            }
        }

        /// <summary>
        /// 用当前的用户名和密码登录
        /// </summary>
        public void do_login()
        {
            try
            {
                tradeInnerObj.UserLogin(brokerId, userId, pwd);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 连接失败或断开：提示登录窗口
        /// </summary>
        public void do_connect_fail()
        {
            try
            {
                // The static flag is shared with the main window, so clearing it marks inner
                // trading as unavailable for the whole program.
                connection_status = Constants.TRADE_NETSTATUS_FAIL;
                MainWindow.isInnerTradeConnectedFlag = false;
                showLoginErrorMsg("与内盘交易服务器连接失败，请确认网络正常后重新登录！");
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void shutdown()
        {
            try
            {
                // Set first, so a disconnect event raised while the trader is disposed shows no
                // failure message and the wait thread exits.
                isShutdown = true;
                connection_status = Constants.TRADE_NETSTATUS_FAIL;
                MainWindow.isInnerTradeConnectedFlag = false;
                if (tradeInnerObj != null)
                {
                    tradeInnerObj.Dispose();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void Dispose()
        {
            shutdown();
            // After this, requestData, PlaceOrder and CancelOrder see null and do nothing.
            tradeInnerObj = null;
        }

        private void trade_FrontConnectedResponse(object sender, CTPEventArgs e)
        {
            connection_status = Constants.TRADE_NETSTATUS_OK;
            // A rejected login clears canLogin, so later reconnects of the front do not log in
            // again until start creates a new trader.
            if (tradeInnerObj.canLogin)
            {
                do_login();
            }
        }

        private void trade_FrontDisconnectedResponse(object sender, CTPEventArgs e)
        {
            // A disconnect after shutdown is expected and is not reported.
            if (!isShutdown)
            {
                do_connect_fail();
            }
        }

        private void trade_ErrorResponse(object sender, CTPEventArgs e)
        {
            if (e != null && e.ResponseInfo != null)
            {
                // API errors are only logged; no order or window state changes here.
                writeLog(LogLevel.SYSTEMERROR, "内盘交易错误：" + e.ResponseInfo.ErrorID + " " + e.ResponseInfo.Message);
            }
        }

        /// <summary>
        /// 登录应答：成功后保存登录用户，查询结算单、资金和持仓；主窗口加载完数据后再处理回报
        /// </summary>
        private void trade_UserLoginResponse(object sender, CTPEventArgs<CThostFtdcRspUserLoginField> e)
        {
            try
            {
                // Only a nonzero ErrorID counts as failure; a missing ResponseInfo is treated as
                // success.
                if (e.ResponseInfo != null && e.ResponseInfo.ErrorID != 0)
                {
                    tradeInnerObj.canLogin = false;
                    MainWindow.isInnerTradeConnectedFlag = false;
                    showLoginErrorMsg("登录失败：" + e.ResponseInfo.Message);
                    return;
                }
                connection_status = Constants.TRADE_NETSTATUS_OK;
                mainWin.currentUserInner = userId;
                mainWin.currentUserInnerTmp = userId;
                mainWin.currentUserInnerPwd = pwd;
                mainWin.currentUserInnerBrokerId = brokerId;
                MainWindow.isInnerTradeConnectedFlag = true;
                MainWindow.isInnerTradeDisconnectedFlag = false;
                //只有内盘登录启动时(主窗口的loginInner尚未关闭)主窗口才在加载数据(加载完调用beginDealTradeData)；从菜单登录或重新登录时回报直接处理
                isLoadDataFlag = MainWindow.InnerLoginFlag && mainWin.loginInner != null;
                // Cleared so the first fund response of this login completes the login window.
                loginDataLoaded = false;
                if (loginInner != null)
                {
                    loginInner.Dispatcher.Invoke(new Action(() =>
                    {
                        loginInner.showSuccessMsg("登录成功，加载数据...");
                        loginInner.do_LoginSuccess();
                    }));
                }
                // Emptied before the new query, because trade_SettlementInfoResponse appends each
                // content chunk and would otherwise add to an earlier login's text.
                settleInfoList.Clear();
                tradeInnerObj.QrySettlementInfo();
                tradeInnerObj.SettlementInfoConfirm();
                // The fund response triggered here is what finally completes the login window's
                // loading step.
                requestData(CommandCode.ACCOUNTSEARCH, "");
                requestData(CommandCode.OPENSEARCH, "");
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        #region 下单、撤单、查询
        /// <summary>
        /// 下单：按主窗口生成的内盘下单信息向交易接口报单
        /// </summary>
        public void PlaceOrder(WeiTuoInfo weituo)
        {
            NetInfo info = null;
            try
            {
                // Built before the login check, so a not-logged-in rejection still carries this
                // order's local number to the error handler.
                info = mainWin.generateOrderInfoByWeituoInfoInner(weituo);
                if (tradeInnerObj == null || !tradeInnerObj.IsLogin)
                {
                    info.errorCode = ErrorCode.ERR_ORDER_0000;
                    mainWin.do_ErrorDataInner(info);
                    return;
                }
                OrderInfo order = new OrderInfo();
                // The order fields are read back from the text the main window produced, not from
                // weituo directly.
                order.MyReadString(info.infoT);

                CThostFtdcInputOrderField field = new CThostFtdcInputOrderField();
                field.BrokerID = brokerId;
                field.InvestorID = userId;
                field.UserID = userId;
                field.ExchangeID = order.exchangeCode;
                field.InstrumentID = Utils.changeInnerContractNoFromZdToUp(order.code, order.exchangeCode);
                // The local number becomes OrderRef. Order and trade returns echo it, and
                // createNetInfo uses it as both local and system code to match returns to this
                // order.
                field.OrderRef = info.localSystemCode;
                // Program side "1" maps to CTP direction '0'; every other value maps to '1'. The
                // order and trade returns reverse this mapping.
                field.Direction = order.buySale == "1" ? '0' : '1';
                field.CombOffsetFlag = getOffsetFlag(order.addReduce).ToString();
                field.CombHedgeFlag = "1";
                field.VolumeTotalOriginal = Utils.PaseInt(order.orderNumber);
                if (order.priceType == "2")
                {
                    //市价：任意价，立即成交剩余撤销
                    field.OrderPriceType = '1';
                    field.LimitPrice = 0;
                    field.TimeCondition = '1';
                }
                else
                {
                    field.OrderPriceType = '2';
                    field.LimitPrice = (double)Utils.PaseDecimal(order.orderPrice);
                    // validDate "4" maps to the same '1' used for market orders, and every other
                    // value maps to '3'. In trade_OrderReturn, '1' comes back as validDate "3" and
                    // anything else as "1".
                    field.TimeCondition = order.validDate == "4" ? '1' : '3';
                }
                tradeInnerObj.OrderInsert(field);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 撤单
        /// </summary>
        public void CancelOrder(WeiTuoInfo weituo)
        {
            try
            {
                // Unlike PlaceOrder, a cancel while not logged in returns silently and reports no
                // error.
                if (tradeInnerObj == null || !tradeInnerObj.IsLogin)
                {
                    return;
                }
                CThostFtdcInputOrderActionField field = new CThostFtdcInputOrderActionField();
                field.BrokerID = brokerId;
                field.InvestorID = userId;
                field.ExchangeID = weituo.jiaoyisuo_code;
                field.InstrumentID = Utils.changeInnerContractNoFromZdToUp(weituo.code, weituo.jiaoyisuo_code);
                // The cancel identifies the order by the OrderRef it was sent with, plus the
                // exchange order number, which becomes empty if not yet assigned.
                field.OrderRef = weituo.localNo;
                field.OrderSysID = Utils.nvl(weituo.orderNo);
                field.ActionFlag = '0';
                tradeInnerObj.OrderAction(field);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 查询：ACCOUNTSEARCH资金，OPENSEARCH持仓
        /// </summary>
        public void requestData(string code, string infoT)
        {
            try
            {
                if (tradeInnerObj == null)
                {
                    return;
                }
                // infoT is not read; any code other than these two does nothing.
                if (code == CommandCode.ACCOUNTSEARCH)
                {
                    tradeInnerObj.QryTradingAccount();
                }
                else if (code == CommandCode.OPENSEARCH)
                {
                    tradeInnerObj.QryInvestorPosition();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 主窗口加载完数据后，处理加载期间缓存的回报
        /// </summary>
        public void beginDealTradeData()
        {
            try
            {
                List<Action> list;
                // Clearing the flag and taking the snapshot under the same lock as waitDealData
                // means every handler either is queued before the snapshot or sees the flag false
                // and runs directly, so none is lost or run twice.
                lock (waitDealDataList)
                {
                    isLoadDataFlag = false;
                    list = new List<Action>(waitDealDataList);
                    waitDealDataList.Clear();
                }
                foreach (Action deal in list)
                {
                    // Runs outside the lock in arrival order. Each closure calls its handler
                    // again, which now finds the flag cleared and processes the event.
                    deal();
                }
                // Refreshes funds after the replay, so the fund list reflects any fills processed
                // just above.
                requestData(CommandCode.ACCOUNTSEARCH, "");
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 有结算单内容时显示内盘结算信息窗口
        /// </summary>
        public void showSettleMsgWin()
        {
            try
            {
                // Nothing is shown when no settlement content arrived.
                if (settleInfoList.Count == 0)
                {
                    return;
                }
                SettleMsgInner win = new SettleMsgInner();
                win.Owner = mainWin;
                win.Show();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        #region 回报
        //开平代码(1开仓 2平仓 3平今 4平昨)转为交易接口的开平标志
        private char getOffsetFlag(string addReduce)
        {
            // null becomes empty and so maps to open. For example, "2" gives '1', and an unknown
            // code such as "9" gives '0'.
            switch (Utils.nvl(addReduce))
            {
                case "2": return '1';
                case "3": return '3';
                case "4": return '4';
                default: return '0';
            }
        }

        //交易接口的开平标志转为开平代码
        private string getAddReduce(char offsetFlag)
        {
            // Inverse of getOffsetFlag: '1' gives "2", and any flag other than '1', '3' or '4'
            // gives "1".
            switch (offsetFlag)
            {
                case '1': return "2";
                case '3': return "3";
                case '4': return "4";
                default: return "1";
            }
        }

        //加载数据期间缓存，合约列表加载后(beginDealTradeData)再处理，合约代码才能转换
        private bool waitDealData(Action deal)
        {
            // Returns true when the event was queued; the caller must then return without
            // processing it.
            lock (waitDealDataList)
            {
                if (isLoadDataFlag)
                {
                    waitDealDataList.Add(deal);
                }
                return isLoadDataFlag;
            }
        }

        private void dealTradeData(NetInfo info)
        {
            // An error code takes precedence over the command code, so a rejected ORDER goes to
            // the error handler. Codes other than the three listed are dropped.
            if (!Utils.isNull(info.errorCode))
            {
                mainWin.do_ErrorDataInner(info);
            }
            else if (info.code == CommandCode.ORDER)
            {
                mainWin.generateOrderDataInner(info);
            }
            else if (info.code == CommandCode.FILLEDCAST)
            {
                mainWin.generateFilledDataInner(info);
            }
            else if (info.code == CommandCode.CANCEL)
            {
                mainWin.updateCancelDataInner(info);
            }
        }

        private NetInfo createNetInfo(string code, string localNo, string exchangeCode)
        {
            NetInfo info = new NetInfo();
            info.code = code;
            // The account field carries the broker code, and both local and system codes carry
            // OrderRef.
            info.accountNo = brokerId;
            info.localSystemCode = localNo;
            info.systemCode = localNo;
            info.exchangeCode = exchangeCode;
            return info;
        }

        //交易接口的合约代码转为系统的合约代码
        private string getZdCode(string instrumentID, string exchangeID)
        {
            // Reverse lookup: finds the contract on the same exchange whose converted code equals
            // the CTP instrument, scanning the list on every event. An unknown instrument falls
            // back to the raw CTP ID.
            HeYueInfo heyue = mainWin.heyueList.FirstOrDefault(p => p.jiaoyisuo_code == exchangeID && Utils.changeInnerContractNoFromZdToUp(p.code, p.jiaoyisuo_code) == instrumentID);
            return heyue == null ? instrumentID : heyue.code;
        }

        /// <summary>
        /// 报单回报：已撤单的交给撤单处理，其它交给委托处理
        /// (orderState：a已报入 1已接受 0已撤单 2错误)
        /// </summary>
        private void trade_OrderReturn(object sender, CTPEventArgs<CThostFtdcOrderField> e)
        {
            try
            {
                // The closure captures sender and e, so the replay rebuilds the same event later.
                if (waitDealData(() => trade_OrderReturn(sender, e)))
                {
                    return;
                }
                CThostFtdcOrderField order = e.Value;
                string code = getZdCode(order.InstrumentID, order.ExchangeID);
                string buySale = order.Direction == '0' ? "1" : "2";
                // OrderStatus '5' is routed as a cancel; every other status becomes an order
                // response.
                if (order.OrderStatus == '5')
                {
                    CancelResponseInfo cancel = new CancelResponseInfo();
                    cancel.userId = userId;
                    cancel.accountNo = brokerId;
                    cancel.systemNo = order.OrderRef;
                    cancel.orderNo = order.OrderSysID;
                    cancel.exchangeCode = order.ExchangeID;
                    cancel.code = code;
                    cancel.buySale = buySale;
                    cancel.orderNumber = order.VolumeTotalOriginal.ToString();
                    cancel.orderPrice = order.LimitPrice.ToString();
                    cancel.filledNumber = order.VolumeTraded.ToString();
                    // The unfilled remainder is reported as cancelled. For example, 10 ordered
                    // with 3 traded gives 7.
                    cancel.cancelNumber = (order.VolumeTotalOriginal - order.VolumeTraded).ToString();
                    // The cancel date and time are taken from the order's insert date and time.
                    cancel.cancelDate = order.InsertDate;
                    cancel.cancelTime = order.InsertTime;
                    cancel.FIsRiskOrder = "C";
                    NetInfo cancelInfo = createNetInfo(CommandCode.CANCEL, order.OrderRef, order.ExchangeID);
                    cancelInfo.infoT = cancel.MyToString();
                    dealTradeData(cancelInfo);
                    return;
                }
                OrderResponseInfo response = new OrderResponseInfo();
                response.userId = userId;
                response.accountNo = brokerId;
                response.code = code;
                response.exchangeCode = order.ExchangeID;
                response.buySale = buySale;
                response.localNo = order.OrderRef;
                response.systemNo = order.OrderRef;
                // The exchange order number is trimmed, and an empty result drives the state
                // choice below.
                response.orderNo = Utils.nvl(order.OrderSysID).Trim();
                response.origOrderNo = response.orderNo;
                response.orderNumber = order.VolumeTotalOriginal.ToString();
                response.orderPrice = order.LimitPrice.ToString();
                response.filledNumber = order.VolumeTraded.ToString();
                response.orderDate = order.InsertDate;
                response.orderTime = order.InsertTime;
                // Inverse of PlaceOrder: CTP price type '1' becomes "2", and every other type
                // becomes "1".
                response.priceType = order.OrderPriceType == '1' ? "2" : "1";
                // Only the first offset character is used, and an empty flag maps to "1".
                response.addReduce = getAddReduce(Utils.nvl(order.CombOffsetFlag).FirstOrDefault());
                response.validDate = order.TimeCondition == '1' ? "3" : "1";
                response.FIsRiskOrder = "C";
                // A rejected submission gets state "2" and an error code, so dealTradeData sends
                // it to the error handler rather than the order handler.
                if (order.OrderSubmitStatus == '4')
                {
                    response.orderState = "2";
                    response.errorCode = ErrorCode.ERR_ORDER_0000;
                }
                else if (!Utils.isNull(order.OrderSysID))
                {
                    response.orderState = "a";
                }
                else
                {
                    response.orderState = "1";
                }
                NetInfo info = createNetInfo(CommandCode.ORDER, order.OrderRef, order.ExchangeID);
                info.infoT = response.MyToString();
                dealTradeData(info);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 成交回报
        /// </summary>
        private void trade_TradeReturn(object sender, CTPEventArgs<CThostFtdcTradeField> e)
        {
            try
            {
                if (waitDealData(() => trade_TradeReturn(sender, e)))
                {
                    return;
                }
                CThostFtdcTradeField trade = e.Value;
                FilledResponseInfo filled = new FilledResponseInfo();
                filled.userId = userId;
                filled.accountNo = brokerId;
                filled.filledNo = Utils.nvl(trade.TradeID).Trim();
                filled.orderNo = Utils.nvl(trade.OrderSysID).Trim();
                filled.systemNo = trade.OrderRef;
                filled.localNo = trade.OrderRef;
                filled.exchangeCode = trade.ExchangeID;
                filled.code = getZdCode(trade.InstrumentID, trade.ExchangeID);
                filled.buySale = trade.Direction == '0' ? "1" : "2";
                filled.filledNumber = trade.Volume.ToString();
                filled.filledPrice = trade.Price.ToString();
                filled.filledDate = trade.TradeDate;
                filled.filledTime = trade.TradeTime;
                // The trade's single offset flag goes through the same mapping as order returns.
                filled.addReduce = getAddReduce(trade.OffsetFlag);
                NetInfo info = createNetInfo(CommandCode.FILLEDCAST, trade.OrderRef, trade.ExchangeID);
                info.infoT = filled.MyToString();
                dealTradeData(info);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 报单被拒绝
        /// </summary>
        private void trade_OrderInsertResponse(object sender, CTPEventArgs<CThostFtdcInputOrderField> e)
        {
            try
            {
                // Successful insert responses return before waitDealData is reached, so only
                // rejections are ever queued.
                if (e.ResponseInfo == null || e.ResponseInfo.ErrorID == 0 || waitDealData(() => trade_OrderInsertResponse(sender, e)))
                {
                    return;
                }
                NetInfo info = createNetInfo(CommandCode.ORDER, e.Value.OrderRef, e.Value.ExchangeID);
                info.errorCode = ErrorCode.ERR_ORDER_0000;
                info.errorMsg = e.ResponseInfo.Message;
                dealTradeData(info);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 持仓：转为内盘持仓，替换主窗口内盘持仓列表中的同一持仓
        /// </summary>
        private void trade_InvestorPositionResponse(object sender, CTPEventArgs<CThostFtdcInvestorPositionField> e)
        {
            try
            {
                if (waitDealData(() => trade_InvestorPositionResponse(sender, e)))
                {
                    return;
                }
                CThostFtdcInvestorPositionField position = e.Value;
                // A record without an instrument still carries IsLast, for example when the
                // account has no positions, so the refresh can end.
                if (Utils.isNull(position.InstrumentID))
                {
                    endFreshHold(e.IsLast);
                    return;
                }
                HoldInfoInner hold = new HoldInfoInner();
                // Unlike getZdCode, this lookup ignores the exchange and takes the first contract
                // whose converted code matches.
                HeYueInfo heyue = mainWin.heyueList.FirstOrDefault(p => Utils.changeInnerContractNoFromZdToUp(p.code, p.jiaoyisuo_code) == position.InstrumentID);
                hold.code = heyue == null ? position.InstrumentID : heyue.code;
                if (heyue != null)
                {
                    hold.name = heyue.name;
                    hold.jiaoyisuo_code = heyue.jiaoyisuo_code;
                    hold.currencyNo = heyue.currencyNo;
                    hold.currencyName = heyue.currencyName;
                    hold.codeType = heyue.productType;
                }
                hold.brokerID = brokerId;
                hold.userID = userId;
                hold.accountNo = userId;
                // PosiDirection '3' becomes sell, and anything else becomes buy. PositionDate '2'
                // becomes yesterday's position, and anything else becomes today's.
                hold.buySale = position.PosiDirection == '3' ? Constants.HOLD_DIRECTORY_SALE : Constants.HOLD_DIRECTORY_BUY;
                hold.holdType = position.PositionDate == '2' ? Constants.TRADE_CHICANG_TYPE_YESTODAY : Constants.TRADE_CHICANG_TYPE_TODAY;
                hold.yestodayHoldNum = position.YdPosition;
                hold.holdNum = position.Position;
                hold.todayHoldNum = position.TodayPosition;
                hold.openCost = (decimal)position.OpenCost;
                hold.holdCost = (decimal)position.PositionCost;
                hold.useMargin = (decimal)position.UseMargin;
                hold.frozenMargin = (decimal)position.FrozenMargin;
                hold.commission = (decimal)position.Commission;
                hold.closeProfit = (decimal)position.CloseProfit;
                hold.holdProfit = (decimal)position.PositionProfit;
                hold.preSettlementPrice = (decimal)position.PreSettlementPrice;
                hold.settlementPrice = (decimal)position.SettlementPrice;
                hold.tradingDate = position.TradingDay;
                if (hold.buySale == Constants.HOLD_DIRECTORY_BUY)
                {
                    hold.totalHoldBuyNumber = position.Position;
                    hold.todayHoldBuyNumber = position.TodayPosition;
                    // Margin is rounded to the main window's money decimal places and stored as
                    // text in the column for this side only.
                    hold.useMarginBuy = Utils.ChinaRound(hold.useMargin, mainWin.moneyDotLen).ToString();
                }
                else
                {
                    hold.totalHoldSaleNumber = position.Position;
                    hold.todayHoldSaleNumber = position.TodayPosition;
                    hold.useMarginSale = Utils.ChinaRound(hold.useMargin, mainWin.moneyDotLen).ToString();
                }
                hold.headerBackColor = mainWin.other_brush_back_header;
                hold.headerFontColor = mainWin.other_brush_font_header;
                hold.dataBackColor = mainWin.other_brush_back_data;
                hold.dataFontColor = mainWin.other_brush_font_data;
                lock (holdList)
                {
                    // The key is contract, direction and position type, so a newer record for the
                    // same key replaces the earlier one.
                    holdList.RemoveAll(p => p.code == hold.code && p.buySale == hold.buySale && p.holdType == hold.holdType);
                    holdList.Add(hold);
                }
                // Queued asynchronously to the UI thread, because the ObservableCollection is
                // bound to the grid.
                mainWin.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ObservableCollection<HoldInfoInner> list = mainWin.holdDataListInner;
                    lock (list)
                    {
                        HoldInfoInner old = list.FirstOrDefault(p => p.code == hold.code && p.buySale == hold.buySale && p.holdType == hold.holdType);
                        // Existing rows are replaced only during a refresh; outside a refresh, an
                        // existing row is kept and only new keys are added.
                        if (old != null && isFreshHoldFlag)
                        {
                            list[list.IndexOf(old)] = hold;
                        }
                        else if (old == null)
                        {
                            list.Add(hold);
                        }
                    }
                }));
                // Queued after the update above, so the dispatcher runs it after the last position
                // has been applied.
                endFreshHold(e.IsLast);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        //最后一条持仓之后结束持仓刷新：清除刷新标志，关闭加载界面(排在持仓更新之后)
        private void endFreshHold(bool isLast)
        {
            if (!isLast)
            {
                return;
            }
            mainWin.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The flag is cleared on the UI thread after every queued position update, so all
                // records of this query still replace their rows.
                isFreshHoldFlag = false;
                if (mainWin.isFrushHoldDataListInner)
                {
                    mainWin.isFrushHoldDataListInner = false;
                    mainWin.endLoadData();
                }
            }));
        }

        /// <summary>
        /// 资金：写入主窗口的内盘资金列表；登录后第一次收到资金时登录完成
        /// </summary>
        private void trade_TradingAccountResponse(object sender, CTPEventArgs<CThostFtdcTradingAccountField> e)
        {
            try
            {
                CThostFtdcTradingAccountField account = e.Value;
                AccountInfoInner info = new AccountInfoInner();
                info.accountNo = account.AccountID;
                info.brokerID = brokerId;
                info.currencyNo = "CNY";
                info.tradingDate = account.TradingDay;
                info.preBalance = (decimal)account.PreBalance;
                info.deposit = (decimal)account.Deposit;
                info.withdraw = (decimal)account.Withdraw;
                info.closeProfit = (decimal)account.CloseProfit;
                info.holdProfit = (decimal)account.PositionProfit;
                info.commission = (decimal)account.Commission;
                info.balance = (decimal)account.Balance;
                info.useMargin = (decimal)account.CurrMargin;
                info.frozenMargin = (decimal)account.FrozenMargin;
                info.frozenCash = (decimal)account.FrozenCash;
                info.frozenCommission = (decimal)account.FrozenCommission;
                info.available = (decimal)account.Available;
                info.withdrawQuota = (decimal)account.WithdrawQuota;
                //风险度：占用保证金/动态权益
                info.riskRate = info.balance == 0 ? "0.00%" : (info.useMargin * 100 / info.balance).ToString("F2") + "%";
                info.headerBackColor = mainWin.other_brush_back_header;
                info.headerFontColor = mainWin.other_brush_font_header;
                info.dataBackColor = mainWin.other_brush_back_data;
                info.dataFontColor = mainWin.other_brush_font_data;
                // Each response replaces the whole row object in the list rather than updating the
                // existing row's properties.
                mainWin.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ObservableCollection<AccountInfoInner> list = mainWin.accountDataListInner;
                    if (list == null)
                    {
                        return;
                    }
                    AccountInfoInner old = list.FirstOrDefault(p => p.accountNo == info.accountNo);
                    if (old != null)
                    {
                        list[list.IndexOf(old)] = info;
                    }
                    else
                    {
                        list.Add(info);
                    }
                }));
                // Only the first fund response after a login completes the login window. Later
                // queries, such as the one in beginDealTradeData, do not.
                if (!loginDataLoaded)
                {
                    loginDataLoaded = true;
                    if (loginInner != null)
                    {
                        loginInner.do_loadDataComplete();
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void trade_SettlementInfoResponse(object sender, CTPEventArgs<CThostFtdcSettlementInfoField> e)
        {
            try
            {
                // Settlement text can arrive in several chunks; each non-empty chunk is appended
                // in arrival order under a lock.
                if (!Utils.isNull(e.Value.Content))
                {
                    lock (settleInfoList)
                    {
                        settleInfoList.Add(e.Value.Content);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        private void showLoginErrorMsg(string msg)
        {
            try
            {
                if (loginInner != null)
                {
                    // Invoke waits for the login window's thread. The login button is re-enabled
                    // so the user can try again.
                    loginInner.Dispatcher.Invoke(new Action(() =>
                    {
                        loginInner.showErrorMsg(msg);
                        loginInner.button_Login.IsEnabled = true;
                    }));
                }
                // The message is logged even when no login window is present.
                writeLog(LogLevel.IMPORTANT, msg + " 用户：" + userId);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void writeLog(int logLevel, string logContent)
        {
            try
            {
                // With no main window or log yet, the message is dropped.
                if (mainWin != null && mainWin.errorMsgLog != null)
                {
                    mainWin.errorMsgLog.log(logLevel, logContent);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void logException(Exception ex)
        {
            try
            {
                if (mainWin != null)
                {
                    mainWin.logException(ex);
                }
            }
            catch (Exception ex2)
            {
                // A failure while logging an exception is discarded, so this method never throws
                // back into a handler.
                ex2.GetHashCode();
            }
        }
    }
}
