/*
 * Holds one tick of the tick chart (price, volume, open interest, reference price) and maps its
 * price and volume to screen Y coordinates. Each of the five scale setters stores its value and
 * recomputes the matching coordinates at once, so picTopY and picVolTopY must be set before them;
 * those two fields trigger no recalculation.
 */
namespace WpfPicture.Tick
{
	/// <summary>
	/// 闪电图的一笔数据，坐标系设置时重算Y坐标(同MinuteData)
	/// </summary>
	public class TickData
	{
		public string dateTime;			//时间 yyyyMMdd HH:mm:ss
		public double newPrice;			//成交价
		public double tradeVol;			//成交量
		public double holdVol;			//持仓量
		public double yesDayPrice;		//参考价(昨收，没有时为今开)

		public double picTopY;			//价格区Y顶点值
		public double picVolTopY;		//成交量区Y顶点值
		public double newPriceY;		//成交价Y坐标
		public double perPriceY;		//参考价Y坐标
		public double tradeVolY;		//成交量Y坐标

		private double priceMax;
		private double priceMin;
		private double screenTickHeight;
		private double volMax;
		private double screenVolHeight;

		public double PriceMax
		{
			set { priceMax = value; CalPriceY(); }
		}
		public double PriceMin
		{
			set { priceMin = value; CalPriceY(); }
		}
		public double ScreenTickHeight
		{
			set { screenTickHeight = value; CalPriceY(); }
		}
		public double VolMax
		{
			set { volMax = value; CalVolY(); }
		}
		public double ScreenVolHeight
		{
			set { screenVolHeight = value; CalVolY(); }
		}

		/// <summary>
		/// 价格对应的Y坐标，最大值在picTopY，最小值在picTopY加高度
		/// </summary>
		private void CalPriceY()
		{
			// A zero height or a flat price range would divide by zero, so the Y values keep what
			// they had, which is 0 on a new object.
			if (screenTickHeight == 0 || priceMax == priceMin) return;
			double scale = screenTickHeight / (priceMax - priceMin);
			// For example, with max 110, min 100 and height 200 the scale is 20; a price of 105
			// with picTopY 20 gives 5 * 20 + 20 = 120.
			newPriceY = (priceMax - newPrice) * scale + picTopY;
			perPriceY = (priceMax - yesDayPrice) * scale + picTopY;
		}

		private void CalVolY()
		{
			if (screenVolHeight == 0 || volMax == 0) return;
			// For example, with volMax 500, height 100, tradeVol 100 and picVolTopY 300: 400 * 100
			// / 500 + 300 = 380, so a larger volume gives a smaller Y, nearer the top.
			tradeVolY = (volMax - tradeVol) * screenVolHeight / volMax + picVolTopY;
		}
	}
}
