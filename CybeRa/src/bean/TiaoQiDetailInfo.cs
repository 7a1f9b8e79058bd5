/*
 * Holds one record's fields as strings plus four display brushes, for data binding in a WPF view.
 * Each property writes its backing field and then raises PropertyChanged under the public
 * property's own name, but only when the new value differs from the stored one, so listeners hear
 * only about real changes. No value is parsed or checked: prices, quantities and dates stay as
 * whatever text the caller assigns, and null is accepted like any other value.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace CybeRa.bean
{
    /// <summary>
    /// Besides inheriting from ColorModel, the class implements INotifyPropertyChanged itself.
    /// Handlers run synchronously inside each setter, on whatever thread does the assignment.
    /// </summary>
    public class TiaoQiDetailInfo : ColorModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when at least one handler is attached; with none, the event field
        /// is null and the call is skipped. Every setter passes a literal name, and it must match
        /// the public property name exactly (for example "accountNo", not the field "AccountNo") or
        /// a bound view will not refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Backing fields carry the capitalized names and the public properties the lowercase ones.
        /// The same pattern repeats for every property below, so a new member should copy it,
        /// including the matching name string.
        /// </summary>
        private string AccountNo;
        public string accountNo
        {
            get { return AccountNo; }
            set
            {
                // String inequality compares contents, so assigning an equal string raises
                // nothing, while going from null to "" does count as a change and notifies.
                if (AccountNo != value)
                {
                    AccountNo = value;
                    OnPropertyChanged("accountNo");
                }
            }
        }

        private string FilledNo;
        public string filledNo
        {
            get { return FilledNo; }
            set
            {
                if (FilledNo != value)
                {
                    FilledNo = value;
                    OnPropertyChanged("filledNo");
                }
            }
        }

        /// <summary>
        /// Dates are held as text, so any ordering or comparison depends on the format the caller
        /// supplies; the setter does no conversion.
        /// </summary>
        private string FilledDate;
        public string filledDate
        {
            get { return FilledDate; }
            set
            {
                if (FilledDate != value)
                {
                    FilledDate = value;
                    OnPropertyChanged("filledDate");
                }
            }
        }

        private string Code;
        public string code
        {
            get { return Code; }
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
            get { return Name; }
            set
            {
                if (Name != value)
                {
                    Name = value;
                    OnPropertyChanged("name");
                }
            }
        }

        private string BuySale;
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
        /// The price is kept as text exactly as supplied, so "12.50" and "12.5" are different
        /// values here, and reassigning one over the other notifies.
        /// </summary>
        private string FilledPrice;
        public string filledPrice
        {
            get { return FilledPrice; }
            set
            {
                if (FilledPrice != value)
                {
                    FilledPrice = value;
                    OnPropertyChanged("filledPrice");
                }
            }
        }
        
        private string FilledNumber;
        public string filledNumber
        {
            get { return FilledNumber; }
            set
            {
                if (FilledNumber != value)
                {
                    FilledNumber = value;
                    OnPropertyChanged("filledNumber");
                }
            }
        }
        
        private string OldDeliveryDate;
        public string oldDeliveryDate
        {
            get { return OldDeliveryDate; }
            set
            {
                if (OldDeliveryDate != value)
                {
                    OldDeliveryDate = value;
                    OnPropertyChanged("oldDeliveryDate");
                }
            }
        }
        
        private string ChangeDate;
        public string changeDate
        {
            get { return ChangeDate; }
            set
            {
                if (ChangeDate != value)
                {
                    ChangeDate = value;
                    OnPropertyChanged("changeDate");
                }
            }
        }
        
        private string ChangeNumber;
        public string changeNumber
        {
            get { return ChangeNumber; }
            set
            {
                if (ChangeNumber != value)
                {
                    ChangeNumber = value;
                    OnPropertyChanged("changeNumber");
                }
            }
        }
        
        private string ChangeCommision;
        public string changeCommision
        {
            get { return ChangeCommision; }
            set
            {
                if (ChangeCommision != value)
                {
                    ChangeCommision = value;
                    OnPropertyChanged("changeCommision");
                }
            }
        }
        
        private string UserId;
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
        
        /// <summary>
        /// date and filledDate are separate fields with separate notifications; setting one never
        /// updates the other.
        /// </summary>
        private string Date;
        public string date
        {
            get { return Date; }
            set
            {
                if (Date != value)
                {
                    Date = value;
                    OnPropertyChanged("date");
                }
            }
        }

        private string ChangeNo;
        public string changeNo
        {
            get { return ChangeNo; }
            set
            {
                if (ChangeNo != value)
                {
                    ChangeNo = value;
                    OnPropertyChanged("changeNo");
                }
            }
        }
        
        private string Jiaoyisuo_code;
        public string jiaoyisuo_code
        {
            get { return Jiaoyisuo_code; }
            set
            {
                if (Jiaoyisuo_code != value)
                {
                    Jiaoyisuo_code = value;
                    OnPropertyChanged("jiaoyisuo_code");
                }
            }
        }
        
        private string Jiaoyisuo_name;
        public string jiaoyisuo_name
        {
            get { return Jiaoyisuo_name; }
            set
            {
                if (Jiaoyisuo_name != value)
                {
                    Jiaoyisuo_name = value;
                    OnPropertyChanged("jiaoyisuo_name");
                }
            }
        }


        private Brush Headerbackcolor;                                  //列标题背景色
        public Brush headerBackColor
        {
            get { return Headerbackcolor; }
            set
            {
                // Brush has no value equality operator, so this test compares references.
                // Assigning a new brush of the same colour still raises a change, while
                // reassigning the same brush instance does not.
                if (Headerbackcolor != value)
                {
                    Headerbackcolor = value;
                    OnPropertyChanged("headerBackColor");
                }
            }
        }

        private Brush Headerfontcolor;                                   //列标题前景色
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

        /// <summary>
        /// The data brushes use the same reference comparison as the header brushes, so a bound
        /// view updates whenever a different brush object is assigned.
        /// </summary>
        private Brush Databackcolor;                                 //数据背景色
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

        /// <summary>
        /// A listener bound to several brushes gets one notification per assigned brush, so
        /// assigning all four raises four separate events.
        /// </summary>
        private Brush Datafontcolor;                                  //数据前景色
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
