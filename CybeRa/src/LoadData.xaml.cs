using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using CommonClassLib;
using CybeRa.common;
using System.ComponentModel;
using System.Windows.Threading;

namespace CybeRa
{
    /// <summary>
    /// LoadData.xaml 的交互逻辑
    /// </summary>
    public partial class LoadData : Window
    {

        /// <summary>
        /// The main window whose loading methods, logs and collections this window drives. If it is
        /// still null, Window_Loaded, getExchangeData and getData fill it by casting Owner, so the
        /// owner must be a MainWindow for the cast to succeed.
        /// </summary>
        public MainWindow mainWin;
        /// <summary>
        /// Holds the last COPYDATASTRUCT built by sendMarketDataRequestMessage or
        /// stopAutoGetCastData. It is passed by ref to SendMessage, so the string it points at must
        /// stay alive for the whole synchronous call.
        /// </summary>
        private Win32API.COPYDATASTRUCT data;
        /// <summary>
        /// Created by getOtherData on the UI thread. getData reports progress through this field,
        /// so getOtherData has to run before getData or the first ReportProgress call hits a null
        /// reference.
        /// </summary>
        private BackgroundWorker backgroundWorker1;

        #region 工作线程事件委托定义

        /// <summary>
        /// 初始化数据
        /// </summary>
        private delegate void LoadDataEvent();
        /// <summary>
        /// Signatures matching mainWin.updateMarketFilledData and updateMarketPriceData; WindowProc
        /// wraps those handlers in these delegates and starts them with BeginInvoke so the message
        /// loop does not wait on them.
        /// </summary>
        private delegate void GetReceiveFilledMarketDataEvent(string receiveMessage);
        private delegate void GetReceivePriceMarketDataEvent(string receiveMessage);
        private delegate void FrushStatusEvent();

        /// <summary>
        /// Wraps a parameterless send routine so it can be started with BeginInvoke on a pool
        /// thread (resendMarketDataMessage) or queued on the dispatcher (SendMarketDataMessage).
        /// </summary>
        private delegate void ReSendRequestMarketDataEvent();

        #endregion
        
        public LoadData()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set only by loadDataCompleted; the last wait loop in getData spins until it becomes
        /// true, so progress cannot reach 100 before then.
        /// </summary>
        public bool loadedFlag = false;
        /// <summary>
        /// Set by the exit button; getData tests it between steps and returns early, and the
        /// worker's completion handler then closes this window.
        /// </summary>
        public bool exitFlag = false;
        /// <summary>
        /// Stops the SendMarketDataMessage loop; Window_Closing sets it, and the loop notices it
        /// only after its current four-second sleep ends.
        /// </summary>
        private bool stopFlag = false;
        /// <summary>
        /// Gates WindowProc's handling of price and fill messages (dwData 29).
        /// SendMarketDataMessage sets it once no stock is left without a buy price, and nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool beginGetCastHangQingData = false;


        /// <summary>
        /// Runs on a pool thread. It only calls getData, which marshals every UI and main-window
        /// call through the dispatcher itself.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            getData();
        }

        //设置进度条操作
        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // BackgroundWorker raises ProgressChanged on the thread that created it. getOtherData
            // creates the worker inside Dispatcher.Invoke, so this handler runs on the UI thread
            // and can set the progress bar directly.
            progressBar1.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Fires once DoWork returns, whether getData finished, returned early on exitFlag, or
        /// caught and logged an exception, so every one of those paths closes the loading window.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //当进度条走完后，关闭跳转界面
            this.Close();
        }

        /// <summary>
        /// Falls back to Owner when no main window was assigned before loading, then applies the
        /// shared foreground and background colours to every element under the root Grid. The
        /// status label gets the success colour afterwards so that the general colouring does not
        /// override it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (mainWin == null)
            {
                mainWin = (MainWindow)Owner;
            }

            Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);

            textBox_loadInfo.Foreground = Constants.success_Foreground;

        }

        /// <summary>
        /// SourceInitialized fires after the Win32 window handle is created. The exchange-data
        /// request is made here, before the window is shown and before getOtherData starts the
        /// worker.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            //加载交易所数据
            getExchangeData();
        }



        /// <summary>
        /// Dispatcher.Invoke makes sure the BackgroundWorker is built on the UI thread, which is
        /// what makes its ProgressChanged and RunWorkerCompleted events arrive on the UI thread.
        /// Exceptions thrown while setting it up are logged to the main window's exception log
        /// instead of propagating to the caller.
        /// </summary>
        public void getOtherData()
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    backgroundWorker1 = new BackgroundWorker();

                    //指定进度条可操作
                    backgroundWorker1.WorkerReportsProgress = true;
                    //指定程序可取消
                    backgroundWorker1.WorkerSupportsCancellation = true;
                    //添加“执行方法”
                    backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
                    backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
                    backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);

                    // The worker was created just above, so IsBusy is false here and
                    // RunWorkerAsync starts getData on a pool thread.
                    if (!backgroundWorker1.IsBusy)
                        backgroundWorker1.RunWorkerAsync();
                })
                );
            }
            catch (Exception ex)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
            }
        }

        public void getExchangeData()
        {
            try
            {
                if (mainWin == null)
                {
                    mainWin = (MainWindow)Owner;
                }
                // Asks the main window to request the exchange list using command code
                // GETEXCHANGE; any exception is caught and logged rather than thrown to
                // OnSourceInitialized.
                mainWin.do_RequestLoadData(CommandCode.GETEXCHANGE, false);
            }
            catch (Exception ex)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Drives the whole load sequence on the worker thread. Each step sets the status text,
        /// calls one main-window method through Dispatcher.Invoke, reports progress, sleeps briefly
        /// and checks exitFlag. Because Invoke is synchronous, the steps run strictly one after
        /// another on the UI thread. Any exception ends the sequence, is logged, and the window
        /// then closes through RunWorkerCompleted.
        /// </summary>
        public void getData()
        {
            try
            {
                if (mainWin == null)
                {
                    mainWin = (MainWindow)Owner;
                }


                // The first four stages report progress * percentage, which gives 10, 20, 30 and
                // 40; after each report the worker sleeps sleepTime milliseconds.
                int sleepTime = 10;
                int percentage = 10;
                int progress = 0;

                // Returning here still lets the worker complete, so the loading window closes
                // without touching the main window.
                if (exitFlag)
                {
                    return;
                }

                mainWin.errorMsgLog.log(LogLevel.IMPORTANT, ">>>开始初始化主窗体数据。。。");

                progress++;
                #region 开始初始化数据列表

                backgroundWorker1.ReportProgress(progress * percentage);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                // textBox_loadInfo is a UI element, so even a status text change has to go through
                // the dispatcher from this worker thread.
                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始初始化数据......"));

                // Builds the main window's data lists. This must come before the default-quantity,
                // market-display and trade-data steps that follow.
                this.Dispatcher.Invoke(new Action(
                    () => mainWin.initListData()));

                #endregion

                progress++;
                #region 开始加载默认数量

                backgroundWorker1.ReportProgress(progress * percentage);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载下单默认数量设置......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        // Reads the default order quantities from the file at
                        // HeYueDefaultQuantityDataFile and stores the result back on the main
                        // window.
                        mainWin.HeYueDefaultQuantityList = mainWin.LoadHeYueDefaultQuantityInfo(mainWin.HeYueDefaultQuantityDataFile);
                    })
                    );

                #endregion


                progress++;
                #region 开始加载行情初始化数据列表

                backgroundWorker1.ReportProgress(progress * percentage);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载行情初始数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.initMarketDataDisplay();
                    })
                    );

                #endregion

                progress++;
                #region 重新交易数据1

                backgroundWorker1.ReportProgress(progress * percentage);
                Thread.Sleep(sleepTime);

                // From here on progress goes up by one per step instead of ten, starting from 40.
                // For example, the first self-defined display reports 41, the second 42, CME 43,
                // and so on up to SHEN at 59.
                int processScale = progress * percentage;

                if (exitFlag)
                {
                    return;
                }

                #region 开始加载所有交易数据------------------因为这个方法可能要制约显示速度，影响数据交易数据加载，建议放在最后显示
                // Loads trade data with no status text change and no progress report of its own;
                // the next report comes only after the first self-defined market display.
                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        mainWin.loadTradeData();
                    })
                    );
                #endregion

                #endregion

                #region 开始加载行情数据
                #region "------------开始加载自选行情数据------------"
                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载自选行情1数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                    mainWin.loadMarketDataDisplay_SelfDefine();
                    })
                    );

                // processScale = processScale + 1 both stores and reports the new value, so
                // processScale always holds the last percentage reported.
                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载自选行情2数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_SelfDefine2();
                    })
                    );

                
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载CME数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载CME行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_CME();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载CME_CBT数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载CME_CBT行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_CME_CBT();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载ECBOT数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载ECBOT行情数据......"));
                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_ECBOT();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载NYBOT数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载NYBOT行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_NYBOT();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载ICE数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载ICE行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_ICE();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载X-Eurex数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载XEurex行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_XEurex();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载SGXQ数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载SGXQ行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_SGXQ();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载TOCOM数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载TOCOM行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_TOCOM();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载HKEX数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载HKEX行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_HKEX();
                    })
                    );
                #endregion


                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载LME数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载LME行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_LME();
                    })
                    );
                #endregion


                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载Liffe数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载Liffe行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_Liffe();
                    })
                    );
                #endregion


                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载KRX数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载KRX行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_KRX();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载BMD数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载BMD行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_BMD();
                    })
                    );
                #endregion


                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载CBOE数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载CBOE行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_CBOE();
                    })
                    );
                #endregion


                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载跨期套利数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载跨期行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_KuaQi();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载组合选择权数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载组合策略行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_STRATEGY();
                    })
                    );
                #endregion


                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------加载上海能源交易所数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载上海能源交易所行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_SHEN();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                // MainWindow.canTradeInnerFlag is static and is only ever set to true here. If an
                // earlier run or other code already set it, the domestic exchanges load even when
                // the two main-window flags are false.
                if (mainWin.useUpperTraderInnerMarketServerFlag && mainWin.InnerTradeFlag)
                {
                    MainWindow.canTradeInnerFlag = true;
                }

                // With domestic trading enabled, four more displays load (DCE, CZCE, SHFE, CFFEX)
                // and progress reaches 63 after CFFEX; otherwise their tabs are removed and
                // progress stays at 59 going into the DME step.
                if (MainWindow.canTradeInnerFlag)
                {

                    #region "------加载大连商品交易所数据"

                    this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载大连期货交易所行情数据......"));

                    this.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            //初始化行情显示
                            mainWin.loadMarketDataDisplay_DCE();
                        })
                        );
                    #endregion

                    backgroundWorker1.ReportProgress(processScale = processScale + 1);
                    Thread.Sleep(sleepTime);

                    if (exitFlag)
                    {
                        return;
                    }

                    #region "------加载郑州期货商品交易所数据"

                    this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载郑州期货交易所行情数据......"));

                    this.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            //初始化行情显示
                            mainWin.loadMarketDataDisplay_CZCE();
                        })
                        );
                    #endregion

                    backgroundWorker1.ReportProgress(processScale = processScale + 1);
                    Thread.Sleep(sleepTime);

                    if (exitFlag)
                    {
                        return;
                    }

                    #region "------加载上海期货交易所数据"

                    this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载上海期货交易所行情数据......"));

                    this.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            //初始化行情显示
                            mainWin.loadMarketDataDisplay_SHFE();
                        })
                        );
                    #endregion

                    backgroundWorker1.ReportProgress(processScale = processScale + 1);
                    Thread.Sleep(sleepTime);

                    if (exitFlag)
                    {
                        return;
                    }

                    #region "------加载中金期货交易所数据"

                    this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载中金期货交易所行情数据......"));

                    this.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            //初始化行情显示
                            mainWin.loadMarketDataDisplay_CFFEX();
                        })
                        );
                    #endregion

                    backgroundWorker1.ReportProgress(processScale = processScale + 1);
                    Thread.Sleep(sleepTime);

                    if (exitFlag)
                    {
                        return;
                    }
                }
                else
                {
                    //移除内网交易标签
                    this.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            // Each lookup is by tab header text; a null result means that tab does
                            // not exist, and it is skipped rather than removed.
                            Wpf.Controls.TabItem dceTabItem = mainWin.findMarketTabItemByHeader("DCE") as Wpf.Controls.TabItem;

                            if (dceTabItem != null)
                            {
                                mainWin.tabControl_HangQing.RemoveTabItem(dceTabItem);
                            }

                            dceTabItem = mainWin.findMarketTabItemByHeader("CZCE") as Wpf.Controls.TabItem;

                            if (dceTabItem != null)
                            {
                                mainWin.tabControl_HangQing.RemoveTabItem(dceTabItem);
                            }

                            dceTabItem = mainWin.findMarketTabItemByHeader("SHFE") as Wpf.Controls.TabItem;

                            if (dceTabItem != null)
                            {
                                mainWin.tabControl_HangQing.RemoveTabItem(dceTabItem);
                            }

                            dceTabItem = mainWin.findMarketTabItemByHeader("CFFEX") as Wpf.Controls.TabItem;

                            if (dceTabItem != null)
                            {
                                mainWin.tabControl_HangQing.RemoveTabItem(dceTabItem);
                            }
                        })
                        );
                }

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        // The CME option tab is removed on both branches, whatever the state of
                        // canTradeInnerFlag.
                        Wpf.Controls.TabItem dceTabItem = mainWin.findMarketTabItemByHeader("CME期权") as Wpf.Controls.TabItem;

                        if (dceTabItem != null)
                        {
                            mainWin.tabControl_HangQing.RemoveTabItem(dceTabItem);
                        }
                    })
                    );


                #region "------加载迪拜期货交易所数据"

                // The DME, DGCX, SFE and TFEX steps have no exitFlag check between them; the next
                // check comes only after TFEX, at 63 or 67 percent depending on the domestic
                // branch.
                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载迪拜期货交易所行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_DME();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                #region "------加载迪拜黄金交易所数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载迪拜黄金期货交易所行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_DGCX();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                #region "------加载悉尼期货交易所数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载悉尼期货交易所行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_SFE();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                #region "------加载泰国期货交易所数据"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始加载泰国期货交易所行情数据......"));

                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //初始化行情显示
                        mainWin.loadMarketDataDisplay_TFEX();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                #endregion

                if (exitFlag)
                {
                    return;
                }


                #region 初始化主窗体的DataGridDateList列表

                #region "------开始初始化数据列表显示顺位和宽度------"

                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始初始化数据列表显示顺序和宽度......"));

                // Applies the saved column order and widths to the main window's grids. This step
                // raises progress to 64 or 68.
                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        mainWin.initDataGridColumns();
                    })
                    );
                #endregion

                backgroundWorker1.ReportProgress(processScale = processScale + 1);
                Thread.Sleep(sleepTime);

                if (exitFlag)
                {
                    return;
                }

                #region "------开始初始化行情显示列数据------"
                // Fills the market-data display columns as the last display step, with no status
                // text change and no progress report.
                this.Dispatcher.Invoke(new Action(() =>
                        {
                            //初始化行情显示
                            mainWin.loadMarketDataDisplay();
                        })
                    );
                #endregion

                #endregion

                // Logged directly from the worker thread, not through the dispatcher, once all
                // display steps are done.
                mainWin.errorMsgLog.log(LogLevel.IMPORTANT, ">>>初始化主窗体数据结束。。。");

                #region  2016.06.29不需要对登陆的用户名密码进行验证
                // The order and fill wait runs only when MainWindow.InnerLoginFlag is false;
                // otherwise getData goes straight to the 100 percent report.
                if (!MainWindow.InnerLoginFlag)
                {
                    this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "开始更新交易数据......"));

                    //加载数据
                    mainWin.currentMenberNo = "1234567890";
                    mainWin.currentXiweiNo = "0000000001";


                    string currentPrefix = Utils.getCurrentDate("yyMMdd");

                    progress++;
                    // Polls every 500 ms while the main window's loadDataFlag stays true, adding
                    // one percent each time without going past 99. For example, starting at 64, 35
                    // polls bring the bar to 99, and from then on it stays there until the loop
                    // ends.
                    while (mainWin.loadDataFlag)
                    {
                        if (exitFlag)
                        {
                            return;
                        }

                        this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "正在加载定单和成交数据......"));
                        if (processScale < 99)
                        {
                            processScale++;
                            backgroundWorker1.ReportProgress(processScale);
                        }
                        Thread.Sleep(500);
                    }

                    // Waits until loadDataCompleted sets loadedFlag. This loop does not check
                    // exitFlag; it keeps adding progress up to the same cap of 99.
                    while (!loadedFlag)
                    {
                        if (processScale < 99)
                        {
                            processScale++;
                            backgroundWorker1.ReportProgress(processScale);
                        }
                        Thread.Sleep(500);
                    }
                }

                #endregion

                progress++;
                this.Dispatcher.Invoke(new Action(() => textBox_loadInfo.Content = "数据加载完成......"));

              
                // The final report sets the bar to 100. DoWork then returns and RunWorkerCompleted
                // closes the window.
                backgroundWorker1.ReportProgress(100);
            }
            catch (Exception ex)
            {
                // If mainWin itself could not be resolved from Owner, this logging call also fails
                // and the exception leaves DoWork.
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Called when orders and fills have finished loading; it releases the final wait loop in
        /// getData.
        /// </summary>
        public void loadDataCompleted()
        {
            loadedFlag = true;
        }

        public void loadData()
        {
        }

        /// <summary>
        /// Looks for a top-level window by the exact title SSFEXCEL_SORIMACHI. If no such window
        /// exists, it shows a message and closes this loading window, which also ends its worker
        /// through RunWorkerCompleted.
        /// </summary>
        protected void openSamsungAPIWindow()
        {
            //检查三星的OrderingSystemOfExcel窗口是否已经打开，未打开则关闭本窗体
            IntPtr wndHandle = Win32API.FindWindow(null, "SSFEXCEL_SORIMACHI");
            if (wndHandle.ToInt32() == 0)
            {
                System.Windows.Forms.MessageBox.Show("必须先启动登录三星的Ordering System of Excel,再使用本系统");
                Close();
            }
        }

        protected void win_SourceInitialized(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Has the shape of an HwndSource hook. It reads WM_COPYDATA messages whose COPYDATASTRUCT
        /// carries a command number in dwData and a text payload in lpData. It returns IntPtr.Zero
        /// and never sets handled, so other handlers still see each message.
        /// </summary>
        protected virtual IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                // Wrapping the raw values in a Forms Message lets GetLParam marshal lParam into a
                // COPYDATASTRUCT further down.
                System.Windows.Forms.Message message = new System.Windows.Forms.Message();
                message.Msg = msg;
                message.LParam = lParam;
                message.WParam = wParam;

                switch (message.Msg)
                {
                    case Win32API.WM_COPYDATA:
                        {
                            Win32API.COPYDATASTRUCT cds = (Win32API.COPYDATASTRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure
                               (message.LParam, typeof(Win32API.COPYDATASTRUCT));
                            Win32API.COPYDATASTRUCT copyDataStruct = new Win32API.COPYDATASTRUCT();

                            copyDataStruct = (Win32API.COPYDATASTRUCT)message.GetLParam(copyDataStruct.GetType());
                            // Utils.nvl is applied to lpData before any prefix test, so StartsWith
                            // below is called on that result rather than directly on lpData.
                            string METHODNAME = Utils.nvl(copyDataStruct.lpData);

                            // Only command numbers 23, 24, 25, 28 and 29 have cases; any other
                            // dwData falls through and the message is ignored.
                            switch ((int)copyDataStruct.dwData)
                            {
                                // Cases 23, 24 and 25 are accepted but do nothing beyond leaving
                                // the switch.
                                case 23: //掛値要求GROUP要求応答(OFUS) 将一个代码（除了 指数期权外）添加到相场表
                                    {
                                        break;
                                    }
                                case 24: //掛値キャンセル/選択要求応答(OFUE) 从相场表中删除
                                    {
                                        break;
                                    }
                                case 25: //掛値ヘッダ应答(OFUH)
                                    {
                                        break;
                                    }
                                case 28: //掛値要求COLLECT応答(KSUS) 
                                    {
                                        #region "柜台实时行情请求回应"
                                        // Only payloads starting with KOFUSISE are queued. The
                                        // lock on marketDataFullList matters because the main
                                        // window may read or add to the same list from other
                                        // threads.
                                        if (METHODNAME.StartsWith("KOFUSISE"))
                                        {
                                            lock (mainWin.marketDataFullList)
                                            {
                                                mainWin.marketDataFullList.Add(METHODNAME);
                                            }
                                        }
                                        #endregion
                                        break;
                                    }
                                case 29: //掛値キャンセル/選択要求応答(KSUE)
                                    {
                                        // Price and fill updates are dropped until
                                        // SendMarketDataMessage has seen a buy price for every
                                        // stock and set beginGetCastHangQingData.
                                        if (this.beginGetCastHangQingData)
                                        {
                                            if (METHODNAME.StartsWith("KOFUDEAL"))
                                            {
                                                GetReceiveFilledMarketDataEvent filledEvent =
                                                    new LoadData.GetReceiveFilledMarketDataEvent(mainWin.updateMarketFilledData);
                                                // BeginInvoke runs the main window's update on a
                                                // pool thread so this message handler returns at
                                                // once; the main-window method has to marshal any UI
                                                // work itself.
                                                filledEvent.BeginInvoke(METHODNAME, null, null);
                                            }
                                            else if (METHODNAME.StartsWith("KOFUHOGA"))
                                            {
                                                GetReceivePriceMarketDataEvent priceEvent =
                                                   new LoadData.GetReceivePriceMarketDataEvent(mainWin.updateMarketPriceData);
                                                priceEvent.BeginInvoke(METHODNAME, null, null);
                                            }
                                        }
                                        break;
                                    }

                             
                            }
                            break;
                        }
                }

                return System.IntPtr.Zero;
            }
            catch (Exception ex)
            {
                // Exceptions are logged under the tag windowproc and the message is still reported
                // as processed with IntPtr.Zero.
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString(), "windowproc");
                return System.IntPtr.Zero;
            }

        }

        /// <summary>
        /// 生成AMD行情代码的请求消息列表
        /// </summary>
        private void generateMarketDataRequestMessageList()
        {
            // Rebuilds MarketDataRequestMessageList from scratch and groups the codes so that each
            // request carries at most maxRequestMarketDataNumbers of them. That value must be at
            // least 1, because otherwise the modulo in the loop divides by zero.
            mainWin.MarketDataRequestMessageList = new List<string>();

            List<string> AMDStockCodeList = new List<string>();

            // Stocks whose code Utils.isNull reports as empty are skipped, so they never appear in
            // a request.
            for (int i = 0; i < mainWin.StockDataCollection.Count; i++)
            {
                if (!Utils.isNull(mainWin.StockDataCollection[i].code))
                {
                    AMDStockCodeList.Add(mainWin.StockDataCollection[i].code);
                }
            }

            int messageCount = 0;
            string newAMDTxt = "";
            // messageCount is the 1-based position of the current code. For example, with a batch
            // size of 3 and codes A, B, C, D: A starts KOFUSISEA, B and C are appended, D at
            // position 4 (4 % 3 == 1) emits KOFUSISEA,B,C and starts KOFUSISED, which the
            // last-item check then emits.
            for (int i = 0; i < AMDStockCodeList.Count; i++)
            {
                messageCount = i;
                messageCount++;
                
                // With a batch size of 1, the modulo test would never equal 1, so each code
                // becomes its own KOFUSISE request instead.
                if (mainWin.maxRequestMarketDataNumbers == 1)
                {
                    newAMDTxt = "KOFUSISE" + AMDStockCodeList[i];
                    mainWin.MarketDataRequestMessageList.Add(newAMDTxt);
                }
                else
                {

                    // At the first code, newAMDTxt is still empty, so nothing is emitted yet; the
                    // batch just starts.
                    if (messageCount % mainWin.maxRequestMarketDataNumbers == 1)
                    {
                        if (!Utils.isNull(newAMDTxt))
                        {
                            mainWin.MarketDataRequestMessageList.Add(newAMDTxt);
                        }

                        newAMDTxt = "KOFUSISE" + AMDStockCodeList[i];
                    }
                    else
                    {
                        newAMDTxt = newAMDTxt + "," + AMDStockCodeList[i];
                    }

                    // Flushes the final partial or full batch, because no later code would trigger
                    // the emit inside the modulo branch. An empty code list leaves the request
                    // list empty.
                    if (i == AMDStockCodeList.Count - 1)
                    {
                        if (!Utils.isNull(newAMDTxt))
                        {
                            mainWin.MarketDataRequestMessageList.Add(newAMDTxt);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Sends only the first entry of MarketDataRequestMessageList and does not remove it, so
        /// repeated calls send the same request again.
        /// </summary>
        public void sendMarketDataRequestMessage()
        {
            if (mainWin.MarketDataRequestMessageList.Count > 0)
            {
                //发送实时行情信息
                string MarketDataRequestMessageTmp = mainWin.MarketDataRequestMessageList[0];

                data = new Win32API.COPYDATASTRUCT();
                // The request type comes from the first eight characters: KOFUSISE gives 26 and
                // GOFUSISE gives 27, per the inline notes, and anything else gives 20.
                // Substring(0, 8) throws on strings shorter than eight characters.
                if (MarketDataRequestMessageTmp.Substring(0, 8) == "KOFUSISE")
                {
                    data.dwData = (IntPtr)26; //柜台行情请求
                }
                else if (MarketDataRequestMessageTmp.Substring(0, 8) == "GOFUSISE")
                {
                    data.dwData = (IntPtr)27;  //GLOBEX行情请求
                }
                else
                {
                    data.dwData = (IntPtr)20; //OutPut
                }

                IntPtr wndHandle = Win32API.FindWindow(null, "SSFEXCEL_SORIMACHI");
                IntPtr h_oldWindow = (new WindowInteropHelper(this)).Handle;
                // cbData is the UTF-16 byte count, two bytes per character with no terminator
                // counted. For example, KOFUSISEA,B has 11 characters, so cbData is 22.
                data.cbData = (uint)MarketDataRequestMessageTmp.Length * 2;
                data.lpData = MarketDataRequestMessageTmp;

                // The message goes out only when the target window was found; SendMessage is
                // synchronous and passes this window's handle as the sender in wParam.
                if (wndHandle.ToInt32() > 0)
                {
                    Win32API.SendMessage(wndHandle, Win32API.WM_COPYDATA, h_oldWindow, ref data);
                }
            }
        }

        /// <summary>
        /// Starts SendMarketDataMessage on a pool thread through delegate BeginInvoke, so the
        /// caller returns immediately; only failures to start it are logged here.
        /// </summary>
        public void resendMarketDataMessage()
        {
            try
            {
                ReSendRequestMarketDataEvent reSendRequestMarketData = new ReSendRequestMarketDataEvent(SendMarketDataMessage);
             
                reSendRequestMarketData.BeginInvoke(null, null);
            }
            catch (Exception ex)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString(), "resendMarketDataMessage");
            }

        }

        /// <summary>
        /// Loops until stopFlag is set, waking every four seconds to check whether any stock still
        /// lacks a buy price.
        /// </summary>
        private void SendMarketDataMessage()
        {
            while (!stopFlag)
            {
                Thread.Sleep(4 * 1000);

                List<string> AMDStockCodeList = new List<string>();

                // The break stops at the first code with an empty buyPrice, so the list ends up
                // with either zero or one entry and only signals whether any such stock exists.
                for (int i = 0; i < mainWin.StockDataCollection.Count; i++)
                {
                    if (!Utils.isNull(mainWin.StockDataCollection[i].code))
                    {
                        if (Utils.isNull(mainWin.StockDataCollection[i].buyPrice))
                        {
                            AMDStockCodeList.Add(mainWin.StockDataCollection[i].code);
                            break;
                        }
                    }
                }

                if (AMDStockCodeList.Count > 0 )
                {
                    ReSendRequestMarketDataEvent reSendRequestMarketData = new ReSendRequestMarketDataEvent(sendMarketDataRequestMessage);
                    // sendMarketDataRequestMessage touches this window's handle, so it is queued
                    // onto the UI dispatcher at Send priority instead of running on this pool
                    // thread.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Send, reSendRequestMarketData);
                }
                else
                {
                    // Once every listed stock has a buy price, WindowProc starts forwarding price
                    // and fill messages. The loop keeps polling afterwards and re-sends if a buy
                    // price goes empty again.
                    beginGetCastHangQingData = true;
                }
            }
        }

        private void stopAutoGetCastData()
        {
            data = new Win32API.COPYDATASTRUCT();
            // Command 22 is sent with no payload: cbData is 0 and lpData is null. As with the
            // other sends, it is delivered only if the SSFEXCEL_SORIMACHI window is found.
            data.dwData = (IntPtr)22;
            data.cbData = 0;
            data.lpData = null;

            IntPtr wndHandle = Win32API.FindWindow(null, "SSFEXCEL_SORIMACHI");
            IntPtr h_oldWindow = (new WindowInteropHelper(this)).Handle;
            if (wndHandle.ToInt32() > 0)
            {
                Win32API.SendMessage(wndHandle, Win32API.WM_COPYDATA, h_oldWindow, ref data);
            }
        }

        /// <summary>
        /// Setting stopFlag here ends the resend loop, but only after its current four-second
        /// sleep; until then it may still queue a send.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            stopFlag = true;
        }

        /// <summary>
        /// Disables the button first so a second click cannot repeat the shutdown. exitFlag makes
        /// getData return at its next check.
        /// </summary>
        private void button_exit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                button_exit.IsEnabled = false;
                exitFlag = true;
                this.Close();
                // exitNoNoticeFlag is set before mainWin.Close, so it is already in place while
                // the main window runs its closing logic.
                mainWin.exitNoNoticeFlag = true;
                mainWin.Close();
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }
        
    }
}
