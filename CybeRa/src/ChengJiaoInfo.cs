/*
 * Holds a shorter record of text fields and display brushes as a WPF-bindable object. Each public
 * property stores its value in a private field and raises PropertyChanged with its own name, and
 * only when the value changed. ActOkAdvPrice and ActOkAdvNumber are the exceptions: they are plain
 * public fields with no notification.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace CybeRa
{
    public class ChengJiaoInfo : ColorModel, INotifyPropertyChanged
    {
        private string Name, CurrencyNo, CurrencyName;
        /// <summary>
        /// These brushes are compared by reference in the setters, so assigning an equal-looking
        /// but different Brush instance still raises the event.
        /// </summary>
        private Brush headerbackcolor, headerfontcolor, databackcolor, datafontcolor, cellfontcolor, cellfontcolor2;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This is a separate copy of the helper for this class. It takes the same
        /// local-copy-then-invoke steps, and the name passed must match a public property exactly
        /// for bindings to refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string name
        {
            get { return Name; }
            set { if (Name != value) { Name = value; OnPropertyChanged("name"); } }
        }

        public string currencyNo
        {
            get { return CurrencyNo; }
            set { if (CurrencyNo != value) { CurrencyNo = value; OnPropertyChanged("currencyNo"); } }
        }

        public string currencyName
        {
            get { return CurrencyName; }
            set { if (CurrencyName != value) { CurrencyName = value; OnPropertyChanged("currencyName"); } }
        }

        public Brush headerBackColor
        {
            get { return headerbackcolor; }
            set { if (headerbackcolor != value) { headerbackcolor = value; OnPropertyChanged("headerBackColor"); } }
        }

        public Brush headerFontColor
        {
            get { return headerfontcolor; }
            set { if (headerfontcolor != value) { headerfontcolor = value; OnPropertyChanged("headerFontColor"); } }
        }

        public Brush dataBackColor
        {
            get { return databackcolor; }
            set { if (databackcolor != value) { databackcolor = value; OnPropertyChanged("dataBackColor"); } }
        }

        public Brush dataFontColor
        {
            get { return datafontcolor; }
            set { if (datafontcolor != value) { datafontcolor = value; OnPropertyChanged("dataFontColor"); } }
        }

        public Brush cellFontColor
        {
            get { return cellfontcolor; }
            set { if (cellfontcolor != value) { cellfontcolor = value; OnPropertyChanged("cellFontColor"); } }
        }

        public Brush cellFontColor2
        {
            get { return cellfontcolor2; }
            set { if (cellfontcolor2 != value) { cellfontcolor2 = value; OnPropertyChanged("cellFontColor2"); } }
        }

        private string AccountNo, Code, BuySale, AddReduce;
        /// <summary>
        /// Public fields sitting beside the okAdvPrice and okNumber properties. Writing these
        /// raises nothing and cannot be the target of a WPF binding, and they are not kept in step
        /// with the properties by anything in this class.
        /// </summary>
        public string ActOkAdvPrice, ActOkAdvNumber;
        private string OkAdvPrice, OkNumber;
        private string Time;
        private string Jiaoyisuo_code, TradeAddress;

        /// <summary>
        /// Backing fields for royalty and codeType. Both are text and are compared by string value
        /// in their setters.
        /// </summary>
        private string Royalty, CodeType;

        public string accountNo
        {
            get { return AccountNo; }
            set { if (AccountNo != value) { AccountNo = value; OnPropertyChanged("accountNo"); } }
        }

        public string code
        {
            get { return Code; }
            set { if (Code != value) { Code = value; OnPropertyChanged("code"); } }
        }

        public string buySale
        {
            get { return BuySale; }
            set { if (BuySale != value) { BuySale = value; OnPropertyChanged("buySale"); } }
        }

        public string addReduce
        {
            get { return AddReduce; }
            set { if (AddReduce != value) { AddReduce = value; OnPropertyChanged("addReduce"); } }
        }

        /// <summary>
        /// Text comparison applies: "10" and "10.0" are different values, so switching between them
        /// raises okAdvPrice.
        /// </summary>
        public string okAdvPrice
        {
            get { return OkAdvPrice; }
            set { if (OkAdvPrice != value) { OkAdvPrice = value; OnPropertyChanged("okAdvPrice"); } }
        }

        public string okNumber
        {
            get { return OkNumber; }
            set { if (OkNumber != value) { OkNumber = value; OnPropertyChanged("okNumber"); } }
        }

        /// <summary>
        /// time is stored as a string. Equal instants written in different formats count as a
        /// change.
        /// </summary>
        public string time
        {
            get { return Time; }
            set { if (Time != value) { Time = value; OnPropertyChanged("time"); } }
        }

        public string jiaoyisuo_code
        {
            get { return Jiaoyisuo_code; }
            set { if (Jiaoyisuo_code != value) { Jiaoyisuo_code = value; OnPropertyChanged("jiaoyisuo_code"); } }
        }

        public string tradeAddress
        {
            get { return TradeAddress; }
            set { if (TradeAddress != value) { TradeAddress = value; OnPropertyChanged("tradeAddress"); } }
        }

        public string royalty
        {
            get { return Royalty; }
            set { if (Royalty != value) { Royalty = value; OnPropertyChanged("royalty"); } }
        }

        public string codeType
        {
            get { return CodeType; }
            set { if (CodeType != value) { CodeType = value; OnPropertyChanged("codeType"); } }
        }


    }
}
