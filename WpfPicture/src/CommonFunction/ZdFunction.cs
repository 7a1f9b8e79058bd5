using System;
using System.Windows;
using System.Windows.Media;

namespace WpfPicture.CommonFunction
{
	/// <summary>
	/// 画图公用函数
	/// </summary>
	public class ZdFunction
	{
		/// <summary>
		/// 右上角的窗口按钮，formButton每位为1的画一个，从右往左排，每个closeSize见方，间隔2。
		/// 第0位为关闭(×)，其它位画方框里的短横。位置与MinutePicBack.CloseWindows的判断一致。
		/// </summary>
		public static void DrawWindowsColseItem(UIElement u, DrawingContext dc, string formButton, Color color, double width, int closeSize)
		{
			Pen pen = new Pen(new SolidColorBrush(color), 1);
			double x = width - closeSize - 2;
			double y = 2;
			for (int i = 0; i < formButton.Length; i++)
			{
				if (formButton.Substring(i, 1) != "1")
				{
					continue;
				}
				dc.DrawRectangle(null, pen, new Rect(x, y, closeSize, closeSize));
				if (i == 0)
				{
					dc.DrawLine(pen, new Point(x + 2, y + 2), new Point(x + closeSize - 2, y + closeSize - 2));
					dc.DrawLine(pen, new Point(x + closeSize - 2, y + 2), new Point(x + 2, y + closeSize - 2));
				}
				else
				{
					dc.DrawLine(pen, new Point(x + 2, y + closeSize / 2.0), new Point(x + closeSize - 2, y + closeSize / 2.0));
				}
				x -= closeSize + 2;
			}
		}

		/// <summary>
		/// 点到折线任一段的距离不超过3个像素为在线上
		/// </summary>
		public static bool PointInLines(Point p, Point[] points)
		{
			for (int i = 0; i < points.Length - 1; i++)
			{
				Vector line = points[i + 1] - points[i];
				Vector toP = p - points[i];
				double t = line.LengthSquared == 0 ? 0 : Math.Max(0, Math.Min(1, (toP * line) / line.LengthSquared));
				if ((toP - t * line).Length <= 3)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 价格轴上显示的价格：最小变动价(comUnit除以10的dotLen次方)不为1时，小数部分按最小变动价折算
		/// </summary>
		public static double getPictureLineValue(int comUnit, double price, int dotLen)
		{
			double minjia = comUnit / Math.Pow(10, dotLen);
			if (minjia == 1 || minjia == 0)
			{
				return price;
			}
			return (price - (int)price) * minjia + (int)price;
		}
	}
}
