/*
 * Draws a sine wave across a canvas strip, and supports hit-testing, moving and selecting it. Two
 * stored points set its shape: their horizontal distance is a quarter period, their vertical
 * distance is the amplitude, and the wave passes through drawPointF. Draw builds a rightward curve
 * up to drawMaxWidth and a leftward one down to drawLeft into reused StreamGeometry fields.
 * DrawSelected then adds small square markers while the selected flag is set. SelectPic samples
 * the same curve and sets that flag on a hit, MovePaint previews an offset and MoveOver stores it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace WpfPicture.CommonFunction
{
	/// <summary>
	///不太像plot, 画正玄线
	/// </summary>
	public class DrawSinPic : InPicture
	{
		/// <summary>
		/// Stroke color of the curve pen; like the other setters below, the property can only be
		/// written, not read.
		/// </summary>
		private Color drawColor;
		public Color DrawColor
        {
            set
            {
                if (drawColor != value)
                    drawColor = value;
            }
        }

		/// <summary>
		/// Set by SetSelected or by a hit in SelectPic(Point); DrawSelected draws markers only
		/// while it is true.
		/// </summary>
		private bool selected = false;

		private bool isFill;
		public bool IsFill 
        {
            set
            {
                if (isFill != value)
                    isFill = value;
            }
        }

		/// <summary>
		/// Starts equal to the stroke color and is used as the brush of the selection markers' pen.
		/// </summary>
		private Color fillColor;
		public Color FillColor 
        {
            set
            {
                if (fillColor != value)
                    fillColor = value;
            }
        }

		/// <summary>
		/// Thickness of the curve pen in Draw.
		/// </summary>
		private double width;
		public double Width 
        {
            set
            {
                if (width != value)
                    width = value;
            }
        }

        /// <summary>
        /// Type code passed in by the caller and returned unchanged by GetPicType.
        /// </summary>
        int PicType;

        private double drawTop;
        private double drawLeft;

        /// <summary>
        /// F is the anchor the wave passes through at phase zero, and the distance to S fixes
        /// quarter period and amplitude. Both stay at (0,0) until assigned, so Draw and SelectPic
        /// stop early on the zero width.
        /// </summary>
        private Point _drawPointF;
        private Point _drawPointS;
        public Point drawPointF
        {
            get
            {
                return _drawPointF;
            }
            set
            {
                _drawPointF = value;
            }
        }

        public Point drawPointS
        {
            get
            {
                return _drawPointS;
            }
            set
            {
                _drawPointS = value;
            }
        }

        /// <summary>
        /// Right bound in pixels; the rightward curve stops before reaching this x.
        /// </summary>
        private double _drawMaxWidth;
        public double drawMaxWidth
        {
            get
            {
                return _drawMaxWidth;
            }
            set
            {
                _drawMaxWidth = value;
            }
        }

        private double _drawMaxHeight;
        public double drawMaxHeight
        {
            get
            {
                return _drawMaxHeight;
            }
            set
            {
                _drawMaxHeight = value;
            }
        }

        /// <summary>
        /// Reused across calls; each geometry is cleared and reopened before it is refilled.
        /// </summary>
        private StreamGeometry _cueGeometry = new StreamGeometry();

        private StreamGeometry _perGeometry = new StreamGeometry();

        private StreamGeometry _selectGeometry = new StreamGeometry();

        /// <summary>
        /// left becomes the bound the leftward curve stops at.
        /// </summary>
        public DrawSinPic(Color dColor, double dWidth, int picType, double sWidth, double sHeight, double top,double left)
        {
            drawColor = dColor;
            width = dWidth;
            PicType = picType;
            drawMaxWidth = sWidth;
            drawMaxHeight = sHeight;
            drawTop = top;
            drawLeft = left;
            fillColor = dColor;
        }

        /// <summary>
        /// Renders at the stored points; MovePaint gives an uncommitted preview during a drag.
        /// </summary>
        public void DrawPaint(DrawingContext dc)
        {
            Draw(dc, drawPointF, drawPointS);
        }

        private void Draw(DrawingContext dc, Point f1, Point s1)
        {
            Pen drawSet = new Pen();
            Brush brush = new SolidColorBrush(drawColor);
            drawSet.Thickness = width;
            drawSet.Brush = brush;

            // One step of j is one degree and 90 steps must span the distance between the points,
            // so a full period is 4 × |dx|. Example: F=(100,200), S=(120,150) gives xWidth≈0.222,
            // a period of 80 px and an amplitude of 50.
            double xWidth = Math.Abs(f1.X - s1.X) / 90.0;
            double yHeight = Math.Abs(f1.Y - s1.Y);
            // Points with equal x would give no period, so nothing is drawn.
            if(xWidth==0)
                return;
            double y = 0;

            Point p1 = new Point(f1.X, f1.Y);

            int nX = (int)f1.X;
            int nType = 0;

            _cueGeometry.Clear();
            using (StreamGeometryContext sgc = _cueGeometry.Open())
            {
                // Each outer pass draws one 360-degree period; nType counts finished periods so x
                // continues where the last one ended.
                while (nX < drawMaxWidth)
                {
                    for (int j = 0; j < 360; j++)
                    {

                        // Degrees become radians; the single-precision conversions round the sine
                        // before it is scaled by the amplitude.
                        y = Convert.ToSingle(Math.Sin(Convert.ToSingle(j * Math.PI / 180)))* Math.Abs(yHeight);
                        // x is truncated to whole pixels, so with small steps several consecutive
                        // samples share one x.
                        nX = (int)(f1.X + j * xWidth + nType * xWidth * 360);
                        // Leaving the for loop with nX at or past the bound also ends the while
                        // loop.
                        if (nX >= drawMaxWidth)
                        {
                            break;
                        }
                        // Screen y grows downward, so subtracting makes positive sine values rise
                        // above the anchor; y is rounded to a whole pixel.
                        Point p2 = new Point(nX, Convert.ToInt32(f1.Y - y));

                        // Each period opens a new figure at the last point of the previous one (F
                        // for the first), so the figures join into one continuous line.
                        if (j == 0)
                        {
                            sgc.BeginFigure(p1, true, false);
                        }
                        if (p1.X != p2.X - f1.X)
                        {
                            sgc.LineTo(p2, true, true);
                        }
                        p1 = p2;
                    }
                    nType++;
                }
            }

            Point p1add = new Point(f1.X, f1.Y);
            nType = 0;
            nX = (int)f1.X;
            _perGeometry.Clear();
            using (StreamGeometryContext sgcPer = _perGeometry.Open())
            {
                // Mirror of the loop above, walking left from F until drawLeft.
                while (nX > drawLeft)
                {
                    for (int j = 0; j < 360; j++)
                    {

                        y = Convert.ToSingle(Math.Sin(Convert.ToSingle(j * Math.PI / 180))) * Math.Abs(yHeight);
                        nX = (int)(f1.X - j * xWidth - nType * xWidth * 360);
                        if (nX <= drawLeft)
                        {
                            break;
                        }
                        // Adding here keeps the wave continuous through F, since sin(−t) =
                        // −sin(t). With the example values, j=90 gives x=80 and y=250, a trough
                        // below the anchor.
                        Point p2 = new Point(nX, Convert.ToInt32(f1.Y + y));

                        if (j == 0)
                        {
                            sgcPer.BeginFigure(p1add, true, false);
                        }
                        sgcPer.LineTo(p2, true, true);
                        p1add = p2;
                    }
                    nType++;
                }
            }
            // Null brush: both curves are stroked, not filled.
            dc.DrawGeometry(null, drawSet, _cueGeometry);
            dc.DrawGeometry(null, drawSet, _perGeometry);

            // Markers are drawn after the curve so they sit on top of it.
            DrawSelected(dc, f1, s1);
        }

        private void DrawSelected(DrawingContext dc, Point f, Point s)
        {
            if (!selected)
                return;

            Pen drawSet = new Pen();
            Brush brush = new SolidColorBrush(fillColor);
            drawSet.Thickness = 3;
            drawSet.Brush = brush;

            List<Point> points = new List<Point>();

            // Marker positions come from the stored drawPointF and drawPointS, not from the f and
            // s arguments.
            double xWidth = Math.Abs(drawPointF.X - drawPointS.X) / 90.0;
            double yHeight = Math.Abs(drawPointF.Y - drawPointS.Y);
            if (xWidth == 0)
                return;
            double y = 0;

            Point p1 = new Point(drawPointF.X,drawPointS.Y);

            int nX = (int)drawPointF.X;
            int nType = 0;

            // Same sampling as Draw but with no stop at the bound, so the last period on each side
            // is sampled in full; every y is also shifted 4 px down.
            while (nX < drawMaxWidth)
            {
                for (int j = 0; j < 360; j++)
                {
                    y = Convert.ToSingle(Math.Sin(Convert.ToSingle(j * Math.PI / 180))) * Math.Abs(yHeight);
                    nX = (int)(drawPointF.X + j * xWidth + nType * xWidth * 360);
                    Point p2 = new Point(nX, Convert.ToInt32(drawPointF.Y - y)+4);
                    points.Add(p2);
                }
                nType++;
            }

            Point p1add = new Point(drawPointF.X, drawPointF.Y);
            nType = 0;
            nX = (int)drawPointF.X;
            while (nX > drawLeft)
            {
                for (int j = 0; j < 360; j++)
                {

                    y = Convert.ToSingle(Math.Sin(Convert.ToSingle(j * Math.PI / 180))) * Math.Abs(yHeight);
                    nX = (int)(drawPointF.X - j * xWidth - nType * xWidth * 360);
                    Point p2 = new Point(nX, Convert.ToInt32(drawPointF.Y + y)+4);
                    points.Add(p2);
                }
                nType++;
            }

            // nCount equals i + 1, so markers go on zero-based samples 99, 199, 299 and so on.
            int nCount = 0;
            _selectGeometry.Clear();
            using (var sgc = _selectGeometry.Open())
            {
                for (int i = 0; i < points.Count; i++)
                {
                    nCount++;
                    if (nCount % 100 == 0)
                    {
                        // Markers whose left edge would fall left of drawLeft are skipped.
                        if (points[i].X - 1 < drawLeft)
                        {
                            continue;
                        }
                        // Three segments of an unclosed 2×2 square around the sample, stroked with
                        // the 3 px fillColor pen.
                        sgc.BeginFigure(new Point(points[i].X - 1, points[i].Y - 1), true, false);
                        sgc.LineTo(new Point(points[i].X + 1, points[i].Y - 1), true, true);
                        sgc.LineTo(new Point(points[i].X + 1, points[i].Y + 1), true, true);
                        sgc.LineTo(new Point(points[i].X - 1, points[i].Y + 1), true, true);
                    }
                }
            }
            dc.DrawGeometry(null, drawSet, _selectGeometry);
        }

        /// <summary>
        /// Drag preview: draws with both points shifted by (mX, mY) without storing them.
        /// </summary>
        public void MovePaint(DrawingContext dc, double mX, double mY)
        {
            Point Ptemp = new Point();
            Ptemp.X = drawPointF.X + mX;
            Ptemp.Y = drawPointF.Y + mY;
            Point Ptemp1 = new Point();
            Ptemp1.X = drawPointS.X + mX;
            Ptemp1.Y = drawPointS.Y + mY;

            Draw(dc, Ptemp, Ptemp1);

        }

        /// <summary>
        /// Commits a drag by adding the same offset to both stored points.
        /// </summary>
        public void MoveOver(double mX, double mY)
        {
            Point Ptemp = new Point();
            Ptemp.X = drawPointF.X + mX;
            Ptemp.Y = drawPointF.Y + mY;
            drawPointF = Ptemp;
            Point Ptemp1 = new Point();
            Ptemp1.X = drawPointS.X + mX;
            Ptemp1.Y = drawPointS.Y + mY;
            drawPointS = Ptemp1;
        }

        /// <summary>
        /// Builds the same sample list as DrawSelected, including its 4 px shift, and passes it to
        /// ZdFunction.PointInLines. A hit sets selected; a miss returns false without clearing it.
        /// </summary>
        public bool SelectPic(Point p)
        {
            List<Point> points = new List<Point>();

            double xWidth = Math.Abs(drawPointF.X - drawPointS.X) / 90.0;
            double yHeight = Math.Abs(drawPointF.Y - drawPointS.Y);
            if (xWidth == 0)
                return false;
            double y = 0;

            Point p1 = new Point(drawPointF.X, drawPointS.Y);

            int nX = (int)drawPointF.X;
            int nType = 0;

            while (nX < drawMaxWidth)
            {
                for (int j = 0; j < 360; j++)
                {
                    y = Convert.ToSingle(Math.Sin(Convert.ToSingle(j * Math.PI / 180))) * Math.Abs(yHeight);
                    nX = (int)(drawPointF.X + j * xWidth + nType * xWidth * 360);
                    Point p2 = new Point(nX, Convert.ToInt32(drawPointF.Y - y) + 4);
                    points.Add(p2);
                }
                nType++;
            }

            Point p1add = new Point(drawPointF.X, drawPointF.Y);
            nType = 0;
            nX = (int)drawPointF.X;
            while (nX > drawLeft)
            {
                for (int j = 0; j < 360; j++)
                {
                    y = Convert.ToSingle(Math.Sin(Convert.ToSingle(j * Math.PI / 180))) * Math.Abs(yHeight);
                    nX = (int)(drawPointF.X - j * xWidth - nType * xWidth * 360);
                    Point p2 = new Point(nX, Convert.ToInt32(drawPointF.Y + y) + 4);
                    points.Add(p2);
                }
                nType++;
            }

            if (ZdFunction.PointInLines(p, points.ToArray()))
            {
                selected = true;
                return true;
            }
            return false;
        }

		/// <summary>
		/// 空函数
		/// </summary>
		/// <param name="rec"></param>
		/// <returns></returns>
		public bool SelectPic(Rect rec)
        {
            return false;
        }

		/// <summary>
		/// 保存图形信息至txt文件,给modelPic保存时用的，所以不管它。
		/// </summary>
		public void SavePicToTxt()
		{
		}

		public void SetSelected(bool b)
        {
            selected = b;
        }
        public bool getSelected()
        {
            return selected;
        }
        public int GetPicType()
        {
            return PicType;
        }
	}
}
