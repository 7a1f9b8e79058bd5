/*
 * Provides a WPF window where the current user fills in and submits a money application, then sees
 * it in a grid of applications. On load it takes the owning MainWindow, styles the grid from its
 * settings, and fills the bank fields from it. It lists only currencies found in the owner's
 * ZiJinDataList and asks the server for the existing applications. The amount box strips
 * separators on focus, filters keys while typing and reformats on blur. On submit a local display
 * row is put at the top of the grid before the request is sent through the owner. Every handler
 * catches its exceptions and hands them to logException.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using CybeRa.bean;
using CybeRa.common;
using System.Linq;
using CommonClassLib;

namespace CybeRa {
    /// <summary>
    /// Moneyapply.xaml 的交互逻辑
    /// </summary>
    public partial class MoneyApply : Window {
        /// <summary>
        /// Raises PropertyChanged for the given name, doing nothing when no handler is attached.
        /// </summary>
        private void OnPropertyChanged(String propertyName) {
            if (PropertyChanged != null)

                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Set from Owner in Window_Loaded and null before then; most methods read it without a
        /// check, so they depend on that load step having run.
        /// </summary>
        private MainWindow mainWin;
        private ObservableCollection<MoneyApplyDisplayInfo> MoneyApplyDataList;
        /// <summary>
        /// Raises a change notification only when a different collection reference is assigned;
        /// initData also binds the grid to the new collection directly.
        /// </summary>
        public ObservableCollection<MoneyApplyDisplayInfo> moneyApplyDataList {
            get { return MoneyApplyDataList; }
            set {
                if (MoneyApplyDataList != value) {
                    MoneyApplyDataList = value;
                    OnPropertyChanged("moneyApplyDataList");
                }
            }
        }

        /// <summary>
        /// Rebuilt in each initData run as the subset of MainWindow.currencyList whose currencyNo
        /// appears in the owner's ZiJinDataList; it is the currency combo's ItemsSource.
        /// </summary>
        public List<CommonClassLib.CurrencyInfo> currencyList = new List<CommonClassLib.CurrencyInfo>();

        public MoneyApply() {
            InitializeComponent();
        }


        /// <summary>
        /// Both controls are null-checked because SelectionChanged can fire while
        /// InitializeComponent is still creating controls. The in-method combo is enabled only when
        /// the selected item's Content text equals Constants.MONEY_APPLY_TYPE_IN. An item that is
        /// not a ComboBoxItem makes the cast null, and the resulting exception is logged.
        /// </summary>
        private void comboBox_Type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                if (comboBox_InMethod != null && comboBox_Type != null) {
                    if ((comboBox_Type.SelectedItem as ComboBoxItem).Content.ToString() == Constants.MONEY_APPLY_TYPE_IN) {
                        comboBox_InMethod.IsEnabled = true;
                    }
                    else {
                        comboBox_InMethod.IsEnabled = false;
                    }
                }
            }
            catch (Exception ex) {
                logException(ex);
            }
        }
        /// <summary>
        /// Removes thousands separators so the user edits the bare number; textBox_Money_LostFocus
        /// puts them back.
        /// </summary>
        private void textBox_Money_GotFocus(object sender, RoutedEventArgs e) {
            try {
                if (sender != null) {
                    TextBox txb = sender as TextBox;
                    txb.Text = txb.Text.Replace(",", "");
                }
            }
            catch (Exception ex) {
                logException(ex);
            }
        }
        /// <summary>
        /// 仅输入小写
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Money_KeyDown(object sender, KeyEventArgs e) {
            // Accepts numpad digits and the numpad decimal key, or top-row digits and OemPeriod
            // without Shift; every other key reaching this handler is swallowed.
            try {
                if (sender != null) {
                    TextBox txb = sender as TextBox;
                    if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Decimal) {
                        // Once a period is present, a second period is refused, and a digit is
                        // refused when the caret sits more than two places past the period.
                        if (txb.Text.Contains("."))
                        {
                            if (e.Key == Key.Decimal)
                            {
                                e.Handled = true;
                                return;
                            }
                            int ds = txb.Text.IndexOf(".");
                            int dx = txb.CaretIndex;
                            // Example: text "12.34" has its period at index 2, so with the caret
                            // at 5 the check is 5 > 4 and the key is dropped, while a caret at 4
                            // is let through.
                            if (dx > ds + 2)
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                        e.Handled = false;
                    }
                    else if ((e.Key >= Key.D0 && e.Key <= Key.D9 || e.Key == Key.OemPeriod) && !(e.KeyboardDevice.Modifiers == ModifierKeys.Shift)) {
                        if (txb.Text.Contains("."))
                        {
                            if(e.Key == Key.OemPeriod)
                            {
                                e.Handled = true;
                                return;
                            }
                            int ds = txb.Text.IndexOf(".");
                            int dx = txb.CaretIndex;
                            if(dx > ds + 2)
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                        e.Handled = false;
                    }
                    else {
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex) {
                logException(ex);
            }
        }
        private void textBox_Money_LostFocus(object sender, RoutedEventArgs e) {
            try {
                if (sender != null) {
                    TextBox txb = sender as TextBox;
                    // Empty text is left as is, so an empty box stays empty and checkData later
                    // rejects it.
                    if (txb.Text.Length > 0) {
                        try {
                            // Parses and formats with the current culture. Under a culture with
                            // comma grouping and a period decimal, "1234.5" becomes "1,234.50".
                            // Text that does not parse is left unchanged without logging.
                            decimal _money = decimal.Parse(txb.Text);
                            txb.Text = _money.ToString("#,##0.00");
                        }
                        catch (Exception) { }
                    }
                }
            }
            catch (Exception ex) {
                logException(ex);
            }
        }
        private void textBox_Money_TextChanged(object sender, TextChangedEventArgs e) {
            try {
                if (sender != null && label_Money != null) {
                    // Reads textBox_Money rather than the sender, and is guarded because the label
                    // may not exist yet when the event first fires during initialization.
                    label_Money.Text = Utils.SplikDocAndNum(textBox_Money.Text.Trim());
                }
            }
            catch (Exception ex) {
                logException(ex);
            }
        }

        private void button_Apply_Click(object sender, RoutedEventArgs e) {
            try {
                // Nothing is built or sent unless checkData accepts the amount.
                if (checkData()) {
                    NetInfo _netInfo = new NetInfo();
                    _netInfo.code = CommonClassLib.CommandCode.MoneyApply;
                    MoneyApplyInfo applyInfo = new MoneyApplyInfo();
                    applyInfo.clientNo = mainWin.currentUser;
                    applyInfo.currencyNo = comboBox_Currency.SelectedValue.ToString();
                    // Each of these combos keeps the code sent to the server in its ComboBoxItem
                    // DataContext. The visible text is not used.
                    applyInfo.inMethod = (comboBox_InMethod.SelectedItem as ComboBoxItem).DataContext.ToString();
                    applyInfo.memo = textBox_Memo.Text;
                    // Commas added by the lost-focus formatting are removed before the amount is
                    // converted.
                    applyInfo.money = Utils.PaseDecimal(textBox_Money.Text.Replace(",", ""));
                    applyInfo.moneyUsing = (comboBox_Use.SelectedItem as ComboBoxItem).DataContext.ToString();
                    applyInfo.type = (comboBox_Type.SelectedItem as ComboBoxItem).DataContext.ToString();
                    // The request carries the application as the string produced by MyToString.
                    _netInfo.infoT = applyInfo.MyToString();

                    MoneyApplyDisplayInfo displayInfo = new MoneyApplyDisplayInfo();
                    // The display row turns the sent codes back into display text through the
                    // Utils lookups. It starts with status code "S" and an empty sequenceNo, since
                    // the server has not answered yet.
                    displayInfo.applyStatus = Utils.getApplyStatusByCode("S");
                    displayInfo.clientNo = applyInfo.clientNo;
                    displayInfo.currencyNo = applyInfo.currencyNo;
                    displayInfo.inAccountNo = mainWin.currentCompanyBankAccountNo;
                    displayInfo.inBankName = mainWin.currentCompanyBankName;
                    displayInfo.inUserName = mainWin.currentCompanyName;
                    displayInfo.inMethod = Utils.getInMethodByCode(applyInfo.inMethod);
                    displayInfo.memo = applyInfo.memo;
                    displayInfo.money = applyInfo.money;
                    displayInfo.moneyUsing = Utils.getMoneyUsingByCode(applyInfo.moneyUsing);
                    displayInfo.outAccountNo = mainWin.currentUserBankAccountNo;
                    displayInfo.outBankName = mainWin.currentUserBankName;
                    displayInfo.sequenceNo = "";
                    displayInfo.type = Utils.getInOutTypeByCode(applyInfo.type);

                    // Row colours come from the owner's brushes, the same ones initData puts into
                    // the window resources.
                    displayInfo.headerBackColor = mainWin.other_brush_back_header;
                    displayInfo.headerFontColor = mainWin.other_brush_font_header;
                    displayInfo.dataBackColor = mainWin.other_brush_back_data;
                    displayInfo.dataFontColor = mainWin.other_brush_font_data;

                    // Inserted at index 0 before sending, so the new application shows at the top
                    // of the grid even before any reply.
                    moneyApplyDataList.Insert(0, displayInfo);

                    mainWin.SendData(_netInfo);

                    // Resets the inputs to their defaults and switches to tab 0, the tab that
                    // holds the grid.
                    clearDataInput();
                    tabControl_moneyApply.SelectedIndex = 0;
                }
            }
            catch (Exception ex) {
                logException(ex);
            }
        }
        public void showMessage(string msg) {
            try {
                // Uses the Windows Forms message box, not the WPF one used by checkData.
                System.Windows.Forms.MessageBox.Show(msg, "提示信息");
            }
            catch (Exception ex) {
                logException(ex);
            }
        }
        private void clearDataInput() {
            try {
                // Sets the default selections, per the note in initData. Changing comboBox_Type
                // here can fire its SelectionChanged handler, which then enables or disables the
                // in-method combo.
                comboBox_Currency.SelectedIndex = 0;
                comboBox_InMethod.SelectedIndex = 0;
                comboBox_Type.SelectedIndex = 1;
                comboBox_Use.SelectedIndex = 0;
                textBox_Memo.Text = "";
                textBox_Money.Text = "";
                label_Money.Text = "";
            }
            catch (Exception ex) {
                logException(ex);
            }
        }
        /// <summary>
        /// Checks run in order: not empty, numeric, greater than zero, at most 9,000,000,000. The
        /// first failure shows its error and returns false. Any exception also returns false.
        /// </summary>
        private bool checkData() {
            try {
                if (textBox_Money.Text.Trim().Length == 0) {
                    MessageBox.Show("资金额度不能为空！", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                decimal _money = 0;
                // decimal.TryParse with its default style allows group separators, so a formatted
                // value like "1,234.50" passes here.
                if (!decimal.TryParse(textBox_Money.Text.Trim(), out _money)) {
                    MessageBox.Show("资金额度必须是数字！", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                if (_money <= 0) {
                    MessageBox.Show("资金额度必须大于零！", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                // The bound is inclusive: 9000000000 passes and 9000000000.01 is refused.
                if (_money > 9000000000M) {
                    MessageBox.Show("资金额度必须小于90亿！", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                return true;
            }
            catch (Exception ex) {
                logException(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes the exception to the owner's log at SYSTEMERROR. Before Window_Loaded sets
        /// mainWin this does nothing. Any failure while logging is swallowed so a handler's catch
        /// block cannot throw.
        /// </summary>
        private void logException(Exception ex) {
            try {
                if (mainWin != null) {
                    mainWin.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                }
            }
            catch (Exception es) { es.GetHashCode(); }
        }

        private void initData() {
            try {
                FontStyleConverter fontStyleConverter = new FontStyleConverter();
                FontWeightConverter fontWeightConverter = new FontWeightConverter();
                FontFamilyConverter fontFamilyConverter = new FontFamilyConverter();

                // Puts the owner's brushes into the window resources under these keys, for any
                // XAML that refers to them.
                this.Resources["other_Header_BackColor"] = mainWin.other_brush_back_header;
                this.Resources["other_Header_FontColor"] = mainWin.other_brush_font_header;
                this.Resources["other_Data_BackColor"] = mainWin.other_brush_back_data;
                this.Resources["other_Data_FontColor"] = mainWin.other_brush_font_data;

                // Row height, header height and font size come from strings in the owner's
                // fenggeInfo, converted with Utils.PaseDouble.
                dataGrid_MoneyAllpyList.RowHeight = Utils.PaseDouble(mainWin.fenggeInfo.other_Line_Height);
                dataGrid_MoneyAllpyList.ColumnHeaderHeight = Utils.PaseDouble(mainWin.fenggeInfo.other_Line_Height);
                dataGrid_MoneyAllpyList.FontSize = Utils.PaseDouble(mainWin.fenggeInfo.other_Font_Size);
                dataGrid_MoneyAllpyList.FontFamily = (System.Windows.Media.FontFamily)fontFamilyConverter.ConvertFromString(mainWin.fenggeInfo.other_Font_Name);
                // The grid is bold only when the font type is exactly "Bold"; any other value
                // gives normal weight. The style is normal in both branches.
                if (mainWin.fenggeInfo.other_Font_Type.Equals("Bold")) {
                    dataGrid_MoneyAllpyList.FontWeight = (FontWeight)fontWeightConverter.ConvertFromString(mainWin.fenggeInfo.other_Font_Type);
                    dataGrid_MoneyAllpyList.FontStyle = (FontStyle)fontStyleConverter.ConvertFromString("Normal");
                }
                else {
                    dataGrid_MoneyAllpyList.FontWeight = (FontWeight)fontWeightConverter.ConvertFromString("Normal");
                    dataGrid_MoneyAllpyList.FontStyle = (FontStyle)fontStyleConverter.ConvertFromString("Normal");
                }

                dataGrid_MoneyAllpyList.ColumnHeaderStyle = this.Resources["Other_Header_Center"] as Style;

                TextBox_InAccountNo.Text = mainWin.currentCompanyBankAccountNo;
                TextBox_InBankName.Text = mainWin.currentCompanyBankName;
                TextBox_InUserName.Text = mainWin.currentCompanyName;
                TextBox_OutAccountNo.Text = mainWin.currentUserBankAccountNo;
                TextBox_OutBankName.Text = mainWin.currentUserBankName;

                // Clearing first keeps a repeat call from adding duplicate currencies.
                currencyList.Clear();
                for (int i = 0; i < MainWindow.currencyList.Count; i++) {
                    if (mainWin.ZiJinDataList.FirstOrDefault(p => p.currencyNo == MainWindow.currencyList[i].currencyNo) != null) {
                        currencyList.Add(MainWindow.currencyList[i]);
                    }
                }
                comboBox_Currency.ItemsSource = currencyList;
                comboBox_Currency.DisplayMemberPath = "currencyNo";
                comboBox_Currency.SelectedValuePath = "currencyNo";
                // Selects the first allowed currency. If none qualify the list is empty and
                // nothing is selected.
                comboBox_Currency.SelectedIndex = 0;

                // The collection is created and bound before the request goes out, so the grid has
                // a list to show before the reply is handled.
                moneyApplyDataList = new ObservableCollection<MoneyApplyDisplayInfo>();
                dataGrid_MoneyAllpyList.ItemsSource = moneyApplyDataList;
                reqMoneyApplyList();
                //申请的默认选项（出金、现金、转账）
                clearDataInput();
                // Opens on tab 1 after load, whereas a successful submit switches to tab 0.
                tabControl_moneyApply.SelectedIndex = 1;
            }
            catch (Exception ex) {
                logException(ex);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            try {
                // The window expects a MainWindow as Owner. With any other owner mainWin stays
                // null, initData throws, and the exception is caught but not written, because
                // logException needs mainWin.
                mainWin = this.Owner as MainWindow;
                initData();
                // Applies the shared window and button colours to the window's root Grid.
                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
                // Called with null arguments only to paint the tab headers for the current
                // selection; the handler does not use its arguments.
                tabControl_moneyApply_SelectionChanged(null, null);
            }
            catch (Exception ex) {
                logException(ex);
            }
        }

        /// <summary>
        /// Sends a GetMoneyApplyList request for the current user through the owner. This method
        /// only sends the request; the reply is not handled here.
        /// </summary>
        private void reqMoneyApplyList() {
            try {
                if (mainWin != null) {
                    NetInfo _netInfo = new NetInfo();
                    _netInfo.code = CommonClassLib.CommandCode.GetMoneyApplyList;
                    _netInfo.accountNo = mainWin.currentUser;
                    mainWin.SendData(_netInfo);
                }
            }
            catch (Exception ex) {
                logException(ex);
            }
        }

        private void button_frushData_Click(object sender, RoutedEventArgs e) {
            try {
                // Clearing also drops rows added locally by submits before the list is requested
                // again.
                moneyApplyDataList.Clear();
                reqMoneyApplyList();
            }
            catch (Exception ex) {
                logException(ex);
            }
        }
        private void button_close_Click(object sender, RoutedEventArgs e) {
            try {
                this.Close();
            }
            catch (Exception ex) {
                logException(ex);
            }
        }

        private void tabControl_moneyApply_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                FontWeightConverter fontWeightConverter = new FontWeightConverter();
                // Assumes the tab control has exactly two TabItems at indexes 0 and 1. The
                // selected tab gets the selected foreground in bold. The other gets the normal
                // foreground, the window background and normal weight.
                if (tabControl_moneyApply.SelectedIndex == 0) {
                    (tabControl_moneyApply.Items[0] as TabItem).Foreground = Constants.tabControl_Foreground_Selected;
                    (tabControl_moneyApply.Items[0] as TabItem).FontWeight = System.Windows.FontWeights.Bold;
                    (tabControl_moneyApply.Items[1] as TabItem).Foreground = Constants.tabControl_Foreground;
                    (tabControl_moneyApply.Items[1] as TabItem).Background = Constants.window_Background;
                    (tabControl_moneyApply.Items[1] as TabItem).FontWeight = System.Windows.FontWeights.Normal;
                }
                else {
                    (tabControl_moneyApply.Items[1] as TabItem).Foreground = Constants.tabControl_Foreground_Selected;
                    (tabControl_moneyApply.Items[1] as TabItem).FontWeight = System.Windows.FontWeights.Bold;
                    (tabControl_moneyApply.Items[0] as TabItem).Foreground = Constants.tabControl_Foreground;
                    (tabControl_moneyApply.Items[0] as TabItem).Background = Constants.window_Background;
                    (tabControl_moneyApply.Items[0] as TabItem).FontWeight = System.Windows.FontWeights.Normal;
                }
            }
            catch (Exception ex) {
                logException(ex);
            }
        }

        /// <summary>
        /// Highlights a tab under the mouse only when it is not selected, so the selected tab keeps
        /// the colours from the selection handler.
        /// </summary>
        private void TabItem_MouseEnter(object sender, MouseEventArgs e) {
            try {
                if (sender == null || !(sender is TabItem))
                    return;
                TabItem temp = sender as TabItem;
                if (!temp.IsSelected) {
                    temp.Background = Brushes.LightGray;
                    temp.Foreground = Brushes.Black;
                }
            }
            catch (Exception ex) {
                logException(ex);
            }
        }

        /// <summary>
        /// Restores the same unselected colours that tabControl_moneyApply_SelectionChanged
        /// applies, so hovering leaves no trace.
        /// </summary>
        private void TabItem_MouseLeave(object sender, MouseEventArgs e) {
            try {
                if (sender == null || !(sender is TabItem))
                    return;
                TabItem temp = sender as TabItem;
                if (!temp.IsSelected) {
                    temp.Background = Constants.window_Background;
                    temp.Foreground = Constants.tabControl_Foreground;
                }
            }
            catch (Exception ex) {
                logException(ex);
            }
        }

        

        
    }
}
