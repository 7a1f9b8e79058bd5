/*
 * Keeps one user's credentials and market address and forwards market connect, login, logout,
 * subscribe and unsubscribe calls to the main window's innerMarketWin. The constructor stores the
 * values and then Ini creates an empty contract list and the concurrent dictionaries. start sets
 * the running flag and creates the queue that SendString fills; stop completes and disposes that
 * queue, marks the connection failed and logs out of the market. The do_* callbacks set
 * connection_status and login_status to "0" on success and "1" on failure. Almost every method
 * catches its own exceptions and passes them to logException, which forwards them to the main
 * window.
 */
namespace CybeRa.common
{
    using CommonClassLib;
    using CTPInvoke;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;

    public class ChinaLib : CommunicationServer
    {
        private RichTextBox richTextBox;

        private Form form;

        /// <summary>
        /// Status codes written to connection_status and login_status; stop also writes the failure
        /// code.
        /// </summary>
        private const string TRADE_NETSTATUS_OK = "0";

        private const string TRADE_NETSTATUS_FAIL = "1";

        /// <summary>
        /// Same literals that getHoldDirectoryByCodeInner returns.
        /// </summary>
        private const string HOLD_DIRECTORY_NO = "0";

        private const string HOLD_DIRECTORY_BUY = "1";

        private const string HOLD_DIRECTORY_SALE = "2";

        /// <summary>
        /// Same literals that getHoldTypeByCodeInner returns.
        /// </summary>
        private const string TRADE_CHICANG_TYPE_TODAY = "1";

        private const string TRADE_CHICANG_TYPE_YESTODAY = "2";

        private const string preLocalNoInner = "G";

        public const string SHFE = "SHFE";

        /// <summary>
        /// Null until start runs and null again after stop; a SendString call in either window
        /// throws on null, the exception is logged and the string is dropped.
        /// </summary>
        private BlockingCollection<string> blockingDataList = null;

        /// <summary>
        /// volatile makes a write on one thread visible to reads on another without a lock.
        /// </summary>
        private volatile bool isRunning = false;

        public bool isLoaded = false;

        public bool positionLoaded = false;

        public List<string> contractList;

        private MainWindow mainWin;

        public string connection_status = "";

        public string login_status = "";

        /// <summary>
        /// Created empty by Ini; GetMarketInfo hands out this same dictionary instance, so callers
        /// see and affect live contents.
        /// </summary>
        private ConcurrentDictionary<string, MarketInfo> dicMarketInfo;

        private ConcurrentDictionary<string, string> dicRequestedMarket;

        public string userId = "";

        public string pwd = "";

        public string brokerId = "";

        public string Ip = "";

        public string marketIp = "";

        public ChinaLib(string user, string password, string brokerId, string marketIp, MainWindow main)
        {
            try
            {
                userId = user;
                pwd = password;
                this.brokerId = brokerId;
                this.marketIp = marketIp;
                // mainWin is assigned before Ini so any failure inside Ini can still be reported
                // through logException.
                mainWin = main;
                Ini();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void ConnectMarketServer()
        {
            try
            {
                // Uses the address given to the constructor, with 0 passed as the second argument.
                this.mainWin.innerMarketWin.InnerMarketConnect(marketIp, 0);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void Ini()
        {
            try
            {
                contractList = new List<string>();

                dicMarketInfo = new ConcurrentDictionary<string, MarketInfo>();

                dicRequestedMarket = new ConcurrentDictionary<string, string>();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void start()
        {
            try
            {
                this.isRunning = true;
                this.blockingDataList = new BlockingCollection<string>();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void stop()
        {
            try
            {
                // The connection is marked failed first, so the status is already set even if a
                // later step throws.
                connection_status = TRADE_NETSTATUS_FAIL;
                isRunning = false;
                if (blockingDataList != null)
                {
                    // CompleteAdding runs before Dispose so anything waiting to take from the
                    // queue is released first. The null check lets stop run more than once, but
                    // MarketLogout is sent on every call.
                    blockingDataList.CompleteAdding();
                    blockingDataList.Dispose();
                    blockingDataList = null;
                }
                MarketLogout();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void Close()
        {
            stop();
        }

        public void shutdown()
        {
            stop();
        }

        public void SendString(string str)
        {
            try
            {
                blockingDataList.TryAdd(str);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void SendString(NetInfo netInfo)
        {
        }

        /// <summary>
        /// With a non-empty message, that text is used as the error content. Otherwise the command
        /// name and client error text are looked up from obj.code and obj.errorCode. Local and
        /// system numbers are appended when present. obj is read in both cases, so a null obj
        /// throws; the exception is logged and whatever was built so far is returned. Example:
        /// message "timeout" gives " 用户：u1 错误内容：timeout" before any numbers are appended.
        /// </summary>
        private string CreateErrorMessage(NetInfo obj, string message = "")
        {
            StringBuilder stringBuilder = new StringBuilder();
            try
            {
                stringBuilder.Append(" 用户：" + userId);
                if (!string.IsNullOrEmpty(message))
                {
                    stringBuilder.Append(" 错误内容：" + message);
                }
                else
                {
                    stringBuilder.Append(" 指令：" + CommandCode.getCommandNameByCode(obj.code));
                    stringBuilder.Append(" 错误码：" + obj.errorCode);
                    stringBuilder.Append(" 错误内容：" + ErrorCode.getErrorMsgByCodeForClient(obj.errorCode));
                }
                if (!Utils.isNull(obj.localSystemCode))
                {
                    stringBuilder.Append(" 本地号：" + obj.localSystemCode);
                }
                if (!Utils.isNull(obj.systemCode))
                {
                    stringBuilder.Append(" 系统号：" + obj.systemCode);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return stringBuilder.ToString();
        }

        private void ShowForm(object obj)
        {
            string msg = (string)obj;
        }

        private void ShowConnetedForm(object obj)
        {
            string text = (string)obj;
            if (form != null)
            {
            }
        }

        private void asyGetInstuments(object data)
        {
        }

        public void onUpperEvent(int code, string msg)
        {
        }

        public void do_connect_success()
        {
            connection_status = TRADE_NETSTATUS_OK;
            string text = "用户: " + userId + " 与国内交易所连接成功。";
            if (form != null)
            {
            }
        }

        public void do_connect_fail()
        {
            connection_status = TRADE_NETSTATUS_FAIL;
            string obj = "用户: " + userId + " 与国内交易所连接断开...";
            ShowConnetedForm(obj);
        }

        public void do_login_fail()
        {
            login_status = TRADE_NETSTATUS_FAIL;
        }

        public void do_login_success()
        {
            login_status = TRADE_NETSTATUS_OK;
        }

        /// <summary>
        /// Shifts codes down by one: "1" gives "0", "2" gives "1", "3" gives "2", and any other
        /// value gives "0".
        /// </summary>
        private string getHoldDirectoryByCodeInner(string code)
        {
            if (Utils.nvl(code).Equals("1"))
            {
                return "0";
            }
            if (Utils.nvl(code).Equals("2"))
            {
                return "1";
            }
            if (Utils.nvl(code).Equals("3"))
            {
                return "2";
            }
            return "0";
        }

        /// <summary>
        /// "2" is kept as "2" and every other value becomes "1".
        /// </summary>
        private string getHoldTypeByCodeInner(string code)
        {
            if (Utils.nvl(code).Equals("2"))
            {
                return "2";
            }
            if (Utils.nvl(code).Equals("1"))
            {
                return "1";
            }
            return "1";
        }

        public void writeLog(int logLevel, string logContent)
        {
        }

        public void SetRichBox(RichTextBox richTextBox)
        {
            this.richTextBox = richTextBox;
        }

        public void SetForm(Form form)
        {
            this.form = form;
        }

        public EventTrigger getEventTrigger()
        {
            return null;
        }

        public ConcurrentDictionary<string, MarketInfo> GetMarketInfo()
        {
            return dicMarketInfo;
        }

        /// <summary>
        /// Returns null for an unknown code. A null code is not caught here, and
        /// ConcurrentDictionary throws ArgumentNullException for it.
        /// </summary>
        public MarketInfo GetSingleMarketInfo(string code)
        {
            if (dicMarketInfo.ContainsKey(code))
            {
                return dicMarketInfo[code];
            }
            return null;
        }

        /// <summary>
        /// Drops everything up to and including the first '-'. For the "ZS-" prefix it also removes
        /// the fourth-from-last character: "ZS-SR1905" becomes "SR1905", which splits into "905"
        /// and "SR" and gives "SR905". Other prefixes only strip the prefix, so "SH-cu1905" gives
        /// "cu1905", and text without '-' is returned unchanged. If the ZS remainder is shorter
        /// than 4 characters, Substring throws, the exception is logged and the stripped remainder
        /// is returned.
        /// </summary>
        private string ChangeZdCodeToCTPcode(string zdCode)
        {
            string text = zdCode;
            try
            {
                int num = zdCode.IndexOf("-");
                if (num >= 0)
                {
                    string prefix = zdCode.Substring(0, num + 1);
                    text = zdCode.Substring(num + 1);
                    if ("ZS-".Equals(prefix))
                    {
                        string text2 = text.Substring(text.Length - 3);
                        string text3 = text.Substring(0, text.Length - 4);
                        text = text3 + text2;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
            return text;
        }

        public void UnSubscribeMarketData(string[] symbols)
        {
            try
            {
                if (symbols == null || symbols.Length == 0)
                {
                    return;
                }
                string text = "";
                // The first symbol gets a leading "," and each later one gets "@,": {"a","b","c"}
                // becomes ",a@,b@,c". A null or empty array returns before anything is sent.
                for (int i = 0; i < symbols.Length; i++)
                {
                    if (text == "")
                    {
                        text = text + "," + symbols[i];
                    }
                    else
                    {
                        text = text + "@," + symbols[i];
                    }
                }
                NetInfo netInfo = new NetInfo();
                netInfo.infoT = text;
                this.mainWin.innerMarketWin.InnerMarketUnSubscribeMarketData(netInfo);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void SubscribeMarketData(string[] symbols)
        {
            try
            {
                if (symbols == null || symbols.Length == 0)
                {
                    return;
                }
                string text = "";
                // Builds the same ",a@,b@,c" form as UnSubscribeMarketData and passes it in
                // NetInfo.infoT.
                for (int i = 0; i < symbols.Length; i++)
                {
                    if (text == "")
                    {
                        text = text + "," + symbols[i];
                    }
                    else
                    {
                        text = text + "@," + symbols[i];
                    }
                }
                NetInfo netInfo = new NetInfo();
                netInfo.infoT = text;
                this.mainWin.innerMarketWin.InnerMarketSubscribeMarketData(netInfo);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Exceptions thrown while forwarding are swallowed, so logging never throws back into the
        /// many catch blocks that call it.
        /// </summary>
        public void logException(Exception ex)
        {
            try
            {
                if (this.mainWin != null)
                {
                    this.mainWin.logException(ex);
                }
            }
            catch (Exception ex2)
            {
                object obj = ex2;
            }
        }

        private void ShowMarketConnetedForm(object obj)
        {
            try
            {
                string text = (string)obj;
                if (form != null)
                {
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void MarketLogin()
        {
            try
            {
                // Sends the broker, user and password exactly as the constructor stored them.
                this.mainWin.innerMarketWin.InnerMarketLogin(brokerId, userId, pwd);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void MarketLogout()
        {
            try
            {
                this.mainWin.innerMarketWin.InnerMarketLogout(userId);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private enum THOST_TE_RESUME_TYPE
        {
            THOST_TERT_RESTART = 0,
            THOST_TERT_RESUME = 1,
            THOST_TERT_QUICK = 2
        }
    }
}
