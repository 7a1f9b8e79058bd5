/*
 * Shows the intraday tick chart and quote panel for one contract by hosting a WPF TickCanvas
 * inside this WinForms form, and is driven by a host through SetInInfo messages. Loading or
 * switching a contract goes through sendMessageBeforeLoad, which reads any cached bars from file
 * and raises a type "3" request to the host; the type "5" reply reaches createTickData, which
 * merges it into lstAll, saves it and draws it. Live quotes (type "1") go to updateTickData, which
 * queues trades in queMarket until isCreate is true and afterwards appends them to lstAll and the
 * canvas. Both the history and live paths run on the UI thread through Invoke, and lockUpdate also
 * serializes live updates with style refreshes.
 */
namespace ActivityLibraryMarket
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using System.Threading;
    using CommonClassLib;
    using CommonFunction;
    using ClassLibraryGlobalValue;
    using ActivityLibraryComFunction;
    using CybeRa.common;
    
    
    public partial class MarketPicForm : Form,IfForm
    {
        /// <summary>
        /// Host window used for stock lookups, logging and hiding WinForm_Tick. Most paths
        /// dereference it without a null check, so it must be assigned before any message arrives.
        /// </summary>
        public CybeRa.MainWindow mainWin;
        private bool formMax = false;
        /// <summary>
        /// Exchange, contract and k-line type being shown. Messages "0" and "2" set it, and every
        /// load, lookup and file path reads it.
        /// </summary>
        private KLineInfo klInfo = null;
        /// <summary>
        /// Bars in time order with the newest last. Its last element sets the start of the next
        /// history request and is the reference for merging queued and live ticks.
        /// </summary>
        private List<MarketDataForAly> lstAll = new List<MarketDataForAly>();
        /// <summary>
        /// Holds trade quotes that arrive while isCreate is false. Callers lock on the queue
        /// itself, and createTickData drains it after history is merged.
        /// </summary>
        private Queue<MarketInfo> queMarket = null;
        private MarketDataAnalysis marketDataAnalysis = null;
        /// <summary>
        /// Becomes true once history has been drawn, on message "8", or when SetInInfo fails. While
        /// it is false, live trades are only queued.
        /// </summary>
        private bool isCreate = false;
        private Dictionary<string, MarketDataForAly> lstYClose = null;
        /// <summary>
        /// Reference price for every tick, taken from the quote's oldClose. When it is 0, tOpen is
        /// used instead.
        /// </summary>
        private float yClose =0;
        private float tOpen = 0;
        /// <summary>
        /// Exists only after OnLoad has run outside design mode. Before that every canvas call in
        /// this class throws, and the local catch logs the exception.
        /// </summary>
        private WpfPicture.Tick.TickCanvas myTickCanvas;

        private double tickHPer;
        private float formOldHigh;
        
        /// <summary>
        /// Quote panel data. Every path that fills it recreates it if it is null.
        /// </summary>
        FiveMarketData fiveDate;
        // 品种信息
        CybeRa.StockInfo stockInfo;
        // 定义接收消息ID
        private Int32 myMessageID = 0;
        /// <summary>
        /// Held by updateTickData and by the message "7" colour refresh, so a restyle never
        /// interleaves with adding a tick.
        /// </summary>
        private object lockUpdate = new object();

        private int formIsChild; // 0-顶级窗口 非0子窗口


        /// <summary>
        /// Outgoing channel to the host. Only FormClosed checks it for null, so the host must
        /// subscribe before sending messages "0", "2", "9", "10" or "SelectedFrom", and before the
        /// canvas raises keys 5 or 6.
        /// </summary>
        public event InfoEventHandler.FormInfoEventHandler fInfoEvent;
        // 是否刷新读取数据
        private bool isRefresh = false;
        // 每天4点起始时间（：）
        DateTime todayfrom = GlobalValue.tradeDay;

        /// <summary>
        /// Write-only. Assigning the current value again does nothing, and the stored value is read
        /// only when the form closes.
        /// </summary>
        public int FormIsChild 
        {
            set
            {
                if (formIsChild != value)
                {
                    formIsChild = value;
                }
            }
        }
        public MarketPicForm()
        {
            try
            {
                // The designer sets up panColor with a 2-pixel padding around panPic, which holds
                // both the wait label and the canvas host.
                InitializeComponent();
                Function.readFormControlText(this, this.GetType().Name);
                // The designer colours the border panel red. Resetting it to Control hides the
                // border until setPanColor is called.
                panColor.BackColor = SystemColors.Control;
                marketDataAnalysis = new MarketDataAnalysis();
                queMarket = new Queue<MarketInfo>();
                fiveDate = new FiveMarketData();
                // The handle does not exist yet, so this takes the direct branch of
                // setVisableLblWait instead of Invoke.
                setVisableLblWait(false);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                if (!DesignMode)
                {
                    // The canvas is built here rather than in the constructor and becomes the
                    // ElementHost child. The event subscription and styling below need it to
                    // exist.
                    myTickCanvas = new WpfPicture.Tick.TickCanvas();
                    elementHost1.Child = this.myTickCanvas;
                    this.myTickCanvas.FormButton = "10011";
                    this.myTickCanvas.FivePicSee = 1;
                }
                // This black default is immediately replaced by the style's PIC_BACK_COLOR inside
                // setKlineColor.
                myTickCanvas.DrawBackColor = System.Windows.Media.Color.FromRgb(0, 0, 0);

                myTickCanvas.uInfoEvent += new WpfPicture.UserControlInfoEvent.UserControlInfoHandler(myTickCanvasSendInfo);

                setKlineColor();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        public void SetInInfo(InfoClass info)
        {
            try
            {
                // Dispatches on the MesType string. Unknown types fall through and do nothing.
                if ("0".Equals(info.MesType))   
                {
                    klInfo = (KLineInfo)info.ob;
                    // Message "0" requests history straight away. It does not clear the canvas or
                    // queue the way changeContractNo does.
                    sendMessageBeforeLoad(true);
                }
                else if ("1".Equals(info.MesType))  
                {
                    // Invoke runs updateTickData on the UI thread and blocks this caller until it
                    // finishes. The form handle must already exist for this to work.
                    this.Invoke(new UpdateKV(updateTickData), ((CybeRa.StockInfo)info.ob).MarketData);
                }
                else if ("5".Equals(info.MesType))  
                {
                    List<string> msg = null;
                    if (info.ob != null)
                    {
                        msg = (List<string>)info.ob;
                    }
                    // Sleeps the calling thread in 200 ms steps until the handle exists, because
                    // Invoke needs it. This branch therefore has to be called from a thread other
                    // than the form's UI thread.
                    while (this.Created == false)
                    {
                        Thread.Sleep(200);
                    }
                    this.Invoke(new CreateKV(createTickData), msg);
                }
                else if ("6".Equals(info.MesType))
                {
                    // Whatever the previous contents were, the dictionary ends up either empty or
                    // replaced by the result parsed from the message text.
                    if (lstYClose != null)
                    {
                        lstYClose.Clear();                
                    }
                    else
                    {
                        lstYClose = new Dictionary<string, MarketDataForAly>();
                    }
                    if (info.ob != null)
                    {
                        lstYClose = marketDataAnalysis.convertYCloseFromMessage((string)info.ob);
                    }
                }
                else if ("2".Equals(info.MesType))
                {
                    klInfo = (KLineInfo)info.ob;
                    changeContractNo(true);
                }
                else if ("8".Equals(info.MesType))
                {
                    isCreate = true;
                    setVisableLblWait(false);
                }
                else if ("9".Equals(info.MesType))
                {
                    changeContractNo(false);
                }
                else if ("10".Equals(info.MesType))
                {
                    changeContractNo(true);
                }
                else if ("12".Equals(info.MesType))
                {
                    if (myTickCanvas != null)
                    {
                        // Message "12" refreshes only the quote panel from the global market data
                        // for the current contract. It needs klInfo to be set already.
                        stockInfo = mainWin.getStockInfoByCode(klInfo.commodityNo + klInfo.contactNo);
                        if (stockInfo != null)
                        {
                            if (fiveDate == null)
                            {
                                fiveDate = new FiveMarketData();
                            }
                            MarketInfo info1 = GlobalFunction.getMarketData(klInfo.commodityNo + klInfo.contactNo);
                            MarketCommon.copyMarketDisplayToInfo(fiveDate, info1);
                            myTickCanvas.ModifyFiveInfo(fiveDate);
                        }
                    }
                }
                else if ("SelectedFrom".Equals(info.MesType))
                {
                    // Echoes the selection back with this form's Name so the host can tell which
                    // form raised it. Focus then moves to the canvas.
                    InfoClass info1 = new InfoClass();
                    info1.MesType = "SelectedFrom";
                    info1.ob = this.Name;
                    fInfoEvent(this, new InfoEventHandler(info1));

                    myTickCanvas.Focus();
                }
                else if (info.MesType == "7") //背景颜色
                {
                    // Re-enters itself on the UI thread and returns, so the style refresh always
                    // runs on the UI thread while holding lockUpdate.
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new System.Action(() => SetInInfo(info)));
                        return;
                    }
                    lock (lockUpdate)
                    {
                        setKlineColor();
                    }
                }
                else if (info.MesType == "key_Press")
                {
                    this.myTickCanvas.KeyPress((string)info.ob);
                }
            }
            catch (Exception ex)
            {
                // Marking the form as created and hiding the wait label keeps a failed message
                // from leaving the form stuck in the waiting state.
                isCreate = true;
                setVisableLblWait(false);
                logException(ex);
            }
        }
       
        //发送消息
        private void sendMessageBeforeLoad(bool isLoad)
        {
            // Starts a history load: it shows the wait label, refreshes the reference prices and
            // quote panel, works out a time window, and asks the host for data. The reply later
            // arrives as message "5".
            try
            {
                setVisableLblWait(true); //显示等待消息
                string firstTime = null;
                // Per-commodity DST and trading-session settings must be in place before
                // getSingleTradeTimeInfoBySW is called below.
                marketDataAnalysis.setSingeDstInfo(klInfo.exChangeNo, klInfo.commodityNo, GlobalValue.lstDstInfo);
                marketDataAnalysis.setSingeTradeTime(klInfo.commodityNo, GlobalValue.lstTradeTimeInfo);

                stockInfo = mainWin.getStockInfoByCode(klInfo.commodityNo + klInfo.contactNo);
                if (stockInfo != null)
                {
                    yClose = CommonClassLib.CommonFunction.getFloat(stockInfo.oldClose);
                    tOpen = CommonClassLib.CommonFunction.getFloat(stockInfo.open);
                    firstTime = stockInfo.time;
                    MarketInfo newMarketData = stockInfo.MarketData;
                    if(fiveDate == null)
                    {
                        fiveDate = new FiveMarketData();
                    }
                    MarketCommon.copyMarketDisplayToInfo(fiveDate, newMarketData);
                    fiveDate.code = stockInfo.name;
                    if (myTickCanvas != null)
                    {
                        myTickCanvas.FiveDotLen = stockInfo.dotLength;
                        myTickCanvas.ModifyFiveInfo(fiveDate);
                    }
                }
                // This default applies only if neither branch below replaces it, and both branches
                // do.
                DateTime fromTime = DateTime.Now;
                if (lstAll == null)
                {
                    lstAll = new List<MarketDataForAly>();
                }
                else
                {
                    lstAll.Clear();
                }
                 
                // 变动时间点将开盘时间包含进去，以当日开盘时间为起始时间
                DateTime toTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // When the quote carries its own time, that time replaces the local clock as the
                // end of the window. The local clock is parsed from a formatted string, which
                // drops fractional seconds.
                if (!string.IsNullOrEmpty(firstTime))
                {
                    toTime = DateTime.Parse(firstTime);
                }
                // A null or empty session list leaves todayfrom unchanged.
                List<CommodityTradeTimeInfo> lstTTimeInfo = marketDataAnalysis.getSingleTradeTimeInfoBySW(toTime);
                if (lstTTimeInfo != null && lstTTimeInfo.Count > 0)
                {
                    // Keeps the date of todayfrom and takes the hour and minute from the first
                    // four characters of the first session's open value. For example, "0915" gives
                    // 09:15 on that date.
                    todayfrom = new DateTime(todayfrom.Year, todayfrom.Month, todayfrom.Day,
                            Utils.PaseInt(lstTTimeInfo[0].open.Substring(0, 2)),
                            Utils.PaseInt(lstTTimeInfo[0].open.Substring(2, 2)), 0);

                }
                // isLoad resumes from the file cache: the request starts at the last cached bar,
                // or at a computed start if the cache is empty or needCompress rejects the gap.
                // Any start before todayfrom is clamped to it and the cache is dropped. With
                // isLoad false the whole session is requested and isRefresh makes createTickData
                // overwrite the file.
                if (isLoad)
                {
                    marketDataAnalysis.getDataFromFile(ref lstAll, klInfo.klineType, klInfo.exChangeNo, klInfo.commodityNo + klInfo.contactNo, false);
                    if (lstAll != null && lstAll.Count > 0)
                    {
                        fromTime = lstAll[lstAll.Count - 1].marketTime; //获取最后一个
                        if (marketDataAnalysis.needCompress(fromTime, toTime, klInfo.klineType))
                        {
                            fromTime = GlobalFunction.calSendMessageStartTime(klInfo.klineType, toTime);
                            lstAll.Clear();
                        }
                    }
                    else
                    {
                        fromTime = GlobalFunction.calSendMessageStartTime(klInfo.klineType, toTime);
                    }
                    // For example, if the last cached bar is at 10:05 and todayfrom is 09:00, the
                    // request starts at 10:05. A computed start of 08:00 becomes 09:00 and the
                    // cache is discarded.
                    if (fromTime < todayfrom)
                    {
                        fromTime = todayfrom;
                        if (lstAll != null)
                        {
                            lstAll.Clear();
                        }
                    }
                    isRefresh = false;
                }
                else
                {
                    fromTime = todayfrom;
                    isRefresh = true;
                }
                ZDMessage reqMessage = new ZDMessage();
                DateTime toFiveTime = new DateTime(9999, 12, 31);
                // Each request gets a new global id. It is kept so getMessageId returns the id of
                // this form's latest request.
                GlobalValue.messageID++;
                myMessageID = GlobalValue.messageID;
                // The window is sent as the prefix followed by "from,to". The fixed year-9999 end
                // leaves the range open, and msgDetail carries exchange, contract and converted
                // k-line type separated by commas.
                reqMessage.insertTime = MarketConst.SEND_MESSAGE_TT + fromTime.ToString("yyyy-MM-dd HH:mm:ss") + "," + toFiveTime.ToString("yyyy-MM-dd HH:mm:ss");
                reqMessage.msgTitle = GlobalValue.messageReq;
                reqMessage.msgDetail = klInfo.exChangeNo + "," + klInfo.commodityNo + klInfo.contactNo + "," + marketDataAnalysis.changeKtype(klInfo.klineType);
                reqMessage.msgID = myMessageID.ToString();
                reqMessage.msgType = "M";

                InfoClass infoOb = new InfoClass();
                infoOb.MesType = "3";
                infoOb.ob = reqMessage;

                // The request reaches the host as message type "3".
                fInfoEvent(this, new InfoEventHandler(infoOb));
                this.Focus();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 根据推送信息生成KLine数据
        /// </summary>
        /// <param name="MessageData"></param>
        private void createTickData(List<string> MessageData)
        {
            // Handles the history reply: it refreshes labels and the quote panel, parses the rows,
            // merges them into lstAll, drains the queued live trades and redraws. It runs on the
            // UI thread through Invoke, so updateTickData cannot run in the middle of it.
            try
            {
                stockInfo = mainWin.getStockInfoByCode(klInfo.commodityNo + klInfo.contactNo);
                if (stockInfo != null)
                {
                    myTickCanvas.YueName = stockInfo.name;
                    myTickCanvas.DotLen = stockInfo.dotLength;
                    myTickCanvas.FiveDotLen = stockInfo.dotLength;
                    myTickCanvas.ComUnit = stockInfo.unit;
                    yClose = CommonClassLib.CommonFunction.getFloat(stockInfo.oldClose);
                    tOpen = CommonClassLib.CommonFunction.getFloat(stockInfo.open);
                    MarketInfo newMarketData = stockInfo.MarketData;

                    if (fiveDate == null)
                    {
                        fiveDate = new FiveMarketData();
                    }
                    MarketCommon.copyMarketDisplayToInfo(fiveDate, newMarketData);
                    fiveDate.code = stockInfo.name;

                    myTickCanvas.ModifyFiveInfo(fiveDate);

                }
                List<MarketDataForAly> lstN = null;
                // Rows are parsed according to the current k-line type. The file path uses the
                // base data type for that k-line type.
                lstN = marketDataAnalysis.convertMarketDataFromMessage(MessageData, klInfo.klineType);
                string k_type = marketDataAnalysis.getBaseDataType(klInfo.klineType);
                string dataFile = marketDataAnalysis.createDataPath(k_type, klInfo.exChangeNo,
                    klInfo.commodityNo + klInfo.contactNo);
                

                // In resume mode with a non-empty cache the new rows are only appended. The else
                // branch also covers refresh mode and an empty cache, and rewrites the file.
                if (!isRefresh && lstAll != null && lstAll.Count > 0)
                {
                    if (lstN != null && lstN.Count > 0)
                    {
                        lstAll.AddRange(lstN);
                    }
                }
                else
                {
                    if (lstN != null && lstN.Count > 0)
                    {
                        lstAll.AddRange(lstN);
                    }
                    //保存数据到文件  覆盖
                    try
                    {
                        // The save works on a copy, so later appends to lstAll on the UI thread
                        // cannot change the list while the pool thread writes it.
                        List<MarketDataForAly> lstSave = new List<MarketDataForAly>(lstAll);
                        System.Threading.ThreadPool.QueueUserWorkItem((object state) =>
                        {
                            marketDataAnalysis.saveMarketDataToFile(lstSave, dataFile);
                        }, null);
                    }
                    catch
                    {
                    }
                }

                // Queued trades are merged only if they are strictly newer than the last bar.
                lock (queMarket)
                {
                    while (queMarket.Count > 0)
                    {
                        MarketDataForAly lstTData = marketDataAnalysis.convertMinfoToMAly(queMarket.Dequeue(), MarketConst.FILE_LOC_MARKET);
                        if (lstAll == null || lstAll.Count == 0)
                        {
                            lstAll = new List<MarketDataForAly>();
                            lstAll.Add(lstTData);
                        }
                        else if (lstAll.Count > 0)
                        {
                            // For example, with the last bar at 10:05:03, a queued 10:05:02 is
                            // skipped, 10:05:03 is neither skipped nor added, and 10:05:04 is
                            // appended.
                            if (lstTData.marketTime.CompareTo(lstAll[lstAll.Count - 1].marketTime) < 0)
                            {
                                continue;
                            }
                            if (lstTData.marketTime > lstAll[lstAll.Count - 1].marketTime)
                            {
                                lstAll.Add(lstTData);
                            }
                        }
                    }
                }
                if (lstAll != null && lstAll.Count > 0)
                {
                    WpfPicture.Tick.TickData t = null;
                    // Every bar is replayed onto the canvas, but bars with zero volume are not
                    // drawn.
                    foreach (MarketDataForAly mfl in lstAll)
                    {
                        t = convertMDataToKdata(mfl);
                        if (t.tradeVol > 0)
                            myTickCanvas.InitTickData(t);
                    }
                }
                setVisableLblWait(false);
                myTickCanvas.InitOverData(true);
                // Set only after the queue is drained, so live trades arriving after this go
                // directly to lstAll and the canvas instead of the queue.
                isCreate = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void updateTickData(MarketInfo marketlInfo)
        {
            try
            {
                // Only trade quotes feed the chart. A trade with zero price or zero volume returns
                // here, which also skips the quote panel update below.
                if (MarketTypeConst.TRADE.Equals(marketlInfo.type)) // 只接收成交做图
                {
                    if (CommonClassLib.CommonFunction.StringToDecimal(marketlInfo.currPrice) == 0 ||
                        CommonClassLib.CommonFunction.StringToDecimal(marketlInfo.currNumber) == 0)
                    {
                        return;
                    }
                    lock (lockUpdate) // 用于dispose
                    {
                        // Before history is in, the trade is parked in queMarket. createTickData
                        // applies it afterwards if it is newer than the last bar.
                        if (isCreate)
                        {
                            MarketDataForAly lstTData = marketDataAnalysis.convertMinfoToMAly(marketlInfo, MarketConst.FILE_LOC_MARKET);
                            // getTickDataFromMarket merges the tick into lstAll by reference. The
                            // line after it relies on lstAll being non-empty once the merge is
                            // done.
                            marketDataAnalysis.getTickDataFromMarket(ref lstAll, lstTData);
                            WpfPicture.Tick.TickData t = convertMDataToKdata(lstAll[lstAll.Count - 1]);
                            if (t.tradeVol > 0)
                                myTickCanvas.AddTickData(t);
                        }
                        else
                        {
                            lock (queMarket)
                            {
                                queMarket.Enqueue(marketlInfo);
                            }
                        }
                    }
                }
                // Every quote type that gets past the first check refreshes the quote panel.
                // Trades are also added to the trade list as raw strings.
                if (fiveDate == null)
                {
                    fiveDate = new FiveMarketData();
                }
                MarketCommon.copyMarketDisplayToInfo(fiveDate, marketlInfo);
                if (myTickCanvas != null)
                {
                    myTickCanvas.ModifyFiveInfo(fiveDate);
                    if (MarketTypeConst.TRADE.Equals(marketlInfo.type))
                    {
                        myTickCanvas.AddTradeData(marketlInfo.time, marketlInfo.currPrice, marketlInfo.currNumber);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }


        }
    
        /// <summary>
        /// 主图换合约、K线类型
        /// </summary>
        private void changeContractNo(bool isLoad)
        {
            // Puts the form back into the loading state: queued ticks and the drawing are
            // discarded, and isCreate is cleared so new live trades queue up until the new history
            // arrives.
            try
            {
                lock (queMarket)
                {
                    queMarket.Clear();
                }
                myTickCanvas.ClearPic();
                myTickCanvas.PicZoom(3);
                isCreate = false;
                sendMessageBeforeLoad(isLoad);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        ///K线数据转化成WPFkLine数据
        /// </summary>
        /// <param name="marketData"></param>
        /// <returns></returns>
        private WpfPicture.Tick.TickData convertMDataToKdata(MarketDataForAly marketData)
        {
            // Builds a canvas tick from a bar. Prices pass through Utils.getRealPrice together
            // with the current stockInfo, and the method returns null on any failure.
            try
            {

                WpfPicture.Tick.TickData ki = new WpfPicture.Tick.TickData();
                // The format ends with a trailing space, such as "20240102 10:05:03 ". The canvas
                // receives the string exactly like this.
                ki.dateTime = marketData.marketTime.ToString("yyyyMMdd HH:mm:ss ");
                ki.newPrice = (double)Utils.getRealPrice(stockInfo, Utils.PaseDecimal(marketData.close.ToString()));
                ki.tradeVol = marketData.tradeVol;
                ki.holdVol = 0;
                // A zero previous close falls back to today's open as the reference price. The
                // float is converted to text and then to decimal before the price conversion.
                if (yClose == 0)
                {
                    ki.yesDayPrice = (double)Utils.getRealPrice(stockInfo, Utils.PaseDecimal(tOpen.ToString()));
                }
                else
                {
                    ki.yesDayPrice = (double)Utils.getRealPrice(stockInfo, Utils.PaseDecimal(yClose.ToString()));
                }
                return ki;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// Handles notifications from the canvas. Arguments containing '@' are ignored, and numeric
        /// codes select an action; codes other than 1, 5 and 6 do nothing.
        /// </summary>
        private void myTickCanvasSendInfo(System.Windows.Controls.UserControl u, WpfPicture.UserControlInfoEvent e)
        {
            try
            {

                string evtG = e.EventArg;
                if (evtG.IndexOf('@') != -1)
                {
                    return;
                }
                int i = Utils.PaseInt(e.EventArg);
                if (i == 1)
                {
                    // Code 1 hides the main window's tick view and sends nothing to the host.
                    mainWin.WinForm_Tick.Visibility = System.Windows.Visibility.Hidden;
                    return;
                }
                else if (i == 5)
                {
                    // Codes 5 and 6 are passed to the host as Key_Enter and Key_Esc, tagged with
                    // this form's Name.
                    InfoClass infoOb = new InfoClass();
                    infoOb.MesType = "Key_Enter";
                    infoOb.ob = this.Name;
                    fInfoEvent(this, new InfoEventHandler(infoOb));
                }
                else if (i == 6)
                {
                    InfoClass infoOb = new InfoClass();
                    infoOb.MesType = "Key_Esc";
                    infoOb.ob = this.Name;
                    fInfoEvent(this, new InfoEventHandler(infoOb));
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #region 重载窗口

        private void MarketPicForm_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Function.DrawWindowsColseItem(this, e.Graphics, "0011", 10);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void MarketPicForm_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // The returned value is not used. Any effect depends entirely on
                // Function.CloseWindows.
                int i = Function.CloseWindows(this, e,10);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 窗体大小变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MarketPicForm_SizeChanged(object sender, EventArgs e)
        {
        }
        #endregion
        #region 对外扩展接口
        /// <summary>
        /// 获得K线信息
        /// </summary>
        /// <returns></returns>
        public KLineInfo getKLineInfo()
        {
            return klInfo;
        }
 
        /// <summary>
        /// 返回isCreate
        /// </summary>
        /// <returns></returns>
        public bool getIsCreate()
        {
            // Lets callers check whether history has been drawn and live ticks now go straight to
            // the chart.
            return isCreate;
        }
        /// <summary>
        /// 返回MessageId
        /// </summary>
        /// <returns></returns>
        public Int32 getMessageId()
        {
            // Id of the most recent request raised by sendMessageBeforeLoad, or 0 before the first
            // one.
            return myMessageID;
        }


        /// <summary>
        /// These signatures let SetInInfo marshal updateTickData and createTickData onto the UI
        /// thread with Invoke.
        /// </summary>
        private delegate void UpdateKV(MarketInfo marketlInfo);
        private delegate void CreateKV(List<string> MessageData);


        /// <summary>
        /// 设置等待显示
        /// </summary>
        /// <param name="isVisable"></param>
        private void setVisableLblWait(bool isVisable)
        {
            try
            {
                // Once the handle exists the change is marshalled with Invoke. Before that, as in
                // the constructor, the label is set directly.
                if(this.Created)
                this.Invoke(new System.Action(() =>
                {
                    lblWait.Visible = isVisable;
                }));
                else
                    lblWait.Visible = isVisable;
            }
            catch (Exception ex)
            {
                logException(ex);
                // If the marshalled call throws, the label is still set directly after logging.
                lblWait.Visible = isVisable;
            }
        }

        public void setPanColor(System.Drawing.Color color)
        {
            try
            {
                // Because panColor has a 2-pixel padding around panPic, this colour shows as a
                // thin border around the chart.
                panColor.BackColor = color;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void setPDrawTenCursor(bool isView)
        {
            try
            {
                // Hands the flag to the canvas's PDrawTenCursor property as it is.
                myTickCanvas.PDrawTenCursor = isView;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void setKlineColor()
        {
            try
            {
                // Reads colours from the selected style, parses them as HTML colours and copies
                // them with alpha into WPF colours. Where a property is set twice, the later key
                // wins: CursorColor ends with MIN_LINE1_COLOR and CursorRectRectColor with
                // XY_LINE_TIPS_COLOR.
                System.Drawing.Color k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "PIC_FONT_COLOR"));
                this.myTickCanvas.CanvasFontColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);
                myTickCanvas.CursorColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);
                myTickCanvas.TimeFontColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);

                // The style value is split as family, style and size, and at least three parts are
                // required. An exception at any step skips every property after it.
                string[] font = GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "PIC_FONT_STYLE_NEW").Split(',');
                string fontv = font[0];
                string fontStyle = font[1];
                string fontSize = font[2];
                myTickCanvas.FontFamilyName = fontv;
                myTickCanvas.FontSize = CybeRa.common.Utils.PaseInt(fontSize);
                myTickCanvas.CanvasFontSize = 14;
                myTickCanvas.PerPicTxtSize = 14;
                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "PIC_BACK_COLOR"));
                this.myTickCanvas.DrawBackColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);
                myTickCanvas.SelectDataRectColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);
                myTickCanvas.CursorRectRectColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);


                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "MIN_LINE1_COLOR"));
                myTickCanvas.TickLineColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);
                myTickCanvas.CursorColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);

                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "MIN_LINE2_COLOR"));
                myTickCanvas.PerLineColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);

                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "UP_COLOR"));
                myTickCanvas.UpdateColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);

                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "DOWN_COLOR"));
                myTickCanvas.DownColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);

                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "PIC_NO_CHANGE_COLOR"));
                myTickCanvas.YesterDayPrice = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);

                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "XY_LINE_COLOR"));
                myTickCanvas.GridLineColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);

                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "CROSS_COLOR"));
                myTickCanvas.TenCursorColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);

                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "PIC_FONT_COLOR"));
                myTickCanvas.SelectedDataColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);

                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "XY_LINE_TIPS_COLOR"));
                myTickCanvas.CursorRectRectColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);

                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "TRADE_VOL_COLOR"));
                myTickCanvas.TradeColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);

                // Redraws the canvas with the new styling. The wait label's background is then
                // matched to the chart background.
                myTickCanvas.InitOverData(true);
                lblWait.BackColor =  System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "PIC_BACK_COLOR"));
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
      
        private void setKLineFiveColor()
        {
            try
            {
                System.Drawing.Color k_lineColor;
                // Styles the quote panel the same way. FiveHeYueNameColor is set twice, and the
                // FIVE_PRICE_TITLE colour is the one that stays.
                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "XY_LINE_COLOR"));
                myTickCanvas.FiveHeYueNameColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);

                string[] font = GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "PIC_FONT_STYLE_NEW").Split(',');
                string fontv = font[0];
                myTickCanvas.FiveFontName = fontv;
                myTickCanvas.FiveTitleFontSize = 18;
                myTickCanvas.FiveNewValueFontSize = 14;
                myTickCanvas.FivePriceFontSize = 14;
                myTickCanvas.FiveBuySaleFontSize = 16;
                myTickCanvas.FiveRowGap = 6;
                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "UP_COLOR"));
                myTickCanvas.FiveUpColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);
                myTickCanvas.FiveBuyInColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);
                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "DOWN_COLOR"));
                myTickCanvas.FiveDownColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);
                myTickCanvas.FiveSellOutColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);
            
                k_lineColor = System.Drawing.ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "FIVE_PRICE_TITLE"));
                myTickCanvas.FiveHeYueNameColor = System.Windows.Media.Color.FromArgb(k_lineColor.A, k_lineColor.R, k_lineColor.G, k_lineColor.B);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion


        private void MarketPicForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Unlike the other events, this one is null-checked. The host receives the form
                // itself as the payload.
                if (fInfoEvent != null)
                {
                    InfoClass info = new InfoClass();
                    info.MesType = "Closed";
                    info.ob = this;
                    fInfoEvent(this, new InfoEventHandler(info));
                }
                // Runs only when formMax is set and FormIsChild was left at 0.
                if (formMax && formIsChild == 0)
                {
                    try
                    {
                        Function.MaxControlUpForm(this);
                    }
                    catch (Exception ex)
                    {
                        logException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        // 处理异常
        public void logException(Exception ex)
        {
            try
            {
                // Forwards to the host window when one is set, and swallows any failure so that
                // logging never throws back into the caller's catch block.
                if (mainWin != null)
                {
                    mainWin.logException(ex);
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }
	}
}
