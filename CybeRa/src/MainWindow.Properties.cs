/*
 * Holds the bindable state of the main window: collections of trading records, errors, settings
 * and popups, each exposed through a property whose setter raises OnPropertyChanged only when a
 * different object is assigned, so bound views rebuild when a collection is swapped. Static flags,
 * the shared TCP client and socket, and the currency and login lists belong to the type and are
 * seen by every instance. Type initialization reads frontserver.ini twice. First the versionType
 * field initializer reads the VersionType section. Then the static constructor calls setValue,
 * which scans the decrypted lines of the same file, may overwrite versionType, and picks the
 * settings subfolder. That order holds because C# runs static field initializers before the static
 * constructor body.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms.Integration;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.Net.Sockets;
using System.IO;
using ActivityLibraryComFunction;
using CommonClassLib;
using CommonFunction;
using System.Windows.Interop;
using System.Collections.Concurrent;
using WpfPicture;
using CybeRa.common;
using System.Xml.Serialization;
using Socket = System.Net.Sockets.Socket;
using System.Security.Policy;
using CTPInvoke;
using System.Runtime.Remoting.Messaging;
using File = System.IO.File;
using CybeRa.bean;
using CybeRa;
using System.Windows.Markup;
using System.Windows.Shell;

namespace CybeRa
{
    public partial class MainWindow : Window
    {
    

        /// <summary>
        /// Static, so shared by every MainWindow. Both start at DateTime.MinValue and keep it until
        /// some code assigns a time.
        /// </summary>
        public static DateTime InnerTradeDateTime = DateTime.MinValue;
        public static DateTime InnerTradeBeginDateTime = DateTime.MinValue;

        /// <summary>
        /// Wraps the NeedFreshStatusStrategyWeituoInfoList member. ConcurrentQueue lets threads
        /// enqueue and dequeue without extra locking. The setter notifies only when a different
        /// queue instance is assigned, so items enqueued into the current queue raise no
        /// PropertyChanged.
        /// </summary>
        public ConcurrentQueue<WeiTuoInfo> needFreshStatusStrategyWeituoInfoList
        {
            get { return this.NeedFreshStatusStrategyWeituoInfoList; }
            set
            {
                // Reference comparison on a collection type: assigning the same queue again does
                // nothing, and assigning null while the member is already null also skips the
                // notification.
                if (value != this.NeedFreshStatusStrategyWeituoInfoList)
                {
                    this.NeedFreshStatusStrategyWeituoInfoList = value;
                    // The string must equal the property name exactly, including its lower-case
                    // first letter, or WPF bindings on this property will not refresh.
                    OnPropertyChanged("needFreshStatusStrategyWeituoInfoList");
                }
            }
        }

        /// <summary>
        /// These flags are static, so one value is shared across all windows and can be read
        /// without an instance. The defaults differ: the CME and ICE market flags start true, the
        /// option, HKEX and prompt flags start false, and each keeps its value until assigned.
        /// </summary>
        public static bool OptionMarketFlag = false; // 标识期权行情 
        public static bool canTradeOptionFlag = false; // 标识期权交易 
        public static bool canUseCMEMarketFlag = true; // 标识CME行情
        public static bool canUseCMECBTMarketFlag = true; // 标识CME_CBT行情
        public static bool canUseCMECOMEXMarketFlag = true; // 标识CME_COMEX行情
        public static bool canUseCMENYMEXMarketFlag = true; // 标识CME_NYMEX行情
        public static bool canUseICEUSMarketFlag = true; // 标识ICE_US行情
        public static bool canUseICEECMarketFlag = true; // 标识ICE_EC行情
        public static bool canUseICEEFMarketFlag = true; // 标识ICE_EF行情
        public static bool canUseHKEXMarketFlag = false; // 标识HKEX行情
        public static bool HKEXMarketPrompt = false; // 是否提示开放富时A50合约
        public static bool MultiLoginPrompt = false; // 是否提示多账户同时登录
        public static bool noticeModifyPasswordFlag = false; // 是否提示修改密码
        public static bool CanMarketOrderHKEXFlag = false;  // 标识港交所市价委托
        public static bool CanUpdateVersionFlag = true; // 标识版本
        public static bool ShowNoResponseFlag = false; // 标识不响应提示
        public static bool ShowButtonTopFlag = false; // 标识是否置顶显示按钮
        public static bool needChangeCodeFlag = false; // 标识穿透连接需要修改行情、交易代码
        public static bool InnerLoginFlag = false; // 标识是否请求过穿透登录
        public static bool UseUpperInnerContractFlag = false; // 标识数据库服务器返回的是镜像大写代码
        public static bool KLineFlag = false;
        /// <summary>
        /// Notifies bindings of ButtonsMarketInfo when another StockInfo is assigned. Changes to
        /// fields inside the current object are not reported by this setter.
        /// </summary>
        public StockInfo ButtonsMarketInfo
        {
            get { return this.buttonsMarketInfo; }
            set
            {
                if (value != this.buttonsMarketInfo)
                {
                    this.buttonsMarketInfo = value;
                    OnPropertyChanged("ButtonsMarketInfo");
                }
            }
        }

        //穿透属性
        public static bool canTradeInnerFlag = false; // 标识穿透账户交易 
        public static bool canUseStrategyFlag = false; // 标识穿透账户策略交易 
        public static bool canUseYingSunFlag = false; // 标识穿透账户盈损 
        public static bool canUseChaoDanFlag = false; // 标识穿透账户超单 
        /// <summary>
        /// Plain auto-properties with no change notification. They start null, and bindings to them
        /// read the value once and do not refresh when it is reassigned.
        /// </summary>
        public string currentUserInner { get; set; }
        public string currentUserInnerTmp { get; set; }
        public string currentUserInnerPwd { get; set; }
        public string currentUserInnerBrokerId { get; set; }

        /// <summary>
        /// Same pattern as above: the setter swaps the whole collection and raises PropertyChanged
        /// with the wrapper's name. Adding or removing items is reported by ObservableCollection's
        /// own CollectionChanged instead.
        /// </summary>
        public ObservableCollection<HoldInfoInner> holdDataListInner
        {
            get { return this.HoldDataListInner; }
            set
            {
                if (value != this.HoldDataListInner)
                {
                    this.HoldDataListInner = value;
                    OnPropertyChanged("holdDataListInner");
                }
            }
        }
        public ObservableCollection<AccountInfoInner> accountDataListInner
        {
            get { return this.AccountDataListInner; }
            set
            {
                if (value != this.AccountDataListInner)
                {
                    this.AccountDataListInner = value;
                    OnPropertyChanged("accountDataListInner");
                }
            }
        }

        /// <summary>
        /// Two separate static connection flags, both false at start. Nothing in these declarations
        /// keeps them mutually exclusive, so both can hold the same value at once.
        /// </summary>
        public static bool isInnerTradeDisconnectedFlag = false;
        public static bool isInnerTradeConnectedFlag = false;

        /// <summary>
        /// Here the private field has the upper-case name and the public wrapper the lower-case
        /// one, the reverse of the fields further down. Check which member is meant before editing.
        /// </summary>
        private ObservableCollection<ErrorInfo> ErrorInfoList;
        public ObservableCollection<ErrorInfo> errorInfoList
        {
            get { return this.ErrorInfoList; }
            set
            {
                if (value != this.ErrorInfoList)
                {
                    this.ErrorInfoList = value;
                    OnPropertyChanged("errorInfoList");
                }
            }
        }
        /// <summary>
        /// 用户配置内容
        /// </summary>
        public Dictionary<String, String> UserConfigDic
        {
            // Auto-property with no initializer and no notification, so it stays null until
            // assigned and must be checked before indexing.
            get; set;
        }

        /// <summary>
        /// This collection and yingsunsetDataList_chaodan below hold the same YingSunSetInfo type
        /// but are separate instances with their own notification names, so one can be replaced
        /// without refreshing views bound to the other.
        /// </summary>
        private ObservableCollection<YingSunSetInfo> YingsunsetDataList;
        public ObservableCollection<YingSunSetInfo> yingsunsetDataList
        {
            get { return this.YingsunsetDataList; }
            set
            {
                if (value != this.YingsunsetDataList)
                {
                    this.YingsunsetDataList = value;
                    OnPropertyChanged("yingsunsetDataList");
                }
            }
        }
        private ObservableCollection<YingSunSetInfo> YingsunsetDataList_chaodan;
        public ObservableCollection<YingSunSetInfo> yingsunsetDataList_chaodan
        {
            get { return this.YingsunsetDataList_chaodan; }
            set
            {
                if (value != this.YingsunsetDataList_chaodan)
                {
                    this.YingsunsetDataList_chaodan = value;
                    OnPropertyChanged("yingsunsetDataList_chaodan");
                }
            }
        }
        /// <summary>
        /// Replacing conditionDataList notifies under "conditionDataList". Items added to the
        /// existing collection go through CollectionChanged only.
        /// </summary>
        private ObservableCollection<ConditionOrderInfo> ConditionDataList;
        public ObservableCollection<ConditionOrderInfo> conditionDataList
        {
            get { return this.ConditionDataList; }
            set
            {
                if (value != this.ConditionDataList)
                {
                    this.ConditionDataList = value;
                    OnPropertyChanged("conditionDataList");
                }
            }
        }
        /// <summary>
        /// Created once during type initialization and shared by all instances. List&lt;T&gt; gives
        /// no synchronization of its own.
        /// </summary>
        public static List<CurrencyInfo> currencyList = new List<CurrencyInfo>();

        public ObservableCollection<PopupInfo> popupList
        {
            get { return this.PopupList; }
            set
            {
                if (value != this.PopupList)
                {
                    this.PopupList = value;
                    OnPropertyChanged("popupList");
                }
            }
        }
        /// <summary>
        /// Replacing the queue raises PropertyChanged, but items already enqueued into the old
        /// queue stay with that old instance.
        /// </summary>
        public ConcurrentQueue<NetInfo> receiveDataQueue
        {
            get { return this.ReceiveDataQueue; }
            set
            {
                if (value != this.ReceiveDataQueue)
                {
                    this.ReceiveDataQueue = value;
                    OnPropertyChanged("receiveDataQueue");
                }
            }
        }

        /// <summary>
        /// Base settings folder. SpecialFolderOption.Create makes the LocalApplicationData folder
        /// if it is missing, but not the JalriRex subfolder. The static constructor replaces this
        /// value with the mode folder before any other code can read it.
        /// </summary>
        public static string selfSetting = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolderOption.Create) + @"\JalriRex";
        /// <summary>
        /// statusInfo, chicangInfo and chicangTotalInfo are three independent StatusInfo slots.
        /// Each setter raises only its own name.
        /// </summary>
        public StatusInfo statusInfo
        {
            get { return this.StatusInfo; }
            set
            {
                if (value != this.StatusInfo)
                {
                    this.StatusInfo = value;
                    OnPropertyChanged("statusInfo");
                }
            }
        }
        public StatusInfo chicangInfo
        {
            get { return this.ChicangInfo; }
            set
            {
                if (value != this.ChicangInfo)
                {
                    this.ChicangInfo = value;
                    OnPropertyChanged("chicangInfo");
                }
            }
        }
        public StatusInfo chicangTotalInfo
        {
            get { return this.ChicangTotalInfo; }
            set
            {
                if (value != this.ChicangTotalInfo)
                {
                    this.ChicangTotalInfo = value;
                    OnPropertyChanged("chicangTotalInfo");
                }
            }
        }
        /// <summary>
        /// Both objects are created during type initialization, before any window exists, for IPv4
        /// stream TCP. The TcpClient and the Socket are independent objects, and neither is
        /// connected by these lines.
        /// </summary>
        public static TcpClient client = new TcpClient(AddressFamily.InterNetwork);
        public static Socket clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        /// <summary>
        /// Auto-property without notification. It is null until assigned.
        /// </summary>
        public ObservableCollection<YingSunInfo> yingsunDataCollection { get; set; }

        /// <summary>
        /// From here on the public property is PascalCase and the private field lower-case. The
        /// notification string always uses the public name.
        /// </summary>
        public ObservableCollection<StockInfo> StockDataCollection
        {
            get { return this.stockDataCollection; }
            set
            {
                if (value != this.stockDataCollection)
                {
                    this.stockDataCollection = value;
                    OnPropertyChanged("StockDataCollection");
                }
            }
        }

        /// <summary>
        /// Twelve private StockInfo collections that differ only by numeric suffix. Each is a
        /// separate field and is null until assigned.
        /// </summary>
        private ObservableCollection<StockInfo> dongtaiStockDataCollection_1108;
        private ObservableCollection<StockInfo> dongtaiStockDataCollection_1110;
        private ObservableCollection<StockInfo> dongtaiStockDataCollection_1112;
        private ObservableCollection<StockInfo> dongtaiStockDataCollection_1203;
        private ObservableCollection<StockInfo> dongtaiStockDataCollection_1204;
        private ObservableCollection<StockInfo> dongtaiStockDataCollection_1205;
        private ObservableCollection<StockInfo> dongtaiStockDataCollection_1206;
        private ObservableCollection<StockInfo> dongtaiStockDataCollection_1207;
        private ObservableCollection<StockInfo> dongtaiStockDataCollection_1208;
        private ObservableCollection<StockInfo> dongtaiStockDataCollection_1209;
        private ObservableCollection<StockInfo> dongtaiStockDataCollection_1210;
        private ObservableCollection<StockInfo> dongtaiStockDataCollection_1211;

        private ObservableCollection<WeiTuoInfo> weiTuoDataList_chaodan;
        private ObservableCollection<WeiTuoInfo> weiTuoDataList;

        /// <summary>
        /// Kept apart from weiTuoDataList, so this collection can be replaced and notified
        /// independently of it.
        /// </summary>
        private ObservableCollection<WeiTuoInfo> weiTuoDataListDisplay;

        public ObservableCollection<WeiTuoInfo> WeiTuoDataList_chaodan
        {
            get { return this.weiTuoDataList_chaodan; }
            set
            {
                if (value != this.weiTuoDataList_chaodan)
                {
                    this.weiTuoDataList_chaodan = value;
                    OnPropertyChanged("WeiTuoDataList_chaodan");
                }
            }
        }
        public ObservableCollection<WeiTuoInfo> WeiTuoDataList
        {
            get { return this.weiTuoDataList; }
            set
            {
                if (value != this.weiTuoDataList)
                {
                    this.weiTuoDataList = value;
                    OnPropertyChanged("WeiTuoDataList");
                }
            }
        }
        public ObservableCollection<WeiTuoInfo> WeiTuoDataListDisplay
        {
            get { return this.weiTuoDataListDisplay; }
            set
            {
                if (value != this.weiTuoDataListDisplay)
                {
                    this.weiTuoDataListDisplay = value;
                    OnPropertyChanged("WeiTuoDataListDisplay");
                }
            }
        }

        /// <summary>
        /// chengJiaoDataList and chengJiaoSubDataList share an item type but are distinct
        /// collections with their own notification names.
        /// </summary>
        private ObservableCollection<ChengJiaoInfo> chengJiaoDataList;
        private ObservableCollection<ChengJiaoInfo> chengJiaoSubDataList;
        public ObservableCollection<ChengJiaoInfo> ChengJiaoDataList
        {
            get { return this.chengJiaoDataList; }
            set
            {
                if (value != this.chengJiaoDataList)
                {
                    this.chengJiaoDataList = value;
                    OnPropertyChanged("ChengJiaoDataList");
                }
            }
        }
        public ObservableCollection<ChengJiaoInfo> ChengJiaoSubDataList
        {
            get { return this.chengJiaoSubDataList; }
            set
            {
                if (value != this.chengJiaoSubDataList)
                {
                    this.chengJiaoSubDataList = value;
                    OnPropertyChanged("ChengJiaoSubDataList");
                }
            }
        }

        /// <summary>
        /// A detail collection and its Display counterpart. Replacing one does not touch or notify
        /// the other.
        /// </summary>
        private ObservableCollection<ChengJiaoDetailInfo> chengJiaoDetailDataList;
        private ObservableCollection<ChengJiaoDetailInfo> chengJiaoDetailDataListDisplay;
        public ObservableCollection<ChengJiaoDetailInfo> ChengJiaoDetailDataList
        {
            get { return this.chengJiaoDetailDataList; }
            set
            {
                if (value != this.chengJiaoDetailDataList)
                {
                    this.chengJiaoDetailDataList = value;
                    OnPropertyChanged("ChengJiaoDetailDataList");
                }
            }
        }
        public ObservableCollection<ChengJiaoDetailInfo> ChengJiaoDetailDataListDisplay
        {
            get { return this.chengJiaoDetailDataListDisplay; }
            set
            {
                if (value != this.chengJiaoDetailDataListDisplay)
                {
                    this.chengJiaoDetailDataListDisplay = value;
                    OnPropertyChanged("ChengJiaoDetailDataListDisplay");
                }
            }
        }
        private ObservableCollection<ChengJiaoSelfInfo> chengJiaoSelfDataList;
        public ObservableCollection<ChengJiaoSelfInfo> ChengJiaoSelfDataList
        {
            get { return this.chengJiaoSelfDataList; }
            set
            {
                if (value != this.chengJiaoSelfDataList)
                {
                    this.chengJiaoSelfDataList = value;
                    OnPropertyChanged("ChengJiaoSelfDataList");
                }
            }
        }
        /// <summary>
        /// Uses the ChengJiaoDetailInfo item type but is a collection separate from
        /// ChengJiaoDetailDataList, with its own notification name.
        /// </summary>
        private ObservableCollection<ChengJiaoDetailInfo> tiaoqiDetailDataList;
        public ObservableCollection<ChengJiaoDetailInfo> TiaoqiDetailDataList
        {
            get { return this.tiaoqiDetailDataList; }
            set
            {
                if (value != this.tiaoqiDetailDataList)
                {
                    this.tiaoqiDetailDataList = value;
                    OnPropertyChanged("TiaoqiDetailDataList");
                }
            }
        }

        /// <summary>
        /// Notifies only on replacement of the whole GuaDanInfo collection.
        /// </summary>
        private ObservableCollection<GuaDanInfo> guaDanDataList;
        public ObservableCollection<GuaDanInfo> GuaDanDataList
        {
            get { return this.guaDanDataList; }
            set
            {
                if (value != this.guaDanDataList)
                {
                    this.guaDanDataList = value;
                    OnPropertyChanged("GuaDanDataList");
                }
            }
        }

        /// <summary>
        /// ChiCangDataList and ChiCangDetailDataList hold different item types, ChiCangInfo and
        /// ChiCangDetailInfo.
        /// </summary>
        private ObservableCollection<ChiCangInfo> chiCangDataList;
        private ObservableCollection<ChiCangDetailInfo> chiCangDetailDataList;
        public ObservableCollection<ChiCangInfo> ChiCangDataList
        {
            get { return this.chiCangDataList; }
            set
            {
                if (value != this.chiCangDataList)
                {
                    this.chiCangDataList = value;
                    OnPropertyChanged("ChiCangDataList");
                }
            }
        }
        public ObservableCollection<ChiCangDetailInfo> ChiCangDetailDataList
        {
            get { return this.chiCangDetailDataList; }
            set
            {
                if (value != this.chiCangDetailDataList)
                {
                    this.chiCangDetailDataList = value;
                    OnPropertyChanged("ChiCangDetailDataList");
                }
            }
        }

        /// <summary>
        /// Same swap-and-notify pattern for the PingCangInfo collection.
        /// </summary>
        private ObservableCollection<PingCangInfo> pingCangDataList;
        public ObservableCollection<PingCangInfo> PingCangDataList
        {
            get { return this.pingCangDataList; }
            set
            {
                if (value != this.pingCangDataList)
                {
                    this.pingCangDataList = value;
                    OnPropertyChanged("PingCangDataList");
                }
            }
        }

        /// <summary>
        /// Same swap-and-notify pattern for the ZiJinInfo collection.
        /// </summary>
        private ObservableCollection<ZiJinInfo> ziJinDataList;
        public ObservableCollection<ZiJinInfo> ZiJinDataList
        {
            get { return this.ziJinDataList; }
            set
            {
                if (value != this.ziJinDataList)
                {
                    this.ziJinDataList = value;
                    OnPropertyChanged("ZiJinDataList");
                }
            }
        }

        /// <summary>
        /// Server address and port are kept as strings. These properties do not parse or validate
        /// them.
        /// </summary>
        public string serverIp { get; set; }
        public string serverPort { get; set; }
        public string currentUserBankName { get; set; }
        public string currentUserBankAccountNo { get; set; }
        public string currentCompanyBankName { get; set; }
        public string currentCompanyName { get; set; }
        public string currentCompanyBankAccountNo { get; set; }

        /// <summary>
        /// Session identifiers as plain auto-properties. They start null and raise no change
        /// notification.
        /// </summary>
        public string currentUser { get; set; }
        public string currentUserPwd { get; set; }
        public string currentUserName { get; set; }
        public string currentUserType { get; set; }
        public string currentUserCanOpenSaleFlag { get; set; }
        public string currentUserIsSimulation { get; set; }
        public string currentTradeAccountNo { get; set; }
        public string currentMenberNo { get; set; }
        public string currentXiweiNo { get; set; }

        /// <summary>
        /// An int auto-property, so it starts at 0.
        /// </summary>
        public int currentNumber { get; set; }

        public DataReadWrite datareadwrite { get; set; }

        /// <summary>
        /// Both bool auto-properties start false.
        /// </summary>
        public bool beginGetCastHangQingData { get; set; }
        public bool beginGetCastTradeData { get; set; }

        public string outputMessage { get; set; }

        /// <summary>
        /// Public list that is null until assigned, as are the other list-typed auto-properties
        /// below.
        /// </summary>
        public List<string> MarketDataRequestMessageList { get; set; } //请求品种代码

        private List<string[]> MarketDataFrushList { get; set; } // 刷新行情用数据
        private nint selfHandle { get; set; }

        /// <summary>
        /// Both doubles start at 0 until assigned.
        /// </summary>
        private double oldHangQingHeight { get; set; }
        private double newHangQingHeight { get; set; }

        /// <summary>
        /// Read during type initialization, before the static constructor body runs. setValue may
        /// then replace it with a Type entry from the decrypted file lines.
        /// Directory.GetCurrentDirectory makes the path depend on the process working directory,
        /// not on the executable's folder.
        /// </summary>
        public static string versionType = CommonFunction.CommonFunction.IniReadValue("VersionType", "Type", Directory.GetCurrentDirectory() + "\\config\\frontserver.ini"); // 1= 实盘；2 = 模盘

        public static bool SettlePriceLoadedFlag = false;

        public static bool needCompressData = true;
        public static string LastLoginInfo = "";

        /// <summary>
        /// Static list created once and shared. Entries persist for the life of the process unless
        /// removed.
        /// </summary>
        public static List<LoginHistoryIpInfo> LoginSameIpList = new List<LoginHistoryIpInfo>();

        /// <summary>
        /// Each public status string has a private companion named with a _changed_flag suffix. All
        /// four start null.
        /// </summary>
        public string server_hangqing_connection_status { get; set; }
        private string server_hangqing_connection_status_changed_flag { get; set; }
        public string server_trade_connection_status { get; set; }
        private string server_trade_connection_status_changed_flag { get; set; }

        /// <summary>
        /// Eight private lists, each typed to one record class. They are null until assigned.
        /// </summary>
        private List<GuaDanInfo> needDelGuaDanOrderNo { get; set; }
        private List<ChengJiaoDetailInfo> needAddChengJiaoDetailOrderNo { get; set; }
        private List<ChengJiaoInfo> needAddChengJiaoSubTotalOrderNo { get; set; }
        private List<ChengJiaoInfo> needAddChengJiaoTotalOrderNo { get; set; }
        private List<ChengJiaoSelfInfo> needAddChengJiaoSelfOrderNo { get; set; }
        private List<ChiCangInfo> needAddChiCangOrderNo { get; set; }
        private List<ChiCangInfo> needAddChiCangDetailOrderNo { get; set; }
        private List<PingCangInfo> needAddPingCangOrderNo { get; set; }


        /// <summary>
        /// Null until assigned, like the other list auto-properties.
        /// </summary>
        public List<XiaDanDefaultInfo> HeYueDefaultQuantityList { get; set; }

        /// <summary>
        /// Runs once, before first use of MainWindow and after all static field initializers above,
        /// so selfSetting and versionType already hold their initial values when setValue reads
        /// them. An exception thrown here surfaces as TypeInitializationException, and later uses
        /// of the type fail as well.
        /// </summary>
        static MainWindow()
        {
            // setValue appends to the current selfSetting, so it must run only once. A second call
            // nests the folder, e.g. "<LocalAppData>\JalriRex\ShiPan\" becomes
            // "<LocalAppData>\JalriRex\ShiPan\\ShiPan\".
            selfSetting = setValue();
        }

        /// <summary>
        /// 设置常用的值
        /// </summary>

        public static string setValue()
        {
            // Every branch at the end assigns this variable, so this initial value is never
            // returned.
            string home_config = "";
            try
            {
                // Relative path, resolved against the current working directory just like the
                // versionType initializer's path, so both read the same file. Each line is
                // decrypted on its own, so each line must be a complete ciphertext.
                string[] result = Utils.getFileContent("./config/frontserver.ini");
                for (int i = 0; i < result.Length; i++)
                {
                    // Removes any '\r' so Windows line endings reach neither DecryptDES nor the
                    // key comparison.
                    string line_text = result[i].Replace("\r", "");
                    line_text = CommonClassLib.CommonFunction.DecryptDES(line_text);
                    // Section headers are skipped, and the section itself is not tracked, so a
                    // Type key under any section matches.
                    if (line_text.StartsWith("[") && line_text.EndsWith("]"))
                    {
                        continue;
                    }
                    else
                    {
                        // Splits on every '='. For example, "Type=2" gives ["Type","2"], while
                        // "Type=2=x" gives three parts and is skipped, as is a line with no '='.
                        // Nothing is trimmed, so "Type = 2" does not match.
                        string[] line_info = line_text.Split('=');
                        if (line_info.Length == 2)
                        {
                            if (line_info[0] == "Type")
                            {
                                versionType = line_info[1];
                                // Stops at the first matching line, so later Type entries are
                                // ignored. If no line matches, versionType keeps the value from
                                // its field initializer.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Wraps any read, decrypt or split failure and rethrows it. Because this runs from
                // the static constructor, it aborts type initialization.
                throw new CommonClassLib.ZDException(e, "CybeRa", "Utils", "getIniFileContent", CommonClassLib.LogLevel.SYSTEMERROR);
            }

            home_config = "";
            // Exact string comparison. For example, "2" selects Moni, while " 1" or an empty value
            // falls through to All.
            if (versionType == "1")
            {
                // e.g. "<LocalAppData>\JalriRex" gives "<LocalAppData>\JalriRex\ShiPan\".
                home_config = selfSetting + "\\ShiPan\\";
            }
            else if (versionType == "2")
            {
                home_config = selfSetting + "\\Moni\\";
            }
            else
            {
                // Any value other than exactly "1" or "2" lands here.
                home_config = selfSetting + "\\All\\";
            }


            // The returned path ends with a backslash, so callers can append file names to it
            // directly.
            return home_config;
        }
    }
}
