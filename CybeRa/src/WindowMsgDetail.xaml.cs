/*
 * Shows one message's title and detail in a window styled with shared color constants. A caller
 * picks the message with one of the initData overloads before the window loads, and Window_Loaded
 * reads it then. A message passed directly takes precedence over a list and index.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CybeRa.common;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using System.Resources;
using CommonClassLib;


namespace CybeRa
{
    /// <summary>
    /// MsgDetail.xaml 的交互逻辑
    /// </summary>
    public partial class MsgDetail : Window
    {
        public ObservableCollection<ZDMessage> msgList = null;
        private ZDMessage msg = null;
        /// <summary>
        /// -1 means no list position was chosen; the load step then skips the list.
        /// </summary>
        public int currentMsgIndex = -1;

        public MsgDetail()
        {
            InitializeComponent();
        }

        public void initData(int index, ObservableCollection<ZDMessage> msgList)
        {
            this.currentMsgIndex = index;
            this.msgList = msgList;
        }

        public void initData(ZDMessage msg)
        {
            this.msg = msg;
        }

        /// <summary>
        /// With three items and index 3 the count check fails, so the labels stay unfilled, but the
        /// colors are still applied. Any exception here is swallowed, so the window still opens.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (msg != null)
                {
                    label_title.Content = msg.msgTitle;
                    label_detail.Text = msg.msgDetail;
                }
                else if (currentMsgIndex != -1 && msgList != null && msgList.Count > currentMsgIndex)
                {
                    label_title.Content = msgList[currentMsgIndex].msgTitle;
                    label_detail.Text = msgList[currentMsgIndex].msgDetail;
                }
                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
                label_detail.Foreground = Constants.window_Foreground;

            }
            catch (Exception)
            {

            }
        }

        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
