/*
 * Shows the owner main window's personal messages in a grid, styled from the owner's appearance
 * settings, and opens a modal detail window for the chosen row. Everything starts in
 * Window_Loaded: it takes the owner as mainWin, styles the grid, copies the owner's personMsgList
 * into msgList and binds the grid to it. setDataGridDisplay reads mainWin.fenggeInfo, so mainWin
 * must be set before it runs. The context-menu item and a row double-click both send the selected
 * index to showDetail, which hands that index and msgList to a MsgDetail dialog.
 */
using ActivityLibraryComFunction;
using CommonClassLib;
using CommonFunction;
using System;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// PersonalMsg.xaml 的交互逻辑
    /// </summary>
    public partial class PersonalMsg : Window
    {
        /// <summary>
        /// Filled once on load, so messages that reach the owner's list while this window is open
        /// do not show up here.
        /// </summary>
        public ObservableCollection<ZDMessage> msgList = new ObservableCollection<ZDMessage>();
        public MainWindow mainWin;

        public string modalName = "CybeRa";
        public string className = "PersonalMsg";
        public PersonalMsg()
        {
            InitializeComponent();     
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With no owner nothing is loaded or styled, and the grid stays empty.
            if (Owner != null)
            {
                mainWin = Owner as MainWindow;
                try
                {
                    // Styling runs before binding, so the first rows are drawn with the configured
                    // brushes and fonts.
                    this.setDataGridDisplay();//表格整体样式      

                    //绑定个人消息
                    for (int i = 0; i < mainWin.personMsgList.Count; i++)
                    {
                        msgList.Add(mainWin.personMsgList[i]);
                    }
                    dataGrid_Msg.ItemsSource = msgList;


                    Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);//设置窗口按钮字体颜色
                    Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);//按钮背景颜色需要最后设置
                }
                catch (Exception ex)
                {
                    // The entry joins the failing method, message, stack trace and the full
                    // exception text.
                    mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR,
                        ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "Window_Loaded");
                }
            }
        }
        /// <summary>
        /// 设置表格各项内容的样式
        /// </summary>
        public void setDataGridDisplay()
        {
            try
            {
                // Each colour string goes through BrushConverter, which throws on text it cannot
                // parse. The catch below then logs it, and every setting after the failing line is
                // skipped.
                FengGeInfo myFengge = mainWin.fenggeInfo;
                BrushConverter brushConvert = new BrushConverter();

                Brush hangqing_Data_Font_Color = (Brush)brushConvert.ConvertFromString(myFengge.hangQing_Font_Color_Data);
                Brush hangqing_Data_Back_Color = (Brush)brushConvert.ConvertFromString(myFengge.hangQing_BackColor_Data);
                Brush hangqing_Header_Font_Color = (Brush)brushConvert.ConvertFromString(myFengge.hangQing_Font_Color_Header);
                Brush hangqing_Header_Back_Color = (Brush)brushConvert.ConvertFromString(myFengge.hangQing_BackColor_Header);

                Brush other_Data_Font_Color = (Brush)brushConvert.ConvertFromString(myFengge.other_Font_Color_Data);
                Brush other_Data_Back_Color = (Brush)brushConvert.ConvertFromString(myFengge.other_BackColor_Data);
                Brush other_Header_Font_Color = (Brush)brushConvert.ConvertFromString(myFengge.other_Font_Color_Header);
                Brush other_Header_Back_Color = (Brush)brushConvert.ConvertFromString(myFengge.other_BackColor_Header);

                FontStyleConverter fontStyleConvert = new FontStyleConverter();
                FontWeightConverter fontWeightConvert = new FontWeightConverter();
                FontFamilyConverter fontfamilyConvert = new FontFamilyConverter();
                // The brushes are stored as window resources under fixed keys, so styles that look
                // up these keys get the configured colours.
                this.Resources["hangqing_Header_BackColor"] = hangqing_Header_Back_Color;
                this.Resources["hangqing_Header_FontColor"] = hangqing_Header_Font_Color;
                this.Resources["hangqing_Data_BackColor"] = hangqing_Data_Back_Color;
                this.Resources["hangqing_Data_FontColor"] = hangqing_Data_Font_Color;

                this.Resources["other_Header_BackColor"] = other_Header_Back_Color;
                this.Resources["other_Header_FontColor"] = other_Header_Font_Color;
                this.Resources["other_Data_BackColor"] = other_Data_Back_Color;
                this.Resources["other_Data_FontColor"] = other_Data_Font_Color;

                // Rows and the column header share other_Line_Height, so they always have the same
                // height.
                dataGrid_Msg.RowHeight = Utils.PaseDouble(myFengge.other_Line_Height);
                dataGrid_Msg.ColumnHeaderHeight = Utils.PaseDouble(myFengge.other_Line_Height);
                dataGrid_Msg.FontSize = Utils.PaseDouble(myFengge.other_Font_Size);
                dataGrid_Msg.FontFamily = (FontFamily)fontfamilyConvert.ConvertFromString(myFengge.other_Font_Name);
                // The match is exact and case-sensitive, so only "Bold" gives bold text. Any other
                // value, such as "bold" or "Italic", gives normal weight, and the font style is
                // Normal in both branches.
                if (myFengge.other_Font_Type.Equals("Bold"))
                {
                    dataGrid_Msg.FontWeight = (FontWeight)fontWeightConvert.ConvertFromString(myFengge.other_Font_Type);
                    dataGrid_Msg.FontStyle = (FontStyle)fontStyleConvert.ConvertFromString("Normal");
                }
                else
                {
                    dataGrid_Msg.FontWeight = (FontWeight)fontWeightConvert.ConvertFromString("Normal");
                    dataGrid_Msg.FontStyle = (FontStyle)fontStyleConvert.ConvertFromString("Normal");
                }
                // The "as" cast gives null if the resource is missing or is not a Style, which
                // leaves the header with no style.
                dataGrid_Msg.ColumnHeaderStyle = Resources["Other_Header_Center"] as Style;
            }
            catch (Exception ex)
            {
                mainWin.exceptionMsgLog.log(LogLevel.SYSTEMERROR,
                   ex.ToString(), "setdatagriddisplay");
            }
        }
        private void MenuItem_DataGrid_MsgDetail_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 when no row is selected, so the click does nothing.
            if (dataGrid_Msg.SelectedIndex < 0) return;
            showDetail(dataGrid_Msg.SelectedIndex);
        }

        private void DataGridRow_Msg_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (dataGrid_Msg.SelectedIndex < 0) return;
            showDetail(dataGrid_Msg.SelectedIndex);
        }

        /// <summary>
        /// 显示具体的内容详情
        /// </summary>
        /// <param name="index"></param>
        private void showDetail(int index)
        {
            try
            {
                // The bounds are checked again here, so a stale index from a shrunken list opens
                // nothing instead of throwing.
                if (index >= 0 && index < msgList.Count)
                {
                    MsgDetail send = new MsgDetail();
                    // The dialog gets the position together with the whole collection rather than
                    // a single message.
                    send.initData(index, msgList);
                    // ShowDialog blocks this window until the detail window is closed.
                    send.ShowDialog();                   
                }
            }
            catch (Exception ex)
            {
                mainWin.exceptionMsgLog.log(CommonClassLib.LogLevel.SYSTEMERROR,
               ex.ToString(), "showDetail");
            }
        }

        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        
    }
}
