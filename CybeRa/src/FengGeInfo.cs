/*
 * Holds display-style settings as public string fields in a hangQing_ group and an other_ group,
 * plus a DateTime and five double fields. Nothing here parses or checks values;
 * ErrorInfoWin.setDataGridDisplay turns the color strings into brushes with BrushConverter and the
 * font strings with the WPF font converters, so a bad value only fails at that point.
 */
using System;

namespace CybeRa
{
    public class FengGeInfo
    {
        public String hangQing_Font_Name = "";            //  行情字体名称
        public String hangQing_Font_Type = "";            //  行情字体类型
        public String hangQing_Font_Size = "";            //  行情字体大小
        /// <summary>
        /// Header and data colors are kept apart; each must be a string BrushConverter accepts,
        /// such as a named color or a hex form like #FF000000.
        /// </summary>
        public String hangQing_Font_Color_Header = "";    //  行情字体颜色
        public String hangQing_Font_Color_Data = "";      //  行情字体颜色
        public String hangQing_BackColor_Header = "";     //  行情背景颜色
        public String hangQing_BackColor_Data = "";       //  行情背景颜色
        public String hangQing_Line_Height = "";          //  行高

        public String hangQing_Data_Color_Up = "";        //  行情涨颜色
        public String hangQing_Data_Color_Down = "";      //  行情跌颜色
        public String hangQing_Selected_Border_Color = "";     //  行情选中的边框颜色
        public String hangQing_Selected_Back_Color = "";       //  行情选中的背景颜色
        public String hangQing_Data_Color_Change = "";    //  行情变盘背景颜色
        public String hangQing_Data_Color_Same = "";      //  行情不变背景颜色
        public String hangQing_Data_Compare_Base = "";    //  行情对比基准

        public String hangQing_Change_Font_Light_Flag = "";        //  行情变化时字体高亮
        public String hangQing_Change_BackColor_Light_Flag = "";   //  行情变化时背景高亮
        public String hangQing_Trade_Number_Light_Flag = "";       //  轮波总比数高亮判断标准

        public String other_Font_Name = "";            //  其它字体名称
        /// <summary>
        /// ErrorInfoWin compares this to Bold exactly, case-sensitive; any other value gives normal
        /// weight.
        /// </summary>
        public String other_Font_Type = "";            //  其它字体类型
        public String other_Font_Size = "";            //  其它字体大小
        public String other_Font_Color_Header = "";    //  其它字体颜色
        public String other_Font_Color_Data = "";      //  其它字体颜色

        public String other_BackColor_Header = "";     //  其它背景颜色
        public String other_BackColor_Data = "";       //  其它背景颜色
        /// <summary>
        /// ErrorInfoWin uses this one value for both row height and column header height.
        /// </summary>
        public String other_Line_Height = "";          //  行高

        /// <summary>
        /// Holds the moment the object was constructed until something assigns it.
        /// </summary>
        public DateTime date = DateTime.Now;
        public double open = 0;
        public double high = 0;
        public double low = 0;
        public double close = 0;
        public double volume = 0;
    }
}
