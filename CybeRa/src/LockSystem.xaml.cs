/*
 * Asks for a password to unlock the owning main window. When the unlock button loads, the window's
 * owner is taken as the main window. The unlock handler, also run by Enter in the password box,
 * checks the typed password against the main window's normal or inner password, chosen by
 * MainWindow.InnerLoginFlag. On a match it sets the main window fully opaque, clears its
 * lockSystem reference and closes; Exit closes the main window instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// LockSystem.xaml 的交互逻辑
    /// </summary>
    public partial class LockSystem : Window
    {
        /// <summary>
        /// Stays null unless the owner is a MainWindow, in which case unlocking does nothing.
        /// </summary>
        public MainWindow mainWin = null;
        public LockSystem()
        {
            InitializeComponent();
        }

        private void button_Unlock_Click(object sender, RoutedEventArgs e)
        {
            if (mainWin != null)
            {
                // A blank or whitespace-only entry is rejected, but the comparisons below use the
                // untrimmed password.
                if (passwordBox_Pwd.Password.Trim() == "")
                {
                    System.Windows.Forms.MessageBox.Show("请输入登录密码再点解锁按钮！");
                }
                else if (!MainWindow.InnerLoginFlag)
                {
                    if (mainWin.currentUserPwd != passwordBox_Pwd.Password)
                    {
                        System.Windows.Forms.MessageBox.Show("密码不正确！");
                    }
                    else
                    {
                        mainWin.Opacity = 1;
                        mainWin.lockSystem = null;
                        this.Close();
                    }
                }
                else if (MainWindow.InnerLoginFlag)
                {
                    // With the inner-login flag set, the inner password is checked instead.
                    if (mainWin.currentUserInnerPwd != passwordBox_Pwd.Password)
                    {
                        System.Windows.Forms.MessageBox.Show("密码不正确！");
                    }
                    else
                    {
                        mainWin.Opacity = 1;
                        mainWin.lockSystem = null;
                        this.Close();
                    }
                }
            }
        }

        private void button_Unlock_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.Owner != null)
                mainWin = this.Owner as MainWindow;
        }

        private void button_Exit_Click(object sender, RoutedEventArgs e)
        {
            // Throws if no MainWindow owner was found at load.
            this.mainWin.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every close, whether by unlock or otherwise, reports true to the caller.
            this.DialogResult = true;
        }

        private void Window_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (this.passwordBox_Pwd.IsFocused)
            {
                if (e.Key == System.Windows.Input.Key.Return)
                {
                    // The null arguments are safe because the handler never reads them.
                    button_Unlock_Click(null, null);
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            passwordBox_Pwd.Focus();
            Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
            Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
        }
    }
}
