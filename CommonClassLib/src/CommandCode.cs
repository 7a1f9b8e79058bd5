/*
 * Holds the command codes carried in NetInfo.code as public static strings and maps them to
 * Chinese display names through one dictionary. The dictionary is built when the class is first
 * used. getCommandNameByCode is the only lookup. It falls back to the code itself, so callers can
 * log its result without checking for a missing key. A new command needs both a field and a
 * dictionary entry, or it prints as its raw code.
 */
using System;
using System.Collections.Generic;

namespace CommonClassLib
{
    /// <summary>
    /// 指令代码：NetInfo.code 的取值，每个指令8个字符
    /// </summary>
    public class CommandCode
    {
        //心跳
        public static string HEARTBIT = "HEARTBIT";
        //登录
        public static string LOGIN = "LOGIN001";
        //异地登录
        public static string LOGINMULTI = "LOGINMUL";
        //登录被踢出
        public static string LOGINRID = "LOGINRID";
        //取版本信息
        public static string GETVERSION = "GETVERSN";
        //修改密码
        public static string MODIFYPW = "MODIFYPW";
        //申请短信验证码
        public static string ReqVerifyCode = "REQVERCD";
        //安全验证
        public static string SafeVerify = "SAFEVERI";
        //取密保问题
        public static string GetVerifyQuestionList = "GETQUEST";
        //设置密保问题
        public static string SetVerifyQA = "SETVERQA";
        //取登录历史
        public static string GetLoginHistoryList = "GETLGHIS";
        //冻结用户
        public static string FROZENUSER = "FROZENUS";
        //解冻用户
        public static string UNFROZENUSER = "UNFROZEN";
        //取交易所
        public static string GETEXCHANGE = "GETEXCHG";
        //取合约
        public static string GETTCONTRACT = "GETCONTR";
        //更新合约
        public static string UpdateContractFuture = "UPDCONTR";
        //取策略
        public static string GETSTRATEGY = "GETSTRAT";
        //取策略明细
        public static string GETSTRATEGYDETAIL = "GETSTRDT";
        //取币种
        public static string CURRENCYLIST = "CURRENCY";
        //取交易时间
        public static string GetTradeTime = "GETTRDTM";
        //取板块
        public static string GetPlateList = "GETPLATE";
        //取活跃期权
        public static string GetActiveOptionList = "GETACTOP";
        //取结算价
        public static string GetSettlePrice = "GETSETPR";
        //行情
        public static string MARKET01 = "MARKET01";
        //下单
        public static string ORDER = "ORDER001";
        //下单(策略)
        public static string ORDER002 = "ORDER002";
        //下单(条件单)
        public static string ORDER003 = "ORDER003";
        //下单(止损止盈)
        public static string ORDER004 = "ORDER004";
        //取系统号
        public static string SYSTEMNOGET = "SYSNOGET";
        //撤单
        public static string CANCEL = "CANCEL01";
        //撤单回报
        public static string CANCELCAST = "CANCLCST";
        //改单
        public static string MODIFY = "MODIFY01";
        //成交回报
        public static string FILLEDCAST = "FILCST01";
        //委托状态
        public static string ORDERSTATUS = "ORDSTATU";
        //持仓状态
        public static string HOLDSTATUS = "HLDSTATU";
        //委托查询
        public static string ORDERSEARCH = "ORDSERCH";
        //成交查询
        public static string FILLEDSEARCH = "FILSERCH";
        //持仓查询
        public static string OPENSEARCH = "OPNINTER";
        //持仓明细查询
        public static string OPENDETAIL = "OPNDETAL";
        //昨持仓查询
        public static string YHOLDSEARCH = "YHLDSRCH";
        //资金查询
        public static string ACCOUNTSEARCH = "ACCSERCH";
        //资金查询结束
        public static string ACCOUNTLAST = "ACCLAST1";
        //历史资金查询
        public static string SearchHistoryAccount = "HISACCNT";
        //调期
        public static string CHANGEDATE = "CHGDATE1";
        //调期查询
        public static string CHANGELIST = "CHGLIST1";
        //设置止损止盈
        public static string SETYINGSUN = "SETYNGSN";
        //删除止损止盈
        public static string DELYINGSUN = "DELYNGSN";
        //止损止盈查询
        public static string GETYINGSUNLIST = "GETYNGSN";
        //设置条件单
        public static string ConditionSet = "CONDTSET";
        //删除条件单
        public static string ConditionDel = "CONDTDEL";
        //条件单查询
        public static string GetConditionList = "GETCONDT";
        //出入金申请
        public static string MoneyApply = "MONEYAPP";
        //出入金申请查询
        public static string GetMoneyApplyList = "GETMONEY";
        //消息
        public static string SENDMSG = "SENDMSG1";
        //日报表
        public static string ReportDaily = "RPTDAILY";
        //日结算单
        public static string ReportSettleDaily = "RPTSETDL";
        //月报表
        public static string ReportMonthly = "RPTMONTH";

        /// <summary>
        /// Built by a static field initializer, and static initializers run in text order, so this
        /// runs after the code fields above. A code field declared below this line would still be
        /// null here, and Add would throw on the null key, failing initialization of the whole
        /// type. Two codes with the same value also throw, as duplicate keys. The keys are the
        /// field values at initialization time; the fields are not readonly, and reassigning one
        /// later leaves the dictionary keyed on the old string.
        /// </summary>
        private static Dictionary<string, string> commandNames = new Dictionary<string, string>()
        {
            { HEARTBIT, "心跳" },
            { LOGIN, "登录" },
            { LOGINMULTI, "异地登录" },
            { LOGINRID, "登录被踢出" },
            { GETVERSION, "取版本信息" },
            { MODIFYPW, "修改密码" },
            { ReqVerifyCode, "申请短信验证码" },
            { SafeVerify, "安全验证" },
            { GetVerifyQuestionList, "取密保问题" },
            { SetVerifyQA, "设置密保问题" },
            { GetLoginHistoryList, "取登录历史" },
            { FROZENUSER, "冻结用户" },
            { UNFROZENUSER, "解冻用户" },
            { GETEXCHANGE, "取交易所" },
            { GETTCONTRACT, "取合约" },
            { UpdateContractFuture, "更新合约" },
            { GETSTRATEGY, "取策略" },
            { GETSTRATEGYDETAIL, "取策略明细" },
            { CURRENCYLIST, "取币种" },
            { GetTradeTime, "取交易时间" },
            { GetPlateList, "取板块" },
            { GetActiveOptionList, "取活跃期权" },
            { GetSettlePrice, "取结算价" },
            { MARKET01, "行情" },
            { ORDER, "下单" },
            { ORDER002, "下单(策略)" },
            { ORDER003, "下单(条件单)" },
            { ORDER004, "下单(止损止盈)" },
            { SYSTEMNOGET, "取系统号" },
            { CANCEL, "撤单" },
            { CANCELCAST, "撤单回报" },
            { MODIFY, "改单" },
            { FILLEDCAST, "成交回报" },
            { ORDERSTATUS, "委托状态" },
            { HOLDSTATUS, "持仓状态" },
            { ORDERSEARCH, "委托查询" },
            { FILLEDSEARCH, "成交查询" },
            { OPENSEARCH, "持仓查询" },
            { OPENDETAIL, "持仓明细查询" },
            { YHOLDSEARCH, "昨持仓查询" },
            { ACCOUNTSEARCH, "资金查询" },
            { ACCOUNTLAST, "资金查询结束" },
            { SearchHistoryAccount, "历史资金查询" },
            { CHANGEDATE, "调期" },
            { CHANGELIST, "调期查询" },
            { SETYINGSUN, "设置止损止盈" },
            { DELYINGSUN, "删除止损止盈" },
            { GETYINGSUNLIST, "止损止盈查询" },
            { ConditionSet, "设置条件单" },
            { ConditionDel, "删除条件单" },
            { GetConditionList, "条件单查询" },
            { MoneyApply, "出入金申请" },
            { GetMoneyApplyList, "出入金申请查询" },
            { SENDMSG, "消息" },
            { ReportDaily, "日报表" },
            { ReportSettleDaily, "日结算单" },
            { ReportMonthly, "月报表" },
        };

        /// <summary>
        /// 指令的中文名称，不认识的指令返回指令代码本身
        /// </summary>
        public static string getCommandNameByCode(string code)
        {
            string name;
            // The null check is needed because Dictionary.TryGetValue throws on a null key. The
            // match is exact and case-sensitive: "ORDER001" gives "下单", but "order001" is not
            // found.
            if (code != null && commandNames.TryGetValue(code, out name))
            {
                return name;
            }
            // Codes that are not found come back unchanged: "XYZ12345" returns "XYZ12345" and null
            // returns null, so a null result only ever comes from null input.
            return code;
        }
    }
}
