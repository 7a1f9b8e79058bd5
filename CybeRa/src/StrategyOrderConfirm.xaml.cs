/*
 * A WPF confirmation dialog that shows one WeiTuoInfo order and a grid of strategy detail rows.
 * The rows are copies of the matching entry in the owner's strategySelfDefineList, with each row's
 * direction flipped when the order is not a buy. Grid colours, fonts and heights come from the
 * owner's fenggeInfo. The owner must be a MainWindow and must be set before initData or Loaded
 * runs. Otherwise mainWin stays null, lookups throw, and logException drops the error. The buy
 * button sets result, and Window_Closing copies result into DialogResult, which the caller reads
 * after ShowDialog returns.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;
using CybeRa.common;
using CybeRa.bean;

namespace CybeRa
{
    /// <summary>
    /// StrategyOrderConfirm.xaml 的交互逻辑
    /// </summary>
    public partial class StrategyOrderConfirm : Window
    {
        /// <summary>
        /// Owning main window. It supplies strategy definitions, style settings and exception
        /// logging, and is resolved lazily from Owner.
        /// </summary>
        public MainWindow mainWin = null;
        public String modalName = "CybeRa";
        public String className = "StrategyOrderConfirm";
        /// <summary>
        /// Becomes true only in Button_buy_Click. Closing by any other path leaves it false, so the
        /// caller sees DialogResult false.
        /// </summary>
        public Boolean result = false;
        /// <summary>
        /// Per-dialog copies of the strategy rows. The grid binds to this collection, so rows added
        /// by initData before or after Loaded still appear.
        /// </summary>
        public ObservableCollection<StrategyDetailDef> selfList = new ObservableCollection<StrategyDetailDef>();
        public StrategyOrderConfirm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once the window is shown. It resolves the owner, styles the grid and binds
        /// selfList, so the owner must already be set.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (mainWin == null)
                {
                    mainWin = this.Owner as MainWindow;
                }

                // Styling reads mainWin.fenggeInfo, so it must run after mainWin is resolved
                // above.
                setDataGridDisplay();

                dataGrid_WeiTuo.ItemsSource = selfList;

                DataGridLengthConverter DataGridLengthConverter = new System.Windows.Controls.DataGridLengthConverter();
                // "Auto" sizes each column to its content and header instead of using a fixed
                // width.
                DataGridLength dataGridLength = (DataGridLength)DataGridLengthConverter.ConvertFromString("Auto");
                dataGrid_WeiTuo.ColumnWidth = dataGridLength;
                // Applies the width to columns that already exist as well, because ColumnWidth
                // alone does not override a width a column already has.
                for (int i = 0; i < dataGrid_WeiTuo.Columns.Count; i++)
                {
                    dataGrid_WeiTuo.Columns[i].Width = dataGridLength;
                }
                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Forwards to the owner's logger. With no owner, the exception is silently discarded.
        /// </summary>
        public void logException(Exception ex)
        {
            if (this.mainWin != null)
            {
                this.mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Fills the order fields and builds selfList from the strategy combination whose fKeyId
        /// equals weituo.strategyId. A null weituo, or no matching combination, leaves the dialog
        /// blank with an empty grid.
        /// </summary>
        public void initData(WeiTuoInfo weituo)
        {
            try
            {
                if (mainWin == null)
                {
                    // Needed here too, because initData can be called before Loaded. If Owner is
                    // not a MainWindow, the lookup below throws and the error is lost.
                    mainWin = this.Owner as MainWindow;
                }
                if (weituo != null)
                {
                    StrategyCombination strategyCombination = mainWin.strategySelfDefineList.FirstOrDefault(p => p.fKeyId == weituo.strategyId);
                    if (strategyCombination == null) return;
                    TextBox_Heyue.Text = weituo.code;
                    textBox_name.Text = weituo.name;
                    textBox_buysale.Text = weituo.buySale;
                    // The background colour signals direction: pink for a buy order, green for
                    // anything else.
                    if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        Background = Brushes.LightPink;
                    }
                    else
                    {
                        Background = Brushes.LightGreen;
                    }
                    textBox_addreduce.Text = weituo.addReduce;
                    textBox_orderType.Text = weituo.orderType;
                    textBox_orderPrice.Text = weituo.tradePrice;
                    textBox_orderNum.Text = weituo.tradeNumber;
                    // A maximum of zero or less shows an empty box. For example, maxNum 0 gives ""
                    // and maxNum 5 gives "5".
                    textBox_maxNum.Text = strategyCombination.maxNum > 0 ? strategyCombination.maxNum.ToString() : "";
                    foreach (StrategyDetailDef sd in strategyCombination.selfList)
                    {
                        // Builds a fresh object rather than reusing sd, so the direction flip
                        // below does not alter the stored strategy definition.
                        StrategyDetailDef sdnew = new StrategyDetailDef();
                        sdnew.code = sd.code;
                        sdnew.codeName = sd.codeName;
                        sdnew.mainRange = sd.mainRange;
                        sdnew.orderMethod = sd.orderMethod;
                        sdnew.orderType = sd.orderType;
                        sdnew.priceTolerance = sd.priceTolerance;
                        sdnew.quantity = sd.quantity;
                        sdnew.safeDeep = sd.safeDeep;
                        // A buy order keeps each row's direction as defined. Any other order
                        // reverses it. For example, for a sale order, a row defined as buy becomes
                        // sale, and a row defined as sale becomes buy.
                        if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            sdnew.SaleBuy = sd.SaleBuy;
                        }
                        else
                        {
                            if (sd.SaleBuy == Constants.TRADE_BUYSALE_BUY)
                            {
                                sdnew.SaleBuy = Constants.TRADE_BUYSALE_SALE;
                            }
                            else
                            {
                                // Any SaleBuy value other than the buy constant, including null or
                                // unexpected text, is mapped to buy.
                                sdnew.SaleBuy = Constants.TRADE_BUYSALE_BUY;
                            }
                        }
                        sdnew.SuportQuantity = sd.SuportQuantity;
                        sdnew.TimerOrder = sd.TimerOrder;
                        sdnew.TimerPingCang = sd.TimerPingCang;
                        sdnew.ZhiSunOrder = sd.ZhiSunOrder;
                        sdnew.TimerOrderPriceBeyondNum = sd.TimerOrderPriceBeyondNum;
                        sdnew.TimerOrderPrice = sd.TimerOrderPrice;
                        sdnew.TimerOrderPriceTriggerNum = sd.TimerOrderPriceTriggerNum;
                        selfList.Add(sdnew);
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }


        /// <summary>
        /// Translates the owner's style strings into brushes, fonts and sizes for the grid. A value
        /// the converters cannot parse throws, and the remaining steps are skipped.
        /// </summary>
        public void setDataGridDisplay()
        {
            try
            {
                /* 行情列表创建 */
                FengGeInfo fengGeInfo = this.mainWin.fenggeInfo;
                BrushConverter bc = new System.Windows.Media.BrushConverter();
                System.Windows.Media.Brush data_FontColor = (System.Windows.Media.Brush)bc.ConvertFromString(fengGeInfo.hangQing_Font_Color_Data);
                System.Windows.Media.Brush data_BackColor = (System.Windows.Media.Brush)bc.ConvertFromString(fengGeInfo.hangQing_BackColor_Data);
                System.Windows.Media.Brush header_FontColor = (System.Windows.Media.Brush)bc.ConvertFromString(fengGeInfo.hangQing_Font_Color_Header);
                System.Windows.Media.Brush header_BackColor = (System.Windows.Media.Brush)bc.ConvertFromString(fengGeInfo.hangQing_BackColor_Header);


                /* 其他表格样式创建 */
                System.Windows.Media.Brush other_data_FontColor = (System.Windows.Media.Brush)bc.ConvertFromString(fengGeInfo.other_Font_Color_Data);
                System.Windows.Media.Brush other_data_BackColor = (System.Windows.Media.Brush)bc.ConvertFromString(fengGeInfo.other_BackColor_Data);
                System.Windows.Media.Brush other_header_FontColor = (System.Windows.Media.Brush)bc.ConvertFromString(fengGeInfo.other_Font_Color_Header);
                System.Windows.Media.Brush other_header_BackColor = (System.Windows.Media.Brush)bc.ConvertFromString(fengGeInfo.other_BackColor_Header);

                /*转换控件*/
                System.Windows.FontStyleConverter fontStyleConverter = new System.Windows.FontStyleConverter();
                System.Windows.FontWeightConverter fontWeightConverter = new System.Windows.FontWeightConverter();
                System.Windows.Media.FontFamilyConverter fontFamilyConverter = new System.Windows.Media.FontFamilyConverter();


                /*设置画刷资源*/
                this.Resources["hangqing_Header_BackColor"] = header_BackColor;
                this.Resources["hangqing_Header_FontColor"] = header_FontColor;
                this.Resources["hangqing_Data_BackColor"] = data_BackColor;
                this.Resources["hangqing_Data_FontColor"] = data_FontColor;
                this.Resources["other_Header_BackColor"] = other_header_BackColor;
                this.Resources["other_Header_FontColor"] = other_header_FontColor;
                this.Resources["other_Data_BackColor"] = other_data_BackColor;
                this.Resources["other_Data_FontColor"] = other_data_FontColor;

                // Rows and the column header share the same height setting.
                this.dataGrid_WeiTuo.RowHeight = Utils.PaseDouble(fengGeInfo.other_Line_Height);
                this.dataGrid_WeiTuo.ColumnHeaderHeight = Utils.PaseDouble(fengGeInfo.other_Line_Height);
                this.dataGrid_WeiTuo.FontSize = Utils.PaseDouble(fengGeInfo.other_Font_Size);
                this.dataGrid_WeiTuo.FontFamily = (System.Windows.Media.FontFamily)fontFamilyConverter.ConvertFromString(fengGeInfo.other_Font_Name);
                // Only the exact, case-sensitive string "Bold" makes the grid bold. Every other
                // value gives normal weight, and the font style is normal in both cases.
                if (fengGeInfo.other_Font_Type.Equals("Bold"))
                {
                    this.dataGrid_WeiTuo.FontWeight = (System.Windows.FontWeight)fontWeightConverter.ConvertFromString(fengGeInfo.other_Font_Type);
                    this.dataGrid_WeiTuo.FontStyle = (System.Windows.FontStyle)fontStyleConverter.ConvertFromString("Normal");
                }
                else
                {
                    this.dataGrid_WeiTuo.FontWeight = (System.Windows.FontWeight)fontWeightConverter.ConvertFromString("Normal");
                    this.dataGrid_WeiTuo.FontStyle = (System.Windows.FontStyle)fontStyleConverter.ConvertFromString("Normal");
                }
                // If no resource has this key, the cast yields null and the grid falls back to its
                // default header style.
                this.dataGrid_WeiTuo.ColumnHeaderStyle = this.Resources["Other_Header_Center"] as System.Windows.Style;
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }

        /// <summary>
        /// The confirm action. It records acceptance before closing so that Window_Closing can pass
        /// it on.
        /// </summary>
        private void Button_buy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                result = true;
                Close();
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }

        /// <summary>
        /// Setting DialogResult is only allowed on a window opened with ShowDialog. When the window
        /// was opened any other way, the resulting exception is caught and logged.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                this.DialogResult = result;
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }
    }
}
