/*
 * Shows a message window that can count down and close itself, act as a modal or modeless notice,
 * or page through a shared list of ZDMessage items. Callers set the public flags (isShowDialog,
 * isAutoClose, isCenterOwner, seconds) before showing it. OnSourceInitialized and Window_Loaded
 * then read those flags to choose placement, topmost state and focus, and to decide whether a
 * one-second timer counts down to Close. A lazily created shared instance is set up for paging: it
 * shows the position label and the previous/next buttons, never auto-closes, and hides instead of
 * closing so it can be reused. Paging relies on the public source list and the CurrentMsg field,
 * which SetMsg keeps in step. Exceptions in handlers go to the owning MainWindow's logException.
 */
using CommonClassLib;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CybeRa.common;

namespace CybeRa
{
    public partial class MsgWin : Window
    {
        /// <summary>
        /// Backing field for the shared paging window, created on first access to InstantInstance.
        /// </summary>
        private static MsgWin instantInstance;
        public static MsgWin InstantInstance
        {
            get
            {
                if (instantInstance == null)
                {
                    // Created once and kept for the life of the process, because closing it is
                    // cancelled below and only hides it.
                    instantInstance = new MsgWin();
                    instantInstance.label.Visibility = System.Windows.Visibility.Visible;
                    instantInstance.button_pre.Visibility = System.Windows.Visibility.Visible;
                    instantInstance.button_next.Visibility = System.Windows.Visibility.Visible;
                    // The shared window is modeless and never counts down, so the timer is not
                    // started and DialogResult is never set for it.
                    instantInstance.isAutoClose = false;
                    instantInstance.isShowDialog = false;
                    instantInstance.isCenterOwner = false;
                    instantInstance.Closing += InstantInstance_Closing;
                }
                return instantInstance;
            }
        }

        private static void InstantInstance_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Cancelling the close and hiding the window keeps the single instance alive, so
                // later calls to InstantInstance can show it again.
                e.Cancel = true;
                instantInstance.Hide();
            }
            catch (Exception e1)
            {

            }
        }

        private MainWindow main;
        /// <summary>
        /// The message currently displayed, used by the previous/next handlers to find their
        /// position in source; only SetMsg sets it.
        /// </summary>
        private ZDMessage CurrentMsg = null;
        /// <summary>
        /// Assigned by the caller before paging; the navigation handlers assume it is not null.
        /// </summary>
        public BindingList<ZDMessage> source = null;

        private System.Windows.Forms.Timer timer_AutoClose = null;      //定时器
        public int seconds = 10;                                        //自动关闭秒数
        public bool isShowDialog = true;                                //是否显示为模态对话框
        public bool isAutoClose = true;                                 //是否自动关闭
        public bool isCenterOwner = false;                              //是否在父窗口居中

        //构造方法
        public MsgWin()
        {
            InitializeComponent();
        }
        //构造方法
        public MsgWin(string msg)
        {
            InitializeComponent();
            label_Msg.Text = msg;
        }
        //构造方法
        public MsgWin(string msg, bool autoClose, bool isShowDialog)
        {
            InitializeComponent();
            label_Msg.Text = msg;
            isAutoClose = autoClose;
            this.isShowDialog = isShowDialog;
        }
        //构造方法
        public MsgWin(string msg, bool autoClose, bool isShowDialog, bool isCenterOwner)
        {
            InitializeComponent();
            label_Msg.Text = msg;
            isAutoClose = autoClose;
            this.isShowDialog = isShowDialog;
            this.isCenterOwner = isCenterOwner;
        }
        //构造方法
        public MsgWin(string msg, int autoCloseSeconds, bool isShowDialog)
        {
            InitializeComponent();
            label_Msg.Text = msg;
            // This overload leaves isAutoClose at its default of true, so the given number of
            // seconds is always counted down.
            seconds = autoCloseSeconds;
            this.isShowDialog = isShowDialog;
        }

        /// <summary>
        /// Replaces only the text; unlike SetMsg(ZDMessage) it leaves CurrentMsg, the position
        /// label and the title unchanged.
        /// </summary>
        public void setMsg(string msg)
        {
            label_Msg.Text = msg;
        }

        //计时器事件
        void timer_Tick_AutoClose(object sender, EventArgs e)
        {
            try
            {
                ////更新界面上控件的显示内容。
                this.Dispatcher.Invoke(new Action(() =>
                {
                    //更新秒数
                    seconds--;
                    // With the default of 10, ticks one to ten show 9 down to 0, and the eleventh
                    // tick takes seconds to -1 and closes, about 11 seconds after load.
                    if (seconds >= 0)
                    {
                        //更新提示
                        button_Confirm.Content = "确定(" + seconds + "秒后自动关闭)";
                    }
                    else
                    {
                        Close();
                        timer_AutoClose.Stop();
                        // Cleared so the stopped timer is no longer referenced by the window.
                        timer_AutoClose = null;
                    }
                }));
            }
            catch (System.Exception ex)
            {
                main.logException(ex);
            }
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Confirm_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        private void button_Confirm_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // WPF allows DialogResult to be set only on a window opened with ShowDialog, so
                // the flag must match how the window was shown.
                if (isShowDialog)
                {
                    DialogResult = true;
                }
            }
            catch (System.Exception ex)
            {
                main.logException(ex);
            }
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // main is null if there is no Owner or the Owner is not a MainWindow.
                main = Owner as MainWindow;
                if (isAutoClose)
                {
                    //倒计时关闭。
                    timer_AutoClose = new System.Windows.Forms.Timer();
                    // One tick per second, so seconds counts whole seconds.
                    timer_AutoClose.Interval = 1000;            //设定1秒间隔
                    timer_AutoClose.Enabled = true;
                    timer_AutoClose.Tick += new EventHandler(timer_Tick_AutoClose);
                    timer_AutoClose.Start();        //开始运行计时器
                }
                else
                {
                    //无倒计时关闭。
                    button_Confirm.Content = "关 闭";
                    // Widened to fit the shorter close caption that is used when there is no
                    // countdown.
                    button_Confirm.Width = 80;
                }

                //是否一直显示在屏幕最上面
                Topmost = isShowDialog;
                // In modeless mode focus goes back to the owner, so the notice does not take input
                // from it.
                if (!isShowDialog)
                {
                    //如果是非对话框显示，则激活父窗口。
                    main.Activate();
                }
                else
                {
                    //如果是用对话框显示，则激活本身窗口
                    this.Focus();
                    //不激活本窗体，则标题栏显示灰色。
                    this.Activate();
                }
                //设定文字颜色
                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
                label_Msg.Foreground = Constants.window_Foreground;

            }
            catch (System.Exception ex)
            {
                main.logException(ex);
            }
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            try
            {
                base.OnSourceInitialized(e);
                // WPF raises OnSourceInitialized before Loaded, so main may not be set yet here.
                if (main == null)
                    main = Owner as MainWindow;
                if (!isShowDialog && !isCenterOwner)
                {
                }
                else
                {
                    // Dialogs always centre on the owner; modeless windows do so only when
                    // isCenterOwner is set.
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                }
            }
            catch (System.Exception ex)
            {
                main.logException(ex);
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            try
            {
                if (!isShowDialog && main != null)
                {
                }
            }
            catch (System.Exception ex)
            {
                main.logException(ex);
            }
        }

        private void button_preMsg_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ZDMessage msg = null;
                if (source.Count == 0)
                    return;
                // If CurrentMsg is no longer in source, msg stays null and SetMsg clears the
                // display instead of moving.
                if (source.Contains(CurrentMsg))
                {
                    int index = source.IndexOf(CurrentMsg);
                    // Stops at the first item; with three items and index 1, this moves to index 0
                    // and the label shows "1/3".
                    if (index <= 0)
                        return;
                    else
                        msg = source[index - 1];
                }
                SetMsg(msg);
            }
            catch (System.Exception ex)
            {
                main.logException(ex);
            }
        }

        private void button_nextMsg_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ZDMessage msg = null;
                if (source.Count == 0)
                    return;
                if (source.Contains(CurrentMsg))
                {
                    int index = source.IndexOf(CurrentMsg);
                    // Stops at the last item; with three items and index 2, nothing changes.
                    if (index >= source.Count - 1)
                        return;
                    else
                        msg = source[index + 1];
                }
                SetMsg(msg);
            }
            catch (System.Exception ex)
            {
                main.logException(ex);
            }
        }

        /// <summary>
        /// 设定消息，可以显示轮转。
        /// </summary>
        /// <param name="msg"></param>
        public void SetMsg(ZDMessage msg)
        {
            try
            {
                // The message is shown only if it belongs to source, so the position label and the
                // paging state always refer to the same list.
                if (source != null && msg != null && source.Contains(msg))
                {
                    CurrentMsg = msg;
                    int index = source.IndexOf(msg);
                    // The position is 1-based, so index 0 of 5 shows "1/5".
                    label.Content = string.Format("{0}/{1}", (index + 1), source.Count);
                    Title = msg.msgTitle;
                    label_Msg.Text = msg.msgDetail;
                }
                else
                {
                    // Any other case clears the label, the title and the text, leaving an empty
                    // window.
                    label.Content = "";
                    Title = "";
                    label_Msg.Text = "";
                }
            }
            catch (System.Exception ex)
            {
                main.logException(ex);
            }
        }
    }
}
