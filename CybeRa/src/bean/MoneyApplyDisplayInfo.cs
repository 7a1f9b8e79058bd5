/*
 * Display row for one money application in a WPF grid: the four brush properties, applyDateTime
 * and applyStatus raise PropertyChanged through a shared helper only when their value actually
 * changes, while the descriptive fields are plain auto-properties. Unlike the classes here that
 * derive from ColorModel, this one declares no base type and has its own colour brushes.
 */
using System.Windows.Media;
using System.ComponentModel;

namespace CybeRa.bean
{
    public class MoneyApplyDisplayInfo : INotifyPropertyChanged
    {
        #region wpf notify and  datagrid
        /// <summary>
        /// Copies the event into a local before the null check, so an unsubscribe on another thread
        /// cannot null it between the check and the call; the name string must match the public
        /// property exactly.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion


        /// <summary>
        /// Brush comparison is by reference, so a different brush instance with the same colour
        /// still raises a change.
        /// </summary>
        private Brush headerbackcolor;
        public Brush headerBackColor
        {
            get
            {
                return headerbackcolor;
            }
            set
            {
                if (headerbackcolor == value)
                {
                    return;
                }
                headerbackcolor = value;
                OnPropertyChanged("headerBackColor");
            }
        }
        private Brush headerfontcolor;
        public Brush headerFontColor
        {
            get
            {
                return headerfontcolor;
            }
            set
            {
                if (headerfontcolor == value)
                {
                    return;
                }
                headerfontcolor = value;
                OnPropertyChanged("headerFontColor");
            }
        }
        private Brush databackcolor;
        public Brush dataBackColor
        {
            get
            {
                return databackcolor;
            }
            set
            {
                if (databackcolor == value)
                {
                    return;
                }
                databackcolor = value;
                OnPropertyChanged("dataBackColor");
            }
        }
        private Brush datafontcolor;
        public Brush dataFontColor
        {
            get
            {
                return datafontcolor;
            }
            set
            {
                if (datafontcolor == value)
                {
                    return;
                }
                datafontcolor = value;
                OnPropertyChanged("dataFontColor");
            }
        }

        /// <summary>
        /// These auto-properties raise no PropertyChanged: a bound cell shows the value read when
        /// the binding was set up, and later writes appear only when the binding is evaluated
        /// again.
        /// </summary>
        public string clientNo { get; set; }
        public string type { get; set; }

        public string inMethod { get; set; }
        public string moneyUsing { get; set; }
        public string currencyNo { get; set; }
        /// <summary>
        /// money is decimal and is not validated, so zero or negative amounts are stored as given.
        /// </summary>
        public decimal money { get; set; }
        public string inBankName { get; set; }
        public string inUserName { get; set; }
        public string inAccountNo { get; set; }
        public string outBankName { get; set; }
        public string outAccountNo { get; set; }
        public string memo { get; set; }
        public string sequenceNo { get; set; }


        private string ApplyDateTime;

        public string applyDateTime
        {
            get
            {
                return ApplyDateTime;
            }
            set
            {
                if (ApplyDateTime == value)
                {
                    return;
                }
                ApplyDateTime = value;
                OnPropertyChanged("applyDateTime");
            }
        }
        private string ApplyStatus;

        /// <summary>
        /// applyStatus notifies, so a status change on a row that is already displayed updates its
        /// cell; assigning the same text again raises nothing.
        /// </summary>
        public string applyStatus
        {
            get
            {
                return ApplyStatus;
            }
            set
            {
                if (ApplyStatus == value)
                {
                    return;
                }
                ApplyStatus = value;
                OnPropertyChanged("applyStatus");
            }
        }
    }
}
