/*
 * Runs a WPF dialog for choosing which contracts appear in the owning MainWindow's current
 * market-list tab. On load it reads the exchanges and the full contract list from config files
 * into memory. It fills the left grid with filtered pages of about twenty contracts, and a
 * background thread reads the current tab's saved selection into the right grid, marshalling each
 * update through the Dispatcher. Buttons, double-clicks and reordering edit that selection in
 * memory and set changedFlag. Saving rewrites the shared selection file with this tab's rows plus
 * the other tabs' rows read back from it, and closing after a save makes MainWindow reload its
 * market display.
 */
using CommonClassLib;
using CommonFunction;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using CybeRa.bean;
using CybeRa.common;
using TextBox = System.Windows.Controls.TextBox;

namespace CybeRa
{
    ///<summary>
    ///HeYueSelect.xaml 的交互逻辑
    ///</summary>
    
    public partial class HeYueSelect : System.Windows.Window
    {
        /// <summary>
        /// Exchanges read from JiaoYiSuoListFile and bound to comboBox_JiaoYiSuo. Its
        /// SelectedValue, the exchange code, drives every contract filter, and the collection also
        /// resolves exchange names for saved rows.
        /// </summary>
        private ObservableCollection<JiaoYiSuoInfo> jiaoyisuoDataCollection { get; set; }
        /// <summary>
        /// The filtered, paged view shown in dataGrid_HeyueList. It holds only a window of matching
        /// contracts, which ScrollViewer_ScrollChanged grows page by page.
        /// </summary>
        private ObservableCollection<HeYueInfo> heyueDataCollection { get; set; }
        /// <summary>
        /// Every contract from HeYueAllListFile across all exchanges. Filtering and the add-all
        /// action scan this list, and count is an index into it.
        /// </summary>
        private ObservableCollection<HeYueInfo> jiaoyisuoTotalHeyueDataCollection;
        private List<UseContract> localUseContract { get; set; }
        /// <summary>
        /// Owner window, captured in Window_Loaded before the background load starts, so the loader
        /// thread and the error handlers can reach TabIndexFlag and the exception log.
        /// </summary>
        private MainWindow mainWin;

        /// <summary>
        /// Index into jiaoyisuoTotalHeyueDataCollection where the next page scan resumes; it is
        /// reset to 0 whenever a filter combo changes.
        /// </summary>
        int count = 0;
        /// <summary>
        /// False while Window_Loaded sets up the combos, so their SelectionChanged handlers do not
        /// rebuild the list before the data is ready.
        /// </summary>
        bool startedFlag = false;
        /// <summary>
        /// Cap on coded rows in the selected list, checked by each single-add path and by the
        /// add-all path.
        /// </summary>
        int maxSelectConstractNum = 20000;
        /// <summary>
        /// Cleared by the buttons that have already dealt with saving, so Window_Closing does not
        /// prompt a second time.
        /// </summary>
        bool saveFlag = true;
        /// <summary>
        /// Set by edits to the selected list and by a resize of its grid; it triggers the save
        /// prompts on Confirm, Cancel and closing.
        /// </summary>
        bool changedFlag = false;
        /// <summary>
        /// Set only after a successful save; it tells Window_Closing to rebuild the main window's
        /// market display.
        /// </summary>
        bool needReloadMarketDataFlag = false;

        /// <summary>
        /// Relative paths resolve against the process working directory. The selection file instead
        /// lives under MainWindow.selfSetting and is shared by all tabs, with each row tagged by
        /// its tab index.
        /// </summary>
        private string JiaoYiSuoListFile = "./config/list_jiaoysuo.cfg";
        private string HeYueAllListFile = "./config/list_UseContract_all.cfg";
        private string HeYueSelectedListFile = MainWindow.selfSetting + @"\config\list_heyue_selected.cfg";

        /// <summary>
        /// Rows of the current tab only, in display order, bound to dataGrid_HeyueSelectedList.
        /// Blank rows inserted by button_AddSpaceLine_Click have no code.
        /// </summary>
        private ObservableCollection<HeYueInfo> heyueSelectedDataCollection = new ObservableCollection<HeYueInfo>();
        /// <summary>
        /// Rows belonging to other tabs, refilled by ReadSaveFileHeYue just before saving so
        /// updateData can write them back unchanged.
        /// </summary>
        private ObservableCollection<HeYueInfo> saveFileCollection = new ObservableCollection<HeYueInfo>();
        
        public HeYueSelect()
        {
            InitializeComponent();
            // Both grids are bound here, so later Add, Remove and Clear calls on these collections
            // show up without rebinding.
            heyueDataCollection = new ObservableCollection<HeYueInfo>();            
            jiaoyisuoTotalHeyueDataCollection = new ObservableCollection<HeYueInfo>();
            heyueSelectedDataCollection = new ObservableCollection<HeYueInfo>();
            dataGrid_HeyueList.ItemsSource = heyueDataCollection;
            dataGrid_HeyueSelectedList.ItemsSource = heyueSelectedDataCollection;
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Keeps the combo SelectionChanged handlers inert while setExchangeData sets the
            // initial selection.
            startedFlag = false;
            MainWindow Main = Owner as MainWindow;
            mainWin = Main;
            //初始化交易所数据
            LoadJiaoYiSuoData();
            //初始化合约数据
            LoadHeYueData(HeYueAllListFile);
            //载入交易所
            setExchangeData();
            //已选合约
            System.Threading.Thread loadHeyueSelectedDataThread = new System.Threading.Thread(new System.Threading.ThreadStart(LoadHeYueSelectedData));
            // The worker thread reads jiaoyisuoDataCollection and mainWin, so both must be set
            // before this start. It touches UI-bound state only through Dispatcher.Invoke.
            loadHeyueSelectedDataThread.Start();
            // Reset after setup so the initial load does not count as an edit.
            changedFlag = false;
            count = 0;
            //载入合约
            setHeyueData();
            // Enabled last, so from here on only user changes to the combos rebuild the list.
            startedFlag = true;
        }

        /// <summary>
        /// 获取交易所数据
        /// </summary>
        private void LoadJiaoYiSuoData()
        {
            // FileMode.Open throws when the file is missing; nothing here catches it, so the
            // exception propagates out of Window_Loaded.
            using (System.IO.Stream stream = new System.IO.FileStream(JiaoYiSuoListFile, System.IO.FileMode.Open))
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(stream, Encoding.GetEncoding("GB2312")))
                {
                    string[] lines = reader.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    jiaoyisuoDataCollection = new System.Collections.ObjectModel.ObservableCollection<JiaoYiSuoInfo>();
                    for (int i = 1; i < lines.Length; i++)
                    {
                        string line = lines[i];
                        // Each data line needs at least two comma fields, code first and then
                        // name, or the indexing below throws.
                        string[] array = line.Split(new char[] { ',' });
                        string name = array[1].Trim();
                        string code = array[0].Trim();
                        JiaoYiSuoInfo jiaoyisuo=new JiaoYiSuoInfo() { name = name, code = code };
                        jiaoyisuoDataCollection.Add(jiaoyisuo);
                    }
                }
            }
        }

        /// <summary>
        /// 加载合约数据
        /// </summary>
        private void LoadHeYueData(string heyueFileName)
        {
            using (System.IO.Stream stream = new System.IO.FileStream(heyueFileName, System.IO.FileMode.Open))
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(stream, Encoding.GetEncoding("GB2312")))
                {
                    string[] lines = reader.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    // Unlike the exchange and selection files, this file has no header. Every
                    // non-empty line from index 0 is a contract, and each needs at least 14 comma
                    // fields because index 13 is read.
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string line = lines[i];
                        string[] array = line.Split(new char[] { ',' });
                        HeYueInfo theData = new HeYueInfo();
                        // Field layout: 0 code, 2 name, 5 currency number, 6 currency name, 7 dot
                        // value, 8 minimum price change, 9 type flag, 10 exchange code, 11
                        // exchange name, 13 trade month.
                        theData.jiaoyisuo_code = array[10].Trim();
                        theData.jiaoyisuo_name = array[11].Trim();
                        theData.name = array[2].Trim();
                        theData.code = array[0].Trim();
                        theData.minPriceChange = array[8].Trim();
                        // Only a trimmed flag of exactly F gets the futures label; any other
                        // value, including an empty field, gets the options label.
                        if (array[9].Trim() == "F")
                            theData.productType = "期货";
                        else
                            theData.productType = "期权";
                        theData.productDot = array[7].Trim();
                        theData.currencyNo = array[5].Trim();
                        theData.currencyName = array[6].Trim();
                        theData.FTradeMonth = array[13].Trim().Substring(0, array[13].Trim().Length);

                        // Rows are appended to the collection created in the constructor, and
                        // nothing here clears it first.
                        jiaoyisuoTotalHeyueDataCollection.Add(theData);
                    }
                }
            }
        }

        /// <summary>
        /// 设置交易所数据
        /// </summary>
        private void setExchangeData()
        {
            try
            {
                // An empty exchange list leaves the combo unbound with no selection.
                if (jiaoyisuoDataCollection.Count > 0)
                {
                    comboBox_JiaoYiSuo.ItemsSource = jiaoyisuoDataCollection;
                    comboBox_JiaoYiSuo.DisplayMemberPath = "name";
                    // SelectedValuePath makes SelectedValue the exchange code that the filters
                    // compare against. Setting SelectedIndex while startedFlag is false raises
                    // SelectionChanged without rebuilding the list.
                    comboBox_JiaoYiSuo.SelectedValuePath = "code";
                    comboBox_JiaoYiSuo.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed, and its message is kept only in this local.
                string errSTR = ex.Message;
            }
        }

        private void ScrollViewer_ScrollChanged(object sender, RoutedEventArgs e)
        {
            // Only ScrollChangedEventArgs are handled, and the ScrollViewer is taken from
            // OriginalSource.
            if (e is ScrollChangedEventArgs)
            {
                bool canScrollUp = false;
                bool canScrollDown = false;
                ScrollChangedEventArgs scrollChangedEventArgs = (ScrollChangedEventArgs)e;
                ScrollViewer scrollViewer = scrollChangedEventArgs.OriginalSource as ScrollViewer;

                if (scrollViewer != null)
                {
                    canScrollUp = scrollViewer.ScrollableHeight > 0 && scrollViewer.VerticalOffset > 0;
                    // canScrollDown is false both at the bottom and when nothing can scroll
                    // (ScrollableHeight 0), so a short list pulls another page on every scroll
                    // change. Example: extent 500, viewport 200 and offset 300 give 300 + 200 <
                    // 500, which is false, so the next page loads.
                    canScrollDown = scrollViewer.ScrollableHeight > 0 && scrollViewer.VerticalOffset + scrollViewer.ViewportHeight < scrollViewer.ExtentHeight;
                    if (!canScrollDown)
                    {
                        // When count equals the total, the previous scan reached the end, the loop
                        // below runs zero times and count is set to the total again.
                        if (jiaoyisuoTotalHeyueDataCollection.Count < count)
                            return;
                        int oldCount = heyueDataCollection.Count;
                        for (int i = count; i < jiaoyisuoTotalHeyueDataCollection.Count; i++)
                        {
                            // A page ends once more than 20 rows beyond oldCount are present. With
                            // oldCount 21, the check trips when Count reaches 42, and count
                            // records i so the next scroll resumes at the first unexamined
                            // contract.
                            if (heyueDataCollection.Count > oldCount + 20)
                            {
                                count = i;
                                return;
                            }
                            // Same filters as setHeyueData: the exchange code must equal the
                            // combo's SelectedValue, and the type and month combos must also
                            // match.
                            if (!jiaoyisuoTotalHeyueDataCollection[i].jiaoyisuo_code.Equals(comboBox_JiaoYiSuo.SelectedValue.ToString()))
                                continue;

                            // The month filter applies only when the month combo's value lacks 全部
                            // and FTradeMonth has at least six characters. Characters 4–5 hold the
                            // month (202409 yields 09), parsed with Utils.PaseInt and compared
                            // with the selected ComboBoxItem's DataContext. Shorter month strings
                            // pass the filter.
                            if (comboBox_Month.SelectedValue.ToString().IndexOf("全部") < 0
                                && (jiaoyisuoTotalHeyueDataCollection[i].FTradeMonth.Length >= 6
                                && Utils.PaseInt(jiaoyisuoTotalHeyueDataCollection[i].FTradeMonth.Substring(4, 2)) != Utils.PaseInt((this.comboBox_Month.SelectedItem as System.Windows.Controls.ComboBoxItem).DataContext.ToString())))
                                continue;

                            // The Contains checks stop duplicates when a scan restarts from a
                            // count that setHeyueData never advanced. That happens when its pass
                            // reaches the end of the list without filling a page.
                            if (comboBox_Type.SelectedValue.ToString().IndexOf("全部") >= 0
                                && !heyueDataCollection.Contains(jiaoyisuoTotalHeyueDataCollection[i]))
                            {
                                heyueDataCollection.Add(jiaoyisuoTotalHeyueDataCollection[i]);
                            }
                            else if (comboBox_Type.SelectedValue.ToString().IndexOf("期货") >= 0)
                            {
                                if (jiaoyisuoTotalHeyueDataCollection[i].productType.Equals("期货") && !heyueDataCollection.Contains(jiaoyisuoTotalHeyueDataCollection[i]))
                                {
                                    heyueDataCollection.Add(jiaoyisuoTotalHeyueDataCollection[i]);
                                }
                            }
                            else if (comboBox_Type.SelectedValue.ToString().IndexOf("期权") >= 0)
                            {
                                if (jiaoyisuoTotalHeyueDataCollection[i].productType.Equals("期权") && !heyueDataCollection.Contains(jiaoyisuoTotalHeyueDataCollection[i]))
                                {
                                    heyueDataCollection.Add(jiaoyisuoTotalHeyueDataCollection[i]);
                                }
                            }
                        }
                        // Reaching the end marks the scan complete, so later bottom-of-list events
                        // add nothing until a filter change resets count.
                        count = jiaoyisuoTotalHeyueDataCollection.Count();
                    }
                }
            }
        }

        /// <summary>
        /// 设置合约数据
        /// </summary>
        private void setHeyueData()
        {
            try
            {
                // Rebuilds the first page from index 0 regardless of count; the combo handlers
                // reset count beforehand.
                heyueDataCollection.Clear();
                for (int i = 0; i < jiaoyisuoTotalHeyueDataCollection.Count; i++)
                {
                    // Stops at 21 rows (Count > 20) and stores the resume index. If the loop ends
                    // first, count keeps whatever value it had, which is 0 after a combo change.
                    if (heyueDataCollection.Count > 20)
                    {
                        count = i;
                        return;
                    }
                    if (!jiaoyisuoTotalHeyueDataCollection[i].jiaoyisuo_code.Equals(comboBox_JiaoYiSuo.SelectedValue.ToString()))
                        continue;

                    if (comboBox_Month.SelectedValue.ToString().IndexOf("全部") < 0
                        && (jiaoyisuoTotalHeyueDataCollection[i].FTradeMonth.Length >= 6
                        && Utils.PaseInt(jiaoyisuoTotalHeyueDataCollection[i].FTradeMonth.Substring(4, 2)) != Utils.PaseInt((this.comboBox_Month.SelectedItem as System.Windows.Controls.ComboBoxItem).DataContext.ToString())))
                        continue;

                    // When the type combo contains 全部, every contract passing the exchange and
                    // month filters is shown. Otherwise productType must equal the futures or
                    // options label that was chosen.
                    if (comboBox_Type.SelectedValue.ToString().IndexOf("全部") >= 0)
                    {
                        heyueDataCollection.Add(jiaoyisuoTotalHeyueDataCollection[i]);
                    }
                    else if (comboBox_Type.SelectedValue.ToString().IndexOf("期货") >= 0)
                    {
                        if (jiaoyisuoTotalHeyueDataCollection[i].productType.Equals("期货"))
                        {
                            heyueDataCollection.Add(jiaoyisuoTotalHeyueDataCollection[i]);
                        }
                    }
                    else if (comboBox_Type.SelectedValue.ToString().IndexOf("期权") >= 0)
                    {
                        if (jiaoyisuoTotalHeyueDataCollection[i].productType.Equals("期权"))
                        {
                            heyueDataCollection.Add(jiaoyisuoTotalHeyueDataCollection[i]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a combo with no selection making SelectedValue null, is
                // swallowed, and the list keeps the rows added so far.
                string errSTR = ex.Message;
            }
        }

        private void LoadHeYueSelectedData()
        {
            try
            {
                string fileNameStr = HeYueSelectedListFile;
                // When the file is missing, the path returned by
                // CommonFunction.ConfirmFileAndModify is opened instead.
                if (!System.IO.File.Exists(fileNameStr))
                {
                    fileNameStr = CommonFunction.CommonFunction.ConfirmFileAndModify(fileNameStr);
                }
                using (System.IO.Stream stream = new System.IO.FileStream(fileNameStr, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(stream, Encoding.GetEncoding("GB2312")))
                    {
                        string[] lines = reader.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            MainWindow Main = Owner as MainWindow;
                        }));
                        for (int i = 1; i < lines.Length; i++)
                        {
                            string line = lines[i];
                            string[] array = line.Split(new char[] { ',' });
                            #region 保存的数据
                            // Each row needs 11 fields in updateData's order: exchange code, name,
                            // code, minimum price change, type, dot value, previous settlement,
                            // currency number, currency name, month, tab index.
                            string jiaoyisuo_code = array[0].Trim();
                            /////////////////////////
                            string jiaoyisuo_name = "";
                            if (!Utils.isNull(jiaoyisuo_code))
                            {
                                // jiaoyisuoDataCollection is read on the UI thread. Invoke blocks
                                // until the lookup finishes, so jiaoyisuo_name is set before the
                                // row is built; it stays empty for unknown or blank exchange
                                // codes.
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    JiaoYiSuoInfo jiaoyisuo = jiaoyisuoDataCollection.FirstOrDefault(p => p.code == jiaoyisuo_code);
                                    if (jiaoyisuo != null)
                                    {
                                        jiaoyisuo_name = jiaoyisuo.name;
                                    }
                                }));
                            }
                            ////////////////////////

                            string name = array[1].Trim();
                            string code = array[2].Trim();
                            string minPriceChange = array[3].Trim();
                            string productType = array[4].Trim();
                            string productDot = array[5].Trim();
                            string oldClose = array[6].Trim();
                            string currencyNo = array[7].Trim();
                            string currencyName = array[8].Trim();
                            string month = array[9].Trim();
                            string TabIndex = array[10].Trim();
                            #endregion
                            // Only rows whose tab index equals the owner's TabIndexFlag belong to
                            // the list being edited. Rows of other tabs stay in the file, and
                            // ReadSaveFileHeYue merges them back on save.
                            if (mainWin.TabIndexFlag != Utils.PaseInt(TabIndex))
                                continue;

                            HeYueInfo tmp = new HeYueInfo() { jiaoyisuo_code = jiaoyisuo_code, jiaoyisuo_name = jiaoyisuo_name, name = name, code = code, minPriceChange = minPriceChange, productType = productType, productDot = productDot, oldClose = oldClose, currencyNo = currencyNo, currencyName = currencyName, FTradeMonth = month };
                            // The collection is bound to a grid, so each Add is marshalled to the
                            // UI thread.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                heyueSelectedDataCollection.Add(tmp);
                            }));
                        }
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // Blank separator rows have no code. For each one whose exchange code
                            // matches a known exchange, the exchange combo moves to that exchange,
                            // so the last such row wins; if startedFlag is already true, this also
                            // reloads the left list.
                            if (heyueSelectedDataCollection.Count > 0)
                            {
                                for (int i = 0; i < heyueSelectedDataCollection.Count; i++)
                                {
                                    if (Utils.isNull(heyueSelectedDataCollection[i].code))
                                    {
                                        for (int j = 0; j < jiaoyisuoDataCollection.Count; j++)
                                        {
                                            if (jiaoyisuoDataCollection[j].code == heyueSelectedDataCollection[i].jiaoyisuo_code)
                                            {
                                                comboBox_JiaoYiSuo.SelectedIndex = j;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a row with too few fields, is logged through the owner's
                // exception log, and the rows added so far remain.
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
            }
        }
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {

        }


        //保存数据
        private void updateData(int index)
        {
            // Builds the whole file in memory: the header, then the current tab's rows stamped
            // with index, then the other tabs' rows with their own TabIndex.
            List<string> allInfo = new List<string>();
            //保存合约应该是交易所 合约名称 合约代码 最小变动价位 填入代码 合约类型 填入汉字   由于这里后面暂时代码部分用不到需要填入新的数据
            allInfo.Add("交易所代码,合约名称,合约代码,最小价格变动数,商品类型，点数,昨结算,货币编号,货币名称,合约年月");
            for (int i = 0; i < heyueSelectedDataCollection.Count; i++)
            {
                HeYueInfo model = heyueSelectedDataCollection[i];
                string info = "";
                // The field order must match the array indexes read by LoadHeYueSelectedData and
                // ReadSaveFileHeYue. Blank rows are written too, which keeps their position in the
                // list.
                info += Utils.nvl(model.jiaoyisuo_code) + ","
                    + Utils.nvl(model.name) + ","
                    + Utils.nvl(model.code) + ","
                    + Utils.nvl(model.minPriceChange) + ","
                    + Utils.nvl(model.productType) + ","
                    + Utils.nvl(model.productDot) + ","
                    + Utils.nvl(model.oldClose) + ","
                    + Utils.nvl(model.currencyNo) + ","
                    + Utils.nvl(model.currencyName) + ","
                    + Utils.nvl(model.FTradeMonth) + ","
                    + index.ToString();

                allInfo.Add(info);
            }

            // This must run before the File.Delete below, because it reads the other tabs' rows
            // from the file being replaced. It can throw, which ends the save before anything is
            // deleted.
            this.ReadSaveFileHeYue();

            for (int i = 0; i < saveFileCollection.Count; i++)
            {
                HeYueInfo model = saveFileCollection[i];
                string info = "";
                info +=
                    Utils.nvl(model.jiaoyisuo_code) + ","
                    + Utils.nvl(model.name) + ","
                    + Utils.nvl(model.code) + ","
                    + Utils.nvl(model.minPriceChange) + ","
                    + Utils.nvl(model.productType) + ","
                    + Utils.nvl(model.productDot) + ","
                    + Utils.nvl(model.oldClose) + ","
                    + Utils.nvl(model.currencyNo) + ","
                    + Utils.nvl(model.currencyName) + ","
                    + Utils.nvl(model.FTradeMonth) + ","
                    + Utils.nvl(model.TabIndex.ToString());
                allInfo.Add(info);
            }

            // Example: the file holds A for tab 0 and B for tab 1. Saving tab 1 with C writes the
            // header, C with 1, then A with 0, and B is dropped.
            System.IO.File.Delete(HeYueSelectedListFile);
            System.IO.Stream stream = new System.IO.FileStream(HeYueSelectedListFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(stream, Encoding.Default);
            for (int i = 0; i < allInfo.Count; i++)
            {
                // Line breaks inside fields are stripped so each record stays on one line for
                // readers that split on '\n'.
                sw.Write(allInfo[i].Replace("\r\n", "").Replace("\r", "").Replace("\n", ""));
                sw.Write("\n");
            }
            sw.Flush();
            sw.Close();
        }

        private delegate void setExchangeDataDelegate();
        private delegate void setHeyueDataDelegate();

        private void button_Add_Click(object sender, RoutedEventArgs e)
        {
            // Needs a selected row in the left grid.
            if (dataGrid_HeyueList.SelectedIndex < 0)
                return;
            HeYueInfo hy = dataGrid_HeyueList.SelectedItem as HeYueInfo;
            // A contract counts as a duplicate when both its code and its exchange code match;
            // duplicates are ignored without a message.
            HeYueInfo model = heyueSelectedDataCollection.FirstOrDefault(p => p.code == hy.code && p.jiaoyisuo_code == hy.jiaoyisuo_code);
            if (model == null)
            {
                int number = 0;
                // Blank rows are not counted. The limit check sits inside the loop, so it trips
                // once the running count of coded rows reaches maxSelectConstractNum (20000), and
                // an empty list is never blocked.
                for (int i = 0; i < heyueSelectedDataCollection.Count; i++)
                {
                    if (!Utils.isNull(heyueSelectedDataCollection[i].code))
                    {
                        number++;
                    }
                    if (number >= maxSelectConstractNum)
                    {
                        System.Windows.MessageBox.Show("一个行情列表最多只能选择" + maxSelectConstractNum + "个合约！");
                        return;
                    }
                }

                heyueSelectedDataCollection.Add(hy);
                int selectedIndex = dataGrid_HeyueSelectedList.SelectedIndex;
                // Setting ItemsSource to null and back forces the grid to rebuild its rows, after
                // which the saved index is restored.
                dataGrid_HeyueSelectedList.ItemsSource = null;
                dataGrid_HeyueSelectedList.ItemsSource = heyueSelectedDataCollection;
                dataGrid_HeyueSelectedList.SelectedIndex = selectedIndex;
                changedFlag = true;
            }
        }

        private void button_Del_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid_HeyueSelectedList.SelectedIndex < 0)
                return;
            HeYueInfo hy = dataGrid_HeyueSelectedList.SelectedItem as HeYueInfo;
            int selectedIndex = dataGrid_HeyueSelectedList.SelectedIndex;
            heyueSelectedDataCollection.Remove(hy);
            // Reassigning the same collection and then calling Items.Refresh redraws the grid.
            dataGrid_HeyueSelectedList.ItemsSource = heyueSelectedDataCollection;
            dataGrid_HeyueSelectedList.Items.Refresh();
            // After removal, the same index stays selected when another row follows it; otherwise
            // the new last row is selected. Example: five rows and index 2 deleted gives Count 4
            // and 3 > 2, so index 2 (the former index 3) is selected. Deleting the only row sets
            // -1 and skips SelectedItem.
            if (heyueSelectedDataCollection.Count - 1 > selectedIndex)
            {

                dataGrid_HeyueSelectedList.SelectedIndex = selectedIndex;
                dataGrid_HeyueSelectedList.SelectedItem = heyueSelectedDataCollection[selectedIndex];
            }
            else
            {
                dataGrid_HeyueSelectedList.SelectedIndex = heyueSelectedDataCollection.Count - 1;
                if (dataGrid_HeyueSelectedList.SelectedIndex >= 0)
                {
                    dataGrid_HeyueSelectedList.SelectedItem = heyueSelectedDataCollection[heyueSelectedDataCollection.Count - 1];
                }
            }
            changedFlag = true;
        }

        private void button_AddAll_Click(object sender, RoutedEventArgs e)
        {
            int count = 0;
            // Scans the full contract list rather than the paged view, so every contract of the
            // chosen exchange is added regardless of the type and month filters.
            for (int i = 0; i < jiaoyisuoTotalHeyueDataCollection.Count; i++)
            {
                HeYueInfo hy = jiaoyisuoTotalHeyueDataCollection[i];
                // SelectedItem is cast with as, so with no exchange selected the cast gives null
                // and reading code throws.
                if (hy.jiaoyisuo_code != (comboBox_JiaoYiSuo.SelectedItem as JiaoYiSuoInfo).code)
                    continue;
                HeYueInfo model = heyueSelectedDataCollection.FirstOrDefault(p => p.code == hy.code && p.jiaoyisuo_code == hy.jiaoyisuo_code);
                if (model == null)
                {
                    int number = 0;
                    for (int j = 0; j < heyueSelectedDataCollection.Count; j++)
                    {
                        if (!Utils.isNull(heyueSelectedDataCollection[j].code))
                        {
                            number++;
                        }
                        // On reaching the limit, the rows added so far are kept, the grid is
                        // refreshed before the message, and the method returns.
                        if (number >= maxSelectConstractNum)
                        {
                            int selectedIndex = dataGrid_HeyueSelectedList.SelectedIndex;
                            dataGrid_HeyueSelectedList.ItemsSource = null;
                            dataGrid_HeyueSelectedList.ItemsSource = heyueSelectedDataCollection;
                            dataGrid_HeyueSelectedList.SelectedIndex = selectedIndex;
                            System.Windows.MessageBox.Show("一个行情列表最多只能选择" + maxSelectConstractNum + "个合约！");
                            return;
                        }
                    }
                    count++;
                    changedFlag = true;
                    heyueSelectedDataCollection.Add(hy);
                }
            }
            // The grid is refreshed once after the whole scan rather than after each add.
            int selectedIndex1 = dataGrid_HeyueSelectedList.SelectedIndex;
            dataGrid_HeyueSelectedList.ItemsSource = null;
            dataGrid_HeyueSelectedList.ItemsSource = heyueSelectedDataCollection;
            dataGrid_HeyueSelectedList.SelectedIndex = selectedIndex1;

        }

        private void button_DelAll_Click(object sender, RoutedEventArgs e)
        {
            // A new empty collection replaces the old one instead of clearing it. The grid stays
            // unbound until an add, delete, move or blank-row action assigns ItemsSource to the
            // new collection.
            heyueSelectedDataCollection = new ObservableCollection<HeYueInfo>();
            dataGrid_HeyueSelectedList.ItemsSource = null;
            changedFlag = true;
        }

        private void button_Move_Up_Click(object sender, RoutedEventArgs e)
        {
            // Index 0 has nothing above it. The item is swapped with its neighbour through the
            // indexer, then the grid is rebound and the moved item reselected.
            if (dataGrid_HeyueSelectedList.SelectedIndex > 0)
            {
                HeYueInfo hy = dataGrid_HeyueSelectedList.SelectedItem as HeYueInfo;
                int selectedIndex = dataGrid_HeyueSelectedList.SelectedIndex;
                heyueSelectedDataCollection[selectedIndex] = heyueSelectedDataCollection[selectedIndex - 1];
                heyueSelectedDataCollection[selectedIndex - 1] = hy;
                dataGrid_HeyueSelectedList.ItemsSource = null;
                dataGrid_HeyueSelectedList.ItemsSource = heyueSelectedDataCollection;

                dataGrid_HeyueSelectedList.SelectedIndex = selectedIndex - 1;
                dataGrid_HeyueSelectedList.SelectedItem = hy;
                changedFlag = true;
            }
        }

        private void button_Move_Down_Click(object sender, RoutedEventArgs e)
        {
            // The last row cannot move down, and -1 (no selection) is excluded as well.
            if (dataGrid_HeyueSelectedList.SelectedIndex >= 0
                && dataGrid_HeyueSelectedList.SelectedIndex < heyueSelectedDataCollection.Count - 1)
            {
                HeYueInfo hy = dataGrid_HeyueSelectedList.SelectedItem as HeYueInfo;
                int selectedIndex = dataGrid_HeyueSelectedList.SelectedIndex;
                heyueSelectedDataCollection[selectedIndex] = heyueSelectedDataCollection[selectedIndex + 1];
                heyueSelectedDataCollection[selectedIndex + 1] = hy;
                dataGrid_HeyueSelectedList.ItemsSource = null;
                dataGrid_HeyueSelectedList.ItemsSource = heyueSelectedDataCollection;
                dataGrid_HeyueSelectedList.SelectedIndex = selectedIndex + 1;
                dataGrid_HeyueSelectedList.SelectedItem = hy;
                changedFlag = true;
            }
        }

        private void button_Confirm_Click(object sender, RoutedEventArgs e)
        {
            // With changes, the dialog saves first, and on success the user may choose to stay
            // open. changedFlag stays set after the save, so a later close prompts again unless
            // saveFlag has been cleared.
            if (changedFlag)
            {
                if (this.saveData())
                {
                    if (System.Windows.Forms.MessageBox.Show("保存成功，是否关闭本窗口？", "保存成功退出确认", System.Windows.Forms.MessageBoxButtons.YesNo).Equals(System.Windows.Forms.DialogResult.Yes))
                    {
                        // Clearing saveFlag before Close keeps Window_Closing from prompting
                        // again.
                        saveFlag = false;
                        this.Close();
                    }
                }
            }
            else
            {
                saveFlag = false;
                Close();
            }
        }

        private bool saveData()
        {
            MainWindow a = (MainWindow)this.Owner;
            // The owner's TabIndexFlag becomes the tab number written on every current row.
            int index = a.TabIndexFlag;
            try
            {
                updateData(index);
            }
            catch (Exception)
            {
                // Any exception from reading or writing the file is reported as a failed save, and
                // the selection in memory is kept.
                System.Windows.MessageBox.Show("保存失败！");
                return false;
            }
            // Set only on success, so Window_Closing refreshes the main window.
            needReloadMarketDataFlag = true;
            return true;
        }

        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (changedFlag)
            {
                // Yes saves and closes, though a failed save keeps the window open. No closes and
                // discards the edits, and Cancel keeps the window open.
                System.Windows.Forms.DialogResult dlgRes = System.Windows.Forms.MessageBox.Show("数据有改动，是否保存？", "保存确认", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
                if (dlgRes.Equals(System.Windows.Forms.DialogResult.Yes))
                {
                    if (!this.saveData())
                    {
                        return;
                    }
                }
                else if (dlgRes.Equals(System.Windows.Forms.DialogResult.Cancel))
                {
                    return;
                }
            }
            saveFlag = false;
            this.Close();
        }

        private void button_AddSpaceLine_Click(object sender, RoutedEventArgs e)
        {
            // Inserts a blank HeYueInfo above the selected row, or at the top when nothing is
            // selected. Blank rows have no code, so the limit count skips them, and they are saved
            // with the rest.
            int index = 0;
            if (this.dataGrid_HeyueSelectedList.SelectedIndex >= 0)
            {
                index = dataGrid_HeyueSelectedList.SelectedIndex;
            }
            HeYueInfo model = new HeYueInfo();
            heyueSelectedDataCollection.Insert(index, model);
            // The grid's selection is captured after the insert and restored after ItemsSource is
            // reassigned.
            int selectedIndex = dataGrid_HeyueSelectedList.SelectedIndex;
            object selectedItem = dataGrid_HeyueSelectedList.SelectedItem;
            dataGrid_HeyueSelectedList.ItemsSource = heyueSelectedDataCollection;
            dataGrid_HeyueSelectedList.SelectedIndex = selectedIndex;
            dataGrid_HeyueSelectedList.SelectedItem = selectedItem;
            changedFlag = true;
        }

        private void comboBox_JiaoYiSuo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (startedFlag)
            {
                // Resets paging and rebuilds the first page; ignored while Window_Loaded is still
                // running.
                count = 0;
                setHeyueData();
            }
        }

        private void comboBox_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (startedFlag)
            {
                // Same reset and rebuild as the exchange combo, so the new type filter starts from
                // the first contract.
                count = 0;
                setHeyueData();
            }
        }

        private void comboBox_Month_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (startedFlag)
            {
                // Same reset and rebuild as the exchange combo, so the new month filter starts
                // from the first contract.
                count = 0;
                setHeyueData();
            }
        }

        private void ReadSaveFileHeYue()
        {
            string fileNameStr = HeYueSelectedListFile;
            // ConfirmFileAndModify is applied to the path every time here, whereas
            // LoadHeYueSelectedData applies it only when the file is missing.
            fileNameStr = CommonFunction.CommonFunction.ConfirmFileAndModify(fileNameStr);
            try
            {
                using (System.IO.Stream stream = new System.IO.FileStream(fileNameStr, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(stream, Encoding.GetEncoding("GB2312")))
                    {
                        // Cleared only once the file is open; if opening fails, the earlier
                        // contents remain.
                        saveFileCollection.Clear();
                        string[] lines = reader.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                        MainWindow Main = Owner as MainWindow;

                        for (int i = 1; i < lines.Length; i++)
                        {
                            string line = lines[i];
                            string[] array = line.Split(new char[] { ',' });

                            #region 保存的数据
                            string jiaoyisuo_code = array[0].Trim();
                            /////////////////////////
                            string jiaoyisuo_name = "";
                            // Exchange names are resolved directly on the calling thread, since
                            // saving runs from UI handlers.
                            for (int j = 0; j < jiaoyisuoDataCollection.Count; j++)
                            {
                                if (Utils.nvl(jiaoyisuo_code).Equals(jiaoyisuoDataCollection[j].code))
                                {
                                    jiaoyisuo_name = jiaoyisuoDataCollection[j].name;
                                    break;
                                }
                            }
                            ////////////////////////

                            string name = array[1].Trim();
                            string code = array[2].Trim();
                            string minPriceChange = array[3].Trim();
                            string productType = array[4].Trim();
                            string productDot = array[5].Trim();
                            string oldClose = array[6].Trim();
                            string currencyNo = array[7].Trim();
                            string currencyName = array[8].Trim();
                            string month = array[9].Trim();
                            string TabIndex = array[10].Trim();

                            #endregion
                            // The inverse of LoadHeYueSelectedData's filter: rows of the current
                            // tab are skipped because updateData writes them from
                            // heyueSelectedDataCollection.
                            if (Main.TabIndexFlag == Utils.PaseInt(TabIndex))
                                continue;
                            // TabIndex is kept so updateData can write each row back under its own
                            // tab.
                            HeYueInfo tmp = new HeYueInfo() { jiaoyisuo_code = jiaoyisuo_code, jiaoyisuo_name = jiaoyisuo_name, name = name, code = code, minPriceChange = minPriceChange, productType = productType, productDot = productDot, oldClose = oldClose, currencyNo = currencyNo, currencyName = currencyName, FTradeMonth = month, TabIndex = Utils.PaseInt(TabIndex) };
                            saveFileCollection.Add(tmp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                (Owner as MainWindow).exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
                // The error is logged and rethrown only when the selection file exists. With a
                // missing file, the save goes on with whatever saveFileCollection holds.
                if (System.IO.File.Exists(HeYueSelectedListFile))
                    throw;
            }
        }

        private void dataGrid_HeyueSelectedList_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Any size change of the selected grid marks the list as changed.
            changedFlag = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MainWindow Main = (MainWindow)this.Owner;

            // Prompts only for changes that Confirm or Cancel have not already handled, since
            // those clear saveFlag. A failed save cancels the close.
            if (changedFlag && saveFlag)
            {
                if (System.Windows.Forms.MessageBox.Show("数据有改动，是否保存？", "保存确认", System.Windows.Forms.MessageBoxButtons.YesNo).Equals(System.Windows.Forms.DialogResult.Yes))
                {
                    if (!this.saveData())
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            // After any successful save in this session, the owner rebuilds its market display and
            // reloads data for the grid whose tabIndex equals the current TabIndexFlag. If no grid
            // entry matches, only that reload is skipped.
            if (needReloadMarketDataFlag)
            {
                Main.initMarketDataDisplay();
                DataGridInfo targetDataGridInfo = Main.hangqingInfoList.FirstOrDefault(p => p.tabIndex == Main.TabIndexFlag);
                if (targetDataGridInfo != null)
                {
                    Main.initNeedFreshedHangQingData(targetDataGridInfo);
                }
            }
            Main.Focus();


        }

        /// <summary>
        /// 合约列表双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridRow_HeYueList_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // CurrentItem, the row of the grid's current cell, is used rather than
                // SelectedItem.
                HeYueInfo focusedObject = this.dataGrid_HeyueList.CurrentItem as HeYueInfo;
                if (focusedObject != null)
                {
                    // Duplicates are detected by code alone, whereas button_Add_Click also
                    // compares the exchange code; the same limit check and grid refresh follow.
                    HeYueInfo model = heyueSelectedDataCollection.FirstOrDefault(p => p.code == focusedObject.code);
                    if (model == null)
                    {
                        int number = 0;
                        for (int i = 0; i < heyueSelectedDataCollection.Count; i++)
                        {
                            if (!Utils.isNull(heyueSelectedDataCollection[i].code))
                            {
                                number++;
                            }
                            if (number >= maxSelectConstractNum)
                            {
                                System.Windows.MessageBox.Show("一个行情列表最多只能选择" + maxSelectConstractNum + "个合约！");
                                return;
                            }
                        }

                        heyueSelectedDataCollection.Add(focusedObject);
                        int selectedIndex = dataGrid_HeyueSelectedList.SelectedIndex;
                        dataGrid_HeyueSelectedList.ItemsSource = null;
                        dataGrid_HeyueSelectedList.ItemsSource = heyueSelectedDataCollection;
                        dataGrid_HeyueSelectedList.SelectedIndex = selectedIndex;
                        changedFlag = true;
                    }
                }

            }
            catch (Exception sExp)
            {
                // Failures are logged to the owner's exception log under this handler's name.
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, sExp.ToString(), "DataGridRow_HeYueList_MouseDoubleClick");
            }
        }

        /// <summary>
        /// 已选合约双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridRow_HeYueSelectedList_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                HeYueInfo focusedObject = this.dataGrid_HeyueSelectedList.CurrentItem as HeYueInfo;
                if (focusedObject != null)
                {
                    // Removes the current row without rebinding, relying on the bound
                    // ObservableCollection to update the grid.
                    heyueSelectedDataCollection.Remove(focusedObject);
                    changedFlag = true;
                }

            }
            catch (Exception sExp)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, sExp.ToString(), "DataGridRow_HeYueList_MouseDoubleClick");
            }
        }
    }
}
