using System;
using System.Windows;
using System.Windows.Media;

namespace WpfPicture.CommonFunction
{
	/// <summary>
	/// 分隔线(价格区与成交量区之间)，可用鼠标拖动
	/// </summary>
	public class LineObject
	{
		//未放置前Y为无穷大
		public Point First = new Point(0, double.PositiveInfinity);
		public Point Second = new Point(0, double.PositiveInfinity);
		public bool b_draw = false;		//是否已放置
		public bool Selected = false;	//是否正在拖动

		public double GetYValue()
		{
			return First.Y;
		}

		public void SetYValue(double y)
		{
			First.Y = y;
			Second.Y = y;
		}

		public void DrawPaint(DrawingContext dc, Pen pen)
		{
			dc.DrawLine(pen, First, Second);
		}

		/// <summary>
		/// 鼠标在线上下3个像素内为选中
		/// </summary>
		public bool SelectPoint(Point p)
		{
			return Math.Abs(p.Y - First.Y) <= 3 && p.X >= Math.Min(First.X, Second.X) && p.X <= Math.Max(First.X, Second.X);
		}
	}
}
