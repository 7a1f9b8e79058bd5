/*
 * Holds one row of values as bindable properties, mostly strings, plus one decimal rate and four
 * brushes. Each value sits in a private field behind a public property. Its setter writes the
 * field and then calls OnPropertyChanged with the property's own name. The setter skips both the
 * write and the notification when the new value equals the stored one, so refreshing a row with
 * unchanged data causes no binding work. No property computes, checks or updates any other, so
 * every value is simply whatever a caller last assigned.
 */
using System.ComponentModel;

namespace CybeRa
{
    /// <summary>
    /// 资金列表的一行(一个币种的资金)，金额均为已格式化的字符串；currencyRate为该币种对基币的汇率
    /// </summary>
    public class ZiJinInfo : ColorModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields use the capitalized spelling and the public properties the lowercase one.
        /// Assigning a field such as AccountNo directly changes the value without raising
        /// PropertyChanged, so a bound view keeps showing the old text until some later
        /// notification for that property.
        /// </summary>
        private string AccountNo;
        /// <summary>
        /// Until first assigned, this and every other string property returns null, not an empty
        /// string, so consumers that format or parse these values must handle null.
        /// </summary>
        public string accountNo
        {
            get
            {
                return AccountNo;
            }
            set
            {
                // String != compares contents, not references, so assigning a new string instance
                // with the same characters raises nothing. Going from null to "" does count as a
                // change and notifies.
                if (AccountNo != value)
                {
                    AccountNo = value;
                    // The literal must match the public property name exactly, casing included,
                    // because bindings look the name up as written. If a property is renamed but
                    // its literal is not, the setter still stores the value, but bound views
                    // silently stop updating.
                    OnPropertyChanged("accountNo");
                }
            }
        }
        /// <summary>
        /// Follows the same compare, store, notify pattern as accountNo. The order matters: the
        /// field is written before the event fires, so handlers that read currencyNo already see
        /// the new value.
        /// </summary>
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
        /// <summary>
        /// Stored independently of currencyNo; assigning one never changes or checks the other, so
        /// the caller must keep them consistent.
        /// </summary>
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
        /// <summary>
        /// The old-prefixed group (oldCanUse, oldTotal, oldAccount) and the today-prefixed group
        /// have no code linking them. Setting todayTotal, for example, does not touch oldTotal or
        /// any other field.
        /// </summary>
        private string OldCanUse;
        public string oldCanUse
        {
            get
            {
                return OldCanUse;
            }
            set
            {
                if (OldCanUse != value)
                {
                    OldCanUse = value;
                    OnPropertyChanged("oldCanUse");
                }
            }
        }
        private string OldTotal;
        public string oldTotal
        {
            get
            {
                return OldTotal;
            }
            set
            {
                if (OldTotal != value)
                {
                    OldTotal = value;
                    OnPropertyChanged("oldTotal");
                }
            }
        }
        private string OldAccount;
        public string oldAccount
        {
            get
            {
                return OldAccount;
            }
            set
            {
                if (OldAccount != value)
                {
                    OldAccount = value;
                    OnPropertyChanged("oldAccount");
                }
            }
        }
        /// <summary>
        /// inMoney, outMoney and operationMoney are plain stored text. No arithmetic happens here,
        /// so any total shown elsewhere reflects only what the producer assigned.
        /// </summary>
        private string InMoney;
        public string inMoney
        {
            get
            {
                return InMoney;
            }
            set
            {
                if (InMoney != value)
                {
                    InMoney = value;
                    OnPropertyChanged("inMoney");
                }
            }
        }
        private string OutMoney;
        public string outMoney
        {
            get
            {
                return OutMoney;
            }
            set
            {
                if (OutMoney != value)
                {
                    OutMoney = value;
                    OnPropertyChanged("outMoney");
                }
            }
        }
        private string OperationMoney;
        public string operationMoney
        {
            get
            {
                return OperationMoney;
            }
            set
            {
                if (OperationMoney != value)
                {
                    OperationMoney = value;
                    OnPropertyChanged("operationMoney");
                }
            }
        }
        private string TodayAccount;
        public string todayAccount
        {
            get
            {
                return TodayAccount;
            }
            set
            {
                if (TodayAccount != value)
                {
                    TodayAccount = value;
                    OnPropertyChanged("todayAccount");
                }
            }
        }
        private string TodayCanUse;
        public string todayCanUse
        {
            get
            {
                return TodayCanUse;
            }
            set
            {
                if (TodayCanUse != value)
                {
                    TodayCanUse = value;
                    OnPropertyChanged("todayCanUse");
                }
            }
        }
        private string TodayTotal;
        public string todayTotal
        {
            get
            {
                return TodayTotal;
            }
            set
            {
                if (TodayTotal != value)
                {
                    TodayTotal = value;
                    OnPropertyChanged("todayTotal");
                }
            }
        }
        /// <summary>
        /// freezenMoney and DiscountFreezenMoney are separate values with separate notifications.
        /// Updating one leaves the other, and any view bound to it, unchanged.
        /// </summary>
        private string FreezenMoney;
        public string freezenMoney
        {
            get
            {
                return FreezenMoney;
            }
            set
            {
                if (FreezenMoney != value)
                {
                    FreezenMoney = value;
                    OnPropertyChanged("freezenMoney");
                }
            }
        }
        /// <summary>
        /// This property breaks the lowercase convention of the others. Its public name starts with
        /// an uppercase D and its field with an underscore, so a binding path must use
        /// DiscountFreezenMoney exactly.
        /// </summary>
        private string _DiscountFreezenMoney;
        public string DiscountFreezenMoney
        {
            get
            {
                return _DiscountFreezenMoney;
            }
            set
            {
                if (_DiscountFreezenMoney != value)
                {
                    _DiscountFreezenMoney = value;
                    // Raises the capitalized name to match the property. A listener that filters
                    // on "discountFreezenMoney" would never match, because the event argument is
                    // compared as an exact string.
                    OnPropertyChanged("DiscountFreezenMoney");
                }
            }
        }
        private string PromiseMoney;
        public string promiseMoney
        {
            get
            {
                return PromiseMoney;
            }
            set
            {
                if (PromiseMoney != value)
                {
                    PromiseMoney = value;
                    OnPropertyChanged("promiseMoney");
                }
            }
        }
        /// <summary>
        /// Same capitalized naming as DiscountFreezenMoney. The event argument is
        /// "DiscountPromiseMoney", not a lowercase form.
        /// </summary>
        private string _DiscountPromiseMoney;
        public string DiscountPromiseMoney
        {
            get
            {
                return _DiscountPromiseMoney;
            }
            set
            {
                if (_DiscountPromiseMoney != value)
                {
                    _DiscountPromiseMoney = value;
                    OnPropertyChanged("DiscountPromiseMoney");
                }
            }
        }
        private string KeepDeposit;
        public string keepDeposit
        {
            get
            {
                return KeepDeposit;
            }
            set
            {
                if (KeepDeposit != value)
                {
                    KeepDeposit = value;
                    OnPropertyChanged("keepDeposit");
                }
            }
        }
        /// <summary>
        /// Capitalized like the other Discount properties. It notifies as "DiscountKeepMargin", a
        /// different word from the keepDeposit property it sits beside, so bindings must use this
        /// exact name.
        /// </summary>
        private string _DiscountKeepMargin;
        public string DiscountKeepMargin
        {
            get
            {
                return _DiscountKeepMargin;
            }
            set
            {
                if (_DiscountKeepMargin != value)
                {
                    _DiscountKeepMargin = value;
                    OnPropertyChanged("DiscountKeepMargin");
                }
            }
        }
        private string PreFuYing;
        public string preFuYing
        {
            get
            {
                return PreFuYing;
            }
            set
            {
                if (PreFuYing != value)
                {
                    PreFuYing = value;
                    OnPropertyChanged("preFuYing");
                }
            }
        }
        /// <summary>
        /// Even though the name reads like a ratio, the value is kept as a string. Comparing or
        /// sorting it elsewhere therefore compares text, not numbers.
        /// </summary>
        private string RiskRate;
        public string riskRate
        {
            get
            {
                return RiskRate;
            }
            set
            {
                if (RiskRate != value)
                {
                    RiskRate = value;
                    OnPropertyChanged("riskRate");
                }
            }
        }
        private string PrePingYing;
        public string prePingYing
        {
            get
            {
                return PrePingYing;
            }
            set
            {
                if (PrePingYing != value)
                {
                    PrePingYing = value;
                    OnPropertyChanged("prePingYing");
                }
            }
        }
        private string PreTotalProfit;
        public string preTotalProfit
        {
            get
            {
                return PreTotalProfit;
            }
            set
            {
                if (PreTotalProfit != value)
                {
                    PreTotalProfit = value;
                    OnPropertyChanged("preTotalProfit");
                }
            }
        }
        /// <summary>
        /// Kept as text like riskRate. A change in formatting alone, such as "5" becoming "5.0",
        /// counts as a different string and raises a notification.
        /// </summary>
        private string ProfitRate;
        public string profitRate
        {
            get
            {
                return ProfitRate;
            }
            set
            {
                if (ProfitRate != value)
                {
                    ProfitRate = value;
                    OnPropertyChanged("profitRate");
                }
            }
        }
        private string TodayFuYing;
        public string todayFuYing
        {
            get
            {
                return TodayFuYing;
            }
            set
            {
                if (TodayFuYing != value)
                {
                    TodayFuYing = value;
                    OnPropertyChanged("todayFuYing");
                }
            }
        }
        private string TodayPingYing;
        public string todayPingYing
        {
            get
            {
                return TodayPingYing;
            }
            set
            {
                if (TodayPingYing != value)
                {
                    TodayPingYing = value;
                    OnPropertyChanged("todayPingYing");
                }
            }
        }
        private string TodayTotalProfit;
        public string todayTotalProfit
        {
            get
            {
                return TodayTotalProfit;
            }
            set
            {
                if (TodayTotalProfit != value)
                {
                    TodayTotalProfit = value;
                    OnPropertyChanged("todayTotalProfit");
                }
            }
        }
        private string UnaccountProfit;
        public string unaccountProfit
        {
            get
            {
                return UnaccountProfit;
            }
            set
            {
                if (UnaccountProfit != value)
                {
                    UnaccountProfit = value;
                    OnPropertyChanged("unaccountProfit");
                }
            }
        }
        private string UnexpiredProfit;
        public string unexpiredProfit
        {
            get
            {
                return UnexpiredProfit;
            }
            set
            {
                if (UnexpiredProfit != value)
                {
                    UnexpiredProfit = value;
                    OnPropertyChanged("unexpiredProfit");
                }
            }
        }
        private string Royalty;
        public string royalty
        {
            get
            {
                return Royalty;
            }
            set
            {
                if (Royalty != value)
                {
                    Royalty = value;
                    OnPropertyChanged("royalty");
                }
            }
        }
        /// <summary>
        /// Each of these simple pass-through properties can be set in any order. Every assignment
        /// that changes the value fires its own event, so setting many properties in a row produces
        /// one notification per changed property.
        /// </summary>
        private string Credit;
        public string credit
        {
            get
            {
                return Credit;
            }
            set
            {
                if (Credit != value)
                {
                    Credit = value;
                    OnPropertyChanged("credit");
                }
            }
        }
        private string FAddCapital;
        public string fAddCapital
        {
            get
            {
                return FAddCapital;
            }
            set
            {
                if (FAddCapital != value)
                {
                    FAddCapital = value;
                    OnPropertyChanged("fAddCapital");
                }
            }
        }
        private string FIniEquity;
        public string fIniEquity
        {
            get
            {
                return FIniEquity;
            }
            set
            {
                if (FIniEquity != value)
                {
                    FIniEquity = value;
                    OnPropertyChanged("fIniEquity");
                }
            }
        }
        private string UserBalance;
        public string userBalance
        {
            get
            {
                return UserBalance;
            }
            set
            {
                if (UserBalance != value)
                {
                    UserBalance = value;
                    OnPropertyChanged("userBalance");
                }
            }
        }
        private string OptionValue;
        public string optionValue
        {
            get
            {
                return OptionValue;
            }
            set
            {
                if (OptionValue != value)
                {
                    OptionValue = value;
                    OnPropertyChanged("optionValue");
                }
            }
        }
        private string OptionProfit;
        public string optionProfit
        {
            get
            {
                return OptionProfit;
            }
            set
            {
                if (OptionProfit != value)
                {
                    OptionProfit = value;
                    OnPropertyChanged("optionProfit");
                }
            }
        }
        /// <summary>
        /// Starts with an uppercase letter and uses an underscore field, like the Discount
        /// properties. A binding path must use TradingCanUse exactly.
        /// </summary>
        private string _TradingCanUse;
        public string TradingCanUse
        {
            get
            {
                return _TradingCanUse;
            }
            set
            {
                if (_TradingCanUse != value)
                {
                    _TradingCanUse = value;
                    OnPropertyChanged("TradingCanUse");
                }
            }
        }
        /// <summary>
        /// This is the only numeric value in the row, and it defaults to 0 until assigned, so code
        /// that multiplies or divides by it must handle the unset case.
        /// </summary>
        private decimal CurrencyRate;
        public decimal currencyRate
        {
            get
            {
                return CurrencyRate;
            }
            set
            {
                // Decimal != compares numeric value and ignores scale. Replacing 1.0m with 1.00m
                // is therefore treated as no change: no event is raised and the stored value keeps
                // its old scale, which matters if it is later turned into text.
                if (CurrencyRate != value)
                {
                    CurrencyRate = value;
                    OnPropertyChanged("currencyRate");
                }
            }
        }
        /// <summary>
        /// Brush does not overload ==, so this check compares references. A fresh brush instance
        /// with the same colour still counts as a change and notifies, while reusing the same brush
        /// object raises nothing.
        /// </summary>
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
        /// <summary>
        /// dataFontColor, headerBackColor and headerFontColor use the same reference comparison.
        /// Changing a property of the brush object already stored raises no notification here.
        /// </summary>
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
        /// <summary>
        /// The header brushes live on each row object, so a view that wants the same header look
        /// everywhere must set them on every row it shows.
        /// </summary>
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
        /// This method is private. A derived class, or the ColorModel base, cannot call it, so
        /// notifications for these properties only come from the setters in this class.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            // With no subscriber the event field is null, and the check turns the call into a
            // no-op. For example, setting properties on a row not yet bound to any view changes
            // the values silently.
            if (PropertyChanged != null)
            {
                // Handlers run synchronously on the thread that performed the set, before the
                // setter returns. Work done inside a handler therefore delays the assignment that
                // triggered it.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// A field-like event, so subscribing and unsubscribing use the default add and remove.
        /// Binding engines attach here through the INotifyPropertyChanged interface.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
