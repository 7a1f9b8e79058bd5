using System;
using System.ComponentModel;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Media;
using System.Xml.Serialization;
using System.Windows.Threading;
using ClassLibrarySocket;
using System.Windows.Controls.Primitives;
using CybeRa.bean;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// InnerServerConfig.xaml 的交互逻辑
    /// </summary>
    public partial class InnerServerConfig : Window
    {        
        /// <summary>
        /// Parent login window, which nearly every method reads; its own window field holds the
        /// style settings, the config dictionary, the file path and the IsMoNiFlag mode.
        /// </summary>
        public LoginInner window = null;//父窗体对象
        /// <summary>
        /// Grid source made of copies of the parent's entries with the trade address prefix
        /// removed, rebuilt by initData on load and after every save or delete.
        /// </summary>
        public List<ServerInfo> selfDefineFrontServerList = new List<ServerInfo>();
        /// <summary>
        /// When null, the add button creates a new section; when set, it is the grid row being
        /// edited, and its section names where the edit is written.
        /// </summary>
        private ServerInfo modifyInfo = null;
        private string preTradeServer = "tcp://";

        public InnerServerConfig()
        {
            InitializeComponent();
        }  

        // 取消
        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        // 加载
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Grid styling runs before initData so rows are bound to a grid that is already
            // formatted. Both steps read from window; if it is null, each step fails inside its
            // own catch and nothing is logged, because logging also goes through window.
            try
            {
                CybeRa.common.Utils.setFontColor(this.Content as Grid, CybeRa.common.Constants.window_Foreground, CybeRa.common.Constants.window_Background);
                CybeRa.common.Utils.setButtonColor(this.Content as Grid, CybeRa.common.Constants.button_Foreground, CybeRa.common.Constants.button_Background);
                this.setDataGridDisplay();
                menuitem_del.Foreground = CybeRa.common.Constants.window_Foreground;
                initData();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #region"设置列表显示"
        /* 设置列表格式。
         */
        public void setDataGridDisplay()
        {
            try
            {
                // Style settings come from the grandparent window's fenggeInfo. Each colour string
                // must be something BrushConverter accepts, such as "#FF000000" or "Red";
                // otherwise ConvertFromString throws, the rest of the styling is skipped, and the
                // error is logged.
                FengGeInfo fenggeInfo = window.window.fenggeInfo;

                BrushConverter bc = new BrushConverter();
                Brush hangqing_Font_Color_Data = (Brush)bc.ConvertFromString(fenggeInfo.hangQing_Font_Color_Data);
                Brush hangqing_BackColor_Data = (Brush)bc.ConvertFromString(fenggeInfo.hangQing_BackColor_Data);
                Brush hangqing_Font_Color_Header = (Brush)bc.ConvertFromString(fenggeInfo.hangQing_Font_Color_Header);
                Brush hangqing_BackColor_Header = (Brush)bc.ConvertFromString(fenggeInfo.hangQing_BackColor_Header);

                Brush other_Font_Color_Data = (Brush)bc.ConvertFromString(fenggeInfo.other_Font_Color_Data);
                Brush other_BackColor_Data = (Brush)bc.ConvertFromString(fenggeInfo.other_BackColor_Data);
                Brush other_Font_Color_Header = (Brush)bc.ConvertFromString(fenggeInfo.other_Font_Color_Header);
                Brush other_BackColor_Header = (Brush)bc.ConvertFromString(fenggeInfo.other_BackColor_Header);

                FontStyleConverter fconvert = new System.Windows.FontStyleConverter();
                FontWeightConverter fweight = new System.Windows.FontWeightConverter();
                System.Windows.Media.FontFamilyConverter ffamily = new System.Windows.Media.FontFamilyConverter();

                // 显示行情列表数据需要用到的资源
                this.Resources["hangqing_Header_BackColor"] = hangqing_BackColor_Header;
                this.Resources["hangqing_Header_FontColor"] = hangqing_Font_Color_Header;
                this.Resources["hangqing_Data_BackColor"] = hangqing_BackColor_Data;
                this.Resources["hangqing_Data_FontColor"] = hangqing_Font_Color_Data;

                // 显示非行情列表数据需要用到的资源
                this.Resources["other_Header_BackColor"] = other_BackColor_Header;
                this.Resources["other_Header_FontColor"] = other_Font_Color_Header;
                this.Resources["other_Data_BackColor"] = other_BackColor_Data;
                this.Resources["other_Data_FontColor"] = other_Font_Color_Data;


                // Row height and header height share other_Line_Height, and both are parsed
                // through Utils.PaseDouble.
                dataGrid_FrontServer.RowHeight = Utils.PaseDouble(fenggeInfo.other_Line_Height);
                dataGrid_FrontServer.ColumnHeaderHeight = Utils.PaseDouble(fenggeInfo.other_Line_Height);
                dataGrid_FrontServer.FontSize = Utils.PaseDouble(fenggeInfo.other_Font_Size);
                dataGrid_FrontServer.FontFamily = (System.Windows.Media.FontFamily)ffamily.ConvertFromString(fenggeInfo.other_Font_Name);
                // Only the exact text "Bold" gives bold rows; any other value, including "Italic",
                // falls back to normal weight, and the style is normal in both branches.
                if (fenggeInfo.other_Font_Type.Equals("Bold"))
                {
                    dataGrid_FrontServer.FontWeight = (FontWeight)fweight.ConvertFromString(fenggeInfo.other_Font_Type);
                    dataGrid_FrontServer.FontStyle = (FontStyle)fconvert.ConvertFromString("Normal");
                }
                else
                {
                    dataGrid_FrontServer.FontWeight = (FontWeight)fweight.ConvertFromString("Normal");
                    dataGrid_FrontServer.FontStyle = (FontStyle)fconvert.ConvertFromString("Normal");
                }

                // The header style is looked up under the key Other_Header_Center; if no resource
                // has that key, the lookup gives null and the header style is null.
                dataGrid_FrontServer.ColumnHeaderStyle = this.Resources["Other_Header_Center"] as Style;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return;
        }
        #endregion

        // 初始化数据
        private void initData()
        {
            try
            {
                // The list is cleared and refilled in place, so the field keeps the same list
                // instance across reloads.
                this.selfDefineFrontServerList.Clear();
                foreach (ServerInfo serverInfo in this.window.selfDefineFrontServerList)
                {
                    ServerInfo info = new ServerInfo();
                    info.Name = serverInfo.Name;
                    info.IP = serverInfo.IP.Replace(this.preTradeServer, "");
                    info.Port = serverInfo.Port;
                    info.MakrketIP = serverInfo.MakrketIP;
                    info.section = serverInfo.section;
                    this.selfDefineFrontServerList.Add(info);
                }
                
                // Setting ItemsSource to null first forces the grid to rebind, because the same
                // list instance is assigned again and would otherwise not be treated as a new
                // source.
                dataGrid_FrontServer.ItemsSource = null;
                dataGrid_FrontServer.ItemsSource = this.selfDefineFrontServerList;
                dataGrid_FrontServer.Items.Refresh();
            }
            catch (Exception e)
            {
                logException(e);
            }
        }

        // 写日志
        private void logException(Exception ex)
        {
            try
            {
                // Any failure while logging is swallowed, so an error handler never throws out of
                // a UI event.
                if (this.window != null) this.window.logException(ex);
            }
            catch (Exception ee)
            {
                ee.GetType();
            }
        }

        // 窗体关闭前方法
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Setting DialogResult hands true to a caller that used ShowDialog, whether or not
                // anything was saved. If the window was opened with Show, WPF throws
                // InvalidOperationException, which is logged.
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        // 检查界面数据是否符合保存格式
        private bool checkData()
        {
            // Stays false unless every check passes; an exception thrown inside the checks also
            // yields false.
            bool result = false;
            try
            {
                ServerInfo info = new ServerInfo();
                info.IP = preTradeServer + this.textbox_tradeServerIp.Text + ":" + this.textbox_tradeServerPort.Text;
                info.MakrketIP = this.textbox_marketServerIp.Text + ":" + this.textbox_marketServerPort.Text;
                info.Name = this.textbox_name.Text;
                info.Port = this.textbox_brokerId.Text;

                // The empty-field checks run in a fixed order and stop at the first failure,
                // putting focus on the offending text box.
                if (Utils.isNull(this.textbox_tradeServerIp.Text))
                {
                    System.Windows.Forms.MessageBox.Show("交易服务器IP地址不能为空！");
                    this.textbox_tradeServerIp.Focus();
                    return false;
                }

                if (Utils.isNull(this.textbox_tradeServerPort.Text))
                {
                    System.Windows.Forms.MessageBox.Show("交易服务器端口不能为空！");
                    this.textbox_tradeServerPort.Focus();
                    return false;
                }

                if (Utils.isNull(this.textbox_marketServerIp.Text))
                {
                    System.Windows.Forms.MessageBox.Show("行情服务器IP地址不能为空！");
                    this.textbox_marketServerIp.Focus();
                    return false;
                }

                if (Utils.isNull(this.textbox_marketServerPort.Text))
                {
                    System.Windows.Forms.MessageBox.Show("行情服务器端口不能为空！");
                    this.textbox_marketServerPort.Focus();
                    return false;
                }

                if (Utils.isNull(this.textbox_name.Text))
                {
                    System.Windows.Forms.MessageBox.Show("服务器配置名称不能为空！");
                    this.textbox_name.Focus();
                    return false;
                }

                if (Utils.isNull(this.textbox_brokerId.Text))
                {
                    System.Windows.Forms.MessageBox.Show("经纪商brokerId不能为空！");
                    this.textbox_brokerId.Focus();
                    return false;
                }

                // In add mode, any existing entry with the same prefixed trade address counts as a
                // duplicate.
                if (this.modifyInfo == null && this.window.frontServerList.FirstOrDefault(p => p.IP == info.IP) != null)
                {
                    System.Windows.Forms.MessageBox.Show("交易服务器IP端口重复！");
                    this.textbox_tradeServerIp.Focus();
                    return false;
                }

                // When editing, a match on the entry's own address is ignored so an unchanged
                // address passes. modifyInfo.IP comes from the grid without the prefix but keeps
                // it after a save in edit mode, so the prefix is stripped before the prepend.
                if (this.modifyInfo != null && this.window.frontServerList.FirstOrDefault(p => p.IP == info.IP && p.IP != preTradeServer + this.modifyInfo.IP.Replace(preTradeServer, "")) != null)
                {
                    System.Windows.Forms.MessageBox.Show("交易服务器IP端口重复！");
                    this.textbox_tradeServerIp.Focus();
                    return false;
                }

                // Names must also be unique. In add mode any equal name fails, while in edit mode
                // the entry's own current name is excluded so that keeping it passes.
                if (this.modifyInfo == null && this.window.frontServerList.FirstOrDefault(p => p.Name == info.Name) != null)
                {
                    System.Windows.Forms.MessageBox.Show("服务器配置名称重复！");
                    this.textbox_name.Focus();
                    return false;
                }

                if (this.modifyInfo != null && this.window.frontServerList.FirstOrDefault(p => p.Name == info.Name && p.Name != this.modifyInfo.Name) != null)
                {
                    System.Windows.Forms.MessageBox.Show("服务器配置名称重复！");
                    this.textbox_name.Focus();
                    return false;
                }

                result = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return result;
        }

        // 添加记录
        private void button_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing is written unless checkData passes; modifyInfo then decides between
                // adding a new section and overwriting the edited one.
                if (this.checkData())
                {
                    if (this.modifyInfo == null)//添加
                    {
                        ServerInfo info = new ServerInfo();
                        info.IP = preTradeServer + this.textbox_tradeServerIp.Text + ":" + this.textbox_tradeServerPort.Text;
                        info.MakrketIP = this.textbox_marketServerIp.Text + ":" + this.textbox_marketServerPort.Text;
                        info.Name = this.textbox_name.Text;
                        info.Port = this.textbox_brokerId.Text;

                        // Sections are named by mode: shipan_server when IsMoNiFlag is false,
                        // moni_server when it is true, followed by a number.
                        string category = "";
                        if (this.window.window.IsMoNiFlag == false)
                        {
                            category = "shipan_server";
                        }
                        else
                        {
                            category = "moni_server";
                        }
                        // Probes numbers from 1 upward and takes the first whose section has an
                        // empty IP. With shipan_server1 and shipan_server2 filled it picks 3; with
                        // only 1 and 3 filled it reuses 2.
                        int nIndex = 1;
                        while (true)
                        {
                            if (!Utils.isNull(Utils.getIniValue(category + nIndex, "IP", this.window.window.frontConfig_inner_selfDefine)))
                            {
                                nIndex++;
                                continue;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // All four keys are written to the dictionary first, and only then is the
                        // whole dictionary converted and saved, so the file is rewritten from
                        // memory every time.
                        Utils.updateDictionaryValue(category + nIndex, "IP", info.IP, this.window.window.frontConfig_inner_selfDefine, true);
                        Utils.updateDictionaryValue(category + nIndex, "MarketIP", info.MakrketIP, this.window.window.frontConfig_inner_selfDefine, true);
                        Utils.updateDictionaryValue(category + nIndex, "BrokerID", info.Port, this.window.window.frontConfig_inner_selfDefine, true);
                        Utils.updateDictionaryValue(category + nIndex, "NAME", info.Name, this.window.window.frontConfig_inner_selfDefine, true);
                        Utils.saveFileContent_UTF8(this.window.window.selfDefineFrontServerSetInnerFile, Utils.changeDictionaryToListString(this.window.window.frontConfig_inner_selfDefine));

                        // Called before initData, which reads window.selfDefineFrontServerList, so
                        // any rebuild of that list is picked up by the grid.
                        window.InitFrontServerList();
                        initData();
                        System.Windows.Forms.MessageBox.Show("添加成功！");
                    }
                    else
                    {
                        // Edits the grid's copy in place; after this its IP carries the prefix,
                        // which the double-click handler strips again before splitting.
                        ServerInfo info = this.modifyInfo;
                        info.IP = preTradeServer + this.textbox_tradeServerIp.Text + ":" + this.textbox_tradeServerPort.Text;
                        info.MakrketIP = this.textbox_marketServerIp.Text + ":" + this.textbox_marketServerPort.Text;
                        info.Name = this.textbox_name.Text;
                        info.Port = this.textbox_brokerId.Text;

                        // Writes to the entry's existing section, so an edit keeps the entry's
                        // number and position.
                        Utils.updateDictionaryValue(info.section, "IP", info.IP, this.window.window.frontConfig_inner_selfDefine, true);
                        Utils.updateDictionaryValue(info.section, "MarketIP", info.MakrketIP, this.window.window.frontConfig_inner_selfDefine, true);
                        Utils.updateDictionaryValue(info.section, "BrokerID", info.Port, this.window.window.frontConfig_inner_selfDefine, true);
                        Utils.updateDictionaryValue(info.section, "NAME", info.Name, this.window.window.frontConfig_inner_selfDefine, true);
                        Utils.saveFileContent_UTF8(this.window.window.selfDefineFrontServerSetInnerFile, Utils.changeDictionaryToListString(this.window.window.frontConfig_inner_selfDefine));

                        // modifyInfo is left set, so a further click still edits through the same
                        // section until Clear resets it.
                        window.InitFrontServerList();
                        this.initData();
                        System.Windows.Forms.MessageBox.Show("修改成功！");
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }        

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        #region"菜单鼠标事件"
        /// <summary>
        /// Highlights a hovered menu item; if the sender is not a MenuItem, mi is null and the
        /// resulting exception is logged.
        /// </summary>
        private void MenuItem_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender == null) return;
                MenuItem mi = sender as MenuItem;
                mi.Foreground = CybeRa.common.Constants.tabControl_Foreground_Selected;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Restores the normal foreground when the pointer leaves.
        /// </summary>
        private void MenuItem_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender == null) return;
                MenuItem mi = sender as MenuItem;
                mi.Foreground = CybeRa.common.Constants.window_Foreground;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // 删除记录
        private void MenuItem_DataGrid_DelSelected_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing happens unless a row is selected. The confirmation defaults to Cancel
                // (Button2), so pressing Enter does not delete.
                if (this.dataGrid_FrontServer.SelectedIndex >= 0)
                {
                    if (System.Windows.Forms.MessageBox.Show(
                        "您确定要删除吗？",
                        "删除确认",
                        System.Windows.Forms.MessageBoxButtons.OKCancel,
                        System.Windows.Forms.MessageBoxIcon.Question,
                        System.Windows.Forms.MessageBoxDefaultButton.Button2)
                        == System.Windows.Forms.DialogResult.OK)
                    {
                        // The row is removed from the local list and its section from the
                        // dictionary before the remaining sections of the same mode are
                        // renumbered.
                        ServerInfo info = this.dataGrid_FrontServer.SelectedItem as ServerInfo;
                        this.selfDefineFrontServerList.Remove(info);

                        if (this.window.window.frontConfig_inner_selfDefine.ContainsKey(info.section))
                        {
                            this.window.window.frontConfig_inner_selfDefine.Remove(info.section);
                        }

                        string category = "";
                        if (this.window.window.IsMoNiFlag == false)
                        {
                            category = "shipan_server";
                        }
                        else
                        {
                            category = "moni_server";
                        }
                        // Numbering restarts at 1 so the surviving sections of the current mode
                        // become contiguous.
                        int nIndex = 1;
                        //清空文件
                        if (File.Exists(this.window.window.selfDefineFrontServerSetInnerFile))
                        {
                            // The file is deleted here and rewritten in full from the dictionary
                            // further down.
                            File.Delete(this.window.window.selfDefineFrontServerSetInnerFile);
                        }
                        // 重新组装frontConfig_inner_selfDefine
                        foreach (KeyValuePair<string, Dictionary<string, string>> selfDefine in this.window.window.frontConfig_inner_selfDefine.ToList())
                        {
                            // Sections of the current mode are rewritten under consecutive
                            // numbers. For example, deleting shipan_server2 from 1, 2 and 3, then
                            // visiting 1 and 3, writes 3's values into shipan_server2 and leaves
                            // nIndex at 3.
                            if (selfDefine.Key.StartsWith(category))
                            {
                                Utils.updateDictionaryValue(category + nIndex, "IP", selfDefine.Value["IP"], this.window.window.frontConfig_inner_selfDefine, true);
                                Utils.updateDictionaryValue(category + nIndex, "MarketIP", selfDefine.Value["MarketIP"], this.window.window.frontConfig_inner_selfDefine, true);
                                Utils.updateDictionaryValue(category + nIndex, "BrokerID", selfDefine.Value["BrokerID"], this.window.window.frontConfig_inner_selfDefine, true);
                                Utils.updateDictionaryValue(category + nIndex, "NAME", selfDefine.Value["NAME"], this.window.window.frontConfig_inner_selfDefine, true);
                                nIndex++;
                            }
                            else
                            {
                                // Sections of the other mode are written back under their own
                                // names with their own values.
                                Utils.updateDictionaryValue(selfDefine.Key, "IP", selfDefine.Value["IP"], this.window.window.frontConfig_inner_selfDefine, true);
                                Utils.updateDictionaryValue(selfDefine.Key, "MarketIP", selfDefine.Value["MarketIP"], this.window.window.frontConfig_inner_selfDefine, true);
                                Utils.updateDictionaryValue(selfDefine.Key, "BrokerID", selfDefine.Value["BrokerID"], this.window.window.frontConfig_inner_selfDefine, true);
                                Utils.updateDictionaryValue(selfDefine.Key, "NAME", selfDefine.Value["NAME"], this.window.window.frontConfig_inner_selfDefine, true);
                            }
                        }
                        //删除重新编号后多出的最后一节
                        this.window.window.frontConfig_inner_selfDefine.Remove(category + nIndex);
                        // The save follows the removal of the trailing section. In the example
                        // nIndex ends at 3, so shipan_server3, whose values now sit in
                        // shipan_server2, is removed; Dictionary.Remove on a missing key does
                        // nothing.
                        Utils.saveFileContent_UTF8(this.window.window.selfDefineFrontServerSetInnerFile, Utils.changeDictionaryToListString(this.window.window.frontConfig_inner_selfDefine));

                        window.InitFrontServerList();
                        this.initData();
                        System.Windows.Forms.MessageBox.Show("删除成功！");
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请先选择要删除的记录！");
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        // 清除界面内容
        private void button_Clear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Empties every input and sets modifyInfo to null, which returns the add button to
                // add mode.
                this.textbox_brokerId.Text = "";
                this.textbox_marketServerIp.Text = "";
                this.textbox_marketServerPort.Text = "";
                this.textbox_name.Text = "";
                this.textbox_tradeServerIp.Text = "";
                this.textbox_tradeServerPort.Text = "";
                this.button_Add.Content = "添 加";
                this.modifyInfo = null;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void DataGridRow_ServerList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a selected ServerInfo row is loaded; it becomes modifyInfo, so the next
                // click on the add button edits it.
                ServerInfo info = dataGrid_FrontServer.SelectedItem as ServerInfo;
                if (info == null) return;
                this.modifyInfo = info;
                this.textbox_brokerId.Text = info.Port;
                string[] marketIPs = info.MakrketIP.Split(new char[] { ':' });
                if (marketIPs.Length == 2)
                {
                    this.textbox_marketServerIp.Text = marketIPs[0];
                    this.textbox_marketServerPort.Text = marketIPs[1];
                }
                else
                {
                    this.textbox_marketServerIp.Text = info.MakrketIP;
                    this.textbox_marketServerPort.Text = "";
                }
                this.textbox_name.Text = info.Name;
                string[] tradeIPs = info.IP.Replace(this.preTradeServer, "").Split(new char[] { ':' });
                if (tradeIPs.Length == 2)
                {
                    this.textbox_tradeServerIp.Text = tradeIPs[0];
                    this.textbox_tradeServerPort.Text = tradeIPs[1];
                }
                else
                {
                    this.textbox_tradeServerIp.Text = info.IP;
                    this.textbox_tradeServerPort.Text = "";
                }

                // The button label switches to the edit text, and Clear switches it back.
                this.button_Add.Content = "修 改";
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
    }
}
