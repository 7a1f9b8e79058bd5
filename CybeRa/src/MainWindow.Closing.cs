/*
 * Handles the main window's shutdown along with a few grid interactions. On each close attempt,
 * Window_Closing uses the login and exit flags to decide whether to ask the user, cancels matching
 * strategy orders first, and always runs disposeData before saveAllData. That order stops child
 * windows, server connections, worker threads and the market timer before layouts, settings,
 * contracts and the day's error list are written to disk. doUpdateVersion can close the window
 * itself after setting flags that make Window_Closing skip every prompt. The remaining methods
 * refresh holdings, page stored orders into the order grid, track strategy-order rows and clicks,
 * search the visual tree, and send queued clearing orders once their cancellations are confirmed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using CommonClassLib;

using CybeRa.common;
using CybeRa.bean;
using CommonFunction;

using DataGrid = System.Windows.Controls.DataGrid;
using ScrollBar = System.Windows.Controls.Primitives.ScrollBar;
using ScrollEventArgs = System.Windows.Controls.Primitives.ScrollEventArgs;

namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        private void dataGrid_ChengJiao_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            if (this.ColumnOrderAndWidthSetFlag_ChengJiao)
            {
            }

        }


        private void DataGridRow_ChengJiao_SubTotal_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.ColumnOrderAndWidthSetFlag_ChengJiao_SubTotal)
            {
            }
        }

        private void dataGrid_ChengJiao_SubTotal_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            if (this.ColumnOrderAndWidthSetFlag_ChengJiao_SubTotal)
            {
            }

        }

        private void DataGridRow_ChengJiao_Detail_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.ColumnOrderAndWidthSetFlag_ChengJiao_Detail)
            {
            }
        }

        private void dataGrid_ChengJiao_Detail_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            if (this.ColumnOrderAndWidthSetFlag_ChengJiao_Detail)
            {
            }

        }


        private void DataGridRow_ChengJiao_Self_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.ColumnOrderAndWidthSetFlag_ChengJiao_Self)
            {
            }
        }

        private void dataGrid_ChengJiao_Self_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            if (this.ColumnOrderAndWidthSetFlag_ChengJiao_Self)
            {
            }

        }

        private void DataGridRow_ChiCang_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.ColumnOrderAndWidthSetFlag_ChiCang)
            {
            }
        }

        private void dataGrid_ChiCang_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            if (this.ColumnOrderAndWidthSetFlag_ChiCang)
            {
            }

        }

        private void DataGridRow_ZiJin_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.ColumnOrderAndWidthSetFlag_ZiJin)
            {
            }
        }

        private void dataGrid_ZiJin_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            if (this.ColumnOrderAndWidthSetFlag_ZiJin)
            {
            }

        }

        /// <summary>
        /// Rebuilds the holdings view from scratch. It does nothing without a login, and it clears
        /// every holdings collection before the request goes out, so the reply fills empty lists
        /// instead of adding to old rows.
        /// </summary>
        private void button_Frush_ChiCang_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isLogin())
                {
                    return;
                }
                // 刷新持仓数据
                beginLoadData("加载持仓数据");
                // The button is disabled for this refresh, and this handler never re-enables it.
                button_Frush_ChiCang.IsEnabled = false;
                // Both flags are set before the request is sent, so any reply handling that reads
                // them sees the refresh state.
                isFrushHoldDataList = true;
                receivedFlag_Hold = false;
                this.ChiCangDataList.Clear();
                this.ChiCangDetailDataList.Clear();
                chicangTotalList.Clear();
                this.ChiCangTotalListNew.Clear();
                // The inner-trade holdings list is cleared only when InnerTradeFlag is set;
                // otherwise it keeps its contents.
                if (InnerTradeFlag)
                {
                    holdDataListInner.Clear();
                }

                sendChiCangListRequestMessage(true);
                nextRequestCommandCode = "";
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        private void disposeData()
        {
            // Tears everything down in a fixed order: flags, then child windows, then server
            // connections, then the market library, worker threads and the request timer. All
            // steps share one try block, so an exception in one step skips every step after it,
            // and it is logged only when exceptionMsgLog exists.
            try
            {
                // 正在关闭 用户界面
                isClosing = true;
                freshFuYingFlag = false;   // 是否刷新权益计算的线程

                if (loadDataWin != null)
                {
                    loadDataWin.Close();
                }

                if (login != null)
                {
                    // When serverCloseFlag is set, the login window is shown again instead of
                    // closed. The inner login window below gets the same choice.
                    if (serverCloseFlag)
                    {
                        login.Show();
                    }
                    else
                    {
                        login.Close();
                    }
                }

                if (loginInner != null)
                {
                    if (serverCloseFlag)
                    {
                        loginInner.Show();
                    }
                    else
                    {
                        loginInner.Close();
                    }
                }

                if (lockSystem != null)
                {
                    lockSystem.Close();
                }

                if (innerMarketWin != null)
                {
                    innerMarketWin.Close();
                }

                if (messageTelnoRioClientSocket != null)
                {
                    messageTelnoRioClientSocket.Close();
                }

                // 消息服务器异步Socket通讯处理类
                if (msgServerConnectionObj != null)
                {
                    // Heartbeats are switched off before shutDown, and the field is nulled
                    // afterwards so null checks elsewhere treat the connection as gone. The option
                    // and market connections below follow the same pattern.
                    msgServerConnectionObj.needSendHeartBitFlag = false;
                    msgServerConnectionObj.shutDown();
                    msgServerConnectionObj = null; // 释放资源
                }
                // 前端服务器
                if (frontServerConnectionObj != null)
                {
                    frontServerConnectionObj.needSendHeartBitFlag = false;
                    frontServerConnectionObj.shutDown();
                    frontServerConnectionObj = null; // 释放资源
                }
                // 前端服务器 （中金）
                if (frontServerConnectionObj_CITT != null)
                {
                    // This connection is released with Dispose instead of shutDown, and no
                    // heartbeat flag is cleared for it.
                    frontServerConnectionObj_CITT.Dispose();
                    frontServerConnectionObj_CITT = null;
                }
                // 行情服务器(期权)
                if (marketOptionServerConnectionObj != null)
                {
                    marketOptionServerConnectionObj.needSendHeartBitFlag = false;
                    marketOptionServerConnectionObj.shutDown();
                    marketOptionServerConnectionObj = null;
                }
                // 行情服务器(自建的)
                if (marketInnerOurServerObj != null)
                {
                    // This connection only has shutDown called; its heartbeat flag is not touched.
                    marketInnerOurServerObj.shutDown();
                    marketInnerOurServerObj = null;
                }

                // 行情服务器
                if (marketConnectionList != null && marketConnectionList.Count > 0)
                {
                    // Walking from the last index down means each Remove shifts only entries
                    // already handled, so every connection is shut down once and the list ends
                    // empty. Example: with three entries, indices 2, 1 and 0 are shut down and
                    // removed in turn.
                    for (int i = marketConnectionList.Count - 1; i >= 0; i--)
                    {
                        marketConnectionList[i].needSendHeartBitFlag = false;
                        marketConnectionList[i].shutDown();
                        marketConnectionList.Remove(marketConnectionList[i]);
                    }
                }

                if (marketInnerObj != null)
                {
                    marketInnerObj.Dispose();
                    marketInnerObj = null;
                }

                // The market library is shut down only after all market connections above have
                // been closed.
                if (MarketLib != null)
                {
                    MarketLib.shutdown();
                    MarketLib = null;
                }

                if (threadFrushHangQing != null)
                {
                    // Each of the seven worker thread fields is handled the same way: skipped when
                    // null, otherwise aborted and then nulled.
                    threadFrushHangQing.Abort();
                    threadFrushHangQing = null;
                }

                if (threadSendReceive != null)
                {
                    threadSendReceive.Abort();
                    threadSendReceive = null;
                }

                if (threadSendMarketDataMessage != null)
                {
                    threadSendMarketDataMessage.Abort();
                    threadSendMarketDataMessage = null;
                }

                if (threadFrushMarketFilled != null)
                {
                    threadFrushMarketFilled.Abort();
                    threadFrushMarketFilled = null;
                }

                if (threadFrushMarketFull != null)
                {
                    threadFrushMarketFull.Abort();
                    threadFrushMarketFull = null;
                }

                if (threadFrushMarketPrice != null)
                {
                    threadFrushMarketPrice.Abort();
                    threadFrushMarketPrice = null;
                }

                if (threadFrushTrade != null)
                {
                    threadFrushTrade.Abort();
                    threadFrushTrade = null;
                }

                if (timer_RequestMarket != null)
                {
                    // The timer is stopped before Dispose and then nulled, so nothing later in
                    // this method sees it.
                    timer_RequestMarket.Stop();
                    timer_RequestMarket.Dispose();
                    timer_RequestMarket = null;
                }

                // This flag is cleared last, after every market source above has been shut down.
                marketFreshFlag = false;
            }
            catch (Exception ex)
            {
                // The null check lets the handler run even when no logger was ever created.
                if (exceptionMsgLog != null)
                {
                    exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                }
            }
        }

        /// <summary>
        /// 加载错误信息
        /// </summary>
        private void loadErrorInfoFromFile()
        {
            // Reads today's saved error list back into errorInfoList and creates the collection if
            // needed. Lines are appended to whatever the collection already holds, so a second
            // call adds the same lines again.
            try
            {
                if (errorInfoList == null)
                {
                    errorInfoList = new ObservableCollection<ErrorInfo>();
                }
                // 本地保存的文件名
                string currDateStr = Utils.getCurrentDate("yyyyMMdd");
                string errorInfoFileName = currDateStr + "_ErrorInfo.txt";

                // The folder is year/month under ./data/ErrorInfo, relative to the working
                // directory. The month has no leading zero, so month 3 gives .../3/. The folder is
                // created even when there is nothing to load.
                string resultFileDir = "./data/ErrorInfo/" + System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/";
                if (Directory.Exists(resultFileDir) == false)
                {
                    Directory.CreateDirectory(resultFileDir);
                }
                if (File.Exists(resultFileDir + errorInfoFileName) == false)
                {
                    // With no file for today there is nothing to load, and the collection stays as
                    // it is.
                    return;
                }
                string filePath = resultFileDir + errorInfoFileName;

                string[] contentList = Utils.getFileContent(filePath);
                if (contentList == null) return;
                // Index 0 holds the header line written by saveErrorInfoListToFile, so reading
                // starts at 1. Each line is split on every character of errorInfoSplitString; the
                // first piece becomes the time and the second the message.
                for (int index = 1; index < contentList.Length; index++)
                {
                    string errorInfoStr = contentList[index].Trim();
                    string[] strItem = errorInfoStr.Split(this.errorInfoSplitString.ToCharArray());

                    // A line with no separator character yields only one piece, so reading
                    // strItem[1] throws. The catch then ends the load and keeps only the lines
                    // added before it.
                    string errorTime = strItem[0].Trim();
                    string errorInfo = strItem[1].Trim();
                    ErrorInfo errInfoItem = new ErrorInfo();

                    errInfoItem.time = errorTime;
                    errInfoItem.contentMsg = errorInfo;

                    errorInfoList.Add(errInfoItem);
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 将模块的错误信息加载到本地文件中
        /// </summary>
        private void saveErrorInfoListToFile()
        {
            // Writes the whole in-memory error list as today's file. A null list writes nothing
            // and leaves any existing file untouched.
            try
            {
                if (errorInfoList == null) return;

                string currDateStr = Utils.getCurrentDate("yyyyMMdd");

                string errorInfoFileName = currDateStr + "_ErrorInfo.txt";

                string resultFileDir = "./data/ErrorInfo/" + System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/";
                if (Directory.Exists(resultFileDir) == false)
                {
                    Directory.CreateDirectory(resultFileDir);
                }
                // Any existing file for today is removed before the full list is written again.
                if (File.Exists(resultFileDir + errorInfoFileName))
                {
                    File.Delete(resultFileDir + errorInfoFileName);
                }

                List<string> errorInfoStrList = new List<string>();
                // This header is the line the loader skips at index 0.
                errorInfoStrList.Add("出错时间,错误内容");

                for (int index = 0; index < errorInfoList.Count; index++)
                {
                    ErrorInfo errorInfoItem = errorInfoList[index];
                    string errorInfoStr = "";
                    // Each record is the time, then the separator, then the message, which is the
                    // layout loadErrorInfoFromFile splits apart. Example: if the separator were |,
                    // time 10:01 and message timeout would give 10:01|timeout.
                    errorInfoStr = errorInfoStr + errorInfoItem.time + errorInfoSplitString + errorInfoItem.contentMsg;
                    errorInfoStrList.Add(errorInfoStr);
                }

                Utils.saveFileContent_UTF8(resultFileDir + errorInfoFileName, errorInfoStrList);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 保存所有的数据 配置信息
        /// </summary>
        private void saveAllData()
        {
            // Decides how much to persist from three flags. Order data is saved only when
            // loadDataFlag is false, and the error list is always saved. When exitSaveDataFlag is
            // false, only the strategy order list and the self-defined model settings follow.
            // Otherwise the full set of height, display, parameter, watch-list, column, contract
            // and update settings is written, but only while allDataLoadedFlag is true.
            try
            {
                // 保存下单数据
                if (!loadDataFlag)
                {
                    saveXiaDanInfo(xiadanInfo);
                }
                // 保存当天的错误信息
                saveErrorInfoListToFile();
                
                // This early return skips every layout and configuration save below, including the
                // contract file.
                if (!this.exitSaveDataFlag)
                {
                    // 保存自定义策略委托单列表数据
                    saveSelfDefineStrategyOrderDataList();

                    // 保存自建模型配置
                    saveSelfDefineDataList();
                    return;
                }
                // When exitSaveDataFlag is true but allDataLoadedFlag is false, nothing beyond the
                // order data and the error list is saved.
                if (allDataLoadedFlag)
                {
                    // 保存默认表格高度数据
                    Utils.updateDictionaryValue("height", "defaultheight", rootGrid.RowDefinitions[0].ActualHeight.ToString(), defaultHeightConfig, true);
                    Utils.saveFileContent_UTF8(defaultHeightFile, Utils.changeDictionaryToListString(defaultHeightConfig));

                    // 保存行情配置数据
                    Utils.updateDictionaryValue("Set", "flag", needShowFivePrice ? "1" : "0", showFiveConfig, true);
                    Utils.updateDictionaryValue("Set", "hideflag", needShowHidePrice ? "1" : "0", showFiveConfig, true);
                    Utils.updateDictionaryValue("Set", "lineflag", needShowGridLine ? "1" : "0", showFiveConfig, true);
                    Utils.updateDictionaryValue("Set", "exchange", getExchangeNo(), showFiveConfig, true);
                    Utils.saveFileContent_UTF8(ShowFiveFile, Utils.changeDictionaryToListString(showFiveConfig));


                    // 保存用户好自设定的参数配置
                    Utils.saveFileContent_UTF8(selfSetting + @"\UserParamSet.ini", Utils.changeDictionaryToListString(this.UserSelfParamSetConfig));

                    // 保存上次选中的行情数据
                    DataGridInfo zixuanInfo = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选一");
                    saveSelfSelectedHangqingData(zixuanInfo, HeYueSelectedListFile);

                    DataGridInfo zixuanInfo2 = hangqingInfoList.FirstOrDefault(p => p.exchangeNo == "自选二");
                    saveSelfSelectedHangqingData(zixuanInfo2,HeYueSelectedListFile2);

                    // 保存上次选中的表头设置
                    this.saveDataGrid_ColumnOrder(dataGrid_WeiTuo, this.ColumnOrderFile_WeiTuo);
                    this.saveDataGrid_ColumnWidth(dataGrid_WeiTuo, this.ColumnWidthFile_WeiTuo);

                    this.saveDataGridView_ColumnOrder(dataGrid_HangQing, this.ColumnOrderFile_HangQing);
                    this.saveDataGridView_ColumnWidth(dataGrid_HangQing, this.ColumnWidthFile_HangQing);

                    saveDataGrid_ColumnOrder(dataGrid_GuaDan, ColumnOrderFile_GuaDan);
                    saveDataGrid_ColumnWidth(dataGrid_GuaDan, ColumnWidthFile_GuaDan);

                    saveDataGrid_ColumnOrder(dataGrid_ChengJiao, ColumnOrderFile_ChengJiao);
                    saveDataGrid_ColumnWidth(dataGrid_ChengJiao, ColumnWidthFile_ChengJiao);

                    saveDataGrid_ColumnOrder(dataGrid_ChengJiao_SubTotal, ColumnOrderFile_ChengJiao_SubTotal);
                    saveDataGrid_ColumnWidth(dataGrid_ChengJiao_SubTotal, ColumnWidthFile_ChengJiao_SubTotal);

                    saveDataGrid_ColumnOrder(dataGrid_ChengJiao_Detail, ColumnOrderFile_ChengJiao_Detail);
                    saveDataGrid_ColumnWidth(dataGrid_ChengJiao_Detail, ColumnWidthFile_ChengJiao_Detail);

                    saveDataGrid_ColumnOrder(dataGrid_ChengJiao_Self, ColumnOrderFile_ChengJiao_Self);
                    saveDataGrid_ColumnWidth(dataGrid_ChengJiao_Self, ColumnWidthFile_ChengJiao_Self);

                    saveDataGrid_ColumnOrder(dataGrid_ChengJiao_TiaoQi, ColumnOrderFile_ChengJiao_TiaoQi);
                    saveDataGrid_ColumnWidth(dataGrid_ChengJiao_TiaoQi, ColumnWidthFile_ChengJiao_TiaoQi);

                    saveDataGrid_ColumnOrder(dataGrid_ChiCang, ColumnOrderFile_ChiCang);
                    saveDataGrid_ColumnWidth(dataGrid_ChiCang, ColumnWidthFile_ChiCang);

                    saveDataGrid_ColumnOrder(dataGrid_ChiCang_Detail, ColumnOrderFile_ChiCang_Detail);
                    saveDataGrid_ColumnWidth(dataGrid_ChiCang_Detail, ColumnWidthFile_ChiCang_Detail);

                    saveDataGrid_ColumnOrder(dataGrid_ChiCang_YingSunSet, ColumnOrderFile_ChiCang_YingSunSet);
                    saveDataGrid_ColumnWidth(dataGrid_ChiCang_YingSunSet, ColumnWidthFile_ChiCang_YingSunSet);

                    saveDataGrid_ColumnOrder(dataGrid_TiaoJian, ColumnOrderFile_tiaojian);
                    saveDataGrid_ColumnWidth(dataGrid_TiaoJian, ColumnWidthFile_tiaojian);

                    saveDataGrid_ColumnOrder(dataGrid_ZiJin, ColumnOrderFile_ZiJin);
                    saveDataGrid_ColumnWidth(dataGrid_ZiJin, ColumnWidthFile_ZiJin);

                    // The inner holdings and funds grids are saved only when canTradeInnerFlag is
                    // set; otherwise their files are left as they were.
                    if (canTradeInnerFlag)
                    {
                        saveDataGrid_ColumnOrder(dataGrid_ChiCang_Inner, ColumnOrderFile_ChiCang_inner);
                        saveDataGrid_ColumnWidth(dataGrid_ChiCang_Inner, ColumnWidthFile_ChiCang_inner);

                        saveDataGrid_ColumnOrder(dataGrid_ZiJinInner, ColumnOrderFile_ZiJinInner);
                        saveDataGrid_ColumnWidth(dataGrid_ZiJinInner, ColumnWidthFile_ZiJinInner);
                    }

                    // 保存自定义策略委托单列表数据
                    saveSelfDefineStrategyOrderDataList();

                    // 保存自建模型配置
                    saveSelfDefineDataList();

                    if (isOptionContractLoaded) // 只有当加载了期权合约之后才更新最后一次更新日期
                    {
                        // 最后一次更新期权合约的时间
                        Utils.updateDictionaryValue("ServerSet", "LastContractUpdateDay", TradeDateTime.tradeDate, serversetConfig, true);
                        Utils.saveFileContent_UTF8(serverSetFile, Utils.changeDictionaryToListString(serversetConfig));
                    }

                    // 保存合约数据到本地
                    SaveContractDataToLocal(contractList, HeYueAllListFile);

                    // 只有当不是期权产品时，才删除期权合约数据
                    if (canTradeOptionFlag)
                    {
                    }
                    else
                    {
                        // The option contract file is removed only when option trading is not
                        // allowed, the session is not an inner login, and the file exists. In
                        // every other case it stays on disk.
                        if ((InnerLoginFlag == false) && (File.Exists(HeYueAllListFileOption) == true))
                        {
                            // 将期权相关文件删除掉
                            File.Delete(HeYueAllListFileOption);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 窗体关闭时要处理的事件
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close attempt and either lets the window close or sets e.Cancel to
            // keep it open. The not-logged-in case only releases resources. The exitNoNoticeFlag
            // case releases and saves without asking. The normal case asks the user, possibly
            // twice.
            try
            {
                // The local binding is removed before any prompt, so it is gone even if the user
                // later cancels the close.
                delLocalUser();   //去掉客户的绑定机器信息(分机器本地运行)
                // When neither login flag is set, only disposeData runs and no data is saved.
                if (!InnerLoginFlag && !hasLogin)
                {
                    disposeData();
                    return;
                }
                // doUpdateVersion sets this flag before calling Close, so that path closes without
                // prompts; disposal still comes before saving.
                if (exitNoNoticeFlag)
                {
                    disposeData();
                    saveAllData();
                    return;
                }
                 // Records whether any strategy order was cancelled, which decides the pause
                 // below.
                 bool cancelFlag = false;
                // 如果有还未撤消的，则要撤消
                if (strategyAllOrderList.FirstOrDefault(p => (p.status == Constants.TRADE_STATUS_WEICHUFA || p.status == Constants.TRADE_STATUS_YICHUFA || p.status == Constants.TRADE_STATUS_BUFEN)) != null)
                {
                    // The default button is the second one, Cancel, so pressing Enter keeps the
                    // window open. Cancel sets e.Cancel and returns before any order is touched.
                    if (System.Windows.Forms.MessageBox.Show("您当前还有未结束的自定义策略委托单，退出后系统将自动将其撤消，您确定要退出吗？", "退出确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2).Equals(System.Windows.Forms.DialogResult.Cancel))
                    {
                        e.Cancel = true;
                        return;
                    }

                    // 撤消掉其策略委托单
                    foreach (WeiTuoInfo wtItem in strategyAllOrderList)
                    {
                        // Only orders in one of the three statuses checked are cancelled, each
                        // with false passed as the second argument.
                        if ((wtItem.status == Constants.TRADE_STATUS_WEICHUFA || wtItem.status == Constants.TRADE_STATUS_YICHUFA || wtItem.status == Constants.TRADE_STATUS_BUFEN))
                        {
                            this.cancelSelectedWeiTuoData(wtItem, false);
                            cancelFlag = true;
                        }
                    }
                }
                if (cancelFlag)
                {
                    // Any cancellation is followed by a one-second pause on the calling thread
                    // before the second prompt. The cancellations stay in effect even if the user
                    // then declines to exit.
                    System.Threading.Thread.Sleep(1000);
                }
                string msg = "您确定要退出系统吗？";

                // 有完成但部分成交的委托单，也给出提示
                if (WeiTuoDataList.FirstOrDefault(p => p.status == Constants.TRADE_STATUS_YIPAIDUI || p.status == Constants.TRADE_STATUS_BUFEN) != null)
                {
                    // Queued or partly filled orders change only the wording: the prefix is added
                    // and the same OK/Cancel choice follows.
                    msg = "您当前还有未完全成交的挂单数据，" + msg;
                }

                // Only OK closes the window: disposal runs before saving, and the update prompt
                // follows when hasNewVersion is set. Any other answer cancels the close.
                if (System.Windows.Forms.MessageBox.Show(msg, "退出确认", MessageBoxButtons.OKCancel).Equals(System.Windows.Forms.DialogResult.OK))
                {
                    disposeData();
                    saveAllData();
                    if (hasNewVersion)
                    {
                        // Accepting calls doUpdateVersion with isOnLoading false, so it does not
                        // call Close again while the window is already closing.
                        if (System.Windows.Forms.MessageBox.Show(updateMsg, "更新提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1).Equals(System.Windows.Forms.DialogResult.OK))
                        {
                            doUpdateVersion();
                        }
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged and e.Cancel keeps the value it had, so the close goes
                // ahead unless it was already cancelled.
                if (exceptionMsgLog != null)
                {
                    exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
                }
            }

        }

        #region 版本更新处理
        /// <summary>
        /// Downloads and starts the updater unless another client instance is running. With
        /// isOnLoading true, failure is reported through the active login window and the main
        /// window then closes itself. Otherwise failure is shown in a message box and the window
        /// stays open.
        /// </summary>
        public void doUpdateVersion(bool isOnLoading = false)
        {
            try
            {
                // When isMultRunCheck reports another running client, no download is attempted,
                // but the closing step at the end still runs when isOnLoading is true.
                if (isMultRunCheck())
                {
                    System.Windows.Forms.MessageBox.Show("还有正在运行的客户端没有关闭！请关闭后再更新！");
                }
                else
                {
                    if (downloadUpdateProgram())
                    {
                        string currDir = CommonFunction.CommonFunction.getCurrentDir();
                        IniWriteValue("Version", "No", lastVersion, currDir + @"\data\tmpversion.ini");// 将当前下载的版本写到临时文件中，然后再由调用程序将其更新到version.ini中
                        // IsUpdate is set to 1 and the whole serverset dictionary is saved before
                        // update2.exe is started.
                        Utils.updateDictionaryValue("Version", "IsUpdate", "1", serversetConfig, true);
                        Utils.saveFileContent_UTF8(serverSetFile, Utils.changeDictionaryToListString(serversetConfig));
                        // The updater is started from the current directory, and this method does
                        // not wait for it to finish.
                        Process.Start(currDir + @"\update2.exe");
                    }
                    else
                    {
                        if (isOnLoading)
                        {
                            // InnerLoginFlag decides which login window receives the failure
                            // notice.
                            if (InnerLoginFlag)
                            {
                                loginInner.updateNoticeFail();
                            }
                            else
                            {
                                login.updateNoticeFail();
                            }
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("系统更新失败，请稍后再试！","更新提示");
                        }
                    }
                }

                if (isOnLoading)
                {
                    // hasLogin is set true so Window_Closing skips its not-logged-in branch and
                    // reaches the exitNoNoticeFlag branch, which disposes and saves without any
                    // prompt.
                    exitNoNoticeFlag = true;
                    hasLogin = true;
                    Close();
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        #endregion


        /// <summary>
        /// 在可视树中递归查找指定名称的Scrollbar
        /// </summary>
        /// <param name="dpObj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private ScrollBar GetScrollbar(DependencyObject dpObj, string name)
        {
            // Depth-first search that tests each child before its own subtree and returns the
            // first ScrollBar whose Name equals name. dpObj itself is never tested, and null means
            // no match anywhere below it.
            int count = VisualTreeHelper.GetChildrenCount(dpObj);

            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(dpObj, i);

                ScrollBar bar = child as ScrollBar;
                if (bar != null && bar.Name == name)
                    return bar;

                // A match deeper inside an earlier child wins over a match in a later sibling.
                bar = GetScrollbar(child, name);
                if (bar != null)
                    return bar;
            }

            return null;
        }

        /// <summary>
        /// Looks only one level down: the first visual child must be a Decorator whose Child is a
        /// ScrollViewer, otherwise null is returned. Child 0 is read directly, so dpObj must
        /// already have a visual child, as a control does once its template is applied.
        /// </summary>
        private ScrollViewer getScrollViewer(DependencyObject dpObj)
        {
            ScrollViewer myScrollViewer = null;
            Decorator decorator = VisualTreeHelper.GetChild(dpObj, 0) as Decorator;
            if (decorator != null)
            {
                myScrollViewer = decorator.Child as ScrollViewer;
            }
            return myScrollViewer;
        }

        private void dataGrid_WeiTuo_Scroll(object sender, ScrollEventArgs e)
        {
        }

        /// <summary>
        /// Pages orders from loadWeituoInfoList into WeiTuoDataList, adding at most orderLoadNumber
        /// items after those already shown, and does nothing while loadDataFlag is true.
        /// orderLoadedNumber counts only items actually added. Example: with 20 loaded, a page size
        /// of 20 and 30 stored orders, i runs from 20 to 39, items 20 to 29 are added and the count
        /// becomes 30; a later call adds nothing.
        /// </summary>
        private void addNextOrderData()
        {
            if (!loadDataFlag)
            {
                int startInex = orderLoadedNumber;
                if (orderLoadedNumber == 0)
                {
                    startInex = 0;
                }
                // 将orderLoadNumber个数据加载到界面上去
                for (int i = startInex; i < (startInex + orderLoadNumber); i++)
                {
                    // Indexes past the end of the stored list are skipped rather than ending the
                    // loop, so the loop always runs a full page of iterations.
                    if (i < loadWeituoInfoList.Count)
                    {
                        WeiTuoDataList.Add(loadWeituoInfoList[i]);
                        ++orderLoadedNumber;
                    }
                }
            }
        }

        private void dataGrid_WeiTuo_LayoutUpdated(object sender, EventArgs e)
        {
        }

        private void dataGrid_WeiTuo_scroll_MouseLeftButtonDown(object sender, EventArgs e)
        {

        }

        private void dataGrid_WeiTuo_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
        }

        /// <summary>
        /// 加载后再处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid_WeiTuo_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                if (!loadDataFlag)
                {
                }
                // Rows whose order localNo starts with the strategy prefix are collected in
                // weituoListRow. The Contains check keeps a row that loads more than once from
                // being listed twice.
                DataGridRow myRow = e.Row;

                if (myRow != null)
                {
                    // The item is cast with as, so an item that is not a WeiTuoInfo throws here
                    // and is only logged.
                    string localNo = (myRow.Item as WeiTuoInfo).localNo;
                    // 插入策略类型的委托单所对应的DataGridRow
                    if (localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                    {
                        if (!this.weituoListRow.Contains(myRow))
                        {
                            weituoListRow.Add(myRow);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void dataGrid_WeiTuo_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void dataGrid_WeiTuo_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        private void dataGrid_WeiTuo_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }

        /// <summary>
        /// Acts on what was clicked. A click on the ScrollViewer, outside any row, clears the
        /// selection and forgets the stored old index and row. A click on a TextBlock or Border
        /// bound to a strategy order calls cancelSelectWeiTuoDetail while something is selected,
        /// without resetting SelectedIndex. Clicks on ordinary orders change nothing here.
        /// </summary>
        private void dataGrid_WeiTuo_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (e.OriginalSource is ScrollViewer)
                {
                    if ((e.Source as DataGrid).SelectedIndex >= 0)
                    {
                        // cancelSelectWeiTuoDetail receives the stored index and row before they
                        // are reset to -1 and null, so it works on the previous selection.
                        cancelSelectWeiTuoDetail(this.weituoOldSelectedIndex, this.weituoOldSelectedRow);
                        (e.Source as DataGrid).SelectedIndex = -1;
                        weituoOldSelectedIndex = -1;
                        weituoOldSelectedRow = null;
                    }
                }
                else
                    // 如果是点击的委托单的行，则
                    if (e.OriginalSource is TextBlock)
                    {
                        //// 获取本地单号-- 如果是策略委托单 则不是本地选中，而是取消选中
                        WeiTuoInfo weituoInfo = (e.OriginalSource as TextBlock).DataContext as WeiTuoInfo;
                        if (weituoInfo.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                        {

                            //// 如果是选中的行则取消选中
                            if ((e.Source as DataGrid).SelectedIndex >= 0)
                            {
                                cancelSelectWeiTuoDetail(this.weituoOldSelectedIndex, this.weituoOldSelectedRow);
                            }
                        }
                    }
                    else
                        if (e.OriginalSource is Border)
                        {
                            // A Border whose DataContext is not a WeiTuoInfo gives null here, and
                            // reading localNo then throws into the catch.
                            WeiTuoInfo weituoInfo = (e.OriginalSource as Border).DataContext as WeiTuoInfo;

                            if (weituoInfo.localNo.StartsWith(Constants.STRATEGY_ORDER_LOCALNO_START))
                            {
                                //// 如果是选中的行则取消选中
                                if ((e.Source as DataGrid).SelectedIndex >= 0)
                                {
                                    cancelSelectWeiTuoDetail(this.weituoOldSelectedIndex, this.weituoOldSelectedRow);
                                }
                            }
                        }
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        private void gridSplitter1_DragLeave(object sender, System.Windows.DragEventArgs e)
        {
            // The event is marked handled only while the first row of rootGrid is between 80 and
            // 400 high, both ends included. Example: a height of 250 sets Handled true, while 450
            // or 60 leave it false.
            if (rootGrid.RowDefinitions[0].ActualHeight > 400 || rootGrid.RowDefinitions[0].ActualHeight < 80)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 弹出消息框
        /// </summary>
        /// <param name="msg"></param>
        public void alertMsg(string msg)
        {
            // Uses the WinForms message box with only the text, so the default caption and an OK
            // button are shown.
            System.Windows.Forms.MessageBox.Show(msg);
        }


        /// <summary>
        /// Called with the system number of a cancelled order. If that number matches a pending
        /// clearing cancellation, the entry is removed, and when the list becomes empty the
        /// clearing orders in qingcangList are sent one by one.
        /// </summary>
        private void resetQingCangCancelList(string systemNo)
        {
            try
            {
                WeiTuoInfo cancelInfo = this.qingcangCancelList.FirstOrDefault(p => p.systemNo == systemNo);
                // A systemNo that is not in the list changes nothing.
                if (cancelInfo != null)
                {
                    lock (qingcangCancelList)
                    {
                        this.qingcangCancelList.Remove(cancelInfo);
                    }

                    // Only the removal that empties the list triggers the sends; earlier
                    // confirmations just shrink it.
                    if (qingcangCancelList.Count == 0)
                    {
                        // qingcangLocalNo is cleared and a 20 ms pause is taken before the first
                        // order goes out.
                        qingcangLocalNo = "";
                        Thread.Sleep(20);
                        // 开始下该清仓单
                        for (int i = 0; i < qingcangList.Count; i++)
                        {
                            StockInfo currStockInfo = getStockInfoByCode(qingcangList[i].code);
                            // Each order is sent with the stock info looked up by its code; the
                            // same flags and zero are passed for every entry.
                            sendOrderRequestMessage(qingcangList[i], currStockInfo, true, true, 0);
                        }
                        // qingcangStartFlag is cleared here only when there were no clearing
                        // orders to send; otherwise it stays set.
                        if (qingcangList.Count == 0)
                        {
                            qingcangStartFlag = false;
                        }
                    }
                }
            }
            catch (ZDException ex)
            {
                // ZDException and all other exceptions are logged the same way, and a failure
                // stops the rest of the clearing orders from being sent.
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
            catch (Exception ex)
            {
                exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }
    }




}
