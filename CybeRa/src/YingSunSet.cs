using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CommonClassLib;
using CybeRa.bean;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// 止损止盈设置窗口：对一笔持仓设置(新增或修改)止损价、止盈价，发送设置请求(SETYINGSUN)，
    /// 撤消时发送删除请求(DELYINGSUN)。服务器的应答由主窗口处理，再通过initData、updateSetQuantity、
    /// showMessage、clearSetData等更新本窗口。
    /// </summary>
    public class YingSunSet : Window
    {
        /// <summary>
        /// 当前的止损止盈号，新增时为空，设置成功后由主窗口赋值
        /// </summary>
        public string currYingSunNo = "";

        /// <summary>
        /// 当前修改的止损止盈号
        /// </summary>
        public string currentYingsunNo
        {
            get { return currYingSunNo; }
            set { currYingSunNo = value; }
        }

        /// <summary>
        /// 修改前的设置(修改失败时主窗口用它恢复列表中的数据)
        /// </summary>
        public YingSunSetInfo oldInfo = null;

        private MainWindow mainWin;
        private string currLocalNo = "";

        private ComboBox comboBox_ChiCang;
        private TextBox textBox_Quantity;
        private TextBox textBox_StopLossPrice;
        private TextBox textBox_StopLossDot;
        private TextBox textBox_StopProfitPrice;
        private TextBox textBox_StopProfitDot;
        private ComboBox comboBox_TriggerType;
        private ComboBox comboBox_OrderType;
        private ComboBox comboBox_Validity;
        private CheckBox checkBox_Trace;
        private TextBox textBox_TracePriceDiff;
        private Label label_SetQuantity;
        private Label label_Message;
        private DataGrid dataGrid_YingSunSet;

        private ObservableCollection<ChiCangInfo> chicangList = new ObservableCollection<ChiCangInfo>();
        private ObservableCollection<YingSunSetInfo> currYingSunSetList = new ObservableCollection<YingSunSetInfo>();

        //打开窗口时要显示的数据(窗口加载后再显示)
        private ChiCangInfo initChiCangInfo = null;
        private YingSunSetInfo initYingSunSetInfo = null;

        public YingSunSet()
        {
            this.Title = "止损止盈设置";
            this.Width = 640;
            this.Height = 520;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.ResizeMode = ResizeMode.NoResize;
            initComponent();
            this.Loaded += Window_Loaded;
        }

        #region 界面
        private void initComponent()
        {
            Grid grid = new Grid();
            grid.Margin = new Thickness(8);
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(100) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(200) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(100) });
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            comboBox_ChiCang = new ComboBox();
            comboBox_ChiCang.ItemsSource = chicangList;
            comboBox_ChiCang.ItemTemplate = createChiCangTemplate();
            comboBox_ChiCang.SelectionChanged += comboBox_ChiCang_SelectionChanged;
            addRow(grid, 0, "持仓", comboBox_ChiCang, "数量", textBox_Quantity = new TextBox());
            addRow(grid, 1, "止损价", textBox_StopLossPrice = new TextBox(), "止损超价点数", textBox_StopLossDot = new TextBox());
            addRow(grid, 2, "止盈价", textBox_StopProfitPrice = new TextBox(), "止盈超价点数", textBox_StopProfitDot = new TextBox());
            comboBox_TriggerType = new ComboBox();
            comboBox_TriggerType.ItemsSource = new List<string>() { Constants.YINGSUN_TRIGGER_TYPE_CURRPRICE, Constants.YINGSUN_TRIGGER_TYPE_BUYPRICE, Constants.YINGSUN_TRIGGER_TYPE_SALEPRICE };
            comboBox_OrderType = new ComboBox();
            comboBox_OrderType.ItemsSource = new List<string>() { Constants.TRADE_ORDERTYPE_LIMIT, Constants.TRADE_ORDERTYPE_MARKET };
            addRow(grid, 3, "触发方式", comboBox_TriggerType, "委托类型", comboBox_OrderType);
            comboBox_Validity = new ComboBox();
            comboBox_Validity.ItemsSource = new List<string>() { Constants.VALIDATE_TODAY, Constants.VALIDATE_FOREVER };
            checkBox_Trace = new CheckBox() { Content = "追价止损止盈", VerticalAlignment = VerticalAlignment.Center };
            addRow(grid, 4, "有效期", comboBox_Validity, "", checkBox_Trace);
            addRow(grid, 5, "追价价差", textBox_TracePriceDiff = new TextBox(), "", label_SetQuantity = new Label());

            StackPanel buttonPanel = new StackPanel() { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 6, 0, 6) };
            Button button_Save = new Button() { Content = "设置", Width = 75, Margin = new Thickness(0, 0, 8, 0) };
            button_Save.Click += button_Save_Click;
            Button button_Cancel = new Button() { Content = "撤消", Width = 75, Margin = new Thickness(0, 0, 8, 0) };
            button_Cancel.Click += button_Cancel_Click;
            Button button_Clear = new Button() { Content = "清空", Width = 75, Margin = new Thickness(0, 0, 8, 0) };
            button_Clear.Click += (sender, e) => clearSetData();
            Button button_Close = new Button() { Content = "关闭", Width = 75 };
            button_Close.Click += (sender, e) => this.Close();
            buttonPanel.Children.Add(button_Save);
            buttonPanel.Children.Add(button_Cancel);
            buttonPanel.Children.Add(button_Clear);
            buttonPanel.Children.Add(button_Close);
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            Grid.SetRow(buttonPanel, 6);
            Grid.SetColumnSpan(buttonPanel, 4);
            grid.Children.Add(buttonPanel);

            label_Message = new Label();
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            Grid.SetRow(label_Message, 7);
            Grid.SetColumnSpan(label_Message, 4);
            grid.Children.Add(label_Message);

            //该持仓的止损止盈设置
            dataGrid_YingSunSet = new DataGrid();
            dataGrid_YingSunSet.AutoGenerateColumns = false;
            dataGrid_YingSunSet.IsReadOnly = true;
            dataGrid_YingSunSet.SelectionMode = DataGridSelectionMode.Single;
            dataGrid_YingSunSet.ItemsSource = currYingSunSetList;
            string[][] columns = { new[] { "状态", "status" }, new[] { "合约", "contractNo" }, new[] { "买卖", "buySale" }, new[] { "数量", "orderQuantity" },
                new[] { "止损价", "stopLossPrice" }, new[] { "止盈价", "stopProfitPrice" }, new[] { "触发方式", "triggerType" }, new[] { "有效期", "validity" } };
            foreach (string[] column in columns)
            {
                dataGrid_YingSunSet.Columns.Add(new DataGridTextColumn() { Header = column[0], Binding = new Binding(column[1]) });
            }
            dataGrid_YingSunSet.MouseDoubleClick += (sender, e) =>
            {
                YingSunSetInfo info = dataGrid_YingSunSet.SelectedItem as YingSunSetInfo;
                if (info != null)
                {
                    initData(info);
                }
            };
            grid.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(dataGrid_YingSunSet, 8);
            Grid.SetColumnSpan(dataGrid_YingSunSet, 4);
            grid.Children.Add(dataGrid_YingSunSet);

            this.Content = grid;
        }

        private void addRow(Grid grid, int row, string label1, FrameworkElement element1, string label2, FrameworkElement element2)
        {
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
            FrameworkElement[] elements = { new Label() { Content = label1 }, element1, new Label() { Content = label2 }, element2 };
            for (int i = 0; i < elements.Length; i++)
            {
                elements[i].Margin = new Thickness(0, 2, 6, 2);
                Grid.SetRow(elements[i], row);
                Grid.SetColumn(elements[i], i);
                grid.Children.Add(elements[i]);
            }
        }

        //持仓的显示：合约代码 买卖
        private DataTemplate createChiCangTemplate()
        {
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            MultiBinding binding = new MultiBinding() { StringFormat = "{0} {1}" };
            binding.Bindings.Add(new Binding("code"));
            binding.Bindings.Add(new Binding("buySale"));
            text.SetBinding(TextBlock.TextProperty, binding);
            return new DataTemplate() { VisualTree = text };
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                mainWin = this.Owner as MainWindow;
                loadChiCangList();
                comboBox_TriggerType.SelectedIndex = 0;
                comboBox_OrderType.SelectedIndex = 0;
                comboBox_Validity.SelectedIndex = 0;
                if (initYingSunSetInfo != null)
                {
                    initData(initYingSunSetInfo);
                }
                else if (initChiCangInfo != null)
                {
                    initData(initChiCangInfo);
                }
                else if (chicangList.Count > 0)
                {
                    comboBox_ChiCang.SelectedIndex = 0;
                }
                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        //可设置止损止盈的持仓：外盘有持仓数量的持仓汇总
        private void loadChiCangList()
        {
            chicangList.Clear();
            if (mainWin == null || mainWin.ChiCangDataList == null)
            {
                return;
            }
            foreach (ChiCangInfo info in mainWin.ChiCangDataList)
            {
                if (!Utils.isNull(info.code) && getHoldQuantity(info) > 0)
                {
                    chicangList.Add(info);
                }
            }
        }

        //持仓数量：持买为买量，持卖为卖量
        private int getHoldQuantity(ChiCangInfo info)
        {
            return info.buySale == Constants.TRADE_BUYSALE_BUY ? Utils.PaseInt(info.totalHoldBuyNumber) : Utils.PaseInt(info.totalHoldSaleNumber);
        }

        private ChiCangInfo getSelectedChiCang()
        {
            return comboBox_ChiCang.SelectedItem as ChiCangInfo;
        }

        private void comboBox_ChiCang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChiCangInfo info = getSelectedChiCang();
            if (info != null && Utils.isNull(currYingSunNo))
            {
                textBox_Quantity.Text = getHoldQuantity(info).ToString();
            }
            loadDataToGrid();
            updateSetQuantity();
        }

        /// <summary>
        /// 对选中的持仓新增设置
        /// </summary>
        public void initData(ChiCangInfo info)
        {
            if (!this.IsLoaded)
            {
                initChiCangInfo = info;
                return;
            }
            clearSetData();
            ChiCangInfo item = chicangList.FirstOrDefault(p => p.code == info.code && p.buySale == info.buySale);
            if (item == null)
            {
                chicangList.Add(info);
                item = info;
            }
            comboBox_ChiCang.SelectedItem = item;
            textBox_Quantity.Text = getHoldQuantity(item).ToString();
        }

        /// <summary>
        /// 显示已有的设置，之后的设置为修改
        /// </summary>
        public void initData(YingSunSetInfo info)
        {
            if (!this.IsLoaded)
            {
                initYingSunSetInfo = info;
                return;
            }
            currYingSunNo = Utils.nvl(info.yingsunNo);
            currLocalNo = Utils.nvl(info.localNo);
            oldInfo = cloneYingSunSetInfo(info);
            info.oldInfo = oldInfo;
            ChiCangInfo item = chicangList.FirstOrDefault(p => p.code == info.contractNo && p.buySale == info.buySale);
            comboBox_ChiCang.SelectedItem = item;
            textBox_Quantity.Text = info.orderQuantity;
            textBox_StopLossPrice.Text = info.stopLossPrice;
            textBox_StopLossDot.Text = info.stopLossDot;
            textBox_StopProfitPrice.Text = info.stopProfitPrice;
            textBox_StopProfitDot.Text = info.stopProfitDot;
            comboBox_TriggerType.SelectedItem = info.triggerType;
            comboBox_OrderType.SelectedItem = info.orderType;
            comboBox_Validity.SelectedItem = info.validity;
            checkBox_Trace.IsChecked = info.traceFlag == Constants.FLAG_ON;
            textBox_TracePriceDiff.Text = info.tracePriceDiff == 0 ? "" : info.tracePriceDiff.ToString();
            loadDataToGrid();
            updateSetQuantity();
        }

        /// <summary>
        /// 刷新选中持仓的止损止盈设置列表
        /// </summary>
        public void loadDataToGrid()
        {
            currYingSunSetList.Clear();
            ChiCangInfo info = getSelectedChiCang();
            if (info == null || mainWin == null || mainWin.yingsunsetDataList == null)
            {
                return;
            }
            foreach (YingSunSetInfo item in mainWin.yingsunsetDataList.ToList())
            {
                if (item.contractNo == info.code && item.buySale == info.buySale)
                {
                    currYingSunSetList.Add(item);
                }
            }
        }

        /// <summary>
        /// 显示已设置的数量(未触发的设置)和持仓数量
        /// </summary>
        public void updateSetQuantity()
        {
            loadDataToGrid();
            ChiCangInfo info = getSelectedChiCang();
            if (info == null)
            {
                label_SetQuantity.Content = "";
                return;
            }
            int setQuantity = currYingSunSetList.Where(p => p.status == Utils.getYingSunSetStatusNameByCode("1")).Sum(p => Utils.PaseInt(p.orderQuantity));
            label_SetQuantity.Content = "已设置：" + setQuantity + " / 持仓：" + getHoldQuantity(info);
        }

        /// <summary>
        /// 逐个字段复制一份设置
        /// </summary>
        public YingSunSetInfo cloneYingSunSetInfo(YingSunSetInfo info)
        {
            YingSunSetInfo cinfo = new YingSunSetInfo();
            try
            {
                cinfo.yingsunNo = info.yingsunNo;
                cinfo.userId = info.userId;
                cinfo.status = info.status;
                cinfo.localNo = info.localNo;
                cinfo.exchangeNo = info.exchangeNo;
                cinfo.exchangeName = info.exchangeName;
                cinfo.contractNo = info.contractNo;
                cinfo.contractName = info.contractName;
                cinfo.buySale = info.buySale;
                cinfo.stopLossPrice = info.stopLossPrice;
                cinfo.stopProfitPrice = info.stopProfitPrice;
                cinfo.triggerType = info.triggerType;
                cinfo.stopLossDot = info.stopLossDot;
                cinfo.stopProfitDot = info.stopProfitDot;
                cinfo.orderQuantity = info.orderQuantity;
                cinfo.filledQuantity = info.filledQuantity;
                cinfo.canceledQuantity = info.canceledQuantity;
                cinfo.validity = info.validity;
                cinfo.orderType = info.orderType;
                cinfo.stopLossOrderPrice = info.stopLossOrderPrice;
                cinfo.stopProfitOrderPrice = info.stopProfitOrderPrice;
                cinfo.closeFlag = info.closeFlag;
                cinfo.traceFlag = info.traceFlag;
                cinfo.openPrice = info.openPrice;
                cinfo.tracePriceDiff = info.tracePriceDiff;
                cinfo.activeDateTime = info.activeDateTime;
                cinfo.triggerCondition = info.triggerCondition;
                cinfo.triggerConditionDisplay = info.triggerConditionDisplay;
                cinfo.headerBackColor = info.headerBackColor;
                cinfo.headerFontColor = info.headerFontColor;
                cinfo.dataBackColor = info.dataBackColor;
                cinfo.dataFontColor = info.dataFontColor;
                cinfo.chaodanSystemNo = info.chaodanSystemNo;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return cinfo;
        }

        public void showMessage(string msg)
        {
            label_Message.Content = msg;
        }

        /// <summary>
        /// 清空设置内容，之后的设置为新增
        /// </summary>
        public void clearSetData()
        {
            currYingSunNo = "";
            currLocalNo = "";
            textBox_StopLossPrice.Text = "";
            textBox_StopLossDot.Text = "";
            textBox_StopProfitPrice.Text = "";
            textBox_StopProfitDot.Text = "";
            textBox_TracePriceDiff.Text = "";
            checkBox_Trace.IsChecked = false;
            ChiCangInfo info = getSelectedChiCang();
            textBox_Quantity.Text = info == null ? "" : getHoldQuantity(info).ToString();
        }

        /// <summary>
        /// 清空全部内容(持仓已变化时)
        /// </summary>
        public void clearData()
        {
            clearSetData();
            loadChiCangList();
            comboBox_ChiCang.SelectedIndex = -1;
            currYingSunSetList.Clear();
            label_SetQuantity.Content = "";
            showMessage("");
        }

        private bool checkData()
        {
            ChiCangInfo info = getSelectedChiCang();
            if (info == null)
            {
                showMessage("请选择持仓！");
                return false;
            }
            int quantity = Utils.PaseInt(textBox_Quantity.Text);
            if (!Utils.IsNumber(textBox_Quantity.Text) || quantity <= 0 || quantity > getHoldQuantity(info))
            {
                showMessage("数量必须是不超过持仓数量的正整数！");
                return false;
            }
            bool hasStopLoss = !Utils.isNull(textBox_StopLossPrice.Text);
            bool hasStopProfit = !Utils.isNull(textBox_StopProfitPrice.Text) && checkBox_Trace.IsChecked != true;
            if (!hasStopLoss && !hasStopProfit)
            {
                showMessage("请输入止损价或止盈价！");
                return false;
            }
            if ((hasStopLoss && !Utils.IsDecimal(textBox_StopLossPrice.Text.Trim())) || (hasStopProfit && !Utils.IsDecimal(textBox_StopProfitPrice.Text.Trim())))
            {
                showMessage("止损价、止盈价必须是数字！");
                return false;
            }
            if ((!Utils.isNull(textBox_StopLossDot.Text) && !Utils.IsInteger(textBox_StopLossDot.Text)) || (!Utils.isNull(textBox_StopProfitDot.Text) && !Utils.IsInteger(textBox_StopProfitDot.Text)))
            {
                showMessage("超价点数必须是整数！");
                return false;
            }
            if (checkBox_Trace.IsChecked == true && !Utils.IsNumber(textBox_TracePriceDiff.Text))
            {
                showMessage("追价价差必须是正整数！");
                return false;
            }
            //持买：止损价低于止盈价；持卖：止损价高于止盈价
            if (hasStopLoss && hasStopProfit)
            {
                decimal stopLoss = Utils.PaseDecimal(textBox_StopLossPrice.Text);
                decimal stopProfit = Utils.PaseDecimal(textBox_StopProfitPrice.Text);
                if ((info.buySale == Constants.TRADE_BUYSALE_BUY && stopLoss >= stopProfit) || (info.buySale == Constants.TRADE_BUYSALE_SALE && stopLoss <= stopProfit))
                {
                    showMessage("止损价与止盈价的设置不正确！");
                    return false;
                }
            }
            return true;
        }

        private void button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (mainWin == null || !checkData())
                {
                    return;
                }
                ChiCangInfo chicang = getSelectedChiCang();
                HeYueInfo heyue = mainWin.getHeyueInfoByCode(chicang.code);
                int dotLen = heyue == null ? 2 : mainWin.getMoneyDotLength(heyue);

                YingSunRequestInfo info = new YingSunRequestInfo();
                info.yingsunNo = currYingSunNo;
                info.userId = mainWin.currentUser;
                info.accountNo = chicang.accountNo;
                info.status = "0";
                if (Utils.isNull(currLocalNo))
                {
                    mainWin.maxYingSunLocalNo++;
                    currLocalNo = mainWin.maxYingSunLocalNo.ToString();
                }
                info.localNo = currLocalNo;
                info.exchangeNo = chicang.jiaoyisuo_code;
                info.contractNo = chicang.code;
                info.buySale = Utils.getBuySaleByName(chicang.buySale);
                info.orderQuantity = textBox_Quantity.Text.Trim();
                info.stopLossPrice = Utils.isNull(textBox_StopLossPrice.Text) ? "" : Utils.getFormatMoney_DotLenOld(textBox_StopLossPrice.Text, dotLen);
                info.stopLossDot = textBox_StopLossDot.Text.Trim();
                if (checkBox_Trace.IsChecked == true)
                {
                    info.stopProfitPrice = "";
                    info.stopProfitDot = "";
                    info.traceFlag = Constants.FLAG_ON;
                    info.tracePriceDiff = Utils.PaseInt(textBox_TracePriceDiff.Text);
                }
                else
                {
                    info.stopProfitPrice = Utils.isNull(textBox_StopProfitPrice.Text) ? "" : Utils.getFormatMoney_DotLenOld(textBox_StopProfitPrice.Text, dotLen);
                    info.stopProfitDot = textBox_StopProfitDot.Text.Trim();
                    info.traceFlag = Constants.FLAG_OFF;
                    info.tracePriceDiff = 0;
                }
                info.triggerType = (comboBox_TriggerType.SelectedIndex + 1).ToString();
                info.orderType = Utils.getOrderTypeByName(comboBox_OrderType.SelectedItem as string);
                info.isPermanent = comboBox_Validity.SelectedIndex == 1 ? "1" : "0";
                info.closeFlag = "1";
                info.openPrice = Utils.PaseDecimal(chicang.openPrice);
                info.triggerCondition = 1;
                //委托价格：持买平仓为卖，触发价减去超价点数；持卖平仓为买，加上超价点数
                StockInfo stock = mainWin.getStockInfoByCode(chicang.code);
                int direction = chicang.buySale == Constants.TRADE_BUYSALE_BUY ? -1 : 1;
                info.stopLossOrderPrice = getOrderPrice(heyue, stock, info.stopLossPrice, info.stopLossDot, direction, dotLen);
                info.stopProfitOrderPrice = getOrderPrice(heyue, stock, info.stopProfitPrice, info.stopProfitDot, direction, dotLen);

                //新增的设置先加入列表，应答按本地号找到它
                if (mainWin.yingsunsetDataList.FirstOrDefault(p => p.localNo == info.localNo) == null)
                {
                    YingSunSetInfo setInfo = mainWin.generateYingsunSetInfoByYingsunRequestInfo(info);
                    if (setInfo != null)
                    {
                        lock (mainWin.yingsunsetDataList)
                        {
                            mainWin.yingsunsetDataList.Insert(0, setInfo);
                        }
                    }
                }

                NetInfo netInfo = new NetInfo();
                netInfo.code = CommandCode.SETYINGSUN;
                netInfo.accountNo = mainWin.currentUser;
                netInfo.infoT = info.MyToString();
                mainWin.SendData(netInfo);
                showMessage("设置请求已发送...");
                loadDataToGrid();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 止损(止盈)委托价格：触发价按超价点数乘最小变动价位移动，价格为空时为0
        /// </summary>
        private decimal getOrderPrice(HeYueInfo heyue, StockInfo stock, string price, string dot, int direction, int dotLen)
        {
            decimal orderPrice = 0;
            if (!Utils.isNull(price))
            {
                orderPrice = Utils.PaseDecimal(price);
                if (!Utils.isNull(dot))
                {
                    string minPriceChange = stock != null ? Utils.getMinPriceChange(price, stock) : heyue.minPriceChange;
                    orderPrice = Utils.getDisplayPrice(heyue, Utils.getRealPrice(heyue, orderPrice) + direction * Utils.getRealPrice(heyue, Utils.PaseDecimal(dot) * Utils.PaseDecimal(minPriceChange)));
                }
            }
            return Utils.PaseDecimal(Utils.getFormatMoney_DotLenOld(orderPrice.ToString(), dotLen));
        }

        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                YingSunSetInfo selected = dataGrid_YingSunSet.SelectedItem as YingSunSetInfo;
                string yingsunNo = selected != null ? selected.yingsunNo : currYingSunNo;
                if (mainWin == null || Utils.isNull(yingsunNo))
                {
                    showMessage("请选择要撤消的止损止盈设置！");
                    return;
                }
                YingSunDelRequestInfo reqInfo = new YingSunDelRequestInfo();
                reqInfo.yingsunNo = yingsunNo;
                NetInfo netInfo = new NetInfo();
                netInfo.code = CommandCode.DELYINGSUN;
                netInfo.accountNo = mainWin.currentUser;
                netInfo.infoT = reqInfo.MyToString();
                mainWin.SendData(netInfo);
                showMessage("撤消请求已发送...");
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void logException(Exception ex)
        {
            try
            {
                if (mainWin != null)
                {
                    mainWin.logException(ex);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
