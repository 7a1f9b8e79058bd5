/*
 * Handles the client's self-update and its post-login startup on the main window, and keeps the
 * order, position and title displays in step with server data. The update path reads the FTP
 * settings from frontConfig and downloads and unpacks the updater. It records the new version in
 * data\tmpversion.ini and in serversetConfig, then starts update2.exe and closes the window.
 * do_loadData runs once after login: it closes the login window, loads data, optionally connects
 * the inner market, applies resources, starts the periodic WinForms timers and background tasks,
 * and maximises the window. Account responses are applied to orders and positions and removed from
 * orderAccountInfoList once used. Other helpers build strategy leg orders and aggressive limit
 * prices for inner-market orders.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using System.Windows.Controls;
using System.Windows;
using System.Threading.Tasks;
using CommonClassLib;
using CybeRa;
using System.Windows.Interop;
using System.Collections.Generic;
using CybeRa.common;
using CybeRa.bean;
using Microsoft.Win32;
using Wpf.Controls;
using AuthCommon;
using System.Threading;
using System.Collections.Concurrent;
using System.Windows.Media;
using WpfPicture;
using System.Drawing.Imaging;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The update runs only when no other client instance is running; otherwise the user gets a
        /// message box. After a successful download the new version and the IsUpdate flag are
        /// persisted before update2.exe starts. On failure, whichever login window is active
        /// (chosen by InnerLoginFlag) is told. Every path that does not throw ends by closing this
        /// window, including the "other client running" path. An exception is only logged and
        /// leaves the window open.
        /// </summary>
        public void doUpdataVersionOnLoading() {
            try
            {
                if (isMultRunCheck())
                {
                    System.Windows.Forms.MessageBox.Show("还有正在运行的客户端没有关闭！请关闭后再更新！");
                }
                else
                {
                    if (downloadUpdateProgram())
                    {
                        // All update paths are built from the process working directory, not from
                        // the executable's folder.
                        string path = Directory.GetCurrentDirectory();

                        this.IniWriteValue("Version", "No", lastVersion, path + "\\data\\tmpversion.ini");
                        // The dictionary is changed first and written to serverSetFile on the next
                        // line, so the save must follow the update or the flag would not reach
                        // disk.
                        Utils.updateDictionaryValue("Version","IsUpdate","1",serversetConfig,true);
                        Utils.saveFileContent_UTF8(serverSetFile,Utils.changeDictionaryToListString(serversetConfig));
                        // The updater is launched before Close, so it is already running when this
                        // window shuts down.
                        Process.Start(path + "\\update2.exe");
                }
                else
                    {
                        if (InnerLoginFlag)
                        {
                            loginInner.updateNoticeFail();
                        }
                        else
                        {
                            login.updateNoticeFail();
                        }
                    }
                }
                // Both flags are set before Close, so any closing logic that reads them sees the
                // final values.
                exitNoNoticeFlag = true;
                hasLogin = true;
                this.Close();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            
        }

        /// <summary>
        /// Returns true once update2.exe.zip has been downloaded and unpacked, even if the second
        /// stage, which replaces the zip library, fails. Failure is a missing zip file or a
        /// non-empty err from the first download. An exception is logged and also gives false.
        /// </summary>
        private bool downloadUpdateProgram() {
            try
            {
                string selfDir = Directory.GetCurrentDirectory();

                // This path only goes into the log line below.
                string file = selfDir + "\\config\\frontserver.ini";

                // The FTP host, user and password come from the FTPServer section of the already
                // loaded frontConfig.
                string downServer = Utils.getIniValue("FTPServer", "IP", frontConfig);

                string user = Utils.getIniValue("FTPServer", "User", frontConfig);

                string pwd = Utils.getIniValue("FTPServer", "PassWrd", frontConfig);

                FTPClass fc = new FTPClass(downServer,user,pwd);

                string fileLocal = "UpdateClientZip/update2.exe.zip";

                // The password is written as asterisks, so the log never holds the configured
                // value.
                exceptionMsgLog.log(LogLevel.IMPORTANT, "FTP IP=" +Utils.getIniValue("FTPServer", "IP", frontConfig) + ";User=" + Utils.getIniValue("FTPServer", "User", frontConfig) + ";PassWrd=******" + ";file="+file+";selfDir="+selfDir);

                string err = "";

                fc.Download(selfDir + "\\", fileLocal, out err);

                // Both checks must pass, so a download that reports an error is treated as failed
                // even if a zip file is present.
                if (File.Exists(selfDir + "\\update2.exe.zip")&&err=="")
                {
                    exceptionMsgLog.log(LogLevel.IMPORTANT, "download update2.exe.zip success");
                    // File.Delete does not throw when the file is absent, so a first install
                    // without update2.exe still proceeds to unzip.
                    File.Delete(selfDir + "\\update2.exe");
                    UnZipFloClass zipClass = new UnZipFloClass();
                    zipClass.unZipFile(selfDir + "\\update2.exe.zip", selfDir);
                    File.Delete(selfDir + "\\update2.exe.zip");
                    // The backup name must be free, because File.Move below throws if its
                    // destination already exists.
                    if (File.Exists(selfDir + "\\ICSharpCode.SharpZipLib2.dll"))
                    {
                        File.Delete(selfDir + "\\ICSharpCode.SharpZipLib2.dll");
                    }
                    fc.Download(selfDir + "\\", "UpdateClientZip/ICSharpCode.SharpZipLib.dll.zip", out err);
                    if (File.Exists(selfDir + "\\ICSharpCode.SharpZipLib.dll.zip") && err == "")
                    {
                        // The current library is renamed out of the way first, so the freshly
                        // unzipped copy can take the original file name.
                        File.Move(selfDir + "/ICSharpCode.SharpZipLib.dll", selfDir + "/ICSharpCode.SharpZipLib2.dll");
                        zipClass.unZipFile(selfDir + "\\ICSharpCode.SharpZipLib.dll.zip", selfDir);
                        File.Delete(selfDir + "\\ICSharpCode.SharpZipLib.dll.zip");
                    }
                    // Reached whether or not the library stage succeeded; its error only stays in
                    // err.
                    return true;
                }
                exceptionMsgLog.log(LogLevel.IMPORTANT, "download error=" + err);
                return false;

            }
            catch (System.Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Drains loadingTradeList on a background task, passing each queued item to do_ReceiveData
        /// in queue order. The loop re-checks Count on every pass, so items added while it runs are
        /// handled too. If TryDequeue returns false because the queue emptied, the loop just checks
        /// Count again and ends. Nothing starts when the queue is empty at call time.
        /// </summary>
        private void do_receiveeDataOnloading()
        {
            try
            {


                if (loadingTradeList.Count > 0)
                {
                    Task task = new Task(() =>
                    {
                        while (loadingTradeList.Count > 0)
                        {
                            NetInfo dataInfo = new NetInfo();
                            if (loadingTradeList.TryDequeue(out dataInfo))
                            {
                                do_ReceiveData(dataInfo);
                            }
                        }
                    });
                    task.Start();

                }
            }
            catch (System.Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }


        }

        /// <summary>
        /// Post-login startup. The order matters: login windows are closed and flags set, then data
        /// is loaded, then inner market and trade processing start, then the UI is styled and the
        /// timers and tasks begin. Any exception is logged and stops the remaining steps, so later
        /// timers and tasks would not start.
        /// </summary>
        public void do_loadData()
        {

            try
            {
                //登陆后处理
                if (InnerLoginFlag)
                {
                    // Both references are cleared so the connection object does not keep using the
                    // closed inner login window.
                    if (loginInner != null)
                    {
                        loginInner.Close();
                        loginInner = null;
                        frontServerConnectionObj_CITT.loginInner = null;
                    }
                }
                else
                {
                    if (login != null)
                    {
                        hasLogin = true;
                        login.Close();
                        login = null;
                    }
                    // Set again outside the check so hasLogin is true even when no login window
                    // exists; user rights are applied only on the non-inner path.
                    hasLogin = true;
                    setUserRight();
                }

                // loadData runs only when no loading window is held, and the field is cleared
                // again afterwards.
                if (loadDataWin == null)
                {
                    loadData();
                    loadDataWin = null;
                }

                //如果使用上游的内盘行情,默认进来时,先连上内盘行情
                if (useUpperTraderInnerMarketServerFlag && InnerTradeFlag)
                {
                    // needChangeCodeFlag is cleared before the inner market connection is made.
                    needChangeCodeFlag = false;
                    string marketIP = "";
                    string brokerID = "";
                    string settingName = "shipan_server";
                    if (!IsMoNiFlag)
                    {
                        settingName = "shipan_server";
                    }
                    else
                    {
                        settingName = "moni_server";
                    }

                    // Only section index 1 is read: for example, with IsMoNiFlag true the section
                    // is "moni_server1". When its IP key is empty, marketIP and brokerID stay
                    // empty strings and are still passed to the connect call.
                    int loopIndex = 1;
                    if (!Utils.isNull(Utils.getIniValue(settingName + loopIndex, "IP", frontConfig_inner)))
                    {
                        marketIP = Utils.getIniValue(settingName + loopIndex, "MarketIP", frontConfig_inner);
                        brokerID = Utils.getIniValue(settingName + loopIndex, "BrokerID", frontConfig_inner);
                    }
                    do_connectMarketServerInner(marketIP, brokerID, "00000001", "888888");
                }

                if ((InnerLoginFlag))
                {
                    if (frontServerConnectionObj_CITT != null)
                    {
                        // Trade-data handling for the CITT connection runs on its own task rather
                        // than on the thread running this method.
                        Task taskDeal = new Task(() =>
                        {
                            frontServerConnectionObj_CITT.beginDealTradeData();
                        });
                        taskDeal.Start();
                    }

                    do_endLoadData();
                }

                // The background brush is stored in Constants before setFontColor, which receives
                // it as an argument.
                common.Constants.window_Background = this.Resources["pageBackGround"] as ImageBrush;

                Utils.setFontColor((this.Content as Grid), Constants.window_Foreground, common.Constants.window_Background);
                // Sizes each popup grid to ten rows plus 15 units: a RowHeight of 20 gives 215.
                datagrid_Popup2.Height = datagrid_Popup2.RowHeight * 10 + 15;
                datagrid_Popup.Height = datagrid_Popup.RowHeight * 10 + 15;

                // The selection handlers are called directly with null sender and args to apply
                // each tab's initial state, so they must accept nulls.
                tabControl_ChaXun_SelectionChanged(null, null);
                tabControl_ChengJiao_SelectionChanged(null, null);
                tabControl_ChiCang_SelectionChanged(null, null);
                tabControl_HangQing_SelectionChanged(null, null);
                tabControl_Zijin_SelectionChanged(null, null);
                menu_connect.Background = this.Resources["menuBackGround"] as ImageBrush;
                menu_help.Background = this.Resources["menuBackGround"] as ImageBrush;
                menu_other.Background = this.Resources["menuBackGround"] as ImageBrush;
                menu_search.Background = this.Resources["menuBackGround"] as ImageBrush;
                menu_systemset.Background = this.Resources["menuBackGround"] as ImageBrush;
                MenuItem_Inner_Trade.Background = this.Resources["menuBackGround"] as ImageBrush;
                MenuItem_Outer_Trade.Background = this.Resources["menuBackGround"] as ImageBrush;
                MenuItem_Monney_InOut.Background = this.Resources["menuBackGround"] as ImageBrush;
                updateTitle();
                updateWinTitle();
                // 1秒打开定时刷新服务器状态
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 1000;
                timer.Enabled = true;
                timer.Tick += new EventHandler(timer1_Tick);
                timer.Start();
                // 10秒更改内容
                System.Windows.Forms.Timer timer1 = new System.Windows.Forms.Timer();
                timer1.Interval = 10000;
                timer1.Enabled = true;
                timer1.Tick += new EventHandler(timeTick_freshData);
                timer1.Start();

                ////刷新浮动盈亏
                FrushStatusEvent frushfuying = FrushFuYingData;/////浮动盈亏
                // FrushFuYingData is started asynchronously through the delegate's BeginInvoke,
                // and this method does not wait for it.
                frushfuying.BeginInvoke(null, null);
                

                //取消状态变化定时器
                System.Windows.Forms.Timer freshPageTimer = new System.Windows.Forms.Timer();
                freshPageTimer.Interval = 500;
                freshPageTimer.Enabled = true;
                freshPageTimer.Tick += new EventHandler(resetCancelStatus);
                freshPageTimer.Start();


                // The market refresh task is started before startReceiveMarketDataFlag is set and
                // market data is requested.
                Task task = new Task(() => TaskFreshMarket_Start());
                task.Start();
                startReceiveMarketDataFlag = true;
                TaskRequestMarket();

                //启动滚动消息输出任务
                Task task1 = new Task(() => showSystemMsg());
                task1.Start();

                //打开滚动消息插入定时器
                System.Windows.Forms.Timer timerPublicMsg = new System.Windows.Forms.Timer();
                // publicMsgStep is in seconds: 30 gives 30000 ms. A WinForms Timer rejects an
                // interval below 1, so a step of zero or less throws and the rest of startup is
                // skipped.
                timerPublicMsg.Interval = publicMsgStep * 1000;
                timerPublicMsg.Enabled = true;
                timerPublicMsg.Tick += new EventHandler(showPublicMsg);
                timerPublicMsg.Start();


                System.Windows.Forms.Timer freshGuaDanTimer = new System.Windows.Forms.Timer();//刷新止损止盈止损委托数据定时器
                freshGuaDanTimer.Interval = 500;
                freshGuaDanTimer.Enabled = true;
                freshGuaDanTimer.Tick += new EventHandler(freshGuadanData);
                freshGuaDanTimer.Start();

                System.Windows.Forms.Timer updateWeituoInfoInnerTimer = new System.Windows.Forms.Timer();
                updateWeituoInfoInnerTimer.Interval = 500;
                updateWeituoInfoInnerTimer.Enabled = true;
                updateWeituoInfoInnerTimer.Tick += new EventHandler(updateWeituoInfoInner);
                updateWeituoInfoInnerTimer.Start();

                // When not every message fits in the visible rows, column 3 is set to a fixed
                // width of 164.
                if (datagrid_SystemMsg != null)
                {
                    setMsgStyle();
                    datagrid_SystemMsg.DataSource = msgList;
                    if (this.datagrid_SystemMsg != null && this.datagrid_SystemMsg.DisplayedRowCount(false) < this.msgList.Count)
                    {
                        this.datagrid_SystemMsg.Columns[3].Width = 164;
                    }
                }

                // Old data and log folders are pruned on a background task, so startup does not
                // wait for the deletion.
                Task task2 = new Task(() => DeleteLogFiles());
                task2.Start();

                if (InnerLoginFlag && frontServerConnectionObj_CITT != null)
                {
                    // The task only queues the call on the dispatcher, so the settlement window
                    // opens on the UI thread after that thread is free.
                    Task taskSettle = new Task(()=>{
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            frontServerConnectionObj_CITT.showSettleMsgWin();
                        }));

                    });
                    taskSettle.Start();
                }

                // The flag is set before WindowState changes, so it is already true when the
                // maximise is processed.
                this.isWindowStateChanged = true;
                WindowState = WindowState.Maximized;
                statusBarTextRight2.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                updateZiJinInfoMargin();
                showNormalOrderButton();
                comboBox_Price_Type_SelectionChanged(null,null);
                comboBox_Price_Type2_SelectionChanged(null,null);
                Task task3 = new Task(() => Task_loadOptionContractData());
                task3.Start();
                this.Topmost = false;
                this.Focus();
            }
            catch (Exception ex) {
                 exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            
        }

        /// <summary>
        /// In the non-split layout the whole title goes to label_title and the user, server and
        /// status labels are hidden. In the isZuoYouModel layout, the user label is filled and the
        /// outer-server status phrases found in Title go to label_server. The user text and the
        /// collected status strings are then removed from the title shown in label_title.
        /// Exceptions are logged.
        /// </summary>
        public void updateWinTitle()
        {
            try
            {
                if (!isZuoYouModel)
                {
                    label_title.Content = this.Title;
                    // Leaves 160 units for the other header items: an ActualWidth of 1200 gives
                    // 1040.
                    label_title.Width = ActualWidth - 60 - 100;
                    label_user.Visibility = System.Windows.Visibility.Collapsed;
                    label_server.Visibility = System.Windows.Visibility.Collapsed;
                    statusBarTextLeft2.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    string title = this.Title;
                    label_user.Visibility = System.Windows.Visibility.Visible;
                    label_user.Content = "当前登录ID：" + currentUser + " 客户：" + currentUserName;

                    string serverStatus = "";
                    string serverStatus_inner = "";
                    label_server.Visibility = System.Windows.Visibility.Visible;
                    // Phrases are appended in this fixed order, each with a trailing space,
                    // whatever their order in the title.
                    if (title.IndexOf("交易服务器已断开") >= 0) {
                        serverStatus = serverStatus + "交易服务器已断开" + " ";
                    }
                    if (title.IndexOf("交易服务器正常") >= 0)
                    {
                        serverStatus = serverStatus + "交易服务器正常" + " ";
                    }
                    if (title.IndexOf("行情服务器已断开") >= 0)
                    {
                        serverStatus = serverStatus + "行情服务器已断开" + " ";
                    }
                    if (title.IndexOf("行情服务器正常") >= 0)
                    {
                        serverStatus = serverStatus + "行情服务器正常" + " ";
                    }
                    // The inner statuses are gathered only so they can be stripped from the title;
                    // they are not shown in label_server.
                    if (title.IndexOf("内盘服务器断开") >= 0)
                    {
                        serverStatus_inner = serverStatus_inner + "内盘服务器断开" + " ";
                    }
                    if (title.IndexOf("内盘服务器正常") >= 0)
                    {
                        serverStatus_inner = serverStatus_inner + "内盘服务器正常" + " ";
                    }
                    if (title.IndexOf("内盘行情断开") >= 0)
                    {
                        serverStatus_inner = serverStatus_inner + "内盘行情断开" + " ";
                    }
                    if (title.IndexOf("内盘行情正常") >= 0)
                    {
                        serverStatus_inner = serverStatus_inner + "内盘行情正常" + " ";
                    }
                    
                    label_server.Content = serverStatus;
                    // label_user was just filled with a non-empty string, so this check always
                    // passes in this branch.
                    if (label_user.Content.ToString()!="")
                    {
                        title = title.Replace(label_user.Content.ToString(), "");
                    }
                    if (serverStatus != "")
                    {
                        // Replace removes the combined string only if the title holds it exactly,
                        // with the same order and spacing; otherwise the separate phrases stay in
                        // the title.
                        title = title.Replace(serverStatus, "");
                    }
                    if (serverStatus_inner !="")
                    {
                        title = title.Replace(serverStatus_inner, "");
                    }
                    label_title.Content = title;
                    statusBarTextLeft2.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (System.Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Deletes dated subfolders older than ten days under data and Log in the current
        /// directory, along with their contents. The cutoff is a yyyyMMdd string, and names are
        /// compared as strings, which orders eight-digit dates correctly. A folder named for the
        /// cutoff day itself is kept because the test is strictly less than. The first failure
        /// stops all later deletions.
        /// </summary>
        public void DeleteLogFiles()
        {
            try
            {
                string FilePath = CommonFunction.CommonFunction.getCurrentDir() + "\\data\\";
                if (Directory.Exists(FilePath))
                {
                    DirectoryInfo theFolder = new DirectoryInfo(FilePath);

                    //遍历文件夹
                    DirectoryInfo[] dirInfo = theFolder.GetDirectories();

                    DateTime KeepDate = DateTime.Now;
                    KeepDate = KeepDate.AddDays(-10);
                    string beDelete = KeepDate.ToString("yyyyMMdd");
                    foreach (DirectoryInfo NextFolder in dirInfo)
                    {
                        // In data, only eight-character names starting with "20" are candidates,
                        // and the CommodityInfo and .svn folders are always kept.
                        if (NextFolder.Name != "CommodityInfo" && NextFolder.Name != ".svn" && NextFolder.Name.Length == 8 && NextFolder.Name.StartsWith("20") && NextFolder.Name.CompareTo(beDelete) < 0)
                        {
                            NextFolder.Delete(true);
                        }
                    }
                }

                FilePath = CommonFunction.CommonFunction.getCurrentDir() + "\\Log\\";
                if (Directory.Exists(FilePath))
                {
                    DirectoryInfo theFolder = new DirectoryInfo(FilePath);

                    //遍历文件夹
                    DirectoryInfo[] dirInfo = theFolder.GetDirectories();

                    DateTime KeepDate = DateTime.Now;
                    KeepDate = KeepDate.AddDays(-10);
                    string beDelete = KeepDate.ToString("yyyyMMdd");
                    foreach (DirectoryInfo NextFolder in dirInfo)
                    {
                        // In Log there is no name filter, so any subfolder whose name sorts before
                        // the cutoff is deleted, whatever its form.
                        if (NextFolder.Name.CompareTo(beDelete) < 0)
                        {
                            NextFolder.Delete(true);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Applies an account response to its order, if it has one, and always to the position
        /// totals, then refreshes the position views. It returns true and removes the response from
        /// orderAccountInfoList when the response has no order number or when its order was found.
        /// When an order number is given but no matching order exists, positions are still updated,
        /// but the response stays in the list and false is returned. An exception also gives false.
        /// </summary>
        private bool updateWeiTuoChiCangByAccountInfo(AccountInfo responseInfo)
        {
            bool isUsed = false;
            try
            {
               
                bool responseFind = false;

                if (!Utils.isNull(responseInfo.orderNo))
                {
                    WeiTuoInfo wtInfo = getWeituoInfoByOrderNo(responseInfo.orderNo);
                    if (wtInfo != null)
                    {
                        HeYueInfo heyue = getHeyueInfoByCode(wtInfo.code);
                        int dotLen = getMoneyDotLength(heyue);
                        updateWeituoInfoByAccountInfo(responseInfo, heyue, wtInfo, dotLen);

                        // Orders whose local number starts with the YINGSUN prefix also update
                        // their stop-profit/stop-loss settings.
                        if (wtInfo.localNo.StartsWith(Constants.YINGSUN_ORDER_LOCALNO_START))
                        {
                            updateYingsunSetInfoByWeituoInf(wtInfo);
                        }
                        responseFind = true;
                    }
                }
                else
                {
                    responseFind = true;
                }

                
               
                 HeYueInfo heyue2 = getHeyueInfoByCode(responseInfo.contractNo);
                int dotLen2 = getMoneyDotLength(heyue2);

                // Responses from the "LME" exchange use a separate position-total routine; all
                // others use the general one.
                if (responseInfo.exchangeNo != "LME")
                {
                    updateChicangTotalByAccountInfo(responseInfo, heyue2, dotLen2);
                }
                else
                {
                    updateChicangTotalByAccountInfo_LME(responseInfo, heyue2, dotLen2);
                }
                
                

                // Dispatcher.Invoke blocks until both refreshes finish on the UI thread, so the
                // list removal below happens after the display is updated.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    frush_ChiCang_Total_Hint();
                    frush_ChiCangData();
                }));

                if (responseFind)
                {
                    // Contains is checked outside the lock and Remove runs inside it.
                    if (orderAccountInfoList!=null&&orderAccountInfoList.Contains(responseInfo))
                    {
                        lock (orderAccountInfoList)
                        {
                            orderAccountInfoList.Remove(responseInfo);
                        }
                    }
                    isUsed = true;
                }
            }
            catch (System.Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "更新委托持仓数据失败：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            return isUsed;
        }

        /// <summary>
        /// Builds one leg order of a strategy order, in the requested status and stamped with the
        /// current date and time. The leg's strategyId joins the parent's localNo and strategyId. A
        /// buy parent keeps each leg's own direction and a sale parent reverses it: a sale parent
        /// with a buy leg gives a sale. A limit parent uses the leg's orderMethod; any other parent
        /// type makes the leg a market order. Exceptions are logged and give null, including a null
        /// strategyStockDetailInfo, because the colour fields read its mainWin.
        /// </summary>
        public WeiTuoInfo initStrategyDetailOrderWeituoInfo(WeiTuoInfo strategyWeituoInfo, StockInfo strategyStockInfo,StockInfo strategyStockDetailInfo,StrategyDetailDef detailInfo)
        {
            try
            {
                WeiTuoInfo weituo = new WeiTuoInfo();

                if (strategyStockDetailInfo != null)
                {
                    weituo.name = strategyStockDetailInfo.name;
                    weituo.currencyNo = strategyStockDetailInfo.currencyNo;
                    weituo.currencyName = strategyStockDetailInfo.currencyName;
                    weituo.tradeAddress = strategyStockDetailInfo.jiaoyisuo_name;
                    weituo.jiaoyisuo_code = strategyStockDetailInfo.jiaoyisuo;
                    weituo.code = strategyStockDetailInfo.code;
                }

                weituo.strategyId = strategyWeituoInfo.localNo + strategyWeituoInfo.strategyId;
                weituo.status = Constants.TRADE_STATUS_YIQINGQIU;
                weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                if (strategyWeituoInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    weituo.buySale = detailInfo.SaleBuy;
                }
                else
                {
                    if (detailInfo.SaleBuy == Constants.TRADE_BUYSALE_BUY)
                    {
                        weituo.buySale = Constants.TRADE_BUYSALE_SALE;
                    }
                    else
                    {
                        weituo.buySale = Constants.TRADE_BUYSALE_BUY;
                    }
                }
                weituo.cellFontColor2 = Utils.getBuySaleFontColor(weituo.buySale);

                if (strategyWeituoInfo.orderType == Constants.TRADE_ORDERTYPE_LIMIT)
                {
                    weituo.orderType = detailInfo.orderMethod;
                }
                else
                {
                    weituo.orderType = Constants.TRADE_ORDERTYPE_MARKET;
                }
                weituo.priceType = Utils.getOrderTypeByName(weituo.orderType);


                // Fill type "1" and a today-only validity are fixed for every leg; okNumber starts
                // at "0".
                weituo.fillType = "1";
                weituo.validDate = Constants.VALIDATE_TODAY;
                weituo.headerFontColor = strategyStockDetailInfo.mainWin.other_brush_font_header;
                weituo.headerBackColor = strategyStockDetailInfo.mainWin.other_brush_back_header;
                weituo.dataFontColor = strategyStockDetailInfo.mainWin.other_brush_font_data;
                weituo.dataBackColor = strategyStockDetailInfo.mainWin.other_brush_back_data;
                weituo.okNumber = "0";
                weituo.cellFontColor4 = Utils.getOkNumberColor(weituo.okNumber);
                weituo.date = Utils.getCurrentDate();
                weituo.time = Utils.getCurrentTime();

                return weituo;
            }
            catch (System.Exception ex)
            {
                logException(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns true at the first leg whose contract is known and whose exchange code counts as
        /// inner. Legs with unknown codes are skipped. A null strategy, no match, or any exception
        /// gives false.
        /// </summary>
        public bool hasInnerContract(StrategyCombination strategyInfo)
        {
            try
            {
                if (strategyInfo == null)
                {
                    return false;
                }
                foreach (StrategyDetailDef detailInfo in strategyInfo.selfList)
                {
                    HeYueInfo heyue = getHeyueInfoByCode(detailInfo.code);
                    if (heyue != null && Utils.isInnerContractNew(heyue.jiaoyisuo_code))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Turns the order into a limit order priced to cross the market. A buy is priced at the
        /// sale price plus five minimum ticks, and a sale at the buy price minus five ticks: a sale
        /// price of 100 with a 0.5 tick gives 102.5. For inner contracts, the limit-up or
        /// limit-down price replaces this when the stock has one. The price is formatted to the
        /// stock's money decimal length.
        /// </summary>
        public void updateInnerMarketOrderData(ref WeiTuoInfo weituo, StockInfo stock)
        {
            try
            {
                // The order type is set before the price is worked out, so if a later step throws,
                // the order is a limit order that keeps its previous tradePrice.
                weituo.orderType = Constants.TRADE_ORDERTYPE_LIMIT;
                weituo.priceType = Utils.getOrderTypeByName(weituo.orderType);
                string tmpTradePrice = "0";
                int tmpMinPriceChanged = 5;
                if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    tmpTradePrice = ((Utils.PaseDecimal(Utils.getMarketHideData(stock.salePrice)) + Utils.PaseDecimal(Utils.getMinPriceChange(stock)) * tmpMinPriceChanged)).ToString();
                }
                else
                {
                    tmpTradePrice = ((Utils.PaseDecimal(Utils.getMarketHideData(stock.buyPrice)) - Utils.PaseDecimal(Utils.getMinPriceChange(stock)) * tmpMinPriceChanged)).ToString();
                }

                if (Utils.isInnerContractNew(weituo.jiaoyisuo_code))
                {
                    if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        if (!Utils.isNull(stock.maxAddPrice))
                        {
                            tmpTradePrice = Utils.getMarketHideData(stock.maxAddPrice);
                        }
                    }
                    else
                    {
                        if (!Utils.isNull(stock.minReducePrice))
                        {
                            tmpTradePrice = Utils.getMarketHideData(stock.minReducePrice);
                        }
                    }
                }

                weituo.tradePrice = Utils.getFormatMoney_DotLenOld(tmpTradePrice, getMoneyDotLength(stock));
            }
            catch (System.Exception ex)
            {
                logException(ex);
            }
        }
    }
}
