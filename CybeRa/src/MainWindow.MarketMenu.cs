/*
 * Builds and drives a two-level market menu in MainWindow. generateMainMarketMenu lays out one
 * DockPanel per plateDataDic key in a grid and names each panel "row{r}col{c}". Hovering a panel
 * that carries a marker label makes showSubMarketMenu fill subMarketMenu with that key's inner
 * entries, placed beside the hovered cell. A short WinForms timer then runs adjustSubMenuSize,
 * which sizes the submenu, clamps it to the window and clears onShowingSubMenuFlag; hovers that
 * arrive while the flag is set are queued in needShowSubMenuFlag and panelUpper and replayed by
 * the tick. Label clicks end in MarketMenuItemDockPanel_Click, whose string overload binds a
 * DataGridInfo collection to dataGrid_HangQing and brings the MarketType tab forward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Forms.Integration;

using ActivityLibraryComFunction;
using ClassLibrarySocket;
using System.Threading;
using CybeRa.common;
using CybeRa.bean;
using CTPInvoke;
using AuthCommon;
using System.Management;
using System.Windows.Threading;
using CommonClassLib;
using CommonFunction;
using System.Windows.Controls.Primitives;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, IComponentConnector, IStyleConnector
    {
        #region 行情右键菜单
        /// <summary>
        /// Adds one DockPanel per plateDataDic key to mainMarketMenu, in key order, and stores the
        /// chosen grid shape in rowNumMain and colNumMain. It only adds children and never clears
        /// mainMarketMenu, so a second call appends a second set of panels.
        /// </summary>
        public void generateMainMarketMenu()
        {
            try
            {
                List<string> names = plateDataDic.Keys.ToList();
                int count = names.Count;
                double height = menuHeight;
                double fontSzie = 12;
                double width = 150;
                // Twenty is only the starting number of rows per column; the loop below may lower
                // it.
                int rowCount = 20;
                int colCount = 10;
                //每一列个数

                int tmpRow = rowCount;
                // Integer division, so this counts only the full columns; the remainder is handled
                // after the loop.
                int tmpCol = count / tmpRow;

                //计算列数
                while (true)
                {
                    // Lowers the row count while the last column would have more empty slots than
                    // there are full columns. With 45 keys, 20 rows leave remainder 5 and 15 empty
                    // slots against 2 columns, so rows step down through 19, 18, 17 and 16 to 15,
                    // where 45 divides evenly into 3 columns. At one row the remainder is zero, so
                    // the loop never reaches zero rows.
                    if (count % tmpRow > 0 && (tmpRow - count % tmpRow) > tmpCol)
                    {
                        tmpRow--;
                        tmpCol = count / tmpRow;
                    }
                    else
                    {
                        break;
                    }
                }

                // A remainder needs one more, partly filled column. For example, 25 keys settle at
                // 13 rows with 25 / 13 = 1, so this raises the count to 2 columns.
                if (count % tmpRow > 0)
                {
                    tmpCol++;
                }

                // Up to 30 keys skip the grid and go into a single column with one row per key.
                // This also covers zero keys, which gives 0 rows and 1 column.
                if (count <= 30)//小于30个菜单项
                {
                    tmpRow = count;
                    tmpCol = 1;
                }

                // Kept in fields so other MainWindow code can read the main grid's shape.
                rowNumMain = tmpRow;
                colNumMain = tmpCol;

                for (int i = 0; i < count; i++)
                {
                    int tmp_row = 1;
                    int tmp_col = 1;

                    // Turns the zero-based index into a 1-based row-major cell. With 3 columns, i
                    // = 4 gives 5 / 3 = 1, plus one for the remainder, so row 2 and column 5 % 3 =
                    // 2. i = 5 divides evenly, giving row 2 and column 3.
                    tmp_row = (i + 1) / tmpCol;
                    if ((i + 1) % tmpCol > 0)
                    {
                        tmp_row++;
                        tmp_col = (i + 1) % tmpCol;
                    }
                    else
                    {
                        tmp_col = tmpCol;
                    }

                    DockPanel panel = new DockPanel();
                    panel.Margin = new Thickness(0, 0, 0, 0);
                    panel.Height = height;
                    // isOnMainMarketSelectedPanel multiplies by this Width to find a cell, while
                    // showSubMarketMenu uses ActualWidth.
                    panel.Width = width;
                    // The Tag holds the plateDataDic key; showSubMarketMenu and the hover logging
                    // read it back.
                    panel.Tag = names[i];
                    // showSubMarketMenu and isOnMainMarketSelectedPanel parse this name, taking
                    // the text after the three-character "row" up to "col", and then the text
                    // after "col". The name must keep exactly this format.
                    panel.Name = "row" + tmp_row + "col" + tmp_col;
                    panel.Background = this.Resources["pageBackGround"] as ImageBrush;

                    Label label = new Label();
                    label.Content = names[i];
                    label.BorderBrush = Brushes.Red;
                    label.BorderThickness = new Thickness(0);
                    // Hover goes through the mainPanel_ handlers. The panel's own click handler is
                    // empty, so clicks take effect through the label handlers.
                    panel.MouseEnter += new System.Windows.Input.MouseEventHandler(mainPanel_MouseEnter);
                    panel.MouseLeave += new System.Windows.Input.MouseEventHandler(mainPanel_MouseLeave);
                    panel.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(panel_Click);
                    label.MouseEnter += new System.Windows.Input.MouseEventHandler(mainLabel_MouseEnter);
                    label.MouseLeave += new System.Windows.Input.MouseEventHandler(mainLabel_MouseLeave);
                    label.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(mainLabel_Click);
                    label.Background = this.Resources["pageBackGround"] as ImageBrush;
                    label.Foreground = Brushes.White;
                    label.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    label.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                    label.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                    label.VerticalAlignment = VerticalAlignment.Center;
                    label.Height = height;
                    label.FontSize = fontSzie;
                    label.FontWeight = FontWeights.Regular;
                    label.FontFamily = new System.Windows.Media.FontFamily("Microsoft YaHei");
                    label.Margin = new Thickness(0);
                    label.Padding = new System.Windows.Thickness(15, 0, 15, 0);
                    panel.Children.Add(label);

                    // A key whose inner dictionary holds a "NOSUB" entry gets no marker label, so
                    // its panel has one child. mainPanel_MouseEnter opens a submenu only for
                    // panels with exactly two children.
                    if (plateDataDic[names[i]].ContainsKey("NOSUB") == false)
                    {
                        Label labelSub = new Label();
                        labelSub.FontFamily = new System.Windows.Media.FontFamily("Webdings");
                        labelSub.FontSize = fontSzie;
                        labelSub.FontStretch = FontStretches.Normal;
                        labelSub.FontWeight = FontWeights.Regular;
                        labelSub.FontStyle = FontStyles.Normal;
                        labelSub.BorderBrush = Brushes.Red;
                        labelSub.BorderThickness = new Thickness(0);
                        // The marker's content and tag are both the string "4". The hover handlers
                        // check the tag to leave its foreground alone, and adjustSubMenuSize
                        // checks the content to skip it when measuring.
                        labelSub.Content = "4";
                        labelSub.Tag = "4";
                        labelSub.Background = this.Resources["pageBackGround"] as ImageBrush;
                        labelSub.Foreground = Brushes.Black;
                        labelSub.MouseEnter += new System.Windows.Input.MouseEventHandler(mainLabel_MouseEnter);
                        labelSub.MouseLeave += new System.Windows.Input.MouseEventHandler(mainLabel_MouseLeave);
                        labelSub.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(mainLabel_Click);
                        labelSub.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        labelSub.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                        labelSub.VerticalAlignment = VerticalAlignment.Center;
                        labelSub.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                        // The width equals the row height, so the marker takes a square slot at
                        // the right of the panel.
                        labelSub.Width = height;
                        labelSub.Height = height;
                        labelSub.Margin = new Thickness(0);
                        labelSub.Padding = new System.Windows.Thickness(0);
                        panel.Children.Add(labelSub);
                    }
                    mainMarketMenu.Children.Add(panel);
                }
            }
            catch (Exception exp)
            {
                // An exception stops the build partway through; panels already added stay in
                // mainMarketMenu.
                logException(exp);
            }
        }

        /// <summary>
        /// Rebuilds subMarketMenu from the inner keys of the hovered panel's plateDataDic entry and
        /// places the host beside that panel. onShowingSubMenuFlag stays set from here until
        /// adjustSubMenuSize finishes on the timer tick, or until this method's catch clears it.
        /// </summary>
        public void showSubMarketMenu(DockPanel panelUpper)
        {
            try
            {
                // A null panel, a missing tag, or a tag that is not a plateDataDic key returns
                // without touching either flag.
                if (panelUpper == null || panelUpper.Tag == null) return;
                if (plateDataDic.ContainsKey(panelUpper.Tag.ToString()) == false) return;
                // A request that arrives during a build is queued rather than dropped. Only the
                // latest panel is kept in panelUpper, so earlier pending requests are overwritten,
                // and timer_Tick_subTimer replays the stored one once the current build finishes.
                if (this.onShowingSubMenuFlag == true)
                {
                    needShowSubMenuFlag = true;
                    this.panelUpper = panelUpper;
                    return;
                }
                this.onShowingSubMenuFlag = true;

                // The host is hidden before its children are cleared. The 50 ms Sleep runs on the
                // thread raising the mouse events, which is the UI thread, so the window does not
                // respond during that time.
                subMarketMenuHost.Visibility = Visibility.Hidden;
                Thread.Sleep(50);
                subMarketMenu.Children.Clear();
                string mainDockPanelName = panelUpper.Tag.ToString();
                List<string> dic = plateDataDic[mainDockPanelName].Keys.ToList();
                int count = dic.Count;
                double height = menuHeight;
                double fontSzie = 12;
                double width = 150;
                int tmpRow = 20;
                int tmpCol = 10;
                //每一列个数

                if (count > 100)
                {
                    tmpRow = 20;
                }
                // Rows always start at 20 here, whatever the count. Unlike the main menu, small
                // counts get no single-column layout.
                tmpRow = 20;

                tmpCol = count / tmpRow;
                //计算列数
                while (true)
                {
                    // Same row-shrinking rule as generateMainMarketMenu; 45 entries end at 15 rows
                    // by 3 columns.
                    if (count % tmpRow > 0 && (tmpRow - count % tmpRow) > tmpCol)
                    {
                        tmpRow--;
                        tmpCol = count / tmpRow;
                    }
                    else
                    {
                        break;
                    }
                }

                if (count % tmpRow > 0)
                {
                    tmpCol++;
                }
                rowNumSub = tmpRow;
                colNumSub = tmpCol;

                int addEmptyPlateNum = 0;
                // Pads the slot count up to a multiple of the column count so every grid row is
                // full. For 25 entries at 13 rows by 2 columns, 25 % 2 = 1, so one empty slot is
                // added for a total of 26.
                int ymod = count % colNumSub;

                if (ymod > 0)
                {
                    addEmptyPlateNum = colNumSub - ymod;
                }

                List<string> plateList_temp = new List<string>();
                string[] plateName = new string[count + addEmptyPlateNum];
                // Fills a row-major array so the entries read down each column. The 1-based item i
                // goes to row (i - 1) % tmpRow and column (i - 1) / tmpRow, at index row * tmpCol
                // + column. With 15 rows and 3 columns, item 16 gets index 0 * 3 + 1 = 1, the top
                // of the second column. Item 15 gets 14 * 3 + 1 - 1 = 42, the bottom of the first
                // column.
                for (int i = 1; i <= plateName.Length; i++)
                {
                    int indexnext = 0;
                    int six = i % tmpRow;
                    if (six > 0)
                    {
                        indexnext = (six - 1) * tmpCol + i / tmpRow;
                    }
                    else if (six == 0)
                    {
                        indexnext = (tmpRow - 1) * tmpCol + i / tmpRow - 1;
                    }

                    if (i > count)
                    {
                        // Slots past the real count hold empty strings, which become blank panels
                        // that still react to hover and click.
                        plateName[indexnext] = "";
                    }
                    else
                    {
                        plateName[indexnext] = dic[i - 1];
                    }
                }
                plateList_temp = plateName.ToList();

                for (int i = 0; i < count + addEmptyPlateNum; i++)
                {
                    // Sub panels get no Name, so no code parses their position. Their Tag and
                    // label text are the inner key, or an empty string for padding.
                    DockPanel panel = new DockPanel();
                    panel.Margin = new Thickness(0, 0, 0, 0);
                    panel.Height = height;
                    panel.Width = width;
                    panel.Tag = plateList_temp[i];
                    panel.Background = this.Resources["pageBackGround"] as ImageBrush;
                    Label label = new Label();
                    label.Content = plateList_temp[i];
                    label.BorderBrush = Brushes.Red;
                    label.BorderThickness = new Thickness(0);
                    label.MouseEnter += new System.Windows.Input.MouseEventHandler(subLabel_MouseEnter);
                    label.MouseLeave += new System.Windows.Input.MouseEventHandler(subLabel_MouseLeave);
                    label.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(subLabel_Click);
                    label.Background = this.Resources["pageBackGround"] as ImageBrush;
                    label.Foreground = Brushes.White;
                    label.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    label.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                    label.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                    label.VerticalAlignment = VerticalAlignment.Center;
                    label.Height = height;
                    label.FontSize = fontSzie;
                    label.FontWeight = FontWeights.Regular;
                    label.FontFamily = new System.Windows.Media.FontFamily("Microsoft YaHei");
                    label.Margin = new Thickness(0);
                    label.Padding = new System.Windows.Thickness(15, 0, 15, 0);
                    panel.Children.Add(label);
                    subMarketMenu.Children.Add(panel);
                }


                int row = 1;
                int col = 1;
                // Recovers the hovered panel's cell from its name. For "row3col2", IndexOf("col")
                // is 4, so Substring(3, 1) gives "3" and Substring(7) gives "2".
                string name = panelUpper.Name;
                int index = name.IndexOf("col");
                row = Utils.PaseInt(name.Substring(3, index-3));
                col = Utils.PaseInt(name.Substring(index+3));

                // Puts the submenu's left edge at the right edge of the hovered column,
                // overlapping it by 5, and its top level with the hovered row. With host left 100,
                // column 2 and width 150, left is 100 + 300 - 5 = 395; row 3 at height 30 puts the
                // top 60 below the host's top.
                double left = mainMarketMenuHost.Margin.Left+ col * panelUpper.ActualWidth - 5;
                double top = mainMarketMenuHost.Margin.Top + (row - 1) * height;

                subMarketMenuHost.Margin = new Thickness(left, top, 0, 0);
                subMarketMenuHost.Visibility = Visibility.Visible;

                // Sizing waits for a WinForms timer tick, which arrives on the UI thread after
                // this handler returns, so the new labels can be measured. Each call creates its
                // own timer, and the tick stops and disposes it.
                System.Windows.Forms.Timer updateTimerSub = new System.Windows.Forms.Timer();
                updateTimerSub.Interval = 5;
                updateTimerSub.Enabled = true;
                updateTimerSub.Tick += new System.EventHandler(this.timer_Tick_subTimer);
                updateTimerSub.Start();

            }
            catch (Exception exp)
            {
                logException(exp);
                // The timer is created only on success, so after a failure adjustSubMenuSize never
                // runs to clear the flag. Clearing it here keeps later hovers from only being
                // queued.
                this.onShowingSubMenuFlag = false;
            }
        }

        /// <summary>
        /// Runs once per submenu build: it sizes the menu, which also clears onShowingSubMenuFlag,
        /// then stops and disposes its timer. The replay must come after the sizing; otherwise
        /// showSubMarketMenu would still see the flag set and only queue the request again.
        /// </summary>
        private void timer_Tick_subTimer(object sender, System.EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    adjustSubMenuSize();
                    (sender as System.Windows.Forms.Timer).Stop();
                    (sender as System.Windows.Forms.Timer).Dispose();

                    if (needShowSubMenuFlag == true)
                    {
                        // The pending flag is reset before the replay so the same request is not
                        // replayed twice. If the replay is queued again, the next build's timer
                        // handles it.
                        needShowSubMenuFlag = false;
                        showSubMarketMenu(panelUpper);
                    }
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        /// <summary>
        /// Calls adjustMainMenuSize only while mainMenuSizeAdjust is false and then sets that flag,
        /// so later ticks skip it. Every tick still stops and disposes its own timer.
        /// </summary>
        private void timer_Tick_mainTimer(object sender, System.EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    if (this.mainMenuSizeAdjust == false)
                    {
                        adjustMainMenuSize();
                        this.mainMenuSizeAdjust = true;
                    }

                    (sender as System.Windows.Forms.Timer).Stop();
                    (sender as System.Windows.Forms.Timer).Dispose();
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        /// <summary>
        /// Measures, sizes and positions the submenu that showSubMarketMenu just built. Its finally
        /// block clears onShowingSubMenuFlag whether or not sizing succeeded.
        /// </summary>
        private void adjustSubMenuSize()
        {
            try
            {
                // 60 is the minimum column width before the 15 of padding is added.
                double maxWidth = 60;
                double height = menuHeight;

                // UpdateLayout forces a measure and arrange pass so ActualWidth reflects the newly
                // added label texts.
                subMarketMenu.UpdateLayout();

                foreach (object obj in subMarketMenu.Children)
                {
                    if (obj is DockPanel)
                    {
                        foreach (var obj2 in (obj as DockPanel).Children)
                        {
                            if (obj2 is Label)
                            {
                                // Labels whose content is the marker "4" are left out, so only
                                // text labels set the column width.
                                if ((obj2 as Label).Content.ToString() != "4")
                                {
                                    if ((obj2 as Label).ActualWidth > maxWidth)
                                    {
                                        maxWidth = (obj2 as Label).ActualWidth;
                                    }
                                }
                            }
                        }
                    }
                }

                // Every column gets the widest label plus 15, and the host spans colNumSub columns
                // by rowNumSub rows. With a widest label of 120, 2 columns and 13 rows of height
                // 30, the host is 270 by 390.
                double width = maxWidth + 15;
                double mainHeight = height + 0;
                subMarketMenuHost.Width = (width + 0) * colNumSub;
                subMarketMenuHost.Height = (mainHeight + 0) * rowNumSub;
                subMarketMenu.Width = (width + 0) * colNumSub;
                subMarketMenu.Height = (mainHeight + 0) * rowNumSub;

                //调整下拉菜单的位置
                if (subMarketMenuHost.Margin.Left + subMarketMenuHost.Width > this.Width)
                {
                    // If the right edge passes the window width, the host moves left so its right
                    // edge meets the window's. With window width 1200, left 1000 and width 270,
                    // the new left is 930.
                    subMarketMenuHost.Margin = new Thickness(this.Width - subMarketMenuHost.Width, subMarketMenuHost.Margin.Top, 0, 0);
                }
                if (subMarketMenuHost.Margin.Top + subMarketMenuHost.Height > this.Height)
                {
                    // Same check for the bottom edge against the window height; after this shift
                    // the top no longer lines up with the hovered row.
                    subMarketMenuHost.Margin = new Thickness(subMarketMenuHost.Margin.Left, this.Height - subMarketMenuHost.Height, 0, 0);
                }

                // Every panel, padding included, gets the common column width. A label is
                // stretched to that width only when it is its panel's sole child.
                foreach (object obj in subMarketMenu.Children)
                {
                    if (obj is DockPanel)
                    {
                        (obj as DockPanel).Width = width + 0;
                        foreach (var obj2 in (obj as DockPanel).Children)
                        {
                            if (obj2 is Label)
                            {
                                if ((obj as DockPanel).Children.Count == 1)
                                {
                                    (obj2 as Label).Width = width;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception exp)
            {
                logException(exp);
            }
            finally
            {
                // Runs on both success and failure so the next hover can start a build.
                this.onShowingSubMenuFlag = false;
            }
        }

        /// <summary>
        /// 一级菜单进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Highlights the panel and its labels in gray with green text, leaving the foreground
            // of the "4"-tagged marker unchanged; panel_MouseLeave reverses this.
            DockPanel panel = sender as DockPanel;
            if (panel != null)
            {
                panel.Background = Brushes.Gray;
                
                foreach (var obj in panel.Children)
                {

                    if (obj is Label)
                    {
                        (obj as Label).Background = Brushes.Gray;
                        if ((obj as Label).Tag != null && (obj as Label).Tag.ToString() == "4")
                        { }
                        else
                        {
                            (obj as Label).Foreground = Brushes.Green;
                        }
                    }
                }
            }

        }

        private void panel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Restores the page background brush and white text, again leaving the marker's
            // foreground unchanged.
            DockPanel panel = sender as DockPanel;
            if (panel != null)
            {
                panel.Background = this.Resources["pageBackGround"] as ImageBrush;
                foreach (var obj in panel.Children)
                {
                    if (obj is Label)
                    {
                        (obj as Label).Background = this.Resources["pageBackGround"] as ImageBrush;
                        if ((obj as Label).Tag != null && (obj as Label).Tag.ToString() == "4")
                        { }
                        else
                        {
                            (obj as Label).Foreground = Brushes.White;
                        }
                    }
                }
            }
        }

        private void panel_Click(object sender, EventArgs e)
        {
        }

        private void mainLabel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {

            try
            {
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        private void mainPanel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                // Entering a main panel selects and highlights it and, when it carries a marker
                // label, opens its submenu.
                DockPanel panel = sender as DockPanel;
                if (panel != null)
                {
                    errorMsgLog.log(LogLevel.IMPORTANT, "进入一级菜单：" + panel.Tag.ToString());
                    // Re-entering the panel that is already selected, for example after coming
                    // back from its submenu, does nothing, so the submenu is not rebuilt. Only
                    // mainPanel_Leave_ChangeColor clears mainSelectedPanel.
                    if (mainSelectedPanel == panel) return;

                    this.mainSelectedPanel = panel;//这里更新当前进入的一级DockPanel
                    panel.Background = Brushes.Gray;

                    foreach (var obj in panel.Children)
                    {
                        if (obj is Label)
                        {
                            (obj as Label).Background = Brushes.Gray;
                            if ((obj as Label).Tag != null && (obj as Label).Tag.ToString() == "4")
                            { }
                            else
                            {
                                (obj as Label).Foreground = Brushes.Green;
                            }
                        }
                    }

                    // The child count is the only test, so a panel built for a "NOSUB" key has one
                    // child and opens nothing.
                    if (panel.Children.Count == 2)
                    {//有二级菜单 先进入一级 弹出二级 将二级绑定的数据加载到菜单中
                        showSubMarketMenu(panel);
                    }
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        /// <summary>
        /// Removes the highlight and clears mainSelectedPanel, so the next entry into any main
        /// panel, this one included, is handled again by mainPanel_MouseEnter.
        /// </summary>
        private void mainPanel_Leave_ChangeColor(DockPanel panel)
        {
            try
            {
                if (panel != null)
                {
                    panel.Background = this.Resources["pageBackGround"] as ImageBrush;
                    foreach (var obj in panel.Children)
                    {
                        if (obj is Label)
                        {
                            (obj as Label).Background = this.Resources["pageBackGround"] as ImageBrush;
                            if ((obj as Label).Tag != null && (obj as Label).Tag.ToString() == "4")
                            { }
                            else
                            {
                                (obj as Label).Foreground = Brushes.White;
                            }
                        }
                    }

                    mainSelectedPanel = null;
                }

            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        private void mainPanel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (sender == null) return;
                DockPanel panel = sender as DockPanel;
                if (panel != null)
                {
                    errorMsgLog.log(LogLevel.IMPORTANT, "离开一级菜单：" + panel.Tag.ToString());
                    bool changeColorFlag = false;
                    // For a panel whose submenu is showing, the pointer position relative to the
                    // window is tested against the submenu host's margin box. If the pointer is
                    // already over the submenu, the highlight and selection stay so the user can
                    // move into it.
                    if (panel.Children.Count == 2&&this.subMarketMenuHost.Visibility==Visibility.Visible)
                    {
                        System.Windows.Point point = System.Windows.Input.Mouse.GetPosition(this);
                        if (isOnSubMarketPanel(point) == false)
                        {
                            changeColorFlag = true;
                        }
                    }
                    else
                    {
                        changeColorFlag = true;

                    }

                    if (changeColorFlag)
                    {
                        // The submenu host is hidden before the colors are restored, even for
                        // panels that never opened a submenu.
                        this.subMarketMenuHost.Visibility = Visibility.Hidden;
                        mainPanel_Leave_ChangeColor(panel);
                    }
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        private void mainLabel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        /// <summary>
        /// Forwards the clicked label's parent DockPanel, covering both the text label and the
        /// marker, to the DockPanel overload of MarketMenuItemDockPanel_Click.
        /// </summary>
        private void mainLabel_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Label label = sender as Label;
                var obj = label.Parent;
                DockPanel panel = obj as DockPanel;
                if (panel != null)
                {
                    MarketMenuItemDockPanel_Click(panel);
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        private void subLabel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                // Highlights the submenu row under the pointer, including blank padding rows.
                Label label = sender as Label;
                DockPanel panel = label.Parent as DockPanel;
                if (panel != null)
                {

                    errorMsgLog.log(LogLevel.IMPORTANT, "进入二级菜单：" + panel.Tag.ToString());

                    panel.Background = Brushes.Gray;

                    foreach (var obj in panel.Children)
                    {
                        if (obj is Label)
                        {
                            (obj as Label).Background = Brushes.Gray;
                            if ((obj as Label).Tag != null && (obj as Label).Tag.ToString() == "4")
                            { }
                            else
                            {
                                (obj as Label).Foreground = Brushes.Green;
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        private bool isOnSubMarketPanel(Point point)
        {
            // Point-in-rectangle test against the submenu host. Its Margin gives the top-left
            // corner and the Width and Height set by adjustSubMenuSize give the size. Points on
            // the edges count as inside, and a Hidden host always returns false.
            bool result = false;
            try
            {
                if (this.subMarketMenuHost.Visibility == Visibility.Hidden) return result;
                double left = this.subMarketMenuHost.Margin.Left;
                double top = this.subMarketMenuHost.Margin.Top;

                if (point.X >= left && point.X <= (left + this.subMarketMenuHost.Width) &&
                    point.Y >= top && point.Y <= (top + this.subMarketMenuHost.Height))
                {
                    result = true;
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
            return result;
        }

        private bool isOnMainMarketPanel(Point point)
        {
            // Same inclusive test against the main menu host's margin box and its Width and
            // Height.
            bool result = false;
            try
            {
                if (this.mainMarketMenuHost.Visibility == Visibility.Hidden) return result;
                double left = this.mainMarketMenuHost.Margin.Left;
                double top = this.mainMarketMenuHost.Margin.Top;

                if (point.X >= left && point.X <= (left + this.mainMarketMenuHost.Width) &&
                    point.Y >= top && point.Y <= (top + this.mainMarketMenuHost.Height))
                {
                    result = true;
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
            return result;
        }

        /// <summary>
        /// This finds the panel's cell by parsing its "row{r}col{c}" name. r is the text between
        /// "row" and "col", and c is the text after "col".
        /// </summary>
        private bool isOnMainMarketSelectedPanel(Point point, DockPanel upPanel)
        {
            bool result = false;
            try
            {
                if (this.mainMarketMenuHost.Visibility == Visibility.Hidden || upPanel == null) return result;
                double left = this.mainMarketMenuHost.Margin.Left;
                double top = this.mainMarketMenuHost.Margin.Top;

                string name = upPanel.Name;
                int index = name.IndexOf("col");
                int row = CybeRa.common.Utils.PaseInt(name.Substring(3, index - 3));
                int col = CybeRa.common.Utils.PaseInt(name.Substring(index + 3));

                // The cell's corner is the host origin plus (col - 1) panel widths and (row - 1)
                // panel heights. For row 3, column 2 with 150 by 30 panels, the cell starts 150 to
                // the right and 60 down.
                left += (col - 1) * upPanel.Width;
                top += (row - 1) * upPanel.Height;

                if (point.X >= left && point.X <= (left + upPanel.Width) &&
                    point.Y >= top && point.Y <= (top + upPanel.Height))
                {
                    result = true;
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
            return result;
        }

        private bool isOnMainMarketSelectedMenu(Point point)
        {
            // The box takes its left from mainMarketMenuHost, its top from menu1's margin, and its
            // size from mainSelectedMenu. A Hidden host or no selected menu returns false.
            bool result = false;
            try
            {
                if (this.mainMarketMenuHost.Visibility == Visibility.Hidden ||
                    this.mainSelectedMenu == null) return result;
                double left = this.mainMarketMenuHost.Margin.Left;
                double top = this.menu1.Margin.Top;

                if (point.X >= left && point.X <= (left + this.mainSelectedMenu.Width) &&
                    point.Y >= top && point.Y <= (top + this.mainSelectedMenu.Height))
                {
                    result = true;
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
            return result;
        }

        private void subLabel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                // Restores the default colors on the submenu row, reversing subLabel_MouseEnter.
                Label label = sender as Label;
                DockPanel panel = label.Parent as DockPanel;
                if (panel != null)
                {
                    panel.Background = this.Resources["pageBackGround"] as ImageBrush;
                    foreach (var obj in panel.Children)
                    {
                        if (obj is Label)
                        {
                            (obj as Label).Background = this.Resources["pageBackGround"] as ImageBrush;
                            if ((obj as Label).Tag != null && (obj as Label).Tag.ToString() == "4")
                            { }
                            else
                            {
                                (obj as Label).Foreground = Brushes.White;
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        private void subLabel_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Forwards the parent panel to MarketMenuItemDockPanel_Click; its Tag is the inner
                // key, or an empty string for a padding slot.
                Label label = sender as Label;
                DockPanel panel = label.Parent as DockPanel;
                if (panel != null)
                {
                    MarketMenuItemDockPanel_Click(panel);
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }
        #endregion

        #region 点击行情菜单，加载行情数据
        /// <summary>
        /// Appends a styled MenuItem titled menuName to menu. Its Tag holds the parent's header
        /// text, so the item carries both names, and items marked hasSub are not checkable.
        /// </summary>
        public void addHangQingMenu(MenuItem menu, string menuName, bool hasSub = false)
        {
            try
            {
                MenuItem mi = new MenuItem();
                mi.Background = this.Resources["pageBackGround"] as ImageBrush;
                mi.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                mi.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                mi.VerticalAlignment = VerticalAlignment.Center;
                mi.VerticalContentAlignment = VerticalAlignment.Center;
                mi.Padding = new Thickness(6, 6, 0, 6);
                mi.Margin = new Thickness(0, 0, 0, 0);
                mi.Header = menuName;
     
                mi.MouseEnter += new System.Windows.Input.MouseEventHandler(MenuItem_MouseEnter);
                mi.MouseLeave += new System.Windows.Input.MouseEventHandler(MenuItem_MouseLeave);
                mi.Click += new System.Windows.RoutedEventHandler(MarketMenuItem_Click);
                // A null menu.Header throws here, and the catch logs it without adding the item.
                mi.Tag = menu.Header.ToString();
                mi.Focusable = true;
                if (hasSub==false)
                {
                    mi.IsCheckable = true;
                }
                menu.Items.Add(mi);
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        /// <summary>
        /// Switches the quote grid to the data for a key. The key is either a plain exchange key or
        /// an exchange and a plate joined by DataGridInfo.secondDeli. In both cases
        /// hangqingInfoList needs a DataGridInfo whose exchangeNo equals the whole key; if none
        /// matches, nothing changes.
        /// </summary>
        public void MarketMenuItemDockPanel_Click(string marketTypeExchange)
        {
            try
            {
                if (string.IsNullOrEmpty(marketTypeExchange)) return;
                string key;
                key = marketTypeExchange;
                
                // No delimiter means a top-level key, and that key is also read from plateDataDic
                // before the lookup.
                if (marketTypeExchange.IndexOf(CybeRa.bean.DataGridInfo.secondDeli) < 0)
                {
                    if (plateDataDic[key]!=null)
                    {
                        // The first match supplies the rows, and the grid,
                        // currentSelectedExchangeNo and the MarketType tab's header text and tag
                        // all take the key.
                        CybeRa.bean.DataGridInfo info = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == key);
                        if (info != null)
                        {
                            dataGrid_HangQing.DataSource = info.StockDataCollection;
                            this.currentSelectedExchangeNo = key;
                            (this.MarketType.Header as TextBlock).Text = key;
                            (this.MarketType.Header as TextBlock).Tag = key;
                            if (this.MarketType.Visibility == Visibility.Collapsed)
                            {
                                this.MarketType.Visibility = Visibility.Visible;
                            }
                            //数据的绑定和改变 显示刷新等
                            bindDataGridViewData(key);
                            // Only when MarketType is not already the selected tab does this
                            // select it and sync the dropdown. DropdownButton_Checked is called
                            // with null arguments, then the first context menu item whose header
                            // text equals the tab header is passed to ContextMenuItem_Click.
                            if (tabControl_HangQing.SelectedItem != this.MarketType)
                            {
                                tabControl_HangQing.SelectedItem = this.MarketType;//选中点击项

                                //为了不触发tab切换事件
                                tabControl_HangQing.DropdownButton_Checked(null, null); //下拉菜单显示和隐藏
                                for (int i = 0; i < tabControl_HangQing._toggleButton.ContextMenu.Items.Count; i++)
                                {
                                    object obj = tabControl_HangQing._toggleButton.ContextMenu.Items[i];
                                    // Each context menu item is cast to a MenuItem with a
                                    // TextBlock header; any other kind of item makes this line
                                    // throw, and the method ends in the catch.
                                    string header = ((obj as MenuItem).Header as TextBlock).Text;
                                    if (header == (this.MarketType.Header as TextBlock).Text)
                                    {
                                        tabControl_HangQing.ContextMenuItem_Click(obj, null);//相当于设置选中项
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Splits at the first delimiter: the text before it is exchangeNo and
                    // everything after it is plate, so joining them again gives back the original
                    // key.
                    string plate = key.Substring(marketTypeExchange.IndexOf(CybeRa.bean.DataGridInfo.secondDeli) + 1);
                    string exchangeNo = key.Substring(0, marketTypeExchange.IndexOf(CybeRa.bean.DataGridInfo.secondDeli));
                    // The lookup uses the whole combined key, so plate entries in hangqingInfoList
                    // hold exchangeNo values that include the delimiter.
                    CybeRa.bean.DataGridInfo info = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == marketTypeExchange);
                    if (info != null)
                    {
                        dataGrid_HangQing.DataSource = info.StockDataCollection;
                        // The tab shows only the plate name, while its Tag and
                        // bindDataGridViewData receive the full combined key.
                        this.currentSelectedExchangeNo = exchangeNo+ CybeRa.bean.DataGridInfo.secondDeli + plate;
                        (this.MarketType.Header as TextBlock).Text = plate;
                        (this.MarketType.Header as TextBlock).Tag = this.currentSelectedExchangeNo;
                        if (this.MarketType.Visibility == Visibility.Collapsed)
                        {
                            this.MarketType.Visibility = Visibility.Visible;
                        }
                        //数据的绑定和改变 显示刷新等
                        bindDataGridViewData(exchangeNo + CybeRa.bean.DataGridInfo.secondDeli + plate);
                        if (tabControl_HangQing.SelectedItem != this.MarketType)
                        {

                            tabControl_HangQing.SelectedItem = this.MarketType;//选中点击项

                            //为了不触发tab切换事件
                            tabControl_HangQing.DropdownButton_Checked(null, null); //下拉菜单显示和隐藏
                            for (int i = 0; i < tabControl_HangQing._toggleButton.ContextMenu.Items.Count; i++)
                            {
                                object obj = tabControl_HangQing._toggleButton.ContextMenu.Items[i];
                                string header = ((obj as MenuItem).Header as TextBlock).Text;
                                if (header == (this.MarketType.Header as TextBlock).Text)
                                {
                                    tabControl_HangQing.ContextMenuItem_Click(obj, null);//相当于设置选中项
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }
        #endregion
    }
}
