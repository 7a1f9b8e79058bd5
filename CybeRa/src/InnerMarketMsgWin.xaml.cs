/*
 * Runs an external market-data helper process and talks to it through WM_COPYDATA window messages,
 * relaying commands and quotes between it and the owning MainWindow. When the window's handle is
 * created, it starts the helper executable if no matching process is found and waits briefly for
 * it. It then hooks WindowProc into this window and finds the helper's window by title, storing
 * that handle in main.innerMarketHandle. Commands go out as '@'-separated strings through
 * sendMsgToInnerMarket, and replies come back as MarketInfo@ quotes or ErrorInfo@ status codes.
 * Closing the window kills the helper, and every path needs the owner to be a MainWindow.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using CybeRa.common;
using System.IO;
using System.Management;
using CommonClassLib;

namespace CybeRa
{
    /// <summary>
    /// InnerMarketMsgWin.xaml 的交互逻辑
    /// </summary>
    public partial class InnerMarketMsgWin : Window
    {
        /// <summary>
        /// Owning MainWindow, taken from Owner; it provides the helper's window handle, the logger,
        /// stock lookup and the title that is updated.
        /// </summary>
        private MainWindow main;

        /// <summary>
        /// Last user id sent with a login, used by InnerMarketLogout when no id is given.
        /// </summary>
        private string userId = ""; 

        public InnerMarketMsgWin()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                // This cast gives null if the owner is not a MainWindow, and most later calls go
                // through main.
                main = this.Owner as MainWindow;
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }

        }


        protected override void OnSourceInitialized(EventArgs e)
        {
            try
            {
                base.OnSourceInitialized(e);
                // OnSourceInitialized fires before Loaded, so the owner is fetched here too,
                // before any message can arrive.
                if (main == null)
                    main = this.Owner as MainWindow;
                string name = "TestCTPMarket";
                Process[] myarr = Process.GetProcesses();
                if (myarr.Length > 0)
                {
                    bool bl = false;
                    // The name match is by substring, so any process whose name contains the
                    // helper's name counts as running, apart from the exact .vshost name.
                    foreach (Process pro in myarr)
                    {
                        if (pro.ProcessName.IndexOf(name) >= 0 && pro.ProcessName != (name + ".vshost"))
                        {
                            bl = true;
                            break;
                        }
                    }
                    if (!bl)
                    {
                        string homePath = Directory.GetCurrentDirectory();
                        // The helper path is relative to the current working directory, not to the
                        // executable's folder; if the file is missing nothing is started, but the
                        // wait loop below still runs.
                        string fileExe = @"\data\InnerMarket\TestCTPMarket.exe";
                        if (File.Exists(homePath + fileExe))
                        {
                            Process.Start(homePath + fileExe);
                        }
                        int cnt = 0;
                        // Polls for the helper by exact process name; cnt reaches 20 after 19
                        // sleeps of 100 ms, so the wait ends after about 1.9 seconds even if the
                        // helper never appears.
                        while (true)
                        {
                            Process[] arr = Process.GetProcessesByName(name);
                            if (arr.Length > 0)
                            {
                                break;
                            }
                            cnt++;
                            if (cnt < 20)
                            {
                                System.Threading.Thread.Sleep(100);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                // This one-second pause runs on every start, even when the helper was already
                // running, before the hook is added and the helper window is looked up.
                System.Threading.Thread.Sleep(1000);
                win_SourceInitialized(this, e);
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }

        }

        /// <summary>
        /// Receives messages for this window; only WM_COPYDATA is handled, handled is never set,
        /// and zero is always returned, so other processing of the message still goes on.
        /// </summary>
        protected virtual IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)//lParam = 指向COPYDATASTRUCT结构的指针
        {
            //此函数参见MSDN   
            try
            {
                // The raw values are wrapped in a Forms Message so that GetLParam can marshal the
                // lParam pointer into a managed structure.
                System.Windows.Forms.Message m = new System.Windows.Forms.Message();
                m.Msg = msg;
                m.LParam = lParam;
                m.WParam = wParam;
                switch (m.Msg)
                {
                    case SendReceive.WM_COPYDATA:
                        //处理收到的自定义数据   
                        string strMsg = "";
                        // A wParam of -1 marks the form where lpData points to a TestParam
                        // structure holding the text; any other wParam uses the COPYDATASTRUCT
                        // whose lpData is read as a string.
                        if (wParam == (IntPtr)(-1))
                        {
                            SendReceive.Zd_COPYDATASTRUCT mystr1 = (SendReceive.Zd_COPYDATASTRUCT)
                        m.GetLParam(typeof(SendReceive.Zd_COPYDATASTRUCT));
                            SendReceive.TestParam testParam = (SendReceive.TestParam)System.Runtime.InteropServices.
                        Marshal.PtrToStructure(mystr1.lpData, typeof(SendReceive.TestParam));
                            strMsg = Utils.nvl(testParam.Content);
                        }
                        else
                        {
                            SendReceive.COPYDATASTRUCT mystr = new SendReceive.COPYDATASTRUCT();
                            mystr = (SendReceive.COPYDATASTRUCT)m.GetLParam(mystr.GetType());
                            strMsg = Utils.nvl(mystr.lpData);
                        }
                        try
                        {
                            // A quote message is "MarketInfo@" followed by the fields that
                            // MarketInfo.MyReadString parses.
                            if (strMsg.StartsWith("MarketInfo@"))
                            {
                                CommonClassLib.MarketInfo info = new CommonClassLib.MarketInfo();
                                // Substring(11) drops the 11-character "MarketInfo@" prefix.
                                info.MyReadString(strMsg.Substring(11));
                                info.type = "Z";
                                // Quotes for codes that main does not know are dropped without any
                                // log.
                                StockInfo si = main.getStockInfoByCode(info.code);
                                if (si != null)
                                {
                                    // Prices of 10000000 or more are not formatted; for buy, sale
                                    // and current price they are cleared to an empty string, while
                                    // high, low, open and previous close are left as received.
                                    if (Utils.PaseDecimal(info.buyPrice) < 10000000)
                                    {
                                        info.buyPrice = Utils.getFormatMoney_DotLenOld(info.buyPrice, si.dotLength);
                                    }
                                    else info.buyPrice = "";
                                    if (Utils.PaseDecimal(info.salePrice) < 10000000)
                                    {
                                        info.salePrice = Utils.getFormatMoney_DotLenOld(info.salePrice, si.dotLength);
                                    }
                                    else info.salePrice = "";
                                    // When the stock has a nonzero total, currNumber becomes
                                    // filledNum minus that total, only if positive; for example
                                    // filled 1500 and total 1200 give 300, while filled 1200
                                    // leaves currNumber as received.
                                    if (Utils.PaseInt(si.totalNumber) != 0)
                                    {
                                        int newNumber = Utils.PaseInt(info.filledNum) - Utils.PaseInt(si.totalNumber);
                                        if (newNumber > 0)
                                        {
                                            info.currNumber = newNumber.ToString();
                                        }
                                    }
                                    else if (Utils.PaseDecimal(info.currPrice) < 10000000)
                                    {
                                        info.currNumber = "1";
                                    }
                                    if (Utils.PaseDecimal(info.currPrice) < 10000000)
                                    {
                                        info.currPrice = Utils.getFormatMoney_DotLenOld(info.currPrice, si.dotLength);
                                    }
                                    else info.currPrice = "";
                                    if (Utils.PaseDecimal(info.high) < 10000000)
                                    {
                                        info.high = Utils.getFormatMoney_DotLenOld(info.high, si.dotLength);
                                    }
                                    if (Utils.PaseDecimal(info.low) < 10000000)
                                    {
                                        info.low = Utils.getFormatMoney_DotLenOld(info.low, si.dotLength);
                                    }
                                    if (Utils.PaseDecimal(info.open) < 10000000)
                                    {
                                        info.open = Utils.getFormatMoney_DotLenOld(info.open, si.dotLength);
                                    }
                                    if (Utils.PaseDecimal(info.oldClose) < 10000000)
                                    {
                                        info.oldClose = Utils.getFormatMoney_DotLenOld(info.oldClose, si.dotLength);
                                    }
                                    // The formatted quote is handed to the StockInfo.
                                    si.SetMarketData(info);
                                }
                            }
                            else if (strMsg.StartsWith("ErrorInfo@"))
                            {
                                // Status messages are ErrorInfo@code@content, and fewer than three
                                // parts means the message is ignored.
                                string[] arr = strMsg.Split('@');
                                if (arr.Length >= 3)
                                {
                                    string ErrorCode = arr[1];
                                    string content = arr[2];
                                    if ("U0001".Equals(ErrorCode))
                                    {
                                        // On code U0001 the login is sent at once through
                                        // main.MarketLib.
                                        main.MarketLib.MarketLogin();

                                        main.errorMsgLog.log(LogLevel.IMPORTANT, "国内行情连接成功返回:");
                                    }
                                    else if ("U0004".Equals(ErrorCode))
                                    {

                                        main.errorMsgLog.log(LogLevel.IMPORTANT, "国内行情连接登陆成功返回:");
                                        // Title changes run on main's dispatcher so the main
                                        // window's UI is changed on its own thread; the title text
                                        // is swapped in place and then updateWinTitle is called.
                                        main.Dispatcher.Invoke(new Action(() =>
                                        {
                                            string title = main.Title;
                                            title = title.Replace("内盘行情断开", "内盘行情正常");
                                            main.Title = title;
                                            main.updateWinTitle();
                                        }));

                                    }
                                    else if ("U0002".Equals(ErrorCode))
                                    {
                                        // Code U0002 also logs the content and swaps the title
                                        // text the other way; any other code is ignored.
                                        main.errorMsgLog.log(LogLevel.IMPORTANT, "国内行情连接断开返回:ErrorCode=" + ErrorCode + ";content=" + content);

                                        main.Dispatcher.Invoke(new Action(() =>
                                        {
                                            string title = main.Title;
                                            title = title.Replace("内盘行情正常", "内盘行情断开");
                                            main.Title = title;
                                            main.updateWinTitle();
                                        }));
                                    }
                                }
                            }
                        }
                        catch (Exception err)
                        {
                            main.logException(err);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
            System.IntPtr retptr = IntPtr.Zero;
            return retptr;
        }
        /// <summary>
        /// Builds a Connect command; if serverIp holds "host:port" and serverPort is 0, it is
        /// split, so "host:7000" with port 0 sends "Connect@host@7000", and otherwise the given
        /// port is appended.
        /// </summary>
        public void InnerMarketConnect(string serverIp, int serverPort)
        {
            try
            {
                string msg = "";
                if (serverIp.IndexOf(":") > 0 && serverPort == 0)
                {
                    string[] tmpArr = serverIp.Split(':');
                    // Only the first two parts of the split are used, so any text after a second
                    // colon is dropped.
                    msg = "Connect@" + tmpArr[0] + "@" + tmpArr[1];
                }
                else
                {
                    msg = "Connect@" + serverIp + "@" + serverPort;
                }
                sendMsgToInnerMarket(msg);
                main.errorMsgLog.log(LogLevel.IMPORTANT, "开始连接国内行情:" + serverIp);
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
        }
        /// <summary>
        /// Sends "Log@broker@user@password" and keeps the user id for a later logout; the id is
        /// stored even if sending failed, because sendMsgToInnerMarket catches its own errors.
        /// </summary>
        public void InnerMarketLogin(string BrokerID, string userId, string pwd)
        {
            try
            {
                string msg = "Log@" + BrokerID + "@" + userId + "@" + pwd;
                sendMsgToInnerMarket(msg);
                this.userId = userId;
                main.errorMsgLog.log(LogLevel.IMPORTANT, "开始登陆国内行情:" + BrokerID + " " + userId);
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
        }

        public void InnerMarketSubscribeMarketData(CommonClassLib.NetInfo info)
        {
            try
            {
                // Subscription and unsubscription send "ask@" or "unask@" plus the NetInfo text
                // from MyToString.
                string msg = "ask@" + info.MyToString();
                sendMsgToInnerMarket(msg);
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
        }

        public void InnerMarketUnSubscribeMarketData(CommonClassLib.NetInfo info)
        {
            try
            {
                string msg = "unask@" + info.MyToString();
                sendMsgToInnerMarket(msg);
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
        }

        public void InnerMarketLogout(string userId)
        {
            try
            {
                string msg = "";
                // When Utils.isNull reports the argument empty, the id from the last
                // InnerMarketLogin is used.
                if (Utils.isNull(userId))
                {
                    msg = "logOut@" + this.userId;
                }
                else
                {
                    msg = "logOut@" + userId;
                }
                sendMsgToInnerMarket(msg);
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
        }
        /// <summary>
        /// Kills every process whose name is exactly the helper's name; a failure is logged and the
        /// remaining processes are not tried.
        /// </summary>
        private void closeInnerMarketHandle()
        {
            try
            {
                string name = "TestCTPMarket";
                Process[] arr = Process.GetProcessesByName(name);
                if (arr.Length > 0)
                {
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (arr[i].ProcessName == name)
                        {
                            arr[i].Kill();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
        }

        IntPtr selfHandle { get; set; }

        /// <summary>
        /// Sends msg to the helper window as WM_COPYDATA; SendMessage blocks until the helper has
        /// handled it.
        /// </summary>
        public void sendMsgToInnerMarket(string msg)
        {
            try
            {
                IntPtr innerHandle = main.innerMarketHandle;
                // The length is counted in bytes of the system default encoding, and one byte is
                // added to cbData for the string's terminating null.
                byte[] bLen = System.Text.Encoding.Default.GetBytes(msg);
                int len = bLen.Length;
                SendReceive.COPYDATASTRUCT cd = new SendReceive.COPYDATASTRUCT();
                // A stored handle of -1 selects the form that passes this window's handle, found
                // by its title, as wParam; any other handle gets dwData 100 and a zero wParam.
                if (main.innerMarketHandle == new IntPtr(-1))
                {
                    cd.cbData = (uint)(len + 1);
                    cd.lpData = msg;
                    IntPtr sender = SendReceive.FindWindow(null, "InnerMarketMsgWin");
                    IntPtr recv = main.innerMarketHandle;
                    //向CTP层传递MSG,传递自身窗口句柄方式一
                    SendReceive.SendMessage(recv, SendReceive.WM_COPYDATA, sender, ref cd);
                }
                else
                {
                    cd.dwData = (IntPtr)100;
                    cd.lpData = msg;
                    cd.cbData = (uint)(len + 1);
                    //向CTP层传递MSG,传递自身窗口句柄方式二       
                    SendReceive.SendMessage(main.innerMarketHandle, SendReceive.WM_COPYDATA, IntPtr.Zero, ref cd);
                }
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
        }


        /// <summary>
        /// Adds WindowProc as a hook on this window's HwndSource so messages sent to this window
        /// reach it.
        /// </summary>
        protected void win_SourceInitialized(object sender, EventArgs e)
        {
            try
            {
                IntPtr hwnd = new WindowInteropHelper(this).Handle;
                HwndSource.FromHwnd(hwnd).AddHook(new HwndSourceHook(WindowProc));
                // The helper window is only searched for when no handle is stored, so a handle
                // already set, including -1, is kept; if FindWindow finds nothing the handle stays
                // zero.
                if (main.innerMarketHandle == (IntPtr)0)
                {
                    main.innerMarketHandle = SendReceive.FindWindow(null, "CTPSendReceive");
                }
            }
            catch (Exception ex) { main.logException(ex); }
        }
        /// <summary>
        /// Closing this window also kills the helper process started for it.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                closeInnerMarketHandle();
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
        }
    }
}
