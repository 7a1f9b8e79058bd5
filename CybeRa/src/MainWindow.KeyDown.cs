/*
 * Handles keyboard input for the trading window. The window-level KeyDown handler decides for each
 * press whether to consume it (Handled = true) or let it keep routing. It bases that choice on
 * which order panel is showing, which control has focus, and the hotkey names stored in
 * xiadanInfo. A hotkey name is turned into a WPF Key through keybordMap, and in most checks also
 * through littleKeybordMap, and a press matches when a lookup yields that Key. StackPanel_Order2's
 * visibility picks which set of controls (the ones suffixed 2, or the unsuffixed ones) each focus
 * test reads. Every non-empty method catches all exceptions and logs them, so no exception escapes
 * an event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using CommonClassLib;
using System.Windows.Resources;
using System.Windows.Threading;
using ActivityLibraryComFunction;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// 开平手动切换.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_KaiPing_KeyUp(object sender, KeyEventArgs e)
        {
            // Three independent checks, not an else-if chain: each looks up its setting in
            // keybordMap only and, on a match, overwrites the label. If two settings resolve to
            // the same Key, the later check wins, so a key bound to both 平仓 and 平今 leaves 平今
            // shown.
            try
            {
                // The null test guards the (Key) unbox against a missing or null entry; a stored
                // value that is not a Key would still throw InvalidCastException and land in the
                // catch.
                object obj_Key = null;
                //开仓
                if (keybordMap.TryGetValue(xiadanInfo.nomal_KaiCang, out obj_Key) && obj_Key != null)
                {
                    if (e.Key == (Key)obj_Key)
                    {
                        // Open is shown bold red, while both close variants below are shown bold
                        // green, so the colour alone separates open from close.
                        this.textBox_KaiPing.Text = "开仓";
                        this.textBox_KaiPing.FontWeight = FontWeights.Bold;
                        this.textBox_KaiPing.Foreground = Brushes.Red;
                    }
                }

                // Cleared before the next lookup; a failed TryGetValue also sets it to null, which
                // the null test then rejects.
                obj_Key = null;
                //平仓
                if (keybordMap.TryGetValue(xiadanInfo.nomal_PingCang, out obj_Key) && obj_Key != null)
                {
                    if (e.Key == (Key)obj_Key)
                    {
                        this.textBox_KaiPing.Text = "平仓";
                        this.textBox_KaiPing.FontWeight = FontWeights.Bold;
                        this.textBox_KaiPing.Foreground = Brushes.Green;
                    }
                }

                obj_Key = null;
                //平今
                if (keybordMap.TryGetValue(xiadanInfo.nomal_PingCang_Today, out obj_Key) && obj_Key != null)
                {
                    if (e.Key == (Key)obj_Key)
                    {
                        this.textBox_KaiPing.Text = "平今";
                        this.textBox_KaiPing.FontWeight = FontWeights.Bold;
                        this.textBox_KaiPing.Foreground = Brushes.Green;
                    }
                }
            }
            catch (Exception ex)
            {
                // The whole exception is concatenated into one SYSTEMERROR entry; any label change
                // made before the throw stays on screen.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void textBox_HeYue_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void textBox_HeYue_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 合约下拉列表显示.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_HeYue_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Arrow keys fall into empty branches and keep whatever Handled state they arrived
                // with.
                if (e.Key == Key.Right || e.Key == Key.Down)
                {
                }
                else if (e.Key == Key.Left || e.Key == Key.Up)
                {
                }
                else
                {
                    // Only in quick mode is Handled written; with the box unchecked or
                    // indeterminate, the event's state is not touched here.
                    if (checkBox_Quick.IsChecked == true)
                    {
                        // Every non-arrow key is explicitly left unhandled, so it keeps routing to
                        // later handlers.
                        e.Handled = false;
                    }
                }


            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void textBox_HeYue_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Same branch structure as the KeyDown handler above, applied to the key release.
                if (e.Key == Key.Right || e.Key == Key.Down)
                {
                }
                else if (e.Key == Key.Left || e.Key == Key.Up)
                {
                }
                else
                {
                    if (checkBox_Quick.IsChecked == true)
                    {
                        e.Handled = false;
                    }
                }


            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void dataGrid_HangQing_LostFocus(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// 回车快捷键.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // While loadDataFlag is true, no shortcut runs: the key is left unhandled and the
                // method exits before any focus or hotkey test.
                if (loadDataFlag == true)
                {
                    e.Handled = false;
                    return;
                }
                // Rate box first: when it has focus, Return moves focus to the quote grid and is
                // consumed, and every other key passes through unhandled. Returning in both cases
                // means no hotkey check below can capture a key typed into the rate box.
                if (StackPanel_Order2.Visibility == Visibility.Visible)
                {
                    if (textBox_Rate2.IsFocused)
                    {
                        if (e.Key == Key.Return)
                        {
                            this.dataGrid_HangQing.Focus();
                            e.Handled = true;
                        }
                        else
                        {
                            e.Handled = false;
                        }
                        return;
                    }
                }
                else
                {
                    // Same rule for the first layout's rate box, used whenever panel 2 is not
                    // Visible.
                    if (textBox_Rate.IsFocused)
                    {
                        if (e.Key == Key.Return)
                        {
                            this.dataGrid_HangQing.Focus();
                            e.Handled = true;
                        }
                        else
                        {
                            e.Handled = false;
                        }
                        return;
                    }
                }


                // A key bound to "-" in keybordMap is left unhandled while a price,
                // condition-price, quantity or buy/sell box of the active layout has focus.
                // Returning here comes before the quick-key checks, so those checks cannot consume
                // it.
                if (StackPanel_Order2.Visibility == Visibility.Visible)
                {
                    if (textBox_JiaGe2.IsFocused || textBox_Condition_Price2.IsFocused || textBox_ShuLiang2.IsFocused || textBox_MaiMai2.IsFocused || textBox_Rate2.IsFocused)
                    {
                        object obj_Key = null;
                        // Only keybordMap is consulted for "-", so a binding present only in
                        // littleKeybordMap does not get this pass-through.
                        if (keybordMap.TryGetValue("-", out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = false;
                            return;
                        }
                    }
                }
                else
                {
                    if (textBox_JiaGe.IsFocused || textBox_Condition_Price.IsFocused || textBox_ShuLiang.IsFocused || textBox_MaiMai.IsFocused || textBox_Rate.IsFocused)
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue("-", out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = false;
                            return;
                        }
                    }
                }

                // The Ctrl state is read from WinForms Control.ModifierKeys, the live modifier
                // state, rather than from the WPF event arguments. Ctrl+L runs the system-lock
                // menu handler with null arguments and returns with the key unhandled.
                if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) != 0 && e.Key == Key.L)
                {
                    MenuItem_SystemLock_Click(null, null);
                    e.Handled = false;
                    return;
                }

                //开仓.
                if (e.Key == Key.F1)
                {
                    // F1 to F7 and the letters K, T and Y are consumed here and nothing else is
                    // done with them. The chain has no return, so the hotkey checks below still
                    // run and may set Handled again.
                    e.Handled = true;
                }//平仓.
                else if (e.Key == Key.F2)
                {
                    e.Handled = true;
                }//平今.
                else if (e.Key == Key.F3)
                {
                    e.Handled = true;
                }//走势.
                else if (e.Key == Key.F4)
                {
                    e.Handled = true;
                }//K线.
                else if (e.Key == Key.F5)
                {
                    e.Handled = true;
                }//撤开.
                else if (e.Key == Key.F6)
                {
                    e.Handled = true;
                }//撤平.
                else if (e.Key == Key.F7)
                {
                    e.Handled = true;
                }//查询委托.
                else if (e.Key == Key.K)
                {
                    // Letters are matched by Key alone with no modifier test, so Shift+K or Ctrl+K
                    // is consumed the same way as K.
                    e.Handled = true;
                }//买卖切换.
                else if (e.Key == Key.T)
                {
                    e.Handled = true;
                }//行情/交易切换
                else if (e.Key == Key.Y)
                {
                    e.Handled = true;
                }
                else if (e.Key == Key.Return)
                {
                    // Return is consumed only when one of the listed order-entry controls of the
                    // active layout has focus; anywhere else, it is left as it arrived.
                    if (StackPanel_Order2.Visibility == Visibility.Visible)
                    {
                        if (comboBox_Jiaoyisuo2.IsFocused || comboBox_Commodity2.IsFocused || comboBox_Heyue2.IsFocused
                            || textBox_JiaGe2.IsFocused || textBox_Rate2.IsFocused || textBox_MaiMai2.IsFocused || textBox_ShuLiang2.IsFocused || comboBox_Validate2.IsFocused)
                        {
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        if (comboBox_Jiaoyisuo.IsFocused || comboBox_Commodity.IsFocused || comboBox_Heyue.IsFocused
                            || textBox_JiaGe.IsFocused || textBox_Rate.IsFocused || textBox_MaiMai.IsFocused || textBox_ShuLiang.IsFocused || comboBox_Validate.IsFocused)
                        {
                            e.Handled = true;
                        }
                    }
                }

                // && binds tighter than ||, so this reads as (panel 2 Hidden and Quick checked) or
                // (panel 2 Visible and Quick2 checked). With panel 2 Collapsed neither side holds,
                // and the normal-mode branch below runs instead.
                if (StackPanel_Order2.Visibility == Visibility.Hidden && checkBox_Quick.IsChecked == true
                    || StackPanel_Order2.Visibility == Visibility.Visible && checkBox_Quick2.IsChecked == true)
                {
                    // Each of the fourteen quick-order settings follows one pattern. A setting
                    // that is blank after Trim is skipped. Otherwise its name is looked up in
                    // keybordMap, then in littleKeybordMap, and the press is consumed if either
                    // lookup yields e.Key. A null setting throws at Trim, which jumps to the catch
                    // and skips every check after it.
                    string keyBuy_SalePrice_1 = this.xiadanInfo.quick_Buy_SalePrice_1;
                    if (!keyBuy_SalePrice_1.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        // The else-if also runs when keybordMap holds the name but bound to a
                        // different Key, so a name present in both maps matches either of its two
                        // keys.
                        if (keybordMap.TryGetValue(keyBuy_SalePrice_1, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keyBuy_SalePrice_1, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }

                    // Settings are tested one after another with no early exit, so several
                    // settings sharing a key all resolve to the same outcome: consumed.
                    string keyBuy_SalePrice_2 = this.xiadanInfo.quick_Buy_SalePrice_2;
                    if (!keyBuy_SalePrice_2.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue(keyBuy_SalePrice_2, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keyBuy_SalePrice_2, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }

                    string keyBuy_SalePrice_3 = this.xiadanInfo.quick_Buy_SalePrice_3;
                    if (!keyBuy_SalePrice_3.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue(keyBuy_SalePrice_3, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keyBuy_SalePrice_3, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }

                    // The Sale_BuyPrice group has three settings, matching the Buy_SalePrice group
                    // above.
                    string keySale_BuyPrice_1 = this.xiadanInfo.quick_Sale_BuyPrice_1;
                    if (!keySale_BuyPrice_1.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue(keySale_BuyPrice_1, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keySale_BuyPrice_1, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }

                    string keySale_BuyPrice_2 = this.xiadanInfo.quick_Sale_BuyPrice_2;
                    if (!keySale_BuyPrice_2.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue(keySale_BuyPrice_2, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keySale_BuyPrice_2, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }

                    string keySale_BuyPrice_3 = this.xiadanInfo.quick_Sale_BuyPrice_3;
                    if (!keySale_BuyPrice_3.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue(keySale_BuyPrice_3, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keySale_BuyPrice_3, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }

                    // The Buy_BuyPrice group and the Sale_SalePrice group below have four settings
                    // each, against three for the two groups above.
                    string keyBuy_BuyPrice_1 = this.xiadanInfo.quick_Buy_BuyPrice_1;
                    if (!keyBuy_BuyPrice_1.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue(keyBuy_BuyPrice_1, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keyBuy_BuyPrice_1, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }

                    string keyBuy_BuyPrice_2 = this.xiadanInfo.quick_Buy_BuyPrice_2;
                    if (!keyBuy_BuyPrice_2.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue(keyBuy_BuyPrice_2, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keyBuy_BuyPrice_2, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }


                    string keyBuy_BuyPrice_3 = this.xiadanInfo.quick_Buy_BuyPrice_3;
                    if (!keyBuy_BuyPrice_3.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue(keyBuy_BuyPrice_3, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keyBuy_BuyPrice_3, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }


                    string keyBuy_BuyPrice_4 = this.xiadanInfo.quick_Buy_BuyPrice_4;
                    if (!keyBuy_BuyPrice_4.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue(keyBuy_BuyPrice_4, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keyBuy_BuyPrice_4, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }

                    // A match only ever sets Handled to true; no quick-key check clears a value
                    // set earlier in this handler.
                    string keySale_SalePrice_1 = this.xiadanInfo.quick_Sale_SalePrice_1;
                    if (!keySale_SalePrice_1.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue(keySale_SalePrice_1, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keySale_SalePrice_1, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }


                    string keySale_SalePrice_2 = this.xiadanInfo.quick_Sale_SalePrice_2;
                    if (!keySale_SalePrice_2.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue(keySale_SalePrice_2, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keySale_SalePrice_2, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }
                    string keySale_SalePrice_3 = this.xiadanInfo.quick_Sale_SalePrice_3;
                    if (!keySale_SalePrice_3.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue(keySale_SalePrice_3, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keySale_SalePrice_3, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }

                    string keySale_SalePrice_4 = this.xiadanInfo.quick_Sale_SalePrice_4;
                    if (!keySale_SalePrice_4.Trim().Equals(""))
                    {
                        object obj_Key = null;
                        if (keybordMap.TryGetValue(keySale_SalePrice_4, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                        else if (littleKeybordMap.TryGetValue(keySale_SalePrice_4, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                        {
                            e.Handled = true;
                        }
                    }
                }
                else
                {
                    // Outside quick mode, the open, close and close-today keys are consumed only
                    // while textBox_KaiPing has focus; with focus elsewhere they pass through here
                    // untouched.
                    if(this.textBox_KaiPing.IsFocused)
                    {
                        // Unlike textBox_KaiPing_KeyUp, which reads only keybordMap, this also
                        // accepts the littleKeybordMap binding. A key bound only there is
                        // therefore consumed on press but writes no label on release.
                        string keyNomal_KaiCang = this.xiadanInfo.nomal_KaiCang;
                        if (!keyNomal_KaiCang.Trim().Equals(""))
                        {
                            object obj_Key= null;
                            if (keybordMap.TryGetValue(keyNomal_KaiCang, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                            {
                                e.Handled = true;
                            }
                            else if (littleKeybordMap.TryGetValue(keyNomal_KaiCang, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                            {
                                e.Handled = true;
                            }
                        }

                        string keyNomal_PingCang = this.xiadanInfo.nomal_PingCang;
                        if (!keyNomal_PingCang.Trim().Equals(""))
                        {
                            object obj_Key = null;
                            if (keybordMap.TryGetValue(keyNomal_PingCang, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                            {
                                e.Handled = true;
                            }
                            else if (littleKeybordMap.TryGetValue(keyNomal_PingCang, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                            {
                                e.Handled = true;
                            }
                        }

                        string keyNomal_PingCang_Today = this.xiadanInfo.nomal_PingCang_Today;
                        if (!keyNomal_PingCang_Today.Trim().Equals(""))
                        {
                            object obj_Key = null;
                            if (keybordMap.TryGetValue(keyNomal_PingCang_Today, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                            {
                                e.Handled = true;
                            }
                            else if (littleKeybordMap.TryGetValue(keyNomal_PingCang_Today, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                            {
                                e.Handled = true;
                            }
                        }
                    }
                }

                // The cancel-open, cancel-close and QingCang settings are checked in every mode
                // and regardless of which control has focus, after the mode-specific checks above.
                string keyCancel_KaiCang = this.xiadanInfo.quick_Cancel_KaiCang;
                if (!keyCancel_KaiCang.Trim().Equals(""))
                {
                    object obj_Key = null;
                    // Same two-map lookup as the quick-order settings; a blank setting disables
                    // this hotkey, and a null one throws into the catch.
                    if (keybordMap.TryGetValue(keyCancel_KaiCang, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                    {
                        e.Handled = true;
                    }
                    else if (littleKeybordMap.TryGetValue(keyCancel_KaiCang, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                    {
                        e.Handled = true;
                    }
                }

                string keyCancel_PingCang = this.xiadanInfo.quick_Cancel_PingCang;
                if (!keyCancel_PingCang.Trim().Equals(""))
                {
                    object obj_Key = null;
                    if (keybordMap.TryGetValue(keyCancel_PingCang, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                    {
                        e.Handled = true;
                    }
                    else if (littleKeybordMap.TryGetValue(keyCancel_PingCang, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                    {
                        e.Handled = true;
                    }
                }

                //全部撤单、选中撤单.
                string keyQingCang = this.xiadanInfo.Others_Quick_QingCang;
                if (!keyQingCang.Trim().Equals(""))
                {
                    object obj_Key = null;
                    if (keybordMap.TryGetValue(keyQingCang, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                    {
                        e.Handled = true;
                    }
                    else if (littleKeybordMap.TryGetValue(keyQingCang, out obj_Key) && obj_Key != null && e.Key == (Key)obj_Key)
                    {
                        e.Handled = true;
                    }
                }

                //客户端->上一个指针.
                if (e.Key == Key.Left)
                {
                    // Arrow keys take their Handled value from getKeyDownHandle, replacing
                    // whatever the checks above set. An arrow key that is also bound as a hotkey
                    // is therefore consumed only if getKeyDownHandle returns true.
                    e.Handled = getKeyDownHandle(e);
                }
                else if (e.Key == Key.Right)
                {
                    e.Handled = getKeyDownHandle(e);
                }

                //客户端->对当前选中的item,上移一行.
                if (e.Key == Key.Up)
                {
                    // Left/Right and Up/Down are separate if-chains, but each key can match at
                    // most one branch across both, so getKeyDownHandle is called at most once per
                    // press.
                    e.Handled = getKeyDownHandle(e);
                }
                else if (e.Key == Key.Down)
                {
                    e.Handled = getKeyDownHandle(e);
                }
                else if (e.Key == Key.Tab)
                {
                    // This else-if belongs to the Up/Down chain. Tab is consumed in every state
                    // that reaches this point; Tab pressed in a focused rate box never does,
                    // because that branch returned earlier with the key unhandled.
                    e.Handled = true;
                }

            }
            catch (Exception ex)
            {
                // Any exception, such as a null setting at Trim or a non-Key map value at a cast,
                // ends processing with Handled as it stood at the throw.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }


        /// <summary>
        /// 判断光标是否在下单界面的item上.
        /// </summary>
        /// <returns></returns>
        private bool isFocusAtOrderItem()
        {
            // Reports whether any order-entry control of the active layout has focus. The two
            // control lists differ at the end: the second layout checks its buy and sell images,
            // the first checks the buy and sell group boxes.
            try
            {
                //当下单界面变成第二种模式时.
                if (StackPanel_Order2.Visibility == Visibility.Visible)
                {
                    // StackPanel_Order2 being Visible selects the suffixed controls; any other
                    // visibility, Hidden or Collapsed, falls to the first layout's list.
                    if (comboBox_Jiaoyisuo2.IsFocused || comboBox_Commodity2.IsFocused || comboBox_Heyue2.IsFocused || 
                        textBox_MaiMai2.IsFocused || comboBox_KaiPing2.IsFocused || comboBox_Price_Type2.IsFocused ||
                        textBox_JiaGe2.IsFocused || textBox_ShuLiang2.IsFocused || textBox_Condition_Price2.IsFocused ||
                         comboBox_Validate2.IsFocused || image_Buy2.IsFocused || image_Sale2.IsFocused || button_JiaoYi_Confirm2.IsFocused)
                    {
                        return true;
                    }
                }
                else
                {
                    if (comboBox_Jiaoyisuo.IsFocused || comboBox_Commodity.IsFocused|| comboBox_Heyue.IsFocused ||
                        textBox_MaiMai.IsFocused || comboBox_KaiPing.IsFocused || comboBox_Price_Type.IsFocused||
                        textBox_JiaGe.IsFocused || textBox_ShuLiang.IsFocused || textBox_Condition_Price.IsFocused ||
                        comboBox_Validate.IsFocused || button_JiaoYi_Confirm.IsFocused || GroupBox_Order_Buy.IsFocused || GroupBox_Order_Sale.IsFocused)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // A failure is logged and treated as "not focused" by falling through to return
                // false.
                logException(e);
            }

            return false;
        }

    }
}
