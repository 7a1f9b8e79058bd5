/*
 * Shows the settlement messages collected by the owner's front-server connection in a text box,
 * themes the window, and closes on request.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CommonClassLib;
using CybeRa.common;
using System.Windows.Controls.Primitives;

namespace CybeRa
{
    /// <summary>
    /// SettleMsgInner.xaml 的交互逻辑
    /// </summary>
    public partial class SettleMsgInner : Window
    {
        /// <summary>
        /// Front-server connection taken from the owning MainWindow; its settleInfoList supplies
        /// the text.
        /// </summary>
        private CommunicationServer_CITT main;
        public SettleMsgInner()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The null check on main copies the messages only on the first load. Entries are
                // appended back to back with no separator.
                if (this.Owner != null && main == null)
                {
                    main = (this.Owner as MainWindow).frontServerConnectionObj_CITT;

                    for (int i = 0; i < main.settleInfoList.Count; i++)
                    {
                        textBox_Msg.Text += main.settleInfoList[i];
                    }
                }

                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                Utils.setButtonColor(this.Content as Grid, Constants.button_Foreground, Constants.button_Background);
            }
            catch (Exception ex) { ex.GetHashCode(); }
        }

        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
