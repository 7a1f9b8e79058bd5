/*
 * Holds one conditional or stop order as a bindable row: its trigger prices, order details and
 * cell colours, almost all kept as strings. Each notifying property stores into a private backing
 * field and raises PropertyChanged with its own public name, but only when the new value differs
 * from the stored one, so a bound grid cell repaints just that column. A handful of plain
 * auto-properties (traceFlag, userId, exchangeNo, contractNo, contractName, buySale, frontId)
 * raise nothing, so changing them after the row is bound does not update the display. Prices and
 * lot count come in typed and text forms that are set independently.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace CybeRa.bean
{
    /**
     * @Msg  条件单数据信息
     * */
    public class ConditionOrderInfo : ColorModel, INotifyPropertyChanged
    {
        /**
         * @Msg string变量的set方法通知
         * */
        public event PropertyChangedEventHandler PropertyChanged;

        /**
         * @Msg string变量的set方法通知；结合上面一个方法
         * @Param propertyName 绑定事件的参数
         * */
        private void OnPropertyChanged(string propertyName)
        {
            // The event stays null until a binding or handler subscribes; the check turns setters
            // into quiet no-ops for rows nobody listens to instead of throwing
            // NullReferenceException.
            if(null != PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Backing field for yingsunNo; it is read and written only through the property, so every
        /// change goes through the equality check and the notification.
        /// </summary>
        private string YingsunNo;
        /**
         * @追踪标识
         * */
        public string traceFlag { get; set; }

        /**
         * @止损单号
         * */
        public string yingsunNo
        {
            get { return YingsunNo; }
            // String inequality compares contents ordinally, so assigning an equal string, even a
            // different instance, raises nothing, while going from null to an empty string does
            // raise; the name passed must match the public property exactly or WPF bindings ignore
            // the event.
            set { if (YingsunNo != value) { YingsunNo = value; OnPropertyChanged("yingsunNo"); } }
        }

        /**
         * @用户号
         * */
        public string userId { get; set; }

        /**
         * @条件单状态
         * */
        private string Status;
        /// <summary>
        /// A grid column bound to status refreshes as soon as new status text is assigned, without
        /// replacing the row object.
        /// </summary>
        public string status
        {
            get { return Status; }
            // Re-assigning the current status raises no event, so listeners cannot use
            // PropertyChanged to notice an unchanged status being sent again.
            set { if (Status != value) { Status = value; OnPropertyChanged("status"); } }
        }

        /**
         * @本地委托号
         * */
        private string LocalNo;
        public string localNo
        {
            get { return LocalNo; }
            // Keys such as the local number are compared as text; "001" and "1" count as different
            // values and both assignments notify.
            set { if (LocalNo != value) { LocalNo = value; OnPropertyChanged("localNo"); } }
        }

        /**
         * @交易所
         * */
        public string exchangeNo { get; set; }

        /**
         * @合约号
         * */
        public string contractNo { get; set; }

        /**
         * @合约名
         * */
        public string contractName { get; set; }

        /**
         * @买卖
         * */
        public string buySale { get; set; }

        /**
         * @止损触发价
         * */
        private string StopLossPrice;
        /// <summary>
        /// Trigger prices are held as strings, so no numeric parsing or rounding happens here;
        /// whatever text is assigned is what a bound cell gets.
        /// </summary>
        public string stopLossPrice
        {
            get { return StopLossPrice; }
            set { if (StopLossPrice != value) { StopLossPrice = value; OnPropertyChanged("stopLossPrice"); } }
        }

        /**
         * @止盈触发价
         * */
        private string StopProfitPrice;
        public string stopProfitPrice
        {
            get { return StopProfitPrice; }
            set { if (StopProfitPrice != value) { StopProfitPrice = value; OnPropertyChanged("stopProfitPrice"); } }
        }


        /**
         * @盈损触发条件
         * */
        private string YingsunTriggerCondition;
        /// <summary>
        /// This condition text is set independently of the stop-loss and take-profit prices above;
        /// no setter in this class updates another property.
        /// </summary>
        public string yingsunTriggerCondition
        {
            get { return YingsunTriggerCondition; }
            set { if (YingsunTriggerCondition != value) { YingsunTriggerCondition = value; OnPropertyChanged("yingsunTriggerCondition"); } }
        }

        /**
         * @触发类型
         * */
        private string TriggerType;
        public string triggerType
        {
            get { return TriggerType; }
            set { if (TriggerType != value) { TriggerType = value; OnPropertyChanged("triggerType"); } }
        }

        /**
         * @止损点
         * */
        private string StopLossDot;
        public string stopLossDot
        {
            get { return StopLossDot; }
            set { if (StopLossDot != value) { StopLossDot = value; OnPropertyChanged("stopLossDot"); } }
        }

        /**
         * @止盈点
         * */
        private string StopProfitDot;
        public string stopProfitDot
        {
            get { return StopProfitDot; }
            set { if (StopProfitDot != value) { StopProfitDot = value; OnPropertyChanged("stopProfitDot"); } }
        }

        /**
         * @下单数量
         * */
        private string OrderQuantity;
        /// <summary>
        /// orderQuantity is text, while tjOrderQuentity below is an int; they are separate fields
        /// and setting one leaves the other as it was.
        /// </summary>
        public string orderQuantity
        {
            get { return OrderQuantity; }
            set { if (OrderQuantity != value) { OrderQuantity = value; OnPropertyChanged("orderQuantity"); } }
        }

        /**
         * @前置编码
         * */
        public string frontId { get; set; }

        /**
         * @交易账户号
         * */
        private string AccountNo;
        public string accountNo
        {
            get { return AccountNo; }
            set { if (AccountNo != value) { AccountNo = value; OnPropertyChanged("accountNo"); } }
        }

        /**
         * @是否永久
         * */
        private string IsPermanent;
        /// <summary>
        /// isPermanent holds a flag as text, so what counts as true depends on the strings callers
        /// write; this class does not interpret it.
        /// </summary>
        public string isPermanent
        {
            get { return IsPermanent; }
            set { if (IsPermanent != value) { IsPermanent = value; OnPropertyChanged("isPermanent"); } }
        }

        /**
         * @限价单/市价单
         * */
        private string OrderType;
        public string orderType
        {
            get { return OrderType; }
            set { if (OrderType != value) { OrderType = value; OnPropertyChanged("orderType"); } }
        }

        /**
         * @止损未成交直接报单价
         * */
        private decimal StopLossOrderPrice;
        /// <summary>
        /// First decimal property: it starts at 0 rather than null, so a new row reads 0 until a
        /// price is assigned.
        /// </summary>
        public decimal stopLossOrderPrice
        {
            get { return StopLossOrderPrice; }
            // Decimal equality ignores trailing zeros: with 1.0 stored, assigning 1.00 compares
            // equal, so the field keeps 1.0 and no event fires, leaving the shown scale as before.
            set { if (StopLossOrderPrice != value) { StopLossOrderPrice = value; OnPropertyChanged("stopLossOrderPrice"); } }
        }

        /**
         * @止盈未成交直接报单价
         * */
        private decimal StopProfitOrderPrice;
        public decimal stopProfitOrderPrice
        {
            get { return StopProfitOrderPrice; }
            set { if (StopProfitOrderPrice != value) { StopProfitOrderPrice = value; OnPropertyChanged("stopProfitOrderPrice"); } }
        }

        /**
         * @开平
         * */
        private string CloseFlag;
        public string closeFlag
        {
            get { return CloseFlag; }
            set { if (CloseFlag != value) { CloseFlag = value; OnPropertyChanged("closeFlag"); } }
        }

        /**
         * @条件单序号        
         * */
        private string TjSequence;
        /// <summary>
        /// The tj-prefixed properties from here on carry their own sequence, local number, status
        /// and trigger values, separate from status and localNo above; setting one of a pair never
        /// updates the other.
        /// </summary>
        public string tjSequence
        {
            get { return TjSequence; }
            set { if (TjSequence != value) { TjSequence = value; OnPropertyChanged("tjSequence"); } }
        }

        /**
         * @报单号
         * */
        private string TjLocalNo;
        public string tjLocalNo
        {
            get { return TjLocalNo; }
            set { if (TjLocalNo != value) { TjLocalNo = value; OnPropertyChanged("tjLocalNo"); } }
        }

        /**
         * @状态
         * */
        private string TjStatus;
        /// <summary>
        /// tjStatus is independent of status; code that wants both columns to agree must set each
        /// itself.
        /// </summary>
        public string tjStatus
        {
            get { return TjStatus; }
            set { if (TjStatus != value) { TjStatus = value; OnPropertyChanged("tjStatus"); } }
        }

        /**
         * @触发条件
         * */
        private string TjTriggerCondition;
        public string tjTriggerCondition
        {
            get { return TjTriggerCondition; }
            set { if (TjTriggerCondition != value) { TjTriggerCondition = value; OnPropertyChanged("tjTriggerCondition"); } }
        }

        /**
         * @触发次序
         * */
        private string TjTriggerOrder;
        public string tjTriggerOrder
        {
            get { return TjTriggerOrder; }
            set { if (TjTriggerOrder != value) { TjTriggerOrder = value; OnPropertyChanged("tjTriggerOrder"); } }
        }

        /**
         * @逐笔止损
         * */
        private string ZhisunSet;
        /// <summary>
        /// zhisunSet and pingcangSet are text flags like isPermanent; any value, including null, is
        /// stored without validation.
        /// </summary>
        public string zhisunSet
        {
            get { return ZhisunSet; }
            set { if (ZhisunSet != value) { ZhisunSet = value; OnPropertyChanged("zhisunSet"); } }
        }

        /**
         * @自动平仓
         * */
        private string PingcangSet;
        public string pingcangSet
        {
            get { return PingcangSet; }
            set { if (PingcangSet != value) { PingcangSet = value; OnPropertyChanged("pingcangSet"); } }
        }

        /**
         * @触发方式
         * */
        private string TjTriggerMethod;
        public string tjTriggerMethod
        {
            get { return TjTriggerMethod; }
            set { if (TjTriggerMethod != value) { TjTriggerMethod = value; OnPropertyChanged("tjTriggerMethod"); } }
        }

        /**
         * @触发比较符
         * */
        private string TjTriggerCompare;
        public string tjTriggerCompare
        {
            get { return TjTriggerCompare; }
            set { if (TjTriggerCompare != value) { TjTriggerCompare = value; OnPropertyChanged("tjTriggerCompare"); } }
        }

        /**
         * @触发价
         * */
        private decimal TjTriggerPrice;
        /// <summary>
        /// The trigger price exists twice, as a decimal here and as text in tjTriggerPriceDisplay,
        /// each with its own notification.
        /// </summary>
        public decimal tjTriggerPrice
        {
            get { return TjTriggerPrice; }
            set { if (TjTriggerPrice != value) { TjTriggerPrice = value; OnPropertyChanged("tjTriggerPrice"); } }
        }

        /**
         * @触发价
         * */
        private string TjTriggerPriceDisplay;
        /// <summary>
        /// Setting tjTriggerPrice to 3500.5 leaves this text unchanged; a cell bound here changes
        /// only when this setter receives different text.
        /// </summary>
        public string tjTriggerPriceDisplay
        {
            get { return TjTriggerPriceDisplay; }
            set { if (TjTriggerPriceDisplay != value) { TjTriggerPriceDisplay = value; OnPropertyChanged("tjTriggerPriceDisplay"); } }
        }

        /**
         * @报单买卖
         * */
        private string TjOrderDirect;
        public string tjOrderDirect
        {
            get { return TjOrderDirect; }
            set { if (TjOrderDirect != value) { TjOrderDirect = value; OnPropertyChanged("tjOrderDirect"); } }
        }

        /**
         * @报单类型
         * */
        private string TjOrderType;
        public string tjOrderType
        {
            get { return TjOrderType; }
            set { if (TjOrderType != value) { TjOrderType = value; OnPropertyChanged("tjOrderType"); } }
        }

        /**
         * @委托价
         * */
        private decimal TjOrderPrice;
        /// <summary>
        /// Same split as the trigger price: the number lives here, the text in tjOrderPriceDisplay,
        /// and both must be assigned to stay in step.
        /// </summary>
        public decimal tjOrderPrice
        {
            get { return TjOrderPrice; }
            set { if (TjOrderPrice != value) { TjOrderPrice = value; OnPropertyChanged("tjOrderPrice"); } }
        }

        /**
         * @委托价
         * */
        private string TjOrderPriceDisplay;
        public string tjOrderPriceDisplay
        {
            get { return TjOrderPriceDisplay; }
            set { if (TjOrderPriceDisplay != value) { TjOrderPriceDisplay = value; OnPropertyChanged("tjOrderPriceDisplay"); } }
        }

        /**
         * @手数
         * */
        private int TjOrderQuentity;
        /// <summary>
        /// The lot count is an int, so it starts at 0 and cannot be null; bindings must use the
        /// name exactly as sent in the notification, spelling included.
        /// </summary>
        public int tjOrderQuentity
        {
            get { return TjOrderQuentity; }
            set { if (TjOrderQuentity != value) { TjOrderQuentity = value; OnPropertyChanged("tjOrderQuentity"); } }
        }

        /**
         * @有效期
         * */
        private string TjOrderValidate;
        /// <summary>
        /// Validity period text; as with the other properties, only a changed value raises an
        /// event.
        /// </summary>
        public string tjOrderValidate
        {
            get { return TjOrderValidate; }
            set { if (TjOrderValidate != value) { TjOrderValidate = value; OnPropertyChanged("tjOrderValidate"); } }
        }



        /// <summary>
        /// The colour brushes let each row carry its own styling; they stay null until assigned.
        /// </summary>
        private Brush cellfontcolor;
        /**
         * @cell 字体颜色
         * */
        public Brush cellFontColor
        {
            get { return cellfontcolor; }
            // Assigning a different brush raises cellFontColor, so bound cells restyle without the
            // row being reloaded.
            set { if (cellfontcolor != value) { cellfontcolor = value; OnPropertyChanged("cellFontColor"); } }
        }

        private Brush Headerbackcolor;
        /**
         * @header背景颜色
         * */
        public Brush headerBackColor
        {
            get { return Headerbackcolor; }
            set { if (Headerbackcolor != value) { Headerbackcolor = value; OnPropertyChanged("headerBackColor"); } }
        }

        private Brush Headerfontcolor;
        /**
         * @header字体颜色
         * */
        public Brush headerFontColor
        {
            get { return Headerfontcolor; }
            set { if (Headerfontcolor != value) { Headerfontcolor = value; OnPropertyChanged("headerFontColor"); } }
        }

        private Brush Databackcolor;
        /**
         * @data背景颜色
         * */
        public Brush dataBackColor
        {
            get { return Databackcolor; }
            set { if (Databackcolor != value) { Databackcolor = value; OnPropertyChanged("dataBackColor"); } }
        }

        private Brush Datafontcolor;
        /**
         * @data字体颜色
         * */
        public Brush dataFontColor
        {
            get { return Datafontcolor; }
            // Last colour property; as with the others, re-assigning the brush already stored
            // raises nothing.
            set { if (Datafontcolor != value) { Datafontcolor = value; OnPropertyChanged("dataFontColor"); } }
        }

    }
}
