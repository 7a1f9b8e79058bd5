/*
 * Holds display data for WPF data binding. ChiCangDetailInfo exposes string and Brush properties;
 * every setter compares the incoming value with the stored one and only stores it and raises
 * PropertyChanged when it differs, so a bound view refreshes one column or color at a time.
 * ClientInfo is a separate holder of three strings that raises no change events. ColorModel is an
 * empty DependencyObject base that ChiCangInfo also uses. Properties may be set in any order, and
 * a reference-typed property nobody has assigned reads as null.
 */
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using CommonFunction;

namespace CybeRa
{
    /// <summary>
    /// Declares no members. Deriving from DependencyObject ties each instance to the Dispatcher of
    /// the thread that creates it. Because no dependency properties are registered here, the
    /// subclasses' plain CLR properties use INotifyPropertyChanged for update notices rather than
    /// the dependency property system.
    /// </summary>
    public class ColorModel : DependencyObject
    {
    }

    /// <summary>
    /// A plain holder of three strings with auto-properties and no INotifyPropertyChanged.
    /// Assignments made directly in code after a view has bound to it are not reported, so bound
    /// text keeps showing the earlier value.
    /// </summary>
    public class ClientInfo
    {
        /// <summary>
        /// All three values start as null and are never checked or trimmed here, so empty or null
        /// text is stored as given.
        /// </summary>
        public string infoTitle {get;set;}

        public string infoStr {get;set;}

        public string infoType {get;set;}
    }

    /// <summary>
    /// A row model whose setters all follow the same compare-then-notify pattern. Numbers, prices
    /// and identifiers are all stored as preformatted text, and the Brush properties carry per-row
    /// colors for headers, data and individual cells.
    /// </summary>
    public class ChiCangDetailInfo : ColorModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised with the public property name of whatever changed. Bound views subscribe to it;
        /// code may also attach handlers to react to specific fields.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Does nothing when no handler is attached, so setting values before a view binds
            // costs no event. The propertyName argument must exactly match the public property
            // name, for example "deliveryDate" and not the backing field "DeliveryDate", or the
            // bound element is not refreshed.
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        }

        /// <summary>
        /// Backing fields differ from their properties only by letter case. Assigning the field
        /// instead of the property stores the value silently and skips the change event.
        /// </summary>
        string DeliveryDate;
        public string deliveryDate
        {
            get
            {
                return DeliveryDate;
            }
            set
            {
                // For strings, != compares contents. Assigning "abc" when "abc" is already stored
                // raises nothing, and null over null raises nothing, but "1.0" over "1.00" counts
                // as a change because text, not numeric value, is compared.
                if (DeliveryDate != value)
                {
                    DeliveryDate = value;
                    // The compiler does not check this literal. Renaming the property without
                    // updating it leaves bound cells showing stale text with no error.
                    OnPropertyChanged("deliveryDate");
                }
            }
        }

        string Jiaoyisuo_code;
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

        string Name;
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

        /// <summary>
        /// The four header and data brushes and the three cell brushes are all null until assigned;
        /// nothing here supplies a default color.
        /// </summary>
        Brush headerbackcolor;
        public Brush headerBackColor
        {
            get
            {
                return headerbackcolor;
            }
            set
            {
                // Brush has no value-equality operator, so != compares references. Assigning a
                // newly created SolidColorBrush of the same color as the current one still raises
                // headerBackColor, while reassigning the very same instance does not.
                if (headerbackcolor != value)
                {
                    headerbackcolor = value;
                    OnPropertyChanged("headerBackColor");
                }
            }
        }

        Brush headerfontcolor;
        public Brush headerFontColor
        {
            get
            {
                return headerfontcolor;
            }
            set
            {
                if (headerfontcolor != value)
                {
                    headerfontcolor = value;
                    OnPropertyChanged("headerFontColor");
                }
            }
        }

        Brush databackcolor;
        public Brush dataBackColor
        {
            get
            {
                return databackcolor;
            }
            set
            {
                if (databackcolor != value)
                {
                    databackcolor = value;
                    OnPropertyChanged("dataBackColor");
                }
            }
        }

        Brush datafontcolor;
        public Brush dataFontColor
        {
            get
            {
                return datafontcolor;
            }
            set
            {
                if (datafontcolor != value)
                {
                    datafontcolor = value;
                    OnPropertyChanged("dataFontColor");
                }
            }
        }

        /// <summary>
        /// cellFontColor, cellFontColor2 and cellFontColor3 are independent. Setting one neither
        /// changes nor notifies the other two.
        /// </summary>
        Brush cellfontcolor;
        public Brush cellFontColor
        {
            get
            {
                return cellfontcolor;
            }
            set
            {
                if (cellfontcolor != value)
                {
                    cellfontcolor = value;
                    OnPropertyChanged("cellFontColor");
                }
            }
        }

        Brush cellfontcolor2;
        public Brush cellFontColor2
        {
            get
            {
                return cellfontcolor2;
            }
            set
            {
                if (cellfontcolor2 != value)
                {
                    cellfontcolor2 = value;
                    OnPropertyChanged("cellFontColor2");
                }
            }
        }

        Brush cellfontcolor3;
        public Brush cellFontColor3
        {
            get
            {
                return cellfontcolor3;
            }
            set
            {
                if (cellfontcolor3 != value)
                {
                    cellfontcolor3 = value;
                    OnPropertyChanged("cellFontColor3");
                }
            }
        }

        /// <summary>
        /// orderNo, accountNo and filledNo are opaque strings. Nothing in this class parses them,
        /// checks their format or relates them to one another.
        /// </summary>
        string OrderNo;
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

        string AccountNo;
        public string accountNo
        {
            get
            {
                return AccountNo;
            }
            set
            {
                if (AccountNo != value)
                {
                    AccountNo = value;
                    OnPropertyChanged("accountNo");
                }
            }
        }

        string FilledNo;
        public string filledNo
        {
            get
            {
                return FilledNo;
            }
            set
            {
                if (FilledNo != value)
                {
                    FilledNo = value;
                    OnPropertyChanged("filledNo");
                }
            }
        }

        string Code;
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

        string BuySale;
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

        /// <summary>
        /// okNumber and okAdvPrice are held as text, so any arithmetic on them requires parsing
        /// first. A formatting-only change such as "5" to "5.0" still fires okNumber.
        /// </summary>
        string OkNumber;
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

        string OkAdvPrice;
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

        string Toubao;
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

        string ChicangType;
        public string chicangType
        {
            get
            {
                return ChicangType;
            }
            set
            {
                if (ChicangType != value)
                {
                    ChicangType = value;
                    OnPropertyChanged("chicangType");
                }
            }
        }

        string ZuheType;
        public string zuheType
        {
            get
            {
                return ZuheType;
            }
            set
            {
                if (ZuheType != value)
                {
                    ZuheType = value;
                    OnPropertyChanged("zuheType");
                }
            }
        }

        string CodeType;
        public string codeType
        {
            get
            {
                return CodeType;
            }
            set
            {
                if (CodeType != value)
                {
                    CodeType = value;
                    OnPropertyChanged("codeType");
                }
            }
        }

        string TradeAddress;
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

        string LocalNo;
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

        string SystemNo;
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

        string TradeAccountNo;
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

        /// <summary>
        /// key is a notifying string like the others. This class neither derives it from other
        /// fields nor enforces uniqueness across rows.
        /// </summary>
        string Key;
        public string key
        {
            get
            {
                return Key;
            }
            set
            {
                if (Key != value)
                {
                    Key = value;
                    OnPropertyChanged("key");
                }
            }
        }

        /// <summary>
        /// preFuYing, todayFuYing and singleYingKui are stored without any link between them.
        /// Setting one never recomputes or notifies another.
        /// </summary>
        string PreFuYing;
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

        string TodayFuYing;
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

        string SingleYingKui;
        public string singleYingKui
        {
            get
            {
                return SingleYingKui;
            }
            set
            {
                if (SingleYingKui != value)
                {
                    SingleYingKui = value;
                    OnPropertyChanged("singleYingKui");
                }
            }
        }

        string OpenPrice;
        public string openPrice
        {
            get
            {
                return OpenPrice;
            }
            set
            {
                if (OpenPrice != value)
                {
                    OpenPrice = value;
                    OnPropertyChanged("openPrice");
                }
            }
        }

        string Royalty;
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

        string OptionValue;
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

        string OptionProfit;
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
        /// Repeatedly assigning identical text to currPrice raises no event because of the equality
        /// check, so only real text changes reach the view.
        /// </summary>
        string CurrPrice;
        public string currPrice
        {
            get
            {
                return CurrPrice;
            }
            set
            {
                if (CurrPrice != value)
                {
                    CurrPrice = value;
                    OnPropertyChanged("currPrice");
                }
            }
        }

        string HoldMargin;
        public string holdMargin
        {
            get
            {
                return HoldMargin;
            }
            set
            {
                if (HoldMargin != value)
                {
                    HoldMargin = value;
                    OnPropertyChanged("holdMargin");
                }
            }
        }

        /// <summary>
        /// A public field, not a property. WPF bindings cannot target fields, and writes raise no
        /// PropertyChanged, so code must read it directly. It starts at 0 on every new instance.
        /// </summary>
        public int pingcangVol = 0;
    }
}
