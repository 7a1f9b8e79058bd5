/*
 * Draws an order-book quote panel as a WPF element from a public FiveMarketData field and a list
 * of trades, top to bottom in OnRender: a title, sell levels above buy levels with optional hidden
 * levels, a block of market values, then the newest trades. Each buy or sell row records its
 * rectangle in selectList, which is rebuilt on every render. A left click searches that list to
 * set or clear selectedXY and requests a redraw, which outlines the matching row. AddTradeData
 * appends trades, keeping at most 200. Prices are coloured by comparing them with the previous
 * close.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WpfPicture.Minute;
using WpfPicture.CommonFunction;

namespace WpfPicture.Test
{
	/// <summary>
	/// One trade tick as display text: time, price and quantity, all held unparsed.
	/// </summary>
	public class TradeData
	{
		private string _timeValue;

		private string _priceValue;

		private string _numValue;

		public string timeValue
		{
			get
			{
				return this._timeValue;
			}
			set
			{
				this._timeValue = value;
			}
		}

		public string priceValue
		{
			get
			{
				return this._priceValue;
			}
			set
			{
				this._priceValue = value;
			}
		}

		public string numValue
		{
			get
			{
				return this._numValue;
			}
			set
			{
				this._numValue = value;
			}
		}

		public TradeData()
		{
		}
	}

	/// <summary>
	/// One order-book entry together with the screen rectangle it was drawn in, so a click can be
	/// matched to it by testing LeftX..RightX and TopY..BottomY.
	/// </summary>
	public class FiveSelectXY
	{
		private int _fiveFlag;

		private string _priceValue;

		private string _numValue;

		private double _leftX;

		private double _rightX;

		private double _topY;

		private double _bottomY;

		public int FiveFlag
		{
			get
			{
				return this._fiveFlag;
			}
			set
			{
				this._fiveFlag = value;
			}
		}

		public string PriceValue
		{
			get
			{
				return this._priceValue;
			}
			set
			{
				this._priceValue = value;
			}
		}

		public string NumValue
		{
			get
			{
				return this._numValue;
			}
			set
			{
				this._numValue = value;
			}
		}

		public double LeftX
		{
			get
			{
				return this._leftX;
			}
			set
			{
				this._leftX = value;
			}
		}

		public double RightX
		{
			get
			{
				return this._rightX;
			}
			set
			{
				this._rightX = value;
			}
		}

		public double TopY
		{
			get
			{
				return this._topY;
			}
			set
			{
				this._topY = value;
			}
		}

		public double BottomY
		{
			get
			{
				return this._bottomY;
			}
			set
			{
				this._bottomY = value;
			}
		}

		public FiveSelectXY()
		{
		}
	}

	/// <summary>
	/// 五档报价面板，画在图形控件右边：合约名、卖五到买五、最新价等行情、逐笔成交。
	/// 价格比昨收高用涨的颜色，低用跌的颜色；点击买卖价选中该价位
	/// </summary>
	public class FivePrice : FrameworkElement
	{
		/// <summary>
		/// While this is null only the border line is drawn. Assigning it does not request a
		/// redraw, so callers must invalidate the control themselves.
		/// </summary>
		public global::CommonFunction.FiveMarketData fiveData = null;	//宿主窗口的五档数据
		public List<TradeData> tradeList = new List<TradeData>();		//逐笔成交，最新的在最后
		/// <summary>
		/// Only positions from the latest layout can be hit, because OnRender clears and refills
		/// this list.
		/// </summary>
		private List<FiveSelectXY> selectList = new List<FiveSelectXY>();	//画出的买卖价位置
		/// <summary>
		/// This is matched by FiveFlag and TopY, not by reference, because every render creates new
		/// objects. A selection therefore sticks to a screen row, not to a price.
		/// </summary>
		private FiveSelectXY selectedXY = null;							//选中的价位
		private const int MAX_TRADE = 200;								//最多保留的成交笔数

		/// <summary>
		/// Any value other than 2 shows the plain difference.
		/// </summary>
		public int upDown = 1;				//涨跌的显示 1 涨跌值，2 涨跌幅
		/// <summary>
		/// Applies only to the plain difference; the percentage always uses two decimals.
		/// </summary>
		public int dotLen = 2;				//涨跌的小数位数
		public Color heYueNameColor = Colors.Yellow;
		public Color upColor = Colors.Red;
		public Color downColor = Colors.Lime;
		public Color buyInColor = Colors.Red;
		public Color sellOutColor = Colors.Lime;
		public string fontName = "宋体";
		public double titleFontSize = 18;
		public double newValueFontSize = 14;
		public double priceFontSize = 14;
		public double buySaleFontSize = 16;
		public double rowGap = 6;

		public FivePrice()
		{
			Width = 200;
			// Clips any row that runs past the bottom edge, such as the last trade row.
			ClipToBounds = true;
		}

		/// <summary>
		/// 加一笔成交，时间只留时分秒
		/// </summary>
		public void AddTradeData(string time, string price, string num)
		{
			TradeData t = new TradeData();
			// Keeps the last eight characters, so a longer value ending in hh:mm:ss keeps just
			// that part; null and shorter strings pass through unchanged.
			t.timeValue = (time != null && time.Length > 8) ? time.Substring(time.Length - 8) : time;
			t.priceValue = price;
			t.numValue = num;
			tradeList.Add(t);
			// Drops the oldest entry once the count passes 200.
			if (tradeList.Count > MAX_TRADE)
			{
				tradeList.RemoveAt(0);
			}
			InvalidateVisual();
		}

		private FormattedText Txt(string s, double size, Color c)
		{
			// Null text is drawn as empty, so missing market fields do not throw here.
			return new FormattedText(s ?? "", CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontName), size, new SolidColorBrush(c));
		}

		//和昨收比较的颜色
		private Color PriceColor(string price)
		{
			double p, old;
			// Falls back to the name colour when there is no data, a value does not parse, or the
			// price equals the previous close. For example, with a close of 100, a price of 101
			// gives upColor and 99 gives downColor.
			if (fiveData == null || !double.TryParse(price, NumberStyles.Float, CultureInfo.InvariantCulture, out p)
				|| !double.TryParse(fiveData.lastOldClose, NumberStyles.Float, CultureInfo.InvariantCulture, out old) || p == old)
			{
				return heYueNameColor;
			}
			return p > old ? upColor : downColor;
		}

		//涨跌：最新价减昨收，upDown为2时为涨跌幅
		private string UpDownText()
		{
			double p, old;
			// fiveData is not null-checked here; OnRender calls this only after its own check. A
			// zero close returns empty text for both modes. For example, price 105 and close 100
			// give "5.00%" in mode 2, and "5.00" otherwise with dotLen 2.
			if (!double.TryParse(fiveData.lastPrice, NumberStyles.Float, CultureInfo.InvariantCulture, out p)
				|| !double.TryParse(fiveData.lastOldClose, NumberStyles.Float, CultureInfo.InvariantCulture, out old) || old == 0)
			{
				return "";
			}
			if (upDown == 2)
			{
				return ((p - old) / old * 100).ToString("f2") + "%";
			}
			return (p - old).ToString("f" + dotLen);
		}

		/// <summary>
		/// 画一行：名称靠左，价格和数量靠右，返回下一行的Y
		/// </summary>
		private double DrawRow(DrawingContext dc, double y, FormattedText name, FormattedText price, FormattedText num)
		{
			// The tallest of the three texts sets the row height. Price and number are
			// bottom-aligned within it, with price ending at 62% of the width and number
			// right-aligned 4 px from the edge.
			double h = Math.Max(name.Height, Math.Max(price.Height, num.Height));
			dc.DrawText(name, new Point(4, y));
			dc.DrawText(price, new Point(ActualWidth * 0.62 - price.Width, y + h - price.Height));
			dc.DrawText(num, new Point(ActualWidth - 4 - num.Width, y + h - num.Height));
			return y + h + rowGap;
		}

		//买卖价一行，记下位置供点击选中；fiveFlag 1买 2卖
		private double DrawBuySale(DrawingContext dc, double y, int fiveFlag, string name, string price, string num)
		{
			double nextY = DrawRow(dc, y, Txt(name, buySaleFontSize, fiveFlag == 1 ? buyInColor : sellOutColor),
				Txt(price, priceFontSize, PriceColor(price)), Txt(num, priceFontSize, heYueNameColor));
			FiveSelectXY xy = new FiveSelectXY();
			xy.FiveFlag = fiveFlag;
			xy.PriceValue = price;
			xy.NumValue = num;
			xy.LeftX = 0;
			xy.RightX = ActualWidth;
			xy.TopY = y;
			// Excludes rowGap, so clicks between rows hit nothing.
			xy.BottomY = nextY - rowGap;
			selectList.Add(xy);
			// Because matching uses the row top, a hidden level that appears or disappears shifts
			// the rows, and the outline then lands on a different level.
			if (selectedXY != null && selectedXY.FiveFlag == fiveFlag && selectedXY.TopY == y)
			{
				dc.DrawRectangle(null, new Pen(new SolidColorBrush(heYueNameColor), 1), new Rect(1, y - 1, ActualWidth - 2, xy.BottomY - y + 2));
			}
			return nextY;
		}

		protected override void OnRender(DrawingContext dc)
		{
			try
			{
				double width = ActualWidth;
				double height = ActualHeight;
				Pen linePen = new Pen(new SolidColorBrush(heYueNameColor), 1);
				// 透明底色使整个面板都能点击
				dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, width, height));
				dc.DrawLine(linePen, new Point(0.5, 0), new Point(0.5, height));
				// Cleared before the null return, so old positions cannot be clicked when there is
				// no data.
				selectList.Clear();
				if (fiveData == null)
				{
					return;
				}
				global::CommonFunction.FiveMarketData f = fiveData;
				FormattedText title = Txt(f.code, titleFontSize, heYueNameColor);
				dc.DrawText(title, new Point(Math.Max(4, (width - title.Width) / 2), 2));
				double y = title.Height + 4;
				dc.DrawLine(linePen, new Point(0, y), new Point(width, y));
				y += rowGap;

				// 卖五在上，卖一挨着买一
				string[] saleName = { "卖五", "卖四", "卖三", "卖二", "卖一" };
				// Listed top to bottom, so sell one is drawn right above buy one.
				string[] salePrice = { f.SalePrice5, f.SalePrice4, f.SalePrice3, f.SalePrice2, f.lastSalePrice };
				string[] saleNum = { f.SaleNumber5, f.SaleNumber4, f.SaleNumber3, f.SaleNumber2, f.lastSaleNumber };
				// The hidden sell row appears above sell five only when its price is non-empty.
				if (!string.IsNullOrEmpty(f.hideSalePrice))
				{
					y = DrawBuySale(dc, y, 2, "隐卖", f.hideSalePrice, f.hideSaleNumber);
				}
				for (int i = 0; i < 5; i++)
				{
					y = DrawBuySale(dc, y, 2, saleName[i], salePrice[i], saleNum[i]);
				}
				// Placed halfway into the gap left after the last row.
				dc.DrawLine(linePen, new Point(0, y - rowGap / 2), new Point(width, y - rowGap / 2));
				string[] buyName = { "买一", "买二", "买三", "买四", "买五" };
				string[] buyPrice = { f.lastBuyPrice, f.BuyPrice2, f.BuyPrice3, f.BuyPrice4, f.BuyPrice5 };
				string[] buyNum = { f.lastBuyNumber, f.BuyNumber2, f.BuyNumber3, f.BuyNumber4, f.BuyNumber5 };
				for (int i = 0; i < 5; i++)
				{
					y = DrawBuySale(dc, y, 1, buyName[i], buyPrice[i], buyNum[i]);
				}
				if (!string.IsNullOrEmpty(f.hideBuyPrice))
				{
					y = DrawBuySale(dc, y, 1, "隐买", f.hideBuyPrice, f.hideBuyNumber);
				}
				dc.DrawLine(linePen, new Point(0, y - rowGap / 2), new Point(width, y - rowGap / 2));

				// 行情
				string[] valueName = { "最新", upDown == 2 ? "涨幅" : "涨跌", "现手", "成交量", "持仓", "开盘", "最高", "最低", "昨收" };
				// These values go in the right-hand column, and the middle column is left empty.
				string[] value = { f.lastPrice, UpDownText(), f.lastNumber, f.lastFilledNumber, f.lastHoldNumber, f.lastOpen, f.lastHigh, f.lastLow, f.lastOldClose };
				for (int i = 0; i < valueName.Length; i++)
				{
					// 价格和涨跌按昨收着色，量为名称颜色
					Color c = i == 1 ? PriceColor(f.lastPrice) : ((i == 0 || i >= 5) ? PriceColor(value[i]) : heYueNameColor);
					// Index 1 is coloured by lastPrice. Indexes 0 and 5–8 are coloured by their
					// own value against the close, so the close itself shows in the name colour.
					// Indexes 2–4 are quantities and use the name colour.
					y = DrawRow(dc, y, Txt(valueName[i], newValueFontSize, heYueNameColor), Txt("", newValueFontSize, c), Txt(value[i], newValueFontSize, c));
				}
				dc.DrawLine(linePen, new Point(0, y - rowGap / 2), new Point(width, y - rowGap / 2));

				// 逐笔成交，最新的在上面，画到面板底为止
				for (int i = tradeList.Count - 1; i >= 0 && y < height; i--)
				{
					TradeData t = tradeList[i];
					y = DrawRow(dc, y, Txt(t.timeValue, newValueFontSize, heYueNameColor), Txt(t.priceValue, newValueFontSize, PriceColor(t.priceValue)),
						Txt(t.numValue, newValueFontSize, heYueNameColor));
				}
			}
			catch (Exception ex)
			{
				// Any exception ends drawing for this frame, leaving later rows and their click
				// positions missing.
				PicErrLogFile.picMinuteErrorLog.log(ErrLog.Error, "FivePrice|OnRender|" + ex.ToString());
			}
		}

		/// <summary>
		/// 点击买卖价选中该价位，再点一次取消
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			Point p = e.GetPosition(this);
			// Find returns the first match. Rows do not overlap, because each rectangle stops
			// before the gap.
			FiveSelectXY hit = selectList.Find(xy => p.X >= xy.LeftX && p.X <= xy.RightX && p.Y >= xy.TopY && p.Y <= xy.BottomY);
			// Clicking the selected row again clears the selection, and a click outside any row
			// also clears it because hit is null.
			if (hit != null && selectedXY != null && hit.FiveFlag == selectedXY.FiveFlag && hit.TopY == selectedXY.TopY)
			{
				hit = null;
			}
			selectedXY = hit;
			// Redraws so the outline follows the new selection.
			InvalidateVisual();
		}
	}
}
