/*
 * Checks, saves and drives the form of an order-entry settings window: validation rules, tab
 * header styling, a pair of hand-linked radio buttons, scroll-bar spinners and hover hints.
 * saveData calls checkData first and calls writeConfigToTxt only when every rule passes, then
 * clears changedFlag. checkData tests the rules in a fixed order and stops at the first failure:
 * it may switch tabs, focuses the offending control and returns false. Key fields are looked up in
 * the shared keybordMap and littleKeybordMap, and the control lists textBoxList and
 * textBoxBeyondList are handed to validateKeybord and validateInteger. The remaining handlers
 * react to UI events only, and most MouseEnter handlers just write a description into
 * textBlock_Hint.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CybeRa.common;
using System.Windows.Input;

namespace CybeRa
{
    /// <summary>
    /// DownWindows.xaml 的交互逻辑
    /// </summary>
    public partial class DownWindows : Window
    {

        #region 校验数据是否符合要求
        /// <summary>
        /// 校验数据是否符合要求
        /// </summary>
        /// <returns></returns>
        private bool checkData()
        {
            // The price cursor position is optional, so an empty box passes this rule. Any text
            // must pass Utils.IsInteger and parse to more than zero. "0" and "-2" therefore both
            // fail, whichever part of the test catches them.
            if (!Utils.isNull(textBox_Normal_Price_Position.Text) && (!Utils.IsInteger(textBox_Normal_Price_Position.Text) || Utils.PaseInt(textBox_Normal_Price_Position.Text) <= 0))
            {
                // False is returned only when the dialog result equals OK; any other result lets
                // validation fall through to the later rules. Selecting tab index 0 before calling
                // Focus puts the user on the first page of the form.
                if (MessageBox.Show("价格光标位置必须设置为大于0的整数！").Equals(MessageBoxResult.OK))
                {
                    tabControl1.SelectedIndex = 0;
                    textBox_Normal_Price_Position.Focus();
                    return false;
                }
            }

            // The buy key text is trimmed and lower-cased before the lookup, so " B" and "b" both
            // match a "b" entry. The key must exist in keybordMap or in littleKeybordMap, which
            // allows one mapped keystroke but no key combination or multi-character text. Unlike
            // the focus-switch key below, this field has no exemption for empty text.
            if (!keybordMap.ContainsKey(textBox_Others_Quick_Normal_Buy.Text.Trim().ToLower()) && !littleKeybordMap.ContainsKey(textBox_Others_Quick_Normal_Buy.Text.Trim().ToLower()))
            {
                MessageBox.Show(this, "普通下单买入键必须为键盘直接按下后的字母、数字或者符号(字母不区分大小写)，请不要使用组合键，也不要输入多个字符！");
                textBox_Others_Quick_Normal_Buy.Focus();
                return false;
            }

            // The sell key follows the same trimmed, lower-cased lookup as the buy key. It is
            // checked only after the buy key passed. Neither key rule changes the selected tab;
            // they only focus the box.
            if (!keybordMap.ContainsKey(textBox_Others_Quick_Normal_Sale.Text.Trim().ToLower()) && !littleKeybordMap.ContainsKey(textBox_Others_Quick_Normal_Sale.Text.Trim().ToLower()))
            {
                MessageBox.Show(this, "普通下单卖出键必须为键盘直接按下后的字母、数字或者符号(字母不区分大小写)，请不要使用组合键，也不要输入多个字符！");
                textBox_Others_Quick_Normal_Sale.Focus();
                return false;
            }

            // The focus-switch key is optional: text that is empty after trimming skips both
            // lookups. Any other text must be a mapped single key, like the buy and sell keys.
            if (textBox_Normal_ChangeFocus.Text.Trim()!="" && !keybordMap.ContainsKey(textBox_Normal_ChangeFocus.Text.Trim().ToLower()) && !littleKeybordMap.ContainsKey(textBox_Normal_ChangeFocus.Text.Trim().ToLower()))
            {
                MessageBox.Show(this, "焦点一键切换到普通下单栏必须为键盘直接按下后的字母、数字或者符号(字母不区分大小写)，请不要使用组合键，也不要输入多个字符！");
                textBox_Normal_ChangeFocus.Focus();
                return false;
            } 

            // Each box in textBoxList goes through validateKeybord with true, in list order. The
            // loop returns on the first failure, so boxes after it are not checked on this
            // attempt.
            for (int i = 0; i < textBoxList.Count; i++)
            {
                if (!validateKeybord(textBoxList[i], true))
                {
                    return false;
                }
            }

            // The || short-circuits. If textBox_Quick_Cancel_KaiCang fails,
            // textBox_Quick_Cancel_PingCang is not validated until a later attempt.
            if (!validateKeybord(textBox_Quick_Cancel_KaiCang, true) || !validateKeybord(textBox_Quick_Cancel_PingCang, true))
            {
                return false;
            }


            // The integer fields in textBoxBeyondList are checked with validateInteger only after
            // every key rule above has passed, again stopping at the first failing box.
            for (int i = 0; i < textBoxBeyondList.Count; i++)
            {
                if (!validateInteger(textBoxBeyondList[i], true))
                {
                    return false;
                }
            }


            // When both double-click options are ticked, the user must confirm the combination. OK
            // lets validation continue with both options kept. Cancel focuses the
            // double-click-cancel checkbox and aborts, with nothing written.
            if (checkBox_Normal_Auto_Fit_PingCang_Flag.IsChecked == true && checkBox_Normal_DoubleClick_Cancel_WeiTuo_Flag.IsChecked == true)
            {
                if (MessageBox.Show("双击排队单则撤销该笔委托和双击排队单则改单同时选中时，只有双击排队单则撤销该笔委托会生效，您确定要这样吗？", "", MessageBoxButton.OKCancel).Equals(MessageBoxResult.Cancel))
                {
                    checkBox_Normal_DoubleClick_Cancel_WeiTuo_Flag.Focus();
                    return false;
                }
            }

            // Lock minutes are required only while the lock checkbox is ticked. In that case
            // empty, non-integer or non-positive text fails: "0" fails and "15" passes. With the
            // box unticked, any text in the minutes field is accepted.
            if (checkBox_Normal_LockSystem_Flag.IsChecked == true && (Utils.isNull(textBox_Normal_LockSystem_Minutes.Text) || !Utils.IsInteger(textBox_Normal_LockSystem_Minutes.Text) || Utils.PaseInt(textBox_Normal_LockSystem_Minutes.Text) <= 0))
            {
                if (MessageBox.Show("锁定系统时间必须设置为大于0的整数！").Equals(MessageBoxResult.OK))
                {
                    tabControl1.SelectedIndex = 0;
                    textBox_Normal_LockSystem_Minutes.Focus();
                    return false;
                }

            }

            // The loss amount is checked only while automatic forced close is ticked: empty text
            // or a PaseDecimal result of zero or less fails, so "0" is rejected. The else branch
            // also runs when the box is ticked with a valid amount, but its inner test then needs
            // IsChecked to be false, so it does nothing.
            if (checkBox_Normal_KuiSun_AutoForceClose_Flag.IsChecked == true && (Utils.isNull(textBox_Normal_KuiSun_Money.Text) || Utils.PaseDecimal(textBox_Normal_KuiSun_Money.Text) <= 0))
            {
                if (MessageBox.Show("亏损金额必须设置为大于0的数字！").Equals(MessageBoxResult.OK))
                {
                    tabControl1.SelectedIndex = 0;
                    textBox_Normal_KuiSun_Money.Focus();
                    return false;
                }
            }
            else
            {
                //以前是选中，现在取消选中
                if (KuiSun_AutoForceClose_Flag && checkBox_Normal_KuiSun_AutoForceClose_Flag.IsChecked == false)
                {
                    // Only a change from KuiSun_AutoForceClose_Flag being true to the checkbox
                    // being unticked asks for confirmation. The dialog's default result is Cancel,
                    // so accepting it without choosing aborts the save and leaves the form as it
                    // is.
                    if (MessageBox.Show("亏损自动强平改为不选中后之前所有强平记录和下单冻结状态将被重置，您确定要这样做吗？", "", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel).Equals(MessageBoxResult.Cancel))
                    {
                        tabControl1.SelectedIndex = 0;
                        checkBox_Normal_KuiSun_AutoForceClose_Flag.Focus();
                        return false;
                    }
                }
            }

            // Reached only when every rule passed and each warning dialog was confirmed.
            return true;
        }
        #endregion

        #region 保存界面数据
        /// <summary>
        /// 保存界面数据
        /// </summary>
        /// <returns></returns>
        private bool saveData()
        {
            MainWindow mainWindow = (MainWindow)Owner;
            // checkData must run before writeConfigToTxt so that nothing is written when a rule
            // fails or the user cancels a confirmation. changedFlag is cleared only after the
            // write, so a failed check leaves it as it was.
            if (checkData())
            {
                writeConfigToTxt();
                changedFlag = false;
            }
            else
            {
                // The return value mirrors checkData: false when validation stopped, true after
                // the configuration was written.
                return false;
            }

            return true;
        }
        #endregion

        #region 关闭界面
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            
        }
        #endregion

        #region 快捷键设置中选中设置默认快捷键
        /// <summary>
        /// 快捷键设置中选中设置默认快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButton_Others_Set_ChangeKey_Flag_Click(object sender, RoutedEventArgs e)
        {
            // The two key radio buttons are kept exclusive by hand: each click handler unchecks
            // the other button. The custom key text box can be edited only while the set-key
            // option is checked.
            if (radioButton_Others_Set_ChangeKey_Flag.IsChecked == true)
            {
                textBox_Others_Set_ChangeKey.IsEnabled = true;
                radioButton_Others_Default_ChangeKey_Flag.IsChecked = false;
            }
            else
            {
                // If the click leaves the set-key button unchecked, the custom key box is
                // disabled.
                textBox_Others_Set_ChangeKey.IsEnabled = false;
            }
        }
        #endregion

        #region 快捷键设置中选中使用系统快捷键
        /// <summary>
        /// 快捷键设置中选中使用系统快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButton_Others_Default_ChangeKey_Flag_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of the set-key handler: choosing the default key disables the custom key box
            // and unchecks the set-key button.
            if (radioButton_Others_Default_ChangeKey_Flag.IsChecked == true)
            {
                textBox_Others_Set_ChangeKey.IsEnabled = false;
                radioButton_Others_Set_ChangeKey_Flag.IsChecked = false;
            }
            else
            {
                // If this button ends up unchecked, the custom key box becomes editable again.
                textBox_Others_Set_ChangeKey.IsEnabled = true;
            }
        }

        #endregion

        #region 改变选中的TableItem头部字体显示形式
        /// <summary>
        /// 改变选中的TableItem头部字体显示形式
        /// </summary>
        /// <param name="selectIndex"></param>
        private void changeTabFontDisplay(int selectIndex)
        {
            int i = selectIndex;
            // Every header is restyled on each call, so the tab selected before loses its bold
            // text without any record of which one it was. An index of -1 matches no tab, and all
            // headers then get the normal style. Each item is cast to TabItem, so
            // tabControl1.Items must hold only TabItem instances.
            for (int l = 0; l < tabControl1.Items.Count; l++)
            {
                // The selected header gets the selected foreground and bold weight, but its
                // Background is not touched here. Every other header is set to the window
                // background colour and normal weight.
                if (i == l)
                {
                    ((TabItem)tabControl1.Items[l]).Foreground = Constants.tabControl_Foreground_Selected;
                    ((TabItem)tabControl1.Items[l]).FontWeight = FontWeights.Bold;
                }
                else
                {

                    ((TabItem)tabControl1.Items[l]).Foreground = Constants.tabControl_Foreground;
                    ((TabItem)tabControl1.Items[l]).Background = Constants.window_Background;
                    ((TabItem)tabControl1.Items[l]).FontWeight = FontWeights.Normal;
                }
            }
        }
        #endregion

        #region 选中条目改变事件
        /// <summary>
        /// 选中条目改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Restyles the headers for the new selection, then calls clearHint.
            changeTabFontDisplay(tabControl1.SelectedIndex);
            clearHint();
        }
        #endregion

        #region 滑块滚动事件
        /// <summary>
        /// 滑块滚动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void slider_Normal_Window_TouMingDu_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            MainWindow mainWindow = (MainWindow)Owner;
        }
        #endregion

        #region 偏离值滚动条事件
        /// <summary>
        /// 偏离值滚动条事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Normal_Price_Position_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            // sender is cast with as, so an event from anything other than a ScrollBar would pass
            // null on. Utils.textBoxIntValueChange is given the price position box with the
            // arguments 1 and false.
            ScrollBar scrollBar = sender as ScrollBar;
            Utils.textBoxIntValueChange(textBox_Normal_Price_Position, scrollBar, 1, false);
        }
        #endregion

        #region 平开偏离值滚动条事件
        /// <summary>
        /// 平开偏离值滚动条事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Normal_PingKai_Beyond_Price_Position_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
        }
        #endregion

        #region 委托价格光标偏离滚动条事件
        /// <summary>
        /// 委托价格光标偏离滚动条事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Normal_WeiTuo_Focus_Position_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
        }
        #endregion

        #region 每秒最小成交量滚动条事件
        /// <summary>
        /// 每秒最小成交量滚动条事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Normal_Min_Trade_Number_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
        }
        #endregion

        #region 锁定系统时间滚动条事件
        /// <summary>
        /// 锁定系统时间滚动条事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Normal_LockSystem_Minutes_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            // Same pattern for the lock-minutes box, also with 1 and false; the box's value is
            // then checked by the lock-minutes rule in checkData when saving.
            Utils.textBoxIntValueChange(textBox_Normal_LockSystem_Minutes, scrollBar, 1, false);
        }
        #endregion

        #region 时间和手数默认值滚动条事件
        /// <summary>
        /// 时间和手数默认值滚动条事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Beyond_Diff_3_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            // The six Beyond_Diff and Beyond_Same handlers differ only in their target box. All of
            // them pass true as the last argument, whereas the price position and lock-minutes
            // handlers pass false.
            Utils.textBoxIntValueChange(textBox_Beyond_Diff_3, scrollBar, 1, true);
        }

        /// <summary>
        /// 时间和手数默认值滚动条事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Beyond_Diff_2_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            // Same call as for Beyond_Diff_3, aimed at textBox_Beyond_Diff_2.
            Utils.textBoxIntValueChange(textBox_Beyond_Diff_2, scrollBar, 1, true);
        }

        /// <summary>
        /// 时间和手数默认值滚动条事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Beyond_Diff_1_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            // Same call, aimed at textBox_Beyond_Diff_1.
            Utils.textBoxIntValueChange(textBox_Beyond_Diff_1, scrollBar, 1, true);
        }

        /// <summary>
        /// 时间和手数默认值滚动条事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Beyond_Same_1_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            // Same call, aimed at textBox_Beyond_Same_1.
            Utils.textBoxIntValueChange(textBox_Beyond_Same_1, scrollBar, 1, true);
        }

        /// <summary>
        /// 时间和手数默认值滚动条事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Beyond_Same_2_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            // Same call, aimed at textBox_Beyond_Same_2.
            Utils.textBoxIntValueChange(textBox_Beyond_Same_2, scrollBar, 1, true);
        }

        /// <summary>
        /// 时间和手数默认值滚动条事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Beyond_Same_3_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            // Same call, aimed at textBox_Beyond_Same_3.
            Utils.textBoxIntValueChange(textBox_Beyond_Same_3, scrollBar, 1, true);
        }
        #endregion

        #region 提示内容变更事件
        private void label9_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // This handler and the next three (text box, label1, scroll bar) set identical text.
            // The hint reads the same whichever price-position control the pointer enters, so a
            // wording change must be made in all four.
            textBlock_Hint.Text = "◆ 下单窗口内委托价格右边选中的位数";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Normal_Price_Position_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Each hint simply replaces whatever text the previous hover left; no handler here
            // clears the text on mouse leave.
            textBlock_Hint.Text = "◆ 下单窗口内委托价格右边选中的位数";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label1_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 下单窗口内委托价格右边选中的位数";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Normal_Price_Position_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 下单窗口内委托价格右边选中的位数";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_XiaDan_Go_WeiTuo_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Every hint begins with the ◆ marker so texts set by different handlers look alike in
            // textBlock_Hint.
            textBlock_Hint.Text = "◆ 下单之后自动显示委托信息界面";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_DoubleClick_Cancel_WeiTuo_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The double-click-cancel hint belongs to the checkbox that checkData tests together
            // with checkBox_Normal_Auto_Fit_PingCang_Flag when both are ticked.
            textBlock_Hint.Text = "◆ 双击排队即可撤单";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_PingCang_Auto_Cancel_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The closing-order auto-cancel hint points to the trigger method chosen in the combo
            // box described by the label10 and comboBox_Normal_PingCang_Cancel_Method hints.
            textBlock_Hint.Text = "◆ 平仓时按照【平仓撤单方式】自动撤掉未成交且同品种同方向的平仓单";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_DoubleClick_Get_BuySale_Quantity_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 双击行情取价格的同时获取行情的买卖量用来自动填单";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_UpDown_Equal_Tab_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Describes two modes of the up and down arrow keys: moving focus when checked, and
            // adjusting price, quantity or contract code otherwise.
            textBlock_Hint.Text = "◆ 选中则用上下键在下单窗口上前后切换焦点，否则用上下键可以调整【委托价格】、【委托数量】，在【合约代码】框切换合约";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_WeiTuo_Double_Display_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The double-column hint refers to the display method explained by the label11 and
            // comboBox_Normal_DoubleColumn_Display_Method hints.
            textBlock_Hint.Text = "◆ 【所有挂单】双列显示，左边为挂单，右边根据【双列时只显示挂单和成交】的状态而显示其他委托单或成交列表";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_WeiTuo_HangQing_SamePrice_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 行情变化时委托价格也跟着对盘价变化";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_BiaoQian_QuickKey_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 在标签栏的标签上显示与之相对应的快捷键";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_PingKai_Beyond_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 选中时持仓合计中显示三个平仓功能按钮";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Normal_PingKai_Beyond_Price_Position_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The text box, label2 and scroll bar for this field share one hint text, so the three
            // handlers must be edited together.
            textBlock_Hint.Text = "◆ 平开时在平仓价的基础上超出指定的价位发出开仓单";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label2_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 平开时在平仓价的基础上超出指定的价位发出开仓单";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Normal_PingKai_Beyond_Price_Position_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 平开时在平仓价的基础上超出指定的价位发出开仓单";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label3_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The label3 hint describes the default focus position after an order form is filled
            // automatically.
            textBlock_Hint.Text = "◆ 自动填单后委托窗口默认焦点所处的位置";
        }

        

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_Auto_Update_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 选中则在双击排队单撤单时提示是否真的要撤单，否则直接撤单";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label5_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The label and the slider for transparency share this text.
            textBlock_Hint.Text = "◆ 系统主窗口的透明度";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void slider_Normal_Window_TouMingDu_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 系统主窗口的透明度";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_Auto_Fit_PingCang_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hint for the close-today-first behaviour tied to
            // checkBox_Normal_Auto_Fit_PingCang_Flag, which checkData checks against the
            // double-click-cancel option.
            textBlock_Hint.Text = "◆ 平仓时先平今仓，如今仓不足再把多余的自动转为平昨，该功能主要用于上交所";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label6_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // label6, its text box and its scroll bar share this minimum-volume hint; change all
            // three together.
            textBlock_Hint.Text = "◆ 如果行情上的挂单量小于这个值则一直排队，目前只适应于中金所";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Normal_Min_Trade_Number_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 如果行情上的挂单量小于这个值则一直排队，目前只适应于中金所";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Normal_Min_Trade_Number_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 如果行情上的挂单量小于这个值则一直排队，目前只适应于中金所";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label7_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The label and combo box share this text, which names the three default-price
            // choices.
            textBlock_Hint.Text = "◆ 自动填单时委托界面价格的默认值，最新价：取行情最新价；买卖价：买入取卖价，卖出取买价；不默认：保值上次数值";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Normal_Default_Price_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 自动填单时委托界面价格的默认值，最新价：取行情最新价；买卖价：买入取卖价，卖出取买价；不默认：保值上次数值";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label8_MouseEnter(object sender, MouseEventArgs e)
        {
            // The label and combo box for the default order layout share this text.
            textBlock_Hint.Text = "◆ 下单时默认的模式:分上下,左右2种模式";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Normal_WeiTuo_Type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 下单时默认的模式:分上下,左右2种模式";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label10_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The label and combo box share this text, which describes the two trigger methods for
            // automatic cancel on close.
            textBlock_Hint.Text = "◆ 触发【平仓自动撤单】的时机，平满撤单：当可平数量不足时触发平仓自动撤单；逐笔撤单：每下一笔平仓单都触发平仓自动撤单";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Normal_PingCang_Cancel_Method_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 触发【平仓自动撤单】的时机，平满撤单：当可平数量不足时触发平仓自动撤单；逐笔撤单：每下一笔平仓单都触发平仓自动撤单";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_DoubleClick_Default_KaiCang_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 选中则在状态栏资金信息中显示期权净盈亏，否则不显示";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_LeftRight_Equal_Tab_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            // The left/right-key hint is the counterpart of the up/down hint above, covering focus
            // movement only.
            textBlock_Hint.Text = "◆ 选中则用左右键在下单窗口上前后切换焦点";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label11_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The label and combo box share this text, which lists the three double-column display
            // choices.
            textBlock_Hint.Text = "◆ 双列时左右两侧显示的内容，有【挂单/委托】【挂单/成交】【挂单/持仓】三个可选项";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Normal_DoubleColumn_Display_Method_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 双列时左右两侧显示的内容，有【挂单/委托】【挂单/成交】【挂单/持仓】三个可选项";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_HeYueChange_PriceChange_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hint about quantity filling from quote depth clicks.
            textBlock_Hint.Text = "◆ 点击五档行情时使用设置的下单默认量填单";
        }

        #region 锁屏设置提示
        /// <summary>
        /// 锁屏设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_LockSystem_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // This handler and the next three share the lock hint. It matches the rule in
            // checkData that a ticked lock option needs positive minutes.
            textBlock_Hint.Text = "◆ 在指定时间内一直没有鼠标和键盘操作则自动【锁定系统】";
        }

        /// <summary>
        /// 锁屏设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Normal_LockSystem_Minutes_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Same lock hint for the minutes text box.
            textBlock_Hint.Text = "◆ 在指定时间内一直没有鼠标和键盘操作则自动【锁定系统】";
        }

        /// <summary>
        /// 锁屏设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Normal_LockSystem_Minutes_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Same lock hint for the minutes scroll bar.
            textBlock_Hint.Text = "◆ 在指定时间内一直没有鼠标和键盘操作则自动【锁定系统】";
        }

        /// <summary>
        /// 锁屏设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label12_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Same lock hint for label12.
            textBlock_Hint.Text = "◆ 在指定时间内一直没有鼠标和键盘操作则自动【锁定系统】";
        }
        #endregion

        #region 单击行情或持仓自动填单设置提示
        /// <summary>
        /// 单击行情或持仓自动填单设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_Click_HangQingOrChiCang_AutoFill_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hint saying a single click on a quote or position works like a double click.
            textBlock_Hint.Text = "◆ 单击行情或持仓与双击效果一样";
        }
        #endregion

        #region 下单确认设置提示
        /// <summary>
        /// 下单确认设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_Zeor_WeiTuoPrice_Can_Trade_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hint for the order confirmation prompt shown during normal order entry.
            textBlock_Hint.Text = "◆ 选中则在普通下单时会弹出提示框显示下单信息，以确定是否要下单";
        }
        #endregion

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label13_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The label and combo box share this text, which explains the two choices for the
            // position count in the status bar.
            textBlock_Hint.Text = "◆ 状态栏显示的持仓数量，单笔持仓：显示委托窗口【合约代码】中所填合约的持仓；全部持仓：显示所有持仓的合计";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Normal_Status_ChiCang_Method_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 状态栏显示的持仓数量，单笔持仓：显示委托窗口【合约代码】中所填合约的持仓；全部持仓：显示所有持仓的合计";
        }

        #region 提示内容变更事件
        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label14_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The label and combo box share this text, which explains the alert choices for
            // connection changes.
            textBlock_Hint.Text = "◆ 系统与交易服务器或行情服务器连接状态变化时提醒，声音报警：播放声音；无需报警：不作任何处理";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Normal_NetStatus_Alert_Method_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 系统与交易服务器或行情服务器连接状态变化时提醒，声音报警：播放声音；无需报警：不作任何处理";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_KaiMan_Auto_Cancel_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hint for automatic cancel of unfilled opening orders when the quantity available to
            // open runs short.
            textBlock_Hint.Text = "◆ 可开数量不足时自动撤掉未成交且同方向同品种的开仓单";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_HeYueChanged_HangQingSelected_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hint for selecting the matching quote row when the contract code changes.
            textBlock_Hint.Text = "◆ 【委托窗口】中【合约代码】改变时自动选中【行情窗口】对应合约的行情记录";
        }

        #endregion

        #region 快捷设置提示
        /// <summary>
        /// 超价下单设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void groupBox_Quick_ChaoJia_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // A group-box hint appears when the pointer enters the box area. Any control with its
            // own MouseEnter handler then overwrites the text as the pointer reaches it.
            textBlock_Hint.Text = "◆ 按设置的快捷键自动下单，如有持仓则自动平仓，没有则开仓，下单时可以根据后面的点数进行超价";
        }

        /// <summary>
        /// 快速平仓方式设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label_Quick_PingCang_Method_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The label and combo box share this text, which explains the two closing-quantity
            // choices for quick close.
            textBlock_Hint.Text = "◆ 快速平仓时的平仓数量设置，分笔：数量取合约的默认数量；全部：数量取该合约的可平数量";
        }

        /// <summary>
        /// 快速平仓方式设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Quick_PingCang_Method_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 快速平仓时的平仓数量设置，分笔：数量取合约的默认数量；全部：数量取该合约的可平数量";
        }

        /// <summary>
        /// 快速平仓取反设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Quick_PingCang_QuFang_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hint for the Ctrl-key temporary inversion of the quick-close method, which reverts
            // after the order.
            textBlock_Hint.Text = "◆ 快速平仓时同时按住Ctrl键，【快速平仓方式】临时取反（如果原来为分笔则取全部，原来为全部则取分笔），下单过后又恢复原值";
        }

        /// <summary>
        /// 快速下单连续开仓设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Quick_PingCang_LianXu_KaiCang_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hint for the space-key override that always sends an opening order.
            textBlock_Hint.Text = "◆ 快速下单时同时按住【空格】键，不管是否存在反向持仓都会下入开仓单";
        }

        /// <summary>
        /// 快速撤单设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void groupBox_Quick_CheDan_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // General hint for the quick-cancel group; the controls inside it set more specific
            // texts.
            textBlock_Hint.Text = "◆ 用快捷键撤单";
        }

        /// <summary>
        /// 快速撤单设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label_Quick_Cancel_KaiCang_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Shared by the label and text box whose key is validated in checkData through
            // textBox_Quick_Cancel_KaiCang.
            textBlock_Hint.Text = "◆ 用于撤单的快捷键";
        }

        /// <summary>
        /// 快速撤单设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Quick_Cancel_KaiCang_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 用于撤单的快捷键";
        }

        /// <summary>
        /// 快速撤单设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label_Quick_Cancel_PingCang_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Shared by the label and text box whose key is validated through
            // textBox_Quick_Cancel_PingCang.
            textBlock_Hint.Text = "◆ 用于撤平仓单的快捷键";
        }

        /// <summary>
        /// 快速撤单设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Quick_Cancel_PingCang_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 用于撤平仓单的快捷键";
        }

        /// <summary>
        /// 快速撤单设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label_Quick_Cancel_Method_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The label and combo box share this text, which explains the two cancel scopes.
            textBlock_Hint.Text = "◆ 快速撤单的撤单范围，撤全部：撤掉所有排队单；撤选中：撤掉选中了的排队单";
        }

        /// <summary>
        /// 快速撤单设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Quick_Cancel_Method_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 快速撤单的撤单范围，撤全部：撤掉所有排队单；撤选中：撤掉选中了的排队单";
        }

        /// <summary>
        /// 快速下单数量倍率设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Quick_Quantity_Rate_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hint for the quantity-rate shortcut button.
            textBlock_Hint.Text = "◆ 快速下单时设置【数量倍率】的快捷键";
        }

        /// <summary>
        /// 快速下单窗口设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void groupBox_Quick_Windows_Change_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hint for the key that switches between the two order-entry windows.
            textBlock_Hint.Text = "◆ 在普通下单和通用下单窗口之间相互切换的快捷键";
        }
        #endregion

        #region 其别设置
        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Others_Quick_DanTui_AutoHidden_ZuHe_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hint for hiding the combination window when switching to single-leg mode.
            textBlock_Hint.Text = "◆ 切换到单腿时组合窗口自动隐藏";
        }

        /// <summary>
        /// 提示内容变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label_Quick_Cancel_By_SystemCode_Key_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The label and the text box for the cancel-by-system-number shortcut share this text.
            textBlock_Hint.Text = "◆ 调出【按系统号撤单】窗口的快捷键";
        }

        /// <summary>
        /// 按系统号撤单快捷键设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Others_Quick_Cancel_By_SystemCode_Key_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 调出【按系统号撤单】窗口的快捷键";
        }

        /// <summary>
        /// 交易查询快捷键切换设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Others_Quick_Trade_Search_KeyChange_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hint listing the F-key pairs swapped by the trade-query option: F7/F3, F5/F1 and
            // F9/F2.
            textBlock_Hint.Text = "◆ 将【交易查询】菜单里的快捷键按以下关系来回切换：F7<->F3；F5<->F1；F9<->F2，选中时启用前面的快捷键，不选时启用后面的快捷键";
        }
        #endregion

        /// <summary>
        /// 快速下单快捷键设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void groupBox_Quick_Normal_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Group hint for the buy/sell and open/close entry keys; these include the buy and
            // sell keys that checkData looks up in the key maps.
            textBlock_Hint.Text = "◆ 在委托窗口输入【买卖】和【开平】的快捷键";
        }

        /// <summary>
        /// 触发条件快捷键设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void groupBox_Quick_Condition_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Group hint for the trigger-method and condition entry keys.
            textBlock_Hint.Text = "◆ 在委托窗口输入【触发方式】和【条件】的快捷键";
        }

        /// <summary>
        /// 快速清仓属性设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void groupBox_Quick_QingCang_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Group hint for closing all of today's positions at once; the price type and
            // beyond-number controls below refine it.
            textBlock_Hint.Text = "◆ 一次性平掉系统中的所有今仓";
        }

        /// <summary>
        /// 快速清仓属性设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label_Quick_QingCang_Price_Type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The label and combo box share this text, which warns about the market-price
            // limitation on one exchange.
            textBlock_Hint.Text = "◆ 清仓时所用的价格类型，特别注意的是上期所定单暂不支持市价";
        }

        /// <summary>
        /// 快速清仓属性设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Others_Quick_QingCang_Price_Type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 清仓时所用的价格类型，特别注意的是上期所定单暂不支持市价";
        }

        /// <summary>
        /// 快速清仓属性设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label_Quick_QingCang_Beyond_Number_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The label, text box and scroll bar share this text. The beyond number matters only
            // for the two price types the hint names.
            textBlock_Hint.Text = "◆ 当【价格类型】选【对盘超价】或【挂单超价】时有效";
        }

        /// <summary>
        /// 快速清仓属性设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Others_Quick_QingCang_Beyond_Number_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 当【价格类型】选【对盘超价】或【挂单超价】时有效";
        }

        /// <summary>
        /// 快速清仓属性设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_Others_Quick_QingCang_Beyond_Number_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 当【价格类型】选【对盘超价】或【挂单超价】时有效";
        }

        /// <summary>
        /// 快速清仓属性设置提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Others_Quick_QingCang_AutoCancel_Flag_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hint for cancelling all resting orders as part of one-click clearing.
            textBlock_Hint.Text = "◆ 【一键清仓】时自动撤掉所有挂单";
        }
        #endregion
    }
}
