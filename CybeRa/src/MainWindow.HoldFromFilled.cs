/*
 * Rebuilds positions per account and contract from fill records, and updates fill records from
 * order responses. For each fill, generateChiCangDataAccordingToChengJiaoDetailInfo finds the
 * matching entry in the shared chicangTotalList. A fill on the side already held is folded into
 * that side's weighted average. A fill on the other side closes lots: first those in
 * chicangInitList, then the open lots of earlier opposite fills in the passed list, and any
 * remainder becomes a position on the fill's own side. Offsetting changes the init entries, the
 * total entry, the consumed fills and the incoming fill's pingcangNumber in place.
 * updateChengJiaoDetailInfoByWeituoInfo copies the trade price from an order response for one
 * price type and sets the fill's combination type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Net.Sockets;
using System.Windows.Forms;
using WpfPicture;

using CommonClassLib;
using CommonFunction;
using System.Windows.Interop;
using AxAcroPDFLib;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Diagnostics;
using System.Windows.Threading;
using CTPInvoke;
using AuthCommon;
// 业务
using CybeRa.common;
using Microsoft.Win32;
using System.Windows.Media.Effects;
using System.Media;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Serialization;
using CybeRa;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 初始化获取持仓信息
        /// </summary>
        /// <param name="info"></param>
        /// <param name="chengjiaoList"></param>
        /// <returns></returns>
        private ChiCangInfo generateChiCangDataAccordingToChengJiaoDetailInfo(ChengJiaoDetailInfo info, ObservableCollection<ChengJiaoDetailInfo> chengjiaoList)
        {
            // This is the returned object, and it is filled in only when no matching position
            // exists. When an existing entry in chicangTotalList is updated instead, this fresh,
            // unset instance is what comes back, so that entry's changes are visible only through
            // chicangTotalList.
            ChiCangInfo chicangInfo = new ChiCangInfo();

            // Both values are compared as strings. A fill whose offset count already equals its
            // filled count has nothing left to place, so null is returned before any list is
            // touched. Example: okNumber "3" and pingcangNumber "3" give null.
            if (Utils.nvl(info.pingcangNumber).Equals(info.okNumber))
            {
                return null;
            }

            try
            {
                // Holds the position of the target entry in chicangTotalList. It stays -1 unless
                // isAleadyExist is set, and it is read only when isAleadyExist is true.
                int existChicangInfoIndex = -1;
                Boolean isAleadyExist = false;
                // The first match wins, and a match needs the same account and contract. When the
                // fill's own side on an entry is not "0", entries with the hold type for code "0"
                // are passed over, so a later entry can match instead.
                for (int i = 0; i < chicangTotalList.Count; i++)
                {
                    if (chicangTotalList[i].accountNo.Equals(info.accountNo) && chicangTotalList[i].code.Equals(info.code))
                    {
                        if (info.buySale == Constants.TRADE_BUYSALE_BUY && !"0".Equals(chicangTotalList[i].totalHoldBuyNumber))
                        {
                            // Skipping leaves isAleadyExist false for this entry. If no later
                            // entry matches, the fill starts a new position even though an entry
                            // for the same account and contract is in the list.
                            if (chicangTotalList[i].holdType == Utils.getHoldTypeByCode("0"))
                            {
                                continue;
                            }
                            isAleadyExist = true;
                            existChicangInfoIndex = i;
                            break;
                        }
                        else if (info.buySale == Constants.TRADE_BUYSALE_SALE && !"0".Equals(chicangTotalList[i].totalHoldSaleNumber))
                        {
                            if (chicangTotalList[i].holdType == Utils.getHoldTypeByCode("0"))
                            {
                                continue;
                            }
                            isAleadyExist = true;
                            existChicangInfoIndex = i;
                            break;
                        }
                        else
                        {
                            // This branch is reached when the fill's own side on this entry is
                            // "0". The entry becomes the target without the hold-type check.
                            isAleadyExist = true;
                            existChicangInfoIndex = i;
                            break;
                        }
                    }
                }

                //改持仓之前已经存在
                if (isAleadyExist)
                {
                    //修改持仓
                    if (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) > 0)//持仓成交记录中空
                    {

                        //如果是买入的，那么计算持仓中的总空头持仓数量，并且做相应扣除的操作
                        if (info.buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                        {
                            #region 买
                            // This is a buy against an existing short, and step one closes short
                            // lots recorded in chicangInitList for the same account and contract.
                            // The amount still to place is always okNumber minus pingcangNumber.
                            // Each init entry either absorbs all of it, after which pingcangNumber
                            // jumps to okNumber and the loop stops, or is used up entirely, after
                            // which the loop moves on with a smaller remainder.
                            for (int i = 0; i < chicangInitList.Count; i++)
                            {
                                if (chicangInitList[i].accountNo.Equals(info.accountNo) && chicangInitList[i].code.Equals(info.code) && Utils.PaseInt(chicangInitList[i].totalHoldSaleNumber) > 0)
                                {
                                    // The init entry can cover the whole rest of the fill.
                                    if (Utils.PaseInt(chicangInitList[i].totalHoldSaleNumber) >= Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))
                                    {
                                        // This is an exact cover: the init entry ends at zero, and
                                        // its own price and quantity are cleared only after the
                                        // total has been adjusted.
                                        if (Utils.PaseInt(chicangInitList[i].totalHoldSaleNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)) == 0)
                                        {
                                            // If the total short equals the amount being closed,
                                            // the short side is reset instead of averaged, because
                                            // the average formula would divide by zero.
                                            if (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)) == 0)
                                            {
                                                chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice = "0.00";
                                                chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber = "0";
                                                // openPrice copies the price that was just zeroed,
                                                // so this assignment has to stay after that line.
                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice;

                                            }
                                            else
                                            {
                                                // This removes the closed lots from the average at
                                                // the init entry's price: (total average × total
                                                // quantity − init price × closed quantity) ÷ (total
                                                // quantity − closed quantity). Example: a short of
                                                // 10 at 100, closing 4 lots from an init entry at
                                                // 98, gives (1000 − 392) ÷ 6 ≈ 101.33. The quantity
                                                // is reduced only afterwards, because this formula
                                                // reads the old total.
                                                chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice = ((Utils.PaseDecimal(chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice) * (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber)) - Utils.PaseDecimal(chicangInitList[i].totalHoldSaleAdvPrice) * (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))) / (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)))).ToString();

                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice;
                                                chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber = (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))).ToString();

                                            }

                                            // These are cleared last because the init price was
                                            // still needed by the average above.
                                            chicangInitList[i].totalHoldSaleAdvPrice = "0";
                                            chicangInitList[i].totalHoldSaleNumber = "0";
                                        }
                                        else
                                        {

                                            // This is a partial cover, so the init entry keeps the
                                            // difference and its price stays as is. Example: an
                                            // init entry of 6 and a remainder of 4 leave 2 on the
                                            // init entry.
                                            chicangInitList[i].totalHoldSaleNumber = (Utils.PaseInt(chicangInitList[i].totalHoldSaleNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))).ToString();

                                            // This uses the same removal formula as the exact
                                            // cover. The total quantity is still the old value
                                            // here, so this line must run before the quantity is
                                            // decremented.
                                            chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice = ((Utils.PaseDecimal(chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice) * (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber)) - Utils.PaseDecimal(chicangInitList[i].totalHoldSaleAdvPrice) * (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))) / (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)))).ToString();

                                            chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice;

                                            chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber = (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))).ToString();

                                        }

                                        // The whole fill is now offset. The checks after the loop
                                        // see pingcangNumber equal to okNumber, so the
                                        // earlier-fills scan is skipped and no long position is
                                        // opened.
                                        info.pingcangNumber = info.okNumber;
                                        break;

                                    }
                                    else
                                    {
                                        // The init entry is smaller than the rest of the fill, so
                                        // all of its lots are closed and counted as offset. The
                                        // loop then continues with the smaller remainder. Example:
                                        // a fill of 5 against an init entry of 3 raises
                                        // pingcangNumber by 3 and leaves 2 to place.
                                        info.pingcangNumber = (Utils.PaseInt(info.pingcangNumber) + Utils.PaseInt(chicangInitList[i].totalHoldSaleNumber)).ToString();
                                        //这一步表示这个合约在持仓列表中的数量恰好全部被平掉了

                                        if (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - Utils.PaseInt(chicangInitList[i].totalHoldSaleNumber) == 0)
                                        {
                                            // The total short is fully closed, so price and
                                            // quantity both go to zero. openPrice is not changed
                                            // in this branch.
                                            chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice = "0";
                                            chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber = "0";
                                        }
                                        else
                                        {

                                            // This removes the init entry's whole quantity at its
                                            // own price from the average, before the total
                                            // quantity itself is reduced.
                                            chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice = ((Utils.PaseDecimal(chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice) * (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber)) - Utils.PaseDecimal(chicangInitList[i].totalHoldSaleAdvPrice) * Utils.PaseInt(chicangInitList[i].totalHoldSaleNumber)) / (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - Utils.PaseInt(chicangInitList[i].totalHoldSaleNumber))).ToString();
                                           
                                            chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice;
                                            chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber = (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - Utils.PaseInt(chicangInitList[i].totalHoldSaleNumber)).ToString();

                                        }

                                        // Clearing the exhausted init entry keeps a later fill
                                        // from closing the same lots again.
                                        chicangInitList[i].totalHoldSaleAdvPrice = "0";
                                        chicangInitList[i].totalHoldSaleNumber = "0";
                                    }
                                }
                            }

                            #region 冲抵成交记录中的空头持仓
                            // Step two runs only when the init entries did not cover the fill, and
                            // it offsets against earlier sell fills with open lots. The amount
                            // taken from such a fill is its okNumber minus its pingcangNumber.
                            // That fill's pingcangNumber is raised so the same lots are not
                            // reused.
                            if (!Utils.nvl(info.pingcangNumber).Equals(info.okNumber))
                            {
                                // Earlier sell fills are scanned from the end of the list, so the
                                // most recently listed open sells are offset first. Only fills of
                                // the same account and contract with lots still open qualify.
                                for (int i = chengjiaoList.Count - 1; i >= 0; i--)
                                {
                                    // The open-lots test compares the two strings directly, not
                                    // their parsed values.
                                    if (chengjiaoList[i].code.Equals(info.code) 
                                        && chengjiaoList[i].buySale.Equals(Constants.TRADE_BUYSALE_SALE) 
                                        && chengjiaoList[i].accountNo.Equals(info.accountNo)
                                        && !chengjiaoList[i].pingcangNumber.Equals(chengjiaoList[i].okNumber))
                                    {

                                        // The earlier fill has at least as many open lots as
                                        // remain on this buy, so it absorbs the rest and the scan
                                        // stops.
                                        if (Utils.PaseInt(chengjiaoList[i].okNumber) - Utils.PaseInt(chengjiaoList[i].pingcangNumber) >= Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))
                                        {
                                            // Only the price is zeroed here. The quantity reaches
                                            // zero through the subtraction that follows both
                                            // branches.
                                            if (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)) == 0)
                                            {
                                                chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice = "0";
                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice;
                                            }
                                            else
                                            {
                                                // The closed lots are removed at the earlier fill's
                                                // okAdvPrice, not at the position average. Example:
                                                // a short of 8 at 102, closing 3 against a sell
                                                // filled at 100, gives (816 − 300) ÷ 5 = 103.2.
                                                chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice = ((Utils.PaseDecimal(chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice) * (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber)) - Utils.PaseDecimal(chengjiaoList[i].okAdvPrice) * (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))) / (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)))).ToString();

                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice;
                                            }
                                       
                                            // This line and the next both read info.pingcangNumber
                                            // before it is overwritten, so their order matters.
                                            // The total and the earlier fill are reduced by the
                                            // same remaining amount first, and only then is this
                                            // fill marked fully offset.
                                            chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber = (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))).ToString();
                                            chengjiaoList[i].pingcangNumber = (Utils.PaseInt(chengjiaoList[i].pingcangNumber) + (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))).ToString();
                                            info.pingcangNumber = info.okNumber;
                                            break;
                                        }
                                        else
                                        {
                                            //持仓列表全部充当完毕
                                            if (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - (Utils.PaseInt(chengjiaoList[i].okNumber) - Utils.PaseInt(chengjiaoList[i].pingcangNumber)) == 0)
                                            {
                                                chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice = "0";
                                                chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber = "0";
                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice;
                                            }
                                            else
                                            {
                                                // The earlier fill is smaller than the remainder.
                                                // Its open lots are removed from the average at its
                                                // okAdvPrice first, and from the total quantity
                                                // after that.
                                                chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice = ((Utils.PaseDecimal(chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice) * (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber)) - Utils.PaseDecimal(chengjiaoList[i].okAdvPrice) * (Utils.PaseInt(chengjiaoList[i].okNumber) - Utils.PaseInt(chengjiaoList[i].pingcangNumber))) / (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - (Utils.PaseInt(chengjiaoList[i].okNumber) - Utils.PaseInt(chengjiaoList[i].pingcangNumber)))).ToString();

                                                chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber = (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) - (Utils.PaseInt(chengjiaoList[i].okNumber) - Utils.PaseInt(chengjiaoList[i].pingcangNumber))).ToString();

                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice;
                                            }
                                            // This must run before the earlier fill's
                                            // pingcangNumber is set to its okNumber, because it
                                            // reads that fill's open lot count. With the two lines
                                            // swapped, it would add zero.
                                            info.pingcangNumber = (Utils.PaseInt(info.pingcangNumber) + (Utils.PaseInt(chengjiaoList[i].okNumber) - Utils.PaseInt(chengjiaoList[i].pingcangNumber))).ToString();
                                            chengjiaoList[i].pingcangNumber = chengjiaoList[i].okNumber;
                                        }

                                    }

                                }
                            }
                            #endregion

                            // Whatever is left after both offset steps becomes a long position on
                            // this entry. The buy side is overwritten rather than averaged with
                            // what it held. Example: a buy of 7 with 5 offset gives a long of 2 at
                            // the fill's okAdvPrice, with openPrice following it.
                            if (Utils.PaseInt(info.pingcangNumber) < Utils.PaseInt(info.okNumber))//如果已平数量小于实际成交数量
                            {
                                chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice = info.okAdvPrice;
                                chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber = (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)).ToString();
                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice;
                            }
                            #endregion
                        }
                        else
                        {
                            #region 卖
                            // A sell that adds to an existing short takes a weighted average of
                            // the held quantity and the full okNumber. Example: a short of 10 at
                            // 100 plus a sell of 5 at 106 gives (1000 + 530) ÷ 15 = 102.
                            chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice = ((Utils.PaseDecimal(chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice) * (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber)) + Utils.PaseDecimal(info.okAdvPrice) * Utils.PaseInt(info.okNumber)) / (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) + Utils.PaseInt(info.okNumber))).ToString();
                            // The quantity is raised only after the average is computed, because
                            // the average reads the old quantity.
                            chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber = (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber) + Utils.PaseInt(info.okNumber)).ToString();
                            chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice;

                            #endregion
                        }
                    }
                    else 
                    {
                        //如果是卖出的，那么计算持仓中的总多头持仓数量，并且做相应扣除的操作
                        if (info.buySale.Equals(Constants.TRADE_BUYSALE_SALE))
                        {
                            #region 卖
                            // With no short held, a sell mirrors the buy branch. It closes long
                            // lots from chicangInitList first, then earlier buy fills, and opens a
                            // short with whatever remains.
                            for (int i = 0; i < chicangInitList.Count; i++)
                            {
                                if (chicangInitList[i].accountNo.Equals(info.accountNo) && chicangInitList[i].code.Equals(info.code) && Utils.PaseInt(chicangInitList[i].totalHoldBuyNumber) > 0)
                                {
                                    // The init entry can cover the whole rest of the sell.
                                    if (Utils.PaseInt(chicangInitList[i].totalHoldBuyNumber) >= Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))
                                    {
                                        if (Utils.PaseInt(chicangInitList[i].totalHoldBuyNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)) == 0)
                                        {
                                            // The total long equals the amount being closed, so
                                            // only price and openPrice are reset here. The
                                            // quantity reaches zero through the shared subtraction
                                            // after this if/else.
                                            if (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)) == 0)
                                            {
                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice = "0.00";
                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice;

                                            }
                                            else
                                            {
                                                // In this exact cover the init entry's quantity
                                                // equals the remaining amount. Dividing by the total
                                                // minus the init quantity therefore removes the same
                                                // lots as the buy-side formula.
                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice = ((Utils.PaseDecimal(chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice) * (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber)) - Utils.PaseDecimal(chicangInitList[i].totalHoldBuyAdvPrice) * (Utils.PaseInt(chicangInitList[i].totalHoldBuyNumber))) / (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - Utils.PaseInt(chicangInitList[i].totalHoldBuyNumber))).ToString();
                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice;
                                            }

                                            // This line serves both cases above and reads
                                            // info.pingcangNumber while it still holds the old
                                            // value.
                                            chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber = (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))).ToString();

                                            chicangInitList[i].totalHoldBuyAdvPrice = "0";
                                            chicangInitList[i].totalHoldBuyNumber = "0";
                                        }
                                        else
                                        {

                                            // The init entry is reduced first. The average below
                                            // uses the fill's remaining amount, not this new init
                                            // quantity, so the order has no effect on the result.
                                            chicangInitList[i].totalHoldBuyNumber = (Utils.PaseInt(chicangInitList[i].totalHoldBuyNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))).ToString();


                                            // The average is recomputed only while lots remain. If
                                            // the closed amount reaches or exceeds the total, the
                                            // long side is set to zero instead.
                                            if (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)) > 0)
                                            {
                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice = ((Utils.PaseDecimal(chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice) * (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber)) - Utils.PaseDecimal(chicangInitList[i].totalHoldBuyAdvPrice) * (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))) / (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)))).ToString();
                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice;
                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber = (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))).ToString();
                                            }
                                            else
                                            {
                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice = "0.00";
                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber = "0";
                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice;
                                            }

                                        }
                                        // The sell is fully offset against init entries, so the
                                        // earlier-fills step and the new-short step are both
                                        // skipped.
                                        info.pingcangNumber = info.okNumber;

                                        break;
                                    }
                                    else
                                    {
                                        // The init entry is smaller than the remainder, so its
                                        // whole long quantity counts as closed and the loop
                                        // continues.
                                        info.pingcangNumber = (Utils.PaseInt(info.pingcangNumber) + Utils.PaseInt(chicangInitList[i].totalHoldBuyNumber)).ToString();
                                        if (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - Utils.PaseInt(chicangInitList[i].totalHoldBuyNumber) == 0)
                                        {
                                            // openPrice is set after this if/else, so both
                                            // branches end with openPrice equal to the buy
                                            // average.
                                            chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice = "0";
                                            chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber = "0";
                                        }
                                        else
                                        {
                                            chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice = ((Utils.PaseDecimal(chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice) * (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber)) - Utils.PaseDecimal(chicangInitList[i].totalHoldBuyAdvPrice) * Utils.PaseInt(chicangInitList[i].totalHoldBuyNumber)) / (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - Utils.PaseInt(chicangInitList[i].totalHoldBuyNumber))).ToString();
                                            chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber = (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - Utils.PaseInt(chicangInitList[i].totalHoldBuyNumber)).ToString();

                                        }

                                        // Clearing the init entry keeps the same lots from being
                                        // closed twice.
                                        chicangInitList[i].totalHoldBuyAdvPrice = "0";
                                        chicangInitList[i].totalHoldBuyNumber = "0";
                                        chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice;

                                    }
                                }
                            }

                            // Step two for the sell looks at earlier buy fills with open lots,
                            // scanned from the end of chengjiaoList as on the buy side.
                            if (!Utils.nvl(info.pingcangNumber).Equals(info.okNumber))
                            {
                                for (int i = chengjiaoList.Count - 1; i >= 0; i--)
                                {
                                    if (chengjiaoList[i].accountNo.Equals(info.accountNo) && chengjiaoList[i].code.Equals(info.code) && chengjiaoList[i].buySale.Equals(Constants.TRADE_BUYSALE_BUY) && !chengjiaoList[i].pingcangNumber.Equals(chengjiaoList[i].okNumber))
                                    {

                                        // The earlier buy fill covers the rest of the sell. That
                                        // remainder comes off the total at the earlier fill's
                                        // okAdvPrice and is added to its pingcangNumber.
                                        if (Utils.PaseInt(chengjiaoList[i].okNumber) - Utils.PaseInt(chengjiaoList[i].pingcangNumber) >= Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))
                                        {
                                            // Closing exactly the whole long resets both price and
                                            // quantity here, which avoids a zero divisor in the
                                            // average.
                                            if (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)) == 0)
                                            {
                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice = "0";

                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber = "0";
                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice;

                                            }
                                            else
                                            {
                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice = ((Utils.PaseDecimal(chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice) * (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber)) - Utils.PaseDecimal(chengjiaoList[i].okAdvPrice) * (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))) / (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)))).ToString();

                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber = (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))).ToString();
                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice;
                                            }

                                            // Both this line and the next read
                                            // info.pingcangNumber, so the earlier fill is credited
                                            // before this fill is marked fully offset.
                                            chengjiaoList[i].pingcangNumber = (Utils.PaseInt(chengjiaoList[i].pingcangNumber) + (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber))).ToString();
                                            info.pingcangNumber = info.okNumber;
                                            break;
                                        }
                                        else
                                        {
                                            if (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - (Utils.PaseInt(chengjiaoList[i].okNumber) - Utils.PaseInt(chengjiaoList[i].pingcangNumber)) == 0)
                                            {
                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice = "0";

                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber = "0";
                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice;
                                            }
                                            else
                                            {
                                                // The earlier buy fill is used up. Its open lots are
                                                // removed from the average at its own price first,
                                                // and from the quantity after that.
                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice = ((Utils.PaseDecimal(chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice) * (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber)) - Utils.PaseDecimal(chengjiaoList[i].okAdvPrice) * (Utils.PaseInt(chengjiaoList[i].okNumber) - Utils.PaseInt(chengjiaoList[i].pingcangNumber))) / (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - (Utils.PaseInt(chengjiaoList[i].okNumber) - Utils.PaseInt(chengjiaoList[i].pingcangNumber)))).ToString();


                                                chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber = (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) - (Utils.PaseInt(chengjiaoList[i].okNumber) - Utils.PaseInt(chengjiaoList[i].pingcangNumber))).ToString();

                                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice;

                                            }
                                            // This reads the earlier fill's open lots, so it must
                                            // run before that fill's pingcangNumber is set to
                                            // okNumber.
                                            info.pingcangNumber = (Utils.PaseInt(info.pingcangNumber) + (Utils.PaseInt(chengjiaoList[i].okNumber) - Utils.PaseInt(chengjiaoList[i].pingcangNumber))).ToString();
                                            chengjiaoList[i].pingcangNumber = chengjiaoList[i].okNumber;
                                        }

                                    }

                                }
                            }

                            // The remainder becomes a short position at the sell's okAdvPrice,
                            // replacing the short-side values. Example: a sell of 6 with 4 offset
                            // gives a short of 2.
                            if (Utils.PaseInt(info.pingcangNumber) < Utils.PaseInt(info.okNumber))
                            {
                                chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice = info.okAdvPrice;
                                chicangTotalList[existChicangInfoIndex].totalHoldSaleNumber = (Utils.PaseInt(info.okNumber) - Utils.PaseInt(info.pingcangNumber)).ToString();
                                chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldSaleAdvPrice;
                            }
                            #endregion
                        }
                        else
                        {
                            #region"买"
                            // A buy on an entry with no short takes a weighted average over the
                            // old and new quantity. Example: a long of 4 at 50 plus a buy of 6 at
                            // 55 gives (200 + 330) ÷ 10 = 53. From an empty long, the result is
                            // simply the fill price.
                            chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice = ((Utils.PaseDecimal(chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice) * (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber)) + Utils.PaseDecimal(info.okAdvPrice) * Utils.PaseInt(info.okNumber)) / (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) + Utils.PaseInt(info.okNumber))).ToString();
                            chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber = (Utils.PaseInt(chicangTotalList[existChicangInfoIndex].totalHoldBuyNumber) + Utils.PaseInt(info.okNumber)).ToString();
                            chicangTotalList[existChicangInfoIndex].openPrice = chicangTotalList[existChicangInfoIndex].totalHoldBuyAdvPrice;
                            #endregion 
                        }

                    }
                }
                else//改持仓原来不存在
                {
                    // With no matching entry, a new position is built from the fill, using the
                    // window's brushes for other rows.
                    chicangInfo.dataBackColor = other_brush_back_data;
                    chicangInfo.dataFontColor = other_brush_font_data;
                    chicangInfo.headerBackColor = other_brush_back_header;
                    chicangInfo.headerFontColor = other_brush_font_header;

                    chicangInfo.accountNo = info.accountNo;
                    chicangInfo.currencyName = info.currencyName;
                    chicangInfo.code = info.code;
                    chicangInfo.tradeAddress = info.tradeAddress;
                    chicangInfo.tradeAccountNo = info.tradeAccountNo;
                    // New entries get the hold type for code "1", which the lookup above does not
                    // skip.
                    chicangInfo.holdType = Utils.getHoldTypeByCode("1");
                    // Only the fill's side gets its quantity and price; the opposite side starts
                    // at "0".
                    if (info.buySale.Equals(Constants.TRADE_BUYSALE_BUY))
                    {
                        chicangInfo.totalHoldBuyNumber = info.okNumber;
                        chicangInfo.totalHoldBuyAdvPrice = info.okAdvPrice;
                        chicangInfo.totalHoldSaleNumber = "0";
                        chicangInfo.totalHoldSaleAdvPrice = "0";
                    }
                    else
                    {
                        chicangInfo.totalHoldSaleNumber = info.okNumber;
                        chicangInfo.totalHoldSaleAdvPrice = info.okAdvPrice;
                        chicangInfo.totalHoldBuyNumber = "0";
                        chicangInfo.totalHoldBuyAdvPrice = "0";
                    }
                    // openPrice starts at the fill price, whichever side the fill opened.
                    chicangInfo.openPrice = info.okAdvPrice;
                    // codeType is looked up from heyueList by the contract code.
                    chicangInfo.codeType = Utils.getHeYueTypeCd(info.code, heyueList);
                    ChiCangInfo chicangInfo2 = new ChiCangInfo();
                    // The list receives what cloneChiCangInfo returns, while the method returns
                    // chicangInfo itself.
                    chicangInfo2 = cloneChiCangInfo(chicangInfo);
                    chicangTotalList.Add(chicangInfo2);

                }


            }
            catch (ZDException ze)
            {
                // Any failure is logged and reported as null, the same value used for an already
                // offset fill. List changes made before the exception stay in place.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ze.TargetSite + ze.Message + ze.StackTrace + ze.ToString());
                return null;
            }
            catch (Exception e)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, e.TargetSite + e.Message + e.StackTrace + e.ToString());
                return null;
            }

            // Every path that reaches this line returns non-null: either the new position or, for
            // an updated entry, the empty instance created at the start.
            return chicangInfo;
        }



        /// <summary>
        /// 初始化加载成交列表中，根据委托响应信息进一步确定成交信息中部分信息
        /// 更新成交列表中的成交价格，根据成交价格重新计算持仓均价
        /// 更新成交列表中的组合类型，以及根据组合类型更改持仓盈亏
        /// </summary>
        /// <param name="updateInfo"></param>
        /// <param name="info"></param>
        private void updateChengJiaoDetailInfoByWeituoInfo(WeiTuoInfo updateInfo, ChengJiaoDetailInfo info)
        {
            try
            {
                // Only for this price type is the fill's tradePrice replaced by the order
                // response's tradePrice. For any other type the fill keeps its own price.
                if (updateInfo.priceType == "1")//市价
                {
                    info.tradePrice = updateInfo.tradePrice;
                }
                // This is set unconditionally, so every fill passed through here gets the
                // single-leg combination type, whatever it held before.
                info.zuheType = Constants.TRADE_ZUHETYPE_DANTUI_HEYUE;
            }
            catch (Exception e)
            {
                // The exception object is built with the module, class and method names and the
                // log, and it is not rethrown. The method returns normally afterwards.
                ZDException ze = new ZDException(e, modalName, className, "updateChengJiaoDetailInfoByWeituoInfo", LogLevel.SYSTEMERROR, exceptionMsgLog);
            }

        }
    }
}
