/*
 * A WPF dialog for editing per-contract default order quantities, kept as one comma-separated line
 * per contract code with its open and close quantities. On load the config file is read into an
 * observable collection bound to the grid. Selecting a row copies its values into three text
 * boxes, and saving validates them against the owner's contract list, inserts or replaces the
 * record by code, and rewrites the whole file. changedFlag tracks edits so OK, Cancel and closing
 * can offer to save, while saveFlag lets Cancel suppress the closing prompt. The Owner must be a
 * MainWindow, which is asked to reload quantities after saves and on close.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using CommonClassLib;
using System.Runtime.InteropServices;
using CommonFunction;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// XiaDanDefault.xaml 的交互逻辑
    /// </summary>
    public partial class XiaDanDefault : Window
    {
        /// <summary>
        /// Grid source in file order; new codes are appended and replaced codes keep their
        /// position.
        /// </summary>
        private ObservableCollection<XiaDanDefaultInfo> XiaDanDefaultInfo { get; set; }
       [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath); 
       [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal,int size, string filePath);
       /// <summary>
       /// Cleared only by cancle_Click just before Close, so Window_Closing does not ask a second
       /// time after the user already answered.
       /// </summary>
       private bool saveFlag = true;
       /// <summary>
       /// Set by any TextChanged, including programmatic ones; cleared after load, row selection, a
       /// successful save, and deleting the record shown in the boxes.
       /// </summary>
       private bool changedFlag = false;
       private string xiadanDefalutDataFile = MainWindow.selfSetting + "\\config\\xiadanDefalut.cfg";

       public XiaDanDefault()
       {
           InitializeComponent();
       }

       private void readConfigToTxt() {
          
       }

       private void Window_Loaded(object sender, RoutedEventArgs e)
       {
           //读取XiaDanDefault.cfg
           this.XiaDanDefaultInfo = LoadXiaDanDefaultInfo(xiadanDefalutDataFile);
           Row_dataGrid.ItemsSource = this.XiaDanDefaultInfo;
           changedFlag = false;
           //设置GRID样式
           Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
           Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
       }

       private ObservableCollection<XiaDanDefaultInfo> LoadXiaDanDefaultInfo(string fileName)
       {
           // The path returned here, not the argument as passed, is the one opened.
           fileName = CommonFunction.CommonFunction.ConfirmFileAndModify(fileName);

           using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
           {
               using (StreamReader reader = new StreamReader(stream, Encoding.GetEncoding("GB2312")))
               {
                   // Splitting on both '\r' and '\n' handles CRLF and LF files alike.
                   // Blank lines are dropped by RemoveEmptyEntries.
                   String[] lineValue = reader.ReadToEnd().Split(new Char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                   ObservableCollection<XiaDanDefaultInfo> XiaDanDefaultInfo = new ObservableCollection<XiaDanDefaultInfo>();
                   // Each line needs at least three comma fields, or indexing throws, uncaught
                   // here, out of Window_Loaded; extra fields are ignored. Example: "AB, 2 ,3"
                   // gives lineType "AB", openSum "2", limitSum "3".
                   for (int i = 0; i < lineValue.Length; i++)
                   {
                       string itemValue = lineValue[i];
                       string[] itemValueArray = itemValue.Split(',');
                       string lineType = itemValueArray[0].Trim();
                       string openSum = itemValueArray[1].Trim();
                       string limitSum = itemValueArray[2].Trim();

                       XiaDanDefaultInfo.Add(new XiaDanDefaultInfo() { lineType = lineType, openSum = openSum, limitSum = limitSum });
                   }

                   return XiaDanDefaultInfo;
               }
           }
       }

       /// <summary>
       /// Checks run in order and stop at the first failure, which shows a message and focuses the
       /// offending box. The code must exactly match, case-sensitively, a code in the owner's
       /// StockDataList, and both quantities must be integers above zero. Any exception is logged
       /// through the owner and yields false.
       /// </summary>
       private bool  checkData() {
           bool falg = false;
           try
           { 
               if (Utils.isNull(textBox1.Text.Trim()))
               {
                   System.Windows.Forms.MessageBox.Show("合约代码不能为空！");
                   textBox1.Focus();
                   return false;
               }
               //校验合约是否是真实的合约
               bool contractFlag = false;
               for (int i = 0; i < ((MainWindow)this.Owner).StockDataList.Count; i++)
               {
                   if (Utils.nvl(((MainWindow)this.Owner).StockDataList[i].code).Equals(textBox1.Text.Trim()))
                   {
                       contractFlag = true;
                       break;
                   }
               }
               if (!contractFlag)
               {
                   System.Windows.Forms.MessageBox.Show("合约代码不正确！");
                   textBox1.Focus();
                   return false;
               }
               if (Utils.isNull(textBox2.Text.Trim()))
               {
                   System.Windows.Forms.MessageBox.Show("开仓数量不能为空！");
                   textBox2.Focus();
                   return false;
               }
               if (!Utils.IsInteger(textBox2.Text.Trim()) || Utils.PaseInt(textBox2.Text.Trim()) <= 0)
               {
                   System.Windows.Forms.MessageBox.Show("开仓数量必须是正整数！");
                   textBox2.Focus();
                   return false;
               }
               if (Utils.isNull(textBox3.Text.Trim()))
               {
                   System.Windows.Forms.MessageBox.Show("平仓数量不能为空！");
                   textBox3.Focus();
                   return false;
               }
               if (!Utils.IsInteger(textBox3.Text.Trim()) || Utils.PaseInt(textBox3.Text.Trim()) <= 0)
               {
                   System.Windows.Forms.MessageBox.Show("平仓数量必须是正整数！");
                   textBox3.Focus();
                   return false;
               } 
               falg = true;
           }
           catch (Exception ex)
           {
               ((MainWindow)this.Owner).exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString());
           }
           return falg;
       }

       private bool saveData() {
           if (checkData())
           {
               //记录向datagrid插入
               XiaDanDefaultInfo xiadanDefaultInfo = new XiaDanDefaultInfo()
               {
                   lineType = textBox1.Text,
                   openSum = textBox2.Text,
                   limitSum = textBox3.Text
               };
               // Upsert keyed on exact lineType: with "AB,1,1" stored, saving AB/5/2 replaces that
               // entry at the same index, while an unknown code is appended.
               int changedIndex = -1;
               for (int i = 0; i < this.XiaDanDefaultInfo.Count; i++) {
                   if (this.XiaDanDefaultInfo[i].lineType.Equals(xiadanDefaultInfo.lineType)) {
                       changedIndex = i;
                       break;
                   }
               }
               if (changedIndex == -1)
               {
                   this.XiaDanDefaultInfo.Add(xiadanDefaultInfo);
               }
               else { 
                   this.XiaDanDefaultInfo[changedIndex] = xiadanDefaultInfo;
               }
               // Validation failure returns false before any change, leaving the collection and
               // file untouched.
               Row_dataGrid.ItemsSource = this.XiaDanDefaultInfo; 
               // The file is rewritten on every successful save, so memory and disk stay in step.
               updateData();
               changedFlag = false;
               return true;
           }
           return false;
       }

       private void submit_Click(object sender, RoutedEventArgs e)
       {
           if (saveData())
           {
               MainWindow owner = (MainWindow)Owner;
               owner.ReloadXiaDanDefaultQuantity();
               System.Windows.Forms.MessageBox.Show("保存成功！");
           }
       }

       /// <summary>
       /// SelectedIndex only proves a row is selected; the record to remove is found through
       /// Items.CurrentItem, which DataGridRow_Selected keeps in step, and the first entry with
       /// that code is removed.
       /// </summary>
       private void delete_Click(object sender, RoutedEventArgs e)
       {
           int selectIndex = Row_dataGrid.SelectedIndex;
           if (selectIndex >= 0)
           {
               if (MessageBox.Show("确认要删除吗？", "删除确认", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
               {
                   for (int i = 0; i < this.XiaDanDefaultInfo.Count; i++)
                   {
                       if (this.XiaDanDefaultInfo[i].lineType.Equals(((XiaDanDefaultInfo)Row_dataGrid.Items.CurrentItem).lineType))
                       {
                           if (textBox1.Text.Trim().Equals(this.XiaDanDefaultInfo[i].lineType))
                           {
                               textBox1.Text = "";
                               textBox2.Text = "";
                               textBox3.Text = "";
                               // Reset after clearing, because the three assignments above raise
                               // TextChanged and would otherwise mark the dialog as edited.
                               changedFlag = false;
                           }
                           this.XiaDanDefaultInfo.Remove(this.XiaDanDefaultInfo[i]);
                           break;
                       }
                   }
                   Row_dataGrid.ItemsSource = this.XiaDanDefaultInfo;
                   updateData();
               }
           }
           else
           {
              System.Windows.Forms.MessageBox.Show("请先选择一行要删除的数据", "删除提示信息");
           }
       }

       /// <summary>
       /// Saves pending edits only when something changed and Cancel has not run; a failed
       /// validation returns before the reload. The window stays open, and any exception is
       /// swallowed.
       /// </summary>
       private void OK_Click(object sender, RoutedEventArgs e)
       {
           try
           {
               MainWindow owner = (MainWindow)Owner;
               if (changedFlag && saveFlag)
               {
                   if (!saveData())
                   {
                       return;
                   }
               }
               owner.ReloadXiaDanDefaultQuantity();
           }
           catch (Exception)
           { 
           }
       }

       /// <summary>
       /// Yes saves and stays open if validation fails, No discards the edits, Cancel aborts.
       /// saveFlag is cleared so Window_Closing skips its own prompt.
       /// </summary>
       private void cancle_Click(object sender, RoutedEventArgs e)
       {
           if (changedFlag)
           {
               MessageBoxResult result = MessageBox.Show("数据有改动，是否保存？", "保存确认", MessageBoxButton.YesNoCancel);
               if (result.Equals(MessageBoxResult.Yes))
               {
                   if (!saveData())
                   {
                       return;
                   }
               }
               else if (result.Equals(MessageBoxResult.Cancel)) {
                   return;
               }
           }
           this.saveFlag = false;
           this.Close();
       }

       private void DataGridRow_Selected(object sender, RoutedEventArgs e)
       {
           // Makes the clicked row the view's current item, which delete_Click relies on.
           Row_dataGrid.Items.MoveCurrentTo(Row_dataGrid.CurrentItem);
           
           XiaDanDefaultInfo t = Row_dataGrid.CurrentItem as XiaDanDefaultInfo;
           textBox1.Text = t.lineType;
           textBox2.Text = t.openSum;
           textBox3.Text = t.limitSum;
           // Must come after the three assignments, whose TextChanged events set the flag, so
           // merely selecting a row is not treated as an edit.
           changedFlag = false;
       }

       /// <summary>
       /// Serialises every record as "code,open,close", joined by LF to match the loader's split on
       /// '\r' and '\n'.
       /// </summary>
       private void updateData()
       {
           List<String> contentList = new List<String>();
           for (int i = 0; i < this.XiaDanDefaultInfo.Count; i++)
           {
               XiaDanDefaultInfo itemTemp = this.XiaDanDefaultInfo[i];
               string content = "";
               content += itemTemp.lineType + "," + itemTemp.openSum + "," + itemTemp.limitSum;
               contentList.Add(content);
           }

           // FileMode.CreateNew throws if the file exists, so the delete must come first;
           // File.Delete does nothing when the file is absent.
           File.Delete(xiadanDefalutDataFile);
           Stream writer = new FileStream(xiadanDefalutDataFile, FileMode.CreateNew, FileAccess.Write);
           StreamWriter writerStreamWriter = new StreamWriter(writer, Encoding.Default);

           for (int i = 0; i < contentList.Count; i++)
           {
               // Line breaks are stripped so a field containing one cannot split a record across
               // lines.
               writerStreamWriter.Write(contentList[i].Replace("\r\n", "").Replace("\r", "").Replace("\n", ""));
               writerStreamWriter.Write("\n");
           }

           writerStreamWriter.Flush();
           writerStreamWriter.Close();
       }

       private void Window_Unloaded(object sender, RoutedEventArgs e)
       {
       }

       /// <summary>
       /// Text changes in any of the three boxes mark the form as edited.
       /// </summary>
       private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
       {
           changedFlag = true;
       }

       private void textBox2_TextChanged(object sender, TextChangedEventArgs e)
       {
           changedFlag = true;
       }

       private void textBox3_TextChanged(object sender, TextChangedEventArgs e)
       {
           changedFlag = true;
       }

       /// <summary>
       /// Also runs for the title-bar close. With unsaved edits it asks Yes/No, and a failed save
       /// cancels the close. Otherwise the owner reloads quantities and regains focus.
       /// </summary>
       private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
       {
           MainWindow owner = (MainWindow)Owner;
           if (changedFlag && saveFlag)
           {
               if (MessageBox.Show("数据有改动，是否保存？", "保存确认", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes))
               {
                   if (!saveData())
                   {
                       e.Cancel = true;
                       return;
                   }
               }
           }
           owner.ReloadXiaDanDefaultQuantity();
           owner.Focus();
       }

       private void Window_SourceInitialized(object sender, EventArgs e)
       {
           // Clears any change mark raised while the window source was set up.
           changedFlag = false;
       }
    }

    /// <summary>
    /// 定义和XiaDanDefaultInfo里相对于的实体捆绑的类
    /// </summary>
    public class XiaDanDefaultInfo
    {
        public string lineType { get; set; }
        public string openSum { get; set; }
        public string limitSum { get; set; }
        public XiaDanDefaultInfo()
        {
        }
    }
}
