/*
 * Turns strategy combinations into contract, commodity and market rows, and keeps the user's
 * strategy orders in a per-user XML file. generateHeyueInfoByStrategyInfo registers a strategy
 * under fixed exchange and commodity constants in collections the window shares. It then re-runs
 * the commodity selection handler so the visible order panel picks the strategy up.
 * saveSelfDefineStrategyOrderDataList writes strategyAllOrderList as Order elements, each holding
 * 70 field elements and then an OrderDetailes block of legs. loadSelfDefineStrategyOrdersDataList
 * reads that file back by position through generateWeituoInfoByXmlData, so the writer's field
 * order and the parser's must match exactly. The remaining handlers link the master order grid to
 * each row's detail grid for selection, styling and cancelling a single leg.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using CommonClassLib;
using ClassLibrarySocket;
using System.Threading.Tasks;
using CybeRa.common;
using CybeRa.bean;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Builds the contract, commodity and market entries for one strategy combination. Each
        /// collection is added to only when the matching entry is absent, so a second call for the
        /// same code adds nothing and only re-runs the selection handler.
        /// </summary>
        public void generateHeyueInfoByStrategyInfo(StrategyCombination StrategyModel)
        {
            try
            {
                
                // The strategy code serves as both code and contract number, and the fixed
                // strategy constants serve as exchange and commodity, so every strategy falls
                // under one exchange/commodity pair; FPrice is sYClosePrice parsed with
                // PaseDecimal.
                UseContract contract = new UseContract();
                contract.code = StrategyModel.fCode;
                contract.ContractFName = StrategyModel.fName;
                contract.FCommodityType = "D";
                contract.FContractNo = StrategyModel.fCode;
                contract.FDotNum = StrategyModel.dotLen;
                contract.FExchangeNo = Constants.STARTEGY_NAME;
                contract.FName = Constants.STARTEGY_NAME;
                contract.CommodityFName = Constants.STARTEGY_SELF_DEFINE;
                contract.FCommodityNo = Constants.STARTEGY_SELF_DEFINE;
                contract.FPrice = StrategyModel.sYClosePrice.PaseDecimal();
                contract.FTradeMonth = StrategyModel.lastTradeDate;
                // The HeYueInfo mirrors the contract with the same code, exchange and commodity
                // constants, and it is the source the market row below is copied from.
                HeYueInfo heyueInfo = new HeYueInfo();
                heyueInfo.code = StrategyModel.fCode;
                heyueInfo.name = StrategyModel.fName;
                heyueInfo.jiaoyisuo_code = Constants.STARTEGY_NAME;
                heyueInfo.dotLength = StrategyModel.dotLen;
                heyueInfo.FTradeMonth = StrategyModel.lastTradeDate;
                heyueInfo.jiaoyisuo_name = Constants.STARTEGY_NAME;
                heyueInfo.minPriceChange = StrategyModel.minChangePrice.ToString();
                heyueInfo.oldClose = StrategyModel.sYClosePrice;
                heyueInfo.productCode = Constants.STARTEGY_SELF_DEFINE;
                heyueInfo.productType = "D";

                // heyueDataDic guards heyueList and contractList as well, so the three stay in
                // step: a code already in the dictionary adds nothing to either list.
                if (!heyueDataDic.ContainsKey(heyueInfo.code))
                {
                    heyueDataDic.TryAdd(heyueInfo.code, heyueInfo);
                    heyueList.Add(heyueInfo);
                    contractList.Add(contract);
                }
                // The lookup matches on the constant commodity and exchange numbers, so one
                // commodity entry is shared by all strategies; once it exists, later calls find it
                // and skip this block.
                if (commodityList.FirstOrDefault(p => p.FCommodityNo == contract.FCommodityNo && p.FExchangeNo == contract.FExchangeNo) == null)
                {
                    // Reassigning contract does not affect the object already stored in
                    // contractList; this new object is a bare commodity record with no code, price
                    // or trade month.
                    contract = new UseContract();
                    contract.FCommodityType = "D";
                    contract.FExchangeNo = Constants.STARTEGY_NAME;
                    contract.FName = Constants.STARTEGY_NAME;
                    contract.CommodityFName = Constants.STARTEGY_SELF_DEFINE;
                    contract.FCommodityNo = Constants.STARTEGY_SELF_DEFINE;
                    commodityList.Add(contract);
                }
                // The market row is keyed by code in marketDataDic. An existing row is left
                // untouched, including its strategyInfo, even if StrategyModel now differs.
                if (!marketDataDic.ContainsKey(heyueInfo.code))
                {
                    StockInfo info = new StockInfo();
                    HeYueInfo heyueinfo = heyueInfo;
                    info.code = heyueinfo.code.nvl();
                    info.jiaoyisuo = heyueinfo.jiaoyisuo_code.nvl();

                    info.jiaoyisuo_name = heyueinfo.jiaoyisuo_name.nvl();
                    info.name = heyueinfo.name.nvl();
                    info.minPriceChange = heyueinfo.minPriceChange.nvl();
                    info.productType = heyueinfo.productType.nvl();
                    info.productDot = heyueinfo.productDot.nvl();
                    // oldClose and oldTradePrice are both formatted from the same oldClose value,
                    // so a new strategy row starts with the two equal.
                    info.oldClose = heyueinfo.oldClose.nvl().getFormatMoney();
                    info.oldTradePrice = heyueinfo.oldClose.nvl().getFormatMoney();
                    info.currencyNo = heyueinfo.currencyNo.nvl();
                    info.currencyName = heyueinfo.currencyName.nvl();
                    info.total = "";
                    info.productDot = heyueinfo.productDot.nvl();
                    info.dotLength = heyueinfo.dotLength;
                    info.dotLength_Carry = heyueinfo.dotLength_Carry;
                    info.unit = heyueinfo.unit;
                    info.commodityNo = heyueinfo.productCode;
                    info.maxOrderNumber = heyueinfo.maxOrderNumber;
                    info.freezenPercent = heyueinfo.freezenPercent;
                    info.freezenMoney = heyueinfo.freezenMoney;
                    info.feeMoney = heyueinfo.feeMoney;
                    info.feePercent = heyueinfo.feePercent;
                    info.FPriceStrike = heyueinfo.FPriceStrike;
                    info.FProductDotStrike = heyueinfo.FProductDotStrike;
                    info.FUpperTickStrike = heyueinfo.FUpperTickStrike;
                    // Colours are copied from the window's brush fields as they stand at this
                    // call.
                    info.dataBackColor = brush_back_data;
                    info.dataFontColor = brush_font_data;
                    info.headerBackColor = brush_back_header;
                    info.headerFontColor = brush_font_header;
                    info.rowBorderColor = rowBorderColor;
                    info.rowBackColor = rowBackColor;
                    info.upColor = upColor_market;
                    info.downColor = downColor_market;
                    info.sameColor = sameColor_market;
                    info.changeColor = changeColor_market;
                    info.rowBackColor_market = rowBackColor_market;
                    info.rowFontColor_market = brush_font_data_market;
                    info.rowBorderColor_market = rowBorderColor_market;
                    info.cellFontColor = brush_font_data;
                    info.cellFontColor2 = brush_font_data;
                    info.cellFontColor3 = brush_font_data;
                    info.cellFontColor4 = brush_font_data;
                    info.cellFontColor5 = brush_font_data;
                    info.cellFontColor6 = brush_font_data;
                    info.cellFontColor7 = brush_font_data;
                    info.cellFontColor8 = brush_font_data;
                    info.cellFontColor9 = brush_font_data;
                    // The row border is 1, but the buy and sell price borders start at thickness
                    // 0, so their red colour shows only after that thickness is changed.
                    info.rowBorderThickness = new Thickness(1);
                    info.borderColor_BuyPrice = Brushes.Red;
                    info.borderColor_SalePrice = Brushes.Red;
                    info.borderThickness_BuyPrice = new Thickness(0);
                    info.borderThickness_SalePrice = new Thickness(0);
                    // The row keeps back-references to this window and to the StrategyCombination
                    // it was built from.
                    info.mainWin = this;
                    info.strategyInfo = StrategyModel;
                    // The same StockInfo object goes into StockDataList and into marketDataDic
                    // under its code.
                    StockDataList.Add(info);
                    marketDataDic.TryAdd(info.code, info);
                    // For exchanges accepted by isInnerContractNew, the row is also indexed by the
                    // code from changeInnerContractNoFromZdToUp, so either code form reaches the
                    // same StockInfo. Because the exchange here is always Constants.STARTEGY_NAME,
                    // whether this runs depends only on how that constant is classified.
                    if (info.jiaoyisuo.isInnerContractNew())
                    {
                        string newCode = info.code.changeInnerContractNoFromZdToUp(info.jiaoyisuo);
                        marketDataDicInnerKey.TryAdd(newCode, info);
                    }
                }
                // Whichever order panel is visible has its commodity handler called with a null
                // sender and null args, so both handlers must accept nulls; this refreshes the
                // panel once the new entries exist.
                if (StackPanel_Order2.Visibility == Visibility.Visible)
                {
                    comboBox_Commodity2_SelectionChanged(null, null);
                }
                else
                {
                    comboBox_Commodity_SelectionChanged(null, null);
                }
            }
            catch (Exception ex)
            {
                // An exception is only logged. Entries added before the failure stay in place, so
                // the collections can be left partly updated.
                logException(ex);
            }
        }

        private void dataGrid_WeiTuo_LoadingRowDetails(object sender, DataGridRowDetailsEventArgs e)
        {
            try
            {
                // Each outer order row's Tag is set to the grid that raised the event, so the row
                // carries a reference to its owning grid.
                e.Row.Tag = sender;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        //委托
        private void dataGrid_WeiTuoDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                // Only a DataGrid sender is handled; any other sender returns before styling.
                DataGrid detailDataGrid = sender as DataGrid;
                if (detailDataGrid == null)
                    return;
                // Styling runs on every row load, not once per grid, so setRowDetailDataGridStyle
                // is called once for each detail row loaded.
                setRowDetailDataGridStyle(detailDataGrid);
                if (e != null)
                {
                    // Each detail row is tagged with its detail grid, the same way outer rows are
                    // tagged with the outer grid.
                    e.Row.Tag = sender;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void dataGrid_WeiTuoDetail_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                DataGrid detailDataGrid = sender as DataGrid;
                // Only a non-null selection does anything; clearing the selection leaves
                // isWeiTuoDetailSelectChanged and the pending code list unchanged.
                if (detailDataGrid.SelectedItem != null)
                {
                    isWeiTuoDetailSelectChanged = true;
                    WeiTuoInfo info = detailDataGrid.SelectedItem as WeiTuoInfo;
                    // needSelectMarketCodeList is locked so the duplicate check and the add happen
                    // together; a code already in the list is not queued again and starts no new
                    // task.
                    lock (needSelectMarketCodeList)
                    {
                        if (needSelectMarketCodeList.FirstOrDefault(k => k == info.code) == null)
                        {
                            needSelectMarketCodeList.Add(info.code);
                            // Each newly queued code starts its own background Task running
                            // TaskSelectContract, so several quick selections of different codes
                            // can leave several tasks running at once.
                            Task task = new Task(() =>
                                {
                                    TaskSelectContract();
                                });
                            task.Start();
                        }
                    }
                    // A detail grid sits inside an outer row. Setting the outer grid's
                    // SelectedIndex to that row's index moves the master selection to the order
                    // whose leg was clicked. If the detail grid's Parent is not a DataGridRow, the
                    // master selection is left alone.
                    DataGridRow OriginalRow = detailDataGrid.Parent as DataGridRow;
                    if (OriginalRow != null)
                    {
                        (OriginalRow.Parent as DataGrid).SelectedIndex = OriginalRow.GetIndex();
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void dataGrid_WeiTuoDetail_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 加载文本数据
        /// </summary>
        public void loadSelfDefineStrategyOrdersDataList()
        {
            // Rebuilds strategyAllOrderList from the per-user XML file. The list is cleared first,
            // so a missing folder or file leaves it empty, and an exception leaves only the orders
            // read before it.
            try
            {
                strategyAllOrderList.Clear();
                string downLoadfileName = "";
                if (MainWindow.InnerLoginFlag)
                {
                    downLoadfileName = SelfDefineStrategyOrderFile.Substring(0, SelfDefineStrategyOrderFile.LastIndexOf("\\") + 1) + currentUserInner + "\\";
                }
                else
                {
                    downLoadfileName = SelfDefineStrategyOrderFile.Substring(0, SelfDefineStrategyOrderFile.LastIndexOf("\\") + 1) + currentUser + "\\";
                }
                // A missing folder is created and the method returns, because a newly created
                // folder holds no saved file.
                if (!Directory.Exists(downLoadfileName))
                {
                    Directory.CreateDirectory(downLoadfileName);
                    return;
                }
                string tempFile = downLoadfileName + SelfDefineStrategyOrderFile.Substring(SelfDefineStrategyOrderFile.LastIndexOf("\\") + 1);
                if (!File.Exists(tempFile))
                {
                    return;
                }
                exceptionMsgLog.log(LogLevel.IMPORTANT, ">>loadSelfDefineStrategyOrdersDataList:" + tempFile);

                XmlDocument doc = new XmlDocument();
                // With XmlResolver set to null, external DTDs and entities referenced by the file
                // are not fetched during Load.
                doc.XmlResolver = null;
                doc.Load(tempFile);//加载XML文档
                // If the file has no StrategyOrders root, xn is null, the next line throws, and
                // the catch ends the load.
                XmlNode xn = doc.SelectSingleNode("StrategyOrders");
                XmlNodeList xnl = xn.ChildNodes;
                foreach (XmlNode temp in xnl)
                {
                    XmlElement xe = (XmlElement)temp;
                    XmlNodeList xnl0 = xe.ChildNodes;
                    // Each top-level child is a parent order whose fields are read by position
                    // from its child elements; a null result from a malformed element skips only
                    // that order.
                    WeiTuoInfo StrategyFatherOrderInfo = generateWeituoInfoByXmlData(xnl0);
                    if (StrategyFatherOrderInfo == null)
                        continue;
                    else
                    {
                        // Time filtering runs only when both the trade date and the order's
                        // submitTime are set; otherwise the order is kept.
                        if (!TradeDateTime.tradeDate.isNull())
                        {
                            if (!StrategyFatherOrderInfo.submitTime.isNull())
                            {

                                // submitTime must hold a date and a time separated by a space.
                                // With no space, Split yields one part, indexing [1] throws, and
                                // the catch stops the whole load. The comparisons are plain string
                                // comparisons, so they follow time order only while the date and
                                // time texts share fixed-width formats with getDateDisplay,
                                // openTime and closeTime.
                                string dt1 = StrategyFatherOrderInfo.submitTime.Split(' ')[0];
                                string shijian1 = StrategyFatherOrderInfo.submitTime.Split(' ')[1];

                                int comDate = dt1.CompareTo(TradeDateTime.tradeDate.getDateDisplay());
                                int compTimeOpen = shijian1.CompareTo(TradeDateTime.openTime);
                                int compTimeClose = shijian1.CompareTo(TradeDateTime.closeTime);
                                // Dropped: a submit date before the trade date, the trade date
                                // itself before openTime, or a later date after closeTime. Kept:
                                // the trade date at or after openTime, and a later date at or
                                // before closeTime. Example: with openTime "09:00:00", an order on
                                // the trade date at "08:59:00" compares below zero and is dropped.
                                if (comDate < 0)
                                {
                                    continue;
                                }
                                else if (comDate == 0 && compTimeOpen < 0)
                                {
                                    continue;
                                }
                                else if (comDate > 0 && compTimeClose > 0)
                                {
                                    continue;
                                }
                            }
                        }
                        // The legs are read from the last child element, which the writer emits as
                        // OrderDetailes after the 70 fields; that block must stay last in each
                        // Order.
                        XmlElement xe2 = (XmlElement)xnl0.Item(xnl0.Count - 1);
                        XmlNodeList xnl1 = xe2.ChildNodes;
                        foreach (XmlNode temp1 in xnl1)
                        {
                            XmlElement xe1 = (XmlElement)temp1;
                            XmlNodeList xnl1_ = xe1.ChildNodes;
                            WeiTuoInfo info = generateWeituoInfoByXmlData(xnl1_);
                            // Only legs whose exchange code passes isInnerContractNew are kept;
                            // other legs are parsed and discarded, although the writer saves every
                            // leg. If the parser returns null for a leg, this line throws and the
                            // catch ends the load.
                            if (info.jiaoyisuo_code.isInnerContractNew())
                            {
                                // weituoDataDicInner keeps the first leg seen for a local number.
                                // A later leg with the same number is still added to the parent's
                                // list but not to the dictionary. updateMaxLocalNo receives every
                                // kept leg's number.
                                if (!weituoDataDicInner.ContainsKey(info.localNo))
                                {
                                    weituoDataDicInner.TryAdd(info.localNo, info);
                                }
                                StrategyFatherOrderInfo.WeiTuoDataList.Add(info);
                                updateMaxLocalNo(info.localNo);
                            }
                        }
                        updateMaxLocalNo(StrategyFatherOrderInfo.localNo);
                        // The parent is appended after its legs are attached, in file order. A
                        // parent whose legs all fail the exchange test is still kept, with an
                        // empty WeiTuoDataList.
                        strategyAllOrderList.Add(StrategyFatherOrderInfo);
                    }

                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// 通过委托行情数据集合生成数据列
        /// </summary>
        /// <param name="xnl0"></param>
        /// <returns></returns>
        public WeiTuoInfo generateWeituoInfoByXmlData(XmlNodeList xnl0)
        {
            // Maps a node list onto a new WeiTuoInfo by position only; element names are ignored.
            // Index 0 is strategyId, 16 is status, 57 is submitTime and 69 is yingsunNo. A list
            // with fewer than 70 items makes Item return null, the InnerText access throws, and
            // the method logs and returns null. Extra items are ignored, which is why a parent's
            // trailing OrderDetailes block is skipped here.
            try
            {
                WeiTuoInfo info = new WeiTuoInfo();
                int i = 0;
                info.strategyId = xnl0.Item(i++).InnerText;
                info.localNo = xnl0.Item(i++).InnerText;
                info.code = xnl0.Item(i++).InnerText;
                info.name = xnl0.Item(i++).InnerText;
                info.jiaoyisuo_code = xnl0.Item(i++).InnerText;
                info.tradeAddress = xnl0.Item(i++).InnerText;
                info.buySale = xnl0.Item(i++).InnerText;
                // Each font colour is derived right after its source field is read, so any
                // reordering must keep every colour after its field.
                info.cellFontColor2 = info.buySale.getBuySaleFontColor();
                info.date = xnl0.Item(i++).InnerText;
                info.numbers = xnl0.Item(i++).InnerText;
                info.okAdvPrice = xnl0.Item(i++).InnerText;
                info.okNumber = xnl0.Item(i++).InnerText;
                info.cellFontColor4 = info.okNumber.getOkNumberColor();
                info.orderNo = xnl0.Item(i++).InnerText;
                info.orderType = xnl0.Item(i++).InnerText;
                info.priceType = xnl0.Item(i++).InnerText;
                info.responseInfo = xnl0.Item(i++).InnerText;
                info.shouxufei = xnl0.Item(i++).InnerText;
                info.status = xnl0.Item(i++).InnerText;//状态
                info.cellFontColor = info.status.getStatusColor();
                info.systemNo = xnl0.Item(i++).InnerText;
                info.time = xnl0.Item(i++).InnerText;
                info.tradeNumber = xnl0.Item(i++).InnerText;
                info.tradePrice = xnl0.Item(i++).InnerText;
                info.tradeType = xnl0.Item(i++).InnerText;
                info.userId = xnl0.Item(i++).InnerText;
                info.validDate = xnl0.Item(i++).InnerText;
                info.xiadanUser = xnl0.Item(i++).InnerText;
                // A flag is true only for the exact text "True", which is what bool.ToString
                // writes; "true" or "1" reads as false.
                info.zhudongFilledFlag = (xnl0.Item(i++).InnerText == "True") ? true : false;
                info.triggeredFlag = (xnl0.Item(i++).InnerText == "True") ? true : false;
                info.zhudongFilledNum = xnl0.Item(i++).InnerText.PaseInt();
                info.statusOrder = xnl0.Item(i++).InnerText.PaseInt();
                info.triggerZhuDongFlag = (xnl0.Item(i++).InnerText == "True") ? true : false;
                info.zhudongFilledAdvPrice = xnl0.Item(i++).InnerText.PaseDecimal();
                // zhudongFilledFlag and zhudongFilledNum each occupy two positions, and the later
                // read overwrites the earlier. Both slots must stay so that the fields after them
                // keep their indices.
                info.zhudongFilledFlag = (xnl0.Item(i++).InnerText == "True") ? true : false;
                info.zhudongFilledNum = xnl0.Item(i++).InnerText.PaseInt();
                info.beidongFilledAdvPrice = xnl0.Item(i++).InnerText.PaseDecimal();
                info.beidongFilledNum = xnl0.Item(i++).InnerText.PaseInt();
                info.oldFilledNum = xnl0.Item(i++).InnerText.PaseInt();
                info.ActOkAdvPriceOld = xnl0.Item(i++).InnerText.PaseDecimal();
                info.accountNo = xnl0.Item(i++).InnerText;
                info.addReduce = xnl0.Item(i++).InnerText;
                info.cellFontColor3 = info.addReduce.getAddReduceColor();
                info.branchCd = xnl0.Item(i++).InnerText;
                info.chedanTime = xnl0.Item(i++).InnerText;
                info.chedanUser = xnl0.Item(i++).InnerText;
                info.code2 = xnl0.Item(i++).InnerText;
                info.conditionPrice = xnl0.Item(i++).InnerText;
                info.conditionType = xnl0.Item(i++).InnerText;
                info.currencyName = xnl0.Item(i++).InnerText;
                info.currencyNo = xnl0.Item(i++).InnerText;
                info.errorCd = xnl0.Item(i++).InnerText;
                info.fillType = xnl0.Item(i++).InnerText;
                info.htsType = xnl0.Item(i++).InnerText;
                info.ipAddress = xnl0.Item(i++).InnerText;
                info.menberNo = xnl0.Item(i++).InnerText;
                info.originalPrice = xnl0.Item(i++).InnerText;
                info.origOrderNo = xnl0.Item(i++).InnerText;
                info.reduceType = xnl0.Item(i++).InnerText;
                info.stopAddPrice = xnl0.Item(i++).InnerText;
                info.stopReducePrice = xnl0.Item(i++).InnerText;
                info.submitTime = xnl0.Item(i++).InnerText;
                info.toubao = xnl0.Item(i++).InnerText;
                info.tradeAccountNo = xnl0.Item(i++).InnerText;
                info.triggerCancelFlag = xnl0.Item(i++).InnerText;
                info.triggerCancelSeconds = xnl0.Item(i++).InnerText;
                info.triggerCondition = xnl0.Item(i++).InnerText;
                info.triggerFlag = xnl0.Item(i++).InnerText;
                info.triggerMethod = xnl0.Item(i++).InnerText;
                info.triggerPrice = xnl0.Item(i++).InnerText;
                info.triggerReOrderFlag = xnl0.Item(i++).InnerText;
                info.upOrderNo = xnl0.Item(i++).InnerText;
                info.xiweiNo = xnl0.Item(i++).InnerText;
                info.yingsunNo = xnl0.Item(i++).InnerText;

                // The grid colours come from the window's other_ brush fields, not from the file.
                info.dataBackColor = other_brush_back_data;
                info.dataFontColor = other_brush_font_data;
                info.headerBackColor = other_brush_back_header;
                info.headerFontColor = other_brush_font_header;
                return info;
            }
            catch (Exception ex)
            {
                logException(ex);
                return null;
            }

        }
        /// <summary>
        /// 保存当前的所有自定义的策略单数据
        /// </summary>
        public void saveSelfDefineStrategyOrderDataList()
        {
            // Writes strategyAllOrderList to the same per-user file that
            // loadSelfDefineStrategyOrdersDataList reads, replacing any existing file. Unlike the
            // load, a missing folder is created and writing continues.
            try
            {
                string downLoadfileName = "";
                if (MainWindow.InnerLoginFlag)
                {
                    downLoadfileName = SelfDefineStrategyOrderFile.Substring(0, SelfDefineStrategyOrderFile.LastIndexOf("\\") + 1) + currentUserInner + "\\";
                }
                else
                {
                    downLoadfileName = SelfDefineStrategyOrderFile.Substring(0, SelfDefineStrategyOrderFile.LastIndexOf("\\") + 1) + currentUser + "\\";
                }
                if (!Directory.Exists(downLoadfileName))
                {
                    Directory.CreateDirectory(downLoadfileName);
                }
                string tempFile = downLoadfileName + SelfDefineStrategyOrderFile.Substring(SelfDefineStrategyOrderFile.LastIndexOf("\\") + 1);
                // The old file is deleted before the writer opens the path, so no content from a
                // previous save is carried over.
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
                // The output is UTF-8 and indented, and WriteStartDocument(false) writes an XML
                // declaration marked standalone="no".
                XmlTextWriter writer = new XmlTextWriter(tempFile, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument(false);//开始文档
                writer.WriteStartElement("StrategyOrders");
                // Each Order gets 70 field elements in exactly the order the parser reads them,
                // followed by OrderDetailes. The loader does not use the element names, only their
                // positions.
                foreach (WeiTuoInfo info in strategyAllOrderList)
                {
                    writer.WriteStartElement("Order");
                    #region 写文档
                    writer.WriteElementString("strategyId", info.strategyId);
                    writer.WriteElementString("localNo", info.localNo);
                    writer.WriteElementString("code", info.code);
                    writer.WriteElementString("name", info.name);
                    writer.WriteElementString("jiaoyisuo_code", info.jiaoyisuo_code);
                    writer.WriteElementString("tradeAddress", info.tradeAddress);
                    writer.WriteElementString("buySale", info.buySale);

                    writer.WriteElementString("date", info.date);
                    writer.WriteElementString("numbers", info.numbers);
                    writer.WriteElementString("okAdvPrice", info.okAdvPrice);
                    writer.WriteElementString("okNumber", info.okNumber);
                    writer.WriteElementString("orderNo", info.orderNo);
                    writer.WriteElementString("orderType", info.orderType);
                    writer.WriteElementString("priceType", info.priceType);
                    writer.WriteElementString("responseInfo", info.responseInfo);
                    writer.WriteElementString("shouxufei", info.shouxufei);
                    writer.WriteElementString("status", info.status);
                    writer.WriteElementString("systemNo", info.systemNo);
                    writer.WriteElementString("time", info.time);
                    writer.WriteElementString("tradeNumber", info.tradeNumber);
                    writer.WriteElementString("tradePrice", info.tradePrice);
                    writer.WriteElementString("tradeType", info.tradeType);
                    writer.WriteElementString("userId", info.userId);
                    writer.WriteElementString("validDate", info.validDate);
                    writer.WriteElementString("xiadanUser", info.xiadanUser);

                    // Value-type fields are written with ToString, so bools become "True" or
                    // "False", the text the parser tests for.
                    writer.WriteElementString("zhudongFilledFlag", info.zhudongFilledFlag.ToString());
                    writer.WriteElementString("triggeredFlag", info.triggeredFlag.ToString());
                    writer.WriteElementString("zhudongFilledNum", info.zhudongFilledNum.ToString());
                    writer.WriteElementString("statusOrder", info.statusOrder.ToString());
                    writer.WriteElementString("triggerZhuDongFlag", info.triggerZhuDongFlag.ToString());
                    writer.WriteElementString("zhudongFilledAdvPrice", info.zhudongFilledAdvPrice.ToString());
                    // The second copies of zhudongFilledFlag and zhudongFilledNum keep this layout
                    // aligned with the parser's duplicate positions.
                    writer.WriteElementString("zhudongFilledFlag", info.zhudongFilledFlag.ToString());
                    writer.WriteElementString("zhudongFilledNum", info.zhudongFilledNum.ToString());
                    writer.WriteElementString("beidongFilledAdvPrice", info.beidongFilledAdvPrice.ToString());
                    writer.WriteElementString("beidongFilledNum", info.beidongFilledNum.ToString());
                    writer.WriteElementString("oldFilledNum", info.oldFilledNum.ToString());
                    writer.WriteElementString("ActOkAdvPriceOld", info.ActOkAdvPriceOld.ToString());

                    writer.WriteElementString("accountNo", info.accountNo);
                    writer.WriteElementString("addReduce", info.addReduce);
                    writer.WriteElementString("branchCd", info.branchCd);
                    writer.WriteElementString("chedanTime", info.chedanTime);
                    writer.WriteElementString("chedanUser", info.chedanUser);
                    writer.WriteElementString("code2", info.code2);
                    writer.WriteElementString("conditionPrice", info.conditionPrice);
                    writer.WriteElementString("conditionType", info.conditionType);
                    writer.WriteElementString("currencyName", info.currencyName);
                    writer.WriteElementString("currencyNo", info.currencyNo);
                    writer.WriteElementString("errorCd", info.errorCd);
                    writer.WriteElementString("fillType", info.fillType);
                    writer.WriteElementString("htsType", info.htsType);
                    writer.WriteElementString("ipAddress", info.ipAddress);
                    writer.WriteElementString("menberNo", info.menberNo);
                    writer.WriteElementString("originalPrice", info.originalPrice);
                    writer.WriteElementString("origOrderNo", info.origOrderNo);
                    writer.WriteElementString("reduceType", info.reduceType);
                    writer.WriteElementString("stopAddPrice", info.stopAddPrice);
                    writer.WriteElementString("stopReducePrice", info.stopReducePrice);
                    writer.WriteElementString("submitTime", info.submitTime);
                    writer.WriteElementString("toubao", info.toubao);
                    writer.WriteElementString("tradeAccountNo", info.tradeAccountNo);
                    writer.WriteElementString("triggerCancelFlag", info.triggerCancelFlag);
                    writer.WriteElementString("triggerCancelSeconds", info.triggerCancelSeconds);
                    writer.WriteElementString("triggerCondition", info.triggerCondition);
                    writer.WriteElementString("triggerFlag", info.triggerFlag);
                    writer.WriteElementString("triggerMethod", info.triggerMethod);
                    writer.WriteElementString("triggerPrice", info.triggerPrice);
                    writer.WriteElementString("triggerReOrderFlag", info.triggerReOrderFlag);
                    writer.WriteElementString("upOrderNo", info.upOrderNo);
                    writer.WriteElementString("xiweiNo", info.xiweiNo);
                    writer.WriteElementString("yingsunNo", info.yingsunNo);

                    // OrderDetailes must be the last child of Order because the loader takes the
                    // last child as the leg container. Every leg is written here, whatever its
                    // exchange.
                    writer.WriteStartElement("OrderDetailes");
                    foreach (WeiTuoInfo info1 in info.WeiTuoDataList)
                    {
                        // Each OrderDetail repeats the same 70 fields with no nested block,
                        // matching what the parser reads for a leg.
                        writer.WriteStartElement("OrderDetail");
                        writer.WriteElementString("strategyId", info1.strategyId);
                        writer.WriteElementString("localNo", info1.localNo);
                        writer.WriteElementString("code", info1.code);
                        writer.WriteElementString("name", info1.name);
                        writer.WriteElementString("jiaoyisuo_code", info1.jiaoyisuo_code);
                        writer.WriteElementString("tradeAddress", info1.tradeAddress);
                        writer.WriteElementString("buySale", info1.buySale);

                        writer.WriteElementString("date", info1.date);
                        writer.WriteElementString("numbers", info1.numbers);
                        writer.WriteElementString("okAdvPrice", info1.okAdvPrice);
                        writer.WriteElementString("okNumber", info1.okNumber);
                        writer.WriteElementString("orderNo", info1.orderNo);
                        writer.WriteElementString("orderType", info1.orderType);
                        writer.WriteElementString("priceType", info1.priceType);
                        writer.WriteElementString("responseInfo", info1.responseInfo);
                        writer.WriteElementString("shouxufei", info1.shouxufei);
                        writer.WriteElementString("status", info1.status);
                        writer.WriteElementString("systemNo", info1.systemNo);
                        writer.WriteElementString("time", info1.time);
                        writer.WriteElementString("tradeNumber", info1.tradeNumber);
                        writer.WriteElementString("tradePrice", info1.tradePrice);
                        writer.WriteElementString("tradeType", info1.tradeType);
                        writer.WriteElementString("userId", info1.userId);
                        writer.WriteElementString("validDate", info1.validDate);
                        writer.WriteElementString("xiadanUser", info1.xiadanUser);

                        writer.WriteElementString("zhudongFilledFlag", info1.zhudongFilledFlag.ToString());
                        writer.WriteElementString("triggeredFlag", info1.triggeredFlag.ToString());
                        writer.WriteElementString("zhudongFilledNum", info1.zhudongFilledNum.ToString());
                        writer.WriteElementString("statusOrder", info1.statusOrder.ToString());
                        writer.WriteElementString("triggerZhuDongFlag", info1.triggerZhuDongFlag.ToString());
                        writer.WriteElementString("zhudongFilledAdvPrice", info1.zhudongFilledAdvPrice.ToString());
                        writer.WriteElementString("zhudongFilledFlag", info1.zhudongFilledFlag.ToString());
                        writer.WriteElementString("zhudongFilledNum", info1.zhudongFilledNum.ToString());
                        writer.WriteElementString("beidongFilledAdvPrice", info1.beidongFilledAdvPrice.ToString());
                        writer.WriteElementString("beidongFilledNum", info1.beidongFilledNum.ToString());
                        writer.WriteElementString("oldFilledNum", info1.oldFilledNum.ToString());
                        writer.WriteElementString("ActOkAdvPriceOld", info1.ActOkAdvPriceOld.ToString());

                        writer.WriteElementString("accountNo", info1.accountNo);
                        writer.WriteElementString("addReduce", info1.addReduce);
                        writer.WriteElementString("branchCd", info1.branchCd);
                        writer.WriteElementString("chedanTime", info1.chedanTime);
                        writer.WriteElementString("chedanUser", info1.chedanUser);
                        writer.WriteElementString("code2", info1.code2);
                        writer.WriteElementString("conditionPrice", info1.conditionPrice);
                        writer.WriteElementString("conditionType", info1.conditionType);
                        writer.WriteElementString("currencyName", info1.currencyName);
                        writer.WriteElementString("currencyNo", info1.currencyNo);
                        writer.WriteElementString("errorCd", info1.errorCd);
                        writer.WriteElementString("fillType", info1.fillType);
                        writer.WriteElementString("htsType", info1.htsType);
                        writer.WriteElementString("ipAddress", info1.ipAddress);
                        writer.WriteElementString("menberNo", info1.menberNo);
                        writer.WriteElementString("originalPrice", info1.originalPrice);
                        writer.WriteElementString("origOrderNo", info1.origOrderNo);
                        writer.WriteElementString("reduceType", info1.reduceType);
                        writer.WriteElementString("stopAddPrice", info1.stopAddPrice);
                        writer.WriteElementString("stopReducePrice", info1.stopReducePrice);
                        writer.WriteElementString("submitTime", info1.submitTime);
                        writer.WriteElementString("toubao", info1.toubao);
                        writer.WriteElementString("tradeAccountNo", info1.tradeAccountNo);
                        writer.WriteElementString("triggerCancelFlag", info1.triggerCancelFlag);
                        writer.WriteElementString("triggerCancelSeconds", info1.triggerCancelSeconds);
                        writer.WriteElementString("triggerCondition", info1.triggerCondition);
                        writer.WriteElementString("triggerFlag", info1.triggerFlag);
                        writer.WriteElementString("triggerMethod", info1.triggerMethod);
                        writer.WriteElementString("triggerPrice", info1.triggerPrice);
                        writer.WriteElementString("triggerReOrderFlag", info1.triggerReOrderFlag);
                        writer.WriteElementString("upOrderNo", info1.upOrderNo);
                        writer.WriteElementString("xiweiNo", info1.xiweiNo);
                        writer.WriteElementString("yingsunNo", info1.yingsunNo);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    #endregion
                    writer.WriteEndElement();
                }
                // Closing the root element, then Flush and Close, complete the document and
                // release the file.
                writer.WriteEndElement();
                writer.Flush();
                writer.Close();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        
        /// <summary>
        /// Cancels one selected leg of a strategy order from the context menu. It acts only when
        /// the selected master order has legs and a localNo starting with
        /// STRATEGY_ORDER_LOCALNO_START. Only a leg whose status is TRADE_STATUS_YIPAIDUI or
        /// TRADE_STATUS_BUFEN is cancelled; any other status does nothing.
        /// </summary>
        private void MenuItem_DataGrid_CancelWeiTuoDetail_Selected_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WeiTuoInfo info = dataGrid_WeiTuo.SelectedItem as WeiTuoInfo;

                if (!(info != null && info.WeiTuoDataList.Count != 0)) return;
                if (!info.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START)) return;
                //单击撤单
                if (weituoOldSelectedRow != null)
                {
                    // The detail grid is looked up by name inside weituoOldSelectedRow, not
                    // derived from dataGrid_WeiTuo.SelectedItem, so the leg comes from that row's
                    // detail grid.
                    DataGrid detailDataGrid = this.FindVisualChildByName<DataGrid>(weituoOldSelectedRow, "dataGrid_WeiTuoDetail");
                    if (detailDataGrid != null)
                    {
                        if (detailDataGrid.SelectedIndex >= 0)
                        {
                            //2.弹出撤单确认后再撤单
                            WeiTuoInfo cancelObject = detailDataGrid.SelectedItem as WeiTuoInfo;
                            if (cancelObject.status == Constants.TRADE_STATUS_YIPAIDUI || cancelObject.status == Constants.TRADE_STATUS_BUFEN)
                            {
                                // When Normal_Auto_Update_Flag is "1", a WinForms OK/Cancel box
                                // must be confirmed first; any other value cancels at once. Both
                                // paths call cancelSelectedWeiTuoData with false.
                                if (xiadanInfo.Normal_Auto_Update_Flag == "1")
                                {
                                    //需要确认撤销
                                    if (System.Windows.Forms.MessageBox.Show("您确定要撤单吗？", "撤单提示", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                                    {
                                        cancelSelectedWeiTuoData(cancelObject, false);
                                    }
                                }
                                else
                                {
                                    cancelSelectedWeiTuoData(cancelObject, false);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

    }
}
