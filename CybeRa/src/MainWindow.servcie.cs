/*
 * Menu and scroll-bar handlers of the main window for column visibility, contract selection and
 * stepping a price or quantity text box. The column-display menu items open a non-modal
 * ColumnDisplay window, each with its own settings file. The contract-selection menu opens a modal
 * tree dialog for the quote tab currently shown. reloadSelfSelectedMarketDataList refills one of
 * three custom quote lists from its file, rebinds the quote grid and requests market data again.
 * The price scroll bars pass the selected contract to scrollBar_Scroll_Decimal, which steps the
 * text box by that contract's price increment and reformats it. Most handlers catch and log
 * exceptions instead of letting them escape.
 */
using CommonClassLib;
using System;
using System.Linq;
using System.Windows;
using CybeRa.bean;
using CybeRa.common;

namespace CybeRa
{
    public partial class MainWindow : Window
    {
        /**
         *  设置持仓datagrid各列的显示与否
         */
        private void MenuItem_DataGrid_ChiCang_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The positions grid's column file is passed in, and Show keeps the main window
                // usable while the chooser is open; Owner keeps the chooser above the main window.
                ColumnDisplay selectSystem = new ColumnDisplay(this.ColumnDisplayFile_ChiCang);
                selectSystem.Owner = this;
                selectSystem.Show();
            }
            catch (Exception ex)
            {
                // Logs the target site, message, stack trace and full text together; the exception
                // is swallowed, so a failed open leaves the UI unchanged.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /**
        *  设置资金datagrid各列的显示与否
        */
        private void MenuItem_DataGrid_ZiJin_ColumnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same pattern as the positions chooser, but with the funds grid's column file.
                ColumnDisplay selectSystem = new ColumnDisplay(this.ColumnDisplayFile_ZiJin);
                selectSystem.Owner = this;
                selectSystem.Show();
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /**
         * 重载自选合约和策略合约行情数据
         */
        public void reloadSelfSelectedMarketDataList(int tabIndex)
        {
            try
            {
                // tabIndex chooses the list: 0 is "自选一" with HeYueSelectedListFile, 1 is "自选二"
                // with HeYueSelectedListFile2, and any other value, for example 2 or 7, falls to
                // the strategy list with HeYueSelectedListFile3.
                if (tabIndex == 0)
                {
                    DataGridInfo info = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选一");
                    if (info != null)
                    {
                        // The order matters: the list is refilled from the file first, then bound
                        // to the grid, then the set of rows needing refresh is rebuilt from the
                        // new contents.
                        info.setDataByFile(StockDataList, HeYueSelectedListFile);
                        dataGrid_HangQing.bindData(info.StockDataCollection);
                        initNeedFreshedHangQingData(info);
                    }
                }
                else if (tabIndex == 1)
                {
                    DataGridInfo info = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选二");
                    if (info != null)
                    {
                        info.setDataByFile(StockDataList, HeYueSelectedListFile2);
                        dataGrid_HangQing.bindData(info.StockDataCollection);
                        initNeedFreshedHangQingData(info);
                    }
                }
                else
                {
                    DataGridInfo info = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == Constants.STARTEGY_NAME);
                    if (info != null)
                    {
                        info.setDataByFile(StockDataList, HeYueSelectedListFile3);
                        dataGrid_HangQing.bindData(info.StockDataCollection);
                        initNeedFreshedHangQingData(info);
                    }
                }
                requestInfoLog.log(LogLevel.IMPORTANT, "重新加载自定义策略和自选行情后请求行情");
                // Runs even when no matching list was found in hangqingInfoList, so a request is
                // sent for every reload call that does not throw.
                sendMarketDataRequestMessage();//重新加载数据时，要重新请求行情行情数据

            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void MenuItem_DataGrid_HangQing_HeYueDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //修改自选列表中的合约的时候，修改的自选列表位置要和正在显示的问一致。
                System.Windows.Controls.TabItem selectedTabItem = (System.Windows.Controls.TabItem)tabControl_HangQing.SelectedItem;
                // The selected tab's Tag is parsed as the list index and kept in TabIndexFlag, so
                // the dialog edits the same custom list that is on screen; a missing Tag throws
                // and is only logged.
                TabIndexFlag = Utils.PaseInt(selectedTabItem.Tag.ToString());
                WTreeSelectHeYue selectSystem = new WTreeSelectHeYue(TabIndexFlag);
                selectSystem.Owner = this;
                selectSystem.ShowDialog();
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        public void DataGrid_HangQing_HeYueDisplay()
        {
            initMarketDataDisplay();
        }
        private void scrollBar_JiaGe_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            try
            {
                // Index 0 is treated as no contract selected, and the scroll is ignored.
                if (this.comboBox_Heyue.SelectedIndex > 0)
                {
                    string contractNo = (this.comboBox_Heyue.SelectedItem as HeYueInfo).code;
                    this.scrollBar_Scroll_Decimal(sender, e, this.textBox_JiaGe, contractNo);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        public void scrollBar_Scroll_Decimal(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e, System.Windows.Controls.TextBox textBox, string contractNo)
        {
            try
            {
                System.Windows.Controls.Primitives.ScrollBar bar = sender as System.Windows.Controls.Primitives.ScrollBar;
                // Fallbacks used when no StockInfo is found: a step of "1", a price of "0" and
                // product type "F".
                string moveUnit = "1";
                string currPrice = "0";
                string productCode = "F";//默认市商品类型为 F（期货）

                if (!Utils.isNull(contractNo))
                {
                    StockInfo info = getStockInfoByCode(contractNo);
                    if (info != null)
                    {
                        moveUnit = info.minPriceChange;
                        currPrice = info.currPrice;
                        productCode = info.productType;
                        // When the current price is empty, the last trade price seeds the text box
                        // instead.
                        if (Utils.isNull(currPrice))
                        {
                            currPrice = info.oldTradePrice;
                        }
                    }
                    // An empty box is first filled with the contract price at the contract's
                    // decimal length, so the first scroll steps from the market price rather than
                    // from zero.
                    if (Utils.isNull(textBox.Text))
                    {
                        textBox.Text = Utils.getFormatMoney_DotLen(currPrice, getMoneyDotLength(info));
                    }
                    if (!Utils.isNull(textBox.Text))
                    {
                        // Once there is text, the step is recomputed from that text and the
                        // contract by Utils.getMinPriceChange, replacing the plain minPriceChange
                        // read above.
                        moveUnit = Utils.getMinPriceChange(textBox.Text, info);
                    }
                    Utils.textBoxDoubleValueChange(textBox, bar, Utils.PaseDecimal(moveUnit), true, info);
                    // After stepping, the text is reformatted to the contract's decimals, then the
                    // configured trailing digits are selected for typing.
                    textBox.Text = Utils.getFormatMoney_DotLenOld(textBox.Text, getMoneyDotLength(info));
                    weiTuo_Price_Focus(textBox, xiadanInfo.Normal_Price_Position);
                }


            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void scrollBar_ConditionJiaGe_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            try
            {
                if (this.comboBox_Heyue.SelectedIndex > 0)
                {
                    string contractNo = (this.comboBox_Heyue.SelectedItem as HeYueInfo).code;
                    this.scrollBar_Scroll_Decimal(sender, e, this.textBox_Condition_Price, contractNo);
                }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }

        }
        /// <summary>
        /// Quantity always moves by whole units of 1 with no contract lookup, and unlike the price
        /// handlers it has no exception guard.
        /// </summary>
        private void scrollBar_ShuLiang_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            System.Windows.Controls.Primitives.ScrollBar bar = sender as System.Windows.Controls.Primitives.ScrollBar;
            Utils.textBoxIntValueChange(this.textBox_ShuLiang, bar, 1, false);
        }
        private void button_ShunXu_Click(object sender, RoutedEventArgs e)
        {

        }

        private void button_MaiDan_Click(object sender, RoutedEventArgs e)
        {

        }

        private void button_Auto_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
