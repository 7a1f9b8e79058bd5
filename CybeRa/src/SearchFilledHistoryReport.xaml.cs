/*
 * Two WPF windows query settlement data from the message server. ReportMonthlySearch sends a
 * monthly report request for one month, and SearchFilledHistory sends a daily report request for a
 * date range and shows the replies. Both windows take the owning MainWindow and its logger in
 * Window_Loaded, so the Owner must be a MainWindow and Search_Click depends on the load having
 * run. Replies reach SearchFilledHistory through receivedSearchData, which fills one grid with
 * fills and nets position records into another grid. The collections those grids use are created
 * in Window_Loaded, so loading must come before any reply is handled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CybeRa.common;
using System.Collections.ObjectModel;
using CommonFunction;
using System.Windows.Xps;
using CommonClassLib;

namespace CybeRa
{
    public partial class ReportMonthlySearch : Window
    {
        /// <summary>
        /// Owner window, read in Window_Loaded; it supplies the current user, the server connection
        /// and the logger.
        /// </summary>
        MainWindow mainWin;
        /// <summary>
        /// Taken from the owner in Window_Loaded and null until then.
        /// </summary>
        private WriteLog exceptionMsgLog;
        public ReportMonthlySearch()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Checks that a month is chosen, then packs the client number and month into a monthly
        /// report request and sends it over the message server connection. This method only sends;
        /// it does not handle the reply.
        /// </summary>
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty month box stops the request, shows a prompt and puts focus back on the
                // picker.
                if (Utils.isNull(tradeDate.Text))
                {
                    System.Windows.Forms.MessageBox.Show("请选择交易日期！", "月报表查询提示");
                    tradeDate.Focus();
                    return;
                }

                NetInfo obj = new NetInfo();
                obj.code = CommandCode.ReportMonthly;
                SettleMonthlyReqInfo p = new SettleMonthlyReqInfo();
                p.FClientNo = mainWin.currentUser;
                p.TradeMonth =tradeDate.Text;
                // The request object is serialized to text with MyToString and carried in the
                // envelope's infoT field.
                obj.infoT = p.MyToString();
                // Sending needs a connection whose status equals the OK constant; otherwise the
                // user is told to log in again and nothing is sent.
                if (mainWin.msgServerConnectionObj != null && mainWin.msgServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                {
                    mainWin.msgServerConnectionObj.SendData(obj);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("服务器连接已断开，请重新登录后再查询！", "月报表查询提示");
                    return;
                }
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString()); }
        }

        private void button_close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString()); }
        }

        /// <summary>
        /// Binds to the owning MainWindow and its logger, then recolors the root Grid and its
        /// buttons with the shared theme constants; any exception here is discarded without
        /// logging.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.Owner != null)
                {
                    mainWin = (this.Owner as MainWindow);
                    exceptionMsgLog = mainWin.exceptionMsgLog;
                }

                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
            }
            catch (Exception ex) { ex.ToString(); }
        }

        /// <summary>
        /// Sets the dialog result to true on every close, including a close from the close button.
        /// WPF only allows DialogResult on a window opened with ShowDialog and throws otherwise;
        /// the catch logs that.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                DialogResult = true;
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString()); }
        }
    }

    /// <summary>
    /// SearchFilledHistory.xaml 的交互逻辑
    /// </summary>
    public partial class SearchFilledHistory : Window
    {
        /// <summary>
        /// Fill records shown in dataGrid_Filled_Detail, cleared and refilled on each Match reply.
        /// </summary>
        private ObservableCollection<SettleMatch> chengJiaoDetailDataList;
        /// <summary>
        /// Position rows shown in dataGrid_ChiCang, built by netting Hold reply records per
        /// contract and direction.
        /// </summary>
        private ObservableCollection<SettleTHold> chiCangDataList;
        MainWindow mainWin;
        private WriteLog exceptionMsgLog;
        /// <summary>
        /// Raised by the two list properties when their collection instance is replaced; adding or
        /// removing items is reported by the ObservableCollection itself.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler to a local before the null check, so a subscriber removed between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ObservableCollection<SettleMatch> ChengJiaoDetailDataList
        {
            get { return chengJiaoDetailDataList; }
            set
            {
                // Reference comparison: assigning the same collection again raises no
                // notification.
                if (chengJiaoDetailDataList != value)
                {
                    chengJiaoDetailDataList = value;
                    OnPropertyChanged("ChengJiaoDetailDataList");
                }
            }
        }

        public ObservableCollection<SettleTHold> ChiCangDataList
        {
            get { return chiCangDataList; }
            set
            {
                if (chiCangDataList != value)
                {
                    chiCangDataList = value;
                    OnPropertyChanged("ChiCangDataList");
                }
            }
        }

        public SearchFilledHistory()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Requires both dates, then sends a daily report request for that range for the current
        /// client. The checks run in order, so a missing begin date is reported before a missing
        /// end date; whether begin comes before end is not checked here.
        /// </summary>
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Utils.isNull(beginDate.Text))
                {
                    System.Windows.Forms.MessageBox.Show("请选择开始日期！", "成交历史查询提示");
                    beginDate.Focus();
                    return;
                }

                if (Utils.isNull(endDate.Text))
                {
                    System.Windows.Forms.MessageBox.Show("请选择结束日期！", "成交历史查询提示");
                    endDate.Focus();
                    return;
                }

                NetInfo obj = new NetInfo();
                obj.code = CommandCode.ReportDaily;
                SettleDailyReqInfo p = new SettleDailyReqInfo();
                p.FClientNo = mainWin.currentUser;
                p.TradeDateBegin = beginDate.Text;
                p.TradeDateEnd = endDate.Text;
                obj.infoT = p.MyToString();
                // Same connection check as the monthly window: nothing is sent unless the status
                // is OK.
                if (mainWin.msgServerConnectionObj != null && mainWin.msgServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_OK)
                {
                    mainWin.msgServerConnectionObj.SendData(obj);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("服务器连接已断开，请重新登录后再查询！", "成交历史查询提示");
                    return;
                }
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString()); }
        }

        /// <summary>
        /// Only empties the two date boxes; the grids and the result label keep their data.
        /// </summary>
        private void button_clear_Click(object sender, RoutedEventArgs e)
        {
            beginDate.Text = "";
            endDate.Text = "";
        }

        private void button_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Applies the owner's style settings to both grids, creates and binds the two result
        /// collections, themes the window and paints the initial tab state. receivedSearchData
        /// relies on the collections created here.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.Owner != null)
                {
                    mainWin = (this.Owner as MainWindow);
                    exceptionMsgLog = mainWin.exceptionMsgLog;
                }

                FontStyleConverter fontStyleConverter = new FontStyleConverter();
                FontWeightConverter fontWeightConverter = new FontWeightConverter();
                System.Windows.Media.FontFamilyConverter fontFamilyconvert = new System.Windows.Media.FontFamilyConverter();
                //持仓
                dataGrid_ChiCang.RowHeight = Utils.PaseDouble(mainWin.fenggeInfo.other_Line_Height);
                dataGrid_ChiCang.ColumnHeaderHeight = Utils.PaseDouble(mainWin.fenggeInfo.other_Line_Height);
                dataGrid_ChiCang.FontSize = Utils.PaseDouble(mainWin.fenggeInfo.other_Font_Size);
                dataGrid_ChiCang.FontFamily = (System.Windows.Media.FontFamily)fontFamilyconvert.ConvertFromString(mainWin.fenggeInfo.other_Font_Name);
                // Only the exact string "Bold" selects bold weight; any other value gives Normal
                // weight, and the font style is Normal in both branches.
                if (mainWin.fenggeInfo.other_Font_Type.Equals("Bold"))
                {
                    dataGrid_ChiCang.FontWeight = (FontWeight)fontWeightConverter.ConvertFromString(mainWin.fenggeInfo.other_Font_Type);
                    dataGrid_ChiCang.FontStyle = (FontStyle)fontStyleConverter.ConvertFromString("Normal");
                }
                else
                {
                    dataGrid_ChiCang.FontWeight = (FontWeight)fontWeightConverter.ConvertFromString("Normal");
                    dataGrid_ChiCang.FontStyle = (FontStyle)fontStyleConverter.ConvertFromString("Normal");
                }
                // The header style comes from the main window's resources; if the key is missing
                // or is not a Style, the cast yields null and the grid uses its default header
                // style.
                dataGrid_ChiCang.ColumnHeaderStyle = mainWin.Resources["Other_Header_Center"] as System.Windows.Style;
                //成交明细
                dataGrid_Filled_Detail.RowHeight = Utils.PaseDouble(mainWin.fenggeInfo.other_Line_Height);
                dataGrid_Filled_Detail.ColumnHeaderHeight = Utils.PaseDouble(mainWin.fenggeInfo.other_Line_Height);
                dataGrid_Filled_Detail.FontSize = Utils.PaseDouble(mainWin.fenggeInfo.other_Font_Size);
                dataGrid_Filled_Detail.FontFamily = (System.Windows.Media.FontFamily)fontFamilyconvert.ConvertFromString(mainWin.fenggeInfo.other_Font_Name);
                if (mainWin.fenggeInfo.other_Font_Type.Equals("Bold"))
                {
                    dataGrid_Filled_Detail.FontWeight = (FontWeight)fontWeightConverter.ConvertFromString(mainWin.fenggeInfo.other_Font_Type);
                    dataGrid_Filled_Detail.FontStyle = (FontStyle)fontStyleConverter.ConvertFromString("Normal");
                }
                else
                {
                    dataGrid_Filled_Detail.FontWeight = (FontWeight)fontWeightConverter.ConvertFromString("Normal");
                    dataGrid_Filled_Detail.FontStyle = (FontStyle)fontStyleConverter.ConvertFromString("Normal");
                }
                dataGrid_Filled_Detail.ColumnHeaderStyle = mainWin.Resources["Other_Header_Center"] as System.Windows.Style;

                // New empty collections are bound here, so each load starts with empty grids.
                ChengJiaoDetailDataList = new ObservableCollection<SettleMatch>();
                ChiCangDataList = new ObservableCollection<SettleTHold>();
                this.dataGrid_ChiCang.ItemsSource = ChiCangDataList;
                this.dataGrid_Filled_Detail.ItemsSource = ChengJiaoDetailDataList;

                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);

                // Called with null arguments to apply the selected and unselected tab colors once
                // at startup; the handler only reads tabControl_ChiCang.
                tabControl_ChiCang_SelectionChanged(null, null);
            }
            catch (Exception ex) { ex.ToString(); }
        }

        /// <summary>
        /// Same close handling as the monthly window: DialogResult is set to true and a failure is
        /// logged.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                DialogResult = true;
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString()); }
        }

        /// <summary>
        /// Handles a query reply whose todayCanUse field names the record type: "Match" replaces
        /// the fill list, "Hold" rebuilds the position list, and any other value is ignored.
        /// Records are parsed from infoT using the property layout from MyPropToString. Changes to
        /// the bound collections are marshalled to the UI thread with Dispatcher.Invoke.
        /// </summary>
        public void receivedSearchData(NetInfo obj)
        {
            try
            {
                if (obj.todayCanUse == "Match")//成交单
                {
                    List<SettleMatch> responseInfoList = CommonFunction.CommonFunction.ObjectListFromString<SettleMatch>(SettleMatch.MyPropToString(), obj.infoT);
                    // The whole fill update runs in one UI-thread call, so the clear, the adds and
                    // the label change happen together.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        ChengJiaoDetailDataList.Clear();
                        for (int i = 0; i < responseInfoList.Count; i++)
                        {
                            //日期时间
                            if (!Utils.isNull(responseInfoList[i].STime))
                            {
                                // Drops the fractional seconds: "09:30:15.250" splits into two
                                // parts and becomes "09:30:15". A value with no dot, or with more
                                // than one dot, is kept as it is.
                                string[] strMatchTime = responseInfoList[i].STime.Split('.');
                                if (strMatchTime.Length == 2)
                                {
                                    responseInfoList[i].STime = strMatchTime[0];
                                }
                            }

                            ChengJiaoDetailDataList.Add(responseInfoList[i]);
                        }
                        // The label shows the record count and is blanked when the reply has no
                        // fills.
                        if (responseInfoList.Count > 0)
                        {
                            label_filleddetail.Content = "共有成交数据" + responseInfoList.Count + "条";
                        }
                        else
                        {
                            label_filleddetail.Content = "";
                        }
                    }));
                }
                else if (obj.todayCanUse == "Hold")//持仓
                {
                    // Hold records are merged into the rows in reply order, so later records net
                    // against rows built from earlier ones.
                    List<SettleTHold> responseInfoList = CommonFunction.CommonFunction.ObjectListFromString<SettleTHold>(SettleTHold.MyPropToString(), obj.infoT);
                    // Clearing first means the list reflects only this reply.
                    this.Dispatcher.Invoke(new Action (() => ChiCangDataList.Clear()));
                    for (int i = 0; i < responseInfoList.Count; i++)
                    {
                        SettleTHold detailInfo = responseInfoList[i];

                        // The same-direction match uses only contract code and direction; the
                        // delivery period is not compared on this path.
                        SettleTHold tmp = ChiCangDataList.FirstOrDefault(p => p.FCodeNo == detailInfo.FCodeNo && p.FDirect == detailInfo.FDirect);
                        HeYueInfo hy = mainWin.getHeyueInfoByCode(detailInfo.FCodeNo);
                        // Number of decimal places used to format the average price for this
                        // contract.
                        int hyDotCount = mainWin.getMoneyDotLength_Carry(hy);
                        if (tmp != null)//加数据
                        {
                            // Volume-weighted average in real-price terms, converted back for
                            // display. For example, 2 lots at 100 plus 3 lots at 110 gives (200 +
                            // 330) / 5 = 106, and the row then holds 5 lots.
                            tmp.FHoldPrice = Utils.getDisplayPrice(hy, (Utils.getRealPrice(hy, tmp.FHoldPrice) * tmp.FholdVol + Utils.getRealPrice(hy, detailInfo.FHoldPrice) * detailInfo.FholdVol) / (tmp.FholdVol + detailInfo.FholdVol));
                            tmp.FHoldPriceDisplay = Utils.getFormatMoney_DotLenOld(tmp.FHoldPrice.ToString(), hyDotCount);
                            tmp.FholdVol += detailInfo.FholdVol;
                        }
                        else
                        {
                            bool newAdd = false;
                            // With no same-direction row, the record is netted against an
                            // opposite-direction row. For LME contracts that row must also share
                            // the delivery period, so different delivery periods stay on separate
                            // rows.
                            if (detailInfo.FExchangeNo != "LME")
                            {
                                tmp = ChiCangDataList.FirstOrDefault(p => p.FCodeNo == detailInfo.FCodeNo && p.FDirect != detailInfo.FDirect);
                            }
                            else
                            {
                                tmp = ChiCangDataList.FirstOrDefault(p => p.FCodeNo == detailInfo.FCodeNo && p.FDirect != detailInfo.FDirect && p.FDeliveryPeriod == detailInfo.FDeliveryPeriod);
                            }
                            if (tmp != null)//减
                            {
                                // Partial offset: the offsetting lots' value is taken out of the
                                // average. For example, 5 lots at 106 less 2 lots at 100 gives
                                // (530 - 200) / 3 = 110, leaving 3 lots.
                                if (tmp.FholdVol > detailInfo.FholdVol)//减少同时均价变化
                                {
                                    tmp.FHoldPrice = Utils.getDisplayPrice(hy, (Utils.getRealPrice(hy, tmp.FHoldPrice) * tmp.FholdVol - Utils.getRealPrice(hy, detailInfo.FHoldPrice) * detailInfo.FholdVol) / (tmp.FholdVol - detailInfo.FholdVol));
                                    tmp.FHoldPriceDisplay = Utils.getFormatMoney_DotLenOld(tmp.FHoldPrice.ToString(), hyDotCount);
                                    tmp.FholdVol -= detailInfo.FholdVol;
                                }
                                else if (tmp.FholdVol == detailInfo.FholdVol)//正好减完
                                {
                                    // Exact offset: the row is removed and no new row is made.
                                    this.Dispatcher.Invoke(new Action(() => ChiCangDataList.Remove(tmp)));
                                }
                                else//反向开仓
                                {
                                    // Over-offset flips the position. With 3 lots held and 5 lots
                                    // opposite, the old row is removed and a new 2-lot row opens
                                    // in the incoming direction at the incoming record's price.
                                    detailInfo.FholdVol -= tmp.FholdVol;
                                    newAdd = true;
                                    this.Dispatcher.Invoke(new Action(() => ChiCangDataList.Remove(tmp)));
                                }
                            }
                            else//增加一行
                            {
                                newAdd = true;
                            }

                            if (newAdd)
                            {
                                // Builds a display row from the incoming record, whose volume may
                                // have been reduced by the netting above, and formats its price.
                                tmp = new SettleTHold();
                                tmp.FCodeNo = detailInfo.FCodeNo;
                                tmp.FCommdityNm = detailInfo.FCommdityNm;
                                tmp.FCommodityNo = detailInfo.FCommodityNo;
                                tmp.FCommodityType = detailInfo.FCommodityType;
                                tmp.FContractNo = detailInfo.FContractNo;
                                tmp.FCurrencyNo = detailInfo.FCurrencyNo;
                                tmp.FDeliveryPeriod = detailInfo.FDeliveryPeriod;
                                tmp.FDirect = detailInfo.FDirect;
                                tmp.FExchangeNo = detailInfo.FExchangeNo;
                                tmp.FHoldPrice = detailInfo.FHoldPrice;
                                tmp.FHoldPriceDisplay = Utils.getFormatMoney_DotLenOld(tmp.FHoldPrice.ToString(), hyDotCount);
                                tmp.FHoldProfit = detailInfo.FHoldProfit;
                                tmp.FHoldTotal = detailInfo.FHoldTotal;
                                tmp.FholdVol = detailInfo.FholdVol;
                                tmp.FMatchWay = detailInfo.FMatchWay;

                                // The row is inserted on the UI thread, next to any rows for the
                                // same contract.
                                this.Dispatcher.Invoke(new Action(() => addChicangTotalData(tmp)));
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// Places a new position row beside the rows for the same contract code. It finds the first
        /// row with that code and inserts before it when the new row's direction is "1", or right
        /// after it otherwise; with no match the row goes to the top. For example, a direction "1"
        /// row for a code at index 4 lands at index 4 and the old row moves to 5. Its only caller
        /// runs it through Dispatcher.Invoke.
        /// </summary>
        private void addChicangTotalData(SettleTHold displayInfo)
        {
            try
            {
                bool added = false;
                for (int i = 0; i < ChiCangDataList.Count; i++)
                {
                    if (ChiCangDataList[i].FCodeNo == displayInfo.FCodeNo)
                    {
                        lock (ChiCangDataList)
                        {
                            if (displayInfo.FDirect == "1")
                            {
                                ChiCangDataList.Insert(i, displayInfo);
                            }
                            else
                            {
                                ChiCangDataList.Insert(i + 1, displayInfo);
                            }
                        }
                        added = true;
                        break;
                    }
                }
                if (!added)
                {
                    lock (ChiCangDataList)
                    {
                        ChiCangDataList.Insert(0, displayInfo);
                    }
                }
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString()); }
        }

        /// <summary>
        /// Bolds and colors the selected tab and resets the other tab to the window background,
        /// leaving the selected tab's background unchanged. It assumes two tab items at indexes 0
        /// and 1, and treats any index other than 0 as the second tab.
        /// </summary>
        private void tabControl_ChiCang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (tabControl_ChiCang.SelectedIndex == 0)
                {
                    (tabControl_ChiCang.Items[0] as TabItem).Foreground = Constants.tabControl_Foreground_Selected;
                    (tabControl_ChiCang.Items[0] as TabItem).FontWeight = FontWeights.Bold;
                    (tabControl_ChiCang.Items[1] as TabItem).Foreground = Constants.tabControl_Foreground;
                    (tabControl_ChiCang.Items[1] as TabItem).Background = Constants.window_Background;
                    (tabControl_ChiCang.Items[1] as TabItem).FontWeight = FontWeights.Normal;
                }
                else
                {
                    (tabControl_ChiCang.Items[1] as TabItem).Foreground = Constants.tabControl_Foreground_Selected;
                    (tabControl_ChiCang.Items[1] as TabItem).FontWeight = FontWeights.Bold;
                    (tabControl_ChiCang.Items[0] as TabItem).Foreground = Constants.tabControl_Foreground;
                    (tabControl_ChiCang.Items[0] as TabItem).Background = Constants.window_Background;
                    (tabControl_ChiCang.Items[0] as TabItem).FontWeight = FontWeights.Normal;
                }
            }
            catch (System.Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString()); }
        }

        /// <summary>
        /// Hover highlight for unselected tabs only, so the selected tab keeps its colors; senders
        /// that are not a TabItem are ignored.
        /// </summary>
        private void TabItem_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender == null || !(sender is TabItem)) return;
                TabItem tb = sender as TabItem;
                if (tb.IsSelected == false)
                {
                    tb.Background = System.Windows.Media.Brushes.LightGray;
                    tb.Foreground = System.Windows.Media.Brushes.Black;
                }
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Undoes the hover highlight by restoring the unselected colors that the selection handler
        /// uses.
        /// </summary>
        private void TabItem_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender == null || !(sender is TabItem)) return;
                TabItem tb = sender as TabItem;
                if (tb.IsSelected == false)
                {
                    tb.Background = Constants.window_Background;
                    tb.Foreground = Constants.tabControl_Foreground;
                }
            }
            catch (System.Exception) { }
        }
    }
}
