/*
 * Lets the user measure the network speed and ping of each front and market server and pick one of
 * each before the window closes. On load, the window takes its owner's main window and copies that
 * window's server entries into two observable lists that back two grids. It then preselects the
 * servers chosen in the login combo boxes and starts a test at once. The test runs on a background
 * worker, writes a speed label and a ping value into every entry, and then returns to the UI
 * thread. There it may select the fastest server in each grid. On closing, the grid selections are
 * passed back to the login form.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CybeRa.common;
using System.Windows.Interop;
using System.ComponentModel;
using System.Collections.ObjectModel;
using CybeRa.bean;

namespace CybeRa
{
    /// <summary>
    /// testnetspeedwin.xaml 的交互逻辑
    /// </summary>
    public partial class TestNetSpeedWin : Window
    {
        /// <summary>
        /// Set in Window_Loaded from the owning Login form; it stays null until then, which is why
        /// logException and Window_Closing check it before use.
        /// </summary>
        private MainWindow main;
        /// <summary>
        /// A new worker is created on every test run; the field holds the most recent one, which
        /// its own DoWork handler uses.
        /// </summary>
        private BackgroundWorker loginWorker = null;

        public TestNetSpeedWin()
        {
            this.InitializeComponent();
        }
        // Declare the PropertyChanged event.
        public event PropertyChangedEventHandler PropertyChanged;
        // NotifyPropertyChanged will raise the PropertyChanged event passing the
        // source property that is being updated.
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Holds the same ServerInfo instances as main.frontServerList (ServerInfo is a reference
        /// type), so the speed and ping values written here also show on the main window's entries.
        /// </summary>
        private ObservableCollection<ServerInfo> FrontServerInfoList;
        public ObservableCollection<ServerInfo> frontServerInfoList
        {
            get { return this.FrontServerInfoList; }
            set
            {
                if (this.FrontServerInfoList != value)
                {
                    this.FrontServerInfoList = value;
                    this.OnPropertyChanged("frontServerInfoList");
                }
            }
        }
        private ObservableCollection<ServerInfo> MarketServerInfoList;
        public ObservableCollection<ServerInfo> marketServerInfoList
        {
            get { return this.MarketServerInfoList; }
            set
            {
                if (this.MarketServerInfoList != value)
                {
                    this.MarketServerInfoList = value;
                    this.OnPropertyChanged("marketServerInfoList");
                }
            }
        }
        /// <summary>
        /// Sends each grid's current selection back to the login form; a grid with no selection
        /// (SelectedIndex -1) leaves that login choice unchanged.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (main != null && main.login != null)
                {
                    if (dataGrid_FrontServer.SelectedIndex >= 0)
                    {
                        main.login.selectFrontServer(dataGrid_FrontServer.SelectedItem as ServerInfo);
                    }
                    if (dataGrid_MarketServer.SelectedIndex >= 0)
                    {
                        main.login.selectMarketServer(dataGrid_MarketServer.SelectedItem as ServerInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// The order matters here: the grids must have their ItemsSource before selectFrontServer
        /// and selectMarketServer scan their Items. The default checkbox must be set before the
        /// first test, because the test reads the checkbox when it finishes.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Assumes the window was opened with a Login form as Owner; any other owner ends
                // in the catch, and the window stays unfilled.
                this.main = (this.Owner as Login).window;
                marketServerInfoList = new ObservableCollection<ServerInfo>();
                frontServerInfoList = new ObservableCollection<ServerInfo>();
                foreach (ServerInfo listItem in main.frontServerList)
                {
                    listItem.netSpeed = "";
                    frontServerInfoList.Add(listItem);
                }
                foreach (ServerInfo listItem in main.marketServerList)
                {
                    listItem.netSpeed = "";
                    marketServerInfoList.Add(listItem);
                }
                dataGrid_FrontServer.ItemsSource = frontServerInfoList;
                dataGrid_MarketServer.ItemsSource = marketServerInfoList;
                selectFrontServer(main.login.comboBox_FrontServer.SelectedItem as ServerInfo);
                selectMarketServer(main.login.comboBox_MarketServer.SelectedItem as ServerInfo);

                // Only the exact string "1" ticks the checkbox; any other value, or no value,
                // leaves it as it is in the XAML.
                string value = common.Utils.getIniValue("ServerSet", "DefaultServer", main.selfServersetConfig);
                if (value == "1")
                {
                    checkbox_default.IsChecked = true;
                }
                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
                // Starts the first measurement as soon as the window is shown, so the user does
                // not have to press the test button.
                button_test_Click(null, null);
                
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// Selects the first row whose Name, IP and Port all equal those of info. If no row
        /// matches, the current selection is kept. Any exception, for example from a null info, is
        /// logged and not rethrown.
        /// </summary>
        public void selectFrontServer(ServerInfo info)
        {
            try{
            for (int i = 0; i < dataGrid_FrontServer.Items.Count; i++)
            {
                ServerInfo listItem = dataGrid_FrontServer.Items[i] as ServerInfo;
                if (listItem.Name == info.Name&&listItem.IP==info.IP&&listItem.Port==info.Port)
                {
                    dataGrid_FrontServer.SelectedIndex = i;
                    break;
                }
            }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// Same matching rule as selectFrontServer, applied to the market grid.
        /// </summary>
        public void selectMarketServer(ServerInfo info)
        {
            try{
            for (int i = 0; i < dataGrid_MarketServer.Items.Count; i++)
            {
                ServerInfo listItem = dataGrid_MarketServer.Items[i] as ServerInfo;
                if (listItem.Name == info.Name && listItem.IP == info.IP && listItem.Port == info.Port)
                {
                    dataGrid_MarketServer.SelectedIndex = i;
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
        }

        private void button_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Passes the exception to the main window's logger and discards any error raised while
        /// logging, so the catch blocks that call this never throw again.
        /// </summary>
        private void logException(Exception ex)
        {
            try
            {
                if (main != null)main.logException(ex);
            }
            catch (Exception exx)
            {
                exx.GetType();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Turns a measured speed into display text. The values -10, -11 and -12 and exactly 0 each
        /// map to a fixed status label. Any other value, including other negatives, goes to a
        /// formatting helper with 1 and gets "KB/S" appended.
        /// </summary>
        private string getNetSpeed(double speed)
        {
            string result = "";
            try
            {
                if (speed == -10)
                {
                    result = "无法连接";
                }
                else if (speed == -11)
                {
                    result = "请求超时";
                }
                else if (speed == -12)
                {
                    result = "无法解析";
                }
                else if (speed == 0)
                {
                    result = "不通";
                }
                else
                {
                    result = common.Utils.getFormatMoney_DotLenOld(speed.ToString(), 1) + "KB/S";
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return result;
        }
        /// <summary>
        /// Clears the old results, then tests every front server and then every market server one
        /// after another on a worker thread. Each entry's speed and ping are filled in as its test
        /// finishes.
        /// </summary>
        private void button_test_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (ServerInfo listItem in frontServerInfoList)
                {
                    listItem.netSpeed = "";
                    listItem.netPingValue = "";
                }
                foreach (ServerInfo listItem in marketServerInfoList)
                {
                    listItem.netSpeed = "";
                    listItem.netPingValue = "";
                }
                loginWorker = new BackgroundWorker();
                loginWorker.WorkerSupportsCancellation = true;
                loginWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(
                    (obj, args) =>
                    {
                        // The best speed starts at 0, so only a strictly positive speed can win.
                        // Status codes and 0 never do, and the index stays -1 when no server
                        // responds.
                        double maxSpeed = 0;
                        int maxSpeedFrontServerIndex = -1;
                        for (int i = 0; i < frontServerInfoList.Count; i++)
                        {
                            string[] speedPing = TestNetSpeed.Test(frontServerInfoList[i].IP, main);
                            double speed = Utils.PaseDouble(speedPing[0]);
                            // A strict comparison keeps the first of equal speeds. For example,
                            // speeds 120, -11, 300, 300 give maxSpeedFrontServerIndex 2.
                            if (speed > maxSpeed)
                            {
                                maxSpeed = speed;
                                maxSpeedFrontServerIndex = i;
                            }
                            frontServerInfoList[i].netSpeed = getNetSpeed(speed);
                            // An empty ping string from the test is shown as a fixed "unknown"
                            // label.
                            frontServerInfoList[i].netPingValue = speedPing[1] == "" ? "未知" : speedPing[1];
                        }
                        double marketMaxSpeed = 0;
                        int maxSpeedMarketServerIndex = -1;
                        for (int i = 0; i < marketServerInfoList.Count; i++)
                        {
                            string[] speedPing = TestNetSpeed.Test(marketServerInfoList[i].IP, main);
                            double speed = Utils.PaseDouble(speedPing[0]);
                            if (speed > marketMaxSpeed)
                            {
                                marketMaxSpeed = speed;
                                maxSpeedMarketServerIndex = i;
                            }
                            marketServerInfoList[i].netSpeed = getNetSpeed(speed);
                            marketServerInfoList[i].netPingValue = speedPing[1] == "" ? "未知" : speedPing[1];
                        }
                        // Runs only after both loops are done, so it only sets the worker's
                        // cancellation-pending flag.
                        loginWorker.CancelAsync();
                        // Grid selection and button state must be changed on the UI thread; Invoke
                        // blocks the worker until this has run.
                        this.Dispatcher.Invoke(
                            new Action(() =>
                            {
                                button_test.IsEnabled = true;
                                // The checkbox is read now, at the end of the test, so a change
                                // made while the test is running still takes effect.
                                if (checkbox_default.IsChecked == true)
                                {
                                    if (maxSpeedFrontServerIndex >= 0)
                                    {
                                        dataGrid_FrontServer.SelectedIndex = maxSpeedFrontServerIndex;
                                    }
                                    if (maxSpeedMarketServerIndex >= 0)
                                    {
                                        dataGrid_MarketServer.SelectedIndex = maxSpeedMarketServerIndex;
                                    }
                                }
                            }),null);
                    });
                loginWorker.RunWorkerAsync();
                // Disabled after the worker is started and enabled again in the Dispatcher
                // callback, so the user cannot start a second run over the first one.
                button_test.IsEnabled = false;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Updates the in-memory setting first and then writes the whole dictionary to the settings
        /// file, so the saved file always contains the new "1" or "0".
        /// </summary>
        private void checkbox_default_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CybeRa.common.Utils.updateDictionaryValue("ServerSet", "DefaultServer", checkbox_default.IsChecked == true ? "1" : "0", main.selfServersetConfig, true);
                CybeRa.common.Utils.saveFileContent_UTF8(main.selfServerSetFile, CybeRa.common.Utils.changeDictionaryToListString(main.selfServersetConfig));
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

}
}
