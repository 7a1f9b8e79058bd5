/*
 * Sets up the main window at startup and fills its market quote tabs. OnSourceInitialized reads
 * the INI configuration files and picks a numbered error-log file when another copy of the process
 * is running. It then hooks the window procedure, applies colours and feature flags from the
 * config, shows a modal login dialog and, after a successful login, maximizes the window and binds
 * per-user settings. Each loadMarketDataDisplay_* method finds a quote tab by name through
 * findMarketTabItemByHeader, which may create it, and hands the tab's index to
 * initMarketDataDisplay. initMarketDataDisplay reuses or creates that exchange's DataGridInfo
 * entry in hangqingInfoList and refills it. updateTitle rewrites status phrases in the window
 * title once connections report OK.
 */
using ClassLibrarySocket;
using CommonClassLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        
        /// <summary>
        /// Opens LoadData as a modal dialog that stays on top and holds a reference back to this
        /// window. ShowDialog blocks the caller until the dialog closes. Any exception is logged
        /// under the "loaddata" tag and is not rethrown.
        /// </summary>
        public void loadData()
        {
            try
            {
                loadDataWin = new LoadData();
                loadDataWin.mainWin = this;
                loadDataWin.Topmost = true;
                loadDataWin.Focus();
                loadDataWin.ShowDialog();
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "loaddata");
            }
        }

        /// <summary>
        /// 检查exe是否已经启动，避免多开
        /// </summary>
        /// <returns></returns>
        public Boolean isMultRunCheck()
        {
            try
            {
                String exeName = CybeRa.common.Utils.getIniValue("VersionType", "MainExeName", frontConfig);

                // The INI value read above is replaced here by the running process's own name. The
                // count below is therefore of processes sharing this process's name, and the
                // "CybeRa" fallback applies only when that name is empty.
                exeName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                if(CybeRa.common.Utils.isNull(exeName))
                {
                    exeName = "CybeRa";
                }
           
                int pcount = 0;

                // Every process on the machine is scanned by name. The current process is counted
                // too, so a count of 1 means this is the only instance.
                System.Diagnostics.Process[] proAry = System.Diagnostics.Process.GetProcesses();

                foreach (System.Diagnostics.Process pro in proAry)
                {
                    if (pro.ProcessName == exeName)
                    {
                        pcount++;
                    }
                }
                // A count of 2 or more means another copy is running. Any exception falls through
                // to false, which treats the process as a single instance.
                if (pcount > 1)
                {
                    return true;
                }
                return false;


            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return false;
        }
      
        /// <summary>
        /// Runs once the window's native handle exists and holds the whole startup sequence in one
        /// try block. An exception at any step is logged, and every later step, including the login
        /// dialog, is skipped.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            try{
                 // These three configs load first because isMultRunCheck and the KLineFlag check
                 // below read frontConfig. needDecrypt is passed to every INI read in this method.
                 loglevelConfig = CybeRa.common.Utils.getIniFileContent(loglevelFile,needDecrypt);
                 serversetConfig = CybeRa.common.Utils.getIniFileContent(serverSetFile,needDecrypt);
                 frontConfig = CybeRa.common.Utils.getIniFileContent(frontServerSetFile,needDecrypt);
            
                Boolean isMulti = isMultRunCheck();
                String errorMsgLogfileName = "";
                // Single-instance default: data\yyyyMMdd\errorMsgLog_yyyyMMdd_1.txt under the
                // current directory. errorMsgLogfileName stays empty in that case.
                String tempPath = CommonClassLib.CommonFunction.getCurrentDir() + "\\data\\" + CybeRa.common.Utils.getCurrentDate("yyyyMMdd") + "\\" + "errorMsgLog_" + CybeRa.common.Utils.getCurrentDate("yyyyMMdd") + "_1.txt";
                String tempFileName = "";
                
                
                if (isMulti)
                {
                    Int32 i = 1;
                    // With another instance running, the loop finds the first free numeric suffix
                    // for today. For example, if _1 and _2 exist, it stops at i = 3, and "_3" is
                    // passed to initLogFile, so each instance writes its own file.
                    tempPath = CommonClassLib.CommonFunction.getCurrentDir() + "\\data\\" + CybeRa.common.Utils.getCurrentDate("yyyyMMdd") + "\\" + "errorMsgLog_" + CybeRa.common.Utils.getCurrentDate("yyyyMMdd");
                    tempFileName = tempPath + "_" + i + ".txt";
                    while (System.IO.File.Exists(tempFileName))
                    {
                        i++;
                        tempFileName = tempPath + "_" + i + ".txt";
                    }

                    errorMsgLogfileName = "_" + i;
                    
                }

                String s1 = CybeRa.common.Utils.getIniValue("TradeFlag", "KLineFlag", frontConfig);
                // TradeFlag/KLineFlag = "1" turns the flag on, but a second instance always forces
                // it off. As a result, initMarketAnalyze further down runs only in the first
                // instance.
                if (s1 == "1")
                {
                    KLineFlag = true;
                }

                if (isMulti)
                {
                    KLineFlag = false;
                }

                // The log file is set up here, before errorMsgLog is first written below.
                this.initLogFile(errorMsgLogfileName);

                  // The base call comes first so the native handle exists. win_SourceInitialized
                  // then attaches WindowProc to it.
                  base.OnSourceInitialized(e);
                
                win_SourceInitialized(this, e);

                
                // The Excel message window is created only once and is owned by this window. It is
                // parked off-screen at Left = -500 and shown before being hidden, so it is loaded
                // but never visible to the user.
                if (this.excelWin == null)
                {
                    excelWin = new ExcelMsgWin();
                    excelWin.Owner = this;
                    excelWin.Left = -500;
                    excelWin.Show();
                    excelWin.Visibility = Visibility.Hidden;
                }

                errorMsgLog.log(LogLevel.INFO, "开始innerMarketWin。。。");

                // Exchange class setup runs on a background task that is not awaited. The steps
                // below do not wait for it to finish.
                Task t = new Task(() => CommonClassLib.CommonFunction.initClassExchange());
                t.Start();
         

                // The two buy price controls and the two sale price controls all bind to the same
                // ButtonsMarketInfo object.
                buyPrice1.DataContext = ButtonsMarketInfo;
                buyPrice2.DataContext = ButtonsMarketInfo;
                salePrice1.DataContext = ButtonsMarketInfo;
                salePrice2.DataContext = ButtonsMarketInfo;

        
                this.initData();
          
            
                // The remaining configs load after initData. UserParamSet.ini holds settings keyed
                // by upper-cased user name, which are read after login.
                frontConfig_inner = CybeRa.common.Utils.getIniFileContent(frontServerSetInnerFile, needDecrypt);
                marketConfig = CybeRa.common.Utils.getIniFileContent(marketServerSetFile, needDecrypt);
                msgConfig = CybeRa.common.Utils.getIniFileContent(msgServerSetFile, needDecrypt);
                marketHistoryConfig = CybeRa.common.Utils.getIniFileContent(marketHistoryServerSetFile, needDecrypt);
                selfServersetConfig = CybeRa.common.Utils.getIniFileContent(selfServerSetFile, needDecrypt);
                companyConfig = CybeRa.common.Utils.getIniFileContent(CompanySetFile, needDecrypt);
                UserSelfParamSetConfig = CybeRa.common.Utils.getIniFileContent(selfSetting + "\\UserParamSet.ini", needDecrypt);
                showFiveConfig = CybeRa.common.Utils.getIniFileContent(ShowFiveFile, needDecrypt);
                defaultHeightConfig = CybeRa.common.Utils.getIniFileContent(defaultHeightFileInstall, needDecrypt);
                selfDefaultHeightConfig = CybeRa.common.Utils.getIniFileContent(defaultHeightFile, needDecrypt);
                frontConfig_inner_selfDefine = CybeRa.common.Utils.getIniFileContent(selfDefineFrontServerSetInnerFile, needDecrypt);


                // The per-user config folder is created if it is absent, before ReloadXiaDan runs.
                // Its path is then logged at IMPORTANT level.
                if (!System.IO.Directory.Exists(selfSetting + "config"))
                {
                    System.IO.Directory.CreateDirectory(selfSetting + "config");
                }
                ReloadXiaDan();
                exceptionMsgLog.log(LogLevel.IMPORTANT, "个性化设置内容存放目录：" + selfSetting + "config");





                currentCompanyBankAccountNo = CybeRa.common.Utils.getIniValue("CompanyInfo", "BankAccountNo", companyConfig);
                currentCompanyBankName = CybeRa.common.Utils.getIniValue("CompanyInfo", "BankName", companyConfig);
                currentCompanyName = CybeRa.common.Utils.getIniValue("CompanyInfo", "Name", companyConfig);

                String s4 = CybeRa.common.Utils.getIniValue("ServerSet", "ShowLMETime", serversetConfig);

              

                // The flags below follow one rule: only the exact string "1" turns a flag on. Any
                // other value, including a missing key, leaves the field at whatever value it
                // already held.
                if (s4 == "1")
                {
                    showLMETimeFlag = true;
                }
                // Read as raw text and stored without checking.
                LastContractUpdateDay = CybeRa.common.Utils.getIniValue("ServerSet", "LastContractUpdateDay", serversetConfig);

                changeElementSize();
                AddTabItemFromFile();


                initDataGridList();
                setDataGridDisplay();
                
                // The foreground defaults to black. A non-empty TradeFlag/FontColor replaces it
                // when BrushConverter accepts it, such as "Red" or "#FF0000". A string the
                // converter rejects throws, which ends startup through the outer catch.
                CybeRa.common.Constants.window_Foreground = System.Windows.Media.Brushes.Black;
                String s2 = CybeRa.common.Utils.getIniValue("TradeFlag", "FontColor", frontConfig);
                System.Windows.Media.BrushConverter c = new System.Windows.Media.BrushConverter();
                if (!CybeRa.common.Utils.isNull(s2))
                {
                    Brush b1 = (Brush)c.ConvertFromString(s2);
                    if (b1 != null)
                    {
                        CybeRa.common.Constants.window_Foreground = b1;
                    }
                }

                // The selected-tab colour defaults to green and is overridden by
                // TradeFlag/SelectedTabFontColor under the same conversion rule as FontColor.
                CybeRa.common.Constants.tabControl_Foreground_Selected = System.Windows.Media.Brushes.Green;
                String s3 = CybeRa.common.Utils.getIniValue("TradeFlag", "SelectedTabFontColor", frontConfig);

              
                    if (!CybeRa.common.Utils.isNull(s3))
                    {
                        Brush b1 = (Brush)c.ConvertFromString(s3);
                        if (b1 != null)
                        {
                            CybeRa.common.Constants.tabControl_Foreground_Selected = b1;
                        }
                    }
                

                // Storing the brush under the pageForeGround resource key lets elements that
                // reference that key use the configured colour.
                Resources["pageForeGround"] = CybeRa.common.Constants.window_Foreground;


                // Normal tab text and dropdown item text take the window foreground. Dropdown
                // items show the selected colour when selected.
                CybeRa.common.Constants.tabControl_Foreground = CybeRa.common.Constants.window_Foreground;
                this.tabControl_HangQing.foreground = CybeRa.common.Constants.window_Foreground;

                this.tabControl_HangQing.DropdownMenuItemForeground = CybeRa.common.Constants.window_Foreground;
                this.tabControl_HangQing.DropdownMenuItemSelectForeground = CybeRa.common.Constants.tabControl_Foreground_Selected;


                // The menu renderer takes System.Drawing colours, so each WPF brush goes through
                // ToString and is parsed back. A solid brush prints as #AARRGGBB, for example
                // #FF000000 for black, which ColorConverter accepts.
                System.Drawing.ColorConverter cv = new System.Drawing.ColorConverter();
                menuItemRenderer = new CybeRa.common.MenuItemRenderer(System.Drawing.Color.DimGray);


                menuItemRenderer.MenuItemForeColor = (System.Drawing.Color)cv.ConvertFromString(CybeRa.common.Constants.window_Foreground.ToString());
                menuItemRenderer.menuItemSelectedColor = (System.Drawing.Color)cv.ConvertFromString(CybeRa.common.Constants.tabControl_Foreground_Selected.ToString());




                String s5 = CybeRa.common.Utils.getIniValue("VersionType", "VersionName", frontConfig);
                // nvl normalizes the version name read from frontConfig before it is stored.
                versionName = CybeRa.common.Utils.nvl(s5);

                String s6 = CybeRa.common.Utils.getIniValue("TradeFlag", "ShowNoResponseFlag", frontConfig);
                if (s6 == "1")
                {
                    ShowNoResponseFlag = true;
                }

                String s7 = CybeRa.common.Utils.getIniValue("TradeFlag", "CanMarketOrderHKEX", frontConfig);
                if (s7 == "1")
                {
                    CanMarketOrderHKEXFlag = true;
                }

                String s8 = CybeRa.common.Utils.getIniValue("TradeFlag", "CanUpdateVersionFlag", frontConfig);
                // This flag is inverted: only "0" turns updates off, and any other value leaves
                // CanUpdateVersionFlag as it was.
                if (s8 == "0")
                {
                    CanUpdateVersionFlag = false;
                }

                // Moving the buttons to the top happens right away, not only when the flag is set.
                String s9 = CybeRa.common.Utils.getIniValue("TradeFlag", "ShowButtonTopFlag", frontConfig);
                if (s9 == "1")
                {
                    ShowButtonTopFlag = true;
                    changeButtonToTop();
                }

                String s10 = CybeRa.common.Utils.getIniValue("VersionType", "Type", frontConfig);


                // A Type of "1" clears IsMoNiFlag and "2" sets it. Any other value leaves it
                // unchanged.
                if (s10 == "1")
                {
                    IsMoNiFlag = false;
                }
                else if (s10 == "2")
                {
                    IsMoNiFlag = true;
                }
                

                String s11 = CybeRa.common.Utils.getIniValue("TradeFlag", "UseUpperInnerContractFlag", frontConfig);
                // needChangeCodeFlag is always assigned and is the inverse of s11 == "1".
                // UseUpperInnerContractFlag is only ever turned on here.
                if (s11 == "1")
                {
                    UseUpperInnerContractFlag = true;
                    needChangeCodeFlag = false;
                }
                else
                {
                    needChangeCodeFlag = true;
                }


                String s14 = CybeRa.common.Utils.getIniValue("TradeFlag", "InnerLoginFlag", frontConfig);
                // InnerLoginFlag also decides which login dialog opens below. When it is set,
                // inner trading is enabled, showKaiPing(true) runs, and the connect, disconnect
                // and inner-trade menu items are collapsed. Otherwise only the outer-trade menu
                // item is collapsed.
                if (s14 == "1")
                {
                    InnerLoginFlag = true;
                    canTradeInnerFlag = true;
                    showKaiPing(true);
                    this.MenuItem_Connect_Trade.Visibility = System.Windows.Visibility.Collapsed;
                    this.MenuItem_disConnect_Trade.Visibility = System.Windows.Visibility.Collapsed;
                    this.MenuItem_Inner_Trade.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.MenuItem_Outer_Trade.Visibility = System.Windows.Visibility.Collapsed;
                }

                String s15 = CybeRa.common.Utils.getIniValue("TradeFlag", "MoneyApplyFlag", frontConfig);
                // The money in/out menu item is set explicitly either way: visible for "1",
                // collapsed for anything else.
                if (s15 == "1")
                {
                    this.MenuItem_Monney_InOut.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.MenuItem_Monney_InOut.Visibility = System.Windows.Visibility.Collapsed;
                }

                String s16 = CybeRa.common.Utils.getIniValue("ServerSet", "InnerUseCTPMarket", selfServersetConfig);

                // This value comes from selfServersetConfig, not frontConfig. Empty or "1" clears
                // useOurInnerMarketServerFlag, and any other value, such as "0", sets it.
                if (CybeRa.common.Utils.isNull(s16) || s16 == "1")
                {
                    useOurInnerMarketServerFlag = false;
                }
                else
                {
                    useOurInnerMarketServerFlag = true;
                }

                String s17 = CybeRa.common.Utils.getIniValue("TradeFlag", "OptionMarketFlag", frontConfig);
                if (s17 == "1")
                {
                    OptionMarketFlag = true;
                }

                String s18 = CybeRa.common.Utils.getIniValue("TradeFlag", "UseUpperOurInnerMarketFlag", frontConfig);
                // Only "1" changes this flag, and it clears it. Other values leave it as it was.
                if (s18 == "1")
                {
                    useUpperTraderInnerMarketServerFlag = false;
                }

                

                // Runs only when KLineFlag survived the multi-instance override above.
                if (KLineFlag)
                {
                    initMarketAnalyze();
                }


                // When ShowNoResponseFlag is set, the NoResponse dialog must return true to
                // continue. A false result sets exitNoNoticeFlag, closes the main window and
                // returns before any login dialog is shown.
                if (ShowNoResponseFlag)
                {
                    noResponse = new NoResponse();
                    noResponse.Owner = this;
                    Boolean returnValue = (Boolean)(noResponse.ShowDialog());
                    if (!returnValue)
                    {
                        exitNoNoticeFlag = true;
                        hasLogin = false;
                        this.Close();
                        return;
                    }
                    noResponse = null;
                }
                
                // Before login, the CME market and trade menus start in the disconnected state:
                // connect enabled, disconnect disabled.
                this.MenuItem_Connect_Market_CME.IsEnabled = true;
                this.MenuItem_disConnect_Market_CME.IsEnabled = false;
                
                this.MenuItem_Connect_Trade.IsEnabled = true;
                this.MenuItem_disConnect_Trade.IsEnabled = false;

                // The login dialog is modal. A false result closes the main window with
                // exitNoNoticeFlag set and stops startup. After success the dialog reference is
                // cleared.
                if (InnerLoginFlag)
                {
                    loginInner = new LoginInner();
                    loginInner.Owner = this;
                    loginInner.window = this;
                    Boolean returnValue = (Boolean)(loginInner.ShowDialog());
                    if (!returnValue)
                    {
                        exitNoNoticeFlag = true;
                        hasLogin = true;
                        this.Close();
                        return;
                    }
                    loginInner = null;
                }
                else
                {
                    login = new Login();
                    login.window = this;
                    Boolean returnValue = (Boolean)(login.ShowDialog());
                    if (!returnValue)
                    {
                        exitNoNoticeFlag = true;
                        hasLogin = true;
                        this.Close();
                        return;
                    }
                    login = null;
                }



                
                // Dropping to Normal first when already Maximized means the assignment below
                // always changes the window state.
                if (this.WindowState == System.Windows.WindowState.Maximized)
                {
                    this.WindowState = System.Windows.WindowState.Normal;
                }
                this.WindowState = System.Windows.WindowState.Maximized;
                // Per-user settings are keyed by the upper-cased user name, so "abc" and "ABC"
                // share one entry. A missing entry is created empty and registered, so later
                // writes to UserConfigDic land in UserSelfParamSetConfig.
                if (UserSelfParamSetConfig.ContainsKey(currentUser.ToUpper()))
                {
                    UserConfigDic = UserSelfParamSetConfig[currentUser.ToUpper()];
                }
                else
                {
                    UserConfigDic = new Dictionary<string, string>();
                    UserSelfParamSetConfig.Add(currentUser.ToUpper(), UserConfigDic);
                }



                // Uses the default isLogin = true, which shows the concurrent-login heading.
                showMultiLoginMsgWin(LoginSameIpList);

                isFirstLogin = false;

                // The prompts run on a background task that marshals back to the UI thread through
                // Dispatcher.Invoke, so this method can return before they appear. Each set flag
                // shows its own owned message box, one after the other.
                Task xianshiTipsTask = new Task(new Action(() =>
                { 
                    this.Dispatcher.Invoke(new Action(() => {
                         if (MultiLoginPrompt)
                         {
                             System.Windows.MessageBox.Show(this, "您在其他位置登录了此帐号，此帐号不能多处登录，系统已自动退出其他位置的登录！");
                         }

                         if (HKEXMarketPrompt)
                         {                          
                             System.Windows.MessageBox.Show(this,"您所在的区域无法查看实时港交所行情","系统提示");
                         }

                                
                            }));
                }));
                xianshiTipsTask.Start();
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// Shows a non-modal MsgWin that lists each entry's LoginDateTime and IpPort, each followed
        /// by a blank line. An empty list shows nothing, and a null list throws and is logged.
        /// isLogin picks the heading: true gives the current concurrent-login wording, false the
        /// "just logged in from these IPs" wording.
        /// </summary>
        public void showMultiLoginMsgWin(List<LoginHistoryIpInfo> LoginSameIpList,Boolean isLogin=true)
        {
            try
            {
                if (LoginSameIpList.Count > 0)
                {
                    String msgStr = "当前同时登录的IP地址：";
                    if (!isLogin)
                    {
                        msgStr = "您的帐号刚刚在以下IP登录了：";
                    }
                    msgStr = msgStr + System.Environment.NewLine+System.Environment.NewLine;
                    foreach (LoginHistoryIpInfo info in LoginSameIpList)
                    {
                        msgStr = msgStr + info.LoginDateTime + " " + info.IpPort + System.Environment.NewLine + System.Environment.NewLine;
                    }

                    MsgWin win = new MsgWin(msgStr, false, false,false);
                    win.Owner = this;
                    win.WindowStartupLocation = WindowStartupLocation.Manual;
                    win.ShowInTaskbar = false;
                    // The position is computed from this window's Width and Height with 25 and 55
                    // pixel margins, and the owner's Left and Top are not added. For example, a
                    // 1600-wide window and a 300-wide message give Left = 1275.
                    win.Left = this.Width - win.Width-25 ;   
                    win.Top = this.Height -win.Height-55;
                    win.Show();
                }

            
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Needs the native handle, which is why OnSourceInitialized calls it after the base call.
        /// WindowProc then receives every message sent to this window.
        /// </summary>
        protected void win_SourceInitialized(object sender, EventArgs e)
        {
            try
            {
                IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                System.Windows.Interop.HwndSource.FromHwnd(hwnd).AddHook(WindowProc);

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        
        }
          /// <summary>
        /// 更新title信息
        /// </summary>
        public void updateTitle()
        {
            // This method only turns disconnected wording into normal wording and never writes a
            // disconnected phrase. currentTitle carries each replacement forward, so the KRX, CME
            // and trade-server checks build on one another.
            try
            {
                String currentTitle = this.Title;

                // A missing KRX or CME entry in marketConnectionList skips that check. The phrase
                // is replaced only when the connection status equals TRADE_NETSTATUS_OK.
                CybeRa.common.TcpConnectionObj koreaObj = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "KRX");
                if (koreaObj != null)
                {
                    if (koreaObj.connection_status == CybeRa.common.Constants.TRADE_NETSTATUS_OK)
                    {
                        if (currentTitle.IndexOf("韩国市场行情服务器已断开") >= 0)
                        {
                            currentTitle = currentTitle.Replace("韩国市场行情服务器已断开", "韩国市场行情服务器正常");
                            this.Title = currentTitle;
                        }
                    }
                }


                CybeRa.common.TcpConnectionObj cmeObj = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "CME");
                if (cmeObj != null)
                {
                    if (cmeObj.connection_status == CybeRa.common.Constants.TRADE_NETSTATUS_OK)
                    {
                        if (currentTitle.IndexOf("CME市场行情服务器已断开") >= 0)
                        {
                            currentTitle = currentTitle.Replace("CME市场行情服务器已断开", "CME市场行情服务器正常");
                            this.Title = currentTitle;
                        }
                    }
                }

                if (frontServerConnectionObj != null)
                {
                    if (frontServerConnectionObj.connection_status == CybeRa.common.Constants.TRADE_NETSTATUS_OK)
                    {
                        if (currentTitle.IndexOf("交易服务器已断开") >= 0)
                        {
                            currentTitle = currentTitle.Replace("交易服务器已断开", "交易服务器正常");
                            this.Title = currentTitle;
                        }
                    }
                }

                // The fixed text 示例交易平台 in the title is replaced by CompanyInfo/Name from
                // frontConfig on every call.
                String comeName = CybeRa.common.Utils.getIniValue("CompanyInfo", "Name", frontConfig);
                this.Title = this.Title.Replace("示例交易平台", comeName);

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }


        /// <summary>
        /// Finds the DataGridInfo whose exchangeNo equals exchangeCode, or creates one with
        /// tabIndex and a back-reference to this window. A contract file path containing
        /// "list_heyue_selected" loads that file's contracts, while "" or any other path loads
        /// contracts by exchange code. Every caller here passes the hangqingInfoList field, so the
        /// lookup and the Add use the same list.
        /// </summary>
        public void initMarketDataDisplay(Int32 tabIndex, DoubleBufferDataGridView datagrid, String exchangeCode, List<StockInfo> stockInfoList, String selfSelectedContractFile, FengGeInfo fenggeInfo, List<CybeRa.bean.DataGridInfo> hangqingInfoList)
        {
            try
            {
                CybeRa.bean.DataGridInfo obj = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == exchangeCode);
                if (obj == null)
                {
                    // A new entry is built with no grid and with the tab index read from the tab's
                    // Tag.
                    obj = new CybeRa.bean.DataGridInfo(null, tabIndex);
                    obj.main = this;
                    if (!CybeRa.common.Utils.isNull(selfSelectedContractFile) && selfSelectedContractFile.IndexOf("list_heyue_selected") >= 0)
                    {
                        obj.setDataByFile(stockInfoList, selfSelectedContractFile);
                    }
                    else
                    {
                        obj.setDataByExchangeNo(stockInfoList, exchangeCode);
                    }

                    // Only newly created entries are added, so the same exchange code is never
                    // stored twice from here.
                    this.hangqingInfoList.Add(obj);
                }
                else
                {
                    if (!CybeRa.common.Utils.isNull(selfSelectedContractFile) && selfSelectedContractFile.IndexOf("list_heyue_selected") >= 0)
                    {
                        obj.setDataByFile(stockInfoList, selfSelectedContractFile);
                    }
                    else
                    {
                        obj.setDataByExchangeNo(stockInfoList, exchangeCode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are wrapped in ZDException with WRITELOG and are not rethrown.
                new ZDException(ex, this.modalName, this.className, "initMarketDataDisplay", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }
        }


        /// <summary>
        /// Returns the matching or newly added tab, or null when neither is possible. Exceptions
        /// are logged through ZDException, and whatever was found before the failure is returned.
        /// </summary>
        public TabItem findMarketTabItemByHeader(String header)
        {
            TabItem obj = null;
            try
            {
                // Matches the tab's Name, not its Header. Returns null when no tab has that name
                // and none is built below.
                for (int i = 0; i < this.tabControl_HangQing.Items.Count; i++)
                {
                    if ((this.tabControl_HangQing.Items[i] as TabItem).Name.ToString() == header)
                    {
                        obj = this.tabControl_HangQing.Items[i] as TabItem;
                        break;
                    }
                }
                // An exchange tab is built as its list is filled, while the strip is under its
                // limit and the exchange has contracts (the CMECBT tab lists CME_CBT).
                if (obj == null && this.tabControl_HangQing.Items.Count < maxHangQingTabListNum
                    && this.StockDataList.Exists(p => p.jiaoyisuo == (header == "CMECBT" ? "CME_CBT" : header)))
                {
                    // ++TabIndexCount gives the new tab the next index. For example, with
                    // TabIndexCount at 5, the tab gets 6. The code then takes the last item in
                    // Items as the new tab.
                    addHangQingTab(header, ++TabIndexCount);
                    obj = this.tabControl_HangQing.Items[this.tabControl_HangQing.Items.Count - 1] as TabItem;
                }
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "findMarketTabItemByHeader", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }
            return obj;
        }

        /// <summary>
        /// Every loadMarketDataDisplay_* method has this shape: resolve the tab by name, stop
        /// quietly if none exists or can be made, read the tab's Tag as the grid index, then fill
        /// the entry. The three list tabs pass a contract-list file, and the other tabs pass "", so
        /// initMarketDataDisplay loads their contracts by exchange code.
        /// </summary>
        public void loadMarketDataDisplay_SelfDefine()
        {
            try
            {
                TabItem obj = this.findMarketTabItemByHeader("自选一");
                if (obj == null)
                    return;
                // Tag must hold the index. A null Tag throws on ToString, and the error is logged
                // through ZDException.
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());

                initMarketDataDisplay(index, this.dataGrid_HangQing, "自选一", this.StockDataList, this.HeYueSelectedListFile, this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_SelfDefine", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }
        }

        /// <summary>
        /// The second self-selected list, loaded from HeYueSelectedListFile2.
        /// </summary>
        public void loadMarketDataDisplay_SelfDefine2()
        {
            try
            {
                TabItem obj = this.findMarketTabItemByHeader("自选二");
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, "自选二", this.StockDataList, this.HeYueSelectedListFile2, this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_SelfDefine2", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }
        }

        /// <summary>
        /// The strategy tab's name comes from Constants.STARTEGY_NAME, and its contracts come from
        /// HeYueSelectedListFile3.
        /// </summary>
        public void loadMarketDataDisplay_STRATEGY()
        {
            try
            {
                TabItem obj = this.findMarketTabItemByHeader(CybeRa.common.Constants.STARTEGY_NAME);
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, CybeRa.common.Constants.STARTEGY_NAME, this.StockDataList, this.HeYueSelectedListFile3, this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_STRATEGY", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }
        }

        /// <summary>
        /// No file is given, so KUAQI_NAME is used as the exchange code when the list is filled.
        /// </summary>
        public void loadMarketDataDisplay_KuaQi()
        {
            try
            {
                TabItem obj = this.findMarketTabItemByHeader(CybeRa.common.Constants.KUAQI_NAME);
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, CybeRa.common.Constants.KUAQI_NAME, this.StockDataList, "", this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_KuaQi", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }

        }

        /// <summary>
        /// "CME期权" serves as both the tab name and the exchange code.
        /// </summary>
        public void loadMarketDataDisplay_CMEOption()
        {
            try
            {
                TabItem obj = this.findMarketTabItemByHeader("CME期权");
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, "CME期权", this.StockDataList, "", this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_CMEOption", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }

        }


        /// <summary>
        /// The same string, "CME", names the tab and selects contracts by exchange.
        /// </summary>
        public void loadMarketDataDisplay_CME()
        {
            try
            {
                TabItem obj = this.findMarketTabItemByHeader("CME");
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, "CME", this.StockDataList, "", this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_CME", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }

        }
        /// <summary>
        /// The tab is named "CMECBT" while its data uses the exchange code "CME_CBT".
        /// findMarketTabItemByHeader maps between the two when deciding whether to build the tab.
        /// </summary>
        public void loadMarketDataDisplay_CME_CBT()
        {
            try
            {
                TabItem obj = this.findMarketTabItemByHeader("CMECBT");
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, "CME_CBT", this.StockDataList, "", this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_CME_CBT", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }

        }

        /// <summary>
        /// Nothing is loaded unless a NYBOT tab exists or StockDataList holds NYBOT contracts while
        /// the tab strip is under its limit.
        /// </summary>
        public void loadMarketDataDisplay_NYBOT()
        {
            try
            {
                TabItem obj = this.findMarketTabItemByHeader("NYBOT");
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, "NYBOT", this.StockDataList, "", this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_NYBOT", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }

        }

        /// <summary>
        /// The lower-case "eCBOT" must match both the tab's Name and the contracts' exchange field
        /// exactly.
        /// </summary>
        public void loadMarketDataDisplay_ECBOT()
        {
            try
            {
                TabItem obj = this.findMarketTabItemByHeader("eCBOT");
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, "eCBOT", this.StockDataList, "", this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_ECBOT", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }

        }
        /// <summary>
        /// Same flow for ICE: the tab is resolved or built first, and its Tag supplies the index.
        /// </summary>
        public void loadMarketDataDisplay_ICE()
        {
            try
            {
                TabItem obj = this.findMarketTabItemByHeader("ICE");
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, "ICE", this.StockDataList, "", this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_ICE", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }

        }
        /// <summary>
        /// "XEurex" is matched exactly, both as the tab Name and as the exchange code.
        /// </summary>
        public void loadMarketDataDisplay_XEurex()
        {
            try
            {
                TabItem obj = this.findMarketTabItemByHeader("XEurex");
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, "XEurex", this.StockDataList, "", this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_XEurex", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }

        }


        /// <summary>
        /// SGXQ contracts are selected by exchange code, since no file is passed.
        /// </summary>
        public void loadMarketDataDisplay_SGXQ()
        {
            try
            {
                TabItem obj = this.findMarketTabItemByHeader("SGXQ");
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, "SGXQ", this.StockDataList, "", this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_SGXQ", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }

        }

        /// <summary>
        /// A missing TOCOM tab with no TOCOM contracts returns without loading anything.
        /// </summary>
        public void loadMarketDataDisplay_TOCOM()
        {

            try
            {
                TabItem obj = this.findMarketTabItemByHeader("TOCOM");
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, "TOCOM", this.StockDataList, "", this.fenggeInfo, this.hangqingInfoList);

            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_TOCOM", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);
            }

        }

        /// <summary>
        /// An HKEX tab appears only if one exists or StockDataList holds HKEX contracts while the
        /// tab strip is under maxHangQingTabListNum.
        /// </summary>
        public void loadMarketDataDisplay_HKEX()
        {
            try
            {
                TabItem obj = this.findMarketTabItemByHeader("HKEX");
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, "HKEX", this.StockDataList, "", this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_HKEX", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);

            }
        }
        /// <summary>
        /// Liffe follows the same pattern. An exception anywhere in the lookup or load is logged
        /// and not rethrown.
        /// </summary>
        public void loadMarketDataDisplay_Liffe()
        {

            try
            {
                TabItem obj = this.findMarketTabItemByHeader("Liffe");
                if (obj == null)
                    return;
                Int32 index = CybeRa.common.Utils.PaseInt(obj.Tag.ToString());
                initMarketDataDisplay(index, this.dataGrid_HangQing, "Liffe", this.StockDataList, "", this.fenggeInfo, this.hangqingInfoList);
            }
            catch (Exception ex)
            {
                new ZDException(ex, this.modalName, this.className, "loadMarketDataDisplay_Liffe", LogLevel.SYSTEMERROR, this.exceptionMsgLog, ZDException.ISWriteLog.WRITELOG);

            }

        }

    }
}
