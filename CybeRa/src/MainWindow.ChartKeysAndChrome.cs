/*
 * Handles keyboard and mouse work around the main window: it forwards keys pressed in the three
 * embedded chart controls, runs the outer-market login, logout and money menu entries, and writes
 * a scroll-position tooltip for the order detail grid. It also moves the trading panels' buttons
 * and tab strips to the top or bottom, and runs a timer that resizes the market tab control over a
 * few ticks. The rest drives the window's own chrome: minimise, maximise and close images,
 * title-bar drag and double-click, and menu hover colours. The methods share MainWindow fields
 * such as currentUser, KLineFlag and the resize counters, and most catch exceptions and pass them
 * to logException.
 */
using System;
using System.Collections.Generic;
using CTPInvoke;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Media;
using CybeRa.common;
using System.Threading;
using System.Windows.Threading;
using System.IO;
using AxAcroPDFLib;
using System.Collections.Concurrent;
using ActivityLibraryComFunction;
using System.Diagnostics.Contracts;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using Path = System.IO.Path;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Turns a WPF key into a chart action. Arrow keys become a "key_Press" message sent to the
        /// visible chart, Return steps through the chart views, and Escape hides one chart. Nothing
        /// happens while KLineFlag is false.
        /// </summary>
        private void sendKeyInfoToPic(Key key)
        {
            try
            {
                // This gate is checked first, so while KLineFlag is false even Return and Escape
                // do nothing.
                if (!KLineFlag) return;
                InfoClass info = new InfoClass();
                info.MesType = "key_Press";
                // Each arrow key sets only the ob direction word. Any other key, including
                // Key.None from convertKeysToKey, still reaches the forwarding step below with ob
                // left as the new InfoClass holds it.
                if (key == Key.Left)
                {
                    info.ob = "left";
                }
                else if (key == Key.Right)
                {
                    info.ob = "right";
                }
                else if (key == Key.Up)
                {
                    info.ob = "up";
                }
                else if (key == Key.Down)
                {
                    info.ob = "down";
                }
                else if (key == Key.Return)
                {
                    // Return is ignored while focus is in an order entry item, so Enter there
                    // stays with the order form.
                    if (!isFocusAtOrderItem() && KLineFlag)
                    {
                        // Return cycles the views: with no chart shown it opens the minute chart,
                        // from the minute chart it opens the K-line, and from the K-line it closes
                        // it. If only the tick chart is visible, no branch matches and nothing
                        // changes.
                        if (WinForm_KLine.Visibility != Visibility.Visible && WinForm_Minute.Visibility != Visibility.Visible && WinForm_Tick.Visibility != Visibility.Visible)
                        {
                            toolStripMenuItem_Minute_Click(null, null);
                        }
                        else if (WinForm_Minute.Visibility == Visibility.Visible)
                        {
                            toolStripMenuItem_KLine_Click(null, null);
                        }
                        else if (WinForm_KLine.Visibility == Visibility.Visible)
                        {
                            toolStripMenuItem_KLineClose_Click(null, null);
                        }
                    }
                    // Return and Escape exit here, so they are never forwarded to a chart as
                    // key_Press messages.
                    return;
                }
                else if (key == Key.Escape)
                {
                    // Escape hides only the first visible chart, checked in the order minute,
                    // K-line, tick, so pressing it repeatedly peels them off one at a time.
                    if (!isFocusAtOrderItem() && KLineFlag)
                    {
                        if (WinForm_Minute.Visibility == Visibility.Visible)
                        {
                            WinForm_Minute.Visibility = Visibility.Collapsed;
                        }
                        else if(WinForm_KLine.Visibility == Visibility.Visible)
                        {
                            WinForm_KLine.Visibility = Visibility.Collapsed;
                        }
                        else if (WinForm_Tick.Visibility == Visibility.Visible)
                        {
                            WinForm_Tick.Visibility = Visibility.Collapsed;
                        }
                    }
                    // Escape stops here, like Return, so it is not forwarded as a key_Press.
                    return;
                }
                // Only one chart gets the message. If several are visible, K-line wins over minute
                // and minute wins over tick. If none is visible, the message is dropped.
                if (WinForm_KLine.Visibility == Visibility.Visible)
                {
                    KLinePic.SetInInfo(info);
                }
                else if (WinForm_Minute.Visibility == Visibility.Visible)
                {
                    MinutePic.SetInInfo(info);
                }
                else if (WinForm_Tick.Visibility == Visibility.Visible)
                {
                    TickPic.SetInInfo(info);
                }
            }
            catch(Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Maps the six WinForms keys that sendKeyInfoToPic reacts to (Return, Escape and the four
        /// arrows) onto their WPF Key values. The charts are WinForms controls, while the key logic
        /// is written against WPF keys.
        /// </summary>
        public Key convertKeysToKey(System.Windows.Forms.Keys keys)
        {
            try
            {
                if (keys == System.Windows.Forms.Keys.Return)
                {
                    return Key.Return;
                }
                else if (keys == System.Windows.Forms.Keys.Escape)
                {
                    return Key.Escape;
                }
                else if (keys == System.Windows.Forms.Keys.Up)
                {
                    return Key.Up;
                }
                else if (keys == System.Windows.Forms.Keys.Down)
                {
                    return Key.Down;
                }
                else if (keys == System.Windows.Forms.Keys.Left)
                {
                    return Key.Left;
                }
                else if (keys == System.Windows.Forms.Keys.Right)
                {
                    return Key.Right;
                }
            } catch (Exception ex) {
                logException(ex);
            }
            // Every other key, and any key whose check threw, comes back as Key.None.
            // sendKeyInfoToPic then forwards it with no direction set.
            return Key.None;
        }

        /// <summary>
        /// Key-up in the tick chart is marked handled and nothing more, so only key-down drives
        /// chart actions.
        /// </summary>
        private void TickPic_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                e.Handled = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Sends tick-chart key presses through the shared key logic. Which chart actually gets the
        /// message is decided by visibility, not by which chart raised the event.
        /// </summary>
        private void TickPic_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // The conversion runs first, so keys outside the six mapped ones arrive as
                // Key.None. The event is marked handled after the call, whatever key it was.
                sendKeyInfoToPic(convertKeysToKey(e.KeyCode));
                e.Handled = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Key-up in the K-line chart is swallowed, the same as for the tick chart.
        /// </summary>
        private void KLinePic_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                e.Handled = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// K-line key presses go through the same path as tick and minute presses, so all three
        /// charts react the same way to the same key.
        /// </summary>
        private void KLinePic_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                sendKeyInfoToPic(convertKeysToKey(e.KeyCode));
                e.Handled = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Key-up in the minute chart is only marked handled.
        /// </summary>
        private void MinutePic_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                e.Handled = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Minute-chart key presses are converted and handed to sendKeyInfoToPic, then marked
        /// handled.
        /// </summary>
        private void MinutePic_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                sendKeyInfoToPic(convertKeysToKey(e.KeyCode));
                e.Handled = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// Opens the login dialog as a modal window and gives it this window. On success the menu
        /// switches so that logout is enabled and login is disabled.
        /// </summary>
        private void MenuItem_Outer_Login_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                login = new Login();
                login.window = this;
                // ShowDialog blocks until the dialog closes. Any result other than true returns
                // early, so the login field keeps the dialog and both menu items keep their
                // states.
                bool x = login.ShowDialog().Value;
                if (!x)
                {
                    return;
                }
                // The dialog reference is cleared only after a successful login.
                login = null;
                MenuItem_Outer_UnLogin.IsEnabled = true;
                MenuItem_Outer_Login.IsEnabled = false;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Clears currentUser first, so checks such as isLogin already see no user while the
        /// trade-disconnect handler runs. The menu items are not toggled here.
        /// </summary>
        private void MenuItem_Outer_UnLogin_Click(object sender, RoutedEventArgs e)
        {
            currentUser = "";
            // The disconnect handler is called with null sender and args, so it must not depend on
            // either.
            MenuItem_disConnect_Trade_Click(null, null);
        }

        /// <summary>
        /// Opens the deposit page in the default handler for the address read from the front
        /// config. It refuses to run until an outer-market user is logged in.
        /// </summary>
        private void MenuItem_Money_In_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Utils.isNull(currentUser))
                {
                    System.Windows.Forms.MessageBox.Show("请先登录外盘！", "入金提示");
                    return;
                }
                // Both values come from the ini file at frontConfig: the address from section
                // TradeFlag and the company id from section CompanyInfo.
                string moneyNet = Utils.getIniValue("TradeFlag", "MoneyApplyNetAddress", frontConfig);
                string companyId = Utils.getIniValue("CompanyInfo", "CompanyId", frontConfig);
                // The query is built as address + "?uid=" + companyId + "," + currentUser. For
                // company id 7 and user abc, the query becomes ?uid=7,abc. Process.Start hands the
                // string to the shell, so a bad address ends in the catch and is logged.
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(moneyNet + "?uid=" + companyId + "," + currentUser);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Withdrawal opens a modal MoneyApply dialog owned by this window, but only after the same
        /// outer-market login check that deposits use.
        /// </summary>
        private void MenuItem_Money_Out_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Utils.isNull(currentUser))
                {
                    System.Windows.Forms.MessageBox.Show("请先登录外盘！", "出金提示");
                    return;
                }
                MoneyApply dialog = new MoneyApply();
                dialog.Owner = this;
                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Clears the first-enter flag on the first mouse entry into the order detail grid.
        /// MouseLeave sets it back.
        /// </summary>
        private void dataGrid_WeiTuoDetail_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                DataGrid dataGrid = sender as DataGrid;
                if (dataGrid != null)
                {
                    if (isWeiTuoDetailFirstEnter)
                    {
                        isWeiTuoDetailFirstEnter = false;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Resets the grid's tooltip and scroll state when the mouse leaves. The next entry and the
        /// next scroll then start from a clean state.
        /// </summary>
        private void dataGrid_WeiTuoDetail_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                DataGrid dataGrid = sender as DataGrid;
                if (dataGrid != null)
                {
                    dataGrid.ToolTip = null;
                    isWeiTuoDetailFirstEnter = true;
                    // The visible-row range is zeroed, so code reading these fields sees no range
                    // until ScrollChanged runs again.
                    endRowWeiTuoDetail = 0;
                    beginRowWeiTuoDetail = 0;
                }
            } catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// On each scroll it works out which rows of the order detail grid are in view, remembers
        /// the grid's ScrollViewer under the strategy id of its first item, and writes a tooltip
        /// with the total and the visible range. VerticalOffset, ViewportHeight and ExtentHeight
        /// are read as row counts, as a DataGrid reports them when it scrolls by item.
        /// </summary>
        private void dataGrid_WeiTuoDetail_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                bool isScroll = false;
                bool isShowTip = false;
                ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
                DataGrid dataGrid = sender as DataGrid;
                if (scrollViewer != null && dataGrid != null && dataGrid.HasItems)
                {
                    // The stored range is 1-based and inclusive. An offset of 10 with a viewport
                    // of 20 gives rows 11 to 30.
                    beginRowWeiTuoDetail = (int)scrollViewer.VerticalOffset + 1;
                    endRowWeiTuoDetail = (int)scrollViewer.VerticalOffset + (int)scrollViewer.ViewportHeight;
                    // The first row's strategyId is used as the key, on the assumption that every
                    // row in this grid belongs to one strategy. The entry is added once and then
                    // overwritten with the latest ScrollViewer.
                    if (!weituoDetailScrollViewerDic.ContainsKey((dataGrid.Items[0] as WeiTuoInfo).strategyId))
                    {
                        weituoDetailScrollViewerDic.TryAdd((dataGrid.Items[0] as WeiTuoInfo).strategyId, scrollViewer);
                    }
                    else
                    {
                        weituoDetailScrollViewerDic[(dataGrid.Items[0] as WeiTuoInfo).strategyId] = scrollViewer;
                    }

                    // This repeats the range above for the tooltip. endRow = beginRow + viewport -
                    // 1, which equals offset + viewport.
                    int beginRow = (int)scrollViewer.VerticalOffset + 1;
                    int endRow = beginRow + (int)scrollViewer.ViewportHeight - 1;
                    int dataCount = (int)scrollViewer.ExtentHeight;
                    dataGrid.ToolTip = null;
                    // Example: an extent of 100 rows, offset 10 and viewport 20 give rows 11 to
                    // 30, and the first message says the user can scroll both ways. Offset 80
                    // gives rows 81 to 100; since endRow is not below 100, the third message says
                    // the user can scroll back. The tooltip is cleared just above, so no message
                    // is left behind when none applies.
                    if (endRow < dataCount && beginRow > 0)
                    {
                        dataGrid.ToolTip = "共有" + dataCount + "条明细数据，当前显示第" + beginRow + "条到第" + endRow + "条，可以向前和向后滚动查看其它数据！";
                    }
                    else if (endRow < dataCount)
                    {
                        dataGrid.ToolTip = "共有" + dataCount + "条明细数据，当前显示第" + beginRow + "条到第" + endRow + "条，可以向后滚动查看其它数据！";
                    }
                    else if (beginRow > 0)
                    {
                        dataGrid.ToolTip = "共有" + dataCount + "条明细数据，当前显示第" + beginRow + "条到第" + endRow + "条，可以向前滚动查看其它数据！";
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Guard for actions that need the outer market. With no currentUser it shows a prompt and
        /// returns false. An exception also counts as not logged in.
        /// </summary>
        public bool isLogin()
        {
            try
            {
                if (Utils.isNull(currentUser))
                {
                    System.Windows.Forms.MessageBox.Show("请先登录外盘！", "系统提示");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                logException(ex);
                return false;
            }
        }

        /// <summary>
        /// Same guard for the inner market, based on currentUserInner, with its own prompt.
        /// </summary>
        public bool isLoginInner()
        {
            try
            {
                if (Utils.isNull(currentUserInner))
                {
                    System.Windows.Forms.MessageBox.Show("请先登录内盘！", "系统提示");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                logException(ex);
                return false;
            }
        }

        /// <summary>
        /// 改变按钮的位置
        /// </summary>
        public void changeButtonToTop()
        {
            try
            {
                // The defaults describe the bottom layout: a 24-unit bottom margin under each grid
                // leaves room for the buttons and tab strip docked below it.
                double margin = 24;
                double toppost = 0;
                VerticalAlignment al = VerticalAlignment.Bottom;
                Dock dock = Dock.Bottom;
                // Buttons go to the top only when the top-button option is on and the second order
                // panel is visible. Otherwise both branches apply the same set of controls with
                // the bottom values, so calling this again after either condition changes restores
                // the bottom layout. Each grid's left and right margins are kept, and only the top
                // and bottom swap between 0 and 24.
                if (ShowButtonTopFlag && StackPanel_Order2.Visibility == Visibility.Visible)
                {
                    al = VerticalAlignment.Top;
                    dock = Dock.Top;
                    margin = 0;
                    toppost = 24;
                    dataGrid_TiaoJian.Margin = new Thickness(dataGrid_TiaoJian.Margin.Left, toppost, dataGrid_TiaoJian.Margin.Right, margin);
                    button_FrushTiaoJianData.VerticalAlignment = al;
                    button_AddTiaoJianData.VerticalAlignment = al;
                    button_ModifyTiaoJianData.VerticalAlignment = al;
                    button_DelTiaoJianData.VerticalAlignment = al;
                    tabControl_ChiCang.TabStripPlacement = dock;
                    label_ChiCang_Total_Hint.VerticalAlignment = al;
                    dataGrid_ChiCang.Margin = new Thickness(dataGrid_ChiCang.Margin.Left, toppost, dataGrid_ChiCang.Margin.Right, margin);
                    button_Frush_ChiCang.VerticalAlignment = al;
                    Button_ChiCang_MarketPingCang.VerticalAlignment = al;
                    Button_ChiCang_DuiJiaPingCang.VerticalAlignment = al;
                    Button_ChiCang_MarketFanShouKaiCang.VerticalAlignment = al;
                    CheckBox_PingCangNoticeFlag.VerticalAlignment = al;
                    dataGrid_ChiCang_Detail.Margin = new Thickness(dataGrid_ChiCang_Detail.Margin.Left, toppost, dataGrid_ChiCang_Detail.Margin.Right, margin);
                    Button_ChiCangDetail_Order.VerticalAlignment = al;
                    dataGrid_ChiCang_Inner.Margin = new Thickness(dataGrid_ChiCang_Inner.Margin.Left, toppost, dataGrid_ChiCang_Inner.Margin.Right, margin);
                    button_Frush_ChiCangGuoNei.VerticalAlignment = al;
                    dataGrid_GuaDan.Margin = new Thickness(dataGrid_GuaDan.Margin.Left, toppost, dataGrid_GuaDan.Margin.Right, margin);
                    dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(dataGrid_GuaDan_ChengJiao_Detail.Margin.Left, toppost, dataGrid_GuaDan_ChengJiao_Detail.Margin.Right, margin);
                    dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(dataGrid_GuaDan_ChiCangTotal.Margin.Left, toppost, dataGrid_GuaDan_ChiCangTotal.Margin.Right, margin);
                    button_Show_Guadan.VerticalAlignment = al;
                    button_Show_Guadan_Filled.VerticalAlignment = al;
                    button_Show_Guadan_Hold.VerticalAlignment = al;
                    button_CancelSelectedGuaDan.VerticalAlignment = al;
                    button_CancelAllGuaDan.VerticalAlignment = al;
                    tabControl_ChengJiao.TabStripPlacement = dock;
                    label_ChengJiao_Hint.VerticalAlignment = al;
                    button_Frush_Filled.VerticalAlignment = al;
                    dataGrid_WeiTuo.Margin = new Thickness(dataGrid_WeiTuo.Margin.Left, toppost, dataGrid_WeiTuo.Margin.Right, margin);
                    button_FrushWeiTuoData.VerticalAlignment = al;
                    button_WeiTuoDataDetail.VerticalAlignment = al;
                    button_Modify.VerticalAlignment = al;
                    button_CancelSelected.VerticalAlignment = al;
                    button_CancelAll.VerticalAlignment = al;
                    tabControl_Zijin.TabStripPlacement = dock;
                    dataGrid_ZiJin.Margin = new Thickness(dataGrid_ZiJin.Margin.Left, toppost, dataGrid_ZiJin.Margin.Right, margin);
                    button_FrushZijinData.VerticalAlignment = al;
                }
                else
                {
                    // This list mirrors the top branch control for control. A control added to one
                    // list must be added to the other, or it will not move back.
                    dataGrid_TiaoJian.Margin = new Thickness(dataGrid_TiaoJian.Margin.Left, toppost, dataGrid_TiaoJian.Margin.Right, margin);
                    button_FrushTiaoJianData.VerticalAlignment = al;
                    button_AddTiaoJianData.VerticalAlignment = al;
                    button_ModifyTiaoJianData.VerticalAlignment = al;
                    button_DelTiaoJianData.VerticalAlignment = al;
                    tabControl_ChiCang.TabStripPlacement = dock;
                    label_ChiCang_Total_Hint.VerticalAlignment = al;
                    dataGrid_ChiCang.Margin = new Thickness(dataGrid_ChiCang.Margin.Left, toppost, dataGrid_ChiCang.Margin.Right, margin);
                    button_Frush_ChiCang.VerticalAlignment = al;
                    Button_ChiCang_MarketPingCang.VerticalAlignment = al;
                    Button_ChiCang_DuiJiaPingCang.VerticalAlignment = al;
                    Button_ChiCang_MarketFanShouKaiCang.VerticalAlignment = al;
                    CheckBox_PingCangNoticeFlag.VerticalAlignment = al;
                    dataGrid_ChiCang_Detail.Margin = new Thickness(dataGrid_ChiCang_Detail.Margin.Left, toppost, dataGrid_ChiCang_Detail.Margin.Right, margin);
                    Button_ChiCangDetail_Order.VerticalAlignment = al;
                    dataGrid_ChiCang_Inner.Margin = new Thickness(dataGrid_ChiCang_Inner.Margin.Left, toppost, dataGrid_ChiCang_Inner.Margin.Right, margin);
                    button_Frush_ChiCangGuoNei.VerticalAlignment = al;
                    dataGrid_GuaDan.Margin = new Thickness(dataGrid_GuaDan.Margin.Left, toppost, dataGrid_GuaDan.Margin.Right, margin);
                    dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(dataGrid_GuaDan_ChengJiao_Detail.Margin.Left, toppost, dataGrid_GuaDan_ChengJiao_Detail.Margin.Right, margin);
                    dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(dataGrid_GuaDan_ChiCangTotal.Margin.Left, toppost, dataGrid_GuaDan_ChiCangTotal.Margin.Right, margin);
                    button_Show_Guadan.VerticalAlignment = al;
                    button_Show_Guadan_Filled.VerticalAlignment = al;
                    button_Show_Guadan_Hold.VerticalAlignment = al;
                    button_CancelSelectedGuaDan.VerticalAlignment = al;
                    button_CancelAllGuaDan.VerticalAlignment = al;
                    tabControl_ChengJiao.TabStripPlacement = dock;
                    label_ChengJiao_Hint.VerticalAlignment = al;
                    button_Frush_Filled.VerticalAlignment = al;
                    dataGrid_WeiTuo.Margin = new Thickness(dataGrid_WeiTuo.Margin.Left, toppost, dataGrid_WeiTuo.Margin.Right, margin);
                    button_FrushWeiTuoData.VerticalAlignment = al;
                    button_WeiTuoDataDetail.VerticalAlignment = al;
                    button_Modify.VerticalAlignment = al;
                    button_CancelSelected.VerticalAlignment = al;
                    button_CancelAll.VerticalAlignment = al;
                    tabControl_Zijin.TabStripPlacement = dock;
                    dataGrid_ZiJin.Margin = new Thickness(dataGrid_ZiJin.Margin.Left, toppost, dataGrid_ZiJin.Margin.Right, margin);
                    button_FrushZijinData.VerticalAlignment = al;
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// The panel buttons below reuse the grid context-menu handlers with null arguments, so the
        /// button and the menu entry behave the same way.
        /// </summary>
        private void button_CancelSelectedGuaDan_Click(object sender, RoutedEventArgs e)
        {
            MenuItem_DataGrid_CancelGuaDan_Click(null, null);
        }

        private void button_CancelAllGuaDan_Click(object sender, RoutedEventArgs e)
        {
            MenuItem_DataGrid_CancelGuaDan_All_Click(null, null);
        }

        private void button_CancelSelected_Click(object sender, RoutedEventArgs e)
        {
            MenuItem_DataGrid_CancelWeiTuo_Selected_Click(null, null);
        }

        private void button_CancelAll_Click(object sender, RoutedEventArgs e)
        {
            MenuItem_DataGrid_CancelWeiTuo_All_Click(null, null);
        }

        private void button_Modify_Click(object sender, RoutedEventArgs e)
        {
            MenuItem_DataGrid_ModifyOrder_Click(null, null);
        }

        /// <summary>
        /// Hover colouring applies only to unselected tabs, so a selected tab keeps its own
        /// selected style.
        /// </summary>
        private void TabItem_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender == null || !(sender is TabItem)) return;
                TabItem tabItem = sender as TabItem;
                // The highlight is light grey with the selected-tab foreground.
                if (!tabItem.IsSelected)
                {
                    tabItem.Background = Brushes.LightGray;
                    tabItem.Foreground = Constants.tabControl_Foreground_Selected;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Restores the window background and the normal tab foreground. Selected tabs are skipped
        /// here too, so a tab that became selected while hovered keeps its selected look.
        /// </summary>
        private void TabItem_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender == null || !(sender is TabItem)) return;
                TabItem tabItem = sender as TabItem;
                if (!tabItem.IsSelected)
                {
                    tabItem.Background = Constants.window_Background;
                    tabItem.Foreground = Constants.tabControl_Foreground;
                }
            }
            catch(Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Runs every 500 ms while the timer exists. While a resize is pending it copies the market
        /// host's height to the tab control on up to two ticks, then clears the pending flag. The
        /// timer keeps running afterwards, and ticks do nothing until SizeChanged raises the flag
        /// again.
        /// </summary>
        private void timer_Tick_ChangeTabControl_HangQing_Size(object sender, EventArgs e)
        {
            try
            {
                if (needChangeTabControl_HangQing_Size)
                {
                    ChangeTabControl_HangQing_Size_times++;
                    // Trace: after a size change, tick 1 sets the counter to 1 and resizes, tick 2
                    // sets it to 2 and resizes, and tick 3 sets it to 3, resets it to 0 and stops
                    // resizing.
                    if (ChangeTabControl_HangQing_Size_times == 3)
                    {
                        ChangeTabControl_HangQing_Size_times = 0;
                        if (!needChangeTabControl_HangQing_SizeAgain)
                        {
                            needChangeTabControl_HangQing_Size = false;
                            return;
                        }
                        else
                        {
                            // If another size change arrived during a pass, the counter restarts
                            // at 1 instead of 0, and this tick resizes. Two more ticks follow
                            // before the pass ends, so the late change still gets applied.
                            ChangeTabControl_HangQing_Size_times++;
                            needChangeTabControl_HangQing_SizeAgain = false;
                        }
                    }
                    // The resize repeats over several ticks because a single copy may run before
                    // the market host has its final ActualHeight.
                    doChangeTabControl_HangQing_Size();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Sets the market tab control's height to the current rendered height of the market host.
        /// </summary>
        private void doChangeTabControl_HangQing_Size()
        {
            try
            {
                this.tabControl_HangQing.Height = this.WinForm_Market.ActualHeight;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Reacts to size changes only in the left-right layout. A change while no pass is running
        /// starts one. A change during a pass, which can include one caused by the resize itself,
        /// sets the again flag so the pass is extended.
        /// </summary>
        private void tabControl_HangQing_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // A counter of 0 means no pass is running, so the pending flag starts a new one.
                if (isZuoYouModel)
                {
                    if (ChangeTabControl_HangQing_Size_times == 0)
                    {
                        needChangeTabControl_HangQing_Size = true;
                    }
                    else
                    {
                        needChangeTabControl_HangQing_SizeAgain = true;
                    }
                    // The WinForms timer is created once and reused for every later pass. It is
                    // never replaced, and the tick handler is attached only this once.
                    if (timer_ChangeTabControl_HangQing_Size == null)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            timer_ChangeTabControl_HangQing_Size = new System.Windows.Forms.Timer();
                            timer_ChangeTabControl_HangQing_Size.Interval = 500;
                            timer_ChangeTabControl_HangQing_Size.Enabled = true;
                            timer_ChangeTabControl_HangQing_Size.Tick += new EventHandler(timer_Tick_ChangeTabControl_HangQing_Size);
                            timer_ChangeTabControl_HangQing_Size.Start();
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Shows a hand cursor over the chrome images to mark them as clickable. A sender that is
        /// not an Image throws and the exception is logged.
        /// </summary>
        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender == null) return;
                (sender as Image).Cursor = System.Windows.Input.Cursors.Hand;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender == null) return;
                (sender as Image).Cursor = System.Windows.Input.Cursors.Arrow;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Minimises the window.
        /// </summary>
        private void Image_Min_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (sender == null) return;
                // The flag is raised before WindowState changes, so it is already true while the
                // change is handled.
                isWindowStateChanged = true;
                this.WindowState = System.Windows.WindowState.Minimized;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Toggles between maximised and normal. In the left-right layout it also moves the server
        /// label and the status texts, because their placement depends on the window state.
        /// </summary>
        private void Image_Max_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (sender == null) return;
                if (this.WindowState == System.Windows.WindowState.Maximized)
                {
                    isWindowStateChanged = true;
                    this.WindowState = System.Windows.WindowState.Normal;
                    // When restored, the server label is left-aligned just after the menu, and the
                    // second status text follows after menu width + label width + 50. With a
                    // 300-wide menu and a 120-wide label, the offsets are 350 and 470.
                    if (isZuoYouModel)
                    {
                        label_server.HorizontalAlignment = HorizontalAlignment.Left;
                        label_server.Margin = new Thickness(menu1.ActualWidth + 50, label_server.Margin.Top, label_server.Margin.Right, label_server.Margin.Bottom);
                        statusBarTextLeft2.HorizontalAlignment = HorizontalAlignment.Left;
                        statusBarTextLeft2.Margin = new Thickness(menu1.ActualWidth + label_server.ActualWidth + 50, statusBarTextLeft2.Margin.Top, statusBarTextLeft2.Margin.Right, statusBarTextLeft2.Margin.Bottom);
                        statusBarTextRight2.HorizontalAlignment = HorizontalAlignment.Stretch;
                        updateZiJinInfoMargin();
                    }
                }
                else
                {
                    isWindowStateChanged = true;
                    this.WindowState = System.Windows.WindowState.Maximized;
                    // When maximised, the server label is centred with no left offset, and the
                    // second status text is made visible and aligned right.
                    if (isZuoYouModel)
                    {
                        statusBarTextLeft2.Visibility = Visibility.Visible;
                        label_server.HorizontalAlignment = HorizontalAlignment.Center;
                        statusBarTextRight2.HorizontalAlignment = HorizontalAlignment.Stretch;
                        statusBarTextLeft2.HorizontalAlignment = HorizontalAlignment.Right;
                        updateZiJinInfoMargin();
                        label_server.Margin = new Thickness(0, label_server.Margin.Top, label_server.Margin.Right, label_server.Margin.Bottom);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Closes the main window when the close image is released.
        /// </summary>
        private void Image_Close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (sender == null) return;
                this.Close();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Treats a double-click in the title strip as a click on the maximise image. Clicks near
        /// the right-hand chrome buttons are excluded.
        /// </summary>
        private void Window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Positions are taken relative to label_title. locationX holds the vertical
                // coordinate and locationY the horizontal one.
                double locationX = e.MouseDevice.GetPosition(label_title).Y;
                double locationY = e.MouseDevice.GetPosition(label_title).X;
                // The strip is 0 to 25 units high. Its width runs up to the window width minus the
                // title's left margin, the close-button panel and 20 more. A 1000-wide window with
                // a 10 margin and a 90-wide panel gives 880.
                if (locationX > 0 && locationX < 25 && locationY > 0 && locationY < this.ActualWidth - label_title.Margin.Left - DockPanel_Close.ActualWidth - 20)
                {
                    // Image_Max_MouseLeftButtonUp needs a non-null sender and does not read its
                    // args, so passing null for them is enough.
                    this.Image_Max_MouseLeftButtonUp(sender, null);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Drags the window from the title area while it is in the normal state. DragMove is called
        /// from this left-button-down handler, which is when the button is held as DragMove
        /// requires.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                double locationX = e.MouseDevice.GetPosition(this.label_title).Y;
                double locationY = e.MouseDevice.GetPosition(this.label_title).X;
                // Unlike the double-click test there is no lower bound, so points above or left of
                // label_title also start a drag. Maximised and minimised windows are never
                // dragged.
                if (locationX < 25 && locationY < this.ActualWidth - label_title.Margin.Left - DockPanel_Close.ActualWidth - 20 && WindowState == System.Windows.WindowState.Normal)
                {
                    this.DragMove();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }

        /// <summary>
        /// Highlights the hovered top-level menu. Entering the market menu records it as the
        /// selected menu. Entering any other menu closes the market pop-out panel, resets the panel
        /// colour and clears the selection.
        /// </summary>
        private void MenuItem_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender == null) return;
                MenuItem menuItem = sender as MenuItem;
                menuItem.Foreground = Constants.tabControl_Foreground_Selected;
                // The sender is cast with as, so a sender that is not a MenuItem fails when its
                // foreground is set and the exception is logged.
                if (menuItem == MenuItem_Market)
                {
                    mainSelectedMenu = menuItem;
                }
                else
                {
                    // The panel colour is reset before the host is hidden, so a panel that was
                    // highlighted does not stay highlighted once the panel is shown again.
                    mainPanel_Leave_ChangeColor(mainSelectedPanel);
                    mainMarketMenuHost.Visibility = Visibility.Hidden;
                    mainSelectedMenu = null;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Restores the menu's normal foreground on leave. For the market menu it closes the
        /// pop-out only if the pointer did not move onto that panel, so moving from the menu into
        /// the panel keeps it open.
        /// </summary>
        private void MenuItem_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender == null) return;
                MenuItem menuItem = sender as MenuItem;
                bool isMenuHostVisible = true;
                if (menuItem == MenuItem_Market)
                {
                    Point point = Mouse.GetPosition(this);
                    bool isNeedHiddenMenu = true;
                    // The pointer is tested in window coordinates, which are the ones
                    // Mouse.GetPosition(this) returns.
                    if (!isOnMainMarketPanel(point))
                    {
                        mainPanel_Leave_ChangeColor(mainSelectedPanel);
                        mainMarketMenuHost.Visibility = Visibility.Hidden;
                        mainSelectedMenu = null;
                    }
                }
                // The normal foreground is restored on each leave of any menu.
                if (isMenuHostVisible)
                {
                    menuItem.Foreground = Constants.window_Foreground;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Opens the daily settlement report search as a modal dialog owned by this window. It
        /// returns early if isLogin finds no outer-market user, after isLogin has shown its prompt.
        /// </summary>
        private void MenuItem_Search_ReportDailySettle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isLogin())
                {
                    return;
                }
                ReportDailySearch dialog = new ReportDailySearch();
                dialog.Owner = this;
                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Opens the account chart dialog in the same way, behind the same outer-market login
        /// check.
        /// </summary>
        private void MenuItem_Search_AccountPic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isLogin())
                {
                    return;
                }
                AccountPic dialog = new AccountPic();
                dialog.Owner = this;
                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
    }
}
