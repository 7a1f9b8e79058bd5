/*
 * Event handlers for the order-options pages of the DownWindows settings window. The Click,
 * SelectionChanged and TextChanged handlers for the options only set the shared changedFlag field,
 * and the MouseEnter handlers write a Chinese explanation of the hovered option into
 * textBlock_Hint. The two tab controls restyle their headers and clear that hint when the selected
 * tab changes. The rate-quantity text box is stepped by its scrollbar or the mouse wheel, by 1 or
 * by 0.1 when checkBox_Rate is checked. Most failures are passed to the main window's
 * logException, while the hover handlers swallow them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
namespace CybeRa
{
    /// <summary>
    /// DownWindows.xaml 的交互逻辑
    /// </summary>
    public partial class DownWindows : System.Windows.Window
    {
        /// <summary>
        /// 选中普通下单的取消提示信息
        /// </summary>
        private void checkBox_Normal_Canceled_Notice_Flag_Click(object sender, RoutedEventArgs e)
        {
            // Handlers here only ever set changedFlag to true and never reset it, so it stays true
            // once any option in this file has been touched.
            changedFlag = true;
        }
        /// <summary>
        /// 普通下单后下单栏中的数据是否保留
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_OrderData_Keep_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover handlers overwrite the single shared hint block, so the last control entered
            // decides the text shown until a tab switch clears it.
            textBlock_Hint.Text = "◆ 普通下单后下单栏中的数据是否需要保留";
        }
        private void checkBox_Normal_OrderData_Keep_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }
        /// <summary>
        /// 切换行情合约自动填单时是否使用默认下单数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_AutoFill_UseDefaultNumber_MouseEnter(object sender, MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 切换行情合约时，如果要自动填单，委托数量是否使用默认下单数量";
        }
        private void checkBox_Normal_AutoFill_UseDefaultNumber_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }
        /// <summary>
        /// 选中普通下单的下单后错单提示信息码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_ErrorInfo_Notice_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 选中后当有错误信息时将弹出提示窗口";
        }
        private void checkBox_Normal_ErrorInfo_Notice_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }
        /// <summary>
        /// 选中普通下单的成交后提示信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_FilledInfo_Notice_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 选中后当有成交信息时将弹出提示窗口";
        }
        private void checkBox_Normal_FilledInfo_Notice_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }
        /// <summary>
        /// 选中显示即时消息栏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_ShowMsg_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 选中后当下单模式为左右模式时在主界面的右上部显示即时消息栏";
        }
        private void checkBox_Normal_ShowMsg_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        /// <summary>
        /// 选中后如果普通下单栏选择的买卖方向和点击在买卖按钮上不一致时跟随点击的按钮进行下单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_Order_AutoDirect_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 选中后当普通下单时，如果输入的买卖方向与点击的买卖按钮不一致，自动按照点击的买卖按钮作为买卖方向下单！";
        }
        private void checkBox_Normal_Order_AutoDirect_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }
        //default quantity
        private void Button_SetOrderQuantity_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The default-quantity dialog is modal and owned by main, so ShowDialog blocks
                // this handler until it closes, and hiding it from the taskbar leaves only the
                // owner listed there.
                XiaDanDefault  orderQuantityWindow = new XiaDanDefault();
                orderQuantityWindow.ShowInTaskbar = false;
                orderQuantityWindow.ShowActivated = true;
                orderQuantityWindow.Owner = main;
                orderQuantityWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this logs through main directly rather than the
                // null-checked logException wrapper below.
                main.logException(ex);
            }
        }
        //scrollBar_RateQuantity_Scroll
        private void scrollBar_RateQuantity_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            try
            {
                System.Windows.Controls.Primitives.ScrollBar scrollBar = sender as System.Windows.Controls.Primitives.ScrollBar;
                // The step defaults to 1 and drops to 0.1 when checkBox_Rate is checked, so the
                // scrollbar moves the quantity in units or tenths.
                double changeValue = 1;
                // IsChecked is a nullable bool, so comparing with true treats an indeterminate
                // (null) state the same as unchecked.
                if(checkBox_Rate.IsChecked == true)
                {
                    changeValue = 0.1; 
                }
                // The helper receives the text box, the scrollbar that raised the event and the
                // chosen step, and applies the change.
                CybeRa.common.Utils.textBoxDoubleValueChange(this.textBox_RateQuantity, scrollBar, changeValue);
            }
            catch (Exception ex)
            {
                main.logException(ex);
            }
        }
        //textBox_RateQuantity
        private void textBox_RateQuantity_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void textBox_RateQuantity_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // Wheel direction is encoded for the helper as 1 for a positive Delta (wheel away from
            // the user, e.g. 120), 2 for a negative Delta and 0 when Delta is exactly 0.
            int ways = 0;
            if (e.Delta > 0)
            {
                ways = 1;
            }
            else if (e.Delta < 0)
            {
                ways = 2;
            }
            // The wheel path uses a decimal step, while the scrollbar path uses a double, matching
            // the two different helper methods they call.
            decimal changeAmount = 1;
            if (checkBox_Rate.IsChecked == true)
            {
                changeAmount = (decimal)0.1;
            }
            // The sender is cast with as, so the helper gets null if this handler is ever attached
            // to something other than a TextBox.
            CybeRa.common.Utils.textBoxDoubleValueChangeWheelNotPrice(tb, ways, changeAmount);
        }
        #region "TabControl Size and Color Change"
        private void TabItem_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // The type check guards the cast below, and any exception in this hover styling is
                // silently ignored.
                if (sender == null || !(sender is TabItem)) return;
                TabItem tTabItem = sender as TabItem;
                // Only unselected tabs get the hover colours, so the selected tab keeps the blue
                // bold style set by changeSubTabFontDisplay.
                if (!tTabItem.IsSelected)
                {
                    tTabItem.Background = Brushes.LightGray; ;
                    tTabItem.Foreground = Brushes.Black;
                }
            }
            catch (Exception)
            {
            }
        }

        private void TabItem_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender == null || !(sender is TabItem)) return;
                TabItem tTabItem = sender as TabItem;
                if (!tTabItem.IsSelected)
                {
                    // Leaving an unselected tab restores the window's shared background and tab
                    // foreground constants, undoing the hover colours.
                    tTabItem.Background = CybeRa.common.Constants.window_Background;
                    tTabItem.Foreground = CybeRa.common.Constants.tabControl_Foreground;
                }
            }
            catch (Exception)
            {
            }
        }
        private void textBox_RateQuantity_LostFocus(object sender, RoutedEventArgs e)
        {
            // Runs when the rate quantity box loses focus, whether the value was typed, scrolled
            // or wheeled in.
            validateIntegerQuantity((TextBox)sender, true);
        }

        private void tabcontrol_normal_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The headers are restyled first and then the hint is cleared, so text from the
            // previous page does not stay visible on the new one.
            changeSubTabFontDisplay(this.tabcontrol_normal);
            clearHint();
        }
        private void changeSubTabFontDisplay(TabControl tabcontrol)
        {
            try
            {
                //FontWeights .Bold .Medium  .Normal
                int i = tabcontrol.SelectedIndex;
                // For example, with three tabs and SelectedIndex 1, tab 1 becomes blue and bold
                // while tabs 0 and 2 become black and normal. If SelectedIndex is -1, every tab is
                // reset to black and normal. Every item is cast to TabItem, so any other item type
                // throws, and the exception is caught and logged.
                for (int idx = 0; idx < tabcontrol.Items.Count; idx++)
                {
                    if (i == idx)
                    {
                        ((TabItem)(tabcontrol.Items[idx])).Foreground = Brushes.Blue;
                        ((TabItem)(tabcontrol.Items[idx])).FontWeight = System.Windows.FontWeights.Bold;
                    }
                    else
                    {
                        ((TabItem)(tabcontrol.Items[idx])).Foreground = Brushes.Black;
                        ((TabItem)(tabcontrol.Items[idx])).FontWeight = System.Windows.FontWeights.Normal;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception goes to the null-checked wrapper, so a styling failure never
                // escapes the SelectionChanged handler.
                logException(e);
            }
        }
        public void logException(Exception ex)
        {
            // When main has not been set, the exception is dropped instead of being logged.
            if (main != null)
            {
                main.logException(ex);
            }
        }

        #endregion

        private void tabcontrol_quick_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This does the same work as the normal tab handler, but applied to
            // TabControl_quickorder.
            changeSubTabFontDisplay(TabControl_quickorder);
            clearHint();
        }
        private void clearHint()
        {
            // The hint is only cleared once the window has loaded, so selection events raised
            // while the window is still being built do not touch textBlock_Hint.
            if (this.IsLoaded)
            {
                textBlock_Hint.Text = "";//clear the hint
            }
        }

        private void checkBox_Normal_InnerHold_TwoRecord_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // This explains the option that shows long and short positions on domestic
                // contracts as two separate records.
                textBlock_Hint.Text = "◆ 选中时内盘合约持仓的多仓和空仓分2条数据显示！";
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// checkBox_Normal_LME_HoldNotice_Flag_MouseEnter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_LME_HoldNotice_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                textBlock_Hint.Text = "◆ 选中则如果有LME隔夜持仓时每次登录系统弹框提示调期！";
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 普通下单栏只显示一个确定下单按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_Order_ConfirmButton_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                textBlock_Hint.Text = "◆ 选中则普通下单栏只显示一个确定下单按钮！";
            }
            catch (Exception)
            {
            }
        }
        private void checkBox_Normal_Order_ConfirmButton_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }
        /// <summary>
        /// 下单模式默认类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label81_MouseEnter(object sender, MouseEventArgs e)
        {
            // The label reuses the combo box's hover handler, passing null arguments, which that
            // handler never reads, so both controls show the same hint.
            comboBox_Normal_DefaultOrder_Type_MouseEnter(null, null);
        }
        private void comboBox_Normal_DefaultOrder_Type_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                textBlock_Hint.Text = "◆ 设置普通下单时默认的下单类型！";
            }
            catch (Exception)
            {
            }
        }
        private void comboBox_Normal_DefaultOrder_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any change of the default order type marks the settings as changed, even when the
            // same item is chosen again.
            changedFlag = true;
        }
        /// <summary>
        /// 选中时需要将有持仓的记录分多仓和空仓两条过来的显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_Normal_InnerHold_TwoRecord_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }
        private void checkBox_Normal_KuiSun_AutoForceClose_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // This hint describes automatic market-price forced closing once the trading day's
                // base-currency loss reaches a set amount, noting that LME and HKEX are not
                // supported.
                textBlock_Hint.Text = "◆ 选中时当前交易日内基币亏损达到指定的金额，客户端将自动市价强平(LME和HKEX市场不支持)，并且不能继续交易！";
            }
            catch (Exception)
            {
            }
        }
        private void checkBox_Normal_KuiSun_AutoForceClose_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_Modify_Notice_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                textBlock_Hint.Text = "◆ 选中后改单成功信息需要弹框提示,否则不提示";
            }
            catch (Exception)
            {
            }
        }
        private void checkBox_Normal_Modify_Notice_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }


        private void checkBox_Normal_Strategy_AutoPingCang_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // This hint covers custom strategy orders: if the passive leg's order fails, the
                // active leg is closed at a tradable market price.
                textBlock_Hint.Text = "◆ 选中后自定义策略单被动腿下单如果失败，即时以市场能成交的价格对主动腿平仓,否则不平仓";
            }
            catch (Exception)
            {
            }
        }
        private void checkBox_Normal_Strategy_AutoPingCang_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }
        private void textBox_Normal_ChangeFocus_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each text edit in this box sets changedFlag, including edits that end with the
            // original value restored.
            changedFlag = true;
        }

        private void checkBox_Normal_Price_AutoFormat_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // This hint describes price auto-formatting on focus loss when the entered price
                // is above five times or below one fifth of the latest price.
                textBlock_Hint.Text = "◆ 选中时当光标离开委托价格的场合，输入的委托价格如果大于该合约的最新价的五倍或者小于该合约的最新价的五分之一，将自动格式化。";
            }
            catch (Exception)
            {
            }
        }

        private void checkBox_Normal_Price_AutoFormat_Flag_Click(object sender, RoutedEventArgs e)
        {
            // This is the last option handler, and like the others it only records that a change
            // was made.
            changedFlag = true;
        }
    }
}
