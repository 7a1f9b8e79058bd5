using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CybeRa.common;

namespace CybeRa
{
    /// <summary>
    /// 快速查找合约：输入合约代码或名称的一部分，列出匹配的合约(Constants.glstKeyWords，"代码：名称")，
    /// 回车或双击选中后在行情列表中定位该合约。
    /// </summary>
    public class KeySpirit : Window
    {
        private TextBox textBox_Key;
        private ListBox listBox_Contract;

        public KeySpirit()
        {
            this.Title = "快速查找";
            this.Width = 260;
            this.Height = 320;
            this.ResizeMode = ResizeMode.NoResize;
            this.ShowInTaskbar = false;

            Grid grid = new Grid();
            grid.Margin = new Thickness(4);
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            textBox_Key = new TextBox();
            textBox_Key.TextChanged += textBox_Key_TextChanged;
            textBox_Key.PreviewKeyDown += textBox_Key_PreviewKeyDown;
            Grid.SetRow(textBox_Key, 0);
            grid.Children.Add(textBox_Key);
            listBox_Contract = new ListBox();
            listBox_Contract.Margin = new Thickness(0, 4, 0, 0);
            listBox_Contract.MouseDoubleClick += (sender, e) => selectContract();
            listBox_Contract.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    selectContract();
                }
            };
            Grid.SetRow(listBox_Contract, 1);
            grid.Children.Add(listBox_Contract);
            this.Content = grid;

            this.Loaded += (sender, e) =>
            {
                Utils.setFontColor(this.Content as Grid, Constants.window_Foreground, Constants.window_Background);
                textBox_Key.Focus();
            };
            this.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Escape)
                {
                    this.Close();
                }
            };
        }

        //按输入的内容过滤合约，不区分大小写
        private void textBox_Key_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The list is cleared before the empty-key check, so a blank or whitespace-only
                // input leaves the list empty.
                listBox_Contract.Items.Clear();
                string key = textBox_Key.Text.Trim().ToUpper();
                if (key.Length == 0)
                {
                    return;
                }
                // Distinct drops repeated entries. Both sides are upper-cased, so typing "cu"
                // matches an entry containing "CU".
                foreach (string item in Constants.glstKeyWords.Distinct())
                {
                    if (item.ToUpper().Contains(key))
                    {
                        listBox_Contract.Items.Add(item);
                    }
                }
                // The first match is preselected so that Enter picks it without any arrow key.
                if (listBox_Contract.Items.Count > 0)
                {
                    listBox_Contract.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        //上下键在列表中移动，回车选中
        private void textBox_Key_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This runs on the text box, so the arrows move the list selection while focus stays
            // in the input. The bounds checks stop at either end, and Handled keeps the caret from
            // moving.
            if (e.Key == Key.Down && listBox_Contract.SelectedIndex < listBox_Contract.Items.Count - 1)
            {
                listBox_Contract.SelectedIndex++;
                e.Handled = true;
            }
            else if (e.Key == Key.Up && listBox_Contract.SelectedIndex > 0)
            {
                listBox_Contract.SelectedIndex--;
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                selectContract();
                e.Handled = true;
            }
        }

        //在行情列表中定位选中的合约
        private void selectContract()
        {
            try
            {
                string item = listBox_Contract.SelectedItem as string;
                if (Utils.isNull(item))
                {
                    return;
                }
                // Entries are "code：name" with a full-width colon. An entry without that colon is
                // used whole as the code.
                string code = item.Split('：')[0];
                MainWindow main = this.Owner as MainWindow;
                if (main != null)
                {
                    HeYueInfo heyue = main.heyueList.FirstOrDefault(p => p.code == code);
                    // The exchange code is passed as "" when the contract is not in heyueList.
                    main.selectHangQingRowByCode(code, heyue == null ? "" : heyue.jiaoyisuo_code);
                }
                // The window closes even when the owner is not a MainWindow.
                this.Close();
            }
            catch (Exception ex)
            {
                logException(ex);
            }
        }

        private void logException(Exception ex)
        {
            // Failures while logging are swallowed so that a UI handler never rethrows.
            try
            {
                MainWindow main = this.Owner as MainWindow;
                if (main != null)
                {
                    main.logException(ex);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
