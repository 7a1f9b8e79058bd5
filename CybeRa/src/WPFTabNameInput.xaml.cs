/*
 * Small dialog that asks for a tab name and rejects any name containing a listed ASCII or
 * full-width symbol. OK checks the trimmed text character by character and keeps the dialog open
 * on the first symbol found, otherwise returning true. Cancel returns false. Text left empty
 * passes the check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace CybeRa
{
    /// <summary>
    /// WPFTabNameInput.xaml 的交互逻辑
    /// </summary>
    public partial class WPFTabNameInput
    {
        /// <summary>
        /// Characters not listed here, including letters, digits and spaces, are allowed.
        /// </summary>
        private String fuhao = "`~!@#$%^&*()_+-=[]{}\\|;:'\",<.>/?·~！@#￥%……&*（）——+-=【】{}、|；‘：“，。、《》？";
        public WPFTabNameInput()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // An empty or all-space entry skips the loop and is accepted; "a-b" is rejected
            // because '-' is listed.
            for (int i = 0; i < this.textBox1.Text.Trim().Length; i++)
            {
                if (this.fuhao.IndexOf(this.textBox1.Text.Trim().Substring(i, 1)) > -1)
                {
                    System.Windows.Forms.MessageBox.Show("不能包含符号！");
                    this.textBox1.Focus();
                    return;
                }
            }

            // Only reached when no symbol was found.
            this.DialogResult = true;
            this.Close();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
