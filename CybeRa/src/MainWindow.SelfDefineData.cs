/*
 * Keeps per-user self-defined strategy combinations in memory and in an XML file, and adds several
 * order-window helpers: a mirrored rate checkbox, validation of the order-quantity multiplier, an
 * order-detail dialog, a check of which order type and validity codes an exchange or commodity
 * accepts, and toggling strategy-order row details. loadSelfDefineDataList fills
 * strategySelfDefineList and strategySelfDetailList from the file and raises strategyMaxKeyId.
 * getStrategyId then keeps numbering above the highest stored id. saveSelfDefineDataList writes
 * the list back in exactly the element order the loader reads by position, so the writer and the
 * reader must change together. deleteSelfDefineDataByKey removes a strategy's code from every
 * shared contract, market and grid collection.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using CybeRa.bean;
using CommonClassLib;
using CybeRa.common;
using System.IO;
using System.Xml;
using WpfPicture;
using System.Management;
using System.Collections.Concurrent;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 采用符合主题的界面样式时，由于界面长度会越来越长

        /// <summary>
        /// Mirrors this checkbox onto checkBox_Rate2. IsChecked is a nullable bool, so an
        /// indeterminate (null) state falls into the else branch and clears the second box.
        /// </summary>
        private void checkBox_Rate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (checkBox_Rate.IsChecked == true)
                {
                    checkBox_Rate2.IsChecked = true;
                }
                else
                {
                    checkBox_Rate2.IsChecked = false;
                }
            }
            catch (Exception exp)
            {
                // Errors are only logged, so a failure here leaves both boxes as they were and
                // never reaches the caller.
                this.logException(exp);
            }
        }

        /// <summary>
        /// Both keyboard handlers on the rate box are empty. The value is checked and stored only
        /// when the box loses focus, through checkOrderRate.
        /// </summary>
        private void textBox_Rate_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void textBox_Rate_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Stores the multiplier text without checking it; checkOrderRate is the caller that
        /// rejects non-positive values before it gets here.
        /// </summary>
        public void saveOrderRate(System.Windows.Controls.TextBox textBox)
        {
            try
            {
                // With no xiadanInfo nothing is stored, in memory or in the config dictionary.
                if (xiadanInfo == null) return;

                // Kept as the trimmed string, not as a number, so " 2 " is stored as "2".
                xiadanInfo.quick_RateQuantity = textBox.Text.Trim();

                // While loadDataFlag is set, only the in-memory field changes and selfXiadanConfig
                // is left as it is.
                if (!loadDataFlag)
                {
                    // Writes the value under the "Down" section of selfXiadanConfig, keyed by the
                    // multiplier label.
                    Utils.updateDictionaryValue("Down", "下单量倍数", xiadanInfo.quick_RateQuantity, selfXiadanConfig, true);
                }
            }
            catch (Exception exp)
            {
                this.logException(exp);
            }
        }

        /// <summary>
        /// Gate for the multiplier. Text that Utils.PaseDouble turns into zero or less, such as "0"
        /// or "-2", shows a prompt and is not saved, so the previous quick_RateQuantity stays in
        /// force. Text such as "1.5" parses above zero and is passed to saveOrderRate.
        /// </summary>
        public void checkOrderRate(System.Windows.Controls.TextBox textBox)
        {
            try
            {
                if (Utils.PaseDouble(textBox.Text.Trim()) <= 0)
                {
                    // Uses the WinForms MessageBox with only an OK button. The result check has an
                    // empty body, so the only effect is the modal prompt itself.
                    if (System.Windows.Forms.MessageBox.Show("下单量倍数必须为大于零的数字！", "提示信息", System.Windows.Forms.MessageBoxButtons.OK) == System.Windows.Forms.DialogResult.OK)
                    {
                    }
                    // Returning here skips saveOrderRate, so the rejected text is never stored or
                    // written to config.
                    return;
                }
                this.saveOrderRate(textBox);
            }
            catch (Exception exp)
            {
                this.logException(exp);
            }
        }
        /// <summary>
        /// Both rate text boxes share this path. If sender is not a TextBox, the null from the cast
        /// makes checkOrderRate throw on .Text, and its own catch logs the error.
        /// </summary>
        private void textBox_Rate_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.TextBox textBox = sender as System.Windows.Controls.TextBox;
                this.checkOrderRate(textBox);
            }
            catch (Exception exp)
            {
                this.logException(exp);
            }
        }

        /// <summary>
        /// Same handling as textBox_Rate_LostFocus, so either box can change the one shared
        /// quick_RateQuantity value.
        /// </summary>
        private void textBox_Rate2_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.TextBox textBox = sender as System.Windows.Controls.TextBox;
                this.checkOrderRate(textBox);
            }
            catch (Exception exp)
            {
                this.logException(exp);
            }
        }
        #endregion

        #region 委托单详细成交信息
        /// <summary>
        /// 委托查询详细成交信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_WeiTuoDataDetail_Click(object sender, RoutedEventArgs e)
        {
            // Opens the order-detail search modally with this window as owner. ShowDialog blocks
            // this handler until the dialog closes.
            try
            {
                OrderDetailSearch odss = new OrderDetailSearch();
                odss.Owner = this;
                odss.ShowDialog();
            }
            catch (Exception exp)
            {
                this.logException(exp);
            }
        }
        #endregion

        #region 交易所或品种支持的价格类型

        /// <summary>
        /// 某交易所或合约支持的交易类型
        /// </summary>
        /// <param name="exchangeNo"></param>
        /// <param name="commodityNo"></param>
        /// <param name="orderType"></param>
        /// <param name="validate"></param>
        /// <returns>true 支持,false不支持</returns>
        public bool checkIsSupportOrderType(string exchangeNo, string commodityNo, string orderType, string validate)
        {
            // flag starts true. Exchanges not listed below, and the listed ones with empty
            // branches (CME, CME_CBT, NYBOT, BMD), accept every combination unless the first check
            // rejects it. On an exception the catch keeps whatever flag held at that point.
            bool flag = true;
            try
            {
                #region 市价有效期=全天有效，则价格=市价

                // First check, done before the per-exchange table. Validity "2" with order type
                // "2" or "4" is allowed only on the listed exchanges; eCBOT is allowed only for
                // type "2", and TOCOM only when the commodity does not start with "RSS". Example:
                // ("ICE", "BRN", "2", "2") fails here and returns false at once.
                if (validate=="2" && (orderType=="2" || orderType=="4"))
                {
                    //美国交易所、日本交易所的市价有效期类型要求是 T+1
                    if (exchangeNo == "CME" || exchangeNo == "CME_CBT" || exchangeNo == "NYBOT" || exchangeNo == "BMD" || (exchangeNo == "eCBOT" && orderType=="2")
                        || (exchangeNo == "TOCOM" && !commodityNo.StartsWith("RSS"))
                        )
                    {
                    }
                    else
                    {
                        // This early return skips the per-exchange table, so no later branch can
                        // allow the combination again.
                        return false;
                    }
                }
                #endregion

                // Per-exchange table: each branch can only clear flag, except HKEX, which can set
                // it back to true under its own conditions.
                if (exchangeNo == "CME")
                {
                }
                else if (exchangeNo == "CME_CBT")
                {
                }
                else if (exchangeNo == "eCBOT")
                {
                    // For C-YG and C-YI with validity "2", types "3" and "4" are refused. Type "4"
                    // already fails the first check, so this branch decides only type "3":
                    // ("eCBOT", "C-YG", "3", "2") passes the first check and ends with flag false.
                    if (commodityNo == "C-YG")
                    {
                        if (validate == "2")
                        {
                            if (orderType == "3" || orderType == "4")
                            {
                                flag = false;
                            }
                        }
                    }
                    else if (commodityNo == "C-YI")
                    {
                        if (validate == "2")
                        {
                            if (orderType == "3" || orderType == "4")
                            {
                                flag = false;
                            }
                        }
                    }
                }
                else if (exchangeNo == "NYBOT")
                {
                }
                else if (exchangeNo == "ICE")
                {
                    // Only these three ICE commodities are restricted, to validity "1" with order
                    // type "1", "2" or "3". Other ICE commodities keep flag true.
                    if (commodityNo == "BRN" || commodityNo == "GAS" || commodityNo == "WBS")
                    {
                        if (!(validate == "1" && (orderType == "3" || orderType == "1" || orderType == "2"))) 
                        {
                            flag = false;
                        }
                    }
                }
                else if (exchangeNo == "XEurex")
                {
                    // The same rule as the ICE branch, applied to FESX and FDAX only.
                    if (commodityNo == "FESX" || commodityNo == "FDAX")
                    {
                        if (!(validate == "1" && (orderType == "1" || orderType == "2" || orderType == "3"))) 
                        {
                            flag = false;
                        }
                    }
                }
                else if (exchangeNo == "SGXQ")
                {
                    // For these four commodities, validity "2" is refused whatever the order type;
                    // validity "1" accepts all order types.
                    if (commodityNo == "JB" || commodityNo == "TW" || commodityNo == "NK" || commodityNo == "CN")
                    {
                        if (validate == "2")
                        {
                            flag = false;
                        }
                    } 
                }
                else if (exchangeNo == "TOCOM")
                {
                    // RSS commodities refuse validity "2" for any order type, which covers types
                    // "1" and "3" that the first check does not touch.
                    if (commodityNo.StartsWith("RSS"))
                    {
                        if (validate == "2")
                        {
                            flag = false;
                        }
                    }
                }
                else if (exchangeNo == "HKEX")
                {
                    // HKEX accepts only validity "1" with type "1". Validity "1" with type "2" is
                    // allowed back only when IsMoNiFlag and CanMarketOrderHKEXFlag are both true;
                    // with either false, ("HKEX", x, "2", "1") returns false.
                    if (!(validate == "1" && orderType == "1"))
                    {
                        flag = false;
                        if (IsMoNiFlag && validate == "1" && orderType == "2")
                        {
                            if (CanMarketOrderHKEXFlag)
                            {
                                flag = true;
                            }
                        }
                    }
                }
                else if (exchangeNo == "LME")
                {
                    // For the listed LME metals, order type must be "1"; validity is not checked
                    // in this branch.
                    if (commodityNo == "CA" || commodityNo == "AH" || commodityNo == "PB" || commodityNo == "L-ZS" || commodityNo == "NI" || commodityNo == "SN")
                    {
                        if (orderType != "1") 
                        {
                            flag = false;
                        }
                    }
                }
                else if (exchangeNo == "Liffe")
                {
                    // Liffe's three commodities accept type "1" with any validity, or type "2"
                    // only with validity "1". For example, ("Liffe", "FCE", "2", "2") fails the
                    // first check, and ("Liffe", "FCE", "3", "1") is refused here.
                    if (commodityNo == "X-W" || commodityNo == "L-Z" || commodityNo == "FCE")
                    {
                        if (!(orderType == "1" || (validate == "1" && orderType == "2")))
                        {
                            flag = false;
                        }
                    }
                }
                else if (exchangeNo == "KRX")
                {
                    // KRX applies its rule to every commodity: validity "1" with order type "1" or
                    // "2" only.
                    if (!(validate == "1" && (orderType == "1" || orderType == "2"))) 
                    {
                        flag = false;
                    }
                }
                else if (exchangeNo == "BMD")
                {
                }
                else if (exchangeNo == Constants.STARTEGY_NAME)
                {
                    // The self-defined strategy pseudo-exchange. Only its self-define commodity
                    // code is restricted, to validity "1" with type "1" or "2".
                    if (commodityNo == Constants.STARTEGY_SELF_DEFINE)
                    {
                        if (!(validate == "1" && (orderType == "1" || orderType == "2")))
                        {
                            flag = false;
                        }
                    }
                }
                else
                {
                }
            }
            catch (Exception exp)
            {
                // A null commodityNo reaching StartsWith throws and lands here. The method then
                // returns flag as it stood, which is true unless a branch had already cleared it.
                this.logException(exp);
            }
            return flag;
        }
        #endregion


        #region 策略的持久化处理
        /// <summary>
        /// 保存设置的自定义策略
        /// </summary>
        public void saveSelfDefineDataList()
        {
            try
            {
                String dataFilePath = "";
                // This choice between currentUserInner and currentUser is repeated in
                // loadSelfDefineDataList, so save and load resolve to the same file.
                if (InnerLoginFlag)
                {
                    dataFilePath = SelfDefineStrategyFile.Substring(0, SelfDefineStrategyFile.LastIndexOf("\\") + 1) + currentUserInner + "\\";
                }
                else
                {
                    dataFilePath = SelfDefineStrategyFile.Substring(0, SelfDefineStrategyFile.LastIndexOf("\\") + 1) + currentUser + "\\";
                }
                // The user folder is created first so that XmlTextWriter can create the file
                // inside it.
                if (!Directory.Exists(dataFilePath))
                {
                    Directory.CreateDirectory(dataFilePath);
                }
                String fileName = dataFilePath + SelfDefineStrategyFile.Substring(SelfDefineStrategyFile.LastIndexOf("\\") + 1);

                this.saveSelfDefineDataList(fileName);
            }
            catch (Exception exp)
            {
                this.logException(exp);
            }
        }

        /// <summary>
        /// 保存设置的自定义策略
        /// </summary>
        public void saveSelfDefineDataList(string fileName)
        {
            // Rewrites the whole file from strategySelfDefineList. loadSelfDefineDataList reads
            // child elements by position, not by name, so every element below must keep its order.
            // New fields have to be appended where the loader treats them as optional.
            try
            {
                if (File.Exists(fileName))
                {
                    // The old file is deleted first and then recreated by the writer.
                    File.Delete(fileName);
                }
                XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                // Writes the XML declaration with standalone="no" before the Strategys root.
                writer.WriteStartDocument(false);
                writer.WriteStartElement("Strategys");
                // One Strategy element per combination. fKeyId comes first because the loader
                // parses its trailing number to restore strategyMaxKeyId.
                foreach (StrategyCombination sc in strategySelfDefineList)
                {
                    writer.WriteStartElement("Strategy");
                    writer.WriteElementString("fKeyId", sc.fKeyId);
                    writer.WriteElementString("fName", sc.fName);
                    writer.WriteElementString("fCode", sc.fCode);
                    writer.WriteElementString("priceType", sc.priceType);
                    writer.WriteElementString("priceTypeDetailType", sc.priceTypeDetailType);
                    writer.WriteElementString("priceError", sc.priceError);
                    writer.WriteElementString("priceCal", sc.priceCal);
                    writer.WriteElementString("sNewPrice", sc.sNewPrice);
                    writer.WriteElementString("sBuyPrice", sc.sBuyPrice);
                    writer.WriteElementString("sSalePrice", sc.sSalePrice);
                    writer.WriteElementString("sBuyNum", sc.sBuyNum);
                    writer.WriteElementString("sSaleNum", sc.sSaleNum);
                    writer.WriteElementString("sYClosePrice", sc.sYClosePrice);
                    writer.WriteElementString("contractDate", sc.contractDate);
                    // Numeric fields are written through ToString; the loader turns them back with
                    // Utils.PaseInt and Utils.PaseDecimal.
                    writer.WriteElementString("minNum", sc.minNum.ToString());
                    writer.WriteElementString("price", sc.price);
                    writer.WriteElementString("minChangePrice", sc.minChangePrice.ToString());
                    writer.WriteElementString("lastTradeDate", sc.lastTradeDate);
                    writer.WriteElementString("dotLen", sc.dotLen.ToString());
                    writer.WriteElementString("priceParam_bijia", sc.priceParam_bijia.ToString());
                    writer.WriteElementString("priceParam_chajia", sc.priceParam_chajia.ToString());
                    writer.WriteElementString("maxNum", sc.maxNum.ToString());
                    // The seven elements from priceOriginal to danTuiVoiceNotice are the ones the
                    // loader reads only when enough nodes remain. They must stay between maxNum
                    // and Contracts.
                    writer.WriteElementString("priceOriginal", sc.priceOriginal);
                    writer.WriteElementString("manualZhuiDanBeyondNum", sc.manualZhuiDanBeyondNum);
                    writer.WriteElementString("manualPingZhuDongBeyondNum", sc.manualPingZhuDongBeyondNum);
                    writer.WriteElementString("beidongPriceCalType", sc.beidongPriceCalType);
                    writer.WriteElementString("autoCancelZhuDong", sc.autoCancelZhuDong);
                    writer.WriteElementString("autoCancelCeLue", sc.autoCancelCeLue);
                    writer.WriteElementString("danTuiVoiceNotice", sc.danTuiVoiceNotice);
                    // Contracts must be the last child of Strategy, because the loader takes the
                    // node right after the last field it read as this list.
                    writer.WriteStartElement("Contracts");
                    // Each detail writes 33 elements. The loader needs the first 27, through
                    // mainRange, and fills or skips the last six when they are missing.
                    foreach (StrategyDetailDef detail in sc.selfList)
                    {
                        writer.WriteStartElement("Contract");
                        writer.WriteElementString("indexNo", detail.indexNo);
                        writer.WriteElementString("code", detail.code);
                        writer.WriteElementString("codeName", detail.codeName);
                        writer.WriteElementString("codeHandler", detail.codeHandler);
                        writer.WriteElementString("SaleBuy", detail.SaleBuy);
                        writer.WriteElementString("orderType", detail.orderType);
                        writer.WriteElementString("orderIf", detail.orderIf);
                        writer.WriteElementString("otherMedth", detail.otherMedth);
                        writer.WriteElementString("newPrice", detail.newPrice);
                        writer.WriteElementString("buyPrice", detail.buyPrice);
                        writer.WriteElementString("salePrice", detail.salePrice);
                        writer.WriteElementString("buyNum", detail.buyNum);
                        writer.WriteElementString("saleNum", detail.saleNum);
                        writer.WriteElementString("yClosePrice", detail.yClosePrice);
                        writer.WriteElementString("quantity", detail.quantity.ToString());
                        writer.WriteElementString("fKeyId", detail.fKeyId);
                        writer.WriteElementString("strategyNo", detail.strategyNo);
                        writer.WriteElementString("orderMethod", detail.orderMethod);
                        writer.WriteElementString("priceTolerance", detail.priceTolerance.ToString());
                        writer.WriteElementString("priceParam", detail.priceParam.ToString());
                        writer.WriteElementString("SuportQuantity", detail.SuportQuantity.ToString());
                        writer.WriteElementString("MinMove", detail.MinMove.ToString());
                        writer.WriteElementString("TimerOrder", detail.TimerOrder.ToString());
                        writer.WriteElementString("ZhiSunOrder", detail.ZhiSunOrder.ToString());
                        writer.WriteElementString("TimerPingCang", detail.TimerPingCang.ToString());
                        writer.WriteElementString("safeDeep", detail.safeDeep.ToString());
                        writer.WriteElementString("mainRange", detail.mainRange.ToString());
                        writer.WriteElementString("TimerOrderBeyondNum", detail.TimerOrderBeyondNum);
                        writer.WriteElementString("TimerPingCangBeyondNum", detail.TimerPingCangBeyondNum);
                        writer.WriteElementString("ZhiSunOrderBeyondNum", detail.ZhiSunOrderBeyondNum);
                        writer.WriteElementString("TimerOrderPrice", detail.TimerOrderPrice.ToString());
                        writer.WriteElementString("TimerOrderPriceBeyondNum", detail.TimerOrderPriceBeyondNum);
                        writer.WriteElementString("TimerOrderPriceTriggerNum", detail.TimerOrderPriceTriggerNum);
                        // These three end calls close Contract, Contracts and Strategy, in that
                        // order.
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.Flush();
                // Close releases the file handle so that later loads or saves can open the file.
                writer.Close();
            }
            catch (Exception exp)
            {
                this.logException(exp);
            }
        }
        #endregion

        #region CPU ID处理
        /// <summary>
        /// 获取电脑的CPU ID
        /// </summary>
        /// <returns>返回的值</returns>
        public string GetCpuID()
        {
            // Queries WMI Win32_Processor and returns the ProcessorId of the first instance only.
            // With no instances it returns null. If the query fails, or ProcessorId is null so
            // that ToString throws, it returns an empty string.
            try
            {
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                String strCpuID = null;
                foreach (ManagementObject mo in moc)
                {
                    strCpuID = mo.Properties["ProcessorId"].Value.ToString();
                    break;
                }
                return strCpuID;
            }
            catch (Exception exp)
            {
                this.logException(exp);
                return "";
            }
        }
         #endregion

        #region 策略的操作

        public string getStrategyId()
        {
            try
            {
                // The counter is incremented before the id is built. After a load has raised it to
                // the highest stored suffix, a new id never reuses that number.
                strategyMaxKeyId++;
                // Five underscore-separated parts: user, cpuId, frontPort, today's date, and the
                // counter passed to Utils.getNumberForLength with length 4. The loader takes the
                // last part back as an integer. Example: a counter of 12 becomes 13 here, and a
                // later load sees 13 as the maximum.
                return currentUser + "_" + cpuId + "_" + frontPort + "_" + Utils.getCurrentDate("yyyyMMdd") + "_" + Utils.getNumberForLength(strategyMaxKeyId.ToString(), 4);
            }
            catch (Exception exp)
            {
                this.logException(exp);
                // The counter has already been incremented, so a failed call still uses up one
                // number.
                return "";
            }
        }

        /// <summary>
        /// 依据自定义策略的KEY删除自定义策略
        /// </summary>
        /// <param name="key"></param>
        public void deleteSelfDefineDataByKey(string key)
        {
            // Removes every trace of one strategy, found by fKeyId. An unknown key matches nothing
            // and changes nothing. The code is removed from contracts, the code table, market
            // data, the three grids and the detail list, and the strategy itself is removed last.
            // The file is not rewritten here, so saveSelfDefineDataList must run for the deletion
            // to last.
            try
            {
                StrategyCombination model = strategySelfDefineList.FirstOrDefault(p => p.fKeyId == key);
                if (model != null)
                {

                    //1.0 清除合约表中的自定义策略合约
                    UseContract contractInfo = contractList.FirstOrDefault(p => p.code == model.fCode);
                    // Only the first contract with this code is removed, under a lock on
                    // contractList.
                    if (contractInfo != null)
                    {
                        lock (contractList)
                        {
                            contractList.Remove(contractInfo);
                        }
                    }
                    //2.0 清除合约码表中的自定义策略合约
                    if (heyueDataDic.ContainsKey(model.fCode))
                    {
                        HeYueInfo info = null;
                        // TryRemove hands back the removed HeYueInfo, which is then taken out of
                        // heyueList as well, so the dictionary and the list stay in step.
                        heyueDataDic.TryRemove(model.fCode, out info);

                        if (info != null)
                        {
                            lock (heyueList)
                            {
                                heyueList.Remove(info);
                            }
                        }
                    }
                    //3.0 清除行情品种对象中的自定义策略合约
                    if (marketDataDic.ContainsKey(model.fCode))
                    {
                        StockInfo stockInfo = null;
                        // The removed StockInfo instance is the one taken out of StockDataList and
                        // out of the grids below.
                        marketDataDic.TryRemove(model.fCode, out stockInfo);

                        if (stockInfo != null)
                        {
                            lock (StockDataList)
                            {
                                StockDataList.Remove(stockInfo);
                            }
                        }
                        // All three grid removals sit inside the marketDataDic check, so the grids
                        // are left alone when the code has no market entry. Each grid is changed
                        // only if it currently shows a row with this code.
                        DataGridInfo gridinfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == Constants.STARTEGY_NAME);
                        if (gridinfo != null)
                        {
                            StockInfo temp = gridinfo.StockDataCollection.FirstOrDefault(p => p.code == model.fCode);
                            if (temp != null)
                            {
                                lock (gridinfo.StockDataCollection)
                                {
                                    gridinfo.StockDataCollection.Remove(stockInfo);
                                }
                            }
                        }

                        // Same removal for the grid whose exchangeNo is "自选一".
                        gridinfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选一");
                        if (gridinfo != null)
                        {
                            StockInfo temp = gridinfo.StockDataCollection.FirstOrDefault(p => p.code == model.fCode);
                            if (temp != null)
                            {
                                lock (gridinfo.StockDataCollection)
                                {
                                    gridinfo.StockDataCollection.Remove(stockInfo);
                                }
                            }
                        }

                        // Same removal for the grid whose exchangeNo is "自选二".
                        gridinfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选二");
                        if (gridinfo != null)
                        {
                            StockInfo temp = gridinfo.StockDataCollection.FirstOrDefault(p => p.code == model.fCode);
                            if (temp != null)
                            {
                                lock (gridinfo.StockDataCollection)
                                {
                                    gridinfo.StockDataCollection.Remove(stockInfo);
                                }
                            }
                        }
                    }
                    //4.0 清除自定义策略的明细中的数据

                    foreach (StrategyDetailDef sdd in model.selfList)
                    {
                        // Matches details by Contains on strategySelfDetailList, so only entries
                        // equal to this strategy's own detail objects are removed.
                        if (strategySelfDetailList.Contains(sdd))
                        {
                            lock (strategySelfDetailList)
                            {
                                strategySelfDetailList.Remove(sdd);
                            }
                        }
                    } 
                    // Removing the strategy last keeps it findable by key until every dependent
                    // entry is gone.
                    strategySelfDefineList.Remove(model);
                }
            }
            catch (Exception exp)
            {
                this.logException(exp);
            }
        }
        #endregion

        /// <summary>
        /// 装载数据
        /// </summary>
        public void loadSelfDefineDataList()
        {
            // Both lists are emptied before the path is resolved. When the folder or the file is
            // missing, the result is an empty strategy set rather than stale entries.
            // strategyMaxKeyId is not reset; loading can only raise it.
            try
            {
                strategySelfDefineList.Clear();
                strategySelfDetailList.Clear();

                String dataFilePath = "";
                if (InnerLoginFlag)
                {
                    dataFilePath = SelfDefineStrategyFile.Substring(0, SelfDefineStrategyFile.LastIndexOf("\\") + 1) + currentUserInner + "\\";
                }
                else
                {
                    dataFilePath = SelfDefineStrategyFile.Substring(0, SelfDefineStrategyFile.LastIndexOf("\\") + 1) + currentUser + "\\";
                }
                // A missing user folder means nothing was ever saved, so the folder is created and
                // loading stops.
                if (!Directory.Exists(dataFilePath))
                {
                    Directory.CreateDirectory(dataFilePath);
                    return;
                }
                // The same path rule as saveSelfDefineDataList: the folder part, plus the user
                // name, plus the original file name.
                String fileName = dataFilePath + SelfDefineStrategyFile.Substring(SelfDefineStrategyFile.LastIndexOf("\\") + 1); 


                this.loadSelfDefineDataList(fileName);
            }
            catch (Exception exp)
            {
                this.logException(exp);
            }
        }

        /// <summary>
        /// 装载数据
        /// </summary>
        public void loadSelfDefineDataList(string fileName)
        {
            try
            {
                // Called directly with a missing file, this returns without touching the lists;
                // only the parameterless overload clears them.
                if (!File.Exists(fileName))
                {
                    return;
                }

                exceptionMsgLog.log(LogLevel.IMPORTANT, ">>loadSelfDefineDataList:" + fileName);
                XmlDocument doc = new XmlDocument();
                // With XmlResolver null, the document loads without resolving external DTDs or
                // entities.
                doc.XmlResolver = null;
                doc.Load(@fileName);
                // If the root is not Strategys, root is null and the next line throws. The catch
                // logs it and nothing is loaded.
                XmlNode root = doc.SelectSingleNode("Strategys");//查找<Strategys> 
                System.Xml.XmlNodeList strategyNodeList = root.ChildNodes;//获取Strategys的节点列表
                foreach (XmlNode node in strategyNodeList)//遍历<Strategys>的节点列表
                {
                    StrategyCombination StrategyModel = new StrategyCombination();
                    System.Xml.XmlElement xe = (System.Xml.XmlElement)node;
                    int i = 0;
                    System.Xml.XmlNodeList contractNodeList = xe.ChildNodes;
                    // Fields are read by position in the order saveSelfDefineDataList writes them.
                    // A missing required node makes Item return null, and the InnerText access
                    // throws, which ends the whole load.
                    StrategyModel.fKeyId = contractNodeList.Item(i++).InnerText;
                    // Restores the id counter. A key with at least three underscore parts has its
                    // last part parsed. For "u1_C_9000_d_0012", 12 replaces a strategyMaxKeyId of
                    // 7, so the next getStrategyId yields 13.
                    String[] keyStrs = StrategyModel.fKeyId.Split('_');
                    if (keyStrs.Length >= 3)
                    {
                        int sKeyId = Utils.PaseInt(keyStrs[keyStrs.Length - 1]);
                        if (sKeyId > strategyMaxKeyId)
                        {
                            strategyMaxKeyId = sKeyId;
                        }
                    }
                    StrategyModel.fName = contractNodeList.Item(i++).InnerText;
                    StrategyModel.fCode = contractNodeList.Item(i++).InnerText;
                    StrategyModel.priceType = contractNodeList.Item(i++).InnerText;
                    StrategyModel.priceTypeDetailType = contractNodeList.Item(i++).InnerText;
                    StrategyModel.priceError = contractNodeList.Item(i++).InnerText;
                    StrategyModel.priceCal = contractNodeList.Item(i++).InnerText;
                    StrategyModel.sNewPrice = contractNodeList.Item(i++).InnerText;
                    StrategyModel.sBuyPrice = contractNodeList.Item(i++).InnerText;
                    StrategyModel.sSalePrice = contractNodeList.Item(i++).InnerText;
                    StrategyModel.sBuyNum = contractNodeList.Item(i++).InnerText;
                    StrategyModel.sSaleNum = contractNodeList.Item(i++).InnerText;
                    StrategyModel.sYClosePrice = contractNodeList.Item(i++).InnerText;
                    StrategyModel.contractDate = contractNodeList.Item(i++).InnerText;
                    StrategyModel.minNum = Utils.PaseInt(contractNodeList.Item(i++).InnerText);
                    StrategyModel.price = contractNodeList.Item(i++).InnerText;
                    StrategyModel.minChangePrice = Utils.PaseDecimal(contractNodeList.Item(i++).InnerText);
                    StrategyModel.lastTradeDate = contractNodeList.Item(i++).InnerText;
                    StrategyModel.dotLen = Utils.PaseInt(contractNodeList.Item(i++).InnerText);
                    StrategyModel.priceParam_bijia = Utils.PaseDecimal(contractNodeList.Item(i++).InnerText);
                    StrategyModel.priceParam_chajia = Utils.PaseDecimal(contractNodeList.Item(i++).InnerText);
                    StrategyModel.maxNum = Utils.PaseInt(contractNodeList.Item(i++).InnerText);
                    // Optional fields: "Count > i + 1" requires at least two nodes left, the field
                    // itself and the trailing Contracts. After the 22 fixed fields i is 22. A file
                    // with 23 children skips all seven fields and takes Item(22) as Contracts; a
                    // full file has 30 children. Only a trailing run of these fields can be
                    // missing.
                    if (contractNodeList.Count > i + 1)
                    {
                        StrategyModel.priceOriginal = contractNodeList.Item(i++).InnerText;
                    }
                    if (contractNodeList.Count > i + 1)
                    {
                        StrategyModel.manualZhuiDanBeyondNum = contractNodeList.Item(i++).InnerText;
                    }
                    if (contractNodeList.Count > i + 1)
                    {
                        StrategyModel.manualPingZhuDongBeyondNum = contractNodeList.Item(i++).InnerText;
                    }
                    if (contractNodeList.Count > i + 1)
                    {
                        StrategyModel.beidongPriceCalType = contractNodeList.Item(i++).InnerText;
                    }
                    if (contractNodeList.Count > i + 1)
                    {
                        StrategyModel.autoCancelZhuDong = contractNodeList.Item(i++).InnerText;
                    }
                    if (contractNodeList.Count > i + 1)
                    {
                        StrategyModel.autoCancelCeLue = contractNodeList.Item(i++).InnerText;
                    }
                    if (contractNodeList.Count > i + 1)
                    {
                        StrategyModel.danTuiVoiceNotice = contractNodeList.Item(i++).InnerText;
                    }
                    // The node right after the last field read is taken as Contracts. The cast
                    // throws if anything else sits there.
                    xe = (System.Xml.XmlElement)contractNodeList.Item(i++);
                    //遍历品种节点
                    contractNodeList = xe.ChildNodes;
                    // Each Contract has 27 required fields, from indexNo to mainRange, leaving ci
                    // at 27, followed by up to six optional ones read in order.
                    foreach (XmlNode cnode in contractNodeList)//遍历<Contracts>的节点列表
                    {
                        System.Xml.XmlElement cxe = (System.Xml.XmlElement)cnode;
                        System.Xml.XmlNodeList clist = cxe.ChildNodes;
                        int ci = 0;
                        StrategyDetailDef detailModel = new StrategyDetailDef();
                        detailModel.indexNo = clist.Item(ci++).InnerText;
                        detailModel.code = clist.Item(ci++).InnerText;
                        detailModel.codeName = clist.Item(ci++).InnerText;
                        detailModel.codeHandler = clist.Item(ci++).InnerText;
                        detailModel.SaleBuy = clist.Item(ci++).InnerText;
                        detailModel.orderType = clist.Item(ci++).InnerText;
                        detailModel.orderIf = clist.Item(ci++).InnerText;
                        detailModel.otherMedth = clist.Item(ci++).InnerText;
                        detailModel.newPrice = clist.Item(ci++).InnerText;
                        detailModel.buyPrice = clist.Item(ci++).InnerText;
                        detailModel.salePrice = clist.Item(ci++).InnerText;
                        detailModel.buyNum = clist.Item(ci++).InnerText;
                        detailModel.saleNum = clist.Item(ci++).InnerText;
                        detailModel.yClosePrice = clist.Item(ci++).InnerText;
                        detailModel.quantity = Utils.PaseDecimal(clist.Item(ci++).InnerText);
                        detailModel.fKeyId = clist.Item(ci++).InnerText;
                        detailModel.strategyNo = clist.Item(ci++).InnerText;
                        detailModel.orderMethod = clist.Item(ci++).InnerText;
                        detailModel.priceTolerance = Utils.PaseInt(clist.Item(ci++).InnerText);
                        detailModel.priceParam = Utils.PaseDecimal(clist.Item(ci++).InnerText);
                        detailModel.SuportQuantity = Utils.PaseInt(clist.Item(ci++).InnerText);
                        detailModel.MinMove = Utils.PaseInt(clist.Item(ci++).InnerText);
                        detailModel.TimerOrder = Utils.PaseInt(clist.Item(ci++).InnerText);
                        detailModel.ZhiSunOrder = Utils.PaseInt(clist.Item(ci++).InnerText);
                        detailModel.TimerPingCang = Utils.PaseInt(clist.Item(ci++).InnerText);
                        detailModel.safeDeep = Utils.PaseInt(clist.Item(ci++).InnerText);
                        detailModel.mainRange = Utils.PaseInt(clist.Item(ci++).InnerText);
                        // Here the check is "Count >= ci + 1", meaning only that the node exists,
                        // because no trailing sibling follows the fields. When the node is absent,
                        // the "5" default applies only if TimerOrder is above zero.
                        if (clist.Count >= (ci + 1))
                        {
                            detailModel.TimerOrderBeyondNum = clist.Item(ci++).InnerText;
                        }
                        else
                        {
                            if (detailModel.TimerOrder > 0)
                            {
                                detailModel.TimerOrderBeyondNum = "5";
                            }
                        }
                        // A missing TimerPingCangBeyondNum defaults to "5" only when TimerPingCang
                        // is above zero; otherwise it keeps the model's own value.
                        if (clist.Count >= (ci + 1))
                        {
                            detailModel.TimerPingCangBeyondNum = clist.Item(ci++).InnerText;
                        }
                        else
                        {
                            if (detailModel.TimerPingCang > 0)
                            {
                                detailModel.TimerPingCangBeyondNum = "5";
                            }
                        }
                        // A missing ZhiSunOrderBeyondNum defaults to "5" only when ZhiSunOrder is
                        // above zero.
                        if (clist.Count >= (ci + 1))
                        {
                            detailModel.ZhiSunOrderBeyondNum = clist.Item(ci++).InnerText;
                        }
                        else
                        {
                            if (detailModel.ZhiSunOrder > 0)
                            {
                                detailModel.ZhiSunOrderBeyondNum = "5";
                            }
                        }
                        // TimerOrderPrice has no fallback. When it is absent it keeps the model
                        // default, and that value then decides the two defaults below.
                        if (clist.Count >= (ci + 1))
                        {
                            detailModel.TimerOrderPrice = Utils.PaseInt(clist.Item(ci++).InnerText);
                        }
                        // Example: a Contract with 31 children reads TimerOrderPrice at index 30,
                        // leaving ci at 31. Count 31 is below 32, so both of the following fields
                        // become "1" if TimerOrderPrice is above zero.
                        if (clist.Count >= (ci + 1))
                        {
                            detailModel.TimerOrderPriceBeyondNum = clist.Item(ci++).InnerText;
                        }
                        else
                        {
                            if (detailModel.TimerOrderPrice > 0)
                            {
                                detailModel.TimerOrderPriceBeyondNum = "1";
                            }
                        }
                        if (clist.Count >= (ci + 1))
                        {
                            detailModel.TimerOrderPriceTriggerNum = clist.Item(ci++).InnerText;
                        }
                        else
                        {
                            if (detailModel.TimerOrderPrice > 0)
                            {
                                detailModel.TimerOrderPriceTriggerNum = "1";
                            }
                        }
                        // Each detail goes both into its strategy's selfList and into the flat
                        // strategySelfDetailList. This happens before the duplicate check below,
                        // so it happens even for a strategy that is then skipped.
                        StrategyModel.selfList.Add(detailModel);
                        //加入到自定义策略明细列表中去
                        strategySelfDetailList.Add(detailModel);
                    }
                    // The first strategy for each fCode wins and later ones with the same code are
                    // dropped. Only kept strategies are passed to generateHeyueInfoByStrategyInfo.
                    if (strategySelfDefineList.FirstOrDefault(p => p.fCode == StrategyModel.fCode) == null)
                    {
                        strategySelfDefineList.Add(StrategyModel);
                        generateHeyueInfoByStrategyInfo(StrategyModel);
                    }
                }
            }
            catch (Exception exp)
            {
                // A failure midway keeps the strategies and details added so far and drops the
                // rest of the file.
                this.logException(exp);
            }
        }

        #region 委托操作简写
        /// <summary>
        /// 获取某个对象中对应的那一行数据DataGridRow
        /// </summary>
        /// <param name="dg">委托操作的DataGrid</param>
        /// <param name="itemData">委托单中的一条</param>
        /// <returns></returns>
        public DataGridRow getDataGridRowByItemData(DataGrid dg,Object itemData)
        {
            // ContainerFromItem returns null for an item whose row has not been generated, for
            // example a virtualized row off screen. Callers must handle null as well as the null
            // inputs checked first.
            try
            {
                if (dg == null || itemData == null)return null;
                return dg.ItemContainerGenerator.ContainerFromItem(itemData) as System.Windows.Controls.DataGridRow;
            }
            catch (Exception exp)
            {
                this.logException(exp);
                return null;
            }
        }

        public void showOrCloseAllDetailInfo(bool isShow)
        {
            try
            {
                // Only rows that currently have a container and whose item's localNo starts with
                // the strategy-order prefix are changed. Other rows keep their details state. An
                // item that is not a WeiTuoInfo gives null from the cast, and the resulting
                // exception stops the loop.
                for (int i = 0; i < dataGrid_WeiTuo.Items.Count; i++)
                {
                    DataGridRow currentRow = getDataGridRowByItemData(dataGrid_WeiTuo, dataGrid_WeiTuo.Items[i]);
                    if (currentRow != null)
                    {
                        if ((dataGrid_WeiTuo.Items[i] as WeiTuoInfo).localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                        {
                            // Dispatcher.Invoke runs the change synchronously on the UI thread
                            // before the loop goes on to the next item.
                            this.Dispatcher.Invoke(() =>
                            {
                                ShowRowDetailInfo(currentRow, isShow);
                            });
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }

        public void ShowRowDetailInfo(DataGridRow row, Boolean isShow)
        {
            try
            {
                // DetailsVisibility is set to Visible or Collapsed, never Hidden, so collapsed
                // details take up no row height.
                if (row == null) return;
                if (isShow)
                {
                    row.DetailsVisibility = Visibility.Visible;
                }
                else
                {
                    row.DetailsVisibility = Visibility.Collapsed;
                }
            }
            catch (Exception exp)
            {
                logException(exp);
            }
        }
        #endregion
    }
}
