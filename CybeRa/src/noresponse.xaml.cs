/*
 * Shows a window with text read from data\NoResponse.txt and reports through DialogResult whether
 * the user left through the Close button. exitFlag starts true and only the Close button clears
 * it. Every close, including the title-bar button and the automatic close when the file is
 * missing, passes through Window_Closing into button_Exit_Click, which sets DialogResult from that
 * flag. Errors are forwarded to the owning MainWindow when one is known.
 */
using System.Windows;
using System.Windows.Controls;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// NoResponse.xaml 的交互逻辑
    /// </summary>
    public partial class NoResponse : Window
    {
        public MainWindow main;
        /// <summary>
        /// True means the window was left by any route other than the Close button, which makes
        /// DialogResult false.
        /// </summary>
        private bool exitFlag = true;
        //构造方法
        public NoResponse()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                //加载数据
                if (Owner != null && main == null)
                {
                    // The file is read only when main has not already been assigned, so a caller
                    // that sets main before showing the window skips loading.
                    main = Owner as MainWindow;
                    // The path is built from the process's current working directory, which may
                    // differ from the executable's folder.
                    string noResppnsePath = System.IO.Directory.GetCurrentDirectory() + "\\data\\NoResponse.txt";
                    if (!System.IO.File.Exists(noResppnsePath))
                    {
                        // With no file the window closes at once, and the closing path sets
                        // DialogResult to false.
                        Close();
                        return;
                    }
                    System.IO.FileStream stream = new System.IO.FileStream(noResppnsePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.StreamReader sreader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8);
                    sreader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                    System.Text.StringBuilder content = new System.Text.StringBuilder();
                    string buff;
                    //循环读文件至尾部
                    while ((buff = sreader.ReadLine()) != null)
                    {
                        // ReadLine drops the line endings, so every line is rejoined with "\n",
                        // whatever ending the file used.
                        content.Append(buff + "\n");
                    }
                    sreader.Close();
                    sreader.Dispose();
                    stream.Close();
                    stream.Dispose();
                    // Appended rather than assigned, so any text already in the box is kept.
                    textBox_Msg.Text += content.ToString();
                }
                //按钮获得焦点
                button_Close.Focus();
                //设定文字颜色
                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
            }
            catch (System.Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 关闭按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Cleared before Close so that the closing path reports true.
                exitFlag = false;
                Close();
            }
            catch (System.Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Routed through the exit handler so that every way of closing sets DialogResult
                // from exitFlag.
                button_Exit_Click(null, null);
            }
            catch (System.Exception ex)
            {
                logException(ex);
            }
        }

        private void button_Exit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // If the window was not opened with ShowDialog, setting DialogResult throws, and
                // the exception is caught and logged below.
                if (exitFlag)
                {
                    //退出按钮
                    this.DialogResult = false;
                }
                else
                {
                    //关闭按钮
                    this.DialogResult = true;
                }
            }
            catch (System.Exception ex)
            {
                logException(ex);
            }
        }

        /// <summary>
        /// Logging happens only when main is known, and any error raised while logging is swallowed
        /// so that error handling cannot throw.
        /// </summary>
        private void logException(System.Exception ex)
        {
            try
            {
                if (main != null)
                {
                    main.logException(ex);
                }
            }
            catch (System.Exception e1)
            { }
        }
    }
}
