using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WpfPicture.Test;

namespace WpfPicture
{
	/// <summary>
	/// 图形控件(分时、闪电、K线)的基类：左边picGrid放画图的各层，FivePicSee为1时右边显示五档报价面板
	/// </summary>
	public class FivePicCanvas : UserControl
	{
		protected Grid picGrid = new Grid();
		private FivePrice fivePrice = new FivePrice();

		public FivePicCanvas()
		{
			Grid grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			Grid.SetColumn(fivePrice, 1);
			fivePrice.Visibility = Visibility.Collapsed;
			grid.Children.Add(picGrid);
			grid.Children.Add(fivePrice);
			Content = grid;
		}

		#region 五档报价
		//1 显示五档报价
		public int FivePicSee { set { fivePrice.Visibility = value == 1 ? Visibility.Visible : Visibility.Collapsed; } }
		//涨跌的显示 1 涨跌值，2 涨跌幅
		public int FiveUpDown { set { fivePrice.upDown = value; fivePrice.InvalidateVisual(); } }
		public int FiveDotLen { set { fivePrice.dotLen = value; fivePrice.InvalidateVisual(); } }
		public Color FiveHeYueNameColor { set { fivePrice.heYueNameColor = value; fivePrice.InvalidateVisual(); } }
		public Color FiveUpColor { set { fivePrice.upColor = value; fivePrice.InvalidateVisual(); } }
		public Color FiveDownColor { set { fivePrice.downColor = value; fivePrice.InvalidateVisual(); } }
		public Color FiveBuyInColor { set { fivePrice.buyInColor = value; fivePrice.InvalidateVisual(); } }
		public Color FiveSellOutColor { set { fivePrice.sellOutColor = value; fivePrice.InvalidateVisual(); } }
		public string FiveFontName { set { fivePrice.fontName = value; fivePrice.InvalidateVisual(); } }
		public double FiveTitleFontSize { set { fivePrice.titleFontSize = value; fivePrice.InvalidateVisual(); } }
		public double FiveNewValueFontSize { set { fivePrice.newValueFontSize = value; fivePrice.InvalidateVisual(); } }
		public double FivePriceFontSize { set { fivePrice.priceFontSize = value; fivePrice.InvalidateVisual(); } }
		public double FiveBuySaleFontSize { set { fivePrice.buySaleFontSize = value; fivePrice.InvalidateVisual(); } }
		public double FiveRowGap { set { fivePrice.rowGap = value; fivePrice.InvalidateVisual(); } }

		/// <summary>
		/// 五档数据变化(宿主窗口改了同一个对象后也再调一次)
		/// </summary>
		public void ModifyFiveInfo(global::CommonFunction.FiveMarketData data)
		{
			fivePrice.fiveData = data;
			fivePrice.InvalidateVisual();
		}

		//新的一笔成交
		public void AddTradeData(string time, string price, string number)
		{
			fivePrice.AddTradeData(time, price, number);
		}
		#endregion
	}
}
