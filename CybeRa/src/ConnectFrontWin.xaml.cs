/*
 * Lets the user pick a trade front server from MainWindow's list, measure each server's speed, and
 * connect to the chosen one. On load it takes the owning MainWindow and fills the grid with the
 * items of main.frontServerList. It then preselects the entry matching main.currFrontServer and
 * starts a background speed test, which the test button handler runs again on demand. Connecting
 * saves the chosen address into main.selfServersetConfig and its file, shuts down an open
 * connection, sets main's reconnect flags and calls main.do_ConnectFrontServer. Closing syncs the
 * main window's trade Connect and Disconnect menu items with the connection status, and most
 * handlers send exceptions to main's logger.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using CybeRa.common;
using CybeRa.bean;
using System.ComponentModel;
using System.Net.NetworkInformation;

namespace CybeRa
{
    /// <summary>
    /// ConnectFrontWin.xaml 的交互逻辑
    /// </summary>
    public partial class ConnectFrontWin : Window
    {
        /// <summary>
        /// Owning MainWindow, assigned in Window_Loaded; until then it is null and logException
        /// records nothing.
        /// </summary>
        MainWindow main = null;

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Backing field for the grid's source, filled in Window_Loaded.
        /// </summary>
        private ObservableCollection<ServerInfo> __frontServerInfoList;
        public ObservableCollection<ServerInfo> frontServerInfoList
        {
            get
            {
                return __frontServerInfoList;
            }
            set
            {
                // PropertyChanged is raised only when a different collection instance is assigned,
                // not when items are added.
                if (__frontServerInfoList != value)
                {
                    this.__frontServerInfoList = value;
                    this.OnPropertyChanged("frontServerInfoList");
                }
            }
        }
         private ObservableCollection<ServerInfo> __marketServerInfoList;
         public ObservableCollection<ServerInfo> marketServerInfoList
         {
             get
             {
                 return __marketServerInfoList;
             }
             set
             {
                 if (__marketServerInfoList != value)
                 {
                     this.__marketServerInfoList = value;
                     this.OnPropertyChanged("marketServerInfoList");
                 }
             }
         }

        /// <summary>
        /// Runs the speed test off the UI thread; each test run replaces it with a new worker.
        /// </summary>
        BackgroundWorker loginWorker = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        public ConnectFrontWin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗口关闭时，判断前置连接状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Trade counts as connected only when a connection object exists and its status
                // equals TRADE_NETSTATUS_OK. Any other state, including a null object, enables
                // Connect and disables Disconnect.
                if (main.frontServerConnectionObj != null && main.frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                {
                    main.MenuItem_Connect_Trade.IsEnabled = false;
                    main.MenuItem_disConnect_Trade.IsEnabled = true;
                }
                else
                {
                    main.MenuItem_Connect_Trade.IsEnabled = true;
                    main.MenuItem_disConnect_Trade.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        //窗口加载完成事件
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // main comes from Owner, so this window must be shown with a MainWindow as Owner.
                // Otherwise main stays null, the next access throws, and logException drops the
                // error.
                main = this.Owner as MainWindow;

                frontServerInfoList = new ObservableCollection<ServerInfo>();
                ServerInfo defaultShowInfo = null;
                // The grid holds the same ServerInfo objects as main.frontServerList, so speed and
                // ping values written later are also seen through main's list.
                foreach (ServerInfo item in main.frontServerList)
                {
                    // Clears the speed left over from an earlier opening of the window.
                    item.netSpeed = "";
                    frontServerInfoList.Add(item);
                    // The current server is kept as "IP:Port", so an item with Port 8000 matches
                    // when currFrontServer is its IP followed by ":8000". If several items match,
                    // the last one wins.
                    if (item.IP + ":" + item.Port == main.currFrontServer)
                    {
                        defaultShowInfo = item;
                    }
                }
                this.dataGrid_FrontServer.ItemsSource = frontServerInfoList;
                // With no match, defaultShowInfo is null: selectFrontServer throws inside its own
                // try, logs the error and selects no row, and loading carries on.
                selectFrontServer(defaultShowInfo);

                //设置窗口的显示风格
                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);

                // Starts a speed test as soon as the window opens; null sender and args are fine
                // because the handler reads neither.
                button_test_Click(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        
        //选择当前行
        public void selectFrontServer(ServerInfo info)
        {
            try
            {
                // Rows are compared by Name, IP and Port together; the first row where all three
                // match is selected and the search stops.
                for (int i = 0; i < this.dataGrid_FrontServer.Items.Count; i++)
                {
                    ServerInfo item = this.dataGrid_FrontServer.Items[i] as ServerInfo;
                    if (item.Name == info.Name && item.IP == info.IP && item.Port == info.Port)
                    {
                        this.dataGrid_FrontServer.SelectedIndex = i;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void button_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 日志输出异常
        /// </summary>
        /// <param name="ex"></param>
        private void logException(Exception ex)
        {
            try
            {
                // Forwards to main's logger; any exception from that logger is caught below and
                // discarded, so no catch block in this window rethrows.
                if (main != null) main.logException(ex);
            }
            catch (Exception e)
            {
                e.GetType();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private string getNetSpeed(double speed)
        {
            string speedStr = "";
            try
            {
                // The test result encodes failures as the values -10, -11 and -12, shown as cannot
                // connect, request timeout and cannot resolve. A value of exactly 0 is shown as
                // unreachable.
                if (speed == -10)
                {
                    speedStr = "无法连接";
                }
                else if (speed == -11)
                {
                    speedStr = "请求超时";
                }
                else if (speed == -12)
                {
                    speedStr = "无法解析";
                }
                else if (speed == 0)
                {
                    speedStr = "不通";
                }
                else
                {
                    // Any other value is passed as a string with 1 to
                    // Utils.getFormatMoney_DotLenOld, and "KB/S" is appended to the formatted
                    // text.
                    speedStr = Utils.getFormatMoney_DotLenOld(speed.ToString(),1) + "KB/S";
                }
            }
            catch (Exception ex)
            {
                // If formatting throws, the error is logged and the method returns an empty
                // string.
                logException(ex);
            }
            return speedStr;
        }

        private void button_test_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                
                // Results are cleared on the UI thread before the worker starts, so old values are
                // not shown during the new test.
                foreach (ServerInfo item in this.frontServerInfoList)
                {
                    item.netSpeed = "";
                    item.netPingValue = "";
                   
                }

                //创建线程，用于测试各服务器网速
                loginWorker = new BackgroundWorker();
                loginWorker.WorkerSupportsCancellation = true;
                loginWorker.DoWork += new DoWorkEventHandler((object obj, DoWorkEventArgs args) =>
                {
                    // Servers are tested one after another, each TestNetSpeed.Test call finishing
                    // before the next begins, and results go straight into the shared ServerInfo
                    // objects.
                    foreach (ServerInfo item in this.frontServerInfoList)
                    {
                        string[] speed = TestNetSpeed.Test(item.IP, main);
                        // speed[0] is parsed with Utils.PaseDouble and turned into display text by
                        // getNetSpeed; speed[1] is the ping text, shown as 未知 when empty.
                        item.netSpeed = getNetSpeed(Utils.PaseDouble(speed[0]));
                        item.netPingValue = speed[1]==""?"未知":speed[1];
                        
                    }

                    loginWorker.CancelAsync();
                });
                loginWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 页面显示错误信息
        /// </summary>
        /// <param name="msg"></param>
        public void showErrorMsg(string msg)
        {
            try
            {
                // Re-enables Connect, which button_connect_Click disables, so the user can try
                // again after an error.
                this.label_ErrorMsg.Foreground = Constants.fail_Foreground;
                this.label_ErrorMsg.Content = msg;
                this.button_connect.IsEnabled = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 页面显示状态信息
        /// </summary>
        /// <param name="msg"></param>
        public void showStatusMsg(string msg)
        {
            try
            {
                this.label_ErrorMsg.Foreground = Constants.success_Foreground;
                this.label_ErrorMsg.Content = msg;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void button_connect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when no row is selected; the user is told to choose a server
                // and nothing else changes.
                if (dataGrid_FrontServer.SelectedIndex < 0)
                {
                    showErrorMsg("请先选择要连接的服务器！");
                    return;
                }
                // Connect stays disabled until showErrorMsg turns it back on.
                button_connect.IsEnabled = false;
                showStatusMsg("连接中。。。");
                // Resets main's reconnect counter so a manual connect starts from zero.
                main.canReconnectNum_Front = 0;

                ServerInfo info = this.dataGrid_FrontServer.Items[dataGrid_FrontServer.SelectedIndex] as ServerInfo;
                string newFrontAddress = info.IP + ":" + info.Port;

                //对当前前置进行更改
                if (main.currFrontServer != newFrontAddress)
                {
                    // The order is: update the in-memory dictionary, write the whole dictionary
                    // back to selfServerSetFile as UTF-8, then change currFrontServer. This keeps
                    // the file and main on the same address.
                    Utils.updateDictionaryValue("ServerSet", "FrontServer", newFrontAddress, main.selfServersetConfig);
                    Utils.saveFileContent_UTF8(main.selfServerSetFile, Utils.changeDictionaryToListString(main.selfServersetConfig));
                    main.currFrontServer =newFrontAddress;
                }

                //如果前置已连接，则先掐断之前的
                if (main.frontServerConnectionObj != null && main.frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                {
                    main.frontServerConnectionObj.shutDown();
                }
                // The flags and the disabled menu item are set before do_ConnectFrontServer, so
                // they are already in place when it runs.
                main.needReconnecFlag_FrontServer = true;
                main.frontServerFailNoticed = false;
                main.needReloadTradeData = true;
                main.MenuItem_Connect_Trade.IsEnabled = false;
                main.do_ConnectFrontServer();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
    }
}
