/*
 * A dialog that lists the owner main window's system messages and holds a checkbox tied to the
 * "SystemMsg/ShowFlag" entry in that window's message config. On load it reads the flag and the
 * message list from the owner, and on closing it writes the checkbox state back into that config
 * and saves the whole config to file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// Interaction logic for systemmsg.xaml
    /// </summary>
    public partial class SystemMsg : Window
    {
        /// <summary>
        /// Set from Owner in Window_Loaded; it supplies the message list, the config dictionary and
        /// the file path that saveFlag uses.
        /// </summary>
        private MainWindow main = null;

        public bool isLoad = false;
        public SystemMsg()
        {
            InitializeComponent();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.Owner != null)
                {

                    main = this.Owner as MainWindow; //获取父窗体


                    // Any value other than "1" checks the box; saveFlag stores checked as "0", so
                    // a saved "0" reloads as checked.
                    if (Utils.getIniValue("SystemMsg", "ShowFlag", main.msgConfig) != "1")
                    {

                        checkBox_ShowFlag.IsChecked = true;

                    }


                    if (main.systemMsgList.Count > 0)
                    {
                        // Each message adds a title line, a detail line indented by two spaces,
                        // and a blank separator line.
                        for (int i = 0; i < main.systemMsgList.Count; i++)
                        {
                            //表头显示
                            textBox_Msg.Text += main.systemMsgList[i].msgTitle + "\r\n";
                            textBox_Msg.Text += "  " + main.systemMsgList[i].msgDetail + "\r\n";
                            textBox_Msg.Text += "\r\n";

                        }




                    }
                    Utils.setFontColor((this.Content) as Grid, Constants.window_Foreground, Constants.window_Background);
                    Utils.setButtonColor((this.Content) as Grid, Constants.button_Foreground, Constants.button_Background);

                }
            }
            catch (Exception ex)
            {
                ex.GetHashCode();
            }
        }






        private void button_Close_Click(object sender, RoutedEventArgs e)
        {

            this.Close();
        }

        private void saveFlag()
        {

            // The in-memory dictionary is updated first, so the next line writes the new flag
            // along with every other config entry.
            Utils.updateDictionaryValue("SystemMsg", "ShowFlag", checkBox_ShowFlag.IsChecked == true ? "0" : "1", main.msgConfig, true);
            Utils.saveFileContent_UTF8(main.msgServerSetFile, Utils.changeDictionaryToListString(main.msgConfig));
        }



        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Saving here rather than in button_Close_Click also covers closing the window by any
            // other means.
            saveFlag();

        }




    }
}
