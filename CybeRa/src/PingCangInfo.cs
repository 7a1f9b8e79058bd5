/*
 * Holds one grid row of closing-trade data as plain string properties, together with seven brush
 * dependency properties for header, data and cell colours. Because it calls GetValue and SetValue,
 * ColorModel must derive from DependencyObject. Changes to the brushes therefore reach WPF
 * bindings through the property system. The string fields are auto-properties and raise no change
 * notification of their own.
 */
using System.Windows;
using System.Windows.Media;

namespace CybeRa
{
    /// <summary>
    /// Every brush property below wraps a DependencyProperty registered with PingCangInfo as its
    /// owner and with no metadata, so it reads null until a value is set.
    /// </summary>
    public class PingCangInfo:ColorModel
    {
        #region 表格样式设置

        /// <summary>
        /// 表格头部背景色
        /// </summary>
        public Brush headerBackColor
        {
            // The wrapper only forwards to GetValue and SetValue. Bindings and styles write the
            // dependency property directly, so logic added to this setter would be skipped in
            // those cases.
            get { return (Brush)GetValue(headerBackColorProperty); }
            set { SetValue(headerBackColorProperty, value); }
        }
        /// <summary>
        /// The name given to Register must match the wrapper property's name, or XAML and bindings
        /// that use "headerBackColor" will not resolve it.
        /// </summary>
        public static DependencyProperty headerBackColorProperty = DependencyProperty.Register("headerBackColor", typeof(Brush), typeof(PingCangInfo));

        /// <summary>
        /// 表格头部字体色
        /// </summary>
        public Brush headerFontColor
        {
            get { return (Brush)GetValue(headerFontColorProperty); }
            set { SetValue(headerFontColorProperty, value); }
        }
        public static DependencyProperty headerFontColorProperty= DependencyProperty.Register("headerFontColor", typeof(Brush), typeof(PingCangInfo));


        /// <summary>
        /// 表格数据背景色
        /// </summary>
        public Brush dataBackColor
        {
            get { return (Brush)GetValue(dataBackColorProperty); }
            set { SetValue(dataBackColorProperty, value); }
        }
        public static DependencyProperty dataBackColorProperty = DependencyProperty.Register("dataBackColor", typeof(Brush), typeof(PingCangInfo));
        /// <summary>
        /// 表格数据字体色
        /// </summary>

        public Brush dataFontColor
        {
            get { return (Brush)GetValue(dataFontColorProperty); }
            set { SetValue(dataFontColorProperty, value); }
        }
        public static DependencyProperty dataFontColorProperty = DependencyProperty.Register("dataFontColor", typeof(Brush), typeof(PingCangInfo));


        /// <summary>
        /// 单元格字体颜色
        /// </summary>

        public Brush cellFontColor
        {
            get { return (Brush)GetValue(cellFontColorProperty); }
            set { SetValue(cellFontColorProperty, value); }
        }
        /// <summary>
        /// cellFontColor, cellFontColor2 and cellFontColor3 are separate properties, so each cell
        /// colour can be set or bound on its own.
        /// </summary>
        public static DependencyProperty cellFontColorProperty = DependencyProperty.Register("cellFontColor", typeof(Brush), typeof(PingCangInfo));

        /// <summary>
        /// 单元格字体颜色（买）
        /// </summary>

        public Brush cellFontColor2
        {
            get { return (Brush)GetValue(cellFontColor2Property); }
            set { SetValue(cellFontColor2Property, value); }
        }
        public static DependencyProperty cellFontColor2Property = DependencyProperty.Register("cellFontColor2", typeof(Brush), typeof(PingCangInfo));

        /// <summary>
        /// 单元格字体颜色（卖）
        /// </summary>

        public Brush cellFontColor3
        {
            get { return (Brush)GetValue(cellFontColor3Property); }
            set { SetValue(cellFontColor3Property, value); }
        }
        /// <summary>
        /// This is the last brush property. All the trade fields that follow are strings, so
        /// prices, lot counts and profits are shown as given, with no numeric formatting.
        /// </summary>
        public static DependencyProperty cellFontColor3Property = DependencyProperty.Register("cellFontColor3", typeof(Brush), typeof(PingCangInfo));
        #endregion
        //账户
        public string accountNo { get; set; }
        //平仓交易所订单号
        public string orderNo_PingCang{ get; set; }
        //平仓流水号
        public string pingCangNo { get; set; }
        //合约代码 
        public string code { get; set; }
        //买卖
        public string buySale { get; set; }
        //平仓手数
        public string okNumber { get; set; }
        //平仓价
        public string closePrice { get; set; }
        //开仓价
        public string openPrice { get; set; }
        //平仓类型
        public string pingCangType { get; set; }
        //平仓盈亏
        public string pingCangTotalProfit { get; set; }
        //平仓手续费
        public string pingCangSubProfit { get; set; }
        //平仓时间
        public string pingCangDate { get; set; }
        //交易地点
        public string tradeAddress { get; set; }
        //本地单号
        public string localNo { get; set; }
        //系统单号
        public string systemNo { get; set; }

        //开仓交易所订单号
        public string orderNo_KaiCang { get; set; }
        //开仓流水号
        public string liuNo { get; set; }
    }
}
