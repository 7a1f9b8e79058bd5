/*
 * A WPF control that draws a tick chart from the shared TickLineValue it is given. On each render
 * it rebuilds three stream geometries: the price line, the reference line and one vertical volume
 * bar per sample. It draws time labels along the bottom strip as it goes. Rendering happens only
 * once the data object exists and its beginDraw flag is set. Every exception is logged at level 5
 * rather than thrown.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using WpfPicture.CommonFunction;

namespace WpfPicture.Tick
{
    public class TickPictureCanvas : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Kept as fields and cleared on every render, so each pass rebuilds them from scratch
        /// rather than adding to the last pass.
        /// </summary>
        private StreamGeometry _cueGeometry = new StreamGeometry();                 //现价线
        private StreamGeometry _perGeometry = new StreamGeometry();                 //参考线
        private StreamGeometry _volGeometry = new StreamGeometry();                 //成交量线
        /// <summary>
        /// Stays null when the parameterless constructor is used, in which case OnRender draws
        /// nothing.
        /// </summary>
        TickLineValue self_Value = null;            //数据类
        public TickPictureCanvas()
        {
            // An alpha of 1 is visually invisible, but a non-null background lets WPF hit-test the
            // whole control area.
            this.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(1, 0, 0, 0));
        }
        public TickPictureCanvas(TickLineValue in_Value)
        {
            this.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(1, 0, 0, 0));
            self_Value = in_Value;
        }
        protected override void OnRender(DrawingContext dc)
        {
            try
            {
                base.OnRender(dc);
                // Also skips drawing while beginDraw is false, for example before the data has
                // been filled in.
                if (self_Value != null && self_Value.beginDraw)
                {
                    DrawPicTick(dc);
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPictureCanvas|OnRender|" + ex.ToString());
            }
        }
        /// <summary>
        /// 画线
        /// </summary>
        /// <param name="dc"></param>
        private void DrawPicTick(DrawingContext dc)
        {
            try
            {
                FontFamily Family = new FontFamily(self_Value.timeFontName);
                // Top edge of the price area: the picture's top offset plus the height of the text
                // band above it.
                double initTopY = self_Value.picTopHeight + self_Value.perPicTxtHeight;
                double x = 0;
                //现价线
                Pen cuePen = new Pen();
                cuePen.Thickness = 1;
                SolidColorBrush xBrush = new SolidColorBrush(self_Value.tickLineColor);
                cuePen.Brush = xBrush;
                Pen perPen = new Pen();
                perPen.Thickness = 1;
                SolidColorBrush perBrush = new SolidColorBrush(self_Value.perLineColor);
                perPen.Brush = perBrush;
                Pen volPen = new Pen();
                SolidColorBrush volBrush_T = new SolidColorBrush(self_Value.tickVolColor);
                volPen.Brush = volBrush_T;
                string time = "";
                string oldTime = "";
                double oldTimeX = 0;
                //时间
                SolidColorBrush timeBrush = new SolidColorBrush(self_Value.timeColor);
                // Top of the time strip; volume bars end here and labels start 2 units below it.
                double yPoint = ActualHeight - self_Value.timeHeight;
                double yPoint1 = yPoint + 2;
                _cueGeometry.Clear();
                _perGeometry.Clear();
                _volGeometry.Clear();
                using (StreamGeometryContext highgeometry = _cueGeometry.Open())
                {
                    using (StreamGeometryContext lowgeometry = _perGeometry.Open())
                    {
                        using (StreamGeometryContext volgeometry = _volGeometry.Open())
                        {
                            // The current scale and layout values are written into every item
                            // before its Y values (newPriceY, perPriceY, tradeVolY) are read.
                            for (int i = 0; i < self_Value.drawTickData.Count(); i++)
                            {
                                self_Value.drawTickData[i].picTopY = initTopY;
                                self_Value.drawTickData[i].PriceMax = self_Value.tickMaxValue;
                                self_Value.drawTickData[i].PriceMin = self_Value.tickMinValue;
                                self_Value.drawTickData[i].ScreenTickHeight = self_Value.tickHeight;
                                self_Value.drawTickData[i].VolMax = self_Value.volMaxValue;
                                self_Value.drawTickData[i].picVolTopY = self_Value.lineObject.GetYValue() + self_Value.perPicTxtHeight;
                                self_Value.drawTickData[i].ScreenVolHeight = self_Value.volHeight;

                                // Samples are evenly spaced, so with picLeftWidth 50 and picWidth
                                // 2, sample 3 sits at x = 56.
                                x = self_Value.picLeftWidth + i * self_Value.picWidth;

                                //准备好顶点数据和线
                                Point point = new Point();
                                point.X = x;
                                point.Y = self_Value.drawTickData[i].newPriceY;
                                // Price and reference lines are each one open polyline: the first
                                // sample starts the figure and later samples extend it.
                                if (i == 0)
                                    highgeometry.BeginFigure(point, true, false);
                                else
                                    highgeometry.LineTo(point, true, true);
                                point.Y = self_Value.drawTickData[i].perPriceY;
                                if (i == 0)
                                    lowgeometry.BeginFigure(point, true, false);
                                else
                                    lowgeometry.LineTo(point, true, true);
                                point.Y = self_Value.drawTickData[i].tradeVolY;
                                Point point1 = new Point();
                                point1.X = x;
                                point1.Y = yPoint;
                                // Each volume sample is its own figure, a vertical segment from
                                // tradeVolY down to the top of the time strip; volPen keeps the
                                // Pen default thickness of 1.
                                volgeometry.BeginFigure(point, true, false);
                                volgeometry.LineTo(point1, true, true);

                                time = self_Value.drawTickData[i].dateTime;
                                //日期
                                time = dealTimeString(time, oldTime);
                                // Geometry for this sample is already added, so skipping here only
                                // drops the label.
                                if (time == "")
                                    continue;
                                // Updated even if the label is then not drawn for overlap, so the
                                // same time is not offered again on the next sample.
                                oldTime = time;
                                FormattedText drawDate = new FormattedText(time, System.Globalization.CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(Family.ToString()), self_Value.timeFontSize, timeBrush);
                                // A label is drawn only when it starts right of the previous
                                // label's end, which stops labels from overlapping.
                                if (oldTimeX < point.X)
                                {
                                    point.Y = yPoint1;
                                    dc.DrawText(drawDate, point);
                                    oldTimeX = point.X + drawDate.Width;
                                }
                            }
                        }
                    }
                }
                // Drawn after the using blocks close the contexts, because a stream geometry holds
                // its figures only once its context is closed.
                dc.DrawGeometry(null, cuePen, _cueGeometry);
                dc.DrawGeometry(null, perPen, _perGeometry);
                dc.DrawGeometry(null, volPen, _volGeometry);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPictureCanvas|DrawPicTick|" + ex.ToString());
            }
        }
        /// <summary>
        /// 处理日期时间
        /// </summary>
        /// <returns></returns>
        private string dealTimeString(string inPut, string oldTime)
        {
            string _returnStr = "";
            try
            {
                // Takes the five characters from index 9, so the input must be at least 14
                // characters long. Shorter input throws, and the catch below returns "".
                _returnStr = inPut.Substring(9, 5);
                // Only times whose fifth character is '0' get a label: "10:30" passes, while
                // "10:31" returns "".
                if (_returnStr.Substring(4, 1).Trim() != "0")
                    return "";
                // Repeats of the previous label return "", so consecutive samples in the same
                // minute are labelled once.
                if (_returnStr != oldTime)
                    return _returnStr;
                else
                    return "";
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPictureCanvas|dealTimeString|" + ex.ToString());
                return "";
            }
        }
    }
}
