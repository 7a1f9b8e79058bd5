using System;
using System.Windows;
using System.Windows.Media;

namespace WpfPicture.CommonFunction
{
	/// <summary>
	/// 图形控件里的一层(背景或十字光标)，由所属控件画
	/// </summary>
	public class PicLayer : FrameworkElement
	{
		public Action<DrawingContext> Draw;

		public PicLayer(Action<DrawingContext> draw)
		{
			Draw = draw;
			IsHitTestVisible = false;
		}

		protected override void OnRender(DrawingContext dc)
		{
			if (Draw != null)
			{
				Draw(dc);
			}
		}
	}
}
