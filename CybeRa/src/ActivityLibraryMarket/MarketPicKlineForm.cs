/*
 * Shows K-line (candlestick) charts for one main contract, with an optional overlay contract, on a
 * WPF KLineCanvas hosted inside this WinForms form. SetInInfo is the single message entry point: a
 * contract or period change goes through initDataByStockInfo and changeKlineData, which clear the
 * chart and call sendMessageBeforeLoad (and sendMessageToInfoServer for the overlay) to raise a
 * request through fInfoEvent under a fresh message ID. The reply comes back as message "5" or "19"
 * and is marshalled to createKlineData or createAttachKlineData, which merge cached or file bars
 * with the reply and load the newest bars into the canvas. Later "1" quotes go to updateKlineData,
 * which extends or rewrites the last bar. The isCreate flag gates those updates; until it is set,
 * quotes wait in queMarket and are replayed when the main reply is built, while lockUpdate
 * serializes live updates, restyling and history paging.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ActivityLibraryComFunction;


using CommonFunction;

using System.Collections;

using System.Threading;


using CommonClassLib;

using CybeRa;


using ClassLibraryGlobalValue;

using System.Windows.Forms.Integration;

using System.Windows;

using CybeRa.common;

namespace ActivityLibraryMarket
{
    public partial class MarketPicKlineForm : System.Windows.Forms.Form, ActivityLibraryComFunction.IfForm
    {
        #region 变量定义

        /// <summary>
        /// 主窗口
        /// </summary>
        public CybeRa.MainWindow mainWin;

        /// <summary>
        /// K线图高度百分比
        /// </summary>
        private double kHPer;

        /// <summary>
        /// 成交量图高度百分比
        /// </summary>
        private double volHper;

        /// <summary>
        /// 第一指标高度百分比
        /// </summary>
        private double threeHper;

        /// <summary>
        /// 第一指标图高度百分比
        /// </summary>
        private double foureHper;

        /// <summary>
        /// 第二指标图高度百分比
        /// </summary>
        private double fiveHper;

        /// <summary>
        /// K线图控件
        /// </summary>
        private WpfPicture.KLine.KLineCanvas kLineCanvas = null;

        /// <summary>
        /// K线基本信息
        /// </summary>
        private KLineInfo klInfo = null;

        /// <summary>
        /// Request data for the overlay contract, built by the "attach" message; its klineType is
        /// always copied from the main chart's klInfo, so both series use the same period.
        /// </summary>
        private KLineInfo kAttachInfo = null;

        /// <summary>
        /// Every main-contract bar: cached or file bars (lstFile), then the server reply, then
        /// replayed and live quotes. Live updates change or append its last element, and history
        /// paging reads older bars from it.
        /// </summary>
        private List<MarketDataForAly> lstAll = null;

        /// <summary>
        /// Bars taken from the global K-line cache or from the local data file before the request
        /// is sent; the time of its last bar becomes the start time of the server request.
        /// </summary>
        List<MarketDataForAly> lstFile = null;

        /// <summary>
        /// Every overlay bar, built the same way as lstAll from lstAttachFile plus the overlay
        /// reply; it is cleared whenever the main chart reloads or a new overlay is chosen.
        /// </summary>
        private List<MarketDataForAly> lstAttachAll = null;

        /// <summary>
        /// Overlay bars taken from the cache or local file before the overlay request; its last bar
        /// time sets the overlay request start.
        /// </summary>
        private List<MarketDataForAly> lstAttachFile = null;

        /// <summary>
        /// Buffer for quotes that arrive while isCreate is false; createKlineData drains it into
        /// lstAll once the reply is in. The queue object also serves as a lock for that hand-off
        /// and for clearing in changeKlineData.
        /// </summary>
        private Queue<MarketInfo> queMarket = null;

        /// <summary>
        /// Serializes live bar updates, restyling (message "7") and history paging, so the canvas
        /// and lstAll are not changed by two of them at once.
        /// </summary>
        private object lockUpdate = new object();

        /// <summary>
        /// 请求报价时的messageID
        /// </summary>
        private string myMessageID;

        /// <summary>
        /// 请求附加图的报价时的messageID
        /// </summary>
        private string attachMessageID;

        /// <summary>
        /// 完成初期化标记
        /// </summary>
        private bool isCreate = false;

        /// <summary>
        /// Converts, aggregates and saves bars for the main contract; sendMessageBeforeLoad loads
        /// it with the contract's daylight-saving and trading-time data before each request.
        /// </summary>
        private MarketDataAnalysis marketDataAnalysis = null;

        /// <summary>
        /// A separate analysis object for the overlay, so setting the overlay's trading times and
        /// custom periods does not overwrite those of the main contract.
        /// </summary>
        private MarketDataAnalysis attachDataAnalysis = null;

        /// <summary>
        /// 昨收价(价格服务器传回数据时保存)
        /// </summary>
        private Dictionary<string, MarketDataForAly> lstYClose = null;

        /// <summary>
        /// 默认走势图数据
        /// </summary>
        private StockInfo stockInfo;

        /// <summary>
        /// Static data for the overlay contract, built from the contract list in the "attach"
        /// handler. While it is non-null, main-contract quotes in SetInInfo also check whether the
        /// overlay name and scale must be restored.
        /// </summary>
        private StockInfo AttachStockInfo;

        /// <summary>
        /// 是否刷新
        /// </summary>
        private bool isRefresh = false;

        /// <summary>
        /// Bid/ask panel data shown beside the chart; copyMarketDisplayToInfo updates it field by
        /// field, so fields missing in a new quote keep their previous values.
        /// </summary>
        private CommonFunction.FiveMarketData fiveDate ;

        /// <summary>
        /// Self-drawing tool type, forwarded to the canvas by the SelfDrawType setter.
        /// </summary>
        private int selfDrawType = 0;

        private bool drawKlineMA = false;

        /// <summary>
        /// Number of chart panes; the default of 4 is reached only through the DrawPicPart setter.
        /// </summary>
        private int drawPicPart = 4;

        private int coordinatesType = 1;

        private int showPicTool = 0;

        private float formOldHigh = 0.0f;

        /// <summary>
        /// Drawing-tool window opened by ShowPicTool = 1; the reference is cleared when that window
        /// reports code 1976 through fr_fInfoEvent.
        /// </summary>
        private DrawLineForm myDrawLineForm = null;

        /// <summary>
        /// Outgoing channel to the host: server requests (MesType "3"), key messages,
        /// "SelectedFrom" after paging, and "Closed".
        /// </summary>
        public event ActivityLibraryComFunction.InfoEventHandler.FormInfoEventHandler fInfoEvent;

        private bool formMax = false;

        /// <summary>
        /// How many of the newest bars are loaded into the canvas. The create methods reset it to
        /// four screens of bars and history paging to three; with DrawScreenCount 120 that is 480
        /// and 360.
        /// </summary>
        private int MAX_DATA = 500;

        /// <summary>
        /// Set to 1 by message "2" while an overlay is shown; the next main-contract quote clears
        /// it and restores the overlay name and price scale that changeKlineData wiped.
        /// </summary>
        private int attacheCal = 0;

        private int formIsChild = 0;

        private int mainPicType = 0;

        private string attachePicType = "";

        /// <summary>
        /// Count used for the custom-days period: passed to marketDataAnalysis before a request and
        /// inserted into the period title by getKLineName.
        /// </summary>
        public string myAnyDays = "3";


        /// <summary>
        /// Count used for the custom-minutes period, handled like myAnyDays.
        /// </summary>
        public string myAnyMins = "20";


        /// <summary>
        /// Count used for the custom-seconds period, handled like myAnyDays.
        /// </summary>
        public string myAnySecs = "20";

        /// <summary>
        /// Exposes the overlay request data; it is null until an "attach" message has been handled.
        /// </summary>
        public KLineInfo GetAttachInfo
        {
            get
            {
                return kAttachInfo;
            }
        }


        /// <summary>
        /// The setter stores the value and passes it straight to the canvas, so it needs OnLoad to
        /// have created the canvas first.
        /// </summary>
        public int SelfDrawType
        {
            get
            {
                return selfDrawType;
            }
            set
            {
                selfDrawType = value;
                kLineCanvas.SetDrawSelfPic(selfDrawType);
            }
        }

        /// <summary>
        /// K线MA线标记属性
        /// </summary>
        public bool DrawKlineMA
        {
            get
            {
                return drawKlineMA;
            }
            set
            {
                drawKlineMA = value;
                kLineCanvas.KLineMA = drawKlineMA;
            }
        }

        /// <summary>
        /// 显示图形的个数属性
        /// </summary>
        public int DrawPicPart
        {
            // The getter reads the canvas's own value rather than the field; the setter always
            // stores the field but forwards it only when the canvas already exists.
            get
            {
                return kLineCanvas.DrawPicPart;
            }
            set
            {
                drawPicPart = value;
                if (kLineCanvas != null)
                {
                    kLineCanvas.DrawPicPart = drawPicPart;
                }
            }
        }

        /// <summary>
        /// 坐标轴类型属性
        /// </summary>
        public int CoordinatesType
        {
            get
            {
                return coordinatesType;
            }
            set
            {
                coordinatesType = value;
            }
        }

        /// <summary>
        /// 显示图形工具
        /// </summary>
        public int ShowPicTool
        {
            // Value 1 opens a new drawing-tool window owned by this form, placed 150 px left of
            // the right edge and 100 px down, and subscribes to its events; any other value closes
            // the current tool window if there is one.
            set
            {
                showPicTool = value;
                if (value == 1)
                {
                    myDrawLineForm = new DrawLineForm();
                    myDrawLineForm.StartPosition = FormStartPosition.Manual;
                    myDrawLineForm.Location = new System.Drawing.Point(this.Width - 150, 100);
                    myDrawLineForm.fInfoEvent += new ActivityLibraryComFunction.PicInfoEventHandler.PicFormInfoEventHandler(fr_fInfoEvent);
                    myDrawLineForm.Show(this);
                    myDrawLineForm.BringToFront();
                }
                else
                {
                    if (myDrawLineForm != null)
                    {
                        myDrawLineForm.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 画线工具窗口事件
        /// </summary>
        private void fr_fInfoEvent(object sender, ActivityLibraryComFunction.PicInfoEventHandler e)
        {
            // Tool messages are "code@value". Code 1 selects a drawing type, code 3 only reports
            // closing, code 2 sets the drawing colour from a signed ARGB integer, and code 4
            // clears all drawn shapes. For example "2@-65536" is 0xFFFF0000, opaque red, which
            // becomes the WPF colour (255, 255, 0, 0).
            try
            {
                string[] args = e.EventArg.Split('@');
                if (args[0] == "1")
                {
                    int drawType = CybeRa.common.Utils.PaseInt(args[1]);
                    // The value 1976 unsubscribes from the tool window and drops the reference;
                    // for code 1 the value is still passed to SetDrawSelfPic afterwards.
                    if (drawType == 1976)
                    {
                        myDrawLineForm.fInfoEvent -= new ActivityLibraryComFunction.PicInfoEventHandler.PicFormInfoEventHandler(fr_fInfoEvent);
                        myDrawLineForm = null;
                    }
                    kLineCanvas.SetDrawSelfPic(drawType);
                }
                else if (args[0] == "3")
                {
                    int closeType = CybeRa.common.Utils.PaseInt(args[1]);
                    if (closeType == 1976)
                    {
                        myDrawLineForm.fInfoEvent -= new ActivityLibraryComFunction.PicInfoEventHandler.PicFormInfoEventHandler(fr_fInfoEvent);
                        myDrawLineForm = null;
                    }
                }
                else if (args[0] == "2")
                {
                    int argb = CybeRa.common.Utils.PaseInt(args[1]);
                    Color selfColor = Color.FromArgb(argb);
                    kLineCanvas.SelfDColor = System.Windows.Media.Color.FromArgb(selfColor.A, selfColor.R, selfColor.G, selfColor.B);
                }
                else if (args[0] == "4")
                {
                    kLineCanvas.ClearSelfDrawPic();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 是否为子窗口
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

        /// <summary>
        /// 当前日期合约
        /// </summary>
        private DateTime todayfrom = ClassLibraryGlobalValue.GlobalValue.tradeDay;

        /// <summary>
        /// 当前日期合约
        /// </summary>
        private DateTime todayTo = ClassLibraryGlobalValue.GlobalValue.tradeDay.AddHours(23).AddMinutes(59);

        private bool needRedrawPicFlag = false;
        #endregion

        #region 开始方法
        /// <summary>
        /// Builds the form in order: designer controls, wait label shown, localized control texts,
        /// createForm (which hides the label again), MA lines on, then addKlineControl with no
        /// settings, which changes nothing. The canvas does not exist yet; OnLoad creates it. A
        /// failure here is only turned into a string, and mainWin is not yet set, so nothing is
        /// logged.
        /// </summary>
        public MarketPicKlineForm()
        {
            try
            {
                InitializeComponent();
                setVisableLblWait(true);
               
                ActivityLibraryComFunction.Function.readFormControlText(this, this.GetType().Name);

                createForm();
           
                drawKlineMA = true;

                addKlineControl(null);

               

                // Replaces the process-wide glstKLineData dictionary with a new empty one of
                // capacity 20 each time this constructor runs.
                GlobalValue.glstKLineData = new Dictionary<string, List<MarketDataForAly>>(20);

            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// 窗口加载完成事件
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Creates the WPF canvas only after the form loads and outside the designer, places it
            // in elementHost1 and subscribes to its events. The three style calls then need the
            // canvas; in design mode it stays null and each of them catches and logs its own
            // failure.
            try
            {
                base.OnLoad(e);
                if (!this.DesignMode) //解决窗口设计的时候报错问题
                { 
                    kLineCanvas = new WpfPicture.KLine.KLineCanvas();
                    elementHost1.Child = kLineCanvas;
                    kLineCanvas.TabIndex = 0;
                    kLineCanvas.Focus();
                    kLineCanvas.FormButton = "10011";
                    kLineCanvas.FivePicSee = 1;
                    kLineCanvas.FiveUpDown = 2;
                    kLineCanvas.uInfoEvent += new WpfPicture.UserControlInfoEvent.UserControlInfoHandler(kLineCanvas_uInfoEvent);
                }
                setKlineColor();
                setFiveColor();
                setKlineMaColor();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Same sequence as the default constructor, but applies the saved axis and pane settings
        /// from ks, and it leaves the global K-line cache as it is.
        /// </summary>
        public MarketPicKlineForm(KLineSetting ks)
        {
            try
            {
                InitializeComponent();
                setVisableLblWait(true);
                ActivityLibraryComFunction.Function.readFormControlText(this, this.GetType().Name);
                createForm();
                addKlineControl(ks);
                drawKlineMA = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 完成窗口初始化
        /// </summary>
        private void createForm()
        {
            // Creates the per-form helpers: one analysis object each for main and overlay, the
            // quote buffer and the panel data. It then gives the wait label the style's chart
            // background colour and hides it.
            try
            {
                panColor.BackColor = System.Drawing.SystemColors.Control;
                marketDataAnalysis = new MarketDataAnalysis();
                attachDataAnalysis = new MarketDataAnalysis();
                queMarket = new Queue<MarketInfo>();
                fiveDate = new CommonFunction.FiveMarketData();
                lblWait.BackColor = System.Drawing.ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "PIC_BACK_COLOR"));
                setVisableLblWait(false);
            }
            catch (Exception e)
            {
                logException(e);
            }
        }
        #endregion

        #region 设置参数
        /// <summary>
        /// 形态图形工具主图形类型属性
        /// </summary>
        public int MainPicType
        {
            // Stores the main pattern-drawing type and forwards it to the canvas; the canvas must
            // already exist.
            set
            {
                mainPicType = value;
                kLineCanvas.MainDrawType = mainPicType;
            }
        }

        /// <summary>
        /// 附主图绘图类型
        /// </summary>
        public string AttachePicType
        {
            // Stores the overlay drawing content and has the canvas read it again through
            // ReReadDrawContent.
            set
            {
                attachePicType = value;
                kLineCanvas.ReReadDrawContent(attachePicType);
            }
        }
        #endregion

        #region 实现IfForm事件
        /// <summary>
        /// Dispatches host messages on MesType. The canvas is reached through Invoke for bar
        /// updates and reply building, while other branches touch it directly. The catch sets
        /// isCreate and hides the wait label, so one failed message does not leave live quotes
        /// queued forever.
        /// </summary>
        public void SetInInfo(InfoClass info)
        {
            try
            {
                //初始化K线
                if ("0".Equals(info.MesType)) //K线信息
                {
                    // "0": the incoming klInfo is kept only if stockInfo already holds this
                    // contract; for a new contract initDataByStockInfo replaces klInfo with a
                    // fresh day-period one. Nothing is loaded when the contract lookup returns
                    // null.
                    klInfo = (KLineInfo)info.ob;
                    StockInfo stockInfo = mainWin.getStockInfoByCode(klInfo.commodityNo + klInfo.contactNo);
                    if (stockInfo != null)
                    {
                        initDataByStockInfo(stockInfo);
                        changeKlineData(true);
                    }
                }
                else if ("1".Equals(info.MesType))//更新报价
                {
                    StockInfo stockInfo = (StockInfo)info.ob;
                    // Runs only while an overlay is set, on a quote of the main contract (the only
                    // contract whose quotes reach this form).
                    if(AttachStockInfo!=null)
                    {
                        if ((klInfo.commodityNo + klInfo.contactNo) == stockInfo.code)
                        {
                            if (attacheCal == 1)
                            {
                                attacheCal = 0;
                                // The reload cleared the overlay name as well; it is set again so
                                // the title shows it and the next period change keeps the overlay.
                                kLineCanvas.AppendHeYue = AttachStockInfo.name;
                                // After changeKlineData the scale is 0, so this recomputes it as
                                // main price divided by overlay price. For example 3500 / 70 gives
                                // 50. It is skipped only when the scale is exactly 1.0.
                                if (kLineCanvas.AppendScal != 1.0)
                                {
                                    string Fvalue;
                                    // The overlay's price comes from its own live quote. With no
                                    // current overlay price yet, the previous close is used as the
                                    // divisor.
                                    StockInfo attachQuote = mainWin.getStockInfoByCode(AttachStockInfo.code) ?? AttachStockInfo;
                                    Fvalue = attachQuote.currPrice;
                                    if (Fvalue == null)
                                    {
                                        Fvalue = attachQuote.oldClose;
                                    }
                                    double xValue;
                                    double.TryParse(stockInfo.currPrice, out xValue);
                                    double zValue;
                                    double.TryParse(Fvalue, out zValue);
                                    // A zero or unparsable overlay price leaves zValue at 0; the
                                    // scale then falls back to 1.0 rather than dividing by zero.
                                    if(zValue!=0)
                                    {
                                        kLineCanvas.AppendScal = xValue / zValue;
                                    }
                                    else
                                    {
                                        kLineCanvas.AppendScal = 1.0;
                                    }
                                }
                                redrawPic();
                            }
                        }
                    }
                    // Quote updates are marshalled to the UI thread. The StockInfo object is
                    // passed as the single argument of UpdateKV, whose parameter type is
                    // MarketInfo.
                    if (klInfo != null && (klInfo.commodityNo + klInfo.contactNo) == stockInfo.code)
                    {
                        object[] para = new object[1];
                        para[0] = stockInfo;
                        if ((klInfo != null) && (klInfo.commodityNo + klInfo.contactNo).Equals(stockInfo.code))
                        {
                            Invoke(new UpdateKV(updateKlineData), para);
                            
                        }
                        // This sits inside the main-contract check, so the overlay series is
                        // updated from here only when the overlay code equals the main contract
                        // code.
                        if ((kAttachInfo != null) && (kAttachInfo.commodityNo + kAttachInfo.contactNo).Equals(stockInfo.code))
                        {
                            Invoke(new UpdateKV(updateAttachKlineData), para);
                        }
                    }
                }
                else if ("2".Equals(info.MesType)) //显示K线界面发生变化
                {
                    // "2": a period or display change. A shown overlay is flagged through
                    // attacheCal, because the reload below clears its name and scale.
                    if ((kLineCanvas.AppendHeYue != null) && (kLineCanvas.AppendHeYue != ""))
                    {
                        attacheCal = 1;
                    }
                    klInfo = (KLineInfo)info.ob;
                    if (klInfo != null)
                    {
                        // stockInfo is set before initDataByStockInfo, so that call sees the same
                        // code and keeps the incoming klInfo with its new period instead of
                        // resetting it to a day chart.
                        stockInfo = mainWin.getStockInfoByCode(klInfo.commodityNo + klInfo.contactNo);
                        if (stockInfo != null)
                        {
                            initDataByStockInfo(stockInfo);
                            changeKlineData(true);
                        }
                    }
                }
                else if ("5".Equals(info.MesType))//生成K线数据
                {
                    // "5": the main server reply as a list of strings. Nothing happens for a null
                    // payload, and isCreate keeps its current value.
                    List<string> data = null;
                    if (info.ob != null)
                    {
                        data = (List<string>)info.ob;
                    }

                    if (data != null)
                    {
                        //查询报价数据
                        while (!this.Created)
                        {
                            Thread.Sleep(200);
                        }
                        object[] para = new object[1];
                        para[0] = data;
                        Invoke(new CreateKV(createKlineData), para);
                    }
                }
                else if ("6".Equals(info.MesType)) //昨收价格信息
                {
                    // "6": previous closes by code. The dictionary is emptied or created first and
                    // then replaced by the parsed message when one is present.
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
                else if ("8".Equals(info.MesType) ) //报价数据请求失败
                {
                    // "8": the request failed. isCreate is set so later quotes change bars
                    // directly instead of waiting in queMarket, and the wait label is hidden.
                    isCreate = true;

                    setVisableLblWait(false);
                }
                else if ("9".Equals(info.MesType))  //初期化窗口
                {                   
                    // "9" reloads from the server while removing the cached bars (isLoad false);
                    // "10" reloads and may reuse cache or file bars (isLoad true).
                    changeKlineData(false);
                }
                else if ("10".Equals(info.MesType))  //重读市场数据
                {
                    changeKlineData(true);
                }
                else if ("11".Equals(info.MesType)) //市场数据重新计算
                {
                }
                else if ("12".Equals(info.MesType))//动态更新当日数据
                {
                    // "12": refreshes only the bid/ask panel from the global market snapshot for
                    // the main contract, and only once both the canvas and stockInfo exist.
                    if (kLineCanvas != null)
                    {
                        if (stockInfo != null)
                        {
                            if (fiveDate == null)
                            {
                                fiveDate = new CommonFunction.FiveMarketData();
                            }
                            MarketInfo marketDataTemp = GlobalFunction.getMarketData(klInfo.commodityNo + klInfo.contactNo);
                            copyMarketDisplayToInfo(fiveDate, marketDataTemp, stockInfo);
                            kLineCanvas.ModifyFiveInfo(fiveDate);
                        }
                    }
                }
                else if ("SelectedFrom".Equals(info.MesType))
                {
                }
                else if (info.MesType =="7")//刷新界面
                {
                    // "7": restyle. The handler re-enters itself on the UI thread, then reapplies
                    // every style setting and repaints under lockUpdate.
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new Action(() => SetInInfo(info)));
                        return;
                    }
                    lock (lockUpdate)
                    {
                        setKlineColor();
                        setFiveColor();
                        setKlineMaColor();
                        kLineCanvas.RePaint();
                    }
                }
                else if (info.MesType =="key_Press")//按键响应事件
                {
                    // Key input forwarded from the host as a string to the canvas.
                    kLineCanvas.KeyPress((string)info.ob);
                }
                else if (info.MesType == "attach")
                {
                    // The payload is comma-separated: index 1 is the overlay contract code and
                    // index 2 its price scale, while index 0 is not read. For "x,CODE,1.5" the
                    // overlay is CODE at scale 1.5. An unknown code ends the handler before any
                    // state changes.
                    string to = info.ob as string;
                    string [] temp= to.Split(',');
                    to = temp[1];
                    double attachScal = double.Parse(temp[2]);
                   
                    UseContract Uctemp = mainWin.contractList.FirstOrDefault(p => p.code == temp[1]);
                    if (null == Uctemp)
                    {
                        return;
                    }

                    AttachStockInfo = new StockInfo();
                    AttachStockInfo.code = Uctemp.code;
                    AttachStockInfo.name = Uctemp.ContractFName;
                    AttachStockInfo.commodityNo = Uctemp.FCommodityNo;
                    AttachStockInfo.jiaoyisuo = Uctemp.FExchangeNo;
                    AttachStockInfo.jiaoyisuo_name = Uctemp.FName;
                    AttachStockInfo.currencyName = Uctemp.CurrencyFName;
                    AttachStockInfo.currencyNo = Uctemp.CommodityFCurrencyNo;
                    AttachStockInfo.dotLength = Uctemp.FDotNum;
                    AttachStockInfo.unit = Uctemp.FLowerTick;

                    // The overlay request copies the main chart's period, so both series share one
                    // time axis.
                    kAttachInfo = new KLineInfo();
                    kAttachInfo.exChangeNo = Uctemp.FExchangeNo;
                    kAttachInfo.commodityNo = Uctemp.FCommodityNo;
                    kAttachInfo.contactNo = Uctemp.FContractNo;
                    kAttachInfo.klineType = klInfo.klineType;

                    // The canvas is changed on the UI thread: the new scale and name are set and
                    // the previous overlay bars are cleared before the new request.
                    this.Invoke(new Action(() =>
                    {
                        kLineCanvas.AppendScal = attachScal;
                        kLineCanvas.AppendHeYue = Uctemp.ContractFName;
                        kLineCanvas.ClearAppendPic();
                    }));

                    if (lstAttachAll != null)
                    {
                        lstAttachAll.Clear();
                    }
                    if (lstAttachFile != null)
                    {
                        lstAttachFile.Clear();
                    }
                    // Always loads with isLoad true, so cached or file bars for the overlay
                    // contract are reused when present.
                    sendMessageToInfoServer(kAttachInfo, true);
                }
                else if ("19".Equals(info.MesType)) //生成附加图K线数据
                {
                    // "19": the overlay server reply. Unlike "5", it is marshalled even when the
                    // payload is null.
                    List<string> data = null;
                    if (info.ob != null)
                    {
                        data = (List<string>)info.ob;
                    }

                    //查询报价数据
                    while (!this.Created)
                    {
                        Thread.Sleep(200);
                    }
                    object[] para = new object[1];
                    para[0] = data;
                    Invoke(new CreateKV(createAttachKlineData), para);
                }
            }
            catch (Exception e)
            {
                isCreate = true;
                setVisableLblWait(false);
                logException(e);
            }
        }
        #endregion    

        #region 显示选择区域实现
        private void MarketPicKlineForm_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Drawing of the window's close item is handed to Function.DrawWindowsColseItem; MouseDown
        /// below passes clicks to Function.CloseWindows with the same size argument 10.
        /// </summary>
        private void MarketPicKlineForm_Paint(object sender, PaintEventArgs e)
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

        private void MarketPicKlineForm_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                Function.CloseWindows(this, e, 10);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        /// <summary>
        /// 添加K线属性控件
        /// </summary>
        private void addKlineControl(KLineSetting ks)
        {
            // Applies saved chart settings: the axis type from xyMain and the pane count from
            // viewsCount, each parsed with Utils.PaseInt. A null ks or empty entries leave the
            // defaults.
            try
            {
                if (ks != null && !string.IsNullOrEmpty(ks.xyMain))
                {
                    CoordinatesType = CybeRa.common.Utils.PaseInt(ks.xyMain);
                }
                if ((ks != null) && (!string.IsNullOrEmpty(ks.viewsCount)))
                {
                    DrawPicPart = CybeRa.common.Utils.PaseInt(ks.viewsCount);
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        #region 加载历史数据
        /// <summary>
        /// 通过信息服务器升级市场数据
        /// </summary>
        private void sendMessageBeforeLoad(bool isLoad)
        {
            // Prepares and sends the main-contract request. It loads the contract's trading rules,
            // refreshes the title and panel, derives the trade day's session bounds, picks cached
            // or file bars and a start time, then raises MesType "3" with a new message ID. The
            // reply must come back as message "5" for the chart to fill.
            try
            {
                setVisableLblWait(true);
                //正确时分才与服务器保持同步
                string sDatetime = null;
                // The daylight-saving and trading-time settings must be in place before the
                // session lookup and the file reads below, which use this analysis object.
                marketDataAnalysis.setSingeDstInfo(klInfo.exChangeNo, klInfo.commodityNo, GlobalValue.lstDstInfo);
                marketDataAnalysis.setSingeTradeTime(klInfo.commodityNo, GlobalValue.lstTradeTimeInfo);
                if ((MarketConst.ANY_DAYS.Equals(klInfo.klineType))
                        || (MarketConst.ANY_MINUTES.Equals(klInfo.klineType))
                        || (MarketConst.ANY_SECONDS.Equals(klInfo.klineType)))
                {
                    marketDataAnalysis.anyDays = myAnyDays;
                    marketDataAnalysis.anyMinutes = myAnyMins;
                    marketDataAnalysis.anySeconds = myAnySecs;
                    marketDataAnalysis.createInterVals();
                }
                // Without stockInfo the current time falls back to the local clock, and the title
                // and panel are left as they are.
                if (stockInfo != null)
                {
                    kLineCanvas.HeYuName = stockInfo.name;
                    kLineCanvas.HeYuCode = stockInfo.code;
                    kLineCanvas.DotLen = stockInfo.dotLength;
                    sDatetime = stockInfo.time;
                    MarketInfo marketDataTemp = GlobalFunction.getMarketData(klInfo.commodityNo + klInfo.contactNo);
                    if (fiveDate == null)
                    {
                        fiveDate = new CommonFunction.FiveMarketData();

                    }
                    copyMarketDisplayToInfo(fiveDate, marketDataTemp, stockInfo);

                    updateFiveMarketDataByFiveMarketData(fiveDate);
                }
                DateTime currTime = DateTime.Now;

                // The quote time string, when present, replaces the local clock, so session lookup
                // and start times follow the quote's clock; DateTime.Parse throws on an unparsable
                // value.
                if (!string.IsNullOrEmpty(sDatetime))
                {
                    currTime = DateTime.Parse(sDatetime);
                }

                //获取交易时间
                List<CommodityTradeTimeInfo> cTIList = marketDataAnalysis.getSingleTradeTimeInfoBySW(currTime);
                // Session times are "HHmm" strings: the first session's open and the last
                // session's close bound the trade day. For example open "0900" and close "1500"
                // give 09:00 and 15:00 on todayfrom's date.
                if (cTIList != null && cTIList.Count > 0)
                {
                    todayfrom = new DateTime(todayfrom.Year, todayfrom.Month, todayfrom.Day, int.Parse(cTIList[0].open.Substring(0, 2)), int.Parse(cTIList[0].open.Substring(2, 2)), 0);
                    todayTo = new DateTime(todayfrom.Year, todayfrom.Month, todayfrom.Day).AddHours(int.Parse(cTIList[cTIList.Count - 1].close.Substring(0, 2))).AddMinutes(int.Parse(cTIList[cTIList.Count - 1].close.Substring(2, 2)));
                }

                DateTime startTime = DateTime.Now;

                if (lstFile != null)
                {
                    lstFile.Clear();
                }
                else
                {
                    lstFile = new List<MarketDataForAly>();
                }

                // With isLoad, cached bars are tried first, then the local file; bars read from
                // file are put into the cache. The request then starts at the last bar's time, so
                // only newer data is fetched.
                if(isLoad)
                {
                    bool isMin60 = true; 
                    // isMin60 is false for 1, 5 and 60 minute, day and custom-day periods and true
                    // for all others; it is passed on to getDataFromFile.
                    if (MarketConst.MIN01.Equals(klInfo.klineType) || MarketConst.MIN05.Equals(klInfo.klineType) || MarketConst.MIN60.Equals(klInfo.klineType) || (MarketConst.DAY.Equals(klInfo.klineType) || MarketConst.ANY_DAYS.Equals(klInfo.klineType)))
                    {
                        isMin60 = false;
                    }
                    bool isDecompressSunday = false;

                    lstFile = GlobalFunction.getKlineData(klInfo);

                    if (lstFile == null || lstFile.Count == 0)
                    {
                        marketDataAnalysis.getDataFromFile(ref lstFile, klInfo.klineType, klInfo.exChangeNo, klInfo.commodityNo + klInfo.contactNo, isMin60);
                        isDecompressSunday = true;
                        if (lstFile != null && lstFile.Count > 0)
                        {
                            GlobalFunction.addKlineData(klInfo, lstFile, false);
                        }
                    }
                    if (lstFile != null && lstFile.Count > 0)
                    {
                        startTime = lstFile[lstFile.Count - 1].marketTime;
                        if (isDecompressSunday && marketDataAnalysis.needCompress(startTime, currTime, klInfo.klineType))//增加是否需要压缩当日数据条件
                        {
                            //如果是跨天，而且最近数据是前一个周末，则清空压缩数据
                            startTime = GlobalFunction.calSendMessageStartTime(klInfo.klineType, currTime);
                            GlobalFunction.removetKlineData(klInfo);
                            lstFile.Clear();
                        }
                    }
                    else
                    {
                        // With no local bars at all, calSendMessageStartTime chooses the start
                        // from the period and the current time.
                        startTime = GlobalFunction.calSendMessageStartTime(klInfo.klineType, currTime);
                    }
                    isRefresh = false;
                }
                else
                {
                    // Reload: cached bars are removed, the start is computed from scratch, and
                    // isRefresh makes createKlineData write the reply back to file.
                    GlobalFunction.removetKlineData(klInfo);
                    startTime = GlobalFunction.calSendMessageStartTime(klInfo.klineType, currTime);
                    isRefresh = true;
                }
                // Second-based charts never start before today's first session open; earlier local
                // bars are dropped so only today's data is shown.
                if (MarketConst.SEC30.Equals(klInfo.klineType) || (MarketConst.ANY_SECONDS.Equals(klInfo.klineType)))
                {
                    if (startTime < todayfrom)
                    {
                        startTime = todayfrom;
                        if (lstFile != null)
                        {
                            lstFile.Clear();
                        }
                    }
                }
                // Each request takes a new value of the global counter; getMessageId exposes it so
                // a reply can be matched to this form.
                GlobalValue.messageID++;
                myMessageID = GlobalValue.messageID.ToString();
                ZDMessage message1 = new ZDMessage();
                // With local bars, or for second-based charts, the time field carries the start
                // time and a far-future end, both as yyyy-MM-dd HH:mm:ss joined by a comma;
                // otherwise it holds only the prefix.
                if ((lstFile != null && lstFile.Count > 0) || (MarketConst.SEC30.Equals(klInfo.klineType)) || (MarketConst.ANY_SECONDS.Equals(klInfo.klineType)))
                {
                    message1.insertTime = MarketConst.SEND_MESSAGE_TT + startTime.ToString("yyyy-MM-dd HH:mm:ss") + ","
                         + new DateTime(9999, 12, 31).ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    message1.insertTime = MarketConst.SEND_MESSAGE_TT;
                }
                message1.msgTitle = GlobalValue.messageReq;
                // The detail field is "exchange,contract code,server period code", with the period
                // translated by changeKtype.
                message1.msgDetail = klInfo.exChangeNo + "," + klInfo.commodityNo + klInfo.contactNo + "," + marketDataAnalysis.changeKtype(klInfo.klineType);
                message1.msgID = myMessageID.ToString();
                message1.msgType = "M";
                ActivityLibraryComFunction.InfoClass ic1 = new ActivityLibraryComFunction.InfoClass();
                ic1.MesType = "3";
                ic1.ob = message1;
                if (fInfoEvent != null)
                {
                    fInfoEvent(this, new InfoEventHandler(ic1));
                }
                this.Focus();
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        /// <summary>
        /// Overlay counterpart of sendMessageBeforeLoad. It shows no wait label and takes the
        /// current time from GlobalValue.gCurrentTime. It writes the shared isRefresh flag, uses
        /// attachMessageID, and expects the reply as message "19".
        /// </summary>
        private void sendMessageToInfoServer(KLineInfo kAttachInfo, bool isLoad)
        {
            try
            {
                //正确时分才与服务器保持同步
                string sDatetime = null;
                attachDataAnalysis.setSingeDstInfo(kAttachInfo.exChangeNo, kAttachInfo.commodityNo, GlobalValue.lstDstInfo);
                attachDataAnalysis.setSingeTradeTime(kAttachInfo.commodityNo, GlobalValue.lstTradeTimeInfo);
                if ((MarketConst.ANY_DAYS.Equals(kAttachInfo.klineType))
                        || (MarketConst.ANY_MINUTES.Equals(kAttachInfo.klineType))
                        || (MarketConst.ANY_SECONDS.Equals(kAttachInfo.klineType)))
                {
                    attachDataAnalysis.anyDays = myAnyDays;
                    attachDataAnalysis.anyMinutes = myAnyMins;
                    attachDataAnalysis.anySeconds = myAnySecs;
                    attachDataAnalysis.createInterVals();
                }
                // sDatetime is never assigned in this method, so the global time string, parsed
                // with DateTime.Parse, is what is used.
                DateTime currTime = DateTime.Parse(GlobalValue.gCurrentTime);

                if (!string.IsNullOrEmpty(sDatetime))
                {
                    currTime = DateTime.Parse(sDatetime);
                }

                //获取交易时间
                List<CommodityTradeTimeInfo> cTIList = marketDataAnalysis.getSingleTradeTimeInfoBySW(currTime);

                
                DateTime startTime = DateTime.Now;

                if (lstAttachFile != null)
                {
                    lstAttachFile.Clear();
                }
                else
                {
                    lstAttachFile = new List<MarketDataForAly>();
                }
                if (isLoad)
                {
                    bool isMin60 = true;
                    if (MarketConst.MIN01.Equals(kAttachInfo.klineType) || MarketConst.MIN05.Equals(kAttachInfo.klineType) || MarketConst.MIN60.Equals(kAttachInfo.klineType) || (MarketConst.DAY.Equals(kAttachInfo.klineType) || MarketConst.ANY_DAYS.Equals(kAttachInfo.klineType)))
                    {
                        isMin60 = false;
                    }
                    bool isDecompressSunday = false;

                    lstAttachFile = GlobalFunction.getKlineData(kAttachInfo);

                    if (lstAttachFile == null || lstAttachFile.Count == 0)
                    {
                        attachDataAnalysis.getDataFromFile(ref lstAttachFile, kAttachInfo.klineType, kAttachInfo.exChangeNo, kAttachInfo.commodityNo + kAttachInfo.contactNo, isMin60);
                        isDecompressSunday = true;
                        if (lstAttachFile != null && lstAttachFile.Count > 0)
                        {
                            GlobalFunction.addKlineData(kAttachInfo, lstAttachFile, false);
                        }
                    }
                    if (lstAttachFile != null && lstAttachFile.Count > 0)
                    {
                        startTime = lstAttachFile[lstAttachFile.Count - 1].marketTime;
                        // needCompress receives klInfo's period, which equals the overlay's
                        // because changeKlineData and "attach" copy it.
                        if (isDecompressSunday && attachDataAnalysis.needCompress(startTime, currTime, klInfo.klineType))//增加是否需要压缩当日数据条件
                        {
                            //如果是跨天，而且最近数据是前一个周末，则清空压缩数据
                            startTime = GlobalFunction.calSendMessageStartTime(kAttachInfo.klineType, currTime);
                            GlobalFunction.removetKlineData(kAttachInfo);
                            lstAttachFile.Clear();
                        }
                    }
                    else
                    {
                        startTime = GlobalFunction.calSendMessageStartTime(kAttachInfo.klineType, currTime);
                    }
                    isRefresh = false;
                }
                else
                {
                    GlobalFunction.removetKlineData(kAttachInfo);
                    startTime = GlobalFunction.calSendMessageStartTime(kAttachInfo.klineType, currTime);
                    isRefresh = true;
                }
                // As for the main chart, second-based overlay data starts no earlier than the main
                // contract's first session open in todayfrom.
                if (MarketConst.SEC30.Equals(kAttachInfo.klineType) || (MarketConst.ANY_SECONDS.Equals(kAttachInfo.klineType)))
                {
                    if (startTime < todayfrom)
                    {
                        startTime = todayfrom;
                        if (lstAttachFile != null)
                        {
                            lstAttachFile.Clear();
                        }
                    }
                }
                GlobalValue.messageID++;
                attachMessageID = GlobalValue.messageID.ToString();
                ZDMessage message1 = new ZDMessage();
                if ((lstAttachFile != null && lstAttachFile.Count > 0) || (MarketConst.SEC30.Equals(kAttachInfo.klineType)) || (MarketConst.ANY_SECONDS.Equals(kAttachInfo.klineType)))
                {
                    message1.insertTime = MarketConst.SEND_MESSAGE_TT + startTime.ToString("yyyy-MM-dd HH:mm:ss") + ","
                         + new DateTime(9999, 12, 31).ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    message1.insertTime = MarketConst.SEND_MESSAGE_TT;
                }
                message1.msgTitle = GlobalValue.messageReq;
                message1.msgDetail = kAttachInfo.exChangeNo + "," + kAttachInfo.commodityNo + kAttachInfo.contactNo + "," + attachDataAnalysis.changeKtype(kAttachInfo.klineType);
                message1.msgID = attachMessageID.ToString();
                message1.msgType = "M";
                ActivityLibraryComFunction.InfoClass ic1 = new ActivityLibraryComFunction.InfoClass();
                ic1.MesType = "3";
                ic1.ob = message1;
                fInfoEvent(this, new InfoEventHandler(ic1));
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        
        /// <summary>
        /// Pushes the fiveDate field to the canvas panel, stamped with the main contract code and
        /// decimal count, on the UI thread whether called from it or not.
        /// </summary>
        public void updateFiveMarketDataByFiveMarketData(CommonFunction.FiveMarketData data)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new Action(() =>
                    {
                        if (kLineCanvas != null)
                        {

                            fiveDate.code = stockInfo.code;
                            kLineCanvas.FiveDotLen = stockInfo.dotLength;
                            kLineCanvas.ModifyFiveInfo(fiveDate);
                        }
                    }));
                }
                else
                {

                    if (kLineCanvas != null)
                    {
                        fiveDate.code = stockInfo.code;
                        kLineCanvas.FiveDotLen = stockInfo.dotLength;
                        kLineCanvas.ModifyFiveInfo(fiveDate);
                    }
                }
            }
            catch (Exception e)
            {

                logException(e);
            }
        }


        /// <summary>
        /// Merges a quote into the bid/ask panel. It works on a new MarketInfo filled from
        /// infoFrom's string form, with hidden orders merged under "*" when hidden prices are
        /// shown. Each panel field keeps its old value when the new one is empty or the matching
        /// stockInfo field holds the market placeholder character. It returns that new MarketInfo,
        /// or null on failure.
        /// </summary>
        public MarketInfo copyMarketDisplayToInfo(CommonFunction.FiveMarketData fiveDate, MarketInfo infoFrom, StockInfo stockInfo)
        {
            try
            {

                // A missing snapshot is replaced by an empty MarketInfo, so the panel then keeps
                // its old values wherever the new fields are empty.
                if (infoFrom == null)
                {

                    infoFrom = new MarketInfo();
                }
                MarketInfo info = new MarketInfo();

                info.MyReadString2(infoFrom.MyToString());

                if (MarketConst.SHOW_HPRICE.Equals(GlobalValue.gHidenPrice))
                {

                    if (string.IsNullOrEmpty(info.hideBuyPrice) && string.IsNullOrEmpty(info.hideSalePrice))
                    {

                    }
                    else
                    {

                        info.mergeHidePrice("*");
                    }
                }
                // High, open and low come from stockInfo, while price, volume and depth come from
                // the quote copy; the placeholder test always looks at stockInfo's field. For
                // example, an empty info.buyPrice keeps the previous lastBuyPrice.
                fiveDate.lastHigh = ("".Equals(stockInfo.high)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.high))) ? fiveDate.lastHigh : stockInfo.high;
                fiveDate.lastPrice = ("".Equals(info.currPrice)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.currPrice))) ? fiveDate.lastPrice : info.currPrice;
                fiveDate.lastOpen = ("".Equals(stockInfo.open)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.open))) ? fiveDate.lastOpen : stockInfo.open;
                fiveDate.lastLow = ("".Equals(stockInfo.low)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.low))) ? fiveDate.lastLow : stockInfo.low;
                fiveDate.lastFilledNumber = ("".Equals(info.filledNum)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.totalNumber))) ? fiveDate.lastFilledNumber : info.filledNum;
                fiveDate.lastHoldNumber = ("".Equals(info.holdNum)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.holdNumber))) ? fiveDate.lastHoldNumber : info.holdNum;
                // When the previous close is missing or parses to 0, the day's open is shown in
                // its place, and if the open is also empty the old value stays.
                if (string.IsNullOrEmpty(stockInfo.oldClose)
                        || (CommonClassLib.CommonFunction.getFloat(stockInfo.oldClose) == 0.0f)) //赋昨收价值，如果数据未从服务器传来，则使用开盘价替换
                {
                    fiveDate.lastOldClose = !"".Equals(stockInfo.open)
                                && !(GlobalValue.Market_Space_Char.Equals(stockInfo.open)) ? stockInfo.open : fiveDate.lastOldClose;
                }
                else
                {
                    fiveDate.lastOldClose = !"".Equals(stockInfo.oldClose)
                                && !(GlobalValue.Market_Space_Char.Equals(stockInfo.oldClose)) ? stockInfo.oldClose : fiveDate.lastOldClose; 

                }
                fiveDate.lastNumber = ("".Equals(info.currNumber)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.currNumber))) ? fiveDate.lastNumber : info.currNumber;
                fiveDate.lastBuyNumber = ("".Equals(info.buyNumber)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.buyNumber))) ? fiveDate.lastBuyNumber : info.buyNumber;
                fiveDate.BuyNumber2 = ("".Equals(info.buyNumber2)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.buyNumber2))) ? fiveDate.BuyNumber2 : info.buyNumber2;
                fiveDate.BuyNumber3 = ("".Equals(info.buyNumber3)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.buyNumber3))) ? fiveDate.BuyNumber3 : info.buyNumber3;
                fiveDate.BuyNumber4 = ("".Equals(info.buyNumber4)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.buyNumber4))) ? fiveDate.BuyNumber4 : info.buyNumber4;
                fiveDate.BuyNumber5 = ("".Equals(info.buyNumber5)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.buyNumber5))) ? fiveDate.BuyNumber5 : info.buyNumber5;
                fiveDate.lastBuyPrice = ("".Equals(info.buyPrice)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.buyPrice))) ? fiveDate.lastBuyPrice : info.buyPrice;
                fiveDate.BuyPrice2 = ("".Equals(info.buyPrice2)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.buyPrice2))) ? fiveDate.BuyPrice2 : info.buyPrice2;
                fiveDate.BuyPrice3 = ("".Equals(info.buyPrice3)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.buyPrice3))) ? fiveDate.BuyPrice3 : info.buyPrice3;
                fiveDate.BuyPrice4 = ("".Equals(info.buyPrice4)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.buyPrice4))) ? fiveDate.BuyPrice4 : info.buyPrice4;
                fiveDate.BuyPrice5 = ("".Equals(info.buyPrice5)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.buyPrice5))) ? fiveDate.BuyPrice5 : info.buyPrice5;
                fiveDate.lastSaleNumber = ("".Equals(info.saleNumber)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.saleNumber))) ? fiveDate.lastSaleNumber : info.saleNumber;
                fiveDate.SaleNumber2 = ("".Equals(info.saleNumber2)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.saleNumber2))) ? fiveDate.SaleNumber2 : info.saleNumber2;
                fiveDate.SaleNumber3 = ("".Equals(info.saleNumber3)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.saleNumber3))) ? fiveDate.SaleNumber3 : info.saleNumber3;
                fiveDate.SaleNumber4 = ("".Equals(info.saleNumber4)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.saleNumber4))) ? fiveDate.SaleNumber4 : info.saleNumber4;
                fiveDate.SaleNumber5 = ("".Equals(info.saleNumber5)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.saleNumber5))) ? fiveDate.SaleNumber5 : info.saleNumber5;
                fiveDate.lastSalePrice = ("".Equals(info.salePrice)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.salePrice))) ? fiveDate.lastSalePrice : info.salePrice;
                fiveDate.SalePrice2 = ("".Equals(info.salePrice2)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.salePrice2))) ? fiveDate.SalePrice2 : info.salePrice2;
                fiveDate.SalePrice3 = ("".Equals(info.salePrice3)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.salePrice3))) ? fiveDate.SalePrice3 : info.salePrice3;
                fiveDate.SalePrice4 = ("".Equals(info.salePrice4)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.salePrice4))) ? fiveDate.SalePrice4 : info.salePrice4;
                fiveDate.SalePrice5 = ("".Equals(info.salePrice5)
                        || (GlobalValue.Market_Space_Char.Equals(stockInfo.salePrice5))) ? fiveDate.SalePrice5 : info.salePrice5;
                // Hidden-order fields are always overwritten with the trimmed new values instead
                // of keeping old ones.
                fiveDate.hideBuyNumber = GlobalFunction.TrimValue(info.hideBuyNumber);
                fiveDate.hideBuyPrice = GlobalFunction.TrimValue(info.hideBuyPrice);
                fiveDate.hideSaleNumber = GlobalFunction.TrimValue(info.hideSaleNumber);
                fiveDate.hideSalePrice = GlobalFunction.TrimValue(info.hideSalePrice);
                return info;
            }
            catch (Exception e)
            {

                logException(e);
                return null;
            }
        }
        #endregion

        #region 创建K线图数据
        /// <summary>
        /// 生成K线图示
        /// </summary>
        private void createKlineData(List<string> MessageData)
        {
            // Builds the main chart from a server reply on the UI thread. It merges file or cached
            // bars with the converted reply, replays buffered quotes, and loads the newest
            // MAX_DATA bars into the canvas. It then sets isCreate so later quotes update bars
            // directly, and may save the reply to file in the background. Without klInfo it only
            // sets isCreate.
            try
            {
                if (klInfo == null)
                {
                    isCreate = true;
                    return;
                }

                List<MarketDataForAly> lstMessage = new List<MarketDataForAly>();
                List<MarketDataForAly> lstUnCalMessage = null;
                // Loads up to four screens of bars; older ones stay in lstAll for history paging.
                MAX_DATA = this.kLineCanvas.DrawScreenCount * 4;     
                if (stockInfo != null)
                {
                    kLineCanvas.HeYuName = stockInfo.name;
                    kLineCanvas.HeYuCode = stockInfo.code;
                    kLineCanvas.DotLen = stockInfo.dotLength;
                    kLineCanvas.ComUnit = stockInfo.unit;

                    MarketInfo marketDataTemp = GlobalFunction.getMarketData(klInfo.commodityNo + klInfo.contactNo);
                    if (fiveDate == null)
                    {
                        fiveDate = new CommonFunction.FiveMarketData();
                    }
                    // Refreshes the panel from the global snapshot, then labels it with the
                    // contract name instead of the code set elsewhere.
                    copyMarketDisplayToInfo(fiveDate, marketDataTemp, stockInfo);

                    fiveDate.code = stockInfo.name;
                    if (kLineCanvas != null)
                    {
                        kLineCanvas.FiveDotLen = stockInfo.dotLength;
                        kLineCanvas.ModifyFiveInfo(fiveDate);
                    }
                }
                // An unknown period leaves both entries null, so the canvas keeps its current
                // period name and type.
                string[] ktype = getKLineName(klInfo.klineType);
                if (!string.IsNullOrEmpty(ktype[0]) && !string.IsNullOrEmpty(ktype[1]))
                {
                    kLineCanvas.TimeName = ktype[1];
                    kLineCanvas.TimeType = int.Parse(ktype[0]);
                }
                if (lstAll != null)
                {
                    lstAll.Clear();
                }
                else
                {
                    lstAll = new List<CommonClassLib.MarketDataForAly>();
                }

                lstUnCalMessage = marketDataAnalysis.convertMarketDataFromMessage(MessageData, klInfo.klineType);
                string dataFile = marketDataAnalysis.createDataPath(marketDataAnalysis.getBaseDataType(klInfo.klineType), klInfo.exChangeNo, klInfo.commodityNo + klInfo.contactNo);

                // For 1, 5 and 60 minute, day and custom-day periods the reply bars are used as
                // they are; other periods are rebuilt by getDataFromMessage from the reply.
                if (MarketConst.MIN01.Equals(klInfo.klineType) || MarketConst.MIN05.Equals(klInfo.klineType) || MarketConst.MIN60.Equals(klInfo.klineType) 
                    || (MarketConst.DAY.Equals(klInfo.klineType) || MarketConst.ANY_DAYS.Equals(klInfo.klineType)))
                {
                    if ((lstUnCalMessage != null) && (lstUnCalMessage.Count > 0))
                    {
                        lstMessage.AddRange(lstUnCalMessage);
                    }
                }
                else
                {
                    //解压缩完整数据
                    marketDataAnalysis.getDataFromMessage(ref lstMessage, lstUnCalMessage, klInfo.klineType);
                }

                if ((lstMessage != null) && (lstMessage.Count > 0))
                {
                    // The reply bars are added to the global cache, so a later load with isLoad
                    // true can start from them.
                    GlobalFunction.addKlineData(klInfo, lstMessage, true);
                }

                if ((lstFile != null) && (lstFile.Count > 0))
                {
                    lstAll.AddRange(lstFile);
                }

                if ((lstMessage != null) && (lstMessage.Count > 0))
                {
                    lstAll.AddRange(lstMessage);
                }

                int msgFill = 0;
                // For day and longer periods, today's snapshot quote is replayed first when its
                // time is on the current trade day, and its filled volume is kept in msgFill. The
                // loop then drains quotes buffered while isCreate was false; the queue lock keeps
                // updateKlineData from enqueuing during the drain.
                lock (queMarket)
                {
                    if ((MarketConst.DAY.Equals(klInfo.klineType) || MarketConst.ANY_DAYS.Equals(klInfo.klineType) || MarketConst.WEEK.Equals(klInfo.klineType) || MarketConst.MONTH.Equals(klInfo.klineType) || MarketConst.YEAR.Equals(klInfo.klineType)))
                    {
                        if ((stockInfo != null) && (klInfo != null))
                        {
                            MarketInfo info = GlobalFunction.getMarketData(klInfo.commodityNo + klInfo.contactNo);
                            if ((info != null) && (info.time != null) && !string.IsNullOrEmpty(info.currPrice))
                            {
                                if (GlobalFunction.compareTradeDay(DateTime.Parse(info.time), todayfrom)) //日期为当日交易日
                                {
                                    queMarket.Enqueue(info);
                                    // int.Parse throws for a non-integer filled volume; the outer
                                    // catch then ends the build before isCreate is set.
                                    msgFill = int.Parse(info.filledNum);
                                }
                            }
                        }
                    }
                    while (queMarket.Count > 0)
                    {
                        marketDataAnalysis.getDataFromMarket(ref lstAll, queMarket.Dequeue(), klInfo.klineType);
                    }
                }
                if ((lstAll != null) && (lstAll.Count > 0))
                {
                    // Custom-day bars are regrouped only after all sources are merged, so the
                    // grouping covers cached, replied and replayed data together.
                    if (MarketConst.ANY_DAYS.Equals(klInfo.klineType)) //处理任意天数据
                    {
                        lstAll = marketDataAnalysis.calAnyDaysData(lstAll);
                    }

                    CommonFunction.MarketData kdata = null;
                    int firstIndex = 0;
                    int lastIndex = lstAll.Count;

                    // Only the newest MAX_DATA bars go to the canvas: with 1000 bars and MAX_DATA
                    // 480 the loop covers indices 520 to 999, while with 300 bars it starts at 0.
                    if (MAX_DATA > lstAll.Count)
                    {
                        firstIndex = 0;
                    }
                    else
                    {
                        firstIndex = lstAll.Count - MAX_DATA;
                    }
                    for (int i = firstIndex; i < lastIndex; i++)
                    {
                        var ds = lstAll[i];
                        kdata = convertMDataToKdata(ds, stockInfo);
                        // A last custom-day, week, month or year bar dated after the trade day is
                        // shown on the trade day, and for custom days today's filled volume from
                        // the snapshot is added to it.
                        if (i == lstAll.Count - 1 && (MarketConst.ANY_DAYS.Equals(klInfo.klineType) || MarketConst.WEEK.Equals(klInfo.klineType) || MarketConst.MONTH.Equals(klInfo.klineType) || MarketConst.YEAR.Equals(klInfo.klineType)))
                        {
                            //将未到时间的统计数据分配到当前交易日
                            if ((lstAll[i].marketTime).Date.CompareTo(todayfrom.Date) > 0)
                            {
                                kdata.dateTime = todayfrom.Date.ToString("yyyyMMdd HH:mm:ss");
                            }
                            if (MarketConst.ANY_DAYS.Equals(klInfo.klineType))
                            {
                                kdata.tradeVol = kdata.tradeVol + msgFill;
                            }
                        }
                        // Bars whose volume is below -1 are skipped.
                        if (kdata.tradeVol >= -1)
                            kLineCanvas.InitMarketData(kdata);
                    }
                }
                // Draws once after all bars are loaded; when lstAll is empty the canvas shows its
                // background image instead.
                redrawPic();

                if (lstAll.Count() == 0)
                {
                    this.kLineCanvas.DrawBackIamge();
                }

                isCreate = true;

                // The reply is written to the local data file when this was a reload or no file or
                // cache bars existed, on a thread-pool thread so the UI is not blocked;
                // removeDateFileFromList then runs with the data path.
                if ((isRefresh || lstFile == null) || (lstFile != null && lstFile.Count == 0))
                {
                    try
                    {
                        System.Threading.ThreadPool.QueueUserWorkItem((state) =>
                        {
                            marketDataAnalysis.saveMarketDataToFile(lstUnCalMessage, klInfo.klineType, klInfo.exChangeNo,
                                klInfo.commodityNo + klInfo.contactNo, todayfrom, true);
                            GlobalFunction.removeDateFileFromList(dataFile);
                        }, null);
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        /// <summary>
        /// Finishes drawing the loaded bars on the UI thread. Nothing happens while the form or
        /// canvas has zero height, and needRedrawPicFlag is cleared only when drawing runs.
        /// </summary>
        public void redrawPic()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new Action(() =>
                   {
                       if (this.Height > 0 && kLineCanvas.ActualHeight > 0)
                       {
                           needRedrawPicFlag = false;
                           kLineCanvas.InitOverMarketData();
                       }
                   }));
                }
                else
                {
                    if (this.Height > 0 && kLineCanvas.ActualHeight > 0)
                    {
                        needRedrawPicFlag = false;
                        kLineCanvas.InitOverMarketData();
                    }
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        /// <summary>
        /// 更新K线数据（报价变化）
        /// </summary>
        private void updateKlineData(MarketInfo marketlInfo)
        {
            // Applies a live quote to the main chart. Only trade quotes with a non-zero price and
            // volume touch bars; before isCreate they are buffered in queMarket. Every quote that
            // gets past the early returns also refreshes the bid/ask panel at the end.
            try
            {
                if (MarketTypeConst.TRADE.Equals(marketlInfo.type))
                {
                    if ((CommonClassLib.CommonFunction.StringToDecimal(marketlInfo.currPrice) == 0) || 
                        (CommonClassLib.CommonFunction.StringToDecimal(marketlInfo.currNumber) == 0))
                    {
                        return;
                    }
                    if (kLineCanvas != null)
                    {
                        // The tick goes to the canvas even before the reply is built, outside
                        // lockUpdate.
                        kLineCanvas.AddTradeData(marketlInfo.time, marketlInfo.currPrice, marketlInfo.currNumber);
                    }

                    lock (lockUpdate)
                    {
                        if (isCreate)
                        {
                            // The quote is folded into lstAll's last bar or starts a new bar;
                            // custom days use their own calculation.
                            if (MarketConst.ANY_DAYS.Equals(klInfo.klineType))
                            {
                                marketDataAnalysis.calAnyDaysDataFromMarket(ref lstAll, marketlInfo);
                            }
                            else
                            {
                                marketDataAnalysis.getDataFromMarket(ref lstAll, marketlInfo, klInfo.klineType);
                            }
                            if (lstAll == null)
                            {
                                return;
                            }
                            if (lstAll != null && lstAll.Count == 0)
                            {
                                return;
                            }
                            CommonFunction.MarketData kdata = convertMDataToKdata(lstAll[lstAll.Count - 1], stockInfo);
                            // A week, month or year bar dated after the trade day is shown on the
                            // trade day, the same rule as in createKlineData.
                            if (MarketConst.WEEK.Equals(klInfo.klineType) || MarketConst.MONTH.Equals(klInfo.klineType) || MarketConst.YEAR.Equals(klInfo.klineType))
                            {
                                //将未到时间的统计数据分配到当前交易日
                                if ((lstAll[lstAll.Count - 1].marketTime).Date.CompareTo(todayfrom.Date) > 0)
                                {
                                    kdata.dateTime = todayfrom.Date.ToString("yyyyMMdd HH:mm:ss");
                                }
                            }

                            // For custom-day, week, month and year charts the quote's filled
                            // volume is added to the bar's volume.
                            if (MarketConst.ANY_DAYS.Equals(klInfo.klineType) || MarketConst.WEEK.Equals(klInfo.klineType) || MarketConst.MONTH.Equals(klInfo.klineType) || MarketConst.YEAR.Equals(klInfo.klineType))
                            {
                                kdata.tradeVol = kdata.tradeVol + CommonClassLib.CommonFunction.getFloat(marketlInfo.filledNum);
                            }
                            // A different time stamp from the canvas's last bar means a new bar,
                            // which is appended and drawn; the same time stamp means the last bar
                            // is rewritten in place.
                            if (kLineCanvas.DataCount>0)
                            {
                                if (!kdata.dateTime.Equals(kLineCanvas.LastData.dateTime))
                                {
                                    kLineCanvas.AddMarketData(kdata);
                                    redrawPic();
                                }
                                else
                                {
                                    kLineCanvas.ModifyLastMarketData(kdata);
                                }
                            }
                            else
                            {
                                kLineCanvas.AddMarketData(kdata);
                                redrawPic();
                            }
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

                if (kLineCanvas != null)
                {
                    if (fiveDate == null)
                    {
                        fiveDate = new CommonFunction.FiveMarketData();
                    }
                    copyMarketDisplayToInfo(fiveDate, marketlInfo, stockInfo);
                    kLineCanvas.ModifyFiveInfo(fiveDate);
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        /// <summary>
        /// Overlay counterpart of createKlineData. It uses a local queue, so buffered main quotes
        /// are not replayed into the overlay. It starts the overlay at the main chart's first
        /// visible bar instead of cutting to MAX_DATA, and it leaves isCreate unchanged.
        /// </summary>
        private void createAttachKlineData(List<string> MessageData)
        {
            try
            {
                List<MarketDataForAly> lstMessage = new List<MarketDataForAly>();
                List<MarketDataForAly> lstUnCalMessage = null;
                MAX_DATA = this.kLineCanvas.DrawScreenCount * 4;
                if (AttachStockInfo != null)
                {
                    kLineCanvas.AppDotLen = AttachStockInfo.dotLength;
                }
                if (lstAttachAll != null)
                {
                    lstAttachAll.Clear();
                }
                else
                {
                    lstAttachAll = new List<CommonClassLib.MarketDataForAly>();
                }

                lstUnCalMessage = attachDataAnalysis.convertMarketDataFromMessage(MessageData, kAttachInfo.klineType);
                string dataFile = attachDataAnalysis.createDataPath(attachDataAnalysis.getBaseDataType(kAttachInfo.klineType), kAttachInfo.exChangeNo, kAttachInfo.commodityNo + kAttachInfo.contactNo);

                if (MarketConst.MIN01.Equals(kAttachInfo.klineType) || MarketConst.MIN05.Equals(kAttachInfo.klineType) 
                    || MarketConst.MIN60.Equals(kAttachInfo.klineType) || (MarketConst.DAY.Equals(kAttachInfo.klineType) || MarketConst.ANY_DAYS.Equals(kAttachInfo.klineType)))
                {
                    if ((lstUnCalMessage != null) && (lstUnCalMessage.Count > 0))
                    {
                        lstMessage.AddRange(lstUnCalMessage);
                    }
                }
                else
                {
                    //解压缩完整数据
                    attachDataAnalysis.getDataFromMessage(ref lstMessage, lstUnCalMessage, kAttachInfo.klineType);
                }

                if ((lstMessage != null) && (lstMessage.Count > 0))
                {
                    GlobalFunction.addKlineData(kAttachInfo, lstMessage, true);
                }

                if ((lstAttachFile != null) && (lstAttachFile.Count > 0))
                {
                    lstAttachAll.AddRange(lstAttachFile);
                }

                if ((lstMessage != null) && (lstMessage.Count > 0))
                {
                    lstAttachAll.AddRange(lstMessage);
                }
                int msgFill = 0;
                Queue<MarketInfo> queAttach = new Queue<MarketInfo>();
                // The queue here holds only the overlay's snapshot quote for the current trade
                // day; the queMarket lock is still taken around it.
                lock (queMarket)
                {
                    if ((MarketConst.DAY.Equals(kAttachInfo.klineType) || MarketConst.ANY_DAYS.Equals(kAttachInfo.klineType) || MarketConst.WEEK.Equals(kAttachInfo.klineType) || MarketConst.MONTH.Equals(kAttachInfo.klineType) || MarketConst.YEAR.Equals(kAttachInfo.klineType)))
                    {
                        if ((AttachStockInfo != null))
                        {
                            MarketInfo info = GlobalFunction.getMarketData(kAttachInfo.commodityNo + kAttachInfo.contactNo);
                            if (info != null && info.time != null && !string.IsNullOrEmpty(info.currPrice))
                            {
                                if (GlobalFunction.compareTradeDay(DateTime.Parse(info.time), todayfrom)) //日期为当日交易日
                                {
                                    queAttach.Enqueue(info);
                                    msgFill = int.Parse(info.filledNum);
                                }
                            }
                        }
                    }
                    while (queAttach.Count > 0)
                    {
                        attachDataAnalysis.getDataFromMarket(ref lstAttachAll, queAttach.Dequeue(), kAttachInfo.klineType);
                    }
                }
                if ((lstAttachAll != null) && (lstAttachAll.Count > 0))
                {
                    if (MarketConst.ANY_DAYS.Equals(kAttachInfo.klineType)) //处理任意天数据
                    {
                        lstAttachAll = attachDataAnalysis.calAnyDaysData(lstAttachAll);
                    }

                    CommonFunction.MarketData kdata = null;
                    int firstIndex = 0;
                    int lastIndex = lstAttachAll.Count;

                    // The first visible main bar's time, "yyyyMMdd HH:mm:ss", is split at fixed
                    // offsets: year 0-3, month 4-5, day 6-7, hour 9-10, minute 12-13, second
                    // 15-16.
                    CommonFunction.MarketData ltempkdata = kLineCanvas.ScreenFirstData;
                    if (ltempkdata != null && !string.IsNullOrEmpty(ltempkdata.dateTime))
                    {
                        System.DateTime startTime = new DateTime(int.Parse(ltempkdata.dateTime.Substring(0, 4)), int.Parse(ltempkdata.dateTime.Substring(4, 2)), int.Parse(ltempkdata.dateTime.Substring(6, 2)), int.Parse(ltempkdata.dateTime.Substring(9, 2)), int.Parse(ltempkdata.dateTime.Substring(12, 2)), int.Parse(ltempkdata.dateTime.Substring(15, 2)));
                        if (lstAttachAll != null && lstAttachAll.Count > 0)
                        {
                            List<MarketDataForAly> tempList = lstAttachAll.FindAll(p => p.marketTime.CompareTo(startTime) >= 0);
                            if (tempList != null && tempList.Count>0)
                            {
                                // firstIndex = count minus the bars at or after that time. For
                                // example 600 overlay bars with 200 at or after it start the load
                                // at index 400, which aligns both series.
                                firstIndex = lstAttachAll.Count - tempList.Count;
                            }                            
                        }
                    }

                    for (int i = firstIndex; i < lastIndex; i++)
                    {
                        var ds = lstAttachAll[i];
                        kdata = convertMDataToKdata(ds, AttachStockInfo);
                        if (i == lstAttachAll.Count - 1 && (MarketConst.ANY_DAYS.Equals(kAttachInfo.klineType) || MarketConst.WEEK.Equals(kAttachInfo.klineType) || MarketConst.MONTH.Equals(kAttachInfo.klineType) || MarketConst.YEAR.Equals(kAttachInfo.klineType)))
                        {
                            //将未到时间的统计数据分配到当前交易日
                            if ((lstAttachAll[i].marketTime).Date.CompareTo(todayfrom.Date) > 0)
                            {
                                kdata.dateTime = todayfrom.Date.ToString("yyyyMMdd HH:mm:ss");
                            }
                            if (MarketConst.ANY_DAYS.Equals(kAttachInfo.klineType))
                            {
                                kdata.tradeVol = kdata.tradeVol + msgFill;
                            }
                        }
                        // Each bar marks the canvas as having an overlay on the main chart and
                        // adds it through InitAppendMarketData; there is no volume filter here.
                        kLineCanvas.MainPicAttach = true;
                        kLineCanvas.InitAppendMarketData(kdata);
                    }
                }
                redrawPic();

                if (lstAttachAll.Count() == 0)
                {
                    this.kLineCanvas.DrawBackIamge();
                }

                // The same isCreate flag gates both main and overlay updates; it is set by the
                // main reply.

                if ((isRefresh || lstAttachFile == null) || (lstAttachFile != null && lstAttachFile.Count == 0))
                {
                    try
                    {
                        System.Threading.ThreadPool.QueueUserWorkItem((state) =>
                        {
                            attachDataAnalysis.saveMarketDataToFile(lstUnCalMessage, kAttachInfo.klineType, kAttachInfo.exChangeNo,
                                kAttachInfo.commodityNo + kAttachInfo.contactNo, todayfrom, true);
                            GlobalFunction.removeDateFileFromList(dataFile);
                        }, null);
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        /// <summary>
        /// 更新K线数据（报价变化）
        /// </summary>
        private void updateAttachKlineData(MarketInfo marketlInfo)
        {
            // Applies a live quote to the overlay series under lockUpdate. Quotes arriving before
            // isCreate are dropped, not buffered, and the bid/ask panel is not touched.
            try
            {
                if (MarketTypeConst.TRADE.Equals(marketlInfo.type))
                {
                    if ((CommonClassLib.CommonFunction.StringToDecimal(marketlInfo.currPrice) == 0) || 
                        (CommonClassLib.CommonFunction.StringToDecimal(marketlInfo.currNumber) == 0))
                    {
                        return;
                    }                   

                    lock (lockUpdate)
                    {
                        if (isCreate)
                        {
                            if (MarketConst.ANY_DAYS.Equals(kAttachInfo.klineType))
                            {
                                attachDataAnalysis.calAnyDaysDataFromMarket(ref lstAttachAll, marketlInfo);
                            }
                            else
                            {
                                attachDataAnalysis.getDataFromMarket(ref lstAttachAll, marketlInfo, kAttachInfo.klineType);
                            }
                            // Reads the last element of lstAttachAll, so the list must already
                            // hold bars from createAttachKlineData.
                            CommonFunction.MarketData kdata = convertMDataToKdata(lstAttachAll[lstAttachAll.Count - 1], AttachStockInfo);
                            if (MarketConst.WEEK.Equals(kAttachInfo.klineType) || MarketConst.MONTH.Equals(kAttachInfo.klineType) || MarketConst.YEAR.Equals(kAttachInfo.klineType))
                            {
                                //将未到时间的统计数据分配到当前交易日
                                if ((lstAttachAll[lstAttachAll.Count - 1].marketTime).Date.CompareTo(todayfrom.Date) > 0)
                                {
                                    kdata.dateTime = todayfrom.Date.ToString("yyyyMMdd HH:mm:ss");
                                }
                            }

                            if (MarketConst.ANY_DAYS.Equals(kAttachInfo.klineType) || MarketConst.WEEK.Equals(kAttachInfo.klineType) || MarketConst.MONTH.Equals(kAttachInfo.klineType) || MarketConst.YEAR.Equals(kAttachInfo.klineType))
                            {
                                kdata.tradeVol = kdata.tradeVol + CommonClassLib.CommonFunction.getFloat(marketlInfo.filledNum);
                            }
                            // As for the main chart, a different time stamp appends a bar and a
                            // matching one rewrites the last, compared against the canvas's
                            // LastData.
                            if (kLineCanvas.DataCount > 0)
                            {
                                if (!kdata.dateTime.Equals(kLineCanvas.LastData.dateTime))
                                {
                                    kLineCanvas.AddAppendMarketData(kdata);
                                    redrawPic();
                                }
                                else
                                {
                                    kLineCanvas.ModifyAppendLastMarketData(kdata);
                                }
                            }
                            else
                            {
                                kLineCanvas.AddAppendMarketData(kdata);
                                redrawPic();
                            }
                            
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        /// <summary>
        /// Converts an analysis bar into the canvas format: time as "yyyyMMdd HH:mm:ss" and each
        /// price parsed as decimal and adjusted by Utils.getRealPrice for the given contract.
        /// Returns null if any step throws.
        /// </summary>
        private CommonFunction.MarketData convertMDataToKdata(MarketDataForAly dataAna, StockInfo defstockInfo)
        {
            try
            {
                CommonFunction.MarketData kdata = new CommonFunction.MarketData();
                kdata.holdVol = dataAna.holdVol;
                kdata.dateTime = dataAna.marketTime.ToString("yyyyMMdd HH:mm:ss");
                kdata.openPrice = (double)CybeRa.common.Utils.getRealPrice(defstockInfo, CybeRa.common.Utils.PaseDecimal(dataAna.open.ToString()));
                kdata.highPrice = (double)CybeRa.common.Utils.getRealPrice(defstockInfo, CybeRa.common.Utils.PaseDecimal(dataAna.high.ToString()));
                kdata.lowPrice = (double)CybeRa.common.Utils.getRealPrice(defstockInfo, CybeRa.common.Utils.PaseDecimal(dataAna.low.ToString()));
                kdata.closePrice = (double)CybeRa.common.Utils.getRealPrice(defstockInfo, CybeRa.common.Utils.PaseDecimal(dataAna.close.ToString()));
                kdata.tradeVol = dataAna.tradeVol;
                return kdata;
            }
            catch (Exception e)
            {
                logException(e);
                return null;
            }
        }

        #region 事件
        /// <summary>
        /// Handles canvas events. Text containing '@' is key input: everything after the first '@'
        /// is sent on as "Key_Press", so "abc@def" sends "def". Otherwise the text is parsed as a
        /// code: 1 hides the main window's K-line window, 5 and 6 report Enter and Esc with this
        /// form's Name, and 3 pages in older history.
        /// </summary>
        private void kLineCanvas_uInfoEvent(System.Windows.Controls.UserControl sender, WpfPicture.UserControlInfoEvent e)
        {
            try
            {
                string tempStr = e.EventArg;
                int szValue = tempStr.IndexOf('@');
                if (szValue != -1)
                {
                    InfoClass ic = new InfoClass();
                    ic.MesType = "Key_Press";
                    int keyValue = tempStr.IndexOf('@');
                    ic.ob = tempStr.Substring(keyValue + 1, tempStr.Length - keyValue - 1);
                    fInfoEvent(this, new InfoEventHandler(ic));
                    return;
                }
                int stype = CybeRa.common.Utils.PaseInt(e.EventArg);
                if (stype == 1)
                {
                    mainWin.WinForm_KLine.Visibility = Visibility.Hidden;
                }
                else if (stype == 5) //回车
                {
                    InfoClass ic = new InfoClass();
                    ic.MesType = "Key_Enter";
                    ic.ob = Name;
                    fInfoEvent(this, new InfoEventHandler(ic));
                }
                else if (stype == 6) //ESC
                {
                    InfoClass ic = new InfoClass();
                    ic.MesType = "Key_Esc";
                    ic.ob = Name;
                    fInfoEvent(this, new InfoEventHandler(ic));
                }
                else if (stype == 3) //读取查询条件
                {
                    lock (lockUpdate)
                    {
                        // Pages back by up to three screens. The first visible bar's time is the
                        // boundary, and the newest bar strictly before it is the starting index.
                        MAX_DATA = this.kLineCanvas.DrawScreenCount * 3;
                        CommonFunction.MarketData kdata = kLineCanvas.ScreenFirstData;
                        DateTime startTime = new DateTime(CybeRa.common.Utils.PaseInt(kdata.dateTime.Substring(0, 4)), 
                            CybeRa.common.Utils.PaseInt(kdata.dateTime.Substring(4, 2)),
                            CybeRa.common.Utils.PaseInt(kdata.dateTime.Substring(6, 2)), 
                            CybeRa.common.Utils.PaseInt(kdata.dateTime.Substring(9, 2)),
                            CybeRa.common.Utils.PaseInt(kdata.dateTime.Substring(12, 2)), 
                            CybeRa.common.Utils.PaseInt(kdata.dateTime.Substring(15, 2)));

                        if (lstAll != null && lstAll.Count > 0)
                        {
                            
                            int firstIndex = 0;
                            int startIndex = 0;
                            startIndex = lstAll.FindLastIndex(p => p.marketTime.CompareTo(startTime) < 0);
                            if (startIndex >= 0)
                            {   
                                // The loop runs from startIndex down to firstIndex inclusive,
                                // newest first: with startIndex 700 and MAX_DATA 360 it inserts
                                // indices 700 down to 340, 361 bars; with startIndex 100 it goes
                                // down to 0.
                                if (startIndex - MAX_DATA > 0)
                                {
                                    firstIndex = startIndex - MAX_DATA;
                                }
                                else
                                {
                                    firstIndex = 0;
                                }
                                for (int i = startIndex; i >= firstIndex; i--)
                                {
                                    var ds = lstAll[i];
                                    CommonFunction.MarketData kdataconvert = convertMDataToKdata(ds, stockInfo);
                                    if (kdataconvert.tradeVol >= -1)
                                        kLineCanvas.InsertMarketData(kdataconvert);
                                }
                                kLineCanvas.InsertOverMarketData();
                            }
                        }

                        // The overlay is paged with the same boundary time as the main chart, so
                        // both series extend over the same range.
                        if (lstAttachAll != null && lstAttachAll.Count > 0)
                        {
                            int firstIndex = 0;
                            int startIndex = 0;
                            startIndex = lstAttachAll.FindLastIndex(p => p.marketTime.CompareTo(startTime) < 0);
                            if (startIndex >= 0)
                            {
                                if (startIndex - MAX_DATA > 0)
                                {
                                    firstIndex = startIndex - MAX_DATA;
                                }
                                else
                                {
                                    firstIndex = 0;
                                }
                                for (int i = startIndex; i >= firstIndex; i--)
                                {
                                    var ds = lstAttachAll[i];
                                    CommonFunction.MarketData kdataconvert = convertMDataToKdata(ds, AttachStockInfo);
                                    kLineCanvas.InsertAppendData(kdataconvert);
                                }
                                kLineCanvas.InsertOverMarketData();
                            }
                        }
                    }
                    // After paging, the host is told through "SelectedFrom" with this form's Name.
                    InfoClass ic = new InfoClass();
                    ic.MesType = "SelectedFrom";
                    ic.ob = Name;
                    fInfoEvent(this, new InfoEventHandler(ic));
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        public KLineInfo getKLineInfo() //获取每个画面的K线数据（控制其他逻辑）
        {
            return klInfo;
        }

        /// <summary>
        /// 代码改变之后重新获取数据
        /// </summary>
        public void changeKlineData(bool isLoad)
        {
            // Reloads the chart for the current klInfo. The quote buffer and all bars are cleared,
            // and the overlay's scale, name and bars are removed on the UI thread while its
            // contract data is kept. isCreate is reset so new quotes wait for the reply. The
            // request is sent only when both klInfo and stockInfo are set, and an existing overlay
            // is requested again with the main period.
            try
            {
                lock (queMarket)
                {
                    queMarket.Clear();
                }

                kLineCanvas.ClearPic();
                this.Invoke(new Action(() =>
                {
                    kLineCanvas.AppendScal = 0;
                    kLineCanvas.AppendHeYue = "";
                    kLineCanvas.ClearAppendPic();
                    kLineCanvas.DeleteAppendPic(false);
                }));
                if (lstAttachAll != null)
                {
                    lstAttachAll.Clear();
                }
                if (lstAttachFile != null)
                {
                    lstAttachFile.Clear();
                }
                isCreate = false;
                if ((klInfo != null) && (stockInfo != null))
                {
                    sendMessageBeforeLoad(isLoad);
                    if (kAttachInfo != null)
                    {

                        kAttachInfo.klineType = klInfo.klineType;
                        sendMessageToInfoServer(kAttachInfo, true);
                    }

                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        /// <summary>
        /// Switches to a new contract only when the code differs. klInfo is then rebuilt with the
        /// day period, and the contract number is the code with the commodity prefix removed:
        /// "XY123" with commodity "XY" gives "123". The canvas title, decimals and unit follow the
        /// new contract.
        /// </summary>
        public void initDataByStockInfo(StockInfo stockInfo)
        {
            try
            {
                if (this.stockInfo == null || this.stockInfo.code != stockInfo.code)
                {
                    this.stockInfo = stockInfo;
                    klInfo = new KLineInfo();
                    klInfo.exChangeNo = stockInfo.jiaoyisuo;
                    klInfo.commodityNo = stockInfo.commodityNo;
                    klInfo.contactNo = stockInfo.code.Replace(stockInfo.commodityNo, "");
                    klInfo.klineType = MarketConst.DAY;
                    kLineCanvas.HeYuName = stockInfo.name;
                    kLineCanvas.HeYuCode = stockInfo.code;
                    kLineCanvas.DotLen = stockInfo.dotLength;
                    kLineCanvas.FiveDotLen = stockInfo.dotLength;
                    kLineCanvas.ComUnit = stockInfo.unit;
                }
            }
            catch (Exception e)
            {
                logException(e);
            }
        }
        #endregion

        #region 画图部分
        /// <summary>
        /// Maps a period constant to the canvas's period type number and a localized title. Custom
        /// periods insert their count into the title, and an unknown period leaves both entries
        /// null. Returns null on failure.
        /// </summary>
        private string[] getKLineName(string kType)
        {
            try
            {
                string[] ktype = new string[2];
                if (MarketConst.SEC30.Equals(kType))
                {
                    ktype[0] = "14";
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "S30", this.GetType().Name);
                }
                else if (MarketConst.MIN01.Equals(kType))
                {
                    ktype[0] = "6";
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "M1", this.GetType().Name);
                }
                else if (MarketConst.MIN03.Equals(kType))
                {
                    ktype[0] = "7";
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "M3", this.GetType().Name);
                }
                else if (MarketConst.MIN05.Equals(kType))
                {
                    ktype[0] = "8";
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "M5", this.GetType().Name);
                }
                else if (MarketConst.MIN15.Equals(kType))
                {
                    ktype[0] = "9";
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "M15", this.GetType().Name);
                }
                else if (MarketConst.MIN30.Equals(kType))
                {
                    ktype[0] = "10";
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "M30", this.GetType().Name);
                }
                else if (MarketConst.MIN60.Equals(kType))
                {
                    ktype[0] = "11";
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "M60", this.GetType().Name);
                }
                else if (MarketConst.DAY.Equals(kType))
                {
                    ktype[0] = "1";
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "D1", this.GetType().Name);
                }
                else if (MarketConst.WEEK.Equals(kType))
                {
                    ktype[0] = "2";
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "W1", this.GetType().Name);
                }
                else if (MarketConst.MONTH.Equals(kType))
                {
                    ktype[0] = "3";
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "Mon1", this.GetType().Name);
                }
                else if (MarketConst.YEAR.Equals(kType))
                {
                    ktype[0] = "4";
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "Year1", this.GetType().Name);
                }
                else if (MarketConst.ANY_DAYS.Equals(kType))
                {
                    ktype[0] = "5";
                    string[] arg = { myAnyDays };
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "MultD", this.GetType().Name, arg);
                }
                else if (MarketConst.ANY_MINUTES.Equals(kType))
                {
                    ktype[0] = "13";
                    string[] arg = { myAnyMins};
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "MultM", this.GetType().Name, arg);
                }
                else if (MarketConst.ANY_SECONDS.Equals(kType))
                {
                    ktype[0] = "16";
                    string[] arg = { myAnySecs };
                    ktype[1] = Function.getStrValueFromResx(GlobalValue.currentLanguage, "MultS", this.GetType().Name, arg);
                }
                return ktype;
            }
            catch (Exception e)
            {
                logException(e);
                return null;
            }
        }
        #endregion

        #region 注册静态消息方法

        /// <summary>
        /// 判断画面是否完成初期
        /// </summary>
        /// <returns>如果完成返回true，否则返回false</returns>
        public bool getIsCreate()
        {
            return isCreate;
        }

        /// <summary>
        /// 获取画面的报价messageID
        /// </summary>
        public string getMessageId()
        {
            return myMessageID;
        }

        /// <summary>
        /// 获取画面的附加图报价messageID
        /// </summary>
        public string getAttachMessageId()
        {
            // Returns the fixed string "-1996" instead of null while no overlay request has been
            // sent.
            if (attachMessageID == null)
            {
                return "-1996";
            }
            return attachMessageID;
        }

        /// <summary>
        /// 设置是否显示加载窗
        /// </summary>
        /// <param name="isVisable"></param>
        private void setVisableLblWait(bool isVisable)
        {
            // Shows the wait label and hides the chart host, or the reverse. Once the handle
            // exists this runs through Invoke; before that it runs directly. On failure only the
            // label's visibility is set.
            try
            {
                if (this.Created)
                {
                    this.Invoke(new Action(() =>
                    {
                        lblWait.BringToFront();
                        lblWait.Visible = isVisable;
                        if (!isVisable)
                        {
                            elementHost1.Visible = true;
                        }
                        else
                        {
                            elementHost1.Visible = false;
                        }
                    }));
                }
                else
                {
                    lblWait.BringToFront();
                    lblWait.Visible = isVisable;
                    if (!isVisable)
                    {
                        elementHost1.Visible = true;
                    }
                    else
                    {
                        elementHost1.Visible = false;
                    }
                }
            }
            catch (Exception e)
            {
                logException(e);
                lblWait.Visible = isVisable;
            }
        }

        /// <summary>
        /// panColor surrounds panPic with a 2 px padding, so this colour shows as the frame around
        /// the chart.
        /// </summary>
        public void setPanColor(Color color)
        {
            panColor.BackColor = color;
        }

        //加十字线提示信息
        public void setPDrawTenCursor(bool isView)
        {
            // Switches the canvas's crosshair and passes 255 to SetDrawSelfPic.
            try
            {
                kLineCanvas.PDrawTenCursor = isView;
                kLineCanvas.SetDrawSelfPic(255);
            }
            catch (Exception ep)
            {
                logException(ep);
            }
        }

        /// <summary>
        /// 写异常
        /// </summary>
        /// <param name="ex"></param>
        public void logException(Exception ex)
        {
            // Forwards to the main window's logger; nothing is logged while mainWin is null, and
            // an error while logging is swallowed.
            try
            {
                if (mainWin != null)
                {
                    mainWin.logException(ex);
                }
            }
            catch (Exception exx)
            {
                exx.ToString();
            }
        }


        /// <summary>
        /// Returns the canvas's crosshair flag, or false when reading it fails.
        /// </summary>
        public bool getPDrawTenCursor()
        {
            try
            {
                return kLineCanvas.PDrawTenCursor;

            }
            catch (Exception ep)
            {
                logException(ep);
                return false;
            }
        }


        #region 统一样式注册

        /// <summary>
        /// Applies the selected style to the chart: font, background, up, down and unchanged
        /// colours, grid, crosshair and marker colours. The font style entry is comma-separated;
        /// index 0 is the family and index 2 the size, while canvas and pane text are fixed at 14.
        /// The chart is redrawn and the wait label takes the style's background colour.
        /// </summary>
        private void setKlineColor()
        {
            try
            {
                Color tempColor = ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "PIC_FONT_COLOR"));
                kLineCanvas.CanvasFontColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);
                kLineCanvas.TimeFontColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);
                kLineCanvas.GirdTxtFontColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);
                kLineCanvas.CursorColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

                string[] tempStyle = (GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "PIC_FONT_STYLE_NEW")).Split(',');
                string ffamily = tempStyle[0];
                kLineCanvas.FontFamilyName = ffamily;
                kLineCanvas.FontSize = float.Parse(tempStyle[2]);
                kLineCanvas.CanvasFontSize = 14;
                kLineCanvas.PicPartFontSize = 14;
                

                tempColor = ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "PIC_BACK_COLOR"));
                kLineCanvas.BackBrushColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);
                kLineCanvas.SelectDataRectColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

                tempColor = ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "PIC_UP_COLOR"));
                kLineCanvas.KLineColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

                tempColor = ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "PIC_DOWN_COLOR"));
                kLineCanvas.KLineCloseColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

                tempColor = ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "PIC_NO_CHANGE_COLOR"));
                kLineCanvas.NoChangeColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

                tempColor = ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "XY_LINE_COLOR"));
                kLineCanvas.GridLineColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

                tempColor = ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "CROSS_COLOR"));
                kLineCanvas.TenCursorColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

                tempColor = ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "PIC_FONT_COLOR"));
                kLineCanvas.SelectedDataColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

                tempColor = ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "XY_LINE_TIPS_COLOR"));
                kLineCanvas.CursorRectColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

                tempColor = ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "K_HIGH_LOW_PRICE_COLOR"));
                kLineCanvas.LogoColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

                kLineCanvas.InitOverMarketData();
                lblWait.BackColor = System.Drawing.ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "PIC_BACK_COLOR"));
            }
            catch (Exception e)
            {
                this.logException(e);
            }
        }

        /// <summary>
        /// Applies the style to the bid/ask panel: fonts from index 0 of the font style entry,
        /// fixed sizes and row gap, up colours for rises and buys, and down colours for falls and
        /// sells. The name colour is set twice, and the FIVE_PRICE_TITLE value is the one that
        /// remains.
        /// </summary>
        private void setFiveColor() {

            try
            {
                Color tempColor;

                tempColor = System.Drawing.ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "XY_LINE_COLOR"));
                kLineCanvas.FiveHeYueNameColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

                string[] tempStyle=(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "PIC_FONT_STYLE_NEW")).Split(',');
                String familyName=tempStyle[0];
                kLineCanvas.FiveFontName = familyName;
                kLineCanvas.FiveTitleFontSize = 18;
                kLineCanvas.FiveNewValueFontSize = 14;
                kLineCanvas.FivePriceFontSize = 14;
                kLineCanvas.FiveBuySaleFontSize = 16;
                kLineCanvas.FiveRowGap = 6;
                


                tempColor = System.Drawing.ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "UP_COLOR"));
                kLineCanvas.FiveUpColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);
                kLineCanvas.FiveBuyInColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

                tempColor = System.Drawing.ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "DOWN_COLOR"));
                kLineCanvas.FiveDownColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);
                kLineCanvas.FiveSellOutColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);

                tempColor = ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, "FIVE_PRICE_TITLE"));
                kLineCanvas.FiveHeYueNameColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);
            }
            catch (Exception e) {
                this.logException(e);
            }
        }

        /// <summary>
        /// Builds the ten moving-average colours from style entries K_LINE1_COLOR to K_LINE10_COLOR
        /// in order. If any entry fails to convert, the canvas keeps the empty list assigned first.
        /// </summary>
        private void setKlineMaColor()
        {
            try
            {
                kLineCanvas.PerLineColor = new List<System.Windows.Media.Color>();
                List<System.Windows.Media.Color> listColor = new List<System.Windows.Media.Color>();
                for (int i = 1; i <= 10; i++)
                {
                    string rgbBai = "K_LINE" + Convert.ToString(i) + "_COLOR";
                    Color tempColor = ColorTranslator.FromHtml(ClassLibraryGlobalValue.GlobalFunction.getDIcSettingValue(ClassLibraryGlobalValue.GlobalValue.selectedStyle, rgbBai));

                    System.Windows.Media.Color oneColor = System.Windows.Media.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);
                    listColor.Add(oneColor);
                }
                kLineCanvas.PerLineColor = listColor;
            }
            catch (Exception e) {
                logException(e);
            }
        }
        #endregion

        /// <summary>
        /// On close, the canvas saves its drawing state, then the host receives "Closed" with this
        /// form.
        /// </summary>
        private void MarketPicKlineForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (kLineCanvas != null)
                {
                    kLineCanvas.SaveInitDraw();
                }
                if (this.fInfoEvent != null)
                {

                    InfoClass ic = new InfoClass();
                    ic.MesType = "Closed";
                    ic.ob = this;
                    fInfoEvent(this, new InfoEventHandler(ic));
                }
            }
            catch (Exception eg)
            {
                logException(eg);
            }
        }
        #endregion

        /// <summary>
        /// Removes the overlay through the canvas, passing true, whereas changeKlineData passes
        /// false.
        /// </summary>
        public void DeleteAppendPic() {
            try { 
                if(kLineCanvas!=null){
                    kLineCanvas.DeleteAppendPic(true);
                }
            } catch (Exception ep) {
                logException(ep);
            }

        }

        /// <summary>
        /// Delegates used with Invoke and an object[] argument to run reply building and quote
        /// updates on the UI thread.
        /// </summary>
        private delegate void CreateKV(List<string> MessageData);

        private delegate void UpdateKV(MarketInfo marketlInfo);
    }
}
