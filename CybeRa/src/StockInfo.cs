/*
 * Keeps one contract's quote as bindable strings and brushes, and runs the trading automation
 * attached to that contract. A snapshot enters through newMarketData, which drops stale ones. It
 * then goes through SetMarketData to marketData, which stores it and sets hasNewMarketNeedUpdate.
 * freshMarket later consumes that flag and chooses either the full refresh in updateMarketData or
 * a trade-only variant; updateMarketData ends in updateOtherData, which works out change and
 * percent, feeds charts and the spreadsheet, and then runs doSelfStrategyData for strategy
 * triggers, stop chasing and repricing. A separate path, onchangePrice, runs stop-loss and
 * take-profit checks that close positions through do_xiadan, and do_tiaojian sends conditional
 * orders. Plain bool fields such as hasStartTriggerFlag, yingsunStartFlag and frushingFlag keep
 * these passes from overlapping, and almost everything reaches orders, positions and settings
 * through mainWin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Media;
using System.Linq;
using System.Windows.Forms;
using System.Windows;

using CybeRa.common;
using System.Net.Sockets;

using CommonClassLib;
using CybeRa.bean;
using CommonFunction;
using ClassLibrarySocket;
using WFAClient;

namespace CybeRa
{
    // 行情信息实体
    public class StockInfo : ColorModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Each private field below backs the property of the same name starting with a lower-case
        /// letter. The setter raises PropertyChanged only when the value actually changes.
        /// </summary>
        private String Jiaoyisuo_name;
        private String CurrencyName;

        private String Code;
        private String Name;
        private String Total;
        private String CurrPrice;
        private String BuyPrice;
        private String BuyNumber;
        private String SalePrice;
        private String SaleNumber;
        private String UpDown;
        private String HoldNumber;
        private String TotalNumber;
        private String AdvPrice;
        private String Open;
        private String OldClose;
        private String TradePrice;
        private String OldTradePrice;
        private String MinReducePrice;
        private String MaxAddPrice;
        private String CurrNumber;
        private String OldNumber;
        private String Low;
        private String Hhigh;
        private String Close;
        private String UpDownPercent;
        private String FollowPrice;

        /// <summary>
        /// Each TaskTimeNotify call replaces this reference with a new timer, whose Tick handler is
        /// timer_TaskTimeNotify.
        /// </summary>
        private System.Windows.Forms.Timer timer_Notify;

        public MarketInfo waitFrushMarketData;
        /// <summary>
        /// Backing field of marketData. It is public, so writing it directly skips the property's
        /// firstData capture, PropertyChanged and hasNewMarketNeedUpdate. The refresh methods read
        /// this field rather than the property.
        /// </summary>
        public MarketInfo MarketData;

        /// <summary>
        /// Latest snapshot accepted by newMarketData. It is kept even when it is not forwarded to
        /// marketData, and its filledNum is the reference for the stale check.
        /// </summary>
        private MarketInfo NewMarketData;

        public String jiaoyisuo_name { 
            get { 
                return Jiaoyisuo_name; 
            } 
            set { 
                if (Jiaoyisuo_name != value) 
                {
                    Jiaoyisuo_name = value;  
                    OnPropertyChanged("jiaoyisuo_name"); 
                } 
            } 
        }
        public String currencyName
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
        /// The string properties compare with the string != operator, which compares contents, so
        /// an equal value from a new snapshot raises no PropertyChanged. code is the key this quote
        /// is matched on everywhere: positions, conditional orders, the strategy dependency map,
        /// charts and the five-level popup.
        /// </summary>
        public String code { 
            get {
                return Code; 
            } 
            set {
                if (Code != value)
                {
                    Code = value;  
                    OnPropertyChanged("code"); 
                } 
            } 
        }
        /// <summary>
        /// name is the key compared by SortByName.
        /// </summary>
        public String name { get { return Name; } set { if (Name != value) { Name = value; OnPropertyChanged("name"); } } }
        public String total { get { return Total; } set { if (Total != value) { Total = value; OnPropertyChanged("total"); } } }
        public String currPrice { get { return CurrPrice; } set { if (CurrPrice != value) { CurrPrice = value; OnPropertyChanged("currPrice"); } } }
        public String buyPrice { get { return BuyPrice; } set { if (BuyPrice != value) { BuyPrice = value; OnPropertyChanged("buyPrice"); } } }
        public String buyNumber { get { return BuyNumber; } set { if (BuyNumber != value) { BuyNumber = value; OnPropertyChanged("buyNumber"); } } }
        public String salePrice { get { return SalePrice; } set { if (SalePrice != value) { SalePrice = value; OnPropertyChanged("salePrice"); } } }
        public String saleNumber { get { return SaleNumber; } set { if (SaleNumber != value) { SaleNumber = value; OnPropertyChanged("saleNumber"); } } }
        public String upDown { get { return UpDown; } set { if (UpDown != value) { UpDown = value; OnPropertyChanged("upDown"); } } }
        /// <summary>
        /// Empty strings are ignored, so this property cannot be cleared by assigning "".
        /// </summary>
        public String holdNumber { get { return HoldNumber; } set { if (HoldNumber != value && value != "") { HoldNumber = value; OnPropertyChanged("holdNumber"); } } }
        /// <summary>
        /// Same rule as holdNumber: assigning "" leaves the current value in place.
        /// </summary>
        public String totalNumber { get { return TotalNumber; } set { if (TotalNumber != value && value != "") { TotalNumber = value; OnPropertyChanged("totalNumber"); } } }
        public String advPrice { get { return AdvPrice; } set { if (AdvPrice != value) { AdvPrice = value; OnPropertyChanged("advPrice"); } } }
        public String open { get { return Open; } set { if (Open != value) { Open = value; OnPropertyChanged("open"); } } }
        /// <summary>
        /// Wherever oldClose is set from a snapshot, the same value is also copied into
        /// oldTradePrice.
        /// </summary>
        public String oldClose { get { return OldClose; } set { if (OldClose != value) { OldClose = value; OnPropertyChanged("oldClose"); } } }
        public String tradePrice { get { return TradePrice; } set { if (TradePrice != value) { TradePrice = value; OnPropertyChanged("tradePrice"); } } }
        /// <summary>
        /// oldTradePrice is the base for change, percent and most colours. updateFirstMarketData
        /// writes "0" into it when it is empty and the compare base is not 上一笔.
        /// </summary>
        public String oldTradePrice { get { return OldTradePrice; } set { if (OldTradePrice != value) { OldTradePrice = value; OnPropertyChanged("oldTradePrice"); } } }
        public String minReducePrice { get { return MinReducePrice; } set { if (MinReducePrice != value) { MinReducePrice = value; OnPropertyChanged("minReducePrice"); } } }
        public String maxAddPrice { get { return MaxAddPrice; } set { if (MaxAddPrice != value) { MaxAddPrice = value; OnPropertyChanged("maxAddPrice"); } } }
        public String currNumber { get { return CurrNumber; } set { if (CurrNumber != value) { CurrNumber = value; OnPropertyChanged("currNumber"); } } }
        public String oldNumber { get { return OldNumber; } set { if (OldNumber != value) { OldNumber = value; OnPropertyChanged("oldNumber"); } } }
        public String low { get { return Low; } set { if (Low != value) { Low = value; OnPropertyChanged("low"); } } }
        public String high { get { return Hhigh; } set { if (Hhigh != value) { Hhigh = value; OnPropertyChanged("high"); } } }
        public String close { get { return Close; } set { if (Close != value) { Close = value; OnPropertyChanged("close"); } } }
        public String upDownPercent { get { return UpDownPercent; } set { if (UpDownPercent != value) { UpDownPercent = value; OnPropertyChanged("upDownPercent"); } } }
        /// <summary>
        /// Decimal places used when formatting and rounding this contract's prices.
        /// </summary>
        public int dotLength { get; set; }
        public int dotLength_Carry { get; set; }
        public int unit { get; set; }
        public String maxOrderNumber { get; set; }
        public String freezenPercent { get; set; }
        public String freezenMoney { get; set; }
        public String feeMoney { get; set; }
        public String feePercent { get; set; }

        /// <summary>
        /// lastPrice, and lastBuyPrice and lastSalePrice below, are written by freshMarket from
        /// every consumed snapshot, even while displayFlag is false. They change only when the
        /// snapshot carries a non-empty value, so an empty field keeps the previous one.
        /// </summary>
        public String lastPrice { get; set; }
        public String lastNumber { get; set; }
        public String lastBuyPrice { get; set; }
        public String lastSalePrice { get; set; }
        /// <summary>
        /// updateMarketData writes followPrice only while mainWin.ButtonsMarketInfo is this quote.
        /// It reads the ask when mainWin.currMaiMai is buy and the bid when it is sell.
        /// </summary>
        public String followPrice { get { return FollowPrice; } set { if (FollowPrice != value) { FollowPrice = value; OnPropertyChanged("followPrice"); } } }
        public String lastBuyNumber { get; set; }
        public String lastSaleNumber { get; set; }

        /// <summary>
        /// First snapshot received, set by marketData or newMarketData; updateFirstMarketData draws
        /// from it.
        /// </summary>
        public MarketInfo firstData { get; set; }

        /// <summary>
        /// Diagnostic tick comparing mainWin's received snapshot count with frushedCount for this
        /// quote.
        /// </summary>
        private void timer_TaskTimeNotify(object sender, EventArgs e)
        {
            try
            {
                // The two counts are written side by side without being compared:
                // receivedMarketDataNum comes from mainWin, frushedCount from this quote.
                mainWin.errorMsgLog.log(LogLevel.IMPORTANT, code + " ;接收的数据数=" + mainWin.receivedMarketDataNum + ";刷新了的数据数=" + frushedCount);

            }
            catch (Exception ex)
            {
                // A null mainWin makes the log line throw. logException then does nothing, because
                // it also needs mainWin.
                logException(ex);
            }
        }

        /// <summary>
        /// Starts a one-second timer that logs how many snapshots mainWin received against how many
        /// this quote has refreshed.
        /// </summary>
        public void TaskTimeNotify()
        {
            // BeginInvoke only queues the lambda and returns, so this try covers the queuing
            // alone. An exception inside the lambda surfaces on the dispatcher thread, not here.
            try
            {
                // A Windows Forms timer ticks on the thread that created it, so it is created
                // through the dispatcher to tick on the UI thread. Each call adds another timer;
                // timers from earlier calls are not stopped here.
                mainWin.Dispatcher.BeginInvoke(new Action(() =>
                {
                    //1 创建定时执行的对象
                    timer_Notify = new System.Windows.Forms.Timer();
                    //2 设置定时的基本参数
                    timer_Notify.Interval = 1000;//时间间隔 ms 为单位 1000ms=1s
                    // Enabled = true already starts a Windows Forms timer, and Start below has the
                    // same effect. Attaching the Tick handler after enabling cannot miss a tick,
                    // because ticks come through the UI message loop only after this lambda
                    // returns.
                    timer_Notify.Enabled = true;//设置执行
                    timer_Notify.Tick += new EventHandler(timer_TaskTimeNotify);//设置钩子函数 (时间到了之后，应该要执行什么样的动作) 
                    timer_Notify.Start();
                }));//将这个对象执行起来
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Sets displayFlag from the market-data rights in MainWindow for the contract's exchange.
        /// Exchanges not listed here always stay displayable. The refresh methods return early when
        /// the flag is false.
        /// </summary>
        public void setMarketDisplayRight(HeYueInfo heyue)
        {
            // The local shadows the field of the same name. The field is written only at the end
            // through this.displayFlag, so the refresh methods never see an intermediate value.
            bool displayFlag = true;
            try
            {


                // A null heyue throws on this first read; the catch logs it and the field is set
                // to true. Codes are compared exactly, so any other spelling falls through to the
                // default of displayable.
                if (heyue.jiaoyisuo_code == "CME_CBT")
                {

                    if (!MainWindow.canUseCMECBTMarketFlag)
                    {
                        displayFlag = false;
                    }

                }
                else if (heyue.jiaoyisuo_code == "CME")
                {
                    // CME contracts are told apart by jiaoyisuo_code2. Empty or "CME" uses the CME
                    // right; CME_COMEX and CME_NYMEX use their own. Any other code2 stays
                    // displayable.
                    if (CybeRa.common.Utils.isNull(heyue.jiaoyisuo_code2) || heyue.jiaoyisuo_code2 == "CME")
                    {
                        if (!MainWindow.canUseCMEMarketFlag)
                        {
                            displayFlag = false;
                        }
                    }
                    else if (heyue.jiaoyisuo_code2 == "CME_COMEX")
                    {
                        if (!MainWindow.canUseCMECOMEXMarketFlag)
                        {
                            displayFlag = false;
                        }
                    }
                    else if (heyue.jiaoyisuo_code2 == "CME_NYMEX")
                    {
                        if (!MainWindow.canUseCMENYMEXMarketFlag)
                        {
                            displayFlag = false;
                        }
                    }

                }
                else if (heyue.jiaoyisuo_code == "NYBOT" || heyue.jiaoyisuo_code == "eCBOT")
                {
                    // Two exchange codes share one right here.
                    if (!MainWindow.canUseICEUSMarketFlag)
                    {
                        displayFlag = false;
                    }
                }
                else if (heyue.jiaoyisuo_code == "ICE")
                {
                    if (!MainWindow.canUseICEECMarketFlag)
                    {
                        displayFlag = false;
                    }
                }
                else if (heyue.jiaoyisuo_code == "Liffe")
                {
                    if (!MainWindow.canUseICEEFMarketFlag)
                    {
                        displayFlag = false;
                    }
                }
                else if (heyue.jiaoyisuo_code == "HKEX")
                {
                    if (!MainWindow.canUseHKEXMarketFlag)
                    {
                        displayFlag = false;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }

            // Written once after the checks; if a check throws, the value reached so far is kept.
            this.displayFlag = displayFlag;


        }

        //行情数据接收时的处理
        public void SetMarketData(MarketInfo data)
        {
            try
            {


                // Snapshots of type "M" never reach marketData, so they trigger no refresh.
                if (data.type != "M")
                {
                    // Assigning through the property captures firstData, raises PropertyChanged
                    // and sets hasNewMarketNeedUpdate. Assigning the MarketData field would skip
                    // all three.
                    marketData = data;

                    //分析图(五档、当日K线)按合约取最新行情；行情分析未初始化时为null
                    if (ClassLibraryGlobalValue.GlobalValue.gDIcMarketInfo != null)
                    {
                        // Stored under data.code, so a reader keyed by contract sees the newest
                        // non-M snapshot even before freshMarket has drawn it.
                        ClassLibraryGlobalValue.GlobalValue.gDIcMarketInfo[data.code] = data;
                    }

                }

            }
            catch (Exception ex)
            {
                // A null data throws on data.type and ends here; logException needs mainWin to
                // record it.
                logException(ex);
            }
        }

        /// <summary>
        /// Setting a different instance sets hasNewMarketNeedUpdate. freshMarket consumes that
        /// flag, so several sets between two refreshes give one refresh with the newest snapshot.
        /// </summary>
        public MarketInfo marketData
        {
            get { return MarketData; }
            set
            {
                // The setter does nothing when the new value equals the current one by !=, so
                // handing in the same object again triggers no refresh.
                if (MarketData != value)
                {
                    try
                    {
                        // The first snapshot ever stored also becomes firstData for
                        // updateFirstMarketData.
                        if (this.MarketData == null)
                        {
                            // The null test reads the old value before the assignment below. That
                            // is why only the very first stored snapshot becomes firstData.
                            this.firstData = value;
                        }


                        MarketData = value;
                        OnPropertyChanged("marketData");

                        hasNewMarketNeedUpdate = true;

                    }
                    catch (Exception ex)
                    {
                        logException(ex);
                    }


                }
            }
        }

        /// <summary>
        /// Incoming snapshot. A snapshot whose cumulative filledNum is lower than the one held is
        /// dropped as stale.
        /// </summary>
        public MarketInfo newMarketData
        {
            get { return NewMarketData; }
            set
            {
                // Runs before the equality test, so the first value ever assigned, even null,
                // becomes firstData.
                if (NewMarketData == null)
                {
                    this.firstData = value;
                }

                if (NewMarketData != value)
                {
                    // The stale check needs both snapshots. A first snapshot, or a null on either
                    // side, goes straight through.
                    if (NewMarketData != null && value != null)
                    {
                        // Holding 1200, an update with 1180 is ignored; one with 1200 or more is
                        // taken.
                        if (Utils.PaseInt(value.filledNum) < Utils.PaseInt(NewMarketData.filledNum))
                        {
                            // Returning here skips PropertyChanged and the forwarding below, so
                            // marketData keeps the newer snapshot it already holds.
                            return;
                        }
                    }

                    NewMarketData = value;
                    OnPropertyChanged("newMarketData");

                    // Forwarded to marketData only when reception is on and hasStartFlag is false.
                    // Otherwise the snapshot is kept here without a refresh.
                    if(NewMarketData != null && !hasStartFlag && mainWin.startReceiveMarketDataFlag)
                    {
                        // newMarketData now returns value, so SetMarketData receives the snapshot
                        // just accepted. The condition reads mainWin without a null test and this
                        // setter has no try. mainWin must therefore be set before a non-null
                        // snapshot arrives while hasStartFlag is false.
                        SetMarketData(newMarketData);
                    }
                }
            }
        }

        public int TabIndex { get; set; }



        /// <summary>
        /// Working strategy orders for this strategy quote. triggerOrder fires their active leg and
        /// removes them once they are finished.
        /// </summary>
        public List<WeiTuoInfo> strategyOrderList = new List<WeiTuoInfo>();

        /// <summary>
        /// Orders watched for stop-loss chasing in doSelfStrategyData. Each one is modified or
        /// cancelled at most once and then removed.
        /// </summary>
        public List<WeiTuoInfo> zhisunOrderList = new List<WeiTuoInfo>();

        /// <summary>
        /// Active-leg orders whose price doSelfStrategyData keeps in line with the passive legs'
        /// quotes.
        /// </summary>
        public List<WeiTuoInfo> ModifyOrderList = new List<WeiTuoInfo>();

        /// <summary>
        /// Strategy definition when this quote is a spread strategy. selfList[0] is the active leg;
        /// selfList[1] and selfList[2] are the passive legs.
        /// </summary>
        public StrategyCombination strategyInfo = null;
        public bool needFreshFlag = false;
        /// <summary>
        /// While set, newMarketData stores snapshots without forwarding them to marketData.
        /// </summary>
        public bool hasStartFlag = false;
        /// <summary>
        /// Owned by triggerOrder. It is set for a whole pass plus the 200 ms pause after it, and
        /// cleared on both the normal and the exception path.
        /// </summary>
        public bool hasStartTriggerFlag = false;

        /// <summary>
        /// do_zhisunzhiying writes it at the start of each pass and do_xiadan clears it. The
        /// finally block in do_zhisunzhiying reads it to decide whether yingsunStartFlag reopens.
        /// </summary>
        public bool needResetFlag = true;

        /// <summary>
        /// When false, the refresh methods return without touching the displayed values.
        /// </summary>
        public bool displayFlag = true;
        /// <summary>
        /// Counts refreshes of this quote. freshMarket increments it only when displayFlag is true
        /// and the chosen refresh method has returned; timer_TaskTimeNotify only reads it.
        /// </summary>
        decimal frushedCount = 0;

        /// <summary>
        /// Set by marketData and by doSelfStrategyData for dependent strategy quotes; freshMarket
        /// clears it.
        /// </summary>
        public bool hasNewMarketNeedUpdate = false;



        /// <summary>
        /// Conditional orders waiting for their trigger price. do_tiaojian removes an entry once it
        /// fires.
        /// </summary>
        public List<WeiTuoInfo> tiaojiandanList = new List<WeiTuoInfo>();

        /// <summary>
        /// Orders cancelled by do_xiadan ahead of its closing order. While this list is non-empty,
        /// do_xiadan does not send.
        /// </summary>
        public List<WeiTuoInfo> cancelList = new List<WeiTuoInfo>();

        /// <summary>
        /// Closing order built by do_xiadan. While it is non-null, do_zhisunzhiying does not run
        /// again for this contract.
        /// </summary>
        public WeiTuoInfo zhisunzhiyingInfo = null;


        /// <summary>
        /// Raised by every bindable setter and brush property, always with the lower-case property
        /// name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied first, so a listener removed between the null test and the call
        /// cannot cause a call on null.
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
        /// Almost every method reads mainWin without a null test; only logException guards it. It
        /// must be set before snapshots are refreshed or orders are evaluated.
        /// </summary>
        public MainWindow mainWin { get; set; }

        /// <summary>
        /// latestChiCang and latestOldChiCang are refilled from mainWin.chicangTotalList on each
        /// stop-loss pass that gets past the early checks. They keep their previous rows when a
        /// pass returns before that point.
        /// </summary>
        public ChiCangInfo latestChiCang { get; set; }
        public ChiCangInfo latestOldChiCang { get; set; }
        /// <summary>
        /// Stop-loss/take-profit rule for this contract; do_zhisunzhiying does nothing while it is
        /// null. Its conditionMethod picks the price that is compared, and its pingcangMethod picks
        /// how the closing order is priced.
        /// </summary>
        public YingSunInfo latestYingSun { get; set; }

        /// <summary>
        /// Per-contract gate of do_zhisunzhiying. It is separate from mainWin.yingsunStartFlag, the
        /// global switch tested beside it.
        /// </summary>
        public bool yingsunStartFlag = false;

        /// <summary>
        /// Checks one position row against the loaded rule. A row where both totalHoldBuyNumber and
        /// totalHoldSaleNumber are non-"0" never passes the bid/ask filters below, because one
        /// priceType cannot satisfy both.
        /// </summary>
        private void do_zhisunzhiying_chicang(ChiCangInfo info, String priceType)
        {

            try
            {


                // 挂单价 checks a long against the bid and a short against the ask. Only ticks of
                // that side get through (priceType "2" is bid, "3" is ask).
                if (latestYingSun.conditionMethod == "挂单价")
                {
                    if (info.totalHoldBuyNumber != "0" && priceType != "2")
                    {
                        return;
                    }

                    if (info.totalHoldSaleNumber != "0" && priceType != "3")
                    {
                        return;
                    }
                }
                else if (latestYingSun.conditionMethod == "对盘价")
                {
                    // 对盘价 is the reverse: a long is checked on ask ticks and a short on bid ticks.
                    if (info.totalHoldBuyNumber != "0" && priceType != "3")
                    {
                        return;
                    }

                    if (info.totalHoldSaleNumber != "0" && priceType != "2")
                    {
                        return;
                    }
                }
                string openPrice = "";
                string holdType = "";
                string orderNumber = "";

                // The position's openPrice is the base of all four trigger levels. A stop or
                // target is always the open price plus or minus a fixed distance.
                openPrice = info.openPrice;
                // holdType "1" is a long (buy holding non-"0") and "2" a short. The quantity to
                // close is the whole held amount of that side.
                if (!info.totalHoldBuyNumber.Equals("0"))
                {
                    // A row with both sides non-"0" is treated as a long here, since the buy side
                    // is tested first.
                    holdType = "1";
                    orderNumber = info.totalHoldBuyNumber;
                }
                else
                {
                    holdType = "2";
                    orderNumber = info.totalHoldSaleNumber;
                }
                string conditionPrice = "";
                // An unrecognised conditionMethod leaves conditionPrice empty, so the checks below
                // skip the row.
                if (latestYingSun.conditionMethod.Equals("最新价"))
                {
                    // 最新价 uses this quote's displayed last price for both longs and shorts.
                    conditionPrice = currPrice;
                }
                else if (latestYingSun.conditionMethod.Equals("对盘价"))
                {
                    if (holdType.Equals("2"))
                    {

                        // With 对盘价 a short reads the displayed bid and a long the displayed ask.
                        // 挂单价 below takes the opposite pairing.
                        conditionPrice = buyPrice;
                    }
                    else if (holdType.Equals("1"))
                    {
                        conditionPrice = salePrice;
                    }
                }
                else if (latestYingSun.conditionMethod.Equals("挂单价"))
                {
                    if (holdType.Equals("1"))
                    {
                        conditionPrice = buyPrice;
                    }
                    else if (holdType.Equals("2"))
                    {
                        conditionPrice = salePrice;
                    }
                }

                // 按触发价格 sends at the trigger price with limitOrderFlag "1" and guards each row
                // with zhisunZhiyingFlag. The other method sends the open price with
                // limitOrderFlag "2" and never reads the flag, relying only on the gate in
                // do_zhisunzhiying.
                if (latestYingSun.pingcangMethod.Equals("按触发价格"))
                {
                    // A condition price that parses to 0 or less skips the row, so an empty or
                    // zero display price never fires.
                    if (!conditionPrice.Equals("") && Utils.PaseDecimal(conditionPrice) > 0)
                    {
                        //止损
                        if (!Utils.isNull(latestYingSun.zhisunPriceDot))
                        {
                            // Stop-loss is tested before take-profit. If the stop fires,
                            // zhisunZhiyingFlag is already set when the take-profit test runs, so
                            // in this branch a row yields at most one closing order per call.
                            if (holdType.Equals("1"))
                            {
                                // Long stop. zhisunPriceDot is a price distance used as it stands,
                                // not a tick count. Open 100, dot 5 gives a stop at 95; it fires
                                // when the condition price is 95 or lower, and sells.
                                decimal zhisunPrice = Utils.PaseDecimal(openPrice) - Utils.PaseDecimal(latestYingSun.zhisunPriceDot);
                                if (zhisunPrice >= Utils.PaseDecimal(conditionPrice))
                                {
                                    // The flag sits on the ChiCangInfo row, so it stops repeat
                                    // triggers only for that same row object.
                                    if (Utils.isNull(info.zhisunZhiyingFlag))//防止多次触发
                                    {
                                        // Returns before the flag is set, so the row can still
                                        // fire on a later tick once the connection is back.
                                        if (!mainWin.checkTradeServerConnectStatusNoAlert())
                                        {
                                            return;
                                        }

                                        // Set before the order goes out, so a tick arriving during
                                        // the send sees the row as already fired.
                                        info.zhisunZhiyingFlag = Constants.FLAG_ON;
                                        // The arguments are kind "1" (stop-loss) and side "2"
                                        // (sell), then the condition price as chicangPrice and the
                                        // whole long quantity. The last two are the stop level as
                                        // text and limitOrderFlag "1".
                                        do_xiadan("1", "2", conditionPrice, orderNumber, zhisunPrice.ToString(), "1");

                                    }

                                }
                            }
                            else
                            {
                                // Short stop: open 100, dot 5 gives 105. It fires at 105 or higher
                                // and buys back.
                                decimal zhisunPrice = Utils.PaseDecimal(openPrice) + Utils.PaseDecimal(latestYingSun.zhisunPriceDot);
                                if (zhisunPrice <= Utils.PaseDecimal(conditionPrice))
                                {
                                    if (Utils.isNull(info.zhisunZhiyingFlag))//防止多次触发
                                    {
                                        if (!mainWin.checkTradeServerConnectStatusNoAlert())
                                        {
                                            return;
                                        }

                                        info.zhisunZhiyingFlag = Constants.FLAG_ON;
                                        // Same call for a short stop, with side "1" to buy back.
                                        do_xiadan("1", "1", conditionPrice, orderNumber, zhisunPrice.ToString(), "1");
                                    }

                                }
                            }
                        }

                        //止盈
                        if (!Utils.isNull(latestYingSun.zhiyingPriceDot))
                        {
                            if (holdType.Equals("1"))
                            {
                                // Long take-profit: open 100, dot 8 gives 108. It fires at 108 or
                                // higher and sells.
                                decimal zhiyingPrice = Utils.PaseDecimal(openPrice) + Utils.PaseDecimal(latestYingSun.zhiyingPriceDot);
                                // Inclusive: in this example the target fires at exactly 108.
                                if (zhiyingPrice <= Utils.PaseDecimal(conditionPrice))
                                {
                                    if (Utils.isNull(info.zhisunZhiyingFlag))//防止多次触发
                                    {
                                        if (!mainWin.checkTradeServerConnectStatusNoAlert())
                                        {
                                            return;
                                        }

                                        info.zhisunZhiyingFlag = Constants.FLAG_ON;

                                        // Kind "2" makes do_xiadan put the level in stopAddPrice
                                        // instead of stopReducePrice.
                                        do_xiadan("2", "2", conditionPrice, orderNumber, zhiyingPrice.ToString(), "1");


                                    }


                                }
                            }
                            else
                            {
                                // Short take-profit: open 100, dot 8 gives 92. It fires at 92 or
                                // lower and buys back.
                                decimal zhiyingPrice = Utils.PaseDecimal(openPrice) - Utils.PaseDecimal(latestYingSun.zhiyingPriceDot);
                                // Inclusive: a condition price of exactly 92 fires.
                                if (zhiyingPrice >= Utils.PaseDecimal(conditionPrice))
                                {
                                    if (Utils.isNull(info.zhisunZhiyingFlag))//防止多次触发
                                    {
                                        if (!mainWin.checkTradeServerConnectStatusNoAlert())
                                        {
                                            return;
                                        }

                                        info.zhisunZhiyingFlag = Constants.FLAG_ON;
                                        do_xiadan("2", "1", conditionPrice, orderNumber, zhiyingPrice.ToString(), "1");

                                    }

                                }
                            }
                        }

                    }
                }
                else
                {
                    // This branch mirrors the one above in levels and comparisons. Only the
                    // missing flag guard, the chicangPrice argument and limitOrderFlag "2" differ;
                    // with "2", do_xiadan prices the order at the current last price.
                    if (!conditionPrice.Equals("") && Utils.PaseDecimal(conditionPrice) > 0)
                    {
                        //止损
                        if (!Utils.isNull(latestYingSun.zhisunPriceDot))
                        {
                            if (holdType.Equals("1"))
                            {
                                decimal zhisunPrice = Utils.PaseDecimal(openPrice) - Utils.PaseDecimal(latestYingSun.zhisunPriceDot);
                                // Open 100, dot 5 and a condition price of 94 meet 95 >= 94, so
                                // the long is sold.
                                if (zhisunPrice >= Utils.PaseDecimal(conditionPrice))
                                {
                                    if (!mainWin.checkTradeServerConnectStatusNoAlert())
                                    {
                                        return;
                                    }

                                    info.zhisunZhiyingFlag = Constants.FLAG_ON;
                                    // Here the open price is passed as chicangPrice, which
                                    // do_xiadan only writes to the log.
                                    do_xiadan("1", "2", openPrice, orderNumber, zhisunPrice.ToString(), "2");
                                }
                            }
                            else
                            {
                                decimal zhisunPrice = Utils.PaseDecimal(openPrice) + Utils.PaseDecimal(latestYingSun.zhisunPriceDot);
                                if (zhisunPrice <= Utils.PaseDecimal(conditionPrice))
                                {
                                    if (!mainWin.checkTradeServerConnectStatusNoAlert())
                                    {
                                        return;
                                    }

                                    info.zhisunZhiyingFlag = Constants.FLAG_ON;
                                    do_xiadan("1", "1", openPrice, orderNumber, zhisunPrice.ToString(), "2");
                                }
                            }
                        }

                        //止盈
                        if (!Utils.isNull(latestYingSun.zhiyingPriceDot))
                        {
                            if (holdType.Equals("1"))
                            {
                                decimal zhiyingPrice = Utils.PaseDecimal(openPrice) + Utils.PaseDecimal(latestYingSun.zhiyingPriceDot);
                                if (zhiyingPrice <= Utils.PaseDecimal(conditionPrice))
                                {
                                    if (!mainWin.checkTradeServerConnectStatusNoAlert())
                                    {
                                        return;
                                    }

                                    info.zhisunZhiyingFlag = Constants.FLAG_ON;
                                    do_xiadan("2", "2", openPrice, orderNumber, zhiyingPrice.ToString(), "2");
                                }
                            }
                            else
                            {
                                decimal zhiyingPrice = Utils.PaseDecimal(openPrice) - Utils.PaseDecimal(latestYingSun.zhiyingPriceDot);
                                if (zhiyingPrice >= Utils.PaseDecimal(conditionPrice))
                                {
                                    if (!mainWin.checkTradeServerConnectStatusNoAlert())
                                    {
                                        return;
                                    }

                                    info.zhisunZhiyingFlag = Constants.FLAG_ON;
                                    do_xiadan("2", "1", openPrice, orderNumber, zhiyingPrice.ToString(), "2");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under this method's name and does not reach
                // do_zhisunzhiying, which goes on to the next position row.
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "止损止盈触发出错！" + ex.ToString(), "do_zhisunzhiying_chicang");
            }
        }

        //priceType 1最新 2买盘 3卖盘
        private void do_zhisunzhiying(string priceType)
        {
            try
            {

                // Gate for one stop-loss/take-profit pass. It needs a loaded rule, the global
                // switch on mainWin turned on, no pass already running for this contract, and no
                // order built yet. zhisunzhiyingInfo stays set once do_xiadan has built an order,
                // so from then on this method does nothing more for the contract.
                if (latestYingSun != null && mainWin.yingsunStartFlag && !yingsunStartFlag && zhisunzhiyingInfo == null)
                {
                    // needResetFlag starts true on every pass. do_xiadan clears it once it has
                    // built an order, or when its cancel sweep fails. The Dispatcher.Invoke call
                    // there is synchronous, so the value is final by the time the finally block
                    // reads it.
                    needResetFlag = true;
                    // Closes this contract's gate before any other check. Even the early returns
                    // below then pass through finally with needResetFlag true and reopen it.
                    yingsunStartFlag = true;
                    // With the latest-price method only priceType "1" ticks count. The bid/ask
                    // methods are filtered per position in do_zhisunzhiying_chicang.
                    if (latestYingSun.conditionMethod == "最新价")
                    {
                        if (priceType != "1")
                        {
                            return;
                        }
                    }

                    // A lost trade connection returns before anything is flagged, so the same
                    // condition is checked again on the next tick.
                    if (!mainWin.checkTradeServerConnectStatusNoAlert())
                    {
                        return;
                    }

                    // While mainWin reports filledDataOnDoingFlag, the pass stops before positions
                    // are read. The gate reopens and the next tick tries again.
                    if (mainWin.filledDataOnDoingFlag)
                    {
                        return;
                    }


                    //查找当前合约的持仓信息数据
                    //持仓信息
                    List<ChiCangInfo> chiCangInfoList = mainWin.chicangTotalList.FindAll(p => p.code == this.code);
                    // FindAll returns an empty list when no position matches, so the else branch
                    // below handles that case.
                    if (chiCangInfoList != null && chiCangInfoList.Count > 0)
                    {
                        // Rows whose holdType matches the code-"0" hold type go to
                        // latestOldChiCang; all others go to latestChiCang. If several rows of one
                        // kind exist, the last one in the list wins.
                        latestOldChiCang = null;
                        // Both are cleared first, so a kind missing in this pass is not checked
                        // against a row from an earlier pass.
                        latestChiCang = null;
                        for (int i = 0; i < chiCangInfoList.Count; i++)
                        {
                            // Each row's holdType is compared as a plain string with what
                            // Utils.getHoldTypeByCode returns for "0".
                            if (chiCangInfoList[i].holdType == Utils.getHoldTypeByCode("0"))
                            {
                                latestOldChiCang = chiCangInfoList[i];
                            }
                            else
                            {
                                latestChiCang = chiCangInfoList[i];
                            }
                        }
                    }
                    else
                    {
                        //没有持仓数据，几乎不可能出现，先return
                        return;
                    }

                    // Both kinds are checked in this order on the same tick, and each call can
                    // fire its own order through do_xiadan.
                    if (latestOldChiCang != null)
                    {
                        do_zhisunzhiying_chicang(latestOldChiCang, priceType);
                    }

                    if (latestChiCang != null)
                    {
                        do_zhisunzhiying_chicang(latestChiCang, priceType);
                    }
                }
            }
            catch (Exception ex)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "止损止盈触发出错！" + ex.ToString(), "do_zhisunzhiying");
            }
            finally
            {
                // Reopen the gate only when no order was built, and that covers every early return
                // above. After a trigger, yingsunStartFlag stays set, so later ticks cannot fire a
                // second closing order.
                if (needResetFlag)
                {
                    yingsunStartFlag = false;
                }
            }

        }

        /// <summary>
        /// Conditional orders. The list is walked from the end and only the last entry whose code
        /// matches this quote is handled. The break after that first match leaves other entries for
        /// the same code to later calls.
        /// </summary>
        private void do_tiaojian(string priceType)
        {
            try
            {

                if (tiaojiandanList.Count > 0)
                {
                    // Every removal inside the loop is followed by the break below, so the
                    // shrinking list never shifts an index that is still to be read.
                    for (int i = tiaojiandanList.Count - 1; i >= 0; i--)
                    {
                        // Entries for other contracts are passed over; only an entry with this
                        // quote's code counts as the match.
                        if (tiaojiandanList[i].code.Equals(code))
                        {
                            // Last, bid and ask must all be non-empty and non-zero, or the matched
                            // entry is skipped for this call.
                            if (!Utils.isNull(currPrice) && Utils.PaseDecimal(currPrice) != 0
                                && !Utils.isNull(buyPrice) && Utils.PaseDecimal(buyPrice) != 0
                                && !Utils.isNull(salePrice) && Utils.PaseDecimal(salePrice) != 0)
                            {
                                // An unrecognised triggerMethod leaves "0" here, which meets any
                                // "<=" condition whose trigger price is zero or more.
                                string conditionPrice = "0";
                                // 对盘价 reads the opposite side (the ask for a buy); 挂单价 reads the
                                // own side (the bid for a buy).
                                if (tiaojiandanList[i].triggerMethod.Equals("最新价"))
                                {
                                    conditionPrice = currPrice;
                                }
                                else if (tiaojiandanList[i].triggerMethod.Equals("对盘价"))
                                {
                                    // Any buySale other than the buy constant is treated as a
                                    // sell.
                                    if (tiaojiandanList[i].buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                                    {

                                        conditionPrice = salePrice;
                                    }
                                    else
                                    {
                                        conditionPrice = buyPrice;
                                    }
                                }
                                else if (tiaojiandanList[i].triggerMethod.Equals("挂单价"))
                                {
                                    if (tiaojiandanList[i].buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                                    {
                                        conditionPrice = buyPrice;
                                    }
                                    else
                                    {
                                        conditionPrice = salePrice;
                                    }
                                }

                                //>=
                                if (tiaojiandanList[i].triggerCondition.Equals(">="))
                                {
                                    // Inclusive: a >= trigger at 100 fires when the condition
                                    // price is exactly 100.
                                    if (Utils.PaseDecimal(conditionPrice) >= Utils.PaseDecimal(tiaojiandanList[i].triggerPrice))
                                    {
                                        // triggerFlag matters only if the entry is seen again. On
                                        // success the entry is removed under the lock below.
                                        if (Utils.isNull(tiaojiandanList[i].triggerFlag))//防止多次触发
                                        {
                                            // Returns before the flag is set, so a dropped
                                            // connection only delays the trigger.
                                            if (!mainWin.checkTradeServerConnectStatusNoAlert())
                                            {
                                                return;
                                            }

                                            // The flag is set before the lock, so a second call
                                            // racing this one sees the entry as already fired.
                                            tiaojiandanList[i].triggerFlag = Constants.FLAG_ON;
                                            // Only the remove-and-send runs under the lock on
                                            // tiaojiandanList. The scan and price checks above
                                            // read the list unlocked.
                                            lock (tiaojiandanList)
                                            {
                                                // The clone is what gets sent and kept in
                                                // triggeredOrderList. The original entry is removed
                                                // under the lock, so it is never evaluated again.
                                                WeiTuoInfo info = mainWin.cloneWeiTuoInfo(tiaojiandanList[i]);
                                                // List.Remove takes out the first element equal to
                                                // this entry.
                                                tiaojiandanList.Remove(tiaojiandanList[i]);
                                                info.status = Constants.TRADE_STATUS_YIQINGQIU;
                                                // do_XiaDan sends the clone, already marked 已请求, not
                                                // the original entry.
                                                mainWin.do_XiaDan(info, this, false, true, 0);
                                                lock (mainWin.triggeredOrderList)
                                                {
                                                    // triggeredOrderList has its own lock, taken while
                                                    // the tiaojiandanList lock is held.
                                                    mainWin.triggeredOrderList.Add(info);
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (tiaojiandanList[i].triggerCondition.Equals("<="))
                                {
                                    if (Utils.PaseDecimal(conditionPrice) <= Utils.PaseDecimal(tiaojiandanList[i].triggerPrice))
                                    {
                                        if (Utils.isNull(tiaojiandanList[i].triggerFlag))//防止多次触发
                                        {
                                            if (!mainWin.checkTradeServerConnectStatusNoAlert())
                                            {
                                                return;
                                            }

                                            tiaojiandanList[i].triggerFlag = Constants.FLAG_ON;
                                            lock (tiaojiandanList)
                                            {
                                                WeiTuoInfo info = mainWin.cloneWeiTuoInfo(tiaojiandanList[i]);
                                                tiaojiandanList.Remove(tiaojiandanList[i]);
                                                info.status = Constants.TRADE_STATUS_YIQINGQIU;
                                                mainWin.do_XiaDan(info, this, false, true, 0);
                                                lock (mainWin.triggeredOrderList)
                                                {
                                                    mainWin.triggeredOrderList.Add(info);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString(), "do_tiaojian");
            }
        }


        public bool frushingFlag = false;
        /// <summary>
        /// Calls that arrive while a stop-loss check is running are dropped, not queued.
        /// frushingFlag is a plain field, not a lock.
        /// </summary>
        public void onchangePrice(String priceType)
        {
            if (!frushingFlag)
            {
                frushingFlag = true;
                // do_zhisunzhiying catches exceptions from its body, so the flag below is normally
                // cleared even though there is no finally here.
                do_zhisunzhiying(priceType);
                frushingFlag = false;
            }

        }
        //zhisunzhiying 1 止损 止损追单   2 止盈   止盈下单
        //buySale 1买  2 卖
        //chicangPrice 持仓价格
        //stopPrice 触发价格
        //orderNumber 下单数量
        //limitOrderFlag 1 限价 2 对盘
        private void do_xiadan(string zhisunzhiying, string buySale, string chicangPrice, string orderNumber, string stopPrice,String limitOrderFlag)
        {
            // Builds the closing order on the UI thread. Working orders on the same side and
            // contract are cancelled first. When any cancel was issued, the new order is only
            // stored in zhisunzhiyingInfo and is not sent by this method.
            try
            {


                // Invoke blocks until the lambda has run on the UI thread. A return inside the
                // lambda leaves needResetFlag true, which lets do_zhisunzhiying reopen its gate.
                mainWin.Dispatcher.Invoke(new Action(() =>
                {

                    // The flag is read again when the lambda actually runs on the UI thread.
                    // Returning here leaves needResetFlag true.
                    if (mainWin.filledDataOnDoingFlag)
                    {
                        return;
                    }

                    // The side reaches generateWeiTuoInfo as text through Utils.getBuySaleByCode.
                    // buySale "1" is buy and "2" is sell, as listed above.
                    WeiTuoInfo info = mainWin.generateWeiTuoInfo("yingsun", this, Utils.getBuySaleByCode(buySale));



                    // No order built: needResetFlag stays true, so the gate reopens and the
                    // trigger can fire on a later tick.
                    if (info == null)
                    {
                        return;
                    }

                    // code and the held quantity overwrite whatever generateWeiTuoInfo put in
                    // these fields.
                    info.code = code;

                    info.tradeNumber = orderNumber;
                    // priceType keeps limitOrderFlag, and orderType further down is derived from
                    // it by Utils.getOrderTypeByCd.
                    info.priceType = limitOrderFlag;

                    // The order's exchange comes from this quote's jiaoyisuo, not from the
                    // HeYueInfo looked up below.
                    info.jiaoyisuo_code = jiaoyisuo;//交易所选合约所在交易所

                    // When no HeYueInfo is found, name, currency and tradeAddress stay as
                    // generateWeiTuoInfo left them, and okAdvPrice falls back to this quote's
                    // dotLength.
                    HeYueInfo heyue = mainWin.getHeyueInfoByCode(info.code);
                    if (heyue != null)
                    {
                        info.name = heyue.name;
                        info.currencyNo = heyue.currencyNo;
                        info.currencyName = heyue.currencyName;
                        info.tradeAddress = heyue.jiaoyisuo_name;
                    }

                    // zhisunzhiying "1" puts the trigger level in stopReducePrice and "2" puts it
                    // in stopAddPrice, both formatted to this contract's dotLength.
                    if (zhisunzhiying.Equals("1"))//止损
                    {
                        info.stopReducePrice = Utils.getFormatMoney_DotLenOld(stopPrice, this.dotLength);
                    }
                    else
                    {
                        info.stopAddPrice = Utils.getFormatMoney_DotLenOld(stopPrice, this.dotLength);
                    }

                    // Buy rows are drawn red, sell rows green.
                    if (buySale.Equals("1"))
                    {
                        info.buySale = Constants.TRADE_BUYSALE_BUY;// "买";
                        info.cellFontColor2 = System.Windows.Media.Brushes.Red;
                    }
                    else
                    {
                        info.buySale = Constants.TRADE_BUYSALE_SALE;//"卖";
                        info.cellFontColor2 = System.Windows.Media.Brushes.Green;
                    }


                   // limitOrderFlag "2" prices the order at the current last price. "1" leaves
                   // tradePrice as generateWeiTuoInfo set it.
                   if (limitOrderFlag == "2")
                    {
                        // currPrice is this quote's displayed string, used as it stands.
                        info.tradePrice = currPrice;
                    }


                    mainWin.exceptionMsgLog.log(LogLevel.IMPORTANT, "止损止盈触发开始：合约代码=" + code + ";持仓均价=" + chicangPrice + ";下单数=" + info.tradeNumber + ";买卖=" + info.buySale + ";止损价=" + info.stopReducePrice + ";止盈价=" + info.stopAddPrice);

                    // Walks backwards so indices not yet visited stay valid if cancels take rows
                    // out. The bound is rechecked on each pass because the list can shrink while
                    // it is being walked.
                    int maxListCount = mainWin.GuaDanDataList.Count;

                    try
                    {
                        for (int i = maxListCount - 1; i >= 0; i--)
                        {
                            // Only queued (已排队) or partly filled orders on the same side and
                            // contract are cancelled. Orders on the other side keep working.
                            if (mainWin.GuaDanDataList.Count > i && (mainWin.GuaDanDataList[i].status.Equals(Constants.TRADE_STATUS_YIPAIDUI) || mainWin.GuaDanDataList[i].status.Equals(Constants.TRADE_STATUS_BUFEN))
                            && mainWin.GuaDanDataList[i].buySale.Equals(info.buySale) //买卖方向相同
                            && mainWin.GuaDanDataList[i].code.Equals(info.code) //合约代码相同
                            )
                            {

                                // Rows whose orderNo finds no order are neither cancelled nor
                                // counted, so they do not hold the new order back.
                                WeiTuoInfo weituoInfo = mainWin.getWeituoInfoByOrderNo(mainWin.GuaDanDataList[i].orderNo);

                                if (weituoInfo != null)
                                {
                                    // Each cancelled order is remembered in cancelList; the list's
                                    // size decides below whether the new order is sent now.
                                    mainWin.cancel_order(weituoInfo, true);
                                    cancelList.Add(weituoInfo);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed cancel sweep also clears needResetFlag. yingsunStartFlag then
                        // stays set and no new closing order is built for this contract.
                        needResetFlag = false;
                        mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "止损止盈先撤单出错！" + ex.ToString(), "do_xiadan");
                        return;
                    }



                    // Marked as requested (已请求) before it is sent.
                    info.status = Constants.TRADE_STATUS_YIQINGQIU;

                    info.cellFontColor = System.Windows.Media.Brushes.Blue;
                    

                    // Sent as a market order whatever limitOrderFlag was; priceType above still
                    // carries the flag.
                    info.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                    // A fresh order starts with no fills. okNumber is "0" and code2 is empty, and
                    // the average fill price and the fee are zero, each formatted to its decimals.
                    info.okNumber = "0";
                    info.cellFontColor4 = mainWin.other_brush_font_data;
                    info.code2 = "";
                    info.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", heyue != null ? heyue.dotLength : this.dotLength);
                    // toubao takes the normal order type from mainWin.xiadanInfo.
                    info.toubao = mainWin.xiadanInfo.Normal_WeiTuo_Type;
                    info.orderType = Utils.getOrderTypeByCd(info.priceType);
                    info.reduceType = "";
                    // triggerMethod, triggerCondition and triggerPrice get the literals "无", "无"
                    // and "0", so the order carries no condition of its own.
                    info.triggerMethod = "无";
                    info.triggerCondition = "无";
                    info.triggerPrice = "0";


                    // xiadanUser records the current user; the cancel user and time start empty.
                    info.xiadanUser = mainWin.currentUser;
                    info.chedanUser = "";
                    info.chedanTime = "";
                    info.shouxufei = Utils.getFormatMoney_DotLenOld("0", mainWin.moneyDotLen);
                    // Header and data brushes come from mainWin's other_ brushes, the same family
                    // used for cellFontColor4 above.
                    info.headerFontColor = mainWin.other_brush_font_header;
                    info.headerBackColor = mainWin.other_brush_back_header;
                    info.dataFontColor = mainWin.other_brush_font_data;
                    info.dataBackColor = mainWin.other_brush_back_data;

                    // Stored before sending. From here on, the gate in do_zhisunzhiying stays
                    // closed for this contract.
                    zhisunzhiyingInfo = info;

                    // cancelList is only ever added to in this method. Entries from any earlier
                    // trigger therefore also hold this send back.
                    if (cancelList.Count == 0)
                    {
                        // The trailing arguments false, true and 0 are the same ones do_tiaojian
                        // passes to do_XiaDan.
                        mainWin.sendOrderRequestMessage(info, this, false, true, 0);
                    }

                    // Marks the order as built, so the finally block in do_zhisunzhiying keeps the
                    // gate closed.
                    needResetFlag = false;
                }));

            }
            catch (Exception ex)
            {
                // Dispatcher.Invoke passes an exception from the lambda back to this thread, where
                // it is logged. needResetFlag keeps whatever value it had reached, so a throw
                // before the end of the lambda leaves it true.
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "止损止盈下单出错！" + ex.ToString(), "do_xiadan");
            }

        }

        /// <summary>
        /// The brush and thickness properties below share one pattern. Each has a private backing
        /// field, and its setter raises PropertyChanged with the property's own name only when the
        /// value differs. Brushes compare by reference, so a new brush of the same colour still
        /// raises the event.
        /// </summary>
        private Brush headerbackcolor;
        public Brush headerBackColor
        {
            get { return headerbackcolor; }
            set
            {
                if (headerbackcolor != value)
                {
                    headerbackcolor = value;
                    OnPropertyChanged("headerBackColor");
                }
            }
        }


        private Brush RowBorderColor;
        public Brush rowBorderColor
        {
            get { return RowBorderColor; }
            set
            {
                if (RowBorderColor != value)
                {
                    RowBorderColor = value;
                    OnPropertyChanged("rowBorderColor");
                }
            }
        }


        private Brush RowBackColor;

        //行背景色
        public Brush rowBackColor
        {
            get { return RowBackColor; }
            set
            {
                if (RowBackColor != value)
                {
                    RowBackColor = value;
                    OnPropertyChanged("rowBackColor");
                }
            }
        }


        /// <summary>
        /// Thickness is a struct with value equality, so assigning an equal thickness raises
        /// nothing.
        /// </summary>
        private Thickness RowBorderThickness;
        public Thickness rowBorderThickness
        {
            get { return RowBorderThickness; }
            set
            {
                if (RowBorderThickness != value)
                {
                    RowBorderThickness = value;
                    OnPropertyChanged("rowBorderThickness");
                }
            }
        }

        private Brush headerfontcolor;
        public Brush headerFontColor
        {
            get { return headerfontcolor; }
            set
            {
                if (headerfontcolor != value)
                {
                    headerfontcolor = value;
                    OnPropertyChanged("headerFontColor");
                }
            }
        }

        private Brush databackcolor;
        public Brush dataBackColor
        {
            get { return databackcolor; }
            set
            {
                if (databackcolor != value)
                {
                    databackcolor = value;
                    OnPropertyChanged("dataBackColor");
                }
            }
        }

        private Brush datafontcolor;
        public Brush dataFontColor
        {
            get { return datafontcolor; }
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
        /// In updateFirstMarketData, cellFontColor colours the last price, 2 the bid and 3 the ask.
        /// 4 colours the bid size, 5 the ask size, 6 the last size and 9 the total volume.
        /// </summary>
        private Brush cellfontcolor;

        public Brush cellFontColor
        {
            get { return cellfontcolor; }
            set
            {
                if (cellfontcolor != value)
                {
                    cellfontcolor = value;
                    OnPropertyChanged("cellFontColor");
                }
            }
        }

        private Brush cellfontcolor2;
        public Brush cellFontColor2
        {
            get { return cellfontcolor2; }
            set
            {
                if (cellfontcolor2 != value)
                {
                    cellfontcolor2 = value;
                    OnPropertyChanged("cellFontColor2");
                }
            }
        }

        private Brush cellfontcolor3;
        public Brush cellFontColor3
        {
            get { return cellfontcolor3; }
            set
            {
                if (cellfontcolor3 != value)
                {
                    cellfontcolor3 = value;
                    OnPropertyChanged("cellFontColor3");
                }
            }
        }

        private Brush cellfontcolor4;
        public Brush cellFontColor4
        {
            get { return cellfontcolor4; }
            set
            {
                if (cellfontcolor4 != value)
                {
                    cellfontcolor4 = value;
                    OnPropertyChanged("cellFontColor4");
                }
            }
        }


        private Brush cellfontcolor5;
        public Brush cellFontColor5
        {
            get { return cellfontcolor5; }
            set
            {
                if (cellfontcolor5 != value)
                {
                    cellfontcolor5 = value;
                    OnPropertyChanged("cellFontColor5");
                }
            }
        }

        private Brush cellfontcolor6;
        public Brush cellFontColor6
        {
            get { return cellfontcolor6; }
            set
            {
                if (cellfontcolor6 != value)
                {
                    cellfontcolor6 = value;
                    OnPropertyChanged("cellFontColor6");
                }
            }
        }

        private Brush cellfontcolor7;
        public Brush cellFontColor7
        {
            get { return cellfontcolor7; }
            set
            {
                if (cellfontcolor7 != value)
                {
                    cellfontcolor7 = value;
                    OnPropertyChanged("cellFontColor7");
                }
            }
        }

        private Brush cellfontcolor8;
        public Brush cellFontColor8
        {
            get { return cellfontcolor8; }
            set
            {
                if (cellfontcolor8 != value)
                {
                    cellfontcolor8 = value;
                    OnPropertyChanged("cellFontColor8");
                }
            }
        }

        private Brush cellfontcolor9;
        public Brush cellFontColor9
        {
            get { return cellfontcolor9; }
            set
            {
                if (cellfontcolor9 != value)
                {
                    cellfontcolor9 = value;
                    OnPropertyChanged("cellFontColor9");
                }
            }
        }

        private Brush BorderColor_BuyPrice;
        public Brush borderColor_BuyPrice
        {
            get { return BorderColor_BuyPrice; }
            set
            {
                if (BorderColor_BuyPrice != value)
                {
                    BorderColor_BuyPrice = value;
                    OnPropertyChanged("borderColor_BuyPrice");
                }
            }
        }


        private Thickness BorderThickness_BuyPrice;
        public Thickness borderThickness_BuyPrice
        {
            get { return BorderThickness_BuyPrice; }
            set
            {
                if (BorderThickness_BuyPrice != value)
                {
                    BorderThickness_BuyPrice = value;
                    OnPropertyChanged("borderThickness_BuyPrice");
                }
            }
        }

        private Brush BorderColor_SalePrice;
        public Brush borderColor_SalePrice
        {
            get { return BorderColor_SalePrice; }
            set
            {
                if (BorderColor_SalePrice != value)
                {
                    BorderColor_SalePrice = value;
                    OnPropertyChanged("borderColor_SalePrice");
                }
            }
        }


        private Thickness BorderThickness_SalePrice;
        public Thickness borderThickness_SalePrice
        {
            get { return BorderThickness_SalePrice; }
            set
            {
                if (BorderThickness_SalePrice != value)
                {
                    BorderThickness_SalePrice = value;
                    OnPropertyChanged("borderThickness_SalePrice");
                }
            }
        }



        public string cellColorFlag { get; set; }
        public string cellColorFlag2 { get; set; }
        public string cellColorFlag3 { get; set; }
        public string cellColorFlag4 { get; set; }
        public string cellColorFlag5 { get; set; }
        public string cellColorFlag6 { get; set; }

        private String CommodityNo;
        private String HoldCompare;
        private String CancelNumber;
        private String CancelBigNumber;
        private String Date;
        private String Time;
        private String BuyPrice2;
        private String BuyNumber2;
        private String SalePrice2;
        private String SaleNumber2;
        private String BuyPrice3;
        private String BuyNumber3;
        private String SalePrice3;
        private String SaleNumber3;
        private String BuyPrice4;
        private String BuyNumber4;
        private String SalePrice4;
        private String SaleNumber4;
        private String BuyPrice5;
        private String BuyNumber5;
        private String BuyNumber_OtherTotal;
        private String SalePrice5;
        private String SaleNumber5;
        private String SaleNumber_OtherTotal;
        private String BuyOrderNumber;
        private String BuyOrderNumber2;
        private String BuyOrderNumber3;
        private String BuyOrderNumber4;
        private String BuyOrderNumber5;
        private String SaleOrderNumber;
        private String SaleOrderNumber2;
        private String SaleOrderNumber3;
        private String SaleOrderNumber4;
        private String SaleOrderNumber5;
        private String BuyOrderNumber_OtherTotal;
        private String SaleOrderNumber_OtherTotal;

        private String Expected_Price;
        private String Expected_Time;
        private String Theory_Price;
        private String Huobi;
        private String Jiaoyisuo;
        private String MinPriceChange;

        private String ProductType;
        private String ProductDot;

        private String CurrencyNo;



        /// <summary>
        /// commodityNo is tested in freshMarket's choice of refresh method and in the diagnostic
        /// dumps of updateMarketData and updateMarketDataFilledSGXQ.
        /// </summary>
        public string commodityNo { get { return CommodityNo; } set { if (CommodityNo != value) { CommodityNo = value; OnPropertyChanged("commodityNo"); } } }
        public string holdCompare { get { return HoldCompare; } set { if (HoldCompare != value) { HoldCompare = value; OnPropertyChanged("holdCompare"); } } }
        public string cancelNumber { get { return CancelNumber; } set { if (CancelNumber != value) { CancelNumber = value; OnPropertyChanged("cancelNumber"); } } }
        public string cancelBigNumber { get { return CancelBigNumber; } set { if (CancelBigNumber != value) { CancelBigNumber = value; OnPropertyChanged("cancelBigNumber"); } } }
        public string date { get { return Date; } set { if (Date != value) { Date = value; OnPropertyChanged("date"); } } }
        public string time { get { return Time; } set { if (Time != value) { Time = value; OnPropertyChanged("time"); } } }

        //买2-5    
        public string buyPrice2 { get { return BuyPrice2; } set { if (BuyPrice2 != value) { BuyPrice2 = value; OnPropertyChanged("buyPrice2"); } } }
        public string buyNumber2 { get { return BuyNumber2; } set { if (BuyNumber2 != value) { BuyNumber2 = value; OnPropertyChanged("buyNumber2"); } } }
        public string salePrice2 { get { return SalePrice2; } set { if (SalePrice2 != value) { SalePrice2 = value; OnPropertyChanged("salePrice2"); } } }
        public string saleNumber2 { get { return SaleNumber2; } set { if (SaleNumber2 != value) { SaleNumber2 = value; OnPropertyChanged("saleNumber2"); } } }


        public string buyPrice3 { get { return BuyPrice3; } set { if (BuyPrice3 != value) { BuyPrice3 = value; OnPropertyChanged("buyPrice3"); } } }
        public string buyNumber3 { get { return BuyNumber3; } set { if (BuyNumber3 != value) { BuyNumber3 = value; OnPropertyChanged("buyNumber3"); } } }
        public string salePrice3 { get { return SalePrice3; } set { if (SalePrice3 != value) { SalePrice3 = value; OnPropertyChanged("salePrice3"); } } }
        public string saleNumber3 { get { return SaleNumber3; } set { if (SaleNumber3 != value) { SaleNumber3 = value; OnPropertyChanged("saleNumber3"); } } }


        public string buyPrice4 { get { return BuyPrice4; } set { if (BuyPrice4 != value) { BuyPrice4 = value; OnPropertyChanged("buyPrice4"); } } }
        public string buyNumber4 { get { return BuyNumber4; } set { if (BuyNumber4 != value) { BuyNumber4 = value; OnPropertyChanged("buyNumber4"); } } }
        public string salePrice4 { get { return SalePrice4; } set { if (SalePrice4 != value) { SalePrice4 = value; OnPropertyChanged("salePrice4"); } } }
        public string saleNumber4 { get { return SaleNumber4; } set { if (SaleNumber4 != value) { SaleNumber4 = value; OnPropertyChanged("saleNumber4"); } } }


        public string buyPrice5 { get { return BuyPrice5; } set { if (BuyPrice5 != value) { BuyPrice5 = value; OnPropertyChanged("buyPrice5"); } } }
        public string buyNumber5 { get { return BuyNumber5; } set { if (BuyNumber5 != value) { BuyNumber5 = value; OnPropertyChanged("buyNumber5"); } } }
        public string buyNumber_OtherTotal { get { return BuyNumber_OtherTotal; } set { if (BuyNumber_OtherTotal != value) { BuyNumber_OtherTotal = value; OnPropertyChanged("buyNumber_OtherTotal"); } } }

        public string salePrice5 { get { return SalePrice5; } set { if (SalePrice5 != value) { SalePrice5 = value; OnPropertyChanged("salePrice5"); } } }
        public string saleNumber5 { get { return SaleNumber5; } set { if (SaleNumber5 != value) { SaleNumber5 = value; OnPropertyChanged("saleNumber5"); } } }
        public string saleNumber_OtherTotal { get { return SaleNumber_OtherTotal; } set { if (SaleNumber_OtherTotal != value) { SaleNumber_OtherTotal = value; OnPropertyChanged("saleNumber_OtherTotal"); } } }






        //买盘挂单数1-5

        public string buyOrderNumber { get { return BuyOrderNumber; } set { if (BuyOrderNumber != value) { BuyOrderNumber = value; OnPropertyChanged("buyOrderNumber"); } } }
        public string buyOrderNumber2 { get { return BuyOrderNumber2; } set { if (BuyOrderNumber2 != value) { BuyOrderNumber2 = value; OnPropertyChanged("buyOrderNumber2"); } } }
        public string buyOrderNumber3 { get { return BuyOrderNumber3; } set { if (BuyOrderNumber3 != value) { BuyOrderNumber3 = value; OnPropertyChanged("buyOrderNumber3"); } } }
        public string buyOrderNumber4 { get { return BuyOrderNumber4; } set { if (BuyOrderNumber4 != value) { BuyOrderNumber4 = value; OnPropertyChanged("buyOrderNumber4"); } } }
        public string buyOrderNumber5 { get { return BuyOrderNumber5; } set { if (BuyOrderNumber5 != value) { BuyOrderNumber5 = value; OnPropertyChanged("buyOrderNumber5"); } } }


        //卖盘挂单数1-5
        public string saleOrderNumber { get { return SaleOrderNumber; } set { if (SaleOrderNumber != value) { SaleOrderNumber = value; OnPropertyChanged("saleOrderNumber"); } } }
        public string saleOrderNumber2 { get { return SaleOrderNumber2; } set { if (SaleOrderNumber2 != value) { SaleOrderNumber2 = value; OnPropertyChanged("saleOrderNumber2"); } } }
        public string saleOrderNumber3 { get { return SaleOrderNumber3; } set { if (SaleOrderNumber3 != value) { SaleOrderNumber3 = value; OnPropertyChanged("saleOrderNumber3"); } } }
        public string saleOrderNumber4 { get { return SaleOrderNumber4; } set { if (SaleOrderNumber4 != value) { SaleOrderNumber4 = value; OnPropertyChanged("saleOrderNumber4"); } } }
        public string saleOrderNumber5 { get { return SaleOrderNumber5; } set { if (SaleOrderNumber5 != value) { SaleOrderNumber5 = value; OnPropertyChanged("saleOrderNumber5"); } } }

        //买卖5以外挂单合计
        public string buyOrderNumber_OtherTotal { get { return BuyOrderNumber_OtherTotal; } set { if (BuyOrderNumber_OtherTotal != value) { BuyOrderNumber_OtherTotal = value; OnPropertyChanged("buyOrderNumber_OtherTotal"); } } }
        public string saleOrderNumber_OtherTotal { get { return SaleOrderNumber_OtherTotal; } set { if (SaleOrderNumber_OtherTotal != value) { SaleOrderNumber_OtherTotal = value; OnPropertyChanged("saleOrderNumber_OtherTotal"); } } }

        public string expected_Price { get { return Expected_Price; } set { if (Expected_Price != value) { Expected_Price = value; OnPropertyChanged("expected_Price"); } } }
        public string expected_Time { get { return Expected_Time; } set { if (Expected_Time != value) { Expected_Time = value; OnPropertyChanged("expected_Time"); } } }
        public string theory_Price { get { return Theory_Price; } set { if (Theory_Price != value) { Theory_Price = value; OnPropertyChanged("theory_Price"); } } }
        public string huobi { get { return Huobi; } set { if (Huobi != value) { Huobi = value; OnPropertyChanged("huobi"); } } }
        /// <summary>
        /// jiaoyisuo decides the refresh method in freshMarket and whether a contract counts as
        /// inner for type "2" snapshots. It also sets the exchange of stop-loss orders and the
        /// spreadsheet match in updateOtherData.
        /// </summary>
        public string jiaoyisuo { get { return Jiaoyisuo; } set { if (Jiaoyisuo != value) { Jiaoyisuo = value; OnPropertyChanged("jiaoyisuo"); } } }

        public string minPriceChange { get { return MinPriceChange; } set { if (MinPriceChange != value) { MinPriceChange = value; OnPropertyChanged("minPriceChange"); } } }

        public string productType { get { return ProductType; } set { if (ProductType != value) { ProductType = value; OnPropertyChanged("productType"); } } }
        public string productDot { get { return ProductDot; } set { if (ProductDot != value) { ProductDot = value; OnPropertyChanged("productDot"); } } }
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
        /// Implied bid/ask price and size as last shown by updateMarketData, without the display
        /// prefix.
        /// </summary>
        public string hideBuyPrice { get; set; }
        /// <summary>
        /// updateFirstMarketData redraws from these values while needShowHidePrice is on and the
        /// value is neither empty nor "0".
        /// </summary>
        public string hideBuyNumber { get; set; }
        public string hideSalePrice { get; set; }
        public string hideSaleNumber { get; set; }


        //CME期权用属性 Start

        /// <summary>
        /// 行权价
        /// </summary>
        public decimal FPriceStrike { get; set; }
        /// <summary>
        /// 点值(合约规模)
        /// </summary>
        public decimal FProductDotStrike { get; set; }
        /// <summary>
        /// 期权最小变动价
        /// </summary>
        public decimal FUpperTickStrike { get; set; }

        /// <summary>
        /// 最后交易日
        /// </summary>
        public string FLastTradeDay { get; set; }
        /// <summary>
        /// 最后交割日
        /// </summary>
        public string FLastUpdateDay { get; set; }
        /// <summary>
        /// 基础合约的临界价格
        /// </summary>
        public decimal FCriticalPrice { get; set; }
        /// <summary>
        /// 临界变化的最小价格
        /// </summary>
        public decimal FCriticalMinChangedPrice { get; set; }
        //CME期权用属性 End

        public void logException(Exception ex)
        {
            // Does nothing while mainWin is not set.
            if(mainWin != null) mainWin.logException(ex);
        }

        /// <summary>
        /// Up colour when price is above the base, down colour when below, neutral when equal. A
        /// throw inside, for instance with mainWin still null, leaves color unchanged.
        /// </summary>
        public void updateColor(decimal price, decimal priceCompare, ref System.Drawing.Color color)
        {

            try
            {
                if (price > priceCompare)
                {
                    color = upColor;
                }
                else if (price < priceCompare)
                {
                    color = downColor;
                }
                else
                {
                    // Equal prices get the neutral colour from mainWin, while the up and down
                    // colours come from this quote. Price 101 against 100 gives upColor; 99
                    // against 100 gives downColor.
                    color = mainWin.brush_font_data_market;
                }

            }
            catch
            {
            }

        }


        /// <summary>
        /// Same scheme as updateColor, but driven by the sign of a change rather than by two
        /// prices.
        /// </summary>
        public void updateColorByUpdown(decimal priceUpdown, ref System.Drawing.Color color)
        {

            try
            {
                if (priceUpdown > 0)
                {
                    color = upColor;
                }
                else if (priceUpdown < 0)
                {
                    color = downColor;
                }
                else
                {
                    // Only the sign counts: −0.01 and −50 both give downColor, and 0 gives the
                    // neutral colour.
                    color = mainWin.brush_font_data_market;
                }

            }
            catch
            {
            }

        }

        public string FOptionType = "";
        public string FOptionMonth = "";
        public string FOptionStrikePrice = "";
        public string FOptionCommodityNo = "";
        public string FOptionContractNo = "";

        /// <summary>
        /// These colours are filled by reference through updateColor. updateMarketData fills bid,
        /// ask and last; updateOtherData fills high, low, open and change.
        /// </summary>
        public System.Drawing.Color Color_currPrice;
        public System.Drawing.Color Color_buyPrice;
        public System.Drawing.Color Color_salePrice;
        public System.Drawing.Color Color_highPrice;
        public System.Drawing.Color Color_lowPrice;
        public System.Drawing.Color Color_openPrice;
        public System.Drawing.Color Color_upDown;
        /// <summary>
        /// upColor and downColor are copied as they stand into the Color_ fields; until assigned
        /// they hold the default Color value.
        /// </summary>
        public System.Drawing.Color upColor;
        public System.Drawing.Color downColor;
        public System.Drawing.Color changeColor;
        public System.Drawing.Color sameColor;

        public System.Drawing.Color rowFontColor_market;
        public System.Drawing.Color rowBackColor_market;
        public System.Drawing.Color rowBorderColor_market;


        /// <summary>
        /// Picks the reference quotes for a two-leg strategy. The active leg trades the same way as
        /// the strategy order when selfList[0].SaleBuy is a buy, and the opposite way otherwise.
        /// The passive leg is priced on the side its opposite trade would hit.
        /// </summary>
        public void setBasePrice(WeiTuoInfo p, StrategyCombination strategyInfo, StockInfo stockZhuDong, StockInfo stockBeiDong, ref decimal zhudongBase, ref decimal beidongBase, ref string zhudongBuySale, ref decimal zhudongRangeBase)
        {
            try
            {



                if (p.buySale == Constants.TRADE_BUYSALE_BUY)//买方开仓
                {
                    // All four branches keep one rule. zhudongBase is the active leg's
                    // opposite-side quote and zhudongRangeBase its own-side quote. beidongBase is
                    // the passive side opposite to the active leg's trade. For example, strategy
                    // buy with active buy gives active ask, active bid and passive bid.
                    if (strategyInfo.selfList[0].SaleBuy == Constants.TRADE_BUYSALE_BUY)//主动选择买方开仓
                    {
                        // Each quote string goes through Utils.getMarketHideData before
                        // Utils.PaseDecimal, as everywhere strategy prices are read.
                        zhudongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.salePrice));

                        zhudongRangeBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.buyPrice));

                        beidongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.buyPrice));

                        // zhudongBuySale is the direction of the active leg's own order. It is
                        // used later to pick the active quote and as the side for
                        // Utils.AdjustOrderPrice.
                        zhudongBuySale = Constants.TRADE_BUYSALE_BUY;


                    }
                    else//主动选择卖方开仓
                    {
                        zhudongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.buyPrice));


                        zhudongRangeBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.salePrice));
                        beidongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.salePrice));

                        zhudongBuySale = Constants.TRADE_BUYSALE_SALE;

                    }
                }
                else //卖方开仓
                {
                    if (strategyInfo.selfList[0].SaleBuy == Constants.TRADE_BUYSALE_BUY)//主动选择买方开仓
                    {

                        // Strategy sell with an active buy leg: the active leg sells, so its bid
                        // is the base, its ask the range base and the passive ask the passive
                        // base.
                        zhudongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.buyPrice));

                        zhudongRangeBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.salePrice));

                        beidongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.salePrice));

                        zhudongBuySale = Constants.TRADE_BUYSALE_SALE;

                    }
                    else//主动选择卖方开仓
                    {

                        zhudongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.salePrice));


                        zhudongRangeBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.buyPrice));

                        beidongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.buyPrice));
                        zhudongBuySale = Constants.TRADE_BUYSALE_BUY;


                    }
                }

            }
            catch (Exception ex)
            {

                // On any throw, the ref outputs keep the values they came in with, which
                // triggerOrder initialises to 0 and "".
                logException(ex);
            }
        }

        /// <summary>
        /// Three-leg form of setBasePrice. beidongBase2 follows the same side rule for selfList[2]
        /// as beidongBase does for selfList[1].
        /// </summary>
        public void setBasePrice2(WeiTuoInfo p, StrategyCombination strategyInfo, StockInfo stockZhuDong, StockInfo stockBeiDong, StockInfo stockBeiDong2, ref decimal zhudongBase, ref decimal beidongBase, ref decimal beidongBase2, ref string zhudongBuySale, ref decimal zhudongRangeBase)
        {
            try
            {



                if (p.buySale == Constants.TRADE_BUYSALE_BUY)//买方开仓
                {
                    if (strategyInfo.selfList[0].SaleBuy == Constants.TRADE_BUYSALE_BUY)//主动选择买方开仓
                    {
                        zhudongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.salePrice));

                        zhudongRangeBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.buyPrice));

                        beidongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.buyPrice));

                        // The second passive leg always reads the same side as the first.
                        beidongBase2 = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong2.buyPrice));

                        zhudongBuySale = Constants.TRADE_BUYSALE_BUY;


                    }
                    else//主动选择卖方开仓
                    {
                        zhudongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.buyPrice));


                        zhudongRangeBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.salePrice));
                        beidongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.salePrice));


                        beidongBase2 = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong2.salePrice));


                        zhudongBuySale = Constants.TRADE_BUYSALE_SALE;

                    }
                }
                else //卖方开仓
                {
                    if (strategyInfo.selfList[0].SaleBuy == Constants.TRADE_BUYSALE_BUY)//主动选择买方开仓
                    {

                        zhudongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.buyPrice));

                        zhudongRangeBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.salePrice));

                        beidongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.salePrice));

                        beidongBase2 = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong2.salePrice));

                        zhudongBuySale = Constants.TRADE_BUYSALE_SALE;

                    }
                    else//主动选择卖方开仓
                    {

                        zhudongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.salePrice));


                        zhudongRangeBase = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.buyPrice));

                        beidongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.buyPrice));

                        beidongBase2 = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong2.buyPrice));

                        zhudongBuySale = Constants.TRADE_BUYSALE_BUY;


                    }
                }

            }
            catch (Exception ex)
            {

                // Outputs assigned before a throw keep their new values; those after it keep what
                // came in.
                logException(ex);
            }
        }

        /// <summary>
        /// 计算自定义策略价格
        /// </summary>
        /// <param name="orderPrice"></param>
        /// <param name="strategyStockInfo"></param>
        /// <param name="zhudongBase"></param>
        /// <param name="beidongBase"></param>
        public void calStrategyOrderPrice(ref decimal orderPrice, StockInfo strategyStockInfo, decimal zhudongBase, decimal beidongBase)
        {
            try
            {

                // A new parser instance is created for each call; nothing carries over between
                // calls.
                ZDMathExpr expr = new ZDMathExpr();

                // The formula text comes from the strategy quote passed in, not from
                // this.strategyInfo.
                string currentPrice = strategyStockInfo.strategyInfo.price;

                // Plain text substitution into the formula: p1 gets the active base and p2 the
                // passive base. With formula "p1-p2", 101.5 and 100, the text "101.5-100"
                // evaluates to 1.5. On any throw, orderPrice keeps its previous value.
                currentPrice = currentPrice.Replace("p1", zhudongBase.ToString());
                currentPrice = currentPrice.Replace("p2", beidongBase.ToString());

                double calResult = expr.DoExpression(currentPrice);



                // The double goes through ToString and Utils.PaseDecimal, so the decimal holds
                // only the digits of the double's default text form.
                orderPrice = Utils.PaseDecimal(calResult.ToString());




            }
            catch (Exception ex)
            {
                logException(ex);
            }


        }

        public void calStrategyOrderPrice2(ref decimal orderPrice, StockInfo strategyStockInfo, decimal zhudongBase, decimal beidongBase, decimal beidongBase2)
        {
            try
            {

                ZDMathExpr expr = new ZDMathExpr();

                // Same as calStrategyOrderPrice, with p3 filled from beidongBase2.
                string currentPrice = strategyStockInfo.strategyInfo.price;

                currentPrice = currentPrice.Replace("p1", zhudongBase.ToString());
                currentPrice = currentPrice.Replace("p2", beidongBase.ToString());
                currentPrice = currentPrice.Replace("p3", beidongBase2.ToString());

                double calResult = expr.DoExpression(currentPrice);



                orderPrice = Utils.PaseDecimal(calResult.ToString());




            }
            catch (Exception ex)
            {
                logException(ex);
            }


        }


        /// <summary>
        /// Active-leg price for a two-leg strategy. p2 is filled with the passive base and p1 is
        /// left for DoExpressionSubPar. That call receives the strategy price, the active leg's
        /// opposite-side quote, its tick size and a tenth of strategyInfo.minChangePrice.
        /// </summary>
        private void calStrategyZhuDongOrderPrice(ref decimal orderPrice, WeiTuoInfo p, StrategyCombination strategyInfo, decimal beidongBase, StockInfo stockZhuDong, string zhudongBuySale)
        {
            try
            {

                ZDMathExpr expr = new ZDMathExpr();

                // strategyInfo.price is read afresh on every call, so substitutions never pile up
                // between calls.
                string currentPrice = strategyInfo.price;

                currentPrice = currentPrice.Replace("p2", beidongBase.ToString());


                // Stays 0 when zhudongBuySale matches neither constant, for instance the ""
                // triggerOrder starts with. That 0 is then passed on as the active quote.
                decimal zhudongMyPrice = 0;

                // A buy reads the ask and a sell the bid; an empty side string leaves 0.
                if (zhudongBuySale == Constants.TRADE_BUYSALE_BUY)
                {
                    zhudongMyPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.salePrice));
                }
                else if (zhudongBuySale == Constants.TRADE_BUYSALE_SALE)
                {

                    zhudongMyPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.buyPrice));
                }

                double calResult = expr.DoExpressionSubPar(currentPrice, Utils.PaseDecimal(p.tradePrice), "p1", zhudongMyPrice, Utils.PaseDecimal(Utils.getMinPriceChange(stockZhuDong)), strategyInfo.minChangePrice / 10);

                // A result of exactly 0 is logged with the formula and inputs, then still passed
                // on.
                if (calResult == 0)
                {
                    mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "策略计算主动价格异常，公式=" + currentPrice + ";主动基准价格=" + zhudongMyPrice + ";被动价格=" + beidongBase);
                }


                orderPrice = Utils.PaseDecimal(calResult.ToString());

                // The final price goes through Utils.AdjustOrderPrice with the active leg's tick,
                // side and money decimals.
                orderPrice = Utils.AdjustOrderPrice(orderPrice, Utils.PaseDecimal(Utils.getMinPriceChange(stockZhuDong)), zhudongBuySale, mainWin.getMoneyDotLength(stockZhuDong));




            }
            catch (Exception ex)
            {
                // A throw in the evaluation lands here and leaves orderPrice as it came in, which
                // triggerOrder initialises to 0.
                logException(ex);
            }


        }


        /// <summary>
        /// Passive-leg counterpart. p1 is fixed to the active leg's filled price, and p2 is solved
        /// against the passive leg's opposite-side quote.
        /// </summary>
        public void calStrategyBeiDongOrderPrice(ref decimal orderPrice, WeiTuoInfo p, StrategyCombination strategyInfo, decimal zhudongFilledPrice, StockInfo stockBeiDong, string beidongBuySale)
        {

            try
            {

                ZDMathExpr expr = new ZDMathExpr();

                string currentPrice = strategyInfo.price;

                // p1 gets zhudongFilledPrice rather than a live quote, and p2 is the unknown to
                // solve.
                currentPrice = currentPrice.Replace("p1", zhudongFilledPrice.ToString());



                decimal beidongMyPrice = 0;

                // beidongBuySale picks the quote: a buy reads the passive ask, a sell the passive
                // bid, and anything else leaves 0.
                if (beidongBuySale == Constants.TRADE_BUYSALE_BUY)
                {
                    beidongMyPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.salePrice));
                }
                else if (beidongBuySale == Constants.TRADE_BUYSALE_SALE)
                {

                    beidongMyPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.buyPrice));
                }



                // The target is the strategy order's price p.tradePrice, and the last argument is
                // a tenth of the strategy's minChangePrice.
                double calResult = expr.DoExpressionSubPar(currentPrice, Utils.PaseDecimal(p.tradePrice), "p2", beidongMyPrice, Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong)), strategyInfo.minChangePrice / 10);
                if (calResult == 0)
                {
                    mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "策略计算被动价格异常，公式=" + currentPrice + ";被动基准价格=" + beidongMyPrice + ";主动成交价格=" + zhudongFilledPrice);
                }


                orderPrice = Utils.PaseDecimal(calResult.ToString());

                // The solved price is aligned by Utils.AdjustOrderPrice to the passive leg's tick,
                // the passive side and its money decimals.
                orderPrice = Utils.AdjustOrderPrice(orderPrice, Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong)), beidongBuySale, mainWin.getMoneyDotLength(stockBeiDong));


            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        /// <summary>
        /// Three-leg passive price. beidongSeq 1 solves p2 with p3 fixed to beidongBase2; any other
        /// value solves p3 with p2 fixed.
        /// </summary>
        public void calStrategyBeiDongOrderPrice2(ref decimal orderPrice, WeiTuoInfo p, StrategyCombination strategyInfo, decimal zhudongFilledPrice, StockInfo stockBeiDong, string beidongBuySale, decimal beidongBase2, int beidongSeq)
        {

            try
            {



                ZDMathExpr expr = new ZDMathExpr();

                string currentPrice = strategyInfo.price;
                currentPrice = currentPrice.Replace("p1", zhudongFilledPrice.ToString());

                if (beidongSeq == 1)
                {
                    currentPrice = currentPrice.Replace("p3", beidongBase2.ToString());
                }
                else
                {
                    currentPrice = currentPrice.Replace("p2", beidongBase2.ToString());
                }

                decimal beidongMyPrice = 0;

                if (beidongBuySale == Constants.TRADE_BUYSALE_BUY)
                {
                    beidongMyPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.salePrice));
                }
                else if (beidongBuySale == Constants.TRADE_BUYSALE_SALE)
                {

                    beidongMyPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.buyPrice));
                }

                double calResult = 0;

                if (beidongSeq == 1)
                {
                    calResult = expr.DoExpressionSubPar(currentPrice, Utils.PaseDecimal(p.tradePrice), "p2", beidongMyPrice, Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong)), strategyInfo.minChangePrice / 10);
                }
                else
                {
                    calResult = expr.DoExpressionSubPar(currentPrice, Utils.PaseDecimal(p.tradePrice), "p3", beidongMyPrice, Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong)), strategyInfo.minChangePrice / 10);
                }



                if (calResult == 0)
                {
                    mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "策略计算被动价格异常，公式=" + currentPrice + ";被动基准价格=" + beidongMyPrice + ";主动成交价格=" + zhudongFilledPrice + ";被动" + beidongSeq + "价格=" + beidongBase2);
                }


                orderPrice = Utils.PaseDecimal(calResult.ToString());

                orderPrice = Utils.AdjustOrderPrice(orderPrice, Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong)), beidongBuySale, mainWin.getMoneyDotLength(stockBeiDong));


            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Three-leg active price: p2 and p3 are fixed and p1 is solved.
        /// </summary>
        private void calStrategyZhuDongOrderPrice2(ref decimal orderPrice, WeiTuoInfo p, StrategyCombination strategyInfo, decimal beidongBase, decimal beidongBase2, StockInfo stockZhuDong, string zhudongBuySale)
        {
            try
            {

                ZDMathExpr expr = new ZDMathExpr();

                string currentPrice = strategyInfo.price;

                // Both passive bases are substituted before solving, so only p1 is left for
                // DoExpressionSubPar.
                currentPrice = currentPrice.Replace("p2", beidongBase.ToString());
                currentPrice = currentPrice.Replace("p3", beidongBase2.ToString());

                decimal zhudongMyPrice = 0;

                if (zhudongBuySale == Constants.TRADE_BUYSALE_BUY)
                {
                    zhudongMyPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.salePrice));
                }
                else if (zhudongBuySale == Constants.TRADE_BUYSALE_SALE)
                {

                    zhudongMyPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockZhuDong.buyPrice));
                }

                double calResult = expr.DoExpressionSubPar(currentPrice, Utils.PaseDecimal(p.tradePrice), "p1", zhudongMyPrice, Utils.PaseDecimal(Utils.getMinPriceChange(stockZhuDong)), strategyInfo.minChangePrice / 10);

                if (calResult == 0)
                {
                    mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "策略计算主动价格异常，公式=" + currentPrice + ";主动基准价格=" + zhudongMyPrice + ";被动1价格=" + beidongBase + ";被动2价格=" + beidongBase2);
                }



                orderPrice = Utils.PaseDecimal(calResult.ToString());

                orderPrice = Utils.AdjustOrderPrice(orderPrice, Utils.PaseDecimal(Utils.getMinPriceChange(stockZhuDong)), zhudongBuySale, mainWin.getMoneyDotLength(stockZhuDong));

            }
            catch (Exception ex)
            {
                logException(ex);
            }


        }

        /// <summary>
        /// Public entry to the private two-leg active price. Any throw is logged and orderPrice is
        /// kept.
        /// </summary>
        public void calZhuDongOrderPrice(ref decimal orderPrice, WeiTuoInfo p, StrategyCombination strategyInfo, decimal beidongBase, StockInfo stockZhuDong, string zhudongBuySale)
        {
            try
            {
                // The inner method catches its own exceptions, so this catch only sees one thrown
                // while that method logs.
                calStrategyZhuDongOrderPrice(ref orderPrice, p, strategyInfo, beidongBase, stockZhuDong, zhudongBuySale);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Three-leg counterpart of calZhuDongOrderPrice. doSelfStrategyData also calls it when
        /// repricing three-leg orders.
        /// </summary>
        public void calZhuDongOrderPrice2(ref decimal orderPrice, WeiTuoInfo p, StrategyCombination strategyInfo, decimal beidongBase, decimal beidongBase2, StockInfo stockZhuDong, string zhudongBuySale)
        {
            try
            {
                calStrategyZhuDongOrderPrice2(ref orderPrice, p, strategyInfo, beidongBase, beidongBase2, stockZhuDong, zhudongBuySale);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }



        /// <summary>
        /// Closed-form passive-leg price without the formula parser. A zero divisor throws
        /// DivideByZeroException for decimal; that is logged and leaves orderPrice unassigned.
        /// </summary>
        public void calBeiDongOrderPrice(ref decimal orderPrice, WeiTuoInfo p, StrategyCombination strategyInfo, decimal zhudongBase, StockInfo stockBeiDong, string beidongBuySale)
        {
            try
            {
                // PRICETYPE_CHAJIA selects the spread formula; every other priceType takes one of
                // the ratio formulas below.
                if (strategyInfo.priceType == Constants.PRICETYPE_CHAJIA)
                {
                    // Spread: (strategy price − spread offset − k0 × active) / k1. Price 5, offset
                    // 0, k0 1, active 100, k1 −1 gives (5 − 0 − 100) / −1 = 95.
                    orderPrice = (Utils.PaseDecimal(p.tradePrice) - strategyInfo.priceParam_chajia - strategyInfo.selfList[0].priceParam * zhudongBase) / strategyInfo.selfList[1].priceParam;
                }
                else
                {
                    if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI)//比价：主出被
                    {
                        // Ratio 主出被: k0 × active × ratio / (strategy price × k1). k0 1, active
                        // 100, ratio 1, price 2, k1 1 gives 50.
                        orderPrice = strategyInfo.selfList[0].priceParam * zhudongBase * strategyInfo.priceParam_bijia / (Utils.PaseDecimal(p.tradePrice) * strategyInfo.selfList[1].priceParam);
                    }
                    else
                    {
                        // Other ratio types: strategy price × k0 × active / (k1 × ratio). Price 2,
                        // k0 1, active 100, k1 1, ratio 1 gives 200.
                        orderPrice = Utils.PaseDecimal(p.tradePrice) * strategyInfo.selfList[0].priceParam * zhudongBase / (strategyInfo.selfList[1].priceParam * strategyInfo.priceParam_bijia);
                    }
                }

                orderPrice = Utils.AdjustOrderPrice(orderPrice, Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong)), beidongBuySale, mainWin.getMoneyDotLength(stockBeiDong));


            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }

        /// <summary>
        /// One pass over the strategy orders of this strategy quote. It drops finished orders and
        /// works out the remaining active-leg quantity. For limit orders it fires the active leg
        /// when one of the triggers below is met. Leg definitions come from this.strategyInfo.
        /// </summary>
        public void triggerOrder()
        {


            try
            {

                // Nothing runs while mainWin is loading data. This check comes before the guard is
                // set, so the return does not hold the guard.
                if (mainWin.loadDataFlag)
                {
                    return;
                }

                // Re-entry guard. A call made during a running pass, or within 200 ms after one,
                // returns at once.
                if (hasStartTriggerFlag)
                {

                    return;
                }

                hasStartTriggerFlag = true;



                // The count is read once. The loop only ever removes the item at the current
                // index, so lower indices stay valid.
                int maxListCount = strategyOrderList.Count;

                // Walks backwards so removing the current item leaves the unvisited indices
                // intact.
                for (int i = maxListCount - 1; i >= 0; i--)
                {
                    WeiTuoInfo p = strategyOrderList[i];

                    //已成交、已撤单、已余撤、废单、止损止盈已执行、止损止盈中废单 则删除策略挂单列表中此项
                    if (p.status == Constants.TRADE_STATUS_WANQUAN || p.status == Constants.TRADE_STATUS_YICHEDAN
                        || p.status == Constants.TRADE_STATUS_YICHEYUDAN || p.status == Constants.TRADE_STATUS_FILLEDEXCEPTION
                        || p.status == Constants.TRADE_STATUS_YIZHONGZHI || p.status == Constants.TRADE_STATUS_QUETUIZHONGZHI)
                    {
                        // Only the removal takes the lock on strategyOrderList; the read of item i
                        // above does not.
                        lock (strategyOrderList)
                        {
                            strategyOrderList.Remove(p);
                        }

                    }
                    else if (p.triggerZhuDongFlag && p.canTriggerFlag
                       && p.triggerOrderFlag && p.triggerOrderFlagInner)
                    {

                        // If a leg's quote is not known yet, the order is skipped for this pass
                        // and retried on the next.
                        StockInfo stockZhuDong = mainWin.getStockInfoByCode(strategyInfo.selfList[0].code);
                        // Orders reach here only when all four flags in the else-if above are
                        // true. An order failing any of them stays in the list and is read again
                        // next pass. The leg definitions come from this.strategyInfo, not from the
                        // order itself.
                        StockInfo stockBeiDong = mainWin.getStockInfoByCode(strategyInfo.selfList[1].code);

                        StockInfo stockBeiDong2 = null;

                        if (stockBeiDong == null || stockZhuDong == null)
                            continue;

                        // The third leg is only looked up for three-leg strategies; a missing
                        // third quote also skips the order.
                        if (strategyInfo.selfList.Count == 3)
                        {
                            stockBeiDong2 = mainWin.getStockInfoByCode(strategyInfo.selfList[2].code);

                            if (stockBeiDong2 == null)
                                continue;


                        }






                        decimal orderPrice = 0;



                        int orderNumber = 0;
                        // Becomes true when a passive leg falls back to safe depth. It is passed
                        // to do_order, and it makes the second trigger send a resting order
                        // instead of a direct one.
                        bool isSafeOrder = false;



                        int _filledNum = 0;

                        // The filled count covers only the active leg's orders and leaves out
                        // orders flagged isPingZhuDong.
                        foreach (WeiTuoInfo weituo in p.WeiTuoDataList)
                        {
                            if (weituo.code == strategyInfo.selfList[0].code//策略成交数按主动腿显示
                                && !weituo.isPingZhuDong)//所有平仓主动腿不计入
                            {
                                // okNumber is each child order's filled quantity, parsed with
                                // Utils.PaseInt.
                                _filledNum = _filledNum + Utils.PaseInt(weituo.okNumber);
                            }
                        }

                        //剩余需成交数=定单数-已成交数
                        int _remainNum = (int)(Utils.PaseInt(p.tradeNumber) * strategyInfo.selfList[0].quantity - _filledNum);

                        // Remaining = strategy quantity × active-leg quantity − filled. 3 lots × 2
                        // with 4 filled leaves 2. Exactly 0 drops the order; a negative value goes
                        // on to the code below.
                        if (_remainNum == 0)
                        {
                            lock (strategyOrderList)
                            {
                                strategyOrderList.Remove(p);
                            }

                        }
                        else
                        {
                            //若设置委托数上限并小于剩余需成交数，则使用上限数
                            int yuliuMaxNum = strategyInfo.maxNum;
                            // maxNum caps a single send; 0 or less means no cap. Remaining 7 with
                            // a cap of 5 sends 5.
                            if (yuliuMaxNum > 0)
                            {
                                _remainNum = _remainNum >= yuliuMaxNum ? yuliuMaxNum : _remainNum;
                            }


                            // orderNumber is the active-leg quantity that do_order receives, after
                            // the cap.
                            orderNumber = _remainNum;//被动腿数 = 剩余需成交数(是最大单位的整数倍)

                            // Passive quantity in proportion to the legs, rounded to whole lots by
                            // Utils.ChinaRound. 2 active lots with leg quantities 2 and 3 gives 3.
                            int remainNum1 = (int)Utils.ChinaRound(_remainNum * strategyInfo.selfList[1].quantity / strategyInfo.selfList[0].quantity, 0);



                            // Passive quantity scaled to support units and rounded up. 3 × 2 / 3 =
                            // 2 stays 2. 3 × 1 / 2 = 1.5 is bumped to 2.5, and the int cast below
                            // makes it 2.
                            decimal beidongNum1 = remainNum1 * strategyInfo.selfList[1].SuportQuantity / strategyInfo.selfList[1].quantity;
                            if (beidongNum1 % 1 > 0)//保证主动腿：被动腿 = (最大单位数1)：(支撑单位数1)，否则需要进位
                            {
                                beidongNum1++;
                            }


                            int beidongNum = (int)beidongNum1;

                            // For two-leg strategies the second passive quantities stay 0.
                            int remainNum2 = 0;//被动腿2数，主被要求为 = 1：1
                            decimal beidongNum2_2 = 0;
                            int beidongNum2 = 0;//被动腿2数，保证主被比最大和支持单位一致


                            if (strategyInfo.selfList.Count == 3)
                            {
                                // Same scaling for the third leg.
                                remainNum2 = (int)Utils.ChinaRound(_remainNum * strategyInfo.selfList[2].quantity / strategyInfo.selfList[0].quantity, 0);



                                beidongNum2_2 = remainNum2 * strategyInfo.selfList[2].SuportQuantity / strategyInfo.selfList[2].quantity;
                                if (beidongNum2_2 % 1 > 0)//保证主动腿：被动腿 = (最大单位数1)：(支撑单位数1)，否则需要进位
                                {
                                    beidongNum2_2++;
                                }


                                beidongNum2 = (int)beidongNum2_2;
                            }



                            // The bases start at 0 and zhudongBuySale at "". They keep those
                            // values if setBasePrice throws before reaching them.
                            decimal zhudongBase = 0;

                            decimal beidongBase = 0;
                            decimal beidongBase2 = 0;

                            string zhudongBuySale = "";
                            decimal zhuDongRangeBase = 0;


                            // The base prices stay 0 if the leg count is neither 2 nor 3.
                            if (strategyInfo.selfList.Count == 2)
                            {
                                setBasePrice(p, strategyInfo, stockZhuDong, stockBeiDong, ref zhudongBase, ref beidongBase, ref zhudongBuySale, ref zhuDongRangeBase);
                            }
                            else if (strategyInfo.selfList.Count == 3)
                            {
                                setBasePrice2(p, strategyInfo, stockZhuDong, stockBeiDong, stockBeiDong2, ref zhudongBase, ref beidongBase, ref beidongBase2, ref zhudongBuySale, ref zhuDongRangeBase);
                            }


                            // Only limit strategy orders go through the support and range checks.
                            // Market ones fire on a non-zero opposite quote alone.
                            if (p.orderType == Constants.TRADE_ORDERTYPE_LIMIT)
                            {


                                //是否可以自动下被动腿标识
                                bool canAutoAddBeiDongFlag = false;

                                //3个腿时，被动腿支撑检查
                                bool canAutoAddBeiDongFlag_Check2 = false;


                                // The four side combinations share one scheme. When the active leg
                                // buys, the passive leg is checked on its bid size and priced
                                // safeDeep ticks below its bid. When the active leg sells, it is
                                // checked on its ask size and priced safeDeep ticks above its ask.
                                if (p.buySale == Constants.TRADE_BUYSALE_BUY && strategyInfo.selfList[0].SaleBuy == Constants.TRADE_BUYSALE_BUY)//买方开仓 
                                {




                                    //判断是否满足被动腿在支撑点下单条件
                                    if (strategyInfo.selfList[0].SuportQuantity != 0 || strategyInfo.selfList[1].SuportQuantity != 0)
                                    {


                                        // If only selfList[0] has a support size, neither branch
                                        // sets canAutoAddBeiDongFlag, so the order cannot fire.
                                        if (strategyInfo.selfList[1].SuportQuantity != 0)//支撑手数不为0，则判断支撑手数
                                        {
                                            // The passive leg's displayed bid size, after
                                            // getMarketHideData, must reach the support size.
                                            // Support 10 with 12 on the bid passes; with 8 on the
                                            // bid, safe depth is tried next.
                                            if (Utils.PaseInt(Utils.getMarketHideData(stockBeiDong.buyNumber)) >= strategyInfo.selfList[1].SuportQuantity)//支撑手数满足
                                            {
                                                canAutoAddBeiDongFlag = true;
                                            }
                                        }


                                        // Not enough size but a safe depth is set: the passive
                                        // base moves safeDeep ticks away and the order is marked
                                        // isSafeOrder. Bid 200, safeDeep 3, tick 0.2 gives 199.4.
                                        if (!canAutoAddBeiDongFlag && strategyInfo.selfList[1].SuportQuantity != 0 && strategyInfo.selfList[1].safeDeep != 0)//可否安全深度判断
                                        {


                                            int _beidongNum = beidongNum;

                                            int _stockBeiDongNum = Utils.PaseInt(Utils.getMarketHideData(stockBeiDong.buyNumber));

                                            decimal tempPrice = 0;

                                            // Both groups of price types give the same safe-depth
                                            // price here; the type only decides whether tempPrice
                                            // is set at all. A type in neither group leaves
                                            // tempPrice 0, which still becomes beidongBase below.
                                            if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI//比价：主减被
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2 //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.buyPrice)) - strategyInfo.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong));
                                            }

                                            else if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU//比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.buyPrice)) - strategyInfo.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong));
                                            }

                                            // The flag is set to true just above, so the block
                                            // below runs whenever the safe-depth test is reached.
                                            bool isAddBeiDongOrderFlag = true;

                                            if (isAddBeiDongOrderFlag)
                                            {
                                                // The shifted price replaces the quote setBasePrice
                                                // put in beidongBase, so the active price is solved
                                                // against it.
                                                beidongBase = tempPrice;

                                                canAutoAddBeiDongFlag = true;

                                                isSafeOrder = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With no support size on either of the first two legs,
                                        // the passive leg needs no check.
                                        canAutoAddBeiDongFlag = true;
                                    }

                                    // The third leg is checked the same way on its own size and
                                    // safe depth; with no support size it passes.
                                    if (strategyInfo.selfList.Count == 3 && strategyInfo.selfList[2].SuportQuantity != 0)
                                    {
                                        // Like the second leg, the third leg is checked on its bid
                                        // size when the active leg buys.
                                        if (Utils.PaseInt(Utils.getMarketHideData(stockBeiDong2.buyNumber)) >= strategyInfo.selfList[2].SuportQuantity)//支撑手数满足
                                        {
                                            canAutoAddBeiDongFlag_Check2 = true;
                                        }

                                        if (!canAutoAddBeiDongFlag_Check2 && strategyInfo.selfList[2].SuportQuantity != 0 && strategyInfo.selfList[2].safeDeep != 0)//可否安全深度判断
                                        {


                                            int _beidongNum = beidongNum2;

                                            int _stockBeiDongNum = Utils.PaseInt(Utils.getMarketHideData(stockBeiDong2.buyNumber));

                                            decimal tempPrice = 0;

                                            if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI//比价：主减被
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2 //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong2.buyPrice)) - strategyInfo.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong2));
                                            }

                                            else if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU//比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong2.buyPrice)) - strategyInfo.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong2));
                                            }

                                            bool isAddBeiDongOrderFlag = true;



                                            if (isAddBeiDongOrderFlag)
                                            {
                                                // The shifted second passive price replaces
                                                // beidongBase2 for the active price calculation.
                                                beidongBase2 = tempPrice;

                                                canAutoAddBeiDongFlag_Check2 = true;
                                                isSafeOrder = true;
                                            }

                                        }
                                    }
                                    else
                                    {
                                        canAutoAddBeiDongFlag_Check2 = true;
                                    }

                                }
                                else if (p.buySale == Constants.TRADE_BUYSALE_BUY && strategyInfo.selfList[0].SaleBuy == Constants.TRADE_BUYSALE_SALE)//买方开仓 
                                {



                                    if (strategyInfo.selfList[0].SuportQuantity != 0 || strategyInfo.selfList[1].SuportQuantity != 0)
                                    {

                                        if (strategyInfo.selfList[1].SuportQuantity != 0)//支撑手数不为0，则判断支撑手数
                                        {
                                            // The active leg sells here, so the passive leg is
                                            // checked on its ask size and, under safe depth,
                                            // priced above its ask. Ask 200, safeDeep 3 and tick
                                            // 0.2 give 200.6.
                                            if (Utils.PaseInt(Utils.getMarketHideData(stockBeiDong.saleNumber)) >= strategyInfo.selfList[1].SuportQuantity)//支撑手数满足
                                            {
                                                canAutoAddBeiDongFlag = true;
                                            }
                                        }


                                        if (!canAutoAddBeiDongFlag && strategyInfo.selfList[1].SuportQuantity != 0 && strategyInfo.selfList[1].safeDeep != 0)//可否安全深度判断
                                        {


                                            int _beidongNum = beidongNum;

                                            int _stockBeiDongNum = Utils.PaseInt(Utils.getMarketHideData(stockBeiDong.saleNumber));

                                            decimal tempPrice = 0;

                                            if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI//比价：主减被
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2 //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.salePrice)) + strategyInfo.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong));
                                            }

                                            else if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU//比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.salePrice)) + strategyInfo.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong));
                                            }

                                            bool isAddBeiDongOrderFlag = true;

                                            if (isAddBeiDongOrderFlag)
                                            {
                                                beidongBase = tempPrice;

                                                canAutoAddBeiDongFlag = true;
                                                isSafeOrder = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        canAutoAddBeiDongFlag = true;
                                    }

                                    if (strategyInfo.selfList.Count == 3 && strategyInfo.selfList[2].SuportQuantity != 0)
                                    {
                                        if (Utils.PaseInt(Utils.getMarketHideData(stockBeiDong2.saleNumber)) >= strategyInfo.selfList[2].SuportQuantity)//支撑手数满足
                                        {
                                            canAutoAddBeiDongFlag_Check2 = true;
                                        }

                                        if (!canAutoAddBeiDongFlag_Check2 && strategyInfo.selfList[2].SuportQuantity != 0 && strategyInfo.selfList[2].safeDeep != 0)//可否安全深度判断
                                        {


                                            int _beidongNum = beidongNum2;

                                            int _stockBeiDongNum = Utils.PaseInt(Utils.getMarketHideData(stockBeiDong2.saleNumber));

                                            decimal tempPrice = 0;

                                            if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI//比价：主减被
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2 //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong2.salePrice)) + strategyInfo.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong2));
                                            }

                                            else if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU//比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong2.salePrice)) + strategyInfo.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong2));
                                            }

                                            bool isAddBeiDongOrderFlag = true;



                                            if (isAddBeiDongOrderFlag)
                                            {
                                                beidongBase2 = tempPrice;

                                                canAutoAddBeiDongFlag_Check2 = true;
                                                isSafeOrder = true;
                                            }

                                        }
                                    }
                                    else
                                    {
                                        canAutoAddBeiDongFlag_Check2 = true;
                                    }
                                }
                                else if (p.buySale == Constants.TRADE_BUYSALE_SALE && strategyInfo.selfList[0].SaleBuy == Constants.TRADE_BUYSALE_BUY)//卖方开仓
                                {




                                    //判断是否满足被动腿在支撑点下单条件
                                    if (strategyInfo.selfList[0].SuportQuantity != 0 || strategyInfo.selfList[1].SuportQuantity != 0)
                                    {

                                        if (strategyInfo.selfList[1].SuportQuantity != 0)//支撑手数不为0，则判断支撑手数
                                        {
                                            // Strategy sell with an active buy leg: the active leg
                                            // sells, so the passive ask size is checked, as in the
                                            // branch above.
                                            if (Utils.PaseInt(Utils.getMarketHideData(stockBeiDong.saleNumber)) >= strategyInfo.selfList[1].SuportQuantity)//支撑手数满足
                                            {
                                                canAutoAddBeiDongFlag = true;
                                            }
                                        }


                                        if (!canAutoAddBeiDongFlag && strategyInfo.selfList[1].SuportQuantity != 0 && strategyInfo.selfList[1].safeDeep != 0)//可否安全深度判断
                                        {


                                            int _beidongNum = beidongNum;

                                            int _stockBeiDongNum = Utils.PaseInt(Utils.getMarketHideData(stockBeiDong.saleNumber));

                                            decimal tempPrice = 0;

                                            if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI//比价：主减被
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2 //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.salePrice)) + strategyInfo.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong));
                                            }

                                            else if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU//比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.salePrice)) + strategyInfo.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong));
                                            }

                                            bool isAddBeiDongOrderFlag = true;

                                            if (isAddBeiDongOrderFlag)
                                            {
                                                beidongBase = tempPrice;

                                                canAutoAddBeiDongFlag = true;
                                                isSafeOrder = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        canAutoAddBeiDongFlag = true;
                                    }

                                    if (strategyInfo.selfList.Count == 3 && strategyInfo.selfList[2].SuportQuantity != 0)
                                    {
                                        if (Utils.PaseInt(Utils.getMarketHideData(stockBeiDong2.saleNumber)) >= strategyInfo.selfList[2].SuportQuantity)//支撑手数满足
                                        {
                                            canAutoAddBeiDongFlag_Check2 = true;
                                        }

                                        if (!canAutoAddBeiDongFlag_Check2 && strategyInfo.selfList[2].SuportQuantity != 0 && strategyInfo.selfList[2].safeDeep != 0)//可否安全深度判断
                                        {


                                            int _beidongNum = beidongNum2;

                                            int _stockBeiDongNum = Utils.PaseInt(Utils.getMarketHideData(stockBeiDong2.saleNumber));

                                            decimal tempPrice = 0;

                                            if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI//比价：主减被
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2 //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong2.salePrice)) + strategyInfo.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong2));
                                            }

                                            else if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU//比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong2.salePrice)) + strategyInfo.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong2));
                                            }

                                            bool isAddBeiDongOrderFlag = true;



                                            if (isAddBeiDongOrderFlag)
                                            {
                                                beidongBase2 = tempPrice;

                                                canAutoAddBeiDongFlag_Check2 = true;
                                                isSafeOrder = true;
                                            }

                                        }
                                    }
                                    else
                                    {
                                        canAutoAddBeiDongFlag_Check2 = true;
                                    }


                                }
                                else if (p.buySale == Constants.TRADE_BUYSALE_SALE && strategyInfo.selfList[0].SaleBuy == Constants.TRADE_BUYSALE_SALE)//卖方开仓
                                {

                                    if (strategyInfo.selfList[0].SuportQuantity != 0 || strategyInfo.selfList[1].SuportQuantity != 0)
                                    {

                                        if (strategyInfo.selfList[1].SuportQuantity != 0)//支撑手数不为0，则判断支撑手数
                                        {
                                            // Strategy sell with an active sell leg: the active
                                            // leg buys, so the passive bid size is checked and
                                            // safe depth goes below the bid.
                                            if (Utils.PaseInt(Utils.getMarketHideData(stockBeiDong.buyNumber)) >= strategyInfo.selfList[1].SuportQuantity)//支撑手数满足
                                            {
                                                canAutoAddBeiDongFlag = true;
                                            }
                                        }


                                        if (!canAutoAddBeiDongFlag && strategyInfo.selfList[1].SuportQuantity != 0 && strategyInfo.selfList[1].safeDeep != 0)//可否安全深度判断
                                        {


                                            int _beidongNum = beidongNum;

                                            int _stockBeiDongNum = Utils.PaseInt(Utils.getMarketHideData(stockBeiDong.buyNumber));

                                            decimal tempPrice = 0;

                                            if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI//比价：主减被
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2 //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.buyPrice)) - strategyInfo.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong));
                                            }

                                            else if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU//比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong.buyPrice)) - strategyInfo.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong));
                                            }

                                            bool isAddBeiDongOrderFlag = true;

                                            if (isAddBeiDongOrderFlag)
                                            {
                                                beidongBase = tempPrice;

                                                canAutoAddBeiDongFlag = true;
                                                isSafeOrder = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        canAutoAddBeiDongFlag = true;
                                    }

                                    if (strategyInfo.selfList.Count == 3 && strategyInfo.selfList[2].SuportQuantity != 0)
                                    {
                                        if (Utils.PaseInt(Utils.getMarketHideData(stockBeiDong2.buyNumber)) >= strategyInfo.selfList[2].SuportQuantity)//支撑手数满足
                                        {
                                            canAutoAddBeiDongFlag_Check2 = true;
                                        }

                                        if (!canAutoAddBeiDongFlag_Check2 && strategyInfo.selfList[2].SuportQuantity != 0 && strategyInfo.selfList[2].safeDeep != 0)//可否安全深度判断
                                        {


                                            int _beidongNum = beidongNum2;

                                            int _stockBeiDongNum = Utils.PaseInt(Utils.getMarketHideData(stockBeiDong2.buyNumber));

                                            decimal tempPrice = 0;

                                            if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI//比价：主减被
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2 //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong2.buyPrice)) - strategyInfo.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong2));
                                            }

                                            else if (strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU//比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU //比价：被减主
                                            || strategyInfo.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                                            {
                                                tempPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockBeiDong2.buyPrice)) - strategyInfo.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockBeiDong2));
                                            }

                                            bool isAddBeiDongOrderFlag = true;



                                            if (isAddBeiDongOrderFlag)
                                            {
                                                beidongBase2 = tempPrice;

                                                canAutoAddBeiDongFlag_Check2 = true;
                                                isSafeOrder = true;
                                            }

                                        }
                                    }
                                    else
                                    {
                                        canAutoAddBeiDongFlag_Check2 = true;
                                    }
                                }

                                // Fires only when every passive leg has passed its check.
                                if ((strategyInfo.selfList.Count == 2 && canAutoAddBeiDongFlag) || (strategyInfo.selfList.Count == 3 && canAutoAddBeiDongFlag && canAutoAddBeiDongFlag_Check2))
                                {

                                    // The active price is solved only here, from the passive bases
                                    // chosen above. Leg counts other than 2 or 3 never reach this
                                    // point.
                                    if (strategyInfo.selfList.Count == 2)
                                    {
                                        calZhuDongOrderPrice(ref orderPrice, p, strategyInfo, beidongBase, stockZhuDong, zhudongBuySale);
                                    }
                                    else if (strategyInfo.selfList.Count == 3)
                                    {
                                        calZhuDongOrderPrice2(ref orderPrice, p, strategyInfo, beidongBase, beidongBase2, stockZhuDong, zhudongBuySale);
                                    }

                                    string minTrigPrice = "";
                                    string maxTrigPrice = "";
                                    // Active range is mainRange ticks either side of the active
                                    // leg's own-side quote. Bid 100, range 4, tick 0.5 gives 98 to
                                    // 102. With mainRange 0 both bounds stay empty strings.
                                    if (strategyInfo.selfList[0].mainRange != 0)
                                    {
                                        // The bounds are kept as decimal text. do_order receives
                                        // them as strings, and the third trigger parses them back.
                                        maxTrigPrice = (zhuDongRangeBase + strategyInfo.selfList[0].mainRange * Utils.PaseDecimal(Utils.getMinPriceChange(stockZhuDong))).ToString();
                                        minTrigPrice = (zhuDongRangeBase - strategyInfo.selfList[0].mainRange * Utils.PaseDecimal(Utils.getMinPriceChange(stockZhuDong))).ToString();

                                    }

                                    // Records whether a trigger has sent. Each pass therefore
                                    // sends at most one active order for each strategy order.
                                    bool isTrigger = false;

                                    // First trigger: the strategy price reaches this strategy
                                    // quote's opposite side, and the order is sent as a direct
                                    // order.
                                    if (p.buySale == Constants.TRADE_BUYSALE_BUY)//买方下单需和对手价比较
                                    {

                                        // salePrice here is this strategy quote's own ask, not the
                                        // active leg's. A buy at 5 with the strategy ask at 4.8
                                        // fires.
                                        if (Utils.PaseDecimal(p.tradePrice) >= Utils.PaseDecimal(Utils.getMarketHideData(salePrice)))
                                        {

                                            // Passed on are this quote, the strategy, the active
                                            // leg definition and the strategy order, then the
                                            // solved price and quantity. The rest are no active
                                            // child order, the safe flag, direct true and the
                                            // range bounds.
                                            do_order(this, strategyInfo, strategyInfo.selfList[0], p, orderPrice, orderNumber, null, isSafeOrder, true, minTrigPrice, maxTrigPrice);
                                            isTrigger = true;
                                        }
                                    }
                                    else//卖方下单需和对手价比较
                                    {
                                        // Mirror for sells: the strategy price at or below the
                                        // strategy bid fires.
                                        if (Utils.PaseDecimal(p.tradePrice) <= Utils.PaseDecimal(Utils.getMarketHideData(buyPrice)))
                                        {
                                            do_order(this, strategyInfo, strategyInfo.selfList[0], p, orderPrice, orderNumber, null, isSafeOrder, true, minTrigPrice, maxTrigPrice);
                                            isTrigger = true;
                                        }
                                    }

                                    //挂单价也要做判断，若挂单价超过主动腿安全区域最大值和最小值，则也直接下单
                                    if (!isTrigger)
                                    {
                                        // Second trigger: the computed active price crosses the
                                        // active leg's opposite quote. Safe-depth orders go out
                                        // with isDirectOrder false; all others go out as direct.
                                        if (zhudongBuySale == Constants.TRADE_BUYSALE_BUY)
                                        {
                                            // Inclusive: an active buy price equal to the active
                                            // ask fires.
                                            if (orderPrice >= zhudongBase)
                                            {
                                                isTrigger = true;
                                            }
                                        }
                                        else
                                        {
                                            if (orderPrice <= zhudongBase)
                                            {
                                                isTrigger = true;
                                            }
                                        }

                                        if (isTrigger)
                                        {
                                            if (isSafeOrder)
                                            {
                                                do_order(this, strategyInfo, strategyInfo.selfList[0], p, orderPrice, orderNumber, null, isSafeOrder, false, minTrigPrice, maxTrigPrice);
                                            }
                                            else
                                            {
                                                do_order(this, strategyInfo, strategyInfo.selfList[0], p, orderPrice, orderNumber, null, isSafeOrder, true, minTrigPrice, maxTrigPrice);
                                            }

                                        }
                                    }

                                    //判断在等待下单的数值是否还在主动腿区域里面，若已经不再范围内，则直接下单
                                    if (!isTrigger)
                                    {
                                        // Third trigger: the active price sits inside the range,
                                        // and the order is sent as a resting order. Otherwise
                                        // nothing is sent this pass, and the check repeats on the
                                        // next refresh.
                                        if (strategyInfo.selfList[0].mainRange != 0)
                                        {
                                            // The bounds are inclusive. With bid 100, range 4 and
                                            // tick 0.5, a solved 101 sends a resting order and 103
                                            // sends nothing.
                                            if (orderPrice <= Utils.PaseDecimal(maxTrigPrice) && orderPrice >= Utils.PaseDecimal(minTrigPrice))
                                            {
                                                do_order(this, strategyInfo, strategyInfo.selfList[0], p, orderPrice, orderNumber, null, isSafeOrder, false, minTrigPrice, maxTrigPrice);
                                                isTrigger = true;
                                            }
                                        }
                                    }

                                    // Only triggered passes are logged. The entry records the
                                    // prices, the range bounds and the safe flag used.
                                    if (isTrigger)
                                    {
                                        if (zhudongBuySale == Constants.TRADE_BUYSALE_BUY)
                                        {
                                            mainWin.errorMsgLog.log(LogLevel.IMPORTANT, ">>策略主动退触发：下买单价格＝" + orderPrice + "；对盘卖价＝" + stockZhuDong.salePrice + "；被动腿买价＝" + stockBeiDong.buyPrice
                                                + "；" + beidongBase + "策略下单价格＝" + p.tradePrice + "；主动区域＝" + strategyInfo.selfList[0].mainRange + "；主动区域基准价＝" + zhuDongRangeBase
                                            + "；主动区域最小价＝" + minTrigPrice + "；主动区域最大价＝" + maxTrigPrice + "；最小跳点＝" + Utils.getMinPriceChange(stockZhuDong) + "；策略行情买价＝" + buyPrice + "；策略行情卖价＝" + salePrice + "；是否安全深度下单＝" + isSafeOrder + "");
                                        }
                                        else
                                        {
                                            mainWin.errorMsgLog.log(LogLevel.IMPORTANT, ">>策略主动退触发：下卖单价格＝" + orderPrice + "；对盘买价＝" + stockZhuDong.buyPrice + "；被动腿卖价＝" + stockBeiDong.salePrice
                                                 + "；" + beidongBase + "策略下单价格＝" + p.tradePrice + "；主动区域＝" + strategyInfo.selfList[0].mainRange + "；主动区域基准价＝" + zhuDongRangeBase
                                                        + "；主动区域最小价＝" + minTrigPrice + "；主动区域最大价＝" + maxTrigPrice + "；最小跳点＝" + Utils.getMinPriceChange(stockZhuDong) + "；策略行情买价＝" + buyPrice + "；策略行情卖价＝" + salePrice + "；是否安全深度下单＝" + isSafeOrder + "");
                                        }

                                    }


                                }
                            }
                            else if (p.orderType == Constants.TRADE_ORDERTYPE_MARKET)
                            {
                                // Market strategy orders carry price 0 and no range.
                                if (p.buySale == Constants.TRADE_BUYSALE_BUY) //买方开仓
                                {
                                    if (Utils.PaseDecimal(Utils.getMarketHideData(salePrice)) != 0)//避免对手价为空时下成交量为1的市价单
                                    {
                                        do_order(this, strategyInfo, strategyInfo.selfList[0], p, orderPrice, orderNumber, null, isSafeOrder, true, "", "");
                                    }
                                }
                                else if (p.buySale == Constants.TRADE_BUYSALE_SALE) //卖方开仓
                                {

                                    if (Utils.PaseDecimal(Utils.getMarketHideData(buyPrice)) != 0)//避免对手价为空时下成交量为1的市价单
                                    {
                                        do_order(this, strategyInfo, strategyInfo.selfList[0], p, orderPrice, orderNumber, null, isSafeOrder, true, "", "");
                                    }
                                }
                            }


                        }
                    }

                }

                // Holds hasStartTriggerFlag for another 200 ms on the calling thread, which limits
                // passes to about five a second.
                System.Threading.Thread.Sleep(200);
                hasStartTriggerFlag = false;
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
                // The guard is released on the error path too, so one exception does not block
                // later passes.
                hasStartTriggerFlag = false;
            }


        }

        /// <summary>
        /// Passes the arguments through to mainWin.do_order_for_selfstrategy, with its remaining
        /// arguments fixed to false, null and 0.
        /// </summary>
        public void do_order(StockInfo stockInfo, StrategyCombination strategyInfo, StrategyDetailDef detailInfo, WeiTuoInfo weituoInfo, decimal orderPrice, int orderNumber, WeiTuoInfo zhudongWeituoInfo, bool isSafeOrder, bool isDirectOrder, string zhudongMin, string zhudongMax)
        {
            try
            {
                // Exceptions from the call are logged here and not passed back, so triggerOrder
                // still treats the order as triggered.
                mainWin.do_order_for_selfstrategy(stockInfo, strategyInfo, detailInfo, weituoInfo, orderPrice, orderNumber, zhudongWeituoInfo, isSafeOrder, isDirectOrder, false, null, zhudongMin, zhudongMax,0);
            }
            catch (Exception ex)
            {

                mainWin.logException(ex);
            }
        }

        #region 刷新行情、下自定义策略单
        /// <summary>
        /// 刷新行情
        /// </summary>
        public void updateMarketData()
        {

            try
            {


                // While displayFlag is false, the quote keeps its last drawn values. Nothing below
                // runs, including updateOtherData and therefore doSelfStrategyData.
                if (MarketData == null || displayFlag == false)
                {

                    return;
                }



                // Bases for colouring. How they are filled depends on the compare-base setting
                // below.
                decimal oldSalePrice = 0;
                decimal oldBuyPrice = 0;
                decimal oldCurrPrice = 0;


                //刷新买卖价位、持仓量时保存老的成交价位、买价、卖价


                oldCurrPrice = Utils.PaseDecimal(this.currPrice);

                // The hide* fields are the implied side; the plain fields are the outright best
                // bid and ask.
                decimal myBuyPrice = Utils.PaseDecimal(MarketData.hideBuyPrice);
                decimal mySalePrice = Utils.PaseDecimal(MarketData.hideSalePrice);

                int myBuyNumber = Utils.PaseInt(MarketData.hideBuyNumber);
                int mySaleNumber = Utils.PaseInt(MarketData.hideSaleNumber);


                // Here the suffix 2 marks outright values: myBuyNumber2 and mySaleNumber2 are
                // outright sizes, while myBuyNumber and mySaleNumber are implied ones.
                int myBuyNumber2 = Utils.PaseInt(MarketData.buyNumber);
                int mySaleNumber2 = Utils.PaseInt(MarketData.saleNumber);

                // Trade size of this snapshot. Only a value above 0 lets last price, last size and
                // total volume move.
                int myCurrNumber = Utils.PaseInt(MarketData.currNumber);


                decimal myBuyPrice2 = Utils.PaseDecimal(MarketData.buyPrice);
                decimal mySalePrice2 = Utils.PaseDecimal(MarketData.salePrice);

                decimal myCurrPrice = Utils.PaseDecimal(MarketData.currPrice);



                //判断量变和价变的基准数据
                if (mainWin.fenggeInfo != null && mainWin.fenggeInfo.hangQing_Data_Compare_Base.Equals("上一笔"))
                {
                    // 上一笔 colours each side against the value shown before. Any other setting, or
                    // no fenggeInfo, colours bid, ask and last against oldTradePrice.
                    oldBuyPrice = Utils.PaseDecimal(Utils.getMarketHideData(this.buyPrice));
                    // With 上一笔, the shown bid and ask pass through getMarketHideData before
                    // parsing. oldCurrPrice stays as parsed from currPrice above.
                    oldSalePrice = Utils.PaseDecimal(Utils.getMarketHideData(this.salePrice));
                }
                else
                {
                    oldBuyPrice = Utils.PaseDecimal(Utils.getMarketHideData(this.oldTradePrice));
                    oldSalePrice = Utils.PaseDecimal(Utils.getMarketHideData(this.oldTradePrice));
                    oldCurrPrice = Utils.PaseDecimal(Utils.getMarketHideData(this.oldTradePrice));
                }




                //-------------------刷新买卖挂单  start-----------------

                try
                {

                    // An empty buyNumber leaves the bid side as it is.
                    if (!string.IsNullOrEmpty(MarketData.buyNumber))
                    {
                        // An outright size of "0" together with no implied size clears both bid
                        // cells.
                        if (MarketData.buyNumber == "0" && myBuyNumber == 0)//买档=0，显示"0"时，清空
                        {
                            this.buyNumber = "";
                            this.buyPrice = "";
                        }
                        else if ((myBuyNumber2 > 0 || myBuyNumber > 0)
                            && ((MarketData.type == "X" || MarketData.type == "Z")
                            || (MarketData.type == "2" && Utils.isInnerContractNew(this.jiaoyisuo)))//原有新加坡远期盘面显示方式，为保证能显示，仅增加内盘外盘类型判断
                           )
                        {
                            // Reached only for types X and Z, or type 2 on inner contracts, with
                            // some size on either side. Implied prices show only when
                            // needShowHidePrice is on and the implied side has a price or a size.
                            if (mainWin.needShowHidePrice
                                && (myBuyPrice != 0 || (myBuyPrice == 0 && myBuyNumber > 0)))
                            {
                                // Implied bid above the outright bid, or no outright bid at all:
                                // show the implied price and size, prefixed with
                                // MARKET_HIDE_PRICE_FLAG.
                                if (myBuyPrice > myBuyPrice2 || MarketData.buyPrice == "")
                                {
                                    //隐含买价高于买1价：显示隐含买档
                                    this.buyPrice = Constants.MARKET_HIDE_PRICE_FLAG + myBuyPrice;
                                    // hideBuyPrice keeps the bare implied price, without the
                                    // prefix, for updateFirstMarketData.
                                    this.hideBuyPrice = myBuyPrice.ToString();
                                    updateColor(CommonFunction.CommonFunction.PaseDecimal(this.buyPrice), oldBuyPrice, ref Color_buyPrice);
                                    this.buyNumber = Constants.MARKET_HIDE_PRICE_FLAG + myBuyNumber;
                                    this.hideBuyNumber = myBuyNumber.ToString();

                                }
                                else if (myBuyPrice == myBuyPrice2)
                                {
                                    //隐含买价等于买1价：数量为隐含买档与买1档之和
                                    this.buyPrice = Constants.MARKET_HIDE_PRICE_FLAG + myBuyPrice;
                                    this.hideBuyPrice = myBuyPrice.ToString();
                                    updateColor(CommonFunction.CommonFunction.PaseDecimal(this.buyPrice), oldBuyPrice, ref Color_buyPrice);
                                    // Equal prices show the summed size. Implied 3 and outright 7
                                    // at the same price display 10, while hideBuyNumber keeps 3.
                                    int count = myBuyNumber;
                                    if (myBuyNumber2 > 0 && myBuyPrice == myBuyPrice2)
                                    {
                                        count = count + myBuyNumber2;
                                    }
                                    this.buyNumber = Constants.MARKET_HIDE_PRICE_FLAG + count;
                                    // hideBuyNumber keeps the implied size alone, while the
                                    // displayed size is the sum.
                                    this.hideBuyNumber = myBuyNumber.ToString();

                                }
                                else
                                {
                                    // Implied bid below the outright one: show the outright bid.
                                    // With no outright price but some size, the bid shows as a
                                    // zero formatted to dotLength.
                                    if (!(myBuyPrice2 == 0 && MarketData.buyPrice == ""))
                                    {
                                        // The shown bid is the text of the parsed outright
                                        // decimal, not the snapshot's original string.
                                        this.buyPrice = myBuyPrice2.ToString();
                                        updateColor(CommonFunction.CommonFunction.PaseDecimal(this.buyPrice), oldBuyPrice, ref Color_buyPrice);
                                    }
                                    else
                                    {
                                        if (myBuyNumber2 > 0)
                                        {
                                            this.buyPrice = Utils.getFormatMoney_DotLenOld("0", dotLength);
                                            updateColor(CommonFunction.CommonFunction.PaseDecimal(this.buyPrice), oldBuyPrice, ref Color_buyPrice);
                                        }
                                    }



                                    // The outright size replaces the shown size only when it is
                                    // positive; otherwise the old size stays.
                                    if (myBuyNumber2 > 0)
                                    {
                                        this.buyNumber = myBuyNumber2.ToString();


                                    }

                                }
                            }
                            else
                            {

                                // With implied prices off, or the implied side empty, the outright
                                // bid is shown. A zero outright price with some size shows a
                                // formatted zero; zero with no size leaves the old price.
                                if (myBuyPrice2 != 0)
                                {
                                    this.buyPrice = myBuyPrice2.ToString();
                                    updateColor(CommonFunction.CommonFunction.PaseDecimal(this.buyPrice), oldBuyPrice, ref Color_buyPrice);
                                }
                                else
                                {
                                    if (myBuyNumber2 > 0)
                                    {
                                        this.buyPrice = Utils.getFormatMoney_DotLenOld("0", dotLength);
                                        updateColor(CommonFunction.CommonFunction.PaseDecimal(this.buyPrice), oldBuyPrice, ref Color_buyPrice);
                                    }
                                }


                                if (myBuyNumber2 > 0)
                                {
                                    this.buyNumber = myBuyNumber2.ToString();

                                }
                            }

                        }

                    }





                    // The ask side mirrors the bid side; the implied ask wins when it is below the
                    // outright ask.
                    if (!string.IsNullOrEmpty(MarketData.saleNumber))
                    {

                        // An outright ask size of "0" together with no implied size clears both
                        // ask cells.
                        if (MarketData.saleNumber == "0" && mySaleNumber == 0)
                        {
                            this.saleNumber = "";
                            this.salePrice = "";
                        }
                        else if ((mySaleNumber2 > 0 || mySaleNumber > 0)
                            && ((MarketData.type == "X" || MarketData.type == "Z")
                            || (MarketData.type == "2" && Utils.isInnerContractNew(this.jiaoyisuo)))//原有新加坡远期盘面显示方式，为保证能显示，仅增加内盘外盘类型判断
                           )
                        {

                            if (mainWin.needShowHidePrice
                                && (mySalePrice != 0 || (mySalePrice == 0 && mySaleNumber > 0)))
                            {
                                if (mySalePrice < mySalePrice2 || MarketData.salePrice == "")
                                {
                                    //隐含卖价低于卖1价：显示隐含卖档
                                    this.salePrice = Constants.MARKET_HIDE_PRICE_FLAG + mySalePrice;
                                    this.hideSalePrice = mySalePrice.ToString();
                                    updateColor(CommonFunction.CommonFunction.PaseDecimal(this.salePrice), oldSalePrice, ref Color_salePrice);
                                    this.saleNumber = Constants.MARKET_HIDE_PRICE_FLAG + mySaleNumber;
                                    this.hideSaleNumber = mySaleNumber.ToString();

                                }
                                else if (mySalePrice == mySalePrice2)
                                {
                                    //隐含卖价等于卖1价：数量为隐含卖档与卖1档之和
                                    this.salePrice = Constants.MARKET_HIDE_PRICE_FLAG + mySalePrice;
                                    this.hideSalePrice = mySalePrice.ToString();
                                    updateColor(CommonFunction.CommonFunction.PaseDecimal(this.salePrice), oldSalePrice, ref Color_salePrice);
                                    // Implied 2 and outright 5 at the same ask display 7, while
                                    // hideSaleNumber keeps 2.
                                    int count = mySaleNumber;
                                    if (mySaleNumber2 > 0 && mySalePrice == mySalePrice2)
                                    {
                                        count = count + mySaleNumber2;
                                    }
                                    this.saleNumber = Constants.MARKET_HIDE_PRICE_FLAG + count;
                                    this.hideSaleNumber = mySaleNumber.ToString();

                                }
                                else
                                {
                                    if (mySalePrice2 != 0)
                                    {
                                        this.salePrice = mySalePrice2.ToString();
                                        updateColor(CommonFunction.CommonFunction.PaseDecimal(this.salePrice), oldSalePrice, ref Color_salePrice);
                                    }
                                    else
                                    {

                                        if (mySaleNumber2 > 0)
                                        {
                                            this.salePrice = Utils.getFormatMoney_DotLenOld("0", dotLength);

                                            updateColor(CommonFunction.CommonFunction.PaseDecimal(this.salePrice), oldSalePrice, ref Color_salePrice);
                                        }
                                    }



                                    if (mySaleNumber2 > 0)
                                    {
                                        this.saleNumber = mySaleNumber2.ToString();


                                    }

                                }
                            }
                            else
                            {

                                if (mySalePrice2 != 0)
                                {
                                    this.salePrice = mySalePrice2.ToString();
                                    updateColor(CommonFunction.CommonFunction.PaseDecimal(this.salePrice), oldSalePrice, ref Color_salePrice);
                                }
                                else
                                {

                                    if (mySaleNumber2 > 0)
                                    {
                                        this.salePrice = Utils.getFormatMoney_DotLenOld("0", dotLength);

                                        updateColor(CommonFunction.CommonFunction.PaseDecimal(this.salePrice), oldSalePrice, ref Color_salePrice);
                                    }
                                }




                                if (mySaleNumber2 > 0)
                                {
                                    this.saleNumber = mySaleNumber2.ToString();

                                }
                            }
                        }


                    }

                    //-------------------刷新买卖挂单    end-----------------


                    if (mainWin.currMaiMai == Constants.TRADE_BUYSALE_BUY && !Utils.isNull(salePrice) && mainWin.ButtonsMarketInfo == this)
                    {
                        // Follow price for the order buttons: the ask when buying and the bid when
                        // selling, only for the quote shown on the buttons.
                        followPrice = Utils.getMarketHideData(salePrice);
                    }
                    else if (mainWin.currMaiMai == Constants.TRADE_BUYSALE_SALE && !Utils.isNull(buyPrice) && mainWin.ButtonsMarketInfo == this)
                    {
                        followPrice = Utils.getMarketHideData(buyPrice);
                    }



                    // Last price, last size and total volume change only when the snapshot carries
                    // a trade size.
                    if (myCurrNumber > 0)
                    {
                        // currPrice shows the parsed decimal's text. oldCurrPrice, read before
                        // this, is the colour base.
                        this.currPrice = myCurrPrice.ToString();

                        // No colour change when there was no earlier price to compare with.
                        if (oldCurrPrice != 0)
                        {
                            updateColor(CommonFunction.CommonFunction.PaseDecimal(this.currPrice), oldCurrPrice, ref Color_currPrice);
                        }
                    }



                    if (myCurrNumber > 0)
                    {
                        if (currNumber != myCurrNumber.ToString())
                        {
                            currNumber = myCurrNumber.ToString();
                        }

                    }




                    // currNumber 3 with filledNum 1200 shows 1200. A filledNum of "0" or empty, or
                    // no trade size, falls to the else branch.
                    if (myCurrNumber > 0 && !Utils.isNull(MarketData.filledNum) && MarketData.filledNum != "0")
                    {
                        if (totalNumber != MarketData.filledNum)
                        {
                            totalNumber = MarketData.filledNum;
                        }

                    }
                    else
                    {
                        // Type Z can reset the total to "0". A snapshot with no trade at all
                        // blanks the last price and size.
                        if (MarketData.filledNum == "0" && MarketData.type == "Z")
                        {
                            // totalNumber's setter accepts "0", so this reset is shown.
                            totalNumber = MarketData.filledNum;
                        }
                        // For commodity CN, a snapshot reaching this branch with a filledNum other
                        // than "0" is dumped with MyToString for diagnosis.
                        if (commodityNo == "CN" && MarketData.filledNum != "0")
                        {
                            mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "KKK>>" + MarketData.MyToString());
                        }
                        if (MarketData.filledNum == "0" && MarketData.currNumber == "0" && MarketData.currPrice == "")
                        {
                            // totalNumber's setter ignores "", so this leaves the total as it was;
                            // only currNumber and currPrice are blanked.
                            totalNumber = "";
                            currNumber = "";
                            currPrice = "";
                        }
                    }



                    // Open interest only moves on a non-empty, non-"0" value.
                    if (!Utils.isNull(MarketData.holdNum) && MarketData.holdNum != "0")
                    {
                        // holdNumber's setter also ignores "", so an empty value could not clear
                        // it either.
                        holdNumber = MarketData.holdNum;
                    }





                }
                catch (Exception ex)
                {
                    // The log carries the parsed outright and implied values and the colour bases.
                    // Execution then goes on with the popup and updateOtherData.
                    mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString() + "buyprice=#" + myBuyPrice2 + "#" + myBuyPrice + "#buynumber=#" + myBuyNumber2 + "#" + myBuyNumber + "#saleprice=#" + mySalePrice2 + "#" + mySalePrice + "#salenumber=#" + mySaleNumber2 + "#" + mySaleNumber + "#oldSalePrice=#" + oldSalePrice + "#oldBuyPrice=#" + oldBuyPrice + "#oldCurrPrice=#" + oldCurrPrice);
                }



                // The five-level popup updates only for the contract currently selected.
                if (mainWin.needShowFivePrice)
                {
                    if (mainWin.currSelectedIndex >= 0 && mainWin.currContractCode == this.code)
                    {
                        mainWin.updatePopupList(this, MarketData);
                    }
                }

                // Runs even when the depth block above logged an exception.
                updateOtherData();


            }
            catch (Exception ex)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "updatemarketdata");
            }

        }

        /// <summary>
        /// Trade-only refresh of last price and last size. Unlike updateMarketData, the last price
        /// moves on a non-zero price, not on a trade size.
        /// </summary>
        private void updateMarketDataFilledCME()
        {
            // MarketData is read without a null test here; freshMarket calls this only after its
            // own check.
            try
            {
                decimal oldCurrPrice = 0;


                //刷新成交价时保存老的成交价

                oldCurrPrice = Utils.PaseDecimal(this.currPrice);
                int myCurrNumber = Utils.PaseInt(MarketData.currNumber);
                decimal myCurrPrice = Utils.PaseDecimal(MarketData.currPrice);

                //判断量变和价变的基准数据
                if (mainWin.fenggeInfo == null || !mainWin.fenggeInfo.hangQing_Data_Compare_Base.Equals("上一笔"))
                {
                    // No fenggeInfo, or any base other than 上一笔, colours against oldTradePrice.
                    oldCurrPrice = Utils.PaseDecimal(Utils.getMarketHideData(this.oldTradePrice));
                }



                // A price that parses to 0 leaves the shown last price; the trade size below is
                // handled on its own.
                if (myCurrPrice != 0)
                {
                    this.currPrice = myCurrPrice.ToString();

                    if (oldCurrPrice != 0)
                    {
                        updateColor(CommonFunction.CommonFunction.PaseDecimal(this.currPrice), oldCurrPrice, ref Color_currPrice);
                    }
                }



                // currNumber moves only on a positive trade size, and totalNumber is not touched
                // here.
                if (myCurrNumber > 0)
                {
                    if (currNumber != myCurrNumber.ToString())
                    {
                        currNumber = myCurrNumber.ToString();

                    }

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void updateMarketDataFilledPats()
        {
            try
            {
                // Delegates unchanged to updateMarketDataFilledCME.
                updateMarketDataFilledCME();
            }
            catch (Exception ex)
            {

                logException(ex);
            }
        }

        /// <summary>
        /// Trade-only refresh plus total volume. Here filledNum "0" sets the total to "0" whatever
        /// the type.
        /// </summary>
        private void updateMarketDataFilledSGXQ()
        {
            try
            {

                // Last price and size are applied first, then the total.
                updateMarketDataFilledCME();



                // A filledNum that is neither empty nor "0" replaces the total. Unlike
                // updateMarketData, no trade size is required.
                if (!Utils.isNull(MarketData.filledNum) && MarketData.filledNum != "0")
                {
                    if (totalNumber != MarketData.filledNum)
                    {
                        totalNumber = MarketData.filledNum;
                    }

                }
                else
                {
                    if (MarketData.filledNum == "0")
                    {
                        totalNumber = MarketData.filledNum;
                    }


                    // As in updateMarketData, totalNumber = "" is ignored by its setter, and only
                    // currNumber and currPrice are blanked.
                    if (MarketData.filledNum == "0" && MarketData.currNumber == "0" && MarketData.currPrice == "")
                    {
                        totalNumber = "";
                        currNumber = "";
                        currPrice = "";

                        // For commodity CN the blanked snapshot is dumped; a null MyToString
                        // result is replaced by "".
                        if (commodityNo == "CN")
                        {
                            mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, MarketData.MyToString() ?? "");
                        }
                    }

                }
            }
            catch (Exception ex)
            {

                logException(ex);
            }
        }

        /// <summary>
        /// Applies the newest snapshot once per hasNewMarketNeedUpdate. It does nothing when no new
        /// snapshot has arrived since the last call.
        /// </summary>
        public void freshMarket()
        {

            try
            {
                if (hasNewMarketNeedUpdate)
                {
                    // Cleared before the work, so a snapshot arriving during this refresh sets the
                    // flag again and is picked up by the next call.
                    hasNewMarketNeedUpdate = false;

                    // The flag is already cleared, so a null snapshot uses up this refresh without
                    // drawing anything.
                    if (MarketData == null)
                        return;


                    // lastPrice keeps the raw value, while lastBuyPrice and lastSalePrice go
                    // through Utils.getMarketHideData.
                    if (!Utils.isNull(MarketData.currPrice))
                    {
                        lastPrice = MarketData.currPrice;
                    }

                    if (!Utils.isNull(MarketData.buyPrice))
                    {

                        lastBuyPrice = Utils.getMarketHideData(MarketData.buyPrice);
                    }

                    if (!Utils.isNull(MarketData.salePrice))
                    {

                        lastSalePrice = Utils.getMarketHideData(MarketData.salePrice);
                    }








                    // With displayFlag false, the last* fields above are still updated, but
                    // nothing is drawn and frushedCount does not move.
                    if (displayFlag)
                    {
                        // This is a substring test on a comma list. Any jiaoyisuo found inside the
                        // text gets the full refresh, including an empty one, since IndexOf of an
                        // empty string returns 0.
                        if (!("DCE,CZCE,SHFE,CFFEX,SHEN").IndexOf(this.jiaoyisuo).Equals(-1))
                        {
                            // These exchanges always take the full refresh, whatever the snapshot
                            // type or holdNum.
                            updateMarketData();

                        }
                        else
                        {
                            // For the other exchanges, type "2" snapshots only update the trade
                            // fields. holdNum "-1" or the SGXQ CN contract use the SGXQ variant,
                            // which also writes totalNumber.
                            if (MarketData.holdNum == "-1" || (jiaoyisuo == "SGXQ" && commodityNo == "CN"))
                            {
                                if (MarketData.type == "2")
                                {
                                    updateMarketDataFilledSGXQ();
                                }
                                else
                                {
                                    updateMarketData();
                                }
                            }
                            else
                            {
                                // An empty holdNum always gets the full refresh, whatever the
                                // type.
                                if (MarketData.holdNum == "")
                                {
                                    updateMarketData();
                                }
                                else
                                {
                                    // On the remaining exchanges with a non-empty holdNum, type
                                    // "2" updates only last price and size, without totalNumber.
                                    if (MarketData.type == "2")
                                    {
                                        updateMarketDataFilledCME();
                                    }
                                    else
                                    {
                                        updateMarketData();
                                    }

                                }
                            }
                        }
                        // Counts refreshes of this quote for the once-a-second diagnostic log.
                        frushedCount++;

                    }
                }







            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }

        private bool doSelfStrategyDataFlag = false;
        /// <summary>
        /// Strategy work driven by each quote refresh of this contract. While strategyOrderList has
        /// entries, only triggerOrder runs. The stop-chase list, the price-follow list and the
        /// dependent strategy quotes then wait for a pass in which that list is empty.
        /// </summary>
        public void doSelfStrategyData(object obj)
        {
            try
            {
                doSelfStrategyDataFlag = true;

                if (strategyOrderList.Count > 0)
                {
                    // triggerOrder sleeps 200 ms on this thread after a pass, which holds up the
                    // refresh that called updateOtherData.
                    triggerOrder();
                    doSelfStrategyDataFlag = false;

                    return;
                }


                if (zhisunOrderList.Count > 0)
                {
                    // The inner locks on zhisunOrderList re-enter the lock already held here,
                    // which C# locks allow on the same thread.
                    lock (zhisunOrderList)
                    {
                        int maxListCount = zhisunOrderList.Count;

                        // Walked backwards, so the removals below leave unvisited indices
                        // unchanged.
                        for (int i = maxListCount - 1; i >= 0; i--)
                        {

                            //先删除假单
                            WeiTuoInfo weituo = zhisunOrderList[i];


                            // Only orders still queued or partly filled are chased; anything else
                            // is removed from the list.
                            if (weituo.status != Constants.TRADE_STATUS_YIPAIDUI && weituo.status != Constants.TRADE_STATUS_BUFEN)
                            {
                                lock (zhisunOrderList)
                                {
                                    zhisunOrderList.Remove(weituo);
                                }
                            }
                            else
                            {


                                // BeiDongDealedFlag is set when a chase is sent, so each order is
                                // chased at most once.
                                if (weituo.BeiDongDealedFlag)
                                {
                                    lock (zhisunOrderList)
                                    {
                                        zhisunOrderList.Remove(weituo);
                                    }
                                }
                                else
                                {
                                    // Chase distance is ZhiSunOrder ticks. With tick 0.5 and
                                    // ZhiSunOrder 2 the distance is 1.0.
                                    decimal conditionPrice = weituo.ZhiSunOrder * Utils.PaseDecimal(Utils.getMinPriceChange(this));

                                    // Stays 0 unless the market has run past the order by more
                                    // than the chase distance.
                                    decimal modifyPrice = 0;


                                    // The strategy is found through the parent strategy order's
                                    // strategyId, and the leg through the order's code.
                                    StrategyCombination sc = mainWin.strategySelfDefineList.FirstOrDefault(p => p.fKeyId == weituo.strategyWeituoInfo.strategyId);

                                    // Defaults to 5 ticks beyond the market when no strategy or
                                    // leg matches the order.
                                    int maxOrder_BeyondNum = 5;
                                    if (sc != null)
                                    {
                                        StrategyDetailDef sd = sc.selfList.FirstOrDefault(p => p.code == weituo.code);
                                        if (sd != null)
                                        {
                                            // Once a leg matches, its ZhiSunOrderBeyondNum
                                            // replaces the default of 5, even when it parses to 0.
                                            maxOrder_BeyondNum = Utils.PaseInt(sd.ZhiSunOrderBeyondNum);
                                        }

                                    }



                                    bool needModifyFlag = false;

                                    if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                                    {


                                        // A buy is chased when the ask runs above the order price
                                        // plus the distance. Buy at 100, ask 101.5 > 101, new
                                        // price 101.5 + 5 × 0.5 = 104. Sells mirror this on the
                                        // bid.
                                        if (Utils.PaseDecimal(Utils.getMarketHideData(salePrice)) > Utils.PaseDecimal(weituo.tradePrice) + conditionPrice)
                                        {

                                            modifyPrice = Utils.PaseDecimal(Utils.getMarketHideData(salePrice)) + maxOrder_BeyondNum * Utils.PaseDecimal(Utils.getMinPriceChange(this));
                                            needModifyFlag = true;
                                        }

                                    }
                                    else
                                    {
                                        // Sell at 100 with distance 1.0: bid 98.5 < 99, so the new
                                        // price is 98.5 − 5 × 0.5 = 96.
                                        if (Utils.PaseDecimal(Utils.getMarketHideData(buyPrice)) < Utils.PaseDecimal(weituo.tradePrice) - conditionPrice)
                                        {

                                            modifyPrice = Utils.PaseDecimal(Utils.getMarketHideData(buyPrice)) - maxOrder_BeyondNum * Utils.PaseDecimal(Utils.getMinPriceChange(this));
                                            needModifyFlag = true;
                                        }

                                    }

                                    if (needModifyFlag)
                                    {
                                        // A lost connection returns from the whole method. The
                                        // rest of this list, ModifyOrderList and the dependent
                                        // quotes are left for a later refresh.
                                        if (!mainWin.isCanMakeOrder(weituo.jiaoyisuo_code, false))
                                        {
                                            mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "策略主动腿改单失败，网络连接断开");
                                            return;
                                        }

                                        // do modify_order
                                        weituo.isZhuiDan = true;
                                        weituo.isZhiSunZhuiDan = true;
                                        weituo.BeiDongDealedFlag = true;
                                        // stockInfo is read only for the log line below.
                                        StockInfo stockInfo = mainWin.getStockInfoByCode(weituo.code);

                                        // Outer contracts are moved to the new price by a modify;
                                        // inner contracts are cancelled instead.
                                        if (!Utils.isInnerContractNew(weituo.jiaoyisuo_code))
                                        {
                                            mainWin.modifyOrderByNewPrice(weituo, modifyPrice.ToString());
                                        }
                                        else
                                        {
                                            mainWin.cancel_order(weituo, false);
                                        }


                                        mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "止损追单触发：code=" + weituo.code + ";orderPrice=" + weituo.tradePrice + ";orderNum=" + weituo.tradeNumber
                                            + ";localNo=" + weituo.localNo + ";buysale=" + weituo.buySale
                                            + ";currPrice=" + stockInfo.currPrice + ";buyPrice=" + stockInfo.buyPrice + ";salePrice=" + stockInfo.salePrice);

                                        // Removed after one chase, whatever the outcome of the
                                        // request.
                                        lock (zhisunOrderList)
                                        {
                                            zhisunOrderList.Remove(weituo);
                                        }

                                    }

                                }
                            }



                        }
                    }
                }


                if (ModifyOrderList.Count > 0)
                {
                    // Held for the whole walk, including the modify and cancel requests; the inner
                    // locks re-enter it.
                    lock (ModifyOrderList)
                    {
                        int maxListCount = ModifyOrderList.Count;

                        for (int i = maxListCount - 1; i >= 0; i--)
                        {
                            //先删除假单
                            WeiTuoInfo weituo = ModifyOrderList[i];


                            // Orders that are not requested, queued or partly filled are dropped.
                            // Requested (已请求) orders stay untouched until they are reported
                            // queued.
                            if (weituo.status != Constants.TRADE_STATUS_YIQINGQIU && weituo.status != Constants.TRADE_STATUS_YIPAIDUI && weituo.status != Constants.TRADE_STATUS_BUFEN)
                            {
                                lock (ModifyOrderList)
                                {
                                    ModifyOrderList.Remove(weituo);
                                }

                            }
                            else if (weituo.status == Constants.TRADE_STATUS_YIPAIDUI)
                            {

                                // The order's own quote supplies the active-leg tick and the range
                                // base below.
                                StockInfo stockInfo = mainWin.getStockInfoByCode(weituo.code);

                                // Orders whose quote, strategy list or parent strategy order is
                                // missing are dropped rather than retried.
                                if (stockInfo == null || mainWin == null || mainWin.strategySelfDefineList == null || weituo.strategyWeituoInfo == null)
                                {
                                    lock (ModifyOrderList)
                                    {
                                        ModifyOrderList.Remove(weituo);
                                    }
                                    continue;
                                }

                                StrategyCombination sc = mainWin.strategySelfDefineList.FirstOrDefault(p => p.fKeyId == weituo.strategyWeituoInfo.strategyId);

                                if (sc == null)
                                {
                                    lock (ModifyOrderList)
                                    {
                                        ModifyOrderList.Remove(weituo);
                                    }
                                    continue;
                                }

                                // The passive quote is taken from selfList[1] of the strategy
                                // found for this order.
                                StockInfo beidongStockInfo = mainWin.getStockInfoByCode(sc.selfList[1].code);



                                // Stays 0 when the strategy's priceTypeDetailType is in neither
                                // group below. That 0 is then used as the passive price.
                                decimal newPrice = 0;

                                // Safe-depth orders keep their distance of selfList[1].safeDeep
                                // ticks of the passive leg.
                                decimal safeOrderPrice = 0;

                                if (weituo.isSafeOrder && sc.selfList.Count > 1)
                                {
                                    // Safe distance in price: safeDeep 3 with tick 0.2 gives 0.6.
                                    safeOrderPrice = sc.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(beidongStockInfo));
                                }



                                // Passive reference for repricing. A buy reads the passive bid
                                // minus the safe distance; a sell reads the passive ask plus it.
                                // This is the same side rule as in triggerOrder.
                                if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                                {
                                    if (sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI//比价：主减被
                                    || sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2 //比价：被减主
                                    || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                                    || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                                    {
                                        // Both groups compute the same price here; the group only
                                        // decides whether it is set.
                                        newPrice = Utils.PaseDecimal(Utils.getMarketHideData(beidongStockInfo.buyPrice)) - safeOrderPrice;

                                    }
                                    else if (sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU//比价：被减主
                                    || sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                                    || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU //比价：被减主
                                    || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                                    {
                                        newPrice = Utils.PaseDecimal(Utils.getMarketHideData(beidongStockInfo.buyPrice)) - safeOrderPrice;

                                    }
                                }
                                else
                                {
                                    if (sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI//比价：主减被
                                    || sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2 //比价：被减主
                                    || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                                    || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                                    {
                                        newPrice = Utils.PaseDecimal(Utils.getMarketHideData(beidongStockInfo.salePrice)) + safeOrderPrice;

                                    }
                                    else if (sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU//比价：被减主
                                    || sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                                    || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU //比价：被减主
                                    || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                                    {
                                        newPrice = Utils.PaseDecimal(Utils.getMarketHideData(beidongStockInfo.salePrice)) + safeOrderPrice;

                                    }
                                }




                                // New active price from the current passive quotes, solved the
                                // same way as in triggerOrder.
                                decimal newWait = 0;
                                if (sc.selfList.Count == 2)
                                {
                                    // The order's own side and quote stand in for the active leg,
                                    // and the result lands in newWait.
                                    calZhuDongOrderPrice(ref newWait, weituo.strategyWeituoInfo, sc, newPrice, stockInfo, weituo.buySale);
                                }
                                else if (sc.selfList.Count == 3)
                                {
                                    StockInfo beidongStockInfo2 = mainWin.getStockInfoByCode(sc.selfList[2].code);

                                    decimal newPrice2 = 0;

                                    decimal safeOrderPrice2 = 0;

                                    if (weituo.isSafeOrder && sc.selfList.Count > 2)
                                    {
                                        safeOrderPrice2 = sc.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(beidongStockInfo2));
                                    }

                                    if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                                    {
                                        if (sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI//比价：主减被
                                        || sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2 //比价：被减主
                                        || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                                        || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                                        {
                                            newPrice2 = Utils.PaseDecimal(Utils.getMarketHideData(beidongStockInfo2.buyPrice)) - safeOrderPrice2;

                                        }
                                        else if (sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU//比价：被减主
                                        || sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                                        || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU //比价：被减主
                                        || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                                        {
                                            newPrice2 = Utils.PaseDecimal(Utils.getMarketHideData(beidongStockInfo2.buyPrice)) - safeOrderPrice2;

                                        }
                                    }
                                    else
                                    {
                                        if (sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI//比价：主减被
                                        || sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2 //比价：被减主
                                        || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                                        || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                                        {
                                            newPrice2 = Utils.PaseDecimal(Utils.getMarketHideData(beidongStockInfo2.salePrice)) + safeOrderPrice2;

                                        }
                                        else if (sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU//比价：被减主
                                        || sc.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                                        || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU //比价：被减主
                                        || sc.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                                        {
                                            newPrice2 = Utils.PaseDecimal(Utils.getMarketHideData(beidongStockInfo2.salePrice)) + safeOrderPrice2;

                                        }
                                    }




                                    calZhuDongOrderPrice2(ref newWait, weituo.strategyWeituoInfo, sc, newPrice, newPrice2, stockInfo, weituo.buySale);
                                }



                                // OrderPrice starts from the solved active price and may get the
                                // tolerance added below.
                                decimal OrderPrice = newWait;

                                // The leg definition matching this order's contract supplies
                                // priceTolerance.
                                StrategyDetailDef sdd = sc.selfList.FirstOrDefault(p => p.code == weituo.code);

                                // Direct orders get priceTolerance extra ticks in their own
                                // direction. Buy 100, tolerance 2, tick 0.5 gives 101.
                                if (weituo.isDirectOrder && sdd != null && sdd.priceTolerance != 0)
                                {
                                    if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                                    {
                                        OrderPrice = OrderPrice + sdd.priceTolerance * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo));
                                    }
                                    else
                                    {
                                        OrderPrice = OrderPrice - sdd.priceTolerance * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo));
                                    }
                                }

                                // An unchanged price sends no modify, but the range check in the
                                // else branch can still cancel the order.
                                if (OrderPrice != Utils.PaseDecimal(weituo.tradePrice))
                                {
                                    // A lost connection returns from the whole method. The rest of
                                    // this list and the dependent quotes wait for a later refresh.
                                    if (!mainWin.isCanMakeOrder(weituo.jiaoyisuo_code, false))
                                    {
                                        mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "策略主动腿改单失败，网络连接断开");
                                        return;
                                    }

                                    // do modify_order

                                    bool isDirectOpen = false;
                                    // Checks the strategy quote itself (sc.fCode). When the
                                    // strategy price already crosses its opposite side, the order
                                    // is repriced with no range check.
                                    StockInfo _tempStockInfo = mainWin.getStockInfoByCode(sc.fCode);


                                    // The strategy order's price is checked against the strategy
                                    // quote's own ask for a buy and its bid for a sell.
                                    if (weituo.strategyWeituoInfo.buySale.Equals(Constants.TRADE_BUYSALE_BUY))//买
                                    {
                                        if (Utils.PaseDecimal(weituo.strategyWeituoInfo.tradePrice) >= Utils.PaseDecimal(Utils.getMarketHideData(_tempStockInfo.salePrice)))
                                        {
                                            isDirectOpen = true;//直接可开仓
                                        }
                                    }
                                    else//卖
                                    {
                                        if (Utils.PaseDecimal(weituo.strategyWeituoInfo.tradePrice) <= Utils.PaseDecimal(Utils.getMarketHideData(_tempStockInfo.buyPrice)))
                                        {
                                            isDirectOpen = true;//直接可开仓
                                        }
                                    }

                                    if (isDirectOpen)
                                    {

                                        // canModifyFlag is cleared before the request, so later
                                        // refreshes skip this order until the flag is set again.
                                        if (!weituo.canModifyFlag)
                                        {
                                            continue;
                                        }
                                        mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "策略主动腿改单：原价格=" + weituo.tradePrice + ";新价格=" + OrderPrice);
                                        // isAutoModify marks the request as automatic.
                                        // canModifyFlag blocks further modifies of this order
                                        // until it is set again.
                                        weituo.isAutoModify = true;
                                        weituo.canModifyFlag = false;

                                        // Inner contracts also store the new price in
                                        // originalPrice.
                                        if (Utils.isInnerContractNew(weituo.jiaoyisuo_code))
                                        {
                                            weituo.originalPrice = OrderPrice.ToString();
                                        }

                                        mainWin.modifyOrderByNewPrice(weituo, OrderPrice.ToString());
                                    }
                                    else
                                    {
                                        // Range around the active leg's own side: a buy uses the
                                        // bid, a sell the ask. With mainRange 0 both bounds stay
                                        // 0, so any positive price counts as outside and the order
                                        // is cancelled.
                                        decimal zhudongTriggerMin = 0;
                                        decimal zhudongTriggerMax = 0;
                                        decimal zhudongBase = 0;
                                        if (weituo.buySale.Equals(Constants.TRADE_BUYSALE_BUY))//买
                                        {
                                            zhudongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                                        }
                                        else//卖
                                        {
                                            zhudongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                                        }

                                        if (sc.selfList[0].mainRange != 0)
                                        {
                                            zhudongTriggerMax = zhudongBase + sc.selfList[0].mainRange * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo));
                                            zhudongTriggerMin = zhudongBase - sc.selfList[0].mainRange * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo));
                                        }


                                        // A sell based on ask 100 with range 4 and tick 0.5 gives
                                        // 98 to 102: a price of 103 cancels, 101 modifies.
                                        if (OrderPrice > zhudongTriggerMax || OrderPrice < zhudongTriggerMin)
                                        {
                                            // canCancelFlag makes the cancel a one-shot, in the
                                            // same way canModifyFlag does for modifies.
                                            if (!weituo.canCancelFlag)
                                            {
                                                continue;
                                            }
                                            mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "策略主动腿撤单：" + weituo.tradePrice + ";订单号=" + weituo.orderNo);

                                            weituo.canCancelFlag = false;

                                            mainWin.cancel_order(weituo, false);
                                        }
                                        else
                                        {
                                            if (!weituo.canModifyFlag)
                                            {
                                                continue;
                                            }
                                            mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "策略主动腿改单：原价格=" + weituo.tradePrice + ";新价格=" + OrderPrice);
                                            weituo.isAutoModify = true;
                                            weituo.canModifyFlag = false;
                                            if (Utils.isInnerContractNew(weituo.jiaoyisuo_code))
                                            {
                                                weituo.originalPrice = OrderPrice.ToString();
                                            }



                                            mainWin.modifyOrderByNewPrice(weituo, OrderPrice.ToString());
                                        }
                                    }
                                }
                                else//价格未变时检查是否超出主动区域，超出则撤单
                                {
                                    decimal zhudongTriggerMin = 0;
                                    decimal zhudongTriggerMax = 0;
                                    decimal zhudongBase = 0;
                                    if (weituo.buySale.Equals(Constants.TRADE_BUYSALE_BUY))//买
                                    {
                                        zhudongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice));
                                    }
                                    else//卖
                                    {
                                        zhudongBase = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice));
                                    }

                                    if (sc.selfList[0].mainRange != 0)
                                    {
                                        zhudongTriggerMax = zhudongBase + sc.selfList[0].mainRange * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo));
                                        zhudongTriggerMin = zhudongBase - sc.selfList[0].mainRange * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo));

                                    }

                                    // Same range test on the unchanged price: if the market moves
                                    // away, the order is cancelled even though its price still
                                    // matches.
                                    if (OrderPrice > zhudongTriggerMax || OrderPrice < zhudongTriggerMin)
                                    {
                                        if (!weituo.canCancelFlag)
                                        {
                                            continue;
                                        }
                                        mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "策略主动腿撤单：" + weituo.tradePrice + ";订单号=" + weituo.orderNo);
                                        weituo.canCancelFlag = false;
                                        mainWin.cancel_order(weituo, false);
                                    }
                                }

                            }
                            else if (weituo.status == Constants.TRADE_STATUS_BUFEN)
                            //部分成交下单之先撤单
                            {
                                // Partly filled active-leg order. It is cancelled only when the
                                // strategy has an active range, no order on selfList[1]'s contract
                                // is still live, the fills match okNumber, and the strategy price
                                // crosses the strategy quote.
                                StrategyCombination sc = mainWin.strategySelfDefineList.FirstOrDefault(p => p.fKeyId == weituo.strategyWeituoInfo.strategyId);

                                if (sc == null)
                                    continue;

                                StrategyDetailDef sddZhu = sc.selfList[0];

                                // Skipped when the strategy has no active range.
                                if (sddZhu.mainRange == 0)
                                    continue;

                                // Orders on selfList[1]'s contract are the ones checked for being
                                // still live.
                                StockInfo zhuStockInfo = mainWin.getStockInfoByCode(sc.selfList[1].code);

                                // A missing quote for selfList[1] skips the order for this pass;
                                // it stays in the list.
                                if (zhuStockInfo == null)
                                    continue;

                                bool checkFlag = true;//若已经不再范围内了，必须挂单数已经小于剩余成交数
                                // An order in the strategy on selfList[1]'s contract that is 已请求,
                                // 已排队 or partly filled makes this pass wait.
                                for (int j = weituo.strategyWeituoInfo.WeiTuoDataList.Count - 1; j >= 0; j--)
                                {
                                    if (weituo.strategyWeituoInfo.WeiTuoDataList[j].code == zhuStockInfo.code
                                        && (weituo.strategyWeituoInfo.WeiTuoDataList[j].status == Constants.TRADE_STATUS_YIQINGQIU
                                        || weituo.strategyWeituoInfo.WeiTuoDataList[j].status == Constants.TRADE_STATUS_YIPAIDUI
                                        || weituo.strategyWeituoInfo.WeiTuoDataList[j].status == Constants.TRADE_STATUS_BUFEN))
                                    {
                                        //order is live,must wait to end
                                        checkFlag = false;
                                        break;

                                    }
                                }




                                if (checkFlag)
                                {
                                    // Strategy lots implied by the net active fills, rounded by
                                    // Utils.ChinaRound. For example, 6 filled, 0 closed and leg
                                    // quantity 2 give 3, which must equal the strategy's okNumber
                                    // before the cancel below can go out.
                                    decimal tempFilledNum = (weituo.strategyWeituoInfo.zhudongFilledNum - weituo.strategyWeituoInfo.zhudongPingcangFilledNum) / sc.selfList[0].quantity;

                                    if ((int)Utils.ChinaRound(tempFilledNum, 0) == Utils.PaseInt(weituo.strategyWeituoInfo.okNumber))
                                    {


                                        bool isModify = false;

                                        // stockInfo2 is the strategy quote, looked up by the
                                        // strategy order's code.
                                        StockInfo stockInfo2 = mainWin.getStockInfoByCode(weituo.strategyWeituoInfo.code);


                                        // A strategy buy at 5 with the strategy ask at 4.8 allows
                                        // the cancel; a sell needs its price at or below the
                                        // strategy bid.
                                        if (weituo.strategyWeituoInfo.buySale.Equals(Constants.TRADE_BUYSALE_BUY))//买
                                        {
                                            if (Utils.PaseDecimal(weituo.strategyWeituoInfo.tradePrice) >= Utils.PaseDecimal(Utils.getMarketHideData(stockInfo2.salePrice)))
                                            {
                                                isModify = true;
                                            }
                                        }
                                        else if (weituo.strategyWeituoInfo.buySale.Equals(Constants.TRADE_BUYSALE_SALE))//卖
                                        {
                                            if (Utils.PaseDecimal(weituo.strategyWeituoInfo.tradePrice) <= Utils.PaseDecimal(Utils.getMarketHideData(stockInfo2.buyPrice)))
                                            {
                                                isModify = true;
                                            }

                                        }

                                        if (isModify)//主动腿部分成交单且主动腿的对手价可以直接下单
                                        {
                                            // isAutoZhudongCancelAndReorder marks this as the
                                            // automatic cancel-and-reorder. The order leaves
                                            // ModifyOrderList at once, so it is cancelled only
                                            // once.
                                            weituo.isAutoZhudongCancelAndReorder = true;
                                            mainWin.cancel_order(weituo, false);

                                            mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "主动腿部分成交撤单下单之先撤单：订单号=" + weituo.orderNo + ";委托数=" + weituo.tradeNumber + ";成交数=" + weituo.okNumber);

                                            lock (ModifyOrderList)
                                            {
                                                ModifyOrderList.Remove(weituo);
                                            }
                                        }


                                    }

                                }

                            }
                        }
                    }
                }



                // Strategy quotes built on this contract are flagged, so their next freshMarket
                // call refreshes them.
                if (mainWin.marketRequestStrategyDic.ContainsKey(code))
                {
                    // marketRequestStrategyDic maps this contract's code to the strategy quotes
                    // built on it.
                    List<StockInfo> stockInfoList = mainWin.marketRequestStrategyDic[code];

                    if (stockInfoList != null && stockInfoList.Count > 0)
                    {
                        foreach (StockInfo stockInfo in stockInfoList)
                        {
                            stockInfo.hasNewMarketNeedUpdate = true;
                        }
                    }
                }



                doSelfStrategyDataFlag = false;
            }
            catch (Exception ex)
            {
                doSelfStrategyDataFlag = false;
                mainWin.logException(ex);
            }
        }




        private EventWaitHandle waitMeHandle = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// Sets high, low, open, previous close and time from MarketData, then change and percent.
        /// It then feeds the charts and spreadsheet and runs doSelfStrategyData for this contract.
        /// </summary>
        public void updateOtherData()
        {

            try
            {
                if (MarketData != null)
                {
                    // Each field is copied only when the snapshot carries it, so an empty high,
                    // low or open keeps what is shown.
                    if (!Utils.isNull(MarketData.high))
                    {
                        high = MarketData.high;
                        // High, low and open are coloured against oldTradePrice, which the
                        // previous close below also feeds.
                        updateColor(CommonFunction.CommonFunction.PaseDecimal(high), CommonFunction.CommonFunction.PaseDecimal(oldTradePrice), ref Color_highPrice);
                    }

                    if (!Utils.isNull(MarketData.low))
                    {
                        low = MarketData.low;
                        updateColor(CommonFunction.CommonFunction.PaseDecimal(low), CommonFunction.CommonFunction.PaseDecimal(oldTradePrice), ref Color_lowPrice);
                    }

                    if (!Utils.isNull(MarketData.open))
                    {
                        open = MarketData.open;
                        updateColor(CommonFunction.CommonFunction.PaseDecimal(open), CommonFunction.CommonFunction.PaseDecimal(oldTradePrice), ref Color_openPrice);
                    }

                    // oldClose also becomes oldTradePrice, the base of every change and percent
                    // figure.
                    if (!Utils.isNull(MarketData.oldClose))
                    {
                        oldClose = MarketData.oldClose;
                        oldTradePrice = MarketData.oldClose;
                    }

                    if (!Utils.isNull(MarketData.time))
                    {
                        // time takes the snapshot's own time string as it stands.
                        time = MarketData.time;
                    }
                }



                if (!Utils.isNull(currPrice) && !Utils.isNull(oldTradePrice) && Utils.PaseDecimal(oldTradePrice) != 0)
                {
                    // Change = last − base, passed through getRealPrice and getDisplayPrice and
                    // rounded to dotLength. Last 102.5, base 100, with both conversions leaving
                    // prices as they are, gives 2.5.
                    upDown = Utils.ChinaRound(Utils.getDisplayPrice(this, (Utils.getRealPrice(this, Utils.PaseDecimal(currPrice)) - Utils.getRealPrice(this, Utils.PaseDecimal(oldTradePrice)))), dotLength).ToString();

                    // Percent to 2 places: 2.5 × 100 / 100 = 2.50. The guard above skips this when
                    // the base is empty or 0, so there is no division by zero.
                    upDownPercent = Utils.ChinaRound(Utils.getRealPrice(this, Utils.PaseDecimal(upDown)) * new decimal(100) / Utils.getRealPrice(this, Utils.PaseDecimal(oldTradePrice)), 2).ToString();

                    // Color_upDown is written twice, and the percent call runs last and decides. A
                    // change too small for two places, such as 0.01 on a base of 1000, gives 0.00
                    // and the neutral colour.
                    updateColorByUpdown(CommonFunction.CommonFunction.PaseDecimal(upDown), ref Color_upDown);
                    updateColorByUpdown(CommonFunction.CommonFunction.PaseDecimal(upDownPercent), ref Color_upDown);
                }
                else
                {
                    // Without a last price or a non-zero base, change and percent are blanked.
                    upDown = "";
                    upDownPercent = "";
                }


                // Only the first visible chart window (K-line, then tick, then minute) gets the
                // quote, and only when it shows this contract.
                if (mainWin.WinForm_KLine.Visibility == Visibility.Visible)
                {
                    // The chart's commodityNo and contactNo are concatenated and compared with
                    // code, so code must equal exactly that concatenation.
                    if (mainWin.KLinePic != null && mainWin.KLinePic.getKLineInfo() != null && (mainWin.KLinePic.getKLineInfo().commodityNo + mainWin.KLinePic.getKLineInfo().contactNo) == this.code)
                    {
                        FormFunction.sendMarketInfo(this, mainWin.KLinePic);
                    }
                }
                else if (mainWin.WinForm_Tick.Visibility == Visibility.Visible)
                {
                    if (mainWin.TickPic != null && mainWin.TickPic.getKLineInfo() != null && (mainWin.TickPic.getKLineInfo().commodityNo + mainWin.TickPic.getKLineInfo().contactNo) == this.code)
                    {
                        FormFunction.sendMarketInfo(this, mainWin.TickPic);
                    }
                }
                else if (mainWin.WinForm_Minute.Visibility == Visibility.Visible)
                {
                    if (mainWin.MinutePic != null && mainWin.MinutePic.getKLineInfo() != null && (mainWin.MinutePic.getKLineInfo().commodityNo + mainWin.MinutePic.getKLineInfo().contactNo) == this.code)
                    {
                        FormFunction.sendMarketInfo(this, mainWin.MinutePic);
                    }
                }

                if (!Utils.isNull(mainWin.currMarketRequestStr_Excel))
                {
                    // A whole-entry match on "exchange,code" in the request string decides whether
                    // the spreadsheet is fed.
                    if ((";" + mainWin.currMarketRequestStr_Excel + ";").IndexOf(";" + this.jiaoyisuo + "," + this.code + ";") >= 0)
                    {
                        // The spreadsheet message is MARKET01, then "@", then the snapshot's
                        // MyToString text; MarketData is read here without a null test.
                        mainWin.sendMsgToExcel(CommandCode.MARKET01 + "@" + MarketData.MyToString());
                    }
                }


                // Every refresh of this contract runs the strategy work in doSelfStrategyData on
                // the same thread.
                doSelfStrategyData(null);

            }
            catch (Exception ex)
            {

                mainWin.logException(ex);
            }

        }

        /// <summary>
        /// Draws the first snapshot with brush colours. Bid and ask come from MarketData and the
        /// stored hide* values; the other fields come from firstData.
        /// </summary>
        public void updateFirstMarketData()
        {
            try
            {


                // newMarketData can set firstData while MarketData is still null. MarketData is
                // read below without a test, and an exception there ends the method through the
                // last catch.
                if (firstData == null || displayFlag == false)
                {
                    return;
                }


                String oldBuyPrice = "";
                String oldSalePrice = "";
                // Utils.nvl of the shown last price; in the 上一笔 branch an empty value becomes "0".
                String oldCurrPrice = Utils.nvl(currPrice);

                // With 上一笔, the comparisons use the values shown now. Any other base, or no
                // fenggeInfo, compares everything with oldTradePrice.
                if (mainWin.fenggeInfo != null && mainWin.fenggeInfo.hangQing_Data_Compare_Base.Equals("上一笔"))
                {
                    oldBuyPrice = Utils.nvl(buyPrice);
                    oldSalePrice = Utils.nvl(salePrice);

                    // Strips exactly one leading character, so MARKET_HIDE_PRICE_FLAG must stay
                    // one character long.
                    if (oldBuyPrice.StartsWith(Constants.MARKET_HIDE_PRICE_FLAG))
                    {
                        oldBuyPrice = oldBuyPrice.Substring(1);
                    }

                    if (oldSalePrice.StartsWith(Constants.MARKET_HIDE_PRICE_FLAG))
                    {
                        oldSalePrice = oldSalePrice.Substring(1);
                    }

                    if (oldBuyPrice == "")
                    {
                        oldBuyPrice = "0";
                    }

                    if (oldSalePrice == "")
                    {
                        oldSalePrice = "0";
                    }

                    if (oldCurrPrice == "")
                    {
                        oldCurrPrice = "0";
                    }

                }
                else
                {
                    // Without 上一笔, every comparison uses oldTradePrice, which is set to "0" when
                    // empty.
                    oldTradePrice = Utils.isNull(oldTradePrice) ? "0" : oldTradePrice;
                    oldBuyPrice = Utils.nvl(oldTradePrice);
                    oldSalePrice = Utils.nvl(oldTradePrice);
                    oldCurrPrice = Utils.nvl(oldTradePrice);
                }




                try
                {

                    //-------------------刷新买卖挂单  start-----------------

                    if (mainWin.needShowHidePrice	//设置是否显示隐含价
                        && !Utils.isNull(hideBuyPrice) && hideBuyPrice != "0")
                    {
                        this.buyPrice = Constants.MARKET_HIDE_PRICE_FLAG + hideBuyPrice;

                        // A bid lower than before gets the down brush, a higher one the up brush;
                        // an equal bid keeps the current brush.
                        if (!Utils.isNull(oldBuyPrice) && Utils.PaseDecimal(oldBuyPrice) > Utils.PaseDecimal(hideBuyPrice))
                        {
                            // mainWin.downColor and upColor are brushes here, unlike the Color
                            // fields that updateColor fills.
                            cellFontColor2 = mainWin.downColor;

                        }

                        else if (!Utils.isNull(oldBuyPrice) && Utils.PaseDecimal(oldBuyPrice) < Utils.PaseDecimal(hideBuyPrice))
                        {
                            cellFontColor2 = mainWin.upColor;

                        }
                    }
                    else
                    {
                        // When implied prices are off or empty, the snapshot's outright bid is
                        // shown as its raw text.
                        if (!Utils.isNull(MarketData.buyPrice))
                        {
                            this.buyPrice = MarketData.buyPrice;

                            if (!Utils.isNull(oldBuyPrice) && Utils.PaseDecimal(oldBuyPrice) > Utils.PaseDecimal(buyPrice))
                            {
                                cellFontColor2 = mainWin.downColor;

                            }

                            else if (!Utils.isNull(oldBuyPrice) && Utils.PaseDecimal(oldBuyPrice) < Utils.PaseDecimal(buyPrice))
                            {
                                cellFontColor2 = mainWin.upColor;

                            }

                        }
                    }


                    if (mainWin.needShowHidePrice
                        && !Utils.isNull(hideBuyNumber) && hideBuyNumber != "0")
                    {
                        // Size cells get changeColor when the size differs from what was shown,
                        // and the plain data brush otherwise.
                        if (buyNumber != hideBuyNumber)
                        {
                            cellFontColor4 = mainWin.changeColor;

                        }
                        else
                        {
                            cellFontColor4 = mainWin.brush_font_data;
                        }

                        this.buyNumber = Constants.MARKET_HIDE_PRICE_FLAG + hideBuyNumber;
                    }
                    else
                    {

                        if (!Utils.isNull(MarketData.buyNumber))
                        {


                            if (buyNumber != MarketData.buyNumber)
                            {
                                cellFontColor4 = mainWin.changeColor;

                            }
                            else
                            {
                                cellFontColor4 = mainWin.brush_font_data;
                            }

                            this.buyNumber = MarketData.buyNumber;

                        }
                        else
                        {
                            cellFontColor4 = mainWin.brush_font_data;
                        }
                    }



                    if (mainWin.needShowHidePrice
                        && !Utils.isNull(hideSalePrice) && hideSalePrice != "0")
                    {
                        this.salePrice = Constants.MARKET_HIDE_PRICE_FLAG + hideSalePrice;

                        if (!Utils.isNull(oldSalePrice) && Utils.PaseDecimal(oldSalePrice) > Utils.PaseDecimal(hideSalePrice))
                        {
                            cellFontColor3 = mainWin.downColor;

                        }

                        else if (!Utils.isNull(oldSalePrice) && Utils.PaseDecimal(oldSalePrice) < Utils.PaseDecimal(hideSalePrice))
                        {
                            cellFontColor3 = mainWin.upColor;

                        }

                    }
                    else
                    {
                        if (!Utils.isNull(MarketData.salePrice))
                        {
                            this.salePrice = MarketData.salePrice;
                            if (!Utils.isNull(oldSalePrice) && Utils.PaseDecimal(oldSalePrice) > Utils.PaseDecimal(MarketData.salePrice))
                            {
                                cellFontColor3 = mainWin.downColor;

                            }

                            else if (!Utils.isNull(oldSalePrice) && Utils.PaseDecimal(oldSalePrice) < Utils.PaseDecimal(MarketData.salePrice))
                            {
                                cellFontColor3 = mainWin.upColor;

                            }

                        }
                    }


                    if (mainWin.needShowHidePrice
                        && !Utils.isNull(hideSaleNumber) && hideSaleNumber != "0")
                    {
                        if (saleNumber != hideSaleNumber)
                        {
                            cellFontColor5 = mainWin.changeColor;

                        }
                        else
                        {
                            cellFontColor5 = mainWin.brush_font_data;
                        }

                        this.saleNumber = Constants.MARKET_HIDE_PRICE_FLAG + hideSaleNumber;

                    }
                    else
                    {
                        if (!Utils.isNull(MarketData.saleNumber))
                        {


                            if (saleNumber != MarketData.saleNumber)
                            {
                                cellFontColor5 = mainWin.changeColor;

                            }
                            else
                            {
                                cellFontColor5 = mainWin.brush_font_data;
                            }

                            this.saleNumber = MarketData.saleNumber;

                        }
                        else
                        {
                            cellFontColor5 = mainWin.brush_font_data;
                        }
                    }

                    //-------------------刷新买卖挂单    end-----------------
                }
                catch (Exception ex)
                {
                    mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, "buyprice=#" + buyPrice + "#" + hideBuyPrice + "#buynumber=#" + buyNumber + "#" + hideBuyNumber + "#saleprice=#" + salePrice + "#" + hideSalePrice + "#salenumber=#" + saleNumber + "#" + hideSaleNumber + "#" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                }






                // The last price comes from MarketData, not firstData; the last size, high, low
                // and the rest below come from firstData.
                if (!Utils.isNull(MarketData.currPrice))
                {

                    //成交价格
                    currPrice = MarketData.currPrice;

                    if (!Utils.isNull(oldCurrPrice) && Utils.PaseDecimal(oldCurrPrice) > Utils.PaseDecimal(currPrice))
                    {
                        cellFontColor = mainWin.downColor;

                    }

                    else if (!Utils.isNull(oldCurrPrice) && Utils.PaseDecimal(oldCurrPrice) < Utils.PaseDecimal(currPrice))
                    {
                        cellFontColor = mainWin.upColor;

                    }
                }

                //成交数
                if (!Utils.isNull(firstData.currNumber))
                {

                    // currNumber gets changeColor only when the first snapshot's size differs from
                    // the size shown.
                    if (currNumber != firstData.currNumber)
                    {
                        currNumber = firstData.currNumber;
                        cellFontColor6 = mainWin.changeColor;

                    }
                    else
                    {
                        cellFontColor6 = mainWin.brush_font_data;
                    }

                }
                else
                {
                    cellFontColor6 = mainWin.brush_font_data;
                }


                //刷新高低开收昨
                if (!Utils.isNull(firstData.high))
                {
                    high = firstData.high;

                }

                if (!Utils.isNull(firstData.low))
                {
                    low = firstData.low;

                }

                if (!Utils.isNull(firstData.open))
                {
                    open = firstData.open;

                }

                if (!Utils.isNull(firstData.oldClose))
                {
                    oldClose = firstData.oldClose;
                    oldTradePrice = firstData.oldClose;

                }


                // totalNumber's setter ignores "", and the isNull test above already keeps empty
                // values away.
                if (!Utils.isNull(firstData.filledNum))
                {
                    if (totalNumber != firstData.filledNum)
                    {

                        totalNumber = firstData.filledNum;
                        cellFontColor9 = mainWin.changeColor;

                    }
                    else
                    {
                        cellFontColor9 = mainWin.brush_font_data;
                    }


                }
                else
                {
                    cellFontColor9 = mainWin.brush_font_data;
                }


                if (!Utils.isNull(firstData.holdNum))
                {
                    holdNumber = firstData.holdNum;
                }







                // Unlike updateOtherData, the change here is a plain difference and the percent is
                // only formatted to 2 places.
                if (!Utils.isNull(currPrice) && !Utils.isNull(oldTradePrice) && Utils.PaseDecimal(oldTradePrice) != 0)
                {
                    // Last 102.5 and base 100 give upDown "2.5" and upDownPercent 2.5 formatted to
                    // two places.
                    upDown = (Utils.PaseDecimal(currPrice) - Utils.PaseDecimal(oldTradePrice)).ToString();
                    upDownPercent = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(upDown) * new decimal(100) / Utils.PaseDecimal(oldTradePrice)).ToString(), 2);
                }
                else
                {
                    upDown = "";
                    upDownPercent = "";
                }





                // Border colours and the five-level depth are set only once last, bid and ask are
                // all present.
                if (!Utils.isNull(currPrice) && !Utils.isNull(buyPrice) && !Utils.isNull(salePrice))
                {
                    // Utils.setHangQingBorderColor receives this quote and mainWin.xiadanInfo and
                    // sets the border colours.
                    Utils.setHangQingBorderColor(this, mainWin.xiadanInfo);

                    // Levels 2 to 5 are filled from firstData only while the five-level view is
                    // on; level 1 is the bid and ask above.
                    if (mainWin.needShowFivePrice)
                    {
                        if (!Utils.isNull(firstData.buyNumber2))
                        {
                            buyNumber2 = firstData.buyNumber2;
                        }
                        if (!Utils.isNull(firstData.buyNumber3))
                        {
                            buyNumber3 = firstData.buyNumber3;

                        }

                        if (!Utils.isNull(firstData.buyNumber4))
                        {
                            buyNumber4 = firstData.buyNumber4;
                        }

                        if (!Utils.isNull(firstData.buyNumber5))
                        {
                            buyNumber5 = firstData.buyNumber5;
                        }


                        if (!Utils.isNull(firstData.buyPrice2))
                        {
                            buyPrice2 = firstData.buyPrice2;
                        }
                        if (!Utils.isNull(firstData.buyPrice3))
                        {
                            buyPrice3 = firstData.buyPrice3;
                        }
                        if (!Utils.isNull(firstData.buyPrice4))
                        {
                            buyPrice4 = firstData.buyPrice4;
                        }
                        if (!Utils.isNull(firstData.buyPrice5))
                        {
                            buyPrice5 = firstData.buyPrice5;
                        }



                        if (!Utils.isNull(firstData.saleNumber2))
                        {
                            saleNumber2 = firstData.saleNumber2;
                        }
                        if (!Utils.isNull(firstData.saleNumber3))
                        {
                            saleNumber3 = firstData.saleNumber3;

                        }

                        if (!Utils.isNull(firstData.saleNumber4))
                        {
                            saleNumber4 = firstData.saleNumber4;
                        }

                        if (!Utils.isNull(firstData.saleNumber5))
                        {
                            saleNumber5 = firstData.saleNumber5;
                        }



                        if (!Utils.isNull(firstData.salePrice2))
                        {
                            salePrice2 = firstData.salePrice2;
                        }

                        if (!Utils.isNull(firstData.salePrice3))
                        {
                            salePrice3 = firstData.salePrice3;
                        }
                        if (!Utils.isNull(firstData.salePrice4))
                        {
                            salePrice4 = firstData.salePrice4;
                        }
                        if (!Utils.isNull(firstData.salePrice5))
                        {
                            salePrice5 = firstData.salePrice5;
                        }




                        if (mainWin.currSelectedIndex >= 0 && mainWin.currContractCode == this.code)//仅通知当前合约
                        {
                            mainWin.updatePopupList(this, MarketData);
                        }

                    }




                }




            }
            catch (Exception ex)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString(), "updatefirstmarketdata");
            }
        }

        #endregion

        public int SortByName(StockInfo a, StockInfo b)
        {
            try
            {
                // CompareTo compares with the current culture. A null name on a throws and returns
                // -1. A null b.name sorts a after b, since CompareTo(null) is positive.
                int compare = a.name.CompareTo(b.name);

                if (compare != 0)
                    return compare;
                else
                    return 0;
            }
            catch
            {
                return -1;
            }

        }
    }
}
