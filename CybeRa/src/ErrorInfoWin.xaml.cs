/*
 * Shows a window listing error messages held by the owning MainWindow, styled from that window's
 * FengGeInfo settings. When it loads with a MainWindow owner, Window_Loaded first calls
 * setDataGridDisplay to turn the style strings into brushes, fonts and sizes, then binds the grid
 * to mainWin.errorInfoList. Failures in either step are written to mainWin.exceptionMsgLog instead
 * of being raised. showDetail opens a modal MsgDetail for one entry of msgList, chosen by index.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CommonClassLib;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// ErrorInfoWin.xaml 的交互逻辑
    /// </summary>
    public partial class ErrorInfoWin : Window
    {
        /// <summary>
        /// Taken from Owner in Window_Loaded; setDataGridDisplay and every logging path read
        /// through it, so it must hold a MainWindow before they run.
        /// </summary>
        public MainWindow mainWin;
        /// <summary>
        /// The list that showDetail indexes into and passes whole to MsgDetail; the grid itself is
        /// bound to mainWin.errorInfoList, not to this collection.
        /// </summary>
        public ObservableCollection<ZDMessage> msgList = new ObservableCollection<ZDMessage>();
        public string modalName = "CybeRa";
        public string className = "ErrorInfoWin";   
        public ErrorInfoWin()
        {            
            InitializeComponent();
        }
        #region "代理方法"

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Without an owner nothing is bound or styled, so Owner must be set before the window
            // is shown for the grid to fill.
            if (Owner != null)
            {
                mainWin = Owner as MainWindow;
                try
                {
                    // setDataGridDisplay catches and logs its own errors, so ItemsSource is still
                    // bound even when styling fails.
                    setDataGridDisplay();
                    dataGrid_Msg.ItemsSource = mainWin.errorInfoList;
                }
                catch (Exception ex)
                {
                    mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString(), "Window_Loaded");
                }
                //
                //  颜色显示
                //
                Utils.setFontColor(Content as Grid, Constants.window_Foreground, Constants.window_Background);
                //
                //  设置按钮颜色
                //
                Utils.setButtonColor(Content as Grid, Constants.button_Foreground, Constants.button_Background);
            }
        }
        #endregion
        /// <summary>
        /// 设置列表显示
        /// </summary>
        public void setDataGridDisplay()
        {
            try
            {
                FengGeInfo fengGe = mainWin.fenggeInfo;

                // Each ConvertFromString throws on a string it cannot read; the catch below logs
                // it, and every setting after the failing line is left unapplied.
                BrushConverter brushConverter = new BrushConverter();
                Brush FrontColorHangQingData = (Brush)brushConverter.ConvertFromString(fengGe.hangQing_Font_Color_Data);
                Brush BackColorHangQingData = (Brush)brushConverter.ConvertFromString(fengGe.hangQing_BackColor_Data);
                Brush FrontColorHangQingHeader = (Brush)brushConverter.ConvertFromString(fengGe.hangQing_Font_Color_Header);
                Brush BackColorHangQingHeader = (Brush)brushConverter.ConvertFromString(fengGe.hangQing_BackColor_Header);

                Brush FrontColorOtherData = (Brush)brushConverter.ConvertFromString(fengGe.other_Font_Color_Data);
                Brush BackColorOtherData = (Brush)brushConverter.ConvertFromString(fengGe.other_BackColor_Data);
                Brush FrontColorOtherHeader = (Brush)brushConverter.ConvertFromString(fengGe.other_Font_Color_Header);
                Brush BackColorOtherHeader = (Brush)brushConverter.ConvertFromString(fengGe.other_BackColor_Header);

                FontStyleConverter fontStyleConver = new FontStyleConverter();
                FontWeightConverter fontWeightConver = new FontWeightConverter();
                FontFamilyConverter fontFamilyConverter = new FontFamilyConverter();

                //  表格样式
                Resources["hangqing_Header_BackColor"] = BackColorHangQingHeader;
                // Brushes go into this window's resource dictionary under fixed keys, so anything
                // that looks them up by key gets the configured colors; both sets are stored,
                // though the grid's own font settings below come only from the other_ fields.
                Resources["hangqing_Header_FontColor"] = FrontColorHangQingHeader;
                Resources["hangqing_Data_BackColor"] = BackColorHangQingData;
                Resources["hangqing_Data_FontColor"] = FrontColorHangQingData;

                Resources["other_Header_BackColor"] = BackColorOtherHeader;
                Resources["other_Header_FontColor"] = FrontColorOtherHeader;
                Resources["other_Data_BackColor"] = BackColorOtherData;
                Resources["other_Data_FontColor"] = FrontColorOtherData;

                // Rows and the column header share other_Line_Height, so one setting sizes both.
                dataGrid_Msg.RowHeight = Utils.PaseDouble(fengGe.other_Line_Height);
                dataGrid_Msg.ColumnHeaderHeight = Utils.PaseDouble(fengGe.other_Line_Height);

                dataGrid_Msg.FontSize = Utils.PaseDouble(fengGe.other_Font_Size);
                dataGrid_Msg.FontFamily = (FontFamily)fontFamilyConverter.ConvertFromString(fengGe.other_Font_Name);

                // Only the exact, case-sensitive string Bold makes the grid bold; any other value,
                // such as bold or Italic, gives Normal, and FontStyle is Normal in both branches.
                if (fengGe.other_Font_Type.Equals("Bold"))
                {
                    dataGrid_Msg.FontWeight = (FontWeight)fontWeightConver.ConvertFromString(fengGe.other_Font_Type);
                    dataGrid_Msg.FontStyle = (FontStyle)fontStyleConver.ConvertFromString("Normal");
                }
                else
                {
                    dataGrid_Msg.FontWeight = (FontWeight)fontWeightConver.ConvertFromString("Normal");
                    dataGrid_Msg.FontStyle = (FontStyle)fontStyleConver.ConvertFromString("Normal");
                }
                // SizeToCells sizes each column to its cell contents rather than to its header
                // text.
                dataGrid_Msg.ColumnWidth = (DataGridLength)new DataGridLengthConverter().ConvertFromString("SizeToCells");
                // The as cast yields null if the key is missing or is not a Style, which leaves
                // the grid on its default header style.
                dataGrid_Msg.ColumnHeaderStyle = this.Resources["Other_Header_Center"] as Style;
            }
            catch (Exception ex)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString(), "setdatagriddisplay");
            }
        }
        #region "私有方法和事件"

        private void MenuItem_DataGrid_MsgDetail_Click(object sender, RoutedEventArgs e)
        {
           
        }
        private void DataGridRow_Msg_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            
        }
        /// <summary>
        /// 根据index显示选中的消息详情
        /// </summary>
        /// <param name="index"></param>
        private void showDetail(int index)
        {
            try
            {
                // Indexes outside msgList, including -1 for no selection, are ignored without any
                // message.
                if (index >= 0 && index < msgList.Count)
                {
                    MsgDetail msgDetailWin = new MsgDetail();
                    // MsgDetail receives the whole list plus the index, not a single item.
                    msgDetailWin.initData(index, msgList);
                    // ShowDialog blocks here until the detail window closes.
                    msgDetailWin.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.ToString(), "showDetail");
            }
        }
        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
