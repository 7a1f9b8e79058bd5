/*
 * Lets the user pick entries from a tree of exchanges and user-defined strategies, then saves the
 * picked list for one tab to a comma-separated file. Window_Loaded takes the owning MainWindow as
 * maiWin and binds the tree to itemList. readDataToTree then builds the exchange node, loads
 * contracts and adds a group of strategy leaves. Next the saved list for the tab is read into
 * heyueSelectedDataCollection, which is bound to selectView. Double-clicks and buttons move tree
 * leaves into that list, reorder it or delete from it, and each edit sets changedFlag. Confirm
 * writes the file, asks the owner to reload that tab, and returns needReloadMarketDataFlag as
 * DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.ObjectModel;
using CybeRa.common;
using CybeRa.bean;
using CommonClassLib;


namespace CybeRa
{
    /// <summary>
    /// 自选页面
    /// </summary>
    public partial class WTreeSelectStrategy : Window
    {
        #region register prop 

        /// <summary>
        /// Exchanges shown as root nodes. LoadJiaoYiSuoData returns right after its first add, so
        /// this list holds at most one entry.
        /// </summary>
        private List<JiaoYiSuoInfo> jiaoyisuoDataCollection { set; get; }
        /// <summary>
        /// Contracts kept by LoadHeYueData. They are searched by product code when building the
        /// tree and by code and name when a leaf is added or shown.
        /// </summary>
        private List<HeYueInfo> jiaoyisuoTotalHeyueDataCollection;
        /// <summary>
        /// Owning main window, taken from Owner in Window_Loaded when still null. Almost every
        /// method reads it, so it must be set before readDataToTree runs.
        /// </summary>
        public MainWindow maiWin = null;
    
        /// <summary>
        /// Root items of the tree. Much of the code reads itemList[0] as the exchange node whose
        /// first child is the custom strategy group.
        /// </summary>
        ObservableCollection<CybeRa.common.TreeNode> itemList = new ObservableCollection<CybeRa.common.TreeNode>();

        /// <summary>
        /// Set by every edit of the selected list. button_Confirm_Click writes the file only while
        /// this is true.
        /// </summary>
        public bool changedFlag = false;//标志本地文件是否已经被修改

        /// <summary>
        /// Default path only. LoadHeYueSelectedData replaces it with one of the owner's three list
        /// files, chosen by TabIndexFlag, and updateData writes to whichever path is current.
        /// </summary>
        string HeYueSelectedListFile = MainWindow.selfSetting + "\\config\\list_heyue_selected3.cfg";//选中的合约列表文件路径
        /// <summary>
        /// Bound to selectView. Its order is the order of the rows written by updateData.
        /// </summary>
        public ObservableCollection<HeYueInfo> heyueSelectedDataCollection = new ObservableCollection<HeYueInfo>();//合约选择列表
        /// <summary>
        /// Rows from the same file that belong to other tabs, filled by ReadSaveFileHeYue.
        /// </summary>
        List<HeYueInfo> saveFileCollection = new List<HeYueInfo>();
        /// <summary>
        /// One Product per distinct commodity number, built while contracts are loaded.
        /// </summary>
        private List<Product> pList;
        /// <summary>
        /// Tab index given to the constructor. 0 and 1 pick the owner's first and second files and
        /// any other value picks the third; it is also written as the last column of each saved
        /// row.
        /// </summary>
        int TabIndexFlag = 0;
        #endregion

        #region get/set method
        /// <summary>
        /// Becomes true only after saveData writes the file. Each close path hands it to
        /// DialogResult, so the owner can tell whether a save happened during this session.
        /// </summary>
        private bool needReloadMarketDataFlag = false;

    
        #endregion

        string filePath = MainWindow.selfSetting + "\\config\\Strategy.xml";

        /// <summary>
        /// Only stores the tab index and creates empty lists. Loading waits for Window_Loaded,
        /// where Owner is read into maiWin.
        /// </summary>
        public WTreeSelectStrategy(int TabIndex)        
        {
            TabIndexFlag = TabIndex;
            InitializeComponent();
            jiaoyisuoDataCollection = new List<JiaoYiSuoInfo>();
            jiaoyisuoTotalHeyueDataCollection = new List<HeYueInfo>();
            pList = new List<Product>();
        }

        /// <summary>
        /// Builds the tree: each exchange becomes a type "1" root node, then loadSelfDefineDataList
        /// rebuilds the strategy group under itemList[0], and the first root is expanded.
        /// </summary>
        void readDataToTree()
        {

            // Exchanges must be loaded first; the loop below iterates them.
            LoadJiaoYiSuoData();

            // Fills the contract and product lists used for lookups after the tree is built.
            LoadHeYueData();


            for (int i = 0; i < jiaoyisuoDataCollection.Count; i++)
            {
                JiaoYiSuoInfo tmp = jiaoyisuoDataCollection[i];

                //添加交易所节点
                CybeRa.common.TreeNode jiaoyisuoNode = new CybeRa.common.TreeNode();
                jiaoyisuoNode.DisplayName = tmp.name;
                jiaoyisuoNode.Name = tmp.code;
                // Node types used across this window: "1" exchange, "2" group, "3" product, "4"
                // leaf. Selection handlers return early on 1 to 3, so only leaves act.
                jiaoyisuoNode.nodeType = "1";
                itemList.Add(jiaoyisuoNode);


                // Runs after the node is added, because freshSelfDefineDataList reads itemList[0]
                // and needs its container in the tree.
                loadSelfDefineDataList();
                //读取自定义策略

                //自定义策略默认展开
                TreeViewItem tvi = tvProperties.ItemContainerGenerator.ContainerFromItem(itemList[0]) as TreeViewItem;
                tvi.IsExpanded = true;
                // UpdateLayout forces the expanded item to generate its child containers when they
                // are not ready yet, so later ContainerFromItem lookups on children can find them.
                if (tvi.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                {
                    tvi.UpdateLayout();
                }


            }
        }
    
       

        /// <summary>
        /// 添加交易所子节点-商品
        /// </summary>
        /// <param name="parent"></param>
        void AddCommodityChildNode(CybeRa.common.TreeNode parent,string exchangCode, string OF)
        {
            // Adds one type "3" node per product whose OF equals the given type, and nests that
            // product's contracts below it. The Name suffix comes from the type: product code CL
            // under the futures type gives "CL_F"; option and spread types give "_O" and "_S".
            List<Product> tmpPList = pList.FindAll(p => p.OF == OF);

            foreach (Product p in tmpPList)
            {
                if (OF == Constants.TRADE_HEYUE_TYPE_QIHUO)
                {
                    CybeRa.common.TreeNode commodityNode = new CybeRa.common.TreeNode();
                    commodityNode.DisplayName = p.pName;
                    commodityNode.Name = p.pCode + "_" + "F";
                    commodityNode.nodeType = "3";

                    parent.Children.Add(commodityNode);

                    AddContractChildNode(commodityNode, p.exchangeCode, p.pCode);

                  
                }
                else if (OF == Constants.TRADE_HEYUE_TYPE_QIQUAN)
                {
                    CybeRa.common.TreeNode commodityNode = new CybeRa.common.TreeNode();
                    commodityNode.DisplayName = p.pName;
                    commodityNode.Name = p.pCode + "_" + "O";
                    commodityNode.nodeType = "3";
                    parent.Children.Add(commodityNode);

                    AddContractChildNode(commodityNode, p.exchangeCode, p.pCode);
                }
                else if (OF == Constants.TRADE_HEYUE_TYPE_KUAQI)
                {
                    CybeRa.common.TreeNode commodityNode = new CybeRa.common.TreeNode();
                    commodityNode.DisplayName = p.pName;
                    commodityNode.Name = p.pCode + "_" + "S";
                    commodityNode.nodeType = "3";

                    parent.Children.Add(commodityNode);
                    AddContractChildNode(commodityNode, p.exchangeCode, p.pCode);
                }
            }

        }

        #region Events

        /// <summary>
        /// 添加交易所子节点-商品下的合约
        /// </summary>
        /// <param name="parent"></param>
        void AddContractChildNode(CybeRa.common.TreeNode parent, string exchangCode, string pCode)
        {

            // Contracts are matched on productCode only. Each leaf's DisplayName has the form
            // name[code], which AddTreeNodeToList and TreeView_Node_Click later parse back into
            // name and code.
            List<HeYueInfo> tmpList = jiaoyisuoTotalHeyueDataCollection.FindAll(p=>p.productCode == pCode);
            
            foreach (HeYueInfo tmp in tmpList)
            {
                CybeRa.common.TreeNode contractNode = new CybeRa.common.TreeNode();
                contractNode.DisplayName = tmp.name + "[" + tmp.code + "]";
                contractNode.Name = tmp.code + "_" + "D";
                contractNode.nodeType = "4";
                parent.Children.Add(contractNode);
            }
        }

        /// <summary>
        /// 添加交易所子节点-自定义策略
        /// </summary>
        /// <param name="parent"></param>
        void AddStrategyChildNode(CybeRa.common.TreeNode parent)
        {
            // One leaf per user-defined strategy. Name is fKeyId plus "_Z"; later handlers strip
            // the last two characters to get the key back, so "A1_Z" yields "A1".
            foreach (StrategyCombination tmp in maiWin.strategySelfDefineList)
            {
                CybeRa.common.TreeNode contractNode = new CybeRa.common.TreeNode();
                contractNode.DisplayName = tmp.fName + "[" + tmp.fCode + "]";
                contractNode.Name = tmp.fKeyId + "_Z";
                contractNode.nodeType = "4";
                parent.Children.Add(contractNode);
            }
        }

        #endregion


        /// <summary>
        /// Order matters here: the tree's ItemsSource must be set before readDataToTree asks its
        /// ItemContainerGenerator for containers, and the saved list is loaded before it is bound
        /// to selectView.
        /// </summary>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (maiWin == null)
            {
                maiWin = this.Owner as MainWindow;
            }

            tvProperties.ItemsSource = itemList;

            readDataToTree();

            LoadHeYueSelectedData();
            AddSelectedDataTo();

            // Without strategy permission, the add, modify, delete and copy buttons are hidden and
            // the tree grows 50 units taller.
            if (!MainWindow.canUseStrategyFlag)
            {
                button_DelSelfDefine.Visibility = Visibility.Hidden;
                button_ModifySelfDefine.Visibility = Visibility.Hidden;
                button_selfDefine.Visibility = Visibility.Hidden;
                button_copyDefine.Visibility = Visibility.Hidden;
                tvProperties.Height = tvProperties.Height + 50;
            }


            // Window and button colors are applied through Utils to the root Grid after the
            // content has been built.
            CybeRa.common.Utils.setFontColor(Content as Grid, Constants.window_Foreground, Constants.window_Background);
            CybeRa.common.Utils.setButtonColor(Content as Grid, Constants.button_Foreground, Constants.button_Background);

        }

        #region registe request

        //加载策略所属的交易所
        void LoadJiaoYiSuoData()
        {

            // Picks the first exchange whose name equals Constants.STARTEGY_NAME. When inner
            // trading is allowed any such exchange passes; otherwise only one whose code
            // Utils.isInnerContractNew rejects.
            for (int i = 0; i < maiWin.JiaoYiSuoList.Count; i++)
            {
                if (maiWin.JiaoYiSuoList[i].name == Constants.STARTEGY_NAME)
                {
                    if ((MainWindow.canTradeInnerFlag) || (!MainWindow.canTradeInnerFlag && !Utils.isInnerContractNew(maiWin.JiaoYiSuoList[i].code)))
                    {
                        jiaoyisuoDataCollection.Add(maiWin.JiaoYiSuoList[i]);
                        return;
                    }

                }
            }
        }

        //加载合约，跳过期货、期权、跨期合约
        void LoadHeYueData()
        {
            // Keeps only contracts whose product type is none of the futures, option or spread
            // types. When inner trading is off, contracts on inner exchanges are also dropped.
            for (int i = 0; i < maiWin.contractList.Count; i++)
            {

                if (maiWin.contractList.Count > i)
                {
                    UseContract tmp = maiWin.contractList[i];

                    if (Utils.getProductTypeByCode(tmp.FCommodityType) == Constants.TRADE_HEYUE_TYPE_QIHUO || Utils.getProductTypeByCode(tmp.FCommodityType) == Constants.TRADE_HEYUE_TYPE_QIQUAN || Utils.getProductTypeByCode(tmp.FCommodityType) == Constants.TRADE_HEYUE_TYPE_KUAQI)
                    {
                        continue;
                    }

                    if (!MainWindow.canTradeInnerFlag && Utils.isInnerContractNew(tmp.FExchangeNo))
                    {
                        continue;
                    }
                    // The HeYueInfo comes from the owner by contract code, so tree leaves and the
                    // selected list share the owner's objects.
                    HeYueInfo heyue = maiWin.getHeyueInfoByCode(tmp.code);
                    jiaoyisuoTotalHeyueDataCollection.Add(heyue);

                    // A product is created only on the first contract with that commodity number.
                    // Its name, type and exchange come from that first contract.
                    if (pList.Find(q => q.pCode == tmp.FCommodityNo) == null)
                    {
                        Product p = new Product();
                        p.pCode = tmp.FCommodityNo;
                        p.pName = maiWin.contractList[i].CommodityFName;
                        p.OF = Utils.getProductTypeByCode(tmp.FCommodityType);
                        p.exchangeCode = tmp.FExchangeNo;
                        pList.Add(p);
                    }
                }
            }
        }

        /// <summary>
        /// Small record that groups contracts under tree nodes. OF holds the type string returned
        /// by Utils.getProductTypeByCode.
        /// </summary>
        public class Product
        {
            public string pName { get; set; }
            public string pCode { get; set; }
            public string OF { get; set; }
            public string exchangeCode { get; set; }
        }


        //加载已选合约的数据，如果本地已保存有数据则直接读取本地
        private void LoadHeYueSelectedData()
        {
            try
            {
                if (maiWin != null)
                {
                    if (TabIndexFlag == 0)
                    {
                        HeYueSelectedListFile = maiWin.HeYueSelectedListFile;
                    }
                    else if(TabIndexFlag == 1)
                    {
                        HeYueSelectedListFile = maiWin.HeYueSelectedListFile2;
                    }
                    else
                    {
                        HeYueSelectedListFile = maiWin.HeYueSelectedListFile3;
                    }
                }
                //读取本地保存的已选合约的数据，如果本地无保存文件，则什么也不做
                if (!File.Exists(HeYueSelectedListFile)) { return; };

                string contractFileName = HeYueSelectedListFile;
                string[] fileCotent = Utils.getFileContent(contractFileName);
                if (fileCotent == null) { return; }

                // Lines with fewer than ten fields throw; the catch logs the error and stops. Rows
                // added before that line stay in the list.
                for (int i = 1; i < fileCotent.Length; i++)
                {
                    string line = fileCotent[i];
                    string[] linearr = line.Split(',');

                    string jiaoyisuo_code = linearr[0].Trim();     //交易所代码


                    // The exchange name is not stored in the file and stays empty for rows loaded
                    // here.
                    string jiaoyisuo_name = "";                                  //交易所名称


                    string name = linearr[1].Trim();               //合约名称

                    string code = linearr[2].Trim();               //合约代码

                    string minPriceChange = linearr[3].Trim();     //最小价格变动

                    string productType = linearr[4].Trim();   //商品类型D,O,F,S

                    string productDot = linearr[5].Trim();   //点数

                    string oldClose = linearr[6].Trim();    //昨结算

                    string currencyNo = linearr[7].Trim();   //货币编号

                    string currencyName = linearr[8].Trim(); //货币名称

                    string FTradeMonth = linearr[9].Trim(); //合约年月

                    HeYueInfo heyue = new HeYueInfo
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
                    };
                    // A row is kept only when the owner knows a stock entry for its code, so
                    // entries the owner no longer has are dropped from the list.
                    if (maiWin.getStockInfoByCode(heyue.code) != null)
                    {
                        heyueSelectedDataCollection.Add(heyue);
                    }

                }


            }
            catch (Exception ex)
            {
                (Owner as MainWindow).exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
            }
        }

        //向右侧表格中填充 默认/已选 合约列表
        public void AddSelectedDataTo()
        {

            // Binding the ObservableCollection once lets later adds, removes and inserts appear in
            // the view without rebinding.
            selectView.ItemsSource = heyueSelectedDataCollection;

        }
        #endregion

        #region control event
        private void AddNode_Click(object sender, RoutedEventArgs e)
        {
            // Same path as double-clicking a tree leaf.
            AddTreeNodeToList();

        }
        private void DeleteNode_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedItem();
        }

        /// <summary>
        /// Swaps the selected row with the one above it; row 0 cannot move up. Example: with row 3
        /// selected, rows 2 and 3 are exchanged and row 2 becomes selected.
        /// </summary>
        private void button_Move_Up_Click(object sender, RoutedEventArgs e)
        {
            if (selectView.SelectedIndex > 0)
            {
                // The selected item is saved first because the next line overwrites its slot.
                HeYueInfo tmp = selectView.SelectedItem as HeYueInfo;
                int selectedIndex = selectView.SelectedIndex;
                heyueSelectedDataCollection[selectedIndex] = heyueSelectedDataCollection[selectedIndex - 1];
                heyueSelectedDataCollection[selectedIndex - 1] = tmp;
                // Resetting ItemsSource refreshes the view but clears the selection, so selection
                // and scroll position are restored after it.
                selectView.ItemsSource = null;
                selectView.ItemsSource = heyueSelectedDataCollection;
                selectView.SelectedIndex = selectedIndex - 1;
                selectView.SelectedItem = heyueSelectedDataCollection[selectedIndex - 1];
                selectView.ScrollIntoView(heyueSelectedDataCollection[selectedIndex - 1]);
                changedFlag = true;
            }
        }

        private void button_Move_Down_Click(object sender, RoutedEventArgs e)
        {
            // Swaps the selected row with the one below it. The last row is excluded: with 5 rows,
            // index 4 cannot move down.
            if (selectView.SelectedIndex >= 0 && selectView.SelectedIndex < heyueSelectedDataCollection.Count - 1)
            {
                HeYueInfo tmp = selectView.SelectedItem as HeYueInfo;
                int selectedIndex = selectView.SelectedIndex;
                heyueSelectedDataCollection[selectedIndex] = heyueSelectedDataCollection[selectedIndex + 1];
                heyueSelectedDataCollection[selectedIndex + 1] = tmp;
                selectView.ItemsSource = null;
                selectView.ItemsSource = heyueSelectedDataCollection;
                selectView.SelectedIndex = selectedIndex + 1;
                selectView.SelectedItem = heyueSelectedDataCollection[selectedIndex + 1];
                selectView.ScrollIntoView(heyueSelectedDataCollection[selectedIndex + 1]);
                changedFlag = true;

            }
        }

        private void button_Confirm_Click(object sender, RoutedEventArgs e)
        {
            // Unchanged lists close at once. After a save the user is asked whether to close;
            // answering No keeps the window open with changedFlag still true, so the next confirm
            // saves again.
            if (changedFlag)
            {
                // saveData returns false when the user cancels the warning for more than five
                // entries, and the window stays open.
                if (saveData())
                {
                    if (System.Windows.MessageBox.Show("保存成功，是否关闭本窗口？", "保存成功退出确认", System.Windows.MessageBoxButton.YesNo).Equals(System.Windows.MessageBoxResult.Yes))
                    {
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

        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Passes the flag even on cancel, so a save made earlier in this session is still
            // reported to the owner.
            this.DialogResult = needReloadMarketDataFlag;
            this.Close();

        }



        #endregion

        private bool saveData()
        {
            // Only lists with more than five entries ask for confirmation; six entries show the
            // OK/Cancel prompt, five do not. Cancel writes nothing and returns false.
            bool confirmFlag = true;
            if (heyueSelectedDataCollection.Count > 5)
            {
                if (System.Windows.MessageBox.Show("您设定要显示的自定义策略超过5个，这样可能会影响自定义策略行情的刷新速度，您确定要这样设定吗？", "保存确认", System.Windows.MessageBoxButton.OKCancel).Equals(System.Windows.MessageBoxResult.Cancel))
                {
                    confirmFlag = false;
                }
            }

            if (confirmFlag)
            {
                // The file is written before the owner reloads the tab, so the reload reads the
                // new list; the flag is then set for DialogResult.
                updateData(TabIndexFlag);

                (Owner as MainWindow).reloadSelfSelectedMarketDataList(TabIndexFlag);
                needReloadMarketDataFlag = true;
            }
            return confirmFlag;
        }

        /// <summary>
        /// 根据当前选中的数据保存数据到本地
        /// </summary>
        /// <param name="index">Tab页索引</param>
        private void updateData(int index)
        {
            //保存数据到文件
            List<string> dataStr = new List<string>();
            // Header line. LoadHeYueSelectedData and ReadSaveFileHeYue skip it and read the rows
            // below by column position, so the column order here has to match theirs.
            dataStr.Add("交易所代码,合约名称,合约代码,最小价格变动数,商品类型，点数,昨结算,货币编号,货币名称,合约年月");

            for (int i = 0; i < heyueSelectedDataCollection.Count; i++)
            {
                HeYueInfo heyue = heyueSelectedDataCollection[i];
                string dataLine = "";
                // Each row holds ten fields through Utils.nvl plus the tab index as an eleventh
                // column; an entry saved from tab 2 ends with ",2".
                dataLine += Utils.nvl(heyue.jiaoyisuo_code) + "," + Utils.nvl(heyue.name) + "," + Utils.nvl(heyue.code) + "," + Utils.nvl(heyue.minPriceChange) + "," + Utils.nvl(heyue.productType) + "," + Utils.nvl(heyue.productDot) + "," + Utils.nvl(heyue.oldClose) + "," + Utils.nvl(heyue.currencyNo) + "," + Utils.nvl(heyue.currencyName) + "," + Utils.nvl(heyue.FTradeMonth) + "," + index.ToString();
                dataStr.Add(dataLine);
            }


            // The old file is deleted first, so the write replaces the whole list instead of
            // adding to it.
            if (File.Exists(HeYueSelectedListFile))
            {
                File.Delete(HeYueSelectedListFile);
            }
            Utils.saveFileContent_UTF8(HeYueSelectedListFile, dataStr);
        }

        private void ReadSaveFileHeYue()
        {
            #region [读取其他Tab页数据]
            // Reads the same list file through CommonFunction.ConfirmFileAndModify. A null read
            // returns with nothing collected, and any thrown error is logged.
            string listFilePath = CommonFunction.CommonFunction.ConfirmFileAndModify(HeYueSelectedListFile);
            try
            {
                string[] fileCotent = Utils.getFileContent(listFilePath);
                if (fileCotent == null) { return; }
                for (int i = 1; i < fileCotent.Length; i++)
                {
                    string line = fileCotent[i];
                    string[] linearr = line.Split(',');
                    string jiaoyisuo_code = linearr[0].Trim();     //交易所代码

                    string jiaoyisuo_name = "";     //交易所名称
                    // Resolves the exchange name from the loaded exchanges by code; an unknown
                    // code leaves the name empty.
                    for (int j = 0; j < jiaoyisuoDataCollection.Count; j++)
                    {
                        if (Utils.nvl(jiaoyisuo_code).Equals(jiaoyisuoDataCollection[j].code))
                        {
                            jiaoyisuo_name = jiaoyisuoDataCollection[j].name;
                            break;
                        }
                    }


                    string name = linearr[1].Trim();               //合约名称

                    string code = linearr[2].Trim();               //合约代码

                    string minPriceChange = linearr[3].Trim();     //最小价格变动

                    string productType = linearr[4].Trim();   //商品类型D,O,F,S


                    string productDot = linearr[5].Trim();   //点数

                    string oldClose = linearr[6].Trim();    //昨结算

                    string currencyNo = linearr[7].Trim();   //货币编号

                    string currencyName = linearr[8].Trim(); //货币名称

                    string FTradeMonth = linearr[9].Trim(); //合约年月

                    // The eleventh column is needed here; rows without it throw and end the loop
                    // through the catch.
                    string Index = linearr[10].Trim(); //Tab页索引

                    //跳过当前Tab页的数据
                    if (TabIndexFlag == Utils.PaseInt(Index))
                    {
                        continue;
                    }

                    HeYueInfo heyue = new HeYueInfo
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
                        TabIndex = Utils.PaseInt(Index)
                    };

                    // Only rows from other tabs reach this point, each tagged with its parsed tab
                    // index.
                    saveFileCollection.Add(heyue);
                }
            }
            catch (Exception ex)
            {
                (Owner as MainWindow).exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
            }
            #endregion
        }


        #region UI event and control
        private void Insert_Click(object sender, RoutedEventArgs e)
        {
            // Inserts a blank HeYueInfo before the selected row, or at the top when nothing is
            // selected.
            int index = 0;
            if (selectView.SelectedIndex >= 0)
            {
                index = selectView.SelectedIndex;
            }
            HeYueInfo heyue = new HeYueInfo();
            heyueSelectedDataCollection.Insert(index, heyue);
            this.changedFlag = true;
        }


        private void button_DelAll_Click(object sender, RoutedEventArgs e)
        {
            // Clears the list in memory only; the file changes when Confirm saves.
            heyueSelectedDataCollection.Clear();
            changedFlag = true;
        }
        private void ListView_HeYueSelectedList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DeleteSelectedItem();
        }



        /// <summary>
        /// Removes the selected row by reference and clears the detail pane. Without a selection
        /// nothing happens and changedFlag is left alone.
        /// </summary>
        private void DeleteSelectedItem()
        {
            HeYueInfo selectedItem = selectView.SelectedItem as HeYueInfo;

            if (selectedItem != null)
            {
                heyueSelectedDataCollection.Remove(selectedItem);
                clearDetail();
                changedFlag = true;
            }
        }

        private void TreeView_Node_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            AddTreeNodeToList();
        }
        /// <summary>
        /// Adds the selected tree leaf to the list. Nodes of types 1 to 3 are ignored, so only
        /// leaves reach the two branches below.
        /// </summary>
        private void AddTreeNodeToList()
        {

            TreeNode tn = (TreeNode)tvProperties.SelectedItem;
            if (tn == null)
            {
                return;
            }
            if (tn.nodeType == "1") { return; }
            if (tn.nodeType == "2") { return; }
            if (tn.nodeType == "3") { return; }
            // Strategy leaf: find the strategy by key, take the owner's HeYueInfo for its fCode,
            // and add it unless an entry with the same code is already present.
            if (tn.Name.EndsWith("_Z"))
            {
                StrategyCombination strategy = maiWin.strategySelfDefineList.FirstOrDefault(p => p.fKeyId == tn.Name.Substring(0, tn.Name.Length - 2));
                if (strategy != null)
                {
                    HeYueInfo heyue = maiWin.getHeyueInfoByCode(strategy.fCode);

                    HeYueInfo tmp = heyueSelectedDataCollection.FirstOrDefault(p => p.code == heyue.code);

                    if (tmp == null)
                    {
                        heyueSelectedDataCollection.Add(heyue);
                        changedFlag = true;
                    }
                }
            }
            else
            {
                // Other leaves: split DisplayName name[code]. For "Spread A[SP01]", '[' is at 8,
                // so pName is "Spread A"; ']' is at 13, so pCode is Substring(9, 4), which is
                // "SP01".
                string fullName = tn.DisplayName;
                int Start = fullName.IndexOf('[');
                string pName = fullName.Substring(0, Start);
                int end = fullName.IndexOf(']');
                string pCode = fullName.Substring(Start + 1, end - Start - 1);
                // All contracts matching both code and name are added. Duplicates are checked on
                // code plus exchange code here, but on code alone in the strategy branch.
                List<HeYueInfo> heyues = jiaoyisuoTotalHeyueDataCollection.FindAll(p => p.code == pCode && p.name == pName);
                if (heyues == null)
                {
                    return;
                }
                foreach (HeYueInfo p in heyues)
                {
                    HeYueInfo tmp = heyueSelectedDataCollection.FirstOrDefault(r => r.code == p.code && r.jiaoyisuo_code==p.jiaoyisuo_code);

                    if (tmp == null)
                    {
                        heyueSelectedDataCollection.Add(p);
                        changedFlag = true;
                    }
                }
               
            }
        }

        /// <summary>
        /// Also called from selectView_SelectionChanged with null arguments. It shows details of
        /// the selected row; no selection, as after a removal, does nothing.
        /// </summary>
        private void TreeView_HeYueSelectedList_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                HeYueInfo selectedItem = selectView.SelectedItem as HeYueInfo;

                if (selectedItem == null)
                {
                    return;
                }
                fillDetail(selectedItem);
            }
            catch (Exception ex)
            {
                maiWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// Also called from tvProperties_SelectedItemChanged with null arguments. Strategy leaves
        /// show their legs; other leaves show the first contract whose code matches, ignoring the
        /// name, unlike AddTreeNodeToList.
        /// </summary>
        private void TreeView_Node_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!(tvProperties.SelectedItem is TreeNode)) return;
                TreeNode tn = (TreeNode)tvProperties.SelectedItem;
                if (tn == null)
                {
                    return;
                }
                if (tn.nodeType == "1") { return; }
                if (tn.nodeType == "2") { return; }
                if (tn.nodeType == "3") { return; }
                if (tn.Name.EndsWith("_Z"))
                {
                    fillDetail(tn);
                }
                else
                {
                    string fullName = tn.DisplayName;
                    int Start = fullName.IndexOf('[');
                    string pName = fullName.Substring(0, Start);
                    int end = fullName.IndexOf(']');
                    string pCode = fullName.Substring(Start + 1, end - Start - 1);
                    HeYueInfo heyue = jiaoyisuoTotalHeyueDataCollection.FirstOrDefault(p => p.code == pCode);
                    if (heyue != null)
                    {
                        fillDetail(heyue);
                    }
                }
            }
            catch (Exception ex)
            {
                maiWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// Entries of type "D" show the strategy held on the owner's stock entry through the
        /// StrategyCombination overload. Other types list the owner's detail rows whose commodity
        /// number and contract number, joined, equal the code: "AB" plus "1" matches "AB1".
        /// </summary>
        public void fillDetail(HeYueInfo heyue)
        {
            try
            {

                if (heyue.productType == "D")
                {
                    StockInfo stock = maiWin.getStockInfoByCode(heyue.code);
                    if (stock != null && stock.strategyInfo != null)
                    {
                        fillDetail(stock.strategyInfo);
                    }
                }
                else
                {

                    List<StartegyDetailInfo> list = maiWin.startegyDetailList.FindAll(p => p.StartegyCommodityNo + p.StartegyContractNo == heyue.code);
                    if (list != null && list.Count > 0)
                    {
                        detailView.ItemsSource = list;
                        // Price comes from the first matching leg; the minimum change is formatted
                        // from the entry's own fields.
                        label_Price.Content = list[0].Price;
                        label_mixChange.Content = Utils.getFormatMoney_DotLenOld(heyue.minPriceChange, heyue.dotLength);
                    }
                }
            }
            catch (Exception ex)
            {
                maiWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// Strips the "_Z" suffix to find the strategy. A missing strategy passes null on, and the
        /// overload below then updates nothing.
        /// </summary>
        private void fillDetail(TreeNode node)
        {
            try
            {
                StrategyCombination strategy = maiWin.strategySelfDefineList.FirstOrDefault(p => p.fKeyId == node.Name.Substring(0, node.Name.Length - 2));
                fillDetail(strategy);
            }
            catch (Exception ex)
            {
                maiWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 策略详情
        /// </summary>
        /// <param name="info"></param>
        public void fillDetail(StrategyCombination info)
        {
            try
            {
                // Null strategies or ones without legs leave the pane as it was. Legs whose
                // contract code the owner does not know are skipped, so the grid can list fewer
                // rows than selfList.
                if (info != null && info.selfList.Count > 0)
                {
                    List<StartegyDetailInfo> selfList = new List<StartegyDetailInfo>();
                    for (int i = 0; i < info.selfList.Count; i++)
                    {
                        StartegyDetailInfo item = new StartegyDetailInfo();

                        StrategyDetailDef def = info.selfList[i];
                        item.ContractNo = def.code;
                        HeYueInfo heyue = maiWin.getHeyueInfoByCode(item.ContractNo);
                        if (heyue == null) { continue; }

                        item.CommodityNo = heyue.productCode;
                        item.Direct = def.SaleBuy;
                        item.LastTradeDate = heyue.FTradeMonth;
                        item.Model = def.orderType;
                        item.Quantity = def.quantity;
                        // The sequence number is parsed from the leg's indexNo through
                        // Utils.PaseInt.
                        item.SeqId = Utils.PaseInt(def.indexNo);
                        item.orderMethod = def.orderMethod;
                        item.priceTolerance = def.priceTolerance;
                        item.SuportQuantity = def.SuportQuantity;
                        item.MinMove = def.MinMove;
                        item.TimerOrder = def.TimerOrder;
                        item.ZhiSunOrder = def.ZhiSunOrder;
                        item.TimerPingCang = def.TimerPingCang;
                        item.safeDeep = def.safeDeep;
                        item.mainRange = def.mainRange;
                        item.TimerOrderBeyondNum = def.TimerOrderBeyondNum;
                        item.TimerPingCangBeyondNum = def.TimerPingCangBeyondNum;
                        item.ZhiSunOrderBeyondNum = def.ZhiSunOrderBeyondNum;
                        item.TimerOrderPriceBeyondNum = def.TimerOrderPriceBeyondNum;
                        item.TimerOrderPrice = def.TimerOrderPrice;
                        item.TimerOrderPriceTriggerNum = def.TimerOrderPriceTriggerNum;
                        selfList.Add(item);
                    }

                    detailView.ItemsSource = selfList;
                    label_Price.Content = info.price;
                    label_mixChange.Content = info.minChangePrice;
                    label_maxNum.Content = info.maxNum;
                    label_manualPingZhuDongBeyondNum.Content = info.manualPingZhuDongBeyondNum;
                    label_manualZhuiDanBeyondNum.Content = info.manualZhuiDanBeyondNum;
                    // Each of these flags shows its first text only for "1"; any other value,
                    // including null, shows the second.
                    label_beidongPriceCalType.Content = info.beidongPriceCalType == "1" ? "基于公式推算" : "基于行情对盘价";
                    label_autoCancelCeLue.Content = info.autoCancelCeLue == "1" ? "是" : "否";
                    label_autoCancelZhuDong.Content = info.autoCancelZhuDong == "1" ? "是" : "否";
                    label_danTuiVoiceNotice.Content = info.danTuiVoiceNotice == "1" ? "是" : "否";
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }
        #endregion

        #region 添加/修改/删除自定义策略子节点

        /// <summary>
        /// Wrapper that logs any exception from the rebuild, so a tree failure does not escape the
        /// load path.
        /// </summary>
        public void loadSelfDefineDataList()
        {
            try
            {
                freshSelfDefineDataList();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }


        /// <summary>
        /// Rebuilds the strategy group from the owner's current list. The old group is dropped as
        /// the first child of itemList[0] and the new one is added at the end; Children[0] is
        /// expanded afterwards, which is the new group only while the group is the sole child.
        /// </summary>
        public void freshSelfDefineDataList()
        {
            try
            {
                if (itemList[0].Children.Count > 0)
                {
                    //删除重建节点
                    itemList[0].Children.RemoveAt(0);
                }
                //添加自定义策略节点
                CybeRa.common.TreeNode treeNode = new CybeRa.common.TreeNode();
                treeNode.DisplayName = Constants.TRADE_HEYUE_TYPE_DEFINE;
                // The group's Name is the exchange Name plus "_D", and its type is "2".
                treeNode.Name = itemList[0].Name + "_D";
                treeNode.nodeType = "2";
                AddStrategyChildNode(treeNode);
                itemList[0].Children.Add(treeNode);

                // Refresh and UpdateLayout make the group's container exist before
                // ContainerFromItem is asked for it one level down.
                tvProperties.Items.Refresh();
                //自定义策略默认展开
                TreeViewItem tvi = tvProperties.ItemContainerGenerator.ContainerFromItem(itemList[0]) as TreeViewItem;
                tvi.IsExpanded = true;
                tvi.UpdateLayout();
                tvi = tvi.ItemContainerGenerator.ContainerFromItem(itemList[0].Children[0]) as TreeViewItem;
                tvi.IsExpanded = true;
                tvi.UpdateLayout();

            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Only the legs grid, price and minimum change are cleared; the other detail labels keep
        /// their last values.
        /// </summary>
        private void clearDetail()
        {
            try
            {
                detailView.ItemsSource = null;
                label_Price.Content = "";
                label_mixChange.Content = "";
            }
            catch (Exception ex)
            {
                maiWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
        #endregion
        #region windows1 textblock event
        private void tvProperties_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Forwards to the click handler, which ignores its arguments, so selection by keyboard
            // shows details too.
            TreeView_Node_Click(null, null);
        }

        private void selectView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same forwarding for the selected list.
            TreeView_HeYueSelectedList_Click(null, null);
        }

        private void button_selfDefine_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the strategy editor modally with this window as Owner.
                AddStrategy win = new AddStrategy();
                win.Owner = this;
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }



        /// <summary>
        /// Deletes a strategy leaf. Nodes of types 1 to 3 and leaves without "_Z" are ignored.
        /// </summary>
        private void button_DelSelfDefine_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(tvProperties.SelectedItem is TreeNode))
                    return;

                TreeNode tn = (TreeNode)tvProperties.SelectedItem;
                if (tn == null)
                {
                    return;
                }
                if (tn.nodeType == "1") { return; }
                if (tn.nodeType == "2") { return; }
                if (tn.nodeType == "3") { return; }
                if (tn.Name.EndsWith("_Z"))
                {
                    string strategyId = tn.Name.Substring(0, tn.Name.Length - 2);
                    // Deletion is refused while any of the owner's orders for this strategy has
                    // one of the three listed statuses.
                    if (maiWin.strategyAllOrderList.FirstOrDefault(p => p.strategyId == strategyId && (p.status == Constants.TRADE_STATUS_WEICHUFA || p.status == Constants.TRADE_STATUS_YICHUFA || p.status == Constants.TRADE_STATUS_BUFEN)) != null)
                    {
                        System.Windows.Forms.MessageBox.Show("您要删除的自定义策略存在未完全成交的委托单，不能删除！");
                        return;
                    }

                    // Button2 makes Cancel the default answer. Only OK goes on to remove the node.
                    if (System.Windows.Forms.MessageBox.Show("您确认要删除吗？", "自定义策略删除确认", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.OK)
                    {
                        // The leaf is removed from itemList[0].Children[0], the strategy group.
                        itemList[0].Children[0].Children.Remove(tn);
                        tvProperties.Items.Refresh();

                        //自定义策略默认展开
                        TreeViewItem tvi = tvProperties.ItemContainerGenerator.ContainerFromItem(itemList[0]) as TreeViewItem;
                        tvi.IsExpanded = true;
                        if (tvi.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                        {
                            tvi.UpdateLayout();
                        }
                        // Re-expands the group after the refresh; the refresh collapsed the tree.
                        tvi = tvi.ItemContainerGenerator.ContainerFromItem(itemList[0].Children[0]) as TreeViewItem;
                        tvi.IsExpanded = true;
                        if (tvi.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                        {
                            tvi.UpdateLayout();
                        }
                        clearDetail();


                        // Takes the text between '[' and the last character. For "Alpha[XY9]", '['
                        // is at 5 and the length is 10, so Substring(6, 3) is "XY9".
                        string code = tn.DisplayName.Substring(tn.DisplayName.IndexOf("[") + 1, tn.DisplayName.Length - tn.DisplayName.IndexOf("[") - 2);
                        HeYueInfo tmp = heyueSelectedDataCollection.FirstOrDefault(p => p.code == code);
                        // The matching list entry is removed too, and changedFlag is set so
                        // Confirm will save the list without it.
                        if (tmp != null)
                        {
                            heyueSelectedDataCollection.Remove(tmp);
                            changedFlag = true;
                        }
                        // The owner removes the strategy and saves its own list; this happens
                        // apart from this window's list file.
                        maiWin.deleteSelfDefineDataByKey(strategyId);
                        maiWin.saveSelfDefineDataList();
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Opens the editor on an existing strategy. Open orders cause a warning, not a refusal,
        /// and Cancel on either warning stops.
        /// </summary>
        private void button_ModifySelfDefine_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(tvProperties.SelectedItem is TreeNode))
                    return;
                TreeNode tn = (TreeNode)tvProperties.SelectedItem;
                if (tn == null)
                {
                    return;
                }
                if (tn.nodeType == "1") { return; }
                if (tn.nodeType == "2") { return; }
                if (tn.nodeType == "3") { return; }
                if (tn.Name.EndsWith("_Z"))
                {
                    string strategyId = tn.Name.Substring(0, tn.Name.Length - 2);
                    if (maiWin.strategyAllOrderList.FirstOrDefault(p => p.strategyId == strategyId && (p.status == Constants.TRADE_STATUS_WEICHUFA || p.status == Constants.TRADE_STATUS_YICHUFA || p.status == Constants.TRADE_STATUS_BUFEN)) != null)
                    {
                        if (System.Windows.Forms.MessageBox.Show("您要修改的自定义策略存在未结束状态的委托单，修改后将按新的参数执行，这可能存在交易风险，您确定要修改吗？", "", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning,System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                    }


                    StrategyCombination info = maiWin.strategySelfDefineList.FirstOrDefault(p => p.fKeyId == strategyId);
                    if (info != null)
                    {
                        // Second warning: the strategy has inner contracts while inner trading is
                        // off and no inner user is set.
                        if (maiWin.hasInnerContract(info) && !maiWin.InnerTradeFlag && Utils.isNull(maiWin.currentUserInner))
                        {
                            if (System.Windows.Forms.MessageBox.Show("您要修改的自定义策略包含内盘合约，您还未登录内盘，内盘合约无法加载，您确定要修改吗？", "", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Cancel)
                            {
                                return;
                            }
                        }

                        AddStrategy win = new AddStrategy();
                        win.Owner = this;
                        win.initData(info);
                        win.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);

            }

        }

        private void textBlock1_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void button_copyDefine_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cast without a type check. A null or non-leaf selection, or a leaf without "_Z",
                // shows the prompt and stops.
                TreeNode tn = (TreeNode)tvProperties.SelectedItem;
                if (tn == null || tn.nodeType == "1" || tn.nodeType == "2" || tn.nodeType == "3" || !tn.Name.EndsWith("_Z"))
                {
                    System.Windows.Forms.MessageBox.Show("请选择要复制的自定义策略！");
                    return;
                }


                string strategyId = tn.Name.Substring(0, tn.Name.Length - 2);
                StrategyCombination info = maiWin.strategySelfDefineList.FirstOrDefault(p => p.fKeyId == strategyId);
                if (info != null)
                {
                    // Same inner-contract warning as modify, then the editor opens through
                    // initCopyData, not initData.
                    if (maiWin.hasInnerContract(info) && !maiWin.InnerTradeFlag && Utils.isNull(maiWin.currentUserInner))
                    {
                        if (System.Windows.Forms.MessageBox.Show("您要复制的自定义策略包含内盘合约，您还未登录内盘，内盘合约无法加载，您确定要复制吗？", "", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                    }

                    AddStrategy win = new AddStrategy();
                    win.Owner = this;
                    win.initCopyData(info);
                    win.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #endregion
        /// <summary>
        /// Sends exceptions to the owner when it is set. Any exception thrown while logging is
        /// caught here, so it does not leave the calling handler.
        /// </summary>
        private void logException(Exception ex)
        {
            try
            {
                if (maiWin != null) maiWin.logException(ex);
            }
            catch (Exception ex1)
            {
                ex1.GetType();
            }
        }
    }
}
