/*
 * Draws context-menu strips with a colour table built from one base colour, and switches the item
 * text colour depending on whether the item is highlighted.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CybeRa.common
{
    /// <summary>
    /// 图表右键菜单的绘制器：背景和边框用MenuBarColor的颜色，文字用MenuItemForeColor，
    /// 选中的菜单子项文字用menuItemSelectedColor。
    /// </summary>
    public class MenuItemRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Public fields, both white by default; assign them after construction to change the text
        /// colours.
        /// </summary>
        public Color MenuItemForeColor = Color.White;       //菜单文字颜色
        public Color menuItemSelectedColor = Color.White;   //菜单子项选中时文字颜色

        public MenuItemRenderer(Color menuBarCommonColor)
            : base(new MenuBarColor(menuBarCommonColor))
        {
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            // Selected is true for the highlighted item, so that item uses menuItemSelectedColor
            // and every other item uses MenuItemForeColor.
            e.TextColor = e.Item.Selected ? menuItemSelectedColor : MenuItemForeColor;
            base.OnRenderItemText(e);
        }
    }
}
