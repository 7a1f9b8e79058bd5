/*
 * Wraps Excel COM automation for exporting reports. It can create the Excel application, write a
 * styled value into a cell range, insert a picture and save a workbook as PDF. It also builds cell
 * names and shortens exchange match numbers. The three SetRangeValue overloads form a chain: each
 * fills in one default (decimal places 0, then lower pick 1) and calls the next. The last overload
 * merges, styles, picks a number format through getNumberFormat, writes the value and draws
 * borders through setBorder. The integer constants are the codes callers pass for format,
 * alignment, font size, border and fill.
 */
using System;
using System.Data;
using System.Linq;
using CommonClassLib;
using Microsoft.Office.Interop.Excel;
namespace CybeRa.common
{
    /// <summary>
    /// Needs Excel installed on the machine, because every method except the string helpers goes
    /// through the Interop COM types.
    /// </summary>
    public class ExcelFunction
    {
        #region Excel导出使用的单元格模式CELL_
        //格式代码
        public static int FORMAT_DECIMAL = 1;//DECIMAL 3 0.001
        public static int FORMAT_NUMBER = 2;//NUMBER 2 123.123
        public static int FORMAT_RATE = 3;//RATE	4 0.1234
        public static int FORMAT_PERCENT = 4;//PERCENT	2 11.1234%
        public static int FORMAT_STRING = 5;//STRING	
        public static int FORMAT_MONEY = 6;  //MONEY	2 (带￥，正数黑色负数红色)
        public static int FORMAT_DATE = 7;//DATE yyyy-MM-dd
        public static int FORMAT_DATETIME = 8;//DATETIME yyyy-MM-dd hh:mm:ss
        public static int FORMAT_DATEHAV = 9;//DATEHAV yyyyMMdd
        public static int FORMAT_MONTH = 10;//MONTH yyyyMM

        /// <summary>
        /// SetRangeValue maps 1 to left and 2 to center. Every other value, 3 or not, gives right
        /// alignment.
        /// </summary>
        public static int ALIGN_LEFT = 1;
        public static int ALIGN_CENTER = 2;
        public static int ALIGN_RIGHT = 3;

        public static int FONT_LARGE_SIZE = 15;
        public static int FONT_NORMAL_SIZE = 13;
        public static int FONT_LITTLE_SIZE = 10;
        public static int FONT_LITTLE_SIZE2 = 7;
        //是否有分割线
        public static int LINE_NONE = 0; //没有――无线条
        /// <summary>
        /// In setBorder only 3 draws an edge. LINE_NONE and every other value leave the edge as it
        /// already is.
        /// </summary>
        public static int LINE_SOLID_DOTTED = 3; //实线-细线

        //背景色 - 单元格的填充色
        public static int NONE_BACKGROUND = 0; //全部清空
        /// <summary>
        /// Only 1 sets a fill (gray, and bold text). NONE_BACKGROUND sets nothing, so an existing
        /// fill stays.
        /// </summary>
        public static int TITLE_BACKGROUND = 1; //灰＋加粗

        /// <summary>
        /// The first SetRangeValue overload passes 0 here, so a DECIMAL or NUMBER value through it
        /// shows no decimals.
        /// </summary>
        public static int DEFAULT_DOT_SIZE = 0;
        public static int DEFAULT_LOWER_PICK = 1;

        #endregion


        public static Application CreateExcelApp()
        {
            try
            {
                // Starts a new Excel instance. Nothing here calls Quit, so shutting the instance
                // down is the caller's job.
                return new Application();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static Application CreateExcelApp(bool isVisible, bool isDisplayAlerts, bool isAlertBeforeOverwriting)
        {
            try
            {
                // Same as the overload above, but sets visibility and the two alert switches
                // before handing the instance back.
                Application appExcel = new Application();
                appExcel.Visible = isVisible;
                appExcel.DisplayAlerts = isDisplayAlerts;
                appExcel.AlertBeforeOverwriting = isAlertBeforeOverwriting;
                return appExcel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 将Excel文件另存称为PDF文件 - Excel2007/Excel2003均支持 版本>=MicroSoft.Net Framework 2.0
        /// </summary>
        /// <param name="wBook">需要另存的Excel.Workbook对象</param>
        /// <param name="targetPath">保存的PDF全路径</param>
        public static void SaveAsToPDF(Workbook wBook, string targetPath)
        {
            try
            {
                // Arguments in order: PDF type, target file, standard quality, include document
                // properties (true), do not ignore print areas (false). From, To and
                // open-after-publish are left missing, so the whole workbook is exported.
                wBook.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, targetPath,
                    XlFixedFormatQuality.xlQualityStandard, true, false, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return;
        }

        //获得单元格的英文名称
        public static string getCellName(string cell, int row)
        {
            // Plain concatenation with no checks. For example, ("B", 5) gives "B5", and a
            // lowercase or invalid column passes through unchanged.
            return cell + row.ToString();
        }


        /// <summary>
        /// 导出Excel Range范围的值
        /// </summary>
        /// <param name="wSheet">Sheet</param>
        /// <param name="xlRange">Excel 范围 xlRange 者特定单元格宽度</param>
        /// <param name="size">字体大小</param>
        /// <param name="alignStyle">对齐方式</param>
        /// <param name="formatStyle">格式方式</param>
        /// <param name="lineTopStyle">顶部横线</param>
        /// <param name="lineBottomStyle">底部横线</param>
        /// <param name="lineLeftStyle">顶部竖线</param>
        /// <param name="lineRightStyle">底部线竖线</param>
        /// <param name="boldStyle">加粗方式</param>
        /// <param name="background">背景色 - 单元格的填充色</param>
        /// <param name="isWrap">是否换行</param>
        public static void SetRangeValue(Worksheet wSheet, string fromRange, string toRange, int size, int alignStyle,
            object value, bool mergeFg = true, int formatStyle = 3, int lineTopStyle = 0, int lineBottomStyle = 0,
            int lineLeftStyle = 0, int lineRightStyle = 0, bool boldStyle = false, int background = 0,
            bool isWrap = false)
        {

            try
            {
                // Adds a decimal count of 0 and hands on to the next overload. mergeFg defaults to
                // true here, so the range is merged unless the caller says otherwise.
                SetRangeValue(wSheet, fromRange, toRange, size, alignStyle, value, DEFAULT_DOT_SIZE, mergeFg, formatStyle,
                    lineTopStyle, lineBottomStyle, lineLeftStyle, lineRightStyle, boldStyle, background, isWrap);
            }
            catch (ZDException ae)
            {
                // ZDException passes through as it is. Any other exception is wrapped in one, so
                // callers only need to catch ZDException.
                throw ae;
            }
            catch (Exception ex)
            {
                throw new ZDException(ex);
            }
        }

        /// <summary>
        /// 导出Excel Range范围的值
        /// </summary>
        /// <param name="wSheet">Sheet</param>
        /// <param name="xlRange">Excel 范围 xlRange 或者特定单元格宽度</param>
        /// <param name="size">字体大小</param>
        /// <param name="alignStyle">对齐方式</param>
        /// <param name="formatStyle">格式方式</param>
        /// <param name="lineTopStyle">顶部横线</param>
        /// <param name="lineBottomStyle">底部横线</param>
        /// <param name="lineLeftStyle">顶部竖线</param>
        /// <param name="lineRightStyle">底部线竖线</param>
        /// <param name="boldStyle">加粗方式</param>
        /// <param name="background">背景色 - 单元格的填充色</param>
        /// <param name="isWrap">是否换行</param>
        public static void SetRangeValue(Worksheet wSheet, string fromRange, string toRange, int size, int alignStyle,
            object value, int dotSize, bool mergeFg, int formatStyle = 3, int lineTopStyle = 0, int lineBottomStyle = 0,
            int lineLeftStyle = 0, int lineRightStyle = 0, bool boldStyle = false, int background = 0,
            bool isWrap = false)
        {
            try
            {
                // Adds lowerPick 1 and hands on. The final overload gets its number format from
                // dotSize alone.
                SetRangeValue(wSheet, fromRange, toRange, size, alignStyle, value, dotSize, DEFAULT_LOWER_PICK, mergeFg,
                    formatStyle, lineTopStyle, lineBottomStyle, lineLeftStyle, lineRightStyle, boldStyle, background,
                    isWrap);
            }
            catch (ZDException ae)
            {
                throw ae;
            }
            catch (Exception ex)
            {
                throw new ZDException(ex);
            }
        }

        /// <summary>
        /// 导出Excel Range范围的值
        /// </summary>
        /// <param name="wSheet">Sheet</param>
        /// <param name="dotSize">小数位数</param>
        /// <param name="lowerPick">最小变动价位的分母；价格已按显示价格传入，格式只取小数位数</param>
        /// <param name="mergeFg">是否合并单元格</param>
        /// <param name="formatStyle">格式方式</param>
        /// <param name="background">背景色 - 单元格的填充色</param>
        /// <param name="isWrap">是否换行</param>
        public static void SetRangeValue(Worksheet wSheet, string fromRange, string toRange, int size, int alignStyle,
            object value, int dotSize, int lowerPick, bool mergeFg, int formatStyle = 3, int lineTopStyle = 0,
            int lineBottomStyle = 0, int lineLeftStyle = 0, int lineRightStyle = 0, bool boldStyle = false,
            int background = 0, bool isWrap = false)
        {
            try
            {
                // With fromRange "A1" and toRange "C1", the three cells are merged below into one,
                // and the value is written to the merged block.
                Range range = wSheet.get_Range(fromRange, toRange);
                if (mergeFg)
                    range.Merge(Type.Missing);
                range.Font.Size = size;
                // The title fill also forces bold, even when boldStyle is false.
                range.Font.Bold = boldStyle || background == TITLE_BACKGROUND;
                //灰色填充 ColorIndex 15
                if (background == TITLE_BACKGROUND)
                    range.Interior.ColorIndex = 15;
                //xlLeft -4131, xlCenter -4108, xlRight -4152
                range.HorizontalAlignment = alignStyle == ALIGN_LEFT ? -4131 : (alignStyle == ALIGN_CENTER ? -4108 : -4152);
                range.WrapText = isWrap;
                //文字按文本写入，日期按日期格式，以免Excel把文字转成数字或日期
                range.NumberFormat = getNumberFormat(value is string ? FORMAT_STRING : (value is DateTime ? FORMAT_DATE : formatStyle), dotSize);
                // Runs after NumberFormat is set, so the value is read under the format just
                // chosen.
                range.Value2 = value;
                // Each edge is handled on its own, so a caller can draw, say, only a bottom line
                // by passing 3 for that one edge.
                setBorder(range, XlBordersIndex.xlEdgeTop, lineTopStyle);
                setBorder(range, XlBordersIndex.xlEdgeBottom, lineBottomStyle);
                setBorder(range, XlBordersIndex.xlEdgeLeft, lineLeftStyle);
                setBorder(range, XlBordersIndex.xlEdgeRight, lineRightStyle);
            }
            catch (ZDException ae)
            {
                throw ae;
            }
            catch (Exception ex)
            {
                throw new ZDException(ex);
            }
        }

        //格式代码对应的Excel数字格式
        private static string getNumberFormat(int formatStyle, int dotSize)
        {
            // Builds the decimal part. For example, dotSize 3 gives ".000", so FORMAT_NUMBER
            // becomes "#,##0.000" and 1234.5 shows as 1,234.500. Zero or a negative count gives no
            // decimal part.
            string dot = dotSize > 0 ? "." + new string('0', dotSize) : "";
            if (formatStyle == FORMAT_DECIMAL)
                return "0" + dot;
            if (formatStyle == FORMAT_NUMBER)
                return "#,##0" + dot;
            // Ignores dotSize and always shows four decimals. Since 3 is the default formatStyle,
            // unstyled numbers come out like 0.1234.
            if (formatStyle == FORMAT_RATE)
                return "0.0000";
            if (formatStyle == FORMAT_PERCENT)
                return "0.00%";
            // Two sections: positives as 1,234.00 and negatives in red with a minus sign, always
            // two decimals.
            if (formatStyle == FORMAT_MONEY)
                return "#,##0.00;[Red]-#,##0.00";
            if (formatStyle == FORMAT_DATE)
                return "yyyy-mm-dd";
            if (formatStyle == FORMAT_STRING)
                return "@";
            // Unknown codes, including 8, 9 and 10, leave Excel's General format in place.
            return "General";
        }

        //LINE_SOLID_DOTTED：实线-细线 (xlContinuous 1, xlThin 2, xlColorIndexAutomatic -4105)
        private static void setBorder(Range range, XlBordersIndex index, int lineStyle)
        {
            if (lineStyle != LINE_SOLID_DOTTED)
                return;
            // Each border gets the same continuous, thin, automatic-colour style. Only whether an
            // edge is drawn changes.
            Border border = range.Borders[index];
            border.LineStyle = 1;
            border.Weight = 2;
            border.ColorIndex = -4105;
        }

        public static void InsertPicture(Worksheet wSheet, string RangeName, string PicturePath, int logWidth,
            int logHeight)
        {
            // The picture is placed at the top-left corner of this range. logWidth and logHeight
            // set its size in points, not the size of the range.
            Range r = wSheet.get_Range(RangeName, Type.Missing);
            r.Select();
            // Embeds the picture (not linked, saved with the document), so the workbook keeps it
            // after the source file is gone.
            wSheet.Shapes.AddPicture(PicturePath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, Convert.ToSingle(r.Left), Convert.ToSingle(r.Top), logWidth, logHeight);
        }

        /// <summary>
        /// Shortens a match number according to the exchange. Null gives an empty result, and the
        /// input is always trimmed first.
        /// </summary>
        public static string GetMatchNo(string oldMatchNo, string exchangeNo)
        {
            if (oldMatchNo == null)
                return "";
            oldMatchNo = oldMatchNo.Trim();

            // Any exchange other than the exact, case-sensitive "NYBOT" or "LME", null included,
            // keeps the last 20 characters. A 25-character number drops its first 5.
            if (exchangeNo != "NYBOT" && exchangeNo != "LME")
            {
                if (oldMatchNo.Length <= 20)
                    return oldMatchNo;
                else
                    return oldMatchNo.Substring(oldMatchNo.Length - 20);

            }
            else if (exchangeNo == "NYBOT")
            {
                //成交编号最多20个字符。
                //纽约过来的，因成交编号的信息太多，需拆分。名称:NYBOT 201212120000010。先将交易所名称全部替换掉，再进行截取。
                oldMatchNo = oldMatchNo.Replace(exchangeNo,"").Trim();

                // After every "NYBOT" in the text is removed and the result trimmed, the first 20
                // characters are kept. The cut is trimmed again in case it ends on a space.
                if (oldMatchNo.Length <= 20)
                    return oldMatchNo;
                else
                    return oldMatchNo.Substring(0, 20).Trim();
            }
            else if (exchangeNo == "LME")
            {
                //System.String LME20120216105621  53
                if (oldMatchNo.Length <= 10)
                    return oldMatchNo;
                else if (oldMatchNo.Length <= 20)
                    return oldMatchNo.Substring(10);
                else
                    return oldMatchNo.Substring(10, 10);
            }
            else
            {
                // For LME, 10 characters or fewer stay whole. From 11 to 20 the first 10 are
                // dropped, so 17 characters leave the last 7. Longer values keep characters 10 to
                // 19.
                return oldMatchNo;
            }
        }
    }
}
