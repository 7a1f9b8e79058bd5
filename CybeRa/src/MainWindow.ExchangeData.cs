/*
 * Sends NetInfo packets to the trading server, loads exchange, carry and contract lists from
 * GB2312 comma-separated files into the window's collections, and drives the exchange → commodity
 * → contract combo-box cascade, order-grid selection and arrow-key stepping in combo boxes. The
 * contract reader uses JiaoYiSuoList and carryList, which LoadJiaoYiSuoDataFromFile and
 * LoadCarryDataFromFile build, so those two have to run first; if either is still null when it is
 * needed, the lookup throws and the reader falls into its load-error path. Each combo box keeps a
 * prompt item at index 0 with empty codes, and the selection handlers treat index 0 as "nothing
 * chosen". Choosing an exchange refills the commodity list from commodityList, and choosing a
 * commodity refills the contract list from heyueList. Exceptions are logged rather than rethrown,
 * and the three file loaders also pass a load-error message to do_loaddata_exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading.Tasks;
using CommonClassLib;
using CybeRa.common;
using CybeRa.bean;

namespace CybeRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Hands the packet to frontServerConnectionObj and reacts only to a true result; a false
        /// result or an exception leaves no trace for the caller, because exceptions are logged
        /// under the "senddata" tag and swallowed.
        /// </summary>
        public void SendData(NetInfo obj)
        {
            try
            {
                if (frontServerConnectionObj.SendData(obj))
                {
                    // Stamps the time of the last successful send as a TimeSpan built from the
                    // current tick count; a send that returns false leaves the previous stamp in
                    // place.
                    lastTime = new TimeSpan(DateTime.Now.Ticks);
                    // Heartbeat packets are kept out of the request log, so the IMPORTANT-level
                    // entries show only real requests.
                    if (obj.code != CommandCode.HEARTBIT)
                    {
                        requestInfoLog.log(LogLevel.IMPORTANT, obj.MyToString());
                    }
                }

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite
                + ex.Message + ex.StackTrace + ex.ToString(), "senddata");
            }
        }

        /// <summary>
        /// Writes a packet straight to the stream held in drw instead of going through
        /// frontServerConnectionObj. It does this only while server_trade_connection_status equals
        /// TRADE_NETSTATUS_OK; in any other state the packet is dropped without a log entry.
        /// </summary>
        public void SendDataPackage(NetInfo obj, DataReadWrite drw)
        {
            try
            {
                if (server_trade_connection_status.Equals(CybeRa.common.Constants.TRADE_NETSTATUS_OK))
                {
                    // The serialized bytes are stored on drw.write, so the buffer stays referenced
                    // by the state object until the asynchronous write finishes.
                    drw.write = CommonFunction.CommonFunction.ObjectStringToBytes(obj.MyToString());
                    // The same DataReadWrite goes in as the async state, which is how SendCallBack
                    // finds the stream it must call EndWrite on.
                    drw.ns.BeginWrite(drw.write, 0, drw.write.Length, new AsyncCallback(SendCallBack), drw);
                    drw.ns.Flush();
                }
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite
                + e.Message + e.StackTrace + e.ToString(), "senddatapackage");
            }
        }

        /// <summary>
        /// Completes a write started by SendDataPackage. EndWrite is where any error from the
        /// background write surfaces, and it is logged under the "sendcallback" tag.
        /// </summary>
        public void SendCallBack(IAsyncResult iar)
        {
            // This cast sits outside the try block and expects the state to be the DataReadWrite
            // given to BeginWrite.
            DataReadWrite stateObject = (DataReadWrite)iar.AsyncState;
            try
            {
                stateObject.ns.EndWrite(iar);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite
                + ex.Message + ex.StackTrace + ex.ToString(), "sendcallback");
            }
        }

        //请求交易所信息
        public void LoadJiaoYiSuoData(bool isReload)
        {
            try
            {
                // Builds a GETEXCHANGE request and sends it through SendData. Nothing here waits
                // for or handles the reply.
                NetInfo obj = new NetInfo();
                obj.code = CommandCode.GETEXCHANGE;
                // A reload is marked by putting "R" in errorCode; otherwise the field keeps
                // whatever default NetInfo gives it.
                if (isReload)
                {
                    obj.errorCode = "R";
                }
                // When InnerLoginFlag is set, the request also carries "I" in todayCanUse.
                if (InnerLoginFlag)
                {
                    obj.todayCanUse = "I";
                }
                SendData(obj);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite
                + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 从文件读取合约信息，填充合约列表、商品列表及商品、合约下拉列表
        /// </summary>
        public void ReadLocalUseContractFromFlie()
        {
            // Any exception from parsing, lookups or UI binding lands in the catch at the end,
            // which abandons the rest of the load and keeps whatever was already added to the
            // lists.
            try
            {
                // An existing heyueList is kept and rows are appended to it. contractList gets a
                // Contains check, but heyueList gets none, so every parsed line adds one
                // HeYueInfo.
                if (heyueList == null)
                {
                    heyueList = new ObservableCollection<HeYueInfo>();
                }
                string allContractFile = UseContractFile;
                // When the combined file exists, it is the only source. The per-exchange files are
                // read only in the else branch.
                if (File.Exists(allContractFile))
                {
                    using (Stream fs = new FileStream(allContractFile, FileMode.Open))
                    {
                        using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("GB2312")))
                        {
                            // The text is split on '\n' alone. A trailing '\r' from CRLF files
                            // stays on each line but is removed by the Trim applied to every
                            // field. A line with fewer than 24 comma fields throws
                            // IndexOutOfRangeException.
                            string[] lines = sr.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                            for (int i = 0; i < lines.Length; i++)
                            {
                                // Columns are fixed by position: 0–11 name the contract,
                                // commodity, currency and exchange; 13–15 hold trade month,
                                // decimal places and lower tick; 16–23 are copied raw. Columns 12
                                // and 19 are never read, and a comma inside a value would shift
                                // every later column.
                                string[] messages = lines[i].Split(',');
                                UseContract contract = new UseContract();
                                contract.code = messages[0].Trim();
                                contract.FContractNo = messages[1].Trim();
                                contract.ContractFName = messages[2].Trim();
                                contract.FCommodityNo = messages[3].Trim();
                                contract.CommodityFName = messages[4].Trim();
                                contract.CommodityFCurrencyNo = messages[5].Trim();
                                contract.CurrencyFName = messages[6].Trim();
                                contract.FProductDot = Utils.PaseDecimal(messages[7].Trim());
                                contract.FUpperTick = Utils.PaseDecimal(messages[8].Trim());
                                contract.FCommodityType = messages[9].Trim();
                                contract.FExchangeNo = messages[10].Trim();
                                contract.FName = messages[11].Trim();
                                // The price defaults to zero and is replaced only by an oldClose
                                // from closePriceDataList whose contract code and exchange code
                                // both match this line.
                                contract.FPrice = decimal.Zero;
                                HeYueInfo closePrice = closePriceDataList.FirstOrDefault(p => p.code == contract.code && p.jiaoyisuo_code == contract.FExchangeNo);
                                if (closePrice != null)
                                {
                                    contract.FPrice = Utils.PaseDecimal(closePrice.oldClose);
                                }
                                contract.FTradeMonth = messages[13].Trim();
                                contract.FDotNum = Utils.PaseInt(messages[14].Trim());
                                contract.FLowerTick = Utils.PaseInt(messages[15].Trim());
                                // Whether this filters duplicates depends on how UseContract
                                // defines equality.
                                if (!contractList.Contains(contract))
                                {
                                    contractList.Add(contract);
                                }

                                // HeYueInfo is the display model built from the same line. Tick
                                // and dot values are turned into strings here.
                                HeYueInfo heyue = new HeYueInfo();
                                heyue.code = contract.code;
                                heyue.jiaoyisuo_code = contract.FExchangeNo;
                                heyue.jiaoyisuo_name = contract.FName;
                                heyue.minPriceChange = contract.FUpperTick.ToString();
                                heyue.name = contract.ContractFName;
                                heyue.productCode = contract.FCommodityNo;
                                heyue.productDot = contract.FProductDot.ToString();
                                // Commodity type "F" maps to the futures type and "O" to the
                                // options type; any other code leaves productType at its default.
                                if (Utils.nvl(contract.FCommodityType).Equals("F"))
                                {
                                    heyue.productType = Constants.TRADE_HEYUE_TYPE_QIHUO;
                                }
                                else if (Utils.nvl(contract.FCommodityType).Equals("O"))
                                {
                                    heyue.productType = Constants.TRADE_HEYUE_TYPE_QIQUAN;
                                }
                                heyue.currencyNo = contract.CommodityFCurrencyNo;
                                heyue.currencyName = contract.CurrencyFName;
                                // A month like "202406" becomes "2024年06月", and anything shorter
                                // than six characters becomes empty. Only contract is rewritten,
                                // and contractList holds the same object, so the stored entry
                                // shows the formatted month; heyue never receives it.
                                if (contract.FTradeMonth.Length >= 6)
                                {
                                    contract.FTradeMonth = contract.FTradeMonth.Substring(0, 4) + "年" + contract.FTradeMonth.Substring(4, 2) + "月";
                                }
                                else
                                {
                                    contract.FTradeMonth = "";
                                }
                                heyue.dotLength = contract.FDotNum;
                                heyue.dotLength_Carry = 0;
                                // Only LME contracts look up a carry entry, matched by exchange
                                // and commodity number. For every other exchange, and when no
                                // match exists, dotLength_Carry stays 0.
                                if (contract.FExchangeNo == "LME")
                                {
                                    CarryInfo carry = carryList.FirstOrDefault(p => p.jiaoyisuo_code == contract.FExchangeNo && p.productCode == contract.FCommodityNo);
                                    if (carry != null)
                                    {
                                        heyue.dotLength_Carry = carry.dotLength;
                                    }
                                }
                                // The close price is formatted with this contract's own decimal
                                // count from column 14.
                                heyue.oldClose = Utils.getFormatMoney_DotLenOld(contract.FPrice.ToString(), heyue.dotLength);
                                heyue.unit = contract.FLowerTick;
                                // Expiry, first notice, order limit, margin and fee columns are
                                // copied as raw trimmed strings; no parsing or validation is done
                                // on them.
                                heyue.FExpireDay = messages[16].Trim();
                                heyue.FFirstNoticeDay = messages[17].Trim();
                                heyue.maxOrderNumber = messages[18].Trim();
                                heyue.freezenPercent = messages[20].Trim();
                                heyue.freezenMoney = messages[21].Trim();
                                heyue.feeMoney = messages[22].Trim();
                                heyue.feePercent = messages[23].Trim();
                                heyueList.Add(heyue);
                            }
                        }
                    }
                }
                else
                {
                    //没有总文件时按交易所逐个读取
                    for (int j = 0; j < JiaoYiSuoList.Count; j++)
                    {
                        // Builds each exchange's file path by removing "all.cfg" from the combined
                        // path and appending the code; for example ".../all.cfg" with code "LME"
                        // gives ".../LME.cfg". Exchanges with no file are skipped silently.
                        string exchangeFile = allContractFile.Replace("all.cfg", "") + JiaoYiSuoList[j].code + ".cfg";
                        if (File.Exists(exchangeFile))
                        {
                            using (Stream fs = new FileStream(exchangeFile, FileMode.Open))
                            {
                                using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("GB2312")))
                                {
                                    string[] lines = sr.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                                    for (int i = 0; i < lines.Length; i++)
                                    {
                                        // Same column layout and mapping as the combined-file
                                        // branch above, so any change to the format has to be made
                                        // in both places.
                                        string[] messages = lines[i].Split(',');
                                        UseContract contract = new UseContract();
                                        contract.code = messages[0].Trim();
                                        contract.FContractNo = messages[1].Trim();
                                        contract.ContractFName = messages[2].Trim();
                                        contract.FCommodityNo = messages[3].Trim();
                                        contract.CommodityFName = messages[4].Trim();
                                        contract.CommodityFCurrencyNo = messages[5].Trim();
                                        contract.CurrencyFName = messages[6].Trim();
                                        contract.FProductDot = Utils.PaseDecimal(messages[7].Trim());
                                        contract.FUpperTick = Utils.PaseDecimal(messages[8].Trim());
                                        contract.FCommodityType = messages[9].Trim();
                                        contract.FExchangeNo = messages[10].Trim();
                                        contract.FName = messages[11].Trim();
                                        contract.FPrice = decimal.Zero;
                                        HeYueInfo closePrice = closePriceDataList.FirstOrDefault(p => p.code == contract.code && p.jiaoyisuo_code == contract.FExchangeNo);
                                        if (closePrice != null)
                                        {
                                            contract.FPrice = Utils.PaseDecimal(closePrice.oldClose);
                                        }
                                        contract.FTradeMonth = messages[13].Trim();
                                        contract.FDotNum = Utils.PaseInt(messages[14].Trim());
                                        contract.FLowerTick = Utils.PaseInt(messages[15].Trim());
                                        if (!contractList.Contains(contract))
                                        {
                                            contractList.Add(contract);
                                        }

                                        HeYueInfo heyue = new HeYueInfo();
                                        heyue.code = contract.code;
                                        heyue.jiaoyisuo_code = contract.FExchangeNo;
                                        heyue.jiaoyisuo_name = contract.FName;
                                        heyue.minPriceChange = contract.FUpperTick.ToString();
                                        heyue.name = contract.ContractFName;
                                        heyue.productCode = contract.FCommodityNo;
                                        heyue.productDot = contract.FProductDot.ToString();
                                        if (Utils.nvl(contract.FCommodityType).Equals("F"))
                                        {
                                            heyue.productType = Constants.TRADE_HEYUE_TYPE_QIHUO;
                                        }
                                        else if (Utils.nvl(contract.FCommodityType).Equals("O"))
                                        {
                                            heyue.productType = Constants.TRADE_HEYUE_TYPE_QIQUAN;
                                        }
                                        heyue.currencyNo = contract.CommodityFCurrencyNo;
                                        heyue.currencyName = contract.CurrencyFName;
                                        if (contract.FTradeMonth.Length >= 6)
                                        {
                                            contract.FTradeMonth = contract.FTradeMonth.Substring(0, 4) + "年" + contract.FTradeMonth.Substring(4, 2) + "月";
                                        }
                                        else
                                        {
                                            contract.FTradeMonth = "";
                                        }
                                        heyue.dotLength = contract.FDotNum;
                                        heyue.dotLength_Carry = 0;
                                        if (contract.FExchangeNo == "LME")
                                        {
                                            CarryInfo carry = carryList.FirstOrDefault(p => p.jiaoyisuo_code == contract.FExchangeNo && p.productCode == contract.FCommodityNo);
                                            if (carry != null)
                                            {
                                                heyue.dotLength_Carry = carry.dotLength;
                                            }
                                        }
                                        heyue.oldClose = Utils.getFormatMoney_DotLenOld(contract.FPrice.ToString(), heyue.dotLength);
                                        heyue.unit = contract.FLowerTick;
                                        heyue.FExpireDay = messages[16].Trim();
                                        heyue.FFirstNoticeDay = messages[17].Trim();
                                        heyue.maxOrderNumber = messages[18].Trim();
                                        heyue.freezenPercent = messages[20].Trim();
                                        heyue.freezenMoney = messages[21].Trim();
                                        heyue.feeMoney = messages[22].Trim();
                                        heyue.feePercent = messages[23].Trim();
                                        heyueList.Add(heyue);
                                    }
                                }
                            }
                        }
                    }
                }

                // Derives the commodity list from contracts. The first contract seen for each
                // (commodity number, exchange) pair stands in as that commodity, and the
                // FirstOrDefault check keeps repeat calls from adding the pair twice.
                for (int i = 0; i < contractList.Count; i++)
                {
                    if (commodityList.FirstOrDefault(p => p.code == contractList[i].FCommodityNo && p.FExchangeNo == contractList[i].FExchangeNo) == null)
                    {
                        commodityList.Add(contractList[i]);
                    }
                }

                // The prompt item at index 0 has empty codes, so the commodity handler's
                // SelectedIndex > 0 test treats it as "no commodity".
                UseContract commodity = new UseContract() { CommodityFName = "请选择商品", FCommodityNo = "", FExchangeNo = "" };
                comboxCommodityList.Add(commodity);
                comboBox_Commodity.ItemsSource = comboxCommodityList;
                // Display and value paths are property names given as strings. Renaming the
                // properties on UseContract would break the binding without any compile error.
                comboBox_Commodity.DisplayMemberPath = "CommodityFName";
                comboBox_Commodity.SelectedValuePath = "FCommodityNo";
                comboBox_Commodity.SelectedIndex = 0;

                // The contract prompt puts its text in code, because the contract combo box
                // displays and selects by code.
                HeYueInfo heyueHead = new HeYueInfo() { code = "请选择合约", productCode = "", jiaoyisuo_code = "" };
                comboxCodeList.Add(heyueHead);
                comboBox_Heyue.ItemsSource = comboxCodeList;
                comboBox_Heyue.DisplayMemberPath = "code";
                comboBox_Heyue.SelectedValuePath = "code";
                comboBox_Heyue.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite
                + ex.Message + ex.StackTrace + ex.ToString());
                // After logging, the contract-load error message is handed to
                // do_loaddata_exception.
                do_loaddata_exception("合约数据加载错误，系统将自动退出，请重新登录系统！", true, true, false);
            }
        }

        /// <summary>
        /// 从 文件读取所有交易中心并放入关联的值JiaoYiSuoList里
        /// </summary>
        public void LoadJiaoYiSuoDataFromFile()
        {
            // There is no File.Exists check. A missing exchange file throws FileNotFoundException
            // and goes straight to the load-error path.
            try
            {
                using (Stream fs = new FileStream(JiaoYiSuoListFile, FileMode.Open))
                {
                    using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("GB2312")))
                    {
                        string message = sr.ReadToEnd();

                        string[] lines = message.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        // JiaoYiSuoList is replaced on every call, unlike heyueList, which is
                        // appended to.
                        JiaoYiSuoList = new ObservableCollection<JiaoYiSuoInfo>();

                        // Starts at 1, so the first line is always skipped as a header. Each later
                        // line gives the code in column 0 and the name in column 1; for example
                        // "LME,London" yields code "LME".
                        for (int i = 1; i < lines.Length; i++)
                        {
                            string jiaoyisuoMessage = lines[i];
                            string[] jiaoyisuoMessages = jiaoyisuoMessage.Split(',');

                            string jiaoyisuoName = jiaoyisuoMessages[1].Trim();
                            string jiaoyisuoCode = jiaoyisuoMessages[0].Trim();

                            JiaoYiSuoInfo jiaoyisuo = new JiaoYiSuoInfo();
                            jiaoyisuo.name = jiaoyisuoName;
                            jiaoyisuo.code = jiaoyisuoCode;

                            JiaoYiSuoList.Add(jiaoyisuo);
                        }

                        // Prompt entry with an empty code, so index 0 means "no exchange" in
                        // comboBox_Jiaoyisuo_SelectionChanged.
                        JiaoYiSuoInfo jyss = new JiaoYiSuoInfo() { name = "请选择市场", code = "" };
                        comboxJiaoYiSuoList.Add(jyss);

                        if (JiaoYiSuoList.Count > 0)
                        {
                            for (int i = 0; i < JiaoYiSuoList.Count; i++)
                            {
                                // Combo entries are new objects, not the JiaoYiSuoList items
                                // themselves, and their name is set to the code, so the drop-down
                                // shows exchange codes.
                                JiaoYiSuoInfo jysInfo = new JiaoYiSuoInfo();
                                jysInfo.code = JiaoYiSuoList[i].code;
                                jysInfo.name = JiaoYiSuoList[i].code;

                                comboxJiaoYiSuoList.Add(jysInfo);
                            }
                        }

                        comboBox_Jiaoyisuo.ItemsSource = comboxJiaoYiSuoList;
                        comboBox_Jiaoyisuo.DisplayMemberPath = "name";
                        comboBox_Jiaoyisuo.SelectedValuePath = "code";
                        comboBox_Jiaoyisuo.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite
                + ex.Message + ex.StackTrace + ex.ToString());
                do_loaddata_exception("交易所数据加载错误，系统将自动退出，请重新登录系统！", true, true, false);
            }
        }

        /// <summary>
        /// Replaces carryList with one entry per line of CarryListFile. Columns are product code,
        /// minimum price change, product type, exchange code and decimal places, and only the
        /// decimal count is parsed. The contract reader uses it to set dotLength_Carry for LME
        /// contracts. A missing file or a line with fewer than five fields ends in the load-error
        /// path.
        /// </summary>
        public void LoadCarryDataFromFile()
        {
            try
            {
                using (Stream fs = new FileStream(CarryListFile, FileMode.Open))
                {
                    using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("GB2312")))
                    {
                        string[] lines = sr.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                        carryList = new List<CarryInfo>();

                        // Starts at 0: unlike the exchange file, this file has no header line.
                        for (int i = 0; i < lines.Length; i++)
                        {
                            string content = lines[i];
                            string[] messages = content.Split(',');
                            string productCode = messages[0].Trim();
                            string minPriceChange = messages[1].Trim();
                            string productType = messages[2].Trim();
                            string jiaoyisuoCode = messages[3].Trim();
                            string dotLength = messages[4].Trim();

                            CarryInfo ci = new CarryInfo();
                            ci.jiaoyisuo_code = jiaoyisuoCode;
                            ci.productCode = productCode;
                            ci.productType = productType;
                            ci.minPriceChange = minPriceChange;
                            ci.dotLength = Utils.PaseInt(dotLength);
                            carryList.Add(ci);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite
                + ex.Message + ex.StackTrace + ex.ToString());
                do_loaddata_exception("商品调期数据加载错误，系统将自动退出，请重新登录系统！", true, true, false);
            }
        }

        //界面交互
        private void dataGrid_WeiTuo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Handles a change of selection in the order grid. It queues the order's contract code
            // for TaskSelectContract and clears the detail selection left on a previously selected
            // strategy order.
            try
            {

                if (dataGrid_WeiTuo.SelectedItem != null)
                {
                    // The flag makes this one event do nothing and then clears itself, so whatever
                    // sets it suppresses exactly the next selection change.
                    if (isWeiTuoDetailSelectChanged)
                    {
                        isWeiTuoDetailSelectChanged = false;
                    }
                    else
                    {
                        if (dataGrid_WeiTuo.SelectedIndex == -1)
                        {
                            return;
                        }
                        // If the selected item is not a WeiTuoInfo, info is null and the next
                        // access throws into the catch.
                        WeiTuoInfo info = dataGrid_WeiTuo.SelectedItem as WeiTuoInfo;
                        // Access to needSelectMarketCodeList is made under a lock on the list
                        // itself, so the check and the add are one step for any other code that
                        // locks the same list.
                        lock (needSelectMarketCodeList)
                        {
                            // A code already queued is not added again and starts no new task, so
                            // repeated clicks on the same contract start only one
                            // TaskSelectContract.
                            if (needSelectMarketCodeList.FirstOrDefault(k => k == info.code) == null)
                            {
                                needSelectMarketCodeList.Add(info.code);
                                // The task runs on its own, so exceptions inside
                                // TaskSelectContract are not caught by this handler's catch.
                                Task t = new Task(() =>
                                    {
                                        TaskSelectContract();
                                    });
                                t.Start();
                            }
                        }

                        // weituoOldSelectedIndex holds the previous row, so the detail selection
                        // on that row can be undone when the user moves to another one.
                        if (dataGrid_WeiTuo.SelectedIndex != weituoOldSelectedIndex)
                        {
                            //取消选中上一个
                            if (weituoOldSelectedIndex >= 0 && dataGrid_WeiTuo.Items.Count > weituoOldSelectedIndex)
                            {
                                WeiTuoInfo infoOld = dataGrid_WeiTuo.Items[weituoOldSelectedIndex] as WeiTuoInfo;
                                // Only strategy orders, whose localNo starts with
                                // STRATEGY_ORDER_LOCALNO_START, have a detail selection to cancel.
                                // The DataGridRow is found in weituoListRow by matching the row's
                                // item to the old order.
                                if (infoOld != null && infoOld.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                                {
                                    DataGridRow dgr = weituoListRow.FirstOrDefault(p => (p.Item as WeiTuoInfo) == infoOld);
                                    if (dgr != null)
                                    {
                                        cancelSelectWeiTuoDetail(weituoOldSelectedIndex, dgr);
                                    }
                                }
                            }
                            weituoOldSelectedIndex = dataGrid_WeiTuo.SelectedIndex;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite
                + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// Writes the same label to both popups, exchange name and contract name joined by a space;
        /// for example "LME" and "Copper" give "LME Copper". This method has no catch, so a null
        /// info throws to the caller.
        /// </summary>
        private void setCurrConstactName(StockInfo info)
        {
            popupCodeName.Text = info.jiaoyisuo_name + " " + info.name;
            popupCodeName2.Text = info.jiaoyisuo_name + " " + info.name;

        }

        private void dataGrid_HangQing_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                scrollChangeFlag = false;
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite
                + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// While scrollChangeFlag is set, Handled is cleared so the click keeps routing to later
        /// handlers; otherwise the event is left as it is.
        /// </summary>
        private void dataGrid_HangQing_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (scrollChangeFlag)
            {
                e.Handled = false;
            }
        }


        /// <summary>
        /// Rebuilds the commodity drop-down for the chosen exchange. There are three cases: the
        /// KUAQI_NAME entry lists every commodity whose type maps to the KUAQI type; the
        /// STARTEGY_NAME entry lists commodities that are neither futures, options nor KUAQI; any
        /// other exchange lists its own commodities by exchange code.
        /// </summary>
        private void comboBox_Jiaoyisuo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The list is cleared and the prompt put back first, so index 0 is always the
                // prompt, even when no commodity qualifies.
                comboxCommodityList.Clear();

                UseContract jiaoyisuo = new UseContract() { CommodityFName = "请选择商品", FCommodityNo = "", FExchangeNo = "" };
                comboxCommodityList.Add(jiaoyisuo);
                if (comboBox_Jiaoyisuo.SelectedIndex > 0)
                {
                    for (int i = 0; i < commodityList.Count; i++)
                    {
                        // These tests compare the selected item's name. Entries built by
                        // LoadJiaoYiSuoDataFromFile carry the code in name, so there the
                        // comparison is really against the exchange code.
                        if ((comboBox_Jiaoyisuo.Items[comboBox_Jiaoyisuo.SelectedIndex] as JiaoYiSuoInfo).name == CybeRa.common.Constants.KUAQI_NAME && CybeRa.common.Utils.getProductTypeByCode(commodityList[i].FCommodityType) == CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI)
                        {
                            // Duplicates are checked by commodity number alone. In the two special
                            // cases, a commodity listed on several exchanges appears once, taken
                            // from the first exchange met in commodityList.
                            if (comboxCommodityList.FirstOrDefault(p => p.FCommodityNo == commodityList[i].FCommodityNo) == null)
                            {
                                comboxCommodityList.Add(commodityList[i]);
                            }
                        }
                        else if ((comboBox_Jiaoyisuo.Items[comboBox_Jiaoyisuo.SelectedIndex] as JiaoYiSuoInfo).name == CybeRa.common.Constants.STARTEGY_NAME
                            && CybeRa.common.Utils.getProductTypeByCode(commodityList[i].FCommodityType) != CybeRa.common.Constants.TRADE_HEYUE_TYPE_QIHUO
                            && CybeRa.common.Utils.getProductTypeByCode(commodityList[i].FCommodityType) != CybeRa.common.Constants.TRADE_HEYUE_TYPE_QIQUAN
                            && CybeRa.common.Utils.getProductTypeByCode(commodityList[i].FCommodityType) != CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI)
                        {
                            if (comboxCommodityList.FirstOrDefault(p => p.FCommodityNo == commodityList[i].FCommodityNo) == null)
                            {
                                comboxCommodityList.Add(commodityList[i]);
                            }
                        }
                        else if (commodityList[i].FExchangeNo == (comboBox_Jiaoyisuo.SelectedItem as JiaoYiSuoInfo).code 
                            && (canTradeOptionFlag ||
                            commodityList[i].FExchangeNo == "KRX" || //如果是KRX 交易所 为开户时允许出现期权商品
                            commodityList[i].FCommodityType != Utils.getProductTypeByCode(Constants.TRADE_HEYUE_TYPE_QIQUAN)))  //期权没开权限时，忽略期权商品
                        {
                            if (comboxCommodityList.FirstOrDefault(p => p.FCommodityNo == commodityList[i].FCommodityNo) == null)
                            {
                                comboxCommodityList.Add(commodityList[i]);
                            }
                        }
                    }
                }
                
                // Resetting to the prompt makes a previously chosen commodity invalid once the
                // exchange changes.
                comboBox_Commodity.SelectedIndex = 0;
                // -1 marks the first selection ever made. After that, each change shifts the
                // current index into jiaoyisuoOldIndex; choosing 2 and then 5 leaves old = 2 and
                // current = 5.
                if (jiaoyisuoCurrIndex == -1)
                {
                    jiaoyisuoCurrIndex = comboBox_Jiaoyisuo.SelectedIndex;
                }
                else
                {
                    jiaoyisuoOldIndex = jiaoyisuoCurrIndex;
                    jiaoyisuoCurrIndex = comboBox_Jiaoyisuo.SelectedIndex;
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite
                + ex.Message + ex.StackTrace + ex.ToString());
            }
        }




        // 添加行情控件中标题栏的信息
        private void addHaingqingHeaderInfo()
        {
            try
            {
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite
                + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the contract drop-down with every heyueList entry whose exchange code and
        /// commodity number both equal the selected commodity's. Index 0 is the prompt, and
        /// choosing the commodity prompt leaves only it. Errors are reported by constructing a
        /// ZDException with the log.
        /// </summary>
        private void comboBox_Commodity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                comboxCodeList.Clear();
                HeYueInfo heyue = new HeYueInfo() { code = "请选择合约", productCode = "", jiaoyisuo_code = "" };
                comboxCodeList.Add(heyue);

                // The prompt's empty codes are never used for matching, because index 0 skips the
                // loop entirely.
                if (comboBox_Commodity.SelectedIndex > 0)
                {
                    for (int i = 0; i < heyueList.Count; i++)
                    {
                        if (heyueList[i].jiaoyisuo_code == (comboBox_Commodity.SelectedItem as UseContract).FExchangeNo
                            && heyueList[i].productCode == (comboBox_Commodity.SelectedItem as UseContract).FCommodityNo)
                        {
                            comboxCodeList.Add(heyueList[i]);
                        }
                    }
                }
                comboBox_Heyue.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                new ZDException(ex, modalName, className, "comboBox_Commodity_SelectionChanged", LogLevel.SYSTEMERROR,
                    exceptionMsgLog);
            }
        }


        private void dataGrid_HangQing_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                new ZDException(ex, modalName, className, "dataGrid_HangQing_MouseEnter", LogLevel.SYSTEMERROR,
                    exceptionMsgLog);
            }
        }

        private void dataGrid_HangQing_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                new ZDException(ex, modalName, className, "dataGrid_HangQing_MouseMove", LogLevel.SYSTEMERROR,
                    exceptionMsgLog);
            }
        }
        private void DataGridRow_HangQing_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // The direct cast throws if sender is not a DataGridRow, and a DataContext that is
                // not a StockInfo makes info null; both cases end in the catch.
                DataGridRow item = (DataGridRow)sender;
                StockInfo info = item.DataContext as StockInfo;
                if (info.buyNumber == "买量")
                {

                }

            }
            catch (Exception ex)
            {
                new ZDException(ex, modalName, className, "dataGrid_HangQing_MouseMove", LogLevel.SYSTEMERROR,
                    exceptionMsgLog);
            }
        }
        /// <summary>
        /// 当鼠标位于某控件上时，使用键盘上下左右键来控制该控件选中下一个备选项
        /// </summary>
        /// <param name="comb"></param>
        /// <param name="e"></param>
        /// <returns>true--操作系统将继续执行下一步操作,false--操作系统不再执行下一步操作</returns>
        private bool setComboxIndex(System.Windows.Controls.ComboBox comb, System.Windows.Input.KeyEventArgs e)
        {
            // When the combo box is focused and the matching flag is on, the arrow keys step its
            // selection. Left and Up move to the next item (index + 1), and Right and Down move to
            // the previous one (index − 1); both stop at the ends. With three items at index 1,
            // Left gives 2, and a second Left stays at 2. Every arrow key handled this way returns
            // false, even when nothing moved. Any other key, an unfocused box or a flag that is
            // off returns true.
            try
            {
                if (comb.IsFocused)
                {
                    // Left/Right and Up/Down are governed by separate flags. An Up key with only
                    // the Left/Right flag on falls through to the second block and, if that flag
                    // is off, returns true.
                    if (xiadanInfo.Normal_LeftRight_Equal_Tab_Flag.Equals(Constants.FLAG_ON))
                    {
                        if (e.Key == Key.Left)
                        {
                            // A box holding only the prompt, or with no selection, cannot step.
                            // The key still counts as handled.
                            if (comb.Items.Count <= 1 || comb.SelectedIndex < 0)
                            {
                                return false;
                            }
                            else
                            {
                                if (comb.SelectedIndex + 1 <= comb.Items.Count - 1)
                                {
                                    comb.SelectedIndex = comb.SelectedIndex + 1;
                                    return false;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                        else if (e.Key == Key.Right)
                        {
                            // SelectedIndex - 1 is then only applied when it stays at 0 or above,
                            // so Right never moves past the first item.
                            if (comb.Items.Count <= 1 || comb.SelectedIndex > comb.Items.Count - 1)
                            {
                                return false;
                            }
                            else
                            {
                                if (comb.SelectedIndex - 1 >= 0)
                                {
                                    comb.SelectedIndex = comb.SelectedIndex - 1;
                                    return false;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    // The same stepping as the Left/Right block, with Up taking Left's direction
                    // and Down taking Right's.
                    if (xiadanInfo.Normal_UpDown_Equal_Tab_Flag.Equals(Constants.FLAG_ON))
                    {
                        if (e.Key == Key.Up)
                        {
                            if (comb.Items.Count <= 1 || comb.SelectedIndex < 0)
                            {
                                return false;
                            }
                            else
                            {
                                if (comb.SelectedIndex + 1 <= comb.Items.Count - 1)
                                {
                                    comb.SelectedIndex = comb.SelectedIndex + 1;
                                    return false;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                        else if (e.Key == Key.Down)
                        {
                            if (comb.Items.Count <= 1 || comb.SelectedIndex > comb.Items.Count - 1)
                            {
                                return false;
                            }
                            else
                            {
                                if (comb.SelectedIndex - 1 >= 0)
                                {
                                    comb.SelectedIndex = comb.SelectedIndex - 1;
                                    return false;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    // Reached by any key that is not an arrow this box handles, so the caller goes
                    // on with the key's normal processing.
                    return true;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // On error, false is returned, so the key is treated as already handled.
                new ZDException(ex, modalName, className, "setComboxIndex", LogLevel.SYSTEMERROR, exceptionMsgLog);
                return false;
            }
        }
    }
}
