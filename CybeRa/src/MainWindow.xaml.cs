/*
 * Declares the state of the main window: TCP, UDP and socket links to front, message, market and
 * option servers, WinForms context menus and chart form references, market-grid colours, logs,
 * worker threads, timers and Win32 imports for INI files, mouse input, idle time, file opening and
 * network status. System.Windows.Forms and System.Windows.Controls are both imported. The aliases
 * below therefore bind names such as Button, Label and TextBox to their WPF types, and WinForms
 * types are written out in full. The two queues are ConcurrentQueue, so threads can enqueue and
 * dequeue without an extra lock.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ActivityLibraryMarket;

using ClassLibrarySocket;
using CommonClassLib;
using ActivityLibraryComFunction;
using System.Runtime.InteropServices;
using CalmBeltFund.Trading.CTP;
using CTPInvoke;
using Wpf.Controls;
using Microsoft.Win32;
using System.Collections.Concurrent;
using System.Windows.Forms;
using CybeRa.bean;
using CybeRa.common;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using DataGrid = System.Windows.Controls.DataGrid;
using Label = System.Windows.Controls.Label;
using MenuItem = System.Windows.Controls.MenuItem;
using ScrollBar = System.Windows.Controls.Primitives.ScrollBar;
using TextBox = System.Windows.Controls.TextBox;

using System.Collections.ObjectModel;
using AuthCommon;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        //右键菜单
        public MenuItemRenderer menuItemRenderer;
        /// <summary>
        /// Created inline, so it can be enqueued to as soon as the window object exists; TryDequeue
        /// returns false rather than throwing when the queue is empty.
        /// </summary>
        private ConcurrentQueue<WeiTuoInfo> NeedFreshStatusStrategyWeituoInfoList=new ConcurrentQueue<WeiTuoInfo>();
        public CTPMarketData marketInnerObj;//
        public TcpConnectionObj marketInnerOurServerObj;//我方转发服务器端口
        public ChinaLib MarketLib;
        public TcpConnectionObj marketOptionServerConnectionObj;//期权行情转发服务器

        /// <summary>
        /// 标志位
        /// </summary>
        private StockInfo buttonsMarketInfo;

        /// <summary>
        /// 消息网络通讯接口
        /// </summary>
        public TelnoRioClientSocket messageTelnoRioClientSocket;
        #region 右键菜单
        /// <summary>
        /// K线右键菜单
        /// </summary>
        public ActivityLibraryMarket.MarketPicKlineForm KLinePic;
        /// <summary>
        /// No access modifier is written, so this field defaults to private like the explicitly
        /// private menus below.
        /// </summary>
        System.Windows.Forms.ContextMenuStrip KLinePopMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_KLineClose;

        /// <summary>
        /// 分时右键菜单
        /// </summary>
        public ActivityLibraryMarket.MarketPicMinute MinutePic;
        private System.Windows.Forms.ContextMenuStrip MinutePopMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_MinuteClose;

        /// <summary>
        /// Tick右键菜单
        /// </summary>
        public ActivityLibraryMarket.MarketPicForm TickPic;
        private System.Windows.Forms.ContextMenuStrip TickPopMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_TickClose;

        //自定义双缓冲DataGridView
        public DoubleBufferDataGridView datagrid_SystemMsg, dataGrid_HangQing;
        //右键菜单
        private System.Windows.Forms.ContextMenuStrip MsgPopMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_MsgClose;

        /// <summary>
        /// 行情表格右键菜单——跟踪买一卖一
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip MarketPopMenu;
        /// <summary>
        /// Items for the market grid's right-click menu; each is null until created, so code that
        /// reads them must run after they are built.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_AddSelf1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_AddSelf2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_DelSelfSelect;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_DelSelfAll;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_SetStrategy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_SetContract;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_DelStrategySelect;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_DelStrategyAll;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Style;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Style_Black;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Style_White;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Style_Green;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Style_Grey;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Style_SelfDefine;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ShowFivePrice;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ShowGridLine;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ShowHidePrice;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_AutoWidth;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ColumnDisplay;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ContractDefine;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_StrategyDefine;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_StrategyModify;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_KLine;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_KLine2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_KLine3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Tick;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Tick2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Tick3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Minute;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Minute2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Minute3;

        //行情表格风格调整
        public System.Drawing.Color brush_font_data_market;//行情数据字体前景色
        /// <summary>
        /// These are System.Drawing.Color, the WinForms type, not System.Windows.Media.Color, so
        /// they cannot be given to WPF brushes without conversion.
        /// </summary>
        public System.Drawing.Color brush_back_data_market;//行情数据单元格背景色
        public System.Drawing.Color brush_font_header_market;//行情表头字体前景色
        public System.Drawing.Color brush_back_header_market;//行情表头单元格背景色
        public System.Drawing.Color upColor_market;//行情表格上涨前景色
        public System.Drawing.Color downColor_market;//行情表格下跌前景色
        public System.Drawing.Color changeColor_market;//行情表格变化前景色
        public System.Drawing.Color sameColor_market;//行情表格拼平前景色
        public System.Drawing.Color rowBorderColor_market;//行情表格行边框颜色
        /// <summary>
        /// Until assigned, each colour field here holds default(Color), which equals Color.Empty
        /// rather than black.
        /// </summary>
        public System.Drawing.Color rowBackColor_market;
        #endregion

        /// <summary>
        /// Both handles stay IntPtr.Zero until assigned.
        /// </summary>
        public IntPtr excelHandle;
        public IntPtr innerMarketHandle;
        #region 超大单窗口
        public ChaoDan chaodan;
        public ExcelMsgWin excelWin;
        public InnerMarketMsgWin innerMarketWin;
        #endregion

        #region 是否连接内盘行情
        #endregion

        /// <summary>
        /// 采用CITT接口
        /// </summary>
        public CommunicationServer_CITT frontServerConnectionObj_CITT;

        #region 窗体数据列表声明
        //窗口数据结构
        ObservableCollection<HoldInfoInner> HoldDataListInner;//持仓信息
        /// <summary>
        /// ObservableCollection raises change notifications to bound WPF controls, and by default
        /// those controls reject changes made from a thread other than the one that owns them, so
        /// updates to these collections belong on the dispatcher thread.
        /// </summary>
        ObservableCollection<AccountInfoInner> AccountDataListInner;//账户信息内盘
        public UdpSendSocket marketDataReceiveSocket;

        ObservableCollection<PopupInfo> PopupList;//行情表格popup数据
        #endregion
        public TcpConnectionObj frontServerConnectionObj;//内外盘统一前置服务器
        public TcpConnectionObj msgServerConnectionObj;//内外盘统一消息服务器

        /// <summary>
        /// Unlike the queue above, this one is not created inline and stays null until assigned, so
        /// an enqueue before that throws NullReferenceException.
        /// </summary>
        ConcurrentQueue<NetInfo> ReceiveDataQueue;//接收数据的队列-改成队列互斥
        
        public LockSystem lockSystem;
        #region 日志
        #endregion

        #region FTP文件下载
        public string ftpServerIp;
        public int ftpServerPort;
        public string ftpServerUser;
        public string ftpServerPwd;
        public FTPClass myFTP;
        #endregion
        DataReadWrite datareadwriteSendToFront;
        public DataReadWrite datareadwriteSendToMarket;
        /// <summary>
        /// errorMsgLog and exceptionMsgLog are created inline and usable at once, while
        /// tradeInfoLog, orderInfoLog and requestInfoLog stay null until assigned.
        /// </summary>
        public WriteLog errorMsgLog = new WriteLog();
        WriteLog tradeInfoLog;//交易时所发送的消息
        public WriteLog orderInfoLog;

        public WriteLog exceptionMsgLog = new WriteLog();

        public ZDLogger gatewayErrorLog;

        public WriteLog requestInfoLog;//请求日志
        StatusInfo StatusInfo;//状态栏账户信息
        StatusInfo ChicangInfo;//状态栏持仓信息
        StatusInfo ChicangTotalInfo;//所有持仓信息
        public NoResponse noResponse;
        public HeYueSelect heyueSelect;
        public WPFModifyPassWord passWordchild;

        /// <summary>
        /// 消息进程间通讯结构体
        /// </summary>
        Win32API.COPYDATASTRUCT data;

        /// <summary>
        /// 定义窗体数据集合全局变量
        /// </summary>
        ObservableCollection<StockInfo> stockDataCollection;

        /// <summary>
        /// 交易下单显示结构体
        /// </summary>
        public XiaDanInfo xiadanInfo;//下单组件
        /// <summary>
        /// 风格
        /// </summary>
        public FengGeInfo fenggeInfo;
        
        #region 通信线程
        /// <summary>
        /// These are only references: each thread must be constructed and started before use, and a
        /// Thread object can be started once, so running a worker again needs a new Thread.
        /// </summary>
        public Thread threadFrushHangQing;//刷行情的线程
        public Thread threadFrushTrade;////刷新交易信息的线程
        public Thread threadSendMarketDataMessage;
        public Thread threadFrushMarketFull;
        public Thread threadFrushMarketFilled;

        public Thread threadFrushMarketPrice;
        public Thread threadSendReceive;
        #endregion
        TimeSpan begintime;
        TimeSpan endtime;

        /// <summary>
        /// These match the Win32 OF_READWRITE and OF_SHARE_DENY_NONE flags; OR-ed together (2 |
        /// 0x40 = 0x42) they ask _lopen for read-write access without denying other processes
        /// access to the file.
        /// </summary>
        public const int OF_READWRITE = 2;//定义可读写
        public const int OF_SHARE_DENY_NONE = 0x40;//定义共享方式

        #region 实现界面拖拽以及移动
        private DockPanel panelUpper;
        private DockPanel mainSelectedPanel;
        private MenuItem mainSelectedMenu;
        #endregion

        /// <summary>
        /// WinForms timers raise Tick on the thread whose message loop created them, so their
        /// handlers may touch UI objects directly, but a long handler stalls the window.
        /// </summary>
        private System.Windows.Forms.Timer timer_Login;
        private System.Windows.Forms.Timer timer_LoginSuccessInnerMarket;
        public FollowPrice FollowPriceDelegate;
        private System.Windows.Forms.Timer timer_RequestMarket;
        private System.Windows.Controls.DataGridColumn _columnWidthChanged;
        private System.Windows.Forms.Timer timer_ChangeTabControl_HangQing_Size;

        #region 本文件夹内事件处理方法
        [DllImport("kernel32")]//返回0表示失败，非0为成功  
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        /// <summary>
        /// If the section or key is absent, the default string def is copied into retVal instead;
        /// size should not exceed retVal's capacity, and a value longer than size minus one
        /// characters is truncated.
        /// </summary>
        [DllImport("kernel32")]//返回取得字符串缓冲区的长度  
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        #region 进程间通讯与进程句柄
        /// <summary>
        /// dwFlags selects moves and button presses; dx and dy are relative moves unless the
        /// absolute flag is set, in which case they are scaled 0 to 65535 across the screen.
        /// </summary>
        [DllImport("user32")]
        public static extern void mouse_event(int dwFlags, int dx, int dy, int dwData, int dwExtraInfo);//模拟鼠标事件


        /// <summary>
        /// The struct's size field must be set before the call; on success it receives the tick
        /// count of the last keyboard or mouse input, so idle time is the current tick count minus
        /// that value, e.g. 500000 − 440000 = 60000 ms, or one minute.
        /// </summary>
        [DllImport("user32.dll")]//无操作自动退出
        private static extern bool GetLastInputInfo(ref MainWindow.LASTINPUTINFO plii);

        /// <summary>
        /// Returns -1 (HFILE_ERROR) when the file cannot be opened, for example when it is missing
        /// or held by another process in a conflicting share mode; a returned handle should be
        /// closed after use.
        /// </summary>
        [DllImport("kernel32.dll")]//判断用户是否登录
        public static extern IntPtr _lopen(string lpPathName, int iReadWrite);
        #endregion
        #region 程序启动
        /// <summary>
        /// Returns true when the system has a configured connection and fills the out value with
        /// flags describing its type; reservedValue must be 0, and a true result does not prove
        /// that any particular server is reachable.
        /// </summary>
        [DllImport("wininet")]
        private static extern bool InternetGetConnectedState(out int connectionDescription, int reservedValue);
        #endregion

        #endregion
    }
}
