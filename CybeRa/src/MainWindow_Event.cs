/*
 * Event handlers for the main trading window. They switch the position tabs and show or hide
 * closing controls, and they react to market grid resizes. They also fill the order entry panel
 * from a price popup row or a held position, check the buy and sell buttons against the direction
 * box, and reset grid column widths from context menus. The order entry panel comes in two
 * layouts: the suffix-2 controls inside StackPanel_Order2 (the "左右" style) and the unsuffixed
 * standard controls. Each filler first picks one layout and then writes only that layout's
 * exchange, product and contract boxes, except textBox_KaiPing, which the popup filler also sets
 * while the suffix-2 panel is showing. The handlers share window state: the xiadanInfo setting
 * flags, ChiCangDataList, currSelectedContract and startReceiveMarketDataFlag. Many handlers catch
 * every exception and pass it to ZDException with their own name instead of letting it leave the
 * handler.
 */
using ActivityLibraryComFunction;
using CommonClassLib;
using System;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ICSharpCode.SharpZipLib.Zip;
using CybeRa.bean;
using CybeRa.common;
using DataGrid = System.Windows.Controls.DataGrid;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {


        /// <summary>
        /// 持仓切换事件
        /// </summary>
        /// <param name="sender">事件发生控件</param>
        /// <param name="e">参数</param>
        private void tabControl_ChiCang_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The selected tab's header text and xiadanInfo.Normal_PingKai_Beyond_Flag decide
            // which position controls are visible. A flag of exactly "1" shows the closing buttons
            // on the matching tab, and any other value hides them. Headers are matched by
            // substring, so any header that contains 明细, 合计 or 国内持仓 triggers that tab's branch.
            try
            {
                System.Windows.Controls.TabItem selectedTabItem = tabControl_ChiCang.SelectedItem as System.Windows.Controls.TabItem;
                // With no tab selected, only the four total-tab closing controls are set from the
                // flag, and the method returns while the detail and domestic controls keep their
                // current state. If xiadanInfo is also null, the method goes on, and every header
                // test below fails its null check. That collapses the tab-specific controls, shows
                // the refresh button and refreshes the totals hint.
                if (selectedTabItem == null && xiadanInfo != null)
                {
                    if (xiadanInfo.Normal_PingKai_Beyond_Flag == "1")
                    {
                        Button_ChiCang_DuiJiaPingCang.Visibility = Visibility.Visible;
                        Button_ChiCang_MarketFanShouKaiCang.Visibility = Visibility.Visible;
                        Button_ChiCang_MarketPingCang.Visibility = Visibility.Visible;
                        CheckBox_PingCangNoticeFlag.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Button_ChiCang_DuiJiaPingCang.Visibility = Visibility.Collapsed;
                        Button_ChiCang_MarketFanShouKaiCang.Visibility = Visibility.Collapsed;
                        Button_ChiCang_MarketPingCang.Visibility = Visibility.Collapsed;
                        CheckBox_PingCangNoticeFlag.Visibility = Visibility.Collapsed;
                    }

                    return;
                }

                // changeTabChiCangDisplay runs for each position in the items collection that
                // holds the selected tab. The loop has no break, so a tab listed twice would be
                // handled twice.
                for (int j = 0; j < tabControl_ChiCang.Items.Count; j++)
                {
                    if (tabControl_ChiCang.Items[j] == selectedTabItem)
                    {
                        changeTabChiCangDisplay(selectedTabItem);
                    }
                }
                // The detail order button appears only on a tab whose header contains 明细. Every
                // other tab, and the no-selection case, collapses it.
                if (selectedTabItem != null && selectedTabItem.Header.ToString().IndexOf("明细") >= 0)
                {
                    Button_ChiCangDetail_Order.Visibility = Visibility.Visible;
                }
                else
                {
                    Button_ChiCangDetail_Order.Visibility = Visibility.Collapsed;
                }


                // The four total-tab closing controls follow the flag only on a 合计 tab. Every
                // other tab collapses them whatever the flag says, so the flag alone never makes
                // them visible there.
                if (selectedTabItem != null && selectedTabItem.Header.ToString().IndexOf("合计") >= 0)
                {
                    if (xiadanInfo.Normal_PingKai_Beyond_Flag == "1")
                    {
                        Button_ChiCang_DuiJiaPingCang.Visibility = Visibility.Visible;
                        Button_ChiCang_MarketFanShouKaiCang.Visibility = Visibility.Visible;
                        Button_ChiCang_MarketPingCang.Visibility = Visibility.Visible;
                        CheckBox_PingCangNoticeFlag.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Button_ChiCang_DuiJiaPingCang.Visibility = Visibility.Collapsed;
                        Button_ChiCang_MarketFanShouKaiCang.Visibility = Visibility.Collapsed;
                        Button_ChiCang_MarketPingCang.Visibility = Visibility.Collapsed;
                        CheckBox_PingCangNoticeFlag.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    Button_ChiCang_DuiJiaPingCang.Visibility = Visibility.Collapsed;
                    Button_ChiCang_MarketFanShouKaiCang.Visibility = Visibility.Collapsed;
                    Button_ChiCang_MarketPingCang.Visibility = Visibility.Collapsed;
                    CheckBox_PingCangNoticeFlag.Visibility = Visibility.Collapsed;
                }

                // The domestic tab hides the refresh button and empties
                // chicangTotalInfo.chicangTotalTxt, so no totals hint is shown there. Its own
                // closing buttons then follow the flag. Any other tab brings the refresh button
                // back, refills the hint through frush_ChiCang_Total_Hint and collapses the
                // domestic closing buttons.
                if (selectedTabItem != null && selectedTabItem.Header.ToString().IndexOf("国内持仓") >= 0)
                {
                    button_Frush_ChiCang.Visibility = Visibility.Collapsed;
                    chicangTotalInfo.chicangTotalTxt = "";
                    if (xiadanInfo.Normal_PingKai_Beyond_Flag == "1")
                    {
                        Button_ChiCangInner_DuiJiaPingCang.Visibility = Visibility.Visible;
                        CheckBox_PingCangInnerNoticeFlag.Visibility = Visibility.Visible;
                        Button_ChiCangInner_ShiJiaPingCang.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Button_ChiCangInner_DuiJiaPingCang.Visibility = Visibility.Collapsed;
                        CheckBox_PingCangInnerNoticeFlag.Visibility = Visibility.Collapsed;
                        Button_ChiCangInner_ShiJiaPingCang.Visibility = Visibility.Collapsed;
                    }


                }
                else
                {
                    button_Frush_ChiCang.Visibility = Visibility.Visible;
                    frush_ChiCang_Total_Hint();
                    Button_ChiCangInner_DuiJiaPingCang.Visibility = Visibility.Collapsed;
                    CheckBox_PingCangInnerNoticeFlag.Visibility = Visibility.Collapsed;
                    Button_ChiCangInner_ShiJiaPingCang.Visibility = Visibility.Collapsed;
                }

            }
            catch (Exception exp)
            {
                // Nothing is rethrown. A failure partway through leaves some controls updated and
                // others in their earlier state.
                new ZDException(exp, modalName, className, "tabControl_ChiCang_SelectionChanged"
                , LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.ISNOTWriteLog);
            }
        }





        /// <summary>
        /// 查询界面提示菜单点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Search_TiShi_Click(object sender, RoutedEventArgs e)
        {
            // The tab is chosen by its position from the end: the sixth item counted backwards in
            // tabControl_ChaXun. Adding or removing tabs after it changes which tab gets the font
            // change. With fewer than six items the index is negative and the indexer throws, and
            // this handler has no catch.
            changeTabFontDisplay(tabControl_ChaXun.Items[tabControl_ChaXun.Items.Count - 6] as TabItem);
            
        }



        #region 行情显示界面响应事件

        private void dataGrid_HangQing_SizeChanged(DataGrid sender, SizeChangedEventArgs e)
        {
            try
            {
                // Every market grid resize sets startReceiveMarketDataFlag to true.
                // MenuItem_DataGrid_HangQing_AutoWidth_Click clears the same flag while it
                // measures columns, so a resize during that work sets it back early.
                startReceiveMarketDataFlag = true;
            }
            catch (System.Exception exp)
            {
                // The catch sets the flag as well, so the flag ends up true on either path.
                startReceiveMarketDataFlag = true;
                new ZDException(exp, modalName, className, "dataGrid_HangQing_SizeChanged"
                , LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.ISNOTWriteLog);
            }
        }

        /// <summary>
        /// Each exchange's grid forwards to the shared handler above. The cast expects a WPF
        /// DataGrid, per the alias at the top of the file. Another sender type would throw
        /// InvalidCastException, which these wrappers do not catch.
        /// </summary>
        private void dataGrid_HangQing_CME_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((DataGrid)sender, e);
        }

        private void dataGrid_HangQing_CMECBT_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((DataGrid)sender, e);
        }

        private void dataGrid_HangQing_NYBOT_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((DataGrid)sender, e);
        }

        private void dataGrid_HangQing_ICE_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((DataGrid)sender, e);
        }

        private void dataGrid_HangQing_XEurex_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((DataGrid)sender, e);
        }

        private void dataGrid_HangQing_SGXQ_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((DataGrid)sender, e);
        }

        private void dataGrid_HangQing_TOCOM_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((DataGrid)sender, e);
        }

        private void dataGrid_HangQing_HKEX_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((DataGrid)sender, e);
        }

        private void dataGrid_HangQing_LME_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((DataGrid)sender, e);
        }



        /// <summary>
        /// Same forwarding as the other exchanges. The sender and event args are passed on
        /// unchanged.
        /// </summary>
        private void dataGrid_HangQing_KRX_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((DataGrid)sender, e);
        }

        private void dataGrid_HangQing_SelfDefine_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            dataGrid_HangQing_SizeChanged((DataGrid)sender, e);
        }

        #endregion


        #region 下单界面响应事件
        /// <summary>
        /// 当datagrid选中项改变时，更新文本框组内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void datagrid_Popup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection change and a double click both run fillPopupData, so either gesture
            // fills the order panel from the current popup row.
            try
            {
                fillPopupData();
            }
            catch (System.Exception exp)
            {
                new ZDException(exp, modalName, className, "datagrid_Popup_SelectionChanged"
                , LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.ISNOTWriteLog);
            }
        }

        /// <summary>
        /// 当datagrid中数据被双击时，更新文本框组内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridRow_Popup_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click on a row that is already selected raises no selection change. This
            // handler still refills the panel, which overwrites any manual edits with the row's
            // values.
            try
            {
                fillPopupData();
            }
            catch (System.Exception exp)
            {
                new ZDException(exp, modalName, className, "DataGridRow_Popup_MouseDoubleClick"
                , LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.ISNOTWriteLog);
            }
        }


        /// <summary>
        /// 填充Popup控件内的价格查询数据
        /// </summary>
        private void fillPopupData()
        {
            // The selected price row is read from the popup grid that belongs to the visible order
            // panel. It is then combined with the market row at currSelectedContract to fill that
            // panel's exchange, product, contract, direction, open/close, quantity and price. The
            // price is the row's price passed through Utils.getMarketHideData.
            try
            {
                PopupInfo myinfo = null;

                // A visible StackPanel_Order2 means the suffix-2 panel is in use. The popup grid
                // and the target controls are picked by the same test, so a row from one popup
                // only ever fills its own panel.
                if (StackPanel_Order2.Visibility == Visibility.Visible)
                {
                    myinfo = datagrid_Popup2.SelectedItem as PopupInfo;
                }
                else
                {
                    myinfo = datagrid_Popup.SelectedItem as PopupInfo;
                }

                // A selected PopupInfo and a bound item on market row currSelectedContract are
                // both required. An index outside the market grid's rows throws inside the try and
                // ends in the catch, with nothing changed.
                if (myinfo != null && this.dataGrid_HangQing != null
                    && this.dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem != null)
                {
                    StockInfo stock = this.dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem as StockInfo;

                    // A popup row whose price equals spaceString changes nothing, and so does a
                    // contract code that is null for Utils.isNull. The contract must also resolve
                    // through getHeyueInfoByCode, because its productCode fills the product box.
                    if (!CybeRa.common.Utils.isNull(stock.code) && myinfo.price != spaceString)
                    {
                        HeYueInfo heyue = getHeyueInfoByCode(stock.code);
                        if (heyue != null)
                        {
                            if (StackPanel_Order2.Visibility == Visibility.Visible)
                            {
                                //显示左右买卖DataGrid
                                this.comboBox_Jiaoyisuo2.SelectedValue = stock.jiaoyisuo;
                                this.comboBox_Commodity2.SelectedValue = heyue.productCode;
                                this.comboBox_Heyue2.SelectedValue = stock.code;

                                //设置买卖标识
                                if (myinfo.name.StartsWith(CybeRa.common.Constants.TRADE_BUYSALE_BUY))
                                {
                                    // The direction is the opposite of the clicked side. A row
                                    // whose name starts with the buy constant fills sale in green,
                                    // and any other row fills buy in red. So clicking a
                                    // buy-prefixed price level prepares an order that sells at
                                    // that price.
                                    textBox_MaiMai2.Text = CybeRa.common.Constants.TRADE_BUYSALE_SALE;
                                    this.textBox_MaiMai2.Foreground = System.Windows.Media.Brushes.Green;
                                }
                                else
                                {
                                    textBox_MaiMai2.Text = CybeRa.common.Constants.TRADE_BUYSALE_BUY;
                                    this.textBox_MaiMai2.Foreground = System.Windows.Media.Brushes.Red;
                                }

                                // Only when Normal_HeYueChange_PriceChange_Flag is "1" are
                                // open/close and a contract default quantity worked out. For any
                                // other value the quantity is nomal_Default_Number, and
                                // textBox_KaiPing keeps whatever it held.
                                if (xiadanInfo.Normal_HeYueChange_PriceChange_Flag == "1")
                                {
                                    // Open is the default. The first ChiCangDataList row with the
                                    // same code decides the final value, and the loop breaks
                                    // there. If that row's totalHoldBuyNumber is not the string
                                    // "0", buy opens and sale closes. If it is "0", buy closes and
                                    // sale opens. Example: holding "3" long and clicking a
                                    // buy-prefixed row gives sale, which closes. Holding "0" long
                                    // gives sale, which opens. With no matching row the value
                                    // stays open.
                                    textBox_KaiPing.Text = CybeRa.common.Constants.TRADE_KAIPING_KAICANG; //设置开平标识

                                    for (int j = 0; j < this.ChiCangDataList.Count; j++)
                                    {
                                        if (ChiCangDataList[j].code.Equals(stock.code))
                                        {
                                            // The test is a string comparison against "0", so text
                                            // such as "0.0" or an empty string counts as a
                                            // non-zero holding.
                                            if (!ChiCangDataList[j].totalHoldBuyNumber.Equals("0"))
                                            {
                                                if (textBox_MaiMai2.Text.Equals(CybeRa.common.Constants.TRADE_BUYSALE_BUY))
                                                {
                                                    textBox_KaiPing.Text = CybeRa.common.Constants.TRADE_KAIPING_KAICANG;
                                                }
                                                else
                                                {
                                                    textBox_KaiPing.Text = CybeRa.common.Constants.TRADE_KAIPING_PINGCANG;
                                                }
                                            }
                                            else
                                            {
                                                if (textBox_MaiMai2.Text.Equals(CybeRa.common.Constants.TRADE_BUYSALE_BUY))
                                                {
                                                    textBox_KaiPing.Text = CybeRa.common.Constants.TRADE_KAIPING_PINGCANG;
                                                }
                                                else
                                                {
                                                    textBox_KaiPing.Text = CybeRa.common.Constants.TRADE_KAIPING_KAICANG;
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    // getHeYueDefaultQuantity takes the open/close text just
                                    // decided, so it must run after the loop above.
                                    textBox_ShuLiang2.Text = getHeYueDefaultQuantity(stock.code, false, textBox_KaiPing.Text);//设置默认数量
                                }
                                else
                                {
                                    textBox_ShuLiang2.Text = nomal_Default_Number.ToString();
                                }

                                //设置价格
                                textBox_JiaGe2.Text = CybeRa.common.Utils.getMarketHideData(myinfo.price);
                            }
                            else
                            {
                                //显示标准买卖表格
                                this.comboBox_Jiaoyisuo.SelectedValue = stock.jiaoyisuo;
                                // The standard panel repeats the same steps with the unsuffixed
                                // controls: contract boxes, opposite direction, open/close,
                                // quantity, then price.
                                this.comboBox_Commodity.SelectedValue = heyue.productCode;
                                this.comboBox_Heyue.SelectedValue = stock.code;

                                //设置买卖标识
                                if (myinfo.name.StartsWith(CybeRa.common.Constants.TRADE_BUYSALE_BUY))
                                {
                                    textBox_MaiMai.Text = CybeRa.common.Constants.TRADE_BUYSALE_SALE;
                                    this.textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Green;
                                }
                                else
                                {
                                    textBox_MaiMai.Text = CybeRa.common.Constants.TRADE_BUYSALE_BUY;
                                    this.textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Red;
                                }

                                // Same rule as for the suffix-2 panel. The first position row with
                                // this code decides open/close from whether its long count is the
                                // string "0".
                                if (xiadanInfo.Normal_HeYueChange_PriceChange_Flag == "1")
                                {
                                    textBox_KaiPing.Text = CybeRa.common.Constants.TRADE_KAIPING_KAICANG; //设置开平标识
                                    for (int j = 0; j < this.ChiCangDataList.Count; j++)
                                    {
                                        if (ChiCangDataList[j].code.Equals(stock.code))
                                        {
                                            if (!ChiCangDataList[j].totalHoldBuyNumber.Equals("0"))
                                            {
                                                if (textBox_MaiMai.Text.Equals(CybeRa.common.Constants.TRADE_BUYSALE_BUY))
                                                {
                                                    textBox_KaiPing.Text = CybeRa.common.Constants.TRADE_KAIPING_KAICANG;
                                                }
                                                else
                                                {
                                                    textBox_KaiPing.Text = CybeRa.common.Constants.TRADE_KAIPING_PINGCANG;
                                                }
                                            }
                                            else
                                            {
                                                if (textBox_MaiMai.Text.Equals(CybeRa.common.Constants.TRADE_BUYSALE_BUY))
                                                {
                                                    textBox_KaiPing.Text = CybeRa.common.Constants.TRADE_KAIPING_PINGCANG;
                                                }
                                                else
                                                {
                                                    textBox_KaiPing.Text = CybeRa.common.Constants.TRADE_KAIPING_KAICANG;
                                                }
                                            }
                                            break;
                                        }
                                    }


                                    // The quantity again depends on the final textBox_KaiPing
                                    // text, so this call must stay after the position scan.
                                    textBox_ShuLiang.Text = getHeYueDefaultQuantity(stock.code, false, textBox_KaiPing.Text);//设置默认数量
                                }
                                else
                                {
                                    textBox_ShuLiang.Text = nomal_Default_Number.ToString();
                                }



                                //设置价格
                                textBox_JiaGe.Text = CybeRa.common.Utils.getMarketHideData(myinfo.price);
                            }
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                // A null name on the popup row or a missing combo box value ends here. Controls
                // written before the failure keep their new values.
                new ZDException(exp, modalName, className, "fillPopupData"
                , LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.ISNOTWriteLog);
            }
        }



        /// <summary>
        /// 下单界面点买按钮时，调用的事件函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_JiaoYi_Buy_Click(object sender, RoutedEventArgs e)
        {
            // If the direction box disagrees with the buy button, the result depends on
            // Normal_Order_AutoDirect_Flag. With "1", the box is switched to buy in red before the
            // order call. Otherwise a message is shown and nothing is sent. On every path that
            // sends, the box and the argument passed to Button_JiaoYi_Click both say buy. Only the
            // standard panel's direction box is checked here.
            if (textBox_MaiMai.Text == CybeRa.common.Constants.TRADE_BUYSALE_SALE)
            {
                if (xiadanInfo.Normal_Order_AutoDirect_Flag != "1")
                {
                    System.Windows.Forms.MessageBox.Show("买卖方向与点击的按钮不一致！");
                    return;
                }
                else
                {
                    textBox_MaiMai.Text = CybeRa.common.Constants.TRADE_BUYSALE_BUY;
                    this.textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Red;
                    Button_JiaoYi_Click(sender, e, CybeRa.common.Constants.TRADE_BUYSALE_BUY);
                }
            }
            else
            {
                Button_JiaoYi_Click(sender, e, CybeRa.common.Constants.TRADE_BUYSALE_BUY);
            }
        }

        /// <summary>
        /// 下单界面卖按钮触发的事件函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_JiaoYi_Sale_Click(object sender, RoutedEventArgs e)
        {
            // This mirrors the buy button. A box showing buy is either flipped to sale in green,
            // when auto-direct is "1", or refused with a message. Any other box text goes straight
            // to Button_JiaoYi_Click with sale.
            if (textBox_MaiMai.Text == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
            {
                if (xiadanInfo.Normal_Order_AutoDirect_Flag != "1")
                {
                    System.Windows.Forms.MessageBox.Show("买卖方向与点击的按钮不一致！");
                    return;
                }
                else
                {
                    textBox_MaiMai.Text = CybeRa.common.Constants.TRADE_BUYSALE_SALE;
                    this.textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Green;
                    Button_JiaoYi_Click(sender, e, CybeRa.common.Constants.TRADE_BUYSALE_SALE);
                }
            }
            else
            {
                Button_JiaoYi_Click(sender, e, CybeRa.common.Constants.TRADE_BUYSALE_SALE);
            }
        }










        #endregion





        #region 持仓界面响应函数


        /// <summary>
        /// 将持仓信息填入下单面板
        /// </summary>
        /// <param name="info"></param>
        private void filledChiCangOrderDataInner(HoldInfoInner info)
        {
            // A domestic position (HoldInfoInner) fills the order panel with an order that closes
            // it. Normal_WeiTuo_Type, after Utils.nvl, picks the panel: "左右" writes the suffix-2
            // controls, and any other value writes the standard ones. A code that
            // getStockInfoByCode cannot resolve leaves the panel untouched.
            try
            {
                StockInfo stockInfo = getStockInfoByCode(info.code);
                if (stockInfo != null)
                {
                    if (CybeRa.common.Utils.nvl(xiadanInfo.Normal_WeiTuo_Type) == "左右")
                    {
                        // A contract whose productType equals TRADE_HEYUE_TYPE_KUAQI selects
                        // STARTEGY_NAME in the exchange box instead of the position's own exchange
                        // code.
                        if (stockInfo.productType == CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI)
                        {
                            this.comboBox_Jiaoyisuo2.SelectedValue = CybeRa.common.Constants.STARTEGY_NAME;
                        }
                        else
                        {
                            this.comboBox_Jiaoyisuo2.SelectedValue = info.jiaoyisuo_code;//交易所
                        }

                        this.comboBox_Commodity2.SelectedValue = stockInfo.commodityNo;//品种
                        this.comboBox_Heyue2.SelectedValue = info.code;//合约

                        // Open/close starts as PINGCANG. Only the SHFE branch below can replace it
                        // with PINGJIN.
                        this.comboBox_KaiPing2.Text = CybeRa.common.Constants.TRADE_KAIPING_PINGCANG;
                        //合计
                        if (info.totalHoldBuyNumber > 0)
                        {
                            // A long holding (totalHoldBuyNumber > 0) is closed by selling all of
                            // it at stockInfo.buyPrice. Otherwise the short side is bought back at
                            // stockInfo.salePrice. When both counts are zero, the buy branch runs
                            // with a quantity of 0.
                            this.textBox_MaiMai2.Text = CybeRa.common.Constants.TRADE_BUYSALE_SALE;
                            this.textBox_MaiMai2.Foreground = System.Windows.Media.Brushes.Green;
                            this.textBox_ShuLiang2.Text = info.totalHoldBuyNumber.ToString();
                            this.textBox_JiaGe2.Text = CybeRa.common.Utils.getMarketHideData(stockInfo.buyPrice);

                            // For SHFE, today's lots take precedence: PINGJIN with only today's
                            // quantity. Example: 5 long, 2 of them opened today, gives sale,
                            // PINGJIN and quantity 2. With 0 opened today it stays PINGCANG with
                            // quantity 5. Other exchange codes never reach PINGJIN.
                            if (info.jiaoyisuo_code == "SHFE")
                            {
                                if (info.todayHoldBuyNumber > 0)
                                {
                                    this.comboBox_KaiPing2.Text = CybeRa.common.Constants.TRADE_KAIPING_PINGJIN;
                                    this.textBox_ShuLiang2.Text = info.todayHoldBuyNumber.ToString();
                                }
                            }
                        }
                        else
                        {
                            this.textBox_MaiMai2.Text = CybeRa.common.Constants.TRADE_BUYSALE_BUY;
                            this.textBox_MaiMai2.Foreground = System.Windows.Media.Brushes.Red;
                            this.textBox_ShuLiang2.Text = info.totalHoldSaleNumber.ToString();
                            this.textBox_JiaGe2.Text = CybeRa.common.Utils.getMarketHideData(stockInfo.salePrice);

                            // Same SHFE rule for the short side. For example, 4 short with 1
                            // opened today gives buy, PINGJIN and quantity 1.
                            if (info.jiaoyisuo_code == "SHFE")
                            {
                                if (info.todayHoldSaleNumber > 0)
                                {
                                    this.comboBox_KaiPing2.Text = CybeRa.common.Constants.TRADE_KAIPING_PINGJIN;
                                    this.textBox_ShuLiang2.Text = info.todayHoldSaleNumber.ToString();
                                }
                            }
                        }
                    }
                    else
                    {
                        // The standard panel repeats the same steps with the unsuffixed controls:
                        // exchange choice, closing side, whole or today's quantity, and price.
                        if (stockInfo.productType == CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI)
                        {
                            this.comboBox_Jiaoyisuo.SelectedValue = CybeRa.common.Constants.STARTEGY_NAME;
                        }
                        else
                        {
                            this.comboBox_Jiaoyisuo.SelectedValue = info.jiaoyisuo_code;//交易所
                        }

                        this.comboBox_Commodity.SelectedValue = stockInfo.commodityNo;//品种
                        this.comboBox_Heyue.SelectedValue = info.code;//合约

                        this.comboBox_KaiPing.Text = CybeRa.common.Constants.TRADE_KAIPING_PINGCANG;
                        //合计
                        if (info.totalHoldBuyNumber > 0)
                        {
                            this.textBox_MaiMai.Text = CybeRa.common.Constants.TRADE_BUYSALE_SALE;
                            this.textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Green;
                            this.textBox_ShuLiang.Text = info.totalHoldBuyNumber.ToString();
                            this.textBox_JiaGe.Text = CybeRa.common.Utils.getMarketHideData(stockInfo.buyPrice);

                            // SHFE today-position rule for the standard panel, identical to the
                            // suffix-2 branch.
                            if (info.jiaoyisuo_code == "SHFE")
                            {
                                if (info.todayHoldBuyNumber > 0)
                                {
                                    this.comboBox_KaiPing.Text = CybeRa.common.Constants.TRADE_KAIPING_PINGJIN;
                                    this.textBox_ShuLiang.Text = info.todayHoldBuyNumber.ToString();
                                }
                            }
                        }
                        else
                        {
                            this.textBox_MaiMai.Text = CybeRa.common.Constants.TRADE_BUYSALE_BUY;
                            this.textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Red;
                            this.textBox_ShuLiang.Text = info.totalHoldSaleNumber.ToString();
                            this.textBox_JiaGe.Text = CybeRa.common.Utils.getMarketHideData(stockInfo.salePrice);

                            if (info.jiaoyisuo_code == "SHFE")
                            {
                                if (info.todayHoldSaleNumber > 0)
                                {
                                    this.comboBox_KaiPing.Text = CybeRa.common.Constants.TRADE_KAIPING_PINGJIN;
                                    this.textBox_ShuLiang.Text = info.todayHoldSaleNumber.ToString();
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                new ZDException(exp, modalName, className, "filledChiCangOrderDataInner"
                , LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.ISNOTWriteLog);
            }
        }


        /// <summary>
        /// 将持仓信息填入下单面板
        /// </summary>
        /// <param name="info"></param>
        private void filledChiCangOrderData(ChiCangInfo info)
        {
            // A ChiCangInfo position fills the chosen panel to close it. Unlike the domestic
            // version, the side comes from info.buySale rather than from the counts, and the
            // quantities are already strings that are copied as they are. Open/close is not
            // touched and there is no SHFE handling.
            try
            {
                StockInfo stockInfo = getStockInfoByCode(info.code);
                if (stockInfo != null)
                {
                    if (CybeRa.common.Utils.nvl(xiadanInfo.Normal_WeiTuo_Type) == "左右")
                    {
                        if (stockInfo.productType == CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI)
                        {
                            this.comboBox_Jiaoyisuo2.SelectedValue = CybeRa.common.Constants.STARTEGY_NAME;
                        }
                        else
                        {
                            this.comboBox_Jiaoyisuo2.SelectedValue = info.jiaoyisuo_code;//交易所
                        }

                        this.comboBox_Commodity2.SelectedValue = stockInfo.commodityNo;//品种
                        this.comboBox_Heyue2.SelectedValue = info.code;//合约

                        // A position whose buySale equals the buy constant becomes a sale at
                        // buyPrice for totalHoldBuyNumber. Any other value, including null,
                        // becomes a buy at salePrice for totalHoldSaleNumber.
                        if (info.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                        {
                            this.textBox_MaiMai2.Text = CybeRa.common.Constants.TRADE_BUYSALE_SALE;
                            this.textBox_MaiMai2.Foreground = System.Windows.Media.Brushes.Green;
                            this.textBox_ShuLiang2.Text = info.totalHoldBuyNumber;
                            this.textBox_JiaGe2.Text = CybeRa.common.Utils.getMarketHideData(stockInfo.buyPrice);
                        }
                        else
                        {
                            this.textBox_MaiMai2.Text = CybeRa.common.Constants.TRADE_BUYSALE_BUY;
                            this.textBox_MaiMai2.Foreground = System.Windows.Media.Brushes.Red;
                            this.textBox_ShuLiang2.Text = info.totalHoldSaleNumber;
                            this.textBox_JiaGe2.Text = CybeRa.common.Utils.getMarketHideData(stockInfo.salePrice);
                        }
                    }
                    else
                    {
                        // The standard panel gets the same mapping with the unsuffixed controls.
                        if (stockInfo.productType == CybeRa.common.Constants.TRADE_HEYUE_TYPE_KUAQI)
                        {
                            this.comboBox_Jiaoyisuo.SelectedValue = CybeRa.common.Constants.STARTEGY_NAME;
                        }
                        else
                        {
                            this.comboBox_Jiaoyisuo.SelectedValue = info.jiaoyisuo_code;//交易所
                        }

                        this.comboBox_Commodity.SelectedValue = stockInfo.commodityNo;//品种
                        this.comboBox_Heyue.SelectedValue = info.code;//合约

                        if (info.buySale == CybeRa.common.Constants.TRADE_BUYSALE_BUY)
                        {
                            this.textBox_MaiMai.Text = CybeRa.common.Constants.TRADE_BUYSALE_SALE;
                            this.textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Green;
                            this.textBox_ShuLiang.Text = info.totalHoldBuyNumber;
                            this.textBox_JiaGe.Text = CybeRa.common.Utils.getMarketHideData(stockInfo.buyPrice);
                        }
                        else
                        {
                            this.textBox_MaiMai.Text = CybeRa.common.Constants.TRADE_BUYSALE_BUY;
                            this.textBox_MaiMai.Foreground = System.Windows.Media.Brushes.Red;
                            this.textBox_ShuLiang.Text = info.totalHoldSaleNumber;
                            this.textBox_JiaGe.Text = CybeRa.common.Utils.getMarketHideData(stockInfo.salePrice);
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                new ZDException(exp, modalName, className, "filledChiCangOrderData"
                , LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.ISNOTWriteLog);
            }
        }





        //查询持仓时当datagrid的selectchanged事件函数，用来点中切换的时候使各datagrid不显示高亮效果
        private void dataGrid_ChiCang_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {



                // A mouse up on the grid's ScrollViewer means the click hit empty space rather
                // than a row. Setting SelectedIndex to -1 then clears the highlight. If e.Source
                // is not a DataGrid, the "as" cast yields null and the resulting exception goes to
                // the catch.
                if (e.OriginalSource is System.Windows.Controls.ScrollViewer)
                {
                    if ((e.Source as DataGrid).SelectedIndex >= 0)
                    {
                        (e.Source as DataGrid).SelectedIndex = -1;
                    }
                }

            }
            catch (System.Exception exp)
            {
                new ZDException(exp, modalName, className, "tabItem_ChiCang_Total_MouseUp"
                , LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.ISNOTWriteLog);
            }
        }


        /// <summary>
        /// 持仓明细表格点中时的鼠标抬起事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid_ChiCang_Detail_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Acts only when the mouse up lands on a TextBlock, which is how cell text is
                // rendered, and the grid has a selected row.
                if (e.OriginalSource != null && e.OriginalSource is System.Windows.Controls.TextBlock)
                {
                    if (e.Source != null && (e.Source as DataGrid).SelectedIndex >= 0)
                    {
                        ChiCangDetailInfo currChiCangInfo = (e.Source as DataGrid).CurrentItem as ChiCangDetailInfo;
                    }
                }
            }
            catch (System.Exception exp)
            {
                new ZDException(exp, modalName, className, "dataGrid_ChiCang_Detail_MouseUp"
                , LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.ISNOTWriteLog);
            }
        }





        #endregion




        #region DataGridView菜单相应事件方法


        /// <summary>
        /// 调整DataGridView的列宽
        /// </summary>
        /// <param name="sender"></param>
        public void MenuItem_DataGrid_AutoWidth_Click(DataGrid sender)
        {
            try
            {
                // The converter turns the string "Auto" into an Auto DataGridLength. Setting only
                // the grid's ColumnWidth would not override a column's own Width, so each column
                // is reset as well. Callers pass the grid directly, and this method catches its
                // own errors.
                System.Windows.Controls.DataGridLengthConverter converter = new System.Windows.Controls.DataGridLengthConverter();
                System.Windows.Controls.DataGridLength length = (System.Windows.Controls.DataGridLength)converter.ConvertFromString("Auto");
                sender.ColumnWidth = length;
                // A grid with no columns only has its default ColumnWidth changed.
                for (int i = 0; i < sender.Columns.Count; i++)
                {
                    sender.Columns[i].Width = length;
                }
            }
            catch (System.Exception exp)
            {
                new ZDException(exp, modalName, className, "MenuItem_DataGrid_AutoWidth_Click"
                , LogLevel.SYSTEMERROR, exceptionMsgLog, ZDException.ISWriteLog.ISNOTWriteLog);
            }
        }



        /// <summary>
        /// 调整DataGridView的列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_HangQing_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            // The market grid is a Windows Forms DataGridView, so it is resized differently from
            // the WPF grids. startReceiveMarketDataFlag is cleared first. AllCells then sizes each
            // column once to fit every row's content. Mode None stops later data updates from
            // resizing the columns again, and the resulting widths are saved to
            // ColumnWidthFile_HangQing. The finally block sets the flag back to true even when
            // resizing or saving throws. Errors here go to logException rather than ZDException.
            try
            {
                //将行情更新暂停
                this.startReceiveMarketDataFlag = false;
                this.dataGrid_HangQing.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
                this.dataGrid_HangQing.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.None;

                saveDataGridView_ColumnWidth(dataGrid_HangQing, ColumnWidthFile_HangQing);
            }
            catch (System.Exception exp)
            {
                logException(exp);
            }
            finally
            {
                //恢复行情更新
                this.startReceiveMarketDataFlag = true;
            }
        }


        /// <summary>
        /// 调整DataGridView的列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_ZiJin_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            // Each remaining menu item resizes its own WPF grid through the shared helper above.
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_ZiJin);
        }


        /// <summary>
        /// 调整DataGridView的列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_ChiCang_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            // The position menu resets two grids, the position grid and the GuaDan position-total
            // grid, so both stay in step.
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_ChiCang);
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_GuaDan_ChiCangTotal);
            
        }


        /// <summary>
        /// 调整DataGridView的列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_ChiCangDetail_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_ChiCang_Detail);
        }


        /// <summary>
        /// 调整DataGridView的列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_GuaDan_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_GuaDan);
        }


        /// <summary>
        /// 调整DataGridView的列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_ChengJiao_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_ChengJiao);
        }


        /// <summary>
        /// 调整DataGridView的列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_ChengJiaoSubTotal_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_ChengJiao_SubTotal);
        }


        /// <summary>
        /// 调整DataGridView的列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_ChengJiaoDetail_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            // The trade-detail menu resets both the trade detail grid and the GuaDan trade detail
            // grid.
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_ChengJiao_Detail);
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_GuaDan_ChengJiao_Detail);
        }

        /// <summary>
        /// 调整DataGridView的列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_ChengJiaoSelf_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_ChengJiao_Self);
        }


        /// <summary>
        /// 调整DataGridView的列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_ChengJiaoTiaoQi_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
           MenuItem_DataGrid_AutoWidth_Click(dataGrid_ChengJiao_TiaoQi);
         }

        /// <summary>
        /// 调整DataGridView的列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_DataGrid_WeiTuo_AutoWidth_Click(object sender, RoutedEventArgs e)
        {
            // The order menu resizes only dataGrid_WeiTuo. The shared helper catches its own
            // exceptions, so these one-line wrappers need no try block.
            MenuItem_DataGrid_AutoWidth_Click(dataGrid_WeiTuo);  
         }
        #endregion
    }
}
