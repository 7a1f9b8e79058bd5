/*
 * Double-buffered WinForms grid that builds its columns, styles its rows and headers from a
 * FengGeInfo, and binds a BindingList of StockInfo. Columns come from one of four InitColumns
 * paths: explicit name lists (with or without visibility flags), a column display file parsed into
 * ColumnDisplayInfo rows and applied by DataGridView_ColumnDisplay, or the built-in static lists
 * that the static constructor fills. setStyle finds columns by header text, so the columns should
 * exist before it runs. Because AutoGenerateColumns is turned off there, bindData shows only the
 * columns created earlier. The three static collections are shared by every instance, and each
 * public method hands its exceptions to the main window's logException instead of throwing.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CybeRa.common;
using CommonClassLib;

#endregion

namespace CybeRa
{
    public class DoubleBufferDataGridView : DataGridView
    {
        /// <summary>
        /// Owning window, used for exception logging, for receiving the row height, and for the
        /// StockDataList items whose colors setStyle updates.
        /// </summary>
        private readonly MainWindow mainWin;
        /// <summary>
        /// Color fields are filled only by setStyle; before it runs they hold default(Color). The
        /// up, down, change and same colors are copied into each StockDataList item rather than
        /// used by the grid itself.
        /// </summary>
        public Color brush_font_data;
        public Color brush_back_data;
        public Color brush_font_header;
        public Color brush_back_header;
        public Color upColor;
        public Color downColor;
        public Color changeColor;
        public Color sameColor;
        public Color rowBorderColor;
        public Color rowBackColor;
        /// <summary>
        /// Parallel lists: index i pairs a header text with a data property name. InitColumns()
        /// relies on both lists having the same length, which holds because every addition writes
        /// to both.
        /// </summary>
        public static List<string> DataGridView_Columns_HeaderText_List = new List<string>();
        public static List<string> DataGridView_Columns_DataSourceName_List = new List<string>();
        /// <summary>
        /// Maps a data property name (column Name) to its built-in header text.
        /// DataGridView_ColumnDisplay uses it to replace header text that came from the file.
        /// </summary>
        public static Dictionary<string, string> headerTitleDic = new Dictionary<string, string>();

        /// <summary>
        /// Runs once for the class, before first use, and fills the shared lists and dictionary
        /// with 26 built-in entries in display order.
        /// </summary>
        static DoubleBufferDataGridView()
        {
            DataGridView_Columns_HeaderText_List.Add("交易所");
            DataGridView_Columns_DataSourceName_List.Add("jiaoyisuo_name");
            // The dictionary value is read back from the element just appended to the header list,
            // so the dictionary and list stay in step; after the first pair, Count - 1 is 0 and
            // the key maps to the first header text.
            headerTitleDic.Add("jiaoyisuo_name", DataGridView_Columns_HeaderText_List[ DataGridView_Columns_HeaderText_List.Count-1]);
            DataGridView_Columns_HeaderText_List.Add("货币");
            DataGridView_Columns_DataSourceName_List.Add("currencyName");
            headerTitleDic.Add("currencyName", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("合约");
            DataGridView_Columns_DataSourceName_List.Add("code");
            headerTitleDic.Add("code", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("名称");
            DataGridView_Columns_DataSourceName_List.Add("name");
            headerTitleDic.Add("name", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("成交额");
            DataGridView_Columns_DataSourceName_List.Add("total");
            headerTitleDic.Add("total", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("最新价");
            DataGridView_Columns_DataSourceName_List.Add("currPrice");
            headerTitleDic.Add("currPrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("买价");
            DataGridView_Columns_DataSourceName_List.Add("buyPrice");
            headerTitleDic.Add("buyPrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("买量");
            DataGridView_Columns_DataSourceName_List.Add("buyNumber");
            headerTitleDic.Add("buyNumber", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("卖价");
            DataGridView_Columns_DataSourceName_List.Add("salePrice");
            headerTitleDic.Add("salePrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("卖量");
            DataGridView_Columns_DataSourceName_List.Add("saleNumber");
            headerTitleDic.Add("saleNumber", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("涨跌");
            DataGridView_Columns_DataSourceName_List.Add("upDown");
            headerTitleDic.Add("upDown", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("持仓量");
            DataGridView_Columns_DataSourceName_List.Add("holdNumber");
            headerTitleDic.Add("holdNumber", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("成交量");
            DataGridView_Columns_DataSourceName_List.Add("totalNumber");
            headerTitleDic.Add("totalNumber", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("均价");
            DataGridView_Columns_DataSourceName_List.Add("advPrice");
            headerTitleDic.Add("advPrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("开盘价");
            DataGridView_Columns_DataSourceName_List.Add("open");
            headerTitleDic.Add("open", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("前收盘");
            DataGridView_Columns_DataSourceName_List.Add("oldClose");
            headerTitleDic.Add("oldClose", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("结算价");
            DataGridView_Columns_DataSourceName_List.Add("tradePrice");
            headerTitleDic.Add("tradePrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("前结算");
            DataGridView_Columns_DataSourceName_List.Add("oldTradePrice");
            headerTitleDic.Add("oldTradePrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("跌停价");
            DataGridView_Columns_DataSourceName_List.Add("minReducePrice");
            headerTitleDic.Add("minReducePrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("涨停价");
            DataGridView_Columns_DataSourceName_List.Add("maxAddPrice");
            headerTitleDic.Add("maxAddPrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("现手");
            DataGridView_Columns_DataSourceName_List.Add("currNumber");
            headerTitleDic.Add("currNumber", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("前持仓");
            DataGridView_Columns_DataSourceName_List.Add("oldNumber");
            headerTitleDic.Add("oldNumber", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("最低价");
            DataGridView_Columns_DataSourceName_List.Add("low");
            headerTitleDic.Add("low", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("最高价");
            DataGridView_Columns_DataSourceName_List.Add("high");
            headerTitleDic.Add("high", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("收盘价");
            DataGridView_Columns_DataSourceName_List.Add("close");
            headerTitleDic.Add("close", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            DataGridView_Columns_HeaderText_List.Add("涨幅%");
            DataGridView_Columns_DataSourceName_List.Add("upDownPercent");
            headerTitleDic.Add("upDownPercent", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
        }

        /// <summary>
        /// Defaults to 22 and is replaced in setStyle by the configured line height, which is also
        /// copied to the main window.
        /// </summary>
        public int rowHeight = 22;
        /// <summary>
        /// Records the path of the last display file given to InitColumns(string);
        /// LoadColumnDisplayData uses its own argument and leaves this field unchanged.
        /// </summary>
        public string strFilePath = "";

        /// <summary>
        /// AllPaintingInWmPaint together with OptimizedDoubleBuffer makes the control paint into an
        /// offscreen buffer and skip background erasing, which cuts flicker when rows refresh
        /// often. UpdateStyles applies the new flags to the existing window.
        /// </summary>
        public DoubleBufferDataGridView(MainWindow main)
        {
            SetStyle(
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.DoubleBuffer, true);
            UpdateStyles();
            mainWin = main;
        }

        /// <summary>
        /// dataName drives the loop, so capName and visList must be at least as long; a shorter
        /// list throws ArgumentOutOfRangeException partway through, which is logged, and the
        /// columns already added stay. Columns are appended, so a second call adds duplicates.
        /// </summary>
        public void InitColumns(List<string> dataName,List<string> capName, List<int>  visList)
        {
            try { 
            for (var i = 0; i < dataName.Count(); i++)
            {
                var dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
                dataGridViewTextBoxColumn.DataPropertyName = dataName[i];
                dataGridViewTextBoxColumn.HeaderText = capName[i];
                // Only a flag of exactly 1 shows the column; 0, 2 or any other value hides it.
                if (visList[i] != 1)
                {
                    dataGridViewTextBoxColumn.Visible = false;
                }
                Columns.Add(dataGridViewTextBoxColumn);
            }
            } catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// 没有显示与否的列初始化
        /// </summary>
        /// <param name="dataName"></param>
        /// <param name="capName"></param>
        public void InitColumns(List<string> dataName, List<string> capName)
        {
            try
            {
                for (var i = 0; i < dataName.Count(); i++)
                {
                    var dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
                    dataGridViewTextBoxColumn.DataPropertyName = dataName[i];
                    dataGridViewTextBoxColumn.HeaderText = capName[i];
                    Columns.Add(dataGridViewTextBoxColumn);
                }
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// 读取列显示配置文件，设置列
        /// </summary>
        /// <param name="strFilePath"></param>
        public void InitColumns(string strFilePath)
        {
            // Loaded outside the try, but LoadColumnDisplayData catches its own errors and returns
            // an empty list for a missing file or a failed read. With an empty list no column is
            // added, and DataGridView_ColumnDisplay then hides every column already in the grid.
            List<ColumnDisplayInfo> list = LoadColumnDisplayData(strFilePath);
            try
            {
                this.strFilePath = strFilePath;
                for (var i = 0; i < list.Count(); i++)
                {
                    var dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
                    dataGridViewTextBoxColumn.DataPropertyName = list[i].field;
                    dataGridViewTextBoxColumn.HeaderText = list[i].name_zh_CN;
                    dataGridViewTextBoxColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    // Name is set to the field so that DataGridView_ColumnDisplay can find the
                    // column by name; the overloads that take lists leave Name unset, so their
                    // columns are never matched there.
                    dataGridViewTextBoxColumn.Name = list[i].field;
                    Columns.Add(dataGridViewTextBoxColumn);
                }

                this.DataGridView_ColumnDisplay(list);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Walks the grid's columns by position i, takes config row i, and searches all columns for
        /// the one whose Name equals that row's field, so a row's position in the list does not
        /// need to match its column. When matched, the column gets its visibility, alignment,
        /// width, header text and display position. A row whose field matches no column is skipped.
        /// </summary>
        public void DataGridView_ColumnDisplay(List<ColumnDisplayInfo> list)
        {
            try {
                for (int i = 0; i < Columns.Count; i++)
                {
                    // Columns beyond the number of config rows are hidden and given their own
                    // position as DisplayIndex; for example, with 3 rows and 5 columns, columns 3
                    // and 4 are hidden at display positions 3 and 4.
                    if (list.Count <= i)
                    {
                        Columns[i].DisplayIndex = i;
                        Columns[i].Visible = false;
                        continue;
                    }
                    ColumnDisplayInfo model = list[i];

                    for (int j = 0; j < Columns.Count; j++)
                    {
                        DataGridViewColumn col = Columns[j];
                        if (model.field == col.Name)
                        {
                            // Only "1" shows the column; an empty string or any other value hides
                            // it.
                            if (model.displayStr == "1")
                            {
                                col.Visible = true;
                            }
                            else
                            {
                                col.Visible = false;
                            }


                            // Alignment codes: "1" left, "2" center, "3" right; any other value
                            // keeps the column's current alignment. setStyle replaces each
                            // column's DefaultCellStyle, so alignment set here is lost if setStyle
                            // runs afterwards.
                            if (model.duiqi == "1")
                            {
                                col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                            }
                            else if (model.duiqi == "3")
                            {
                                col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                            }
                            else if (model.duiqi == "2")
                            {
                                col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            }
                            int colWidth = 0;
                            // An empty or non-numeric width leaves colWidth at 0, and that 0 is
                            // assigned to Width.
                            int.TryParse(model.width, out colWidth);
                            col.Width = colWidth;
                            // For a field found among the built-in entries, the dictionary text
                            // replaces the header text that InitColumns(string) took from the
                            // file.
                            if (headerTitleDic.ContainsKey(col.Name))
                            {
                                col.HeaderText = headerTitleDic[col.Name];
                            }

                            // If the column is not yet at its configured position, it takes the
                            // target DisplayIndex and the column currently there gets the moved
                            // column's old one. The two assignments are made in an order that
                            // depends on whether the column moves left or right.
                            int nowIndex = col.DisplayIndex;
                            int toIndex = Utils.PaseInt(model.shunxu);
                            if (nowIndex != toIndex)
                            {
                                bool changed = false;
                                for (int k = 0; k < Columns.Count; k++)
                                {
                                    if (Columns[k].DisplayIndex == toIndex)
                                    {
                                        if (nowIndex > toIndex)
                                        {
                                            Columns[k].DisplayIndex = nowIndex;
                                            col.DisplayIndex = toIndex;
                                        }
                                        else
                                        {
                                            col.DisplayIndex = toIndex;
                                            Columns[k].DisplayIndex = nowIndex;
                                        }
                                        changed = true;
                                        break;
                                    }
                                }
                                // Reached only when no column currently has the target
                                // DisplayIndex. A DisplayIndex outside 0 to column count minus one
                                // raises an exception that the outer catch logs, which also stops
                                // processing of the remaining columns.
                                if (!changed)
                                {
                                    col.DisplayIndex = toIndex;
                                }
                            }
                            // Only the first column with a matching Name is configured per row.
                            break;
                        }
                    }

                }
            } catch (Exception ex)
            {
                // An exception at any step ends the whole pass; columns handled before it keep
                // their changes.
                mainWin.logException(ex);
            }
        }

        /// <summary>
        /// Adds the same built-in entries as the static constructor to the shared static lists and
        /// dictionary, unless they are already there. These are class-wide, so the effect reaches
        /// every grid instance, not only this one.
        /// </summary>
        public void initColumnsFuture()
        {
            try
            {
                // Dictionary.Add throws on a key already present, so the method stops here when
                // the first built-in key exists. Only that one key is checked.
                if (headerTitleDic.ContainsKey("jiaoyisuo_name")) return;
                DataGridView_Columns_HeaderText_List.Add("交易所");
                DataGridView_Columns_DataSourceName_List.Add("jiaoyisuo_name");
                headerTitleDic.Add("jiaoyisuo_name", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("货币");
                DataGridView_Columns_DataSourceName_List.Add("currencyName");
                headerTitleDic.Add("currencyName", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("合约");
                DataGridView_Columns_DataSourceName_List.Add("code");
                headerTitleDic.Add("code", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("名称");
                DataGridView_Columns_DataSourceName_List.Add("name");
                headerTitleDic.Add("name", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("成交额");
                DataGridView_Columns_DataSourceName_List.Add("total");
                headerTitleDic.Add("total", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("最新价");
                DataGridView_Columns_DataSourceName_List.Add("currPrice");
                headerTitleDic.Add("currPrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("买价");
                DataGridView_Columns_DataSourceName_List.Add("buyPrice");
                headerTitleDic.Add("buyPrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("买量");
                DataGridView_Columns_DataSourceName_List.Add("buyNumber");
                headerTitleDic.Add("buyNumber", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("卖价");
                DataGridView_Columns_DataSourceName_List.Add("salePrice");
                headerTitleDic.Add("salePrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("卖量");
                DataGridView_Columns_DataSourceName_List.Add("saleNumber");
                headerTitleDic.Add("saleNumber", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("涨跌");
                DataGridView_Columns_DataSourceName_List.Add("upDown");
                headerTitleDic.Add("upDown", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("持仓量");
                DataGridView_Columns_DataSourceName_List.Add("holdNumber");
                headerTitleDic.Add("holdNumber", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("成交量");
                DataGridView_Columns_DataSourceName_List.Add("totalNumber");
                headerTitleDic.Add("totalNumber", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("均价");
                DataGridView_Columns_DataSourceName_List.Add("advPrice");
                headerTitleDic.Add("advPrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("开盘价");
                DataGridView_Columns_DataSourceName_List.Add("open");
                headerTitleDic.Add("open", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("前收盘");
                DataGridView_Columns_DataSourceName_List.Add("oldClose");
                headerTitleDic.Add("oldClose", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("结算价");
                DataGridView_Columns_DataSourceName_List.Add("tradePrice");
                headerTitleDic.Add("tradePrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("前结算");
                DataGridView_Columns_DataSourceName_List.Add("oldTradePrice");
                headerTitleDic.Add("oldTradePrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("跌停价");
                DataGridView_Columns_DataSourceName_List.Add("minReducePrice");
                headerTitleDic.Add("minReducePrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("涨停价");
                DataGridView_Columns_DataSourceName_List.Add("maxAddPrice");
                headerTitleDic.Add("maxAddPrice", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("现手");
                DataGridView_Columns_DataSourceName_List.Add("currNumber");
                headerTitleDic.Add("currNumber", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("前持仓");
                DataGridView_Columns_DataSourceName_List.Add("oldNumber");
                headerTitleDic.Add("oldNumber", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("最低价");
                DataGridView_Columns_DataSourceName_List.Add("low");
                headerTitleDic.Add("low", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("最高价");
                DataGridView_Columns_DataSourceName_List.Add("high");
                headerTitleDic.Add("high", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("收盘价");
                DataGridView_Columns_DataSourceName_List.Add("close");
                headerTitleDic.Add("close", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
                DataGridView_Columns_HeaderText_List.Add("涨幅%");
                DataGridView_Columns_DataSourceName_List.Add("upDownPercent");
                headerTitleDic.Add("upDownPercent", DataGridView_Columns_HeaderText_List[DataGridView_Columns_HeaderText_List.Count - 1]);
            }
            catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }





        /// <summary>
        /// Returns one ColumnDisplayInfo per line after the first; the first line is always
        /// skipped. Each remaining line is trimmed and passed to MyReadString, including blank
        /// lines. The local strFilePath hides the field of the same name.
        /// </summary>
        public List<ColumnDisplayInfo> LoadColumnDisplayData(string columnDisplayFileName)
        {
            try {
                string strFilePath = columnDisplayFileName;

                // A missing file yields an empty list rather than an exception.
                if (!System.IO.File.Exists(strFilePath)) return new List<ColumnDisplayInfo>();
                string[] strContent_List = Utils.getFileContent(strFilePath);
                List<ColumnDisplayInfo> list = new List<ColumnDisplayInfo>();
                // A null result from getFileContent is treated like an empty file.
                if (null == strContent_List) return list;
                for (int i = 1; i < strContent_List.Length; i++)
                {
                    string strPeizhi = strContent_List[i].Trim();
                    ColumnDisplayInfo model = new ColumnDisplayInfo();
                    model.MyReadString(strPeizhi);
                    list.Add(model);
                }
                return list;
            } catch (Exception ex)
            {
                // On a read or parse failure the error is logged and an empty list is returned, so
                // callers do not see the exception.
                mainWin.logException(ex);
                return new List<ColumnDisplayInfo>();
            }
        }

        /// <summary>
        /// 初始化列
        /// </summary>
        public void InitColumns()
        {
            try { 
            for (int i = 0; i < DataGridView_Columns_HeaderText_List.Count(); i++)
            {
                var dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
                dataGridViewTextBoxColumn.DataPropertyName = DataGridView_Columns_DataSourceName_List[i];
                dataGridViewTextBoxColumn.HeaderText = DataGridView_Columns_HeaderText_List[i];
                Columns.Add(dataGridViewTextBoxColumn);
            }
            } catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }
        /// <summary>
        /// 设置行列样式
        /// </summary>
        /// <param name="fenggeInfo"></param>
        public void setStyle(FengGeInfo fenggeInfo)
        {
            try {

                //初始化颜色
                ColorConverter clrcnv = new ColorConverter();
                brush_font_data = (Color)clrcnv.ConvertFromString(fenggeInfo.hangQing_Font_Color_Data);
                brush_back_data = (Color)clrcnv.ConvertFromString(fenggeInfo.hangQing_BackColor_Data);
                brush_font_header = (Color)clrcnv.ConvertFromString(fenggeInfo.hangQing_Font_Color_Header);
                brush_back_header = (Color)clrcnv.ConvertFromString(fenggeInfo.hangQing_BackColor_Header);

                upColor = (Color)clrcnv.ConvertFromString(fenggeInfo.hangQing_Data_Color_Up);
                downColor = (Color)clrcnv.ConvertFromString(fenggeInfo.hangQing_Data_Color_Down);
                changeColor = (Color)clrcnv.ConvertFromString(fenggeInfo.hangQing_Data_Color_Change);
                // When CommonFunction.isNull reports the same-value color as empty, it falls back
                // to the data font color instead of being parsed.
                if (CommonClassLib.CommonFunction.isNull(fenggeInfo.hangQing_Data_Color_Same))//数值相同的颜色
                {
                    sameColor = brush_font_data;
                }
                else
                {
                    sameColor = (Color)clrcnv.ConvertFromString(fenggeInfo.hangQing_Data_Color_Same);
                }
                //选中的行的边框颜色
                if (CommonClassLib.CommonFunction.isNull(fenggeInfo.hangQing_Selected_Border_Color))
                {
                    rowBorderColor = Color.White;
                }
                else
                {
                    rowBorderColor = (Color)clrcnv.ConvertFromString(fenggeInfo.hangQing_Selected_Border_Color);
                }
                if (CommonClassLib.CommonFunction.isNull(fenggeInfo.hangQing_Selected_Back_Color))
                {
                    rowBackColor = Color.Blue;
                }
                else
                {
                    rowBackColor = (Color)clrcnv.ConvertFromString(fenggeInfo.hangQing_Selected_Back_Color);
                }
                // The same parsed line height is used for the row template, existing rows and the
                // column header height below.
                rowHeight = Utils.PaseInt(fenggeInfo.hangQing_Line_Height);
                mainWin.rowHeight = rowHeight;
                ForeColor = brush_font_data;
                BackgroundColor = brush_back_data;
                DataGridViewCellStyle styleData_Left = new DataGridViewCellStyle();
                styleData_Left.BackColor = brush_back_data;
                styleData_Left.ForeColor = brush_font_data;
                styleData_Left.Alignment = DataGridViewContentAlignment.MiddleLeft;
                styleData_Left.SelectionBackColor = rowBackColor;
                styleData_Left.SelectionForeColor = brush_font_data;
                // The grid-wide default is left-aligned; the right-aligned style is applied per
                // column in the loop below. Each style object is shared by every column it is
                // assigned to, so changing one column's style later changes all of them.
                DefaultCellStyle = styleData_Left;
                DataGridViewCellStyle styleData_right = new DataGridViewCellStyle();
                styleData_right.BackColor = brush_back_data;
                styleData_right.ForeColor = brush_font_data;
                styleData_right.SelectionBackColor = rowBackColor;
                styleData_right.SelectionForeColor = brush_font_data;
                styleData_right.Alignment = DataGridViewContentAlignment.MiddleRight;
                DataGridViewCellStyle tmpRowDefaultCellStyle = new DataGridViewCellStyle();
                tmpRowDefaultCellStyle.BackColor = brush_back_data;
                tmpRowDefaultCellStyle.ForeColor = brush_font_data;
                tmpRowDefaultCellStyle.SelectionBackColor = rowBackColor;
                tmpRowDefaultCellStyle.SelectionForeColor = brush_font_data;
                // RowsDefaultCellStyle leaves alignment unset, so the column's alignment still
                // shows through while its colors apply to every row.
                RowsDefaultCellStyle = tmpRowDefaultCellStyle;
                //---------------------------------------
                //设置表头样式
                //---------------------------------------
                DataGridViewCellStyle styleHeaderLeft = new DataGridViewCellStyle();
                styleHeaderLeft.BackColor = brush_back_header;
                styleHeaderLeft.ForeColor = brush_font_header;
                styleHeaderLeft.Alignment = DataGridViewContentAlignment.MiddleLeft;

                DataGridViewCellStyle styleHeaderRight = new DataGridViewCellStyle();
                styleHeaderRight.BackColor = brush_back_header;
                styleHeaderRight.ForeColor = brush_font_header;
                styleHeaderRight.Alignment = DataGridViewContentAlignment.MiddleRight;

                ColumnHeadersDefaultCellStyle = styleHeaderLeft;//表头

                // Matching is by header text, not data property: only columns whose header equals
                // one of the first four built-in header texts get the left styles, and every other
                // column gets the right-aligned header and data styles.
                for (int i = 0; i < Columns.Count; i++)
                {
                    if (Columns.Count > i)
                    {
                        if (Columns[i].HeaderText == "交易所" ||
                           Columns[i].HeaderText == "货币" ||
                            Columns[i].HeaderText == "合约" ||
                           Columns[i].HeaderText == "名称")
                        {
                            Columns[i].HeaderCell.Style = styleHeaderLeft;
                            Columns[i].DefaultCellStyle = styleData_Left;
                        }
                        else
                        {
                            Columns[i].HeaderCell.Style = styleHeaderRight;
                            Columns[i].DefaultCellStyle = styleData_right;
                        }
                    }
                }
                // RowTemplate only affects rows added later, so rows that already exist are
                // resized one by one in the loop below.
                RowTemplate.Height = Utils.PaseInt(fenggeInfo.hangQing_Line_Height);
                if (RowCount > 0)
                {
                    for (int i = 0; i < RowCount; i++)
                    {
                        Rows[i].Height = RowTemplate.Height;
                    }
                }
                ColumnHeadersHeight = rowHeight;
                // float.Parse throws on an empty or non-numeric size, which is logged and skips
                // the rest of the method. The pixel value goes through Utils.changeFontSizePxToPt
                // before it becomes a point size.
                float fs = Utils.changeFontSizePxToPt(float.Parse(fenggeInfo.hangQing_Font_Size));
                FontStyle FontType = System.Drawing.FontStyle.Regular;
                // Only the exact strings "Bold", "Italic", "Underline" and "Strikeout" are
                // recognized, one style at a time; anything else gives a regular font.
                if (fenggeInfo.hangQing_Font_Type == "Bold")
                {
                    FontType = FontStyle.Bold;
                }
                else if (fenggeInfo.hangQing_Font_Type == "Italic")
                {
                    FontType = FontStyle.Italic;
                }
                else if (fenggeInfo.hangQing_Font_Type == "Underline")
                {
                    FontType = FontStyle.Underline;
                }
                else if (fenggeInfo.hangQing_Font_Type == "Strikeout")
                {
                    FontType = FontStyle.Strikeout;
                }
                Font mFont = new Font(fenggeInfo.hangQing_Font_Name, fs, FontType);
                Font =mFont;
                //设置涨跌颜色
                #region 设置涨跌颜色
                for (int m = 0; m < mainWin.StockDataList.Count; m++)
                {
                    mainWin.StockDataList[m].upColor = upColor;
                    mainWin.StockDataList[m].downColor = downColor;
                    mainWin.StockDataList[m].sameColor = sameColor;
                    mainWin.StockDataList[m].changeColor = changeColor;
                    mainWin.StockDataList[m].rowBackColor_market = rowBackColor;
                    mainWin.StockDataList[m].rowFontColor_market = brush_font_data;
                    mainWin.StockDataList[m].rowBorderColor_market = rowBorderColor;
                }
                #endregion


                //行选中的样式
                SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                MultiSelect = false;
                RowHeadersVisible = false;

                //禁止行移动
                AllowUserToAddRows = false;//用户添加行
                AllowUserToDeleteRows = false;//用户删除行
                AllowUserToResizeRows = false;//用户调整行高

                //表头高度不可调 
                ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

                // With auto-generation off, binding in bindData adds no columns, so one of the
                // InitColumns overloads must have created them, matched to StockInfo by
                // DataPropertyName.
                AutoGenerateColumns = false;//禁止自动生成列

                AlternatingRowsDefaultCellStyle = null;//若不设置此项,对奇偶不同颜色有影响

                //设置背影参数
                GridColor = System.Drawing.Color.DarkRed;//网格线的颜色
                // With header visual styles on, the system theme would draw the headers and the
                // header back color set above would not show.
                EnableHeadersVisualStyles = false; //表头样式应用

                AllowUserToResizeColumns = true;//控制用户在运行时更改列大小的功能
                AllowUserToOrderColumns = true;//允许用户自行调整列顺序
            } catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }
        /// <summary>
        /// 数据绑定
        /// </summary>
        /// <param name="stockList"></param>
        public void bindData(BindingList<StockInfo> stockList)
        {
            try { 
            DataSource = null;//空数据，清空界面
            DataSource = stockList;
            } catch (Exception ex)
            {
                mainWin.logException(ex);
            }
        }
    }
}
