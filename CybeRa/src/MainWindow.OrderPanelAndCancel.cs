/*
 * Switches the main window between the 左右 order-entry layout and the normal layout, works out
 * default order quantities per contract code, submits held (TRADE_STATUS_MAIDAN) orders from the
 * order grid, and cancels orders. showXiaDan reads the shared xiadanInfo settings and the current
 * ActualWidth and Margin of many window parts, then rewrites their visibility and margins; it
 * recalculates the order-grid margins only when a panel's visibility or the message layout changed
 * in that call. Held orders go through update_Xiadan, which stamps status, trade type and system
 * number before handing off to do_XiaDan. cancelSelectedWeiTuoData cancels either a strategy
 * order, through its child orders, or a plain order directly, and can collect quick cancels in
 * cancelAllDataList together with a start time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Net.Sockets;
using CybeRa.common;
using System.Windows;
using ActivityLibraryComFunction;
using System.Runtime.CompilerServices;
using CommonClassLib;
using System.Timers;
using MessageBox = System.Windows.MessageBox;
using CheckBox = System.Windows.Controls.CheckBox;
using DataGrid = System.Windows.Controls.DataGrid;
using UserControl = System.Windows.Controls.UserControl;
using ComboBox = System.Windows.Controls.ComboBox;
using CommonFunction;
using Microsoft.Win32;
using MenuItem = System.Windows.Controls.MenuItem;
using Binding = System.Windows.Data.Binding;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 点击下单界面显示菜单
        /// </summary>
        /// <param name="xiadanMenuItem"></param>
        private void showXiaDan(MenuItem xiadanMenuItem)
        {
            // An exception while rearranging the layout is logged under "showxiadan" and the
            // method returns, so parts moved before the failure keep their new settings.
            try
            {
                // The order panel width is captured before anything changes; it later becomes the
                // right margin of popupFive2, placing the five-price panel just left of the order
                // panel.
                double width = this.StackPanel_Order2.ActualWidth;

                // The 左右 layout is chosen only when xiadanInfo exists and its Normal_WeiTuo_Type,
                // passed through Utils.nvl, equals "左右"; every other case, including a null
                // xiadanInfo, takes the normal layout in the else branch.
                if (this.xiadanInfo != null && Utils.nvl(this.xiadanInfo.Normal_WeiTuo_Type) == "左右")
                {
                    // top is the vertical offset shared by the order panel (top + 4) and the
                    // five-price panel (top + 2 when the order panel shows, top when it is
                    // hidden).
                    double top = 19;
                    this.isZuoYouModel = true;
                    // flag marks that the message layout changes in this call; it forces the
                    // order-grid margins to be recalculated further down even when neither popup
                    // changed visibility.
                    bool flag = false;
                    // The market window's right margin is compared with Normal_ShowMsg_Flag: a
                    // flag other than "1" with a positive margin, or "1" with a zero margin,
                    // counts as a change.
                    if (this.xiadanInfo != null && this.xiadanInfo.Normal_ShowMsg_Flag != "1" && this.WinForm_Market.Margin.Right > 0)
                    {
                        flag = true;
                    }
                    else if (this.xiadanInfo != null && this.xiadanInfo.Normal_ShowMsg_Flag == "1" && this.WinForm_Market.Margin.Right == 0)
                    {
                        flag = true;
                    }

                    //如果下单界面自动显示消息，则自动成交消息在下单界面右侧，其他情况自动成交消息回原地
                    if (this.xiadanInfo != null && this.xiadanInfo.Normal_ShowMsg_Flag == "1")
                    {
                        // Showing a collapsed message window, or collapsing a visible one, also
                        // counts as a change, so flag is set before the new visibility is written.
                        if (this.WinForm_Msg.Visibility == Visibility.Collapsed)
                        {
                            flag = true;
                        }
                        WinForm_Msg.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        if (this.WinForm_Msg.Visibility == Visibility.Visible)
                        {
                            flag = true;
                        }
                        WinForm_Msg.Visibility = Visibility.Collapsed;
                    }
                    // The normal layout shows groupBox_XiaDan when the order menu item is checked;
                    // here StackPanel_Order2 takes that role, so the box is hidden.
                    groupBox_XiaDan.Visibility = Visibility.Hidden;

                    // The query tabs lose their top margin and get the tab strip on top, left to
                    // right; the normal layout puts it at the bottom, right to left.
                    this.tabControl_ChaXun.Margin = new Thickness(this.tabControl_ChaXun.Margin.Left, 0, this.tabControl_ChaXun.Margin.Right, this.tabControl_ChaXun.Margin.Bottom);
                    this.tabControl_ChaXun.TabStripPlacement = Dock.Top;
                    this.tabControl_ChaXun.FlowDirection = FlowDirection.LeftToRight;
                    // leftMarginChange is read while the market window still has its old right
                    // margin: it is true when that margin is positive and either messages are to
                    // be shown or flag is set, and it later adds popupFive's width back into the
                    // grid width.
                    bool leftMarginChange = false;
                    if ((this.WinForm_Market.Margin.Right > 0 && this.xiadanInfo != null &&
                         this.xiadanInfo.Normal_ShowMsg_Flag == "1") || (this.WinForm_Market.Margin.Right > 0 && flag))
                    {
                        leftMarginChange = true;
                    }
                    // The status bar is collapsed, row 2 of rootGrid is set to zero height and the
                    // menu item toggling the bar is hidden; statusBarTextLeft2 and
                    // statusBarTextRight2 are made visible instead.
                    statusBar1.Visibility = Visibility.Collapsed;
                    this.rootGrid.RowDefinitions[2].Height = new GridLength(0);
                    MenuItem_ShowStatus.Visibility = Visibility.Collapsed;
                    //POPUP对齐方式
                    this.StackPanel_Order2.HorizontalAlignment = HorizontalAlignment.Right;
                    this.StackPanel_Order2.Margin = new Thickness(0, top + 4, 0, 0);
                    // The second versions of the position label and status texts replace the first
                    // ones in this layout; the else branch swaps them back.
                    label_ChiCangData.Visibility = Visibility.Hidden;
                    label_ChiCangData2.Visibility = Visibility.Visible;
                    statusBarTextLeft2.Visibility = Visibility.Visible;
                    label_PublicMsg.Visibility = Visibility.Hidden;
                    
                    //行情列表对齐方式
                    this.tabControl_HangQing.HorizontalAlignment = WinForm_Market.HorizontalAlignment;
                    // The market tab control takes the market window's alignment and height and
                    // the width of its first tab item, so it can stand as a vertical strip beside
                    // the market window.
                    this.tabControl_HangQing.VerticalAlignment = WinForm_Market.VerticalAlignment;
                    this.tabControl_HangQing.FlowDirection = FlowDirection.LeftToRight;
                    this.tabControl_HangQing.Height = WinForm_Market.ActualHeight ;
                    this.tabControl_HangQing.Width = (this.tabControl_HangQing.Items[0] as TabItem).ActualWidth;
                    // The right margin leaves the strip only its own width plus 12 pixels: a
                    // 1400-wide window and a 60-wide tab give 1400 - 60 - 4 - 8 = 1328.
                    double temp_width = this.ActualWidth - this.tabControl_HangQing.Width - 4 - 8;
                    this.tabControl_HangQing.Margin = new Thickness(0, WinForm_Market.Margin.Top, temp_width, 0);
                    this.tabControl_HangQing.TabStripPlacement = Dock.Left;
                    // After the strip moves to the left side, DropdownButton_Checked is called
                    // with null arguments, then ContextMenuItem_Click is invoked with each menu
                    // entry whose header text equals the selected tab's header text.
                    tabControl_HangQing.DropdownButton_Checked(null, null);
                    // The casts assume every tab and menu header is a TextBlock; any other header
                    // throws here and ends the method through the catch.
                    string str = ((((TabControl)this.tabControl_HangQing).SelectedItem as TabItem).Header as TextBlock).Text;
                    for (int i = 0; i < tabControl_HangQing._toggleButton.ContextMenu.Items.Count; i++)
                    {
                        object obj = tabControl_HangQing._toggleButton.ContextMenu.Items[i];
                        string menuItemStr = ((obj as MenuItem).Header as TextBlock).Text;
                        if (menuItemStr == str)
                        {
                            this.tabControl_HangQing.ContextMenuItem_Click(obj, null);
                        }
                    }
                    // The market window's left margin becomes the strip width, so it starts just
                    // right of the vertical tabs.
                    WinForm_Market.Margin = new Thickness(this.tabControl_HangQing.Width, WinForm_Market.Margin.Top, WinForm_Market.Margin.Right, WinForm_Market.Margin.Bottom);
                    this.statusBarTextRight2.Visibility = Visibility.Visible;
                    popupFive2.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    // Checked menu item shows the order panel and keeps the query tabs to its
                    // left; unchecked hides it. Each branch records whether it changed a
                    // visibility so grid margins are only redone when something moved.
                    if (xiadanMenuItem.IsChecked)
                    {
                        // orderPopupFlag is true only when this call makes the hidden order panel
                        // visible.
                        bool orderPopupFlag = false;
                        if (this.StackPanel_Order2.Visibility == Visibility.Hidden)
                        {
                            orderPopupFlag = true;
                            this.StackPanel_Order2.Visibility = Visibility.Visible;
                        }
                        bool fivePriceFlag = false;
                        // needShowFivePrice decides whether the five-price panel is shown;
                        // fivePriceFlag records a visibility change in either direction.
                        if (needShowFivePrice)
                        {
                            if (this.popupFive2.Visibility == Visibility.Hidden)
                            {
                                fivePriceFlag = true;
                                this.popupFive2.Visibility = Visibility.Visible;
                            }
                            // The five-price panel sits at top + 2 with a right margin equal to
                            // the order panel width captured at entry, and the query tabs reserve
                            // room for both panels on their right.
                            popupFive2.Margin = new Thickness(0, top + 2, width, 0);
                            this.tabControl_ChaXun.Margin = new Thickness(0, 0, StackPanel_Order2.ActualWidth + popupFive2.ActualWidth, 0);
                            // With messages shown, the market window keeps a right margin of
                            // popupFive's width plus 2; otherwise its right margin is 0.
                            if (this.xiadanInfo != null && this.xiadanInfo.Normal_ShowMsg_Flag == "1")
                                this.WinForm_Market.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, popupFive.ActualWidth + 2, WinForm_Market.Margin.Bottom);
                            else
                                this.WinForm_Market.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, 0, WinForm_Market.Margin.Bottom);
                        }
                        else
                        {
                            // Five-price panel not wanted: it is hidden if visible, and the query
                            // tabs reserve only the order panel's width.
                            if (this.popupFive2.Visibility == Visibility.Visible)
                            {
                                fivePriceFlag = true;
                                this.popupFive2.Visibility = Visibility.Hidden;
                            }
                            this.tabControl_ChaXun.Margin = new Thickness(0, 0, StackPanel_Order2.ActualWidth, 0);
                            if (this.xiadanInfo != null && this.xiadanInfo.Normal_ShowMsg_Flag == "1")
                                this.WinForm_Market.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, popupFive.ActualWidth + 2, WinForm_Market.Margin.Bottom);
                            else
                                this.WinForm_Market.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, 0, WinForm_Market.Margin.Bottom);
                        }
                        // Grid margins are recomputed only when the order panel, the five-price
                        // panel or the message layout changed in this call.
                        if (orderPopupFlag || fivePriceFlag || flag)
                        {
                            Thickness marThickness = this.dataGrid_GuaDan.Margin;
                            // temp is the width shared by the three order grids: market width plus
                            // strip width, less the order panel and 4, less the five-price panel
                            // when shown, plus popupFive's width when leftMarginChange. Example:
                            // 1000 + 60 - 300 - 4 = 756, minus 200 for the five-price panel gives
                            // 556. ActualWidth values come from the last layout pass, not from
                            // margins set earlier in this call.
                            double temp = WinForm_Market.ActualWidth + this.tabControl_HangQing.Width - StackPanel_Order2.ActualWidth - 4;
                            if (needShowFivePrice)
                            {
                                temp = temp - popupFive2.ActualWidth;
                            }
                            if (leftMarginChange)
                            {
                                temp = temp + popupFive.ActualWidth;
                            }
                            // Only a grid with a positive right margin is adjusted; with right
                            // margin 0 all three grids keep their margins.
                            if (marThickness.Right > 0)
                            {
                                // dataGrid_GuaDan gets right margin temp / 2; of the other two
                                // grids, the one with the larger left margin starts at temp and
                                // the other at temp minus that half. With temp 556: right margin
                                // 278, left margins 556 and 278, keeping their existing order.
                                this.dataGrid_GuaDan.Margin = new Thickness(marThickness.Left, marThickness.Top, (temp) / 2, marThickness.Bottom);
                                if (this.dataGrid_GuaDan_ChengJiao_Detail.Margin.Left > this.dataGrid_GuaDan_ChiCangTotal.Margin.Left)
                                {
                                    this.dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(temp, marThickness.Top, 0, marThickness.Bottom);
                                    this.dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(temp - this.dataGrid_GuaDan.Margin.Right, marThickness.Top, 0, marThickness.Bottom);
                                }
                                else
                                {
                                    this.dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(temp - this.dataGrid_GuaDan.Margin.Right, marThickness.Top, 0, marThickness.Bottom);
                                    this.dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(temp, marThickness.Top, 0, marThickness.Bottom);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Unchecked: orderPopupFlag now records hiding a visible order panel.
                        bool orderPopupFlag = false;
                        if (this.StackPanel_Order2.Visibility == Visibility.Visible)
                        {
                            orderPopupFlag = true;
                            this.StackPanel_Order2.Visibility = Visibility.Hidden;
                        }
                        bool fivePriceFlag = false;
                        if (needShowFivePrice)
                        {
                            if (this.popupFive2.Visibility == Visibility.Hidden)
                            {
                                fivePriceFlag = true;
                                this.popupFive2.Visibility = Visibility.Visible;
                            }
                            // Without the order panel the five-price panel sits at top with no
                            // right margin, and the query tabs reserve only its width.
                            popupFive2.Margin = new Thickness(0, top, 0, 0);
                            this.tabControl_ChaXun.Margin = new Thickness(0, 0, popupFive2.ActualWidth, 0);
                            if (this.xiadanInfo != null && this.xiadanInfo.Normal_ShowMsg_Flag == "1")
                                this.WinForm_Market.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, popupFive.ActualWidth + 2, WinForm_Market.Margin.Bottom);
                            else
                                this.WinForm_Market.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, 0, WinForm_Market.Margin.Bottom);
                        }
                        else
                        {
                            if (this.popupFive2.Visibility == Visibility.Visible)
                            {
                                fivePriceFlag = true;
                                this.popupFive2.Visibility = Visibility.Hidden;
                            }
                            this.tabControl_ChaXun.Margin = new Thickness(0, 0, 0, 0);
                            if (this.xiadanInfo != null && this.xiadanInfo.Normal_ShowMsg_Flag == "1")
                                this.WinForm_Market.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, popupFive.ActualWidth + 2, WinForm_Market.Margin.Bottom);
                            else
                                this.WinForm_Market.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, 0, WinForm_Market.Margin.Bottom);
                        }
                        if (orderPopupFlag || fivePriceFlag || flag)
                        {
                            Thickness marThickness = this.dataGrid_GuaDan.Margin;
                            // Same grid-width formula as the checked branch, except that the first
                            // query tab's width is subtracted instead of the order panel width.
                            double temp = WinForm_Market.ActualWidth + this.tabControl_HangQing.Width - (this.tabControl_ChaXun.Items[0] as TabItem).ActualWidth - 4;
                            if (needShowFivePrice)
                            {
                                temp = temp - popupFive2.ActualWidth;
                            }
                            if (leftMarginChange)
                            {
                                temp = temp + popupFive.ActualWidth;
                            }
                            if (marThickness.Right > 0)
                            {
                                this.dataGrid_GuaDan.Margin = new Thickness(marThickness.Left, marThickness.Top, (temp) / 2, marThickness.Bottom);
                                if (this.dataGrid_GuaDan_ChengJiao_Detail.Margin.Left > this.dataGrid_GuaDan_ChiCangTotal.Margin.Left)
                                {
                                    this.dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(temp, marThickness.Top, 0, marThickness.Bottom);
                                    this.dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(temp - this.dataGrid_GuaDan.Margin.Right, marThickness.Top, 0, marThickness.Bottom);
                                }
                                else
                                {
                                    this.dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(temp - this.dataGrid_GuaDan.Margin.Right, marThickness.Top, 0, marThickness.Bottom);
                                    this.dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(temp, marThickness.Top, 0, marThickness.Bottom);
                                }
                            }
                        }
                    }
                    // label_PublicMsg is sized from the query tabs' left margin: at 400 or more it
                    // shows at width 200; above 200 but below 400 it gets that margin less 200 (a
                    // 300 margin gives 100); at 200 or less it and label_ChiCang_Total_Hint are
                    // collapsed.
                    if (tabControl_ChaXun.Margin.Left < 160 * 2.5)
                    {
                        if (tabControl_ChaXun.Margin.Left > 160 * 1.25)
                        {
                            label_PublicMsg.Width = tabControl_ChaXun.Margin.Left - 200;
                        }
                        else
                        {
                            label_PublicMsg.Visibility = Visibility.Collapsed;
                            this.label_ChiCang_Total_Hint.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        label_PublicMsg.Visibility = Visibility.Visible;
                        this.label_ChiCang_Total_Hint.Visibility = Visibility.Visible;
                        label_PublicMsg.Width = 200;
                    }
                }
                else
                {
                    // Normal layout: isZuoYouModel is cleared and the labels and status texts swap
                    // back to their first versions.
                    isZuoYouModel = false;
                    label_ChiCangData.Visibility = Visibility.Visible;
                    label_ChiCangData2.Visibility = Visibility.Hidden;
                    statusBarTextLeft2.Visibility = Visibility.Hidden;
                    label_PublicMsg.Visibility = Visibility.Visible;
                    this.statusBarTextRight2.Visibility = Visibility.Hidden;
                    //行情列表对齐方式
                    if(this.tabControl_HangQing.TabStripPlacement == Dock.Left)
                    {
                        // A left tab strip means the market tabs still have the vertical form of
                        // the 左右 layout, so they return to a row: height menu + 3, width window -
                        // menu - 150, 26 from the top; the current tab is reselected the same way
                        // and the market window's left margin returns to 0.
                        this.tabControl_HangQing.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        this.tabControl_HangQing.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        this.tabControl_HangQing.FlowDirection = FlowDirection.RightToLeft;
                        this.tabControl_HangQing.Height = menu1.ActualHeight + 3;
                        this.tabControl_HangQing.Width = this.ActualWidth - menu1.ActualWidth - 50 - 100;
                        this.tabControl_HangQing.Margin = new Thickness(0, 26, 0, 0);
                        this.tabControl_HangQing.TabStripPlacement = Dock.Top;
                        tabControl_HangQing.DropdownButton_Checked(null, null);
                        string str = ((((TabControl)this.tabControl_HangQing).SelectedItem as TabItem).Header as TextBlock).Text;
                        for (int i = 0; i < tabControl_HangQing._toggleButton.ContextMenu.Items.Count; i++)
                        {
                            object obj = tabControl_HangQing._toggleButton.ContextMenu.Items[i];
                            string menuItemStr = ((obj as MenuItem).Header as TextBlock).Text;
                            if (menuItemStr == str)
                            {
                                this.tabControl_HangQing.ContextMenuItem_Click(obj, null);
                            }
                        }
                        WinForm_Market.Margin = new Thickness(0, WinForm_Market.Margin.Top, WinForm_Market.Margin.Right, WinForm_Market.Margin.Bottom);
                    }
                    // The message window is collapsed in this layout and the market window's right
                    // margin cleared; it gets a right margin again only if the five-price panel is
                    // shown below.
                    WinForm_Msg.Visibility = Visibility.Collapsed;
                    WinForm_Market.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, 0, WinForm_Market.Margin.Bottom);
                    // The query tabs return to a bottom strip laid out right to left, and the
                    // status bar row gets its 25-pixel height back.
                    this.tabControl_ChaXun.TabStripPlacement = Dock.Bottom;
                    this.tabControl_ChaXun.FlowDirection = FlowDirection.RightToLeft;
                    label_PublicMsg.Visibility = Visibility.Visible;
                    this.label_ChiCang_Total_Hint.Visibility = Visibility.Visible;
                    label_PublicMsg.Width = 200;
                    statusBar1.Visibility = Visibility.Visible;
                    this.rootGrid.RowDefinitions[2].Height = new GridLength(25);
                    MenuItem_ShowStatus.Visibility = Visibility.Visible;
                    //POPUP对齐方式
                    this.StackPanel_Order2.Visibility = Visibility.Hidden;
                    // Both popups of the 左右 layout are hidden regardless of the menu state; this
                    // layout uses groupBox_XiaDan instead.
                    this.popupFive2.Visibility = Visibility.Hidden;
                    // temp is the 80-pixel top margin that makes room for groupBox_XiaDan above
                    // the query tabs when the order menu item is checked.
                    double temp = 80;
                    // The query tabs' left margin is read before it is reset below; only a
                    // positive old value leads to the grid-margin recalculation.
                    double temp_left = tabControl_ChaXun.Margin.Left;
                    if (xiadanMenuItem.IsChecked)
                    {
                        groupBox_XiaDan.Visibility = Visibility.Visible;
                        this.tabControl_ChaXun.Margin = new Thickness(0, temp, 0, 0);

                    }
                    else
                    {
                        groupBox_XiaDan.Visibility = Visibility.Hidden;
                        this.tabControl_ChaXun.Margin = new Thickness(0, 0, 0, 0);
                    }
                    if (temp_left > 0)
                    {
                        Thickness marThickness = this.dataGrid_GuaDan.Margin;
                        // tempValue is the market window's width less 4, and the grids are split
                        // as in the 左右 layout: dataGrid_GuaDan's right margin becomes half of it
                        // and the other two grids start at tempValue and tempValue minus that
                        // half.
                        double tempValue = WinForm_Market.ActualWidth - 4;
                        if (this.WinForm_Market.Margin.Right > 0)
                        {
                            tempValue += this.WinForm_Msg.ActualWidth + 2;
                        }
                        if (marThickness.Right > 0)
                        {
                            this.dataGrid_GuaDan.Margin = new Thickness(marThickness.Left, marThickness.Top,
                                tempValue / 2, marThickness.Bottom);
                            if (this.dataGrid_GuaDan_ChengJiao_Detail.Margin.Left >
                                this.dataGrid_GuaDan_ChiCangTotal.Margin.Left)
                            {
                                this.dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(tempValue, marThickness.Top,
                                    0, marThickness.Bottom);
                                this.dataGrid_GuaDan_ChiCangTotal.Margin =
                                    new Thickness(tempValue - this.dataGrid_GuaDan.Margin.Right, marThickness.Top, 0,
                                        marThickness.Bottom);
                            }
                            else
                            {
                                this.dataGrid_GuaDan_ChengJiao_Detail.Margin =
                                    new Thickness(tempValue - this.dataGrid_GuaDan.Margin.Right, marThickness.Top, 0,
                                        marThickness.Bottom);
                                this.dataGrid_GuaDan_ChiCangTotal.Margin = new Thickness(tempValue, marThickness.Top, 0,
                                    marThickness.Bottom);
                            }
                        }
                    }
                    // When the five-price panel is wanted, popupFive is shown and the market
                    // window's right margin becomes its width plus 2.
                    if (needShowFivePrice)
                    {
                        popupFive.Visibility = Visibility.Visible;
                        WinForm_Market.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, popupFive.ActualWidth + 2, WinForm_Market.Margin.Bottom);
                    }
                }
                // In both layouts the K-line, minute and tick windows copy the market window's
                // final margin, so they occupy the same area.
                WinForm_KLine.Margin = WinForm_Market.Margin;
                WinForm_Minute.Margin = WinForm_Market.Margin;
                WinForm_Tick.Margin = WinForm_Market.Margin;
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, (err.TargetSite + err.Message + err.StackTrace + err.ToString()), "showxiadan");
            }
        }

        /// <summary>
        /// 菜单显示下单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Show_Xiadan(object sender, RoutedEventArgs e)
        {
            // setHeight is called only after the layout has been switched.
            showXiaDan((MenuItem)sender);
            setHeight();
        }

        /// <summary>
        /// 置顶
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Show_Top(object sender, RoutedEventArgs e)
        {
            // Topmost follows the menu item's checked state.
            if (((MenuItem)sender).IsChecked)
            {
                this.Topmost = true;
            }
            else
            {
                this.Topmost = false;
            }
        }

        /// <summary>
        /// 打开策略手数界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_HeYue_Default_Quantity_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The defaults window opens without blocking and is owned by the main window, so
                // it stays above it and closes with it.
                XiaDanDefault xiaDanDefaultWindow = new XiaDanDefault();
                xiaDanDefaultWindow.Owner = this;
                xiaDanDefaultWindow.Show();
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, (err.TargetSite + err.Message + err.StackTrace + err.ToString()));
            }
        }

        /// <summary>
        /// 获取默认的策略手数
        /// </summary>
        /// <param name="heyue"></param>
        /// <param name="quickFlag"></param>
        /// <returns></returns>
        private XiaDanDefaultInfo getHeYueDefaultInfo(string heyue, bool quickFlag)
        {
            try
            {
                // Both quantities start from nomal_Default_Number, or quick_Default_Number when
                // quickFlag is set, and are replaced by openSum and limitSum of the first
                // HeYueDefaultQuantityList entry whose lineType equals heyue.
                XiaDanDefaultInfo objXiaDanDefault = new XiaDanDefaultInfo();
                objXiaDanDefault.lineType = heyue;
                //若是急速下单，获取急速单数量
                objXiaDanDefault.openSum = nomal_Default_Number.ToString();
                objXiaDanDefault.limitSum = nomal_Default_Number.ToString();
                if (quickFlag)
                {
                    objXiaDanDefault.openSum = quick_Default_Number.ToString();
                    objXiaDanDefault.limitSum = quick_Default_Number.ToString();
                }
                // Only the first match is used; an exception, such as from an entry whose lineType
                // is null, leads to the catch, which returns a freshly constructed
                // XiaDanDefaultInfo instead.
                for (int i = 0; i < HeYueDefaultQuantityList.Count; i++)
                {
                    if (HeYueDefaultQuantityList[i].lineType.Equals(heyue))
                    {
                        objXiaDanDefault.openSum = HeYueDefaultQuantityList[i].openSum;
                        objXiaDanDefault.limitSum = HeYueDefaultQuantityList[i].limitSum;
                        break;
                    }
                }
                return objXiaDanDefault;
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, (err.TargetSite + err.Message + err.StackTrace + err.ToString()), "getheyuedefaultinfo");
                return new XiaDanDefaultInfo();
            }
        }

        /// <summary>
        /// 获取默认策略单数量
        /// </summary>
        /// <param name="heyue"></param>
        /// <param name="quickFlag"></param>
        /// <param name="kaiping"></param>
        /// <returns></returns>
        private string getHeYueDefaultQuantity(string heyue, bool quickFlag,string kaiping)
        {
            try
            {
                //若是急速下单，获取急速单数量
                string defaultQuantity = nomal_Default_Number.ToString();
                // The fallback is the normal default, or the quick default when quickFlag is set,
                // as text.
                if (quickFlag)
                {
                    defaultQuantity = quick_Default_Number.ToString();
                }
                // The first matching entry overrides the fallback: limitSum when kaiping equals
                // TRADE_KAIPING_PINGCANG, openSum for any other value.
                for (int i = 0; i < HeYueDefaultQuantityList.Count; i++)
                {
                    if (HeYueDefaultQuantityList[i].lineType.Equals(heyue))
                    {
                        if (kaiping.Equals(Constants.TRADE_KAIPING_PINGCANG)) 
                        {
                            defaultQuantity = HeYueDefaultQuantityList[i].limitSum;
                        }
                        else 
                        {
                            defaultQuantity = HeYueDefaultQuantityList[i].openSum;
                        }
                        break;
                    }
                }
                return defaultQuantity;
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, (err.TargetSite + err.Message + err.StackTrace + err.ToString()), "getheyuedefaultquantity");
                // An exception yields "0" rather than the fallback.
                return "0";
            }
        }
        /// <summary>
        /// 获取默认策略单数量
        /// </summary>
        /// <param name="heyue"></param>
        /// <param name="quickFlag"></param>
        /// <param name="kaiping"></param>
        /// <returns></returns>
        private string getHeYueDefaultQuantity(string heyue, bool quickFlag, string kaiping,XiaDanInfo xiadanInfo)
        {
            try
            {
                //若是急速下单，获取急速单数量
                string defaultQuantity = nomal_Default_Number.ToString();
                if (quickFlag)
                {
                    defaultQuantity = quick_Default_Number.ToString();
                }
                // This overload takes openSum only when kaiping equals TRADE_KAIPING_KAICANG and
                // limitSum otherwise, so for a kaiping that is neither constant it returns
                // limitSum where the three-argument overload returns openSum.
                for (int i = 0; i < HeYueDefaultQuantityList.Count; i++)
                {
                    if (HeYueDefaultQuantityList[i].lineType.Equals(heyue))
                    {
                        if (kaiping.Equals(Constants.TRADE_KAIPING_KAICANG))
                        {
                            defaultQuantity = HeYueDefaultQuantityList[i].openSum;
                        }
                        else
                        {
                            defaultQuantity = HeYueDefaultQuantityList[i].limitSum;
                        }
                        break;
                    }
                }

                // The parameter xiadanInfo, not the field of the same name, supplies
                // quick_RateQuantity; when that parses to more than 0 the quantity is multiplied
                // by it, whatever quickFlag is.
                if (xiadanInfo != null && !Utils.isNull(xiadanInfo.quick_RateQuantity) && Utils.PaseDecimal(xiadanInfo.quick_RateQuantity) > 0)
                {
                    // The product is formatted with "#", which writes no decimals: 4 × 1.5 gives
                    // "6". A product of 0 comes out as an empty string under this format.
                    defaultQuantity = (Utils.PaseInt(defaultQuantity) * Utils.PaseDecimal(xiadanInfo.quick_RateQuantity)).ToString("#");
                }

                return defaultQuantity;
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, (err.TargetSite + err.Message + err.StackTrace + err.ToString()), "getheyuedefaultquantity");
                return "0";
            }
        }

        /// <summary>
        /// 自动调整列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGridHangQing_AutoFitColumn_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 委托单-右键-提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_SubmitMaidan_Selected_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // CurrentItem is the row holding the grid's current cell; only an order still in
                // TRADE_STATUS_MAIDAN is submitted, others are ignored.
                WeiTuoInfo weituo = dataGrid_WeiTuo.CurrentItem as WeiTuoInfo;
                if (weituo == null) return;
                if (weituo.status.Equals(Constants.TRADE_STATUS_MAIDAN))
                {
                    StockInfo stockInfo = getStockInfoByCode(weituo.code);
                    update_Xiadan(weituo, stockInfo);
                }
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, (err.TargetSite + err.Message + err.StackTrace + err.ToString()));
            }
        }

        /// <summary>
        /// 提交下单
        /// </summary>
        /// <param name="weituo"></param>
        /// <param name="stockInfo"></param>
        private void update_Xiadan(WeiTuoInfo weituo, StockInfo stockInfo)
        {
            try
            {
                // Status, colour, market trade type and a system number built from the account,
                // today's date as yyMMdd and currentNumber are all set before do_XiaDan is called,
                // so they are in place when it runs.
                weituo.status = Constants.TRADE_STATUS_YIQINGQIU;
                weituo.cellFontColor = Utils.getStatusColor(weituo.status);
                weituo.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                weituo.systemNo = Utils.getSystemNo(weituo.accountNo, Utils.getCurrentDate("yyMMdd"), currentNumber);
                do_XiaDan(weituo, stockInfo, false,false,0);
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, (err.TargetSite + err.Message + err.StackTrace + err.ToString()), "update_xiadan");
            }
        }

        /// <summary>
        /// 委托单-右键-提交所有埋单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_SubmitMaidan_All_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The count is read once, so orders added to WeiTuoDataList during the loop are
                // not visited.
                int len = WeiTuoDataList.Count;
                for (int i = 0; i < len; i++)
                {
                    // Held orders are submitted one by one in list order; an exception from
                    // getStockInfoByCode ends the loop, while failures inside update_Xiadan are
                    // logged there and the loop goes on.
                    if (WeiTuoDataList[i].status.Equals(Constants.TRADE_STATUS_MAIDAN))
                    {
                        StockInfo stockInfo = getStockInfoByCode(WeiTuoDataList[i].code);
                        update_Xiadan(WeiTuoDataList[i], stockInfo);
                    }
                }
            }
            catch (Exception err)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, (err.TargetSite + err.Message + err.StackTrace + err.ToString()));
            }
        }

        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="weituoInfo"></param>
        /// <param name="isQuick">当 isQuick 为 True的时候才批量保存撤销单保存成Log日志</param>
        public void cancelSelectedWeiTuoData(WeiTuoInfo weituoInfo,bool isQuick)
        {
            try
            {
                // A null order is ignored, and nothing is cancelled when isCanMakeOrder refuses
                // the order's exchange code.
                if (weituoInfo == null) return;
                if (!isCanMakeOrder(weituoInfo.jiaoyisuo_code, true))
                {
                    return;
                }

                // A localNo beginning with STRATEGY_ORDER_LOCALNO_START marks a strategy order,
                // whose child orders sit in its WeiTuoDataList; any other order is cancelled
                // directly.
                if (weituoInfo.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                {
                    //策略单
                    if (weituoInfo.status == Constants.TRADE_STATUS_WEICHUFA
                        || weituoInfo.status == Constants.TRADE_STATUS_YICHUFA
                        || weituoInfo.status == Constants.TRADE_STATUS_YIPAIDUI
                        || weituoInfo.status == Constants.TRADE_STATUS_BUFEN
                        || weituoInfo.status == Constants.TRADE_STATUS_ZHUDONGWANQUAN)
                    {
                        //手动撤单
                        weituoInfo.manualCancelFlag = true;
                        // A strategy order in TRADE_STATUS_WEICHUFA is only marked
                        // TRADE_STATUS_YIZHONGZHI and recoloured; the method returns before
                        // stamping time and user, removing it from strategyOrderList or touching
                        // its child orders.
                        if (weituoInfo.status == Constants.TRADE_STATUS_WEICHUFA)
                        {
                            weituoInfo.status = Constants.TRADE_STATUS_YIZHONGZHI;
                            weituoInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);
                            return;
                        }
                        // Cancel time and user are recorded before any child order is cancelled.
                        weituoInfo.chedanTime = Utils.getCurrentTime();
                        weituoInfo.chedanUser = currentUser;
                        //从缓存中剔除
                        StockInfo stockInfo = getStockInfoByCode(weituoInfo.code);
                        // Removal from the stock's strategyOrderList is done under a lock on that
                        // list; a code with no StockInfo skips the removal.
                        if (stockInfo != null)
                        {
                            lock (stockInfo.strategyOrderList)
                            {
                                stockInfo.strategyOrderList.Remove(weituoInfo);
                            }
                        }
                        // cancelFlag records whether any child was sent a cancel; if none was,
                        // updateStrategyOrderStatus is called to set the strategy order's status
                        // instead.
                        bool cancelFlag = false;
                        //判断是否发出撤单通知
                        for (int i = 0; i < weituoInfo.WeiTuoDataList.Count; i++)
                        {
                            WeiTuoInfo weituo = weituoInfo.WeiTuoDataList[i];
                            // Only children in TRADE_STATUS_YIPAIDUI or TRADE_STATUS_BUFEN get a
                            // cancel request.
                            if (weituo.status == Constants.TRADE_STATUS_YIPAIDUI || weituo.status == Constants.TRADE_STATUS_BUFEN)
                            {
                                if (isQuick)
                                {
                                    // For a quick cancel, the order added to an empty
                                    // cancelAllDataList sets lastCancelAllTime to now and raises
                                    // waitEndCancelAllFlag; later orders join the same batch.
                                    if (cancelAllDataList.Count == 0)
                                    {
                                        lastCancelAllTime = new TimeSpan(DateTime.Now.Ticks);
                                        waitEndCancelAllFlag = true;
                                    }
                                    lock (cancelAllDataList)
                                    {
                                        cancelAllDataList.Add(weituo);
                                    }
                                }

                                // cancel_order is called for each such child, quick or not, with
                                // isQuick passed through.
                                cancel_order(weituo, isQuick);
                                cancelFlag = true;
                            }
                            else if (weituo.status == Constants.TRADE_STATUS_ZHILING_FAIL || weituo.status == Constants.TRADE_STATUS_ZIJIN_LESS)
                            {
                                // Children in TRADE_STATUS_ZHILING_FAIL or TRADE_STATUS_ZIJIN_LESS
                                // are not cancelled; their open msgWin is closed unless
                                // BeiDongDealedFlag is set.
                                if (weituo.msgWin != null && !weituo.BeiDongDealedFlag)
                                {
                                    weituo.msgWin.Close();
                                }
                            }
                        }
                        if (!cancelFlag)
                        {
                            updateStrategyOrderStatus(weituoInfo);
                        }
                        // The colour is refreshed from whatever status the strategy order holds
                        // after the cancels or updateStrategyOrderStatus.
                        weituoInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);
                    }
                }
                else
                {
                    //委托单
                    if (weituoInfo.status == Constants.TRADE_STATUS_YIPAIDUI || weituoInfo.status == Constants.TRADE_STATUS_BUFEN)
                    {
                        //手动撤单
                        if (!Utils.isNull(weituoInfo.strategyId))
                        {
                            // For a plain order in TRADE_STATUS_YIPAIDUI or TRADE_STATUS_BUFEN,
                            // manualCancelFlag is set only when it carries a strategyId and is
                            // neither isZhuiDan nor isPingZhuDong; orders in other statuses are
                            // left untouched.
                            if (!weituoInfo.isZhuiDan && !weituoInfo.isPingZhuDong)
                            {
                                weituoInfo.manualCancelFlag = true;
                            }
                        }
                        // The cancel request goes out whether or not manualCancelFlag was set.
                        cancel_order(weituoInfo, isQuick);
                    }
                }
            }
            catch (Exception err)
            {
                // Errors here go to logException rather than exceptionMsgLog.
                logException(err);
            }
        }
    }
}
