/*
 * Lets the user choose, before logging in, whether the main window uses its own inner market
 * server or the market feed named by the InnerUseCTPMarket setting, and saves that choice. On
 * load, the check box is filled from window.selfServersetConfig. The Login button calls saveUser,
 * which sets window.useOurInnerMarketServerFlag and writes the setting back to
 * window.selfServerSetFile, and then closes the window. The public field window must be assigned
 * before the window is shown, because both load and save read its configuration dictionary and
 * flags, and errors are only logged through it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading;
using CommonClassLib;
using System.Windows.Threading;
using CybeRa.common;
using CybeRa.bean;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Security.Cryptography;
using CTPInvoke;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Management;

namespace CybeRa {
    /// <summary>
    /// LoginInnerSet.xaml 的交互逻辑
    /// </summary>
    public partial class LoginInnerSet : Window {
       
        

        /// <summary>
        /// Backing field for errorMsg; written only through the property so that change
        /// notification fires.
        /// </summary>
        private String ErrorMsg;
        public event PropertyChangedEventHandler PropertyChanged;  

        private void OnPropertyChanged(string propertyName) 
        {  
            // Without subscribers the event is null, so it is raised only when something is
            // listening.
            if (PropertyChanged != null) 
            {  
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));  
            }  
        } 
        
        public string errorMsg
        {
            get { return ErrorMsg; }
            // Assigning an equal string raises no event, so bindings are refreshed only on a real
            // change.
            set { if (ErrorMsg != value) { ErrorMsg = value; OnPropertyChanged("errorMsg"); } }
        }



        private CybeRa.bean.UserInfo defaultUserInfo
        {
            get;
            set;
        }

        public string exceptionLog = "./data/exceptionLog.txt";

         CommonClassLib.WriteLog exceptionDataLog ;
         public MainWindow window;
        public List<CybeRa.bean.ServerInfo> marketServerList = new List<CybeRa.bean.ServerInfo>();
        public List<CybeRa.bean.ServerInfo> frontServerList = new List<CybeRa.bean.ServerInfo>();
        private string isMoNiFlag ="";
               public bool hasShowErrorTradeConnection = false;
        public bool hasShowErrorMarketConnection = false;

        public string errorConnectionTradeMsg = "连接失败，请确认网络正常后重新登录！";
        public string errorConnectionMarketMsg = "行情服务器已经关闭";

        //当前正在建立连接的信息
        public List<LoginResponseInfo> loginInfoList = new List<LoginResponseInfo>();
        //需要重连前置的星星
        public int reconnectFrontNum = 0;
        //需要重连行情的星星
        public int reconnectMarketNum = 0;

        public string loglevelFile = "./config/loglevel.ini";
        public int loglevel = 0;
        public LoginResponseInfo loginResponseInfo = new LoginResponseInfo();
        CommonClassLib.DataStream ds = new CommonClassLib.DataStream();
        private ManualResetEvent allDone = new ManualResetEvent(false);
        CommonClassLib.DataStream dsFront = new CommonClassLib.DataStream();
        public bool ongoingLogin = false;

        public LoginInnerSet()
        {
            InitializeComponent();
        }


        delegate void LoginSuccessDelegate();
        delegate void SendLoginInfoDelegate();
        delegate void listenTradeServerDelegate();
        #region [custom function]
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public delegate void SetTextBoxCallBack(string msg);
        public SetTextBoxCallBack setreceivetextboxcallback;

        string defaultUserFile = MainWindow.selfSetting + "\\config\\defaultuser.da";
        string ServerSetFile = MainWindow.selfSetting + "\\config\\serverset.ini";
        /// <summary>
        /// Maps the check box to the main window flag and persists it: checked sets
        /// useOurInnerMarketServerFlag to false and stores "1", unchecked sets it to true and
        /// stores "0", the same encoding Window_Loaded reads back.
        /// </summary>
        private void saveUser()
        {
            try
            {
                if (checkBox_InnerUseCTPMarket.IsChecked == true)
                {
                    window.useOurInnerMarketServerFlag = false;
                }
                else
                {
                    window.useOurInnerMarketServerFlag = true;
                }
                // The in-memory dictionary is updated first, so the file written on the next line
                // already holds the new value.
                Utils.updateDictionaryValue("ServerSet", "InnerUseCTPMarket", (!window.useOurInnerMarketServerFlag) ? "1" : "0" , window.selfServersetConfig, true);
                Utils.saveFileContent_UTF8(window.selfServerSetFile, Utils.changeDictionaryToListString(window.selfServersetConfig));

                

            }
            catch (Exception ex)
            {
                logException(ex);
                // On failure the Login button is re-enabled, so the user can try again.
                button_Login.IsEnabled = true;
            }
        }
        
        #endregion

        #region button event



        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without saving; Window_Closing still runs and sets DialogResult to true.
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
               
               
                string innerUseCTPMarket = Utils.getIniValue("ServerSet", "InnerUseCTPMarket", window.selfServersetConfig);
                // A missing key counts the same as "1", so a fresh config shows the box checked;
                // "0" or any other value leaves it unchecked.
                if (Utils.isNull(innerUseCTPMarket) || innerUseCTPMarket == "1")
                {
                    checkBox_InnerUseCTPMarket.IsChecked = true;
                }else {
                    checkBox_InnerUseCTPMarket.IsChecked = false;
                }

                if (!window.useInnerLoginAdvanceSetFlag)
                {
                    // With advanced login settings off, the box is locked but still shows the
                    // stored value, and saveUser still writes that value back unchanged.
                    checkBox_InnerUseCTPMarket.IsEnabled = false;
                }


                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
                



            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Sends errors to the main window's logger and swallows any failure while logging; if
        /// window is null, nothing is recorded.
        /// </summary>
        private void logException(Exception ex)
        {
            try
            {
                if (window != null)
                    window.logException(ex);
            }
            catch (Exception ex1)
            {
                ex1.GetType();
            }

        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Every way of closing, including Cancel and the title-bar button, sets
                // DialogResult to true. If the window was not opened with ShowDialog, the setter
                // throws, and that exception is only logged.
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }   
        }

        private void button_Login_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Saving comes before Close so the main window flag is already set when the dialog
                // returns; saveUser catches its own errors, so Close still runs after a failed
                // save.
                saveUser();
                Close();
            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }

        #endregion


    }
}
