/*
 * Turns position-detail and fill responses from the trading server into the rows behind the
 * window's position and fill grids. Position totals are kept as two objects: a raw one whose price
 * strings keep full precision, and a display copy formatted to the contract's decimal places. Each
 * price string also has a parsed *Act decimal beside it. Fill responses become ChengJiaoDetailInfo
 * rows that are matched to their orders (WeiTuo) and pending-order rows (GuaDan), so those rows
 * show updated prices and status, and the shared generator methods expand each fill into self,
 * subtotal and total rows. Work done on the calling thread is handed to the WPF Dispatcher before
 * the bound lists change, and every method catches and logs its own exceptions through
 * exceptionMsgLog instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CybeRa.bean;
using CybeRa.common;
using System.Net.Sockets;
using CommonClassLib;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Forms;



namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 开始修改持仓信息by查询持仓接口发来的具体持仓详情
        /// </summary>
        /// <param name="todayChicangTotalInfo"></param>
        /// <param name="detailInfo"></param>
        private void updateChicangTotalByDetail_add(CybeRa.ChiCangInfo todayChicangTotalInfo, CybeRa.ChiCangInfo todayChicangTotalInfoDisplay, CommonClassLib.HoldDetailResponseInfo detailInfo, CybeRa.ChiCangDetailInfo detailInfoDisplay, int addNumber, int dotLength, CybeRa.HeYueInfo heyueTmpInfo, out CybeRa.ChiCangInfo chicangInfo, out CybeRa.ChiCangInfo displayInfo)
        {
            // Both out values start as fresh empty objects. When an existing total is updated in
            // place, the caller gets back empty objects and keeps using its own references; only
            // the new-position branch below fills them.
            chicangInfo = new ChiCangInfo();
            displayInfo = new ChiCangInfo();
            try
            {
                //更新持仓总表，如果不存在，则生成一个
                if (todayChicangTotalInfo != null)
                {
                    // The raw total and its display copy are locked one after the other, not
                    // nested, so neither lock is held while waiting for the other.
                    lock (todayChicangTotalInfo)
                    {
                        // Only the side matching the total's own buySale is updated. If buySale is
                        // neither constant, prices and quantities stay as they are and only the
                        // margin below is added.
                        if (todayChicangTotalInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                        {//买进
                            // Weighted average in real-price units: (oldAvg × oldQty +
                            // FForciblyClosePrice × addNumber) / (oldQty + addNumber), converted
                            // back with getDisplayPrice. Ignoring that conversion, 2 lots at 100
                            // plus 3 at 110 gives (200 + 330) / 5 = 106. If oldQty + addNumber is
                            // 0, the decimal division throws before anything is written and the
                            // catch logs it.
                            todayChicangTotalInfo.totalHoldBuyAdvPrice = CybeRa.common.Utils.getDisplayPrice(heyueTmpInfo, ((CybeRa.common.Utils.getRealPrice(heyueTmpInfo, CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldBuyAdvPrice)) * CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldBuyNumber) + CybeRa.common.Utils.getRealPrice(heyueTmpInfo, detailInfo.FForciblyClosePrice) * addNumber) / (CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldBuyNumber) + addNumber))).ToString();// 加权平均价格

                            // The *Act field mirrors the string just written as a decimal. It must
                            // be refreshed every time the string changes, or the two drift apart.
                            todayChicangTotalInfo.totalHoldBuyAdvPriceAct = CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldBuyAdvPrice);

                            // The open price is averaged the same way, but from the detail's
                            // FHoldPrice. It is still weighted by the old buy quantity, which is
                            // why the quantity is only increased after both averages.
                            todayChicangTotalInfo.openPrice = CybeRa.common.Utils.getDisplayPrice(heyueTmpInfo, ((CybeRa.common.Utils.getRealPrice(heyueTmpInfo, CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.openPrice)) * CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldBuyNumber) + CybeRa.common.Utils.getRealPrice(heyueTmpInfo, detailInfo.FHoldPrice) * addNumber) / (CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldBuyNumber) + addNumber))).ToString();

                            todayChicangTotalInfo.openPriceAct = CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.openPrice);

                            // Quantity is updated last. Moving this above either average would
                            // weight the old price by the new total and skew both results.
                            todayChicangTotalInfo.totalHoldBuyNumber = (CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldBuyNumber) + addNumber).ToString();//持仓数量相加
                        }
                        else if (todayChicangTotalInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_SALE)
                        {//卖出
                            // Sell-side mirror of the buy branch: the same weighted average over
                            // totalHoldSaleAdvPrice and totalHoldSaleNumber using
                            // FForciblyClosePrice.
                            todayChicangTotalInfo.totalHoldSaleAdvPrice = CybeRa.common.Utils.getDisplayPrice(heyueTmpInfo, ((CybeRa.common.Utils.getRealPrice(heyueTmpInfo, CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldSaleAdvPrice)) * CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldSaleNumber) + CybeRa.common.Utils.getRealPrice(heyueTmpInfo, detailInfo.FForciblyClosePrice) * addNumber) / (CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldSaleNumber) + addNumber))).ToString();// 加权平均价格

                            todayChicangTotalInfo.totalHoldSaleAdvPriceAct = CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldSaleAdvPrice);

                            // Here the open price is averaged with the sale quantity, so a total's
                            // openPrice follows the side named by its buySale.
                            todayChicangTotalInfo.openPrice = CybeRa.common.Utils.getDisplayPrice(heyueTmpInfo, ((CybeRa.common.Utils.getRealPrice(heyueTmpInfo, CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.openPrice)) * CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldSaleNumber) + CybeRa.common.Utils.getRealPrice(heyueTmpInfo, detailInfo.FHoldPrice) * addNumber) / (CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldSaleNumber) + addNumber))).ToString();

                            todayChicangTotalInfo.openPriceAct = CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.openPrice);

                            // Sale quantity grows last, for the same reason as on the buy side.
                            todayChicangTotalInfo.totalHoldSaleNumber = (CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.totalHoldSaleNumber) + addNumber).ToString();//持仓数量相加

                        }
                        // Margin is added for either side, and also for an unrecognised buySale.
                        // It is formatted with the window-wide moneyDotLen rather than the
                        // contract's dotLength.
                        todayChicangTotalInfo.holdMargin = CybeRa.common.Utils.getFormatMoney_DotLenOld((detailInfo.holdMargin + CybeRa.common.Utils.PaseDecimal(todayChicangTotalInfo.holdMargin)), moneyDotLen);//持仓保证金相加
                    }

                    //显示修改
                    if (todayChicangTotalInfoDisplay != null)
                    {
                        // The display copy takes the *Act decimals unchanged and reformats the
                        // strings to dotLength, so the raw total keeps full precision while the
                        // display shows the contract's decimal places.
                        lock (todayChicangTotalInfoDisplay)
                        {
                            todayChicangTotalInfoDisplay.totalHoldBuyAdvPriceAct = todayChicangTotalInfo.totalHoldBuyAdvPriceAct;
                            todayChicangTotalInfoDisplay.totalHoldBuyAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(todayChicangTotalInfo.totalHoldBuyAdvPrice, dotLength);

                            todayChicangTotalInfoDisplay.totalHoldSaleAdvPriceAct = todayChicangTotalInfo.totalHoldSaleAdvPriceAct;
                            todayChicangTotalInfoDisplay.totalHoldSaleAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(todayChicangTotalInfo.totalHoldSaleAdvPrice, dotLength);

                            todayChicangTotalInfoDisplay.openPriceAct = todayChicangTotalInfo.openPriceAct;
                            todayChicangTotalInfoDisplay.openPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(todayChicangTotalInfo.openPrice, dotLength);

                            // Quantities are copied unformatted.
                            todayChicangTotalInfoDisplay.totalHoldBuyNumber = todayChicangTotalInfo.totalHoldBuyNumber;
                            todayChicangTotalInfoDisplay.totalHoldSaleNumber = todayChicangTotalInfo.totalHoldSaleNumber;

                            // holdMargin was already formatted with moneyDotLen on the raw total;
                            // it is passed through the same formatter again here.
                            todayChicangTotalInfoDisplay.holdMargin = CybeRa.common.Utils.getFormatMoney_DotLenOld(todayChicangTotalInfo.holdMargin, moneyDotLen);
                        }
                    }
                }
                else
                {
                    // No total exists for this position yet, so a new raw total is built from the
                    // detail row and the response.
                    chicangInfo = new ChiCangInfo();
                    chicangInfo.code = detailInfoDisplay.code;
                    // Name and currency come from the contract info when it is known. Otherwise
                    // the currency falls back to the response's currency code and the name to the
                    // detail row's name.
                    if (heyueTmpInfo != null)
                    {
                        chicangInfo.name = heyueTmpInfo.name;
                        chicangInfo.currencyName = heyueTmpInfo.currencyName;
                    }
                    else
                    {
                        chicangInfo.currencyName = detailInfo.FCurrencyNo;
                        // Names longer than 10 characters lose their last 10; for example, a
                        // 14-character name keeps its first 4. Names of 10 characters or fewer are
                        // used whole.
                        if (detailInfoDisplay.name.Length > 10)
                        {
                            chicangInfo.name = detailInfoDisplay.name.Substring(0, detailInfoDisplay.name.Length - 10);//去除成交持仓联动的字符存储信息
                        }
                        else
                        {
                            chicangInfo.name = detailInfoDisplay.name;
                        }
                    }
                    chicangInfo.accountNo = detailInfoDisplay.accountNo;
                    chicangInfo.buySale = detailInfoDisplay.buySale;
                    chicangInfo.codeType = detailInfoDisplay.codeType;
                    chicangInfo.dotLen = dotLength;
                    chicangInfo.currencyNo = detailInfo.FCurrencyNo;
                    chicangInfo.dataBackColor = other_brush_back_data;
                    chicangInfo.dataFontColor = other_brush_font_data;
                    chicangInfo.fuying = "";
                    chicangInfo.headerBackColor = other_brush_back_header;
                    chicangInfo.headerFontColor = other_brush_font_header;
                    // The open price is the raw hold price string. Both sides start at "0", and
                    // only the side chosen by FDirect is filled below.
                    chicangInfo.openPrice = detailInfo.FHoldPrice.ToString();
                    chicangInfo.openPriceAct = CybeRa.common.Utils.PaseDecimal(chicangInfo.openPrice);
                    chicangInfo.tradeAddress = detailInfoDisplay.tradeAddress;//交易场所
                    chicangInfo.jiaoyisuo_code = detailInfoDisplay.jiaoyisuo_code;
                    chicangInfo.totalHoldBuyAdvPrice = "0";
                    chicangInfo.totalHoldBuyNumber = "0";
                    chicangInfo.totalHoldSaleAdvPrice = "0";
                    chicangInfo.totalHoldSaleNumber = "0";
                    chicangInfo.holdType = detailInfoDisplay.chicangType;
                    // FDirect "1" fills the buy side; any other value, including empty, fills the
                    // sale side. The average price is seeded from FForciblyClosePrice and the
                    // quantity from FHoldVol.
                    if (detailInfo.FDirect == "1")
                    {
                        chicangInfo.totalHoldBuyAdvPrice = detailInfo.FForciblyClosePrice.ToString();
                        chicangInfo.totalHoldBuyAdvPriceAct = CybeRa.common.Utils.PaseDecimal(chicangInfo.totalHoldBuyAdvPrice);
                        chicangInfo.totalHoldBuyNumber = detailInfo.FHoldVol.ToString();
                    }
                    else
                    {
                        chicangInfo.totalHoldSaleAdvPrice = detailInfo.FForciblyClosePrice.ToString();
                        chicangInfo.totalHoldSaleAdvPriceAct = CybeRa.common.Utils.PaseDecimal(chicangInfo.totalHoldSaleAdvPrice);
                        chicangInfo.totalHoldSaleNumber = detailInfo.FHoldVol.ToString();
                    }

                    // Margin is formatted once here, and the display copy reuses the same string.
                    chicangInfo.holdMargin = CybeRa.common.Utils.getFormatMoney_DotLenOld(detailInfo.holdMargin, moneyDotLen);
                    // The display copy is cloned after all raw fields are set. Only its three
                    // price strings are then reformatted to dotLength; its *Act decimals stay
                    // those of the raw total.
                    displayInfo = cloneChiCangInfo(chicangInfo);
                    displayInfo.totalHoldBuyAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(displayInfo.totalHoldBuyAdvPrice, dotLength);
                    displayInfo.totalHoldSaleAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(displayInfo.totalHoldSaleAdvPrice, dotLength);
                    displayInfo.openPrice = CybeRa.common.Utils.getFormatMoney_DotLenOld(displayInfo.openPrice, dotLength);
                    displayInfo.holdMargin = chicangInfo.holdMargin;

                    todayChicangTotalInfo = chicangInfo;
                    todayChicangTotalInfoDisplay = displayInfo;


                }


            }
            catch (Exception e)
            {
                // Any failure, such as a zero-quantity division or a null argument, is logged with
                // target site, message and stack trace and then swallowed. The out values keep
                // whatever was assigned before the throw.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }

        /// <summary>
        /// 开始修改持仓信息by查询持仓接口发来的具体持仓详情
        /// </summary>
        /// <param name="totalInfo"></param>
        /// <param name="detailInfo"></param>
        private void updateChicangTotalByDetail_reduce(CybeRa.ChiCangInfo totalInfo, CybeRa.ChiCangInfo totalInfoDisplay,
            CommonClassLib.HoldDetailResponseInfo detailInfo, CybeRa.ChiCangDetailInfo detailInfoDisplay, int pingcangNum, int dotLength, CybeRa.HeYueInfo heyueTmpInfo, bool needDeleteOldDetail)
        {
            try
            {
                // Nothing happens unless needDeleteOldDetail is true. In that case the detail row
                // and its raw response are both removed from their lists.
                if (needDeleteOldDetail)//单向持仓方式下的平仓，从原来的持仓中减去已经进行平仓的数量
                {
                    //更新持仓明细表
                    this.Dispatcher.Invoke(new Action(
                       delegate
                       {
                           // The removal runs through Dispatcher.Invoke, which blocks the caller
                           // until both removals finish on the UI thread. Each list is locked only
                           // around its own Remove, so the two removals are not atomic together.
                           lock (ChiCangDetailDataList)
                           {
                               this.ChiCangDetailDataList.Remove(detailInfoDisplay);
                           }

                           lock (holdDetailList)
                           {
                               // List.Remove returns false for an item that is not in the list, so
                               // a missing detail leaves the list unchanged without an error.
                               holdDetailList.Remove(detailInfo);
                           }
                       }));
                }
            }
            catch (Exception e)
            {
                // Logged and swallowed, as in the add method.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
            }
        }



        /// <summary>
        /// 根据调期发来的数据更新持仓显示
        /// </summary>
        private void updateChiCangDataByTiaoQiData(CommonClassLib.ChangeDateResponseInfo responseInfo)
        {
            try
            {

                int heyueDotLengthWei = 0;
                // The contract info may be null for an unknown code; it is passed on unchanged to
                // updateChicangByTiaoQiData.
                HeYueInfo heyueInfo = getHeyueInfoByCode(responseInfo.code);
                heyueDotLengthWei = getMoneyDotLength_Carry(heyueInfo);

                // The position update runs on the calling thread. Only the two refreshes below are
                // marshalled to the UI thread, with a blocking Invoke.
                updateChicangByTiaoQiData(responseInfo, heyueInfo);

                this.Dispatcher.Invoke(new Action(
                    delegate
                    {
                        // Here the total hint is refreshed before the position grid, the reverse
                        // of the order used in frush_FilledData_Load.
                        frush_ChiCang_Total_Hint();//更新持仓信息
                        frush_ChiCangData();
                    }));
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
                // Unlike the other handlers, a failure here is not only logged.
                // do_loaddata_exception is called with a message saying the trading-server
                // connection will be cut and the user should reconnect or log in again.
                this.do_loaddata_exception("根据调期数据更新持仓数据异常，将自动断开与交易服务器的连接，请重新连接或重新登录系统！", true, false,true);
            }
        }

        /// <summary>
        /// 根据返回的成交信息更新成交显示
        /// </summary>
        /// <param name="obj"></param>
        private void updateFilledData(CommonClassLib.NetInfo obj)
        {
            try
            {
                // obj.infoT holds a serialised list of FilledResponseInfo whose field layout is
                // given by MyPropToString. Each entry becomes one fill detail row.
                List<CommonClassLib.FilledResponseInfo> responseInfoList =
                    CommonFunction.CommonFunction.ObjectListFromString<CommonClassLib.FilledResponseInfo>(CommonClassLib.FilledResponseInfo.MyPropToString(), obj.infoT);

                List<ChengJiaoDetailInfo> chengjiaoDetailDataList = new List<ChengJiaoDetailInfo>();

                for (int i = 0; i < responseInfoList.Count; i++)
                {
                    CommonClassLib.FilledResponseInfo responseInfo = responseInfoList[i];
                    CybeRa.ChengJiaoDetailInfo chengJiaoDetail = new CybeRa.ChengJiaoDetailInfo();
                    chengJiaoDetail.jiaoyisuo_code = responseInfo.exchangeCode;
                    chengJiaoDetail.filledNo = responseInfo.filledNo;
                    chengJiaoDetail.buySale = CybeRa.common.Utils.getBuySaleByCode(responseInfo.buySale);
                    chengJiaoDetail.code = responseInfo.code;

                    // Currency and exchange name are filled only when the contract is known;
                    // otherwise they keep their defaults.
                    CybeRa.HeYueInfo hetInfo = getHeyueInfoByCode(chengJiaoDetail.code);
                    if (hetInfo != null)
                    {
                        chengJiaoDetail.currencyName = hetInfo.currencyName;
                        chengJiaoDetail.tradeAddress = hetInfo.jiaoyisuo_name;
                    }
                    chengJiaoDetail.HTSCode = responseInfo.HTSCode;
                    chengJiaoDetail.localNo = responseInfo.localNo;

                    // Price, quantity and commission are kept as raw strings here, unlike
                    // addFilledData, which formats them to the contract's and the money decimal
                    // places.
                    chengJiaoDetail.okAdvPrice = responseInfo.filledPrice;
                    chengJiaoDetail.okNumber = responseInfo.filledNumber;
                    chengJiaoDetail.pingcangNumber = "0";
                    // An order number that isNull rejects, or that equals "0", is stored as "".
                    if (!CybeRa.common.Utils.isNull(responseInfo.orderNo) && !responseInfo.orderNo.Equals("0"))
                    {
                        chengJiaoDetail.orderNo = responseInfo.orderNo;
                    }
                    else
                    {
                        chengJiaoDetail.orderNo = "";
                    }

                    chengJiaoDetail.shouxufei = responseInfo.commsion;
                    chengJiaoDetail.time = responseInfo.filledTime;
                    chengJiaoDetail.accountNo = responseInfo.accountNo;
                    chengJiaoDetail.cellFontColor = CybeRa.common.Utils.getBuySaleFontColor(chengJiaoDetail.buySale);
                    // Each row defaults to an open (kaicang) market trade. The order-linked fields
                    // are overwritten below if a matching order is found.
                    chengJiaoDetail.addReduce = CybeRa.common.Constants.TRADE_KAIPING_KAICANG;
                    chengJiaoDetail.cellFontColor2 = CybeRa.common.Utils.getKaiPingFontColor(chengJiaoDetail.addReduce);
                    chengJiaoDetail.dataBackColor = other_brush_back_data;
                    chengJiaoDetail.dataFontColor = other_brush_font_data;
                    chengJiaoDetail.headerBackColor = other_brush_back_header;
                    chengJiaoDetail.headerFontColor = other_brush_font_header;
                    chengJiaoDetail.tradeAccountNo = chengJiaoDetail.accountNo;
                    chengJiaoDetail.tradeType = CybeRa.common.Constants.TRADE_TRADETYPE_MARKET;
                    // toubao, menberNo and xiweiNo come from the window's current state, not from
                    // the response.
                    chengJiaoDetail.toubao = xiadanInfo.Normal_WeiTuo_Type;
                    chengJiaoDetail.menberNo = currentMenberNo;
                    chengJiaoDetail.xiweiNo = currentXiweiNo;

                    chengjiaoDetailDataList.Add(chengJiaoDetail);

                }

                // minIndex carries across fills: each search starts at the index of the previous
                // match. A fill whose order sits before that index in WeiTuoDataList is therefore
                // not matched.
                int localNo = -1;

                int minIndex = 0;
                for (int i = 0; i < chengjiaoDetailDataList.Count; i++)
                {
                    //过滤已经成交的委托
                    for (int j = minIndex; j < WeiTuoDataList.Count; j++)
                    {
                        // A match copies the local and system numbers, order price and order type
                        // onto the fill. It also copies the fill's commission onto the order,
                        // replacing the order's previous value rather than adding to it.
                        if (WeiTuoDataList[j].orderNo.Equals(chengjiaoDetailDataList[i].orderNo))
                        {
                            // minIndex stays on the matched order, not past it, so two fills of
                            // the same order both find it.
                            minIndex = j;
                            localNo = j;
                            chengjiaoDetailDataList[i].localNo = WeiTuoDataList[localNo].localNo;
                            chengjiaoDetailDataList[i].systemNo = WeiTuoDataList[localNo].systemNo;
                            chengjiaoDetailDataList[i].tradePrice = WeiTuoDataList[localNo].tradePrice;
                            chengjiaoDetailDataList[i].tradeType = WeiTuoDataList[localNo].orderType;
                            chengjiaoDetailDataList[i].zuheType = CybeRa.common.Constants.TRADE_ZUHETYPE_DANTUI_HEYUE;
                            WeiTuoDataList[localNo].shouxufei = chengjiaoDetailDataList[i].shouxufei;
                            //增加联动效果
                            for (int k = 0; k < GuaDanDataList.Count; k++)
                            {
                                // The first pending-order row with the same order number takes the
                                // order's average fill price and status, and its text colour is
                                // recalculated from that status.
                                if (GuaDanDataList[k].orderNo.Equals(chengjiaoDetailDataList[i].orderNo))
                                {

                                    GuaDanDataList[k].okAdvPrice = WeiTuoDataList[localNo].okAdvPrice;
                                    GuaDanDataList[k].status = WeiTuoDataList[localNo].status;
                                    GuaDanDataList[k].cellFontColor = CybeRa.common.Utils.getStatusColor(GuaDanDataList[k].status);
                                    break;
                                }
                            }
                            // Stop at the first matching order for this fill.
                            break;
                        }
                    }
                }

                List<CybeRa.ChengJiaoInfo> chengjiaoListSubTotalData = new List<ChengJiaoInfo>();
                List<CybeRa.ChengJiaoInfo> chengjiaoListTotalData = new List<ChengJiaoInfo>();
                List<CybeRa.ChengJiaoSelfInfo> chengjiaoListSelfData = new List<ChengJiaoSelfInfo>();

                List<CybeRa.ChiCangInfo> chicangListTotal = new List<ChiCangInfo>();
                List<CybeRa.ChiCangDetailInfo> chicangListDetail = new List<ChiCangDetailInfo>();

                for (int i = 0; i < chengjiaoDetailDataList.Count; i++)
                {
                    // Each fill is expanded by the shared generators. The self generator returns a
                    // list, which is appended whole.
                    List<CybeRa.ChengJiaoSelfInfo> selfList = generateChengJiaoSelfDataAccordingToChengJiaoDetailInfo(chengjiaoDetailDataList[i]);
                    chengjiaoListSelfData.AddRange(selfList);
                    CybeRa.ChengJiaoInfo subTotalInfo = generateChengJiaoSubTotalDataAccordingToChengJiaoDetailInfo(chengjiaoDetailDataList[i]);
                    chengjiaoListSubTotalData.Add(subTotalInfo); CybeRa.ChengJiaoInfo chengjiaoInfo = generateChengJiaoTotalDataAccordingToChengJiaoDetailInfo(chengjiaoDetailDataList[i]);
                    chengjiaoListTotalData.Add(chengjiaoInfo);

                    // The fill is also added to loadChengJiaoDetailInfoList here, on the calling
                    // thread, before the UI step runs.
                    this.loadChengJiaoDetailInfoList.Add(chengjiaoDetailDataList[i]);
                }

                // Results go to frush_FilledData_Load as a positional object array. The indexes
                // set here must match the casts there: 0 details, 3 self rows, 4 position details,
                // 5 position totals.
                CybeRa.MainWindow.FrushLoadFilledDataEvent ad = new CybeRa.MainWindow.FrushLoadFilledDataEvent(this.frush_FilledData_Load);

                object[] cc = new object[7];
                cc[0] = chengjiaoDetailDataList;
                cc[1] = chengjiaoListSubTotalData;
                cc[2] = chengjiaoListTotalData;
                cc[3] = chengjiaoListSelfData;
                cc[4] = chicangListDetail;
                cc[5] = chicangListTotal;
                cc[6] = obj.accountNo;

                // BeginInvoke does not wait, so this method returns before the lists are updated.
                // Send is the highest dispatcher priority.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, ad, cc);

            }
            catch (Exception e)
            {
                // Logged with the tag updatefilleddata and swallowed.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "updatefilleddata");
            }
        }

        /// <summary>
        /// 成交数据处理完后在界面线程刷新成交：paramsObj依次为成交明细、成交小计、成交合计、自成交、
        /// 持仓明细、持仓合计、账户。小计和合计的新行生成时已插入各自列表，这里只加明细、自成交和持仓，
        /// 明细的显示列表只显示前scrollStepNum条。
        /// </summary>
        private void frush_FilledData_Load(object[] paramsObj)
        {
            try
            {
                // An `as` cast gives null for a wrong type. The first Count on a null list then
                // throws, and the catch logs it.
                List<ChengJiaoDetailInfo> detailList = paramsObj[0] as List<ChengJiaoDetailInfo>;
                List<ChengJiaoSelfInfo> selfList = paramsObj[3] as List<ChengJiaoSelfInfo>;
                List<ChiCangDetailInfo> chicangDetailList = paramsObj[4] as List<ChiCangDetailInfo>;
                List<ChiCangInfo> chicangTotalList = paramsObj[5] as List<ChiCangInfo>;

                for (int i = 0; i < detailList.Count; i++)
                {
                    // Every fill goes into the full list, but the display list only grows while it
                    // holds fewer than scrollStepNum rows. For example, with scrollStepNum 50 and
                    // 45 rows shown, only the first 5 new fills appear.
                    lock (ChengJiaoDetailDataList)
                    {
                        ChengJiaoDetailDataList.Add(detailList[i]);
                    }
                    if (ChengJiaoDetailDataListDisplay.Count < scrollStepNum)
                    {
                        ChengJiaoDetailDataListDisplay.Add(detailList[i]);
                    }
                }
                for (int i = 0; i < selfList.Count; i++)
                {
                    // 没有配对成功的自成交没有账户，不显示
                    if (!CybeRa.common.Utils.isNull(selfList[i].accountNo))
                    {
                        lock (ChengJiaoSelfDataList)
                        {
                            ChengJiaoSelfDataList.Add(selfList[i]);
                        }
                    }
                }
                // Position rows are appended at the end, unlike addFilledData, which inserts fills
                // at the front.
                for (int i = 0; i < chicangDetailList.Count; i++)
                {
                    lock (ChiCangDetailDataList)
                    {
                        ChiCangDetailDataList.Add(chicangDetailList[i]);
                    }
                }
                for (int i = 0; i < chicangTotalList.Count; i++)
                {
                    lock (ChiCangDataList)
                    {
                        ChiCangDataList.Add(chicangTotalList[i]);
                    }
                }

                // Positions are refreshed only after all lists are filled.
                frush_ChiCangData();
                frush_ChiCang_Total_Hint();

                // 用户刷新成交时恢复刷新按钮并结束加载界面
                if (isFrushFilledDataList)
                {
                    // Runs only when the user started a refresh. The flag is cleared afterwards so
                    // a later call does not repeat this.
                    button_Frush_Filled.IsEnabled = true;
                    endLoadData();
                    isFrushFilledDataList = false;
                }
            }
            catch (Exception e)
            {
                // On failure the refresh flag stays set and the button is not re-enabled here.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "frush_filleddata_load");
            }
        }


        //报价回报数据
        /// <summary>
        /// 根据返回的报价或成交信息更新成交显示
        /// </summary>
        /// <param name="tmpInfo"></param>
        private void addFilledData(CommonClassLib.FilledResponseInfo tmpInfo)
        {
            try
            {
                CybeRa.ChengJiaoDetailInfo chengJiaoDetail = new CybeRa.ChengJiaoDetailInfo();

                chengJiaoDetail.filledNo = tmpInfo.filledNo;
                chengJiaoDetail.buySale = CybeRa.common.Utils.getBuySaleByCode(tmpInfo.buySale);
                chengJiaoDetail.deliveryDate = tmpInfo.deliveryDate;
                chengJiaoDetail.deliveryDateDisplay = CybeRa.common.Utils.getDateDisplay(tmpInfo.deliveryDate);
                chengJiaoDetail.code = tmpInfo.code;
                chengJiaoDetail.jiaoyisuo_code = tmpInfo.exchangeCode;

                // If the contract is unknown, the method tries to load it from the option contract
                // lines before giving up.
                CybeRa.HeYueInfo heyueInfo = getHeyueInfoByCode(chengJiaoDetail.code);
                if (heyueInfo == null)
                {
                    //判断本地查询不到时，去加载期权合约数据，检查后，还查询不到的话，启动加入到需要生成的期权合约列表中
                    if (optionContractData != null)
                    {
                        // optionContractData is scanned from index 1, skipping entry 0. The first
                        // trimmed line that starts with code@exchange is parsed into a
                        // UseContract, registered, and then looked up again by the parsed code.
                        for (int i = 1; i < optionContractData.Length; i++)
                        {
                            string contractTmpStr = optionContractData[i].Trim();
                            if (contractTmpStr.StartsWith(chengJiaoDetail.code + @"@" + chengJiaoDetail.jiaoyisuo_code))
                            {

                                CommonClassLib.UseContract useContractTmp = new UseContract();
                                useContractTmp.MyReadString(contractTmpStr);
                                addOrUpdateContractAndHeyueAndStockInfoByUseContract(useContractTmp, true);
                                heyueInfo = getHeyueInfoByCode(useContractTmp.code);

                                break;
                            }
                        }
                    }

                    // If the contract is still unknown, the raw response is parked in
                    // optionFilledInfoList and the method returns without adding any row.
                    if (heyueInfo == null)
                    {
                        optionFilledInfoList.Add(tmpInfo);
                        exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "合约" + tmpInfo.code + "不存在，成交数据成交号=" + tmpInfo.filledNo + "加载失败，如果是期权数据，会在期权合约加载后再生成！");
                        return;
                    }

                }

                // Price decimals default to 0. Past the return above, heyueInfo is always
                // non-null.
                int priceDotLenInt = 0;
                if (heyueInfo != null)
                {
                    chengJiaoDetail.name = heyueInfo.name;
                    priceDotLenInt = getMoneyDotLength_Carry(heyueInfo);
                    chengJiaoDetail.currencyName = heyueInfo.currencyName;
                    chengJiaoDetail.currencyNo = heyueInfo.currencyNo;
                    chengJiaoDetail.tradeAddress = heyueInfo.jiaoyisuo_name;
                    chengJiaoDetail.codeType = heyueInfo.productType;
                }
                chengJiaoDetail.HTSCode = tmpInfo.HTSCode;
                chengJiaoDetail.localNo = tmpInfo.localNo;
                chengJiaoDetail.systemNo = tmpInfo.systemNo;

                // Fill price is formatted to the contract's carry decimal places, and commission
                // to the window-wide money decimals.
                chengJiaoDetail.okAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLen(tmpInfo.filledPrice, priceDotLenInt);
                chengJiaoDetail.okNumber = tmpInfo.filledNumber;
                chengJiaoDetail.pingcangNumber = "0";
                if (!CybeRa.common.Utils.isNull(tmpInfo.orderNo) && !tmpInfo.orderNo.Equals("0"))
                {
                    chengJiaoDetail.orderNo = tmpInfo.orderNo;
                }
                else
                {
                    chengJiaoDetail.orderNo = "";
                }

                chengJiaoDetail.shouxufei = CybeRa.common.Utils.getFormatMoney_DotLenOld(tmpInfo.commsion, moneyDotLen);
                chengJiaoDetail.time = tmpInfo.filledTime;
                chengJiaoDetail.accountNo = tmpInfo.accountNo;
                chengJiaoDetail.cellFontColor = CybeRa.common.Utils.getBuySaleFontColor(chengJiaoDetail.buySale);
                chengJiaoDetail.dataBackColor = other_brush_back_data;
                chengJiaoDetail.dataFontColor = other_brush_font_data;
                chengJiaoDetail.headerBackColor = other_brush_back_header;
                chengJiaoDetail.headerFontColor = other_brush_font_header;
                chengJiaoDetail.tradeAccountNo = chengJiaoDetail.accountNo;

                bool onlyAddFilledDataFlag = false;
                // Fill type "C" or "T" marks a roll (tiaoqi) fill. It gets the fixed trade type
                // "调期单", uses its own price as the order price, and is also inserted into
                // TiaoqiDetailDataList.
                if (tmpInfo.filledType == "C" || tmpInfo.filledType == "T")
                {//调期
                    chengJiaoDetail.tradeType = "调期单";
                    chengJiaoDetail.tradePrice = chengJiaoDetail.okAdvPrice;

                    chengJiaoDetail.zuheType = CybeRa.common.Constants.TRADE_ZUHETYPE_DANTUI_HEYUE;

                    onlyAddFilledDataFlag = true;
                }
                chengJiaoDetail.toubao = xiadanInfo.Normal_WeiTuo_Type;
                // Open/close flags are filled only for exchanges that isInnerContractNew or
                // isInnerContractNengYuan accepts; other fills keep the default.
                if (Utils.isInnerContractNew(chengJiaoDetail.jiaoyisuo_code) || Utils.isInnerContractNengYuan(chengJiaoDetail.jiaoyisuo_code))
                {
                    chengJiaoDetail.addReduce = CybeRa.common.Utils.getAddReduceByCode(tmpInfo.addReduce);
                    chengJiaoDetail.cellFontColor2 = CybeRa.common.Utils.getAddReduceColor(chengJiaoDetail.addReduce);
                }
                chengJiaoDetail.menberNo = this.currentMenberNo;
                chengJiaoDetail.xiweiNo = this.currentXiweiNo;

                // Option premium for options whose FOptionStyle is not "E": real price × unit
                // value × quantity, negated for buys. For example, real price 2.5, unit value 100
                // and 3 lots give 750, stored as -750 for a buy and 750 for a sell.
                if (chengJiaoDetail.codeType == CybeRa.common.Constants.TRADE_HEYUE_TYPE_QIQUAN && heyueInfo.FOptionStyle != "E")
                {
                    decimal unitValue = CybeRa.common.Utils.getRealUnitValue(heyueInfo);
                    decimal moneyTmp = CybeRa.common.Utils.getRealPrice(heyueInfo, CybeRa.common.Utils.PaseDecimal(chengJiaoDetail.okAdvPrice)) * unitValue * CybeRa.common.Utils.PaseInt(chengJiaoDetail.okNumber);
                    if (chengJiaoDetail.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                    {
                        moneyTmp *= -1;
                    }
                    chengJiaoDetail.royalty = CybeRa.common.Utils.getFormatMoney_DotLenOld(moneyTmp.ToString(), moneyDotLen);
                }

                // Matching is by system number here, not by order number as in updateFilledData.
                // The order's values then replace those taken from the response.
                WeiTuoInfo weituoInfo = getWeituoInfoBySystemNo(chengJiaoDetail.systemNo);
                if (weituoInfo != null)
                {



                    chengJiaoDetail.localNo = weituoInfo.localNo;
                    chengJiaoDetail.systemNo = weituoInfo.systemNo;
                    chengJiaoDetail.tradePrice = weituoInfo.tradePrice;
                    chengJiaoDetail.tradeType = weituoInfo.orderType;
                    chengJiaoDetail.zuheType = CybeRa.common.Constants.TRADE_ZUHETYPE_DANTUI_HEYUE;
                    // Commission is added to the order's running total only outside a user
                    // refresh; during a refresh the order's commission is left as is. For example,
                    // an order at 1.50 plus a fill at 0.75 gives 2.25, formatted to moneyDotLen.
                    if (isFrushFilledDataList == false)
                    {
                        weituoInfo.shouxufei = CybeRa.common.Utils.getFormatMoney_DotLenOld((CybeRa.common.Utils.PaseDecimal(weituoInfo.shouxufei) + CybeRa.common.Utils.PaseDecimal(chengJiaoDetail.shouxufei)).ToString(), moneyDotLen);
                    }

                    //增加联动效果


                    GuaDanInfo guadanInfo = null;
                    // The pending-order row is found by order number under its lock, but its
                    // fields are written after the lock is released.
                    if (!CybeRa.common.Utils.isNull(weituoInfo.orderNo))
                    {
                        lock (GuaDanDataList)
                        {
                            guadanInfo = GuaDanDataList.FirstOrDefault(p => p.orderNo == weituoInfo.orderNo);
                        }
                    }

                    if (guadanInfo != null)
                    {
                        guadanInfo.okAdvPrice = weituoInfo.okAdvPrice;
                        guadanInfo.okNumber = weituoInfo.okNumber;

                        // Remaining quantity = order quantity − filled quantity; for example, 10
                        // ordered and 4 filled leaves 6.
                        guadanInfo.restNumber = (CybeRa.common.Utils.PaseInt(weituoInfo.tradeNumber) - CybeRa.common.Utils.PaseInt(weituoInfo.okNumber)).ToString();

                        guadanInfo.status = weituoInfo.status;
                        guadanInfo.cellFontColor = Utils.getStatusColor(weituoInfo.status);
                    }
                }


                //更新自营成交明细
                List<ChengJiaoSelfInfo> selfInfoList = generateChengJiaoSelfDataAccordingToChengJiaoDetailInfo(chengJiaoDetail);

                //成交汇总表添加数据
                CybeRa.ChengJiaoInfo subTotalInfo = generateChengJiaoSubTotalDataAccordingToChengJiaoDetailInfo(chengJiaoDetail);
                //更新成交合计表
                CybeRa.ChengJiaoInfo chengjiaoInfo = generateChengJiaoTotalDataAccordingToChengJiaoDetailInfo(chengJiaoDetail);


                // The generators run on the calling thread before this blocking Invoke; only the
                // list inserts run on the UI thread.
                this.Dispatcher.Invoke(new Action(
                    delegate
                    {
                        if (onlyAddFilledDataFlag)
                        {
                            lock (TiaoqiDetailDataList)
                            {
                                // Inserting at index 0 keeps the newest fill first.
                                this.TiaoqiDetailDataList.Insert(0, chengJiaoDetail);
                            }
                        }
                        this.ChengJiaoDetailDataList.Insert(0, chengJiaoDetail);

                        if (selfInfoList != null && selfInfoList.Count > 0)
                        {
                            // Each self row is inserted at index 0 in turn, so a multi-row result
                            // ends up in reverse order at the top.
                            for (int i = 0; i < selfInfoList.Count; i++)
                            {
                                ChengJiaoSelfDataList.Insert(0, selfInfoList[i]);
                            }
                        }
                    }));

                // addReduce is set again after the row was inserted, but only for
                // isInnerContractNew exchanges. The list holds the same object, so this new value
                // is what the list sees.
                if (Utils.isInnerContractNew(heyueInfo.jiaoyisuo_code))
                {
                    chengJiaoDetail.addReduce = CybeRa.common.Utils.getAddReduceByCode(tmpInfo.addReduce);
                }

            }
            catch (ZDException e)
            {
                // ZDException and any other exception are handled alike. Each is logged, and if a
                // user refresh is running, the button is re-enabled, loading ends on the UI thread
                // and the flag is cleared.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());

                if (this.isFrushFilledDataList)
                {
                    this.Dispatcher.Invoke(new Action(
                        delegate
                        {
                            this.button_Frush_Filled.IsEnabled = true;
                            endLoadData();
                        }
                    ));

                    this.isFrushFilledDataList = false;
                }
                return;
            }
            catch (Exception e)
            {
                // Same recovery as above, with the log tagged addfilleddata.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "addfilleddata");
                if (this.isFrushFilledDataList)
                {
                    this.Dispatcher.Invoke(new Action(
                     delegate
                     {
                         this.button_Frush_Filled.IsEnabled = true;
                         endLoadData();
                     }
                 ));

                    this.isFrushFilledDataList = false;
                }
                return;
            }
        }


        #region 每次接受到一条新的成交的时候，同时更新chicangTotalList，chicangDetailList，chengjiaoSubTotalList，chengjiaoTotalList，chengjiaoSelfDataList，chengjiaoDetailList，weituoDataList
        /// <summary>
        /// 根据新的本地成交数据，重额处理chicangTotalList
        /// </summary>
        private void updateChiCangTotalListAccordingChengJiaoDetailInfo(CybeRa.ChengJiaoDetailInfo chengJiaoDetailInfo)
        {
            try
            {
                // Finds the first total with the same code. Account and side are not compared, so
                // one total per code collects all fills.
                int locatIndex = -1;
                for (int i = 0; i < chicangTotalList.Count; i++)
                {
                    if (chicangTotalList[i].code.Equals(chengJiaoDetailInfo.code))
                    {
                        locatIndex = i;
                        break;
                    }
                }

                if (locatIndex != -1)
                {
                    // Any buySale other than the buy constant goes to the sale side.
                    if (chengJiaoDetailInfo.buySale.Equals(CybeRa.common.Constants.TRADE_BUYSALE_BUY))
                    {
                        //买入
                        chicangTotalList[locatIndex].totalHoldBuyAdvPrice = ((CybeRa.common.Utils.PaseDecimal(chicangTotalList[locatIndex].totalHoldBuyAdvPrice) * CybeRa.common.Utils.PaseInt(chicangTotalList[locatIndex].totalHoldBuyNumber) + CybeRa.common.Utils.PaseDecimal(chengJiaoDetailInfo.okAdvPrice) * CybeRa.common.Utils.PaseInt(chengJiaoDetailInfo.okNumber)) / (CybeRa.common.Utils.PaseInt(chicangTotalList[locatIndex].totalHoldBuyNumber) + CybeRa.common.Utils.PaseInt(chengJiaoDetailInfo.okNumber))).ToString();
                        // The average above uses integer quantities and the old count, so the
                        // count is increased only afterwards; for example, 2 at 100 plus 3 at 110
                        // gives 106 and a count of 5. No real/display price conversion or
                        // formatting is applied here.
                        chicangTotalList[locatIndex].totalHoldBuyNumber = (CybeRa.common.Utils.PaseInt(chicangTotalList[locatIndex].totalHoldBuyNumber) + CybeRa.common.Utils.PaseInt(chengJiaoDetailInfo.okNumber)).ToString();
                    }
                    else
                    {
                        //卖出
                        chicangTotalList[locatIndex].totalHoldSaleAdvPrice = ((CybeRa.common.Utils.PaseDecimal(chicangTotalList[locatIndex].totalHoldSaleAdvPrice) * CybeRa.common.Utils.PaseInt(chicangTotalList[locatIndex].totalHoldSaleNumber) + CybeRa.common.Utils.PaseDecimal(chengJiaoDetailInfo.okAdvPrice) * CybeRa.common.Utils.PaseInt(chengJiaoDetailInfo.okNumber)) / (CybeRa.common.Utils.PaseInt(chicangTotalList[locatIndex].totalHoldSaleNumber) + CybeRa.common.Utils.PaseInt(chengJiaoDetailInfo.okNumber))).ToString();
                        // The sale side mirrors the buy side. A zero combined quantity makes the
                        // division throw, and the catch logs it.
                        chicangTotalList[locatIndex].totalHoldSaleNumber = (CybeRa.common.Utils.PaseInt(chicangTotalList[locatIndex].totalHoldSaleNumber) + CybeRa.common.Utils.PaseInt(chengJiaoDetailInfo.okNumber)).ToString();
                    }
                }
                else
                {
                    //新的
                    ChiCangInfo chicangInfo = new ChiCangInfo();
                    // A new total gets only colours, account, code, exchange and this fill's side;
                    // the other side starts at "0".
                    chicangInfo.dataBackColor = other_brush_back_data;
                    chicangInfo.dataFontColor = other_brush_font_data;
                    chicangInfo.headerBackColor = other_brush_back_header;
                    chicangInfo.headerFontColor = other_brush_font_header;
                    chicangInfo.accountNo = chengJiaoDetailInfo.accountNo;
                    chicangInfo.code = chengJiaoDetailInfo.code;
                    chicangInfo.tradeAddress = chengJiaoDetailInfo.tradeAddress;
                    if (chengJiaoDetailInfo.buySale.Equals(CybeRa.common.Constants.TRADE_BUYSALE_BUY))
                    {
                        chicangInfo.totalHoldBuyAdvPrice = chengJiaoDetailInfo.okAdvPrice;
                        chicangInfo.totalHoldBuyNumber = chengJiaoDetailInfo.okNumber;
                        chicangInfo.totalHoldSaleAdvPrice = "0";
                        chicangInfo.totalHoldSaleNumber = "0";
                    }
                    else
                    {
                        chicangInfo.totalHoldBuyAdvPrice = "0";
                        chicangInfo.totalHoldBuyNumber = "0";
                        chicangInfo.totalHoldSaleAdvPrice = chengJiaoDetailInfo.okAdvPrice;
                        chicangInfo.totalHoldSaleNumber = chengJiaoDetailInfo.okNumber;
                    }

                    // New totals go to the front. chicangTotalList is changed without a lock or
                    // Dispatcher call, so the caller's thread is the one that touches it.
                    chicangTotalList.Insert(0, chicangInfo);
                }
            }
            catch (Exception e)
            {
                // Logged with its tag and swallowed.
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString(), "updatachicangtotallistaccordingchengjiaodetailinfo");
            }
        }
        #endregion

    }
}
