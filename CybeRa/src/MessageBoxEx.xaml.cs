/*
 * Shows a modal risk notice whose OK button can be used only after the user ticks the
 * acknowledgement box. OK returns DialogResult true and the close button returns false, so the
 * caller decides based on that result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// MessageBoxEx.xaml 的交互逻辑
    /// </summary>
    public partial class MessageBoxEx : Window
    {
        public MessageBoxEx()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Title, notice and check-box text are set here in code at load time; any error
                // while loading is swallowed silently.
                this.Title = "风险提示";
                label_detail.Text = "交易该品种全额收取保证金即：需要占用当时合约价值的全部资金，同时，请客户注意由于目前最大交易手数/持仓限额十分有限，会产生客户下单失败或平仓失败的问题，遇到平仓失败时请客户致电交易盘房协助解决00852-55501234，由此产生的下单问题、平仓损失问题，我司概不负责，一切由客户本人承担。请客户在交易比特币期货前充分了解以上风险披露声明。";
                checkbox.Content = "已阅读以上风险披露仍确认交易该品种";
                
                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
              
                // Sets the notice text's foreground directly to window_Foreground after the
                // grid-wide colouring.
                label_detail.Foreground = Constants.window_Foreground;
            }
            catch (Exception ex)
            {

            }
        }

        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a modal window also closes it.
            this.DialogResult = false;
        }

        private void button_ok_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogResult = true;
                Close();
            }catch(Exception ex)
            {

            }
        }

        private void checkbox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An unchecked or indeterminate (null) state disables OK, so only a true check
                // enables it.
                button_ok.IsEnabled = checkbox.IsChecked == true ? true : false;
            }catch(Exception ex)
            {

            }
        }
        
    }
}
