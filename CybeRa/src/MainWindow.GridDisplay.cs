/*
 * Applies a user style profile to the main window's market grid, popups and account grids, and
 * runs the polling loop that pushes new quotes to subscribed contracts and strategies.
 * setDataGridDisplay reads the profile and turns its color and font strings into WPF brushes,
 * System.Drawing colors and font values. It stores them in fields, publishes them into the
 * window's resource dictionary and then sets each grid's sizes and fonts. TaskFreshMarket_Start
 * loops until TaskFreshMarket_Stop clears marketFreshFlag, polling every 100 ms over
 * currRequestedMarketList, currRequestedMarketSelfStrategyList, currContractCode and
 * startReceiveMarketDataFlag, which other members of the window share. When receiving has been
 * paused for about ten seconds, the loop turns it back on by itself.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using AuthCommon;
using ClassLibraryGlobalValue;
using CommonClassLib;
using ICSharpCode.SharpZipLib.Zip;
using WpfPicture;
using CTPInvoke;
namespace CybeRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {



















        /// <summary>
        /// Reloads the style profile and reassigns every color, font and size from it, so calling
        /// it again reapplies whatever the profile holds at that moment. All steps sit in one try
        /// block. The first failure, such as an unparseable color string, a null font type string
        /// or a grid field that is null, logs the exception and ends the method. Settings applied
        /// before the failure stay in place, and every later setting keeps its previous value.
        /// </summary>
        public void setDataGridDisplay()
        {
            try
            {
                // The loaded profile is kept in fenggeInfo, which every later step reads and which
                // is also passed as a whole to dataGrid_HangQing.setStyle below.
                string path = CommonFunction.CommonFunction.ConfirmFileAndModify(this.FengGeDataFile);
                this.fenggeInfo = LoadFengGeInfo(path);

                // BrushConverter takes the same color strings as XAML, such as a named color or a
                // hex value. The hangQing_ values and the other_ values form two separate groups:
                // the first feeds the popups and the hangqing_ resource keys, the second the
                // dataGrid_ grids styled near the end.
                System.Windows.Media.BrushConverter brushConverter = new System.Windows.Media.BrushConverter();
                this.brush_font_data = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.hangQing_Font_Color_Data);
                this.brush_back_data = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.hangQing_BackColor_Data);
                this.brush_font_header = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.hangQing_Font_Color_Header);
                this.brush_back_header = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.hangQing_BackColor_Header);

                this.other_brush_font_data = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.other_Font_Color_Data);
                this.other_brush_back_data = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.other_BackColor_Data);
                this.other_brush_font_header = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.other_Font_Color_Header);
                this.other_brush_back_header = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.other_BackColor_Header);

                // The same strings are parsed a second time with System.Drawing.ColorConverter
                // into the _market Color fields, so each market color exists both as a WPF brush
                // and as a System.Drawing.Color. Both converters must accept every string, or the
                // method stops at the first one that fails.
                var brushConverter_2 = new System.Drawing.ColorConverter();
                this.brush_back_data_market = (System.Drawing.Color)brushConverter_2.ConvertFromString(this.fenggeInfo.hangQing_BackColor_Data);
                this.brush_font_data_market = (System.Drawing.Color)brushConverter_2.ConvertFromString(this.fenggeInfo.hangQing_Font_Color_Data);
                this.brush_back_header_market = (System.Drawing.Color)brushConverter_2.ConvertFromString(this.fenggeInfo.hangQing_BackColor_Header);
                this.brush_font_header_market = (System.Drawing.Color)brushConverter_2.ConvertFromString(this.fenggeInfo.hangQing_Font_Color_Header);

                this.upColor_market = (System.Drawing.Color)brushConverter_2.ConvertFromString(this.fenggeInfo.hangQing_Data_Color_Up);
                this.downColor_market = (System.Drawing.Color)brushConverter_2.ConvertFromString(this.fenggeInfo.hangQing_Data_Color_Down);
                this.changeColor_market = (System.Drawing.Color)brushConverter_2.ConvertFromString(this.fenggeInfo.hangQing_Data_Color_Change);

                this.upColor = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.hangQing_Data_Color_Up);
                this.downColor = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.hangQing_Data_Color_Down);
                this.changeColor = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.hangQing_Data_Color_Change);
                // Three settings are optional, and when isNull reports one as missing, a fallback
                // is used in both forms. Here a missing same color reuses the data font color, so
                // unchanged values are drawn like ordinary text.
                if (CybeRa.common.Utils.isNull(this.fenggeInfo.hangQing_Data_Color_Same))
                {
                    this.sameColor = this.brush_font_data;
                    this.sameColor_market = this.brush_font_data_market;
                }
                else
                {
                    this.sameColor = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.hangQing_Data_Color_Same);
                    this.sameColor_market = (System.Drawing.Color)brushConverter_2.ConvertFromString(this.fenggeInfo.hangQing_Data_Color_Same);
                }
                // Without a selected-row border color, the border falls back to white in both the
                // brush and the Color field.
                if (CybeRa.common.Utils.isNull(this.fenggeInfo.hangQing_Selected_Border_Color))
                {
                    this.rowBorderColor = System.Windows.Media.Brushes.White;
                    this.rowBorderColor_market = System.Drawing.Color.White;
                }
                else
                {
                    this.rowBorderColor = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.hangQing_Selected_Border_Color);
                    this.rowBorderColor_market = (System.Drawing.Color)brushConverter_2.ConvertFromString(this.fenggeInfo.hangQing_Selected_Border_Color);
                }
                // Without a selected-row back color, the background falls back to blue; for
                // example, a missing hangQing_Selected_Back_Color gives Brushes.Blue and
                // Color.Blue.
                if (CybeRa.common.Utils.isNull(this.fenggeInfo.hangQing_Selected_Back_Color))
                {
                    this.rowBackColor = System.Windows.Media.Brushes.Blue;
                    this.rowBackColor_market = System.Drawing.Color.Blue;
                }
                else
                {
                    this.rowBackColor = (Brush)brushConverter.ConvertFromString(this.fenggeInfo.hangQing_Selected_Back_Color);
                    this.rowBackColor_market = (System.Drawing.Color)brushConverter_2.ConvertFromString(this.fenggeInfo.hangQing_Selected_Back_Color);
                }
                
                System.Windows.FontStyleConverter fontStyleConverter = new System.Windows.FontStyleConverter();
                System.Windows.FontWeightConverter fontWeightConverter = new System.Windows.FontWeightConverter();
                System.Windows.Media.FontFamilyConverter fontFamilyConverter = new System.Windows.Media.FontFamilyConverter();
                // The brushes go into this.Resources under fixed keys, so styles that look these
                // keys up in the window's resources get the new colors. A key renamed here has to
                // be renamed wherever it is looked up as well.
                this.Resources["hangqing_Header_BackColor"] = this.brush_back_header;
                this.Resources["hangqing_Header_FontColor"] = this.brush_font_header;
                this.Resources["hangqing_Data_BackColor"] = this.brush_back_data;
                this.Resources["hangqing_Data_FontColor"] = this.brush_font_data;
                this.Resources["hangqing_Up_FontColor"] = this.upColor;
                this.Resources["hangqing_Down_FontColor"] = this.downColor;
                this.Resources["hangqing_Change_FontColor"] = this.changeColor;
                this.Resources["hangqing_NoChange_FontColor"] = this.sameColor;
                this.Resources["hangqing_Row_BackColor"] = this.rowBackColor;
                this.Resources["hangqing_Row_BorderColor"] = this.rowBorderColor;
                // The converter is used only for the two popup grids' ColumnWidth further down.
                DataGridLengthConverter DataGridLengthConverter = new DataGridLengthConverter();
                // dataGrid_HangQing and datagrid_SystemMsg are null-checked and skipped when
                // unset, unlike the grids below, which must already exist. The message grid's
                // styling is delegated to setMsgStyle.
                if (this.dataGrid_HangQing != null)
                    this.dataGrid_HangQing.setStyle(this.fenggeInfo);

                if (datagrid_SystemMsg != null)
                {
                    this.setMsgStyle();
                }
                // Style and weight start at Normal and change only on an exact, case-sensitive
                // match of the type string. "Italic" sets only the style and "Bold" only the
                // weight, so one string never yields both. Any other value, for example "bold",
                // leaves both Normal, and a null type string throws here.
                this.hangqing_fontstyle = System.Windows.FontStyles.Normal;
                this.hangqing_fontweight = System.Windows.FontWeights.Normal;
                this.hangqing_fontfamily = (System.Windows.Media.FontFamily)fontFamilyConverter.ConvertFromString(this.fenggeInfo.hangQing_Font_Name);

                if (this.fenggeInfo.hangQing_Font_Type.Equals("Italic"))
                {
                    this.hangqing_fontstyle = System.Windows.FontStyles.Italic;
                }
                if (this.fenggeInfo.hangQing_Font_Type.Equals("Bold"))
                {
                    this.hangqing_fontweight = System.Windows.FontWeights.Bold;
                }
                // The other_ font values follow the same matching rules as the hangQing_ ones
                // above.
                this.other_fontstyle = System.Windows.FontStyles.Normal;
                this.other_fontweight = System.Windows.FontWeights.Normal;
                this.other_fontfamily = (System.Windows.Media.FontFamily)fontFamilyConverter.ConvertFromString(this.fenggeInfo.other_Font_Name);
                if (this.fenggeInfo.other_Font_Type.Equals("Italic"))
                {
                    this.other_fontstyle = System.Windows.FontStyles.Italic;
                }
                if (this.fenggeInfo.other_Font_Type.Equals("Bold"))
                {
                    this.other_fontweight = System.Windows.FontWeights.Bold;
                }
                // Only font style and weight are published as resources. Font families and sizes
                // are instead set directly on each control below.
                this.Resources["other_Data_FontStyle"] = this.other_fontstyle;
                this.Resources["other_Data_FontWeight"] = this.other_fontweight;
                this.Resources["hangqing_Data_FontStyle"] = this.hangqing_fontstyle;
                this.Resources["hangqing_Data_FontWeight"] = this.hangqing_fontweight;

                // The popup header is two line heights tall, and the popup grid's top margin is
                // that height minus 2, so the grid overlaps the header by two units. For example,
                // a line height of 20 gives a 40-high header and a top margin of 38. The left,
                // right and bottom margins keep their current values.
                this.popupCodeName.Height = 2 * CybeRa.common.Utils.PaseDouble(this.fenggeInfo.hangQing_Line_Height);
                this.popupCodeName.Foreground = this.brush_font_data;
                this.popupCodeName.Background = this.brush_back_data;
                this.popupCodeName.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.hangQing_Font_Size);
                this.popupCodeName.FontFamily = this.hangqing_fontfamily;
                this.popupCodeName.FontStyle = this.hangqing_fontstyle;
                this.popupCodeName.FontWeight = this.hangqing_fontweight;

                this.datagrid_Popup.Margin = new System.Windows.Thickness(this.datagrid_Popup.Margin.Left, this.popupCodeName.Height - 2, this.datagrid_Popup.Margin.Right, this.datagrid_Popup.Margin.Bottom);

                // Rows and the column header share one line height.
                this.datagrid_Popup.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.hangQing_Line_Height);
                this.datagrid_Popup.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.hangQing_Line_Height);

                this.datagrid_Popup.Foreground = this.brush_font_data;
                this.datagrid_Popup.Background = this.brush_back_data;
                this.datagrid_Popup.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.hangQing_Font_Size);
                this.datagrid_Popup.FontFamily = this.hangqing_fontfamily;
                this.datagrid_Popup.FontStyle = this.hangqing_fontstyle;
                this.datagrid_Popup.FontWeight = this.hangqing_fontweight;
                // SizeToCells makes each column as wide as its widest cell; header text is not
                // taken into account.
                this.datagrid_Popup.ColumnWidth = (DataGridLength)DataGridLengthConverter.ConvertFromString("SizeToCells");


                // The second popup and its grid receive exactly the same assignments and numbers
                // as the first pair. Each assignment is repeated here rather than shared, so the
                // two pairs match only while both blocks are edited together.
                this.popupCodeName2.Height = 2 * CybeRa.common.Utils.PaseDouble(this.fenggeInfo.hangQing_Line_Height);
                this.popupCodeName2.Foreground = this.brush_font_data;
                this.popupCodeName2.Background = this.brush_back_data;
                this.popupCodeName2.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.hangQing_Font_Size);
                this.popupCodeName2.FontFamily = this.hangqing_fontfamily;
                this.popupCodeName2.FontStyle = this.hangqing_fontstyle;
                this.popupCodeName2.FontWeight = this.hangqing_fontweight;

                this.datagrid_Popup2.Margin = new System.Windows.Thickness(this.datagrid_Popup2.Margin.Left, this.popupCodeName2.Height - 2, this.datagrid_Popup2.Margin.Right, this.datagrid_Popup2.Margin.Bottom);
                this.datagrid_Popup2.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.hangQing_Line_Height);
                this.datagrid_Popup2.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.hangQing_Line_Height);
                this.datagrid_Popup2.Foreground = this.brush_font_data;
                this.datagrid_Popup2.Background = this.brush_back_data;
                this.datagrid_Popup2.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.hangQing_Font_Size);
                this.datagrid_Popup2.FontFamily = this.hangqing_fontfamily;
                this.datagrid_Popup2.FontStyle = this.hangqing_fontstyle;
                this.datagrid_Popup2.FontWeight = this.hangqing_fontweight;
                this.datagrid_Popup2.ColumnWidth = (DataGridLength)DataGridLengthConverter.ConvertFromString("SizeToCells");

                // The other_ colors go into resources under keys parallel to the hangqing_ ones.
                // The grids below receive no brush here, only sizes, fonts and a header style.
                this.Resources["other_Header_BackColor"] = this.other_brush_back_header;
                this.Resources["other_Header_FontColor"] = this.other_brush_font_header;
                this.Resources["other_Data_BackColor"] = this.other_brush_back_data;
                this.Resources["other_Data_FontColor"] = this.other_brush_font_data;

                // Each account grid gets the same seven settings from the other_ group: row and
                // header height from other_Line_Height, then font size, family, style and weight,
                // then the Other_Header_Center header style. If that resource key holds no Style,
                // the as-cast gives null and the grid gets no explicit header style instead of an
                // exception.
                this.dataGrid_WeiTuo.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_WeiTuo.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_WeiTuo.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_WeiTuo.FontFamily = this.other_fontfamily;
                this.dataGrid_WeiTuo.FontStyle = this.other_fontstyle;
                this.dataGrid_WeiTuo.FontWeight = this.other_fontweight;
                this.dataGrid_WeiTuo.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                // Same seven settings as the grid above; any new grid added to this list needs all
                // seven to match its neighbours.
                this.dataGrid_GuaDan.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_GuaDan.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_GuaDan.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_GuaDan.FontFamily = this.other_fontfamily;
                this.dataGrid_GuaDan.FontStyle = this.other_fontstyle;
                this.dataGrid_GuaDan.FontWeight = this.other_fontweight;
                this.dataGrid_GuaDan.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                this.dataGrid_GuaDan_ChengJiao_Detail.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_GuaDan_ChengJiao_Detail.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_GuaDan_ChengJiao_Detail.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_GuaDan_ChengJiao_Detail.FontFamily = this.other_fontfamily;
                this.dataGrid_GuaDan_ChengJiao_Detail.FontStyle = this.other_fontstyle;
                this.dataGrid_GuaDan_ChengJiao_Detail.FontWeight = this.other_fontweight;
                this.dataGrid_GuaDan_ChengJiao_Detail.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                this.dataGrid_GuaDan_ChiCangTotal.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_GuaDan_ChiCangTotal.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_GuaDan_ChiCangTotal.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_GuaDan_ChiCangTotal.FontFamily = this.other_fontfamily;
                this.dataGrid_GuaDan_ChiCangTotal.FontStyle = this.other_fontstyle;
                this.dataGrid_GuaDan_ChiCangTotal.FontWeight = this.other_fontweight;
                this.dataGrid_GuaDan_ChiCangTotal.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                // Same seven settings; font size and line height are parsed again for every
                // assignment rather than cached.
                this.dataGrid_ChengJiao.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChengJiao.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChengJiao.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_ChengJiao.FontFamily = this.other_fontfamily;
                this.dataGrid_ChengJiao.FontStyle = this.other_fontstyle;
                this.dataGrid_ChengJiao.FontWeight = this.other_fontweight;
                this.dataGrid_ChengJiao.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                this.dataGrid_ChengJiao_SubTotal.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChengJiao_SubTotal.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChengJiao_SubTotal.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_ChengJiao_SubTotal.FontFamily = this.other_fontfamily;
                this.dataGrid_ChengJiao_SubTotal.FontStyle = this.other_fontstyle;
                this.dataGrid_ChengJiao_SubTotal.FontWeight = this.other_fontweight;
                this.dataGrid_ChengJiao_SubTotal.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                this.dataGrid_ChengJiao_Detail.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChengJiao_Detail.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChengJiao_Detail.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_ChengJiao_Detail.FontFamily = this.other_fontfamily;
                this.dataGrid_ChengJiao_Detail.FontStyle = this.other_fontstyle;
                this.dataGrid_ChengJiao_Detail.FontWeight = this.other_fontweight;
                this.dataGrid_ChengJiao_Detail.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                this.dataGrid_ChengJiao_Self.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChengJiao_Self.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChengJiao_Self.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_ChengJiao_Self.FontFamily = this.other_fontfamily;
                this.dataGrid_ChengJiao_Self.FontStyle = this.other_fontstyle;
                this.dataGrid_ChengJiao_Self.FontWeight = this.other_fontweight;
                this.dataGrid_ChengJiao_Self.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                this.dataGrid_ChengJiao_TiaoQi.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChengJiao_TiaoQi.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChengJiao_TiaoQi.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_ChengJiao_TiaoQi.FontFamily = this.other_fontfamily;
                this.dataGrid_ChengJiao_TiaoQi.FontStyle = this.other_fontstyle;
                this.dataGrid_ChengJiao_TiaoQi.FontWeight = this.other_fontweight;
                this.dataGrid_ChengJiao_TiaoQi.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                // Same seven settings as the grids above.
                this.dataGrid_ChiCang.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChiCang.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChiCang.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_ChiCang.FontFamily = this.other_fontfamily;
                this.dataGrid_ChiCang.FontStyle = this.other_fontstyle;
                this.dataGrid_ChiCang.FontWeight = this.other_fontweight;
                this.dataGrid_ChiCang.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                this.dataGrid_ChiCang_Detail.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChiCang_Detail.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChiCang_Detail.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_ChiCang_Detail.FontFamily = this.other_fontfamily;
                this.dataGrid_ChiCang_Detail.FontStyle = this.other_fontstyle;
                this.dataGrid_ChiCang_Detail.FontWeight = this.other_fontweight;
                this.dataGrid_ChiCang_Detail.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                this.dataGrid_ChiCang_YingSunSet.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChiCang_YingSunSet.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChiCang_YingSunSet.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_ChiCang_YingSunSet.FontFamily = this.other_fontfamily;
                this.dataGrid_ChiCang_YingSunSet.FontStyle = this.other_fontstyle;
                this.dataGrid_ChiCang_YingSunSet.FontWeight = this.other_fontweight;
                this.dataGrid_ChiCang_YingSunSet.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                this.dataGrid_TiaoJian.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_TiaoJian.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_TiaoJian.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_TiaoJian.FontFamily = this.other_fontfamily;
                this.dataGrid_TiaoJian.FontStyle = this.other_fontstyle;
                this.dataGrid_TiaoJian.FontWeight = this.other_fontweight;
                this.dataGrid_TiaoJian.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                // Same seven settings as the grids above.
                this.dataGrid_ZiJin.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ZiJin.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ZiJin.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_ZiJin.FontFamily = this.other_fontfamily;
                this.dataGrid_ZiJin.FontStyle = this.other_fontstyle;
                this.dataGrid_ZiJin.FontWeight = this.other_fontweight;
                this.dataGrid_ZiJin.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);

                // dataGrid_ChiCang_Inner is always styled, whereas dataGrid_ZiJinInner below is
                // styled only when canTradeInnerFlag is true.
                this.dataGrid_ChiCang_Inner.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChiCang_Inner.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                this.dataGrid_ChiCang_Inner.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                this.dataGrid_ChiCang_Inner.FontFamily = this.other_fontfamily;
                this.dataGrid_ChiCang_Inner.FontStyle = this.other_fontstyle;
                this.dataGrid_ChiCang_Inner.FontWeight = this.other_fontweight;
                this.dataGrid_ChiCang_Inner.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);


                // When canTradeInnerFlag is false, dataGrid_ZiJinInner keeps the sizes and fonts
                // it already had. If the flag becomes true later, this method has to run again
                // before that grid takes on the profile.
                if (canTradeInnerFlag)
                {
                    this.dataGrid_ZiJinInner.RowHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                    this.dataGrid_ZiJinInner.ColumnHeaderHeight = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Line_Height);
                    this.dataGrid_ZiJinInner.FontSize = CybeRa.common.Utils.PaseDouble(this.fenggeInfo.other_Font_Size);
                    this.dataGrid_ZiJinInner.FontFamily = this.other_fontfamily;
                    this.dataGrid_ZiJinInner.FontStyle = this.other_fontstyle;
                    this.dataGrid_ZiJinInner.FontWeight = this.other_fontweight;
                    this.dataGrid_ZiJinInner.ColumnHeaderStyle = (this.Resources["Other_Header_Center"] as Style);
                }
            }
            catch (System.Exception ex)
            {
                // The log text joins the failing method, the message, the stack trace and the full
                // exception text, tagged with the method name. Nothing is rethrown, so callers
                // cannot tell that styling stopped partway.
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString(), "setdatagriddisplay");
            }
        }

        /// <summary>
        /// Handles LoadingRow for the popup grid by numbering rows from 1 in the row header and
        /// drawing DarkRed row lines. Both branches set the border explicitly, because LoadingRow
        /// can also fire for a row container that is being reused.
        /// </summary>
        private void dataGrid_Popup_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
            // The sixth row (index 5) becomes a 4-unit-high strip with a 2-unit DarkRed border on
            // every side. It therefore shows as a thick divider between rows 1 to 5 and rows 7
            // onward, while its header still reads 6.
            if (e.Row.GetIndex() == 5)
            {
                e.Row.Height = 4;
                e.Row.BorderThickness = new Thickness(2);
                e.Row.BorderBrush = System.Windows.Media.Brushes.DarkRed;
            }
            else
            {
                // Every other row gets only a 1-unit bottom border, so consecutive rows are
                // separated by a single DarkRed line.
                e.Row.BorderThickness = new Thickness(0, 0, 0, 1);
                e.Row.BorderBrush = System.Windows.Media.Brushes.DarkRed;
            }
        }

        //初始化表头
        private void initHangqingHeaderInfo()
        {
            try
            {
                // Fills hangqingHeaderDataInfo with the Chinese column titles for each quote
                // field; for example, code gets "合约", currPrice gets "最新价" and upDownPercent gets
                // "涨幅%". hangqingHeaderDataInfo must already be non-null, or the first assignment
                // throws and the exception is logged.
                this.hangqingHeaderDataInfo.advPrice = "均价";
                this.hangqingHeaderDataInfo.buyNumber = "买量";
                this.hangqingHeaderDataInfo.buyPrice = "买价";
                this.hangqingHeaderDataInfo.close = "收盘价";
                this.hangqingHeaderDataInfo.code = "合约";
                this.hangqingHeaderDataInfo.currencyName = "货币";
                this.hangqingHeaderDataInfo.currNumber = "现手";
                this.hangqingHeaderDataInfo.currPrice = "最新价";
                this.hangqingHeaderDataInfo.high = "最高价";
                this.hangqingHeaderDataInfo.holdNumber = "持仓量";
                this.hangqingHeaderDataInfo.jiaoyisuo_name = "交易所";
                this.hangqingHeaderDataInfo.low = "最低价";
                this.hangqingHeaderDataInfo.maxAddPrice = "涨停价";
                this.hangqingHeaderDataInfo.minReducePrice = "跌停价";
                this.hangqingHeaderDataInfo.name = "名称";
                this.hangqingHeaderDataInfo.oldClose = "前收盘";
                this.hangqingHeaderDataInfo.oldNumber = "前持仓";
                this.hangqingHeaderDataInfo.oldTradePrice = "前结算";
                this.hangqingHeaderDataInfo.open = "开盘价";
                this.hangqingHeaderDataInfo.saleNumber = "卖量";
                this.hangqingHeaderDataInfo.salePrice = "卖价";
                this.hangqingHeaderDataInfo.total = "成交额";
                this.hangqingHeaderDataInfo.totalNumber = "成交量";
                this.hangqingHeaderDataInfo.tradePrice = "结算价";
                this.hangqingHeaderDataInfo.upDown = "涨跌";
                this.hangqingHeaderDataInfo.upDownPercent = "涨幅%";
            }
            catch (Exception ex)
            {
                // Unlike setDataGridDisplay, this log call passes no tag.
                this.exceptionMsgLog.log(LogLevel.SYSTEMERROR, ex.TargetSite + ex.Message + ex.StackTrace + ex.ToString());
            }
        }

        /// <summary>
        /// Stores the id in currentUser without checking it, so a null or empty id also replaces
        /// the previous value.
        /// </summary>
        public void setCurrentUserId(string userId)
        {
            currentUser = userId;
        }


        //刷新市场
        private void TaskFreshMarket_Start()
        {
            // Runs the refresh loop on the calling thread, blocking its caller until
            // marketFreshFlag becomes false, so called on the UI thread it would freeze the
            // window. Each pass ends with a 100 ms sleep, so there are at most about ten passes a
            // second.
            try
            {
                // The flag is set to true on entry. A TaskFreshMarket_Stop that runs before this
                // line is therefore overwritten and the loop starts anyway, so stopping only takes
                // effect after this point.
                this.marketFreshFlag = true;
                while (this.marketFreshFlag)
                {
                    try
                    {
                        // While receiving is paused, marketStopTime holds the moment the pause was
                        // first seen. The value built from 1900-01-01 ticks marks "no pause
                        // recorded" and is compared by equality, so every reset must use exactly
                        // the same expression.
                        if (!this.startReceiveMarketDataFlag)
                        {
                            if (this.marketStopTime == new TimeSpan(new DateTime(1900, 1, 1).Ticks))
                            {
                                this.marketStopTime = new TimeSpan(DateTime.Now.Ticks);
                            }
                            else
                            {
                                TimeSpan now = new TimeSpan(DateTime.Now.Ticks);
                                // Seconds is the seconds component of the difference (0 to 59),
                                // not the total. Because the check runs every 100 ms, it first
                                // reaches 10 roughly ten seconds after the pause was recorded. For
                                // example, a pause recorded at t and checked at t + 10.05 s gives
                                // Seconds = 10, so receiving resumes.
                                if (now.Subtract(this.marketStopTime).Seconds >= 10)
                                {
                                    // Setting startReceiveMarketDataFlag here overrides whatever
                                    // paused it, and the marker reset lets any later pause be
                                    // timed from its own start.
                                    this.startReceiveMarketDataFlag = true;
                                    this.marketStopTime = new TimeSpan(new DateTime(1900, 1, 1).Ticks);
                                    this.errorMsgLog.log(LogLevel.IMPORTANT, "行情停止刷新10秒后没有恢复刷新，系统自动恢复刷新！");
                                }
                            }
                        }
                        else
                        {
                            // Any pass with receiving on clears the pause marker, so a pause that
                            // ends early is never carried over into the next one.
                            this.marketStopTime = new TimeSpan(new DateTime(1900, 1, 1).Ticks);
                            // 从后向前刷新已订阅合约的行情
                            for (int i = this.currRequestedMarketList.Count - 1; i >= 0; i = i - 1)
                            {
                                // The index is checked again against the current Count. If the
                                // list has shrunk since the loop began, an index past the end is
                                // skipped instead of throwing.
                                if (this.currRequestedMarketList.Count > i)
                                {
                                    StockInfo stockInfo = this.currRequestedMarketList[i];
                                    if (stockInfo != null && stockInfo.hasNewMarketNeedUpdate)
                                    {
                                        // 当前合约每次刷新，其他合约每4批次刷新一次
                                        if (this.currContractCode == stockInfo.code)
                                        {
                                            // The contract matching currContractCode refreshes on
                                            // every pass, about every 100 ms.
                                            stockInfo.freshMarket();
                                        }
                                        else if (this.freshMarketStep == 3)// 每4批次刷新一次合约的自选行
                                        {
                                            // With freshMarketStep cycling through 0, 1, 2 and 3,
                                            // any other contract refreshes on one pass in four,
                                            // about every 400 ms. Nothing in this loop clears
                                            // hasNewMarketNeedUpdate for a skipped contract, so
                                            // its pending data waits for the next pass where the
                                            // step is 3.
                                            stockInfo.freshMarket();
                                        }
                                    }
                                }
                            }

                            // 从后向前把新行情交给条件单策略
                            for (int j = this.currRequestedMarketSelfStrategyList.Count - 1; j >= 0; j = j - 1)
                            {
                                // The same Count recheck as above protects this strategy list from
                                // shrinking during the pass.
                                if (this.currRequestedMarketSelfStrategyList.Count > j)
                                {
                                    StockInfo stockInfo = this.currRequestedMarketSelfStrategyList[j];
                                    if (stockInfo != null && stockInfo.hasNewMarketNeedUpdate)
                                    {
                                        // Every pass forwards new data to each strategy entry
                                        // regardless of freshMarketStep, passing null as the first
                                        // argument. Both loops read the same
                                        // hasNewMarketNeedUpdate flag, and neither clears it here.
                                        stockInfo.strategyInfo.SetNewMarketInfo(null, stockInfo);
                                    }
                                }
                            }

                            // The step advances only on passes with receiving on, so a pause holds
                            // the four-pass cycle where it was. The wrap keeps the value between 0
                            // and 3; for example, 3 becomes 4 and is reset to 0.
                            this.freshMarketStep++;
                            if (this.freshMarketStep == 4)
                            {
                                this.freshMarketStep = 0;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // An error within a pass is logged, and the loop carries on with the next
                        // pass after the sleep, so one bad entry does not stop refreshing.
                        logException(ex);
                    }
                    // 每100ms刷新一次
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // Reaching this outer handler means the loop itself has ended. Refreshing stays
                // stopped until TaskFreshMarket_Start is called again.
                logException(ex);
            }
        }


        /// <summary>
        /// Only clears the flag and returns at once. The loop exits after finishing its current
        /// pass and its 100 ms sleep, so one more refresh can still happen after this returns.
        /// </summary>
        private void TaskFreshMarket_Stop()
        {
            try
            {
                this.marketFreshFlag = false;
            }
            catch (Exception ex)
            {

                logException(ex);
            }
        }
    }
}
