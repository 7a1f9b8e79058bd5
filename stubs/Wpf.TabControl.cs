// Stand-in for the WPF tab-control library (Wpf.Controls.TabControl, Wpf.Controls.TabItem): a
// small replacement built on WPF's own TabControl and TabItem, with the drop-down list of tabs
// that the program drives.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Wpf.Controls
{
    public class TabItem : System.Windows.Controls.TabItem
    {
    }

    /// <summary>
    /// 带下拉菜单的TabControl：下拉按钮的右键菜单列出全部标签，点菜单项即选中该标签。
    /// </summary>
    public class TabControl : System.Windows.Controls.TabControl
    {
        public ToggleButton _toggleButton;

        private Brush _foreground;

        private double tabItemMinWidth = 0;

        /// <summary>
        /// 下拉菜单项的前景色
        /// </summary>
        public Brush DropdownMenuItemForeground;

        /// <summary>
        /// 下拉菜单中选中标签那一项的前景色
        /// </summary>
        public Brush DropdownMenuItemSelectForeground;

        public TabControl()
        {
            _toggleButton = new ToggleButton();
            _toggleButton.ContextMenu = new ContextMenu();
            _toggleButton.ContextMenu.PlacementTarget = _toggleButton;
            _toggleButton.ContextMenu.Closed += (sender, e) => _toggleButton.IsChecked = false;
            _toggleButton.Checked += DropdownButton_Checked;
        }

        /// <summary>
        /// 标签和下拉按钮的前景色
        /// </summary>
        public Brush foreground
        {
            get { return _foreground; }
            set
            {
                _foreground = value;
                Foreground = value;
                _toggleButton.Foreground = value;
            }
        }

        /// <summary>
        /// 每个标签的最小宽度
        /// </summary>
        public double TabItemMinWidth
        {
            get { return tabItemMinWidth; }
            set
            {
                tabItemMinWidth = value;
                foreach (object item in Items)
                {
                    if (item is FrameworkElement)
                        ((FrameworkElement)item).MinWidth = value;
                }
            }
        }

        /// <summary>
        /// 下拉按钮按下：按标签顺序重建菜单，每项的Header是与标签标题同文字的TextBlock，
        /// 选中标签那一项用选中色；按钮本身按下时弹出菜单。
        /// </summary>
        public void DropdownButton_Checked(object sender, RoutedEventArgs e)
        {
            ContextMenu menu = _toggleButton.ContextMenu;
            menu.Items.Clear();
            foreach (object item in Items)
            {
                System.Windows.Controls.TabItem tab = item as System.Windows.Controls.TabItem;
                if (tab == null)
                    continue;

                TextBlock header = new TextBlock();
                if (tab.Header is TextBlock)
                    header.Text = ((TextBlock)tab.Header).Text;
                else if (tab.Header != null)
                    header.Text = tab.Header.ToString();

                MenuItem menuItem = new MenuItem();
                menuItem.Header = header;
                menuItem.Tag = tab;
                Brush brush = tab == SelectedItem ? DropdownMenuItemSelectForeground : DropdownMenuItemForeground;
                if (brush != null)
                    menuItem.Foreground = brush;
                menuItem.Click += ContextMenuItem_Click;
                menu.Items.Add(menuItem);
            }
            if (sender != null)
                menu.IsOpen = true;
        }

        /// <summary>
        /// 点下拉菜单项：选中对应标签并收起菜单。
        /// </summary>
        public void ContextMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem == null || !Items.Contains(menuItem.Tag))
                return;

            SelectedItem = menuItem.Tag;
            _toggleButton.ContextMenu.IsOpen = false;
            _toggleButton.IsChecked = false;
        }

        /// <summary>
        /// 按当前大小和标签位置重新排布标签。
        /// </summary>
        public void adjustDisplay()
        {
            InvalidateMeasure();
            UpdateLayout();
        }

        public void RemoveTabItem(TabItem item)
        {
            Items.Remove(item);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TabItem();
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (e.NewItems != null && tabItemMinWidth > 0)
            {
                foreach (object item in e.NewItems)
                {
                    if (item is FrameworkElement)
                        ((FrameworkElement)item).MinWidth = tabItemMinWidth;
                }
            }
        }
    }
}
