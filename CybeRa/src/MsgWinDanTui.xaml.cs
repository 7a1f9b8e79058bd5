/*
 * A WPF dialog that shows a message and one order record in a grid, and lets the user pick how to
 * handle it: call BeiDongZhuiDan on the order, close it through the owner MainWindow, or just
 * close the dialog. The owner MainWindow is read as `main` in OnSourceInitialized and
 * Window_Loaded, and every later step depends on it. Each button ends by calling Close, so the
 * final BeiDongDealedFlag value and any call to updateStrategyOrderDataByDetailWeiTuoInfo are
 * decided in Window_Closing. The two action buttons set isPingZhuDongOrZhuijia before closing so
 * that Window_Closing takes its second branch.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using CybeRa.common;
using System.Windows.Threading;
using System.Collections.ObjectModel;

namespace CybeRa
{
    /// <summary>
    /// MsgWinDanTui.xaml 的交互逻辑
    /// </summary>
    public partial class MsgWinDanTui : Window
    {
        #region 被动单腿的属性

        /// <summary>
        /// The single order this dialog acts on; all buttons and Window_Closing read and change its
        /// status and BeiDongDealedFlag.
        /// </summary>
        private WeiTuoInfo weituoInfo;

        /// <summary>
        /// Holds only the order given to the constructor, and serves as the grid's ItemsSource; the
        /// parameterless constructor leaves it null.
        /// </summary>
        private ObservableCollection<WeiTuoInfo> weiTuoDataList_dantui;
        public ObservableCollection<WeiTuoInfo> WeiTuoDataList_dantui
        {
            get
            {
                return this.weiTuoDataList_dantui;
            }
            set
            {
                // PropertyChanged is raised only when a different collection instance is assigned,
                // not when items are added to the current one.
                if (this.weiTuoDataList_dantui != value)
                {
                    this.weiTuoDataList_dantui = value;
                    this.OnPropertyChanged("WeiTuoDataList_dantui");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        public int seconds = 10;
        public bool isShowDialog = true;
        public bool isAutoClose = true;
        public bool isCenterOwner = false;
        public bool isManualClose = true;

        /// <summary>
        /// Set to true only by the zhuijia and pingzhudong buttons, so Window_Closing marks the
        /// order handled and notifies main whatever branch those buttons took.
        /// </summary>
        private bool isPingZhuDongOrZhuijia = false;
        MainWindow main;
        public MsgWinDanTui()
        {
            InitializeComponent();
        }
        public MsgWinDanTui ( string msg,WeiTuoInfo weituo) {
            InitializeComponent();
            label_Msg.Text = msg;
            #region 被动单腿的列表
            this.weituoInfo = weituo;
            this.WeiTuoDataList_dantui = new ObservableCollection<WeiTuoInfo>();
            this.WeiTuoDataList_dantui.Add(weituo);
            #endregion
        }
        #region 被动腿的方法
        public void setMsg(string msg)
        {
            label_Msg.Text = msg;
        }

        private void button_Confirm_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (isShowDialog)
                {
                }

                // Closed by the close button or the window frame: orders still in YIPAIDUI or
                // BUFEN stay unhandled, and every other status counts as handled and is pushed to
                // main. For example, a BUFEN order ends with the flag false and main is not
                // called.
                if (!isPingZhuDongOrZhuijia)
                {
                    if (weituoInfo.status == Constants.TRADE_STATUS_YIPAIDUI || weituoInfo.status == Constants.TRADE_STATUS_BUFEN)
                    {
                        weituoInfo.BeiDongDealedFlag = false;
                    }
                    else
                    {
                        weituoInfo.BeiDongDealedFlag = true;
                        main.updateStrategyOrderDataByDetailWeiTuoInfo(weituoInfo);
                    }
                    
                }
                else
                {
                    weituoInfo.BeiDongDealedFlag = true;
                    main.updateStrategyOrderDataByDetailWeiTuoInfo(weituoInfo);
                }

                // Hands focus back to the owner and resets the grid's font colours before the
                // window goes away.
                main.Focus();
                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                 
            }
            catch (Exception exc)
            {
                this.logException(exc);
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                #region 被动腿的

                #region main
                // The owner must be a MainWindow; otherwise main stays null and the main calls
                // below throw, landing in the catch.
                main = this.Owner as MainWindow;
                #endregion

                if (weituoInfo != null)
                {
                    // The dialog's layout is adjusted only when the order has a strategyWeituoInfo
                    // whose code resolves to a StockInfo through main.
                    WeiTuoInfo atuoWeituo = weituoInfo.strategyWeituoInfo;

                    if (atuoWeituo != null)
                    {
                        //显示对应的策略的下单方式
                        StockInfo stockInfo = main.getStockInfoByCode(atuoWeituo.code);
                        #region 有三条自建，分步下单的情况（平主动按钮不可见）
                        if (stockInfo != null && stockInfo.strategyInfo.selfList.Count == 3)
                        {
                            button_pingzhudong.Visibility = Visibility.Collapsed;
                            // Since the pingzhudong button is collapsed and gives up its space,
                            // the close button's left margin is set to 80 while its other margins
                            // are kept.
                            button_close.Margin = new Thickness(80, button_close.Margin.Top, button_close.Margin.Right, button_close.Margin.Bottom);
                        }
                        #endregion

                        #region  
                        if(weituoInfo.status == Constants.TRADE_STATUS_ZHILING_FAIL || weituoInfo.status == Constants.TRADE_STATUS_ZIJIN_LESS)
                        {
                            // Hidden, unlike Collapsed above, keeps the zhuijia button's layout
                            // space, so the other buttons do not shift.
                            button_zhuijia.Visibility = Visibility.Hidden;
                        }
                        #endregion


                        #region  策略自动设置被动开启语音提醒
                        if (stockInfo != null && stockInfo.strategyInfo.danTuiVoiceNotice == "1")
                        {
                            // Only the exact string "1" turns on the alarm sound.
                            main.playVoice(main.alarmSoundFile);
                        }
                        #endregion
                    }
                }
                #region 被动腿主动腿的set
                dataGrid_WeiTuo.ItemsSource = this.WeiTuoDataList_dantui;
                #endregion
                #endregion

                // Runs even when weituoInfo is null, so button colours are always applied.
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
            }
            catch (Exception exc)
            {
                this.logException(exc);
            }
        }
        protected override void OnSourceInitialized(EventArgs e)
        {
            try
            {
                base.OnSourceInitialized(e);
                // Reads the owner before Loaded, so logException can forward errors raised early
                // in the window's life.
                if (this.main == null)
                    this.main = this.Owner as MainWindow;
            }
            catch (Exception exc)
            {
                this.logException(exc);
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            try
            {
                if (!isShowDialog)
                {
                    if (this.main != null)
                    {
                       
                    }
                }
            }
            catch (Exception exc)
            {
                logException(exc);
            }
        }

        private void button_close_Click(object sender, RoutedEventArgs e)
        {
            #region 矫正数据
            // Clears the flag for every status except the four listed. Window_Closing runs after
            // Close and sets the flag again from the status, so the value set here does not decide
            // the outcome.
            if (weituoInfo != null &&　weituoInfo.status != Constants.TRADE_STATUS_WANQUAN && weituoInfo.status != Constants.TRADE_STATUS_YICHEDAN && weituoInfo.status != Constants.TRADE_STATUS_YICHEYUDAN && weituoInfo.status != Constants.TRADE_STATUS_ZHILING_FAIL)
            {
                
                    weituoInfo.BeiDongDealedFlag = false;
                
            }
            #endregion
            this.Close();
        }


        private void button_zhuijia_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                #region  追加
                // Calls BeiDongZhuiDan only for an order not yet handled and not in WANQUAN,
                // YICHEDAN or YICHEYUDAN. Otherwise a message says whether it was already handled
                // or needs no handling.
                if (weituoInfo != null && weituoInfo.status != Constants.TRADE_STATUS_WANQUAN && weituoInfo.status != Constants.TRADE_STATUS_YICHEDAN && weituoInfo.status != Constants.TRADE_STATUS_YICHEYUDAN  && !weituoInfo.BeiDongDealedFlag)
                {
                    weituoInfo.BeiDongZhuiDan();
                }
                else if (weituoInfo.BeiDongDealedFlag)
                {
                    System.Windows.Forms.MessageBox.Show("已经处理过了！");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("已经不需要处理了！");
                }
                #endregion
                // These two flags are set whichever branch ran above, so Window_Closing then sets
                // BeiDongDealedFlag to true and calls
                // main.updateStrategyOrderDataByDetailWeiTuoInfo.
                isManualClose = false;
                isPingZhuDongOrZhuijia = true;
                this.Close();
            }
            catch (Exception exc)
            {
                logException(exc);
            }
        }

        /// <summary>
        /// Sends exceptions to the owner's logger when main is set. Any error raised while logging
        /// is caught and dropped, so the caller's catch block never throws.
        /// </summary>
        private void logException(Exception ex)
        {
            try
            {
                if (this.main != null)
                    this.main.logException(ex);
            }
            catch (Exception ex_)
            {
                ex_.GetType();
            }
        }

        private void button_pingzhudong_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                #region  平主动
                // Same eligibility check as zhuijia; the status then decides whether the order is
                // cancelled through main or PingCangZhuDong is called.
                if (weituoInfo != null && weituoInfo.status != Constants.TRADE_STATUS_WANQUAN && weituoInfo.status != Constants.TRADE_STATUS_YICHEDAN && weituoInfo.status != Constants.TRADE_STATUS_YICHEYUDAN && !weituoInfo.BeiDongDealedFlag)
                {
                    if (weituoInfo.status == Constants.TRADE_STATUS_YIPAIDUI)
                    {
                        // A YIPAIDUI order is marked isPingZhuDong and handled before it is passed
                        // to main.cancel_one_weituo_data.
                        WeiTuoInfo cancelWeiTuoInfo = weituoInfo;
                        cancelWeiTuoInfo.isPingZhuDong = true;
                        weituoInfo.BeiDongDealedFlag = true;
                        main.cancel_one_weituo_data(cancelWeiTuoInfo);
                    }
                    else if (weituoInfo.status != Constants.TRADE_STATUS_BUFEN)
                    {
                        weituoInfo.BeiDongDealedFlag = true;
                        weituoInfo.PingCangZhuDong();
                    }
                    else if (weituoInfo.status == Constants.TRADE_STATUS_BUFEN)
                    {
                        // A BUFEN order gets only a message, and the return skips Close, so the
                        // dialog stays open and its flags are not changed.
                        System.Windows.Forms.MessageBox.Show("被动腿部分成交时请自行处理主动腿的持仓！");
                        return;
                    }
                }
                else if (weituoInfo.BeiDongDealedFlag)
                {
                    System.Windows.Forms.MessageBox.Show("已经处理过了！");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("已经不需要处理了！");
                }
                #endregion
                // Reached after every branch except BUFEN, so Window_Closing takes its
                // action-button path.
                isManualClose = false;
                isPingZhuDongOrZhuijia = true;
                this.Close();
            }
            catch (Exception exc)
            {
                logException(exc);		
            }
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {

            }
            catch (Exception exc)
            {
                logException(exc);
            }
        }
        #endregion

    }
}
