/*
 * Holds the state of the main trading window as fields of the partial MainWindow class, plus its
 * constructor. The fields cover config and layout file paths, two-level string dictionaries filled
 * from INI files, IPv4 socket objects for the front and market servers, reconnect budgets,
 * load-progress flags, and the lists and dictionaries that feed the order, fill, holding and
 * market grids. Field initializers run before the constructor body, so every path, list and
 * counter here exists before InitializeComponent is called. The two local order counters for
 * conditions and profit/loss settings start at the construction day as yyyyMMdd followed by 0001,
 * which is that date number times 10000 plus 1. The constructor checks an IsUpdate flag in
 * config\serverset.ini. If an update is pending it downloads and launches update2.exe and closes
 * the window, and on every path that does not throw it then builds the keyboard map.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CybeRa.common;
using CybeRa.bean;
using CommonClassLib;
using System.Collections.ObjectModel;
using System.IO;
using System.Diagnostics;
using AuthCommon;
using ClassLibrarySocket;
using System.Windows.Media;
using ActivityLibraryComFunction;
using System.ComponentModel;
using CommonFunction;
using System.Collections.Concurrent;
using System.Windows.Documents;
using System.Net.Sockets;
using System.Windows.Forms.Integration;
using WpfPicture;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region attribute
        public string lastVersion = "";
        public bool isZuoYouModel = false;//非盘口交易模式，报盘和点差由中间服务器计算发送，系统不使用
        public bool isOptionContractLoaded = false;//期权合约列表是否已下载到本地
        public string versionName = "";
        /// <summary>
        /// All four switches start true, so each feature they name is on until something sets it
        /// false.
        /// </summary>
        public bool useInnerLoginAdvanceSetFlag = true;
        public bool useCTPAPIFlag = true;
        public bool useOurInnerMarketServerFlag = true;
        public bool useUpperTraderInnerMarketServerFlag = true;

        public bool InnerTradeFlag=false;

        //测试环境开关
        public bool IsMoNiFlag = true;

        /// <summary>
        /// Starts false, so no message-server connection is assumed at construction.
        /// </summary>
        private bool isMessageConnect = false;

        /// <summary>
        /// A dedicated lock object for msgMarketData below. The plain Dictionary does not support
        /// concurrent writers, so any code that touches it from more than one thread has to enter
        /// this lock.
        /// </summary>
        private object lockMsgData = new object();

        /// <summary>
        /// Maps a string key to a list of strings. Unlike the ConcurrentDictionary fields in this
        /// class, it has no built-in synchronization.
        /// </summary>
        private Dictionary<string, List<string>> msgMarketData = new Dictionary<string, List<string>>();

        //A系统账户登录后，是否正在获取数据，获取完成前界面按钮不能使用
        private bool isLoad = true;

        /// <summary>
        /// Zero-based column positions in the market grid, one per displayed quantity. The numbers
        /// are not in name order: open is 14, low is 15 and high is 16. Positions 11 and 17 to 20
        /// have no field here. Changing the grid's column layout means updating these values
        /// together.
        /// </summary>
        public int columnIndex_currPrice = 5;
        public int columnIndex_currNumber = 6;
        public int columnIndex_buyPrice = 7;
        public int columnIndex_buyNumber = 8;
        public int columnIndex_salePrice = 9;
        public int columnIndex_saleNumber = 10;
        public int columnIndex_upDown = 12;
        public int columnIndex_upDownPercent = 13;
        public int columnIndex_high = 16;
        public int columnIndex_low = 15;
        /// <summary>
        /// minReducePrice sits at 22 and maxAddPrice at 21, so the lower bound is to the right of
        /// the upper bound in the grid.
        /// </summary>
        public int columnIndex_minReducePrice = 22;
        public int columnIndex_maxAddPrice = 21;
        public int columnIndex_open = 14;

        /// <summary>
        /// Selection state for the market view. The tab starts at index 0, the exchange is empty,
        /// and -1 for the contract means that no row is selected yet.
        /// </summary>
        public int currSelectedTab = 0;
        public string currSelectedExchange = "";
        public int currSelectedContract = -1;
        /// <summary>
        /// Row height in device-independent pixels.
        /// </summary>
        public int rowHeight = 22;

        /// <summary>
        /// Keyed order records for the inner market. A ConcurrentDictionary allows concurrent reads
        /// and writes from several threads without an external lock.
        /// </summary>
        public ConcurrentDictionary<string, WeiTuoInfo> weituoDataDicInner = new ConcurrentDictionary<string, WeiTuoInfo>();
       
        /// <summary>
        /// This is relative to the process working directory, while the next path is built under
        /// selfSetting.
        /// </summary>
        public string frontServerSetInnerFile = "./config/frontserver_inner.ini";
        /// <summary>
        /// selfSetting appears in instance field initializers, so it must be a static member,
        /// because a C# instance initializer cannot read instance fields. Paths built from it are
        /// fixed once, when the window object is created.
        /// </summary>
        public string selfDefineFrontServerSetInnerFile = selfSetting + "\\config\\InnerServerConfig.ini";

        //内盘
        private string ColumnDisplayFile_ZiJinInner = selfSetting + "\\config\\columns_zijinInner.cfg";
        private string ColumnOrderFile_ZiJinInner = selfSetting + "\\config\\columns_zijinInner_set.cfg";
        private string ColumnWidthFile_ZiJinInner = selfSetting + "\\config\\columns_zijinInner_width.cfg";
        /// <summary>
        /// Each grid has the same pattern: a display file, an order file and a width file under
        /// selfSetting\config, and a flag that starts false. The ZiJinInner and ChiCang_inner sets
        /// are the two inner-market grids.
        /// </summary>
        private bool ColumnOrderAndWidthSetFlag_ZiJinInner = false;

        private string ColumnDisplayFile_ChiCang_inner = selfSetting + "\\config\\columns_chicang_inner.cfg";
        private string ColumnOrderFile_ChiCang_inner = selfSetting + "\\config\\columns_chicang_inner_set.cfg";
        private string ColumnWidthFile_ChiCang_inner = selfSetting + "\\config\\columns_chicang_inner_width.cfg";
        private bool ColumnOrderAndWidthSetFlag_ChiCang_inner = false;
        

        /// <summary>
        /// Two-level string dictionaries for inner front-server settings. The second holds the
        /// user-defined variant, read from selfDefineFrontServerSetInnerFile.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> frontConfig_inner = new Dictionary<string, Dictionary<string, string>>();
        
        public Dictionary<string, Dictionary<string, string>> frontConfig_inner_selfDefine = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Inner-market fills, order responses and cancel responses that are queued for later
        /// application to the holdings and order grids.
        /// </summary>
        public List<ChengJiaoDetailInfo> waitUpdateChiCangChengJiaoDetailInfoListInner = new List<ChengJiaoDetailInfo>();
        public List<OrderResponseInfo> waitUpdateWeituoInfoOrderResponseInfoListInner = new List<OrderResponseInfo>();
        public List<NetInfo> waitUpdateWeituoInfoCancelResponseInfoListInner = new List<NetInfo>();

        /// <summary>
        /// Starting value of the inner local sequence, six digits from the outset.
        /// </summary>
        public int localCurrentNumber_Inner = 100000;

        /// <summary>
        /// Trading-time information, created empty at construction.
        /// </summary>
        public TradeTimeInfo TradeDateTime = new TradeTimeInfo();
        public string LastContractUpdateDay = "";

        public string minOrderRequestId = "";

        /// <summary>
        /// Upper bound of 50 on the order records loaded in one batch.
        /// </summary>
        public int MaxLoadOrderDataQuantity = 50;

        public string cpuId = "";
        
        public string frontPort = "";

        public bool showLMETimeFlag = false;

        /// <summary>
        /// Order-detail grid selection state. An index of -1 and a null row both mean that no
        /// earlier row has been recorded yet.
        /// </summary>
        public bool isWeiTuoDetailDoubleClick = false;
        public bool isWeiTuoDetailSelectChanged = false;
        public int weituoOldSelectedIndex = -1;
        public DataGridRow weituoOldSelectedRow = null;

        /// <summary>
        /// Orders that belong to strategies, held apart from the single-contract order lists.
        /// </summary>
        public List<WeiTuoInfo> strategyAllOrderList = new List<WeiTuoInfo>();

        /// <summary>
        /// Candidate market and front servers, each paired with a string that records the server
        /// currently in use. The strings start empty, meaning no server has been chosen.
        /// </summary>
        public List<ServerInfo> marketServerList = new List<ServerInfo>();

        public string currMarketServer = "";

        public string currFrontServer = "";

        public List<ServerInfo> frontServerList = new List<ServerInfo>();

        /// <summary>
        /// One refresh flag per grid. All start false, meaning no refresh is pending.
        /// nextRequestCommandCode starts empty.
        /// </summary>
        public bool isFrushWeituoDataList = false;
        public bool isFrushFilledDataList = false;
        public bool isFrushHoldDataList = false;
        public bool isFrushHoldDataListInner = false;
        public bool isFrushAccountDataList = false;
        public bool isFrushConditionDataList = false;
        public string nextRequestCommandCode = "";

        /// <summary>
        /// Each market-data counter has an Old twin, which lets the count received between two
        /// snapshots be taken as a difference. For example, 1250 now against 1000 at the last
        /// snapshot gives 250. These are int counters, so they wrap to negative past 2,147,483,647
        /// in unchecked arithmetic.
        /// </summary>
        public int receivedMarketDataNum = 0;
        public int receivedMarketDataNumOld = 0;

        public int receivedMarketDataNumOption = 0;
        public int receivedMarketDataNumOldOption = 0;

        public int receivedMarketDataNumInner = 0;
        public int receivedMarketDataNumOldInner = 0;

        /// <summary>
        /// Starts false and is meant to be true only while the application is shutting down.
        /// </summary>
        public bool isClosing = false;//当前是否正在退出系统

        /// <summary>
        /// Empty until an order mode has been remembered.
        /// </summary>
        private string oldOrderModal = "";//记住上次下单按钮确认前选择的下单方式，处理FOK、FAK完全成交和部分成交的问题！

        public bool onCheckUpdateFlag = false;//是否执行检查更新操作

        /// <summary>
        /// Both start true, matching their comments: true is the first-use state for each server
        /// link.
        /// </summary>
        public bool needReconnecFlag_FrontServer = true;//程序刚启动，第一公连接交易服务器成功而使用中被断开，需要系统自动重连，而不是手工点击链接按钮，needReconnecFlag_FrontServer=true表示第一次使用；
        public bool needReconnecFlag_MarketServer = true;//程序刚启动，第一公连接行情服务器成功而使用中被断开，需要系统自动重连，而不是手工点击链接按钮，needReconnecFlag_MarketServer=true表示第一次使用；
        

        /// <summary>
        /// Captured when the window object is constructed, before the constructor body runs.
        /// </summary>
        System.DateTime startTime = System.DateTime.Now;

        /// <summary>
        /// Null until the announcement window is created.
        /// </summary>
        private MsgWin msgWin = null;//公告窗口

        /// <summary>
        /// 查找指定合约是返回
        /// </summary>
        public bool isFindContractReturnFlag = false;

        /// <summary>
        /// 是否需要执行完成登录成功事件后,重新加载各类数据，仅第一次登录和系统断线重连后使用，需要重新加载数据
        /// </summary>
        public bool needLoadDataFlag = true;

        //各种数据是否已加载
        public bool receivedFlag_Login = false;
        /// <summary>
        /// Like receivedFlag_Login above, these 16 flags start false, one per kind of loaded data,
        /// so the load progress of each kind can be checked separately.
        /// </summary>
        public bool receivedFlag_Version = false;
        public bool receivedFlag_Exchange = false;
        public bool receivedFlag_Contract = false;
        public bool receivedFlag_Strategy = false;
        public bool receivedFlag_StrategyDetail = false;
        public bool receivedFlag_Currency = false;
        public bool receivedFlag_Plate = false;
        public bool receivedFlag_ActiveOption = false;
        public bool receivedFlag_TradeTime = false;
        public bool receivedFlag_Account = false;
        public bool receivedFlag_Hold = false;
        public bool receivedFlag_YingSun = false;
        public bool receivedFlag_Condition = false;
        public bool receivedFlag_Filled = false;
        public bool receivedFlag_Order = false;

        /// <summary>
        /// 加载各种信息时如果通讯出错了，系统会提示，但是提示一次就行了，不要让他每次都提示
        /// loadDataErrorNoticeFlag=true表示第一次出错时已经提示过了，后面的错误只在日志里记录，不进行提示
        /// </summary>
        public bool loadDataErrorNoticeFlag = false;

        /// <summary>
        /// Starts false, so no market request is pending at construction.
        /// </summary>
        public bool needRequestMarket = false;

        /// <summary>
        /// Both timers are System.Windows.Forms.Timer, which raise Tick through the thread's
        /// message loop, so handlers run on the UI thread. Both are null until created.
        /// </summary>
        System.Windows.Forms.Timer timer_Responce = null;//请求queue执行定时器
        System.Windows.Forms.Timer timer_AutoClose = null;//自动关闭定时器


        /// <summary>
        /// A default TimeSpan is zero, so all three time marks start at 00:00:00 until assigned.
        /// </summary>
        public TimeSpan popBeginTime = new TimeSpan();//请求要发送的时间
        public TimeSpan requestTime = new TimeSpan();//请求要发送的时间
        public TimeSpan receiveDataTime = new TimeSpan();//请求要发回的时间

        /// <summary>
        /// The retry count starts at 0 and the received flag starts false. requestCommandCode is
        /// empty until a queued request sets it.
        /// </summary>
        public int requestAgainTimes = 0;//自动再请求的次数
        public bool requestReceivedFlag = false;//请求返回标志
        public string requestCommandCode = "";//请求的交易代码，在requestTradeDataBackCommon_Queue方法中设置

        #endregion

        #region 行情数据上下左右滚动时使用的左右键
        //左键
        public bool hangqingLeftMouseDownFlag = false;
        /// <summary>
        /// Mouse-button state for scrolling the market grid with the arrow area. The ScrollViewer
        /// is null until it is looked up.
        /// </summary>
        public bool hangqingLeftMouseUpFlag = false;
        public ScrollViewer hangqingScrollViewer = null;
        #endregion

        #region weituolist变量定义
        /// <summary>
        /// Order-view working lists. freshGuadanFlag starts false.
        /// </summary>
        public List<AccountInfo> orderAccountInfoList = new List<AccountInfo>();//委托中各个账户对象的整体
        public List<OrderStatusInfo> orderStatusInfoList = new List<OrderStatusInfo>();//最新的委托数据源
        public List<OrderStatusInfo> waitUpdateChicangInfoList = new List<OrderStatusInfo>();//需要更新持仓数据的委托源数据信息
        public bool freshGuadanFlag = false;//委托中的刷新软件设置标志
        #endregion

        #region 盈损变量定义
        /// <summary>
        /// Holdings that get automatic profit/loss and break-even refresh, together with the
        /// settings whose update failed.
        /// </summary>
        public List<WeiTuoInfo> yingsunWeiTuoInfoList = new List<WeiTuoInfo>();//需要自动刷新盈损、保本数据的持仓
        public List<YingSunResponseInfo> yingsunSetFailList = new List<YingSunResponseInfo>();//盈损设置失败的持仓对象
        #endregion

        #region 成交变量-暂时保留，为了兼容原有的程序使用
        /// <summary>
        /// Fill details summed into per-hour totals.
        /// </summary>
        public List<ChengJiaoDetailInfo> filledToTotalDataList = new List<ChengJiaoDetailInfo>();//由小时级成交详细数据汇总为以小时为界限的成交汇总数据
        #endregion

        #region 资金变量
        /// <summary>
        /// Four decimal places for currency values. With a fixed-point format of this length, 12.5
        /// would appear as 12.5000.
        /// </summary>
        public int moneyDotLen = 4;//币种显示的小数位数
        #endregion

        #region 交易服务器重连改造
        //交易服务器重连相关变量-我代码中的主服务器和备份服务器是来自配置文件的frontserverset.ini文件中的frontserver中主服务器和备份服务器，为了与原有逻辑兼容
        public int canReconnectNum_Front = 2;//主服务器可重连次数
        /// <summary>
        /// Front-server retry budgets. A primary allows 2 attempts and a backup allows 2 more, so 4
        /// tries at most if both budgets are used up. The used counts start at 0.
        /// </summary>
        public int reconnectedNum_Front = 0;//主服务器已重连次数
        public int canBackupReconnectNum_Front = 2;//备份主服务器可重连次数
        public int backupReconnectedNum_Front = 0;//备份主服务器已重连次数
       
        //行情服务器重连相关变量-我代码中的主服务器和备份服务器是来自配置文件的marketserverset.ini文件中的marketserver中主服务器和备份服务器，为了与原有逻辑兼容
        public int canReconnectNum_Market = 10;//主服务器可重连次数
        /// <summary>
        /// Market-server retry budgets. The primary allows 10 attempts and the backup 5, so 15
        /// tries at most if both budgets are used. The used counts start at 0.
        /// </summary>
        public int reconnectedNum_Market = 0;//主服务器已重连次数
        public int canBackupReconnectNum_Market = 5;//备份主服务器可重连次数
        public int backupReconnectedNum_Market = 0;//备份主服务器已重连次数

        /// <summary>
        /// Both start false, so the first failure of each server type can still be reported to the
        /// user.
        /// </summary>
        public bool frontServerFailNoticed = false;//交易服务器连接失败是否已经通知过用户
        public bool marketServerFailNoticed = false;//行情服务器连接失败是否已经通知过用户
        #endregion

        #region 接收到的请求等待队列
        #endregion

        /// <summary>
        /// Empty version string, with a loaded flag of false, until version data arrives.
        /// </summary>
        public string version = "";//系统版本号
        public bool versionDataLoaded = false;//系统版本是否已加载

        #region 三类消息数据
        /// <summary>
        /// Person and system messages are plain lists. The public and combined lists raise change
        /// notifications: ObservableCollection for WPF binding and BindingList for WinForms
        /// binding. A bound WPF collection has to be changed on its dispatcher thread.
        /// </summary>
        public List<ZDMessage> personMsgList = new List<ZDMessage>();
        public List<ZDMessage> systemMsgList = new List<ZDMessage>();
        public ObservableCollection<ZDMessage> publicMsgList = new ObservableCollection<ZDMessage>();

        public BindingList<ZDMessage> msgList = new BindingList<ZDMessage>();
        public BindingList<ZDMessage> LatestMsgList = new BindingList<ZDMessage>();
        #endregion

        #region 公共消息
        /// <summary>
        /// Public message scrolling state. The index -1 means that no message has been shown yet.
        /// publicMsgInitStr is the blank lead-in, 5 messages are shown together, and each step
        /// moves by 1 space.
        /// </summary>
        private int publicMsgIndex = -1;//公共消息索引
        private string publicMsgInitStr = "                                                                           ";//公共消息待滚动的初始空白字符串
        private int publicMsgNum = 5;//一次显示多少个公共消息
        private int publicMsgStep = 1;//公共消息每次滚动多少个空格
        #endregion

        #region 新改造的双交易服务器请求数据时间消耗监控变量
        /// <summary>
        /// Each mark is the current local time stored as ticks in a TimeSpan. Subtracting two such
        /// values gives the elapsed time between them. All three start at construction time.
        /// </summary>
        private TimeSpan receiveTime = new TimeSpan(DateTime.Now.Ticks);
        private TimeSpan orderTime = new TimeSpan(DateTime.Now.Ticks);
        private TimeSpan cancelTime = new TimeSpan(DateTime.Now.Ticks);
        /// <summary>
        /// Starts true, so timing entries are written to the log by default.
        /// </summary>
        private bool isWriteTimeLog = true;
        #endregion

        #region
        /// <summary>
        /// Starts false.
        /// </summary>
        private bool ChiCangDetailOrderFlag = false;
        #endregion

        #region 盘口行情配置参数
        /// <summary>
        /// Config path for the market depth display, under selfSetting.
        /// </summary>
        public string ShowFiveFile = selfSetting + "\\config\\showfive.ini";
        #endregion

        #region 是否对配置文件等Ini文件进行解密
        /// <summary>
        /// Starts true, so INI files are treated as encrypted and need decrypting unless this is
        /// cleared.
        /// </summary>
        public bool needDecrypt = true;
        #endregion

        #region 各类配置字段定义
        /// <summary>
        /// ServerSetFile is user-specific under selfSetting. CompanySetFile is fixed to the
        /// application base directory, so it does not depend on the working directory the way the
        /// "./config" paths do.
        /// </summary>
        public string ServerSetFile = selfSetting + "\\config\\serverset.ini";
        public string CompanySetFile = AppDomain.CurrentDomain.BaseDirectory + "config\\companyset.ini";//系统配置文件，从更新包中copy，而来，而不是从设置界面保存，只读即可，不进行保存！
        /// <summary>
        /// Every config dictionary maps an outer string key to an inner string-to-string map, and
        /// each starts empty. The self* variants pair with a non-self one that has the same stem.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> frontConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> marketConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> msgConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> UserSelfParamSetConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> serversetConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> selfServersetConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> marketHistoryConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> companyConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> loglevelConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> showFiveConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> defaultHeightConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> selfDefaultHeightConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> xiadanConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> selfXiadanConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> selfInnerServerConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> fenggeConfig = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> selfFenggeConfig = new Dictionary<string, Dictionary<string, string>>();
        #endregion

        #region 盈损条件单
        /// <summary>
        /// 盈损委托编号，每天从YYYYMMDD0001开始，且通过读取以前委托中最大数判断开始序号
        /// </summary>
        public Int64 maxYingSunLocalNo = long.Parse(Utils.getCurrentDate("yyyyMMdd") + "0001");


        /// <summary>
        /// 条件委托编号，每天从YYYYMMDD0001开始，且通过读取以前条件委托委托中最大数判断开始序号
        /// </summary>
        public Int64 maxConditionLocalNo = long.Parse(Utils.getCurrentDate("yyyyMMdd") + "0001");

        /// <summary>
        /// 参数file没有使用！
        /// </summary>
        public string file = "";

        /// <summary>
        /// 每隔5秒去判断是否触发了条件委托或者盈损设置
        /// </summary>
        private int heartStepSeconds = 5;//每隔5秒去判断是否触发了条件委托或者盈损设置
        /// <summary>
        /// Used with heartStepSeconds = 5. When the current time minus this mark reaches 5 seconds,
        /// a check is due and the mark is reset. It starts at construction time, so the first check
        /// is at least 5 seconds later.
        /// </summary>
        private TimeSpan lastTime = new TimeSpan(DateTime.Now.Ticks);//最后一次检测是否触发盈损或条件委托的时间，每次进行检测以后都刷新，用来控制每间隔多少秒检测一次，heartStepSeconds用来控制每间隔几秒，这个保存最后一次检测时间

        /// <summary>
        /// 智能自动撤单相关
        /// </summary>
        private List<WeiTuoInfo> autoCancelList = new List<WeiTuoInfo>();//自动撤单的队列
        /// <summary>
        /// Orders waiting for their cancel response. The two wait flags start false.
        /// </summary>
        private List<WeiTuoInfo> waitEndCancelOrderList = new List<WeiTuoInfo>();//等待响应完成的撤单请求
        /// <summary>
        /// A zero TimeSpan, the same as baseTime, marks that no automatic cancel has run yet.
        /// </summary>
        private TimeSpan lastAutoCancelTime = new TimeSpan(0, 0, 0);//上一次自动已经撤单时间，默认为初始化时间：0,0,0
        private bool waitEndCancelFlag = false;//是否等待响应完成
        private bool waitEndDoQuickFlag = false;//快速撤改单是否等待响应完成

        /// <summary>
        /// 一键平仓
        /// </summary>
        private List<WeiTuoInfo> cancelAllDataList = new List<WeiTuoInfo>();//一键平仓队列
        /// <summary>
        /// Starts false, meaning no one-key close request is waiting for a response.
        /// lastCancelAllTime starts at zero, the same as baseTime.
        /// </summary>
        private bool waitEndCancelAllFlag = false;//一键平仓请求是否等待响应完成
        private TimeSpan lastCancelAllTime = new TimeSpan(0, 0, 0);//一键平仓上一次执行完的最后时间，默认为初始化时间：0,0,0

        /// <summary>
        /// 默认的时间，默认为初始化时间：0,0,0
        /// </summary>
        private TimeSpan baseTime = new TimeSpan(0, 0, 0);

        /// <summary>
        /// 该用户是否被冻结确认窗口已经确认过（每次冻结只需要一次确认即可，别的交易会报错
        /// </summary>
        public bool isUserFrozenFlag = false;//用户被冻结标志

        /// <summary>
        /// 网络状态正常标志-由评测AE的网络连接状态监视服务返回，如果不正常中间服务器不会提供行情数据！
        /// </summary>
        public bool NetworkAliveFlag = true;

        /// <summary>
        /// 从前置收到交易数据执行失败时向用户通知的消息
        /// </summary>
        private string Do_TradeData_Exception_MSG = "交易数据出现异常，将自动关闭与交易服务器的连接，请重新登录系统或者重新连接交易服务器！";
        /// <summary>
        /// 交易数据出现异常，将自动关闭与交易服务器的连接，请重新登录系统或者重新连接交易服务器！
        /// 系统配置文件：本地参数设置，改为业务员要求的内容
        /// 数据响应是否对某个错误类型进行提示，仅上次，后面系统提示的错误只在日志中记录，不再向用户提示，没有输入内容则所有错误进行提示
        /// </summary>
        private bool Do_TradeData_Exception_NoticeFlag = true;

        /// <summary>
        /// 从前置收到交易数据执行失败是否自动关闭系统
        /// </summary>
        private bool Do_TradeData_Exception_ExitFlag = false;

        #endregion

        #region
        /// <summary>
        /// 断线重连后，是否需要重新加载交易数据，如果没有交易数据变化则不需要重新加载，节省系统资源，加快软件反应速度！
        /// </summary>
        public bool needReloadTradeData = false;
        #endregion

        #region 控制KRX行情是否重连标志
        /// <summary>
        /// Starts false, so no KRX market reconnect is in progress at construction.
        /// </summary>
        private bool reconnectingMarketServer_KRX = false;

        /// <summary>
        /// 实时行情，用户如果断线需要重新连接时会用到该变量！
        /// </summary>
        public bool reconnectingMarketServer_CME = false;
        #endregion

        #region 交易提示音
        /// <summary>
        /// Sound file paths relative to the working directory. The alarm path is public and the
        /// other three are private to the window.
        /// </summary>
        public string alarmSoundFile = "./sound/alarm.wav";//报警音乐文件
        private string orderedSoundFile = "./sound/ordered.wav";//委托成功音乐文件
        private string filledSoundFile = "./sound/filled.wav";//委托成交音乐文件
        private string canceledSoundFile = "./sound/canceled.wav";//撤单音乐文件
        #endregion


        /// <summary>
        /// 静态常量定义
        /// </summary>
        public string baseCurrencyNo = "BASE";//基础货币码值
        /// <summary>
        /// Currency code for the exchange named in the comment, kept next to baseCurrencyNo "BASE".
        /// </summary>
        private string hongkongCurrencyNo = "HKD-HKFE";//港交所的基础货币吗值
        /// <summary>
        /// Board and active-option lists, both empty until the corresponding data is loaded.
        /// </summary>
        public List<PlateCommodityInfo> plateList = new List<PlateCommodityInfo>();//盘口列表
        public List<ActiveOptionInfo> activeOptionList = new List<ActiveOptionInfo>();//交易所列表

        /// <summary>
        /// Local cache paths for the contract lists, one for futures and one for options, relative
        /// to the working directory.
        /// </summary>
        private string HeYueAllListFile = "./config/List_Contract_All.cfg";//从交易服务器获取的合约对象文件
        public string HeYueAllListFileOption = "./config/List_Contract_All_Option.cfg";//从交易服务器获取的合约对象文件（期权）


        /// <summary>
        /// 账户列表
        /// </summary>
        private List<ClientInfo> clientInfoL = null;//系统所有账户及账户组对象列表

        /// <summary>
        /// 移动持仓中的合约到行情中
        /// </summary>
        public bool startReceiveMarketDataFlag = false;

        /// <summary>
        /// 持仓明细数据
        /// </summary>
        public List<HoldDetailResponseInfo> holdDetailList = new List<HoldDetailResponseInfo>();

        #region 行情列表
        /// <summary>
        /// Placeholder text for an empty market cell.
        /// </summary>
        public string spaceString = "-";
        /// <summary>
        /// Rows of the market grid. needShowGridLine starts true. The depth and hidden-price
        /// displays both start off.
        /// </summary>
        public List<CybeRa.bean.DataGridInfo> hangqingInfoList = new List<CybeRa.bean.DataGridInfo>();//行情列表
        public bool needShowFivePrice = false;//是否显示五档盘口
        public bool needShowGridLine = true;//是否显示中线
        public bool needShowHidePrice = false;//是否显示预埋价

        /// <summary>
        /// Both are empty until a contract is traded. currSelectedIndex is -1, meaning that no row
        /// is remembered.
        /// </summary>
        public string currContractName = "";
        public string currMaiMai = "";

        public int currSelectedIndex = -1;//记录当前交易的索引，用于直接将光标移动到该行

        #region 各种颜色
        /// <summary>
        /// The four style files are numbered 1 to 4 by their comments.
        /// </summary>
        public string fenggeFile_heibai = "./config/fengge_heibai.ini";//1黑白
        public string fenggeFile_lan = "./config/fengge_lan.ini";//2蓝白
        public string fenggeFile_lv = "./config/fengge_lv.ini";//3绿白
        public string fenggeFile_hui = "./config/fengge_hui.ini";//4灰白
        #endregion

        /// <summary>
        /// Header row data for the market grid, created empty.
        /// </summary>
        public StockInfo hangqingHeaderDataInfo = new StockInfo();
        #endregion

        #region 交易所选择
        /// <summary>
        /// The old and current exchange indexes both start at -1, meaning that none is chosen.
        /// </summary>
        private int jiaoyisuoOldIndex = -1;
        private int jiaoyisuoCurrIndex = -1;
        #endregion

        #region 日志相关
        /// <summary>
        /// Module and class names passed to the logger.
        /// </summary>
        public string modalName = "交易客户端";
        public string className = "MainWindow";
        #endregion

        /// <summary>
        /// Caps the number of market tabs shown at 11.
        /// </summary>
        private int maxHangQingTabListNum = 11;//新版本的系统，行情的TabControl只能具体显示11个选项卡列表

        /// <summary>
        /// Starts false. When true, the code waits until every subscription failure response has
        /// returned.
        /// </summary>
        public bool mustWaitFailMsgBack = false;//等待订阅行情的响应全部返回

        /// <summary>
        /// Starts false, meaning no queued request is being processed.
        /// </summary>
        public bool queueOnDoingFlag = false;
        /// <summary>
        /// 退出系统但不提示
        /// </summary>
        public bool exitNoNoticeFlag = false;

        /// <summary>
        /// 退出前先保存各种数据
        /// </summary>
        public bool exitSaveDataFlag = true;

        /// <summary>
        /// scrollScrollChanged后的事件处理函数中，如果当前是在界面初始化的执行相应的处理，否则什么也不做，这个用来控制是否界面初始化使用
        /// initScrollChangeDoing时为了订阅行情：在点击选项卡数据对应的命令已发送、数据列表已经过滤、成交和委托行情匹配中、等待前置服务器返回响应数据这段过程中，不允许滚动行情，否则数据会跳，而且不好进行处理！
        /// </summary>
        public bool scrollChangeFlag = false;//true表示当前正在界面初始化，不能滚动行情

        /// <summary>
        /// 将接收到的关键数据保存到本地
        /// </summary>
        private string receivedLogFile = "./data/receivedLog.txt";
        /// <summary>
        /// A counter for entries written to receivedLogFile, starting at 0.
        /// </summary>
        private int receiveNum = 0;

        #region 交易所列表文件
        /// <summary>
        /// Exchange list cache path, relative to the working directory.
        /// </summary>
        private string JiaoYiSuoListFile = "./config/list_jiaoysuo.cfg";
        #endregion
        /// <summary>
        /// 小面板的合约报价保存到此文件中
        /// </summary>
        private string CarryListFile = "./config/list_TradeCarry.cfg";

        /// <summary>
        /// 可用合约列表写入此文件
        /// </summary>
        private string UseContractFile = "./config/list_UseContract_all.cfg";

        /// <summary>
        /// The market grid is not made shorter than 100 pixels.
        /// </summary>
        private double hangqingMinHeight = 100.0;

        /// <summary>
        /// 行情下面的判断是否需要调整行情表格高度使用的变量
        /// </summary>
        private double oldRow0Height = 0;
        /// <summary>
        /// The previous row heights and window height all start at 0, so the first size comparison
        /// always sees a change.
        /// </summary>
        private double oldRow1Height = 0;
        private double oldRow2Height = 0;
        private double oldWindowHeight = 0;


        /// <summary>
        /// 收盘价格合约数据临时文件
        /// </summary>
        public List<HeYueInfo> closePriceDataList = new List<HeYueInfo>();


        /// <summary>
        /// 委托成交列表数据
        /// </summary>
        public List<OrderResponseInfo> orderedDataList = new List<OrderResponseInfo>();
        /// <summary>
        /// Fill responses, held next to orderedDataList.
        /// </summary>
        public List<FilledResponseInfo> filledDataList = new List<FilledResponseInfo>();

        /// <summary>
        /// 主窗体大小发生变化
        /// </summary>
        private bool sizeChangeStartFlag = false;

        #region

        /// <summary>
        /// 交易前置服务器文件地址或者ip:port地址
        /// </summary>
        public string frontServerSetFile = "./config/frontserver.ini";

        /// <summary>
        /// FTP服务器参数文件(用来下载系统更新程序)
        /// </summary>
        public string ftpServerSetFile = "./config/frontserver.ini";

        /// <summary>
        /// 行情的ip:port地址.
        /// </summary>
        public string marketServerSetFile = "./config/Market.ini";

        /// <summary>
        /// 公告服务器文件地址
        /// </summary>
        public string msgServerSetFile = "./config/msgserver.ini";

        /// <summary>
        /// 公告服务器文件地址
        /// </summary>
        public string marketHistoryServerSetFile = "./config/msgserver_market.ini";

        /// <summary>
        /// 系统配置文件：本地参数设置
        /// </summary>
        public string serverSetFile = "./config/serverset.ini";

        /// <summary>
        /// This path uses forward slashes, which Windows file APIs accept just as they accept
        /// backslashes.
        /// </summary>
        public string selfServerSetFile = selfSetting + "/config/serverset.ini";

        /// <summary>
        /// Starts false.
        /// </summary>
        public bool isUseMarketServer = false;

        /// <summary>
        /// 是否已登录且成功！
        /// </summary>
        public bool hasLogin = false;


        #region 交易前置服务器
        //识别当前全局正在使用的是哪台交易服务器，如果已经连接到交易服务器将采用IP:PORT地址相同的LinkInfo中的外围系统对象
        private TcpClient clientTcp = new TcpClient(AddressFamily.InterNetwork);
        /// <summary>
        /// A further set of front reconnect budgets: 3 for the primary and 3 for the backup, with
        /// used counts starting at 0. These are separate from the _Front counters above.
        /// </summary>
        public int frontCanReconnectNum = 3;
        public int frontBackUpCanReconnectNum = 3;
        public int frontReconnectedNum = 0;
        public int frontBackUpReconnectedNum = 0;
        #endregion

        #region 行情服务器
        /// <summary>
        /// The socket is created as IPv4 when the window is constructed. A TcpClient cannot be
        /// reconnected once it has been closed, so a new connection needs a new instance.
        /// </summary>
        public TcpClient marketTcp = new TcpClient(AddressFamily.InterNetwork);
        /// <summary>
        /// Open market connections, one object per link.
        /// </summary>
        public List<CybeRa.common.TcpConnectionObj> marketConnectionList = new List<CybeRa.common.TcpConnectionObj>();
        /// <summary>
        /// All market request strings start empty, meaning no subscription has been sent yet.
        /// </summary>
        private string currMarketRequestStr = "";//当前行情请求的合约代码串
        private string currMarketRequestStr_Inner = "";//当前行情请求的合约代码串

        //保存请求的合约代码，如果订阅失败，可以使用该变量重新发送行情实时请求
        public ConcurrentDictionary<string, List<StockInfo>> marketRequestStrategyDic = new ConcurrentDictionary<string, List<StockInfo>>();
        public string currMarketRequestStr_Excel = "";
        private string currMarketRequestStr_Option = "";
        private string currMarketRequestStr_Excel_Option = "";
        private List<string> currMarketRequestStrListInner = new List<string>();
        /// <summary>
        /// The contracts currently requested for the main grid and for self-defined strategies.
        /// </summary>
        private List<StockInfo> currRequestedMarketList = new List<StockInfo>();
        private List<StockInfo> currRequestedMarketSelfStrategyList = new List<StockInfo>();

        #endregion

        /// <summary>
        /// Overall and per-grid load flags. All start false.
        /// </summary>
        public bool allDataLoadedFlag = false;//是否所有数据已经全部加载完毕
        public bool orderDataLoadedFlag = false;
        public bool filledDataLoadedFlag = false;
        public bool zijinDataLoadedFlag = false;
        public bool chicangDataLoadedFlag = false;

        #region 清仓相关
        /// <summary>
        /// Clearing state. The flag is false and the local number is empty until a clearing run
        /// starts.
        /// </summary>
        public bool qingcangStartFlag = false;//当前是否处于清仓进行中
        public string qingcangLocalNo = "";//清仓产生的撤单请求编号
        public List<WeiTuoInfo> qingcangList = new List<WeiTuoInfo>();//需要清仓的记录
        public List<WeiTuoInfo> qingcangCancelList = new List<WeiTuoInfo>();//清仓需要撤单的记录
        #endregion

        /// <summary>
        /// Trade records and order records for the whole session.
        /// </summary>
        public List<Trade> allTradeDataList = new List<Trade>();//交易数据列表
        public List<WeiTuoInfo> allOrderDataList = new List<WeiTuoInfo>();//委托数据列表

        /// <summary>
        /// Starts false.
        /// </summary>
        public bool serverCloseFlag = false;///服务器关闭标志

        //委托中支持一直向下滚动，所以当滚动条达到末尾时需要重新加载后一百条数据显示到列表
        public ScrollViewer scrollWeituo = null;
        /// <summary>
        /// Starts false, so the wheel handler for scrollWeituo has not been attached yet. The flag
        /// makes sure it is attached only once.
        /// </summary>
        public bool weituoMouseWheelMethodAdded = false;

        #region 自动保存异常消息、交易连接中断记录的文件地址变量
        /// <summary>
        /// Log file paths. All except gatewayErrorFile are under ./data, and gatewayErrorFile sits
        /// directly in the working directory.
        /// </summary>
        public string errorMsgFile = "./data/errorMsgLog.txt";//收到的异常信息记录文件
        public string tradeInfoFile = "./data/tradeInfoLog.txt";//交易连接中断信息记录文件
        public string orderInfoFile = "./data/orderInfoLog.txt";//委托信息记录文件
        public string exceptionMsgFile = "./data/exceptionMsgLog.txt";//发生异常的信息记录文件
        public string gatewayErrorFile = "gatewayLog.txt";//管道协议传输日志
        public string requestInfoFile = "./data/requestInfoLog.txt";//请求响应关系记录
        #endregion

        /// <summary>
        /// Null until a logger is created.
        /// </summary>
        public ZDLogger testErrorLog = null;

        #region 撤单共功能变量
        /// <summary>
        /// Tab index state for the cancel feature, starting at 0.
        /// </summary>
        public int TabIndexFlag = 0;
        private int TabIndexCount = 0;
        #endregion

        /// <summary>
        /// Status codes, starting empty.
        /// </summary>
        private List<int> listCurrStatus = new List<int> { };

        public List<WeiTuoInfo> yingsunOrderList = new List<WeiTuoInfo>();

        /// <summary>
        /// A path with no base prefix, unlike the selfSetting paths.
        /// </summary>
        private string TabItemFile = "\\config\\list_TabItemFile.cfg";

        /// <summary>
        /// Profit/loss settings file under selfSetting. yingsunStartFlag starts false.
        /// </summary>
        public string yingsunFile = selfSetting + "\\config\\list_yingsun.cfg";//保存盈损设置

        public bool yingsunStartFlag = false;//盈损启动标记



        /// <summary>
        /// Temporary trade list that the comment says should be cleared once trading is finished.
        /// </summary>
        public List<WpfPicture.Test.TradeData> tradeDataList = new List<WpfPicture.Test.TradeData>();//用于临时交易的列表，交易完成要清除

        /// <summary>
        /// Width value of 100.
        /// </summary>
        private double conditionWidth = 100;

        #region
        /// <summary>
        /// Condition orders, the ones that have triggered, and the triggered ones whose server
        /// status is awaiting cancel.
        /// </summary>
        public List<WeiTuoInfo> conditionOrderList = new List<WeiTuoInfo>();//条件单队列
        public List<WeiTuoInfo> triggeredOrderList = new List<WeiTuoInfo>();//触发的条件单队列
        public List<WeiTuoInfo> triggeredCancelOrderList = new List<WeiTuoInfo>();//交易服务器反馈的状态为待撤单的条件单列表
        #endregion

        #region 配置生成日志文件方式
        /// <summary>
        /// Log level file and level. The level starts at 0 until read.
        /// </summary>
        public string loglevelFile = "./config/loglevel.ini";
        public int loglevel = 0;
        #endregion



        /// <summary>
        /// Local sequence counters. The general one is long and the strategy one is int, and both
        /// start at 0.
        /// </summary>
        public long localCurrentNumber = 0;

        public int localCurrentNumberStrategy = 0;

        /// <summary>
        /// One DataStream instance is created for the window.
        /// </summary>
        private DataStream ds = new DataStream();

        /// <summary>
        /// Created unsignaled, so a WaitOne on it blocks until Set is called, and it stays signaled
        /// until Reset is called.
        /// </summary>
        private ManualResetEvent allDone = new ManualResetEvent(false);

        /// <summary>
        /// 持仓列表，数据最新的
        /// </summary>
        public List<ChiCangInfo> chicangTotalList = new List<ChiCangInfo>();
        /// <summary>
        /// 持仓列表，从交易服务器接收到的最新的持仓数据准备第一次加载的，暂时使用，chicangInitList与chicangList不能使用一个列表，采用一个列表会导致数据在界面上跳动
        /// </summary>
        public List<ChiCangInfo> chicangInitList = new List<ChiCangInfo>();

        /// <summary>
        /// Order and fill entries as strings.
        /// </summary>
        public List<string> orderAndFilledDataList = new List<string>();

        /// <summary>
        /// 保存服务器给的待更新修改标志
        /// </summary>
        public List<NetInfo> noOrderNoInfoList = new List<NetInfo>();
        /// <summary>
        /// Server-provided items that are missing a system number or a local number, kept alongside
        /// noOrderNoInfoList.
        /// </summary>
        public List<NetInfo> noSystemNoInfoList = new List<NetInfo>();
        public List<NetInfo> noLocalNoInfoList = new List<NetInfo>();

        /// <summary>
        /// 加载的委托记录临时列表
        /// </summary>
        public List<WeiTuoInfo> loadWeituoInfoList = new List<WeiTuoInfo>();
        /// <summary>
        /// Temporary cancel records that are loaded together with loadWeituoInfoList.
        /// </summary>
        public List<WeiTuoInfo> loadCancelInfoList = new List<WeiTuoInfo>();

        /// <summary>
        /// 每次最大10000条，不足则只返回页数个
        /// </summary>
        public int orderLoadNumber = 50;
        /// <summary>
        /// Order paging. If loading advances by orderLoadNumber, reaching orderLoadMaxNumber takes
        /// 2000 / 50 = 40 batches. orderLoadedNumber starts at 0.
        /// </summary>
        public int orderLoadMaxNumber = 2000;
        public int orderLoadedNumber = 0;

        /// <summary>
        /// 加载成交详细数据临时列表
        /// </summary>
        public List<ChengJiaoDetailInfo> loadChengJiaoDetailInfoList = new List<ChengJiaoDetailInfo>();
        /// <summary>
        /// Fill-detail paging. At 50 a batch, the 20000 cap is reached after 400 batches.
        /// loadDataFlag starts true.
        /// </summary>
        public int filledDetailLoadNumber = 50;
        public int filledDetailLoadMaxNumber = 20000;
        public int filledDetailLoadedNumber = 0;
        public int maxFilledResponseNumber = 50;
        public int maxOpenResponseNumber = 50;
        public bool loadDataFlag = true;

        #region 行情请求缓冲，MAXDATANUMBER和stepSeconds用来控制，重新批量添加请求时如果MAXDATANUMBER与当前行情实时数量相同则stepSeconds/2
        /// <summary>
        /// Starts false, with no market data refreshed yet.
        /// </summary>
        public bool resendMarketDataRequestFlag = false;
        public int frushedMarketDataNumber = 0;
        #endregion

        #region 分批交易共用的合约代码数据列表
        /// <summary>
        /// Contract code lists shared by batch trading, split into full, price and filled sets.
        /// </summary>
        public List<string> marketDataFullList = new List<string>();
        public List<string> marketDataPriceList = new List<string>();
        public List<string> marketDataFilledList = new List<string>();
        #endregion

        #region 刷新成交和报价的计时变量
        /// <summary>
        /// Exchange time strings, current and previous, both empty until a time arrives.
        /// </summary>
        public string jiaoyisuo_system_time = "";
        public string jiaoyisuo_system_time_old = "";

        #region 日间交易时间，因为日间比夜间时间衔接少30秒，超过30秒则不进行实时刷新处理！
        //日间交易时间组成：CME是8段，KRX是3段，LME是8段，合计数为19段，如果短于19段则认为系统时间还不稳定！
        public int jiaoyisuo_system_time_stop_seconds = 60;
        /// <summary>
        /// 3600, 46800 and 28800 seconds are 1, 13 and 8 hours. jiaoyisuo_system_time_seconds
        /// starts at 0.
        /// </summary>
        public int jiaoyisuo_system_time_seconds = 0;//正常运行节奏的时间
        public int jiaoyisuo_system_time_diff_seconds_KRX = 3600;
        public int jiaoyisuo_system_time_diff_seconds_CME = 46800;
        public int jiaoyisuo_system_time_diff_seconds_LME = 28800;
        /// <summary>
        /// Value of 1000 for the market refresh.
        /// </summary>
        public int frushHangQingTime = 1000;
        #endregion

        //订阅请求需要发送的合约代码数据集合
        public List<HeYueInfo> NeedDisplayMarketDataCodeList = new List<HeYueInfo>();//当前Tab需要显示实时行情的合约数据集合

        //每次请求行情数量依然遵循原来的方式，定一个数据8个，如果数据返回比较快依然保持该数量，如果行情返回比较慢，将该数加倍，不过如果加倍后依然得不到交易服务器的响应则不再加倍
        public int maxRequestMarketDataNumbers = 20;

        /// <summary>
        /// 行情数据对象
        /// </summary>
        public ConcurrentDictionary<string, StockInfo> marketDataDic = new ConcurrentDictionary<string, StockInfo>();
        /// <summary>
        /// Market data keyed by contract. Both dictionaries allow concurrent access from several
        /// threads.
        /// </summary>
        public ConcurrentDictionary<string, StockInfo> marketDataDicInnerKey = new ConcurrentDictionary<string, StockInfo>();//为了改造的内盘系统，将从Excel里读取过来的数据key值采用ComdityNo_DeliveryDate组成
        #endregion

        #region 报价共用的定时时间
        /// <summary>
        /// Time mark set at construction, compared by subtraction like the other tick-based
        /// TimeSpans.
        /// </summary>
        private TimeSpan lastFilledDataTime = new TimeSpan(DateTime.Now.Ticks);
        #endregion

        #region 所有委托明细哈希用来模糊匹配委托数据
        /// <summary>
        /// Keyed order records used for fuzzy matching, with concurrent access allowed.
        /// </summary>
        public ConcurrentDictionary<string, WeiTuoInfo> weituoDataDicLocal = new ConcurrentDictionary<string, WeiTuoInfo>();
        #endregion

        #region 从交易服务器取出来的委托数据
        /// <summary>
        /// Orders from the trading server. The inner temporary collection raises change
        /// notifications for binding.
        /// </summary>
        public List<WeiTuoInfo> WeiTuoDataList_chaodan_all = new List<WeiTuoInfo>();
        public ObservableCollection<WeiTuoInfo> WeiTuoDataListInnerTmp = new ObservableCollection<WeiTuoInfo>();
        #endregion
        /// <summary>
        /// The scroll step count starts at 20.
        /// </summary>
        public int scrollStepNum = 20;//用来控制鼠标下滚和上滚的次数，往下滚动10，往上滚动2，向下滚动数据中最后一条记录是当前记录，缓冲的数据越来越少，不滚动使用者还会觉得不停的加载数据，真实的数据根本看不到！

        #region 从交易服务器取出来的成交数据
        #endregion

        #region 向服务器发已挂起需要更新数据查询请求用到变量
        /// <summary>
        /// Pending orders waiting for an update query to be sent.
        /// </summary>
        public List<WeiTuoInfo> waitUpdateGuaDanList = new List<WeiTuoInfo>();
        #endregion

        #region 持仓源对象用来更新提交列表的持仓数据
        /// <summary>
        /// Bound holdings collection. Changes to it notify the grid.
        /// </summary>
        public ObservableCollection<ChiCangInfo> ChiCangTotalListNew = new ObservableCollection<ChiCangInfo>();//dg显示成交数据的源
        #endregion

        //key为合约代码：exchangeNo-CommodityNo-ContractNo1-ContractNo2的组合，value为keybord对象
        public Dictionary<string, Object> keybordMap = new Dictionary<string, Object>();
        //key为合约代码：exchangeNo-CommodityNo-ContractNo1-ContractNo2的组合，value为keybord对象
        public Dictionary<string, Object> littleKeybordMap = new Dictionary<string, Object>();

        /// <summary>
        /// 行情区域的上下滚动按钮是否可用的配置文件
        /// </summary>
        public string FengGeDataFile = selfSetting + "\\config\\fengge.ini";
        /// <summary>
        /// The ...Install paths read the working directory once, when the window is constructed, so
        /// they point to the install copy while the selfSetting paths point to the user copy.
        /// </summary>
        private string FengGeDataFileInstall = System.IO.Directory.GetCurrentDirectory() + "\\config\\fengge.ini";
        /// <summary>
        /// 下单界面的设置文件
        /// </summary>
        private string XiaDanDataFile = selfSetting + "\\config\\xiadan.ini";
        /// <summary>
        /// The same install-versus-user pairing as for FengGeDataFile, here for the order entry
        /// settings.
        /// </summary>
        private string XiaDanDataFileInstall = System.IO.Directory.GetCurrentDirectory() + "\\config\\xiadan.ini";

        /// <summary>
        /// 报价对象设置文件
        /// </summary>
        public string defaultHeightFile = selfSetting + "\\config\\defaultHeight.ini";
        /// <summary>
        /// Install-side default heights, paired with defaultHeightFile.
        /// </summary>
        public string defaultHeightFileInstall = System.IO.Directory.GetCurrentDirectory() + "\\config\\defaultHeight.ini";//默认的高度设置

        #region 初始化合约显示列表需要用到的文件定义
        //以下信息都定义到list_UseContract_本地用户名.cfg文件中，使用UserConfigContent类转换
        private string ColumnDisplayFile_HangQing = selfSetting + "\\config\\columns_hangqing.cfg";
        /// <summary>
        /// Market grid layout files. The display, order and width files share the
        /// "columns_hangqing" stem. The flag starts false.
        /// </summary>
        private string ColumnOrderFile_HangQing = selfSetting + "\\config\\columns_hangqing_set.cfg";
        private string ColumnWidthFile_HangQing = selfSetting + "\\config\\columns_hangqing_width.cfg";
        private bool ColumnOrderAndWidthSetFlag_HangQing = false;

        /// <summary>
        /// The order grid's three layout files are public, unlike the other grids, and its flag
        /// starts false.
        /// </summary>
        public string ColumnDisplayFile_WeiTuo = selfSetting + "\\config\\columns_weituo.cfg";
        public string ColumnOrderFile_WeiTuo = selfSetting + "\\config\\columns_weituo_set.cfg";
        public string ColumnWidthFile_WeiTuo = selfSetting + "\\config\\columns_weituo_width.cfg";
        private bool ColumnOrderAndWidthSetFlag_WeiTuo = false;

        /// <summary>
        /// Condition grid layout files and flag.
        /// </summary>
        private string ColumnDisplayFile_tiaojian = selfSetting + "\\config\\columns_tiaojian.cfg";
        private string ColumnOrderFile_tiaojian = selfSetting + "\\config\\columns_tiaojian_set.cfg";
        private string ColumnWidthFile_tiaojian = selfSetting + "\\config\\columns_tiaojian_width.cfg";
        private bool ColumnOrderAndWidthSetFlag_tiaojian = false;

        /// <summary>
        /// Pending-order grid layout files and flag.
        /// </summary>
        private string ColumnDisplayFile_GuaDan = selfSetting + "\\config\\columns_guadan.cfg";
        private string ColumnOrderFile_GuaDan = selfSetting + "\\config\\columns_guadan_set.cfg";
        private string ColumnWidthFile_GuaDan = selfSetting + "\\config\\columns_guadan_width.cfg";
        private bool ColumnOrderAndWidthSetFlag_GuaDan = false;

        /// <summary>
        /// Fill grid layout files and flag. The subtotal, detail, self and TiaoQi variants below
        /// use the same stem with a suffix.
        /// </summary>
        private string ColumnDisplayFile_ChengJiao = selfSetting + "\\config\\columns_chengjiao.cfg";
        private string ColumnOrderFile_ChengJiao = selfSetting + "\\config\\columns_chengjiao_set.cfg";
        private string ColumnWidthFile_ChengJiao = selfSetting + "\\config\\columns_chengjiao_width.cfg";
        private bool ColumnOrderAndWidthSetFlag_ChengJiao = false;

        private string ColumnDisplayFile_ChengJiao_SubTotal = selfSetting + "\\config\\columns_chengjiao_subtotal.cfg";
        private string ColumnOrderFile_ChengJiao_SubTotal = selfSetting + "\\config\\columns_chengjiao_subtotal_set.cfg";
        private string ColumnWidthFile_ChengJiao_SubTotal = selfSetting + "\\config\\columns_chengjiao_subtotal_width.cfg";
        private bool ColumnOrderAndWidthSetFlag_ChengJiao_SubTotal = false;

        private string ColumnDisplayFile_ChengJiao_Detail = selfSetting + "\\config\\columns_chengjiao_detail.cfg";
        private string ColumnOrderFile_ChengJiao_Detail = selfSetting + "\\config\\columns_chengjiao_detail_set.cfg";
        private string ColumnWidthFile_ChengJiao_Detail = selfSetting + "\\config\\columns_chengjiao_detail_width.cfg";
        private bool ColumnOrderAndWidthSetFlag_ChengJiao_Detail = false;

        private string ColumnDisplayFile_ChengJiao_Self = selfSetting + "\\config\\columns_chengjiao_self.cfg";
        private string ColumnOrderFile_ChengJiao_Self = selfSetting + "\\config\\columns_chengjiao_self_set.cfg";
        private string ColumnWidthFile_ChengJiao_Self = selfSetting + "\\config\\columns_chengjiao_self_width.cfg";
        private bool ColumnOrderAndWidthSetFlag_ChengJiao_Self = false;

        /// <summary>
        /// TiaoQi has the three files but no layout flag.
        /// </summary>
        private string ColumnDisplayFile_ChengJiao_TiaoQi = selfSetting + "\\config\\columns_chengjiao_tiaoqi.cfg";
        private string ColumnOrderFile_ChengJiao_TiaoQi = selfSetting + "\\config\\columns_chengjiao_tiaoqi_set.cfg";
        private string ColumnWidthFile_ChengJiao_TiaoQi = selfSetting + "\\config\\columns_chengjiao_tiaoqi_width.cfg";

        /// <summary>
        /// Holdings grid layout files and flag. The detail and YingSunSet variants below have files
        /// but no flag.
        /// </summary>
        private string ColumnDisplayFile_ChiCang = selfSetting + "\\config\\columns_chicang.cfg";
        private string ColumnOrderFile_ChiCang = selfSetting + "\\config\\columns_chicang_set.cfg";
        private string ColumnWidthFile_ChiCang = selfSetting + "\\config\\columns_chicang_width.cfg";
        private bool ColumnOrderAndWidthSetFlag_ChiCang = false;

        private string ColumnDisplayFile_ChiCang_Detail = selfSetting + "\\config\\columns_chicang_detail.cfg";
        private string ColumnOrderFile_ChiCang_Detail = selfSetting + "\\config\\columns_chicang_detail_set.cfg";
        private string ColumnWidthFile_ChiCang_Detail = selfSetting + "\\config\\columns_chicang_detail_width.cfg";

        private string ColumnDisplayFile_ChiCang_YingSunSet = selfSetting + "\\config\\columns_chicang_yingsunset.cfg";
        private string ColumnOrderFile_ChiCang_YingSunSet = selfSetting + "\\config\\columns_chicang_yingsunset_set.cfg";
        private string ColumnWidthFile_ChiCang_YingSunSet = selfSetting + "\\config\\columns_chicang_yingsunset_width.cfg";

        /// <summary>
        /// ZiJin grid layout files and flag, the outer counterpart of the ZiJinInner set.
        /// </summary>
        private string ColumnDisplayFile_ZiJin = selfSetting + "\\config\\columns_zijin.cfg";
        private string ColumnOrderFile_ZiJin = selfSetting + "\\config\\columns_zijin_set.cfg";
        private string ColumnWidthFile_ZiJin = selfSetting + "\\config\\columns_zijin_width.cfg";
        private bool ColumnOrderAndWidthSetFlag_ZiJin = false;
        #endregion

        /// <summary>
        /// Three selected-contract files under selfSetting, numbered by suffix.
        /// </summary>
        public string HeYueSelectedListFile = selfSetting + "\\config\\list_heyue_selected.cfg";//保存行情配置慕白对象
        public string HeYueSelectedListFile2 = selfSetting + "\\config\\list_heyue_selected2.cfg";
        public string HeYueSelectedListFile3 = selfSetting + "\\config\\list_heyue_selected3.cfg";
        /// <summary>
        /// Contracts selected for market subscription, starting empty.
        /// </summary>
        private List<HeYueInfo> HeYueSelectedList = new List<HeYueInfo>();//用户设置的需要行情订阅的合约列表对象,初始化为""表示全部


        /// <summary>
        /// Quote entries for the small panel, starting empty.
        /// </summary>
        private List<CarryInfo> carryList = new List<CarryInfo>();

        #region 交易所显示列表
        /// <summary>
        /// Count of exchanges loaded so far, starting at 0.
        /// </summary>
        public int loadedJiaoYiSuo = 0;//每次加载完一个交易所将其添加到下面哈希表
        #endregion

        /// <summary>
        /// The contract collection is bound for display. heyueDataDic allows concurrent lookups by
        /// key.
        /// </summary>
        public ObservableCollection<HeYueInfo> heyueList = new ObservableCollection<HeYueInfo>();
        public ConcurrentDictionary<string, HeYueInfo> heyueDataDic = new ConcurrentDictionary<string, HeYueInfo>();//为情报价行情提供数据

        /// <summary>
        /// Futures and option contract collections, both bound with change notification.
        /// </summary>
        public ObservableCollection<CommonClassLib.UseContract> contractList = new ObservableCollection<CommonClassLib.UseContract>();//contractListGroupByComdltyNo+DateForWeb这个变量要合并进来
        public ObservableCollection<CommonClassLib.UseContract> contractOptionList = new ObservableCollection<CommonClassLib.UseContract>();//期权的contractListGroupByComdltyNo+DateForWeb这个变量要合并进来
        //不分交易所和期货、期权，不管单合约和复合合约都放到一起，新下单中的(只取左边方向和品种)和(只取右边靠近品种的方向)的数据源
        public ObservableCollection<CommonClassLib.UseContract> commodityList = new ObservableCollection<CommonClassLib.UseContract>();//commondityList只是给左右品种下拉框提供数据用，不保存行情数据

        #region 策略相关的所有数据
        /// <summary>
        /// Predefined strategy details, empty until loaded.
        /// </summary>
        public List<StartegyDetailInfo> startegyDetailList = new List<StartegyDetailInfo>();//保存预定义策略的策略明细

        /// <summary>
        /// 系统自定义策略列表
        /// </summary>
        public List<StrategyCombination> strategySelfDefineList = new List<StrategyCombination>();

        /// <summary>
        /// 保存当前保存的策略数
        /// </summary>
        public int strategyMaxKeyId = 1;

        /// <summary>
        /// 系统自定义策略保存的文件
        /// </summary>
        public string SelfDefineStrategyFile = selfSetting + "\\data\\Strategy.xml";
        /// <summary>
        /// Self-defined strategy order file, stored next to Strategy.xml under selfSetting\data.
        /// </summary>
        public string SelfDefineStrategyOrderFile = selfSetting + "\\data\\StrategyOrder.xml";

        /// <summary>
        /// 系统自定义策略下联课的合约
        /// </summary>
        public List<StrategyDetailDef> strategySelfDetailList = new List<StrategyDetailDef>();

        #endregion

        #region 下单界面的下拉对象
        /// <summary>
        /// Bound sources for the exchange, commodity and code drop-downs on the order entry screen.
        /// </summary>
        public ObservableCollection<JiaoYiSuoInfo> comboxJiaoYiSuoList = new ObservableCollection<JiaoYiSuoInfo>();
        public ObservableCollection<CommonClassLib.UseContract> comboxCommodityList = new ObservableCollection<CommonClassLib.UseContract>();
        public ObservableCollection<HeYueInfo> comboxCodeList = new ObservableCollection<HeYueInfo>();
        #endregion

        #region 当前的字体颜色、背景颜色
        /// <summary>
        /// Brushes and font families are null until a style is applied. The font style and weight
        /// start as Normal.
        /// </summary>
        public Brush brush_font_data = null;
        public Brush brush_back_data = null;
        public Brush brush_font_header = null;
        public Brush brush_back_header = null;
        public FontStyle other_fontstyle = FontStyles.Normal;
        public FontWeight other_fontweight = FontWeights.Normal;
        public FontFamily other_fontfamily = null;
        public FontStyle hangqing_fontstyle = FontStyles.Normal;
        public FontWeight hangqing_fontweight = FontWeights.Normal;
        public FontFamily hangqing_fontfamily = null;
        public Brush upColor = null;
        public Brush downColor = null;
        public Brush changeColor = null;
        public Brush sameColor = null;
        public Brush rowBorderColor = null;
        public Brush rowBackColor = null;
        #endregion

        #region 录入的默认值文件

        /// <summary>
        /// 录入的默认值文件
        /// </summary>
        public string HeYueDefaultQuantityDataFile = selfSetting + "\\config\\xiadanDefalut.cfg";

        /// <summary>
        /// 快速下单的默认手(张)数
        /// </summary>
        private decimal quick_Default_Number = decimal.One;

        /// <summary>
        /// 普通下单的默认手(张)数
        /// </summary>
        private decimal nomal_Default_Number = decimal.One;
        #endregion

        #region 盈损刷新
        /// <summary>
        /// 盈损刷新
        /// </summary>
        private bool freshFuYingFlag = true;
        #endregion

        #region 持仓刷新

        /// <summary>
        /// Holdings refresh timing. The mark is set at construction and the busy flag starts false.
        /// </summary>
        private TimeSpan lastFrushChiCangTime = new TimeSpan(DateTime.Now.Ticks);
        private bool isOnDoingFrushChicangTotal = false;
        #endregion

        #region 行情刷新处理

        //行情界面本来是随着交易时间进行刷新的，LME和其他交易所开盘时间不一样采用该变量控制刷新状态：true表示需要刷新，false表示不需要刷新，
        //如果需要刷新则只有选项卡截面中LME选项卡的列表进行刷新，设置初始值为false，登录系统后再进行设置
        private bool marketFreshFlag = true;

        //记录最后一次出现重大系统级错误时间，以防行情服务器出问题过后一直重连行情服务器，根本没法退出！
        //用于控制出现错误后30秒内无法退出系统！
        private TimeSpan marketStopTime = new TimeSpan(new DateTime(1900, 1, 1).Ticks);

        /// <summary>
        /// The market refresh step counter starts at 0.
        /// </summary>
        private int freshMarketStep = 0;

        #region 是否调整交易时间第六栏内容标志
        /// <summary>
        /// Starts false.
        /// </summary>
        private bool tabMarketAdjusted = false;
        #endregion

        #endregion


        #region 互踢
        /// <summary>
        /// Holds -1, the value of the Win32 HFILE_ERROR constant returned by file calls such as
        /// _lopen on failure. It is readonly, so it cannot change after construction.
        /// </summary>
        public readonly IntPtr HFILE_ERROR = new IntPtr(-1);
        #endregion

        //盈损自动平仓
        public bool needKuiSunAutoCloseFlag = false;

        //盈损平仓后需要继续交易，需要解锁交易窗口进行交易
        public bool canTradeAgainFlag = true;

        //自动平仓需要平仓的点数
        public decimal needKuiSunMoney = 0;

        /// <summary>
        /// Market codes queued for selection. The busy flag starts false.
        /// </summary>
        private List<string> needSelectMarketCodeList = new List<string>();
        private bool needSelectMarketCodeDoing = false;

        #region 行情表头行选择变色变量
        /// <summary>
        /// Starts false.
        /// </summary>
        private bool onDocingSelectHangQingRowFlag = false;
        #endregion

        #region 各分割符号
        /// <summary>
        /// Separator of "^" used inside error info strings.
        /// </summary>
        private string errorInfoSplitString = "^";
        #endregion

        #region 委托表格
        /// <summary>
        /// Order grid rows, starting empty.
        /// </summary>
        private List<DataGridRow> weituoListRow = new List<DataGridRow> { };
        #endregion

        #region 策略
        /// <summary>
        /// Local numbers are six digits long. There are separate lock objects for general numbers
        /// and for strategy numbers, so the two sequences can advance without blocking each other.
        /// </summary>
        private int localNoLen = 6;
        private object lockLocanNo = new object();
        private object lockStrategyLocanNo = new object();
        #endregion

        #region 期权使用的变量
        /// <summary>
        /// 委托记录
        /// </summary>
        private List<OrderResponseInfo> optionOrderInfoList = new List<OrderResponseInfo>();//委托数据列表
        /// <summary>
        /// Option fill records, kept apart from the futures lists. Option hold details are public.
        /// </summary>
        private List<FilledResponseInfo> optionFilledInfoList = new List<FilledResponseInfo>();//成交数据列表

        public List<HoldDetailResponseInfo> optionHoldDetailInfoList = new List<HoldDetailResponseInfo>();
        #endregion

        /// <summary>
        /// 自动交易的合约代码规则采用工作簿编号+品种编号+合约2码1+合约2码2，删除或新增都要采用这一规则，不能随便增加一个常量字段也拼上去
        /// </summary>
        private List<CommonClassLib.UseContract> tmpContractDataList = new List<CommonClassLib.UseContract>();//系统启动时，将最终系统合约列表保存到该List中

        /// <summary>
        /// 策略委托请求是否正在处理
        /// </summary>
        public bool queueOnDoingStrategyOrderFlag = false;//只有自己定义的策略有用，其他委托（单合约、跨期、跨品种不用），这些委托的请求没有管理队列，可以及时发出去，委托类自己定义的策略会同时发一组，要求前置一次全部处理，否则会出现错误

        /// <summary>
        /// 委托列表更新标志
        /// </summary>
        private bool updateWeituoInfoFlag = false;//委托中更新mintickerecord字段标志
        #endregion

        /// <summary>
        /// Starts true.
        /// </summary>
        public bool isFirstLogin = true;//用来控制登录时那么自动加载合约配置里保存的数据，仅登录时编辑框为空才需要从配置文件里获取，

        public Dictionary<string, Dictionary<string, List<PlateCommodityInfo>>> plateDataDic = new Dictionary<string, Dictionary<string, List<PlateCommodityInfo>>>();//合约品种框中品种需要与期货期权切换配合使用

        private double menuHeight = 20;//主菜单高度

        /// <summary>
        /// Main and sub menu grid counts, all starting at 0.
        /// </summary>
        private int rowNumMain = 0;

        private int colNumMain = 0;

        private int rowNumSub = 0;
        private int colNumSub = 0;

        /// <summary>
        /// Menu display flags, all starting false.
        /// </summary>
        private bool onShowingSubMenuFlag = false;

        private bool needShowSubMenuFlag = false;

        private bool mainMenuSizeAdjust = false;

        /// <summary>
        /// Null until the login worker is created.
        /// </summary>
        private BackgroundWorker loginWorker = null;//系统登录相关线程

        /// <summary>
        /// 用户登录时如果登录不成功将给用户一次3秒的寿命旺盛期，先连前置如果连不成功则放弃，转向备份前置服务器，如果这样则要求用户过3秒以后再重新登录
        /// </summary>
        private int reconnectStepTime = 3;

        //需要执行登录成功后动作行情的重连
        private bool need_doLoginSuccessInnerMarket = false;

        /// <summary>
        /// A separate lock object for inner local numbers, distinct from lockLocanNo and
        /// lockStrategyLocanNo.
        /// </summary>
        private object lockInnerLocanNo = new object();

        /// <summary>
        /// 期权身份也丢给了UserInfo.optionContractData，这里也保存了一份
        /// </summary>
        public string[] optionContractData = null;

        //每两秒发一百个请求，分批发送请求订阅行情，系统压力足够小，不会引起响应和卡死现象
        private int RequestMarketStep = 500; //500毫秒是半秒

        /// <summary>
        /// 当前选择的交易所编号
        /// </summary>
        public string currentSelectedExchangeNo = "";

        /// <summary>
        /// 直接告诉行情服务器发送交易所所有合约用到
        /// </summary>
        public List<StockInfo> optionSelectList = new List<StockInfo>();
        /// <summary>
        /// Starts false, so optionSelectList is not extended by default.
        /// </summary>
        public bool needAddOptionSelectList = false;

        /// <summary>
        /// Order-detail grid state. The first-enter flag is true, and the begin and end rows are 0.
        /// </summary>
        private bool _columnWidthChanging = false;

        private bool isWeiTuoDetailFirstEnter = true;

        private int beginRowWeiTuoDetail = 0;

        private int endRowWeiTuoDetail = 0;

        //以内外盘加请求网址为主键，值为滚动条对象
        private ConcurrentDictionary<string, ScrollViewer> weituoDetailScrollViewerDic = new ConcurrentDictionary<string, ScrollViewer>();

        /// <summary>
        /// Market tab resize state. Both flags are false and the retry count is 0.
        /// </summary>
        private bool needChangeTabControl_HangQing_Size = false;

        private bool needChangeTabControl_HangQing_SizeAgain = false;

        private int ChangeTabControl_HangQing_Size_times = 0;

        /// <summary>
        /// Window and market menu flags, all starting false.
        /// </summary>
        private bool isWindowStateChanged = false;

        private bool onMainMarketMenuFlag = false;
        private bool onSubMarketMenuFlag = false;

        /// <summary>
        /// Null until that window is created.
        /// </summary>
        private FrmCE seWindow = null;

        /// <summary>
        /// Null until questions are loaded, unlike most lists here, which start empty.
        /// </summary>
        public List<QuestionInfo> questionInfoLst = null;//问题列表


        /// <summary>
        /// Builds the window, checks first whether an earlier update was left unfinished, and then
        /// builds the keyboard map. Every exception is caught and logged, so construction never
        /// throws to the caller.
        /// </summary>
        public MainWindow()
        {
            try
            {
                // This must run before anything touches named controls. If it throws, the catch
                // below logs the error and the rest of the constructor, including initKeybordMap,
                // is skipped.
                InitializeComponent();



                #region 系统加载后，如果之前更新不成功，程序不能运行处理       

                // The check reads config\serverset.ini under the working directory. If the file
                // does not exist, no update check happens.
                if (System.IO.File.Exists(System.IO.Directory.GetCurrentDirectory() + "\\config\\serverset.ini"))
                {                  
                    // Only the exact string "1" under section Version, key IsUpdate, counts as a
                    // pending update. Any other value, or a missing key, lets startup continue.
                    if (CommonFunction.CommonFunction.IniReadValue("Version", "IsUpdate", System.IO.Directory.GetCurrentDirectory() + "\\config\\serverset.ini") == "1")
                    {
                        // The notice has only an OK button, and the update starts only when Show
                        // returns OK.
                        if (System.Windows.Forms.MessageBox.Show("上一次系统更新未完成，必须先更新才能继续使用！", "更新提示", System.Windows.Forms.MessageBoxButtons.OK) == System.Windows.Forms.DialogResult.OK)
                        {
                            // downloadUpdateProgram returns a bool. True leads to the updater
                            // launch and false leads to the failure notice.
                            if (downloadUpdateProgram())
                            {
                                // Starts update2.exe from the working directory without waiting
                                // for it to finish.
                                Process.Start(System.IO.Directory.GetCurrentDirectory() + "\\update2.exe");
                                // Set before Close, so the exit is already marked as one without a
                                // prompt when closing begins.
                                exitNoNoticeFlag = true;
                                this.Close();
                            }
                            else
                            {                               
                                // When the download fails, the window closes in the same way as
                                // after a successful update, but with no updater launched.
                                if (System.Windows.Forms.MessageBox.Show("更新失败，系统将退出，请确保网络正常后重试！", "更新提示", System.Windows.Forms.MessageBoxButtons.OK) == System.Windows.Forms.DialogResult.OK)
                                {                                    
                                    exitNoNoticeFlag = true;
                                    this.Close();
                                }
                            }
                        }
                    }
                   
                }
                #endregion

                // This is reached on every path that does not throw, including after Close was
                // called above.
                initKeybordMap();
                              
            }
            catch (Exception e)
            {
                // Logs the target site, message, stack trace and full text at system-error level
                // under "MainWindow", then swallows the exception.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "MainWindow");
            }
        }
    }
}
