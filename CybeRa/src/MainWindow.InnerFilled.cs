/*
 * Handles inner-market order responses and fill notifications for the main window, updating order
 * records, the pending-order list, the fill lists, self-matched fills and holdings.
 * generateFilledDataInner parses a fill from a NetInfo and skips it if it was already recorded. It
 * then builds a fill record, pairs it against earlier opposite fills, and inserts it into the
 * bound lists on the UI thread. After that it adjusts holdings and applies the fill to its order
 * through updateWeituoByChengjiaodetailInner. A fill whose order cannot be found by local number
 * is parked in waitUpdateWeituoInfoChengJiaoDetailInfoListInner. Order responses go through
 * updateWeituoInfoByOrderResponseInner, and both paths use updateGuaDanDataByWeituoInfo to keep
 * pending orders in step. Shared collections are locked on themselves, and UI-bound ones are
 * changed inside Dispatcher.Invoke.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CommonClassLib;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Linq.Expressions;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 客户端发送到服务端的成交响应数据处理
        /// <summary>
        /// Win32 FlashWindow import. generateFilledDataInner calls it with the window handle
        /// converted to an int and bInvert set to 1, so the window flashes when a fill arrives
        /// while the window is minimized.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FlashWindow")]
        private static extern int FlashWindow(int hwnd, int bInvert);
        
        /// <summary>
        /// 成交已处理；委托数据可能未更新完，缓存成交数据，等下一次委托数据更新时再处理，内部使用
        /// </summary>
        public List<ChengJiaoDetailInfo> waitUpdateWeituoInfoChengJiaoDetailInfoListInner = new List<ChengJiaoDetailInfo>();
        
        #region 处理成交数据发送到服务器第二步：接收成交数据：接收成交数据内容和错误信息，主要处理错误信息，同时调用生成成交数据的函数进行后续的处理

        #endregion
        
        #region 处理客户端发送到服务端的下单数据的响应数据
        /**
          * 更新指定的委托数据
          */
        private bool updateWeituoInfoByOrderResponseInner(WeiTuoInfo info, OrderResponseInfo responseInfo, int num)
        {
            // Stays false if an exception is thrown before the end of the try block, and the catch
            // returns it unchanged.
            bool ret = false;
            try
            {
                // Status before this response is applied. It is compared near the end of the
                // method to detect the move from requested to queued, which triggers the Excel
                // notification.
                string tmpStatus = info.status;
                // State "a" is handled only when the response carries an order number and the
                // local record has no orderState yet, so it applies only to the first response for
                // that order.
                if (responseInfo.orderState == "a" && !Utils.isNull(responseInfo.orderNo) && Utils.isNull(info.orderState))
                {
                    // 委托指令已经成功
                    info.orderState = responseInfo.orderState;
                    // The raw order number is kept in origOrderNo. The trimmed form goes into
                    // orderNo, which is the key used in weituoDataDicOrderNo and when matching
                    // pending orders.
                    info.origOrderNo = responseInfo.orderNo;
                    info.orderNo = responseInfo.orderNo.Trim();
                    info.date = responseInfo.orderDate;
                    info.time = responseInfo.orderTime;
                    info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                    // Only a record still in the requested status is moved to queued. Any other
                    // status, such as one already changed by a fill, is left as it is.
                    if (info.status == Constants.TRADE_STATUS_YIQINGQIU)
                    {
                        info.status = Constants.TRADE_STATUS_YIPAIDUI;
                        info.cellFontColor = Utils.getStatusColor(info.status);
                    }
                    // Adds the order to the pending-order list or updates it there, depending on
                    // whether a record with the same order number already exists.
                    updateGuaDanDataByWeituoInfo(info);
                }
                else if (responseInfo.orderState == "0" && info.orderState != "0" && !Utils.isNull(info.orderState))
                {
                    // 撤单已经成功
                    info.orderState = responseInfo.orderState;
                    // Cancel success applies only when the record already has a non-"0" state, so
                    // a repeated "0" response changes nothing.
                    info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;

                    // Clears the cancel time and cancel user stored on the order record.
                    info.chedanTime = "";
                    info.chedanUser = "";

                    // Closes any message window tied to this order on the UI thread. isManualClose
                    // is set to false before Close, marking the close as coming from the program.
                    if (info.msgWin != null)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            info.msgWin.isManualClose = false;
                            info.msgWin.Close();
                            info.msgWin = null;
                        }));
                    }

                }
                else if (responseInfo.orderState == "1" && info.status == Constants.TRADE_STATUS_YIPAIDUI && !Utils.isNull(info.orderState))
                {
                    // 委托指令已经接受
                    info.orderState = responseInfo.orderState;
                }
                else if (responseInfo.orderState == "2" && info.orderState != "0" && info.orderState != "2" 
                         && info.orderState != "5" && !Utils.isNull(info.orderState))
                {
                    // 委托指令发生错误
                    info.orderState = responseInfo.orderState;
                    // In this error branch the message window is closed only for orders that carry
                    // a strategyId. Orders without one keep their window.
                    if (!Utils.isNull(info.strategyId))
                    {
                        // 对于联动下单，只保留已排队；否则是策略发起的下单，需直接移除
                        if (info.msgWin != null)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                info.msgWin.isManualClose = false;
                                info.msgWin.Close();
                                info.msgWin = null;
                            }));
                        }
                       
                    }
                }
                else if (responseInfo.orderState == "3" && Utils.isNull(info.orderState))
                {
                    // 委托指令已经报出
                    info.orderState = responseInfo.orderState;
                    // State "3" (reported) fills in the same fields as "a". It is taken only when
                    // the record has no state yet, and it also refreshes funds afterwards.
                    info.origOrderNo = responseInfo.orderNo;
                    info.orderNo = responseInfo.orderNo.Trim();
                    info.date = responseInfo.orderDate;
                    info.time = responseInfo.orderTime;

                    if (info.status == Constants.TRADE_STATUS_YIQINGQIU)
                    {
                        info.status = Constants.TRADE_STATUS_YIPAIDUI;
                        info.cellFontColor = Utils.getStatusColor(info.status);
                    }

                    info.responseInfo = Constants.TRADE_RESPONSE_SUCCESS;
                    //更新账户资金
                    if (!frontServerConnectionObj_CITT.isLoadDataFlag)
                    {
                        // Requests an account query so the funds view reflects the new order. This
                        // is skipped while isLoadDataFlag is set.
                        frontServerConnectionObj_CITT.requestData(CommandCode.ACCOUNTSEARCH, "");
                    }
                    // Pending-order sync, the same as in the "a" branch.
                    updateGuaDanDataByWeituoInfo(info);
                }
                else if (responseInfo.orderState == "4" && info.orderState != "0" && info.orderState != "2" && info.orderState != "4"
                    && info.orderState != "5" && !Utils.isNull(info.orderState))
                {
                    // 委托指令待报出
                    info.orderState = responseInfo.orderState;

                    // The same strategy-only window close as the error branch, here for state "4".
                    // States 0, 2, 4 and 5 already on the record block this branch.
                    if (!Utils.isNull(info.strategyId))
                    {
                        // 对于联动下单，只保留已排队；否则是策略发起的下单，需直接移除
                        if (info.msgWin != null)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                info.msgWin.isManualClose = false;
                                info.msgWin.Close();
                                info.msgWin = null;
                            }));
                        }

                    }
                }
                else if (responseInfo.orderState == "5" && info.orderState != "0" && info.orderState != "2" && info.orderState != "4"
                    && info.orderState != "5" && !Utils.isNull(info.orderState))
                {
                    // 撤单指令待报出
                    info.orderState = responseInfo.orderState;

                    // Same handling for state "5". A record already in states 0, 2, 4 or 5 is not
                    // overwritten.
                    if (!Utils.isNull(info.strategyId))
                    {
                        // 对于联动下单，只保留已排队；否则是策略发起的下单，需直接移除
                        if (info.msgWin != null)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                info.msgWin.isManualClose = false;
                                info.msgWin.Close();
                                info.msgWin = null;
                            }));
                        }

                    }
                }

                // These assignments run after the state branches for every response, including one
                // that matched no branch.
                info.systemNo = responseInfo.systemNo;
                // The trade type is always set to the name for code "C", whatever the response
                // contains.
                info.tradeType = Utils.getTradeTypeNameByCode("C");
                // Account number used for the order, taken from the response.
                info.userId = responseInfo.userId;  // 更新下单资金账号
                info.xiadanUser = responseInfo.userId;
                // Indexes the order by system number. TryAdd keeps the first record stored under a
                // key, so an existing entry is not replaced.
                if (!Utils.isNull(info.systemNo) && !weituoDataDic.ContainsKey(info.systemNo))
                {
                    weituoDataDic.TryAdd(info.systemNo, info);
                }
                // Indexes the order by its trimmed order number, again keeping any existing entry.
                if (!Utils.isNull(info.orderNo) && !weituoDataDicOrderNo.ContainsKey(info.orderNo))
                {
                    weituoDataDicOrderNo.TryAdd(info.orderNo, info);
                }

                // 激活excel报单
                if (tmpStatus == Constants.TRADE_STATUS_YIQINGQIU && info.status == Constants.TRADE_STATUS_YIPAIDUI)
                {
                    // Only orders flagged as coming from Excel are reported back.
                    if (info.excelOrderFlag == true)
                    {
                        // Builds an '@'-separated message: command, local number, system number,
                        // order number, exchange, code, buy/sale code, quantity, price, date, time
                        // and status.
                        string retStr = "";
                        retStr += CommandCode.ORDER;
                        retStr += "@" + info.localNo;
                        retStr += "@" + info.systemNo;
                        retStr += "@" + info.orderNo;
                        retStr += "@" + info.jiaoyisuo_code;
                        retStr += "@" + info.code;
                        retStr += "@" + Utils.getBuySaleByName(info.buySale);
                        retStr += "@" + info.tradeNumber;
                        retStr += "@" + info.tradePrice;
                        retStr += "@" + info.date;
                        retStr += "@" + info.time;
                        retStr += "@" + info.status;

                        // Sends the success notice and the message on the UI thread, and blocks
                        // until both finish.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            doExcelRequestSuccess(CommandCode.ORDER, "下单成功");
                            sendMsgToExcel(retStr);
                        }));
                    }
                }

                // Returns true whenever the method completes, even if no state branch matched the
                // response.
                ret = true;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported to the caller as false.
                logException(ex);
                return ret;
            }

            return ret;
        }

        /// <summary>
        /// Keeps the pending-order list consistent with an order record. A live order is inserted
        /// or updated, and a finished or failed one is removed.
        /// </summary>
        private void updateGuaDanDataByWeituoInfo(WeiTuoInfo info)
        {
            try
            {
                // Pending orders are matched by order number, so an order without one cannot be
                // placed in or found in the list.
                if (Utils.isNull(info.orderNo))
                    return;
                GuaDanInfo guadanInfo = null;
                // The lookup holds the list's lock. The result is used after the lock is released.
                lock (this.GuaDanDataList)
                {
                    guadanInfo = GuaDanDataList.FirstOrDefault(p => p.orderNo == info.orderNo);
                }
                // A new pending record is created only when none exists and the order is not
                // completed, cancelled, partly cancelled, failed or short of funds.
                if (guadanInfo == null && info.status != Constants.TRADE_STATUS_WANQUAN
                    && info.status != Constants.TRADE_STATUS_YICHEDAN
                    && info.status != Constants.TRADE_STATUS_YICHEYUDAN
                    && info.status != Constants.TRADE_STATUS_ZHILING_FAIL
                    && info.status != Constants.TRADE_STATUS_ZIJIN_LESS)
                {
                    // 未发现对应的挂单数据，同时当前的委托通知并不是完全成交、已撤单、已撤余下、指令失败、资金不足，需将委托数据复制到挂单中，并添加在头部
                    GuaDanInfo newGuadanInfo = changeWeiTuoToGuaDan(info);
                    // Inserted at the head on the UI thread because the list is UI-bound. The lock
                    // is taken again inside the dispatcher call.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        lock (GuaDanDataList)
                        {
                            GuaDanDataList.Insert(0, newGuadanInfo);
                        }
                    }));
                }
                else
                {
                    // In this branch either a pending record exists or the order is in one of the
                    // terminal states. The inner test separates the two.
                    if (info.status != Constants.TRADE_STATUS_WANQUAN
                    && info.status != Constants.TRADE_STATUS_YICHEDAN
                    && info.status != Constants.TRADE_STATUS_YICHEYUDAN
                    && info.status != Constants.TRADE_STATUS_ZHILING_FAIL
                    && info.status != Constants.TRADE_STATUS_ZIJIN_LESS)
                    {
                        // 有相应的挂单，如果挂单状态不是完全成交、已撤单、已撤余下、指令失败、资金不足，更新该挂单
                        guadanInfo.status = info.status;
                        guadanInfo.cellFontColor = info.cellFontColor;
                        guadanInfo.okAdvPrice = info.okAdvPrice;
                        guadanInfo.okNumber = info.okNumber;
                        guadanInfo.cellFontColor4 = info.cellFontColor4;
                        guadanInfo.responseInfo = info.responseInfo;
                        // Remaining quantity is the ordered quantity minus the filled quantity.
                        // For example, 10 ordered with 3 filled stores "7".
                        guadanInfo.restNumber = (Utils.PaseInt(info.tradeNumber) - Utils.PaseInt(info.okNumber)) + "";
                    }
                    else
                    {
                        // 已发现挂单数据，但此次委托通知是上述状态，需直接删除该挂单
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            lock (GuaDanDataList)
                            {
                                // Removed on the UI thread under the list lock. If no pending
                                // record was found, guadanInfo is null here.
                                GuaDanDataList.Remove(guadanInfo);
                            }

                            // 已撤单提醒
                            if ((info.status == Constants.TRADE_STATUS_YICHEDAN || info.status == Constants.TRADE_STATUS_YICHEYUDAN)
                                && this.xiadanInfo.Normal_Canceled_Notice_Flag == "1")
                            {
                                // Plays the cancel sound only for cancelled or partly cancelled
                                // orders, and only when the cancel-notice setting is "1".
                                playVoice(this.canceledSoundFile);
                            }
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }
        #endregion


        #region 处理客户端发送服务器成交信息第三步：内存中生成成交数据，并与对应的委托数据修改，显示成交数据
        /// <summary>
        /// Entry point for one inner fill message. It records the fill, refreshes holdings and the
        /// owning order, then requests account and position queries and plays the fill sound.
        /// </summary>
        public void generateFilledDataInner(NetInfo obj)
        {
            try
            {
                // Marks fill processing as in progress. The finally block clears it on every exit
                // path, including the early returns.
                this.filledDataOnDoingFlag = true;

                FilledResponseInfo responseInfo = new CommonClassLib.FilledResponseInfo();
                // Parses the message's infoT payload into the fill response fields.
                responseInfo.MyReadString(obj.infoT);

                lock (this.ChengJiaoDetailDataList)
                {
                    // A fill counts as already recorded when one with the same trimmed fill
                    // number, fill time and local number is already in the detail list.
                    if (this.ChengJiaoDetailDataList.FirstOrDefault(p => p.filledNo == responseInfo.filledNo.Trim() && p.time == responseInfo.filledTime && p.localNo == responseInfo.localNo) != null)
                    {
                        errorMsgLog.log(LogLevel.IMPORTANT, "成交数据已经处理过了：filledNo=" + responseInfo.filledNo + ";localNo="
                            + obj.localSystemCode + ";systemNo=" + obj.systemCode);
                        this.filledDataOnDoingFlag = false;
                        return;
                    }
                }

                // Without the contract the fill cannot be priced or formatted, so it is logged and
                // dropped.
                HeYueInfo heyueInfo = this.getHeyueInfoByCode(responseInfo.code);
                if(heyueInfo == null)
                {
                    this.exceptionMsgLog.log(LogLevel.IMPORTANT, "generateFilledDataInner处理合约不存在！" + obj.MyToString());
                    return;
                }
                int dotLen = 0;
                if (heyueInfo != null)
                {
                    // Decimal places for prices are derived from the contract and used to format
                    // the fill price below.
                    dotLen = getMoneyDotLength_Carry(heyueInfo);
                }

                ChengJiaoDetailInfo info = new ChengJiaoDetailInfo();
                // Every new fill record takes the window's current data and header brushes.
                info.dataBackColor = this.other_brush_back_data;
                info.dataFontColor = this.other_brush_font_data;
                info.headerBackColor = this.other_brush_back_header;
                info.headerFontColor = this.other_brush_font_header;
                info.accountNo = responseInfo.accountNo;
                info.buySale = Utils.getBuySaleByCode(responseInfo.buySale);
                info.cellFontColor = Utils.getBuySaleFontColor(info.buySale);
                info.code = responseInfo.code;
                info.jiaoyisuo_code = responseInfo.exchangeCode;  //交易所代码

                if (heyueInfo != null)
                {
                    info.name = heyueInfo.name;
                    info.currencyNo = heyueInfo.currencyNo;
                    info.currencyName = heyueInfo.currencyName;
                    info.tradeAddress = heyueInfo.jiaoyisuo_name;
                    info.codeType = heyueInfo.productType;
                }

                info.filledNo = responseInfo.filledNo.Trim();
                info.okNumber = responseInfo.filledNumber;
                info.pingcangNumber = "0";
                // The fill price is formatted to the contract's decimal places.
                info.okAdvPrice = Utils.getFormatMoney_DotLen(responseInfo.filledPrice, dotLen);

                info.orderNo = responseInfo.orderNo.Trim();
                // An empty commission is treated as "0" and formatted with the window-wide money
                // precision.
                info.shouxufei = Utils.getFormatMoney_DotLenOld(Utils.isNull(responseInfo.commsion) ? "0" : responseInfo.commsion, this.moneyDotLen);

                info.systemNo = responseInfo.systemNo;

                info.time = responseInfo.filledTime;
                info.localNo = obj.localSystemCode;
                info.tradeType = Utils.getOrderTypeByCd(responseInfo.orderType);
                info.deliveryDate = responseInfo.deliveryDate;
                info.deliveryDateDisplay = Utils.getDateDisplay(responseInfo.deliveryDate);

                info.addReduce = Utils.getAddReduceByCode(responseInfo.addReduce);
                info.cellFontColor2 = Utils.getAddReduceColor(info.addReduce);

                // Fills handled here are always recorded as single-leg contracts.
                info.zuheType = Constants.TRADE_ZUHETYPE_DANTUI_HEYUE;

                // For options, the premium is the real price times the unit value times the
                // quantity, negated for a buy. If getRealPrice gives 2.5 and the unit value is 10,
                // then 3 lots give 75, and a buy records -75.
                if (info.codeType == Constants.TRADE_HEYUE_TYPE_QIQUAN)
                {
                    decimal unitValue = Utils.getRealUnitValue(heyueInfo);
                    decimal royalty = Utils.getRealPrice(heyueInfo, Utils.PaseDecimal(info.okAdvPrice)) * unitValue * Utils.PaseInt(info.okNumber);
                    if (info.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        royalty = royalty * -1;
                    }
                    info.royalty = Utils.getFormatMoney_DotLenOld(royalty.ToString(), this.moneyDotLen);
                }

                // 委托价格
                WeiTuoInfo weituoInfo = this.getWeituoInfoByLocalNoInner(info.localNo);
                // Copies the order price from the matching order and indexes that order by the
                // fill's order number, unless the number is already present.
                if (weituoInfo != null)
                {
                    info.tradePrice = weituoInfo.tradePrice;
                    if (!weituoDataDicOrderNo.ContainsKey(info.orderNo))
                    {
                        weituoDataDicOrderNo.TryAdd(info.orderNo, weituoInfo);
                    }
                }

                // Self-matching runs before this fill is inserted into ChengJiaoDetailDataList, so
                // the fill cannot pair with itself.
                ChengJiaoSelfInfo selfInfo = generateChengJiaoSelfDataAccordingToChengJiaoDetailInfoInner(info);

                // Also recorded, newest first, in the list used for fill totals.
                lock(this.filledToTotalDataList)
                {
                    this.filledToTotalDataList.Insert(0, info);
                }

                // All three UI-bound fill lists are updated on the UI thread, newest first, each
                // under its own lock.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    lock (this.ChengJiaoDetailDataList)
                    {
                        this.ChengJiaoDetailDataList.Insert(0, info);
                    }

                    lock (this.ChengJiaoDetailDataListDisplay)
                    {
                        this.ChengJiaoDetailDataListDisplay.Insert(0, info);
                    }

                    lock (this.ChengJiaoDetailDataListInnerTmp)
                    {
                        this.ChengJiaoDetailDataListInnerTmp.Insert(0, info);
                    }

                    // A self-match record is always returned, but only a full pairing fills in
                    // accountNo. An empty accountNo means there is no self-match row to add.
                    if (selfInfo != null && !Utils.isNull(selfInfo.accountNo))
                    {
                        lock (this.ChengJiaoSelfDataList)
                        {
                            this.ChengJiaoSelfDataList.Insert(0, selfInfo);
                        }
                    }

                    // Flashes the taskbar only while the window is minimized and WindowFlashFlag
                    // is false.
                    if (this.WindowState == System.Windows.WindowState.Minimized && this.WindowFlashFlag == false)
                    {
                        FlashWindow((new WindowInteropHelper(this).Handle).ToInt32(), 1);
                    }
                }));

                // 更新持仓数据
                if (!frontServerConnectionObj_CITT.isLoadDataFlag)
                {
                    // Local holding updates are skipped while isLoadDataFlag is set.
                    this.updateChicangByFilledDataInnerNew(info);
                }
                

                // Applies the fill to its order. A false result means the order was not found, so
                // the fill is cached for a later order update.
                if (!this.updateWeituoByChengjiaodetailInner(info))
                {
                    // 添加到成交缓存data中
                    this.waitUpdateWeituoInfoChengJiaoDetailInfoListInner.Add(info);
                }

                // Cleared before the follow-up queries are issued. The finally block clears it
                // again.
                this.filledDataOnDoingFlag = false;
                if (!frontServerConnectionObj_CITT.isLoadDataFlag)
                {
                    // Refreshes funds and open positions from the server after each fill, unless
                    // isLoadDataFlag is set.
                    frontServerConnectionObj_CITT.requestData(CommandCode.ACCOUNTSEARCH, "");
                    frontServerConnectionObj_CITT.requestData(CommandCode.OPENSEARCH, "");
                }
                if (this.xiadanInfo.Normal_Filled_Notice_Flag == "1")
                {
                    // The sound plays through BeginInvoke, so this thread does not wait for it.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        playVoice(this.filledSoundFile);
                    }));
                }
            }
            catch (ZDException zdEx)
            {
                logException(zdEx);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            finally
            {
                this.filledDataOnDoingFlag = false;
            }
        }

        /// <summary>
        /// 内盘成交后按成交更新内盘持仓(随后的持仓查询返回时以查询结果为准)：
        /// 开仓加到同方向持仓，均价按数量加权；平仓、平今、平昨减少反方向持仓(平今只减今仓，其余先减昨仓)，
        /// 买卖都减到0的持仓删除，最后刷新合计行和持仓提示。
        /// </summary>
        private void updateChicangByFilledDataInnerNew(ChengJiaoDetailInfo info)
        {
            // All work is inside try, and any exception is only logged.
            try
            {
                HeYueInfo heyueInfo = this.getHeyueInfoByCode(info.code);
                if (heyueInfo == null)
                {
                    return;
                }
                // The contract's decimal places are stored on new hold records and used to round
                // the displayed prices.
                int dotLen = getMoneyDotLength_Carry(heyueInfo);
                // Fill quantity and price are parsed from the strings formatted in
                // generateFilledDataInner.
                int num = Utils.PaseInt(info.okNumber);
                decimal price = Utils.PaseDecimal(info.okAdvPrice);
                bool isOpen = info.addReduce == Constants.TRADE_KAIPING_KAICANG;
                // 买开、卖平对应持买，卖开、买平对应持卖
                bool isBuyHold = (info.buySale == Constants.TRADE_BUYSALE_BUY) == isOpen;
                // The hold side affected. A buy-open or sell-close maps to the buy hold, and a
                // sell-open or buy-close maps to the sale hold.
                string holdDirectory = isBuyHold ? Constants.HOLD_DIRECTORY_BUY : Constants.HOLD_DIRECTORY_SALE;
                // When this setting is "1", buy and sale holds of a code are separate records
                // matched by direction. Otherwise there is one record per code.
                bool twoRecord = xiadanInfo.Normal_InnerHold_TwoRecord_Flag == "1";

                this.Dispatcher.Invoke(new Action(() =>
                {
                    lock (holdDataListInner)
                    {
                        // Runs on the UI thread under the list lock because holdDataListInner is
                        // UI-bound.
                        CybeRa.bean.HoldInfoInner holdInfo = holdDataListInner.FirstOrDefault(p => p.code == info.code && (!twoRecord || p.buySale == holdDirectory));
                        if (isOpen)
                        {
                            // A missing record is created only for an opening fill. It starts as a
                            // today-hold on the fill's side.
                            if (holdInfo == null)
                            {
                                holdInfo = new CybeRa.bean.HoldInfoInner();
                                holdInfo.code = info.code;
                                holdInfo.accountNo = info.accountNo;
                                holdInfo.name = heyueInfo.name;
                                holdInfo.jiaoyisuo_code = heyueInfo.jiaoyisuo_code;
                                holdInfo.currencyNo = heyueInfo.currencyNo;
                                holdInfo.currencyName = heyueInfo.currencyName;
                                holdInfo.codeType = heyueInfo.productType;
                                holdInfo.holdType = Constants.TRADE_CHICANG_TYPE_TODAY;
                                holdInfo.buySale = holdDirectory;
                                holdInfo.dotLen = dotLen;
                                holdInfo.dataBackColor = other_brush_back_data;
                                holdInfo.dataFontColor = other_brush_font_data;
                                holdInfo.headerBackColor = other_brush_back_header;
                                holdInfo.headerFontColor = other_brush_font_header;
                                holdDataListInner.Add(holdInfo);
                            }
                            if (isBuyHold)
                            {
                                // Weighted average price. For example, 2 held at 100 plus 3 opened
                                // at 110 gives (200 + 330) / 5 = 106. The average is computed
                                // before the count is raised.
                                holdInfo.totalHoldBuyAdvPriceAct = (holdInfo.totalHoldBuyAdvPriceAct * holdInfo.totalHoldBuyNumber + price * num) / (holdInfo.totalHoldBuyNumber + num);
                                holdInfo.openPriceBuyAct = (holdInfo.openPriceBuyAct * holdInfo.totalHoldBuyNumber + price * num) / (holdInfo.totalHoldBuyNumber + num);
                                holdInfo.totalHoldBuyNumber += num;
                                holdInfo.todayHoldBuyNumber += num;
                                // The string fields are display copies, rounded to dotLen from the
                                // exact decimal values.
                                holdInfo.totalHoldBuyAdvPrice = Utils.ChinaRound(holdInfo.totalHoldBuyAdvPriceAct, holdInfo.dotLen).ToString();
                                holdInfo.openPriceBuy = Utils.ChinaRound(holdInfo.openPriceBuyAct, holdInfo.dotLen).ToString();
                            }
                            else
                            {
                                holdInfo.totalHoldSaleAdvPriceAct = (holdInfo.totalHoldSaleAdvPriceAct * holdInfo.totalHoldSaleNumber + price * num) / (holdInfo.totalHoldSaleNumber + num);
                                holdInfo.openPriceSaleAct = (holdInfo.openPriceSaleAct * holdInfo.totalHoldSaleNumber + price * num) / (holdInfo.totalHoldSaleNumber + num);
                                holdInfo.totalHoldSaleNumber += num;
                                holdInfo.todayHoldSaleNumber += num;
                                holdInfo.totalHoldSaleAdvPrice = Utils.ChinaRound(holdInfo.totalHoldSaleAdvPriceAct, holdInfo.dotLen).ToString();
                                holdInfo.openPriceSale = Utils.ChinaRound(holdInfo.openPriceSaleAct, holdInfo.dotLen).ToString();
                            }
                        }
                        else if (holdInfo != null)
                        {
                            // Closing fills reduce the hold only when a matching record exists. A
                            // close with no record changes nothing.
                            if (isBuyHold)
                            {
                                int yestodayNum = holdInfo.totalHoldBuyNumber - holdInfo.todayHoldBuyNumber;
                                // Close-today takes the whole quantity from today's holds. Other
                                // closes use yesterday's holds first. For example, total 5 and
                                // today 2 leave 3 from yesterday, so closing 4 removes 1 from
                                // today and leaves total 1.
                                int todayReduce = info.addReduce == Constants.TRADE_KAIPING_PINGJIN ? num : num - Math.Min(num, Math.Max(0, yestodayNum));
                                holdInfo.todayHoldBuyNumber = Math.Max(0, holdInfo.todayHoldBuyNumber - todayReduce);
                                // Counts are clamped at zero, so closing more than is held leaves
                                // 0, not a negative number.
                                holdInfo.totalHoldBuyNumber = Math.Max(0, holdInfo.totalHoldBuyNumber - num);
                            }
                            else
                            {
                                int yestodayNum = holdInfo.totalHoldSaleNumber - holdInfo.todayHoldSaleNumber;
                                int todayReduce = info.addReduce == Constants.TRADE_KAIPING_PINGJIN ? num : num - Math.Min(num, Math.Max(0, yestodayNum));
                                holdInfo.todayHoldSaleNumber = Math.Max(0, holdInfo.todayHoldSaleNumber - todayReduce);
                                holdInfo.totalHoldSaleNumber = Math.Max(0, holdInfo.totalHoldSaleNumber - num);
                            }
                            // The record is dropped only when both sides are zero, which matters
                            // when a single record holds both directions.
                            if (holdInfo.totalHoldBuyNumber == 0 && holdInfo.totalHoldSaleNumber == 0)
                            {
                                holdDataListInner.Remove(holdInfo);
                            }
                        }
                        // Closable quantity is reset to the total hold on each fill. This also
                        // runs on a record just removed from the list.
                        if (holdInfo != null)
                        {
                            // 可平仓数量
                            holdInfo.pingcangBuyNumber = holdInfo.totalHoldBuyNumber;
                            holdInfo.pingcangSaleNumber = holdInfo.totalHoldSaleNumber;
                        }
                    }
                }));

                // Totals and the hold hint are refreshed after the dispatcher call has returned.
                updateInnerHoldTotalInfo();
                frush_ChiCang_Total_Hint();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Applies one fill to its order, found by local number. It returns true when the order
        /// exists (including when the fill was already applied) and false when it is missing or an
        /// error occurs.
        /// </summary>
        private bool updateWeituoByChengjiaodetailInner(ChengJiaoDetailInfo info)
        {
            try
            {
                WeiTuoInfo weituo = getWeituoInfoByLocalNoInner(info.localNo);
                if (weituo != null)
                {
                    // filledNos is a ';'-terminated list of fill numbers. Prefixing ";" lets the
                    // first entry match as well, so "F1;F2;" becomes ";F1;F2;" and contains
                    // ";F2;".
                    if((";" + weituo.filledNos).IndexOf(";" + info.filledNo + ";") >= 0)
                    {
                        // A fill already applied to this order is ignored, so a repeated message
                        // does not count twice.
                        return true;
                    }
                    // 如果完全成交，不重复计算
                    if (Utils.PaseInt(weituo.okNumber) < Utils.PaseInt(weituo.tradeNumber))
                    {
                        // The first fill sets the average fill price. Later fills are weighted by
                        // quantity.
                        if (Utils.isNull(weituo.ActOkAdvPrice))
                        {
                            weituo.ActOkAdvPrice = info.okAdvPrice;
                        }
                        else
                        {
                            // Weighted average over the quantities, computed before okNumber is
                            // raised. For example, 2 at 10 plus 3 at 12 gives (20 + 36) / 5 =
                            // 11.2.
                            weituo.ActOkAdvPrice = ((Utils.PaseInt(weituo.okNumber) * Utils.PaseDecimal(weituo.ActOkAdvPrice)
                                + Utils.PaseInt(info.okNumber) * Utils.PaseDecimal(info.okAdvPrice))
                                / (Utils.PaseInt(weituo.okNumber) + Utils.PaseInt(info.okNumber))).ToString();
                        }
                        // The displayed average uses two more decimal places than the contract's
                        // money precision.
                        weituo.okAdvPrice = Utils.getFormatMoney_DotLen(weituo.ActOkAdvPrice, getMoneyDotLength(getHeyueInfoByCode(info.code)) + 2);

                        weituo.okNumber = (Utils.PaseInt(weituo.okNumber) + Utils.PaseInt(info.okNumber)).ToString();
                        weituo.cellFontColor4 = Utils.getOkNumberColor(weituo.okNumber);

                        // Commission is accumulated across fills.
                        weituo.shouxufei = (Utils.PaseDecimal(weituo.shouxufei) + Utils.PaseDecimal(info.shouxufei)).ToString();

                        // Completion is decided by comparing the quantity strings. Otherwise the
                        // order is marked partly filled.
                        if (weituo.okNumber == weituo.tradeNumber)
                        {
                            weituo.status = Constants.TRADE_STATUS_WANQUAN;
                        }
                        else
                        {
                            weituo.status = Constants.TRADE_STATUS_BUFEN;
                        }

                        weituo.cellFontColor = Utils.getStatusColor(weituo.status);

                        // Records this fill number so a later copy of the same fill is caught by
                        // the check above.
                        weituo.filledNos += info.filledNo + ";"; // 记录此次委托成交的成交单号，区分委托发出和状态返回时间的先后顺序

                        // A completed order's message window is closed on the UI thread.
                        if (weituo.status == Constants.TRADE_STATUS_WANQUAN)
                        {
                            if (weituo.msgWin != null)
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    weituo.msgWin.isManualClose = false;
                                    weituo.msgWin.Close();
                                    weituo.msgWin = null;
                                }));
                            }
                        }

                        // Orders started by a strategy also update the strategy's order data.
                        if (!Utils.isNull(weituo.strategyId))
                        {
                            // 修改策略信号数据
                            updateStrategyOrderDataByDetailWeiTuoInfo(weituo);
                        }
                    }
                    else
                    {
                        // The order already counts as fully filled. Only the status and colour are
                        // refreshed, and the fill is neither recorded in filledNos nor sent to
                        // Excel.
                        if (weituo.okNumber == weituo.tradeNumber)
                        {
                            weituo.status = Constants.TRADE_STATUS_WANQUAN;
                        }
                        weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                        return true;
                    }
                    // Syncs the pending-order list, which removes the order once it is completely
                    // filled.
                    updateGuaDanDataByWeituoInfo(weituo);

                    // For Excel orders, sends an '@'-separated fill message: command, fill number,
                    // order number, system number, local number, exchange, code, buy/sale code,
                    // quantity, price, an empty field, then time.
                    if (weituo != null && weituo.excelOrderFlag == true)
                    {
                        string retStr = "";
                        retStr += CommandCode.FILLEDCAST;
                        retStr += "@" + info.filledNo;
                        retStr += "@" + info.orderNo;
                        retStr += "@" + info.systemNo;
                        retStr += "@" + info.localNo;
                        retStr += "@" + info.jiaoyisuo_code;
                        retStr += "@" + info.code;
                        retStr += "@" + Utils.getBuySaleByName(info.buySale);
                        retStr += "@" + info.okNumber;
                        retStr += "@" + info.okAdvPrice;
                        retStr += "@";
                        retStr += "@" + info.time;

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            sendMsgToExcel(retStr);
                        }));
                    }

                    // Reached after the fill has been applied and reported.
                    return true;
                }
                else
                {
                    // No order with this local number exists yet, so the caller caches the fill.
                    return false;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
                // Errors are logged and reported as false, which also sends the fill to the cache.
                return false;
            }
        }

        /// <summary>
        /// 将成交数据添加到成交自对冲数据列表中
        /// </summary>
        /// <param name="info"></param>
        private ChengJiaoSelfInfo generateChengJiaoSelfDataAccordingToChengJiaoDetailInfoInner(ChengJiaoDetailInfo info)
        {
            // Created up front and always returned. Its fields are filled only when the new fill
            // is fully paired with one earlier fill.
            ChengJiaoSelfInfo selfInfo = new ChengJiaoSelfInfo();
            try
            {
                // Quantity of the new fill still left to pair. It shrinks with each partial
                // pairing.
                int tradeNum = Utils.PaseInt(info.okNumber);

                // Fills are inserted at index 0, so scanning from the end visits the oldest fills
                // first. The count is taken once, before the loop.
                int len = this.ChengJiaoDetailDataList.Count;
                for (int i = len - 1; i >= 0; i--)  // 为了优先级循环次序
                {
                    // 条件1：买卖相反
                    // 条件2：合约代码相等
                    // 条件3：交易所相等
                    // 条件4：价格相等
                    // 条件5：未完成配对的
                    if (!this.ChengJiaoDetailDataList[i].buySale.Equals(info.buySale)
                        && this.ChengJiaoDetailDataList[i].code.Equals(info.code)
                        && this.ChengJiaoDetailDataList[i].jiaoyisuo_code.Equals(info.jiaoyisuo_code)
                        && this.ChengJiaoDetailDataList[i].okAdvPrice.Equals(info.okAdvPrice)
                        && !this.ChengJiaoDetailDataList[i].okNumber.Equals(this.ChengJiaoDetailDataList[i].selfFilledNum.ToString())
                        )
                    {
                        // Quantity of the earlier fill not yet paired.
                        int len1 = Utils.PaseInt(this.ChengJiaoDetailDataList[i].okNumber) - this.ChengJiaoDetailDataList[i].selfFilledNum;
                        // The earlier fill can absorb everything left of the new fill, so both
                        // counters rise by that amount and the pairing ends here.
                        if (len1 >= tradeNum)
                        {
                            // 当前成交数据完全配完
                            this.ChengJiaoDetailDataList[i].selfFilledNum += tradeNum;
                            // The new fill's own selfFilledNum is raised here and in each partial
                            // step.
                            info.selfFilledNum += tradeNum; // 注意配对成功的相加
                            selfInfo.dataBackColor = this.other_brush_back_data;
                            selfInfo.dataFontColor = this.other_brush_font_data;
                            selfInfo.headerBackColor = this.other_brush_back_header;
                            selfInfo.headerFontColor = this.other_brush_font_header;

                            selfInfo.accountNo = info.accountNo;
                            selfInfo.currencyName = info.currencyName;
                            selfInfo.code = info.code;
                            selfInfo.name = info.name;
                            selfInfo.okAdvPrice = info.okAdvPrice;
                            // The record shows the new fill's whole quantity and price, and the
                            // two fill numbers on the buy and sale sides.
                            selfInfo.okNumber = info.okNumber;
                            selfInfo.time = info.time;
                            selfInfo.tradeAddress = info.tradeAddress;
                            selfInfo.jiaoyisuo_code = info.jiaoyisuo_code;

                            // The new fill's number goes on its own side, and the earlier fill's
                            // number goes on the opposite side.
                            if (info.buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                            {
                                selfInfo.sale_orderNo = this.ChengJiaoDetailDataList[i].filledNo;
                                selfInfo.buy_orderNo = info.filledNo;
                            }
                            else
                            {
                                selfInfo.buy_orderNo = this.ChengJiaoDetailDataList[i].filledNo;
                                selfInfo.sale_orderNo = info.filledNo;
                            }

                            // Stops at the first earlier fill that completes the pairing.
                            break;
                        }
                        else
                        {
                            // 当前成交数据部分配对
                            this.ChengJiaoDetailDataList[i].selfFilledNum += len1;
                            // Partial pairing. For example, a new sell of 5 against an older buy
                            // with 3 unpaired raises both by 3, leaves 2 to pair, and the scan
                            // moves on to newer fills.
                            info.selfFilledNum += len1;
                            tradeNum -= len1;
                        }
                    }
                }
            }
            catch (ZDException zdEx)
            {
                logException(zdEx);
            }
            catch (Exception ex)
            {
                logException(ex);
            }

            // If no full pairing happened, the returned record has an empty accountNo, which
            // generateFilledDataInner uses to skip it.
            return selfInfo;
        }
        #endregion
        #endregion

        #region 历史成交数据处理

        /// <summary>
        /// 委托数据字典，填充数据的索引对象，key为系统委托单号，包括挂单和历史委托数据的索引数据，主要用于更新最新委托数据
        /// </summary>
        public ConcurrentDictionary<string, WeiTuoInfo> weituoDataDic = new ConcurrentDictionary<string, WeiTuoInfo>();

        /// <summary>
        /// 初始化时使用的是这个
        /// </summary>
        public ObservableCollection<ChengJiaoDetailInfo> ChengJiaoDetailDataListInnerTmp = new ObservableCollection<ChengJiaoDetailInfo>();
        #endregion

        #region 配置文件读取
        #region 加载配置文件
        /// <summary>
        /// 查询框和FRame属性换成成絮凝的颜色
        /// </summary>
        public System.Windows.Media.Brush other_brush_font_data = new SolidColorBrush(Colors.Black);
        /// <summary>
        /// These brushes are copied onto every new fill, hold and self-match record built in this
        /// class, as data and header colours.
        /// </summary>
        public System.Windows.Media.Brush other_brush_back_data = new SolidColorBrush(Colors.White);
        
        /// <summary>
        /// Header font and background brushes, default black on white like the data brushes.
        /// </summary>
        public System.Windows.Media.Brush other_brush_font_header = new SolidColorBrush(Colors.Black);
        public System.Windows.Media.Brush other_brush_back_header = new SolidColorBrush(Colors.White);

        #endregion
        #endregion

        #region 闪烁窗体
        /// <summary>
        /// 窗体闪烁标志：成交时会闪烁
        /// </summary>
        private bool WindowFlashFlag = false;
        #endregion

    }
}
