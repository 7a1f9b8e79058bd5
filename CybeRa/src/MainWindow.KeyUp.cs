/*
 * Turns key releases anywhere in the main window into order-entry actions for whichever of two
 * order panels is active. The active panel is chosen on each key by whether StackPanel_Order2 is
 * visible. A key passes through fixed stages in order: rate-box capture, quick-mode focus
 * redirection, arrow and Tab navigation through changeXiaDanFocus, built-in shortcuts (F1–F7, K,
 * B, S, Return), minus blocking, and then user-configured hotkeys. Configured hotkeys are key-name
 * strings held in xiadanInfo, resolved to Key values through keybordMap and then littleKeybordMap.
 * Several stages can act on one press because most of them do not return early; an exception ends
 * processing and is logged.
 */
using System;
using System.Diagnostics;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ActivityLibraryComFunction;
using CybeRa.common;
using ClassLibrarySocket;
using CommonClassLib;
using CommonFunction;
using Forms = System.Windows.Forms;
using WpfPicture;
using ClassLibraryGlobalValue;
using System.Windows.Threading;
using System.Windows.Markup;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        //窗口键盘点击事件
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Everything runs inside one try block. An exception at any stage, such as an
            // out-of-range tab index, a null configured key name or a map value that is not a Key,
            // stops the remaining stages for this key. The catch at the end logs it instead of
            // letting it leave the event handler.
            try
            {
                // This panel test recurs throughout the method. Visible means every control whose
                // name ends in 2 is used; any other visibility means the unsuffixed set is used.
                // Here it picks which rate box may capture the key.
                if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                {
                    // While the rate box has focus, the method returns after this block. Keys
                    // typed there never reach arrow navigation, the letter shortcuts such as B or
                    // S, or any configured hotkey.
                    if (this.textBox_Rate2.IsFocused)
                    {
                        if (e.Key == Key.Return)
                        {
                            // Return is the way out of the rate box: focus moves to the quote
                            // grid, and later key releases are then processed by the stages below.
                            dataGrid_HangQing.Focus();
                            e.Handled = false;
                        }
                        else
                        {
                            // Any other key is marked handled, so outer KeyUp handlers that skip
                            // handled events ignore it.
                            e.Handled = true;
                        }
                        return;
                    }
                }
                else
                {
                    // Same capture for the first panel's rate box, which applies whenever
                    // StackPanel_Order2 is not visible.
                    if (this.textBox_Rate.IsFocused)
                    {
                        if (e.Key == Key.Return)
                        {
                            // Both branches here end with the event marked handled. For this box,
                            // Return and other keys differ only in that Return moves focus to the
                            // quote grid.
                            dataGrid_HangQing.Focus();
                            e.Handled = true;
                        }
                        else
                        {
                            e.Handled = true;
                        }
                        return;
                    }
                }


                // Quick mode is read from the checkbox of the active panel. The first clause tests
                // for Hidden rather than not-Visible, so with a Collapsed panel neither clause
                // holds. The key is then treated as in normal mode, both here and in the hotkey
                // section further down.
                if ((StackPanel_Order2.Visibility == System.Windows.Visibility.Hidden && this.checkBox_Quick.IsChecked == true) || (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible && this.checkBox_Quick2.IsChecked == true))
                {
                    // In quick mode, focus is moved off the order fields before any key matching,
                    // so the IsFocused checks below see the new target. The chain tries the tabs
                    // in a fixed order and focuses the grid of the first tab that is selected and
                    // has a selected row; a SelectedIndex of -1 means no row. Example:
                    // tabItem_ChiCang selected with row 2 chosen focuses dataGrid_ChiCang, but
                    // with no row chosen the chain falls through to the quote grid.
                    if (this.tabItem_WeiTuo.IsSelected && this.dataGrid_WeiTuo.SelectedIndex >= 0)
                    {
                        this.dataGrid_WeiTuo.Focus();
                    }
                    else if (this.tabItem_GuaDan.IsSelected && this.dataGrid_GuaDan.SelectedIndex >= 0)
                    {
                        this.dataGrid_GuaDan.Focus();
                    }
                    else if (this.tabItem_ChengJiao_Total.IsSelected && this.dataGrid_ChengJiao.SelectedIndex >= 0)
                    {
                        this.dataGrid_ChengJiao.Focus();
                    }
                    else if (this.tabItem_ChengJiao_SubTotal.IsSelected && this.dataGrid_ChengJiao_SubTotal.SelectedIndex >= 0)
                    {
                        this.dataGrid_ChengJiao_SubTotal.Focus();
                    }
                    else if (this.tabItem_ChengJiao_Detail.IsSelected && this.dataGrid_ChengJiao_Detail.SelectedIndex >= 0)
                    {
                        this.dataGrid_ChengJiao_Detail.Focus();
                    }
                    else if (this.tabItem_ChengJiao_Self.IsSelected && this.dataGrid_ChengJiao_Self.SelectedIndex >= 0)
                    {
                        this.dataGrid_ChengJiao_Self.Focus();
                    }
                    else if (this.tabItem_ChiCang.IsSelected && this.dataGrid_ChiCang.SelectedIndex >= 0)
                    {
                        this.dataGrid_ChiCang.Focus();
                    }
                    else if (this.tabItem_ZiJin.IsSelected && this.dataGrid_ZiJin.SelectedIndex >= 0)
                    {
                        this.dataGrid_ZiJin.Focus();
                    }
                    else
                    {
                        // This fallback is reached when no selected tab has a selected row in its
                        // grid, including when the selected tab's grid is empty.
                        this.dataGrid_HangQing.Focus();
                    }
                }

                //方向左键
                if (e.Key == Key.Left || e.Key == Key.Right)
                {
                    // Arrow keys pass a direction name to changeXiaDanFocus and do not return. The
                    // same key still goes through every check that follows, including the
                    // configured hotkeys, so a hotkey bound to an arrow key runs in addition to
                    // the focus move.
                    if (e.Key == Key.Left)
                    {
                        changeXiaDanFocus("Left");
                    }
                    else if (e.Key == Key.Right)
                    {
                        changeXiaDanFocus("Right");
                    }
                }

                //方向向上向下键
                if (e.Key == Key.Up || e.Key == Key.Down)
                {
                    // Up and Down follow the same pattern; what each direction means for focus is
                    // decided entirely inside changeXiaDanFocus.
                    if (e.Key == Key.Up)
                    {
                        changeXiaDanFocus("Up");
                    }
                    else if (e.Key == Key.Down)
                    {
                        changeXiaDanFocus("Down");
                    }
                }

                //TAB键
                if (e.Key == Key.Tab)
                {
                    // Tab is passed as its own direction name rather than being mapped to one of
                    // the arrow directions.
                    changeXiaDanFocus("Tab");
                }

                // F1 through F7 and the letter keys form one else-if chain, so only one of these
                // shortcuts acts on each key. Menu and button click handlers are called directly
                // with a null sender and null event arguments.
                if (e.Key == Key.F1)
                {
                    //的合约查询
                    MenuItem_QuickFindContract_Click(null, null);
                }
                else if (e.Key == Key.F2)
                {
                    // F2 to F7 pick query tabs counted back from the end of tabControl_ChaXun: F2
                    // is the last item, F3 the second last, and so on up to F7 at Count - 6.
                    // Example: with 8 items, F2 uses index 7 and F7 uses index 2. With fewer than
                    // six items the higher keys compute a negative index, the indexer throws, and
                    // the catch logs it. An item that is not a TabItem is passed on as null by the
                    // as cast.
                    changeTabFontDisplay(this.tabControl_ChaXun.Items[this.tabControl_ChaXun.Items.Count - 1] as TabItem);
                }
                else if (e.Key == Key.F3)
                {
                    changeTabFontDisplay(this.tabControl_ChaXun.Items[this.tabControl_ChaXun.Items.Count - 2] as TabItem);
                }
                else if (e.Key == Key.F4)
                {
                    changeTabFontDisplay(this.tabControl_ChaXun.Items[this.tabControl_ChaXun.Items.Count - 3] as TabItem);
                }
                else if (e.Key == Key.F5)
                {
                    changeTabFontDisplay(this.tabControl_ChaXun.Items[this.tabControl_ChaXun.Items.Count - 4] as TabItem);
                }
                else if (e.Key == Key.F6)
                {
                    changeTabFontDisplay(this.tabControl_ChaXun.Items[this.tabControl_ChaXun.Items.Count - 5] as TabItem);
                }
                else if (e.Key == Key.F7)
                {
                    changeTabFontDisplay(this.tabControl_ChaXun.Items[this.tabControl_ChaXun.Items.Count - 6] as TabItem);
                }
                else if (e.Key == Key.K)
                {
                    // K toggles quick mode on the active panel whatever control has focus,
                    // including the order text boxes. IsChecked is compared with true, so an
                    // indeterminate null value counts as unchecked and becomes true.
                    if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                    {
                        if (this.checkBox_Quick2.IsChecked == true)
                        {
                            this.checkBox_Quick2.IsChecked = false;
                        }
                        else
                        {
                            this.checkBox_Quick2.IsChecked = true;
                        }
                        // The change routine is called after IsChecked has been updated, so it
                        // sees the new state rather than the old one.
                        do_quick2_checkbox_changed();
                    }
                    else
                    {
                        if (this.checkBox_Quick.IsChecked == true)
                        {
                            this.checkBox_Quick.IsChecked = false;
                        }
                        else
                        {
                            this.checkBox_Quick.IsChecked = true;
                        }
                        do_quick_checkbox_changed();
                    }
                }
                else if (e.Key == Key.T)
                {
                }
                else if (e.Key == Key.B)//买
                {
                    // B places a buy through the active panel's buy button handler. This happens
                    // only when xiadanInfo is set and Normal_Order_ConfirmButton_Flag is not the
                    // string "1"; with that flag set, B and S do nothing here. Like K, this
                    // shortcut does not check which control has focus.
                    if (xiadanInfo != null && xiadanInfo.Normal_Order_ConfirmButton_Flag != "1")
                    {
                        if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                        {
                            Button_JiaoYi_Buy2_Click(null, null);
                        }
                        else
                        {
                            Button_JiaoYi_Buy_Click(null, null);
                        }
                    }
                }
                else if (e.Key == Key.S)//卖
                {
                    // S mirrors B: it routes to the active panel's sell button handler under the
                    // same xiadanInfo and flag condition.
                    if (xiadanInfo != null && xiadanInfo.Normal_Order_ConfirmButton_Flag != "1")
                    {
                        if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                        {
                            Button_JiaoYi_Sale2_Click(null, null);
                        }
                        else
                        {
                            Button_JiaoYi_Sale_Click(null, null);
                        }
                    }
                }
                else if (e.Key == Key.Return)
                {
                    // Return moves focus through the active panel's order form one field per
                    // press, or submits the order once an order target has focus.
                    if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                    {
                        // In quick mode the method returns at once. Return then never reaches the
                        // minus check or any configured hotkey, including the cancel and
                        // clear-position keys at the end.
                        if (this.checkBox_Quick2.IsChecked == true)
                        {
                            return;
                        }

                        // Fixed field order: exchange, commodity, contract, direction, price type,
                        // price, quantity, condition price, validity, then the confirm button or
                        // the order image. Price and condition price are skipped when disabled.
                        // Example: if the price type has left textBox_JiaGe2 disabled, Return on
                        // the price type goes straight to quantity.
                        if (this.comboBox_Jiaoyisuo2.IsFocused || this.comboBox_Commodity2.IsFocused || this.comboBox_Heyue2.IsFocused || this.textBox_JiaGe2.IsFocused || this.comboBox_Price_Type2.IsFocused || this.textBox_MaiMai2.IsFocused
                            || this.textBox_ShuLiang2.IsFocused || this.textBox_Condition_Price2.IsFocused || this.comboBox_Validate2.IsFocused)
                        {
                            if (this.comboBox_Jiaoyisuo2.IsFocused)
                            {
                                this.comboBox_Commodity2.Focus();
                            }
                            else if (this.comboBox_Commodity2.IsFocused)
                            {
                                this.comboBox_Heyue2.Focus();
                            }
                            else if (this.comboBox_Heyue2.IsFocused)
                            {
                                // The contract is followed by the direction box rather than the
                                // price, so direction is chosen before price type and price.
                                this.textBox_MaiMai2.Focus();
                            }
                            else if (this.textBox_MaiMai2.IsFocused)
                            {
                                this.comboBox_Price_Type2.Focus();
                            }
                            else if (this.comboBox_Price_Type2.IsFocused)
                            {
                                if (this.textBox_JiaGe2.IsEnabled)
                                {
                                    this.textBox_JiaGe2.Focus();
                                }
                                else
                                {
                                    this.textBox_ShuLiang2.Focus();
                                }
                            }
                            else if (this.textBox_JiaGe2.IsFocused)
                            {
                                this.textBox_ShuLiang2.Focus();
                            }
                            else if (this.textBox_ShuLiang2.IsFocused)
                            {
                                // Condition price is visited only when it is enabled; otherwise
                                // quantity leads straight to validity.
                                if (this.textBox_Condition_Price2.IsEnabled)
                                {
                                    this.textBox_Condition_Price2.Focus();
                                }
                                else
                                {
                                    this.comboBox_Validate2.Focus();
                                }
                            }
                            else if (this.textBox_Condition_Price2.IsFocused)
                            {
                                this.comboBox_Validate2.Focus();
                            }
                            else if (this.comboBox_Validate2.IsFocused)
                            {
                                // Validity is the last field. A visible confirm button takes
                                // focus; otherwise focus goes to the image that matches the
                                // direction text. Any text other than the buy constant, including
                                // empty text, selects the sell image.
                                if (this.button_JiaoYi_Confirm2.Visibility == System.Windows.Visibility.Visible)
                                {
                                    this.button_JiaoYi_Confirm2.Focus();
                                }
                                else
                                {
                                    //买卖
                                    if (this.textBox_MaiMai2.Text == Constants.TRADE_BUYSALE_BUY)
                                    {
                                        this.image_Buy2.Focus();
                                    }
                                    else
                                    {
                                        this.image_Sale2.Focus();
                                    }
                                }
                            }
                            e.Handled = false;
                        }
                        else //到了按钮
                        {
                            // Focus is on none of the listed fields, for example on an order
                            // image. Return submits only when the confirm button is hidden and the
                            // focused image matches the direction text. Buy text with image_Sale2
                            // focused, or a visible confirm button, leads to no action here.
                            if (this.button_JiaoYi_Confirm2.Visibility != System.Windows.Visibility.Visible)
                            {
                                if (this.textBox_MaiMai2.Text == Constants.TRADE_BUYSALE_BUY && image_Buy2.IsFocused)
                                {
                                    // Submission calls the image's mouse-up handler directly with
                                    // null arguments.
                                    buy2_MouseLeftButtonUp(null, null);
                                }
                                else if (this.textBox_MaiMai2.Text == Constants.TRADE_BUYSALE_SALE && image_Sale2.IsFocused)
                                {
                                    sale2_MouseLeftButtonUp(null, null);
                                }
                            }
                            e.Handled = false;
                        }
                    }
                    else
                    {
                        // Same walk for the first panel. Its order targets are the two group boxes
                        // GroupBox_Order_Buy and GroupBox_Order_Sale rather than images.
                        if (this.checkBox_Quick.IsChecked == true)
                        {
                            return;
                        }

                        if (this.comboBox_Jiaoyisuo.IsFocused || this.comboBox_Commodity.IsFocused || this.comboBox_Heyue.IsFocused || this.textBox_JiaGe.IsFocused || this.comboBox_Price_Type.IsFocused || this.textBox_MaiMai.IsFocused
                            || this.textBox_ShuLiang.IsFocused || this.textBox_Condition_Price.IsFocused || this.comboBox_Validate.IsFocused)
                        {
                            if (this.comboBox_Jiaoyisuo.IsFocused)
                            {
                                this.comboBox_Commodity.Focus();
                            }
                            else if (this.comboBox_Commodity.IsFocused)
                            {
                                this.comboBox_Heyue.Focus();
                            }
                            else if (this.comboBox_Heyue.IsFocused)
                            {
                                this.textBox_MaiMai.Focus();
                            }
                            else if (this.textBox_MaiMai.IsFocused)
                            {
                                this.comboBox_Price_Type.Focus();
                            }
                            else if (this.comboBox_Price_Type.IsFocused)
                            {
                                if (this.textBox_JiaGe.IsEnabled)
                                {
                                    this.textBox_JiaGe.Focus();
                                }
                                else
                                {
                                    this.textBox_ShuLiang.Focus();
                                }
                            }
                            else if (this.textBox_JiaGe.IsFocused)
                            {
                                this.textBox_ShuLiang.Focus();
                            }
                            else if (this.textBox_ShuLiang.IsFocused)
                            {
                                if (this.textBox_Condition_Price.IsEnabled)
                                {
                                    this.textBox_Condition_Price.Focus();
                                }
                                else
                                {
                                    this.comboBox_Validate.Focus();
                                }
                            }
                            else if (this.textBox_Condition_Price.IsFocused)
                            {
                                this.comboBox_Validate.Focus();
                            }
                            else if (this.comboBox_Validate.IsFocused)
                            {
                                if (this.button_JiaoYi_Confirm.Visibility == System.Windows.Visibility.Visible)
                                {
                                    this.button_JiaoYi_Confirm.Focus();
                                }
                                else
                                {
                                    //买卖
                                    if (this.textBox_MaiMai.Text == Constants.TRADE_BUYSALE_BUY)
                                    {
                                        this.GroupBox_Order_Buy.Focus();
                                    }
                                    else
                                    {
                                        this.GroupBox_Order_Sale.Focus();
                                    }
                                }
                            }
                            e.Handled = false;
                        }
                        else //到了按钮
                        {
                            // The first panel submits through the group box handlers under the
                            // same rule: the confirm button must be hidden and the focused group
                            // box must match the direction text.
                            if (this.button_JiaoYi_Confirm.Visibility != System.Windows.Visibility.Visible)
                            {
                                if (this.textBox_MaiMai.Text == Constants.TRADE_BUYSALE_BUY && GroupBox_Order_Buy.IsFocused)
                                {
                                    buy_MouseLeftButtonUp(null, null);
                                }
                                else if (this.textBox_MaiMai.Text == Constants.TRADE_BUYSALE_SALE && GroupBox_Order_Sale.IsFocused)
                                {
                                    sale_MouseLeftButtonUp(null, null);
                                }
                            }
                            e.Handled = false;
                        }
                    }
                }

                // Minus is blocked only in the active panel's number and direction boxes. Its Key
                // comes from the "-" entry of keybordMap; if that entry is absent or null, nothing
                // is blocked. A match marks the event handled and returns, so no configured hotkey
                // runs for a minus typed in these boxes.
                if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                {
                    if (this.textBox_JiaGe2.IsFocused || this.textBox_Condition_Price2.IsFocused || this.textBox_Rate2.IsFocused || this.textBox_ShuLiang2.IsFocused || this.textBox_MaiMai2.IsFocused)
                    {
                        //屏蔽“-”
                        Object obj;
                        // TryGetValue leaves obj null when "-" is not mapped, and the null test
                        // also covers a mapped null value before the cast. The cast to Key unboxes
                        // the stored value; a value of any other type throws and ends in the
                        // catch.
                        if (keybordMap.TryGetValue("-", out obj))
                        {
                            if (obj != null && e.Key == (Key)obj)
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Same guard for the first panel's boxes, using the same "-" entry of
                    // keybordMap.
                    if (this.textBox_JiaGe.IsFocused || this.textBox_Condition_Price.IsFocused || this.textBox_ShuLiang.IsFocused || this.textBox_MaiMai.IsFocused || this.textBox_Rate.IsFocused)
                    {
                        //屏蔽“-”
                        Object obj;
                        if (keybordMap.TryGetValue("-", out obj))
                        {
                            if (obj != null && e.Key == (Key)obj)
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                    }
                }


                // Configured hotkeys: each entry in xiadanInfo is a key-name string, and a blank
                // entry is disabled. The name is looked up in keybordMap first. littleKeybordMap
                // is tried only when keybordMap has no entry, has a null entry, or holds a
                // different Key from the one released, so one name can bind one key in each map.
                // Quick mode checks the fourteen price entries below.
                if ((StackPanel_Order2.Visibility == System.Windows.Visibility.Hidden && this.checkBox_Quick.IsChecked == true) || (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible && this.checkBox_Quick2.IsChecked == true))
                {
                    //1.快捷买价第1档
                    string Buy_SalePrice_1 = xiadanInfo.quick_Buy_SalePrice_1;

                    // A null entry makes Trim throw. The catch then logs the error, and none of
                    // the remaining entries is checked for this key.
                    if (!Buy_SalePrice_1.Trim().Equals(""))
                    {
                        Object key = null;
                        // Each entry is tested on its own, with no else between entries. If two
                        // entries hold the same key name, one release runs do_Quick once for each,
                        // in the order listed. The string passed to do_Quick names the action, not
                        // the key.
                        if (keybordMap.TryGetValue(Buy_SalePrice_1, out key) && key != null && e.Key == (Key)key)
                        {
                            //1、档卖价买入
                            do_Quick("Buy_SalePrice_1");
                        }
                        else if (littleKeybordMap.TryGetValue(Buy_SalePrice_1, out key) && key != null && e.Key == (Key)key)
                        {
                            //1、档卖价买入
                            do_Quick("Buy_SalePrice_1");
                        }
                    }

                    //2.快捷买价第2档
                    string Buy_SalePrice_2 = xiadanInfo.quick_Buy_SalePrice_2;
                    if (!Buy_SalePrice_2.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Buy_SalePrice_2, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Buy_SalePrice_2");
                        }
                        else if (littleKeybordMap.TryGetValue(Buy_SalePrice_2, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Buy_SalePrice_2");
                        }
                    }

                    //3.快捷买价第3档
                    string Buy_SalePrice_3 = xiadanInfo.quick_Buy_SalePrice_3;
                    if (!Buy_SalePrice_3.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Buy_SalePrice_3, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Buy_SalePrice_3");
                        }
                        else if (littleKeybordMap.TryGetValue(Buy_SalePrice_3, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Buy_SalePrice_3");
                        }
                    }

                    //4.快捷卖价第1档
                    string Sale_BuyPrice_1 = xiadanInfo.quick_Sale_BuyPrice_1;
                    if (!Sale_BuyPrice_1.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Sale_BuyPrice_1, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_BuyPrice_1");
                        }
                        else if (littleKeybordMap.TryGetValue(Sale_BuyPrice_1, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_BuyPrice_1");
                        }
                    }

                    //5.快捷卖价第2档
                    string Sale_BuyPrice_2 = xiadanInfo.quick_Sale_BuyPrice_2;
                    if (!Sale_BuyPrice_2.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Sale_BuyPrice_2, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_BuyPrice_2");
                        }
                        else if (littleKeybordMap.TryGetValue(Sale_BuyPrice_2, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_BuyPrice_2");
                        }
                    }

                    //6.快捷卖价第3档
                    string Sale_BuyPrice_3 = xiadanInfo.quick_Sale_BuyPrice_3;
                    if (!Sale_BuyPrice_3.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Sale_BuyPrice_3, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_BuyPrice_3");
                        }
                        else if (littleKeybordMap.TryGetValue(Sale_BuyPrice_3, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_BuyPrice_3");
                        }
                    }

                    //7.快捷买价第1档 -2
                    string Buy_BuyPrice1 = xiadanInfo.quick_Buy_BuyPrice_1;
                    // From here the local variable names drop the underscore before the digit. The
                    // action names passed to do_Quick keep the Buy_BuyPrice_n and Sale_SalePrice_n
                    // form.
                    if (!Buy_BuyPrice1.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Buy_BuyPrice1, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Buy_BuyPrice_1");
                        }
                        else if (littleKeybordMap.TryGetValue(Buy_BuyPrice1, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Buy_BuyPrice_1");
                        }
                    }

                    //8.快捷买价第2档 -3
                    string Buy_BuyPrice2 = xiadanInfo.quick_Buy_BuyPrice_2;
                    if (!Buy_BuyPrice2.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Buy_BuyPrice2, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Buy_BuyPrice_2");
                        }
                        else if (littleKeybordMap.TryGetValue(Buy_BuyPrice2, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Buy_BuyPrice_2");
                        }
                    }

                    //9.快捷买价第3档 -4
                    string Buy_BuyPrice3 = xiadanInfo.quick_Buy_BuyPrice_3;
                    if (!Buy_BuyPrice3.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Buy_BuyPrice3, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Buy_BuyPrice_3");
                        }
                        else if (littleKeybordMap.TryGetValue(Buy_BuyPrice3, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Buy_BuyPrice_3");
                        }
                    }

                    //9.快捷买价第4档 -5
                    string Buy_BuyPrice4 = xiadanInfo.quick_Buy_BuyPrice_4;
                    if (!Buy_BuyPrice4.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Buy_BuyPrice4, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Buy_BuyPrice_4");
                        }
                        else if (littleKeybordMap.TryGetValue(Buy_BuyPrice4, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Buy_BuyPrice_4");
                        }
                    }

                    //10.快捷卖价第1档 -5
                    string Sale_SalePrice1 = xiadanInfo.quick_Sale_SalePrice_1;
                    if (!Sale_SalePrice1.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Sale_SalePrice1, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_SalePrice_1");
                        }
                        else if (littleKeybordMap.TryGetValue(Sale_SalePrice1, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_SalePrice_1");
                        }
                    }

                    //11.快捷卖价第2档 -10
                    string Sale_SalePrice2 = xiadanInfo.quick_Sale_SalePrice_2;
                    if (!Sale_SalePrice2.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Sale_SalePrice2, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_SalePrice_2");
                        }
                        else if (littleKeybordMap.TryGetValue(Sale_SalePrice2, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_SalePrice_2");
                        }
                    }

                    //12.快捷卖价第3档 -20
                    string Sale_SalePrice3 = xiadanInfo.quick_Sale_SalePrice_3;
                    if (!Sale_SalePrice3.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Sale_SalePrice3, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_SalePrice_3");
                        }
                        else if (littleKeybordMap.TryGetValue(Sale_SalePrice3, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_SalePrice_3");
                        }
                    }

                    //13.快捷卖价第4档 -100
                    string Sale_SalePrice4 = xiadanInfo.quick_Sale_SalePrice_4;
                    if (!Sale_SalePrice4.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Sale_SalePrice4, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_SalePrice_4");
                        }
                        else if (littleKeybordMap.TryGetValue(Sale_SalePrice4, out key) && key != null && e.Key == (Key)key)
                        {
                            do_Quick("Sale_SalePrice_4");
                        }
                    }
                }
                else
                {
                    //非快捷状态
                    //Normal_ChangeFocus

                    string Nomal_ChangeFocused = Utils.nvl(xiadanInfo.Normal_ChangeFocus);
                    // This is the only entry passed through Utils.nvl before the blank test. Its
                    // hotkey moves focus to the active panel's direction box and returns, so the
                    // direction, open/close, cancel and clear-position checks below are all
                    // skipped for that press.
                    if (!Nomal_ChangeFocused.Trim().Equals(""))
                    {
                        Object key = null;
                        if (keybordMap.TryGetValue(Nomal_ChangeFocused, out key) && key != null && e.Key == (Key)key)
                        {
                            //let focus = > buy_sale_textbox
                            if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                            {
                                // Once focus is in the direction box, the buy and sell direction
                                // keys handled below take effect on later presses.
                                this.textBox_MaiMai2.Focus();
                            }
                            else
                            {
                                this.textBox_MaiMai.Focus();
                            }
                            return;
                        }
                        // Tried only when the keybordMap check above did not return.
                        if (littleKeybordMap.TryGetValue(Nomal_ChangeFocused, out key) && key != null && e.Key == (Key)key)
                        {
                            //let focus = > buy_sale_textbox
                            if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                            {
                                this.textBox_MaiMai2.Focus();
                            }
                            else
                            {
                                this.textBox_MaiMai.Focus();
                            }
                            return;
                        }
                    }


                    //焦点锁定在 买卖
                    if ((StackPanel_Order2.Visibility == System.Windows.Visibility.Hidden && this.textBox_MaiMai.IsFocused) || (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible && this.textBox_MaiMai2.IsFocused))
                    {
                        //买
                        string buy = xiadanInfo.nomal_Buy;
                        // Direction keys act only while the active panel's direction box has
                        // focus, using the same Hidden test as quick mode. Both checks run for
                        // every press. If the buy and sell entries name the same key, the sell
                        // result is written second and overwrites the buy result.
                        if (!buy.Trim().Equals(""))
                        {
                            Object key = null;
                            if (keybordMap.TryGetValue(buy, out key) && key != null && e.Key == (Key)key)
                            {
                                //买卖置位 买
                                if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                                {
                                    // The Return walk and order submission later compare the text
                                    // set here with Constants.TRADE_BUYSALE_BUY to choose the buy
                                    // image or group box.
                                    this.textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_BUY;
                                    this.textBox_MaiMai2.FontWeight = FontWeights.Bold;
                                    this.textBox_MaiMai2.Foreground = Brushes.Red;

                                }
                                else
                                {
                                    this.textBox_MaiMai.Text = Constants.TRADE_BUYSALE_BUY;
                                    this.textBox_MaiMai.FontWeight = FontWeights.Bold;
                                    this.textBox_MaiMai.Foreground = Brushes.Red;
                                }
                            }
                            else if (littleKeybordMap.TryGetValue(buy, out key) && key != null && e.Key == (Key)key)
                            {
                                //买卖置位 买
                                if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                                {
                                    this.textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_BUY;
                                    this.textBox_MaiMai2.FontWeight = FontWeights.Bold;
                                    this.textBox_MaiMai2.Foreground = Brushes.Red;

                                }
                                else
                                {
                                    this.textBox_MaiMai.Text = Constants.TRADE_BUYSALE_BUY;
                                    this.textBox_MaiMai.FontWeight = FontWeights.Bold;
                                    this.textBox_MaiMai.Foreground = Brushes.Red;
                                }
                            }
                        }

                        //卖
                        string sale = xiadanInfo.nomal_Sale;
                        if (!sale.Trim().Equals(""))
                        {
                            Object key = null;
                            if (keybordMap.TryGetValue(sale, out key) && key != null && e.Key == (Key)key)
                            {
                                //买卖置位 卖
                                if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                                {
                                    // Sell text set here makes the Return walk pick the sell
                                    // target. Submission is then allowed only from the sell image
                                    // or the sell group box.
                                    this.textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_SALE;
                                    this.textBox_MaiMai2.FontWeight = FontWeights.Bold;
                                    this.textBox_MaiMai2.Foreground = Brushes.Green;
                                }
                                else
                                {
                                    this.textBox_MaiMai.Text = Constants.TRADE_BUYSALE_SALE;
                                    this.textBox_MaiMai.FontWeight = FontWeights.Bold;
                                    this.textBox_MaiMai.Foreground = Brushes.Green;
                                }
                            }
                            else if (littleKeybordMap.TryGetValue(sale, out key) && key != null && e.Key == (Key)key)
                            {
                                //买卖置位 卖
                                if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                                {
                                    this.textBox_MaiMai2.Text = Constants.TRADE_BUYSALE_SALE;
                                    this.textBox_MaiMai2.FontWeight = FontWeights.Bold;
                                    this.textBox_MaiMai2.Foreground = Brushes.Green;
                                }
                                else
                                {
                                    this.textBox_MaiMai.Text = Constants.TRADE_BUYSALE_SALE;
                                    this.textBox_MaiMai.FontWeight = FontWeights.Bold;
                                    this.textBox_MaiMai.Foreground = Brushes.Green;
                                }
                            }
                        }
                    }

                    //焦点锁定在 开平
                    if (this.textBox_KaiPing.IsFocused)
                    {
                        //N3=开仓
                        string KaiCang = xiadanInfo.nomal_KaiCang;
                        // Open and close keys depend only on textBox_KaiPing having focus,
                        // whichever panel is active. Each entry hands do_Nomal a fixed action
                        // name: KaiCang, PingCang or PingCang_Today. The three checks are
                        // independent of each other, like the entries above.
                        if (!KaiCang.Trim().Equals(""))
                        {
                            Object key = null;
                            if (keybordMap.TryGetValue(KaiCang, out key) && key != null && e.Key == (Key)key)
                            {
                                //开仓
                                do_Nomal("KaiCang");
                            }
                            else if (littleKeybordMap.TryGetValue(KaiCang, out key) && key != null && e.Key == (Key)key)
                            {
                                //开仓
                                do_Nomal("KaiCang");
                            }
                        }

                        //N4=平仓
                        string PingCang = xiadanInfo.nomal_PingCang;
                        if (!PingCang.Trim().Equals(""))
                        {
                            Object key = null;
                            if (keybordMap.TryGetValue(PingCang, out key) && key != null && e.Key == (Key)key)
                            {
                                do_Nomal("PingCang");
                            }
                            else if (littleKeybordMap.TryGetValue(PingCang, out key) && key != null && e.Key == (Key)key)
                            {
                                do_Nomal("PingCang");
                            }
                        }

                        //N5=平今
                        string PingCang_Today = xiadanInfo.nomal_PingCang_Today;
                        if (!PingCang_Today.Trim().Equals(""))
                        {
                            Object key = null;
                            if (keybordMap.TryGetValue(PingCang_Today, out key) && key != null && e.Key == (Key)key)
                            {
                                do_Nomal("PingCang_Today");
                            }
                            else if (littleKeybordMap.TryGetValue(PingCang_Today, out key) && key != null && e.Key == (Key)key)
                            {
                                do_Nomal("PingCang_Today");
                            }
                        }
                    }
                }

                //快捷撤开仓单
                string Quick_Cancel_KaiCang = xiadanInfo.quick_Cancel_KaiCang;
                // This check runs in both modes after the mode-specific section, unless an earlier
                // return has already ended the method. A match calls do_Cancel with "KaiCang" and
                // true.
                if (!Quick_Cancel_KaiCang.Trim().Equals(""))
                {
                    Object key = null;
                    // keybordMap is checked first and littleKeybordMap only when it gives no
                    // match, as with the mode-specific entries.
                    if (keybordMap.TryGetValue(Quick_Cancel_KaiCang, out key) && key != null && e.Key == (Key)key)
                    {
                        //开仓
                        do_Cancel("KaiCang", true);
                    }
                    else if (littleKeybordMap.TryGetValue(Quick_Cancel_KaiCang, out key) && key != null && e.Key == (Key)key)
                    {
                        do_Cancel("KaiCang", true);
                    }
                }

                //快捷撤平仓单
                string Quick_Cancel_PingCang = xiadanInfo.quick_Cancel_PingCang;
                if (!Quick_Cancel_PingCang.Trim().Equals(""))
                {
                }

                //一键清仓
                string Quick_QingCang = xiadanInfo.Others_Quick_QingCang;
                if (!Quick_QingCang.Trim().Equals(""))
                {
                    Object key = null;
                    // This lookup works differently from the entries above. The || stops at
                    // keybordMap whenever that map contains the name, and its value is compared
                    // even if it does not match. littleKeybordMap is consulted only when the name
                    // is absent from keybordMap.
                    if ((keybordMap.TryGetValue(Quick_QingCang, out key) || littleKeybordMap.TryGetValue(Quick_QingCang, out key))
                        && key != null && e.Key == (Key)key)
                    {
                        do_QingCang();
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged at SYSTEMERROR with the target method, message, stack trace
                // and full exception text, and it is not rethrown. A failing stage therefore stops
                // processing of the current key only, and later key releases are handled normally.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
    }
}
