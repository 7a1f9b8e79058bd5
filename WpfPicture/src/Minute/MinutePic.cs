/*
 * Renders a minute chart control: a price line, an average line and one vertical volume bar per
 * minute, plus dashed lines or labels for held positions. All input comes from the shared
 * MinuteLineValue object, which supplies precomputed per-point y values, scale limits and layout
 * sizes. OnRender runs drawAllPic and then the hold drawing only when beginDraw is set. drawAllPic
 * also writes the current scale back into each data point and counts points outside market stops
 * in drawDataIndex. Exceptions in either stage are caught and written to the minute error log
 * instead of leaving the render pass.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Threading;
using System.Windows.Media;
using WpfPicture.CommonFunction;

namespace WpfPicture.Minute
{
	/// <summary>
	/// 分时图主要画线程序
	/// </summary>
	public class MinutePic : UserControl
	{
		/// <summary>
		/// Shared chart state; null when the parameterless constructor is used.
		/// </summary>
		private MinuteLineValue self_Value;

		/// <summary>
		/// Price line, average line and volume bars; reused and cleared on each render.
		/// </summary>
		private StreamGeometry _cueGeometry = new StreamGeometry();

		private StreamGeometry _perGeometry = new StreamGeometry();

		private StreamGeometry _volGeometry = new StreamGeometry();

		/// <summary>
		/// Blocks re-entry into drawAllPic; reset on both the normal and the exception path.
		/// </summary>
		private bool ondoing = false;

		public MinutePic()
		{
			// A transparent rather than null background makes the whole control area hit-testable.
			this.Background = Brushes.Transparent;
		}

		public MinutePic(MinuteLineValue in_Value)
		{
			this.Background = Brushes.Transparent;
			this.self_Value = in_Value;
		}

		protected override void OnRender(DrawingContext dc)
		{
			try
			{
				base.OnRender(dc);
				if (self_Value.beginDraw)
				{
					drawAllPic(dc);
					DrawHoldData(dc);
				}
			}
			catch (Exception e)
			{
				PicErrLogFile.picMinuteErrorLog.log(5, "MinutePic|OnRender|" + e.ToString());
			}
		}

		/// <summary>
		/// HotPink dash for holdDire 1, green otherwise, spanning from the left margin to
		/// minutePicWidth − picRightWidth.
		/// </summary>
		private void DrawHoldLine(DrawingContext dc, HoldData holdData, double yValue)
		{
			Color holdColor = Colors.Green;
			if (holdData.holdDire == 1)
			{
				holdColor = Colors.HotPink;
			}
			Pen holdPen = new Pen();
			holdPen.Thickness = 1;
			holdPen.DashStyle = System.Windows.Media.DashStyles.Dash; //虚线
			SolidColorBrush brush = new SolidColorBrush(holdColor);
			holdPen.Brush = brush;
			dc.DrawLine(holdPen, new Point(self_Value.picLeftWidth, yValue),
							  new Point(self_Value.minutePicWidth - self_Value.picRightWidth, yValue));
		}

		/// <summary>
		/// Label sits 350 px left of picLeftWidth + minutePicWidth and 16 px above the y value; red
		/// unless holdDire is 2, size 12 in the top text font.
		/// </summary>
		private void DrawHoldText(DrawingContext dc, HoldData holdData, double yValue)
		{
			Color holdColor = Colors.Red;
			if (holdData.holdDire == 2)
			{
				holdColor = Colors.Green;
			}
			FontFamily Font = new FontFamily(self_Value.picTopTxtFontName);
			Brush brush = new SolidColorBrush(holdColor);
			string drawStr = holdData.DataString();
			FormattedText fk = new FormattedText(drawStr, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(Font.ToString()), 12, brush);
			double heightOne = fk.Height + 2;
			double addTimes = Math.Ceiling(fk.Width / self_Value.picWidth);
			double addX = 0;

			double xValue = self_Value.picLeftWidth + self_Value.minutePicWidth - 350;
		
			dc.DrawText(fk, new Point(xValue, yValue - 16));
		}

		/// <summary>
		/// Same label as DrawHoldText but at an x chosen by the caller.
		/// </summary>
		private void DrawHoldText2(DrawingContext dc, HoldData holdData, double yValue,double xValue)
		{
			Color holdColor = Colors.Red;
			if (holdData.holdDire == 2)
			{
				holdColor = Colors.Green;
			}
			FontFamily Font = new FontFamily(self_Value.picTopTxtFontName);
			Brush brush = new SolidColorBrush(holdColor);
			string drawStr = holdData.DataString();
			FormattedText fk = new FormattedText(drawStr, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(Font.ToString()), 12, brush);

			dc.DrawText(fk, new Point(xValue, yValue - 16));
		}

		/// <summary>
		/// Nothing is drawn when holdNum is 0.
		/// </summary>
		private void DrawHoldData(DrawingContext dc, HoldData holdData)
		{
			if (holdData.holdNum == 0)
			{
				return;
			}
			double holdPrice = holdData.holdPrice;
			double yTop = self_Value.picTopHeight + self_Value.perPicHeight;
			// Pixels per price unit. Example: max 110, min 100, minuteHeight 200 and yTop 50 give
			// 20 px per unit, so a hold price of 105 lands at y=150.
			double betweenY = self_Value.minuteHeight / (self_Value.maxMinutePrice - self_Value.minMinutePrice);
			double yValue = (self_Value.maxMinutePrice - holdPrice) * betweenY + yTop;

			// NaN arises when max equals min and the hold price equals both (0 × infinity);
			// nothing is drawn then.
			if (Double.IsNaN(yValue))
			{
				return;
			}
			double addXValue = 0;

			// A price at or above the top is pinned to the top edge and shown as a label only,
			// with no line.
			if (self_Value.maxMinutePrice <= holdPrice)
			{
				yValue = yTop;
				addXValue = self_Value.picLeftWidth + self_Value.minutePicWidth - 350;

				// When both holds are pinned to the same edge, the second label moves 250 px
				// further left so the two labels do not overlap.
				if (holdData == self_Value.holdDraw2)
				{
					if (self_Value.holdDraw.holdPrice >= self_Value.maxMinutePrice)
					{
						addXValue = addXValue - 250;
					}
				}
				DrawHoldText2(dc, holdData, yValue, addXValue);
			}
			else if (holdPrice <= self_Value.minMinutePrice)
			{
				// Same pinning at the bottom edge of the price area.
				yValue = yTop + self_Value.minuteHeight;
				addXValue = self_Value.picLeftWidth + self_Value.minutePicWidth - 350;

				if (holdData == self_Value.holdDraw2)
				{
					if (self_Value.holdDraw.holdPrice <= self_Value.minMinutePrice)
					{
						addXValue = addXValue - 250;
					}
				}

				DrawHoldText2(dc, holdData, yValue, addXValue);
			}
			else
			{
				DrawHoldLine(dc, holdData, yValue);
				DrawHoldText(dc, holdData, yValue);
			}
		}
		/// <summary>
		/// 绘制持仓
		/// </summary>
		/// <param name="dc"></param>
		private void DrawHoldData(DrawingContext dc)
		{
            // Holds are drawn only when drawDataDay is 1.
            if (self_Value.drawDataDay == 1)
            {
                DrawHoldData(dc, self_Value.holdDraw);
                DrawHoldData(dc, self_Value.holdDraw2);
            }
		}

		/// <summary>
		/// 绘制分时图
		/// </summary>
		/// <param name="dc">绘图用</param>
		private void drawAllPic(DrawingContext dc)
		{
			try
			{
				// Re-entry returns without drawing anything in this pass.
				if (ondoing)
					return;

				ondoing = true;
				// Recounted below, one per point outside a market stop, so it matches the drawn x
				// slots.
				self_Value.drawDataIndex = 0;
				bool isFirstPoint = true;	//画线的时候，第1个点不画线所以用参数来表示是不是第1个点。

				double yTop = self_Value.picTopHeight + self_Value.perPicHeight;
				// Top of the volume area, taken from lineObject.
				double yminuteTop = self_Value.lineObject.GetYValue() + self_Value.perPicHeight;

				Pen minutePen = new Pen();
				Brush brush = new SolidColorBrush(self_Value.minuteLineColor);
				minutePen.Thickness = 1;
				minutePen.Brush = brush;

				Pen perPen = new Pen();
				Brush perBrush = new SolidColorBrush(self_Value.perLineColor);
				perPen.Thickness = 1;
				perPen.Brush = perBrush;

				Pen volPen = new Pen();
				Brush volBrush = new SolidColorBrush(self_Value.volLineColor);
				volPen.Thickness = 1;
				volPen.Brush = volBrush;

				// Bottom of the volume bars: control height minus the time axis strip.
				double allHeight = this.ActualHeight - self_Value.timeHeight;

				bool isStopMarket = false;

				#region 形成3条线

				_cueGeometry.Clear();
				_perGeometry.Clear();
				_volGeometry.Clear();
				int xValue = 0;

				using (StreamGeometryContext sgc = _cueGeometry.Open())
				using (StreamGeometryContext sgcPer = _perGeometry.Open())
				using (StreamGeometryContext sgcVol = _volGeometry.Open())
				{
                    // The bound stops at Count − 2, so the final element is not drawn.
                    for (int i = 0; i <= self_Value.allDrawData.Count() - 2; i++)
					{
                        // Stop windows match on the date string after its first six characters. A
                        // string shorter than six throws, and the outer catch abandons the frame.
                        MinuteTimeDate stopBegin = self_Value.stopBeginList.Find(p => p.DateValue.Substring(6) == self_Value.allDrawData[i].dateTime.Substring(6)); //获取休市开始日期
                        // isStopMarket persists across iterations: it turns on at a begin match
                        // and off at an end match, so an entry matching both ends is drawn.
                        if (stopBegin != null)
                        {
                            if (stopBegin.DateValue != "")
                            {
                                isStopMarket = true;
                            }
                        }
                        MinuteTimeDate stopEnd = self_Value.stopEndList.Find(p => p.DateValue.Substring(6) == self_Value.allDrawData[i].dateTime.Substring(6));//获取休市结束日期
                        if (stopEnd != null )
                        {
                            if( stopEnd.DateValue != "")
                            {
                                isStopMarket = false;
                            }   
                        }

                        // Points inside a stop window take no x slot, so the line closes over the
                        // gap.
                        if (isStopMarket)
                        {
                            continue;
                        }
						self_Value.drawDataIndex++; //这是为了找鼠标指针的数据。不能删
						// Example: picLeftWidth 60 and picWidth 2 put the third drawn slot (xValue
						// 2) at x=64.
						double picXValue = self_Value.picLeftWidth + xValue * self_Value.picWidth;
						xValue++;
						
						// Each point keeps the scale it was drawn with, so later lookups can map
						// between price or volume and screen without recomputing.
						self_Value.allDrawData[i].priceTop = yTop;				//每个点里面都有一个，这个点当时的y最顶位置 
						self_Value.allDrawData[i].PriceMinValue = self_Value.minMinutePrice;
						self_Value.allDrawData[i].PriceMaxValue = self_Value.maxMinutePrice;
						self_Value.allDrawData[i].PriceScreenHeight = self_Value.minuteHeight;

						self_Value.allDrawData[i].tradeVolTop = yminuteTop;		//成交量顶部坐标
						self_Value.allDrawData[i].TradeVolMax = self_Value.maxTradeVol; //成交量最大值
						self_Value.allDrawData[i].TradeVolScreenHeight = self_Value.tradeVolHeight;//成交量屏幕高度

						// Points without data still take an x slot and receive the scale; the next
						// drawn point bridges them with a straight segment.
						if (self_Value.allDrawData[i].tradeVol == -1) //没有数据，不画线
						{
							continue;
						}
						Point picPoint = new Point();
						picPoint.X = picXValue;
						picPoint.Y = self_Value.allDrawData[i].newPriceY;
						
						Point picPointAdd = new Point();
						picPointAdd.X = picXValue + self_Value.picWidth;

						// Until isFirstPoint is cleared, each point opens a new figure in the
						// price and average geometries.
						if (isFirstPoint)
						{
							sgc.BeginFigure(picPoint, true, false);
						}
						else
						{
							sgc.LineTo(picPoint, true, true);
						}

						picPoint.Y = self_Value.allDrawData[i].perPriceY;	
						if (isFirstPoint)
						{
							sgcPer.BeginFigure(picPoint, true, false);
						}
						else
						{
							sgcPer.LineTo(picPoint, true, true);
						}
						picPoint.Y = self_Value.allDrawData[i].tradeVolY;
						// The bar end shares the point's x and sits at the bottom, making each bar
						// vertical.
						picPointAdd.Y = allHeight;
						picPointAdd.X = picXValue;
						// A bar whose top lies below the bottom is skipped; this continue also
						// leaves isFirstPoint set.
						if (picPoint.Y > picPointAdd.Y)	//成交量超出区域
						{
							continue;
						}

						// A bar top above the volume area is logged, recomputed with CalVolY and
						// written back together with a corrected top and height.
						if (picPoint.Y < (allHeight - self_Value.tradeVolHeight) || picPoint.Y < self_Value.allDrawData[i].tradeVolTop)
						{
							Console.WriteLine("成交量=" + self_Value.allDrawData[i].tradeVol + ";Y坐标=" + picPoint.Y + ";底部=" + allHeight + ";高度=" + self_Value.tradeVolHeight + ";最大成交量=" + self_Value.maxTradeVol + ";成交量顶部坐标=" + self_Value.allDrawData[i].tradeVolTop + ";成交量屏幕高度=" + self_Value.allDrawData[i].TradeVolScreenHeight);
							picPoint.Y = self_Value.allDrawData[i].tradeVolY = self_Value.allDrawData[i].CalVolY(self_Value.allDrawData[i].tradeVol);
							self_Value.allDrawData[i].tradeVolTop = allHeight - self_Value.tradeVolHeight;
							self_Value.allDrawData[i].TradeVolScreenHeight = self_Value.tradeVolHeight;
							Console.WriteLine("修正后的Y坐标=" + picPoint.Y + "修正后的成交量顶部坐标=" + self_Value.allDrawData[i].tradeVolTop + "修正后的成交量屏幕高度=" + self_Value.allDrawData[i].TradeVolScreenHeight);
						}

						// Each bar is its own figure, so bars are never joined to each other.
						sgcVol.BeginFigure(picPoint, true, false);
						sgcVol.LineTo(picPointAdd, true, true);

						if (isFirstPoint)
						{
							isFirstPoint = false;
						}
					}
				}
				#endregion
				// Stroked only, with no fill brush.
				dc.DrawGeometry(null, minutePen, _cueGeometry);
				dc.DrawGeometry(null, perPen, _perGeometry);
				dc.DrawGeometry(null, volPen, _volGeometry);

				ondoing = false;

			}
			catch (Exception e)
			{
				ondoing = false;
				PicErrLogFile.picMinuteErrorLog.log(5, "MinutePic|drawAllPic|" + e.ToString());
			}
			return;
		}
	}
}
