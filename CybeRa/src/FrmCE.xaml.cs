/*
 * Runs a security-check dialog for a login on a new device, where the user proves identity either
 * by a preset security question and answer or by a code sent to their mobile. The caller sets
 * hasSetQA, userMobile, userId, userPwd, userType and mainWin before showing it; Window_Loaded
 * picks the starting mode from hasSetQA, masks the phone number and binds the question list.
 * btnApplyChkCd_Click and btnOK_Click build a VerifyInfo, serialise it into NetInfo.infoT and pass
 * it to mainWin.SendData. Results arrive through doInfoFromServer, which shows an error or closes
 * the dialog with DialogResult true. A DispatcherTimer and the second field hold off repeat code
 * requests for 120 seconds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using CommonClassLib;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// FrmCE.xaml 的交互逻辑
    /// </summary>
    public partial class FrmCE : Window
    {
        /// <summary>
        /// Drives the countdown on btnApplyChkCd; its Tick handler is attached in Window_Loaded and
        /// each code request starts it.
        /// </summary>
        DispatcherTimer tmrApplyChkCd = new DispatcherTimer();

        /// <summary>
        /// Picks the starting mode in Window_Loaded, and when false makes btnOK_Click refuse
        /// question-based verification.
        /// </summary>
        public bool hasSetQA;
        public string userMobile;
        public string userId;
        public string userPwd;
        public string userType;

        public MainWindow mainWin;

        /// <summary>
        /// Seconds left before another code may be requested: -1 until the first request, set to
        /// 120 by btnApplyChkCd_Click and counted down by tmrApplyChkCd_Tick.
        /// </summary>
        int second = -1;

        public FrmCE()
        {
            InitializeComponent();

            
        }

        #region "代理方法"

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //
            //  颜色显示
            //
            Utils.setFontColor(Content as Grid, Constants.window_Foreground, Constants.window_Background);
            //
            //  设置按钮颜色
            //
            Utils.setButtonColor(Content as Grid, Constants.button_Foreground, Constants.button_Background);


            SetMsg("您正在新设备上登录，请先进行安全认证！");

            // Setting IsChecked from code does not raise the radio buttons' Click handlers, so
            // changeMode is called directly to show the matching panel.
            if (hasSetQA)
            {
                rdoQuestion.IsChecked = true;
                rdoSmartPhone.IsChecked = false;
            }
            else
            {
                rdoQuestion.IsChecked = false;
                rdoSmartPhone.IsChecked = true;
            }
            changeMode();


            #region 设置自动将11位号码中间四位打上*号

            try
            {
                // For an 11-digit number, front keeps the first 3 digits, PadRight to length 7
                // adds 4 asterisks, and back adds the last 4, giving 3 digits, 4 stars, 4 digits.
                // A null or too short number throws, and the empty catch leaves txtSmartCd as it
                // was.
                string front = userMobile.Substring(0, 3);
                string back = userMobile.Substring(userMobile.Length - 4);
                int middle = userMobile.Length - 4;
                txtSmartCd.Text = front.PadRight(middle, '*') + back;
            }
            catch { }

            #endregion

            // If the list is not loaded yet, doInfoFromServer fills the combo box later, when a
            // GetVerifyQuestionList message arrives.
            if (mainWin.questionInfoLst != null)
            {
                this.cmbQuestion.ItemsSource = mainWin.questionInfoLst;
                cmbQuestion.DisplayMemberPath = "question";
                cmbQuestion.SelectedValuePath = "id";
                cmbQuestion.SelectedIndex = 0;
            }

            tmrApplyChkCd.Tick += new EventHandler(tmrApplyChkCd_Tick);
        }
        #endregion
        private void rdoQuestion_Click(object sender, RoutedEventArgs e)
        {
            changeMode();
        }

        private void rdoSmartPhone_Click(object sender, RoutedEventArgs e)
        {
            changeMode();
        }


        private void btnApplyChkCd_Click(object sender, RoutedEventArgs e)
        {

            NetInfo netInfo = new NetInfo();
            netInfo.code = CommandCode.ReqVerifyCode;
            netInfo.systemCode = mainWin.GetMacAddress();
            VerifyInfo verifyInfo = new VerifyInfo();
            verifyInfo.UserId = userId;
            verifyInfo.UserPwd = userPwd;
            // Type 2 with the mobile number is the phone-code form of VerifyInfo, the same values
            // btnOK_Click sends when a code is submitted.
            verifyInfo.type = "2";
            verifyInfo.mobile = userMobile;

            netInfo.infoT = verifyInfo.MyToString();
            mainWin.SendData(netInfo);

            // The countdown starts once the request is handed to SendData, not when the server
            // answers; the first tick, one second later, shows 119S and disables the button.
            second = 120;
            tmrApplyChkCd.Interval = TimeSpan.FromSeconds(1);
            tmrApplyChkCd.Start();
        }

        /// <summary>
        /// 验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {

            NetInfo netInfo = new NetInfo();
            netInfo.code = CommandCode.SafeVerify;
            // Of the two requests, only the final verification carries userType as clientNo.
            netInfo.clientNo = userType;
            netInfo.systemCode = mainWin.GetMacAddress();
            VerifyInfo verifyInfo = new VerifyInfo();
            verifyInfo.UserId = userId;
            verifyInfo.UserPwd = userPwd;

            // IsChecked is bool?, so comparing with true treats null as unchecked and falls
            // through to the phone-code branch.
            if (rdoQuestion.IsChecked == true)
            {
                // Checked again here because the user can switch to question mode by hand even
                // when no question was set.
                if (!hasSetQA)
                {
                    SetMsg("您未设置密保问题，请使用短信验证方式！");
                    return;
                }

                verifyInfo.type = "1";
                if (cmbQuestion.SelectedIndex != -1)
                {
                    // SelectedValue is the id of the chosen question, following the
                    // SelectedValuePath set when the list was bound.
                    verifyInfo.QA = cmbQuestion.SelectedValue.ToString();
                }
                else
                {
                    SetMsg("请选择密保问题！");
                    return;
                }
                
                
                verifyInfo.answer = txtAnswer.Text;
                if (string.IsNullOrEmpty(verifyInfo.answer))
                {
                    SetMsg("请输入密保答案！");
                    return;
                }
            }
            else
            {
                verifyInfo.type = "2";
                verifyInfo.mobile = userMobile;
                verifyInfo.verifyCode = txtChkCd.Text;
                if (string.IsNullOrEmpty(verifyInfo.verifyCode))
                {
                    SetMsg("请输入手机验证码！");
                    return;
                }
            }
            // Nothing is closed or changed after sending; the outcome is applied only when
            // doInfoFromServer receives the SafeVerify result.
            netInfo.infoT = verifyInfo.MyToString();
            mainWin.SendData(netInfo);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to false makes ShowDialog return false to the caller; WPF
            // allows this only for a window opened with ShowDialog.
            DialogResult = false;
            this.Close();
        }

        private void tmrApplyChkCd_Tick(object sender, EventArgs e)
        {
            
            // The decrement comes before the check, so from 120 the button shows 119S down to 1S,
            // and the tick that reaches 0 restores the label, re-enables the button and stops the
            // timer.
            second--;
            if (second > 0)
            {
                btnApplyChkCd.Content = string.Format("{0}S",second);
                btnApplyChkCd.IsEnabled = false;
            }
            else
            {
                btnApplyChkCd.Content = "发送验证码";
                btnApplyChkCd.IsEnabled = true;
                tmrApplyChkCd.Stop();
            }
        }

        /// <summary>
        /// 接收推送给窗口的验证信息
        /// </summary>
        /// <param name="netInfo"></param>
        public void doInfoFromServer(NetInfo netInfo)
        {
           
            // Dispatcher.Invoke runs the body on the window's UI thread and waits for it, so
            // callers on other threads never touch the controls directly.
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (netInfo.code == CommandCode.ReqVerifyCode)
                {
                    // Error codes not matched here leave the message label unchanged.
                    if (netInfo.errorCode == "10010")
                    {
                        SetMsg("手机验证码发送失败！");
                    }
                }
                else if (netInfo.code == CommandCode.SafeVerify)
                {
                    if (netInfo.errorCode == "10011")
                    {
                        SetMsg("您的密保问题错误！");
                    }
                    else if (netInfo.errorCode == "10012")
                    {
                        SetMsg("您的密保问题或者答案错误！");
                    }
                    else if (netInfo.errorCode == "10013")
                    {
                        SetMsg("您的验证码错误，请重新输入！");
                    }
                    else if (netInfo.errorCode == "10008")
                    {
                        SetMsg("验证错误次数超限，用户已冻结，请联系客服解冻！");
                    }
                    else if (netInfo.errorCode == "00000")
                    {
                        // On success the dialog closes with DialogResult true, which the caller of
                        // ShowDialog receives.
                        DialogResult = true;
                        this.Close();
                    }
                }
                else if (netInfo.code == CommandCode.GetVerifyQuestionList)
                {
                    this.cmbQuestion.ItemsSource = mainWin.questionInfoLst;
                    cmbQuestion.DisplayMemberPath = "question";
                    cmbQuestion.SelectedValuePath = "id";
                    cmbQuestion.SelectedIndex = 0;
                }
            }));
        }

        /// <summary>
        /// Both panels get the same top margin because only one is visible at a time; the footer
        /// position and window height stay the same in either mode.
        /// </summary>
        private void changeMode()
        {
            if (rdoQuestion.IsChecked == true)
            {
                pnlSmart.Visibility = Visibility.Collapsed;
                pnlQuestion.Visibility = Visibility.Visible;
                pnlQuestion.Margin = new Thickness(0, 60, 0, 0);
            }
            else if (rdoSmartPhone.IsChecked == true)
            {
                pnlQuestion.Visibility = Visibility.Collapsed;
                pnlSmart.Visibility = Visibility.Visible;
                pnlSmart.Margin = new Thickness(0, 60, 0, 0);
            }

            pnlFooter.Margin = new Thickness(0, 145, 0, 0);
            this.Height = 225;
        }

        private void SetMsg(string msg)
        {
            lblMsg.Content = msg;
            // Every message, including the first prompt, is shown in red.
            lblMsg.Foreground = Brushes.Red; 
        }

        

       
    }
}
