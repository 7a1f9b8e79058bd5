/*
 * Handles cancelling orders from the order grid and restores per-grid column visibility, display
 * order and width from small comma-separated text files. The cancel path runs from the right-click
 * handlers to cancelAllWeiTuoData or straight to cancelSelectedWeiTuoData. cancel_one_weituo_data
 * instead changes some local order types in place and drops condition orders from
 * conditionOrderList. Row-selection handlers share weituoOldSelectedIndex and weituoOldSelectedRow
 * so the previous strategy row's detail selection can be cleared, and they pass the picked
 * contract to selectHangQingRowByCode. For layout, each per-grid wrapper calls
 * DataGrid_ColumnDisplayOrderAndWidth (order first, then width) or DataGrid_ColumnDisplay, which
 * read files through the Load* parsers and match entries to columns by header text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;

using Microsoft.Win32;

using ActivityLibraryComFunction;
using CommonClassLib;
using CybeRa.common;
using System.Security.Permissions;
using System.Security;


namespace CybeRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        //右键 取消此委托记录 - 选中行
        private void MenuItem_DataGrid_CancelWeiTuo_Selected_Click(object sender, RoutedEventArgs e)
        {
            // Any exception here is caught and logged at SYSTEMERROR with the target site, message
            // and stack trace, so it does not leave the click handler.
            try
            {
                // An empty grid returns before the selection is read.
                if (!dataGrid_WeiTuo.HasItems)
                {
                    return;
                }
                else
                {
                    // SelectedIndex is -1 when no row is selected, so nothing is cancelled.
                    if (dataGrid_WeiTuo.SelectedIndex < 0)
                    {
                        return;
                    }
                    else
                    {
                        // If the selected item is not a WeiTuoInfo, the cast gives null, and
                        // reading status below ends in the catch block's log.
                        WeiTuoInfo weituoInfo = dataGrid_WeiTuo.SelectedItem as WeiTuoInfo;
                        // Only these five statuses go on to a cancel. Any other status falls into
                        // the empty else, and the click does nothing.
                        if (weituoInfo.status == Constants.TRADE_STATUS_YIPAIDUI
                            || weituoInfo.status == Constants.TRADE_STATUS_BUFEN
                            || weituoInfo.status == Constants.TRADE_STATUS_WEICHUFA
                            || weituoInfo.status == Constants.TRADE_STATUS_YICHUFA
                            || weituoInfo.status == Constants.TRADE_STATUS_ZHUDONGWANQUAN)
                        {
                            // A Normal_Auto_Update_Flag of exactly "1" makes the user confirm in a
                            // WinForms OK/Cancel box. Any other value, including null, cancels
                            // without asking.
                            if (xiadanInfo.Normal_Auto_Update_Flag == "1")
                            {
                                if (System.Windows.Forms.MessageBox.Show("您确定要撤单吗？", "撤单提示", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                                {
                                    // The second argument is false here, as in every
                                    // cancelSelectedWeiTuoData call in this part of the class.
                                    cancelSelectedWeiTuoData(weituoInfo, false);
                                }
                            }
                            else
                            {
                                cancelSelectedWeiTuoData(weituoInfo, false);
                            }
                        }
                        else
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //右键 取消全部委托
        private void cancelAllWeiTuoData()
        {
            try
            {
                // Starts true so the first exchange refusal may show its notice, then is switched
                // off for the rest of the loop.
                bool noticeFlag = true;
                // Walks the grid's Items by index and passes each row to the exchange check and
                // then to cancelSelectedWeiTuoData. There is no status filter here, unlike the
                // single-row handler, which accepts only five statuses.
                for (int i = 0; i < dataGrid_WeiTuo.Items.Count; i++)
                {
                    // A non-WeiTuoInfo item gives null, and reading jiaoyisuo_code then throws.
                    // That ends the whole loop in the catch, so rows after it are not cancelled.
                    WeiTuoInfo weituoInfo = dataGrid_WeiTuo.Items[i] as WeiTuoInfo;

                    // The exchange check runs per row; a row whose exchange fails is skipped and
                    // the loop goes on with the rows after it. Only the first refusal shows its
                    // message.
                    if (false == isCanMakeOrder(weituoInfo.jiaoyisuo_code, noticeFlag))
                    {
                        noticeFlag = false;
                        continue;
                    }

                    cancelSelectedWeiTuoData(weituoInfo, false);
                }
            }
            catch (Exception ex)
            {
                // Unlike the handlers around it, this uses the logException helper. A throw from
                // any row stops the loop at that row.
                logException(ex);
            }
        }
        private void MenuItem_DataGrid_CancelWeiTuo_All_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty grid skips both the confirmation box and the loop.
                if (!dataGrid_WeiTuo.HasItems)
                {
                    return;
                }
                // Same rule as the single-row cancel: only a flag of "1" asks for confirmation.
                // The question text here asks about cancelling all orders.
                if (xiadanInfo.Normal_Auto_Update_Flag == "1")
                {
                    if (System.Windows.Forms.MessageBox.Show("您确定要全部撤单吗？", "撤单提示", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                    {
                        cancelAllWeiTuoData();
                    }
                }
                else
                {
                    cancelAllWeiTuoData();
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        //取消一条委托记录 -- 包括策略单
        public void cancel_one_weituo_data(WeiTuoInfo weituoInfo)
        {
            try
            {
                // A null argument does nothing. A null status makes the Equals calls below throw,
                // and the catch logs it.
                if (weituoInfo != null)
                {
                    // Only YIPAIDUI and BUFEN go to cancelSelectedWeiTuoData. MAIDAN, ZIDONGDAN
                    // and TIAOJIANDAN are switched locally to their _DEL statuses with no cancel
                    // call, and any other status is left untouched.
                    if (weituoInfo.status.Equals(Constants.TRADE_STATUS_YIPAIDUI) || weituoInfo.status.Equals(Constants.TRADE_STATUS_BUFEN))
                    {
                        cancelSelectedWeiTuoData(weituoInfo, false);
                    }
                    else if (weituoInfo.status.Equals(Constants.TRADE_STATUS_MAIDAN))
                    {
                        // The status is set first because getStatusColor derives the cell colour
                        // from the new status. The current user and current time are then stamped
                        // on the row.
                        weituoInfo.status = Constants.TRADE_STATUS_MAIDAN_DEL;
                        weituoInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);
                        weituoInfo.chedanUser = currentUser;
                        weituoInfo.chedanTime = Utils.getCurrentTime();
                    }
                    else if (weituoInfo.status.Equals(Constants.TRADE_STATUS_ZIDONGDAN))
                    {
                        // Same local change as the MAIDAN branch, using the ZIDONGDAN_DEL status
                        // and its colour.
                        weituoInfo.status = Constants.TRADE_STATUS_ZIDONGDAN_DEL;
                        weituoInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);
                        weituoInfo.chedanUser = currentUser;
                        weituoInfo.chedanTime = Utils.getCurrentTime();
                    }
                    else if (weituoInfo.status.Equals(Constants.TRADE_STATUS_TIAOJIANDAN))
                    {
                        // Same local change, and in addition the matching entry is taken out of
                        // conditionOrderList below.
                        weituoInfo.status = Constants.TRADE_STATUS_TIAOJIANDAN_DEL;
                        weituoInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);
                        weituoInfo.chedanUser = currentUser;
                        weituoInfo.chedanTime = Utils.getCurrentTime();

                        //移除该条件单
                        for (int j = 0; j < conditionOrderList.Count; j++)
                        {
                            // Removes only the first entry whose localNo equals the row's. The
                            // break right after Remove means the index shift caused by removal
                            // never affects the loop.
                            if (conditionOrderList[j].localNo.Equals(weituoInfo.localNo))
                            {
                                // The list instance is the monitor, and it is held only around
                                // Remove, not during the scan. It excludes only code that locks
                                // this same list object.
                                lock (conditionOrderList)
                                {
                                    conditionOrderList.Remove(conditionOrderList[j]);
                                }
                                break;
                            }
                        }
                    }
                    else
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with the tag "cancel_one_weituo_data" so this method's failures can be
                // found in the log.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "cancel_one_weituo_data");
            }
        }

        //条件单列表 - 选中行
        private void DataGridRow_TiaoJianList_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // CurrentItem is tried first. If it is not a ConditionReqInfo, the item at
                // SelectedIndex is used, and -1 there leaves info null.
                ConditionReqInfo info = dataGrid_TiaoJian.CurrentItem as ConditionReqInfo;
                if (info == null)
                {
                    if (dataGrid_TiaoJian.SelectedIndex != -1)
                    {
                        info = dataGrid_TiaoJian.Items[dataGrid_TiaoJian.SelectedIndex] as ConditionReqInfo;
                    }
                }
                if (info != null && !Utils.isNull(info.contractNo))
                {
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        private void DataGridRow_TiaoJianList_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Same lookup as the Selected handler: CurrentItem first, then the item at
                // SelectedIndex when that is not -1.
                ConditionReqInfo info = dataGrid_TiaoJian.CurrentItem as ConditionReqInfo;
                if (info == null)
                {
                    if (dataGrid_TiaoJian.SelectedIndex != -1)
                    {
                        info = dataGrid_TiaoJian.Items[dataGrid_TiaoJian.SelectedIndex] as ConditionReqInfo;
                    }
                }
                // Rows whose contractNo Utils.isNull rejects are ignored. Otherwise the quote grid
                // row for this contract and exchange is selected.
                if (info != null && !Utils.isNull(info.contractNo))
                {
                    selectHangQingRowByCode(info.contractNo, info.exchangeNo);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //委托列表 - 状态 选择 以便全部委托 - 明细
        private void DataGridRow_WeiTuo_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // A negative weituoOldSelectedIndex means no earlier selection was recorded.
                // Otherwise the previous row's nested detail selection is cleared before the new
                // row is taken.
                if (weituoOldSelectedIndex >= 0)
                {
                    cancelSelectWeiTuoDetail(weituoOldSelectedIndex, weituoOldSelectedRow);
                }

                // The sender row is kept so the next selection change can clear this row's detail
                // grid.
                weituoOldSelectedRow = sender as System.Windows.Controls.DataGridRow;

                // Linear search for the index of the item behind the event's source row. The index
                // and row are saved together for cancelSelectWeiTuoDetail.
                for (int i = 0; i < dataGrid_WeiTuo.Items.Count; i++)
                {
                    if (dataGrid_WeiTuo.Items[i] as WeiTuoInfo == (e.Source as System.Windows.Controls.DataGridRow).Item as WeiTuoInfo)
                    {
                        weituoOldSelectedIndex = i;
                        // The exchange argument is an empty string here, whereas the
                        // condition-order double click passes exchangeNo.
                        selectHangQingRowByCode((dataGrid_WeiTuo.Items[i] as WeiTuoInfo).code, "");
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        public void cancelSelectWeiTuoDetail(int index, System.Windows.Controls.DataGridRow row)
        {
            try
            {
                // The bounds check makes a saved index that no longer fits the grid, for example
                // after rows were removed, do nothing.
                if (index >= 0 && dataGrid_WeiTuo.Items.Count > index)
                {
                    WeiTuoInfo weituo = dataGrid_WeiTuo.Items[index] as WeiTuoInfo;
                    // Only rows whose localNo starts with STRATEGY_ORDER_LOCALNO_START are
                    // handled. A null localNo throws into the catch.
                    if (weituo != null && weituo.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                    {
                        // The row's details must be visible. FindVisualChildByName then looks in
                        // the row's visual tree for the grid named "dataGrid_WeiTuoDetail".
                        if (row != null && row.DetailsVisibility == System.Windows.Visibility.Visible)
                        {
                            System.Windows.Controls.DataGrid datagrid = FindVisualChildByName<System.Windows.Controls.DataGrid>(row, "dataGrid_WeiTuoDetail");
                            if (datagrid != null)
                            {
                                // Both SelectedIndex and SelectedItem are cleared so no detail
                                // line stays selected once the parent row loses focus.
                                datagrid.SelectedIndex = -1;
                                datagrid.SelectedItem = null;
                            }
                            else
                            {
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        //委托列表 - 状态 选择 以便全部委托明细
        private void DataGridRow_WeiTuoDetail_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void DataGridRow_WeiTuo_CellGotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        #region Menu "设置" - 见函数名称
        private void MenuItem_DataGrid_ParamSet_Others_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens StyleWindows with the argument "2", owned by the main window. Show is
                // modeless, so this handler returns at once.
                StyleWindows jinchukou = new StyleWindows("2");
                jinchukou.Owner = this;
                jinchukou.Show();
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        #endregion

        #region Menu "设置" - "列显示设置"
        //行情列表
        public void DataGrid_HangQing_ColumnDisplayOrderAndWidth()
        {
            // Only raises the quote-grid flag; no order or width file is read in this method.
            ColumnOrderAndWidthSetFlag_HangQing = true;
        }

        //委托列表
        public void DataGrid_WeiTuo_ColumnDisplayOrderAndWidth()
        {
            // Applies column order and then width from the two order-grid files, then raises the
            // flag. DataGrid_ColumnDisplayOrderAndWidth catches its own errors, so the flag is set
            // even when applying failed.
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_WeiTuo, ColumnWidthFile_WeiTuo, dataGrid_WeiTuo);
            ColumnOrderAndWidthSetFlag_WeiTuo = true;
        }
        //挂单管理列表
        public void DataGrid_GuaDan_ColumnDisplayOrderAndWidth()
        {
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_GuaDan, ColumnWidthFile_GuaDan, dataGrid_GuaDan);
            // Same pattern for the pending-order grid: apply its order and width files, then raise
            // its flag.
            ColumnOrderAndWidthSetFlag_GuaDan = true;
        }

        //成交列表
        public void DataGrid_ChengJiao_ColumnDisplayOrderAndWidth()
        {
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_ChengJiao, ColumnWidthFile_ChengJiao, dataGrid_ChengJiao);
            // Same pattern for the trade grid, followed by its flag.
            ColumnOrderAndWidthSetFlag_ChengJiao = true;

        }
        //成交列表-合计
        public void DataGrid_ChengJiao_SubTotal_ColumnDisplayOrderAndWidth()
        {
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_ChengJiao_SubTotal, ColumnWidthFile_ChengJiao_SubTotal, dataGrid_ChengJiao_SubTotal);
            // The trade subtotal grid has its own order and width files and its own flag.
            ColumnOrderAndWidthSetFlag_ChengJiao_SubTotal = true;

        }
        //成交列表-明细（开平明细、持仓明细）
        public void DataGrid_ChengJiao_Detail_ColumnDisplayOrderAndWidth()
        {
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_ChengJiao_Detail, ColumnWidthFile_ChengJiao_Detail, dataGrid_ChengJiao_Detail);
            // The same order and width files are applied to two detail grids, so both show one
            // layout under one flag.
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_ChengJiao_Detail, ColumnWidthFile_ChengJiao_Detail, dataGrid_GuaDan_ChengJiao_Detail);
            ColumnOrderAndWidthSetFlag_ChengJiao_Detail = true;

        }
        //成交列表-成交过滤同向列显示设置
        public void DataGrid_ChengJiao_Self_ColumnDisplayOrderAndWidth()
        {
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_ChengJiao_Self, ColumnWidthFile_ChengJiao_Self, dataGrid_ChengJiao_Self);
            // The filtered trade grid uses its own files and flag.
            ColumnOrderAndWidthSetFlag_ChengJiao_Self = true;

        }
        //成交列表-调期
        public void DataGrid_ChengJiao_TiaoQi_ColumnDisplayOrderAndWidth()
        {
            // This wrapper sets no ColumnOrderAndWidthSetFlag; neither do the holding detail,
            // YingSunSet and TiaoJian wrappers below.
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_ChengJiao_TiaoQi, ColumnWidthFile_ChengJiao_TiaoQi, dataGrid_ChengJiao_TiaoQi);

        }

        //持仓列表
        public void DataGrid_ChiCang_ColumnDisplayOrderAndWidth()
        {
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_ChiCang, ColumnWidthFile_ChiCang, dataGrid_ChiCang);
            // The holding totals grid inside the pending-order panel reuses the holding grid's
            // order and width files.
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_ChiCang, ColumnWidthFile_ChiCang, dataGrid_GuaDan_ChiCangTotal);
            ColumnOrderAndWidthSetFlag_ChiCang = true;
        }
        //持仓列表-明细
        public void DataGrid_ChiCang_Detail_ColumnDisplayOrderAndWidth()
        {
            // Applies the holding detail layout only, with no flag.
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_ChiCang_Detail, ColumnWidthFile_ChiCang_Detail, dataGrid_ChiCang_Detail);
        }
        //持仓列表-盈损设置
        public void DataGrid_ChiCang_YingSunSet_ColumnDisplayOrderAndWidth()
        {
            // Applies the YingSunSet grid layout only, with no flag.
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_ChiCang_YingSunSet, ColumnWidthFile_ChiCang_YingSunSet, dataGrid_ChiCang_YingSunSet);
        }

        //条件单列表
        public void DataGrid_TiaoJian_ColumnDisplayOrderAndWidth()
        {
            // The condition-order grid uses the lowercase tiaojian file fields.
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_tiaojian, ColumnWidthFile_tiaojian, dataGrid_TiaoJian);
        }

        //资金汇总列表
        public void DataGrid_ZiJin_ColumnDisplayOrderAndWidth()
        {
            DataGrid_ColumnDisplayOrderAndWidth(ColumnOrderFile_ZiJin, ColumnWidthFile_ZiJin, dataGrid_ZiJin);
            // The fund summary grid raises its own flag after its layout is applied.
            ColumnOrderAndWidthSetFlag_ZiJin = true;
        }
        #endregion

        #region Menu "设置" - "列宽列序保存"
        //行情列表
        public void DataGrid_HangQing_ColumnDisplay()
        {
            // The quote grid goes through DataGridView_ColumnDisplay, which takes only the grid.
            // Every other grid below passes a display file to DataGrid_ColumnDisplay.
            DataGridView_ColumnDisplay(dataGrid_HangQing);
        }
        //委托列表
        public void DataGrid_WeiTuo_ColumnDisplay()
        {
            // Applies the order grid's visibility settings from its display file.
            DataGrid_ColumnDisplay(ColumnDisplayFile_WeiTuo, dataGrid_WeiTuo);
        }
        //挂单管理列表
        public void DataGrid_GuaDan_ColumnDisplay()
        {
            DataGrid_ColumnDisplay(ColumnDisplayFile_GuaDan, dataGrid_GuaDan);
        }
        //成交列表
        public void DataGrid_ChengJiao_ColumnDisplay()
        {
            DataGrid_ColumnDisplay(ColumnDisplayFile_ChengJiao, dataGrid_ChengJiao);
        }
        //成交列表-合计
        public void DataGrid_ChengJiao_Sub_ColumnDisplay()
        {
            DataGrid_ColumnDisplay(ColumnDisplayFile_ChengJiao_SubTotal, dataGrid_ChengJiao_SubTotal);
        }
        //成交列表-明细（开平明细、持仓明细）
        public void DataGrid_ChengJiao_Detail_ColumnDisplay()
        {
            DataGrid_ColumnDisplay(ColumnDisplayFile_ChengJiao_Detail, dataGrid_ChengJiao_Detail);
            // Both detail grids read the same display file, matching the shared order and width
            // files above.
            DataGrid_ColumnDisplay(ColumnDisplayFile_ChengJiao_Detail, dataGrid_GuaDan_ChengJiao_Detail);
        }
        //成交列表-过滤同向
        public void DataGrid_ChengJiao_Self_ColumnDisplay()
        {
            DataGrid_ColumnDisplay(ColumnDisplayFile_ChengJiao_Self, dataGrid_ChengJiao_Self);
        }
        //成交列表-调期
        public void DataGrid_ChengJiao_TiaoQi_ColumnDisplay()
        {
            DataGrid_ColumnDisplay(ColumnDisplayFile_ChengJiao_TiaoQi, dataGrid_ChengJiao_TiaoQi);
        }

        //持仓列表
        public void DataGrid_ChiCang_ColumnDisplay()
        {
            DataGrid_ColumnDisplay(ColumnDisplayFile_ChiCang, dataGrid_ChiCang);
            // The holding totals grid in the pending-order panel shares the holding grid's display
            // file, as it does for order and width.
            DataGrid_ColumnDisplay(ColumnDisplayFile_ChiCang, dataGrid_GuaDan_ChiCangTotal);
        }
        //持仓列表-明细
        public void DataGrid_ChiCang_Detail_ColumnDisplay()
        {
            // Applies visibility for the holding detail grid from its own display file.
            DataGrid_ColumnDisplay(ColumnDisplayFile_ChiCang_Detail, dataGrid_ChiCang_Detail);
        }
        //持仓列表-盈损设置
        public void DataGrid_ChiCang_YingSunSet_ColumnDisplay()
        {
            // Applies visibility for the YingSunSet grid from its own display file.
            DataGrid_ColumnDisplay(ColumnDisplayFile_ChiCang_YingSunSet, dataGrid_ChiCang_YingSunSet);
        }

        //条件单列表
        public void DataGrid_TiaoJian_ColumnDisplay()
        {
            // Applies visibility for the condition-order grid from its tiaojian display file.
            DataGrid_ColumnDisplay(ColumnDisplayFile_tiaojian, dataGrid_TiaoJian);
        }

        //资金汇总列表
        public void DataGrid_ZiJin_ColumnDisplay()
        {
            // Applies visibility for the fund summary grid from its own display file.
            DataGrid_ColumnDisplay(ColumnDisplayFile_ZiJin, dataGrid_ZiJin);
        }
        #endregion

        #region Menu "设置" - "列宽列序设置"
        //设置还原
        public void DataGrid_ColumnDisplay(string columnDisplayFileName, System.Windows.Controls.DataGrid datagrid)
        {
            try
            {
                // A null grid returns before the file is read.
                if (datagrid == null)
                {
                    return;
                }
                // A missing or unreadable file gives an empty list, which leaves every column's
                // visibility as it is.
                List<ColumnDisplayInfo> listColumnDisplay = LoadColumnDisplayData(columnDisplayFileName);
                // Each column is looked up by its header text, and the first matching entry wins
                // because of the break. Columns with no entry keep their current visibility.
                // Example: the line "Price,0,居右" sets the Price column to Hidden.
                for (int j = 0; j < datagrid.Columns.Count; j++)
                {
                    DataGridColumn column = datagrid.Columns[j];


                    for (int i = 0; i < listColumnDisplay.Count; i++)
                    {
                        if (listColumnDisplay[i].name.Equals(column.Header.ToString()))
                        {
                            if (listColumnDisplay[i].display)
                            {
                                datagrid.Columns[j].Visibility = System.Windows.Visibility.Visible;
                            }
                            else
                            {
                                // Any display value other than "1" in the file ends up here as
                                // Hidden.
                                datagrid.Columns[j].Visibility = System.Windows.Visibility.Hidden;
                            }

                            if (listColumnDisplay[i].duiqi.Equals("居左"))
                            {
                            }
                            else if (listColumnDisplay[i].duiqi.Equals("居右"))
                            {
                            }
                            else if (listColumnDisplay[i].duiqi.Equals("居中"))
                            {
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "datagrid_columndisplay");
            }

        }

        //根据设置的columnOrderFileName文件设置列序
        private void setDataGrid_ColumnDisplayOrder(string columnOrderFileName, System.Windows.Controls.DataGrid datagrid)
        {
            try
            {
                if (datagrid == null)
                {
                    return;
                }
                // Entries come from LoadColumnDisplayOrderData, and shunxu still holds the target
                // display index as text.
                List<ColumnDisplayInfo> listColumnOrder = LoadColumnDisplayOrderData(columnOrderFileName);
                List<DataGridColumn> list = new List<DataGridColumn>();
                // Columns are visited in collection order, and each matched column takes its
                // target slot while the column already there takes its old slot. Example: A, B, C
                // at 0, 1, 2 with entries C→0 and A→1. C moves to 0 and A to 2, giving C, B, A.
                // Then A moves to 1 and B to 2, giving C, A, B.
                for (int i = 0; i < datagrid.Columns.Count; i++)
                {
                    for (int j = 0; j < listColumnOrder.Count; j++)
                    {
                        if (listColumnOrder[j].name.Equals(datagrid.Columns[i].Header.ToString()))
                        {
                            //交换列显示序
                            int index_cur = datagrid.Columns[i].DisplayIndex;
                            // A negative index stops the search for this column. An index past the
                            // last column matches neither branch, so the scan goes on to later
                            // entries with the same name.
                            int index_new = Utils.PaseInt(listColumnOrder[j].shunxu);
                            if (index_new < 0)
                            {
                                break;
                            }
                            else if (index_new <= datagrid.Columns.Count - 1)
                            {
                                // Finds the column now shown at the target index and gives it this
                                // column's current index before this column is moved.
                                for (int k = 0; k < datagrid.Columns.Count; k++)
                                {
                                    if (datagrid.Columns[k].DisplayIndex == index_new)
                                    {
                                        datagrid.Columns[k].DisplayIndex = index_cur;
                                        break;
                                    }
                                }
                                datagrid.Columns[i].DisplayIndex = index_new;
                                break;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "setdatagrid_columndisplayorder");
            }
        }

        //根据设置的columnWidthFileName文件设置列宽
        private void setDataGrid_ColumnWidth(string columnWidthFileName, System.Windows.Controls.DataGrid datagrid)
        {
            try
            {
                // Unlike the order method, there is no null check on the grid here, so a null grid
                // throws into the catch.
                List<ColumnDisplayInfo> listColumnWidth = LoadColumnWidthData(columnWidthFileName);
                List<DataGridColumn> list = new List<DataGridColumn>();
                // File entries are walked in file order, and the j < Columns.Count test applies
                // only the first N entries, where N is the column count. Example: a 5-column grid
                // with a 7-line width file never applies the 6th or 7th entry.
                for (int j = 0; j < listColumnWidth.Count; j++)
                {
                    if (j < datagrid.Columns.Count)
                    {
                        //设置列宽
                        for (int i = 0; i < datagrid.Columns.Count; i++)
                        {
                            if (listColumnWidth[j].name.Equals(datagrid.Columns[i].Header.ToString()))
                            {
                                // The text width goes through Utils.PaseDouble, and the double
                                // becomes a pixel DataGridLength for the matching header.
                                datagrid.Columns[i].Width = Utils.PaseDouble(listColumnWidth[j].width);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "setdatagrid_columnwidth");
            }
        }

        //成交是主 成交明细是从 设置明细的顺序和宽度与之保持一致
        public void setSameDetailColumnDisplayOrderAndWidth(System.Windows.Controls.DataGrid datagrid, System.Windows.Controls.DataGrid datagridDetail)
        {
            try
            {
                // Either grid being null returns before any column is touched.
                if (datagridDetail == null || datagrid == null)
                {
                    return;
                }
                // 从 设置明细的顺序与之保持一致
                for (int j = 0; j < datagridDetail.Columns.Count; j++)
                {
                    // Each detail column is matched to the master column with the same header text
                    // and takes the master's DisplayIndex. It uses the same take-over step as
                    // setDataGrid_ColumnDisplayOrder.
                    for (int i = 0; i < datagrid.Columns.Count; i++)
                    {
                        if (datagrid.Columns[i].Header.ToString().Equals(datagridDetail.Columns[j].Header.ToString()))
                        {
                            //交换列显示序
                            int index_cur = datagridDetail.Columns[j].DisplayIndex;
                            // The master's current display index is read live, so the master's
                            // order must already be applied for the detail to follow it.
                            int index_new = datagrid.Columns[i].DisplayIndex;
                            // index_new can be beyond the detail grid's column count when the main
                            // grid has more columns; such a column is left where it is.
                            if (index_new < 0)
                            {
                                break;
                            }
                            else if (index_new <= datagridDetail.Columns.Count - 1)
                            {
                                for (int k = 0; k < datagridDetail.Columns.Count; k++)
                                {
                                    if (datagridDetail.Columns[k].DisplayIndex == index_new)
                                    {
                                        datagridDetail.Columns[k].DisplayIndex = index_cur;
                                        break;
                                    }
                                }
                                datagridDetail.Columns[j].DisplayIndex = index_new;
                                break;
                            }
                        }
                    }
                }

                // 设置明细的宽度与之保持一致
                for (int i = 0; i < datagrid.Columns.Count; i++)
                {
                    // Only the first N master columns are considered, where N is the detail grid's
                    // column count. Example: with 10 master columns and 6 detail columns, master
                    // columns 7 to 10 never pass their width even when a detail column shares the
                    // header.
                    if (i < datagridDetail.Columns.Count)
                    {
                        for (int j = 0; j < datagridDetail.Columns.Count; j++)
                        {
                            if (datagrid.Columns[i].Header.ToString().Equals(datagridDetail.Columns[j].Header.ToString()))
                            {
                                // The whole DataGridLength is copied, so star or auto widths carry
                                // over as they are, not only pixel values.
                                datagridDetail.Columns[j].Width = datagrid.Columns[i].Width;
                                break;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        /// <summary>
        /// 列序列宽设置方法
        /// </summary>
        /// <param name="columnOrderFileName">列序</param>
        /// <param name="columnWidthFileName">列宽</param>
        /// <param name="datagrid">数据表</param>
        public void DataGrid_ColumnDisplayOrderAndWidth(string columnOrderFileName, string columnWidthFileName, System.Windows.Controls.DataGrid datagrid)
        {
            try
            {
                //先读取列序列，根据列序列设置
                columnOrderFileName = CommonFunction.CommonFunction.ConfirmFileAndModify(columnOrderFileName);
                // The name has already been through ConfirmFileAndModify, and the loader applies
                // it once more to that result before checking the file exists.
                setDataGrid_ColumnDisplayOrder(columnOrderFileName, datagrid);
                //再读取列宽，根据列宽设置
                columnWidthFileName = CommonFunction.CommonFunction.ConfirmFileAndModify(columnWidthFileName);
                // Width is applied after order, from its own separately confirmed file.
                setDataGrid_ColumnWidth(columnWidthFileName, datagrid);

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "datagrid_columndisplayorderandwidth");
            }
        }

        //读取行情列设置数据
        private List<ColumnDisplayInfo> LoadColumnDisplayData(string columnDisplayFileName)
        {
            try
            {
                // The file name goes through ConfirmFileAndModify first. If the resulting path
                // does not exist, an empty list is returned.
                string columnDisplayFile = CommonFunction.CommonFunction.ConfirmFileAndModify(columnDisplayFileName);
                if (!File.Exists(columnDisplayFile))
                {
                    return new List<ColumnDisplayInfo>(); ;
                }

                // A null result from Utils.getFileContent also gives an empty list.
                string[] lstTxt = Utils.getFileContent(columnDisplayFile);
                List<ColumnDisplayInfo> listCol = new List<ColumnDisplayInfo>();
                if (lstTxt == null)
                {
                    return listCol;
                }
                // Starts at index 1, so the file's first line is always skipped as a header.
                for (int i = 1; i < lstTxt.Length; ++i)
                {

                    string strLine = lstTxt[i].Trim();

                    // Lines are split on commas. Lines with fewer than 3 fields are skipped, and
                    // extra fields are ignored. Example: "Price,1,居中" gives name Price, display
                    // true and duiqi 居中.
                    string[] lstVal = strLine.Split(new char[] { ',' });
                    if (lstVal.Length < 3)
                    {
                        continue;
                    }

                    string columnName = lstVal[0].Trim();
                    string columnDisplayFlg = lstVal[1].Trim();
                    string columnDuiqiFlg = lstVal[2].Trim();

                    // Only a trimmed "1" counts as displayed; "0", "true" or an empty field give
                    // false.
                    ColumnDisplayInfo colInfo = new ColumnDisplayInfo() { name = columnName, display = (columnDisplayFlg.Equals("1") ? true : false), duiqi = columnDuiqiFlg };
                    listCol.Add(colInfo);

                }
                return listCol;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "loadcolumndisplaydata");
                // Every path in this method returns a list, never null, so callers can loop over
                // the result without checking.
                return new List<ColumnDisplayInfo>(); ;
            }
        }

        //读取行情列序设置数据
        private List<ColumnDisplayInfo> LoadColumnDisplayOrderData(string columnDisplayOrderFileName)
        {
            try
            {
                string columnDisplayOrderFile = CommonFunction.CommonFunction.ConfirmFileAndModify(columnDisplayOrderFileName);
                // A missing order file gives an empty list, so setDataGrid_ColumnDisplayOrder
                // moves no column.
                if (!File.Exists(columnDisplayOrderFile))
                {
                    return new List<ColumnDisplayInfo>(); ;
                }

                string[] lstTxt = Utils.getFileContent(columnDisplayOrderFile);
                List<ColumnDisplayInfo> listCol = new List<ColumnDisplayInfo>();
                if (lstTxt == null)
                {
                    return listCol;
                }
                for (int i = 1; i < lstTxt.Length; ++i)
                {

                    string strLine = lstTxt[i].Trim();

                    string[] lstVal = strLine.Split(new char[] { ',' });
                    // Needs at least a name and an order field. Example: "Price,3" gives name
                    // Price and shunxu "3".
                    if (lstVal.Length < 2)
                    {
                        continue;
                    }

                    string columnName = lstVal[0].Trim();
                    string columnDisplayOrder = lstVal[1].Trim();

                    // width is set to an empty string because this entry only carries order.
                    ColumnDisplayInfo colInfo = new ColumnDisplayInfo() { name = columnName, shunxu = columnDisplayOrder, width = "" };
                    listCol.Add(colInfo);

                }
                return listCol;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "loadcolumndisplayorderdata");
                // On any error the order is left unchanged, because the caller receives an empty
                // list.
                return new List<ColumnDisplayInfo>(); ;
            }
        }

        //读取行情列宽设置数据
        private List<ColumnDisplayInfo> LoadColumnWidthData(string columnWidthFileName)
        {
            try
            {
                string columnWidthFile = CommonFunction.CommonFunction.ConfirmFileAndModify(columnWidthFileName);
                // A missing width file gives an empty list, so no width changes.
                if (!File.Exists(columnWidthFile))
                {
                    return new List<ColumnDisplayInfo>(); ;
                }

                string[] lstTxt = Utils.getFileContent(columnWidthFile);
                List<ColumnDisplayInfo> listCol = new List<ColumnDisplayInfo>();
                if (lstTxt == null)
                {
                    return listCol;
                }
                for (int i = 1; i < lstTxt.Length; ++i)
                {

                    string strLine = lstTxt[i].Trim();

                    string[] lstVal = strLine.Split(new char[] { ',' });
                    // Needs at least a name and a width field. Example: "Price,80" gives name
                    // Price and width "80".
                    if (lstVal.Length < 2)
                    {
                        continue;
                    }

                    string columnName = lstVal[0].Trim();
                    string columnWidth = lstVal[1].Trim();

                    // shunxu is empty because this entry only carries width.
                    ColumnDisplayInfo colInfo = new ColumnDisplayInfo() { name = columnName, shunxu = "", width = columnWidth };
                    listCol.Add(colInfo);

                }
                return listCol;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "loadcolumnwidthdata");
                // On error an empty list is returned, so setDataGrid_ColumnWidth changes nothing.
                return new List<ColumnDisplayInfo>(); ;
            }
        }
        #endregion

        //Menu "功能" - "行情列显示设置"
        private void MenuItem_DataGrid_HangQing_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the column display window for the quote grid's display file, owned by the
                // main window and modeless. Only the file name is passed to the dialog.
                ColumnDisplay columndisplay = new ColumnDisplay(ColumnDisplayFile_HangQing);
                columndisplay.Owner = this;
                columndisplay.Show();

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        //Menu "功能" - "委托列显示设置"
        private void MenuItem_DataGrid_WeiTuo_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same as the quote handler, with the order grid's display file.
                ColumnDisplay columndisplay = new ColumnDisplay(ColumnDisplayFile_WeiTuo);
                columndisplay.Owner = this;
                columndisplay.Show();

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        //Menu "功能" - "成交列显示设置"
        private void MenuItem_DataGrid_ChengJiao_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same pattern, using the trade grid's display file.
                ColumnDisplay columndisplay = new ColumnDisplay(ColumnDisplayFile_ChengJiao);
                columndisplay.Owner = this;
                columndisplay.Show();

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        //Menu "功能" - "成交合计列显示设置"
        private void MenuItem_DataGrid_ChengJiao_Sub_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same pattern, using the trade subtotal display file.
                ColumnDisplay columndisplay = new ColumnDisplay(ColumnDisplayFile_ChengJiao_SubTotal);
                columndisplay.Owner = this;
                columndisplay.Show();

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        //Menu "功能" - "成交明细列显示设置"
        private void MenuItem_DataGrid_ChengJiao_Detail_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same pattern, using the detail display file that both detail grids share.
                ColumnDisplay columndisplay = new ColumnDisplay(ColumnDisplayFile_ChengJiao_Detail);
                columndisplay.Owner = this;
                columndisplay.Show();

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //Menu "功能" - "成交过滤同向列显示设置"
        private void MenuItem_DataGrid_ChengJiao_Self_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same pattern, using the filtered trade grid's display file.
                ColumnDisplay columndisplay = new ColumnDisplay(ColumnDisplayFile_ChengJiao_Self);
                columndisplay.Owner = this;
                columndisplay.Show();

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //Menu "功能" - "挂单列显示设置"
        private void MenuItem_DataGrid_GuaDan_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same pattern, using the pending-order grid's display file.
                ColumnDisplay columndisplay = new ColumnDisplay(ColumnDisplayFile_GuaDan);
                columndisplay.Owner = this;
                columndisplay.Show();

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
    }
}
