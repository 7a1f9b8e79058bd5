/*
 * Supplies a ToolStrip color table that paints pressed and hovered menu items, and the highlight
 * of selected buttons, in one flat color given at construction, while menu and item borders come
 * from two public fields.
 */
using System.Windows.Forms;
using System.Drawing;

namespace CybeRa.common
{
    public class MenuBarColor : ProfessionalColorTable
    {
        public Color ManuBarCommonColor  = Color.DimGray;    //菜单背景颜色
        /// <summary>
        /// The MenuBorder and MenuItemBorder getters read these on each call, so they can be
        /// changed after construction; the constructor leaves both at DimGray.
        /// </summary>
        public Color MenuBorderColor     = Color.DimGray;    //菜单边框颜色
        public Color MenuItemBorderColor = Color.DimGray;//菜单子项选中时边框颜色设置
        public MenuBarColor(Color menuBarCommonColor)
        {
            ManuBarCommonColor = menuBarCommonColor;
        }
        /// <summary>
        /// Begin, middle and end of the pressed gradient all return the same color, so the gradient
        /// renders as a solid fill.
        /// </summary>
        public override Color MenuItemPressedGradientBegin
        {
            get
            {
                return ManuBarCommonColor;
            }
        }

        public override Color MenuItemPressedGradientEnd
        {
            get
            {
                return ManuBarCommonColor;
            }
        }

        public override Color MenuItemPressedGradientMiddle
        {
            get
            {
                return ManuBarCommonColor;
            }
        }

        public override Color ButtonSelectedHighlight
        {
            get
            {
                return ManuBarCommonColor;
            }
        }
        public override Color MenuItemSelectedGradientBegin
        {
            get
            {
                return ManuBarCommonColor;
            }
        }
        public override Color MenuItemSelectedGradientEnd
        {
            get
            {
                return ManuBarCommonColor;
            }
        }
        public override Color MenuBorder
        {
            get
            {
                return MenuBorderColor;
            }
        }
        public override Color MenuItemBorder
        {
            get
            {
                return MenuItemBorderColor;
            }
        }
    }
}
