/*
 * Asks the server for an account's settlement history between two dates and draws each settled
 * day's balance as a line chart. Search_Click resets the data, sends the request through the main
 * window's connection and shows a waiting panel. receivedSearchData is handed the reply and parses
 * the daily records. On the UI thread it then checks that there are at least two days, computes
 * the balance range and invalidates the chart. The invalidation raises pictureBox_Paint, which
 * calls drawPic to render the grid, axes, labels and curve from the shared list and range fields.
 * The cancel button, the reply handler and the paint handler share canceledFlag, so once the chart
 * is drawn or the search is cancelled, later replies skip the UI update until the next search.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using System.Media;
using System.Runtime.CompilerServices;
using System.IO;
using CommonClassLib;
using System.Windows.Forms;

namespace CybeRa
{
    /// <summary>
    /// AccountPic.xaml 的交互逻辑
    /// </summary>
    public partial class AccountPic : Window
    {
        private WriteLog exceptionMsgLog;
        private List<String> importantInfoList = new List<string>();

        /// <summary>
        /// Owner window taken in Window_Loaded. It supplies the current user, the server connection
        /// and exception logging, so the methods that use it need the window to have been loaded
        /// with a MainWindow owner.
        /// </summary>
        private MainWindow mainWin;

        /// <summary>
        /// WinForms control hosted in WinForm_Pic. It is created once in initPictureBox and
        /// repainted through Invalidate, and its Width and Height set the whole chart geometry in
        /// drawPic.
        /// </summary>
        public System.Windows.Forms.PictureBox pictureBox;
        //当期查询
        public String settleDate = "";
        /// <summary>
        /// Only this flag is consulted by isAllDataReceived, and receivedSearchData is the only
        /// shown code that sets it to true.
        /// </summary>
        public Boolean SettleClientBaseInfoListFlag = false;//交易账户信息是否已收到
        public Boolean ClientCashListFlag = false;//账号资金信息是否已收到
        public Boolean SettleMatchListFlag = false;//账户成交信息是否已收到
        public Boolean SettleDeliveryListFlag = false;//账户交割信息是否已收到
        public Boolean SettleTHoldListFlag = false;//账户持有的远期合约信息是否已收到
        public Boolean SettleTyHoldListFlag = false;//账户持有的货物订单信息是否已收到
        public Boolean SettleCoverListFlag = false;//账户轧差信息是否已收到
        public Boolean SettleUnExpiredCoverListFlag = false;//账户到期的轧差信息是否已收到

        public Boolean defaultDepositListFlag = false;//账户初始入金信息是否已收到
        /// <summary>
        /// Daily settlement records for the searched period, in received order. receivedSearchData
        /// replaces the whole list, and drawPic plots one point per entry from FBalance and labels
        /// the first and last entries with FundDate.
        /// </summary>
        public List<SettleClientBaseInfo> SettleClientBaseInfoList = new List<SettleClientBaseInfo>();
        public List<ClientCash> ClientCashList = new List<ClientCash>();
        public List<SettleMatch> SettleMatchList = new List<SettleMatch>();
        public List<SettleDelivery> SettleDeliveryList = new List<SettleDelivery>();
        public List<SettleTHold> SettleTHoldList = new List<SettleTHold>();
        public List<SettleTyHold> SettleTyHoldList = new List<SettleTyHold>();
        public List<SettleCover> SettleCoverList = new List<SettleCover>();
        public List<SettleCover> SettleUnExpiredCoverList = new List<SettleCover>();


        public AccountPic()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Largest and smallest whole-part balance of the current list. receivedSearchData computes
        /// them before invalidating, and drawPic reads them for the scale and the axis labels.
        /// </summary>
        private long DrawMax = 0;
        private long DrawMin = 0;
        /// <summary>
        /// Horizontal distance between consecutive points, recomputed on every drawPic call.
        /// </summary>
        private double perX = 0;
        private System.Drawing.Brush brush = System.Drawing.Brushes.White;
        private System.Drawing.Pen penFuzhu = System.Drawing.Pens.DarkRed;
        private System.Drawing.Pen penZuoBiao = System.Drawing.Pens.White;
        private System.Drawing.Pen penLine = System.Drawing.Pens.Red;
        private System.Drawing.Color background = System.Drawing.Color.Black;
        /// <summary>
        /// True once the search is cancelled or its chart has been painted. While it is set, the UI
        /// block in receivedSearchData returns before touching the window; Search_Click clears it
        /// right before sending.
        /// </summary>
        private Boolean canceledFlag = false;

        /// <summary>
        /// 查询历史账单事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears the previous period's records and flags before validation, so even a
                // rejected search leaves the lists empty.
                initData();
                //检查日期的有效性
                if (common.Utils.isNull(beginDate.Text))
                {
                    System.Windows.Forms.MessageBox.Show("请选择开始日期！", "系统提示");
                    beginDate.Focus();
                    return;
                }
                if (common.Utils.isNull(endDate.Text))
                {
                    System.Windows.Forms.MessageBox.Show("请选择结束日期！", "系统提示");
                    endDate.Focus();
                    return;
                }
                // The begin and end dates travel in the localSystemCode and systemCode fields of
                // the request; the reply arrives later through receivedSearchData.
                NetInfo lInfo = new NetInfo();
                lInfo.code = CommandCode.SearchHistoryAccount;
                lInfo.clientNo = mainWin.currentUser;
                lInfo.localSystemCode = beginDate.Text;
                lInfo.systemCode = endDate.Text;
                settleDate = lInfo.localSystemCode;
                //发送查询指令
                if (mainWin.msgServerConnectionObj != null && mainWin.msgServerConnectionObj.connection_status == common.Constants.TRADE_NETSTATUS_OK)
                {
                    // Resetting canceledFlag before sending lets the coming reply reach the UI
                    // block of receivedSearchData. Until then the waiting panel covers the hidden
                    // chart host.
                    canceledFlag = false;
                    groupbox_msg.Visibility = Visibility.Visible;
                    WinForm_Pic.Visibility = Visibility.Hidden;
                    groupbox_msg.Height = this.ActualHeight - 40;
                    button_cancel.Focus();
                    mainWin.msgServerConnectionObj.SendData(lInfo);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("服务器连接已断开，请重新登录后再查询！", "系统提示");
                    return;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void button_close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without an owner mainWin stays null, and logException then drops exceptions
                // silently.
                if (Owner != null)
                {
                    mainWin = Owner as MainWindow;
                    exceptionMsgLog = mainWin.exceptionMsgLog;
                }
                // The picture box is built only on the first load and invalidated so its
                // background is painted at once.
                if (pictureBox == null)
                {
                    initPictureBox(WinForm_Pic);
                    WinForm_Pic.Visibility = Visibility.Visible;
                    this.pictureBox.Invalidate();
                }
                common.Utils.setFontColor(Content as Grid, common.Constants.window_Foreground, common.Constants.window_Background);
                common.Utils.setButtonColor(Content as Grid, common.Constants.button_Foreground, common.Constants.button_Background);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Recursively removes the data\tmp folder under the current directory when the
                // window closes; any failure is only logged.
                String webUrl = CommonFunction.CommonFunction.getCurrentDir() + "\\data\\tmp\\";
                if (System.IO.Directory.Exists(webUrl))
                {
                    System.IO.Directory.Delete(webUrl, true);
                }
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Forwards to the main window's logger. Errors while logging are swallowed, so the catch
        /// blocks that call this cannot throw again.
        /// </summary>
        public void logException(Exception ex)
        {
            try
            {
                if (mainWin != null)
                {
                    mainWin.logException(ex);
                }
            }
            catch (Exception ex2)
            {
            }
        }

        /// <summary>
        /// Decides when the reply can be drawn: true as soon as the base-info list has arrived,
        /// whatever the other flags hold.
        /// </summary>
        public Boolean isAllDataReceived()
        {
            if ( SettleClientBaseInfoListFlag)//交易账户信息是否已收到
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Empties every list and flag and clears settleDate. With the list empty, the next paint
        /// draws only the background. It is called at search start, on cancel and when too few days
        /// come back.
        /// </summary>
        public void initData()
        {
            try
            {
               
                SettleClientBaseInfoList.Clear();//交易账户信息
                ClientCashList.Clear();//账号资金信息
                SettleMatchList.Clear();//账户成交信息
                SettleDeliveryList.Clear();//账户交割信息
                SettleTHoldList.Clear();//账户持有的远期合约信息
                SettleTyHoldList.Clear();//账户持有的货物订单信息
                SettleCoverList.Clear();//账户轧差信息
                SettleUnExpiredCoverList.Clear();//账户到期的轧差信息


                SettleClientBaseInfoListFlag = false;//交易账户信息是否已收到
                ClientCashListFlag = false;//账号资金信息是否已收到
                SettleMatchListFlag = false;//账户成交信息是否已收到
                SettleDeliveryListFlag = false;//账户交割信息是否已收到
                SettleTHoldListFlag = false;//账户持有的远期合约信息是否已收到
                SettleTyHoldListFlag = false;//账户持有的货物订单信息是否已收到
                SettleCoverListFlag = false;//账户轧差信息是否已收到
                SettleUnExpiredCoverListFlag = false;//账户到期的轧差信息是否已收到
                defaultDepositListFlag = false;//账户初始入金信息是否已收到
                settleDate = "";
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        public void receivedSearchData(NetInfo obj)
        {
            try
            {
                // Only replies tagged SettleClientBaseInfo in todayCanUse are parsed. infoT
                // carries the serialized records, decoded against the property layout returned by
                // SettleClientBaseInfo.MyPropToString.
                if (obj.todayCanUse == "SettleClientBaseInfo")
                {
                    SettleClientBaseInfoList = CommonFunction.CommonFunction.ObjectListFromString<SettleClientBaseInfo>(SettleClientBaseInfo.MyPropToString(), obj.infoT);
                    if (SettleClientBaseInfoList != null && SettleClientBaseInfoList.Count > 0)
                    {
                        for (int i = 0; i < SettleClientBaseInfoList.Count; ++i)
                        {
                            //将`还原为@
                            SettleClientBaseInfoList[i].FPostAddress = SettleClientBaseInfoList[i].FPostAddress.Replace("`", "@");
                        }
                    }
                    SettleClientBaseInfoListFlag = true;
                }
                
                if (isAllDataReceived())
                {
                    // Dispatcher.Invoke runs the block on the window's UI thread and waits for it,
                    // so the controls and DrawMax/DrawMin are updated there even when the reply is
                    // delivered on another thread.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (canceledFlag == true)
                        {
                            return;
                        }
                        groupbox_msg.Visibility = Visibility.Collapsed;
                        WinForm_Pic.Visibility = Visibility.Visible;
                        // A curve needs two points, and Graphics.DrawLines requires them. With
                        // fewer days the data is cleared, so the paint handler skips drawing.
                        if (SettleClientBaseInfoList.Count < 2)
                        {
                            int count = SettleClientBaseInfoList.Count;
                            initData();
                            System.Windows.Forms.MessageBox.Show("请至少选择大于等于2天有结算的日期期间，当前只有" + count + "个有结算的日期！", "系统提示");
                            beginDate.Focus();
                            return;
                        }
                        // DrawMax starts at 0, so it stays 0 when every balance is negative.
                        DrawMax = 0;
                        DrawMin = 0;
                        Boolean hasZero = false;
                        for (int i = 0; i < SettleClientBaseInfoList.Count; ++i)
                        {
                            if (common.Utils.PaseDouble(SettleClientBaseInfoList[i].FBalance.ToString()) > DrawMax)
                            {
                                // The cast to long truncates, so the range holds whole parts; for
                                // example, 120.75 becomes 120.
                                DrawMax = (long)SettleClientBaseInfoList[i].FBalance;
                            }
                            // The first entry always sets DrawMin because DrawMin starts at 0 and
                            // hasZero is false. After that, only smaller balances replace it, and
                            // hasZero stops a zero or negative minimum from being overwritten by
                            // the next entry. Balances 100, 0, 50 give DrawMin 100, then 0, and 0
                            // stays. Balances 100, 80, 120 give DrawMax 120 and DrawMin 80.
                            if ((common.Utils.PaseDouble(SettleClientBaseInfoList[i].FBalance.ToString()) < DrawMin) || DrawMin <= 0 && !hasZero)
                            {
                                DrawMin = (long)SettleClientBaseInfoList[i].FBalance;
                            }
                            if (common.Utils.PaseDouble(SettleClientBaseInfoList[i].FBalance.ToString()) <= 0)
                            {
                                hasZero = true;
                            }
                        }

                        // Invalidate only queues a repaint; the chart itself is drawn by
                        // pictureBox_Paint.
                        this.pictureBox.Invalidate();
                    }), new object[] { });
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 绘制资金走势图
        /// </summary>
        /// <param name="g"></param>
        public void drawPic(System.Drawing.Graphics g)
        {
            try
            {
                // This is the vertical plot height: the control height minus 68 pixels of margins.
                // For the 300-pixel host it is 232, split into five grid bands of 46.4 pixels
                // starting at y=40.
                double PicResizeWidth = pictureBox.Height - 68;
                System.Drawing.Font font = System.Drawing.SystemFonts.DefaultFont;
                // Pixels per unit of balance. It relies on DrawMax and DrawMin computed in
                // receivedSearchData. Balances 100..50 over 232 pixels give 4.64 pixels per unit.
                // When every balance has the same whole part the range is 0, the scale is 0 and the
                // curve runs flat along the top grid line.
                double PicResizeHeight = DrawMax == DrawMin ? 0 : PicResizeWidth / (DrawMax - DrawMin);
                float PicDlineStep = (float)(PicResizeWidth / 5);    //y轴分割线间距
                float picSatartY = 40f;
                int numberBit = 6;//单个数字的宽度
                // Left margin reserved for the y-axis labels, 6 pixels per digit of DrawMax plus
                // 5. DrawMax 120 gives 23, so at width 560 the plot spans 560-23-25 = 512 pixels.
                float specialNum = DrawMax.ToString().Length * numberBit + 5;//y轴刻度文字所占宽度
                float picSatartX = pictureBox.Width - specialNum - 25;

                for (int i = 0; i < 5; ++i)
                {
                    g.DrawLine(penFuzhu, new System.Drawing.PointF(specialNum, picSatartY + i * PicDlineStep), new System.Drawing.PointF(picSatartX + specialNum, picSatartY + i * PicDlineStep));
                    // Labels use long arithmetic, (i*range)/5 truncated. With DrawMax 120 and
                    // DrawMin 80 the five lines read 120, 112, 104, 96, 88, and the bottom axis
                    // gets DrawMin separately.
                    g.DrawString((DrawMax - i * (DrawMax - DrawMin) / 5).ToString(), font, brush, new System.Drawing.PointF(2, picSatartY + i * PicDlineStep - 5));
                }
                float arrowLength = 3;//坐标顶部箭头长度
                float arrowWidth = 15;//坐标顶部箭头宽度
                g.DrawLine(penZuoBiao, new System.Drawing.PointF(specialNum, picSatartY + 5 * PicDlineStep), new System.Drawing.PointF(picSatartX + specialNum + 5, picSatartY + 5 * PicDlineStep));
                g.DrawString(DrawMin.ToString(), font, brush, new System.Drawing.PointF(2, picSatartY + 5 * PicDlineStep - 10));


                //绘制x轴箭头
                g.DrawLine(penZuoBiao, new System.Drawing.PointF(picSatartX + specialNum + 5, picSatartY + 5 * PicDlineStep - arrowLength), new System.Drawing.PointF(picSatartX + specialNum + 5, picSatartY + 5 * PicDlineStep + arrowLength));
                g.DrawLine(penZuoBiao, new System.Drawing.PointF(picSatartX + specialNum + 5 + arrowWidth, picSatartY + 5 * PicDlineStep), new System.Drawing.PointF(picSatartX + specialNum + 5, picSatartY + 5 * PicDlineStep + arrowLength));
                g.DrawLine(penZuoBiao, new System.Drawing.PointF(picSatartX + specialNum + 5 + arrowWidth, picSatartY + 5 * PicDlineStep), new System.Drawing.PointF(picSatartX + specialNum + 5, picSatartY + 5 * PicDlineStep - arrowLength));

                //绘制y轴箭头
                g.DrawLine(penZuoBiao, new System.Drawing.PointF(specialNum, picSatartY + 5 * PicDlineStep), new System.Drawing.PointF(specialNum, 20));
                int startX = 20;
                g.DrawLine(penZuoBiao, new System.Drawing.PointF(specialNum - arrowLength, startX), new System.Drawing.PointF(specialNum + arrowLength, startX));
                g.DrawLine(penZuoBiao, new System.Drawing.PointF(specialNum, startX - arrowWidth), new System.Drawing.PointF(specialNum - arrowLength, startX));
                g.DrawLine(penZuoBiao, new System.Drawing.PointF(specialNum, startX - arrowWidth), new System.Drawing.PointF(specialNum + arrowLength, startX));

                g.DrawString("资金走势图", font, brush, new System.Drawing.PointF(specialNum + picSatartX / 2 - 30, 15));

                int num = SettleClientBaseInfoList.Count;
                System.Drawing.PointF[] points = new System.Drawing.PointF[num];
                // Each day takes an equal slot, so the last point sits one slot short of the
                // plot's right end. Five days over 512 pixels put points every 102.4 pixels, the
                // last at specialNum + 409.6.
                perX = picSatartX / num;
                for (int i = 0; i < num; ++i)
                {
                    System.Drawing.PointF point = new System.Drawing.PointF();
                    point.X = (float)(i * perX + specialNum);
                    // Y grows downward: DrawMax maps to y=40 and DrawMin to the bottom axis. With
                    // range 80..120 and scale 5.8, a balance of 100 lands at 5.8*20+40 = 156.
                    point.Y = (float)(PicResizeHeight * (DrawMax - common.Utils.PaseDouble(SettleClientBaseInfoList[i].FBalance.ToString())) + picSatartY);
                    points[i] = point;
                    // Only the first and last dates are written, shifted 30 pixels left to sit
                    // roughly centred under the point. The first label is kept at least 2 pixels
                    // from the left edge.
                    if (i == 0)
                    {
                        float val = specialNum + (float)(i * perX) - 5 * numberBit;
                        if(val<2)
                        {
                            val = 2;
                        }
                        g.DrawString(SettleClientBaseInfoList[i].FundDate.ToString("yyyy-MM-dd"), font, brush, new System.Drawing.PointF(val, pictureBox.Height - 24));
                    }
                    else if (i == num - 1)
                    {
                        float val = specialNum + (float)(i * perX) - 5 * numberBit;
                        // The last label is pulled left so that at least 66 pixels, room for the
                        // date, remain before the right edge.
                        if (pictureBox.Width - val < 11 * numberBit)
                        {
                            val = pictureBox.Width - 11 * numberBit;
                        }
                        g.DrawString(SettleClientBaseInfoList[i].FundDate.ToString("yyyy-MM-dd"), font, brush, new System.Drawing.PointF(val, pictureBox.Height - 24));
                    }
                }
                // DrawLines needs at least two points; receivedSearchData clears the list when
                // fewer days come back.
                g.DrawLines(penLine, points);
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 初始化资金走势图控件
        /// </summary>
        /// <param name="host"></param>
        public void initPictureBox(System.Windows.Forms.Integration.WindowsFormsHost host)
        {
            try
            {
                // Fixes the host at 300 pixels high and centred. drawPic reads the picture box's
                // actual Width and Height on each paint, so the chart follows these sizes.
                host.Margin = new System.Windows.Thickness(0, host.Margin.Top, 0, 0);
                host.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                host.VerticalAlignment = VerticalAlignment.Top;
                host.Height = 300;
                this.pictureBox = new System.Windows.Forms.PictureBox();
                this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
                this.pictureBox.Location = new System.Drawing.Point(0, 0);
                this.pictureBox.Name = "pictureBox";
                this.pictureBox.Size = new System.Drawing.Size(560, 300);
                this.pictureBox.TabIndex = 0;
                this.pictureBox.TabStop = false;
                // Hooking Paint here is what connects every Invalidate call to drawPic.
                this.pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Paint);
                this.pictureBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
                host.Child = this.pictureBox;
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 绘制资金曲线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                // The background is cleared on every paint, so an empty list shows a blank black
                // area.
                e.Graphics.Clear(background);
                if (SettleClientBaseInfoList.Count > 0)
                {
                    drawPic(e.Graphics);
                    // The first paint with data marks the search as finished. It hides the waiting
                    // panel and makes later replies skip the UI update until the next search.
                    if (!canceledFlag)
                    {
                        canceledFlag = true;
                        groupbox_msg.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void button_cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Marks the pending search as cancelled so that a reply arriving later returns
                // before invalidating. The cleared lists leave the chart blank.
                canceledFlag = true;
                groupbox_msg.Visibility = Visibility.Collapsed;
                WinForm_Pic.Visibility = Visibility.Visible;
                initData();
            }
            catch(Exception ex)
            {
                logException(ex);
            }
        }
    }
}
