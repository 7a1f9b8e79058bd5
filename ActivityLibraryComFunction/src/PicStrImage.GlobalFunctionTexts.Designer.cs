namespace ActivityLibraryComFunction.ImageLanguage
{
    internal partial class PicStrImage
    {
        internal static string GlobalFunction_CHANGE_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_CHANGE_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_CHANGE_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_CHANGE_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_CHANGE_FONT_HIGHLIGHT_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_CHANGE_FONT_HIGHLIGHT_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_CHANGE_FONT_HIGHLIGHT_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_CHANGE_FONT_HIGHLIGHT_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_CHANGE_FONT_HIGHLIGHT_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_CHANGE_FONT_HIGHLIGHT_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_CROSS_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_CROSS_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_CROSS_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_CROSS_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_CROSS_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_CROSS_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_DOWN_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_DOWN_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_DOWN_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_DOWN_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_DOWN_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_DOWN_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_FIVE_PRICE_TITLE_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_FIVE_PRICE_TITLE_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_FIVE_PRICE_TITLE_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_FIVE_PRICE_TITLE_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_FIVE_PRICE_TITLE_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_FIVE_PRICE_TITLE_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_BACK_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_BACK_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_BACK_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_BACK_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_BACK_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_BACK_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_COLUMN_BACK_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_COLUMN_BACK_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_COLUMN_BACK_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_COLUMN_BACK_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_COLUMN_BACK_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_COLUMN_BACK_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_COLUMN_FONT_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_COLUMN_FONT_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_COLUMN_FONT_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_COLUMN_FONT_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_COLUMN_FONT_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_COLUMN_FONT_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_FONT_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_FONT_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_FONT_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_FONT_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_FONT_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_FONT_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_FONT_STYLE_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_FONT_STYLE_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_FONT_STYLE_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_FONT_STYLE_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_FONT_STYLE_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_FONT_STYLE_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_FONT_STYLE_NEW_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_FONT_STYLE_NEW_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_FONT_STYLE_NEW_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_FONT_STYLE_NEW_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_FONT_STYLE_NEW_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_FONT_STYLE_NEW_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_ROW_HEIGHT_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_ROW_HEIGHT_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_ROW_HEIGHT_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_ROW_HEIGHT_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_ROW_HEIGHT_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_ROW_HEIGHT_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_SELECTED_ROW_BACK_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_SELECTED_ROW_BACK_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_SELECTED_ROW_BACK_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_SELECTED_ROW_BACK_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_SELECTED_ROW_BACK_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_SELECTED_ROW_BACK_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_SELECTED_ROW_BORD_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_SELECTED_ROW_BORD_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_SELECTED_ROW_BORD_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_SELECTED_ROW_BORD_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_GRID_SELECTED_ROW_BORD_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_GRID_SELECTED_ROW_BORD_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_HIGH_LOW_PRICE_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_HIGH_LOW_PRICE_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_HIGH_LOW_PRICE_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_HIGH_LOW_PRICE_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_HIGH_LOW_PRICE_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_HIGH_LOW_PRICE_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE1_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE1_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE1_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE1_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE1_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE1_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE10_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE10_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE10_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE10_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE10_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE10_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE2_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE2_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE2_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE2_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE2_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE2_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE3_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE3_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE3_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE3_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE3_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE3_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE4_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE4_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE4_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE4_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE4_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE4_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE5_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE5_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE5_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE5_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE5_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE5_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE6_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE6_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE6_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE6_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE6_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE6_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE7_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE7_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE7_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE7_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE7_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE7_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE8_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE8_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE8_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE8_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE8_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE8_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE9_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE9_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE9_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE9_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_K_LINE9_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_K_LINE9_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_MIN_LINE1_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_MIN_LINE1_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_MIN_LINE1_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_MIN_LINE1_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_MIN_LINE1_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_MIN_LINE1_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_MIN_LINE2_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_MIN_LINE2_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_MIN_LINE2_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_MIN_LINE2_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_MIN_LINE2_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_MIN_LINE2_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_NO_CHANGE_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_NO_CHANGE_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_NO_CHANGE_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_NO_CHANGE_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_NO_CHANGE_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_NO_CHANGE_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_BACK_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_BACK_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_BACK_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_BACK_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_BACK_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_BACK_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_DOWN_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_DOWN_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_DOWN_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_DOWN_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_DOWN_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_DOWN_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_FONT_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_FONT_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_FONT_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_FONT_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_FONT_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_FONT_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_FONT_STYLE_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_FONT_STYLE_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_FONT_STYLE_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_FONT_STYLE_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_FONT_STYLE_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_FONT_STYLE_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_FONT_STYLE_NEW_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_FONT_STYLE_NEW_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_FONT_STYLE_NEW_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_FONT_STYLE_NEW_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_FONT_STYLE_NEW_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_FONT_STYLE_NEW_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_NO_CHANGE_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_NO_CHANGE_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_NO_CHANGE_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_NO_CHANGE_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_NO_CHANGE_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_NO_CHANGE_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_UP_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_UP_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_UP_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_UP_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_PIC_UP_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_PIC_UP_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_TRADE_VOL_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_TRADE_VOL_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_TRADE_VOL_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_TRADE_VOL_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_TRADE_VOL_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_TRADE_VOL_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_UP_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_UP_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_UP_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_UP_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_UP_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_UP_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_UP_DOWN_REFER_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_UP_DOWN_REFER_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_UP_DOWN_REFER_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_UP_DOWN_REFER_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_UP_DOWN_REFER_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_UP_DOWN_REFER_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_XY_LINE_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_XY_LINE_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_XY_LINE_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_XY_LINE_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_XY_LINE_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_XY_LINE_COLOR_EN", resourceCulture);
            }
        }
        internal static string GlobalFunction_XY_LINE_TIPS_COLOR_CN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_XY_LINE_TIPS_COLOR_CN", resourceCulture);
            }
        }
        internal static string GlobalFunction_XY_LINE_TIPS_COLOR_CNH
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_XY_LINE_TIPS_COLOR_CNH", resourceCulture);
            }
        }
        internal static string GlobalFunction_XY_LINE_TIPS_COLOR_EN
        {
            get
            {
                return ResourceManager.GetString("GlobalFunction_XY_LINE_TIPS_COLOR_EN", resourceCulture);
            }
        }
        internal static string KeySpirit_KeySpirit_CN
        {
            get
            {
                return ResourceManager.GetString("KeySpirit_KeySpirit_CN", resourceCulture);
            }
        }
        internal static string KeySpirit_KeySpirit_CNH
        {
            get
            {
                return ResourceManager.GetString("KeySpirit_KeySpirit_CNH", resourceCulture);
            }
        }
        internal static string KeySpirit_KeySpirit_EN
        {
            get
            {
                return ResourceManager.GetString("KeySpirit_KeySpirit_EN", resourceCulture);
            }
        }
        internal static string LayoutManager_btnClose_CN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_btnClose_CN", resourceCulture);
            }
        }
        internal static string LayoutManager_btnClose_CNH
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_btnClose_CNH", resourceCulture);
            }
        }
        internal static string LayoutManager_btnClose_EN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_btnClose_EN", resourceCulture);
            }
        }
        internal static string LayoutManager_btnConfirm_CN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_btnConfirm_CN", resourceCulture);
            }
        }
        internal static string LayoutManager_btnConfirm_CNH
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_btnConfirm_CNH", resourceCulture);
            }
        }
        internal static string LayoutManager_btnConfirm_EN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_btnConfirm_EN", resourceCulture);
            }
        }
        internal static string LayoutManager_confirm1_CN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_confirm1_CN", resourceCulture);
            }
        }
        internal static string LayoutManager_confirm1_CNH
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_confirm1_CNH", resourceCulture);
            }
        }
        internal static string LayoutManager_confirm1_EN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_confirm1_EN", resourceCulture);
            }
        }
        internal static string LayoutManager_confirm2_CN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_confirm2_CN", resourceCulture);
            }
        }
        internal static string LayoutManager_confirm2_CNH
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_confirm2_CNH", resourceCulture);
            }
        }
        internal static string LayoutManager_confirm2_EN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_confirm2_EN", resourceCulture);
            }
        }
        internal static string LayoutManager_delete_CN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_delete_CN", resourceCulture);
            }
        }
        internal static string LayoutManager_delete_CNH
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_delete_CNH", resourceCulture);
            }
        }
        internal static string LayoutManager_delete_EN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_delete_EN", resourceCulture);
            }
        }
        internal static string LayoutManager_deleteMessage_CN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_deleteMessage_CN", resourceCulture);
            }
        }
        internal static string LayoutManager_deleteMessage_CNH
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_deleteMessage_CNH", resourceCulture);
            }
        }
        internal static string LayoutManager_deleteMessage_EN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_deleteMessage_EN", resourceCulture);
            }
        }
        internal static string LayoutManager_LayoutManager_CN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_LayoutManager_CN", resourceCulture);
            }
        }
        internal static string LayoutManager_LayoutManager_CNH
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_LayoutManager_CNH", resourceCulture);
            }
        }
        internal static string LayoutManager_LayoutManager_EN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_LayoutManager_EN", resourceCulture);
            }
        }
        internal static string LayoutManager_lblName_CN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_lblName_CN", resourceCulture);
            }
        }
        internal static string LayoutManager_lblName_CNH
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_lblName_CNH", resourceCulture);
            }
        }
        internal static string LayoutManager_lblName_EN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_lblName_EN", resourceCulture);
            }
        }
        internal static string LayoutManager_nameMessage_CN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_nameMessage_CN", resourceCulture);
            }
        }
        internal static string LayoutManager_nameMessage_CNH
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_nameMessage_CNH", resourceCulture);
            }
        }
        internal static string LayoutManager_nameMessage_EN
        {
            get
            {
                return ResourceManager.GetString("LayoutManager_nameMessage_EN", resourceCulture);
            }
        }
        internal static string MainForm_alarmedMessage_CN
        {
            get
            {
                return ResourceManager.GetString("MainForm_alarmedMessage_CN", resourceCulture);
            }
        }
        internal static string MainForm_alarmedMessage_CNH
        {
            get
            {
                return ResourceManager.GetString("MainForm_alarmedMessage_CNH", resourceCulture);
            }
        }
        internal static string MainForm_alarmedMessage_EN
        {
            get
            {
                return ResourceManager.GetString("MainForm_alarmedMessage_EN", resourceCulture);
            }
        }
        internal static string MainForm_btn120M_CN
        {
            get
            {
                return ResourceManager.GetString("MainForm_btn120M_CN", resourceCulture);
            }
        }
        internal static string MainForm_btn120M_CNH
        {
            get
            {
                return ResourceManager.GetString("MainForm_btn120M_CNH", resourceCulture);
            }
        }
        internal static string MainForm_btn120M_EN
        {
            get
            {
                return ResourceManager.GetString("MainForm_btn120M_EN", resourceCulture);
            }
        }
        internal static string MainForm_btn15M_CN
        {
            get
            {
                return ResourceManager.GetString("MainForm_btn15M_CN", resourceCulture);
            }
        }
        internal static string MainForm_btn15M_CNH
        {
            get
            {
                return ResourceManager.GetString("MainForm_btn15M_CNH", resourceCulture);
            }
        }
        internal static string MainForm_btn15M_EN
        {
            get
            {
                return ResourceManager.GetString("MainForm_btn15M_EN", resourceCulture);
            }
        }
    }
}
