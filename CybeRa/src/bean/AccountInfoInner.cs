/*
 * Holds one row of the domestic fund table as bindable properties. Each setter stores the value in
 * its backing field and raises PropertyChanged with the camel-case property name, so a WPF
 * DataGrid bound to these names updates only the changed cell. A setter given the value it already
 * holds returns early and raises nothing. The inner trading connection builds a fresh instance for
 * each fund response, copying the CTP account figures, its broker code, a fixed currency and four
 * display brushes. It then puts that instance into the main window's list in place of the row with
 * the same account number.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace CybeRa.bean
{
    /// <summary>
    /// 内盘资金列表的一行：国内交易账户的资金(由内盘交易连接查询得到)
    /// </summary>
    public class AccountInfoInner : ColorModel, INotifyPropertyChanged
    {
        #region wpf notify and  datagrid
        /// <summary>
        /// Every setter calls this helper. The name passed must match the public property name
        /// exactly, because bindings match on that string; a misspelt name would leave the cell
        /// stale without any error.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread,
            // between the null test and the call, cannot cause a null reference.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Stays null until something subscribes, typically the binding engine once a DataGrid
        /// shows this row.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        //资金账号
        private string AccountNo;
        /// <summary>
        /// Filled from the CTP account ID. The connection also uses it as the key for finding the
        /// existing row to replace in the fund list.
        /// </summary>
        public string accountNo
        {
            get
            {
                return AccountNo;
            }
            set
            {
                // Strings compare by value here, so assigning an equal string, or null over null,
                // raises no notification.
                if (AccountNo == value)
                {
                    return;
                }
                AccountNo = value;
                OnPropertyChanged("accountNo");
            }
        }
        //经纪公司代码
        private string BrokerID;
        /// <summary>
        /// Taken from the connection's configured broker code, not from the CTP account record.
        /// </summary>
        public string brokerID
        {
            get
            {
                return BrokerID;
            }
            set
            {
                if (BrokerID == value)
                {
                    return;
                }
                BrokerID = value;
                OnPropertyChanged("brokerID");
            }
        }
        //币种
        private string CurrencyNo;
        /// <summary>
        /// The inner connection writes the fixed code "CNY" here.
        /// </summary>
        public string currencyNo
        {
            get
            {
                return CurrencyNo;
            }
            set
            {
                if (CurrencyNo == value)
                {
                    return;
                }
                CurrencyNo = value;
                OnPropertyChanged("currencyNo");
            }
        }
        //交易日
        private string TradingDate;
        /// <summary>
        /// Kept as the raw trading-day string from CTP and not parsed into a date.
        /// </summary>
        public string tradingDate
        {
            get
            {
                return TradingDate;
            }
            set
            {
                if (TradingDate == value)
                {
                    return;
                }
                TradingDate = value;
                OnPropertyChanged("tradingDate");
            }
        }
        //上日结存
        private decimal PreBalance;
        /// <summary>
        /// Money fields are decimal, converted by cast from CTP's double values, so the equality
        /// test in each setter is an exact decimal comparison.
        /// </summary>
        public decimal preBalance
        {
            get
            {
                return PreBalance;
            }
            set
            {
                if (PreBalance == value)
                {
                    return;
                }
                PreBalance = value;
                OnPropertyChanged("preBalance");
            }
        }
        //入金
        private decimal Deposit;
        public decimal deposit
        {
            get
            {
                return Deposit;
            }
            set
            {
                if (Deposit == value)
                {
                    return;
                }
                Deposit = value;
                OnPropertyChanged("deposit");
            }
        }
        //出金
        private decimal Withdraw;
        public decimal withdraw
        {
            get
            {
                return Withdraw;
            }
            set
            {
                if (Withdraw == value)
                {
                    return;
                }
                Withdraw = value;
                OnPropertyChanged("withdraw");
            }
        }
        //平仓盈亏
        private decimal CloseProfit;
        public decimal closeProfit
        {
            get
            {
                return CloseProfit;
            }
            set
            {
                if (CloseProfit == value)
                {
                    return;
                }
                CloseProfit = value;
                OnPropertyChanged("closeProfit");
            }
        }
        //持仓盈亏
        private decimal HoldProfit;
        public decimal holdProfit
        {
            get
            {
                return HoldProfit;
            }
            set
            {
                if (HoldProfit == value)
                {
                    return;
                }
                HoldProfit = value;
                OnPropertyChanged("holdProfit");
            }
        }
        //手续费
        private decimal Commission;
        public decimal commission
        {
            get
            {
                return Commission;
            }
            set
            {
                if (Commission == value)
                {
                    return;
                }
                Commission = value;
                OnPropertyChanged("commission");
            }
        }
        //动态权益
        private decimal Balance;
        /// <summary>
        /// Dynamic equity. It is the divisor of the risk rate; when it is zero, the connection sets
        /// the risk rate to "0.00%" instead of dividing.
        /// </summary>
        public decimal balance
        {
            get
            {
                return Balance;
            }
            set
            {
                if (Balance == value)
                {
                    return;
                }
                Balance = value;
                OnPropertyChanged("balance");
            }
        }
        //占用保证金
        private decimal UseMargin;
        /// <summary>
        /// Filled from CTP's current-margin figure and used as the numerator of the risk rate.
        /// </summary>
        public decimal useMargin
        {
            get
            {
                return UseMargin;
            }
            set
            {
                if (UseMargin == value)
                {
                    return;
                }
                UseMargin = value;
                OnPropertyChanged("useMargin");
            }
        }
        //冻结保证金
        private decimal FrozenMargin;
        public decimal frozenMargin
        {
            get
            {
                return FrozenMargin;
            }
            set
            {
                if (FrozenMargin == value)
                {
                    return;
                }
                FrozenMargin = value;
                OnPropertyChanged("frozenMargin");
            }
        }
        //冻结资金
        private decimal FrozenCash;
        public decimal frozenCash
        {
            get
            {
                return FrozenCash;
            }
            set
            {
                if (FrozenCash == value)
                {
                    return;
                }
                FrozenCash = value;
                OnPropertyChanged("frozenCash");
            }
        }
        //冻结手续费
        private decimal FrozenCommission;
        public decimal frozenCommission
        {
            get
            {
                return FrozenCommission;
            }
            set
            {
                if (FrozenCommission == value)
                {
                    return;
                }
                FrozenCommission = value;
                OnPropertyChanged("frozenCommission");
            }
        }
        //可用资金
        private decimal Available;
        /// <summary>
        /// Available and withdrawable funds are copied as CTP reports them; nothing here recomputes
        /// them from the other figures.
        /// </summary>
        public decimal available
        {
            get
            {
                return Available;
            }
            set
            {
                if (Available == value)
                {
                    return;
                }
                Available = value;
                OnPropertyChanged("available");
            }
        }
        //可取资金
        private decimal WithdrawQuota;
        public decimal withdrawQuota
        {
            get
            {
                return WithdrawQuota;
            }
            set
            {
                if (WithdrawQuota == value)
                {
                    return;
                }
                WithdrawQuota = value;
                OnPropertyChanged("withdrawQuota");
            }
        }
        //风险度
        private string RiskRate;
        /// <summary>
        /// Held as preformatted text: margin times 100 over balance, to two decimals, plus a
        /// percent sign. For example, 25000 margin on a 100000 balance gives "25.00%". Because it
        /// is a string, it sorts and compares as text.
        /// </summary>
        public string riskRate
        {
            get
            {
                return RiskRate;
            }
            set
            {
                if (RiskRate == value)
                {
                    return;
                }
                RiskRate = value;
                OnPropertyChanged("riskRate");
            }
        }
        /// <summary>
        /// These four brushes carry the row's header and data colours. They are copied from the
        /// main window's theme brushes when the row is built.
        /// </summary>
        private Brush HeaderBackColor;
        public Brush headerBackColor
        {
            get
            {
                return HeaderBackColor;
            }
            set
            {
                // Brush defines no == operator, so this compares references: assigning a different
                // brush object with the same colour still raises a notification.
                if (HeaderBackColor == value)
                {
                    return;
                }
                HeaderBackColor = value;
                OnPropertyChanged("headerBackColor");
            }
        }
        private Brush HeaderFontColor;
        public Brush headerFontColor
        {
            get
            {
                return HeaderFontColor;
            }
            set
            {
                if (HeaderFontColor == value)
                {
                    return;
                }
                HeaderFontColor = value;
                OnPropertyChanged("headerFontColor");
            }
        }
        private Brush DataBackColor;
        public Brush dataBackColor
        {
            get
            {
                return DataBackColor;
            }
            set
            {
                if (DataBackColor == value)
                {
                    return;
                }
                DataBackColor = value;
                OnPropertyChanged("dataBackColor");
            }
        }
        private Brush DataFontColor;
        public Brush dataFontColor
        {
            get
            {
                return DataFontColor;
            }
            set
            {
                if (DataFontColor == value)
                {
                    return;
                }
                DataFontColor = value;
                OnPropertyChanged("dataFontColor");
            }
        }
    }
}
