/*
 * Keeps the list of contracts shown in one quote grid tab and fills it from a master list in one
 * of three ways: by exchange name, by plate name looked up in the main window's plate table, or
 * from a saved custom-list file. Each fill method clears StockDataCollection, records the tab's
 * key in exchangeNo and filters the master list. The exchange and plate methods then sort by code
 * and keep only futures, options and spreads, unless the key is the KUAQI name. The file loader
 * keeps file order, adds blank rows for empty codes and can register option contracts not yet
 * known in the main window. Failures are rethrown wrapped in ZDException.
 */
using CommonClassLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using CybeRa.common;
using CommonFunction;

namespace CybeRa.bean
{
    /// <summary>
    /// Replacing StockDataCollection raises this class's PropertyChanged; rows being added or
    /// removed are reported by the BindingList itself through ListChanged.
    /// </summary>
    public class DataGridInfo
    {
        /**
         * @Msg string变量的set方法通知
         * */
        public event PropertyChangedEventHandler PropertyChanged;
        /**
        * @Msg string变量的set方法通知；结合上面一个方法
        * @Param propertyName 绑定事件的参数
        * */
        private void OnPropertyChanged(string propertyName)
        {
            // Nothing is raised while no handler is attached.
            if (null != PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /**
         * @所属的窗口
         * */
        public MainWindow main;

        /**
         * @基本信息
         * */
        public string modalName = "CybeRa";
        /// <summary>
        /// modalName and className go into every ZDException so that a logged error names this
        /// module and class.
        /// </summary>
        public string className = "DataGridInfo";
        /// <summary>
        /// The tab's current key: an exchange code, a plate name or a custom list name, as set by
        /// the fill methods; the type filters compare against it after it is assigned.
        /// </summary>
        public string exchangeNo = "";
        /// <summary>
        /// -1 marks that no tab index is given; each constructor overwrites it.
        /// </summary>
        public int tabIndex = -1;
        /// <summary>
        /// These remember the visible row range and the selection from an earlier view, as passed
        /// to the constructors; -1 in oldSelectedRow means no selection was given.
        /// </summary>
        public int oldBeginRow = 0;
        public int oldEndRow = 0;
        public int oldSelectedRow = -1;

        /**
         * @初始化
         * @param datagrid 需要初始化的dataGrid
         * @param tabIndex 于主界面中选项卡的标识码
         * */
        public DataGridInfo(DataGrid datagrid, int tabIndex)
        {
            this.tabIndex = tabIndex;
            // Each constructor creates the collection, so the fill methods can call Count and
            // Clear without a null check.
            StockDataCollection = new BindingList<StockInfo>();
        }

        /**
         * @初始化
         * @param datagrid 需要初始化的dataGrid
         * @param tabIndex 于主界面中选项卡的标识码
         * @param beignRow 记住上一次选择的开始节点  
         * @param endRow 记住上一次选择的最后节点             
         * */
        public DataGridInfo(DataGrid datagrid, int tabIndex, int beginRow, int endRow)
        {
            this.tabIndex = tabIndex;
            this.oldBeginRow = beginRow;
            this.oldEndRow = endRow;
            StockDataCollection = new BindingList<StockInfo>();
        }

        /**
         * @初始化
         * @param datagrid 需要初始化的dataGrid
         * @param tabIndex 于主界面中选项卡的标识码
         * @param beignRow 记住上一次选择的开始节点  
         * @param endRow 记住上一次选择的最后节点   
        * @param selectedRow 记住上一次选中的节点      
         * */
        public DataGridInfo(DataGrid datagrid, int tabIndex, int beginRow, int endRow, int selectedRow)
        {
            this.tabIndex = tabIndex;
            this.oldBeginRow = beginRow;
            this.oldEndRow = endRow;
            this.oldSelectedRow = selectedRow;
            StockDataCollection = new BindingList<StockInfo>();
        }

        /**
         * @colect方法的set方法通知
         * */
        private BindingList<StockInfo> stockDataCollection;
        /// <summary>
        /// A new list raises PropertyChanged only if it is a different instance; the fill methods
        /// never replace it, they clear and refill it, so updates reach the grid as ListChanged
        /// events.
        /// </summary>
        public BindingList<StockInfo> StockDataCollection
        {
            get { return stockDataCollection; }
            set { if (stockDataCollection != value) { stockDataCollection = value; OnPropertyChanged("StockDataCollection"); } }
        }

        /**
         * @初始化datagrid的数据(按交易所)
         * @param allDataList 全部list
         * @param exchangeNo 交易所
         * */
        public void setDataByExchangeNo(List<StockInfo> allDataList, string exchangeNo)
        {
            try
            {
                // exchangeNo is assigned before filtering so the later KUAQI check compares
                // against the key just requested.
                this.exchangeNo = exchangeNo;
                if (StockDataCollection.Count > 0)
                {
                    // Clearing first means a failed or empty filter leaves the grid empty rather
                    // than still showing the previous contracts.
                    StockDataCollection.Clear();
                }
                List<StockInfo> exchangeList = null;
                // Four cases choose the rows: "CME期权" takes options from every exchange except
                // KRX, the KUAQI name takes that product type from any exchange, KRX takes all of
                // its contracts, and any other key takes that exchange's non-option contracts.
                if ("CME期权" == exchangeNo)
                {
                    exchangeList = allDataList.FindAll(p => p.jiaoyisuo != "KRX" && p.productType == Constants.TRADE_HEYUE_TYPE_QIQUAN);
                }
                else if (Constants.KUAQI_NAME == exchangeNo)
                {
                    exchangeList = allDataList.FindAll(p => p.productType == Constants.TRADE_HEYUE_TYPE_KUAQI);
                }
                else if ("KRX" == exchangeNo)
                {
                    exchangeList = allDataList.FindAll(p => p.jiaoyisuo == exchangeNo);
                }
                else
                {
                    exchangeList = allDataList.FindAll(p => p.jiaoyisuo == exchangeNo && p.productType != Constants.TRADE_HEYUE_TYPE_QIQUAN);
                }
                if (exchangeList != null && exchangeList.Count > 0)
                {
                    //对合约进行排序
                    IEnumerable<StockInfo> stockSortList = null;
                    // OrderBy is a stable ascending sort on code, so contracts with equal codes
                    // keep their list order; sorting happens before the type filter below.
                    stockSortList = exchangeList.OrderBy(items => items.code);

                    foreach (StockInfo value in stockSortList)
                    {
                        // Only the KUAQI tab adds every sorted row; other tabs keep rows whose
                        // productType is futures, options or spread, so a KRX contract of another
                        // type is dropped here even though the KRX filter passed it.
                        if (exchangeNo == Constants.KUAQI_NAME)
                        {
                            StockDataCollection.Add(value);
                        }
                        else
                        {
                            if ((value.productType == Constants.TRADE_HEYUE_TYPE_QIHUO) || (value.productType == Constants.TRADE_HEYUE_TYPE_QIQUAN) || (value.productType == Constants.TRADE_HEYUE_TYPE_SPREAD))
                            {
                                StockDataCollection.Add(value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, for example from a null allDataList, is rethrown wrapped with
                // this method's name, and the collection may be left partly filled.
                throw new ZDException(ex, modalName, className, "setDataByExchangeNo", LogLevel.SYSTEMERROR);
            }
        }

        /**
        * @初始化datagrid的数据(按交易所)
        * @param allDataList 全部list
        * @param plateName 板块
        * */
        public void setDataByPlateName(List<StockInfo> allDataList, string plateName)
        {
            try
            {
                // The plate name becomes the tab key, so the type filter below applies to plates
                // too; only a plate whose name equals KUAQI_NAME skips it.
                this.exchangeNo = plateName;
                if (StockDataCollection.Count > 0)
                {
                    StockDataCollection.Clear();
                }
                List<StockInfo> exchangeList = new List<StockInfo>();
                // A key like "a~b" is split at the first "~" into "a" and "b"; "a~b~c" gives "a"
                // and "b~c". A key with no "~", or with "~" at position 0, is looked up as a
                // single level under "NOSUB".
                int indexJ = plateName.IndexOf(secondDeli);
                if (indexJ > 0)
                {
                    string[] tmp = { plateName.Substring(0, indexJ), plateName.Substring(indexJ + 1) };
                    string firstProductType = tmp[0];
                    string secondProductType = tmp[1];
                    // main must be assigned before this call, because the plate table is read from
                    // it; if main is null the NullReferenceException comes back wrapped in
                    // ZDException.
                    List<PlateCommodityInfo> productDatas = main.plateDataDic[firstProductType][secondProductType];
                    foreach (PlateCommodityInfo item in productDatas)
                    {
                        // Each plate entry adds every contract with a matching commodityNo; if two
                        // entries share a commodity number, its contracts are added twice.
                        List<StockInfo> tmpDataList = allDataList.FindAll(k => k.commodityNo == item.FComodityNo);
                        if (tmpDataList.Count > 0)
                            exchangeList.AddRange(tmpDataList);
                    }
                }
                else
                {
                    List<PlateCommodityInfo> productDatas = main.plateDataDic[plateName]["NOSUB"];
                    foreach (PlateCommodityInfo item in productDatas)
                    {
                        List<StockInfo> tmpDataList = allDataList.FindAll(k => k.commodityNo == item.FComodityNo);
                        if (tmpDataList.Count > 0)
                            exchangeList.AddRange(tmpDataList);
                    }
                }
                if (exchangeList != null && exchangeList.Count > 0)
                {
                    //对合约进行排序
                    IEnumerable<StockInfo> stockSortList = null;
                    // The same sort and the same type filter as in setDataByExchangeNo.
                    stockSortList = exchangeList.OrderBy(items => items.code);
                    foreach (StockInfo value in stockSortList)
                    {
                        if (exchangeNo == Constants.KUAQI_NAME)
                        {
                            StockDataCollection.Add(value);
                        }
                        else
                        {
                            if ((value.productType == Constants.TRADE_HEYUE_TYPE_QIHUO) || (value.productType == Constants.TRADE_HEYUE_TYPE_QIQUAN) || (value.productType == Constants.TRADE_HEYUE_TYPE_SPREAD))
                            {
                                StockDataCollection.Add(value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ZDException(ex, modalName, className, "setDataByPlateName", LogLevel.SYSTEMERROR);
            }
        }

        /**
         * @初始化datagrid的数据(通过自选组合文件)
         * @param allDataList 全部datalist
         * @param fileName 文件名称
         * */
        public void setDataByFile(List<StockInfo> allDataList, string fileName)
        {
            try
            {
                // Clearing happens before any file check, so a missing or unreadable file leaves
                // the tab empty.
                if (StockDataCollection.Count > 0)
                {
                    StockDataCollection.Clear();
                }

                //如果是自选
                if (fileName.IndexOf("list_heyue_selected.cfg") >= 0)
                {
                    // Matching is by substring of the path; "list_heyue_selected.cfg" does not
                    // occur inside "list_heyue_selected2.cfg", so each file sets only its own
                    // name, and any other file leaves exchangeNo unchanged.
                    exchangeNo = "自选一";
                }
                //如果是自选2
                else if (fileName.IndexOf("list_heyue_selected2.cfg") >= 0)
                {
                    exchangeNo = "自选二";
                }
                //如果是策略
                else if (fileName.IndexOf("list_heyue_selected3.cfg") >= 0)
                {
                    exchangeNo = Constants.STARTEGY_NAME;
                }


                // The file actually read is the path returned here, not fileName; if Utils.isNull
                // flags it or it does not exist, loading stops with an empty grid.
                string file = CommonFunction.CommonFunction.ConfirmFileAndModify(fileName);
                if (Utils.isNull(file) || !File.Exists(file))
                {
                    return;
                }

                //先从本地上将文件读取进来  
                string[] value = Utils.getFileContent(file);
                if (null == value) return;
                List<HeYueInfo> heyueList = new List<HeYueInfo>();
                if (fileName.IndexOf("list_heyue_selected3.cfg") >= 0)
                {
                    // This file is read backwards and each row is inserted at index 0, which keeps
                    // file order: for the lines header, A, B, B is inserted first and then A ahead
                    // of it, giving A, B.
                    for (int i = value.Length - 1; i > 0; i--)
                    {
                        string cell = value[i];
                        string[] cellArray = cell.Split(new char[] { ',' });
                        string jiaoyisuo = cellArray[0].Trim();
                        string code = cellArray[2].Trim();
                        if (Utils.isNull(code))
                        {
                            // An empty code adds a blank StockInfo so spacer lines in the file
                            // show as empty grid rows; a code missing from allDataList is simply
                            // dropped in this branch.
                            StockDataCollection.Insert(0, new StockInfo());
                            continue;
                        }
                        StockInfo stockItem = allDataList.FirstOrDefault(p => p.code == code);
                        if (null != stockItem)
                        {
                            StockDataCollection.Insert(0, stockItem);
                        }
                    }
                }
                else
                {
                    //从第二行开始取出数据
                    for (int i = 1; i < value.Length; i++)
                    {
                        string cell = value[i];
                        string[] cellArray = cell.Split(new char[] { ',' });
                        string jiaoyisuo = cellArray[0].Trim();
                        string code = cellArray[2].Trim();
                        if (Utils.isNull(code))
                        {
                            // Same blank-row rule here, appended in file order.
                            StockDataCollection.Add(new StockInfo());
                            continue;
                        }
                        // The first contract whose code is exactly equal is used.
                        StockInfo stockItem = allDataList.FirstOrDefault(p => p.code == code);
                        if (null != stockItem)
                        {
                            StockDataCollection.Add(stockItem);
                        }
                        else
                        {
                            // 处理期权中的自选的合约的主题合约，即该期权中没有关联到的的期权合约
                            if (main?.optionContractData != null)
                            {
                                // For an unknown code, option contract lines are scanned from
                                // index 1 for one starting with code, "@", then jiaoyisuo; code
                                // "X" with jiaoyisuo "Y" matches a line starting "X@Y".
                                for (int k = 1; k < main.optionContractData.Length; k++)
                                {
                                    string tmpOptionContract = main.optionContractData[k].Trim();
                                    if (tmpOptionContract.StartsWith(code + "@" + jiaoyisuo))
                                    {
                                        UseContract tmpG = new UseContract();
                                        tmpG.MyReadString(tmpOptionContract);
                                        // The new contract is registered in the main window's
                                        // contract, commodity, contract-info and market
                                        // collections before it is shown, so later lookups by code
                                        // find it; TryAdd keeps any entry already stored under
                                        // that key.
                                        main.contractList.Add(tmpG);
                                        if (null == main.commodityList.FirstOrDefault(p => p.FCommodityNo == tmpG.FCommodityNo && p.FExchangeNo == tmpG.FExchangeNo))
                                            main.commodityList.Add(tmpG); //合约的品种在加入行情的连接之前必须加入品种列表
                                        HeYueInfo tmpHeyueInfo = main.generateHeyuInfoByContractInfo(tmpG);
                                        main.heyueList.Add(tmpHeyueInfo);
                                        main.heyueDataDic.TryAdd(tmpHeyueInfo.code, tmpHeyueInfo);
                                        StockInfo tmpSO = main.generateStockInfoByHeyueInfo(tmpHeyueInfo);
                                        main.marketDataDic.TryAdd(tmpG.code, tmpSO);
                                        // Adding the contract to allDataList lets later lines of
                                        // this file, and later fills given the same list instance,
                                        // find it directly.
                                        allDataList.Add(tmpSO);
                                        //保存中金日内合约
                                        if (Utils.isInnerContractNew(tmpSO.jiaoyisuo))
                                        {
                                            // For exchanges accepted by Utils.isInnerContractNew,
                                            // the contract is also keyed under the code converted
                                            // by changeInnerContractNoFromZdToUp, so lookups by
                                            // that form reach the same StockInfo.
                                            string innerCustomCode = Utils.changeInnerContractNoFromZdToUp(tmpSO.code, tmpSO.jiaoyisuo);
                                            main.marketDataDicInnerKey.TryAdd(innerCustomCode, tmpSO);
                                        }
                                        StockDataCollection.Add(tmpSO);
                                        // Stopping at the first matching line adds each missing
                                        // contract only once.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Wrapped like the other fill methods; rows added before the failure stay in the
                // collection.
                throw new ZDException(ex, modalName, className, "setDataByFile", LogLevel.SYSTEMERROR);
            }
        }

        /**
         * @初始化需要刷新的行情数据
         * @param beginRow 上一次显示的开始行数
         * */
        public void initNeedFreshedHangQingData(int beginRow)
        {
            try
            {
            }
            catch (Exception ex)
            {
                new ZDException(ex, modalName, className, "initNeedFreshedHangQingData", LogLevel.SYSTEMERROR);
            }
        }

        /// <summary>
        /// Used by setDataByPlateName to split two-level plate keys; since it is public and static,
        /// changing it changes the parsing for every instance.
        /// </summary>
        public static string secondDeli = "~";//二级字段的分割符号
    }
}
