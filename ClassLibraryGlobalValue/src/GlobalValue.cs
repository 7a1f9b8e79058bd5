/*
 * Holds process-wide state as public static fields that the rest of the program reads and writes
 * directly: market display rows, contract lists, trading-day and trading-time data, display and
 * alarm settings, and per-exchange values. There are no methods, so the only setup is the field
 * initializers. Fields without an initializer stay null, zero or false until other code assigns
 * them.
 */
using ActivityLibraryComFunction;
using ClassLibrarySocket;
using CommonClassLib;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ClassLibraryGlobalValue
{
    public class GlobalValue
    {
        /// <summary>
        /// BindingList raises ListChanged events, so controls bound to this list see rows as they
        /// are added or removed.
        /// </summary>
        public static BindingList<MarketInfoDisplay> marketDataList = new BindingList<MarketInfoDisplay>();


        public static List<UseContract> contractDataList = new List<UseContract>();
        public static bool frushMarketDataDisplayFlag = false;
        public static bool contractDataLoadedFlag = false;

        //交易日
        public static DateTime tradeDay;

        public static string messageReq    = "REQ-C";

        //异常数据日志
        public static ActivityLibraryComFunction.InLogger     exceptionLog;

        public static List<string>   lstDataFile = new   List<string>();
        //交易时间
        public static List<CommodityTradeTimeInfo>  lstTradeTimeInfo = new List<CommodityTradeTimeInfo>(); 
        public static List<DstInfo> lstDstInfo = new List<DstInfo>();
        //MessageID
        public static int messageID;
        //k线走势图
        public static Dictionary<string, List<MarketDataForAly>> glstKLineData;
        public static string gCurrentTime = null;
        public static ProgressBarForm barForm = null;
        //过滤天数
        public static string anyDays = "3";
        public static string anyMins = "20";
        public static string anySecs = "20";
        //隐藏无价格数据
        public static string gHidenPrice = "0";
        public static string Market_Space_Char = "—";

        /// <summary>
        /// IC
        /// </summary>
        #region IC
        public static ConcurrentDictionary<string, MarketInfoDisplay> allMarketInfoDic = new ConcurrentDictionary<string, MarketInfoDisplay>();
        public static string gCacheSize;
        /// <summary>
        /// Stays null until assigned, and a C# lock statement on a null object throws
        /// ArgumentNullException.
        /// </summary>
        public static Object lockCache;
        /// <summary>
        /// Null until assigned; unlike allMarketInfoDic it is not created here, so code using it
        /// must run after whatever creates it.
        /// </summary>
        public static ConcurrentDictionary<string, MarketInfo> gDIcMarketInfo;
        #endregion

        /// <summary>
        /// 配置文件
        /// </summary>
        #region Config

        public static string SETTING_TYP_PIC = "0";
        public static string SETTING_TYP_GRID = "1";
        public static string SETTING_TYP_COMM = "2";

        /// <summary>
        /// These codes reuse the strings "0" and "1" from the SETTING_TYP_PIC group, so a code only
        /// has meaning together with the group it is compared against.
        /// </summary>
        public static string SETTING_TYP_FONT = "0";
        public static string SETTING_TYP_COLOR = "1";

        /// <summary>
        /// The Create option makes GetFolderPath create the local application data folder if it is
        /// missing; the subfolder is only appended here, not created.
        /// </summary>
        public static string selfSetting = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create) + "\\IxraRio";//自定义配置存放路径
        public static Dictionary<string, List<string[]>> gDIcSetting;

        #endregion

        /// <summary>
        /// 系统设置
        /// </summary>
        #region 设置
        /// <summary>
        /// 界面显示风格
        /// </summary>
        public static string selectedStyle;
        public static string useLayout;
        public static List<string> glstKeyWords;
        public static string synWindows;
        /// <summary>
        /// synWindows is meant to hold one of these two strings, "1" or "0".
        /// </summary>
        public static string SETTING_SYN_WINDOWS = "1";
        public static string SETTING_OUTSYN_WINDOWS = "0";
        /// <summary>
        /// 自选合约文件
        /// </summary>
        public static string SelfSelectedListFile = selfSetting + "\\config\\list_heyue_selected.cfg";
        public static string SelfSelectedListFile2 = selfSetting + "\\config\\list_heyue_selected2.cfg";
        public static string StrategySelectedListFile = selfSetting + "\\config\\list_Strategy_selected.cfg";
        public static string currentLayout;
        public static string currentLayoutChild;
        public static string autoSaveLayout="1";
        #endregion
        /// <summary>
        /// 提示设置
        /// </summary>
        #region
        public static string alarmSettingFile=selfSetting+"\\alarmSettingFile.cfg";
        public static string alarmHisFile = selfSetting + "\\alarmHistoryFile.cfg";
        public static Dictionary<string, AlarmInfo> gDicAlarm;
        public static List<AlarmHistory> alamHistory;
        public static string autoAlarm;
        public static string doAlarm;
        #endregion

        public static string currentLanguage;

        public static string version;

        public static bool ReqSettlePrice = false;

        /// <summary>
        /// Each per-exchange value starts at 0 until other code sets it.
        /// </summary>
        public static int FCMEMarket = 0;
        public static int FCMECOMEXMarket = 0;
        public static int FCMENYMEXMarket = 0;
        public static int FCMECBTMarket = 0;

        public static bool canQiquan = false;

        public static Dictionary<string, MainContract> lstMainContract = new Dictionary<string, MainContract>();
        /// <summary>
        /// Held as a string, so callers must parse it to use it as a count.
        /// </summary>
        public static string MAX_COUNT = "30000";
        public static string userId;

        //合约可用类型(CBOT ,CME, COMEX, NYMEX) 
        public static string[] contractTypes;
        //合约是否请求过,避免重新登录时重新请求(CBOT ,CME, COMEX, NYMEX) 
        public static Dictionary<string, bool> requestedContractTypes;

        public static int ICEUSMarket = 0;
        public static int ICEECMarket = 0;
        public static int ICEEFMarket = 0;
        public static string JGTTag = "";
    }
}
