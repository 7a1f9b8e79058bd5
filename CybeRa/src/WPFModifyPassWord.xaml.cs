/*
 * Dialog in which the logged-in user either changes the login password or updates the security
 * question and its answer, chosen by two radio buttons. Its Owner must be the MainWindow, which
 * supplies the current password, login list, question list and SendData; none of these lookups are
 * null-checked. sendModifyPwsInfo validates the chosen form in a fixed order, shows the first
 * failing message and otherwise sends one request. Replies arrive separately through
 * do_ReceiveDate, which updates MainWindow state and closes the dialog after a successful password
 * change.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using CommonClassLib;
using CybeRa.common;
using System.Net.NetworkInformation;

namespace CybeRa
{
    /// <summary>
    /// WPFModifyPassWord.xaml 的交互逻辑
    /// </summary>
    public partial class WPFModifyPassWord : System.Windows.Window
    {
       
        public WPFModifyPassWord()
        {
            InitializeComponent();
          
            // Colors are applied here and again in Window_Loaded, where button colors are added
            // too.
            Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
            Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
            // Shows the panel matching whichever radio button the markup checks at start.
            changeMode();

            MainWindow mw = Owner as MainWindow;
            if (mw.questionInfoLst != null)
            {
                
                // Items are shown by their question text and identified by id, which is what
                // sendModifyPwsInfo sends as the chosen question.
                cmbQuestion.ItemsSource = mw.questionInfoLst;
                cmbQuestion.DisplayMemberPath = "question";
                cmbQuestion.SelectedValuePath = "id";
                this.cmbQuestion.SelectedIndex = 0;
            }

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Nothing is sent unless every check for the selected mode passes.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            sendModifyPwsInfo();
        }

        private void rdoPwd_Click(object sender, RoutedEventArgs e)
        {
            changeMode();
        }

        private void rdoQuestion_Click(object sender, RoutedEventArgs e)
        {
            changeMode();
        }

        #region  处理服务器返回的信息包及其解析
        /// <summary>
        /// 处理服务器返回的信息包及其解析
        /// </summary>
        /// <param name="obj"></param>
        public void do_ReceiveDate(NetInfo obj)
        {
            try
            {
                // Invoke runs the handler on the UI thread and blocks the calling thread until it
                // finishes, including while a message box stays open.
                this.Dispatcher.Invoke(new Action(
                   () =>
                   {
                       if (obj.code == CommandCode.MODIFYPW)
                       {
                           if (obj.errorCode == ErrorCode.SUCCESS)
                           {
                               System.Windows.Forms.MessageBox.Show("密码修改成功！", "修改密码提示");
                               MainWindow mw = Owner as MainWindow;
                               // Validation only lets letters and digits through, so the trimmed
                               // value equals the password that was sent.
                               mw.currentUserPwd = this.passwordBox2.Password.Trim();
                               // Every saved login entry gets the new password, not only the first
                               // one used for the request.
                               for (int i = 0; i < mw.loginInfoList.Count; i++)
                               {
                                   mw.loginInfoList[i].loginPwd = mw.currentUserPwd;
                               }
                               if (MainWindow.noticeModifyPasswordFlag == true)
                                 MainWindow.noticeModifyPasswordFlag = false;

                               this.Close();
                           }
                           else
                               if (obj.errorCode == ErrorCode.ERR_MODIFY_001)
                               {
                                   System.Windows.Forms.MessageBox.Show("旧密码错误！", "修改密码提示");
                               }
                               else
                                   if (obj.errorCode == ErrorCode.ERR_MODIFY_002)
                                   {
                                       System.Windows.Forms.MessageBox.Show("修改密码，出错！请重试！", "修改密码提示");
                                   }
                       };

                       // A successful answer update leaves the dialog open, unlike a password
                       // change.
                       if (obj.code == CommandCode.SetVerifyQA)
                       {
                           if (obj.errorCode == ErrorCode.SUCCESS)
                           {
                               System.Windows.Forms.MessageBox.Show("密保答案已更新！", "修改密码提示");

                           }
                           else if (obj.errorCode == "10002")
                           {
                               System.Windows.Forms.MessageBox.Show("交易密码错误，更新失败！", "修改密码提示");
                           }
                           else if (obj.errorCode == "10009")
                           {
                               System.Windows.Forms.MessageBox.Show("密保问题答案设置错误，请联系客服！", "修改密码提示");
                           }
                           
                       };

                   }), new object[0]);


            }
            catch (ZDException e)//为下方catch预留，
            {
                throw e;
            }
            catch (Exception ex)
            {
                MainWindow mw = Owner as MainWindow;
                throw new ZDException(ex, mw.modalName, "wpfmodifypassword", "do_ReceiveDate", LogLevel.SYSTEMERROR);
            }
        }
        #endregion


        private void sendModifyPwsInfo()
        {
            MainWindow mw = Owner as MainWindow;
            // Each check stops at its first failure, shows one message and focuses the field
            // concerned, so only one problem is reported per click.
            if (this.rdoPwd.IsChecked == true)
            {
                if (this.passwordBox1.Password.Trim() == "")
                {
                    System.Windows.Forms.MessageBox.Show("请输入旧密码！");
                    this.passwordBox1.Focus();
                }
                else if (this.passwordBox1.Password.Trim() != mw.currentUserPwd)
                {
                    System.Windows.Forms.MessageBox.Show("旧密码输入错误！");
                    this.passwordBox1.Focus();
                }
                else if (this.passwordBox2.Password == "")
                {
                    System.Windows.Forms.MessageBox.Show("请输入新密码！");
                    this.passwordBox2.Focus();
                }
                else if (!Utils.RegexValidate(this.passwordBox2.Password))
                {
                    System.Windows.Forms.MessageBox.Show("新密码不能包含特殊字符！");
                    this.passwordBox2.Focus();
                }
                else if (this.passwordBox2.Password.IndexOf(" ") > -1 || this.passwordBox2.Password.IndexOf("　") > -1)
                {
                    System.Windows.Forms.MessageBox.Show("新密码不能包含空格！");
                    this.passwordBox2.Focus();              
                }
                else
                {
                    // The new password needs at least one letter and one digit, may contain only
                    // letters and digits, and must be 8 or more long: abc12345 passes, abcdefgh
                    // fails for lacking a digit.
                    var bRet = Utils.RegexValidate("^(?=.*?[a-zA-Z])(?=.*?[0-9])[a-zA-Z0-9]{8,}$", this.passwordBox2.Password);
                    if (!bRet)
                    {
                        System.Windows.Forms.MessageBox.Show("新密码需至少8位，且包括数字及字母！");
                        this.passwordBox2.Focus();   
                    }
                    else if (this.passwordBox2.Password.Trim().Length < 8
                        || this.passwordBox2.Password.Trim().Length > 20)
                    {
                        System.Windows.Forms.MessageBox.Show("新密码必须为8到20位之间！");
                        this.passwordBox2.Focus();
                    }
                    else if (this.passwordBox2.Password.Trim() == this.passwordBox1.Password.Trim())
                    {
                        System.Windows.Forms.MessageBox.Show("新密码不能和旧密码相同！");
                        this.passwordBox2.Focus();
                    }
                    else if (this.passwordBox3.Password.Trim() == "")
                    {
                        System.Windows.Forms.MessageBox.Show("请再输入新密码！");
                        this.passwordBox3.Focus();
                    }
                    else
                        if (!this.passwordBox2.Password.Equals(this.passwordBox3.Password))
                        {
                            System.Windows.Forms.MessageBox.Show("2次输入的密码不相同，请确认！");
                        }
                        else
                        {
                                CommonClassLib.NetInfo obj = new NetInfo();
                                ModifyClientPWS cpObj = new ModifyClientPWS();
                                // Both user id and account number come from the first login entry,
                                // so loginInfoList must not be empty.
                                String userCode = mw.loginInfoList[0].userId;
                                obj.code = CommandCode.MODIFYPW;
                                obj.accountNo = mw.loginInfoList[0].accountNo;
                                cpObj.userCode = userCode;
                                cpObj.oldPws = this.passwordBox1.Password;
                                cpObj.newPws = this.passwordBox2.Password;
                                obj.infoT = cpObj.MyToString();
                                // The dialog stays open after sending; the outcome is shown only
                                // when do_ReceiveDate receives the reply.
                                mw.SendData(obj);
                        }
                }
            }
            else if (this.rdoQuestion.IsChecked == true)
            {
                // The current password must be re-entered and match the stored one before the
                // question or answer can change.
                if (this.txtPwd.Password.Trim() == "")
                {
                    System.Windows.Forms.MessageBox.Show("请输入交易密码！");
                    this.txtPwd.Focus();
                }
                else if (this.txtPwd.Password.Trim() != mw.currentUserPwd)
                {
                    System.Windows.Forms.MessageBox.Show("交易密码输入错误！");
                    this.txtPwd.Focus();
                }
                else if (this.cmbQuestion.SelectedIndex == -1)
                {
                    System.Windows.Forms.MessageBox.Show("请选择密保问题！");
                    this.txtPwd.Focus();
                }
                else if (this.txtAnswer.Text.Trim() == "")
                {
                    System.Windows.Forms.MessageBox.Show("请输入密保答案！");
                    this.txtAnswer.Focus();
                }
                else
                {
                   // The limit counts GB2312 bytes, where a Chinese character takes two bytes and
                   // an ASCII letter one: 50 Chinese characters make 100 bytes and pass, while 101
                   // ASCII letters fail.
                   int length1 = System.Text.Encoding.GetEncoding("GB2312").GetBytes(this.txtAnswer.Text.Trim()).Length;

                    if (length1 > 100)
                    {
                        System.Windows.Forms.MessageBox.Show("请输入正确密保答案，长度为1~50个字符！");
                        this.txtPwd.Focus();
                    }
                    else
                    {
                        CommonClassLib.NetInfo obj = new NetInfo();
                        obj.code = CommandCode.SetVerifyQA;
                        VerifyInfo QA = new VerifyInfo();
                        QA.UserId = mw.loginInfoList[0].userId;
                        QA.UserPwd = this.txtPwd.Password.Trim();
                        QA.type = "1";    //1-表示修改，0-表示新增
                        if (this.cmbQuestion.SelectedIndex != -1)
                        {
                            // SelectedValue is the chosen item's id, set up in Window_Loaded.
                            QA.QA = this.cmbQuestion.SelectedValue.ToString();
                        }
                        QA.answer = this.txtAnswer.Text.Trim();
                        obj.infoT = QA.MyToString();
                        mw.SendData(obj);
                        

                    }
                }
            }
        }
        /// <summary>
        /// If neither radio button is checked, both panels keep their current visibility.
        /// </summary>
        private void changeMode()
        {
            if (this.rdoPwd.IsChecked == true)
            {
                pnlPwd.Visibility = Visibility.Visible;
                pnlQuestion.Visibility = Visibility.Collapsed;
            }
            else if (this.rdoQuestion.IsChecked == true)
            {
                pnlPwd.Visibility = Visibility.Collapsed;
                pnlQuestion.Visibility = Visibility.Visible;
            }
        }
    }
}
