/*
 * Holds the static state shared by the RTD server and the code that receives client messages: one
 * list for each record kind, the counters, the latest error, and the Excel callbacks that
 * ExcelRtdServer sets in ServerStart and clears in ServerTerminate. Because all of it is static,
 * every server instance in the process sees the same data.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace ExcelLib
{
    /// <summary>
    /// Excel实时数据(RTD)的全局数据：客户端发来的记录和Excel的刷新回调
    /// </summary>
    public class ExcelValue
    {
        //日志，放在ExcelLib.dll所在目录的log下，级别5的都写
        public static ExcelLog myLog = new ExcelLog(System.IO.Path.GetDirectoryName(typeof(ExcelValue).Assembly.Location)
            + "\\log\\ExcelLib.txt", 6);

        //各类记录的序号，收到一条加1
        public static int orderIndex = 0;
        public static int fillIndex = 0;
        public static int cancelIndex = 0;
        public static int modifyIndex = 0;
        //最近一条变化的行情在marketInfo中的位置(从1开始)
        public static int changeIndex = 0;
        //错误信息
        public static int errorIndex = 0;
        /// <summary>
        /// GetValue shows this for topics 00002 and 00000. RefreshData hands it over only while
        /// errorIndex is 1, then resets errorIndex to 0.
        /// </summary>
        public static string errorContent = "";

        public static List<ExcelInfo> clientOrderIn = new List<ExcelInfo>();   //委托
        public static List<ExcelInfo> filledOederIn = new List<ExcelInfo>();   //成交
        public static List<ExcelInfo> cancelOederIn = new List<ExcelInfo>();   //撤单
        public static List<ExcelInfo> modifyOederIn = new List<ExcelInfo>();   //改单
        /// <summary>
        /// FindRecord looks these up by exchangeCode and code; RefreshData resets update and sets
        /// TopicId.
        /// </summary>
        public static List<InfoMarket> marketInfo = new List<InfoMarket>();    //行情

        //Excel的刷新回调，为null时只保存记录
        public static IRTDUpdateEvent m_OrderCallback = null;
        public static IRTDUpdateEvent m_FilledCallback = null;
        public static IRTDUpdateEvent m_CancelCallback = null;
        public static IRTDUpdateEvent m_ModifyCallback = null;
        public static IRTDUpdateEvent m_MarketCallback = null;
        public static IRTDUpdateEvent m_ErrorCallback = null;
    }
}
