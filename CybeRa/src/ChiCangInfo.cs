/*
 * Holds display data for one row of a WPF view. Most members are string or Brush properties whose
 * setters store a different value and raise PropertyChanged, letting a bound view refresh just
 * that column. Three auto-properties (deliveryDate, status, buySale) skip notification, and four
 * public fields at the end keep decimal and int values beside the text properties without binding
 * support. The class shares the ColorModel base with ChiCangDetailInfo and uses the same equality
 * rules in its setters: string contents for text, references for brushes.
 */
using System;
using System.Windows.Media;
using System.ComponentModel;

namespace CybeRa
{
    /// <summary>
    /// Inherits ColorModel only for its DependencyObject base. Change notification comes from this
    /// class's own PropertyChanged event, not from dependency properties.
    /// </summary>
    public class ChiCangInfo : ColorModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Nothing is raised before a view subscribes. The name passed must match the public
            // property exactly, for example "currencyNo", or the binding keeps its old value.
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        }

        /// <summary>
        /// These three auto-properties raise no change event. Updating deliveryDate or buySale on a
        /// row that is already displayed leaves the bound text unchanged.
        /// </summary>
        public string deliveryDate { get; set; }
        /// <summary>
        /// status is the only integer property. When unset it reads 0, which cannot be told apart
        /// from an explicitly assigned 0.
        /// </summary>
        public Int32 status { get; set; }
        public string buySale { get; set; }

        string Jiaoyisuo_code;
        public string jiaoyisuo_code
        {
            get
            {
                return Jiaoyisuo_code;
            }
            set
            {
                // Compares string contents, so assigning an identical code string raises no event.
                // Null over null is also treated as unchanged.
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

        string CurrencyNo;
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

        string CurrencyName;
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
        /// Header and data brushes are compared by reference. A newly created brush of the same
        /// color counts as a change and raises the event, while reassigning the same instance does
        /// not.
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

        /// <summary>
        /// Counts are kept as text, so "10" and "010" differ here. Reformatting alone therefore
        /// triggers totalHoldBuyNumber.
        /// </summary>
        string TotalHoldBuyNumber;
        public string totalHoldBuyNumber
        {
            get
            {
                return TotalHoldBuyNumber;
            }
            set
            {
                if (TotalHoldBuyNumber != value)
                {
                    TotalHoldBuyNumber = value;
                    OnPropertyChanged("totalHoldBuyNumber");
                }
            }
        }

        string TotalHoldSaleNumber;
        public string totalHoldSaleNumber
        {
            get
            {
                return TotalHoldSaleNumber;
            }
            set
            {
                if (TotalHoldSaleNumber != value)
                {
                    TotalHoldSaleNumber = value;
                    OnPropertyChanged("totalHoldSaleNumber");
                }
            }
        }

        /// <summary>
        /// The string average prices are separate from totalHoldBuyAdvPriceAct and
        /// totalHoldSaleAdvPriceAct below. Nothing in this class keeps the text and decimal values
        /// in step, so a caller that updates one has to update the other itself.
        /// </summary>
        string TotalHoldBuyAdvPrice;
        public string totalHoldBuyAdvPrice
        {
            get
            {
                return TotalHoldBuyAdvPrice;
            }
            set
            {
                if (TotalHoldBuyAdvPrice != value)
                {
                    TotalHoldBuyAdvPrice = value;
                    OnPropertyChanged("totalHoldBuyAdvPrice");
                }
            }
        }

        string TotalHoldSaleAdvPrice;
        public string totalHoldSaleAdvPrice
        {
            get
            {
                return TotalHoldSaleAdvPrice;
            }
            set
            {
                if (TotalHoldSaleAdvPrice != value)
                {
                    TotalHoldSaleAdvPrice = value;
                    OnPropertyChanged("totalHoldSaleAdvPrice");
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

        //浮赢
        string Fuying;
        public string fuying
        {
            get
            {
                return Fuying;
            }
            set
            {
                // fuying, commission and netProfit are stored independently. The class does not
                // compute netProfit from the other two, so whoever sets them supplies consistent
                // text.
                if (Fuying != value)
                {
                    Fuying = value;
                    OnPropertyChanged("fuying");
                }
            }
        }

        //手续费
        string Commission;
        public string commission
        {
            get
            {
                return Commission;
            }
            set
            {
                if (Commission != value)
                {
                    Commission = value;
                    OnPropertyChanged("commission");
                }
            }
        }

        //净损益
        string NetProfit;
        public string netProfit
        {
            get
            {
                return NetProfit;
            }
            set
            {
                if (NetProfit != value)
                {
                    NetProfit = value;
                    OnPropertyChanged("netProfit");
                }
            }
        }

        /// <summary>
        /// A free-form string. No values are validated or enumerated here, so any text, including
        /// null, is accepted and notified.
        /// </summary>
        string ZhisunZhiyingFlag;
        public string zhisunZhiyingFlag
        {
            get
            {
                return ZhisunZhiyingFlag;
            }
            set
            {
                if (ZhisunZhiyingFlag != value)
                {
                    ZhisunZhiyingFlag = value;
                    OnPropertyChanged("zhisunZhiyingFlag");
                }
            }
        }

        string HoldType;
        public string holdType
        {
            get
            {
                return HoldType;
            }
            set
            {
                if (HoldType != value)
                {
                    HoldType = value;
                    OnPropertyChanged("holdType");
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

        string TodayTotalProfit;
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

        string CurrPrice;
        public string currPrice
        {
            get
            {
                return CurrPrice;
            }
            set
            {
                // Repeatedly assigning the same text to currPrice is filtered out here, so views
                // only see real changes.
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
        /// Public decimal fields rather than properties: bindings cannot read them, and writes
        /// raise no PropertyChanged. They default to 0, so a 0 may be a real value or a field that
        /// was never set.
        /// </summary>
        public decimal totalHoldBuyAdvPriceAct = 0;

        public decimal totalHoldSaleAdvPriceAct = 0;

        /// <summary>
        /// openPriceAct sits beside the openPrice string. Setting openPrice does not update it, and
        /// assigning openPriceAct does not change the text.
        /// </summary>
        public decimal openPriceAct = 0;

        /// <summary>
        /// An int field starting at 0 with no range check here. Nothing in this class applies it to
        /// the string prices, so any use of it happens in calling code.
        /// </summary>
        public int dotLen = 0;
    }
}
