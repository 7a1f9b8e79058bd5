/*
 * Holds one bar's open, high, low and close prices, turns them into screen Y positions on a price
 * axis, and draws the bar into a WPF DrawingContext, either as a candlestick or as a bar with open
 * and close ticks. The axis setters (top, height, max, min) only store a changed value and raise a
 * dirty flag. Each price setter recomputes its Y when the price itself changes or when the flag is
 * set, and drawing clears the flag. Callers therefore set the axis first, then the four prices,
 * then call DrawPic. The drawn X centre stays readable in picX, and selected Y values through
 * getPriceYValue.
 */
using System;
using System.Windows.Media;
using System.Windows;

namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// K线及主图走势数据类
    /// </summary>
    public class KLinePicDraw
    {
        //K线数据
        private bool cal_YValue; //价格屏幕缩放时是否重新计算各数据对应的price值
        /// <summary>
        /// The four axis fields feed calKLineYValue and have setters only; any real change to one
        /// of them marks every stored price Y as stale through cal_YValue.
        /// </summary>
        private double picTopY; //所绘图象区域Y顶点值(需设置)
        private double screenHeight; //屏幕高度(需设置)
        private double screenMaxValue; //屏幕最大值（需设置)
        private double screenMinValue; //屏幕最小值(需设置)

        /// <summary>
        /// Each price has a paired Y field, and a Y is only as current as the axis that was in
        /// place when its price setter last ran.
        /// </summary>
        private double highPrice; //该k线最高价
        private double hightPriceY; //最高价的Y轴值
        private double openPrice; //开盘价
        private double openPriceY; //开盘价的Y轴值
        private double closePrice; //收盘价
        private double closePriceY; //闭盘价的Y轴值
        private double lowPrice; //该K线最低价
        private double lowPriceY; //最低价的Y轴值

        /// <summary>
        /// Public and written by both draw methods, so it holds this bar's horizontal centre only
        /// after a draw.
        /// </summary>
        public double picX;        //该K线在X轴的值
        private string dateTimeText;
        /// <summary>
        /// The constructor sets this to 0, but the draw methods pick their style from DrawPic's
        /// picType, not from this value.
        /// </summary>
        private int drawTypeValue; //类型 0 K线; 1 收盘线
        public string dateTime //该K线所代表的时间
        {
            get { return dateTimeText; }
            set { dateTimeText = value; }
        }
        public double PicTopY
        {
            set
            {
                // The value is compared before it is assigned, so setting the same top again
                // leaves the dirty flag as it was.
                if (picTopY != value)
                {
                    picTopY = value;
                    cal_YValue = true;
                }
            }
        }

        public double ScreenHeight
        {
            set
            {
                if (screenHeight != value)
                {
                    screenHeight = value;
                    cal_YValue = true;
                }
            }
        }

        public double ScreenMaxValue
        {
            set
            {
                if (screenMaxValue != value)
                {
                    screenMaxValue = value;
                    cal_YValue = true;
                }
            }
        }

        public double ScreenMinValue
        {
            set
            {
                if (screenMinValue != value)
                {
                    screenMinValue = value;
                    cal_YValue = true;
                }
            }
        }

        public double HighPrice
        {
            get { return highPrice; }
            set
            {
                // The Y is recomputed when the price changes, or when the axis changed since the
                // last draw even though the price did not; setting the same price under an
                // unchanged axis keeps the old Y.
                if (highPrice != value)
                {
                    highPrice = value;
                    hightPriceY = calKLineYValue(highPrice);
                }
                else if (cal_YValue)
                {
                    hightPriceY = calKLineYValue(highPrice);
                }
            }
        }

        public double HightPriceY
        {
            get { return hightPriceY; }
        }

        /// <summary>
        /// Open and close are set-only; the draw methods compare the raw values to decide between
        /// falling, flat and rising.
        /// </summary>
        public double OpenPrice
        {
            set
            {
                if (openPrice != value)
                {
                    openPrice = value;
                    openPriceY = calKLineYValue(openPrice);
                }
                else if (cal_YValue)
                {
                    openPriceY = calKLineYValue(openPrice);
                }
            }
        }

        public double ClosePrice
        {
            set
            {
                if (closePrice != value)
                {
                    closePrice = value;
                    closePriceY = calKLineYValue(closePrice);
                }
                else if (cal_YValue)
                {
                    closePriceY = calKLineYValue(closePrice);
                }
            }
        }

        public double LowPrice
        {
            get { return lowPrice; }
            set
            {
                if (lowPrice != value)
                {
                    lowPrice = value;
                    lowPriceY = calKLineYValue(lowPrice);
                }
                else if (cal_YValue)
                {
                    lowPriceY = calKLineYValue(lowPrice);
                }
            }
        }

        public double LowPriceY
        {
            get { return lowPriceY; }
        }

        public int drawType
        {
            get { return drawTypeValue; }
            set { drawTypeValue = value; }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public KLinePicDraw()
        {
            // With the flag false, a price Y is recalculated only when its price changes, until an
            // axis setter raises the flag.
            cal_YValue = false;
            drawType = 0;
        }

        /// <summary>
        /// 获得K线图象某一价格对应的Y轴坐标
        /// </summary>
        /// <param name="price">价格</param>
        /// <returns></returns>
        private double calKLineYValue(double price)
        {
            //1.计算坐标系下一个单位坐标对应的图象坐标y缩放系数
            double yScaleIndex = screenHeight / (screenMaxValue - screenMinValue);

            //2.计算Y的坐标
            double yValue = (screenMaxValue - price) * yScaleIndex + picTopY;

            // Y grows downward, so larger prices give smaller Y. With height 200, max 110, min 90
            // and top 20 the scale is 10 per price unit, so price 100 maps to (110-100)*10+20 =
            // 120, the max to 20 and the min to 220.
            return yValue;
        }

        /// <summary>
        /// 绘制竹竿线或K线图
        /// </summary>
        /// <param name="picType">1,k线 2,竹竿线</param>
        /// <param name="dc"></param>
        /// <param name="index"></param>
        /// <param name="kLineWidth"></param>
        /// <param name="picGap"></param>
        /// <param name="drawLeft"></param>
        /// <param name="upColor">上涨颜色</param>
        /// <param name="dowColor">下跌颜色</param>
        /// <param name="udColor">收平颜色</param>
        public void DrawPic(int picType, DrawingContext dc, int index, double kLineWidth, double picGap, double drawLeft,
            Color upColor, Color dowColor, Color udColor)
        {
            // Type 1 draws a candlestick and type 2 a bar with side ticks; any other value draws
            // nothing and leaves picX unchanged.
            if (picType == 1)
            {
                DrawKLinePic(dc, index, kLineWidth, picGap, drawLeft, upColor, dowColor, udColor);
            }
            else if (picType == 2)
            {
                DrawPaintUS(dc, index, kLineWidth, picGap, drawLeft, upColor, dowColor, udColor);
            }
        }

        /// <summary>
        /// 绘制K线图
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="index"></param>
        /// <param name="kLineWidth"></param>
        /// <param name="picGap"></param>
        /// <param name="drawLeft"></param>
        /// <param name="upColor">上涨颜色</param>
        /// <param name="dowColor">下跌颜色</param>
        /// <param name="udColor">收平颜色</param>
        private void DrawKLinePic(DrawingContext dc, int index, double kLineWidth, double picGap, double drawLeft,
            Color upColor, Color dowColor, Color udColor)
        {
            // The flag is cleared because this bar is now drawn with Ys computed for the current
            // axis; the next axis change raises it again.
            cal_YValue = false;
            // Each slot is 2*kLineWidth plus picGap wide, and xValue is its centre. Index 3, width
            // 4, gap 2 and drawLeft 10 give 3*10+10+4 = 44, so the body spans 40 to 48.
            double xValue = index * (2 * kLineWidth + picGap) + drawLeft + kLineWidth;
            picX = xValue;

            Pen pen;
            SolidColorBrush solidColorBrush;
            Rect kRect;
            //3.根据涨跌绘图
            if (openPrice > closePrice)
            {

                //在最高价和开盘价之间画线
                pen = new Pen();
                // In a falling bar the open is the higher price, so openPriceY lies above
                // closePriceY on screen, and the body is filled with the fall colour.
                solidColorBrush = new SolidColorBrush(dowColor);
                pen.Brush = solidColorBrush;//跌的颜色
                pen.Thickness = 1.2;//控制线条粗细
                // The upper wick is drawn only when the high lies strictly above the open.
                if (hightPriceY < openPriceY)
                {
                    dc.DrawLine(pen, new System.Windows.Point(xValue, hightPriceY),
                        new System.Windows.Point(xValue, openPriceY));
                }
                //绘制关盘等距矩形
                if (kLineWidth > 0 && (closePriceY - openPriceY) > 0)
                {
                    // The body runs from the open down to the close and is 2*kLineWidth wide.
                    kRect = new Rect(xValue - kLineWidth, openPriceY, 2 * kLineWidth, closePriceY - openPriceY);
                }
                else
                {
                    // With zero width or zero body height, a 1 by 1 rectangle at the body's left
                    // edge still leaves a visible mark.
                    kRect = new Rect(xValue - kLineWidth, openPriceY, 1, 1);
                }
                dc.DrawRectangle(solidColorBrush, pen, kRect);
                //绘制闭盘线段

                if (lowPriceY > closePriceY)
                {
                    // The lower wick runs from the close to the low and is drawn only when the low
                    // lies strictly below the close.
                    dc.DrawLine(pen, new System.Windows.Point(xValue, closePriceY),
                        new System.Windows.Point(xValue, lowPriceY));
                }
            }
            else if (openPrice == closePrice)
            {
                pen = new Pen();
                solidColorBrush = new SolidColorBrush(udColor);
                pen.Brush = solidColorBrush; //平的颜色
                pen.Thickness = 1.2;//控制线条粗细
                // A flat bar is a vertical line from high to low plus a horizontal stroke across
                // the full body width at the shared open and close level.
                dc.DrawLine(pen, new System.Windows.Point(xValue, hightPriceY), new System.Windows.Point(xValue, lowPriceY));
                dc.DrawLine(pen, new Point(xValue - kLineWidth, openPriceY), new Point(xValue + kLineWidth, openPriceY));
            }
            else
            {
                pen = new Pen();
                solidColorBrush = new SolidColorBrush(upColor);
                pen.Brush = solidColorBrush;//升的颜色
                pen.Thickness = 1.2;//控制线条粗细
                // In a rising bar the close sits above the open on screen, so the upper wick meets
                // the close.
                if (hightPriceY < closePriceY)
                {
                    dc.DrawLine(pen, new System.Windows.Point(xValue, hightPriceY),
                        new System.Windows.Point(xValue, closePriceY));
                }
                //绘制开盘等距矩形
                if (kLineWidth > 0 && (openPriceY - closePriceY) > 0)
                {
                    // The body spans from the close down to the open.
                    kRect = new Rect(xValue - kLineWidth, closePriceY, 2 * kLineWidth, openPriceY - closePriceY);
                }
                else
                {
                    kRect = new Rect(xValue - kLineWidth, closePriceY, 1, 1);
                }
                // The null brush leaves the rising body hollow, outlined only in the rise colour.
                dc.DrawRectangle(null, pen, kRect);
                //绘制开盘线段
                if (lowPriceY > openPriceY)
                {
                    // The lower wick starts at the open, the bottom of a rising body.
                    dc.DrawLine(pen, new System.Windows.Point(xValue, openPriceY),
                        new System.Windows.Point(xValue, lowPriceY));
                }
            }
        }

        /// <summary>
        /// 绘制竹竿线
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="index"></param>
        /// <param name="kLineWidth"></param>
        /// <param name="picGap"></param>
        /// <param name="drawLeft"></param>
        /// <param name="upColor">上涨颜色</param>
        /// <param name="dowColor">下跌颜色</param>
        /// <param name="udColor">收平颜色</param>
        private void DrawPaintUS(DrawingContext dc, int index, double kLineWidth, double picGap, double drawLeft,
            Color upColor, Color dowColor, Color udColor)
        {
            // Any exception raised while drawing this bar is caught and ignored here.
            try
            {
                cal_YValue = false;
                // This uses the same slot formula as the candlestick, so both styles place a given
                // index at the same centre.
                double xValue = index * (2 * kLineWidth + picGap) + drawLeft + kLineWidth;
                picX = xValue;

                Pen pen;
                //3.根据涨跌绘图
                if (openPrice > closePrice)
                {
                    //绘制竹竿线
                    pen = new Pen();
                    SolidColorBrush solidColorBrush = new SolidColorBrush(dowColor);
                    pen.Brush = solidColorBrush; //跌的颜色
                    pen.Thickness = 1.2;//控制线条粗细
                    // A vertical line runs from high to low, the open is a tick to its left and
                    // the close a tick to its right.
                    dc.DrawLine(pen, new Point(xValue, hightPriceY), new Point(xValue, lowPriceY));
                    //绘制开盘线段
                    dc.DrawLine(pen, new Point(xValue - kLineWidth, openPriceY), new Point(xValue, openPriceY));
                    //绘制闭盘线段
                    dc.DrawLine(pen, new Point(xValue + kLineWidth, closePriceY), new Point(xValue, closePriceY));
                }
                else if (openPrice == closePrice)
                {
                    pen = new Pen();
                    pen.Thickness = 1.2;//控制线条粗细
                    SolidColorBrush solidColorBrush = new SolidColorBrush(udColor);
                    pen.Brush = solidColorBrush; //平的颜色

                    dc.DrawLine(pen, new Point(xValue, hightPriceY), new Point(xValue, lowPriceY));
                    // Open equals close, so both endpoints share one Y and this is a single
                    // horizontal stroke across the full width.
                    dc.DrawLine(pen, new Point(xValue - kLineWidth, openPriceY), new Point(xValue + kLineWidth, closePriceY));
                }
                else
                {
                    pen = new Pen();
                    pen.Thickness = 1.2;//控制线条粗细
                    SolidColorBrush solidColorBrush = new SolidColorBrush(upColor);
                    pen.Brush = solidColorBrush; //升的颜色

                    // A rising bar has the same shape as a falling one; only the colour differs.
                    dc.DrawLine(pen, new Point(xValue, hightPriceY), new Point(xValue, lowPriceY));
                    dc.DrawLine(pen, new Point(xValue - kLineWidth, openPriceY), new Point(xValue, openPriceY));
                    dc.DrawLine(pen, new Point(xValue + kLineWidth, closePriceY), new Point(xValue, closePriceY));
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Type 3 returns the close Y, 4 the high Y, and any other value the low Y; the open Y is
        /// not returned here.
        /// </summary>
        public double getPriceYValue(int intType)
        {
            if (intType == 3)
            {
                return closePriceY;
            }
            else if (intType == 4)
            {
                return hightPriceY;
            }
            else
            {
                return lowPriceY;
            }
        }
    }
}
