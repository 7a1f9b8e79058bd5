/*
 * Represents one order row for a WPF order grid, raising PropertyChanged for its bound fields, and
 * holds the client-side state that manages two- and three-leg spread strategies. Passive-leg
 * follow-ups run through one-shot WinForms timers created on MainWindow's dispatcher. Each tick
 * checks status and then either shows a single-leg notice, chases the order by a price change or a
 * cancel, or closes the active leg with a new opposite row. BeiDongDealedFlag works as a latch
 * that stops repeated follow-ups. triggerOrder checks a strategy row against live quotes and
 * places its active leg through StockInfo.do_order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CybeRa.common;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using CommonClassLib;
using CybeRa.bean;

namespace CybeRa
{
    /// <summary>
    /// A row can also act as a parent: WeiTuoDataList holds child rows, and PingCangZhuDong inserts
    /// each new close order at the top of strategyWeituoInfo's list. Most of the state declared
    /// first is plain public fields rather than properties, so changing those fields raises no
    /// PropertyChanged and the grid only follows the notifying properties further down.
    /// </summary>
    public class WeiTuoInfo : ColorModel, System.ComponentModel.INotifyPropertyChanged
    {
        //是否主动腿平仓标志，1代表被动腿主动平仓单
        public bool ZhuDongPingCangFlag = false;

        //是否被动腿追单标志，1代表被动腿追单单
        public bool BeiDongZhuiJiaFlag = false;

        //是否被动腿已经成交标志，1代表被动腿成交
        public bool BeiDongDealedFlag = false;

        /// <summary>
        /// 用来搜索止损委托实体的code方向
        /// </summary>
        public int ZhiSunOrder { get; set; }

        /// <summary>
        /// This is the window that supplies quotes (getStockInfoByCode), strategy config
        /// (strategySelfDefineList), the log and order sending. NotifyMsg, the TaskTime* starters
        /// and the chase methods use it without a null check. ReorderZhuDong and PingCangZhuDong
        /// return early when it is null, and the timer ticks skip their work but still stop and
        /// release their timer.
        /// </summary>
        public MainWindow mainWin = null;
        /// <summary>
        /// Each timer field holds at most one pending one-shot timer. Its TaskTime* method stops
        /// and disposes any earlier timer before creating a new one, and its tick handler stops,
        /// disposes and nulls it after a single run. The timers are created inside
        /// Dispatcher.BeginInvoke, so they belong to the UI thread and their ticks also run there.
        /// </summary>
        public System.Windows.Forms.Timer timer_Notify;
        public System.Windows.Forms.Timer timer_Order;
        public System.Windows.Forms.Timer timer_OrderPrice;
        public System.Windows.Forms.Timer timer_PingCang;
        /// <summary>
        /// This is the single-leg notice window. NotifyMsg only creates one while this field is
        /// null, and TaskTimeNotify closes and clears it before arming a new notify timer, so at
        /// most one notice per row is open at a time.
        /// </summary>
        public MsgWinDanTui msgWin;
        public WeiTuoInfo beidongWeituoInfo2;
        /// <summary>
        /// This is the active-leg order that PingCangZhuDong closes, and that method returns
        /// without doing anything when it is null. Its code, buySale, strategyId, orderNo and
        /// status shape the close order that gets built.
        /// </summary>
        public WeiTuoInfo zhudongWeituoInfo;
        public string zhudongOrderNum;
        /// <summary>
        /// This is the strategy-level row. Its strategyId is matched against
        /// StrategyCombination.fKeyId to read the tick settings for chasing and closing. Its code
        /// finds the strategy quote, its zhudongFilledNum caps the close quantity, and its
        /// WeiTuoDataList receives the close rows. The chase methods read it without a null check.
        /// </summary>
        public WeiTuoInfo strategyWeituoInfo;
        //通知的时间，时间到了之后提醒单腿信息，如果被动已经处理掉了，就不再提醒
        public int NotifyTimes = 10;

        //是否定时平仓还是自动批发
        public bool isPingZhuDong = false;

        //是否定时平仓还是自动批发
        public bool isPingZhuDongAutoTimer = false;
        
        //是否被动腿追单本身的
        public bool isZhuiDan = false;

        //是否被动追价本身的
        public bool isZhuiJia = false;

        //是否被动腿止损追单
        public bool isZhiSunZhuiDan = false;

        //是否定时被动腿追单
        public bool isAutoTimerZhuiDan = false;

        //是否定时被动腿追价
        public bool isAutoTimerZhuiJia = false;

        //是否被动腿追单已经下的
        public bool isZhuiDanOrdered = false;

        //是否被动腿追价已经下的
        public bool isZhuiJiaOrdered = false;

        //定时被动腿追价已经触发的次数
        public int TimerOrderPriceTriggeredNum = 0;

        //被动腿成交编号记录
        public string filledNos = "";
        
        //是否被动腿自动改单（市值追价）
        public bool isAutoModify = false;

        //主动腿追单自动撤销并重下一个单，client本地的标识，不保存在数据库
        public bool isAutoZhudongCancelAndReorder = false;

        //和status对应的初始状态
        public string orderState = "";

        //是否来自EXCEL导入的，不再这里写数据库
        public bool excelOrderFlag = false;

        /// <summary>
        /// 等待撤单然后追单的，追单时使用,主要是判断是否是市值追价追单，市值追价追单时使用价格的方向不是自己的方向
        /// </summary>
        public bool chaodanFlag = false;


        /// <summary>
        /// 等待撤单然后追单的，追单时使用,主要是判断是否是市值追价追单，市值追价追单时使用价格的方向不是自己的方向
        /// </summary>
        public bool chaodanPingCangFlag = false;

        /// <summary>
        /// 主动腿成交标志
        /// </summary>
        public bool zhudongFilledFlag = false;
        
        /// <summary>
        /// 主动腿成交数量
        /// </summary>
        public int zhudongFilledNum = 0;

        /// <summary>
        /// 主动腿主动平仓成交成交数量
        /// </summary>
        public int zhudongPingcangFilledNum = 0;

        /// <summary>
        /// 主动腿成交均价
        /// </summary>
        public decimal zhudongFilledAdvPrice = decimal.Zero;

        /// <summary>
        /// 撤单成交后触发
        /// </summary>
        public bool triggeredFlag = false;

        /// <summary>
        /// 强制平仓
        /// </summary>
        public bool isForcePingCang = false;

        /// <summary>
        /// 防止老的对象的状态修改老的报单
        /// </summary>
        public int statusOrder = 0;

        /// <summary>
        /// 手动撤销标志
        /// </summary>
        public bool manualCancelFlag = false;

        /// <summary>
        /// CTP订单是否处于可以修改状态
        /// </summary>
        public bool canModifyFlag = true;

        /// <summary>
        /// CTP订单是否处于可以撤单状态
        /// </summary>
        public bool canCancelFlag = true;

        /// <summary>
        /// CTP订单是否处于可以触发状态
        /// </summary>
        public bool canTriggerFlag = true;

        /// <summary>
        /// 是否直接触发，如果是直接触发则使用的是标记价格，否则使用的是当前主力合约行情价格
        /// </summary>
        public bool isDirectOrder = true;

        //是否安全下单
        public bool isSafeOrder = false;

        /// <summary>
        /// 被动腿上次成交数量
        /// </summary>
        public int oldFilledNum = 0;

        /// <summary>
        /// 被动腿成交数量
        /// </summary>
        public int beidongFilledNum = 0;

        /// <summary>
        /// 被动腿成交均价
        /// </summary>
        public decimal beidongFilledAdvPrice = decimal.Zero;

        /// <summary>
        /// 被动腿成交数量2，适用于期权转期货
        /// </summary>
        public int beidongFilledNum2 = 0;

        /// <summary>
        /// 被动腿成交均价2，适用于期权转期货
        /// </summary>
        public decimal beidongFilledAdvPrice2 = decimal.Zero;
        
        /// <summary>
        /// 主动腿是否可以改价，trigger新单在此基础上加上行情价格不一致产生的容忍度（例如：现在行情1500.2，price公式是price1+0.2，则此时价格情况是1500.4（错误），应该1500.2（正确），这样的话，当挂200单持续改价1500单时，改价在1500.2和1500.3之间波动，只要行情价格波动达到5跳，策略单就会触发，而trigger新单是锁价的）
        /// </summary>
        public bool triggerOrderFlag = true;


        /// <summary>
        /// 主动腿是否可以改价的前台流程版，trigger新单在此基础上加上行情价格不一致产生的容忍度
        /// </summary>
        public bool triggerOrderFlagInner = true;


        /// <summary>
        /// 主动腿是否可以自动再次下单，即后台自动监控
        /// </summary>
        public bool triggerZhuDongFlag = true;

        /// <summary>
        /// 是否开始处理触发，防止死锁
        /// </summary>
        public bool hasStartTriggerFlag = false;

        /// <summary>
        /// The child list starts out empty, so PingCangZhuDong can lock and insert into
        /// strategyWeituoInfo.WeiTuoDataList without first checking for null.
        /// </summary>
        public WeiTuoInfo()
        {
            WeiTuoDataList = new ObservableCollection<WeiTuoInfo>();
        }

        private ObservableCollection<WeiTuoInfo> weiTuoDataList;
        /// <summary>
        /// Replacing the list raises a change notification only when a different instance is
        /// assigned. Adding or removing rows is reported by the ObservableCollection itself, not by
        /// this setter.
        /// </summary>
        public ObservableCollection<WeiTuoInfo> WeiTuoDataList
        {
            get
            {
                return weiTuoDataList;
            }
            set
            {
                if (weiTuoDataList != value)
                {
                    weiTuoDataList = value;
                    OnPropertyChanged("WeiTuoDataList");
                }
            }
        }
        /// <summary>
        /// Most properties below follow the same pattern: an upper-case private backing field
        /// behind a lower-case public name, and a setter that returns quietly when the value is
        /// unchanged and otherwise notifies with the public name. Values are kept as display
        /// strings, so wherever the code computes with them they are parsed with Utils.PaseInt or
        /// Utils.PaseDecimal.
        /// </summary>
        private string Name;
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
        /// When PingCangZhuDong builds a close row, it copies the four header and data brushes from
        /// MainWindow's other_brush_* values.
        /// </summary>
        private System.Windows.Media.Brush headerbackcolor;
        public System.Windows.Media.Brush headerBackColor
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
        private System.Windows.Media.Brush headerfontcolor;
        public System.Windows.Media.Brush headerFontColor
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
        private System.Windows.Media.Brush databackcolor;
        public System.Windows.Media.Brush dataBackColor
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
        private System.Windows.Media.Brush datafontcolor;
        public System.Windows.Media.Brush dataFontColor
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
        /// PingCangZhuDong sets cellFontColor from Utils.getStatusColor, cellFontColor2 from
        /// Utils.getBuySaleFontColor and cellFontColor3 from Utils.getAddReduceColor. Nothing here
        /// recomputes them when status, buySale or addReduce change later, so each must be set
        /// again alongside its source value.
        /// </summary>
        private System.Windows.Media.Brush cellfontcolor;
        public System.Windows.Media.Brush cellFontColor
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
        private System.Windows.Media.Brush cellfontcolor2;
        public System.Windows.Media.Brush cellFontColor2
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
        private System.Windows.Media.Brush cellfontcolor3;
        public System.Windows.Media.Brush cellFontColor3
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
        private System.Windows.Media.Brush cellfontcolor4;
        public System.Windows.Media.Brush cellFontColor4
        {
            get
            {
                return cellfontcolor4;
            }
            set
            {
                if (cellfontcolor4 != value)
                {
                    cellfontcolor4 = value;
                    OnPropertyChanged("cellFontColor4");
                }
            }
        }
        /// <summary>
        /// PingCangZhuDong uses orderNo as the middle part of a close order's strategyId, which
        /// ties the close row back to the active order it closes.
        /// </summary>
        private string OrderNo;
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
        private string OrigOrderNo;
        public string origOrderNo
        {
            get
            {
                return OrigOrderNo;
            }
            set
            {
                if (OrigOrderNo != value)
                {
                    OrigOrderNo = value;
                    OnPropertyChanged("origOrderNo");
                }
            }
        }
        private string UpOrderNo;
        public string upOrderNo
        {
            get
            {
                return UpOrderNo;
            }
            set
            {
                if (UpOrderNo != value)
                {
                    UpOrderNo = value;
                    OnPropertyChanged("upOrderNo");
                }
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
                if (AccountNo != value)
                {
                    AccountNo = value;
                    OnPropertyChanged("accountNo");
                }
            }
        }
        /// <summary>
        /// Status drives every timer tick. The notice fires for TRADE_STATUS_YIPAIDUI, BUFEN or
        /// YIQINGQIU rows. The chase and chase-price timers act only for YIPAIDUI or BUFEN. The
        /// close timer splits into YIPAIDUI, BUFEN and every other value.
        /// </summary>
        private string Status;
        public string status
        {
            get
            {
                return Status;
            }
            set
            {
                if (Status != value)
                {
                    Status = value;
                    OnPropertyChanged("status");
                }
            }
        }
        /// <summary>
        /// jiaoyisuo_code goes to Utils.isInnerContractNew to choose a path. When that returns
        /// false, the chase methods change the price in place with modifyOrderByNewPrice. When it
        /// returns true, they cancel the order with cancel_order instead.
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
                if (Jiaoyisuo_code != value)
                {
                    Jiaoyisuo_code = value;
                    OnPropertyChanged("jiaoyisuo_code");
                }
            }
        }
        /// <summary>
        /// code is the key for mainWin.getStockInfoByCode and is matched against
        /// StrategyDetailDef.code. That is how the chase and close methods find this leg's quote
        /// and its tick settings.
        /// </summary>
        private string Code;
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
        /// This is the row's direction. The chase and close methods price a buy from the ask
        /// (salePrice) plus ticks and a sell from the bid (buyPrice) minus ticks, so a wrong value
        /// flips which side of the book is crossed.
        /// </summary>
        private string BuySale;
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
        private string AddReduce;
        public string addReduce
        {
            get
            {
                return AddReduce;
            }
            set
            {
                if (AddReduce != value)
                {
                    AddReduce = value;
                    OnPropertyChanged("addReduce");
                }
            }
        }
        /// <summary>
        /// tradePrice is this row's limit price as text. BeiDongZhuiJia and
        /// BeiDongZhuiJiaInnerCanceledOrder step away from it rather than from the market, and
        /// triggerOrder compares it with the strategy instrument's quote.
        /// </summary>
        private string TradePrice;
        public decimal tradePriceHiddenBiZhi = decimal.Zero;
        public string tradePrice
        {
            get
            {
                return TradePrice;
            }
            set
            {
                if (TradePrice != value)
                {
                    TradePrice = value;
                    OnPropertyChanged("tradePrice");
                }
            }
        }
        /// <summary>
        /// 主动腿价格，用来追单的,比当前价格高n个最小跳点
        /// </summary>
        public decimal zhudongMin = decimal.Zero;

        /// <summary>
        /// 主动腿价格，用来追单的,比当前价格高n个最小跳点
        /// </summary>
        public decimal zhudongMax = decimal.Zero;

        private string maxShow;
        public string MaxShow
        {
            get
            {
                return maxShow;
            }
            set
            {
                if (maxShow != value)
                {
                    maxShow = value;
                    OnPropertyChanged("MaxShow");
                }
            }
        }
        private string minQty;
        public string MinQty
        {
            get
            {
                return minQty;
            }
            set
            {
                if (minQty != value)
                {
                    minQty = value;
                    OnPropertyChanged("MinQty");
                }
            }
        }
        /// <summary>
        /// tradeNumber minus okNumber is the unfilled quantity that every chase, reorder and close
        /// method works from; for example, 10 and 4 leave 6.
        /// </summary>
        private string TradeNumber;
        public string tradeNumber
        {
            get
            {
                return TradeNumber;
            }
            set
            {
                if (TradeNumber != value)
                {
                    TradeNumber = value;
                    OnPropertyChanged("tradeNumber");
                }
            }
        }
        /// <summary>
        /// okNumber is parsed and subtracted from tradeNumber everywhere it is used, and
        /// PingCangZhuDong starts each close row at "0".
        /// </summary>
        private string OkNumber;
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
        private string Code2;
        public string code2
        {
            get
            {
                return Code2;
            }
            set
            {
                if (Code2 != value)
                {
                    Code2 = value;
                    OnPropertyChanged("code2");
                }
            }
        }

        public decimal ActOkAdvPriceOld = decimal.Zero;
        public string ActOkAdvPrice;
        public string ActOkAdvNumber;

        private string OkAdvPrice;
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
        private string Time;
        public string time
        {
            get
            {
                return Time;
            }
            set
            {
                if (Time != value)
                {
                    Time = value;
                    OnPropertyChanged("time");
                }
            }
        }
        private string Toubao;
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
        /// <summary>
        /// triggerOrder branches on this value. TRADE_ORDERTYPE_LIMIT runs the depth and price
        /// tests, TRADE_ORDERTYPE_MARKET orders at currentPriceMax, and any other value places
        /// nothing.
        /// </summary>
        private string OrderType;
        public string orderType
        {
            get
            {
                return OrderType;
            }
            set
            {
                if (OrderType != value)
                {
                    OrderType = value;
                    OnPropertyChanged("orderType");
                }
            }
        }
        private string ReduceType;
        public string reduceType
        {
            get
            {
                return ReduceType;
            }
            set
            {
                if (ReduceType != value)
                {
                    ReduceType = value;
                    OnPropertyChanged("reduceType");
                }
            }
        }
        private string TradeType;
        public string tradeType
        {
            get
            {
                return TradeType;
            }
            set
            {
                if (TradeType != value)
                {
                    TradeType = value;
                    OnPropertyChanged("tradeType");
                }
            }
        }
        private string TriggerMethod;
        public string triggerMethod
        {
            get
            {
                return TriggerMethod;
            }
            set
            {
                if (TriggerMethod != value)
                {
                    TriggerMethod = value;
                    OnPropertyChanged("triggerMethod");
                }
            }
        }
        private string TriggerCondition;
        public string triggerCondition
        {
            get
            {
                return TriggerCondition;
            }
            set
            {
                if (TriggerCondition != value)
                {
                    TriggerCondition = value;
                    OnPropertyChanged("triggerCondition");
                }
            }
        }
        private string TriggerPrice;
        public string triggerPrice
        {
            get
            {
                return TriggerPrice;
            }
            set
            {
                if (TriggerPrice != value)
                {
                    TriggerPrice = value;
                    OnPropertyChanged("triggerPrice");
                }
            }
        }
        private string TriggerFlag;
        public string triggerFlag
        {
            get
            {
                return TriggerFlag;
            }
            set
            {
                if (TriggerFlag != value)
                {
                    TriggerFlag = value;
                    OnPropertyChanged("triggerFlag");
                }
            }
        }
        private string TriggerCancelFlag;
        public string triggerCancelFlag
        {
            get
            {
                return TriggerCancelFlag;
            }
            set
            {
                if (TriggerCancelFlag != value)
                {
                    TriggerCancelFlag = value;
                    OnPropertyChanged("triggerCancelFlag");
                }
            }
        }
        private string TriggerCancelSeconds;
        public string triggerCancelSeconds
        {
            get
            {
                return TriggerCancelSeconds;
            }
            set
            {
                if (TriggerCancelSeconds != value)
                {
                    TriggerCancelSeconds = value;
                    OnPropertyChanged("triggerCancelSeconds");
                }
            }
        }
        private string TriggerReOrderFlag;
        public string triggerReOrderFlag
        {
            get
            {
                return TriggerReOrderFlag;
            }
            set
            {
                if (TriggerReOrderFlag != value)
                {
                    TriggerReOrderFlag = value;
                    OnPropertyChanged("triggerReOrderFlag");
                }
            }
        }
        private string ValidDate;
        public string validDate
        {
            get
            {
                return ValidDate;
            }
            set
            {
                if (ValidDate != value)
                {
                    ValidDate = value;
                    OnPropertyChanged("validDate");
                }
            }
        }
        private string SubmitTime;
        public string submitTime
        {
            get
            {
                return SubmitTime;
            }
            set
            {
                if (SubmitTime != value)
                {
                    SubmitTime = value;
                    OnPropertyChanged("submitTime");
                }
            }
        }
        private string Date;
        public string date
        {
            get
            {
                return Date;
            }
            set
            {
                if (Date != value)
                {
                    Date = value;
                    OnPropertyChanged("date");
                }
            }
        }
        private string XiadanUser;
        public string xiadanUser
        {
            get
            {
                return XiadanUser;
            }
            set
            {
                if (XiadanUser != value)
                {
                    XiadanUser = value;
                    OnPropertyChanged("xiadanUser");
                }
            }
        }
        private string ChedanUser;
        public string chedanUser
        {
            get
            {
                return ChedanUser;
            }
            set
            {
                if (ChedanUser != value)
                {
                    ChedanUser = value;
                    OnPropertyChanged("chedanUser");
                }
            }
        }
        private string ChedanTime;
        public string chedanTime
        {
            get
            {
                return ChedanTime;
            }
            set
            {
                if (ChedanTime != value)
                {
                    ChedanTime = value;
                    OnPropertyChanged("chedanTime");
                }
            }
        }
        private string ResponseInfo;
        public string responseInfo
        {
            get
            {
                return ResponseInfo;
            }
            set
            {
                if (ResponseInfo != value)
                {
                    ResponseInfo = value;
                    OnPropertyChanged("responseInfo");
                }
            }
        }
        private string TradeAddress;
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
        private string LocalNo;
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
        private string SystemNo;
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
        private string TradeAccountNo;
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
        private string MenberNo;
        public string menberNo
        {
            get
            {
                return MenberNo;
            }
            set
            {
                if (MenberNo != value)
                {
                    MenberNo = value;
                    OnPropertyChanged("menberNo");
                }
            }
        }
        private string XiweiNo;
        public string xiweiNo
        {
            get
            {
                return XiweiNo;
            }
            set
            {
                if (XiweiNo != value)
                {
                    XiweiNo = value;
                    OnPropertyChanged("xiweiNo");
                }
            }
        }
        private string StopAddPrice;
        public string stopAddPrice
        {
            get
            {
                return StopAddPrice;
            }
            set
            {
                if (StopAddPrice != value)
                {
                    StopAddPrice = value;
                    OnPropertyChanged("stopAddPrice");
                }
            }
        }
        private string StopReducePrice;
        public string stopReducePrice
        {
            get
            {
                return StopReducePrice;
            }
            set
            {
                if (StopReducePrice != value)
                {
                    StopReducePrice = value;
                    OnPropertyChanged("stopReducePrice");
                }
            }
        }
        private string Shouxufei;
        public string shouxufei
        {
            get
            {
                return Shouxufei;
            }
            set
            {
                if (Shouxufei != value)
                {
                    Shouxufei = value;
                    OnPropertyChanged("shouxufei");
                }
            }
        }
        private string Numbers;
        public string numbers
        {
            get
            {
                return Numbers;
            }
            set
            {
                if (Numbers != value)
                {
                    Numbers = value;
                    OnPropertyChanged("numbers");
                }
            }
        }
        private string IpAddress;
        public string ipAddress
        {
            get
            {
                return IpAddress;
            }
            set
            {
                if (IpAddress != value)
                {
                    IpAddress = value;
                    OnPropertyChanged("ipAddress");
                }
            }
        }
        private string BranchCd;
        public string branchCd
        {
            get
            {
                return BranchCd;
            }
            set
            {
                if (BranchCd != value)
                {
                    BranchCd = value;
                    OnPropertyChanged("branchCd");
                }
            }
        }
        private string UserId;
        public string userId
        {
            get
            {
                return UserId;
            }
            set
            {
                if (UserId != value)
                {
                    UserId = value;
                    OnPropertyChanged("userId");
                }
            }
        }
        private string OriginalPrice;
        public string originalPrice
        {
            get
            {
                return OriginalPrice;
            }
            set
            {
                if (OriginalPrice != value)
                {
                    OriginalPrice = value;
                    OnPropertyChanged("originalPrice");
                }
            }
        }
        private string ConditionPrice;
        public string conditionPrice
        {
            get
            {
                return ConditionPrice;
            }
            set
            {
                if (ConditionPrice != value)
                {
                    ConditionPrice = value;
                    OnPropertyChanged("conditionPrice");
                }
            }
        }
        private string FillType;
        public string fillType
        {
            get
            {
                return FillType;
            }
            set
            {
                if (FillType != value)
                {
                    FillType = value;
                    OnPropertyChanged("fillType");
                }
            }
        }
        private string PriceType;
        public string priceType
        {
            get
            {
                return PriceType;
            }
            set
            {
                if (PriceType != value)
                {
                    PriceType = value;
                    OnPropertyChanged("priceType");
                }
            }
        }
        private string HtsType;
        public string htsType
        {
            get
            {
                return HtsType;
            }
            set
            {
                if (HtsType != value)
                {
                    HtsType = value;
                    OnPropertyChanged("htsType");
                }
            }
        }
        private string ConditionType;
        public string conditionType
        {
            get
            {
                return ConditionType;
            }
            set
            {
                if (ConditionType != value)
                {
                    ConditionType = value;
                    OnPropertyChanged("conditionType");
                }
            }
        }
        private string ErrorCd;
        public string errorCd
        {
            get
            {
                return ErrorCd;
            }
            set
            {
                if (ErrorCd != value)
                {
                    ErrorCd = value;
                    OnPropertyChanged("errorCd");
                }
            }
        }
        private string CurrencyNo;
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
        private string CurrencyName;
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
        private string YingsunNo;
        public string yingsunNo
        {
            get
            {
                return YingsunNo;
            }
            set
            {
                if (YingsunNo != value)
                {
                    YingsunNo = value;
                    OnPropertyChanged("yingsunNo");
                }
            }
        }

        /// <summary>
        /// On a strategy row this matches StrategyCombination.fKeyId. On a close row built by
        /// PingCangZhuDong it has the form "&lt;active strategyId&gt;;&lt;active orderNo&gt;;0".
        /// </summary>
        private string StrategyId;
        public string strategyId
        {
            get
            {
                return StrategyId;
            }
            set
            {
                if (StrategyId != value)
                {
                    StrategyId = value;
                    OnPropertyChanged("strategyId");
                }
            }
        }
        private string StopLossPrice;
        public string stopLossPrice
        {
            get
            {
                return StopLossPrice;
            }
            set
            {
                if (StopLossPrice != value)
                {
                    StopLossPrice = value;
                    OnPropertyChanged("stopLossPrice");
                }
            }
        }
        private string StopLossDot;
        public string stopLossDot
        {
            get
            {
                return StopLossDot;
            }
            set
            {
                if (StopLossDot != value)
                {
                    StopLossDot = value;
                    OnPropertyChanged("stopLossDot");
                }
            }
        }
        private string StopProfitPrice;
        public string stopProfitPrice
        {
            get
            {
                return StopProfitPrice;
            }
            set
            {
                if (StopProfitPrice != value)
                {
                    StopProfitPrice = value;
                    OnPropertyChanged("stopProfitPrice");
                }
            }
        }
        private string StopProfitDot;
        public string stopProfitDot
        {
            get
            {
                return StopProfitDot;
            }
            set
            {
                if (StopProfitDot != value)
                {
                    StopProfitDot = value;
                    OnPropertyChanged("stopProfitDot");
                }
            }
        }

        private string YingsunTriggerType;
        public string yingsunTriggerType
        {
            get
            {
                return YingsunTriggerType;
            }
            set
            {
                if (YingsunTriggerType != value)
                {
                    YingsunTriggerType = value;
                    OnPropertyChanged("yingsunTriggerType");
                }
            }
        }
        private string YingsunOrderType;
        public string yingsunOrderType
        {
            get
            {
                return YingsunOrderType;
            }
            set
            {
                if (YingsunOrderType != value)
                {
                    YingsunOrderType = value;
                    OnPropertyChanged("yingsunOrderType");
                }
            }
        }
        
        /// <summary>
        /// The name passed in must be the public property name, because WPF bindings match on it; a
        /// backing-field name would leave the bound cell showing the old value. The event is raised
        /// on whichever thread runs the setter.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 弹出单腿提醒消息
        /// </summary>
        public void NotifyMsg()
        {
            try
            {
                // BeginInvoke only queues the lambda, so this try block does not cover exceptions
                // thrown inside it. The window is created on the UI thread, as WPF requires.
                // Nothing is shown when a notice is already open or BeiDongDealedFlag shows the
                // passive leg was already handled.
                mainWin.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (msgWin == null && !BeiDongDealedFlag)
                    {
                        msgWin = new MsgWinDanTui("您下的策略单出现了单腿成交的情况，请及时手动处理！", this);
                        msgWin.Owner = mainWin;
                        msgWin.WindowStartupLocation = WindowStartupLocation.Manual;
                        msgWin.ShowInTaskbar = false;
                        // This puts the notice at the bottom right of the work area. With a
                        // 1920x1040 work area and a 300x150 window, it lands at Left 1595 and Top
                        // 835.
                        msgWin.Left = SystemParameters.WorkArea.Width - msgWin.Width - 25;
                        msgWin.Top = SystemParameters.WorkArea.Height - msgWin.Height - 55;
                        msgWin.Show();
                    }
                }));

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 定时器触发，用来弹出消息框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void timer_TaskTimeNotify(object sender, EventArgs e)
        {
            try
            {
                // Only rows still at TRADE_STATUS_YIPAIDUI, BUFEN or YIQINGQIU get the notice and
                // an IMPORTANT log entry. Any other status at tick time shows nothing.
                if (mainWin != null)
                {
                    //对主动腿生下来的时候还是部分成交并且被动腿已经成交的单子也弹出消息框。
                    if (status == Constants.TRADE_STATUS_YIPAIDUI
                        || status == Constants.TRADE_STATUS_BUFEN
                        || status == Constants.TRADE_STATUS_YIQINGQIU)
                    {
                        NotifyMsg();

                        //写日志
                        mainWin.errorMsgLog.log(LogLevel.IMPORTANT, code + " ;策略被动腿单腿提醒");
                    }
                }

                //杀死定时器
                if (timer_Notify != null)
                {
                    // The timer is stopped and released after one tick whatever the status, so
                    // each TaskTimeNotify call leads to exactly one check.
                    timer_Notify.Stop();
                    timer_Notify.Dispose();
                    timer_Notify = null;
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 定时执行
        /// </summary>
        public void TaskTimeNotify()
        {

            try
            {
                // This restarts the notice cycle. Any pending notify timer is dropped and an open
                // notice is closed, then a new timer waits NotifyTimes seconds; the default of 10
                // gives 10000 ms.
                mainWin.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (timer_Notify != null)
                    {
                        timer_Notify.Stop();
                        timer_Notify.Dispose();
                        timer_Notify = null;
                    }

                    //如果已经弹出了消息框，则关闭
                    if (msgWin != null)
                    {
                        msgWin.Close();
                        msgWin = null;
                    }

                    timer_Notify = new System.Windows.Forms.Timer();
                    timer_Notify.Interval = NotifyTimes * 1000;
                    timer_Notify.Enabled = true;
                    timer_Notify.Tick += new EventHandler(timer_TaskTimeNotify);
                    timer_Notify.Start();

                }));

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 士兵单触发
        /// </summary>
        public void BeiDongZhuiDanInnerCanceledOrder()
        {
            // Places the unfilled part of this passive row again as a fresh order through
            // do_order_for_selfstrategy. The price is the market plus a tick offset, and the
            // offset is chosen by the same rules as in BeiDongZhuiDan.
            try
            {
                WeiTuoInfo weituo = this;
                StockInfo stockInfo = mainWin.getStockInfoByCode(weituo.code);

                //被动腿使用自己的最优价格
                StrategyCombination scStrategy = mainWin.strategySelfDefineList.FirstOrDefault(p => p.fKeyId == weituo.strategyWeituoInfo.strategyId);
                // The ticks beyond the market default to 5. They are replaced only when both the
                // strategy and this leg's detail are found: ZhiSunOrderBeyondNum for stop-loss
                // chases, otherwise TimerOrderBeyondNum for timer chases, otherwise the
                // strategy-wide manualZhuiDanBeyondNum. isZhiSunZhuiDan wins when both flags are
                // set.
                int countBetondNum = 5;
                if (scStrategy != null)
                {
                    StrategyDetailDef sdf = scStrategy.selfList.FirstOrDefault(p => p.code == weituo.code);
                    if (sdf != null)
                    {
                        if (weituo.isZhiSunZhuiDan)
                        {
                            countBetondNum = Utils.PaseInt(sdf.ZhiSunOrderBeyondNum);
                        }
                        else if (weituo.isAutoTimerZhuiDan)
                        {
                            countBetondNum = Utils.PaseInt(sdf.TimerOrderBeyondNum);
                        }
                        else
                        {
                            countBetondNum = Utils.PaseInt(scStrategy.manualZhuiDanBeyondNum);
                        }
                    }
                }

                decimal orderPrice = decimal.Zero;

                // A buy crosses the ask and a sell crosses the bid, pushed further by n ticks. For
                // example, ask 1500.0 with tick 0.2 and n 5 gives 1501.0, and for a sell, bid
                // 1500.0 gives 1499.0.
                if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    orderPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice))
                        + Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo)) * countBetondNum;
                }
                else
                {
                    orderPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice))
                         - Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo)) * countBetondNum;
                }
                int orderNum = Utils.PaseInt(weituo.tradeNumber) - Utils.PaseInt(weituo.okNumber);
                // When the quote carries maxAddPrice (for a buy) or minReducePrice (for a sell),
                // that value replaces the tick-offset price entirely. The offset therefore only
                // matters when Utils.isNull reports that field as empty.
                if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    if (!Utils.isNull(stockInfo.maxAddPrice))
                    {
                        orderPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.maxAddPrice));
                    }
                }
                else
                {
                    if (!Utils.isNull(stockInfo.minReducePrice))
                    {
                        orderPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.minReducePrice));
                    }
                }
                // The detail passed on is looked up in the strategy's selfList by this row's code.
                // Two-leg strategies pass null as the last argument and three-leg strategies pass
                // this row; any other leg count places nothing. The flag just before that last
                // argument is true here, unlike in the chase-price variant.
                StockInfo zhudongstockInfo = mainWin.getStockInfoByCode(strategyWeituoInfo.code);
                StrategyDetailDef zhudongsdf = zhudongstockInfo.strategyInfo.selfList.FirstOrDefault(p => p.code == weituo.code);
                if (zhudongstockInfo.strategyInfo.selfList.Count == 2)
                {
                    mainWin.do_order_for_selfstrategy(zhudongstockInfo, zhudongstockInfo.strategyInfo, zhudongsdf, strategyWeituoInfo, orderPrice, orderNum, zhudongWeituoInfo, false, false, true, null);
                }
                else if (zhudongstockInfo.strategyInfo.selfList.Count == 3)
                {
                    mainWin.do_order_for_selfstrategy(zhudongstockInfo, zhudongstockInfo.strategyInfo, zhudongsdf, strategyWeituoInfo, orderPrice, orderNum, zhudongWeituoInfo, false, false, true, weituo);
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 士兵单触发
        /// </summary>
        public void BeiDongZhuiJiaInnerCanceledOrder()
        {
            // This is the same re-placement for a price chase. The base is this row's own
            // tradePrice rather than the market, there is no maxAddPrice or minReducePrice
            // override, and the running chase counter is passed along.
            try
            {
                WeiTuoInfo weituo = this;
                StockInfo stockInfo = mainWin.getStockInfoByCode(weituo.code);

                //被动腿使用自己的最优价格
                StrategyCombination scStrategy = mainWin.strategySelfDefineList.FirstOrDefault(p => p.fKeyId == weituo.strategyWeituoInfo.strategyId);
                // The ticks default to 0 and come from TimerOrderPriceBeyondNum only when
                // isAutoTimerZhuiJia is set. A call without that flag therefore places the order
                // again at the unchanged limit price.
                int countBetondNum = 0;
                if (scStrategy != null)
                {
                    StrategyDetailDef sdf = scStrategy.selfList.FirstOrDefault(p => p.code == weituo.code);
                    if (sdf != null)
                    {
                        if (weituo.isAutoTimerZhuiJia)
                        {
                            countBetondNum = Utils.PaseInt(sdf.TimerOrderPriceBeyondNum);
                        }
                    }
                }

                decimal orderPrice = decimal.Zero;

                // For example, a sell limit of 1500.0 with tick 0.2 and 2 ticks gives 1499.6, and
                // a buy with the same numbers gives 1500.4.
                if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    orderPrice = Utils.PaseDecimal(weituo.tradePrice)
                        + Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo)) * countBetondNum;
                }
                else
                {
                    orderPrice = Utils.PaseDecimal(weituo.tradePrice)
                         - Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo)) * countBetondNum;
                }
                int orderNum = Utils.PaseInt(weituo.tradeNumber) - Utils.PaseInt(weituo.okNumber);

                StockInfo zhudongstockInfo = mainWin.getStockInfoByCode(strategyWeituoInfo.code);
                StrategyDetailDef zhudongsdf = zhudongstockInfo.strategyInfo.selfList.FirstOrDefault(p => p.code == weituo.code);

                // The counter is raised before sending and passed to do_order_for_selfstrategy, so
                // the value sent includes this attempt. BeiDongZhuiJia compares the same counter
                // with TimerOrderPriceTriggerNum to stop further chases.
                weituo.TimerOrderPriceTriggeredNum = weituo.TimerOrderPriceTriggeredNum + 1;
                if (zhudongstockInfo.strategyInfo.selfList.Count == 2)
                {
                    mainWin.do_order_for_selfstrategy(zhudongstockInfo, zhudongstockInfo.strategyInfo, zhudongsdf, strategyWeituoInfo, orderPrice, orderNum, zhudongWeituoInfo, false, false, false, null, "", "",weituo.TimerOrderPriceTriggeredNum);
                }
                else if (zhudongstockInfo.strategyInfo.selfList.Count == 3)
                {
                    mainWin.do_order_for_selfstrategy(zhudongstockInfo, zhudongstockInfo.strategyInfo, zhudongsdf, strategyWeituoInfo, orderPrice, orderNum, zhudongWeituoInfo, false, false, false, weituo, "", "", weituo.TimerOrderPriceTriggeredNum);
                }
                // Clearing the flag means any later call that the chase-price timer did not start
                // uses 0 ticks.
                weituo.isAutoTimerZhuiJia = false;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 被动追单触发
        /// </summary>
        public void BeiDongZhuiDan()
        {
            // Chases this passive row at the market. It sets isZhuiDan and latches
            // BeiDongDealedFlag before acting, so a second caller, whether a timer or a manual
            // action, returns at once. Non-inner contracts are repriced with
            // modifyOrderByNewPrice; inner contracts are cancelled with cancel_order.
            try
            {
                if (BeiDongDealedFlag)
                {
                    return;
                }
                WeiTuoInfo weituo = this;
                StockInfo stockInfo = mainWin.getStockInfoByCode(weituo.code);

                //标记为需要追单的
                weituo.isZhuiDan = true;
                // The latch is set before any order call. If anything below throws, the row stays
                // latched, and NotifyMsg, later chases and the close timer all skip it.
                weituo.BeiDongDealedFlag = true;

                //被动腿使用自己的最优价格
                decimal orderPrice = decimal.Zero;

                // Tick selection matches BeiDongZhuiDanInnerCanceledOrder: the default is 5,
                // overridden by the stop-loss, timer or manual setting when both the strategy and
                // the leg detail exist.
                int countBetondNum = 5;
                StrategyCombination scStrategy = mainWin.strategySelfDefineList.FirstOrDefault(p => p.fKeyId == weituo.strategyWeituoInfo.strategyId);
                if (scStrategy != null)
                {
                    StrategyDetailDef sdf = scStrategy.selfList.FirstOrDefault(p => p.code == weituo.code);
                    if (sdf != null)
                    {
                        if (weituo.isZhiSunZhuiDan)
                        {
                            countBetondNum = Utils.PaseInt(sdf.ZhiSunOrderBeyondNum);
                        }
                        else if (weituo.isAutoTimerZhuiDan)
                        {
                            countBetondNum = Utils.PaseInt(sdf.TimerOrderBeyondNum);
                        }
                        else
                        {
                            countBetondNum = Utils.PaseInt(scStrategy.manualZhuiDanBeyondNum);
                        }
                    }
                }
                if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    orderPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice))
                        + Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo)) * countBetondNum;
                }
                else
                {
                    orderPrice = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice))
                         - Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo)) * countBetondNum;
                }
                // orderNum only appears in the log entry below, next to the price and the live
                // quote.
                int orderNum = Utils.PaseInt(weituo.tradeNumber) - Utils.PaseInt(weituo.okNumber);

                // Only the non-inner path uses orderPrice directly. On the inner path no price is
                // sent here, and the price is worked out again if BeiDongZhuiDanInnerCanceledOrder
                // runs later.
                if (!Utils.isInnerContractNew(weituo.jiaoyisuo_code))
                {

                    mainWin.modifyOrderByNewPrice(weituo, orderPrice.ToString());
                }
                else
                {
                    mainWin.cancel_order(weituo, false);
                }

                //写日志
                mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "被动追单触发：code=" + weituo.code + ";orderPrice=" + orderPrice + ";orderNum=" + orderNum + ";localNo=" + weituo.localNo + ";buysale=" + weituo.buySale + ";currPrice=" + stockInfo.currPrice + ";buyPrice=" + stockInfo.buyPrice + ";salePrice=" + stockInfo.salePrice);

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 被动追价触发
        /// </summary>
        public void BeiDongZhuiJia()
        {
            // This is the price-chase counterpart of BeiDongZhuiDan. When the row is already
            // latched, it also clears isAutoTimerZhuiJia before returning.
            try
            {
                if (BeiDongDealedFlag)
                {
                    isAutoTimerZhuiJia = false;
                    return;
                }
                WeiTuoInfo weituo = this;
                StockInfo stockInfo = mainWin.getStockInfoByCode(weituo.code);

                //标记为需要追单的
                weituo.isZhuiJia = true;
                weituo.BeiDongDealedFlag = true;

                //被动腿使用自己的最优价格
                decimal orderPrice = decimal.Zero;

                int countBetondNum = 0;

                StrategyCombination scStrategy = mainWin.strategySelfDefineList.FirstOrDefault(p => p.fKeyId == weituo.strategyWeituoInfo.strategyId);
                if (scStrategy != null)
                {
                    StrategyDetailDef sdf = scStrategy.selfList.FirstOrDefault(p => p.code == weituo.code);
                    if (sdf != null)
                    {
                        // This caps the number of price chases. Once TimerOrderPriceTriggeredNum
                        // reaches the configured TimerOrderPriceTriggerNum, the latch and the
                        // timer flag are released and nothing is sent. With a cap of 3, three
                        // chases raise the counter to 3 and the fourth call stops here; a cap of 0
                        // stops every call. The cap also applies to calls that the timer did not
                        // start.
                        if (weituo.TimerOrderPriceTriggeredNum >= Utils.PaseInt(sdf.TimerOrderPriceTriggerNum))
                        {
                            isAutoTimerZhuiJia = false;
                            BeiDongDealedFlag = false;
                            return;
                        }
                        if (weituo.isAutoTimerZhuiJia)
                        {
                            countBetondNum = Utils.PaseInt(sdf.TimerOrderPriceBeyondNum);
                        }
                    }
                }
                // For example, a buy limit of 1500.0 with tick 0.2 and 3 ticks gives 1500.6.
                if (weituo.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    orderPrice = Utils.PaseDecimal(weituo.tradePrice)
                        + Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo)) * countBetondNum;
                }
                else
                {
                    orderPrice = Utils.PaseDecimal(weituo.tradePrice)
                         - Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo)) * countBetondNum;
                }
                int orderNum = Utils.PaseInt(weituo.tradeNumber) - Utils.PaseInt(weituo.okNumber);

                if (!Utils.isInnerContractNew(weituo.jiaoyisuo_code))
                {
                    mainWin.modifyOrderByNewPrice(weituo, orderPrice.ToString());
                    // Only the modify path counts the attempt here. On the cancel path, the
                    // counter is raised in BeiDongZhuiJiaInnerCanceledOrder.
                    weituo.TimerOrderPriceTriggeredNum = weituo.TimerOrderPriceTriggeredNum + 1;
                }
                else
                {
                    mainWin.cancel_order(weituo, false);
                }

                //写日志
                mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "被动追价触发：code=" + weituo.code + ";orderPrice=" + orderPrice + ";orderNum=" + orderNum + ";localNo=" + weituo.localNo + ";buysale=" + weituo.buySale + ";currPrice=" + stockInfo.currPrice + ";buyPrice=" + stockInfo.buyPrice + ";salePrice=" + stockInfo.salePrice);

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 定时器触发，用来定时追单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void timer_TaskTimeOrder(object sender, EventArgs e)
        {
            try
            {
                if (mainWin != null)
                {
                    // Only TRADE_STATUS_YIPAIDUI and BUFEN rows are chased, a narrower set than
                    // the notice uses. isAutoTimerZhuiDan is set first so that BeiDongZhuiDan
                    // picks TimerOrderBeyondNum, unless isZhiSunZhuiDan is also set. The flag is
                    // not cleared afterwards.
                    if (status == Constants.TRADE_STATUS_YIPAIDUI
                        || status == Constants.TRADE_STATUS_BUFEN)
                    {
                        isAutoTimerZhuiDan = true;

                        //开始被动追单
                        BeiDongZhuiDan();
                    }
                }

                //杀死定时器
                if (timer_Order != null)
                {
                    // The timer is released after one tick whether or not a chase was sent.
                    timer_Order.Stop();
                    timer_Order.Dispose();
                    timer_Order = null;
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 定时执行，用来定时追单
        /// </summary>
        /// <param name="secondes"></param>
        public void TaskTimeOrder(int secondes)
        {

            try
            {
                // Arms the chase timer and replaces any pending one. secondes must be at least 1,
                // because Timer.Interval rejects values below 1 ms; that exception would be thrown
                // inside the dispatcher lambda, outside this try. Values above 2147483 overflow
                // the int multiplication.
                mainWin.Dispatcher.BeginInvoke(new Action(() =>
                {


                    if (timer_Order != null)
                    {
                        timer_Order.Stop();
                        timer_Order.Dispose();
                        timer_Order = null;
                    }

                    timer_Order = new System.Windows.Forms.Timer();
                    timer_Order.Interval = secondes * 1000;
                    timer_Order.Enabled = true;
                    timer_Order.Tick += new EventHandler(timer_TaskTimeOrder);
                    timer_Order.Start();

                }));

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        /// <summary>
        /// 定时执行，用来定时追价
        /// </summary>
        /// <param name="secondes"></param>
        public void TaskTimeOrderPrice(int secondes)
        {

            try
            {
                // Uses the same arming pattern and interval rules for the price-chase timer.
                mainWin.Dispatcher.BeginInvoke(new Action(() =>
                {


                    if (timer_OrderPrice != null)
                    {
                        timer_OrderPrice.Stop();
                        timer_OrderPrice.Dispose();
                        timer_OrderPrice = null;
                    }

                    timer_OrderPrice = new System.Windows.Forms.Timer();
                    timer_OrderPrice.Interval = secondes * 1000;
                    timer_OrderPrice.Enabled = true;
                    timer_OrderPrice.Tick += new EventHandler(timer_TaskTimeOrderPrice);
                    timer_OrderPrice.Start();

                }));

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 定时器触发，用来定时追价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void timer_TaskTimeOrderPrice(object sender, EventArgs e)
        {
            try
            {
                if (mainWin != null)
                {
                    // Like the chase timer, this acts only for YIPAIDUI and BUFEN. It sets
                    // isAutoTimerZhuiJia so that BeiDongZhuiJia uses TimerOrderPriceBeyondNum and
                    // counts the attempt against its cap.
                    if (status == Constants.TRADE_STATUS_YIPAIDUI
                        || status == Constants.TRADE_STATUS_BUFEN)
                    {
                        isAutoTimerZhuiJia = true;
                        //开始被动追价
                        BeiDongZhuiJia();

                    }
                }

                //杀死定时器
                if (timer_OrderPrice != null)
                {
                    timer_OrderPrice.Stop();
                    timer_OrderPrice.Dispose();
                    timer_OrderPrice = null;
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 定时器触发，用来定时平仓被动腿
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void timer_TaskTimePingCang(object sender, EventArgs e)
        {
            try
            {
                // Timed close of the single-leg exposure. Each case runs only while the row is
                // unlatched: YIPAIDUI cancels this row, BUFEN only latches it, and any other
                // status closes the active leg through PingCangZhuDong.
                if (mainWin != null)
                {
                    //平掉主动腿的
                    if (status == Constants.TRADE_STATUS_YIPAIDUI && !BeiDongDealedFlag)
                    {
                        // isPingZhuDong and isPingZhuDongAutoTimer are set on the row before
                        // cancel_one_weituo_data, so whatever later handles this cancel can read
                        // them.
                        WeiTuoInfo weituo = this;
                        weituo.isPingZhuDong = true;
                        weituo.isPingZhuDongAutoTimer = true;
                        weituo.BeiDongDealedFlag = true;
                        mainWin.cancel_one_weituo_data(weituo);
                    }
                    //挂被动腿平仓单，防止挂了以后主动腿成交了，此处不能判断主动腿成交与否，为了防止单式报单无主动腿的情况，stockInfo.strategyInfo中没有内容
                    else if (status != Constants.TRADE_STATUS_BUFEN && !BeiDongDealedFlag)
                    {
                        // The row is latched before PingCangZhuDong runs. It stays latched even
                        // when PingCangZhuDong returns early or marks the close as failed.
                        // isPingZhuDongAutoTimer makes the close use TimerPingCangBeyondNum.
                        BeiDongDealedFlag = true;//单腿的平仓不能控制连续挂单
                        isPingZhuDong = true;
                        isPingZhuDongAutoTimer = true;
                        PingCangZhuDong();

                    }
                    else if (status == Constants.TRADE_STATUS_BUFEN && !BeiDongDealedFlag)
                    {
                        //如果是部分成交了，则下了主动腿剩余部分平仓的时候就会触发
                        BeiDongDealedFlag = true;//单腿的平仓不能控制连续挂单
                    }
                }
                //杀死定时器
                if (timer_PingCang != null)
                {
                    timer_PingCang.Stop();
                    timer_PingCang.Dispose();
                    timer_PingCang = null;
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 定时执行，用来定时平仓被动腿
        /// </summary>
        /// <param name="secondes"></param>
        public void TaskTimePingCang(int secondes)
        {

            try
            {
                // Arms the close timer with the same replace-then-create pattern and the same
                // interval rules.
                mainWin.Dispatcher.BeginInvoke(new Action(() =>
                {

                    if (timer_PingCang != null)
                    {
                        timer_PingCang.Stop();
                        timer_PingCang.Dispose();
                        timer_PingCang = null;
                    }

                    timer_PingCang = new System.Windows.Forms.Timer();
                    timer_PingCang.Interval = secondes * 1000;
                    timer_PingCang.Enabled = true;
                    timer_PingCang.Tick += new EventHandler(timer_TaskTimePingCang);
                    timer_PingCang.Start();

                }));

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 主动腿撤单以后触发主动腿重下命令
        /// </summary>
        public void ReorderZhuDong()
        {
            // Places the active leg again after its cancel, for this row's unfilled quantity. The
            // price comes from the passive legs' book through calZhuDongOrderPrice (two legs) or
            // calZhuDongOrderPrice2 (three legs). It returns silently when the strategy row, the
            // window or a needed quote is missing.
            try
            {
                if (strategyWeituoInfo == null || mainWin == null)
                {
                    return;
                }
                StockInfo stockInfoStrategy = mainWin.getStockInfoByCode(strategyWeituoInfo.code);
                if (stockInfoStrategy == null)
                {
                    return;
                }
                StrategyCombination strategy = stockInfoStrategy.strategyInfo;
                // selfList[0] is treated as the active leg and selfList[1] and [2] as passive
                // legs. A strategy with fewer than two entries throws here, and the catch only
                // logs it.
                StrategyDetailDef sdfZhudong = strategy.selfList[0];
                int num = Utils.PaseInt(tradeNumber) - Utils.PaseInt(okNumber);
                decimal price = decimal.Zero;
                StockInfo stockInfo = mainWin.getStockInfoByCode(strategy.selfList[1].code);
                StockInfo stockInfoZhudong = mainWin.getStockInfoByCode(strategy.selfList[0].code);
                if (stockInfo == null || stockInfoZhudong == null)
                {
                    return;
                }
                decimal currPriceMax = decimal.Zero;
                decimal deepPrice = decimal.Zero;
                //被动腿使用自己的最优价格
                if (isSafeOrder && strategy.selfList.Count > 1)
                {
                    // With isSafeOrder, the passive reference price is pushed safeDeep ticks away
                    // from the best quote; for example, safeDeep 2 and tick 0.5 give a deepPrice
                    // of 1.0.
                    deepPrice = strategy.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo));
                }

                // A buy row uses the passive bid minus deepPrice and a sell row uses the passive
                // ask plus deepPrice. Both price-type groups give the same result, and a
                // priceTypeDetailType outside the eight listed leaves currPriceMax at 0. For
                // example, bid 3200 with deepPrice 1.0 gives 3199.
                if (buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    if (strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI
                        || strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2
                        || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                        || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                    {
                        currPriceMax = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice)) - deepPrice;
                    }
                    else if (strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU
                        || strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                        || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU
                        || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                    {
                        currPriceMax = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice)) - deepPrice;
                    }
                }
                else
                {
                    if (strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI
                        || strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2
                        || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                        || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                    {
                        currPriceMax = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice)) + deepPrice;
                    }
                    else if (strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU
                        || strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                        || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU
                        || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                    {
                        currPriceMax = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice)) + deepPrice;
                    }
                }
                if (strategy.selfList.Count == 2)
                {
                    stockInfoZhudong.calZhuDongOrderPrice(ref price, strategyWeituoInfo, strategy, currPriceMax, stockInfoZhudong, buySale);
                }
                else if (strategy.selfList.Count == 3)
                {
                    // The third leg goes through the same steps with its own safeDeep and tick
                    // size, giving currPriceMax2 for calZhuDongOrderPrice2.
                    StockInfo stockInfo3 = mainWin.getStockInfoByCode(strategy.selfList[2].code);
                    decimal currPriceMax2 = decimal.Zero;
                    decimal deepPrice2 = decimal.Zero;
                    //被动腿使用自己的最优价格
                    if (isSafeOrder && strategy.selfList.Count > 2)
                    {
                        deepPrice2 = strategy.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfo3));
                    }

                    if (buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        if (strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI
                            || strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2
                            || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                            || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                        {
                            currPriceMax2 = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo3.buyPrice)) - deepPrice2;
                        }
                        else if (strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU
                            || strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                            || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU
                            || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                        {
                            currPriceMax2 = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo3.buyPrice)) - deepPrice2;
                        }
                    }
                    else
                    {
                        if (strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI
                            || strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_ZHUJIANBEI2
                            || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI
                            || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_ZHUCHUBEI2)
                        {
                            currPriceMax2 = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo3.salePrice)) + deepPrice2;
                        }
                        else if (strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU
                            || strategy.priceTypeDetailType == Constants.PRICETYPE_CHAJIA_BEIJIANZHU2
                            || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU
                            || strategy.priceTypeDetailType == Constants.PRICETYPE_BIJIA_BEICHUZHU2)
                        {
                            currPriceMax2 = Utils.PaseDecimal(Utils.getMarketHideData(stockInfo3.salePrice)) + deepPrice2;
                        }
                    }
                    stockInfoZhudong.calZhuDongOrderPrice2(ref price, strategyWeituoInfo, strategy, currPriceMax, currPriceMax2, stockInfoZhudong, buySale);
                }

                // For direct orders, the computed price is widened by priceTolerance ticks of the
                // active leg, upward for buys and downward for sells. For example, 1500.0 with
                // tolerance 2 and tick 0.2 gives 1500.4 for a buy. A zero tolerance leaves the
                // price unchanged.
                if (isDirectOrder)
                {
                    if (sdfZhudong != null && sdfZhudong.priceTolerance != decimal.Zero)
                    {
                        if (buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            price = price + sdfZhudong.priceTolerance * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoZhudong));
                        }
                        else
                        {
                            price = price - sdfZhudong.priceTolerance * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoZhudong));
                        }
                    }
                }

                // The order is sent with a null passive row, and the log records the inputs behind
                // the price: tolerance, passive quotes, safe depth, tick and the strategy formula.
                mainWin.do_order_for_selfstrategy(stockInfoStrategy, stockInfoStrategy.strategyInfo, sdfZhudong, strategyWeituoInfo, price,
                    num, null, false, true, false, null);
                mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "主动腿撤单后再下单：合约=" + code + ";买卖=" + buySale + ";价格=" + price + ";数量=" + num
                    + ";容忍度=" + sdfZhudong.priceTolerance + ";行情买价="
                    + stockInfo.buyPrice + ";行情卖价=" + stockInfo.salePrice
                    + ";安全深度=" + sdfZhudong.safeDeep + ";最小跳点=" + stockInfo.minPriceChange
                    + ";策略公式=" + stockInfoStrategy.strategyInfo.price);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 平仓主动腿单子，平仓有两种情况：1、被动腿下单失败；2、被动腿有一部分成交（熔断等情况出现时）
        /// </summary>
        public void PingCangZhuDong()
        {
            // Closes the active leg against this passive row. It builds a new opposite-side limit
            // row sized from this row's unfilled quantity and lists it under the strategy row. It
            // then sends the row on a background task, or records it as failed when trading is not
            // possible.
            try
            {
                if (zhudongWeituoInfo == null || strategyWeituoInfo == null || mainWin == null)
                {
                    return;
                }

                WeiTuoInfo weituo = this;
                WeiTuoInfo weituoZhudong = zhudongWeituoInfo;
                StockInfo stockInfoZhudong = mainWin.getStockInfoByCode(weituoZhudong.code);

                StockInfo strategyInfo = mainWin.getStockInfoByCode(strategyWeituoInfo.code);
                //平仓的委托实体创建
                WeiTuoInfo weituoPingcang = new WeiTuoInfo();
                // The new row is flagged with ZhuDongPingCangFlag and linked to the same strategy
                // row. Name, currency and exchange fields are copied only when the active leg's
                // quote exists.
                weituoPingcang.ZhuDongPingCangFlag = true;
                weituoPingcang.strategyWeituoInfo = strategyWeituoInfo;
                if (stockInfoZhudong != null)
                {
                    weituoPingcang.name = stockInfoZhudong.name;
                    weituoPingcang.currencyNo = stockInfoZhudong.currencyNo;
                    weituoPingcang.currencyName = stockInfoZhudong.currencyName;
                    //设置交易地址
                    weituoPingcang.tradeAddress = stockInfoZhudong.jiaoyisuo_name;
                    weituoPingcang.jiaoyisuo_code = stockInfoZhudong.jiaoyisuo;
                }
                weituoPingcang.code = weituoZhudong.code;
                //平仓订单的策略ID和用于区分的订单编号
                weituoPingcang.strategyId = weituoZhudong.strategyId + ";" + weituoZhudong.orderNo + ";0";
                // The local-number source depends on whether jiaoyisuo_code, copied above only
                // when the quote exists, counts as inner.
                if (Utils.isInnerContractNew(weituoPingcang.jiaoyisuo_code))
                {
                    weituoPingcang.localNo = mainWin.getLocalNo_Inner() + Constants.endLocalNo;
                }
                else
                {
                    weituoPingcang.localNo = mainWin.getLocalNo();
                }
                weituoPingcang.status = Constants.TRADE_STATUS_YIQINGQIU;
                weituoPingcang.cellFontColor = Utils.getStatusColor(weituoZhudong.status);
                // The direction is the reverse of the active order, so a buy is closed with a sell
                // and the other way round.
                if (weituoZhudong.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    weituoPingcang.buySale = Constants.TRADE_BUYSALE_SALE;
                }
                else
                {
                    weituoPingcang.buySale = Constants.TRADE_BUYSALE_BUY;
                }
                weituoPingcang.cellFontColor2 = Utils.getBuySaleFontColor(weituoPingcang.buySale);
                // The close size converts this row's unfilled passive quantity into active units
                // using the legs' configured quantities, then rounds it with Utils.ChinaRound to 0
                // places. For example, 4 unfilled with active quantity 1 and passive quantity 2
                // gives 2. A missing detail or a zero passive quantity throws here, and the catch
                // logs it.
                StrategyDetailDef zhudngsdfPingcnag = strategyInfo.strategyInfo.selfList.FirstOrDefault(p => p.orderType == Constants.MODAL_ZHUDONG);
                StrategyDetailDef beidongsdfPingcnag = strategyInfo.strategyInfo.selfList.FirstOrDefault(p => p.orderType == Constants.MODAL_BEIDONG);
                decimal zhudongOkNumVsBeidongNum = (Utils.PaseDecimal(weituo.tradeNumber) - Utils.PaseDecimal(weituo.okNumber)) * Utils.PaseDecimal(zhudngsdfPingcnag.quantity.ToString())
                    / Utils.PaseDecimal(beidongsdfPingcnag.quantity.ToString());
                weituoPingcang.tradeNumber = ((int)Utils.ChinaRound(zhudongOkNumVsBeidongNum, 0)).ToString();
                // When the converted size is 0 or exceeds strategyWeituoInfo.zhudongFilledNum, no
                // close row is listed or sent. The strategy data is refreshed from this row
                // instead, and the latch is left as it was.
                if (zhudongOkNumVsBeidongNum == decimal.Zero
                    || Utils.PaseInt(weituoPingcang.tradeNumber) > strategyWeituoInfo.zhudongFilledNum)
                {
                    mainWin.updateStrategyOrderDataByDetailWeiTuoInfo(this);
                    return;
                }

                // The close is always a limit order valid for the day, with fillType "1" and
                // priceType derived from the order type name.
                weituoPingcang.orderType = Constants.TRADE_ORDERTYPE_LIMIT;
                weituoPingcang.priceType = Utils.getOrderTypeByName(weituoPingcang.orderType);
                weituoPingcang.fillType = "1";
                weituoPingcang.validDate = Constants.VALIDATE_TODAY;
                weituoPingcang.headerFontColor = mainWin.other_brush_font_header;
                weituoPingcang.headerBackColor = mainWin.other_brush_back_header;
                weituoPingcang.dataFontColor = mainWin.other_brush_font_data;
                weituoPingcang.dataBackColor = mainWin.other_brush_back_data;
                weituoPingcang.okNumber = "0";
                StrategyCombination scStrategy = mainWin.strategySelfDefineList.FirstOrDefault(p => p.fKeyId == weituo.strategyWeituoInfo.strategyId);
                // The ticks beyond the market default to 5. TimerPingCangBeyondNum applies when
                // the close comes from the timer and manualPingZhuDongBeyondNum otherwise, in both
                // cases only when the strategy and the leg detail are found. For example, a buy
                // close at ask 4000 with tick 1 and 5 ticks is priced at 4005.
                int countBetondNum = 5;
                if (scStrategy != null)
                {
                    StrategyDetailDef sdf = scStrategy.selfList.FirstOrDefault(p => p.code == weituo.code);
                    if (sdf != null)
                    {
                        if (weituo.isPingZhuDongAutoTimer)
                        {
                            countBetondNum = Utils.PaseInt(sdf.TimerPingCangBeyondNum);
                        }
                        else
                        {
                            countBetondNum = Utils.PaseInt(scStrategy.manualPingZhuDongBeyondNum);
                        }
                    }
                }
                string priceHandle = "0";
                if (weituoPingcang.buySale == Constants.TRADE_BUYSALE_BUY)
                {
                    priceHandle = (Utils.PaseDecimal(Utils.getMarketHideData(stockInfoZhudong.salePrice)) + Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoZhudong)) * countBetondNum).ToString();
                }
                else
                {
                    priceHandle = (Utils.PaseDecimal(Utils.getMarketHideData(stockInfoZhudong.buyPrice)) - Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoZhudong)) * countBetondNum).ToString();
                }
                // On inner contracts the price is replaced by maxAddPrice or minReducePrice when
                // present. Which one is chosen follows the close order's buySale, and the exchange
                // test uses this row's jiaoyisuo_code.
                if (Utils.isInnerContractNew(weituo.jiaoyisuo_code))//内盘取最大最小值
                {
                    if (weituoPingcang.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        if (!Utils.isNull(stockInfoZhudong.maxAddPrice))
                        {
                            priceHandle = Utils.getMarketHideData(stockInfoZhudong.maxAddPrice);
                        }
                    }
                    else
                    {
                        if (!Utils.isNull(stockInfoZhudong.minReducePrice))
                        {
                            priceHandle = Utils.getMarketHideData(stockInfoZhudong.minReducePrice);
                        }
                    }
                }
                // The price text is formatted to the active contract's number of decimals, as
                // given by getMoneyDotLength.
                weituoPingcang.tradePrice = Utils.getFormatMoney_DotLenOld(priceHandle, mainWin.getMoneyDotLength(stockInfoZhudong));
                CommonClassLib.NetInfo net = null;
                bool broken = true;
                // Inner contracts go through the inner session while InnerTradeFlag is false.
                // Without a logged-in inner user, the row is marked TRADE_STATUS_ZHILING_FAIL and
                // is not sent. Otherwise it gets a fresh inner local number, the inner account and
                // TRADE_KAIPING_PINGCANG, which changes to TRADE_KAIPING_PINGJIN for "SHFE".
                if (Utils.isInnerContractNew(stockInfoZhudong.jiaoyisuo) && !mainWin.InnerTradeFlag)
                {
                    if (Utils.isNull(mainWin.currentUserInner))
                    {
                        weituoPingcang.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        weituoPingcang.cellFontColor = Utils.getStatusColor(weituoPingcang.status);
                        weituoPingcang.responseInfo = "没有登录内盘不能交易";
                        broken = false;
                    }
                    weituoPingcang.localNo = mainWin.getLocalNo_Inner() + Constants.endLocalNo;
                    weituoPingcang.accountNo = mainWin.currentUserInner;
                    weituoPingcang.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                    if (weituoPingcang.jiaoyisuo_code == "SHFE")
                    {
                        weituoPingcang.addReduce = Constants.TRADE_KAIPING_PINGJIN;
                    }

                    weituoPingcang.cellFontColor3 = Utils.getAddReduceColor(weituoPingcang.addReduce);
                }
                else
                {
                    // Other contracts fail in the same way when the user is frozen or the
                    // front-server link is missing or down. Even then, the packet is built and the
                    // row is indexed by localNo in weituoDataDicLocal; an existing entry with the
                    // same number is kept.
                    if (mainWin.isUserFrozenFlag || mainWin.frontServerConnectionObj == null
                        || mainWin.frontServerConnectionObj.connection_status == Constants.TRADE_NETSTATUS_FAIL) //该用户冻结了或者连接服务器断开了，指令只能为0
                    {
                        weituoPingcang.status = Constants.TRADE_STATUS_ZHILING_FAIL;
                        weituoPingcang.cellFontColor = Utils.getStatusColor(weituoPingcang.status);
                        weituoPingcang.responseInfo = "该用户当前不能交易";
                        broken = false;
                    }
                    net = mainWin.generateOrderInfoByWeituoInfo(weituoPingcang);
                    if (!mainWin.weituoDataDicLocal.ContainsKey(weituoPingcang.localNo))
                    {
                        mainWin.weituoDataDicLocal.TryAdd(weituoPingcang.localNo, weituoPingcang);
                    }
                }
                // Dispatcher.Invoke blocks until the row has been inserted at the top of the
                // strategy row's children on the UI thread, so the row is listed before sending
                // starts. The lock is taken on the list itself.
                mainWin.Dispatcher.Invoke(new Action(() =>
                {
                    lock (strategyWeituoInfo.WeiTuoDataList)
                    {
                        strategyWeituoInfo.WeiTuoDataList.Insert(0, weituoPingcang);
                    }
                }));
                // broken is true when sending is allowed. The row is latched, then the send runs
                // on a Task, so this method returns without waiting for it. Inner rows go to
                // frontServerConnectionObj_CITT.PlaceOrder, all others to SendData with the packet
                // built above. A failed row is reported through
                // updateStrategyOrderDataByDetailWeiTuoInfo instead.
                if (broken)
                {
                    BeiDongDealedFlag = true;//单腿的平仓不能控制连续挂单
                    Task task = new Task(() =>
                    {
                        if (Utils.isInnerContractNew(weituoPingcang.jiaoyisuo_code) && !mainWin.InnerTradeFlag)
                        {
                            mainWin.frontServerConnectionObj_CITT.PlaceOrder(weituoPingcang);
                        }
                        else
                        {
                            mainWin.SendData(net);//下单
                        }
                    });
                    task.Start();
                    mainWin.errorMsgLog.log(LogLevel.IMPORTANT, "主动平仓触发：code=" + weituoPingcang.code + ";orderPrice=" + weituoPingcang.tradePrice + ";orderNum=" + weituoPingcang.tradeNumber + ";localNo=" + weituoPingcang.localNo + ";buysale=" + weituoPingcang.buySale + ";currPrice=" + stockInfoZhudong.currPrice + ";buyPrice=" + stockInfoZhudong.buyPrice + ";salePrice=" + stockInfoZhudong.salePrice);
                }
                else
                {
                    mainWin.updateStrategyOrderDataByDetailWeiTuoInfo(weituoPingcang);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="ex"></param>
        private void logException(Exception ex)
        {
            // Does nothing while mainWin is null, so exceptions from a row with no window attached
            // are dropped.
            if (mainWin != null)
                mainWin.logException(ex);
        }
        /// <summary>
        /// Evaluates this strategy row against current quotes and places its active leg when one of
        /// three tests passes: the limit crosses the strategy quote, the computed price reaches
        /// currentPriceMax, or the price falls inside the mainRange band. stockInfo is the strategy
        /// instrument, and its strategyInfo.selfList lists the legs.
        /// </summary>
        public void triggerOrder(StockInfo stockInfo)
        {
            try
            {
                // Nothing runs while mainWin.loadDataFlag is set, and hasStartTriggerFlag blocks
                // re-entry. Every exit after the flag is set must clear it, as the early returns,
                // the normal end and the catch all do; otherwise this row would never trigger
                // again.
                if (mainWin.loadDataFlag)
                {
                    return;
                }
                //防止控件死锁
                if (hasStartTriggerFlag)
                {
                    return;
                }
                else
                {
                    hasStartTriggerFlag = true;
                }
                WeiTuoInfo tuo = this;
                // With triggerZhuDongFlag false, the method only clears the re-entry flag. All
                // three leg quotes must exist before any price is computed.
                if (tuo.triggerZhuDongFlag)
                {

                    StockInfo stockInfoZhudong = mainWin.getStockInfoByCode(stockInfo.strategyInfo.selfList[0].code);
                    StockInfo stockInfoBeidong = mainWin.getStockInfoByCode(stockInfo.strategyInfo.selfList[1].code);
                    StockInfo stockInfoBeidong2 = null;
                    //确保所有的行情都有
                    if (stockInfoBeidong == null || stockInfoZhudong == null)
                    {
                        hasStartTriggerFlag = false;
                        return;
                    }
                    if (stockInfo.strategyInfo.selfList.Count == 3)
                    {
                        stockInfoBeidong2 = mainWin.getStockInfoByCode(stockInfo.strategyInfo.selfList[2].code);
                        if (stockInfoBeidong2 == null)
                        {
                            hasStartTriggerFlag = false;
                            return;
                        }
                    }
                    decimal ratio = decimal.Zero;
                    decimal currentPriceMax = decimal.Zero;
                    decimal orderPrice = decimal.Zero;
                    int num = 0;
                    bool applySupport = false;//主动腿是否应用最小成交量设置
                    // The active quantity is the unfilled strategy count times the active leg's
                    // per-combination quantity, capped by the strategy's maxNum when that is
                    // positive. For example, 10 ordered, 4 done and quantity 2 give 12, and a
                    // maxNum of 5 cuts it to 5.
                    int orderNum = (int)((Utils.PaseInt(tuo.tradeNumber) - Utils.PaseInt(tuo.okNumber)) * stockInfo.strategyInfo.selfList[0].quantity);//订单数量*每组合数
                    int maxNum = stockInfo.strategyInfo.maxNum;//此处只看策略单的设置，不看用户账户里面的，因为没有对接z_gateway
                    if (maxNum > 0)
                    {
                        orderNum = orderNum >= maxNum ? maxNum : orderNum;
                    }
                    num = orderNum;//下单的最终数量，也是被动腿平仓时数量的主动腿的基数
                    // The passive quantity scales by the ratio of the legs' quantities and is
                    // rounded. numBeidongTemp then converts it into SuportQuantity units and
                    // rounds any fraction up. For example, numBeidong 3, SuportQuantity 5 and
                    // quantity 2 give 7.5, which is raised to 8.5 and truncated to 8.
                    int numBeidong = (int)Utils.ChinaRound(orderNum * stockInfo.strategyInfo.selfList[1].quantity / stockInfo.strategyInfo.selfList[0].quantity, 0);
                    //支持最小数量计算,把数量取下一个支持数量，目前存在取整以后数量不够的情况，所以此处的数量会用作数量的最小基数
                    decimal numBeidongTemp = (numBeidong * stockInfo.strategyInfo.selfList[1].SuportQuantity) / stockInfo.strategyInfo.selfList[1].quantity;
                    if (numBeidongTemp % decimal.One > decimal.Zero)
                        numBeidongTemp = numBeidongTemp + decimal.One;
                    int numBeidongBase = (int)numBeidongTemp;


                    int numBeidong2 = 0;
                    decimal numBeidongBase2Temp = decimal.Zero;
                    int numBeidongBase2 = 0;
                    // The third leg gets the same scaled quantity and the same round-up into
                    // SuportQuantity units.
                    if (stockInfo.strategyInfo.selfList.Count == 3)
                    {
                        numBeidong2 = (int)Utils.ChinaRound(orderNum * stockInfo.strategyInfo.selfList[2].quantity / stockInfo.strategyInfo.selfList[0].quantity, 0);
                        //支持最小数量计算,把数量取下一个支持数量，目前存在取整以后数量不够的情况，所以此处的数量会用作数量的最小基数
                        numBeidongBase2Temp = (numBeidong2 * stockInfo.strategyInfo.selfList[2].SuportQuantity) / stockInfo.strategyInfo.selfList[2].quantity;
                        if (numBeidongBase2Temp % decimal.One > decimal.Zero)
                            numBeidongBase2Temp = numBeidongBase2Temp + decimal.One;
                        numBeidongBase2 = (int)numBeidongBase2Temp;
                    }

                    decimal sellPrice = decimal.Zero;
                    decimal sellPrice2 = decimal.Zero;
                    string buyOrSale = "";//策略组合买卖方向，供下单问题使用
                    // setBasePrice or setBasePrice2 fills currentPriceMax, sellPrice (the passive
                    // reference price), buyOrSale and ratio by reference, and the rest of the
                    // method works from those values.
                    if (stockInfo.strategyInfo.selfList.Count == 2)
                    {
                        stockInfo.setBasePrice(tuo, stockInfo.strategyInfo, stockInfoZhudong,
                           stockInfoBeidong, ref currentPriceMax, ref sellPrice, ref buyOrSale, ref ratio);
                    }
                    else if (stockInfo.strategyInfo.selfList.Count == 3)
                    {
                        stockInfo.setBasePrice2(tuo, stockInfo.strategyInfo, stockInfoZhudong,
                        stockInfoBeidong, stockInfoBeidong2, ref currentPriceMax, ref sellPrice, ref sellPrice2,
                        ref buyOrSale, ref ratio);
                    }
                    if (tuo.orderType == Constants.TRADE_ORDERTYPE_LIMIT)
                    {

                        bool zhudongCanTrigger = false;
                        bool zhudongCanTrigger2 = false;
                        // This is the depth check on the passive leg. The book side read depends
                        // on the row's direction and the active leg's SaleBuy: matching directions
                        // read the passive bid side, opposite directions the ask side. A leg
                        // passes when no SuportQuantity is set on either leg, or when the shown
                        // volume reaches the passive SuportQuantity. Otherwise, if safeDeep is
                        // set, sellPrice moves safeDeep ticks deeper and applySupport is set. A
                        // SuportQuantity on the active leg alone never passes.
                        if (tuo.buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            if (stockInfo.strategyInfo.selfList[0].SaleBuy == Constants.TRADE_BUYSALE_BUY)
                            {
                                if (stockInfo.strategyInfo.selfList[0].SuportQuantity != 0 || stockInfo.strategyInfo.selfList[1].SuportQuantity != 0)
                                {
                                    if (stockInfo.strategyInfo.selfList[1].SuportQuantity != 0)
                                    {
                                        if (Utils.PaseInt(Utils.getMarketHideData(stockInfoBeidong.buyNumber)) >= stockInfo.strategyInfo.selfList[1].SuportQuantity)//挂单量大于等于计算出来的数量
                                        {
                                            zhudongCanTrigger = true;
                                        }
                                    }
                                    if (!zhudongCanTrigger && stockInfo.strategyInfo.selfList[1].SuportQuantity != 0 && stockInfo.strategyInfo.selfList[1].safeDeep != 0) //挂单量小于计算出来的数量，且不是不明单
                                    {
                                        // For example, passive bid 3200 with depth 3, below a
                                        // SuportQuantity of 5, plus safeDeep 2 and tick 1, gives a
                                        // sellPrice of 3198.
                                        decimal sellPriceNew = Utils.PaseDecimal(Utils.getMarketHideData(stockInfoBeidong.buyPrice)) - stockInfo.strategyInfo.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoBeidong));
                                        sellPrice = sellPriceNew;
                                        zhudongCanTrigger = true;
                                        applySupport = true;
                                    }
                                }
                                else
                                {
                                    zhudongCanTrigger = true;
                                }
                                // The third leg is checked the same way into zhudongCanTrigger2
                                // and sellPrice2, and it passes outright when it has no
                                // SuportQuantity.
                                if (stockInfo.strategyInfo.selfList.Count == 3 && stockInfo.strategyInfo.selfList[2].SuportQuantity != 0)
                                {
                                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfoBeidong2.buyNumber)) >= stockInfo.strategyInfo.selfList[2].SuportQuantity)//挂单量大于等于计算出来的数量
                                    {
                                        zhudongCanTrigger2 = true;
                                    }
                                    if (!zhudongCanTrigger2 && stockInfo.strategyInfo.selfList[2].SuportQuantity != 0 && stockInfo.strategyInfo.selfList[2].safeDeep != 0) //挂单量小于计算出来的数量，且不是不明单
                                    {
                                        decimal sellPriceNew = Utils.PaseDecimal(Utils.getMarketHideData(stockInfoBeidong2.buyPrice)) - stockInfo.strategyInfo.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoBeidong2));
                                        sellPrice2 = sellPriceNew;
                                        zhudongCanTrigger2 = true;
                                        applySupport = true;
                                    }
                                }
                                else
                                {
                                    zhudongCanTrigger2 = true;
                                }
                            }
                            else if (stockInfo.strategyInfo.selfList[0].SaleBuy == Constants.TRADE_BUYSALE_SALE)
                            {
                                if (stockInfo.strategyInfo.selfList[0].SuportQuantity != 0 || stockInfo.strategyInfo.selfList[1].SuportQuantity != 0)
                                {
                                    if (stockInfo.strategyInfo.selfList[1].SuportQuantity != 0)
                                    {
                                        if (Utils.PaseInt(Utils.getMarketHideData(stockInfoBeidong.saleNumber)) >= stockInfo.strategyInfo.selfList[1].SuportQuantity)//挂单量大于等于计算出来的数量
                                        {
                                            zhudongCanTrigger = true;
                                        }
                                    }
                                    if (!zhudongCanTrigger && stockInfo.strategyInfo.selfList[1].SuportQuantity != 0 && stockInfo.strategyInfo.selfList[1].safeDeep != 0) //挂单量小于计算出来的数量，且不是不明单
                                    {
                                        // On the ask side the move is upward; for example, ask
                                        // 3201 with safeDeep 2 and tick 1 gives 3203.
                                        decimal sellPriceNew = Utils.PaseDecimal(Utils.getMarketHideData(stockInfoBeidong.salePrice)) + stockInfo.strategyInfo.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoBeidong));
                                        sellPrice = sellPriceNew;
                                        zhudongCanTrigger = true;
                                        applySupport = true;
                                    }
                                }
                                else
                                {
                                    zhudongCanTrigger = true;
                                }
                                if (stockInfo.strategyInfo.selfList.Count == 3 && stockInfo.strategyInfo.selfList[2].SuportQuantity != 0)
                                {
                                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfoBeidong2.saleNumber)) >= stockInfo.strategyInfo.selfList[2].SuportQuantity)//挂单量大于等于计算出来的数量
                                    {
                                        zhudongCanTrigger2 = true;
                                    }
                                    if (!zhudongCanTrigger2 && stockInfo.strategyInfo.selfList[2].SuportQuantity != 0 && stockInfo.strategyInfo.selfList[2].safeDeep != 0) //挂单量小于计算出来的数量，且不是不明单
                                    {
                                        decimal sellPriceNew = Utils.PaseDecimal(Utils.getMarketHideData(stockInfoBeidong2.salePrice)) + stockInfo.strategyInfo.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoBeidong2));
                                        sellPrice2 = sellPriceNew;
                                        zhudongCanTrigger2 = true;
                                        applySupport = true;
                                    }
                                }
                                else
                                {
                                    zhudongCanTrigger2 = true;
                                }
                            }
                        }
                        else if (tuo.buySale == Constants.TRADE_BUYSALE_SALE)
                        {
                            // Sell rows mirror the buy branch with the book sides swapped, so a
                            // sell row with a buying active leg reads the passive ask.
                            if (stockInfo.strategyInfo.selfList[0].SaleBuy == Constants.TRADE_BUYSALE_BUY)
                            {
                                if (stockInfo.strategyInfo.selfList[0].SuportQuantity != 0 || stockInfo.strategyInfo.selfList[1].SuportQuantity != 0)
                                {
                                    if (stockInfo.strategyInfo.selfList[1].SuportQuantity != 0)
                                    {
                                        if (Utils.PaseInt(Utils.getMarketHideData(stockInfoBeidong.saleNumber)) >= stockInfo.strategyInfo.selfList[1].SuportQuantity)//挂单量大于等于计算出来的数量
                                        {
                                            zhudongCanTrigger = true;
                                        }
                                    }
                                    if (!zhudongCanTrigger && stockInfo.strategyInfo.selfList[1].SuportQuantity != 0 && stockInfo.strategyInfo.selfList[1].safeDeep != 0) //挂单量小于计算出来的数量，且不是不明单
                                    {
                                        decimal sellPriceNew = Utils.PaseDecimal(Utils.getMarketHideData(stockInfoBeidong.salePrice)) + stockInfo.strategyInfo.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoBeidong));
                                        sellPrice = sellPriceNew;
                                        zhudongCanTrigger = true;
                                        applySupport = true;
                                    }
                                }
                                else
                                {
                                    zhudongCanTrigger = true;
                                }
                                if (stockInfo.strategyInfo.selfList.Count == 3 && stockInfo.strategyInfo.selfList[2].SuportQuantity != 0)
                                {
                                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfoBeidong2.saleNumber)) >= stockInfo.strategyInfo.selfList[2].SuportQuantity)//挂单量大于等于计算出来的数量
                                    {
                                        zhudongCanTrigger2 = true;
                                    }
                                    if (!zhudongCanTrigger2 && stockInfo.strategyInfo.selfList[2].SuportQuantity != 0 && stockInfo.strategyInfo.selfList[2].safeDeep != 0) //挂单量小于计算出来的数量，且不是不明单
                                    {
                                        decimal sellPriceNew = Utils.PaseDecimal(Utils.getMarketHideData(stockInfoBeidong2.salePrice)) + stockInfo.strategyInfo.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoBeidong2));
                                        sellPrice2 = sellPriceNew;
                                        zhudongCanTrigger2 = true;
                                        applySupport = true;
                                    }
                                }
                                else
                                {
                                    zhudongCanTrigger2 = true;
                                }
                            }
                            else if (stockInfo.strategyInfo.selfList[0].SaleBuy == Constants.TRADE_BUYSALE_SALE)
                            {
                                if (stockInfo.strategyInfo.selfList[0].SuportQuantity != 0 || stockInfo.strategyInfo.selfList[1].SuportQuantity != 0)
                                {
                                    if (stockInfo.strategyInfo.selfList[1].SuportQuantity != 0)
                                    {
                                        if (Utils.PaseInt(Utils.getMarketHideData(stockInfoBeidong.buyNumber)) >= stockInfo.strategyInfo.selfList[1].SuportQuantity)//挂单量大于等于计算出来的数量
                                        {
                                            zhudongCanTrigger = true;
                                        }
                                    }
                                    if (!zhudongCanTrigger && stockInfo.strategyInfo.selfList[1].SuportQuantity != 0 && stockInfo.strategyInfo.selfList[1].safeDeep != 0) //挂单量小于计算出来的数量，且不是不明单
                                    {
                                        decimal sellPriceNew = Utils.PaseDecimal(Utils.getMarketHideData(stockInfoBeidong.buyPrice)) - stockInfo.strategyInfo.selfList[1].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoBeidong));
                                        sellPrice = sellPriceNew;
                                        zhudongCanTrigger = true;
                                        applySupport = true;
                                    }
                                }
                                else
                                {
                                    zhudongCanTrigger = true;
                                }
                                if (stockInfo.strategyInfo.selfList.Count == 3 && stockInfo.strategyInfo.selfList[2].SuportQuantity != 0)
                                {
                                    if (Utils.PaseInt(Utils.getMarketHideData(stockInfoBeidong2.buyNumber)) >= stockInfo.strategyInfo.selfList[2].SuportQuantity)//挂单量大于等于计算出来的数量
                                    {
                                        zhudongCanTrigger2 = true;
                                    }
                                    if (!zhudongCanTrigger2 && stockInfo.strategyInfo.selfList[2].SuportQuantity != 0 && stockInfo.strategyInfo.selfList[2].safeDeep != 0) //挂单量小于计算出来的数量，且不是不明单
                                    {
                                        decimal sellPriceNew = Utils.PaseDecimal(Utils.getMarketHideData(stockInfoBeidong2.buyPrice)) - stockInfo.strategyInfo.selfList[2].safeDeep * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoBeidong2));
                                        sellPrice2 = sellPriceNew;
                                        zhudongCanTrigger2 = true;
                                        applySupport = true;
                                    }
                                }
                                else
                                {
                                    zhudongCanTrigger2 = true;
                                }
                            }

                        }
                        // & binds tighter than ||, so this reads as either two legs with the
                        // passive leg passing, or three legs with both passive legs passing. With
                        // plain booleans, & evaluating both sides changes nothing.
                        if (stockInfo.strategyInfo.selfList.Count == 2 & zhudongCanTrigger || stockInfo.strategyInfo.selfList.Count == 3 & zhudongCanTrigger & zhudongCanTrigger2)
                        {
                            if (stockInfo.strategyInfo.selfList.Count == 2)
                            {
                                // The active order price is derived from the passive reference
                                // sellPrice, plus sellPrice2 for three legs, after any safeDeep
                                // adjustment made above.
                                stockInfo.calZhuDongOrderPrice(ref orderPrice, tuo, stockInfo.strategyInfo, sellPrice, stockInfoZhudong, buyOrSale);
                            }
                            else if (stockInfo.strategyInfo.selfList.Count == 3)
                            {
                                stockInfo.calZhuDongOrderPrice2(ref orderPrice, tuo, stockInfo.strategyInfo, sellPrice, sellPrice2, stockInfoZhudong, buyOrSale);
                            }
                            bool orderFlag = false;//如果下单则此处为true，1是限价到价下单，2是限价价格变动下单
                            if (tuo.buySale == Constants.TRADE_BUYSALE_BUY)
                            {
                                // First test: if the row's limit already crosses the strategy
                                // instrument's own quote (a buy at or above its ask, a sell at or
                                // below its bid), the active leg is placed at once at the computed
                                // price.
                                if (Utils.PaseDecimal(tuo.tradePrice) >= Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice)))//如果限价比当前的卖价还高或者和现行的卖价一样高，则不会带来成交风险成交风险
                                {
                                    stockInfo.do_order(stockInfo, stockInfo.strategyInfo, stockInfo.strategyInfo.selfList[0], tuo, orderPrice, num, null, applySupport, true, "", "");
                                    orderFlag = true;
                                }
                            }
                            else
                            {
                                if (Utils.PaseDecimal(tuo.tradePrice) <= Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice)))//如果限价比当前的卖价还低或者和现行的买价相等则不会带来成交风险
                                {
                                    stockInfo.do_order(stockInfo, stockInfo.strategyInfo, stockInfo.strategyInfo.selfList[0], tuo, orderPrice, num, null, applySupport, true, "", "");
                                    orderFlag = true;
                                }
                            }
                            if (!orderFlag)//如果不是直接以市价下单
                            {
                                // Second test: the computed price has reached currentPriceMax in
                                // the buyOrSale direction, meaning at or above it for buys and at
                                // or below it otherwise.
                                if (buyOrSale == Constants.TRADE_BUYSALE_BUY)
                                {
                                    if (orderPrice >= currentPriceMax)
                                    {
                                        orderFlag = true;
                                    }
                                }
                                else
                                {
                                    if (orderPrice <= currentPriceMax)
                                    {
                                        orderFlag = true;
                                    }
                                }
                                if (orderFlag)
                                {
                                    stockInfo.do_order(stockInfo, stockInfo.strategyInfo, stockInfo.strategyInfo.selfList[0], tuo, orderPrice, num, null, applySupport, true, "", "");
                                }
                            }

                            if (!orderFlag)//如果不是直接以市价下单也没有下单则可能是由于价格变动情况的下单
                            {
                                // Third test, only with a nonzero mainRange: the order is placed
                                // when orderPrice lies within ratio plus or minus mainRange
                                // active-leg ticks, and the band bounds are passed along with
                                // false. For example, ratio 100, mainRange 3 and tick 0.5 give a
                                // band from 98.5 to 101.5.
                                if (stockInfo.strategyInfo.selfList[0].mainRange != 0)
                                {
                                    decimal currMaxPrice = decimal.Zero;
                                    decimal currMinPrice = decimal.Zero;
                                    currMaxPrice = ratio + stockInfo.strategyInfo.selfList[0].mainRange * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoZhudong));//最大偏差价格
                                    currMinPrice = ratio - stockInfo.strategyInfo.selfList[0].mainRange * Utils.PaseDecimal(Utils.getMinPriceChange(stockInfoZhudong));
                                    if (orderPrice <= currMaxPrice && orderPrice >= currMinPrice)
                                    {
                                        orderFlag = true;
                                    }
                                    if (orderFlag)
                                    {
                                        stockInfo.do_order(stockInfo, stockInfo.strategyInfo, stockInfo.strategyInfo.selfList[0], tuo, orderPrice, num, null, applySupport, false,
                                            currMinPrice.ToString(), currMaxPrice.ToString());
                                    }
                                }
                            }


                        }

                    }
                    else if (tuo.orderType == Constants.TRADE_ORDERTYPE_MARKET)
                    {
                        // Market rows order at currentPriceMax as soon as the strategy quote has a
                        // positive ask (for a buy) or bid (for a sell). No depth is checked, so
                        // applySupport is still false here.
                        orderPrice = currentPriceMax;
                        if (tuo.buySale == Constants.TRADE_BUYSALE_BUY)
                        {
                            if (Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.salePrice)) > decimal.Zero)
                            {
                                stockInfo.do_order(stockInfo, stockInfo.strategyInfo, stockInfo.strategyInfo.selfList[0], tuo, orderPrice, num, null, applySupport, true, "", "");

                            }
                        }
                        else if (tuo.buySale == Constants.TRADE_BUYSALE_SALE)
                        {
                            if (Utils.PaseDecimal(Utils.getMarketHideData(stockInfo.buyPrice)) > decimal.Zero)
                            {
                                stockInfo.do_order(stockInfo, stockInfo.strategyInfo, stockInfo.strategyInfo.selfList[0], tuo, orderPrice, num, null, applySupport, true, "", "");
                            }
                        }
                    }

                }
                // Reached on every non-throwing path past the guards, clearing the re-entry flag
                // so the next quote update can evaluate the row.
                hasStartTriggerFlag = false;
            }
            catch (Exception ex)
            {
                // The catch logs through mainWin.logException and then clears the flag, so a
                // failed evaluation does not block later triggers.
                mainWin.logException(ex);
                hasStartTriggerFlag = false;
            }
        }
    }
}
