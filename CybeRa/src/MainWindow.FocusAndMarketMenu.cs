/*
 * Backs part of the main trading window with event handlers and helpers for several features. It
 * exports and imports personal settings as a zip archive of a config folder; importing closes the
 * window and starts an updater executable. It restyles order buttons, group boxes and images on
 * focus, and can swallow arrow keys in the order combo boxes. It shows and hides a two-level
 * market menu from mouse enter and leave events, which share onMainMarketMenuFlag,
 * onSubMarketMenuFlag and mainSelectedPanel. It also reformats prices, estimates the server trade
 * time, asks for confirmation before certain bitcoin futures orders, and runs the first-login
 * security dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using CommonClassLib;
using CybeRa.common;
using MessageBox = System.Windows.Forms.MessageBox;
using TextBox = System.Windows.Controls.TextBox;
using Button = System.Windows.Controls.Button;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Exports the personal settings by zipping the config folder under selfSetting into a zip
        /// file the user picks in a save dialog.
        /// </summary>
        private void MenuItem_OutportSelfSet(object sender, RoutedEventArgs e)
        {
            try
            {
                string resultFile = "";
                System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
                dialog.InitialDirectory = @"C://";
                dialog.Filter = "zip files (*.zip)|*.zip";
                dialog.FilterIndex = 1;
                dialog.RestoreDirectory = true;
                dialog.FileName = "我的个性化设置.zip";
                // Cancelling the dialog ends the export quietly, with no message.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    resultFile = dialog.FileName;
                }
                else
                {
                    return;
                }

                // The folder is checked only after the user has chosen a target file, so a user
                // with no settings still sees the save dialog before the "no settings" notice.
                string configSourceFolder = selfSetting + "\\config\\";
                if (!Directory.Exists(configSourceFolder))
                {
                    MessageBox.Show("您没有个性化设置！");
                    return;
                }
                // ZipFile takes the source folder first and the target archive second; the success
                // message is shown only if this call does not throw.
                ZipFloClass zipFloClass = new ZipFloClass();
                zipFloClass.ZipFile(configSourceFolder, resultFile);
                System.Windows.Forms.MessageBox.Show("导出个性化设置成功！");
            }
            catch (Exception ex)
            {
                // Any exception from the dialog, the folder check or zipping is logged, and the
                // user sees a generic export-failed message.
                logException(ex);
                MessageBox.Show("导出个性化设置失败！");
            }
        }
        /// <summary>
        /// Imports personal settings by unzipping a user-chosen archive into the config folder
        /// under selfSetting, then closes the window and starts the updater executable.
        /// </summary>
        private void MenuItem_ImportSelfSet(object sender, RoutedEventArgs e)
        {
            try
            {
                string resultFile = "";
                System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                dialog.InitialDirectory = @"c://";
                dialog.Filter = "zip files (*.zip)|*.zip";
                dialog.FilterIndex = 1;
                dialog.RestoreDirectory = true;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    resultFile = dialog.FileName;
                }
                else
                {
                    return;
                }

                // If the chosen path does not exist, nothing happens and no message is shown.
                if (File.Exists(resultFile))
                {
                    string configSourceFolder = selfSetting + "\\config\\";
                    // The config folder is created first so the unzip call always has an existing
                    // target directory.
                    if (!Directory.Exists(configSourceFolder))
                    {
                        Directory.CreateDirectory(configSourceFolder);
                    }
                    // Unlike ZipFile, unZipFile takes the archive first and the destination folder
                    // second.
                    UnZipFloClass zipFloClass = new UnZipFloClass();
                    zipFloClass.unZipFile(resultFile, configSourceFolder);
                    System.Windows.Forms.MessageBox.Show("导入个性化设置成功，系统将自动退出，请重新登录以加载导入的个性化设置内容！");
                    // Both exit flags are set before Close is called, so they already hold these
                    // values while the window runs its closing logic.
                    exitNoNoticeFlag = true;
                    exitSaveDataFlag = false;
                    //退出禁用notify后，重新运行客户端
                    Close();
                    //后台重新运行客户端
                    string path = Directory.GetCurrentDirectory();
                    // The updater path is built from the process's current working directory, not
                    // from the executable's folder, so it depends on what that directory is at
                    // this point.
                    string filePath = @"\ClientAutoUpdate.exe";
                    System.Diagnostics.Process.Start(path + filePath);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
                MessageBox.Show("导入个性化设置失败！");
            }
        }
        //买卖按钮急速成交
        #region 买卖按钮急速成交
        private void button_JiaoYi_Confirm_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // A non-Button sender is ignored; a button is highlighted with a dark orange
                // background and a 3-pixel dark green border while it has focus.
                Button btn = sender as System.Windows.Controls.Button;
                if (btn != null)
                {
                    btn.Background = System.Windows.Media.Brushes.DarkOrange;
                    btn.BorderBrush = System.Windows.Media.Brushes.DarkGreen;
                    btn.BorderThickness = new Thickness(3);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void button_JiaoYi_Confirm_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Undoes the focus highlight: the background comes from
                // Constants.button_Background and the border thickness goes back to 0, so the
                // border colour is not visible.
                Button btn = sender as System.Windows.Controls.Button;
                if (btn != null)
                {
                    btn.Background = Constants.button_Background;
                    btn.BorderBrush = System.Windows.Media.Brushes.DarkSlateGray;
                    btn.BorderThickness = new Thickness(0);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void button_JiaoYi_Confirm2_LostFocus(object sender, RoutedEventArgs e)
        {
            // The second confirm button shares the same focus styling by forwarding to the first
            // button's handlers.
            button_JiaoYi_Confirm_LostFocus(sender, e);
        }
        private void button_JiaoYi_Confirm2_GotFocus(object sender, RoutedEventArgs e)
        {
            button_JiaoYi_Confirm_GotFocus(sender, e);
        }
        #endregion
        
        //买卖界面背景
        #region 买卖界面背景
        private void GroupBox_Order_Sale_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // A focused group box is drawn fully opaque, and it falls back to 0.9 when it
                // loses focus; the buy group box reuses these handlers.
                System.Windows.Controls.GroupBox groupbox = sender as System.Windows.Controls.GroupBox;
                if (groupbox != null)
                {
                    groupbox.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void GroupBox_Order_Sale_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.GroupBox groupbox = sender as System.Windows.Controls.GroupBox;
                if (groupbox != null)
                {
                    groupbox.Opacity = 0.9;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void GroupBox_Order_Buy_GotFocus(object sender, RoutedEventArgs e)
        {
            // Forwards to the sell handlers, so both order panels use the same 1 / 0.9 opacity
            // rule.
            GroupBox_Order_Sale_GotFocus(sender, e);
        }

        private void GroupBox_Order_Buy_LostFocus(object sender, RoutedEventArgs e)
        {
            GroupBox_Order_Sale_LostFocus(sender, e);
        }

        private void image_Buy2_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Images use the same opacity pair as the group boxes (1 on focus, 0.9 after), and
                // the sell image forwards here.
                System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
                if (img != null)
                {
                    img.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void image_Buy2_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
                if (img != null)
                {
                    img.Opacity = 0.9;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void image_Sale2_GotFocus(object sender, RoutedEventArgs e)
        {
            image_Buy2_GotFocus(sender, e);
        }

        private void image_Sale2_LostFocus(object sender, RoutedEventArgs e)
        {
            image_Buy2_LostFocus(sender, e);
        }
        #endregion

        //内盘交易时间PDF
        private void MenuItem_InnerTradeTime_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The PDF is looked up by a fixed name in the data folder under the directory
                // returned by getCurrentDir.
                string file = CommonClassLib.CommonFunction.getCurrentDir() + "\\data\\内盘交易时间.PDF";
                if (File.Exists(file))
                {
                    try
                    {
                        WPDFRead optionWinHelp = new WPDFRead(file, false, "内盘交易时间");
                        optionWinHelp.Owner = this;
                        // A false dialog result is treated as the reader being unavailable, and
                        // the Adobe install prompt is shown.
                        bool hasAdobePDF = optionWinHelp.ShowDialog().Value;
                        if (!hasAdobePDF)
                        {
                            System.Windows.Forms.MessageBox.Show("您没有安装Adobe PDF阅读软件，请先安装此软件！");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception while building or showing the viewer is logged at
                        // SYSTEMERROR and gives the same install prompt, so a missing reader and a
                        // viewer error look the same to the user.
                        exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                        System.Windows.Forms.MessageBox.Show("您没有安装Adobe PDF阅读软件，请先安装此软件！");
                    }
                }
                else
                {
                    // A missing file gets its own message and never opens the viewer.
                    System.Windows.Forms.MessageBox.Show("内盘交易时间定义文件不存在！");
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }



        #region 自动检查验证
        private void comboBox_Validate_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Shared PreviewKeyDown logic for the order combo boxes: each arrow pair can be swallowed
        /// separately, depending on a flag in xiadanInfo.
        /// </summary>
        private void comboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Left || e.Key == Key.Right)
                {
                    if (xiadanInfo != null && xiadanInfo.Normal_LeftRight_Equal_Tab_Flag == "1")
                    {
                        // Marking the preview event handled stops the ComboBox from acting on
                        // Left/Right; this happens only when xiadanInfo exists and its flag is
                        // exactly "1", and any other value lets the key through.
                        e.Handled = true;
                    }
                }
                else if (e.Key == Key.Up || e.Key == Key.Down)
                {
                    // Up/Down follow the same rule with their own flag, so with it set to "1" the
                    // arrows no longer change the combo box selection.
                    if (xiadanInfo != null && xiadanInfo.Normal_UpDown_Equal_Tab_Flag == "1")
                    {
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void comboBox_Validate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Each per-control PreviewKeyDown handler below only forwards to
            // comboBox_PreviewKeyDown, so the arrow behaviour is changed in one place for all of
            // them.
            comboBox_PreviewKeyDown(sender, e);
        }
        private void comboBox_Price_Type_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            comboBox_PreviewKeyDown(sender, e);
        }
        private void comboBox_Price_Type2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            comboBox_PreviewKeyDown(sender, e);
        }
        private void comboBox_Validate2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            comboBox_PreviewKeyDown(sender, e);
        }
        private void comboBox_Heyue2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            comboBox_PreviewKeyDown(sender, e);
        }
        private void comboBox_Commodity2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            comboBox_PreviewKeyDown(sender, e);
        }
        private void comboBox_Jiaoyisuo2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            comboBox_PreviewKeyDown(sender, e);
        }
        private void comboBox_KaiPing_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            comboBox_PreviewKeyDown(sender, e);
        }
        private void comboBox_Heyue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            comboBox_PreviewKeyDown(sender, e);
        }
        private void comboBox_Commodity_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            comboBox_PreviewKeyDown(sender, e);
        }
        private void comboBox_Jiaoyisuo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            comboBox_PreviewKeyDown(sender, e);
        }
        private void comboBox_KaiPing2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            comboBox_PreviewKeyDown(sender, e);
        }

        #endregion
        #region 拖动显示最大数值
        private void scrollBar_ShuLiang_MaxShow_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            try
            {
                // The sender is cast to the ScrollBar that raised the event and passed to
                // Utils.textBoxIntValueChange together with the target text box and the arguments
                // 1 and false.
                System.Windows.Controls.Primitives.ScrollBar scrollBar = sender as System.Windows.Controls.Primitives.ScrollBar;
                Utils.textBoxIntValueChange(textBox_ShuLiang_MaxShow, scrollBar, 1, false);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void textBox_ShuLiang_MaxShow_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // Wheel input on the quantity boxes goes through the shared integer wheel helper
                // with false as its third argument, the same call for the max-show and min-qty
                // boxes.
                textBox_MouseWheel_Int(sender, e, false);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void textBox_ShuLiang_MinQty_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                textBox_MouseWheel_Int(sender, e, false);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void scrollBar_ShuLiang_MinQty_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            try
            {
                System.Windows.Controls.Primitives.ScrollBar scrollBar = sender as System.Windows.Controls.Primitives.ScrollBar;
                Utils.textBoxIntValueChange(textBox_ShuLiang_MinQty, scrollBar, 1, false);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion
        private void comboBox_Validate_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // Index 2 is the only selection that clears and disables the max-show quantity box
                // and its scroll bar.
                if (comboBox_Validate.SelectedIndex == 2)
                {
                    textBox_ShuLiang_MaxShow.Text = "";
                    textBox_ShuLiang_MaxShow.IsEnabled = false;
                    scrollBar_ShuLiang_MaxShow.IsEnabled = false;
                }
                else
                {
                    // Any other index, including -1 for no selection, re-enables both controls but
                    // does not restore the text cleared above.
                    textBox_ShuLiang_MaxShow.IsEnabled = true;
                    scrollBar_ShuLiang_MaxShow.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #region 一级菜单栏，显示、隐藏、切换等
        private void marketMenuTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        //显示一级报价菜单栏
        private void MenuItem_Market_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only Hidden counts as closed here; if the host is Collapsed, the else branch
                // runs and sets it to Hidden instead of showing it.
                if (mainMarketMenuHost.Visibility == System.Windows.Visibility.Hidden)
                {
                    // mainSelectedPanel is reset on each open so the menu starts with no entry
                    // selected, and the leave handlers then pass null to
                    // mainPanel_Leave_ChangeColor until an entry is chosen.
                    mainSelectedPanel = null;
                    mainMarketMenuHost.Visibility = System.Windows.Visibility.Visible;
                    #region 启动一级菜单选择定时器
                    //启动一级菜单选择定时器
                    System.Windows.Forms.Timer timerMainMenu = new System.Windows.Forms.Timer();
                    // The WinForms timer ticks about every 10 ms into timer_Tick_mainTimer;
                    // setting Enabled to true already starts it, and Start does the same.
                    timerMainMenu.Interval = 10;
                    timerMainMenu.Enabled = true;
                    // The timer is a local created on each open, so apart from this call only the
                    // tick handler, which receives it as sender, can reach it.
                    timerMainMenu.Tick += new EventHandler(timer_Tick_mainTimer);
                    timerMainMenu.Start();
                    #endregion
                }
                else
                {
                    // Hiding from the menu item changes only the first-level host; the
                    // second-level host and the hover flags are left as they are.
                    mainMarketMenuHost.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void mainMarketMenuHost_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                errorMsgLog.log(LogLevel.IMPORTANT, "进入一级菜单栏Host：");
                // The hover flag is set only while the host is visible, so entering the host area
                // while it is hidden does not mark the menu as hovered.
                if (mainMarketMenuHost.Visibility == System.Windows.Visibility.Visible)
                {
                    onMainMarketMenuFlag = true;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        //离开一级菜单栏，关闭二级菜单栏、一级菜单栏
        private void mainMarketMenuHost_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                errorMsgLog.log(LogLevel.IMPORTANT, "离开一级菜单栏Host：");
                // The pointer position is read relative to the whole window, because the hit tests
                // below compare it against both menu levels, not just this host.
                System.Windows.Point mouseLocation = Mouse.GetPosition(this);
                // First stage: when the second-level menu is open, it stays open only if the
                // pointer moved onto the second-level panel; otherwise the selected entry's colour
                // is reset and the submenu is hidden.
                if (subMarketMenuHost.Visibility == System.Windows.Visibility.Visible)
                {
                    //判断鼠标位置是否处于mainSelected panel或者二级菜单栏中
                    bool needCancelChart = true;
                    if (isOnSubMarketPanel(mouseLocation))
                    {
                        needCancelChart = false;
                    }
                    if (needCancelChart)
                    {
                        mainPanel_Leave_ChangeColor(mainSelectedPanel);
                        subMarketMenuHost.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                // Second stage: this runs after the submenu decision, so moving from the first
                // level into the submenu keeps both levels open.
                if (mainMarketMenuHost.Visibility == System.Windows.Visibility.Visible)
                {
                    onMainMarketMenuFlag = false;
                    //判断鼠标位置是否处于mainSelected panel/二级菜单栏 中
                    bool needCancelChart = true;
                    // Landing on the submenu keeps the first level open with its selected entry
                    // still highlighted.
                    if (isOnSubMarketPanel(mouseLocation))
                    {
                        needCancelChart = false;
                    }
                    else if (isOnMainMarketSelectedMenu(mouseLocation))
                    {
                        // Landing on the selected first-level menu item keeps the menu open but
                        // still resets the selected panel's colour.
                        needCancelChart = false;
                        mainPanel_Leave_ChangeColor(mainSelectedPanel);
                    }
                    // Any other landing spot resets the colour and hides the first-level host; the
                    // submenu was already hidden in the first stage in that case.
                    if (needCancelChart)
                    {
                        mainPanel_Leave_ChangeColor(mainSelectedPanel);
                        mainMarketMenuHost.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        #region 二级菜单相关流程
        private void subMarketMenuHost_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                errorMsgLog.log(LogLevel.IMPORTANT, "进入二级菜单栏Host：");
                // As with the first level, the submenu hover flag is set only while the submenu
                // host is visible.
                if (subMarketMenuHost.Visibility == System.Windows.Visibility.Visible)
                {
                    onSubMarketMenuFlag = true;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void subMarketMenuHost_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                errorMsgLog.log(LogLevel.IMPORTANT, "离开二级菜单栏Host：");
                // Mirrors mainMarketMenuHost_MouseLeave, with the roles of the two menu levels
                // swapped in the hit tests.
                System.Windows.Point mouseLocation = Mouse.GetPosition(this);
                if (subMarketMenuHost.Visibility == System.Windows.Visibility.Visible)
                {
                    onSubMarketMenuFlag = false;
                    //判断鼠标位置是否处于 一级菜单栏mainSelected panel 中
                    bool needCancelChart = true;
                    // On the first-level panel, the submenu survives only if the pointer is over
                    // the entry that opened it (mainSelectedPanel); moving to another entry closes
                    // it.
                    if (isOnMainMarketPanel(mouseLocation))
                    {
                        if (isOnMainMarketSelectedPanel(mouseLocation, mainSelectedPanel))
                        {
                            needCancelChart = false;
                        }
                    }
                    else
                    {
                        // Leaving toward anywhere off the first-level panel keeps the submenu open
                        // in this host handler; subMarketMenu_MouseLeave differs here.
                        needCancelChart = false;
                    }
                    if (needCancelChart)
                    {
                        mainPanel_Leave_ChangeColor(mainSelectedPanel);
                        subMarketMenuHost.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                // The first level stays open while the pointer is on its panel, or off it but over
                // the selected menu item; any other spot hides it.
                if (mainMarketMenuHost.Visibility == System.Windows.Visibility.Visible)
                {
                    //判断鼠标位置是否处于二级菜单/mainSelected panel 中
                    bool needCancelChart = true;
                    if (!isOnMainMarketPanel(mouseLocation))
                    {
                        if (isOnMainMarketSelectedMenu(mouseLocation))
                        {
                            needCancelChart = false;
                        }
                    }
                    else
                    {
                        needCancelChart = false;
                    }
                    if (needCancelChart)
                    {
                        mainPanel_Leave_ChangeColor(mainSelectedPanel);
                        mainMarketMenuHost.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion
        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        private void mainMarketMenuHost_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        private void mainMarketMenu_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        private void subMarketMenu_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                errorMsgLog.log(LogLevel.IMPORTANT, "离开二级菜单栏：");
                System.Windows.Point mouseLocation = Mouse.GetPosition(this);
                // Same two-stage logic as subMarketMenuHost_MouseLeave, except that leaving to a
                // spot off the first-level panel does hide the submenu, because there is no else
                // branch keeping it.
                if (subMarketMenuHost.Visibility == System.Windows.Visibility.Visible)
                {
                    onSubMarketMenuFlag = false;
                    //判断鼠标位置是否处于 一级菜单栏mainSelected panel 中
                    bool needCancelChart = true;
                    // The submenu is kept only when the pointer is on the first-level panel and
                    // over mainSelectedPanel.
                    if (isOnMainMarketPanel(mouseLocation))
                    {
                        if (isOnMainMarketSelectedPanel(mouseLocation, mainSelectedPanel))
                        {
                            needCancelChart = false;
                        }
                    }
                    if (needCancelChart)
                    {
                        mainPanel_Leave_ChangeColor(mainSelectedPanel);
                        subMarketMenuHost.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                if (mainMarketMenuHost.Visibility == System.Windows.Visibility.Visible)
                {
                    //判断鼠标位置是否处于二级菜单/mainSelected panel 中
                    bool needCancelChart = true;
                    if (!isOnMainMarketPanel(mouseLocation))
                    {
                        if (isOnMainMarketSelectedMenu(mouseLocation))
                        {
                            needCancelChart = false;
                        }
                    }
                    else
                    {
                        needCancelChart = false;
                    }
                    if (needCancelChart)
                    {
                        mainPanel_Leave_ChangeColor(mainSelectedPanel);
                        mainMarketMenuHost.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void mainMarketMenu_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                errorMsgLog.log(LogLevel.IMPORTANT, "离开一级菜单栏：");
                // Repeats mainMarketMenuHost_MouseLeave for the inner menu control, so leaving
                // either the host or the menu gives the same close decisions.
                System.Windows.Point mouseLocation = Mouse.GetPosition(this);
                if (subMarketMenuHost.Visibility == System.Windows.Visibility.Visible)
                {
                    //判断鼠标位置是否处于mainSelected panel或者二级菜单栏中
                    bool needCancelChart = true;
                    if (isOnSubMarketPanel(mouseLocation))
                    {
                        needCancelChart = false;
                    }
                    if (needCancelChart)
                    {
                        mainPanel_Leave_ChangeColor(mainSelectedPanel);
                        subMarketMenuHost.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                if (mainMarketMenuHost.Visibility == System.Windows.Visibility.Visible)
                {
                    onMainMarketMenuFlag = false;
                    //判断鼠标位置是否处于二级菜单/mainSelected panel 中
                    bool needCancelChart = true;
                    if (isOnSubMarketPanel(mouseLocation))
                    {
                        needCancelChart = false;
                    }
                    else if (isOnMainMarketSelectedMenu(mouseLocation))
                    {
                        needCancelChart = false;
                        mainPanel_Leave_ChangeColor(mainSelectedPanel);
                    }
                    if (needCancelChart)
                    {
                        mainPanel_Leave_ChangeColor(mainSelectedPanel);
                        mainMarketMenuHost.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #region 价格小数点个数控制
        private void textBox_Condition_Price_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Index 0 and no selection (-1) are skipped, so formatting only applies once a
                // real contract entry at index 1 or higher is selected.
                if (comboBox_Heyue.SelectedIndex >= 1)
                {
                    HeYueInfo heyue = comboBox_Heyue.SelectedItem as HeYueInfo;
                    if (heyue != null)
                    {
                        // The contract code picks the StockInfo that drives formatting; if no
                        // stock is found, the typed text is left unchanged.
                        StockInfo stockInfo = getStockInfoByCode(heyue.code);
                        if (stockInfo != null)
                        {
                            // GetTextFomatting gets the stock, the current text and the
                            // auto-format flag from xiadanInfo, and its result replaces the text
                            // box content when focus leaves.
                            textBox_Condition_Price.Text = Utils.GetTextFomatting(stockInfo, textBox_Condition_Price.Text, xiadanInfo.Normal_Price_AutoFormat_Flag);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void textBox_Condition_Price2_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (comboBox_Heyue2.SelectedIndex >= 1)
                {
                    HeYueInfo heyue = comboBox_Heyue2.SelectedItem as HeYueInfo;
                    if (heyue != null)
                    {
                        StockInfo stockInfo = getStockInfoByCode(heyue.code);
                        if (stockInfo != null)
                        {
                            // Same formatting as the first order panel, driven by the second
                            // panel's contract combo box and price box.
                            textBox_Condition_Price2.Text = Utils.GetTextFomatting(stockInfo, textBox_Condition_Price2.Text, xiadanInfo.Normal_Price_AutoFormat_Flag);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        //盘口显示隐藏
        #region 盘口显示隐藏
        private void textBox_JiaGe_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Every edit of either price box, keystroke by keystroke, recomputes and
                // redisplays the maximum buy/sell volume.
                calAndShowMaxBuySaleVol();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void textBox_JiaGe2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                calAndShowMaxBuySaleVol();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Returns the estimated inner-market server time, falling back to the local clock in
        /// several cases.
        /// </summary>
        public DateTime getInnerServerTradeDateTime()
        {
            try
            {
                // When InnerTradeFlag is true, the local clock is used directly.
                if (InnerTradeFlag == true)
                {
                    return DateTime.Now;
                }
                else
                {
                    // DateTime.MinValue means no server time has been recorded, so the local clock
                    // is returned.
                    if (InnerTradeDateTime == DateTime.MinValue)
                    {
                        return DateTime.Now;
                    }
                    else
                    {
                        // The server time is projected forward by the local time elapsed since
                        // InnerTradeBeginDateTime; e.g. a recorded 09:00:00 with a begin stamp 30
                        // s ago returns 09:00:30.
                        TimeSpan tsSpan = DateTime.Now.Subtract(InnerTradeBeginDateTime);
                        return InnerTradeDateTime.AddSeconds(tsSpan.TotalSeconds);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception also falls back to the local clock, so callers always get a value.
                return DateTime.Now;
            }
        }

        #region 数量过滤确认
        /// <summary>
        /// Returns true if an order for this stock may go ahead; only CME BTC and CBOE XBT need a
        /// one-time confirmation, and everything else passes.
        /// </summary>
        public bool DoOrderFilter(StockInfo stockInfo)
        {
            try
            {
                // A null stock is allowed through, not rejected.
                if (stockInfo == null)
                    return true;
                if (stockInfo.jiaoyisuo == "CME" && stockInfo.commodityNo == "BTC")
                {
                    // Only the presence of the key is checked, not its value, so after one
                    // confirmation the prompt is never shown again for this product.
                    if (UserConfigDic.ContainsKey("common_CME_BTC_Prompt"))
                        return true;
                    MessageBoxEx msgBox = new MessageBoxEx();
                    // Only an explicit true counts as consent; false or null (a dialog closed
                    // without a result) blocks the order.
                    bool? bConfirm = msgBox.ShowDialog();
                    if (bConfirm == true)
                    {
                        // The key is stored before the server message is sent, so a send that
                        // throws still leaves the prompt suppressed, while the catch below returns
                        // false for this order.
                        UserConfigDic["common_CME_BTC_Prompt"] = "0";
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, currentUser + "CME_BTC比特币下单确认");
                        NetInfo netInfo = new NetInfo();
                        netInfo.code = "BTBCONFM";
                        // The payload is semicolon-separated key=value pairs, e.g.
                        // "user=u1;code=X" for current user u1 and stock code X.
                        netInfo.todayCanUse = "user=" + currentUser + ";code=" + stockInfo.code; ;
                        frontServerConnectionObj.SendData(netInfo);
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (stockInfo.jiaoyisuo == "CBOE" && stockInfo.commodityNo == "XBT")
                {
                    // Same flow as the CME branch, with its own config key and log text but the
                    // same BTBCONFM message code.
                    if (UserConfigDic.ContainsKey("common_CBOE_XBT_Prompt"))
                        return true;
                    MessageBoxEx msgBox = new MessageBoxEx();
                    bool? bConfirm = msgBox.ShowDialog();
                    if (bConfirm == true)
                    {
                        UserConfigDic["common_CBOE_XBT_Prompt"] = "0";
                        errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, currentUser + "CBOE_XBT比特币下单确认");
                        NetInfo netInfo = new NetInfo();
                        netInfo.code = "BTBCONFM";
                        netInfo.todayCanUse = "user=" + currentUser + ";code=" + stockInfo.code; ;
                        frontServerConnectionObj.SendData(netInfo);
                    }
                    else
                    {
                        return false;
                    }
                }
                // Reached for products that need no prompt and after a confirmation, so a
                // confirmed order goes ahead on the same call.
                return true;
            }
            catch (Exception ex)
            {
                logException(ex);
                // An exception blocks the order instead of letting it through.
                return false;
            }
        }

        #endregion

        //转发服务器返回信息给安全信息窗体
        private void do_ReqFormCE(NetInfo netInfo)
        {
            // Server replies for the security-info window are dropped while no such window is
            // open; seWindow is cleared when that dialog closes.
            if (seWindow != null)
            {
                seWindow.doInfoFromServer(netInfo);
            }
        }

        //验证是否显示提示修改安全信息窗体
        #region 验证是否显示提示修改安全信息窗体
        private bool ChkSecurityCertificate(LoginResponseInfo info,NetInfo obj)
        {
            // The verify-question list request is sent first on every call, whatever the result.
            NetInfo netInfo = new NetInfo();
            netInfo.code = CommandCode.GetVerifyQuestionList;
            SendData(netInfo);
            // Only isFirstLogin equal to "1" leads to the security dialog; any other value passes
            // the check at once.
            if (info.isFirstLogin != "1")
            {
                return true;
            }
            else
            {
                // An accountNo of "0" on a first login fails the check without showing a dialog.
                if (obj.accountNo != "0")
                {
                    // If a security window already exists, the call fails instead of opening a
                    // second one.
                    if (seWindow != null)
                    {
                        return false;
                    }

                    int dialogRsult = 0;
                    // The dialog is built and shown on the UI thread through the Dispatcher;
                    // dialogRsult starts at 0 and the delegate sets it to 1 (accepted) or 2
                    // (cancelled).
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        seWindow = new FrmCE();
                        seWindow.mainWin = this;
                        seWindow.userMobile = info.userMobile;
                        seWindow.userId = info.userId;
                        seWindow.userPwd = info.loginPwd;
                        seWindow.userType = obj.clientNo;
                        // hasSetQA is switched on only for the exact value "1"; any other value
                        // keeps the window's default.
                        if (info.hasSetQA == "1")
                        {
                            seWindow.hasSetQA = true;
                        }

                        // The modal ShowDialog blocks inside the delegate until the user closes
                        // the window; while it is open, seWindow is set, so do_ReqFormCE forwards
                        // server replies to it.
                        if (seWindow.ShowDialog().Value)
                        {
                            dialogRsult = 1;
                        }
                        else
                        {
                            dialogRsult = 2;
                        }
                        // Clearing seWindow after the dialog stops further forwarding and lets a
                        // later call open a new window.
                        seWindow = null;
                    }));
                    // Waits in 500 ms sleeps while the result is still 0.
                    while (dialogRsult == 0)
                    {
                        Thread.Sleep(500);
                    }

                    // A cancelled dialog fails the check.
                    if (dialogRsult == 2)
                    {
                        //退出,无返回信息
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                // Reached after an accepted dialog, so the first login proceeds.
                return true;
            }
        }
        #endregion
    }
}
