/*
 * Holds one position row for WPF display: several dozen values (identifiers, counts, money
 * amounts, prices, margins and colours) sit in private fields and are exposed through properties
 * whose setters raise PropertyChanged so bound controls refresh. Each notifying setter takes the
 * same path: compare the incoming value with the stored one, return silently if they are equal,
 * otherwise store it and call OnPropertyChanged with the public property's name. Next to these are
 * public fields and one auto-property that store values without any notification. Nothing in the
 * class computes one value from another, so each member holds exactly what was last assigned to it
 * and keeping related members consistent is up to the code that assigns them.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;

namespace CybeRa.bean
{
    /// <summary>
    /// Derives from ColorModel and implements INotifyPropertyChanged itself through the event and
    /// helper declared just below; every notifying setter in this class goes through that helper.
    /// </summary>
    public class HoldInfoInner : ColorModel, INotifyPropertyChanged
    {
        #region wpf notify and  datagrid
        /// <summary>
        /// Raises PropertyChanged for the given name. The delegate is copied into a local before
        /// the null check, so a handler list emptied on another thread between the check and the
        /// call cannot cause a NullReferenceException. Handlers run synchronously on whichever
        /// thread ran the setter, before the setter returns. The name is not checked: a misspelt
        /// string notifies a property that does not exist, and the bound control keeps showing the
        /// old value.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Null until a listener such as a WPF binding subscribes; with no listener, setters still
        /// store their value and simply raise nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        /// <summary>
        /// Backing fields start with an uppercase letter and their public properties with a
        /// lowercase one. The string passed to OnPropertyChanged must be the public name, for
        /// example "localUpdateTime"; passing the field name "LocalUpdateTime" would notify a
        /// property that bindings do not know.
        /// </summary>
        private string LocalUpdateTime;
        public string localUpdateTime
        {
            get
            {
                return LocalUpdateTime;
            }
            set
            {
                // The guard stops no-op writes from raising events. For strings, == is an ordinal
                // value comparison, so assigning null over null is skipped, while assigning empty
                // text over null counts as a change and raises an event.
                if (LocalUpdateTime == value)
                {
                    return;
                }
                LocalUpdateTime = value;
                OnPropertyChanged("localUpdateTime");
            }
        }


        /// <summary>
        /// Kept separate from localUpdateTime; neither is taken from the other or from a clock, and
        /// both accept any text, including null or empty.
        /// </summary>
        private string ServerUpdateTime;
        public string serverUpdateTime
        {
            get
            {
                return ServerUpdateTime;
            }
            set
            {
                if (ServerUpdateTime == value)
                {
                    return;
                }
                ServerUpdateTime = value;
                OnPropertyChanged("serverUpdateTime");
            }
        }

        /// <summary>
        /// Identifier values here (machineID, strategyID, brokerID, userID, accountNo and others)
        /// are plain strings with no format check; null and empty are both accepted and are
        /// different values to the guard.
        /// </summary>
        private string MachineID;

        public string machineID
        {
            get
            {
                return MachineID;
            }
            set
            {
                if (MachineID == value)
                {
                    return;
                }
                MachineID = value;
               OnPropertyChanged("machineID");
            }
        }
        private string StrategyID;
        public string strategyID
        {
            get
            {
                return StrategyID;
            }
            set
            {
                if (StrategyID == value)
                {
                    return;
                }
                StrategyID = value;
                OnPropertyChanged("strategyID");
            }
        }
        private string StrategyName;
        public string strategyName
        {
            get
            {
                return StrategyName;
            }
            set
            {
                if (StrategyName == value)
                {
                    return;
                }
                StrategyName = value;
                OnPropertyChanged("strategyName");
            }
        }

    /// <summary>
    /// Stored and compared exactly as given, case-sensitive and ordinal, so two codes that differ
    /// only in letter case count as a change and raise an event.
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
                if (Jiaoyisuo_code == value)
                {
                    return;
                }
                Jiaoyisuo_code = value;
                OnPropertyChanged("jiaoyisuo_code");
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
                if (Name == value)
                {
                    return;
                }
                Name = value;
                OnPropertyChanged("name");
            }
        }
        /// <summary>
        /// currencyNo and currencyName are independent; setting one does not look up or change the
        /// other.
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
                if (CurrencyNo == value)
                {
                    return;
                }
                CurrencyNo = value;
                OnPropertyChanged("currencyNo");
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
                if (CurrencyName == value)
                {
                    return;
                }
                CurrencyName = value;
                OnPropertyChanged("currencyName");
            }
        }
        /// <summary>
        /// Brush has no value equality, so this guard compares references: assigning a new brush of
        /// the same colour still raises a change. Changing a property of the brush already assigned
        /// does not go through this setter and raises no PropertyChanged here.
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
        /// holdType, codeType, buySale and touJi are free text rather than enums, so any value is
        /// accepted and nothing restricts them to a known set.
        /// </summary>
        private string HoldType;
        public string holdType
        {
            get
            {
                return HoldType;
            }
            set
            {
                if (HoldType == value)
                {
                    return;
                }
                HoldType = value;
                OnPropertyChanged("holdType");
            }
        }


       
        /// <summary>
        /// The current price is kept as text, and the guard compares text, not numbers: with "3500"
        /// stored, assigning "3500.0" counts as a change and raises an event although the number is
        /// the same.
        /// </summary>
        private string CurrPrice;
        public string currPrice
        {
            get
            {
                return CurrPrice;
            }
            set
            {
                if (CurrPrice == value)
                {
                    return;
                }
                CurrPrice = value;
                OnPropertyChanged("currPrice");
            }
        }
        private string CodeType;
        public string codeType
        {
            get
            {
                return CodeType;
            }
            set
            {
                if (CodeType == value)
                {
                    return;
                }
                CodeType = value;
                OnPropertyChanged("codeType");
            }
        }

        /// <summary>
        /// Plain auto-property with no notification: a binding reads it when it is set up, but
        /// later writes do not refresh the UI.
        /// </summary>
        public int status { get; set; }

        private string Code;
        public string code
        {
            get
            {
                return Code;
            }
            set
            {
                if (Code == value)
                {
                    return;
                }
                Code = value;
                OnPropertyChanged("code");
            }
        }

        private string BrokerID;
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

        private string UserID;
        public string userID
        {
            get
            {
                return UserID;
            }
            set
            {
                if (UserID == value)
                {
                    return;
                }
                UserID = value;
                OnPropertyChanged("userID");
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
                if (BuySale == value)
                {
                    return;
                }
                BuySale = value;
                OnPropertyChanged("buySale");
            }
        }

        private string TouJi;
        public string touJi
        {
            get
            {
                return TouJi;
            }
            set
            {
                if (TouJi == value)
                {
                    return;
                }
                TouJi = value;
                OnPropertyChanged("touJi");
            }
        }

        /// <summary>
        /// Dates here are raw strings with no parsing or format check, so any text is accepted, and
        /// a bound column sorted by it orders the values as text rather than as dates.
        /// </summary>
        private string HoldDate;
        public string holdDate
        {
            get
            {
                return HoldDate;
            }
            set
            {
                if (HoldDate == value)
                {
                    return;
                }
                HoldDate = value;
                OnPropertyChanged("holdDate");
            }
        }



        /// <summary>
        /// Counts are plain ints with no range check: negative values are stored as given, and
        /// assigning 0 over a stored 0 raises nothing.
        /// </summary>
        private int YestodayHoldNum;
        public int yestodayHoldNum
        {
            get
            {
                return YestodayHoldNum;
            }
            set
            {
                if (YestodayHoldNum == value)
                {
                    return;
                }
                YestodayHoldNum = value;
                OnPropertyChanged("yestodayHoldNum");
            }
        }
        /// <summary>
        /// Public field, not a property, so WPF cannot bind to it and assignments raise no event;
        /// nothing in this class reads it.
        /// </summary>
        public int dotLen = 0;
        /// <summary>
        /// holdNum is independent of yestodayHoldNum, todayHoldNum and the buy and sale counts
        /// further down; the class neither adds them up nor checks that they agree.
        /// </summary>
        private int HoldNum;
        public int holdNum
        {
            get
            {
                
                return HoldNum;
            }
            set
            {
                if (HoldNum == value)
                {
 
                    return;
                }

                HoldNum = value;
                OnPropertyChanged("holdNum");
            }
        }

        private int BuyFrozenNum;
        public int buyFrozenNum
        {
            get
            {
                return BuyFrozenNum;
            }
            set
            {
                if (BuyFrozenNum == value)
                {
                    return;
                }
                BuyFrozenNum = value;
                OnPropertyChanged("buyFrozenNum");
            }
        }

        private int SaleFrozenNum;
        public int saleFrozenNum
        {
            get
            {
                return SaleFrozenNum;
            }
            set
            {
                if (SaleFrozenNum == value)
                {
                    return;
                }
                SaleFrozenNum = value;
                OnPropertyChanged("saleFrozenNum");
            }
        }


        /// <summary>
        /// Decimal equality ignores scale: with 5.0 stored, assigning 5.00 is treated as unchanged,
        /// so the field keeps 5.0 and any display that shows trailing zeros keeps the old form. The
        /// same holds for every decimal property in this class.
        /// </summary>
        private decimal BuyFrozenMoney;
        public decimal buyFrozenMoney
        {
            get
            {
                return BuyFrozenMoney;
            }
            set
            {
                if (BuyFrozenMoney == value)
                {
                    return;
                }
                BuyFrozenMoney = value;
                OnPropertyChanged("buyFrozenMoney");
            }
        }
        private decimal SaleFrozenMoney;
        public decimal saleFrozenMoney
        {
            get
            {
                return SaleFrozenMoney;
            }
            set
            {
                if (SaleFrozenMoney == value)
                {
                    return;
                }
                SaleFrozenMoney = value;
                OnPropertyChanged("saleFrozenMoney");
            }
        }
        /// <summary>
        /// openNum and closeNum are stored apart from openMoney and closeMoney; no average price or
        /// total is computed from them here.
        /// </summary>
        private int OpenNum;
        public int openNum
        {
            get
            {
                return OpenNum;
            }
            set
            {
                if (OpenNum == value)
                {
                    return;
                }
                OpenNum = value;
                OnPropertyChanged("openNum");
            }
        }

        private int CloseNum;
        public int closeNum
        {
            get
            {
                return CloseNum;
            }
            set
            {
                if (CloseNum == value)
                {
                    return;
                }
                CloseNum = value;
                OnPropertyChanged("closeNum");
            }
        }



        private decimal OpenMoney;
        public decimal openMoney
        {
            get
            {
                return OpenMoney;
            }
            set
            {
                if (OpenMoney == value)
                {
                    return;
                }
                OpenMoney = value;
                OnPropertyChanged("openMoney");
            }
        }
        private decimal CloseMoney;
        public decimal closeMoney
        {
            get
            {
                return CloseMoney;
            }
            set
            {
                if (CloseMoney == value)
                {
                    return;
                }
                CloseMoney = value;
                OnPropertyChanged("closeMoney");
            }
        }

 
        //计算开仓持仓成本
        public decimal holdCostAct;
        /// <summary>
        /// holdCost notifies bound controls, while holdCostAct just above is a plain field with no
        /// event. The class never copies one into the other, so both have to be assigned when they
        /// are meant to agree.
        /// </summary>
        private decimal HoldCost;
        public decimal holdCost
        {
            get
            {
                return HoldCost;
            }
            set
            {
                if (HoldCost == value)
                {
                    return;
                }
                HoldCost = value;
                OnPropertyChanged("holdCost");
            }
        }

        private decimal PreMargin;
        public decimal preMargin
        {
            get
            {
                return PreMargin;
            }
            set
            {
                if (PreMargin == value)
                {
                    return;
                }
                PreMargin = value;
                OnPropertyChanged("preMargin");
            }
        }

        /// <summary>
        /// useMargin is a decimal total, separate from the text properties useMarginBuy and
        /// useMarginSale and from the decimal fields for yesterday further down; none of these is
        /// derived from another in this class.
        /// </summary>
        private decimal UseMargin;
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
        
        /// <summary>
        /// frozenMargin, frozenCash and frozenCommission are separate values; nothing here adds
        /// them up or checks them against the frozen counts or amounts above.
        /// </summary>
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


        private decimal CashIn;
        public decimal cashIn
        {
            get
            {
                return CashIn;
            }
            set
            {
                if (CashIn == value)
                {
                    return;
                }
                CashIn = value;
                OnPropertyChanged("cashIn");
            }
        }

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
        /// <summary>
        /// closeProfit, closeProfitByDate and closeProfitByTrade are three independent stores;
        /// setting one leaves the other two unchanged.
        /// </summary>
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
        /// <summary>
        /// holdProfit and holdProfitMarket are likewise separate, and neither is recalculated when
        /// a price or count changes.
        /// </summary>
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

        private string AccountNo;
        public string accountNo
        {
            get
            {
                return AccountNo;
            }
            set
            {
                if (AccountNo == value)
                {
                    return;
                }
                AccountNo = value;
                OnPropertyChanged("accountNo");
            }
        }


        private decimal HoldProfitMarket;
        public decimal holdProfitMarket
        {
            get
            {
                return HoldProfitMarket;
            }
            set
            {
                if (HoldProfitMarket == value)
                {
                    return;
                }
                HoldProfitMarket = value;
                OnPropertyChanged("holdProfitMarket");
            }
        }

        /// <summary>
        /// Settlement prices are decimal while currPrice is text, so the two kinds of price cannot
        /// be compared without first converting one of them.
        /// </summary>
        private decimal PreSettlementPrice;
        public decimal preSettlementPrice
        {
            get
            {
                return PreSettlementPrice;
            }
            set
            {
                if (PreSettlementPrice == value)
                {
                    return;
                }
                PreSettlementPrice = value;
                OnPropertyChanged("preSettlementPrice");
            }
        }
        private decimal SettlementPrice;
        public decimal settlementPrice
        {
            get
            {
                return SettlementPrice;
            }
            set
            {
                if (SettlementPrice == value)
                {
                    return;
                }
                SettlementPrice = value;
                OnPropertyChanged("settlementPrice");
            }
        }

        /// <summary>
        /// Accepts any text, including empty; setting the same trading date again raises nothing,
        /// so a redisplay of an unchanged day causes no binding update.
        /// </summary>
        private string TradingDate;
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
        private string SettlementID;
        public string settlementID
        {
            get
            {
                return SettlementID;
            }
            set
            {
                if (SettlementID == value)
                {
                    return;
                }
                SettlementID = value;
                OnPropertyChanged("settlementID");
            }
        }
        /// <summary>
        /// Public decimal field paired with the notifying openCost below; as with holdCostAct,
        /// assignments raise no event, WPF cannot bind to it, and the two values are not kept in
        /// step here.
        /// </summary>
        public decimal openCostAct;
        private decimal OpenCost;
        public decimal openCost
        {
            get
            {
                return OpenCost;
            }
            set
            {
                if (OpenCost == value)
                {
                    return;
                }
                OpenCost = value;
                OnPropertyChanged("openCost");
            }
        }

        private decimal ExchangeMargin;
        public decimal exchangeMargin
        {
            get
            {
                return ExchangeMargin;
            }
            set
            {
                if (ExchangeMargin == value)
                {
                    return;
                }
                ExchangeMargin = value;
                OnPropertyChanged("exchangeMargin");
            }
        }
        /// <summary>
        /// The zuhe counts are stored apart from holdNum and the frozen counts; no setter here
        /// adjusts one when another changes.
        /// </summary>
        private int ZuheHoldNum;
        public int zuheHoldNum
        {
            get
            {
                return ZuheHoldNum;
            }
            set
            {
                if (ZuheHoldNum == value)
                {
                    return;
                }
                ZuheHoldNum = value;
                OnPropertyChanged("zuheHoldNum");
            }
        }
        private int ZuheBuyFrozenNum;
        public int zuheBuyFrozenNum
        {
            get
            {
                return ZuheBuyFrozenNum;
            }
            set
            {
                if (ZuheBuyFrozenNum == value)
                {
                    return;
                }
                ZuheBuyFrozenNum = value;
                OnPropertyChanged("zuheBuyFrozenNum");
            }
        }

        private int ZuheSaleFrozenNum;
        public int zuheSaleFrozenNum
        {
            get
            {
                return ZuheSaleFrozenNum;
            }
            set
            {
                if (ZuheSaleFrozenNum == value)
                {
                    return;
                }
                ZuheSaleFrozenNum = value;
                OnPropertyChanged("zuheSaleFrozenNum");
            }
        }
        private decimal CloseProfitByDate;
        public decimal closeProfitByDate
        {
            get
            {
                return CloseProfitByDate;
            }
            set
            {
                if (CloseProfitByDate == value)
                {
                    return;
                }
                CloseProfitByDate = value;
                OnPropertyChanged("closeProfitByDate");
            }
        }

        private decimal CloseProfitByTrade;
        public decimal closeProfitByTrade
        {
            get
            {
                return CloseProfitByTrade;
            }
            set
            {
                if (CloseProfitByTrade == value)
                {
                    return;
                }
                CloseProfitByTrade = value;
                OnPropertyChanged("closeProfitByTrade");
            }
        }

        private int TodayHoldNum;
        public int todayHoldNum
        {
            get
            {
                return TodayHoldNum;
            }
            set
            {
                if (TodayHoldNum == value)
                {
                    return;
                }
                TodayHoldNum = value;
                OnPropertyChanged("todayHoldNum");
            }
        }
        /// <summary>
        /// Both margin rates are stored as given; this class never applies them to any amount, so
        /// useMargin and exchangeMargin stay the same when a rate changes.
        /// </summary>
        private decimal MarginRateByMoney;
        public decimal marginRateByMoney
        {
            get
            {
                return MarginRateByMoney;
            }
            set
            {
                if (MarginRateByMoney == value)
                {
                    return;
                }
                MarginRateByMoney = value;
                OnPropertyChanged("marginRateByMoney");
            }
        }

        private decimal MarginRateByVolume;
        public decimal marginRateByVolume
        {
            get
            {
                return MarginRateByVolume;
            }
            set
            {
                if (MarginRateByVolume == value)
                {
                    return;
                }
                MarginRateByVolume = value;
                OnPropertyChanged("marginRateByVolume");
            }
        }

        /// <summary>
        /// Buy-side and sale-side totals are kept apart from holdNum: with totalHoldBuyNumber 3 and
        /// totalHoldSaleNumber 2, holdNum still holds whatever was last assigned to it, not 5 or 1.
        /// </summary>
        private int TotalHoldBuyNumber;
        public int totalHoldBuyNumber
        {
            get
            {
                return TotalHoldBuyNumber;
            }
            set
            {
                if (TotalHoldBuyNumber == value)
                {
                    return;
                }
                TotalHoldBuyNumber = value;
                OnPropertyChanged("totalHoldBuyNumber");
            }
        }

        private int TotalHoldSaleNumber;
        public int totalHoldSaleNumber
        {
            get
            {
                return TotalHoldSaleNumber;
            }
            set
            {
                if (TotalHoldSaleNumber == value)
                {
                    return;
                }
                TotalHoldSaleNumber = value;
                OnPropertyChanged("totalHoldSaleNumber");
            }
        }

        /// <summary>
        /// Text counterpart of the decimal field totalHoldBuyAdvPriceAct declared further down. The
        /// setter stores only the string, so the decimal has to be assigned separately, and bound
        /// controls see only this text.
        /// </summary>
        private string TotalHoldBuyAdvPrice;
        public string totalHoldBuyAdvPrice
        {
            get
            {
                return TotalHoldBuyAdvPrice;
            }
            set
            {
                if (TotalHoldBuyAdvPrice == value)
                {
                    return;
                }

               
                TotalHoldBuyAdvPrice = value;
                OnPropertyChanged("totalHoldBuyAdvPrice");
            }
        }

        private string TotalHoldSaleAdvPrice;
        public string totalHoldSaleAdvPrice
        {
            get
            {
                return TotalHoldSaleAdvPrice;
            }
            set
            {
                if (TotalHoldSaleAdvPrice == value)
                {
                    return;
                }
                TotalHoldSaleAdvPrice = value;
                OnPropertyChanged("totalHoldSaleAdvPrice");
            }
        }

        private int TodayHoldBuyNumber;
        public int todayHoldBuyNumber
        {
            get
            {
                return TodayHoldBuyNumber;
            }
            set
            {
                if (TodayHoldBuyNumber == value)
                {
                    return;
                }
                TodayHoldBuyNumber = value;
                OnPropertyChanged("todayHoldBuyNumber");
            }
        }

        private int TodayHoldSaleNumber;
        public int todayHoldSaleNumber
        {
            get
            {
                return TodayHoldSaleNumber;
            }
            set
            {
                if (TodayHoldSaleNumber == value)
                {
                    return;
                }
                TodayHoldSaleNumber = value;
                OnPropertyChanged("todayHoldSaleNumber");
            }
        }
        /// <summary>
        /// Text counterpart of the decimal field openPriceBuyAct; like the other paired prices, the
        /// setter does not parse the string or update the decimal.
        /// </summary>
        private string OpenPriceBuy;
        public string openPriceBuy
        {
            get
            {
                return OpenPriceBuy;
            }
            set
            {
                if (OpenPriceBuy == value)
                {
                    return;
                }
              

                OpenPriceBuy = value;
                OnPropertyChanged("openPriceBuy");
            }
        }

        private string OpenPriceSale;
        public string openPriceSale
        {
            get
            {
                return OpenPriceSale;
            }
            set
            {
                if (OpenPriceSale == value)
                {
                    return;
                }
               

                OpenPriceSale = value;
                OnPropertyChanged("openPriceSale");
            }
        }

        /// <summary>
        /// fuyingBuy and fuyingSale are text; the setter stores whatever string it is given without
        /// parsing it, so a non-numeric value is kept and shown as is.
        /// </summary>
        private string FuyingBuy;
        public string fuyingBuy
        {
            get
            {
                return FuyingBuy;
            }
            set
            {
                if (FuyingBuy == value)
                {
                    return;
                }
                FuyingBuy = value;
                OnPropertyChanged("fuyingBuy");
            }
        }
        private string FuyingSale;
        public string fuyingSale
        {
            get
            {
                return FuyingSale;
            }
            set
            {
                if (FuyingSale == value)
                {
                    return;
                }
                FuyingSale = value;
                OnPropertyChanged("fuyingSale");
            }
        }


        /// <summary>
        /// The public fields below hold decimal and int values without notification and cannot be
        /// bound by WPF. They start at zero and nothing in this class reads or writes them, so a
        /// read before any assignment returns 0, which cannot be told apart from a real zero.
        /// </summary>
        public decimal totalHoldBuyAdvPriceActYestoday = 0;
        public decimal totalHoldSaleAdvPriceActYestoday = 0;

        public int totalHoldBuyNumberYestoday = 0;
        public int totalHoldSaleNumberYestoday = 0;

        public decimal openPriceBuyActYestoday = 0;
        public decimal openPriceSaleActYestoday = 0;

        /// <summary>
        /// Decimal values for the current day; they are separate from the Yestoday fields above,
        /// and nothing here carries one set over into the other.
        /// </summary>
        public decimal totalHoldBuyAdvPriceAct = 0;
        public decimal totalHoldSaleAdvPriceAct = 0;

        public decimal openPriceBuyAct = 0;
        public decimal openPriceSaleAct = 0;

        /// <summary>
        /// Yesterday's margins are decimal fields, while the current useMarginBuy and useMarginSale
        /// below are notifying strings, so the two cannot be compared or added without converting
        /// the text.
        /// </summary>
        public decimal useMarginBuyYestoday = 0;
        public decimal useMarginSaleYestoday = 0;

        private string UseMarginBuy;
        public string useMarginBuy
        {
            get
            {
                return UseMarginBuy;
            }
            set
            {
                if (UseMarginBuy == value)
                {
                    return;
                }
                UseMarginBuy = value;
                OnPropertyChanged("useMarginBuy");
            }
        }
        
        private string UseMarginSale;
        public string useMarginSale
        {
            get
            {
                return UseMarginSale;
            }
            set
            {
                if (UseMarginSale == value)
                {
                    return;
                }
                UseMarginSale = value;
                OnPropertyChanged("useMarginSale");
            }
        }
        /// <summary>
        /// pingcangBuyNumber and pingcangSaleNumber are plain ints with no range check; changing
        /// them does not change holdNum or any of the total counts above.
        /// </summary>
        private int PingcangBuyNumber;
        public int pingcangBuyNumber
        {
            get
            {
                return PingcangBuyNumber;
            }
            set
            {
                if (PingcangBuyNumber == value)
                {
                    return;
                }
                PingcangBuyNumber = value;
                OnPropertyChanged("pingcangBuyNumber");
            }
        }
        private int PingcangSaleNumber;
        public int pingcangSaleNumber
        {
            get
            {
                return PingcangSaleNumber;
            }
            set
            {
                if (PingcangSaleNumber == value)
                {
                    return;
                }
                PingcangSaleNumber = value;
                OnPropertyChanged("pingcangSaleNumber");
            }
        }
    }
}
