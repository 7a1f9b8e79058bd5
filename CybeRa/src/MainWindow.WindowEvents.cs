/*
 * Handles the main window's layout and menu-driven view changes. On load it sizes the top grid row
 * from the ini config, records row heights and calls setHeight; later, each view-menu toggle
 * changes visibility or a row height and then calls setHeight again. Context-menu handlers turn
 * pending-order rows into WeiTuoInfo objects and pass them to cancelSelectedWeiTuoData, asking for
 * confirmation when xiadanInfo.Normal_Auto_Update_Flag is "1". Market-grid row events for each
 * exchange tab are all forwarded to shared handlers. Restoring the window from minimized stops any
 * pending flash.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Net.Sockets;
using System.Diagnostics;
using System.Windows.Controls.Primitives;

using System.Windows.Markup;
using System.Windows.Interop;
using CommonClassLib;
using CommonFunction;
using CybeRa.bean;
using CybeRa.common;
using AuthCommon;
using AxAcroPDFLib;
using WpfPicture;
using Microsoft.Win32;
using ICSharpCode.SharpZipLib.Zip;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 窗体loaded相应操作
        //切换pagesize大小并相应调整各元素的位置
        private void changeElementSize()
        {
            try
            {
                // The returned string is not read in this method; the call runs before the ini
                // value is read.
                string result = CommonFunction.CommonFunction.ConfirmFileAndModify(defaultHeightFile);

                // Reads key "defaultheight" from section "height" of the file named by
                // defaultHeightConfig, as a string.
                string defaultWindowHeight = Utils.getIniValue("height", "defaultheight", defaultHeightConfig);

                double defaultHeight = Utils.PaseDouble(defaultWindowHeight);

                // Row 0 never goes below hangqingMinHeight. For example, with a minimum of 200, a
                // configured 120 gives 200 and a configured 300 gives 300. A value equal to the
                // minimum takes the else branch, which gives the same height.
                if (defaultHeight > hangqingMinHeight)
                {
                    rootGrid.RowDefinitions[0].Height = new GridLength(defaultHeight);
                }
                else
                {
                    rootGrid.RowDefinitions[0].Height = new GridLength(hangqingMinHeight);
                }

                // These snapshots use ActualHeight, which WPF updates only after a layout pass, so
                // the row 0 value may still be the height from before the assignment above.
                oldWindowHeight = this.ActualHeight;
                oldRow0Height = rootGrid.RowDefinitions[0].ActualHeight;
                oldRow1Height = rootGrid.RowDefinitions[1].ActualHeight;
                oldRow2Height = rootGrid.RowDefinitions[2].ActualHeight;

                // setHeight runs only after the old heights have been stored, so the snapshot
                // comes from the layout before any adjustment.
                setHeight();

                // The condition group box width is stored before do_tiaojian_checkbox_changed
                // runs, so that call can use it.
                conditionWidth = groupBox_XiaDan_condition.ActualWidth;

                do_tiaojian_checkbox_changed();

            }

            catch (Exception ee)
            {
                // Any failure is logged with the tag "changeelementsize" and then swallowed. Steps
                // before the failure stay applied, so a bad config can leave the layout half
                // adjusted.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString(), "changeelementsize");
            }

        }
        #endregion

        #region windows事件响应
        /// <summary>
        /// Runs on every window state change. It only acts when the new state is normal or
        /// maximized.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.WindowState != WindowState.Minimized)
                {
                    // WindowFlashFlag marks that the window was set flashing. On restore it calls
                    // FlashWindow with the native handle and 0, then clears the flag so later
                    // state changes skip the call.
                    if (WindowFlashFlag)
                    {
                        FlashWindow(new WindowInteropHelper(this).Handle.ToInt32(), 0);
                        WindowFlashFlag = false;
                    }

                }

            }
            catch (Exception ee)
            {
                // The exception is logged and swallowed, so a failed FlashWindow call leaves
                // WindowFlashFlag set.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }
        #endregion

        #region 窗体的便利操作

        #region 背景色变更
        /// <summary>
        /// Empty handlers for the price, quantity and modify-order boxes stay so the events wired
        /// in XAML still resolve.
        /// </summary>
        private void textBox_JiaGe_KeyDown(object sender, KeyEventArgs e)
        {
        }


        private void textBox_JiaGe_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void textBox_ModifyOrderPrice_KeyDown(object sender, KeyEventArgs e)
        {
            // Handled is left false so the key event keeps routing to other handlers and to the
            // control's default input.
            e.Handled = false;
        }

        private void textBox_ModifyOrderPrice_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void textBox_ModifyOrderNumber_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void textBox_ModifyOrderNumber_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = false;
        }

        private void textBox_ShuLiang_KeyUp(object sender, KeyEventArgs e)
        {
        }


        private void textBox_ShuLiang_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = false;
        }
        #endregion

        /// <summary>
        /// Cancels every row in GuaDanDataList. Cancellation is allowed or refused for the whole
        /// batch by the exchange of the first row.
        /// </summary>
        private void MenuItem_DataGrid_CancelGuaDan_All_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty list returns at once, which also keeps the [0] index below from
                // throwing.
                if (GuaDanDataList.Count == 0)
                {
                    return;
                }

                // isCanMakeOrder is checked only for GuaDanDataList[0].jiaoyisuo_code. Rows from
                // other exchanges go through under that single result.
                if (!isCanMakeOrder(GuaDanDataList[0].jiaoyisuo_code, true))
                {
                    return;
                }

                // When the flag is "1", one WinForms OK/Cancel dialog covers the whole batch. Any
                // other value cancels with no prompt.
                if (xiadanInfo.Normal_Auto_Update_Flag == "1")
                {
                    if (System.Windows.Forms.MessageBox.Show("您确定要全部撤单吗？", "撤单提示", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                    {

                        // Each row is converted to a WeiTuoInfo; rows that convert to null are
                        // skipped. This path sends every converted row without checking its
                        // status.
                        for (int i = 0; i < GuaDanDataList.Count; i++)
                        {
                            GuaDanInfo info = GuaDanDataList[i];
                            WeiTuoInfo weituoInfo = changeGuaDanToWeiTuo(info);
                            if (weituoInfo != null)
                            {
                                cancelSelectedWeiTuoData(weituoInfo, false);
                            }
                        }
                    }
                }
                else
                {
                    // This is the same loop as the confirmed branch, run without asking.
                    for (int i = 0; i < GuaDanDataList.Count; i++)
                    {
                        GuaDanInfo info = GuaDanDataList[i];
                        WeiTuoInfo weituoInfo = changeGuaDanToWeiTuo(info);
                        if (weituoInfo != null)
                        {
                            cancelSelectedWeiTuoData(weituoInfo, false);
                        }
                    }
                }

            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        /// <summary>
        /// Cancels only the selected pending-order row. It does nothing when the grid is empty or
        /// nothing is selected.
        /// </summary>
        private void MenuItem_DataGrid_CancelGuaDan_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dataGrid_GuaDan.HasItems)
                {
                    if (dataGrid_GuaDan.SelectedIndex >= 0 )
                    {
                        // The as-cast gives null if the selected item is not a GuaDanInfo; the
                        // null check after the conversion covers the case where the conversion
                        // returns null.
                        GuaDanInfo info = dataGrid_GuaDan.SelectedItem as GuaDanInfo;
                        WeiTuoInfo weituoInfo = changeGuaDanToWeiTuo(info);
                        if (weituoInfo != null)
                        {
                            // Unlike the cancel-all path, only orders whose status is
                            // TRADE_STATUS_YIPAIDUI or TRADE_STATUS_BUFEN are sent for
                            // cancellation. Other statuses are ignored without any message.
                            if (weituoInfo.status == Constants.TRADE_STATUS_YIPAIDUI || weituoInfo.status == Constants.TRADE_STATUS_BUFEN)
                            {
                                // Follows the same confirmation rule as cancel-all: a prompt when
                                // the flag is "1", a direct cancel otherwise.
                                if (xiadanInfo.Normal_Auto_Update_Flag == "1")
                                {
                                    if (System.Windows.Forms.MessageBox.Show("您确定要撤单吗？", "撤单提示", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                                    {
                                        cancelSelectedWeiTuoData(weituoInfo, false);
                                    }
                                }
                                else
                                {
                                    cancelSelectedWeiTuoData(weituoInfo, false);
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        /// <summary>
        /// Loads the order-entry info, then runs the post-load step. The second call depends on
        /// data the first one loads, so the order matters.
        /// </summary>
        public void ReloadXiaDan()
        {
            LoadXiaDanInfo();
            doXiaDanInfoLoaded();
        }

        /// <summary>
        /// Recolors the borders of the market rows last marked as visible for the current exchange,
        /// using the current xiadanInfo settings.
        /// </summary>
        public void ResetBorder()
        {
            if (dataGrid_HangQing != null)
            {
                // Picks the first DataGridInfo whose exchangeNo matches getExchangeNo(). If none
                // matches, nothing is recolored.
                DataGridInfo info = hangqingInfoList.FirstOrDefault<DataGridInfo>(p => p.exchangeNo == getExchangeNo());
                if (info != null)
                {
                    // The range oldBeginRow..oldEndRow is inclusive and clamped to valid indices.
                    // For example, with begin -1, end 3 and 2 rows, only rows 0 and 1 are
                    // recolored.
                    for (int i = info.oldBeginRow; i <= info.oldEndRow; i++)
                    {
                        if (i >= 0 && info.StockDataCollection.Count > i)
                        {
                            Utils.setHangQingBorderColor(info.StockDataCollection[i], xiadanInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the whole default-quantity list with a fresh load from
        /// HeYueDefaultQuantityDataFile, rather than merging into the existing list.
        /// </summary>
        public void ReloadXiaDanDefaultQuantity()
        {
            HeYueDefaultQuantityList = LoadHeYueDefaultQuantityInfo(HeYueDefaultQuantityDataFile);
        }

        /// <summary>
        /// The shared double-click target for every exchange-specific market grid below. Its body
        /// is empty, so double-clicking a market row currently has no effect.
        /// </summary>
        private void DataGridRow_HangQing_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        /// <summary>
        /// Each per-exchange handler below forwards the same sender and event args to the shared
        /// handler, so the tabs behave the same. Each one wraps the call in its own try/catch.
        /// </summary>
        private void DataGridRow_HangQing_CME_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);

            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }


        private void DataGridRow_HangQing_Liffe_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);

            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        private void DataGridRow_HangQing_CMECBT_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }


        private void DataGridRow_HangQing_ECBOT_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        private void DataGridRow_HangQing_NYBOT_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        private void DataGridRow_HangQing_Strategy_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        private void DataGridRow_HangQing_ICE_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }
        private void DataGridRow_HangQing_XEurex_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        private void DataGridRow_HangQing_SGXQ_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        private void DataGridRow_HangQing_TOCOM_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        private void DataGridRow_HangQing_HKEX_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }


        private void DataGridRow_HangQing_LME_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        private void DataGridRow_HangQing_KRX_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        private void DataGridRow_HangQing_BMD_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }


        private void DataGridRow_HangQing_SelfDefine2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        private void DataGridRow_HangQing_SelfDefine_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_MouseDoubleClick(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        /// <summary>
        /// The self-defined tab's row and cell selection events forward to the shared
        /// DataGridRow_HangQing_Selected and DataGridCell_HangQing_Selected handlers.
        /// </summary>
        private void DataGridRow_HangQing_SelfDefine_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                DataGridRow_HangQing_Selected(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        private void DataGridCell_HangQing_SelfDefine_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                DataGridCell_HangQing_Selected(sender, e);
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString());
            }
        }

        #region 表格操作相关
        /// <summary>
        /// Shows or hides the query tab headers and the position label to match the menu item's
        /// check state. In the left-right layout it also recomputes the margins of the
        /// pending-order grid and its two neighbour grids.
        /// </summary>
        private void showBiaoQian(MenuItem biaoqianMenuItem)
        {

            try
            {
                // IsChecked is a bool?, so comparing with true treats null as unchecked.
                if (biaoqianMenuItem.IsChecked == true)
                {
                    this.label_ChiCangData.Visibility = System.Windows.Visibility.Visible;

                    for (int i = 0; i < tabControl_ChaXun.Items.Count; i++)
                    {
                        ((TabItem)tabControl_ChaXun.Items[i]).Visibility = System.Windows.Visibility.Visible;
                    }
                }
                else
                {
                    // The label is set to Hidden, so it keeps its layout space, while the tab
                    // items are Collapsed and give their space up. Any item that is not a TabItem
                    // makes the cast throw, and the catch block handles it.
                    this.label_ChiCangData.Visibility = System.Windows.Visibility.Hidden;
                    for (int i = 0; i < tabControl_ChaXun.Items.Count; i++)
                    {
                        ((TabItem)tabControl_ChaXun.Items[i]).Visibility = System.Windows.Visibility.Collapsed;
                    }

                }

                //左右情况在菜单调整时，需要调整左右宽度；
                if ((xiadanInfo != null) && (xiadanInfo.Normal_WeiTuo_Type == "左右"))
                {
                    Thickness margin = this.dataGrid_GuaDan.Margin;
                    // v1 is the free width: the market grid width minus the first tab header
                    // width, minus 4. For example, 1000 - 80 - 4 = 916; a 200-wide five-price
                    // popup brings it to 716, and an optional visible order panel reduces it
                    // further.
                    double v1 = this.dataGrid_HangQing.Width - (this.tabControl_ChaXun.Items[0] as TabItem).ActualWidth - 4;
                    if (this.needShowFivePrice)
                    {
                        v1 -= this.popupFive2.ActualWidth;
                    }
                    if (this.StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                    {
                        v1 -= this.StackPanel_Order2.ActualWidth;
                    }
                    
                    // Margins change only when the pending-order grid already has a positive right
                    // margin. The grid then gets v1/2 as its right margin; for example, v1 = 716
                    // gives 358.
                    if (margin.Right > 0)
                    {
                        this.dataGrid_GuaDan.Margin = new Thickness(margin.Left, margin.Top, v1 / 2, margin.Bottom);
                        // Whichever of the detail and total grids currently sits further right
                        // gets left margin v1, and the other gets v1/2. This keeps their existing
                        // left-right order.
                        if (this.dataGrid_GuaDan_ChengJiao_Detail.Margin.Left > this.dataGrid_GuaDan_ChiCangTotal.Margin.Left)
                        {
                            this.dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(v1, margin.Top, 0, margin.Bottom);
                            this.dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(v1 / 2,margin.Top, 0, margin.Bottom);
                        }
                        else
                        {
                            this.dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(v1 / 2, margin.Top, 0, margin.Bottom); 
                            this.dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(v1,margin.Top , 0, margin.Bottom);
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString(), "showbiaoqian");
            }
        }

        private void MenuItem_Show_BiaoQian(object sender, RoutedEventArgs e)
        {
            // The cast assumes the sender is a MenuItem. Visibility changes first, then setHeight
            // recomputes the layout from the new state.
            showBiaoQian((MenuItem)sender);
            //结构调整
            setHeight();
        }


        /// <summary>
        /// Spreads a height change across the query and trade tab controls and the result grids. It
        /// uses an 8-pixel step that depends on whether the tab headers are visible.
        /// </summary>
        private void chaxunHeightAdjust(double adjustSize)
        {
            try
            {
                int dis = 8;
                // Visible headers: for example, with adjustSize 20, tabControl_ChaXun shrinks by
                // 8, adjustSize becomes 12, its bottom margin grows by 8, and tabControl_ChengJiao
                // grows by 16. Hidden headers: adjustSize becomes 28, tabControl_ChaXun grows by
                // 8, and tabControl_ChengJiao grows by 24.
                if (((TabItem)tabControl_ChaXun.Items[0]).Visibility == System.Windows.Visibility.Visible)
                {
                    this.tabControl_ChaXun.Height -= dis;
                    adjustSize -= dis;

                    this.tabControl_ChaXun.Margin = new Thickness(this.tabControl_ChaXun.Margin.Left, this.tabControl_ChaXun.Margin.Top, this.tabControl_ChaXun.Margin.Right, this.tabControl_ChaXun.Margin.Bottom + dis);
                    this.tabControl_ChengJiao.Height += adjustSize + 4;
                    
                }
                else
                {
                    this.tabControl_ChaXun.Height += dis;
                    adjustSize += dis;
                    this.tabControl_ChaXun.Margin = new Thickness(this.tabControl_ChaXun.Margin.Left, this.tabControl_ChaXun.Margin.Top, this.tabControl_ChaXun.Margin.Right, this.tabControl_ChaXun.Margin.Bottom - dis);
                    this.tabControl_ChengJiao.Height += adjustSize - 4;

                }
                
                // Every result grid gets the same adjusted delta. An Auto (NaN) height stays NaN,
                // and a result below zero makes WPF throw, which the catch block logs after
                // earlier grids have already changed.
                this.dataGrid_ChengJiao.Height += adjustSize;
                this.dataGrid_ChengJiao_Detail.Height += adjustSize;
                this.dataGrid_ChengJiao_Self.Height += adjustSize;
                this.dataGrid_ChengJiao_SubTotal.Height += adjustSize;

                this.dataGrid_ChiCang.Height += adjustSize;
                this.dataGrid_GuaDan.Height += adjustSize;
                this.dataGrid_ZiJin.Height += adjustSize;
                this.dataGrid_WeiTuo.Height += adjustSize;
                 
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString(), "chaxunheightadjust");
            }
        }


        /// <summary>
        /// Row 2 of rootGrid holds the status bar. It is fixed at 25 pixels when shown and 0 when
        /// hidden, so the row gives up all its space.
        /// </summary>
        private void showStatus(MenuItem statusMenuItem)
        {

            try
            {
                if (statusMenuItem.IsChecked == true)
                {
                    this.statusBar1.Visibility = System.Windows.Visibility.Visible;
                    this.rootGrid.RowDefinitions[2].Height = new GridLength(25);
                }
                else
                {
                    this.statusBar1.Visibility = System.Windows.Visibility.Collapsed;
                    this.rootGrid.RowDefinitions[2].Height = new GridLength(0);
                }
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString(), "showstatus");
            }
        }


        /// <summary>
        /// The same pattern as the tab toggle: apply the visibility, then call setHeight.
        /// </summary>
        private void MenuItem_Show_Status(object sender, RoutedEventArgs e)
        {
            showStatus((MenuItem)sender);
            //结构调整
            setHeight();
        }

        /// <summary>
        /// Toggles the market area. When the area is hidden, row 0 shrinks to a 23-pixel strip;
        /// when it is shown again, the remembered height comes back.
        /// </summary>
        private void showHangQing(MenuItem hangqingMenuItem)
        {
            try
            {
                if (hangqingMenuItem.IsChecked == true)
                {
                    this.WinForm_Market.Visibility = System.Windows.Visibility.Visible;
                    this.tabControl_HangQing.Visibility = System.Windows.Visibility.Visible;
                    // Restores the value saved by the last hide. The restore depends on a hide
                    // having happened before it.
                    rootGrid.RowDefinitions[0].Height = new GridLength(oldHangQingHeight);
                    this.gridSplitter1.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    // The current height is saved before row 0 is collapsed; otherwise the restore
                    // would bring back the 23-pixel strip.
                    oldHangQingHeight = rootGrid.RowDefinitions[0].ActualHeight;
                    this.WinForm_Market.Visibility = System.Windows.Visibility.Collapsed;
                    this.tabControl_HangQing.Visibility = System.Windows.Visibility.Collapsed;
                    rootGrid.RowDefinitions[0].Height = new GridLength(23);
                    this.gridSplitter1.Visibility = System.Windows.Visibility.Collapsed;

                }
            }
            catch (Exception ee)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ee.TargetSite + ee.Message + ee.StackTrace + ee.ToString(), "showhangqing");
            }
        }


        private void MenuItem_Show_HangQing(object sender, RoutedEventArgs e)
        {
            // After the market row's height changes, setHeight recomputes the other elements to
            // fit it.
            showHangQing((MenuItem)sender);
            //结构调整
            setHeight();
        }
        #endregion
        #endregion




        
    }
}
