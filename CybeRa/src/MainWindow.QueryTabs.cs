/*
 * Keeps the main window's query views up to date: it builds market data request strings from the
 * contract list, totals floating profit and held quantities for the funds and position views, and
 * folds each fill it is given into the subtotal, total and self-trade lists that the fill tabs
 * show. The subtotal and total updates share one key of account, code, side and open/close flag;
 * the subtotal list also splits by price, while the total list keeps one row with a
 * quantity-weighted average price. Tab-style methods bold and recolour the chosen tab of a tab
 * control and reset the rest, and the search menu items pass them tabs picked by position from the
 * end. Two loaders read GB2312 comma-separated files into default order quantity rows and funds
 * rows. Most methods catch any exception and log it with a method tag; the loaders then return an
 * empty collection.
 */
using ClassLibrarySocket;
using ClassLibraryGlobalValue;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO;
using Microsoft.Win32;
using ICSharpCode.SharpZipLib.Zip;
using CommonFunction;
using CommonClassLib;
using System.Windows.Interop;
using System.Windows.Forms.Integration;
using ActivityLibraryComFunction;

using CybeRa.common;
using CybeRa.bean;

namespace CybeRa
{
    public partial class MainWindow : Window
    {
        #region 新版程序数据

        /*-----模拟账户信息-----*/
        #endregion

        //tradeServer登录返回的信息集合
        public List<LoginResponseInfo> loginInfoList { get; set; }

        /// <summary>
        /// Contract list read by generateMarketDataRequestMessageList; only entries whose code
        /// passes Utils.isNull take part.
        /// </summary>
        public List<StockInfo> StockDataList { get; set; }

        /*init and load resource file begin*/

        private void generateMarketDataRequestMessageList()
        {
            try
            {
                // The list is replaced rather than appended to. Strings are only added in the last
                // two steps, so an exception before them leaves it empty.
                MarketDataRequestMessageList = new List<string>();
                List<string> stockai = new List<string>();
                List<string> stockeu = new List<string>();

                // First pass turns each contract with a code into "exchange:code". For example,
                // jiaoyisuo KRX and code 101 give "KRX:101".
                for (int i = 0; i < StockDataList.Count; i++)
                {
                    if (!Utils.isNull(StockDataList[i].code))
                    {
                        stockai.Add(StockDataList[i].jiaoyisuo + ":" + StockDataList[i].code);
                    }
                }

                int numKrx = 0;//计算krx合约数量
                string stockary = "";
                string stockaijpm = "";
                // Second pass builds at most two strings. Without the market server, only KRX
                // entries are kept, as bare codes with the first one prefixed: KRX:101 and KRX:105
                // give "KOFUSISE101,105", and entries from other exchanges are dropped. With the
                // market server, KRX entries and all others go into separate strings with their
                // exchange prefixes kept, e.g. "KRX:101,KRX:105".
                for (int i = 0; i < stockai.Count; i++)
                {
                    if (!isUseMarketServer)
                    {
                        if (stockai[i].Split(':')[0].Equals("KRX"))
                        {
                            numKrx = i;
                            numKrx++;
                            // An empty stockary marks the first KRX entry, and only that entry
                            // gets the prefix; later codes are appended after a comma.
                            if (stockary.Equals(""))
                            {
                                stockary = "KOFUSISE" + stockai[i].Split(':')[1];
                            }
                            else
                            {
                                stockary = stockary + "," + stockai[i].Split(':')[1];
                            }
                        }
                    }
                    else
                    {
                        if (stockai[i].Split(':')[0].Equals("KRX"))
                        {
                            if (stockary.Equals(""))
                            {
                                stockary = stockai[i] + "";
                            }
                            else
                            {
                                stockary = stockary + "," + stockai[i];
                            }
                        }
                        else
                        {
                            // Every non-KRX entry, whatever its exchange, joins this single second
                            // string in list order.
                            if (stockaijpm.Equals(""))
                            {
                                stockaijpm = stockai[i] + "";
                            }
                            else
                            {
                                stockaijpm = stockaijpm + "," + stockai[i];
                            }
                        }
                    }
                }
                // Each string that passes Utils.isNull becomes one request message, with the KRX
                // string first. With no qualifying contracts, the list stays empty.
                if (!Utils.isNull(stockary)) MarketDataRequestMessageList.Add(stockary);
                if (!Utils.isNull(stockaijpm)) MarketDataRequestMessageList.Add(stockaijpm);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "generatemarketdatarequestmessagelist");
            }

        }

        //计算总浮盈
        private void countFuYingData()
        {
            try
            {
                // Sums the fuying value of each position row that has one, so rows without a value
                // add nothing. For example, rows of 120.5 and -20 give 100.5.
                decimal douFuying = 0;
                for (int i = 0; i < ChiCangDataList.Count; i++)
                {
                    if (!Utils.isNull(ChiCangDataList[i].fuying))
                    {
                        douFuying += Utils.PaseDecimal(ChiCangDataList[i].fuying);
                    }
                }
                // The total is written only to the first funds row, under a lock on that row
                // object. If ZiJinDataList is empty, the index throws, the catch logs it and
                // nothing is written.
                lock (ZiJinDataList[0])
                {
                    ZiJinDataList[0].preFuYing = Utils.getFormatMoney(douFuying.ToString());
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "countfuyingdata");
            }
        }

        /// <summary>
        /// Rebuilds the position summary text from two sources, the position rows and the internal
        /// hold entries.
        /// </summary>
        public void frush_ChiCang_Total_Hint()
        {
            try
            {
                // While loadDataFlag is set, the method returns at once and the summary keeps its
                // last text.
                if (loadDataFlag) return;
                string hintInfo = "";
                int totalHoldBuyNumber = 0;
                int totalHoldSaleNumber = 0;
                // Position rows carry their quantities as strings, which are parsed and added. The
                // internal hold entries then add their integer holdNum.
                for (int j = 0; j < ChiCangDataList.Count; j++)
                {
                    totalHoldBuyNumber += Utils.PaseInt(ChiCangDataList[j].totalHoldBuyNumber);
                    totalHoldSaleNumber += Utils.PaseInt(ChiCangDataList[j].totalHoldSaleNumber);
                }
                for (int j = 0; j < holdDataListInner.Count; j++)
                {
                    HoldInfoInner holdInfo = holdDataListInner[j];
                    // Each internal entry counts toward buy or sell by its buySale value; one
                    // matching neither constant adds to neither total. For example, rows of 3 buy
                    // and 1 sell plus an inner buy of 2 give " 总持买5 总持卖1".
                    if (holdInfo.buySale == Constants.HOLD_DIRECTORY_BUY)
                    {
                        totalHoldBuyNumber += holdInfo.holdNum;
                    }
                    else if (holdInfo.buySale == Constants.HOLD_DIRECTORY_SALE)
                    {
                        totalHoldSaleNumber += holdInfo.holdNum;
                    }
                }
                hintInfo = " 总持买" + totalHoldBuyNumber + " 总持卖" + totalHoldSaleNumber;
                chicangTotalInfo.chicangTotalTxt = hintInfo;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "frush_chicang_total_hint");
            }
        }

        /// <summary>
        /// Merges one fill into the subtotal list, keyed by account, code, side, open/close flag
        /// and price string. A match adds the fill's quantity and refreshes the time, so an entry
        /// of 2 plus a fill of 3 becomes "5". Prices are compared as strings, so "100" and "100.0"
        /// make separate rows.
        /// </summary>
        private void updateChengJiaoSubTotalInfo(ChengJiaoDetailInfo chengJiaoDetailInfo)
        {
            try
            {
                bool findFlag = false;
                for (int j = 0; j < ChengJiaoSubDataList.Count; j++)
                {
                    if (ChengJiaoSubDataList[j].accountNo.Equals(chengJiaoDetailInfo.accountNo) && ChengJiaoSubDataList[j].code.Equals(chengJiaoDetailInfo.code) && ChengJiaoSubDataList[j].buySale.Equals(chengJiaoDetailInfo.buySale) && ChengJiaoSubDataList[j].addReduce.Equals(chengJiaoDetailInfo.addReduce) && ChengJiaoSubDataList[j].okAdvPrice.Equals(chengJiaoDetailInfo.okAdvPrice))
                    {
                        ChengJiaoSubDataList[j].okNumber = (Utils.PaseInt(ChengJiaoSubDataList[j].okNumber) + Utils.PaseInt(chengJiaoDetailInfo.okNumber)).ToString();
                        ChengJiaoSubDataList[j].time = Utils.getCurrentTime();
                        findFlag = true;
                        break;
                    }
                }
                // With no match, a new row copies the fill's fields and takes its currency from
                // the login info for the same account. It uses the window's shared header and data
                // brushes and is inserted at the top of the list.
                if (!findFlag)
                {
                    ChengJiaoInfo newChengJiaoInfo = new ChengJiaoInfo()
                    {
                        accountNo = chengJiaoDetailInfo.accountNo,
                        code = chengJiaoDetailInfo.code,
                        buySale = chengJiaoDetailInfo.buySale,
                        addReduce = chengJiaoDetailInfo.addReduce,
                        okNumber = chengJiaoDetailInfo.okNumber,
                        okAdvPrice = chengJiaoDetailInfo.okAdvPrice,
                        time = Utils.getCurrentTime(),
                        tradeAddress = chengJiaoDetailInfo.tradeAddress
                    };
                    //获得币种
                    newChengJiaoInfo.currencyName = Utils.getCurrencyNoByAccountNo(loginInfoList, chengJiaoDetailInfo.accountNo);

                    newChengJiaoInfo.headerBackColor = this.other_brush_back_header;
                    newChengJiaoInfo.headerFontColor = this.other_brush_font_header;
                    newChengJiaoInfo.dataBackColor = this.other_brush_back_data;
                    newChengJiaoInfo.dataFontColor = this.other_brush_font_data;
                    // cellFontColor shows the side: red for buy, green for any other value.
                    // cellFontColor2 shows the open flag in the same way: red for open, green
                    // otherwise.
                    if (newChengJiaoInfo.buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                    {
                        newChengJiaoInfo.cellFontColor = Brushes.Red;
                    }
                    else
                    {
                        newChengJiaoInfo.cellFontColor = Brushes.Green;
                    }
                    if (newChengJiaoInfo.addReduce.Equals(Constants.TRADE_KAIPING_KAICANG))
                    {
                        newChengJiaoInfo.cellFontColor2 = Brushes.Red;
                    }
                    else
                    {
                        newChengJiaoInfo.cellFontColor2 = Brushes.Green;
                    }
                    lock (ChengJiaoSubDataList)
                    {
                        ChengJiaoSubDataList.Insert(0, newChengJiaoInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "updatechengjiaosubtotalinfo");
            }
        }

        /// <summary>
        /// Same merge as the subtotal list, but the key leaves out price. All fills with the same
        /// account, code, side and open/close flag therefore share one row, whose price is a
        /// quantity-weighted average.
        /// </summary>
        private void updateChengJiaoTotalInfo(ChengJiaoDetailInfo chengJiaoDetailInfo)
        {
            try
            {
                bool findFlag = false;
                for (int j = 0; j < ChengJiaoDataList.Count; j++)
                {
                    if (ChengJiaoDataList[j].accountNo.Equals(chengJiaoDetailInfo.accountNo) && ChengJiaoDataList[j].code.Equals(chengJiaoDetailInfo.code) && ChengJiaoDataList[j].buySale.Equals(chengJiaoDetailInfo.buySale) && ChengJiaoDataList[j].addReduce.Equals(chengJiaoDetailInfo.addReduce))
                    {
                        // The average is computed before okNumber changes because it needs the old
                        // count. For example, 2 at 100 plus 3 at 105 gives (200 + 315) / 5 = 103,
                        // and then okNumber becomes 5. If both counts are zero, the decimal
                        // division throws, the catch logs it and the row is left unchanged.
                        ChengJiaoDataList[j].okAdvPrice = ((Utils.PaseInt(ChengJiaoDataList[j].okNumber) * Utils.PaseDecimal(ChengJiaoDataList[j].okAdvPrice) + Utils.PaseInt(chengJiaoDetailInfo.okNumber) * Utils.PaseDecimal(chengJiaoDetailInfo.okAdvPrice)) / (Utils.PaseInt(ChengJiaoDataList[j].okNumber) + Utils.PaseInt(chengJiaoDetailInfo.okNumber))).ToString();
                        ChengJiaoDataList[j].okNumber = (Utils.PaseInt(ChengJiaoDataList[j].okNumber) + Utils.PaseInt(chengJiaoDetailInfo.okNumber)).ToString();
                        ChengJiaoDataList[j].time = Utils.getCurrentTime();
                        findFlag = true;
                        break;
                    }
                }
                // The first fill for a key starts a row at its own price and quantity. The row is
                // styled like the subtotal rows and inserted at the top.
                if (!findFlag)
                {
                    ChengJiaoInfo newChengJiaoInfo = new ChengJiaoInfo()
                    {
                        accountNo = chengJiaoDetailInfo.accountNo,
                        code = chengJiaoDetailInfo.code,
                        buySale = chengJiaoDetailInfo.buySale,
                        addReduce = chengJiaoDetailInfo.addReduce,
                        okNumber = chengJiaoDetailInfo.okNumber,
                        okAdvPrice = chengJiaoDetailInfo.okAdvPrice,
                        time = Utils.getCurrentTime(),
                        tradeAddress = chengJiaoDetailInfo.tradeAddress
                    };
                    //获得币种
                    newChengJiaoInfo.currencyName = Utils.getCurrencyNoByAccountNo(loginInfoList, chengJiaoDetailInfo.accountNo);

                    newChengJiaoInfo.headerBackColor = this.other_brush_back_header;
                    newChengJiaoInfo.headerFontColor = this.other_brush_font_header;
                    newChengJiaoInfo.dataBackColor = this.other_brush_back_data;
                    newChengJiaoInfo.dataFontColor = this.other_brush_font_data;
                    if (newChengJiaoInfo.buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                    {
                        newChengJiaoInfo.cellFontColor = Brushes.Red;
                    }
                    else
                    {
                        newChengJiaoInfo.cellFontColor = Brushes.Green;
                    }
                    if (newChengJiaoInfo.addReduce.Equals(Constants.TRADE_KAIPING_KAICANG))
                    {
                        newChengJiaoInfo.cellFontColor2 = Brushes.Red;
                    }
                    else
                    {
                        newChengJiaoInfo.cellFontColor2 = Brushes.Green;
                    }
                    lock (ChengJiaoDataList)
                    {
                        ChengJiaoDataList.Insert(0, newChengJiaoInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "updatechengjiaototalinfo");
            }
        }

        /// <summary>
        /// Looks for a self-trade: a detail fill in the same account and code, on the opposite side
        /// and at the same price string. Because the side must differ, a fill can never pair with
        /// itself. Only the first match from the top is recorded, and nothing is written when there
        /// is no match.
        /// </summary>
        private void updateChengJiaoSelfInfo(ChengJiaoDetailInfo chengJiaoDetailInfo)
        {
            try
            {
                for (int j = 0; j < ChengJiaoDetailDataList.Count; j++)
                {
                    if (ChengJiaoDetailDataList[j].accountNo.Equals(chengJiaoDetailInfo.accountNo) && ChengJiaoDetailDataList[j].code.Equals(chengJiaoDetailInfo.code) && (!ChengJiaoDetailDataList[j].buySale.Equals(chengJiaoDetailInfo.buySale)) && ChengJiaoDetailDataList[j].okAdvPrice.Equals(chengJiaoDetailInfo.okAdvPrice))
                    {
                        ChengJiaoSelfInfo newChengJiaoSelfInfo = new ChengJiaoSelfInfo();
                        newChengJiaoSelfInfo.accountNo = chengJiaoDetailInfo.accountNo;
                        // The incoming fill's filledNo goes in the buy slot when it is a buy and
                        // in the sell slot otherwise. The matched fill's filledNo fills the other
                        // slot.
                        if (chengJiaoDetailInfo.buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                        {
                            newChengJiaoSelfInfo.buy_orderNo = chengJiaoDetailInfo.filledNo;
                            newChengJiaoSelfInfo.sale_orderNo = ChengJiaoDetailDataList[j].filledNo;
                        }

                        else
                        {
                            newChengJiaoSelfInfo.sale_orderNo = chengJiaoDetailInfo.filledNo;
                            newChengJiaoSelfInfo.buy_orderNo = ChengJiaoDetailDataList[j].filledNo;
                        }
                        newChengJiaoSelfInfo.code = chengJiaoDetailInfo.code;
                        newChengJiaoSelfInfo.okAdvPrice = chengJiaoDetailInfo.okAdvPrice;
                        // The recorded quantity is the smaller of the two. A buy of 5 against a
                        // sell of 3 records "3", and on equal counts the incoming value is used.
                        if (Utils.PaseInt(chengJiaoDetailInfo.okNumber) > Utils.PaseInt(ChengJiaoDetailDataList[j].okNumber))
                        {
                            newChengJiaoSelfInfo.okNumber = ChengJiaoDetailDataList[j].okNumber;
                        }
                        else
                        {
                            newChengJiaoSelfInfo.okNumber = chengJiaoDetailInfo.okNumber;
                        }
                        // The time comes from the incoming fill, not from the current clock as in
                        // the subtotal and total rows.
                        newChengJiaoSelfInfo.time = chengJiaoDetailInfo.time;
                        newChengJiaoSelfInfo.tradeAddress = chengJiaoDetailInfo.tradeAddress;
                        newChengJiaoSelfInfo.currencyName = Utils.getCurrencyNoByAccountNo(loginInfoList, chengJiaoDetailInfo.accountNo);

                        newChengJiaoSelfInfo.headerBackColor = this.other_brush_back_header;
                        newChengJiaoSelfInfo.headerFontColor = this.other_brush_font_header;
                        newChengJiaoSelfInfo.dataBackColor = this.other_brush_back_data;
                        newChengJiaoSelfInfo.dataFontColor = this.other_brush_font_data;
                        // New pairs go to the top. This list's count is the number the self-trade
                        // tab's hint shows.
                        lock (ChengJiaoSelfDataList)
                        {
                            ChengJiaoSelfDataList.Insert(0, newChengJiaoSelfInfo);

                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "updatechengjiaoselfinfo");
            }
        }

        #region tabcontrol 体系方法
        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
        }
        #endregion
        /*tab control function end*/

        #region 初始化DataGrid各个列和行的显示样式，初始化暂时废弃，创建datagrid时设置样式
        private void InitDataGridDisplay(FengGeInfo fenggeInfo)
        {
        }
        #endregion


        //处理菜单--设置交易下单参数
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
        }

        //交易参数设置菜单项点击事件
        private void MenuItem_Trade_ParamSet_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each click opens a new modeless parameter window. Setting the main window as its
                // owner keeps it above the main window and closes it when the main window closes.
                DownWindows dw = new DownWindows();
                dw.Owner = this;
                dw.Show();
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        //菜单--查询--委托信息
        private void MenuItem_Search_WeiTuoInfo_Click(object sender, RoutedEventArgs e)
        {
            // Query tabs are picked by position from the end: orders last, fills at Count - 2,
            // pending orders at Count - 3, positions at Count - 4 and funds at Count - 5. The
            // query tabs must keep this order at the end of tabControl_ChaXun.
            changeTabFontDisplay(this.tabControl_ChaXun.Items[tabControl_ChaXun.Items.Count - 1] as TabItem);
        }
        private void tabItem_WeiTuo_GotFocus(object sender, RoutedEventArgs e)
        {
        }
        private void tabItem_WeiTuo_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        //菜单--查询--成交信息
        private void MenuItem_Search_ChengJiaoInfo_Click(object sender, RoutedEventArgs e)
        {
            changeTabFontDisplay(this.tabControl_ChaXun.Items[tabControl_ChaXun.Items.Count - 2] as TabItem);
        }
        private void tabItem_ChengJiao_GotFocus(object sender, RoutedEventArgs e)
        {
        }
        private void tabItem_ChengJiao_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        //菜单--查询--挂单信息
        private void MenuItem_Search_GuaDanAllInfo_Click(object sender, RoutedEventArgs e)
        {
            changeTabFontDisplay(this.tabControl_ChaXun.Items[tabControl_ChaXun.Items.Count - 3] as TabItem);
        }
        private void tabItem_GuaDan_GotFocus(object sender, RoutedEventArgs e)
        {
        }
        private void tabItem_GuaDan_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        //菜单--查询--持仓信息
        private void MenuItem_Search_ChiCangInfo_Click(object sender, RoutedEventArgs e)
        {
            changeTabFontDisplay(this.tabControl_ChaXun.Items[tabControl_ChaXun.Items.Count - 4] as TabItem);
        }
        private void tabItem_ChiCang_GotFocus(object sender, RoutedEventArgs e)
        {
        }
        private void tabItem_ChiCang_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        //菜单--查询--资金信息
        private void MenuItem_Search_ZiJinInfo_Click(object sender, RoutedEventArgs e)
        {
            changeTabFontDisplay(this.tabControl_ChaXun.Items[tabControl_ChaXun.Items.Count - 5] as TabItem);
        }
        private void tabItem_ZiJin_GotFocus(object sender, RoutedEventArgs e)
        {
        }
        private void tabItem_ZiJin_LostFocus(object sender, RoutedEventArgs e)
        {
        }
        #region 改变查询选择页显示内容
        public void changeTabFontDisplay(int selectIndex)
        {
            try
            {
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "changetabfontdisplay");
            }
        }

        /// <summary>
        /// Restyles every query tab. The tab equal to selectItem gets the selected foreground and
        /// bold weight, and the others get the normal foreground, page background and weight. If
        /// selectItem is not in the control, every tab looks unselected and SelectedIndex is
        /// unchanged.
        /// </summary>
        public void changeTabFontDisplay(TabItem selectItem)
        {
            try
            {
                for (int i = 0; i < tabControl_ChaXun.Items.Count; i++)
                {
                    if (selectItem == (tabControl_ChaXun.Items[i] as TabItem))
                    {
                        ((TabItem)tabControl_ChaXun.Items[i]).Foreground = Constants.tabControl_Foreground_Selected;
                        ((TabItem)tabControl_ChaXun.Items[i]).FontWeight = FontWeights.Bold;
                        // Setting SelectedIndex is what switches the visible page; the restyling
                        // alone only changes how the headers look.
                        tabControl_ChaXun.SelectedIndex = i;
                    }
                    else
                    {
                        ((TabItem)tabControl_ChaXun.Items[i]).Foreground = Constants.tabControl_Foreground;
                        ((TabItem)tabControl_ChaXun.Items[i]).Background = (Brush)this.Resources["pageBackGround"] as ImageBrush;
                        ((TabItem)tabControl_ChaXun.Items[i]).FontWeight = FontWeights.Normal;
                    }
                    // Handles the position grids for the chosen tab. For any tab not headed 持仓查询
                    // or F5持仓查询, CurrentItem is cleared on both position grids. For those two
                    // headers, CurrentItem is restored from each grid's SelectedIndex when a row
                    // is selected.
                    if (selectItem == (tabControl_ChaXun.Items[i] as TabItem))
                    {
                        if (selectItem.Header.ToString() != "持仓查询" && selectItem.Header.ToString() != "F5持仓查询")
                        {
                            if (this.dataGrid_ChiCang.CurrentItem != null)
                            {
                                this.dataGrid_ChiCang.CurrentItem = null;
                            }
                            if (this.dataGrid_ChiCang_Detail.CurrentItem != null)
                            {
                                this.dataGrid_ChiCang_Detail.CurrentItem = null;
                            }
                        }
                        else
                        {
                            if (this.dataGrid_ChiCang.SelectedIndex >= 0)
                                this.dataGrid_ChiCang.CurrentItem = this.dataGrid_ChiCang.Items[this.dataGrid_ChiCang.SelectedIndex];
                            if (this.dataGrid_ChiCang_Detail.SelectedIndex >= 0)
                                this.dataGrid_ChiCang_Detail.CurrentItem = this.dataGrid_ChiCang_Detail.Items[this.dataGrid_ChiCang_Detail.SelectedIndex];
                        }
                    }
                    else
                    {
                        ((TabItem)tabControl_ChaXun.Items[i]).Foreground = Constants.tabControl_Foreground;
                        ((TabItem)tabControl_ChaXun.Items[i]).Background = (Brush)this.Resources["pageBackGround"] as ImageBrush;
                        ((TabItem)tabControl_ChaXun.Items[i]).FontWeight = FontWeights.Normal;
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "changetabfontdisplay");
            }
        }
        
        /// <summary>
        /// Applies the same selected and unselected styling to tabControl_ChiCang, without the grid
        /// handling. The selected tab's background is left as it was.
        /// </summary>
        public void changeTabChiCangDisplay(TabItem selectItem)
        {
            try
            {

                for (int i = 0; i < tabControl_ChiCang.Items.Count; i++)
                {
                    if (selectItem == (tabControl_ChiCang.Items[i] as TabItem))
                    {
                        ((TabItem)tabControl_ChiCang.Items[i]).Foreground = Constants.tabControl_Foreground_Selected;
                        ((TabItem)tabControl_ChiCang.Items[i]).FontWeight = FontWeights.Bold;
                        tabControl_ChiCang.SelectedIndex = i;
                    }
                    else
                    {
                        ((TabItem)tabControl_ChiCang.Items[i]).Foreground = Constants.tabControl_Foreground;
                        ((TabItem)tabControl_ChiCang.Items[i]).Background = (Brush)this.Resources["pageBackGround"] as ImageBrush;
                        ((TabItem)tabControl_ChiCang.Items[i]).FontWeight = FontWeights.Normal;
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "changeTabChiCangDisplay");
            }
        }

        public void changeTabChengJiaoFontDisplay(int selectIndex)
        {
            try
            {
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "changetabchengjiaofontdisplay");
            }
        }

        public void changeTabChengJiaoFontDisplay(TabItem selectItem)
        {
            try
            {
                // A null item returns before any tab is touched.
                if (selectItem == null) return;
                for (int i = 0; i < tabControl_ChengJiao.Items.Count; i++)
                {
                    // Tabs here are matched by comparing their Header with == rather than
                    // comparing TabItem objects.
                    if (selectItem.Header == (tabControl_ChengJiao.Items[i] as TabItem).Header)
                    {
                        ((TabItem)tabControl_ChengJiao.Items[i]).Foreground = Constants.tabControl_Foreground_Selected;
                        ((TabItem)tabControl_ChengJiao.Items[i]).FontWeight = FontWeights.Bold;
                        tabControl_ChengJiao.SelectedIndex = i;
                    }
                    else
                    {
                        ((TabItem)tabControl_ChengJiao.Items[i]).Foreground = Constants.tabControl_Foreground;
                        ((TabItem)tabControl_ChengJiao.Items[i]).Background = (Brush)this.Resources["pageBackGround"] as ImageBrush;
                        ((TabItem)tabControl_ChengJiao.Items[i]).FontWeight = FontWeights.Normal;
                    }
                }
                // The hint text follows the resulting tab position: 0 is the total per contract
                // and side, 1 is the subtotal that also splits by price, 2 is all details, 3 is
                // the self-trade count at this moment and 4 is blank. Any other index keeps the
                // previous text.
                if (tabControl_ChengJiao.SelectedIndex == 0)
                {
                    label_ChengJiao_Hint.Content = "合计：分合约、买卖合计";
                }
                else if (tabControl_ChengJiao.SelectedIndex == 1)
                {
                    label_ChengJiao_Hint.Content = "小计：分合约、买卖、价格合计";
                }
                else if (tabControl_ChengJiao.SelectedIndex == 2)
                {
                    label_ChengJiao_Hint.Content = "明细：显示所有明细";
                }
                else if (tabControl_ChengJiao.SelectedIndex == 3)
                {
                    label_ChengJiao_Hint.Content = "自成交次数：" + ChengJiaoSelfDataList.Count.ToString();
                }
                else if (tabControl_ChengJiao.SelectedIndex == 4)
                {
                    label_ChengJiao_Hint.Content = "";
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "changetabchengjiaofontdisplay");
            }
        }

        public void changeTabChiChangFontDisplay(int selectIndex)
        {
            try
            {

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "changetabchicangfontdisplay");
            }
        }
        

        /// <summary>
        /// Only recolours the market tabs. A tab whose Tag text equals the index turns blue and
        /// bold, and the others turn black and normal; selectIndex 2 matches Tag "2". SelectedIndex
        /// is not changed here.
        /// </summary>
        public void changeTabHangQingFontDisplay(int selectIndex)
        {
            try
            {
                for (int i = 0; i < this.tabControl_HangQing.Items.Count; i++)
                {
                    if (((TabItem)this.tabControl_HangQing.Items[i]).Tag.ToString() == selectIndex.ToString())
                    {
                        ((TabItem)this.tabControl_HangQing.Items[i]).Foreground = System.Windows.Media.Brushes.Blue;
                        ((TabItem)this.tabControl_HangQing.Items[i]).FontWeight = FontWeights.Bold;
                    }
                    else
                    {
                        ((TabItem)this.tabControl_HangQing.Items[i]).Foreground = System.Windows.Media.Brushes.Black;
                        ((TabItem)this.tabControl_HangQing.Items[i]).FontWeight = FontWeights.Normal;
                    }
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "changetabhangqingfontdisplay");
            }
        }
        #endregion
        //加载合约默认下单数量设置列表
        public List<XiaDanDefaultInfo> LoadHeYueDefaultQuantityInfo(String fileName)
        {
            try
            {
                // All lines are read as data, with no header row, unlike LoadZiJinInfo. Splitting
                // on both '\r' and '\n' handles CRLF and LF files alike.
                fileName = CommonFunction.CommonFunction.ConfirmFileAndModify(fileName);
                // The path returned by ConfirmFileAndModify is the one that is opened, read-only.
                using (Stream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("GB2312")))
                {
                    string[] strLines = sr.ReadToEnd().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    List<XiaDanDefaultInfo> list = new List<XiaDanDefaultInfo>();
                    for (int i = 0; i < strLines.Length; i++)
                    {
                        String strLine = strLines[i];
                        // Each line needs at least three comma fields, which are trimmed. "A, 1,
                        // 5" gives lineType A, openSum 1 and limitSum 5. Extra fields are ignored,
                        // and a shorter line throws, so the whole load returns an empty list.
                        String[] userFields = strLine.Split(',');
                        String lineType = userFields[0].Trim();
                        String openSum = userFields[1].Trim();
                        String limitSum = userFields[2].Trim();
                        XiaDanDefaultInfo xiadanDefault = new XiaDanDefaultInfo()
                        {
                            lineType = lineType,
                            openSum = openSum,
                            limitSum = limitSum
                        }; list.Add(xiadanDefault);
                    }
                    return list;
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "loadheyuedefaultquantityinfo");
                // Any failure, including a missing file, returns an empty list rather than null,
                // so callers can iterate the result without a check.
                return new List<XiaDanDefaultInfo>();
            }
        }

        #region init and load resource file end
        /// <summary>
        /// Reads a GB2312 funds file into a new observable collection of funds rows. The first line
        /// is a header, and each later line holds twenty comma fields in a fixed order.
        /// </summary>
        public ObservableCollection<ZiJinInfo> LoadZiJinInfo(String fileName)
        {
            try
            {
                using (Stream fs = new FileStream(fileName, FileMode.Open))
                using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("GB2312")))
                {
                    // The four style brushes are converted once from fenggeInfo and shared by
                    // every row. A colour string that cannot be parsed throws, and the load
                    // returns an empty collection.
                    BrushConverter bc = new BrushConverter();
                    Brush other_Font_Color_Data = (Brush)bc.ConvertFromString(fenggeInfo.other_Font_Color_Data);
                    Brush other_BackColor_Data = (Brush)bc.ConvertFromString(fenggeInfo.other_BackColor_Data);
                    Brush other_Font_Color_Header = (Brush)bc.ConvertFromString(fenggeInfo.other_Font_Color_Header);
                    Brush other_BackColor_Header = (Brush)bc.ConvertFromString(fenggeInfo.other_BackColor_Header);
                    string[] strLines = sr.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    // For an empty file, strLines.Length - 1 is -1, and that capacity throws. The
                    // catch then returns an empty collection.
                    List<ZiJinInfo> list = new List<ZiJinInfo>(strLines.Length - 1);
                    ObservableCollection<ZiJinInfo> ziJinInfoList = new ObservableCollection<ZiJinInfo>();
                    // The loop starts at 1 to skip the header line, so a file with only a header
                    // returns an empty collection.
                    for (int i = 1; i < strLines.Length; i++)
                    {
                        String strLine = strLines[i];
                        // Fields are copied by position as raw strings, without trimming. A line
                        // with fewer than twenty fields throws, and the whole file loads as empty.
                        String[] userFields = strLine.Split(',');
                        String accountNo = userFields[0];
                        String oldCanUse = userFields[1];
                        String oldTotal = userFields[2];
                        String oldAccount = userFields[3];
                        String inMoney = userFields[4];
                        String outMoney = userFields[5];
                        String operationMoney = userFields[6];
                        String todayAccount = userFields[7];
                        String todayCanUse = userFields[8];
                        String todayTotal = userFields[9];
                        String freezenMoney = userFields[10];
                        String promiseMoney = userFields[11];
                        String preFuYing = userFields[12];
                        String riskRate = userFields[13];
                        String prePingYing = userFields[14];
                        String preTotalProfit = userFields[15];
                        String profitRate = userFields[16];
                        String todayFuYing = userFields[17];
                        String todayPingYing = userFields[18];
                        String todayTotalProfit = userFields[19];
                        ZiJinInfo ziJinInfo = new ZiJinInfo() { accountNo = accountNo, oldCanUse = oldCanUse, oldTotal = oldTotal, oldAccount = oldAccount, inMoney = inMoney, outMoney = outMoney, operationMoney = operationMoney, todayAccount = todayAccount, todayCanUse = todayCanUse, todayTotal = todayTotal, freezenMoney = freezenMoney, promiseMoney = promiseMoney, preFuYing = preFuYing, riskRate = riskRate, prePingYing = prePingYing, preTotalProfit = preTotalProfit, profitRate = profitRate, todayFuYing = todayFuYing, todayPingYing = todayPingYing, todayTotalProfit = todayTotalProfit,
                            headerFontColor=other_Font_Color_Header,
                            headerBackColor=other_BackColor_Header,
                            dataFontColor=other_Font_Color_Data,
                            dataBackColor=other_BackColor_Data
                        };
                        ziJinInfoList.Add(ziJinInfo);
                        list.Add(ziJinInfo);
                    }
                    return ziJinInfoList;
                }
            }
            catch (Exception ex)
            {
                // On any failure the caller gets an empty collection, never null.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "loadzijininfo");
                return new ObservableCollection<ZiJinInfo>();
            }
        }
        #endregion
    }
}
