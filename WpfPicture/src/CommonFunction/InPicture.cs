using System.Windows;
using System.Windows.Media;

namespace WpfPicture.CommonFunction
{
	/// <summary>
	/// 画线工具画出的图形(如DrawSinPic)：绘制、拖动、选中
	/// </summary>
	public interface InPicture
	{
		Color DrawColor { set; }
		bool IsFill { set; }
		Color FillColor { set; }
		double Width { set; }
		Point drawPointF { get; set; }
		Point drawPointS { get; set; }
		double drawMaxWidth { get; set; }
		double drawMaxHeight { get; set; }

		void DrawPaint(DrawingContext dc);
		//拖动中的预览，不改变图形位置
		void MovePaint(DrawingContext dc, double mX, double mY);
		//拖动结束，移动图形
		void MoveOver(double mX, double mY);
		bool SelectPic(Point p);
		bool SelectPic(Rect rec);
		void SavePicToTxt();
		void SetSelected(bool b);
		bool getSelected();
		int GetPicType();
	}
}
