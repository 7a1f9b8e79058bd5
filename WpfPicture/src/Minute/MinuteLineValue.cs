/*
 * Shared state for one minute chart. MinuteCanvas writes the data lists, settings and colours and
 * hands the same instance to the background and line layers. Its crosshair then reads the price
 * range, the area heights and the column width back from here. All fields are public and mutable.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using WpfPicture.CommonFunction;

namespace WpfPicture.Minute
{
	/// <summary>
	/// 分时图的数据和布局，MinutePicBack画背景、MinutePic画线共用
	/// </summary>
	public class MinuteLineValue
	{
		#region 数据
		public bool beginDraw = false;						//数据准备好后才画
		public List<MinuteData> allDrawData = new List<MinuteData>();	//所有分钟数据
		public MinuteData drawLastData = null;				//最新一笔
		public int drawDataIndex = 0;						//画出的点数，找鼠标指针的数据用
		/// <summary>
		/// DrawDayNum and InitOverData keep this at 1 or more.
		/// </summary>
		public int drawDataDay = 1;							//显示几天
		public DateTime marketBeginTime;					//交易开始时间
		public DateTime marketEndTime;						//交易结束时间
		public List<MinuteTimeDate> stopBeginList = new List<MinuteTimeDate>();	//休市开始
		public List<MinuteTimeDate> stopEndList = new List<MinuteTimeDate>();	//休市结束
		/// <summary>
		/// Set by InitOverData from the newest minute's yesDayPrice.
		/// </summary>
		public double yesterdayPrice = 0;					//昨收价
		public HoldData holdDraw = new HoldData();			//持仓1
		public HoldData holdDraw2 = new HoldData();			//持仓2
		public string heYueName = "";						//合约名称
		public int comUnit = 1;								//最小变动单位
		public int dotLen = 2;								//小数位数
		/// <summary>
		/// Kept in step with dotLen by the DotLen property; for example, 4 gives "f4".
		/// </summary>
		public string marketDotLen = "f2";					//价格显示格式
		#endregion

		#region 比例
		/// <summary>
		/// The crosshair converts Y to a price across maxMinutePrice down to minMinutePrice over
		/// minuteHeight.
		/// </summary>
		public double maxMinutePrice = 0;
		public double minMinutePrice = 0;
		public double maxTradeVol = 0;
		public double minuteHeight = 0;						//价格区高度
		public double tradeVolHeight = 0;					//成交量区高度
		/// <summary>
		/// Pixels per minute column. The canvas maps mouse X to a data index by dividing by this
		/// value, and skips that step when it is 0 or less.
		/// </summary>
		public double picWidth = 1;							//每分钟的宽度
		#endregion

		#region 布局
		/// <summary>
		/// Set by MinuteCanvas each time picGrid is resized.
		/// </summary>
		public double minutePicWidth = 0;					//整个图的宽度
		public double picTopHeight = 20;					//标题高度
		public double picLeftWidth = 60;					//左边价格轴宽度
		public double picRightWidth = 60;					//右边百分比宽度
		public double perPicHeight = 18;					//每个区上面说明文字的高度
		public double timeHeight = 20;						//下面时间轴高度
		public LineObject lineObject = new LineObject();	//价格区与成交量区的分隔线
		public string formButton = "1";						//右上角按钮
		#endregion

		#region 颜色和字体
		public Color backGridColor = Colors.DarkRed;
		public Color gapLineColor = Colors.DarkRed;
		public Color minuteLineColor = Colors.White;
		public Color perLineColor = Colors.Yellow;
		public Color volLineColor = Colors.Yellow;
		public Color upYesPriceColor = Colors.Red;
		public Color downYesPriceColor = Colors.Lime;
		public Color yesterPriceColor = Colors.White;
		public Color otherdayFilleColor = Color.FromRgb(24, 24, 24);
		/// <summary>
		/// The GridLineColor property sets this together with backGridColor.
		/// </summary>
		public Color otherdayGapColor = Colors.DarkRed;
		public Color picTopTxtFontColor = Colors.White;
		public Color timeTxtFontColor = Colors.White;
		public string picTopTxtFontName = "宋体";
		public string perPicTopFontName = "宋体";
		public string picGridFontName = "宋体";
		public string timeTxtFontName = "宋体";
		public double picTopTxtSize = 12;
		public double timeTxtFontSize = 12;
		#endregion
	}
}
