/*
 * Handles a settings window that tracks unsaved edits and checks integer entries and single-key
 * shortcut entries. Most control handlers set the shared changedFlag. Window_SourceInitialized
 * clears that flag, and Window_Closing reads it to decide whether to offer saving before the owner
 * MainWindow reloads its order and position data. Scroll-bar handlers push values into their
 * paired text boxes through Utils.textBoxIntValueChange. initKeybordMap fills keybordMap and
 * littleKeybordMap, and validateKeybord uses them to accept only single keys and to reject
 * duplicates among textBoxList and the cancel and focus-switch boxes. The maps need filling before
 * canValidateFlag allows validation, or every non-empty key is rejected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CybeRa.common;
using System.Windows.Media.Animation;
using CommonClassLib;
using ClassLibrarySocket;
using System.ComponentModel;
using ActivityLibraryComFunction;
using System.Windows.Resources;
using ClassLibraryGlobalValue;
using CommonFunction;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using ICSharpCode.SharpZipLib.Zip;
using WpfPicture;
using System.Diagnostics;
using System.Management;


namespace CybeRa
{
    public partial class DownWindows : System.Windows.Window
    {
        private void scrollBar_Beyond_Same_4_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            // The as cast gives null if the sender is not a ScrollBar, and that null is passed on
            // to the helper unchecked.
            ScrollBar scrollBar = sender as ScrollBar;
            // This is the only scroll handler here that passes true as the last argument; every
            // other one passes false.
            CybeRa.common.Utils.textBoxIntValueChange(textBox_Beyond_Same_4, scrollBar, 1, true);
        }

        /// <summary>
        /// Each handler below has the same shape and differs only in which text box is paired with
        /// the scrolled bar.
        /// </summary>
        private void scrollBar_Others_Quick_QingCang_Beyond_Number_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            CybeRa.common.Utils.textBoxIntValueChange(textBox_Others_Quick_QingCang_Beyond_Number, scrollBar, 1, false);
        }

        private void scrollBar_Auto_ZhuiJia_KaiCang_Inteval_Time_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            CybeRa.common.Utils.textBoxIntValueChange(textBox_Auto_ZhuiJia_KaiCang_Inteval_Time, scrollBar, 1, false);
        }

        private void scrollBar_Auto_ZhuiJia_KaiCang_Beyond_Number_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            CybeRa.common.Utils.textBoxIntValueChange(textBox_Auto_ZhuiJia_KaiCang_Beyond_Number, scrollBar, 1, false);
        }

        private void scrollBar_Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            CybeRa.common.Utils.textBoxIntValueChange(textBox_Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei, scrollBar, 1, false);
        }

        private void scrollBar_Auto_ZhuiJia_PingCang_Beyond_Number_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            CybeRa.common.Utils.textBoxIntValueChange(textBox_Auto_ZhuiJia_PingCang_Beyond_Number, scrollBar, 1, false);
        }

        private void scrollBar_Auto_ZhuiJia_PingCang_ZhuiJia_FanWei_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            CybeRa.common.Utils.textBoxIntValueChange(textBox_Auto_ZhuiJia_PingCang_ZhuiJia_FanWei, scrollBar, 1, false);
        }

        private void scrollBar_Auto_ZhuiJia_PingCang_Inteval_Time_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            CybeRa.common.Utils.textBoxIntValueChange(textBox_Auto_ZhuiJia_PingCang_Inteval_Time, scrollBar, 1, false);
        }

        private void scrollBar_Risk_Quick_KaiCang_Price_FanWei_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            CybeRa.common.Utils.textBoxIntValueChange(textBox_Risk_Quick_KaiCang_Price_FanWei, scrollBar, 1, false);
        }

        private void scrollBar_Risk_Quick_PingCang_Price_FanWei_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            CybeRa.common.Utils.textBoxIntValueChange(textBox_Risk_Quick_PingCang_Price_FanWei, scrollBar, 1, false);
        }

        private void scrollBar_Risk_Quick_KaiCang_WeiTuo_Curr_Price_FanWei_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            CybeRa.common.Utils.textBoxIntValueChange(textBox_Risk_Quick_KaiCang_WeiTuo_Curr_Price_FanWei, scrollBar, 1, false);
        }

        private void scrollBar_Risk_Quick_PingCang_WeiTuo_Curr_Price_FanWei_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            CybeRa.common.Utils.textBoxIntValueChange(textBox_Risk_Quick_PingCang_WeiTuo_Curr_Price_FanWei, scrollBar, 1, false);
        }

        /// <summary>
        /// The handler name lacks the Risk_ part, but the box it updates is
        /// textBox_Risk_Quick_XiaDan_Max_Number.
        /// </summary>
        private void scrollBar_Quick_XiaDan_Max_Number_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            ScrollBar scrollBar = sender as ScrollBar;
            CybeRa.common.Utils.textBoxIntValueChange(textBox_Risk_Quick_XiaDan_Max_Number, scrollBar, 1, false);
        }

        private void checkBox_Normal_Auto_Login_JianKong_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering over the check box replaces the shared hint text block's content; it does
            // not set changedFlag.
            textBlock_Hint.Text = "◆ 【行情窗口】中【买价】【卖价】等于【最新价】时，对应【买价】【卖价】显示一个红色的边框";
        }

        // 验证整数的有效性
        private bool validateInteger(TextBox textBox, bool showMessageFlag)
        {
            // The dirty flag is set before the check, so even text that is then rejected counts as
            // a change that Window_Closing will offer to save.
            changedFlag = true;
            // 只有超价点数可以为空
            if (!CybeRa.common.Utils.isNull(textBox.Text.Trim()) && !CybeRa.common.Utils.IsInteger(textBox.Text.Trim()))
            {
                // Trimmed empty text passes, and only non-empty text that fails Utils.IsInteger
                // reaches here, e.g. "5" and "" pass while "5a" fails; with showMessageFlag the
                // user is told and focus returns to the box, but the typed text is left in place.
                if (showMessageFlag)
                {
                    System.Windows.MessageBox.Show(this, "超价点数必须为整数！");
                    textBox.Focus();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike validateInteger this makes no check of its own: it marks the window dirty, hands
        /// the box to main.checkOrderRate and always returns true, without reading showMessageFlag.
        /// </summary>
        private bool validateIntegerQuantity(TextBox textBox, bool showMessageFlag)
        {
            changedFlag = true;

            main.checkOrderRate(textBox);
            return true;
        }

        /// <summary>
        /// Each Beyond box validates on every text change with messages on, so a warning can pop up
        /// part way through typing; the returned result is not used.
        /// </summary>
        private void textBox_Beyond_Diff_3_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateInteger((TextBox)sender, true);
        }

        private void textBox_Beyond_Diff_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateInteger((TextBox)sender, true);
        }

        private void textBox_Beyond_Diff_1_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateInteger((TextBox)sender, true);
        }

        private void textBox_Beyond_Same_1_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateInteger((TextBox)sender, true);
        }

        private void textBox_Beyond_Same_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateInteger((TextBox)sender, true);
        }

        private void textBox_Beyond_Same_3_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateInteger((TextBox)sender, true);
        }

        private void textBox_Beyond_Same_4_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateInteger((TextBox)sender, true);
        }

        /// <summary>
        /// Fills the two lookup tables that validateKeybord uses to decide whether a text is a
        /// single pressable key; the main table covers letters, top-row digits, space and
        /// punctuation, and the second covers the numeric keypad.
        /// </summary>
        private void initKeybordMap()
        {
            // Upper- and lower-case forms of each letter map to the same Key value.
            keybordMap.Add("A", Key.A);
            keybordMap.Add("B", Key.B);
            keybordMap.Add("C", Key.C);
            keybordMap.Add("D", Key.D);
            keybordMap.Add("E", Key.E);
            keybordMap.Add("F", Key.F);
            keybordMap.Add("G", Key.G);
            keybordMap.Add("H", Key.H);
            keybordMap.Add("I", Key.I);
            keybordMap.Add("J", Key.J);
            keybordMap.Add("K", Key.K);
            keybordMap.Add("L", Key.L);
            keybordMap.Add("M", Key.M);
            keybordMap.Add("N", Key.N);
            keybordMap.Add("O", Key.O);
            keybordMap.Add("P", Key.P);
            keybordMap.Add("Q", Key.Q);
            keybordMap.Add("R", Key.R);
            keybordMap.Add("S", Key.S);
            keybordMap.Add("T", Key.T);
            keybordMap.Add("U", Key.U);
            keybordMap.Add("V", Key.V);
            keybordMap.Add("W", Key.W);
            keybordMap.Add("X", Key.X);
            keybordMap.Add("Y", Key.Y);
            keybordMap.Add("Z", Key.Z);
            // validateKeybord lower-cases the trimmed text before its lookup, so these lower-case
            // entries are the ones it actually matches for letters.
            keybordMap.Add("a", Key.A);
            keybordMap.Add("b", Key.B);
            keybordMap.Add("c", Key.C);
            keybordMap.Add("d", Key.D);
            keybordMap.Add("e", Key.E);
            keybordMap.Add("f", Key.F);
            keybordMap.Add("g", Key.G);
            keybordMap.Add("h", Key.H);
            keybordMap.Add("i", Key.I);
            keybordMap.Add("j", Key.J);
            keybordMap.Add("k", Key.K);
            keybordMap.Add("l", Key.L);
            keybordMap.Add("m", Key.M);
            keybordMap.Add("n", Key.N);
            keybordMap.Add("o", Key.O);
            keybordMap.Add("p", Key.P);
            keybordMap.Add("q", Key.Q);
            keybordMap.Add("r", Key.R);
            keybordMap.Add("s", Key.S);
            keybordMap.Add("t", Key.T);
            keybordMap.Add("u", Key.U);
            keybordMap.Add("v", Key.V);
            keybordMap.Add("w", Key.W);
            keybordMap.Add("x", Key.X);
            keybordMap.Add("y", Key.Y);
            keybordMap.Add("z", Key.Z);
            // Top-row digits map to D0 through D9, while littleKeybordMap maps the same characters
            // to NumPad0 through NumPad9.
            keybordMap.Add("0", Key.D0);
            keybordMap.Add("1", Key.D1);
            keybordMap.Add("2", Key.D2);
            keybordMap.Add("3", Key.D3);
            keybordMap.Add("4", Key.D4);
            keybordMap.Add("5", Key.D5);
            keybordMap.Add("6", Key.D6);
            keybordMap.Add("7", Key.D7);
            keybordMap.Add("8", Key.D8);
            keybordMap.Add("9", Key.D9);
            keybordMap.Add(" ", Key.Space);
            // The Oem codes follow US-layout key positions, e.g. ";" is Oem1, "/" is Oem2 and "`"
            // is Oem3.
            keybordMap.Add(";", Key.Oem1);
            keybordMap.Add("/", Key.Oem2);
            keybordMap.Add("`", Key.Oem3);
            keybordMap.Add("[", Key.Oem4);
            keybordMap.Add("\\", Key.Oem5);
            keybordMap.Add("]", Key.Oem6);
            keybordMap.Add("'", Key.Oem7);
            keybordMap.Add(".", Key.OemPeriod);
            keybordMap.Add("=", Key.OemPlus);
            keybordMap.Add("-", Key.OemMinus);
            keybordMap.Add(",", Key.OemComma);
            // "0" to "9", "-", "/" and "." are keys in both tables with different Key values,
            // while "+" and "*" exist only here, so a box set to "+" passes validateKeybord
            // through this table alone.
            littleKeybordMap.Add("0", Key.NumPad0);
            littleKeybordMap.Add("1", Key.NumPad1);
            littleKeybordMap.Add("2", Key.NumPad2);
            littleKeybordMap.Add("3", Key.NumPad3);
            littleKeybordMap.Add("4", Key.NumPad4);
            littleKeybordMap.Add("5", Key.NumPad5);
            littleKeybordMap.Add("6", Key.NumPad6);
            littleKeybordMap.Add("7", Key.NumPad7);
            littleKeybordMap.Add("8", Key.NumPad8);
            littleKeybordMap.Add("9", Key.NumPad9);
            littleKeybordMap.Add("+", Key.Add);
            littleKeybordMap.Add("-", Key.Subtract);
            littleKeybordMap.Add("*", Key.Multiply);
            littleKeybordMap.Add("/", Key.Divide);
            littleKeybordMap.Add(".", Key.Decimal);
        }

        // 验证键盘的有效性
        private bool validateKeybord(TextBox textBox, bool showMessageFlag)
        {
            // The dirty flag is set before any check, including the early returns for validation
            // being off and for an empty box.
            changedFlag = true;
            //初始化的时候，不验证
            if (!canValidateFlag)
            {
                // While canValidateFlag is false every text is accepted, so no message can appear
                // while validation is off.
                return true;
            }

            //空文本框，不验证
            if (CybeRa.common.Utils.isNull(textBox.Text.Trim()))
            {
                // A box holding only a space trims to empty and is accepted here, so the " " entry
                // in keybordMap is never reached by this check.
                return true;
            }

            //快捷键为K、B、S的空间时不允许继续设置快捷键！
            if (textBox.Text.Trim().ToUpper() == "B" || textBox.Text.Trim().ToUpper() == "K" || textBox.Text.Trim().ToUpper() == "S")
            {
                // The reserved letters are compared after ToUpper, so "k" and "K" are both
                // refused; this check comes before the table lookup and so takes priority.
                if (showMessageFlag)
                {
                    System.Windows.MessageBox.Show(this, "下单快捷键不能使用'K'、'B'、'S'键(字母不区分大小写)，这几个键已经在下单栏使用了！");
                    textBox.Focus();
                }
                return false;
            }

            //不在KeyBordMap中，提示输入的下单键盘，必须是键盘上的字母、数字和符号，而不能是多字符
            if (!keybordMap.ContainsKey(textBox.Text.Trim().ToLower()) && !littleKeybordMap.ContainsKey(textBox.Text.Trim().ToLower()))
            {
                // The lookup uses the trimmed, lower-cased text, so "Q" is found as "q", while
                // multi-character text such as "ab" or "F5" matches no entry in either table and
                // is rejected.
                if (showMessageFlag)
                {
                    System.Windows.MessageBox.Show(this, "下单快捷键必须为键盘直接按下后的字母、数字或者符号(字母不区分大小写)，请不要使用组合键，也不要输入多个字符！");
                    textBox.Focus();
                }
                return false;
            }

            //快捷下单键检查重复
            bool fromMakeOrderFlag = false;
            // Membership is by reference, so fromMakeOrderFlag is true only when this exact
            // TextBox instance is one of textBoxList's entries.
            for (int i = 0; i < textBoxList.Count; i++)
            {
                if (textBoxList[i] == textBox)
                {
                    fromMakeOrderFlag = true;
                    break;
                }
            }

            //快捷下单键检查
            if (fromMakeOrderFlag)
            {
                // Order-key boxes are compared with every other list entry, skipping themselves,
                // and then with the cancel and focus-switch boxes. Example: setting a box to "q"
                // while another list box holds "Q" fails, because both sides are lower-cased; an
                // empty other box never matches, since the current text is known to be non-empty.
                for (int i = 0; i < textBoxList.Count; i++)
                {
                    if (textBoxList[i] == textBox)
                    {
                        continue;
                    }
                    if (textBoxList[i].Text.Trim().ToLower() == textBox.Text.Trim().ToLower())
                    {
                        if (showMessageFlag)
                        {
                            System.Windows.MessageBox.Show(this, "下单快捷键不能重复设置(字母不区分大小写)，请改用其它键！");
                            textBox.Focus();
                        }
                        return false;
                    }
                }
                
                // An order key may not equal textBox_Quick_Cancel_KaiCang;
                // textBox_Quick_Cancel_PingCang is not compared on this path.
                if (textBox_Quick_Cancel_KaiCang.Text.Trim().ToLower() == textBox.Text.Trim().ToLower())
                {
                    if (showMessageFlag)
                    {
                        System.Windows.MessageBox.Show(this, "下单快捷键不能与撤单快捷键重复设置(字母不区分大小写)，请改用其它键！");
                        textBox.Focus();
                    }
                    return false;
                }
                
                if (textBox_Normal_ChangeFocus.Text.Trim().ToLower() == textBox.Text.Trim().ToLower())
                {
                    if (showMessageFlag)
                    {
                        System.Windows.MessageBox.Show(this, "下单快捷键不能与焦点一键切换到普通下单栏重复设置(字母不区分大小写)，请改用其它键！");
                        textBox.Focus();
                    }
                    return false;
                }
                
            }
            else
            {
                // A box outside textBoxList cannot meet itself in the loop, so any order key equal
                // to its text rejects it.
                for (int i = 0; i < textBoxList.Count; i++)
                {
                    if (textBoxList[i].Text.Trim().ToLower() == textBox.Text.Trim().ToLower())
                    {
                        if (showMessageFlag)
                        {
                            // Only the focus-switch and cancel boxes get a message; any other box,
                            // such as textBox_Others_Quick_QingCang, is refocused and rejected
                            // with no message shown.
                            if (textBox == textBox_Normal_ChangeFocus)
                            {
                                System.Windows.MessageBox.Show(this, "焦点一键切换到普通下单栏不能与下单快捷键重复设置(字母不区分大小写)，请改用其它键！");
                            }
                            else if (textBox == textBox_Quick_Cancel_KaiCang)
                            {
                                System.Windows.MessageBox.Show(this, "撤单快捷键不能与下单快捷键重复设置(字母不区分大小写)，请改用其它键！");
                            }
                            textBox.Focus();
                        }
                        return false;
                    }
                }
                
                // After the list check, textBox_Others_Quick_QingCang and any box not named in
                // these branches get no further comparison, while the cancel and focus-switch
                // boxes are checked against each other.
                if (textBox == textBox_Others_Quick_QingCang)
                {
                    //快捷清仓键
                }
                else if (textBox == textBox_Quick_Cancel_KaiCang)
                {
                    //快捷撤单键
                    if (textBox_Normal_ChangeFocus.Text.Trim().ToLower() == textBox.Text.Trim().ToLower())
                    {
                        // This message and refocus happen whatever showMessageFlag is, unlike the
                        // earlier checks.
                        System.Windows.MessageBox.Show(this, "撤单快捷键不能与焦点一键切换到普通下单栏重复设置(字母不区分大小写)，请改用其它键！");
                        textBox.Focus();
                        return false;
                    }
                }
                else if (textBox == textBox_Normal_ChangeFocus)
                {
                    //焦点一键切换到普通下单栏
                    if (textBox_Quick_Cancel_KaiCang.Text.Trim().ToLower() == textBox.Text.Trim().ToLower())
                    {
                        // The mirror of the check above: it is run from whichever of the two boxes
                        // was edited, so a clash is caught in either order.
                        System.Windows.MessageBox.Show(this, "撤单快捷键不能与焦点一键切换到普通下单栏重复设置(字母不区分大小写)，请改用其它键！");
                        textBox.Focus();
                        return false;
                    }
                }
            }

            // Reached only when the text passed every check that applies to this box.
            return true;
        }

        /// <summary>
        /// Order-key boxes validate on every change with messages on; the result is not used here,
        /// so rejected text stays in the box and only the message box reports the problem.
        /// </summary>
        private void textBox_SalePrice_Buy_3_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        private void textBox_SalePrice_Buy_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        private void textBox_SalePrice_Buy_1_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        private void textBox_BuyPrice_Buy_1_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        private void textBox_BuyPrice_Buy_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        private void textBox_BuyPrice_Buy_3_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        private void textBox_BuyPrice_Buy_4_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        private void textBox_BuyPrice_Sale_3_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        private void textBox_BuyPrice_Sale_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        private void textBox_BuyPrice_Sale_1_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        private void textBox_SalePrice_Sale_1_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        private void textBox_SalePrice_Sale_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        private void textBox_SalePrice_Sale_3_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        private void textBox_SalePrice_Sale_4_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        /// <summary>
        /// The cancel box goes through the path for boxes outside textBoxList, where it is also
        /// compared with the focus-switch box.
        /// </summary>
        private void textBox_Quick_Cancel_KaiCang_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        /// <summary>
        /// The PingCang cancel box goes through the same outer-box path but has no branch of its
        /// own, so it is compared only with textBoxList.
        /// </summary>
        private void textBox_Quick_Cancel_PingCang_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        // 关闭窗口时，给予提示
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Owner is cast directly, so closing expects the window to be owned by a MainWindow.
            MainWindow mainWindow = (MainWindow)Owner;
            // The prompt appears only when something changed after Window_SourceInitialized and
            // saveFlag is also set.
            if (changedFlag && saveFlag)
            {
                if (System.Windows.MessageBox.Show("数据有改动，是否保存？", "保存确认", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes))                {
                    // A failed saveData sets e.Cancel, so the window stays open with its edits.
                    if (!saveData())
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                else
                {
                    // Answering No returns before ReloadXiaDan and frush_ChiCangData, so the main
                    // window gets focus but is not refreshed.
                    mainWindow.Focus();
                    return;
                }
            }
            // Reached when there was nothing to ask about or the save succeeded. Example: changed
            // and Yes with a good save leads to reload and refresh; changed and No leads to focus
            // only; unchanged leads to reload and refresh.
            mainWindow.ReloadXiaDan();
            mainWindow.frush_ChiCangData();
            mainWindow.Focus();
        }

        /// <summary>
        /// Goes through the outer-box path of validateKeybord, where no check beyond textBoxList
        /// applies to this box.
        /// </summary>
        private void textBox_Others_Quick_QingCang_TextChanged(object sender, TextChangedEventArgs e)
        {
            validateKeybord((TextBox)sender, true);
        }

        /// <summary>
        /// Handlers from here on only mark unsaved changes, with no validation of the new value.
        /// </summary>
        private void textBox_Normal_Price_Position_TextChanged(object sender, TextChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_XiaDan_Go_WeiTuo_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_Auto_Fit_PingCang_Flag_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                changedFlag = true;
            }
            catch (Exception ex)
            {
                main.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        private void checkBox_Normal_DoubleClick_Cancel_WeiTuo_Flag_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                changedFlag = true;
            }
            catch (Exception ex)
            {
                main.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void checkBox_Normal_PingCang_Auto_Cancel_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_DoubleClick_Get_BuySale_Quantity_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_UpDown_Equal_Tab_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_WeiTuo_HangQing_SamePrice_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_BiaoQian_QuickKey_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void textBox_Normal_WeiTuo_Focus_Position_TextChanged(object sender, TextChangedEventArgs e)
        {
            changedFlag = true;
        }

        /// <summary>
        /// These Checked handlers do nothing; the Click handlers for the same check boxes set the
        /// dirty flag.
        /// </summary>
        private void checkBox_Normal_Auto_Login_JianKong_Flag_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void checkBox_Normal_HeYueChanged_HangQingSelected_Flag_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void checkBox_Normal_KaiMan_Auto_Cancel_Flag_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void checkBox_Normal_KaiMan_Auto_Cancel_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_Auto_Login_JianKong_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_HeYueChanged_HangQingSelected_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_KaiMan_Auto_Cancel_Flag_Click_1(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void comboBox_Normal_NetStatus_Alert_Method_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void comboBox_Normal_Status_ChiCang_Method_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_Zeor_WeiTuoPrice_Can_Trade_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_Click_HangQingOrChiCang_AutoFill_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_LockSystem_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void textBox_Normal_LockSystem_Minutes_TextChanged(object sender, TextChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_HeYueChange_PriceChange_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_LeftRight_Equal_Tab_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_DoubleClick_Default_KaiCang_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void comboBox_Normal_PingCang_Cancel_Method_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void comboBox_Normal_WeiTuo_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void comboBox_Normal_Default_Price_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void ComboBox_Quick_PingCang_Method_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void ComboBox_Quick_Cancel_Method_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            changedFlag = true;
        }

        /// <summary>
        /// These Others_Quick key boxes only set the dirty flag and are not passed to
        /// validateKeybord, so they get no single-key or duplicate check.
        /// </summary>
        private void textBox_Others_Quick_Normal_Buy_TextChanged(object sender, TextChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void textBox_Others_Quick_Normal_Sale_TextChanged(object sender, TextChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void textBox_Others_Quick_Normal_KaiCang_TextChanged(object sender, TextChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void textBox_Others_Quick_Normal_PingCang_TextChanged(object sender, TextChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void textBox_Others_Quick_Normal_PingJin_TextChanged(object sender, TextChangedEventArgs e)
        {
            changedFlag = true;
        }

        /// <summary>
        /// This number box is not passed to validateInteger, so its text is not checked here.
        /// </summary>
        private void textBox_Others_Quick_QingCang_Beyond_Number_TextChanged(object sender, TextChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Others_Quick_QingCang_AutoCancel_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void comboBox_Others_Quick_QingCang_Price_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // Clearing the flag here drops any changes recorded before this event, so
            // Window_Closing offers to save only edits made after it.
            changedFlag = false;
        }

        private void checkBox_Normal_Ordered_Notice_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover hints like this one write to textBlock_Hint and do not set the dirty flag;
            // only the matching Click handlers do.
            textBlock_Hint.Text = "◆ 选中后当下单成功时将有提示声音";
        }

        private void checkBox_Normal_Ordered_Notice_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_Filled_Notice_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 选中后当有定单成交时将有提示声音";
        }

        private void checkBox_Normal_Filled_Notice_Flag_Click(object sender, RoutedEventArgs e)
        {
            changedFlag = true;
        }

        private void checkBox_Normal_Canceled_Notice_Flag_MouseEnter(object sender, MouseEventArgs e)
        {
            textBlock_Hint.Text = "◆ 选中后当有定单撤单成功时将有提示声音";
        }
    }
}
