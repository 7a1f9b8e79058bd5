/*
 * Reads a comma-separated column layout file into ColumnDisplayInfo entries and applies them to a
 * DataGridView's visibility, alignment, width, header text and display order. It also fills
 * localized header-title and exchange-name lists, copies a MarketInfo snapshot into a
 * FiveMarketData quote, flattens the selected style's rows of GlobalValue.gDIcSetting into a
 * FengGeInfo, and rescales a price. The lists live in static fields shared by every caller.
 * DataGrid_ColumnDisplay reads columnDisplayInfoList and headerTitleDic, so the layout list has to
 * be filled and initMarketListTitle run before it for names and titles to take effect. Most
 * methods catch their own exceptions, log them through GlobalFunction.logException and return an
 * empty or unchanged result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using CommonClassLib;
using CommonFunction;
using System.Windows.Forms;
using System.Linq;
using CybeRa;
using CybeRa.common;
using ClassLibraryGlobalValue;
using ActivityLibraryComFunction;

namespace ActivityLibraryMarket
{
    /// <summary>
    /// Holds only static members. displayColumns is 25, the same as the number of titles
    /// initMarketListTitle adds. selfSetting is a subfolder path under the local application data
    /// folder; the Create option makes sure the base folder exists, but the subfolder itself is not
    /// created here. ColumnDisplayFile_HangQing points into the config folder beside the
    /// executable. columnDisplayInfoList is read by position in DataGrid_ColumnDisplay, and
    /// headerTitleDic maps a grid column Name to its localized title.
    /// </summary>
    class MarketCommon
    {
        // 列的总数
        public static int displayColumns = 25;        
        // 自定义文件夹
        public static string selfSetting = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolderOption.Create)+"\\JalriRex";
        // 列显示文件
        public static String ColumnDisplayFile_HangQing = Application.StartupPath + @"\config\columns_hangqing.cfg";
        // 列显示数据
        public static List<ColumnDisplayInfo> columnDisplayInfoList = new List<ColumnDisplayInfo>();
        // 每列的标题
        public static List<String> headerTitleList = new List<String>();
        // 每列的标题 以列名为key 标题内容为Value
        public static Dictionary<string, string> headerTitleDic = new Dictionary<string, string>();
        // 交易所名称
        public static List<String> exchangeList = new List<String>();
        /// <summary>
        /// Holds the same "*" text that copyMarketDisplayToInfo passes to mergeHidePrice as a
        /// literal.
        /// </summary>
        public static string MARKET_HIDE_PRICE_FLAG = "*";

        /**
         * 读取显示的列文件
         */
        public static List<ColumnDisplayInfo> LoadColumnDisplayData(String columnDisplayFileName)
        {
            // Returns one ColumnDisplayInfo per valid data line, in file order. Any open or read
            // failure is logged and yields an empty list rather than an exception, so
            // DataGrid_ColumnDisplay would then only reset each column's DisplayIndex to its own
            // position.
            try
            {
                // The path returned by ConfirmFileAndModify, not the argument as given, is the one
                // that gets opened.
                columnDisplayFileName = CommonClassLib.CommonFunction.ConfirmFileAndModify(columnDisplayFileName);
                
                using (Stream s = new FileStream(columnDisplayFileName, FileMode.Open, FileAccess.Read))
                {
                    /// 一般而言，用UTF-8打开文件就够了（GB2312或GBK也行），不要用Unicode打开（编码错误）
                    using (StreamReader sr = new StreamReader(s, Encoding.Default))
                    {
                        /// 读取文件中的数据
                        String[] data = sr.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        // Data was split on '\n' only, with empty entries dropped. Windows line
                        // endings therefore leave a trailing '\r' on the last field, which the
                        // Trim calls below remove, and blank lines vanish before the header is
                        // chosen.
                        List<ColumnDisplayInfo> columnDisplayInfoArr = new List<ColumnDisplayInfo>();

                        // Starts at 1 because the first non-empty line is treated as a header and
                        // never parsed.
                        for(int i=1; i<data.Length; i++)
                        {
                            String line = data[i];
                            String[] value = line.Split(new char[]{','});

                            // Lines with more or fewer than five comma-separated fields, including
                            // any whose value itself contains a comma, are skipped silently
                            // instead of failing the whole load.
                            if(value.Length != 5)
                            {
                                continue;
                            }
                            
                            // Example: the line "currPrice,1,MiddleRight,80,4" yields name
                            // "currPrice", display true, duiqi "MiddleRight", width "80" and
                            // shunxu "4". Width and shunxu stay strings here and are parsed only
                            // when the layout is applied to a grid.
                            String v_name = value[0].Trim();
                            String v_display = value[1].Trim();
                            String v_duiqi = value[2].Trim();
                            String v_width = value[3].Trim();
                            String v_sx = value[4].Trim();

                            ColumnDisplayInfo cdInfo = new ColumnDisplayInfo();
                            cdInfo.name = v_name;
                            // Only the exact text "1" makes a column visible; "0", "true" or any
                            // other value hides it.
                            cdInfo.display = v_display.Equals("1") ? true : false;
                            cdInfo.duiqi = v_duiqi;
                            cdInfo.width = v_width;
                            cdInfo.shunxu = v_sx;

                            columnDisplayInfoArr.Add(cdInfo);
                        }

                        return columnDisplayInfoArr;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalFunction.logException(ex);
                return new List<ColumnDisplayInfo>();
            }
        }

        /// <summary>
        /// Runs by grid position i and takes layout entry i, then searches for the column whose
        /// Name equals that entry's name and applies the entry to it. Entries are therefore matched
        /// by name even though the loop runs by position, and an entry whose name matches no column
        /// is ignored.
        /// </summary>
        public static void DataGrid_ColumnDisplay(DataGridView datagrid)
        {
            try
            {
                for (int i = 0; i < datagrid.Columns.Count; i++)
                {
                    // Grid positions past the end of the layout list just get a DisplayIndex equal
                    // to their own position.
                    if (columnDisplayInfoList.Count <= i)
                    {
                        datagrid.Columns[i].DisplayIndex = i;
                        continue;
                    }
                    ColumnDisplayInfo info = columnDisplayInfoList[i];
                    // A linear search by name, so a grid of n columns costs up to n×n comparisons
                    // per call.
                    for (int k = 0; k < datagrid.Columns.Count; k++)
                    {
                        DataGridViewColumn dgvc = datagrid.Columns[k];
                        if (info.name == dgvc.Name)
                        {
                            dgvc.Visible = info.display;    // 控制列的显示与隐藏
                            // Only these three alignment strings are recognized; any other value
                            // leaves the column's current alignment untouched.
                            if (info.duiqi == "MiddleLeft")     //控制列的内容对齐 
                            {
                                dgvc.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
                            }
                            else if (info.duiqi == "MiddleRight")
                            {
                                dgvc.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
                            }
                            else if (info.duiqi == "MiddleCenter")
                            {
                                dgvc.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
                            }
                            int width = 0;
                            // If the width text does not parse, TryParse leaves width at 0 and the
                            // column is given width 0.
                            Int32.TryParse(info.width, out width);
                            dgvc.Width = width; // 控制列的宽度

                            // Titles come from headerTitleDic, so initMarketListTitle must have
                            // run first; columns without an entry keep their current header text.
                            if (headerTitleDic.ContainsKey(dgvc.Name))
                            {
                                dgvc.HeaderText = headerTitleDic[dgvc.Name];
                            }
                            // 开始更换顺序
                            int curDisplayIndex = dgvc.DisplayIndex;
                            // The target position is the layout's shunxu text, parsed by
                            // Utils.PaseInt.
                            int expectDisplayIndex = Utils.PaseInt(info.shunxu);
                            if (curDisplayIndex != expectDisplayIndex)
                            {
                                bool isNewChange = false;
                                // 如果该处已经存有值
                                for (int j = 0; j < datagrid.Columns.Count; j++)
                                {
                                    // Looks for the column that currently sits at the target
                                    // position so the two can trade places.
                                    if (datagrid.Columns[j].DisplayIndex == expectDisplayIndex)
                                    {
                                        // Changing a DisplayIndex in WinForms shifts the other
                                        // columns' indexes, so the order of the two assignments
                                        // depends on direction. Example: with the matched column
                                        // at 5 and a target of 2, the occupant of 2 is first moved
                                        // to 5 and then the matched column to 2. When moving from
                                        // 2 to 5, the matched column is set first instead.
                                        if (curDisplayIndex > expectDisplayIndex)
                                        {
                                            datagrid.Columns[j].DisplayIndex = curDisplayIndex;
                                            dgvc.DisplayIndex = expectDisplayIndex;
                                        }
                                        else
                                        {
                                            dgvc.DisplayIndex = expectDisplayIndex;
                                            datagrid.Columns[j].DisplayIndex = curDisplayIndex;
                                        }
                                        isNewChange = true;
                                        break;
                                    }
                                }
                                // This branch runs when no column sits at the target index, as
                                // with a target outside the grid's range. The setter then throws,
                                // and the catch below stops all remaining columns from being
                                // processed.
                                if (!isNewChange)
                                {
                                    dgvc.DisplayIndex = expectDisplayIndex;
                                }
                            }
                            // Stops after the first column with this name, so a duplicate Name in
                            // the grid affects only its first match.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole pass; columns not yet reached keep their earlier
                // settings.
                GlobalFunction.logException(ex);
            }
        }

        /// <summary>
        /// Assigns titles by position from the static headerTitleList, so title i goes to column i
        /// whatever that column's Name is. Titles beyond the column count are ignored, and extra
        /// columns keep their headers.
        /// </summary>
        public static void updateMarketListTitle(DataGridView datagrid)
        {
            try
            {
                for (int i = 0; i < headerTitleList.Count; i++)
                {
                    if (datagrid.Columns.Count > i)
                    {
                        datagrid.Columns[i].HeaderText = headerTitleList[i];
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalFunction.logException(ex);
            }
        }

        /// <summary>
        /// The parameter hides the static field of the same name, so the list that is cleared and
        /// refilled is the caller's argument. The static headerTitleList changes only when a caller
        /// passes that field in.
        /// </summary>
        public static void initMarketListTitle(List<string> headerTitleList)
        {
            try
            {
                // With a null argument the titles go into a new local list that is dropped when
                // the method returns, while headerTitleDic is still filled.
                if (headerTitleList == null)
                {
                    headerTitleList = new List<string>();
                }
                headerTitleList.Clear();
                // Clearing first keeps Dictionary.Add from throwing on duplicate keys when this
                // method runs again.
                headerTitleDic.Clear();
                // Each title is appended and then the last list element is stored under its column
                // name, keeping list position and dictionary key paired. 25 titles are added, so
                // index 0 holds the jiaoyisuo_name title and index 24 the upDownPercent title.
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_jiaoyisuo_name", ""));
                headerTitleDic.Add("jiaoyisuo_name", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_contractNo", ""));
                headerTitleDic.Add("contractNo", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_name", ""));
                headerTitleDic.Add("name", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_currencyName", ""));
                headerTitleDic.Add("currencyName", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_currPrice", ""));
                headerTitleDic.Add("currPrice", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_currNumber", ""));
                headerTitleDic.Add("currNumber", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_buyPrice", ""));
                headerTitleDic.Add("buyPrice", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_buyNumber", ""));
                headerTitleDic.Add("buyNumber", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_salePrice", ""));
                headerTitleDic.Add("salePrice", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_saleNumber", ""));
                headerTitleDic.Add("saleNumber", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_total", ""));
                headerTitleDic.Add("total", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_upDown", ""));
                headerTitleDic.Add("upDown", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_holdNumber", ""));
                headerTitleDic.Add("holdNumber", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_totalNumber", ""));
                headerTitleDic.Add("totalNumber", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_open", ""));
                headerTitleDic.Add("open", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_oldClose", ""));
                headerTitleDic.Add("oldClose", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_tradePrice", ""));
                headerTitleDic.Add("tradePrice", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_oldTradePrice", ""));
                headerTitleDic.Add("oldTradePrice", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_minReducePrice", ""));
                headerTitleDic.Add("minReducePrice", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_maxAddPrice", ""));
                headerTitleDic.Add("maxAddPrice", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_oldNumber", ""));
                headerTitleDic.Add("oldNumber", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_high", ""));
                headerTitleDic.Add("high", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_low", ""));
                headerTitleDic.Add("low", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_close", ""));
                headerTitleDic.Add("close", headerTitleList[headerTitleList.Count - 1]);
                headerTitleList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "MarketGridForm_dataGridView_Market_upDownPercent", ""));
                headerTitleDic.Add("upDownPercent", headerTitleList[headerTitleList.Count - 1]);
            }
            catch (Exception ex)
            {
                // A failure part way leaves the list and dictionary holding only the titles added
                // before it.
                GlobalFunction.logException(ex);
            }
        }

        /// <summary>
        /// Refills the static exchangeList in place with 20 localized names in the fixed order
        /// below, so each name's index in the list is set by this order.
        /// </summary>
        public static void initExchangeList()
        {
            try
            {
                if (exchangeList == null)
                {
                    // If the field has been set to null, a new list replaces it before filling.
                    exchangeList = new List<string>();
                }
                // Clearing keeps repeated calls from appending a second set of names.
                exchangeList.Clear();
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_self1", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_self2", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_CME", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_CME_CBT", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_eCBOT", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_NYBOT", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_ICE", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_XEurex", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_SGXQ", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_TOCOM", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_HKEX", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_LME", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_Liffe", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_KRX", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_BMD", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_Strategy", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_DCE", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_CZCE", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_SHFE", ""));
                exchangeList.Add(Function.getStrValueFromResx(GlobalValue.currentLanguage, "Exchange_FFEX", ""));
            }
            catch (Exception ex)
            {
                GlobalFunction.logException(ex);
            }
        }

        /**
		 * 行情数据
		 */
        public static MarketInfo copyMarketDisplayToInfo(FiveMarketData fiveDate, MarketInfo infoFrom)
        {
            // Returns a new MarketInfo built from infoFrom and writes its prices, volumes, five
            // buy and five sell levels, and hidden-order values into fiveDate. fiveDate must not
            // be null, since nothing here catches the resulting exception. A null infoFrom is
            // treated as a blank MarketInfo.
            if (infoFrom == null)
            {
                infoFrom = new MarketInfo();
            }
            // copyInfo is filled from infoFrom's MyToString text through MyReadString2. The
            // hidden-price merge below is applied to copyInfo, which is also the object returned.
            MarketInfo copyInfo = new MarketInfo();
            // 生成新的对象副本
            copyInfo.MyReadString2(infoFrom.MyToString());

            //处理隐价
            if (MarketConst.SHOW_HPRICE.Equals(GlobalValue.gHidenPrice))
            {
                // Merges only when the global hidden-price setting equals MarketConst.SHOW_HPRICE
                // and at least one of hideBuyPrice or hideSalePrice is non-empty; otherwise prices
                // are copied as they are.
                if ((string.IsNullOrEmpty(copyInfo.hideBuyPrice)
                    && string.IsNullOrEmpty(copyInfo.hideSalePrice)))
                {
                }
                else
                {
                    copyInfo.mergeHidePrice("*");
                }
            }

            // These assignments read copyInfo after the merge, so fiveDate receives the merged
            // values.
            fiveDate.lastHigh = copyInfo.high;
            fiveDate.lastPrice = copyInfo.currPrice;
            fiveDate.lastOpen = copyInfo.open;
            fiveDate.lastLow = copyInfo.low;

            fiveDate.lastFilledNumber = copyInfo.filledNum;
            fiveDate.lastHoldNumber = copyInfo.holdNum;

            // Falls back to the opening price when there is no previous close. Example: oldClose
            // "" or a value getFloat reads as 0, with open "3500", gives lastOldClose "3500",
            // while an oldClose of "3480" is kept.
            if (String.IsNullOrEmpty(copyInfo.oldClose) || CommonClassLib.CommonFunction.getFloat(copyInfo.oldClose) == 0)
            {
                fiveDate.lastOldClose = copyInfo.open;
            }
            else
            {
                fiveDate.lastOldClose = copyInfo.oldClose;
            }

            fiveDate.lastNumber = copyInfo.currNumber;

            // Level 1 goes into the last-prefixed fields and levels 2 to 5 into the numbered ones,
            // for both volumes and prices.
            fiveDate.lastBuyNumber = copyInfo.buyNumber;
            fiveDate.BuyNumber2 = copyInfo.buyNumber2;
            fiveDate.BuyNumber3 = copyInfo.buyNumber3;
            fiveDate.BuyNumber4 = copyInfo.buyNumber4;
            fiveDate.BuyNumber5 = copyInfo.buyNumber5;

            fiveDate.lastBuyPrice = copyInfo.buyPrice;
            fiveDate.BuyPrice2 = copyInfo.buyPrice2;
            fiveDate.BuyPrice3 = copyInfo.buyPrice3;
            fiveDate.BuyPrice4 = copyInfo.buyPrice4;
            fiveDate.BuyPrice5 = copyInfo.buyPrice5;

            fiveDate.lastSaleNumber = copyInfo.saleNumber;
            fiveDate.SaleNumber2 = copyInfo.saleNumber2;
            fiveDate.SaleNumber3 = copyInfo.saleNumber3;
            fiveDate.SaleNumber4 = copyInfo.saleNumber4;
            fiveDate.SaleNumber5 = copyInfo.saleNumber5;

            fiveDate.lastSalePrice = copyInfo.salePrice;
            fiveDate.SalePrice2 = copyInfo.salePrice2;
            fiveDate.SalePrice3 = copyInfo.salePrice3;
            fiveDate.SalePrice4 = copyInfo.salePrice4;
            fiveDate.SalePrice5 = copyInfo.salePrice5;

            // Hidden-order fields are trimmed of surrounding whitespace; null or empty values pass
            // through unchanged.
            fiveDate.hideBuyNumber = trimValue(copyInfo.hideBuyNumber);
            fiveDate.hideBuyPrice = trimValue(copyInfo.hideBuyPrice);
            fiveDate.hideSaleNumber = trimValue(copyInfo.hideSaleNumber);
            fiveDate.hideSalePrice = trimValue(copyInfo.hideSalePrice);
            return copyInfo;
        }

        /// <summary>
        /// Returns null or "" as given and otherwise a trimmed string, so callers never hit a
        /// NullReferenceException from Trim.
        /// </summary>
        private static String trimValue(String value)
        {
            String result = value;
            if (!String.IsNullOrEmpty(value))
            {
                result = result.Trim();
            }
            return result;
        }

        /**
         * 由原来GlobalValue.gDIcSetting先转化为js里的对象 FengGeInfo
         */
        public static FengGeInfo convertGDicSettingToFengGeInfo()
        {
            // Each setting is found by matching a row's third entry (index 2) in the style chosen
            // by GlobalValue.selectedStyle, then reading its fourth entry (index 3). An absent
            // style key, a missing row (FirstOrDefault then gives null) or a row that is too short
            // throws. The exception is caught and an empty FengGeInfo is returned, discarding
            // every value already copied.
            try
            {
                FengGeInfo result = new FengGeInfo();
                List<string[]> dicSetting = GlobalValue.gDIcSetting[GlobalValue.selectedStyle];
                // {"GRID_FONT_STYLE", "2", "GRID_FONT_STYLE_NEW", "楷体_GB2312,2,18"},
                string[] fontStrs = (
                    from p in dicSetting
                    where p[2] == "GRID_FONT_STYLE_NEW"
                    select p
                ).FirstOrDefault<string[]>()[3].Split(new char[] { ',' });

                // The font value is split on commas into name, type and size in that order, so it
                // needs at least three parts or indexing throws.
                result.hangQing_Font_Name = fontStrs[0];
                result.hangQing_Font_Type = fontStrs[1];
                result.hangQing_Font_Size = fontStrs[2];

                result.hangQing_Font_Color_Header = (
                    from p in dicSetting
                    where p[2] == "GRID_COLUMN_FONT_COLOR"
                    select p
                ).FirstOrDefault<string[]>()[3];

                result.hangQing_Font_Color_Data = (
                    from p in dicSetting
                    where p[2] == "GRID_FONT_COLOR"
                    select p
                ).FirstOrDefault<string[]>()[3];

                result.hangQing_BackColor_Header = (
                    from p in dicSetting
                    where p[2] == "GRID_COLUMN_BACK_COLOR"
                    select p
                ).FirstOrDefault<string[]>()[3];

                result.hangQing_BackColor_Data = (
                    from p in dicSetting
                    where p[2] == "GRID_BACK_COLOR"
                    select p
                ).FirstOrDefault<string[]>()[3];

                result.hangQing_Line_Height = (
                    from p in dicSetting
                    where p[2] == "GRID_ROW_HEIGHT"
                    select p
                ).FirstOrDefault<string[]>()[3];

                // {"PRICE_CHANGE_COLOR", "1", "UP_COLOR", "#ff0000"},
                result.hangQing_Data_Color_Up = (
                    from p in dicSetting
                    where p[2] == "UP_COLOR"
                    select p
                ).FirstOrDefault<string[]>()[3];

                // {"PRICE_CHANGE_COLOR", "2", "DOWN_COLOR", "#008000"},
                result.hangQing_Data_Color_Down = (
                    from p in dicSetting
                    where p[2] == "DOWN_COLOR"
                    select p
                ).FirstOrDefault<string[]>()[3];

                // {"PRICE_CHANGE_COLOR", "3", "CHANGE_COLOR", "#ff30e0"},
                result.hangQing_Data_Color_Change = (
                    from p in dicSetting
                    where p[2] == "CHANGE_COLOR"
                    select p
                ).FirstOrDefault<string[]>()[3];
                //{"PRICE_CHANGE_COLOR", "0", "NO_CHANGE_COLOR", "#000000"},
                result.hangQing_Data_Color_Same = (
                    from p in dicSetting
                    where p[2] == "NO_CHANGE_COLOR"
                    select p
                ).FirstOrDefault<string[]>()[3];

                // {"GRID_SELECTED_ROW_SETTING", "1", "GRID_SELECTED_ROW_BORD_COLOR", "#9d9d9d"},
                result.hangQing_Selected_Border_Color = (
                    from p in dicSetting
                    where p[2] == "GRID_SELECTED_ROW_BORD_COLOR"
                    select p
                ).FirstOrDefault<string[]>()[3];

                //{"GRID_SELECTED_ROW_SETTING", "2", "GRID_SELECTED_ROW_BACK_COLOR", "#cadde5"},
                result.hangQing_Selected_Back_Color = (
                    from p in dicSetting
                    where p[2] == "GRID_SELECTED_ROW_BACK_COLOR"
                    select p
                ).FirstOrDefault<string[]>()[3];

                //{"UP_DOWN_REFER", "1", "（基准）上盘昨收盘，下盘昨结算价比较"},
                result.hangQing_Data_Compare_Base = (
                    from p in dicSetting
                    where p[2] == "UP_DOWN_REFER"
                    select p
                ).FirstOrDefault<string[]>()[3];
                // Turns the stored flag into display text. "0" selects the FormSetting_cmbUpDown1
                // resource string, and any other value, including an empty one, selects
                // FormSetting_cmbUpDown2, so the field ends up holding localized text rather than
                // the flag.
                if ("0".Equals(result.hangQing_Data_Compare_Base))
                {
                    result.hangQing_Data_Compare_Base = Function.getStrValueFromResx(GlobalValue.currentLanguage, "FormSetting_cmbUpDown1", "");
                }
                else
                {
                    result.hangQing_Data_Compare_Base = Function.getStrValueFromResx(GlobalValue.currentLanguage, "FormSetting_cmbUpDown2", "");
                }
                // {"CHANGE_FONT_HIGHLIGHT", "1", "1"},
                result.hangQing_Change_Font_Light_Flag = (
                    from p in dicSetting
                    where p[2] == "CHANGE_FONT_HIGHLIGHT"
                    select p
                ).FirstOrDefault<string[]>()[3];

                // {"CHANGE_BACK_HIGHLIGHT", "2", "1"},
                result.hangQing_Change_BackColor_Light_Flag = (
                    from p in dicSetting
                    where p[2] == "CHANGE_BACK_HIGHLIGHT"
                    select p
                ).FirstOrDefault<string[]>()[3];

                //{"BUYSELL_HIGHLIGHT", "3", "0"}	//买卖时十档行情超过1000手以上的数量以特殊颜色突显
                result.hangQing_Trade_Number_Light_Flag = (
                    from p in dicSetting
                    where p[2] == "BUYSELL_HIGHLIGHT"
                    select p
                ).FirstOrDefault<string[]>()[3];

                return result;
            }
            catch (Exception ex)
            {
                GlobalFunction.logException(ex);
                return new FengGeInfo();
            }
        }

        /**
         * 获取行情的值
         */
        public static float getRealPrice(MarketInfoDisplay stockInfo, float price)
        {
            // Keeps the integer part of price and divides only the fractional part by minjia,
            // which is unit divided by 10 to the power of dotLength. Example: unit 5 and dotLength
            // 1 give minjia 0.5, so a price of 12.25 becomes 12 + 0.25 / 0.5 = 12.5.
            try
            {
                double minjia = stockInfo.backInfo.unit / Math.Pow(10, stockInfo.backInfo.dotLength);
                // When minjia is exactly 1, the price is returned unchanged.
                if (minjia != 1)
                {
                    // minjia passes through ToString and getFloat before the division. (int)price
                    // truncates toward zero, so -12.25 splits into -12 and -0.25.
                    return (price - (int)price) / CommonClassLib.CommonFunction.getFloat(minjia.ToString()) + (int)price;
                }
                else
                {
                    return price;
                }
            }
            catch
            {
                // Any exception, such as a null stockInfo or backInfo, returns the price
                // unchanged.
                return price;
            }
        }
    }
}
