/*
 * Serves client records and quotes to Excel through the RTD interface. ServerStart creates a
 * hidden message window and stores Excel's callback in ExcelValue. ConnectData records each
 * topic's strings by topic ID, and for quote topics it asks the client for the contract list. When
 * Excel calls RefreshData, it picks the topics whose record is new, returns their values and marks
 * those records as handed over. GetValue and FindRecord map a topic's strings onto the shared
 * lists in ExcelValue and read one field by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;

namespace ExcelLib
{
    /// <summary>
    /// Excel的实时数据(RTD)服务器，Excel按ProgId加载(Windows上先注册COM：regasm /codebase ExcelLib.dll)。
    /// 单元格 =RTD("ExcelLib.RtdServer",,主题...)，主题为：
    /// 记录：标签(ORDER001、FILCST01、CANCEL01、MODIFY01)，序号(InfoIndex)，Info*类的字段名
    /// 行情：MARKET01，交易所代码，合约代码，InfoMarket的字段名
    /// 回复：00002或00000，显示errorContent
    /// </summary>
    [ComVisible(true)]
    [Guid("FF63688C-DF33-4CC1-AD69-B4B2602BD219")]
    [ProgId("ExcelLib.RtdServer")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ExcelRtdServer : IRtdServer
    {
        //与客户端收发消息的隐藏窗口，只建一个
        private static FormExceSendReceive form = null;
        //Excel的主题号和主题
        private Dictionary<int, string[]> topics = new Dictionary<int, string[]>();

        public int ServerStart(IRTDUpdateEvent CallbackObject)
        {
            // The window is static and created only once, so later ServerStart calls reuse it
            // until ServerTerminate disposes it.
            if (form == null)
            {
                form = new FormExceSendReceive();
                IntPtr handle = form.Handle;    //取句柄即建窗口，窗口不显示
            }
            // One Excel callback serves every record kind; whoever receives client data uses these
            // to tell Excel to call RefreshData.
            ExcelValue.m_OrderCallback = CallbackObject;
            ExcelValue.m_FilledCallback = CallbackObject;
            ExcelValue.m_CancelCallback = CallbackObject;
            ExcelValue.m_ModifyCallback = CallbackObject;
            ExcelValue.m_MarketCallback = CallbackObject;
            ExcelValue.m_ErrorCallback = CallbackObject;
            return 1;
        }

        public object ConnectData(int TopicID, ref Array Strings, ref bool GetNewValues)
        {
            // Excel passes the topic strings as an object array; converting them once lets
            // FindRecord and GetValue compare plain strings.
            string[] topic = Strings.Cast<object>().Select(p => Convert.ToString(p)).ToArray();
            topics[TopicID] = topic;
            // The topic is stored before the request is built, so it is part of the list. For
            // example, topics MARKET01,X,A, MARKET01,Y,A and MARKET01,X,B send "MARKET01@A,B",
            // because codes are deduplicated without regard to exchange.
            if (topic[0] == "MARKET01")
            {
                //向客户端请求全部行情主题的合约，逗号分隔(见客户端doExcelMarket)；客户端由此得知本窗口
                form.TestSendInfo("MARKET01@" + string.Join(",", topics.Values
                    .Where(p => p[0] == "MARKET01").Select(p => p.ElementAtOrDefault(2)).Distinct()));
            }
            // If the record has not arrived yet, the cell starts as an empty string.
            return GetValue(topic);
        }

        /// <summary>
        /// 交给Excel上次以来收到新数据的主题：第一行主题号，第二行值。
        /// 新数据为TopicId为-1的记录、update为"1"的行情、errorIndex为1的回复，交过后标记
        /// </summary>
        public Array RefreshData(ref int TopicCount)
        {
            // Topics are collected first and marked later, because marking inside the loop would
            // hide a record from its other topics.
            List<KeyValuePair<int, object>> handed = new List<KeyValuePair<int, object>>();
            foreach (KeyValuePair<int, string[]> topic in topics)
            {
                object record = FindRecord(topic.Value);
                if ((record is ExcelInfo && ((ExcelInfo)record).TopicId == -1)
                    || (record is InfoMarket && ((InfoMarket)record).update == "1")
                    || ((topic.Value[0] == "00002" || topic.Value[0] == "00000") && ExcelValue.errorIndex == 1))
                {
                    handed.Add(new KeyValuePair<int, object>(topic.Key, record));
                }
            }

            // Excel expects this shape: row 0 holds topic IDs and row 1 holds their values, one
            // column for each topic.
            object[,] data = new object[2, handed.Count];
            for (int i = 0; i < handed.Count; i++)
            {
                data[0, i] = handed[i].Key;
                data[1, i] = GetValue(topics[handed[i].Key]);
            }
            //全部取值后再标记，同一记录的几个主题都能拿到
            foreach (KeyValuePair<int, object> h in handed)
            {
                // Error topics have no record, so FindRecord gives null and they fall into the
                // last branch. A record topic connected after marking gets its value only from
                // ConnectData.
                if (h.Value is ExcelInfo)
                {
                    ((ExcelInfo)h.Value).TopicId = h.Key;
                }
                else if (h.Value is InfoMarket)
                {
                    ((InfoMarket)h.Value).update = "0";
                    ((InfoMarket)h.Value).TopicId = h.Key;
                }
                else
                {
                    ExcelValue.errorIndex = 0;
                }
            }
            TopicCount = handed.Count;
            return data;
        }

        public void DisconnectData(int TopicID)
        {
            // Removing the topic stops it from being scanned by RefreshData and from counting in
            // later MARKET01 requests.
            topics.Remove(TopicID);
        }

        public int Heartbeat()
        {
            // Returning 1 tells Excel the server is still alive.
            return 1;
        }

        public void ServerTerminate()
        {
            // The callbacks are cleared after the window is gone, so incoming data is only saved
            // and no longer signals Excel.
            if (form != null)
            {
                form.Dispose();
                form = null;
            }
            ExcelValue.m_OrderCallback = null;
            ExcelValue.m_FilledCallback = null;
            ExcelValue.m_CancelCallback = null;
            ExcelValue.m_ModifyCallback = null;
            ExcelValue.m_MarketCallback = null;
            ExcelValue.m_ErrorCallback = null;
        }

        //主题对应的记录：委托、成交、撤单、改单按标签和序号，行情按交易所代码和合约代码
        private object FindRecord(string[] topic)
        {
            List<ExcelInfo> records;
            // The first topic string selects the list; unknown labels, including the error topics,
            // give null.
            switch (topic[0])
            {
                case "MARKET01":
                    return ExcelValue.marketInfo.FirstOrDefault(p => p.exchangeCode == topic.ElementAtOrDefault(1)
                        && p.code == topic.ElementAtOrDefault(2));
                case "ORDER001": records = ExcelValue.clientOrderIn; break;
                case "FILCST01": records = ExcelValue.filledOederIn; break;
                case "CANCEL01": records = ExcelValue.cancelOederIn; break;
                case "MODIFY01": records = ExcelValue.modifyOederIn; break;
                default: return null;
            }
            // The index is matched as text against InfoIndex.ToString(), so "03" finds nothing
            // while "3" finds the third record.
            return records.FirstOrDefault(p => p.InfoIndex.ToString() == topic.ElementAtOrDefault(1));
        }

        //主题的当前值：最后一个主题字符串为字段名，还没收到的为空
        private object GetValue(string[] topic)
        {
            if (topic[0] == "00002" || topic[0] == "00000")
            {
                return ExcelValue.errorContent;
            }
            object record = FindRecord(topic);
            if (record is ExcelInfo)
            {
                record = ((ExcelInfo)record).InfoValue;
            }
            // A public field named by the last topic string is read, with exact case.
            // ORDER001,3,orderPrice returns the third order's InfoOrder.orderPrice; a missing
            // record, field or value returns "".
            FieldInfo field = record == null ? null : record.GetType().GetField(topic[topic.Length - 1]);
            return field == null ? "" : field.GetValue(record) ?? "";
        }
    }
}
