/*
 * Holds a record of text fields and display brushes as a WPF-bindable object. Each property stores
 * its value in a private field, then raises PropertyChanged with the property's own name, but only
 * when the new value differs. String values compare by content and Brush values by reference.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace CybeRa
{
    public class ChengJiaoSelfInfo : ColorModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields in PascalCase, behind camelCase public properties. Bindings and raised
        /// names use the camelCase form, such as "jiaoyisuo_code".
        /// </summary>
        private string Jiaoyisuo_code, Name, CurrencyNo, CurrencyName;
        private Brush headerbackcolor, headerfontcolor, databackcolor, datafontcolor, cellfontcolor, cellfontcolor2;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The same pattern as in the other record classes: the delegate is copied to a local
        /// before the null check, and handlers run synchronously on the calling thread.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string jiaoyisuo_code
        {
            get { return Jiaoyisuo_code; }
            set { if (Jiaoyisuo_code != value) { Jiaoyisuo_code = value; OnPropertyChanged("jiaoyisuo_code"); } }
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

        private string AccountNo, TradeAddress, Code;
        private string OkAdvPrice, OkNumber;
        /// <summary>
        /// The two order numbers are held separately. Setting both raises buy_orderNo and then
        /// sale_orderNo as two events, in the order the caller assigns them.
        /// </summary>
        private string Buy_orderNo, Sale_orderNo;
        private string Time;

        public string accountNo
        {
            get { return AccountNo; }
            set { if (AccountNo != value) { AccountNo = value; OnPropertyChanged("accountNo"); } }
        }

        public string tradeAddress
        {
            get { return TradeAddress; }
            set { if (TradeAddress != value) { TradeAddress = value; OnPropertyChanged("tradeAddress"); } }
        }

        public string code
        {
            get { return Code; }
            set { if (Code != value) { Code = value; OnPropertyChanged("code"); } }
        }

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

        public string buy_orderNo
        {
            get { return Buy_orderNo; }
            // The property name keeps its underscore. A binding path must read buy_orderNo
            // exactly.
            set { if (Buy_orderNo != value) { Buy_orderNo = value; OnPropertyChanged("buy_orderNo"); } }
        }

        public string sale_orderNo
        {
            get { return Sale_orderNo; }
            set { if (Sale_orderNo != value) { Sale_orderNo = value; OnPropertyChanged("sale_orderNo"); } }
        }

        /// <summary>
        /// Stored as text with no parsing. Assigning the same string again raises nothing.
        /// </summary>
        public string time
        {
            get { return Time; }
            set { if (Time != value) { Time = value; OnPropertyChanged("time"); } }
        }
    }
}
