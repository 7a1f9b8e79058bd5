/*
 * Builds the whole settings window in code, with no XAML. A DockPanel root holds a horizontal
 * strip of buttons docked at the bottom, and tabControl1 fills the rest. Three of the top-level
 * tabs each hold their own nested TabControl, and the other two hold a StackPanel directly. Add,
 * AddTab and AddGroup create each parent-child link, so every control is placed and stored in its
 * field in one expression. Most controls have hover, click, text or scroll handlers attached here;
 * those handlers are methods elsewhere in the DownWindows class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Interop;

namespace CybeRa
{
    public partial class DownWindows : Window
    {
        /// <summary>
        /// Top-level tab strip. It receives five tabs in this order: tabItem_Normal,
        /// tabItem_Quick_XiaDan, tabItem_Quick_Others, tabItem_Auto_ZhuiJia and tabItem_Risk. Its
        /// SelectionChanged handler fires for its own tab changes, but WPF also bubbles
        /// SelectionChanged up from the nested TabControls and ComboBoxes inside it.
        /// </summary>
        internal TabControl tabControl1;
        internal TabItem tabItem_Normal;
        /// <summary>
        /// Nested TabControl inside tabItem_Normal. It holds TabItem_order, TabItem_cancel and
        /// TabItem_notice, in the order they are added through AddTab.
        /// </summary>
        internal TabControl tabcontrol_normal;
        internal TabItem TabItem_order;
        /// <summary>
        /// Each checkbox on the order sub-tab gets MouseEnter and Click handlers.
        /// checkBox_Normal_HeYueChanged_HangQingSelected_Flag also gets Checked, which fires when
        /// IsChecked is set from code as well as when the user clicks.
        /// </summary>
        internal CheckBox checkBox_Normal_DoubleClick_Get_BuySale_Quantity_Flag;
        internal CheckBox checkBox_Normal_Click_HangQingOrChiCang_AutoFill_Flag;
        internal CheckBox checkBox_Normal_WeiTuo_HangQing_SamePrice_Flag;
        internal CheckBox checkBox_Normal_HeYueChanged_HangQingSelected_Flag;
        internal CheckBox checkBox_Normal_AutoFill_UseDefaultNumber_Flag;
        internal CheckBox checkBox_Normal_HeYueChange_PriceChange_Flag;
        internal CheckBox checkBox_Normal_Strategy_AutoPingCang_Flag;
        internal Label label7;
        /// <summary>
        /// The item order set up here fixes each SelectedIndex. For example, index 3 is the fourth
        /// item added, so any code that maps indexes to meanings must follow this order.
        /// </summary>
        internal ComboBox comboBox_Normal_Default_Price;
        internal Label label81;
        internal ComboBox comboBox_Normal_DefaultOrder_Type;
        internal Label label8;
        internal ComboBox comboBox_Normal_WeiTuo_Type;
        internal Label label9;
        /// <summary>
        /// Paired with scrollBar_Normal_Price_Position. The text box raises TextChanged and the
        /// scroll bar raises Scroll, so any syncing between the two is done by those handlers. This
        /// method does not set the scroll bar's range.
        /// </summary>
        internal TextBox textBox_Normal_Price_Position;
        internal ScrollBar scrollBar_Normal_Price_Position;
        internal Label label1;
        internal CheckBox checkBox_Normal_Order_ConfirmButton_Flag;
        internal CheckBox checkBox_Normal_Order_AutoDirect_Flag;
        internal CheckBox checkBox_Normal_OrderData_Keep_Flag;
        internal CheckBox checkBox_Normal_Zeor_WeiTuoPrice_Can_Trade_Flag;
        internal CheckBox checkBox_Normal_XiaDan_Go_WeiTuo_Flag;
        internal CheckBox checkBox_Normal_KuiSun_AutoForceClose_Flag;
        /// <summary>
        /// Has no TextChanged handler. Like label91, it reuses the MouseEnter handler of
        /// checkBox_Normal_KuiSun_AutoForceClose_Flag, so hovering any of the three runs the same
        /// code.
        /// </summary>
        internal TextBox textBox_Normal_KuiSun_Money;
        internal Label label91;
        internal CheckBox checkBox_Normal_InnerHold_TwoRecord_Flag;
        internal CheckBox checkBox_Normal_Price_AutoFormat_Flag;
        internal TabItem TabItem_cancel;
        internal CheckBox checkBox_Normal_KaiMan_Auto_Cancel_Flag;
        internal CheckBox checkBox_Normal_Auto_Fit_PingCang_Flag;
        internal CheckBox checkBox_Normal_DoubleClick_Cancel_WeiTuo_Flag;
        /// <summary>
        /// Only MouseEnter is attached, so clicking this box runs no handler from this setup. The
        /// same is true of checkBox_Normal_PingKai_Beyond_Flag and
        /// checkBox_Normal_LME_HoldNotice_Flag.
        /// </summary>
        internal CheckBox checkBox_Normal_Auto_Update_Flag;
        internal CheckBox checkBox_Normal_PingCang_Auto_Cancel_Flag;
        internal Label label10;
        internal ComboBox comboBox_Normal_PingCang_Cancel_Method;
        internal TabItem TabItem_notice;
        internal CheckBox checkBox_Normal_Filled_Notice_Flag;
        internal CheckBox checkBox_Normal_Ordered_Notice_Flag;
        internal CheckBox checkBox_Normal_Canceled_Notice_Flag;
        internal CheckBox checkBox_Normal_FilledInfo_Notice_Flag;
        internal CheckBox checkBox_Normal_BiaoQian_QuickKey_Flag;
        internal CheckBox checkBox_Normal_LockSystem_Flag;
        /// <summary>
        /// Another text-box and scroll-bar pair, with the same TextChanged/Scroll arrangement as
        /// the price-position pair.
        /// </summary>
        internal TextBox textBox_Normal_LockSystem_Minutes;
        internal ScrollBar scrollBar_Normal_LockSystem_Minutes;
        internal Label label12;
        internal CheckBox checkBox_Normal_ErrorInfo_Notice_Flag;
        internal CheckBox checkBox_Normal_Modify_Notice_Flag;
        internal CheckBox checkBox_Normal_UpDown_Equal_Tab_Flag;
        internal CheckBox checkBox_Normal_LeftRight_Equal_Tab_Flag;
        internal CheckBox checkBox_Normal_DoubleClick_Default_KaiCang_Flag;
        internal CheckBox checkBox_Normal_ShowMsg_Flag;
        internal CheckBox checkBox_Normal_PingKai_Beyond_Flag;
        internal Label label13;
        internal ComboBox comboBox_Normal_Status_ChiCang_Method;
        internal Label label14;
        internal ComboBox comboBox_Normal_NetStatus_Alert_Method;
        internal CheckBox checkBox_Normal_LME_HoldNotice_Flag;
        internal TabItem tabItem_Quick_XiaDan;
        /// <summary>
        /// Nested TabControl inside tabItem_Quick_XiaDan. It holds TabItem_quick, TabItem_pingcang
        /// and TabItem_quickcancel.
        /// </summary>
        internal TabControl TabControl_quickorder;
        internal TabItem TabItem_quick;
        /// <summary>
        /// The labels on the quick sub-tab get no handlers. Each text box here gets only
        /// TextChanged, and each scroll bar only Scroll. All of them are stacked into one
        /// StackPanel in the order they are added.
        /// </summary>
        internal Label label_BuyPrice_Sale_3;
        internal Label label_SalePrice_Buy_3;
        internal Label label_Beyond_Diff_3;
        internal Label label_BuyPrice_Buy_1;
        internal TextBox textBox_SalePrice_Buy_3;
        internal TextBox textBox_BuyPrice_Buy_1;
        internal TextBox textBox_BuyPrice_Sale_3;
        internal TextBox textBox_Beyond_Diff_3;
        internal ScrollBar scrollBar_Beyond_Diff_3;
        internal Label label_SalePrice_Buy_2;
        internal TextBox textBox_SalePrice_Buy_2;
        internal Label label_BuyPrice_Sale_2;
        internal TextBox textBox_BuyPrice_Sale_2;
        internal Label label_Beyond_Diff_2;
        internal TextBox textBox_Beyond_Diff_2;
        internal ScrollBar scrollBar_Beyond_Diff_2;
        internal Label label_SalePrice_Buy_1;
        internal TextBox textBox_SalePrice_Buy_1;
        internal Label label_BuyPrice_Sale_1;
        internal TextBox textBox_BuyPrice_Sale_1;
        internal Label label_Beyond_Diff_1;
        internal TextBox textBox_Beyond_Diff_1;
        internal ScrollBar scrollBar_Beyond_Diff_1;
        /// <summary>
        /// Added to quickPanel with no size, fill or stroke set here.
        /// </summary>
        internal Rectangle rectangle1;
        internal Label label_BuyPrice_Buy_2;
        internal TextBox textBox_BuyPrice_Buy_2;
        internal Label label_BuyPrice_Buy_3;
        internal TextBox textBox_BuyPrice_Buy_3;
        internal Label label_BuyPrice_Buy_4;
        internal TextBox textBox_BuyPrice_Buy_4;
        internal Label label_SalePrice_Sale_1;
        internal TextBox textBox_SalePrice_Sale_1;
        internal Label label_SalePrice_Sale_2;
        internal TextBox textBox_SalePrice_Sale_2;
        internal Label label_SalePrice_Sale_3;
        internal TextBox textBox_SalePrice_Sale_3;
        internal Label label_SalePrice_Sale_4;
        internal TextBox textBox_SalePrice_Sale_4;
        internal Label label_Beyond_Same_1;
        internal TextBox textBox_Beyond_Same_1;
        internal ScrollBar scrollBar_Beyond_Same_1;
        internal Label label_Beyond_Same_2;
        internal TextBox textBox_Beyond_Same_2;
        internal ScrollBar scrollBar_Beyond_Same_2;
        internal Label label_Beyond_Same_3;
        internal TextBox textBox_Beyond_Same_3;
        internal ScrollBar scrollBar_Beyond_Same_3;
        internal Label label_Beyond_Same_4;
        internal TextBox textBox_Beyond_Same_4;
        internal ScrollBar scrollBar_Beyond_Same_4;
        internal Button Button_SetOrderQuantity;
        internal Label label_RateQuantity;
        /// <summary>
        /// Besides TextChanged, it handles MouseWheel and LostFocus. This lets the value change by
        /// wheel and be reacted to when focus leaves.
        /// </summary>
        internal TextBox textBox_RateQuantity;
        internal ScrollBar scrollBar_RateQuantity;
        internal CheckBox checkBox_Rate;
        internal TabItem TabItem_pingcang;
        internal Label label_Quick_PingCang_Method;
        internal ComboBox ComboBox_Quick_PingCang_Method;
        internal CheckBox checkBox_Quick_PingCang_QuFang_Flag;
        internal CheckBox checkBox_Quick_PingCang_LianXu_KaiCang_Flag;
        internal TabItem TabItem_quickcancel;
        internal Label label_Quick_Cancel_Method;
        internal ComboBox ComboBox_Quick_Cancel_Method;
        internal Label label_Quick_Cancel_KaiCang;
        internal TextBox textBox_Quick_Cancel_KaiCang;
        internal Label label_Quick_Cancel_PingCang;
        internal TextBox textBox_Quick_Cancel_PingCang;
        /// <summary>
        /// Has a MouseEnter handler but no Click handler in this setup.
        /// </summary>
        internal Button button_Quick_Quantity_Rate;
        internal TabItem tabItem_Quick_Others;
        /// <summary>
        /// Nested TabControl inside tabItem_Quick_Others. Unlike the other two nested TabControls,
        /// it has no SelectionChanged subscription and only one tab.
        /// </summary>
        internal TabControl TabControl_nomalorder;
        internal TabItem TabItem_nomal;
        internal Label label_Quick_Normal_Buy;
        internal TextBox textBox_Others_Quick_Normal_Buy;
        internal Label label_Quick_Normal_Sale;
        internal TextBox textBox_Others_Quick_Normal_Sale;
        internal Label label_Quick_Normal_ChangeFocus;
        internal TextBox textBox_Normal_ChangeFocus;
        internal Label label_Quick_Normal_KaiCang;
        internal TextBox textBox_Others_Quick_Normal_KaiCang;
        internal Label label_Quick_Normal_PingCang;
        internal TextBox textBox_Others_Quick_Normal_PingCang;
        internal Label label_Quick_Normal_PingJin;
        internal TextBox textBox_Others_Quick_Normal_PingJin;
        internal GroupBox groupBox_Quick_Windows_Change;
        /// <summary>
        /// Both radio buttons share the same StackPanel and set no GroupName. WPF therefore treats
        /// them as one group, and checking one unchecks the other.
        /// </summary>
        internal RadioButton radioButton_Others_Default_ChangeKey_Flag;
        internal RadioButton radioButton_Others_Set_ChangeKey_Flag;
        /// <summary>
        /// Has no handlers attached here.
        /// </summary>
        internal TextBox textBox_Others_Set_ChangeKey;
        internal CheckBox checkBox_Others_Quick_DanTui_AutoHidden_ZuHe_Flag;
        internal Label label_Quick_Cancel_By_SystemCode_Key;
        internal TextBox textBox_Others_Quick_Cancel_By_SystemCode_Key;
        internal CheckBox checkBox_Others_Quick_Trade_Search_KeyChange_Flag;
        internal GroupBox groupBox_Quick_Condition;
        /// <summary>
        /// None of the controls in the condition group get event handlers here. Only the group box
        /// itself has MouseEnter.
        /// </summary>
        internal Label label_Quick_Condition_CurrPrice;
        internal TextBox textBox_Others_Quick_Condition_CurrPrice;
        internal Label label_Quick_Condition_Buy;
        internal TextBox textBox_Others_Quick_Condition_BuyPrice;
        internal Label label_Quick_Condition_Sale;
        internal TextBox textBox_Others_Quick_Condition_SalePrice;
        internal Label label_Quick_Condition_MoreThan;
        internal TextBox textBox_Others_Quick_Condition_MoreThan;
        internal Label label_Quick_Condition_LessThan;
        internal TextBox textBox_Others_Quick_Condition_LessThan;
        internal GroupBox groupBox_Quick_QingCang;
        internal Label label_Quick_QingCang;
        internal TextBox textBox_Others_Quick_QingCang;
        internal Label label_Quick_QingCang_Price_Type;
        internal ComboBox comboBox_Others_Quick_QingCang_Price_Type;
        internal Label label_Quick_QingCang_Beyond_Number;
        internal TextBox textBox_Others_Quick_QingCang_Beyond_Number;
        internal ScrollBar scrollBar_Others_Quick_QingCang_Beyond_Number;
        internal CheckBox checkBox_Others_Quick_QingCang_AutoCancel_Flag;
        internal TabItem tabItem_Auto_ZhuiJia;
        /// <summary>
        /// The two ComboBoxes in each ZhuiJia group get no items in this method. Their text boxes
        /// have no TextChanged handler; only the scroll bars get Scroll handlers.
        /// </summary>
        internal GroupBox groupBox_Auto_ZhuiJia_KaiCang;
        internal Label label_Auto_ZhuiJia_KaiCang_Method;
        internal ComboBox comboBox_Auto_ZhuiJia_KaiCang_Method;
        internal Label label_Auto_ZhuiJia_KaiCang_XiaDan_Price;
        internal ComboBox comboBox_Auto_ZhuiJia_KaiCang_XiaDan_Price;
        internal Label label_Auto_ZhuiJia_KaiCang_Beyond_Number;
        internal TextBox textBox_Auto_ZhuiJia_KaiCang_Beyond_Number;
        internal ScrollBar scrollBar_Auto_ZhuiJia_KaiCang_Beyond_Number;
        internal Label label_Auto_ZhuiJia_KaiCang_Inteval_Time;
        internal TextBox textBox_Auto_ZhuiJia_KaiCang_Inteval_Time;
        internal ScrollBar scrollBar_Auto_ZhuiJia_KaiCang_Inteval_Time;
        internal Label label_Auto_ZhuiJia_KaiCang_Inteval_Time_Second;
        internal Label label_Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei;
        internal TextBox textBox_Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei;
        internal ScrollBar scrollBar_Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei;
        internal GroupBox groupBox_Auto_ZhuiJia_PingCang;
        internal Label label_Auto_ZhuiJia_PingCang_Method;
        internal ComboBox comboBox_Auto_ZhuiJia_PingCang_Method;
        internal Label label_Auto_ZhuiJia_PingCang_XiaDan_Price;
        internal ComboBox comboBox_Auto_ZhuiJia_PingCang_XiaDan_Price;
        internal Label label_Auto_ZhuiJia_PingCang_Beyond_Number;
        internal TextBox textBox_Auto_ZhuiJia_PingCang_Beyond_Number;
        internal ScrollBar scrollBar_Auto_ZhuiJia_PingCang_Beyond_Number;
        internal Label label_Auto_ZhuiJia_PingCang_Inteval_Time;
        internal TextBox textBox_Auto_ZhuiJia_PingCang_Inteval_Time;
        internal ScrollBar scrollBar_Auto_ZhuiJia_PingCang_Inteval_Time;
        internal Label label_Auto_ZhuiJia_PingCang_Inteval_Time_Second;
        internal Label label_Auto_ZhuiJia_PingCang_ZhuiJia_FanWei;
        internal TextBox textBox_Auto_ZhuiJia_PingCang_ZhuiJia_FanWei;
        internal ScrollBar scrollBar_Auto_ZhuiJia_PingCang_ZhuiJia_FanWei;
        internal CheckBox checkBox_Auto_ZhuiJia_Quick_TaoLi_Auto_ZhuiJia_Flag;
        internal TabItem tabItem_Risk;
        /// <summary>
        /// The risk checkboxes and text boxes get no handlers here. Each scroll bar gets a Scroll
        /// handler, and each row ends with a unit label.
        /// </summary>
        internal CheckBox checkBox_Risk_XiaDan_Clear_MaiMai_Flag;
        internal CheckBox checkBox_Risk_Quick_XiaDan_Confirm_Flag;
        internal CheckBox checkBox_Risk_Cancel_Confirm_Flag;
        internal CheckBox checkBox_Risk_Beyond_Protect_Flag;
        internal CheckBox checkBox_Risk_XiaDan_Hidden_No_XiaDan_Flag;
        internal Label label19;
        internal TextBox textBox_Risk_Quick_KaiCang_Price_FanWei;
        internal ScrollBar scrollBar_Risk_Quick_KaiCang_Price_FanWei;
        internal Label label20;
        internal Label label21;
        internal TextBox textBox_Risk_Quick_PingCang_Price_FanWei;
        internal ScrollBar scrollBar_Risk_Quick_PingCang_Price_FanWei;
        internal Label label22;
        internal Label label23;
        internal TextBox textBox_Risk_Quick_KaiCang_WeiTuo_Curr_Price_FanWei;
        internal ScrollBar scrollBar_Risk_Quick_KaiCang_WeiTuo_Curr_Price_FanWei;
        internal Label label24;
        internal Label label25;
        internal TextBox textBox_Risk_Quick_PingCang_WeiTuo_Curr_Price_FanWei;
        internal ScrollBar scrollBar_Risk_Quick_PingCang_WeiTuo_Curr_Price_FanWei;
        internal Label label26;
        internal Label label27;
        internal TextBox textBox_Risk_Quick_XiaDan_Max_Number;
        internal ScrollBar scrollBar_Quick_XiaDan_Max_Number;
        internal Label label28;
        /// <summary>
        /// Placed in the bottom strip, which stays visible whatever tab is selected.
        /// </summary>
        internal Button button_Confirm;
        internal Button button_Cancel;
        /// <summary>
        /// Starts empty and sits after the two buttons in the bottom strip.
        /// </summary>
        internal TextBlock textBlock_Hint;

        /// <summary>
        /// Adds element to panel and returns the same instance with its static type kept. This lets
        /// callers write field = Add(panel, new CheckBox()) and still reach CheckBox members. WPF
        /// throws if element already belongs to another panel.
        /// </summary>
        private static T Add<T>(Panel panel, T element) where T : UIElement
        {
            panel.Children.Add(element);
            return element;
        }

        /// <summary>
        /// Makes a new StackPanel the tab's content and appends the tab at the end of tabControl.
        /// Tabs therefore appear in call order, and the returned panel is where the tab's controls
        /// go.
        /// </summary>
        private static StackPanel AddTab(TabControl tabControl, TabItem tabItem)
        {
            StackPanel panel = new StackPanel();
            tabItem.Content = panel;
            tabControl.Items.Add(tabItem);
            return panel;
        }

        /// <summary>
        /// Works like AddTab but for a GroupBox. It sets a new StackPanel as the group's content,
        /// appends the group to parent's children, and returns the inner panel.
        /// </summary>
        private static StackPanel AddGroup(Panel parent, GroupBox groupBox)
        {
            StackPanel panel = new StackPanel();
            groupBox.Content = panel;
            parent.Children.Add(groupBox);
            return panel;
        }

        /// <summary>
        /// Window events are subscribed first, and Content is assigned last, after the full tree is
        /// built. bottomPanel is added to the DockPanel before tabControl1 because DockPanel fills
        /// its last child by default. If the order were reversed, the tab control would be docked
        /// and the button strip would take the leftover space. The method is meant to run once per
        /// window, because a second call would subscribe every window handler again and replace all
        /// control fields.
        /// </summary>
        private void InitializeComponent()
        {
            Unloaded += Window_Unloaded;
            Closing += Window_Closing;
            SourceInitialized += Window_SourceInitialized;
            Loaded += Window_Loaded;

            DockPanel root = new DockPanel();
            StackPanel bottomPanel = new StackPanel();
            bottomPanel.Orientation = Orientation.Horizontal;
            DockPanel.SetDock(bottomPanel, Dock.Bottom);
            root.Children.Add(bottomPanel);

            tabControl1 = new TabControl();
            tabControl1.SelectionChanged += tabControl1_SelectionChanged;
            root.Children.Add(tabControl1);

            // Normal settings
            tabItem_Normal = new TabItem();
            tabItem_Normal.Header = "常规设置";
            tabItem_Normal.MouseEnter += TabItem_MouseEnter;
            tabItem_Normal.MouseLeave += TabItem_MouseLeave;
            tabcontrol_normal = new TabControl();
            tabcontrol_normal.SelectionChanged += tabcontrol_normal_SelectionChanged;
            tabItem_Normal.Content = tabcontrol_normal;
            tabControl1.Items.Add(tabItem_Normal);

            TabItem_order = new TabItem();
            TabItem_order.Header = "下单";
            StackPanel orderPanel = AddTab(tabcontrol_normal, TabItem_order);

            checkBox_Normal_DoubleClick_Get_BuySale_Quantity_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_DoubleClick_Get_BuySale_Quantity_Flag.Content = "双击行情时获取买卖量填单";
            checkBox_Normal_DoubleClick_Get_BuySale_Quantity_Flag.MouseEnter += checkBox_Normal_DoubleClick_Get_BuySale_Quantity_Flag_MouseEnter;
            checkBox_Normal_DoubleClick_Get_BuySale_Quantity_Flag.Click += checkBox_Normal_DoubleClick_Get_BuySale_Quantity_Flag_Click;

            checkBox_Normal_Click_HangQingOrChiCang_AutoFill_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_Click_HangQingOrChiCang_AutoFill_Flag.Content = "单击行情或持仓自动填单";
            checkBox_Normal_Click_HangQingOrChiCang_AutoFill_Flag.MouseEnter += checkBox_Normal_Click_HangQingOrChiCang_AutoFill_Flag_MouseEnter;
            checkBox_Normal_Click_HangQingOrChiCang_AutoFill_Flag.Click += checkBox_Normal_Click_HangQingOrChiCang_AutoFill_Flag_Click;

            checkBox_Normal_WeiTuo_HangQing_SamePrice_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_WeiTuo_HangQing_SamePrice_Flag.Content = "委托价格跟随对盘价变化";
            checkBox_Normal_WeiTuo_HangQing_SamePrice_Flag.MouseEnter += checkBox_Normal_WeiTuo_HangQing_SamePrice_Flag_MouseEnter;
            checkBox_Normal_WeiTuo_HangQing_SamePrice_Flag.Click += checkBox_Normal_WeiTuo_HangQing_SamePrice_Flag_Click;

            checkBox_Normal_HeYueChanged_HangQingSelected_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_HeYueChanged_HangQingSelected_Flag.Content = "合约代码改变时自动选中对应行情";
            checkBox_Normal_HeYueChanged_HangQingSelected_Flag.MouseEnter += checkBox_Normal_HeYueChanged_HangQingSelected_Flag_MouseEnter;
            checkBox_Normal_HeYueChanged_HangQingSelected_Flag.Checked += checkBox_Normal_HeYueChanged_HangQingSelected_Flag_Checked;
            checkBox_Normal_HeYueChanged_HangQingSelected_Flag.Click += checkBox_Normal_HeYueChanged_HangQingSelected_Flag_Click;

            checkBox_Normal_AutoFill_UseDefaultNumber_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_AutoFill_UseDefaultNumber_Flag.Content = "切换合约自动填单时使用默认下单数量";
            checkBox_Normal_AutoFill_UseDefaultNumber_Flag.MouseEnter += checkBox_Normal_AutoFill_UseDefaultNumber_MouseEnter;
            checkBox_Normal_AutoFill_UseDefaultNumber_Flag.Click += checkBox_Normal_AutoFill_UseDefaultNumber_Click;

            checkBox_Normal_HeYueChange_PriceChange_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_HeYueChange_PriceChange_Flag.Content = "点击五档行情时使用默认量填单";
            checkBox_Normal_HeYueChange_PriceChange_Flag.MouseEnter += checkBox_Normal_HeYueChange_PriceChange_Flag_MouseEnter;
            checkBox_Normal_HeYueChange_PriceChange_Flag.Click += checkBox_Normal_HeYueChange_PriceChange_Flag_Click;

            checkBox_Normal_Strategy_AutoPingCang_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_Strategy_AutoPingCang_Flag.Content = "策略单被动腿下单失败时自动平主动腿";
            checkBox_Normal_Strategy_AutoPingCang_Flag.MouseEnter += checkBox_Normal_Strategy_AutoPingCang_Flag_MouseEnter;
            checkBox_Normal_Strategy_AutoPingCang_Flag.Click += checkBox_Normal_Strategy_AutoPingCang_Flag_Click;

            label7 = Add(orderPanel, new Label());
            label7.Content = "默认价格";
            label7.MouseEnter += label7_MouseEnter;

            comboBox_Normal_Default_Price = Add(orderPanel, new ComboBox());
            comboBox_Normal_Default_Price.Items.Add(new ComboBoxItem() { Content = "最新价" });
            comboBox_Normal_Default_Price.Items.Add(new ComboBoxItem() { Content = "对盘价" });
            comboBox_Normal_Default_Price.Items.Add(new ComboBoxItem() { Content = "挂单价" });
            comboBox_Normal_Default_Price.Items.Add(new ComboBoxItem() { Content = "不默认" });
            comboBox_Normal_Default_Price.MouseEnter += comboBox_Normal_Default_Price_MouseEnter;
            comboBox_Normal_Default_Price.SelectionChanged += comboBox_Normal_Default_Price_SelectionChanged;

            label81 = Add(orderPanel, new Label());
            label81.Content = "默认下单类型";
            label81.MouseEnter += label81_MouseEnter;

            comboBox_Normal_DefaultOrder_Type = Add(orderPanel, new ComboBox());
            comboBox_Normal_DefaultOrder_Type.Items.Add(new ComboBoxItem() { Content = "无默认" });
            comboBox_Normal_DefaultOrder_Type.Items.Add(new ComboBoxItem() { Content = "限价" });
            comboBox_Normal_DefaultOrder_Type.Items.Add(new ComboBoxItem() { Content = "市价" });
            comboBox_Normal_DefaultOrder_Type.Items.Add(new ComboBoxItem() { Content = "限价止损" });
            comboBox_Normal_DefaultOrder_Type.Items.Add(new ComboBoxItem() { Content = "市价止损" });
            comboBox_Normal_DefaultOrder_Type.Items.Add(new ComboBoxItem() { Content = "冰山单" });
            comboBox_Normal_DefaultOrder_Type.MouseEnter += comboBox_Normal_DefaultOrder_Type_MouseEnter;
            comboBox_Normal_DefaultOrder_Type.SelectionChanged += comboBox_Normal_DefaultOrder_Type_SelectionChanged;

            label8 = Add(orderPanel, new Label());
            label8.Content = "下单模式";
            label8.MouseEnter += label8_MouseEnter;

            comboBox_Normal_WeiTuo_Type = Add(orderPanel, new ComboBox());
            comboBox_Normal_WeiTuo_Type.Items.Add(new ComboBoxItem() { Content = "上下" });
            comboBox_Normal_WeiTuo_Type.Items.Add(new ComboBoxItem() { Content = "左右" });
            comboBox_Normal_WeiTuo_Type.MouseEnter += comboBox_Normal_WeiTuo_Type_MouseEnter;
            comboBox_Normal_WeiTuo_Type.SelectionChanged += comboBox_Normal_WeiTuo_Type_SelectionChanged;

            label9 = Add(orderPanel, new Label());
            label9.Content = "价格光标位置";
            label9.MouseEnter += label9_MouseEnter;

            textBox_Normal_Price_Position = Add(orderPanel, new TextBox());
            textBox_Normal_Price_Position.MouseEnter += textBox_Normal_Price_Position_MouseEnter;
            textBox_Normal_Price_Position.TextChanged += textBox_Normal_Price_Position_TextChanged;

            scrollBar_Normal_Price_Position = Add(orderPanel, new ScrollBar());
            scrollBar_Normal_Price_Position.Scroll += scrollBar_Normal_Price_Position_Scroll;
            scrollBar_Normal_Price_Position.MouseEnter += scrollBar_Normal_Price_Position_MouseEnter;

            label1 = Add(orderPanel, new Label());
            label1.Content = "位";
            label1.MouseEnter += label1_MouseEnter;

            checkBox_Normal_Order_ConfirmButton_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_Order_ConfirmButton_Flag.Content = "普通下单栏只显示一个确定下单按钮";
            checkBox_Normal_Order_ConfirmButton_Flag.MouseEnter += checkBox_Normal_Order_ConfirmButton_Flag_MouseEnter;
            checkBox_Normal_Order_ConfirmButton_Flag.Click += checkBox_Normal_Order_ConfirmButton_Flag_Click;

            checkBox_Normal_Order_AutoDirect_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_Order_AutoDirect_Flag.Content = "按点击的买卖按钮作为买卖方向下单";
            checkBox_Normal_Order_AutoDirect_Flag.MouseEnter += checkBox_Normal_Order_AutoDirect_Flag_MouseEnter;
            checkBox_Normal_Order_AutoDirect_Flag.Click += checkBox_Normal_Order_AutoDirect_Flag_Click;

            checkBox_Normal_OrderData_Keep_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_OrderData_Keep_Flag.Content = "普通下单后保留下单栏数据";
            checkBox_Normal_OrderData_Keep_Flag.MouseEnter += checkBox_Normal_OrderData_Keep_Flag_MouseEnter;
            checkBox_Normal_OrderData_Keep_Flag.Click += checkBox_Normal_OrderData_Keep_Flag_Click;

            checkBox_Normal_Zeor_WeiTuoPrice_Can_Trade_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_Zeor_WeiTuoPrice_Can_Trade_Flag.Content = "普通下单时弹出下单确认";
            checkBox_Normal_Zeor_WeiTuoPrice_Can_Trade_Flag.MouseEnter += checkBox_Normal_Zeor_WeiTuoPrice_Can_Trade_Flag_MouseEnter;
            checkBox_Normal_Zeor_WeiTuoPrice_Can_Trade_Flag.Click += checkBox_Normal_Zeor_WeiTuoPrice_Can_Trade_Flag_Click;

            checkBox_Normal_XiaDan_Go_WeiTuo_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_XiaDan_Go_WeiTuo_Flag.Content = "下单后自动显示委托信息";
            checkBox_Normal_XiaDan_Go_WeiTuo_Flag.MouseEnter += checkBox_Normal_XiaDan_Go_WeiTuo_Flag_MouseEnter;
            checkBox_Normal_XiaDan_Go_WeiTuo_Flag.Click += checkBox_Normal_XiaDan_Go_WeiTuo_Flag_Click;

            checkBox_Normal_KuiSun_AutoForceClose_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_KuiSun_AutoForceClose_Flag.Content = "当日亏损达到以下金额时自动强平";
            checkBox_Normal_KuiSun_AutoForceClose_Flag.Click += checkBox_Normal_KuiSun_AutoForceClose_Flag_Click;
            checkBox_Normal_KuiSun_AutoForceClose_Flag.MouseEnter += checkBox_Normal_KuiSun_AutoForceClose_Flag_MouseEnter;

            textBox_Normal_KuiSun_Money = Add(orderPanel, new TextBox());
            textBox_Normal_KuiSun_Money.MouseEnter += checkBox_Normal_KuiSun_AutoForceClose_Flag_MouseEnter;

            label91 = Add(orderPanel, new Label());
            label91.Content = "(基币)";
            label91.MouseEnter += checkBox_Normal_KuiSun_AutoForceClose_Flag_MouseEnter;

            checkBox_Normal_InnerHold_TwoRecord_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_InnerHold_TwoRecord_Flag.Content = "内盘持仓多仓和空仓分两条显示";
            checkBox_Normal_InnerHold_TwoRecord_Flag.MouseEnter += checkBox_Normal_InnerHold_TwoRecord_Flag_MouseEnter;
            checkBox_Normal_InnerHold_TwoRecord_Flag.Click += checkBox_Normal_InnerHold_TwoRecord_Flag_Click;

            checkBox_Normal_Price_AutoFormat_Flag = Add(orderPanel, new CheckBox());
            checkBox_Normal_Price_AutoFormat_Flag.Content = "委托价格自动格式化";
            checkBox_Normal_Price_AutoFormat_Flag.MouseEnter += checkBox_Normal_Price_AutoFormat_Flag_MouseEnter;
            checkBox_Normal_Price_AutoFormat_Flag.Click += checkBox_Normal_Price_AutoFormat_Flag_Click;

            TabItem_cancel = new TabItem();
            TabItem_cancel.Header = "撤单";
            StackPanel cancelPanel = AddTab(tabcontrol_normal, TabItem_cancel);

            checkBox_Normal_KaiMan_Auto_Cancel_Flag = Add(cancelPanel, new CheckBox());
            checkBox_Normal_KaiMan_Auto_Cancel_Flag.Content = "可开数量不足时自动撤开仓单";
            checkBox_Normal_KaiMan_Auto_Cancel_Flag.MouseEnter += checkBox_Normal_KaiMan_Auto_Cancel_Flag_MouseEnter;
            checkBox_Normal_KaiMan_Auto_Cancel_Flag.Checked += checkBox_Normal_KaiMan_Auto_Cancel_Flag_Checked;
            checkBox_Normal_KaiMan_Auto_Cancel_Flag.Click += checkBox_Normal_KaiMan_Auto_Cancel_Flag_Click_1;

            checkBox_Normal_Auto_Fit_PingCang_Flag = Add(cancelPanel, new CheckBox());
            checkBox_Normal_Auto_Fit_PingCang_Flag.Content = "平仓时先平今仓，不足再平昨";
            checkBox_Normal_Auto_Fit_PingCang_Flag.MouseEnter += checkBox_Normal_Auto_Fit_PingCang_Flag_MouseEnter;
            checkBox_Normal_Auto_Fit_PingCang_Flag.Click += checkBox_Normal_Auto_Fit_PingCang_Flag_Click;

            checkBox_Normal_DoubleClick_Cancel_WeiTuo_Flag = Add(cancelPanel, new CheckBox());
            checkBox_Normal_DoubleClick_Cancel_WeiTuo_Flag.Content = "双击排队单则撤销该笔委托";
            checkBox_Normal_DoubleClick_Cancel_WeiTuo_Flag.MouseEnter += checkBox_Normal_DoubleClick_Cancel_WeiTuo_Flag_MouseEnter;
            checkBox_Normal_DoubleClick_Cancel_WeiTuo_Flag.Click += checkBox_Normal_DoubleClick_Cancel_WeiTuo_Flag_Click;

            checkBox_Normal_Auto_Update_Flag = Add(cancelPanel, new CheckBox());
            checkBox_Normal_Auto_Update_Flag.Content = "双击排队单撤单时提示确认";
            checkBox_Normal_Auto_Update_Flag.MouseEnter += checkBox_Normal_Auto_Update_Flag_MouseEnter;

            checkBox_Normal_PingCang_Auto_Cancel_Flag = Add(cancelPanel, new CheckBox());
            checkBox_Normal_PingCang_Auto_Cancel_Flag.Content = "平仓自动撤单";
            checkBox_Normal_PingCang_Auto_Cancel_Flag.MouseEnter += checkBox_Normal_PingCang_Auto_Cancel_Flag_MouseEnter;
            checkBox_Normal_PingCang_Auto_Cancel_Flag.Click += checkBox_Normal_PingCang_Auto_Cancel_Flag_Click;

            label10 = Add(cancelPanel, new Label());
            label10.Content = "平仓撤单方式";
            label10.MouseEnter += label10_MouseEnter;

            comboBox_Normal_PingCang_Cancel_Method = Add(cancelPanel, new ComboBox());
            comboBox_Normal_PingCang_Cancel_Method.Items.Add(new ComboBoxItem() { Content = "平满撤单" });
            comboBox_Normal_PingCang_Cancel_Method.Items.Add(new ComboBoxItem() { Content = "逐笔撤单" });
            comboBox_Normal_PingCang_Cancel_Method.MouseEnter += comboBox_Normal_PingCang_Cancel_Method_MouseEnter;
            comboBox_Normal_PingCang_Cancel_Method.SelectionChanged += comboBox_Normal_PingCang_Cancel_Method_SelectionChanged;

            TabItem_notice = new TabItem();
            TabItem_notice.Header = "提示";
            StackPanel noticePanel = AddTab(tabcontrol_normal, TabItem_notice);

            checkBox_Normal_Filled_Notice_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_Filled_Notice_Flag.Content = "定单成交时提示声音";
            checkBox_Normal_Filled_Notice_Flag.MouseEnter += checkBox_Normal_Filled_Notice_Flag_MouseEnter;
            checkBox_Normal_Filled_Notice_Flag.Click += checkBox_Normal_Filled_Notice_Flag_Click;

            checkBox_Normal_Ordered_Notice_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_Ordered_Notice_Flag.Content = "下单成功时提示声音";
            checkBox_Normal_Ordered_Notice_Flag.MouseEnter += checkBox_Normal_Ordered_Notice_Flag_MouseEnter;
            checkBox_Normal_Ordered_Notice_Flag.Click += checkBox_Normal_Ordered_Notice_Flag_Click;

            checkBox_Normal_Canceled_Notice_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_Canceled_Notice_Flag.Content = "撤单成功时提示声音";
            checkBox_Normal_Canceled_Notice_Flag.MouseEnter += checkBox_Normal_Canceled_Notice_Flag_MouseEnter;
            checkBox_Normal_Canceled_Notice_Flag.Click += checkBox_Normal_Canceled_Notice_Flag_Click;

            checkBox_Normal_FilledInfo_Notice_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_FilledInfo_Notice_Flag.Content = "成交信息弹窗提示";
            checkBox_Normal_FilledInfo_Notice_Flag.MouseEnter += checkBox_Normal_FilledInfo_Notice_Flag_MouseEnter;
            checkBox_Normal_FilledInfo_Notice_Flag.Click += checkBox_Normal_FilledInfo_Notice_Flag_Click;

            checkBox_Normal_BiaoQian_QuickKey_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_BiaoQian_QuickKey_Flag.Content = "标签上显示快捷键";
            checkBox_Normal_BiaoQian_QuickKey_Flag.MouseEnter += checkBox_Normal_BiaoQian_QuickKey_Flag_MouseEnter;
            checkBox_Normal_BiaoQian_QuickKey_Flag.Click += checkBox_Normal_BiaoQian_QuickKey_Flag_Click;

            checkBox_Normal_LockSystem_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_LockSystem_Flag.Content = "无鼠标和键盘操作时自动锁定系统";
            checkBox_Normal_LockSystem_Flag.MouseEnter += checkBox_Normal_LockSystem_Flag_MouseEnter;
            checkBox_Normal_LockSystem_Flag.Click += checkBox_Normal_LockSystem_Flag_Click;

            textBox_Normal_LockSystem_Minutes = Add(noticePanel, new TextBox());
            textBox_Normal_LockSystem_Minutes.MouseEnter += textBox_Normal_LockSystem_Minutes_MouseEnter;
            textBox_Normal_LockSystem_Minutes.TextChanged += textBox_Normal_LockSystem_Minutes_TextChanged;

            scrollBar_Normal_LockSystem_Minutes = Add(noticePanel, new ScrollBar());
            scrollBar_Normal_LockSystem_Minutes.Scroll += scrollBar_Normal_LockSystem_Minutes_Scroll;
            scrollBar_Normal_LockSystem_Minutes.MouseEnter += scrollBar_Normal_LockSystem_Minutes_MouseEnter;

            label12 = Add(noticePanel, new Label());
            label12.Content = "分钟";
            label12.MouseEnter += label12_MouseEnter;

            checkBox_Normal_ErrorInfo_Notice_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_ErrorInfo_Notice_Flag.Content = "错误信息弹窗提示";
            checkBox_Normal_ErrorInfo_Notice_Flag.MouseEnter += checkBox_Normal_ErrorInfo_Notice_Flag_MouseEnter;
            checkBox_Normal_ErrorInfo_Notice_Flag.Click += checkBox_Normal_ErrorInfo_Notice_Flag_Click;

            checkBox_Normal_Modify_Notice_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_Modify_Notice_Flag.Content = "改单成功弹窗提示";
            checkBox_Normal_Modify_Notice_Flag.MouseEnter += checkBox_Normal_Modify_Notice_Flag_MouseEnter;
            checkBox_Normal_Modify_Notice_Flag.Click += checkBox_Normal_Modify_Notice_Flag_Click;

            checkBox_Normal_UpDown_Equal_Tab_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_UpDown_Equal_Tab_Flag.Content = "上下键切换焦点";
            checkBox_Normal_UpDown_Equal_Tab_Flag.MouseEnter += checkBox_Normal_UpDown_Equal_Tab_Flag_MouseEnter;
            checkBox_Normal_UpDown_Equal_Tab_Flag.Click += checkBox_Normal_UpDown_Equal_Tab_Flag_Click;

            checkBox_Normal_LeftRight_Equal_Tab_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_LeftRight_Equal_Tab_Flag.Content = "左右键切换焦点";
            checkBox_Normal_LeftRight_Equal_Tab_Flag.MouseEnter += checkBox_Normal_LeftRight_Equal_Tab_Flag_MouseEnter;
            checkBox_Normal_LeftRight_Equal_Tab_Flag.Click += checkBox_Normal_LeftRight_Equal_Tab_Flag_Click;

            checkBox_Normal_DoubleClick_Default_KaiCang_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_DoubleClick_Default_KaiCang_Flag.Content = "状态栏显示期权净盈亏";
            checkBox_Normal_DoubleClick_Default_KaiCang_Flag.MouseEnter += checkBox_Normal_DoubleClick_Default_KaiCang_Flag_MouseEnter;
            checkBox_Normal_DoubleClick_Default_KaiCang_Flag.Click += checkBox_Normal_DoubleClick_Default_KaiCang_Flag_Click;

            checkBox_Normal_ShowMsg_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_ShowMsg_Flag.Content = "左右模式时显示即时消息栏";
            checkBox_Normal_ShowMsg_Flag.MouseEnter += checkBox_Normal_ShowMsg_Flag_MouseEnter;
            checkBox_Normal_ShowMsg_Flag.Click += checkBox_Normal_ShowMsg_Flag_Click;

            checkBox_Normal_PingKai_Beyond_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_PingKai_Beyond_Flag.Content = "持仓合计中显示平仓功能按钮";
            checkBox_Normal_PingKai_Beyond_Flag.MouseEnter += checkBox_Normal_PingKai_Beyond_Flag_MouseEnter;

            label13 = Add(noticePanel, new Label());
            label13.Content = "状态栏持仓显示";
            label13.MouseEnter += label13_MouseEnter;

            comboBox_Normal_Status_ChiCang_Method = Add(noticePanel, new ComboBox());
            comboBox_Normal_Status_ChiCang_Method.Items.Add(new ComboBoxItem() { Content = "单笔持仓" });
            comboBox_Normal_Status_ChiCang_Method.Items.Add(new ComboBoxItem() { Content = "全部持仓" });
            comboBox_Normal_Status_ChiCang_Method.Items.Add(new ComboBoxItem() { Content = "不显持仓" });
            comboBox_Normal_Status_ChiCang_Method.MouseEnter += comboBox_Normal_Status_ChiCang_Method_MouseEnter;
            comboBox_Normal_Status_ChiCang_Method.SelectionChanged += comboBox_Normal_Status_ChiCang_Method_SelectionChanged;

            label14 = Add(noticePanel, new Label());
            label14.Content = "网络状态提醒";
            label14.MouseEnter += label14_MouseEnter;

            comboBox_Normal_NetStatus_Alert_Method = Add(noticePanel, new ComboBox());
            comboBox_Normal_NetStatus_Alert_Method.Items.Add(new ComboBoxItem() { Content = "声音报警" });
            comboBox_Normal_NetStatus_Alert_Method.Items.Add(new ComboBoxItem() { Content = "窗口报警" });
            comboBox_Normal_NetStatus_Alert_Method.Items.Add(new ComboBoxItem() { Content = "无需报警" });
            comboBox_Normal_NetStatus_Alert_Method.MouseEnter += comboBox_Normal_NetStatus_Alert_Method_MouseEnter;
            comboBox_Normal_NetStatus_Alert_Method.SelectionChanged += comboBox_Normal_NetStatus_Alert_Method_SelectionChanged;

            checkBox_Normal_LME_HoldNotice_Flag = Add(noticePanel, new CheckBox());
            checkBox_Normal_LME_HoldNotice_Flag.Content = "有LME隔夜持仓时登录提示调期";
            checkBox_Normal_LME_HoldNotice_Flag.MouseEnter += checkBox_Normal_LME_HoldNotice_Flag_MouseEnter;

            // Quick order
            tabItem_Quick_XiaDan = new TabItem();
            tabItem_Quick_XiaDan.Header = "快捷下单";
            tabItem_Quick_XiaDan.MouseEnter += TabItem_MouseEnter;
            tabItem_Quick_XiaDan.MouseLeave += TabItem_MouseLeave;
            TabControl_quickorder = new TabControl();
            TabControl_quickorder.SelectionChanged += tabcontrol_quick_SelectionChanged;
            tabItem_Quick_XiaDan.Content = TabControl_quickorder;
            tabControl1.Items.Add(tabItem_Quick_XiaDan);

            TabItem_quick = new TabItem();
            TabItem_quick.Header = "快速下单";
            StackPanel quickPanel = AddTab(TabControl_quickorder, TabItem_quick);

            label_BuyPrice_Sale_3 = Add(quickPanel, new Label());
            label_BuyPrice_Sale_3.Content = "买价卖出3";
            label_SalePrice_Buy_3 = Add(quickPanel, new Label());
            label_SalePrice_Buy_3.Content = "卖价买进3";
            label_Beyond_Diff_3 = Add(quickPanel, new Label());
            label_Beyond_Diff_3.Content = "超价点数3";
            label_BuyPrice_Buy_1 = Add(quickPanel, new Label());
            label_BuyPrice_Buy_1.Content = "买价买进1";

            textBox_SalePrice_Buy_3 = Add(quickPanel, new TextBox());
            textBox_SalePrice_Buy_3.TextChanged += textBox_SalePrice_Buy_3_TextChanged;

            textBox_BuyPrice_Buy_1 = Add(quickPanel, new TextBox());
            textBox_BuyPrice_Buy_1.TextChanged += textBox_BuyPrice_Buy_1_TextChanged;

            textBox_BuyPrice_Sale_3 = Add(quickPanel, new TextBox());
            textBox_BuyPrice_Sale_3.TextChanged += textBox_BuyPrice_Sale_3_TextChanged;

            textBox_Beyond_Diff_3 = Add(quickPanel, new TextBox());
            textBox_Beyond_Diff_3.TextChanged += textBox_Beyond_Diff_3_TextChanged;

            scrollBar_Beyond_Diff_3 = Add(quickPanel, new ScrollBar());
            scrollBar_Beyond_Diff_3.Scroll += scrollBar_Beyond_Diff_3_Scroll;

            label_SalePrice_Buy_2 = Add(quickPanel, new Label());
            label_SalePrice_Buy_2.Content = "卖价买进2";
            textBox_SalePrice_Buy_2 = Add(quickPanel, new TextBox());
            textBox_SalePrice_Buy_2.TextChanged += textBox_SalePrice_Buy_2_TextChanged;

            label_BuyPrice_Sale_2 = Add(quickPanel, new Label());
            label_BuyPrice_Sale_2.Content = "买价卖出2";
            textBox_BuyPrice_Sale_2 = Add(quickPanel, new TextBox());
            textBox_BuyPrice_Sale_2.TextChanged += textBox_BuyPrice_Sale_2_TextChanged;

            label_Beyond_Diff_2 = Add(quickPanel, new Label());
            label_Beyond_Diff_2.Content = "超价点数2";
            textBox_Beyond_Diff_2 = Add(quickPanel, new TextBox());
            textBox_Beyond_Diff_2.TextChanged += textBox_Beyond_Diff_2_TextChanged;

            scrollBar_Beyond_Diff_2 = Add(quickPanel, new ScrollBar());
            scrollBar_Beyond_Diff_2.Scroll += scrollBar_Beyond_Diff_2_Scroll;

            label_SalePrice_Buy_1 = Add(quickPanel, new Label());
            label_SalePrice_Buy_1.Content = "卖价买进1";
            textBox_SalePrice_Buy_1 = Add(quickPanel, new TextBox());
            textBox_SalePrice_Buy_1.TextChanged += textBox_SalePrice_Buy_1_TextChanged;

            label_BuyPrice_Sale_1 = Add(quickPanel, new Label());
            label_BuyPrice_Sale_1.Content = "买价卖出1";
            textBox_BuyPrice_Sale_1 = Add(quickPanel, new TextBox());
            textBox_BuyPrice_Sale_1.TextChanged += textBox_BuyPrice_Sale_1_TextChanged;

            label_Beyond_Diff_1 = Add(quickPanel, new Label());
            label_Beyond_Diff_1.Content = "超价点数1";
            textBox_Beyond_Diff_1 = Add(quickPanel, new TextBox());
            textBox_Beyond_Diff_1.TextChanged += textBox_Beyond_Diff_1_TextChanged;

            scrollBar_Beyond_Diff_1 = Add(quickPanel, new ScrollBar());
            scrollBar_Beyond_Diff_1.Scroll += scrollBar_Beyond_Diff_1_Scroll;

            rectangle1 = Add(quickPanel, new Rectangle());

            label_BuyPrice_Buy_2 = Add(quickPanel, new Label());
            label_BuyPrice_Buy_2.Content = "买价买进2";
            textBox_BuyPrice_Buy_2 = Add(quickPanel, new TextBox());
            textBox_BuyPrice_Buy_2.TextChanged += textBox_BuyPrice_Buy_2_TextChanged;

            label_BuyPrice_Buy_3 = Add(quickPanel, new Label());
            label_BuyPrice_Buy_3.Content = "买价买进3";
            textBox_BuyPrice_Buy_3 = Add(quickPanel, new TextBox());
            textBox_BuyPrice_Buy_3.TextChanged += textBox_BuyPrice_Buy_3_TextChanged;

            label_BuyPrice_Buy_4 = Add(quickPanel, new Label());
            label_BuyPrice_Buy_4.Content = "买价买进4";
            textBox_BuyPrice_Buy_4 = Add(quickPanel, new TextBox());
            textBox_BuyPrice_Buy_4.TextChanged += textBox_BuyPrice_Buy_4_TextChanged;

            label_SalePrice_Sale_1 = Add(quickPanel, new Label());
            label_SalePrice_Sale_1.Content = "卖价卖出1";
            textBox_SalePrice_Sale_1 = Add(quickPanel, new TextBox());
            textBox_SalePrice_Sale_1.TextChanged += textBox_SalePrice_Sale_1_TextChanged;

            label_SalePrice_Sale_2 = Add(quickPanel, new Label());
            label_SalePrice_Sale_2.Content = "卖价卖出2";
            textBox_SalePrice_Sale_2 = Add(quickPanel, new TextBox());
            textBox_SalePrice_Sale_2.TextChanged += textBox_SalePrice_Sale_2_TextChanged;

            label_SalePrice_Sale_3 = Add(quickPanel, new Label());
            label_SalePrice_Sale_3.Content = "卖价卖出3";
            textBox_SalePrice_Sale_3 = Add(quickPanel, new TextBox());
            textBox_SalePrice_Sale_3.TextChanged += textBox_SalePrice_Sale_3_TextChanged;

            label_SalePrice_Sale_4 = Add(quickPanel, new Label());
            label_SalePrice_Sale_4.Content = "卖价卖出4";
            textBox_SalePrice_Sale_4 = Add(quickPanel, new TextBox());
            textBox_SalePrice_Sale_4.TextChanged += textBox_SalePrice_Sale_4_TextChanged;

            label_Beyond_Same_1 = Add(quickPanel, new Label());
            label_Beyond_Same_1.Content = "超价点数1";
            textBox_Beyond_Same_1 = Add(quickPanel, new TextBox());
            textBox_Beyond_Same_1.TextChanged += textBox_Beyond_Same_1_TextChanged;
            scrollBar_Beyond_Same_1 = Add(quickPanel, new ScrollBar());
            scrollBar_Beyond_Same_1.Scroll += scrollBar_Beyond_Same_1_Scroll;

            label_Beyond_Same_2 = Add(quickPanel, new Label());
            label_Beyond_Same_2.Content = "超价点数2";
            textBox_Beyond_Same_2 = Add(quickPanel, new TextBox());
            textBox_Beyond_Same_2.TextChanged += textBox_Beyond_Same_2_TextChanged;
            scrollBar_Beyond_Same_2 = Add(quickPanel, new ScrollBar());
            scrollBar_Beyond_Same_2.Scroll += scrollBar_Beyond_Same_2_Scroll;

            label_Beyond_Same_3 = Add(quickPanel, new Label());
            label_Beyond_Same_3.Content = "超价点数3";
            textBox_Beyond_Same_3 = Add(quickPanel, new TextBox());
            textBox_Beyond_Same_3.TextChanged += textBox_Beyond_Same_3_TextChanged;
            scrollBar_Beyond_Same_3 = Add(quickPanel, new ScrollBar());
            scrollBar_Beyond_Same_3.Scroll += scrollBar_Beyond_Same_3_Scroll;

            label_Beyond_Same_4 = Add(quickPanel, new Label());
            label_Beyond_Same_4.Content = "超价点数4";
            textBox_Beyond_Same_4 = Add(quickPanel, new TextBox());
            textBox_Beyond_Same_4.TextChanged += textBox_Beyond_Same_4_TextChanged;
            scrollBar_Beyond_Same_4 = Add(quickPanel, new ScrollBar());
            scrollBar_Beyond_Same_4.Scroll += scrollBar_Beyond_Same_4_Scroll;

            Button_SetOrderQuantity = Add(quickPanel, new Button());
            Button_SetOrderQuantity.Content = "下单默认数量设置";
            Button_SetOrderQuantity.Click += Button_SetOrderQuantity_Click;

            label_RateQuantity = Add(quickPanel, new Label());
            label_RateQuantity.Content = "倍率";

            textBox_RateQuantity = Add(quickPanel, new TextBox());
            textBox_RateQuantity.TextChanged += textBox_RateQuantity_TextChanged;
            textBox_RateQuantity.MouseWheel += textBox_RateQuantity_MouseWheel;
            textBox_RateQuantity.LostFocus += textBox_RateQuantity_LostFocus;

            scrollBar_RateQuantity = Add(quickPanel, new ScrollBar());
            scrollBar_RateQuantity.Scroll += scrollBar_RateQuantity_Scroll;

            checkBox_Rate = Add(quickPanel, new CheckBox());
            checkBox_Rate.Content = "小数";

            TabItem_pingcang = new TabItem();
            TabItem_pingcang.Header = "快速平仓";
            StackPanel pingCangPanel = AddTab(TabControl_quickorder, TabItem_pingcang);

            label_Quick_PingCang_Method = Add(pingCangPanel, new Label());
            label_Quick_PingCang_Method.Content = "快速平仓方式";
            label_Quick_PingCang_Method.MouseEnter += label_Quick_PingCang_Method_MouseEnter;

            ComboBox_Quick_PingCang_Method = Add(pingCangPanel, new ComboBox());
            ComboBox_Quick_PingCang_Method.Items.Add(new ComboBoxItem() { Content = "分笔" });
            ComboBox_Quick_PingCang_Method.Items.Add(new ComboBoxItem() { Content = "全部" });
            ComboBox_Quick_PingCang_Method.MouseEnter += ComboBox_Quick_PingCang_Method_MouseEnter;
            ComboBox_Quick_PingCang_Method.SelectionChanged += ComboBox_Quick_PingCang_Method_SelectionChanged;

            checkBox_Quick_PingCang_QuFang_Flag = Add(pingCangPanel, new CheckBox());
            checkBox_Quick_PingCang_QuFang_Flag.Content = "按住Ctrl键时快速平仓方式临时取反";
            checkBox_Quick_PingCang_QuFang_Flag.MouseEnter += checkBox_Quick_PingCang_QuFang_Flag_MouseEnter;

            checkBox_Quick_PingCang_LianXu_KaiCang_Flag = Add(pingCangPanel, new CheckBox());
            checkBox_Quick_PingCang_LianXu_KaiCang_Flag.Content = "按住空格键时连续开仓";
            checkBox_Quick_PingCang_LianXu_KaiCang_Flag.MouseEnter += checkBox_Quick_PingCang_LianXu_KaiCang_Flag_MouseEnter;

            TabItem_quickcancel = new TabItem();
            TabItem_quickcancel.Header = "快速撤单";
            StackPanel quickCancelPanel = AddTab(TabControl_quickorder, TabItem_quickcancel);

            label_Quick_Cancel_Method = Add(quickCancelPanel, new Label());
            label_Quick_Cancel_Method.Content = "快速撤单范围";
            label_Quick_Cancel_Method.MouseEnter += label_Quick_Cancel_Method_MouseEnter;

            ComboBox_Quick_Cancel_Method = Add(quickCancelPanel, new ComboBox());
            ComboBox_Quick_Cancel_Method.Items.Add(new ComboBoxItem() { Content = "撤全部" });
            ComboBox_Quick_Cancel_Method.Items.Add(new ComboBoxItem() { Content = "撤选中" });
            ComboBox_Quick_Cancel_Method.MouseEnter += ComboBox_Quick_Cancel_Method_MouseEnter;
            ComboBox_Quick_Cancel_Method.SelectionChanged += ComboBox_Quick_Cancel_Method_SelectionChanged;

            label_Quick_Cancel_KaiCang = Add(quickCancelPanel, new Label());
            label_Quick_Cancel_KaiCang.Content = "撤单快捷键";
            label_Quick_Cancel_KaiCang.MouseEnter += label_Quick_Cancel_KaiCang_MouseEnter;

            textBox_Quick_Cancel_KaiCang = Add(quickCancelPanel, new TextBox());
            textBox_Quick_Cancel_KaiCang.MouseEnter += textBox_Quick_Cancel_KaiCang_MouseEnter;
            textBox_Quick_Cancel_KaiCang.TextChanged += textBox_Quick_Cancel_KaiCang_TextChanged;

            label_Quick_Cancel_PingCang = Add(quickCancelPanel, new Label());
            label_Quick_Cancel_PingCang.Content = "撤平仓单快捷键";
            label_Quick_Cancel_PingCang.MouseEnter += label_Quick_Cancel_PingCang_MouseEnter;

            textBox_Quick_Cancel_PingCang = Add(quickCancelPanel, new TextBox());
            textBox_Quick_Cancel_PingCang.MouseEnter += textBox_Quick_Cancel_PingCang_MouseEnter;
            textBox_Quick_Cancel_PingCang.TextChanged += textBox_Quick_Cancel_PingCang_TextChanged;

            button_Quick_Quantity_Rate = Add(quickCancelPanel, new Button());
            button_Quick_Quantity_Rate.Content = "数量倍率";
            button_Quick_Quantity_Rate.MouseEnter += button_Quick_Quantity_Rate_MouseEnter;

            // Hotkeys and others
            tabItem_Quick_Others = new TabItem();
            tabItem_Quick_Others.Header = "其他快捷键";
            tabItem_Quick_Others.MouseEnter += TabItem_MouseEnter;
            tabItem_Quick_Others.MouseLeave += TabItem_MouseLeave;
            TabControl_nomalorder = new TabControl();
            tabItem_Quick_Others.Content = TabControl_nomalorder;
            tabControl1.Items.Add(tabItem_Quick_Others);

            TabItem_nomal = new TabItem();
            TabItem_nomal.Header = "普通下单";
            StackPanel normalKeyPanel = AddTab(TabControl_nomalorder, TabItem_nomal);

            label_Quick_Normal_Buy = Add(normalKeyPanel, new Label());
            label_Quick_Normal_Buy.Content = "买入键";
            textBox_Others_Quick_Normal_Buy = Add(normalKeyPanel, new TextBox());
            textBox_Others_Quick_Normal_Buy.TextChanged += textBox_Others_Quick_Normal_Buy_TextChanged;

            label_Quick_Normal_Sale = Add(normalKeyPanel, new Label());
            label_Quick_Normal_Sale.Content = "卖出键";
            textBox_Others_Quick_Normal_Sale = Add(normalKeyPanel, new TextBox());
            textBox_Others_Quick_Normal_Sale.TextChanged += textBox_Others_Quick_Normal_Sale_TextChanged;

            label_Quick_Normal_ChangeFocus = Add(normalKeyPanel, new Label());
            label_Quick_Normal_ChangeFocus.Content = "焦点一键切换到普通下单栏";
            textBox_Normal_ChangeFocus = Add(normalKeyPanel, new TextBox());
            textBox_Normal_ChangeFocus.TextChanged += textBox_Normal_ChangeFocus_TextChanged;

            label_Quick_Normal_KaiCang = Add(normalKeyPanel, new Label());
            label_Quick_Normal_KaiCang.Content = "开仓键";
            textBox_Others_Quick_Normal_KaiCang = Add(normalKeyPanel, new TextBox());
            textBox_Others_Quick_Normal_KaiCang.TextChanged += textBox_Others_Quick_Normal_KaiCang_TextChanged;

            label_Quick_Normal_PingCang = Add(normalKeyPanel, new Label());
            label_Quick_Normal_PingCang.Content = "平仓键";
            textBox_Others_Quick_Normal_PingCang = Add(normalKeyPanel, new TextBox());
            textBox_Others_Quick_Normal_PingCang.TextChanged += textBox_Others_Quick_Normal_PingCang_TextChanged;

            label_Quick_Normal_PingJin = Add(normalKeyPanel, new Label());
            label_Quick_Normal_PingJin.Content = "平今键";
            textBox_Others_Quick_Normal_PingJin = Add(normalKeyPanel, new TextBox());
            textBox_Others_Quick_Normal_PingJin.TextChanged += textBox_Others_Quick_Normal_PingJin_TextChanged;

            groupBox_Quick_Windows_Change = new GroupBox();
            groupBox_Quick_Windows_Change.Header = "下单窗口切换键";
            groupBox_Quick_Windows_Change.MouseEnter += groupBox_Quick_Windows_Change_MouseEnter;
            StackPanel windowsChangePanel = AddGroup(normalKeyPanel, groupBox_Quick_Windows_Change);

            radioButton_Others_Default_ChangeKey_Flag = Add(windowsChangePanel, new RadioButton());
            radioButton_Others_Default_ChangeKey_Flag.Content = "默认画面切换键";
            radioButton_Others_Default_ChangeKey_Flag.Click += radioButton_Others_Default_ChangeKey_Flag_Click;

            radioButton_Others_Set_ChangeKey_Flag = Add(windowsChangePanel, new RadioButton());
            radioButton_Others_Set_ChangeKey_Flag.Content = "自定义画面切换键";
            radioButton_Others_Set_ChangeKey_Flag.Click += radioButton_Others_Set_ChangeKey_Flag_Click;

            textBox_Others_Set_ChangeKey = Add(windowsChangePanel, new TextBox());

            checkBox_Others_Quick_DanTui_AutoHidden_ZuHe_Flag = Add(normalKeyPanel, new CheckBox());
            checkBox_Others_Quick_DanTui_AutoHidden_ZuHe_Flag.Content = "切换到单腿时组合窗口自动隐藏";
            checkBox_Others_Quick_DanTui_AutoHidden_ZuHe_Flag.MouseEnter += checkBox_Others_Quick_DanTui_AutoHidden_ZuHe_Flag_MouseEnter;

            label_Quick_Cancel_By_SystemCode_Key = Add(normalKeyPanel, new Label());
            label_Quick_Cancel_By_SystemCode_Key.Content = "按系统号撤单";
            label_Quick_Cancel_By_SystemCode_Key.MouseEnter += label_Quick_Cancel_By_SystemCode_Key_MouseEnter;

            textBox_Others_Quick_Cancel_By_SystemCode_Key = Add(normalKeyPanel, new TextBox());
            textBox_Others_Quick_Cancel_By_SystemCode_Key.MouseEnter += textBox_Others_Quick_Cancel_By_SystemCode_Key_MouseEnter;

            checkBox_Others_Quick_Trade_Search_KeyChange_Flag = Add(normalKeyPanel, new CheckBox());
            checkBox_Others_Quick_Trade_Search_KeyChange_Flag.Content = "交易查询快捷键切换";
            checkBox_Others_Quick_Trade_Search_KeyChange_Flag.MouseEnter += checkBox_Others_Quick_Trade_Search_KeyChange_Flag_MouseEnter;

            groupBox_Quick_Condition = new GroupBox();
            groupBox_Quick_Condition.Header = "条件单快捷键";
            groupBox_Quick_Condition.MouseEnter += groupBox_Quick_Condition_MouseEnter;
            StackPanel conditionPanel = AddGroup(normalKeyPanel, groupBox_Quick_Condition);

            label_Quick_Condition_CurrPrice = Add(conditionPanel, new Label());
            label_Quick_Condition_CurrPrice.Content = "现价";
            textBox_Others_Quick_Condition_CurrPrice = Add(conditionPanel, new TextBox());
            label_Quick_Condition_Buy = Add(conditionPanel, new Label());
            label_Quick_Condition_Buy.Content = "买价";
            textBox_Others_Quick_Condition_BuyPrice = Add(conditionPanel, new TextBox());
            label_Quick_Condition_Sale = Add(conditionPanel, new Label());
            label_Quick_Condition_Sale.Content = "卖价";
            textBox_Others_Quick_Condition_SalePrice = Add(conditionPanel, new TextBox());
            label_Quick_Condition_MoreThan = Add(conditionPanel, new Label());
            label_Quick_Condition_MoreThan.Content = "大于";
            textBox_Others_Quick_Condition_MoreThan = Add(conditionPanel, new TextBox());
            label_Quick_Condition_LessThan = Add(conditionPanel, new Label());
            label_Quick_Condition_LessThan.Content = "小于";
            textBox_Others_Quick_Condition_LessThan = Add(conditionPanel, new TextBox());

            groupBox_Quick_QingCang = new GroupBox();
            groupBox_Quick_QingCang.Header = "一键清仓";
            groupBox_Quick_QingCang.MouseEnter += groupBox_Quick_QingCang_MouseEnter;
            StackPanel qingCangPanel = AddGroup(normalKeyPanel, groupBox_Quick_QingCang);

            label_Quick_QingCang = Add(qingCangPanel, new Label());
            label_Quick_QingCang.Content = "清仓键";
            textBox_Others_Quick_QingCang = Add(qingCangPanel, new TextBox());
            textBox_Others_Quick_QingCang.TextChanged += textBox_Others_Quick_QingCang_TextChanged;

            label_Quick_QingCang_Price_Type = Add(qingCangPanel, new Label());
            label_Quick_QingCang_Price_Type.Content = "价格类型";
            label_Quick_QingCang_Price_Type.MouseEnter += label_Quick_QingCang_Price_Type_MouseEnter;

            comboBox_Others_Quick_QingCang_Price_Type = Add(qingCangPanel, new ComboBox());
            comboBox_Others_Quick_QingCang_Price_Type.Items.Add(new ComboBoxItem() { Content = "对盘超价" });
            comboBox_Others_Quick_QingCang_Price_Type.Items.Add(new ComboBoxItem() { Content = "挂单超价" });
            comboBox_Others_Quick_QingCang_Price_Type.Items.Add(new ComboBoxItem() { Content = "市价" });
            comboBox_Others_Quick_QingCang_Price_Type.MouseEnter += comboBox_Others_Quick_QingCang_Price_Type_MouseEnter;
            comboBox_Others_Quick_QingCang_Price_Type.SelectionChanged += comboBox_Others_Quick_QingCang_Price_Type_SelectionChanged;

            label_Quick_QingCang_Beyond_Number = Add(qingCangPanel, new Label());
            label_Quick_QingCang_Beyond_Number.Content = "超价点数";
            label_Quick_QingCang_Beyond_Number.MouseEnter += label_Quick_QingCang_Beyond_Number_MouseEnter;

            textBox_Others_Quick_QingCang_Beyond_Number = Add(qingCangPanel, new TextBox());
            textBox_Others_Quick_QingCang_Beyond_Number.MouseEnter += textBox_Others_Quick_QingCang_Beyond_Number_MouseEnter;
            textBox_Others_Quick_QingCang_Beyond_Number.TextChanged += textBox_Others_Quick_QingCang_Beyond_Number_TextChanged;

            scrollBar_Others_Quick_QingCang_Beyond_Number = Add(qingCangPanel, new ScrollBar());
            scrollBar_Others_Quick_QingCang_Beyond_Number.MouseEnter += scrollBar_Others_Quick_QingCang_Beyond_Number_MouseEnter;
            scrollBar_Others_Quick_QingCang_Beyond_Number.Scroll += scrollBar_Others_Quick_QingCang_Beyond_Number_Scroll;

            checkBox_Others_Quick_QingCang_AutoCancel_Flag = Add(qingCangPanel, new CheckBox());
            checkBox_Others_Quick_QingCang_AutoCancel_Flag.Content = "一键清仓时自动撤掉所有挂单";
            checkBox_Others_Quick_QingCang_AutoCancel_Flag.MouseEnter += checkBox_Others_Quick_QingCang_AutoCancel_Flag_MouseEnter;
            checkBox_Others_Quick_QingCang_AutoCancel_Flag.Click += checkBox_Others_Quick_QingCang_AutoCancel_Flag_Click;

            // Automatic price chasing
            tabItem_Auto_ZhuiJia = new TabItem();
            tabItem_Auto_ZhuiJia.Header = "自动追价";
            StackPanel zhuiJiaPanel = AddTab(tabControl1, tabItem_Auto_ZhuiJia);

            groupBox_Auto_ZhuiJia_KaiCang = new GroupBox();
            groupBox_Auto_ZhuiJia_KaiCang.Header = "开仓追价";
            StackPanel zhuiJiaKaiCangPanel = AddGroup(zhuiJiaPanel, groupBox_Auto_ZhuiJia_KaiCang);

            label_Auto_ZhuiJia_KaiCang_Method = Add(zhuiJiaKaiCangPanel, new Label());
            label_Auto_ZhuiJia_KaiCang_Method.Content = "追价方式";
            comboBox_Auto_ZhuiJia_KaiCang_Method = Add(zhuiJiaKaiCangPanel, new ComboBox());
            label_Auto_ZhuiJia_KaiCang_XiaDan_Price = Add(zhuiJiaKaiCangPanel, new Label());
            label_Auto_ZhuiJia_KaiCang_XiaDan_Price.Content = "下单价格";
            comboBox_Auto_ZhuiJia_KaiCang_XiaDan_Price = Add(zhuiJiaKaiCangPanel, new ComboBox());
            label_Auto_ZhuiJia_KaiCang_Beyond_Number = Add(zhuiJiaKaiCangPanel, new Label());
            label_Auto_ZhuiJia_KaiCang_Beyond_Number.Content = "超价点数";
            textBox_Auto_ZhuiJia_KaiCang_Beyond_Number = Add(zhuiJiaKaiCangPanel, new TextBox());
            scrollBar_Auto_ZhuiJia_KaiCang_Beyond_Number = Add(zhuiJiaKaiCangPanel, new ScrollBar());
            scrollBar_Auto_ZhuiJia_KaiCang_Beyond_Number.Scroll += scrollBar_Auto_ZhuiJia_KaiCang_Beyond_Number_Scroll;
            label_Auto_ZhuiJia_KaiCang_Inteval_Time = Add(zhuiJiaKaiCangPanel, new Label());
            label_Auto_ZhuiJia_KaiCang_Inteval_Time.Content = "间隔时间";
            textBox_Auto_ZhuiJia_KaiCang_Inteval_Time = Add(zhuiJiaKaiCangPanel, new TextBox());
            scrollBar_Auto_ZhuiJia_KaiCang_Inteval_Time = Add(zhuiJiaKaiCangPanel, new ScrollBar());
            scrollBar_Auto_ZhuiJia_KaiCang_Inteval_Time.Scroll += scrollBar_Auto_ZhuiJia_KaiCang_Inteval_Time_Scroll;
            label_Auto_ZhuiJia_KaiCang_Inteval_Time_Second = Add(zhuiJiaKaiCangPanel, new Label());
            label_Auto_ZhuiJia_KaiCang_Inteval_Time_Second.Content = "秒";
            label_Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei = Add(zhuiJiaKaiCangPanel, new Label());
            label_Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei.Content = "追价范围";
            textBox_Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei = Add(zhuiJiaKaiCangPanel, new TextBox());
            scrollBar_Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei = Add(zhuiJiaKaiCangPanel, new ScrollBar());
            scrollBar_Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei.Scroll += scrollBar_Auto_ZhuiJia_KaiCang_ZhuiJia_FanWei_Scroll;

            groupBox_Auto_ZhuiJia_PingCang = new GroupBox();
            groupBox_Auto_ZhuiJia_PingCang.Header = "平仓追价";
            StackPanel zhuiJiaPingCangPanel = AddGroup(zhuiJiaPanel, groupBox_Auto_ZhuiJia_PingCang);

            label_Auto_ZhuiJia_PingCang_Method = Add(zhuiJiaPingCangPanel, new Label());
            label_Auto_ZhuiJia_PingCang_Method.Content = "追价方式";
            comboBox_Auto_ZhuiJia_PingCang_Method = Add(zhuiJiaPingCangPanel, new ComboBox());
            label_Auto_ZhuiJia_PingCang_XiaDan_Price = Add(zhuiJiaPingCangPanel, new Label());
            label_Auto_ZhuiJia_PingCang_XiaDan_Price.Content = "下单价格";
            comboBox_Auto_ZhuiJia_PingCang_XiaDan_Price = Add(zhuiJiaPingCangPanel, new ComboBox());
            label_Auto_ZhuiJia_PingCang_Beyond_Number = Add(zhuiJiaPingCangPanel, new Label());
            label_Auto_ZhuiJia_PingCang_Beyond_Number.Content = "超价点数";
            textBox_Auto_ZhuiJia_PingCang_Beyond_Number = Add(zhuiJiaPingCangPanel, new TextBox());
            scrollBar_Auto_ZhuiJia_PingCang_Beyond_Number = Add(zhuiJiaPingCangPanel, new ScrollBar());
            scrollBar_Auto_ZhuiJia_PingCang_Beyond_Number.Scroll += scrollBar_Auto_ZhuiJia_PingCang_Beyond_Number_Scroll;
            label_Auto_ZhuiJia_PingCang_Inteval_Time = Add(zhuiJiaPingCangPanel, new Label());
            label_Auto_ZhuiJia_PingCang_Inteval_Time.Content = "间隔时间";
            textBox_Auto_ZhuiJia_PingCang_Inteval_Time = Add(zhuiJiaPingCangPanel, new TextBox());
            scrollBar_Auto_ZhuiJia_PingCang_Inteval_Time = Add(zhuiJiaPingCangPanel, new ScrollBar());
            scrollBar_Auto_ZhuiJia_PingCang_Inteval_Time.Scroll += scrollBar_Auto_ZhuiJia_PingCang_Inteval_Time_Scroll;
            label_Auto_ZhuiJia_PingCang_Inteval_Time_Second = Add(zhuiJiaPingCangPanel, new Label());
            label_Auto_ZhuiJia_PingCang_Inteval_Time_Second.Content = "秒";
            label_Auto_ZhuiJia_PingCang_ZhuiJia_FanWei = Add(zhuiJiaPingCangPanel, new Label());
            label_Auto_ZhuiJia_PingCang_ZhuiJia_FanWei.Content = "追价范围";
            textBox_Auto_ZhuiJia_PingCang_ZhuiJia_FanWei = Add(zhuiJiaPingCangPanel, new TextBox());
            scrollBar_Auto_ZhuiJia_PingCang_ZhuiJia_FanWei = Add(zhuiJiaPingCangPanel, new ScrollBar());
            scrollBar_Auto_ZhuiJia_PingCang_ZhuiJia_FanWei.Scroll += scrollBar_Auto_ZhuiJia_PingCang_ZhuiJia_FanWei_Scroll;

            checkBox_Auto_ZhuiJia_Quick_TaoLi_Auto_ZhuiJia_Flag = Add(zhuiJiaPanel, new CheckBox());
            checkBox_Auto_ZhuiJia_Quick_TaoLi_Auto_ZhuiJia_Flag.Content = "快速套利自动追价";

            // Risk control
            tabItem_Risk = new TabItem();
            tabItem_Risk.Header = "风险控制";
            StackPanel riskPanel = AddTab(tabControl1, tabItem_Risk);

            checkBox_Risk_XiaDan_Clear_MaiMai_Flag = Add(riskPanel, new CheckBox());
            checkBox_Risk_XiaDan_Clear_MaiMai_Flag.Content = "下单后清空买卖方向";
            checkBox_Risk_Quick_XiaDan_Confirm_Flag = Add(riskPanel, new CheckBox());
            checkBox_Risk_Quick_XiaDan_Confirm_Flag.Content = "快速下单需要确认";
            checkBox_Risk_Cancel_Confirm_Flag = Add(riskPanel, new CheckBox());
            checkBox_Risk_Cancel_Confirm_Flag.Content = "回车撤单需要确认";
            checkBox_Risk_Beyond_Protect_Flag = Add(riskPanel, new CheckBox());
            checkBox_Risk_Beyond_Protect_Flag.Content = "超价保护";
            checkBox_Risk_XiaDan_Hidden_No_XiaDan_Flag = Add(riskPanel, new CheckBox());
            checkBox_Risk_XiaDan_Hidden_No_XiaDan_Flag.Content = "下单栏隐藏时不能下单";

            label19 = Add(riskPanel, new Label());
            label19.Content = "开仓价格范围";
            textBox_Risk_Quick_KaiCang_Price_FanWei = Add(riskPanel, new TextBox());
            scrollBar_Risk_Quick_KaiCang_Price_FanWei = Add(riskPanel, new ScrollBar());
            scrollBar_Risk_Quick_KaiCang_Price_FanWei.Scroll += scrollBar_Risk_Quick_KaiCang_Price_FanWei_Scroll;
            label20 = Add(riskPanel, new Label());
            label20.Content = "点";

            label21 = Add(riskPanel, new Label());
            label21.Content = "平仓价格范围";
            textBox_Risk_Quick_PingCang_Price_FanWei = Add(riskPanel, new TextBox());
            scrollBar_Risk_Quick_PingCang_Price_FanWei = Add(riskPanel, new ScrollBar());
            scrollBar_Risk_Quick_PingCang_Price_FanWei.Scroll += scrollBar_Risk_Quick_PingCang_Price_FanWei_Scroll;
            label22 = Add(riskPanel, new Label());
            label22.Content = "点";

            label23 = Add(riskPanel, new Label());
            label23.Content = "开仓委托价格范围";
            textBox_Risk_Quick_KaiCang_WeiTuo_Curr_Price_FanWei = Add(riskPanel, new TextBox());
            scrollBar_Risk_Quick_KaiCang_WeiTuo_Curr_Price_FanWei = Add(riskPanel, new ScrollBar());
            scrollBar_Risk_Quick_KaiCang_WeiTuo_Curr_Price_FanWei.Scroll += scrollBar_Risk_Quick_KaiCang_WeiTuo_Curr_Price_FanWei_Scroll;
            label24 = Add(riskPanel, new Label());
            label24.Content = "点";

            label25 = Add(riskPanel, new Label());
            label25.Content = "平仓委托价格范围";
            textBox_Risk_Quick_PingCang_WeiTuo_Curr_Price_FanWei = Add(riskPanel, new TextBox());
            scrollBar_Risk_Quick_PingCang_WeiTuo_Curr_Price_FanWei = Add(riskPanel, new ScrollBar());
            scrollBar_Risk_Quick_PingCang_WeiTuo_Curr_Price_FanWei.Scroll += scrollBar_Risk_Quick_PingCang_WeiTuo_Curr_Price_FanWei_Scroll;
            label26 = Add(riskPanel, new Label());
            label26.Content = "点";

            label27 = Add(riskPanel, new Label());
            label27.Content = "单笔最大委托数量";
            textBox_Risk_Quick_XiaDan_Max_Number = Add(riskPanel, new TextBox());
            scrollBar_Quick_XiaDan_Max_Number = Add(riskPanel, new ScrollBar());
            scrollBar_Quick_XiaDan_Max_Number.Scroll += scrollBar_Quick_XiaDan_Max_Number_Scroll;
            label28 = Add(riskPanel, new Label());
            label28.Content = "手";

            button_Confirm = Add(bottomPanel, new Button());
            button_Confirm.Content = "确定";
            button_Confirm.Click += button_Confirm_Click;

            button_Cancel = Add(bottomPanel, new Button());
            button_Cancel.Content = "取消";
            button_Cancel.Click += button_Cancel_Click;

            textBlock_Hint = Add(bottomPanel, new TextBlock());

            Content = root;
        }
    }
}
