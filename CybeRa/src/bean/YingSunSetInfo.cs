/*
 * Holds one stop-loss/take-profit order as a bindable row: text, decimal, int and Brush values,
 * each behind its own property. Every lowercase property wraps one capitalised backing field. It
 * stores an incoming value only when that value differs from the current one, then raises
 * PropertyChanged with the property's own name, so any view bound to that name reads it again. No
 * property checks, parses or derives another, so callers keep related values such as codes and
 * their names in step. cloneYingSunSetInfo makes a detached shallow copy of a row, and the oldInfo
 * field can hold such a copy.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace CybeRa.bean
{
    /// <summary>
    /// Row for one stop-loss/take-profit order. Setters raise PropertyChanged only when the value
    /// differs, and the literal passed must match the property name or the binding will not
    /// refresh.
    /// </summary>
    public class YingSunSetInfo : ColorModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Field-like event: its delegate sits in a field of this instance, which is why
        /// cloneYingSunSetInfo can and does clear it on a copy.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Shared by every setter below. With no subscribers nothing is raised, so values can be
        /// filled in before any view binds to the row.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                // Sender is always this row, so a handler serving many rows can tell which one
                // changed.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The capitalised names are backing fields. Only the lowercase properties raise notices,
        /// so bind to those.
        /// </summary>
        private string YingsunNo;
        /// <summary>
        /// String != compares by value, not by reference. Example: with null stored, setting null
        /// raises nothing, but setting "" stores it and notifies, because "" and null differ.
        /// </summary>
        public string yingsunNo
        {
            get { return YingsunNo; }
            set
            {
                if (YingsunNo != value)
                {
                    YingsunNo = value;
                    OnPropertyChanged("yingsunNo");
                }
            }
        }

        private string UserId;
        /// <summary>
        /// Plain text with no format check; an empty string is stored and notified like any other
        /// value.
        /// </summary>
        public string userId
        {
            get { return UserId; }
            set
            {
                if (UserId != value)
                {
                    UserId = value;
                    OnPropertyChanged("userId");
                }
            }
        }


        private string Status;          //实盘单中表示议价中，已报盘，已成交，已停市等；条件单中表示设置中，等待中，已触发，已撤单
        /// <summary>
        /// Any string is accepted here, and the states listed beside the backing field are not
        /// enforced by this setter.
        /// </summary>
        public string status
        {
            get { return Status; }
            set
            {
                if (Status != value)
                {
                    Status = value;
                    OnPropertyChanged("status");
                }
            }
        }

        /// <summary>
        /// A plain field, not a property: WPF bindings cannot target it, and changing it notifies
        /// nothing.
        /// </summary>
        public string chaodanSystemNo = "";

        /// <summary>
        /// 修改前的设置，修改失败时用它恢复
        /// </summary>
        public YingSunSetInfo oldInfo = null;

        /// <summary>
        /// 复制一份设置(info为空时复制自身)
        /// </summary>
        public YingSunSetInfo cloneYingSunSetInfo(YingSunSetInfo info)
        {
            // MemberwiseClone is shallow, so the copy shares the four Brush objects and the
            // oldInfo reference with its source, while strings, decimals and ints are simply
            // copied. When info is given, the row the method is called on plays no part in the
            // result.
            YingSunSetInfo cinfo = (YingSunSetInfo)(info ?? this).MemberwiseClone();
            // Without this, the copied event field would keep the source's subscribers, and
            // setters on the copy would notify views that are bound to the source row.
            cinfo.PropertyChanged = null;
            // The copy starts with no listeners, so changing it updates no view until something
            // subscribes.
            return cinfo;
        }

        private string LocalNo;
        /// <summary>
        /// Kept separate from yingsunNo and chaodanSystemNo; nothing here links the three numbers.
        /// </summary>
        public string localNo
        {
            get { return LocalNo; }
            set
            {
                if (LocalNo != value)
                {
                    LocalNo = value;
                    OnPropertyChanged("localNo");
                }
            }
        }

        private string ExchangeNo;
        /// <summary>
        /// Setting exchangeNo leaves exchangeName unchanged; the two are stored and notified one at
        /// a time.
        /// </summary>
        public string exchangeNo
        {
            get { return ExchangeNo; }
            set
            {
                if (ExchangeNo != value)
                {
                    ExchangeNo = value;
                    OnPropertyChanged("exchangeNo");
                }
            }
        }

        private string ExchangeName;
        /// <summary>
        /// Display name only, filled in on its own by the caller.
        /// </summary>
        public string exchangeName
        {
            get { return ExchangeName; }
            set
            {
                if (ExchangeName != value)
                {
                    ExchangeName = value;
                    OnPropertyChanged("exchangeName");
                }
            }
        }

        private string ContractNo;
        /// <summary>
        /// Like the exchange pair, contractNo and contractName are independent, and changing one
        /// raises a notice only for itself.
        /// </summary>
        public string contractNo
        {
            get { return ContractNo; }
            set
            {
                if (ContractNo != value)
                {
                    ContractNo = value;
                    OnPropertyChanged("contractNo");
                }
            }
        }

        private string ContractName;
        public string contractName
        {
            get { return ContractName; }
            set
            {
                if (ContractName != value)
                {
                    ContractName = value;
                    OnPropertyChanged("contractName");
                }
            }
        }

        private string BuySale;
        /// <summary>
        /// Held as text and compared exactly, so values that differ only in case or spacing count
        /// as a change.
        /// </summary>
        public string buySale
        {
            get { return BuySale; }
            set
            {
                if (BuySale != value)
                {
                    BuySale = value;
                    OnPropertyChanged("buySale");
                }
            }
        }

        /// <summary>
        /// Trigger prices are text for display. The order prices below are decimals set on their
        /// own, and changing one does not update the other.
        /// </summary>
        private string StopLossPrice;                   //止损触发价，表格中信息，绑定显示窗口信息
        public string stopLossPrice
        {
            get { return StopLossPrice; }
            set
            {
                if (StopLossPrice != value)
                {
                    StopLossPrice = value;
                    OnPropertyChanged("stopLossPrice");
                }
            }
        }

        private string StopProfitPrice;                 //止盈触发价，表格中信息，绑定显示窗口信息
        /// <summary>
        /// Independent of stopLossPrice; the two trigger texts are never compared or ordered
        /// against each other here.
        /// </summary>
        public string stopProfitPrice
        {
            get { return StopProfitPrice; }
            set
            {
                if (StopProfitPrice != value)
                {
                    StopProfitPrice = value;
                    OnPropertyChanged("stopProfitPrice");
                }
            }
        }

        private string TriggerType;
        /// <summary>
        /// Free text; this class attaches no meaning to any value.
        /// </summary>
        public string triggerType
        {
            get { return TriggerType; }
            set
            {
                if (TriggerType != value)
                {
                    TriggerType = value;
                    OnPropertyChanged("triggerType");
                }
            }
        }

        private string StopLossDot;
        /// <summary>
        /// Stored as text and never parsed, so a value that is not a number is kept as given.
        /// </summary>
        public string stopLossDot
        {
            get { return StopLossDot; }
            set
            {
                if (StopLossDot != value)
                {
                    StopLossDot = value;
                    OnPropertyChanged("stopLossDot");
                }
            }
        }

        private string StopProfitDot;
        /// <summary>
        /// Same rule as stopLossDot; the two values are unrelated here.
        /// </summary>
        public string stopProfitDot
        {
            get { return StopProfitDot; }
            set
            {
                if (StopProfitDot != value)
                {
                    StopProfitDot = value;
                    OnPropertyChanged("stopProfitDot");
                }
            }
        }

        /// <summary>
        /// The three quantities are stored independently as text, and nothing here relates them to
        /// one another.
        /// </summary>
        private string OrderQuantity;
        public string orderQuantity
        {
            get { return OrderQuantity; }
            set
            {
                if (OrderQuantity != value)
                {
                    OrderQuantity = value;
                    OnPropertyChanged("orderQuantity");
                }
            }
        }

        private string FilledQuantity;
        /// <summary>
        /// Not summed or checked against orderQuantity; a filled amount larger than the order is
        /// stored as given.
        /// </summary>
        public string filledQuantity
        {
            get { return FilledQuantity; }
            set
            {
                if (FilledQuantity != value)
                {
                    FilledQuantity = value;
                    OnPropertyChanged("filledQuantity");
                }
            }
        }

        private string CanceledQuantity;
        /// <summary>
        /// Likewise kept apart from the other two quantities.
        /// </summary>
        public string canceledQuantity
        {
            get { return CanceledQuantity; }
            set
            {
                if (CanceledQuantity != value)
                {
                    CanceledQuantity = value;
                    OnPropertyChanged("canceledQuantity");
                }
            }
        }

        private string Validity;
        /// <summary>
        /// Free text, compared exactly like the other strings.
        /// </summary>
        public string validity
        {
            get { return Validity; }
            set
            {
                if (Validity != value)
                {
                    Validity = value;
                    OnPropertyChanged("validity");
                }
            }
        }

        private string OrderType;
        /// <summary>
        /// Only stored and notified; nothing here branches on the order type.
        /// </summary>
        public string orderType
        {
            get { return OrderType; }
            set
            {
                if (OrderType != value)
                {
                    OrderType = value;
                    OnPropertyChanged("orderType");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale: with 1.0 stored, setting 1.00 counts as no change, so
        /// the old value, and its scale, stays.
        /// </summary>
        private decimal StopLossOrderPrice;                 //止损委托价，设置窗口等于止损触发价，但是文档又不准，为了解耦。
        public decimal stopLossOrderPrice
        {
            get { return StopLossOrderPrice; }
            set
            {
                if (StopLossOrderPrice != value)
                {
                    StopLossOrderPrice = value;
                    OnPropertyChanged("stopLossOrderPrice");
                }
            }
        }

        private decimal StopProfitOrderPrice;            //止盈委托价，设置窗口等于止盈触发价，但是文档又不准，为了解耦。
        /// <summary>
        /// The backing decimal starts at 0, so setting 0 on a fresh row counts as no change and
        /// raises no notice.
        /// </summary>
        public decimal stopProfitOrderPrice
        {
            get { return StopProfitOrderPrice; }
            set
            {
                if (StopProfitOrderPrice != value)
                {
                    StopProfitOrderPrice = value;
                    OnPropertyChanged("stopProfitOrderPrice");
                }
            }
        }

        private string CloseFlag;
        /// <summary>
        /// Plain text flag with no fixed set of values.
        /// </summary>
        public string closeFlag
        {
            get { return CloseFlag; }
            set
            {
                if (CloseFlag != value)
                {
                    CloseFlag = value;
                    OnPropertyChanged("closeFlag");
                }
            }
        }

        private string TraceFlag;                 //追踪标志，0为不启动，1为启动，2为启动排除滑点——02追踪止损单是停止市价的。
        /// <summary>
        /// Compared as strings, so "1" and "01" are different values, and the setter does not limit
        /// the flag to the values listed beside the backing field.
        /// </summary>
        public string traceFlag
        {
            get { return TraceFlag; }
            set
            {
                if (TraceFlag != value)
                {
                    TraceFlag = value;
                    OnPropertyChanged("traceFlag");
                }
            }
        }

        /// <summary>
        /// The same decimal rule applies: a value equal in amount but written with a different
        /// scale is not stored.
        /// </summary>
        private decimal OpenPrice;
        public decimal openPrice
        {
            get { return OpenPrice; }
            set
            {
                if (OpenPrice != value)
                {
                    OpenPrice = value;
                    OnPropertyChanged("openPrice");
                }
            }
        }

        /// <summary>
        /// Kept as an int with no range check. Zero is both the default and a value that can be
        /// set.
        /// </summary>
        private int TracePriceDiff;
        /// <summary>
        /// A negative difference is stored as given.
        /// </summary>
        public int tracePriceDiff
        {
            get { return TracePriceDiff; }
            set
            {
                if (TracePriceDiff != value)
                {
                    TracePriceDiff = value;
                    OnPropertyChanged("tracePriceDiff");
                }
            }
        }

        private string ActiveDateTime;
        /// <summary>
        /// Kept as text and never parsed as a date, so ordering or comparing times has to happen in
        /// the caller.
        /// </summary>
        public string activeDateTime
        {
            get { return ActiveDateTime; }
            set
            {
                if (ActiveDateTime != value)
                {
                    ActiveDateTime = value;
                    OnPropertyChanged("activeDateTime");
                }
            }
        }

        /// <summary>
        /// Setting triggerCondition does not touch triggerConditionDisplay. Callers must set both
        /// to keep the shown text in step.
        /// </summary>
        private int TriggerCondition;
        /// <summary>
        /// Starts at 0 like the other numbers, so an untouched row and one set to 0 look the same.
        /// </summary>
        public int triggerCondition
        {
            get { return TriggerCondition; }
            set
            {
                if (TriggerCondition != value)
                {
                    TriggerCondition = value;
                    OnPropertyChanged("triggerCondition");
                }
            }
        }

        private string TriggerConditionDisplay;
        /// <summary>
        /// Text only; it is not built from triggerCondition.
        /// </summary>
        public string triggerConditionDisplay
        {
            get { return TriggerConditionDisplay; }
            set
            {
                if (TriggerConditionDisplay != value)
                {
                    TriggerConditionDisplay = value;
                    OnPropertyChanged("triggerConditionDisplay");
                }
            }
        }


        /// <summary>
        /// Brushes compare by reference, so a fresh brush of the same colour still raises a notice.
        /// </summary>
        private Brush Headerbackcolor;                                  //列标题背景色
        /// <summary>
        /// Null is accepted and notified, and the bound element then receives a null brush.
        /// </summary>
        public Brush headerBackColor
        {
            get { return Headerbackcolor; }
            set
            {
                if (Headerbackcolor != value)
                {
                    Headerbackcolor = value;
                    OnPropertyChanged("headerBackColor");
                }
            }
        }

        private Brush Headerfontcolor;                                   //列标题前景色
        /// <summary>
        /// Same reference rule as headerBackColor: the same brush object set twice raises only one
        /// notice.
        /// </summary>
        public Brush headerFontColor
        {
            get { return Headerfontcolor; }
            set
            {
                if (Headerfontcolor != value)
                {
                    Headerfontcolor = value;
                    OnPropertyChanged("headerFontColor");
                }
            }
        }

        private Brush Databackcolor;                                 //数据背景色
        /// <summary>
        /// Brushes in this row are shared by reference, and a clone shares them too.
        /// </summary>
        public Brush dataBackColor
        {
            get { return Databackcolor; }
            set
            {
                if (Databackcolor != value)
                {
                    Databackcolor = value;
                    OnPropertyChanged("dataBackColor");
                }
            }
        }

        private Brush Datafontcolor;                                  //数据前景色
        /// <summary>
        /// Last of the four colour properties; like the others, it is stored only and never derived
        /// from the row's data.
        /// </summary>
        public Brush dataFontColor
        {
            get { return Datafontcolor; }
            set
            {
                if (Datafontcolor != value)
                {
                    Datafontcolor = value;
                    OnPropertyChanged("dataFontColor");
                }
            }
        }

    }
}
