/*
 * Menu, context-menu, key and grid event handlers of the main trading window, plus the pre-order
 * gate isCanMakeOrder. Most handlers read the selected row of a grid, trying CurrentItem first and
 * falling back to Items[SelectedIndex]. They then open a dialog owned by the window, send a
 * request through SendData, or point the quote grid at the row's contract through
 * selectHangQingRowByCode. The handlers share window state: the login, connection and
 * frozen-account flags, the current user, hangqingInfoList and the ticker index fields. Most
 * handlers wrap their body in a try block and log failures through exceptionMsgLog or ZDException,
 * so errors stay inside the UI event.
 */
using ActivityLibraryComFunction;
using ClassLibraryGlobalValue;
using CommonClassLib;
using CommonFunction;
using CTPInvoke;
using ICSharpCode.SharpZipLib.Zip;
using CybeRa.common;
using CybeRa.bean;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Management;
using System.Security;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using DataGrid = System.Windows.Controls.DataGrid;
using MenuItem = System.Windows.Controls.MenuItem;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// 判断当前是是否能下单
        /// </summary>
        /// <param name="exchangeNo"></param>
        /// <param name="noticeFlag"></param>
        /// <returns></returns>
        public bool isCanMakeOrder(string exchangeNo,bool noticeFlag=true)
        {
            // The result starts as true and each failing check sets it to false, so the first
            // failing branch decides. With noticeFlag false the same checks run without message
            // boxes, for callers that only need the answer. If a check throws, the error is logged
            // and the value set so far is returned.
            bool retFlag = true;
            try
            {
                // Inner contracts have two cases. With InnerTradeFlag off, only a missing
                // currentUserInner blocks the order, and no connection or frozen check is made.
                // With it on, the login check is skipped and the connection and frozen checks
                // apply.
                if (Utils.isInnerContractNew(exchangeNo))
                {
                    if (!InnerTradeFlag && Utils.isNull(currentUserInner))
                    {
                        if (noticeFlag)
                        {
                            System.Windows.Forms.MessageBox.Show("请先登录内盘后再交易！");
                        }
                        retFlag = false;
                    }
                    else if (InnerTradeFlag)
                    {
                        if (frontServerConnectionObj == null || frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_FAIL)
                        {
                            if (noticeFlag)
                            {
                                System.Windows.Forms.MessageBox.Show("网络已断开，请重新连接后再做下单、撤单操作！");
                            }
                            retFlag = false;
                        }
                        else if (isUserFrozenFlag)
                        {
                            if (noticeFlag)
                            {
                                System.Windows.Forms.MessageBox.Show("您的账户已经被冻结，请联系客服解冻后重新登录系统！");
                            }
                            retFlag = false;
                        }
                    }
                }
                else
                {
                    // Other contracts check the login only while InnerLoginFlag is set. They then
                    // check, in order, a null or failed front connection, a frozen account and a
                    // cleared canTradeAgainFlag. That last check, the forced-liquidation block,
                    // has no counterpart in the inner-contract branch.
                    if (InnerLoginFlag && Utils.isNull(currentUser))
                    {
                        if (noticeFlag)
                        {
                            System.Windows.Forms.MessageBox.Show("请先登录外盘后再交易！");
                        }
                        retFlag = false;
                    }
                    else if (frontServerConnectionObj == null || frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_FAIL)
                    {
                        if (noticeFlag)
                        {
                            System.Windows.Forms.MessageBox.Show("网络已断开，请重新连接后再做下单、撤单操作！");
                        }
                        retFlag = false;
                    }
                    else if (isUserFrozenFlag)
                    {
                        if (noticeFlag)
                        {
                            System.Windows.Forms.MessageBox.Show("您的账户已经被冻结，请联系客服解冻后重新登录系统！");
                        }
                        retFlag = false;
                    }
                    else if (!canTradeAgainFlag)
                    {
                        if (noticeFlag)
                        {
                            System.Windows.Forms.MessageBox.Show("您的账户亏损金额已经超出设定金额导致强平，不能继续交易！");
                        }
                        retFlag = false;
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "判断是否可以下单出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            return retFlag;
        }
      

        /// <summary>
        /// 更新列表的宽度设置
        /// </summary>
        private void updateDataGridColumnsWidth(DataGrid sender)
        {
            // Only grids whose ColumnWidth is Auto are touched, and every column width is
            // overwritten. An empty grid gets SizeToHeader, so widths follow the header text alone
            // because there are no cells to measure. A grid with rows gets Auto, which takes both
            // header and cells into account.
            try
            {
                if (sender.ColumnWidth.IsAuto)
                {
                    DataGridLengthConverter dgLengthConverter = new DataGridLengthConverter();
                    if (sender.Items.Count == 0)
                    {
                        DataGridLength cellWidth = (DataGridLength)dgLengthConverter.ConvertFromString("SizeToHeader");
                        for (int i = 0; i < sender.Columns.Count; i++)
                        {
                            sender.Columns[i].Width = cellWidth;
                        }
                    }
                    else
                    {
                        DataGridLength cellWidth = (DataGridLength)dgLengthConverter.ConvertFromString("Auto");
                        for (int i = 0; i < sender.Columns.Count; i++)
                        {
                            sender.Columns[i].Width = cellWidth;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "改变数据列表宽度设置出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void MenuItem_Help_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The path is built from the process working directory, not the executable's
                // folder. If the file is not found there, Process.Start throws and the error is
                // only logged, with no message to the user.
                string currPath = System.IO.Directory.GetCurrentDirectory();
                string filename = "\\data\\鼎赢软件使用说明.pdf";
                System.Diagnostics.Process.Start(currPath + filename);
            }
            catch (Exception exc)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "MenuItem_Help_Click：" + exc.TargetSite + exc.Message + exc.StackTrace + exc.ToString());
            }
        }

        /// <summary>
        /// Reuses the shared auto-width handler for the stop-loss/take-profit grid.
        /// </summary>
        private void MenuItem_DataGrid_ChiCangYingSunSet_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_ChiCang_YingSunSet);
        }


        private void MenuItem_DataGrid_ChiCang_YingSunSet_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog is shown with Show, not ShowDialog, so the main window stays usable
                // while it is open. ColumnDisplayFile_ChiCang_YingSunSet tells it which column
                // settings file to work on.
                ColumnDisplay columnDisplay = new ColumnDisplay(ColumnDisplayFile_ChiCang_YingSunSet);
                columnDisplay.Owner = this;
                columnDisplay.Show();
            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "MenuItem_DataGrid_ChiCang_YingSunSet_ColumnDisplay_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }

        private void MenuItem_DataGrid_ChiCang_YingSunSet_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting stop-loss/take-profit needs a selected position row, and LME positions
                // are refused. The dialog opens only when getStockInfoByCode finds the contract;
                // otherwise the click does nothing.
                if (dataGrid_ChiCang.SelectedIndex >= 0)
                {
                    // CurrentItem is tried first and the row at SelectedIndex is the fallback; the
                    // handlers below follow the same pattern.
                    ChiCangInfo sel = (dataGrid_ChiCang.CurrentItem as ChiCangInfo);
                    if (sel == null && dataGrid_ChiCang.SelectedIndex != -1)
                        sel = dataGrid_ChiCang.Items[dataGrid_ChiCang.SelectedIndex] as ChiCangInfo;

                    if (sel.jiaoyisuo_code == "LME")
                    {
                        System.Windows.Forms.MessageBox.Show("目前不支持对LME市场的合约进行止损止盈设置！");
                    }
                    else
                    {
                        StockInfo contractObj = getStockInfoByCode(sel.code);
                        if (contractObj != null)
                        {
                            YingSunSet yingsunSetObj = new YingSunSet();
                            yingsunSetObj.Owner = this;
                            yingsunSetObj.initData(sel);
                            yingsunSetObj.ShowDialog();
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请选择一条持仓数据！");
                }

            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "MenuItem_DataGrid_ChiCang_YingSunSet_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }
        private void MenuItem_DataGrid_ChiCang_YingSunSet_Modify_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Editing needs a row with a non-empty localNo whose status text equals the name
                // mapped from code "1". The message treats that status as the untriggered state.
                // The comparison is on display text, so the name from Utils must match the text
                // held in the row.
                YingSunSetInfo sel = (dataGrid_ChiCang_YingSunSet.CurrentItem as YingSunSetInfo);
                if (sel == null && dataGrid_ChiCang_YingSunSet.SelectedIndex != -1)
                    sel = dataGrid_ChiCang_YingSunSet.Items[dataGrid_ChiCang_YingSunSet.SelectedIndex] as YingSunSetInfo;
                if (sel != null && !Utils.isNull(sel.localNo))
                {
                    if (sel.status != Utils.getYingSunSetStatusNameByCode("1"))
                    {
                        System.Windows.Forms.MessageBox.Show("只有状态为未触发的止损止盈数据才能进行修改操作！");
                    }
                    else
                    {
                        // As with a new setting, the dialog opens only if getStockInfoByCode still
                        // knows the contract. Here initData receives the YingSunSetInfo instead of
                        // a position.
                        StockInfo contractObj = getStockInfoByCode(sel.contractNo);
                        if (contractObj != null)
                        {
                            YingSunSet yingsunSetObj = new YingSunSet();
                            yingsunSetObj.Owner = this;
                            yingsunSetObj.initData(sel);
                            yingsunSetObj.ShowDialog();
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请选择一条止损止盈数据！");
                }

            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "MenuItem_DataGrid_ChiCang_YingSunSet_Modify_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }
        private void MenuItem_DataGrid_ChiCang_YingSunSet_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                YingSunSetInfo sel = (dataGrid_ChiCang_YingSunSet.CurrentItem as YingSunSetInfo);
                if (sel == null && dataGrid_ChiCang_YingSunSet.SelectedIndex != -1)
                    sel = dataGrid_ChiCang_YingSunSet.Items[dataGrid_ChiCang_YingSunSet.SelectedIndex] as YingSunSetInfo;
                // Same selection and status rule as editing. The early return keeps the
                // confirmation box from appearing for rows that cannot be cancelled.
                if (sel != null && !Utils.isNull(sel.localNo))
                {
                    if (sel.status != Utils.getYingSunSetStatusNameByCode("1"))
                    {
                        System.Windows.Forms.MessageBox.Show("只有状态为未触发的止损止盈数据才能进行撤消操作！");
                        return;
                    }

                    if (System.Windows.Forms.MessageBox.Show("您确定要撤销吗？", "撤消确认提示", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                    {
                        // The request carries only yingsunNo and goes out under currentUser with
                        // command DELYINGSUN. The grid row itself is left unchanged by this
                        // handler.
                        YingSunDelRequestInfo reqInfo = new YingSunDelRequestInfo();
                        reqInfo.yingsunNo = sel.yingsunNo;
                        NetInfo info = new NetInfo();
                        info.code = CommandCode.DELYINGSUN;
                        info.accountNo = currentUser;
                        info.infoT = reqInfo.MyToString();
                        SendData(info);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请选择一条止损止盈数据！");
                }

            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "MenuItem_DataGrid_ChiCang_YingSunSet_Modify_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }
        private void MenuItem_DataGrid_ChiCang_YingSunSet_New_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // initData is not called, so the dialog opens without a preselected position or
                // setting.
                YingSunSet yingsunSetObj = new YingSunSet();
                yingsunSetObj.Owner = this;
                yingsunSetObj.ShowDialog();
            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "MenuItem_DataGrid_ChiCang_YingSunSet_New_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }

        private void dataGrid_GuaDan_ChengJiao_Detail_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Selecting a fill row moves the quote grid to that fill's contract and exchange;
                // rows with an empty code are ignored.
                ChengJiaoDetailInfo sel = (dataGrid_GuaDan_ChengJiao_Detail.CurrentItem as ChengJiaoDetailInfo);
                if (sel == null && dataGrid_GuaDan_ChengJiao_Detail.SelectedIndex != -1)
                    sel = dataGrid_GuaDan_ChengJiao_Detail.Items[dataGrid_GuaDan_ChengJiao_Detail.SelectedIndex] as ChengJiaoDetailInfo;

                if (sel != null && !Utils.isNull(sel.code))
                {
                    selectHangQingRowByCode(sel.code, sel.jiaoyisuo_code);
                }
            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "dataGrid_GuaDan_ChengJiao_Detail_SelectionChanged", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }

        private void dataGrid_ChiCang_YingSunSet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Same synchronisation for the stop-loss/take-profit grid, using contractNo and
                // exchangeNo.
                YingSunSetInfo sel = dataGrid_ChiCang_YingSunSet.CurrentItem as YingSunSetInfo;
                if (sel == null && dataGrid_ChiCang_YingSunSet.SelectedIndex != -1)
                    sel = dataGrid_ChiCang_YingSunSet.Items[dataGrid_ChiCang_YingSunSet.SelectedIndex] as YingSunSetInfo;
                if (sel != null && !Utils.isNull(sel.contractNo))
                {
                    selectHangQingRowByCode(sel.contractNo, sel.exchangeNo);
                }
            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "dataGrid_ChiCang_YingSunSet_SelectionChanged", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }

		private void Window_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Right clicks whose source is menu1 are explicitly left unhandled, so the event keeps
			// routing.
			if (e.Source == menu1)
			{
				e.Handled = false;
			}
		}

       public void setFollowPrice()
        {
            try
            {
            }
            catch (Exception exc)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, exc.TargetSite + exc.StackTrace + exc.Message + exc.ToString());
            }
        }

        private void textBox_MaiMai_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Each change of the buy/sell text moves focus to the quantity box. The new text
                // is stored in currMaiMai, and only after that is changeFollowPriceDataBind
                // called.
                weituo_ShuLiang_Focus(textBox_ShuLiang);
                String text = (sender as System.Windows.Controls.TextBox).Text;
                currMaiMai = text;
                changeFollowPriceDataBind();
            }
            catch (Exception exc)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, exc.TargetSite + exc.StackTrace + exc.Message + exc.ToString());
            }
        }
        private void MenuItem_DataGrid_Close_FivePrice(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem fillItem = sender as MenuItem;
                // The menu check and needShowFivePrice are cleared before the layout is redone, so
                // the layout code sees the panel as hidden.
                toolStripMenuItem_ShowFivePrice.Checked = false;
                this.needShowFivePrice = false;
                if (this.StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                {
                    //如果下单界面显示的话，就去掉左侧行情界面的右边距
                    showXiaDan(this.MenuItem_ShowXiadan);
                }
                else
                {
                    //去掉左侧行情界面的右边距
                    this.WinForm_Market.Margin = new Thickness(this.WinForm_Market.Margin.Left, this.WinForm_Market.Margin.Top, 0, this.WinForm_Market.Margin.Bottom);
                    // The K-line, minute and tick hosts copy the market view's new margin, so all
                    // four views keep the same frame.
                    this.WinForm_KLine.Margin = this.WinForm_Market.Margin;
                    this.WinForm_Minute.Margin = this.WinForm_Market.Margin;
                    this.WinForm_Tick.Margin = this.WinForm_Market.Margin;
                }
            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "MenuItem_DataGrid_Close_FivePrice", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }
        private void MenuItem_WangZhan_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                // GetIERunString returns an empty string when the registry lookup throws, and that
                // is the case that shows the install message.
                proc.StartInfo.FileName = GetIERunString();
                if (!Utils.isNull(proc.StartInfo.FileName))
                {
                    // The address comes from the NetAddress key of the CompanyInfo section in the
                    // frontConfig ini file. It is passed as the browser's only argument.
                    string netAddress = Utils.getIniValue("CompanyInfo", "NetAddress", frontConfig);
                    proc.StartInfo.Arguments = netAddress;
                    proc.Start();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请先安装IE浏览器！");
                }
            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "MenuItem_WangZhan_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }

        public string GetIERunString()
        {
            try
            {
                string strResult = string.Empty; ;
                // Reads the default value of HKEY_CLASSES_ROOT\http\shell\open\command and keeps
                // the text between the first pair of double quotes. Example: the value
                // "C:\App\browser.exe" -- "%1" splits on '"' into "", C:\App\browser.exe, " -- ",
                // %1 and "", so element 1 is the executable path. A missing key, a missing value
                // or an unquoted path throws here, and the catch returns "".
                RegistryKey regkey = Registry.ClassesRoot;
                regkey = regkey.OpenSubKey(@"http\shell\open\command");
                strResult = regkey.GetValue("").ToString();

                string tempStr = strResult;
                string[] temparr = tempStr.Split('"');
                strResult = temparr[1];

                return strResult;
            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "GetIERunString", LogLevel.SYSTEMERROR, exceptionMsgLog);
                return "";
            }
        }

        private void Button_ChiCangDetail_Order_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Groups the position-detail rows so rows with the same code sit together, keeping
                // the order in which each code first appears. ChiCangDetailOrderFlag is set but
                // not cleared here, so later clicks leave the list as it is.
                if (!ChiCangDetailOrderFlag)
                {
                    ChiCangDetailOrderFlag = true;
                    for (int i = 0; i < ChiCangDetailDataList.Count; i++)
                    {
                        // idx is the slot just after the current run of code i, and each later
                        // match is moved into it. Move shifts the rows between idx and j down one
                        // place, so the scan from j+1 still sees every row once. Example with
                        // codes A,B,A,C,B: for i=0, index 2 moves to 1, giving A,A,B,C,B; for i=2,
                        // index 4 moves to 3, giving A,A,B,B,C.
                        int idx = i + 1;
                        for (int j = i + 1; j < ChiCangDetailDataList.Count; j++)
                        {
                            if (ChiCangDetailDataList[j].code == ChiCangDetailDataList[i].code)
                            {
                                if (j != idx)
                                {
                                    ChiCangDetailDataList.Move(j, idx++);
                                }
                                else
                                    idx++;
                            }
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "Button_ChiCangDetail_Order_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }
        private void MenuItem_SystemLock_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The lockSystem check keeps a second lock window from opening while the field
                // holds one. The main window is dimmed to half opacity, and ShowDialog blocks
                // until the lock window closes.
                if (lockSystem == null)
                {
                    lockSystem = new LockSystem();
                    lockSystem.Owner = this;
                    this.Opacity = 0.5;
                    lockSystem.ShowDialog();
                }
            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "MenuItem_SystemLock_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }

        private void MenuItem_DataGrid_Hui_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                fenggeInfo = new FengGeInfo();
                // The layout stored in fenggeFile_hui is saved as the current layout through
                // saveFenggeFile, and only then is GetNewMain called.
                fenggeInfo = this.LoadFengGeInfo(fenggeFile_hui);//实例化分隔帖数据
                this.saveFenggeFile(fenggeInfo);
                GetNewMain();
            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "MenuItem_DataGrid_Hui_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }
        private void MenuItem_SystemMsg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SystemMsg systemMsg = new SystemMsg();
                systemMsg.Owner = this;
                systemMsg.ShowDialog();
            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "MenuItem_SystemMsg_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }
        /// <summary>
        /// Scrolls a title ticker in label_PublicMsg by one step per call. The label holds
        /// publicMsgInitStr followed by a title from personMsgList. Each later call drops the first
        /// character and pads with spaces so the text never gets shorter than publicMsgInitStr.
        /// With an empty personMsgList the index is reset to 0 and the label text stays as it is.
        /// </summary>
        private void showPublicMsg(object sender, System.EventArgs e)
        {
            try
            {
                // 公共消息显示
                if (label_PublicMsg.Content == null || Utils.isNull(label_PublicMsg.Content.ToString()))
                    label_PublicMsg.Content = publicMsgInitStr;

                // An index of -1 is treated as 0. The index also wraps to 0 when it equals
                // publicMsgNum or runs past the end of personMsgList.
                if (publicMsgIndex == -1)
                    publicMsgIndex = 0;

                if (publicMsgIndex == publicMsgNum || publicMsgIndex >= personMsgList.Count)
                    publicMsgIndex = 0;

                int diff = 1;
                int circleFlag = publicMsgIndex;
                bool zeroFlag = false;

                // On the first step the label still equals publicMsgInitStr, and the title at the
                // current index is appended; on later steps one character is dropped from the
                // front. Example: with a 20-character init string and a 6-character title, the
                // text is 26 long. It then shrinks by one per call until it falls to 19, when it
                // is padded back to 20 with spaces.
                if (personMsgList.Count > publicMsgIndex)
                {
                    if (label_PublicMsg.Content.ToString() == publicMsgInitStr)
                        label_PublicMsg.Content = label_PublicMsg.Content.ToString() + personMsgList[publicMsgIndex].msgTitle;
                    else
                        label_PublicMsg.Content = label_PublicMsg.Content.ToString().Substring(diff);

                    if (label_PublicMsg.Content.ToString().Length < publicMsgInitStr.Length)
                    {
                        int diff2 = publicMsgInitStr.Length - label_PublicMsg.Content.ToString().Length;
                        for (int i = 0; i < diff2; i++)
                            label_PublicMsg.Content = label_PublicMsg.Content.ToString() + " ";
                    }
                    // Once padding has left eight trailing spaces, the title at the current index
                    // is appended and circleFlag moves to the next index. zeroFlag sends the index
                    // back to 0 when that next index reaches publicMsgNum or the end of the list.
                    if (label_PublicMsg.Content.ToString().EndsWith("        "))
                    {
                        circleFlag++;
                        if (circleFlag == publicMsgNum || circleFlag >= personMsgList.Count)
                            zeroFlag = true;
                        label_PublicMsg.Content = label_PublicMsg.Content.ToString() + personMsgList[publicMsgIndex].msgTitle;
                    }
                }
                if (zeroFlag)
                    publicMsgIndex = 0;
                else
                    publicMsgIndex = circleFlag;
            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "showPublicMsg", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }

        private void MenuItem_PersonalMsg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PersonalMsg systemMsg = new PersonalMsg();
                systemMsg.Owner = this;
                systemMsg.ShowDialog();
            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "MenuItem_PersonalMsg_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }
        private void MenuItem_disConnect_Trade_Click(object sender, RoutedEventArgs e)
        {
            // needReconnecFlag_FrontServer is cleared before do_connect_fail runs, so that call
            // already sees the flag off. The status shows failure at once, and do_connect_fail
            // runs through Task.Factory.StartNew, so the click handler returns without waiting for
            // it.
            needReconnecFlag_FrontServer = false;
            freshConnectStatus(0, Constants.TRADE_NETSTATUS_FAIL, false);
            Task.Factory.StartNew(() => { do_connect_fail(1, "", false); });
        }
        private void MenuItem_disConnect_Market_CME_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence for the CME market link, using status slot 1 and do_connect_fail
            // arguments 2 and "CME".
            needReconnecFlag_MarketServer = false;
            freshConnectStatus(1, Constants.TRADE_NETSTATUS_FAIL, false);
            Task.Factory.StartNew(() => { do_connect_fail(2, "CME", false); });
            
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // PreviewKeyDown tunnels before the focused control sees the key, so setting
                // Handled here keeps the key from that control. Every key is swallowed while
                // loadDataFlag is set.
                if (loadDataFlag)
                {
                    e.Handled = true;
                    return;
                }

                if (e.Key == Key.Delete)
                {
                    // Delete is swallowed while a quote row is selected, that is, while
                    // currSelectedContract is 0 or more.
                    if ((dataGrid_HangQing != null) && (currSelectedContract >= 0))
                    {
                        e.Handled = true;
                        return;
                    }
                }

                #region 判断当前有没有打开下单界面
                // Arrow, Return and Escape keys go to the chart through sendKeyInfoToPic and are
                // then swallowed. The exception is when isFocusAtOrderItem reports focus in the
                // order entry area; then the keys pass through to the focused control.
                if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down)
                {
                    if (!this.isFocusAtOrderItem())
                    {
                        sendKeyInfoToPic(e.Key);
                        e.Handled = true;
                        return;                    
                    }              
                }
                if (e.Key == Key.Return)
                {
                    if (!this.isFocusAtOrderItem())
                    {
                        sendKeyInfoToPic(e.Key);
                        e.Handled = true;
                        return;               
                    }             
                }
                if (e.Key == Key.Escape)
                {
                    if (!this.isFocusAtOrderItem())
                    {
                        sendKeyInfoToPic(e.Key);
                        e.Handled = true;
                        return;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void dataGrid_HangQing_Liffe_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Forwards to the shared quote-grid size handler, casting the sender to the WPF
            // DataGrid.
            dataGrid_HangQing_SizeChanged(sender as DataGrid, e);
        }

		private void button_Show_Guadan_Hold_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The toggle is decided by the right margin of dataGrid_GuaDan. Example with
				// ActualWidth 800 and a zero right margin: the order grid gets a right margin of
				// 400, the position-total grid starts at 400 and the fill-detail grid at 800.
				// Otherwise the detail grid is moved to twice the current width and the total grid
				// to the current width.
				bool flag = this.dataGrid_GuaDan.Margin.Right == 0;
				if (flag)
				{
					Thickness margin = this.dataGrid_GuaDan.Margin;
					double width = this.dataGrid_GuaDan.ActualWidth;//测试发现和ActualWidth的值是一样的
					this.dataGrid_GuaDan.Margin = new Thickness(margin.Left, margin.Top, width / 2, margin.Bottom);
					this.dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(width, margin.Top, 0, margin.Bottom);
					this.dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(width / 2, margin.Top, 0, margin.Bottom);
				}
				else
				{
					Thickness margin = this.dataGrid_GuaDan.Margin;
					double width = this.dataGrid_GuaDan.ActualWidth;//测试发现和ActualWidth的值是一样的
					this.dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(width * 2, margin.Top, 0, margin.Bottom);
					this.dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(width, margin.Top, 0, margin.Bottom);
				}
			}
			catch (Exception ex)
			{
				exceptionMsgLog.log(LogLevel.SYSTEMERROR, "显示挂单持仓出错：" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
			}
		}

        private void MenuItem_DataGrid_Show_HidePrice(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem fillItem = sender as MenuItem;
                // needShowHidePrice follows the menu item's Checked state at click time.
                if (toolStripMenuItem_ShowHidePrice.Checked)
                {
                    this.needShowHidePrice = true;
                }
                else
                {
                    this.needShowHidePrice = false;
                }
                if (dataGrid_HangQing != null)
                {
                    // Only rows oldBeginRow through oldEndRow of the current exchange's list are
                    // refreshed, skipping indexes outside the collection. Each row gets
                    // updateMarketData first.
                    DataGridInfo ret = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == getExchangeNo());
                    if (ret != null)
                    {
                        for (int i = ret.oldBeginRow; i <= ret.oldEndRow; i++)
                        {
                            if (i >= 0 && ret.StockDataCollection.Count > i)
                            {
                                ret.StockDataCollection[i].updateMarketData();
                                // When hidden prices are turned off, Substring(1) removes a
                                // leading MARKET_HIDE_PRICE_FLAG from the buy and sell prices and
                                // from the buy and sell quantities. Each field is checked through
                                // Utils.nvl before the cut.
                                if (!this.needShowHidePrice)
                                {
                                    if (Utils.nvl(ret.StockDataCollection[i].buyPrice).StartsWith(Constants.MARKET_HIDE_PRICE_FLAG))
                                    {
                                        ret.StockDataCollection[i].buyPrice = ret.StockDataCollection[i].buyPrice.Substring(1).ToString();
                                    }
                                    if (Utils.nvl(ret.StockDataCollection[i].salePrice).StartsWith(Constants.MARKET_HIDE_PRICE_FLAG))
                                    {
                                        ret.StockDataCollection[i].salePrice = ret.StockDataCollection[i].salePrice.Substring(1).ToString();
                                    }
                                    if (Utils.nvl(ret.StockDataCollection[i].buyNumber).StartsWith(Constants.MARKET_HIDE_PRICE_FLAG))
                                    {
                                        ret.StockDataCollection[i].buyNumber = ret.StockDataCollection[i].buyNumber.Substring(1).ToString();
                                    }
                                    if (Utils.nvl(ret.StockDataCollection[i].saleNumber).StartsWith(Constants.MARKET_HIDE_PRICE_FLAG))
                                    {
                                        ret.StockDataCollection[i].saleNumber = ret.StockDataCollection[i].saleNumber.Substring(1).ToString();
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                new ZDException(exc, modalName, className, "MenuItem_DataGrid_Show_HidePrice", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }

		private void MenuItem_DataGrid_HangQing_DelSelf2_Click(object sender, RoutedEventArgs e)
		{
			try
			{
			}
			catch (Exception ex)
			{
				new ZDException(ex, modalName, className, "MenuItem_DataGrid_HangQing_DelSelf2_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
			}
		}

		private void MenuItem_DataGrid_HangQing_DelSelf2_All_Click(object sender, RoutedEventArgs e)
		{
			try
			{
			}
			catch (Exception ex)
			{
				new ZDException(ex, modalName, className, "MenuItem_DataGrid_HangQing_DelSelf2_All_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
			}
		}

		/// <summary>
		/// These SelfDefine2 and ECBOT handlers only forward to the shared quote-grid handlers,
		/// casting the sender to the WPF DataGrid.
		/// </summary>
		private void dataGrid_HangQing_SelfDefine2_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			dataGrid_HangQing_SizeChanged(sender as DataGrid, e);
		}

		private void dataGrid_HangQing_ECBOT_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			dataGrid_HangQing_SelectionChanged(sender as DataGrid, e);
		}

		private void dataGrid_HangQing_ECBOT_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			dataGrid_HangQing_ScrollViewer_ScrollChanged(sender as DataGrid, e);
		}

		private void dataGrid_HangQing_ECBOT_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			dataGrid_HangQing_SizeChanged(sender as DataGrid, e);
		}

        private void MenuItem_DataGrid_HangQing_AddSelf2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Adds the selected quote row to the list whose exchangeNo is "自选二", unless a row
                // with the same code and jiaoyisuo is already there. The list is then saved to
                // HeYueSelectedListFile2. The same StockInfo object is added, not a copy, so it is
                // shared with the list the row came from.
                if (dataGrid_HangQing != null && currSelectedContract >= 0)
                {
                    StockInfo item = dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem as StockInfo;
                    if (item != null)
                    {
                        DataGridInfo ret2 = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选二");
                        if (ret2 != null)
                        {
                            StockInfo tmp = ret2.StockDataCollection.FirstOrDefault(p => p.code == item.code && p.jiaoyisuo == item.jiaoyisuo);
                            if (tmp == null)
                            {
                                ret2.StockDataCollection.Add(item);
                                this.saveSelfSelectedHangqingData(ret2, HeYueSelectedListFile2);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new ZDException(ex, modalName, className, "MenuItem_DataGrid_HangQing_AddSelf2_Click", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
        }
    }
}
