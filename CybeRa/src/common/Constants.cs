/*
 * Holds the application's shared vocabulary as public static fields. Most are Chinese display
 * strings for order sides, order types, order statuses, open and close choices, money transfer
 * states and spread formulas. A few are integer codes for server kinds and connection roles. The
 * rest are order-number prefixes and WPF brushes for buttons, windows, tabs and result text. The
 * fields are static and not readonly, so each value is shared across the whole process and any
 * assignment changes it for every reader. Several strings appear under more than one name, so
 * comparing by value cannot tell those names apart. window_Background has no initial value and
 * stays null until some code assigns it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace CybeRa.common
{
    /// <summary>
    /// Has no access modifier, so the class is internal and only code in this assembly can read
    /// these fields.
    /// </summary>
    class Constants
    {
        // 1 代表启用，0 代表不启用的常量
        public static string FLAG_ON = "1";
        /// <summary>
        /// The flag pair is text, not bool or int, so a check must compare strings. A value such as
        /// "2" or "on" matches neither flag.
        /// </summary>
        public static string FLAG_OFF = "0";

        /// <summary>
        /// The BUYSALE prefix is shared by these side labels, a market-trade label and, further
        /// down, the FOK and IOC fill conditions. The prefix alone does not show which group a
        /// constant belongs to.
        /// </summary>
        public static string TRADE_BUYSALE_BUY = "买";
        public static string TRADE_BUYSALE_SALE = "卖";
        public static string TRADE_BUYSALE_MARKET = "市价交易";

        /// <summary>
        /// Three hold directions: net, buy side and sell side.
        /// </summary>
        public static string HOLD_DIRECTORY_NO = "净持仓";
        public static string HOLD_DIRECTORY_BUY = "持买";
        public static string HOLD_DIRECTORY_SALE = "持卖";

        // 交易方式的常量
        public static string TRADE_ORDERTYPE_LIMIT = "限价";
        public static string TRADE_ORDERTYPE_MARKET = "市价";
        public static string TRADE_ORDERTYPE_STOPLIMIT = "限价止损";
        public static string TRADE_ORDERTYPE_STOPMARKET = "市价止损";
        public static string TRADE_ORDERTYPE_ICE = "冰山单";

        // 交易单类型的常量
        public static string TRADE_TRADETYPE_MARKET = "电子单";   // 交易单类型/客户端账户方式
        /// <summary>
        /// Eight order-source labels. Only the Dealer one mixes Latin letters into its text, and
        /// matching it is case-sensitive.
        /// </summary>
        public static string TRADE_TRADETYPE_DEALER = "Dealer单";
        public static string TRADE_TRADETYPE_FORCE = "强平单";
        public static string TRADE_TRADETYPE_YINGSUN = "盈损单";
        /// <summary>
        /// Same text as TRADE_STATUS_TIAOJIANDAN, so a value read back as text cannot show whether
        /// it came from the type set or the status set.
        /// </summary>
        public static string TRADE_TRADETYPE_TIAOJIAN = "条件单";
        public static string TRADE_TRADETYPE_MANUAL = "人工单";
        public static string TRADE_TRADETYPE_RECORD = "录入单";
        public static string TRADE_TRADETYPE_MOVE = "移仓单";

        public static string TRADE_FILLTYPE_REGULAR = "正常交易";

        // 订单成交状态： 
        public static string TRADE_BUYSALE_FOK = "完全或取消";
        /// <summary>
        /// FOK fills the whole quantity or cancels. IOC fills what it can at once and cancels the
        /// rest.
        /// </summary>
        public static string TRADE_BUYSALE_IOC = "部分后取消";

        /// <summary>
        /// These five open and close choices pair with TRADE_CHICANG_TYPE_TODAY and
        /// TRADE_CHICANG_TYPE_YESTODAY, which label today's and earlier positions.
        /// </summary>
        public static string TRADE_KAIPING_AUTO = "自动";
        public static string TRADE_KAIPING_KAICANG = "开仓";
        public static string TRADE_KAIPING_PINGCANG = "平仓";
        public static string TRADE_KAIPING_PINGJIN = "平今";
        public static string TRADE_KAIPING_PINGZUO = "平昨";

        // 交易状态量
        //未触发，已触发， 主动挂单，主动部分成交，主动完全成交，主动已平仓，被动挂单，被动部分成，
        //成交异常，主动平仓，已撤消，已请求，已排队，部分成交，完全成交，已终止，缺腿终止，埋单，
        //埋单删除，自动单，自动单删除，条件单，条件单删除
        public static string TRADE_STATUS_WEICHUFA = "未触发";
        /// <summary>
        /// These two texts equal CONDITION_ORDER_STATUS_WEICHUFA and
        /// CONDITION_ORDER_STATUS_YICHUFA, so trade and condition-order statuses with these values
        /// compare equal.
        /// </summary>
        public static string TRADE_STATUS_YICHUFA = "已触发";
        public static string TRADE_STATUS_ZHUDONGGUADAN = "主动挂单";
        public static string TRADE_STATUS_ZHUDONGBUFEN = "主动部分成交";
        public static string TRADE_STATUS_ZHUDONGWANQUAN = "主动完全成交";
        public static string TRADE_STATUS_ZHUDONGYIPINGCANG = "主动已平仓";
        public static string TRADE_STATUS_BEIDONGGUADAN = "被动挂单";
        public static string TRADE_STATUS_BEIDONGBUFEN = "被动部分成交";
        public static string TRADE_STATUS_FILLEDEXCEPTION = "成交异常";
        public static string TRADE_STATUS_ZHUDONGPINGCANG = "主动平仓";
        /// <summary>
        /// This, 已撤单 and 已撤余单 are three different cancel texts. A test for one of them does not
        /// catch the other two.
        /// </summary>
        public static string TRADE_STATUS_YICHEXIAO = "已撤消";
        public static string TRADE_STATUS_YIQINGQIU = "已请求";
        public static string TRADE_STATUS_YIPAIDUI = "已排队";
        public static string TRADE_STATUS_BUFEN = "部分成交";
        public static string TRADE_STATUS_WANQUAN = "完全成交";
        /// <summary>
        /// 已撤单, 已撤余单 and the last two statuses (资金不足, 指令失败) are not in the list in the comment
        /// above, so that list is not complete.
        /// </summary>
        public static string TRADE_STATUS_YICHEDAN = "已撤单";
        public static string TRADE_STATUS_YICHEYUDAN = "已撤余单";
        public static string TRADE_STATUS_YIZHONGZHI = "已终止";
        public static string TRADE_STATUS_QUETUIZHONGZHI = "缺腿终止";
        public static string TRADE_STATUS_MAIDAN = "埋单";
        public static string TRADE_STATUS_MAIDAN_DEL = "埋单删除";
        public static string TRADE_STATUS_ZIDONGDAN = "自动单";
        public static string TRADE_STATUS_ZIDONGDAN_DEL = "自动单删除";
        public static string TRADE_STATUS_TIAOJIANDAN = "条件单";
        public static string TRADE_STATUS_TIAOJIANDAN_DEL = "条件单删除";
        public static string TRADE_STATUS_ZIJIN_LESS = "资金不足";
        public static string TRADE_STATUS_ZHILING_FAIL = "指令失败";

        // 投机保值的常量
        public static string TRADE_TOUBAO_TOUJI = "投机";
        public static string TRADE_TOUBAO_BAOZHI = "保值";

        // 平仓撤单方式
        public static string TRADE_PINGCANG_CANCELMETHOD_ZHUBI = "逐笔撤单";
        public static string TRADE_PINGCANG_CANCELMETHOD_PINGMAN = "平满撤单";


        //客户端-账户-合约组合方式
        public static string TRADE_ZUHETYPE_DANTUI_HEYUE = "单腿合约";

        //一键平仓按分笔还是全部
        public static string TRADE_QUICK_PINGCANG_METHOD_FENBI = "分笔";
        public static string TRADE_QUICK_PINGCANG_METHOD_ALL = "全部";

        //客户端-账户- 交易价、挂单价的默认价格类型 
        public static string TRADE_DEFAULT_PRICE_ZUIXIN = "最新价";
        public static string TRADE_DEFAULT_PRICE_DUIPAN = "对盘价";
        public static string TRADE_DEFAULT_PRICE_NO = "不默认";
        public static string TRADE_DEFAULT_PRICE_GUADAN = "挂单价";   

        //报单响应 ： 
        public static string TRADE_RESPONSE_SUCCESS = "报单成功";
        /// <summary>
        /// The failure responses are whole sentences. Matching them needs the exact text, including
        /// the full-width comma in the first one.
        /// </summary>
        public static string TRADE_RESPONSE_FAIL_CHICANG_LESS = "报单失败，客户持仓不足平";
        public static string TRADE_RESPONSE_FAIL_MONEY_LESS = "资金不足于开新仓";
        public static string TRADE_RESPONSE_SUCCESS_CANCELED = "撤单成功";

        // 客户端 单腿持仓显示内容2：全部、单笔、不显示
        public static string TRADE_CHICANG_DANBI = "单笔持仓";
        public static string TRADE_CHICANG_QUANBU = "全部持仓";
        public static string TRADE_CHICANG_NO = "不显持仓";

        // 网络状态是否报警： 
        public static string TRADE_NETSTATUS_ALERT_VOICE = "声音报警";
        public static string TRADE_NETSTATUS_ALERT_WINDOW = "窗口报警";
        public static string TRADE_NETSTATUS_ALERT_NO = "无需报警";

        public static string TRADE_NETSTATUS_OK = "正常";
        public static string TRADE_NETSTATUS_FAIL = "断开";

        // 服务器类型：0为前置服务器，1为行情服务器，2为消息服务器，3为内盘行情服务器
        public static int TRADE_SERVER_FRONT = 0;
        /// <summary>
        /// Server kinds are ints from 0 to 3, unlike the string constants around them, so they
        /// compare with == on numbers.
        /// </summary>
        public static int TRADE_SERVER_MARKET = 1;
        public static int TRADE_SERVER_MSG = 2;
        public static int TRADE_SERVER_INNER_MarketData = 3;

        // 当前连接的服务器：主服务器、备用服务器（0为还未连接）
        public static int TRADE_SERVER_CURRENT_CONNETCTED_FALG_PRIMARY = 1;
        /// <summary>
        /// No field names 0, so code that tests for "not connected yet" has to use the literal 0.
        /// </summary>
        public static int TRADE_SERVER_CURRENT_CONNETCTED_FALG_BACKUP = 2;

        public static string TRADE_HEYUE_TYPE_QIHUO = "期货";
        public static string TRADE_HEYUE_TYPE_QIQUAN = "期权";
        public static string TRADE_HEYUE_TYPE_KUAQI = "跨期";
        public static string TRADE_HEYUE_TYPE_DEFINE = "自定义";
        /// <summary>
        /// SPREAD is the only contract-type label in Latin letters. Comparing "spread" to it with
        /// ordinary string equality does not match.
        /// </summary>
        public static string TRADE_HEYUE_TYPE_SPREAD = "SPREAD";
        /// <summary>
        /// Created empty when the class is first used. Every caller shares this one list, so items
        /// added by one part of the program are visible to all.
        /// </summary>
        public static List<String> glstKeyWords = new List<string>();
        /// <summary>
        /// These two position labels go with the close-today and close-yesterday choices above.
        /// </summary>
        public static string TRADE_CHICANG_TYPE_TODAY = "今仓";
        public static string TRADE_CHICANG_TYPE_YESTODAY = "昨仓";

        // 市场隐藏价格的 标志
        public static string MARKET_HIDE_PRICE_FLAG = "";

        // 盈损单LocalNo的开头
        public static string YINGSUN_ORDER_LOCALNO_START = "YS";

        // 条件单LocalNo的开头
        public static string CONDITION_ORDER_LOCALNO_START = "TJ";

        // 策略单LocalNo的开头
        public static string STRATEGY_ORDER_LOCALNO_START = "ZD";

        // 条件单 状态
        public static string CONDITION_ORDER_STATUS_WEICHUFA = "未触发";

        /// <summary>
        /// Six condition-order states: untriggered, triggered, setup failed, deleted, order placed
        /// and order failed. The first two share their text with the TRADE_STATUS values.
        /// </summary>
        public static string CONDITION_ORDER_STATUS_YICHUFA = "已触发";

        public static string CONDITION_ORDER_STATUS_FAIL = "设置失败";

        public static string CONDITION_ORDER_STATUS_DEL = "已删除";

        public static string CONDITION_ORDER_STATUS_ORDER_OK = "下单成功";

        public static string CONDITION_ORDER_STATUS_ORDER_FAIL = "下单失败";

        // 止损止盈设置失败的状态
        public static string YINGSUN_STATUS_FAIL = "止损失败";

        // 止损止盈设置窗口的标题
        public static string OWNED_TITLE_YINGSUN = "止损止盈设置";

        /// <summary>
        /// The message itself tells the user the system will close and that they must log in again.
        /// </summary>
        public static string LOAD_DATA_ERROR_MSG = "交易数据加载错误，系统将自动关闭，请重新登录系统！";

        /// <summary>
        /// Two plain ints, a count of 3 and 120 seconds. Changing them changes them for every
        /// reader in the process.
        /// </summary>
        public static int LOAD_DATA_REQUEST_AGAIN_TIMES = 3;
        public static int LOAD_DATA_REQUEST_WAIT_SECONDS = 120;

        /// <summary>
        /// Same text as TRADE_HEYUE_TYPE_KUAQI, so either field matches the same value.
        /// </summary>
        public static string KUAQI_NAME = "跨期";

        // 策略组合名称
        public static string STARTEGY_NAME = "策略组合";

        // 策略组合 名称==》代码
        public static string STARTEGY_CODE = "STARTEGY";

        /// <summary>
        /// Starts with the same characters as TRADE_HEYUE_TYPE_DEFINE. A StartsWith check for "自定义"
        /// matches both, while an equality check matches only the exact one.
        /// </summary>
        public static string STARTEGY_SELF_DEFINE = "自定义策略";

        #region 有效期/生效方式
        // 有效期/生效方式 ： 当日、永久、IOC（Immediate Or Cancel）立即成交否则取消
        public static string VALIDATE_TODAY = "当日有效";
        public static string VALIDATE_FOREVER = "永久有效";
        /// <summary>
        /// Written in Latin letters, unlike TRADE_BUYSALE_IOC, so the two texts are not
        /// interchangeable in a comparison.
        /// </summary>
        public static string VALIDATE_IOC = "IOC";
        #endregion

        #region 盈损单 触发方式
        // 盈损单 触发方式 ： 最新价、买价、卖价
        public static string YINGSUN_TRIGGER_TYPE_CURRPRICE = "按最新价触发";
        /// <summary>
        /// The three trigger prices for this order kind: last price, bid price and ask price.
        /// </summary>
        public static string YINGSUN_TRIGGER_TYPE_BUYPRICE = "按买价触发";
        public static string YINGSUN_TRIGGER_TYPE_SALEPRICE = "按卖价触发";
        #endregion

        // 主动 模式， 被动模式
        public static string MODAL_ZHUDONG = "主动";
        /// <summary>
        /// These two words begin every TRADE_STATUS text of the same mode. For example, "主动挂单"
        /// starts with "主动".
        /// </summary>
        public static string MODAL_BEIDONG = "被动";

        // 价格类型： 差价、比价
        // 差价： “主动-被动”，“主动-被动1-被动2”，“被动-主动”，“被动1+被动2-主动”
        // 比价： “主动/被动”，“主动/（被动1+被动2）”，“被动/主动”，“（被动1+被动2）/主动”

        public static string PRICETYPE_CHAJIA = "差价";
        /// <summary>
        /// Worked numbers: with the active leg at 3520 and the passive leg at 3480, 主动-被动 gives 40
        /// and 被动-主动 gives -40. With two passive legs at 1700 and 1750, 主动-被动1-被动2 gives 70.
        /// </summary>
        public static string PRICETYPE_CHAJIA_ZHUJIANBEI = "主动-被动";
        public static string PRICETYPE_CHAJIA_ZHUJIANBEI2 = "主动-被动1-被动2";
        public static string PRICETYPE_CHAJIA_BEIJIANZHU = "被动-主动";
        public static string PRICETYPE_CHAJIA_BEIJIANZHU2 = "被动1+被动2-主动";
        public static string PRICETYPE_BIJIA = "比价";
        /// <summary>
        /// With the same legs, 主动/被动 is 3520/3480 ≈ 1.0115 and 主动/(被动1+被动2) is 3520/3450 ≈ 1.0203.
        /// </summary>
        public static string PRICETYPE_BIJIA_ZHUCHUBEI = "主动/被动";
        /// <summary>
        /// The values use ASCII parentheses, while the comment above uses full-width ones. Text
        /// compared against these must use the ASCII form.
        /// </summary>
        public static string PRICETYPE_BIJIA_ZHUCHUBEI2 = "主动/(被动1+被动2)";
        public static string PRICETYPE_BIJIA_BEICHUZHU = "被动/主动";
        public static string PRICETYPE_BIJIA_BEICHUZHU2 = "(被动1+被动2)/主动";

        // 申请状态： 提交中、审核中、已审核、回退中、申请失败
        public static string MONEY_APPLY_STATUS_SUBMIT = "提交中";
        /// <summary>
        /// Five stages of a fund request, from submission through review to rollback or failure.
        /// </summary>
        public static string MONEY_APPLY_STATUS_SHENHEING = "审核中";
        public static string MONEY_APPLY_STATUS_YISHENHE = "已审核";
        public static string MONEY_APPLY_STATUS_HUITUI = "回退中";
        public static string MONEY_APPLY_STATUS_FAIL = "申请失败";

        // 入金方式： 现金、支票
        public static string MONEY_APPLY_INMETHOD_XIANJIN = "现金";
        /// <summary>
        /// Two deposit methods: cash and cheque.
        /// </summary>
        public static string MONEY_APPLY_INMETHOD_ZHIPIAO = "支票";

        // 出入金用途/类型： 转账、换汇、手续费、盈亏
        public static string MONEY_APPLY_USING_ZHUANZHANG = "转账";
        /// <summary>
        /// Four purposes for a transfer: transfer, currency exchange, fee and profit or loss.
        /// </summary>
        public static string MONEY_APPLY_USING_HUANHUI = "换汇";
        public static string MONEY_APPLY_USING_SHOUXUFEI = "手续费";
        public static string MONEY_APPLY_USING_YINGKUI = "盈亏";

        // 入金，出金
        public static string MONEY_APPLY_TYPE_IN = "入金";
        /// <summary>
        /// Direction of a fund request: money in or money out.
        /// </summary>
        public static string MONEY_APPLY_TYPE_OUT = "出金";

        // 策略单LocalNo的前缀
        public static string preLocalNo = "9";
        // Localno固定字符串后缀
        public static string endLocalNo = "000000";


        // Dealer单LocalNo的前缀，赋值： G
        public static string preLocalNoInner = "G";


        // Dealer单LocalNo的开头
        public static string DEALER_ORDER_LOCALNO_START = "DL";

        // 主力合约
        public static string MAIN_CONTRACT_END = "0000";
        //按钮显示的前景色
        public static System.Windows.Media.Brush button_Foreground =   System.Windows.Media.Brushes.Black;
        //按钮显示的背景色
        public static System.Windows.Media.Brush button_Background =  System.Windows.Media.Brushes.Yellow;
        //窗口的背景色
        public static System.Windows.Media.ImageBrush window_Background;
        //窗口的前景色
        public static System.Windows.Media.Brush window_Foreground =   System.Windows.Media.Brushes.White;
        //子窗体Tab标签的前景色
        public static Brush tabControl_Foreground = System.Windows.Media.Brushes.White;
        //子窗体选中的Tab标签的前景色
        public static Brush tabControl_Foreground_Selected = System.Windows.Media.Brushes.Green;
        //成功显示的字体的颜色   
        public static System.Windows.Media.Brush success_Foreground = System.Windows.Media.Brushes.LightSeaGreen;
        //失败显示的字体的颜色    
        public static System.Windows.Media.Brush fail_Foreground = System.Windows.Media.Brushes.Red;
    }
}
