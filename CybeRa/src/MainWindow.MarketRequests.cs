/*
 * Handles the market-data and order-reply side of the main window. It sends WM_COPYDATA start and
 * stop commands to a companion window found by its caption, and routes that window's replies by
 * their dwData value, mostly onto background tasks. It also builds quote subscription strings from
 * the visible grid rows, holdings and live strategy orders. Error replies mark matching orders in
 * WeiTuoDataList as failed, and fills are pushed into the fill lists before the holdings view is
 * refreshed. currMarketRequestStr is shared state that generateAddMarketRequestString both reads
 * and extends, so each of its calls yields only entries not seen before.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Resources;
using System.Security;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using AxAcroPDFLib;
using CommonClassLib;
using CommonFunction;
using CTPInvoke;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using CybeRa.bean;
using CybeRa.common;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;


namespace CybeRa
{
    /// <summary>
    /// 主界面
    /// 
    /// </summary>
    public partial class MainWindow : Window
    {

        
         /// <summary>
         /// Sends a command with an empty payload to the companion window, as a WM_COPYDATA message
         /// that carries only its dwData value. The `data` field is overwritten on each call.
         /// Nothing is sent unless beginGetCastHangQingData is set.
         /// </summary>
         private void startAutoGetCastData()
        {
            try
            {
                if (beginGetCastHangQingData)
                {
                    data = new Win32API.COPYDATASTRUCT();
                    data.dwData = new IntPtr(21);
                    data.cbData = 0;
                    data.lpData = null;

                    // FindWindow returns a zero handle when no top-level window has this caption,
                    // so the `> 0` test below skips the send in that case.
                    IntPtr hwd = Win32API.FindWindow(null, "SSFEXCEL_SORIMACHI");
                    // Our own window handle goes in wParam so the receiver knows where to send its
                    // replies; it is only valid once this window has been shown.
                    IntPtr myhwd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                    if (hwd.ToInt32() > 0)
                    {
                        // SendMessage is synchronous, so this call blocks until the companion
                        // window has processed the command.
                        Win32API.SendMessage(hwd, Win32API.WM_COPYDATA, myhwd, ref data);
                    }
                }
            }
            catch (System.Exception ex)
            {

                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "startautogetcastdata");
            }
        }
        /// <summary>
        /// Mirror of startAutoGetCastData with a different dwData value. It uses the same caption
        /// lookup and the same `beginGetCastHangQingData` guard, and it also overwrites the shared
        /// `data` field.
        /// </summary>
        private void stopAutoGetCastData()
        {
            try
            {
                if (beginGetCastHangQingData)
                {
                    data = new Win32API.COPYDATASTRUCT();
                    data.dwData = new IntPtr(22);
                    data.cbData = 0;
                    data.lpData = null;

                    IntPtr hwd = Win32API.FindWindow(null, "SSFEXCEL_SORIMACHI");
                    IntPtr myhwd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                    if (hwd.ToInt32() > 0)
                    {
                        Win32API.SendMessage(hwd, Win32API.WM_COPYDATA, myhwd, ref data);
                    }
                }
            }
            catch (System.Exception ex)
            {

                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "stopautogetcastdata");
            }
        }
        /// <summary>
        /// Requests the contract list from the server. When receviedNum is null, empty or "0", the
        /// local contract file is loaded first so the UI has data before the reply arrives. The
        /// reply itself is handled elsewhere; this method only sends.
        /// </summary>
        public void SendHeYueData(bool isReload, String receviedNum)
        {
            try
            {
                // Utils.nvl is applied before the null test, so a null receviedNum takes this
                // branch as well as "0" and blank.
                if ((Utils.isNull(Utils.nvl(receviedNum))) || receviedNum == "0")
                {
                    loadLocalContractData(HeYueAllListFile);
                    if (canTradeOptionFlag)
                    {
                        // The option contract file is read once and then kept; later calls reuse
                        // optionContractData while it is non-null.
                        if (optionContractData == null)
                        {
                             optionContractData = Utils.getFileContent(HeYueAllListFileOption);
                        }
                    }
                }
                // begintime records when the request went out and is kept as a field for use after
                // this method returns.
                this.begintime = new TimeSpan(DateTime.Now.Ticks);
                errorMsgLog.log(LogLevel.IMPORTANT, "开始加载服务器合约数据...");
                NetInfo jj = new NetInfo();
                jj.code = CommandCode.GETTCONTRACT;
                jj.systemCode = receviedNum;
                // With option trading on and no option contract file on disk, an empty local stamp
                // is sent instead of LastContractUpdateDay. In every other case, including option
                // trading off, the last update day is sent.
                if (canTradeOptionFlag && !File.Exists(HeYueAllListFileOption))
                {
                    jj.localSystemCode = "";
                }
                else
                {
                    jj.localSystemCode = LastContractUpdateDay;
                }
                jj.infoT = "";
                // The three flag fields below are set only when their condition holds; otherwise
                // they keep whatever NetInfo's constructor gives them.
                if (isReload)
                {
                    jj.errorCode = "R";
                }
                if (InnerLoginFlag)
                {
                    jj.todayCanUse = "I";
                }
                if (needCompressData)
                {
                    jj.compress = "2";
                }
                SendString(jj);
            }
            catch (System.Exception ex)
            {

                // Any failure, including a file read in loadLocalContractData, is logged and the
                // request is not sent.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        /// <summary>
        /// Builds the quote subscription string "exchange,code;exchange,code;..." from four sources
        /// in order: the visible rows of the exchange tab, the selected row if it is off screen,
        /// held contracts, and legs of strategy orders that are still active. A strategy row
        /// (productType "D") is replaced by its leg contracts, and legs with no contract info are
        /// skipped. Duplicates are dropped by matching whole entries, so "DCE,a1" is kept out when it
        /// is already in the string. Returns "" when nothing qualifies or on an exception.
        /// </summary>
        private string generateMarketRequestString(string name, int selectedRowIndex, StockInfo selectedDataInfo)
        {
            // Entries are appended in place, so an exception midway returns whatever was built
            // before it was thrown.
            string reqStr = "";

            try
            {
                //行情更新请求包含当前合约，持仓合约和自选合约
                DataGridInfo dataGridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == name); //大连等交易所
                if (dataGridInfo != null)
                {
                    if (dataGridInfo.StockDataCollection != null && dataGridInfo.StockDataCollection.Count > 0)
                    {
                        // oldBeginRow..oldEndRow is an inclusive range. The Count check drops
                        // indices past the end: rows 10..30 over 25 items add rows 10..24 only.
                        for (int i = dataGridInfo.oldBeginRow; i <= dataGridInfo.oldEndRow; i++)
                        {
                            if (dataGridInfo.StockDataCollection.Count > i)
                            {
                                if (dataGridInfo.StockDataCollection[i].productType == "D")
                                {
                                    // A strategy row is matched to its definition by fCode. If no
                                    // definition is found, the row adds nothing at all, not even
                                    // its own code.
                                    StrategyCombination scobj = strategySelfDefineList.FirstOrDefault(p => p.fCode == dataGridInfo.StockDataCollection[i].code);
                                    if (scobj != null)
                                    {
                                        for (int j = 0; j < scobj.selfList.Count; j++)
                                        {
                                            HeYueInfo divHeyue = getHeyueInfoByCode(scobj.selfList[j].code);
                                            if (divHeyue == null)
                                                continue;
                                            string temp = divHeyue.jiaoyisuo_code + "," + scobj.selfList[j].code;
                                            if ((";" + reqStr + ";").IndexOf(";" + temp + ";") < 0)
                                            {
                                                if (reqStr == "")
                                                    reqStr += temp;
                                                else
                                                    reqStr += ";" + temp;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    string temp = dataGridInfo.StockDataCollection[i].jiaoyisuo + "," + dataGridInfo.StockDataCollection[i].code;
                                    if ((";" + reqStr + ";").IndexOf(";" + temp + ";") < 0)
                                    {
                                        if (reqStr == "")
                                            reqStr += temp;
                                        else
                                            reqStr += ";" + temp;
                                    }
                                }
                            }
                        }

                        // The selected row is added only when it lies outside the visible range,
                        // since a visible row is already in the string. selectedDataInfo is read
                        // without a null check, so any index other than -1 must come with its
                        // StockInfo, or the catch ends the build.
                        if (selectedRowIndex != -1)
                        {
                            if (selectedRowIndex > dataGridInfo.oldEndRow || selectedRowIndex < dataGridInfo.oldBeginRow)
                            {
                                if (selectedDataInfo.productType == "D")
                                {
                                    StrategyCombination scobj = strategySelfDefineList.FirstOrDefault(p => p.fCode == selectedDataInfo.code);
                                    if (scobj != null)
                                    {
                                        for (int j = 0; j < scobj.selfList.Count; j++)
                                        {
                                            HeYueInfo divHeyue = getHeyueInfoByCode(scobj.selfList[j].code);
                                            if (divHeyue == null)
                                                continue;
                                            string temp = divHeyue.jiaoyisuo_code + "," + scobj.selfList[j].code;
                                            if ((";" + reqStr + ";").IndexOf(";" + temp + ";") < 0)
                                            {
                                                if (reqStr == "")
                                                    reqStr += temp;
                                                else
                                                    reqStr += ";" + temp;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    string temp = selectedDataInfo.jiaoyisuo + "," + selectedDataInfo.code;
                                    if ((";" + reqStr + ";").IndexOf(";" + temp + ";") < 0)
                                    {
                                        if (reqStr == "")
                                            reqStr += temp;
                                        else
                                            reqStr += ";" + temp;
                                    }
                                }
                            }
                        }

                    }
                }
                //重新从持仓列表中加入
                if (ChiCangDataList != null && ChiCangDataList.Count > 0)
                {
                    for (int i = 0; i < ChiCangDataList.Count; i++)
                    {
                        // This first test looks for the whole code. A held contract whose code
                        // is already an entry, even under another exchange, is not added
                        // again.
                        if ((";" + reqStr + ";").IndexOf("," + ChiCangDataList[i].code + ";") < 0)
                        {
                            string temp = ChiCangDataList[i].jiaoyisuo_code + "," + ChiCangDataList[i].code;
                            if ((";" + reqStr + ";").IndexOf(";" + temp + ";") < 0)
                            {
                                if (reqStr == "")
                                    reqStr += temp;
                                else
                                    reqStr += ";" + temp;
                            }
                        }
                    }
                }
                // strategyAllOrderList is read even when the exchange tab or the holdings list
                // gave nothing, so live strategy legs are always part of the result.
                for (int i = 0; i < strategyAllOrderList.Count; i++)//加载策略需要用到的报价
                {
                    // An order whose status is any of the five listed constants is skipped; every
                    // other status keeps its legs subscribed.
                    if (strategyAllOrderList[i].status != Constants.TRADE_STATUS_WANQUAN && strategyAllOrderList[i].status != Constants.TRADE_STATUS_YICHEDAN && strategyAllOrderList[i].status != Constants.TRADE_STATUS_YICHEYUDAN && strategyAllOrderList[i].status != Constants.TRADE_STATUS_FILLEDEXCEPTION && strategyAllOrderList[i].status != Constants.TRADE_STATUS_ZHILING_FAIL)
                    {
                        // The order's StockInfo is looked up by code, and orders whose code is not
                        // found are skipped.
                        StockInfo stockinfo = getStockInfoByCode(strategyAllOrderList[i].code);
                        if (stockinfo == null)
                            continue;
                        // Legs here come from stockinfo.strategyInfo, not from
                        // strategySelfDefineList. Each entry is keyed by divHeyue.code, not by the
                        // leg's own code.
                        foreach (StrategyDetailDef hyinfo in stockinfo.strategyInfo.selfList)
                        {
                            HeYueInfo divHeyue = getHeyueInfoByCode(hyinfo.code);
                            if (divHeyue == null)
                                continue;

                            string temp = divHeyue.jiaoyisuo_code + "," + divHeyue.code;
                            if ((";" + reqStr + ";").IndexOf(";" + temp + ";") < 0)
                            {
                                if (reqStr == "")
                                    reqStr += temp;
                                else
                                    reqStr += ";" + temp;
                            }
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {

                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "generateMarketRequestString");
            }
            return reqStr;

        }
        private bool hasCMEMarketRight(StockInfo heyue)
        {
            bool flag = true;

            try
            {
            }
            catch (System.Exception ex)
            {
                logException(ex);

            }
            return flag;



        }
        /// <summary>
        /// Returns only the holdings not yet in currMarketRequestStr and appends the same entries
        /// to it, so a second call with unchanged holdings returns "". ChiCangDataList is checked
        /// first, then holdDataListInner; a code held in both is added once, because
        /// currMarketRequestStr grows as soon as an entry is added.
        /// </summary>
        private string generateAddMarketRequestString()
        {
            string reqStr = "";
            try
            {
                for (int i = 0; i < ChiCangDataList.Count; i++)
                {
                    // Wrapping in ";" lets the last entry match ",code;". For example, with
                    // currMarketRequestStr "DCE,a1" the test reads ";DCE,a1;", finds ",a1;", and
                    // skips a1 under any exchange.
                    if ((";" + currMarketRequestStr + ";").IndexOf("," + ChiCangDataList[i].code + ";") < 0)
                    {
                        StockInfo heyue = getStockInfoByCode(ChiCangDataList[i].code);
                        if (!hasCMEMarketRight(heyue))
                        {
                            continue;
                        }
                        // reqStr and currMarketRequestStr must both be extended together; dropping
                        // the second would let the same holding be returned again on the next
                        // call.
                        if (reqStr == "")
                        {
                            reqStr += ChiCangDataList[i].jiaoyisuo_code + "," + ChiCangDataList[i].code;
                        }
                        else
                        {
                            reqStr += ";" + ChiCangDataList[i].jiaoyisuo_code + "," + ChiCangDataList[i].code;
                        }
                        if (currMarketRequestStr == "")
                        {
                            currMarketRequestStr += ChiCangDataList[i].jiaoyisuo_code + "," + ChiCangDataList[i].code;
                        }
                        else
                        {
                            currMarketRequestStr += ";" + ChiCangDataList[i].jiaoyisuo_code + "," + ChiCangDataList[i].code;
                        }
                    }
                }
                // Same test and double append as above, for the second holdings list. Neither list
                // is null-checked here, unlike in generateMarketRequestString.
                for (int i = 0; i < holdDataListInner.Count; i++)
                {
                    if ((";" + currMarketRequestStr + ";").IndexOf("," + holdDataListInner[i].code + ";") < 0)
                    {
                        StockInfo heyue = getStockInfoByCode(holdDataListInner[i].code);
                        if (!hasCMEMarketRight(heyue))
                        {
                            continue;
                        }
                        if (reqStr == "")
                        {
                            reqStr += holdDataListInner[i].jiaoyisuo_code + "," + holdDataListInner[i].code;
                        }
                        else
                        {
                            reqStr += ";" + holdDataListInner[i].jiaoyisuo_code + "," + holdDataListInner[i].code;
                        }
                        if (currMarketRequestStr == "")
                        {
                            currMarketRequestStr += holdDataListInner[i].jiaoyisuo_code + "," + holdDataListInner[i].code;
                        }
                        else
                        {
                            currMarketRequestStr += ";" + holdDataListInner[i].jiaoyisuo_code + "," + holdDataListInner[i].code;
                        }
                    }
                }


            }
            catch (System.Exception ex)
            {

                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "generateAddMarketRequestString");
            }
            return reqStr;
        }
        /// <summary>
        /// Sends a settle-price request on the market connection picked by its exchange code. It
        /// does so only when that connection exists and its status is TRADE_NETSTATUS_OK; otherwise
        /// nothing is sent and nothing is logged.
        /// </summary>
        public void sendSettlePriceRequestMsg()
        {
            try
            {
                //如果是芝加哥， 发送结算价格请求包
                TcpConnectionObj cmeConnectObj = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "CME");
                if (cmeConnectObj != null && cmeConnectObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                {
                    NetInfo jj = new NetInfo();
                    jj.code = CommandCode.GetSettlePrice;
                    // The request is logged only when SendData reports success, so a failed send
                    // leaves no entry in requestInfoLog.
                    if (cmeConnectObj.SendData(jj))
                    {
                        requestInfoLog.log(LogLevel.IMPORTANT, jj.MyToString());
                    }


                }
            }
            catch (System.Exception ex)
            {

                logException(ex);
            }

        }
        /// <summary>
        /// Writes a marker line to requestInfoLog, then sends the request through
        /// sendMarketDataRequestMessage, so each holdings update shows up in the request log before
        /// its request.
        /// </summary>
        public void sendAddMarketDataRequestMessage()
        {
            try
            {
                requestInfoLog.log(LogLevel.IMPORTANT, "持仓数据更新后请求行情");
                sendMarketDataRequestMessage();
            }
            catch (System.Exception ex)
            {

                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "sendAddMarketDataRequestMessage");
            }
        }
        /// <summary>
        /// Window message hook that handles WM_GETMINMAXINFO only once per window state change.
        /// isWindowStateChanged is a one-shot flag that is cleared after the first such message. It
        /// returns IntPtr.Zero, and leaves handled false for every other message, so normal
        /// processing goes on.
        /// </summary>
        protected virtual IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                switch (msg)
                {
                    case 0x0024:/* WM_GETMINMAXINFO */
                        if (isWindowStateChanged)
                        {
                            // FullScreenManager fills in the MINMAXINFO that lParam points to, and
                            // handled is set so the default handler does not overwrite it.
                            FullScreenManager.WmGetMinMaxInfo(hwnd, lParam);
                            isWindowStateChanged = false;
                            handled = true;
                        }

                        break;
                }
            }
            catch (System.Exception ex)
            {

                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Applies an error reply to the order list. The reply is logged first, then dropped unless
        /// it holds both "[" and "]". Replies starting with one of the two order prefixes carry an
        /// 8-character prefix, a 20-character system number and the error text from index 32.
        /// </summary>
        private void doErrorResponse(string outstr)
        {
            try
            {
                errorMsgLog.log(LogLevel.IMPORTANT, outstr);

                if (outstr.IndexOf("[") < 0 || outstr.IndexOf("]") < 0)
                    return;

                // For example, in "ORDER001" followed by a 20-character number, Substring(8, 20)
                // takes that number and Substring(32) takes the rest. A reply shorter than 32
                // characters makes Substring throw, and the catch logs it.
                if (outstr.StartsWith("ORDER001"))//下单
                {
                    string systemNo = outstr.Substring(8, 20);
                    // Only the first order with a matching systemNo is marked; the loop stops at
                    // the break.
                    for (int i = 0; i < WeiTuoDataList.Count; i++)
                    {
                        if (WeiTuoDataList[i].systemNo.Equals(systemNo))
                        {
                            WeiTuoDataList[i].status = Constants.TRADE_STATUS_ZHILING_FAIL;
                            WeiTuoDataList[i].cellFontColor = System.Windows.Media.Brushes.Red;
                            WeiTuoDataList[i].responseInfo = outstr.Substring(32);
                            break;
                        }
                    }

                }
                else if (outstr.StartsWith("CANCEL01")) //撤单
                {
                    if (outstr.IndexOf("[40027]") >= 0)//过滤报单操作重复,50%CPU
                        return;
                    // Same layout and handling as the order branch, applied to the order being
                    // cancelled.
                    string systemNo = outstr.Substring(8, 20);
                    for (int i = 0; i < WeiTuoDataList.Count; i++)
                    {
                        if (WeiTuoDataList[i].systemNo.Equals(systemNo))
                        {
                            WeiTuoDataList[i].status = Constants.TRADE_STATUS_ZHILING_FAIL;
                            WeiTuoDataList[i].cellFontColor = System.Windows.Media.Brushes.Red;
                            WeiTuoDataList[i].responseInfo = outstr.Substring(32);
                            break;
                        }
                    }
                }
                else if (outstr.StartsWith("OPNINTER"))//查询持仓
                {
                    string systemNo = outstr.Substring(8, 20);

                }
            }
            catch (System.Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "doerrorresponse");

            }

        }


        /// <summary>
        /// Routes a WM_COPYDATA reply by its dwData value. The error handling and the incremental
        /// quote handlers run on started Tasks, so the message handler returns without waiting for
        /// them. Values with no case are ignored.
        /// </summary>
        private void dealResponseData(Win32API.COPYDATASTRUCT lParam2, string outstr)
        {
            try
            {
                switch ((int)lParam2.dwData)
                {
                    case 23:
                        break;
                    case 24://交易错误响应

                        Task task24 = new Task(() => doErrorResponse(outstr));
                        task24.Start();
                        break;
                    case 25:
                        break;
                    case 28://报价初始化
                        // Snapshot lines are only collected when no market server is in use, and
                        // only those starting with the tested prefix; marketDataFullList is
                        // appended to here without a lock.
                        if (!isUseMarketServer)
                        {
                            if (outstr.StartsWith("KOFUSISE"))
                            {
                                marketDataFullList.Add(outstr);
                            }
                        }
                        break;
                  case 29://增量行情
                        // Incremental lines are processed only after the start command has been
                        // enabled through beginGetCastHangQingData and only without a market
                        // server. Each line starts its own Task, so two lines can be applied in
                        // either order.
                        if(beginGetCastHangQingData) {
                        if (!isUseMarketServer)
                        {
                        if (outstr.StartsWith("KOFUDEAL"))
                        {
                            Task task4 = new Task(() => updateMarketFilledData(outstr));
                            task4.Start();

                        }
                        else if (outstr.StartsWith("KOFUHOGA"))
                        {
                            Task task5 = new Task(() => updateMarketPriceData(outstr));
                            task5.Start();
                        }
                        }
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {

                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "dealresponsedata");
            }
        }
        /// <summary>
        /// Applies one fill. paramObjs is read by position: index 0 is the detail record, index 3
        /// the own-fill record. Each list is locked on its own while the new record is inserted at
        /// index 0, so the newest fill shows first.
        /// </summary>
        private void frush_FilledData(object[] paramObjs)
        {
            {
                try
                {

                    ChengJiaoDetailInfo chengjiaoDetailInfo = paramObjs[0] as ChengJiaoDetailInfo;

                    WeiTuoInfo weituoInfo = paramObjs[8] as WeiTuoInfo;
                    lock (ChengJiaoDetailDataList)
                    {
                        ChengJiaoDetailDataList.Insert(0, chengjiaoDetailInfo);
                    }
                    lock (ChengJiaoDetailDataListDisplay)
                    {
                        ChengJiaoDetailDataListDisplay.Insert(0, chengjiaoDetailInfo);
                    }

                    ChengJiaoSelfInfo chengjiaoSelfInfo = paramObjs[3] as ChengJiaoSelfInfo;
                    // The own-fill record is added only when it is non-null and has an account
                    // number; a missing one still lets the detail record and holdings refresh go
                    // through.
                    if (chengjiaoSelfInfo != null && !Utils.isNull(chengjiaoSelfInfo.accountNo))
                    {
                        lock (ChengJiaoSelfDataList)
                        {
                            ChengJiaoSelfDataList.Insert(0, chengjiaoSelfInfo);
                        }
                    }

                    // The holdings and their totals hint are refreshed after the fill lists, so
                    // they are recomputed from the lists that now hold the new fill.
                    frush_ChiCangData();
                    frush_ChiCang_Total_Hint();

                    // filledDataOnDoingFlag is cleared here and again in finally, so it ends up
                    // false even when a step above throws.
                    filledDataOnDoingFlag = false;
                    // The fill sound plays only when the notice setting is exactly "1".
                    if (xiadanInfo.Normal_Filled_Notice_Flag == "1")
                    {
                        playVoice(filledSoundFile);
                    }

                }
                catch (ZDException ex)
                {
                    new ZDException(ex, exceptionMsgLog, ZDException.ISWriteLog.FALSE);
                }
                catch (System.Exception ex)
                {
                    new ZDException(ex, modalName, className, "frush_filleddata", LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.FALSE);
                }
                finally
                {
                    filledDataOnDoingFlag = false;
                }

            }
        }
        /// <summary>
        /// Nets the buy and sell counts of a holding, then copies them into the matching
        /// ChiCangDataList row, which is matched by code and holdType. Counts are strings that go
        /// through Utils.PaseInt; for example, sale "5" and buy "3" become sale "2" and buy "0".
        /// </summary>
        private void updateChicangDisplay(ChiCangInfo chicangInfo)
        {
            try
            {

                // 计算持仓数据
                if (Utils.PaseInt(chicangInfo.totalHoldSaleNumber) > Utils.PaseInt(chicangInfo.totalHoldBuyNumber))
                {
                    chicangInfo.totalHoldSaleNumber = (Utils.PaseInt(chicangInfo.totalHoldSaleNumber) - Utils.PaseInt(chicangInfo.totalHoldBuyNumber)).ToString();
                    chicangInfo.totalHoldBuyNumber = "0";
                }
                else if (Utils.PaseInt(chicangInfo.totalHoldSaleNumber) < Utils.PaseInt(chicangInfo.totalHoldBuyNumber))
                {
                    chicangInfo.totalHoldBuyNumber = (Utils.PaseInt(chicangInfo.totalHoldBuyNumber) - Utils.PaseInt(chicangInfo.totalHoldSaleNumber)).ToString();
                    chicangInfo.totalHoldSaleNumber = "0";
                }

                // Without a matching row the netted values are not stored anywhere; only
                // chicangInfo itself has been changed.
                ChiCangInfo chicangItem = ChiCangDataList.FirstOrDefault(p => p.code == chicangInfo.code && p.holdType == chicangInfo.holdType);
                if (chicangItem != null && !Utils.isNull(chicangItem.code))
                {
                    // Average prices are reformatted through Utils.getFormatMoney rather than
                    // copied raw.
                    chicangItem.totalHoldBuyAdvPrice = Utils.getFormatMoney(chicangInfo.totalHoldBuyAdvPrice);
                    chicangItem.totalHoldSaleAdvPrice = Utils.getFormatMoney(chicangInfo.totalHoldSaleAdvPrice);

                    chicangItem.totalHoldBuyNumber = chicangInfo.totalHoldBuyNumber;
                    chicangItem.totalHoldSaleNumber = chicangInfo.totalHoldSaleNumber;

                    // The removal test compares strings with "0", so it depends on the netting
                    // above having written plain integer strings.
                    if (chicangItem.totalHoldSaleNumber.Equals("0") && chicangItem.totalHoldBuyNumber.Equals("0"))
                    {
                        if (chicangItem != null && !Utils.isNull(chicangItem.code))
                        {
                            lock (ChiCangDataList)
                            {
                                ChiCangDataList.Remove(chicangItem);
                            }
                        }
                        // The totals entry is removed only when its own counts also parse to zero;
                        // a totals entry with any count left stays in chicangTotalList.
                        ChiCangInfo chicangtotalItem = chicangTotalList.FirstOrDefault(p => p.code == chicangInfo.code && p.holdType == chicangInfo.holdType);
                        if (chicangtotalItem != null && Utils.PaseInt(chicangtotalItem.totalHoldSaleNumber) == 0 && Utils.PaseInt(chicangtotalItem.totalHoldBuyNumber) == 0)
                        {
                            lock (chicangTotalList)
                            {
                                chicangTotalList.Remove(chicangtotalItem);
                            }
                        }
                    }
                }
            }

            catch (ZDException ex)
            {
                new ZDException(ex, exceptionMsgLog, ZDException.ISWriteLog.FALSE);
            }
            catch (System.Exception ex)
            {
                new ZDException(ex, modalName, className, "updateChicangDisplay", LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.FALSE);
            }
        }

        /// <summary>
        /// Copies a holding field by field into a new object. The four display brushes are not
        /// copied but set from the window's current other_brush_* values. On any exception it
        /// returns an empty ChiCangInfo rather than null.
        /// </summary>
        private ChiCangInfo cloneChiCangInfo(ChiCangInfo chicangInfo)
        {
            try
            {
                ChiCangInfo chicangclInfo = new ChiCangInfo();
                chicangclInfo.accountNo = chicangInfo.accountNo;
                chicangclInfo.currencyName = chicangInfo.currencyName;
                chicangclInfo.code = chicangInfo.code;
                chicangclInfo.name = chicangInfo.name;
                chicangclInfo.deliveryDate = chicangInfo.deliveryDate;
                chicangclInfo.buySale = chicangInfo.buySale;
                chicangclInfo.codeType = chicangInfo.codeType;
                chicangclInfo.tradeAddress = chicangInfo.tradeAddress;
                chicangclInfo.jiaoyisuo_code = chicangInfo.jiaoyisuo_code;
                chicangclInfo.tradeAccountNo = chicangInfo.tradeAccountNo;
                chicangclInfo.totalHoldBuyAdvPrice = chicangInfo.totalHoldBuyAdvPrice;
                chicangclInfo.totalHoldBuyNumber = chicangInfo.totalHoldBuyNumber;
                chicangclInfo.totalHoldSaleAdvPrice = chicangInfo.totalHoldSaleAdvPrice;
                chicangclInfo.totalHoldSaleNumber = chicangInfo.totalHoldSaleNumber;
                chicangclInfo.holdType = chicangInfo.holdType;

                chicangclInfo.openPrice = chicangInfo.openPrice;
                chicangclInfo.status = chicangInfo.status;
                chicangclInfo.dotLen = chicangInfo.dotLen;
                chicangclInfo.openPriceAct = chicangInfo.openPriceAct;
                chicangclInfo.totalHoldSaleAdvPriceAct = chicangInfo.totalHoldSaleAdvPriceAct;
                chicangclInfo.totalHoldBuyAdvPriceAct = chicangInfo.totalHoldBuyAdvPriceAct;
                chicangclInfo.holdMargin = chicangInfo.holdMargin;
                chicangclInfo.headerBackColor = other_brush_back_header;
                chicangclInfo.headerFontColor = other_brush_font_header;
                chicangclInfo.dataBackColor = other_brush_back_data;
                chicangclInfo.dataFontColor = other_brush_font_data;
                return chicangclInfo;
            }
            catch (System.Exception ex)
            {

                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "clonechicanginfo");
                return new ChiCangInfo();
            }

        }
        /// <summary>
        /// Field-by-field copy of an own-fill record, with its display brushes reset to the
        /// window's current values. On an exception it returns an empty ChengJiaoSelfInfo.
        /// </summary>
        private ChengJiaoSelfInfo cloneChengJiaoSelfInfo(ChengJiaoSelfInfo chengjiaoSelfInfo)
        {
            try
            {
                ChengJiaoSelfInfo chengjiaoclonSelfInfo = new ChengJiaoSelfInfo();
                chengjiaoclonSelfInfo.accountNo = chengjiaoSelfInfo.accountNo;
                chengjiaoclonSelfInfo.currencyName = chengjiaoSelfInfo.currencyName;
                chengjiaoclonSelfInfo.buy_orderNo = chengjiaoSelfInfo.buy_orderNo;
                chengjiaoclonSelfInfo.code = chengjiaoSelfInfo.code;
                chengjiaoclonSelfInfo.name = chengjiaoSelfInfo.name;
                chengjiaoclonSelfInfo.okAdvPrice = chengjiaoSelfInfo.okAdvPrice;
                chengjiaoclonSelfInfo.okNumber = chengjiaoSelfInfo.okNumber;
                chengjiaoclonSelfInfo.sale_orderNo = chengjiaoSelfInfo.sale_orderNo;
                chengjiaoclonSelfInfo.time = chengjiaoSelfInfo.time;
                chengjiaoclonSelfInfo.tradeAddress = chengjiaoSelfInfo.tradeAddress;
                chengjiaoclonSelfInfo.jiaoyisuo_code = chengjiaoSelfInfo.jiaoyisuo_code;
                chengjiaoclonSelfInfo.headerBackColor = other_brush_back_header;
                chengjiaoclonSelfInfo.headerFontColor = other_brush_font_header;
                chengjiaoclonSelfInfo.dataBackColor = other_brush_back_data;
                chengjiaoclonSelfInfo.dataFontColor = other_brush_font_data;
                return chengjiaoclonSelfInfo;
            }
            catch (System.Exception ex)
            {

                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "clonechengjiaoseldinfo");
                return new ChengJiaoSelfInfo();
            }
        }

        /// <summary>
        /// Copies a fill record and restyles it. cellFontColor is derived from buySale and
        /// cellFontColor2 from addReduce, so the copy's colours follow its current values, not the
        /// source's colours. On an exception it returns an empty ChengJiaoInfo.
        /// </summary>
        private ChengJiaoInfo cloneChengJiaoInfo(ChengJiaoInfo chengjiaoInfo)
        {
            try
            {
                ChengJiaoInfo chengclonInfo = new ChengJiaoInfo();
                chengclonInfo.addReduce = chengjiaoInfo.addReduce;
                chengclonInfo.accountNo = chengjiaoInfo.accountNo;
                chengclonInfo.currencyName = chengjiaoInfo.currencyName;
                chengclonInfo.buySale = chengjiaoInfo.buySale;
                chengclonInfo.code = chengjiaoInfo.code;
                chengclonInfo.codeType = chengjiaoInfo.codeType;
                chengclonInfo.name = chengjiaoInfo.name;
                chengclonInfo.okAdvPrice = chengjiaoInfo.okAdvPrice;
                chengclonInfo.okNumber = chengjiaoInfo.okNumber;
                chengclonInfo.time = chengjiaoInfo.time;
                chengclonInfo.tradeAddress = chengjiaoInfo.tradeAddress;
                chengclonInfo.jiaoyisuo_code = chengjiaoInfo.jiaoyisuo_code;
                chengclonInfo.headerBackColor = other_brush_back_header;
                chengclonInfo.headerFontColor = other_brush_font_header;
                chengclonInfo.dataBackColor = other_brush_back_data;
                chengclonInfo.dataFontColor = other_brush_font_data;
                chengclonInfo.cellFontColor = Utils.getBuySaleFontColor(chengjiaoInfo.buySale);
                chengclonInfo.cellFontColor2 = Utils.getKaiPingFontColor(chengjiaoInfo.addReduce);
                return chengclonInfo;
            }
            catch (System.Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "clonechengjiaoinfo");
                return new ChengJiaoInfo();
            }
        }

        /// <summary>
        /// Copies every listed field of a fill detail and restyles it like cloneChengJiaoInfo.
        /// Unlike the other clone helpers, it returns null on an exception, so callers must check
        /// for null.
        /// </summary>
        private ChengJiaoDetailInfo cloneChengJiaoDetailInfo(ChengJiaoDetailInfo chengjiaoDetailInfo)
        {
            try
            {
                ChengJiaoDetailInfo chengclonInfo = new ChengJiaoDetailInfo();
                chengclonInfo.accountName = chengjiaoDetailInfo.accountName;
                chengclonInfo.accountNo = chengjiaoDetailInfo.accountNo;
                chengclonInfo.currencyName = chengjiaoDetailInfo.currencyName;
                chengclonInfo.addReduce = chengjiaoDetailInfo.addReduce;
                chengclonInfo.beforeAmendNumber = chengjiaoDetailInfo.beforeAmendNumber;
                chengclonInfo.beforeCancelNumber = chengjiaoDetailInfo.beforeCancelNumber;
                chengclonInfo.beforeNumber = chengjiaoDetailInfo.beforeNumber;
                chengclonInfo.buySale = chengjiaoDetailInfo.buySale;
                chengclonInfo.code = chengjiaoDetailInfo.code;
                chengclonInfo.codeType = chengjiaoDetailInfo.codeType;
                chengclonInfo.name = chengjiaoDetailInfo.name;
                chengclonInfo.filledNo = chengjiaoDetailInfo.filledNo;
                chengclonInfo.HTSCode = chengjiaoDetailInfo.HTSCode;
                chengclonInfo.liuNo = chengjiaoDetailInfo.liuNo;
                chengclonInfo.localNo = chengjiaoDetailInfo.localNo;
                chengclonInfo.menberNo = chengjiaoDetailInfo.menberNo;
                chengclonInfo.okAdvPrice = chengjiaoDetailInfo.okAdvPrice;
                chengclonInfo.okNumber = chengjiaoDetailInfo.okNumber;
                chengclonInfo.openAdvPrice = chengjiaoDetailInfo.openAdvPrice;
                chengclonInfo.openAmount = chengjiaoDetailInfo.openAmount;
                chengclonInfo.openCode = chengjiaoDetailInfo.openCode;
                chengclonInfo.openNowPrice = chengjiaoDetailInfo.openNowPrice;
                chengclonInfo.openOrderQuantity = chengjiaoDetailInfo.openOrderQuantity;
                chengclonInfo.openProfit = chengjiaoDetailInfo.openProfit;
                chengclonInfo.openQuantity = chengjiaoDetailInfo.openQuantity;
                chengclonInfo.orderNo = chengjiaoDetailInfo.orderNo;
                chengclonInfo.restNumber = chengjiaoDetailInfo.restNumber;
                chengclonInfo.reverseTradeType = chengjiaoDetailInfo.reverseTradeType;
                chengclonInfo.shouxufei = chengjiaoDetailInfo.shouxufei;
                chengclonInfo.systemNo = chengjiaoDetailInfo.systemNo;
                chengclonInfo.time = chengjiaoDetailInfo.time;
                chengclonInfo.toubao = chengjiaoDetailInfo.toubao;
                chengclonInfo.tradeAccountNo = chengjiaoDetailInfo.tradeAccountNo;
                chengclonInfo.tradeAddress = chengjiaoDetailInfo.tradeAddress;
                chengclonInfo.jiaoyisuo_code = chengjiaoDetailInfo.jiaoyisuo_code;
                chengclonInfo.tradePrice = chengjiaoDetailInfo.tradePrice;
                chengclonInfo.tradeType = chengjiaoDetailInfo.tradeType;
                chengclonInfo.xiweiNo = chengjiaoDetailInfo.xiweiNo;
                chengclonInfo.zuheType = chengjiaoDetailInfo.zuheType;
                chengclonInfo.selfFilledNum = chengjiaoDetailInfo.selfFilledNum;
                chengclonInfo.headerBackColor = other_brush_back_header;
                chengclonInfo.headerFontColor = other_brush_font_header;
                chengclonInfo.dataBackColor = other_brush_back_data;
                chengclonInfo.dataFontColor = other_brush_font_data;
                chengclonInfo.cellFontColor = Utils.getBuySaleFontColor(chengjiaoDetailInfo.buySale);
                chengclonInfo.cellFontColor2 = Utils.getKaiPingFontColor(chengjiaoDetailInfo.addReduce);
                chengclonInfo.pingcangNumber = chengjiaoDetailInfo.pingcangNumber;
                chengclonInfo.deliveryDate = chengjiaoDetailInfo.deliveryDate;
                return chengclonInfo;
            }
            catch (System.Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                return null;
            }
        }

       
    }

}
