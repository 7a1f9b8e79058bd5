/*
 * Runs a WPF login dialog owned by a MainWindow. It signs in to a trading front server and, in
 * inner-login mode, also lets the user pick market and front servers. On load it fills the server
 * combo boxes from the owner's INI-style configuration dictionaries, restores a remembered user
 * name and password, and locks the fields when a trade connection already exists. Clicking Login
 * or pressing Enter validates the input, then either builds a new CommunicationServer_CITT
 * connection or reuses the owner's existing one to reconnect or log in. Public methods such as
 * SetReceiveText (through setreceivetextboxcallback), do_LoginSuccess and do_loadDataComplete
 * handle the later stages: they save settings, point per-user config paths and finally close the
 * dialog. The ongoingLogin flag and button_Login.IsEnabled are the shared state that stops a
 * second login while one is running.
 */
using CalmBeltFund.Trading.CTP;
using ClassLibrarySocket;
using CommonClassLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CybeRa.bean;
using CybeRa.common;
using System.ComponentModel;
using System.IO;

namespace CybeRa
{
    public partial class LoginInner : Window
    {
        #region 绑定属性
        /// <summary>
        /// Raised by the errorMsg setter; nothing in this class subscribes to it, so any listener
        /// must attach from outside.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate to a local first, so a listener that unsubscribes on another
            // thread between the null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler h = PropertyChanged;
            if (h != null)
            {
                h(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Backing field for errorMsg; only the property setter raises change notification, so
        /// write through the property when bindings must update.
        /// </summary>
        private string ErrorMsg;
        public string errorMsg
        {
            get
            {
                return ErrorMsg;
            }
            set
            {
                // Assigning the value it already holds raises no notification, so repeating the
                // same text does not refresh listeners.
                if (ErrorMsg != value)
                {
                    ErrorMsg = value;
                    OnPropertyChanged("errorMsg");
                }
            }
        }

        private UserInfo defaultUserInfo { get; set; }

        #endregion

        #region 成员变量

        /// <summary>
        /// Win32 entry points for writing and reading INI files; the code in this class reads and
        /// writes its settings through Utils and the owner's dictionaries.
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        private WriteLog exceptionDataLog;
        /// <summary>
        /// Set to SetReceiveText by the constructor; it is the public handle through which status
        /// text reaches that private method.
        /// </summary>
        public SetTextBoxCallBack setreceivetextboxcallback;

        public string exceptionLog = "./data/exceptionLog.txt";

        public List<ServerInfo> marketServerList = new List<ServerInfo>();
        /// <summary>
        /// Backs comboBox_FrontServer with built-in entries plus self-defined ones.
        /// InitFrontServerList replaces it with a new name-sorted list, so a reference kept to the
        /// old list object goes stale.
        /// </summary>
        public List<ServerInfo> frontServerList = new List<ServerInfo>();
        /// <summary>
        /// Holds only the self-defined entries that survived de-duplication against
        /// frontServerList; cleared and rebuilt on each load.
        /// </summary>
        public List<ServerInfo> selfDefineFrontServerList = new List<ServerInfo>();
        private string isMoNiFlag = "";
        public bool hasShowErrorTradeConnection = false;//是否弹窗提示交易连接断开的框
        public bool hasShowErrorMarketConnection = false;//是否弹窗提示行情连接断开的框
        /// <summary>
        /// SetReceiveText compares incoming text with these two strings by exact equality to decide
        /// whether to show an alert. The first says the connection failed and asks the user to
        /// check the network and log in again; the second says the market server has closed. The
        /// text sent to SetReceiveText must match character for character.
        /// </summary>
        public string errorConnectionTradeMsg = "连接失败，请确认网络正常后重新登录！";
        public string errorConnectionMarketMsg = "行情服务器已经关闭";
        public List<LoginResponseInfo> loginInfoList = new List<LoginResponseInfo>();
        public int reconnectFrontNum = 0;//重新尝试连接交易服务器的次数
        public int reconnectMarketNum = 0;//重新尝试连接行情服务器的次数
        public string loglevelFile = "./config/loglevel.ini";
        public int loglevel = 0;//日志级别
        public LoginResponseInfo loginResponseInfo = new LoginResponseInfo();

        #region CITT接口
        DataStream ds = new DataStream();
        /// <summary>
        /// Starts non-signalled and is set in Window_Closing, so any thread waiting on it is
        /// released when the dialog closes.
        /// </summary>
        private ManualResetEvent allDone = new ManualResetEvent(false);

        DataStream dsFront = new DataStream();
        delegate void LoginSuccessDelegate();
        public delegate void SetTextBoxCallBack(String msg);//更新textbox的值
        private delegate void SendLoginInfoDelegate();
        delegate void listenTradeServerDelegate();
        #endregion

        //保存登陆信息
        public MainWindow window;
        /// <summary>
        /// Re-entry guard for button_Login_Click: set on the first click, cleared by failed
        /// validation, the error display methods, SetReceiveText and the connect and login catch
        /// blocks.
        /// </summary>
        public bool ongoingLogin = false;//正在进行登录
        /// <summary>
        /// Built from MainWindow.selfSetting once when the instance is created, so a later change
        /// to selfSetting does not move these paths.
        /// </summary>
        string defaultUserFile = MainWindow.selfSetting + "\\config\\defaultuser.da";

        string ServerSetFile = MainWindow.selfSetting + "\\config\\serverset.ini";
        /// <summary>
        /// 函数参数KeepAlive on。
        /// 【Keepalive是指 Keep  connection  alive 】
        /// 【使用场合一般是用来检测断开的连接的TCP连接（心跳数据包）】
        /// </summary>
        /// <param name="onoff">是否打开Keep Alived功能</param>
        /// <param name="keepalivetime">保持连接（No Response Keep-alive）的时间，以毫秒计算。如果在这个时间内没有数据交换，系统就会发送一个心跳包给对方。</param>
        /// <param name="keepaliveinterval">在KeepAliveTime指定的时间超时后，每次发送Keep-alive消息的间隔时间，以毫秒计算。</param>
        /// <returns>返回byte输入流</returns>
        public static byte[] Keepalive(int onoff, int keepalivetime, int keepaliveinterval)
        {
            // Builds the 12-byte layout of three 32-bit ints in the machine's byte order: on/off,
            // idle time and probe interval at offsets 0, 4 and 8. This is the form
            // Socket.IOControl takes with IOControlCode.KeepAliveValues. For example, (1, 5000,
            // 1000) yields 01 00 00 00, 88 13 00 00, E8 03 00 00 on little-endian hardware.
            byte[] inOptionValues = new byte[12];
            BitConverter.GetBytes(onoff).CopyTo(inOptionValues, 0);
            BitConverter.GetBytes(keepalivetime).CopyTo(inOptionValues, 4);
            BitConverter.GetBytes(keepaliveinterval).CopyTo(inOptionValues, 8);
            return inOptionValues;
        }

        #endregion

        /// <summary>
        /// Enables TCP keep-alive for connections managed by ServicePointManager, with 10000000 ms
        /// (about 2.8 hours) both before the first probe and between probes. It then wires
        /// setreceivetextboxcallback to SetReceiveText. The window field is only assigned in
        /// Window_Loaded, so methods that use it fail before the dialog has loaded.
        /// </summary>
        public LoginInner()
        {
            InitializeComponent();

            //开启与服务器通信的SOCKET连接
            ServicePointManager.SetTcpKeepAlive(true, 10000000, 10000000);

            setreceivetextboxcallback = new SetTextBoxCallBack(SetReceiveText);//初始化更新textbox的值
        }

        /// <summary>
        /// Shows msg in the status label in the success colour. Unlike displayErrorMsg it leaves
        /// ongoingLogin untouched, so a login in progress stays guarded.
        /// </summary>
        public void displaySuccessMsg(string msg)
        {
            try
            {
                label_ErrorMsg.Content = msg;
                label_ErrorMsg.Foreground = Constants.success_Foreground;
            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        /// <summary>
        /// Shows msg in the failure colour and clears ongoingLogin so Login accepts another click;
        /// button_Login.IsEnabled is not changed here.
        /// </summary>
        public void displayErrorMsg(string msg)
        {
            try
            {
                label_ErrorMsg.Content = msg;
                label_ErrorMsg.Foreground = Constants.fail_Foreground;
                ongoingLogin = false;
            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        /// <summary>
        /// 设置返回值
        /// </summary>
        /// <param name="str"></param>
        private void SetReceiveText(String str)
        {
            // Status text goes one of three ways: dropped once while window.mustWaitFailMsgBack is
            // set, turned into a one-time alert after login when data is not loading, or written
            // to the status label before login.
            try
            {
                // The flag is consumed here, so exactly one message is dropped and the next one is
                // handled normally.
                if (window.mustWaitFailMsgBack)
                {
                    window.mustWaitFailMsgBack = false;
                    return;
                }

                // After login only the two connection-lost texts trigger anything. Each alerts
                // once, because its has-shown flag stays true afterwards; any other text only
                // re-enables Login.
                if (window.hasLogin && !window.loadDataFlag)//登录后的行情和交易状态改变
                {
                    if (!hasShowErrorTradeConnection && str.Equals(errorConnectionTradeMsg))
                    {
                        hasShowErrorTradeConnection = true;
                        window.alertMsg(str);
                    }
                    else if (!hasShowErrorMarketConnection && str.Equals(errorConnectionMarketMsg))
                    {
                        hasShowErrorMarketConnection = true;
                        window.alertMsg(str);
                    }
                    button_Login.IsEnabled = true;
                }
                else
                {
                    // Keeps the trade-connection-failure text from replacing another message
                    // already shown. For example, if the label shows a wrong-password message and
                    // str is the failure text, the label is not empty, str equals the failure text
                    // and the label is not that text, so the label stays. Any other str is always
                    // written. A null Content makes ToString throw, and that exception is only
                    // logged.
                    if (Utils.isNull(label_ErrorMsg.Content.ToString()) || str != errorConnectionTradeMsg || Utils.nvl(label_ErrorMsg.Content.ToString()) == errorConnectionTradeMsg)
                    {
                        label_ErrorMsg.Content = str;
                    }
                    // Before login every incoming message ends the attempt: the guard is cleared
                    // and Login is enabled and focused for a retry.
                    ongoingLogin = false;
                    button_Login.IsEnabled = true;
                    button_Login.Focus();
                }
            }
            catch (Exception err)
            {
                logException(err);
            }
        }
        #region 处理客户端与服务器的连接
        /// <summary>
        /// 连接交易服务器FrontServer
        /// </summary>
        private void do_ConnectFrontServer(string userId, string Pwd)
        {
            // Reads the selected entry; its Port holds the BrokerID value stored by
            // InitFrontServerList, not a TCP port. With no selection SelectedIndex is -1, the
            // indexer throws, and the catch re-enables Login.
            try
            {
                string IP = (comboBox_FrontServer.Items[comboBox_FrontServer.SelectedIndex] as ServerInfo).IP;
                string marketIP = (comboBox_FrontServer.Items[comboBox_FrontServer.SelectedIndex] as ServerInfo).MakrketIP;
                string Port = (comboBox_FrontServer.Items[comboBox_FrontServer.SelectedIndex] as ServerInfo).Port;
                // Because the owner's connection is cleared first, a new CommunicationServer_CITT
                // is always built here; doLogin only routes here when no connection object exists.
                window.frontServerConnectionObj_CITT = null;
                if (window.frontServerConnectionObj_CITT == null)
                {
                    displaySuccessMsg("连接中...");
                    window.frontServerConnectionObj_CITT = new CommunicationServer_CITT(userId, Pwd, Port, MainWindow.needChangeCodeFlag);//创建一个线程用于收发数据信息
                    // frontServer, loginInner and mainWin are assigned before start(), so the
                    // started connection already has the server address and both windows.
                    window.frontServerConnectionObj_CITT.frontServer = IP;
                    window.frontServerConnectionObj_CITT.loginInner = this;
                    window.frontServerConnectionObj_CITT.mainWin = this.window;
                    window.frontServerConnectionObj_CITT.start();
                }

                // Unless the owner uses its own market server, the market connection opens
                // straight away with the entry's market address, the same BrokerID and the same
                // credentials.
                if (!window.useOurInnerMarketServerFlag)
                {
                    window.do_connectMarketServerInner(marketIP, Port, userId, Pwd);
                }
            }
            catch (Exception err)
            {
                ongoingLogin = false;
                button_Login.IsEnabled = true;
                logException(err);
            }
        }
        #endregion

        /// <summary>
        /// Runs through Dispatcher.Invoke so it can be called from a non-UI thread; Invoke blocks
        /// the caller until the label is set. Colour and ongoingLogin stay as they are.
        /// </summary>
        private void setMsg(string msg)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                label_ErrorMsg.Content = msg;
            }));
        }

        /// <summary>
        /// 成功消息提示
        /// </summary>
        /// <param name="msg"></param>
        public void showSuccessMsg(string msg)
        {
            // Same effect as displaySuccessMsg. It touches the label directly, so it must run on
            // the UI thread; a cross-thread call throws into the catch.
            try
            {
                label_ErrorMsg.Foreground = Constants.success_Foreground;
                label_ErrorMsg.Content = msg;
            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        /// <summary>
        /// 错误消息提示
        /// </summary>
        /// <param name="msg"></param>
        public void showErrorMsg(string msg)
        {
            // Same effect as displayErrorMsg: failure colour, and ongoingLogin cleared so another
            // attempt can start.
            try
            {
                label_ErrorMsg.Foreground = Constants.fail_Foreground;
                label_ErrorMsg.Content = msg;
                ongoingLogin = false;
            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        /// <summary>
        /// 开始登录，判断有没有连接交易服务器，是否连接配置文件的服务器等
        /// </summary>
        private void doLogin()
        {
            try
            {
                // The first attempt sets the static isInnerTradeConnectedFlag and disables the
                // server combo, so a reused connection keeps the server chosen now.
                if (!MainWindow.isInnerTradeConnectedFlag)
                {
                    MainWindow.isInnerTradeConnectedFlag = true;
                    comboBox_FrontServer.IsEnabled = false;
                }

                displaySuccessMsg("开始登录...");
                bool needConnectFlag = true;
                // An existing connection object is reused rather than rebuilt; only a null object
                // sends control to do_ConnectFrontServer.
                if (window.frontServerConnectionObj_CITT != null)
                {
                    needConnectFlag = false;//没有连接Front服务器
                }

                if (needConnectFlag)
                {
                    do_ConnectFrontServer(textBox_UserId.Text.Trim(), passwordBox_Pwd.Password.Trim());
                }
                else
                {
                    // Updates the reused connection with this window and the trimmed credentials,
                    // and allows login, before acting. If its trade side is not connected,
                    // connectCTP reconnects; otherwise do_login sends the login directly.
                    window.frontServerConnectionObj_CITT.loginInner = this;
                    window.frontServerConnectionObj_CITT.tradeInnerObj.canLogin = true;
                    window.frontServerConnectionObj_CITT.userId = textBox_UserId.Text.Trim();
                    window.frontServerConnectionObj_CITT.pwd = passwordBox_Pwd.Password.Trim();
                    if (!window.frontServerConnectionObj_CITT.tradeInnerObj.IsConnect)
                    {
                        window.frontServerConnectionObj_CITT.connectCTP();
                    }
                    else
                    {
                        window.frontServerConnectionObj_CITT.do_login();
                    }
                }

            }
            catch (Exception err)
            {
                // On failure both the guard and the button are reset so the user can retry.
                logException(err);
                ongoingLogin = false;
                button_Login.IsEnabled = true;
            }
        }

        private void button_Login_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Blocks a second click or Enter press while a login is running; the handler
                // returns without doing anything until the flag is cleared.
                if (!ongoingLogin)
                {
                    ongoingLogin = true;
                }
                else
                {
                    //正在进程登录过程中
                    return;
                }

                if (checkData())
                {
                    doLogin();
                }
                else
                {
                    // Failed validation releases the guard at once, since no connection attempt
                    // was made.
                    button_Login.IsEnabled = true;
                    ongoingLogin = false;
                }
            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        public bool checkData()
        {
            // Both fields are trimmed, so whitespace-only input counts as missing. The user name
            // is checked first, and at most one message box is shown per call.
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
            return true;
        }

        public void do_LoginSuccess()
        {
            // Settings are saved first, so the chosen servers and remembered credentials are
            // stored even if the per-user folder work below throws.
            try
            {
                //保存个人设置
                saveUser();

                // In this mode the user's folder under config is created if missing, and all three
                // contract-selection paths point into it whether or not the files exist yet. For a
                // user named abc the first becomes ...\config\abc\list_heyue_selected.cfg.
                if (MainWindow.InnerLoginFlag)
                {
                    //为每个用户创建一分个人配置文件夹,包括：实盘合约默认选中情况
                    if (!Directory.Exists(MainWindow.selfSetting + "\\config\\" + window.currentUserInner))
                    {
                        Directory.CreateDirectory(MainWindow.selfSetting + "\\config\\" + window.currentUserInner);
                    }
                    window.HeYueSelectedListFile = MainWindow.selfSetting + "\\config\\" + window.currentUserInner + "\\list_heyue_selected.cfg";
                    window.HeYueSelectedListFile2 = MainWindow.selfSetting + "\\config\\" + window.currentUserInner + "\\list_heyue_selected2.cfg";
                    window.HeYueSelectedListFile3 = MainWindow.selfSetting + "\\config\\" + window.currentUserInner + "\\list_heyue_selected3.cfg";
                }
                else
                {
                    // Otherwise each path moves into the user's folder only if that file already
                    // exists, so a missing file leaves the owner's previous path in place.
                    if (Directory.Exists(MainWindow.selfSetting + "\\config\\" + window.currentUserInner))
                    {
                        if (File.Exists(MainWindow.selfSetting + "\\config\\" + window.currentUserInner + "\\list_heyue_selected.cfg"))
                        {
                            window.HeYueSelectedListFile = MainWindow.selfSetting + "\\config\\" + window.currentUserInner + "\\list_heyue_selected.cfg";
                        }
                        if (File.Exists(MainWindow.selfSetting + "\\config\\" + window.currentUserInner + "\\list_heyue_selected2.cfg"))
                        {
                            window.HeYueSelectedListFile2 = MainWindow.selfSetting + "\\config\\" + window.currentUserInner + "\\list_heyue_selected2.cfg";
                        }
                        if (File.Exists(MainWindow.selfSetting + "\\config\\" + window.currentUserInner + "\\list_heyue_selected3.cfg"))
                        {
                            window.HeYueSelectedListFile3 = MainWindow.selfSetting + "\\config\\" + window.currentUserInner + "\\list_heyue_selected3.cfg";
                        }
                    }
                }
            }
            catch (ZDException err1)
            {
                // ZDException and any other exception are handled the same way: Login is
                // re-enabled and the error is logged.
                button_Login.IsEnabled = true;
                logException(err1);
            }
            catch (Exception err)
            {
                button_Login.IsEnabled = true;
                logException(err);
            }
        }

        public void do_loadDataComplete()
        {
            // In inner-login mode this starts the follow-up connections; otherwise it reports
            // success and closes the dialog.
            try
            {
                //连接行情服务器
                if (MainWindow.InnerLoginFlag)
                {
                    // The message server and the history data server connect on background
                    // threads, which do not keep the process alive once the foreground threads
                    // end.
                    Thread thr2 = new Thread(() => window.do_ConnectMsgServer());
                    thr2.IsBackground = true;
                    thr2.Start();

                    //新增IPO历史行情加载
                    Thread thr3 = new Thread(() => window.do_connectMarketHistoryDataServer());
                    thr3.IsBackground = true;
                    thr3.Start();

                    if (MainWindow.InnerLoginFlag)
                    {
                        // With no front connection, or one marked TRADE_NETSTATUS_FAIL, the owner
                        // reconnects. Otherwise nextRequestCommandCode is set first, so it already
                        // holds GetTradeTime when that request goes out.
                        if (window.frontServerConnectionObj == null || window.frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_FAIL)
                        {
                            window.do_ConnectFrontServer();
                        }
                        else
                        {
                            window.nextRequestCommandCode = CommandCode.GetTradeTime;
                            window.do_RequestLoadData(CommandCode.GetTradeTime, false);//再次请求加载服务器时间
                        }
                    }
                }
                else
                {
                    string msg = "资金数据加载成功！";
                    // Dispatcher.Invoke runs the message and Close on the UI thread, so this
                    // branch works when called from a worker thread. Close then triggers
                    // Window_Closing, which sets DialogResult false in this mode.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        displaySuccessMsg(msg);
                        this.Close();
                    }));
                }

            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        private void saveUser()
        {
            // Updates the in-memory dictionary window.selfServersetConfig key by key, then writes
            // it all to window.selfServerSetFile at the end.
            try
            {
                //保存常用的登录用户名密码
                string serverSet = "ServerSet";
                string innerUser = "InnerUser";
                // An unchecked box stores an empty string, which clears any remembered value;
                // Window_Loaded treats an empty value as not remembered and leaves the box
                // unchecked.
                Utils.updateDictionaryValue(serverSet, innerUser, this.checkBox_SaveUser.IsChecked == true ? this.textBox_UserId.Text.Trim() : "", window.selfServersetConfig, true);
                string innerUserPwd = "InnerUserPwd";
                Utils.updateDictionaryValue(serverSet, innerUserPwd, this.checkBox_SavePwd.IsChecked == true ? this.passwordBox_Pwd.Password.Trim() : "", window.selfServersetConfig, true);

                if (MainWindow.InnerLoginFlag)
                {
                    // Addresses are stored as IP:Port, the same form the Init methods compare
                    // against to restore the selection on the next load. Both combos need a
                    // selection, or the indexer throws and Login is re-enabled.
                    string marketSerIP = (comboBox_MarketServer.Items[comboBox_MarketServer.SelectedIndex] as ServerInfo).IP + ":" + (comboBox_MarketServer.Items[comboBox_MarketServer.SelectedIndex] as ServerInfo).Port;
                    window.currMarketServer = marketSerIP;
                    string frontSerIP = (comboBox_FrontServer2.Items[comboBox_FrontServer2.SelectedIndex] as ServerInfo).IP + ":" + (comboBox_FrontServer2.Items[comboBox_FrontServer2.SelectedIndex] as ServerInfo).Port;
                    Utils.updateDictionaryValue(serverSet, "FrontServer", frontSerIP, window.selfServersetConfig, true);
                    Utils.updateDictionaryValue(serverSet, "MarketServer", marketSerIP, window.selfServersetConfig, true);
                    window.currFrontServer = frontSerIP;

                    if (!window.IsMoNiFlag)
                    {
                        // The IndexOf checks stop the live or simulated suffix from being added
                        // twice when the user logs in again.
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
                    window.Title = window.Title + " 当前登录ID：" + window.currentUserInner;
                    window.updateWinTitle();
                }
                // FrontServerInner stores IP:BrokerID of the comboBox_FrontServer entry (its Port
                // holds the BrokerID), which InitFrontServerList matches on the next load.
                // MarketServerInner stores that entry's market address.
                String serverAdd = (comboBox_FrontServer.Items[comboBox_FrontServer.SelectedIndex] as ServerInfo).IP + ":" + (comboBox_FrontServer.Items[comboBox_FrontServer.SelectedIndex] as ServerInfo).Port;
                Utils.updateDictionaryValue(serverSet, "FrontServerInner", serverAdd, window.selfServersetConfig, true);
                string innerMarketServerADD = (comboBox_FrontServer.Items[comboBox_FrontServer.SelectedIndex] as ServerInfo).MakrketIP;
                Utils.updateDictionaryValue(serverSet, "MarketServerInner", innerMarketServerADD, window.selfServersetConfig, true);
                Utils.saveFileContent_UTF8(window.selfServerSetFile, Utils.changeDictionaryToListString(window.selfServersetConfig));
            }
            catch (Exception err)
            {
                logException(err);
                button_Login.IsEnabled = true;
            }
        }

        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // In inner-login mode cancelling also closes the owner; exitNoNoticeFlag is set before
            // window.Close() so the owner's closing code can see it. Otherwise only this dialog
            // closes.
            if (MainWindow.InnerLoginFlag)
            {
                window.exitNoNoticeFlag = true;
                window.Close();
                this.Close();
            }
            else
            {
                this.Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Owner must already be a MainWindow when the dialog loads. Every other method
                // reaches shared state through this field, and until it is set logException drops
                // errors.
                window = (MainWindow)Owner;
                if (!MainWindow.CanUpdateVersionFlag)
                {
                    label_update.Visibility = Visibility.Hidden;
                }

                if (MainWindow.InnerLoginFlag)
                {
                    this.Title = "系统登录";
                    // Grows the window and group box by 20 pixels and shifts the controls below
                    // the server rows down by the same amount, making room for the extra rows
                    // shown only in this mode.
                    int heightAdd = 20;
                    this.Height = this.Height + heightAdd;
                    this.groupBox1.Height = this.groupBox1.Height + heightAdd;
                    checkBox_SavePwd.Margin = new Thickness(checkBox_SavePwd.Margin.Left, checkBox_SavePwd.Margin.Top + heightAdd, checkBox_SavePwd.Margin.Right, checkBox_SavePwd.Margin.Bottom);
                    checkBox_SaveUser.Margin = new Thickness(checkBox_SaveUser.Margin.Left, checkBox_SaveUser.Margin.Top + heightAdd, checkBox_SaveUser.Margin.Right, checkBox_SaveUser.Margin.Bottom);
                    button_Cancel.Margin = new Thickness(button_Cancel.Margin.Left, button_Cancel.Margin.Top + heightAdd, button_Cancel.Margin.Right, button_Cancel.Margin.Bottom);
                    button_Login.Margin = new Thickness(button_Login.Margin.Left, button_Login.Margin.Top + heightAdd, button_Login.Margin.Right, button_Login.Margin.Bottom);
                    label_update.Margin = new Thickness(label_update.Margin.Left, label_update.Margin.Top + heightAdd, label_update.Margin.Right, label_update.Margin.Bottom);
                    label_advanceSet.Margin = new Thickness(label_advanceSet.Margin.Left, label_advanceSet.Margin.Top + heightAdd, label_advanceSet.Margin.Right, label_advanceSet.Margin.Bottom);

                    //行情服务器列表
                    InitFrontServerList2();
                    // The front list is filled before the market list; each restores the
                    // previously saved selection by matching IP:Port.
                    InitMarketServerList();
                }
                else
                {
                    // Outside inner-login mode the market and second front-server rows are hidden,
                    // and this method does not fill their lists.
                    label_MarketServer.Visibility = Visibility.Hidden;
                    comboBox_MarketServer.Visibility = Visibility.Hidden;
                    label_FrontServer2.Visibility = Visibility.Hidden;
                    comboBox_FrontServer2.Visibility = Visibility.Hidden;
                }

                if (!window.IsMoNiFlag)
                {
                    this.Title = this.Title + "（实盘版）";
                }
                else
                {
                    this.Title = this.Title + "（模拟盘版）";
                }
                //交易服务器列表
                InitFrontServerList();

                // An empty saved value leaves its box unchecked; a saved value fills the field and
                // checks its box.
                string innerUser = Utils.getIniValue("ServerSet", "InnerUser", window.selfServersetConfig);
                string innerUserPwd = Utils.getIniValue("ServerSet", "InnerUserPwd", window.selfServersetConfig);
                if (Utils.isNull(innerUser))
                {
                    checkBox_SaveUser.IsChecked = false;
                }
                else
                {
                    checkBox_SaveUser.IsChecked = true;
                    textBox_UserId.Text = innerUser;
                }
                if (Utils.isNull(innerUserPwd))
                {
                    checkBox_SavePwd.IsChecked = false;
                }
                else
                {
                    checkBox_SavePwd.IsChecked = true;
                    passwordBox_Pwd.Password = innerUserPwd;
                }

                // Focus goes to the first empty field, or to Login when both are filled, so Enter
                // submits straight away.
                if (Utils.isNull(textBox_UserId.Text.Trim()))
                {
                    textBox_UserId.Focus();
                }
                else if (Utils.isNull(passwordBox_Pwd.Password.Trim()))
                {
                    passwordBox_Pwd.Focus();
                }
                else
                {
                    button_Login.Focus();
                }

                //用户名已经登录后，
                if (MainWindow.isInnerTradeConnectedFlag)
                {
                    // When a trade connection already exists, the owner's current user and
                    // password are shown and the user, password and server fields are locked,
                    // because doLogin reuses that connection.
                    this.textBox_UserId.Text = window.currentUserInnerTmp;
                    this.passwordBox_Pwd.Password = window.currentUserInnerPwd;
                    this.textBox_UserId.IsReadOnly = true;
                    this.textBox_UserId.IsEnabled = false;
                    this.passwordBox_Pwd.IsEnabled = false;
                    this.comboBox_FrontServer.IsReadOnly = true;
                    this.comboBox_FrontServer.IsEnabled = false;
                }

                // Resets errorMsg through the property, which raises PropertyChanged, and makes
                // the label's DataContext that empty string.
                errorMsg = "";
                label_ErrorMsg.DataContext = errorMsg;

                //设置组件颜色
                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                // Both colour helpers are applied to the root Grid; if Content is not a Grid, the
                // as cast hands them null.
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        public void logException(Exception ex)
        {
            // Errors go to the owner's logger only after Window_Loaded has set window; earlier
            // ones are dropped.
            if (window != null)
                window.logException(ex);
        }

        private void InitMarketServerList()
        {
            try
            {
                // Section names are a prefix plus a 1-based number, e.g. shipan_server1 and
                // shipan_server2 for live, or moni_server1 for simulated. Reading stops at the
                // first section without an IP, or after marketConfig.Count sections, whichever
                // comes first.
                window.marketServerList.Clear();
                string IP = "";
                string PORT = "";
                string Name = "";
                int index = 0;
                string serverPrefix = "";
                if (!window.IsMoNiFlag)
                {
                    serverPrefix = "shipan_server";
                }
                else
                {
                    serverPrefix = "moni_server";
                }

                //加载配置文件里设置的服务器
                for (int i = 0; i < window.marketConfig.Count; i++)
                {
                    index++;
                    IP = Utils.getIniValue(serverPrefix + index, "IP", window.marketConfig);
                    PORT = Utils.getIniValue(serverPrefix + index, "PORT", window.marketConfig);
                    Name = Utils.getIniValue(serverPrefix + index, "NAME", window.marketConfig);
                    if (!Utils.isNull(IP))
                    {
                        ServerInfo s = new ServerInfo();
                        s.IP = IP;
                        s.Port = PORT;
                        if (!Utils.isNull(Name))
                        {
                            // The name is appended to the entry's existing Name value with +=, not
                            // assigned.
                            s.Name += Name;
                        }
                        window.marketServerList.Add(s);
                    }
                    else
                    {
                        break;
                    }
                }

                // ItemsSource is cleared first so that assigning the same list object again
                // rebuilds the items. Index 0 is the default selection.
                this.comboBox_MarketServer.ItemsSource = null;
                this.comboBox_MarketServer.ItemsSource = window.marketServerList;
                this.comboBox_MarketServer.DisplayMemberPath = "Name";
                this.comboBox_MarketServer.SelectedValuePath = "IP";
                this.comboBox_MarketServer.SelectedIndex = 0;

                // The saved MarketServer value (IP:Port) selects the matching entry; with no match
                // the first entry stays selected.
                window.currMarketServer = Utils.getIniValue("ServerSet", "MarketServer", window.selfServersetConfig);

                if (!Utils.isNull(window.currMarketServer))
                {
                    for (int i = 0; i < this.comboBox_MarketServer.Items.Count; i++)
                    {
                        if ((this.comboBox_MarketServer.Items[i] as ServerInfo).IP + ":" + (this.comboBox_MarketServer.Items[i] as ServerInfo).Port == window.currMarketServer)
                        {
                            this.comboBox_MarketServer.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    window.currMarketServer = Utils.getIniValue("ServerSet", "MarketServer", window.selfServersetConfig);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void InitFrontServerList2()
        {
            try
            {
                // Reads only the single section shipan_server1 or moni_server1 from
                // window.frontConfig, so this list holds at most one entry.
                window.frontServerList.Clear();
                string IP = "";
                string PORT = "";
                string Name = "";
                string serverPrefix = "";
                if (!window.IsMoNiFlag)
                {
                    serverPrefix = "shipan_server1";
                }
                else
                {
                    serverPrefix = "moni_server1";
                }

                //加载配置文件里设置的服务器
                IP = Utils.getIniValue(serverPrefix, "IP", window.frontConfig);
                PORT = Utils.getIniValue(serverPrefix, "PORT", window.frontConfig);
                Name = Utils.getIniValue(serverPrefix, "NAME", window.frontConfig);
                if (!Utils.isNull(IP))
                {
                    ServerInfo s = new ServerInfo();
                    s.IP = IP;
                    s.Port = PORT;
                    if (!Utils.isNull(Name))
                    {
                        s.Name += Name;
                    }
                    window.frontServerList.Add(s);
                }
                else
                {
                    // A missing IP in that section is treated as a broken configuration: the user
                    // is told and the dialog closes.
                    System.Windows.Forms.MessageBox.Show("系统配置异常，程序将自动终止！");
                    this.Close();
                    return;
                }

                this.comboBox_FrontServer2.ItemsSource = null;
                this.comboBox_FrontServer2.ItemsSource = window.frontServerList;
                this.comboBox_FrontServer2.DisplayMemberPath = "Name";
                this.comboBox_FrontServer2.SelectedValuePath = "IP";
                this.comboBox_FrontServer2.SelectedIndex = 0;

                // If window.currFrontServer is already set, it selects the matching IP:Port entry.
                // Otherwise it is loaded from the saved FrontServer key, without changing the
                // selection.
                if (!Utils.isNull(window.currFrontServer))
                {
                    for (int i = 0; i < this.comboBox_FrontServer2.Items.Count; i++)
                    {
                        if ((this.comboBox_FrontServer2.Items[i] as ServerInfo).IP + ":" + (this.comboBox_FrontServer2.Items[i] as ServerInfo).Port == window.currFrontServer)
                        {
                            this.comboBox_FrontServer2.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    window.currFrontServer = Utils.getIniValue("ServerSet", "FrontServer", window.selfServersetConfig);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 初始化交易服务器列表，里面包含了行情服务器的地址
        /// </summary>
        private void loadSelefDefineInnerServerConfig()
        {
            try
            {
                // Must run after the built-in entries are in frontServerList, because
                // de-duplication checks against them.
                selfDefineFrontServerList.Clear();
                string IP = "";
                string brokerId = "";
                string Name = "";
                string marketIP = "";
                string serverPrefix = "";
                if (!window.IsMoNiFlag)
                {
                    serverPrefix = "shipan_server";
                }
                else
                {
                    serverPrefix = "moni_server";
                }

                //加载配置文件里设置的服务器
                int defDefIndex = 1;
                // Sections prefix1, prefix2 and so on are read until the first one without an IP.
                // A gap ends the scan, so prefix3 is never read if prefix2 is missing.
                while (true)
                {
                    if (Utils.isNull(Utils.getIniValue(serverPrefix + defDefIndex, "IP", window.frontConfig_inner_selfDefine)))
                    {
                        break;
                    }
                    IP = Utils.getIniValue(serverPrefix + defDefIndex, "IP", window.frontConfig_inner_selfDefine);
                    brokerId = Utils.getIniValue(serverPrefix + defDefIndex, "BrokerID", window.frontConfig_inner_selfDefine);
                    Name = Utils.getIniValue(serverPrefix + defDefIndex, "NAME", window.frontConfig_inner_selfDefine);
                    marketIP = Utils.getIniValue(serverPrefix + defDefIndex, "MarketIP", window.frontConfig_inner_selfDefine);

                    ServerInfo serverInfo = new ServerInfo();
                    serverInfo.IP = IP;
                    // The BrokerID is kept in Port, so the IP:Port strings for these entries are
                    // really IP:BrokerID; section records which INI section the entry came from.
                    serverInfo.Port = brokerId;
                    serverInfo.Name = Name;
                    serverInfo.MakrketIP = marketIP;
                    serverInfo.section = serverPrefix + defDefIndex;

                    // An entry whose IP or Name already appears is skipped entirely. A built-in
                    // entry therefore wins over a self-defined one with the same name, and of two
                    // self-defined entries with one IP only the first is kept.
                    if (frontServerList.FirstOrDefault(p => p.IP == serverInfo.IP || p.Name == serverInfo.Name) == null)
                    {
                        frontServerList.Add(serverInfo);
                        selfDefineFrontServerList.Add(serverInfo);
                    }

                    defDefIndex++;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void InitFrontServerList()
        {
            try
            {
                // Rebuilds the list from scratch on each call. Built-in entries come from
                // window.frontConfig_inner, read as prefix1, prefix2 and so on until the first
                // missing IP, followed by the self-defined ones.
                frontServerList.Clear();
                string IP = "";
                string brokerId = "";
                string Name = "";
                string marketIP = "";
                string serverPrefix = "";
                if (!window.IsMoNiFlag)
                {
                    serverPrefix = "shipan_server";
                }
                else
                {
                    serverPrefix = "moni_server";
                }

                //加载配置文件里设置的服务器
                int index = 1;
                while (true)
                {
                    if (Utils.isNull(Utils.getIniValue(serverPrefix + index, "IP", window.frontConfig_inner)))
                    {
                        break;
                    }
                    IP = Utils.getIniValue(serverPrefix + index, "IP", window.frontConfig_inner);
                    brokerId = Utils.getIniValue(serverPrefix + index, "BrokerID", window.frontConfig_inner);
                    Name = Utils.getIniValue(serverPrefix + index, "NAME", window.frontConfig_inner);
                    marketIP = Utils.getIniValue(serverPrefix + index, "MarketIP", window.frontConfig_inner);

                    ServerInfo s = new ServerInfo();
                    s.IP = IP;
                    s.Port = brokerId;
                    s.Name = Name;
                    s.MakrketIP = marketIP;
                    frontServerList.Add(s);

                    index++;
                }

                //新增自定义交易服务器
                loadSelefDefineInnerServerConfig();

                //按照名称排序
                frontServerList = frontServerList.OrderBy(p => p.Name).ToList<ServerInfo>();

                // The list has just been replaced by a new copy sorted by Name, e.g. B, A, C
                // becomes A, B, C. OrderBy keeps equal names in their original order, so index 0
                // is the alphabetically first server.
                this.comboBox_FrontServer.ItemsSource = null;
                this.comboBox_FrontServer.ItemsSource = frontServerList;
                this.comboBox_FrontServer.DisplayMemberPath = "Name";
                this.comboBox_FrontServer.SelectedValuePath = "IP";
                this.comboBox_FrontServer.SelectedIndex = 0;

                // The saved FrontServerInner value, written by saveUser as IP:BrokerID, reselects
                // the server used last; with no match the first sorted entry stays selected.
                string currentInnerFrontServerIP = Utils.getIniValue("ServerSet", "FrontServerInner", window.selfServersetConfig);
                if (!Utils.isNull(currentInnerFrontServerIP))
                {
                    for (int i = 0; i < this.comboBox_FrontServer.Items.Count; i++)
                    {
                        if ((this.comboBox_FrontServer.Items[i] as ServerInfo).IP + ":" + (this.comboBox_FrontServer.Items[i] as ServerInfo).Port == currentInnerFrontServerIP)
                        {
                            this.comboBox_FrontServer.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Releases anything waiting on allDone, then sets DialogResult true only in
                // inner-login mode with a current user. Setting DialogResult on a window not
                // opened with ShowDialog throws, and that exception is only logged.
                allDone.Set();
                if (MainWindow.InnerLoginFlag && Utils.nvl(window.currentUserInner) != "")
                {
                    this.DialogResult = true;
                }
                else
                {
                    this.DialogResult = false;
                }
            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the user or password box submits: focus moves to Login, then the click
            // handler runs with null arguments, which it does not read. The ongoingLogin guard
            // still applies.
            if (e.Key == Key.Return)
            {
                if (this.textBox_UserId.IsFocused || this.passwordBox_Pwd.IsFocused)
                {
                    button_Login.Focus();
                    button_Login_Click(null, null);
                }
            }
        }


        public bool updateNotice(String msg)
        {
            // Returns true only when the user picks OK; Cancel, closing the box or an exception
            // gives false.
            bool flag = false;
            try
            {
                if (MessageBox.Show(this, msg, "更新提示", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    flag = true;
                }
            }
            catch (Exception err)
            {
                logException(err);
            }
            return flag;
        }

        public bool updateNoticeFail()
        {
            // The result starts true and only an exception sets it false, so the button pressed
            // does not change it.
            var result = true;
            try
            {
                if (MessageBox.Show(this, "系统更新失败，请稍后再试！", "更新提示", MessageBoxButton.OK) == MessageBoxResult.OK)
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                logException(e);
                result = false;
            }
            return result;
        }

        public bool updateNoticeFail(string msg)
        {
            // Same as the overload above, with a message supplied by the caller.
            var result = true;
            try
            {
                if (MessageBox.Show(this, msg, "更新提示", MessageBoxButton.OK) == MessageBoxResult.OK)
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                logException(e);
                result = false;
            }
            return result;
        }

        private void label_update_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {

                // Marks an update check as running and clears the version-received flag before any
                // request goes out.
                window.onCheckUpdateFlag = true;
                window.receivedFlag_Version = false;
                bool netFlag = false;

                // With no front connection, or a failed one, the selected second front server is
                // saved as the default and the owner reconnects. Otherwise the version is
                // requested on the existing connection.
                if (window.frontServerConnectionObj == null || window.frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_FAIL)
                {
                    netFlag = true;
                }

                if (netFlag)
                {
                    //同时修改本地文件系统的默认服务器
                    String serverAdd = ((comboBox_FrontServer2.Items[comboBox_FrontServer2.SelectedIndex] as ServerInfo).IP + ":" + (comboBox_FrontServer2.Items[comboBox_FrontServer2.SelectedIndex] as ServerInfo).Port);
                    Utils.updateDictionaryValue("ServerSet", "FrontServer", serverAdd, window.selfServersetConfig, true);
                    Utils.saveFileContent_UTF8(window.selfServerSetFile, Utils.changeDictionaryToListString(window.selfServersetConfig));
                    window.currFrontServer = serverAdd;//缓存本次提交的地址（有可能保存失败，导致其他地方取值出问题）
                    window.do_ConnectFrontServer();
                }
                else
                {
                    this.label_ErrorMsg.Content = "";
                    window.do_RequestLoadData(CommandCode.GETVERSION, false);
                }

            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        private void label_advanceSet_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens the advanced settings dialog modally, handing it the same owner
                // MainWindow.
                LoginInnerSet loginSet = new LoginInnerSet();
                loginSet.window = window;
                loginSet.ShowDialog();
            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        private void button_config_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the server configuration dialog modally, with this login window as both
                // its owner and its window field.
                InnerServerConfig f = new InnerServerConfig();
                f.Owner = this;
                f.window = this;
                f.ShowDialog();
            }
            catch (Exception err)
            {
                logException(err);
            }
        }
    }
}
