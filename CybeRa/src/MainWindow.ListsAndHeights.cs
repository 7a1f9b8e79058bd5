/*
 * Keeps the main trading window's list data and row sizes in step with quotes, holdings and window
 * resizing. initListData and initDataGridList create the collections and attach them to combo
 * boxes, grids and status labels, and initListData finishes by calling initOrderList to bind three
 * pairs of combo boxes to shared lists. updateFiveMarketByStockInfo and updateFirstPopupList copy
 * five sell and five buy quote levels of a StockInfo into popupList. frush_Status and
 * frush_ChiCangData build summary text from ZiJinDataList, ChiCangDataList and holdDataListInner.
 * On each resize Window_SizeChanged runs setHeight to set row height limits, then changeRowsHeight
 * to rescale the top row within those limits, using the old* fields recorded on the previous
 * resize.
 */
namespace CybeRa
{
    using ActivityLibraryComFunction;
    using CommonClassLib;
    using CommonFunction;
    using CTPInvoke;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using ThreadState = System.Threading.ThreadState;
    using TimeSpan = System.TimeSpan;
    using System.Windows.Markup;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// Fills popupList as a ten-level quote ladder. Sell levels 5 down to 1 go to rows 0 to 4
        /// and buy levels 1 to 5 go to rows 6 to 10, so the list needs at least 11 entries, and row
        /// 5 is never written here. Each emptiness test runs on the value returned by
        /// getMarketHideData, but the raw StockInfo field is what gets stored. Unlike
        /// updateFirstPopupList there is no null or displayFlag check, so a null stockInfo throws
        /// and is logged.
        /// </summary>
        public void updateFiveMarketByStockInfo(StockInfo stockInfo)
        {
            try
            {
                int index = 0;
                // Rule repeated for every level: the price cell becomes spaceString when isNull
                // accepts the filtered price. The quantity cell becomes spaceString when the
                // filtered quantity parses to 0. The two columns are tested separately, so a row
                // can show a price with a blank quantity.
                if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData(stockInfo.salePrice5)))
                {
                    popupList[index].price = spaceString;
                }
                else
                {
                    popupList[index].price = stockInfo.salePrice5;
                }
                if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.saleNumber5)) == 0)
                {
                    popupList[index].quantity = spaceString;
                }
                else
                {
                    popupList[index].quantity =  stockInfo.saleNumber5;
                }
                // Each block writes both columns of one row before index moves to the next row.
                index++;
                if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData( stockInfo.salePrice4)))
                {
                    popupList[index].price = spaceString;
                }
                else
                {
                    popupList[index].price =  stockInfo.salePrice4;
                }
                if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.saleNumber4)) == 0)
                {
                    popupList[index].quantity = spaceString;
                }
                else
                {
                    popupList[index].quantity =  stockInfo.saleNumber4;
                }
                index ++; 
                if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData(   stockInfo.salePrice3)))
                {
                    popupList[index].price = spaceString;
                }
                else
                {
                    popupList[index].price =  stockInfo.salePrice3;
                }
                if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.saleNumber3)) == 0)
                {
                    popupList[index].quantity = spaceString;
                }
                else
                {
                    popupList[index].quantity = stockInfo.saleNumber3;
                }
                index  ++;
                if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData(  stockInfo.salePrice2)))
                {
                    popupList[index].price = spaceString;
                }
                else
                {
                    popupList[index].price = stockInfo.salePrice2;
                }
                if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.saleNumber2)) == 0)
                {
                    popupList[index].quantity = spaceString;
                }
                else
                {
                    popupList[index].quantity =  stockInfo.saleNumber2;
                }
                index ++;
                
                // The level-1 sell fields, which have no numeric suffix, land in row 4, directly
                // above row 5.
                if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData(  stockInfo.salePrice)))
                {
                    popupList[index].price = spaceString;
                }
                else
                {
                    popupList[index].price = stockInfo.salePrice;
                }
                if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.saleNumber)) == 0)
                {
                    popupList[index].quantity = spaceString;
                }
                else
                {
                    popupList[index].quantity = stockInfo.saleNumber;
                }
                index += 2;
                // Whatever the preceding steps left in index, the buy side starts at row 6. This
                // puts the best buy in row 6, one row below the best sell in row 4.
                index = 6;
                // The level-1 buy fields, which have no numeric suffix, fill row 6 with the same
                // price and quantity rules as the sell side.
                if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData( stockInfo.buyPrice)))
                {
                    popupList[index].price = spaceString;
                }
                else
                {
                    popupList[index].price = stockInfo.buyPrice;
                }
                if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData( stockInfo.buyNumber)) == 0)
                {
                    popupList[index].quantity = spaceString;
                }
                else
                {
                    popupList[index].quantity =  stockInfo.buyNumber;
                }
                index++;

                if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData(  stockInfo.buyPrice2)))
                {
                    popupList[index].price = spaceString;
                }
                else
                {
                    popupList[index].price = stockInfo.buyPrice2;
                }
                if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData( stockInfo.buyNumber2)) == 0)
                {
                    popupList[index].quantity = spaceString;
                }
                else
                {
                    popupList[index].quantity = stockInfo.buyNumber2;
                }
                index++;
                if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData( stockInfo.buyPrice3)))
                {
                    popupList[index].price = spaceString;
                }
                else
                {
                    popupList[index].price =  stockInfo.buyPrice3;
                }
                if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.buyNumber3)) == 0)
                {
                    popupList[index].quantity = spaceString;
                }
                else
                {
                    popupList[index].quantity =  stockInfo.buyNumber3;
                }
                index++;
                if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData( stockInfo.buyPrice4)))
                {
                    popupList[index].price = spaceString;
                }
                else
                {
                    popupList[index].price =  stockInfo.buyPrice4;
                }
                if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData( stockInfo.buyNumber4)) == 0)
                {
                    popupList[index].quantity = spaceString;
                }
                else
                {
                    popupList[index].quantity = stockInfo.buyNumber4;
                }
                index++;
                // Level 5 of the buy side fills row 10, the last row this method touches.
                if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData( stockInfo.buyPrice5)))
                {
                    popupList[index].price = spaceString;
                }
                else
                {
                    popupList[index].price =  stockInfo.buyPrice5;
                }
                if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.buyNumber5)) == 0)
                {
                    popupList[index].quantity = spaceString;
                }
                else
                {
                    popupList[index].quantity =  stockInfo.buyNumber5;
                }
            }
            catch (System.Exception exception)
            {
                // Any failure, including an index past the end of popupList, is logged and
                // swallowed. Rows written before the failing step keep their new values.
                this.logException(exception);
            }
        }

        /// <summary>
        /// Fills the same ladder layout as updateFiveMarketByStockInfo: rows 0 to 4 for sell levels
        /// 5 to 1 and rows 6 to 10 for buy levels 1 to 5. It does nothing for a null stockInfo.
        /// Failures are logged through exceptionMsgLog rather than logException.
        /// </summary>
        public void updateFirstPopupList(StockInfo stockInfo)
        {
            try
            {
                if (stockInfo != null)
                {
                    // When displayFlag is false the method returns before writing anything, so
                    // popupList keeps whatever an earlier call put there.
                    if (!stockInfo.displayFlag) return;
                    decimal salePrice1 = CybeRa.common.Utils.PaseDecimal(stockInfo.salePrice);
                    decimal buyPrice1 = CybeRa.common.Utils.PaseDecimal(stockInfo.buyPrice);
                    int saleNumber1 = CybeRa.common.Utils.PaseInt(stockInfo.saleNumber);
                    int buyNumber1 = CybeRa.common.Utils.PaseInt(stockInfo.buyNumber);
                    decimal hideSalePrice1 = CybeRa.common.Utils.PaseDecimal(stockInfo.hideSalePrice);
                    decimal hideBuyPrice1 = CybeRa.common.Utils.PaseDecimal(stockInfo.hideBuyPrice);
                    int hideSaleNumber1 = CybeRa.common.Utils.PaseInt(stockInfo.hideSaleNumber);
                    int hideBuyNumber1 = CybeRa.common.Utils.PaseInt(stockInfo.hideBuyNumber);

                    

                    int index = 0;
                    bool changeFlag = true;
                    index = 0;
                    
                    // The sell side starts at row 0 with level 5. As in the other method, the
                    // tests use the getMarketHideData result while the stored value is the raw
                    // field.
                    if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData(stockInfo.salePrice5)))
                    {
                        popupList[index].price = spaceString;
                    }
                    else
                    {
                        popupList[index].price = stockInfo.salePrice5;
                    }
                    if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.saleNumber5)) == 0)
                    {
                        popupList[index].quantity = spaceString;
                    }
                    else
                        {
                        popupList[index].quantity =  stockInfo.saleNumber5;
                    }
                    index++;
                    if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData( stockInfo.salePrice4)))
                    {
                        popupList[index].price = spaceString;
                    }
                    else
                    {
                        popupList[index].price =  stockInfo.salePrice4;
                    }
                    if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.saleNumber4)) == 0)
                    {
                        popupList[index].quantity = spaceString;
                    }
                    else
                    {
                        popupList[index].quantity = stockInfo.saleNumber4;
                    }
                    index++;

                    if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData(stockInfo.salePrice3)))
                    {
                        popupList[index].price = spaceString;
                    }
                    else
                    {
                        popupList[index].price = stockInfo.salePrice3;
                    }
                    if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.saleNumber3)) == 0)
                    {
                        popupList[index].quantity = spaceString;
                    }
                    else
                    {
                        popupList[index].quantity = stockInfo.saleNumber3;
                    }
                    index++;
                    if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData( stockInfo.salePrice2)))
                    {
                        popupList[index].price = spaceString;
                    }
                    else
                    {
                        popupList[index].price =  stockInfo.salePrice2;
                    }
                    if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.saleNumber2)) == 0)
                    {
                        popupList[index].quantity = spaceString;
                    }
                    else
                    {
                        popupList[index].quantity =stockInfo.saleNumber2;
                    }
                    index++;

                    // The level-1 sell fields fill row 4. The two increments that follow leave
                    // index at 6, and the next assignment sets 6 explicitly anyway.
                    if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData( stockInfo.salePrice)))
                    {
                        popupList[index].price = spaceString;
                    }
                    else
                    {
                        popupList[index].price = stockInfo.salePrice;
                    }
                    if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.saleNumber)) == 0)
                    {
                        popupList[index].quantity = spaceString;
                    }
                    else
                    {
                        popupList[index].quantity =stockInfo.saleNumber;
                    }
                    index++;
                    index++;

                    bool buyChangeFlag = true;
                    // The buy side always begins at row 6, so row 5 stays as it was.
                    index = 6;
                    if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData( stockInfo.buyPrice)))
                    {
                        popupList[index].price = spaceString;
                    }
                    else
                    {
                        popupList[index].price =  stockInfo.buyPrice;
                    }
                    if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData( stockInfo.buyNumber)) == 0)
                    {
                        popupList[index].quantity = spaceString;
                    }
                    else
                    {
                        popupList[index].quantity =  stockInfo.buyNumber;
                    }
                    index++;
                    if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData( stockInfo.buyPrice2)))
                    {
                        popupList[index].price = spaceString;
                    }
                    else
                    {
                        popupList[index].price =  stockInfo.buyPrice2;
                    }
                    if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.buyNumber2)) == 0)
                    {
                        popupList[index].quantity = spaceString;
                    }
                    else
                    {
                        popupList[index].quantity = stockInfo.buyNumber2;
                    }
                    index++;
                    if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData( stockInfo.buyPrice3)))
                    {
                        popupList[index].price = spaceString;
                    }
                    else
                    {
                        popupList[index].price = stockInfo.buyPrice3;
                    }
                    if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData( stockInfo.buyNumber3)) == 0)
                    {
                        popupList[index].quantity = spaceString;
                    }
                    else
                    {
                        popupList[index].quantity =  stockInfo.buyNumber3;
                    }
                    index++;
                    if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData(  stockInfo.buyPrice4)))
                    {
                        popupList[index].price = spaceString;
                    }
                    else
                    {
                        popupList[index].price =  stockInfo.buyPrice4;
                    }
                    if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData( stockInfo.buyNumber4)) == 0)
                    {
                        popupList[index].quantity = spaceString;
                    }
                    else
                    {
                        popupList[index].quantity =  stockInfo.buyNumber4;
                    }
                    index++;
                    // Buy level 5 fills row 10. popupList must hold at least 11 items or this step
                    // throws into the catch below.
                    if (CybeRa.common.Utils.isNull(CybeRa.common.Utils.getMarketHideData( stockInfo.buyPrice5)))
                    {
                        popupList[index].price = spaceString;
                    }
                    else
                    {
                        popupList[index].price =  stockInfo.buyPrice5;
                    }
                    if (CybeRa.common.Utils.PaseInt(CybeRa.common.Utils.getMarketHideData(stockInfo.buyNumber5)) == 0)
                    {
                        popupList[index].quantity = spaceString;
                    }
                    else
                    {
                        popupList[index].quantity =   stockInfo.buyNumber5;
                    }
                }
            }
            catch (System.Exception exception)
            {
                // Concatenates TargetSite, Message, StackTrace and the full ToString text into one
                // SYSTEMERROR log entry. The exception is not rethrown.
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exception.TargetSite + exception.Message + exception.StackTrace + exception.ToString());
            }
        }


        #region public methods

       

        /// <summary>
        /// Binds three pairs of combo boxes. Both boxes of each pair share one collection instance,
        /// so adding to comboxJiaoYiSuoList, comboxCommodityList or comboxCodeList changes both
        /// boxes. SelectedIndex 0 picks the placeholder entry that initListData adds before it
        /// calls this method.
        /// </summary>
        private void initOrderList()
        {
            try
            {
                //平仓里的数据
                comboBox_Jiaoyisuo2.ItemsSource = comboxJiaoYiSuoList;
                // DisplayMemberPath and SelectedValuePath are property names resolved by WPF
                // binding at run time. Renaming name or code on JiaoYiSuoInfo would leave the
                // boxes blank without a compile error.
                comboBox_Jiaoyisuo2.DisplayMemberPath = "name"; 
                comboBox_Jiaoyisuo2.SelectedValuePath = "code";
                comboBox_Jiaoyisuo2.SelectedIndex = 0;

                comboBox_Jiaoyisuo.ItemsSource = comboxJiaoYiSuoList; 
                comboBox_Jiaoyisuo.DisplayMemberPath = "name";
                comboBox_Jiaoyisuo.SelectedValuePath = "code"; 
                comboBox_Jiaoyisuo.SelectedIndex = 0;

                comboBox_Commodity2.ItemsSource = comboxCommodityList;
                // Commodity boxes show CommodityFName but return FCommodityNo as SelectedValue.
                // For the placeholder this value is the empty string.
                comboBox_Commodity2.DisplayMemberPath = "CommodityFName";
                comboBox_Commodity2.SelectedValuePath = "FCommodityNo"; 
                comboBox_Commodity2.SelectedIndex = 0;

                comboBox_Commodity.ItemsSource = comboxCommodityList;
                comboBox_Commodity.DisplayMemberPath = "CommodityFName";
                comboBox_Commodity.SelectedValuePath = "FCommodityNo";
                comboBox_Commodity.SelectedIndex = 0;

                comboBox_Heyue2.ItemsSource =  comboxCodeList;
                // HeYue boxes show and return code. The placeholder keeps its prompt text in code,
                // so selecting it yields that text as SelectedValue rather than an empty string.
                comboBox_Heyue2.DisplayMemberPath = "code";
                comboBox_Heyue2.SelectedValuePath = "code";
                comboBox_Heyue2.SelectedIndex = 0;

                comboBox_Heyue.ItemsSource = comboxCodeList;
                comboBox_Heyue.DisplayMemberPath = "code";
                comboBox_Heyue.SelectedValuePath = "code";
                comboBox_Heyue.SelectedIndex = 0;
            }
            catch (System.Exception exception)
            {
                // A binding failure is logged. Boxes bound before the failing line stay bound.
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exception.TargetSite + exception.Message + exception.StackTrace + exception.ToString());
            }
        }


        /// <summary>
        /// 初始化界面上所有的datagrid列表相关的数据集合.
        /// </summary>
        public void initDataGridList()
        {
            try
            {
                // Each call replaces the queue and every collection with new empty instances. Code
                // still holding the old instances keeps the old data, so grids must be pointed at
                // the new ones: three are set here, and bindData runs last, after every collection
                // exists.
                receiveDataQueue = new ConcurrentQueue<NetInfo>();
                initPopupList();
                // errorInfoList is created before loadErrorInfoFromFile runs, so the collection
                // already exists when the day's saved errors are loaded.
                errorInfoList = new ObservableCollection<CybeRa.bean.ErrorInfo>();
                //加载当天保存的错误信息
                loadErrorInfoFromFile();
                WeiTuoDataList = new ObservableCollection<WeiTuoInfo>();
                WeiTuoDataListDisplay = new ObservableCollection<WeiTuoInfo>();
                GuaDanDataList = new ObservableCollection<GuaDanInfo>();
                ChengJiaoDataList = new ObservableCollection<ChengJiaoInfo>();
                ChengJiaoSubDataList = new ObservableCollection<ChengJiaoInfo>();
                ChengJiaoDetailDataList = new ObservableCollection<ChengJiaoDetailInfo>();
                ChengJiaoDetailDataListDisplay = new ObservableCollection<ChengJiaoDetailInfo>();
                ChengJiaoSelfDataList = new ObservableCollection<ChengJiaoSelfInfo>();
                TiaoqiDetailDataList = new ObservableCollection<ChengJiaoDetailInfo>();
                ChiCangDataList = new ObservableCollection<ChiCangInfo>();
                ChiCangDetailDataList =new ObservableCollection<ChiCangDetailInfo>();

                // holdDataListInner is also read by frush_ChiCangData to total holdings for inner
                // contracts.
                holdDataListInner = new ObservableCollection<CybeRa.bean.HoldInfoInner>();
                this.dataGrid_ChiCang_Inner.ItemsSource = this.holdDataListInner;

                PingCangDataList = new ObservableCollection<PingCangInfo>();
                // ZiJinDataList is the source frush_Status searches by currencyNo to build the
                // account text.
                ZiJinDataList = new ObservableCollection<ZiJinInfo>();
                this.dataGrid_ZiJin.ItemsSource = this.ZiJinDataList;

                accountDataListInner = new ObservableCollection<CybeRa.bean.AccountInfoInner>();
                this.dataGrid_ZiJinInner.ItemsSource = this.accountDataListInner;
                // bindData runs only after every collection above has been created.
                bindData();
            }
            catch (Exception exception)
            {
                // If any step fails, the collections created before it remain and the rest keep
                // their previous instances.
                this.logException(exception);
            }
        }


        /// <summary>
        /// 初始化界面上所有的除datagrid列表以外的 数据集合.
        /// </summary>
        public void initListData()
        {
            // Nothing is cleared first, so each call appends another placeholder and another copy
            // of every entry. The placeholder has an empty code.
            JiaoYiSuoInfo info4 = new JiaoYiSuoInfo();
            info4.name = "请选择";
            info4.code = "";
            this.comboxJiaoYiSuoList.Add(info4);

            if (this.JiaoYiSuoList.Count > 0)
            {
                for (int i = 0; i < JiaoYiSuoList.Count; i++)
                {
                    // The copy puts code into both code and name. The box, which displays name,
                    // therefore shows exchange codes: an entry with code X and name Y appears as
                    // X.
                    JiaoYiSuoInfo info5 = new JiaoYiSuoInfo();
                    info5.code = JiaoYiSuoList[i].code;
                    info5.name = JiaoYiSuoList[i].code;
                    this.comboxJiaoYiSuoList.Add(info5);
                    
                }
            }
            //接收服务器登陆成功的商品列表信息
            if (contractList.Count > 0)
            {
                for (int i = 0; i < contractList.Count; i++)
                {
                    // A contract is added to commodityList unless an entry with the same
                    // FCommodityNo and FExchangeNo is already there, and null entries are skipped.
                    // commodityList grows inside the loop, so duplicates within contractList are
                    // also dropped: two contracts differing only in code add just the first.
                    if (contractList[i] != null && commodityList.FirstOrDefault(p => p.FCommodityNo == contractList[i].FCommodityNo && p.FExchangeNo == contractList[i].FExchangeNo) == null)
                    {
                        if (contractList[i].code == "6A_S1403-1312") { 
                        }
                        this.commodityList.Add(contractList[i]);
                    }
                }
            }

            // The commodity placeholder has an empty FCommodityNo and FExchangeNo, so its
            // SelectedValue is the empty string.
            UseContract info2 = new UseContract();
            info2.CommodityFName = "请选择商品";
            info2.FCommodityNo = "";
            info2.FExchangeNo = "";

            this.comboxCommodityList.Add(info2);

            // This placeholder stores its prompt in code because initOrderList uses code both as
            // display and value for the HeYue boxes.
            HeYueInfo info3 = new HeYueInfo();
            info3.code = "请选择合约";
            info3.productCode = "";
            info3.jiaoyisuo_code = "";
            this.comboxCodeList.Add(info3);
            // initOrderList must run after the three placeholders are added so that SelectedIndex
            // 0 points at them. This method has no catch of its own, so a failure here reaches the
            // caller.
            initOrderList();

            // chicangInfo is the DataContext of two labels, so one assignment of chicangTxt in
            // frush_ChiCangData reaches both. statusInfo backs statusBar1.
            statusInfo = new CybeRa.bean.StatusInfo();
            chicangInfo = new CybeRa.bean.StatusInfo();
            chicangTotalInfo = new CybeRa.bean.StatusInfo();
            this.statusBar1.DataContext = statusInfo;
            this.label_ChiCangData.DataContext = chicangInfo;
            this.label_ChiCangData2.DataContext = chicangInfo;
            // The 60 is added to the hint's current left margin, so each call moves the label
            // further right when canTradeInnerFlag is set.
            if (canTradeInnerFlag)
            {
                this.label_ChiCang_Total_Hint.Margin = new Thickness(this.label_ChiCang_Total_Hint.Margin.Left + 60, this.label_ChiCang_Total_Hint.Margin.Top, this.label_ChiCang_Total_Hint.Margin.Right, this.label_ChiCang_Total_Hint.Margin.Bottom);
            }
            this.label_ChiCang_Total_Hint.DataContext = chicangTotalInfo;
            statusBarTextRight.Foreground = CybeRa.common.Constants.window_Foreground;
            statusBarTextRight2.Foreground = CybeRa.common.Constants.window_Foreground;
            label_ChiCangData.Foreground = CybeRa.common.Constants.window_Foreground;
            label_ChiCangData2.Foreground = CybeRa.common.Constants.window_Foreground;
        }

        /// <summary>
        /// frush_Status
        /// </summary>
        public void frush_Status()
        {
            try
            {
                // Money values in the status text are formatted with 2 decimal places.
                int dotLen = 2;
                // Nothing is updated until the quote grid exists.
                if (this.dataGrid_HangQing == null)
                    return;
                // Row 0 is the default. It is used when no contract is selected (negative
                // currSelectedContract), when the lookup returns null or an empty code, or when no
                // row matches. Example: rows [USD, KRW] with a KRW contract selected give row 1.
                int zijinRowSelected = 0;
                if (currSelectedContract >= 0)
                {
                    StockInfo stockInfo = getStockInfoByCode(currContractCode);
                    if (stockInfo != null && !CybeRa.common.Utils.isNull(stockInfo.code))
                    {
                        for (int i = 0; i < ZiJinDataList.Count; i++)
                        {
                            if (ZiJinDataList[i].currencyNo == stockInfo.currencyNo)
                            {
                                zijinRowSelected = i;
                                break;
                            }
                        }
                    }
                }

                // zijinRowSelected is always a found index or 0, so this check mostly skips the
                // update when ZiJinDataList is empty.
                if (ZiJinDataList.Count > 0 && ZiJinDataList.Count - 1 >= zijinRowSelected)
                {
                    ZiJinInfo tempZijinInfo = ZiJinDataList[zijinRowSelected];
                    // The currency prefix is "₩ " for KRW, "￥ " for RMB, and "$ " for every other
                    // currencyNo.
                    string moneyHead = "$ ";
                    if (tempZijinInfo.currencyNo == "KRW")
                    {
                        moneyHead = "₩ ";
                    }
                    else if (tempZijinInfo.currencyNo == "RMB")
                    {
                        moneyHead = "￥ ";
                    }
                    else
                    {
                    }

                    // Null or empty preFuYing and prePingYing are formatted as "0.0000". The other
                    // amounts go to getFormatMoney_DotLenOld unchanged.
                    string rightAccountText = " 货币:" + tempZijinInfo.currencyName + " 权益:"
                           + moneyHead + CybeRa.common.Utils.getFormatMoney_DotLenOld(tempZijinInfo.todayTotal,dotLen) + " 可用:"
                           + moneyHead + CybeRa.common.Utils.getFormatMoney_DotLenOld(tempZijinInfo.todayCanUse,dotLen) +
                           " 浮盈:" + moneyHead + CybeRa.common.Utils.getFormatMoney_DotLenOld(CybeRa.common.Utils.isNull(tempZijinInfo.preFuYing) ? "0.0000" : tempZijinInfo.preFuYing,dotLen) + " 平盈:" + moneyHead
                           + CybeRa.common.Utils.getFormatMoney_DotLenOld(CybeRa.common.Utils.isNull(tempZijinInfo.prePingYing) ? "0.0000" : tempZijinInfo.prePingYing,dotLen) + " 保证金:" + moneyHead + CybeRa.common.Utils.getFormatMoney_DotLenOld(tempZijinInfo.promiseMoney,dotLen);

                    // Option profit is appended only when Normal_DoubleClick_Default_KaiCang_Flag
                    // is exactly "1".
                    if (this.xiadanInfo.Normal_DoubleClick_Default_KaiCang_Flag=="1")
                    {
                        rightAccountText = rightAccountText + " 期权净盈亏:" + moneyHead + CybeRa.common.Utils.getFormatMoney_DotLenOld(tempZijinInfo.optionProfit, dotLen);
                    }

                    // The text goes both to statusInfo, the DataContext of statusBar1, and
                    // straight into statusBarTextRight2.Content.
                    statusInfo.rightAccountText = rightAccountText;
                    statusBarTextRight2.Content = rightAccountText;
                }
            }
            catch (System.Exception exception)
            {
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exception.TargetSite + exception.Message + exception.StackTrace + exception.ToString(), "frush_status");
            }
        }

        public void frush_ChiCangData()
        {
            try
            {
                // Like frush_Status, this does nothing while the quote grid is missing.
                if (this.dataGrid_HangQing == null)
                    return;
                // The text stays empty unless one of the two branches below builds it. If the
                // method is neither DANBI nor QUANBU, or no valid contract row is selected,
                // chicangTxt is cleared.
                string chicangStr = "";
                int hold_buy_number = 0;
                int hold_sale_number = 0;
                if (this.xiadanInfo.Normal_Status_ChiCang_Method.Equals( CybeRa.common.Constants.TRADE_CHICANG_DANBI))
                {
                    // Single-contract mode needs a selected row that exists in dataGrid_HangQing
                    // and whose bound StockInfo has a non-empty code.
                    if (currSelectedContract != -1 && this.dataGrid_HangQing.Rows.Count > currSelectedContract && !CybeRa.common.Utils.isNull((this.dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem as StockInfo).code))
                    {
                        StockInfo stockInfo = this.dataGrid_HangQing.Rows[currSelectedContract].DataBoundItem as StockInfo;
                        // Inner contracts, identified by exchange through either isInnerContract
                        // check, are totalled from holdDataListInner. All other contracts are
                        // totalled from ChiCangDataList.
                        if ((CybeRa.common.Utils.isInnerContractNew(stockInfo.jiaoyisuo) || CybeRa.common.Utils.isInnerContractNengYuan(stockInfo.jiaoyisuo)) && this.holdDataListInner != null)
                        {
                            for (int i = 0; i < this.holdDataListInner.Count; i++)
                            {
                                CybeRa.bean.HoldInfoInner tempInfo = this.holdDataListInner[i];

                                if (stockInfo.code.Equals(tempInfo.code))
                                {
                                    // HoldInfoInner counts are integers and are added directly for
                                    // each row whose code equals the selected code.
                                    hold_buy_number += tempInfo.totalHoldBuyNumber;
                                    hold_sale_number += tempInfo.totalHoldSaleNumber;
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < this.ChiCangDataList.Count; i++)
                            {
                                ChiCangInfo tempInfo = this.ChiCangDataList[i];
                                if (stockInfo.code.Equals(tempInfo.code))
                                {
                                    // ChiCangInfo counts are strings parsed with PaseInt. Example:
                                    // two matching rows with buy counts "3" and "2" give 持买：5.
                                    hold_buy_number += CybeRa.common.Utils.PaseInt(tempInfo.totalHoldBuyNumber);
                                    hold_sale_number += CybeRa.common.Utils.PaseInt(tempInfo.totalHoldSaleNumber);
                                }
                            }
                        }
                        chicangStr = "持买：" + hold_buy_number + "  持卖：" + hold_sale_number;
                    }
                }
                else if (this.xiadanInfo.Normal_Status_ChiCang_Method.Equals( CybeRa.common.Constants.TRADE_CHICANG_QUANBU))
                {
                    // All-holdings mode sums every row of both lists, whatever its code.
                    for (int i = 0; i < this.ChiCangDataList.Count; i++)
                    {
                        ChiCangInfo tempInfo = this.ChiCangDataList[i];
                        hold_buy_number += CybeRa.common.Utils.PaseInt(tempInfo.totalHoldBuyNumber);
                        hold_sale_number += CybeRa.common.Utils.PaseInt(tempInfo.totalHoldSaleNumber);
                    }

                    for (int i = 0; i < this.holdDataListInner.Count; i++)
                    {
                        CybeRa.bean.HoldInfoInner tempInfo = this.holdDataListInner[i];
                        hold_buy_number += tempInfo.totalHoldBuyNumber;
                        hold_sale_number += tempInfo.totalHoldSaleNumber;
                    }

                    chicangStr = "持买：" + hold_buy_number + "  持卖：" + hold_sale_number;
                }
                else
                {
                }
                // chicangInfo is shared by two labels, so both show the new text.
                chicangInfo.chicangTxt = chicangStr;
            }
            catch (System.Exception exception)
            {
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exception.TargetSite + exception.Message + exception.StackTrace + exception.ToString(), "frush_chicangdata");
            }
        }
        /// <summary>
        /// 设置高度
        /// </summary>
        private void setHeight()
        {
            try
            {

                double grid0Height = 0;
                for (int i = 0; i < rootGrid.RowDefinitions.Count; i++)
                {
                    grid0Height += rootGrid.RowDefinitions[i].ActualHeight;
                }
                // The order-entry allowance is 80, or 0 when Normal_WeiTuo_Type is "左右". The base
                // allowance below is 100, or 240 in that mode.
                double xiadanHeight = 80;
                if (xiadanInfo != null && CybeRa.common.Utils.nvl(xiadanInfo.Normal_WeiTuo_Type).ToString() == "左右")
                {
                    xiadanHeight = 0;
                }
                // The current height of tabItem_ZiJin is the amount added when
                // MenuItem_ShowBiaoQian is checked.
                double statusBarHeight = tabItem_ZiJin.ActualHeight;
                double statusBarAndRestHeight = 100;
                if (xiadanInfo != null && CybeRa.common.Utils.nvl(xiadanInfo.Normal_WeiTuo_Type).ToString() == "左右")
                {
                    statusBarAndRestHeight = 240;
                }
                // Example in normal mode with both menu items checked and a 25-high tab: 100 + 80
                // + 25 = 205. In "左右" mode the same case gives 240 + 0 + 25 = 265.
                double totalHeight = statusBarAndRestHeight;
                if (this.MenuItem_ShowXiadan.IsChecked)
                {
                    totalHeight += xiadanHeight;
                }
                if (this.MenuItem_ShowBiaoQian.IsChecked)
                {
                    totalHeight += statusBarHeight;
                }

                // Row 1 cannot shrink below the computed total.
                this.rootGrid.RowDefinitions[1].MinHeight = totalHeight;
                // In "左右" mode the query tabs get the full total as their minimum; otherwise only
                // the base 100.
                if (xiadanInfo != null && CybeRa.common.Utils.nvl(xiadanInfo.Normal_WeiTuo_Type).ToString() == "左右")
                {
                    tabControl_ChaXun.MinHeight = totalHeight;
                }
                else
                {
                    tabControl_ChaXun.MinHeight = statusBarAndRestHeight;
                }
                if (this.MenuItem_ShowHangQing.IsChecked)
                {
                    // Example: with hangqingMinHeight 200, a window 800 high, row 1 minimum 205
                    // and row 2 minimum 0, row 0 gets minimum 260 and maximum 800 − 205 − 0 − 50 =
                    // 545.
                    this.rootGrid.RowDefinitions[0].MinHeight = hangqingMinHeight + 60;
                    this.rootGrid.RowDefinitions[0].MaxHeight = this.ActualHeight - this.rootGrid.RowDefinitions[1].MinHeight - this.rootGrid.RowDefinitions[2].MinHeight-50;
                    WinForm_Market.MinHeight = hangqingMinHeight;

                }
                else
                {
                }
                // Row 1's maximum is whatever the window leaves after row 0's minimum, also minus
                // row 2's current height when MenuItem_ShowStatus is checked.
                if (this.MenuItem_ShowStatus.IsChecked)
                {
                    rootGrid.RowDefinitions[1].MaxHeight = this.ActualHeight - rootGrid.RowDefinitions[0].MinHeight - rootGrid.RowDefinitions[2].ActualHeight;
                }
                else//行情全部显示
                {
                    rootGrid.RowDefinitions[1].MaxHeight = this.ActualHeight - rootGrid.RowDefinitions[0].MinHeight;
                   
                }

                if (isZuoYouModel)
                {
                }
                else
                {
                    //解决先用在到行情，比较勉强的情况下 初始化1
                    double hangqingTabctrlWidth = this.ActualWidth - this.menu1.ActualWidth - 50 - 100;
                    // Needed width is tab count times TabItemMinWidth. Available width is window
                    // width minus menu width minus 150. Example: window 1200 and menu 300 leave
                    // 750, so 5 tabs of 100 get 500, while 10 tabs (1000) get 750.
                    double realhangqingTabctrlWidth = this.tabControl_HangQing.Items.Count * (this.tabControl_HangQing as Wpf.Controls.TabControl).TabItemMinWidth;
                    if (hangqingTabctrlWidth > realhangqingTabctrlWidth && realhangqingTabctrlWidth > 0)
                    {
                        this.tabControl_HangQing.Width = realhangqingTabctrlWidth;
                    }
                    else if (hangqingTabctrlWidth > 0)
                    {
                        this.tabControl_HangQing.Width = hangqingTabctrlWidth;
                    }

                    //解决先用在到行情，比较勉强的情况下 初始化2
                    double tabcontrolChaxunWidth = 0;
                    double realTabcontrolChaxunWidth = 0;
                    // The current widths of all query tab headers are added up to find the space
                    // left for label_PublicMsg.
                    for (int i = 0; i < this.tabControl_ChaXun.Items.Count; i++)
                    {
                        realTabcontrolChaxunWidth += (this.tabControl_ChaXun.Items[i] as TabItem).ActualWidth;
                    }
                    // The label is resized only when the leftover is strictly between 0 and 200.
                    // Example: window 1000, left margin 500 and tabs 320 leave 160, so the width
                    // becomes 160; a leftover of 250 leaves the width unchanged.
                    tabcontrolChaxunWidth = this.ActualWidth - this.label_PublicMsg.Margin.Left - realTabcontrolChaxunWidth - 20;
                    if (tabcontrolChaxunWidth > 0 && tabcontrolChaxunWidth < 200)
                    {
                        this.label_PublicMsg.Width = tabcontrolChaxunWidth;
                    }
                }
            }
            catch (System.Exception exception)
            {
                // Layout failures are logged with the tag "setheight". Limits set before the
                // failure stay in effect.
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exception.TargetSite + exception.Message + exception.StackTrace + exception.ToString(), "setheight");
            }
        }

        /// <summary>
        /// 改变窗口大小时保证各个行的大小显示不变
        /// </summary>
        private void changeRowsHeight()
        {
            try
            {
                // 0 means no baseline has been recorded yet. Returning here also avoids a decimal
                // division by zero on the next line.
                if (oldWindowHeight == 0)
                    return;
                double grid0Height = 0;
                for (int i = 0; i < rootGrid.RowDefinitions.Count; i++)
                {
                    grid0Height += rootGrid.RowDefinitions[i].ActualHeight;
                }
                decimal multip = 0;
                // Ratio of new to old window height, computed in decimal through string round
                // trips.
                multip = CybeRa.common.Utils.PaseDecimal(this.ActualHeight.ToString()) / CybeRa.common.Utils.PaseDecimal(oldWindowHeight.ToString());
                // An exact ratio of 1 changes nothing and leaves the stored baselines as they are.
                if (multip != 1)
                {
                    // Example: old window 800 with row 0 at 400, new window 1000, gives ratio 1.25
                    // and a target of 500.
                    double tempRow0Height = CybeRa.common.Utils.PaseDouble( (CybeRa.common.Utils.PaseDecimal(oldRow0Height.ToString()) * multip).ToString());
                    if (rootGrid.RowDefinitions[0].MaxHeight > tempRow0Height && rootGrid.RowDefinitions[0].MinHeight < tempRow0Height)
                    {
                        // If row 1 is already at its minimum, row 0 grows by the raw height
                        // difference instead: 1000 − 800 adds 200 to row 0's current height.
                        if (!(rootGrid.RowDefinitions[1].ActualHeight == rootGrid.RowDefinitions[1].MinHeight))
                        {
                            rootGrid.RowDefinitions[0].Height = new GridLength(tempRow0Height);
                        }
                        else
                        {
                            rootGrid.RowDefinitions[0].Height = new GridLength(rootGrid.RowDefinitions[0].ActualHeight + this.ActualHeight - oldWindowHeight);
                        }
                    }
                    else if (rootGrid.RowDefinitions[0].MinHeight >= tempRow0Height)
                    {
                        // At or below the minimum, row 0 is set to exactly its minimum.
                        rootGrid.RowDefinitions[0].Height = new GridLength(rootGrid.RowDefinitions[0].MinHeight);
                    }
                    else
                    {
                        // At or above the maximum, row 0 is set to exactly its maximum.
                        rootGrid.RowDefinitions[0].Height = new GridLength(rootGrid.RowDefinitions[0].MaxHeight);
                    }
                    // ActualHeight is refreshed by WPF layout, so these stored baselines can still
                    // hold values from before the Height just assigned.
                    oldRow0Height = rootGrid.RowDefinitions[0].ActualHeight;
                    oldRow1Height = rootGrid.RowDefinitions[1].ActualHeight;
                    oldRow2Height = rootGrid.RowDefinitions[2].ActualHeight;
                    oldWindowHeight = this.ActualHeight;
                }
            }
            catch (System.Exception exception)
            {
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exception.TargetSite + exception.Message + exception.StackTrace + exception.ToString());
            }
        }
        
        
        #endregion
        /// <summary>
        /// Keeps row limits, row 0 height and the margins of the two pending-order grids in
        /// proportion as the window is resized.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // While minimized, row heights are left untouched so restoring the window does not
                // rescale from a collapsed size.
                if (this.WindowState != System.Windows.WindowState.Minimized)
                {
                    // sizeChangeStartFlag prevents a nested run while one is in progress. Both
                    // called methods catch their own exceptions, so the flag is always cleared
                    // afterwards.
                    if (!sizeChangeStartFlag)
                    {
                        sizeChangeStartFlag = true;
                        // setHeight runs first so changeRowsHeight clamps row 0 against the
                        // freshly computed minimum and maximum.
                        setHeight();
                        changeRowsHeight();
                        sizeChangeStartFlag = false;
                    }
                }
                
                // Applies only when dataGrid_GuaDan already has a right margin and the width
                // changed, even while minimized. Half the width change goes to its right margin,
                // and the detail grid starts at that same offset. Example: right margin 300 and
                // width 1000 to 1200 give 400 for both.
                if(dataGrid_GuaDan.Margin.Right !=0 && e.NewSize.Width != e.PreviousSize.Width){
                    Thickness tk = dataGrid_GuaDan.Margin;
                    double widthAdd = (e.NewSize.Width - e.PreviousSize.Width) / 2;
                    double neww = e.NewSize.Width;

                    dataGrid_GuaDan.Margin = new Thickness(tk.Left, tk.Top, tk.Right + widthAdd, tk.Bottom);
                    dataGrid_GuaDan_ChengJiao_Detail.Margin = new Thickness(tk.Right + widthAdd, tk.Top, 0, tk.Bottom);
                }
            }
            catch (System.Exception exception)
            {
                this.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR, exception.TargetSite + exception.Message + exception.StackTrace + exception.ToString());
            }
        }
    }
}
