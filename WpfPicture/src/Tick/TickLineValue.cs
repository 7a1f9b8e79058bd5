/*
 * Holds everything the tick-chart canvas reads in one object: the ticks shown on screen, the price
 * and volume ranges and area heights that scale them, the layout sizes, the divider line, and the
 * colors and font. Nothing is drawn until beginDraw is true.
 */
using System.Collections.Generic;
using System.Windows.Media;
using WpfPicture.CommonFunction;

namespace WpfPicture.Tick
{
	/// <summary>
	/// 闪电图(逐笔)的数据和布局，TickPictureCanvas画线用
	/// </summary>
	public class TickLineValue
	{
		public bool beginDraw = false;						//数据准备好后才画
		public List<TickData> drawTickData = new List<TickData>();	//屏幕上要画的逐笔数据

		#region 比例
		public double tickMaxValue = 0;						//价格最大值
		public double tickMinValue = 0;						//价格最小值
		public double volMaxValue = 0;						//成交量最大值
		public double tickHeight = 0;						//价格区高度
		public double volHeight = 0;						//成交量区高度
		public double picWidth = 2;							//每笔的宽度
		#endregion

		#region 布局
		public double picTopHeight = 20;					//标题高度
		public double picLeftWidth = 60;					//左边价格轴宽度
		public double perPicTxtHeight = 18;					//每个区上面说明文字的高度
		public double timeHeight = 20;						//下面时间轴高度
		public LineObject lineObject = new LineObject();	//价格区与成交量区的分隔线
		#endregion

		#region 颜色和字体
		public Color tickLineColor = Colors.White;
		public Color perLineColor = Colors.Yellow;
		public Color tickVolColor = Colors.Yellow;
		public Color timeColor = Colors.White;
		public string timeFontName = "宋体";
		public double timeFontSize = 12;
		#endregion
	}
}
