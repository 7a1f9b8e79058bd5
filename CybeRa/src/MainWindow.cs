/*
 * Builds the trading window's market quote tabs and data-grid bindings, triggers price-conditioned
 * orders, and keeps the trade connection alive with heartbeats. Startup runs initDataGridColumns
 * and loadMarketDataDisplay, which reads display flags from the ini files, creates one
 * DataGridInfo per plate entry and selects the configured exchange tab. loadMarketDataDisplay then
 * starts background threads that connect to the market servers. The per-exchange loaders share the
 * single quote grid, StockDataList, fenggeInfo and hangqingInfoList, so each call redraws that
 * grid for one exchange. Condition orders in conditionOrderList are checked against incoming
 * prices, removed from the list when they fire, sent through do_XiaDan and recorded in
 * triggeredOrderList.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace CybeRa {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        #region   加载并绑定获取的数据
        /// <summary>
    /// 加载并绑定LME交易市场数据
    /// </summary>
    public void loadMarketDataDisplay_LME()
    {
        // Every per-exchange loader follows the same steps: find the tab whose header is the
        // exchange code, read its Tag as the grid index, then redraw the shared quote grid for
        // that exchange.
        try
        {
            TabItem tabitem = findMarketTabItemByHeader("LME");
            // A missing tab means this exchange is not shown, so the method returns without
            // touching the grid or reporting anything.
            if (null == tabitem)
            {
                return;
            }
          
            // Tag must be set on the tab; a null Tag throws here and ends up in the catch below,
            // so the grid is left as it was.
            int index = common.Utils.PaseInt(tabitem.Tag.ToString());           
            // The empty string and the shared collections are passed the same way in every loader;
            // only the index and the exchange code differ between them.
            initMarketDataDisplay(
                index,          
                dataGrid_HangQing,
                "LME",
                StockDataList,
                "",
                fenggeInfo,
                hangqingInfoList);
        }
        catch (Exception lme)
        {
            // The exception is handed to ZDException with this method's name and is not rethrown,
            // so callers never see the failure.
            new CommonClassLib.ZDException(lme, this.modalName, this.className, "loadMarketDataDisplay_LME", CommonClassLib.LogLevel.SYSTEMERROR, this.exceptionMsgLog);
        }
    }
    /// <summary>
    /// 加载并绑定KRX交易市场数据
    /// </summary>
    public void loadMarketDataDisplay_KRX()
    {
        // Same steps as the LME loader, with the header and exchange code "KRX".
        try
        {
            TabItem tabitem = findMarketTabItemByHeader("KRX");
            if (null == tabitem)
            {
                return;
            }
            int index = common.Utils.PaseInt(tabitem.Tag.ToString());
            initMarketDataDisplay(
                index,
                dataGrid_HangQing,
                "KRX",
                StockDataList,
                "",
                fenggeInfo,
                hangqingInfoList);
          
        }
        catch (Exception krx)
        {
            // Failures are logged under this method's name and swallowed.
            new CommonClassLib.ZDException(krx, this.modalName, this.className, "loadMarketDataDisplay_KRX", CommonClassLib.LogLevel.SYSTEMERROR, this.exceptionMsgLog);
        }
    }
    /// <summary>
    /// 加载并绑定BMD交易市场数据
    /// </summary>
    public void loadMarketDataDisplay_BMD()
    {
        // Same steps as the LME loader, with the header and exchange code "BMD".
        try
        {
            TabItem tabitem = findMarketTabItemByHeader("BMD");
            if (null == tabitem)
            {
                return;
            }
            int index = common.Utils.PaseInt(tabitem.Tag.ToString());
            initMarketDataDisplay(
                index,
                dataGrid_HangQing,
                "BMD",
                StockDataList,
                "",
                fenggeInfo,
                hangqingInfoList);
            
        }
        catch (Exception bmd)
        {
            new CommonClassLib.ZDException(bmd, this.modalName, this.className, "loadMarketDataDisplay_BMD", CommonClassLib.LogLevel.SYSTEMERROR, this.exceptionMsgLog);
        }
    }
    /// <summary>
    /// 加载并绑定CBOE交易市场数据
    /// </summary>
    public void loadMarketDataDisplay_CBOE()
    {
        // Same steps as the LME loader, with the header and exchange code "CBOE".
        try
        {
            TabItem tabitem = findMarketTabItemByHeader("CBOE");
            if (null == tabitem)
            {
                return;
            }
            int index = common.Utils.PaseInt(tabitem.Tag.ToString());
            initMarketDataDisplay(
                index,
                dataGrid_HangQing,
                "CBOE",
                StockDataList,
                "",
                fenggeInfo,
                hangqingInfoList);
           
        }
        catch (Exception bmd)
        {
            new CommonClassLib.ZDException(bmd, this.modalName, this.className, "loadMarketDataDisplay_CBOE", CommonClassLib.LogLevel.SYSTEMERROR, this.exceptionMsgLog);
        }
    }
    /// <summary>
    /// 加载并绑定DME交易市场数据
    /// </summary>
    public void loadMarketDataDisplay_DME()
    {
        // Same steps as the LME loader, with the header and exchange code "DME".
        try
        {
            TabItem tabitem = findMarketTabItemByHeader("DME");
            if (null == tabitem)
            {
                return;
            }
            int index = common.Utils.PaseInt(tabitem.Tag.ToString());
            initMarketDataDisplay(
                index,
                dataGrid_HangQing,
                "DME",
                StockDataList,
                "",
                fenggeInfo,
                hangqingInfoList);
           
        }
        catch (Exception dme)
        {
            new CommonClassLib.ZDException(dme, this.modalName, this.className, "loadMarketDataDisplay_DME", CommonClassLib.LogLevel.SYSTEMERROR, this.exceptionMsgLog);
        }
    }
    /// <summary>
    /// 加载并绑定DGCX交易市场数据
    /// </summary>
    public void loadMarketDataDisplay_DGCX()
    {
        // Same steps as the LME loader, with the header and exchange code "DGCX".
        try
        {
            TabItem tabitem = findMarketTabItemByHeader("DGCX");
            if (null == tabitem)
            {
                return;
            }
            int index = common.Utils.PaseInt(tabitem.Tag.ToString());
            initMarketDataDisplay(
                index,
                dataGrid_HangQing,
                "DGCX",
                StockDataList,
                "",
                fenggeInfo,
                hangqingInfoList);
           
        }
        catch (Exception bmd)
        {
            new CommonClassLib.ZDException(bmd, this.modalName, this.className, "loadMarketDataDisplay_DGCX", CommonClassLib.LogLevel.SYSTEMERROR, this.exceptionMsgLog);
        }
    }
    /// <summary>
    /// 加载并绑定SFE交易市场数据
    /// </summary>
    public void loadMarketDataDisplay_SFE()
    {
        // Same steps as the LME loader, with the header and exchange code "SFE".
        try
        {
            TabItem tabitem = findMarketTabItemByHeader("SFE");
            if (null == tabitem)
            {
                return;
            }
            int index = common.Utils.PaseInt(tabitem.Tag.ToString());
            initMarketDataDisplay(
                index,
                dataGrid_HangQing,
                "SFE",
                StockDataList,
                "",
                fenggeInfo,
                hangqingInfoList);
           
        }
        catch (Exception bmd)
        {
            new CommonClassLib.ZDException(bmd, this.modalName, this.className, "loadMarketDataDisplay_SFE", CommonClassLib.LogLevel.SYSTEMERROR, this.exceptionMsgLog);
        }
    }
    /// <summary>
    /// 加载并绑定TFEX交易市场数据
    /// </summary>
    public void loadMarketDataDisplay_TFEX()
    {
        // Same steps as the LME loader, with the header and exchange code "TFEX".
        try
        {
            TabItem tabitem = findMarketTabItemByHeader("TFEX");
            if (null == tabitem)
            {
                return;
            }
            int index = common.Utils.PaseInt(tabitem.Tag.ToString());
            initMarketDataDisplay(
                index,
                dataGrid_HangQing,
                "TFEX",
                StockDataList,
                "",
                fenggeInfo,
                hangqingInfoList);
           
        }
        catch (Exception tfex)
        {
            new CommonClassLib.ZDException(tfex, this.modalName, this.className, "loadMarketDataDisplay_TFEX", CommonClassLib.LogLevel.SYSTEMERROR, this.exceptionMsgLog);
        }
    }
    /// <summary>
    /// 初始加载数据网格
    /// </summary>
    public void initDataGridColumns()
    {
        // All ColumnDisplay calls run first and the matching OrderAndWidth calls follow, so each
        // grid has its columns defined before they are ordered and sized. A new grid needs both
        // calls, placed in the same two groups.
        try
        {
            //k*这块在界面初始化的时候，调用初始化数据
            //加载行情列设置
            DataGrid_HangQing_ColumnDisplay();
            DataGrid_WeiTuo_ColumnDisplay();
            DataGrid_ZiJin_ColumnDisplay();
            DataGrid_GuaDan_ColumnDisplay();
            DataGrid_ChiCang_ColumnDisplay();
            DataGrid_ChiCang_Detail_ColumnDisplay();
            DataGrid_ChiCang_YingSunSet_ColumnDisplay();
            DataGrid_TiaoJian_ColumnDisplay();
            DataGrid_ChengJiao_ColumnDisplay();
            DataGrid_ChengJiao_Sub_ColumnDisplay();
            DataGrid_ChengJiao_Detail_ColumnDisplay();
            DataGrid_ChengJiao_Self_ColumnDisplay();
            DataGrid_ChengJiao_TiaoQi_ColumnDisplay();
            DataGrid_HangQing_ColumnDisplayOrderAndWidth();//调用这个方法加载到定义的列中
            DataGrid_WeiTuo_ColumnDisplayOrderAndWidth();
            DataGrid_ZiJin_ColumnDisplayOrderAndWidth();
            DataGrid_GuaDan_ColumnDisplayOrderAndWidth();
            DataGrid_ChiCang_ColumnDisplayOrderAndWidth();
            DataGrid_ChiCang_Detail_ColumnDisplayOrderAndWidth();
            DataGrid_ChiCang_YingSunSet_ColumnDisplayOrderAndWidth();
            DataGrid_TiaoJian_ColumnDisplayOrderAndWidth();
            DataGrid_ChengJiao_ColumnDisplayOrderAndWidth();
            DataGrid_ChengJiao_SubTotal_ColumnDisplayOrderAndWidth();
            DataGrid_ChengJiao_Detail_ColumnDisplayOrderAndWidth();
            DataGrid_ChengJiao_Self_ColumnDisplayOrderAndWidth();
            DataGrid_ChengJiao_TiaoQi_ColumnDisplayOrderAndWidth();
            // The inner funds and positions grids are set up only when canTradeInnerFlag is on.
            // Their column calls follow the same define-then-order pattern.
            if (canTradeInnerFlag)
            {
                DataGrid_ZiJinInner_ColumnDisplay();
                DataGrid_ChiCangInner_ColumnDisplay();
                DataGrid_ZiJinInner_ColumnDisplayOrderAndWidth();
                DataGrid_ChiCangInner_ColumnDisplayOrderAndWidth();
            }

            int index = 0;
    // The last tab of the query tab control is styled as the current one. With no items the index
    // is -1, the exception goes to the catch, and the remaining tab setup is skipped.
    TabItem lastQueryItem = this.tabControl_ChaXun.Items[tabControl_ChaXun.Items.Count - 1] as TabItem;
            changeTabFontDisplay(lastQueryItem);

            // index is still 0 here, so the first trade tab and the first position tab get the
            // active font.
            TabItem lastQueryChengJiao = this.tabControl_ChengJiao.Items[index] as TabItem;
            changeTabChengJiaoFontDisplay(lastQueryChengJiao);

            changeTabChiChangFontDisplay(index);

            index = 0;//首位
            // The first quote tab is passed to changeHangqing so the window opens on a concrete
            // market view.
            TabItem tabitem = ((TabControl)this.tabControl_HangQing).Items[index] as TabItem;
            changeHangqing(tabitem);

        }
        catch (Exception exception)
        {
            new CommonClassLib.ZDException(exception, this.modalName, this.className, "initDataGridColumns", CommonClassLib.LogLevel.SYSTEMERROR, this.exceptionMsgLog);
        }
    }    
    #endregion
        /// <summary>
        /// 加载并绑定LME,CBOT,KRX,BMD,JVFZ行情数据
        /// </summary>
        public void loadMarketDataDisplay()
        {
            // Runs in a fixed order: apply ini display flags, add quote tabs for every plate, pick
            // the starting exchange, start the market connection threads, then notify loadDataWin.
            try
            {
                bool needShow = true;
                // Only the exact value "0" hides the five-level prices; any other value read from
                // the ini file leaves them shown.
                if (common.Utils.getIniValue("Set", "flag", showFiveConfig) == "0")
                {
                    needShow = false;
                }
                if (needShow)
                {
                    this.needShowFivePrice = true;
                    toolStripMenuItem_ShowFivePrice.Checked = true;
                }
                else
                {
                    this.needShowFivePrice = false;
                    toolStripMenuItem_ShowFivePrice.Checked = false;
                }

                showXiaDan(MenuItem_ShowXiadan);

                // needShowHide is a local set to true, so the hidden-price menu item is always
                // checked and needShowHidePrice is always on at load.
                bool needShowHide = true;
                if (needShowHide)
                {
                    this.toolStripMenuItem_ShowHidePrice.Checked = true;
                    this.needShowHidePrice = true;
                }

                //define the gridline of the the hand
                bool lineflag = true;
                // The ini key lineflag works like flag above: only "0" turns grid lines off.
                if (common.Utils.getIniValue("Set", "lineflag", showFiveConfig) == "0")
                {
                    lineflag = false;
                }
                if (!lineflag)
                {
                    // Lines are hidden by painting them in the grid's background brush colour, not
                    // by removing them.
                    this.dataGrid_HangQing.GridColor = brush_back_data_market;
                    this.needShowGridLine = false;
                    toolStripMenuItem_ShowGridLine.Checked = false;
                }
                else
                {
                    this.dataGrid_HangQing.GridColor = System.Drawing.Color.DarkRed;
                    this.needShowGridLine = true;
                    toolStripMenuItem_ShowGridLine.Checked = true;
                }

                // Finds the highest TabIndex among the existing quote tabs, so the tab indices
                // generated below continue after it and do not collide.
                int maxIndex = 0;
                foreach (Wpf.Controls.TabItem tab in ((TabControl)this.tabControl_HangQing).Items)
                {
                    int index = tab.TabIndex;
                    if (index > maxIndex)
                    {
                        maxIndex = index;
                    }

                }
                // Each plate/sub-plate pair in plateDataDic becomes one DataGridInfo with the next
                // index. Example: existing TabIndex values 0, 3 and 5 give maxIndex 5; a plate
                // with sub keys "NOSUB" and "A" then gets indices 6 and 7.
                foreach (KeyValuePair<string, Dictionary<string, List<CommonClassLib.PlateCommodityInfo>>> kvp in this.plateDataDic)
                {
                    Dictionary<string, List<CommonClassLib.PlateCommodityInfo>> warecodeInfoDic = kvp.Value;
                    foreach (KeyValuePair<string, List<CommonClassLib.PlateCommodityInfo>> subKvp in warecodeInfoDic)
                    {
                        // The "NOSUB" key means the plate has no sub-plate, so the plate name
                        // alone names the data. Any other key is joined to the plate name with
                        // secondDeli.
                        if (subKvp.Key == "NOSUB")
                        {
                            bean.DataGridInfo di = new CybeRa.bean.DataGridInfo(null, ++maxIndex);
                            di.main = this;
                            di.setDataByPlateName(this.StockDataList, kvp.Key);
                            hangqingInfoList.Add(di);
                        }
                        else
                        {
                            bean.DataGridInfo di = new CybeRa.bean.DataGridInfo(null, ++maxIndex);
                            di.main = this;
                            di.setDataByPlateName(this.StockDataList, kvp.Key + bean.DataGridInfo.secondDeli + subKvp.Key);
                            hangqingInfoList.Add(di);
                        }
                    }
                }

                // The user's saved exchange wins. Without one, the server default is tried, and
                // "自选一" is used when that is empty or matches no exchangeNo in hangqingInfoList. A
                // saved user value is not checked against the list.
                string exchange = common.Utils.getIniValue("Set", "exchange", showFiveConfig);
                if (common.Utils.isNull(exchange))
                {
                    exchange = common.Utils.getIniValue("ServerSet", "DefaultExchange", serversetConfig);
                    if (common.Utils.isNull(exchange) || hangqingInfoList.FirstOrDefault(p => p.exchangeNo == exchange) == null)
                    {
                        exchange = "自选一";
                    }
                }
                // "MarketType" selects the tab whose header text equals the MarketType tab's
                // header, by opening the dropdown and clicking the matching context menu entry.
                if (exchange == "MarketType")
                {
                    tabControl_HangQing.DropdownButton_Checked(null, null);
                    for (int n = 0; n < tabControl_HangQing._toggleButton.ContextMenu.Items.Count; n++)
                    {
                        object obj1 = tabControl_HangQing._toggleButton.ContextMenu.Items[n];

                        // Every context menu item must be a MenuItem whose Header is a TextBlock;
                        // otherwise this cast yields null, the outer catch ends the method, and
                        // the connection threads below are never started.
                        if (((obj1 as System.Windows.Controls.MenuItem).Header as System.Windows.Controls.TextBlock).Text == ((MarketType.Header as System.Windows.Controls.TextBlock).Text))
                        {
                            tabControl_HangQing.ContextMenuItem_Click(obj1, null);
                        }
                    }
                }
                else
                {
                    // gonext records whether an exchange tab was selected. When it stays false,
                    // the plate names in plateDataDic are tried next.
                    bool gonext = false;
                    for (int i = 0; i < hangqingInfoList.Count; i++)
                    {
                        if (hangqingInfoList[i].exchangeNo == exchange)
                        {
                            for (int n = 0; n < ((TabControl)this.tabControl_HangQing).Items.Count; n++)
                            {
                                // The matching DataGridInfo must also have a tab whose Tag parses
                                // to its tabIndex. If no such tab exists, the loop breaks with
                                // gonext still false.
                                if (common.Utils.PaseInt((((TabControl)this.tabControl_HangQing).Items[n] as TabItem).Tag.ToString()) == hangqingInfoList[i].tabIndex)
                                {
                                    // Opening the dropdown comes before the menu scan, so its
                                    // context menu holds the current tab list when the items are
                                    // searched.
                                    tabControl_HangQing.DropdownButton_Checked(null, null);
                                    for (int m = 0; m < tabControl_HangQing._toggleButton.ContextMenu.Items.Count; m++)
                                    {
                                        object obj1 = tabControl_HangQing._toggleButton.ContextMenu.Items[m];
                                        if (((obj1 as System.Windows.Controls.MenuItem).Header as System.Windows.Controls.TextBlock).Text == hangqingInfoList[i].exchangeNo)
                                        {
                                            tabControl_HangQing.ContextMenuItem_Click(obj1, null);
                                            gonext = true;
                                        }
                                    }
                                    break;
                                }
                            }
                            // Only the first hangqingInfoList entry with this exchangeNo is used.
                            break;
                        }
                    }
                    if (!gonext)
                    {
                        // Falls back to plate keys. An exact plate name opens that plate; a value
                        // starting with a plate name is matched against plate + secondDeli + sub
                        // key.
                        foreach (KeyValuePair<string, Dictionary<string, List<CommonClassLib.PlateCommodityInfo>>> kvp in plateDataDic)
                        {
                            if (kvp.Key == exchange)
                            {
                                MarketMenuItemDockPanel_Click(exchange);
                                gonext = true;
                                break;
                            }
                            else if (exchange.StartsWith(kvp.Key))
                            {
                                foreach (KeyValuePair<String, List<CommonClassLib.PlateCommodityInfo>> kvp1 in kvp.Value)
                                {
                                    if (kvp.Key + bean.DataGridInfo.secondDeli + kvp1.Key == exchange)
                                    {
                                        MarketMenuItemDockPanel_Click(exchange);
                                        gonext = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // The market server connection runs on a background thread so loading does not
                // block the UI, and as a background thread it does not keep the process alive
                // after the window closes.
                System.Threading.Thread t = new System.Threading.Thread(() => do_ConnectMarketServer());
                t.IsBackground = true;
                t.Start();

                //start option connection info
                if (canTradeOptionFlag && OptionMarketFlag)
                {
                    // The option market connection is started only when both canTradeOptionFlag
                    // and OptionMarketFlag are set.
                    System.Threading.Thread threadOption = new System.Threading.Thread(() => do_ConnectMarketServerOption());
                    threadOption.IsBackground = true;
                    threadOption.Start();
                }

                // loadDataCompleted is called right after the threads start, not after they
                // connect.
                if (loadDataWin != null)
                {
                    loadDataWin.loadDataCompleted();
                }
            }
            catch (Exception other)
            {
                // The log entry uses the name "loadMarketData", not this method's exact name.
                new CommonClassLib.ZDException(other, this.modalName, this.className, "loadMarketData", CommonClassLib.LogLevel.SYSTEMERROR, this.exceptionMsgLog);
            }
        }        
        /// <summary>
    /// 绑定数据
    /// </summary>
    private void bindData()
    {
        try
        {
            // Each grid takes its list object directly as ItemsSource. Whatever later fills these
            // lists is what the grids show.
            this.dataGrid_WeiTuo.ItemsSource = this.WeiTuoDataListDisplay;
            this.dataGrid_GuaDan.ItemsSource = this.GuaDanDataList;
            // ChengJiaoDetailDataListDisplay is bound here and again to dataGrid_ChengJiao_Detail,
            // so both grids read the same list.
            this.dataGrid_GuaDan_ChengJiao_Detail.ItemsSource = this.ChengJiaoDetailDataListDisplay;
            // ChiCangDataList backs both this grid and dataGrid_ChiCang.
            this.dataGrid_GuaDan_ChiCangTotal.ItemsSource = this.ChiCangDataList;
            this.dataGrid_ChiCang.ItemsSource = this.ChiCangDataList;
            this.dataGrid_ChiCang_Detail.ItemsSource = this.ChiCangDetailDataList;
            this.dataGrid_ChiCang_YingSunSet.ItemsSource = this.yingsunsetDataList;
            this.dataGrid_TiaoJian.ItemsSource = this.conditionDataList;
            this.dataGrid_ChengJiao.ItemsSource = this.ChengJiaoDataList;
            this.dataGrid_ChengJiao_SubTotal.ItemsSource = this.ChengJiaoSubDataList;
            this.dataGrid_ChengJiao_Detail.ItemsSource = this.ChengJiaoDetailDataListDisplay;
            this.dataGrid_ChengJiao_Self.ItemsSource = this.ChengJiaoSelfDataList;
            this.dataGrid_ChengJiao_TiaoQi.ItemsSource = this.TiaoqiDetailDataList;
        }
        catch (Exception unknow)
        {
            // A failure while binding is only logged. Grids after the failing assignment keep
            // their previous source.
            exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, "绑定数据时出错！" + unknow.TargetSite + unknow.Message + unknow.StackTrace + unknow.ToString());
        }
    }
    /// <summary>
    /// 重新加载盈损等设置
    /// </summary>
    public void reloadYingSunData()
    {
        try
        {
            // yingsunStartFlag is off while the profit/loss settings are replaced and back on only
            // after they have been pushed into the quote data. If loading throws, it stays off.
            this.yingsunStartFlag = false;
            // The path returned by ConfirmFileAndModify, not yingsunFile itself, is the file that
            // gets loaded.
            string dateFile = CommonFunction.CommonFunction.ConfirmFileAndModify(this.yingsunFile);
            this.yingsunDataCollection = common.Utils.LoadYingSunData(dateFile);
            // The new collection is assigned before it is applied to the quote rows, so
            // setYingSunDataToHangQing works on the reloaded data.
            this.setYingSunDataToHangQing();
            this.yingsunStartFlag = true;
        }
        catch (Exception unknow)
        {
            exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, unknow.TargetSite + unknow.Message + unknow.StackTrace + unknow.ToString());
        }
    }
    /// <summary>
    /// 加载交易服务器各种数据
    /// </summary>
    public void loadTradeData()
    {
        try
        {
            //record the begin time
            begintime = new TimeSpan(DateTime.Now.Ticks);
            // nextRequestCommandCode already holds ACCOUNTSEARCH when do_RequestLoadData is
            // called, and the account search is the first request of the load.
            nextRequestCommandCode = CommonClassLib.CommandCode.ACCOUNTSEARCH;
            this.do_RequestLoadData(CommonClassLib.CommandCode.ACCOUNTSEARCH,true);
        }
        catch (Exception unknow)
        {
            exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, unknow.TargetSite + unknow.Message + unknow.StackTrace + unknow.ToString());
        }
    }
    /// <summary>
    /// 加载行情各种数据
    /// </summary>
    public void loadMarketInitData()
    {
        try
        {
            // Calls the parameterless initMarketDataDisplay overload, unlike the per-exchange
            // loaders that pass a grid index and collections.
            this.initMarketDataDisplay();
        }
        catch (Exception unknow)
        {
            exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, unknow.TargetSite + unknow.Message + unknow.StackTrace + unknow.ToString());
        }
    }
    /// <summary>
    /// 播放成交提示音
    /// </summary>
    /// <param name="fileName">声音文件路径</param>
    public void playVoice(string fileName)
    {
        try
        {
            // A new SoundPlayer is made on each call. Load reads the file synchronously, so a
            // missing or unreadable file throws here and is only logged.
            System.Media.SoundPlayer p = new System.Media.SoundPlayer();
            p.SoundLocation = fileName;
            p.Load();
            // SoundPlayer.Play plays without waiting for the sound to finish, so this returns at
            // once.
            p.Play();
        }
        catch (Exception unknow)
        {
            exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, unknow.TargetSite + unknow.Message + unknow.StackTrace + unknow.ToString());
        }
    }
    /// <summary>
    /// 重置撤单状态
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void resetCancelStatus(object sender, EventArgs e)
    {
        // Clears cancel state that got no reply. Each of the two checks works only when its
        // timestamp differs from baseTime, and writes baseTime back after resetting, so baseTime
        // acts as the "nothing pending" marker.
        try
        {
            //2秒 第一次撤单超过2秒没有应答的话重置
            int seconds = 2;
            if (lastAutoCancelTime != baseTime)
            {
                TimeSpan currentTime = new TimeSpan(DateTime.Now.Ticks);
                // Duration makes the difference non-negative, and the cast drops fractions.
                // Example: 2.9 s becomes 2, which is not greater than 2, so at least 3 whole
                // seconds must pass before a reset.
                TimeSpan diffValue = currentTime.Subtract(this.lastAutoCancelTime).Duration();
                int diffOfSeconds = (int)diffValue.TotalSeconds;
                if (diffOfSeconds > seconds)
                {
                    lock (this.autoCancelList)
                    {
                        autoCancelList.Clear();
                    }
                    // Only the first order waiting behind the auto-cancel is sent, through
                    // do_XiaDan with both flags true. The rest of the waiting list is then
                    // cleared.
                    if (this.waitEndCancelOrderList.Count > 0)
                    {
                        WeiTuoInfo wt = this.waitEndCancelOrderList[0];
                        StockInfo stock = getStockInfoByCode(wt.code);
                        do_XiaDan(wt, stock, true, true, 0);
                    }
                    this.waitEndCancelFlag = false;
                    lock (this.waitEndCancelOrderList)
                    {
                        this.waitEndCancelOrderList.Clear();
                    }
                    this.lastAutoCancelTime = baseTime;
                }
            }

            // The cancel-all state uses the same 2-second rule but only clears its list and flag;
            // it sends no order.
            if (lastCancelAllTime != baseTime)
            {
                TimeSpan currentTime = new TimeSpan(DateTime.Now.Ticks);
                TimeSpan diffValue = currentTime.Subtract(this.lastCancelAllTime).Duration();
                int diffOfSeconds = (int)diffValue.TotalSeconds;
                if (diffOfSeconds > seconds)
                {
                    lock (this.cancelAllDataList)
                    {
                        cancelAllDataList.Clear();
                    }
                    this.waitEndCancelAllFlag = false;
                    this.lastCancelAllTime = baseTime;
                }
            }
        }
        catch (Exception e1)
        {
            exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e1.TargetSite + e1.Message + e1.StackTrace + e1.ToString(), "resetCancelStatus");
        }
    }
    /// <summary>
    /// 发送心跳信息
    /// </summary>
    private void sendHeartBitInfo()
    {
        // threadFlag is a local that nothing in the method changes, so the loop runs for the life
        // of the thread. Exceptions are logged inside the loop so one failure does not stop it.
        bool threadFlag = false;
        while (!threadFlag)
        {
            try
            {
                //通过网络是否正常连接来判断网络是否断开--关闭网线时会报异常
                if (!isNetworkAlive())
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        string cTitle = Title;
                        // The alert fires only while the title still says "网络连接正常". Replacing that
                        // text makes later passes skip it until the title is changed back.
                        if (cTitle.IndexOf("网络连接正常") >= 0)
                        {
                            cTitle = cTitle.Replace("网络连接正常", "网络连接已断开");
                            Title = cTitle;
                            updateWinTitle();

                            if (xiadanInfo.Normal_NetStatus_Alert_Method == "声音报警")
                            {
                                //声音提示
                                playVoice(alarmSoundFile);
                            }
                            NetworkAliveFlag = false;
                            // Dispatcher.Invoke waits for the UI call to finish, so this thread
                            // stays blocked until the user closes the message box.
                            System.Windows.Forms.MessageBox.Show("您的电脑网络已断开，请保证网络连接正常后重新登录或者重新连接！");
                            // Marking the front connection as failed stops heartbeats below until
                            // its status becomes OK again.
                            frontServerConnectionObj.connection_status = common.Constants.TRADE_NETSTATUS_FAIL;
                        }
                    }));
                }
                else
                {
                    //网络正常
                }


                // Heartbeats are sent only while the trade connection status equals
                // TRADE_NETSTATUS_OK.
                if (frontServerConnectionObj.connection_status.Equals(common.Constants.TRADE_NETSTATUS_OK))
                {
                    TimeSpan st = new TimeSpan(DateTime.Now.Ticks);
                    //计算差异
                    TimeSpan diff = st.Subtract(this.lastTime).Duration();
                    int second = (int)diff.TotalSeconds;
                    // A heartbeat is sent once more than heartStepSeconds whole seconds have
                    // passed since lastTime, otherwise the thread sleeps 5 s. With a 30 s step,
                    // the send can come up to about 5 s after the 30 s mark.
                    if (second > heartStepSeconds)
                    {
                        //连接正常情况下，超过心跳间隔发送一次心跳
                        this.sendHeartBitMessage();
                        // lastTime is reset after sending, so the next pass measures from this
                        // heartbeat and the next heartbeat follows a full interval later.
                        this.lastTime = new TimeSpan(DateTime.Now.Ticks);
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(5000);
                    }
                }
                else
                {
                    System.Threading.Thread.Sleep(5000);
                }
            }
            catch (Exception e1)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, e1.TargetSite + e1.Message + e1.StackTrace + e1.ToString(), "sendheartbitinfo");
            }
        }
    }
    #region   数据处理(条件单，盈损，黑名单，合约到期)
    /// <summary>
    /// 调条件单
    /// </summary>
    /// <param name="code">合约代码</param>
    /// <param name="currPrice">最新价</param>
    /// <param name="buyPrice">买价</param>
    /// <param name="salePrice">卖价</param>
    private void do_tiaojiandan(string code, string currPrice, string buyPrice, string salePrice)
    {
        // The list is scanned from the end, and the outer break means only the last order whose
        // code matches is evaluated on each call.
        try
        {
            if (conditionOrderList.Count > 0)
            {
                for (int i = conditionOrderList.Count - 1; i >= 0; i--)
                {
                    if (conditionOrderList[i].code.Equals(code))
                    {
                        // If any of the three prices is empty or zero, nothing is checked for this
                        // code on this call.
                        if ((common.Utils.isNull(currPrice) || common.Utils.PaseDecimal(currPrice) == 0)
                            || (common.Utils.isNull(buyPrice) || common.Utils.PaseDecimal(buyPrice) == 0)
                            || (common.Utils.isNull(salePrice) || common.Utils.PaseDecimal(salePrice) == 0))
                        {
                            break;
                        }
                        // An unknown trigger method leaves the compared value at "0".
                        string compareValue = "0";
                        if (conditionOrderList[i].triggerMethod.Equals("最新价"))
                        {
                            compareValue = currPrice;
                        }
                        else if (conditionOrderList[i].triggerMethod.Equals("对盘价"))
                        {
                            if (conditionOrderList[i].buySale.Equals(common.Constants.TRADE_BUYSALE_BUY))
                            {
                                compareValue = salePrice;
                            }
                            else
                            {
                                compareValue = buyPrice;
                            }
                        }
                        else if (conditionOrderList[i].triggerMethod.Equals("挂单价"))
                        {
                            if (conditionOrderList[i].buySale.Equals(common.Constants.TRADE_BUYSALE_BUY))
                            {
                                compareValue = buyPrice;
                            }
                            else
                            {
                                compareValue = salePrice;
                            }
                        }
                        // Example: a buy order with ">=" and trigger 100 under "对盘价" fires when
                        // salePrice is 101, since 101 >= 100. A condition other than ">=" or "<="
                        // never fires.
                        if (conditionOrderList[i].triggerCondition.Equals(">="))
                        {
                            if (common.Utils.PaseDecimal(compareValue) >= common.Utils.PaseDecimal(conditionOrderList[i].triggerPrice)
                                && common.Utils.isNull(conditionOrderList[i].triggerFlag) //需要没有触发过的
                                )
                            {
                                // triggerFlag is set to FLAG_ON before the order is sent, and an
                                // order with the flag already set never fires again.
                                conditionOrderList[i].triggerFlag = common.Constants.FLAG_ON;
                                
                                lock (conditionOrderList)
                                {
                                    // The clone is what gets sent and recorded, and the original
                                    // is removed from the condition list, so the fired order is no
                                    // longer scanned.
                                    WeiTuoInfo currWeituoInfo = this.cloneWeiTuoInfo(conditionOrderList[i]);
                                    conditionOrderList.Remove(conditionOrderList[i]);

                                    currWeituoInfo.status = common.Constants.TRADE_STATUS_YIQINGQIU;
                                    StockInfo stock = getStockInfoByCode(currWeituoInfo.code);
                                    // The clone is sent with status TRADE_STATUS_YIQINGQIU, using
                                    // the StockInfo found by its code.
                                    do_XiaDan(currWeituoInfo, stock, false, true, 0);
                                    lock(triggeredOrderList)
                                    {
                                       // triggeredOrderList gets the same clone that was sent to
                                       // do_XiaDan.
                                       triggeredOrderList.Add(currWeituoInfo);
                                    }
                                }
                                
                            }
                        }
                        else if (conditionOrderList[i].triggerCondition.Equals("<="))
                        {
                            // Same steps as the ">=" branch, with the price at or below the
                            // trigger price.
                            if (common.Utils.PaseDecimal(compareValue) <= common.Utils.PaseDecimal(conditionOrderList[i].triggerPrice)
                                && common.Utils.isNull(conditionOrderList[i].triggerFlag) //需要没有触发过的
                                )
                            {
                                conditionOrderList[i].triggerFlag = common.Constants.FLAG_ON;
                                lock (conditionOrderList)
                                {
                                    WeiTuoInfo currWeituoInfo = this.cloneWeiTuoInfo(conditionOrderList[i]);
                                    conditionOrderList.Remove(conditionOrderList[i]);
                                    currWeituoInfo.status = common.Constants.TRADE_STATUS_YIQINGQIU;
                                    StockInfo stock = getStockInfoByCode(currWeituoInfo.code);
                                    do_XiaDan(currWeituoInfo, stock, false, true, 0);
                                    lock(triggeredOrderList)
                                    {
                                       triggeredOrderList.Add(currWeituoInfo);
                                    }
                                }
                                
                            }
                        }
                        break;
                    }
                }
            }
        }
        catch (Exception unknow)
        {
            exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, unknow.TargetSite + unknow.Message + unknow.StackTrace + unknow.ToString(), "do_tiaojiandan");
        }
    }
    /// <summary>
    /// 条件单的具体实现(暂时没有使用)
    /// </summary>
    private void DealConditionData()
    {
        // Scans every condition order against StockDataCollection in a loop that nothing in the
        // method ends. It sleeps 500 ms only when the list is empty; while orders exist, each pass
        // follows the last one without a pause.
        bool threadFalse = false;
        while (!threadFalse)
        {
            try
            {
                if (conditionOrderList.Count > 0)
                {
                    for (int i = conditionOrderList.Count - 1; i >= 0; i--)
                    {
                        // Looks up the quote row with the order's code; the break below leaves
                        // this inner scan and moves on to the next order.
                        for (int j = 0; j < StockDataCollection.Count; j++)
                        {
                            //跟行情及行情列表匹配
                            if (conditionOrderList[i].code.Equals(StockDataCollection[j].code))
                            {
                                if ((common.Utils.isNull(StockDataCollection[j].currPrice) || common.Utils.PaseDecimal(StockDataCollection[j].currPrice) == 0)
                                    || (common.Utils.isNull(StockDataCollection[j].salePrice) || common.Utils.PaseDecimal(StockDataCollection[j].salePrice) == 0)
                                    || (common.Utils.isNull(StockDataCollection[j].buyPrice) || common.Utils.PaseDecimal(StockDataCollection[j].buyPrice) == 0))
                                {
                                    // A quote with an empty or zero price skips only this order,
                                    // so other orders are still checked in the same pass.
                                    break;
                                }
                                string compareValue = "0";
                                if (conditionOrderList[i].triggerMethod.Equals("最新价"))
                                {
                                    compareValue = StockDataCollection[j].currPrice;
                                }
                                else if (conditionOrderList[i].triggerMethod.Equals("对盘价"))
                                {
                                    if (conditionOrderList[i].buySale.Equals(common.Constants.TRADE_BUYSALE_BUY))
                                    {
                                        compareValue = StockDataCollection[j].salePrice;
                                    }
                                    else
                                    {
                                        compareValue = StockDataCollection[j].buyPrice;
                                    }
                                }
                                else if (conditionOrderList[i].triggerMethod.Equals("挂单价"))
                                {
                                    if (conditionOrderList[i].buySale.Equals(common.Constants.TRADE_BUYSALE_BUY))
                                    {
                                        compareValue = StockDataCollection[j].buyPrice;
                                    }
                                    else
                                    {
                                        compareValue = StockDataCollection[j].salePrice;
                                    }
                                }
                                if (conditionOrderList[i].triggerCondition.Equals(">="))
                                {
                                    // Unlike do_tiaojiandan, this branch does not check
                                    // triggerFlag. The order fires whenever the price meets the
                                    // condition.
                                    if (common.Utils.PaseDecimal(compareValue) >= common.Utils.PaseDecimal(conditionOrderList[i].triggerPrice))
                                    {
                                        //删除条件订单中的触发单
                                        WeiTuoInfo currWeituoInfo = this.cloneWeiTuoInfo(conditionOrderList[i]);
                                        lock (conditionOrderList)
                                        {
                                            conditionOrderList.Remove(conditionOrderList[i]);
                                        }
                                        currWeituoInfo.status = common.Constants.TRADE_STATUS_YIQINGQIU;
                                        StockInfo stock = getStockInfoByCode(currWeituoInfo.code);
                                        do_XiaDan(currWeituoInfo, stock, false, true, 0);
                                        lock(triggeredOrderList)
                                        {
                                            triggeredOrderList.Add(currWeituoInfo);
                                        }
                                        
                                    }
                                }
                                else if (conditionOrderList[i].triggerCondition.Equals("<="))
                                {
                                    // Same steps as the ">=" branch, with the price at or below
                                    // the trigger price.
                                    if (common.Utils.PaseDecimal(compareValue) <= common.Utils.PaseDecimal(conditionOrderList[i].triggerPrice))
                                    {
                                        //删除条件订单中的触发单
                                        WeiTuoInfo currWeituoInfo = this.cloneWeiTuoInfo(conditionOrderList[i]);
                                        lock (conditionOrderList)
                                        {
                                            conditionOrderList.Remove(conditionOrderList[i]);
                                        }
                                        currWeituoInfo.status = common.Constants.TRADE_STATUS_YIQINGQIU;
                                        StockInfo stock = getStockInfoByCode(currWeituoInfo.code);
                                        do_XiaDan(currWeituoInfo, stock, false, true, 0);
                                        lock(this.triggeredOrderList)
                                        {
                                            triggeredOrderList.Add(currWeituoInfo);
                                        }
                                        
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // The wait happens only when there are no condition orders.
                    System.Threading.Thread.Sleep(500);
                }
            }
            catch (Exception unknow)
            {
                exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, unknow.TargetSite + unknow.Message + unknow.StackTrace + unknow.ToString(), "dealconditiondata");
            }
        }
    }
    #endregion
    }
}
