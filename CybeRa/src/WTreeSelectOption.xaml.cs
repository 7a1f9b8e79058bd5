/*
 * Lets the user pick option contracts and hand them to an owning contract-selection window.
 * Window_Loaded builds a tree of exchange, options subnode and option product from the main
 * window's exchange, contract and commodity lists, and creates a hosted WinForms market grid.
 * Picking a product node rebuilds a strike-by-month board in dataGrid_Option and a month list.
 * Picking a month fills the market grid, whose scroll handler marks the visible rows for refresh
 * and asks maiWin for their market data. maiWin, StockDataCollection and dataGrid_HangQing are set
 * up on load, so the selection handlers depend on it having run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using CommonClassLib;
using CybeRa.common;
using CybeRa.bean;
using System.Windows.Threading;
using CommonFunction;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Media.Effects;
using System.Windows.Interop;

namespace CybeRa
{
    public partial class WTreeSelectOption : System.Windows.Window
    {
        /// <summary>
        /// Main window that supplies every data list used here: exchanges, contracts, commodities,
        /// StockDataList and activeOptionList. Window_Loaded fills it from Owner only when it is
        /// still null. The cast yields null when Owner is not a MainWindow, so in that case callers
        /// have to assign it before the window loads. logException does nothing while it is null.
        /// </summary>
        public MainWindow maiWin = null;

        /// <summary>
        /// WinForms grid created in initDataGridView and placed inside WinForm_Market. Its
        /// DataSource is StockDataCollection, which holds the rows of the month chosen in
        /// combobox_month.
        /// </summary>
        public DoubleBufferDataGridView dataGrid_HangQing;

        /// <summary>
        /// Exchanges kept by LoadJiaoYiSuoData. readDataToTree turns each one into a candidate root
        /// node.
        /// </summary>
        List<JiaoYiSuoInfo> jiaoyisuoDataCollection { get; set; }

        /// <summary>
        /// Option contracts gathered by LoadHeYueData. AddContractChildNode looks up per-product
        /// contract nodes from this list.
        /// </summary>
        List<HeYueInfo> jiaoyisuoTotalHeyueDataCollection { get; set; }

        /// <summary>
        /// When true, the confirm button calls saveData and asks before closing. When false it
        /// closes straight away.
        /// </summary>
        private bool changedFlag = false;

        /// <summary>
        /// Root nodes of tvProperties. An exchange is added only when its options subnode received
        /// at least one product, so exchanges without option products never show.
        /// </summary>
        private ObservableCollection<CybeRa.common.TreeNode> itemList = new ObservableCollection<CybeRa.common.TreeNode>();

        string HeYueSelectedListFile = MainWindow.selfSetting + @"\config\list_heyue_selected.cfg";
        private ObservableCollection<HeYueInfo> heyueSelectedDataCollection = new ObservableCollection<HeYueInfo>();

        List<HeYueInfo> saveFileCollection = new List<HeYueInfo>();

        //需要重新加载行情
        private bool needReloadMarketDataFlag = false;

        /// <summary>
        /// Option products built by LoadHeYueData, at most one per FOptionCommodityNo. Every entry
        /// gets OF set to the TRADE_HEYUE_TYPE_QIQUAN constant.
        /// </summary>
        List<Product> pList = null;

        private int TabIndexFlag = 0;



        /// <summary>
        /// Rows of the market grid for the selected month. combobox_month_SelectionChanged clears
        /// and refills this collection rather than replacing it.
        /// </summary>
        private BindingList<StockInfo> stockDataCollection;

        public BindingList<StockInfo> StockDataCollection
        {

            get { return stockDataCollection; }

            set
            {

                // PropertyChanged is raised only when a different list instance is assigned.
                // Adding to or clearing the current list goes through BindingList's own
                // notifications instead.
                if (stockDataCollection != value)
                {

                    stockDataCollection = value;

                    OnPropertyChanged("StockDataCollection");

                }

            }

        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name when at least one handler is attached, and
        /// does nothing otherwise.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {

            if (PropertyChanged != null)
            {

                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

            }

        }
        /// <summary>
        /// These column positions are compared with e.ColumnIndex in
        /// DataGridView_Market_CellFormatting. They have to agree with the column order that
        /// InitColumns loads, or the price colours land on the wrong columns.
        /// </summary>
        public int columnIndex_currPrice = 5;         //当前价
        public int columnIndex_currNumber = 6;        //现手
        public int columnIndex_buyPrice = 7;          //买价
        public int columnIndex_buyNumber = 8;         //买量
        public int columnIndex_salePrice = 9;         //卖价
        public int columnIndex_saleNumber = 10;        //卖量
        public int columnIndex_upDown = 12;           //涨跌
        public int columnIndex_upDownPercent = 13;    //涨幅
        public int columnIndex_high = 16;             //最高价
        public int columnIndex_low = 15;              //最低价
        public int columnIndex_minReducePrice = 22;  //跌停价
        public int columnIndex_maxAddPrice = 21;     //涨停价
        public int columnIndex_open = 14;             //开盘价
        /// <summary>
        /// First row of the last requested visible range. Together with oldEndRow it lets the
        /// scroll handler tell which rows entered or left the view. Both are reset when a new month
        /// is chosen.
        /// </summary>
        int oldBeginRow = 0;

        int oldEndRow = 0;

        /// <summary>
        /// One Option per distinct strike text, ordered by ascending parsed strike through
        /// addOption. It is bound to dataGrid_Option after each rebuild.
        /// </summary>
        ObservableCollection<Option> optionList = new ObservableCollection<Option>();
        /// <summary>
        /// Underlying code of the product currently shown, taken from the node name without its
        /// two-character suffix. It is empty until the first product is chosen, and the month
        /// dropdown uses that to pick its prompt.
        /// </summary>
        string currentOptionCode = "";

        /// <summary>
        /// Marker written into a call or put cell when that strike has a contract for the column's
        /// month.
        /// </summary>
        string OptionExistContent = "*";

        /// <summary>
        /// Caps callMonthList and putMonthList, which matches the six call and six put properties
        /// on Option (call1..call6, put1..put6).
        /// </summary>
        int maxDisplayNumber = 6;

        /// <summary>
        /// 构造方法
        /// </summary>
        public WTreeSelectOption()
        {
            // The window's controls exist only after InitializeComponent. The lists are created
            // here because readDataToTree appends to them rather than creating them.
            InitializeComponent();
            jiaoyisuoDataCollection = new List<JiaoYiSuoInfo>();
            jiaoyisuoTotalHeyueDataCollection = new List<HeYueInfo>();
            pList = new List<Product>();
        }

        /// <summary>
        /// 从文件读取数据到树形菜单
        /// </summary>
        private void readDataToTree()
        {
            // Both loaders must run before the loop: the exchange list drives the root nodes, and
            // pList, filled by LoadHeYueData, is what AddCommodityChildNode filters into product
            // nodes.
            LoadJiaoYiSuoData();
            LoadHeYueData();

            for (int i = 0; i < jiaoyisuoDataCollection.Count; i++)
            {
                JiaoYiSuoInfo jiaoyisuo = jiaoyisuoDataCollection[i];
                // Root node text is "name[code]", and its Name is the bare exchange code, tagged
                // nodeType "1".
                CybeRa.common.TreeNode rootNode = new CybeRa.common.TreeNode();
                rootNode.DisplayName = jiaoyisuo.name + "[" + jiaoyisuo.code + "]";
                rootNode.Name = jiaoyisuo.code;
                rootNode.nodeType = "1";

                // Exchanges whose code equals STARTEGY_NAME or KUAQI_NAME get no subnodes and are
                // never added to itemList.
                if (rootNode.Name == Constants.STARTEGY_NAME)
                {
                }
                else if (rootNode.Name == Constants.KUAQI_NAME)
                {
                }
                else
                {
                    // Each remaining exchange gets an options subnode named code + "_O" with
                    // nodeType "2". Its product children come from pList, filtered by this
                    // exchange and the QIQUAN type.
                    CybeRa.common.TreeNode subnode = new CybeRa.common.TreeNode();
                    subnode.DisplayName = Constants.TRADE_HEYUE_TYPE_QIQUAN;
                    subnode.Name = jiaoyisuo.code + "_O";
                    subnode.nodeType = "2";
                    rootNode.Children.Add(subnode);
                    AddCommodityChildNode(subnode, jiaoyisuo.code, Constants.TRADE_HEYUE_TYPE_QIQUAN);
                    // The root is kept only when at least one product matched. For example, an
                    // exchange whose contracts carry no FOptionCommodityNo contributes nothing to
                    // pList and so stays out of the tree.
                    if (subnode.Children.Count > 0)
                    {
                        itemList.Add(rootNode);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps freshSelfDefineDataList so any exception is logged through maiWin instead of
        /// propagating.
        /// </summary>
        public void loadSelfDefineDataList()
        {
            try
            {
                freshSelfDefineDataList();
            }
            catch (Exception e)
            {
                maiWin.logException(e);
            }
        }


        public void freshSelfDefineDataList()
        {
            try
            {
            }
            catch (Exception e)
            {
                maiWin.logException(e);
            }
        }

        /// <summary>
        /// 增加并加载子树型菜单"策略合约"
        /// </summary>
        /// <param name="parent"></param>
        private void AddStrategyChildNode(CybeRa.common.TreeNode parent)
        {
            // Adds one nodeType "4" child per entry in maiWin.strategySelfDefineList. The text is
            // "fName[fCode]" and the Name is fKeyId followed by "_Z".
            foreach (CybeRa.bean.StrategyCombination sc in maiWin.strategySelfDefineList)
            {
                CybeRa.common.TreeNode subnode = new CybeRa.common.TreeNode();
                subnode.DisplayName = sc.fName + "[" + sc.fCode + "]";
                subnode.Name = sc.fKeyId + "_Z";
                subnode.nodeType = "4";
                parent.Children.Add(subnode);
            }
        }

       

        /// <summary>
        /// 增加并加载子树型菜单"大宗商品合约"
        /// </summary>
        /// <param name="parent"></param>
        private void AddCommodityChildNode(CybeRa.common.TreeNode parent, string exchangCode, string OF)
        {
            // OF selects the filter. KUAQI matches the type across all exchanges. QIQUAN matches
            // both the exchange and the type. Any other value matches the exchange with either
            // that type or the spread type. Every pList entry carries QIQUAN, so the call from
            // readDataToTree takes the middle branch.
            List<Product> filterList = null;
            if (OF == Constants.TRADE_HEYUE_TYPE_KUAQI)
            {
                filterList = pList.FindAll(p => p.OF == OF);
            }
            else if (OF == Constants.TRADE_HEYUE_TYPE_QIQUAN)
            {
                filterList = pList.FindAll(p => p.exchangeCode == exchangCode && p.OF == OF);
            }
            else
            {
                filterList = pList.FindAll(p => p.exchangeCode == exchangCode && (p.OF == OF || p.OF == Constants.TRADE_HEYUE_TYPE_SPREAD));
            }
            // Only QIQUAN products produce nodes, with nodeType "3". A node's Name is pCodeQihuo
            // plus "_O", and AddTreeNodeToList strips those two characters to get the underlying
            // code back.
            foreach (Product pdt in filterList)
            {
                if (OF == Constants.TRADE_HEYUE_TYPE_QIHUO)
                {
                }
                else if (OF == Constants.TRADE_HEYUE_TYPE_QIQUAN)
                {
                    CybeRa.common.TreeNode subnode = new CybeRa.common.TreeNode();
                    subnode.DisplayName = pdt.pName;
                    subnode.Name = pdt.pCodeQihuo + "_O";
                    subnode.nodeType = "3";
                    parent.Children.Add(subnode);
                }
            }
        }

        /// <summary>
        /// 增加并加载子树型菜单"期货合约"
        /// </summary>
        /// <param name="parent"></param>
        private void AddContractChildNode(CybeRa.common.TreeNode parent, string exchangCode, string pCode)
        {
            // Children are the contracts of the given exchange and product code. Each one reads
            // "name[code]", has Name code + "_D" and nodeType "4".
            List<HeYueInfo> subList = jiaoyisuoTotalHeyueDataCollection.FindAll(p => p.jiaoyisuo_code == exchangCode && p.productCode == pCode);
            foreach (HeYueInfo hy in subList)
            {
                CybeRa.common.TreeNode subnode = new CybeRa.common.TreeNode();
                subnode.DisplayName = hy.name + "[" + hy.code + "]";
                subnode.Name = hy.code + "_D";
                subnode.nodeType = "4";
                parent.Children.Add(subnode);
            }
        }

        /// <summary>
        /// 加载完毕显示树形菜单
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // maiWin must be resolved first, because initDataGridView passes it to the grid
                // and reads its style and column settings.
                if (maiWin == null)
                {
                    maiWin = this.Owner as MainWindow;
                }

                // The collection is created before the grid is built and bound, and before any
                // month selection tries to clear or fill it.
                StockDataCollection = new BindingList<StockInfo>();

                // initDataGridView creates dataGrid_HangQing, so the DataSource assignment on the
                // next line has to follow it.
                initDataGridView();
                this.dataGrid_HangQing.DataSource = StockDataCollection;
                // The tree is bound to itemList before the nodes are added, so the
                // ObservableCollection notifications put each new root into the TreeView.
                this.tvProperties.ItemsSource = itemList;

                //加载数据显示在树形菜单
                readDataToTree();

                // Expands each root and then each of its children, so the tree opens to show the
                // product nodes. ContainerFromItem finds only containers the generator has already
                // made.
                foreach (CybeRa.common.TreeNode node in itemList)
                {
                    TreeViewItem parentItem1 = tvProperties.ItemContainerGenerator.ContainerFromItem(node) as TreeViewItem;

                    parentItem1.IsExpanded = true;

                    // Once IsExpanded is set, UpdateLayout forces the child containers to be
                    // generated when they are not ready. Without it, the lookups in the inner loop
                    // would have no containers to return.
                    if (parentItem1.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
                    {
                        parentItem1.UpdateLayout();
                    }

                    if (parentItem1.HasItems == true)
                    {
                        //展开树的第二层菜单，如果有的话
                        foreach (object item1 in parentItem1.Items)
                        {
                            TreeViewItem parentItem2 = parentItem1.ItemContainerGenerator.ContainerFromItem(item1) as TreeViewItem;
                            parentItem2.IsExpanded = true;

                            if (parentItem2.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
                            {
                                parentItem2.UpdateLayout();
                            }
                        }
                    }
                }

                //设置界面折颜色
                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);

                // Applies the configured window and button colours to the controls under the root
                // Grid.
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);

                // Called with null arguments only to style the tabs for the initial selection,
                // since the handler reads the TabControl directly and ignores its parameters.
                TabControl_SelectionChanged(null, null);
            }
            catch (Exception ex)
            {
                // Any failure during setup is logged, and the window stays open with whatever was
                // built before the failure.
                logException(ex);
            }
        }

        public void initDataGridView()
        {
            try
            {
                // Stretching the WindowsFormsHost lets the hosted grid fill the space the layout
                // gives it.
                this.WinForm_Market.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                this.WinForm_Market.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

                // The grid takes maiWin in its constructor, which is why Window_Loaded resolves
                // maiWin before calling this method.
                dataGrid_HangQing = new DoubleBufferDataGridView(maiWin);
                dataGrid_HangQing.BorderStyle = System.Windows.Forms.BorderStyle.None;
                dataGrid_HangQing.ReadOnly = true;
                dataGrid_HangQing.Name = "dataGridView_Market";
                dataGrid_HangQing.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);

                this.WinForm_Market.Child = dataGrid_HangQing;

                // A throwaway one-row list is bound before the column setup below. Window_Loaded
                // replaces it with StockDataCollection as soon as this method returns.
                BindingList<StockInfo> tmpBindData = new BindingList<StockInfo>();
                tmpBindData.Add(new StockInfo());
                dataGrid_HangQing.bindData(tmpBindData);

                // Column visibility comes from the main window, and the columns themselves are
                // loaded from the option-specific market column file under ./config.
                maiWin.DataGridView_ColumnDisplay(dataGrid_HangQing);

                dataGrid_HangQing.InitColumns("./config/columns_hangqing_option.cfg");

                // The grid takes the main window's current style settings (fenggeInfo).
                dataGrid_HangQing.setStyle(maiWin.fenggeInfo);

                dataGrid_HangQing.VirtualMode = true;

                // CellFormatting colours the price cells. Scroll recomputes which rows need live
                // market data.
                dataGrid_HangQing.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(DataGridView_Market_CellFormatting);
                dataGrid_HangQing.Scroll += new System.Windows.Forms.ScrollEventHandler(DataGridView_Market_Scroll);
                dataGrid_HangQing.MultiSelect = true;

                // Freezing the column named "name" keeps the contract name on screen during
                // horizontal scrolling.
                foreach (DataGridViewColumn column in dataGrid_HangQing.Columns)
                {
                    if (column.Name == "name")
                    {
                        column.Frozen = true;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #region dataGridView_Market

        /// <summary>
        /// 对单元格的文字颜色进行赋值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridView_Market_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // Returns early for a missing event or a row index past the grid's rows, so
                // Rows[e.RowIndex] below is not reached for those.
                if (e == null || e.RowIndex >= dataGrid_HangQing.Rows.Count)
                {
                    return;
                }

                int colIndex = e.ColumnIndex;
                DataGridViewRow dataGridViewRow = dataGrid_HangQing.Rows[e.RowIndex];
                // The colour comes from the StockInfo bound to the row, so each cell reflects the
                // colour fields on that row's data object.
                StockInfo info = dataGridViewRow.DataBoundItem as StockInfo;

                // Only the listed price columns are coloured. Every other column keeps the grid's
                // default style.
                if (colIndex == columnIndex_currPrice)          //当前价
                {
                    e.CellStyle.ForeColor = info.Color_currPrice;
                }
                else if (colIndex == columnIndex_buyPrice)      //买价
                {
                    e.CellStyle.ForeColor = info.Color_buyPrice;
                }
                else if (colIndex == columnIndex_salePrice)     //卖价
                {
                    e.CellStyle.ForeColor = info.Color_salePrice;
                }
                else if (colIndex == columnIndex_high)          //最高价
                {
                    e.CellStyle.ForeColor = info.Color_highPrice;
                }
                else if (colIndex == columnIndex_low)           //最低价
                {
                    e.CellStyle.ForeColor = info.Color_lowPrice;
                }
                else if (colIndex == columnIndex_open)          //开盘价
                {
                    e.CellStyle.ForeColor = info.Color_openPrice;
                }
                else if (colIndex == columnIndex_upDown)        //涨跌
                {
                    e.CellStyle.ForeColor = info.Color_upDown;
                }
                else if (colIndex == columnIndex_upDownPercent) //涨幅
                {
                    // The change and change-percent columns share Color_upDown, so both show the
                    // same direction colour.
                    e.CellStyle.ForeColor = info.Color_upDown;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 滚动条事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridView_Market_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Market broadcast reception is paused while the visible range is recalculated. Each
            // exit turns it back on: the two early returns do so themselves, and the statement
            // after the try covers both normal completion and caught exceptions.
            try
            {
                //停止接收行情广播
                maiWin.startReceiveMarketDataFlag = false;

                // A horizontal scroll does not change which rows are visible, so it only repaints.
                // A null e, as passed by combobox_month_SelectionChanged, skips this test and goes
                // through the vertical path.
                if (e != null && e.ScrollOrientation == System.Windows.Forms.ScrollOrientation.HorizontalScroll)
                {
                    dataGrid_HangQing.Invalidate();
                    //开启接收行情广播
                    maiWin.startReceiveMarketDataFlag = true;
                    return;
                }

                // The first visible row is the pixel offset divided by maiWin.rowHeight. For
                // example, an offset of 250 with a row height of 25 gives row 10, and with 12 rows
                // displayed, partial rows included, the end is 22.
                int newBeginRow = dataGrid_HangQing.VerticalScrollingOffset / maiWin.rowHeight;
                int newEndRow = newBeginRow + dataGrid_HangQing.DisplayedRowCount(true); ;

                int oldBeginRowTemp = oldBeginRow;
                int oldEndRowTemp = oldEndRow;

                //最后显示的行索引为rowHeight倍数的缺陷，需要修正判断
                int rowCount = dataGrid_HangQing.RowCount - 1;

                // The range is padded by one row on each side and clamped to the last index. With
                // 100 rows the last index is 99, so the example range 10..22 becomes 9..23.
                if (newBeginRow > 0)
                    newBeginRow--;

                if (newEndRow < rowCount)
                {
                    newEndRow++;
                }
                else if (newEndRow > rowCount)
                {
                    newEndRow = rowCount;
                }

                // An unchanged range needs no new request, so reception resumes and the handler
                // exits.
                if (oldBeginRow == newBeginRow && oldEndRow == newEndRow)
                {
                    //开启接收行情广播
                    maiWin.startReceiveMarketDataFlag = true;
                    return;
                }

                // Scrolling down: rows from oldBegin-1 up to newBegin-1 stop refreshing, and rows
                // from oldEnd-2 through newEnd are refreshed. For example, going from 9..23 to
                // 14..28 clears rows 8..13 and refreshes rows 21..28. Each index is checked
                // against 0 and against the collection size.
                if (newBeginRow > oldBeginRowTemp)
                {
                    for (int i = oldBeginRowTemp - 1; i < newBeginRow; i++)
                    {
                        if (i >= 0 && StockDataCollection.Count > i)
                        {
                            StockDataCollection[i].needFreshFlag = false;
                        }
                    }
                    // Rows that already hold MarketData are updated right away, so they show
                    // current values before the new request is answered.
                    for (int i = oldEndRowTemp - 2; i <= newEndRow; i++)
                    {
                        if (i >= 0 && StockDataCollection.Count > i)
                        {
                            if (StockDataCollection[i].MarketData != null)
                            {
                                StockDataCollection[i].updateMarketData();
                            }
                            StockDataCollection[i].needFreshFlag = true;
                        }
                    }

                }
                else if (newBeginRow < oldBeginRowTemp)
                {
                    // Scrolling up: rows from newBegin-1 through oldBegin are refreshed, and rows
                    // past newEnd up to oldEnd stop refreshing. When only the end row changed,
                    // neither branch runs and only the request list below is rebuilt.
                    for (int i = newBeginRow - 1; i <= oldBeginRowTemp; i++)
                    {
                        if (i >= 0 && StockDataCollection.Count > i)
                        {
                            if (StockDataCollection[i].MarketData != null)
                            {
                                StockDataCollection[i].updateMarketData();
                            }
                            StockDataCollection[i].needFreshFlag = true;
                        }
                    }
                    for (int i = newEndRow + 1; i <= oldEndRowTemp; i++)
                    {
                        if (i >= 0 && StockDataCollection.Count > i)
                        {
                            StockDataCollection[i].needFreshFlag = false;
                        }
                    }
                }

                //防止刷新表格时还未刷新到数据行情
                oldBeginRow = newBeginRow;
                // The range is stored before the request is sent, so the next scroll compares
                // against the range actually requested.
                oldEndRow = newEndRow;

                maiWin.requestInfoLog.log(LogLevel.IMPORTANT, "期权选择行情列表滚动后请求行情，开始行："
                     + oldBeginRow + ";结束行" + oldEndRow + ";总行数：" + StockDataCollection.Count);

                //生成option自选合约列表，向服务端发送更新合约请求信息
                maiWin.needAddOptionSelectList = true;
                // optionSelectList is rebuilt from scratch on every change. It covers rows from
                // newBeginRow up to and including newEndRow.
                maiWin.optionSelectList.Clear();
                // Rows beyond the collection are skipped, so a clamped or empty range adds
                // nothing. Setting needAddOptionSelectList before filling the list tells maiWin
                // that a new list is on the way.
                for (int i = newBeginRow; i <= newEndRow; i++)
                {
                    if (StockDataCollection.Count > i)
                    {
                        maiWin.optionSelectList.Add(StockDataCollection[i]);
                    }
                }

                // The main window sends the request for the rows now in optionSelectList.
                maiWin.sendMarketDataRequestMessage();
            }
            catch (Exception ex)
            {
                logException(ex);
            }

            //开启接收行情广播
            maiWin.startReceiveMarketDataFlag = true;
        }
        #endregion

        /// <summary>
        /// 加载交易所数据
        /// </summary>
        private void LoadJiaoYiSuoData()
        {
            // Keeps every exchange when inner trading is allowed. Otherwise it keeps only the
            // exchanges that Utils.isInnerContractNew does not flag.
            for (int i = 0; i < maiWin.JiaoYiSuoList.Count; i++)
            {
                if (MainWindow.canTradeInnerFlag || (!MainWindow.canTradeInnerFlag && !Utils.isInnerContractNew(maiWin.JiaoYiSuoList[i].code)))
                {
                    jiaoyisuoDataCollection.Add(maiWin.JiaoYiSuoList[i]);
                }
            }
        }

        /// <summary>
        /// 加载合约数据
        /// </summary>
        private void LoadHeYueData()
        {
            for (int i = 0; i < maiWin.contractList.Count; i++)
            {
                // Each contract code is resolved to its full HeYueInfo, and the result is used
                // without a null check.
                HeYueInfo tmp = maiWin.getHeyueInfoByCode(maiWin.contractList[i].code);

                // Contracts without an FOptionCommodityNo have no underlying to group by and are
                // skipped.
                if (Utils.isNull(tmp.FOptionCommodityNo))
                {
                    continue;
                }
                // Product type "O" is accepted alongside the QIQUAN constant, so contracts using
                // either marker are collected.
                if (tmp.productType == Constants.TRADE_HEYUE_TYPE_QIQUAN || tmp.productType == "O")
                {
                    jiaoyisuoTotalHeyueDataCollection.Add(tmp);

                    // A product is created only for the first contract of each FOptionCommodityNo,
                    // and only when commodityList has a matching commodity. That first contract
                    // supplies its pCode and exchange code.
                    if (pList.Find(q => q.pCodeQihuo == tmp.FOptionCommodityNo) == null)
                    {
                        UseContract f = maiWin.commodityList.FirstOrDefault(k => k.FCommodityNo == tmp.FOptionCommodityNo);
                        if (f != null)
                        {
                            Product p = new Product();
                            p.pCode = tmp.productCode;
                            // The display name is the commodity's full name with the QIHUO type
                            // text removed and the QIQUAN text appended.
                            p.pName = f.CommodityFName.Replace(Constants.TRADE_HEYUE_TYPE_QIHUO, "") + Constants.TRADE_HEYUE_TYPE_QIQUAN;

                            p.OF = Constants.TRADE_HEYUE_TYPE_QIQUAN;
                            p.exchangeCode = tmp.jiaoyisuo_code;
                            p.pCodeQihuo = tmp.FOptionCommodityNo;
                            pList.Add(p);
                        }
                    }
                }
            }
        }

        public void logException(System.Exception ex)
        {
            try
            {
                // Logging goes through the main window when it is known. Any exception thrown
                // while logging is swallowed, so the many catch blocks calling this can never
                // throw themselves.
                if (maiWin != null)
                {
                    maiWin.logException(ex);
                }
            }
            catch (Exception ex1)
            {
            }
        }

        #region NodeContext menu

        /// <summary>
        /// The node context menu entry does the same as double-clicking or selecting a node.
        /// </summary>
        private void AddNode_Click(object sender, RoutedEventArgs e)
        {
            AddTreeNodeToList();
        }

        #endregion


        /// <summary>
        /// 对话框确认按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Confirm_Click(object sender, RoutedEventArgs e)
        {
            // When changedFlag is false, the window closes without saving or asking.
            if (changedFlag == true)
            {
                // After a successful save the user is asked whether to close. Answering No leaves
                // the window open with the reload flag already set.
                if (saveData() == true)
                {
                    if (System.Windows.MessageBox.Show("保存成功，是否关闭本窗口？", "保存成功退出确认", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes))
                    {
                        // The reported result is needReloadMarketDataFlag, and only saveData sets
                        // it to true.
                        this.DialogResult = needReloadMarketDataFlag;
                        this.Close();
                    }
                }
            }
            else
            {
                this.DialogResult = needReloadMarketDataFlag;
                this.Close();
            }
        }

        /// <summary>
        /// 对话框取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel reports the same flag, so a save made earlier in the session still reads as
            // true.
            this.DialogResult = needReloadMarketDataFlag;
            this.Close();
        }

        /// <summary>
        /// 数据保存
        /// </summary>
        private bool saveData()
        {
            // Marks the market data for reload and reports success. Nothing here can return false.
            needReloadMarketDataFlag = true;

            return true;
        }

        /// <summary>
        /// 树型菜单鼠标双击打开右侧合约树形菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeView_Node_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking a node adds the same product board as selecting it.
            AddTreeNodeToList();
        }
        private void addOption(Option option)
        {
            try
            {
                // Keeps optionList sorted by ascending parsed strike. The walk starts at the end
                // and inserts after the first element with a smaller strike. It inserts at the
                // front when it reaches index 0 and that element is larger.
                if (optionList.Count == 0)
                {
                    optionList.Add(option);
                    return;
                }
                for (int i = optionList.Count - 1; i >= 0; i--)
                {
                    Option tmp = optionList[i];
                    // Example with strikes 100, 110, 130: adding 140 appends; adding 120 stops at
                    // 110 and inserts at index 2; adding 90 reaches index 0, where 100 is larger,
                    // and is inserted first.
                    if (Utils.PaseDecimal(tmp.strikePrice) < Utils.PaseDecimal(option.strikePrice)
                        || (i == 0 && Utils.PaseDecimal(tmp.strikePrice) > Utils.PaseDecimal(option.strikePrice)))
                    {
                        if (i == optionList.Count - 1)
                        {
                            optionList.Add(option);
                        }
                        else if (i == 0 && Utils.PaseDecimal(tmp.strikePrice) > Utils.PaseDecimal(option.strikePrice))
                        {
                            optionList.Insert(0, option);
                        }
                        else
                        {
                            optionList.Insert(i + 1, option);
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public List<string> callMonthList = new List<string>();
        public List<string> putMonthList = new List<string>();



        private void addCallMonth(StockInfo stock)
        {
            try
            {
                // Keeps callMonthList distinct and in ascending numeric order. The duplicate check
                // compares the month text exactly.
                if (callMonthList.Count == 0)
                {
                    callMonthList.Add(stock.FOptionMonth);
                    return;
                }
                if (callMonthList.FirstOrDefault(p => p == stock.FOptionMonth) == null)
                {
                    // The insertion walk is the same as in addOption, but on months parsed as
                    // integers.
                    for (int i = callMonthList.Count - 1; i >= 0; i--)
                    {
                        if (Utils.PaseInt(callMonthList[i]) < Utils.PaseInt(stock.FOptionMonth)
                            || (i == 0 && Utils.PaseInt(callMonthList[i]) > Utils.PaseInt(stock.FOptionMonth)))
                        {
                            if (i == callMonthList.Count - 1)
                            {
                                callMonthList.Add(stock.FOptionMonth);
                            }
                            else if (i == 0 && Utils.PaseInt(callMonthList[i]) > Utils.PaseInt(stock.FOptionMonth))
                            {
                                callMonthList.Insert(0, stock.FOptionMonth);
                            }
                            else
                            {
                                callMonthList.Insert(i + 1, stock.FOptionMonth);
                            }
                            // After an insertion the largest month is dropped when the list is
                            // over maxDisplayNumber, so only the six earliest months are kept.
                            // With six months already listed, a later month is appended and
                            // removed again, while an earlier one pushes the latest out.
                            if (callMonthList.Count > maxDisplayNumber)
                            {
                                callMonthList.RemoveAt(callMonthList.Count - 1);
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void addPutMonth(StockInfo stock)
        {
            try
            {
                if (putMonthList.Count == 0)
                {
                    putMonthList.Add(stock.FOptionMonth);
                    return;
                }
                // Mirrors addCallMonth for putMonthList: the months stay distinct, ascending, and
                // capped at maxDisplayNumber.
                if (putMonthList.FirstOrDefault(p => p == stock.FOptionMonth) == null)
                {
                    for (int i = putMonthList.Count - 1; i >= 0; i--)
                    {
                        if (Utils.PaseInt(putMonthList[i]) < Utils.PaseInt(stock.FOptionMonth)
                            || (i == 0 && Utils.PaseInt(putMonthList[i]) > Utils.PaseInt(stock.FOptionMonth)))
                        {
                            if (i == putMonthList.Count - 1)
                            {
                                putMonthList.Add(stock.FOptionMonth);
                            }
                            else if (i == 0 && Utils.PaseInt(putMonthList[i]) > Utils.PaseInt(stock.FOptionMonth))
                            {
                                putMonthList.Insert(0, stock.FOptionMonth);
                            }
                            else
                            {
                                putMonthList.Insert(i + 1, stock.FOptionMonth);
                            }

                            // Dropping the last entry discards the latest month, so the put
                            // headings always show the earliest months.
                            if (putMonthList.Count > maxDisplayNumber)
                            {
                                putMonthList.RemoveAt(putMonthList.Count - 1);
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void addCallStockInfo(Option option, StockInfo stock)
        {
            try
            {
                // Keeps the strike's callList sorted by ascending parsed month. Every stock that
                // is inserted is also offered to addCallMonth, so the call headings see each month
                // that occurs.
                if (option.callList.Count == 0)
                {
                    option.callList.Add(stock);
                    addCallMonth(stock);
                    return;
                }

                // Because the caller sorts stocks by month within each strike, most inserts here
                // take the append branch.
                for (int i = option.callList.Count - 1; i >= 0; i--)
                {
                    StockInfo tmp = option.callList[i];
                    if (Utils.PaseInt(tmp.FOptionMonth) < Utils.PaseInt(stock.FOptionMonth)
                        || (i == 0 && Utils.PaseInt(tmp.FOptionMonth) > Utils.PaseInt(stock.FOptionMonth)))
                    {
                        if (i == option.callList.Count - 1)
                        {
                            option.callList.Add(stock);
                        }
                        else if (i == 0 && Utils.PaseInt(tmp.FOptionMonth) > Utils.PaseInt(stock.FOptionMonth))
                        {
                            option.callList.Insert(0, stock);
                        }
                        else
                        {
                            option.callList.Insert(i + 1, stock);
                        }
                        addCallMonth(stock);
                        break;
                    }
                }

                // When the strike holds more than maxDisplayNumber calls and its latest month is
                // later than the last listed heading month, that latest call is removed. A call in
                // a month that has no column could never get a cell anyway.
                if (option.callList.Count > maxDisplayNumber
                    && Utils.PaseInt(callMonthList[callMonthList.Count - 1]) < Utils.PaseInt(option.callList[option.callList.Count - 1].FOptionMonth))
                {
                    option.callList.RemoveAt(option.callList.Count - 1);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        private void addPutStockInfo(Option option, StockInfo stock)
        {
            try
            {
                // Mirrors addCallStockInfo for puts: putList is kept month-sorted, and
                // putMonthList is fed from each inserted stock.
                if (option.putList.Count == 0)
                {
                    option.putList.Add(stock);
                    addPutMonth(stock);
                    return;
                }
                for (int i = option.putList.Count - 1; i >= 0; i--)
                {
                    StockInfo tmp = option.putList[i];
                    if (Utils.PaseInt(tmp.FOptionMonth) < Utils.PaseInt(stock.FOptionMonth)
                        || (i == 0 && Utils.PaseInt(tmp.FOptionMonth) > Utils.PaseInt(stock.FOptionMonth)))
                    {
                        if (i == option.putList.Count - 1)
                        {
                            option.putList.Add(stock);
                        }
                        else if (i == 0 && Utils.PaseInt(tmp.FOptionMonth) > Utils.PaseInt(stock.FOptionMonth))
                        {
                            option.putList.Insert(0, stock);
                        }
                        else
                        {
                            option.putList.Insert(i + 1, stock);
                        }
                        addPutMonth(stock);

                        break;
                    }
                }

                // The same trim as for calls, measured against the last month kept in
                // putMonthList.
                if (option.putList.Count > maxDisplayNumber
                    && Utils.PaseInt(putMonthList[putMonthList.Count - 1]) < Utils.PaseInt(option.putList[option.putList.Count - 1].FOptionMonth))
                {
                    option.putList.RemoveAt(option.putList.Count - 1);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 将树型菜单的合约添加到右侧合约列表中
        /// </summary>
        private void AddTreeNodeToList()
        {
            try
            {

                // Runs on selection, double-click and the context menu. Nothing happens when no
                // node is selected.
                CybeRa.common.TreeNode tmpNode = (CybeRa.common.TreeNode)tvProperties.SelectedItem;

                if (tmpNode == null)
                {
                    return;
                }

                // Only product nodes (nodeType "3") rebuild the board. Exchange and subnode
                // selections are ignored.
                if (tmpNode.nodeType == "3")     //合约
                {
                    // Product node names end in "_O", so removing two characters gives the
                    // underlying FOptionCommodityNo.
                    string code = tmpNode.Name.Substring(0, tmpNode.Name.Length - 2);
                    // Reselecting the product already shown returns at once, so selection and
                    // double-click on one node do not rebuild twice.
                    if (currentOptionCode != "" && currentOptionCode == code)
                        return;
                    // All per-product state is cleared before the rebuild. The month box is
                    // emptied first, so its selection handler sees a null item and does not refill
                    // the market grid from stale data.
                    optionList.Clear();
                    callMonthList.Clear();
                    putMonthList.Clear();
                    list.Clear();
                    StockDataCollection.Clear();
                    combobox_month.ItemsSource = null;
                    combobox_month.SelectedIndex = -1;
                    currentOptionCode = code;

                    // defaultOption is the strike closest to the underlying future's last trade
                    // price. price holds the best distance found so far, with 0 meaning none yet.
                    Option defaultOption = null;
                    int defaultIndex = -1;
                    decimal price = 0;
                    // Every stock whose FOptionCommodityNo matches forms this product's option
                    // set, which the month box later filters.
                    list = maiWin.StockDataList.FindAll(p => p.FOptionCommodityNo == code);
                    if (list != null && list.Count > 0)
                    {
                        // SortByName orders by option type, then month, then numeric strike. This
                        // groups each type and hands months to the insert helpers mostly in
                        // ascending order.
                        list.Sort(SortByName);
                        foreach (StockInfo stock in list)
                        {
                            // Stocks without a strike cannot be placed in a row and are skipped.
                            if (Utils.isNull(stock.FOptionStrikePrice))
                            {
                                continue;
                            }
                            // Rows are keyed by the exact strike text, so strikes written
                            // differently for the same value get separate rows.
                            Option item = optionList.FirstOrDefault(k => k.strikePrice == stock.FOptionStrikePrice);

                            if (item == null)
                            {
                                item = new Option();
                                item.strikePrice = stock.FOptionStrikePrice;
                                // The distance is computed only when a new row is created, from
                                // its first stock, and only when that stock names a future that
                                // getStockInfoByCode can find.
                                if (!Utils.isNull(stock.FOptionContractNo))
                                {
                                    StockInfo futureStock = maiWin.getStockInfoByCode(stock.FOptionContractNo);
                                    if (futureStock != null)
                                    {
                                        // Example: with the future at 105, strikes 100, 110 and
                                        // 104 give distances 5, 5 and 1. 100 sets price to 5, 110
                                        // is not smaller, and 104 takes over with 1.
                                        decimal abssub = Math.Abs(Utils.PaseDecimal(futureStock.oldTradePrice) - Utils.PaseDecimal(stock.FOptionStrikePrice));
                                        if (price == 0 || abssub < price)
                                        {
                                            defaultOption = item;
                                            price = abssub;
                                        }
                                    }
                                }

                                // The row is added even if the stock's type below is neither "R"
                                // nor "F", so such a strike shows a row with no marked cells.
                                addOption(item);
                            }

                            if (stock.FOptionType == "R")     //认购
                            {
                                addCallStockInfo(item, stock);
                            }
                            else if (stock.FOptionType == "F")    //认沽
                            {
                                addPutStockInfo(item, stock);
                            }
                        }
                        // A separate heading Option takes the first six call months and the first
                        // six put months in ascending order. Missing months leave the matching
                        // headings null.
                        if (optionList.Count > 0)
                        {
                            Option heading = new Option();
                            int index = 0;
                            if (index < callMonthList.Count)
                                heading.call1 = callMonthList[index++];
                            if (index < callMonthList.Count)
                                heading.call2 = callMonthList[index++];
                            if (index < callMonthList.Count)
                                heading.call3 = callMonthList[index++];
                            if (index < callMonthList.Count)
                                heading.call4 = callMonthList[index++];
                            if (index < callMonthList.Count)
                                heading.call5 = callMonthList[index++];
                            if (index < callMonthList.Count)
                                heading.call6 = callMonthList[index++];
                            index = 0;
                            if (index < putMonthList.Count)
                                heading.put1 = putMonthList[index++];
                            if (index < putMonthList.Count)
                                heading.put2 = putMonthList[index++];
                            if (index < putMonthList.Count)
                                heading.put3 = putMonthList[index++];
                            if (index < putMonthList.Count)
                                heading.put4 = putMonthList[index++];
                            if (index < putMonthList.Count)
                                heading.put5 = putMonthList[index++];
                            if (index < putMonthList.Count)
                                heading.put6 = putMonthList[index++];

                            //更新合约列表的表头列空间
                            dataGrid_Option.Columns[0].Header = heading.call6;
                            // Call headings run outward from the centre: column 5 shows the
                            // earliest call month and column 0 the sixth. Puts start at column 7
                            // and go to column 12. Column 6 is left as it is.
                            dataGrid_Option.Columns[1].Header = heading.call5;
                            dataGrid_Option.Columns[2].Header = heading.call4;
                            dataGrid_Option.Columns[3].Header = heading.call3;
                            dataGrid_Option.Columns[4].Header = heading.call2;
                            dataGrid_Option.Columns[5].Header = heading.call1;
                            dataGrid_Option.Columns[7].Header = heading.put1;
                            dataGrid_Option.Columns[8].Header = heading.put2;
                            dataGrid_Option.Columns[9].Header = heading.put3;
                            dataGrid_Option.Columns[10].Header = heading.put4;
                            dataGrid_Option.Columns[11].Header = heading.put5;
                            dataGrid_Option.Columns[12].Header = heading.put6;
                            //合约列表的内容赋值
                            for (int i = 0; i < optionList.Count; i++)
                            {
                                // Each row's cells are filled by walking its month-sorted lists
                                // alongside the heading months.
                                Option item = optionList[i];
                                string expectMonth = "";
                                //call
                                if (callMonthList.Count > 0)
                                {
                                    // index is the heading position and expectMonth its month.
                                    // Both restart at the first heading for each row.
                                    index = 0;
                                    expectMonth = callMonthList[index];
                                    for (int j = 0; j < item.callList.Count; j++)
                                    {
                                        StockInfo stocktmp = item.callList[j];
                                        // Skips heading months earlier than this stock's month,
                                        // stopping at the last heading. A stock whose month has no
                                        // heading never matches and gets no cell.
                                        while (index < callMonthList.Count - 1 && Utils.PaseInt(expectMonth) < Utils.PaseInt(stocktmp.FOptionMonth))
                                        {
                                            expectMonth = callMonthList[++index];
                                        }
                                        // Example with headings 3, 5, 7 and calls in months 5 and
                                        // 7: the first call moves index to 1 and marks call2, and
                                        // the second marks call3. The month-3 cell stays empty.
                                        if (expectMonth == stocktmp.FOptionMonth)
                                        {
                                            // A contract found in maiWin.activeOptionList by
                                            // exchange, commodity and contract code is shown in
                                            // red, and any other present contract in black.
                                            ActiveOptionInfo activeoption = maiWin.activeOptionList.FirstOrDefault(p => p.exchangeNo == stocktmp.jiaoyisuo && p.commodityNo == stocktmp.commodityNo && p.contractNo == stocktmp.code);
                                            if (index == 0)
                                            {
                                                item.call1 = OptionExistContent;
                                                if (activeoption != null)
                                                {
                                                    item.cellFontColorCall1 = Brushes.Red;
                                                }
                                                else
                                                {
                                                    item.cellFontColorCall1 = Brushes.Black;
                                                }
                                            }
                                            else if (index == 1)
                                            {
                                                item.call2 = OptionExistContent;
                                                if (activeoption != null)
                                                {
                                                    item.cellFontColorCall2 = Brushes.Red;
                                                }
                                                else
                                                {
                                                    item.cellFontColorCall2 = Brushes.Black;
                                                }
                                            }
                                            else if (index == 2)
                                            {
                                                item.call3 = OptionExistContent;
                                                if (activeoption != null)
                                                {
                                                    item.cellFontColorCall3 = Brushes.Red;
                                                }
                                                else
                                                {
                                                    item.cellFontColorCall3 = Brushes.Black;
                                                }
                                            }
                                            else if (index == 3)
                                            {
                                                item.call4 = OptionExistContent;
                                                if (activeoption != null)
                                                {
                                                    item.cellFontColorCall4 = Brushes.Red;
                                                }
                                                else
                                                {
                                                    item.cellFontColorCall4 = Brushes.Black;
                                                }
                                            }
                                            else if (index == 4)
                                            {
                                                item.call5 = OptionExistContent;
                                                if (activeoption != null)
                                                {
                                                    item.cellFontColorCall5 = Brushes.Red;
                                                }
                                                else
                                                {
                                                    item.cellFontColorCall5 = Brushes.Black;
                                                }
                                            }
                                            else if (index == 5)
                                            {
                                                item.call6 = OptionExistContent;
                                                if (activeoption != null)
                                                {
                                                    item.cellFontColorCall6 = Brushes.Red;
                                                }
                                                else
                                                {
                                                    item.cellFontColorCall6 = Brushes.Black;
                                                }
                                            }
                                            // After a match the walk moves to the next heading.
                                            // Once the headings run out, the remaining calls of
                                            // the row are ignored.
                                            index++;
                                            if (index < callMonthList.Count)
                                            {
                                                expectMonth = callMonthList[index];
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                //put
                                expectMonth = "";
                                // The puts go through the same walk against putMonthList, filling
                                // put1..put6 and their colours.
                                if (putMonthList.Count > 0)
                                {
                                    index = 0;
                                    expectMonth = putMonthList[index];
                                    for (int j = 0; j < item.putList.Count; j++)
                                    {
                                        StockInfo stocktmp = item.putList[j];
                                        while (index < putMonthList.Count - 1 && Utils.PaseInt(expectMonth) < Utils.PaseInt(stocktmp.FOptionMonth))
                                        {
                                            expectMonth = putMonthList[++index];
                                        }
                                        // For example, with put headings 2 and 4 and puts in
                                        // months 2, 3 and 4: month 2 marks put1; month 3 stops the
                                        // skip at 4 and marks nothing; month 4 marks put2.
                                        if (expectMonth == stocktmp.FOptionMonth)
                                        {
                                            ActiveOptionInfo activeoption = maiWin.activeOptionList.FirstOrDefault(p => p.exchangeNo == stocktmp.jiaoyisuo && p.commodityNo == stocktmp.commodityNo && p.contractNo == stocktmp.code);
                                            if (index == 0)
                                            {
                                                item.put1 = OptionExistContent;
                                                if (activeoption != null)
                                                {
                                                    item.cellFontColorPut1 = Brushes.Red;
                                                }
                                                else
                                                {
                                                    item.cellFontColorPut1 = Brushes.Black;
                                                }
                                            }
                                            else if (index == 1)
                                            {
                                                item.put2 = OptionExistContent;
                                                if (activeoption != null)
                                                {
                                                    item.cellFontColorPut2 = Brushes.Red;
                                                }
                                                else
                                                {
                                                    item.cellFontColorPut2 = Brushes.Black;
                                                }
                                            }
                                            else if (index == 2)
                                            {
                                                item.put3 = OptionExistContent;
                                                if (activeoption != null)
                                                {
                                                    item.cellFontColorPut3 = Brushes.Red;
                                                }
                                                else
                                                {
                                                    item.cellFontColorPut3 = Brushes.Black;
                                                }
                                            }
                                            else if (index == 3)
                                            {
                                                item.put4 = OptionExistContent;
                                                if (activeoption != null)
                                                {
                                                    item.cellFontColorPut4 = Brushes.Red;
                                                }
                                                else
                                                {
                                                    item.cellFontColorPut4 = Brushes.Black;
                                                }
                                            }
                                            else if (index == 4)
                                            {
                                                item.put5 = OptionExistContent;
                                                if (activeoption != null)
                                                {
                                                    item.cellFontColorPut5 = Brushes.Red;
                                                }
                                                else
                                                {
                                                    item.cellFontColorPut5 = Brushes.Black;
                                                }
                                            }
                                            else if (index == 5)
                                            {
                                                item.put6 = OptionExistContent;
                                                if (activeoption != null)
                                                {
                                                    item.cellFontColorPut6 = Brushes.Red;
                                                }
                                                else
                                                {
                                                    item.cellFontColorPut6 = Brushes.Black;
                                                }
                                            }
                                            index++;
                                            if (index < putMonthList.Count)
                                            {
                                                expectMonth = putMonthList[index];
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                // The row matching the closest strike gets a red font and its
                                // position goes into defaultIndex. Every other row is reset to
                                // black.
                                if (defaultOption != null && item.strikePrice == defaultOption.strikePrice)
                                {
                                    item.cellFontColor = Brushes.Red;
                                    defaultIndex = i;
                                }
                                else
                                {
                                    item.cellFontColor = Brushes.Black;
                                }
                            }
                        }
                    }
                    // The board is rebound from null, and Refresh is called, because call1..put6,
                    // strikePrice and the headers change without raising PropertyChanged.
                    dataGrid_Option.ItemsSource = null;
                    dataGrid_Option.ItemsSource = optionList;
                    dataGrid_Option.Items.Refresh();
                    // The closest strike is scrolled into view.
                    if (defaultOption != null)
                    {
                        dataGrid_Option.ScrollIntoView(defaultOption);
                    }
                    else if (optionList.Count > 0 && defaultIndex != -1)
                    {
                        dataGrid_Option.ScrollIntoView(optionList[0]);
                    }

                    // The month box lists the call months, then any put months not already
                    // present. Each one appears once and only when some stock in the product has
                    // it.
                    BindingList<string> combobox_monthList = new BindingList<string>();
                    foreach (string month in callMonthList)
                    {
                        if (!combobox_monthList.Contains(month) && list.FirstOrDefault(q => q.FOptionMonth == month) != null)
                        {
                            combobox_monthList.Add(month);
                        }
                    }
                    foreach (string month in putMonthList)
                    {
                        if (!combobox_monthList.Contains(month) && list.FirstOrDefault(q => q.FOptionMonth == month) != null)
                        {
                            combobox_monthList.Add(month);
                        }
                    }
                    combobox_month.ItemsSource = combobox_monthList;
                    // The first month is selected when any exist, which gives the market grid its
                    // month. An empty box leaves the market grid cleared.
                    if (combobox_monthList.Count > 0)
                    {
                        combobox_month.SelectedIndex = 0;
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 选中期权的多个合约
        /// </summary>
        private void button_selected_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each selected board cell is resolved through its column header, which holds the
                // month. Empty heading columns are skipped by the null test.
                if (this.dataGrid_Option.SelectedCells != null && this.dataGrid_Option.SelectedCells.Count > 0)
                {
                    int i = 0;
                    foreach (DataGridCellInfo x in this.dataGrid_Option.SelectedCells)
                    {
                        DataGridColumn c = x.Column;
                        Option item = x.Item as Option;
                        if (item != null && c != null && c.Header != null)
                        {
                            StockInfo stock = null;
                            string optionMonth = c.Header.ToString();
                            if (!Utils.isNull(optionMonth))
                            {
                                // DisplayIndex 0-5 are call columns and 7-12 put columns. Cells in
                                // column 6 match neither and add nothing.
                                if (c.DisplayIndex <= 5)
                                {
                                    // The contract is the one in that row's list whose strike and
                                    // month match the cell.
                                    stock = item.callList.FirstOrDefault(k => k.FOptionStrikePrice == item.strikePrice && k.FOptionMonth == optionMonth);
                                }
                                else if (c.DisplayIndex >= 7)
                                {
                                    stock = item.putList.FirstOrDefault(k => k.FOptionStrikePrice == item.strikePrice && k.FOptionMonth == optionMonth);
                                }
                            }
                            if (stock != null)
                            {
                                HeYueInfo heyue = maiWin.getHeyueInfoByCode(stock.code);
                                if (heyue != null)
                                {
                                    // Selected contracts go into the owner's selected collection
                                    // when Owner is a WTreeSelectHeYue. With any other owner
                                    // nothing is added and the count stays 0.
                                    WTreeSelectHeYue parent = this.Owner as WTreeSelectHeYue;
                                    if (parent != null)
                                    {
                                        // A contract already in the owner's collection is not
                                        // added again, and only an actual addition sets the
                                        // owner's changedFlag.
                                        if (parent.heyueSelectedDataCollection.FirstOrDefault(m => m.code == heyue.code) == null)
                                        {
                                            parent.heyueSelectedDataCollection.Add(heyue);
                                            parent.changedFlag = true;
                                        }
                                        // Contracts that were already present still count, so
                                        // selecting only those still closes the window.
                                        ++i;
                                    }
                                }
                            }
                        }
                    }
                    // The window closes once at least one contract resolved. Otherwise the user is
                    // prompted to choose an option contract.
                    if (i > 0)
                    {
                        this.Close();
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("请选择要显示的期权合约！");
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请选择要显示的期权合约！");
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 选中行情列表的多个合约
        /// </summary>
        private void button_selected2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same flow as button_selected_Click, but it reads the StockInfo bound to each
                // selected row of the market grid.
                if (this.dataGrid_HangQing.SelectedRows != null && this.dataGrid_HangQing.SelectedRows.Count > 0)
                {
                    int selectedCounter = 0;

                    foreach (object row in this.dataGrid_HangQing.SelectedRows)
                    {
                        if (row is DataGridViewRow)
                        {
                            // The row's bound StockInfo gives the code used to find the HeYueInfo
                            // that is added to the owner.
                            StockInfo dataInfo = (row as DataGridViewRow).DataBoundItem as StockInfo;
                            HeYueInfo heyue = maiWin.getHeyueInfoByCode(dataInfo.code);

                            if (heyue != null)
                            {
                                WTreeSelectHeYue parent = this.Owner as WTreeSelectHeYue;
                                if (parent != null)
                                {
                                    if (parent.heyueSelectedDataCollection.FirstOrDefault(m => m.code == heyue.code) == null)
                                    {
                                        parent.heyueSelectedDataCollection.Add(heyue);
                                        parent.changedFlag = true;
                                    }
                                    // As with the board cells, a contract already present still
                                    // counts toward closing the window.
                                    ++selectedCounter;
                                }
                            }
                        }
                    }

                    if (selectedCounter > 0)
                    {
                        this.Close();
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("请选择要显示的期权合约！");
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请选择要显示的期权合约！");
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_close_Click(object sender, RoutedEventArgs e)
        {
            // Closes without touching DialogResult or the owner's selection.
            this.Close();
        }

        private void tvProperties_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Selection changes rebuild the board. A repeat of the current product is ignored
            // inside AddTreeNodeToList.
            AddTreeNodeToList();
        }

        /// <summary>
        /// All stocks of the current product in SortByName order. AddTreeNodeToList replaces this
        /// list, and the month box filters it.
        /// </summary>
        private List<StockInfo> list = new List<StockInfo>();

        private void combobox_month_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A null selection happens while AddTreeNodeToList resets the box, and it is
                // ignored.
                if (combobox_month.SelectedItem == null)
                {
                    return;
                }
                string month = combobox_month.SelectedItem.ToString();
                // The market grid gets every stock of the chosen month, calls and puts, in the
                // order of list.
                StockDataCollection.Clear();
                foreach (StockInfo stock in list)
                {
                    if (stock.FOptionMonth == month)
                    {
                        StockDataCollection.Add(stock);
                    }
                }
                // The grid is rebound after the refill so it reads the new rows.
                this.dataGrid_HangQing.DataSource = StockDataCollection;
                // The visible range restarts at the top. Example: with 50 rows and 10 shown, the
                // old range is 0..10, while the scroll pass computes 0..11 after padding, so a
                // request is always sent for the new month.
                oldBeginRow = 0;
                oldEndRow = 0;
                if (StockDataCollection.Count > 0)
                {
                    this.dataGrid_HangQing.FirstDisplayedScrollingRowIndex = 0;
                    oldEndRow = dataGrid_HangQing.DisplayedRowCount(true);
                }

                // The scroll handler runs with null arguments, so it takes the vertical path and
                // requests market data for the rows now visible.
                DataGridView_Market_Scroll(null, null);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #region TabControl

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Restyles the tabs for whichever TabItem is selected. It reads the TabControl
            // directly, which lets Window_Loaded call it with null arguments.
            for (int i = 0; i < this.tabcontrol_select.Items.Count; i++)
            {
                if (this.tabcontrol_select.Items[i] == (this.tabcontrol_select.SelectedItem as TabItem))
                {
                    changeTabFontDisplay(this.tabcontrol_select.Items[i] as TabItem);
                }
            }
        }

        public void changeTabFontDisplay(TabItem selectItem)
        {
            try
            {
                // The selected tab becomes bold with the selected foreground. Every other tab gets
                // the normal foreground, the pageBackGround brush and normal weight. The selected
                // tab's background is left as it is.
                for (int i = 0; i < this.tabcontrol_select.Items.Count; i++)
                {
                    if (selectItem == (this.tabcontrol_select.Items[i] as TabItem))
                    {
                        (this.tabcontrol_select.Items[i] as TabItem).Foreground = Constants.tabControl_Foreground_Selected;
                        (this.tabcontrol_select.Items[i] as TabItem).FontWeight = FontWeights.Bold;
                        this.tabcontrol_select.SelectedIndex = i;
                    }
                    else
                    {
                        (this.tabcontrol_select.Items[i] as TabItem).Foreground = Constants.tabControl_Foreground;
                        (this.tabcontrol_select.Items[i] as TabItem).Background = (ImageBrush)this.Resources["pageBackGround"];
                        (this.tabcontrol_select.Items[i] as TabItem).FontWeight = FontWeights.Normal;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void TabItem_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        private void combobox_month_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void combobox_month_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                // Opening an empty month box explains why it is empty: either no product is chosen
                // yet (currentOptionCode is empty) or the chosen product has no months.
                if (!combobox_month.HasItems)
                {

                    if (currentOptionCode == "")
                    {
                        System.Windows.Forms.MessageBox.Show("请先选择期权品种！", "提示信息");
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("当前选择的期权品种无数据！", "提示信息");
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        /// <summary>
        /// Comparison used by list.Sort: option type first, then month as text, then strike as a
        /// number. Null arguments, the same object or equal fields compare as 0. Any exception thrown while
        /// comparing yields -1.
        /// </summary>
        public int SortByName(StockInfo a, StockInfo b)
        {
            try
            {
                if (a != null && b != null && !a.Equals(b))
                {
                    // Type is compared first, so every "F" stock sorts before every "R" stock. A
                    // null type or month throws, which the catch turns into -1.
                    int func = a.FOptionType.CompareTo(b.FOptionType);
                    if (func != 0)
                        return func;
                    func = a.FOptionMonth.CompareTo(b.FOptionMonth);
                    if (func != 0)
                    {
                        return func;
                    }
                    // The strike is compared as a parsed number, not as text: "95" sorts before
                    // "100", although a text comparison would put "100" first.
                    func = Utils.PaseDecimal(a.FOptionStrikePrice).CompareTo(Utils.PaseDecimal(b.FOptionStrikePrice));

                    if (func != 0)
                    {
                        return func;
                    }

                    return 0;
                }
                return 0;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// One option product per underlying commodity, built by LoadHeYueData and turned into tree
        /// nodes by AddCommodityChildNode.
        /// </summary>
        public class Product
        {
            public string pName
            {
                get;
                set;
            }

            public string pCode
            {
                get;
                set;
            }

            /// <summary>
            /// Compared with the TRADE_HEYUE_TYPE constants when AddCommodityChildNode filters
            /// pList.
            /// </summary>
            public string OF
            {
                get;
                set;
            }

            /// <summary>
            /// Exchange code taken from the first contract seen for the product. It ties the
            /// product to its exchange's subnode.
            /// </summary>
            public string exchangeCode
            {
                get;
                set;
            }
            /// <summary>
            /// Holds the FOptionCommodityNo shared by the product's contracts. It is used for
            /// de-duplication, and with "_O" appended it forms the node Name.
            /// </summary>
            public string pCodeQihuo
            {
                get;
                set;
            }
        }

        /// <summary>
        /// One row of the strike-by-month board. The heading instance in AddTreeNodeToList reuses
        /// call1..put6 to carry month text instead of markers.
        /// </summary>
        public class Option : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {

                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

                }
            }

            /// <summary>
            /// Strike as the raw text from FOptionStrikePrice. It identifies the row and is matched
            /// against stocks by exact text.
            /// </summary>
            public string strikePrice { get; set; }

            /// <summary>
            /// call1..call6 hold OptionExistContent when a call exists for the matching heading
            /// month. They are plain auto-properties without change notification.
            /// </summary>
            public string call1 { get; set; }

            public string call2 { get; set; }

            public string call3 { get; set; }

            public string call4 { get; set; }

            public string call5 { get; set; }

            public string call6 { get; set; }

            public string put1 { get; set; }

            public string put2 { get; set; }

            public string put3 { get; set; }

            public string put4 { get; set; }

            public string put5 { get; set; }

            public string put6 { get; set; }

            /// <summary>
            /// Calls at this strike, ordered by parsed month through addCallStockInfo.
            /// </summary>
            public List<StockInfo> callList = new List<StockInfo>();

            /// <summary>
            /// Puts at this strike, ordered by parsed month through addPutStockInfo.
            /// </summary>
            public List<StockInfo> putList = new List<StockInfo>();

            private Brush cellfontcolor;
            private Brush cellfontcolorCall1;
            private Brush cellfontcolorCall2;
            private Brush cellfontcolorCall3;
            private Brush cellfontcolorCall4;
            private Brush cellfontcolorCall5;
            private Brush cellfontcolorCall6;
            private Brush cellfontcolorPut1;
            private Brush cellfontcolorPut2;
            private Brush cellfontcolorPut3;
            private Brush cellfontcolorPut4;
            private Brush cellfontcolorPut5;
            private Brush cellfontcolorPut6;

            /// <summary>
            /// Row font colour. The strike closest to the future's price gets red, every other row
            /// black.
            /// </summary>
            public Brush cellFontColor
            {
                get { return cellfontcolor; }
                set
                {

                    // Notification is raised only when a different brush is assigned, so setting
                    // the same colour again is silent.
                    if (cellfontcolor != value)
                    {

                        cellfontcolor = value;

                        OnPropertyChanged("cellFontColor");

                    }

                }
            }

            /// <summary>
            /// Cell colour for the first call column: red when the contract is in the main window's
            /// active option list, black otherwise. The other call and put colour properties work
            /// the same way.
            /// </summary>
            public Brush cellFontColorCall1
            {
                get { return cellfontcolorCall1; }
                set
                {

                    if (cellfontcolorCall1 != value)
                    {

                        cellfontcolorCall1 = value;

                        OnPropertyChanged("cellFontColorCall1");

                    }

                }
            }
            public Brush cellFontColorCall2
            {
                get { return cellfontcolorCall2; }
                set
                {

                    if (cellfontcolorCall2 != value)
                    {

                        cellfontcolorCall2 = value;

                        OnPropertyChanged("cellFontColorCall2");

                    }

                }
            }
            public Brush cellFontColorCall3
            {
                get { return cellfontcolorCall3; }
                set
                {

                    if (cellfontcolorCall3 != value)
                    {

                        cellfontcolorCall3 = value;

                        OnPropertyChanged("cellFontColorCall3");

                    }

                }
            }
            public Brush cellFontColorCall4
            {
                get { return cellfontcolorCall4; }
                set
                {

                    if (cellfontcolorCall4 != value)
                    {

                        cellfontcolorCall4 = value;

                        OnPropertyChanged("cellFontColorCall4");

                    }

                }
            }
            public Brush cellFontColorCall5
            {
                get { return cellfontcolorCall5; }
                set
                {

                    if (cellfontcolorCall5 != value)
                    {

                        cellfontcolorCall5 = value;

                        OnPropertyChanged("cellFontColorCall5");

                    }

                }
            }
            public Brush cellFontColorCall6
            {
                get { return cellfontcolorCall6; }
                set
                {

                    if (cellfontcolorCall6 != value)
                    {

                        cellfontcolorCall6 = value;

                        OnPropertyChanged("cellFontColorCall6");

                    }

                }
            }

            public Brush cellFontColorPut1
            {
                get { return cellfontcolorPut1; }
                set
                {

                    if (cellfontcolorPut1 != value)
                    {

                        cellfontcolorPut1 = value;

                        OnPropertyChanged("cellFontColorPut1");

                    }

                }
            }
            public Brush cellFontColorPut2
            {
                get { return cellfontcolorPut2; }
                set
                {

                    if (cellfontcolorPut2 != value)
                    {

                        cellfontcolorPut2 = value;

                        OnPropertyChanged("cellFontColorPut2");

                    }

                }
            }
            public Brush cellFontColorPut3
            {
                get { return cellfontcolorPut3; }
                set
                {

                    if (cellfontcolorPut3 != value)
                    {

                        cellfontcolorPut3 = value;

                        OnPropertyChanged("cellFontColorPut3");

                    }

                }
            }
            public Brush cellFontColorPut4
            {
                get { return cellfontcolorPut4; }
                set
                {

                    if (cellfontcolorPut4 != value)
                    {

                        cellfontcolorPut4 = value;

                        OnPropertyChanged("cellFontColorPut4");

                    }

                }
            }
            public Brush cellFontColorPut5
            {
                get { return cellfontcolorPut5; }
                set
                {

                    if (cellfontcolorPut5 != value)
                    {

                        cellfontcolorPut5 = value;

                        OnPropertyChanged("cellFontColorPut5");

                    }

                }
            }
            public Brush cellFontColorPut6
            {
                get { return cellfontcolorPut6; }
                set
                {

                    if (cellfontcolorPut6 != value)
                    {

                        cellfontcolorPut6 = value;

                        OnPropertyChanged("cellFontColorPut6");

                    }

                }
            }
        }
    }
}
