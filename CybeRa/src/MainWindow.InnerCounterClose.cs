/*
 * Holds three click handlers for the trading window: a one-click close of a selected
 * internal-account position at the opposite-side price, and import and export of the current
 * user's custom strategy file as a zip archive. The close handler builds one order template from
 * the selected holding and its quote, then clones and adjusts it for each order it sends. Each
 * order is added to weituoDataDicInner and to the WeiTuoDataListInnerTmp, WeiTuoDataList and
 * WeiTuoDataListDisplay lists before it is sent. InnerTradeFlag picks the route: SendData with a
 * NetInfo built from the order, or frontServerConnectionObj_CITT.PlaceOrder. The strategy handlers
 * both work on Strategy.xml under selfSetting\data\<currentUser>.
 */
using System;
using System.IO;
using System.Windows;
using CommonClassLib;
using CybeRa.bean;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 内网账号交易的数据
        /// <summary>
        /// Closes every open lot of the selected holding with market orders priced at the opposite
        /// side: long lots are sold at the quote's buyPrice, short lots are bought at its
        /// salePrice. A holding with both long and short lots gets orders for both sides. On SHFE
        /// each side is split into a close-yesterday order and a close-today order, so one click
        /// can send up to four orders. Elsewhere each side gets one order for its full total.
        /// </summary>
        private void Button_ChiCangInner_DuiJiaPingCang_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // A selection is required, and the summary row whose code is "合计" is excluded
                // because it is not a real holding. Without a valid selection, control goes to the
                // message box in the else branch.
                if (dataGrid_ChiCang_Inner.SelectedIndex >= 0 && (dataGrid_ChiCang_Inner.SelectedItem as HoldInfoInner).code != "合计")
                {
                    HoldInfoInner hi = dataGrid_ChiCang_Inner.SelectedItem as HoldInfoInner;

                    bool doFlag = false;
                    // The confirmation dialog appears only when the notice checkbox is ticked.
                    // Otherwise the close goes out with no prompt.
                    if (CheckBox_PingCangInnerNoticeFlag.IsChecked == true)
                    {
                        if (System.Windows.Forms.MessageBox.Show("您确定要按对价对所选持仓进行平仓吗！", "系统提示", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.OK)
                        {
                            doFlag = true;
                        }
                    }
                    else
                    {
                        doFlag = true;
                    }

                    if (doFlag)
                    {
                        // The quote row for this code supplies the exchange name, the bid and ask
                        // used as close prices, and the decimal length used to format money
                        // fields.
                        StockInfo si = getStockInfoByCode(hi.code);

                        int moneyDotLength = getMoneyDotLength(si);

                        // This object is the template for every order below. The long-side branch
                        // changes it in place and may send it, and every other order is a clone of
                        // it taken afterwards, so each clone must overwrite buySale, localNo,
                        // addReduce, tradeNumber and tradePrice.
                        WeiTuoInfo weituoInfo = new WeiTuoInfo();

                        weituoInfo.orderNo = "";
                        weituoInfo.accountNo = hi.accountNo;
                        weituoInfo.triggerMethod = "无";
                        weituoInfo.triggerCondition = "无";
                        weituoInfo.triggerPrice = Utils.getFormatMoney_DotLenOld("0", moneyDotLength);
                        weituoInfo.triggerCancelFlag = "0";
                        weituoInfo.triggerCancelSeconds = "0";
                        weituoInfo.triggerReOrderFlag = "0";
                        weituoInfo.stopAddPrice = "0";
                        weituoInfo.stopReducePrice = "0";
                        weituoInfo.shouxufei = Utils.getFormatMoney_DotLenOld("0", moneyDotLen);
                        weituoInfo.systemNo = "";
                        // The trade type is market, while tradePrice is still filled from the
                        // opposite-side quote for each order further down.
                        weituoInfo.tradeType = Constants.TRADE_TRADETYPE_MARKET;

                        // This is only a default. Each branch sets addReduce again to close
                        // (PINGCANG) or close-today (PINGJIN) before the order is stored or sent.
                        weituoInfo.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                        weituoInfo.status = Constants.TRADE_STATUS_YIQINGQIU;
                        weituoInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);
                        weituoInfo.code = hi.code;
                        weituoInfo.currencyName = hi.currencyName;
                        weituoInfo.currencyNo = hi.currencyNo;
                        weituoInfo.dataBackColor = other_brush_back_data;
                        weituoInfo.dataFontColor = other_brush_font_data;
                        weituoInfo.date = Utils.getCurrentDate();
                        weituoInfo.fillType = "1";
                        weituoInfo.headerBackColor = brush_back_header;
                        weituoInfo.headerFontColor = brush_font_header;
                        weituoInfo.htsType = "0";
                        weituoInfo.jiaoyisuo_code = hi.jiaoyisuo_code;
                        weituoInfo.name = hi.name;

                        weituoInfo.okAdvPrice = Utils.getFormatMoney_DotLenForDealer("0", moneyDotLength);
                        weituoInfo.okNumber = "0";
                        weituoInfo.priceType = "1";
                        // orderType is derived from priceType "1" through Utils.getOrderTypeByCd,
                        // so the two must be changed together.
                        weituoInfo.orderType = Utils.getOrderTypeByCd(weituoInfo.priceType);
                        weituoInfo.toubao = xiadanInfo.Normal_WeiTuo_Type;
                        weituoInfo.tradeAccountNo = hi.accountNo;
                        weituoInfo.tradeAddress = si.jiaoyisuo;
                        weituoInfo.userId = currentUserInner;
                        weituoInfo.validDate = Utils.getValidateByCode("1");
                        weituoInfo.xiadanUser = currentUserInner;

                        // In internal-trade mode the order is attributed to currentUser rather
                        // than currentUserInner, both as the owner and as the user who placed it.
                        if (InnerTradeFlag)
                        {
                            weituoInfo.userId = currentUser;
                            weituoInfo.xiadanUser = currentUser;
                        }

                        // A long holding is closed by selling it. buySale and its display colour
                        // are set on the template, so the long-side orders, and clones made from
                        // them, start out as sells.
                        if (hi.totalHoldBuyNumber > 0)
                        {
                            weituoInfo.buySale = Constants.TRADE_BUYSALE_SALE;
                            weituoInfo.cellFontColor2 = Utils.getBuySaleFontColor(weituoInfo.buySale);
                            // Only SHFE orders split yesterday and today lots. Every other
                            // exchange closes the whole long total in one order with the general
                            // close flag.
                            if (weituoInfo.jiaoyisuo_code == "SHFE")
                            {

                                // Yesterday's lots are the total minus today's. For example, total
                                // 5 and today 2 gives a close-yesterday order for 3 here, and the
                                // block below adds a close-today order for 2. If all 5 were opened
                                // today, this block is skipped and the template is never sent.
                                if ((hi.totalHoldBuyNumber - hi.todayHoldBuyNumber) > 0)
                                {
                                    // Every order gets its own local number from getLocalNo_Inner
                                    // plus the fixed suffix. This number is the key for both
                                    // dictionaries and for the log line.
                                    weituoInfo.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                                    weituoInfo.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                                    weituoInfo.cellFontColor3 = Utils.getAddReduceColor(weituoInfo.addReduce);

                                    weituoInfo.tradeNumber = (hi.totalHoldBuyNumber - hi.todayHoldBuyNumber).ToString();
                                    // Selling to close is priced at the bid (si.buyPrice), passed
                                    // through getMarketHideData and formatted to the exchange's
                                    // decimal length.
                                    weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.getMarketHideData(si.buyPrice), moneyDotLength);

                                    // The order is added to the dictionary and inserted at index 0
                                    // of each list, so it shows at the top, before it is sent.
                                    // Each list is locked on its own while it is changed.
                                    if (!weituoDataDicInner.ContainsKey(weituoInfo.localNo))
                                    {
                                        weituoDataDicInner.TryAdd(weituoInfo.localNo, weituoInfo);
                                    }

                                    lock (WeiTuoDataListInnerTmp)
                                    {
                                        WeiTuoDataListInnerTmp.Insert(0, weituoInfo);
                                    }


                                    lock (WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(0, weituoInfo);
                                    }

                                    lock (WeiTuoDataListDisplay)
                                    {
                                        WeiTuoDataListDisplay.Insert(0, weituoInfo);
                                    }
                                    // Internal mode converts the order into a NetInfo message and
                                    // also records it in weituoDataDicLocal. The inner-dictionary
                                    // add was already done above, so the guarded repeat here
                                    // leaves that entry as it is.
                                    if (InnerTradeFlag)
                                    {
                                        NetInfo order = generateOrderInfoByWeituoInfo(weituoInfo);
                                        if (!weituoDataDicLocal.ContainsKey(weituoInfo.localNo))
                                        {
                                            weituoDataDicLocal.TryAdd(weituoInfo.localNo, weituoInfo);
                                        }
                                        if (!weituoDataDicInner.ContainsKey(weituoInfo.localNo))
                                        {
                                            weituoDataDicInner.TryAdd(weituoInfo.localNo, weituoInfo);
                                        }
                                        SendData(order);
                                    }
                                    else
                                    {
                                        // Outside internal mode the order object goes straight to
                                        // the front-server connection, and only the inner
                                        // dictionary and the lists hold it.
                                        frontServerConnectionObj_CITT.PlaceOrder(weituoInfo);
                                    }
                                    requestInfoLog.log(LogLevel.IMPORTANT, "平昨买仓：" + weituoInfo.localNo);
                                }
                                // The close-today order is cloned from the template after the
                                // close-yesterday block has set its fields. It then replaces the
                                // local number, the close flag (PINGJIN), the quantity and the
                                // price, so nothing is shared with the yesterday order except the
                                // common fields.
                                if (hi.todayHoldBuyNumber > 0)
                                {
                                    WeiTuoInfo weituoInfoClone = cloneWeiTuoInfo(weituoInfo);
                                    weituoInfoClone.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                                    weituoInfoClone.addReduce = Constants.TRADE_KAIPING_PINGJIN;
                                    weituoInfoClone.cellFontColor3 = Utils.getAddReduceColor(weituoInfoClone.addReduce);

                                    weituoInfoClone.tradeNumber = hi.todayHoldBuyNumber.ToString();
                                    weituoInfoClone.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.getMarketHideData(si.buyPrice), moneyDotLength);
                                    if (!weituoDataDicInner.ContainsKey(weituoInfoClone.localNo))
                                    {
                                        weituoDataDicInner.TryAdd(weituoInfoClone.localNo, weituoInfoClone);
                                    }
                                    lock (WeiTuoDataListInnerTmp)
                                    {
                                        WeiTuoDataListInnerTmp.Insert(0, weituoInfoClone);
                                    }
                                    lock (WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(0, weituoInfoClone);
                                    }
                                    lock (WeiTuoDataListDisplay)
                                    {
                                        WeiTuoDataListDisplay.Insert(0, weituoInfoClone);
                                    }

                                    if (InnerTradeFlag)
                                    {
                                        NetInfo order = generateOrderInfoByWeituoInfo(weituoInfoClone);
                                        if (!weituoDataDicLocal.ContainsKey(weituoInfoClone.localNo))
                                        {
                                            weituoDataDicLocal.TryAdd(weituoInfoClone.localNo, weituoInfoClone);
                                        }
                                        if (!weituoDataDicInner.ContainsKey(weituoInfoClone.localNo))
                                        {
                                            weituoDataDicInner.TryAdd(weituoInfoClone.localNo, weituoInfoClone);
                                        }
                                        SendData(order);
                                    }
                                    else
                                    {
                                        frontServerConnectionObj_CITT.PlaceOrder(weituoInfoClone);
                                    }
                                    requestInfoLog.log(LogLevel.IMPORTANT, "平今买仓：" + weituoInfoClone.localNo);
                                }
                            }
                            else
                            {
                                // On other exchanges the template itself becomes the single
                                // long-side order, with the full long quantity and the general
                                // close flag.
                                weituoInfo.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                                weituoInfo.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                                weituoInfo.cellFontColor3 = Utils.getAddReduceColor(weituoInfo.addReduce);
                                weituoInfo.tradeNumber = hi.totalHoldBuyNumber.ToString();
                                weituoInfo.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.getMarketHideData(si.buyPrice), moneyDotLength);
                                if (!weituoDataDicInner.ContainsKey(weituoInfo.localNo))
                                {
                                    weituoDataDicInner.TryAdd(weituoInfo.localNo, weituoInfo);
                                }
                                lock (WeiTuoDataListInnerTmp)
                                {
                                    WeiTuoDataListInnerTmp.Insert(0, weituoInfo);
                                }
                                lock (WeiTuoDataList)
                                {
                                    WeiTuoDataList.Insert(0, weituoInfo);
                                }
                                lock (WeiTuoDataListDisplay)
                                {
                                    WeiTuoDataListDisplay.Insert(0, weituoInfo);
                                }
                                if (InnerTradeFlag)
                                {
                                    NetInfo order = generateOrderInfoByWeituoInfo(weituoInfo);
                                    if (!weituoDataDicLocal.ContainsKey(weituoInfo.localNo))
                                    {
                                        weituoDataDicLocal.TryAdd(weituoInfo.localNo, weituoInfo);
                                    }
                                    if (!weituoDataDicInner.ContainsKey(weituoInfo.localNo))
                                    {
                                        weituoDataDicInner.TryAdd(weituoInfo.localNo, weituoInfo);
                                    }
                                    SendData(order);
                                }
                                else
                                {
                                    frontServerConnectionObj_CITT.PlaceOrder(weituoInfo);
                                }
                                requestInfoLog.log(LogLevel.IMPORTANT, "平买仓：" + weituoInfo.localNo);
                            }
                        }

                        // A short holding is closed by buying. This check is independent of the
                        // long-side one, so a holding with both long and short lots produces
                        // orders for both sides in the same click.
                        if (hi.totalHoldSaleNumber > 0)
                        {
                            // The exchange code is read from the template. It was copied from the
                            // holding and no branch changes it.
                            if (weituoInfo.jiaoyisuo_code == "SHFE")
                            {

                                if ((hi.totalHoldSaleNumber - hi.todayHoldSaleNumber) > 0)
                                {
                                    // The template may already have been sent as a long-side
                                    // order, so short-side orders always work on a clone. They
                                    // flip buySale to buy and take a new local number, leaving the
                                    // order already sent unchanged.
                                    WeiTuoInfo weituoInfoClone = cloneWeiTuoInfo(weituoInfo);
                                    weituoInfoClone.buySale = Constants.TRADE_BUYSALE_BUY;
                                    weituoInfoClone.cellFontColor2 = Utils.getBuySaleFontColor(weituoInfoClone.buySale);
                                    weituoInfoClone.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                                    weituoInfoClone.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                                    weituoInfoClone.cellFontColor3 = Utils.getAddReduceColor(weituoInfoClone.addReduce);
                                    // This mirrors the long side. For example, 7 short lots with 4
                                    // opened today gives a close-yesterday buy of 3 and a
                                    // close-today buy of 4.
                                    weituoInfoClone.tradeNumber = (hi.totalHoldSaleNumber - hi.todayHoldSaleNumber).ToString();
                                    // Buying to close is priced at the ask (si.salePrice).
                                    weituoInfoClone.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.getMarketHideData(si.salePrice), moneyDotLength);
                                    if (!weituoDataDicInner.ContainsKey(weituoInfoClone.localNo))
                                    {
                                        weituoDataDicInner.TryAdd(weituoInfoClone.localNo, weituoInfoClone);
                                    }
                                    lock (WeiTuoDataListInnerTmp)
                                    {
                                        WeiTuoDataListInnerTmp.Insert(0, weituoInfoClone);
                                    }
                                    lock (WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(0, weituoInfoClone);
                                    }
                                    lock (WeiTuoDataListDisplay)
                                    {
                                        WeiTuoDataListDisplay.Insert(0, weituoInfoClone);
                                    }
                                    if (InnerTradeFlag)
                                    {
                                        NetInfo order = generateOrderInfoByWeituoInfo(weituoInfoClone);
                                        if (!weituoDataDicLocal.ContainsKey(weituoInfoClone.localNo))
                                        {
                                            weituoDataDicLocal.TryAdd(weituoInfoClone.localNo, weituoInfoClone);
                                        }
                                        if (!weituoDataDicInner.ContainsKey(weituoInfoClone.localNo))
                                        {
                                            weituoDataDicInner.TryAdd(weituoInfoClone.localNo, weituoInfoClone);
                                        }
                                        SendData(order);
                                    }
                                    else
                                    {
                                        frontServerConnectionObj_CITT.PlaceOrder(weituoInfoClone);
                                    }
                                    requestInfoLog.log(LogLevel.IMPORTANT, "平昨卖仓：" + weituoInfoClone.localNo);
                                }
                                // The close-today buy for short lots opened today uses the PINGJIN
                                // flag. It is cloned from the template in the same way as the
                                // close-yesterday buy, and it gets a fresh local number.
                                if (hi.todayHoldSaleNumber > 0)
                                {
                                    WeiTuoInfo weituoInfoClone = cloneWeiTuoInfo(weituoInfo);
                                    weituoInfoClone.buySale = Constants.TRADE_BUYSALE_BUY;
                                    weituoInfoClone.cellFontColor2 = Utils.getBuySaleFontColor(weituoInfoClone.buySale);
                                    weituoInfoClone.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                                    weituoInfoClone.addReduce = Constants.TRADE_KAIPING_PINGJIN;
                                    weituoInfoClone.cellFontColor3 = Utils.getAddReduceColor(weituoInfoClone.addReduce);
                                    weituoInfoClone.tradeNumber = hi.todayHoldSaleNumber.ToString();
                                    weituoInfoClone.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.getMarketHideData(si.salePrice), moneyDotLength);

                                    if (!weituoDataDicInner.ContainsKey(weituoInfoClone.localNo))
                                    {
                                        weituoDataDicInner.TryAdd(weituoInfoClone.localNo, weituoInfoClone);
                                    }
                                    lock (WeiTuoDataListInnerTmp)
                                    {
                                        WeiTuoDataListInnerTmp.Insert(0, weituoInfoClone);
                                    }

                                    lock (WeiTuoDataList)
                                    {
                                        WeiTuoDataList.Insert(0, weituoInfoClone);
                                    }

                                    lock (WeiTuoDataListDisplay)
                                    {
                                        WeiTuoDataListDisplay.Insert(0, weituoInfoClone);
                                    }
                                    if (InnerTradeFlag)
                                    {
                                        NetInfo order = generateOrderInfoByWeituoInfo(weituoInfoClone);
                                        if (!weituoDataDicLocal.ContainsKey(weituoInfoClone.localNo))
                                        {
                                            weituoDataDicLocal.TryAdd(weituoInfoClone.localNo, weituoInfoClone);
                                        }
                                        if (!weituoDataDicInner.ContainsKey(weituoInfoClone.localNo))
                                        {
                                            weituoDataDicInner.TryAdd(weituoInfoClone.localNo, weituoInfoClone);
                                        }
                                        SendData(order);
                                    }
                                    else
                                    {
                                        frontServerConnectionObj_CITT.PlaceOrder(weituoInfoClone);
                                    }
                                    requestInfoLog.log(LogLevel.IMPORTANT, "平今卖仓：" + weituoInfoClone.localNo);
                                }
                            }
                            else
                            {
                                // On other exchanges one cloned buy order closes the whole short
                                // total with the general close flag.
                                WeiTuoInfo weituoInfoClone = cloneWeiTuoInfo(weituoInfo);
                                weituoInfoClone.buySale = Constants.TRADE_BUYSALE_BUY;
                                weituoInfoClone.cellFontColor2 = Utils.getBuySaleFontColor(weituoInfoClone.buySale);
                                weituoInfoClone.localNo = getLocalNo_Inner() + Constants.endLocalNo;
                                weituoInfoClone.addReduce = Constants.TRADE_KAIPING_PINGCANG;
                                weituoInfoClone.cellFontColor3 = Utils.getAddReduceColor(weituoInfoClone.addReduce);
                                weituoInfoClone.tradeNumber = hi.totalHoldSaleNumber.ToString();
                                weituoInfoClone.tradePrice = Utils.getFormatMoney_DotLenOld(Utils.getMarketHideData(si.salePrice), moneyDotLength);

                                if (!weituoDataDicInner.ContainsKey(weituoInfoClone.localNo))
                                {
                                    weituoDataDicInner.TryAdd(weituoInfoClone.localNo, weituoInfoClone);
                                }
                                lock (WeiTuoDataListInnerTmp)
                                {
                                    WeiTuoDataListInnerTmp.Insert(0, weituoInfoClone);
                                }

                                lock (WeiTuoDataList)
                                {
                                    WeiTuoDataList.Insert(0, weituoInfoClone);
                                }

                                lock (WeiTuoDataListDisplay)
                                {
                                    WeiTuoDataListDisplay.Insert(0, weituoInfoClone);
                                }

                                if (InnerTradeFlag)
                                {
                                    NetInfo order = generateOrderInfoByWeituoInfo(weituoInfoClone);
                                    if (!weituoDataDicLocal.ContainsKey(weituoInfoClone.localNo))
                                    {
                                        weituoDataDicLocal.TryAdd(weituoInfoClone.localNo, weituoInfoClone);
                                    }
                                    if (!weituoDataDicInner.ContainsKey(weituoInfoClone.localNo))
                                    {
                                        weituoDataDicInner.TryAdd(weituoInfoClone.localNo, weituoInfoClone);
                                    }
                                    SendData(order);
                                }
                                else
                                {
                                    frontServerConnectionObj_CITT.PlaceOrder(weituoInfoClone);
                                }
                                requestInfoLog.log(LogLevel.IMPORTANT, "平卖仓：" + weituoInfoClone.localNo);
                            }
                        }

                    }
                }
                else
                {
                    // This message is shown when nothing is selected or the summary row is
                    // selected.
                    System.Windows.Forms.MessageBox.Show("请选择要对价平仓的持仓数据！", "系统提示");
                }

            }
            catch (Exception ex)
            {
                // Any failure is only logged, and the user sees no message. Orders sent before the
                // exception stay sent and listed.
                logException(ex);
            }
        }

        #endregion

        #region 导入自定义策略 [ MenuItem_ImportStrategy ]
        /// <summary>
        /// 点击"导入自定义策略"菜单,导入自定义策略并保存在本地
        /// </summary>
        private void MenuItem_ImportStrategy(object sender, RoutedEventArgs e)
        {
            // Takes a zip chosen by the user, unpacks it into the current user's data folder, and
            // reloads the custom strategy list from Strategy.xml in that folder.
            try
            {

                string filePath = "";

                System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                dlg.InitialDirectory = "c://";
                dlg.Filter = "zip files (*.zip)|*.zip"; //设置要选择的文件的类型
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true; //保存对话框是否记忆上次打开的目录 
                // Cancelling the dialog leaves the handler with no change and no message.
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    filePath = dlg.FileName; //获得选择文件的文件名
                }
                else
                {
                    return;
                }

                // If the chosen path no longer exists, nothing is unpacked and no message is
                // shown.
                if (File.Exists(filePath))
                {
                    // The target folder is selfSetting\data\<currentUser>. It is created if
                    // missing so that unZipFile has somewhere to write.
                    string userpath = selfSetting + "\\data\\" + currentUser;
                    if (!Directory.Exists(userpath))
                    {
                        Directory.CreateDirectory(userpath);
                    }

                    CybeRa.common.UnZipFloClass inforesource = new CybeRa.common.UnZipFloClass();
                    inforesource.unZipFile(filePath, userpath);
                    // The strategy list is reloaded from Strategy.xml in the folder the archive
                    // was unpacked into, not from a path inside the zip.
                    loadSelfDefineDataList(userpath + "\\Strategy.xml");
                    System.Windows.Forms.MessageBox.Show("导入自定义策略成功！");
                }

            }
            catch (Exception ex)
            {
                logException(ex);
                // Any failure in unpacking or loading is logged and reported with a single failure
                // message.
                System.Windows.Forms.MessageBox.Show("导入自定义策略失败！");
            }
        }
        #endregion

        #region[MenuItem_OutportStrategy]导出自定义策略
        /// <summary>
        /// 点击"导出自定义策略"菜单,导出自定义策略
        /// </summary>
        private void MenuItem_OutportStrategy(object sender, RoutedEventArgs e)
        {
            // Zips the current user's Strategy.xml into a file at a path chosen by the user.
            try
            {

                string filePath = "";

                System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                dlg.InitialDirectory = "C://";
                dlg.Filter = "zip files (*.zip)|*.zip"; //设置要选择的文件的类型
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true; //保存对话框是否记忆上次打开的目录 
                // The save dialog opens with a default file name for the archive.
                dlg.FileName = "我的自定义策略.zip";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    filePath = dlg.FileName; //获得选择文件的文件名
                }
                else
                {
                    return;
                }

                // Any file already at the chosen path is deleted before the source check below. If
                // there is no Strategy.xml, that file is still gone when the handler returns.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                // Only this one file is exported, taken from the same per-user folder the import
                // writes into.
                string sourcePath = selfSetting + "\\data\\" + currentUser + "\\Strategy.xml";

                // Without a saved strategy the user is told there is nothing to export, and no
                // archive is created.
                if (!File.Exists(sourcePath))
                {
                    System.Windows.Forms.MessageBox.Show("您没有自定义策略！");
                    return;
                }

                CybeRa.common.ZipFloClass infocreamter = new CybeRa.common.ZipFloClass();
                // Zips the single XML file into the chosen path, which was cleared above.
                infocreamter.ZipFile(sourcePath, filePath);
                System.Windows.Forms.MessageBox.Show("导出自定义策略成功！");

            }
            catch (Exception ex)
            {
                // A failure in deleting or zipping is logged and reported with one failure
                // message.
                logException(ex);
                System.Windows.Forms.MessageBox.Show("导出自定义策略失败！");
            }
        }
        #endregion

    }



}
