/*
 * Turns the selected inner-market holding into market-price close orders, and exports fill details
 * to an Excel file chosen by the user. The close handler fills one WeiTuoInfo template, then
 * derives one order per side and per position age from it. Each order is registered in
 * weituoDataDicInner and pushed to the top of three shared lists, each under its own lock. It is
 * then sent either through SendData (when InnerTradeFlag is set, also registering it in
 * weituoDataDicLocal) or through frontServerConnectionObj_CITT.PlaceOrder. The export handler
 * picks a non-colliding default file name, asks for a path, and hands it to
 * outportFilledDetailDataList.
 */
namespace CybeRa
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms.Integration;

    using CommonClassLib;
    using CybeRa.bean;
    using CybeRa.common;
    using CTPInvoke;
    using Microsoft.Win32;
    using System.Windows.Controls.Primitives;
    using ICSharpCode.SharpZipLib.Zip;
    using AxAcroPDFLib;
    using System.Security.Cryptography;
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 功能模块_半自动交易_内盘行情_持仓

        /// <summary>
        /// Closes every open lot of the selected row at market: a long position gives sell orders
        /// priced below the bid, a short one gives buy orders priced above the ask. A row that
        /// holds both long and short quantities gets orders for both sides in one click.
        /// </summary>
        private void Button_ChiCangInner_ShiJiaPingCang_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The "合计" row is the summary line of the grid, not a real holding, so it is
                // treated the same as having nothing selected.
                if (dataGrid_ChiCang_Inner.SelectedIndex >= 0 && ((HoldInfoInner)(dataGrid_ChiCang_Inner.SelectedItem)).code != "合计")
                {
                    HoldInfoInner holdInfo = (HoldInfoInner)(dataGrid_ChiCang_Inner.SelectedItem);

                    bool pingCangFlag = false;
                    // The confirmation dialog appears only when the notice checkbox is ticked;
                    // with it unticked the close goes through at once, and Cancel leaves
                    // pingCangFlag false so nothing is sent.
                    if (CheckBox_PingCangInnerNoticeFlag.IsChecked == true)
                    {
                        if (System.Windows.Forms.MessageBox.Show("您确定要按市价对所选持仓进行平仓吗！", "系统提示", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.OK)
                        {
                            pingCangFlag = true;
                        }
                    }
                    else
                    {
                        pingCangFlag = true;
                    }

                    if (pingCangFlag)
                    {
                        // slip is ten minimum price steps, used to push the limit price through
                        // the book so the close fills. Example: a step of 0.2 gives slip = 10 ×
                        // 0.2 = 2.
                        StockInfo stock = getStockInfoByCode(holdInfo.code);
                        int moneyDotLength = this.getMoneyDotLength(stock);
                        decimal slip = 10 * Utils.PaseDecimal(Utils.getMinPriceChange(stock));

                        // weituoTmp is the template for every order below: these shared fields are
                        // set once, and each branch adds only side, open/close flag, local number,
                        // quantity and price.
                        WeiTuoInfo weituoTmp = new WeiTuoInfo();
                        weituoTmp.orderNo = "";
                        weituoTmp.accountNo = holdInfo.accountNo;
                        // A market close has no trigger, so the trigger, cancel and re-order
                        // fields hold neutral values ("无" or "0") and the trigger price is a zero
                        // formatted to the contract's decimal places.
                        weituoTmp.triggerMethod = "无";
                        weituoTmp.triggerCondition = "无";
                        weituoTmp.triggerPrice = Utils.getFormatMoney_DotLenOld("0", moneyDotLength);
                        weituoTmp.triggerCancelFlag = "0";
                        weituoTmp.triggerCancelSeconds = "0";
                        weituoTmp.triggerReOrderFlag = "0";
                        weituoTmp.stopAddPrice = "0";
                        weituoTmp.stopReducePrice = "0";
                        weituoTmp.shouxufei = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);
                        weituoTmp.systemNo = "";
                        // Marked as a market-type close order that has already been requested; the
                        // status also picks the cell colour on the next line.
                        weituoTmp.tradeType = Constants.TRADE_TRADETYPE_MARKET;
                        weituoTmp.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                        weituoTmp.status = Constants.TRADE_STATUS_YIQINGQIU;
                        weituoTmp.cellFontColor = Utils.getStatusColor(weituoTmp.status);
                        weituoTmp.code = holdInfo.code;
                        weituoTmp.currencyName = holdInfo.currencyName;
                        weituoTmp.currencyNo = holdInfo.currencyNo;
                        weituoTmp.dataBackColor = this.other_brush_back_data;
                        weituoTmp.dataFontColor = this.other_brush_font_data;
                        weituoTmp.date = Utils.getCurrentDate();
                        weituoTmp.fillType = "1";
                        weituoTmp.headerBackColor = this.brush_back_header;
                        weituoTmp.headerFontColor = this.brush_font_header;
                        weituoTmp.htsType = "0";
                        weituoTmp.jiaoyisuo_code = holdInfo.jiaoyisuo_code;
                        weituoTmp.name = holdInfo.name;
                        weituoTmp.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", moneyDotLength);
                        weituoTmp.okNumber = "0";
                        weituoTmp.priceType = "1";
                        weituoTmp.orderType = Utils.getOrderTypeByCd(weituoTmp.priceType);
                        weituoTmp.toubao = this.xiadanInfo.Normal_WeiTuo_Type;
                        weituoTmp.tradeAccountNo = holdInfo.accountNo;
                        weituoTmp.tradeAddress = stock.jiaoyisuo;
                        weituoTmp.userId = currentUserInner;
                        weituoTmp.validDate = Utils.getValidateByCode("1");
                        weituoTmp.xiadanUser = currentUserInner;

                        // When InnerTradeFlag is set, the order is attributed to currentUser
                        // instead of currentUserInner, which matches the SendData route taken
                        // later.
                        if (InnerTradeFlag)
                        {
                            weituoTmp.userId = currentUser;
                            weituoTmp.xiadanUser = currentUser;
                        }

                        // A long quantity is closed by selling; the later short-side branches
                        // override buySale to buy on their own copies.
                        if (holdInfo.totalHoldBuyNumber > 0)
                        {
                            weituoTmp.buySale = Constants.TRADE_BUYSALE_SALE;
                            weituoTmp.cellFontColor2 = Utils.getBuySaleFontColor(weituoTmp.buySale);

                            // For SHFE, positions opened today and earlier are closed as separate
                            // orders with different close flags, while other exchanges close the
                            // whole quantity in one order.
                            if (weituoTmp.jiaoyisuo_code == "SHFE")
                            {
                                // Yesterday's long lots are total minus today. Example: total 5,
                                // today 2 gives a 3-lot order flagged TRADE_KAIPING_PINGCANG; the
                                // 2 today lots follow in their own order.
                                if ((holdInfo.totalHoldBuyNumber - holdInfo.todayHoldBuyNumber) > 0)
                                {
                                    // Every order gets a fresh local number from getLocalNo_Inner
                                    // plus the endLocalNo suffix. This key ties the dictionaries
                                    // and the list entries to the order.
                                    weituoTmp.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                                    weituoTmp.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                                    weituoTmp.cellFontColor3 = Utils.getAddReduceColor(weituoTmp.addReduce);
                                    weituoTmp.tradeNumber = (holdInfo.totalHoldBuyNumber - holdInfo.todayHoldBuyNumber).ToString();
                                    // Sell price is the current bid minus slip, formatted to the
                                    // contract's decimals. Example: bid 3500 with slip 2 gives
                                    // 3498.
                                    weituoTmp.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.PaseDecimal(Utils.getMarketHideData(stock.buyPrice)) - slip, moneyDotLength);
                                    // The order is stored by local number before it is sent, so
                                    // the record already exists under that key when the send
                                    // happens; the ContainsKey check skips a key already present.
                                    if (!weituoDataDicInner.ContainsKey(weituoTmp.localNo))
                                    {
                                        weituoDataDicInner.TryAdd(weituoTmp.localNo, weituoTmp);
                                    }

                                    // Inserting at index 0 keeps the newest order first in each
                                    // list; each list is locked on its own, so the three inserts
                                    // are not one atomic step.
                                    lock (WeiTuoDataListInnerTmp)
                                    {
                                        WeiTuoDataListInnerTmp.Insert(0, weituoTmp);
                                    }

                                    lock (WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(0, weituoTmp);
                                    }

                                    lock (WeiTuoDataListDisplay)
                                    {
                                        WeiTuoDataListDisplay.Insert(0, weituoTmp);
                                    }

                                    // Two send paths: with InnerTradeFlag the WeiTuoInfo is
                                    // converted to a NetInfo and sent by SendData after
                                    // registration in the local dictionary as well; otherwise the
                                    // WeiTuoInfo goes straight to
                                    // frontServerConnectionObj_CITT.PlaceOrder.
                                    if (this.InnerTradeFlag)
                                    {
                                        NetInfo order_info = this.generateOrderInfoByWeituoInfo(weituoTmp);

                                        if (!weituoDataDicLocal.ContainsKey(weituoTmp.localNo))
                                        {
                                            weituoDataDicLocal.TryAdd(weituoTmp.localNo, weituoTmp);
                                        }

                                        if (!weituoDataDicInner.ContainsKey(weituoTmp.localNo))
                                        {
                                            weituoDataDicInner.TryAdd(weituoTmp.localNo, weituoTmp);
                                        }

                                        this.SendData(order_info);
                                    }
                                    else
                                    {
                                        this.frontServerConnectionObj_CITT.PlaceOrder(weituoTmp);
                                    }

                                    // Each submitted order is logged at IMPORTANT level with its
                                    // local number, which is the key for matching it in the
                                    // dictionaries.
                                    requestInfoLog.log(LogLevel.IMPORTANT, "市价平昨买仓：" + weituoTmp.localNo);
                                }

                                // Today's long lots are closed with the TRADE_KAIPING_PINGJIN
                                // flag. This runs even when there were no earlier lots, in which
                                // case weituoTmp itself is never submitted.
                                if (holdInfo.todayHoldBuyNumber > 0)
                                {
                                    // w1 is built by cloneWeiTuoInfo from the template, then gets
                                    // its own local number, flag, quantity and price, so it is
                                    // registered under a key separate from weituoTmp's.
                                    WeiTuoInfo w1 = cloneWeiTuoInfo(weituoTmp);

                                    w1.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                                    w1.addReduce = Constants.TRADE_KAIPING_PINGJIN;
                                    w1.cellFontColor3 = Utils.getAddReduceColor(w1.addReduce);
                                    w1.tradeNumber = (holdInfo.todayHoldBuyNumber).ToString();
                                    w1.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.PaseDecimal(Utils.getMarketHideData(stock.buyPrice)) - slip, moneyDotLength);
                                    if (!weituoDataDicInner.ContainsKey(w1.localNo))
                                    {
                                        weituoDataDicInner.TryAdd(w1.localNo, w1);
                                    }

                                    lock (WeiTuoDataListInnerTmp)
                                    {
                                        WeiTuoDataListInnerTmp.Insert(0, w1);
                                    }

                                    lock (WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(0, w1);
                                    }

                                    lock (WeiTuoDataListDisplay)
                                    {
                                        WeiTuoDataListDisplay.Insert(0, w1);
                                    }

                                    if (this.InnerTradeFlag)
                                    {
                                        NetInfo order_info = this.generateOrderInfoByWeituoInfo(w1);

                                        if (!weituoDataDicLocal.ContainsKey(w1.localNo))
                                        {
                                            weituoDataDicLocal.TryAdd(w1.localNo, w1);
                                        }

                                        if (!weituoDataDicInner.ContainsKey(w1.localNo))
                                        {
                                            weituoDataDicInner.TryAdd(w1.localNo, w1);
                                        }

                                        this.SendData(order_info);
                                    }
                                    else
                                    {
                                        this.frontServerConnectionObj_CITT.PlaceOrder(w1);
                                    }

                                    requestInfoLog.log(LogLevel.IMPORTANT, "市价平今买仓：" + w1.localNo);
                                }
                            }
                            else
                            {
                                // On exchanges other than SHFE the whole long quantity goes out as
                                // one order with the TRADE_KAIPING_PINGCANG flag.
                                weituoTmp.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                                weituoTmp.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                                weituoTmp.cellFontColor3 = Utils.getAddReduceColor(weituoTmp.addReduce);
                                weituoTmp.tradeNumber = (holdInfo.totalHoldBuyNumber).ToString();
                                weituoTmp.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.PaseDecimal(Utils.getMarketHideData(stock.buyPrice)) - slip, moneyDotLength);
                                if (!weituoDataDicInner.ContainsKey(weituoTmp.localNo))
                                {
                                    weituoDataDicInner.TryAdd(weituoTmp.localNo, weituoTmp);
                                }

                                lock (WeiTuoDataListInnerTmp)
                                {
                                    WeiTuoDataListInnerTmp.Insert(0, weituoTmp);
                                }

                                lock (WeiTuoDataList)
                                {
                                    WeiTuoDataList.Insert(0, weituoTmp);
                                }

                                lock (WeiTuoDataListDisplay)
                                {
                                    WeiTuoDataListDisplay.Insert(0, weituoTmp);
                                }

                                if (this.InnerTradeFlag)
                                {
                                    NetInfo order_info = this.generateOrderInfoByWeituoInfo(weituoTmp);

                                    if (!weituoDataDicLocal.ContainsKey(weituoTmp.localNo))
                                    {
                                        weituoDataDicLocal.TryAdd(weituoTmp.localNo, weituoTmp);
                                    }

                                    if (!weituoDataDicInner.ContainsKey(weituoTmp.localNo))
                                    {
                                        weituoDataDicInner.TryAdd(weituoTmp.localNo, weituoTmp);
                                    }

                                    this.SendData(order_info);
                                }
                                else
                                {
                                    this.frontServerConnectionObj_CITT.PlaceOrder(weituoTmp);
                                }

                                requestInfoLog.log(LogLevel.IMPORTANT, "市价平买仓：" + weituoTmp.localNo);
                            }
                        }

                        // A short quantity is closed by buying; this branch is checked
                        // independently of the long branch, so both can run for the same row.
                        if (holdInfo.totalHoldSaleNumber > 0)
                        {
                            if (weituoTmp.jiaoyisuo_code == "SHFE")
                            {
                                if ((holdInfo.totalHoldSaleNumber - holdInfo.todayHoldSaleNumber) > 0)
                                {
                                    // w3 starts from the template, so its buySale, colour, local
                                    // number, flag, quantity and price must all be set here. This
                                    // is needed because the template may already hold sell-side
                                    // values from the long branch.
                                    WeiTuoInfo w3 = cloneWeiTuoInfo(weituoTmp);

                                    w3.buySale = Constants.TRADE_BUYSALE_BUY;
                                    w3.cellFontColor2 = Utils.getBuySaleFontColor(w3.buySale);
                                    w3.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                                    w3.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                                    w3.cellFontColor3 = Utils.getAddReduceColor(w3.addReduce);
                                    w3.tradeNumber = (holdInfo.totalHoldSaleNumber - holdInfo.todayHoldSaleNumber).ToString();
                                    // Buy price is the current ask plus slip. Example: ask 3502
                                    // with slip 2 gives 3504.
                                    w3.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.PaseDecimal(Utils.getMarketHideData(stock.salePrice)) + slip, moneyDotLength);
                                    if (!weituoDataDicInner.ContainsKey(w3.localNo))
                                    {
                                        weituoDataDicInner.TryAdd(w3.localNo, w3);
                                    }

                                    lock (WeiTuoDataListInnerTmp)
                                    {
                                        WeiTuoDataListInnerTmp.Insert(0, w3);
                                    }

                                    lock (WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(0, w3);
                                    }

                                    lock (WeiTuoDataListDisplay)
                                    {
                                        WeiTuoDataListDisplay.Insert(0, w3);
                                    }

                                    if (this.InnerTradeFlag)
                                    {
                                        NetInfo order_info = this.generateOrderInfoByWeituoInfo(w3);

                                        if (!weituoDataDicLocal.ContainsKey(w3.localNo))
                                        {
                                            weituoDataDicLocal.TryAdd(w3.localNo, w3);
                                        }

                                        if (!weituoDataDicInner.ContainsKey(w3.localNo))
                                        {
                                            weituoDataDicInner.TryAdd(w3.localNo, w3);
                                        }

                                        this.SendData(order_info);
                                    }
                                    else
                                    {
                                        this.frontServerConnectionObj_CITT.PlaceOrder(w3);
                                    }

                                    requestInfoLog.log(LogLevel.IMPORTANT, "市价平昨卖仓：" + w3.localNo);
                                }

                                // Today's short lots use TRADE_KAIPING_PINGJIN, mirroring the long
                                // side. Example: total short 4, today 4 skips the earlier-lots
                                // order and sends one 4-lot order here.
                                if (holdInfo.todayHoldSaleNumber > 0)
                                {
                                    WeiTuoInfo w4 = cloneWeiTuoInfo(weituoTmp);

                                    w4.buySale = Constants.TRADE_BUYSALE_BUY;
                                    w4.cellFontColor2 = Utils.getBuySaleFontColor(w4.buySale);
                                    w4.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                                    w4.addReduce = Constants.TRADE_KAIPING_PINGJIN;
                                    w4.cellFontColor3 = Utils.getAddReduceColor(w4.addReduce);
                                    w4.tradeNumber = (holdInfo.todayHoldSaleNumber).ToString();
                                    w4.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.PaseDecimal(Utils.getMarketHideData(stock.salePrice)) + slip, moneyDotLength);
                                    if (!weituoDataDicInner.ContainsKey(w4.localNo))
                                    {
                                        weituoDataDicInner.TryAdd(w4.localNo, w4);
                                    }

                                    lock (WeiTuoDataListInnerTmp)
                                    {
                                        WeiTuoDataListInnerTmp.Insert(0, w4);
                                    }

                                    lock (WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(0, w4);
                                    }

                                    lock (WeiTuoDataListDisplay)
                                    {
                                        WeiTuoDataListDisplay.Insert(0, w4);
                                    }

                                    if (this.InnerTradeFlag)
                                    {
                                        NetInfo order_info = this.generateOrderInfoByWeituoInfo(w4);

                                        if (!weituoDataDicLocal.ContainsKey(w4.localNo))
                                        {
                                            weituoDataDicLocal.TryAdd(w4.localNo, w4);
                                        }

                                        if (!weituoDataDicInner.ContainsKey(w4.localNo))
                                        {
                                            weituoDataDicInner.TryAdd(w4.localNo, w4);
                                        }

                                        this.SendData(order_info);
                                    }
                                    else
                                    {
                                        this.frontServerConnectionObj_CITT.PlaceOrder(w4);
                                    }

                                    requestInfoLog.log(LogLevel.IMPORTANT, "市价平今卖仓：" + w4.localNo);
                                }
                            }
                            else
                            {
                                // Non-SHFE short positions are closed in one buy order for the
                                // full short quantity.
                                WeiTuoInfo w3 = cloneWeiTuoInfo(weituoTmp);

                                w3.buySale = Constants.TRADE_BUYSALE_BUY;
                                w3.cellFontColor2 = Utils.getBuySaleFontColor(w3.buySale);
                                w3.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                                w3.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                                w3.cellFontColor3 = Utils.getAddReduceColor(w3.addReduce);
                                w3.tradeNumber = (holdInfo.totalHoldSaleNumber).ToString();
                                w3.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.PaseDecimal(Utils.getMarketHideData(stock.salePrice)) + slip, moneyDotLength);
                                if (!weituoDataDicInner.ContainsKey(w3.localNo))
                                {
                                    weituoDataDicInner.TryAdd(w3.localNo, w3);
                                }

                                lock (WeiTuoDataListInnerTmp)
                                {
                                    WeiTuoDataListInnerTmp.Insert(0, w3);
                                }

                                lock (WeiTuoDataList)
                                {
                                    WeiTuoDataList.Insert(0, w3);
                                }

                                lock (WeiTuoDataListDisplay)
                                {
                                    WeiTuoDataListDisplay.Insert(0, w3);
                                }

                                if (this.InnerTradeFlag)
                                {
                                    NetInfo order_info = this.generateOrderInfoByWeituoInfo(w3);

                                    if (!weituoDataDicLocal.ContainsKey(w3.localNo))
                                    {
                                        weituoDataDicLocal.TryAdd(w3.localNo, w3);
                                    }

                                    if (!weituoDataDicInner.ContainsKey(w3.localNo))
                                    {
                                        weituoDataDicInner.TryAdd(w3.localNo, w3);
                                    }

                                    this.SendData(order_info);
                                }
                                else
                                {
                                    this.frontServerConnectionObj_CITT.PlaceOrder(w3);
                                }

                                requestInfoLog.log(LogLevel.IMPORTANT, "市价平卖仓：" + w3.localNo);
                            }
                        }
                    }
                }
                else
                {
                    // Shown when no row is selected or the summary row is selected.
                    System.Windows.Forms.MessageBox.Show("请选择要市价平仓的持仓数据！", "系统提示");
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed. Orders already sent before the failure
                // stay sent, and the later ones are not attempted.
                logException(ex);
            }
        }
        #endregion

        #region 日志及账户操作
        /// <summary>
        /// Exports the fill-detail data to an .xlsx file at a path the user picks; cancelling the
        /// dialog returns without writing or showing anything.
        /// </summary>
        private void MenuItem_DataGrid_ChengJiao_Detail_Outport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string filepath = "";
                System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
                // The dialog allows only .xlsx. RestoreDirectory puts the process's current
                // directory back after the dialog closes.
                saveFileDialog1.InitialDirectory = @"C://";
                saveFileDialog1.Filter = "excel files (*.xlsx)|*.xlsx";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.RestoreDirectory = true;
                // The default name is "成交明细_" plus today's date. If that file exists, "_1", "_2",
                // and so on are appended until a free name is found. File.Exists checks the bare
                // name against the current directory, not InitialDirectory.
                string fileName = "成交明细_" + DateTime.Now.ToString("yyyyMMdd");
                int fileNameNo = 1;
                while (File.Exists(fileName + ".xlsx"))
                {
                    fileName = "成交明细_" + DateTime.Now.ToString("yyyyMMdd") + "_" + fileNameNo;
                    fileNameNo++;
                }
                saveFileDialog1.FileName = fileName + ".xlsx";
                // Only an OK result sets filepath; any other result ends the handler.
                if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    filepath = saveFileDialog1.FileName;
                }
                else
                {
                    return;
                }
                // An existing file at the chosen path is deleted first, so
                // outportFilledDetailDataList writes a new file rather than into an old one.
                if (File.Exists(filepath))
                    File.Delete(filepath);
                outportFilledDetailDataList(filepath);
                // The success message appears only if the export call returned without throwing.
                System.Windows.Forms.MessageBox.Show("导出成交明细成功！");
            }
            catch (Exception ex)
            {
                // A failure while choosing, deleting or exporting is logged and no message is
                // shown.
                logException(ex);
            }
        }

        #endregion
    }
}
