/*
 * This part of the main trading window handles keyboard navigation in the order-entry combo boxes,
 * reacts to contract selection, switches display styles, loads query lists in chunks, and handles
 * a few context-menu actions. The combo key-down handlers all pass the event to one dispatcher.
 * That dispatcher checks which order panel is visible, finds the focused combo and lets
 * setComboxIndex decide whether the key is consumed. Each style menu loads a preset file, writes
 * it as the current style through saveFenggeFile, then calls GetNewMain. The self-selected
 * contract list and the contract-expiry notices are written to or read from comma-separated text
 * files. Most handlers catch exceptions and pass them to ZDException or logException, so a failure
 * is logged locally instead of reaching WPF.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Diagnostics;

using System.Text;

using CybeRa.common;
using CybeRa.bean;
using CommonClassLib;
using CommonClassLib.ContractTransfer;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Controls.Primitives;
using System.Security.Cryptography;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Enter键切换tab的功能
        /// </summary>
        /// <param name="e"></param>
        private bool getKeyDownHandle(KeyEventArgs e)
        {
            // Which set of combos is checked depends on StackPanel_Order2: when that panel is
            // visible only the "2" combos are tested, otherwise only the primary ones. The first
            // focused combo in the listed order gets its result from setComboxIndex.
            try
            {
                //先判断是否买卖四合一界面显示
                if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                {
                    //如果交易所ComboBox有焦点，根据Enter键切换下拉的选择项目
                    if (comboBox_Jiaoyisuo2.IsFocused)
                    {
                        // setComboxIndex receives the combo and the raw key event, and its bool
                        // result is returned unchanged, so it alone decides whether this key is
                        // consumed.
                        return setComboxIndex(comboBox_Jiaoyisuo2, e);
                    }
                    //如果商品ComboBox有焦点，根据Enter键切换下拉的选择项目
                    else if (comboBox_Commodity2.IsFocused)
                    {
                        return setComboxIndex(comboBox_Commodity2, e);
                    }
                    //如果合约ComboBox有焦点，根据Enter键切换下拉的选择项目
                    else if (comboBox_Heyue2.IsFocused)
                    {
                        return setComboxIndex(comboBox_Heyue2, e);
                    }
                    //如果开平ComboBox有焦点，根据Enter键切换下拉的选择项目
                    else if (comboBox_KaiPing2.IsFocused)
                    {
                        return setComboxIndex(comboBox_KaiPing2, e);
                    }
                    //如果价格类型ComboBox有焦点，根据Enter键切换下拉的选择项目
                    else if (comboBox_Price_Type2.IsFocused)
                    {
                        return setComboxIndex(comboBox_Price_Type2, e);
                    }
                    else if (comboBox_Validate2.IsFocused)
                    {
                    }
                }
                else
                {
                    //如果交易所ComboBox有焦点，根据Enter键切换下拉的选择项目
                    if (comboBox_Jiaoyisuo.IsFocused)
                    {
                        return setComboxIndex(comboBox_Jiaoyisuo, e);
                    }
                    //如果商品ComboBox有焦点，根据Enter键切换下拉的选择项目
                    else if (comboBox_Commodity.IsFocused)
                    {
                        return setComboxIndex(comboBox_Commodity, e);
                    }
                    //如果合约ComboBox有焦点，根据Enter键切换下拉的选择项目
                    else if (comboBox_Heyue.IsFocused)
                    {
                        return setComboxIndex(comboBox_Heyue, e);
                    }
                    //如果开平ComboBox有焦点，根据Enter键切换下拉的选择项目
                    else if (comboBox_KaiPing.IsFocused)
                    {
                        return setComboxIndex(comboBox_KaiPing, e);
                    }
                    //如果价格类型ComboBox有焦点，根据Enter键切换下拉的选择项目
                    else if (comboBox_Price_Type.IsFocused)
                    {
                        return setComboxIndex(comboBox_Price_Type, e);
                    }
                    else if (comboBox_Validate.IsFocused)
                    {
                    }
                }

                // Reached when no listed combo has focus or when a validity combo has focus.
                // Returning true makes the callers set e.Handled, so the key is consumed in those
                // cases as well.
                return true;
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "getKeyDownHandle", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);                
                // Returning false after logging leaves e.Handled false in the caller, so the key
                // goes on to the control's default handling.
                return false;
            }
        }

        /// <summary>
        /// down到交易所ComboBox按键处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Jiaoyisuo_KeyDown(object sender, KeyEventArgs e)
        {
            // This handler and the three below it are identical. The sender is ignored and focus
            // state alone picks the target combo, so which combo raised the event does not change
            // the outcome.
            try
            {
                // The dispatcher's result becomes Handled directly, so true swallows the key and
                // false lets the combo process it normally.
                e.Handled = getKeyDownHandle(e);
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "comboBox_Jiaoyisuo_KeyDown", CommonClassLib.LogLevel.SYSTEMERROR,exceptionMsgLog, ZDException.ISWriteLog.LOCAL);                
            }
        }

        /// <summary>
        /// down到商品ComboBox按键处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Commodity_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                e.Handled = getKeyDownHandle(e);
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "comboBox_Commodity_KeyDown", CommonClassLib.LogLevel.SYSTEMERROR,exceptionMsgLog, ZDException.ISWriteLog.LOCAL);                
            }
        }

        /// <summary>
        /// down到合约ComboBox按键处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Heyue_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                e.Handled = getKeyDownHandle(e);
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "comboBox_Heyue_KeyDown", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }

        /// <summary>
        /// down到价格类型ComboBox按键处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Price_Type_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                e.Handled = getKeyDownHandle(e);
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "comboBox_Price_Type_KeyDown", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }



        /// <summary>
        /// 委托下单界面合约选择变化后将实时向后台请求持仓，选中行情列表中的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Heyue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Index 0 and no selection (-1) are ignored. The whole reaction also runs only
                // when Normal_HeYueChanged_HangQingSelected_Flag equals the string "1", so any
                // other value lets the selection change without moving the quote grid or resetting
                // open/close.
                if (comboBox_Heyue.SelectedIndex > 0 && xiadanInfo.Normal_HeYueChanged_HangQingSelected_Flag == "1")
                {
                    HeYueInfo heyueInfo_t = comboBox_Heyue.SelectedItem as HeYueInfo;
                    // A SelectedItem that is not a HeYueInfo ends the handler before anything is
                    // synced.
                    if (heyueInfo_t == null)
                        return;
                    //选中行情列表
                    selectHangQingRowByCode(heyueInfo_t.code, heyueInfo_t.jiaoyisuo_code);

                    // Open/close is enabled and reset to its first entry only when
                    // Utils.isInnerContractNew accepts the exchange. Otherwise it is disabled and
                    // its text cleared, so no stale open/close value stays visible.
                    if (Utils.isInnerContractNew(heyueInfo_t.jiaoyisuo_code))
                    {
                        //如果是内盘，开平可以选择
                        label_KaiPing.IsEnabled = true;
                        comboBox_KaiPing.IsEnabled = true;
                        comboBox_KaiPing.SelectedIndex = 0;
                    }
                    else
                    {
                        //如果是外盘，就置灰，开平不能选择
                        label_KaiPing.IsEnabled = false;
                        comboBox_KaiPing.IsEnabled = false;
                        comboBox_KaiPing.Text = "";
                    }
                    // For strategy contracts the decision is made again leg by leg. The first leg
                    // whose exchange passes isInnerContractNew re-enables open/close and stops the
                    // loop, overriding a disable above. For example, a two-leg strategy with one
                    // such leg ends up enabled.
                    if (Utils.isStrategyContract(heyueInfo_t))
                    {
                        StockInfo stockInfo_t = getStockInfoByCode(heyueInfo_t.code);
                        // Returning here also skips calAndShowMaxBuySaleVol, so the maximum-volume
                        // display keeps its previous values when no StockInfo is found for the
                        // strategy code.
                        if (stockInfo_t == null)
                            return;
                        foreach (StrategyDetailDef strategyTemp in stockInfo_t.strategyInfo.selfList)
                        {
                            HeYueInfo heyueInfo = getHeyueInfoByCode(strategyTemp.code);
                            // A leg without a matching HeYueInfo is skipped, and the remaining
                            // legs are still checked.
                            if (heyueInfo == null)
                                continue;
                            if (Utils.isInnerContractNew(heyueInfo.jiaoyisuo_code))
                            {
                                label_KaiPing.IsEnabled = true;
                                comboBox_KaiPing.IsEnabled = true;
                                comboBox_KaiPing.SelectedIndex = 0;
                                break;
                            }
                        }
                    }

                    // Runs after the open/close state is settled above, so the volume calculation
                    // sees the final enabled state and selection.
                    calAndShowMaxBuySaleVol();


                }
            }
            catch (Exception err)
            {
                new ZDException(err, modalName, className, "comboBox_Price_Type_KeyDown", LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }

        private void comboBox_Jiaoyisuo_KeyUp(object sender, KeyEventArgs e)
        {

        }
        /// <summary>
        /// 显示网格线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_Show_GridLine(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem item = sender as MenuItem;
                // The on/off state is read from toolStripMenuItem_ShowGridLine.Checked, not from
                // the sender.
                if (toolStripMenuItem_ShowGridLine.Checked)
                {
                    needShowGridLine = true;
                    // GridColor takes a System.Drawing color, so the quote grid is a WinForms
                    // grid. Lines are hidden by painting them in brush_back_data_market, the data
                    // background color, not by switching them off.
                    dataGrid_HangQing.GridColor = System.Drawing.Color.DarkRed;
                }
                else
                {
                    dataGrid_HangQing.GridColor = brush_back_data_market;
                    needShowGridLine = false;
                }
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "MenuItem_DataGrid_Show_GridLine", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);                
            }
        }
        /// <summary>
        /// 显示五档行情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_Show_FivePrice(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem item = sender as MenuItem;
                // There are two layouts. With the four-in-one order panel visible,
                // showXiaDan(MenuItem_ShowXiadan) redoes the layout after needShowFivePrice is
                // set. Otherwise the right margins of the chart hosts are set here directly.
                if (toolStripMenuItem_ShowFivePrice.Checked)
                {
                    needShowFivePrice = true;
                    if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                    {
                        showXiaDan(MenuItem_ShowXiadan);
                    }
                    else
                    {
                        //这个地方要考虑到popupFive,如果没有修改宽度，再显示出来的时候，就会挡住五档行情的右侧，故需要在显示的时候再将宽度设置回来
                        WinForm_Market.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, 2 + popupFive.ActualWidth, WinForm_Market.Margin.Bottom);
                        // The K-line, minute and tick hosts copy the market host's margin so all
                        // four fill the same area.
                        WinForm_KLine.Margin = WinForm_Market.Margin;
                        WinForm_Minute.Margin = WinForm_Market.Margin;
                        WinForm_Tick.Margin = WinForm_Market.Margin;
                    }
                }
                else
                {
                    needShowFivePrice = false;
                    if (StackPanel_Order2.Visibility == System.Windows.Visibility.Visible)
                    {
                        showXiaDan(MenuItem_ShowXiadan);
                    }
                    else
                    {
                        //根据是否需要显示五档行情可以调整容器的边距,但是五档行情始终是占用一个容器空间，以便显示
                        WinForm_Market.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, 0, WinForm_Market.Margin.Bottom);
                        WinForm_KLine.Margin = WinForm_Market.Margin;
                        WinForm_Minute.Margin = WinForm_Market.Margin;
                        WinForm_Tick.Margin = WinForm_Market.Margin;
                    }
                    
                }
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "MenuItem_DataGrid_Show_FivePrice", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }

        public void IniWriteValue(string Section, string Key, string Value, string fileName)
        {
            try
            {
                // Passes the values to WritePrivateProfileString, which writes Key=Value under
                // [Section] in the named INI file. Its success result is not checked here, so only
                // a thrown exception reaches the log.
                WritePrivateProfileString(Section, Key, Value, fileName);
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "IniWriteValue", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }


        /// <summary>
        /// Writes a FengGeInfo to FengGeDataFile as one [ROWStyle] section of key=value lines: 18
        /// entries for the quote grid followed by 8 for the other grids, saved as UTF-8.
        /// </summary>
        private void saveFenggeFile(FengGeInfo info)
        {
            try
            {
                string fileName = FengGeDataFile;
                List<String> lines = new List<string>();
                lines.Add("[ROWStyle]");
                // Values are joined with +, so a null property produces an empty value after the
                // equals sign instead of an exception.
                lines.Add("行情列表字体="+info.hangQing_Font_Name);
                lines.Add("行情列表字形="+info.hangQing_Font_Type);
                lines.Add("行情列表字大小="+info.hangQing_Font_Size);
                lines.Add("行情列表表头字颜色="+info.hangQing_Font_Color_Header);
                lines.Add("行情列表数据字颜色="+info.hangQing_Font_Color_Data);
                lines.Add("行情列表表头背景颜色="+info.hangQing_BackColor_Header);
                lines.Add("行情列表数据背景颜色="+info.hangQing_BackColor_Data);
                lines.Add("行情列表行高="+info.hangQing_Line_Height);
                lines.Add("行情列表数据上涨颜色="+info.hangQing_Data_Color_Up);
                lines.Add("行情列表数据下跌颜色="+info.hangQing_Data_Color_Down);
                lines.Add("行情列表数据变动颜色="+info.hangQing_Data_Color_Change);
                lines.Add("行情列表数据平盘颜色="+info.hangQing_Data_Color_Same);
                lines.Add("行情选中行边框颜色=" + info.hangQing_Selected_Border_Color);
                lines.Add("行情选中行背景颜色="+info.hangQing_Selected_Back_Color);
                lines.Add("涨跌参照="+info.hangQing_Data_Compare_Base);
                lines.Add("变动文字高亮="+info.hangQing_Change_Font_Light_Flag);
                lines.Add("变动底色高亮="+info.hangQing_Change_BackColor_Light_Flag);
                lines.Add("买量卖量高亮="+info.hangQing_Trade_Number_Light_Flag);

                lines.Add("其它列表字体="+info.other_Font_Name);
                lines.Add("其它列表字形="+info.other_Font_Type);
                lines.Add("其它列表字大小="+info.other_Font_Size);
                lines.Add("其它列表表头字颜色="+info.other_Font_Color_Header);
                lines.Add("其它列表数据字颜色="+info.other_Font_Color_Data);
                lines.Add("其它列表表头背景颜色="+info.other_BackColor_Header);
                lines.Add("其它列表数据背景颜色="+info.other_BackColor_Data);
                lines.Add("其它列表行高="+info.other_Line_Height);
                // The section header and the key strings above form the stored format, so renaming
                // a key changes what is written under it.
                Utils.saveFileContent_UTF8(fileName, lines);
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "saveFenggeFile", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }

        /// <summary>
        /// 样式菜单-黑白
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_Heibai_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Applies a preset in three steps: load it from fenggeFile_heibai, store it as the
                // current style in FengGeDataFile through saveFenggeFile, then call GetNewMain.
                // The file already holds the preset when GetNewMain runs.
                fenggeInfo = new FengGeInfo();
                fenggeInfo = LoadFengGeInfo(fenggeFile_heibai);
                saveFenggeFile(fenggeInfo);
                GetNewMain();
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "MenuItem_DataGrid_Heibai_Click", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }
        /// <summary>
        /// 样式菜单-蓝
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_Lan_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same load, save, then GetNewMain sequence as the other presets, using
                // fenggeFile_lan.
                fenggeInfo = new FengGeInfo();
                fenggeInfo = LoadFengGeInfo(fenggeFile_lan);
                saveFenggeFile(fenggeInfo);
                GetNewMain();
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "MenuItem_DataGrid_Lan_Click", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }
        /// <summary>
        /// 样式菜单-绿
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_Lv_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same sequence using fenggeFile_lv.
                fenggeInfo = new FengGeInfo();
                fenggeInfo = LoadFengGeInfo(fenggeFile_lv);
                saveFenggeFile(fenggeInfo);
                GetNewMain();
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "MenuItem_DataGrid_Lv_Click", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }

        private void Window_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void Window_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {

            }
            catch (Exception err)
            {
                // Empty body; the catch exists only for the shared logException path.
                logException(err);
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            try
            {
                // Every activation sets isWindowStateChanged to true; nothing in this method
                // clears it.
                isWindowStateChanged = true;
            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        private void Window_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void MenItem_DataGrid_HangQing_HeYueDefin_Click(object sender, RoutedEventArgs e)
        {
            StockInfo selectedData = null;
            // currSelectedContract is checked against the row count before use. An out-of-range
            // index or a row not bound to a StockInfo leaves selectedData null and shows the
            // prompt.
            if (currSelectedContract >= 0 && currSelectedContract < dataGrid_HangQing.Rows.Count)
                selectedData = (StockInfo)dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem;
            if (selectedData == null)
            {
                System.Windows.Forms.MessageBox.Show("请选择一个合约！");
                return;
            }
            // The first contract in contractList with the same code is used. An unknown code or an
            // empty FCommodityNo ends the handler without a message.
            UseContract usecontract = contractList.FirstOrDefault(p => p.code == selectedData.code);
            if (usecontract != null)
            {
                if (usecontract.FCommodityNo != "")
                {
                    string WindowsTitle = usecontract.FCommodityNo;
                    // For every exchange except the one coded KRX, the name comes from
                    // CodeTransfer_RJO.getUpperCodeInfoByZDCode, and its zdCommodityNo replaces
                    // FCommodityNo as both file name and dialog title.
                    if (usecontract.FExchangeNo != "KRX")
                    {
                        CodeTransferInfo codeTransferInfo_t = CodeTransfer_RJO.getUpperCodeInfoByZDCode(usecontract.code, usecontract.FExchangeNo);
                        WindowsTitle = codeTransferInfo_t.zdCommodityNo;
                    }

                    // Looks for <base dir>\data\CommodityInfo\<name>.PDF, with the base path from
                    // CommonFunction.getCurrentDir. If the file is absent, only the "no definition
                    // data" message appears.
                    string fileName = CommonClassLib.CommonFunction.getCurrentDir() + "\\data\\CommodityInfo\\" + WindowsTitle + ".PDF";
                    if (File.Exists(fileName))
                    {
                        try
                        {
                            WPDFRead PDFRead = new WPDFRead(WindowsTitle);
                            // ShowDialog returns bool?, and casting a null result throws
                            // InvalidOperationException, which the catch below handles. A false
                            // result and an exception show the same message asking the user to
                            // install a PDF reader.
                            bool result = (bool)PDFRead.ShowDialog();
                            if (result == false)
                            {
                                System.Windows.Forms.MessageBox.Show("您没有安装Adobe PDF阅读软件，请先安装此软件！");
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                            System.Windows.Forms.MessageBox.Show("您没有安装Adobe PDF阅读软件，请先安装此软件！");
                            return;
                        }
                       
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("该合约的定义数据还没有");
                    }
                }
            }
        }


        /// <summary>
        /// 而更名的功能实现最简单的做法，让代码重新运行一遍。重新登录客户端的交易程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DoAgain_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool isExist = false;
                // Only strategy orders in TRADE_STATUS_WEICHUFA, TRADE_STATUS_YICHUFA or
                // TRADE_STATUS_BUFEN trigger the confirmation. The dialog defaults to Cancel
                // (Button2), and choosing Cancel abandons the restart before any order is
                // cancelled.
                if (strategyAllOrderList.FirstOrDefault(p => p.status == Constants.TRADE_STATUS_WEICHUFA || p.status == Constants.TRADE_STATUS_YICHUFA || p.status == Constants.TRADE_STATUS_BUFEN) != null)
                {
                    if (System.Windows.Forms.MessageBox.Show("您当前还有未结束的自定义策略委托单，退出后系统将自动将其撤消，您确定要退出吗？", "退出确认", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2).Equals(System.Windows.Forms.DialogResult.Cancel))
                    {
                        return;
                    }
                    foreach (WeiTuoInfo weiTuoInfo in this.strategyAllOrderList)
                    {
                        if (weiTuoInfo.status == Constants.TRADE_STATUS_WEICHUFA || weiTuoInfo.status == Constants.TRADE_STATUS_YICHUFA || weiTuoInfo.status == Constants.TRADE_STATUS_BUFEN)
                        {
                            // Each open strategy order is cancelled with false as the second
                            // argument, and isExist notes that at least one cancel was sent.
                            cancelSelectedWeiTuoData(weiTuoInfo, false);
                            isExist = true;
                        }
                    }
                }
                if (isExist)
                {
                    // The one-second blocking pause on the UI thread happens only when at least
                    // one cancel was sent, and before the window closes.
                    Thread.Sleep(1000);
                }

                // Order matters: exitNoNoticeFlag is set, the window is closed, and only then is
                // ClientAutoUpdate.exe started from the process's current working directory, not
                // from the getCurrentDir path used for the PDF lookup.
                exitNoNoticeFlag = true;
                Close();
                string path = Directory.GetCurrentDirectory();
                string filePath = @"\ClientAutoUpdate.exe";
                Process.Start(path + filePath);
                Close();
            }
            catch (Exception err)
            {
                logException(err);
            }
        }

        /// <summary>
        /// 委托单查询列表滚动到最后后自动加载滚动条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid_WeiTuo_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                bool isEnableScrollDown = false; // 是否允许向下滚动
                bool isEnableScrollUp = false;  // 是否允许向上滚动 
                ScrollViewer view = e.OriginalSource as ScrollViewer;
                if (view != null)
                {
                    isEnableScrollUp = view.ScrollableHeight > 0 && view.VerticalOffset > 0;
                    // isEnableScrollDown is false when the viewport bottom reaches the extent and
                    // also when nothing can scroll (ScrollableHeight 0). A list too short to
                    // scroll therefore loads more rows on any scroll-changed event.
                    isEnableScrollDown = view.ScrollableHeight > 0 && view.VerticalOffset + view.ViewportHeight < view.ExtentHeight;
                    if (!isEnableScrollDown)
                    {
                        // Appends up to scrollStepNum more rows from the full WeiTuoDataList to
                        // the bound WeiTuoDataListDisplay. For example, with 50 shown, 120 total
                        // and a step of 50, items 50-99 are added and the next bottom hit adds
                        // 100-119. Nothing happens if the display list is null or already
                        // complete.
                        if (WeiTuoDataListDisplay != null && WeiTuoDataListDisplay.Count < WeiTuoDataList.Count)
                        {
                            int index = WeiTuoDataListDisplay.Count;
                            //需要加载数据
                            for (int i = index; i < WeiTuoDataList.Count; i++)
                            {
                                if (i < index + scrollStepNum)
                                {
                                    WeiTuoDataListDisplay.Add(WeiTuoDataList[i]);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                new ZDException(err, modalName, className, "dataGrid_WeiTuo_ScrollViewer_ScrollChanged", LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }
        /// <summary>
        /// 成交明细列表滚动到最后后自动加载滚动条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid_ChengJiao_Detail_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                bool isEnableScrollDown = false; // 是否允许向下滚动
                bool isEnableScrollUp = false;  // 是否允许向上滚动 
                ScrollViewer view = e.OriginalSource as ScrollViewer;
                if (view != null)
                {
                    isEnableScrollUp = view.ScrollableHeight > 0 && view.VerticalOffset > 0;
                    isEnableScrollDown = view.ScrollableHeight > 0 && view.VerticalOffset + view.ViewportHeight < view.ExtentHeight;
                    // Same bottom-of-list test as the order grid, including the case where the
                    // list is too short to scroll.
                    if (!isEnableScrollDown)
                    {
                        // Same chunked loading for the trade-detail lists. For example, with a
                        // step of 20, 45 shown and 60 total, items 45-59 are added and the display
                        // list is then complete.
                        if (ChengJiaoDetailDataListDisplay != null && ChengJiaoDetailDataListDisplay.Count < ChengJiaoDetailDataList.Count)
                        {
                            int index = ChengJiaoDetailDataListDisplay.Count;
                            //需要加载数据
                            for (int i = index; i < ChengJiaoDetailDataList.Count; i++)
                            {
                                if (i < index + scrollStepNum)
                                {
                                    ChengJiaoDetailDataListDisplay.Add(ChengJiaoDetailDataList[i]);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                new ZDException(err, modalName, className, "dataGrid_ChengJiao_Detail_ScrollViewer_ScrollChanged", LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }
        /// <summary>
        /// 行情列表滚动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid_HangQing_ScrollViewer_ScrollChanged(System.Windows.Controls.DataGrid sender, ScrollChangedEventArgs e)
        {
            try
            {
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "dataGrid_HangQing_ScrollViewer_ScrollChanged", LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
              
            }
        }

        /// <summary>
        /// 退出自定义策略列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_HangQing_DelSelf_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception err)
            {
                new ZDException(err, modalName, className, "MenuItem_DataGrid_HangQing_DelSelf_Click", LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }
        /// <summary>
        /// 加入到我策略列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_HangQing_AddSelf_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dataGrid_HangQing != null && currSelectedContract >= 0)
                {
                    // The selected row's bound StockInfo goes into the list whose exchangeNo is
                    // "自选一". A missing list, or a row not bound to a StockInfo, changes nothing.
                    StockInfo selectedData = dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem as StockInfo;
                    if (selectedData != null)
                    {
                        DataGridInfo temp = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选一");
                        if (temp != null)
                        {
                            // Duplicates are detected by contract code plus exchange, so a
                            // contract already present is neither added again nor saved again.
                            StockInfo item = temp.StockDataCollection.FirstOrDefault(p => p.code == selectedData.code && p.jiaoyisuo == selectedData.jiaoyisuo);
                            if (item == null)
                            {
                                temp.StockDataCollection.Add(selectedData);
                                // The whole collection is written after each add, not just the new
                                // entry.
                                saveSelfSelectedHangqingData(temp, HeYueSelectedListFile);
                            }

                        }
                    }

                }
            }
            catch (Exception err)
            {
                new ZDException(err, modalName, className, "MenuItem_DataGrid_HangQing_AddSelf_Click", LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }

        }
        /// <summary>
        /// Writes the self-selected list as comma-separated text: one header line, then one line
        /// per StockInfo in collection order. A null info writes only the header.
        /// </summary>
        private void saveSelfSelectedHangqingData(DataGridInfo info, string fileName)
        {
            try
            {
                List<String> lines = new List<string>();
                lines.Add("交易所代码,合约名称,合约代码,最小价格变动数,商品类型，点数,昨结算,货币编号,货币名称,合约年月");
                //将所有自选合约数据添加到字符串数组中，以便写入文件
                if (info != null)
                {
                    for (int i = 0; i < info.StockDataCollection.Count; i++)
                    {
                        StockInfo stockInfo = info.StockDataCollection[i];
                        string newStr = "";
                        // Field order follows the header. The contract-month field is always
                        // written from nvl(""), and each line ends with a trailing comma, so
                        // splitting a line on ',' gives 11 pieces.
                        newStr = Utils.nvl(stockInfo.jiaoyisuo) + "," + Utils.nvl(stockInfo.name) + "," + Utils.nvl(stockInfo.code)
                           + "," + Utils.nvl(stockInfo.minPriceChange) + "," + Utils.nvl(stockInfo.productType)
                           + "," + Utils.nvl(stockInfo.productDot) + "," + Utils.nvl(stockInfo.oldClose)
                           + "," + Utils.nvl(stockInfo.currencyNo) + "," + Utils.nvl(stockInfo.currencyName) + "," + Utils.nvl("") + ",";
                        lines.Add(newStr);
                    }
                }
                Utils.saveFileContent_UTF8(fileName, lines);
            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "saveSelfSelectedHangqingData", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }
        /// <summary>
        /// 持仓汇总列表详细列的显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_ChiCang_Detail_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens a non-modal ColumnDisplay window with the position-detail column file
                // path. Setting Owner keeps it above the main window and closes it when the main
                // window closes.
                ColumnDisplay f1 = new ColumnDisplay(this.ColumnDisplayFile_ChiCang_Detail);
                f1.Owner = this;
                f1.Show();

            }
            catch (Exception err)
            {
                ZDException exp = new ZDException(err, modalName, className, "MenuItem_DataGrid_ChiCang_Detail_ColumnDisplay_Click", CommonClassLib.LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);
            }
        }

        /// <summary>
        /// 客户通知信息界面
        /// </summary>
        private void ReadClientInfo()
        {
            // An existing list is cleared rather than replaced, so other references to it see the
            // new notices.
            if (clientInfoL == null)
                clientInfoL = new List<ClientInfo>();
            else
                clientInfoL.Clear();

            // Notices come from UseContractFile, read as GB2312 and split on '\n' with empty lines
            // dropped. The '\r' of a CRLF line ending stays on the last field, where Trim removes
            // it.
            using (System.IO.Stream stream = new System.IO.FileStream(UseContractFile, System.IO.FileMode.Open))
            {
                using (StreamReader sr = new StreamReader(stream, Encoding.GetEncoding("GB2312")))
                {
                    DateTime tString = DateTime.Now;
                    DateTime dtString = DateTime.Now;
                    ClientInfo cInfo = null;
                    string[] hqstock = sr.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < hqstock.Length; j++)
                    {
                        string hqString = hqstock[j];
                        string[] resultArray = hqString.Split(new Char[] { ',' });
                        // Rows with fewer than 18 comma fields are skipped. Fields 16 and 17 are
                        // parsed with Convert.ToDateTime, and a value it cannot parse throws out
                        // of this method because nothing here catches it.
                        if (resultArray.Count() < 18)
                        {
                            continue;
                        }

                        if (resultArray[16].Trim() != null)
                        {
                            tString = Convert.ToDateTime(resultArray[16].Trim());
                        }
                        if (resultArray[17].Trim() != null)
                        {
                            dtString = Convert.ToDateTime(resultArray[17].Trim());
                        }

                        // ts2 is the time from now until the field 17 date and ts4 until the field
                        // 16 date. TimeSpan.Days truncates toward zero, so 7 days 20 hours gives
                        // 7, and a past date gives 0 or less, which produces no notice.
                        TimeSpan ts1 = new TimeSpan(dtString.Ticks);
                        TimeSpan ts = new TimeSpan(DateTime.Now.Ticks);
                        TimeSpan ts2 = ts1.Subtract(ts);

                        TimeSpan ts3 = new TimeSpan(tString.Ticks);
                        TimeSpan ts4 = ts3.Subtract(ts);

                        // Either date 6-10 days away gives a type "1" advisory; 1-5 days away
                        // gives a type "2" forced-close warning. A row with one date 8 days out
                        // and the other 3 days out gets both. The title's day count always uses
                        // ts4.Days from field 16, even when field 17 triggered the notice.
                        if (ts2.Days <= 10 && ts2.Days > 5 || ts4.Days <= 10 && ts4.Days > 5)
                        {
                            cInfo = new ClientInfo();
                            cInfo.infoType = "1";
                            cInfo.infoTitle = "尊敬的客户，您好！\r\n  下面合约将将在" + ts4.Days.ToString() + "天后到期，如有持仓合约，请酌情平仓，谢谢！";
                            // The body takes the exchange name, contract name, contract code and
                            // commodity name from fields 11, 2, 0 and 4.
                            cInfo.infoStr = "交易所名称：" + resultArray[11].Trim() + "  合约名称：" + resultArray[2].Trim() + "  合约代码：" + resultArray[0].Trim() + "  商品名称：" + resultArray[4].Trim();
                            clientInfoL.Add(cInfo);
                        }
                        if (ts2.Days <= 5 && ts2.Days > 0 || ts4.Days <= 5 && ts4.Days > 0)
                        {
                            cInfo = new ClientInfo();
                            cInfo.infoType = "2";
                            // A type "2" title starts with the greeting line only when it is the
                            // first notice in the list; later ones carry only the message.
                            if (clientInfoL.Count == 0)
                            {
                                cInfo.infoTitle = "尊敬的客户，您好！\r\n  下面合约将将在" + ts4.Days.ToString() + "天后到期，请及时平仓，不然系统将强制平仓，谢谢配合！";
                            }
                            else
                            {
                                cInfo.infoTitle = "  下面合约将将在" + ts4.Days.ToString() + "天后到期，请及时平仓，不然系统将强制平仓，谢谢配合！";
                            }
                            cInfo.infoStr = "交易所名称：" + resultArray[11].Trim() + "  合约名称：" + resultArray[2].Trim() + "  合约代码：" + resultArray[0].Trim() + "  商品名称：" + resultArray[4].Trim() + "\r\n";
                            clientInfoL.Add(cInfo);
                        }
                    }
                }
            }
        }

        private void InfoListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 将客户通知信息添加到列表
        /// </summary>
        private void AddClientInfoToListView()
        {
        }

        private void tabControl_ChaXun_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected tab is found by reference comparison and passed to
            // changeTabFontDisplay. A selection that is not a TabItem becomes null and matches no
            // real tab.
            for (int i = 0; i < tabControl_ChaXun.Items.Count; i++)
            {
                if (tabControl_ChaXun.Items[i] == tabControl_ChaXun.SelectedItem as TabItem)
                {
                    changeTabFontDisplay(tabControl_ChaXun.Items[i] as TabItem);
                }
            }
        }

        private void tabItem_ChengJiao_TiaoQi_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void dataGrid_ChengJiao_TiaoQi_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
        }

        private void MenuItem_DataGrid_ChengJiao_TiaoQi_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same non-modal, owned column-settings window, this time for
                // ColumnDisplayFile_ChengJiao_TiaoQi.
                ColumnDisplay f1 = new ColumnDisplay(ColumnDisplayFile_ChengJiao_TiaoQi);
                f1.Owner = this;
                f1.Show();
            }
            catch (Exception err)
            {
                // Logs straight to exceptionMsgLog instead of building a ZDException.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, err.TargetSite + err.Message + err.StackTrace + err.ToString());
            }
        }

        private void tabControl_ChengJiao_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item is passed directly; a selection that is not a TabItem arrives as
            // null.
            changeTabChengJiaoFontDisplay(tabControl_ChengJiao.SelectedItem as TabItem);
        }

        private void MenuItem_DataGrid_HangQing_DelSelf_All_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception err)
            {
                new ZDException(err, modalName, className, "MenuItem_DataGrid_HangQing_DelSelf_All_Click", LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.LOCAL);

            }
        }


    }
}
