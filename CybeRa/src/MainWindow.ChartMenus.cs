/*
 * Builds and wires the WinForms parts that MainWindow hosts inside WPF WindowsFormsHost controls:
 * the minute chart, the system message grid, and the right-click menus of the quote grid and of
 * the K-line, tick and minute charts. Each menu builder attaches its strip through a chart's or
 * grid's ContextMenuStrip, so it must run after that control exists; initMinute and
 * initDataGridViewMsg call their builders last for that reason. The chart menus link to one
 * another: each offers the other two chart kinds and a close item, and every "K线图" entry routes to
 * toolStripMenuItem_KLine_Click, which reads the selected row of dataGrid_HangQing. Close items
 * only hide the WPF host, so the chart objects stay alive and are shown again later. Events raised
 * by the minute chart return through Fr_fInfoEvent, which dispatches on a message type string.
 * Every method here catches all exceptions and passes them to logException rather than letting
 * them reach the caller.
 */
using ActivityLibraryComFunction;
using ActivityLibraryMarket;
using ClassLibraryGlobalValue;
using ClassLibrarySocket;
using System;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Forms.Layout;

using CybeRa.common;
using System.Resources;
using System.Drawing;

using WFAClient;
using CommonClassLib;

using System.ComponentModel;
using CybeRa;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms;
using System.Security.AccessControl;

using System.Xml.Serialization;


using WpfPicture;
namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Creates the minute chart once and places it in host. Once MinutePic is set, later calls
        /// return at once, so host is neither restyled nor given a new chart. If an exception is
        /// thrown after MinutePic has been assigned, the field stays set and every later call still
        /// returns early, leaving whatever setup had finished by then.
        /// </summary>
        public void initMinute(WindowsFormsHost host)
        {
            try
            {
                if (MinutePic != null) return;

                //主窗口mainform
                host.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, WinForm_Market.Margin.Right, WinForm_Market.Margin.Bottom);
                // Together with the margin copied from WinForm_Market just above, stretching makes
                // this host cover the same area as the market grid host, so the chart appears in
                // its place.
                host.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                host.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

                // The chart background comes from the PIC_BACK_COLOR entry of the selected style;
                // when Utils.isNull reports that entry empty, black "#000000" is used instead.
                string selectedStyle = GlobalFunction.getDIcSettingValue(GlobalValue.selectedStyle, "PIC_BACK_COLOR");
                if (common.Utils.isNull(selectedStyle)) {
                    selectedStyle = "#000000";
                }
                System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
                // BrushConverter accepts forms such as "#RRGGBB", "#AARRGGBB" or a named colour. A
                // setting it cannot parse throws here, before MinutePic is assigned, so the catch
                // logs it and a later call can still try again.
                System.Windows.Media.Brush colorBanner = (System.Windows.Media.Brush)bc.ConvertFromString(selectedStyle);
                host.Background = colorBanner;

                // A fresh, empty WinForms control that is only handed to setMarketTimeFormProperty
                // together with the chart.
                System.Windows.Forms.Control bar = new System.Windows.Forms.Control();

                MinutePic = new MarketPicMinute();
                MinutePic.mainWin = this;
                // The chart is set to show one day of minute data.
                int minuteDays = 1;
                MinutePic.DisPlayDays = minuteDays;
                // Info messages from the chart come back through Fr_fInfoEvent below; the key
                // handlers are subscribed before the chart is shown so no key event is missed.
                MinutePic.fInfoEvent += new InfoEventHandler.FormInfoEventHandler(Fr_fInfoEvent);
                MinutePic.KeyDown += MinutePic_KeyDown;
                MinutePic.KeyUp += MinutePic_KeyUp;
                  
                // MinutePic is passed by ref, so this call may replace the instance held in the
                // field; the host child, name, margin and menu below are applied to whatever
                // reference the field holds after it returns.
                FormFunction.setMarketTimeFormProperty(ref MinutePic, bar, this);
                host.Child = MinutePic;
                MinutePic.Name = "MinutePicForm";

                //添加界面
                MinutePic.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
                // Must run after MinutePic is assigned, because initContentMenuMinute attaches its
                // menu through MinutePic.ContextMenuStrip and would throw on a null chart.
                initContentMenuMinute();
                // The minute time base (MarketConst.MIN01) is sent to the chart before it is
                // shown.
                FormFunction.sendTimeBaseInfo(MinutePic, MarketConst.MIN01);//发送时间基数
                MinutePic.Show();
                MinutePic.BringToFront();
            }
            catch (Exception ex)
            {
                // The exception is only logged; the caller gets no sign that setup failed.
                logException(ex);
            }
        }
        /// <summary>
        /// Handles info events raised by the charts; initMinute subscribes MinutePic to it. It
        /// dispatches on InfoClass.MesType, and of the listed types only "3" and "lastPrice" run
        /// code in this method; any other value, listed or not, ends at a break with no effect.
        /// </summary>
        public void Fr_fInfoEvent(System.Windows.Forms.Form sender, InfoEventHandler e)
        {
            try
            {
                ActivityLibraryComFunction.InfoClass iInfo = e.EventArg;
                switch (iInfo.MesType)
                {
                    case "3":
                        // Type "3" forwards the whole InfoClass together with this window to
                        // sendMessageForHistoryData.
                        FormFunction.sendMessageForHistoryData(iInfo, this);
                        break;
                    case "4":
                        {//在已订阅合约列表中增加和删除合约
                           
                            break;
                        }
                    case "LoadOver":
                        {//初始数据请求完毕
                           
                            break;
                        }
                    case "7"://下单应答结果
                        {
                            
                            break;
                        }
                    case "14":
                        {//选中自选的一条信息
                           
                            break;
                        }
                    case "15":
                        {//通知改变预选合约

                           
                            break;
                        }
                    case "16":
                        {//k线图向上向下滚动，请求一定量的k线数据
                           

                            break;
                        }
                    case "17":
                        {//显示昨日结算价
                            
                            break;
                        }
                    case "18":
                        {//点击界面向上向下滚动,使昨收开红线图强制停止
                            
                            break;
                        }
                    case "Key_Enter":
                        {//上、下键选中一条行情记录，回车弹出下单界面，第一行下单按钮获得焦点
                  
                            break;
                        }
                    case "Key_Esc":
                        {//退出下单界面
                      
                   
                            break;
                        }
                    case "exitApp":
                        {//已退出程序
                            break;
                        }
                    case "Key_Press":
                        {//键盘键按下
                             
                            break;
                        }
                    case "lastPrice":
                        {//最新价变化
                            // The payload must be a string holding two segments separated by ';',
                            // each split on ',' with the contract code at index 1. Example:
                            // "x,CODE_A;y,CODE_B" gives sa[0] = "x,CODE_A", so tts[1] = "CODE_A".
                            // A non-string payload throws InvalidCastException; a payload without
                            // ';' or a segment without ',' throws IndexOutOfRangeException; both
                            // end in the catch below.
                            string ss = (string)iInfo.ob;
                            string[] sa = ss.Split(';');
                            ss = sa[0];
                            string[] tts = ss.Split(',');
                            StockInfo tinfo = getStockInfoByCode( tts[1]);//取有最后一秒钟闪电图的合约信息
                            
                            // The second segment uses the same layout; with "x,CODE_A;y,CODE_B"
                            // the lookup below receives "CODE_B".
                            ss = sa[1];
                       
                            tts = ss.Split(',');
                            StockInfo sinfo = getStockInfoByCode(tts[1]);//取最后一个打开K线图的合约信息
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

            }
            catch (Exception ex)
            {
               // Any malformed payload ends the handler here with only a log entry, so remaining
               // cases are not affected.
               logException(ex);
            }

        }
      
        /// <summary>
        /// Creates the system message grid inside host, aligned to the right edge, keeping only the
        /// host's top margin and zeroing the others.
        /// </summary>
        public void initDataGridViewMsg(WindowsFormsHost host)
        {
            try
            {
                //初始化合约下载数据列表
                host.Margin = new Thickness(0, host.Margin.Top, 0, 0);
                host.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                host.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                datagrid_SystemMsg = new DoubleBufferDataGridView(this);
                host.Child = datagrid_SystemMsg;
                datagrid_SystemMsg.Name = "datagrid_SystemMsg";
                datagrid_SystemMsg.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
                // Binding to a BindingList<ZDMessage> makes the grid generate one column per
                // public ZDMessage property; the list starts with one default ZDMessage, which the
                // grid shows as a row.
                BindingList<CommonClassLib.ZDMessage> bl = new BindingList<CommonClassLib.ZDMessage>();
                bl.Add(new CommonClassLib.ZDMessage());
                datagrid_SystemMsg.DataSource = bl;

                // Columns are reached by position, so ic has to follow ZDMessage's property order;
                // adding or reordering properties there shifts every index below. The resulting
                // layout is: column 0 hidden, 1 shown at width 40, 2 hidden, 3 shown at width 180,
                // 4 and 5 hidden. Fewer than six generated columns would throw, and the catch
                // would skip the menu setup at the end.
                int ic = 0;
                datagrid_SystemMsg.Columns[ic].Visible = false;//优先级

                ic++;

                datagrid_SystemMsg.Columns[ic].Visible = true;//时间
                datagrid_SystemMsg.Columns[ic].DefaultCellStyle.Alignment =System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
                datagrid_SystemMsg.Columns[ic].Width = 40;
                // Setting DisplayIndex equal to the column index keeps the shown columns in
                // property order.
                datagrid_SystemMsg.Columns[ic].DisplayIndex = ic;
             
                ic++;
                datagrid_SystemMsg.Columns[ic].Visible = false;//服务器时间
            
                ic++;
                datagrid_SystemMsg.Columns[ic].Visible = true;//消息
                datagrid_SystemMsg.Columns[ic].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
                datagrid_SystemMsg.Columns[ic].Width = 180;
                // The message column gets the wider width, 180 against 40 for the time column.
                datagrid_SystemMsg.Columns[ic].DisplayIndex = ic;
               
                ic++;
                datagrid_SystemMsg.Columns[ic].Visible = false;//显示标记,1查询持仓明细，2查询成交明细，3查询下市合约，0文字消息
               
                ic++;
                datagrid_SystemMsg.Columns[ic].Visible = false;//是否封死该窗口,msg.PUBLISH_TYPE ==  MSG_internal_urgent bClosed
                //双击消息显示详情
                datagrid_SystemMsg.CellDoubleClick += (sender, e) => DataGridRow_SystemMsg_MouseDoubleClick(sender, null);
                // The double-click handler attached above is called with null as its event args.
                // The menu is built last because initContentMenuMsg attaches through
                // datagrid_SystemMsg.ContextMenuStrip, which needs the grid created above.
                initContentMenuMsg();
             
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Builds the message grid's one-item context menu. datagrid_SystemMsg must already exist,
        /// otherwise the assignment throws and the menu is never attached. Each call creates a new
        /// strip and item, replacing the ones held in the fields.
        /// </summary>
        private void initContentMenuMsg()
        {
            try
            {
                //信息菜单
                this.toolStripMenuItem_MsgClose = new System.Windows.Forms.ToolStripMenuItem();
                MsgPopMenu = new System.Windows.Forms.ContextMenuStrip();

                datagrid_SystemMsg.ContextMenuStrip = MsgPopMenu;
                MsgPopMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    this.toolStripMenuItem_MsgClose});
                
                MsgPopMenu.Name = "MsgPopMenu";
                MsgPopMenu.Size = new System.Drawing.Size(181, 534);
                // All context menus in this file share menuItemRenderer, so they draw alike.
                MsgPopMenu.Renderer = this.menuItemRenderer;
                // toolStripMenuItem_MsgClose
                this.toolStripMenuItem_MsgClose.Name = "toolStripMenuItem_MsgClose";
                this.toolStripMenuItem_MsgClose.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_MsgClose.Text = "关闭即时消息栏";
                // The click hides the message bar by way of showPublicMsg("0").
                this.toolStripMenuItem_MsgClose.Click += new System.EventHandler(this.toolStripMenuItem_MsgClose_Click);
             
                
            }
            catch (Exception ex)
            {
               logException(ex);
            }
        }

        /// <summary>
        /// Builds the K-line chart's menu: close first, then switches to the tick and minute
        /// charts. KLinePic must already exist; if it is null the assignment throws after the items
        /// and strip have been created, and the menu stays unattached.
        /// </summary>
        private void initContentMenuKLine()
        {
            try
            {
                //K线图右键菜单
                this.toolStripMenuItem_KLineClose = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_Tick2 = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_Minute3 = new System.Windows.Forms.ToolStripMenuItem();
                KLinePopMenu = new System.Windows.Forms.ContextMenuStrip();
                KLinePic.ContextMenuStrip = KLinePopMenu;
                KLinePopMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    this.toolStripMenuItem_KLineClose,this.toolStripMenuItem_Tick2,this.toolStripMenuItem_Minute3});
             
                KLinePopMenu.Name = "KLinePopMenu";
                KLinePopMenu.Size = new System.Drawing.Size(181, 534);
                KLinePopMenu.Renderer = this.menuItemRenderer;
                
                // toolStripMenuItem_Tick2
                this.toolStripMenuItem_Tick2.Name = "toolStripMenuItem_Tick2";
                this.toolStripMenuItem_Tick2.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_Tick2.Text = "闪电图";
                // The same handler serves the tick entries of the minute chart menu and of the
                // quote grid menu.
                this.toolStripMenuItem_Tick2.Click += new System.EventHandler(this.toolStripMenuItem_Tick_Click);

                // toolStripMenuItem_Minute3 
                this.toolStripMenuItem_Minute3.Name = "toolStripMenuItem_Minute3";
                this.toolStripMenuItem_Minute3.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_Minute3.Text = "分时图";
                // Shared with the minute entries of the tick chart menu and of the quote grid
                // menu.
                this.toolStripMenuItem_Minute3.Click += new System.EventHandler(this.toolStripMenuItem_Minute_Click);

                // toolStripMenuItem_KLineClose
                this.toolStripMenuItem_KLineClose.Name = "toolStripMenuItem_KLineClose";
                this.toolStripMenuItem_KLineClose.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_KLineClose.Text = "关闭K线图";
                // Closing only hides WinForm_KLine; see toolStripMenuItem_KLineClose_Click.
                this.toolStripMenuItem_KLineClose.Click += new System.EventHandler(this.toolStripMenuItem_KLineClose_Click);
       
               
            }
            catch (Exception ex)
            {
               logException(ex);
            }
        }
        /// <summary>
        /// Builds the tick chart's menu in the same layout as the K-line one, close item first.
        /// TickPic must be non-null before this runs, or the menu stays unattached.
        /// </summary>
        private void initContentMenuTick()
        {
            try
            {
                //闪电图右键菜单
                this.toolStripMenuItem_TickClose = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_KLine2 = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_Minute2 = new System.Windows.Forms.ToolStripMenuItem();
                TickPopMenu = new System.Windows.Forms.ContextMenuStrip();
                TickPic.ContextMenuStrip = TickPopMenu;
                TickPopMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    this.toolStripMenuItem_TickClose,this.toolStripMenuItem_KLine2,this.toolStripMenuItem_Minute2});
         
                TickPopMenu.Name = "TickPopMenu";
                TickPopMenu.Size = new System.Drawing.Size(181, 534);
                TickPopMenu.Renderer = this.menuItemRenderer;

                // toolStripMenuItem_Minute2
                this.toolStripMenuItem_Minute2.Name = "toolStripMenuItem_Minute2";
                this.toolStripMenuItem_Minute2.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_Minute2.Text = "分时图";
                // Opens the minute chart through the handler shared with the other menus.
                this.toolStripMenuItem_Minute2.Click += new System.EventHandler(this.toolStripMenuItem_Minute_Click);
                // toolStripMenuItem_KLine2
                this.toolStripMenuItem_KLine2.Name = "toolStripMenuItem_KLine2";
                this.toolStripMenuItem_KLine2.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_KLine2.Text = "K线图";
                // toolStripMenuItem_KLine_Click takes its contract from the selected row of
                // dataGrid_HangQing, not from the tick chart, and shows a prompt when no quote row
                // is selected.
                this.toolStripMenuItem_KLine2.Click += new System.EventHandler(this.toolStripMenuItem_KLine_Click);
 
                // toolStripMenuItem_TickClose
                this.toolStripMenuItem_TickClose.Name = "toolStripMenuItem_TickClose";
                this.toolStripMenuItem_TickClose.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_TickClose.Text = "关闭闪电图";
                this.toolStripMenuItem_TickClose.Click += new System.EventHandler(this.toolStripMenuItem_TickClose_Click);
                
          
            }
            catch (Exception ex)
            {
               logException(ex);
            }
        }
        /// <summary>
        /// Builds the minute chart's menu; initMinute calls it right after MinutePic is assigned,
        /// so the chart is always present at that point.
        /// </summary>
        private void initContentMenuMinute()
        {
            try
            {
                //分时图右键菜单
                this.toolStripMenuItem_MinuteClose = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_KLine3 = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_Tick3 = new System.Windows.Forms.ToolStripMenuItem();
                MinutePopMenu = new System.Windows.Forms.ContextMenuStrip();
                MinutePic.ContextMenuStrip = MinutePopMenu;

                MinutePopMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    this.toolStripMenuItem_MinuteClose,this.toolStripMenuItem_KLine3,this.toolStripMenuItem_Tick3});
                MinutePopMenu.Name = "MinutePopMenu";
                MinutePopMenu.Size = new System.Drawing.Size(181, 534);
                MinutePopMenu.Renderer = this.menuItemRenderer;

                this.toolStripMenuItem_Tick3.Name = "toolStripMenuItem_Tick3";
                this.toolStripMenuItem_Tick3.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_Tick3.Text = "闪电图";
                // Shared handler; its behaviour is the same whichever menu the click comes from.
                this.toolStripMenuItem_Tick3.Click += new System.EventHandler(this.toolStripMenuItem_Tick_Click);
       
                this.toolStripMenuItem_KLine3.Name = "toolStripMenuItem_KLine3";
                this.toolStripMenuItem_KLine3.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_KLine3.Text = "K线图";
                // Like the K-line entry in the tick menu, this opens the contract selected in the
                // quote grid.
                this.toolStripMenuItem_KLine3.Click += new System.EventHandler(this.toolStripMenuItem_KLine_Click);
       
                // toolStripMenuItem_MinuteClose
                this.toolStripMenuItem_MinuteClose.Name = "toolStripMenuItem_MinuteClose";
                this.toolStripMenuItem_MinuteClose.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_MinuteClose.Text = "关闭分时图";
                this.toolStripMenuItem_MinuteClose.Click += new System.EventHandler(this.toolStripMenuItem_MinuteClose_Click);
                
            }
            catch (Exception ex)
            {
               logException(ex);
            }
        }
        /// <summary>
        /// Only hides the host; MinutePic stays in memory, and the guard in initMinute keeps it
        /// from being rebuilt. Hidden, unlike Collapsed, keeps the host's layout space reserved.
        /// </summary>
        private void toolStripMenuItem_MinuteClose_Click(object sender, System.EventArgs e)
        {
            try
            {
                WinForm_Minute.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (Exception ex)
            {
               logException(ex);
            }
        }
        /// <summary>
        /// Only hides the host; TickPic and its menu stay as they are.
        /// </summary>
        private void toolStripMenuItem_TickClose_Click(object sender, System.EventArgs e)
        {
            try
            {
                WinForm_Tick.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (Exception ex)
            {
               logException(ex);
            }
        }
        /// <summary>
        /// Only hides the host; KLinePic is kept, and toolStripMenuItem_KLine_Click later makes the
        /// host visible again without calling initKLine.
        /// </summary>
        private void toolStripMenuItem_KLineClose_Click(object sender, System.EventArgs e)
        {
            try
            {
                WinForm_KLine.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (Exception ex)
            {
               logException(ex);
            }
        }
     
        private void toolStripMenuItem_MsgClose_Click(object sender, System.EventArgs e)
        {
            try
            {   
                // Passing "0" sets the message bar flag to hidden.
                showPublicMsg("0");
            }
            catch (Exception ex)
            {
               logException(ex);
            }

        }
        /// <summary>
        /// Any value other than "1", null included, sets the flag to "0", so hiding is the default.
        /// The flag is kept in xiadanInfo.Normal_ShowMsg_Flag and then showXiaDan is called with
        /// MenuItem_ShowXiadan.
        /// </summary>
        public void showPublicMsg(string type) {//"1"显示，其他，隐藏
            try
            {
                if (type != "1")
                {
                    xiadanInfo.Normal_ShowMsg_Flag = "0";
                }
                else
                {//显示
                    xiadanInfo.Normal_ShowMsg_Flag = "1";
                }
                // While loadDataFlag is true the new value lives only in xiadanInfo and is not
                // written into selfXiadanConfig under section "Normal", key "Normal_ShowMsg_Flag".
                if (!loadDataFlag) common.Utils.updateDictionaryValue("Normal", "Normal_ShowMsg_Flag", xiadanInfo.Normal_ShowMsg_Flag, selfXiadanConfig, true);
                // Runs in both branches, after the flag has been set.
                showXiaDan(MenuItem_ShowXiadan);
            }
            catch (Exception ex)
            {
               logException(ex);
            }
        }
        private void DataGridView_Market_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                if (!dataGrid_HangQing.Focused)
                {
                }
              
            }
            catch (Exception ex)
            {
                logException(ex);
            }

        }

   
        /// <summary>
        /// Builds the quote grid's context menu. KLineFlag picks the item set when the menu is
        /// built: 18 items including the K-line, tick and minute entries, otherwise only the first
        /// 15; changing KLineFlag later has no effect until this method runs again. All 15 shared
        /// top-level items start with Visible false, so only the three chart entries start visible.
        /// </summary>
        private void initContentMenu()
        {
            try
            {
                //行情报价右键菜单
                this.toolStripMenuItem_Style = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_Style_Black = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_Style_White = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_Style_Green = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_Style_Grey = new System.Windows.Forms.ToolStripMenuItem();

                this.toolStripMenuItem_DelSelfSelect = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_DelSelfAll = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_DelStrategySelect = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_DelStrategyAll = new System.Windows.Forms.ToolStripMenuItem();
             
                this.toolStripMenuItem_ShowFivePrice = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_ShowGridLine = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_ShowHidePrice = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_AutoWidth = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_ColumnDisplay = new System.Windows.Forms.ToolStripMenuItem();

                this.toolStripMenuItem_SetContract = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_SetStrategy = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_AddSelf1 = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_AddSelf2 = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_Style_SelfDefine = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_StrategyDefine = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_StrategyModify = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_ContractDefine = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_KLine = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_Tick = new System.Windows.Forms.ToolStripMenuItem();
                this.toolStripMenuItem_Minute = new System.Windows.Forms.ToolStripMenuItem();
               
                // A new strip is created on each call and replaces the grid's current menu.
                MarketPopMenu = new System.Windows.Forms.ContextMenuStrip();
                dataGrid_HangQing.ContextMenuStrip = MarketPopMenu;
                if (KLineFlag)
                {//k线图菜单
                    MarketPopMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    this.toolStripMenuItem_ShowFivePrice,this.toolStripMenuItem_ShowGridLine,this.toolStripMenuItem_AutoWidth,this.toolStripMenuItem_ColumnDisplay,this.toolStripMenuItem_SetContract,this.toolStripMenuItem_SetStrategy,this.toolStripMenuItem_StrategyModify,
                this.toolStripMenuItem_AddSelf1,this.toolStripMenuItem_AddSelf2,this.toolStripMenuItem_DelSelfSelect,this.toolStripMenuItem_DelSelfAll,this.toolStripMenuItem_DelStrategySelect,this.toolStripMenuItem_DelStrategyAll,
                this.toolStripMenuItem_ContractDefine,this.toolStripMenuItem_Style,this.toolStripMenuItem_KLine,this.toolStripMenuItem_Tick,this.toolStripMenuItem_Minute});
                }
                else
                {//行情窗口菜单
                    MarketPopMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    this.toolStripMenuItem_ShowFivePrice,this.toolStripMenuItem_ShowGridLine,this.toolStripMenuItem_AutoWidth,this.toolStripMenuItem_ColumnDisplay,this.toolStripMenuItem_SetContract,this.toolStripMenuItem_SetStrategy,this.toolStripMenuItem_StrategyModify,
                this.toolStripMenuItem_AddSelf1,this.toolStripMenuItem_AddSelf2,this.toolStripMenuItem_DelSelfSelect,this.toolStripMenuItem_DelSelfAll,this.toolStripMenuItem_DelStrategySelect,this.toolStripMenuItem_DelStrategyAll,
                this.toolStripMenuItem_ContractDefine,this.toolStripMenuItem_Style});
                
                }
                MarketPopMenu.Name = "MarketPopMenu";
                MarketPopMenu.Size = new System.Drawing.Size(181, 534);
                // Opening is raised each time before the menu shows, and its CancelEventArgs can
                // stop the menu from opening.
                MarketPopMenu.Opening += new System.ComponentModel.CancelEventHandler(this.MarketPopMenu_Opening);
                MarketPopMenu.Renderer = this.menuItemRenderer;
                // toolStripMenuItem_Minute
                this.toolStripMenuItem_Minute.Name = "toolStripMenuItem_Minute";
                this.toolStripMenuItem_Minute.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_Minute.Text = "分时图";
                this.toolStripMenuItem_Minute.Click += new System.EventHandler(this.toolStripMenuItem_Minute_Click);
                // toolStripMenuItem_Tick
                this.toolStripMenuItem_Tick.Name = "toolStripMenuItem_Tick";
                this.toolStripMenuItem_Tick.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_Tick.Text = "闪电图";
                this.toolStripMenuItem_Tick.Click += new System.EventHandler(this.toolStripMenuItem_Tick_Click);
                // toolStripMenuItem_KLine
                this.toolStripMenuItem_KLine.Name = "toolStripMenuItem_KLine";
                this.toolStripMenuItem_KLine.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_KLine.Text = "K线图";
                // Opens the contract in the selected quote row as a K-line chart.
                this.toolStripMenuItem_KLine.Click += new System.EventHandler(this.toolStripMenuItem_KLine_Click);


                // toolStripMenuItem_Style_SelfDefine
                this.toolStripMenuItem_Style_SelfDefine.Name = "toolStripMenuItem_Style_SelfDefine";
                this.toolStripMenuItem_Style_SelfDefine.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_Style_SelfDefine.Text = "自定义风格。。。";
                // The custom-style item is only reachable as the last entry of the style submenu
                // built below.
                this.toolStripMenuItem_Style_SelfDefine.Click += new System.EventHandler(this.toolStripMenuItem_Style_SelfDefine_Click);
                // toolStripMenuItem_StrategyDefine
                this.toolStripMenuItem_StrategyDefine.Name = "toolStripMenuItem_StrategyDefine";
                this.toolStripMenuItem_StrategyDefine.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_StrategyDefine.Text = "查看策略组合定义";
                this.toolStripMenuItem_StrategyDefine.Visible = false;
                this.toolStripMenuItem_StrategyDefine.Click += new System.EventHandler(this.toolStripMenuItem_StrategyDefine_Click);

                this.toolStripMenuItem_StrategyModify.Name = "toolStripMenuItem_StrategyModify";
                this.toolStripMenuItem_StrategyModify.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_StrategyModify.Text = "修改自定义策略";
                this.toolStripMenuItem_StrategyModify.Visible = false;
                this.toolStripMenuItem_StrategyModify.Click += new System.EventHandler(this.toolStripMenuItem_StrategyModify_Click);

                // toolStripMenuItem_ContractDefine
                this.toolStripMenuItem_ContractDefine.Name = "toolStripMenuItem_ContractDefine";
                this.toolStripMenuItem_ContractDefine.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_ContractDefine.Text = "查看合约定义";
                this.toolStripMenuItem_ContractDefine.Visible= false;
                this.toolStripMenuItem_ContractDefine.Click += new System.EventHandler(this.toolStripMenuItem_ContractDefine_Click);
   
                // toolStripMenuItem_ShowFivePrice
                this.toolStripMenuItem_ShowFivePrice.Name = "toolStripMenuItem_ShowFivePrice";
                this.toolStripMenuItem_ShowFivePrice.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_ShowFivePrice.Text = "显示五档行情";
                this.toolStripMenuItem_ShowFivePrice.Visible = false;
                // With CheckOnClick, a click flips Checked before the Click event is raised, so
                // the handler already sees the new state.
                this.toolStripMenuItem_ShowFivePrice.CheckOnClick = true;
                this.toolStripMenuItem_ShowFivePrice.Click += new System.EventHandler(this.toolStripMenuItem_ShowFivePrice_Click);
                // toolStripMenuItem_ShowGridLine
                this.toolStripMenuItem_ShowGridLine.Name = "toolStripMenuItem_ShowGridLine";
                this.toolStripMenuItem_ShowGridLine.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_ShowGridLine.Text = "显示网格线";
                this.toolStripMenuItem_ShowGridLine.Visible = false;
                // Toggles the same way as the five-level quote item above.
                this.toolStripMenuItem_ShowGridLine.CheckOnClick = true;
                this.toolStripMenuItem_ShowGridLine.Click += new System.EventHandler(this.toolStripMenuItem_ShowGridLine_Click);
                // toolStripMenuItem_ShowHidePrice
                this.toolStripMenuItem_ShowHidePrice.Name = "toolStripMenuItem_ShowHidePrice";
                this.toolStripMenuItem_ShowHidePrice.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_ShowHidePrice.Text = "显示隐藏报价";
                this.toolStripMenuItem_ShowHidePrice.Visible = false;
                this.toolStripMenuItem_ShowHidePrice.CheckOnClick = true;
                this.toolStripMenuItem_ShowHidePrice.Click += new System.EventHandler(this.toolStripMenuItem_ShowHidePrice_Click);
                // toolStripMenuItem_AutoWidth
                this.toolStripMenuItem_AutoWidth.Name = "toolStripMenuItem_AutoWidth";
                this.toolStripMenuItem_AutoWidth.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_AutoWidth.Text = "自适应列宽";
                this.toolStripMenuItem_AutoWidth.Visible = false;
                // No CheckOnClick here, so this item acts as a plain command with no checked
                // state.
                this.toolStripMenuItem_AutoWidth.Click += new System.EventHandler(this.toolStripMenuItem_AutoWidth_Click);
                // toolStripMenuItem_ColumnDisplay
                this.toolStripMenuItem_ColumnDisplay.Name = "toolStripMenuItem_ColumnDisplay";
                this.toolStripMenuItem_ColumnDisplay.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_ColumnDisplay.Text = "设置列头显示";
                this.toolStripMenuItem_ColumnDisplay.Visible = false;
                // Also a plain command without a checked state.
                this.toolStripMenuItem_ColumnDisplay.Click += new System.EventHandler(this.toolStripMenuItem_ColumnDisplay_Click);
     
                // toolStripMenuItem_Style
                this.toolStripMenuItem_Style.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    this.toolStripMenuItem_Style_Black, this.toolStripMenuItem_Style_White,this.toolStripMenuItem_Style_Green ,this.toolStripMenuItem_Style_Grey,this.toolStripMenuItem_Style_SelfDefine});
                // Style is a submenu holding the four preset styles and the custom-style item; the
                // sub-items keep the default Visible value, so they show whenever the parent's
                // dropdown opens.
                this.toolStripMenuItem_Style.Name = "toolStripMenuItem_Style";
                this.toolStripMenuItem_Style.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_Style.Text = "列表风格设置";
                this.toolStripMenuItem_Style.Visible = false;

                // toolStripMenuItem_Style_Black
                this.toolStripMenuItem_Style_Black.Name = "toolStripMenuItem_Style_Black";
                this.toolStripMenuItem_Style_Black.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_Style_Black.Text = "经典黑风格";
                // Each preset style has its own click handler.
                this.toolStripMenuItem_Style_Black.Click += new System.EventHandler(this.toolStripMenuItem_Style_Black_Click);
                // toolStripMenuItem_Style_White
                this.toolStripMenuItem_Style_White.Name = "toolStripMenuItem_Style_White";
                this.toolStripMenuItem_Style_White.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_Style_White.Text = "象牙白风格";
                this.toolStripMenuItem_Style_White.Click += new System.EventHandler(this.toolStripMenuItem_Style_White_Click);
                // toolStripMenuItem_Style_Green
                this.toolStripMenuItem_Style_Green.Name = "toolStripMenuItem_Style_Green";
                this.toolStripMenuItem_Style_Green.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_Style_Green.Text = "清新绿风格";
                this.toolStripMenuItem_Style_Green.Click += new System.EventHandler(this.toolStripMenuItem_Style_Green_Click);
                // toolStripMenuItem_Style_Grey
                this.toolStripMenuItem_Style_Grey.Name = "toolStripMenuItem_Style_Grey";
                this.toolStripMenuItem_Style_Grey.Size = new System.Drawing.Size(120, 22);
                this.toolStripMenuItem_Style_Grey.Text = "天空灰风格";
                this.toolStripMenuItem_Style_Grey.Click += new System.EventHandler(this.toolStripMenuItem_Style_Grey_Click);
              
                // toolStripMenuItem_DelSelfSelect
                this.toolStripMenuItem_DelSelfSelect.Name = "toolStripMenuItem_DelSelfSelect";
                this.toolStripMenuItem_DelSelfSelect.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_DelSelfSelect.Text = "删除自选行情(选中)";
                this.toolStripMenuItem_DelSelfSelect.Visible = false;
                // The "(选中)" and "(全部)" entries come in pairs, each with its own handler: one for
                // the selected row, one for all rows.
                this.toolStripMenuItem_DelSelfSelect.Click += new System.EventHandler(this.toolStripMenuItem_DelSelfSelect_Click);
                // toolStripMenuItem_DelSelfAll
                this.toolStripMenuItem_DelSelfAll.Name = "toolStripMenuItem_DelSelfAll";
                this.toolStripMenuItem_DelSelfAll.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_DelSelfAll.Text = "删除自选行情(全部)";
                this.toolStripMenuItem_DelSelfAll.Visible = false;
                this.toolStripMenuItem_DelSelfAll.Click += new System.EventHandler(this.toolStripMenuItem_DelSelfAll_Click);
  
                // toolStripMenuItem_DelStrategySelect
                this.toolStripMenuItem_DelStrategySelect.Name = "toolStripMenuItem_DelStrategySelect";
                this.toolStripMenuItem_DelStrategySelect.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_DelStrategySelect.Text = "删除自定义策略(选中)";
                this.toolStripMenuItem_DelStrategySelect.Visible = false;
                this.toolStripMenuItem_DelStrategySelect.Click += new System.EventHandler(this.toolStripMenuItem_DelStrategySelect_Click);
                // toolStripMenuItem_DelStrategyAll
                this.toolStripMenuItem_DelStrategyAll.Name = "toolStripMenuItem_DelStrategyAll";
                this.toolStripMenuItem_DelStrategyAll.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_DelStrategyAll.Text = "删除自定义策略(全部)";
                this.toolStripMenuItem_DelStrategyAll.Visible = false;
                this.toolStripMenuItem_DelStrategyAll.Click += new System.EventHandler(this.toolStripMenuItem_DelStrategyAll_Click);
 
                // toolStripMenuItem_AddSelf
                this.toolStripMenuItem_AddSelf1.Name = "toolStripMenuItem_AddSelf1";
                this.toolStripMenuItem_AddSelf1.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_AddSelf1.Text = "加入自选行情一";
                this.toolStripMenuItem_AddSelf1.Visible = false;
                // There are two self-select lists, each added to through its own item and handler.
                this.toolStripMenuItem_AddSelf1.Click += new System.EventHandler(this.toolStripMenuItem_AddSelf1_Click);
                 
                this.toolStripMenuItem_AddSelf2.Name = "toolStripMenuItem_AddSelf2";
                this.toolStripMenuItem_AddSelf2.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_AddSelf2.Text = "加入自选行情二";
                this.toolStripMenuItem_AddSelf2.Visible = false;
                this.toolStripMenuItem_AddSelf2.Click += new System.EventHandler(this.toolStripMenuItem_AddSelf2_Click);
  
                // toolStripMenuItem_SetStrategy
                this.toolStripMenuItem_SetStrategy.Name = "toolStripMenuItem_SetStrategy";
                this.toolStripMenuItem_SetStrategy.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_SetStrategy.Text = "设置显示自定义策略";
                this.toolStripMenuItem_SetStrategy.Visible = false;
                this.toolStripMenuItem_SetStrategy.Click += new System.EventHandler(this.toolStripMenuItem_SetStrategy_Click);
                // toolStripMenuItem_SetContract
                this.toolStripMenuItem_SetContract.Name = "toolStripMenuItem_SetContract";
                this.toolStripMenuItem_SetContract.Size = new System.Drawing.Size(140, 22);
                this.toolStripMenuItem_SetContract.Text = "设置显示合约";
                this.toolStripMenuItem_SetContract.Visible = false;
                // Like most items here it starts hidden.
                this.toolStripMenuItem_SetContract.Click += new System.EventHandler(this.toolStripMenuItem_SetContract_Click);
         
            }
            catch (Exception ex)
            { 
               // If building fails partway, the strip may already be attached to the grid with
               // only some items configured.
               logException(ex);
            }


        }
        /// <summary>
        /// Opens the K-line chart for the first selected quote row. It serves the quote grid menu
        /// and the K-line entries of the tick and minute chart menus, so in every case the contract
        /// comes from dataGrid_HangQing.
        /// </summary>
        private void toolStripMenuItem_KLine_Click(object sender, System.EventArgs e)
        {
            try
            {
                //打开k线图
                if (dataGrid_HangQing.SelectedRows != null && dataGrid_HangQing.SelectedRows.Count > 0)
                {
                    // The as-cast yields null when the row is not bound to a StockInfo, and that
                    // null is passed on to sendChangeKLineInfo.
                    StockInfo sinfo = dataGrid_HangQing.SelectedRows[0].DataBoundItem as StockInfo;
                    hideAllMarketPic();//隐藏所有其他行情界面
                    if (KLinePic == null)
                    {
                        // The chart is created lazily, on the first call only; if KLinePic is
                        // still null after initKLine, the getKLineInfo call below throws and the
                        // catch logs it.
                        initKLine(WinForm_KLine);
                    }
                    // Reapplies the market host's margin so the K-line host overlays the same area
                    // even if the market layout changed since the chart was created.
                    WinForm_KLine.Margin = new Thickness(WinForm_Market.Margin.Left, WinForm_Market.Margin.Top, WinForm_Market.Margin.Right, WinForm_Market.Margin.Bottom);
                    // Passing the chart's current klineType keeps the chosen period when the
                    // contract changes.
                    FormFunction.sendChangeKLineInfo(KLinePic, KLinePic.getKLineInfo().klineType, sinfo);
                    WinForm_KLine.Visibility = System.Windows.Visibility.Visible;
                    KLinePic.Focus();//获得焦点
                }
                else
                {
                    // With no selection nothing is hidden and no chart changes; only this prompt
                    // appears.
                    System.Windows.Forms.MessageBox.Show("请先选择一条行情数据！", "提示信息");
                }

            }
            catch (Exception ex)
            {
               // Any failure while switching leaves the other charts hidden as hideAllMarketPic
               // left them.
               logException(ex);
            }
        }
    }
}
