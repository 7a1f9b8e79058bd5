/*
 * Turns market quote messages into fields of StockInfo rows, sets the colors of their cells, and
 * handles part of the order panel and the market tabs. updateMarketPriceData finds a row in
 * StockDataCollection by the code at offset 8 and snapshots the values it will compare against. It
 * then lets convertReceivePriceDataToStockInfo overwrite the row from fixed-width fields and
 * recolors the bid and ask cells. updateMarketData does the same from a MarketInfo filled by
 * MyReadString and also derives the change and percent change. Both read
 * fenggeInfo.hangQing_Data_Compare_Base and the shared upColor, downColor and brush_font_data
 * brushes, and they log exceptions through exceptionMsgLog instead of throwing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CybeRa.common;
using System.Media;
using System.Windows.Threading;
using CommonClassLib;


namespace CybeRa
{
    public partial class MainWindow : Window
    {
        #region 根据到价价格获取档次价格和数量
        /// <summary>
        /// Fills one StockInfo from a fixed-width message, starting at offset 40, right after the
        /// 32-character code that updateMarketPriceData reads at offset 8. The layout is: time, 6
        /// chars; five buy prices then five sell prices, 12 each (46-165); five buy quantities then
        /// five sell quantities, 6 each (166-225); two totals of 12 (226-249); five buy order
        /// counts then five sell order counts, 6 each (250-309); two order totals of 6 (310-321);
        /// and the expected price of 12 (322-333). A complete message is therefore 334 characters
        /// long.
        /// </summary>
        private void convertReceivePriceDataToStockInfo(StockInfo info, string receiveContnt)
        {
            try
            {
                // Each field has a length check that returns at once. A short message therefore
                // updates the leading fields, leaves the rest of the row as it was, and logs no
                // error.
                int startIndex = 40;
                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                // The time is stored on every message long enough to hold it, whatever
                // Utils.getTime_Len8 returns, unlike the prices below.
                string time = receiveContnt.Substring(startIndex, 6);
                info.time = Utils.getTime_Len8(time);
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 12)
                {
                    return;
                }
                // Prices are trimmed and passed through Utils.getFormatMoney. When Utils.isNull is
                // true for the result, the row keeps its previous price, so a blank level never
                // clears a displayed price. The same rule holds for all ten price levels.
                string buyPrice = Utils.getFormatMoney(receiveContnt.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(buyPrice))
                {
                    info.buyPrice = buyPrice;
                }
                // Advancing startIndex after every field is what keeps the later offsets right, so
                // inserting or resizing a field shifts every field after it. Example: after the
                // five buy prices, startIndex is 40 + 6 + 5*12 = 106, where the first sell price
                // begins.
                startIndex += 12;

                if (receiveContnt.Length < startIndex + 12)
                {
                    return;
                }
                string buyPrice2 = Utils.getFormatMoney(receiveContnt.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(buyPrice2))
                {
                    info.buyPrice2 = buyPrice2;
                }
                startIndex += 12;

                if (receiveContnt.Length < startIndex + 12)
                {
                    return;
                }
                string buyPrice3 = Utils.getFormatMoney(receiveContnt.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(buyPrice3))
                {
                    info.buyPrice3 = buyPrice3;
                }
                startIndex += 12;

                if (receiveContnt.Length < startIndex + 12)
                {
                    return;
                }
                string buyPrice4 = Utils.getFormatMoney(receiveContnt.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(buyPrice4))
                {
                    info.buyPrice4 = buyPrice4;
                }
                startIndex += 12;

                if (receiveContnt.Length < startIndex + 12)
                {
                    return;
                }
                string buyPrice5 = Utils.getFormatMoney(receiveContnt.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(buyPrice5))
                {
                    info.buyPrice5 = buyPrice5;
                }
                startIndex += 12;

                if (receiveContnt.Length < startIndex + 12)
                {
                    return;
                }
                // The five sell prices run from 106 to 165; the quantity block starts at 166.
                string salePrice = Utils.getFormatMoney(receiveContnt.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(salePrice))
                {
                    info.salePrice = salePrice;
                }
                startIndex += 12;

                if (receiveContnt.Length < startIndex + 12)
                {
                    return;
                }
                string salePrice2 = Utils.getFormatMoney(receiveContnt.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(salePrice2))
                {
                    info.salePrice2 = salePrice2;
                }
                startIndex += 12;

                if (receiveContnt.Length < startIndex + 12)
                {
                    return;
                }
                string salePrice3 = Utils.getFormatMoney(receiveContnt.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(salePrice3))
                {
                    info.salePrice3 = salePrice3;
                }
                startIndex += 12;

                if (receiveContnt.Length < startIndex + 12)
                {
                    return;
                }
                string salePrice4 = Utils.getFormatMoney(receiveContnt.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(salePrice4))
                {
                    info.salePrice4 = salePrice4;
                }
                startIndex += 12;

                if (receiveContnt.Length < startIndex + 12)
                {
                    return;
                }
                string salePrice5 = Utils.getFormatMoney(receiveContnt.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(salePrice5))
                {
                    info.salePrice5 = salePrice5;
                }
                startIndex += 12;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                // Quantities are assigned as trimmed text, with no null check and no formatting.
                // An all-blank field therefore sets the quantity to an empty string instead of
                // keeping the old one; this holds for all ten quantity fields.
                string buyNumber = receiveContnt.Substring(startIndex, 6).Trim();
                info.buyNumber = buyNumber;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string buyNumber2 = receiveContnt.Substring(startIndex, 6).Trim();
                info.buyNumber2 = buyNumber2;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string buyNumber3 = receiveContnt.Substring(startIndex, 6).Trim();
                info.buyNumber3 = buyNumber3;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string buyNumber4 = receiveContnt.Substring(startIndex, 6).Trim();
                info.buyNumber4 = buyNumber4;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string buyNumber5 = receiveContnt.Substring(startIndex, 6).Trim();
                info.buyNumber5 = buyNumber5;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string saleNumber = receiveContnt.Substring(startIndex, 6).Trim();
                info.saleNumber = saleNumber;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string saleNumber2 = receiveContnt.Substring(startIndex, 6).Trim();
                info.saleNumber2 = saleNumber2;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string saleNumber3 = receiveContnt.Substring(startIndex, 6).Trim();
                info.saleNumber3 = saleNumber3;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string saleNumber4 = receiveContnt.Substring(startIndex, 6).Trim();
                info.saleNumber4 = saleNumber4;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string saleNumber5 = receiveContnt.Substring(startIndex, 6).Trim();
                info.saleNumber5 = saleNumber5;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 12)
                {
                    return;
                }
                // The two totals beyond the fifth level are 12 characters wide, twice the width of
                // the per-level quantities. The buy total starts at 226 and the sell total at 238.
                string buyNumber_OtherTotal = receiveContnt.Substring(startIndex, 12).Trim();
                info.buyNumber_OtherTotal = buyNumber_OtherTotal;
                startIndex += 12;

                if (receiveContnt.Length < startIndex + 12)
                {
                    return;
                }
                string saleNumber_OtherTotal = receiveContnt.Substring(startIndex, 12).Trim();
                info.saleNumber_OtherTotal = saleNumber_OtherTotal;
                startIndex += 12;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                // The per-level order counts begin at 250. They follow the same six-character,
                // always-overwrite rule as the quantities.
                string buyOrderNumber = receiveContnt.Substring(startIndex, 6).Trim();
                info.buyOrderNumber = buyOrderNumber;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string buyOrderNumber2 = receiveContnt.Substring(startIndex, 6).Trim();
                info.buyOrderNumber2 = buyOrderNumber2;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string buyOrderNumber3 = receiveContnt.Substring(startIndex, 6).Trim();
                info.buyOrderNumber3 = buyOrderNumber3;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string buyOrderNumber4 = receiveContnt.Substring(startIndex, 6).Trim();
                info.buyOrderNumber4 = buyOrderNumber4;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string buyOrderNumber5 = receiveContnt.Substring(startIndex, 6).Trim();
                info.buyOrderNumber5 = buyOrderNumber5;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string saleOrderNumber = receiveContnt.Substring(startIndex, 6).Trim();
                info.saleOrderNumber = saleOrderNumber;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string saleOrderNumber2 = receiveContnt.Substring(startIndex, 6).Trim();
                info.saleOrderNumber2 = saleOrderNumber2;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string saleOrderNumber3 = receiveContnt.Substring(startIndex, 6).Trim();
                info.saleOrderNumber3 = saleOrderNumber3;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string saleOrderNumber4 = receiveContnt.Substring(startIndex, 6).Trim();
                info.saleOrderNumber4 = saleOrderNumber4;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string saleOrderNumber5 = receiveContnt.Substring(startIndex, 6).Trim();
                info.saleOrderNumber5 = saleOrderNumber5;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                // These two order totals are only 6 characters wide, unlike the 12-character
                // quantity totals at 226 and 238.
                string buyOrderNumber_OtherTotal = receiveContnt.Substring(startIndex, 6).Trim();
                info.buyOrderNumber_OtherTotal = buyOrderNumber_OtherTotal;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 6)
                {
                    return;
                }
                string saleOrderNumber_OtherTotal = receiveContnt.Substring(startIndex, 6).Trim();
                info.saleOrderNumber_OtherTotal = saleOrderNumber_OtherTotal;
                startIndex += 6;

                if (receiveContnt.Length < startIndex + 12)
                {
                    return;
                }
                // The expected price is the last field, at 322. Unlike the other prices, it is
                // stored even when getFormatMoney yields a value for which Utils.isNull is true.
                string expected_Price = receiveContnt.Substring(startIndex, 12).Trim();
                info.expected_Price = Utils.getFormatMoney(expected_Price);
                startIndex += 12;
            }
            catch (Exception ex)
            {
                // A null message or any other exception ends the parse here; fields already
                // written stay on the row.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "convertreceivepricedatatostockinfo");
            }
        }

        #endregion

        #region 行情通信结果解析
        /// <summary>
        /// Applies a quote parsed by MarketInfo.MyReadString to the StockInfo returned by
        /// getStockInfoByCode, then recalculates the change against oldTradePrice and the cell
        /// colors. A code that is empty or not found leaves every row untouched.
        /// </summary>
        public void updateMarketData(string receivedMessage)
        {
            try
            {
                MarketInfo newInfo = new MarketInfo();
                newInfo.MyReadString(receivedMessage);
                string code = newInfo.code;
                // If MyReadString leaves code null, Equals throws and the catch at the end logs
                // it.
                if (!code.Equals(""))
                {
                    StockInfo info = getStockInfoByCode(code);
                    if (info == null)
                    {
                        info = getStockInfoByCode(code);
                    }
                    if (info != null)
                    {
                        // The baseline values are captured before any field is overwritten. With
                        // the setting "上一笔" they are the row's current bid and ask values.
                        // Otherwise both prices are compared with oldTradePrice and both
                        // quantities with oldNumber.
                        string oldBuyPrice = "", oldSalePrice = "", oldBuyNumber = "", oldSaleNumber = "";
                        // oldCurrPrice is taken before currPrice is replaced, so that the
                        // last-price color below can show the direction of this tick.
                        string oldCurrPrice = info.currPrice;
                        if (fenggeInfo.hangQing_Data_Compare_Base.Equals("上一笔"))
                        {
                            oldBuyPrice = Utils.nvl(info.buyPrice);
                            oldSalePrice = Utils.nvl(info.salePrice);
                            oldBuyNumber = Utils.nvl(info.buyNumber);
                            oldSaleNumber = Utils.nvl(info.saleNumber);
                        }
                        else
                        {
                            oldBuyPrice = Utils.nvl(info.oldTradePrice);
                            oldSalePrice = Utils.nvl(info.oldTradePrice);
                            oldBuyNumber = Utils.nvl(info.oldNumber);
                            oldSaleNumber = Utils.nvl(info.oldNumber);
                        }
                        // Each field is copied only when Utils.isNull is false for the new value,
                        // so a partial quote keeps the earlier values of every field it lacks.
                        if (!Utils.isNull(newInfo.buyPrice))
                        {
                            info.buyPrice = newInfo.buyPrice;
                        }
                        if (!Utils.isNull(newInfo.buyNumber))
                        {
                            info.buyNumber = newInfo.buyNumber;
                        }
                        if (!Utils.isNull(newInfo.salePrice))
                        {
                            info.salePrice = newInfo.salePrice;
                        }
                        if (!Utils.isNull(newInfo.saleNumber))
                        {
                            info.saleNumber = newInfo.saleNumber;
                        }
                        if (!Utils.isNull(newInfo.currPrice))
                        {
                            info.currPrice = newInfo.currPrice;
                        }
                        if (!Utils.isNull(newInfo.currNumber))
                        {
                            info.currNumber = newInfo.currNumber;
                        }
                        if (!Utils.isNull(newInfo.high))
                        {
                            info.high = newInfo.high;
                        }
                        if (!Utils.isNull(newInfo.low))
                        {
                            info.low = newInfo.low;
                        }
                        if (!Utils.isNull(newInfo.close))
                        {
                            info.close = newInfo.close;
                        }
                        if (!Utils.isNull(newInfo.oldClose))
                        {
                            info.oldClose = newInfo.oldClose;
                        }
                        if (!Utils.isNull(newInfo.filledNum))
                        {
                            // The quote's filledNum is stored in totalNumber and holdNum in
                            // holdNumber; the field names differ between MarketInfo and StockInfo.
                            info.totalNumber = newInfo.filledNum;
                        }
                        if (!Utils.isNull(newInfo.holdNum))
                        {
                            info.holdNumber = newInfo.holdNum;
                        }
                        //当前行情消涨跌
                        if (Utils.isNull(info.currPrice) || Utils.isNull(info.oldTradePrice) || Utils.PaseDecimal(info.oldTradePrice) == 0)
                        {
                            // Without a current price or a nonzero oldTradePrice no change can be
                            // computed. The zero check also keeps the percent division below from
                            // dividing by zero. Both texts are cleared and the change color reset.
                            info.upDown ="";
                            info.upDownPercent = "";
                            info.cellFontColor6 = this.brush_font_data;
                            
                        }
                        else
                        {
                            // The change is currPrice minus oldTradePrice, and the percent is then
                            // computed from the already formatted change. Example: currPrice 105.5
                            // and oldTradePrice 100 give upDown 5.5 and upDownPercent 5.5 * 100 /
                            // 100 = 5.5, each before getFormatMoney.
                            info.upDown = Utils.getFormatMoney(((Utils.PaseDecimal(info.currPrice) - Utils.PaseDecimal(info.oldTradePrice)).ToString()));
                            info.upDownPercent = Utils.getFormatMoney(((Utils.PaseDecimal(info.upDown) * 100) / Utils.PaseDecimal(info.oldTradePrice)).ToString());
                            // The sign of the change picks the color of the change column:
                            // positive gives upColor, negative gives downColor, and zero gives the
                            // normal data brush.
                            if(Utils.PaseDecimal(info.upDown)>0)
                            {
                                info.cellFontColor6 = this.upColor;
                            }
                            else if (Utils.PaseDecimal(info.upDown) < 0)
                            {
                                info.cellFontColor6 = this.downColor;
                            }
                            else
                            {
                                info.cellFontColor6 = this.brush_font_data;
                            }
                        }

                        //设置现价颜色
                        if (Utils.isNull(info.currPrice))
                        {
                            // With no current price, the last-price cell falls back to the normal
                            // data brush.
                            info.cellFontColor = this.brush_font_data;
                        }
                        else
                        {
                            // The last-price color compares the new price with the one held before
                            // this update: a rise gives upColor, a fall downColor, and no change
                            // the normal brush. When there was no earlier price, the existing
                            // cellFontColor is left as it is.
                            if (!Utils.isNull(oldCurrPrice))
                            {
                                if (Utils.PaseDecimal(oldCurrPrice) > Utils.PaseDecimal(info.currPrice))
                                {
                                    info.cellFontColor = this.downColor;
                                }
                                else if (Utils.PaseDecimal(oldCurrPrice) < Utils.PaseDecimal(info.currPrice))
                                {
                                    info.cellFontColor = this.upColor;
                                }
                                else
                                {
                                    info.cellFontColor = this.brush_font_data;
                                }
                            }
                        }
                        // The change and last-price colors are already set at this point. Without
                        // current, bid and ask prices, the border and the four bid/ask colors are
                        // skipped and keep their earlier values.
                        if (Utils.isNull(info.currPrice) || Utils.isNull(info.buyPrice) || Utils.isNull(info.salePrice))
                        {
                            return;
                        }
                        //价格上下限颜色
                        Utils.setHangQingBorderColor(info, xiadanInfo);
                        //买价颜色
                        if (Utils.isNull(oldBuyPrice) || Utils.isNull(info.buyPrice))
                        {
                            // Each of the four bid/ask cells compares its baseline with the new
                            // value. Old above new gives downColor, old below new gives upColor,
                            // and equal values or a missing side give the normal brush. Example in
                            // "上一笔" mode: a bid of 10.50 followed by 10.60 colors the cell
                            // upColor.
                            info.cellFontColor2 = this.brush_font_data;
                        }
                        else
                        {
                            if (Utils.PaseDecimal(oldBuyPrice) > Utils.PaseDecimal(info.buyPrice))
                            {
                                info.cellFontColor2 = this.downColor;
                            }
                            else if (Utils.PaseDecimal(oldBuyPrice) < Utils.PaseDecimal(info.buyPrice))
                            {
                                info.cellFontColor2 = this.upColor;
                            }
                            else
                            {
                                info.cellFontColor2 = this.brush_font_data;
                            }
                        }

                        //买量颜色
                        if (Utils.isNull(oldBuyNumber) || Utils.isNull(info.buyNumber))
                        {
                            // Quantities use the same rule. In the other mode, both bid and ask
                            // sizes are measured against oldNumber, so a bid size of 8 after a
                            // last trade of 5 shows upColor.
                            info.cellFontColor4 = this.brush_font_data;
                        }
                        else
                        {
                            if (Utils.PaseDecimal(oldBuyNumber) > Utils.PaseDecimal(info.buyNumber))
                            {
                                info.cellFontColor4 = this.downColor;
                            }
                            else if (Utils.PaseDecimal(oldBuyNumber) < Utils.PaseDecimal(info.buyNumber))
                            {
                                info.cellFontColor4 = this.upColor;
                            }
                            else
                            {
                                info.cellFontColor4 = this.brush_font_data;
                            }
                        }

                        //卖价颜色
                        if (Utils.isNull(oldSalePrice) || Utils.isNull(info.salePrice))
                        {
                            // In the mode other than "上一笔", the ask is also compared with
                            // oldTradePrice. An ask above the last trade price therefore colors up
                            // even if the ask itself fell since the previous quote.
                            info.cellFontColor3 = this.brush_font_data;
                        }
                        else
                        {
                            if (Utils.PaseDecimal(oldSalePrice) > Utils.PaseDecimal(info.salePrice))
                            {
                                info.cellFontColor3 = this.downColor;
                            }
                            else if (Utils.PaseDecimal(oldSalePrice) < Utils.PaseDecimal(info.salePrice))
                            {
                                info.cellFontColor3 = this.upColor;
                            }
                            else
                            {
                                info.cellFontColor3 = this.brush_font_data;
                            }
                        }

                        //卖量颜色
                        if (Utils.isNull(oldSaleNumber) || Utils.isNull(info.saleNumber))
                        {
                            // The ask quantity color follows the same comparison, against
                            // oldSaleNumber.
                            info.cellFontColor5 = this.brush_font_data;
                        }
                        else
                        {
                            if (Utils.PaseDecimal(oldSaleNumber) > Utils.PaseDecimal(info.saleNumber))
                            {
                                info.cellFontColor5 = this.downColor;
                            }
                            else if (Utils.PaseDecimal(oldSaleNumber) < Utils.PaseDecimal(info.saleNumber))
                            {
                                info.cellFontColor5 = this.upColor;
                            }
                            else
                            {
                                info.cellFontColor5 = this.brush_font_data;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed parse, is logged under this method's name, and
                // the rest of the update is dropped.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "updatemarketdata");
            }
        }

        /// <summary>
        /// Handles the fixed-width depth message. It reads the code from characters 8 to 39,
        /// updates the first matching row of StockDataCollection through
        /// convertReceivePriceDataToStockInfo, and then colors that row's bid and ask cells. Unlike
        /// updateMarketData, it does not touch the change, the percent change or the last-price
        /// color.
        /// </summary>
        public void updateMarketPriceData(string receivedMessage)
        {
            try
            {
                // A message shorter than 40 characters makes Substring throw; the catch logs it
                // and nothing is updated.
                string code = receivedMessage.Substring(8, 32).Trim();
                if (!code.Equals(""))
                {
                    bool isAllContains = false;
                    int rowIndex = -1;
                    // This is a linear search by exact code, so when codes are duplicated only the
                    // first row is updated.
                    for (int i = 0; i < this.StockDataCollection.Count; i++)
                    {
                        if (this.StockDataCollection[i].code.Equals(code))
                        {
                            isAllContains = true;
                            rowIndex = i;
                            break;
                        }
                    }
                    if (isAllContains)
                    {
                        // The baselines must be read before the converter runs, because it writes
                        // straight into the same row object. Reading them afterwards would compare
                        // each value with itself and always give the normal brush.
                        string oldBuyPrice2 = "", oldSalePrice2 = "", oldBuyNumber2 = "", oldSaleNumber2 = "";
                        if (fenggeInfo.hangQing_Data_Compare_Base.Equals("上一笔"))
                        {
                            oldBuyPrice2 = Utils.nvl(this.StockDataCollection[rowIndex].buyPrice);
                            oldSalePrice2 = Utils.nvl(this.StockDataCollection[rowIndex].salePrice);
                            oldBuyNumber2 = Utils.nvl(this.StockDataCollection[rowIndex].buyNumber);
                            oldSaleNumber2 = Utils.nvl(this.StockDataCollection[rowIndex].saleNumber);
                        }
                        else
                        {
                            oldBuyPrice2 = Utils.nvl(this.StockDataCollection[rowIndex].oldTradePrice);
                            oldSalePrice2 = Utils.nvl(this.StockDataCollection[rowIndex].oldTradePrice);
                            oldBuyNumber2 = Utils.nvl(this.StockDataCollection[rowIndex].oldNumber);
                            oldSaleNumber2 = Utils.nvl(this.StockDataCollection[rowIndex].oldNumber);
                        }
                        // Parsing mutates the row in place, and the same instance is then read
                        // back through rowIndex for the checks and colors.
                        convertReceivePriceDataToStockInfo(this.StockDataCollection[rowIndex], receivedMessage);
                        // The converter sets no current price, so currPrice here is whatever an
                        // earlier message stored. Until one has stored it, no colors or border are
                        // applied.
                        if (Utils.isNull(this.StockDataCollection[rowIndex].currPrice) || Utils.isNull(this.StockDataCollection[rowIndex].buyPrice) || Utils.isNull(this.StockDataCollection[rowIndex].salePrice))
                        {
                            return;
                        }
                        //价格上下限颜色
                        Utils.setHangQingBorderColor(this.StockDataCollection[rowIndex], xiadanInfo);
                        //买价颜色
                        if (Utils.isNull(oldBuyPrice2) || Utils.isNull(this.StockDataCollection[rowIndex].buyPrice))
                        {
                            // The color rules match updateMarketData: old above new gives
                            // downColor, old below new gives upColor, and anything else the normal
                            // brush.
                            this.StockDataCollection[rowIndex].cellFontColor2 = this.brush_font_data;
                        }
                        else
                        {
                            if (Utils.PaseDecimal(oldBuyPrice2) > Utils.PaseDecimal(this.StockDataCollection[rowIndex].buyPrice))
                            {
                                this.StockDataCollection[rowIndex].cellFontColor2 = this.downColor;
                            }
                            else if (Utils.PaseDecimal(oldBuyPrice2) < Utils.PaseDecimal(this.StockDataCollection[rowIndex].buyPrice))
                            {
                                this.StockDataCollection[rowIndex].cellFontColor2 = this.upColor;
                            }
                            else
                            {
                                this.StockDataCollection[rowIndex].cellFontColor2 = this.brush_font_data;

                            }
                        }

                        //买量颜色
                        if (Utils.isNull(oldBuyNumber2) || Utils.isNull(this.StockDataCollection[rowIndex].buyNumber))
                        {
                            this.StockDataCollection[rowIndex].cellFontColor4 = this.brush_font_data;
                        }
                        else
                        {
                            if (Utils.PaseDecimal(oldBuyNumber2) > Utils.PaseDecimal(this.StockDataCollection[rowIndex].buyNumber))
                            {
                                this.StockDataCollection[rowIndex].cellFontColor4 = this.downColor;
                            }
                            else if (Utils.PaseDecimal(oldBuyNumber2) < Utils.PaseDecimal(this.StockDataCollection[rowIndex].buyNumber))
                            {
                                this.StockDataCollection[rowIndex].cellFontColor4 = this.upColor;
                            }
                            else
                            {
                                this.StockDataCollection[rowIndex].cellFontColor4 = this.brush_font_data;
                            }
                        }

                        //卖价颜色
                        if (Utils.isNull(oldSalePrice2) || Utils.isNull(this.StockDataCollection[rowIndex].salePrice))
                        {
                            this.StockDataCollection[rowIndex].cellFontColor3 = this.brush_font_data;
                        }
                        else
                        {
                            if (Utils.PaseDecimal(oldSalePrice2) > Utils.PaseDecimal(this.StockDataCollection[rowIndex].salePrice))
                            {
                                this.StockDataCollection[rowIndex].cellFontColor3 = this.downColor;
                            }
                            else if (Utils.PaseDecimal(oldSalePrice2) < Utils.PaseDecimal(this.StockDataCollection[rowIndex].salePrice))
                            {
                                this.StockDataCollection[rowIndex].cellFontColor3 = this.upColor;
                            }
                            else
                            {
                                this.StockDataCollection[rowIndex].cellFontColor3 = this.brush_font_data;
                            }
                        }

                        //卖量颜色
                        if (Utils.isNull(oldSaleNumber2) || Utils.isNull(this.StockDataCollection[rowIndex].saleNumber))
                        {
                            this.StockDataCollection[rowIndex].cellFontColor5 = this.brush_font_data;
                        }
                        else
                        {
                            if (Utils.PaseDecimal(oldSaleNumber2) > Utils.PaseDecimal(this.StockDataCollection[rowIndex].saleNumber))
                            {
                                this.StockDataCollection[rowIndex].cellFontColor5 = this.downColor;
                            }
                            else if (Utils.PaseDecimal(oldSaleNumber2) < Utils.PaseDecimal(this.StockDataCollection[rowIndex].saleNumber))
                            {
                                this.StockDataCollection[rowIndex].cellFontColor5 = this.upColor;
                            }
                            else
                            {
                                this.StockDataCollection[rowIndex].cellFontColor5 = this.brush_font_data;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Failures are logged under this method's name; the row keeps whatever fields the
                // converter had already written.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "updatemarketpricedata");
            }
        }

        /// <summary>
        /// Reads a fixed-width trade block starting at the caller's startIndex: time 6, then open,
        /// high, low and last price of 12 each, last quantity 6, total volume 12 and hold 12, which
        /// is 84 characters in all. Like the quote parser, it stops silently at the first field
        /// that does not fit.
        /// </summary>
        private void makeFilledData(string receivedMessage, int startIndex, StockInfo info)
        {
            try
            {
                if (receivedMessage.Length < startIndex + 6)
                {
                    return;
                }
                // Unlike in convertReceivePriceDataToStockInfo, the time is trimmed first and
                // stored only when the converted value is not null.
                string time = receivedMessage.Substring(startIndex, 6).Trim();
                time = Utils.getTime_Len8(time);
                if (!Utils.isNull(time))
                {
                    info.time = time;
                }

                startIndex += 6;
                if (receivedMessage.Length < startIndex + 12)
                {
                    return;
                }
                // Blank prices after formatting keep the row's previous values for open, high, low
                // and last price.
                string open = Utils.getFormatMoney(receivedMessage.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(open))
                {
                    info.open = open;
                }
                startIndex += 12;

                if (receivedMessage.Length < startIndex + 12)
                {
                    return;
                }
                string high = Utils.getFormatMoney(receivedMessage.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(high))
                {
                    info.high = high;
                }
                startIndex += 12;

                if (receivedMessage.Length < startIndex + 12)
                {
                    return;
                }
                string low = Utils.getFormatMoney(receivedMessage.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(low))
                {
                    info.low = low;
                }
                startIndex += 12;

                if (receivedMessage.Length < startIndex + 12)
                {
                    return;
                }
                string currPrice = Utils.getFormatMoney(receivedMessage.Substring(startIndex, 12).Trim());
                if (!Utils.isNull(currPrice))
                {
                    info.currPrice = currPrice;
                }
                startIndex += 12;

                if (receivedMessage.Length < startIndex + 6)
                {
                    return;
                }
                // Quantities follow a different rule: a blank field sets "0" instead of keeping
                // the old value. Example: six spaces at this position store "0" in currNumber.
                string currNumber = receivedMessage.Substring(startIndex, 6).Trim();
                if (!Utils.isNull(currNumber))
                {
                    info.currNumber = currNumber;
                }
                else
                {
                    info.currNumber = "0";
                }
                startIndex += 6;

                if (receivedMessage.Length < startIndex + 12)
                {
                    return;
                }
                // Total volume and hold are 12 characters wide and follow the same
                // blank-means-zero rule.
                string totalNumber = receivedMessage.Substring(startIndex, 12).Trim();
                if (!Utils.isNull(totalNumber))
                {
                    info.totalNumber = totalNumber;
                }
                else
                {
                    info.totalNumber = "0";
                }
                startIndex += 12;

                if (receivedMessage.Length < startIndex + 12)
                {
                    return;
                }
                string holdNumber = receivedMessage.Substring(startIndex, 12).Trim();
                if (!Utils.isNull(holdNumber))
                {
                    info.holdNumber = holdNumber;
                }
                else
                {
                    info.holdNumber = "0";
                }
                startIndex += 12;
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "makefilleddata");
            }
        }
        #endregion


        #region 交易界面一些操作


        #region 条件控制
        /// <summary>
        /// Passes the condition price box and this scroll bar to Utils.textBoxIntValueChange with
        /// the arguments 1 and true. If the sender is not a ScrollBar, rb is null and the helper
        /// receives null.
        /// </summary>
        private void scrollBar_Condition_Price_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            System.Windows.Controls.Primitives.ScrollBar rb = sender as System.Windows.Controls.Primitives.ScrollBar;
            Utils.textBoxIntValueChange(this.textBox_Condition_Price, rb, 1, true);


        }

        private void scrollBar_Condition_Cancel_Seconds_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            System.Windows.Controls.Primitives.ScrollBar rb = sender as System.Windows.Controls.Primitives.ScrollBar;

        }

        private void checkBox_TiaoJian_Click(object sender, RoutedEventArgs e)
        {
            // The click handler only forwards to do_tiaojian_checkbox_changed.
            this.do_tiaojian_checkbox_changed();
        }

        private void do_tiaojian_checkbox_changed()
        {
            try
            {
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "do_tiaojian_checkbox_changed");
            }

        }

        private void checkBox_Condition_Again_Click(object sender, RoutedEventArgs e)
        {
        }

        private void checkBox_Condition_Cancel_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region 价格光标位置控制
        /// <summary>
        /// Clicking into the box and moving keyboard focus to it both go through
        /// condition_Price_Focus with xiadanInfo.Normal_Price_Position, so both ways in act the
        /// same. The cast throws if the sender is not a TextBox.
        /// </summary>
        private void textBox_Condition_Price_GotMouseCapture(object sender, MouseEventArgs e)
        {
            this.condition_Price_Focus((TextBox)sender, xiadanInfo.Normal_Price_Position);
        }

        private void textBox_Condition_Price_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            this.condition_Price_Focus((TextBox)sender, xiadanInfo.Normal_Price_Position);
        }
        #endregion

        /// <summary>
        /// The trigger-price box for modifying orders reuses the same focus handling and position
        /// setting as the condition price box.
        /// </summary>
        private void textBox_ModifyTriggerPrice_GotMouseCapture(object sender, MouseEventArgs e)
        {
            this.condition_Price_Focus((TextBox)sender, xiadanInfo.Normal_Price_Position);
        }

        private void textBox_ModifyTriggerPrice_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            this.condition_Price_Focus((TextBox)sender, xiadanInfo.Normal_Price_Position);
        }

        private void checkBox_YingSun_Click(object sender, RoutedEventArgs e)
        {
            // Moves keyboard focus to the common order group box after the checkbox is toggled.
            this.groupBox_XiaDan_common.Focus();
        }

        private void MenuItem_ZhiSunZhiYingSet_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The settings window is not opened unless isLogin returns true.
                if (!this.isLogin())
                {
                    return;
                }
                YingSunSet ysWindow = new YingSunSet();
                // Owner ties the dialog to this window, and ShowDialog blocks here until the
                // dialog closes.
                ysWindow.Owner = this;
                ysWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                // Errors here go through logException, not through the exceptionMsgLog calls used
                // elsewhere in this file.
                logException(ex);
            }
        }
        #endregion

        #region 交易事件
        private void comboBox_Price_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            priceTypeChanged();
        }
        //价格类型切换时
        private void priceTypeChanged()
        {
            // Nothing changes while loadDataFlag is set, so selection changes raised during
            // loading leave the controls as they are and the maximum volume is not recalculated.
            if (!this.loadDataFlag)
            {
                // The choice is matched by the item's Content text. "市价" disables the price box
                // and the condition price; "市价止损" disables the price but enables the condition
                // price; "限价止损" enables both; any other item enables the price and disables the
                // condition price. A null or non-ComboBoxItem selection throws here, outside any
                // try.
                if ((this.comboBox_Price_Type.SelectedItem as ComboBoxItem).Content.ToString().Equals("市价"))
                {
                    this.textBox_JiaGe.IsEnabled = false;
                    this.scrollBar_JiaGe.IsEnabled = false;

                    showHideConditions(0);
                }
                else if ((this.comboBox_Price_Type.SelectedItem as ComboBoxItem).Content.ToString().Equals("市价止损"))
                {
                    this.textBox_JiaGe.IsEnabled = false;
                    this.scrollBar_JiaGe.IsEnabled = false;


                    showHideConditions(1);
                }
                else if ((this.comboBox_Price_Type.SelectedItem as ComboBoxItem).Content.ToString().Equals("限价止损"))
                {
                    this.textBox_JiaGe.IsEnabled = true;
                    this.scrollBar_JiaGe.IsEnabled = true;


                    showHideConditions(1);
                }
                else
                {
                    this.textBox_JiaGe.IsEnabled = true;
                    this.scrollBar_JiaGe.IsEnabled = true;

                    showHideConditions(0);
                }
                // The maximum buy and sell volume is recalculated after each handled change,
                // whichever branch ran.
                this.calAndShowMaxBuySaleVol();
            }
        }
        /// <summary>
        /// A flag of 1 enables the first condition price box and its scroll bar; any other value,
        /// not only 0, disables them.
        /// </summary>
        private void showHideConditions(int showHideFlag)
        {
            try
            {
                //条件1
                if (showHideFlag == 1)
                {
                    this.textBox_Condition_Price.IsEnabled = true;
                    this.scrollBar_Condition_Price.IsEnabled = true;
                }
                else
                {
                    this.textBox_Condition_Price.IsEnabled = false;
                    this.scrollBar_Condition_Price.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }


        }
        /// <summary>
        /// The second condition price pair follows the same rule: 1 enables, and anything else
        /// disables.
        /// </summary>
        private void showHideConditions2(int showHideFlag)
        {
            try
            {
                //条件2
                if (showHideFlag == 1)
                {
                    this.textBox_Condition_Price2.IsEnabled = true;
                    this.scrollBar_Condition_Price2.IsEnabled = true;
                }
                else
                {
                    this.textBox_Condition_Price2.IsEnabled = false;
                    this.scrollBar_Condition_Price2.IsEnabled = false;
                }

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }

        }
        #endregion

        #region 行情操作
        /// <summary>
        /// 切换分市场显示的行情
        /// </summary>
        /// <param name="selectItem"></param>
        public void changeHangqing(TabItem selectItem)
        {
            try
            {
                // Returns until the window has loaded, because SelectionChanged can be raised
                // while the tab control is first populated.
                if (!this.IsLoaded) return;
                // Bolds and recolors the tab whose Tag matches the selected one and resets all the
                // others. Tag is typed as object, so == compares references.
                for (int i = 0; i < this.tabControl_HangQing.Items.Count; i++)
                {
                    if (((TabItem)this.tabControl_HangQing.Items[i]).Tag == selectItem.Tag)
                    {
                        ((TabItem)this.tabControl_HangQing.Items[i]).Foreground = Constants.tabControl_Foreground_Selected;
                        ((TabItem)this.tabControl_HangQing.Items[i]).FontWeight = FontWeights.Bold;
                    }
                    else
                    {
                        ((TabItem)this.tabControl_HangQing.Items[i]).Foreground = Constants.tabControl_Foreground;
                        ((TabItem)this.tabControl_HangQing.Items[i]).FontWeight = FontWeights.Normal;
                    }
                }
                // The old exchange is logged before currentSelectedExchangeNo is replaced;
                // swapping these calls would log the new value twice.
                requestInfoLog.log(LogLevel.IMPORTANT, "行情tab切换，原交易所："+this.currentSelectedExchangeNo);
                currentSelectedExchangeNo = this.getExchangeNo();
                requestInfoLog.log(LogLevel.IMPORTANT, "行情tab切换，新交易所：" + this.currentSelectedExchangeNo);
                // The grid is rebound after the field is updated, so bindDataGridViewData receives
                // the same value that was just logged.
                this.bindDataGridViewData(currentSelectedExchangeNo);
            }
            catch (Exception ex)
            {
                // Any failure in restyling, logging or rebinding is logged without the method-name
                // argument that the parsers pass.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        /// <summary>
        /// 行情表格上面的分市场选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl_HangQing_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Uses the tab control's SelectedItem rather than the event arguments. Once the
                // window has loaded, a null selection makes changeHangqing throw, and its own
                // catch logs the failure.
                changeHangqing((TabItem)this.tabControl_HangQing.SelectedItem);
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }



        #endregion
    }
}
