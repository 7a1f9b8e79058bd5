/*
 * Cancels working orders, totals each account's fund row into one base-currency summary row, loads
 * closing prices over FTP, and keeps the eleven-row bid/ask list shown in two popup grids.
 * Cancellation either takes the order grid's selected row or sweeps WeiTuoDataList. Non-strategy
 * orders are queued in cancelAllDataList and raise waitEndCancelAllFlag, which refuses further
 * cancel requests while it is set; strategy orders are cancelled without being queued. Fund rows
 * accumulate in ZiJinDataList until their count reaches loginInfoList.Count; a summary row is then
 * prepended and a position request is sent. LoadClosePriceData downloads through the myFTP client
 * that downloadTradeData builds, and the popup update and clear methods index into the row layout
 * that initPopupList creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CommonClassLib;
using System.Windows.Threading;

using ICSharpCode.SharpZipLib.Zip;
using System.Collections.ObjectModel;

using System.Windows.Forms;

using System.Drawing;

using System.Diagnostics;
using CybeRa.common;

using System.Management;

namespace CybeRa
{
    public partial class MainWindow : System.Windows.Window
    {
        private void do_Nomal(string method)
        {
            
        }

        /// <summary>
        /// Whether one order or all eligible orders are cancelled depends on
        /// xiadanInfo.quick_Cancel_Method, not on the arguments; isQuick is only passed through to
        /// cancelSelectedWeiTuoData. Any exception is logged under the tag do_cancel instead of
        /// reaching the caller.
        /// </summary>
        private void do_Cancel(string method,bool isQuick)
        {
            try
            {
                // While waitEndCancelAllFlag is set, the user gets a message box and nothing is
                // sent; this method sets the flag but never lowers it.
                if (waitEndCancelAllFlag)
                {
                    System.Windows.Forms.MessageBox.Show("您前一次快速撤单操作还未完成，请稍后再操作！");
                    return;
                }

                
                String optype = xiadanInfo.quick_Cancel_Method;
                //暂时对策略单的权限
                List<WeiTuoInfo> ceLveDataList = new List<WeiTuoInfo>();
                // 撤选中 takes only the grid's selected row; any other setting sweeps the whole order
                // list.
                if (optype.Equals("撤选中"))
                {
                    // SelectedIndex is -1 when no row is selected, so data stays null and the
                    // request ends without any message.
                    int i = dataGrid_WeiTuo.SelectedIndex;
                    WeiTuoInfo data = null;
                    if (i >= 0)
                    {
                        data = dataGrid_WeiTuo.Items[i] as WeiTuoInfo;
                    }
                    // Only statuses TRADE_STATUS_YIPAIDUI and TRADE_STATUS_BUFEN are cancelled; a
                    // selected order in any other status ends the request silently.
                    if (data != null && (data.status.Equals(Constants.TRADE_STATUS_YIPAIDUI) || data.status.Equals(Constants.TRADE_STATUS_BUFEN)))
                    {
                        // A single-order cancel is dropped without a message while
                        // cancelAllDataList still holds entries from an earlier request.
                        if (cancelAllDataList.Count == 0)
                        {
                            // If the exchange's status forbids orders, the whole request stops
                            // here.
                            if (!isCanMakeOrder(data.jiaoyisuo_code, true))
                            {
                                return;
                            }
                            // Orders whose localNo starts with STRATEGY_ORDER_LOCALNO_START are
                            // neither queued nor timed, so they never raise waitEndCancelAllFlag.
                            if (!data.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                            {
                                //保存当前时间
                                lastCancelAllTime = new TimeSpan(DateTime.Now.Ticks);
                                waitEndCancelAllFlag = true;
                                lock (cancelAllDataList)
                                {
                                    cancelAllDataList.Add(data);
                                }
                            }
                            else
                            {
                                ceLveDataList.Add(data);
                            }
                            // The selected order is sent for cancellation whether it was queued or
                            // went into ceLveDataList.
                            cancelSelectedWeiTuoData(data, isQuick);
                        }
                    }
                }
                else
                {
                    // n is read once, so the sweep covers the orders that were in the list when it
                    // started.
                    int n = WeiTuoDataList.Count;
                    bool noticeFlag = true;
                    for (int i = 0; i < n; i++)
                    {
                        WeiTuoInfo data = WeiTuoDataList[i];
                        if (data != null && (data.status.Equals(Constants.TRADE_STATUS_YIPAIDUI) || data.status.Equals(Constants.TRADE_STATUS_BUFEN)))
                        {
                            // An order whose exchange forbids orders is skipped; only the first
                            // refusal shows its message.
                            if (!isCanMakeOrder(data.jiaoyisuo_code, noticeFlag))
                            {
                                noticeFlag = false;
                                continue;
                            }

                            if (!data.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                            {
                                // Only the first order queued into an empty list sets the
                                // timestamp and flag. For example, a sweep that finds two regular
                                // orders and one strategy order queues the two regular orders,
                                // sets the flag once, and puts the strategy order into
                                // ceLveDataList.
                                if (cancelAllDataList.Count == 0)
                                {
                                    lastCancelAllTime = new TimeSpan(DateTime.Now.Ticks);
                                    waitEndCancelAllFlag = true;
                                }
                                lock (cancelAllDataList)
                                {
                                    cancelAllDataList.Add(data);
                                }
                            }
                            else
                            {
                                ceLveDataList.Add(data);
                            }
                        }
                    }
                    // The flag was false at the entry check, so here it is true only if this sweep
                    // queued at least one non-strategy order. The queue is walked from its last
                    // index down. If a call removes the entry at the current index, the entries
                    // still to visit keep their positions.
                    if (waitEndCancelAllFlag)
                    {
                        for (int i = cancelAllDataList.Count - 1; i >= 0; i--)
                        {
                            cancelSelectedWeiTuoData(cancelAllDataList[i],isQuick);
                        }
                    }

                    // Strategy orders are cancelled after the regular ones and never enter
                    // cancelAllDataList, so they do not hold up a later cancel request.
                    foreach (WeiTuoInfo data in ceLveDataList)
                    {
                        cancelSelectedWeiTuoData(data,isQuick);
                    }
                }

                if (method.Equals("KaiCang"))
                {
                }
                else if (method.Equals("PingCang"))
                {
                }

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "do_cancel");
            }
        }

        /// <summary>
        /// Appends one account's fund row from obj[0], creating ZiJinDataList on first use.
        /// frush_Status runs on every call, whether or not the summary row was built.
        /// </summary>
        private void frush_ZiJinList_MainThread(Object[] obj)
        {
            try
            {
                ZiJinInfo newdata = obj[0] as ZiJinInfo;
                if (ZiJinDataList == null) ZiJinDataList = new ObservableCollection<ZiJinInfo>();
                ZiJinDataList.Add(newdata);

                // The test is equality, so it fires when the row count reaches
                // loginInfoList.Count. After the summary row is inserted the count is one higher,
                // and further additions only move it away, so the summary is built once per
                // filling of the list.
                if (ZiJinDataList.Count == loginInfoList.Count)
                {
                    ZiJinInfo sumZiJin = new ZiJinInfo();
                    sumZiJin.accountNo = "基币账户";
                    sumZiJin.currencyName = "基币";
                    // The name defaults to 基币. It is replaced by the name of the first currency in
                    // currencyList with isBase == 1, if one exists.
                    sumZiJin.currencyNo = baseCurrencyNo;

                    CurrencyInfo ci = currencyList.FirstOrDefault(p => p.isBase == 1);
                    if (ci != null)
                    {
                        sumZiJin.currencyName = Utils.getCurrencyNameByCurrencyNo(ci.currencyNo);
                    }

                    // Rate 1 because every amount added below is first converted to the base
                    // currency.
                    sumZiJin.currencyRate = 1;

                    sumZiJin.dataBackColor = other_brush_back_data;
                    sumZiJin.dataFontColor = other_brush_font_data;
                    sumZiJin.headerBackColor = other_brush_back_header;
                    sumZiJin.headerFontColor = other_brush_font_header;

                    // Each total starts as the string "0", so the first PaseDecimal in the loop
                    // has a number to add to.
                    sumZiJin.freezenMoney = "0";
                    sumZiJin.inMoney = "0";
                    sumZiJin.oldAccount = "0";
                    sumZiJin.oldCanUse = "0";
                    sumZiJin.oldTotal = "0";
                    sumZiJin.operationMoney = "0"; 
                    sumZiJin.outMoney = "0";
                    sumZiJin.prePingYing = "0";
                    sumZiJin.preTotalProfit = "0";
                    sumZiJin.promiseMoney = "0";
                    sumZiJin.todayAccount = "0";
                    sumZiJin.todayCanUse = "0";
                    sumZiJin.todayTotal = "0";
                    sumZiJin.todayTotalProfit = "0";


                    sumZiJin.keepDeposit = "0";
                    sumZiJin.unaccountProfit = "0";
                    sumZiJin.unexpiredProfit = "0";
                    sumZiJin.royalty = "0";

                    // Each field is accumulated as a string. The running total is parsed with
                    // PaseDecimal, the account's value converted with transferMoneyToBase at its
                    // own currencyRate is added, and the sum is formatted again with dotLen 4
                    // before the next account. For two accounts with converted amounts a and b,
                    // todayTotal goes "0" → format(0 + a) → format(a + b).
                    int dotLen=4;
                    // The summary row is not in the list yet, so it is never added into itself.
                    for (int i = 0; i < ZiJinDataList.Count; i++)
                    {
                        ZiJinInfo m_Zijin = ZiJinDataList[i];

                        sumZiJin.freezenMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.freezenMoney) + Utils.transferMoneyToBase(m_Zijin.freezenMoney, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.inMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.inMoney) + Utils.transferMoneyToBase(m_Zijin.inMoney, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.oldAccount = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.oldAccount) + Utils.transferMoneyToBase(m_Zijin.oldAccount, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.oldCanUse = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.oldCanUse) + Utils.transferMoneyToBase(m_Zijin.oldCanUse, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.oldTotal = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.oldTotal) + Utils.transferMoneyToBase(m_Zijin.oldTotal, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.operationMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.operationMoney) + Utils.transferMoneyToBase(m_Zijin.operationMoney, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.outMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.outMoney) + Utils.transferMoneyToBase(m_Zijin.outMoney, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.prePingYing = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.prePingYing) + Utils.transferMoneyToBase(m_Zijin.prePingYing, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.preTotalProfit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.preTotalProfit) + Utils.transferMoneyToBase(m_Zijin.preTotalProfit, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.promiseMoney = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.promiseMoney) + Utils.transferMoneyToBase(m_Zijin.promiseMoney, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.todayAccount = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.todayAccount) + Utils.transferMoneyToBase(m_Zijin.todayAccount, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.todayCanUse = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.todayCanUse) + Utils.transferMoneyToBase(m_Zijin.todayCanUse, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.todayTotal = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.todayTotal) + Utils.transferMoneyToBase(m_Zijin.todayTotal, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.todayTotalProfit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.todayTotalProfit) + Utils.transferMoneyToBase(m_Zijin.todayTotalProfit, m_Zijin.currencyRate)).ToString(), dotLen);


                        sumZiJin.keepDeposit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.keepDeposit) + Utils.transferMoneyToBase(m_Zijin.keepDeposit, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.unaccountProfit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.unaccountProfit) + Utils.transferMoneyToBase(m_Zijin.unaccountProfit, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.unexpiredProfit = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.unexpiredProfit) + Utils.transferMoneyToBase(m_Zijin.unexpiredProfit, m_Zijin.currencyRate)).ToString(), dotLen);
                        sumZiJin.royalty = Utils.getFormatMoney_DotLenOld((Utils.PaseDecimal(sumZiJin.royalty) + Utils.transferMoneyToBase(m_Zijin.royalty, m_Zijin.currencyRate)).ToString(), dotLen);
                    }
                    // Index 0 puts the summary above the per-account rows. listCurrStatus gets a 0
                    // at the same index, so its existing entries shift in step with ZiJinDataList.
                    ZiJinDataList.Insert(0, sumZiJin);
                    // 标记商品的状态
                    listCurrStatus.Insert(0, 0);

                    //重新发送持仓请求
                    sendChiCangListRequestMessage(true);
                }

                frush_Status();
            }
            catch (ZDException ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (System.Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }

        }

        private void frush_ZiJinList()
        {

        }
       
        
        

        /// <summary>
        /// 下载交易数据
        /// 1、登录后下载
        /// 2、定时下载
        /// </summary>
        public void downloadTradeData()
        {
            try
            {
                // IsMoNiFlag selects the FTPServerTest section of frontConfig instead of
                // FTPServer; both sections supply IP, User and PassWrd.
                if (!IsMoNiFlag)
                {
                    ftpServerIp = Utils.getIniValue("FTPServer", "IP", frontConfig);
                    ftpServerUser = Utils.getIniValue("FTPServer", "User", frontConfig);
                    ftpServerPwd = Utils.getIniValue("FTPServer", "PassWrd", frontConfig);
                }
                else
                {
                    ftpServerIp = Utils.getIniValue("FTPServerTest", "IP", frontConfig);
                    ftpServerUser = Utils.getIniValue("FTPServerTest", "User", frontConfig);
                    ftpServerPwd = Utils.getIniValue("FTPServerTest", "PassWrd", frontConfig);
                }
                // Each call replaces myFTP with a new client, and LoadClosePriceData downloads
                // through that client.
                myFTP = new FTPClass(ftpServerIp, ftpServerUser, ftpServerPwd);
                LoadClosePriceData();
                
            }
            catch (System.Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "下载交易数据时出错！"+ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            
        }


        /// <summary>
        /// 从FTP下载收盘价格文件(config\list_ClosePrice.cfg)并读入closePriceDataList，
        /// 每行：合约代码,交易所代码,收盘价。ReadLocalUseContractFromFlie按它填合约的昨收价，
        /// 文件下载不到时保留原来的收盘价格数据。
        /// </summary>
        public void LoadClosePriceData()
        {
            try
            {
                // The target path is built from the process's current directory at the time of the
                // call, not from the executable's location.
                string selfDir = System.IO.Directory.GetCurrentDirectory();
                string closePriceFile = selfDir + "\\config\\list_ClosePrice.cfg";
                string err = "";
                myFTP.Download(selfDir + "\\config\\", "ClosePrice/list_ClosePrice.cfg", out err);
                // Any error text from Download or a missing file ends the load, so
                // closePriceDataList keeps its previous contents.
                if (err != "" || !System.IO.File.Exists(closePriceFile))
                {
                    exceptionMsgLog.log(LogLevel.IMPORTANT, "收盘价格文件下载失败：" + err);
                    return;
                }
                List<HeYueInfo> list = new List<HeYueInfo>();
                // The file is decoded as GB2312 and split on '\n' only, dropping empty entries. A
                // trailing '\r' from CRLF lines stays on the last field until the Trim calls below
                // remove it.
                string[] lines = System.IO.File.ReadAllText(closePriceFile, System.Text.Encoding.GetEncoding("GB2312")).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < lines.Length; i++)
                {
                    string[] messages = lines[i].Split(',');
                    // Lines with fewer than three comma-separated fields are skipped, and fields
                    // after the third are ignored. For example, "A01,EX,12.5\r" gives code A01,
                    // jiaoyisuo_code EX and oldClose "12.5".
                    if (messages.Length < 3)
                    {
                        continue;
                    }
                    HeYueInfo info = new HeYueInfo();
                    info.code = messages[0].Trim();
                    info.jiaoyisuo_code = messages[1].Trim();
                    info.oldClose = messages[2].Trim();
                    list.Add(info);
                }
                // The new list replaces the old one only after every line has been parsed, so an
                // exception partway through leaves the previous data in place.
                closePriceDataList = list;
            }
            catch (System.Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, "加载收盘价格数据时出错！" + ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        #region 变量定义

        #endregion


        #region 初始化popup页面
        /// <summary>
        /// Lays out eleven rows. Indexes 0–4 are sell levels ⑤ down to ①, index 5 is the unnamed
        /// row for the commodity name, and indexes 6–10 are buy levels ① to ⑤.
        /// updatePopupListStrategy writes to indexes 4 and 6, and clearPopupList finds the name row
        /// by its empty name.
        /// </summary>
        private void initPopupList()
        {
            try
            {
                popupList = new ObservableCollection<PopupInfo>();
                // One brush object per side is created here and shared by every row on that side.
                System.Windows.Media.BrushConverter brushConverter = new System.Windows.Media.BrushConverter();
                System.Windows.Media.Brush sell_brush = (System.Windows.Media.Brush)brushConverter.ConvertFromString("#FF00AE00");
                System.Windows.Media.Brush buy_brush = (System.Windows.Media.Brush)brushConverter.ConvertFromString("#FFFF2D2D");

                PopupInfo info = new PopupInfo();
                info.name = "卖⑤";
                info.price = spaceString;
                info.quantity = spaceString;
                info.cellFontColor_name = sell_brush;
                info.cellFontColor_price = sell_brush;
                info.cellFontColor_quantity = sell_brush;
                popupList.Add(info);


                info = new PopupInfo();
                info.name = "卖④";
                info.price = spaceString;
                info.quantity = spaceString;
                info.cellFontColor_name = sell_brush;
                info.cellFontColor_price = sell_brush;
                info.cellFontColor_quantity = sell_brush;
                popupList.Add(info);

                info = new PopupInfo();
                info.name = "卖③";
                info.price = spaceString;
                info.quantity = spaceString;
                info.cellFontColor_name = sell_brush;
                info.cellFontColor_price = sell_brush;
                info.cellFontColor_quantity = sell_brush;
                popupList.Add(info);

                info = new PopupInfo();
                info.name = "卖②";
                info.price = spaceString;
                info.quantity = spaceString;
                info.cellFontColor_name = sell_brush;
                info.cellFontColor_price = sell_brush;
                info.cellFontColor_quantity = sell_brush;
                popupList.Add(info);

                info = new PopupInfo();
                info.name = "卖①";
                info.price = spaceString;
                info.quantity = spaceString;
                info.cellFontColor_name = sell_brush;
                info.cellFontColor_price = sell_brush;
                info.cellFontColor_quantity = sell_brush;
                popupList.Add(info);

                // This row keeps a null price and quantity. Its empty name is the marker that
                // clearPopupList uses to skip it.
                info = new PopupInfo();
                info.name = "";//商品名称
                popupList.Add(info);

                info = new PopupInfo();
                info.name = "买①";
                info.price = spaceString;
                info.quantity = spaceString;
                info.cellFontColor_name = buy_brush;
                info.cellFontColor_price = buy_brush;
                info.cellFontColor_quantity = buy_brush;
                popupList.Add(info);

                info = new PopupInfo();
                info.name = "买②";
                info.price = spaceString;
                info.quantity = spaceString;
                info.cellFontColor_name = buy_brush;
                info.cellFontColor_price = buy_brush;
                info.cellFontColor_quantity = buy_brush;
                popupList.Add(info);

                info = new PopupInfo();
                info.name = "买③";
                info.price = spaceString;
                info.quantity = spaceString;
                info.cellFontColor_name = buy_brush;
                info.cellFontColor_price =buy_brush;
                info.cellFontColor_quantity = buy_brush;
                popupList.Add(info);

                info = new PopupInfo();
                info.name = "买④";
                info.price = spaceString;
                info.quantity = spaceString;
                info.cellFontColor_name = buy_brush;
                info.cellFontColor_price = buy_brush;
                info.cellFontColor_quantity =buy_brush;
                popupList.Add(info);

                info = new PopupInfo();
                info.name = "买⑤";
                info.price = spaceString;
                info.quantity = spaceString;
                info.cellFontColor_name = buy_brush;
                info.cellFontColor_price = buy_brush;
                info.cellFontColor_quantity = buy_brush;
                popupList.Add(info);

                // Both grids bind to the same collection and use the same LoadingRow handler, so
                // they show the same eleven rows.
                datagrid_Popup.ItemsSource = popupList;
                datagrid_Popup.LoadingRow += new EventHandler<DataGridRowEventArgs>(dataGrid_Popup_LoadingRow);

                datagrid_Popup2.ItemsSource = popupList;
                datagrid_Popup2.LoadingRow += new EventHandler<DataGridRowEventArgs>(dataGrid_Popup_LoadingRow);

            }
            catch (System.Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        #endregion

        #region 清空价格列表
        /// <summary>
        /// Resets the popup. It clears both name captions, sets currContractCode to empty and
        /// currSelectedIndex to -1, and puts "-" in the price and quantity of every named row. It
        /// needs popupList from initPopupList, and without a try block a null list throws to the
        /// caller.
        /// </summary>
        private void clearPopupList()
        {
            popupCodeName.Text = "";
            popupCodeName2.Text ="";
            
            currContractCode = "";
            currSelectedIndex = -1;

            for (int i = 0; i < popupList.Count; i++)
            {
                // The name row at index 5 has an empty name and is left unchanged.
                if (popupList[i].name != "")
                {
                    popupList[i].price = "-";
                    popupList[i].quantity = "-";
                }
            }
        }
        #endregion

        #region 更新popup列表
        /// <summary>
        /// Writes only the first sell level (index 4) and the first buy level (index 6) from
        /// stockInfo; levels ② to ⑤ keep whatever they held. Exceptions go to logException rather
        /// than to exceptionMsgLog.
        /// </summary>
        public void updatePopupListStrategy(StockInfo stockInfo)
        {
            try
            {
                int index = 0;

                // Four increments move index from 0 to 4, the 卖① row.
                index++;
                index++;
                index++;
                index++;
                // The emptiness test uses the result of getMarketHideData, but when the test
                // passes the raw salePrice is what gets shown.
                if (Utils.isNull(Utils.getMarketHideData(stockInfo.salePrice)))
                {
                    popupList[index].price = spaceString;
                }
                else
                {
                    popupList[index].price = stockInfo.salePrice;
                }

                // A quantity that parses to 0 is shown as blank. For example, if getMarketHideData
                // returns "0", the cell gets spaceString instead of the number.
                if (Utils.PaseInt(Utils.getMarketHideData(stockInfo.saleNumber)) == 0)
                {
                    popupList[index].quantity = spaceString;
                }
                else
                {
                    popupList[index].quantity = stockInfo.saleNumber;
                }
                // Index 6 is 买①, the first row after the name row at index 5.
                index = 6;

                if (Utils.isNull(Utils.getMarketHideData(stockInfo.buyPrice)))
                {
                    popupList[index].price = spaceString;
                }
                else
                {
                    popupList[index].price = stockInfo.buyPrice;
                }

                if (Utils.PaseInt(Utils.getMarketHideData(stockInfo.buyNumber)) == 0)
                {
                    popupList[index].quantity = spaceString;
                }
                else
                {
                    popupList[index].quantity = stockInfo.buyNumber;
                }
            }
            catch (System.Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        /// <summary>
        /// 当前操作品种的委托需要检查
        /// </summary>
        public String currContractCode = "";

    }
}
