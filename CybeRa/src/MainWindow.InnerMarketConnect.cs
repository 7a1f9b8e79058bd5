/*
 * Drives the quote screen's market selection and its links to market-data sources. A click on a
 * dock-panel entry or a menu item resolves an exchange key and looks up that key's grid data in
 * hangqingInfoList. The data is bound to dataGrid_HangQing and the view switches to the MarketType
 * tab. Incoming network messages are routed here as well: the active-option and currency loading
 * steps each trigger the next request, pushed messages fill the message lists and pop-ups, and
 * report replies go to whichever owned query window has the matching title. The connect methods
 * build option-market and inner-market connections from the marketConfig ini file, with IsMoNiFlag
 * choosing the test sections, and the CTPMarketData handlers log connection events and keep the
 * window title in step.
 */
namespace CybeRa
{
    using ActivityLibraryComFunction;
    using AuthCommon;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;
    using Wpf.Controls;
    using System.Security.Cryptography;
    using AxAcroPDFLib;
    using System.Threading.Tasks;
    using System.Threading;
    using System.ComponentModel;
    using System.Diagnostics;
    using CommonClassLib;
    using System.Windows.Forms.Integration;
    using System.Windows.Forms;

    public partial class MainWindow : Window, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// Handles selection of a market entry shown as a dock panel whose Tag holds an exchange
        /// number. Only panels with exactly one child act. If the panel is mainSelectedPanel
        /// itself, its Tag is a top-level exchange key; otherwise it is a sub-exchange of
        /// mainSelectedPanel and the key becomes main + secondDeli + sub. Both branches update the
        /// grid source, currentSelectedExchangeNo, the MarketType header and the tab selection in
        /// the same way, and nothing changes when no matching DataGridInfo exists.
        /// </summary>
        public void MarketMenuItemDockPanel_Click(DockPanel panel)
        {
            try
            {
                if (panel == null)
                    return;
                if (panel.Children.Count == 1)
                {
                    string exchangeNo = panel.Tag.ToString();
                    // Top-level case: the lookup key, currentSelectedExchangeNo, the header Text
                    // and the header Tag are all the plain exchange number.
                    if (mainSelectedPanel == panel)
                    {
                        // The plate dictionary for this exchange must be non-null before the grid
                        // is switched; a null entry leaves the current view as it is.
                        Dictionary<string, List<PlateCommodityInfo>> dic = plateDataDic[exchangeNo];
                        if (dic != null)
                        {
                            bean.DataGridInfo gridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == exchangeNo);
                            if (gridInfo != null)
                            {

                                // The grid is bound to the collection object held by DataGridInfo,
                                // so later changes to that collection show without rebinding here.
                                dataGrid_HangQing.DataSource = gridInfo.StockDataCollection;
                                currentSelectedExchangeNo = exchangeNo;
                                (MarketType.Header as TextBlock).Text = exchangeNo;
                                (MarketType.Header as TextBlock).Tag = exchangeNo;
                                if (MarketType.Visibility == Visibility.Collapsed)
                                {
                                    MarketType.Visibility = Visibility.Visible;
                                }
                                // Called after currentSelectedExchangeNo is set, with the same
                                // key, so the rebinding and the recorded selection agree.
                                bindDataGridViewData(exchangeNo);
                                // Runs only when another tab is active. It selects MarketType and
                                // opens the tab control's dropdown. It then finds the dropdown
                                // entry whose TextBlock header equals the MarketType header and
                                // sends it through ContextMenuItem_Click, as if the user had
                                // picked it. The loop stops at the first match, and every menu
                                // item is expected to be a MenuItem with a TextBlock header.
                                if (tabControl_HangQing.SelectedItem != MarketType)
                                {
                                    tabControl_HangQing.SelectedItem = MarketType;
                                    tabControl_HangQing.DropdownButton_Checked(null, null);
                                    for (int i = 0; i < tabControl_HangQing._toggleButton.ContextMenu.Items.Count; i++)
                                    {
                                        object item = tabControl_HangQing._toggleButton.ContextMenu.Items[i];
                                        string content = ((item as System.Windows.Controls.MenuItem).Header as TextBlock).Text;
                                        if (content == (MarketType.Header as TextBlock).Text)
                                        {
                                            tabControl_HangQing.ContextMenuItem_Click(item, null);
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // Sub-exchange case: main "A" and sub "B" give the key "A" + secondDeli +
                        // "B", which hangqingInfoList and currentSelectedExchangeNo use. The
                        // header shows only "B" and keeps the full key in its Tag.
                        string subExchangeNo = exchangeNo;
                        string mainExchangeNo = mainSelectedPanel.Tag.ToString();
                        bean.DataGridInfo gridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == mainExchangeNo + bean.DataGridInfo.secondDeli + subExchangeNo);
                        if (gridInfo != null)
                        {
                            dataGrid_HangQing.DataSource = gridInfo.StockDataCollection;
                            currentSelectedExchangeNo = mainExchangeNo + bean.DataGridInfo.secondDeli + subExchangeNo;
                            (MarketType.Header as TextBlock).Text = subExchangeNo;
                            (MarketType.Header as TextBlock).Tag = currentSelectedExchangeNo;
                            if (MarketType.Visibility == Visibility.Collapsed)
                            {
                                MarketType.Visibility = Visibility.Visible;
                            }
                            // Passing the composite key rather than the sub number alone keeps the
                            // binding in line with currentSelectedExchangeNo.
                            bindDataGridViewData(mainExchangeNo + bean.DataGridInfo.secondDeli + subExchangeNo);
                            if (tabControl_HangQing.SelectedItem != MarketType)
                            {
                                tabControl_HangQing.SelectedItem = MarketType;
                                tabControl_HangQing.DropdownButton_Checked(null, null);
                                for (int i = 0; i < tabControl_HangQing._toggleButton.ContextMenu.Items.Count; i++)
                                {
                                    object item = tabControl_HangQing._toggleButton.ContextMenu.Items[i];
                                    string content = ((item as System.Windows.Controls.MenuItem).Header as TextBlock).Text;
                                    if (content == (MarketType.Header as TextBlock).Text)
                                    {
                                        tabControl_HangQing.ContextMenuItem_Click(item, null);
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, for example a panel whose Tag is null, is logged here; steps
                // already done before it stay in effect.
                logException(ex);
            }
        }



        /// <summary>
        /// Menu counterpart of MarketMenuItemDockPanel_Click. It acts on leaf menu items only and
        /// treats the item's Header as the exchange number. A Tag equal to the market-category
        /// marker means the header is a top-level exchange; any other Tag is read as the parent
        /// exchange number, with the header as its sub-exchange. After either branch the item is
        /// marked checked, even when no grid data was found.
        /// </summary>
        public void MarketMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender == null)
                    return;

                System.Windows.Controls.MenuItem item = sender as System.Windows.Controls.MenuItem;
                if (item != null && item.HasItems == false)
                {
                    string content = item.Header.ToString();
                    // The marker compared here must match the Tag given to top-level menu items
                    // when the menu is built, or every item falls to the sub-exchange branch.
                    if (item.Tag.ToString() == "行情分类(_M)")
                    {
                        // Top-level path, in the same order as the dock-panel version: check the
                        // plate data, find the grid info by the plain number, bind, record the
                        // selection, update the header, then rebind and switch tabs.
                        Dictionary<string, List<PlateCommodityInfo>> dic = plateDataDic[content];
                        if (dic != null)
                        {
                            bean.DataGridInfo gridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == content);
                            if (gridInfo != null)
                            {

                                dataGrid_HangQing.DataSource = gridInfo.StockDataCollection;
                                currentSelectedExchangeNo = content;
                                (MarketType.Header as TextBlock).Text = content;
                                (MarketType.Header as TextBlock).Tag = content;
                                if (MarketType.Visibility == Visibility.Collapsed)
                                {
                                    MarketType.Visibility = Visibility.Visible;
                                }
                                bindDataGridViewData(content);
                               
                                // Same tab-switch sequence as in the dock-panel handler; the match
                                // is by header text, so two entries with the same text resolve to
                                // the first one in the dropdown.
                                if (tabControl_HangQing.SelectedItem != MarketType)
                                {
                                    tabControl_HangQing.SelectedItem = MarketType;
                                    tabControl_HangQing.DropdownButton_Checked(null, null);
                                    for (int i = 0; i < tabControl_HangQing._toggleButton.ContextMenu.Items.Count; i++)
                                    {
                                        object item2 = tabControl_HangQing._toggleButton.ContextMenu.Items[i];
                                        string content2 = ((item2 as System.Windows.Controls.MenuItem).Header as TextBlock).Text;
                                        if (content2 == (MarketType.Header as TextBlock).Text)
                                        {
                                            tabControl_HangQing.ContextMenuItem_Click(item2, null);
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        string subExchangeNo = content;
                        // Here the clicked item's Tag, not mainSelectedPanel, supplies the parent
                        // exchange number, so this path does not depend on which panel is
                        // selected.
                        string mainExchangeNo = item.Tag.ToString();
                        bean.DataGridInfo gridInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == mainExchangeNo+bean.DataGridInfo.secondDeli+subExchangeNo);
                        if (gridInfo != null)
                        {
                            dataGrid_HangQing.DataSource = gridInfo.StockDataCollection;
                            // The composite key is built the same way in the lookup, here and in
                            // the rebinding call; if they differed, the header Tag and the binding
                            // would point at a different entry than the grid.
                            currentSelectedExchangeNo = mainExchangeNo + bean.DataGridInfo.secondDeli+subExchangeNo;
                            (MarketType.Header as TextBlock).Text = subExchangeNo;
                            (MarketType.Header as TextBlock).Tag = currentSelectedExchangeNo;
                            if (MarketType.Visibility == Visibility.Collapsed)
                            {
                                MarketType.Visibility = Visibility.Visible;
                            }

                            bindDataGridViewData(mainExchangeNo + bean.DataGridInfo.secondDeli + subExchangeNo);
                            if (tabControl_HangQing.SelectedItem != MarketType)
                            {
                                tabControl_HangQing.SelectedItem = MarketType;
                                tabControl_HangQing.DropdownButton_Checked(null, null);
                                for (int i = 0; i < tabControl_HangQing._toggleButton.ContextMenu.Items.Count; i++)
                                {
                                    object item2 = tabControl_HangQing._toggleButton.ContextMenu.Items[i];
                                    string content2 = ((item2 as System.Windows.Controls.MenuItem).Header as TextBlock).Text;
                                    if (content2 == (MarketType.Header as TextBlock).Text)
                                    {
                                        tabControl_HangQing.ContextMenuItem_Click(item2, null);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Marks the chosen entry checked; the check state of the other items is not
                    // touched here.
                    item.IsChecked = true;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Appends a tab named tabName to tabControl_HangQing. Because Items.Add puts it at the
        /// end, index sets only TabIndex and the Tag (stored as a boxed int), not the tab's
        /// position. The header is a centred TextBlock showing the name, trimmed with an ellipsis
        /// and never wrapped, so long names stay on one line.
        /// </summary>
        public void addHangQingTab(string tabName, int index)
        {
            try
            {
                Wpf.Controls.TabItem tab = new Wpf.Controls.TabItem();
                tab.Name = tabName;
                // The background brush comes from the window's resources; a missing key or a brush
                // of another type leaves the tab with no background brush.
                tab.Background = this.Resources["pageBackGround"] as ImageBrush;
                tab.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                tab.TabIndex = index;
                tab.Tag = tab.TabIndex;
                tab.Focusable = true;

                System.Windows.Controls.TextBlock header = new System.Windows.Controls.TextBlock();
                header.Text = tab.Name;
                header.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                header.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                header.TextTrimming = System.Windows.TextTrimming.CharacterEllipsis;
                header.TextWrapping = System.Windows.TextWrapping.NoWrap;
                tab.Header = header;
                tabControl_HangQing.Items.Add(tab);
            }

            catch (Exception ex)
            {
                logException(ex);
            }

        }

        /// <summary>
        /// Loading step for active options: replaces activeOptionList with the parsed reply and
        /// then asks loadDataWin to fetch the remaining data. The list is emptied first, so a reply
        /// that fails to parse or is empty leaves it empty. A parse failure goes to
        /// do_loaddata_exception with an exit message, but control still reaches getOtherData.
        /// </summary>
        private void do_receiveActiveOptionData(NetInfo obj)
        {
            try
            {
                if (activeOptionList.Count > 0)
                {
                    activeOptionList.Clear();
                }
                List<ActiveOptionInfo> li = null;
                try
                {
                    // The text in obj.infoT is turned into ActiveOptionInfo objects using the
                    // property description returned by ActiveOptionInfo.MyPropToString.
                    li = global::CommonFunction.CommonFunction.ObjectListFromString<ActiveOptionInfo>(ActiveOptionInfo.MyPropToString(), obj.infoT);
                }
                catch (Exception ex)
                {
                    do_loaddata_exception("网络不畅导致活跃期权数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);

                    logException(ex);
                }

                if (li != null && li.Count > 0)
                {
                    activeOptionList.AddRange(li);
                }

                // The next loading request goes through loadDataWin; when it is null, this step
                // ends here.
                if (loadDataWin != null)
                {
                    loadDataWin.getOtherData();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Loading step for currencies: a non-empty parse is appended to currencyList. Once the
        /// list holds any entries, every later reply returns at once, so the front-server shutdown
        /// and the plate request below happen only while the list is still empty. When
        /// InnerLoginFlag is set, any front-server connection is marked failed, shut down and
        /// cleared, and then the plate-info list request is sent as the next loading step.
        /// </summary>
        private void do_receiveCurrencyData(NetInfo obj)
        {
            try
            {
                // The early return keeps currencies from being added twice, and it also skips
                // every step below.
                if (currencyList.Count > 0)
                {
                    return;
                }
                List<CurrencyInfo> li = null;
                try
                {
                    li = global::CommonFunction.CommonFunction.ObjectListFromString<CurrencyInfo>(CurrencyInfo.MyPropToString(), obj.infoT);
                }
                catch (Exception ex)
                {
                    do_loaddata_exception("网络不畅导致币种数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);

                    logException(ex);
                }

                if (li != null && li.Count > 0)
                {
                    currencyList.AddRange(li);
                }

                // The status is set to TRADE_NETSTATUS_FAIL before shutDown, and the field is
                // nulled afterwards so later code sees no front connection.
                if (InnerLoginFlag)
                {
                    if (frontServerConnectionObj != null)
                    {
                        freshConnectStatus(0, common.Constants.TRADE_NETSTATUS_FAIL, true);
                        frontServerConnectionObj.shutDown();
                        frontServerConnectionObj = null;
                    }
                }

                // Sent whether or not the currency parse succeeded.
                sendPlateInfoListRequestMessage(true);

            }
            catch (Exception ex)
            {
                // A failure in the processing itself, unlike the parse failure above, also takes
                // the exit path and is logged under this method's name.
                do_loaddata_exception("币种数据处理异常！系统将自动退出，请重新登录系统！", true, true, true);

                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "do_receiveCurrencyData");
            }
        }


        /// <summary>
        /// Central handler for pushed messages, keyed on obj.code. Each call increases receiveNum
        /// and logs the raw message with that running number. SENDMSG messages carry a ZDMessage
        /// whose msgType picks the action, and report replies are forwarded to the matching open
        /// query window. Exceptions of either catch type are logged and not rethrown.
        /// </summary>
        public void do_OneReceiveMSGData(NetInfo obj)
        {
            try
            {                
                receiveNum += 1;
                receivedLog.log(CommonClassLib.LogLevel.IMPORTANT, receiveNum + "  :" + obj.code + " ;systemCode=" + obj.systemCode + " ;localSystemCode=" + obj.localSystemCode + " ;errorCode=" + obj.errorCode + ";content=" + obj.infoT);

                if (obj.code == CommandCode.SENDMSG)
                {
                    ZDMessage msg = new ZDMessage();
                    msg.MyReadString(obj.infoT);
                    // Type "S" carries previous closing prices as entries separated by ';', each
                    // "code,price". For example, "X,12.5;Y,8" sets oldClose and oldTradePrice of X
                    // to "12.5" and of Y to "8". Empty entries, entries without exactly two parts
                    // and codes that getStockInfoByCode cannot find are skipped.
                    if (msg.msgType == "S")//股票昨收盘行情
                    {
                        string[] stockInfos = common.Utils.nvl(msg.msgDetail).Split(';');

                        if (stockInfos.Length > 0)
                        {
                            for (int i = 0; i < stockInfos.Length; i++)
                            {
                                if (!common.Utils.isNull(stockInfos[i]))
                                {
                                    string[] strs = stockInfos[i].Split(',');
                                    if (strs.Length == 2)
                                    {
                                        StockInfo s = this.getStockInfoByCode(strs[0]);
                                        if (s != null)
                                        {
                                            s.oldClose = strs[1];
                                            s.oldTradePrice = strs[1];
                                        }
                                    }

                                }

                            }
                        }
                    }
                    else if (msg.msgType == "P")//通知这消息
                    {
                        // Type "P" is stored in personMsgList first, and its time text is then
                        // shortened in place on the same object: a value with one space, "A B",
                        // keeps only "B", while anything else is left unchanged.
                        personMsgList.Add(msg);
                        string[] strs = msg.insertTime.Split(' ');
                        if (strs.Length == 2)
                        {
                            msg.insertTime = strs[1];
                        }
                        //dispatcher invoke;
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Runs later through BeginInvoke, so the receiving thread does not
                            // wait for the modal ShowDialog. While loadDataFlag is set no pop-up
                            // appears, though the message is already stored.
                            if (!loadDataFlag)
                            {
                                MsgWin msgWin = new MsgWin(msg.msgTitle, false, true, true);
                                msgWin.Owner = this;
                                msgWin.ShowInTaskbar = false;
                                msgWin.ShowDialog();
                            }
                        }));
                        //dispatcher invoke;

                    }
                    else if (msg.msgType == "M")//通知消息
                    {

                    }
                    else if (msg.msgType == "0")//系统消息
                    {
                        // Type "0" goes to the front of systemMsgList, newest first, with the same
                        // time trimming and no pop-up.
                        systemMsgList.Insert(0, msg);
                        string[] strs = msg.insertTime.Split(' ');
                        if (strs.Length == 2)
                        {
                            msg.insertTime = strs[1];
                        }
                    }
                    else if (msg.msgType == "1")
                    {
                        // Type "1" trims the time before storing. Its UI work then runs
                        // synchronously through Invoke, so this thread waits until msgList and the
                        // pop-up are updated.
                        string[] strs = msg.insertTime.Split(' ');
                        if (strs.Length == 2)
                        {
                            msg.insertTime = strs[1];
                        }
                        publicMsgList.Insert(0, msg);
                        //dispatcher invoke;
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            msgList.Insert(0, msg);
                            // When msgList holds more messages than the grid shows fully, column 3
                            // is set to a fixed width of 164; while all rows are visible the width
                            // is not touched.
                            if (datagrid_SystemMsg != null)
                                if (datagrid_SystemMsg.DisplayedRowCount(false) < msgList.Count)
                                {
                                    datagrid_SystemMsg.Columns[3].Width = 164;
                                }
                            if (!loadDataFlag)
                            {
                                // LatestMsgList and the pop-up receive messages only when
                                // loadDataFlag is not set, while msgList gets them in any case.
                                LatestMsgList.Insert(0, msg);

                                // MsgWin.InstantInstance is reused: it is positioned and shown
                                // only when not already visible, and each new message is passed to
                                // it with SetMsg.
                                MsgWin msgWin = MsgWin.InstantInstance;
                                if (!msgWin.IsVisible)
                                {
                                    msgWin.Owner = this;
                                    msgWin.source = this.LatestMsgList;
                                    msgWin.WindowStartupLocation = WindowStartupLocation.Manual;
                                    msgWin.ShowInTaskbar = false;
                                    // Places the window at the bottom right of the work area, 25
                                    // units from the right edge and 55 from the bottom. For
                                    // example, a 1920-wide area and a 300-wide window give Left =
                                    // 1920 - 300 - 25 = 1595.
                                    msgWin.Left = System.Windows.SystemParameters.WorkArea.Width - msgWin.Width - 25;
                                    msgWin.Top = System.Windows.SystemParameters.WorkArea.Height - msgWin.Height - 55;
                                    msgWin.Show();
                                }
                                msgWin.SetMsg(msg); ;
                            }
                        }));
                        //dispatcher invoke;

                    }
                }
                else if (obj.code == CommandCode.ReportDaily)
                {
                    //dispatcher invoke;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Report replies: the owned windows are scanned on the UI thread for the
                        // filled-history query window, and the reply is handed to it on a separate
                        // task so its processing runs off the UI thread. Only the first match is
                        // used; if no such window is open, the reply is only logged.
                        if (OwnedWindows.Count > 0)
                        {
                            for (int i = 0; i < OwnedWindows.Count; i++)
                            {
                                // Routing depends on this exact title string; a window whose title
                                // differs never receives the reply.
                                if (OwnedWindows[i].Title == "成交历史查询")
                                {
                                    SearchFilledHistory search = OwnedWindows[i] as SearchFilledHistory;
                                    Task t2 = new Task(() =>
                                    {
                                        search.receivedSearchData(obj);
                                    });
                                    t2.Start();
                                    break;
                                }
                            }
                        }

                    }));
                    // The full message is logged again after the UI step, in addition to the entry
                    // at the top.
                    receivedLog.log(CommonClassLib.LogLevel.IMPORTANT, obj.MyToString());
                }
                else if (obj.code == CommandCode.ReportSettleDaily)
                {
                    //dispatcher invoke;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Same routing as above for daily settlement reports, matched by that
                        // report window's title.
                        if (OwnedWindows.Count > 0)
                        {
                            for (int i = 0; i < OwnedWindows.Count; i++)
                            {
                                if (OwnedWindows[i].Title == "日结算报表查询")
                                {
                                    ReportDailySearch search = OwnedWindows[i] as ReportDailySearch;
                                    Task t2 = new Task(() =>
                                    {
                                        search.receivedSearchData(obj);
                                    });
                                    t2.Start();
                                    break;
                                }
                            }
                        }

                    }));
                    receivedLog.log(CommonClassLib.LogLevel.IMPORTANT, obj.MyToString());
                }
                else if (obj.code == CommandCode.SearchHistoryAccount)
                {
                    //dispatcher invoke;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Same routing for account history replies, sent to the window titled as
                        // the fund trend chart.
                        if (OwnedWindows.Count > 0)
                        {
                            for (int i = 0; i < OwnedWindows.Count; i++)
                            {
                                if (OwnedWindows[i].Title == "资金走势图")
                                {
                                    AccountPic search = OwnedWindows[i] as AccountPic;
                                    Task t2 = new Task(() =>
                                    {
                                        search.receivedSearchData(obj);
                                    });
                                    t2.Start();
                                    break;
                                }
                            }
                        }

                    }));
                    receivedLog.log(CommonClassLib.LogLevel.IMPORTANT, obj.MyToString());
                }

            }
            catch (ZDException ex)
            {
                // Both catch blocks log the same detail.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }


        public void do_lostTradeConnect()
        {
            try
            {

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "do_losttradeconnect");
            }
        }
        public void do_lostTradeBackupConnect()
        {
            try
            {

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "do_lostTradeBackupConnect");
            }
        }

        /// <summary>
        /// Replaces the option-market connection with a new one built from marketConfig and starts
        /// it. A failure while shutting down the old object is logged and does not stop the new
        /// connection. Returns true once do_Connect returns without throwing, and false on any
        /// other exception.
        /// </summary>
        public bool do_ConnectMarketServerOption()
        {
            try
            {
                if (marketOptionServerConnectionObj != null)
                {
                    try
                    {

                        marketOptionServerConnectionObj.shutDown();

                    }
                    catch (Exception ex)
                    {
                        exceptionMsgLog.log(LogLevel.SYSTEMERROR, "关闭期权行情服务器连接失败：" + ex.ToString());
                    }
                }

                string ip = "";
                string port = "";

                // IsMoNiFlag chooses between the OptionServerTest and OptionServer sections; IP
                // and PORT are read as strings and passed straight to the connection object.
                if (IsMoNiFlag == false)
                {
                    ip = common.Utils.getIniValue("OptionServer", "IP", marketConfig);
                    port = common.Utils.getIniValue("OptionServer", "PORT", marketConfig);
                }
                else
                {
                    ip = common.Utils.getIniValue("OptionServerTest", "IP", marketConfig);
                    port = common.Utils.getIniValue("OptionServerTest", "PORT", marketConfig);
                }
                // Connection type 1 with empty trailing arguments. Before do_Connect is called,
                // automatic and backup reconnect are switched off, the object is marked as the
                // option market server, and reconnectedTimeStep is set to 10.
                marketOptionServerConnectionObj = new common.TcpConnectionObj(this, 1, ip, port, "", "");
                marketOptionServerConnectionObj.reconnecBackupFlag = false;
                marketOptionServerConnectionObj.reconnecFlag = false;
                marketOptionServerConnectionObj.isOptionMarketServerFlag = true;

                marketOptionServerConnectionObj.reconnectedTimeStep = 10;
                marketOptionServerConnectionObj.do_Connect();

                return true;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "do_ConnectMarketServerByExchangeCode");
                return false;
            }
        }

        /// <summary>
        /// Chooses one of three inner-market sources, checked in this order:
        /// useOurInnerMarketServerFlag, then useUpperTraderInnerMarketServerFlag, else the local
        /// market program. The parameters are used only by the second and third paths. Objects are
        /// created only when absent, or, on the first path, also when the last status is failed.
        /// </summary>
        public void do_connectMarketServerInner(string ipPort, string BrokerId, string userId, string userPwd)
        {
            try
            {
                if (this.useOurInnerMarketServerFlag)
                {
                    // A new connection is made only when none exists or the current one reports
                    // TRADE_NETSTATUS_FAIL; a working connection is left alone.
                    if (marketInnerOurServerObj == null || marketInnerOurServerObj.connection_status == common.Constants.TRADE_NETSTATUS_FAIL)
                    {
                        string ip = "";
                        string port = "";
                        string name = "";
                        string key = "";

                        if (IsMoNiFlag == false)
                        {
                            key = "MarketInnerServer";
                        }
                        else
                        {
                            key = "MarketInnerServerTest";
                        }
                        // The section name depends on IsMoNiFlag. An empty IP means no connection
                        // is attempted and any failed object stays in place.
                        ip = common.Utils.getIniValue(key, "IP", marketConfig);
                        port = common.Utils.getIniValue(key, "PORT", marketConfig);
                        name = common.Utils.getIniValue(key, "NAME", marketConfig);


                        if (!common.Utils.isNull(ip))
                        {
                            if (marketInnerOurServerObj != null)
                            {
                                marketInnerOurServerObj.shutDown();
                            }
                            // Connection type 3 with both reconnect flags off; a later call to
                            // this method replaces it once its status is failed.
                            marketInnerOurServerObj = new common.TcpConnectionObj(this, 3, ip, port, "", "");//manual reconnect flag false
                            marketInnerOurServerObj.reconnecBackupFlag = false;
                            marketInnerOurServerObj.reconnecFlag = false;
                            marketInnerOurServerObj.do_Connect();


                        }
                    }
                }
                else if (useUpperTraderInnerMarketServerFlag)//使用交易服务器端的行情；
                {
                    // The CTPMarketData object and its login worker are set up only once; later
                    // calls do nothing while the object exists.
                    if (marketInnerObj == null)
                    {
                        marketInnerObj = new CalmBeltFund.Trading.CTP.CTPMarketData();
                        this.connectCTPMarketInner(ipPort, BrokerId, userId, userPwd);
                    }
                }
                else//通过国内行情程序(innerMarketWin)接收CTP行情
                {
                    // The helper window is shown once so that it exists and is then hidden; Left =
                    // -500 keeps it off screen during that brief show.
                    if (innerMarketWin == null)
                    {
                        innerMarketWin = new InnerMarketMsgWin();
                        innerMarketWin.Owner = this;
                        innerMarketWin.Left = -500;
                        innerMarketWin.Show();
                        innerMarketWin.Visibility = Visibility.Hidden;
                    }
                    // MarketLib is created and started once, but ConnectMarketServer runs on every
                    // call of this path.
                    if (MarketLib == null)
                    {
                        MarketLib = new common.ChinaLib(userId, userPwd, BrokerId, ipPort, this);
                        MarketLib.start();
                    }
                    MarketLib.ConnectMarketServer();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        public event EventHandler TradeServerLogged;
        #region   connect inner msrket
        /// <summary>
        /// Connects marketInnerObj to the given front address on a BackgroundWorker and waits there
        /// for login. The event handlers are attached inside the worker before Connect, so
        /// responses that arrive while connecting are already handled. marketInnerObj must be set
        /// before this is called, as do_connectMarketServerInner does.
        /// </summary>
        private void connectCTPMarketInner(string frontServer, string brokerId, string userId, string pwd)
        {
            try
            {

                // A new worker replaces loginWorker, and the wait loop reads CancellationPending
                // from whatever loginWorker holds at the time of each check.
                loginWorker = new BackgroundWorker();
                loginWorker.WorkerSupportsCancellation = true;
                loginWorker.DoWork += (object obj, DoWorkEventArgs args) =>
                {
                    //register event;
                    marketInnerObj.AuthenticateResponse += innerMarket_AuthenticateResponse;
                    marketInnerObj.FrontConnectedResponse += innerMarket_FrontConnectedResponse;
                    marketInnerObj.FrontDisconnectedResponse += innerMarket_FrontDisconnectedResponse;
                    marketInnerObj.ErrorResponse += innerMarket_ErrorResponse;
                    marketInnerObj.HeartBeatWarningResponse += innerMarket_HeartBeatWarningResponse;
                    marketInnerObj.UserLoginResponse += innerMarket_UserLoginResponse;
                    marketInnerObj.UserLogoutResponse += innerMarket_UserLogoutResponse;

                    string frontaddress = frontServer;
                    // The address list has a single entry, the frontServer argument.
                    marketInnerObj.Connect(new string[] { frontaddress}, brokerId, userId, pwd, true);

                    #region Wait for Connect
                    // Polls every 500 ms and stops on login, on marketInnerObj becoming null, on
                    // cancellation, or after 30 polls, about 15 seconds. In each case the worker
                    // ends without a result.
                    int count = 0;
                    while (true)
                    {
                        if (marketInnerObj == null)
                            return;
                        if (marketInnerObj.IsLogin)
                            return;
                        if (!(count < 30))
                            return;
                        if (loginWorker.CancellationPending)
                            return;

                        count++;
                        System.Threading.Thread.Sleep(500);
                    }
                    #endregion
                };
                loginWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 行情连接成功；
        /// </summary>
        private void innerMarket_FrontConnectedResponse(object sender, CalmBeltFund.Trading.CTP.CTPEventArgs e)
        {
            // Acts only when the event data and its ResponseInfo are present. When canLogin is
            // false and no login timer exists yet, one is created through the dispatcher, because
            // a Windows Forms timer raises Tick on the thread that created it. The interval is
            // reconnectStepTime seconds (for example, 5 gives 5000 ms), and timer_Tick_Login
            // handles each tick. The response is logged whether or not a timer was made.
            try
            {
                if (e != null)
                    if (e.ResponseInfo != null)
                    {
                        if (!marketInnerObj.canLogin)
                        {
                            if (timer_Login == null)
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    timer_Login = new System.Windows.Forms.Timer();
                                    timer_Login.Interval = reconnectStepTime * 1000;
                                    timer_Login.Enabled = true;
                                    timer_Login.Tick += new EventHandler(timer_Tick_Login);
                                    timer_Login.Start();
                                }));
                            }
                        }

                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "国内行情连接成功返回:ErrorID=" + e.ResponseInfo.ErrorID + ";Message=" + e.ResponseInfo.Message + ";canLogin=" + marketInnerObj.canLogin);

                    }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 国内行情连接已经断开；
        /// </summary>
        private void innerMarket_FrontDisconnectedResponse(object sender, CalmBeltFund.Trading.CTP.CTPEventArgs e)
        {
            // Logs the disconnect and, on the UI thread, swaps the inner-market-normal marker in
            // the title for the disconnected marker. If the title lacks that text it stays the
            // same, and updateWinTitle runs in either case.
            try
            {
                if (e != null)
                    if (e.ResponseInfo != null)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "国内行情连接断开返回:ErrorID=" + e.ResponseInfo.ErrorID + ";Message=" + e.ResponseInfo.Message);

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            string con = Title;
                            con = con.Replace("内盘行情正常", "内盘行情断开");
                            this.Title = con;

                            updateWinTitle();
                        }));
                    }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }




        /// <summary>
        /// 国内行情，连接心跳警告；
        /// </summary>
        private void innerMarket_HeartBeatWarningResponse(object sender, CalmBeltFund.Trading.CTP.CTPEventArgs e)
        {
            // Heartbeat warnings are only logged, with their error id and message.
            try
            {
                if (e != null)
                    if (e.ResponseInfo != null)
                    {
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "国内行情连接心跳警告返回:ErrorID=" + e.ResponseInfo.ErrorID + ";Message=" + e.ResponseInfo.Message);
                    }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 客户端认证；
        /// </summary>

        private void innerMarket_AuthenticateResponse(object sender, CalmBeltFund.Trading.CTP.CTPEventArgs<CalmBeltFund.Trading.CTP.CThostFtdcRspAuthenticateField> e)
        {
            // Authentication results are only logged: a non-zero ErrorID counts as an error and
            // zero as success. Nothing is logged when the sender, marketInnerObj, the event data
            // or its ResponseInfo is null.
            try
            {
                if (sender != null && marketInnerObj != null && e != null)
                    if (e.ResponseInfo != null)
                    {
                        if (e.ResponseInfo.ErrorID != 0)
                        {
                            errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "国内行情连接客户认证错误:ErrorID=" + e.ResponseInfo.ErrorID + ";Message=" + e.ResponseInfo.Message);

                        }
                        else
                        {
                            errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "国内行情连接客户认证成功！");
                        }
                    }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #endregion
    }
}
