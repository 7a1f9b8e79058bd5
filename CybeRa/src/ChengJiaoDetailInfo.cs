/*
 * Holds one record's text fields and display brushes as a WPF-bindable object. Each public
 * property wraps a private backing field, and its setter stores the new value and then raises
 * PropertyChanged through OnPropertyChanged, but only when the value actually differs. All data
 * values are strings, so anything that looks like a number is stored and compared as text. Three
 * members are plain public fields rather than properties: pingcangNumber and selfFilledNum here,
 * and the color members inherited from ColorModel are not shown. Assigning to those fields raises
 * no change notification.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace CybeRa
{
    public class ChengJiaoDetailInfo : ColorModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields use PascalCase and the public properties use camelCase, the reverse of
        /// the usual convention. XAML binding paths and the names passed to OnPropertyChanged must
        /// use the camelCase property names, for example "deliveryDate" and not "DeliveryDate".
        /// </summary>
        private string DeliveryDate, DeliveryDateDisplay, Name, CurrencyNo, CurrencyName;
        /// <summary>
        /// Brush backing fields. The setters compare them with !=, which for Brush is a reference
        /// comparison. A new SolidColorBrush with the same color as the current one therefore still
        /// counts as a change and raises the event.
        /// </summary>
        private Brush headerbackcolor, headerfontcolor, databackcolor, datafontcolor, cellfontcolor, cellfontcolor2;

        /// <summary>
        /// Any object that subscribes here is called on every effective property change. WPF
        /// bindings subscribe when an instance of this class is the binding source.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// All setters call this helper after storing the new value. A handler that reads the
        /// property back therefore sees the updated value. The argument must exactly match the
        /// public property name, or bound targets listening for that name are not refreshed.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means that a subscriber removed on another
            // thread between the null check and the call cannot turn the call into a null
            // dereference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // Handlers run synchronously on the thread that called the setter, with this
                // instance as sender.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string deliveryDate
        {
            get { return DeliveryDate; }
            // Strings compare by value. Setting "A" when the field already holds "A" raises
            // nothing. Changing null to "A", or "A" to null, raises "deliveryDate" once.
            set { if (DeliveryDate != value) { DeliveryDate = value; OnPropertyChanged("deliveryDate"); } }
        }

        public string deliveryDateDisplay
        {
            get { return DeliveryDateDisplay; }
            // Kept separate from deliveryDate. Setting one never updates or notifies the other, so
            // a caller that changes the date must set both.
            set { if (DeliveryDateDisplay != value) { DeliveryDateDisplay = value; OnPropertyChanged("deliveryDateDisplay"); } }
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

        /// <summary>
        /// Setting the same Brush instance twice raises headerBackColor only the first time.
        /// Setting null when the field is already null raises nothing.
        /// </summary>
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
            // cellFontColor and cellFontColor2 are independent. Each setter raises only its own
            // name.
            set { if (cellfontcolor2 != value) { cellfontcolor2 = value; OnPropertyChanged("cellFontColor2"); } }
        }

        /// <summary>
        /// Every value here is text. A price changing from "1.50" to "1.5" counts as a change and
        /// raises the event even though the number is equal. No parsing or validation happens in
        /// this class.
        /// </summary>
        private string OrderNo, AccountNo, FilledNo, AccountName, SystemNo, Code, BuySale, AddReduce,
            TradePrice, OkAdvPrice, OkNumber, Time, Toubao, TradeType, Jiaoyisuo_code, TradeAddress,
            LocalNo, MenberNo, XiweiNo, ZuheType, LiuNo, Shouxufei;
        /// <summary>
        /// A public field rather than a property: writes to it raise no PropertyChanged, and WPF
        /// binding cannot target a field, so a view will not see updates to it.
        /// </summary>
        public string pingcangNumber;
        /// <summary>
        /// Backing fields for restNumber and the three before* properties. Each is stored and
        /// notified on its own. Nothing here relates them to one another or to okNumber.
        /// </summary>
        private string RestNumber, BeforeNumber, BeforeAmendNumber, BeforeCancelNumber;
        /// <summary>
        /// hTSCode is the one backing field that starts lower-case. Its property is HTSCode, and
        /// the raised name "HTSCode" matches the property rather than the field.
        /// </summary>
        private string ReverseTradeType, hTSCode;
        /// <summary>
        /// Backing fields for the open* properties, again text only. openProfit and openAmount are
        /// not computed from openQuantity or the prices. Callers must set each one themselves.
        /// </summary>
        private string OpenCode, OpenQuantity, OpenOrderQuantity, OpenAdvPrice, OpenNowPrice, OpenProfit, OpenAmount;
        private string TradeAccountNo, Royalty, CodeType;

        public string orderNo
        {
            get { return OrderNo; }
            set { if (OrderNo != value) { OrderNo = value; OnPropertyChanged("orderNo"); } }
        }

        public string accountNo
        {
            get { return AccountNo; }
            set { if (AccountNo != value) { AccountNo = value; OnPropertyChanged("accountNo"); } }
        }

        public string filledNo
        {
            get { return FilledNo; }
            set { if (FilledNo != value) { FilledNo = value; OnPropertyChanged("filledNo"); } }
        }

        public string accountName
        {
            get { return AccountName; }
            set { if (AccountName != value) { AccountName = value; OnPropertyChanged("accountName"); } }
        }

        public string systemNo
        {
            get { return SystemNo; }
            set { if (SystemNo != value) { SystemNo = value; OnPropertyChanged("systemNo"); } }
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

        public string tradePrice
        {
            get { return TradePrice; }
            set { if (TradePrice != value) { TradePrice = value; OnPropertyChanged("tradePrice"); } }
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

        public string time
        {
            get { return Time; }
            set { if (Time != value) { Time = value; OnPropertyChanged("time"); } }
        }

        public string toubao
        {
            get { return Toubao; }
            set { if (Toubao != value) { Toubao = value; OnPropertyChanged("toubao"); } }
        }

        public string tradeType
        {
            get { return TradeType; }
            set { if (TradeType != value) { TradeType = value; OnPropertyChanged("tradeType"); } }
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

        public string localNo
        {
            get { return LocalNo; }
            set { if (LocalNo != value) { LocalNo = value; OnPropertyChanged("localNo"); } }
        }

        public string menberNo
        {
            get { return MenberNo; }
            set { if (MenberNo != value) { MenberNo = value; OnPropertyChanged("menberNo"); } }
        }

        public string xiweiNo
        {
            get { return XiweiNo; }
            set { if (XiweiNo != value) { XiweiNo = value; OnPropertyChanged("xiweiNo"); } }
        }

        public string zuheType
        {
            get { return ZuheType; }
            set { if (ZuheType != value) { ZuheType = value; OnPropertyChanged("zuheType"); } }
        }

        public string liuNo
        {
            get { return LiuNo; }
            set { if (LiuNo != value) { LiuNo = value; OnPropertyChanged("liuNo"); } }
        }

        public string shouxufei
        {
            get { return Shouxufei; }
            set { if (Shouxufei != value) { Shouxufei = value; OnPropertyChanged("shouxufei"); } }
        }

        public string restNumber
        {
            get { return RestNumber; }
            set { if (RestNumber != value) { RestNumber = value; OnPropertyChanged("restNumber"); } }
        }

        public string beforeNumber
        {
            get { return BeforeNumber; }
            set { if (BeforeNumber != value) { BeforeNumber = value; OnPropertyChanged("beforeNumber"); } }
        }

        public string beforeAmendNumber
        {
            get { return BeforeAmendNumber; }
            set { if (BeforeAmendNumber != value) { BeforeAmendNumber = value; OnPropertyChanged("beforeAmendNumber"); } }
        }

        public string beforeCancelNumber
        {
            get { return BeforeCancelNumber; }
            set { if (BeforeCancelNumber != value) { BeforeCancelNumber = value; OnPropertyChanged("beforeCancelNumber"); } }
        }


        public string reverseTradeType
        {
            get { return ReverseTradeType; }
            set { if (ReverseTradeType != value) { ReverseTradeType = value; OnPropertyChanged("reverseTradeType"); } }
        }

        /// <summary>
        /// The property name starts with capitals, unlike its neighbors. A binding path must spell
        /// it HTSCode.
        /// </summary>
        public string HTSCode
        {
            get { return hTSCode; }
            set { if (hTSCode != value) { hTSCode = value; OnPropertyChanged("HTSCode"); } }
        }

        public string openCode
        {
            get { return OpenCode; }
            set { if (OpenCode != value) { OpenCode = value; OnPropertyChanged("openCode"); } }
        }

        public string openQuantity
        {
            get { return OpenQuantity; }
            set { if (OpenQuantity != value) { OpenQuantity = value; OnPropertyChanged("openQuantity"); } }
        }
        public string openOrderQuantity
        {
            get { return OpenOrderQuantity; }
            set { if (OpenOrderQuantity != value) { OpenOrderQuantity = value; OnPropertyChanged("openOrderQuantity"); } }
        }
        public string openAdvPrice
        {
            get { return OpenAdvPrice; }
            set { if (OpenAdvPrice != value) { OpenAdvPrice = value; OnPropertyChanged("openAdvPrice"); } }
        }
        public string openNowPrice
        {
            get { return OpenNowPrice; }
            set { if (OpenNowPrice != value) { OpenNowPrice = value; OnPropertyChanged("openNowPrice"); } }
        }
        public string openProfit
        {
            get { return OpenProfit; }
            set { if (OpenProfit != value) { OpenProfit = value; OnPropertyChanged("openProfit"); } }
        }
        /// <summary>
        /// openAmount is stored as given. It is not derived from openQuantity or any price here.
        /// </summary>
        public string openAmount
        {
            get { return OpenAmount; }
            set { if (OpenAmount != value) { OpenAmount = value; OnPropertyChanged("openAmount"); } }
        }

        public string tradeAccountNo
        {
            get { return TradeAccountNo; }
            set { if (TradeAccountNo != value) { TradeAccountNo = value; OnPropertyChanged("tradeAccountNo"); } }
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

        /// <summary>
        /// The only numeric member of the class. As a public field it starts at 0, can be
        /// incremented directly, and never raises PropertyChanged.
        /// </summary>
        public int selfFilledNum = 0;
    }
}
