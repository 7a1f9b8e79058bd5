/*
 * Shows one contract's intraday minute chart in a WPF canvas hosted by this WinForms form, driven
 * by string-coded messages passed to SetInInfo. Loading a contract ("0", "2", "10", or "9" to
 * refresh) runs sendMessageBeforeLoad, which builds the day's session window, reuses cached or
 * file bars and raises a subscription request through fInfoEvent. The reply arrives as "5" and
 * createTickData, on the UI thread, merges file and reply bars into lstAll, keeps today's minutes
 * in lstCurrent, replays queued ticks, pads empty minutes and fills the canvas. Live ticks ("1")
 * reach updateTickData, which queues them in queMarket while isCreate is false and otherwise
 * updates or appends the newest minutes. pageBefore and getBeforDate walk lstAll backwards to
 * prepend earlier trading days. lockUpdate serializes paging, tick drawing and recolouring, and
 * queMarket is locked on its own while filled or drained.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using CommonFunction;
using CommonClassLib;
using System.Linq;
using ClassLibraryGlobalValue;
using System.Management;
using CybeRa.common;

namespace ActivityLibraryMarket
{
    public partial class MarketPicMinute :  Form,ActivityLibraryComFunction.IfForm
    {
       
       
        #region 字段
        /// <summary>
        /// Must be assigned by the owner before any message arrives: contract lookup, the collapse
        /// on canvas event 1 and logging all go through it, and only logException checks it for
        /// null.
        /// </summary>
        public CybeRa.MainWindow mainWin;
        private bool formMax = false;

        private double minuteHPer;
       
        
        /// <summary>
        /// Created in OnLoad only at run time; most methods use it without a null check, so they
        /// rely on OnLoad having run first.
        /// </summary>
        private WpfPicture.Minute.MinuteCanvas myMinuteCanvas;
        /// <summary>
        /// 记录窗口最大化前的大小
        /// </summary>
        private float formOldHigh;
        
        /// <summary>
        /// Identifies the shown contract through exChangeNo, commodityNo + contactNo and klineType;
        /// replaced by messages "0" and "2" and read by every load, reply and quote refresh.
        /// </summary>
        private ActivityLibraryComFunction.KLineInfo klInfo = null;
       

        /// <summary>
        /// Every bar from the file or cache plus the reply to the last request, file bars first;
        /// pageBefore searches it for earlier days. Cleared or created anew by each
        /// sendMessageBeforeLoad.
        /// </summary>
        List<MarketDataForAly> lstAll = null;
        /// <summary>
        /// Bars from todayfrom onwards after conversion by getTimeDataFromMessage; live trade ticks
        /// are merged into it by getTimeDataFromMarket.
        /// </summary>
        List<MarketDataForAly> lstCurrent = new List<MarketDataForAly>();
        /// <summary>
        /// Bars reused from the cache or the data file; the time of its last bar becomes the start
        /// of the next request, and it is emptied whenever that start has to be recomputed.
        /// </summary>
        List<MarketDataForAly> lstFile = null;
        

        /// <summary>
        /// 消息队列
        /// </summary>
        Queue<MarketInfo> queMarket = null;
        
        /// <summary>
        /// 5档行情
        /// </summary>
        private CommonFunction.FiveMarketData fiveDate;

        /// <summary>
        /// Quote snapshot for the contract, looked up again on each load and reply; it supplies
        /// yClose, tOpen, the decimal length, and is passed to Utils.getRealPrice for every
        /// converted minute.
        /// </summary>
        private CybeRa.StockInfo stockInfo;
        private MarketDataAnalysis marketDataAnalysis = null;
        /// <summary>
        /// Number of days drawn; createTickData pages back disPlayDays - 1 earlier days after
        /// filling today.
        /// </summary>
        private int disPlayDays = 1;
        
        /// <summary>
        /// False while the chart is being rebuilt, so updateTickData queues ticks instead of
        /// drawing them; set true when createTickData finishes, on message "8", or when SetInInfo
        /// fails.
        /// </summary>
        private bool isCreate = false;

        /// <summary>
        /// Copied from the incremented GlobalValue.messageID for each request and written into the
        /// request's msgID; getMessageId exposes it.
        /// </summary>
        private int myMessageID = 0;

        /// <summary>
        /// Replaced by the parse of message "6"; it is first cleared or created so it is never null
        /// afterwards, even when the message carries no payload.
        /// </summary>
        Dictionary<String, MarketDataForAly> lstYClose = null;

        /// <summary>
        /// 昨日结算
        /// </summary>
        float yClose = 0;
        /// <summary>
        /// 今日开盘
        /// </summary>
        float tOpen = 0;

        /// <summary>
        /// Taken by paging back, tick drawing and recolouring so the canvas and lstCurrent are not
        /// changed by two of them at once; updateTickData takes queMarket only while already
        /// holding this lock.
        /// </summary>
        private object lockUpdate = new object();

        /// <summary>
        /// True when the last request came from a refresh ("9"); createTickData then saves the
        /// reply bars to file even if file bars existed.
        /// </summary>
        private bool isRefresh = false;

        /// <summary>
        /// Starts as midnight of GlobalValue.tradeDay and is replaced by the first session's open
        /// on that same date; bars before it are kept out of lstCurrent and the request start is
        /// never earlier than it.
        /// </summary>
        DateTime todayfrom = GlobalValue.tradeDay;

        /// <summary>
        /// Replaced by the last session's close on todayfrom's date; together with todayfrom it is
        /// handed to the canvas as the trading window.
        /// </summary>
        DateTime todayTo = GlobalValue.tradeDay.AddHours(23).AddMinutes(59);

        int summerWinter = 0;

        private string newPrice;

        private string tradeVol;
        #endregion
        /// <summary>
        /// Outgoing channel for requests and notices; it is invoked without a null check in several
        /// places, so a handler must be attached before loads or canvas events occur.
        /// </summary>
        public event ActivityLibraryComFunction.InfoEventHandler.FormInfoEventHandler fInfoEvent;
        #region 属性
        /// <summary>
        /// Read-only view of the contract set by messages "0" and "2".
        /// </summary>
        public ActivityLibraryComFunction.KLineInfo KlInfo
        {
            get { return klInfo; }
        }

        /// <summary>
        /// 显示分时日期
        /// </summary>
        public int DisPlayDays
        {
            // Pushes the new count to the canvas only when it changes; setting it before OnLoad
            // has created the canvas reaches a null reference.
            set
            {
                if (disPlayDays != value)
                {
                    disPlayDays = value;
                    // The canvas is told how many days to draw so its layout matches the number of
                    // days loaded.
                    myMinuteCanvas.DrawDayNum = value;
                }
            }
            get
            {
                return disPlayDays;
            }
        }

        private int formIsChild = 0;
        /// <summary>
        /// 0表示在主界面內，1表示在VSplit里面
        /// </summary>
        public int FormIsChild
        {
            // Only stored; the sole reader here is the close handler.
            set 
            {
                if (formIsChild != value)
                {
                    formIsChild = value;
                }
            }
        }
        #endregion
        #region 方法
        /// <summary>
        /// Builds the designer controls, the analysis helper, the tick queue and an empty
        /// five-level quote; the canvas itself waits for OnLoad.
        /// </summary>
        public MarketPicMinute()
        {
            try
            {
    
                InitializeComponent();
        
                marketDataAnalysis = new MarketDataAnalysis();

                // Applies the form's control texts looked up under the class name.
                ActivityLibraryComFunction.Function.readFormControlText(this, this.GetType().Name);

                // Overrides the designer's red; panColor's 2-pixel padding shows around panPic as
                // a border whose colour setPanColor changes later.
                panColor.BackColor = SystemColors.Control;
                
                queMarket = new Queue<MarketInfo>();
                
                fiveDate = new FiveMarketData(); 
                minuteHPer = 0;
              
                // The field is set directly, so the canvas (still null here) is not touched.
                disPlayDays = 1;
            }
            catch (Exception ex)
            {
                // Constructor failures are only logged; mainWin is not yet assigned here, so
                // logException has nowhere to send them.
                logException(ex);
            }
        }

        /// <summary>
        /// Creates the WPF canvas, places it in elementHost1, subscribes to its events and applies
        /// the style colours, in that order.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                if (DesignMode==false)
                {
                    // Only at run time; the designer never gets a live canvas.
                    myMinuteCanvas = new WpfPicture.Minute.MinuteCanvas();
                    elementHost1.Child = myMinuteCanvas;
                    myMinuteCanvas.FormButton = "10011";
                    myMinuteCanvas.FivePicSee = 1;
                }
                // Temporary black background; setKlineColor below replaces it with the style's
                // PIC_BACK_COLOR.
                myMinuteCanvas.BackBrushColor =
                    System.Windows.Media.Color.FromRgb(0, 0, 0);
                
                // Canvas events come back through myMinuteCanvasSendInfo with a numeric code in
                // EventArg.
                myMinuteCanvas.uInfoEvent += new WpfPicture.UserControlInfoEvent.UserControlInfoHandler(myMinuteCanvasSendInfo);

                //设置分图的颜色
                setKlineColor();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        

        private void addPicControl()
        {
        }

        /// <summary>
        /// Maps the canvas's numeric event codes: 1 collapses the main window's minute host, 3
        /// pages back one day and reports selection, 4 lowers the day count, 5 and 6 become
        /// Key_Enter and Key_Esc notices, 15 reports selection.
        /// </summary>
        private void myMinuteCanvasSendInfo(System.Windows.Controls.UserControl u, WpfPicture.UserControlInfoEvent e)
        {
            try
            {
                // Payloads containing '@' carry no code and are ignored before any parsing.
                if (e.EventArg.IndexOf('@')>-1)
                {
                    return;
                }
                int i = CybeRa.common.Utils.PaseInt(e.EventArg.ToString());
 
                if (i == 1)
                {
                    mainWin.WinForm_Minute.Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (i == 2)
                {

                }
                else if (i == 3)
                {
                    // Paging back rewrites the canvas, so it must not interleave with
                    // updateTickData, which draws under the same lock.
                    lock (lockUpdate)
                    {
                        // pageBefore returns true on every path, so disPlayDays rises by one even
                        // when no earlier day was found.
                        if (pageBefore())
                        {
                            // The field is changed directly, bypassing the DisPlayDays setter, so
                            // the canvas's DrawDayNum is not updated here.
                            disPlayDays++;
                            myMinuteCanvas.InitOverData(true);
                        }
                    }
                    // After paging, the owner is told this form is selected, identified by its
                    // Name.
                    ActivityLibraryComFunction.InfoClass info = new ActivityLibraryComFunction.InfoClass();
                    info.MesType = "SelectedFrom";
                    info.ob = this.Name;
                    fInfoEvent.Invoke(this, new ActivityLibraryComFunction.InfoEventHandler(info));
                }
                else if (i == 4)
                {
                    // Changes only the field, with no lower bound and no redraw.
                    disPlayDays--;
                }
                else if (i == 5)
                {
                    // Enter from the canvas is forwarded to the owner as a Key_Enter notice naming
                    // this form.
                    ActivityLibraryComFunction.InfoClass info = new ActivityLibraryComFunction.InfoClass();
                    info.MesType = "Key_Enter";
                    info.ob = this.Name;
                    fInfoEvent.Invoke(this, new ActivityLibraryComFunction.InfoEventHandler(info));
                }
                else if (i == 6)
                {
                    ActivityLibraryComFunction.InfoClass info = new ActivityLibraryComFunction.InfoClass();
                    info.MesType = "Key_Esc";
                    info.ob = this.Name;
                    fInfoEvent.Invoke(this, new ActivityLibraryComFunction.InfoEventHandler(info));

                }
                else if (i == 15)
                {
                    // Same selection notice as code 3, without paging.
                    ActivityLibraryComFunction.InfoClass info = new ActivityLibraryComFunction.InfoClass();
                    info.MesType = "SelectedFrom";
                    info.ob = this.Name;
                    fInfoEvent.Invoke(this, new ActivityLibraryComFunction.InfoEventHandler(info));
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

       

        /// <summary>
        /// Draws the window's control items on the form surface at each paint.
        /// </summary>
        private void MarketPicMinute_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Arguments are passed through as given to the shared drawing helper.
                ActivityLibraryComFunction.Function.DrawWindowsColseItem(this, e.Graphics, "0011", 10);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void MarketPicMinute_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                int t = ActivityLibraryComFunction.Function.CloseWindows(this, e, 10);
                if (t == 1)
                {
                }
                else if (t == 2)
                {
                }
                else if (t == 3)
                {
   
                }
                else if (t == 4)
                {
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void MarketPicMinute_SizeChanged(object sender, EventArgs e)
        {
        }

       

        /// <summary>
        /// Entry point for all incoming messages, chosen by the MesType string. Codes "1", "5" and
        /// "7" switch to the UI thread themselves; the others run on the caller's thread.
        /// </summary>
        public void SetInInfo(ActivityLibraryComFunction.InfoClass info)
        {
            try
            {
                // Initial load for a contract: store it and request data, reusing cached or file
                // bars.
                if ("0".Equals(info.MesType))
                {
                    klInfo = (ActivityLibraryComFunction.KLineInfo)info.ob;
                    // true means cached or file data may be reused instead of being discarded.
                    sendMessageBeforeLoad(true);
                }
                else if ("1".Equals(info.MesType))
                {
                    //推送消息

                    CybeRa.StockInfo stockInfo = (CybeRa.StockInfo)info.ob;
                    // Invoke needs the window handle, so a push arriving before the form is
                    // created waits here, polling every 200 ms.
                    while (!this.Created)
                    {
                        Thread.Sleep(200);
                    }
                    // Invoke is synchronous, so the sender waits until the tick has been merged on
                    // the UI thread.
                    this.Invoke(new UpdateKV(updateTickData), stockInfo.MarketData);
                }
                else if ("5".Equals(info.MesType))
                {
                    // "5" carries the reply to the request sent by sendMessageBeforeLoad as a list
                    // of strings; a missing payload is passed on as null.
                    List<String> MessageData = null;
                    if (info.ob != null)
                    {
                        MessageData = (List<String>)info.ob;
                    }
                    // Runs createTickData on the UI thread because it drives the canvas.
                    this.Invoke(new CreateKV(createTickData), MessageData);
                }
                else if ("6".Equals(info.MesType))
                {
                    // "6" carries the previous-close data as one string.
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
                        // The parsed dictionary replaces the one just cleared.
                        lstYClose = marketDataAnalysis.convertYCloseFromMessage((string)info.ob);
                    }
                }
                else if ("2".Equals(info.MesType))
                {
                    //品种改变
                    klInfo = (ActivityLibraryComFunction.KLineInfo)info.ob;
                    // New contract: reload and allow reuse of cached or file bars.
                    changeContractNo(true);

                }
                else if ("9".Equals(info.MesType))
                {
                    //品种刷新
                    changeContractNo(false);

                }
                else if ("8".Equals(info.MesType))
                {
                    //结束等待
                    setVisableLblWait(false);
                    // Lets later ticks draw directly instead of waiting in queMarket.
                    isCreate = true;
                }

                else if ("10".Equals(info.MesType))
                {
                    //更改屏幕
                    changeContractNo(true);
                }
                else if ("11".Equals(info.MesType))
                {

                }
                else if ("12".Equals(info.MesType))
                { 
                    // "12" refreshes only the five-level quote from the latest snapshot held by
                    // mainWin.
                    if (myMinuteCanvas!=null)
                    {
                        stockInfo = mainWin.getStockInfoByCode(klInfo.commodityNo + klInfo.contactNo);
                        if (stockInfo!=null)
                        {
                            if (fiveDate==null)
                            {
                                fiveDate = new FiveMarketData();
                            }
                            MarketInfo marketInfo = stockInfo.MarketData;
                            // Copies the snapshot's display fields into fiveDate before the canvas
                            // redraws the quote panel.
                            MarketCommon.copyMarketDisplayToInfo(fiveDate, marketInfo);
                            myMinuteCanvas.ModifyFiveInfo(fiveDate);
                        }
                    }
                }
                else if ("SelectedFrom".Equals(info.MesType))
                {
                    // Echoes a selection notice with this form's Name and gives the canvas
                    // keyboard focus.
                    ActivityLibraryComFunction.InfoClass info1 = new ActivityLibraryComFunction.InfoClass();
                    info1.MesType = "SelectedFrom";
                    info1.ob = this.Name;
                    fInfoEvent.Invoke(this, new ActivityLibraryComFunction.InfoEventHandler(info1));


                    myMinuteCanvas.Focus();
                }
                else if (info.MesType == "7")
                {
                    // Recolouring touches WPF and WinForms controls, so off-thread calls re-enter
                    // this method on the UI thread and return.
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new Action(() => SetInInfo(info)));
                        return;
                    }
                    lock (lockUpdate)
                    {
                        // Reapplies the current style's colours and fonts.
                        setKlineColor();
                    }
                }
                else if (info.MesType == "key_Press")
                {
                    // Passes the key text on to the canvas.
                    myMinuteCanvas.KeyPress((string)info.ob);
                }
            }
            catch (Exception ex) 
            {
                // After any failure the wait label is hidden and isCreate set, so ticks are not
                // queued indefinitely.
                setVisableLblWait(false);
                isCreate = true;
                logException(ex);
            }
        }

        /// <summary>
        /// 发送消息分为滚动和加载，滚动则不需要重新加载
        /// </summary>
        /// <param name="isLoad"></param>
        private void sendMessageBeforeLoad(bool isLoad)
        {
            // Prepares the session window and the data already on hand, then raises a subscription
            // request whose reply comes back as message "5".
            try
            {
                // The wait label covers the chart until the reply is drawn or message "8" arrives.
                setVisableLblWait(true);

                // Daylight-saving and trading-time rules are set for this commodity first; the
                // session lookup below depends on them.
                marketDataAnalysis.setSingeDstInfo(klInfo.exChangeNo, klInfo.commodityNo, GlobalValue.lstDstInfo);
                marketDataAnalysis.setSingeTradeTime(klInfo.commodityNo, GlobalValue.lstTradeTimeInfo);
                // The lookup key is commodityNo and contactNo joined without a separator.
                stockInfo = mainWin.getStockInfoByCode(klInfo.commodityNo + klInfo.contactNo);

                string time = null;
                if (stockInfo != null)
                {
                    // Previous close and today's open feed yesDayPrice in convertMDataToKdata.
                    yClose = CommonClassLib.CommonFunction.getFloat(stockInfo.oldClose);
                    tOpen = CommonClassLib.CommonFunction.getFloat(stockInfo.open);
                    time = stockInfo.time;
                    
                    MarketInfo marketInfo  = stockInfo.MarketData;
                    if (fiveDate == null)
                    {
                        fiveDate = new FiveMarketData();
                    }

                    MarketCommon.copyMarketDisplayToInfo(fiveDate, marketInfo);
                    fiveDate.code = stockInfo.name;
                    if (myMinuteCanvas!=null)
                    {
                        myMinuteCanvas.DotLen = stockInfo.dotLength;
                        myMinuteCanvas.ModifyFiveInfo(fiveDate);
                    }
                  
                }

                // Captured before todayfrom is replaced below, so it keeps the old value, midnight
                // on the first load; the clamp further down corrects it.
                DateTime startTime = todayfrom ;

                if (lstFile != null)
                {
                    // Emptied before each load; the refresh branch below never refills it, so
                    // refresh requests carry no time range.
                    lstFile.Clear();
                }

                // Round-trips the clock through a format string to drop fractions of a second; the
                // quote's own time is used instead when present.
                DateTime curTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                if (!string.IsNullOrEmpty(time))
                {
                    curTime = DateTime.Parse(time);
                }

                // Sessions for the day that curTime falls in, each with open and close as HHmm
                // strings.
                List<CommodityTradeTimeInfo> lstCTT = marketDataAnalysis.getSingleTradeTimeInfoBySW(curTime);
                // Rebuilt on every load so break markers from an earlier contract do not remain.
                dicRestTime.Clear();
                if (lstCTT != null && lstCTT.Count > 0)
                {
                    // Every session close except the last is stored as 1 and every open except the
                    // first as 2. Example: sessions 0900-1015, 1030-1130, 1330-1500 give 10:15→1,
                    // 10:30→2, 11:30→1, 13:30→2. Two markers with the same time make Add throw,
                    // abandoning the load.
                    for (int i = 0; i < lstCTT.Count; i++)
                    {
                        CommodityTradeTimeInfo temp = lstCTT[i];
                        if (i != 0)
                        {
                            dicRestTime.Add(new DateTime(todayfrom.Year, todayfrom.Month, todayfrom.Day).AddHours(Utils.PaseInt(temp.open.Substring(0, 2))).AddMinutes(Utils.PaseInt(temp.open.Substring(2, 2))), 2);
                        }
                        if (i != lstCTT.Count - 1)
                        {
                            dicRestTime.Add(new DateTime(todayfrom.Year, todayfrom.Month, todayfrom.Day).AddHours(Utils.PaseInt(temp.close.Substring(0, 2))).AddMinutes(Utils.PaseInt(temp.close.Substring(2, 2))), 1);
                        }
                    }


                    // The date part is taken from todayfrom itself, so only the time moves: the
                    // first open, for example 09:00 on the trade day.
                    this.todayfrom = new DateTime(todayfrom.Year, todayfrom.Month, todayfrom.Day).AddHours(Utils.PaseInt(lstCTT[0].open.Substring(0, 2))).AddMinutes(Utils.PaseInt(lstCTT[0].open.Substring(2, 2)));

                    // Uses the todayfrom just set; for the example sessions todayTo becomes 15:00
                    // on the same day.
                    this.todayTo = new DateTime(todayfrom.Year, todayfrom.Month, todayfrom.Day).AddHours(Utils.PaseInt(lstCTT[lstCTT.Count - 1].close.Substring(0, 2))).AddMinutes(Utils.PaseInt(lstCTT[lstCTT.Count - 1].close.Substring(2, 2)));

                    summerWinter = lstCTT[0].summerType;
                }

                
               
                
                // Load path: reuse cached bars, else read the data file and cache it; refresh
                // path: drop the cache and start from a computed time.
                if (isLoad)
                {
                    bool needLoadBase = false;
                    lstFile = GlobalFunction.getKlineData(klInfo);

                    if (lstFile == null || lstFile.Count == 0)
                    {
                        // needLoadBase marks that the bars came from disk, so they are checked for
                        // age below.
                        marketDataAnalysis.getDataFromFile(ref lstFile,
                            klInfo.klineType, klInfo.exChangeNo, klInfo.commodityNo + klInfo.contactNo, false);

                        needLoadBase = true;

                        if (lstFile != null && lstFile.Count > 0)
                        {
                            GlobalFunction.addKlineData(klInfo, lstFile,false);
                        }
                    }

                    if (lstFile != null && lstFile.Count > 0)
                    {
                        // The request resumes after the last bar already held.
                        startTime = lstFile[lstFile.Count - 1].marketTime;
                        
                        if (needLoadBase)
                        {
                            // Disk bars too old for this kline type, by needCompress, are thrown
                            // away and the cache cleared, so the full range is requested again.
                            if (marketDataAnalysis.needCompress(startTime, curTime, klInfo.klineType))
                            {
                                startTime = GlobalFunction.calSendMessageStartTime(klInfo.klineType, curTime);
                                GlobalFunction.removetKlineData(klInfo);
                                lstFile.Clear();
                            }
                        }
                    }
                    else
                    {
                        startTime = GlobalFunction.calSendMessageStartTime(klInfo.klineType, curTime);
                    }

                    isRefresh = false;
                }
                else
                {
                    // Forced refresh: cached bars are dropped and the start computed from curTime.
                    GlobalFunction.removetKlineData(klInfo);
                    startTime = GlobalFunction.calSendMessageStartTime(klInfo.klineType, curTime);  
                    isRefresh = true;
                }

                // Nothing before today's first open is requested; file bars are dropped so they do
                // not clash with that start.
                if (startTime < todayfrom)
                {
                    startTime = todayfrom;
                    if (lstFile != null)
                    {
                        lstFile.Clear();
                    }
                }

                // Both working lists are reset so the reply is merged into empty lists.
                if (lstAll != null)
                {
                    lstAll.Clear();
                }
                else
                {
                    lstAll = new List<MarketDataForAly>();
                }

                if (lstCurrent != null)
                {
                    lstCurrent.Clear();
                }
                else
                {
                    lstCurrent = new List<MarketDataForAly>();
                }

                
                ZDMessage zdMessage = new ZDMessage();
                // Far-future end date paired with startTime in the range string.
                DateTime endTime = new DateTime(9999,12,31);

                // Each request takes a new number from the shared counter and this form remembers
                // it.
                GlobalValue.messageID++;
                myMessageID = GlobalValue.messageID;

                // A time range is appended only when file bars exist; otherwise only the
                // MarketConst.SEND_MESSAGE_TT prefix is sent.
                if (lstFile != null && lstFile.Count > 0)
                {
                    zdMessage.insertTime = CommonClassLib.MarketConst.SEND_MESSAGE_TT+
                   startTime.ToString("yyyy-MM-dd HH:mm:ss") + "," + endTime.ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    zdMessage.insertTime = CommonClassLib.MarketConst.SEND_MESSAGE_TT;
                }

                zdMessage.msgTitle = GlobalValue.messageReq;
                // Comma-separated exchange, contract code and converted kline type.
                zdMessage.msgDetail = klInfo.exChangeNo + "," + klInfo.commodityNo + klInfo.contactNo + "," +
                                       marketDataAnalysis.changeKtype(klInfo.klineType);
                zdMessage.msgID = myMessageID.ToString();
                zdMessage.msgType = "M";
                
                ActivityLibraryComFunction.InfoClass info = new ActivityLibraryComFunction.InfoClass();
                info.MesType = "3";//发送这个就表示订阅消息,1是推送消息
                info.ob = zdMessage;

                // The owner sends the request; the reply returns through SetInInfo as "5".
                fInfoEvent.Invoke(this, new ActivityLibraryComFunction.InfoEventHandler(info));


                this.Focus();
                
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Lets SetInInfo run createTickData on the UI thread through Invoke.
        /// </summary>
        delegate void CreateKV(List<String> MessageData);

        /// <summary>
        /// Builds the day's chart from the reply: caches it, merges it with file bars, keeps
        /// today's minutes, replays queued ticks, pads leading empty minutes, fills the canvas,
        /// pages back extra days, then opens live updates.
        /// </summary>
        private void createTickData(List<String> MessageData)
        {
            try
            {
                // Fresh snapshot so name, decimal places, unit and reference prices match the
                // contract now loaded.
                stockInfo = mainWin.getStockInfoByCode(klInfo.commodityNo + klInfo.contactNo);
                if (stockInfo!=null)
                {
                    myMinuteCanvas.YueName = stockInfo.name;
                    myMinuteCanvas.DotLen = stockInfo.dotLength;
                    myMinuteCanvas.FiveDotLen = stockInfo.dotLength;
                    myMinuteCanvas.ComUnit = stockInfo.unit;
                    yClose = CommonClassLib.CommonFunction.getFloat(stockInfo.oldClose);
                    tOpen = CommonClassLib.CommonFunction.getFloat(stockInfo.open);
                }
                
                // The canvas receives the session window computed by sendMessageBeforeLoad.
                myMinuteCanvas.TradeBeginTime = todayfrom;
                myMinuteCanvas.TradeEndTime = todayTo;

                List<MarketDataForAly> lstUnCalMessage = null;

                lstUnCalMessage = marketDataAnalysis.convertMarketDataFromMessage(MessageData,
                    klInfo.klineType);


                if (lstUnCalMessage != null && lstUnCalMessage.Count > 0)
                {
                    // Reply bars are added to the cache so a later load can reuse them.
                    GlobalFunction.addKlineData(klInfo, lstUnCalMessage,true);
                }
            


                string baseDataType = marketDataAnalysis.getBaseDataType(klInfo.klineType);
                string className = marketDataAnalysis.createDataPath(baseDataType, klInfo.exChangeNo, klInfo.commodityNo + klInfo.contactNo);


                // File bars go first; they end where the request started, so lstAll stays in time
                // order.
                if (lstFile != null && lstFile.Count > 0)
                {
                    lstAll.AddRange(lstFile);
                }
                if (lstUnCalMessage != null && lstUnCalMessage.Count > 0)
                {
                    lstAll.AddRange(lstUnCalMessage);
                }

                if (lstAll!=null&&lstAll.Count>0)
                {
                    // Only bars from today's first open are drawn at first; earlier ones stay in
                    // lstAll for pageBefore.
                    lstCurrent = lstAll.FindAll(delegate(MarketDataForAly p)
                    {
                        return p.marketTime >= todayfrom;
                    });

                    lstCurrent = marketDataAnalysis.getTimeDataFromMessage(lstCurrent);
                }
                    

                // Ticks that arrived while isCreate was false are merged in arrival order, then
                // the queue is left empty.
                lock (queMarket)
                {
                    while (queMarket.Count > 0)
                    {
                        MarketInfo marketInfo = new MarketInfo();
                        marketInfo = queMarket.Dequeue();

                        marketDataAnalysis.getTimeDataFromMarket(ref lstCurrent, marketInfo, MarketConst.FILE_LOC_MARKET);
                    }
                }

                if (lstCurrent != null && lstCurrent.Count > 0)
                {
                    //补充分钟
                    DateTime lastTimeBegin = myMinuteCanvas.TradeBeginTime;
                    // Truncates the session start to the full hour. Example: start 09:30 gives
                    // 09:00; a first bar at 09:32 gives count 32, and placeholders 09:31, 09:30 …
                    // 09:00 are each inserted at index 0, leaving them in ascending order.
                    DateTime newTimeBegin = lastTimeBegin.AddMinutes(myMinuteCanvas.TradeBeginTime.Minute*-1);
                    lastTimeBegin = lstCurrent[0].marketTime;

                    
                    if (lastTimeBegin.CompareTo(newTimeBegin)>0)
                    {
                        lastTimeBegin = lstCurrent[0].marketTime;
                        int count = (int)lastTimeBegin.Subtract(newTimeBegin).TotalMinutes;
                        for (int i = 1; i <= count; i++)
                        {
                            MarketDataForAly marketDataAly = new MarketDataForAly();
                            marketDataAly.marketTime = newTimeBegin.AddMinutes(count-i);
                            // -1 in close and volume marks a minute that holds no trade.
                            marketDataAly.close = -1;
                            marketDataAly.tradeVol = -1;
                            lstCurrent.Insert(0, marketDataAly);
                        }
                    }
                    // The canvas is emptied before today's minutes are added again.
                    myMinuteCanvas.ClearPicData();

                    if (stockInfo != null)
                    {
                        MarketInfo marketInfo = stockInfo.MarketData;
                        
                        if (fiveDate == null)
                        {
                            fiveDate = new FiveMarketData();
                        }

                        // The quote panel is refreshed from the same snapshot used for the bars.
                        MarketCommon.copyMarketDisplayToInfo(fiveDate, marketInfo);
                        fiveDate.code = stockInfo.name;
                        
                        myMinuteCanvas.ModifyFiveInfo(fiveDate);
                    }

                    // Session breaks use the same yyyyMMdd HH:mm:00 text format as the minute
                    // data.
                    if (dicRestTime != null && dicRestTime.Count > 0)
                    {
                        foreach (KeyValuePair<DateTime,int> keyValuePair in dicRestTime)
                        {
                            myMinuteCanvas.AddStopExchangeTime(keyValuePair.Key.ToString("yyyyMMdd HH:mm:00"), keyValuePair.Value);
                        }
                    }
                    WpfPicture.Minute.MinuteData minuteData = null;
                    foreach (var item in lstCurrent)
                    {
                        // dayNum 1 marks today; earlier days added by pageBefore get higher
                        // numbers.
                        minuteData = convertMDataToKdata(item, 1, lstCurrent);
                        minuteData.tradeDay = todayfrom.ToShortDateString();
                        myMinuteCanvas.InitMinuteData(minuteData);
                    }
                }

                // Each pageBefore call prepends one earlier trading day when lstAll has one.
                if (disPlayDays > 1)
                {
                    for (int i = 1; i <= disPlayDays - 1; i++)
                    {
                        if (!pageBefore())
                        {
                            break;
                        }
                    }
                }

                // The wait label goes, the canvas redraws, and only then is isCreate set so ticks
                // draw directly.
                setVisableLblWait(false);
                myMinuteCanvas.InitOverData(true);
                isCreate = true;

                // Reply bars are written to disk after a refresh or when no file bars were used,
                // on a pool thread so the UI is not held up.
                if ((isRefresh) || (lstFile == null || lstFile.Count == 0))
                {
                    //存文件
                    try
                    {
                        System.Threading.ThreadPool.QueueUserWorkItem((s) =>
                        {
                            // The lambda reads klInfo and todayfrom when it runs, not when it is
                            // queued.
                            marketDataAnalysis.saveMarketDataToFile(lstUnCalMessage,
                                klInfo.klineType, klInfo.exChangeNo, klInfo.commodityNo + klInfo.contactNo, todayfrom, true);
                        });
                    }
                    catch
                    {
                    }

                }
       
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        

        /// <summary>
        /// Lets SetInInfo run updateTickData on the UI thread through Invoke.
        /// </summary>
        delegate void UpdateKV(CommonClassLib.MarketInfo marketlInfo);
        /// <summary>
        /// 成交行情在分时图加载完成后描点，未加载完成时存入队列
        /// </summary>
        /// <param name="marketlInfo"></param>
        private void updateTickData(CommonClassLib.MarketInfo marketlInfo)
        {
            // Handles one pushed quote. Trade ticks with nonzero price and volume are drawn when
            // the chart is ready and queued otherwise; every tick that is not skipped refreshes
            // the five-level panel.
            try
            {
              
                newPrice = marketlInfo.currPrice;
                tradeVol = marketlInfo.filledNum;
                // Only trade ticks change the minute lines; other types fall through to the quote
                // refresh.
                if (MarketTypeConst.TRADE.Equals(marketlInfo.type))
                {
                    // A trade with zero price or zero volume returns at once, so it does not reach
                    // the quote refresh either.
                    if (CommonClassLib.CommonFunction.StringToDecimal(marketlInfo.currPrice) == 0
                        || CommonClassLib.CommonFunction.StringToDecimal(marketlInfo.currNumber) == 0)
                    {
                        return;
                    }
                    if (myMinuteCanvas!=null)
                    {
                        // Each trade also goes to the canvas's trade list, whether or not the
                        // chart is ready.
                        myMinuteCanvas.AddTradeData(marketlInfo.time, marketlInfo.currPrice, marketlInfo.currNumber);
                    }
                    
                    lock (lockUpdate)
                    {
                        if (isCreate)
                        {
                            // Merges the tick into lstCurrent, updating its minute or adding a new
                            // one.
                            marketDataAnalysis.getTimeDataFromMarket(ref lstCurrent, marketlInfo, MarketConst.FILE_LOC_MARKET);
                            List<MarketDataForAly> lstTemp = new List<MarketDataForAly>();
                            // Only minutes at or after the newest drawn minute are sent again. The
                            // fixed-width yyyyMMdd HH:mm:00 text sorts the same as time, so string
                            // comparison is enough.
                            if (myMinuteCanvas.LastData != null)
                            {
                                string lastTime = myMinuteCanvas.LastData.dateTime;
                                lstTemp = lstCurrent.FindAll(delegate(MarketDataForAly p)
                                {
                                    return p.marketTime.ToString("yyyyMMdd HH:mm:00").CompareTo(lastTime) >= 0;
                                });
                            }
                            else
                            {
                                lstTemp = lstCurrent;
                            }

                            foreach (var item in lstTemp)
                            {
                                if (myMinuteCanvas == null)
                                {
                                    break;
                                }
                                WpfPicture.Minute.MinuteData minuteData = convertMDataToKdata(item, 1, lstTemp);
                                minuteData.tradeDay = todayfrom.ToShortDateString();
                                // Empty canvas: the first minute is added and a full redraw
                                // follows.
                                if (myMinuteCanvas.LastData == null)
                                {
                                    myMinuteCanvas.AddMinuteData(minuteData);
                                    myMinuteCanvas.InitOverData(true);
                                }
                                else
                                {
                                    // The same minute replaces the last point, a later minute is
                                    // appended, and earlier ones are left alone.
                                    if (item.marketTime.ToString("yyyyMMdd HH:mm:00").CompareTo(myMinuteCanvas.LastData.dateTime) == 0)
                                    {
                                        myMinuteCanvas.ModifyLastData(minuteData);
                                    }
                                    else if (item.marketTime.ToString("yyyyMMdd HH:mm:00").CompareTo(myMinuteCanvas.LastData.dateTime) > 0)
                                    {
                                        myMinuteCanvas.AddMinuteData(minuteData);
                                    }
                                }

                            }
                        }
                        else
                        {
                            // Queued until createTickData drains it; lock order here is lockUpdate
                            // then queMarket.
                            lock (queMarket)
                            {
                                queMarket.Enqueue(marketlInfo);
                            }
                        }
                
                    }
                   
                }
                
                // The five-level panel follows every tick not skipped above, including ticks
                // queued while loading.
                if (myMinuteCanvas!=null)
                {
                    if (fiveDate == null)
                    {
                        fiveDate = new FiveMarketData();
                    }
                    MarketCommon.copyMarketDisplayToInfo(fiveDate, marketlInfo);
                    myMinuteCanvas.ModifyFiveInfo(fiveDate);
                }  
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 改变屏幕加载内容
        /// </summary>
        /// <param name="isLoad">是否加载重新请求数据</param>
        private void changeContractNo(bool isLoad)
        {
            // Switches or reloads the chart: drops pending ticks, clears the canvas, blocks live
            // drawing until the reply arrives, then starts the request.
            try
            {
                lock (queMarket)
                {
                    // Queued ticks may belong to the previous contract, so none survive.
                    queMarket.Clear();
                }
        
                myMinuteCanvas.ClearPicData();


                // Set before the request so ticks arriving meanwhile are queued and replayed by
                // createTickData.
                isCreate = false;

                //修改告诉数据分析类对应的交易时间和夏令时转换
                sendMessageBeforeLoad(isLoad);//切换主力合约.to
                
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 将MarketData转为MinuteData
        /// </summary>
        /// <param name="marketData"></param>
        /// <param name="dayNum"></param>
        /// <param name="lstData"></param>
        /// <returns></returns>
        private WpfPicture.Minute.MinuteData convertMDataToKdata(MarketDataForAly marketData, int dayNum, List<MarketDataForAly> lstData)
        {
            // Converts one bar to a canvas point. The price passes through Utils.getRealPrice with
            // stockInfo; the reference price is yClose, or tOpen when yClose is 0. Example: yClose
            // 0 and tOpen 3500 give a reference of 3500 before adjustment. Returns null on
            // failure.
            try
            {
                WpfPicture.Minute.MinuteData mdata = new WpfPicture.Minute.MinuteData();
                mdata.dateTime = marketData.marketTime.ToString("yyyyMMdd HH:mm:00");
                // The float close is converted through its string form into a decimal before the
                // price adjustment.
                mdata.newPrice = (double)Utils.getRealPrice(stockInfo, Utils.PaseDecimal(marketData.close.ToString()));
                mdata.tradeVol = marketData.tradeVol;
                if (yClose == 0)
                {
                    mdata.yesDayPrice = (double)Utils.getRealPrice(stockInfo, Utils.PaseDecimal(tOpen.ToString()));//上一结算
                }
                else
                {
                    mdata.yesDayPrice = (double)Utils.getRealPrice(stockInfo, Utils.PaseDecimal(yClose.ToString()));//上一结算
                }
                // Open interest is not carried by these bars and is always 0.
                mdata.holdVol = 0;
                mdata.dayNum = dayNum;

                return mdata;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        #region 无用方法


        /// <summary>
        /// Same value as KlInfo, as a method.
        /// </summary>
        public ActivityLibraryComFunction.KLineInfo getKLineInfo()
        {
            return klInfo;
        }

        /// <summary>
        /// The ID written into the last request.
        /// </summary>
        public int getMessageId()
        {
            return myMessageID;
        }
        #endregion
        #endregion
        
        #region 显示隐藏lblWait
        /// <summary>
        /// Shows or hides the wait label from any thread: through Invoke once the handle exists,
        /// directly before that.
        /// </summary>
        private void setVisableLblWait(bool isVisable)
        {
            try
            {
                if (this.Created)
                {
                    this.Invoke(new Action(() =>
                    {
                        lblWait.Visible = isVisable;
                    }));
                }
                else
                {
                    lblWait.Visible = isVisable;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
                // If Invoke fails the label is set directly as a last attempt.
                lblWait.Visible = isVisable;
            }
        }
        #endregion

        #region 五档初始
        /// <summary>
        /// Colours the 2-pixel frame formed by panColor's padding around panPic.
        /// </summary>
        public void setPanColor(Color color)
        {
            try
            {
                panColor.BackColor = color;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        #region 方法：获得屏幕最前日的数据

        /// <summary>
        /// Prepends the trading day before the earliest minute on screen: finds the start point,
        /// searches lstAll back day by day until a day with bars is found, pads that day to full
        /// hours, and inserts it with the next dayNum. Returns true on every path.
        /// </summary>
        private bool pageBefore()
        {
            try
            {
                if (lstAll != null && lstAll.Count > 0)
                {
                    //执行活动性走势图的时光回溯   
                    WpfPicture.Minute.MinuteData mdata = null;
                    // Default start if the canvas cannot report its first minute.
                    DateTime tempTime = lstAll.Last().marketTime;
                    try
                    {
                        // If the canvas getter throws, a point is built from lstAll's last bar
                        // with dayNum 1.
                        mdata = myMinuteCanvas.ScreenFirstData;
                    }
                    catch
                    {
                        mdata = new WpfPicture.Minute.MinuteData();
                        mdata.dateTime = tempTime.ToString("yyyyMMdd HH:mm:00");
                        mdata.dayNum = 1;
                    }
                    if (mdata != null)
                    {
                        // Parses yyyyMMdd HH:mm:ss text by position: year at 0, month at 4, day at
                        // 6, hour at 9, minute at 12, second at 15.
                        tempTime = new DateTime(Utils.PaseInt(mdata.dateTime.Substring(0, 4)), Utils.PaseInt(mdata.dateTime.Substring(4, 2)),
                            Utils.PaseInt(mdata.dateTime.Substring(6, 2)), Utils.PaseInt(mdata.dateTime.Substring(9, 2)),
                            Utils.PaseInt(mdata.dateTime.Substring(12, 2)), Utils.PaseInt(mdata.dateTime.Substring(15, 2)));
                    }


                    List<MarketDataForAly> lstBefore = null;
                    DateTime tradeTimeFrom = tempTime.AddMinutes(-1);
                    DateTime tradeTimeTo = tempTime.AddMinutes(-1);
                    // getBeforDate either fills lstBefore (loop ends), moves tempTime back to the
                    // start of an empty window (loop retries further back), or returns false (loop
                    // stops).
                    while (lstBefore == null || lstBefore.Count == 0)
                    {
                        bool b = getBeforDate(ref tempTime, ref lstBefore, ref tradeTimeFrom, ref tradeTimeTo);
                        if (!b)
                        {
                            break;
                        }
                    }

                    if (lstBefore != null && lstBefore.Count > 0)
                    {
                         
                        // Converts the earlier day's bars the same way as today's before drawing.
                        lstBefore = marketDataAnalysis.getTimeDataFromMessage(lstBefore);

                        // Truncates the day's start to the full hour, as createTickData does, so
                        // leading placeholders begin on the hour.
                        DateTime newTimeBegin = tradeTimeFrom.AddMinutes(tradeTimeFrom.Minute * -1);


                        // Same leading padding as in createTickData, one -1 placeholder per
                        // missing minute.
                        if (lstBefore[0].marketTime.CompareTo(newTimeBegin) > 0)
                        {
                            int count = (int)lstBefore[0].marketTime.Subtract(newTimeBegin).TotalMinutes;
                            for (int i = 1; i <= count; i++)
                            {
                                MarketDataForAly marketDataAly = new MarketDataForAly();
                                marketDataAly.marketTime = newTimeBegin.AddMinutes(count - i);
                                marketDataAly.close = -1;
                                marketDataAly.tradeVol = -1;
                                lstBefore.Insert(0, marketDataAly);
                            }
                        }

                        // Rounds the end up to the next full hour. Example: 14:59 plus one hour is
                        // 15:59, minus 59 minutes is 15:00.
                        if (tradeTimeTo.Minute > 0)
                        {
                            tradeTimeTo = tradeTimeTo.AddHours(1).AddMinutes(tradeTimeTo.Minute * -1);
                        }

                        // After rounding the minute is always 0, so this pads only when the last
                        // bar is earlier than the end. Example: last bar 14:57 and end 15:00 give
                        // count 3 and placeholders 14:58, 14:59, 15:00.
                        if (tradeTimeTo.Minute > 0 || lstBefore[lstBefore.Count - 1].marketTime.CompareTo(tradeTimeTo) < 0)
                        {
                            int count = (int)tradeTimeTo.Subtract(lstBefore[lstBefore.Count - 1].marketTime).TotalMinutes;
                            DateTime lastMarketTIme = lstBefore[lstBefore.Count - 1].marketTime;

                            for (int i = 1; i <= count; i++)
                            {
                                MarketDataForAly marketDataAly = new MarketDataForAly();
                                marketDataAly.marketTime = lastMarketTIme.AddMinutes(i);
                                marketDataAly.close = -1;
                                marketDataAly.tradeVol = -1;
                                lstBefore.Add(marketDataAly);
                            }
                        }

                        // Walks from the newest minute to the oldest, handing each to
                        // InsertMinuteData with a dayNum one higher than the first on-screen
                        // minute's.
                        for (int i = lstBefore.Count - 1; i >= 0; i--)
                        {
                            MarketDataForAly data = lstBefore[i];
                            WpfPicture.Minute.MinuteData kdata = convertMDataToKdata(data, mdata.dayNum + 1, lstBefore);
                            kdata.tradeDay = tempTime.ToShortDateString();
                            myMinuteCanvas.InsertMinuteData(kdata);
                        }

                        // One redraw after the whole day is inserted.
                        myMinuteCanvas.InitOverData(true);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return true;
        }

        /// <summary>
        /// 获取之前交易日的数据
        /// </summary>
        /// <param name="firstTime"></param>
        /// <returns></returns>
        private bool getBeforDate(ref DateTime firstTime, ref List<MarketDataForAly> lstBefore, ref DateTime tradeTimeFrom
            , ref DateTime tradeTimeTo)
        {
            // Finds the trading day of the latest bar before firstTime and returns its bars in
            // lstBefore. When that window holds no bars but older bars exist, firstTime moves to
            // the window start and true is returned so the caller searches again; false when
            // nothing earlier exists or on error.
            try
            {
                DateTime temp = firstTime;
                // The latest bar strictly before firstTime decides which day to load.
                MarketDataForAly marketDataAly = (from p in lstAll
                                                  where p.marketTime.CompareTo(temp) < 0
                                                  select p).LastOrDefault();

                if (marketDataAly == null)
                {
                    return false;
                }

                DateTime marketTime = marketDataAly.marketTime;
                // Default window without session data: from the trade-day start hour given by
                // getTradeTimeFrom to the bar itself.
                DateTime from = marketTime.Date.AddHours(GlobalFunction.getTradeTimeFrom(marketTime));
                DateTime to = marketTime;

                List<CommodityTradeTimeInfo> lstCTT = marketDataAnalysis.getSingleTradeTimeInfoBySW(marketTime);

                if (lstCTT != null && lstCTT.Count > 0)
                {
                    // With session data the window runs from the first open to the last close on
                    // the bar's calendar date.
                    from = new DateTime(marketTime.Year, marketTime.Month, marketTime.Day,
                         Utils.PaseInt(lstCTT[0].open.Substring(0, 2)), Utils.PaseInt(lstCTT[0].open.Substring(2, 2)), 0);

                    to = new DateTime(marketTime.Year, marketTime.Month, marketTime.Day).AddHours(Utils.PaseInt(lstCTT[lstCTT.Count - 1].close.Substring(0, 2))).AddMinutes(Utils.PaseInt(lstCTT[lstCTT.Count - 1].close.Substring(2, 2)));

                    //证明跨天了。
                    if (marketTime.ToString("HHmm").CompareTo(from.ToString("HHmm")) < 0)
                    {
                        from = from.AddDays(-1);
                        to = to.AddDays(-1);
                    }
                }
                else
                {
                    // Without session data, a bar before the start hour belongs to the trading day
                    // that began the previous date.
                    if (marketTime.Hour >= 0 && marketTime.Hour < GlobalFunction.getTradeTimeFrom(marketTime))
                    {
                        from = from.AddDays(-1);
                    }
                }

                // Bars inside [from, to], both ends inclusive.
                lstBefore = lstAll.FindAll(delegate(MarketDataForAly p)
                {
                    return p.marketTime.CompareTo(from) >= 0 && p.marketTime.CompareTo(to) <= 0;
                });
                if (lstBefore != null && lstBefore.Count > 0)
                {
                    tradeTimeFrom = from;
                    tradeTimeTo = to;

                    return true;
                }

                else if (lstAll.LastOrDefault(delegate(MarketDataForAly p)
                {
                    return p.marketTime.CompareTo(from) < 0;
                }) != null)
                {
                    firstTime = from;
                    tradeTimeFrom = from;
                    tradeTimeTo = to;
                    return true;
                }
                else
                {
                    // Nothing earlier remains; the window is reported but false ends the caller's
                    // loop.
                    tradeTimeFrom = from;
                    tradeTimeTo = to;

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return false;
        }


        #endregion

        #region 日志

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="ex"></param>
        public void logException(Exception ex )
        {
            // Forwards the exception to mainWin when it is set; any failure while logging is
            // swallowed so it never escapes a catch block.
            try
            {
                if (mainWin != null)
                {
                    mainWin.logException( ex);
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        #endregion

        private void MarketPicMinute_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (fInfoEvent != null)
                {
                }
                if (formMax&&formIsChild == 0)
                {
                    

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// Shows or hides the canvas crosshair; failures, including a canvas not yet created, are
        /// only logged.
        /// </summary>
        public void setPDrawTenCursor(bool isView)
        {
            try
            {
                myMinuteCanvas.PDrawTenCursor = isView;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Session break times for the loaded day: 1 marks a session close, 2 the next session's
        /// open. Rebuilt in sendMessageBeforeLoad and handed to the canvas in createTickData.
        /// </summary>
        private Dictionary<System.DateTime, int> dicRestTime = new Dictionary<System.DateTime, int>();
 

        #region 设置颜色
        /// <summary>
        /// 设置颜色
        /// </summary>
        private void setKlineColor()
        {
            // Applies the selected style: each colour is an HTML colour string from the settings,
            // converted to a WPF colour channel by channel. The font setting is a comma-separated
            // list of which only the name is used; it needs at least three parts, or the exception
            // skips every colour after it.
            try
            {
                System.Drawing.Color myColor =
                    ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                    GlobalValue.selectedStyle, "PIC_FONT_COLOR"));
                //设置文字颜色
                myMinuteCanvas.TopTxtFontColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                myMinuteCanvas.CursorColor = System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                myMinuteCanvas.TimeFontColor = System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                string[] setings = GlobalFunction.getDIcSettingValue(
                    GlobalValue.selectedStyle, "PIC_FONT_STYLE_NEW").Split(',');

                string name = setings[0];
                string size = setings[1];
                string Bold = setings[2];
                myMinuteCanvas.FontFamilyName = name;
                // Font sizes are fixed at 14 regardless of the size in the setting.
                myMinuteCanvas.CanvasFontSize = 14;
                myMinuteCanvas.PerPicTxtSize = 14;

                //底图背景色
                myColor =
                        ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                        GlobalValue.selectedStyle, "PIC_BACK_COLOR"));
                myMinuteCanvas.BackBrushColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                // The selection rectangle uses the background colour.
                myMinuteCanvas.SelectDataRectColor = System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                //设置分时线1颜色
                myColor = ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                    GlobalValue.selectedStyle, "MIN_LINE1_COLOR"));
                myMinuteCanvas.TickLineColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                //设置均价线颜色
                myColor = ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                    GlobalValue.selectedStyle, "MIN_LINE2_COLOR"));
                myMinuteCanvas.PerLineColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                //设置涨的颜色
                myColor =
                        ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                        GlobalValue.selectedStyle, "UP_COLOR"));
                myMinuteCanvas.UpdateColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                //设置跌的颜色
                myColor =
                        ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                        GlobalValue.selectedStyle, "DOWN_COLOR"));
                myMinuteCanvas.DownColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                //设置不变的颜色
                myColor =
                        ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                        GlobalValue.selectedStyle, "PIC_NO_CHANGE_COLOR"));
                myMinuteCanvas.YesterDayColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                //设置坐标线颜色
                myColor =
                        ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                        GlobalValue.selectedStyle, "XY_LINE_COLOR"));
                // Grid lines and session-gap lines share the axis colour.
                myMinuteCanvas.GridLineColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);
                myMinuteCanvas.GapLineColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);
                //设置十字光标颜色
                myColor =
                        ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                        GlobalValue.selectedStyle, "CROSS_COLOR"));
                myMinuteCanvas.TenCursorColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                //设置选中数据信息颜色
                myColor = ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                    GlobalValue.selectedStyle, "PIC_FONT_COLOR"));
                myMinuteCanvas.SelectedDataColor = System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                //设置十字光标提示框颜色
                myColor =
                        ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                        GlobalValue.selectedStyle, "XY_LINE_TIPS_COLOR"));
                myMinuteCanvas.TenCursorRectColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                //成交量颜色
                myColor =
                        ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                        GlobalValue.selectedStyle, "TRADE_VOL_COLOR"));
                myMinuteCanvas.TradeColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);
                
                // One redraw after all colours and fonts are set.
                myMinuteCanvas.InitOverData(true);
                // The wait label matches the chart background so it blends in while loading.
                lblWait.BackColor = ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                    GlobalValue.selectedStyle, "PIC_BACK_COLOR"));
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #region 设置五档颜色

        private void setFiveColor()
        {
            try
            {
                //设置底色
                System.Drawing.Color myColor =
                    ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                    GlobalValue.selectedStyle, "XY_LINE_COLOR"));
                myMinuteCanvas.FiveHeYueNameColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);



                string[] strFonts =
                GlobalFunction.getDIcSettingValue(
                    GlobalValue.selectedStyle, "PIC_FONT_STYLE_NEW").Split(',');

                string name = strFonts[0];

                myMinuteCanvas.FiveFontName = name;
                myMinuteCanvas.FiveTitleFontSize = 18;
                myMinuteCanvas.FiveNewValueFontSize = 14;

                myMinuteCanvas.FivePriceFontSize = 14;
                myMinuteCanvas.FiveBuySaleFontSize = 16;
                myMinuteCanvas.FiveRowGap = 6;

                //设置涨的颜色
                myColor =
                        ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                        GlobalValue.selectedStyle, "UP_COLOR"));
                myMinuteCanvas.FiveUpColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);
                myMinuteCanvas.FiveBuyInColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                //设置跌的颜色
                myColor =
                        ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                        GlobalValue.selectedStyle, "DOWN_COLOR"));
                myMinuteCanvas.FiveDownColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);
                myMinuteCanvas.FiveSellOutColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

                myColor =
                        ColorTranslator.FromHtml(GlobalFunction.getDIcSettingValue(
                        GlobalValue.selectedStyle, "FIVE_PRICE_TITLE"));
                myMinuteCanvas.FiveHeYueNameColor =
                    System.Windows.Media.Color.FromArgb(myColor.A, myColor.R, myColor.G, myColor.B);

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #endregion


        #endregion
    }
}
