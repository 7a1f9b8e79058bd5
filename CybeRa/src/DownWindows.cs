/*
 * A WPF settings window that shows order-placement values from an INI file and lets the user edit
 * them. The constructor groups the price and "beyond" text boxes into two lists, and Window_Loaded
 * then fills and prepares the form in a fixed order. INI access goes through kernel32's
 * private-profile functions against inipath, with one string per section and key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Runtime.InteropServices;
using CommonFunction;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// DownWindows.xaml 的交互逻辑
    /// </summary>
    public partial class DownWindows : Window
    {
        // 初始化 INI 读写函数
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        /// <summary>
        /// Copies up to size characters of the stored value into retVal and returns how many were
        /// copied.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// 主界面对象
        /// </summary>
        public MainWindow main;

        /// <summary>
        /// 下单配置文件的路径
        /// </summary>
        private String inipath = MainWindow.selfSetting + "\\config\\xiadan.ini";

        private XiaDanInfo xiadanInfo = null;

        private bool KuiSun_AutoForceClose_Flag = false;

        private bool saveFlag = true;

        private bool changedFlag = false;

        /// <summary>
        /// Stays false until Window_Loaded has run readConfigToTxt, then is set true.
        /// </summary>
        private bool canValidateFlag = false;

        /// <summary>
        /// Fourteen price boxes: four buy/buy, three buy/sale, three sale/buy and four sale/sale.
        /// </summary>
        private List<TextBox> textBoxList = new List<TextBox>();

        /// <summary>
        /// Seven difference boxes: three "Diff" and four "Same".
        /// </summary>
        private List<TextBox> textBoxBeyondList = new List<TextBox>();

        /// <summary>
        /// 基本小键盘MAP
        /// </summary>
        public Dictionary<string, object> keybordMap = new Dictionary<string, object>();

        public Dictionary<string, object> littleKeybordMap = new Dictionary<string, object>();

        public DownWindows()
        {

            InitializeComponent();
            initKeybordMap();

            // The named controls exist only after InitializeComponent, so these additions must
            // come after it.
            textBoxList.Add(textBox_BuyPrice_Buy_1);
            textBoxList.Add(textBox_BuyPrice_Buy_2);
            textBoxList.Add(textBox_BuyPrice_Buy_3);
            textBoxList.Add(textBox_BuyPrice_Buy_4);

            textBoxList.Add(textBox_BuyPrice_Sale_1);
            textBoxList.Add(textBox_BuyPrice_Sale_2);
            textBoxList.Add(textBox_BuyPrice_Sale_3);


            textBoxList.Add(textBox_SalePrice_Buy_1);
            textBoxList.Add(textBox_SalePrice_Buy_2);
            textBoxList.Add(textBox_SalePrice_Buy_3);


            textBoxList.Add(textBox_SalePrice_Sale_1);
            textBoxList.Add(textBox_SalePrice_Sale_2);
            textBoxList.Add(textBox_SalePrice_Sale_3);
            textBoxList.Add(textBox_SalePrice_Sale_4);

            textBoxBeyondList.Add(textBox_Beyond_Diff_1);
            textBoxBeyondList.Add(textBox_Beyond_Diff_2);
            textBoxBeyondList.Add(textBox_Beyond_Diff_3);

            textBoxBeyondList.Add(textBox_Beyond_Same_1);
            textBoxBeyondList.Add(textBox_Beyond_Same_2);
            textBoxBeyondList.Add(textBox_Beyond_Same_3);
            textBoxBeyondList.Add(textBox_Beyond_Same_4);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The "as" cast leaves main null when Owner is unset or is not a MainWindow, so Owner
            // must be assigned before the window loads.
            main = this.Owner as MainWindow;
            GetKEY();
            readConfigToTxt();
            canValidateFlag = true;
            // Called directly with null sender and args, so the handler must not dereference them.
            tabControl1_SelectionChanged(null, null);

            // 设置按钮颜色
            Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);

            // Cleared last, so any change flagged by the loading steps above is discarded and the
            // window starts unchanged.
            changedFlag = false;
        }

        /// <summary>
        /// 读取 INI 文件
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            string temp = "";
            // Values longer than the 255-character buffer come back cut short.
            System.Text.StringBuilder temp2 = new System.Text.StringBuilder(255);
            string temp3 = CommonFunction.CommonFunction.ConfirmFileAndModify(inipath);
            // The empty default makes a missing section or key return "".
            int i = GetPrivateProfileString(Section, Key, "", temp2, 255, temp3);

            if (temp2 != null)
            {
                temp = temp2.ToString();
            }

            return temp;

        }

        /// <summary>
        /// 写 INI 文件
        /// </summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            // Writes to inipath as is, without passing it through ConfirmFileAndModify as reads
            // do.
            WritePrivateProfileString(Section, Key, Value, inipath);
        }
    }
}
