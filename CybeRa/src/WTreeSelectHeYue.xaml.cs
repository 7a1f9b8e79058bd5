/*
 * A dialog for building the list of preselected contracts for one tab of the main window. On load
 * it takes exchange and contract data from the owning MainWindow and turns them into a tree of
 * exchanges, categories, products and contracts. It also reads the tab's saved preselection from a
 * comma-separated file into heyueSelectedDataCollection, which is bound to the list view. The
 * buttons and double-clicks add, remove, insert, reorder or clear entries and set changedFlag.
 * Confirm rewrites the file, asks the owner to reload, and returns needReloadMarketDataFlag as the
 * DialogResult. maiWin must be set, or the Owner must be a MainWindow, before Window_Loaded runs,
 * because tree building reads its lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CybeRa.common;
using CybeRa.bean;

using System.Collections.ObjectModel;
using System.IO;

namespace CybeRa
{
    /// <summary>
    /// WTreeSelectHeYue.xaml 的交互逻辑
    /// </summary>
    public partial class WTreeSelectHeYue : Window
    {
        /// <summary>
        /// Main window that supplies the exchange list, the contract list, strategies and logging;
        /// Window_Loaded fills it from Owner when the caller left it null.
        /// </summary>
        public MainWindow maiWin = null;
        /// <summary>
        /// Root nodes of the tree view, one per exchange kept by LoadJiaoYiSuoData; it is bound
        /// before it is filled, so nodes appear through collection notifications.
        /// </summary>
        private ObservableCollection<TreeNode> itemList = new ObservableCollection<TreeNode>();

        /// <summary>
        /// Set by every edit to the preselected list; when it is false, Confirm closes the window
        /// without writing the file.
        /// </summary>
        public bool changedFlag = false;

        //合约预选目录
        private string HeYueSelectedListFile = MainWindow.selfSetting + "\\config\\list_heyue_selected.cfg";//合约预选目录
        public ObservableCollection<HeYueInfo> heyueSelectedDataCollection = new ObservableCollection<HeYueInfo>();//在窗体中显示的合约列表集合
        /// <summary>
        /// Filled only by ReadSaveFileHeYue, which keeps the records that belong to other tabs.
        /// </summary>
        private List<HeYueInfo> saveFileCollection = new List<HeYueInfo>();//save文件集合
        /// <summary>
        /// Becomes true after a save and is returned as the DialogResult by both Confirm and
        /// Cancel, so a save followed by Cancel still reports that a reload happened.
        /// </summary>
        private bool needReloadMarketDataFlag = false;//是否需要重新加载行情数据

        private List<JiaoYiSuoInfo> jiaoyisuoDataCollection { get; set; }//交易所数据列表
        private List<HeYueInfo> jiaoyisuoTotalHeyueDataCollection = null;//合约数据列表
        /// <summary>
        /// 0 selects the main window's first preselection file; any other value selects the second
        /// file, and this value is also written as the last field of each saved record.
        /// </summary>
        int TabIndexFlag; //tab里的第几页合约
        /// <summary>
        /// Distinct products taken from the contract list, keyed by product code alone; they form
        /// the third tree level.
        /// </summary>
        List<Product> pList = null;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="TabIndex">tab里的第几页合约</param>
        public WTreeSelectHeYue(int TabIndex)
        {
            // Stored before InitializeComponent so the tab choice is known when Window_Loaded
            // later picks the file.
            TabIndexFlag = TabIndex;
            InitializeComponent();
            jiaoyisuoDataCollection = new List<JiaoYiSuoInfo>();
            jiaoyisuoTotalHeyueDataCollection = new List<HeYueInfo>();
            pList = new List<Product>();
        }

        /// <summary>
        /// One product entry in the tree. OF holds the product type string that
        /// AddCommodityChildNode compares against the category constants, and exchangeCode limits
        /// which contracts are attached below it.
        /// </summary>
        public class Product
        {
            // 产品名称
            public string pName { get; set; }
            // 产品代码
            public string pCode { get; set; }
            // 期货／期权／期现
            public string OF { get; set; }
            // 交易所
            public string exchangeCode { get; set; }
        }

        #region 生成树


        /// <summary>
        /// 生成树形数据
        /// </summary>
        private void readDataToTree()
        {
            // Both loaders must run first: the loops below read jiaoyisuoDataCollection, and
            // AddCommodityChildNode reads pList and the contract collection that LoadHeYueData
            // fills.
            LoadJiaoYiSuoData();//交易所数据
            LoadHeYueData();//合约数据
            for (int i = 0; i < jiaoyisuoDataCollection.Count; i++)
            {
                JiaoYiSuoInfo jy = jiaoyisuoDataCollection[i];
                TreeNode p = new TreeNode();
                p.DisplayName = jy.name + "[" + jy.code + "]";
                p.Name = jy.code;
                // Node types are "1" exchange, "2" category, "3" product and "4" leaf;
                // AddTreeNodeToList depends on these codes to decide what a double-click adds.
                p.nodeType = "1";
                // The strategy exchange gets a single category whose children are strategies
                // directly, with no product level, so its leaves sit at depth three instead of
                // four.
                if (p.Name == Constants.STARTEGY_NAME)//自定义交易所
                {
                    TreeNode od = new TreeNode();
                    od.DisplayName = Constants.TRADE_HEYUE_TYPE_DEFINE;
                    od.Name = jy.code + "_D";
                    od.nodeType = "2";
                    AddStrategyChildNode(od);
                    p.Children.Add(od);
                }
                else if (p.Name == Constants.KUAQI_NAME)//跨期交易所
                {
                    TreeNode of = new TreeNode();
                    of.DisplayName = Constants.TRADE_HEYUE_TYPE_KUAQI;
                    of.Name = jy.code + "_S";
                    of.nodeType = "2";
                    p.Children.Add(of);
                    AddCommodityChildNode(of, jy.code, Constants.TRADE_HEYUE_TYPE_KUAQI);
                }
                else//非自定义交易所
                {
                    TreeNode of = new TreeNode();
                    of.DisplayName = Constants.TRADE_HEYUE_TYPE_QIHUO;
                    of.Name = jy.code + "_F";
                    of.nodeType = "2";
                    // Futures categories also take spread-type products of the same exchange;
                    // those products are named with the "_F" suffix like ordinary futures.
                    AddCommodityChildNode(of, jy.code, Constants.TRADE_HEYUE_TYPE_QIHUO);
                    p.Children.Add(of);
                }
                itemList.Add(p);
            }
        }

        /// <summary>
        /// 加载自定义数据列表
        /// </summary>
        public void loadSelfDefineDataList()
        {
            try
            {
                freshSelfDefineDataList();
            }
            catch (Exception ex)
            {
                maiWin.logException(ex);
            }
        }

        /// <summary>
        /// 刷新自定义数据列表
        /// </summary>
        public void freshSelfDefineDataList()
        {
            try
            {

            }
            catch (Exception ex)
            {
                maiWin.logException(ex);
            }
        }

        /// <summary>
        /// Adds one type-"4" leaf per strategy in the main window's self-defined list, showing
        /// "name[code]"; the node name uses the key id plus "_Z".
        /// </summary>
        private void AddStrategyChildNode(TreeNode parent)
        {
            foreach (StrategyCombination item in maiWin.strategySelfDefineList)
            {
                TreeNode child = new TreeNode();
                child.DisplayName = item.fName + "[" + item.fCode + "]";
                child.Name = item.fKeyId + "_Z";
                child.nodeType = "4";
                parent.Children.Add(child);
            }
        }

        /// <summary>
        /// Picks the products for one category, then adds a product node for each and fills in its
        /// contracts. A product node is added only when OF is futures, options or spread; any other
        /// category value yields an empty category.
        /// </summary>
        private void AddCommodityChildNode(TreeNode parent, string exchangCode, string OF)
        {
            List<Product> data = null;
            if (OF == Constants.TRADE_HEYUE_TYPE_KUAQI)
            {
                // Exchange code is ignored here; every spread product is listed under whichever
                // category calls with this type.
                data = pList.FindAll(p => p.OF == OF);
            }
            else if (OF == Constants.TRADE_HEYUE_TYPE_QIQUAN)
            {
                data = pList.FindAll(p => p.exchangeCode == exchangCode && p.OF == OF);
            }
            else
            {
                data = pList.FindAll(p => p.exchangeCode == exchangCode && (p.OF == OF || p.OF == Constants.TRADE_HEYUE_TYPE_SPREAD));
            }

            foreach (Product item in data)
            {
                if (OF == Constants.TRADE_HEYUE_TYPE_QIHUO)
                {
                    TreeNode child = new TreeNode();
                    child.DisplayName = item.pName;
                    child.Name = item.pCode + "_F";
                    child.nodeType = "3";
                    parent.Children.Add(child);
                    AddContractChildNode(child, item.exchangeCode, item.pCode);
                }
                else if (OF == Constants.TRADE_HEYUE_TYPE_QIQUAN)
                {
                    TreeNode child = new TreeNode();
                    child.DisplayName = item.pName;
                    child.Name = item.pCode + "_O";
                    child.nodeType = "3";
                    parent.Children.Add(child);
                    AddContractChildNode(child, item.exchangeCode, item.pCode);
                }
                else if (OF == Constants.TRADE_HEYUE_TYPE_KUAQI)
                {
                    TreeNode child = new TreeNode();
                    child.DisplayName = item.pName;
                    child.Name = item.pCode + "_S";
                    child.nodeType = "3";
                    parent.Children.Add(child);
                    AddContractChildNode(child, item.exchangeCode, item.pCode);
                }
            }
        }

        /// <summary>
        /// Attaches every loaded contract whose exchange and product code both match. The leaf
        /// shows "name[code]", the same form AddTreeNodeToList later parses.
        /// </summary>
        private void AddContractChildNode(TreeNode parent, string exchangCode, string pCode)
        {
            List<HeYueInfo> data = jiaoyisuoTotalHeyueDataCollection.FindAll(p => p.jiaoyisuo_code == exchangCode && p.productCode == pCode);
            foreach (HeYueInfo item in data)
            {
                TreeNode child = new TreeNode();
                child.DisplayName = item.name + "[" + item.code + "]";
                child.Name = item.code + "_D";
                child.nodeType = "4";
                parent.Children.Add(child);
            }
        }
        #endregion
        #region 窗体本体操作事件
        //加载窗体时执行
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (maiWin == null)
            {
                // Lets the window be opened with only Owner set; every later step that reads
                // maiWin depends on this assignment.
                maiWin = this.Owner as MainWindow;
            }
            this.tvProperties.ItemsSource = itemList;
            // The tree is built before the preselection is loaded; the two steps read different
            // sources and share no state apart from maiWin.
            readDataToTree();
            LoadHeYueSelectedData();
            AddSelectedDataTo();

            //显示期权按钮操作
            if (MainWindow.canTradeOptionFlag == false)
            {
                // Hides the button that opens the options selector when the main window reports
                // that options cannot be traded.
                AddOption.Visibility = Visibility.Collapsed;
            }


            Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
            Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
        }

        /// <summary>
        /// 加载交易所数据
        /// </summary>
        private void LoadJiaoYiSuoData()
        {
            for (int i = 0; i < maiWin.JiaoYiSuoList.Count; i++)
            {
                if (MainWindow.canTradeInnerFlag == false)//精简版本，珍稀源品种屏蔽掉
                {
                    if (Utils.isInnerContractNew(maiWin.JiaoYiSuoList[i].code))
                    {
                        continue;
                    }
                }
                jiaoyisuoDataCollection.Add(maiWin.JiaoYiSuoList[i]);
            }
        }

        /// <summary>
        /// 加载合约数据
        /// </summary>
        private void LoadHeYueData()
        {
            for (int i = 0; i < maiWin.contractList.Count;i++ )
            {
                // The info object is dereferenced on the next lines with no null check, so the
                // lookup must find every code in contractList.
                HeYueInfo tmp = maiWin.getHeyueInfoByCode(maiWin.contractList[i].code);

                if (MainWindow.canTradeInnerFlag == false)//精简版本，珍稀源品种屏蔽掉
                {
                    if (Utils.isInnerContractNew(tmp.jiaoyisuo_code))
                    {
                        continue;
                    }
                }
                if ((MainWindow.canTradeOptionFlag == false) && tmp.jiaoyisuo_code != "KRX" && tmp.productType == Constants.TRADE_HEYUE_TYPE_QIQUAN)//精简版本，不显示期权
                {
                    continue;
                }

                jiaoyisuoTotalHeyueDataCollection.Add(tmp);
                

                // The first contract seen for a product code sets the product's name, type and
                // exchange; later contracts with the same code, even on another exchange, add no
                // new product.
                if (pList.Find(q => q.pCode == tmp.productCode) == null)
                {
                    Product product = new Product();
                    product.pCode = tmp.productCode;
                    product.pName = maiWin.contractList[i].CommodityFName;
                    product.OF = tmp.productType;
                    product.exchangeCode = tmp.jiaoyisuo_code;
                    pList.Add(product);
                }
            }
        }

        /// <summary>
        /// 加载预选合约数据
        /// </summary>
        private void LoadHeYueSelectedData()
        {
            // Switches the file path by tab only when maiWin is known; otherwise the default path
            // from the field initializer is used.
            try
            {
                if (null != maiWin)
                {
                    if (TabIndexFlag == 0)
                    {
                        HeYueSelectedListFile = maiWin.HeYueSelectedListFile;
                    }
                    else
                    {
                        HeYueSelectedListFile = maiWin.HeYueSelectedListFile2;
                    }
                }

                // A missing file leaves the preselection empty, which is the normal state for a
                // tab that has never been saved.
                if (File.Exists(HeYueSelectedListFile) == false)
                {
                    //没有找到文件则直接退出
                    return;
                }
                string filename = HeYueSelectedListFile;
                string[] lines = Utils.getFileContent(filename);

                if (lines == null) return;

                // Starts at 1 to skip the header row that updateData writes. Only the first ten
                // fields are read, so the tab index written as the eleventh field is ignored here.
                for (int i = 1; i < lines.Length; i++)
                {
                    string line = lines[i];
                    string[] strs = line.Split(',');
                    string jiaoyisuo_code = strs[0].Trim();
                    // The exchange name is not stored in the file and stays empty for every loaded
                    // row.
                    string jiaoyisuo_name = "";
                    string name = strs[1].Trim();//合约名称
                    string code = strs[2].Trim();//合约代码
                    string minPriceChange = strs[3].Trim();
                    string productType = strs[4].Trim();
                    string productDot = strs[5].Trim();
                    string oldClose = strs[6].Trim();
                    string currencyNo = strs[7].Trim();
                    string currencyName = strs[8].Trim();
                    string FTradeMonth = strs[9].Trim();
                    heyueSelectedDataCollection.Add(new HeYueInfo()
                    {
                        jiaoyisuo_code = jiaoyisuo_code,
                        jiaoyisuo_name = jiaoyisuo_name,
                        name = name,
                        code = code,
                        minPriceChange = minPriceChange,
                        productType = productType,
                        productDot = productDot,
                        oldClose = oldClose,
                        currencyNo = currencyNo,
                        currencyName = currencyName,
                        FTradeMonth = FTradeMonth
                    });
                }
            }
            catch (Exception ex)
            {
                ((this.Owner) as MainWindow).exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.ToString());
            }
        }
        /// <summary>
        /// 将预选数据加载到框中
        /// </summary>
        private void AddSelectedDataTo()
        {
            // Binding the same collection that the edit handlers change means adds, inserts and
            // removals show up without rebinding.
            this.selectView.ItemsSource = this.heyueSelectedDataCollection;
        }

        //点击增加节点按钮
        private void AddNode_Click(object sender, RoutedEventArgs e)
        {
            AddTreeNodeToList();
        }
        //点击移除节点按钮
        private void DeleteNode_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedItem();
        }
        //点击上移按钮
        private void button_Move_Up_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 with no selection and 0 for the top row; in both cases there is
            // nothing above to swap with.
            if (selectView.SelectedIndex <= 0)
            {
                return;
            }

            HeYueInfo heyue = selectView.SelectedItem as HeYueInfo;
            int i = selectView.SelectedIndex;
            // Swaps the item with its upper neighbour. For example, with the selection at index 2,
            // items 2 and 1 trade places and the selection moves to index 1.
            heyueSelectedDataCollection[i] = heyueSelectedDataCollection[i - 1];
            heyueSelectedDataCollection[i - 1] = heyue;

            // Clearing and resetting ItemsSource forces the view to rebuild before the selection
            // is restored to the moved item.
            selectView.ItemsSource = null;
            selectView.ItemsSource = heyueSelectedDataCollection;
            selectView.SelectedIndex = i - 1;
            selectView.SelectedItem = heyueSelectedDataCollection[i - 1];
            selectView.ScrollIntoView(heyueSelectedDataCollection[i - 1]);

            changedFlag = true;
        }
        //点击下移按钮
        private void button_Move_Down_Click(object sender, RoutedEventArgs e)
        {
            // Rejects no selection and the last row (Count - 1); a list of 3 allows moving down
            // only from index 0 or 1.
            if (selectView.SelectedIndex < 0 || selectView.SelectedIndex >= heyueSelectedDataCollection.Count - 1)
            {
                return;
            }

            HeYueInfo heyue = selectView.SelectedItem as HeYueInfo;
            int i = selectView.SelectedIndex;
            // Mirror of the move-up swap. For example, with the selection at index 1, items 1 and
            // 2 trade places and the selection follows to index 2.
            heyueSelectedDataCollection[i] = heyueSelectedDataCollection[i + 1];
            heyueSelectedDataCollection[i + 1] = heyue;

            selectView.ItemsSource = null;
            selectView.ItemsSource = heyueSelectedDataCollection;
            selectView.SelectedIndex = i + 1;
            selectView.SelectedItem = heyueSelectedDataCollection[i + 1];
            selectView.ScrollIntoView(heyueSelectedDataCollection[i + 1]);

            changedFlag = true;
        }
        //点击确定按钮
        private void button_Confirm_Click(object sender, RoutedEventArgs e)
        {
            // Without edits there is nothing to write, so the window closes at once with the
            // current reload flag.
            if (changedFlag)
            {
                // saveData always returns true, so the outcome depends on the question alone.
                // Answering No keeps the window open with changedFlag still set, and a later
                // Confirm writes the file again.
                if (saveData()
                    && MessageBox.Show("保存成功，是否关闭本窗口？", "保存成功退出确认", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes))
                {
                    this.DialogResult = needReloadMarketDataFlag;
                    this.Close();
                }
            }
            else
            {
                this.DialogResult = needReloadMarketDataFlag;
                this.Close();
            }
        }
        //点击取消按钮
        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = needReloadMarketDataFlag;
            this.Close();
        }
        //保存预选数据列表
        private bool saveData()
        {
            // The file is written before the owner is asked to reload, so the reload is called
            // only after the new list has been saved for this tab.
            updateData(TabIndexFlag);
            //全表重新加载，避免增量更新问题
            (this.Owner as MainWindow).reloadSelfSelectedMarketDataList(TabIndexFlag);
            needReloadMarketDataFlag = true;
            return true;
        }

        /// <summary>
        /// Writes a header plus one line per preselected contract in list order, which keeps the
        /// manual ordering. The ten fields match the positions LoadHeYueSelectedData reads,
        /// followed by the tab index as an extra last field.
        /// </summary>
        private void updateData(int index)
        {
            List<string> collection = new List<string>();
            collection.Add("交易所代码,合约名称,合约代码,最小价格变动数,商品类型，点数,昨结算,货币编号,货币名称,合约年月");

            for (int i = 0; i < heyueSelectedDataCollection.Count; i++)
            {
                HeYueInfo temp = heyueSelectedDataCollection[i];
                string record = "";
                // Every field goes through Utils.nvl, which applies as well to the empty rows
                // created by Insert_Click.
                record = record + Utils.nvl(temp.jiaoyisuo_code) + "," + Utils.nvl(temp.name) + "," + Utils.nvl(temp.code) + "," + Utils.nvl(temp.minPriceChange) + "," + Utils.nvl(temp.productType) + "," + Utils.nvl(temp.productDot) + "," + Utils.nvl(temp.oldClose) + "," + Utils.nvl(temp.currencyNo) + "," + Utils.nvl(temp.currencyName) + "," + Utils.nvl(temp.FTradeMonth) + "," + index.ToString();

                collection.Add(record);
            }
            Utils.saveFileContent_UTF8(HeYueSelectedListFile, collection);
        }

        private void ReadSaveFileHeYue()
        {
            // Resolves the file path through ConfirmFileAndModify and decodes the file as GB2312.
            // It splits on '\n' only, so each line keeps a trailing '\r' from Windows line endings
            // until Trim removes it from the last field.
            string str = CommonFunction.CommonFunction.ConfirmFileAndModify(HeYueSelectedListFile);
            try
            {
                using (Stream s = new FileStream(str, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader sr = new StreamReader(s, System.Text.Encoding.GetEncoding("GB2312")))
                    {
                        saveFileCollection.Clear();
                        string[] strArr = sr.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 1; i < strArr.Length; i++)
                        {
                            string line = strArr[i];

                            string[] strs = line.Split(',');
                            string jiaoyisuo_code = strs[0].Trim();
                            string jiaoyisuo_name = "";
                            // Fills in the exchange name by a linear search of the loaded
                            // exchanges; an unknown code leaves it empty.
                            for (int j = 0; j < jiaoyisuoDataCollection.Count; j++)
                            {
                                if (Utils.nvl(jiaoyisuo_code).Equals(jiaoyisuoDataCollection[j].code))
                                {
                                    jiaoyisuo_name = jiaoyisuoDataCollection[j].name;
                                    break;
                                }
                            }
                            string name = strs[1].Trim();//合约名称
                            string code = strs[2].Trim();//合约代码
                            string minPriceChange = strs[3].Trim();
                            string productType = strs[4].Trim();
                            string productDot = strs[5].Trim();
                            string oldClose = strs[6].Trim();
                            string currencyNo = strs[7].Trim();
                            string currencyName = strs[8].Trim();
                            string FTradeMonth = strs[9].Trim();
                            string TabIndex = strs[10].Trim();
                            // Records that carry this window's tab index are skipped, so the
                            // collection ends up holding only the entries of the other tab.
                            if (TabIndexFlag == Utils.PaseInt(TabIndex))  //判断记录是否属于添加到此page的合约
                            {
                                continue;
                            }

                            HeYueInfo hyInfo = new HeYueInfo()
                            {
                                jiaoyisuo_code = jiaoyisuo_code,
                                jiaoyisuo_name = jiaoyisuo_name,
                                name = name,
                                code = code,
                                minPriceChange = minPriceChange,
                                productType = productType,
                                productDot = productDot,
                                oldClose = oldClose,
                                currencyNo = currencyNo,
                                currencyName = currencyName,
                                FTradeMonth = FTradeMonth,
                                TabIndex = Utils.PaseInt(TabIndex)
                            };
                            saveFileCollection.Add(hyInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ((this.Owner) as MainWindow).exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, ex.ToString());
            }
        }

        //点击插入按钮
        private void Insert_Click(object sender, RoutedEventArgs e)
        {
            // Inserts above the current selection, or at the top when nothing is selected; the new
            // row has every field unset.
            int index = 0;
            if (!(selectView.SelectedIndex < 0))
            {
                index = selectView.SelectedIndex;
            }

            HeYueInfo hyInfo = new HeYueInfo();
            heyueSelectedDataCollection.Insert(index, hyInfo);
            changedFlag = true;
        }
        //点击清空按钮
        private void button_DelAll_Click(object sender, RoutedEventArgs e)
        {
            // Marks the list as changed so that Confirm saves the empty list and replaces the
            // file's contents.
            heyueSelectedDataCollection.Clear();
            changedFlag = true;
        }

        /// <summary>
        /// 双击预选合约列表项后所做的动作
        /// </summary>
        private void ListView_HeYueSelectedList_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DeleteSelectedItem();
        }

        /// <summary>
        /// Shared by the remove button and a double-click on the list; with no selection it does
        /// nothing and leaves changedFlag as it was.
        /// </summary>
        private void DeleteSelectedItem()
        {
            HeYueInfo heyue = selectView.SelectedItem as HeYueInfo;
            if (heyue != null)
            {
                heyueSelectedDataCollection.Remove(heyue);
                changedFlag = true;
            }
        }
        /// <summary>
        /// 双击树形列表后所做的动作
        /// </summary>
        private void TreeView_Node_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            AddTreeNodeToList();
        }

        /// <summary>
        /// Only leaf nodes add anything. Exchange, category and product nodes leave data null and
        /// return, so adding contracts one by one means picking each contract leaf.
        /// </summary>
        private void AddTreeNodeToList()
        {
            TreeNode tNode = (TreeNode)tvProperties.SelectedItem;
            List<HeYueInfo> data = null;
            if (tNode == null)
            {
                return;
            }
            if (tNode.nodeType == "1")
            {
                return;
            }
            if (tNode.nodeType == "2")//类型，期货期权等等
            {

            }
            else if (tNode.nodeType == "3")
            {

            }
            else
            {
                // Splits the label "name[code]" back into its parts. For "Gold Dec[GC2412]", '['
                // is at index 8, which gives the name "Gold Dec"; ']' is at index 15, so the code
                // is Substring(9, 6), which gives "GC2412".
                string str = tNode.DisplayName;
                int end = str.IndexOf('[');
                string pName = str.Substring(0, end);

                int start = str.IndexOf(']');
                string pCode = str.Substring(end + 1, start - end - 1);

                // Strategy leaves use the same label form, but they add something only if a loaded
                // contract has that exact name and code.
                data = jiaoyisuoTotalHeyueDataCollection.FindAll(p => p.code == pCode && p.name == pName);
            }
            if (null == data)
            {
                return;
            }

            foreach (HeYueInfo item in data)
            {
                // A contract is skipped when the list already has one with the same code and
                // exchange, so adding the same leaf twice does not duplicate it.
                HeYueInfo tempResult = heyueSelectedDataCollection.FirstOrDefault(p => p.code == item.code && p.jiaoyisuo_code == item.jiaoyisuo_code);
                if (tempResult == null)
                {
                    heyueSelectedDataCollection.Add(item);
                    changedFlag = true;
                }
            }
        }
        #endregion

        #region hy私有

        /// <summary>
        /// Passes the exception to the main window's logger when one is set; any failure while
        /// logging is swallowed so that error handling cannot throw.
        /// </summary>
        public void logException(Exception ex)
        {
            try
            {
                if (maiWin != null)
                {
                    maiWin.logException(ex);
                }
            }
            catch (Exception)
            { }
        }
        #endregion

        private void AddOption_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the options selector as a modal child owned by this window and passes on
                // the same main window reference; errors are logged instead of propagated.
                WTreeSelectOption w = new WTreeSelectOption();
                w.maiWin = maiWin;
                w.Owner = this;
                w.ShowDialog();
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }
    }
}
