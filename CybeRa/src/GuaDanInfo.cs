using System.ComponentModel;

namespace CybeRa
{
    /// <summary>
    /// 挂单列表的一行：未完全成交的委托，字段与WeiTuoInfo相同，另有剩余数量restNumber(委托数量-成交数量)
    /// </summary>
    public class GuaDanInfo : ColorModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields start with a capital letter and the public properties with a lowercase
        /// one, the reverse of the common convention. Bindings, OnPropertyChanged and all code
        /// outside this class use the lowercase names; the capitalized fields are private to this
        /// class.
        /// </summary>
        private string AccountNo;
        /// <summary>
        /// Every string property here follows the same pattern. The value is kept as text exactly
        /// as given, and nothing in this class parses, trims or validates it. Null and the empty
        /// string are both accepted and stay distinct.
        /// </summary>
        public string accountNo
        {
            get
            {
                return AccountNo;
            }
            set
            {
                // String != compares content ordinally, so assigning the same text again raises no
                // event. A caller that rewrites every field on each update therefore only triggers
                // redraws for cells whose text really changed. Going from null to "" or from "3"
                // to "3.0" counts as a change and does raise one.
                if (AccountNo != value)
                {
                    AccountNo = value;
                    // This literal has to stay in step with the property name above. Renaming the
                    // property without changing this string breaks the binding silently.
                    OnPropertyChanged("accountNo");
                }
            }
        }
        private string AddReduce;
        public string addReduce
        {
            get
            {
                return AddReduce;
            }
            set
            {
                if (AddReduce != value)
                {
                    AddReduce = value;
                    OnPropertyChanged("addReduce");
                }
            }
        }
        private string CurrencyNo;
        public string currencyNo
        {
            get
            {
                return CurrencyNo;
            }
            set
            {
                if (CurrencyNo != value)
                {
                    CurrencyNo = value;
                    OnPropertyChanged("currencyNo");
                }
            }
        }
        private string CurrencyName;
        public string currencyName
        {
            get
            {
                return CurrencyName;
            }
            set
            {
                if (CurrencyName != value)
                {
                    CurrencyName = value;
                    OnPropertyChanged("currencyName");
                }
            }
        }
        private string BuySale;
        public string buySale
        {
            get
            {
                return BuySale;
            }
            set
            {
                if (BuySale != value)
                {
                    BuySale = value;
                    OnPropertyChanged("buySale");
                }
            }
        }
        private string Code;
        public string code
        {
            get
            {
                return Code;
            }
            set
            {
                if (Code != value)
                {
                    Code = value;
                    OnPropertyChanged("code");
                }
            }
        }
        private string Name;
        public string name
        {
            get
            {
                return Name;
            }
            set
            {
                if (Name != value)
                {
                    Name = value;
                    OnPropertyChanged("name");
                }
            }
        }
        private string Code2;
        public string code2
        {
            get
            {
                return Code2;
            }
            set
            {
                if (Code2 != value)
                {
                    Code2 = value;
                    OnPropertyChanged("code2");
                }
            }
        }
        private string Date;
        public string date
        {
            get
            {
                return Date;
            }
            set
            {
                if (Date != value)
                {
                    Date = value;
                    OnPropertyChanged("date");
                }
            }
        }
        private string LocalNo;
        public string localNo
        {
            get
            {
                return LocalNo;
            }
            set
            {
                if (LocalNo != value)
                {
                    LocalNo = value;
                    OnPropertyChanged("localNo");
                }
            }
        }
        private string MenberNo;
        public string menberNo
        {
            get
            {
                return MenberNo;
            }
            set
            {
                if (MenberNo != value)
                {
                    MenberNo = value;
                    OnPropertyChanged("menberNo");
                }
            }
        }
        private string ResponseInfo;
        public string responseInfo
        {
            get
            {
                return ResponseInfo;
            }
            set
            {
                if (ResponseInfo != value)
                {
                    ResponseInfo = value;
                    OnPropertyChanged("responseInfo");
                }
            }
        }
        private string RestNumber;
        /// <summary>
        /// The summary describes restNumber as order quantity minus filled quantity, but this class
        /// never derives it. It stores whatever string the caller supplies and is not recalculated
        /// when any other field changes. For an order of 5 with 2 filled, the caller must set "3"
        /// itself, and after a further fill it must set the new value again.
        /// </summary>
        public string restNumber
        {
            get
            {
                return RestNumber;
            }
            set
            {
                // As with the other strings, this compares text rather than numbers, so "3" and
                // "03" count as different values.
                if (RestNumber != value)
                {
                    RestNumber = value;
                    OnPropertyChanged("restNumber");
                }
            }
        }
        private string StopAddPrice;
        public string stopAddPrice
        {
            get
            {
                return StopAddPrice;
            }
            set
            {
                if (StopAddPrice != value)
                {
                    StopAddPrice = value;
                    OnPropertyChanged("stopAddPrice");
                }
            }
        }
        private string StopReducePrice;
        public string stopReducePrice
        {
            get
            {
                return StopReducePrice;
            }
            set
            {
                if (StopReducePrice != value)
                {
                    StopReducePrice = value;
                    OnPropertyChanged("stopReducePrice");
                }
            }
        }
        private string SubmitTime;
        public string submitTime
        {
            get
            {
                return SubmitTime;
            }
            set
            {
                if (SubmitTime != value)
                {
                    SubmitTime = value;
                    OnPropertyChanged("submitTime");
                }
            }
        }
        private string SystemNo;
        public string systemNo
        {
            get
            {
                return SystemNo;
            }
            set
            {
                if (SystemNo != value)
                {
                    SystemNo = value;
                    OnPropertyChanged("systemNo");
                }
            }
        }
        private string Toubao;
        public string toubao
        {
            get
            {
                return Toubao;
            }
            set
            {
                if (Toubao != value)
                {
                    Toubao = value;
                    OnPropertyChanged("toubao");
                }
            }
        }
        private string TradeAccountNo;
        public string tradeAccountNo
        {
            get
            {
                return TradeAccountNo;
            }
            set
            {
                if (TradeAccountNo != value)
                {
                    TradeAccountNo = value;
                    OnPropertyChanged("tradeAccountNo");
                }
            }
        }
        private string TradeAddress;
        public string tradeAddress
        {
            get
            {
                return TradeAddress;
            }
            set
            {
                if (TradeAddress != value)
                {
                    TradeAddress = value;
                    OnPropertyChanged("tradeAddress");
                }
            }
        }
        /// <summary>
        /// The underscore is part of the property name, so the notification string below keeps it
        /// too.
        /// </summary>
        private string Jiaoyisuo_code;
        public string jiaoyisuo_code
        {
            get
            {
                return Jiaoyisuo_code;
            }
            set
            {
                if (Jiaoyisuo_code != value)
                {
                    Jiaoyisuo_code = value;
                    OnPropertyChanged("jiaoyisuo_code");
                }
            }
        }
        private string ValidDate;
        public string validDate
        {
            get
            {
                return ValidDate;
            }
            set
            {
                if (ValidDate != value)
                {
                    ValidDate = value;
                    OnPropertyChanged("validDate");
                }
            }
        }
        private string XiadanUser;
        public string xiadanUser
        {
            get
            {
                return XiadanUser;
            }
            set
            {
                if (XiadanUser != value)
                {
                    XiadanUser = value;
                    OnPropertyChanged("xiadanUser");
                }
            }
        }
        private string XiweiNo;
        public string xiweiNo
        {
            get
            {
                return XiweiNo;
            }
            set
            {
                if (XiweiNo != value)
                {
                    XiweiNo = value;
                    OnPropertyChanged("xiweiNo");
                }
            }
        }
        private string OkAdvPrice;
        public string okAdvPrice
        {
            get
            {
                return OkAdvPrice;
            }
            set
            {
                if (OkAdvPrice != value)
                {
                    OkAdvPrice = value;
                    OnPropertyChanged("okAdvPrice");
                }
            }
        }
        private string OkNumber;
        public string okNumber
        {
            get
            {
                return OkNumber;
            }
            set
            {
                if (OkNumber != value)
                {
                    OkNumber = value;
                    OnPropertyChanged("okNumber");
                }
            }
        }
        private string OrderNo;
        public string orderNo
        {
            get
            {
                return OrderNo;
            }
            set
            {
                if (OrderNo != value)
                {
                    OrderNo = value;
                    OnPropertyChanged("orderNo");
                }
            }
        }
        private string OrderType;
        public string orderType
        {
            get
            {
                return OrderType;
            }
            set
            {
                if (OrderType != value)
                {
                    OrderType = value;
                    OnPropertyChanged("orderType");
                }
            }
        }
        private string PriceType;
        public string priceType
        {
            get
            {
                return PriceType;
            }
            set
            {
                if (PriceType != value)
                {
                    PriceType = value;
                    OnPropertyChanged("priceType");
                }
            }
        }
        private string ReduceType;
        public string reduceType
        {
            get
            {
                return ReduceType;
            }
            set
            {
                if (ReduceType != value)
                {
                    ReduceType = value;
                    OnPropertyChanged("reduceType");
                }
            }
        }
        private string Status;
        public string status
        {
            get
            {
                return Status;
            }
            set
            {
                if (Status != value)
                {
                    Status = value;
                    OnPropertyChanged("status");
                }
            }
        }
        private string Time;
        public string time
        {
            get
            {
                return Time;
            }
            set
            {
                if (Time != value)
                {
                    Time = value;
                    OnPropertyChanged("time");
                }
            }
        }
        private string TradeNumber;
        public string tradeNumber
        {
            get
            {
                return TradeNumber;
            }
            set
            {
                if (TradeNumber != value)
                {
                    TradeNumber = value;
                    OnPropertyChanged("tradeNumber");
                }
            }
        }
        private string TradePrice;
        public string tradePrice
        {
            get
            {
                return TradePrice;
            }
            set
            {
                if (TradePrice != value)
                {
                    TradePrice = value;
                    OnPropertyChanged("tradePrice");
                }
            }
        }
        private string TradeType;
        public string tradeType
        {
            get
            {
                return TradeType;
            }
            set
            {
                if (TradeType != value)
                {
                    TradeType = value;
                    OnPropertyChanged("tradeType");
                }
            }
        }
        private string TriggerCondition;
        public string triggerCondition
        {
            get
            {
                return TriggerCondition;
            }
            set
            {
                if (TriggerCondition != value)
                {
                    TriggerCondition = value;
                    OnPropertyChanged("triggerCondition");
                }
            }
        }
        private string TriggerMethod;
        public string triggerMethod
        {
            get
            {
                return TriggerMethod;
            }
            set
            {
                if (TriggerMethod != value)
                {
                    TriggerMethod = value;
                    OnPropertyChanged("triggerMethod");
                }
            }
        }
        private string TriggerPrice;
        public string triggerPrice
        {
            get
            {
                return TriggerPrice;
            }
            set
            {
                if (TriggerPrice != value)
                {
                    TriggerPrice = value;
                    OnPropertyChanged("triggerPrice");
                }
            }
        }
        private string BranchCd;
        public string branchCd
        {
            get
            {
                return BranchCd;
            }
            set
            {
                if (BranchCd != value)
                {
                    BranchCd = value;
                    OnPropertyChanged("branchCd");
                }
            }
        }
        private string ConditionPrice;
        public string conditionPrice
        {
            get
            {
                return ConditionPrice;
            }
            set
            {
                if (ConditionPrice != value)
                {
                    ConditionPrice = value;
                    OnPropertyChanged("conditionPrice");
                }
            }
        }
        private string ConditionType;
        public string conditionType
        {
            get
            {
                return ConditionType;
            }
            set
            {
                if (ConditionType != value)
                {
                    ConditionType = value;
                    OnPropertyChanged("conditionType");
                }
            }
        }
        private string ErrorCd;
        public string errorCd
        {
            get
            {
                return ErrorCd;
            }
            set
            {
                if (ErrorCd != value)
                {
                    ErrorCd = value;
                    OnPropertyChanged("errorCd");
                }
            }
        }
        private string FillType;
        public string fillType
        {
            get
            {
                return FillType;
            }
            set
            {
                if (FillType != value)
                {
                    FillType = value;
                    OnPropertyChanged("fillType");
                }
            }
        }
        private string IpAddress;
        public string ipAddress
        {
            get
            {
                return IpAddress;
            }
            set
            {
                if (IpAddress != value)
                {
                    IpAddress = value;
                    OnPropertyChanged("ipAddress");
                }
            }
        }
        private string Numbers;
        public string numbers
        {
            get
            {
                return Numbers;
            }
            set
            {
                if (Numbers != value)
                {
                    Numbers = value;
                    OnPropertyChanged("numbers");
                }
            }
        }
        private string OriginalPrice;
        public string originalPrice
        {
            get
            {
                return OriginalPrice;
            }
            set
            {
                if (OriginalPrice != value)
                {
                    OriginalPrice = value;
                    OnPropertyChanged("originalPrice");
                }
            }
        }
        private string UserId;
        public string userId
        {
            get
            {
                return UserId;
            }
            set
            {
                if (UserId != value)
                {
                    UserId = value;
                    OnPropertyChanged("userId");
                }
            }
        }
        private string YingsunNo;
        public string yingsunNo
        {
            get
            {
                return YingsunNo;
            }
            set
            {
                if (YingsunNo != value)
                {
                    YingsunNo = value;
                    OnPropertyChanged("yingsunNo");
                }
            }
        }
        private string StrategyId;
        public string strategyId
        {
            get
            {
                return StrategyId;
            }
            set
            {
                if (StrategyId != value)
                {
                    StrategyId = value;
                    OnPropertyChanged("strategyId");
                }
            }
        }
        private string Shouxufei;
        public string shouxufei
        {
            get
            {
                return Shouxufei;
            }
            set
            {
                if (Shouxufei != value)
                {
                    Shouxufei = value;
                    OnPropertyChanged("shouxufei");
                }
            }
        }
        private System.Windows.Media.Brush CellFontColor;
        /// <summary>
        /// The Brush properties hold display colors for this row. Unlike the string properties, any
        /// WPF Brush or null is accepted, and the class does not restrict which one.
        /// </summary>
        public System.Windows.Media.Brush cellFontColor
        {
            get
            {
                return CellFontColor;
            }
            set
            {
                // Brush does not overload !=, so this compares references. Assigning a different
                // Brush object of the same color still raises PropertyChanged, while reassigning
                // the same object does not. Sharing one brush instance across updates avoids
                // needless redraws.
                if (CellFontColor != value)
                {
                    CellFontColor = value;
                    OnPropertyChanged("cellFontColor");
                }
            }
        }
        private System.Windows.Media.Brush CellFontColor2;
        /// <summary>
        /// cellFontColor2 to cellFontColor4 are independent properties, each with its own
        /// notification. Setting one never notifies or changes the others.
        /// </summary>
        public System.Windows.Media.Brush cellFontColor2
        {
            get
            {
                return CellFontColor2;
            }
            set
            {
                if (CellFontColor2 != value)
                {
                    CellFontColor2 = value;
                    OnPropertyChanged("cellFontColor2");
                }
            }
        }
        private System.Windows.Media.Brush CellFontColor3;
        public System.Windows.Media.Brush cellFontColor3
        {
            get
            {
                return CellFontColor3;
            }
            set
            {
                if (CellFontColor3 != value)
                {
                    CellFontColor3 = value;
                    OnPropertyChanged("cellFontColor3");
                }
            }
        }
        private System.Windows.Media.Brush CellFontColor4;
        public System.Windows.Media.Brush cellFontColor4
        {
            get
            {
                return CellFontColor4;
            }
            set
            {
                if (CellFontColor4 != value)
                {
                    CellFontColor4 = value;
                    OnPropertyChanged("cellFontColor4");
                }
            }
        }
        private System.Windows.Media.Brush DataBackColor;
        public System.Windows.Media.Brush dataBackColor
        {
            get
            {
                return DataBackColor;
            }
            set
            {
                if (DataBackColor != value)
                {
                    DataBackColor = value;
                    OnPropertyChanged("dataBackColor");
                }
            }
        }
        private System.Windows.Media.Brush DataFontColor;
        public System.Windows.Media.Brush dataFontColor
        {
            get
            {
                return DataFontColor;
            }
            set
            {
                if (DataFontColor != value)
                {
                    DataFontColor = value;
                    OnPropertyChanged("dataFontColor");
                }
            }
        }
        private System.Windows.Media.Brush HeaderBackColor;
        public System.Windows.Media.Brush headerBackColor
        {
            get
            {
                return HeaderBackColor;
            }
            set
            {
                if (HeaderBackColor != value)
                {
                    HeaderBackColor = value;
                    OnPropertyChanged("headerBackColor");
                }
            }
        }
        private System.Windows.Media.Brush HeaderFontColor;
        public System.Windows.Media.Brush headerFontColor
        {
            get
            {
                return HeaderFontColor;
            }
            set
            {
                if (HeaderFontColor != value)
                {
                    HeaderFontColor = value;
                    OnPropertyChanged("headerFontColor");
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged for one property of this row. Every setter calls it only after
        /// its backing field has been updated, so a handler that reads the property back sees the
        /// new value. The string passed must equal the public property name exactly, including its
        /// lowercase first letter. WPF bindings match on that name, so a mismatch leaves the bound
        /// cell showing the old value without any error.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            // The event field is null while nothing has subscribed, for example before the row is
            // bound to a grid. Without this check, the first setter call on an unbound row would
            // throw NullReferenceException.
            if (PropertyChanged != null)
            {
                // The sender is always this row, so one handler can serve every row in a list.
                // Handlers run synchronously inside the setter, before it returns, so a handler
                // that sets another property of this row re-enters this method.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Declared in this class rather than taken from ColorModel. This is the event
        /// OnPropertyChanged raises and the one INotifyPropertyChanged exposes to bindings.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
