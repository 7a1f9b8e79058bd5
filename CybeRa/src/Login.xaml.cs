/*
 * Runs the sign-in dialog that sits in front of the main trading window held in `window`. On load
 * it reads the saved user ID and server choices and fills the front and market server combo boxes
 * from config dictionaries owned by `window`. A Login click is checked by checkData, then doLogin
 * either reconnects to the front server or sends a LOGIN request straight away. Server replies
 * come back as text through setreceivetextboxcallback into SetReceiveText, and success is handled
 * by do_LoginSuccess. The ongoingLogin flag blocks a second submit until a failure path clears it,
 * and `window` must be assigned before the window loads because nearly every handler uses it.
 */
using CommonClassLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// Login.xaml 的交互逻辑
    /// </summary>
    public partial class Login : Window
    {
        /// <summary>
        /// Backing field for errorMsg. It is only written through the property setter, so every
        /// change goes through the equality check.
        /// </summary>
        private string ErrorMsg;
        public string errorMsg
        {
            get { return ErrorMsg; }
            set
            {
                // Assigning the same string again raises no PropertyChanged, so listeners hear
                // only real changes.
                if (ErrorMsg != value)
                {
                    ErrorMsg = value;
                    OnPropertyChanged("errorMsg");
                }
            }
        }
        /// <summary>
        /// Raised only by the errorMsg setter, with the property name "errorMsg".
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null, and the call is skipped instead of
            // throwing.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Main window that owns connections, config dictionaries, login state and the exception
        /// log. The creator has to set it before Window_Loaded. If it is null, each handler's catch
        /// block throws a NullReferenceException of its own when it tries to log.
        /// </summary>
        public MainWindow window;
        /// <summary>
        /// Window_Loaded rewrites this path by putting "_" and the current date in yyyyMMdd form in
        /// front of the extension.
        /// </summary>
        public string exceptionLog = "./data/exceptionLog.txt";
        public delegate void SetTextBoxCallBack(string msg);
        /// <summary>
        /// Assigned in the constructor to SetReceiveText. It is public so code outside this window
        /// can route server messages into the dialog.
        /// </summary>
        public SetTextBoxCallBack setreceivetextboxcallback;
        delegate void SendLoginInfoDelegate();
        private delegate void LoginSuccessDelegate();
        /// <summary>
        /// One-shot guards: after login each connection-lost text is alerted at most once. This
        /// class sets them to true and never back to false.
        /// </summary>
        public bool hasShowErrorTradeConnection = false;
        public bool hasShowErrorMarketConnection = false;
        /// <summary>
        /// SetReceiveText compares incoming text to these strings with Equals. A message must match
        /// character for character to count as a connection alert.
        /// </summary>
        public string errorConnectionTradeMsg = "连接失败，请确认网络正常后重新登录！";
        public string errorConnectionMarketMsg = "行情服务器已经关闭";

        /// <summary>
        /// 登录信息
        /// </summary>
        public List<LoginResponseInfo> loginInfoList = new List<LoginResponseInfo>();

        /// <summary>
        /// 重连行情服务器数量
        /// </summary>
        public int reconnectFrontNum = 0;
        /// <summary>
        /// 重连服务器数量
        /// </summary>
        public int reconnectMarketNum = 0;

        public string loglevelFile = "./config/loglevel.ini";
        /// <summary>
        /// Filled in Window_Loaded from the "log"/"level" entry of window.loglevelConfig.
        /// </summary>
        public int loglevel = 0;

        public LoginResponseInfo loginResponseInfo = new LoginResponseInfo();
        private CommonClassLib.DataStream ds = new DataStream();
        private System.Threading.ManualResetEvent allDone = new ManualResetEvent(false);

        private DataStream dsFront = new DataStream();
        /// <summary>
        /// Re-entrancy guard for the Login button. It is set by button_Login_Click and cleared by
        /// showErrorMsg, SetReceiveText, failed validation and the doLogin exception path.
        /// </summary>
        public bool ongoingLogin = false;
        private delegate void listenTradeServerDelegate();
        /// <summary>
        /// Plain text file: a header line "用户ID", optionally followed by one user ID. saveUser
        /// writes it and LoadDefaultUserInfo reads it.
        /// </summary>
        private string defaultUserFile = MainWindow.selfSetting + @"\config\defaultuser.da";
        private string ServerSetFile = MainWindow.selfSetting + @"\config\serverset.ini";
        private bool canLogin = true;

        private CybeRa.bean.UserInfo defaultUserInfo { get; set; }

        /// <summary>
        /// Win32 INI-file API: writes a key under a section of an INI file.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Win32 INI-file API: reads a key into the buffer, using the default when the key is
        /// absent.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);

        public Login()
        {        
            InitializeComponent();

            // Sets keep-alive for connections managed by ServicePointManager across the whole
            // process. Both values are milliseconds: 10,000,000 ms is about 2.8 hours before the
            // first probe and between probes.
            System.Net.ServicePointManager.SetTcpKeepAlive(true, 10000000, 10000000);

            //重新指定收到消息时的回调方法
            setreceivetextboxcallback = new SetTextBoxCallBack(SetReceiveText);
        }

        /// <summary>
        /// Shows neutral or success text in the status label. Unlike showErrorMsg it leaves
        /// ongoingLogin alone, so an in-flight login stays locked.
        /// </summary>
        public void showSuccessMsg(string msg)
        {
            try
            {
                this.label_ErrorMsg.Foreground = Constants.success_Foreground;
                this.label_ErrorMsg.Content = msg;
            }
            catch (Exception e)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }
        /// <summary>
        /// Shows red-style failure text and clears ongoingLogin, so the next Login click is
        /// accepted again.
        /// </summary>
        public void showErrorMsg(string msg)
        {
            try
            {
                this.label_ErrorMsg.Foreground = Constants.fail_Foreground;
                this.label_ErrorMsg.Content = msg;
                this.ongoingLogin = false;
            }
            catch (Exception e)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// 描述：收到消息时的回调方法 
        /// </summary>
        /// <param name="str"></param>
        private void SetReceiveText(string str)
        {
            try
            {
                // When the main window is waiting for a failure reply, that reply is used up as
                // the signal to start a new front connection and is not shown to the user.
                if (window.mustWaitFailMsgBack)
                {
                    window.mustWaitFailMsgBack = false;
                    window.do_ConnectFrontServer();
                    return;
                }
                // After login (and outside data loading) only the two connection-lost texts are
                // surfaced, each once, as alerts on the main window. Any other text on this path
                // is dropped.
                if (window.hasLogin && !window.loadDataFlag)
                {
                    if (!hasShowErrorTradeConnection && str.Equals(this.errorConnectionTradeMsg))
                    {
                        hasShowErrorTradeConnection = true;
                        window.alertMsg(str);
                    }
                    else if (!hasShowErrorMarketConnection && str.Equals(this.errorConnectionMarketMsg))
                    {
                        hasShowErrorMarketConnection = true;
                        window.alertMsg(str);
                    }
                }
                else
                {
                    // Before login the text goes to the status label. Focus first moves to the
                    // Login button, and the two specific error codes below then move it to the
                    // field to correct.
                    showErrorMsg(str);
                    this.ongoingLogin = false;
                    button_Login.Focus();
                    if (str == ErrorCode.ERR_LOGIN_0001_MSG)
                    {
                        textBox_UserId.Focus();
                    }
                    else if (str == ErrorCode.ERR_LOGIN_0002_MSG)
                    {
                        // For this error code the password is wiped before refocusing, so the user
                        // retypes it from empty.
                        passwordBox_Pwd.Password = "";
                        passwordBox_Pwd.Focus();
                    }
                }
            }
            catch (Exception e)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        private CybeRa.bean.UserInfo LoadDefaultUserInfo(string fileName)
        {
            string file = fileName;
            file = CommonFunction.CommonFunction.ConfirmFileAndModify(file);
            // Reads the file given by the caller. A null result (for example no content available)
            // returns a UserInfo with nothing set.
            string[] v_list = CybeRa.common.Utils.getFileContent(fileName);
            CybeRa.bean.UserInfo v_user = new CybeRa.bean.UserInfo();
            if (v_list == null) return v_user;
            // Starts at index 1 to skip the header line. Each later row overwrites userId with its
            // first comma field, so the last row wins: ["用户ID", "abc,x"] gives "abc", and a file
            // with only the header leaves userId unset.
            for (int i = 1; i < v_list.Length; i++)
            {
                string str = v_list[i];
                string[] row = str.Split(',');
                //默认用户的用户名
                string userId = row[0].Trim();
                v_user.userId = userId;
            }
            return v_user;
        }

        #region "套接字相关"
        /// <summary>
        /// Packs three 32-bit ints at byte offsets 0, 4 and 8 in machine byte order. This is the
        /// 12-byte tcp_keepalive layout taken by Socket.IOControl with KeepAliveValues.
        /// Keepalive(1, 5000, 1000) on little-endian gives 01 00 00 00 88 13 00 00 E8 03 00 00.
        /// </summary>
        public static byte[] Keepalive(int onoff, int keepalivetime, int keepaliveinterval)
        {
            byte[] v_rev = new byte[12];
            BitConverter.GetBytes(onoff).CopyTo(v_rev, 0);
            BitConverter.GetBytes(keepalivetime).CopyTo(v_rev, 4);
            BitConverter.GetBytes(keepaliveinterval).CopyTo(v_rev, 8);
            return v_rev;
        }
        private void do_ConnectFrontServer()
        {
            try
            {
                //验证一下原来的前置是否是正常的
                if (window.frontServerConnectionObj != null && window.frontServerConnectionObj.connection_status == CybeRa.common.Constants.TRADE_NETSTATUS_OK)
                {
                    try
                    {
                        window.frontServerConnectionObj.shutDown();
                    }
                    catch (Exception v_ex) { window.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "关闭前置连接出错：" + v_ex.ToString()); }
                }
                // While a failure reply is pending, no new connection is made here; SetReceiveText
                // starts it when that reply arrives.
                if (window.mustWaitFailMsgBack)
                {
                    return;
                }

                string v_ip = "";
                string v_port = "";
                // currFrontServer is stored as IP + ":" + Port. A value with no colon makes index
                // 1 throw, and the catch then clears ongoingLogin.
                v_ip = window.currFrontServer.Split(':')[0];
                v_port = window.currFrontServer.Split(':')[1];
                window.frontServerConnectionObj = new CybeRa.common.TcpConnectionObj(window, 0, v_ip, v_port, "", "");
                // Both reconnect flags are turned off on the new object before do_Connect runs.
                window.frontServerConnectionObj.reconnecBackupFlag = false;
                window.frontServerConnectionObj.reconnecFlag = false;
                window.frontServerConnectionObj.do_Connect();
            }
            catch (Exception e)
            {
                e.GetHashCode();
                this.ongoingLogin = false;
            }
        }

        private void setMsg(string msg)
        {
            // Dispatcher.Invoke runs the update on the UI thread and blocks the caller until it
            // finishes, so this can be called from socket or worker threads.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.label_ErrorMsg.Content = msg;
            }));
        }

        private void doLogin()
        {
            try
            {
                // Marks the exchange as a login rather than an update check;
                // label_update_MouseLeftButtonUp sets the same flag to true.
                window.onCheckUpdateFlag = false;
                if (!MainWindow.InnerLoginFlag)
                {
                    //这个变量要在如果是外盘时，初始化为认为没有加载完成
                    window.versionDataLoaded = false;
                }

                window.receivedFlag_Version = false;
                // Both credentials are trimmed, so leading or trailing spaces in a password are
                // not sent.
                window.currentUser = this.textBox_UserId.Text.Trim();
                window.currentUserPwd = this.passwordBox_Pwd.Password.Trim();
                window.receivedFlag_Login = false;

                //清空登录窗口错误提示信息
                this.label_ErrorMsg.Content = "";

                bool needReconnectFlag = false;
                //判断是否需要切换前置服务器
                string v_temp = CybeRa.common.Utils.getIniValue("ServerSet", "FrontServer", window.selfServersetConfig);

                // Builds the selection key the same way config stores it, IP + ":" + Port. If the
                // list is empty, SelectedIndex is -1 and the indexer throws; the catch below then
                // releases the login lock.
                string v_front_server = (comboBox_FrontServer.Items[comboBox_FrontServer.SelectedIndex] as CybeRa.bean.ServerInfo).IP + ":" +
                    (comboBox_FrontServer.Items[comboBox_FrontServer.SelectedIndex] as CybeRa.bean.ServerInfo).Port;
                if (v_temp != v_front_server)
                {
                    needReconnectFlag = true;
                }
                else if (window.frontServerConnectionObj == null ||
                    window.frontServerConnectionObj.connection_status == CybeRa.common.Constants.TRADE_NETSTATUS_FAIL)
                {
                    needReconnectFlag = true;
                }

                if (needReconnectFlag)
                {
                    //保存使用的服务器到本地
                    CybeRa.common.Utils.updateDictionaryValue("ServerSet", "FrontServer", v_front_server, window.selfServersetConfig, true);
                    CybeRa.common.Utils.saveFileContent_UTF8(window.selfServerSetFile, CybeRa.common.Utils.changeDictionaryToListString(window.selfServersetConfig));
                    window.currFrontServer = v_front_server;
                    showSuccessMsg("连接中。。。");
                    // On this path the method only reconnects and sends no LOGIN request itself.
                    // hasLogin is cleared so replies during the reconnect are treated as pre-login
                    // messages by SetReceiveText.
                    window.hasLogin = false;
                    //重新建立前置连接
                    window.do_ConnectFrontServer();
                }
                else
                {
                    this.label_ErrorMsg.Content = "";
                    // The connection is already usable, so the login request goes out directly on
                    // it.
                    window.do_RequestLoadData(CommandCode.LOGIN, false);
                }

            }
            catch (Exception e)
            {
                window.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.ToString());
                // Failure releases the guard and re-enables the button so the user can retry.
                ongoingLogin = false;
                button_Login.IsEnabled = true;
            }
            finally
            {

            }
        }
        #endregion 套接字相关

        private void button_Login_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Handlers run on the UI thread one at a time, so this check-and-set stops double
                // clicks or Enter presses from sending two logins.
                if (ongoingLogin == false)
                {
                    ongoingLogin = true;
                }
                else
                {
                    return;
                }
                //检查数据
                if (checkData())
                {
                    //进行登录处理
                    doLogin();
                }
                else
                {
                    // Validation failed, so the guard is released at once; on success it stays set
                    // until a reply or error clears it.
                    button_Login.IsEnabled = true;
                    ongoingLogin = false;
                }
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            finally
            {

            }
        }
        /// <summary>
        /// Checks run in order and stop at the first failure, each showing a WinForms message box
        /// with no owner. The last check rejects a user ID for which window.checkLocalUser returns
        /// true.
        /// </summary>
        public bool checkData()
        {
            if (textBox_UserId.Text.Trim() == "")
            {
                System.Windows.Forms.MessageBox.Show("请输入用户名！");
                return false;
            }
            else if (passwordBox_Pwd.Password.Trim() == "")
            {
                System.Windows.Forms.MessageBox.Show("请输入密码！");
                return false;
            }
            else if (window.checkLocalUser(textBox_UserId.Text.Trim()))
            {
                System.Windows.Forms.MessageBox.Show("同一用户名不能在一台电脑上登录多个客户端！");
                return false;
            }
            return true;
        }
        /// <summary>
        /// 处理登录成功信息
        /// </summary>
        public void do_LoginSuccess()
        {
            try
            {
                // IsChecked is bool?, so an indeterminate (null) state counts as unchecked and
                // removes the saved user.
                if (this.checkBox_SaveUser.IsChecked == true)
                {
                    saveUser("Add");
                }
                else
                {
                    saveUser("Del");
                }
                // The market server choice is saved only when InnerLoginFlag is false; the config
                // file is written in both cases because the dictionary may hold other changes.
                if (!MainWindow.InnerLoginFlag)
                {
                    //保存使用的服务器到本地
                    string v_Market_server = (comboBox_MarketServer.Items[comboBox_MarketServer.SelectedIndex] as CybeRa.bean.ServerInfo).IP + ":" +
                        (comboBox_MarketServer.Items[comboBox_MarketServer.SelectedIndex] as CybeRa.bean.ServerInfo).Port;
                    CybeRa.common.Utils.updateDictionaryValue("ServerSet", "MarketServer", v_Market_server, window.selfServersetConfig, true);
                    window.currMarketServer = v_Market_server;
                }
                CybeRa.common.Utils.saveFileContent_UTF8(window.selfServerSetFile, CybeRa.common.Utils.changeDictionaryToListString(window.selfServersetConfig));
                showSuccessMsg("登录成功！");

                window.NoticeModifyPwd();

                MainWindow main = window;
                // When canTradeInnerFlag is false, the two disconnect markers are stripped from
                // the main title; otherwise showKaiPing(true) is called instead.
                if (!MainWindow.canTradeInnerFlag)
                {
                    string v_title = window.Title;
                    v_title = v_title.Replace("内盘服务器断开", "");
                    v_title = v_title.Replace("内盘行情断开", "");
                    window.Title = v_title;
                    window.updateWinTitle();
                }
                else
                {
                    window.showKaiPing(true);
                }

                if (MainWindow.InnerLoginFlag)
                {
                    window.setUserRight();
                }
                else
                {
                    // Each suffix is added only if missing, so logging in again does not repeat
                    // it.
                    if (!window.IsMoNiFlag)
                    {
                        if (window.Title.IndexOf(" 实盘") < 0)
                        {
                            window.Title = window.Title + " 实盘";
                        }
                    }
                    else
                    {
                        if (window.Title.IndexOf(" 模拟盘") < 0)
                        {
                            window.Title = window.Title + " 模拟盘";
                        }
                    }
                    window.Title = window.Title + " 当前登录ID：" + window.currentUser + " 客户：" + window.currentUserName;
                    window.updateWinTitle();

                }


                // With InnerLoginFlag, trade data is cleared and reloaded on this thread before
                // hasLogin is set. Otherwise the follow-up connections start on background
                // threads, which do not keep the process alive at exit.
                if (MainWindow.InnerLoginFlag)
                {
                    showSuccessMsg("开始加载交易数据！");

                    window.clearTradeData();
                    window.loadTradeData();
                    window.hasLogin = true;
                }
                else
                {
                    //连接前置成功后，连接消息服务器
                    Thread thread = new Thread(new ThreadStart(() => main.do_ConnectMsgServer()));
                    thread.IsBackground = true;
                    thread.Start();

                    //连接历史数据服务器
                    Thread market_thread = new Thread(new ThreadStart(() => main.do_connectMarketHistoryDataServer()));
                    market_thread.IsBackground = true;
                    market_thread.Start();

                    //查询初始化交易时间                                    
                    window.do_RequestLoadData(CommandCode.GetTradeTime, false);
                }
            }
            catch (ZDException ze)
            {
                // The wrapper is built with the exception log and then discarded; whatever it
                // records happens in its constructor.
                ZDException ze1 = new ZDException(ze, window.exceptionMsgLog);
            }
            catch (Exception e)
            {
                ZDException ze = new ZDException(e, window.modalName, "Login", "do_LoginSuccess", LogLevel.SYSTEMERROR, window.exceptionMsgLog);
            }
        }

        /// <summary>
        /// Rewrites the saved-user file from scratch: always the header line, plus the current user
        /// ID only for "Add". Any other method value, such as "Del", leaves just the header, which
        /// LoadDefaultUserInfo reads as no saved user.
        /// </summary>
        private void saveUser(String method)
        {
            try
            {
                List<String> v_list = new List<String>();
                v_list.Add("用户ID");

                if (method.Equals("Add"))
                {
                    v_list.Add(textBox_UserId.Text.Trim());
                }
                // Creates the config folder under MainWindow.selfSetting first so the write below
                // has somewhere to go.
                if (!System.IO.Directory.Exists(MainWindow.selfSetting + @"\config"))
                {
                    System.IO.Directory.CreateDirectory(MainWindow.selfSetting + @"\config");
                }
                // The old file is deleted before writing so no earlier rows remain.
                if (System.IO.File.Exists(defaultUserFile))
                {
                    System.IO.File.Delete(defaultUserFile);
                }
                CybeRa.common.Utils.saveFileContent_UTF8(defaultUserFile, v_list);
            }
            catch (Exception e)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }



        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // With InnerLoginFlag only this dialog closes. Otherwise the main window is closed
            // first with exitNoNoticeFlag set, then this dialog.
            if (MainWindow.InnerLoginFlag)
            {
                this.Close();
            }
            else
            {
                window.exitNoNoticeFlag = true;
                window.Close();
                this.Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // LastIndexOf(".") finds the extension dot, not the one in "./", so
                // "./data/exceptionLog.txt" becomes "./data/exceptionLog_" + date in yyyyMMdd +
                // ".txt".
                exceptionLog = exceptionLog.Substring(0, exceptionLog.LastIndexOf(@".")) + "_" + CybeRa.common.Utils.getCurrentDate("yyyyMMdd") + ".txt";
                //读取登录日志参数
                string v_temp = CommonFunction.CommonFunction.ConfirmFileAndModify(loglevelFile);
                this.loglevel = CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getIniValue("log", "level", window.loglevelConfig));

                if (!MainWindow.CanUpdateVersionFlag)
                {
                    //如果要屏蔽自动更新，那么要隐藏版本更新功能按钮
                    label_update.Visibility = Visibility.Hidden;
                }

                //获取版本类型
                string v_tradeApiType = CybeRa.common.Utils.getIniValue("VersionType", "Type", window.frontConfig);


                //外盘登录
                if (MainWindow.InnerLoginFlag)
                {
                    this.Title = "外盘登录";
                    this.label_testNetSpeed2.Visibility = System.Windows.Visibility.Collapsed;
                    this.label_MarketServer.Visibility = System.Windows.Visibility.Collapsed;
                    this.comboBox_MarketServer.Visibility = System.Windows.Visibility.Collapsed;
                    this.label_update.Visibility = System.Windows.Visibility.Collapsed;
                    int moveHeight = 35;


                    this.label_FrontServer.Margin = new Thickness(this.label_FrontServer.Margin.Left, this.label_FrontServer.Margin.Top - moveHeight,
                         this.label_FrontServer.Margin.Right, this.label_FrontServer.Margin.Bottom);
                    this.comboBox_FrontServer.Margin = new Thickness(this.comboBox_FrontServer.Margin.Left, this.comboBox_FrontServer.Margin.Top - moveHeight,
                        this.comboBox_FrontServer.Margin.Right, this.comboBox_FrontServer.Margin.Bottom);
                    this.checkBox_SaveUser.Margin = new Thickness(this.checkBox_SaveUser.Margin.Left, this.checkBox_SaveUser.Margin.Top - moveHeight,
                        this.checkBox_SaveUser.Margin.Right, this.checkBox_SaveUser.Margin.Bottom);
                    this.checkBox_UseKey.Margin = new Thickness(this.checkBox_UseKey.Margin.Left, this.checkBox_UseKey.Margin.Top - moveHeight,
                        this.checkBox_UseKey.Margin.Right, this.checkBox_UseKey.Margin.Bottom);
                    this.button_Cancel.Margin = new Thickness(this.button_Cancel.Margin.Left, this.button_Cancel.Margin.Top - moveHeight,
                        this.button_Cancel.Margin.Right, this.button_Cancel.Margin.Bottom);
                    this.button_Login.Margin = new Thickness(this.button_Login.Margin.Left, this.button_Login.Margin.Top - moveHeight,
                        this.button_Login.Margin.Right, this.button_Login.Margin.Bottom);
                }

                // The key checkbox mirrors IsMoNiFlag and is hidden in both cases. The title
                // suffix uses window.versionName when it is set, else a fixed label for that mode.
                if (!window.IsMoNiFlag)
                {
                    this.checkBox_UseKey.IsChecked = false;
                    this.checkBox_UseKey.Visibility = Visibility.Hidden;
                    if (CybeRa.common.Utils.isNull(window.versionName))
                    {
                        this.Title = this.Title + "(实盘版)";
                    }
                    else
                    {
                        this.Title = this.Title + "(" + window.versionName + ")";
                    }
                }
                else if (window.IsMoNiFlag)
                {
                    this.checkBox_UseKey.IsChecked = true;
                    this.checkBox_UseKey.Visibility = Visibility.Hidden;
                    if (CybeRa.common.Utils.isNull(window.versionName))
                    {
                        this.Title = this.Title + "(模拟盘版)";
                    }
                    else
                    {
                        this.Title = this.Title + "(" + window.versionName + ")";
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("系统配置异常，程序将自动终止！");
                    this.Close();
                    return;
                }
                // The handler ignores its arguments, so calling it with nulls just fills the
                // server lists for the current mode.
                checkBox_UseKey_Click(null, null);

                //加载本地已经保存的用户信息
                defaultUserInfo = LoadDefaultUserInfo(defaultUserFile);
                if (CybeRa.common.Utils.isNull(defaultUserInfo.userId))
                {
                    checkBox_SaveUser.IsChecked = false;
                }
                else
                {
                    checkBox_SaveUser.IsChecked = true;
                    this.textBox_UserId.Text = defaultUserInfo.userId;
                }

                // Focus goes to the first empty field, or to the Login button if both are filled,
                // so Enter can submit at once.
                if (CybeRa.common.Utils.isNull(this.textBox_UserId.Text.Trim()))
                {
                    this.textBox_UserId.Focus();
                }
                else if (CybeRa.common.Utils.isNull(this.passwordBox_Pwd.Password.Trim()))
                {
                    this.passwordBox_Pwd.Focus();
                }
                else
                {
                    this.button_Login.Focus();
                }

                this.errorMsg = "";
                this.label_ErrorMsg.DataContext = errorMsg;
                // Resets the label colour to the success brush after showErrorMsg may have changed
                // it earlier.
                this.label_ErrorMsg.Foreground = Constants.success_Foreground;
            }
            catch (Exception ex)
            {
                window.logException(ex);
            }
        }

        void InitMarketServerList()
        {
            try
            {
                // Rebuilds the shared list in place. The combo box gets the same list object back
                // below.
                window.marketServerList.Clear();
                string v_ip = "";
                string v_port = "";
                string v_name = "";
                int v_count = 0;
                string title = "";
                if (!window.IsMoNiFlag)
                {
                    title = "shipan_server";
                }
                else
                {
                    title = "moni_server";
                }
                // Config sections are numbered title + 1, title + 2 and so on, such as
                // "shipan_server1". The loop tries at most marketConfig.Count of them and stops at
                // the first section with no IP, so a gap in numbering ends the list.
                for (int i = 0; i < window.marketConfig.Count; i++)
                {
                    v_count++;
                    v_ip = CybeRa.common.Utils.getIniValue(title + v_count, "IP", window.marketConfig);
                    v_port = CybeRa.common.Utils.getIniValue(title + v_count, "PORT", window.marketConfig);
                    v_name = CybeRa.common.Utils.getIniValue(title + v_count, "NAME", window.marketConfig);
                    if (!CybeRa.common.Utils.isNull(v_ip))
                    {
                        CybeRa.bean.ServerInfo v_serverInfo = new CybeRa.bean.ServerInfo();
                        v_serverInfo.IP = v_ip;
                        v_serverInfo.Port = v_port;
                        if (!CybeRa.common.Utils.isNull(v_name))
                        {
                            // Appends to whatever Name a new ServerInfo already holds.
                            v_serverInfo.Name += v_name;
                        }
                        window.marketServerList.Add(v_serverInfo);
                    }
                    else
                    {
                        break;
                    }
                }
                // ItemsSource is reset to null before the same list is assigned again. Reassigning
                // the identical reference would not refresh the items, and List<T> raises no
                // change notifications.
                comboBox_MarketServer.ItemsSource = null;
                comboBox_MarketServer.ItemsSource = window.marketServerList;
                comboBox_MarketServer.DisplayMemberPath = "Name";
                comboBox_MarketServer.SelectedValuePath = "IP";
                comboBox_MarketServer.SelectedIndex = 0;
                // Index 0 is the default; a saved "IP:Port" that matches an entry overrides it.
                window.currMarketServer = CybeRa.common.Utils.getIniValue("ServerSet", "MarketServer", window.selfServersetConfig);
                if (!CybeRa.common.Utils.isNull(window.currMarketServer))
                {
                    for (int i = 0; i < comboBox_MarketServer.Items.Count; i++)
                    {
                        if ((comboBox_MarketServer.Items[i] as CybeRa.bean.ServerInfo).IP + ":" +
                            (comboBox_MarketServer.Items[i] as CybeRa.bean.ServerInfo).Port == window.currMarketServer)
                        {
                            comboBox_MarketServer.SelectedIndex = i;
                            break;
                        }
                    }
                }
                // Runs the selection handler once by hand, since setting SelectedIndex before this
                // call may not have reached it.
                comboBox_MarketServer_SelectionChanged(null, null);
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
            }
        }

        void InitFrontServerList()
        {
            try
            {
                window.frontServerList.Clear();
                string v_ip = "";
                string v_port = "";
                string v_name = "";
                int v_count = 0;
                string title = "";
                if (!window.IsMoNiFlag)
                {
                    title = "shipan_server";
                }
                else
                {
                    title = "moni_server";
                }
                // Same numbered-section scan as InitMarketServerList, read from
                // window.frontConfig.
                for (int i = 0; i < window.frontConfig.Count; i++)
                {
                    v_count++;
                    v_ip = CybeRa.common.Utils.getIniValue(title + v_count, "IP", window.frontConfig);
                    v_port = CybeRa.common.Utils.getIniValue(title + v_count, "PORT", window.frontConfig);
                    v_name = CybeRa.common.Utils.getIniValue(title + v_count, "NAME", window.frontConfig);
                    if (!CybeRa.common.Utils.isNull(v_ip))
                    {
                        CybeRa.bean.ServerInfo v_serverInfo = new CybeRa.bean.ServerInfo();
                        v_serverInfo.IP = v_ip;
                        v_serverInfo.Port = v_port;
                        if (!CybeRa.common.Utils.isNull(v_name))
                        {
                            v_serverInfo.Name += v_name;
                        }
                        window.frontServerList.Add(v_serverInfo);
                    }
                    else
                    {
                        break;
                    }
                }
                comboBox_FrontServer.ItemsSource = null;
                comboBox_FrontServer.ItemsSource = window.frontServerList;
                comboBox_FrontServer.DisplayMemberPath = "Name";
                comboBox_FrontServer.SelectedValuePath = "IP";
                comboBox_FrontServer.SelectedIndex = 0;
                window.currFrontServer = CybeRa.common.Utils.getIniValue("ServerSet", "FrontServer", window.selfServersetConfig);
                bool flag = true;

                // The saved front server is looked up among the entries. flag stays true if
                // nothing is saved or the saved one is no longer listed.
                if (!CybeRa.common.Utils.isNull(window.currFrontServer))
                {
                    for (int i = 0; i < comboBox_FrontServer.Items.Count; i++)
                    {
                        if ((comboBox_FrontServer.Items[i] as CybeRa.bean.ServerInfo).IP + ":" +
                            (comboBox_FrontServer.Items[i] as CybeRa.bean.ServerInfo).Port == window.currFrontServer)
                        {
                            comboBox_FrontServer.SelectedIndex = i;
                            flag = false;
                            break;
                        }
                    }
                }
                // No match: the first entry's IP + ":" + Port is written to config and disk.
                // doLogin then sees saved and selected values as equal unless the user picks
                // another server. An empty list throws here and the catch logs it.
                if (flag)
                {
                    //保存第一个服务器为本次使用的服务器
                    string v_front_server = (comboBox_FrontServer.Items[comboBox_FrontServer.SelectedIndex] as CybeRa.bean.ServerInfo).IP + ":" +
                        (comboBox_FrontServer.Items[comboBox_FrontServer.SelectedIndex] as CybeRa.bean.ServerInfo).Port;
                    CybeRa.common.Utils.updateDictionaryValue("ServerSet", "FrontServer", v_front_server, window.selfServersetConfig, true);
                    CybeRa.common.Utils.saveFileContent_UTF8(window.selfServerSetFile, CybeRa.common.Utils.changeDictionaryToListString(window.selfServersetConfig));
                    window.currFrontServer = v_front_server;
                }
                comboBox_FrontServer_SelectionChanged(null, null);
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Releases any thread blocked on allDone before the dialog goes away.
                allDone.Set();
                // The caller gets true only if version data loaded and login finished. Setting
                // DialogResult throws InvalidOperationException if the window was not opened with
                // ShowDialog; the catch logs that.
                if (window.versionDataLoaded && window.hasLogin)
                {
                    this.DialogResult = true;
                }
                else
                {
                    this.DialogResult = false;
                }
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
            }
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter in the user or password box moves focus to Login and then runs the same
                // click path, including the ongoingLogin guard.
                if (e.Key == System.Windows.Input.Key.Return)
                {
                    if (this.textBox_UserId.IsFocused || this.passwordBox_Pwd.IsFocused)
                    {
                        this.button_Login.Focus();
                        button_Login_Click(null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                window.logException(ex);
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void checkBox_UseKey_Click(object sender, RoutedEventArgs e)
        {
            // The market list is only built when its controls are visible, which is when
            // InnerLoginFlag is false.
            if (!MainWindow.InnerLoginFlag)
            {
                InitMarketServerList();
            }
            InitFrontServerList();
        }

        /// <summary>
        /// Returns true only when the user presses OK. Cancel, closing the box, or an exception
        /// while showing it returns false.
        /// </summary>
        public bool updateNotice(string msg)
        {
            bool result = false;
            try
            {
                if (System.Windows.MessageBox.Show(this, msg, "更新提示", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "系统更新异常：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// result starts true and becomes false only if showing the box throws.
        /// </summary>
        public bool updateNoticeFail()
        {
            bool result = true;
            try
            {
                if (System.Windows.MessageBox.Show(this, "系统更新失败，请稍后再试！", "更新提示", MessageBoxButton.OK) == MessageBoxResult.OK)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "系统更新失败提示异常：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Same as the overload above, but shows the caller's text.
        /// </summary>
        public bool updateNoticeFail(string msg)
        {
            bool result = true;
            try
            {
                if (System.Windows.MessageBox.Show(this, msg, "更新提示", MessageBoxButton.OK) == MessageBoxResult.OK)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "系统更新失败提示异常：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                result = false;
            }
            return result;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex) { ex.GetHashCode(); }
        }

        private void comboBox_MarketServer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "行情服务器选中改变处理异常：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void comboBox_FrontServer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "交易服务器选中改变处理异常：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void label_update_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //点击检查更新按钮
                window.onCheckUpdateFlag = true;
                window.receivedFlag_Version = false;
                // Same reconnect decision as doLogin, but the request sent on a live connection is
                // GETVERSION. Unlike doLogin, hasLogin is not touched and no "connecting" text is
                // shown.
                bool needReconnectFlag = false;
                //判断是否需要切换前置服务器
                string v_temp = CybeRa.common.Utils.getIniValue("ServerSet", "FrontServer", window.selfServersetConfig);

                string v_front_server = (comboBox_FrontServer.Items[comboBox_FrontServer.SelectedIndex] as CybeRa.bean.ServerInfo).IP + ":" +
                    (comboBox_FrontServer.Items[comboBox_FrontServer.SelectedIndex] as CybeRa.bean.ServerInfo).Port;
                if (v_temp != v_front_server)
                {
                    needReconnectFlag = true;
                }
                else if (window.frontServerConnectionObj == null ||
                    window.frontServerConnectionObj.connection_status == CybeRa.common.Constants.TRADE_NETSTATUS_FAIL)
                {
                    needReconnectFlag = true;
                }

                if (needReconnectFlag)
                {
                    //保存使用的服务器到本地
                    CybeRa.common.Utils.updateDictionaryValue("ServerSet", "FrontServer", v_front_server, window.selfServersetConfig, true);
                    CybeRa.common.Utils.saveFileContent_UTF8(window.selfServerSetFile, CybeRa.common.Utils.changeDictionaryToListString(window.selfServersetConfig));
                    window.currFrontServer = v_front_server;
                    //重新建立前置连接
                    window.do_ConnectFrontServer();
                }
                else
                {
                    this.label_ErrorMsg.Content = "";
                    window.do_RequestLoadData(CommandCode.GETVERSION, false);
                }
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "检查更新处理异常：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Y is measured against image_border, so only a press within its top 25
                // device-independent units, or above it, starts a window drag.
                double v_y = e.MouseDevice.GetPosition(image_border).Y;
                if (v_y < 25)
                {
                    this.DragMove();
                }
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "处理异常：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// Selects the first entry whose Name, IP and Port all match. If none match, the current
        /// selection stays.
        /// </summary>
        public void selectFrontServer(CybeRa.bean.ServerInfo info)
        {
            try
            {
                for (int i = 0; i < comboBox_FrontServer.Items.Count; i++)
                {
                    CybeRa.bean.ServerInfo v_info = comboBox_FrontServer.Items[i] as CybeRa.bean.ServerInfo;
                    if (v_info.Name == info.Name && v_info.IP == info.IP && v_info.Port == info.Port)
                    {
                        comboBox_FrontServer.SelectedIndex = i;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "处理异常：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// Same matching as selectFrontServer, applied to the market server list.
        /// </summary>
        public void selectMarketServer(CybeRa.bean.ServerInfo info)
        {
            try
            {
                for (int i = 0; i < comboBox_MarketServer.Items.Count; i++)
                {
                    CybeRa.bean.ServerInfo v_info = comboBox_MarketServer.Items[i] as CybeRa.bean.ServerInfo;
                    if (v_info.Name == info.Name && v_info.IP == info.IP && v_info.Port == info.Port)
                    {
                        comboBox_MarketServer.SelectedIndex = i;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "处理异常：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void label_testNetSpeed_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TestNetSpeedWin w = new TestNetSpeedWin();
                // Owned by this dialog so it stays on top of it. ShowDialog blocks here until the
                // speed-test window closes.
                w.Owner = this;
                w.ShowDialog();
            }
            catch (Exception ex)
            {
                window.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "处理异常：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
    }
}
