/*
 * Answers requests from a spreadsheet link (market data subscriptions, position queries, error and
 * success replies) through sendMsgToExcel. It also loads contract definitions from local text
 * files into the shared contract, heyue, stock, commodity and exchange collections that the market
 * views read. Inner contracts are parsed from comma-separated lines by fixed column position.
 * Local and option contracts are parsed by UseContract.MyReadString, and any whose last trade day
 * is before TradeDateTime.tradeDate are dropped. Option loading caches the file lines, sets
 * isOptionContractLoaded on each normal exit path, and then rewrites the option file from
 * contractList. The remaining methods build the WinForms quote grid, message grid and chart forms
 * hosted inside WPF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.IO;

using WFAClient;



using CybeRa.common;
using CybeRa.bean;
using MessageBox = System.Windows.MessageBox;





using CommonClassLib;




using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.Windows.Controls.Primitives;

using System.Net.Sockets;

using System.Drawing;

using System.Drawing.Printing;
using System.Printing;

using System.Windows.Resources;

using System.Windows.Xps;
using VisualBrush = System.Windows.Media.VisualBrush;




using ICSharpCode.SharpZipLib.Zip;

using ClassLibraryGlobalValue;

using System.Security.Cryptography;

using System.Windows.Shell;


using Microsoft.Win32;


using System.Management;

using System.Xml.Serialization;

using CybeRa;
using System.Windows.Media.TextFormatting;

/// <summary>
/// 行情相关
/// </summary>
namespace CybeRa
{
    public partial class MainWindow
    {
        //### excel行情相关 ###
        
        /// <summary>
        /// excel行情接收
        /// </summary>
        /// <param name="marketStr"></param>
        public void doExcelMarket(String marketStr)
        {
            // The request is expected as "prefix@code1,code2,..."; only the part after '@' is
            // read, and the prefix is ignored.
            try
            {
                String errorMsg  = "";
                // A bare MARKET01 code with nothing after it clears the Excel futures request
                // string and returns without sending anything or replying.
                if (marketStr==CommandCode.MARKET01)
                {
                    currMarketRequestStr_Excel="";

                    return;
                }
                // For example, "X@CL2407,GC2408" splits into two parts and is handled. A string
                // with no '@' or with several '@' falls to the else branch and gets a format error
                // reply.
                string[] arr = marketStr.Split('@');
                if (arr.Length == 2)
                {
                    int i = 1;
                    String contractsNo = arr[i++];
                    // An empty code list after '@' returns silently, with no reply and with the
                    // stored request strings left as they were.
                    if (Utils.isNull(contractsNo))
                    {
                        return;
                    }
                    String marketRequestStr = "";
                    String marketOptionRequestStr = "";

                    // Each code must resolve through getHeyueInfoByCode. The first unknown code
                    // aborts the whole request, so codes already processed in this loop are
                    // neither stored nor sent.
                    String[] heyueArr = contractsNo.Split(',');
                    for (int j = 0; j < heyueArr.Length; j++)
                    {
                        String heyueCode = heyueArr[j];


                        HeYueInfo heyue = getHeyueInfoByCode(heyueCode);

                        if (heyue == null)
                        {
                            errorMsg = "接收的excel行情请求数据合约不正确！";
                            receivedLog.log(LogLevel.IMPORTANT, marketStr);
                            doExcelRequestError(CommandCode.MARKET01, errorMsg);
                            return;
                        }

                        // Each entry becomes "exchange,code". addMarketString routes it by
                        // productType into either the futures or the option request string; both
                        // are passed by ref, so they grow across the loop.
                        string tmp = heyue.jiaoyisuo_code + "," + heyueCode;
                        addMarketString(heyue.productType, tmp, ref marketRequestStr, ref marketOptionRequestStr);

                        

                    }
                    // The new strings replace the previous Excel requests outright rather than
                    // merging with them.
                    currMarketRequestStr_Excel = marketRequestStr;
                    currMarketRequestStr_Excel_Option = marketOptionRequestStr;

                    // Both strings are added to the requested list before the connection check, so
                    // they are recorded even when nothing is sent or an error is returned below.
                    addMarketToRequestedListByRequestString(currMarketRequestStr_Excel);
                    addMarketToRequestedListByRequestString(currMarketRequestStr_Excel_Option);

                    // Only the connection whose exchangeCode is "CME" is checked. If it is missing
                    // or not in the OK state, the else branch replies with an error, although the
                    // request strings above are already stored.
                    TcpConnectionObj clientCME = marketConnectionList.FirstOrDefault(p => p.exchangeCode == "CME");

                    if (clientCME != null && clientCME.connection_status == Constants.TRADE_NETSTATUS_OK )
                    {
                        NetInfo tmpClassInfo = new NetInfo();
                        tmpClassInfo.code = CommandCode.MARKET01;

                        tmpClassInfo.infoT = marketRequestStr;
                        // The NetInfo built here is reused for the option request below, so code
                        // and todayCanUse stay the same for both sends.
                        tmpClassInfo.todayCanUse = "+";
                        if (!Utils.isNull(tmpClassInfo.infoT))
                        {
                            // The request is sent only if it does not already appear as whole
                            // ';'-delimited entries of currMarketRequestStr. Padding both sides
                            // with ';' blocks partial matches: with a current string of
                            // "CME,CL;CME,GC", a request of "CME,GC" matches and is skipped, but
                            // "CME,G" does not match.
                            if ((";" + currMarketRequestStr + ";").IndexOf(";" + marketRequestStr + ";") < 0)
                            {
                                // The request is logged only when SendData reports success; a
                                // failed send is neither logged nor reported to Excel.
                                if (clientCME.SendData(tmpClassInfo))
                                {
                                    requestInfoLog.log(LogLevel.IMPORTANT, tmpClassInfo.MyToString());
                                }
                            }
                        }

                        
                        // Option subscriptions need both option flags, a non-empty Excel option
                        // string and an option server connection; if any is missing, the option
                        // part is skipped without a reply.
                        if (canTradeOptionFlag && OptionMarketFlag)
                        {
                            if (!Utils.isNull(currMarketRequestStr_Excel_Option))
                            {
                                if (null != marketOptionServerConnectionObj)
                                {
                                    // This is the same whole-entry duplicate check, made against
                                    // currMarketRequestStr_Option. On a miss, only infoT is
                                    // swapped before sending.
                                    if ((";" + currMarketRequestStr_Option + ";").IndexOf(";" + marketOptionRequestStr + ";") < 0)
                                    {
                                        tmpClassInfo.infoT = marketOptionRequestStr;
                                        if (marketOptionServerConnectionObj.SendData(tmpClassInfo))
                                        {
                                            requestInfoLog.log(LogLevel.IMPORTANT, tmpClassInfo.MyToString());
                                        }
                                    }
                                }
                            }

                        }
                        

                    }
                    else
                    {
                        errorMsg = "market server connect fail";
                        receivedLog.log(LogLevel.IMPORTANT, marketStr);
                        doExcelRequestError(CommandCode.MARKET01, errorMsg);
                        return;
                    }
                }
                else
                {
                    errorMsg = "接收的excel行情请求数据格式不正确！";
                    receivedLog.log(LogLevel.IMPORTANT, marketStr);
                    doExcelRequestError(CommandCode.MARKET01, errorMsg);
                    return;
                }
                



            }
            catch (Exception ex)
            {
                // An exception is logged and swallowed, so Excel receives no reply for this
                // request.
                logException(ex);
            }
        }

        /// <summary>
        /// excel请求持仓信息处理
        /// </summary>
        /// <param name="holdStr"></param>
        public void doExcelHoldList(String holdStr)
        {
            // Builds one reply from both position lists. Each record is a set of '@'-separated
            // fields, and records are joined with '&'.
            try
            {
                String content = "";
                // The '&' is written before every record except the first. Because content carries
                // over into the second loop, inner records are also joined to outer ones.
                for (var i = 0; i < ChiCangDataList.Count; i++)
                {
                    if (content != "")
                    {
                        content = content + "&";
                    }

                    ChiCangInfo holdInfo = ChiCangDataList[i];

                    // If a position's code has no heyue entry, the field reads below throw into
                    // the catch, which logs the exception and sends no reply at all.
                    HeYueInfo heyue = this.getHeyueInfoByCode(holdInfo.code);

                    content = content + holdInfo.jiaoyisuo_code;
                    content = content + "@" + heyue.productCode;
                    content = content + "@" + heyue.code;
                    content = content + "@" + Utils.getBuySaleByName(holdInfo.buySale);
                    // The quantity comes from the side that matches buySale: totalHoldBuyNumber
                    // for buy positions and totalHoldSaleNumber for every other value. Two fixed
                    // literal fields follow.
                    if (holdInfo.buySale == Constants.TRADE_BUYSALE_BUY)
                    {
                        content = content + "@" + holdInfo.totalHoldBuyNumber; 
                    }
                    else
                    {
                        content = content + "@" + holdInfo.totalHoldSaleNumber; 
                    }
                    content = content + "@" + "今仓"; 
                    
                    content = content + "@" + "外盘";
                }

                for (var i = 0; i < holdDataListInner.Count; i++)
                {
                    if (content != "")
                    {
                        content = content + "&";
                    }

                    // Inner positions write buySale, holdNum and holdType as stored, with no name
                    // conversion, and then end with a different fixed marker than outer positions.
                    HoldInfoInner holdInfo = holdDataListInner[i];

                    HeYueInfo heyue = this.getHeyueInfoByCode(holdInfo.code);

                    content = content + holdInfo.jiaoyisuo_code;
                    content = content + "@" + heyue.productCode;
                    content = content + "@" + heyue.code;
                    content = content + "@" + holdInfo.buySale;
                    content = content + "@" + holdInfo.holdNum;
                    content = content + "@" + holdInfo.holdType;
                    
                    content = content + "@" + "内盘";
                }

                // With no positions in either list, the reply is just OPENSEARCH followed by "@".
                this.sendMsgToExcel(CommandCode.OPENSEARCH + "@" + content);
            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }


        /// <summary>
        /// excel请求响应错误
        /// </summary>
        /// <param name="commandCode"></param>
        /// <param name="msg"></param>
        public void doExcelRequestError(String commandCode, String msg)
        {
            // The commandCode argument is not part of the reply; every error goes out as
            // ERR_COMMON_0002 + "@" + msg.
            try
            {
                this.sendMsgToExcel(ErrorCode.ERR_COMMON_0002+"@"+msg);
            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }

        /// <summary>
        /// excel请求响应成功
        /// </summary>
        /// <param name="commandCode"></param>
        /// <param name="msg"></param>
        public void doExcelRequestSuccess(String commandCode, String msg)
        {
            // This is the same reply shape as the error path, with ErrorCode.SUCCESS as the
            // prefix.
            try
            {
                this.sendMsgToExcel(ErrorCode.SUCCESS + "@" + msg);
            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }


        //### excel行情相关 ###



        //### 合约相关 ###

        //数据加载相关
        /// <summary>
        /// 加载内盘合约数据
        /// </summary>
        /// <param name="fileName"></param>
        public void loadInnerContractData(String fileName)
        {
            // A missing file or null file content returns quietly, with no log entry and no
            // display refresh.
            try
            {
                if (!File.Exists(fileName))
                {
                    return;
                }

                String filePath = fileName;
                String[] arrTemp = Utils.getFileContent(filePath);
                if (arrTemp == null)
                {
                    return;
                }

                List<UseContract> contractTempList = new List<UseContract>();
                int dataCount = 0;
                // Reading starts at index 1, which skips the header line. Fields are taken by
                // position, and a line needs at least 24 comma-separated fields. A blank or short
                // line throws inside this loop, and the outer catch then ends the whole load,
                // including the display refresh.
                for (int i = 1; i < arrTemp.Length; i++)
                {

                    String line = arrTemp[i].Trim();



                    String[] arr = line.Split(',');

                    UseContract uc = new UseContract();

                    int index = 0;
                    uc.FExchangeNo = arr[index++];
                    uc.code = arr[index++];
                    uc.FUpperTick = Utils.PaseDecimal(arr[index++]);
                    uc.ContractFName = arr[index++];
                    uc.code = arr[index++];
                    uc.FCommodityNo = arr[index++];
                    uc.FCommodityType = arr[index++];
                    uc.FTradeMonth = arr[index++];


                    String FTradeMonthSub = Utils.nvl(arr[index++]);
                    // The sub-month is left-padded to two digits and appended. For example, "2024"
                    // with "6" becomes "202406", while "11" is appended as is.
                    uc.FTradeMonth = uc.FTradeMonth + (FTradeMonthSub.Length == 1 ? "0" + FTradeMonthSub : FTradeMonthSub);


                    String PriceType = arr[index++];
                    String _FPrice = arr[index++];
                    String _FCurPrice = arr[index++];
                    String FLastSettlePrice = arr[index++];
                    String FProductPriceDot = arr[index++];
                    // The product dot value is the price-dot field multiplied by the upper tick.
                    // For example, 10 × 0.2 gives 2.
                    uc.FProductDot = Utils.PaseDecimal(FProductPriceDot) * uc.FUpperTick;

                    uc.FLastUpdateDay = arr[index++];

                    String FZkcontractno = arr[index++];


                    uc.FLastTradeDay = arr[index++];
                    uc.FTradeMonth = arr[index++];

                    String CFCommodityPriceDot = arr[index++];
                    String CFCommodityTickDot = arr[index++];
                    String CFCommodityPriorPrice = arr[index++];
                    String fFee_F5 = arr[index++];
                    String fFee_P5 = arr[index++];
                    uc.FFreezenPercent = Utils.PaseDecimal(arr[index++]);

                    // Every contract from this file is given a fixed RMB currency, whatever the
                    // file contains.
                    uc.CommodityFCurrencyNo = "RMB";
                    uc.CurrencyFName = "人民币";

                    // Replace removes every occurrence of the commodity code, not only a leading
                    // one. For example, code "rb2410" with commodity "rb" gives contract number
                    // "2410", and that number is then stripped from the contract name to leave the
                    // commodity name.
                    uc.FContractNo = uc.code.Replace(uc.FCommodityNo, "");
                    if (!Utils.isNull(uc.FContractNo))
                    {
                        uc.CommodityFName = uc.ContractFName.Replace(uc.FContractNo, "");
                    }
                    else
                    {
                        uc.CommodityFName = uc.ContractFName;
                    }

                    


                    // FDotNum counts the characters after the decimal point in FUpperTick's text
                    // form. For example, 0.2 gives 1, 0.05 gives 2, and 5 gives 0.
                    uc.FDotNum = 0;
                    if (uc.FUpperTick.ToString().IndexOf(".") >= 0)
                    {
                        uc.FDotNum = uc.FUpperTick.ToString().Substring(uc.FUpperTick.ToString().IndexOf(".") + 1).Length;

                    }
                    // FLowerTick becomes 10 raised to FDotNum: 1 gives 10, 2 gives 100, and 0
                    // leaves it at 1.
                    uc.FLowerTick = 1;
                    for (int j = 0; j < uc.FDotNum; j++)
                    {
                        uc.FLowerTick = uc.FLowerTick * 10;
                    }
                  


                    uc.FName = uc.FExchangeNo ;



                    UseContract tmp = null;
                    
                    // contractList is locked for the code lookup and again, separately, for the
                    // add; matching is by code alone.
                    lock (contractList)
                    {
                        tmp = contractList.FirstOrDefault(p => p.code == uc.code);
                    }

                    // A new code is added to every collection below. A known code is updated in
                    // place in the else branch instead.
                    if (tmp == null)
                    {
                        lock (contractList)
                        {
                            contractList.Add(uc);
                        }

                        // The keyword entry has the form code + "：" + contract name, using a
                        // full-width colon.
                        Constants.glstKeyWords.Add(uc.code + "：" + uc.ContractFName); ;

                        // An exchange is registered once per FExchangeNo. The combo-box copy is
                        // added through Dispatcher.Invoke, which runs it on the UI thread and
                        // blocks until it finishes, and it uses the exchange code as its name.
                        if (JiaoYiSuoList.FirstOrDefault(p => p.code == uc.FExchangeNo) == null)
                        {
                            JiaoYiSuoInfo jyInfo = new JiaoYiSuoInfo();
                            jyInfo.code = uc.FExchangeNo;
                            jyInfo.name = uc.FName;

                            JiaoYiSuoList.Add(jyInfo);



                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                JiaoYiSuoInfo jy2 = new JiaoYiSuoInfo();
                                jy2.code = uc.FExchangeNo;
                                jy2.name = uc.FExchangeNo ;

                                comboxJiaoYiSuoList.Add(jy2);


                            }));

                        }

                        //临时存储商品信息



                        lock (commodityList)
                        {
                            // commodityList keeps only the first contract seen for each commodity
                            // and exchange pair.
                            if (uc != null)
                                if (commodityList.FirstOrDefault(p => p.FCommodityNo == uc.FCommodityNo && p.FExchangeNo == uc.FExchangeNo) == null)
                                {
                                    commodityList.Add(uc);
                                }
                        }


                        // The heyue record goes into both heyueList and heyueDataDic. TryAdd
                        // leaves any existing dictionary entry under the same code unchanged.
                        HeYueInfo heyueInfo = generateHeyuInfoByContractInfo(uc);

                        heyueList.Add(heyueInfo);
                        heyueDataDic.TryAdd(heyueInfo.code, heyueInfo);

                        // A stock record is added only when generateStockInfoByHeyueInfo returns
                        // one. dataCount counts only these, so the logged total excludes updates
                        // and contracts without a stock record.
                        StockInfo stockInfo = generateStockInfoByHeyueInfo(heyueInfo);
                        if (stockInfo != null)
                        {
                            StockDataList.Add(stockInfo);
                            marketDataDic.TryAdd(uc.code, stockInfo);
                            dataCount++;

                        }

                    }
                    else
                    {
                        // A known code is updated in order: contract, then heyue, then stock. The
                        // stock record is refreshed only when a heyue entry exists for the code.
                        updateContractInfo(tmp, uc);
                        HeYueInfo tmpHeyue = getHeyueInfoByCode(uc.code);
                        if (tmpHeyue != null)
                        {
                            updateHeyuInfoByContractInfo(tmpHeyue, uc);

                            StockInfo tmpStock = getStockInfoByCode(uc.code);
                            if (tmpStock != null)
                            {
                                updateStockInfoByHeyueInfo(tmpHeyue, tmpStock);
                            }
                        }
                    }

                }
                errorMsgLog.log(LogLevel.IMPORTANT, "总共加载内盘合约数据：" + dataCount + "条");

                //添加到页面上的列表中
                if (arrTemp.Length > 0 && canTradeInnerFlag)
                {
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        loadMarketDataDisplay_DCE();
                        loadMarketDataDisplay_CZCE();
                        loadMarketDataDisplay_SHFE();
                        loadMarketDataDisplay_CFFEX();
                    }));
                }

              
                if (!InnerLoginFlag)
                {
                    this.Dispatcher.Invoke(new Action(delegate
                    {

                        loadMarketDataDisplay_SelfDefine();
                        loadMarketDataDisplay_SelfDefine2();
                    }));
                }

            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }

        /// <summary>
        /// 加载本地合约信息
        /// </summary>
        /// <param name="fileName"></param>
        public void loadLocalContractData(String fileName)
        {
            // Uses the same guards as the inner loader, but each line after the header is parsed
            // by UseContract.MyReadString instead of by column position.
            try
            {
                DateTime t1 = DateTime.Now;



                if (!File.Exists(fileName))
                {
                    return;
                }

                String filePath = fileName;


                    
                
                String[] arrTemp = Utils.getFileContent(filePath);
                if (arrTemp == null)
                {
                    return;
                }

                int dataCount = 0;

                for (int i = 1; i < arrTemp.Length; i++)
                {
                    String line = arrTemp[i].Trim();

                    UseContract uc = new UseContract();
                    uc.MyReadString(line);


                    // Inner-exchange contracts are skipped from this file while
                    // UseUpperInnerContractFlag is set.
                    if (Utils.isInnerContractNew(uc.FExchangeNo) && UseUpperInnerContractFlag)
                    {
                        continue;
                    }

                    // This is a string comparison, so it orders dates only when both sides share
                    // one fixed-width format. A last trade day equal to the trade date is kept; an
                    // earlier one is skipped.
                    int cmp = uc.FLastTradeDay.CompareTo(TradeDateTime.tradeDate);
                    if (cmp < 0)
                    {
                        continue;
                    }


                    // Unlike the inner loader, this path does not refresh any grid after adding
                    // contracts.
                    addOrUpdateContractAndHeyueInfoByUseContract(uc);
                }

                DateTime t2 = DateTime.Now;
                // The elapsed time is the difference in ticks between the start and end
                // timestamps, logged in seconds.
                TimeSpan tp = new TimeSpan(t2.Ticks).Subtract(new TimeSpan(t1.Ticks));


                errorMsgLog.log(LogLevel.IMPORTANT, "总共加载本地合约数据：" + dataCount + "条");

                errorMsgLog.log(LogLevel.IMPORTANT, "总共用时：" + tp.TotalSeconds + "秒");
                
            }catch(Exception ex)
            {
                logException(ex);
            }
        }


        public void Task_loadOptionContractData()
        {
            try
            {
                // When option trading is disabled, no file is read and isOptionContractLoaded is
                // set at once, so the flag is also true on this path.
                if (canTradeOptionFlag)
                {
                    //加载本地期权合约
                    loadLocalContractDataOption(HeYueAllListFileOption);
                    // After the file load, any unexpired entries already held in
                    // contractOptionList are added with the option flag as well.
                    for (int i = 0; i < contractOptionList.Count; i++)
                    {
                        UseContract uc = contractOptionList[i];
                        if (uc.FLastTradeDay.CompareTo(TradeDateTime.tradeDate) < 0)
                        {
                            continue;
                        }
                        addOrUpdateContractAndHeyueAndStockInfoByUseContract(uc, true);
                    }
                    // The list is cleared so those entries are not processed again. The save that
                    // follows rewrites the option file from contractList, which by now also holds
                    // the option contracts.
                    contractOptionList.Clear();

                    //重新将所有合约保存到本地
                    SaveContractDataToLocalOption(contractList, HeYueAllListFileOption);
                }
                else
                {
                    //没有使用期权交易 直接将期权合约加载开关设置成true 
                    isOptionContractLoaded = true;
                }
               
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        

        //加载本地期权合约数据
        public void loadLocalContractDataOption(string fileName)
        {
            try
            {
                // The elapsed time measured here covers only reading the file, or finding it
                // cached; the second measurement below covers the whole load.
                DateTime t1 = DateTime.Now;
                // A missing file still marks option contracts as loaded, so the flag does not stay
                // false when no option file exists.
                if (!File.Exists(fileName))
                {
                    //没有期权合约文件 直接将期权合约加载开关设置成true 
                    isOptionContractLoaded = true;
                    return;
                }

                string filePath = fileName;

                // The file content is read once into optionContractData. Later calls reuse the
                // cached lines even if the file has since changed.
                if (optionContractData == null)
                {
                    optionContractData = Utils.getFileContent(filePath);
                }

                TimeSpan tp = new TimeSpan(DateTime.Now.Ticks).Subtract(new TimeSpan(t1.Ticks));
                errorMsgLog.log(LogLevel.IMPORTANT, "数据从本地文件读取出来总共用时：" + tp.TotalSeconds + "秒");



                // isOptionContractLoaded is set true on a missing file, on null content and after
                // the loop. An exception in the loop leaves it unchanged.
                if (optionContractData == null)
                {
                    isOptionContractLoaded = true;
                    return;
                }
                int dataCount = 0;



                for (int i = 1; i < optionContractData.Length; i++)
                {
                    String line = optionContractData[i].Trim();

                    UseContract uc = new UseContract();
                    uc.MyReadString(line);


                    if (Utils.isInnerContractNew(uc.FExchangeNo) && UseUpperInnerContractFlag)
                    {
                        continue;
                    }

                    int cmp = uc.FLastTradeDay.CompareTo(TradeDateTime.tradeDate);
                    if (cmp < 0)
                    {
                        continue;
                    }

                    
                    // The true argument marks the contract as an option. dataCount counts every
                    // line that passes both filters.
                    addOrUpdateContractAndHeyueAndStockInfoByUseContract(uc,true);

                    dataCount++;
                }

                DateTime t2 = DateTime.Now;
                tp = new TimeSpan(t2.Ticks).Subtract(new TimeSpan(t1.Ticks));


                errorMsgLog.log(LogLevel.IMPORTANT, "总共加载本地期权合约数据：" + dataCount + "条");

                errorMsgLog.log(LogLevel.IMPORTANT, "总共用时：" + tp.TotalSeconds + "秒");

                isOptionContractLoaded = true;

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        






        /// <summary>
        /// 重新将所有合约保存到本地
        /// </summary>
        /// <param name="heyueList"></param>
        /// <param name="fileName"></param>
        private void SaveContractDataToLocal(ObservableCollection<UseContract> heyueList, string fileName)
        {
            try
            {
                // The first line is an '@'-separated header naming each column; contract lines
                // follow, each produced by MyToString.
                List<String> tmpList = new List<string>();
                tmpList.Add("商品编号合约NO@交易所编号@合约NO@合约名称@商品编号@商品名@商品类别@货币编号@货币名称@点数@最小变动单位@交易所名称@上日结算价@交易月@行情小数点位数@进阶单位@调期小数点位数@调期最小变动单位@首次通知日@冻结保证金百分比@冻结保证金固定值@固定手续费@百分比手续费@现货商品昨结算价@现货商品点值@现货商品最小变动单位@最后交易日@最后更新日@期权临界价格@期权临界价格以下的最小跳点@实际交易所@期权类型");
                for (int i = 0; i < heyueList.Count; i++)
                {
                    UseContract uc = heyueList[i];

                    // Type "D" is never written. Non-option types are always written, and options
                    // only when the exchange is "KRX". This is the complement of the option saver,
                    // so across both files each non-"D" contract appears once.
                    if (uc.FCommodityType != "D")
                    {
                        if (uc.FCommodityType != "O")
                        {
                            // Before the line is written, FPrice on the in-memory contract is
                            // overwritten with the stock's oldTradePrice, so the file stores the
                            // latest price.
                            StockInfo stockInfo = getStockInfoByCode(uc.code);
                            if (stockInfo != null)
                            {
                                uc.FPrice = Utils.PaseDecimal(stockInfo.oldTradePrice);
                            }
                            String textLine = uc.MyToString();
                            tmpList.Add(textLine);
                        }
                        else if (uc.FCommodityType == "O" && uc.FExchangeNo == "KRX")
                        {
                            StockInfo stockInfo = getStockInfoByCode(uc.code);
                            if (stockInfo != null)
                            {
                                uc.FPrice = Utils.PaseDecimal(stockInfo.oldTradePrice);
                            }
                            String textLine = uc.MyToString();
                            tmpList.Add(textLine);
                        }
                    }

                }

                // The whole file is rewritten in UTF-8 from the header and the collected lines.
                Utils.saveFileContent_UTF8(fileName, tmpList);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void SaveContractDataToLocalOption(ObservableCollection<UseContract> heyueList, string fileName)
        {
            // Uses the same header as the main saver, but keeps only options from exchanges other
            // than KRX.
            try
            {
                List<String> tmpList = new List<string>();
                tmpList.Add("商品编号合约NO@交易所编号@合约NO@合约名称@商品编号@商品名@商品类别@货币编号@货币名称@点数@最小变动单位@交易所名称@上日结算价@交易月@行情小数点位数@进阶单位@调期小数点位数@调期最小变动单位@首次通知日@冻结保证金百分比@冻结保证金固定值@固定手续费@百分比手续费@现货商品昨结算价@现货商品点值@现货商品最小变动单位@最后交易日@最后更新日@期权临界价格@期权临界价格以下的最小跳点@实际交易所@期权类型");
                for (int i = 0; i < heyueList.Count; i++)
                {
                    UseContract uc = heyueList[i];

                    if (uc.FCommodityType != "D")
                    {
                        if (uc.FCommodityType == "O" && uc.FExchangeNo != "KRX")
                        {
                            StockInfo stockInfo = getStockInfoByCode(uc.code);
                            if (stockInfo != null)
                            {
                                uc.FPrice = Utils.PaseDecimal(stockInfo.oldTradePrice);
                            }
                            String textLine = uc.MyToString();
                            tmpList.Add(textLine);
                        }

                    }

                }

                Utils.saveFileContent_UTF8(fileName, tmpList);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        

        //####
        
        public void initDataGridView(System.Windows.Forms.Integration.WindowsFormsHost host)
        {
            try
            {
                // The left and right margins are zeroed, the top margin is kept and the bottom is
                // set to 1.
                host.Margin = new Thickness(0, host.Margin.Top, 0, 1);

                host.HorizontalAlignment = HorizontalAlignment.Stretch;
                host.VerticalAlignment = VerticalAlignment.Stretch;

                // A new grid replaces dataGrid_HangQing on every call.
                this.dataGrid_HangQing = new DoubleBufferDataGridView(this);


                dataGrid_HangQing.BorderStyle = System.Windows.Forms.BorderStyle.None;
                dataGrid_HangQing.ReadOnly = true;
                host.Child = dataGrid_HangQing;

                // host.Name must contain '_' followed by a suffix. For example, "Host_3" gives
                // "dataGridView_3"; a name without '_' throws into the catch before the grid is
                // configured.
                String serialNo = host.Name.Split('_')[1];
                dataGrid_HangQing.Name = "dataGridView_" + serialNo;
                dataGrid_HangQing.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);


                // The grid is first bound to a one-row placeholder list. Column display and style
                // are then set, and virtual mode is enabled only after the binding.
                BindingList<StockInfo> StockDataList_FIT = new BindingList<StockInfo>();
                StockDataList_FIT.Add(new StockInfo());



                dataGrid_HangQing.bindData(StockDataList_FIT);

                DataGridView_ColumnDisplay(dataGrid_HangQing);

                setDataGridDisplay();

                dataGrid_HangQing.VirtualMode = true;


                // Handlers are attached on each call to the newly created grid.
                dataGrid_HangQing.CellDoubleClick += DataGridView_Market_CellDoubleClick;
                dataGrid_HangQing.CellFormatting += DataGridView_Market_CellFormatting;
                dataGrid_HangQing.Scroll += DataGridView_Market_Scroll;
                dataGrid_HangQing.SelectionChanged += DataGridView_Market_SelectionChanged;
                dataGrid_HangQing.SizeChanged += DataGridView_Market_SizeChanged;
                dataGrid_HangQing.MouseEnter += DataGridView_Market_MouseEnter;


                dataGrid_HangQing.KeyDown += DataGridView_Market_KeyDown;
                dataGrid_HangQing.KeyUp += DataGridView_Market_KeyUp;

                // Menus and column indexes are set up last, after the columns exist.
                initContentMenu();

                ShowAllMenu();
                setColumnIndex();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        public void setMsgStyle()
        {
            try
            {
                // The colours are applied both before and after the font step, and again through
                // the cell styles below.
                datagrid_SystemMsg.ForeColor = brush_font_data_market;
                datagrid_SystemMsg.BackgroundColor = brush_back_data_market;



                System.Drawing.FontStyle fStyle = System.Drawing.FontStyle.Regular;
                // The font style comes from hangQing_Font_Type, and any other value stays Regular.
                // The size is fixed at 9. Without fenggeInfo, the grid font is left unchanged.
                if (fenggeInfo != null)
                {
                    if (fenggeInfo.hangQing_Font_Type == "Bold")
                    {
                        fStyle = System.Drawing.FontStyle.Bold;
                    }
                    else if (fenggeInfo.hangQing_Font_Type == "Italic")
                    {
                        fStyle = System.Drawing.FontStyle.Italic;
                    }
                    else if (fenggeInfo.hangQing_Font_Type == "Underline")
                    {
                        fStyle = System.Drawing.FontStyle.Underline;
                    }
                    else if (fenggeInfo.hangQing_Font_Type == "Strikeout")
                    {
                        fStyle = System.Drawing.FontStyle.Strikeout;
                    }

                    System.Drawing.Font font = new System.Drawing.Font(fenggeInfo.hangQing_Font_Name, 9, fStyle);
                    datagrid_SystemMsg.Font = font;


                }

                datagrid_SystemMsg.ForeColor = brush_font_data_market;
                datagrid_SystemMsg.BackgroundColor = brush_back_data_market;

                // This style is assigned to the grid and to each column present now. Columns added
                // later still inherit the grid's DefaultCellStyle through WinForms style
                // inheritance.
                System.Windows.Forms.DataGridViewCellStyle defaultCss = new System.Windows.Forms.DataGridViewCellStyle();
                defaultCss.BackColor = brush_back_data_market;
                defaultCss.ForeColor = brush_font_data_market;
                defaultCss.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
                defaultCss.SelectionBackColor = rowBackColor_market;
                defaultCss.SelectionForeColor = brush_font_data_market;
                defaultCss.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
                datagrid_SystemMsg.DefaultCellStyle = defaultCss;



                System.Windows.Forms.DataGridViewCellStyle css = new System.Windows.Forms.DataGridViewCellStyle();
                css.BackColor = brush_back_data_market;
                css.ForeColor = brush_font_data_market;
                css.SelectionBackColor = rowBackColor_market;
                css.SelectionForeColor = brush_font_data_market;

                


                datagrid_SystemMsg.RowsDefaultCellStyle = css;
                for (int i = 0; i < datagrid_SystemMsg.Columns.Count; i++)
                {
                    datagrid_SystemMsg.Columns[i].DefaultCellStyle = defaultCss;
                }
                datagrid_SystemMsg.VirtualMode = true ;

                datagrid_SystemMsg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;

                datagrid_SystemMsg.MultiSelect = false;



                datagrid_SystemMsg.RowHeadersVisible = false;

                datagrid_SystemMsg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;

                datagrid_SystemMsg.ColumnHeadersVisible = false;

                datagrid_SystemMsg.AllowUserToAddRows = false;
                datagrid_SystemMsg.AllowUserToDeleteRows = false;
                datagrid_SystemMsg.AllowUserToResizeRows = false;


                datagrid_SystemMsg.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
                datagrid_SystemMsg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

                datagrid_SystemMsg.AutoGenerateColumns = false;



                datagrid_SystemMsg.AlternatingRowsDefaultCellStyle = null;
                datagrid_SystemMsg.GridColor = System.Drawing.Color.DarkRed;

                datagrid_SystemMsg.EnableHeadersVisualStyles = false;

                datagrid_SystemMsg.AllowUserToResizeColumns = false;

                datagrid_SystemMsg.AllowUserToOrderColumns = false;

                datagrid_SystemMsg.BorderStyle = System.Windows.Forms.BorderStyle.None;
                datagrid_SystemMsg.ReadOnly = true;

                // Together with WrapMode True above, this lets rows grow taller to fit long
                // messages.
                datagrid_SystemMsg.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
                

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void initKLine(System.Windows.Forms.Integration.WindowsFormsHost host)
        {
            try
            {
                // The chart form is created once. Later calls return without touching the host.
                if (KLinePic!=null)
                {
                    return ;
                }

                // The host copies its margins from WinForm_Market so the chart occupies the same
                // area.
                host.Margin = new Thickness(this.WinForm_Market.Margin.Left, this.WinForm_Market.Margin.Top, this.WinForm_Market.Margin.Right, this.WinForm_Market.Margin.Bottom);

                host.HorizontalAlignment = HorizontalAlignment.Stretch;
                host.VerticalAlignment = VerticalAlignment.Stretch;



                exceptionMsgLog.log(LogLevel.IMPORTANT, "style=" + GlobalValue.selectedStyle + ";dicCount=" + GlobalValue.gDIcSetting.Count + ";path=" + GlobalValue.selfSetting); 

                // The background colour comes from the selected style's PIC_BACK_COLOR setting and
                // defaults to black when it is empty. A value that BrushConverter cannot parse
                // throws into the catch before KLinePic is assigned, so a later call tries again.
                String back_color = GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "PIC_BACK_COLOR");
                if (Utils.isNull(back_color))
                {
                    back_color = "#000000";
                }


                BrushConverter converter= new BrushConverter();
                System.Windows.Media.Brush canvasBackgroundColor = (System.Windows.Media.Brush)converter.ConvertFromString(back_color);


                host.Background = canvasBackgroundColor;

                // A plain WinForms Control is passed to setMarketKlineFormProperty together with
                // the form.
                System.Windows.Forms.Control control = new System.Windows.Forms.Control();

                this.KLinePic = new ActivityLibraryMarket.MarketPicKlineForm();
                KLinePic.mainWin = this;
                KLinePic.fInfoEvent += Fr_fInfoEvent;

                KLinePic.KeyDown += KLinePic_KeyDown;
                KLinePic.KeyUp += KLinePic_KeyUp;

                FormFunction.setMarketKlineFormProperty(ref KLinePic, control, this);

                // A TICK or TIME market type is switched to DAY, because this form is the K-line
                // chart and is sent FormFunction.marketType below.
                if (CommonClassLib.MarketConst.TICK.Equals(FormFunction.marketType) || CommonClassLib.MarketConst.TIME.Equals(FormFunction.marketType))
                {
                    FormFunction.marketType = CommonClassLib.MarketConst.DAY;
                }


                KLinePic.myAnyDays = GlobalValue.anyDays;
                KLinePic.myAnyMins = GlobalValue.anyMins;
                KLinePic.myAnySecs = GlobalValue.anySecs;






                // The form is hosted only after its properties and period settings are applied.
                // Base info is sent after the context menu is built.
                host.Child = KLinePic;

                KLinePic.Name = "KLineForm";
                KLinePic.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);

                
                initContentMenuKLine();

                FormFunction.sendKLineBaseInfo(KLinePic, FormFunction.marketType);
                
                KLinePic.Show();
                KLinePic.BringToFront();
               
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void initTick(System.Windows.Forms.Integration.WindowsFormsHost host)
        {
            try
            {

                // This is the same one-time guard as the K-line chart, keyed on TickPic.
                if (TickPic!=null)
                {
                    return;
                }

                
                host.Margin = new Thickness(this.WinForm_Market.Margin.Left, this.WinForm_Market.Margin.Top, this.WinForm_Market.Margin.Right, this.WinForm_Market.Margin.Bottom);

                host.HorizontalAlignment = HorizontalAlignment.Stretch;
                host.VerticalAlignment = VerticalAlignment.Stretch;


                // This uses the same background colour lookup and black default as the K-line
                // chart.
                String back_color = GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "PIC_BACK_COLOR");
                if (Utils.isNull(back_color))
                {
                    back_color = "#000000";
                }


                BrushConverter converter = new BrushConverter();
                System.Windows.Media.Brush canvasBackgroundColor = (System.Windows.Media.Brush)converter.ConvertFromString(back_color);


                host.Background = canvasBackgroundColor;

                System.Windows.Forms.Control control = new System.Windows.Forms.Control();


                TickPic = new ActivityLibraryMarket.MarketPicForm();
                TickPic.mainWin = this;
                TickPic.fInfoEvent += Fr_fInfoEvent;


                TickPic.KeyDown += TickPic_KeyDown;
                TickPic.KeyUp += TickPic_KeyUp;

                FormFunction.setMarketTickFormProperty(ref TickPic, control, this);


                host.Child = TickPic;

                TickPic.Name = "TickPicForm";
                TickPic.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);


                initContentMenuTick();

                // Unlike the K-line chart, the tick form is always sent the TICK type, whatever
                // FormFunction.marketType holds.
                FormFunction.sendTickBaseInfo(TickPic, CommonClassLib.MarketConst.TICK);


                
                TickPic.Show();
                TickPic.BringToFront();

               


            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
    }

}
