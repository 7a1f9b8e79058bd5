/*
 * Builds display rows for fills from single fill details, and keeps the position detail lists in
 * order. An incoming ChengJiaoDetailInfo can be merged into a subtotal row in
 * ChengJiaoSubDataList, keyed by price. It can be merged into a total row in ChengJiaoDataList
 * that keeps a weighted average price. It can be matched against opposite-side fills already in
 * ChengJiaoDetailDataList to produce self-fill records. A new subtotal or total row is passed
 * synchronously to the UI thread with Dispatcher.Invoke, while an existing row is updated in place
 * under a lock on that row. The decimal-length helpers give the rounding for prices, using a carry
 * length on LME, and every method here catches its exceptions and logs them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Net.Sockets;
using System.Media;
using System.Web;
using System.Diagnostics;
using System.ComponentModel.Design;
using System.Windows.Ink;

using CybeRa.common;


using CommonClassLib;
using CommonFunction;
using ClassLibrarySocket;
using Microsoft.Win32;

using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using MessageBox = System.Windows.MessageBox;
using ListView = System.Windows.Controls.ListView;
using Label = System.Windows.Controls.Label;
using ProgressBar = System.Windows.Controls.ProgressBar;
using TextBox = System.Windows.Controls.TextBox;
using GroupBox = System.Windows.Controls.GroupBox;
using RadioButton = System.Windows.Controls.RadioButton;
using ComboBox = System.Windows.Controls.ComboBox;
using Clipboard = System.Windows.Clipboard;
using TreeView = System.Windows.Controls.TreeView;
using TabControl = System.Windows.Controls.TabControl;
using TabItem = System.Windows.Controls.TabItem;
using Binding = System.Windows.Data.Binding;


namespace CybeRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 复制一个持仓详情数据
        /// </summary>
        /// <param name="chengjiaoDetailInfo">源</param>
        /// <returns>复制后的</returns>
        #region private ChiCangDetailInfo cloneChiCangDetailInfo(ChiCangDetailInfo chengjiaoDetailInfo)
        private ChiCangDetailInfo cloneChiCangDetailInfo(ChiCangDetailInfo chengjiaoDetailInfo)
        {
            // Copies the identifying, price and quantity fields one by one into a new object, so a
            // later field assignment on the copy leaves the source untouched; any field not
            // assigned here keeps its default.
            try
            {
                ChiCangDetailInfo info = new ChiCangDetailInfo();
                info.accountNo = chengjiaoDetailInfo.accountNo;
                info.buySale = chengjiaoDetailInfo.buySale;
                info.code = chengjiaoDetailInfo.code;
                info.name = chengjiaoDetailInfo.name;
                info.filledNo = chengjiaoDetailInfo.filledNo;
                info.chicangType = chengjiaoDetailInfo.chicangType;
                info.codeType = chengjiaoDetailInfo.codeType;
                info.localNo = chengjiaoDetailInfo.localNo;
                info.deliveryDate = chengjiaoDetailInfo.deliveryDate;
                info.okAdvPrice = chengjiaoDetailInfo.okAdvPrice;
                info.okNumber = chengjiaoDetailInfo.okNumber;
                info.openPrice = chengjiaoDetailInfo.openPrice;
                info.orderNo = chengjiaoDetailInfo.orderNo;
                info.systemNo = chengjiaoDetailInfo.systemNo;
                info.toubao = chengjiaoDetailInfo.toubao;
                info.tradeAccountNo = chengjiaoDetailInfo.tradeAccountNo;
                info.tradeAddress = chengjiaoDetailInfo.tradeAddress;
                info.jiaoyisuo_code = chengjiaoDetailInfo.jiaoyisuo_code;
                info.zuheType = chengjiaoDetailInfo.zuheType;


                // Display colours are not taken from the source but reset to the window's current
                // brushes, and the cell font colour is derived again from the buy/sell side.
                info.headerBackColor = other_brush_back_header;
                info.headerFontColor = other_brush_font_header;
                info.dataBackColor = other_brush_back_data;
                info.dataFontColor = other_brush_font_data;
                info.cellFontColor = CybeRa.common.Utils.getBuySaleFontColor(chengjiaoDetailInfo.buySale);
                return info;
            }
            catch (Exception ex)
            {
                // On any exception the copy is abandoned and null is returned, so callers must
                // check the result before using it.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());

                return null;
            }
        }
        #endregion

        #region private ChengJiaoInfo generateChengJiaoSubTotalDataAccordingToChengJiaoDetailInfo(ChengJiaoDetailInfo info)
        /// <summary>
        ///  根据成交详细数据生成小合成交统计信息数据
        /// </summary>
        /// <param name="info">成交详细数据</param>
        private ChengJiaoInfo generateChengJiaoSubTotalDataAccordingToChengJiaoDetailInfo(ChengJiaoDetailInfo info)
        {
            // When an existing subtotal row matches, this object is never filled and the caller
            // gets a blank ChengJiaoInfo rather than the updated row; only the new-row branch
            // populates it.
            ChengJiaoInfo subTotalInfo = new ChengJiaoInfo();
            
            try
            {
                ChengJiaoInfo chengjiaoInfo = null;
                // Subtotal rows are keyed by code, side and the fill price string; for contracts
                // where isInnerContractNew is true, addReduce is also part of the key. The list
                // lock is held only for the lookup.
                lock (ChengJiaoSubDataList)
                {
                    if (CybeRa.common.Utils.isInnerContractNew(info.jiaoyisuo_code))
                    {
                        chengjiaoInfo = ChengJiaoSubDataList.FirstOrDefault(p => p.code == info.code && p.buySale == info.buySale && p.okAdvPrice == info.okAdvPrice && p.addReduce == info.addReduce);
                    }
                    else
                    {
                        chengjiaoInfo = ChengJiaoSubDataList.FirstOrDefault(p => p.code == info.code && p.buySale == info.buySale && p.okAdvPrice == info.okAdvPrice);
                    }
                }
                // getRealUnitValue gives the per-lot unit value used in the premium below.
                HeYueInfo heyueInfo = getHeyueInfoByCode(info.code);
                decimal unitValue = CybeRa.common.Utils.getRealUnitValue(heyueInfo);
                int dotNew = getMoneyDotLength_Carry(heyueInfo); //金额保留小数
                if (chengjiaoInfo != null)
                {

                    // The row is locked on its own because the list lock has already been
                    // released. Quantities are strings parsed with PaseInt before adding, e.g. "2"
                    // plus "3" is stored as "5".
                    lock (chengjiaoInfo)
                    {
                        chengjiaoInfo.okNumber = (CybeRa.common.Utils.PaseInt(chengjiaoInfo.okNumber) + CybeRa.common.Utils.PaseInt(info.okNumber)).ToString();

                        // The premium is computed only for option contracts whose FOptionStyle is
                        // not "E", and is recalculated from the whole accumulated quantity rather
                        // than added per fill. Example: if getRealPrice gives 2.5, the unit value
                        // is 10 and okNumber is now 5, royalty is 125, stored as -125 for a buy.
                        if (info.codeType == CybeRa.common.Constants.TRADE_HEYUE_TYPE_QIQUAN && heyueInfo.FOptionStyle != "E")
                        {                       
                            decimal royalty = CybeRa.common.Utils.getRealPrice(heyueInfo, CybeRa.common.Utils.PaseDecimal(chengjiaoInfo.okAdvPrice)) * unitValue * CybeRa.common.Utils.PaseInt(chengjiaoInfo.okNumber);
                            if (chengjiaoInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                            {
                                royalty *= -1;
                            }
                            // Rounded with the window-level moneyDotLen.
                            chengjiaoInfo.royalty = CybeRa.common.Utils.getFormatMoney_DotLenOld(royalty.ToString(), moneyDotLen);
                        }

                    }
                }
                else
                {
                    // A new row starts with the key fields and the quantity of this one fill.
                    subTotalInfo.buySale = info.buySale;
                    subTotalInfo.code = info.code;
                    subTotalInfo.jiaoyisuo_code = info.jiaoyisuo_code;
                    subTotalInfo.okAdvPrice = info.okAdvPrice;
                    subTotalInfo.okNumber = info.okNumber;
                    subTotalInfo.codeType = info.codeType;
                    subTotalInfo.addReduce = info.addReduce;
                    // The new row is handed to the UI thread before its colours, account, name,
                    // time and premium are set. Those fields are filled in on this thread after
                    // updateChengjiaoSubTotalDataInner has returned.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        updateChengjiaoSubTotalDataInner(subTotalInfo);
                    }));



                    subTotalInfo.dataBackColor = other_brush_back_data;
                    subTotalInfo.dataFontColor = other_brush_font_data;
                    subTotalInfo.headerBackColor = other_brush_back_header;
                    subTotalInfo.headerFontColor = other_brush_font_header;

                    subTotalInfo.accountNo = info.accountNo;
                    subTotalInfo.currencyName = info.currencyName;
                    subTotalInfo.name = info.name;


                    // The time is when this row is created, not the fill's own time.
                    subTotalInfo.time = CybeRa.common.Utils.getCurrentTime();

                    subTotalInfo.tradeAddress = info.tradeAddress;

                    // Same premium rule as the merge branch, here over the first fill's quantity
                    // only.
                    if (info.codeType == CybeRa.common.Constants.TRADE_HEYUE_TYPE_QIQUAN && heyueInfo.FOptionStyle != "E")
                    {
                        decimal royalty = CybeRa.common.Utils.getRealPrice(heyueInfo, CybeRa.common.Utils.PaseDecimal(subTotalInfo.okAdvPrice)) * unitValue * CybeRa.common.Utils.PaseInt(subTotalInfo.okNumber);
                        if (subTotalInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                        {
                            royalty *= -1;
                        }
                        subTotalInfo.royalty = CybeRa.common.Utils.getFormatMoney_DotLenOld(royalty.ToString(), moneyDotLen);
                    }

                    // The two cell colours come from buySale and from addReduce respectively.
                    subTotalInfo.cellFontColor = CybeRa.common.Utils.getBuySaleColor(subTotalInfo.buySale);
                    subTotalInfo.cellFontColor2 = CybeRa.common.Utils.getKaiPingColor(subTotalInfo.addReduce);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and the object built so far is still returned, never
                // null.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            return subTotalInfo;
        }
        #endregion

        /// <summary>
        /// 生成合并成交数据
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        #region private ChengJiaoInfo generateChengJiaoTotalDataAccordingToChengJiaoDetailInfo(ChengJiaoDetailInfo info)
        private ChengJiaoInfo generateChengJiaoTotalDataAccordingToChengJiaoDetailInfo(ChengJiaoDetailInfo info)
        {
            // As in the subtotal builder, this object stays empty when an existing row is merged;
            // only the new-row branch fills it.
            ChengJiaoInfo totalInfo = new ChengJiaoInfo();
            try
            {
                
                ChengJiaoInfo chengjiaoInfo = null;
                // Total rows are keyed by code and side only, plus addReduce for
                // isInnerContractNew contracts, so fills at different prices fold into one row
                // with an average price.
                lock (ChengJiaoDataList)
                {
                    if (CybeRa.common.Utils.isInnerContractNew(info.jiaoyisuo_code))
                    {
                        chengjiaoInfo = ChengJiaoDataList.FirstOrDefault(p => p.code == info.code && p.buySale == info.buySale && p.addReduce == info.addReduce);
                    }
                    else
                    {
                        chengjiaoInfo = ChengJiaoDataList.FirstOrDefault(p => p.code == info.code && p.buySale == info.buySale);
                    }
                }
                HeYueInfo heyueInfo = getHeyueInfoByCode(info.code);
                decimal unitValue = CybeRa.common.Utils.getRealUnitValue(heyueInfo);
                // Average prices get two more decimals than the contract's carry length, e.g. a
                // length of 2 formats the average with 4.
                int dotNew = getMoneyDotLength_Carry(heyueInfo) + 2; //价格保留小数
                if (chengjiaoInfo != null)
                {


                    // The average is taken in real-price terms and turned back with
                    // getDisplayPrice, and it must read the old ActOkAdvNumber, which is why the
                    // number is updated after it. Example with getRealPrice leaving prices
                    // unchanged: 2 lots at 100 plus a new 1 lot at 103 gives (103×1 + 100×2) / 3 =
                    // 101 over 3 lots. If both quantities are zero the division throws, the catch
                    // logs it and the row keeps its previous values.
                    lock (chengjiaoInfo)
                    {
                        //修改成交合计没有做换算的问题
                        chengjiaoInfo.ActOkAdvPrice = CybeRa.common.Utils.getDisplayPrice(heyueInfo, (CybeRa.common.Utils.getRealPrice(heyueInfo, CybeRa.common.Utils.PaseDecimal(info.okAdvPrice)) * CybeRa.common.Utils.PaseInt(info.okNumber) + CybeRa.common.Utils.getRealPrice(heyueInfo, CybeRa.common.Utils.PaseDecimal(chengjiaoInfo.ActOkAdvPrice)) * CybeRa.common.Utils.PaseInt(chengjiaoInfo.ActOkAdvNumber)) / (CybeRa.common.Utils.PaseInt(info.okNumber) + CybeRa.common.Utils.PaseInt(chengjiaoInfo.ActOkAdvNumber))).ToString();
                        // The quantity accumulates only after the average has been computed.
                        chengjiaoInfo.ActOkAdvNumber = (CybeRa.common.Utils.PaseInt(info.okNumber) + CybeRa.common.Utils.PaseInt(chengjiaoInfo.ActOkAdvNumber)).ToString();

                        // okAdvPrice is the rounded display copy; later merges read the unrounded
                        // ActOkAdvPrice, so rounding does not build up across fills.
                        chengjiaoInfo.okAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLenForDealer(chengjiaoInfo.ActOkAdvPrice, dotNew);

                        // okNumber mirrors the accumulated ActOkAdvNumber.
                        chengjiaoInfo.okNumber = chengjiaoInfo.ActOkAdvNumber;
                        // The premium uses the new average price times the accumulated quantity
                        // and replaces the previous value.
                        if (info.codeType == CybeRa.common.Constants.TRADE_HEYUE_TYPE_QIQUAN && heyueInfo.FOptionStyle != "E")
                        {
                            decimal royalty = CybeRa.common.Utils.getRealPrice(heyueInfo, CybeRa.common.Utils.PaseDecimal(chengjiaoInfo.ActOkAdvPrice)) * unitValue * CybeRa.common.Utils.PaseInt(chengjiaoInfo.okNumber);
                            if (chengjiaoInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                            {
                                royalty *= -1;
                            }
                            chengjiaoInfo.royalty = CybeRa.common.Utils.getFormatMoney_DotLenOld(royalty.ToString(), moneyDotLen);
                        }
                    }
                }
                else
                {
                    totalInfo.buySale = info.buySale;
                    totalInfo.code = info.code;
                    totalInfo.jiaoyisuo_code = info.jiaoyisuo_code;
                    // These seeds are what the first later merge averages against: this fill's raw
                    // price and its quantity.
                    totalInfo.ActOkAdvPrice = info.okAdvPrice;
                    totalInfo.okNumber = info.okNumber;
                    totalInfo.ActOkAdvNumber = info.okNumber;
                    totalInfo.codeType = info.codeType;
                    // The row is passed to updateChengjiaoTotalDataInner while ActOkAdvPrice and
                    // ActOkAdvNumber are seeded. The display fields are set after the Invoke
                    // returns.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        updateChengjiaoTotalDataInner(totalInfo);
                    }));

                    totalInfo.dataBackColor = other_brush_back_data;
                    totalInfo.dataFontColor = other_brush_font_data;
                    totalInfo.headerBackColor = other_brush_back_header;
                    totalInfo.headerFontColor = other_brush_font_header;

                    // Here addReduce and its colour are set only after the UI-thread call, whereas
                    // the subtotal builder sets addReduce before it.
                    totalInfo.accountNo = info.accountNo;
                    totalInfo.currencyName = info.currencyName;
                    totalInfo.addReduce = info.addReduce;
                    totalInfo.cellFontColor2 = CybeRa.common.Utils.getAddReduceColor(totalInfo.addReduce);

                    totalInfo.name = info.name;
                    // ActOkAdvPrice and ActOkAdvNumber receive the same values they were seeded
                    // with.
                    totalInfo.ActOkAdvPrice = info.okAdvPrice;
                    totalInfo.ActOkAdvNumber = info.okNumber;


                    // For a new row the premium is based on this single fill's price and quantity.
                    if (info.codeType == CybeRa.common.Constants.TRADE_HEYUE_TYPE_QIQUAN && heyueInfo.FOptionStyle != "E")
                    {
                        decimal royalty = CybeRa.common.Utils.getRealPrice(heyueInfo, CybeRa.common.Utils.PaseDecimal(totalInfo.ActOkAdvPrice)) * unitValue * CybeRa.common.Utils.PaseInt(totalInfo.okNumber);
                        if (totalInfo.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                        {
                            royalty *= -1;
                        }
                        totalInfo.royalty = CybeRa.common.Utils.getFormatMoney_DotLenOld(royalty.ToString(), moneyDotLen);
                    }

                    // The display price is formatted with the widened dotNew length.
                    totalInfo.okAdvPrice = CybeRa.common.Utils.getFormatMoney_DotLenForDealer(totalInfo.ActOkAdvPrice, dotNew);
                    totalInfo.time = CybeRa.common.Utils.getCurrentTime();
                    totalInfo.tradeAddress = info.tradeAddress;

                    totalInfo.cellFontColor = CybeRa.common.Utils.getBuySaleColor(totalInfo.buySale);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and the object built so far is returned.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            return totalInfo;
        }
        #endregion

        #region 获取小数位数
        /// <summary>
        /// Returns the stock's dotLength, or 0 when the info is null; an exception is handed to
        /// ZDException with the log and 0 is still returned.
        /// </summary>
        public int getMoneyDotLength(StockInfo tmpinfo)
        {
            int result = 0;
            try
            {
                if (tmpinfo != null)
                {
                    result = tmpinfo.dotLength;
                }
            }
            catch (Exception e)
            {
                new ZDException(e, modalName, className, "getMoneyDotLength", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
            finally
            {
            }
            return result;
        }
        /// <summary>
        /// Same rule as the StockInfo overload, for a contract.
        /// </summary>
        public int getMoneyDotLength(HeYueInfo tmpinfo)
        {
            int result = 0;
            try
            {
                if (tmpinfo != null)
                {
                    result = tmpinfo.dotLength;
                }
            }
            catch (Exception e)
            {
                new ZDException(e, modalName, className, "getMoneyDotLength", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
            finally
            {
            }
            return result;
        }
        /// <summary>
        /// dotLength is used unless the exchange is "LME" and dotLength_Carry is non-zero. Example:
        /// dotLength 2 with dotLength_Carry 4 on LME gives 4; with dotLength_Carry 0, or on any
        /// other exchange, it gives 2.
        /// </summary>
        public int getMoneyDotLength_Carry(StockInfo tmpinfo)
        {
            int result = 0;
            try
            {
                if (tmpinfo != null)
                {
                    result = tmpinfo.dotLength;

                    // The exchange is read from jiaoyisuo here, while the HeYueInfo overload reads
                    // jiaoyisuo_code.
                    if (tmpinfo.jiaoyisuo == "LME" && tmpinfo.dotLength_Carry != 0)
                    {
                        result = tmpinfo.dotLength_Carry;
                    }

                }
            }
            catch (Exception e)
            {
                new ZDException(e, modalName, className, "getMoneyDotLength_Carry", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
            finally
            {
            }
            return result;
        }
        /// <summary>
        /// Contract version of the carry rule; the subtotal and total builders above call this one.
        /// </summary>
        public int getMoneyDotLength_Carry(HeYueInfo tmpinfo)
        {
            int result = 0;
            try
            {
                if (tmpinfo != null)
                {
                    result = tmpinfo.dotLength;

                    if (tmpinfo.jiaoyisuo_code == "LME" && tmpinfo.dotLength_Carry != 0)
                    {
                        result = tmpinfo.dotLength_Carry;
                    }

                }

            }
            catch (Exception e)
            {
                new ZDException(e, modalName, className, "getMoneyDotLength_Carry", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }
            finally
            {
            }
            return result;
        }
        #endregion

        /// <summary>
        /// 根据成交详细数据生成自成交数据
        /// </summary>
        /// <param name="info">成交详细数据</param>
        /// <returns>自成交数据列表</returns>
        #region private List<ChengJiaoSelfInfo> generateChengJiaoSelfDataAccordingToChengJiaoDetailInfo(ChengJiaoDetailInfo info)
        private List<ChengJiaoSelfInfo> generateChengJiaoSelfDataAccordingToChengJiaoDetailInfo(ChengJiaoDetailInfo info)
        {
            List<ChengJiaoSelfInfo> selfList = new List<ChengJiaoSelfInfo>();
            try
            {
                // remainNumber is the part of the incoming fill still waiting for a match.
                int remainNumber = CybeRa.common.Utils.PaseInt(info.okNumber);
                int count = ChengJiaoDetailDataList.Count;
                // Contracts where isInnerContractNew is true get no self-fill records; the empty
                // list is returned.
                if (CybeRa.common.Utils.isInnerContractNew(info.jiaoyisuo_code))
                {
                    return selfList;
                }
                // Walks the detail list from its last entry back to the first; the count is read
                // once before the loop.
                for (int i = count - 1; i >= 0; i--)
                {
                    ChengJiaoDetailInfo detailInfo = ChengJiaoDetailDataList[i];
                    // A candidate needs the same account, code and price string, the opposite
                    // side, and lots not yet used. Prices and the used check compare strings, so
                    // "100" and "100.0" would not match. The opposite-side test also keeps the
                    // incoming fill from matching itself if it is already in the list.
                    if (detailInfo.accountNo.Equals(info.accountNo) && !detailInfo.buySale.Equals(info.buySale) && detailInfo.code.Equals(info.code) && detailInfo.okAdvPrice.Equals(info.okAdvPrice) && !detailInfo.okNumber.Equals(detailInfo.selfFilledNum.ToString()))
                    {
                        // Takes the smaller of what the candidate has left and what is still
                        // needed. Example: an incoming buy of 5 against a sell of 3 with none used
                        // takes 3, leaving 2; a next sell of 4 with 1 used has 3 available, takes
                        // 2 and stops.
                        int availableNumber = CybeRa.common.Utils.PaseInt(detailInfo.okNumber) - detailInfo.selfFilledNum;
                        bool enough = availableNumber >= remainNumber;
                        int matchNumber = enough ? remainNumber : availableNumber;

                        // Both sides record the matched amount in selfFilledNum, so later calls do
                        // not match the same lots again.
                        detailInfo.selfFilledNum += matchNumber;
                        info.selfFilledNum += matchNumber;

                        ChengJiaoSelfInfo selfInfo = new ChengJiaoSelfInfo();
                        selfInfo.dataBackColor = other_brush_back_data;
                        selfInfo.dataFontColor = other_brush_font_data;
                        selfInfo.headerBackColor = other_brush_back_header;
                        selfInfo.headerFontColor = other_brush_font_header;
                        selfInfo.accountNo = info.accountNo;
                        selfInfo.currencyName = info.currencyName;
                        selfInfo.code = info.code;
                        selfInfo.name = info.name;
                        selfInfo.okAdvPrice = info.okAdvPrice;
                        selfInfo.okNumber = matchNumber.ToString();
                        selfInfo.time = info.time;
                        selfInfo.tradeAddress = info.tradeAddress;
                        selfInfo.jiaoyisuo_code = info.jiaoyisuo_code;
                        // The earlier detail's filledNo goes on the side opposite the incoming
                        // fill: the sale number for an incoming buy, the buy number otherwise.
                        if (info.buySale.Equals(CybeRa.common.Constants.TRADE_BUYSALE_BUY))
                        {
                            selfInfo.sale_orderNo = detailInfo.filledNo;
                            selfInfo.buy_orderNo = info.filledNo;
                        }
                        else
                        {
                            selfInfo.buy_orderNo = detailInfo.filledNo;
                            selfInfo.sale_orderNo = info.filledNo;
                        }
                        selfList.Add(selfInfo);

                        // If the incoming okNumber is 0, the first candidate still yields a record
                        // with quantity 0 before the loop stops.
                        if (enough)
                        {
                            break;
                        }
                        remainNumber -= availableNumber;
                    }
                }
            }
            catch (ZDException ex)
            {
                // Both catch blocks log the same text, and records built before the failure are
                // still returned.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            return selfList;
        }
        #endregion

        /// <summary>
        /// 添加持仓明细数据
        /// </summary>
        /// <param name="chicangDetailInfo">持仓明细</param>
        /// <param name="holdInfo">持仓明细应答</param>
        #region public void addChiCangDetailData(ChiCangDetailInfo chicangDetailInfo, HoldDetailResponseInfo holdInfo)
        public void addChiCangDetailData(ChiCangDetailInfo chicangDetailInfo, HoldDetailResponseInfo holdInfo)
        {
            try
            {
                // With ChiCangDetailOrderFlag set, a new position goes right after the last entry
                // with the same code, keeping entries of one code together; otherwise it is
                // appended. Example: codes [A, A, B] plus a new A gives [A, A, A, B]; a new C is
                // appended.
                if (ChiCangDetailOrderFlag)
                {
                    int lastIndex = -1;
                    for (int i = 0; i < ChiCangDetailDataList.Count; i++)
                    {
                        if (ChiCangDetailDataList[i].code == chicangDetailInfo.code)
                        {
                            lastIndex = i;
                        }
                    }
                    if (lastIndex < 0)
                    {
                        lock (ChiCangDetailDataList)
                        {
                            ChiCangDetailDataList.Add(chicangDetailInfo);
                        }
                        // holdDetailList gets the response at the same position as the detail, so
                        // the two lists stay paired by index as long as they were paired before
                        // the call.
                        lock (holdDetailList)
                        {
                            holdDetailList.Add(holdInfo);
                        }
                    }
                    else
                    {
                        lock (ChiCangDetailDataList)
                        {
                            ChiCangDetailDataList.Insert(lastIndex + 1, chicangDetailInfo);
                        }
                        lock (holdDetailList)
                        {
                            holdDetailList.Insert(lastIndex + 1, holdInfo);
                        }
                    }
                }
                else
                {
                    lock (ChiCangDetailDataList)
                    {
                        ChiCangDetailDataList.Add(chicangDetailInfo);
                    }
                    lock (holdDetailList)
                    {
                        holdDetailList.Add(holdInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the method name and not rethrown.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "addChiCangDetailData");
            }
        }
        #endregion
    }
}
