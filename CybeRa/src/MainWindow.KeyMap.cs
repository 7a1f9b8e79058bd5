/*
 * Builds two lookup tables from single-character strings to WPF Key values, one for the main
 * keyboard and one for the numeric keypad, and handles a few menu actions on the main window. The
 * exit item closes the window, and the parameter item opens a StyleWindows window owned by this
 * one. GetNewMain reapplies the current colour settings. It clears startReceiveMarketDataFlag,
 * copies the window's brush fields onto every item of each data list, and refreshes the market
 * grid. It then sets the flag back to true in a finally block. Every failure is caught and written
 * to exceptionMsgLog rather than rethrown.
 */
using CommonClassLib;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CybeRa.bean;

namespace CybeRa
{
    public partial class MainWindow : Window
    {
        #region 按键-MAP

        #region 初始化keybord按键对应表
        /// <summary>
        /// 初始化keybord按键对应表
        /// </summary>
        private void initKeybordMap()
        {
            // Any exception stops filling at the entry that failed, so the entries after it are
            // missing from both maps; the error is only logged.
            try
            {
                keybordMap.Add("A", Key.A);
                keybordMap.Add("B", Key.B);
                keybordMap.Add("C", Key.C);
                keybordMap.Add("D", Key.D);
                keybordMap.Add("E", Key.E);
                keybordMap.Add("F", Key.F);
                keybordMap.Add("G", Key.G);
                keybordMap.Add("H", Key.H);
                keybordMap.Add("I", Key.I);
                keybordMap.Add("J", Key.J);
                keybordMap.Add("K", Key.K);
                keybordMap.Add("L", Key.L);
                keybordMap.Add("M", Key.M);
                keybordMap.Add("N", Key.N);
                keybordMap.Add("O", Key.O);
                keybordMap.Add("P", Key.P);
                keybordMap.Add("Q", Key.Q);
                keybordMap.Add("R", Key.R);
                keybordMap.Add("S", Key.S);
                keybordMap.Add("T", Key.T);
                keybordMap.Add("U", Key.U);
                keybordMap.Add("V", Key.V);
                keybordMap.Add("W", Key.W);
                keybordMap.Add("X", Key.X);
                keybordMap.Add("Y", Key.Y);
                keybordMap.Add("Z", Key.Z);

                // Lowercase letters map to the same Key as uppercase because a Key names a
                // physical key, not a character. Looking up "a" or "A" gives Key.A, and the map
                // carries no Shift state.
                keybordMap.Add("a", Key.A);
                keybordMap.Add("b", Key.B);
                keybordMap.Add("c", Key.C);
                keybordMap.Add("d", Key.D);
                keybordMap.Add("e", Key.E);
                keybordMap.Add("f", Key.F);
                keybordMap.Add("g", Key.G);
                keybordMap.Add("h", Key.H);
                keybordMap.Add("i", Key.I);
                keybordMap.Add("j", Key.J);
                keybordMap.Add("k", Key.K);
                keybordMap.Add("l", Key.L);
                keybordMap.Add("m", Key.M);
                keybordMap.Add("n", Key.N);
                keybordMap.Add("o", Key.O);
                keybordMap.Add("p", Key.P);
                keybordMap.Add("q", Key.Q);
                keybordMap.Add("r", Key.R);
                keybordMap.Add("s", Key.S);
                keybordMap.Add("t", Key.T);
                keybordMap.Add("u", Key.U);
                keybordMap.Add("v", Key.V);
                keybordMap.Add("w", Key.W);
                keybordMap.Add("x", Key.X);
                keybordMap.Add("y", Key.Y);
                keybordMap.Add("z", Key.Z);

                // Digits map to the top-row keys D0–D9, not the keypad. Keypad digits live only in
                // littleKeybordMap.
                keybordMap.Add("0", Key.D0);
                keybordMap.Add("1", Key.D1);
                keybordMap.Add("2", Key.D2);
                keybordMap.Add("3", Key.D3);
                keybordMap.Add("4", Key.D4);
                keybordMap.Add("5", Key.D5);
                keybordMap.Add("6", Key.D6);
                keybordMap.Add("7", Key.D7);
                keybordMap.Add("8", Key.D8);
                keybordMap.Add("9", Key.D9);
                keybordMap.Add(" ", Key.Space);
                // The Oem keys are punctuation keys whose printed character depends on the
                // keyboard layout. These pairs match the US layout, where Oem1 is the semicolon
                // key and Oem7 the quote key.
                keybordMap.Add(";", Key.Oem1);
                keybordMap.Add("/", Key.Oem2);
                keybordMap.Add("`", Key.Oem3);
                keybordMap.Add("[", Key.Oem4);
                keybordMap.Add("\\", Key.Oem5);
                keybordMap.Add("]", Key.Oem6);
                keybordMap.Add("'", Key.Oem7);
                keybordMap.Add(".", Key.OemPeriod);
                keybordMap.Add("=", Key.OemPlus);
                keybordMap.Add("-", Key.OemMinus);
                keybordMap.Add(",", Key.OemComma);

                // A second map is needed because "0"–"9", "-", "/" and "." are already keys in
                // keybordMap with different Key values. For example, "5" gives D5 there and
                // NumPad5 here, so the caller chooses main row or keypad by choosing the map.
                littleKeybordMap.Add("0", Key.NumPad0);
                littleKeybordMap.Add("1", Key.NumPad1);
                littleKeybordMap.Add("2", Key.NumPad2);
                littleKeybordMap.Add("3", Key.NumPad3);
                littleKeybordMap.Add("4", Key.NumPad4);
                littleKeybordMap.Add("5", Key.NumPad5);
                littleKeybordMap.Add("6", Key.NumPad6);
                littleKeybordMap.Add("7", Key.NumPad7);
                littleKeybordMap.Add("8", Key.NumPad8);
                littleKeybordMap.Add("9", Key.NumPad9);
                littleKeybordMap.Add("+", Key.Add);
                littleKeybordMap.Add("-", Key.Subtract);
                littleKeybordMap.Add("*", Key.Multiply);
                littleKeybordMap.Add("/", Key.Divide);
                littleKeybordMap.Add(".", Key.Decimal);

            }
            catch (Exception ex)
            {
                // The third argument tags the log entry with the method it came from.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "initkeybordmap");
            }
        }
        #endregion

       
        #endregion 

        
       

        /// <summary>
        /// Closes this window, which raises its Closing and Closed events.
        /// </summary>
        private void MenuItem_Exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

      
        private void MenuItem_DataGrid_Exit_Click(object sender, RoutedEventArgs e)
        {

        }

        private void MenuItem_DataGrid_ParamSet_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A new StyleWindows instance is created on each click, so repeated clicks open
                // several windows.
                StyleWindows model = new StyleWindows();
                // Setting Owner keeps the style window above this one and minimizes and closes it
                // together with its owner.
                model.Owner = this;
                // Show is modeless, so this window stays usable and the handler returns at once.
                model.Show();
            }
            catch (Exception ex)
            {

                // Unlike the other log calls here, this one passes no tag naming the method.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }




        /// <summary>
        /// 改变各界面颜色值
        /// </summary>
        public  void GetNewMain()
        {
            // If any step throws, the lists after that point keep their old colours and the market
            // grid is not refreshed. The flag is still restored in finally.
            try
            {
                // Cleared so market-data handling that checks this flag stays off while the
                // brushes are reassigned.
                startReceiveMarketDataFlag = false;
                // Runs before any brushes are copied onto the list items.
                setDataGridDisplay();
                
                // Items in StockDataList take the row background and border brushes, not the
                // header/data brush set used by the other lists.
                for (int i = 0; i < StockDataList.Count; i++)
                {
                    StockDataList[i].rowBackColor = this.rowBackColor;
                    StockDataList[i].rowBorderColor = this.rowBorderColor;
                }
                // For this list and the nine lists after it, each item gets the same four brushes:
                // header background, header font, data background and data font. Items already in
                // the lists pick up the new colours this way.
                for (int i = 0; i < WeiTuoDataList.Count; i++)
                {
                    WeiTuoDataList[i].headerBackColor = other_brush_back_header;
                    WeiTuoDataList[i].headerFontColor = other_brush_font_header;
                    WeiTuoDataList[i].dataBackColor = other_brush_back_data;
                    WeiTuoDataList[i].dataFontColor = other_brush_font_data;
                }
                for (int i = 0; i < GuaDanDataList.Count; i++)
                {
                    GuaDanDataList[i].headerBackColor = other_brush_back_header;
                    GuaDanDataList[i].headerFontColor = other_brush_font_header;
                    GuaDanDataList[i].dataBackColor = other_brush_back_data;
                    GuaDanDataList[i].dataFontColor = other_brush_font_data;
                }
                for (int i = 0; i < ChengJiaoDataList.Count; i++)
                {
                    ChengJiaoDataList[i].headerBackColor = other_brush_back_header;
                    ChengJiaoDataList[i].headerFontColor = other_brush_font_header;
                    ChengJiaoDataList[i].dataBackColor = other_brush_back_data;
                    ChengJiaoDataList[i].dataFontColor = other_brush_font_data;
                }
                for (int i = 0; i < ChengJiaoDetailDataList.Count; i++)
                {
                    ChengJiaoDetailDataList[i].headerBackColor = other_brush_back_header;
                    ChengJiaoDetailDataList[i].headerFontColor = other_brush_font_header;
                    ChengJiaoDetailDataList[i].dataBackColor = other_brush_back_data;
                    ChengJiaoDetailDataList[i].dataFontColor = other_brush_font_data;
                }

                // 虚拟成交
                for (int i = 0; i < ChengJiaoSelfDataList.Count; i++)
                {
                    ChengJiaoSelfDataList[i].headerBackColor = other_brush_back_header;
                    ChengJiaoSelfDataList[i].headerFontColor = other_brush_font_header;
                    ChengJiaoSelfDataList[i].dataBackColor = other_brush_back_data;
                    ChengJiaoSelfDataList[i].dataFontColor = other_brush_font_data;
                }

                // Same four-brush copy as above. Items in each list get the shared other_brush_*
                // values, not their own.
                for (int i = 0; i < ChengJiaoSubDataList.Count; i++)
                {
                    ChengJiaoSubDataList[i].headerBackColor = other_brush_back_header;
                    ChengJiaoSubDataList[i].headerFontColor = other_brush_font_header;
                    ChengJiaoSubDataList[i].dataBackColor = other_brush_back_data;
                    ChengJiaoSubDataList[i].dataFontColor = other_brush_font_data;
                }

                // Same four-brush copy for the TiaoqiDetailDataList items.
                for (int i = 0; i < TiaoqiDetailDataList.Count; i++)
                {
                    TiaoqiDetailDataList[i].headerBackColor = other_brush_back_header;
                    TiaoqiDetailDataList[i].headerFontColor = other_brush_font_header;
                    TiaoqiDetailDataList[i].dataBackColor = other_brush_back_data;
                    TiaoqiDetailDataList[i].dataFontColor = other_brush_font_data;
                }

                // Same four-brush copy for the ChiCangDataList items.
                for (int i = 0; i < ChiCangDataList.Count; i++)
                {
                    ChiCangDataList[i].headerBackColor = other_brush_back_header;
                    ChiCangDataList[i].headerFontColor = other_brush_font_header;
                    ChiCangDataList[i].dataBackColor = other_brush_back_data;
                    ChiCangDataList[i].dataFontColor = other_brush_font_data;
                }
                // Same four-brush copy for the ChiCangDetailDataList items.
                for (int i = 0; i < ChiCangDetailDataList.Count; i++)
                {
                    ChiCangDetailDataList[i].headerBackColor = other_brush_back_header;
                    ChiCangDetailDataList[i].headerFontColor = other_brush_font_header;
                    ChiCangDetailDataList[i].dataBackColor = other_brush_back_data;
                    ChiCangDetailDataList[i].dataFontColor = other_brush_font_data;
                }
                // ZiJinDataList is the last list to get the four brushes before the market grid is
                // handled.
                for (int i = 0; i < ZiJinDataList.Count; i++)
                {
                    ZiJinDataList[i].headerBackColor = other_brush_back_header;
                    ZiJinDataList[i].headerFontColor = other_brush_font_header;
                    ZiJinDataList[i].dataBackColor = other_brush_back_data;
                    ZiJinDataList[i].dataFontColor = other_brush_font_data;
                }

                //行情
                DataGridInfo hangqingInfo = hangqingInfoList.FirstOrDefault(p=>p.exchangeNo== getExchangeNo());
                // FirstOrDefault yields null when no entry's exchangeNo equals getExchangeNo(),
                // and that null is passed on as is.
                initNeedFreshedHangQingData(hangqingInfo);

                // Only the first selected row gets the market selection colours. The null and
                // count checks avoid indexing an empty selection.
                if (dataGrid_HangQing.SelectedRows != null && dataGrid_HangQing.SelectedRows.Count> 0)
                {
                    dataGrid_HangQing.SelectedRows[0].DefaultCellStyle.SelectionBackColor = rowBackColor_market;
                    dataGrid_HangQing.SelectedRows[0].DefaultCellStyle.SelectionForeColor = brush_font_data_market;
                }


            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "getnewmain");
            }
            finally
            {
                // In finally, so the flag ends up true after every call, whether or not the body
                // threw, and regardless of its value before the call.
                startReceiveMarketDataFlag = true;
            }
        }



    }

   
}
