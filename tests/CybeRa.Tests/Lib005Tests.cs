/*
 * Tests that feed client records into ExcelLib by building WM_COPYDATA messages by hand, then
 * check what ExcelValue stores and how often the Excel callbacks are notified. ExcelValue's lists
 * and counters are static and persist between tests, so each test records their starting values
 * and asserts relative to them. The RTD test needs ServerStart before ConnectData and ends with
 * ServerTerminate.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ExcelLib;
using Microsoft.Office.Interop.Excel;
using Xunit;

namespace CybeRa.Tests
{
    public class Lib005Tests
    {
        /// <summary>
        /// Stands in for Excel's callback and counts UpdateNotify calls, so a test can assert how
        /// many records triggered a notification.
        /// </summary>
        class Notify : IRTDUpdateEvent
        {
            public int count;
            public void UpdateNotify() { count++; }
        }

        // The form receives the client's records as WM_COPYDATA; the message is built here as
        // the client's SendMessage would deliver it.
        class Receiver : FormExceSendReceive
        {
            public void Receive(string text)
            {
                SendReceive.COPYDATASTRUCT cds = new SendReceive.COPYDATASTRUCT();
                cds.dwData = (IntPtr)100;
                cds.lpData = text;
                // The block is sized to the struct so that StructureToPtr can copy cds into
                // unmanaged memory, as a sending process would.
                IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
                try
                {
                    Marshal.StructureToPtr(cds, p, false);
                    // As with a real WM_COPYDATA, lParam carries the pointer to the structure.
                    Message m = Message.Create(IntPtr.Zero, SendReceive.WM_COPYDATA, IntPtr.Zero, p);
                    DefWndProc(ref m);
                }
                finally
                {
                    // DestroyStructure frees memory held by the marshaled fields and has to read
                    // them from the block, so it must run before FreeHGlobal.
                    Marshal.DestroyStructure(p, typeof(SendReceive.COPYDATASTRUCT));
                    Marshal.FreeHGlobal(p);
                }
            }
        }

        static string Market(string code, string price)
        {
            string[] f = new string[38];
            for (int i = 0; i < f.Length; i++) f[i] = "f" + i;
            f[0] = "MARKET01"; f[1] = "CME"; f[2] = code; f[7] = price;
            return string.Join("@", f);
        }

        // Excel's part: ServerStart hands its callback to ExcelValue, a cell names the next order's
        // status, the client's record comes in, RefreshData gives the cell the value once.
        [Fact]
        public void RecordsFromClientAreStoredAndExcelNotified()
        {
            ExcelRtdServer server = new ExcelRtdServer();
            Notify excel = new Notify();
            using (Receiver form = new Receiver())
            {
                Assert.Equal(1, server.ServerStart(excel));
                // The counts are captured first because earlier tests may already have added
                // entries to these static lists.
                int orders = ExcelValue.clientOrderIn.Count, index = ExcelValue.orderIndex, count = 0;
                bool getNew = true;
                // The topic names a record tag, the index the next order will get and a field;
                // before that order arrives, ConnectData returns "".
                Array topic = new object[] { "ORDER001", (index + 1).ToString(), "orderStatus" };
                Assert.Equal("", server.ConnectData(7, ref topic, ref getNew));

                form.Receive("ORDER001@L1@S1@O1@CME@6E1509@1@2@1.125@20150901@10:00:00@queued");
                ExcelInfo info = ExcelValue.clientOrderIn[orders];
                InfoOrder o = (InfoOrder)info.InfoValue;
                Assert.Equal(index + 1, info.InfoIndex);
                Assert.Equal(new[] { "L1", "6E1509", "1.125", "queued" }, new[] { o.localNo, o.code, o.orderPrice, o.orderStatus });
                Assert.Equal(1, excel.count);
                // Row 0 of the returned array holds topic ids and row 1 holds their values, so
                // topic 7 reads "queued".
                Array data = server.RefreshData(ref count);
                Assert.Equal(new object[] { 7, "queued" }, new[] { data.GetValue(0, 0), data.GetValue(1, 0) });
                Assert.Equal(7, info.TopicId);
                server.RefreshData(ref count);
                // A second refresh has nothing left to send, so each value is delivered only once.
                Assert.Equal(0, count);

                // FILCST01 starts with the fill number; the local number is the fourth field.
                form.Receive("FILCST01@F1@O1@S1@L1@CME@6E1509@1@2@1.125@20150901@10:00:01");
                InfoFilled f = (InfoFilled)ExcelValue.filledOederIn[ExcelValue.filledOederIn.Count - 1].InfoValue;
                Assert.Equal(new[] { "F1", "L1", "2", "10:00:01" }, new[] { f.fillNo, f.localNo, f.filledNum, f.filledTime });
                Assert.Equal(2, excel.count);

                // A new contract is appended; a later quote of the same contract overwrites it in place.
                int quotes = ExcelValue.marketInfo.Count;
                form.Receive(Market("T_A", "1.1"));
                form.Receive(Market("T_B", "2.2"));
                Assert.Equal(quotes + 2, ExcelValue.changeIndex);
                form.Receive(Market("T_A", "1.3"));
                Assert.Equal(quotes + 2, ExcelValue.marketInfo.Count);
                // After T_A at index quotes is overwritten, changeIndex is quotes + 1, one past
                // the changed entry.
                Assert.Equal(quotes + 1, ExcelValue.changeIndex);
                InfoMarket q = ExcelValue.marketInfo[quotes];
                Assert.Equal(new[] { "CME", "T_A", "1.3", "f37", "1" }, new[] { q.exchangeCode, q.code, q.currPrice, q.type, q.update });
                // Five notifications: the order, the fill and three quotes.
                Assert.Equal(5, excel.count);

                form.Receive("00002@no right");
                Assert.Equal("no right", ExcelValue.errorContent);
                Assert.Equal(6, excel.count);
                server.ServerTerminate();
            }
        }

        [Fact]
        public void ShortOrUnknownRecordsAreDropped()
        {
            using (Receiver form = new Receiver())
            {
                Notify order = new Notify();
                // No server is started here, so the callback is set directly on ExcelValue so that
                // notifications can be counted.
                ExcelValue.m_OrderCallback = order;
                int orders = ExcelValue.clientOrderIn.Count, index = ExcelValue.orderIndex;
                int quotes = ExcelValue.marketInfo.Count;

                // Only 12 fields, with the status missing.
                form.Receive("ORDER001@L1@S1@O1@CME@6E1509@1@2@1.125@20150901@10:00:00");
                // The quote record without its last field, leaving 37 fields.
                form.Receive(Market("T_C", "1").Substring(0, Market("T_C", "1").LastIndexOf('@')));
                // The record tag is not one the receiver expects.
                form.Receive("ORDER002@L1@S1@O1@CME@6E1509@1@2@1.125@20150901@10:00:00@queued");
                form.Receive("");
                form.Receive(null);
                Assert.Equal(quotes, ExcelValue.marketInfo.Count);

                // none of them was counted or stored: the next whole order gets the next index
                form.Receive("ORDER001@L2@S2@O2@CME@6E1509@1@2@1.125@20150901@10:00:00@queued");
                Assert.Equal(orders + 1, ExcelValue.clientOrderIn.Count);
                Assert.Equal(index + 1, ExcelValue.clientOrderIn[orders].InfoIndex);
                // Only the last, complete order caused a notification.
                Assert.Equal(1, order.count);
            }
        }
    }
}
