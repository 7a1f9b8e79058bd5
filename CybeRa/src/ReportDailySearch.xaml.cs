/*
 * Builds a client's daily settlement statement. Search_Click checks the trade date and warns when
 * the prior day's settlement may be unfinished. It then sends a ReportSettleDaily request through
 * the main window's server connection. Each server reply is routed by receivedSearchData, using
 * its todayCanUse tag, into one of eight lists and sets that list's flag; initData must run before
 * every request so stale lists and flags are cleared. When all eight flags are set, a background
 * task drives Excel through COM to fill a worksheet, save it as .xls and export PDF, falling back
 * to XPS, then opens the result on the UI thread. Company details and notice lines come from ini
 * files under the data folder at load time, and the temporary output folder is removed when the
 * window closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Threading.Tasks;
using CommonClassLib;
using System.Windows.Threading;
using System.Printing;
using System.Windows.Media.Effects;
using System.Reflection;
using System.Diagnostics;
using System.Security.Cryptography;
using CommonFunction;
using CybeRa.common;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

namespace CybeRa
{
    /// <summary>
    /// ReportDailySearch.xaml 的交互逻辑
    /// </summary>
    public partial class ReportDailySearch : Window
    {
        /// <summary>
        /// Logger taken from the owning MainWindow in Window_Loaded; it stays null when the window
        /// has no MainWindow owner.
        /// </summary>
        CommonClassLib.WriteLog exceptionMsgLog = null;
        /// <summary>
        /// Owning main window, set in Window_Loaded. It supplies the current user, the server
        /// connection, the exchange list and exception logging, so most handlers need it to be
        /// non-null.
        /// </summary>
        private MainWindow mainWin = null;
        /// <summary>
        /// Passed together to _lopen in IsFileInUse: read-write access combined with no sharing
        /// restriction (2 | 0x40 = 0x42).
        /// </summary>
        public const int OF_READWRITE = 2;
        public const int OF_SHARE_DENY_NONE = 0x40;


        /// <summary>
        /// Win32 open call used only by IsFileInUse; the result is compared with HFILE_ERROR (-1)
        /// to detect failure.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr _lopen(string lpPathName, int iReadWrite);
        [DllImport("kernel32.dll")]
        public static extern bool CloseHandle(IntPtr hObject);
        /// <summary>
        /// Notice lines read from important.ini at load time, one entry per two-part "key=value"
        /// line.
        /// </summary>
        private List<string> importantInfoList = new List<string>();
        /// <summary>
        /// Failure value of _lopen, compared against in IsFileInUse.
        /// </summary>
        public readonly IntPtr HFILE_ERROR = new IntPtr(-1);
        /// <summary>
        /// Trade date text of the current request. Search_Click sets it and initData clears it; it
        /// is parsed as the report date once all replies arrive, so it must stay unchanged until
        /// then.
        /// </summary>
        public string settleDate = "";

        /// <summary>
        /// Per-reply completion flags. receivedSearchData sets each one when its reply type
        /// arrives, even if parsing failed, and initData clears them. isAllDataReceived requires
        /// all eight.
        /// </summary>
        public bool SettleClientBaseInfoListFlag = false;
        public bool ClientCashListFlag = false;
        public bool SettleMatchListFlag = false;
        public bool SettleDeliveryListFlag = false;
        public bool SettleTHoldListFlag = false;
        public bool SettleTyHoldListFlag = false;
        public bool SettleCoverListFlag = false;
        public bool SettleUnExpiredCoverListFlag = false;

        /// <summary>
        /// Reset by initData but not part of the completion check in isAllDataReceived.
        /// </summary>
        public bool defaultDepositListFlag = false;
        /// <summary>
        /// Report data filled by receivedSearchData; each list is replaced wholesale by the parsed
        /// reply, not appended to.
        /// </summary>
        public List<CommonClassLib.SettleClientBaseInfo> SettleClientBaseInfoList = new List<CommonClassLib.SettleClientBaseInfo>();
        public List<CommonClassLib.ClientCash> ClientCashList = new List<CommonClassLib.ClientCash>();
        public List<CommonClassLib.SettleMatch> SettleMatchList = new List<CommonClassLib.SettleMatch>();
        public List<CommonClassLib.SettleDelivery> SettleDeliveryList = new List<CommonClassLib.SettleDelivery>();
        public List<CommonClassLib.SettleTHold> SettleTHoldList = new List<CommonClassLib.SettleTHold>();
        public List<CommonClassLib.SettleTyHold> SettleTyHoldList = new List<CommonClassLib.SettleTyHold>();
        public List<CommonClassLib.SettleCover> SettleCoverList = new List<CommonClassLib.SettleCover>();
        /// <summary>
        /// Holds SettleCover records too, but after parsing only rows whose exchange is "LME" are
        /// kept.
        /// </summary>
        public List<CommonClassLib.SettleCover> SettleUnExpiredCoverList = new List<CommonClassLib.SettleCover>();

        /// <summary>
        /// Read by showPdf and showExcel: once true, a finished report is not opened. Search_Click
        /// resets it to false before sending.
        /// </summary>
        private bool canceledFlag = false;

        private int size = 65;

        private int logWidth = 100;
        private int logHeight = 50;
        /// <summary>
        /// Relative to the program directory, like the other data files used here.
        /// </summary>
        private string logPath = "\\data\\LOGO.jpg";

        /// <summary>
        /// Company details filled from company.ini in Window_Loaded; each stays empty when its key
        /// is absent.
        /// </summary>
        private string companyNmEn="";
        private string companyNmCn = "";
        private string companyAddress = "";
        private string companyTelphone = "";
        private string companyFax = "";
        private string companyCenterNo = "";

        public ReportDailySearch()
        {
            InitializeComponent();
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing lists and flags first ensures replies to an earlier query cannot count
                // toward this one.
                this.initData();
                if (common.Utils.isNull(tradeDate.Text))
                {
                    System.Windows.Forms.MessageBox.Show("请选择交易日期！", "日报表查询提示");
                    this.tradeDate.Focus();
                    return;
                }
                DateTime dt = DateTime.Parse(tradeDate.Text);
                DateTime now = DateTime.Now;
                // DayOfWeek.ToString() gives the English enum name regardless of culture, so the
                // comparison with "Friday" is stable.
                string week = dt.DayOfWeek.ToString();
                bool flag = false;
                // Works out the next trading day after the chosen date. Friday jumps three days to
                // Monday and any other day moves one day; e.g. a Thursday gives Friday, and a
                // Friday gives the following Monday.
                if (week == "Friday")
                {
                    dt = dt.AddDays(3);
                }
                else
                {
                    dt = dt.AddDays(1);
                }
                // If that next trading day is today, settlement for the chosen date may not be
                // finished yet. The user must then confirm viewing a preliminary statement; Cancel
                // is the default button and returns focus to the date box.
                if (dt.ToString("yyyyMMdd") == now.ToString("yyyyMMdd"))
                {
                    flag = true;
                }
                if (flag)
                {
                    //由于上一个交易日的结算工作尚未完成，此报表导出为预结单，仅供参考，最终真实版请以邮箱收到的结单为准。您确定还要查看吗？

                    if (System.Windows.Forms.MessageBox.Show("由于上一个交易日的结算工作尚未完成，此报表导出为预结单，仅供参考，最终真实版请以邮箱收到的结单为准。您确定还要查看吗？", "日报表查询提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        this.tradeDate.Focus();
                        return;
                    }
                }
                // The request carries the user as client number and the date text twice: in
                // localSystemCode and inside the serialized SettleDailyReqInfo payload.
                NetInfo obj = new NetInfo();
                obj.code = CommandCode.ReportSettleDaily;
                obj.clientNo = this.mainWin.currentUser;
                obj.localSystemCode = this.tradeDate.Text;
                // Kept for receivedSearchData, which parses it as the report date.
                this.settleDate = obj.localSystemCode;

                SettleDailyReqInfo info = new SettleDailyReqInfo();
                info.FClientNo = this.mainWin.currentUser;
                info.TradeDateBegin = this.tradeDate.Text;
                obj.infoT = info.MyToString();
                // Sends only when the connection reports the OK status; otherwise the user is told
                // to log in again and nothing is sent.
                if (mainWin.msgServerConnectionObj != null && mainWin.msgServerConnectionObj.connection_status == CybeRa.common.Constants.TRADE_NETSTATUS_OK)
                {
                    this.canceledFlag = false;
                    // Shows the waiting panel, sized to the window height less 40 pixels, with
                    // focus on its cancel button while replies arrive.
                    this.groupbox_msg.Visibility = Visibility.Visible;
                    this.groupbox_msg.Height = this.ActualHeight - 40;
                    this.button_cancel.Focus();
                    this.mainWin.msgServerConnectionObj.SendData(obj);
                    this.mainWin.requestInfoLog.log(CommonClassLib.LogLevel.IMPORTANT, obj.MyToString());
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("服务器连接已断开，请重新登录后再查询！", "日报表查询提示");
                    return;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #region 这个函数可用来判断某文件是否正在被打开
        /// <summary>  
        /// 这个函数可用来判断某文件是否正在被打开  
        /// </summary>  
        /// <param name="fileName">文件路径</param>  
        /// <returns>返回文件是否正在被打开</returns>  
        public bool IsFileInUse(string fileName)
        {
            try
            {
                // Tries to open the file for read-write. Failure is taken to mean another process
                // holds it; on success the handle is closed at once. An exception is logged and
                // treated as not in use.
                IntPtr vHandle = _lopen(fileName, OF_READWRITE | OF_SHARE_DENY_NONE);
                if (vHandle == HFILE_ERROR)
                {
                    return true;
                }
                CloseHandle(vHandle);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return false;
        }
        #endregion
        private void button_close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
               
                if (this.Owner != null)
                {
                    this.mainWin = this.Owner as MainWindow;
                    this.exceptionMsgLog = this.mainWin.exceptionMsgLog;
                }
               
                //公司信息
                string file = CommonFunction.CommonFunction.getCurrentDir() + "\\data\\company.ini";
                // Each line is "KEY=value". A line that splits into anything other than exactly
                // two parts is skipped, which includes lines with no '=' or with '=' inside the
                // value; unknown keys are ignored.
                string[] fileConnect = CybeRa.common.Utils.getFileContent(file);
               
                if (fileConnect != null)
                {
                    foreach (string temp in fileConnect)
                    {
                        string[] objArray = temp.Split('=');
                        if (objArray.Length == 2)
                        {
                            if (objArray[0] == "NAME_EN")
                            {
                                this.companyNmEn = objArray[1];
                            }
                            else if (objArray[0] == "NAME_CN")
                            {
                                this.companyNmCn = objArray[1];
                            }
                            else if (objArray[0] == "ADDRESS")
                            {
                                this.companyAddress = objArray[1];
                            }
                            else if (objArray[0] == "TEL")
                            {
                                this.companyTelphone = objArray[1];
                            }
                            else if (objArray[0] == "FAX")
                            {
                                this.companyFax = objArray[1];
                            }
                            else if (objArray[0] == "CENTER_NO")
                            {
                                this.companyCenterNo = objArray[1];
                            }
                        }
                    }
                }

                //重要提示信息
                this.importantInfoList = new  List<string>();
                // The list is rebuilt from important.ini, keeping only the value part of each
                // two-part line in file order. "&nbps;" in a value becomes a space.
                string fileB = CommonFunction.CommonFunction.getCurrentDir() + "\\data\\important.ini";
                string[] fileConnectB = CybeRa.common.Utils.getFileContent(fileB);
                if (fileConnectB != null)
                {
                    foreach (string temp in fileConnectB)
                    {
                        string[] objArray = temp.Split('=');
                        if (objArray.Length == 2)
                        {
                            this.importantInfoList.Add(objArray[1].Replace("&nbps;"," "));
                        }
                    }
                }

                // Applies the shared window and button colours to the root Grid of the window's
                // content.
                common.Utils.setFontColor(this.Content as System.Windows.Controls.Grid, common.Constants.window_Foreground, common.Constants.window_Background);
                common.Utils.setButtonColor(this.Content as System.Windows.Controls.Grid, common.Constants.button_Foreground, common.Constants.button_Background);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        ///  获取Local_Machine下面office相关信息，如office版本号，安装路径
        /// </summary>
        /// <param name="Path"></param>
        /// <param name="Version"></param>
        public static void GetOfficePath(out string Path, out string Version)
        {
            // Reads the Path value under the Office 14.0 InstallRoot registry key. Version is set
            // to "office2010" before the read, so it keeps that value even when the key is
            // missing. In that case Path stays empty, because the null subkey throws and the
            // exception is swallowed.
            string _Path = "";
            string _Version = "";
             string _temp = "Path";
            object _z = null;
            Microsoft.Win32.RegistryValueKind _valueKind;
            Microsoft.Win32.RegistryKey localMachine = null;
            Microsoft.Win32.RegistryKey subKey = null;

            try
            {
                localMachine = Microsoft.Win32.Registry.LocalMachine;
                // subKey is null at this point, so the 14.0 key is the only one tried.
                if (subKey == null)
                {
                    subKey = localMachine.OpenSubKey("SOFTWARE\\Microsoft\\Office\\14.0\\Common\\InstallRoot", false);
                    _Version = "office2010";
                    _temp = "Path";
                }
                _z = subKey.GetValue(_temp);
                _valueKind = subKey.GetValueKind(_temp);
                // Path is taken only when the stored value is a registry string.
                if (_valueKind == Microsoft.Win32.RegistryValueKind.String)
                {
                    _Path = _z.ToString();
                }
            }
            catch (System.Security.SecurityException)
            {

            }
            catch (Exception)
            {
                
            }
            finally
            {
                // Both keys are closed in finally, whether the read succeeded or not.
                if (localMachine != null)
                {
                    localMachine.Close();
                    localMachine = null;
                }
                if (subKey != null)
                {
                    subKey.Close();
                    subKey = null;
                }

            }

            // The out parameters are assigned only here, after cleanup, so callers always receive
            // values even when the read failed.
            Path = _Path;
            Version= _Version;

        }
       

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Deletes the temporary report folder with everything in it, including the
                // generated .xls, .pdf and .xps files, before setting DialogResult.
                string folderName = CommonFunction.CommonFunction.getCurrentDir() + "\\data\\tmp\\";
                if (System.IO.Directory.Exists(folderName))
                {
                    System.IO.Directory.Delete(folderName, true);
                }
                this.DialogResult = true;
            }
            catch(Exception ex)
            {
                logException(ex);
            }
        }

        //记录日志
        public void logException(Exception ex)
        {
            try
            {
                // Forwards to the main window's logger. Without mainWin the exception is dropped,
                // and any failure while logging is swallowed so callers' catch blocks never throw.
                if (this.mainWin != null)
                {
                    this.mainWin.logException(ex);
                }
            }
            catch (Exception)
            {
            }
        }

        //所有查询数据接收完成需标示
        public bool isAllDataReceived()
        {
            // True only when all eight reply flags are set; the order in which replies arrive does
            // not matter.
            if (SettleClientBaseInfoListFlag && ClientCashListFlag && SettleMatchListFlag && SettleDeliveryListFlag
                && SettleTHoldListFlag && SettleTyHoldListFlag && SettleCoverListFlag && SettleUnExpiredCoverListFlag
                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //初始化数据
        public void initData()
        {
            try
            {
                // Called at the start of each search so the new request starts from empty lists,
                // cleared flags and no date.
                this.SettleClientBaseInfoList.Clear();
                this.ClientCashList.Clear();
                this.SettleMatchList.Clear();
                this.SettleDeliveryList.Clear();
                this.SettleTHoldList.Clear();
                this.SettleTyHoldList.Clear();
                this.SettleCoverList.Clear();
                this.SettleUnExpiredCoverList.Clear();

                SettleClientBaseInfoListFlag = false;
                ClientCashListFlag = false;
                SettleMatchListFlag = false;
                SettleDeliveryListFlag = false;
                SettleTHoldListFlag = false;
                SettleTyHoldListFlag = false;
                SettleCoverListFlag = false;
                SettleUnExpiredCoverListFlag = false;

                defaultDepositListFlag = false;
                this.settleDate = "";
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        //Socket返回的数据
        public void receivedSearchData(CommonClassLib.NetInfo obj)
        {
            try
            {
                // Dispatches on todayCanUse, the reply type tag. A tag matching none of the
                // branches changes nothing but still reaches the completion check below.
                if (obj.todayCanUse == "SettleClientBaseInfo")
                {
                     //获取会员资金信息
                    try
                    {
                        // Parses infoT using the type's property list from MyPropToString. On a
                        // parse error the previous list is kept and the flag is still set, so one
                        // bad reply does not stall the report.
                        SettleClientBaseInfoList = CommonFunction.CommonFunction.ObjectListFromString<SettleClientBaseInfo>(CommonClassLib.SettleClientBaseInfo.MyPropToString(), obj.infoT);

                        if (SettleClientBaseInfoList != null && SettleClientBaseInfoList.Count > 0)
                        {
                            foreach (SettleClientBaseInfo SettleClientBaseInfoModel in SettleClientBaseInfoList)
                            {
                                // Backticks in each postal address become "@". The first record's
                                // address is later passed to the report.
                                SettleClientBaseInfoModel.FPostAddress = SettleClientBaseInfoModel.FPostAddress.Replace("`","@");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        logException(ex);
                    }

                    this.SettleClientBaseInfoListFlag = true;

                    // UI labels are updated through Dispatcher.Invoke, so this method can run on a
                    // thread other than the window's.
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            this.label_msg.Content = "资金数据加载完成。。。";
                        }));
                }
                else if (obj.todayCanUse == "ClientCash")
                {
                    //获取出入金信息
                    try
                    {
                        ClientCashList = CommonFunction.CommonFunction.ObjectListFromString<ClientCash>(CommonClassLib.ClientCash.MyPropToString(), obj.infoT);
                    }
                    catch (Exception ex)
                    {
                        logException(ex);
                    }

                    this.ClientCashListFlag = true;

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.label_msg.Content = "出入金数据加载完成。。。";
                    }));
                }
                else if (obj.todayCanUse == "SettleMatch")
                {
                    try
                    {
                        SettleMatchList = CommonFunction.CommonFunction.ObjectListFromString<SettleMatch>(CommonClassLib.SettleMatch.MyPropToString(), obj.infoT);
                    }
                    catch (Exception ex)
                    {
                        logException(ex);
                    }

                    // Normalises direction codes for display: "1" becomes "B", and any other
                    // value, including empty, becomes "S".
                    foreach (SettleMatch SettleMatchModel in SettleMatchList)
                    {
                        if (SettleMatchModel.FDirect == "1")
                        {
                            SettleMatchModel.FDirect = "B";
                        }
                        else
                        {
                            SettleMatchModel.FDirect = "S";
                        }
                    }
                    this.SettleMatchListFlag = true;

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.label_msg.Content = "成交数据加载完成。。。";
                    }));
                }
                else if (obj.todayCanUse == "SettleDelivery")
                {
                    try
                    {
                        SettleDeliveryList = CommonFunction.CommonFunction.ObjectListFromString<SettleDelivery>(CommonClassLib.SettleDelivery.MyPropToString(), obj.infoT);
                    }
                    catch (Exception ex)
                    {
                        logException(ex);
                    }
                    // Same direction mapping as for matches: "1" becomes "B", and anything else
                    // becomes "S".
                    foreach (SettleDelivery SettleDeliveryModel in SettleDeliveryList)
                    {
                        if (SettleDeliveryModel.FDirect == "1")
                        {
                            SettleDeliveryModel.FDirect = "B";
                        }
                        else
                        {
                            SettleDeliveryModel.FDirect = "S";
                        }
                    }
                    SettleDeliveryListFlag = true;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.label_msg.Content = "交割数据加载完成。。。";
                    }));
                }
                else if (obj.todayCanUse == "SettleTHold")
                {
                    try
                    {
                        SettleTHoldList = CommonFunction.CommonFunction.ObjectListFromString<SettleTHold>(CommonClassLib.SettleTHold.MyPropToString(), obj.infoT);
                    }
                    catch (Exception ex)
                    {
                        logException(ex);
                    }
                    this.SettleTHoldListFlag = true;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.label_msg.Content = "持仓数据加载完成。。。";
                    }));
                }
                else if (obj.todayCanUse == "SettleTyHold")
                {
                    try
                    {
                        SettleTyHoldList = CommonFunction.CommonFunction.ObjectListFromString<SettleTyHold>(CommonClassLib.SettleTyHold.MyPropToString(), obj.infoT);
                    }
                    catch (Exception ex)
                    {
                        logException(ex);
                    }
                    // This reply sets its flag without updating the progress label.
                    this.SettleTyHoldListFlag = true;
                }
                else if (obj.todayCanUse == "SettleCover")
                {
                    try
                    {
                        SettleCoverList = CommonFunction.CommonFunction.ObjectListFromString<SettleCover>(CommonClassLib.SettleCover.MyPropToString(), obj.infoT);
                    }
                    catch (Exception ex)
                    {
                        logException(ex);
                    }
                    this.SettleCoverListFlag = true;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.label_msg.Content = "平仓数据加载完成。。。";
                    }));
                }
                else if (obj.todayCanUse == "SettleUnExpiredCover")
                {
                    try
                    {
                        SettleUnExpiredCoverList = CommonFunction.CommonFunction.ObjectListFromString<SettleCover>(CommonClassLib.SettleCover.MyPropToString(), obj.infoT);
                    }
                    catch (Exception ex)
                    {
                        logException(ex);
                    }
                    // Walks backwards so removing an entry does not shift indexes still to be
                    // visited. Rows whose exchange is not "LME" are dropped; e.g. rows for LME, X
                    // and LME leave two.
                    for (int i = SettleUnExpiredCoverList.Count - 1; i >= 0; i--)
                    {
                        if (SettleUnExpiredCoverList[i].FExchangeNo != "LME")
                        {
                            SettleUnExpiredCoverList.Remove(SettleUnExpiredCoverList[i]);
                        }
                    }
                    this.SettleUnExpiredCoverListFlag = true;

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.label_msg.Content = "未到期平仓数据加载完成。。。";
                    }));
                }

                // Checked after every reply; the report is built once the last of the eight flags
                // is set.
                if (isAllDataReceived())
                {

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.label_msg.Content = "数据加载完成，正在生成报表，请耐心等待。。。";
                    }));

                    // Client number and name come from the main window. The address comes from the
                    // first base-info record, or is empty when none arrived.
                    string clientNo = mainWin.currentUser;
                    string clientNm = mainWin.currentUserName;
                    string address = "";
                    if (SettleClientBaseInfoList.Count > 0)
                    {
                        address = SettleClientBaseInfoList[0].FPostAddress;
                    }

                    // Output goes to the temporary folder under data, which is created on demand
                    // and removed in Window_Closing.
                    string folderName = CommonFunction.CommonFunction.getCurrentDir() + "\\data\\tmp\\";
                    if (!System.IO.Directory.Exists(folderName))
                    {
                        System.IO.Directory.CreateDirectory(folderName);
                    }
                    // settleDate holds the trade date text chosen in Search_Click.
                    DateTime date = CommonClassLib.CommonFunction.PaseDateTime(this.settleDate);
                    Task task;
                    // Excel automation runs on a background task so the window stays responsive.
                    // The month argument is empty, so saveDateSingleExcelP takes the daily naming
                    // path with both dates equal.
                    task = Task.Factory.StartNew(() => saveDateSingleExcelP(date, date,mainWin.JiaoYiSuoList,clientNo,clientNm,address,folderName,""));
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        //创建Excel应用程序对象
        public Microsoft.Office.Interop.Excel.Application CreateExcelApp(bool isVisible, bool isDisplayAlerts, bool isAlertBeforeOverwriting)
        {
            try
            {
                // Creates the Excel COM object from its class id and casts it to the interop
                // Application type.
                Type objClassType = Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046"));
                Microsoft.Office.Interop.Excel.Application _ExcelApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(objClassType);
                // The only caller here passes false for all three flags, giving a hidden instance
                // that raises no prompts while saving or overwriting.
                _ExcelApp.Visible = isVisible;
                _ExcelApp.DisplayAlerts = isDisplayAlerts;
                _ExcelApp.AlertBeforeOverwriting = isAlertBeforeOverwriting;
                return _ExcelApp;
            }
            catch (Exception ex)
            {
                
                logException(ex);
                // Returns null when Excel cannot be started; saveDateSingleExcelP then stops
                // without producing a report.
                return null;
            }
        }

        private void saveDateSingleExcelP(DateTime date,DateTime date2,ObservableCollection<JiaoYiSuoInfo> exList,string clientNo,string clientNm,string adddress,string folderName,string month)
        {
            try
            {
                // With a month such as "yyyyMM", the sheet is "clientNo-yyyy_MM" and the file is
                // "clientNo_yyyyMM"; this needs a month of at least six characters. Otherwise the
                // sheet is "clientNo_yyyyMMdd" and the file is "clientNo_yyyy_MM_dd".
                string sheetName = clientNo;
                string fileName = "";
                if (month != null && month.Trim().Length > 0)
                {
                    sheetName = sheetName + "-" + month.Substring(0, 4) + "_" + month.Substring(4, 2);
                    fileName = clientNo + "_" + month;
                }
                else
                {
                    sheetName = sheetName + "_" + date.ToString("yyyyMMdd");
                    fileName = clientNo + "_" + date.ToString("yyyy_MM_dd");
                }

                string filePathAll = folderName + "";

                string fileNameAllExcel = filePathAll + fileName + ".xls";
                string fileNameAllPdf = filePathAll + fileName + ".pdf";
                // If the PDF name is taken, a counter suffix is tried from 1 until no .xls with
                // that name exists; e.g. "C1_yyyy_MM_dd" becomes "C1_yyyy_MM_dd_1". The .xls and
                // .pdf then share the new name.
                if (File.Exists(fileNameAllPdf))
                {
                    int count = 1;
                    string fileNameTmp = fileName + "_" + count++;
                    while (File.Exists(filePathAll + fileNameTmp + ".xls"))
                    {
                        fileNameTmp = fileName + "_" + count++;
                    }
                    fileNameAllExcel = filePathAll + fileNameTmp + ".xls";
                    fileNameAllPdf = filePathAll + fileNameTmp + ".pdf";
                }

                Microsoft.Office.Interop.Excel.Application excelApp = CreateExcelApp(false, false, false);
                if (excelApp == null) return;
                try
                {
                    try
                    {
                        // New workbook with default sheets; only the first sheet is named and
                        // passed to SaveClientExcelP.
                        Microsoft.Office.Interop.Excel.Workbook workBook = excelApp.Workbooks.Add(Type.Missing);

                        Microsoft.Office.Interop.Excel.Worksheet workSheetAll = workBook.Worksheets[1] as Microsoft.Office.Interop.Excel.Worksheet;

                        if (month != null && month.Trim().Length > 0)
                        {
                            workSheetAll.Name = sheetName;
                            SaveClientExcelP(workSheetAll, exList, clientNo, clientNm, date.ToString("yyyy-MM-dd"), date2.ToString("yyyy-MM-dd"), month, adddress);
                        }
                        else
                        {
                            sheetName = sheetName + "_" + date.ToString("yyyyMMdd");
                            workSheetAll.Name = sheetName;
                            SaveClientExcelP(workSheetAll, exList, clientNo, clientNm, date.ToString("yyyy-MM-dd"), date2.ToString("yyyy-MM-dd"), "", adddress);
                        }

                        #region 保存Excel
                        // Saved as .xls in the default format before export; the same path is
                        // passed again when the workbook is closed.
                        workBook.SaveAs(fileNameAllExcel,                  //文件保存路径
                                              Type.Missing,             //默认文件格式
                                              Type.Missing,
                                              Type.Missing,
                                              Type.Missing,
                                              Type.Missing,
                                              Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
                                              Type.Missing,
                                              Type.Missing,
                                              Type.Missing,
                                              Type.Missing,
                                              Type.Missing
                                              );
                        #endregion
                        // PDF export is tried first. If it fails, an XPS export named after the
                        // .xls is attempted; its success only decides which viewer opens.
                        bool PDFFlag = SaveAsToPDF(workBook, fileNameAllPdf);
                        bool XPSFlag = false;
                        if (!PDFFlag && workBook != null)
                        {
                            Microsoft.Office.Interop.Excel.XlFixedFormatType paramExportFormat = Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypeXPS;
                            Microsoft.Office.Interop.Excel.XlFixedFormatQuality paramExportQuality = Microsoft.Office.Interop.Excel.XlFixedFormatQuality.xlQualityStandard;
                            bool paramOpenAfterPublish = false;
                            bool paramIncludeDocProps = true;
                            bool paramIgnorePrintAreas = true;
                            // e.g. "C1_yyyy_MM_dd.xls" gives "C1_yyyy_MM_dd.xps" in the same
                            // folder.
                            string paramFileName = fileNameAllExcel.Replace(".xls", "") + ".xps";
                            try
                            {
                                workBook.ExportAsFixedFormat(paramExportFormat, paramFileName,
                                paramExportQuality, paramIncludeDocProps,
                                paramIgnorePrintAreas, System.Type.Missing,
                                System.Type.Missing, paramOpenAfterPublish,
                                System.Type.Missing);
                                XPSFlag = true;
                            }
                            catch (Exception ex)
                            {
                                logException(ex);
                            }
                        }

                        #region 释放工作薄
                        if (workBook != null)
                        {
                            // Closed with changes saved. Then a collection of the workbook's GC
                            // generation is forced and the reference is dropped, so the COM
                            // wrapper can be released.
                            workBook.Close(true, fileNameAllExcel, false);
                            int result = 0;
                            result = System.GC.GetGeneration(workBook);
                            System.GC.Collect(result);
                            workBook = null;
                        }
                        #endregion

                        // Opens the result on the UI thread with BeginInvoke. A PDF goes to
                        // showPdf, and an XPS success shows the .xls in WExcelRead. Otherwise a
                        // red notice about the Office version is shown and the cancel handler
                        // runs.
                        this.Dispatcher.BeginInvoke(new Action(
                        () =>
                        {
                            if (PDFFlag)
                            {
                                showPdf(fileNameAllPdf);
                            }
                            else if (XPSFlag)
                            {
                                showExcel(fileNameAllExcel);
                            }
                            else
                            {
                                this.label_notice.Content = "您的office版本太低，需安装office2010以上版本才能正常显示报表";
                                this.label_notice.Visibility = Visibility.Visible;
                                this.label_notice.Foreground = Brushes.Red;
                                this.button_cancel_Click(null, null);
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        logException(ex);
                    }
                }
                finally
                {
                    #region 释放workApp excel组件退出
                    // Runs in finally, so Excel is told to quit even when building the workbook
                    // threw. The generation is read before the reference is cleared.
                    int result = 0;
                    result = System.GC.GetGeneration(excelApp);
                    if (excelApp != null)
                    {
                        excelApp.Quit();
                        excelApp = null;
                    }
                    System.GC.Collect(result);
                    #endregion
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void showPdf(string fileName)
        {
            try
            {
                // A report is opened only while canceledFlag is false, and the cancel handler is
                // invoked first. If the user has already cancelled, the result is left unopened.
                if (!this.canceledFlag)
                {
                    this.button_cancel_Click(null, null);
                }
                else
                {
                    return;
                }
                if (!System.IO.File.Exists(fileName))
                {
                    return;
                }
                // Opens the PDF with the shell's associated program; any failure is reported to
                // the user as a missing PDF reader.
                System.Diagnostics.Process.Start(fileName);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("您没有安装PDF阅读软件，请先安装此软件！");
                logException(ex);
            }
        }

        public void showExcel(string fileName)
        {
            try
            {
                if (!this.canceledFlag)
                {
                    this.button_cancel_Click(null, null);
                }
                else
                {
                    return;
                }
                // Shows the .xls in a resizable WExcelRead dialog at 1024×600. A false dialog
                // result, or any exception, is reported as Office not being installed.
                WExcelRead wExcelRead = new WExcelRead(fileName, false, "日结算报表");
                wExcelRead.Owner = this;
                wExcelRead.setCanResize(true);
            
                wExcelRead.setNewSize(1024, 600);
                bool wExcleReadPanelFlag = (bool)wExcelRead.ShowDialog();
                if (!wExcleReadPanelFlag)
                {
                    System.Windows.Forms.MessageBox.Show("您没有安装Office软件，请先安装此软件！");
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("您没有安装Office软件，请先安装此软件！");
                logException(ex);
            }
        }
    }
}
