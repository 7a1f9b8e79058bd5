/*
 * Edits per-contract stop-loss and take-profit price differences in a window whose owner must be
 * MainWindow, and keeps them in a comma-separated file whose path the owner supplies. On load it
 * fills an exchange filter with an "All" entry plus the owner's exchanges. It loads every record
 * into one full list and copies the records that match the chosen exchange into a second list,
 * which the grid shows. Clicking a row copies that record into the input boxes; saving checks the
 * inputs, updates or appends a record in both lists and rewrites the whole file from the full
 * list, and deleting removes a record and rewrites the file the same way. A changed flag drives
 * the save prompts on closing; it is set by input edits and cleared after loads, saves and clears,
 * and after closing the owner is asked to reload its settings.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using CommonClassLib;
using System.IO;
using CybeRa.common;
using CybeRa.bean;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CybeRa
{
    /// <summary>
    /// yingsun.xaml 的交互逻辑
    /// </summary>
    public partial class YingSun : System.Windows.Window
    {
        /// <summary>
        /// Logger borrowed from the owner window in Window_Loaded; every catch block in this class
        /// writes to it, so it must be assigned before any handler that can fail runs.
        /// </summary>
        private WriteLog exceptionMsgLog;

        /// <summary>
        /// Base log path; Window_Loaded inserts the current date before its extension.
        /// </summary>
        public string exceptionMsgFile = "./data/exceptionMsgLog.txt";
        /// <summary>
        /// Items for the exchange filter: a synthetic "All" entry with an empty code at index 0,
        /// followed by the owner's exchange list in its order.
        /// </summary>
        private ObservableCollection<JiaoYiSuoInfo> jiaoyisuoDataCollection { get; set; }
        /// <summary>
        /// Every loaded record, across all exchanges; this list alone is what updateData writes
        /// back to the file, so any change must reach it to be persisted.
        /// </summary>
        private ObservableCollection<YingSunInfo> yingsunDataCollection { get; set; }
        /// <summary>
        /// The records of the currently selected exchange, bound to the grid. Its items are the
        /// same object instances as in the full list, because setCurrYingSunDataList adds them by
        /// reference, and the list is replaced whenever the exchange filter changes.
        /// </summary>
        private ObservableCollection<YingSunInfo> currYingsunDataCollection { get; set; }

        /// <summary>
        /// Cleared only by button_Close_Click after it has handled its own save prompt, so that
        /// Window_Closing does not ask a second time.
        /// </summary>
        private bool saveFlag = true;
        /// <summary>
        /// Set by any edit in the input controls; reset after a load, a successful save, a clear or
        /// a row load, because those steps change the controls themselves and fire the same change
        /// handlers.
        /// </summary>
        private bool changedFlag = false;
        public YingSun()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Builds a dated log name by cutting at the last dot, so "./data/exceptionMsgLog.txt"
            // becomes "./data/exceptionMsgLog_<yyyyMMdd>.txt". The dot in "./" comes earlier and
            // is never the last one here.
            exceptionMsgFile = exceptionMsgFile.Substring(0, exceptionMsgFile.LastIndexOf(".")) + "_" + Utils.getCurrentDate("yyyyMMdd") + ".txt";

            // This cast sits outside the try, so the window must be shown with a MainWindow as its
            // Owner, or loading fails before anything is logged.
            exceptionMsgLog = ((MainWindow)Owner).exceptionMsgLog;
            try
            {
                jiaoyisuoDataCollection = new ObservableCollection<JiaoYiSuoInfo>();

                JiaoYiSuoInfo j_new = new JiaoYiSuoInfo();
                j_new.code = "";
                j_new.name = "全部";
                // The "All" entry goes in first, so index 0 of the filter always means no exchange
                // restriction.
                jiaoyisuoDataCollection.Insert(0, j_new);

                for (int i = 0; i < ((MainWindow)Owner).JiaoYiSuoList.Count; i++)
                {
                    jiaoyisuoDataCollection.Add(((MainWindow)Owner).JiaoYiSuoList[i]);
                }

                comboBox_JiaoYiSuo.ItemsSource = jiaoyisuoDataCollection;
                comboBox_JiaoYiSuo.DisplayMemberPath = "name";
                comboBox_JiaoYiSuo.SelectedValuePath = "code";
                // Selecting the first item also raises comboBox_JiaoYiSuo_SelectionChanged; the
                // lines below then build the filtered list again once the full list has been
                // loaded.
                comboBox_JiaoYiSuo.SelectedIndex = 0;

                string currCode = "";
                if (jiaoyisuoDataCollection != null &&
                    jiaoyisuoDataCollection.Count > 0)
                {
                    // Index 0 is the "All" entry, so currCode is the empty code set above, which
                    // setCurrYingSunDataList's all-records branch is meant to receive.
                    currCode = jiaoyisuoDataCollection[0].code;
                }
                // Loads all saved records from the owner's settings file before the filtered list
                // is built from them.
                yingsunDataCollection = Utils.LoadYingSunData(((MainWindow)Owner).yingsunFile);

                currYingsunDataCollection = new ObservableCollection<YingSunInfo>();
                setCurrYingSunDataList(currCode);

                // The grid is bound to the filtered list, not the full one, so it shows only the
                // current exchange's records.
                DataGrid_YingSun.ItemsSource = currYingsunDataCollection;

                // Cleared last, because the control assignments above can fire the change handlers
                // that set it.
                changedFlag = false;
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.Message); }
        }

        /*
         * 设置当前交易所的盈损设置数据
         * 
         */
        private void setCurrYingSunDataList(string currJiaoyisuo)
        {
            // Appends to currYingsunDataCollection and never clears it, so callers must hand in a
            // fresh collection first, as Window_Loaded and the filter handler do. An exchange code
            // that matches no record leaves the list empty.
            try
            {
                if (!Utils.isNull(currJiaoyisuo))
                {
                    for (int i = 0; i < yingsunDataCollection.Count; i++)
                    {
                        // Exact, case-sensitive match on the exchange code stored in each record.
                        if (yingsunDataCollection[i].jiaoyisuo_code.Equals(currJiaoyisuo))
                        {
                            currYingsunDataCollection.Add(yingsunDataCollection[i]);
                        }
                    }
                }
                else
                {
                    // 选中“全部”时
                    for (int i = 0; i < yingsunDataCollection.Count; i++)
                    {
                        currYingsunDataCollection.Add(yingsunDataCollection[i]);
                    }
                }
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.Message); }
        }

        /// <summary>
        /// 点击列表定位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridRow_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // Moves the items view's current position to the selected row, so anything that
                // follows the view's current item stays in step with the grid selection.
                DataGrid_YingSun.Items.MoveCurrentTo(DataGrid_YingSun.SelectedItem);
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString()); }
        }

        private void textBox_ZhiSunPriceDot_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void textBox_ZhiSunPriceDot_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void textBox_ZhiSunPriceDot_GotMouseCapture(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// 价格调整微调监听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_ZhiSunPriceDot_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            try
            {
                ScrollBar scroll = sender as ScrollBar;

                string minpricechange = "1";
                string currPrice = "0";
                string productType = "F";
                // Looks up market data for the typed contract code. If no entry is found, the
                // whole adjustment is skipped and the box is left unchanged.
                StockInfo info = ((MainWindow)Owner).getStockInfoByCode(textBox_Code.Text.Trim());

                if (info != null)
                {
                    minpricechange = info.minPriceChange;
                    currPrice = info.currPrice;
                    productType = info.productType;
                    if (Utils.isNull(currPrice))
                    {
                        // Falls back to the previous trade price when there is no current price.
                        currPrice = info.oldTradePrice;
                    }

                    // 增减的间隔根据当前合约的最小变动价位来确定
                    if (!Utils.isNull(currPrice))
                    {
                        // The step size depends on the price, so it is worked out through
                        // Utils.getMinPriceChange from the price and the contract. If no price is
                        // known, the contract's own minPriceChange is used as it stands.
                        minpricechange = Utils.getMinPriceChange(currPrice, info);
                    }
                    // The box, the scroll bar and the decimal step go to
                    // Utils.textBoxDoubleValueChange to change the text; the result is then
                    // reformatted and its trailing digits are reselected.
                    Utils.textBoxDoubleValueChange(textBox_ZhiSunPriceDot, scroll, Utils.PaseDecimal(minpricechange), false, info);
                    textBox_ZhiSunPriceDot.Text = Utils.getFormatMoney(textBox_ZhiSunPriceDot.Text);
                    // The owner's order-entry setting decides how many trailing characters stay
                    // selected after the step.
                    Set_Price_Focus(textBox_ZhiSunPriceDot, ((MainWindow)Owner).xiadanInfo.Normal_Price_Position);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
            }
        }
        /*
         * textbox获得焦点后,根据设置的参数选中文本
         * 
         */
        private void Set_Price_Focus(System.Windows.Controls.TextBox txt, string lengthValue)
        {
            try
            {
                if (!lengthValue.Equals(""))
                {
                    int length = 0;
                    if (Int32.TryParse(lengthValue, out length))
                    {
                        if (!txt.Text.Equals(""))
                        {
                            int totalLength = txt.Text.Length;
                            if (totalLength >= length)
                            {
                                txt.Select(totalLength - length, length);
                            }
                            else
                            {
                                txt.SelectAll();
                            }
                        }

                    }

                }
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString()); }
        }

        private void textBox_ZhiYingPriceDot_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Leaves the key unhandled so the text box processes it normally.
            e.Handled = false;
        }

        private void textBox_ZhiYingPriceDot_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void textBox_ZhiYingPriceDot_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void textBox_ZhiYingPriceDot_GotMouseCapture(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// 价格调整微调监听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scrollBar_ZhiYingPriceDot_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            try
            {
                ScrollBar scroll = sender as ScrollBar;

                string minpricechange = "1";
                string currPrice = "0";
                string productType = "F";
                StockInfo info = ((MainWindow)Owner).getStockInfoByCode(textBox_Code.Text.Trim());

                if (info != null)
                {
                    minpricechange = info.minPriceChange;
                    currPrice = info.currPrice;
                    productType = info.productType;
                    if (Utils.isNull(currPrice))
                    {
                        currPrice = info.oldTradePrice;
                    }

                    // 增减的间隔根据当前合约的最小变动价位来确定
                    if (!Utils.isNull(currPrice))
                    {
                        minpricechange = Utils.getMinPriceChange(currPrice, info);
                    }
                    // Same stepping as the stop-loss handler, applied to the take-profit box.
                    Utils.textBoxDoubleValueChange(textBox_ZhiYingPriceDot, scroll, Utils.PaseDecimal(minpricechange), false, info);
                    textBox_ZhiYingPriceDot.Text = Utils.getFormatMoney(textBox_ZhiYingPriceDot.Text);
                    Set_Price_Focus(textBox_ZhiYingPriceDot, ((MainWindow)Owner).xiadanInfo.Normal_Price_Position);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
            }
        }

        private void textBox_BeyondDot_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = false;
        }

        private void textBox_BeyondDot_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void textBox_BeyondDot_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void textBox_BeyondDot_GotMouseCapture(object sender, MouseEventArgs e)
        {
        }

        private void scrollBar_BeyondDot_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            try
            {
                ScrollBar scroll = sender as ScrollBar;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.Message);
            }
        }

        /// <summary>
        /// Checks the inputs, then either overwrites the record with the same contract code after
        /// the user confirms, or appends a new record to both lists, and finally rewrites the file.
        /// It returns true only when the file was written. A failed check, a declined overwrite or
        /// an exception gives false, and callers use that to keep the window open.
        /// </summary>
        private bool saveData()
        {
            try
            {
                // checkData has already shown its own message and moved focus when it fails, so
                // this method just returns false.
                if (checkData())
                {
                    bool isOldData = false;
                    bool isTijiao = false;
                    for (int i = 0; i < yingsunDataCollection.Count; i++)
                    {
                        // Existing records are found by contract code alone, not by exchange, and
                        // only the first match is used because of the break below.
                        if (yingsunDataCollection[i].code.Equals(textBox_Code.Text.Trim()))
                        {
                            isOldData = true;
                            // 如果参数中已经存在数据,询问是否覆盖
                            if (MessageBox.Show("该合约已经有设置，是否需要更新？", "更新确认", MessageBoxButton.YesNo)
                                    .Equals(System.Windows.MessageBoxResult.Yes))
                            {
                                isTijiao = true;

                                for (int index = 0; index < jiaoyisuoDataCollection.Count; index++)
                                {
                                    if (jiaoyisuoDataCollection[index].code == yingsunDataCollection[i].jiaoyisuo_code)
                                    {
                                        // Points the exchange filter at the record's exchange. If
                                        // the index changes, the selection handler runs and
                                        // rebuilds the grid's list for that exchange.
                                        comboBox_JiaoYiSuo.SelectedIndex = index;
                                    }
                                }

                                // The method texts are stored as the selected ComboBoxItem's
                                // Content string; setData later finds the item again by comparing
                                // against this text.
                                yingsunDataCollection[i].conditionMethod = ((System.Windows.Controls.ComboBoxItem)
                                    comboBox_Condition_Method.Items[comboBox_Condition_Method.SelectedIndex]).Content.ToString();
                                yingsunDataCollection[i].pingcangMethod = ((System.Windows.Controls.ComboBoxItem)
                                    comboBox_PingCang_Method.Items[comboBox_PingCang_Method.SelectedIndex]).Content.ToString();
                                // Index 0 means valid for the current trading day; any other
                                // choice stores the item's text instead.
                                if (comboBox_Validate.SelectedIndex == 0)
                                {
                                    yingsunDataCollection[i].validate = Utils.getCurrentDate();

                                    // Parsed as (hour >= 0 and hour < 5) or (hour 5 and minute <
                                    // 30), so any time before 05:30 counts as the previous day. At
                                    // 03:10 the stored date is yesterday in yyyy-MM-dd and
                                    // valiHour is "3"; at 05:30 it stays today.
                                    if (DateTime.Now.Hour >= 0 && DateTime.Now.Hour < 5 ||
                                        (DateTime.Now.Hour == 5 && DateTime.Now.Minute < 30))
                                    {
                                        yingsunDataCollection[i].validate = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
                                    }
                                    // Only the hour is recorded, not the minute. The permanent
                                    // branch below leaves valiHour as it was.
                                    yingsunDataCollection[i].valiHour = DateTime.Now.Hour.ToString();
                                    
                                }
                                else
                                {
                                    yingsunDataCollection[i].validate = ((System.Windows.Controls.ComboBoxItem)comboBox_Validate.Items[comboBox_Validate.SelectedIndex]).Content.ToString();
                                }
                                
                                yingsunDataCollection[i].zhisunPriceDot = textBox_ZhiSunPriceDot.Text.Trim();
                                yingsunDataCollection[i].zhiyingPriceDot = textBox_ZhiYingPriceDot.Text.Trim();


                                // 更新当前显示数据
                                for (int x = 0; x < currYingsunDataCollection.Count; x++)
                                {
                                    if (currYingsunDataCollection[x].code.Equals(yingsunDataCollection[i].code))
                                    {
                                        currYingsunDataCollection[x].beyondDot = yingsunDataCollection[i].beyondDot;
                                        currYingsunDataCollection[x].conditionMethod = yingsunDataCollection[i].conditionMethod;
                                        currYingsunDataCollection[x].pingcangMethod = yingsunDataCollection[i].pingcangMethod;
                                        currYingsunDataCollection[x].validate = yingsunDataCollection[i].validate;
                                        currYingsunDataCollection[x].valiHour = yingsunDataCollection[i].valiHour;
                                        currYingsunDataCollection[x].zhisunPriceDot = yingsunDataCollection[i].zhisunPriceDot;
                                        currYingsunDataCollection[x].zhiyingPriceDot = yingsunDataCollection[i].zhiyingPriceDot;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Declining the overwrite skips writing the file and makes the
                                // method return false.
                                isTijiao = false;
                            }
                            break;
                        }
                    }

                    if (!isOldData)
                    {
                        isTijiao = true;
                        // 增加新记录
                        YingSunInfo info = new YingSunInfo();
                        // The exchange for a new record comes from the owner's contract list, so
                        // the filter's current selection has no effect on it.
                        info.jiaoyisuo_code = Utils.getJiaoYiSuoCodeByHeyueCode(((MainWindow)Owner).heyueList, jiaoyisuoDataCollection, textBox_Code.Text.Trim());
                        info.code = textBox_Code.Text.Trim();
                        info.conditionMethod = ((System.Windows.Controls.ComboBoxItem)
                            comboBox_Condition_Method.Items[comboBox_Condition_Method.SelectedIndex]).Content.ToString();
                        info.pingcangMethod = ((System.Windows.Controls.ComboBoxItem)
                            comboBox_PingCang_Method.Items[comboBox_PingCang_Method.SelectedIndex]).Content.ToString();
                        if (comboBox_Validate.SelectedIndex == 0)
                        {
                            info.validate = Utils.getCurrentDate();

                            if (DateTime.Now.Hour >= 0 && DateTime.Now.Hour < 5 ||
                                (DateTime.Now.Hour == 5 && DateTime.Now.Minute < 30))
                            {
                                info.validate = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
                            }
                            info.valiHour = DateTime.Now.Hour.ToString();
                        }
                        else
                        {
                            info.validate = ((System.Windows.Controls.ComboBoxItem)comboBox_Validate.Items[comboBox_Validate.SelectedIndex]).Content.ToString();
                        }
                        
                        info.zhisunPriceDot = textBox_ZhiSunPriceDot.Text.Trim();
                        info.zhiyingPriceDot = textBox_ZhiYingPriceDot.Text.Trim();

                        // Added to both lists, so it appears in the grid at once, even if its
                        // exchange differs from the filter, and it is included in the file written
                        // next.
                        currYingsunDataCollection.Add(info);
                        yingsunDataCollection.Add(info);
                    }
                    if (isTijiao)
                    {
                        // Any exception from the write is rethrown by updateData, caught below,
                        // and turned into false.
                        updateData();
                    }
                    else
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.Message); return false; }
        }

        /// <summary>
        /// 按下保存按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (saveData())
                {
                    // Cleared only on success, so a failed save keeps the close prompt active.
                    changedFlag = false;
                    System.Windows.Forms.MessageBox.Show("保存成功!", "保存成功确认");
                }
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.Message); }
        }

        /// <summary>
        /// 检查数据是否正确
        /// </summary>
        /// <returns></returns>
        private bool checkData()
        {
            bool isCheck = false;
            try
            {
                if (Utils.isNull(textBox_Code.Text.Trim()))
                {
                    System.Windows.Forms.MessageBox.Show("合约代码不能为空！");
                    textBox_Code.Focus();
                    return false;
                }
                else
                {
                    // 检查合约代码是不是存在
                    bool isFind = false;
                    for (int i = 0; i < ((MainWindow)Owner).heyueList.Count; i++)
                    {
                        // Utils.nvl is applied to the stored code before comparing; the typed code
                        // is trimmed, and the comparison is exact.
                        if (Utils.nvl(((MainWindow)Owner).heyueList[i].code).Equals(textBox_Code.Text.Trim()))
                        {
                            isFind = true;
                            if (((MainWindow)Owner).heyueList[i].jiaoyisuo_code == "LME")
                            {
                                System.Windows.Forms.MessageBox.Show("当前版本不支持LME市场合约的止损止盈！");
                                textBox_Code.Focus();
                                return false;
                            }
                            // Stops at the first contract with a matching code.
                            break;
                        }
                    }
                    if (!isFind)
                    {
                        System.Windows.Forms.MessageBox.Show("合约代码不正确！");
                        textBox_Code.Focus();
                        return false;
                    }
                }

                // 检查止损价差是否是数字
                if (!Utils.isNull(textBox_ZhiSunPriceDot.Text.Trim()))
                {
                    if(!Utils.IsDouble(textBox_ZhiSunPriceDot.Text.Trim()))
                    {
                        System.Windows.Forms.MessageBox.Show("止损价差必须是数字！");
                        textBox_ZhiSunPriceDot.Focus();
                        return false;
                    }
                }
                // 检查止盈价差是否是数字
                if (!Utils.isNull(textBox_ZhiYingPriceDot.Text.Trim()))
                {
                    if(!Utils.IsDouble(textBox_ZhiYingPriceDot.Text.Trim()))
                    {
                        System.Windows.Forms.MessageBox.Show("止盈价差必须是数字！");
                        textBox_ZhiYingPriceDot.Focus();
                        return false;
                    }
                }

                // Reached only when every check passes; an exception leaves isCheck false.
                isCheck = true;
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.Message); }
            return isCheck;
        }

        /// <summary>
        /// 按下删除按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataGrid_YingSun.SelectedIndex >= 0)
                {
                    // Deletion needs a selected row and confirmation; the record is matched by
                    // both exchange code and contract code.
                    if (MessageBox.Show("确认要删除吗？", "删除确认消息", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                    {
                        YingSunInfo info = (YingSunInfo)DataGrid_YingSun.SelectedItem;
                        string jiaoyisuo_code = info.jiaoyisuo_code;
                        string code = info.code;
                        for (int i = 0; i < currYingsunDataCollection.Count; i++)
                        {
                            if (currYingsunDataCollection[i].jiaoyisuo_code.Equals(jiaoyisuo_code) &&
                                currYingsunDataCollection[i].code.Equals(code))
                            {
                                // The break right after the removal keeps the loop index from
                                // running past the shifted items.
                                currYingsunDataCollection.Remove(currYingsunDataCollection[i]);
                                break;
                            }
                        }

                        for (int i = 0; i < yingsunDataCollection.Count; i++)
                        {
                            if (yingsunDataCollection[i].jiaoyisuo_code.Equals(jiaoyisuo_code) &&
                                yingsunDataCollection[i].code.Equals(code))
                            {
                                // The same record is removed from the full list, which is the list
                                // that gets persisted.
                                yingsunDataCollection.Remove(yingsunDataCollection[i]);
                                break;
                            }
                        }

                        // Writes the file before clearing the inputs; an exception here is logged
                        // by updateData and then by this handler's catch, and the inputs stay as
                        // they are.
                        updateData();

                        // Resets the inputs and clears the changed flag, so closing afterwards
                        // does not prompt.
                        button_Clear_Click(null, null);
                    }
                }
                else
                {
                    //请选择一行数据！
                    MessageBoxResult reR = MessageBox.Show("请先选择一条要删除的数据！", "删除提示消息");
                }
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.Message); }
        }
        /// <summary>
        /// 刷新指定文件的数据
        /// </summary>
        private void updateData()
        {
            // Rebuilds the whole settings file from the full list: a header line, then one line
            // per record with nine comma-joined fields in the header's order, each passed through
            // Utils.nvl. Errors are logged and rethrown so callers can report failure.
            try
            {
                List<string> validLineStrList = new List<string>();
                validLineStrList.Add("交易所代码,合约代码,止损价差,止盈价差,触发价格类型,平仓方式,平仓超价点数,有效期,生效小时");
                for (int i = 0; i < yingsunDataCollection.Count; i++)
                {
                    YingSunInfo info = yingsunDataCollection[i];
                    string content = "";
                    content += Utils.nvl(info.jiaoyisuo_code) + "," +
                                Utils.nvl(info.code) + "," +
                                Utils.nvl(info.zhisunPriceDot) + "," +
                                Utils.nvl(info.zhiyingPriceDot) + "," +
                                Utils.nvl(info.conditionMethod) + "," +
                                Utils.nvl(info.pingcangMethod) + "," +
                                Utils.nvl(info.beyondDot) + "," +
                                Utils.nvl(info.validate) + "," +
                                Utils.nvl(info.valiHour);
                    validLineStrList.Add(content);
                }

                if (File.Exists(((MainWindow)Owner).yingsunFile))
                {
                    // The file is deleted first because FileMode.CreateNew below throws if the
                    // file already exists.
                    File.Delete(((MainWindow)Owner).yingsunFile);
                }
                Stream stream = new FileStream(((MainWindow)Owner).yingsunFile, FileMode.CreateNew, FileAccess.Write);
                // Encoding.Default is the system's default code page on .NET Framework, so the
                // file is written in the same encoding the loader is expected to read.
                StreamWriter writer = new StreamWriter(stream, Encoding.Default);
                for (int i = 0; i < validLineStrList.Count; i++)
                {
                    // Line breaks inside values are removed, so each record stays on a single
                    // "\n"-terminated line.
                    writer.Write(validLineStrList[i].Replace("\r\n", "").Replace("\r", "").Replace("\n", ""));
                    writer.Write("\n");
                }
                writer.Flush();
                writer.Close();
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.Message); throw; }
        }


        /// <summary>
        /// 按下关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Yes saves and stays open if the save fails; Cancel stays open; No closes without
            // saving.
            if (changedFlag)
            {
                MessageBoxResult result = MessageBox.Show("数据有改动，是否保存？", "保存确认", MessageBoxButton.YesNoCancel);
                if (result.Equals(System.Windows.MessageBoxResult.Yes))
                {
                    if (!saveData())
                    {
                        return;
                    }
                }
                else if (result.Equals(System.Windows.MessageBoxResult.Cancel))
                {
                    return;
                }
            }
               
            
            // Stops Window_Closing from asking again after the choice made here.
            saveFlag = false;
            Close();
        }

        private void textBox_ZhiSunPriceDot_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = false;
        }
        /// <summary>
        /// 按下清除按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Resetting the boxes fires their TextChanged handlers, which set changedFlag; the
            // flag is cleared at the end for that reason. comboBox_Validate is not reset here.
            textBox_Code.Text = "";
            textBox_ZhiSunPriceDot.Text = "";
            textBox_ZhiYingPriceDot.Text = "";
            comboBox_Condition_Method.SelectedIndex = 0;
            comboBox_PingCang_Method.SelectedIndex = 0;

            changedFlag = false;
        }

        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Runs for every way of closing, including the title bar and the Close() call from
                // the close button.
                MainWindow parentWindow = (MainWindow)Owner;

                // Only asks when there are edits and the close button has not already asked; this
                // prompt has no Cancel option.
                if (changedFlag && saveFlag)
                {
                    if (MessageBox.Show("数据有改动，是否保存？", "保存确认", MessageBoxButton.YesNo)
                    .Equals(System.Windows.MessageBoxResult.Yes))
                    {
                        if (!saveData())
                        {
                            // A failed save cancels the close, so the user can fix the input.
                            e.Cancel = true;
                            return;
                        }
                    }
                }


                // The owner reloads its stop-loss and take-profit settings, so changes saved here
                // take effect there.
                parentWindow.reloadYingSunData();
                parentWindow.Focus();
            }
            catch (Exception ex) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.Message); }
        }

        /// <summary>
        /// 交易所代码选项改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_JiaoYiSuo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new list is created rather than cleared, because setCurrYingSunDataList only
            // appends; the grid is then rebound to the new list.
            currYingsunDataCollection = null;
            currYingsunDataCollection = new ObservableCollection<YingSunInfo>();

            // SelectedValue is the code of the chosen exchange, or the empty code for "All".
            setCurrYingSunDataList(comboBox_JiaoYiSuo.SelectedValue.ToString());

            DataGrid_YingSun.ItemsSource = currYingsunDataCollection;
        }

        private void textBox_Code_TextChanged(object sender, TextChangedEventArgs e)
        {
            // These change handlers also fire when the code fills the controls, which is why the
            // loaders clear the flag afterwards.
            changedFlag = true;
        }

        private void textBox_ZhiSunPriceDot_TextChanged(object sender, TextChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void textBox_ZhiYingPriceDot_TextChanged(object sender, TextChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void comboBox_Condition_Method_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void comboBox_PingCang_Method_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            changedFlag = true;
        }

        private void comboBox_Validate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            changedFlag = true;
        }

        /// <summary>
        /// 列表左键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_YingSun_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 把列表中选中的数据显示到输入区
        /// </summary>
        private void setData()
        {
            try
            {
                if (DataGrid_YingSun.SelectedIndex >= 0)
                {
                    YingSunInfo info = DataGrid_YingSun.SelectedItem as YingSunInfo;

                    if (info != null && !Utils.isNull(info.code))
                    {
                        textBox_Code.Text = info.code;
                        textBox_ZhiSunPriceDot.Text = info.zhisunPriceDot;
                        textBox_ZhiYingPriceDot.Text = info.zhiyingPriceDot;

                        for (int j = 0; j < comboBox_Condition_Method.Items.Count; j++)
                        {
                            if (((System.Windows.Controls.ComboBoxItem)comboBox_Condition_Method.Items[j]).Content.Equals(info.conditionMethod))
                            {
                                comboBox_Condition_Method.SelectedIndex = j;
                                break;
                            }
                        }
                        for (int j = 0; j < comboBox_PingCang_Method.Items.Count; j++)
                        {
                            if (((System.Windows.Controls.ComboBoxItem)comboBox_PingCang_Method.Items[j]).Content.Equals(info.pingcangMethod))
                            {
                                comboBox_PingCang_Method.SelectedIndex = j;
                                break;
                            }
                        }
                        // Any stored value other than the permanent-validity text counts as a
                        // day-limited setting, so index 0 is chosen.
                        if (info.validate != "永久有效")
                        {
                            comboBox_Validate.SelectedIndex = 0;
                        }
                        else
                        {
                            comboBox_Validate.SelectedIndex = 1;
                        }
                        // Cleared after filling the controls, because those assignments fire the
                        // change handlers.
                        changedFlag = false;
                    }
                }
            }
            catch (Exception e) { exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.ToString()); }
        }
        private void DataGrid_YingSun_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A mouse press on the grid loads the selected record into the inputs.
            setData();
        }
    }
}
