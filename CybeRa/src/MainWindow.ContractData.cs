/*
 * Turns the server's startup replies into the window's in-memory contract, exchange and version
 * state, and drives the startup load as a chain of requests. do_ReceiveVersionData decides whether
 * an update is optional or required, and otherwise calls do_loadData. do_ReceiveExchangeData fills
 * JiaoYiSuoList and requests GETTCONTRACT. do_ReceiveContractData buffers batches in
 * tmpContractDataList until a reply whose systemCode is "0" (or an empty one) arrives, then files
 * them and requests GETSTRATEGY. That reply is filed the same way before GETSTRATEGYDETAIL is
 * requested, and the detail reply leads to CURRENCYLIST. Entries are keyed by code across
 * contractList, heyueList, heyueDataDic and marketDataDic, and the add-or-update helpers keep
 * these aligned by changing existing objects in place rather than replacing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CommonClassLib;
using System.Collections.ObjectModel;
using System.Net.Sockets;
using System.IO;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Diagnostics;
using ICSharpCode.SharpZipLib.Zip;
using ClassLibrarySocket;
using CommonFunction;
using CybeRa.common;


namespace CybeRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        //登录窗口类
        public Login login;
        //内盘登录窗口类
        public LoginInner loginInner;
        //加载数据窗口类
        public LoadData loadDataWin;

        //系统是否有新版本信息
        public bool hasNewVersion = false;
        //更新信息
        public string updateMsg = "";

        #region 全局自动赋值属性

        //交易所列表
        public ObservableCollection<JiaoYiSuoInfo> JiaoYiSuoList = new ObservableCollection<JiaoYiSuoInfo>();//对服务器传回的记录对象进行处理后的对象

        #endregion

        #region 更新合约的信息

        /// <summary>
        /// Copies the server-supplied fields of newContract onto oldContract one by one, so the
        /// object already held in contractList stays the same reference while its values change.
        /// Callers find oldContract by matching code, so the code assignment leaves it unchanged in
        /// practice. A field added to UseContract must also be added here, or updates will keep the
        /// old value.
        /// </summary>
        public void updateContractInfo(UseContract oldContract, UseContract newContract)
        {
            try
            {


                oldContract.code = newContract.code;
                oldContract.CommodityFCurrencyNo = newContract.CommodityFCurrencyNo;
                oldContract.CommodityFName = newContract.CommodityFName;
                oldContract.ContractFName = newContract.ContractFName;
                oldContract.CurrencyFName = newContract.CurrencyFName;
                oldContract.FCommodityNo = newContract.FCommodityNo;
                oldContract.FCommodityType = newContract.FCommodityType;
                oldContract.FContractNo = newContract.FContractNo;
                oldContract.FCriticalMinChangedPrice = newContract.FCriticalMinChangedPrice;
                oldContract.FCriticalPrice = newContract.FCriticalPrice;
                oldContract.FDotNum = newContract.FDotNum;
                oldContract.FDotNum_Carry = newContract.FDotNum_Carry;
                oldContract.FExchangeNo = newContract.FExchangeNo;
                oldContract.FFeeMoney = newContract.FFeeMoney;
                oldContract.FFeePercent = newContract.FFeePercent;
                oldContract.FFirstNoticeDay = newContract.FFirstNoticeDay;
                oldContract.FFreezenMoney = newContract.FFreezenMoney;
                oldContract.FFreezenPercent = newContract.FFreezenPercent;
                oldContract.FLastTradeDay = newContract.FLastTradeDay;
                oldContract.FLastUpdateDay = newContract.FLastUpdateDay;
                oldContract.FLowerTick = newContract.FLowerTick;
                oldContract.FName = newContract.FName;
                oldContract.FPrice = newContract.FPrice;
                oldContract.FPriceStrike = newContract.FPriceStrike;
                oldContract.FProductDot = newContract.FProductDot;
                oldContract.FProductDotStrike = newContract.FProductDotStrike;
                oldContract.FTradeMonth = newContract.FTradeMonth;
                oldContract.FUpperTick = newContract.FUpperTick;
                oldContract.FUpperTick_Carry = newContract.FUpperTick_Carry;
                oldContract.FUpperTickStrike = newContract.FUpperTickStrike;
                oldContract.FExchange2 = newContract.FExchange2;
                oldContract.FOptionCommodityNo = newContract.FOptionCommodityNo;
                oldContract.FOptionContractNo = newContract.FOptionContractNo;
                oldContract.FOptionMonth = newContract.FOptionMonth;
                oldContract.FOptionStrikePrice = newContract.FOptionStrikePrice;
                oldContract.FOptionType = newContract.FOptionType;
                oldContract.FOptionStyle = newContract.FOptionStyle;
            }
            catch (Exception ex)
            {
                // An exception, for example from a null argument, is only logged; any fields
                // copied before the failure stay copied.
                logException(ex);
            }
        }

        #endregion

        #region 处理合约数据

        /// <summary>
        /// Handles one reply to the GETTCONTRACT request. Each batch is appended to
        /// tmpContractDataList, and while systemCode differs from "0" the next batch is requested
        /// and the method returns. The filtering below therefore runs once, over the whole buffer,
        /// when the closing reply arrives. Option contracts go to contractOptionList and the rest
        /// go through addOrUpdateContractAndHeyueInfoByUseContract, after which GETSTRATEGY is
        /// requested.
        /// </summary>
        void do_ReceiveContractData(NetInfo obj)
        {
            try
            {

                List<CommonClassLib.UseContract> tmpList = null;
                try
                {
                    // The property list from UseContract.MyPropToString tells the parser which
                    // UseContract property each field of obj.infoT fills.
                    tmpList = CommonFunction.CommonFunction.ObjectListFromString<CommonClassLib.UseContract>(UseContract.MyPropToString(), obj.infoT);
                }
                catch (Exception ex)
                {
                    // On a parse failure the load is aborted through do_loaddata_exception and
                    // tmpList stays null, so the check below treats the reply as an empty batch.
                    do_loaddata_exception("网络不畅导致合约数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);
                    logException(ex);
                }

                if (tmpList != null && tmpList.Count > 0)
                {
                    // The buffer persists across replies and is only cleared after the final pass
                    // below, so every batch received before processing is included.
                    tmpContractDataList.AddRange(tmpList);
                    if (loadDataWin != null)
                    {
                        // Dispatcher.Invoke runs the update on the loading window's thread and
                        // waits for it. The running total, for example 3000 after three batches of
                        // 1000, shows progress across batches.
                        this.loadDataWin.Dispatcher.Invoke(new Action(() => loadDataWin.textBox_loadInfo.Content = "开始加载合约数据，初次加载可能会比较慢，已加载" + tmpContractDataList.Count + "条..."), null);
                    }
                    // Any systemCode other than "0" leads to another batch request carrying that
                    // code, and processing waits. Only a reply with "0", or an empty or unparsable
                    // one, reaches the code below.
                    if (obj.systemCode != "0")
                    {
                        SendHeYueData(false, obj.systemCode);
                        return;
                    }
                }
                this.errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "总共接收服务器合约数据：" + tmpContractDataList.Count + "条");


                // The lists are created here if they are still null, so the loop below can always
                // add to them.
                if (contractList == null)
                {
                    contractList = new ObservableCollection<UseContract>();
                }
                if (heyueList == null)
                {
                    heyueList = new ObservableCollection<HeYueInfo>();
                }
                // Counts contracts for which Utils.isInnerContractNew is true. The count is only
                // logged, and it includes contracts that are later dropped as expired.
                int innerContractCount = 0;
                if (tmpContractDataList != null && tmpContractDataList.Count > 0)
                {
                    for (int i = 0; i < tmpContractDataList.Count; i++)
                    {
                        CommonClassLib.UseContract tmp = tmpContractDataList[i];
                        if (tmp == null)
                        {
                            continue;
                        }

                        // Codes ending in Constants.MAIN_CONTRACT_END are skipped entirely, so no
                        // list or dictionary gets an entry for them.
                        if (tmp.code.EndsWith(Constants.MAIN_CONTRACT_END))
                        {
                            continue;
                        }
                        // When UseUpperInnerContractFlag is set, contracts reported by
                        // Utils.isInnerContractNew are dropped here, before they are counted, so
                        // innerContractCount stays 0 in that mode.
                        if (UseUpperInnerContractFlag)
                        {
                            if (Utils.isInnerContractNew(tmp.FExchangeNo))
                            {
                                continue;
                            }
                        }

                        if (Utils.isInnerContractNew(tmp.FExchangeNo))
                        {
                            innerContractCount ++;
                        }
                        //最后交易日早于当前交易日期的合约，不加载
                        if (tmp.FLastTradeDay == null || tmp.FLastTradeDay.CompareTo(TradeDateTime.tradeDate) < 0)
                        {
                            // This is a plain string comparison against TradeDateTime.tradeDate,
                            // so both values need the same fixed-width date layout for string
                            // order to match date order. A null last trade day also drops the
                            // contract, while one equal to the trade date is kept.
                            continue;
                        }
                        if (tmp.FCommodityType == "O")//过滤第三方期权合约
                        {
                            // The option strike is parsed, rounded with ChinaRound to FDotNum
                            // decimal places and written back as text. With FDotNum 2, for
                            // example, the stored strike has two decimals. Options handled here
                            // never enter contractList, heyueList or heyueDataDic.
                            tmp.FOptionStrikePrice = CommonClassLib.CommonFunction.ChinaRound(CommonFunction.CommonFunction.PaseDecimal(tmp.FOptionStrikePrice), tmp.FDotNum).ToString();
                            this.contractOptionList.Add(tmp);
                        }
                        else
                        {
                            // Non-option contracts are merged by code, so a code seen twice in the
                            // buffer updates the first entry instead of duplicating it.
                            addOrUpdateContractAndHeyueInfoByUseContract(tmp);
                        }
                    }
                    // Emptying the buffer lets a later load start from zero. It runs only after
                    // every buffered entry has been filed.
                    tmpContractDataList.Clear(); //清除缓存的合约记录

                }

                // Builds search keywords as code, a full-width colon and name for every entry now
                // in heyueList, not only for those filed from this reply.
                foreach (HeYueInfo hy in this.heyueList)
                {
                    Constants.glstKeyWords.Add(hy.code + "：" + hy.name);
                }

                // isOptionContractLoaded is set here only when no file exists at
                // HeYueAllListFileOption; otherwise it is left as it was.
                if (!System.IO.File.Exists(this.HeYueAllListFileOption))
                {
                    this.isOptionContractLoaded = true;
                }
                this.errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "总共接收服务器内盘合约数据：" + innerContractCount + "条");
                DateTime now = DateTime.Now;
                // begintime has to be a TimeSpan measured in ticks from the same origin as
                // DateTime.Now.Ticks, so the difference is the elapsed load time. For example, a
                // begintime taken 12.5 s earlier logs 12.5.
                TimeSpan tss = new TimeSpan(now.Ticks).Subtract(begintime);
                double totalSeconds = tss.TotalSeconds;
                this.errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "加载服务器合约数据总共用时：" + totalSeconds + "秒");
                //处理完成，请求第二个数据值
                do_RequestLoadData(CommandCode.GETSTRATEGY, false);
            }
            catch (Exception ex)
            {
                // A failure anywhere in filtering or filing aborts the load, and GETSTRATEGY is
                // then not requested.
                do_loaddata_exception("合约数据处理异常！系统将自动退出，请重新登录系统！", true, true, true);
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                return;
            }
        }

        /// <summary>
        /// 更新数据列表和对应的字典表
        /// </summary>
        /// <param name="tmp"></param>
        /// <param name="addCommodityFlag"></param>
        public void addOrUpdateContractAndHeyueAndStockInfoByUseContract(UseContract tmp,bool addCommodityFlag)
        {
            // Merges one contract by code into all in-memory views. A code missing from
            // heyueDataDic is appended to contractList, may be added to commodityList, gets a new
            // HeYueInfo, and gets a new StockInfo when marketDataDic has none for it. A known code
            // instead has its UseContract, HeYueInfo and StockInfo updated in place. heyueDataDic
            // is the deciding index, so it must stay in step with contractList.
            try
            {
                if (!heyueDataDic.ContainsKey(tmp.code))
                {
                    contractList.Add(tmp);
                    if (addCommodityFlag)
                    {
                        // commodityList keeps only the first contract seen for each FCommodityNo
                        // and FExchangeNo pair; later contracts of the same pair are not added.
                        // The lock keeps the check and the add together.
                        lock (commodityList)
                        {
                            if (commodityList.FirstOrDefault(p => p.FCommodityNo == tmp.FCommodityNo && p.FExchangeNo == tmp.FExchangeNo) == null)
                            {//新的品种
                                commodityList.Add(tmp);
                                // isZuoYouModel decides whether comboBox_Jiaoyisuo2 or
                                // comboBox_Jiaoyisuo is consulted. The new commodity is added to
                                // comboxCommodityList only while that box's selected JiaoYiSuoInfo
                                // has the contract's FExchangeNo as its code.
                                if (isZuoYouModel)
                                {
                                    // Invoke runs on the UI thread and waits, so
                                    // comboxCommodityList is changed before the lock on
                                    // commodityList is released.
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        if (comboBox_Jiaoyisuo2.SelectedItem != null && (comboBox_Jiaoyisuo2.SelectedItem as JiaoYiSuoInfo).code == tmp.FExchangeNo)
                                        {
                                            comboxCommodityList.Add(tmp);
                                        }
                                    }));
                                }
                                else
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        if (comboBox_Jiaoyisuo.SelectedItem != null && (comboBox_Jiaoyisuo.SelectedItem as JiaoYiSuoInfo).code == tmp.FExchangeNo)
                                        {
                                            comboxCommodityList.Add(tmp);
                                        }
                                    }));
                                }
                            }
                        }
                    }


                    HeYueInfo hy = generateHeyuInfoByContractInfo(tmp);

                    // heyueList and heyueDataDic receive the same HeYueInfo object, so a later
                    // in-place update is seen through both.
                    heyueList.Add(hy);
                    // The entry is keyed by hy.code, which equals tmp.code, so the ContainsKey
                    // check above finds it next time.
                    heyueDataDic.TryAdd(hy.code, hy);

                    StockInfo stockInfo = null;
                    // An existing marketDataDic entry under this code is left untouched in this
                    // branch; a StockInfo is built only when none exists.
                    if (!marketDataDic.ContainsKey(tmp.code))
                    {
                        stockInfo = generateStockInfoByHeyueInfo(hy);
                        marketDataDic.TryAdd(tmp.code, stockInfo);
                        StockDataList.Add(stockInfo);
                        // For contracts where Utils.isInnerContractNew is true, the same StockInfo
                        // object is also indexed in marketDataDicInnerKey under the code from
                        // Utils.changeInnerContractNoFromZdToUp. Lookups by either code therefore
                        // reach one instance.
                        if (Utils.isInnerContractNew(stockInfo.jiaoyisuo))
                        {
                            string newInnerCode = Utils.changeInnerContractNoFromZdToUp(stockInfo.code,stockInfo.jiaoyisuo);
                            this.marketDataDicInnerKey.TryAdd(newInnerCode, stockInfo);
                        }
                    }
                }
                else
                {
                    UseContract oldContract = null;
                    // Only the lookup holds the lock on contractList; the in-place update that
                    // follows does not.
                    lock (contractList)
                    {
                        oldContract = contractList.FirstOrDefault(p => p.code == tmp.code);
                    }
                    if (oldContract != null)
                    {
                        updateContractInfo(oldContract, tmp);
                    }
                    // The StockInfo is refreshed only when a HeYueInfo was found, because
                    // updateStockInfoByHeyueInfo takes its values from hy.
                    HeYueInfo hy = getHeyueInfoByCode(tmp.code);
                    if (hy != null)
                    {
                        updateHeyuInfoByContractInfo(hy, tmp);
                        
                        StockInfo stockInfo = getStockInfoByCode(tmp.code);
                        if (stockInfo != null)
                        {
                            updateStockInfoByHeyueInfo(hy, stockInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged without rethrowing, so the caller carries on.
                logException(ex);
            }
        }

        /// <summary>
        /// 更新数据列表和对应的字典表
        /// </summary>
        /// <param name="tmp"></param>
        public void addOrUpdateContractAndHeyueInfoByUseContract(UseContract tmp)
        {
            // Performs the same merge by code as
            // addOrUpdateContractAndHeyueAndStockInfoByUseContract, limited to contractList,
            // heyueList and heyueDataDic, with no commodityList, combo box or StockInfo work.
            // do_ReceiveContractData uses it for each non-option contract.
            try
            {
                if (!heyueDataDic.ContainsKey(tmp.code))
                {
                    contractList.Add(tmp);

                    HeYueInfo hy = generateHeyuInfoByContractInfo(tmp);

                    heyueList.Add(hy);
                    heyueDataDic.TryAdd(hy.code, hy);
                }
                else
                {
                    UseContract oldContract = null;
                    lock (contractList)
                    {
                        oldContract = contractList.FirstOrDefault(p => p.code == tmp.code);
                    }
                    if (oldContract != null)
                    {
                        updateContractInfo(oldContract, tmp);
                    }
                    HeYueInfo hy = getHeyueInfoByCode(tmp.code);
                    if (hy != null)
                    {
                        updateHeyuInfoByContractInfo(hy, tmp);

                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #endregion


        #region 处理组合策略数据

        /// <summary>
        /// Handles the GETSTRATEGY reply, which uses the UseContract layout, and files each entry
        /// by code into contractList, heyueList and heyueDataDic, just as plain contracts are
        /// filed. There is no batching, expiry filter or option split here. When filing is done it
        /// requests GETSTRATEGYDETAIL, the next step of the load chain.
        /// </summary>
        void do_ReceiveStrategyData(NetInfo obj)
        {
            try
            {
                this.errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, ">>>开始处理接收的策略数据。。。");
                List<CommonClassLib.UseContract> tmpList = null;
                try
                {
                    tmpList = CommonFunction.CommonFunction.ObjectListFromString<CommonClassLib.UseContract>(UseContract.MyPropToString(), obj.infoT);
                }
                catch (Exception ex)
                {
                    // After a parse failure tmpList stays null, the filing loop is skipped, and
                    // the load is aborted through do_loaddata_exception.
                    do_loaddata_exception("网络不畅导致策略数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);
                    logException(ex);
                }
                this.errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, ">>>策略数据解析完成。。。");

                if (contractList == null)
                {
                    contractList = new ObservableCollection<UseContract>();
                }
                if (heyueList == null)
                {
                    heyueList = new ObservableCollection<HeYueInfo>();
                }

                if (tmpList != null && tmpList.Count > 0)
                {
                    for (int i = 0; i < tmpList.Count; i++)
                    {
                        CommonClassLib.UseContract tmp = tmpList[i];
                        if (tmp == null)
                        {
                            continue;
                        }
                        // Main-contract codes are ignored here, as they are in
                        // do_ReceiveContractData.
                        if (tmp.code.EndsWith(Constants.MAIN_CONTRACT_END))
                        {
                            continue;
                        }
                        // These entries share heyueDataDic with contracts, so an entry whose code
                        // matches an already-filed contract updates that contract's objects
                        // instead of adding new ones.
                        if (!heyueDataDic.ContainsKey(tmp.code))
                        {
                            contractList.Add(tmp);

                            HeYueInfo hy = generateHeyuInfoByContractInfo(tmp);

                            heyueList.Add(hy);
                            heyueDataDic.TryAdd(hy.code, hy);
                        }
                        else
                        {
                            UseContract oldContract = contractList.FirstOrDefault(p => p.code == tmp.code);
                            updateContractInfo(oldContract, tmp);
                            HeYueInfo hy = getHeyueInfoByCode(tmp.code);
                            if (hy != null)
                            {
                                updateHeyuInfoByContractInfo(hy, tmp);
                            }
                        }
                    }
                }
                this.errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "总共接收组合策略数据：" + tmpList.Count + "条");
                //处理完成，请求第三个数据值
                do_RequestLoadData(CommandCode.GETSTRATEGYDETAIL, false);
            }
            catch (Exception ex)
            {
                // A failure here means GETSTRATEGYDETAIL is not requested.
                do_loaddata_exception("策略数据处理异常！系统将自动退出，请重新登录系统！", true, true, true);
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Builds a HeYueInfo from a UseContract. Numeric fields become strings, FCommodityType is
        /// mapped through Utils.getProductTypeByCode, and oldClose is FPrice formatted to dotLength
        /// decimals by Utils.getFormatMoney_DotLenOld. If any step throws, the exception is logged
        /// and null is returned.
        /// </summary>
        public HeYueInfo generateHeyuInfoByContractInfo(UseContract tmp)
        {
            try
            {
                HeYueInfo hy = new HeYueInfo();
                hy.code = tmp.code;
                hy.jiaoyisuo_code = tmp.FExchangeNo;
                hy.jiaoyisuo_name = tmp.FName;
                hy.minPriceChange = tmp.FUpperTick.ToString();
                hy.name = tmp.ContractFName;
                hy.productCode = tmp.FCommodityNo;
                hy.productDot = tmp.FProductDot.ToString();

                hy.productType = Utils.getProductTypeByCode(Utils.nvl(tmp.FCommodityType));

                hy.currencyNo = tmp.CommodityFCurrencyNo;
                hy.currencyName = tmp.CurrencyFName;
                hy.dotLength = tmp.FDotNum;
                hy.dotLength_Carry = tmp.FDotNum_Carry;
                // dotLength is assigned just above, so oldClose uses the contract's own FDotNum.
                hy.oldClose = Utils.getFormatMoney_DotLenOld(tmp.FPrice.ToString(), hy.dotLength);
                hy.unit = tmp.FLowerTick;
                hy.FExpireDay = tmp.FTradeMonth;//"20140204";
                // For LME, a trade month of exactly eight characters is passed through
                // Utils.getDateDisplay. Other lengths and other exchanges keep the raw value.
                if (tmp.FExchangeNo == "LME" && Utils.nvl(tmp.FTradeMonth).Length == 8)
                {
                    hy.FExpireDay = Utils.getDateDisplay(hy.FExpireDay);
                }
                hy.FFirstNoticeDay = tmp.FFirstNoticeDay;
                hy.freezenPercent = tmp.FFreezenPercent.ToString();
                hy.freezenMoney = tmp.FFreezenMoney.ToString();
                hy.feeMoney = tmp.FFeeMoney.ToString();
                hy.feePercent = tmp.FFeePercent.ToString();

                hy.FPriceStrike = tmp.FPriceStrike;
                hy.FProductDotStrike = tmp.FProductDotStrike;
                hy.FUpperTickStrike = tmp.FUpperTickStrike;
                hy.FLastTradeDay = tmp.FLastTradeDay;
                hy.FLastUpdateDay = tmp.FLastUpdateDay;
                hy.FCriticalPrice = tmp.FCriticalPrice;
                hy.FCriticalMinChangedPrice = tmp.FCriticalMinChangedPrice;
                hy.jiaoyisuo_code2 =tmp.FExchange2;
                // Trim is applied only when Utils.isNull returns false for the value.
                if (!Utils.isNull(hy.jiaoyisuo_code2))
                {
                    hy.jiaoyisuo_code2 = hy.jiaoyisuo_code2.Trim();
                }
                hy.FOptionCommodityNo = tmp.FOptionCommodityNo;
                hy.FOptionContractNo = tmp.FOptionContractNo;
                //获取期权月份
                if (tmp.FCommodityType == "O" && !Utils.isNull(tmp.FOptionMonth))
                {
                    // The option month source depends on the exchange. KRX takes FOptionMonth as
                    // it is; other exchanges take the first space-separated token of FContractNo,
                    // so "1406 C 3000" gives "1406". Non-options, and options without
                    // FOptionMonth, leave FOptionMonth unset.
                    if (tmp.FExchangeNo == "KRX")
                    {
                        hy.FOptionMonth = tmp.FOptionMonth;
                    }
                    else
                    {
                        hy.FOptionMonth = tmp.FContractNo.Split(' ')[0];
                    }
                }
                hy.FOptionStrikePrice = tmp.FOptionStrikePrice;
                hy.FOptionType = tmp.FOptionType;
                hy.FOptionStyle = tmp.FOptionStyle;
                return hy;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Refreshes an existing HeYueInfo from a UseContract with the same field mapping as
        /// generateHeyuInfoByContractInfo, so references already held to tmp2 see the new values.
        /// FOptionStyle is the one field that method sets and this one does not. FOptionMonth keeps
        /// its old value unless the option condition below holds.
        /// </summary>
        void updateHeyuInfoByContractInfo(HeYueInfo tmp2, UseContract tmp)
        {
            try
            {
                tmp2.code = tmp.code;
                tmp2.jiaoyisuo_code = tmp.FExchangeNo;
                tmp2.jiaoyisuo_name = tmp.FName;
                tmp2.minPriceChange = tmp.FUpperTick.ToString();
                tmp2.name = tmp.ContractFName;
                tmp2.productCode = tmp.FCommodityNo;
                tmp2.productDot = tmp.FProductDot.ToString();

                tmp2.productType = Utils.getProductTypeByCode(Utils.nvl(tmp.FCommodityType));

                tmp2.currencyNo = tmp.CommodityFCurrencyNo;
                tmp2.currencyName = tmp.CurrencyFName;
                tmp2.dotLength = tmp.FDotNum;
                tmp2.dotLength_Carry = tmp.FDotNum_Carry;
                // tmp2.dotLength is reassigned just above, so oldClose follows any change in
                // FDotNum.
                tmp2.oldClose = Utils.getFormatMoney_DotLenOld(tmp.FPrice.ToString(), tmp2.dotLength);
                tmp2.unit = tmp.FLowerTick;
                tmp2.FExpireDay = tmp.FTradeMonth;//"20140204";
                if (tmp.FExchangeNo == "LME" && Utils.nvl(tmp.FTradeMonth).Length == 8)
                {
                    tmp2.FExpireDay = Utils.getDateDisplay(tmp2.FExpireDay);
                }
                tmp2.FFirstNoticeDay = tmp.FFirstNoticeDay;
                tmp2.freezenPercent = tmp.FFreezenPercent.ToString();
                tmp2.freezenMoney = tmp.FFreezenMoney.ToString();
                tmp2.feeMoney = tmp.FFeeMoney.ToString();
                tmp2.feePercent = tmp.FFeePercent.ToString();

                tmp2.FPriceStrike = tmp.FPriceStrike;
                tmp2.FProductDotStrike = tmp.FProductDotStrike;
                tmp2.FUpperTickStrike = tmp.FUpperTickStrike;
                tmp2.FLastTradeDay = tmp.FLastTradeDay;
                tmp2.FLastUpdateDay = tmp.FLastUpdateDay;
                tmp2.FCriticalPrice = tmp.FCriticalPrice;
                tmp2.FCriticalMinChangedPrice = tmp.FCriticalMinChangedPrice;
                tmp2.jiaoyisuo_code2 = tmp.FExchange2;
                if (!Utils.isNull(tmp2.jiaoyisuo_code2))
                {
                    tmp2.jiaoyisuo_code2 = tmp2.jiaoyisuo_code2.Trim();
                }
                tmp2.FOptionCommodityNo = tmp.FOptionCommodityNo;
                tmp2.FOptionContractNo = tmp.FOptionContractNo;
                //获取期权月份
                if (tmp.FCommodityType == "O" && !Utils.isNull(tmp.FOptionMonth))
                {
                    // For KRX the month is taken as sent by the server in FOptionMonth.
                    if (tmp.FExchangeNo == "KRX")
                    {
                        tmp2.FOptionMonth = tmp.FOptionMonth;
                    }
                    else
                    {
                        tmp2.FOptionMonth = tmp.FContractNo.Split(' ')[0];
                    }
                }
                tmp2.FOptionStrikePrice = tmp.FOptionStrikePrice;
                tmp2.FOptionType = tmp.FOptionType;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #endregion

        #region 处理组合策略明细数据

        /// <summary>
        /// Handles the GETSTRATEGYDETAIL reply. Each entry's Direct and Model codes are mapped
        /// through Utils, and its ContractNo is prefixed with CommodityNo, before the entry is kept
        /// in startegyDetailList. When that list is filled, CURRENCYLIST is requested.
        /// </summary>
        void do_ReceiveStrategyDetailData(NetInfo obj)
        {
            try
            {
                List<CommonClassLib.StartegyDetailInfo> tmpList = null;
                try
                {
                    tmpList = CommonFunction.CommonFunction.ObjectListFromString<CommonClassLib.StartegyDetailInfo>(StartegyDetailInfo.MyPropToString(), obj.infoT);
                }
                catch (Exception ex)
                {
                    do_loaddata_exception("网络不畅导致策略明细数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);
                    logException(ex);
                }
                if (startegyDetailList == null)
                {
                    startegyDetailList = new List<StartegyDetailInfo>();
                }
                // An early return here also skips the CURRENCYLIST request below, so the load
                // chain continues only from the first reply that finds the list empty.
                if (startegyDetailList.Count > 0)
                {
                    //如果前面已经接收过数据，则不再加入了
                    return;
                }
                if (tmpList != null && tmpList.Count > 0)
                {
                    for (int i = 0; i < tmpList.Count; i++)
                    {
                        CommonClassLib.StartegyDetailInfo tmp = tmpList[i];
                        if (tmp == null)
                        {
                            continue;
                        }
                        //转换买卖方向和模式
                        tmp.Direct = Utils.getBuySaleByCode(tmp.Direct);
                        // For example, CommodityNo "CL" and ContractNo "1406" give "CL1406".
                        tmp.ContractNo = tmp.CommodityNo + tmp.ContractNo;
                        tmp.Model = Utils.getModalByCode(tmp.Model);

                        startegyDetailList.Add(tmp);
                    }
                }

                this.errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "总共接收组合策略明细数据：" + tmpList.Count + "条");
                //处理完成，请求第四个数据值
                do_RequestLoadData(CommandCode.CURRENCYLIST, false);//发币种
            }
            catch (Exception ex)
            {
                do_loaddata_exception("策略明细数据处理异常！系统将自动退出，请重新登录系统！", true, true, true);
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                return;
            }
        }
        
        #endregion

        #region 处理交易所数据

        /// <summary>
        /// Handles the exchange list reply, which starts the contract part of the load. Each
        /// Exchange becomes a JiaoYiSuoInfo with the same code and name. Two extra entries named by
        /// Constants.STARTEGY_NAME and Constants.KUAQI_NAME are then appended, so a filled list
        /// ends with them. A reply that finds the list already filled is ignored.
        /// </summary>
        void do_ReceiveExchangeData(NetInfo obj)
        {
            try
            {
                if (JiaoYiSuoList == null)
                {
                    JiaoYiSuoList = new ObservableCollection<JiaoYiSuoInfo>();
                }
                // Returning here also avoids sending the contract request a second time.
                if (JiaoYiSuoList.Count > 0)
                {
                    return;
                }
                List<CommonClassLib.Exchange> exReceiveList = null;
                //解析接收到的数据
                try
                {
                    exReceiveList = CommonFunction.CommonFunction.ObjectListFromString<CommonClassLib.Exchange>(Exchange.MyPropToString(), obj.infoT);
                }
                catch (Exception ex)
                {
                    do_loaddata_exception("网络不畅导致交易所数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);
                    logException(ex);
                }

                this.errorMsgLog.log(CommonClassLib.LogLevel.IMPORTANT, "接收的交易所数量：" + exReceiveList.Count);
                //将交易所数据转换到相应的数据对象列表中
                for (int i = 0; i < exReceiveList.Count; i++)
                {
                    Exchange exp = exReceiveList[i];
                    //生成系统使用的交易所数据对象
                    JiaoYiSuoInfo hyer = new JiaoYiSuoInfo();
                    hyer.code = exp.FExchangeNo;
                    hyer.name = exp.FName;
                    JiaoYiSuoList.Add(hyer);


                }
                // These two entries are added whether or not any exchange arrived.
                JiaoYiSuoInfo startegyerHy = new JiaoYiSuoInfo();
                startegyerHy.code = Constants.STARTEGY_NAME;
                startegyerHy.name = Constants.STARTEGY_NAME;
                JiaoYiSuoList.Add(startegyerHy);

                JiaoYiSuoInfo kuaqiHy = new JiaoYiSuoInfo();
                kuaqiHy.code = Constants.KUAQI_NAME;
                kuaqiHy.name = Constants.KUAQI_NAME;
                JiaoYiSuoList.Add(kuaqiHy);
                //如果交易所数据接收成功，则开始接收合约数据
                if (exReceiveList.Count > 0)
                {
                    if (loadDataWin != null)
                    {
                        this.loadDataWin.Dispatcher.Invoke(new Action(() => loadDataWin.textBox_loadInfo.Content = "开始加载合约数据，初次加载可能会比较慢..."), null);
                    }
                    do_RequestLoadData(CommandCode.GETTCONTRACT, false);//发合约

                }
                else
                {
                    // With no exchanges received, the load is aborted on this window's thread, and
                    // unlike the other calls the last argument is false.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        do_loaddata_exception("交易所数据加载失败！系统将自动退出，请重新登录系统！", true, true, false);
                    }));
                }
            }
            catch (Exception ex)
            {
                do_loaddata_exception("交易所数据处理异常！系统将自动退出，请重新登录系统！", true, true, true);
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                return;
            }
        }

        #endregion

        #region 处理最新的版本数据

        /// <summary>
        /// Handles the version reply and decides on this window's thread whether to offer an
        /// update, require one, or go straight to do_loadData. The local version is the
        /// "Version"/"No" entry read from serversetConfig. updateType is 1 for an identical
        /// version, 2 for a different one that is not too old, and 3 when the local version is
        /// empty or below verInfo.MustVersion. A manual check only reports through a login window,
        /// while an automatic check continues the load unless an update is required.
        /// </summary>
        void do_ReceiveVersionData(NetInfo obj)
        {
            try
            {
                CommonClassLib.VersionInfo verInfo = new CommonClassLib.VersionInfo();
                try
                {
                    // On a parse failure the load is aborted, and verInfo keeps the values it had
                    // before MyReadString.
                    verInfo.MyReadString(obj.infoT);
                }
                catch (Exception ex)
                {
                    do_loaddata_exception("网络不畅导致版本数据加载异常！系统将自动退出，请重新登录系统！", true, true, true);
                    logException(ex);
                }
                // This is set after the parse attempt, whatever the outcome.
                versionDataLoaded = true;

                // The working directory is read here, outside the UI callback, and is used to look
                // for update2.exe.
                String selfDir = System.IO.Directory.GetCurrentDirectory();
                string versionLocal = Utils.getIniValue("Version", "No", this.serversetConfig);

                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, obj.infoT + ";versionLocal=" + versionLocal + ";" + CanUpdateVersionFlag);

                // Invoke waits for the UI thread, so everything below, including the update
                // dialogs, runs there, and this handler returns only after the decision has been
                // made.
                this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            //客户端版本号和服务器版本号比拼
                            int updateType = 0;//默认不更新
                            string updateMsg = "";

                            // update2.exe must exist in the working directory. When it is missing
                            // it is downloaded, and if that fails the user is told the system is
                            // unusable and the window is closed after exitNoNoticeFlag is set.
                            if (!System.IO.File.Exists(selfDir + "\\update2.exe"))
                            {
                                if (this.downloadUpdateProgram())
                                {
                                }
                                else
                                {
                                    login.updateNoticeFail("系统文件缺失，您的系统已无法使用，请重新安装系统！");
                                    this.exitNoNoticeFlag = true;
                                    this.Close();
                                }
                            }

                            // An empty local version counts as too old and requires an update
                            // (type 3).
                            if (Utils.isNull(versionLocal))
                            {
                                updateType = 3;
                                updateMsg = "您当前的版本过旧，必须更新才能继续使用本系统，您确定要更新吗？";
                            }
                            else
                            {
                                // Only an exact string match with verInfo.version means nothing to
                                // update. Any difference, even a local version above the server's,
                                // becomes at least type 2.
                                if (versionLocal == verInfo.version)
                                {
                                    updateType = 1;
                                }
                                else
                                {
                                    //判断本系统是否属于当前程序版本过旧
                                    bool isVersionOld = false;
                                    if (!Utils.isNull(verInfo.MustVersion))
                                    {
                                        // Compares versionLocal with MustVersion part by part as
                                        // integers via Utils.PaseInt, up to the longer length, and
                                        // the first differing part decides. For example, 1.2.3
                                        // against 1.3 is old (2 < 3), and 1.2 against 1.2.1 is old
                                        // because the local version runs out first. 1.2.1 against
                                        // 1.2 is not old, and neither is 1.10 against 1.9, because
                                        // 10 > 9.
                                        string[] verNo = versionLocal.Split('.');
                                        string[] verNo2 = Utils.nvl(verInfo.MustVersion).Split('.');
                                        int count = verNo.Length;
                                        if (verNo2.Length > count)
                                        {
                                            count = verNo2.Length;
                                        }
                                        for (int i = 0; i < count; i++)
                                        {
                                            if (verNo2.Length > i && verNo.Length > i)//都有数据了
                                            {
                                                if (Utils.PaseInt(verNo[i]) < Utils.PaseInt(verNo2[i]))
                                                {
                                                    isVersionOld = true;
                                                    break;
                                                }
                                                else if (Utils.PaseInt(verNo[i]) > Utils.PaseInt(verNo2[i]))
                                                {
                                                    break;
                                                }
                                            }
                                            else if (verNo2.Length <= i && verNo.Length > i)//必须版本没有数据了
                                            {
                                                break;
                                            }
                                            else if (verNo2.Length > i && !(verNo.Length > i))////当前版本没有数据了
                                            {
                                                isVersionOld = true;
                                                break;
                                            }

                                        }
                                    }

                                    if (isVersionOld)
                                    {
                                        updateType = 3;//必须更新
                                        updateMsg = "您当前的版本过旧，必须更新才能继续使用本系统，您确定要更新吗？";
                                    }
                                    else
                                    {
                                        updateType = 2;//可以选择更新
                                        updateMsg = "本系统有新的版本发布，当前版本还能正常使用，您是否需要更新？";
                                    }

                                }
                            }
                            // lastVersion is recorded for both manual and automatic checks, before
                            // any dialog is shown.
                            this.lastVersion = verInfo.version;
                            if (onCheckUpdateFlag)//如果本次是手动检查更新
                            {
                                // InnerLoginFlag picks which window shows the dialogs, loginInner
                                // or login; the two branches otherwise carry the same logic.
                                if (InnerLoginFlag)
                                {
                                    if (updateType == 2)
                                    {
                                        string tmp = "您当前的版本号为：" + versionLocal + "\r\n" +
                                            "系统最新的版本号为：" + verInfo.version + "\r\n\r\n" +
                                            "您要更新为最新版本吗？";
                                        // A true result from updateNotice starts
                                        // doUpdateVersion(true); on false nothing else happens in
                                        // this manual check.
                                        bool isYes = this.loginInner.updateNotice(tmp);
                                        if (isYes)
                                        {
                                            this.doUpdateVersion(true);
                                        }
                                    }
                                    else if (updateType == 3)
                                    {
                                        string tmp = "您当前的版本号为：" + versionLocal + "\r\n" +
                                            "系统最新的版本号为：" + verInfo.version + "\r\n\r\n" +
                                            "您必须要更新到新版本才能继续使用本系统，您确定要更新吗？";
                                        bool isYes = this.loginInner.updateNotice(tmp);
                                        if (isYes)
                                        {
                                            this.doUpdateVersion(true);
                                        }
                                    }
                                    else
                                    {
                                        // A matching version ends here, with the message passed
                                        // through loginInner's setreceivetextboxcallback on its
                                        // own dispatcher.
                                        this.loginInner.Dispatcher.Invoke(this.loginInner.setreceivetextboxcallback, "您当前版本已经是最新的，无须更新！");
                                    }
                                }
                                else
                                {
                                    if (updateType == 2)
                                    {
                                        string tmp = "您当前的版本号为：" + versionLocal + "\r\n" +
                                            "系统最新的版本号为：" + verInfo.version + "\r\n\r\n" +
                                            "您要更新为最新版本吗？";
                                        bool isYes = this.login.updateNotice(tmp);
                                        if (isYes)
                                        {
                                            this.doUpdateVersion(true);
                                        }
                                    }
                                    else if (updateType == 3)
                                    {
                                        string tmp = "您当前的版本号为：" + versionLocal + "\r\n" +
                                            "系统最新的版本号为：" + verInfo.version + "\r\n\r\n" +
                                            "您必须要更新到新版本才能继续使用本系统，您确定要更新吗？";
                                        bool isYes = this.login.updateNotice(tmp);
                                        if (isYes)
                                        {
                                            this.doUpdateVersion(true);
                                        }
                                    }
                                    else
                                    {
                                        this.login.Dispatcher.Invoke(this.login.setreceivetextboxcallback, "您当前版本已经是最新的，无须更新！");
                                    }
                                }
                            }
                            else//如果是自动检查更新 
                            {
                                // When CanUpdateVersionFlag is false, the version result is
                                // ignored and do_loadData runs.
                                if (!CanUpdateVersionFlag)
                                {
                                    do_loadData();//如果不允许更新版本，则直接加载主界面
                                }
                                else
                                {
                                    bool doLoadData = true;
                                    if (InnerLoginFlag)
                                    {
                                        // A type 2 result is only recorded in hasNewVersion and
                                        // updateMsg, and the load goes on.
                                        if (updateType == 2)
                                        {
                                            this.hasNewVersion = true;
                                            this.updateMsg = updateMsg;
                                        }
                                        else if (updateType == 3)
                                        {
                                            // For a required update the user is asked, and
                                            // whatever the result, return leaves the UI callback
                                            // without reaching do_loadData.
                                            bool isYes = this.loginInner.updateNotice(updateMsg);
                                            if (isYes)
                                            {
                                                doLoadData = false;
                                                this.doUpdateVersion(true);
                                            }
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        if (updateType == 2)
                                        {
                                            this.hasNewVersion = true;
                                            this.updateMsg = updateMsg;
                                        }
                                        else if (updateType == 3)
                                        {
                                            bool isYes = this.login.updateNotice(updateMsg);
                                            if (isYes)
                                            {
                                                doLoadData = false;
                                                this.doUpdateVersion(true);
                                            }
                                            return;
                                        }
                                    }
                                    // This is reached for type 1 or type 2 results, and
                                    // do_loadData then continues the startup load.
                                    if (doLoadData)
                                    {
                                        do_loadData();
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors inside the UI callback are only logged. They do not reach the
                            // outer catch, so they do not abort the load through
                            // do_loaddata_exception.
                            logException(ex);
                        }

                    }));
            }
            catch (Exception ex)
            {
                // This covers failures before the UI callback, such as reading the local version
                // from serversetConfig.
                do_loaddata_exception("版本数据处理异常！系统将自动退出，请重新登录系统！", true, true, true);
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                return;
            }
        }

        #endregion
    }
}
